/*
 * Synchronises a local accounts database with a ledger reached through the SageDataObject270 COM
 * engine: it creates ledger sales accounts, imports and reconciles account records and
 * credit-control values, posts invoice lines and payments as transactions, and loads the ledger's
 * account status list. Every public operation first calls SetConnectionDetails, which copies the
 * FinanceSetting credentials into static members shared by all calls. It then creates an engine
 * from a COM class id, adds a workspace, calls Connect and, on its normal paths, Disconnect.
 * Record fields are read and set by name through Fields, and Write and Read do the same by late
 * binding for objects whose concrete type isn't fixed. The local SageAccountStatus table maps
 * numeric ledger status ids to their text, so GetAccounts fills it before import when it is empty.
 */
namespace FenbeNia.Finance.CreditControl.Sage50
{
  using System;
  using System.Collections.Generic;
  using System.Data.Linq;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using System.Web;
  using FenbeNia.Finance.Invoice;
  using FenbeNia.Finance.Payment;
  using Zalronia.Core;
  using Zalronia.DataBase;

  /// <summary>
  /// All members are static, so the class holds no instance state; its connection settings live in
  /// static members that SetConnectionDetails assigns.
  /// </summary>
  public class Sage50Version270 : Sage50Core
  {
    /// <summary>
    /// Creates a ledger sales account for a local account and returns a status text: "Created
    /// Successfully", "The account could not be created", "Already Exisits", or the failure message
    /// when an exception is thrown. It returns an empty string when the local account doesn't
    /// exist, the connect fails or AddNew returns false.
    /// </summary>
    public static string CreateAccount(int accountId, FinanceSetting fSetting, ZalroniaDataContext dc)
    {
      SetConnectionDetails(fSetting, dc);
      var result = "";
      var oAcct = AccountHelper.GetAccountFromAccountId(accountId, dc);
      if (oAcct != null)
      {
        // The engine is created from its COM class id through Activator, and each call gets its
        // own engine and workspace.
        SageDataObject270.SDOEngine oSDO =
          (SageDataObject270.SDOEngine)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(
            "12F6D4FB-4554-4166-BB3A-7CD513353952")));
        SageDataObject270.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");
        try
        {
          if (Connect(oSDO, oWS))
          {
            SageDataObject270.SalesRecord oSalesrecord = oWS.CreateObject("SalesRecord");
            oSalesrecord.Fields["ACCOUNT_REF"].Value = oAcct.AccountNo;
            // Find looks the account up by the reference just set; a hit means the account already
            // exists and nothing is written.
            if (!oSalesrecord.Find(false))
            {
              if (oSalesrecord.AddNew())
              {
                // The reference is written again after AddNew so the new record carries it,
                // without relying on the value set for the lookup.
                oSalesrecord.Fields["ACCOUNT_REF"].Value = oAcct.AccountNo;
                oSalesrecord.Fields["NAME"].Value = oAcct.Name;

                // Only the first address is used: town and postcode go into the fourth and fifth
                // address lines, and the country code is fixed.
                var address = AccountAddressHelper.GetFirstAddressForAccount(oAcct.Id, dc);

                if (address != null)
                {
                  oSalesrecord.Fields["ADDRESS_1"].Value = address.Line1;
                  oSalesrecord.Fields["ADDRESS_2"].Value = address.Line2;
                  oSalesrecord.Fields["ADDRESS_3"].Value = address.Line3;
                  oSalesrecord.Fields["ADDRESS_4"].Value = address.Town;
                  oSalesrecord.Fields["ADDRESS_5"].Value = address.Postcode;
                  oSalesrecord.Fields["COUNTRY_CODE"].Value = "GB";
                }

                // The first contact not flagged deleted supplies the contact fields; when there is
                // none, those fields stay unset.
                var contact = oAcct.Contacts.Where(a => !a.Deleted).FirstOrDefault();

                if (contact != null)
                {
                  oSalesrecord.Fields["CONTACT_NAME"].Value = contact.FirstName + " " + contact.Surname;
                  oSalesrecord.Fields["TELEPHONE"].Value = contact.OfficeTel;
                  oSalesrecord.Fields["TELEPHONE_2"].Value = contact.MobileTel;
                  oSalesrecord.Fields["E_MAIL"].Value = contact.Email;
                  oSalesrecord.Fields["FAX"].Value = contact.Fax;
                }

                // Update commits the new record, and its boolean result picks the returned
                // message.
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
          // On any exception the failure is logged against the account, the workspace is
          // disconnected, and the message itself is returned in place of a status text.
          LoggedDataHelper.Log(LogAction.Create, "Sage 50 AddNew() failed on acc:" + oAcct.AccountNo + ", message:" + ex.Message, oAcct.Id, null, oAcct.Id.ToString(), LogType.Sync, dc, true);
          Disconnect(oWS);
          return "Sage 50 AddNew() failed on acc:" + oAcct.AccountNo + ", message:" + ex.Message;
        }
 

        Disconnect(oWS);
      }
      return result;
    }

    /// <summary>
    /// Imports every ledger sales record into local accounts through CreateSage50AcccountBase,
    /// skipping blank references and names that match the exclusion setting; errors are only
    /// logged.
    /// </summary>
    public static void GetAccounts(FinanceSetting fSetting, ZalroniaDataContext dc)
    {
      LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Started");

      SetConnectionDetails(fSetting, dc);

      // Status lookups during import rely on the local status table, so that table is loaded from
      // the ledger first when it has no rows.
      if (!dc.SageAccountStatus.Select(a => a).Any())
      {
        GetAccountStatusus(fSetting, dc);
      }

      LogHelper.LogEventTo4Net("1");
      var settings = SettingsHelper.LoadDefaultNewAccountSettings(dc);

      SageDataObject270.SDOEngine oSDO =
        (SageDataObject270.SDOEngine)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(
          "12F6D4FB-4554-4166-BB3A-7CD513353952")));
      SageDataObject270.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");
      
      LogHelper.LogEventTo4Net("4");
      try
      { 
        if (Connect(oSDO, oWS))
        {

          // The in-progress flag is raised only after a successful connect. The finally block
          // resets it to "0" on every path, including a failed connect or an exception.
          SettingsHelper.SaveSetting("accountingsyncinprogress", "1", dc);
          LogHelper.LogEventTo4Net("5");
          SageDataObject270.SalesRecord oSalesrecord = oWS.CreateObject("SalesRecord");

          // Records are addressed by position from 1 to Count, and Move selects the record whose
          // fields are read below.
          for (int i = 1; i <= oSalesrecord.Count; i++)
          {
            oSalesrecord.Move(i);
            string id = oSalesrecord.Fields["ACCOUNT_REF"].Value.ToString();
            LogHelper.LogEventTo4Net(i + " - " +  id);

            if (!string.IsNullOrEmpty(id))
            {
              string name = oSalesrecord.Fields["NAME"].Value.ToString();
              string address1 = oSalesrecord.Fields["ADDRESS_1"].Value.ToString();
              string address2 = oSalesrecord.Fields["ADDRESS_2"].Value.ToString();
              string address3 = oSalesrecord.Fields["ADDRESS_3"].Value.ToString();
              string address4 = oSalesrecord.Fields["ADDRESS_4"].Value.ToString();
              string address5 = oSalesrecord.Fields["ADDRESS_5"].Value.ToString();
              string address6 = oSalesrecord.Fields["COUNTRY_CODE"].Value.ToString();
              string contact_name = oSalesrecord.Fields["CONTACT_NAME"].Value.ToString();
              string phone1 = oSalesrecord.Fields["TELEPHONE"].Value.ToString();
              string phone2 = oSalesrecord.Fields["TELEPHONE_2"].Value.ToString();
              string email = oSalesrecord.Fields["E_MAIL"].Value.ToString();
              string fax = oSalesrecord.Fields["FAX"].Value.ToString();
              string creditLimit = oSalesrecord.Fields["CREDIT_LIMIT"].Value.ToString();
              string accountStatus = oSalesrecord.Fields["ACCOUNT_STATUS"].Value.ToString();
              string onStop = oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
              string balance = oSalesrecord.Fields["BALANCE"].Value.ToString();
              string inactive = oSalesrecord.Fields["INACTIVE_FLAG"].Value.ToString();
              string electronicInvoice = oSalesrecord.Fields["SEND_INVOICES_ELECTRONICALLY"].Value.ToString();

              // An account is excluded when the setting is non-empty and the lowercased name
              // contains it. For example, with the setting "test", the name "Test Ltd" becomes
              // "test ltd" and is skipped.
              if (string.IsNullOrEmpty(settings.AccountExcludeAccountWhereNameContains) || !name.ToLower().Contains(settings.AccountExcludeAccountWhereNameContains))
              {
                // Each field goes on as the raw string read from the record, together with the
                // new-account settings and the source label.
                Sage50.CreateSage50AcccountBase(settings, id, name, address5, contact_name, email, phone1, phone2, address1, address2, address3, address4, electronicInvoice, balance, accountStatus, creditLimit, onStop, inactive, "Sage50", fSetting, dc);
              }
            }
          }

        }
      }
      catch (Exception ex)
      {
        // Any exception ends the loop at the current record and is only logged, so callers get no
        // failure signal.
        LogHelper.LogEventTo4Net("Sage 50 GetAccounts() failed message: " + ex.Message +  ex.StackTrace + ex.Source);
      }
      finally
      {
        Disconnect(oWS);

        SettingsHelper.SaveSetting("accountingsyncinprogress", "0", dc);

        LogHelper.LogEventTo4Net("Sage 50 GetAccounts() Ended");
      }
    }

    /// <summary>
    /// With saveData true, writes creditLimit and onStop to the ledger record for accRef, each only
    /// when its external flag in AppConfig is false. With saveData false, reads the credit limit,
    /// status text, on-hold flag and balance into the returned values. The returned object keeps
    /// its defaults when saving, when the account isn't found or when the connect fails.
    /// </summary>
    public static CreditControlHelper.CreditControlValues SyncAccountValues(string accRef, bool saveData, object creditLimit, object onStop, FinanceSetting fSetting, ZalroniaDataContext dc)
    {
      LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Started");

      SetConnectionDetails(fSetting, dc);
      var values = new CreditControlHelper.CreditControlValues();

      SageDataObject270.SDOEngine oSDO =
        (SageDataObject270.SDOEngine)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(
          "12F6D4FB-4554-4166-BB3A-7CD513353952")));
      SageDataObject270.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");
      if (Connect(oSDO, oWS))
      {
        SageDataObject270.SalesRecord oSalesrecord = oWS.CreateObject("SalesRecord");
        oSalesrecord.Fields["ACCOUNT_REF"].Value = accRef;
        if (oSalesrecord.Find(false))
        {
          if (saveData)
          {
            if (oSalesrecord.Edit())
            {
              if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal)
              {
                oSalesrecord.Fields["CREDIT_LIMIT"].Value = creditLimit;    
              }
              if (!AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
              {
                oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value = onStop;
                // Putting the account on hold also sets its status: the id stored for "Exceeded
                // Credit Limit" in the local table, or 5 when that row is missing. Clearing the
                // hold sets status 0.
                if (Convert.ToBoolean(onStop))
                {
                    var id = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit")
                                            .Select(a => a.SageId).FirstOrDefault();
                    if (id.HasValue)
                    {
                        oSalesrecord.Fields["ACCOUNT_STATUS"].Value = id;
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
              }

              // Update runs when at least one of the two fields could be written.
              if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal || !AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
              {
                oSalesrecord.Update();
              }
            }
          }
          else
          {
            // An empty field text leaves the matching value at its default rather than being
            // parsed.
            string oc = oSalesrecord.Fields["CREDIT_LIMIT"].Value.ToString();
            if (!string.IsNullOrEmpty(oc))
            {
              values.CreditLimit = Convert.ToDecimal(oc);
            }

            string account_statusId = oSalesrecord.Fields["ACCOUNT_STATUS"].Value.ToString();

            if (!string.IsNullOrEmpty(account_statusId))
            {
                // The numeric status id is turned into its text through the local table, and an id
                // with no row gives null.
                var accountStatus = dc.SageAccountStatus.Where(a => a.SageId == Convert.ToInt32(account_statusId))
                                            .Select(a => a.SageStatus)
                                            .FirstOrDefault();

                values.Status = accountStatus;
            }

            string os = oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
            if (!string.IsNullOrEmpty(os))
            {
              // The on-hold text goes through Int16 before bool, so "1" gives true and "0" gives
              // false.
              values.OnStop = Convert.ToBoolean(Convert.ToInt16(os));
            }

            string bal = oSalesrecord.Fields["BALANCE"].Value.ToString();
            if (!string.IsNullOrEmpty(bal))
            {
              values.SalesLedgerBalanace = Convert.ToDecimal(bal);
            }
          }
        }

        Disconnect(oWS);
      }

      LogHelper.LogEventTo4Net("Sage 50 SyncAccountValues() Ended");

      return values;
    }

    /// <summary>
    /// Reconciles every ledger sales record that has a matching local account. For credit limit and
    /// on-stop, a true external flag copies the ledger value into the local account, and a false
    /// one pushes the local value to the ledger. Status is only copied in, while balance and last
    /// sync time are always set locally. Changes are submitted record by record.
    /// </summary>
    public static void SyncAllAccountValues(bool creditLimitExternal, bool statusExternal, bool onStopExternal, FinanceSetting fSetting, ZalroniaDataContext dc)
    {
      LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Started");
      LogHelper.LogEventTo4Net(string.Format("CreditLimit ext: {0}, Status ext: {1}, OnStop ext: {2}", creditLimitExternal, statusExternal, onStopExternal));

      SetConnectionDetails(fSetting, dc);
      SageDataObject270.SDOEngine oSDO =
        (SageDataObject270.SDOEngine)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(
          "12F6D4FB-4554-4166-BB3A-7CD513353952")));
      SageDataObject270.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");

      try
      {
        if (Connect(oSDO, oWS))
        {
          SageDataObject270.SalesRecord oSalesrecord = oWS.CreateObject("SalesRecord");
          for (int i = 1; i <= oSalesrecord.Count; i++)
          {
            oSalesrecord.Move(i);

            string id = oSalesrecord.Fields["ACCOUNT_REF"].Value.ToString();
            if (!string.IsNullOrEmpty(id))
            {
              var acc = AccountHelper.GetAccountFromAccountNo(id, dc);
              if (acc != null)
              {
                  // An account without a credit-control row gets one here, so the assignments
                  // below have a target.
                  if (acc.CreditControl == null) {
                      acc.CreditControl = new CreditControl() { Created = DateTime.Now, CreatedBy = string.Format("SageVersion260 by {0}", fSetting.Username) };
                  }

                  if (creditLimitExternal)
                {
                  string oc = oSalesrecord.Fields["CREDIT_LIMIT"].Value.ToString();
                  if (!string.IsNullOrEmpty(oc))
                  {
                    // A change log entry is written only when the ledger value differs from the
                    // local one, before the local value is replaced; for example, local 1000 and
                    // ledger "1500" logs 1000 to 1500.
                    if (acc.CreditControl.CreditLimit != Convert.ToDecimal(oc)) {
                        LoggedDataHelper.LogValue(LogTableType.Account, acc.Id.ToString(), "Credit Limit", acc.CreditControl.CreditLimit.ToString(), oc, "Sage 50 Import",dc);
                    }
                    acc.CreditControl.CreditLimit = Convert.ToDecimal(oc);
                  }
                }
                else {
                  // When the limit isn't external, Edit opens the ledger record and the local
                  // limit is committed straight away by its own Update.
                  if (oSalesrecord.Edit())
                  {
                    oSalesrecord.Fields["CREDIT_LIMIT"].Value = acc.CreditControl.CreditLimit;
                    oSalesrecord.Update();
                  }
                }

                // Status has no push branch, so when statusExternal is false the ledger status
                // changes only through the on-stop handling below.
                if (statusExternal)
                {
                  string account_statusId = oSalesrecord.Fields["ACCOUNT_STATUS"].Value.ToString();
                  if (!string.IsNullOrEmpty(account_statusId))
                  {
                    var accountStatus = dc.SageAccountStatus.Where(a => a.SageId == Convert.ToInt32(account_statusId))
                                                .Select(a => a.SageStatus)
                                                .FirstOrDefault();

                    if (acc.CreditControl.Status != accountStatus)
                    {
                        LoggedDataHelper.LogValue(LogTableType.Account, acc.Id.ToString(), "Status", acc.CreditControl.Status, accountStatus, "Sage 50 Import", dc);
                    }
                    acc.CreditControl.Status = accountStatus;
                  }
                }

                if (onStopExternal)
                {
                  string os = oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value.ToString();
                  if (!string.IsNullOrEmpty(os))
                  {
                    // The ledger on-hold text is converted through Int16 to bool before the
                    // comparison, so "1" counts as on stop.
                    if (acc.OnStop != Convert.ToBoolean(Convert.ToInt16(os)))
                    {
                        LoggedDataHelper.LogValue(LogTableType.Account, acc.Id.ToString(), "On Stop", acc.OnStop ? "Yes" : "No", !acc.OnStop ? "Yes" : "No", "Sage 50 Import", dc);
                    }
                    acc.OnStop = Convert.ToBoolean(Convert.ToInt16(os));
                  }
                }
                else
                {
                  // Pushing on-stop also sets the ledger status as in SyncAccountValues: the
                  // "Exceeded Credit Limit" id, or 5, when stopped, and 0 otherwise.
                  if (oSalesrecord.Edit())
                  {
                    oSalesrecord.Fields["ACCOUNT_ON_HOLD"].Value = acc.OnStop;
                    if (acc.OnStop)
                    {
                        var accstatus = dc.SageAccountStatus.Where(a => a.SageStatus == "Exceeded Credit Limit")
                            .Select(a => a.SageId).FirstOrDefault();
                        if (accstatus.HasValue)
                        {
                            oSalesrecord.Fields["ACCOUNT_STATUS"].Value = accstatus;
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

                // Balance is always taken from the ledger, whatever the flags.
                string bal = oSalesrecord.Fields["BALANCE"].Value.ToString();
                if (!string.IsNullOrEmpty(bal)) {
                  acc.CreditControl.SalesLedgerBalance = Convert.ToDecimal(bal);
                }

                acc.CreditControl.SalesLedgerLastSync = DateTime.Now;

                // Because each record is submitted on its own, an exception later in the loop
                // leaves earlier accounts saved; the catch below only logs it and ends the loop.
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

      // Disconnect sits after the catch, so it runs whether the loop finished or stopped on an
      // exception.
      Disconnect(oWS);

      LogHelper.LogEventTo4Net("Sage 50 SyncAllAccountValues() Ended");
    }

    /// <summary>
    /// Posts one invoice or credit line as a transaction with a single split against accRef in the
    /// purchase or sales ledger, and returns the result of the post. It returns false when the
    /// account isn't found, the connect fails or an exception is thrown.
    /// </summary>
    public static bool PostInvoiceItem(bool isPurchase, string accRef, string invoiceNo, string postHeaderRef, DateTime date, string type, double nett, string vat, int vatCode, string nominalCode, string deptNo, FinanceSetting fSetting, ZalroniaDataContext dc)
    {
      LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Account: {0} Invoice ID: {1} ", accRef, invoiceNo));
      SetConnectionDetails(fSetting, dc);
      SageDataObject270.SDOEngine oSDO =
        (SageDataObject270.SDOEngine)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(
          "12F6D4FB-4554-4166-BB3A-7CD513353952")));
      SageDataObject270.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");
      SageDataObject270.SplitData Splitdata;
      bool result = false;

      try
      {
        if (Connect(oSDO, oWS))
        {
          // menus is dynamic because it holds either record type, and the Read and Write helpers
          // reach its fields by late binding.
          dynamic menus = null;

          if (isPurchase)
          {
            menus = (SageDataObject270.PurchaseRecord)oWS.CreateObject("PurchaseRecord");
          }
          else
          {
            menus = (SageDataObject270.SalesRecord)oWS.CreateObject("SalesRecord");
          }

          // The type code maps to a transaction type, and an unknown code keeps the sales invoice
          // default.
          SageDataObject270.TransType TransactionType = SageDataObject270.TransType.sdoSI;
          switch (type)
          {
            case "SI":
              TransactionType = SageDataObject270.TransType.sdoSI;
              break;
            case "SC":
              TransactionType = SageDataObject270.TransType.sdoSC;
              break;
            case "PI":
              TransactionType = SageDataObject270.TransType.sdoPI;
              break;
            case "PC":
              TransactionType = SageDataObject270.TransType.sdoPC;
              break;
            case "JC":
              TransactionType = SageDataObject270.TransType.sdoJC;
              break;
            case "JD":
              TransactionType = SageDataObject270.TransType.sdoJD;
              break;
            default:
              break;
          }

          SageDataObject270.TransactionPost cc = oWS.CreateObject("TransactionPost");
          menus.Fields.Item("ACCOUNT_REF").Value = accRef;

          if (menus.Find(false))
          {
            // The account reference is copied from the found record rather than from accRef.
            Write(cc.Header, "ACCOUNT_REF", (string)Read(menus, "ACCOUNT_REF"));
            Write(cc.Header, "DATE", date);
            Write(cc.Header, "POSTED_DATE", DateTime.Today);
            // The enum value is stored in the header as a byte.
            Write(cc.Header, "TYPE", (byte)TransactionType);
            Write(cc.Header, "DETAILS", postHeaderRef);
            Write(cc.Header, "INV_REF", invoiceNo);

            // Add creates the single split line, and its type and date are copied from the header
            // so that both agree.
            Splitdata = Add(cc.Items);
            Write(Splitdata, "TYPE", Read(cc.Header, "TYPE"));
            Write(Splitdata, "DATE", (DateTime)Read(cc.Header, "DATE"));
            Write(Splitdata, "NOMINAL_CODE", nominalCode);

            // The department number is written only when the "ccincludedeptnosage" setting is
            // true; a missing value counts as false.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludedeptnosage", dc), false))
            {
                Write(Splitdata, "DEPT_NUMBER", deptNo);
            }

            switch (TransactionType)
            {
              case SageDataObject270.TransType.sdoSI:
              case SageDataObject270.TransType.sdoSC:
              case SageDataObject270.TransType.sdoPI:
              case SageDataObject270.TransType.sdoPC:
                Write(Splitdata, "TAX_CODE", (short)vatCode);
                Write(Splitdata, "NET_AMOUNT", nett);
                if (!string.IsNullOrEmpty(vat))
                {
                  Write(Splitdata, "TAX_AMOUNT", Convert.ToDouble(vat));
                }
                break;
              case SageDataObject270.TransType.sdoJC:
              case SageDataObject270.TransType.sdoJD:
                Write(Splitdata, "TAX_CODE", (short)vatCode);
                Write(Splitdata, "NET_AMOUNT", nett);
                break;
              default:
                break;
            }

            // Update posts the header and split together; when it returns false, the engine's last
            // error code and text are logged.
            result = cc.Update();

            if (!result)
            {
              LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Invoice ID: {1}, Nominal: {2},  Acc: {3},  Type: {4}", oSDO.LastError.Code + "-" + oSDO.LastError.Text, invoiceNo, nominalCode, accRef, TransactionType));
            }
            else
            {
              LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Success Invoice ID: {0}, Nominal: {1},  Acc: {2},  Type: {3}", invoiceNo, nominalCode, accRef, TransactionType));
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
        // The engine's last error is read for this log too, so the message carries both the
        // exception text and the engine error.
        LogHelper.LogEventTo4Net(string.Format("Sage 50 PostInvoiceItem() Error {0}, Account: {1} Invoice ID: {2} Error: {3} Type {4}", oSDO.LastError.Code + "-" + oSDO.LastError.Text, accRef, invoiceNo, ex.Message, type));
      }

      return result;
    }

    /// <summary>
    /// Returns the text of one named field from the ledger record of the local account. It returns
    /// an empty string when the account isn't found locally or in the ledger, or when the connect
    /// fails.
    /// </summary>
    public static string GetSalesRecordItem(int accountId, string key, FinanceSetting fSetting, ZalroniaDataContext dc)
    {
      SetConnectionDetails(fSetting, dc);
      var result = "";
      var acc = AccountHelper.GetAccountFromAccountId(accountId, dc);

      if (acc != null)
      {
        var oSDO =
          (SageDataObject270.SDOEngine)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(
            "12F6D4FB-4554-4166-BB3A-7CD513353952")));
        SageDataObject270.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");
        if (Connect(oSDO, oWS))
        {
          SageDataObject270.SalesRecord oSalesrecord = oWS.CreateObject("SalesRecord");
          oSalesrecord.Fields["ACCOUNT_REF"].Value = acc.AccountNo;
          if (oSalesrecord.Find(false))
          {
            result = oSalesrecord.Fields[key].Value.ToString();
          }

          Disconnect(oWS);
        }
      }

      return result;
    }

    /// <summary>
    /// Replaces the local status table with the ledger's account status list; failures are logged
    /// and the method returns normally.
    /// </summary>
    public static void GetAccountStatusus(FinanceSetting fSetting, ZalroniaDataContext dc)
    {
      LogHelper.LogEventTo4Net("Starting Sage 50 GetAccountStatusus() Started");

      SetConnectionDetails(fSetting, dc);
      try
      {
        var oSDO =
          (SageDataObject270.SDOEngine)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(
            "12F6D4FB-4554-4166-BB3A-7CD513353952")));
        SageDataObject270.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");
        if (Connect(oSDO, oWS))
        {
          LogHelper.LogEventTo4Net("GetAccountStatusus() Starting sync of data");
          try
          {
            SageDataObject270.AccountStatusData oSalesrecord = oWS.CreateObject("AccountStatusData");
            oSalesrecord.Open(SageDataObject270.OpenMode.sdoRead);

            var accountStatuses = dc.SageAccountStatus.Select(a => a);
            // Existing rows are deleted and submitted before reading, so a failure after this
            // point leaves the table empty.
            dc.SageAccountStatus.DeleteAllOnSubmit(accountStatuses);
            dc.SubmitChanges();

            // Entries are read by 1-based position, and each non-empty status is stored with
            // SageId i - 1, so the third entry becomes id 2. Empty entries are skipped but still
            // use up an index, so stored ids keep the ledger positions.
            for (int i = 1; i <= oSalesrecord.Count(); i++)
            {
              oSalesrecord.Read(i);

              string status = oSalesrecord.Fields["STATUS"].Value.ToString();

              if (!string.IsNullOrEmpty(status))
              {
                dc.SageAccountStatus.InsertOnSubmit(new SageAccountStatus()
                {
                  SageId = i - 1,
                  SageStatus = oSalesrecord.Fields["STATUS"].Value.ToString()
                });
              }
            }
            // All inserts are submitted in one call after the loop.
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
    /// Posts each payment as a single-split transaction to its sales account, using a fresh engine
    /// and workspace per payment, and marks the payment posted locally when the post succeeds.
    /// </summary>
    public static void SyncPayments(List<PaymentHelper.PaymentDetailPosting> payments, string userId, FinanceSetting fSetting, ZalroniaDataContext dc)
    {
      LogHelper.LogEventTo4Net("SyncPayments Started");
      SetConnectionDetails(fSetting, dc);
      foreach (var payment in payments)
      {
        var oSDO =
          (SageDataObject270.SDOEngine)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(
            "12F6D4FB-4554-4166-BB3A-7CD513353952")));
        SageDataObject270.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");
        if (Connect(oSDO, oWS))
        {
          SageDataObject270.TransactionPost cc = oWS.CreateObject("TransactionPost");
          SageDataObject270.SplitData Splitdata;
          SageDataObject270.SalesRecord oSalesrecord = oWS.CreateObject("SalesRecord");
          oSalesrecord.Fields["ACCOUNT_REF"].Value = payment.AccountCode;

          // A payment whose account reference isn't found is skipped with no post and no log
          // entry.
          if (oSalesrecord.Find(false))
          {
            Write(cc.Header, "ACCOUNT_REF", (string)Read(oSalesrecord, "ACCOUNT_REF"));
            Write(cc.Header, "DATE", payment.PaymentDate);
            Write(cc.Header, "POSTED_DATE", DateTime.Today);

            // SagePostSaType chooses header type 4 or 3, and the split type is set the same way
            // below.
            if (fSetting.SagePostSaType)
            {
             Write(cc.Header, "TYPE", (byte)4);
            }
            else
            {
             Write(cc.Header, "TYPE", (byte)3);
            }

            Write(cc.Header, "DETAILS", payment.Description);
            // The invoice reference is "W5 " followed by the payment id, for example "W5 42".
            Write(cc.Header, "INV_REF", "W5 " + payment.Id.ToString());
            Write(cc.Header, "BANK_CODE", fSetting.BankCode);

            Splitdata = Add(cc.Items);

            if (fSetting.SagePostSaType)
            {
              Write(Splitdata, "TYPE", (byte)4);
            }
            else
            {
              Write(Splitdata, "TYPE", (byte)3);
            }

            // Every payment posts with tax code 9 and a zero tax amount, so the whole value is the
            // net amount.
            Write(Splitdata, "TAX_CODE", (short)9);
            Write(Splitdata, "NET_AMOUNT", payment.Value);
            Write(Splitdata, "TAX_AMOUNT", 0d);
            Write(Splitdata, "DATE", (DateTime)Read(cc.Header, "DATE"));
            Write(Splitdata, "DETAILS", (string)Read(cc.Header, "DETAILS"));

            bool result = cc.Update();

            if (result)
            {
              // The local payment is confirmed only after the ledger accepts the post.
              PaymentHelper.ConfirmPaymentIsPosted(payment.Id, userId, dc);
              LogHelper.Log(LogAction.Update, "Posted Payment Complete" + payment.Id.ToString(), payment.AccountId, null, payment.Id.ToString(), LogType.Sync, dc);
            }
            else
            {
              LogHelper.Log(LogAction.Update, "Posted Payment Failed" + payment.Id.ToString(), payment.AccountId, null, payment.Id.ToString(), LogType.Sync, dc);
            }
          }

          Disconnect(oWS);
        }
      }

      LogHelper.LogEventTo4Net("SyncPayments Finished");
    }

    /// <summary>
    /// Yields each code that has no ledger sales record, or the two texts "ERROR:" and "Failed to
    /// connect" when the connection fails. As an iterator it runs nothing, connect included, until
    /// it is enumerated, and it reaches Disconnect only when enumeration runs to the end.
    /// </summary>
    public static IEnumerable<string> CheckAccountsExist(string[] accountCodes, FinanceSetting fSetting, ZalroniaDataContext dc)
    {
      SetConnectionDetails(fSetting, dc);
      SageDataObject270.SDOEngine oSDO = (SageDataObject270.SDOEngine)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("12F6D4FB-4554-4166-BB3A-7CD513353952")));
      SageDataObject270.WorkSpace oWS = oSDO.Workspaces.Add("Zalronia Demo Company");
      if (Connect(oSDO, oWS))
      {
        foreach (var code in accountCodes)
        {
          // A new record object per code means each Find starts from that code's reference alone.
          SageDataObject270.SalesRecord oSalesrecord = oWS.CreateObject("SalesRecord");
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
    /// Copies the connection settings into the static members that Connect reads. Any exception,
    /// such as one from a null setting, is swallowed; members assigned before the failure keep
    /// their new values and the rest keep their old ones.
    /// </summary>
    public static void SetConnectionDetails(FinanceSetting fSetting, ZalroniaDataContext dc)
    {
      try
      {
        LocalPath = fSetting.LocalPath;
        Username = fSetting.Username;
        Password = fSetting.Password;
        SDORegisterSerial = fSetting.SDORegisterSerial;
        SDORegisterKey = fSetting.SDORegisterKey;
      }
      catch { }
    }

    /// <summary>
    /// Connects the workspace to the data path in LocalPath with the stored user name and password,
    /// first registering the engine when it isn't registered and both key and serial are set.
    /// Returns true on success and false when the path is empty or connecting throws; errors are
    /// logged, not rethrown.
    /// </summary>
    public static bool Connect(SageDataObject270.SDOEngine oSDO, SageDataObject270.WorkSpace oWS)
    {
      // The default path is replaced by LocalPath and stays only if reading LocalPath throws.
      var path = "PASSSELECT";

      try
      {
        path = LocalPath;
      }
      catch (Exception ex)
      {
        LogHelper.LogEventTo4Net("szDataPath SelectCompany " + ex.Message);
      }

      // An empty or null path skips the attempt and returns false.
      if (!string.IsNullOrEmpty(path))
      {
        try
        {
          LogHelper.LogEventTo4Net("Connecting to Sage 50 " + path);
          if (!oSDO.IsRegistered && !string.IsNullOrEmpty(SDORegisterKey) && !string.IsNullOrEmpty(SDORegisterSerial))
          {
            oSDO.Register(SDORegisterSerial, SDORegisterKey, "Zalronia 5", "WELROBEX", 17);
          }
          oWS.Connect(path, Username, Password, "Zalronia Demo Company");
          LogHelper.LogEventTo4Net("Connected to Sage 50 ");
          return true;
        }
        catch (Exception ex)
        {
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
    /// Disconnect errors are logged and not rethrown, so the cleanup step doesn't raise from the
    /// workspace call.
    /// </summary>
    public static void Disconnect(SageDataObject270.WorkSpace oWS)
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
    /// Sets a named field on a late-bound engine object by fetching its Fields property through
    /// reflection. The field name is boxed into an object because Item takes its key by reference.
    /// </summary>
    public static void Write(object oObject, string fname, object value)
    {
      object parms = fname;
      ((SageDataObject270.Fields)oObject.GetType().InvokeMember("Fields", BindingFlags.GetProperty, null, oObject, null)).Item(ref parms).Value = value;
    }

    /// <summary>
    /// Reads a named field the same way as Write and returns the raw value, which callers cast, for
    /// example to string or DateTime.
    /// </summary>
    public static object Read(object oObject, string fname)
    {
      object parms = fname;
      return ((SageDataObject270.Fields)oObject.GetType().InvokeMember("Fields", BindingFlags.GetProperty, null, oObject, null)).Item(ref parms).Value;
    }
  }
}
