/*
 * Keeps the local account database and a Sage 50 company in step over the Sage Data Objects COM
 * interface: it creates customer records there, imports and pushes credit limit, on-stop and
 * status values, posts invoice lines and payments, caches the list of account statuses and checks
 * which account codes exist. Each public operation first copies connection settings into shared
 * static fields with SetConnectionDetails, then builds its own engine and workspace, calls Connect
 * and ends with Disconnect. Records are located by writing ACCOUNT_REF into a SalesRecord and
 * calling Find(false). The shared Write and Read helpers set and get header and split fields by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Finance.Payment;

using System.Reflection;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    /// <summary>
    /// Every method is static, and the connection values it sets are static too, so one set of
    /// settings is shared by all callers at any moment.
    /// </summary>
    public class Sage50Version260 : Sage50Core
    {
        /// <summary>
        /// Returns a status text: "Created Successfully", "The account could not be created", the
        /// already-exists text, or an error message. It returns an empty string when no local
        /// account has the id, when Connect fails, or when AddNew returns false.
        /// </summary>
        public static string CreateAccount(int accountId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {

            SetConnectionDetails(fSetting, dc);

            var result = "";

            // When the id has no local account, nothing touches Sage and the empty result is
            // returned.
            var account = AccountHelper.GetAccountFromAccountId(accountId, dc);

            if (account != null)
            {
                // Create the SDOEngine
                dynamic oSDO = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("313C6D6D-211B-426F-A3FE-9143E6A50EDC")));
                dynamic oWS = null;
                // The workspace is created before the try block so the catch can still pass it to
                // Disconnect.
                oWS = oSDO.Workspaces.Add("Zalronia Demo Company");
                try
                {


                    // With a failed connection no record is written, and the result stays empty.
                    if (Connect(oSDO, oWS))
                    {

                        dynamic o_SalesRecord = oWS.CreateObject("SalesRecord");
                        var acc = o_SalesRecord.Fields.Item("ACCOUNT_REF");
                        acc.Value = account.AccountNo;


                        // Find(false) uses the ACCOUNT_REF just written as the search key; a match
                        // means the code is already taken, so no new record is made.
                        if (!o_SalesRecord.Find(false))
                        {


                            if (o_SalesRecord.AddNew())
                            {
                                // The account reference is written again on the record that AddNew
                                // has just started, so the new record carries the local account
                                // number.
                                acc = o_SalesRecord.Fields.Item("ACCOUNT_REF"); acc.Value = account.AccountNo;
                                acc = o_SalesRecord.Fields.Item("NAME"); acc.Value = account.Name;

                                // Add Address
                                var address = AccountAddressHelper.GetFirstAddressForAccount(account.Id, dc);
                                if (address != null)
                                {
                                    acc = o_SalesRecord.Fields.Item("ADDRESS_1"); acc.Value = address.Line1;
                                    acc = o_SalesRecord.Fields.Item("ADDRESS_2"); acc.Value = address.Line2;
                                    acc = o_SalesRecord.Fields.Item("ADDRESS_3"); acc.Value = address.Line3;
                                    acc = o_SalesRecord.Fields.Item("ADDRESS_4"); acc.Value = address.Town;
                                    acc = o_SalesRecord.Fields.Item("ADDRESS_5"); acc.Value = address.Postcode;
                                    // Town is stored in ADDRESS_4 and Postcode in ADDRESS_5; the
                                    // country code is always set to GB, whatever the local address
                                    // holds.
                                    acc = o_SalesRecord.Fields.Item("COUNTRY_CODE"); acc.Value = "GB";
                                }

                                // Add first active Contact
                                var contact = account.Contacts.FirstOrDefault(a => !a.Deleted);
                                if (contact != null)
                                {
                                    acc = o_SalesRecord.Fields.Item("CONTACT_NAME"); acc.Value = contact.FirstName + " " + contact.Surname;
                                    acc = o_SalesRecord.Fields.Item("TELEPHONE"); acc.Value = contact.OfficeTel;
                                    acc = o_SalesRecord.Fields.Item("TELEPHONE_2"); acc.Value = contact.MobileTel;
                                    acc = o_SalesRecord.Fields.Item("E_MAIL"); acc.Value = contact.Email;
                                    acc = o_SalesRecord.Fields.Item("FAX"); acc.Value = contact.Fax;
                                }

                                // Nothing is saved in Sage until Update returns true.
                                if (o_SalesRecord.Update())
                                {
                                    result = "Created Successfully";
                                }
                                else
                                {
                                    result = "The account could not be created";
                                }
                            }//end If AddNew
                        }
                        else
                        {
                            result = "Already Exisits";
                        }



                    }
                }
                catch(Exception ex)
                {
                    // The error is logged against the account. The workspace is disconnected
                    // before returning, because this path skips the Disconnect after the try
                    // block.
                    LoggedDataHelper.Log(LogAction.Created, "Sage 50 AddNew() failed on acc:" + account.AccountNo + ", message:" + ex.Message, account.Id, null, account.Id.ToString(), LogType.Account, dc, true);
                    Disconnect(oWS);
                    return "Sage 50 AddNew() failed on acc:" + account.AccountNo + ", message:" + ex.Message;
                }

                Disconnect(oWS);
            }



            return result;
        }


        /// <summary>
        /// Imports every Sage sales record into the local store through CreateSage50AcccountBase,
        /// using the default new-account settings. Errors are logged and not rethrown.
        /// </summary>
        public static void GetAccounts(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Started");
            SetConnectionDetails(fSetting, dc);

            // Fills the local status table first when it is empty, since imported records refer to
            // statuses by id.
            if (!dc.SageAccountStatus.Select(a => a).Any())
            {
                GetAccountStatusus(fSetting, dc);
            }

            LogHelper.LogEventTo4Net("1");

            // Holds the name-exclusion text used for each record in the loop below.
            var s = SettingsHelper.LoadDefaultNewAccountSettings(dc);

            // Create the SDOEngine
            dynamic oSDO = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("313C6D6D-211B-426F-A3FE-9143E6A50EDC")));
            dynamic oWS = null;
            oWS = oSDO.Workspaces.Add("Zalronia Demo Company");

            LogHelper.LogEventTo4Net("4");
            try
            {


                if (Connect(oSDO, oWS))
                {

                    //Turn In progress flag on
                    SettingsHelper.SaveSetting("accountingsyncinprogress", "1", dc);

                    LogHelper.LogEventTo4Net("5");

                    dynamic o_SalesRecord = oWS.CreateObject("SalesRecord");


                    long i = 0;
                    // Sage records are 1-based: l runs from 1 up to Count inclusive, so with Count
                    // = 3 the records visited are 1, 2 and 3, and with Count = 0 the loop does not
                    // run. Count is read again on every pass.
                    for (int l = 1; !(l > o_SalesRecord.Count); l++)
                    {
                        o_SalesRecord.Move(l);

                        var accRef = (string)o_SalesRecord.Fields.Item("ACCOUNT_REF").Value.ToString();
                        LogHelper.LogEventTo4Net(l.ToString() + " - " + accRef.ToString());

                        // Records with a blank reference are skipped. An exception on any record
                        // ends the whole loop, so later records are not imported in that run.
                        if (!string.IsNullOrEmpty(accRef))
                        {
                            var name = (string)o_SalesRecord.Fields.Item("NAME").Value.ToString();
                            var address1 = (string)o_SalesRecord.Fields.Item("ADDRESS_1").Value.ToString();
                            var address2 = (string)o_SalesRecord.Fields.Item("ADDRESS_2").Value.ToString();
                            var address3 = (string)o_SalesRecord.Fields.Item("ADDRESS_3").Value.ToString();
                            var address4 = (string)o_SalesRecord.Fields.Item("ADDRESS_4").Value.ToString();
                            var address5 = (string)o_SalesRecord.Fields.Item("ADDRESS_5").Value.ToString();
                            var address6 = (string)o_SalesRecord.Fields.Item("COUNTRY_CODE").Value.ToString();
                            var contact = (string)o_SalesRecord.Fields.Item("CONTACT_NAME").Value.ToString();
                            var phone1 = (string)o_SalesRecord.Fields.Item("TELEPHONE").Value.ToString();
                            var phone2 = (string)o_SalesRecord.Fields.Item("TELEPHONE_2").Value.ToString();
                            var email = (string)o_SalesRecord.Fields.Item("E_MAIL").Value.ToString();
                            var fax = (string)o_SalesRecord.Fields.Item("FAX").Value.ToString();

                            var creditLimit = (string)o_SalesRecord.Fields.Item("CREDIT_LIMIT").Value.ToString();

                            var account_status = (string)o_SalesRecord.Fields.Item("ACCOUNT_STATUS").Value.ToString();
                            var account_on_hold = (string)o_SalesRecord.Fields.Item("ACCOUNT_ON_HOLD").Value.ToString();
                            var balance = (string)o_SalesRecord.Fields.Item("BALANCE").Value.ToString();

                            var inactive_flag = (string)o_SalesRecord.Fields.Item("INACTIVE_FLAG").Value.ToString();
                            var send_invoices_electronically = (string)o_SalesRecord.Fields.Item("SEND_INVOICES_ELECTRONICALLY").Value.ToString(); 


                            // The name is lower-cased but the setting is not, so the exclusion
                            // only matches when the setting is written in lower case. For example,
                            // "test" excludes "Test Ltd", while "Test" excludes nothing. An empty
                            // setting imports all names.
                            if (string.IsNullOrEmpty(s.AccountExcludeAccountWhereNameContains) || !name.ToLower().Contains(s.AccountExcludeAccountWhereNameContains))
                            {

                                // All values are passed as strings exactly as Sage returned them;
                                // the fixed "Sage50" argument goes along with each record.
                                Sage50.CreateSage50AcccountBase(s, accRef, name, address5, contact, email, phone1, phone2, address1, address2, address3, address4, send_invoices_electronically, balance, account_status, creditLimit, account_on_hold, inactive_flag, "Sage50", fSetting, dc);
                            }


                        }

                        i++;

                    }//end for

                }//end if can connect

            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net("Sage 50 GetAccounts() failed message: " + ex.Message + ex.StackTrace + ex.Source);
            }
            finally
            {
                // The finally block disconnects and clears the in-progress flag even when the
                // connection or the loop failed. This means the flag goes back to "0" on every
                // exit.
                Disconnect(oWS);
                SettingsHelper.SaveSetting("accountingsyncinprogress", "0", dc);
                LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Ended");
            }

        }


        /// <summary>
        /// With saveData true, it pushes the given credit limit and on-stop value to the Sage
        /// record for accRef and returns an empty result. With saveData false, it reads credit
        /// limit, status, on-hold and balance into the result. When the account is not found or
        /// Connect fails, it returns an empty result as well.
        /// </summary>
        public static CreditControlHelper.CreditControlValues SyncAccountValues(string accRef, bool saveData, object creditLimit, object onStop, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Started");
            SetConnectionDetails(fSetting, dc);

            var result = new CreditControlHelper.CreditControlValues();


            // Create the SDOEngine
            dynamic oSDO = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("313C6D6D-211B-426F-A3FE-9143E6A50EDC")));
            dynamic oWS = null;
            oWS = oSDO.Workspaces.Add("Zalronia Demo Company");


            if (Connect(oSDO, oWS))
            {


                dynamic o_SalesRecord = oWS.CreateObject("SalesRecord");

                dynamic acc = o_SalesRecord.Fields.Item("ACCOUNT_REF");
                acc.Value = accRef;

                if (o_SalesRecord.Find(false))
                {

                    // Each value is written only when the app config does not mark it as managed
                    // externally.
                    if (saveData)
                    {
                        if (o_SalesRecord.Edit())
                        {
                            // When credit limits are managed externally, the Sage credit limit is
                            // left as it is.
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal)
                            {
                                acc = o_SalesRecord.Fields.Item("CREDIT_LIMIT"); acc.Value = creditLimit;
                            }
                            if (!AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                acc = o_SalesRecord.Fields.Item("ACCOUNT_ON_HOLD"); acc.Value = onStop;
                                // onStop goes through Convert.ToBoolean, so a boolean, a non-zero
                                // number or "True" counts as on hold.
                                if (Convert.ToBoolean(onStop))
                                {
                                    var account_statusId = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit").Select(a => a.SageId).FirstOrDefault();
                                    if (account_statusId != null)
                                    {
                                        acc = o_SalesRecord.Fields.Item("ACCOUNT_STATUS"); acc.Value = account_statusId;
                                    }
                                    else
                                    {
                                        // Used when no cached status is named "Exceeded Credit
                                        // Limit". Clearing on-stop sets the status to 0.
                                        acc = o_SalesRecord.Fields.Item("ACCOUNT_STATUS"); acc.Value = 5;
                                    }
                                }
                                else
                                {
                                    acc = o_SalesRecord.Fields.Item("ACCOUNT_STATUS"); acc.Value = 0;
                                }
                            }


                            // Update is called only when at least one of the two values was
                            // written; when both are external, the record is left unsaved.
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal || !AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                o_SalesRecord.Update();
                            }

                        }
                    }
                    else
                    {
                        //CreditLimit 
                        var creditLimitO = (string)o_SalesRecord.Fields.Item("CREDIT_LIMIT").Value.ToString();

                        //Get Status
                        var account_statusId = (string)o_SalesRecord.Fields.Item("ACCOUNT_STATUS").Value.ToString();

                        //Account_onhold
                        var account_onhold = (string)o_SalesRecord.Fields.Item("ACCOUNT_ON_HOLD").Value.ToString();

                        //Balance
                        var balance = (string)o_SalesRecord.Fields.Item("BALANCE").Value.ToString();

                        // Blank fields leave the matching result property at its default. The
                        // decimal conversion uses the current culture.
                        if (!string.IsNullOrEmpty(creditLimitO))
                        {
                            result.CreditLimit = Convert.ToDecimal(creditLimitO);
                        }

                        if (!string.IsNullOrEmpty(account_statusId))
                        {
                            // The numeric status id is turned into its text through the cached
                            // status table; an id that is not cached gives null.
                            var status = dc.SageAccountStatus.Where(a => a.SageId == Convert.ToInt32(account_statusId)).Select(a => a.SageStatus).FirstOrDefault();

                            result.Status = status;
                        }

                        if (!string.IsNullOrEmpty(account_onhold))
                        {
                            // On-hold is parsed as a number first, so "1" becomes true and "0"
                            // becomes false.
                            result.OnStop = Convert.ToBoolean(Convert.ToInt16(account_onhold));
                        }

                        if (!string.IsNullOrEmpty(balance))
                        {
                            result.SalesLedgerBalanace = Convert.ToDecimal(balance);
                        }

                    }//end else - Save Data
                }

                Disconnect(oWS);
            }


            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Ended");
            return result;
        }

        /// <summary>
        /// Walks every Sage sales record that has a matching local account. For each of credit
        /// limit and on-stop, an external flag means Sage's value is copied into the local record;
        /// otherwise the local value is written back to Sage. Status is only ever read, when
        /// statusExternal is set. The balance and the last-sync time are always updated locally.
        /// </summary>
        public static void SyncAllAccountValues(bool creditLimitExternal, bool statusExternal, bool onStopExternal, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Started");
            LogHelper.LogEventTo4Net(string.Format("CreditLimit ext: {0}, Status ext: {1}, OnStop ext: {2}", creditLimitExternal, statusExternal, onStopExternal));

            SetConnectionDetails(fSetting, dc);

            var result = new CreditControlHelper.CreditControlValues();


            // Create the SDOEngine
            dynamic oSDO = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("313C6D6D-211B-426F-A3FE-9143E6A50EDC")));
            dynamic oWS = null;
            oWS = oSDO.Workspaces.Add("Zalronia Demo Company");

            try
            {


                if (Connect(oSDO, oWS))
                {




                    dynamic o_SalesRecord = oWS.CreateObject("SalesRecord");


                    // The loop uses the same 1-based walk as GetAccounts. An exception stops the
                    // remaining records, but accounts already submitted stay saved.
                    for (int l = 1; !(l > o_SalesRecord.Count); l++)
                    {
                        o_SalesRecord.Move(l);

                        var accRef = (string)o_SalesRecord.Fields.Item("ACCOUNT_REF").Value.ToString();

                        if (!string.IsNullOrEmpty(accRef))
                        {

                            Account account = AccountHelper.GetAccountFromAccountNo(accRef, dc);

                            if (account != null)
                            {


                                // A credit-control row is created on first sync so the fields
                                // below always have a target; its CreatedBy records the settings
                                // user.
                                if (account.CreditControl == null)
                                {
                                    account.CreditControl = new Zalronia.DataBase.CreditControl()
                                    {
                                        Created = DateTime.Now,
                                        CreatedBy = string.Format("SageVersion260 by {0}", fSetting.Username)
                                    };
                                }


                                // A change is logged with the old and new value before the local
                                // limit is overwritten; an unchanged value is set again without a
                                // log entry.
                                if (creditLimitExternal)
                                {
                                    //CreditLimit 
                                    var creditLimitO = (string)o_SalesRecord.Fields.Item("CREDIT_LIMIT").Value.ToString();
                                    if (!string.IsNullOrEmpty(creditLimitO))
                                    {

                                        if (account.CreditControl.CreditLimit != Convert.ToDecimal(creditLimitO))
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.CreditControl, account.Id.ToString(), "Credit Limit", account.CreditControl.CreditLimit.ToString(), creditLimitO, "Sage 50 Import", dc);
                                        }

                                        account.CreditControl.CreditLimit = Convert.ToDecimal(creditLimitO);
                                    }
                                }
                                else
                                {
                                    // The local limit is pushed into Sage in an Edit/Update pair
                                    // of its own, separate from the on-stop edit further down.
                                    if (o_SalesRecord.Edit())
                                    {
                                        dynamic acc = o_SalesRecord.Fields.Item("CREDIT_LIMIT"); acc.Value = account.CreditControl.CreditLimit;
                                        o_SalesRecord.Update();
                                    }
                                }

                                // The status text is looked up by the Sage id. An id that is not
                                // cached writes null into the local status.
                                if (statusExternal)
                                {
                                    //Get Status
                                    var account_statusId = (string)o_SalesRecord.Fields.Item("ACCOUNT_STATUS").Value.ToString();
                                    if (!string.IsNullOrEmpty(account_statusId))
                                    {
                                        var status = dc.SageAccountStatus.Where(a => a.SageId == Convert.ToInt32(account_statusId)).Select(a => a.SageStatus).FirstOrDefault();

                                        if (account.CreditControl.Status != status)
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.CreditControl, account.Id.ToString(), "Status", account.CreditControl.Status, status, "Sage 50 Import", dc);
                                        }

                                        account.CreditControl.Status = status;
                                    }
                                }

                                // On-hold text is converted through Int16 to bool, as in
                                // SyncAccountValues: "1" is on stop, "0" is not.
                                if (onStopExternal)
                                {
                                    //Account_onhold
                                    var account_onhold = (string)o_SalesRecord.Fields.Item("ACCOUNT_ON_HOLD").Value.ToString();
                                    if (!string.IsNullOrEmpty(account_onhold))
                                    {


                                        if (account.OnStop != Convert.ToBoolean(Convert.ToInt16(account_onhold)))
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.CreditControl, account.Id.ToString(), "On Stop", account.OnStop ? "Yes" : "No", !account.OnStop ? "Yes" : "No", "Sage 50 Import", dc);
                                        }

                                        account.OnStop = Convert.ToBoolean(Convert.ToInt16(account_onhold));
                                    }
                                }
                                else
                                {
                                    // The push uses the same rules as SyncAccountValues: when on
                                    // stop, the status becomes the cached "Exceeded Credit Limit"
                                    // id or 5; otherwise it becomes 0.
                                    if (o_SalesRecord.Edit())
                                    {
                                        dynamic acc = o_SalesRecord.Fields.Item("ACCOUNT_ON_HOLD"); acc.Value = account.OnStop;
                                        if (account.OnStop)
                                        {
                                            var account_statusId = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit").Select(a => a.SageId).FirstOrDefault();
                                            if (account_statusId != null)
                                            {
                                                acc = o_SalesRecord.Fields.Item("ACCOUNT_STATUS"); acc.Value = account_statusId;
                                            }
                                            else
                                            {
                                                acc = o_SalesRecord.Fields.Item("ACCOUNT_STATUS"); acc.Value = 5;
                                            }
                                        }
                                        else
                                        {
                                            acc = o_SalesRecord.Fields.Item("ACCOUNT_STATUS"); acc.Value = 0;
                                        }
                                        o_SalesRecord.Update();
                                    }
                                }

                                //Balance
                                var balance = (string)o_SalesRecord.Fields.Item("BALANCE").Value.ToString();
                                // A blank balance keeps the previous local balance.
                                if (!string.IsNullOrEmpty(balance))
                                {
                                    account.CreditControl.SalesLedgerBalance = Convert.ToDecimal(balance);
                                }

                                account.CreditControl.SalesLedgerLastSync = DateTime.Now;
                                // Changes are submitted once per account, so each record is saved
                                // as soon as it has been processed.
                                dc.SubmitChanges();
                            }
                        }

                    }//end for







                }
            }
            catch (Exception ex)
            {
                // Only the message is logged. The exception is not rethrown, and Disconnect below
                // still runs.
                LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Error " + ex.Message);
            }

            Disconnect(oWS);


            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Ended");
        }


        /// <summary>
        /// Posts one invoice or credit line as a single-split transaction against accRef, in the
        /// purchase or sales ledger as isPurchase selects. It returns true only when the
        /// transaction's Update succeeds; an account that is not found, a failed connection or an
        /// exception all give false.
        /// </summary>
        public static bool PostInvoiceItem(bool isPurchase, string accRef, string invoiceNo, string postHeaderRef, DateTime date, string type, double nett, string vat, int vatCode, string nominalCode, string deptNo, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));

            SetConnectionDetails(fSetting, dc);

            // Create the SDOEngine
            dynamic oSDO = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("313C6D6D-211B-426F-A3FE-9143E6A50EDC")));
            dynamic oWS = null;
            oWS = oSDO.Workspaces.Add("Zalronia Demo Company");

            bool result = false;

            try
            {


                if (Connect(oSDO, oWS))
                {
                    dynamic o_SalesRecord = null;
                    if (isPurchase)
                    {
                        o_SalesRecord = oWS.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        o_SalesRecord = oWS.CreateObject("SalesRecord");
                    }
                    // A type code other than SI, SC, PI, PC, JC or JD falls back to a sales
                    // invoice.
                    SageDataObject260.TransType trans_type = SageDataObject260.TransType.sdoSI;
                    switch (type)
                    {
                        case "SI":
                            trans_type = SageDataObject260.TransType.sdoSI;
                            break;
                        case "SC":
                            trans_type = SageDataObject260.TransType.sdoSC;
                            break;
                        case "PI":
                            trans_type = SageDataObject260.TransType.sdoPI;
                            break;
                        case "PC":
                            trans_type = SageDataObject260.TransType.sdoPC;
                            break;
                        case "JC":
                            trans_type = SageDataObject260.TransType.sdoJC;
                            break;
                        case "JD":
                            trans_type = SageDataObject260.TransType.sdoJD;
                            break;


                    }


                    dynamic o_TransactionPostSage = oWS.CreateObject("TransactionPost");

                    o_SalesRecord.Fields.Item("ACCOUNT_REF").Value = accRef;
                    // When the account is not found, nothing is posted and the result stays false.
                    if (o_SalesRecord.Find(false))
                    {
                        Write(o_TransactionPostSage.Header, "ACCOUNT_REF", (string)Read(o_SalesRecord, "ACCOUNT_REF"));

                        Write(o_TransactionPostSage.Header, "DATE", date);
                        Write(o_TransactionPostSage.Header, "POSTED_DATE", DateTime.Today);
                        Write(o_TransactionPostSage.Header, "TYPE", (Byte)trans_type);

                        Write(o_TransactionPostSage.Header, "DETAILS", postHeaderRef);
                        Write(o_TransactionPostSage.Header, "INV_REF", invoiceNo);

                        dynamic oSplit = o_TransactionPostSage.Items.Add();
                        // The split's TYPE and DATE are read back from the header, so both always
                        // match what was just written there.
                        Write(oSplit, "TYPE", Read(o_TransactionPostSage.Header, "TYPE"));
                        Write(oSplit, "DATE", (DateTime)Read(o_TransactionPostSage.Header, "DATE"));
                        Write(oSplit, "NOMINAL_CODE", nominalCode);

                        // The department number is written only when the "ccincludedeptnosage"
                        // setting is true; a missing setting counts as false.
                        if(SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
                        {
                            Write(oSplit, "DEPT_NUMBER", deptNo);
                        }

                        // Invoice and credit types also take a tax amount, but only when vat is
                        // non-empty; the vat text is parsed as a double. Journal types get only
                        // the tax code and net amount.
                        switch (trans_type)
                        {
                            case SageDataObject260.TransType.sdoSI:
                            case SageDataObject260.TransType.sdoPI:
                            case SageDataObject260.TransType.sdoSC:
                            case SageDataObject260.TransType.sdoPC:
                                Write(oSplit, "TAX_CODE", (Int16)vatCode);
                                Write(oSplit, "NET_AMOUNT", nett);
                                if (!string.IsNullOrEmpty(vat))
                                {
                                    Write(oSplit, "TAX_AMOUNT", Convert.ToDouble(vat));
                                }
                                break;
                            case SageDataObject260.TransType.sdoJC:
                            case SageDataObject260.TransType.sdoJD:
                                Write(oSplit, "TAX_CODE", (Int16)vatCode);
                                Write(oSplit, "NET_AMOUNT", nett);
                                break;
                        }


                        // On failure, the engine's LastError code and text are logged, together
                        // with the invoice, nominal, account and type.
                        result = o_TransactionPostSage.Update();
                        if (!result)
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}", oSDO.LastError.Code + "-" + oSDO.LastError.Text, invoiceNo, nominalCode, accRef, trans_type));
                        }
                        else
                        {

                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1},  Acc: {2},  Type: {3}", invoiceNo, nominalCode, accRef, trans_type));
                        }



                    }
                    else
                    {
                        LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() cannot find account: {0}", accRef));
                    }

                    // Disconnect is reached only after a successful connection inside the try
                    // block.
                    Disconnect(oWS);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}", oSDO.LastError.Code + "-" + oSDO.LastError.Text, accRef, invoiceNo, ex.Message, type));
            }


            return result;
        }

        /// <summary>
        /// Returns the text of the Sage field named by key for the local account with the given id.
        /// It returns an empty string when the account is missing, Connect fails or Sage has no
        /// matching record.
        /// </summary>
        public static string GetSalesRecordItem(int accountId, string key, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            SetConnectionDetails(fSetting, dc);

            var value = "";

            var account = AccountHelper.GetAccountFromAccountId(accountId, dc);

            if (account != null)
            {

                // Create the SDOEngine
                dynamic oSDO = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("313C6D6D-211B-426F-A3FE-9143E6A50EDC")));
                dynamic oWS = null;
                oWS = oSDO.Workspaces.Add("Zalronia Demo Company");


                if (Connect(oSDO, oWS))
                {
                    dynamic o_SalesRecord = oWS.CreateObject("SalesRecord");
                    o_SalesRecord.Fields.Item("ACCOUNT_REF").Value = account.AccountNo;

                    if (o_SalesRecord.Find(false))
                    {
                        // An unknown key is rejected by Fields.Item, and the exception reaches the
                        // caller.
                        value = (string)o_SalesRecord.Fields.Item(key).Value.ToString();
                    }

                    Disconnect(oWS);
                }

            }

            return value;

        }


        /// <summary>
        /// Rebuilds the local status table from Sage's account status list. Errors are logged, not
        /// rethrown.
        /// </summary>
        public static void GetAccountStatusus(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Starting Sage 50 GetAccountStatusus() Started");

            SetConnectionDetails(fSetting, dc);

            try
            {
                // Create the SDOEngine
                dynamic oSDO = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("313C6D6D-211B-426F-A3FE-9143E6A50EDC")));
                dynamic oWS = null;
                oWS = oSDO.Workspaces.Add("Zalronia Demo Company");

                if (Connect(oSDO, oWS))
                {
                    LogHelper.LogEventTo4Net("GetAccountStatusus() Starting sync of data");

                    try
                    {

                        dynamic o_AccountStatus = oWS.CreateObject("AccountStatusData");


                        o_AccountStatus.Open(SageDataObject260.OpenMode.sdoRead);

                        //Delete old satuses
                        var oldSages = dc.SageAccountStatus.Select(a => a);
                        // The old rows are deleted and committed before any new row is read. If
                        // the read loop throws, the table is left without the old rows.
                        dc.SageAccountStatus.DeleteAllOnSubmit(oldSages);
                        dc.SubmitChanges();



                        // Count() is called as a method here, unlike Count on SalesRecord, and the
                        // loop is 1-based up to Count inclusive.
                        for (int l = 1; !(l > o_AccountStatus.Count()); l++)
                        {
                            o_AccountStatus.Read(l);
                            var status = (string)o_AccountStatus.Fields.Item("STATUS").Value.ToString();

                            if(!string.IsNullOrEmpty(status))
                            {
                                // SageId is the record position minus one, so record 1 is stored
                                // as id 0 and record 6 as id 5. Blank entries are skipped but
                                // still use up their position, which keeps the ids aligned with
                                // the Sage list.
                                dc.SageAccountStatus.InsertOnSubmit(new SageAccountStatus { SageId = (l - 1), SageStatus = (string)o_AccountStatus.Fields.Item("STATUS").Value.ToString() });
                            }

                        }

                        //Save all the records to DC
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

        /// <summary>
        /// Posts each payment as its own transaction, with a new engine and connection for every
        /// payment. A payment is marked as posted locally only when Sage accepts it. A payment
        /// whose account is not found is skipped without a log entry.
        /// </summary>
        public static void SyncPayments(List<PaymentHelper.PaymentDetailPosting> payments, string userId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("SyncPayments Started");

            SetConnectionDetails(fSetting, dc);

            foreach (var payment in payments)
            {


                // Create the SDOEngine
                dynamic oSDO = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("313C6D6D-211B-426F-A3FE-9143E6A50EDC")));
                dynamic oWS = null;
                oWS = oSDO.Workspaces.Add("Zalronia Demo Company");

                if (Connect(oSDO, oWS))
                {
                    dynamic o_TransactionPostSage = oWS.CreateObject("TransactionPost");

                    dynamic o_SalesRecord = oWS.CreateObject("SalesRecord");

                    o_SalesRecord.Fields.Item("ACCOUNT_REF").Value = payment.AccountCode;

                    // Without a matching account, the payment is not posted and remains
                    // unconfirmed locally.
                    if (o_SalesRecord.Find(false))
                    {
                        Write(o_TransactionPostSage.Header, "ACCOUNT_REF", (string)Read(o_SalesRecord, "ACCOUNT_REF"));

                        Write(o_TransactionPostSage.Header, "DATE", payment.PaymentDate);
                        Write(o_TransactionPostSage.Header, "POSTED_DATE", DateTime.Today);
                        // The SagePostSaType setting picks between the two transaction types, and
                        // the same choice is made again for the split so header and split agree.
                        if (fSetting.SagePostSaType)
                        {
                            Write(o_TransactionPostSage.Header, "TYPE", (Byte)SageDataObject260.TransType.sdoSA);
                        }
                        else
                        {
                            Write(o_TransactionPostSage.Header, "TYPE", (Byte)SageDataObject260.TransType.sdoSR);
                        }
                        Write(o_TransactionPostSage.Header, "DETAILS", payment.Description);
                        // The invoice reference is the payment id with a fixed prefix, for example
                        // id 42 gives "W5 42".
                        Write(o_TransactionPostSage.Header, "INV_REF", "W5 " + payment.Id);
                        Write(o_TransactionPostSage.Header, "BANK_CODE", fSetting.BankCode);


                        dynamic oSplit = o_TransactionPostSage.Items.Add();


                        if (fSetting.SagePostSaType)
                        {
                            Write(oSplit, "TYPE", (Byte)SageDataObject260.TransType.sdoSA);
                        }
                        else
                        {
                            Write(oSplit, "TYPE", (Byte)SageDataObject260.TransType.sdoSR);
                        }
                        // Every payment is posted with this fixed tax code and a zero tax amount,
                        // so the net amount is the full payment value.
                        Write(oSplit, "TAX_CODE", (Int16)9);
                        Write(oSplit, "NET_AMOUNT", payment.Value);
                        Write(oSplit, "TAX_AMOUNT", 0d);

                        Write(oSplit, "DATE", (DateTime)Read(o_TransactionPostSage.Header, "DATE"));
                        Write(oSplit, "DETAILS", (string)Read(o_TransactionPostSage.Header, "DETAILS"));


                        // Only a successful Update confirms the payment through PaymentHelper; a
                        // failed one is logged against the account and stays unposted.
                        if (o_TransactionPostSage.Update())
                        {

                            PaymentHelper.ConfirmPaymentIsPosted(payment.Id, userId, dc);

                            LogHelper.Log(LogAction.Record_Posted, "Posted Payment Complete" + payment.Id.ToString(), payment.AccountId, null, payment.Id.ToString(), LogType.Account, dc);
                        }
                        else
                        {
                            LogHelper.Log(LogAction.Record_Posted, "Posted Payment Failed" + payment.Id.ToString(), payment.AccountId, null, payment.Id.ToString(), LogType.Account, dc);
                        }
                    }

                    Disconnect(oWS);
                }
            }

            LogHelper.LogEventTo4Net("SyncPayments Finished");
        }


        /// <summary>
        /// Yields each code that has no Sage sales record. On a connection failure, it yields the
        /// two texts "ERROR:" and "Failed to connect" in its place. Being an iterator, none of this
        /// runs until the result is enumerated, and Disconnect runs only when enumeration reaches
        /// the end.
        /// </summary>
        public static IEnumerable<string> CheckAccountsExist(string[] accountCodes, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            SetConnectionDetails(fSetting, dc);

            dynamic oSDO = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("313C6D6D-211B-426F-A3FE-9143E6A50EDC")));
            dynamic oWS = null;
            oWS = oSDO.Workspaces.Add("Zalronia Demo Company");

            // A fresh SalesRecord is created for each code, so each Find starts from a clean key.
            if (Connect(oSDO, oWS))
            {
                foreach (var code in accountCodes)
                {
                    dynamic oSalesrecord = oWS.CreateObject("SalesRecord");

                    oSalesrecord.Fields.Item("ACCOUNT_REF").Value = code;
                    if (!oSalesrecord.Find(false))
                    {
                        yield return code;
                    }
                }
            }
            else
            {
                // Callers can tell this failure result from missing codes by its first item.
                yield return "ERROR:";
                yield return "Failed to connect";
            }

            // An enumeration stopped early, for example with First(), never reaches this line.
            Disconnect(oWS);
        }

        /// <summary>
        /// Copies the path, credentials and registration values from the settings into the static
        /// fields read by Connect. Every public operation calls it before connecting. Any exception
        /// is swallowed, for example with a null fSetting, and the values from the previous call
        /// are kept.
        /// </summary>
        public static void SetConnectionDetails(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            try
            {
                // These assignments run in order, so a failure part-way leaves the earlier fields
                // updated and the later ones as they were.
                LocalPath = fSetting.LocalPath;
                Username = fSetting.Username;
                Password = fSetting.Password;
                SDORegisterSerial = fSetting.SDORegisterSerial;
                SDORegisterKey = fSetting.SDORegisterKey;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns true once the workspace connects to the data path in LocalPath with the stored
        /// credentials. It returns false, after logging, when the path is empty or when
        /// registration or connection throws.
        /// </summary>
        public static bool Connect(SageDataObject260.SDOEngine oSDO, SageDataObject260.WorkSpace oWS)
        {

            // The initial value stays only if reading LocalPath throws; an empty LocalPath still
            // leads to no connect attempt.
            var path = "PASSSELECT";


            try
            {
                path = LocalPath;
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net("szDataPath SelectCompany " + ex.Message);
            }

            // A null or empty path means no connection is tried at all.
            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    LogHelper.LogEventTo4Net("Connecting to Sage 50 " + path);

                    // The engine is registered only when it is not yet registered and both the
                    // serial and the key are non-empty; otherwise the connection is tried
                    // unregistered.
                    if(!oSDO.IsRegistered && !string.IsNullOrEmpty(SDORegisterKey) && !string.IsNullOrEmpty(SDORegisterSerial))
                    {
                        oSDO.Register(SDORegisterSerial, SDORegisterKey, "Zalronia 5", "WELROBEX", 17);
                    }

                    ((SageDataObject260.IWorkSpace)oWS).Connect(path, Username, Password, "Zalronia Demo Company");
                    LogHelper.LogEventTo4Net("Connected to Sage 50 ");
                    return true;
                }
                catch (Exception ex)
                {
                    // Exceptions from registration and from connecting are both caught here, and
                    // the engine's LastError is included in the log.
                    LogHelper.LogEventTo4Net("Sage 50 Connect " + ex.Message + ", Last Error: " + oSDO.LastError);
                }
            }
            else
            {
                LogHelper.LogEventTo4Net("Sage 50 LocalPath is empty, no connect attempted");
            }

            return false;
        }

        /// <summary>
        /// Errors while disconnecting are logged and swallowed, so callers can call this in cleanup
        /// paths without any failure reaching them.
        /// </summary>
        public static void Disconnect(SageDataObject260.WorkSpace oWS)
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
        /// Gets the object's Fields collection by late-bound reflection and sets the named field.
        /// This works the same for a record, a transaction header or a split. Fields.Item takes its
        /// name by ref, hence the object copy of fname.
        /// </summary>
        public static void Write(object oObject, string fname, object value)
        {
            object name = fname;
            var f = ((SageDataObject260.Fields)oObject.GetType().InvokeMember("Fields", BindingFlags.GetProperty, null, oObject, null)).Item(ref name);
            f.Value = value;
        }

        /// <summary>
        /// Reads a field the same way Write sets one and returns the raw value, which callers cast
        /// to string or DateTime as needed.
        /// </summary>
        public static object Read(object oObject, string fname)
        {
            object name = fname;
            var f = ((SageDataObject260.Fields)oObject.GetType().InvokeMember("Fields", BindingFlags.GetProperty, null, oObject, null)).Item(ref name);

            return f.Value;
        }

    }
}
