/*
 * Synchronises local accounts, credit-control values, invoice items and payments with a Sage 50
 * company through the SageDataObject220 COM objects. Each public operation follows the same
 * sequence: SetConnectionDetails copies the finance settings into static connection members, a new
 * SDOEngine and WorkSpace are created, Connect registers the engine and opens the company, the
 * method works on sales, purchase or posting records, and Disconnect closes the workspace. Reads
 * copy Sage sales-record values into local accounts and credit-control rows. Writes push accounts,
 * credit limits, on-stop flags, invoice items and payments into Sage. The static connection
 * members are shared by every call, and the local SageAccountStatus table maps Sage status
 * positions to status text for the sync methods.
 */
using FenbeNia.Finance.Payment;
using Zalronia.Core;
using Zalronia.DataBase;

using System;
using System.Linq;

using System.Collections.Generic;
using System.Data;
using System.Data.Linq.SqlClient;
using System.Diagnostics;
using System.Reflection;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    /// <summary>
    /// Holds only static methods. Each one reads the static connection members that
    /// SetConnectionDetails assigned just before, so two calls with different settings running at
    /// once would overwrite each other's values.
    /// </summary>
    public class Sage50Version220 : Sage50Core
    {
        /// <summary>
        /// Returns "Created Successfully", "The account could not be created", "Already Exisits" or
        /// an exception message. It returns "" when the local account is not found, when Connect
        /// fails, or when AddNew returns false. An existing Sage record is never changed here.
        /// </summary>
        public static string CreateAccount(int accountId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            Sage50Version220.SetConnectionDetails(fSetting, dc);

            var ret = "";
            var acc = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (acc != null)
            {
                // Each call builds its own engine and workspace. The workspace name is the same
                // string that Connect passes to oWS.Connect.
                SageDataObject220.SDOEngine oSDO = new SageDataObject220.SDOEngine();
                SageDataObject220.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");

                try
                {
                    if (Sage50Version220.Connect(oSDO, oWS))
                    {
                        SageDataObject220.SalesRecord oSalesrecord = oWS.CreateObject("SalesRecord");
                        // Setting ACCOUNT_REF before Find makes Find search for the record with
                        // this account reference.
                        oSalesrecord.Fields["ACCOUNT_REF"].Value = acc.AccountNo;

                        if (!oSalesrecord.Find())
                        {
                            if (oSalesrecord.AddNew())
                            {
                                // AddNew starts a blank record, so the reference written for the
                                // search has to be written again.
                                oSalesrecord.Fields["ACCOUNT_REF"].Value = acc.AccountNo;
                                oSalesrecord.Fields["NAME"].Value = acc.Name;

                                // Only the first local address is used, and Town and Postcode go
                                // into ADDRESS_4 and ADDRESS_5. COUNTRY_CODE is set to "GB" only
                                // when an address exists. With no address, the address fields are
                                // left as AddNew created them.
                                var address = AccountAddressHelper.GetFirstAddressForAccount(acc.Id, dc);
                                if (address != null)
                                {
                                    oSalesrecord.Fields["ADDRESS_1"].Value = address.Line1;
                                    oSalesrecord.Fields["ADDRESS_2"].Value = address.Line2;
                                    oSalesrecord.Fields["ADDRESS_3"].Value = address.Line3;
                                    oSalesrecord.Fields["ADDRESS_4"].Value = address.Town;
                                    oSalesrecord.Fields["ADDRESS_5"].Value = address.Postcode; 
                                    oSalesrecord.Fields["COUNTRY_CODE"].Value = "GB";
                                }

                                // Uses the first contact that is not deleted. Its name is joined
                                // with one space, so FirstName "Ann" and Surname "Lee" become "Ann
                                // Lee".
                                var contact = acc.Contacts.Where(a=>!a.Deleted).FirstOrDefault();
                                if (contact != null)
                                {
                                    oSalesrecord.Fields["CONTACT_NAME"].Value = contact.FirstName + " " + contact.Surname;
                                    oSalesrecord.Fields["TELEPHONE"].Value = contact.OfficeTel;
                                    oSalesrecord.Fields["TELEPHONE_2"].Value = contact.MobileTel;
                                    oSalesrecord.Fields["E_MAIL"].Value = contact.Email;
                                    oSalesrecord.Fields["FAX"].Value = contact.Fax;
                                }


                                // Update commits the new record, and its boolean result selects
                                // the message returned.
                                if (oSalesrecord.Update())
                                {
                                    ret = "Created Successfully";
                                }
                                else
                                {
                                    ret = "The account could not be created";
                                }
                            }
                        }
                        else
                        {
                            ret = "Already Exisits";
                        }

                    }
                }
                catch (Exception ex)
                {
                    // The Disconnect after the try block is not reached on this path, so the
                    // workspace is closed here before the error text is returned.
                    LoggedDataHelper.Log(LogAction.OrderCustomerCheck, "Sage 50 AddNew() failed on acc:" + acc.AccountNo
                        + ", message:" + ex.Message,
                        acc.Id, null, acc.Id.ToString(),
                        LogType.Account, dc, true);

                    Sage50Version220.Disconnect(oWS);
                    return "Sage 50 AddNew() failed on acc:" + acc.AccountNo+", message:"+ex.Message;

                }

                // Also runs when Connect returned false, so the workspace is closed on every
                // non-exception path once the account exists.
                Sage50Version220.Disconnect(oWS);
            }

            return ret;
        }

        /// <summary>
        /// Imports every Sage sales record into the local system through
        /// Sage50.CreateSage50AcccountBase. The "accountingsyncinprogress" setting is set to "1"
        /// once connected and reset to "0" in the finally block. The reset also happens when
        /// Connect fails or the loop throws.
        /// </summary>
        public static void GetAccounts(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Started");
            Sage50Version220.SetConnectionDetails(fSetting, dc);

            // When the local status table has no rows, it is filled from Sage first.
            // GetAccountStatusus opens and closes its own connection, so this runs before this
            // method creates its workspace.
            if (!dc.SageAccountStatus.Select(a => a).Any())
            {
                GetAccountStatusus(fSetting, dc);
            }



            // The numbered messages only mark progress through the start-up steps in the log.
            LogHelper.LogEventTo4Net("1");
            // The default new-account settings are loaded once and reused for every record. This
            // includes the name-exclusion text checked below.
            var defualtAccSettings = SettingsHelper.LoadDefaultNewAccountSettings(dc);

            SageDataObject220.SDOEngine oSDO = new SageDataObject220.SDOEngine();
            SageDataObject220.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");
            LogHelper.LogEventTo4Net("4");
            try
            {
                if (Sage50Version220.Connect(oSDO, oWS))
                {
                    SettingsHelper.SaveSetting("accountingsyncinprogress", "1", dc);

                    LogHelper.LogEventTo4Net("5");
                    SageDataObject220.SalesRecord oSalesrecord = oWS.CreateObject("SalesRecord");

                    long i = 0;
                    // Sage record positions start at 1, so the loop runs from 1 to Count
                    // inclusive, and Move(count) makes that record current before its Fields are
                    // read.
                    for (int count = 1; count <= oSalesrecord.Count; count++)
                    {
                        oSalesrecord.Move(count);

                        // Records with an empty account reference are skipped without being
                        // imported.
                        var accRef = oSalesrecord.Fields["ACCOUNT_REF"].Value.ToString();
                        LogHelper.LogEventTo4Net(count + " - " + accRef);
                        if (!string.IsNullOrEmpty(accRef))
                        {
                            // Every field is read as text through ToString, and
                            // CreateSage50AcccountBase receives all values, including balance and
                            // credit limit, as strings.
                            var name = oSalesrecord.Fields["NAME"].Value.ToString();
                            var add1 = oSalesrecord.Fields["ADDRESS_1"].Value.ToString();
                            var add2 = oSalesrecord.Fields["ADDRESS_2"].Value.ToString();
                            var add3 = oSalesrecord.Fields["ADDRESS_3"].Value.ToString();
                            var add4 = oSalesrecord.Fields["ADDRESS_4"].Value.ToString();
                            var add5 = oSalesrecord.Fields["ADDRESS_5"].Value.ToString();
                            var country = oSalesrecord.Fields["COUNTRY_CODE"].Value.ToString();
                            var contact = oSalesrecord.Fields["CONTACT_NAME"].Value.ToString();
                            var tel1 = oSalesrecord.Fields["TELEPHONE"].Value.ToString();
                            var tel2 = oSalesrecord.Fields["TELEPHONE_2"].Value.ToString();
                            var email = oSalesrecord.Fields["E_MAIL"].Value.ToString();
                            var fax = oSalesrecord.Fields["FAX"].Value.ToString();
                            var cLimit = oSalesrecord.Fields["CREDIT_LIMIT"].Value.ToString();
                            var statusId = oSalesrecord.Fields["ACCOUNT_STATUS"].Value.ToString();
                            var onStop = oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                            var balance = oSalesrecord.Fields["BALANCE"].Value.ToString();
                            var inactive = oSalesrecord.Fields["INACTIVE_FLAG"].Value.ToString();
                            var esend = oSalesrecord.Fields["SEND_INVOICES_ELECTRONICALLY"].Value.ToString();

                            // A record is imported when the exclusion text is empty or the
                            // lower-cased name does not contain it. The setting is compared
                            // exactly as stored, so only lower-case setting text can match. With
                            // the setting "closed", the name "Closed Ltd" becomes "closed ltd" and
                            // is skipped.
                            if (string.IsNullOrEmpty(defualtAccSettings.AccountExcludeAccountWhereNameContains) 
                                || !name.ToLower().Contains(defualtAccSettings.AccountExcludeAccountWhereNameContains))
                            {
                                // The argument order differs from the field order: the postcode
                                // (add5) comes straight after the name, and the address lines
                                // follow the telephone numbers. "Sage50" is passed as a fixed
                                // source label.
                                Sage50.CreateSage50AcccountBase(defualtAccSettings, accRef, name, add5, contact,
                                    email, tel1, tel2, add1, add2, add3, add4, esend,
                                    balance, statusId, cLimit, onStop, inactive, "Sage50", fSetting, dc);
                            }
                            
                        }

                        i++;
                    }

                }
            }
            catch (Exception ex)
            {
                // An exception ends the import at the current record. It is logged with message,
                // stack trace and source, and is not rethrown.
                LogHelper.LogEventTo4Net("Sage 50 GetAccounts() failed message: "+ex.Message
                    +ex.StackTrace + ex.Source);
            }
            finally
            {
                // Runs whether or not Connect succeeded, so the sync flag always returns to "0".
                Sage50Version220.Disconnect(oWS);
                SettingsHelper.SaveSetting("accountingsyncinprogress", "0", dc);
                LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Ended");
            }
            
           
        }

        /// <summary>
        /// Works in two modes. With saveData true, it writes creditLimit and onStop to the Sage
        /// record and returns an empty CreditControlValues. With saveData false, it reads credit
        /// limit, status, on-hold and balance into the result. When Connect fails or the account
        /// reference is not found, the result keeps its defaults. There is no try/catch, so COM or
        /// conversion exceptions reach the caller.
        /// </summary>
        public static CreditControlHelper.CreditControlValues SyncAccountValues(string accRef, bool saveData,
            object creditLimit, object onStop, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Started");
            Sage50Version220.SetConnectionDetails(fSetting, dc);

            CreditControlHelper.CreditControlValues ret = new CreditControlHelper.CreditControlValues();
            
            SageDataObject220.SDOEngine oSDO = new SageDataObject220.SDOEngine();
            SageDataObject220.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");
           
            if (Sage50Version220.Connect(oSDO, oWS))
            {
                SageDataObject220.SalesRecord oSalesrecord = oWS.CreateObject("SalesRecord");
                oSalesrecord.Fields["ACCOUNT_REF"].Value = accRef;

                if (oSalesrecord.Find())
                {
                    if (saveData)
                    {
                        // Edit must succeed before fields can be changed. If it returns false,
                        // nothing is written.
                        if (oSalesrecord.Edit())
                        {
                            // When the configuration marks the credit limit as external, the Sage
                            // value is left alone and the given creditLimit is ignored.
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal)
                            {
                                oSalesrecord.Fields["CREDIT_LIMIT"].Value = creditLimit;
                            }
                            if (!AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value = onStop;
                                // onStop arrives as an object and is converted with
                                // Convert.ToBoolean. Putting an account on hold also sets its
                                // status to the Sage id stored locally for "Exceeded Credit
                                // Limit", with 5 as the fallback. Taking it off hold sets status
                                // 0.
                                if (Convert.ToBoolean(onStop))
                                {
                                    var statusId = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit")
                                        .Select(a => a.SageId).FirstOrDefault();


                                    if (statusId != null)
                                    {
                                        oSalesrecord.Fields["ACCOUNT_STATUS"].Value = statusId;
                                    }
                                    else //default statusId
                                    {
                                        oSalesrecord.Fields["ACCOUNT_STATUS"].Value = 5;
                                    }

                                    
                                }
                                else
                                {
                                    oSalesrecord.Fields["ACCOUNT_STATUS"].Value = 0;
                                }
                            }


                            // Update is called only when at least one of the two values was
                            // writable. When both are external, Edit is called but nothing is
                            // committed.
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal ||
                                !AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                oSalesrecord.Update();
                            }
                        }
                    }
                    else
                    {
                        // Empty fields are skipped, so the matching result properties keep their
                        // defaults.
                        var climit = oSalesrecord.Fields["CREDIT_LIMIT"].Value.ToString();
                        if (!string.IsNullOrEmpty(climit))
                        {
                            ret.CreditLimit = Convert.ToDecimal(climit);
                        }
                        var account_statusId = oSalesrecord.Fields["ACCOUNT_STATUS"].Value.ToString();
                        if (!string.IsNullOrEmpty(account_statusId))
                        {
                            // The numeric Sage status is converted to text through the local
                            // SageAccountStatus table. An id with no local row gives a null
                            // Status.
                            string status = dc.SageAccountStatus.Where(a => a.SageId == Convert.ToInt32(account_statusId)).Select(a=>a.SageStatus).FirstOrDefault();
                            ret.Status = status;
                        }
                        var hold = oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                        if (!string.IsNullOrEmpty(hold))
                        {
                            // The on-hold text goes through Int16 before bool, so "1" gives true
                            // and "0" gives false.
                            ret.OnStop = Convert.ToBoolean(Convert.ToInt16(hold));
                        }
                        var bal = oSalesrecord.Fields["BALANCE"].Value.ToString();
                        if (!string.IsNullOrEmpty(bal))
                        {
                            ret.SalesLedgerBalanace = Convert.ToDecimal(bal);
                        }
                    }                  
                }

                Sage50Version220.Disconnect(oWS);
            }
            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Ended");
            return ret;
        }

        /// <summary>
        /// Walks every Sage sales record and matches it to a local account by account number. The
        /// three flags decide direction. When credit limit or on-stop is external, the Sage value
        /// is copied to the local account and changes are logged. Otherwise the local value is
        /// written back into that Sage record. Status is only ever imported, when statusExternal is
        /// true. The balance and the last-sync time are always updated locally.
        /// </summary>
        public static void SyncAllAccountValues(bool creditLimitExternal, bool statusExternal, bool onStopExternal, 
            FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Started");
            LogHelper.LogEventTo4Net(string.Format("CreditLimit ext: {0}, Status ext: {1}, OnStop ext: {2}", creditLimitExternal, statusExternal ,onStopExternal));
            Sage50Version220.SetConnectionDetails(fSetting, dc);

            CreditControlHelper.CreditControlValues ret = new CreditControlHelper.CreditControlValues();

            SageDataObject220.SDOEngine oSDO = new SageDataObject220.SDOEngine();
            SageDataObject220.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");

            try
            {
                if (Sage50Version220.Connect(oSDO, oWS))
                {
                    SageDataObject220.SalesRecord oSalesrecord = oWS.CreateObject("SalesRecord");

                    for (int count = 1; count <= oSalesrecord.Count; count++)
                    {
                        oSalesrecord.Move(count);
                        
                        // Sage references with no matching local account are passed over without
                        // any change on either side.
                        var accountNo = oSalesrecord.Fields["ACCOUNT_REF"].Value.ToString(); 
                        if (!string.IsNullOrEmpty(accountNo))
                        {
                            var acc = AccountHelper.GetAccountFromAccountNo(accountNo, dc);
                            if (acc != null)
                            {
                                // Creates the credit-control row on first sync so the assignments
                                // below have a target. CreatedBy records the settings username.
                                if (acc.CreditControl == null)
                                {
                                    acc.CreditControl = new Zalronia.DataBase.CreditControl()
                                    {
                                        Created = DateTime.Now,
                                        CreatedBy = string.Format("SageVersion220 by {0}", 
                                            fSetting.Username)
                                    };
                                }

                                if (creditLimitExternal)
                                {
                                    var climit = oSalesrecord.Fields["CREDIT_LIMIT"].Value.ToString();
                                    if (!string.IsNullOrEmpty(climit))
                                    {
                                        // The change is logged with old and new values only when
                                        // they differ, but the local value is assigned either way.
                                        if (acc.CreditControl.CreditLimit != Convert.ToDecimal(climit))
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.Account, acc.Id.ToString(),
                                                "Credit Limit", acc.CreditControl.CreditLimit.ToString(),
                                                climit, "Sage 50 Import", dc);


                                        }
                                        acc.CreditControl.CreditLimit = Convert.ToDecimal(climit);
                                    }

                                }
                                else
                                {
                                    // Pushes the local credit limit into the current Sage record.
                                    // Edit and Update are called per field group, so one record
                                    // may be updated twice in one pass.
                                    if (oSalesrecord.Edit())
                                    {
                                        oSalesrecord.Fields["CREDIT_LIMIT"].Value = acc.CreditControl.CreditLimit;
                                        oSalesrecord.Update();
                                    }
                                }


                                if (statusExternal)
                                {
                                    var account_statusId = oSalesrecord.Fields["ACCOUNT_STATUS"].Value.ToString();
                                    if (!string.IsNullOrEmpty(account_statusId))
                                    {
                                        // A status id missing from the local table gives null,
                                        // which is then logged as a change and stored as the local
                                        // status.
                                        string status = dc.SageAccountStatus.Where(a => a.SageId == Convert.ToInt32(account_statusId))
                                            .Select(a => a.SageStatus).FirstOrDefault();

                                        if (acc.CreditControl.Status != status)
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.Account, acc.Id.ToString(),
                                                "Status", acc.CreditControl.Status, status, "Sage 50 Import", dc);
                                        }

                                        acc.CreditControl.Status = status;
                                    }
                                }

                                if (onStopExternal)
                                {
                                    var hold = oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                                    if (!string.IsNullOrEmpty(hold))
                                    {
                                        // Inside this branch the Sage value differs from the local
                                        // one, so the new value is the opposite of acc.OnStop.
                                        // That is why !acc.OnStop is logged as the new text.
                                        if (acc.OnStop != Convert.ToBoolean(Convert.ToInt16(hold)))
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.Account, acc.Id.ToString(),
                                                "On Stop", acc.OnStop ? "Yes" : "No",
                                                !acc.OnStop ? "Yes" : "No", "Sage 50 Import", dc);
                                        }
                                        acc.OnStop = Convert.ToBoolean(Convert.ToInt16(hold));
                                    }
                                }
                                else
                                {
                                    // Writes the local on-stop flag to Sage, using the same status
                                    // mapping as SyncAccountValues: the "Exceeded Credit Limit" id
                                    // or 5 when on hold, and 0 when not.
                                    if (oSalesrecord.Edit())
                                    {

                                        oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value = acc.OnStop;
                                        if (acc.OnStop)
                                        {
                                            var statusId = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit")
                                                .Select(a => a.SageId).FirstOrDefault();


                                            if (statusId != null)
                                            {
                                                oSalesrecord.Fields["ACCOUNT_STATUS"].Value = statusId;
                                            }
                                            else //default statusId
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

                                // The balance is always taken from Sage, whatever the flags say,
                                // because it is never written back.
                                var bal = oSalesrecord.Fields["BALANCE"].Value.ToString();
                                if (!string.IsNullOrEmpty(bal))
                                {
                                    acc.CreditControl.SalesLedgerBalance = Convert.ToDecimal(bal);
                                }

                                acc.CreditControl.SalesLedgerLastSync = DateTime.Now;

                                // Changes are submitted once per matched account. Accounts handled
                                // before a later exception therefore stay saved.
                                dc.SubmitChanges();
                                
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                // An exception stops the whole walk, and it is logged only with its message.
                LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Error "+e.Message);
            }
            // Sits after the catch, so it runs both after a normal finish and after an exception.
            Sage50Version220.Disconnect(oWS);
            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Ended");
        }

        /// <summary>
        /// Posts one transaction with a single split line to the sales or purchase ledger. Returns
        /// the result of TransactionPost.Update. It returns false when Connect fails, the account
        /// is not found, or an exception is thrown before Update.
        /// </summary>
        public static bool PostInvoiceItem(bool isPurchase, string accRef, string invoiceNo, 
            string postHeaderRef, DateTime date, string type, double nett, string vat, int vatCode, string nominalCode,
            string deptNo, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
             LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));
             Sage50Version220.SetConnectionDetails(fSetting, dc);

             SageDataObject220.SDOEngine oSDO = new SageDataObject220.SDOEngine();
             SageDataObject220.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");
             SageDataObject220.SplitData item;
             bool success = false;
            try
            {
                 if (Sage50Version220.Connect(oSDO, oWS))
                 {

                     // Declared dynamic so the same Fields.Item and Find calls work on either a
                     // PurchaseRecord or a SalesRecord.
                     dynamic oSalesrecord = null;
                         if (isPurchase) 
                             oSalesrecord = (SageDataObject220.PurchaseRecord)oWS.CreateObject("PurchaseRecord");
                            else
                            oSalesrecord = (SageDataObject220.SalesRecord)oWS.CreateObject("SalesRecord");


                     // Starts as sdoSI, so any type string other than the six handled codes is
                     // posted as a sales invoice.
                     SageDataObject220.TransType transType = SageDataObject220.TransType.sdoSI;
                     switch (type)
                     {
                         case "SI":
                             transType = SageDataObject220.TransType.sdoSI;
                             break;
                         case "SC":
                             transType = SageDataObject220.TransType.sdoSC;
                             break;
                         case "PI":
                             transType = SageDataObject220.TransType.sdoPI;
                             break;
                         case "PC":
                             transType = SageDataObject220.TransType.sdoPC;
                             break;
                         case "JC":
                             transType = SageDataObject220.TransType.sdoJC;
                             break;
                         case "JD":
                             transType = SageDataObject220.TransType.sdoJD;
                             break;
                     }                   

                     SageDataObject220.TransactionPost oPostSalesrecord = oWS.CreateObject("TransactionPost");
                     // The dynamic record is addressed through Fields.Item, because the typed
                     // indexer used elsewhere is not available without a static type.
                     oSalesrecord.Fields.Item("ACCOUNT_REF").Value = accRef;

                     if (oSalesrecord.Find(false))
                     {
                         // The header's account reference is read back from the record Find
                         // located, rather than taken from the accRef argument.
                         Write(oPostSalesrecord.Header, "ACCOUNT_REF", (string)Read(oSalesrecord, "ACCOUNT_REF"));
                         Write(oPostSalesrecord.Header, "DATE", date);
                         Write(oPostSalesrecord.Header, "POSTED_DATE", DateTime.Today);
                         // The transaction type is stored in the header as a byte.
                         Write(oPostSalesrecord.Header, "TYPE", (byte)transType);
                         Write(oPostSalesrecord.Header, "DETAILS", postHeaderRef);

                         Write(oPostSalesrecord.Header, "INV_REF", invoiceNo);

                         // Add on the Items collection creates the single split line that carries
                         // the amounts.
                         item = (SageDataObject220.SplitData)Add(oPostSalesrecord.Items);

                         // The split line's TYPE and DATE are copied from the header so both
                         // always carry the same values.
                         Write(item, "TYPE", Read(oPostSalesrecord.Header, "TYPE"));
                         Write(item, "DATE", (DateTime)Read(oPostSalesrecord.Header, "DATE"));

                         Write(item, "NOMINAL_CODE", nominalCode);

                         // The department number is written only when the "ccincludedeptnosage"
                         // setting casts to true. False is passed to CastAsBool as the fallback.
                         if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
                         {
                             Write(item, "DEPT_NUMBER", deptNo);
                         }

                         switch (transType)
                         {
                             case SageDataObject220.TransType.sdoSI:
                             case SageDataObject220.TransType.sdoSC:
                             case SageDataObject220.TransType.sdoPI:
                             case SageDataObject220.TransType.sdoPC:

                                 Write(item, "TAX_CODE", (short)vatCode);
                                 Write(item, "NET_AMOUNT", nett);
                                 if (!string.IsNullOrEmpty(vat))
                                 {
                                     Write(item, "TAX_AMOUNT", Convert.ToDouble(vat));
                                 }
                                 break;
                             case SageDataObject220.TransType.sdoJD:
                             case SageDataObject220.TransType.sdoJC:
                                 Write(item, "TAX_CODE", (short)vatCode);
                                 Write(item, "NET_AMOUNT", nett);
                                 break;
                         }

                         // On failure the engine's LastError code and text are logged together
                         // with the invoice, nominal code, account and type.
                         success = oPostSalesrecord.Update();
                         if (!success)
                         {
                             LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}",
                             string.Format("{0}-{1}", oSDO.LastError.Code, oSDO.LastError.Text),
                             invoiceNo, nominalCode,
                             accRef, transType));
                         }
                         else
                         {
                             LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1},  Acc: {2},  Type: {3}",
                             invoiceNo, nominalCode,
                             accRef, transType));
                         }
                        
                         
                     }
                     else
                     {
                         LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() cannot find account: {0}", accRef));
                     }

                     // Disconnect is placed inside the connected branch, after both the found and
                     // not-found outcomes.
                     Sage50Version220.Disconnect(oWS);
                 }
            }
            catch (System.Exception ex)
            {
                // The log combines the engine's LastError with the exception message and the raw
                // type string.
                LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}",
                    string.Format("{0}-{1}", oSDO.LastError.Code, oSDO.LastError.Text),
                    accRef, invoiceNo, ex.Message, type));
                
            }

            

            return success;
        }

        /// <summary>
        /// Returns the text of the Sage sales-record field named by key for the local account. The
        /// key is used unchanged as the field name. Returns "" when the account is missing, Connect
        /// fails or the record is not found.
        /// </summary>
        public static string GetSalesRecordItem(int accountId, string key, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            Sage50Version220.SetConnectionDetails(fSetting, dc);

            string ret = "";
            var acc = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (acc != null)
            {
                SageDataObject220.SDOEngine oSDO = new SageDataObject220.SDOEngine();
                SageDataObject220.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");

                if (Sage50Version220.Connect(oSDO, oWS))
                {
                    SageDataObject220.SalesRecord oSalesrecord = oWS.CreateObject("SalesRecord");
                    oSalesrecord.Fields["ACCOUNT_REF"].Value = acc.AccountNo;

                    if (oSalesrecord.Find())
                    {
                        ret = oSalesrecord.Fields[key].Value.ToString();
                    }

                    Sage50Version220.Disconnect(oWS);
                }
            }

            return ret;
        }

        /// <summary>
        /// Rebuilds the local SageAccountStatus table from Sage's account status list. Every
        /// existing row is deleted and submitted before the list is read. If reading fails after
        /// that, the table is left empty until a later successful run.
        /// </summary>
        public static void GetAccountStatusus(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Starting Sage 50 GetAccountStatusus() Started");
            Sage50Version220.SetConnectionDetails(fSetting, dc);

            try
            {
            // The outer try catches failures while creating the engine, workspace or connection.
            // The inner try catches failures while reading and saving.
            SageDataObject220.SDOEngine oSDO = new SageDataObject220.SDOEngine();
            SageDataObject220.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");
           
            if (Sage50Version220.Connect(oSDO, oWS))
            {
                LogHelper.LogEventTo4Net("GetAccountStatusus() Starting sync of data");
                try
                {
                    SageDataObject220.AccountStatusData oSalesrecord = oWS.CreateObject("AccountStatusData");
                    // Opened with sdoRead because the status list is only read here.
                    oSalesrecord.Open(SageDataObject220.OpenMode.sdoRead);

                    var statuses = dc.SageAccountStatus.Select(a => a);
                    dc.SageAccountStatus.DeleteAllOnSubmit(statuses);
                    dc.SubmitChanges();

                    // Count is a method on this object, unlike the Count property on sales
                    // records, and positions start at 1.
                    for (int count = 1; count <= oSalesrecord.Count(); count++)
                    {
                        oSalesrecord.Read(count);
                        var ret = oSalesrecord.Fields["STATUS"].Value.ToString();

                        if (!string.IsNullOrEmpty(ret))
                        {
                            // SageId is the position minus one, so the first Sage status gets id 0
                            // and the third gets 2. Empty entries are skipped, but their position
                            // is still used up.
                            dc.SageAccountStatus.InsertOnSubmit(new SageAccountStatus()
                            {
                                SageId = count - 1,
                                SageStatus = oSalesrecord.Fields["STATUS"].Value.ToString()
                            });
                        }
                    }

                    // All inserts are submitted together once the loop ends.
                    dc.SubmitChanges();

                    Sage50Version220.Disconnect(oWS);
                }
                catch (Exception e)
                {
                    LogHelper.LogErrorTo4Net("Sage 50 GetAccountStatusus "+e.Message);
                }

            }
            }
            catch (Exception e)
            {
                LogHelper.LogErrorTo4Net("Sage 50 GetAccountStatusus " + e.Message);
            }

            LogHelper.LogEventTo4Net("Starting Sage 50 GetAccountStatusus() Ended");
        }

        /// <summary>
        /// Posts each payment as its own transaction, opening and closing a separate connection for
        /// every payment. A payment is confirmed locally only when Update succeeds. A payment whose
        /// account reference is not found is neither posted, confirmed nor logged.
        /// </summary>
        public static void SyncPayments(List<Payment.PaymentHelper.PaymentDetailPosting> payments,  string userId,  FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("SyncPayments Started");
            Sage50Version220.SetConnectionDetails(fSetting, dc);

            foreach (var payment in payments)
            {
                SageDataObject220.SDOEngine oSDO = new SageDataObject220.SDOEngine();
                SageDataObject220.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");

                if (Sage50Version220.Connect(oSDO, oWS))
                {
                    SageDataObject220.TransactionPost oPostSalesrecord = oWS.CreateObject("TransactionPost");
                    SageDataObject220.SalesRecord oSalesrecord = oWS.CreateObject("SalesRecord");
                    oSalesrecord.Fields["ACCOUNT_REF"].Value = payment.AccountCode;

                    // The payment's AccountCode is looked up as a sales-ledger reference. Payments
                    // are never posted to the purchase ledger here.
                    if (oSalesrecord.Find())
                    {
                        Write(oPostSalesrecord.Header, "ACCOUNT_REF", (string)Read(oSalesrecord, "ACCOUNT_REF"));
                        Write(oPostSalesrecord.Header, "DATE", payment.PaymentDate);
                        Write(oPostSalesrecord.Header, "POSTED_DATE", DateTime.Today);
                        
                        // The SagePostSaType setting switches the transaction type between 4 and
                        // 3. The same choice is repeated on the split line.
                        if (fSetting.SagePostSaType)
                        {
                            Write(oPostSalesrecord.Header, "TYPE", (byte)4);
                        }
                        else
                        {
                            Write(oPostSalesrecord.Header, "TYPE", (byte)3);
                        }
                        
                        Write(oPostSalesrecord.Header, "DETAILS", payment.Description);

                        // The invoice reference is "W5 " followed by the payment id, so payment
                        // 123 is posted as "W5 123".
                        Write(oPostSalesrecord.Header, "INV_REF", "W5 "+payment.Id);
                        Write(oPostSalesrecord.Header, "BANK_CODE", fSetting.BankCode);

                        var item = (SageDataObject220.SplitData)Add(oPostSalesrecord.Items);

                        if (fSetting.SagePostSaType)
                        {
                            Write(item, "TYPE", (byte)4);
                        }
                        else
                        {
                            Write(item, "TYPE", (byte)3);
                            
                        }
                        // The amount is posted with tax code 9 and a zero tax amount, so the whole
                        // payment value goes into NET_AMOUNT.
                        Write(item, "TAX_CODE", (short)9);
                        Write(item, "NET_AMOUNT", (object) payment.Value);
                        Write(item, "TAX_AMOUNT", 0d);

                        // DATE and DETAILS on the split line are read back from the header so both
                        // carry the same values.
                        Write(item, "DATE", (DateTime)Read(oPostSalesrecord.Header, "DATE"));
                        Write(item, "DETAILS", (string)Read(oPostSalesrecord.Header, "DETAILS"));
                        if (oPostSalesrecord.Update())
                        {


                            // Marks the payment as posted under userId, then logs completion
                            // against the payment's account.
                            PaymentHelper.ConfirmPaymentIsPosted(payment.Id, userId, dc);
                            LogHelper.Log(LogAction.PostPayment, "Posted Payment Complete"+payment.Id, payment.AccountId,
                                null, payment.Id.ToString(), LogType.Account, dc);
                        }
                        else
                        {
                            LogHelper.Log(LogAction.PostPayment, "Posted Payment Failed" + payment.Id, payment.AccountId,
                                null, payment.Id.ToString(), LogType.Account, dc);
                        }

                        

                    }

                    Sage50Version220.Disconnect(oWS);
                }
            }

            LogHelper.LogEventTo4Net("SyncPayments Finished");
        }

        /// <summary>
        /// An iterator that yields each code with no Sage sales record, and yields nothing for an
        /// empty array. Its body runs only while the caller enumerates, so callers must read to the
        /// end for Disconnect to run. A failed connection yields "ERROR:" then "Failed to connect"
        /// instead of account codes.
        /// </summary>
        public static IEnumerable<string> CheckAccountsExist(string[] accountCodes, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            Sage50Version220.SetConnectionDetails(fSetting, dc);

            SageDataObject220.SDOEngine oSDO = new SageDataObject220.SDOEngine();
            SageDataObject220.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");

            if (Sage50Version220.Connect(oSDO, oWS))
            {
                foreach (var code in accountCodes)
                {
                    // A fresh SalesRecord is created for each code so every Find starts from its
                    // own search key.
                    SageDataObject220.SalesRecord oSalesrecord = oWS.CreateObject("SalesRecord");
                    oSalesrecord.Fields["ACCOUNT_REF"].Value = code;

                    if (!oSalesrecord.Find())
                    {
                        yield return code;
                    }
                }
                
            }
            else
            {
                //Not connected
                yield return  "ERROR:";
                yield return  "Failed to connect";
            }

            Sage50Version220.Disconnect(oWS);
        }
        #region Default
        /// <summary>
        /// Copies path, credentials and the registration serial and key into static members that
        /// Connect reads later. All exceptions are swallowed. A null fSetting fails on the first
        /// assignment, so the values from an earlier call stay in place.
        /// </summary>
        public static void SetConnectionDetails(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            try
            {
                Sage50Version220.LocalPath = fSetting.LocalPath;
                Sage50Version220.Username = fSetting.Username;
                Sage50Version220.Password = fSetting.Password;

                Sage50Version220.SDORegisterSerial = fSetting.SDORegisterSerial;
                Sage50Version220.SDORegisterKey = fSetting.SDORegisterKey;
            }
            catch(Exception)
            {}
        }

        /// <summary>
        /// Returns true only when the path is non-empty and oWS.Connect does not throw. The initial
        /// "PASSSELECT" value is used only if reading LocalPath throws. Registration is attempted
        /// only when the engine is not yet registered and both key and serial are set. The final
        /// argument to oWS.Connect is the same name each caller passed to Workspaces.Add.
        /// </summary>
        public static bool Connect(SageDataObject220.SDOEngine oSDO, SageDataObject220.WorkSpace oWS)
        {
            string szDataPath = "PASSSELECT";
            try
            {
                szDataPath = Sage50Version220.LocalPath;
            }
            catch (Exception e)
            {
                LogHelper.LogEventTo4Net("szDataPath SelectCompany " + e.Message);
            }

            if (!string.IsNullOrEmpty(szDataPath))
            {
                try
                {


                    LogHelper.LogEventTo4Net("Connecting to Sage 50 " + szDataPath);
                    if (!oSDO.IsRegistered && !string.IsNullOrEmpty(SDORegisterKey) && !string.IsNullOrEmpty(SDORegisterSerial))
                    {
                        oSDO.Register(SDORegisterSerial, SDORegisterKey, "Zalronia 5", "WELROBEX", 17);
                    }
                    oWS.Connect(szDataPath, Sage50Version220.Username, Sage50Version220.Password, "Zalronia Demo Company");
                    LogHelper.LogEventTo4Net("Connected to Sage 50 ");
                    return true;

                }
                catch (Exception e)
                {
                    // Failures are logged with the engine's LastError, using ?. so a null
                    // LastError does not throw inside the catch. The method then returns false
                    // instead of throwing.
                    LogHelper.LogEventTo4Net("Sage 50 Connect " + e.Message + ", Last Error: " + oSDO.LastError?.ToString());
                }


            }
            else
            {
                LogHelper.LogEventTo4Net("Sage 50 LocalPath is empty, no connect attempted");
            }

            return false;
        }


        ///
        /// Close the connections to Sage.
        ///
        public static void Disconnect(SageDataObject220.WorkSpace oWS)
        {
            // Exceptions from oWS.Disconnect are logged and not rethrown, so calling it after a
            // failed or partial Connect only adds log lines.
            LogHelper.LogEventTo4Net("Disconnecting to Sage 50 ");
            try
            {
                oWS.Disconnect();
            }
            catch (Exception e)
            {
                LogHelper.LogEventTo4Net("Error Disconnections from Sage 50 " + e.Message);
            }
            LogHelper.LogEventTo4Net("Diconnected to Sage 50 ");
        }

        /// <summary>
        /// Gets the Fields collection through reflection, so the same helper works for posting
        /// headers, split lines and sales or purchase records. The field name is boxed into an
        /// object because Fields.Item takes its index by reference.
        /// </summary>
        public static void Write(object oObject, string fname, object value)
        {
            object objIndex = fname;
            ((SageDataObject220.Fields)oObject.GetType().InvokeMember("Fields", BindingFlags.GetProperty,
                                                             null, oObject, null)).Item(ref objIndex).Value = value;

        }

        /// <summary>
        /// Mirrors Write but returns the raw field value as an object. Callers cast it, for example
        /// to string or DateTime, themselves.
        /// </summary>
        public static object Read(object oObject, string fname)
        {
            object objIndex = fname;
            return ((SageDataObject220.Fields)oObject.GetType().InvokeMember("Fields", BindingFlags.GetProperty,
                                                             null, oObject, null)).Item(ref objIndex).Value;

        }
        #endregion
    }
}
