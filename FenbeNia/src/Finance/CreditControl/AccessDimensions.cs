using System;
using System.Globalization;
using System.IO;
using System.Linq;
using LumenWorks.Framework.IO.Csv;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl
{
    /// <summary>
    /// Access Dimensions: the ledger's account balances come as a download in the local path.
    /// </summary>
    public class AccessDimensions
    {
        private static string AccountsFilename = "accounts.csv";

        /// <summary>
        /// Reads one account's row of the accounts download (account code, credit limit, balance,
        /// on hold "1", status; the first line is a header) into its credit control values. The
        /// credit limit, status and on-stop are taken only where the ledger owns them. Nothing
        /// changes when the path, the file or the row is missing.
        /// </summary>
        public static void SyncAccountValues(string localPath, string accountCode, string user, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(localPath) || string.IsNullOrEmpty(accountCode))
            {
                return;
            }

            string fileName = Path.Combine(localPath, AccountsFilename);
            if (!File.Exists(fileName))
            {
                LogHelper.LogEventTo4Net("AccessDimensions SyncAccountValues() " + fileName + " not found");
                return;
            }

            var account = dc.Accounts.FirstOrDefault(a => a.Deleted == false && (a.AccountNoLedger == accountCode || ((a.AccountNoLedger == null || a.AccountNoLedger == "") && a.AccountNo == accountCode)));
            if (account == null)
            {
                return;
            }

            using (var csv = new CsvReader(new StreamReader(fileName), true))
            {
                while (csv.ReadNextRecord())
                {
                    if ((csv[0] ?? string.Empty).Trim() != accountCode)
                    {
                        continue;
                    }

                    if (account.CreditControl == null)
                    {
                        account.CreditControl = new Zalronia.DataBase.CreditControl() { AccountId = account.Id, Created = DateTime.Now, CreatedBy = string.Format("AccessDimensions.SyncAccountValues by {0}", user) };
                    }

                    decimal value;
                    if (AppConfig.Value.Finance.CreditControl.CreditLimitExternal && decimal.TryParse(csv[1], NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                    {
                        account.CreditControl.CreditLimit = value;
                    }
                    if (decimal.TryParse(csv[2], NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                    {
                        account.CreditControl.SalesLedgerBalance = value;
                    }
                    if (AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                    {
                        bool onStop = (csv[3] ?? string.Empty).Trim() == "1";
                        if (account.OnStop != onStop)
                        {
                            LoggedDataHelper.Log(LogAction.Add, onStop ? "Account put on stop" : "Account taken off stop", account.Id, null, "", LogType.CreditControl, dc, true);
                        }
                        account.OnStop = onStop;
                    }
                    if (AppConfig.Value.Finance.CreditControl.AccountStatusExternal)
                    {
                        account.CreditControl.Status = csv[4];
                    }
                    account.CreditControl.LastUpdated = DateTime.Now;
                    account.CreditControl.LastUpdatedBy = user;
                    dc.SubmitChanges();
                    return;
                }
            }
        }
    }
}
