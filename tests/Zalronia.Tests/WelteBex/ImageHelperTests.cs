/*
 * Tests for ImageHelper. One test checks that RemoveTransparency flattens transparent pixels onto
 * white and keeps opaque ones. The other checks that ConvertImageData re-encodes a PNG as JPEG
 * using the quality and format parsed from configuration-style strings.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using FenbeNia;
using Xunit;

namespace Zalronia.Tests.WelteBex
{
    public class ImageHelperTests
    {
        [Fact]
        public void ASignatureDrawnOnATransparentBackgroundIsStoredOnWhite()
        {
            byte[] signature;
            // An alpha-capable format is needed, otherwise the transparent pixel would not keep
            // zero alpha in the PNG.
            using (var bitmap = new Bitmap(2, 1, PixelFormat.Format32bppArgb))
            {
                bitmap.SetPixel(0, 0, Color.Transparent);
                bitmap.SetPixel(1, 0, Color.Black);
                using (var stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Png);
                    signature = stream.ToArray();
                }
            }

            // Pixels are compared through ToArgb because Color equality also compares names, so a
            // known colour never equals a read-back pixel.
            using (var stored = new Bitmap(new MemoryStream(ImageHelper.RemoveTransparency(signature))))
            {
                Assert.Equal(Color.White.ToArgb(), stored.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), stored.GetPixel(1, 0).ToArgb());
            }
        }

        [Fact]
        public void AMobilePhotoIsStoredInTheConfiguredUploadFormat()
        {
            byte[] photo;
            using (var bitmap = new Bitmap(4, 4))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                photo = stream.ToArray();
            }

            var converted = ImageHelper.ConvertImageData(photo, null, null, ImageHelper.ConvertImagePercentage("80"), ImageHelper.ConvertImageFormat("jpeg"));

            // Every JPEG stream starts with the start-of-image bytes FF D8.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { converted.Data[0], converted.Data[1] });
        }
    }
}
