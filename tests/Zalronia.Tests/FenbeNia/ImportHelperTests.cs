/*
 * Checks that importing suppliers from CSV links each one to an existing supplier status found by
 * its code, rather than creating a status per row. The CSV is built in memory, with a heading line
 * and rows of 32 fields, and passed as a stream to ImportHelper.ImportSuppliers. The results are
 * read back in a fresh context.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using FenbeNia;
using FenbeNia.Lookups;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.FenbeNia
{
    public class ImportHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public ImportHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        private static void RunScript(string connection, string relativePath)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "Zalronia.sln")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            string script = File.ReadAllText(Path.Combine(folder, relativePath));
            using (var cn = new System.Data.SqlClient.SqlConnection(connection))
            {
                cn.Open();
                foreach (string batch in System.Text.RegularExpressions.Regex.Split(script, @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline))
                {
                    if (batch.Trim().Length > 0)
                    {
                        using (var cmd = new System.Data.SqlClient.SqlCommand(batch, cn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Joins the lines with CRLF and adds a final CRLF, then wraps the UTF-8 bytes in a memory
        /// stream that starts at position 0, ready for the import to read.
        /// </summary>
        private static Stream Csv(params string[] lines)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\r\n", lines) + "\r\n"));
        }

        /// <summary>
        /// Builds a 32-field row: the code at index 2, the code plus " LTD" at index 3, and the
        /// status code at index 28, with every other field blank. For example, "S1" gives ",,S1,S1
        /// LTD," followed by blanks, with APPROVED in field 28.
        /// </summary>
        private static string SupplierRow(string code, string statusCode)
        {
            string[] values = Enumerable.Repeat("", 32).ToArray();
            values[2] = code;
            values[3] = code + " LTD";
            values[28] = statusCode;
            return string.Join(",", values);
        }

        [Fact]
        public void SuppliersWithAKnownStatusCodeShareThatStatus()
        {
            string connection = standIn.ConnectionString("ImportSupplierStatus");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            var status = new SupplierStatus { Code = "APPROVED" };
            using (var dc = new ZalroniaDataContext(connection))
            {
                dc.SupplierStatus.InsertOnSubmit(status);
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // The first line is a 32-field heading of "H" values, followed by two rows that
                // both name status code APPROVED.
                ImportHelper.ImportSuppliers(Csv(string.Join(",", Enumerable.Repeat("H", 32)), SupplierRow("S1", "APPROVED"), SupplierRow("S2", "APPROVED")), "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Still one status row means the import reused the saved APPROVED status. Both
                // suppliers, ordered by code, should carry its Id.
                Assert.Equal(1, dc.SupplierStatus.Count());
                Assert.Equal(new int?[] { status.Id, status.Id }, dc.Suppliers.OrderBy(a => a.Code).Select(a => a.SupplierStatusId).ToArray());
            }
        }
    }
}
