/*
 * Checks that a customer-balances CSV in the configured local folder updates the credit control
 * and stop flag of each matching account. The test builds the schema in a database from the class
 * fixture and seeds two accounts and the settings the import reads. It then writes the file and
 * runs the sync with a FinanceSetting built from that database. A fresh context reads the stored
 * status and values back. The temporary folder is removed in a finally block before the
 * assertions, so it goes even when the sync throws.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia.Finance.CreditControl;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Imports
{
    public class KheopsAccountBalancesTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public KheopsAccountBalancesTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Walks up from the test binaries' folder until it finds the one holding the solution
        /// file. It reads the script at the given path under that folder and runs it batch by batch
        /// on one open connection.
        /// </summary>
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
                // GO is a client-side batch separator that SqlCommand does not accept, so the
                // script is split on lines that hold only GO. Empty pieces, such as the one after
                // a final GO, are skipped.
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
        /// Builds an active account whose three timestamps share one reading of the clock, so the
        /// seeded accounts differ only in reference and stop flag.
        /// </summary>
        private static Account NewAccount(string externalReference, bool onStop)
        {
            DateTime now = DateTime.Now;
            return new Account { ExternalReference1 = externalReference, OnStop = onStop, Active = true, Created = now, LastModified = now, ByPassCreditLimitCheckExtention = now };
        }

        [Fact]
        public void CustomerBalancesFileSetsCreditControlOfEachMatchedAccount()
        {
            string connection = standIn.ConnectionString("KheopsCustBals");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            string folder = Path.Combine(Path.GetTempPath(), "zalronia-kheops-" + Guid.NewGuid().ToString("N"));
            // The import joins the file name straight onto the path, which ends in a backslash.
            string localPath = Path.Combine(folder, "Kheops") + "\\";
            using (var dc = new ZalroniaDataContext(connection))
            {
                // The first reference holds a comma, so it matches only if the import honours the
                // quoted field in the file. This account starts off stop and the second starts on
                // stop, so the file must flip both flags.
                dc.Accounts.InsertOnSubmit(NewAccount("K,100", false));
                dc.Accounts.InsertOnSubmit(NewAccount("K200", true));
                dc.Settings.InsertOnSubmit(new Setting { Key = "cclocalpath", Value = localPath });
                dc.Settings.InsertOnSubmit(new Setting { Key = "ccusername", Value = "tester" });
                dc.SubmitChanges();
            }

            try
            {
                Directory.CreateDirectory(localPath);
                // A header and two rows: the quoted first row sets limit 1500.50, balance -20.25
                // and stop 1, and the second sets 250, 99.99 and 0.
                File.WriteAllText(localPath + "custbals.csv", "Account,CreditLimit,Balance,OnStop\r\n\"K,100\",1500.50,-20.25,1\r\nK200,250,99.99,0\r\n");

                using (var dc = new ZalroniaDataContext(connection))
                {
                    var setting = new FinanceSetting(null, dc);
                    // The folder handed to the sync is the one FinanceSetting reports, not the
                    // local variable, so the test also relies on it reading the seeded settings.
                    Kheops.SyncAccountBalances(setting.LocalPath, setting, dc);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }

            // A new context reads the rows from the database rather than from objects cached by
            // the earlier contexts.
            using (var dc = new ZalroniaDataContext(connection))
            {
                // The status row for this import must report the two processed rows as "2
                // Complete".
                Assert.Equal("2 Complete", dc.BackendServiceStatus.Single(s => s.Key == "Kheops").Value);
                Account first = dc.Accounts.Single(a => a.ExternalReference1 == "K,100");
                Assert.Equal(1500.50m, first.CreditControl.CreditLimit);
                Assert.Equal(-20.25m, first.CreditControl.SalesLedgerBalance);
                Assert.True(first.OnStop);
                Account second = dc.Accounts.Single(a => a.ExternalReference1 == "K200");
                Assert.Equal(250m, second.CreditControl.CreditLimit);
                Assert.Equal(99.99m, second.CreditControl.SalesLedgerBalance);
                Assert.False(second.OnStop);
            }
        }
    }
}
