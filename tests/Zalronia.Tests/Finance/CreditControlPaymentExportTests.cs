/*
 * Checks that the Sage 50 payment sync in credit control marks a payment as posted only once its
 * export file has been written. The test scripts a database through the connection the class
 * fixture hands out and inserts an account with one unposted payment. It then runs SyncPayments
 * twice, first against an export path under a folder that does not exist and then against one that
 * does, reading the payment back after each run. A temporary folder with a random name holds the
 * export and is removed at the end, whether the test passes or not.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia.Finance.CreditControl;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;
using Sage50Export = FenbeNia.Finance.CreditControl.Sage50.Sage50;

namespace Zalronia.Tests.Finance
{
    public class CreditControlPaymentExportTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public CreditControlPaymentExportTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Finds the solution root by climbing from the test binaries' folder until one holds
        /// Zalronia.sln, then runs the schema script batch by batch on one open connection. GO is a
        /// batch separator of the SQL tools and not T-SQL, so the script is split on lines that
        /// hold only GO. Blank pieces, such as the one after a trailing GO, are skipped.
        /// </summary>
        private static void RunMainScript(string connection)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "Zalronia.sln")))
            {
                // TrimEnd drops a trailing separator so that GetDirectoryName returns the parent
                // rather than the same folder.
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            string script = File.ReadAllText(Path.Combine(folder, "Zalronia.DataBase/Schema/Zalronia.sql"));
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

        [Fact]
        public void Sage50CsvPaymentsStayUnpostedUntilTheirFileIsWritten()
        {
            string connection = standIn.ConnectionString("CreditControlSage50Payments");
            RunMainScript(connection);
            // The N format gives 32 hex digits without hyphens, so each run gets a folder name of
            // its own.
            string folder = Path.Combine(Path.GetTempPath(), "zalronia-cc-payments-" + Guid.NewGuid().ToString("N"));
            long paymentId;
            // Each step uses a separate data context, so every read comes from the database rather
            // than from entities a context already tracks.
            using (var dc = new ZalroniaDataContext(connection))
            {
                DateTime now = DateTime.Now;
                var account = new Account { AccountNo = "S100", Active = true, Created = now, LastModified = now, ByPassCreditLimitCheckExtention = now };
                dc.Accounts.InsertOnSubmit(account);
                dc.SubmitChanges();
                var payment = new Payment { AccountId = account.Id, Date = now.Date, Success = true, IsPosted = false, Value = 120.50m, Description = "Card payment" };
                dc.Payments.InsertOnSubmit(payment);
                dc.SubmitChanges();
                paymentId = payment.Id;
            }

            try
            {
                // The export folder's parent does not exist, so the file cannot be written.
                using (var dc = new ZalroniaDataContext(connection))
                {
                    // LocalPath4 is where this test points the export; here it sits two levels
                    // under a folder that has not been created.
                    var setting = new FinanceSetting(null, dc) { LocalPath4 = Path.Combine(folder, "missing", "exports") };
                    Sage50Export.SyncPayments("tester", setting, dc);
                }
                using (var dc = new ZalroniaDataContext(connection))
                {
                    // NotEqual(true, …) passes whether IsPosted is false or null after the failed
                    // export.
                    Assert.NotEqual(true, dc.Payments.Single(p => p.Id == paymentId).IsPosted);
                }

                // Once the file can be written, the payment is confirmed as posted.
                Directory.CreateDirectory(Path.Combine(folder, "exports"));
                using (var dc = new ZalroniaDataContext(connection))
                {
                    var setting = new FinanceSetting(null, dc) { LocalPath4 = Path.Combine(folder, "exports") };
                    Sage50Export.SyncPayments("tester", setting, dc);
                }
                using (var dc = new ZalroniaDataContext(connection))
                {
                    Payment payment = dc.Payments.Single(p => p.Id == paymentId);
                    Assert.True(payment.IsPosted);
                    // The user name handed to SyncPayments is recorded on the payment it posts.
                    Assert.Equal("tester", payment.LastModifiedBy);
                }
            }
            finally
            {
                // The check covers a failure that happens before the folder is made; the recursive
                // delete removes the export file along with it.
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
