using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using iTextSharp.text;
using Image = iTextSharp.text.Image;

namespace Zalronia.Reporting
{
    /// <summary>
    /// The Image.GetInstance overloads for System.Drawing images that the reports call; the served
    /// iTextSharp takes SkiaSharp bitmaps there, so these hand the picture on as encoded bytes or
    /// as raw RGB samples.
    /// </summary>
    public static class ItextImage
    {
        extension(Image)
        {
            /// <summary>
            /// Encodes the picture in the given format and reads it back as a PDF image.
            /// </summary>
            public static Image GetInstance(System.Drawing.Image image, ImageFormat format)
            {
                using (var stream = new MemoryStream())
                {
                    image.Save(stream, format);
                    return Image.GetInstance(stream.ToArray());
                }
            }

            /// <summary>
            /// Takes the pixels as RGB samples; pixels that are (nearly) transparent take the given
            /// colour.
            /// </summary>
            public static Image GetInstance(System.Drawing.Image image, BaseColor color)
            {
                var bitmap = new Bitmap(image);
                int width = bitmap.Width;
                int height = bitmap.Height;
                var pixels = new byte[width * height * 3];
                int index = 0;

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        var pixel = bitmap.GetPixel(x, y);

                        if (pixel.A < 250)
                        {
                            pixels[index++] = (byte)color.R;
                            pixels[index++] = (byte)color.G;
                            pixels[index++] = (byte)color.B;
                        }
                        else
                        {
                            pixels[index++] = pixel.R;
                            pixels[index++] = pixel.G;
                            pixels[index++] = pixel.B;
                        }
                    }
                }

                return Image.GetInstance(width, height, 3, 8, pixels);
            }
        }
    }
}
