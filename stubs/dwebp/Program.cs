// Stands for libwebp's dwebp.exe (not served on NuGet), which WelteBex's ImageConverter runs as
// `dwebp.exe "<webp file>" -o "<png file>"` to turn a handheld's WebP photo into PNG. It hands the
// same arguments to libwebp's own dwebp where one is on the PATH (Debian: apt-get install webp);
// without one, or when the input is not WebP, it writes nothing and exits 1, and ImageConverter
// then keeps the photo as it came.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace DWebP
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string tool = (Environment.GetEnvironmentVariable("PATH") ?? "")
                .Split(Path.PathSeparator)
                .Select(folder => Path.Combine(folder, "dwebp"))
                .FirstOrDefault(File.Exists);
            if (tool == null)
            {
                Console.Error.WriteLine("dwebp: libwebp's dwebp is not on the PATH; nothing converted.");
                return 1;
            }

            var start = new ProcessStartInfo(tool, string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false
            };
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
