/*
 * Turns image bytes into PNG by writing them to a temp file, running the external dwebp converter
 * on it and reading back its output file; ConvertToPng falls back to the original bytes when no
 * output was produced.
 */
using System.Diagnostics;
using System.IO;

namespace Zalronia.MobileMessageServer
{
    public class ImageConverter
    {
        public static byte[] ConvertToPng(byte[] sourceImage)
        {
            //try webp conversion and return settings
            var converted = ConvertWebpToPng(sourceImage);

            // Path.GetTempFileName creates the target file empty up front, so a conversion that
            // writes nothing returns zero bytes and the input is handed back unchanged.
            if (converted.Length > 0)
                return converted;

            return sourceImage;
        }

        public static byte[] ConvertWebpToPng(byte[] webp)
        {
            string sourcefilename = Path.GetTempFileName();
            File.WriteAllBytes(sourcefilename, webp);
            string targetfilename = Path.GetTempFileName();
            Process process = new Process();
            
            try
            {
                process.StartInfo.FileName = "dwebp.exe";
                process.StartInfo.Arguments = " \"" + sourcefilename + "\" -o \"" + targetfilename + "\"";
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process.Start();

                // Waits at most 30 seconds (30000 ms); a converter still running then is killed so
                // the call cannot hang.
                bool processFinished = process.WaitForExit(30000);
                if (!processFinished)
                {
                    process.Kill();
                }
            }
            finally
            {
                // Close releases the process handle even if Start or the wait threw.
                process.Close();
            }

            var bytes = File.ReadAllBytes(targetfilename);

            if( File.Exists( sourcefilename ))
                    File.Delete(sourcefilename);

            if( File.Exists( targetfilename ))
                    File.Delete(targetfilename);

            return bytes;
        }
    }
}
