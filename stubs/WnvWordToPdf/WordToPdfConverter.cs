// Stands for WnvWordToPdf, Winnovative's Word to PDF Converter for .NET (a licensed library with
// its own Windows rendering engine, not served): the members WordToPDFConverterHelper calls. The
// rendering engine is not here, so every conversion throws NotSupportedException; the licence key
// is only held, as the real converter holds it.
using System;
using System.IO;

namespace WnvWordToPdf
{
    public class WordToPdfConverter
    {
        public string LicenseKey { get; set; }

        public byte[] ConvertWordStream(Stream wordStream)
        {
            throw EngineMissing();
        }

        public void ConvertWordStreamToStream(Stream wordStream, Stream outPdfStream)
        {
            throw EngineMissing();
        }

        private static Exception EngineMissing()
        {
            return new NotSupportedException("The Winnovative Word to PDF converter is not installed: Word documents cannot be converted to PDF here.");
        }
    }
}
