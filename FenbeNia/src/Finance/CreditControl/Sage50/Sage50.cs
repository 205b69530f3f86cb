/*
 * Connects the application's credit-control features to an external accounting ledger in two ways:
 * it hands a call to a version-specific class chosen from
 * FinanceSetting.CreditControlSystemVersion, or it reads the ledger's account table directly over
 * ODBC. The ODBC readers build one filtered query and walk the rows in account-reference order.
 * Each row is then either folded into a CreditControlValues result or passed to
 * CreateSage50AcccountBase, which creates or updates the local account only when something
 * differs. Pending payments go either to a CSV file in a configured folder or to the version
 * class's own posting. The ZalroniaDataContext passed in is the shared store for accounts, status
 * mappings, settings and payment confirmation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq.SqlClient;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Web;
using FenbeNia.Finance.Payment;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    /// <summary>
    /// All members are static. In every version-routing method, the C# switch sends any version
    /// value without its own case, including Sage1502004Plus19, to Sage50Version200, wherever the
    /// default label sits.
    /// </summary>
    public class Sage50 : Sage50Core
    {
        /// <summary>
        /// Returns whatever string the selected version class produces for the local account id; no
        /// ledger work happens in this method itself.
        /// </summary>
        public static string CreateAccount(int accountId, FinanceSetting setting, ZalroniaDataContext dc)
        {
            switch (setting.CreditControlSystemVersion)
            {
                case LedgerSystemVersion.Sage150Pre19:
                    return Sage50Version150.CreateAccount(accountId, setting, dc);
                case LedgerSystemVersion.Sage150180Pre19:
                    return Sage50Version180.CreateAccount(accountId, setting, dc);
                case LedgerSystemVersion.Sage150190Pre19:
                    return Sage50Version190.CreateAccount(accountId, setting, dc);
                // The default label sits among the cases, but C# matches all case labels first, so
                // only values not listed above or below reach Sage50Version200.
                default:
                    return Sage50Version200.CreateAccount(accountId, setting, dc);
                case LedgerSystemVersion.Sage1522015Plus19:
                    return Sage50Version210.CreateAccount(accountId, setting, dc);
                case LedgerSystemVersion.Sage1522016Plus19:
                    return Sage50Version220.CreateAccount(accountId, setting, dc);
                case LedgerSystemVersion.Sage1522017Plus19:
                    return Sage50Version230.CreateAccount(accountId, setting, dc);
                case LedgerSystemVersion.Sage1522018Plus19:
                    return Sage50Version240.CreateAccount(accountId, setting, dc);
                case LedgerSystemVersion.Sage1522019Plus19:
                    return Sage50Version250.CreateAccount(accountId, setting, dc);
                case LedgerSystemVersion.Sage1522020Plus19:
                    return Sage50Version260.CreateAccount(accountId, setting, dc);
                case LedgerSystemVersion.Sage1522021Plus19:
                    return Sage50Version270.CreateAccount(accountId, setting, dc);
            }
        }

        /// <summary>
        /// Returns nothing; any outcome of the account import stays inside the chosen version
        /// class.
        /// </summary>
        public static void GetAccounts(FinanceSetting setting, ZalroniaDataContext dc)
        {
            switch (setting.CreditControlSystemVersion)
            {
                case LedgerSystemVersion.Sage150Pre19:
                    Sage50Version150.GetAccounts(setting, dc);
                    break;
                case LedgerSystemVersion.Sage150180Pre19:
                    Sage50Version180.GetAccounts(setting, dc);
                    break;
                case LedgerSystemVersion.Sage150190Pre19:
                    Sage50Version190.GetAccounts(setting, dc);
                    break;
                default:
                    Sage50Version200.GetAccounts(setting, dc);
                    break;
                case LedgerSystemVersion.Sage1522015Plus19:
                    Sage50Version210.GetAccounts(setting, dc);
                    break;
                case LedgerSystemVersion.Sage1522016Plus19:
                    Sage50Version220.GetAccounts(setting, dc);
                    break;
                case LedgerSystemVersion.Sage1522017Plus19:
                    Sage50Version230.GetAccounts(setting, dc);
                    break;
                case LedgerSystemVersion.Sage1522018Plus19:
                    Sage50Version240.GetAccounts(setting, dc);
                    break;
                case LedgerSystemVersion.Sage1522019Plus19:
                    Sage50Version250.GetAccounts(setting, dc);
                    break;
                case LedgerSystemVersion.Sage1522020Plus19:
                    Sage50Version260.GetAccounts(setting, dc);
                    break;
                case LedgerSystemVersion.Sage1522021Plus19:
                    Sage50Version270.GetAccounts(setting, dc);
                    break;
            }
        }

        /// <summary>
        /// saveData, creditLimit and onStop are handed on untouched, and creditLimit and onStop
        /// stay typed as object; reading them is left to the version class.
        /// </summary>
        public static CreditControlHelper.CreditControlValues SyncAccountValues(string accRef, bool saveData,
            object creditLimit, object onStop, FinanceSetting setting, ZalroniaDataContext dc)
        {
            switch (setting.CreditControlSystemVersion)
            {
                case LedgerSystemVersion.Sage150Pre19:
                    return Sage50Version150.SyncAccountValues(accRef, saveData, creditLimit, onStop, setting, dc);
                case LedgerSystemVersion.Sage150180Pre19:
                    return Sage50Version180.SyncAccountValues(accRef, saveData, creditLimit, onStop, setting, dc);
                case LedgerSystemVersion.Sage150190Pre19:
                    return Sage50Version190.SyncAccountValues(accRef, saveData, creditLimit, onStop, setting, dc);
                default:
                    return Sage50Version200.SyncAccountValues(accRef, saveData, creditLimit, onStop, setting, dc);
                case LedgerSystemVersion.Sage1522015Plus19:
                    return Sage50Version210.SyncAccountValues(accRef, saveData, creditLimit, onStop, setting, dc);
                case LedgerSystemVersion.Sage1522016Plus19:
                    return Sage50Version220.SyncAccountValues(accRef, saveData, creditLimit, onStop, setting, dc);
                case LedgerSystemVersion.Sage1522017Plus19:
                    return Sage50Version230.SyncAccountValues(accRef, saveData, creditLimit, onStop, setting, dc);
                case LedgerSystemVersion.Sage1522018Plus19:
                    return Sage50Version240.SyncAccountValues(accRef, saveData, creditLimit, onStop, setting, dc);
                case LedgerSystemVersion.Sage1522019Plus19:
                    return Sage50Version250.SyncAccountValues(accRef, saveData, creditLimit, onStop, setting, dc);
                case LedgerSystemVersion.Sage1522020Plus19:
                    return Sage50Version260.SyncAccountValues(accRef, saveData, creditLimit, onStop, setting, dc);
                case LedgerSystemVersion.Sage1522021Plus19:
                    return Sage50Version270.SyncAccountValues(accRef, saveData, creditLimit, onStop, setting, dc);
            }
        }

        /// <summary>
        /// Reads credit limit, status, on-hold flag and balance for the ledger rows allowed by
        /// SQLWhere (and by accRef when given) and returns them in one CreditControlValues. Each
        /// field is overwritten by every later row whose column is non-empty, so with several rows
        /// the result holds the last such values. With no rows the result keeps whatever the new
        /// CreditControlValues starts with. Nothing is written to the local accounts except the
        /// optional extended log entry.
        /// </summary>
        public static CreditControlHelper.CreditControlValues SyncAccountValuesFromODBC(string connectionString, string cmdTable,
            string accRef, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Started");

            CreditControlHelper.CreditControlValues toReturn = new CreditControlHelper.CreditControlValues();

            // The using blocks dispose the command and connection even if a conversion inside the
            // loop throws.
            using (OdbcConnection cnn = new OdbcConnection(connectionString))
            using (OdbcCommand myQuery = cnn.CreateCommand())
            {
                cnn.Open();

                // SQLWhere is raw SQL text from settings and goes into the statement as written;
                // only the account reference is sent as a parameter.
                string filter = fSetting.SQLWhere;

                if (!string.IsNullOrEmpty(accRef))
                {
                    if (!string.IsNullOrEmpty(filter))
                    {
                        // ODBC parameters are positional, so this single ? lines up with the one
                        // value added after CommandText is set. Example: SQLWhere "BALANCE > 0"
                        // with accRef "ABC01" gives "WHERE BALANCE > 0 and ACCOUNT_REF=? ".
                        filter = filter + " and ACCOUNT_REF=? ";
                    }
                    else
                    {
                        filter = " ACCOUNT_REF=? ";
                    }
                }

                // Leaving out the WHERE keyword when both parts are empty keeps the statement
                // valid, and it then returns every row of cmdTable.
                if (!string.IsNullOrEmpty(filter))
                {
                    filter = "WHERE " + filter;
                }

                // cmdTable is concatenated into the statement, and every listed column, including
                // INACTIVE_FLAG which is only logged below, must exist in that table.
                string cmd =
                    "select ACCOUNT_REF,CREDIT_LIMIT,STATUS_NUMBER,ACCOUNT_ON_HOLD,BALANCE,INACTIVE_FLAG from " +
                    cmdTable + " " + filter + " order by ACCOUNT_REF asc";
                myQuery.CommandText = cmd;
                if (!string.IsNullOrEmpty(accRef))
                {
                    // The parameter name is for readability; the ODBC provider binds by position.
                    myQuery.Parameters.AddWithValue("ACCOUNT_REF", accRef);
                }
                // Every column read by name inside the loop must appear in the select list above,
                // or the reader's indexer throws.
                OdbcDataReader myReader = myQuery.ExecuteReader();

                // i only numbers rows in the trace log.
                int i = 0;
                while (myReader.Read())
                {
                    // A database null comes back as DBNull, whose string form is empty, so such
                    // rows fail the empty check and are skipped, though i still counts them.
                    string accountRef = myReader["ACCOUNT_REF"] != null ? myReader["ACCOUNT_REF"].ToString().Trim() : "";

                    LogHelper.LogEventTo4Net(i + " - " + accountRef);

                    if (!string.IsNullOrEmpty(accountRef))
                    {
                        // Convert.ToString turns DBNull into an empty string, which is how each
                        // block below tells a missing column value from a real one.
                        string sageCreditLimit = Convert.ToString(myReader["CREDIT_LIMIT"]);
                        var STATUS_NUMBER = Convert.ToString(myReader["STATUS_NUMBER"]);
                        var ACCOUNT_ON_HOLD = Convert.ToString(myReader["ACCOUNT_ON_HOLD"]);
                        var BALANCE = Convert.ToString(myReader["BALANCE"]);
                        var INACTIVE_FLAG = Convert.ToString(myReader["INACTIVE_FLAG"]);

                        // An empty credit limit leaves any value taken from an earlier row in
                        // place rather than clearing it.
                        if (!string.IsNullOrEmpty(sageCreditLimit))
                        {
                            toReturn.CreditLimit = Convert.ToDecimal(sageCreditLimit);
                        }

                        // STATUS_NUMBER is a numeric id translated through the SageAccountStatus
                        // table. When no mapping row matches, Status becomes null rather than
                        // keeping an earlier row's value.
                        if (!string.IsNullOrEmpty(STATUS_NUMBER))
                        {
                            toReturn.Status = dc.SageAccountStatus
                                .Where(a => a.SageId == Convert.ToInt32(STATUS_NUMBER))
                                .Select(a => a.SageStatus)
                                .FirstOrDefault();
                        }

                        // The flag is read as a number first and then as a boolean, so "0" gives
                        // false and any other integer such as "1" or "-1" gives true; text like
                        // "true" throws at the Int16 step.
                        if (!string.IsNullOrEmpty(ACCOUNT_ON_HOLD))
                        {
                            toReturn.OnStop = Convert.ToBoolean(Convert.ToInt16(ACCOUNT_ON_HOLD));
                        }

                        if (!string.IsNullOrEmpty(BALANCE))
                        {
                            toReturn.SalesLedgerBalanace = Convert.ToDecimal(BALANCE);
                        }

                        // The extended-logging setting is loaded once per row, and the entry is
                        // written only when the ledger reference also resolves to a local account
                        // id; otherwise the row's values go unrecorded.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("logginextendedenabled", dc), false))
                        {
                            var extendedLogginstring = string.Format(
                                "RAONLOAD credit_limit: {0}, status_number {1}, account_onhold '{2}', account_balance '{3}', inactive_flag {4}",
                                sageCreditLimit,
                                STATUS_NUMBER,
                                ACCOUNT_ON_HOLD,
                                BALANCE,
                                INACTIVE_FLAG);

                            var accountId = AccountHelper.GetAccountIdFromAccountNo(accountRef, dc, false);

                            if (accountId.HasValue)
                            {
                                LoggedDataHelper.Log(
                                    LogAction.Update,
                                    extendedLogginstring,
                                    accountId,
                                    null,
                                    accountId.ToString(),
                                    LogType.CreditControl,
                                    dc,
                                    true);
                            }
                        }
                    }

                    i++;
                }

                cnn.Close();
            }

            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Ended");

            return toReturn;
        }

        /// <summary>
        /// The three flags are forwarded exactly as given; this method adds nothing beyond picking
        /// the version class.
        /// </summary>
        public static void SyncAllAccountValues(bool creditLimitExternal, bool statusExternal, bool onStopExternal,
            FinanceSetting setting, ZalroniaDataContext dc)
        {
            switch (setting.CreditControlSystemVersion)
            {
                case LedgerSystemVersion.Sage150Pre19:
                    Sage50Version150.SyncAllAccountValues(creditLimitExternal, statusExternal, onStopExternal, setting,
                        dc);
                    break;
                case LedgerSystemVersion.Sage150180Pre19:
                    Sage50Version180.SyncAllAccountValues(creditLimitExternal, statusExternal, onStopExternal, setting,
                        dc);
                    break;
                case LedgerSystemVersion.Sage150190Pre19:
                    Sage50Version190.SyncAllAccountValues(creditLimitExternal, statusExternal, onStopExternal, setting,
                        dc);
                    break;
                default:
                    Sage50Version200.SyncAllAccountValues(creditLimitExternal, statusExternal, onStopExternal, setting,
                        dc);
                    break;
                case LedgerSystemVersion.Sage1522015Plus19:
                    Sage50Version210.SyncAllAccountValues(creditLimitExternal, statusExternal, onStopExternal, setting,
                        dc);
                    break;
                case LedgerSystemVersion.Sage1522016Plus19:
                    Sage50Version220.SyncAllAccountValues(creditLimitExternal, statusExternal, onStopExternal, setting,
                        dc);
                    break;
                case LedgerSystemVersion.Sage1522017Plus19:
                    Sage50Version230.SyncAllAccountValues(creditLimitExternal, statusExternal, onStopExternal, setting,
                        dc);
                    break;
                case LedgerSystemVersion.Sage1522018Plus19:
                    Sage50Version240.SyncAllAccountValues(creditLimitExternal, statusExternal, onStopExternal, setting,
                        dc);
                    break;
                case LedgerSystemVersion.Sage1522019Plus19:
                    Sage50Version250.SyncAllAccountValues(creditLimitExternal, statusExternal, onStopExternal, setting,
                        dc);
                    break;
                case LedgerSystemVersion.Sage1522020Plus19:
                    Sage50Version260.SyncAllAccountValues(creditLimitExternal, statusExternal, onStopExternal, setting,
                        dc);
                    break;
                case LedgerSystemVersion.Sage1522021Plus19:
                    Sage50Version270.SyncAllAccountValues(creditLimitExternal, statusExternal, onStopExternal, setting,
                        dc);
                    break;
            }
        }

        /// <summary>
        /// isPurchase moves to the front of the argument list on the way through. The three older
        /// versions and the default route receive neither deptNo nor dc, so deptNo reaches only the
        /// seven classes from Sage50Version210 to Sage50Version270.
        /// </summary>
        public static bool PostInvoiceItem(string accRef, string invoiceNo, string postHeaderRef, DateTime date, string type,
            double nett, string vat, int vatCode, string nominalCode, string deptNo, bool isPurchase, FinanceSetting setting, ZalroniaDataContext dc)
        {
            switch (setting.CreditControlSystemVersion)
            {
                case LedgerSystemVersion.Sage150Pre19:
                    return Sage50Version150.PostInvoiceItem(isPurchase, accRef, invoiceNo, postHeaderRef, date, type,
                        nett, vat, vatCode, nominalCode, setting);
                case LedgerSystemVersion.Sage150180Pre19:
                    return Sage50Version180.PostInvoiceItem(isPurchase, accRef, invoiceNo, postHeaderRef, date, type,
                        nett, vat, vatCode, nominalCode, setting);
                case LedgerSystemVersion.Sage150190Pre19:
                    return Sage50Version190.PostInvoiceItem(isPurchase, accRef, invoiceNo, postHeaderRef, date, type,
                        nett, vat, vatCode, nominalCode, setting);
                default:
                    return Sage50Version200.PostInvoiceItem(isPurchase, accRef, invoiceNo, postHeaderRef, date, type,
                        nett, vat, vatCode, nominalCode, setting);
                case LedgerSystemVersion.Sage1522015Plus19:
                    return Sage50Version210.PostInvoiceItem(isPurchase, accRef, invoiceNo, postHeaderRef, date, type, nett, vat, vatCode, nominalCode, deptNo, setting, dc);
                case LedgerSystemVersion.Sage1522016Plus19:
                    return Sage50Version220.PostInvoiceItem(isPurchase, accRef, invoiceNo, postHeaderRef, date, type, nett, vat, vatCode, nominalCode, deptNo, setting, dc);
                case LedgerSystemVersion.Sage1522017Plus19:
                    return Sage50Version230.PostInvoiceItem(isPurchase, accRef, invoiceNo, postHeaderRef, date, type, nett, vat, vatCode, nominalCode, deptNo, setting, dc);
                case LedgerSystemVersion.Sage1522018Plus19:
                    return Sage50Version240.PostInvoiceItem(isPurchase, accRef, invoiceNo, postHeaderRef, date, type, nett, vat, vatCode, nominalCode, deptNo, setting, dc);
                case LedgerSystemVersion.Sage1522019Plus19:
                    return Sage50Version250.PostInvoiceItem(isPurchase, accRef, invoiceNo, postHeaderRef, date, type, nett, vat, vatCode, nominalCode, deptNo, setting, dc);
                case LedgerSystemVersion.Sage1522020Plus19:
                    return Sage50Version260.PostInvoiceItem(isPurchase, accRef, invoiceNo, postHeaderRef, date, type, nett, vat, vatCode, nominalCode, deptNo, setting, dc);
                case LedgerSystemVersion.Sage1522021Plus19:
                    return Sage50Version270.PostInvoiceItem(isPurchase, accRef, invoiceNo, postHeaderRef, date, type, nett, vat, vatCode, nominalCode, deptNo, setting, dc);
            }
        }

        /// <summary>
        /// Routes only. key is passed unchanged to the version class, which decides what it looks
        /// up for accountId.
        /// </summary>
        private static string GetSalesRecordItem(int accountId, string key, FinanceSetting setting, ZalroniaDataContext dc)
        {
            switch (setting.CreditControlSystemVersion)
            {
                case LedgerSystemVersion.Sage150Pre19:
                    return Sage50Version150.GetSalesRecordItem(accountId, key, setting, dc);
                case LedgerSystemVersion.Sage150180Pre19:
                    return Sage50Version180.GetSalesRecordItem(accountId, key, setting, dc);
                case LedgerSystemVersion.Sage150190Pre19:
                    return Sage50Version190.GetSalesRecordItem(accountId, key, setting, dc);
                default:
                    return Sage50Version200.GetSalesRecordItem(accountId, key, setting, dc);
                case LedgerSystemVersion.Sage1522015Plus19:
                    return Sage50Version210.GetSalesRecordItem(accountId, key, setting, dc);
                case LedgerSystemVersion.Sage1522016Plus19:
                    return Sage50Version220.GetSalesRecordItem(accountId, key, setting, dc);
                case LedgerSystemVersion.Sage1522017Plus19:
                    return Sage50Version230.GetSalesRecordItem(accountId, key, setting, dc);
                case LedgerSystemVersion.Sage1522018Plus19:
                    return Sage50Version240.GetSalesRecordItem(accountId, key, setting, dc);
                case LedgerSystemVersion.Sage1522019Plus19:
                    return Sage50Version250.GetSalesRecordItem(accountId, key, setting, dc);
                case LedgerSystemVersion.Sage1522020Plus19:
                    return Sage50Version260.GetSalesRecordItem(accountId, key, setting, dc);
                case LedgerSystemVersion.Sage1522021Plus19:
                    return Sage50Version270.GetSalesRecordItem(accountId, key, setting, dc);
            }
        }

        /// <summary>
        /// Routes the status import to the version class and returns nothing.
        /// </summary>
        public static void GetAccountStatusus(FinanceSetting setting, ZalroniaDataContext dc)
        {
            switch (setting.CreditControlSystemVersion)
            {
                case LedgerSystemVersion.Sage150Pre19:
                    Sage50Version150.GetAccountStatusus(setting, dc);
                    break;
                case LedgerSystemVersion.Sage150180Pre19:
                    Sage50Version180.GetAccountStatusus(setting, dc);
                    break;
                case LedgerSystemVersion.Sage150190Pre19:
                    Sage50Version190.GetAccountStatusus(setting, dc);
                    break;
                default:
                    Sage50Version200.GetAccountStatusus(setting, dc);
                    break;
                case LedgerSystemVersion.Sage1522015Plus19:
                    Sage50Version210.GetAccountStatusus(setting, dc);
                    break;
                case LedgerSystemVersion.Sage1522016Plus19:
                    Sage50Version220.GetAccountStatusus(setting, dc);
                    break;
                case LedgerSystemVersion.Sage1522017Plus19:
                    Sage50Version230.GetAccountStatusus(setting, dc);
                    break;
                case LedgerSystemVersion.Sage1522018Plus19:
                    Sage50Version240.GetAccountStatusus(setting, dc);
                    break;
                case LedgerSystemVersion.Sage1522019Plus19:
                    Sage50Version250.GetAccountStatusus(setting, dc);
                    break;
                case LedgerSystemVersion.Sage1522020Plus19:
                    Sage50Version260.GetAccountStatusus(setting, dc);
                    break;
                case LedgerSystemVersion.Sage1522021Plus19:
                    Sage50Version270.GetAccountStatusus(setting, dc);
                    break;
            }
        }

        /// <summary>
        /// Fetches the payments waiting to be posted and sends them one of two ways. A non-empty
        /// LocalPath4 means they are written to a CSV file there and confirmed locally; otherwise
        /// the version class receives the whole list.
        /// </summary>
        public static void SyncPayments(string userId, FinanceSetting setting, ZalroniaDataContext dc)
        {
            var payments = PaymentHelper.GetPaymentsForPosting(setting, dc);

            // A null result is treated like an empty list: neither the file nor any version class
            // is touched.
            if (payments != null && payments.Count > 0)
            {
                // LocalPath4 takes priority over the version setting, so while it is set no
                // version class is called for payments.
                if (!string.IsNullOrEmpty(setting.LocalPath4))
                {
                    OutputPaymentsToCSV(payments, setting.LocalPath4, userId, setting, dc);
                }
                else
                {
                    // Same version routing as the other methods, with the default again catching
                    // every unlisted value.
                    switch (setting.CreditControlSystemVersion)
                    {
                        case LedgerSystemVersion.Sage150Pre19:
                            Sage50Version150.SyncPayments(payments, userId, setting, dc);
                            break;
                        case LedgerSystemVersion.Sage150180Pre19:
                            Sage50Version180.SyncPayments(payments, userId, setting, dc);
                            break;
                        case LedgerSystemVersion.Sage150190Pre19:
                            Sage50Version190.SyncPayments(payments, userId, setting, dc);
                            break;
                        default:
                            Sage50Version200.SyncPayments(payments, userId, setting, dc);
                            break;
                        case LedgerSystemVersion.Sage1522015Plus19:
                            Sage50Version210.SyncPayments(payments, userId, setting, dc);
                            break;
                        case LedgerSystemVersion.Sage1522016Plus19:
                            Sage50Version220.SyncPayments(payments, userId, setting, dc);
                            break;
                        case LedgerSystemVersion.Sage1522017Plus19:
                            Sage50Version230.SyncPayments(payments, userId, setting, dc);
                            break;
                        case LedgerSystemVersion.Sage1522018Plus19:
                            Sage50Version240.SyncPayments(payments, userId, setting, dc);
                            break;
                        case LedgerSystemVersion.Sage1522019Plus19:
                            Sage50Version250.SyncPayments(payments, userId, setting, dc);
                            break;
                        case LedgerSystemVersion.Sage1522020Plus19:
                            Sage50Version260.SyncPayments(payments, userId, setting, dc);
                            break;
                        case LedgerSystemVersion.Sage1522021Plus19:
                            Sage50Version270.SyncPayments(payments, userId, setting, dc);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one CSV record per payment, writes them all in one append to a dated file under
        /// filePath, and only then marks each payment as posted.
        /// </summary>
        private static void OutputPaymentsToCSV(List<PaymentHelper.PaymentDetailPosting> payments, string filePath, string userId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // One CsvBuilder collects every row, so the file is written in a single call after the
            // loop.
            var csv = new CsvBuilder();
            foreach (var p in payments)
            {

                var rowItems = new List<object>();
                // SagePostSaType chooses the transaction type code written in the first column,
                // and it is the same for every row in the file.
                if (fSetting.SagePostSaType)
                {
                    rowItems.Add("SA");
                }
                else
                {
                    rowItems.Add("SR");
                }
                
                rowItems.Add(p.AccountCode);
                rowItems.Add(fSetting.BankCode);
                rowItems.Add(string.Empty); // Contra code
                rowItems.Add(p.PaymentDate);
                // The reference is the fixed prefix followed by the local payment id; payment 42
                // gives "W5 42".
                rowItems.Add("W5 " + p.Id); // reference
                rowItems.Add(p.Description);
                rowItems.Add(p.Value);

                // The last two columns are constants for every row: a short 9 and a double 0.00.
                rowItems.Add((short)9);

                rowItems.Add(0.00);
                // Values go in as objects, so dates and numbers are formatted by CsvBuilder, not
                // here.
                csv.AppendRecord(rowItems.ToArray());

                // Payments are confirmed as posted only after the file below has been written. If
                // the write fails, the error is only logged and the payments stay unconfirmed.
            }

            // The file name is "payments", then the current time in the helper's naming format,
            // then ".csv". Two runs that produce the same text share one file.
            string FromDate = DateHelper.GetDateAsFormattedStringForFileNaming(DateTime.Now);

            var sFileName = "payments" + FromDate + ".csv";
            var fileStr = csv.ToString();

            try
            {
                // AppendText creates the file when it is missing and otherwise adds to its end, so
                // earlier content in a same-named file is kept.
                using (var sw = File.AppendText(filePath + "\\" + sFileName))
                {
                    sw.Write(fileStr);
                }

                // Confirmation runs inside the same try, so an exception from
                // ConfirmPaymentIsPosted is logged like a write failure. Payments confirmed before
                // it stay confirmed and the rest do not.
                foreach (var p in payments)
                {
                    PaymentHelper.ConfirmPaymentIsPosted(p.Id, userId, dc);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net("Unable to save file: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the version class's result unchanged; the three older versions and the default
        /// route are called without dc.
        /// </summary>
        public static IEnumerable<string> CheckAccountsExist(string[] accountCodes, FinanceSetting setting, ZalroniaDataContext dc)
        {
            switch (setting.CreditControlSystemVersion)
            {
                case LedgerSystemVersion.Sage150Pre19:
                    return Sage50Version150.CheckAccountsExist(accountCodes, setting);
                case LedgerSystemVersion.Sage150180Pre19:
                    return Sage50Version180.CheckAccountsExist(accountCodes, setting);
                case LedgerSystemVersion.Sage150190Pre19:
                    return Sage50Version190.CheckAccountsExist(accountCodes, setting);
                default:
                    return Sage50Version200.CheckAccountsExist(accountCodes, setting);
                case LedgerSystemVersion.Sage1522015Plus19:
                    return Sage50Version210.CheckAccountsExist(accountCodes, setting, dc);
                case LedgerSystemVersion.Sage1522016Plus19:
                    return Sage50Version220.CheckAccountsExist(accountCodes, setting, dc);
                case LedgerSystemVersion.Sage1522017Plus19:
                    return Sage50Version230.CheckAccountsExist(accountCodes, setting, dc);
                case LedgerSystemVersion.Sage1522018Plus19:
                    return Sage50Version240.CheckAccountsExist(accountCodes, setting, dc);
                case LedgerSystemVersion.Sage1522019Plus19:
                    return Sage50Version250.CheckAccountsExist(accountCodes, setting, dc);
                case LedgerSystemVersion.Sage1522020Plus19:
                    return Sage50Version260.CheckAccountsExist(accountCodes, setting, dc);
                case LedgerSystemVersion.Sage1522021Plus19:
                    return Sage50Version270.CheckAccountsExist(accountCodes, setting, dc);
            }
        }

        /// <summary>
        /// Compares one ledger account row with the matching local account and calls
        /// AccountHelper.CreateAcccountBase only when the account is missing or a tracked field
        /// differs. All ledger values arrive as strings, and an empty string means the ledger gave
        /// no value, which makes the related check skip. Each trace line "version check no N" names
        /// the test that triggered the update.
        /// </summary>
        public static void CreateSage50AcccountBase(SettingsHelper.DefaultNewAccountSettings settings, string accCode,
            string name, string postcode, string contact, string email, string tel, string tel1, string add1, string add2,
            string add3, string add4, string account_sendemails, string account_balance,
            string account_statusId, string credit_limit, string account_onhold, string inactive_flag, string fromSys,
            FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // Status is compared and saved as text from SageAccountStatus, not as the ledger's
            // numeric id. With no id it stays empty; with an id that has no mapping row it becomes
            // null.
            string sage_status = "";

            if (!string.IsNullOrEmpty(account_statusId))
            {
                sage_status = dc.SageAccountStatus.Where(a => a.SageId == Convert.ToInt32(account_statusId))
                    .Select(a => a.SageStatus).FirstOrDefault();
            }

            // When the credit-limit setting is off (it defaults to on) the ledger limit is
            // blanked, which skips check 4 and passes an empty limit to CreateAcccountBase.
            if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cccreditlimitexternal", dc), true))
            {
                credit_limit = "";
            }

            // The inactive flag is ignored unless its setting is explicitly on; blanking it skips
            // check 7 and hands CreateAcccountBase an empty flag.
            if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccenabledinactiveflag", dc), false))
            {
                inactive_flag = "";
            }

            var doUpdateTest = false;

            // With a company configured, an account matches when its AccountNoLedger equals
            // accCode, or when AccountNoLedger is empty or null and AccountNo equals accCode.
            // Without a company only AccountNo is compared, and deleted accounts never match.
            // Missing address or credit-control data is projected as empty text or 0. Contact is
            // the first undeleted contact whose SyncSharedName equals the ledger contact name. The
            // query is deferred, so each FirstOrDefault call below runs it again.
            var account = dc.Accounts.Where(a => a.Deleted == false && (fSetting.CompanyId != null ? (a.CompanyId == fSetting.CompanyId && (a.AccountNoLedger == accCode || (a.AccountNoLedger == "" || a.AccountNoLedger == null) && a.AccountNo == accCode)) : a.AccountNo == accCode))
                .Select(a => new
                {
                    a.Name,
                    Address1 = a.Address != null ? a.Address.Line1 : "",
                    Address2 = a.Address != null ? a.Address.Line2 : "",
                    Address3 = a.Address != null ? a.Address.Line3 : "",
                    Town = a.Address != null ? a.Address.Town : "",
                    Postcode = a.Address != null ? a.Address.Postcode : "",
                    Contact = a.Contacts.FirstOrDefault(c => c.Deleted == false && c.SyncSharedName == contact),
                    CreditLimit = a.CreditControl != null ? a.CreditControl.CreditLimit : 0,
                    Balance = a.CreditControl != null ? a.CreditControl.SalesLedgerBalance : 0,
                    Status = a.CreditControl != null ? a.CreditControl.Status : "",
                    a.OnStop,
                    a.Active,
                });

            // A missing local account skips all comparisons and goes straight to creation.
            if (account.FirstOrDefault() == null)
            {
                doUpdateTest = true;
            }

            // Name and Status are compared exactly, while the address lines and postcode are
            // compared case-insensitively, with a null local value treated as empty. add4 is
            // compared with Town. Example: local Address1 "Unit 1" and ledger "UNIT 1" count as
            // equal.
            if (!doUpdateTest && ((account.FirstOrDefault().Name != name) ||
                (account.FirstOrDefault().Address1 ?? "").ToLower() != add1.ToLower() ||
                (account.FirstOrDefault().Address2 ?? "").ToLower() != add2.ToLower() ||
                (account.FirstOrDefault().Address3 ?? "").ToLower() != add3.ToLower() ||
                (account.FirstOrDefault().Town ?? "").ToLower() != add4.ToLower() ||
                (account.FirstOrDefault().Postcode ?? "").ToLower() != postcode.ToLower() || 
                account.FirstOrDefault().Status != sage_status))
            {
                doUpdateTest = true;

                // The diff lines log the local value first and the ledger value second for every
                // field, whether or not that field was the one that differed.
                LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 1));

                LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", account.FirstOrDefault().Name, name));
                LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", account.FirstOrDefault().Address1, add1));
                LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", account.FirstOrDefault().Address2, add2));
                LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", account.FirstOrDefault().Address3, add3));
                LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", account.FirstOrDefault().Town, add4));
                LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", account.FirstOrDefault().Postcode, postcode));
                LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", account.FirstOrDefault().Status, sage_status));
            }

            // The remaining checks run only when nothing has triggered yet. Each sets the flag
            // without stopping the others, so one account can log several check numbers.
            if (!doUpdateTest)
            {
                
                // Contact was already selected by SyncSharedName equal to contact, so a found
                // contact normally has the same name. This branch then fires on an exact
                // difference in office phone, mobile or email.
                if (account.FirstOrDefault().Contact != null && 
                    (account.FirstOrDefault().Contact.SyncSharedName != contact ||
                    account.FirstOrDefault().Contact.OfficeTel != tel ||
                    account.FirstOrDefault().Contact.MobileTel != tel1 ||
                    account.FirstOrDefault().Contact.Email != email))
                {
                    doUpdateTest = true;
                    LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 2));
                }
                else if (account.FirstOrDefault().Contact == null && 
                    (!string.IsNullOrEmpty(contact) || !string.IsNullOrEmpty(tel) || 
                    !string.IsNullOrEmpty(tel1) || !string.IsNullOrEmpty(email)))
                {
                    // No matching contact counts as a change only when the ledger supplies at
                    // least one contact field; no local contact and no ledger contact data is not
                    // a change.
                    doUpdateTest = true;
                    LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 3));

                    LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", "", contact));
                    LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", "", tel));
                    LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", "", tel1));
                    LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", "", email));
                }
                
                // The ledger string is parsed as a decimal before comparing, so "500" and "500.00"
                // both equal a local limit of 500.
                if (!string.IsNullOrEmpty(credit_limit) && account.FirstOrDefault().CreditLimit != Convert.ToDecimal(credit_limit))
                {
                    doUpdateTest = true;
                    LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 4));
                }

                // Balance follows the same rule, so a changed ledger balance alone is enough to
                // trigger the update.
                if (!string.IsNullOrEmpty(account_balance) && account.FirstOrDefault().Balance != Convert.ToDecimal(account_balance))
                {
                    doUpdateTest = true;
                    LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 5));
                }

                // Same number-then-boolean reading as elsewhere: "1" means on hold, so a local
                // OnStop of false against "1" triggers check 6.
                if (!string.IsNullOrEmpty(account_onhold) && account.FirstOrDefault().OnStop != Convert.ToBoolean(Convert.ToInt16(account_onhold)))
                {
                    doUpdateTest = true;
                    LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 6));
                }

                // The ledger flag means inactive, so equality with the local Active flag is the
                // mismatch. Example: inactive_flag "1" gives true; a local account with Active
                // true then triggers check 7, while Active false does not.
                if (!string.IsNullOrEmpty(inactive_flag) && account.FirstOrDefault().Active == Convert.ToBoolean(Convert.ToInt16(inactive_flag)))
                {
                    doUpdateTest = true;
                    LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 7));
                }
            }

            if (doUpdateTest)
            {
                // CreateAcccountBase receives the mapped status text rather than the id, together
                // with the credit limit and inactive flag, either of which may have been blanked
                // above.
                AccountHelper.CreateAcccountBase(settings, accCode, name, postcode, contact, email, tel, tel1, add1, add2,
                    add3, add4, null, account_sendemails, account_balance, sage_status, credit_limit,
                    account_onhold, inactive_flag, fromSys, null, fSetting, dc);
            }
            else
            {
                LogHelper.LogEventTo4Net(string.Format("{0} no diff", accCode));
            }
        }

        /// <summary>
        /// Reads every ledger account row allowed by SQLWhere, or only the one for accountCode, and
        /// passes each to CreateSage50AcccountBase. Rows with an empty reference, or whose name
        /// contains the configured exclusion text, are skipped. The whole run is skipped when
        /// IsPathAvailable reports the configured local path as unavailable.
        /// </summary>
        public static void GetAccountsFromOdbc(string connectionString, string cmdTable, string accountCode,
            FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            using (var cnn = new OdbcConnection(connectionString)) {
                // The path test runs before the connection is opened, so an unavailable path means
                // no ODBC query is made.
                var connPathAvailable = IsPathAvailable(fSetting.LocalPath, dc);

                if (connPathAvailable)
                {
                    using (OdbcCommand myQuery = cnn.CreateCommand())
                    {
                        cnn.Open();

                        // The filter is built exactly as in SyncAccountValuesFromODBC: raw
                        // SQLWhere, plus a positional ACCOUNT_REF=? when accountCode is given.
                        string filter = fSetting.SQLWhere;

                        if (!string.IsNullOrEmpty(accountCode))
                        {
                            if (!string.IsNullOrEmpty(filter))
                            {
                                filter = filter + " and ACCOUNT_REF=? ";
                            }
                            else
                            {
                                filter = " ACCOUNT_REF=? ";
                            }
                        }

                        if (!string.IsNullOrEmpty(filter))
                        {
                            filter = "WHERE " + filter;
                        }

                        string cmd = "";

                        // These four version values get a select list without INACTIVE_FLAG, and
                        // any other value adds that column. The same four are tested again in the
                        // loop, so the two lists must stay in step or reading INACTIVE_FLAG would
                        // fail.
                        if (fSetting.CreditControlSystemVersion == LedgerSystemVersion.Sage150Pre19
                            || fSetting.CreditControlSystemVersion == LedgerSystemVersion.Sage150180Pre19
                            || fSetting.CreditControlSystemVersion == LedgerSystemVersion.Sage150190Pre19
                            || fSetting.CreditControlSystemVersion == LedgerSystemVersion.Sage1502004Plus19)
                        {
                            cmd = "select ACCOUNT_REF,NAME,ADDRESS_1,ADDRESS_2,ADDRESS_3,ADDRESS_4,ADDRESS_5,COUNTRY_CODE,CONTACT_NAME,TELEPHONE,TELEPHONE_2,E_MAIL,FAX,CREDIT_LIMIT,STATUS_NUMBER,ACCOUNT_ON_HOLD,BALANCE from " +
                                  cmdTable + " " + filter + " order by ACCOUNT_REF asc";
                        }
                        else
                        {
                            cmd =
                                "select ACCOUNT_REF,NAME,ADDRESS_1,ADDRESS_2,ADDRESS_3,ADDRESS_4,ADDRESS_5,COUNTRY_CODE,CONTACT_NAME,TELEPHONE,TELEPHONE_2,E_MAIL,FAX,CREDIT_LIMIT,STATUS_NUMBER,ACCOUNT_ON_HOLD,BALANCE,INACTIVE_FLAG from " +
                                cmdTable + " " + filter + " order by ACCOUNT_REF asc";
                        }

                        myQuery.CommandText = cmd;
                        if (!string.IsNullOrEmpty(accountCode))
                        {
                            myQuery.Parameters.AddWithValue("ACCOUNT_REF", accountCode);
                        }
                        // Loaded once before the loop and shared by every row.
                        var defaultNewAccountSettings = SettingsHelper.LoadDefaultNewAccountSettings(dc);

                        OdbcDataReader myReader = myQuery.ExecuteReader();

                        int i = 0;
                        while (myReader.Read())
                        {
                            string accountRef = myReader["ACCOUNT_REF"] != null ? myReader["ACCOUNT_REF"].ToString().Trim() : "";

                            // i only numbers rows in the trace log, including rows later skipped.
                            LogHelper.LogEventTo4Net(i + " - " + accountRef);

                            if (!string.IsNullOrEmpty(accountRef))
                            {
                                // These columns are read with ToString directly; a database null
                                // still yields an empty string, because DBNull's string form is
                                // empty.
                                var name = myReader["NAME"].ToString();
                                var add1 = myReader["ADDRESS_1"].ToString();
                                var add2 = myReader["ADDRESS_2"].ToString();
                                var add3 = myReader["ADDRESS_3"].ToString();
                                var add4 = myReader["ADDRESS_4"].ToString();
                                var add5 = myReader["ADDRESS_5"].ToString();
                                var country = myReader["COUNTRY_CODE"].ToString();
                                var contact = myReader["CONTACT_NAME"].ToString();
                                var phone = myReader["TELEPHONE"].ToString();
                                var phone1 = myReader["TELEPHONE_2"].ToString();
                                var email = myReader["E_MAIL"].ToString();
                                var fax = myReader["FAX"].ToString();
                                var creditLimit = myReader["CREDIT_LIMIT"].ToString();
                                var STATUS_NUMBER = myReader["STATUS_NUMBER"].ToString();
                                var ACCOUNT_ON_HOLD = myReader["ACCOUNT_ON_HOLD"].ToString();
                                var BALANCE = myReader["BALANCE"].ToString();

                                var inactiveFlag = "";
                                // INACTIVE_FLAG is read only when the select list included it. For
                                // the four older values the flag stays empty, which later skips
                                // the inactive check.
                                if (fSetting.CreditControlSystemVersion == LedgerSystemVersion.Sage150Pre19
                                    || fSetting.CreditControlSystemVersion == LedgerSystemVersion.Sage150180Pre19
                                    || fSetting.CreditControlSystemVersion == LedgerSystemVersion.Sage150190Pre19
                                    || fSetting.CreditControlSystemVersion == LedgerSystemVersion.Sage1502004Plus19)
                                {
                                    inactiveFlag = "";
                                }
                                else
                                {
                                    inactiveFlag = myReader["INACTIVE_FLAG"].ToString();
                                }

                                // Send-emails is always empty from this path.
                                var sendEmails = "";

                                // A row is skipped when the exclusion setting is non-empty and the
                                // lower-cased account name contains it; the setting text itself is
                                // used as stored. Example: setting "closed" skips a name "Closed
                                // Branch", because the name becomes "closed branch".
                                if (string.IsNullOrEmpty(defaultNewAccountSettings.AccountExcludeAccountWhereNameContains) ||
                                    !name.ToLower().Contains(defaultNewAccountSettings.AccountExcludeAccountWhereNameContains))
                                {
                                    // ADDRESS_5 is passed as the postcode and ADDRESS_1 to
                                    // ADDRESS_4 as the address lines, and fromSys records the
                                    // source as "Sage50Odbc".
                                    CreateSage50AcccountBase(defaultNewAccountSettings, accountRef, name, add5, contact, email,
                                        phone, phone1, add1, add2, add3, add4, sendEmails,
                                        BALANCE, STATUS_NUMBER,
                                        creditLimit, ACCOUNT_ON_HOLD, inactiveFlag, "Sage50Odbc", fSetting, dc);
                                }
                            }



                            i++;
                        }
                    }
                }

                // Close runs whether or not the connection was opened; closing a connection that
                // was never opened does nothing.
                cnn.Close();
            }
        }

        /// <summary>
        /// When the connection-test setting is on, checks that path is an existing folder holding a
        /// marker file whose whole content equals the expected text. With the setting off it always
        /// returns true.
        /// </summary>
        public static bool IsPathAvailable(string path, ZalroniaDataContext dc)
        {
            var connPathAvailable = true;

            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("odbcsageconntest", dc), false))
            {

                var fileToFind = path;

                // The file's whole content must equal this text exactly, so an added trailing
                // newline or a change of case makes the check fail.
                var correctFileStr = "welrobex - connection ok";
                var foundFileStr = "";
                // A missing folder, or an empty path, leaves foundFileStr empty and so yields
                // false.
                if (Directory.Exists(path))
                {
                    // A path ending in a backslash gets the file name appended directly; otherwise
                    // a backslash is inserted first, so both forms point at the same file.
                    if (fileToFind.LastIndexOf("\\") == fileToFind.Length - 1)
                        fileToFind += "isysconntest.txt";
                    else
                        fileToFind += "\\isysconntest.txt";

                    if (File.Exists(fileToFind))
                    {
                        foundFileStr = File.ReadAllText(fileToFind);
                    }
                    else
                    {
                        // The first check on a folder creates the marker with the expected text
                        // and counts as success, and later checks read it back. If creating the
                        // file throws, the exception reaches the caller.
                        using (StreamWriter sw = File.CreateText(fileToFind))
                        {
                            foundFileStr = correctFileStr;
                            sw.Write(correctFileStr);
                            sw.Close();
                        }
                    }
                }

                connPathAvailable = foundFileStr == correctFileStr;
            }

            return connPathAvailable;
        }
        /// <summary>
        /// Dumps every column of every row in cmdTable as CSV text. The first record holds the
        /// driver's column names, then each row becomes one record of values turned into strings.
        /// No filter is applied, so the result covers the whole table in ACCOUNT_REF order.
        /// </summary>
        public static string GetAccountsFromOdbcAllFieldsDump(string connectionString, string cmdTable, string accountCode,
            FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            using (var cnn = new OdbcConnection(connectionString))
            using (OdbcCommand myQuery = cnn.CreateCommand())
            {
                cnn.Open();

                // ACCOUNT_REF is the only column named in the statement, so the table needs it for
                // the ordering.
                var cmd = "select * from " + cmdTable + " order by ACCOUNT_REF asc";

                myQuery.CommandText = cmd;

                OdbcDataReader myReader = myQuery.ExecuteReader();

                var csv = new CsvBuilder();

                var headers = new List<string>();

                for (var i = 0; i < myReader.FieldCount; i++)
                {
                    headers.Add(myReader.GetName(i));
                }

                // The header record is written before any rows are read, so an empty table gives a
                // header-only CSV.
                csv.AppendRecord(headers.ToArray());

                

                while (myReader.Read())
                {
                    var rowItems = new List<string>();
                    for (var i = 0; i < myReader.FieldCount; i++)
                    {
                        // DBNull values become empty fields; other values use their default string
                        // form, so dates and decimals follow the current culture.
                        rowItems.Add(myReader.GetValue(i).ToString());
                    }

                    csv.AppendRecord(rowItems.ToArray());
                }

                cnn.Close();

                var res = csv.ToString();

                return res;
            }
        }

        /// <summary>
        /// With multi-company on, SyncPayments runs once for each undeleted company, or only for
        /// the one whose code equals companyCode. Otherwise a single run uses a FinanceSetting
        /// built with no company.
        /// </summary>
        public static void PostPayments(string username, ZalroniaDataContext dc, string companyCode = null)
        {
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenabled", dc), false))
            {
                // A null or empty companyCode means every undeleted company; an unknown code
                // matches none, and nothing is posted.
                var companies = !string.IsNullOrEmpty(companyCode) ?
                    dc.Companies.Where(a => a.Deleted == false && a.CompanyCode == companyCode)
                    : dc.Companies.Where(a => a.Deleted == false);

                foreach (var company in companies)
                {
                    var fSetting = new FinanceSetting(company, dc);
                    SyncPayments(username, fSetting, dc);
                }
            }
            else
            {
                SyncPayments(username, new FinanceSetting(null, dc), dc);
            }
        }

        /// <summary>
        /// In multi-company mode the ledger and enableExternalIntegration arguments are not
        /// consulted. The answer is whether any undeleted company has external credit control
        /// enabled with this ledger system. In single-company mode it is true only when external
        /// integration is on and ledger is Sage50.
        /// </summary>
        public static bool IsLedgerSytemUsed(bool multiCompany, LedgerSystem ledger, bool enableExternalIntegration,
            ZalroniaDataContext dc)
        {
            if (multiCompany)
            {
                return dc.Companies.Any(a => a.Deleted == false && a.CreditControlEnableExternal &&
                a.CreditControlSystem.Value == (int)LedgerSystem.Sage50);
            }
            else
            {
                if (enableExternalIntegration && ledger == LedgerSystem.Sage50)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
