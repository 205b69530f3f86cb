/*
 * Implements ICompression with the framework GZipStream, compressing and decompressing whole byte
 * arrays through in-memory streams.
 */
using System.Linq;
using SysDecompression = System.IO.Compression;

namespace MQBridge.Core.Compression
{
    public class DotNetGZipCompression : ICompression
    {
        public string Name
        {
            get
            {
                return "DotNetGZipCompression";
            }
        }

        public byte[] Compress(byte[] input)
        {
            using (var compressedStream = new System.IO.MemoryStream(input.Length))
            {
                using (var zipStream = new SysDecompression.GZipStream(compressedStream, SysDecompression.CompressionMode.Compress))
                {
                    zipStream.Write(input, 0, input.Length);
                }
                // ToArray comes after the GZipStream is disposed because only disposal writes the
                // final compressed block; a MemoryStream still allows ToArray after being closed.
                return compressedStream.ToArray();
            }
        }

        public byte[] Decompress(byte[] input)
        {
            using (var compressedStream = new System.IO.MemoryStream(input))
            {
                // The output buffer starts at twice the input length and grows as CopyStream
                // writes more.
                using (System.IO.MemoryStream resultStream = new System.IO.MemoryStream(input.Length * 2))
                {

                    using (var zipStream = new SysDecompression.GZipStream(compressedStream, SysDecompression.CompressionMode.Decompress))
                    {
                        CompressionHelper.CopyStream(zipStream, resultStream);
                    }
                    return resultStream.ToArray();
                }
            }
        }
    }


}
