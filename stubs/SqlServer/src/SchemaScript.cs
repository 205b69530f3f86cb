using System;
using System.Collections.Generic;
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
                string database = DatabaseName(type);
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

            string name = DatabaseName(type);
            var script = new StringBuilder();
            script.Append("-- Tables of the " + name + " database, as the LINQ to SQL mapping of " + type.FullName + " defines them.\n");
            script.Append("-- Made by: mono SqlServerStandIn.exe --script " + Path.GetFileName(assemblyFile) + " " + type.FullName + "\n");
            script.Append("-- Run it once on an empty database; on the SQL Server stand-in: --load " + name + "=<this file>\n");
            script.Append("GO\n");
            var statement = new StringBuilder();
            var columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            string table = null;
            foreach (string line in log.ToString().Split('\n'))
            {
                string text = line.TrimEnd('\r', ' ');
                if (text.StartsWith("CREATE TABLE") || text.StartsWith("ALTER TABLE") || text.StartsWith("-- Context:"))
                {
                    Flush(statement, script);
                    columns.Clear();
                    table = text.StartsWith("CREATE TABLE") ? text : null;
                }
                Match column = Regex.Match(text, @"^\s+\[([^\]]+)\] ");
                if (table != null && column.Success && !columns.Add(column.Groups[1].Value))
                {
                    // SQL Server's names are case-insensitive: a second member mapped to the same
                    // column cannot be created. The first one stays.
                    Console.Error.WriteLine("{0}: column [{1}] is mapped twice; the script keeps the first.", table, column.Groups[1].Value);
                    continue;
                }
                // The CREATE DATABASE command is left out, so unlike CreateDatabase on SQL Server
                // the script makes only tables, in whatever database it runs in.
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

        /// <summary>ZalroniaDataContext's database is Zalronia, ZalroniaSchedulerDataContext's ZalroniaScheduler.</summary>
        private static string DatabaseName(Type type)
        {
            return type.Name.EndsWith("DataContext") ? type.Name.Substring(0, type.Name.Length - "DataContext".Length) : type.Name;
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
