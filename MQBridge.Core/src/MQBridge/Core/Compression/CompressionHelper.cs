/*
 * Maps a byte code to a compression scheme and its implementation, and copies one stream into
 * another in 4 KB chunks until the input is exhausted.
 */
using System.IO;

namespace MQBridge.Core.Compression
{
    public class CompressionHelper
    {
        public static CompressionType GetCompressionType(byte c)
        {
            // Codes above GZIP become UNKNOWN: 0 gives NO_COMPRESSION, 1 gives GZIP, and 7 gives
            // UNKNOWN.
            return (CompressionType)((c < 0 || c > (byte)CompressionType.GZIP) ? -1 : c);
        }

        public static ICompression GetCompression(CompressionType compressionType)
        {
            switch (compressionType)
            {
                case CompressionType.NO_COMPRESSION:
                    return new NoCompression();
                case CompressionType.GZIP:
                    return new DotNetGZipCompression();
            }
            // UNKNOWN, and any other value, yields null.
            return null;
        }

        public static void CopyStream(System.IO.Stream inputStream, System.IO.Stream outputStream)
        {
            byte[] data = new byte[4096];
            // Starting at 1 makes the loop run at least once; it ends when Read returns 0.
            int bytesRead = 1;
            while (bytesRead > 0)
            {
                bytesRead = inputStream.Read(data, 0, data.Length);
                outputStream.Write(data, 0, bytesRead);
            }
        }
    }
}
