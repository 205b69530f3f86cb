/*
 * Lists the compression codes and the contract for compressing a byte array and reversing it.
 */
namespace MQBridge.Core.Compression
{
    public enum CompressionType
    {
        UNKNOWN = -1,
        NO_COMPRESSION = 0,
        GZIP = 1,
    }

    public interface ICompression
    {
        string Name { get; }

        byte[] Compress(byte[] input);

        byte[] Decompress(byte[] output);
    }
}
