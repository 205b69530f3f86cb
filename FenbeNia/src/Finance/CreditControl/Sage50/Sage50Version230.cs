/*
 * Moves customer accounts, credit control values, invoice lines and payments between the local
 * database context and a Sage 50 company through the Sage Data Objects engine. Each account,
 * posting and status operation follows the same steps. It first calls SetConnectionDetails to copy
 * the FinanceSetting credentials into static properties of Sage50Core. It then creates a new
 * SDOEngine and WorkSpace, opens the workspace with Connect, which reads those static properties,
 * works on Sage record objects located by ACCOUNT_REF, and closes with Disconnect. Import paths
 * read Sage fields as strings and copy them into local entities, while export paths use Find
 * followed by AddNew or Edit and then Update. Write and Read give late-bound access to the Fields
 * collection of any Sage object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Reflection;
using System.Data;
using System.Data.Linq;
using SageDataObject230;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using FenbeNia.Finance.Payment;
using log4net;
using Zalronia.DataBase;
using Zalronia.Core;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    public class Sage50Version230 : Sage50Core
    {
        /// <summary>
        /// Copies one local account into Sage 50 as a new sales record. It returns "Created
        /// Successfully", "The account could not be created", "Already Exisits" or an error
        /// message. It returns an empty string when the account id is unknown, when Connect fails,
        /// or when AddNew returns false.
        /// </summary>
        public static string CreateAccount(int accountId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // The static connection details must be set before Connect, because Connect reads them
            // from Sage50Core rather than from fSetting.
            SetConnectionDetails(fSetting, dc);

            string retStr = "";

            // A null account skips all Sage work, so no workspace is opened or disconnected.
            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);

            if (account != null)
            {
                SDOEngine oSDO = new SDOEngine();
                // Each call builds its own engine and workspace, and the workspace name string is
                // passed again to oWS.Connect.
                WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

                try
                {
                    if (Connect(oSDO, oWS))
                    {
                        SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");
                        oSalesrecord.Fields["ACCOUNT_REF"].Value = account.AccountNo;

                        // Find searches on the ACCOUNT_REF value just set on the record, so an
                        // existing Sage account with the same number is never overwritten.
                        if (!oSalesrecord.Find())
                        {
                            if (oSalesrecord.AddNew())
                            {
                                // ACCOUNT_REF is set again after AddNew because the new blank
                                // record does not keep the value used for the search.
                                oSalesrecord.Fields["ACCOUNT_REF"].Value = account.AccountNo;
                                oSalesrecord.Fields["NAME"].Value = account.Name;
                                var address = AccountAddressHelper.GetFirstAddressForAccount(account.Id, dc);

                                // Address fields and the fixed "GB" country code are written only
                                // when the account has a first address; otherwise Sage keeps its
                                // defaults for them.
                                if (address != null)
                                {
                                    oSalesrecord.Fields["ADDRESS_1"].Value = address.Line1;
                                    oSalesrecord.Fields["ADDRESS_2"].Value = address.Line2;
                                    oSalesrecord.Fields["ADDRESS_3"].Value = address.Line3;
                                    oSalesrecord.Fields["ADDRESS_4"].Value = address.Town;
                                    oSalesrecord.Fields["ADDRESS_5"].Value = address.Postcode;
                                    oSalesrecord.Fields["COUNTRY_CODE"].Value = "GB";
                                }

                                // Only the first contact whose Deleted flag is false is copied;
                                // with no such contact the contact, phone, email and fax fields
                                // are left unset.
                                var contact = account.Contacts.Where(a => a.Deleted == false).FirstOrDefault();

                                if (contact != null)
                                {
                                    // The contact name is first name and surname joined by one
                                    // space, for example "Ann" and "Lee" give "Ann Lee".
                                    oSalesrecord.Fields["CONTACT_NAME"].Value = contact.FirstName + " " + contact.Surname;
                                    oSalesrecord.Fields["TELEPHONE"].Value = contact.OfficeTel;
                                    oSalesrecord.Fields["TELEPHONE_2"].Value = contact.MobileTel;
                                    oSalesrecord.Fields["E_MAIL"].Value = contact.Email;
                                    oSalesrecord.Fields["FAX"].Value = contact.Fax;
                                }

                                // Nothing is stored in Sage until Update succeeds, so a false
                                // result means the new record was discarded.
                                if (oSalesrecord.Update())
                                {
                                    retStr = "Created Successfully";
                                }
                                else
                                {
                                    retStr = "The account could not be created";
                                }
                            }
                        }
                        else
                        {
                            retStr = "Already Exisits";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged against the account, and the workspace is disconnected
                    // here because the early return skips the Disconnect below.
                    LoggedDataHelper.Log(LogAction.Error, "Sage 50 AddNew() failed on acc:" +  account.AccountNo + ", message:" + ex.Message, account.Id, null, account.Id.ToString(), LogType.Common, dc);
                    Disconnect(oWS);
                    return "Sage 50 AddNew() failed on acc:" + account.AccountNo + ", message:" + ex.Message;
                }

                Disconnect(oWS);
            }
           
            return retStr;
        }
        /// <summary>
        /// Imports every Sage 50 sales record into local accounts through
        /// Sage50.CreateSage50AcccountBase. It raises the "accountingsyncinprogress" setting while
        /// it runs and always resets it to "0" when it finishes.
        /// </summary>
        public static void GetAccounts(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Started");
            SetConnectionDetails(fSetting, dc);

            // Fills the status lookup table first when it is empty, so that status ids read from
            // Sage can be mapped to names.
            if (!dc.SageAccountStatus.Select(a => a).Any())
            {
                GetAccountStatusus(fSetting, dc);
            }

            LogHelper.LogEventTo4Net("1");

            // The default new-account settings are loaded once before the loop and supply the name
            // exclusion text for every record.
            SettingsHelper.DefaultNewAccountSettings newAccSettings = SettingsHelper.LoadDefaultNewAccountSettings(dc);
            
            SDOEngine oSDO = new SDOEngine();
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

            LogHelper.LogEventTo4Net("4");

            try
            {
                if (Connect(oSDO, oWS))
                {
                    // The in-progress flag is set only after a successful connection, but the
                    // finally block resets it whether or not the connection succeeded.
                    SettingsHelper.SaveSetting("accountingsyncinprogress", "1", dc);
                    LogHelper.LogEventTo4Net("5");

                    SalesRecord records = (SalesRecord)oWS.CreateObject("SalesRecord");

                    // Sage record positions are 1-based, so Move(i) runs from 1 up to and
                    // including Count.
                    for (int i = 1; i <= records.Count; i++)
                    {
                        records.Move(i);

                        // Records with an empty account reference are skipped, and all their other
                        // fields are left unread.
                        string accountReference = records.Fields["ACCOUNT_REF"].Value.ToString();
                        LogHelper.LogEventTo4Net(i.ToString() + " - " + accountReference);

                        if (!string.IsNullOrEmpty(accountReference))
                        {
                            string name = records.Fields["NAME"].Value.ToString();
                            string address1 = records.Fields["ADDRESS_1"].Value.ToString();
                            string address2 = records.Fields["ADDRESS_2"].Value.ToString();
                            string address3 = records.Fields["ADDRESS_3"].Value.ToString();
                            string address4 = records.Fields["ADDRESS_4"].Value.ToString();
                            string address5 = records.Fields["ADDRESS_5"].Value.ToString();
                            string country_code = records.Fields["COUNTRY_CODE"].Value.ToString();
                            string contact_name = records.Fields["CONTACT_NAME"].Value.ToString();
                            string telephone = records.Fields["TELEPHONE"].Value.ToString();
                            string telephone_2 = records.Fields["TELEPHONE_2"].Value.ToString();
                            string email = records.Fields["E_MAIL"].Value.ToString();
                            string fax = records.Fields["FAX"].Value.ToString();
                            string credit_limit = records.Fields["CREDIT_LIMIT"].Value.ToString();
                            string account_status = records.Fields["ACCOUNT_STATUS"].Value.ToString();
                            string account_onhold = records.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                            string balance = records.Fields["BALANCE"].Value.ToString();
                            string inactive_flag = records.Fields["INACTIVE_FLAG"].Value.ToString();
                            string send_inv_electro = records.Fields["SEND_INVOICES_ELECTRONICALLY"].Value.ToString();

                            // An empty exclusion setting keeps every record. Otherwise a record is
                            // skipped when its lowercased name contains the setting text; for
                            // example, with "test", the name "TEST Ltd" becomes "test ltd" and is
                            // skipped.
                            if (string.IsNullOrEmpty(newAccSettings.AccountExcludeAccountWhereNameContains) || !name.ToLower().Contains(newAccSettings.AccountExcludeAccountWhereNameContains))
                            {
                                // Every field is passed as the raw string Sage returned, and the
                                // "Sage50" literal is passed as the source label.
                                Sage50.CreateSage50AcccountBase(newAccSettings, accountReference, name, address5, contact_name, email, telephone, telephone_2,
                                    address1, address2, address3, address4, send_inv_electro, balance, account_status, credit_limit, account_onhold, inactive_flag, "Sage50", fSetting, dc);
                            }
                        }                                                                    
                    }                   
                }
            }
            catch (Exception ex)
            {
                // The failure is only logged; the finally block still disconnects and clears the
                // sync flag.
                LogHelper.LogEventTo4Net("Sage 50 GetAccounts() failed message: " + ex.Message + ex.StackTrace + ex.Source);
            }
            finally
            {
                Disconnect(oWS);
                SettingsHelper.SaveSetting("accountingsyncinprogress", "0", dc);
                LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Ended");
            }
        }
        /// <summary>
        /// Works on one Sage account in one of two modes. When saveData is true it writes the given
        /// credit limit and on-stop values into Sage. Otherwise it reads the credit limit, status
        /// name, on-hold flag and balance back into a CreditControlValues object. When the
        /// connection or Find fails, the object comes back as newly constructed.
        /// </summary>
        public static CreditControlHelper.CreditControlValues SyncAccountValues(string accRef, bool saveData, object creditLimit, object onStop, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Started");
            SetConnectionDetails(fSetting, dc);

            CreditControlHelper.CreditControlValues values = new CreditControlHelper.CreditControlValues();
            SDOEngine oSDO = new SDOEngine();
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

            // Disconnect is inside this block, so it runs only when the connection opened.
            if (Connect(oSDO, oWS))
            {
                SalesRecord records = (SalesRecord)oWS.CreateObject("SalesRecord");
                records.Fields["ACCOUNT_REF"].Value = accRef;

                if (records.Find())
                {
                    if (saveData)
                    {
                        if (records.Edit())
                        {
                            // Each value is written only when the app configuration does not mark
                            // Sage as the external owner of that value.
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal)
                            {
                                records.Fields["CREDIT_LIMIT"].Value = creditLimit;
                            }

                            if (!AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                records.Fields["ACCOUNT_ON_HOLD"].Value = onStop;

                                // On stop sets ACCOUNT_STATUS to the SageId stored for "Exceeded
                                // Credit Limit" when the lookup is not null, and to 5 otherwise;
                                // off stop always writes 0.
                                if (Convert.ToBoolean(onStop))
                                {
                                    var accountStatusId = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit").Select(a => a.SageId).FirstOrDefault();

                                    if (accountStatusId != null)
                                    {
                                        records.Fields["ACCOUNT_STATUS"].Value = accountStatusId;
                                    }
                                    else
                                    {
                                        records.Fields["ACCOUNT_STATUS"].Value = 5;
                                    }

                                }
                                else
                                {
                                    records.Fields["ACCOUNT_STATUS"].Value = 0;
                                }
                            }

                            // Update runs only when at least one of the two values could have been
                            // written, so a record where both are external is left in edit mode
                            // without being saved.
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal || !AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                records.Update();
                            }
                        }
                    }
                    else
                    {
                        // Each field is converted only when its string form is non-empty, so empty
                        // Sage fields leave the matching property at its default.
                        string fieldValue = records.Fields["CREDIT_LIMIT"].Value.ToString();
                        if (!string.IsNullOrEmpty(fieldValue))
                        {
                            values.CreditLimit = Convert.ToDecimal(fieldValue);
                        }

                        // The numeric status is turned into a name through the SageAccountStatus
                        // table; an id with no row gives a null Status.
                        fieldValue = records.Fields["ACCOUNT_STATUS"].Value.ToString();
                        if (!string.IsNullOrEmpty(fieldValue))
                        {
                            int account_statusId = Convert.ToInt32(fieldValue);
                            var status = dc.SageAccountStatus.Where(a => a.SageId == account_statusId).Select(a => a.SageStatus).FirstOrDefault();

                            values.Status = status;
                        }

                        fieldValue = records.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                        if (!string.IsNullOrEmpty(fieldValue))
                        {
                            // The on-hold text is parsed as a 16-bit integer before conversion, so
                            // "0" gives false and "1" or any other non-zero number gives true.
                            values.OnStop = Convert.ToBoolean(Convert.ToInt16(fieldValue));
                        }

                        fieldValue = records.Fields["BALANCE"].Value.ToString();
                        if (!string.IsNullOrEmpty(fieldValue))
                        {
                            values.SalesLedgerBalanace = Convert.ToDecimal(fieldValue);
                        }                         
                    }
                }

                Disconnect(oWS);
            }

            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Ended");
            return values;
        }
        /// <summary>
        /// Walks every Sage sales record that matches a local account number and reconciles credit
        /// limit, status and on-stop. For each value whose flag is true, Sage is the source and the
        /// local value is overwritten, with a change log entry when it differs. For credit limit
        /// and on-stop when their flag is false, the local value is pushed into Sage instead. The
        /// balance is always imported.
        /// </summary>
        public static void SyncAllAccountValues(bool creditLimitExternal, bool statusExternal, bool onStopExternal, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Started");
            LogHelper.LogEventTo4Net(string.Format("CreditLimit ext: {0}, Status ext: {1}, OnStop ext: {2}",
                creditLimitExternal, statusExternal, onStopExternal));

            SetConnectionDetails(fSetting, dc);
                      
            SDOEngine oSDO = new SDOEngine();
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

            try
            {
                if (Connect(oSDO, oWS))
                {
                    SalesRecord records = (SalesRecord)oWS.CreateObject("SalesRecord");
                    
                    for (int i = 1; i <= records.Count; i++)
                    {
                        records.Move(i);
                        string accRef = records.Fields["ACCOUNT_REF"].Value.ToString();

                        if (!string.IsNullOrEmpty(accRef))
                        {
                            // Sage records without a matching local account are skipped, so no
                            // local accounts are created here.
                            var account = AccountHelper.GetAccountFromAccountNo(accRef, dc);

                            if (account != null)
                            {
                                // A missing CreditControl row is created in memory and saved by
                                // the SubmitChanges call at the end of this account.
                                if (account.CreditControl == null)
                                {
                                    account.CreditControl = new Zalronia.DataBase.CreditControl()
                                    {
                                        Created = DateTime.Now,
                                        CreatedBy = string.Format("SageVersion230 by {0}", fSetting.Username)
                                    };
                                }

                                if (creditLimitExternal)
                                {
                                    string fieldValue = records.Fields["CREDIT_LIMIT"].Value.ToString();

                                    if (!string.IsNullOrEmpty(fieldValue))
                                    {
                                        // The log entry records the old and new credit limit only
                                        // when they differ, but the assignment below runs in both
                                        // cases.
                                        if (account.CreditControl.CreditLimit != Convert.ToDecimal(fieldValue))
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "Credit Limit", account.CreditControl.CreditLimit.ToString(), fieldValue, "Sage 50 Import", dc);
                                        }

                                        account.CreditControl.CreditLimit = Convert.ToDecimal(fieldValue);
                                    }
                                }
                                else
                                {
                                    // Each push is its own Edit and Update pair, so a record can
                                    // be updated twice in one pass: once for the credit limit and
                                    // once for on-hold and status.
                                    if (records.Edit())
                                    {
                                        records.Fields["CREDIT_LIMIT"].Value = account.CreditControl.CreditLimit;
                                        records.Update();
                                    }
                                }

                                // Status is only ever imported; when statusExternal is false
                                // nothing is written to Sage for it here, apart from the status
                                // set alongside on-hold below.
                                if (statusExternal)
                                {
                                    string fieldValue = records.Fields["ACCOUNT_STATUS"].Value.ToString();
                                    if (!string.IsNullOrEmpty(fieldValue))
                                    {
                                        int account_statusId = Convert.ToInt32(fieldValue);
                                        var status = dc.SageAccountStatus.Where(a => a.SageId == account_statusId).Select(a => a.SageStatus).FirstOrDefault();

                                        if (account.CreditControl.Status != status)
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "Status", account.CreditControl.Status, status, "Sage 50 Import", dc);
                                        }

                                        account.CreditControl.Status = status;
                                    }
                                }

                                if (onStopExternal)
                                {
                                    string fieldValue = records.Fields["ACCOUNT_ON_HOLD"].Value.ToString();

                                    if (!string.IsNullOrEmpty(fieldValue))
                                    {                                   
                                        if (account.OnStop != Convert.ToBoolean(Convert.ToInt16(fieldValue)))
                                        {
                                            // The log only fires when the values differ, so the
                                            // new value is written as the inverse of the old one,
                                            // for example "No" becomes "Yes".
                                            LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "On Stop", account.OnStop ? "Yes" : "No", !account.OnStop ? "Yes" : "No", "Sage 50 Import", dc);
                                        }

                                        account.OnStop = Convert.ToBoolean(Convert.ToInt16(fieldValue));
                                    }
                                }
                                else
                                {
                                    if (records.Edit())
                                    {
                                        records.Fields["ACCOUNT_ON_HOLD"].Value = account.OnStop;

                                        // This uses the same status rule as SyncAccountValues: the
                                        // "Exceeded Credit Limit" id or 5 when on stop, and 0 when
                                        // off stop.
                                        if (account.OnStop)
                                        {
                                            var accountStatusId = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit").Select(a => a.SageId).FirstOrDefault();

                                            if (accountStatusId != null)
                                            {
                                                records.Fields["ACCOUNT_STATUS"].Value = accountStatusId;
                                            }
                                            else
                                            {
                                                records.Fields["ACCOUNT_STATUS"].Value = 5;
                                            }                                          
                                        }
                                        else
                                        {
                                            records.Fields["ACCOUNT_STATUS"].Value = 0;
                                        }

                                        records.Update();
                                    }
                                }

                                string balance = records.Fields["BALANCE"].Value.ToString();

                                if (!string.IsNullOrEmpty(balance))
                                {
                                    account.CreditControl.SalesLedgerBalance = Convert.ToDecimal(balance);
                                }

                                // The last-sync time is stamped and changes are submitted once per
                                // account, so accounts processed before an exception are already
                                // saved.
                                account.CreditControl.SalesLedgerLastSync = DateTime.Now;
                                dc.SubmitChanges();
                            }
                        }                        
                    }                    
                }
            }
            catch (Exception e)
            {
                // Any exception ends the whole loop, and the remaining records are not processed.
                LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Error " + e.Message);
            }
            
            Disconnect(oWS);
            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Ended");
        }

        /// <summary>
        /// Posts one invoice, credit or journal line to Sage 50 as a TransactionPost with a single
        /// split for the given account. It returns the result of transPost.Update. It returns false
        /// when the connection fails, when the account is not found, or when an exception occurs.
        /// </summary>
        public static bool PostInvoiceItem(bool isPurchase, string accRef, string invoiceNo, string postHeaderRef, DateTime date, string type, double nett, string vat, int vatCode, string nominalCode, string deptNo, FinanceSetting fSetting, ZalroniaDataContext dc)
        {           
            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));
            SetConnectionDetails(fSetting, dc);

            SDOEngine oSDO = new SDOEngine();
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
            SplitData splitData;
            bool success = false;

            try
            {
                if (Connect(oSDO, oWS))
                {
                    // The dynamic variable lets the same Fields.Item and Find calls work on either
                    // a purchase record or a sales record.
                    dynamic records = null;

                    if (isPurchase)
                    {
                        records = (PurchaseRecord)oWS.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        records = (SalesRecord)oWS.CreateObject("SalesRecord");
                    }

                    // An unrecognised type string leaves the default sales invoice type in place.
                    TransType transType = TransType.sdoSI;

                    switch (type)
                    {
                        case "SI":
                            transType = TransType.sdoSI;
                            break;
                        case "SC":
                            transType = TransType.sdoSC;
                            break;
                        case "PI":
                            transType = TransType.sdoPI;
                            break;
                        case "PC":
                            transType = TransType.sdoPC;
                            break;
                        case "JC":
                            transType = TransType.sdoJC;
                            break;
                        case "JD":
                            transType = TransType.sdoJD;
                            break;
                    }

                    TransactionPost transPost = (TransactionPost)oWS.CreateObject("TransactionPost");

                    // Fields.Item is used here because the record is dynamic; the same lookup on
                    // the typed header goes through Write and Read.
                    records.Fields.Item("ACCOUNT_REF").Value = accRef;
                    
                    if (records.Find(false))
                    {
                        // The header's ACCOUNT_REF is copied from the record found, not from the
                        // accRef argument.
                        Write(transPost.Header, "ACCOUNT_REF", (string)Read(records, "ACCOUNT_REF"));
                        Write(transPost.Header, "DATE", date);
                        Write(transPost.Header, "POSTED_DATE", DateTime.Today);
                        Write(transPost.Header, "TYPE", (byte)transType); 
                        Write(transPost.Header, "DETAILS", postHeaderRef);
                        Write(transPost.Header, "INV_REF", invoiceNo);

                        // Only one split line is added, so the whole nett and VAT amounts go to a
                        // single nominal code.
                        splitData = (SplitData)Add(transPost.Items);

                        // The split's TYPE and DATE are read back from the header so that header
                        // and split always agree.
                        Write(splitData, "TYPE", Read(transPost.Header, "TYPE"));
                        Write(splitData, "DATE", (DateTime)Read(transPost.Header, "DATE"));
                        Write(splitData, "NOMINAL_CODE", nominalCode);

                        // The department number is written only when the "ccincludedeptnosage"
                        // setting reads as true; a missing or unreadable setting counts as false.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
                        {
                            Write(splitData, "DEPT_NUMBER", deptNo);
                        }
                        
                        switch (transType)
                        {
                            case TransType.sdoSI:
                            case TransType.sdoPI:
                            case TransType.sdoSC:
                            case TransType.sdoPC:
                                Write(splitData, "TAX_CODE", (short)vatCode);
                                Write(splitData, "NET_AMOUNT", nett);
                                if (!string.IsNullOrEmpty(vat))
                                {
                                    Write(splitData, "TAX_AMOUNT", Convert.ToDouble(vat));
                                }
                                break;
                            // Journal types write a tax code and net amount but never a tax
                            // amount.
                            case TransType.sdoJC:
                            case TransType.sdoJD:
                                Write(splitData, "TAX_CODE", (short)vatCode);                                
                                Write(splitData, "NET_AMOUNT", nett);

                                break;
                        }

                        success = transPost.Update();

                        if (!success)
                        {
                            // On failure, the engine's LastError code and text are logged with the
                            // invoice, nominal code, account and type.
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}", 
                                string.Format("{0}-{1}", oSDO.LastError.Code, oSDO.LastError.Text), invoiceNo, nominalCode, accRef, transType));
                        }
                        else
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1},  Acc: {2},  Type: {3}",
                                invoiceNo, nominalCode, accRef, transType));
                        }
                    }
                    else
                    {
                        LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() cannot find account: {0}", accRef));
                    }

                    // Disconnect is reached only on the normal path; the catch block below only
                    // logs.
                    Disconnect(oWS);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}",
                    string.Format("{0}-{1}", oSDO.LastError.Code, oSDO.LastError.Text), accRef, invoiceNo, ex.Message, type));
            }

            return success;
        }
        /// <summary>
        /// Returns the string form of the single Sage sales record field named by key for the local
        /// account. It returns an empty string when the account id is unknown, the connection
        /// fails, or Sage has no record with that ACCOUNT_REF.
        /// </summary>
        public static string GetSalesRecordItem(int accountId, string key, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            SetConnectionDetails(fSetting, dc);
            string retStr = "";

            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);

            if (account != null)
            {
                SDOEngine oSDO = new SDOEngine();
                WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

                if (Connect(oSDO, oWS))
                {
                    SalesRecord records = (SalesRecord)oWS.CreateObject("SalesRecord");
                    records.Fields["ACCOUNT_REF"].Value = account.AccountNo;

                    if (records.Find())
                    {
                        retStr = records.Fields[key].Value.ToString();
                    }

                    Disconnect(oWS);
                }
            }
          
            return retStr;
        }
        /// <summary>
        /// Rebuilds the SageAccountStatus table from Sage's account status list. Both the outer and
        /// inner failures are logged and not rethrown.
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
                        AccountStatusData records = (AccountStatusData)oWS.CreateObject("AccountStatusData");
                        // The status data is opened read-only, and it is opened before the local
                        // table is cleared.
                        records.Open(OpenMode.sdoRead);

                        var statuss = dc.SageAccountStatus.Select(a => a);
                        // All existing rows are deleted and submitted before the reads, so a
                        // failure inside the loop leaves the table empty or partly filled.
                        dc.SageAccountStatus.DeleteAllOnSubmit(statuss);
                        dc.SubmitChanges();
                            
                        // Positions are 1-based and each row gets SageId i - 1. For example, if
                        // record 2 has an empty STATUS, no row with SageId 1 is inserted, and the
                        // ids of later records are unchanged.
                        for (int i = 1; i <= records.Count(); i++)
                        {
                            records.Read(i);
                            string status = records.Fields["STATUS"].Value.ToString();

                            if (!string.IsNullOrEmpty(status))
                            {
                                dc.SageAccountStatus.InsertOnSubmit(new SageAccountStatus { SageId = i - 1, SageStatus = records.Fields["STATUS"].Value.ToString() });
                            }                            
                        }

                        dc.SubmitChanges();
                        // Disconnect sits inside the inner try, so it runs only when every step
                        // above succeeded.
                        Disconnect(oWS);
                    }
                    catch (System.Exception e)
                    {
                        LogHelper.LogErrorTo4Net("Sage 50 GetAccountStatusus " + e.Message);
                    }
                }
            }
            catch (System.Exception e)
            {
                LogHelper.LogErrorTo4Net("Sage 50 GetAccountStatusus " + e.Message);
            }

            LogHelper.LogEventTo4Net("Starting Sage 50 GetAccountStatusus() Ended");
        }
        /// <summary>
        /// Posts each payment as a single-split receipt transaction against its Sage sales account,
        /// and marks it posted locally only when the Sage update succeeds.
        /// </summary>
        public static void SyncPayments(List<PaymentHelper.PaymentDetailPosting> payments, string userId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("SyncPayments Started");

            SetConnectionDetails(fSetting, dc);

            // A new engine and workspace are created, connected and disconnected for every payment
            // in the list.
            foreach (var payment in payments)
            {
                SDOEngine oSDO = new SDOEngine();
                WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

                if (Connect(oSDO, oWS))
                {
                    TransactionPost trxPost = (TransactionPost)oWS.CreateObject("TransactionPost");
                    SalesRecord records = (SalesRecord)oWS.CreateObject("SalesRecord");
                    records.Fields["ACCOUNT_REF"].Value = payment.AccountCode;

                    // Payments whose account code is not found in Sage are skipped, and no log
                    // entry is written for them.
                    if (records.Find())
                    {
                        trxPost.Header.Fields["ACCOUNT_REF"].Value = (string)Read(records, "ACCOUNT_REF");
                        trxPost.Header.Fields["DATE"].Value = payment.PaymentDate;
                        trxPost.Header.Fields["POSTED_DATE"].Value = DateTime.Today;

                        // The SagePostSaType setting chooses the transaction type code, and the
                        // split below is given the same code as the header.
                        if (fSetting.SagePostSaType)
                        {
                            trxPost.Header.Fields["TYPE"].Value = (byte)4; 
                        }
                        else
                        {
                            trxPost.Header.Fields["TYPE"].Value = (byte)3;
                        }

                        trxPost.Header.Fields["DETAILS"].Value = payment.Description;
                        // The invoice reference is "W5 " followed by the payment id, so payment 42
                        // gives "W5 42".
                        trxPost.Header.Fields["INV_REF"].Value = "W5 " + payment.Id.ToString();
                        // The bank code comes from the finance settings, so every payment in one
                        // call posts to the same bank.
                        trxPost.Header.Fields["BANK_CODE"].Value = fSetting.BankCode;

                        SplitData splitData = (SplitData)Add(trxPost.Items);
                        
                        if (fSetting.SagePostSaType)
                        {
                            Write(splitData, "TYPE", (byte)4);
                        }
                        else
                        {
                            Write(splitData, "TYPE", (byte)3);
                        }

                        // The split uses a fixed tax code 9 with a zero tax amount, and copies its
                        // date and details from the header.
                        Write(splitData, "TAX_CODE", (short)9);
                        Write(splitData, "NET_AMOUNT", payment.Value);
                        Write(splitData, "TAX_AMOUNT", 0.0);
                        Write(splitData, "DATE", (DateTime)Read(trxPost.Header, "DATE"));
                        Write(splitData, "DETAILS", (string)Read(trxPost.Header, "DETAILS"));
                        
                        if (trxPost.Update())
                        {
                            // ConfirmPaymentIsPosted runs only after Update returns true, so a
                            // failed post leaves the payment unconfirmed for a later run.
                            PaymentHelper.ConfirmPaymentIsPosted(payment.Id, userId, dc);
                            LogHelper.Log(LogAction.Update, "Posted Payment Complete" + payment.Id.ToString(), payment.AccountId, null, payment.Id.ToString(), LogType.Common, dc);

                        }
                        else
                        {
                            LogHelper.Log(LogAction.Update, "Posted Payment Failed" + payment.Id.ToString(), payment.AccountId, null, payment.Id.ToString(), LogType.Common, dc);
                        }
                    }

                    Disconnect(oWS);
                }
            }

            LogHelper.LogEventTo4Net("SyncPayments Finished");
        }


        /// <summary>
        /// Lazily yields the codes that Sage 50 has no sales record for. Because this is an
        /// iterator, nothing connects until the caller starts enumerating, and Disconnect runs only
        /// once enumeration reaches the end.
        /// </summary>
        public static IEnumerable<string> CheckAccountsExist(string[] accountCodes, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            SetConnectionDetails(fSetting, dc);

            SDOEngine oSDO = new SDOEngine();
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

            if (Connect(oSDO, oWS))
            {
                foreach (var code in accountCodes)
                {
                    // A new SalesRecord is created for every code, so the search for one code does
                    // not depend on the previous one.
                    SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");
                    oSalesrecord.Fields["ACCOUNT_REF"].Value = code;

                    if (!oSalesrecord.Find())
                    {
                        yield return code;
                    }
                }
            }
            else
            {
                // A failed connection yields the two items "ERROR:" and "Failed to connect" in
                // place of codes, so callers must check for them before treating items as missing
                // accounts.
                yield return "ERROR:";
                yield return "Failed to connect";
            }

            // Disconnect runs after both branches, including after a failed connection.
            Disconnect(oWS);
        }

        /// <summary>
        /// Copies the path, user name, password and SDO registration serial and key from fSetting
        /// into static properties of Sage50Core that Connect reads. Because these are static, the
        /// most recent call sets the values for every later connection. Any exception here is
        /// discarded.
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
            catch  {}
        }

        /// <summary>
        /// Registers the engine when needed and connects the workspace to the company data path
        /// held in Sage50Core.LocalPath. It returns true once oWS.Connect returns without throwing,
        /// and false when the path is empty or an exception occurs.
        /// </summary>
        public static bool Connect(SDOEngine oSDO, WorkSpace oWS)
        {
            // The "PASSSELECT" initial value is kept only if reading LocalPath throws; a null or
            // empty LocalPath skips the connection attempt.
            string sPassSelect = "PASSSELECT";
            try
            {
                sPassSelect = Sage50Core.LocalPath;
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net("szDataPath SelectCompany " + ex.Message);
            }

            if (!string.IsNullOrEmpty(sPassSelect))
            {
                try
                {
                    LogHelper.LogEventTo4Net("Connecting to Sage 50 " + sPassSelect);

                    // Registration runs only when the engine is not yet registered and both the
                    // serial and key are non-empty; otherwise the connection is attempted
                    // unregistered.
                    if (!oSDO.IsRegistered && !string.IsNullOrEmpty(Sage50Core.SDORegisterKey) && !string.IsNullOrEmpty(Sage50Core.SDORegisterSerial))
                    {
                        oSDO.Register(Sage50Core.SDORegisterSerial, Sage50Core.SDORegisterKey, "Zalronia 5", "WELROBEX", 17);
                    }

                    oWS.Connect(sPassSelect, Sage50Core.Username, Sage50Core.Password, "Zalronia Demo Company");

                    LogHelper.LogEventTo4Net("Connected to Sage 50 ");
                    return true;
                    
                }
                catch (Exception ex)
                {
                    // On failure, the engine's LastError is added to the message when it is not
                    // null, and the method falls through to return false.
                    LogHelper.LogEventTo4Net("Sage 50 Connect " + ex.Message + ", Last Error: " + (oSDO.LastError != null ? oSDO.LastError.ToString() : null));
                }
            }
            else
            {
                LogHelper.LogEventTo4Net("Sage 50 LocalPath is empty, no connect attempted");
            }

            return false;
        }
        /// <summary>
        /// Closes the workspace, logging any exception instead of throwing, so callers can call it
        /// after a failed or partial connection.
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
        /// Sets a named field on any Sage object that exposes a Fields property, such as a record,
        /// transaction header or split. It reads Fields through reflection because the object is
        /// passed as a plain object. The field name is placed in an object array because
        /// Fields.Item takes its key by reference.
        /// </summary>
        public static void Write(object oObject, string fname, object value)
        {
            var pa = new object[] {fname};
            var fields = (Fields)oObject.GetType().InvokeMember("Fields",
                BindingFlags.GetProperty, null, oObject, null);

            fields.Item(ref pa[0]).Value = value;
        }
        /// <summary>
        /// Gets the value of a named field from any Sage object with a Fields property, using the
        /// same reflection and by-reference key as Write. The value is returned untyped, so callers
        /// cast it, for example (string) for ACCOUNT_REF or (DateTime) for DATE.
        /// </summary>
        public static object Read(object oObject, string fname)
        {
            var pa = new object[] { fname };
            var fields = (Fields)oObject.GetType().InvokeMember("Fields",
                BindingFlags.GetProperty, null, oObject, null);

            return fields.Item(ref pa[0]).Value;
        }
        
    }
}
