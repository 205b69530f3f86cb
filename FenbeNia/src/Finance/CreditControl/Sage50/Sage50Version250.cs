/*
 * Moves customer accounts, credit-control values, invoice postings and payments between a Sage 50
 * company, reached through Sage Data Objects (SDO), and the application's database. Each public
 * operation first calls SetConnectionDetails, which copies the FinanceSetting values into static
 * fields on Sage50Core. It then creates its own engine and workspace, calls Connect (which reads
 * those static fields), locates records by ACCOUNT_REF, and calls Disconnect. Because the
 * connection details are shared static state, a later SetConnectionDetails call replaces the
 * values that any following Connect uses. Status text is translated through the local
 * SageAccountStatus table, which GetAccountStatusus rebuilds from Sage and which GetAccounts fills
 * when it is empty.
 */
using FenbeNia.Finance.CreditControl;
using FenbeNia.Finance.Invoice;
using FenbeNia.Finance.Payment;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using Zalronia.Core;
using Zalronia.DataBase;
using SageDataObject250;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    /// <summary>
    /// All members are static and work through connection details held in static fields of
    /// Sage50Core, so no instance state is kept between calls.
    /// </summary>
    public class Sage50Version250 : Sage50Core
    {
        /// <summary>
        /// Creates a Sage sales record from a local account, but only when no record with the same
        /// ACCOUNT_REF exists yet. It returns an empty string if the account id is unknown, if
        /// Connect fails or if AddNew returns false. Otherwise it returns a success, failure or
        /// already-exists message, or, on an exception, the logged error text.
        /// </summary>
        public static string CreateAccount(int accountId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // The connection details must be copied before Connect, because Connect reads them
            // from the static fields.
            SetConnectionDetails(fSetting, dc);

            string msg = "";
            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (account != null)
            {
                SDOEngine oSDO = new SDOEngine();
                WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
                try
                {
                    if (Connect(oSDO, oWS))
                    {
                        SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");

                        // Find(false) searches by the value placed in ACCOUNT_REF, so the key has
                        // to be written before Find is called.
                        oSalesrecord.Fields["ACCOUNT_REF"].Value = account.AccountNo;
                        if (!oSalesrecord.Find(false))
                        {
                            if (oSalesrecord.AddNew())
                            {
                                // The reference is written again after AddNew so that the new
                                // record carries the account number that was searched for.
                                oSalesrecord.Fields["ACCOUNT_REF"].Value = account.AccountNo;
                                oSalesrecord.Fields["NAME"].Value = account.Name;

                                // Only the account's first address is copied. COUNTRY_CODE is set
                                // to "GB" only when an address exists, so an account with no
                                // address gets no country code from this method.
                                Address address = AccountAddressHelper.GetFirstAddressForAccount(account.Id, dc);
                                if (address != null)
                                {
                                    oSalesrecord.Fields["ADDRESS_1"].Value = address.Line1;
                                    oSalesrecord.Fields["ADDRESS_2"].Value = address.Line2;
                                    oSalesrecord.Fields["ADDRESS_3"].Value = address.Line3;
                                    // Town goes into ADDRESS_4 and Postcode into ADDRESS_5.
                                    // GetAccounts reads ADDRESS_5 back and passes it as the value
                                    // right after the name, so the two mappings must stay
                                    // consistent.
                                    oSalesrecord.Fields["ADDRESS_4"].Value = address.Town;
                                    oSalesrecord.Fields["ADDRESS_5"].Value = address.Postcode;
                                    oSalesrecord.Fields["COUNTRY_CODE"].Value = "GB";
                                }

                                // The first contact that is not deleted, in collection order,
                                // fills the Sage contact fields. With no such contact these fields
                                // are left unset.
                                Contact contact = account.Contacts.Where(a => !a.Deleted).FirstOrDefault();
                                if (contact != null)
                                {
                                    oSalesrecord.Fields["CONTACT_NAME"].Value = contact.FirstName + " " + contact.Surname;
                                    oSalesrecord.Fields["TELEPHONE"].Value = contact.OfficeTel;
                                    oSalesrecord.Fields["TELEPHONE_2"].Value = contact.MobileTel;
                                    oSalesrecord.Fields["E_MAIL"].Value = contact.Email;
                                    oSalesrecord.Fields["FAX"].Value = contact.Fax;

                                }

                                // Update commits the new record; its boolean result alone decides
                                // which message is returned.
                                if (oSalesrecord.Update())
                                {
                                    msg = "Created Successfully";
                                }
                                else
                                {
                                    msg = "The account could not be created";
                                }
                            }
                        }
                        else
                        {
                            msg = "Already Exisits";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On an exception the method logs, disconnects and returns early, so the
                    // Disconnect call after the try block runs only on the non-exception path.
                    LoggedDataHelper.Log(LogAction.Insert, "Sage 50 AddNew() failed on acc:" + account.AccountNo + ", message:" + ex.Message, account.Id, null, account.Id.ToString(), LogType.Finance, dc, true);
                    Disconnect(oWS);
                    return "Sage 50 AddNew() failed on acc:" + account.AccountNo + ", message:" + ex.Message;
                }
                Disconnect(oWS);

            }
            return msg;
        }

        /// <summary>
        /// Imports every Sage sales record into local accounts through
        /// Sage50.CreateSage50AcccountBase. Records with a blank ACCOUNT_REF are skipped, as are
        /// records whose name contains the configured exclusion text. The
        /// "accountingsyncinprogress" setting is "1" while the loop runs and is reset to "0" in the
        /// finally block.
        /// </summary>
        public static void GetAccounts(FinanceSetting fSetting, ZalroniaDataContext dc)
        {

            LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Started");
            SetConnectionDetails(fSetting, dc);

            //get status
            if (!(from a in dc.SageAccountStatus select a).Any())
            {
                // The status lookup table is filled before any account is imported, so that status
                // ids can be translated later. GetAccountStatusus opens and closes its own
                // connection.
                GetAccountStatusus(fSetting, dc);
            }
            // Numbered log markers trace how far a run got before a failure.
            LogHelper.LogEventTo4Net("1");

            // The default new-account settings are loaded once and shared by every record in the
            // loop, including the exclusion text.
            SettingsHelper.DefaultNewAccountSettings dNASettings = SettingsHelper.LoadDefaultNewAccountSettings(dc);

            SDOEngine oSDO = new SDOEngine();
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

            LogHelper.LogEventTo4Net("4");
            try
            {
                if (Connect(oSDO, oWS))
                {
                    // The flag is set only after a successful connect, but the finally block
                    // writes "0" in every case, including when Connect fails.
                    SettingsHelper.SaveSetting("accountingsyncinprogress", "1", dc);

                    LogHelper.LogEventTo4Net("5");
                    SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");
                    Int64 count = 0;

                    // SDO record positions are 1-based, so the loop goes from 1 to Count
                    // inclusive. For example, with Count 3 it moves to positions 1, 2 and 3.
                    // Move(i) makes position i the current record that Fields reads.
                    for (int i = 1; i <= oSalesrecord.Count; i++)
                    {
                        oSalesrecord.Move(i);

                        string Sage_Metaaccountcode = oSalesrecord.Fields["ACCOUNT_REF"].Value.ToString();
                        LogHelper.LogEventTo4Net(i + " - " + Sage_Metaaccountcode);

                        if (!string.IsNullOrEmpty(Sage_Metaaccountcode))
                        {
                            //check to see if we should exclude this account name

                            string name = oSalesrecord.Fields["NAME"].Value.ToString();
                            string add1 = oSalesrecord.Fields["ADDRESS_1"].Value.ToString();
                            string add2 = oSalesrecord.Fields["ADDRESS_2"].Value.ToString();
                            string add3 = oSalesrecord.Fields["ADDRESS_3"].Value.ToString();
                            string add4 = oSalesrecord.Fields["ADDRESS_4"].Value.ToString();
                            string add5 = oSalesrecord.Fields["ADDRESS_5"].Value.ToString();
                            string country = oSalesrecord.Fields["COUNTRY_CODE"].Value.ToString();
                            // ctelephone holds the CONTACT_NAME field rather than a telephone
                            // number. It is passed fourth, straight after add5, to
                            // CreateSage50AcccountBase.
                            string ctelephone = oSalesrecord.Fields["CONTACT_NAME"].Value.ToString();
                            string ctelephone1 = oSalesrecord.Fields["TELEPHONE"].Value.ToString();
                            string ctelephone2 = oSalesrecord.Fields["TELEPHONE_2"].Value.ToString();
                            string email = oSalesrecord.Fields["E_MAIL"].Value.ToString();
                            string fax = oSalesrecord.Fields["FAX"].Value.ToString();
                            string credit_limit = oSalesrecord.Fields["CREDIT_LIMIT"].Value.ToString();
                            string account_status = oSalesrecord.Fields["ACCOUNT_STATUS"].Value.ToString();
                            string account_onhold = oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                            string balance = oSalesrecord.Fields["BALANCE"].Value.ToString();
                            string inactive_flag = oSalesrecord.Fields["INACTIVE_FLAG"].Value.ToString();
                            string send_invoices_electronically = oSalesrecord.Fields["SEND_INVOICES_ELECTRONICALLY"].Value.ToString();

                            // The record name is lowercased before Contains, while the setting
                            // text is used as stored. For example, the setting "ltd" skips the
                            // name "Northside LTD". An empty setting lets every record through.
                            if (string.IsNullOrEmpty(dNASettings.AccountExcludeAccountWhereNameContains) || !name.ToLower().Contains(dNASettings.AccountExcludeAccountWhereNameContains))
                            {
                                //we now have all the details so lets push create the account
                                Sage50.CreateSage50AcccountBase(dNASettings,
                                    Sage_Metaaccountcode,
                                    name,
                                    add5,
                                    ctelephone,
                                    email,
                                    ctelephone1,
                                    ctelephone2,
                                    add1,
                                    add2,
                                    add3,
                                    add4,
                                    send_invoices_electronically,
                                    balance,
                                    account_status,
                                    credit_limit,
                                    account_onhold,
                                    inactive_flag,
                                    "Sage50",
                                    fSetting,
                                    dc);
                            }
                        }
                        count++;
                    }
                }

            }
            catch (Exception ex)
            {
                // An exception ends the whole loop, so records after the failing one are not
                // imported in this run. The finally block still disconnects and clears the flag.
                LogHelper.LogEventTo4Net("Sage 50 GetAccounts() failed message: " + ex.Message + ex.StackTrace + ex.Source);
            }
            finally
            {
                // Disconnect catches its own errors, so calling it here is harmless even when
                // Connect failed.
                Disconnect(oWS);
                SettingsHelper.SaveSetting("accountingsyncinprogress", "0", dc);
                LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Ended");
            }

        }

        /// <summary>
        /// Works in two modes. With saveData true it writes creditLimit and onStop into the Sage
        /// record, subject to the AppConfig "external" flags, and returns an empty
        /// CreditControlValues. With saveData false it reads the credit limit, status, on-hold flag
        /// and balance from Sage into the returned object. If the connection or the Find fails, a
        /// new, unfilled object is returned.
        /// </summary>
        public static CreditControlHelper.CreditControlValues SyncAccountValues(string accRef, bool saveData, object creditLimit, object onStop, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Started");
            SetConnectionDetails(fSetting, dc);

            CreditControlHelper.CreditControlValues cCV = new CreditControlHelper.CreditControlValues();

            SDOEngine oSDO = new SDOEngine();
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
            if (Connect(oSDO, oWS))
            {
                SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");

                oSalesrecord.Fields["ACCOUNT_REF"].Value = accRef;
                if (oSalesrecord.Find(false))
                {
                    if (saveData)
                    {
                        // Edit puts the found record into edit mode. The field writes below are
                        // committed only by the Update call further down.
                        if (oSalesrecord.Edit())
                        {
                            // When the credit limit is flagged as external, Sage holds the value
                            // and it is not overwritten from the local side.
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal)
                            {
                                oSalesrecord.Fields["CREDIT_LIMIT"].Value = creditLimit;
                            }

                            if (!AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value = onStop;
                                // onStop is an object and is interpreted with Convert.ToBoolean.
                                // On-stop accounts get the status id looked up by the text
                                // "Exceeded Credit Limit", and accounts not on stop get status 0.
                                if (Convert.ToBoolean(onStop))
                                {
                                    int? accStatusId = (from a in dc.SageAccountStatus
                                                        where a.SageStatus == "Exceeded Credit Limit"
                                                        select a.SageId).FirstOrDefault();
                                    if (accStatusId != null)
                                    {
                                        oSalesrecord.Fields["ACCOUNT_STATUS"].Value = accStatusId;
                                    }
                                    else
                                    {
                                        // This numeric status is used when the lookup above yields
                                        // null.
                                        oSalesrecord.Fields["ACCOUNT_STATUS"].Value = 5;
                                    }
                                }
                                else
                                {
                                    oSalesrecord.Fields["ACCOUNT_STATUS"].Value = 0;
                                }
                            }

                            // Update runs only when at least one of the two values could have been
                            // written. If both flags are external, the edit is never committed.
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal || !AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                oSalesrecord.Update();
                            }
                        }
                    }
                    else
                    {
                        //credit limit

                        string creditlimit = oSalesrecord.Fields["CREDIT_LIMIT"].Value.ToString();
                        // Blank Sage fields are skipped, leaving the default value of the matching
                        // CreditControlValues property.
                        if (!string.IsNullOrEmpty(creditlimit))
                        {
                            cCV.CreditLimit = Convert.ToDecimal(creditlimit);
                        }

                        //status

                        string account_statusId = oSalesrecord.Fields["ACCOUNT_STATUS"].Value.ToString();
                        if (!string.IsNullOrEmpty(account_statusId))
                        {
                            // The numeric ACCOUNT_STATUS is turned into text through the local
                            // SageAccountStatus table. An id with no row gives a null Status.
                            string status = (from a in dc.SageAccountStatus
                                             where a.SageId == Convert.ToInt32(account_statusId)
                                             select a.SageStatus).FirstOrDefault();
                            cCV.Status = status;
                        }


                        //onstop
                        string onStopp = oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                        if (!string.IsNullOrEmpty(onStopp))
                        {
                            // The on-hold value is converted through Int16 to bool. For example,
                            // "1" becomes 1 and then true, and "0" becomes false.
                            cCV.OnStop = Convert.ToBoolean(Convert.ToInt16(onStopp));
                        }

                        //balance
                        string balance = oSalesrecord.Fields["BALANCE"].Value.ToString();
                        if (!string.IsNullOrEmpty(balance))
                        {
                            cCV.SalesLedgerBalanace = Convert.ToDecimal(balance);
                        }

                    }
                }

                // Disconnect runs only in the connected branch, after either mode has finished.
                Disconnect(oWS);

            }

            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Ended");
            return cCV;
        }

        /// <summary>
        /// For every Sage sales record whose ACCOUNT_REF matches a local AccountNo, each flag picks
        /// the direction of sync. A true flag copies that value from Sage to the local account and
        /// logs any change; a false flag writes the local value into Sage. Status has no write-back
        /// branch. The balance is always copied from Sage when it is not blank. Each account is
        /// stamped with SalesLedgerLastSync and saved on its own.
        /// </summary>
        public static void SyncAllAccountValues(bool creditLimitExternal, bool statusExternal, bool onStopExternal, FinanceSetting fSetting, ZalroniaDataContext dc)
        {

            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Started");
            LogHelper.LogEventTo4Net(string.Format("CreditLimit ext: {0}, Status ext: {1}, OnStop ext: {2}", creditLimitExternal, statusExternal, onStopExternal));

            SetConnectionDetails(fSetting, dc);

            CreditControlHelper.CreditControlValues cCV = new CreditControlHelper.CreditControlValues();

            SDOEngine oSDO = new SDOEngine();
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
            try
            {
                if (Connect(oSDO, oWS))
                {
                    SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");

                    for (int i = 1; i <= oSalesrecord.Count; i++)
                    {
                        oSalesrecord.Move(i);

                        string accRef = oSalesrecord.Fields["ACCOUNT_REF"].Value.ToString();
                        if (!string.IsNullOrEmpty(accRef))
                        {
                            // Sage records with no matching local account are skipped without
                            // logging.
                            Account account = AccountHelper.GetAccountFromAccountNo(accRef, dc); ;
                            if (account != null)
                            {
                                if (account.CreditControl == null)
                                {
                                    // A missing CreditControl row is created on first sync and
                                    // stamped with the time and the configured username.
                                    account.CreditControl = new Zalronia.DataBase.CreditControl() { Created = DateTime.Now, CreatedBy = String.Format("SageVersion250 by {0}", fSetting.Username) };
                                }

                                if (creditLimitExternal)
                                {
                                    string creditlimit = oSalesrecord.Fields["CREDIT_LIMIT"].Value.ToString();
                                    if (!string.IsNullOrEmpty(creditlimit))
                                    {
                                        // The old and new values are logged only when they differ.
                                        // The new value is assigned in either case.
                                        if (account.CreditControl.CreditLimit != Convert.ToDecimal(creditlimit))
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "Credit Limit", account.CreditControl.CreditLimit.ToString(), creditlimit, "Sage 50 Import", dc);
                                        }
                                        account.CreditControl.CreditLimit = Convert.ToDecimal(creditlimit);
                                    }
                                }
                                else
                                {
                                    // The local credit limit is pushed to Sage with its own Edit
                                    // and Update. The on-hold branch below may then edit and
                                    // update the same record a second time in the same pass.
                                    if (oSalesrecord.Edit())
                                    {
                                        oSalesrecord.Fields["CREDIT_LIMIT"].Value = account.CreditControl.CreditLimit;
                                        oSalesrecord.Update();
                                    }
                                }

                                if (statusExternal)
                                {

                                    string account_statusId = oSalesrecord.Fields["ACCOUNT_STATUS"].Value.ToString();
                                    if (!string.IsNullOrEmpty(account_statusId))
                                    {
                                        string status = (from a in dc.SageAccountStatus
                                                         where a.SageId == Convert.ToInt32(account_statusId)
                                                         select a.SageStatus).FirstOrDefault();
                                        // An id with no row in SageAccountStatus gives a null
                                        // status, which then replaces the local status.
                                        if (account.CreditControl.Status != status)
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "Status", account.CreditControl.Status, status, "Sage 50 Import", dc);
                                        }
                                        account.CreditControl.Status = status;
                                    }
                                }


                                if (onStopExternal)
                                {
                                    string onStopp = oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                                    if (!string.IsNullOrEmpty(onStopp))
                                    {
                                        if (account.OnStop != Convert.ToBoolean(Convert.ToInt16(onStopp)))
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "On Stop", account.OnStop ? "Yes" : "No", !account.OnStop ? "Yes" : "No", "Sage 50 Import", dc);
                                        }

                                        // The Sage value is converted through Int16 to bool, as in
                                        // SyncAccountValues. For example, "1" sets OnStop to true.
                                        account.OnStop = Convert.ToBoolean(Convert.ToInt16(onStopp));
                                    }
                                }
                                else
                                {
                                    if (oSalesrecord.Edit())
                                    {
                                        // The local on-stop value is pushed together with a
                                        // matching status code, using the same rule as
                                        // SyncAccountValues: the looked-up "Exceeded Credit Limit"
                                        // id or 5 when on stop, and 0 otherwise.
                                        oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value = account.OnStop;
                                        if (account.OnStop)
                                        {
                                            int? accStatusId = (from a in dc.SageAccountStatus
                                                                where a.SageStatus == "Exceeded Credit Limit"
                                                                select a.SageId).FirstOrDefault();
                                            if (accStatusId != null)
                                            {
                                                oSalesrecord.Fields["ACCOUNT_STATUS"].Value = accStatusId;
                                            }
                                            else
                                            {
                                                oSalesrecord.Fields["ACCOUNT_STATUS"].Value = 5;
                                            }
                                        }
                                        else
                                        {
                                            oSalesrecord.Fields["ACCOUNT_STATUS"].Value = 0;
                                        }
                                        oSalesrecord.Update();
                                    }
                                }

                                string balance = oSalesrecord.Fields["BALANCE"].Value.ToString();
                                if (!string.IsNullOrEmpty(balance))
                                {
                                    account.CreditControl.SalesLedgerBalance = Convert.ToDecimal(balance);
                                }

                                account.CreditControl.SalesLedgerLastSync = DateTime.Now;
                                // Changes are submitted once per account, so accounts processed
                                // before an exception stay saved.
                                dc.SubmitChanges();

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining records. Disconnect after the catch still runs.
                LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Error " + ex.Message);
            }


            Disconnect(oWS);
            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Ended");
        }

        /// <summary>
        /// Posts a single-item invoice, credit or journal transaction against a sales or purchase
        /// account. It returns true only when TransactionPost.Update succeeds. It returns false
        /// when Connect fails, the account is not found, Update fails or an exception occurs.
        /// </summary>
        public static bool PostInvoiceItem(bool isPurchase, string accRef, string invoiceNo, string postHeaderRef, DateTime date, string type, double nett, string vat, int vatCode, string nominalCode, string deptNo, FinanceSetting fSetting, ZalroniaDataContext dc)
        {

            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));

            SetConnectionDetails(fSetting, dc);

            SDOEngine oSDO = new SDOEngine();
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
            bool success = false;
            try
            {
                if (Connect(oSDO, oWS))
                {
                    // The record is typed dynamic so that the same Fields and Find calls work on
                    // either PurchaseRecord or SalesRecord.
                    dynamic oPRecord = null;
                    if (isPurchase)
                    {
                        oPRecord = (PurchaseRecord)oWS.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        oPRecord = (SalesRecord)oWS.CreateObject("SalesRecord");
                    }

                    // Any type string not listed in the switch keeps this default. For example,
                    // "XX" is posted as sdoSI, while "PC" selects sdoPC.
                    TransType ttype = TransType.sdoSI;
                    switch (type)
                    {
                        case "SI":
                            ttype = TransType.sdoSI;
                            break;
                        case "SC":
                            ttype = TransType.sdoSC;
                            break;
                        case "PI":
                            ttype = TransType.sdoPI;
                            break;
                        case "PC":
                            ttype = TransType.sdoPC;
                            break;
                        case "JC":
                            ttype = TransType.sdoJC;
                            break;
                        case "JD":
                            ttype = TransType.sdoJD;
                            break;
                    }

                    TransactionPost oTP = (TransactionPost)oWS.CreateObject("TransactionPost");

                    oPRecord.Fields["ACCOUNT_REF"].Value = accRef;

                    // The header is built only when the account is found. Otherwise success stays
                    // false and only a log line is written.
                    if (oPRecord.Find(false))
                    {
                        // ACCOUNT_REF is read back from the found record and not taken from
                        // accRef, so the header carries the value as Sage stores it.
                        Write(oTP.Header, "ACCOUNT_REF", (string)Read(oPRecord, "ACCOUNT_REF"));
                        Write(oTP.Header, "DATE", date);
                        Write(oTP.Header, "POSTED_DATE", DateTime.Today);
                        // The TransType value is cast to byte before it is written to the TYPE
                        // field.
                        Write(oTP.Header, "TYPE", (byte)ttype);
                        Write(oTP.Header, "DETAILS", postHeaderRef);
                        Write(oTP.Header, "INV_REF", invoiceNo);

                        // One SplitData item is added to the transaction. Its TYPE and DATE are
                        // read back from the header so that the item and header match.
                        SplitData oITrans = (SplitData)Add(oTP.Items);

                        Write(oITrans, "TYPE", Read(oTP.Header, "TYPE"));
                        Write(oITrans, "DATE", (DateTime)Read(oTP.Header, "DATE"));
                        Write(oITrans, "NOMINAL_CODE", nominalCode);
                        // DEPT_NUMBER is written only when the "ccincludedeptnosage" setting casts
                        // to true. false is passed to CastAsBool as the fallback.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
                        {
                            Write(oITrans, "DEPT_NUMBER", deptNo);
                        }
                        // Invoice and credit types write TAX_AMOUNT only when vat is non-empty;
                        // for example, vat "" leaves it unset. The journal types JC and JD never
                        // write TAX_AMOUNT.
                        switch (ttype)
                        {
                            case TransType.sdoSI:
                            case TransType.sdoPI:
                            case TransType.sdoSC:
                            case TransType.sdoPC:
                                Write(oITrans, "TAX_CODE", (short)vatCode);
                                Write(oITrans, "NET_AMOUNT", Convert.ToDouble(nett));
                                if (!string.IsNullOrEmpty(vat))
                                {
                                    Write(oITrans, "TAX_AMOUNT", Convert.ToDouble(vat));
                                }
                                break;
                            case TransType.sdoJC:
                            case TransType.sdoJD:
                                Write(oITrans, "TAX_CODE", (short)vatCode);
                                Write(oITrans, "NET_AMOUNT", Convert.ToDouble(nett));
                                break;
                        }

                        success = oTP.Update();
                        if (!success)
                        {
                            // A failed Update is logged with the engine's LastError code and text
                            // joined as "code-text".
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}", string.Format("{0}-{1}", oSDO.LastError.Code, oSDO.LastError.Text), invoiceNo, nominalCode, accRef, ttype));
                        }
                        else
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1},  Acc: {2},  Type: {3}", invoiceNo, nominalCode, accRef, ttype));
                        }
                    }
                    else
                    {
                        LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() cannot find account: {0}", accRef));
                    }


                    Disconnect(oWS);
                }

            }
            catch (Exception ex)
            {
                // The exception log also reads oSDO.LastError, to record the engine's own error
                // next to the .NET message.
                LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}", string.Format("{0}-{1}", oSDO.LastError.Code, oSDO.LastError.Text), accRef, invoiceNo, ex.Message, type));
            }

            return success;
        }

        /// <summary>
        /// Returns the string form of the field named by key on the account's Sage sales record. It
        /// returns "" when the account id is unknown, when Connect fails or when no record with
        /// that ACCOUNT_REF exists.
        /// </summary>
        public static string GetSalesRecordItem(int accountId, string key, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            SetConnectionDetails(fSetting, dc);

            string salesRecord = "";
            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (account != null)
            {
                SDOEngine oSDO = new SDOEngine();
                WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
                if (Connect(oSDO, oWS))
                {
                    SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");
                    oSalesrecord.Fields["ACCOUNT_REF"].Value = account.AccountNo;

                    if (oSalesrecord.Find(false))
                    {
                        salesRecord = oSalesrecord.Fields[key].Value.ToString();
                    }
                    Disconnect(oWS);
                }
            }
            return salesRecord;
        }


        /// <summary>
        /// Rebuilds the SageAccountStatus lookup table from Sage's account status list. Each
        /// non-blank status is stored with SageId set to its 1-based position minus one; for
        /// example, the third entry gets SageId 2. Blank entries are skipped but still use up a
        /// position, so the remaining ids stay aligned with the Sage positions. Errors are logged
        /// and swallowed.
        /// </summary>
        public static void GetAccountStatusus(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Starting Sage 50 GetAccountStatusus() Started");

            SetConnectionDetails(fSetting, dc);

            try
            {
                SDOEngine oSDO = new SDOEngine();
                WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
                if (Connect(oSDO, oWS))
                {
                    LogHelper.LogEventTo4Net("GetAccountStatusus() Starting sync of data");
                    try
                    {
                        AccountStatusData oAccountData = (AccountStatusData)oWS.CreateObject("AccountStatusData");
                        // The status data is opened read-only; nothing is written back to Sage
                        // here.
                        oAccountData.Open(OpenMode.sdoRead);

                        IQueryable<SageAccountStatus> data = from r in dc.SageAccountStatus select r;

                        // The delete is committed before any Sage entry is read, and the inserts
                        // are committed only after the loop. If reading throws, the table is left
                        // empty, and GetAccounts will call this method again on its next run.
                        dc.SageAccountStatus.DeleteAllOnSubmit(data);
                        dc.SubmitChanges();


                        for (Int32 i = 1; i <= oAccountData.Count(); i++)
                        {
                            oAccountData.Read(i);

                            string status = oAccountData.Fields["STATUS"].Value.ToString();
                            if(!string.IsNullOrEmpty(status))
                            {

                                // The status text is read again from the same record when the row
                                // is built.
                                dc.SageAccountStatus.InsertOnSubmit(new SageAccountStatus()
                                {
                                    SageId = i - 1,
                                    SageStatus = oAccountData.Fields["STATUS"].Value.ToString()
                                });
                            }
                        }

                        dc.SubmitChanges();
                        Disconnect(oWS);
                    }
                    catch(Exception e2)
                    {
                        LogHelper.LogErrorTo4Net("Sage 50 GetAccountStatusus " + e2.Message);
                    }
                }
            }
            catch (Exception e1)
            {
                LogHelper.LogErrorTo4Net("Sage 50 GetAccountStatusus " + e1.Message);
            }
            LogHelper.LogEventTo4Net("Starting Sage 50 GetAccountStatusus() Ended");




        }
        /// <summary>
        /// Posts each payment as its own Sage transaction and opens and closes a separate
        /// connection for every payment. The header and item TYPE is 4 or 3, chosen by
        /// fSetting.SagePostSaType. Tax code 9 and a zero tax amount are fixed. When Update
        /// succeeds, the payment is marked as posted locally. When the account is not found,
        /// nothing is posted or logged, and the payment stays unconfirmed.
        /// </summary>
        public static void SyncPayments(List<PaymentHelper.PaymentDetailPosting> payments, string userId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("SyncPayments Started");
            SetConnectionDetails(fSetting, dc);

            foreach (PaymentHelper.PaymentDetailPosting payment in payments)
            {

                // A new engine and workspace are created for each payment, so one failed connect
                // skips only that payment.
                SDOEngine oSDO = new SDOEngine();
                WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
                if (Connect(oSDO, oWS))
                {
                    TransactionPost oTP = (TransactionPost)oWS.CreateObject("TransactionPost");
                    SplitData oITrans;

                    SalesRecord oPRecord = (SalesRecord)oWS.CreateObject("SalesRecord");
                    oPRecord.Fields["ACCOUNT_REF"].Value = payment.AccountCode;

                    if (oPRecord.Find(false))
                    {
                        Write(oTP.Header, "ACCOUNT_REF", (string)Read(oPRecord, "ACCOUNT_REF"));
                        Write(oTP.Header, "DATE", payment.PaymentDate);
                        Write(oTP.Header, "POSTED_DATE", DateTime.Today);
                        if (fSetting.SagePostSaType)
                        {
                            Write(oTP.Header, "TYPE", Convert.ToByte(4));
                        }
                        else
                        {
                            Write(oTP.Header, "TYPE", Convert.ToByte(3));
                        }
                        Write(oTP.Header, "DETAILS", payment.Description);
                        // INV_REF is "W5 " followed by the payment id; for example, id 42 gives
                        // "W5 42".
                        Write(oTP.Header, "INV_REF", "W5 " + payment.Id.ToString());
                        // BANK_CODE comes from the finance settings and is the same for every
                        // payment in the list.
                        Write(oTP.Header, "BANK_CODE", fSetting.BankCode);

                        oITrans = (SplitData)Add(oTP.Items);

                        if (fSetting.SagePostSaType)
                        {
                            Write(oITrans, "TYPE", Convert.ToByte(4));
                        }
                        else
                        {
                            Write(oITrans, "TYPE", Convert.ToByte(3));
                        }

                        Write(oITrans, "TAX_CODE", Convert.ToInt16(9));
                        Write(oITrans, "NET_AMOUNT", payment.Value);
                        Write(oITrans, "TAX_AMOUNT", Convert.ToDouble(0));

                        // The item's DATE and DETAILS are read back from the header so the split
                        // matches the header exactly.
                        Write(oITrans, "DATE", (DateTime)Read(oTP.Header, "DATE"));
                        Write(oITrans, "DETAILS", (string)Read(oTP.Header, "DETAILS"));

                        if (oTP.Update())
                        {
                            // Only a successful Update marks the payment as posted. A failed
                            // Update is only logged, so the payment can be offered again later.
                            PaymentHelper.ConfirmPaymentIsPosted(payment.Id, userId, dc);
                            LogHelper.Log(LogAction.Update, "Posted Payment Complete" + payment.Id.ToString(), payment.AccountId, null, payment.Id.ToString(), LogType.Finance, dc);
                        }
                        else
                        {
                            LogHelper.Log(LogAction.Update, "Posted Payment Failed" + payment.Id.ToString(), payment.AccountId, null, payment.Id.ToString(), LogType.Finance, dc);
                        }
                    }
                    Disconnect(oWS);
                }
            }
            LogHelper.LogEventTo4Net("SyncPayments Finished");

        }

        /// <summary>
        /// Returns the codes that have no Sage sales record. For example, input ["A1","B2"] with
        /// only B2 missing yields "B2". As an iterator it does nothing, not even connect, until the
        /// caller enumerates it, and the connection stays open while the caller is enumerating. On
        /// a failed connect it yields "ERROR:" and "Failed to connect" in place of codes, so
        /// callers must check for these items.
        /// </summary>
        public static IEnumerable<string> CheckAccountsExist(string[] accountCodes, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            SetConnectionDetails(fSetting, dc);

            SDOEngine oSDO = new SDOEngine();
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
            if (Connect(oSDO, oWS))
            {

                foreach (string code in accountCodes)
                {
                    // A new SalesRecord is created for each code, so each Find starts from a fresh
                    // search key.
                    SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");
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



            // This runs only when the caller enumerates to the end, after the last code or the two
            // error items have been yielded.
            Disconnect(oWS);

        }

        /// <summary>
        /// Copies the path, credentials and SDO registration serial and key into Sage50Core's
        /// static fields, which Connect reads. Exceptions are swallowed. For example, a null
        /// fSetting throws on the first assignment, so all previous values stay in place.
        /// </summary>
        public static void SetConnectionDetails(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            try
            {
                Sage50Core.LocalPath = fSetting.LocalPath;
                Sage50Core.Username = fSetting.Username;
                Sage50Core.Password = fSetting.Password;
                Sage50Core.SDORegisterSerial = fSetting.SDORegisterSerial;
                Sage50Core.SDORegisterKey = fSetting.SDORegisterKey;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only when the workspace connect call returns without throwing. An empty or
        /// null LocalPath skips the attempt and returns false. Any exception is logged along with
        /// the engine's LastError, and false is returned.
        /// </summary>
        public static bool Connect(SDOEngine oSDO, WorkSpace oWS)
        {
            // This initial value is kept only if reading LocalPath throws; otherwise LocalPath
            // replaces it, even when LocalPath is empty.
            string szDataPath = "PASSSELECT";
            try
            {
                szDataPath = Sage50Core.LocalPath;
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net("szDataPath SelectCompany " + ex.Message);
            }

            if (!string.IsNullOrEmpty(szDataPath))
            {
                try
                {
                    LogHelper.LogEventTo4Net("Connecting to Sage 50 " + szDataPath);
                    // The engine is registered only when it is not already registered and both the
                    // key and the serial are non-empty. Otherwise the connect is attempted on the
                    // engine as it is.
                    if (!oSDO.IsRegistered && !string.IsNullOrEmpty(Sage50Core.SDORegisterKey) && !string.IsNullOrEmpty(Sage50Core.SDORegisterSerial))
                    {
                        oSDO.Register(Sage50Core.SDORegisterSerial, Sage50Core.SDORegisterKey, "Zalronia 5", "WELROBEX", 17);
                    }
                    ((IWorkSpace)oWS).Connect(szDataPath, Sage50Core.Username, Sage50Core.Password, "Zalronia Demo Company");
                    LogHelper.LogEventTo4Net("Connected to Sage 50 ");
                    return true;
                }
                catch (Exception ex)
                {
                    LogHelper.LogEventTo4Net("Sage 50 Connect " + ex.Message + ", Last Error: " + oSDO.LastError?.ToString());
                }
            }
            else
            {
                LogHelper.LogEventTo4Net("Sage 50 LocalPath is empty, no connect attempted");
            }
            return false;
        }

        /// <summary>
        /// Errors from the workspace disconnect are logged and swallowed, so callers can call this
        /// on a workspace that never connected, as GetAccounts does in its finally block.
        /// </summary>
        public static void Disconnect(WorkSpace oWS)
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
        /// Gets the Fields property by reflection, so one helper can set fields on transaction
        /// headers, split items and records that share no common type here. An unknown field name
        /// or a value of the wrong type fails inside the indexer or the Value setter.
        /// </summary>
        public static void Write(object oObject, string fname, object value)
        {
            Fields fields = (Fields)oObject.GetType().InvokeMember("Fields", BindingFlags.GetProperty, null, oObject, null);
            fields[fname].Value = value;
        }

        /// <summary>
        /// Uses the same reflection lookup as Write and returns the raw field value. Callers cast
        /// it, for example to string or DateTime, and a mismatched cast throws at the caller.
        /// </summary>
        public static object Read(object oObject, string fname)
        {
            Fields fields = (Fields)oObject.GetType().InvokeMember("Fields", BindingFlags.GetProperty, null, oObject, null);
            return fields[fname].Value;
        }

    }
}
