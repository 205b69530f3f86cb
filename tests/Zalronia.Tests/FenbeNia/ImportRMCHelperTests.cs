/*
 * Checks that importing the same ready-mixed polynomial CSV twice updates the existing polynomial
 * and its item instead of adding new rows. A product is saved first and named in the rows. Each
 * import runs in its own context, and the second import changes only the K1 value, so the final
 * counts and the stored K1 show which import won.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using FenbeNia;
using FenbeNia.Lookups.Imports;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.FenbeNia
{
    public class ImportRMCHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public ImportRMCHelperTests(StandInFixture standIn)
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

        private static Stream Csv(params string[] lines)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\r\n", lines) + "\r\n"));
        }

        [Fact]
        public void ImportingAPolynomialAgainUpdatesItsItems()
        {
            string connection = standIn.ConnectionString("ImportPolynomialAgain");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // The rows name product CEM1 in the Product column, so it is saved before any
                // import.
                dc.Products.InsertOnSubmit(new Product { Code = "CEM1", Description = "CEMENT", Created = DateTime.Now, LastModified = DateTime.Now });
                dc.SubmitChanges();
            }

            // Polynomial fields (Description, Base, KgIncrease, Deleted) come first, then item
            // fields (Product, K1 to K4, ItemDeleted), so each row holds one polynomial and one of
            // its items.
            const string heading = "Description,Base,KgIncrease,Deleted,Product,K1,K2,K3,K4,ItemDeleted";
            using (var dc = new ZalroniaDataContext(connection))
            {
                RMCImportHelper.ImportPolynomial(Csv(heading, "MIX A,300,10,0,CEM1,1,2,0,0,0"), "tester", dc);
            }
            using (var dc = new ZalroniaDataContext(connection))
            {
                // Only K1 differs, 1 before and 5 now. A single polynomial whose single item has
                // K1 5 shows the second import updated the first import's rows.
                RMCImportHelper.ImportPolynomial(Csv(heading, "MIX A,300,10,0,CEM1,5,2,0,0,0"), "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.Equal(1, dc.RMCPolynomials.Count());
                Assert.Equal(5m, dc.RMCPolynomialItems.Single().K1);
            }
        }
    }
}
