/*
 * Synchronises local accounts, credit-control values, invoice lines and payments with a Sage 50
 * company through the SageDataObject190 COM objects. Each public operation follows one path:
 * SetConnectionDetails copies path and credentials from the FinanceSetting into static Sage50Core
 * members, a new SDOEngine and workspace are created, Connect opens the workspace with those
 * static values, a SalesRecord or PurchaseRecord is located by ACCOUNT_REF, and Disconnect closes
 * the workspace. Because the credentials are static and every call overwrites them,
 * SetConnectionDetails must run before Connect in the same call. Account data moves both ways:
 * CreateAccount and the non-external branches push local values into Sage, while GetAccounts and
 * the external branches pull Sage values into the local database. Postings build a TransactionPost
 * header and one split item through the reflective Write and Read helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using FenbeNia.Finance.Payment;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    /// <summary>
    /// Holds only static members; the connection values it relies on are the static LocalPath,
    /// Username and Password members of Sage50Core.
    /// </summary>
    public class Sage50Version190 : Sage50Core
    {
        #region Credit Control And Account Updates
        /// <summary>
        /// Looks up the local account by id and, when Sage has no sales record with its AccountNo,
        /// adds one filled from the first address and the first non-deleted contact. Returns an
        /// empty string when the local account is missing, the connection fails or AddNew returns
        /// false, "Already Exisits" when the reference is found, and the exception text when an SDO
        /// call throws.
        /// </summary>
        public static string CreateAccount(int accountId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            SetConnectionDetails(fSetting);
            string result = "";

            Account acc = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (acc != null)
            {
                // A new engine and workspace are created on every call; nothing is kept between
                // calls.
                var SDOEngine = new SageDataObject190.SDOEngine();
                var oWS = (SageDataObject190.WorkSpace)SDOEngine.Workspaces.Add("Zalronia Demo Company");

                try
                {
                    if (Connect(SDOEngine, oWS))
                    {
                        // Throughout this class a record is located by loading ACCOUNT_REF and
                        // calling Find(false); fields are only read or edited after Find returns
                        // true.
                        var dataObj = (SageDataObject190.SalesRecord)oWS.CreateObject("SalesRecord");
                        dataObj.Fields["ACCOUNT_REF"].Value = acc.AccountNo;
                        bool find = dataObj.Find(false);
                        if (!find)
                        {


                            // The reference is written again on the record started by AddNew
                            // rather than relying on the value set for the search.
                            if (dataObj.AddNew())
                            {
                                dataObj.Fields["ACCOUNT_REF"].Value = acc.AccountNo;
                                dataObj.Fields["NAME"].Value = acc.Name;

                                Address a = AccountAddressHelper.GetFirstAddressForAccount(acc.Id, dc);
                                if (a != null)
                                {
                                    // Town is stored in ADDRESS_4 and Postcode in ADDRESS_5, and
                                    // the country code is a fixed value. GetAccounts reads the
                                    // same five positions back when importing.
                                    dataObj.Fields["ADDRESS_1"].Value = a.Line1;
                                    dataObj.Fields["ADDRESS_2"].Value = a.Line2;
                                    dataObj.Fields["ADDRESS_3"].Value = a.Line3;
                                    dataObj.Fields["ADDRESS_4"].Value = a.Town;
                                    dataObj.Fields["ADDRESS_5"].Value = a.Postcode;
                                    dataObj.Fields["COUNTRY_CODE"].Value = "GB";
                                }

                                // Only the first contact not flagged Deleted is copied; with none,
                                // the contact fields are left unset.
                                Contact c = acc.Contacts.Where(x => !x.Deleted).FirstOrDefault();
                                if (c != null)
                                {
                                    // First name and surname are joined by one space, so an empty
                                    // surname leaves a trailing space.
                                    dataObj.Fields["CONTACT_NAME"].Value = c.FirstName + " " + c.Surname;
                                    dataObj.Fields["TELEPHONE"].Value = c.OfficeTel;
                                    dataObj.Fields["TELEPHONE_2"].Value = c.MobileTel;
                                    dataObj.Fields["E_MAIL"].Value = c.Email;
                                    dataObj.Fields["FAX"].Value = c.Fax;
                                }

                                // Update commits the new record, and its boolean chooses the
                                // status text.
                                if (dataObj.Update()) { result = "Created Successfully"; }
                                else { result = "The account could not be created"; }
                            }
                        }
                        else
                        {

                            result = "Already Exisits";
                        }

                    }

                }

                catch (Exception ex)
                {
                    // On an exception the failure is logged against the account, the workspace is
                    // closed here, and the caller receives the message instead of a status text.
                    LoggedDataHelper.Log(LogAction.General, "Sage 50 AddNew() failed on acc:" + acc.AccountNo + ", message:" + ex.Message, acc.Id, null, acc.Id.ToString(), LogType.Accounting, dc, true);
                    Disconnect(oWS);
                    return "Sage 50 AddNew() failed on acc:" + acc.AccountNo + ", message:" + ex.Message;
                }

                Disconnect(oWS);
            }
            return result;
        }

        /// <summary>
        /// Imports every Sage sales record into the local database through
        /// Sage50.CreateSage50AcccountBase. Records with an empty reference, or whose lowercased
        /// name contains the exclusion text from the default new-account settings, are skipped. The
        /// accountingsyncinprogress setting is "1" while the import runs, and the loop stops at the
        /// first record for which postingruninprogress reads true.
        /// </summary>
        public static void GetAccounts(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Started");
            SetConnectionDetails(fSetting);

            // When the local status table is empty, the statuses are loaded first over their own
            // connection so that later status lookups can find rows.
            if (!dc.SageAccountStatus.Select(a => a).Any())
            {
                // load account statuses
                GetAccountStatusus(fSetting, dc);
            }
            LogHelper.LogEventTo4Net("1");

            SettingsHelper.DefaultNewAccountSettings settings = SettingsHelper.LoadDefaultNewAccountSettings(dc);
            var SDOEngine = new SageDataObject190.SDOEngine();
            var oWS = (SageDataObject190.WorkSpace)SDOEngine.Workspaces.Add("Zalronia Demo Company");
            LogHelper.LogEventTo4Net("4");

            try
            {
                if (Connect(SDOEngine, oWS))
                {
                    // The sync flag is raised only after a successful connect, but it is reset to
                    // "0" after the catch block, so it returns to "0" on failure as well.
                    SettingsHelper.SaveSetting("accountingsyncinprogress", "1", dc);
                    LogHelper.LogEventTo4Net("5");
                    var dataObj = (SageDataObject190.SalesRecord)oWS.CreateObject("SalesRecord");
                    // Records are addressed by 1-based position from 1 to Count; Move(i) selects
                    // each one before its fields are read.
                    for (int i = 1; i <= dataObj.Count; i++)
                    {
                        // The posting flag is reloaded for every record, so a posting run that
                        // starts mid-import halts the loop at the next record. The false argument
                        // is the default passed to CastAsBool.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingruninprogress", dc), false) == false)
                        {
                            dataObj.Move(i);

                            string accRef = dataObj.Fields["ACCOUNT_REF"].Value.ToString();

                            LogHelper.LogEventTo4Net(i.ToString() + " - " + accRef);

                            if (!String.IsNullOrEmpty(accRef))
                            {
                                string name = dataObj.Fields["NAME"].Value.ToString();
                                string add_1 = dataObj.Fields["ADDRESS_1"].Value.ToString();
                                string add_2 = dataObj.Fields["ADDRESS_2"].Value.ToString();
                                string add_3 = dataObj.Fields["ADDRESS_3"].Value.ToString();
                                string add_4 = dataObj.Fields["ADDRESS_4"].Value.ToString();
                                string add_5 = dataObj.Fields["ADDRESS_5"].Value.ToString();
                                string countrycode = dataObj.Fields["COUNTRY_CODE"].Value.ToString();
                                string contactname = dataObj.Fields["CONTACT_NAME"].Value.ToString();
                                string telephone_1 = dataObj.Fields["TELEPHONE"].Value.ToString();
                                string telephone_2 = dataObj.Fields["TELEPHONE_2"].Value.ToString();
                                string email = dataObj.Fields["E_MAIL"].Value.ToString();
                                string fax = dataObj.Fields["FAX"].Value.ToString();
                                string credit_Limit = dataObj.Fields["CREDIT_LIMIT"].Value.ToString();
                                string account_status = dataObj.Fields["ACCOUNT_STATUS"].Value.ToString();
                                string account_OnHold = dataObj.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                                string balance = dataObj.Fields["BALANCE"].Value.ToString();
                                string sendElectronically = dataObj.Fields["SEND_INVOICES_ELECTRONICALLY"].Value.ToString();

                                // Only the record name is lowercased; the setting text is compared
                                // as stored. A setting of "test" excludes "TEST LTD", while "Test"
                                // would not match it.
                                if (String.IsNullOrEmpty(settings.AccountExcludeAccountWhereNameContains) ||
                                    !name.ToLower().Contains(settings.AccountExcludeAccountWhereNameContains))
                                {
                                    // create the account
                                    Sage50.CreateSage50AcccountBase(settings, accRef, name, add_5, contactname, email, telephone_1, telephone_2, add_1, add_2, add_3, add_4, sendElectronically, balance, account_status, credit_Limit, account_OnHold, "", "Sage50", fSetting, dc);


                                }
                            }
                        }
                        else
                        {
                            LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Stopped - Posting Run In Progress");
                            break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // An exception ends the loop at the failing record; records after it are not
                // imported in this run.
                LogHelper.LogEventTo4Net("Sage 50 GetAccounts() failed message: " + ex.Message + ex.StackTrace + ex.Source);
            }

            // Disconnect runs whether or not Connect succeeded or an exception occurred.
            Disconnect(oWS);
            SettingsHelper.SaveSetting("accountingsyncinprogress", "0", dc);
            LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Ended");
        }

        /// <summary>
        /// Works in one of two modes. With saveData true, it writes creditLimit and onStop into the
        /// Sage record unless AppConfig marks that value as externally managed, and it returns an
        /// empty result. With saveData false, it reads the credit limit, status text, on-hold flag
        /// and balance into the result. The result keeps its default values when Connect fails or
        /// the reference is not found.
        /// </summary>
        public static CreditControlHelper.CreditControlValues SyncAccountValues(string accRef, bool saveData, object creditLimit, object onStop, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Started");
            SetConnectionDetails(fSetting);

            CreditControlHelper.CreditControlValues result = new CreditControlHelper.CreditControlValues();

            var SDOEngine = new SageDataObject190.SDOEngine();
            var oWS = (SageDataObject190.WorkSpace)SDOEngine.Workspaces.Add("Zalronia Demo Company");
            if (Connect(SDOEngine, oWS))
            {
                var dataObj = (SageDataObject190.SalesRecord)oWS.CreateObject("SalesRecord");
                dataObj.Fields["ACCOUNT_REF"].Value = accRef;
                if (dataObj.Find(false))
                {

                    if (saveData)
                    {
                        // Changes are made only after Edit succeeds; if Edit returns false,
                        // nothing is written.
                        if (dataObj.Edit())
                        {
                            //Check if credit limits are externally managed
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal) { dataObj.Fields["CREDIT_LIMIT"].Value = creditLimit; }
                            //Check if account on stop is externally managed
                            if (!AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                // The on-hold flag and the account status are always written
                                // together, so the status in Sage follows the on-stop value.
                                dataObj.Fields["ACCOUNT_ON_HOLD"].Value = onStop;

                                //need to set account status based on account on stop
                                if (Convert.ToBoolean(onStop))
                                {
                                    // The status id is found by its text in the local table filled
                                    // by GetAccountStatusus. If no row matches, the fixed value 5
                                    // is written, and a cleared on-stop writes 0.
                                    var account_statusId = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit").Select(a => a.SageId).FirstOrDefault();
                                    if (account_statusId.HasValue)
                                        dataObj.Fields["ACCOUNT_STATUS"].Value = account_statusId;
                                    else
                                        dataObj.Fields["ACCOUNT_STATUS"].Value = 5;
                                }
                                else
                                    dataObj.Fields["ACCOUNT_STATUS"].Value = 0;
                            }
                            // Update runs when at least one of the two values is managed locally;
                            // when both are external, the record is edited but not updated.
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal || !AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            { dataObj.Update(); }
                        }
                    }
                    else //return the values
                    {
                        // An empty text leaves the default credit limit. A non-empty text is
                        // parsed with Convert.ToDecimal.
                        string creditLimitValue = dataObj.Fields["CREDIT_LIMIT"].Value.ToString();
                        if (!string.IsNullOrEmpty(creditLimitValue))
                        {
                            result.CreditLimit = Convert.ToDecimal(creditLimitValue);
                        }

                        string account_statusId = dataObj.Fields["ACCOUNT_STATUS"].Value.ToString();
                        if (!string.IsNullOrEmpty(account_statusId))
                        {
                            // The numeric status id is mapped to its text through the local table;
                            // for example, "0" returns the SageStatus of the row with SageId 0. An
                            // id with no row sets Status to null.
                            string status = dc.SageAccountStatus.Where(a => a.SageId == Convert.ToInt32(account_statusId)).Select(a => a.SageStatus).FirstOrDefault();
                            result.Status = status;
                        }

                        string onStopValue = dataObj.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                        if (!string.IsNullOrEmpty(onStopValue))
                        {
                            // The on-hold text is parsed as a short and then turned into a
                            // boolean, so "0" gives false and "1" gives true. Non-numeric text
                            // throws here.
                            result.OnStop = Convert.ToBoolean(Convert.ToInt16(onStopValue));
                        }

                        string salesLedgerBalanceValue = dataObj.Fields["BALANCE"].Value.ToString();
                        if (!string.IsNullOrEmpty(salesLedgerBalanceValue))
                        {
                            result.SalesLedgerBalanace = Convert.ToDecimal(salesLedgerBalanceValue);
                        }
                    }
                }
                // Disconnect is reached only when Connect succeeded.
                Disconnect(oWS);
            }
            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Ended");
            return result;
        }

        /// <summary>
        /// Walks every Sage sales record and matches it to a local account by AccountNo, skipping
        /// references with no local account. For each field, the flags choose the direction: an
        /// external field is copied from Sage into the local CreditControl with changes logged,
        /// otherwise the local value is pushed into Sage. The balance is always pulled, and changes
        /// are saved one account at a time.
        /// </summary>
        public static void SyncAllAccountValues(bool creditLimitExternal, bool statusExternal, bool onStopExternal, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Started");
            LogHelper.LogEventTo4Net(string.Format("CreditLimit ext: {0}, Status ext: {1}, OnStop ext: {2}", creditLimitExternal, statusExternal, onStopExternal));
            SetConnectionDetails(fSetting);

            CreditControlHelper.CreditControlValues result = new CreditControlHelper.CreditControlValues();

            var SDOEngine = new SageDataObject190.SDOEngine();
            var oWS = (SageDataObject190.WorkSpace)SDOEngine.Workspaces.Add("Zalronia Demo Company");
            try
            {
                if (Connect(SDOEngine, oWS))
                {
                    var dataObj = (SageDataObject190.SalesRecord)oWS.CreateObject("SalesRecord");
                    for (int i = 1; i <= dataObj.Count; i++)
                    {
                        dataObj.Move(i);
                        string accRef = dataObj.Fields["ACCOUNT_REF"].Value.ToString();

                        if (!string.IsNullOrEmpty(accRef))
                        {
                            var account = AccountHelper.GetAccountFromAccountNo(accRef, dc);
                            if (account != null)
                            {
                                if (account.CreditControl == null)
                                {
                                    // A missing CreditControl row is created first so that the
                                    // assignments below always have a target; CreatedBy records
                                    // the Sage user from the settings.
                                    account.CreditControl = new Zalronia.DataBase.CreditControl { Created = DateTime.Now, CreatedBy = string.Format("SageVersion190 by {0}", fSetting.Username) };
                                }

                                if (creditLimitExternal)
                                {
                                    string creditLimitValue = dataObj.Fields["CREDIT_LIMIT"].Value.ToString();
                                    if (!string.IsNullOrEmpty(creditLimitValue))
                                    {
                                        // A change is logged only when the values differ; for
                                        // example, a local limit of 500 and Sage text "750" logs
                                        // 500 to 750, and the limit then becomes 750.
                                        if (account.CreditControl.CreditLimit != Convert.ToDecimal(creditLimitValue))
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "Credit Limit", account.CreditControl.CreditLimit.ToString(), creditLimitValue, "Sage 50 Import", dc);
                                        }
                                        account.CreditControl.CreditLimit = Convert.ToDecimal(creditLimitValue);
                                    }
                                }
                                else
                                {
                                    // In the push direction each field group gets its own Edit and
                                    // Update, so one record can be edited and updated twice in a
                                    // single pass.
                                    if (dataObj.Edit())
                                    {
                                        dataObj.Fields["CREDIT_LIMIT"].Value = account.CreditControl.CreditLimit;
                                        dataObj.Update();
                                    }
                                }

                                //ACCOUNT_STATUS
                                if (statusExternal)
                                {
                                    // Status is only ever pulled here. When statusExternal is
                                    // false, the status is not pushed separately, though the
                                    // on-stop push below overwrites it.
                                    string account_statusId = dataObj.Fields["ACCOUNT_STATUS"].Value.ToString();
                                    if (!string.IsNullOrEmpty(account_statusId))
                                    {
                                        string status = dc.SageAccountStatus.Where(a => a.SageId == Convert.ToInt32(account_statusId)).Select(a => a.SageStatus).FirstOrDefault();
                                        if (account.CreditControl.Status != status)
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "Status", account.CreditControl.Status, status, "Sage 50 Import", dc);
                                        }

                                        account.CreditControl.Status = status;
                                    }
                                }

                                if (onStopExternal)
                                {
                                    string onStopValue = dataObj.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                                    if (!string.IsNullOrEmpty(onStopValue))
                                    {
                                        // The logged new value is the negation of the current
                                        // flag, which equals the Sage value because the log runs
                                        // only when the two differ.
                                        if (account.OnStop != Convert.ToBoolean(Convert.ToInt16(onStopValue)))
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "On Stop", account.OnStop ? "Yes" : "No", !account.OnStop ? "Yes" : "No", "Sage 50 Import", dc);
                                        }

                                        account.OnStop = Convert.ToBoolean(Convert.ToInt16(onStopValue));
                                    }
                                }
                                else
                                {
                                    if (dataObj.Edit())
                                    {
                                        // The on-hold flag and the status are written together,
                                        // using the same mapping as SyncAccountValues: the
                                        // "Exceeded Credit Limit" id or 5 when on stop, otherwise
                                        // 0.
                                        dataObj.Fields["ACCOUNT_ON_HOLD"].Value = account.OnStop;
                                        //need to set account status based on account on stop

                                        if (account.OnStop)
                                        {
                                            var account_statusId = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit").Select(a => a.SageId).FirstOrDefault();
                                            if (account_statusId.HasValue)
                                                dataObj.Fields["ACCOUNT_STATUS"].Value = account_statusId;
                                            else
                                                dataObj.Fields["ACCOUNT_STATUS"].Value = 5;
                                        }
                                        else
                                            dataObj.Fields["ACCOUNT_STATUS"].Value = 0;

                                        dataObj.Update();
                                    }
                                }


                                //always sync the balance

                                string salesLedgerBalanceValue = dataObj.Fields["BALANCE"].Value.ToString();
                                // The balance is pulled on every pass regardless of the three
                                // flags; empty text leaves the stored balance unchanged.
                                if (!string.IsNullOrEmpty(salesLedgerBalanceValue))
                                {
                                    account.CreditControl.SalesLedgerBalance = Convert.ToDecimal(salesLedgerBalanceValue);
                                }
                                // The sync time is stamped even when the balance text was empty.
                                account.CreditControl.SalesLedgerLastSync = DateTime.Now;
                                // Submitting per account keeps the updates already saved for
                                // earlier records if a later record throws.
                                dc.SubmitChanges();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the whole loop; the workspace is still closed afterwards.
                LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Error " + ex.Message);
            }
            Disconnect(oWS);
            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Ended");

        }
        #endregion

        #region Posting Methods
        /// <summary>
        /// Posts one line to the ledger for an existing account: a TransactionPost with a header
        /// and a single split item. isPurchase chooses whether the reference is looked up among
        /// purchase or sales records. Returns the result of Update, or false when Connect fails,
        /// the account is not found or an SDO call throws.
        /// </summary>
        public static bool PostInvoiceItem(bool isPurchase, string accRef, string invoiceNo, string postHeaderRef, DateTime date, string type, double nett, string vat, int vatCode, string nominalCode, FinanceSetting fSetting)
        {
            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));
            SetConnectionDetails(fSetting);

            var SDOEngine = new SageDataObject190.SDOEngine();
            var oWS = (SageDataObject190.WorkSpace)SDOEngine.Workspaces.Add("Zalronia Demo Company");
            bool result = false;

            try
            {
                if (Connect(SDOEngine, oWS))
                {
                    // Declared dynamic so the same calls work on either record type; member calls
                    // are bound at run time, which is why the field is reached through
                    // Fields.Item.
                    dynamic dataObj = null;

                    if (isPurchase)
                    {
                        dataObj = (SageDataObject190.PurchaseRecord)oWS.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        dataObj = (SageDataObject190.SalesRecord)oWS.CreateObject("SalesRecord");
                    }

                    // Any type code outside the six cases keeps this default, so "XX" is posted as
                    // SI.
                    var type1 = SageDataObject190.TransType.sdoSI; //SI

                    switch (type)
                    {
                        case "SI":
                            type1 = SageDataObject190.TransType.sdoSI;
                            break;
                        case "SC":
                            type1 = SageDataObject190.TransType.sdoSC;
                            break;
                        case "PI":
                            type1 = SageDataObject190.TransType.sdoPI;
                            break;
                        case "PC":
                            type1 = SageDataObject190.TransType.sdoPC;
                            break;
                        case "JC":
                            type1 = SageDataObject190.TransType.sdoJC;
                            break;
                        case "JD":
                            type1 = SageDataObject190.TransType.sdoJD;
                            break;
                    }

                    var journalObj = (SageDataObject190.TransactionPost)oWS.CreateObject("TransactionPost");

                    dataObj.Fields.Item("ACCOUNT_REF").Value = accRef;
                    if (dataObj.Find(false))
                    {
                        // The header reference is copied from the found record rather than from
                        // the accRef argument.
                        Write(journalObj.Header, "ACCOUNT_REF", (string)Read(dataObj, "ACCOUNT_REF"));
                        Write(journalObj.Header, "DATE", date);
                        Write(journalObj.Header, "POSTED_DATE", DateTime.Today);
                        // The header TYPE field takes the byte value of the enum.
                        Write(journalObj.Header, "TYPE", (byte)type1);
                        Write(journalObj.Header, "DETAILS", postHeaderRef);
                        Write(journalObj.Header, "INV_REF", invoiceNo);

                        // The split item's TYPE and DATE are read back from the header so that
                        // both always carry the same values.
                        SageDataObject190.SplitData SageData = (SageDataObject190.SplitData)Add(journalObj.Items);
                        Write(SageData, "TYPE", Read(journalObj.Header, "TYPE"));
                        Write(SageData, "DATE", (DateTime)Read(journalObj.Header, "DATE"));
                        Write(SageData, "NOMINAL_CODE", nominalCode);

                        // Invoice and credit types also receive a tax amount when vat is
                        // non-empty; for example, "20.00" writes 20.0. Journal types take only the
                        // tax code and net amount.
                        switch (type1)
                        {
                            case SageDataObject190.TransType.sdoSI:
                            case SageDataObject190.TransType.sdoSC:
                            case SageDataObject190.TransType.sdoPI:
                            case SageDataObject190.TransType.sdoPC:
                                Write(SageData, "TAX_CODE", (short)vatCode);
                                Write(SageData, "NET_AMOUNT", nett);
                                if (!String.IsNullOrEmpty(vat))
                                {
                                    Write(SageData, "TAX_AMOUNT", Convert.ToDouble(vat));
                                }
                                break;
                            case SageDataObject190.TransType.sdoJC:
                            case SageDataObject190.TransType.sdoJD:
                                Write(SageData, "TAX_CODE", (short)vatCode);
                                Write(SageData, "NET_AMOUNT", nett);
                                break;
                        }

                        // When Update returns false, the engine's LastError code and text are
                        // logged together with the invoice, nominal code, account and type.
                        result = journalObj.Update();
                        if (!result)
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}", string.Format("{0}-{1}", SDOEngine.LastError.Code, SDOEngine.LastError.Text), invoiceNo, nominalCode, accRef, type1));
                        }
                    }
                    else
                    {
                        LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() cannot find account: {0}", accRef));
                    }

                    // The workspace is closed only on the connected path inside the try block.
                    Disconnect(oWS);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}", string.Format("{0}-{1}", SDOEngine.LastError.Code, SDOEngine.LastError.Text), accRef, invoiceNo, ex.Message, type));
            }

            return result;
        }

        /// <summary>
        /// Returns the text of whichever Sage field is named by key for the local account's sales
        /// record. The result is an empty string when the account is missing, Connect fails or no
        /// record matches; an unknown key fails inside the Fields lookup.
        /// </summary>
        public static string GetSalesRecordItem(int accountId, string key, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            SetConnectionDetails(fSetting);
            string result = "";
            Account acc = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (acc != null)
            {

                var SDOEngine = new SageDataObject190.SDOEngine();
                var oWS = (SageDataObject190.WorkSpace)SDOEngine.Workspaces.Add("Zalronia Demo Company");
                if (Connect(SDOEngine, oWS))
                {
                    var dataObj = (SageDataObject190.SalesRecord)oWS.CreateObject("SalesRecord");
                    dataObj.Fields["ACCOUNT_REF"].Value = acc.AccountNo;
                    if (dataObj.Find(false))
                    {
                        result = dataObj.Fields[key].Value.ToString();
                    }
                    Disconnect(oWS);
                }
            }


            return result;
        }
        #endregion

        #region Account Status
        /// <summary>
        /// Replaces the local SageAccountStatus table with the status list read from Sage. The
        /// nested try blocks log errors from engine setup and connection separately from errors
        /// while reading; both are swallowed.
        /// </summary>
        public static void GetAccountStatusus(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Starting Sage 50 GetAccountStatusus() Started");
            SetConnectionDetails(fSetting);

            try
            {
                var SDOEngine = new SageDataObject190.SDOEngine();
                var oWS = (SageDataObject190.WorkSpace)SDOEngine.Workspaces.Add("Zalronia Demo Company");

                if (Connect(SDOEngine, oWS))
                {
                    LogHelper.LogEventTo4Net("GetAccountStatusus() Starting sync of data");
                    try
                    {
                        var dataObj = (SageDataObject190.AccountStatusData)oWS.CreateObject("AccountStatusData");
                        // The status list is opened read-only.
                        dataObj.Open(SageDataObject190.OpenMode.sdoRead);

                        // All existing rows are deleted and committed before reading, so a failure
                        // after this point leaves the table empty until a later run. GetAccounts
                        // reloads it when it finds the table empty.
                        var deletetable = from del in dc.SageAccountStatus select del;
                        dc.SageAccountStatus.DeleteAllOnSubmit(deletetable);
                        dc.SubmitChanges();

                        // Rows are read by 1-based position from 1 to Count().
                        for (Int32 i = 1; i <= dataObj.Count(); i++)
                        {
                            dataObj.Read(i);
                            string status = dataObj.Fields["STATUS"].Value.ToString();
                            if (!string.IsNullOrEmpty(status))
                            {
                                // SageId is the zero-based position, so the first entry gets id 0.
                                // An empty status is skipped but still counted; for example, an
                                // empty third entry leaves no row with id 2.
                                dc.SageAccountStatus.InsertOnSubmit(new SageAccountStatus { SageId = i - 1, SageStatus = dataObj.Fields["STATUS"].Value.ToString() });
                            }
                        }
                        // All inserts are committed in a single SubmitChanges after the loop.
                        dc.SubmitChanges();

                        Disconnect(oWS);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogErrorTo4Net("Sage 50 GetAccountStatusus " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net("Sage 50 GetAccountStatusus " + ex.Message);
            }

            LogHelper.LogEventTo4Net("Starting Sage 50 GetAccountStatusus() Ended");
        }
        #endregion

        #region Payments Methods
        /// <summary>
        /// Posts each payment as its own transaction, connecting and disconnecting once per
        /// payment. A successful Update marks the payment as posted and logs it; a failed Update
        /// only logs. Payments whose account code is not found are skipped with no log. There is no
        /// try/catch here, so an exception from an SDO call ends the loop and reaches the caller.
        /// </summary>
        public static void SyncPayments(List<PaymentHelper.PaymentDetailPosting> payments, string userId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {

            LogHelper.LogEventTo4Net("SyncPayments Started");
            SetConnectionDetails(fSetting);

            foreach (var item in payments)
            {


                var SDOEngine = new SageDataObject190.SDOEngine();
                var oWS = (SageDataObject190.WorkSpace)SDOEngine.Workspaces.Add("Zalronia Demo Company");
                if (Connect(SDOEngine, oWS))
                {

                    var journalObj = (SageDataObject190.TransactionPost)oWS.CreateObject("TransactionPost");
                    var dataObj = (SageDataObject190.SalesRecord)oWS.CreateObject("SalesRecord");
                    dataObj.Fields["ACCOUNT_REF"].Value = item.AccountCode;
                    if (dataObj.Find(false))
                    {
                        Write(journalObj.Header, "ACCOUNT_REF", (string)Read(dataObj, "ACCOUNT_REF"));
                        Write(journalObj.Header, "DATE", item.PaymentDate);
                        Write(journalObj.Header, "POSTED_DATE", DateTime.Today);
                        // SagePostSaType chooses the transaction type, and the same choice is
                        // written again to the split item below.
                        if (fSetting.SagePostSaType)
                        {
                            Write(journalObj.Header, "TYPE", (byte)4); //SA
                        }
                        else
                        {
                            Write(journalObj.Header, "TYPE", (byte)3); //JD
                        }

                        Write(journalObj.Header, "DETAILS", item.Description);
                        // The invoice reference is "W5 " followed by the payment id; for example,
                        // id 42 gives "W5 42".
                        Write(journalObj.Header, "INV_REF", "W5 " + item.Id);
                        // The bank code is taken from the settings for every payment.
                        Write(journalObj.Header, "BANK_CODE", fSetting.BankCode);

                        SageDataObject190.SplitData SageData = (SageDataObject190.SplitData)Add(journalObj.Items);
                        if (fSetting.SagePostSaType)
                        {
                            Write(SageData, "TYPE", (byte)4);
                        }
                        else
                        {
                            Write(SageData, "TYPE", (byte)3); //JD
                        }
                        // A fixed tax code is used with a zero tax amount, so the whole payment
                        // value is posted as the net amount.
                        Write(SageData, "TAX_CODE", (short)9);
                        Write(SageData, "NET_AMOUNT", item.Value);
                        Write(SageData, "TAX_AMOUNT", (double)0);
                        Write(SageData, "DATE", (DateTime)Read(journalObj.Header, "DATE"));
                        // The split item copies the header's date and details so both always
                        // match.
                        Write(SageData, "DETAILS", (string)Read(journalObj.Header, "DETAILS"));

                        if (journalObj.Update())
                        {
                            // The payment is confirmed as posted only after Update returns true.
                            PaymentHelper.ConfirmPaymentIsPosted(item.Id, userId, dc);
                            LogHelper.Log(LogAction.Print, "Posted Payment Complete" + item.Id.ToString(), item.AccountId, null, item.Id.ToString(), LogType.Accounting, dc);
                        }
                        else
                        {
                            LogHelper.Log(LogAction.Print, "Posted Payment Failed" + item.Id.ToString(), item.AccountId, null, item.Id.ToString(), LogType.Accounting, dc);
                        }
                    }

                    Disconnect(oWS);
                }
            }

            LogHelper.LogEventTo4Net("SyncPayments Finished");
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Returns the codes that have no Sage sales record. As an iterator, nothing, including
        /// SetConnectionDetails and Connect, runs until the caller starts enumerating. When Connect
        /// fails, it yields the two strings "ERROR:" and "Failed to connect" instead of codes, so
        /// callers must check for them.
        /// </summary>
        public static IEnumerable<string> CheckAccountsExist(string[] accountCodes, FinanceSetting fSetting)
        {
            SetConnectionDetails(fSetting);

            var SDOEngine = new SageDataObject190.SDOEngine();
            var oWS = (SageDataObject190.WorkSpace)SDOEngine.Workspaces.Add("Zalronia Demo Company");
            if (Connect(SDOEngine, oWS))
            {
                foreach (string code in accountCodes)
                {
                    // A new SalesRecord is created for each code so that every search starts
                    // clean.
                    var oSalesrecord = (SageDataObject190.SalesRecord)oWS.CreateObject("SalesRecord");

                    // check if the account exists
                    oSalesrecord.Fields["ACCOUNT_REF"].Value = code;
                    if (!oSalesrecord.Find(false))
                    {
                        yield return code;
                    }
                }
            }
            else
            {
                yield return "ERROR:";
                yield return "Failed to connect";
            }

            // Disconnect runs only when the caller enumerates to the end; stopping early leaves
            // the remaining iterator code unexecuted.
            Disconnect(oWS);
            yield break;
        }

        /// <summary>
        /// Copies path, user name and password into the static Sage50Core members that Connect
        /// reads. Any exception is discarded, so fields not yet assigned keep their previous
        /// values; for example, a null fSetting leaves all three unchanged.
        /// </summary>
        public static void SetConnectionDetails(FinanceSetting fSetting)
        {
            try
            {
                Sage50Core.LocalPath = fSetting.LocalPath;
                Sage50Core.Username = fSetting.Username;
                Sage50Core.Password = fSetting.Password;
            }
            catch
            {
            }
        }

        public static bool Connect(SageDataObject190.SDOEngine oSDO, SageDataObject190.WorkSpace oWS)
        {
            // This initial text survives only when reading LocalPath throws; otherwise LocalPath
            // replaces it.
            string dataPath = "PASSSELECT";
            try
            {
                dataPath = Sage50Core.LocalPath;
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net("szDataPath SelectCompany " + ex.Message);
            }

            // A null or empty path makes no connection attempt and returns false.
            if (!string.IsNullOrEmpty(dataPath))
            {
                // Any exception from the workspace Connect is logged and turned into a false
                // return, so callers only test the boolean.
                try
                {
                    LogHelper.LogEventTo4Net("Connecting to Sage 50 " + dataPath);
                    ((SageDataObject190.IWorkSpace)oWS).Connect(dataPath, Sage50Core.Username, Sage50Core.Password, "Zalronia Demo Company");
                    LogHelper.LogEventTo4Net("Connected to Sage 50 ");
                    return true;
                }
                catch (Exception ex)
                {
                    LogHelper.LogEventTo4Net("Sage 50 Connect " + ex.Message);
                }
            }
            else
            {
                LogHelper.LogEventTo4Net("Sage 50 LocalPath is empty, no connect attempted");
            }
            return false;
        }

        /// <summary>
        /// Errors on disconnect are logged and swallowed, so callers can call this on any path
        /// without a guard.
        /// </summary>
        public static void Disconnect(SageDataObject190.WorkSpace oWS)
        {
            LogHelper.LogEventTo4Net("Disconnecting to Sage 50 ");
            try
            {
                oWS.Disconnect();
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net("Error Disconnections from Sage 50 " + ex.Message);
            }
            LogHelper.LogEventTo4Net("Diconnected to Sage 50 ");
        }

        /// <summary>
        /// Reads the Fields property by reflection so the same helper works for records,
        /// transaction headers and split items, which share no common declared type here. The
        /// target object must expose Fields, and fname must name an existing field.
        /// </summary>
        public static void Write(object oObject, string fname, object value)
        {
            var fields = (SageDataObject190.Fields)oObject.GetType().InvokeMember("Fields", BindingFlags.GetProperty, null, oObject, null);
            fields[fname].Value = value;
        }

        /// <summary>
        /// Returns the raw field value as an object; callers cast it, as with the (string) and
        /// (DateTime) casts in the posting methods.
        /// </summary>
        public static object Read(object oObject, string fname)
        {
            var fields = (SageDataObject190.Fields)oObject.GetType().InvokeMember("Fields", BindingFlags.GetProperty, null, oObject, null);
            return fields[fname].Value;
        }
        #endregion
    }
}
