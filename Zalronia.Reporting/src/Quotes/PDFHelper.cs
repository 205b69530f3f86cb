/*
 * Loads an image from a URL through iTextSharp and scales it to fit the given width and height
 * box. An empty or null URL returns null without attempting a load.
 */
using iTextSharp.text;
using System;

namespace Zalronia.Reporting.Quotes
{
    class PDFHelper
    {
        public static Image GetImageFromUrl(string url, float fitWidth, float fitHeight)
        {
            Image image = null;
            if (!string.IsNullOrEmpty(url))
            {
                image = Image.GetInstance(new Uri(url));
                if (image != null)
                {
                    image.ScaleToFit(fitWidth, fitHeight);
                }
            }
            return image;
        }
    }
}
