/*
 * Checks that the Kheops and Navision credit-control balance imports read a custbals.csv from the
 * configured local path, update their status, and move the file into PastImports under the next
 * free number. Each test builds its schema, saves an account keyed the way its import expects, and
 * saves settings for the local path and for moving the file after import. It then works in a
 * temporary folder with archive 1 already in place, expects archive 2 afterwards, and deletes the
 * folder even when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia.Finance.CreditControl;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Finance
{
    public class CreditControlBalanceImportTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public CreditControlBalanceImportTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Runs the main schema script batch by batch, splitting on lines holding only GO after
        /// finding the folder that holds Zalronia.sln.
        /// </summary>
        private static void RunMainScript(string connection)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "Zalronia.sln")))
            {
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

        /// <summary>
        /// Uses one timestamp for all the account's date fields, so each test only adds the key its
        /// import matches on.
        /// </summary>
        private static Account NewAccount()
        {
            DateTime now = DateTime.Now;
            return new Account { Active = true, Created = now, LastModified = now, ByPassCreditLimitCheckExtention = now };
        }

        /// <summary>
        /// Leaves PastImports holding one archive, numbered 1, as after archive 0 was pruned. The
        /// imports join names with a backslash, so the archive is written under that name; on
        /// Windows both paths below are the same file, elsewhere the second one is what the
        /// folder's file count sees.
        /// </summary>
        private static string LeaveArchiveOne(string localPath)
        {
            string pastImports = localPath + "PastImports";
            Directory.CreateDirectory(pastImports);
            File.WriteAllText(pastImports + "\\1custbals.csv", "");
            File.WriteAllText(Path.Combine(pastImports, "1custbals.csv"), "");
            return pastImports;
        }

        [Fact]
        public void KheopsArchivesTheBalancesFileUnderTheNextFreeNumber()
        {
            string connection = standIn.ConnectionString("CreditControlKheopsArchive");
            RunMainScript(connection);
            // A GUID in the folder name gives every run its own temporary folder, so leftover
            // files from an earlier run cannot change the archive count.
            string folder = Path.Combine(Path.GetTempPath(), "zalronia-cc-kheops-" + Guid.NewGuid().ToString("N"));
            // The local path ends in a backslash because the imports add file names directly to
            // it, as in localPath + "custbals.csv".
            string localPath = Path.Combine(folder, "Kheops") + "\\";
            using (var dc = new ZalroniaDataContext(connection))
            {
                Account account = NewAccount();
                account.ExternalReference1 = "K300";
                dc.Accounts.InsertOnSubmit(account);
                dc.Settings.InsertOnSubmit(new Setting { Key = "cclocalpath", Value = localPath });
                // A value of "1" turns on moving the balances file out of the local path once it
                // has been imported.
                dc.Settings.InsertOnSubmit(new Setting { Key = "ccmovecustbalacefileafterimport", Value = "1" });
                dc.SubmitChanges();
            }

            try
            {
                Directory.CreateDirectory(localPath);
                string pastImports = LeaveArchiveOne(localPath);
                // The file has a heading line, then one row keyed K300, which matches the
                // ExternalReference1 set on the account above.
                File.WriteAllText(localPath + "custbals.csv", "Account,CreditLimit,Balance,OnStop\r\nK300,500,42.10,0\r\n");

                using (var dc = new ZalroniaDataContext(connection))
                {
                    var setting = new FinanceSetting(null, dc);
                    // Kheops takes the path as an argument, here the LocalPath read from the
                    // cclocalpath setting.
                    Kheops.SyncAccountBalances(setting.LocalPath, setting, dc);
                }

                using (var dc = new ZalroniaDataContext(connection))
                {
                    // The Kheops status row is expected to read "1 Complete".
                    Assert.Equal("1 Complete", dc.BackendServiceStatus.Single(s => s.Key == "Kheops").Value);
                }
                Assert.False(File.Exists(localPath + "custbals.csv"));
                // Archive 1 already exists, so the moved file must take number 2 and not overwrite
                // it.
                Assert.True(File.Exists(pastImports + "\\2custbals.csv"));
            }
            finally
            {
                // The recursive delete runs in finally, so the temporary folder is removed even
                // when an assertion fails.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void NavisionArchivesTheBalancesFileUnderTheNextFreeNumber()
        {
            string connection = standIn.ConnectionString("CreditControlNavisionArchive");
            RunMainScript(connection);
            string folder = Path.Combine(Path.GetTempPath(), "zalronia-cc-navision-" + Guid.NewGuid().ToString("N"));
            string localPath = Path.Combine(folder, "Navision") + "\\";
            using (var dc = new ZalroniaDataContext(connection))
            {
                Account account = NewAccount();
                account.AccountNo = "N100";
                dc.Accounts.InsertOnSubmit(account);
                dc.Settings.InsertOnSubmit(new Setting { Key = "cclocalpath", Value = localPath });
                dc.Settings.InsertOnSubmit(new Setting { Key = "ccmovecustbalacefileafterimport", Value = "1" });
                dc.SubmitChanges();
            }

            try
            {
                Directory.CreateDirectory(localPath);
                string pastImports = LeaveArchiveOne(localPath);
                // The Navision file has no heading line. Its single row is keyed N100, the
                // AccountNo set on the account above.
                File.WriteAllText(localPath + "custbals.csv", "N100,75.25,1000,No\r\n");

                using (var dc = new ZalroniaDataContext(connection))
                {
                    // Unlike Kheops, Navision takes only the settings and finds the local path
                    // itself.
                    Navision.SyncAccountsFromFile(new FinanceSetting(null, dc), dc);
                }

                using (var dc = new ZalroniaDataContext(connection))
                {
                    // Navision reports under the key CreditControlStatus, not under its own name.
                    Assert.Equal("1 Complete", dc.BackendServiceStatus.Single(s => s.Key == "CreditControlStatus").Value);
                }
                Assert.False(File.Exists(localPath + "custbals.csv"));
                Assert.True(File.Exists(pastImports + "\\2custbals.csv"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
