/*
 * Links local accounts with a Sage 50 company through the SDO COM objects. It creates customer
 * sales records, imports sales ledger customers into local accounts, syncs credit limit, on-stop,
 * status and balance in either direction, posts invoice lines and payments, and checks whether
 * account references exist. Each operation first calls SetConnectionDetails, which copies the path
 * and credentials into the static LocalPath, Username and Password fields of Sage50Core. It then
 * builds an SDOEngine and a workspace, and Connect reads those statics, so the details must be set
 * before connecting. Numeric Sage statuses are turned into text through the local
 * SageAccountStatus table, which GetAccountStatusus fills. Write and Read reach the Fields
 * collection of any SDO object by reflection, so transaction headers, split lines and records
 * share one helper pair.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Linq;
using System.Runtime.InteropServices;
using System.Web;
using FenbeNia.Finance.Payment;
using Zalronia.Core;
using Zalronia.DataBase;
using SageDataObject150;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    /// <summary>
    /// Sage 50 version 15 SDO operations, covering customer create and import, credit control field
    /// sync, and invoice and payment posting. Each public method opens and closes its own workspace
    /// connection.
    /// </summary>
    public partial class Sage50Version150 : Sage50Core
    {
        /// <summary>
        /// Creates a customer record in the sales ledger for a local account, looked up by id. It
        /// returns "" when the account is missing, when Connect fails or when AddNew returns false.
        /// It returns "Already Exisits" when a record with the account number is found, a success
        /// or failure text depending on Update, or, after any exception, the error message prefixed
        /// with the account number.
        /// </summary>
        public static string CreateAccount(int accountId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            SetConnectionDetails(fSetting);
            string result = "";
            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);

            if (account != null)
            {
                SDOEngine oSDO = new SDOEngine();

                // The same literal is later passed to oWS.Connect as the company name, so the
                // workspace and the connection refer to the same name.
                WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
                try
                {
                    if (Connect(oSDO, oWS))
                    {
                        SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");

                        // The key field must be assigned before Find, because Find searches on the
                        // values already placed in the record's fields.
                        oSalesrecord.Fields["ACCOUNT_REF"].Value = account.AccountNo;

                        if (!oSalesrecord.Find(false))
                        {
                            //create
                            if (oSalesrecord.AddNew())
                            {
                                //account
                                oSalesrecord.Fields["ACCOUNT_REF"].Value = account.AccountNo;
                                oSalesrecord.Fields["NAME"].Value = account.Name;

                                //address
                                Address address = AccountAddressHelper.GetFirstAddressForAccount(account.Id, dc);
                                // Address fields are written only when the account has an address.
                                // The town goes into ADDRESS_4 and the postcode into ADDRESS_5,
                                // and COUNTRY_CODE is set to "GB" whenever an address is written.
                                if (address != null)
                                {
                                    oSalesrecord.Fields["ADDRESS_1"].Value = address.Line1;
                                    oSalesrecord.Fields["ADDRESS_2"].Value = address.Line2;
                                    oSalesrecord.Fields["ADDRESS_3"].Value = address.Line3;
                                    oSalesrecord.Fields["ADDRESS_4"].Value = address.Town;
                                    oSalesrecord.Fields["ADDRESS_5"].Value = address.Postcode;
                                    oSalesrecord.Fields["COUNTRY_CODE"].Value = "GB";
                                }

                                //contact
                                Contact contact = account.Contacts.Where(a => a.Deleted == false).FirstOrDefault();
                                // Only the first contact not marked deleted is used. The contact
                                // name joins first name and surname with one space, e.g. "Ann" and
                                // "Lee" become "Ann Lee".
                                if (contact != null)
                                {
                                    oSalesrecord.Fields["CONTACT_NAME"].Value = contact.FirstName + " " + contact.Surname;
                                    oSalesrecord.Fields["TELEPHONE"].Value = contact.OfficeTel;
                                    oSalesrecord.Fields["TELEPHONE_2"].Value = contact.MobileTel;
                                    oSalesrecord.Fields["E_MAIL"].Value = contact.Email;
                                    oSalesrecord.Fields["FAX"].Value = contact.Fax;
                                }
                                      
                                // Update commits the new record, and only its boolean result
                                // decides which message is returned.
                                if (oSalesrecord.Update())
                                {
                                    result = "Created Successfully";
                                }
                                else
                                {
                                    result = "The account could not be created";
                                }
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

                    // The error is logged against the account id, and the workspace is
                    // disconnected here because the return skips the Disconnect after the try
                    // block.
                    LoggedDataHelper.Log(LogAction.Error, "Sage 50 AddNew() failed on acc:" + account.AccountNo + ", message:" + ex.Message, account.Id, null, account.Id.ToString(), Zalronia.Core.LogType.AccountFinance, dc);
                    Disconnect(oWS);
                    return "Sage 50 AddNew() failed on acc:" + account.AccountNo + ", message:" + ex.Message;

                }
                Disconnect(oWS);
            }


            return result;
        }

        /// <summary>
        /// Imports every customer in the sales ledger into local accounts through
        /// Sage50.CreateSage50AcccountBase, with optional exclusion by name. It sets the
        /// "accountingsyncinprogress" setting while records are read and stops early if a posting
        /// run begins.
        /// </summary>
        public static void GetAccounts(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Started");
            SetConnectionDetails(fSetting);

            // When the local status table has no rows, it is filled first, so status data exists
            // before any record is imported. GetAccountStatusus opens and closes its own
            // connection before this method opens another.
            if (!dc.SageAccountStatus.Select(a => a).Any())
            {
                GetAccountStatusus(fSetting, dc);
            }
            LogHelper.LogEventTo4Net("1");
            // load the setting for the defaults
            SettingsHelper.DefaultNewAccountSettings defaults = SettingsHelper.LoadDefaultNewAccountSettings(dc);
            SDOEngine oSDO = new SDOEngine();

            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
            LogHelper.LogEventTo4Net("4");

            try
            {
                if (Connect(oSDO, oWS))
                {
                    // The in-progress flag is raised only after a successful connect. It is reset
                    // to "0" after the catch block, so it is cleared whether the loop finishes,
                    // breaks or throws.
                    SettingsHelper.SaveSetting("accountingsyncinprogress", "1", dc);
                    LogHelper.LogEventTo4Net("5");
                    SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");

                    // SDO record positions are 1-based, so the loop runs from 1 to Count
                    // inclusive. Move(i) positions the record before any field is read.
                    for (int i = 1; i <= oSalesrecord.Count; i++)
                    {
                        // The posting flag is reloaded for every record, so a posting run started
                        // mid-import stops the loop before the next record is read. A missing or
                        // unparseable setting counts as false.
                        if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingruninprogress", dc), false))
                        {
                            oSalesrecord.Move(i);
                            string acc = oSalesrecord.Fields["ACCOUNT_REF"].Value.ToString();
                            LogHelper.LogEventTo4Net(i.ToString() + " - " + acc);

                            // Records with an empty account reference are skipped entirely.
                            if (!string.IsNullOrEmpty(acc))
                            {
                                string name = oSalesrecord.Fields["NAME"].Value.ToString();
                                string addr1 = oSalesrecord.Fields["ADDRESS_1"].Value.ToString();
                                string addr2 = oSalesrecord.Fields["ADDRESS_2"].Value.ToString();
                                string addr3 = oSalesrecord.Fields["ADDRESS_3"].Value.ToString();
                                string addr4 = oSalesrecord.Fields["ADDRESS_4"].Value.ToString();
                                string addr5 = oSalesrecord.Fields["ADDRESS_5"].Value.ToString();
                                string countryCode = oSalesrecord.Fields["COUNTRY_CODE"].Value.ToString();
                                string contact = oSalesrecord.Fields["CONTACT_NAME"].Value.ToString();
                                string tel = oSalesrecord.Fields["TELEPHONE"].Value.ToString();
                                string tel2 = oSalesrecord.Fields["TELEPHONE_2"].Value.ToString();
                                string email = oSalesrecord.Fields["E_MAIL"].Value.ToString();
                                string fax = oSalesrecord.Fields["FAX"].Value.ToString();
                                string creditlimit = oSalesrecord.Fields["CREDIT_LIMIT"].Value.ToString();
                                string account_statusId = oSalesrecord.Fields["ACCOUNT_STATUS"].Value.ToString();
                                string accountOnHold = oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                                string balance = oSalesrecord.Fields["BALANCE"].Value.ToString();
                                string emailAttachment = oSalesrecord.Fields["SEND_INVOICES_ELECTRONICALLY"].Value.ToString();

                                // A record is skipped only when exclusion text is configured and
                                // appears in the lowercased name. For example, exclusion "closed"
                                // skips "Old Shop (CLOSED)", because its lowercased form contains
                                // "closed". An empty exclusion imports every named record.
                                if (string.IsNullOrEmpty(defaults.AccountExcludeAccountWhereNameContains) || !name.ToLower().Contains(defaults.AccountExcludeAccountWhereNameContains))
                                {
                                    // All values are passed as the raw field strings, including
                                    // balance, status id, credit limit and on-hold, so any
                                    // conversion happens in the callee. ADDRESS_5 is passed
                                    // straight after the name.
                                    Sage50.CreateSage50AcccountBase(
                                        defaults,
                                        acc, name,
                                        addr5, contact,
                                        email, tel, tel2,
                                        addr1, addr2, addr3, addr4,
                                        emailAttachment,
                                        balance,
                                        account_statusId,
                                        creditlimit,
                                        accountOnHold,
                                        "","Sage50",
                                        fSetting,
                                        dc);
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
                // Exceptions are only logged. Control still reaches Disconnect and the flag reset
                // below.
                LogHelper.LogEventTo4Net("Sage 50 GetAccounts() failed message: " + ex.Message + ex.StackTrace + ex.Source);
            }
            Disconnect(oWS);
            SettingsHelper.SaveSetting("accountingsyncinprogress", "0", dc);
            LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Ended");
        }


        /// <summary>
        /// Works in two modes chosen by saveData. When true, it writes the given credit limit and
        /// on-stop values into the matching sales record, except for fields configured as external,
        /// and returns empty values. When false, it reads credit limit, status text, on-hold and
        /// balance into the returned object. If the connection or the lookup fails, the returned
        /// values are left at their defaults.
        /// </summary>
        public static CreditControlHelper.CreditControlValues SyncAccountValues(string accRef,bool saveData, object creditLimit, object onStop, FenbeNia.Finance.CreditControl.FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Started");
            SetConnectionDetails(fSetting);
            CreditControlHelper.CreditControlValues accountValues = new CreditControlHelper.CreditControlValues();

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
                        if (oSalesrecord.Edit())
                        {
                            // When the credit limit is configured as external, the ledger value is
                            // left untouched and only the local side follows it.
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal)
                            {
                                oSalesrecord.Fields["CREDIT_LIMIT"].Value = creditLimit;
                            }

                            if (!AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value = onStop;

                                // set status
                                // sage has no status, we are going to use this to set to the closeist properly
                                if (Convert.ToBoolean(onStop))
                                {
                                    // pull if there is something configured for credit credit limit
                                    // if not change to 'exceeded credit limit'
                                    int? sageId = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit").Select(a => a.SageId).FirstOrDefault();
                                    if (sageId != null)
                                    {
                                        oSalesrecord.Fields["ACCOUNT_STATUS"].Value = sageId;
                                    }
                                    else
                                    {
                                        oSalesrecord.Fields["ACCOUNT_STATUS"].Value = 5; // Exceeded Credit Limit 
                                    }
                                }
                                else
                                {
                                    oSalesrecord.Fields["ACCOUNT_STATUS"].Value = 0; // Normal
                                }
                            }

                            // always save as update may be needed to trigger credit warning above
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal || !AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                oSalesrecord.Update();
                            }
                        }

                    }
                    else
                    {
                        // In read mode each field is converted only when its text is non-empty, so
                        // empty fields keep the defaults of CreditControlValues.
                        string creditLimitText = oSalesrecord.Fields["CREDIT_LIMIT"].Value.ToString();
                        if (!string.IsNullOrEmpty(creditLimitText))
                        {
                            accountValues.CreditLimit = Convert.ToDecimal(creditLimitText);
                        }

                        // Sage does not have status so we are going to 
                        // check data and set it accordingly

                        string account_statusId = oSalesrecord.Fields["ACCOUNT_STATUS"].Value.ToString();
                        if (!string.IsNullOrEmpty(account_statusId))
                        {
                            // The numeric status is translated through the local table. An id with
                            // no matching row yields a null Status.
                            string sage_status = (from a in dc.SageAccountStatus
                                                  where a.SageId == Convert.ToInt32(account_statusId)
                                                  select a.SageStatus).FirstOrDefault();

                            accountValues.Status = sage_status;
                        }

                        string accountOnHold = oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                        if (!string.IsNullOrEmpty(accountOnHold))
                        {
                            // On-hold text goes through Int16 before bool, so "1" becomes true and
                            // "0" becomes false.
                            accountValues.OnStop = Convert.ToBoolean(Convert.ToInt16(accountOnHold));
                        }

                        string balance = oSalesrecord.Fields["BALANCE"].Value.ToString();
                        if (!string.IsNullOrEmpty(balance))
                        {
                            accountValues.SalesLedgerBalanace = Convert.ToDecimal(balance);
                        }
                    }
                }

                Disconnect(oWS);
            }
            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Ended");
            return accountValues;
        }

        /// <summary>
        /// Walks every sales record whose reference matches a local account number and syncs credit
        /// control fields field by field. For each flag, true copies the ledger value into the
        /// local account, logging the change first, and false pushes the local value into the
        /// ledger. The balance is always copied from the ledger, the sync time is stamped, and
        /// changes are submitted per account.
        /// </summary>
        public static void SyncAllAccountValues(bool creditLimitExternal,bool statusExternal, bool onStopExternal, FenbeNia.Finance.CreditControl.FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Started");
            LogHelper.LogEventTo4Net(string.Format("CreditLimit ext: {0}, Status ext: {1}, OnStop ext: {2}", creditLimitExternal, statusExternal, onStopExternal));
            SetConnectionDetails(fSetting);
            CreditControlHelper.CreditControlValues accountValues = new CreditControlHelper.CreditControlValues();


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
                        string acc = oSalesrecord.Fields["ACCOUNT_REF"].Value.ToString();
                        if (!string.IsNullOrEmpty(acc))
                        {
                            Account account = AccountHelper.GetAccountFromAccountNo(acc, dc);
                            if (account != null)
                            {
                                if (account.CreditControl == null)
                                {
                                    // A credit control row is created on demand, with CreatedBy
                                    // recording the finance user name, so the fields below always
                                    // have a target.
                                    account.CreditControl = new Zalronia.DataBase.CreditControl() { Created = DateTime.Now, CreatedBy = string.Format("SageVersion150 by {0}", fSetting.Username) };
                                }

                                // credit limit
                                if (creditLimitExternal)
                                {
                                    string creditLimitText = oSalesrecord.Fields["CREDIT_LIMIT"].Value.ToString();
                                    if (!string.IsNullOrEmpty(creditLimitText))
                                    {
                                        // The change is logged only when the values differ, and
                                        // before assignment, so the old value is recorded. For
                                        // example, a local 500 and ledger text "750.00" log 500 as
                                        // old and "750.00" as new.
                                        if (account.CreditControl.CreditLimit != Convert.ToDecimal(creditLimitText))
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.CreditControl, account.Id.ToString(), "Credit Limit", account.CreditControl.CreditLimit.ToString(), creditLimitText, "Sage 50 Import", dc);
                                        }
                                        account.CreditControl.CreditLimit = Convert.ToDecimal(creditLimitText);
                                    }
                                }
                                else
                                {
                                    // Local wins here: Edit opens the record, the local limit is
                                    // written, and Update commits it. If Edit returns false,
                                    // nothing is pushed.
                                    if(oSalesrecord.Edit())
                                    {
                                        oSalesrecord.Fields["CREDIT_LIMIT"].Value = account.CreditControl.CreditLimit;
                                        oSalesrecord.Update();
                                    }
                                }

                                // status
                                if (statusExternal)
                                {
                                    string account_statusId = oSalesrecord.Fields["ACCOUNT_STATUS"].Value.ToString();
                                    if (!string.IsNullOrEmpty(account_statusId))
                                    {
                                        // An unknown status id gives null, which is compared,
                                        // logged and stored like any other text.
                                        string sage_status = dc.SageAccountStatus.Where(a => a.SageId == Convert.ToInt32(account_statusId)).Select(a => a.SageStatus).FirstOrDefault();
                                        if (account.CreditControl.Status != sage_status)
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.CreditControl, account.Id.ToString(), "Status", account.CreditControl.Status, sage_status, "Sage 50 Import", dc);
                                        }
                                        account.CreditControl.Status = sage_status;
                                    }
                                }

                                // on stop
                                if (onStopExternal)
                                {
                                    string accountOnHold = oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                                    if (!string.IsNullOrEmpty(accountOnHold))
                                    {
                                        if (account.OnStop != Convert.ToBoolean(Convert.ToInt16(accountOnHold)))
                                        {
                                            // The new value in the log is the negation of the
                                            // current local flag, which holds because this line
                                            // runs only when the two differ. For example, local
                                            // false with ledger "1" logs "No" then "Yes".
                                            LoggedDataHelper.LogValue(LogTableType.CreditControl, account.Id.ToString(), "On Stop", account.OnStop ? "Yes" : "No", !account.OnStop ? "Yes" : "No", "Sage 50 Import", dc);
                                        }
                                        account.OnStop = Convert.ToBoolean(Convert.ToInt16(accountOnHold));
                                    }
                                }
                                else
                                {
                                    if (oSalesrecord.Edit())
                                    {
                                        // The local on-stop flag is pushed, and the status is
                                        // chosen in the same way as in SyncAccountValues: the
                                        // configured "Exceeded Credit Limit" id or 5 when on stop,
                                        // otherwise 0.
                                        oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value = account.OnStop;

                                        if (account.OnStop)
                                        {
                                            // pull if there is something configured for credit credit limit
                                            // if not change to 'exceeded credit limit'
                                            int? sageId = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit").Select(a => a.SageId).FirstOrDefault();
                                            if (sageId != null)
                                            {
                                                oSalesrecord.Fields["ACCOUNT_STATUS"].Value = sageId;
                                            }
                                            else
                                            {
                                                oSalesrecord.Fields["ACCOUNT_STATUS"].Value = 5; // Exceeded Credit Limit 
                                            }
                                        }
                                        else
                                        {
                                            oSalesrecord.Fields["ACCOUNT_STATUS"].Value = 0; // Normal
                                        }

                                        // Each pushed field uses its own Edit and Update pair, so
                                        // one record can be updated twice when both credit limit
                                        // and on-stop are local.
                                        oSalesrecord.Update();
                                    }
                                }

                                // always sync balance
                                string balance = oSalesrecord.Fields["BALANCE"].Value.ToString();
                                // The balance is taken from the ledger whatever the flags, as long
                                // as its text is non-empty.
                                if (!string.IsNullOrEmpty(balance))
                                {
                                    account.CreditControl.SalesLedgerBalance = Convert.ToDecimal(balance);
                                }

                                // always save last update
                                account.CreditControl.SalesLedgerLastSync = DateTime.Now;

                                // Changes are submitted per account, so accounts handled before an
                                // exception stay saved. The exception ends the whole loop and
                                // falls through to Disconnect.
                                dc.SubmitChanges();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Error " + ex.Message);
            }

            // always disconnet
            Disconnect(oWS);
            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Ended");
        }

        /// <summary>
        /// Posts one invoice, credit or journal line as a transaction with one header and one split
        /// line against a ledger account. It returns true only when the transaction Update
        /// succeeds. A missing account, a failed connect or an exception all return false after
        /// logging.
        /// </summary>
        public static bool PostInvoiceItem(bool isPurchase, string accRef, string invoiceNo, string postHeaderRef, DateTime date, string type, double nett, string vat, int vatCode,string nominalCode, FenbeNia.Finance.CreditControl.FinanceSetting fSetting)
        {
            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));

            SetConnectionDetails(fSetting);

            SDOEngine oSDO = new SDOEngine();

            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

            SplitData oAnalysis;
            bool result = false;
            try
            {
                if (Connect(oSDO, oWS))
                {

                    // Two main classes we want a sales as default
                    dynamic ledger = null;

                    if (isPurchase)
                    {
                        ledger = (PurchaseRecord)oWS.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        ledger = (SalesRecord)oWS.CreateObject("SalesRecord");
                    }

                    // we have to decide the type and the transaction type this should allow to post many different types
                    TransType transType = TransType.sdoSI;
                    // Maps the two-letter type code to an SDO transaction type. Any unlisted code
                    // keeps the sdoSI default, so, for example, "XX" is posted as a sales invoice.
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

                    // we have to post the header first
                    TransactionPost sageHeader = (TransactionPost)oWS.CreateObject("TransactionPost");
                    // The account reference is set as the search key before Find looks the account
                    // up.
                    ledger.Fields.Item("ACCOUNT_REF").Value = accRef; // account ref (for this sales invoice)

                    // this does not work for purchases, they will have to post, since we will not 
                    // find a purchase account named the same as a sales account
                    if (ledger.Find(false))
                    {
                        // The header takes its reference from the found record, then the date,
                        // today's posting date, type, details text and invoice reference.
                        Write(sageHeader.Header, "ACCOUNT_REF", (string)Read(ledger, "ACCOUNT_REF"));
                        Write(sageHeader.Header, "DATE", date);
                        Write(sageHeader.Header, "POSTED_DATE", DateTime.Today);
                        Write(sageHeader.Header, "TYPE", (byte)transType);
                        Write(sageHeader.Header, "DETAILS", postHeaderRef); // seen as transaction and shows as 'Details' in the program
                        Write(sageHeader.Header, "INV_REF", invoiceNo); // seen as 'Reference' in the program
                        oAnalysis = (SplitData)Add(sageHeader.Items);
                        // The split line copies TYPE and DATE back from the header, so the header
                        // has to be written before the split.
                        Write(oAnalysis, "TYPE", Read(sageHeader.Header, "TYPE"));
                        Write(oAnalysis, "DATE", (DateTime)Read(sageHeader.Header, "DATE"));
                        Write(oAnalysis, "NOMINAL_CODE", nominalCode);
                        if (transType == TransType.sdoSI || transType == TransType.sdoSC || transType == TransType.sdoPI || transType == TransType.sdoPC)
                        {
                            Write(oAnalysis, "TAX_CODE", (short)vatCode);
                            Write(oAnalysis, "NET_AMOUNT", nett);
                            if (!string.IsNullOrEmpty(vat))
                            {
                                Write(oAnalysis, "TAX_AMOUNT", Convert.ToDouble(vat));
                            }
                        }
                        else
                        {
                            switch (transType)
                            {
                                case TransType.sdoJD:
                                    Write(oAnalysis, "TAX_CODE", (short)vatCode);
                                    Write(oAnalysis, "NET_AMOUNT", nett);
                                break;
                                case TransType.sdoJC:
                                    Write(oAnalysis, "TAX_CODE", (short)vatCode);
                                    Write(oAnalysis, "NET_AMOUNT", nett);
                                break;
                                default:
                                    // unknown
                                    break;

                            }
                        }      
                        // Update posts header and split together. On failure the SDO LastError
                        // code and text are logged with the invoice, nominal code, account and
                        // type.
                        result = sageHeader.Update();
                        if (!result)
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}", string.Format("{0}-{1}", oSDO.LastError.Code, oSDO.LastError.Text),invoiceNo,nominalCode,accRef,transType));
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
                // The exception log also includes LastError from the engine, alongside the
                // exception message.
                LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}", string.Format("{0}-{1}", oSDO.LastError.Code, oSDO.LastError.Text), accRef, invoiceNo, ex.Message,type));
            }

            return result;
        }

        /// <summary>
        /// Returns the text of any named field from the local account's sales record. The result is
        /// "" when the account is missing, the connection fails or no record matches.
        /// </summary>
        public static string GetSalesRecordItem(int accountId, string key, FenbeNia.Finance.CreditControl.FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            SetConnectionDetails(fSetting);
            string result = "";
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
                        // The caller's key is used directly as the field name, so it must be a
                        // field that SalesRecord exposes.
                        result = oSalesrecord.Fields[key].Value.ToString();
                    }

                    Disconnect(oWS);
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuilds the local SageAccountStatus table from the ledger's account status list. Each
        /// status text is stored with an id one lower than its SDO record position.
        /// </summary>
        public static void GetAccountStatusus(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Starting Sage 50 GetAccountStatusus() Started");

            SetConnectionDetails(fSetting);

            try
            {
                SDOEngine oSDO = new SDOEngine();

                WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

                if (Connect(oSDO, oWS))
                {
                    LogHelper.LogEventTo4Net("GetAccountStatusus() Starting sync of data");

                    try
                    {
                        AccountStatusData data = (AccountStatusData)oWS.CreateObject("AccountStatusData");
                        // The status data is opened read-only, because it is only read here.
                        data.Open(OpenMode.sdoRead);

                        var list = dc.SageAccountStatus.Select(a => a);
                        // Every existing row is deleted and committed before any status is read,
                        // so the table afterwards holds only what this run inserts.
                        dc.SageAccountStatus.DeleteAllOnSubmit(list);
                        dc.SubmitChanges();

                        // start at one for a reason sage starts at 1 here
                        for (int sageStatusId = 1; sageStatusId <= data.Count(); sageStatusId++)
                        {
                            data.Read(sageStatusId);
                            string statusText = data.Fields["STATUS"].Value.ToString();
                            if (!string.IsNullOrEmpty(statusText))
                            {
                                // sage counts from one because the id is the status but here
                                // we will save off by one so we match the configuration instruction
                                dc.SageAccountStatus.InsertOnSubmit(new SageAccountStatus()
                                {
                                    SageId = sageStatusId-1,
                                    SageStatus = data.Fields["STATUS"].Value.ToString()
                                });
                            }
                        }

                        // The inserts are committed together in one SubmitChanges call after the
                        // loop.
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
        /// Posts each payment as its own transaction, opening a fresh connection per payment. The
        /// type is SA or SR depending on SagePostSaType. A successful post is confirmed locally and
        /// logged; a failed post is only logged. Payments whose account code is not found are
        /// skipped without logging.
        /// </summary>
        public static void SyncPayments(List<PaymentHelper.PaymentDetailPosting> payments, string userId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {

            LogHelper.LogEventTo4Net("SyncPayments Started");

            SetConnectionDetails(fSetting);

            foreach (PaymentHelper.PaymentDetailPosting item in payments)
            {
                SDOEngine oSDO = new SDOEngine();

                WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

                if (Connect(oSDO, oWS))
                {
                    // Two main classes we want a sales as default
                    SageDataObject150.TransactionPost ledger = (SageDataObject150.TransactionPost)oWS.CreateObject("TransactionPost");
                    SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");
                    SplitData oAnalysis;
                    oSalesrecord.Fields["ACCOUNT_REF"].Value = item.AccountCode;

                    // The payment is posted only when the sales record for its account code is
                    // found.
                    if (oSalesrecord.Find(false))
                    {
                        Write(ledger.Header, "ACCOUNT_REF", (string)Read(oSalesrecord, "ACCOUNT_REF"));
                        Write(ledger.Header, "DATE", item.PaymentDate);
                        Write(ledger.Header, "POSTED_DATE", DateTime.Today);
                        if (fSetting.SagePostSaType)
                        {
                            Write(ledger.Header, "TYPE", (byte)SageDataObject150.TransType.sdoSA);
                        }
                        else
                        {
                            Write(ledger.Header, "TYPE", (byte)SageDataObject150.TransType.sdoSR);
                        }
                        Write(ledger.Header, "DETAILS", item.Description);
                        // The reference is the fixed "W5 " prefix followed by the payment id, e.g.
                        // id 42 gives "W5 42".
                        Write(ledger.Header, "INV_REF", "W5 " + item.Id.ToString());

                        // The bank code comes from the finance settings, so every payment in the
                        // batch goes to the same bank.
                        Write(ledger.Header, "BANK_CODE", fSetting.BankCode);

                        oAnalysis = (SplitData)Add(ledger.Items);
                        // The split line gets the same type as the header, chosen by the same
                        // setting.
                        if (fSetting.SagePostSaType)
                        {
                            Write(oAnalysis, "TYPE", (byte)SageDataObject150.TransType.sdoSA);
                        }
                        else
                        {
                            Write(oAnalysis, "TYPE", (byte)SageDataObject150.TransType.sdoSR);
                        }
                        // The tax code is fixed at 9 and the tax amount at zero, so the net amount
                        // carries the whole payment value.
                        Write(oAnalysis, "TAX_CODE", (short)9);
                        Write(oAnalysis, "NET_AMOUNT", item.Value);
                        Write(oAnalysis, "TAX_AMOUNT", 0d);
                        Write(oAnalysis, "DATE", (DateTime)Read(ledger.Header, "DATE"));
                        Write(oAnalysis, "DETAILS", (string)Read(ledger.Header, "DETAILS"));

                        // Only a true Update result marks the payment as posted. A false result
                        // leaves it unconfirmed, so it can be picked up by a later run.
                        bool result = ledger.Update();
                        if (result)
                        {
                            // SUCCESS
                            FenbeNia.Finance.Payment.PaymentHelper.ConfirmPaymentIsPosted(item.Id, userId, dc);
                            LogHelper.Log(LogAction.FinanceExport, "Posted Payment Complete" + item.Id.ToString(), item.AccountId, null, item.Id.ToString(), Zalronia.Core.LogType.AccountFinance, dc);
                        }
                        else
                        {
                            LogHelper.Log(LogAction.FinanceExport, "Posted Payment Failed" + item.Id.ToString(), item.AccountId, null, item.Id.ToString(), Zalronia.Core.LogType.AccountFinance, dc);
                        }
                    }

                    Disconnect(oWS);
                }
            }
            LogHelper.LogEventTo4Net("SyncPayments Finished");
        }

        /// <summary>
        /// An iterator that yields each account code with no matching sales record. If the
        /// connection fails, it yields "ERROR:" and then "Failed to connect". Because it is lazy,
        /// setting the details, connecting and Disconnect all run only while the caller enumerates
        /// the result, and Disconnect runs once enumeration reaches the end.
        /// </summary>
        public static IEnumerable<string> CheckAccountsExist(string [] accountCodes, FenbeNia.Finance.CreditControl.FinanceSetting fSetting)
        {
            SetConnectionDetails(fSetting);

            SDOEngine oSDO = new SDOEngine();

            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

            if (Connect(oSDO, oWS))
            {
                foreach (string code in accountCodes)
                {
                    // A fresh SalesRecord is created for each code, so each lookup starts from an
                    // empty key.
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
            Disconnect(oWS);
        }

        /// <summary>
        /// Set the configured file location or will fall to 'SELECT FILE' option
        /// And set user name and password
        /// </summary>
        public static void SetConnectionDetails(FenbeNia.Finance.CreditControl.FinanceSetting fSetting)
        {
            // Any exception, e.g. a null fSetting, is swallowed. The static fields then keep
            // whatever values the previous call left.
            try
            {
                LocalPath = fSetting.LocalPath;
                Username = fSetting.Username;
                Password = fSetting.Password;
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// Connect to the Sage 50 BOID
        /// </summary>
        public static bool Connect(SDOEngine oSDO, WorkSpace oWS)
        {
            // The placeholder is replaced by LocalPath unless reading it throws. A null or empty
            // path means no connection is attempted and false is returned.
            string dataPath = "PASSSELECT";
            try
            {
                dataPath = LocalPath;
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net("szDataPath SelectCompany " + ex.Message);
            }

            if (!string.IsNullOrEmpty(dataPath))
            {
                try
                {
                    LogHelper.LogEventTo4Net("Connecting to Sage 50 " + dataPath);
                    // Connects with the static credentials and the same company name used to
                    // create the workspace. It returns true only when Connect throws nothing.
                    oWS.Connect(dataPath, Username, Password, "Zalronia Demo Company");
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
        /// Disconnect errors are logged and swallowed, so callers can call this on any path,
        /// including after a failed connect.
        /// </summary>
        public static void Disconnect(SageDataObject150.WorkSpace oWS)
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
        /// Sets a named field on any SDO object that has a Fields property, by fetching that
        /// property through reflection. Item takes its key by ref, so the name is first boxed into
        /// a local object.
        /// </summary>
        public static void Write(Object oObject, String fname, object value)
        {
            object paramName = fname;

            ((SageDataObject150.Fields)oObject.GetType().InvokeMember(
                "Fields",
                BindingFlags.GetProperty,
                null,
                oObject,
                null
            )).Item(ref paramName).Value = value;
        }

        /// <summary>
        /// Returns the raw field value through the same reflection path as Write. Callers cast the
        /// result, e.g. to string or DateTime, to the type the field holds.
        /// </summary>
        public static object Read(Object oObject, String fname)
        {
            object paramName = fname;
            return ((SageDataObject150.Fields)oObject.GetType().InvokeMember(
                "Fields",
                BindingFlags.GetProperty,
                null,
                oObject,
                null
            )).Item(ref paramName).Value;
        }
    }

}
