/*
 * Moves customer, invoice and payment data between the application's database and a Sage 50
 * company through the Sage Data Objects COM engine. Most operations follow the same path.
 * SetConnectionDetails copies the FinanceSetting values into the static properties inherited from
 * Sage50Core, and a new SDOEngine and WorkSpace are created. Connect then registers the engine if
 * needed and opens the company data at LocalPath, the operation reads or writes SalesRecord,
 * PurchaseRecord, TransactionPost or AccountStatusData objects, and Disconnect closes the
 * workspace. Because the connection settings are static, Connect uses whatever the most recent
 * SetConnectionDetails call stored. Read and Write reach any object's Fields collection by
 * reflection, and the SageAccountStatus table, filled by GetAccountStatusus, maps Sage status
 * numbers to their names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using SageDataObject240;
using Zalronia.Core;
using System.Runtime.InteropServices;
using FenbeNia.Finance.Payment;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    public partial class Sage50Version240 : Sage50Core
    {

        /// <summary>
        /// Creates a Sage 50 sales ledger customer from the local account with the given id and
        /// returns a status message. The message is "Created Successfully", "Already Exisits", "The
        /// account could not be created", or the exception text prefixed with the account number.
        /// It is an empty string when the local account is missing, the connection fails or AddNew
        /// returns false.
        /// </summary>
        public static String CreateAccount(int accountId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // Must run before Connect, which reads the static LocalPath, Username and Password set
            // here.
            SetConnectionDetails(fSetting, dc);
            String methodResult = "";


            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);

            if (account != null)
            {

                // Creates the Sage engine by COM class ID rather than by constructor; the same
                // steps open the other operations in this class.
                Type objClassType = Type.GetTypeFromCLSID(new Guid("00D8968C-64D5-4FD5-9457-ADDABC8E03BB"));
                SDOEngine oSDO = (SDOEngine)Activator.CreateInstance(objClassType); // SageDataObject240.SDOEngine

                // Create WorkSpace as an instance in the collection
                WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

                // Any exception from the COM calls is logged against the account and returned as
                // the message, after disconnecting.
                try
                {

                    // When the connection fails, methodResult stays empty and the workspace is
                    // still disconnected below.
                    if (Connect(oSDO, oWS))
                    {

                        //Get Record
                        SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");

                        //Serch Record
                        oSalesrecord.Fields.Item("ACCOUNT_REF").Value = account.AccountNo;


                        // Find searches using the ACCOUNT_REF value placed in the field above; a
                        // match means the customer already exists, so nothing is written.
                        if (!oSalesrecord.Find(false))
                        {
                            if (oSalesrecord.AddNew())
                            {

                                // ACCOUNT_REF is written again after AddNew so the new record
                                // carries the reference used in the search.
                                oSalesrecord.Fields.Item("ACCOUNT_REF").Value = account.AccountNo;
                                oSalesrecord.Fields.Item("NAME").Value = account.Name;
                                // Address parts map in order: Line1 to Line3 into ADDRESS_1 to
                                // ADDRESS_3, Town into ADDRESS_4 and Postcode into ADDRESS_5. The
                                // country code is set only when an address exists.
                                Address firstAddress = AccountAddressHelper.GetFirstAddressForAccount(account.Id, dc);
                                if (firstAddress != null) { 
                                    oSalesrecord.Fields.Item("ADDRESS_1").Value = firstAddress.Line1;
                                    oSalesrecord.Fields.Item("ADDRESS_2").Value = firstAddress.Line2;
                                    oSalesrecord.Fields.Item("ADDRESS_3").Value = firstAddress.Line3;
                                    oSalesrecord.Fields.Item("ADDRESS_4").Value = firstAddress.Town;
                                    oSalesrecord.Fields.Item("ADDRESS_5").Value = firstAddress.Postcode;

                                    //http://www.billquick.com/accounting-2015-tech-support/iso-country-codes-for-sage-50-uk2013-database-files/
                                    oSalesrecord.Fields.Item("COUNTRY_CODE").Value = "GB";
                                }


                                // Only the first contact not flagged deleted is copied; its name
                                // is the first name, one space, then the surname.
                                Contact contact = account.Contacts.Where(a => a.Deleted == false).FirstOrDefault();
                                if (contact != null)
                                {
                                    oSalesrecord.Fields.Item("CONTACT_NAME").Value = contact.FirstName + " " + contact.Surname;
                                    oSalesrecord.Fields.Item("TELEPHONE").Value = contact.OfficeTel;
                                    oSalesrecord.Fields.Item("TELEPHONE_2").Value = contact.MobileTel;
                                    oSalesrecord.Fields.Item("E_MAIL").Value = contact.Email;
                                    oSalesrecord.Fields.Item("FAX").Value = contact.Fax;
                                }
                                // Update commits the new record to Sage, and its boolean result
                                // picks the message.
                                if (oSalesrecord.Update())
                                {
                                    methodResult = "Created Successfully";
                                }
                                else
                                {
                                    methodResult = "The account could not be created";
                                }
                            }
                        }
                        else
                        {
                            methodResult = "Already Exisits";
                        }
                    }

                }
                catch (Exception err) {
                    // Logs the error against the account, then disconnects and returns the same
                    // text, so the Disconnect after the try is not reached a second time.
                    LoggedDataHelper.Log(LogAction.AccountingError, "Sage 50 AddNew() failed on acc:" + account.AccountNo + ", message:" + err.Message, account.Id, null, account.Id.ToString(), LogType.Account, dc, true);
                    Disconnect(oWS);
                    return "Sage 50 AddNew() failed on acc:" + account.AccountNo + ", message:" + err.Message;
                }

                // Reached on success, on an existing record and on a failed connection; Disconnect
                // catches its own errors.
                Disconnect(oWS);
                
            }


            return methodResult;
           
        }

        /// <summary>
        /// Imports every Sage 50 customer into the application by passing each record's fields as
        /// strings to Sage50.CreateSage50AcccountBase. It skips records with an empty ACCOUNT_REF
        /// and, when an exclusion text is configured, those whose lowercased name contains it. The
        /// accountingsyncinprogress setting becomes "1" once connected and is set back to "0" in
        /// the finally block, even when the connection failed or an error stopped the loop.
        /// </summary>
        public static void GetAccounts(FinanceSetting fSetting, ZalroniaDataContext dc)
        {

            //For Testing
            LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Started");

            SetConnectionDetails(fSetting, dc);

            #region account statusus
            // The status lookup table is filled from Sage only when it is empty, so statuses
            // loaded earlier are reused.
            if (!dc.SageAccountStatus.Select(a => a).Any()) //No Statusus table in zalronia, so get from api!
            {
                GetAccountStatusus(fSetting, dc);
            }
            #endregion

            LogHelper.LogEventTo4Net("1");
            // Loaded once before the loop; supplies the name exclusion and the defaults passed to
            // each account creation.
            SettingsHelper.DefaultNewAccountSettings credSettings = SettingsHelper.LoadDefaultNewAccountSettings(dc);

            Type objClassType = Type.GetTypeFromCLSID(new Guid("00D8968C-64D5-4FD5-9457-ADDABC8E03BB"));
            SDOEngine oSDO = (SDOEngine)Activator.CreateInstance(objClassType); // SageDataObject240.SDOEngine

            // Create WorkSpace as an instance in the collection
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

            LogHelper.LogEventTo4Net("4");
            try
            {

                if (Connect(oSDO, oWS))
                {

                    // The in-progress flag is raised only after a successful connection, but the
                    // finally block resets it in every case.
                    SettingsHelper.SaveSetting("accountingsyncinprogress", "1", dc);
                    LogHelper.LogEventTo4Net("5");

                    //Get Record
                    SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");

                    long counter = 0;

                    // First record is item 1, not item zero.
                    for (int index = 1; index <= oSalesrecord.Count; index++)
                    {
                        
                        // Count is re-read on each pass of the loop condition; with 3 customers
                        // the loop moves to records 1, 2 and 3.
                        oSalesrecord.Move(index);

                        // An exception from any field read is caught outside the loop, so it stops
                        // the import for all remaining records.
                        String accountRef = oSalesrecord.Fields.Item("ACCOUNT_REF").Value.ToString();
                        LogHelper.LogEventTo4Net(index + " - " + accountRef);
                        if (!String.IsNullOrEmpty(accountRef))
                        {
                            String accountName = oSalesrecord.Fields.Item("NAME").Value.ToString();

                            String address1 = oSalesrecord.Fields.Item("ADDRESS_1").Value.ToString();
                            String address2 = oSalesrecord.Fields.Item("ADDRESS_2").Value.ToString();
                            String address3 = oSalesrecord.Fields.Item("ADDRESS_3").Value.ToString();
                            String address4 = oSalesrecord.Fields.Item("ADDRESS_4").Value.ToString();
                            String address5 = oSalesrecord.Fields.Item("ADDRESS_5").Value.ToString();

                            String countryCode = oSalesrecord.Fields.Item("COUNTRY_CODE").Value.ToString();
                            String contactName = oSalesrecord.Fields.Item("CONTACT_NAME").Value.ToString();
                            String telephone = oSalesrecord.Fields.Item("TELEPHONE").Value.ToString();
                            String telephone_2 = oSalesrecord.Fields.Item("TELEPHONE_2").Value.ToString();
                            String emailAddress = oSalesrecord.Fields.Item("E_MAIL").Value.ToString();
                            String fax = oSalesrecord.Fields.Item("FAX").Value.ToString();
                            String creditLimit = oSalesrecord.Fields.Item("CREDIT_LIMIT").Value.ToString();
                            String accountStatus = oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value.ToString();
                            String accountOnStop = oSalesrecord.Fields.Item("ACCOUNT_ON_HOLD").Value.ToString();
                            String balance = oSalesrecord.Fields.Item("BALANCE").Value.ToString();
                            String inactive = oSalesrecord.Fields.Item("INACTIVE_FLAG").Value.ToString();
                            String sendInvoicesElectronically = oSalesrecord.Fields.Item("SEND_INVOICES_ELECTRONICALLY").Value.ToString();

                            // Skips the record only when an exclusion text is set and the
                            // lowercased Sage name contains it. The setting itself is not
                            // lowercased, so it matches only as stored: "test" excludes "Test
                            // Ltd", but "Test" excludes nothing.
                            if (String.IsNullOrEmpty(credSettings.AccountExcludeAccountWhereNameContains) || !accountName.ToLower().Contains(credSettings.AccountExcludeAccountWhereNameContains))
                            {
                                // Arguments are positional and all strings, so a reordering here
                                // goes unnoticed by the compiler; ADDRESS_5 is passed before
                                // ADDRESS_1 to ADDRESS_4.
                                Sage50.CreateSage50AcccountBase(credSettings, accountRef,
                                    accountName, address5, contactName, emailAddress, telephone, telephone_2
                                    , address1, address2, address3, address4, sendInvoicesElectronically, balance
                                    , accountStatus, creditLimit, accountOnStop, inactive, "Sage50", fSetting, dc);
                            }
                        }

                        counter++;
                    }


                }
            }
            catch(Exception e)
            {
                // Errors are only logged; the method returns normally.
                LogHelper.LogEventTo4Net("Sage 50 GetAccounts() failed message: " + e.Message+e.StackTrace+e.Source);
            }
            finally
            {
                Disconnect(oWS);
                SettingsHelper.SaveSetting("accountingsyncinprogress", "0", dc);
                LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Ended");
            }
        }

        /// <summary>
        /// Works on one Sage customer found by accRef. When saveData is true it pushes creditLimit
        /// and onStop into Sage, each only where the app config does not mark that value as
        /// external, and returns an empty CreditControlValues. Otherwise it reads the credit limit,
        /// status name, on-hold flag and balance from Sage into the returned values. A missing Sage
        /// account or a failed connection also yields empty values.
        /// </summary>
        public static CreditControlHelper.CreditControlValues SyncAccountValues(String accRef, Boolean saveData, object creditLimit,  object onStop, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Started");
            SetConnectionDetails(fSetting, dc);

            CreditControlHelper.CreditControlValues cc = new CreditControlHelper.CreditControlValues();

            Type objClassType = Type.GetTypeFromCLSID(new Guid("00D8968C-64D5-4FD5-9457-ADDABC8E03BB"));
            SDOEngine oSDO = (SDOEngine)Activator.CreateInstance(objClassType); // SageDataObject240.SDOEngine

            // Create WorkSpace as an instance in the collection
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

            // Exceptions here are not caught in this method and reach the caller.
            if (Connect(oSDO, oWS))
            {

                //Get Record
                SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");

                //Serch Record - rather than index
                oSalesrecord.Fields.Item("ACCOUNT_REF").Value = accRef;

                if (oSalesrecord.Find(false))
                {
                    //if we said to syyn the data to sage then syn it
                    if (saveData)
                    {
                        //Edit Record
                        if (oSalesrecord.Edit())
                        {
                            // When CreditLimitExternal is set, the Sage credit limit is left as it
                            // is.
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal)
                            {
                                oSalesrecord.Fields.Item("CREDIT_LIMIT").Value = creditLimit;
                            }
                            if (!AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                oSalesrecord.Fields.Item("ACCOUNT_ON_HOLD").Value = onStop;

                                // Putting an account on hold also sets ACCOUNT_STATUS to the Sage
                                // id stored for "Exceeded Credit Limit", falling back to 5 when
                                // the lookup yields null. Releasing the hold sets the status to 0.
                                if (Convert.ToBoolean(onStop))
                                {
                                    int? sageStatusId = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit").Select(a => a.SageId).FirstOrDefault();
                                    if (sageStatusId != null)
                                    {
                                        oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value = sageStatusId;
                                    }
                                    else
                                    {
                                        oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value = 5;
                                    }
                                }
                                else
                                {
                                    oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value = 0;
                                }
                            }

                            // Update is skipped when both values are external, because then
                            // nothing was written after Edit.
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal || !AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                oSalesrecord.Update();
                            }
                                
                        }

                        
                    }
                    else { 
                        // Each field is converted only when its text is non-empty, leaving the
                        // default in cc otherwise.
                        var valueObject = oSalesrecord.Fields.Item("CREDIT_LIMIT").Value.ToString();
                        if (!String.IsNullOrEmpty(valueObject))
                        {
                            cc.CreditLimit = Convert.ToDecimal(valueObject);
                        }

                        String account_statusId = oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value.ToString();
                        if (!String.IsNullOrEmpty(account_statusId))
                        {
                            // The numeric ACCOUNT_STATUS is mapped to its name through the
                            // SageAccountStatus table; an id with no row gives a null Status.
                            String status = dc.SageAccountStatus.Where(a => a.SageId == Convert.ToInt32(account_statusId)).Select(a => a.SageStatus).FirstOrDefault();
                            cc.Status = status;
                        }


                        var valueObject2 = oSalesrecord.Fields.Item("ACCOUNT_ON_HOLD").Value.ToString();
                        if (!String.IsNullOrEmpty(valueObject2))
                        {
                            // The ACCOUNT_ON_HOLD text is parsed as a short and any non-zero value
                            // means on stop: "1" gives true and "0" gives false.
                            cc.OnStop = Convert.ToBoolean(Convert.ToInt16(valueObject2));
                        }

                        var valueObject3 = oSalesrecord.Fields.Item("BALANCE").Value.ToString();
                        if (!String.IsNullOrEmpty(valueObject3))
                        {
                            cc.SalesLedgerBalanace = Convert.ToDecimal(valueObject3);
                        }
                    }
                }

                // Disconnect from Accounts
                Disconnect(oWS);

            }

            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Ended");
            return cc;

       }


        /// <summary>
        /// Walks every Sage customer and, for each with a matching local account, reconciles the
        /// credit limit, status and on-stop in the direction set by the flags. An external flag
        /// copies the Sage value into the local record and logs any change, while a false flag
        /// writes the local value into Sage. Status has no push branch, so a false statusExternal
        /// leaves it untouched on both sides. The Sage balance, when present, and the sync time are
        /// copied locally, and each account is saved with SubmitChanges.
        /// </summary>
        public static void SyncAllAccountValues(Boolean creditLimitExternal, Boolean statusExternal, Boolean onStopExternal, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Started");
            LogHelper.LogEventTo4Net("CreditLimit ext: " + creditLimitExternal + ", Status ext: " + statusExternal + ", OnStop ext: " + onStopExternal);
            SetConnectionDetails(fSetting, dc);

            CreditControlHelper.CreditControlValues cc = new CreditControlHelper.CreditControlValues();

            Type objClassType = Type.GetTypeFromCLSID(new Guid("00D8968C-64D5-4FD5-9457-ADDABC8E03BB"));
            SDOEngine oSDO = (SDOEngine)Activator.CreateInstance(objClassType); // SageDataObject240.SDOEngine

            // Create WorkSpace as an instance in the collection
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
            try
            {
                if (Connect(oSDO, oWS))
                {
                    

                    //Get Record
                    SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");
 

                    // First record is item 1, not item zero.
                    for (int index = 1; index <= oSalesrecord.Count; index++)
                    {
                        oSalesrecord.Move(index);

                        String accountRef = oSalesrecord.Fields.Item("ACCOUNT_REF").Value.ToString();
                        if (!String.IsNullOrEmpty(accountRef))
                        {

                            Account account = AccountHelper.GetAccountFromAccountNo(accountRef, dc);
                            if (account != null)
                            {

                                // An account without a credit control row gets one created in
                                // memory, stamped with the current time and the settings user, so
                                // the fields below have a target. SubmitChanges saves it at the
                                // end of the iteration.
                                if(account.CreditControl == null) { 
                                    account.CreditControl = new Zalronia.DataBase.CreditControl {
                                        Created = DateTime.Now,
                                        CreatedBy = String.Format("SageVersion240 by {0}", fSetting.Username)
                                 };
                                  }

                                
                                  if (creditLimitExternal)
                                  {
                                    String valueObject = oSalesrecord.Fields.Item("CREDIT_LIMIT").Value.ToString();
                                    if (!String.IsNullOrEmpty(valueObject))
                                    {

                                        // The change is logged with the old and new values before
                                        // the assignment, so the log shows what Sage overwrote.
                                        if (account.CreditControl.CreditLimit != Convert.ToDecimal(valueObject))
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.CreditControl, account.Id.ToString(), "Credit Limit", account.CreditControl.CreditLimit.ToString(), valueObject, "Sage 50 Import", dc);
                                        }
                                        account.CreditControl.CreditLimit = Convert.ToDecimal(valueObject);
                                    }
                                  }
                                  else
                                  {
                                    //Edit Record
                                    if (oSalesrecord.Edit())
                                    {
                                        //will push to sage
                                        oSalesrecord.Fields.Item("CREDIT_LIMIT").Value = account.CreditControl.CreditLimit;
                                        // The credit limit and the on-hold values are pushed in
                                        // separate Edit and Update rounds on the same record.
                                        oSalesrecord.Update();
                                    }
                                }

                                if (statusExternal)
                                {
                                    String account_statusId = oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value.ToString();
                                    if (!String.IsNullOrEmpty(account_statusId))
                                    {
                                        // A Sage status id without a row in SageAccountStatus
                                        // yields null, which then replaces the local status.
                                        String status = dc.SageAccountStatus.Where(a => a.SageId == Convert.ToInt32(account_statusId)).Select(a => a.SageStatus).FirstOrDefault();

                                        if (account.CreditControl.Status != status)
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.CreditControl, account.Id.ToString(), "Status", account.CreditControl.Status, status, "Sage 50 Import", dc);
                                        }
                                        account.CreditControl.Status = status;
                                    }
                                }

                                  if (onStopExternal)
                                  {
                                    String valueObject2 = oSalesrecord.Fields.Item("ACCOUNT_ON_HOLD").Value.ToString();
                                    if (!String.IsNullOrEmpty(valueObject2))
                                    {
                                        // On-stop is compared after parsing the Sage text as a
                                        // number, so "1" is true and "0" is false.
                                        if (account.OnStop != Convert.ToBoolean(Convert.ToInt16(valueObject2)))
                                        {
                                            // Logged only when the values differ, so the new value
                                            // is written as the inverse of the current one: Yes
                                            // becomes No, or No becomes Yes.
                                            LoggedDataHelper.LogValue(LogTableType.CreditControl, account.Id.ToString(), "On Stop", account.OnStop == true ? "Yes" : "No", account.OnStop == false ? "Yes" : "No", "Sage 50 Import", dc);
                                        }
                                        account.OnStop = Convert.ToBoolean(Convert.ToInt16(valueObject2));
                                    }
                                  }
                                  else
                                  {
                                    //Edit Record
                                    if (oSalesrecord.Edit())
                                    {
                                        //will push to sage
                                        oSalesrecord.Fields.Item("ACCOUNT_ON_HOLD").Value = account.OnStop;
                                        // Same hold-to-status rule as SyncAccountValues: the
                                        // stored "Exceeded Credit Limit" id, else 5, when on stop,
                                        // and 0 otherwise.
                                        if (account.OnStop)
                                        {
                                            int? sageStatusId = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit").Select(a => a.SageId).FirstOrDefault();
                                            if (sageStatusId != null)
                                            {
                                                oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value = sageStatusId;
                                            }
                                            else
                                            {
                                                oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value = 5;
                                            }
                                        }
                                        else
                                        {
                                            oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value = 0;
                                        }
                                        oSalesrecord.Update();
                                    }
                                }

                                // The balance is copied whatever the flags are, and SubmitChanges
                                // runs once per account, so accounts processed before an error
                                // stay saved.
                                String valueObject3 = oSalesrecord.Fields.Item("BALANCE").Value.ToString();
                                if (!String.IsNullOrEmpty(valueObject3))
                                {
                                    account.CreditControl.SalesLedgerBalance = Convert.ToDecimal(valueObject3);
                                }
                                account.CreditControl.SalesLedgerLastSync = DateTime.Now;
                                dc.SubmitChanges();

                                

                            }
                        }

                    }


                }
            }
            catch (Exception e)
            {
                // A failure ends the loop; earlier accounts are already saved and the workspace is
                // still disconnected below.
                LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Error " + e.Message);
            }

            Disconnect(oWS);


            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Ended");
            return ;

        }


        /// <summary>
        /// Posts one invoice, credit or journal line to Sage as a single-split TransactionPost
        /// against the customer found by accRef, or the supplier when isPurchase is true. Returns
        /// the boolean result of the post. It returns false without posting when the connection
        /// fails, the account is not found or an exception occurs, and it logs the Sage last error
        /// on failure.
        /// </summary>
        public static Boolean PostInvoiceItem(Boolean isPurchase, String accRef, string invoiceNo, string postHeaderRef, DateTime date, string type, double nett, string vat, int vatCode, string nominalCode, string deptNo, FinanceSetting fSetting, ZalroniaDataContext dc)
        {

            LogHelper.LogEventTo4Net(String.Format("Sage 50 PostInvoiceItem() Account: {0} Invoice ID: {1} " , accRef, invoiceNo));
            SetConnectionDetails(fSetting, dc);

           // type = SI - Sales Invoice, SC - Sales Credit, PI - Purchase Invoice, PC - Purchase Credit, JC - Journal Credit, JD - Journal Debit

            Type objClassType = Type.GetTypeFromCLSID(new Guid("00D8968C-64D5-4FD5-9457-ADDABC8E03BB"));
            SDOEngine oSDO = (SDOEngine)Activator.CreateInstance(objClassType); // SageDataObject240.SDOEngine

            // Create WorkSpace as an instance in the collection
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

            // success stays false unless tp.Update returns true.
            Boolean success = false;
            try
            {

                if (Connect(oSDO, oWS))
                {


                    // dynamic lets one set of Fields and Find calls below handle either a
                    // PurchaseRecord or a SalesRecord.
                    dynamic pr = null;
                    if (isPurchase)
                    {
                        pr = (PurchaseRecord)oWS.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        pr = (SalesRecord)oWS.CreateObject("SalesRecord");
                    }


                    // Codes outside the six listed leave the type as a sales invoice, so "XX"
                    // posts as SI.
                    TransType c = TransType.sdoSI;

                    switch (type)
                    {
                        case "SI":
                            c = TransType.sdoSI;
                            break;
                        case "SC":
                            c = TransType.sdoSC;
                            break;
                        case "PI":
                            c = TransType.sdoPI;
                            break;
                        case "PC":
                            c = TransType.sdoPC;
                            break;
                        case "JC":
                            c = TransType.sdoJC;
                            break;
                        case "JD":
                            c = TransType.sdoJD;
                            break;
                    }

                    TransactionPost tp = (TransactionPost)oWS.CreateObject("TransactionPost");

                    //Serch Record
                    pr.Fields.Item((object)"ACCOUNT_REF").Value = accRef;


                    // When the account is not found, only a log line is written and false is
                    // returned.
                    if (pr.Find(false))
                    {

                        //Set Transaction Records
                        Write(tp.Header, "ACCOUNT_REF", (String)Read(pr, "ACCOUNT_REF"));
                        Write(tp.Header, "DATE", date);

                        Write(tp.Header, "POSTED_DATE", DateTime.Today);
                        // The transaction type is written as its enum value cast to a byte.
                        Write(tp.Header, "TYPE", (byte)c);
                        Write(tp.Header, "DETAILS", postHeaderRef);

                        Write(tp.Header, "INV_REF", invoiceNo);

                        SplitData oSplit = (SplitData)Add(tp.Items);

                        // The split takes its TYPE and DATE from the header, so the line matches
                        // it.
                        Write(oSplit, "TYPE", Read(tp.Header, "TYPE"));
                        Write(oSplit, "DATE", (DateTime)Read(tp.Header, "DATE"));
                        //Required - Sage Code

                        Write(oSplit, "NOMINAL_CODE", nominalCode);

                        //Opt - The dept number
                        //it may be the case, all transactions in one invoice have the same dept number, it may be the case they are different
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
                        {
                            // DEPT_NUMBER is written only when the ccincludedeptnosage setting
                            // reads as true, with false as the fallback passed to CastAsBool.
                            Write(oSplit, "DEPT_NUMBER", deptNo);
                        }

                        //As a minimum it is essential that we know the amount that we are posting

                        switch (c)
                        {
                            case TransType.sdoSC:
                            case  TransType.sdoSI:
                            case TransType.sdoPI:
                            case TransType.sdoPC:
                                {
                                    Write(oSplit, "TAX_CODE", (short)vatCode);
                                    Write(oSplit, "NET_AMOUNT", nett);

                                    if (!string.IsNullOrEmpty(vat))
                                    {
                                        Write(oSplit, "TAX_AMOUNT", Convert.ToDouble(vat));
                                    }

                                    break;
                                }
                            case  TransType.sdoJC:
                            case    TransType.sdoJD:
                                {
                                    Write(oSplit, "TAX_CODE", (short)vatCode);
                                    Write(oSplit, "NET_AMOUNT", nett);
                                    
                                    break;
                                }
                            default:
                                break;
                        }

                        // Update performs the post; when it returns false, the engine's LastError
                        // code and text are logged.
                        success = tp.Update();
                        if (!success)
                        {
                            LogHelper.LogEventTo4Net(String.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}", oSDO.LastError.Code + "-" + oSDO.LastError.Text, invoiceNo,nominalCode, accRef, c));
                        }
                        else
                        {
                            LogHelper.LogEventTo4Net(String.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1},  Acc: {2},  Type: {3}", invoiceNo, nominalCode, accRef, c));
                        }

                    }
                    else
                    {

                        LogHelper.LogEventTo4Net(String.Format("Sage 50 PostInvoiceItem() cannot find account: {0}",  accRef));

                    }

                    // Disconnect from Accounts
                    Disconnect(oWS);
                }

            }
            catch (Exception e)
            {

                // The log reads oSDO.LastError along with the exception message, and success
                // remains false.
                LogHelper.LogEventTo4Net(String.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}", oSDO.LastError.Code + "-" + oSDO.LastError.Text, accRef, invoiceNo, e.Message, type));


            }

            return success;


        }

        /// <summary>
        /// Returns the text of the field named by key from the Sage sales record of the local
        /// account. Returns an empty string when the local account, the connection or the Sage
        /// record is missing.
        /// </summary>
        public static string GetSalesRecordItem(int accountId, String key, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            SetConnectionDetails(fSetting, dc);
            String invoiceAddress = "";

            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);

            if (account != null)
            {


                Type objClassType = Type.GetTypeFromCLSID(new Guid("00D8968C-64D5-4FD5-9457-ADDABC8E03BB"));
                SDOEngine oSDO = (SDOEngine)Activator.CreateInstance(objClassType); // SageDataObject240.SDOEngine

                // Create WorkSpace as an instance in the collection
                WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

                if (Connect(oSDO, oWS))
                {

                    //Get Record
                    SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");

                    //Serch Record
                    oSalesrecord.Fields.Item("ACCOUNT_REF").Value = account.AccountNo;


                    if (oSalesrecord.Find(false))
                    {
                         // key is passed straight to Fields.Item, so it must be a Sage field name
                         // such as ADDRESS_1.
                         invoiceAddress = oSalesrecord.Fields.Item(key).Value.ToString();
                    }

                    Disconnect(oWS);
                }
            }

            return invoiceAddress;
        }

        /// <summary>
        /// Replaces the whole SageAccountStatus table with the account status names read from Sage.
        /// Each non-empty name is stored with SageId equal to its 1-based position minus one.
        /// </summary>
        public static void GetAccountStatusus(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Starting Sage 50 GetAccountStatusus() Started");

            SetConnectionDetails(fSetting, dc);

            try
            {

                Type objClassType = Type.GetTypeFromCLSID(new Guid("00D8968C-64D5-4FD5-9457-ADDABC8E03BB"));
                SDOEngine oSDO = (SDOEngine)Activator.CreateInstance(objClassType); // SageDataObject240.SDOEngine

                // Create WorkSpace as an instance in the collection
                WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");


                if (Connect(oSDO, oWS))
                {
                    LogHelper.LogEventTo4Net("GetAccountStatusus() Starting sync of data");
                    try
                    {
                        //Get Record
                        AccountStatusData oAccstatus = (AccountStatusData)oWS.CreateObject("AccountStatusData");


                        // Opened read-only before anything is deleted, so a failure to connect or
                        // open keeps the old rows.
                        oAccstatus.Open(OpenMode.sdoRead);


                        // The delete is committed at once, before the reads, so an exception in
                        // the loop leaves the table empty until the next run.
                        dc.SageAccountStatus.DeleteAllOnSubmit(dc.SageAccountStatus.Select(a => a));
                        dc.SubmitChanges();

                        // First record is item 1, not item zero.
                        for (int index = 1; index <= oAccstatus.Count(); index++)
                        {
                            // Read loads the status at the given position; the loop bound calls
                            // Count() on each pass.
                            oAccstatus.Read(index);

                            String status = oAccstatus.Fields.Item("STATUS").Value.ToString();
                           
                            if (!String.IsNullOrEmpty(status))
                            {
                                // SageId is the index minus one, so the first status is stored
                                // with id 0 and the sixth with id 5. Empty names are skipped
                                // without shifting later ids, keeping each id tied to its Sage
                                // position.
                                dc.SageAccountStatus.InsertOnSubmit(new SageAccountStatus
                                {
                                    SageId = index-1,
                                    SageStatus = oAccstatus.Fields.Item("STATUS").Value.ToString()
                                });
                            }
                        }

                        dc.SubmitChanges();

                        // Disconnect runs here only when the sync succeeds; a failure after
                        // connecting is logged by the inner catch.
                        Disconnect(oWS);
                    }
                    catch (Exception e)
                    {
                        LogHelper.LogErrorTo4Net("Sage 50 GetAccountStatusus " + e.Message);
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
        /// Posts each payment as its own Sage receipt, opening and closing a separate engine and
        /// connection for every payment. A payment whose account is not found is skipped without
        /// logging. A successful post marks the payment through
        /// PaymentHelper.ConfirmPaymentIsPosted and logs it, and a failed post is only logged.
        /// </summary>
        public static void SyncPayments(List<PaymentHelper.PaymentDetailPosting> payments, String userId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("SyncPayments Started");

            SetConnectionDetails(fSetting, dc);

            foreach (PaymentHelper.PaymentDetailPosting payment in payments)
            {

                Type objClassType = Type.GetTypeFromCLSID(new Guid("00D8968C-64D5-4FD5-9457-ADDABC8E03BB"));
                SDOEngine oSDO = (SDOEngine)Activator.CreateInstance(objClassType); // SageDataObject240.SDOEngine

                // Create WorkSpace as an instance in the collection
                WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

                // When the connection fails, the payment is skipped with no log entry.
                if (Connect(oSDO, oWS))
                {

                    TransactionPost tp = (TransactionPost)oWS.CreateObject("TransactionPost");

                    //Get Record
                    SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");

                    //Serch Record
                    oSalesrecord.Fields.Item("ACCOUNT_REF").Value = payment.AccountCode;


                    if (oSalesrecord.Find(false))
                    {

                        //Set Transaction Records
                        Write(tp.Header, "ACCOUNT_REF", (String)Read(oSalesrecord, "ACCOUNT_REF"));

                        Write(tp.Header, "DATE", payment.PaymentDate);
                        Write(tp.Header, "POSTED_DATE", DateTime.Today);

                        // SagePostSaType chooses between the sdoSA and sdoSR types from the
                        // SageDataObject150 enum, and the same choice is repeated on the split.
                        if (fSetting.SagePostSaType)
                        {
                            Write(tp.Header, "TYPE", (byte)SageDataObject150.TransType.sdoSA);
                        }
                        else
                        {
                            Write(tp.Header, "TYPE", (byte)SageDataObject150.TransType.sdoSR);
                        }
                       

                        Write(tp.Header, "DETAILS", payment.Description);

                        //Zalronia Sage new version, this inv ref stops us being able to find posted invoices
                        Write(tp.Header, "INV_REF", "W5 " + payment.Id);

                        //3 char SL nominal code, this will be on every upload so speed up startup so it is not fetched against AA and saved on the fsetting
                        //also effects the FetchSageSetting
                        Write(tp.Header, "BANK_CODE", fSetting.BankCode);

                        //Opt - Item details (Net,tax codes)
                        SplitData oSplit = (SplitData)Add(tp.Items);

                        if (fSetting.SagePostSaType)
                        {
                            Write(oSplit, "TYPE", (byte)SageDataObject150.TransType.sdoSA);
                        }
                        else
                        {
                            Write(oSplit, "TYPE", (byte)SageDataObject150.TransType.sdoSR);
                        }
                        
                        Write(oSplit, "TAX_CODE", (short)9); // Cash reciepts dont have tax remember!
                        Write(oSplit, "NET_AMOUNT", payment.Value); // net anount is payment amount
                        Write(oSplit, "TAX_AMOUNT", 0d); //no tax for a payment

                        //Copy the date and details from the header
                        Write(oSplit, "DATE", (DateTime)Read(tp.Header, "DATE"));
                        Write(oSplit, "DETAILS", (String)Read(tp.Header, "DETAILS"));

                        // Only a successful post confirms the payment; a failed one is left
                        // unconfirmed.
                        if (tp.Update())
                        {
                            PaymentHelper.ConfirmPaymentIsPosted(payment.Id, userId, dc);
                            LogHelper.Log(LogAction.UserUpdate, "Posted Payment Complete" + payment.Id, payment.AccountId, null, payment.Id.ToString(),  LogType.Account,  dc);
                        }
                        else
                        {
                            LogHelper.Log(LogAction.UserUpdate, "Posted Payment Failed" + payment.Id, payment.AccountId, null, payment.Id.ToString(), LogType.Account, dc);
                        }
                    }

                    Disconnect(oWS);
                }
            }

            LogHelper.LogEventTo4Net("SyncPayments Finished");
        }

        /// <summary>
        /// Lazily returns the codes that have no Sage sales record, or the two strings "ERROR:" and
        /// "Failed to connect" when the connection fails. As an iterator, nothing runs, not even
        /// SetConnectionDetails, until the result is enumerated. Disconnect runs only when
        /// enumeration reaches the end.
        /// </summary>
        public static IEnumerable<String> CheckAccountsExist(String[] accountCodes, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            SetConnectionDetails(fSetting, dc);

            Type objClassType = Type.GetTypeFromCLSID(new Guid("00D8968C-64D5-4FD5-9457-ADDABC8E03BB"));
            SDOEngine oSDO = (SDOEngine)Activator.CreateInstance(objClassType); // SageDataObject240.SDOEngine

            // Create WorkSpace as an instance in the collection
            WorkSpace oWS = (WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

            if (Connect(oSDO, oWS))
            {
                foreach (String code in accountCodes)
                {
                    //Get Record
                    SalesRecord oSalesrecord = (SalesRecord)oWS.CreateObject("SalesRecord");

                    //Serch Record
                    oSalesrecord.Fields.Item("ACCOUNT_REF").Value = code;


                    if (!oSalesrecord.Find(false))
                    {
                        yield return code;
                    }
                }
           }  else {
               // The error markers are yielded in place of codes, so callers must check for
               // "ERROR:" to tell a failed connection from missing codes.
               yield return "ERROR:" ;
               yield return "Failed to connect";
		    }

            Disconnect(oWS);

        }

        /// <summary>
        /// Copies the Sage path, login and registration values from fSetting into the static
        /// properties. Any exception, such as one from a null fSetting, is swallowed and leaves the
        /// properties not yet copied as they were.
        /// </summary>
        public static void SetConnectionDetails(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            try { 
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
        /// Opens the company data at LocalPath with the stored username and password, first
        /// registering the engine when it is unregistered and both registration values are set.
        /// Returns true once the workspace Connect call completes. Returns false when LocalPath is
        /// null or empty or any call throws, logging the reason.
        /// </summary>
        public static Boolean Connect(SageDataObject240.SDOEngine oSDO, WorkSpace  oWS) {
            
            // Overwritten by LocalPath below, so only that value decides whether a connection is
            // tried.
            string szDataPath = "PASSSELECT";

            try
            {
                szDataPath = LocalPath;
            }
            catch (Exception e)
            {
                LogHelper.LogEventTo4Net("szDataPath SelectCompany " + e.Message);
            }

            if (!String.IsNullOrEmpty(szDataPath))
            {
                try
                {
                    LogHelper.LogEventTo4Net("Connecting to Sage 50 " + szDataPath);

                    if (!oSDO.IsRegistered)
                    {
                        if (!String.IsNullOrEmpty(SDORegisterKey) && !String.IsNullOrEmpty(SDORegisterSerial))
                        {
                            oSDO.Register(Sage50Core.SDORegisterSerial, Sage50Core.SDORegisterKey, "Zalronia 5", "WELROBEX", 17);
                        }


                    }

                    ((IWorkSpace)oWS).Connect(szDataPath, Username, Password, "Zalronia Demo Company");

                    LogHelper.LogEventTo4Net("Connected to Sage 50 ");
                    return true;
                }
                catch (Exception e)
                {
                    LogHelper.LogEventTo4Net("Sage 50 Connect " + e.Message + ", Last Error: " + oSDO.LastError);
                }
            } else
            {
                LogHelper.LogEventTo4Net("Sage 50 LocalPath is empty, no connect attempted");
            }

            return false;
        }

        /// <summary>
        /// Closes the workspace; errors from Disconnect are logged and not rethrown, so callers can
        /// call it after a failed connection.
        /// </summary>
        public static void Disconnect(WorkSpace oWS)
        {
            LogHelper.LogEventTo4Net("Disconnecting to Sage 50 ");
            try { 
                oWS.Disconnect();
            }
            catch (Exception e)
            {
                LogHelper.LogEventTo4Net("Error Disconnections from Sage 50 " + e.Message);
            }
            LogHelper.LogEventTo4Net("Diconnected to Sage 50 ");
        }

        /// <summary>
        /// Sets a named field on any Sage object that has a Fields property, fetched by late-bound
        /// reflection so one helper serves headers, splits and records. The name is placed in an
        /// object variable because Item takes it by reference.
        /// </summary>
        public static void Write(object oObject, string fname, object value)
        {
            object fName = fname;
            ((SageDataObject240.Fields)oObject.GetType().InvokeMember(
            "Fields",
            System.Reflection.BindingFlags.GetProperty,
            null, oObject, null)).Item(ref fName).Value = value;

        }

        /// <summary>
        /// Counterpart of Write that returns the raw field value, which callers cast to the type
        /// they expect, such as String or DateTime.
        /// </summary>
        public static object Read(object oObject, string fname)
        {
            object fName = fname;

            return ((SageDataObject240.Fields)oObject.GetType().InvokeMember(
            "Fields",
            System.Reflection.BindingFlags.GetProperty,
            null, oObject, null)).Item(ref fName).Value;
        }
    }
}
