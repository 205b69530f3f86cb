using System;
using System.IO;

namespace FenbeNia
{
    public class WordToPDFConverterHelper
    {
        /// <summary>
        /// Converts the word stream to PDF stream.
        /// </summary>
        /// <param name="inStream">The in stream.</param>
        /// <param name="outStream">The out stream.</param>
        public static void Convert(Stream inStream, Stream outStream)
        {
            var wordToPdfConverter = GetConverter();
            // The PDF is written into outStream; this method does not dispose either stream.
            wordToPdfConverter.ConvertWordStreamToStream(inStream, outStream);
        }

        /// <summary>
        /// Converts the word stream to PDF Bytearray.
        /// </summary>
        /// <param name="inStream">The in stream.</param>
        /// <returns></returns>
        public static byte[] Convert(Stream inStream)
        {
            var wordToPdfConverter = GetConverter();
            // The whole PDF is returned in memory; use the stream overload to write straight to a
            // destination.
            return wordToPdfConverter.ConvertWordStream(inStream);
        }


        /// <summary>
        /// Gets the converter.
        /// </summary>
        /// <returns></returns>
        private static WnvWordToPdf.WordToPdfConverter GetConverter()
        {
            // A fresh converter is built on every call, with the license key set before any
            // conversion.
            var wordToPdfConverter = new WnvWordToPdf.WordToPdfConverter();

            wordToPdfConverter.LicenseKey = key;
            return wordToPdfConverter;
        }

        private static string key = "YOUR_WORD_TO_PDF_LICENSE_KEY";
    }
}
