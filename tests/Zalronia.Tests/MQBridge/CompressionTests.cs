/*
 * Checks that the compression chosen for each CompressionType gives back the original bytes. The
 * long run of one character gives GZIP something to shrink, and NO_COMPRESSION must pass the bytes
 * through unchanged.
 */
using System.Text;
using MQBridge.Core.Compression;
using Xunit;

namespace Zalronia.Tests.MQBridge
{
    public class CompressionTests
    {
        [Theory]
        [InlineData(CompressionType.NO_COMPRESSION)]
        [InlineData(CompressionType.GZIP)]
        public void CompressionChosenByTypeRoundTrips(CompressionType type)
        {
            byte[] input = Encoding.UTF8.GetBytes(new string('x', 2000) + "Zalronia");
            ICompression compression = CompressionHelper.GetCompression(type);

            byte[] output = compression.Decompress(compression.Compress(input));

            Assert.Equal(input, output);
        }
    }
}
