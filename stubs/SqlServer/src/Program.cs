// A stand-in for SQL Server, for machines where SQL Server is not installed.
//
// It listens on 127.0.0.1 for the TDS protocol that System.Data.SqlClient speaks (no encryption:
// PRELOGIN answers that encryption is not supported), and runs each SQL batch and each RPC call
// (sp_executesql with typed parameters) on a SQLite database, after rewriting the T-SQL into
// SQLite's dialect. One database name (Initial Catalog) is one SQLite file in the data folder.
//
// Usage: mono SqlServerStandIn.exe <port> [data folder] [--log]
// --log writes each batch and RPC call it runs to the console.
// A connection string for it: "Data Source=127.0.0.1,<port>;Initial Catalog=<database>;
// User ID=sa;Password=any;Encrypt=False".
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: mono SqlServerStandIn.exe <port> [data folder] [--log]");
                return 2;
            }
            string dataFolder = args.Length > 1 && !args[1].StartsWith("--") ? args[1] : Path.Combine(Directory.GetCurrentDirectory(), "sqlserver-data");
            TdsSession.Log = Array.IndexOf(args, "--log") >= 0;
            Directory.CreateDirectory(dataFolder);

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:{0}, databases in {1}", port, Path.GetFullPath(dataFolder));
            Console.Out.Flush();

            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                var session = new TdsSession(client, dataFolder);
                var thread = new Thread(session.Run);
                thread.IsBackground = true;
                thread.Start();
            }
        }
    }
}
