// A stand-in for SQL Server, for machines where SQL Server is not installed.
//
// It listens on 127.0.0.1 for the TDS protocol that System.Data.SqlClient speaks (no encryption:
// PRELOGIN answers that encryption is not supported), and runs each SQL batch and each RPC call
// (sp_executesql with typed parameters) on a SQLite database, after rewriting the T-SQL into
// SQLite's dialect. One database name (Initial Catalog) is one SQLite file in the data folder.
//
// Usage: mono SqlServerStandIn.exe <port> [data folder] [--log] [--load Database=script.sql]...
// --log writes each batch and RPC call it runs to the console.
// --load runs a T-SQL script (batches split at GO lines) on a database before listening.
//
// mono SqlServerStandIn.exe --script <assembly> <DataContext type> writes the T-SQL that LINQ to
// SQL's CreateDatabase makes from the context's mapping (run against this stand-in) to the console.
// A connection string for it: "Data Source=127.0.0.1,<port>;Initial Catalog=<database>;
// User ID=sa;Password=any;Encrypt=False".
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 3 && args[0] == "--script")
            {
                return SchemaScript.Write(args[1], args[2], Console.Out);
            }
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: mono SqlServerStandIn.exe <port> [data folder] [--log] [--load Database=script.sql]... | --script <assembly> <DataContext type>");
                return 2;
            }
            string dataFolder = args.Length > 1 && !args[1].StartsWith("--") ? args[1] : Path.Combine(Directory.GetCurrentDirectory(), "sqlserver-data");
            TdsSession.Log = Array.IndexOf(args, "--log") >= 0;
            Directory.CreateDirectory(dataFolder);

            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--load")
                {
                    string[] parts = args[i + 1].Split(new[] { '=' }, 2);
                    if (parts.Length != 2 || !Load(dataFolder, parts[0], parts[1]))
                    {
                        return 1;
                    }
                }
            }

            Server.Start(port, dataFolder);
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:{0}, databases in {1}", port, Path.GetFullPath(dataFolder));
            Console.Out.Flush();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static bool Load(string dataFolder, string database, string script)
        {
            var sink = new ConsoleSink();
            using (var engine = new SqlEngine(dataFolder, database))
            {
                int count = 0;
                foreach (string batch in Regex.Split(File.ReadAllText(script), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    if (string.IsNullOrWhiteSpace(batch))
                    {
                        continue;
                    }
                    if (!engine.Execute(batch, new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase), sink))
                    {
                        Console.Error.WriteLine("Loading {0} into {1} stopped at this batch:{2}{3}", script, database, Environment.NewLine, batch.Trim());
                        return false;
                    }
                    count++;
                }
                Console.WriteLine("Loaded {0} ({1} batches) into {2}", script, count, database);
            }
            return true;
        }

        /// <summary>Where the results of a loaded script go: errors to the console, rows nowhere.</summary>
        private class ConsoleSink : IResultSink
        {
            public void ResultSet(List<ColumnInfo> columns, List<object[]> rows)
            {
            }

            public void RowCount(long count, bool counted)
            {
            }

            public void Error(int number, string text)
            {
                Console.Error.WriteLine("Msg {0}: {1}", number, text);
            }

            public void TransactionChanged(int type)
            {
            }

            public void DatabaseChanged(string newName, string oldName)
            {
            }
        }
    }
}
