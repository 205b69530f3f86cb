/*
 * Connects local account and payment data with a Sage 50 company through the SageDataObject200
 * library. It creates customer records, imports customer and credit-control values, pushes locally
 * owned credit limits and on-stop flags back to Sage, and posts invoice lines and payments as
 * transactions. Each operation method runs in the same order: SetConnectionDetails copies path and
 * credentials from the FinanceSetting into static members, a fresh SDOEngine and WorkSpace are
 * built, Connect opens the company data, the work is done through record or TransactionPost
 * objects, and Disconnect closes the workspace. Write and Read reach the Fields collection of any
 * of these objects by reflection, so transaction headers, split lines and records share one access
 * path. The SageAccountStatus table, filled by GetAccountStatusus, turns numeric Sage status ids
 * into text for the sync methods.
 */
using Microsoft.CSharp.RuntimeBinder;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Finance.Payment;
using Zalronia.Core;
using Zalronia.DataBase;
using DataBase = Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl.Sage50
{
    /// <summary>
    /// Every member is static, so the class is used without an instance. The connection details set
    /// by SetConnectionDetails are therefore shared by all callers.
    /// </summary>
    public class Sage50Version200 : Sage50Core
    {
        #region StaticMethods


        /// <summary>
        /// Creates the customer in sage masterdata
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static string CreateAccount(int accountId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // Must run before Connect, because Connect reads the LocalPath, Username and Password
            // stored here.
            SetConnectionDetails(fSetting);
            string status = "";
            // When no local account matches the id, no Sage connection is opened and the empty
            // status is returned.
            var account = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (account != null)
            {
                SageDataObject200.SDOEngine oSDO = new SageDataObject200.SDOEngine();
                // The same fixed label is passed again as the last argument of oWS.Connect inside
                // Connect.
                var oWS = (SageDataObject200.WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
                SageDataObject200.SalesRecord oSalesrecord;
                try
                {
                    // If Connect fails, the status stays empty. Disconnect below still runs on the
                    // unopened workspace.
                    if ((Connect(oSDO, oWS)))
                    {
                        oSalesrecord = (SageDataObject200.SalesRecord)oWS.CreateObject("SalesRecord");
                        // Setting ACCOUNT_REF before Find(false) makes Find search on that key. A
                        // hit means the customer already exists, so the method returns "Already
                        // Exisits" instead of creating a duplicate.
                        oSalesrecord.Fields.Item("ACCOUNT_REF").Value = account.AccountNo;
                        if (oSalesrecord.Find(false) == false)
                        {
                            if (oSalesrecord.AddNew())
                            {
                                // AddNew starts a blank record, so the reference used for the
                                // search has to be written again.
                                oSalesrecord.Fields.Item("ACCOUNT_REF").Value = account.AccountNo;
                                oSalesrecord.Fields.Item("NAME").Value = account.Name;
                                // Only the first address is copied. Town goes to ADDRESS_4,
                                // Postcode to ADDRESS_5, and the country code is fixed as GB
                                // whenever an address exists.
                                Address address = AccountAddressHelper.GetFirstAddressForAccount(account.Id, dc);
                                if (address != null)
                                {
                                    oSalesrecord.Fields.Item("ADDRESS_1").Value = address.Line1;
                                    oSalesrecord.Fields.Item("ADDRESS_2").Value = address.Line2;
                                    oSalesrecord.Fields.Item("ADDRESS_3").Value = address.Line3;
                                    oSalesrecord.Fields.Item("ADDRESS_4").Value = address.Town;
                                    oSalesrecord.Fields.Item("ADDRESS_5").Value = address.Postcode;
                                    oSalesrecord.Fields.Item("COUNTRY_CODE").Value = "GB";
                                }

                                //get first contact
                                var con = account.Contacts.Where(a => !a.Deleted).FirstOrDefault();
                                // Deleted contacts are skipped. If none are left, no contact
                                // fields are written.
                                if (con != null)
                                {
                                    // The contact name is the first name, a space, then the
                                    // surname: FirstName "X" and Surname "Y" give "X Y".
                                    oSalesrecord.Fields.Item("CONTACT_NAME").Value = con.FirstName + " " + con.Surname;
                                    oSalesrecord.Fields.Item("TELEPHONE").Value = con.OfficeTel;
                                    oSalesrecord.Fields.Item("TELEPHONE_2").Value = con.MobileTel;
                                    oSalesrecord.Fields.Item("E_MAIL").Value = con.Email;
                                    oSalesrecord.Fields.Item("FAX").Value = con.Fax;
                                }
                                // Nothing is saved in Sage until Update is called. Its boolean
                                // result picks the returned message; a false AddNew leaves the
                                // status empty.
                                if (oSalesrecord.Update())
                                {
                                    status = "Created Successfully";
                                }
                                else
                                {
                                    status = "The account could not be created";
                                }
                            }
                        }
                        else
                        {
                            status = "Already Exisits";
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Any exception from the SDO calls is logged against the account. The
                    // workspace is closed and the error comes back as the returned text, so
                    // callers get a string instead of an exception.
                    LoggedDataHelper.Log(LogAction.Error, "Sage 50 AddNew() failed on acc:" + account.AccountNo + ", message:" + ex.Message, account.Id, null, account.Id.ToString(), LogType.Account, dc, true);
                    Disconnect(oWS);
                    return "Sage 50 AddNew() failed on acc:" + account.AccountNo + ", message:" + ex.Message;
                }
                // Reached on the normal path, including when Connect returned false or AddNew
                // failed.
                Disconnect(oWS);
            }
            return status;
        }


        /// <summary>
        /// syncs accounts into zalronia
        /// </summary>
        /// <param name="fSetting"></param>
        public static void GetAccounts(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // Imports every Sage customer through CreateSage50AcccountBase. A posting run in
            // progress can stop the import part way through.
            LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Started");
            SetConnectionDetails(fSetting);
            // Later status lookups depend on SageAccountStatus, so the table is loaded from Sage
            // once when empty. A non-empty table is left as it is.
            if (!dc.SageAccountStatus.Select(a => a).Any())
            {
                GetAccountStatusus(fSetting, dc);
            }


            // Supplies the defaults handed to CreateSage50AcccountBase for each record, and the
            // name filter used below.
            var nRepairQuoteDels = SettingsHelper.LoadDefaultNewAccountSettings(dc);

            SageDataObject200.SDOEngine oSDO = new SageDataObject200.SDOEngine();
            var oWS = (SageDataObject200.WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

            try
            {
                if ((Connect(oSDO, oWS)))
                {
                    // Set only after a successful Connect. It is reset to "0" after the loop even
                    // when connecting failed or an exception stopped the loop.
                    SettingsHelper.SaveSetting("accountingsyncinprogress", "1", dc);

                    SageDataObject200.SalesRecord oSalesrecord = (SageDataObject200.SalesRecord)oWS.CreateObject("SalesRecord");
                    // Sage records are addressed by one-based position, so the loop moves from 1
                    // up to Count inclusive.
                    for (int iRecord = 1; iRecord <= oSalesrecord.Count; iRecord++)
                    {
                        // The posting flag is read again before every record. A posting run that
                        // starts during the sync stops the import at the next record, and records
                        // already passed stay imported.
                        if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingruninprogress", dc), false))
                        {
                            oSalesrecord.Move(iRecord);

                            // Records with an empty reference are skipped but still take up a
                            // position in the loop.
                            string nSGAccount = oSalesrecord.Fields.Item("ACCOUNT_REF").Value.ToString();
                            LogHelper.LogEventTo4Net(iRecord + " - " + nSGAccount);
                            if (!string.IsNullOrEmpty(nSGAccount))
                            {
                                string nSGCompanyName = oSalesrecord.Fields.Item("NAME").Value.ToString();
                                string nSGAddress1 = oSalesrecord.Fields.Item("ADDRESS_1").Value.ToString();
                                string nSGAddress2 = oSalesrecord.Fields.Item("ADDRESS_2").Value.ToString();
                                string nSGAddress3 = oSalesrecord.Fields.Item("ADDRESS_3").Value.ToString();
                                string nSGAddress4 = oSalesrecord.Fields.Item("ADDRESS_4").Value.ToString();
                                string nSGAddress5 = oSalesrecord.Fields.Item("ADDRESS_5").Value.ToString();
                                string nSGCountryCode = oSalesrecord.Fields.Item("COUNTRY_CODE").Value.ToString();
                                string nSGContact = oSalesrecord.Fields.Item("CONTACT_NAME").Value.ToString();
                                string nSGTelephone = oSalesrecord.Fields.Item("TELEPHONE").Value.ToString();
                                string nSGTelephone2 = oSalesrecord.Fields.Item("TELEPHONE_2").Value.ToString();
                                string nSGEmail = oSalesrecord.Fields.Item("E_MAIL").Value.ToString();
                                string nSGFax = oSalesrecord.Fields.Item("FAX").Value.ToString();
                                string nSGCreditLimit = oSalesrecord.Fields.Item("CREDIT_LIMIT").Value.ToString();

                                string nSGAccountStatus = oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value.ToString();
                                string nSGOnStop = oSalesrecord.Fields.Item("ACCOUNT_ON_HOLD").Value.ToString();
                                string nSGBalance = oSalesrecord.Fields.Item("BALANCE").Value.ToString();
                                string nEmailAddress = oSalesrecord.Fields.Item("SEND_INVOICES_ELECTRONICALLY").Value.ToString();

                                // The filter is case-insensitive and is ignored when the setting
                                // is empty. With the setting "test", a record named "Test Ltd" is
                                // not imported.
                                if (string.IsNullOrEmpty(nRepairQuoteDels.AccountExcludeAccountWhereNameContains) || !nSGCompanyName.ToLower().Contains(nRepairQuoteDels.AccountExcludeAccountWhereNameContains.ToLower()))
                                {
                                    // Every value goes in as the string read above. An empty
                                    // string and the "Sage50" label are passed just before the
                                    // settings and context.
                                    Sage50.CreateSage50AcccountBase(nRepairQuoteDels, nSGAccount, nSGCompanyName, nSGAddress5, nSGContact,
                                        nSGEmail, nSGTelephone, nSGTelephone2, nSGAddress1, nSGAddress2, nSGAddress3,
                                        nSGAddress4, nEmailAddress, nSGBalance, nSGAccountStatus, nSGCreditLimit,
                                        nSGOnStop, "", "Sage50", fSetting, dc);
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
            catch (System.Exception ex)
            {
                // An exception ends the whole loop, so records after it are not imported in this
                // run. The Disconnect and flag reset below still run.
                LogHelper.LogEventTo4Net("Sage 50 GetAccounts() failed message: " + ex.Message + ex.StackTrace + ex.Source);
            }

            Disconnect(oWS);

            SettingsHelper.SaveSetting("accountingsyncinprogress", "0", dc);

            LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Ended");
        }

        /// <summary>
        /// syncs the credit limit and onstop if the options are set to internal
        /// </summary>
        /// <param name="accRef"></param>
        /// <param name="saveData"></param>
        /// <returns></returns>
        public static CreditControlHelper.CreditControlValues SyncAccountValues(string accRef, bool saveData, object creditLimit, object onStop, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // Either writes locally owned credit values to one Sage customer or reads that
            // customer's values back, depending on saveData.
            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Started");

            SetConnectionDetails(fSetting);
            CreditControlHelper.CreditControlValues cValues = new CreditControlHelper.CreditControlValues();

            SageDataObject200.SDOEngine oSDO = new SageDataObject200.SDOEngine();
            var oWS = (SageDataObject200.WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

            // When Connect fails, the values object is returned as constructed and no Disconnect
            // call is made.
            if ((Connect(oSDO, oWS)))
            {
                SageDataObject200.SalesRecord oSalesrecord = (SageDataObject200.SalesRecord)oWS.CreateObject("SalesRecord");
                oSalesrecord.Fields.Item("ACCOUNT_REF").Value = accRef;
                // An account reference not found in Sage also returns the empty values object.
                if (oSalesrecord.Find(false)) //customer found
                {
                    // saveData picks the direction. True pushes the supplied creditLimit and
                    // onStop into Sage; false reads Sage's values into the result.
                    if (saveData) //save to sage
                    {
                        if (oSalesrecord.Edit())
                        {
                            // The application config, not the caller, decides which values are
                            // owned locally. creditLimit is ignored when CreditLimitExternal is
                            // true, and onStop is ignored when AccountOnStopExternal is true.
                            if (AppConfig.Value.Finance.CreditControl.CreditLimitExternal == false)
                            {
                                oSalesrecord.Fields.Item("CREDIT_LIMIT").Value = creditLimit;
                            }
                            if (AppConfig.Value.Finance.CreditControl.AccountOnStopExternal == false)
                            {
                                oSalesrecord.Fields.Item("ACCOUNT_ON_HOLD").Value = onStop;

                                // Putting an account on stop also sets its status to the id stored
                                // for "Exceeded Credit Limit", or to 5 when that status is not in
                                // the table. Taking it off stop sets status 0.
                                if (System.Convert.ToBoolean(onStop))
                                {
                                    var accountOnHoldStatusId = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit").Select(a => a.SageId).FirstOrDefault();

                                    if (accountOnHoldStatusId != null)
                                        oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value = accountOnHoldStatusId;
                                    else
                                        oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value = 5;
                                }
                                else
                                {
                                    //switch od account on
                                    oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value = 0;
                                }
                            }


                            // Update is needed only if a field was written, which happens when
                            // either value is locally owned. A false Edit skips all writes.
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal || !AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                oSalesrecord.Update();
                            }

                        }
                    }
                    else
                    {
                        // Each field is converted only when its text is non-empty, so absent
                        // values keep the defaults of CreditControlValues.
                        string accLimit = (oSalesrecord.Fields.Item("CREDIT_LIMIT").Value).ToString();
                        if (!string.IsNullOrEmpty(accLimit))
                        {
                            cValues.CreditLimit = System.Convert.ToDecimal(accLimit);
                        }


                        string account_statusId = (oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value).ToString();
                        if (!string.IsNullOrEmpty(account_statusId))
                        {
                            // The numeric status id is looked up in the table built by
                            // GetAccountStatusus. An id missing from the table gives a null
                            // status.
                            string accStatus = dc.SageAccountStatus.Where(a => a.SageId == System.Convert.ToInt32(account_statusId)).Select(a => a.SageStatus).FirstOrDefault();
                            cValues.Status = accStatus;
                        }

                        string onHold = (oSalesrecord.Fields.Item("ACCOUNT_ON_HOLD").Value).ToString();
                        if (!string.IsNullOrEmpty(onHold))
                        {
                            // The value is converted through Int16 first: "1" gives true and "0"
                            // gives false.
                            cValues.OnStop = System.Convert.ToBoolean(System.Convert.ToInt16(onHold));
                        }

                        string accBalance = (oSalesrecord.Fields.Item("BALANCE").Value).ToString();
                        if (!string.IsNullOrEmpty(accBalance))
                        {
                            cValues.SalesLedgerBalanace = System.Convert.ToDecimal(accBalance);
                        }
                    }
                }

                Disconnect(oWS);
            }
            LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Ended");
            return cValues;
        }

        /// <summary>
        /// syncs the credit limit and onstop if the options are set to internal
        /// </summary>
        /// <param name="creditLimitExternal"></param>
        public static void SyncAllAccountValues(bool creditLimitExternal, bool statusExternal, bool onStopExternal, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Started");
            // Each flag says Sage owns that value; false means the local account owns it.
            LogHelper.LogEventTo4Net(string.Format("CreditLimit ext: {0}, Status ext: {1}, OnStop ext: {2}", creditLimitExternal, statusExternal, onStopExternal));
            SetConnectionDetails(fSetting);
            CreditControlHelper.CreditControlValues cValues = new CreditControlHelper.CreditControlValues();

            SageDataObject200.SDOEngine oSDO = new SageDataObject200.SDOEngine();
            var oWS = (SageDataObject200.WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
            try
            {
                if ((Connect(oSDO, oWS)))
                {
                    SageDataObject200.SalesRecord oSalesrecord = (SageDataObject200.SalesRecord)oWS.CreateObject("SalesRecord");
                    // Walks every Sage customer by position and matches each one to a local
                    // account by account number. Sage records with no local match are skipped.
                    for (int iRecord = 1; iRecord <= oSalesrecord.Count; iRecord++)
                    {
                        oSalesrecord.Move(iRecord);

                        string nSGAccount = oSalesrecord.Fields.Item("ACCOUNT_REF").Value.ToString();

                        if (!string.IsNullOrEmpty(nSGAccount))
                        {
                            var account = AccountHelper.GetAccountFromAccountNo(nSGAccount, dc);
                            if (account != null)
                            {
                                // A missing credit-control row is created here, so the fields
                                // below can be set on any matched account.
                                if (account.CreditControl == null)
                                {
                                    account.CreditControl = new DataBase.CreditControl() { Created = System.DateTime.Now, CreatedBy = string.Format("SageVersion200 by {0}", fSetting.Username) };
                                }

                                // True copies Sage's credit limit into the local account. False
                                // writes the local limit into Sage through Edit and Update.
                                if (creditLimitExternal)
                                {
                                    string accLimit = (oSalesrecord.Fields.Item("CREDIT_LIMIT").Value).ToString();
                                    if (!string.IsNullOrEmpty(accLimit))
                                    {
                                        // The change is logged only when the values differ, but
                                        // the assignment happens either way.
                                        if (account.CreditControl.CreditLimit != System.Convert.ToDecimal(accLimit))
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "Credit Limit", account.CreditControl.CreditLimit.ToString(), accLimit, "Sage 50 Import", dc);
                                        }

                                        account.CreditControl.CreditLimit = System.Convert.ToDecimal(accLimit);
                                    }
                                }
                                else
                                {
                                    // A false Edit leaves Sage unchanged and raises no error.
                                    if (oSalesrecord.Edit())
                                    {
                                        oSalesrecord.Fields.Item("CREDIT_LIMIT").Value = account.CreditControl.CreditLimit;
                                        oSalesrecord.Update();
                                    }
                                }


                                // Status has no push branch. When statusExternal is false the
                                // local status is not touched here, though the on-stop push below
                                // may still change Sage's status.
                                if (statusExternal)
                                {
                                    string account_statusId = (oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value).ToString();
                                    if (!string.IsNullOrEmpty(account_statusId))
                                    {
                                        string accStatus = dc.SageAccountStatus.Where(a => a.SageId == System.Convert.ToInt32(account_statusId)).Select(a => a.SageStatus).FirstOrDefault();

                                        if (account.CreditControl.Status != accStatus)
                                        {
                                            LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "Status", account.CreditControl.Status, accStatus, "Sage 50 Import", dc);
                                        }

                                        account.CreditControl.Status = accStatus;
                                    }
                                }

                                if (onStopExternal)
                                {
                                    string onHold = (oSalesrecord.Fields.Item("ACCOUNT_ON_HOLD").Value).ToString();
                                    if (!string.IsNullOrEmpty(onHold))
                                    {
                                        // Converted through Int16 as in SyncAccountValues, so "1"
                                        // means on stop.
                                        if (account.OnStop != System.Convert.ToBoolean(System.Convert.ToInt16(onHold)))
                                        {
                                            // Because the two values differ, the new value is the
                                            // opposite of the current one, which is why the
                                            // negated flag is logged as the new value.
                                            LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "On Stop", account.OnStop ? "Yes" : "No", !(account.OnStop) ? "Yes" : "No", "Sage 50 Import", dc);
                                        }

                                        account.OnStop = System.Convert.ToBoolean(System.Convert.ToInt16(onHold));
                                    }
                                }
                                else
                                {
                                    // Follows the same rule as SyncAccountValues. On stop sets the
                                    // "Exceeded Credit Limit" status id, or 5; off stop sets 0.
                                    if (oSalesrecord.Edit())
                                    {
                                        oSalesrecord.Fields.Item("ACCOUNT_ON_HOLD").Value = account.OnStop;
                                        if (account.OnStop)
                                        {
                                            var accountOnHoldStatusId = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit").Select(a => a.SageId).FirstOrDefault();

                                            if (accountOnHoldStatusId != null)
                                                oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value = accountOnHoldStatusId;
                                            else
                                                oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value = 5;
                                        }
                                        else
                                        {
                                            //switch od account on
                                            oSalesrecord.Fields.Item("ACCOUNT_STATUS").Value = 0;
                                        }

                                        oSalesrecord.Update();
                                    }
                                }

                                // The balance is always imported, whatever the flags say.
                                string accBalance = (oSalesrecord.Fields.Item("BALANCE").Value).ToString();
                                if (!string.IsNullOrEmpty(accBalance))
                                {
                                    account.CreditControl.SalesLedgerBalance = System.Convert.ToDecimal(accBalance);
                                }

                                account.CreditControl.SalesLedgerLastSync = System.DateTime.Now;
                                // Changes are saved per account, so accounts processed before an
                                // exception keep their updates.
                                dc.SubmitChanges();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An exception stops the remaining records; the Disconnect below still runs.
                LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Error " + ex.Message);
            }

            Disconnect(oWS);
            LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Ended");
        }

        /// <summary>
        /// Rebuilds the SageAccountStatus table from Sage's account status list. Existing rows are
        /// deleted and saved first, then one row is inserted for each non-empty status.
        /// </summary>
        public static void GetAccountStatusus(FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("Starting Sage 50 GetAccountStatusus() Started");
            SetConnectionDetails(fSetting);

            try
            {
                // The outer catch covers building the engine and workspace and connecting. The
                // inner catch covers reading and saving the statuses.
                SageDataObject200.SDOEngine oSDO = new SageDataObject200.SDOEngine();
                var oWS = (SageDataObject200.WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

                if ((Connect(oSDO, oWS)))
                {
                    LogHelper.LogEventTo4Net("GetAccountStatusus() Starting sync of data");

                    try
                    {
                        SageDataObject200.AccountStatusData oAccountStatus = (SageDataObject200.AccountStatusData)oWS.CreateObject("AccountStatusData");
                        // Opened read-only. Rows are then fetched by one-based position with Read.
                        oAccountStatus.Open(SageDataObject200.OpenMode.sdoRead);

                        //fist delete any existing
                        var items = dc.SageAccountStatus.Select(a => a);
                        // Deleting and submitting first means the reload replaces the previous
                        // list instead of merging with it.
                        dc.SageAccountStatus.DeleteAllOnSubmit(items);
                        dc.SubmitChanges();

                        for (int iRecord = 1; iRecord <= oAccountStatus.Count(); iRecord++)
                        {
                            oAccountStatus.Read(iRecord);

                            string nSGStatus = oAccountStatus.Fields.Item("STATUS").Value.ToString();

                            if (!string.IsNullOrEmpty(nSGStatus))
                            {
                                // SageId is the zero-based position: record 1 gives id 0 and
                                // record 3 gives id 2. Empty statuses are skipped without shifting
                                // later ids, so records "A", "", "C" give ids 0 and 2.
                                SageAccountStatus saitem = new SageAccountStatus()
                                {
                                    SageId = iRecord - 1,
                                    SageStatus = oAccountStatus.Fields.Item("STATUS").Value.ToString(),
                                };

                                dc.SageAccountStatus.InsertOnSubmit(saitem);
                            }

                        }
                        dc.SubmitChanges();
                        Disconnect(oWS);
                    }
                    catch (System.Exception ex)
                    {
                        LogHelper.LogErrorTo4Net("Sage 50 GetAccountStatusus " + ex.Message);
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.LogErrorTo4Net("Sage 50 GetAccountStatusus " + ex.Message);
            }

            LogHelper.LogEventTo4Net("Starting Sage 50 GetAccountStatusus() Ended");



        }



        /// <summary>
        /// Posts transaction to sage with the given data.
        /// </summary>
        /// <param name="isPurchase"></param>
        /// <param name="accRef"></param>
        /// <param name="invoiceNo"></param>
        public static bool PostInvoiceItem(bool isPurchase, string accRef, string invoiceNo, string postHeaderRef, System.DateTime date,
            string type, double nett, string vat, int vatCode, string nominalCode, FinanceSetting fSetting)
        {
            // Posts one transaction with a single split line to either ledger. It returns true
            // only when Sage accepts it.
            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));
            SetConnectionDetails(fSetting);

            SageDataObject200.SDOEngine oSDO = new SageDataObject200.SDOEngine();
            var oWS = (SageDataObject200.WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");
            bool posted = false;

            try
            {
                if ((Connect(oSDO, oWS)))
                {
                    // dynamic lets one variable hold either record type, with Find and Fields
                    // resolved at run time.
                    dynamic oTrPost;
                    // isPurchase decides whether accRef is looked up in the purchase ledger or the
                    // sales ledger.
                    if (isPurchase)
                    {
                        oTrPost = (SageDataObject200.PurchaseRecord)oWS.CreateObject("PurchaseRecord");
                    }
                    else
                    {
                        oTrPost = (SageDataObject200.SalesRecord)oWS.CreateObject("SalesRecord");
                    }

                    // Any type code other than the six listed keeps this default, so an
                    // unrecognised type is posted as SI.
                    SageDataObject200.TransType sType = SageDataObject200.TransType.sdoSI;
                    switch (type)
                    {
                        case "SI":
                            sType = SageDataObject200.TransType.sdoSI;
                            break;
                        case "SC":
                            sType = SageDataObject200.TransType.sdoSC;
                            break;
                        case "JC":
                            sType = SageDataObject200.TransType.sdoJC;
                            break;
                        case "JD":
                            sType = SageDataObject200.TransType.sdoJD;
                            break;
                        case "PI":
                            sType = SageDataObject200.TransType.sdoPI;
                            break;
                        case "PC":
                            sType = SageDataObject200.TransType.sdoPC;
                            break;
                    }


                    SageDataObject200.TransactionPost tr = (SageDataObject200.TransactionPost)oWS.CreateObject("TransactionPost");
                    oTrPost.Fields.Item("ACCOUNT_REF").Value = accRef;

                    // Nothing is posted when the account is not in the chosen ledger; the method
                    // then returns false.
                    if (oTrPost.Find(false))
                    {
                        // The header takes the account reference as Sage stores it, read back from
                        // the found record.
                        Write(tr.Header, "ACCOUNT_REF", (string)Read(oTrPost, "ACCOUNT_REF"));
                        Write(tr.Header, "DATE", date);
                        Write(tr.Header, "POSTED_DATE", System.DateTime.Today);
                        // TYPE is written as a byte. The split line copies it back from the
                        // header, so header and line always agree.
                        Write(tr.Header, "TYPE", (byte)sType);
                        Write(tr.Header, "DETAILS", postHeaderRef);
                        Write(tr.Header, "INV_REF", invoiceNo);

                        // The split line taken from tr.Items carries the nominal code, tax code
                        // and amounts for this posting.
                        SageDataObject200.SplitData ln = (SageDataObject200.SplitData)Add(tr.Items);
                        Write(ln, "TYPE", Read(tr.Header, "TYPE"));
                        Write(ln, "DATE", (System.DateTime)Read(tr.Header, "DATE"));
                        Write(ln, "NOMINAL_CODE", nominalCode);

                        // SI, PI, SC and PC get a tax code and net amount, plus a tax amount when
                        // vat has text. JC and JD get only the tax code and net amount.
                        switch (sType)
                        {
                            case SageDataObject200.TransType.sdoSI:
                            case SageDataObject200.TransType.sdoPI:
                            case SageDataObject200.TransType.sdoSC:
                            case SageDataObject200.TransType.sdoPC:
                                Write(ln, "TAX_CODE", (short)vatCode);
                                Write(ln, "NET_AMOUNT", nett);

                                if (!string.IsNullOrEmpty(vat))
                                {
                                    Write(ln, "TAX_AMOUNT", System.Convert.ToDouble(vat));
                                }
                                break;

                            case SageDataObject200.TransType.sdoJC:
                            case SageDataObject200.TransType.sdoJD:
                                Write(ln, "TAX_CODE", (short)vatCode);
                                Write(ln, "NET_AMOUNT", nett);
                                break;
                            default:

                                break;
                        }

                        // Update commits header and line together, and its result becomes the
                        // return value. When it is false, the SDO LastError code and text are
                        // logged.
                        posted = tr.Update();
                        if (!posted)
                        {
                            LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}",
                                string.Format("{0}-{1}", oSDO.LastError.Code, oSDO.LastError.Text),
                                invoiceNo,
                                nominalCode,
                                accRef,
                                sType));
                        }

                    }
                    else
                    {
                        LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() cannot find account: {0}", accRef));
                    }

                    Disconnect(oWS);
                }

            }
            catch (System.Exception ex)
            {
                // The error is logged with the SDO last error and the original type text. posted
                // stays false.
                LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}",
                    string.Format("{0}-{1}", oSDO.LastError.Code, oSDO.LastError.Text), accRef, invoiceNo, ex.Message, type));
            }
            return posted;
        }

        /// <summary>
        /// gets teh Sales Record Item requested
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetSalesRecordItem(int accountId, string key, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // Returns the text of any Sage customer field named by key, such as "BALANCE". An
            // empty string means no local account, no connection, or no matching Sage record.
            SetConnectionDetails(fSetting);
            string returnItem = "";
            var account = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (account != null)
            {
                SageDataObject200.SDOEngine oSDO = new SageDataObject200.SDOEngine();
                var oWS = (SageDataObject200.WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

                if ((Connect(oSDO, oWS)))
                {
                    SageDataObject200.SalesRecord oSalesrecord = (SageDataObject200.SalesRecord)oWS.CreateObject("SalesRecord");
                    oSalesrecord.Fields.Item("ACCOUNT_REF").Value = account.AccountNo;
                    if (oSalesrecord.Find(false)) //customer found
                    {
                        returnItem = oSalesrecord.Fields.Item(key).Value.ToString();
                    }
                    Disconnect(oWS);
                }
            }
            return returnItem;
        }


        #endregion




        #region CoreMethods

        /// <summary>
        /// Posts each payment as its own receipt against the customer account. A payment is
        /// confirmed locally only after Sage accepts it.
        /// </summary>
        public static void SyncPayments(List<PaymentHelper.PaymentDetailPosting> payments, string userId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net("SyncPayments Started");

            SetConnectionDetails(fSetting);

            //now we need to create system payment

            //go into sage
            foreach (PaymentHelper.PaymentDetailPosting p in payments)
            {
                // A new engine and workspace are built, connected and disconnected for every
                // payment, so a failed connection skips only that payment.
                SageDataObject200.SDOEngine oSDO = new SageDataObject200.SDOEngine();
                var oWS = (SageDataObject200.WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

                if ((Connect(oSDO, oWS)))
                {
                    SageDataObject200.TransactionPost tr = (SageDataObject200.TransactionPost)oWS.CreateObject("TransactionPost");



                    //get customer record
                    SageDataObject200.SalesRecord oSalesrecord = (SageDataObject200.SalesRecord)oWS.CreateObject("SalesRecord");
                    oSalesrecord.Fields.Item("ACCOUNT_REF").Value = p.AccountCode;
                    // Payments whose account code is not in Sage are neither posted nor confirmed,
                    // and no log entry is written for them.
                    if (oSalesrecord.Find(false)) //customer found
                    {
                        Write(tr.Header, "ACCOUNT_REF", (string)Read(oSalesrecord, "ACCOUNT_REF"));
                        Write(tr.Header, "DATE", p.PaymentDate);
                        Write(tr.Header, "POSTED_DATE", System.DateTime.Today);
                        // SagePostSaType chooses SA or SR. The split line below makes the same
                        // choice, so header and line match.
                        if (fSetting.SagePostSaType)
                        {
                            Write(tr.Header, "TYPE", (byte)SageDataObject200.TransType.sdoSA);
                        }
                        else
                        {
                            Write(tr.Header, "TYPE", (byte)SageDataObject200.TransType.sdoSR);
                        }
                        Write(tr.Header, "DETAILS", p.Description);
                        // INV_REF holds the payment id with a fixed "W5 " prefix; id 42 gives "W5
                        // 42".
                        Write(tr.Header, "INV_REF", "W5 " + p.Id.ToString());
                        Write(tr.Header, "BANK_CODE", fSetting.BankCode);

                        //row
                        SageDataObject200.SplitData ln = (SageDataObject200.SplitData)Add(tr.Items);
                        if (fSetting.SagePostSaType)
                        {
                            Write(ln, "TYPE", (byte)SageDataObject200.TransType.sdoSA);
                        }
                        else
                        {
                            Write(ln, "TYPE", (byte)SageDataObject200.TransType.sdoSR);
                        }

                        // The line is written with tax code 9 and a zero tax amount, so the whole
                        // p.Value is posted as the net amount.
                        Write(ln, "TAX_CODE", (short)9);
                        Write(ln, "NET_AMOUNT", p.Value);
                        Write(ln, "TAX_AMOUNT", (double)0);
                        // Date and details are copied back from the header so the line matches it.
                        Write(ln, "DATE", (System.DateTime)Read(tr.Header, "DATE"));
                        Write(ln, "DETAILS", (string)Read(tr.Header, "DETAILS"));

                        // Only a successful Update leads to ConfirmPaymentIsPosted. A failure is
                        // logged under the same PostPaymentComplete action with a "Failed"
                        // message.
                        if (tr.Update())
                        {
                            //payment is posted
                            //confirm payment in zalronia
                            PaymentHelper.ConfirmPaymentIsPosted(p.Id, userId, dc);
                            LogHelper.Log(LogAction.PostPaymentComplete, "Posted Payment Complete" + p.Id.ToString(), p.AccountId, null, p.Id.ToString(), LogType.Account, dc);
                        }
                        else
                        {
                            //failed to post
                            LogHelper.Log(LogAction.PostPaymentComplete, "Posted Payment Failed" + p.Id.ToString(), p.AccountId, null, p.Id.ToString(), LogType.Account, dc);
                        }
                    }
                    Disconnect(oWS);
                }
            }
            LogHelper.LogEventTo4Net("SyncPayments Finished");
        }

        #endregion



        /// <summary>
        /// returns the account codes that do not exist
        /// </summary>
        /// <param name="accountCodes"></param>
        /// <returns></returns>
        public static IEnumerable<string> CheckAccountsExist(string[] accountCodes, FinanceSetting fSetting)
        {
            // This is an iterator. Nothing runs, not even the connection, until the caller starts
            // enumerating, and Disconnect runs only when enumeration reaches the end.
            SetConnectionDetails(fSetting);
            SageDataObject200.SDOEngine oSDO = new SageDataObject200.SDOEngine();
            var oWS = (SageDataObject200.WorkSpace)oSDO.Workspaces.Add("Zalronia Demo Company");

            if ((Connect(oSDO, oWS)))
            {
                foreach (string code in accountCodes)
                {
                    // A fresh SalesRecord for each code keeps every Find separate from the
                    // previous search.
                    SageDataObject200.SalesRecord oSalesrecord = (SageDataObject200.SalesRecord)oWS.CreateObject("SalesRecord");
                    oSalesrecord.Fields.Item("ACCOUNT_REF").Value = code;
                    if (!oSalesrecord.Find(false)) //customer not found
                        yield return code;
                }
            }
            else
            {
                // A failed connection yields the two strings "ERROR:" and "Failed to connect"
                // instead of codes, so callers have to check the first item.
                yield return "ERROR:";
                yield return "Failed to connect";
            }



            Disconnect(oWS);
        }

        /// <summary>
        /// Copies path and credentials into the static members that Connect reads. Any exception,
        /// such as one from a null fSetting, is swallowed and the earlier values remain.
        /// </summary>
        public static void SetConnectionDetails(FinanceSetting fSetting)
        {
            try
            {
                LocalPath = fSetting.LocalPath;
                Username = fSetting.Username;
                Password = fSetting.Password;
            }
            catch { }
        }

        public static bool Connect(SageDataObject200.SDOEngine oSDO, SageDataObject200.WorkSpace oWS)
        // Connect using Stored password
        {
            // This starting value is replaced by LocalPath straight away. It is kept only if
            // reading LocalPath throws.
            string dataObjectFilePath = "PASSSELECT";

            try
            {
                dataObjectFilePath = LocalPath;
            }
            catch (System.Exception ex)
            {
                LogHelper.LogEventTo4Net("szDataPath SelectCompany " + ex.Message);
            }

            // An empty path means no connection is attempted and the result is false.
            if (!string.IsNullOrEmpty(dataObjectFilePath))
            {
                try
                {
                    LogHelper.LogEventTo4Net("Connecting to Sage 50 " + dataObjectFilePath);
                    // Success means oWS.Connect returned without throwing; the label must match
                    // the one used when the workspace was added.
                    oWS.Connect(dataObjectFilePath, Username, Password, "Zalronia Demo Company");
                    LogHelper.LogEventTo4Net("Connected to Sage 50 ");
                    return true;
                }
                catch (System.Exception ex)
                {
                    // Connection errors are logged and turned into false, so callers see only the
                    // boolean.
                    LogHelper.LogEventTo4Net("Sage 50 Connect " + ex.Message);
                }
            }
            else
            {
                LogHelper.LogEventTo4Net("Sage 50 LocalPath is empty, no connect attempted");
            }

            return false;
        }

        public static void Disconnect(SageDataObject200.WorkSpace oWS)
        {
            // Errors from oWS.Disconnect are logged and swallowed, so callers can call this on
            // every path without their own handling.
            LogHelper.LogEventTo4Net("Disconnecting to Sage 50 ");

            try
            {
                oWS.Disconnect();
            }
            catch (System.Exception ex)
            {
                LogHelper.LogEventTo4Net("Error Disconnections from Sage 50 " + ex.Message);
            }

            LogHelper.LogEventTo4Net("Diconnected to Sage 50 ");
        }

        /// <summary>
        /// writes a value
        /// </summary>
        /// <param name="oObject"></param>
        /// <param name="fname"></param>
        /// <param name="value"></param>
        public static void Write(object oObject, string fname, object value)
        {
            // The Fields Item accessor takes its key by reference, so the name is first stored in
            // an object local.
            object fieldName = fname;
            object oFields;

            // The Fields property is fetched by late-bound reflection, so one helper serves
            // transaction headers, split lines and record objects that share no static type here.
            oFields = oObject.GetType().InvokeMember("Fields", System.Reflection.BindingFlags.GetProperty, null, oObject, null);
            ((SageDataObject200.Fields)oFields).Item(ref fieldName).Value = value; //ref
        }
        /// <summary>
        /// reads a value
        /// </summary>
        /// <param name="oObject"></param>
        /// <param name="fname"></param>
        /// <returns></returns>
        public static object Read(object oObject, string fname)
        {
            // Uses the same reflection path as Write and returns the raw field value as an object,
            // so callers cast it, for example to string or DateTime.
            object fieldName = fname;
            object oFields;

            oFields = oObject.GetType().InvokeMember("Fields", System.Reflection.BindingFlags.GetProperty, null, oObject, null);
            return ((SageDataObject200.Fields)oFields).Item(ref fieldName).Value;
        }
    }
}
