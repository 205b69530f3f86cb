using System;
using System.Data.Linq;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    /// <summary>
    /// The T-SQL script of a LINQ to SQL data context's tables: the commands CreateDatabase
    /// sends, captured from its log while it runs against a stand-in in this process.
    /// </summary>
    public static class SchemaScript
    {
        public static int Write(string assemblyFile, string contextType, TextWriter output)
        {
            Type type = Assembly.LoadFrom(assemblyFile).GetType(contextType, true);
            string folder = Path.Combine(Path.GetTempPath(), "standin-script-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            TcpListener listener = Server.Start(0, folder);
            int port = Server.Port(listener);

            var log = new StringWriter();
            try
            {
                string database = type.Name.EndsWith("DataContext") ? type.Name.Substring(0, type.Name.Length - "DataContext".Length) : type.Name;
                string connection = "Data Source=127.0.0.1," + port + ";Initial Catalog=" + database + ";User ID=sa;Password=standin;Encrypt=False;Pooling=False";
                using (var context = (DataContext)Activator.CreateInstance(type, connection))
                {
                    context.Log = log;
                    try
                    {
                        context.CreateDatabase();
                    }
                    catch (Exception ex)
                    {
                        // The log already holds every command of the script.
                        Console.Error.WriteLine("CreateDatabase on the stand-in: " + ex.Message);
                    }
                }
            }
            finally
            {
                listener.Stop();
                try
                {
                    Directory.Delete(folder, true);
                }
                catch (IOException)
                {
                }
            }

            var script = new StringBuilder();
            var statement = new StringBuilder();
            foreach (string line in log.ToString().Split('\n'))
            {
                string text = line.TrimEnd('\r', ' ');
                if (text.StartsWith("CREATE TABLE") || text.StartsWith("ALTER TABLE") || text.StartsWith("-- Context:"))
                {
                    Flush(statement, script);
                }
                if (text.Length == 0 || text.StartsWith("-- ") || text.StartsWith("CREATE DATABASE") || text == "SET ARITHABORT ON")
                {
                    continue;
                }
                statement.Append(text).Append('\n');
            }
            Flush(statement, script);
            output.Write(script.ToString());
            return 0;
        }

        private static void Flush(StringBuilder statement, StringBuilder script)
        {
            if (statement.Length > 0)
            {
                script.Append(statement).Append("GO\n");
                statement.Clear();
            }
        }
    }
}
