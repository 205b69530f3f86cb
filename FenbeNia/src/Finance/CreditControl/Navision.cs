/*
 * Imports customer balance data from a CSV export and writes posting-run invoice files.
 * SyncAccountsFromFile reads custbals.csv from the configured local path and matches each row to a
 * non-deleted account. For each match it updates or creates the account's credit control record,
 * saves it and sends on-stop notifications, then may archive the file. The outcome and the elapsed
 * time from CalcTime are recorded through SaveServiceStatus. WriteInvoiceData writes the
 * CsvCreator content from PostingBase to a file named from the finance setting and the posting run
 * id.
 */
using LumenWorks.Framework.IO.Csv;
using System;
using System.IO;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia.External;
using System.Diagnostics;
using FenbeNia.Finance.Posting;
using FenbeNia.External.WebPortal;
using Core = Zalronia.Core;

namespace FenbeNia.Finance.CreditControl
{
    /// <summary>
    /// Uses CsvCreator, CsvCreatorHasData, ReplaceFilenamePlaceholder and WriteFile from
    /// PostingBase, so invoice output depends on CSV content built up before WriteInvoiceData is
    /// called.
    /// </summary>
    public class Navision : PostingBase
    {
        /// <summary>
        /// Base name used only when the setting has no ledger output filename; a run id suffix and
        /// ".csv" are appended later.
        /// </summary>
        private static string InvoicesFilename = "Invoices";
        private static string AccountBalancesFilename = "custbals.csv";

        public struct InvoiceTotals
        {
            public decimal TotalGross;
            public decimal TotalVat;
        }
        #region Sync Accounts

        /// <summary>
        /// Sync Account stats from Navision exported files
        /// </summary>
        /// <param name="fSetting"></param>
        /// <param name="dc"></param>
        public static void SyncAccountsFromFile(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            string localPath = fSetting.LocalPath;
            // A null or empty path returns at once, without recording any service status.
            if (!string.IsNullOrEmpty(localPath))
            {
                int count = 0;
                Stopwatch watch = new Stopwatch();
                watch.Start();
                // A conversion or database error on any row lands in the catch below. Rows already
                // submitted stay saved, and the file is not archived.
                try
                {
                    // Ensures the file name can be appended directly, so "C:\\Exports" becomes
                    // "C:\\Exports\\".
                    if (!localPath.EndsWith("\\")) localPath += "\\";

                    if (File.Exists(localPath + AccountBalancesFilename))
                    {
                        // The false argument means there is no header row, so the first line is
                        // read as data. Columns are account code, balance, credit limit and
                        // on-stop flag.
                        using (CsvReader csv = new CsvReader(new StreamReader(localPath + AccountBalancesFilename), false))
                        {
                            while (csv.ReadNextRecord())
                            {
                                string accCode = csv[0];
                                // The company prefix is added only when both flags are set, so "A"
                                // and "1001" give "A1001".
                                if (fSetting.MultiCompanyEnabled && fSetting.PreFixCode)
                                {
                                    accCode = fSetting.PreFixCompCode + accCode;
                                }
                                    // Codes with no matching live account are skipped silently and
                                    // are not counted.
                                    Account a = dc.Accounts.FirstOrDefault(x => x.AccountNo == accCode && x.Deleted == false);
                                if (a != null)
                                {
                                    if (a.CreditControl == null)
                                    {
                                        // The credit control record is created on first import for
                                        // an account that has none.
                                        a.CreditControl = new Zalronia.DataBase.CreditControl() { Created = DateTime.Now, CreatedBy = string.Format("Navision by {0}", fSetting.Username) };
                                    }

                                    //Sales Ledger Balance - [1]
                                    if (!string.IsNullOrEmpty(csv[1].ToString())) a.CreditControl.SalesLedgerBalance = Convert.ToDecimal(csv[1]);

                                    //Credit Limit - [2]
                                    if (!string.IsNullOrEmpty(csv[2].ToString())) a.CreditControl.CreditLimit = Convert.ToDecimal(csv[2]);

                                    bool sendOnStop = false;
                                    //On Stop - [3]
                                    if (!string.IsNullOrEmpty(csv[3].ToString()))
                                    {
                                        // Only the exact text "No" clears the stop; "no", "Yes" or
                                        // any other non-empty value puts the account on stop. An
                                        // empty column leaves OnStop and Status untouched.
                                        bool onstop = (csv[3].ToString() == "No" ? false : true);
                                        // The trade notification is flagged only when the stop
                                        // state actually changes, so repeated imports of the same
                                        // file don't resend it.
                                        if (a.OnStop != onstop)
                                        {
                                            sendOnStop = true;
                                        }
                                        a.OnStop = onstop;

                                        a.CreditControl.Status = a.OnStop ? "On Stop" : "Active";
                                    }

                                    a.CreditControl.LastUpdated = DateTime.Now;
                                    a.CreditControl.LastUpdatedBy = "NAVISION EXPORT";
                                    a.CreditControl.AccountId = a.Id;
                                    a.CreditControl.CompanyId = a.CompanyId;
                                    a.CreditControl.AccountNoLedger = a.AccountNoLedger;
                                    // Saves after each row rather than once at the end, so the
                                    // notification calls below see the stored state.
                                    dc.SubmitChanges();
                                    count++;

                                    if (sendOnStop)
                                    {
                                        AccountHelper.SendTradeAccountOnStopStatus(a.Id, "Navision", dc);
                                    }

                                    // Unlike the trade notification, this goes to every matched
                                    // web-enabled account on each import, whether or not its stop
                                    // state changed. True is passed to CastAsBool as the fallback.
                                    if (a.WebEnabled && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccaccountonstopexternal", dc), true))
                                    {
                                        WebPortalHelper.SendAccountOnStop(a.Id, "NAVISION SyncAccountsFromFile()", dc);
                                    }
                                }
                            }
                        }

                        // Runs after the using block has closed the reader, so the file is no
                        // longer held open when it is moved.
                        MoveAccBalancesFile(localPath, dc);
                    }
                    else
                    {
                        // A missing file is stored as a Failed status that carries the full
                        // expected path.
                        SaveServiceStatus(Core.BackendServiceStatusType.CreditControlStatus, "Failed", localPath + AccountBalancesFilename + " not found. ", CalcTime(watch), dc);
                        watch.Stop();
                        return;
                    }
                    watch.Stop();
                    // The status value holds the count of updated accounts, for example "42
                    // Complete".
                    SaveServiceStatus(Core.BackendServiceStatusType.CreditControlStatus, string.Format("{0} {1}", count, "Complete"), "", CalcTime(watch), dc);
                }
                catch (Exception ex)
                {
                    watch.Stop();
                    SaveServiceStatus(Core.BackendServiceStatusType.CreditControlStatus, "Failed", ex.Message, CalcTime(watch), dc);
                }
            }
        }


        private static void MoveAccBalancesFile(string localPath, ZalroniaDataContext dc)
        {

            // Archiving is off unless the setting is enabled, since false is the fallback;
            // otherwise the file stays in place and is read again next time.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccmovecustbalacefileafterimport", dc), false))
            {
                string pastImportsPath = localPath + "PastImports";
                if (!Directory.Exists(pastImportsPath))
                {
                    Directory.CreateDirectory(pastImportsPath);
                }

                // The archive name is prefixed with the number of files already in PastImports, or the
                // next unused number above it, so with 3 files present the import becomes "3custbals.csv".
                int archiveNo = Directory.GetFiles(pastImportsPath).Count();
                while (File.Exists(pastImportsPath + "\\" + archiveNo.ToString() + AccountBalancesFilename)) archiveNo++;
                File.Move(localPath + AccountBalancesFilename, pastImportsPath + "\\" + archiveNo.ToString() + AccountBalancesFilename);

                // Prunes every file in PastImports whose last write time is 14 or more days old,
                // not just balance files.
                foreach (string fileName in Directory.GetFiles(pastImportsPath))
                {
                    if (File.GetLastWriteTime(fileName) <= DateTime.Now.AddDays(-14))
                    {
                        File.Delete(fileName);
                    }
                }
            }
            
        }
        #region Helpers
        /// <summary>
        /// Finds the elapsed time of the Stopwatch and return a string with a rounded decimal based upon the returned millisecond
        /// </summary>
        /// <param name="watch">The timer</param>
        /// <returns>returns the elapsed seconds rounded to 2 decimal places if ElapsedMilliseconds is greater than 1000, otherwise "0"</returns>
        public static string CalcTime(Stopwatch watch)
        {
            // For example, 2346 ms gives 2.35. Anything up to and including 1000 ms reports "0".
            return watch.ElapsedMilliseconds > 1000 ? Math.Round(Convert.ToDecimal(watch.ElapsedMilliseconds) / 1000, 2).ToString() : "0";
        }

        /// <summary>
        /// Writes a service event as a periodic status message or for debug purposes
        /// </summary>
        /// <param name="type">The BackendServiceStatusType value used as the status key</param>
        /// <param name="value">The status value - Complete, Failed or a status message, example: Success</param>
        /// <param name="errorMessage">Error message, example: 'There was no data to process' or 'No such file found'</param>
        /// <param name="duration">The duration of processing, example: '2' (seconds)</param>
        public static void SaveServiceStatus(BackendServiceStatusType type, string value, string errorMessage, string duration, ZalroniaDataContext dc)
        {
            // Keeps one row per status type, keyed by the enum name, and updates it or inserts it
            // if absent.
            BackendServiceStatus s = dc.BackendServiceStatus.FirstOrDefault(a => a.Key == type.ToString());

            if (s == null)
            {
                s = new BackendServiceStatus() { Key = type.ToString() };
                dc.BackendServiceStatus.InsertOnSubmit(s);
            }
            s.Timestamp = DateTime.Now;
            s.FailedMessage = errorMessage;
            s.Value = value;
            s.Duration = duration;
            // Submitting here also saves any other pending changes tracked by the same context.
            dc.SubmitChanges();
        }
        #endregion
        #endregion
        #region Write data to CSV

        /// <summary>
        /// Write the invoice data
        /// </summary>
        /// <param name="localPath">LocalPath is the local dir/UNC path where to save the csv file</param>
        public static void WriteInvoiceData(string localPath, int PostingRunId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // When nothing has been added to CsvCreator, no file is written.
            if (CsvCreatorHasData)
            {
                // Every ".csv" in the configured name is removed, so "Ledger.csv" becomes "Ledger"
                // before the suffix is added.
                string ledgerOutputFilename = !string.IsNullOrEmpty(fSetting.LedgerOutputFilename) ? fSetting.LedgerOutputFilename.Replace(".csv", "") : InvoicesFilename;

                if (!string.IsNullOrEmpty(ledgerOutputFilename))
                    ledgerOutputFilename = ReplaceFilenamePlaceholder(ledgerOutputFilename);

                // With run id 57, the output file is named "Ledger-57.csv".
                WriteFile(localPath, CsvCreator, ledgerOutputFilename + "-" + PostingRunId.ToString() + ".csv", true, dc);
            }
        }
        #endregion

    }
}
