/*
 * Reads a customer balances CSV from a folder and copies each row's credit limit, sales ledger
 * balance and, optionally, on-stop flag onto the matching account's credit control record. It then
 * archives the file and records a service status with the count of updated accounts. It also
 * supplies fixed-width padding helpers for invoice fields, which log failures using the shared
 * static invoice fields, writes the invoice file only when data has been gathered, and reports
 * whether a previous invoice file is still waiting in the folder.
 */
using CsvHelper.Configuration;
using LumenWorks.Framework.IO.Csv;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl
{
    public class Kheops : Posting.PostingBase
    {
        #region SyncAccountBalances
        /// <summary>
        /// Name of the balances file read from, and archived out of, the local folder.
        /// </summary>
        private static string AccountBalancesFilename = "custbals.csv";
        public static string InvoiceFilename = "Invoices.txt";
        /// <summary>
        /// Syncs the balance of the given customer accounts
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="fSetting"></param>
        /// <param name="dc"></param>
        public static void SyncAccountBalances(string localPath, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // An empty or null path returns at once, without saving any service status.
            if (!String.IsNullOrEmpty(localPath))
            {
                int syncedAccountsCount = 0;
                Stopwatch sw = new Stopwatch();
                sw.Start();
                try
                {
                    //Add '\' on the end if not there
                    if (!localPath.EndsWith("\\"))
                    {
                        // The file name is joined straight onto the folder, so the trailing
                        // separator is required.
                        localPath += "\\";
                    }
                    //Check that the directory exists
                    CheckDirectoryExists(localPath);

                    //Check if the files exists
                    if (File.Exists(localPath + AccountBalancesFilename))
                    {
                        // The second argument marks the first row as a header, so that row is
                        // skipped and not matched to an account.
                        using (var csv = new CsvReader(new StreamReader(localPath + AccountBalancesFilename), true))
                        {
                            Account account;
                            while (csv.ReadNextRecord())
                            {
                                // Column 0 is matched against ExternalReference1 of accounts that
                                // are not deleted; rows with no match are skipped and not counted.
                                account = dc.Accounts.FirstOrDefault(x => x.ExternalReference1 == csv[0] && x.Deleted == false);
                                if (account != null)
                                {
                                    if (account.CreditControl == null)
                                    {
                                        // An account with no credit control record gets a new one,
                                        // so the updates below always have a target.
                                        account.CreditControl = new Zalronia.DataBase.CreditControl() { Created = DateTime.Now, CreatedBy = String.Format("Kheops.SynAccountBalances by {0}", fSetting.Username) };
                                    }
                                    // Column 1 is the credit limit and column 2 the sales ledger
                                    // balance; a value that cannot be converted throws, and the
                                    // catch below stops the whole sync.
                                    account.CreditControl.CreditLimit = Convert.ToDecimal(csv[1]);
                                    account.CreditControl.SalesLedgerBalance = Convert.ToDecimal(csv[2]);
                                    account.CreditControl.LastUpdated = DateTime.Now;
                                    account.CreditControl.LastUpdatedBy = "KHEOPS EXPORT";
                                    //If the optional on stop field is there use it
                                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccaccountonstopexternal", dc), true))
                                    {
                                        if (account.OnStop != Convert.ToBoolean(Convert.ToInt16(csv[3])))
                                        {
                                            // A change is logged with the old and new values
                                            // before the flag is overwritten.
                                            LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "Sync On Stop", account.OnStop ? "Yes" : "No", !account.OnStop ? "Yes" : "No", "Kheops Import", dc);
                                        }

                                        // Only the exact text "1" puts the account on stop; any
                                        // other value takes it off stop.
                                        if (csv[3] == "1")
                                        {
                                            account.OnStop = true;
                                        }
                                        else
                                        {
                                            account.OnStop = false;
                                        }
                                    }
                                    syncedAccountsCount++;
                                }
                            }
                            // All account changes are submitted together once every row has been
                            // read, so an exception mid-file leaves none of them saved.
                            dc.SubmitChanges();
                        }

                        //Move the custbals file to the past imports
                        MoveAccBalancesFile(localPath, dc);
                    }
                    else
                    {
                        Navision.SaveServiceStatus(BackendServiceStatusType.Kheops, "Failed", localPath + AccountBalancesFilename + " not found. ", Navision.CalcTime(sw), dc);
                    }

                    sw.Stop();
                    // The status text starts with the count of matched accounts, so 42 matched
                    // rows give "42 Complete".
                    Navision.SaveServiceStatus(BackendServiceStatusType.Kheops, syncedAccountsCount + " " + "Complete", "", Navision.CalcTime(sw), dc);
                }
                catch (Exception ex)
                {
                    sw.Stop();
                    // Any exception ends the sync and stores its message under a "Failed" status.
                    Navision.SaveServiceStatus(BackendServiceStatusType.Kheops, "Failed", ex.Message, Navision.CalcTime(sw), dc);
                }
            }
        }
        /// <summary>
        /// Moves the custbals file to the past imports after calc
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="dc"></param>
        private static void MoveAccBalancesFile(string localPath, ZalroniaDataContext dc)
        {
            // Archiving happens only when this setting is on, and it defaults to off.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccmovecustbalacefileafterimport", dc), false))
            {
                string pastImports = localPath + "PastImports";

                if (!Directory.Exists(pastImports))
                {
                    Directory.CreateDirectory(pastImports);
                }

                // The archived name is prefixed with the number of files already in PastImports,
                // or the next number not yet in use.
                // With three files present, custbals.csv is moved to "3custbals.csv".
                int archiveNo = Directory.GetFiles(pastImports).Count();
                while (File.Exists(pastImports + "\\" + archiveNo.ToString() + AccountBalancesFilename))
                    archiveNo++;
                File.Move(localPath + AccountBalancesFilename, pastImports + "\\" + archiveNo.ToString() + AccountBalancesFilename);

                //delete everything older than 14 days

                foreach (string file in Directory.GetFiles(pastImports))
                {
                    // Pruning runs over every file in PastImports, including the one just moved,
                    // whose last write time comes from when it was written and not from the move.
                    if (File.GetLastWriteTime(file) <= DateTime.Now.AddDays(-14))
                    {
                        File.Delete(file);
                    }
                }

            }
        }
        #endregion

        #region post salesinvoices
        /// <summary>
        /// Number of decimal places that LeftPadDecimal rounds to.
        /// </summary>
        private static int VatDecimals = 3;
        #region post invoices
        /// <summary>
        /// These static fields are shared by all calls; RightPadWord puts their current values into
        /// its failure log, so they should describe the invoice being formatted.
        /// </summary>
        private static String InvoiceNo = "";
        private static string InvoiceId = "";
        private static int? AccountId = null;
       
        /// <summary>
        /// A null value counts as zero; the value is rounded to VatDecimals places and its absolute
        /// value is padded on the left up to len. With "0" and len 6, 7.5 gives "0007.5". Longer
        /// values are not cut.
        /// </summary>
        private static string LeftPadDecimal(decimal? no, string chr, int len)
        {
            if (!no.HasValue)
                no = 0;

            no = Math.Round((decimal)no, VatDecimals);

            string strNo = Math.Abs((decimal)no).ToString();

            StringBuilder builder = new StringBuilder();

            for (int i = len - strNo.Length; i > 0; i--)
            {
                builder.Append(chr);
            }

            builder.Append(strNo);

            if (no < 0)
            {
                // For negatives the padded absolute value has its first pad character, if any, swapped for
                // "-", so the sign sits at the left edge within the same width. With "0" and len
                // 10, -12.3456 rounds to -12.346 and gives "000012.346", then "-00012.346".
                if (strNo.Length < len)
                    builder.Remove(0, 1);
                builder.Insert(0, "-");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Pads the word on the right with chr up to len, so "AB" with "_" and len 5 gives "AB___".
        /// A null word counts as empty, and a word longer than len is logged with the field name
        /// and then throws.
        /// </summary>
        private static string RightPadWord(string word, string chr, int len, string field, ZalroniaDataContext dc)
        {
            if (word == null)
                word = "";

            if (word.Length > len)
            {
                LoggedDataHelper.Log(LogAction.CreateBatchOrTask, "Kheops Process() Post SI Item Failed - invalid invoice item field size (" + word + ") for " + field + ", Invoice DocId: " + InvoiceNo, AccountId, null, InvoiceId, LogType.Invoice, dc, true);
                throw new Exception("Invalid invoice item field size.");
            }

            StringBuilder builder = new StringBuilder();
            StringBuilder _word = new StringBuilder(word);

            for (int i = len - word.Length; i > 0; i--)
            {
                builder.Append(chr);
            }

            _word.Append(builder);

            return _word.ToString();
        }

        /// <summary>
        /// Writes the file if its got any data in it
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="dc"></param>
        public static void WriteInvoiceData(string localPath, ZalroniaDataContext dc)
        {
            // The invoice file is written only when data has been added to CsvCreator, so an empty
            // run leaves no file.
            if (CsvCreatorHasData)
            {
                WriteFile(localPath, CsvCreator, InvoiceFilename, false, dc);
            }
        }
        #endregion
        #endregion

        #region IsClearToPostFiles
        /// <summary>
        /// Returns false while Invoices.txt is still in the folder and true otherwise. A separator
        /// is always added here, so the path is expected without a trailing one.
        /// </summary>
        public static bool IsClearToPostFiles(string localPath)
        {
            LogHelper.LogEventTo4Net("Calling IsClearToPostFiles()" + localPath + "\\" + InvoiceFilename);
            if (File.Exists(localPath + "\\" + InvoiceFilename))
            {
                LogHelper.LogErrorTo4Net("Invoices exist not clear");
                return false;
            }

            return true;
        }
        #endregion
    }
}
