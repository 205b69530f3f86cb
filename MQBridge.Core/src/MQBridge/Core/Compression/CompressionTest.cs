/*
 * Round-trips a 1024-byte slice of a local file through a gzip compression provider and prints
 * whether the result matches. The entry method first checks the round trip without timing, then
 * hands the same slice to the timed method, which reports compressed and decompressed sizes,
 * elapsed milliseconds, equality and the compression ratio.
 */
using System;
using System.Linq;

namespace MQBridge.Core.Compression
{
    /// <summary>
    /// Manual check that gzip round-trips the first 1024 bytes of a local file. It needs the file
    /// to exist and be at least 1024 bytes long.
    /// </summary>
    class CompressionTest
    {
        public static void TestCompressionProviders()
        {
            string file = @"C:\bible11.txt";

            byte[] wholeInputFile = System.IO.File.ReadAllBytes(file);
            byte[] input = new byte[1024];
            Array.Copy(wholeInputFile, input, input.Length);
            // From here on only the 1024-byte slice is used; a file shorter than that makes the
            // copy above throw.
            wholeInputFile = input;

            ICompression compression = new DotNetGZipCompression();
            byte[] compressedData =   compression.Compress(wholeInputFile);
            byte[] decompressedData =  compression.Decompress(compressedData);
            Console.WriteLine(wholeInputFile.SequenceEqual(decompressedData) ? "Equal" : "NOT EQUAL");

            TestCompression(new DotNetGZipCompression(), wholeInputFile);
             
        }

        public static void TestCompression(ICompression compression, byte[] input)
        {
            System.Console.WriteLine("Testing {0} with {1} bytes of data.", compression.Name, input.Length);

            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            var compressedInput = compression.Compress(input);
            sw.Stop();

            System.Console.WriteLine("Compressed size: {0} bytes.", compressedInput.Length);
            // The rate is based on compressed size. It divides by zero milliseconds on fast runs,
            // giving infinity.
            System.Console.WriteLine("Compression took: {0}ms ({1}kb/s).", sw.ElapsedMilliseconds, (compressedInput.Length / 1024d) / ((double)sw.ElapsedMilliseconds / 1000d));

            // Reset clears the elapsed time; without it the decompression figure would include the
            // compression time.
            sw.Reset();

            sw.Start();
            var decompressedInput = compression.Decompress(compressedInput);
            sw.Stop();

            System.Console.WriteLine("Decompressed size: {0} bytes.", decompressedInput.Length);
            System.Console.WriteLine("Decompression took: {0}.", sw.ElapsedMilliseconds);

            sw.Reset();

            // SequenceEqual also reports a mismatch when the lengths differ.
            bool equal = input.SequenceEqual(decompressedInput);

            System.Console.WriteLine("Input and decompressed data are {0}.", equal ? "equal" : "NOT EQUAL");

            // Values above 100 mean the output grew; for example, 600 compressed bytes from a
            // 1024-byte input print 58.59.
            System.Console.WriteLine("Compression ratio: {0}%", Math.Round(100 * compressedInput.Length / (double)input.Length, 2));
            System.Console.WriteLine();

        }
    }
}
