/*
 * Pass-through ICompression: Compress and Decompress both hand back the very array they were
 * given, with no copy.
 */
namespace MQBridge.Core.Compression
{
    public class NoCompression : ICompression
    {
        public string Name
        {
            get
            {
                return "NoCompression";
            }
        }

        public byte[] Compress(byte[] input)
        {
            return input;
        }

        public byte[] Decompress(byte[] input)
        {
            return input;
        }
    }
}
