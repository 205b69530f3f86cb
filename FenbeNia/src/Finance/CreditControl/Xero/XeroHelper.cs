using System;
using System.Linq;
using Xero.Api.Core;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl.Xero
{
    /// <summary>
    /// Xero: the accounting API's contacts are the ledger accounts.
    /// </summary>
    public static class XeroHelper
    {
        private const string XeroApiUri = "https://api.xero.com/api.xro/2.0/";

        /// <summary>
        /// Reads an account's contact from Xero, by its contact id when given, otherwise by its
        /// account number, and takes the receivable balance outstanding as the sales ledger
        /// balance. Returns a message when the account or the contact is not found, otherwise an
        /// empty string.
        /// </summary>
        public static string GetAccounts(string accountCode, Guid? contactId, FinanceSetting setting, ZalroniaDataContext dc)
        {
            var account = dc.Accounts.FirstOrDefault(a => a.Deleted == false && (a.AccountNoLedger == accountCode || ((a.AccountNoLedger == null || a.AccountNoLedger == "") && a.AccountNo == accountCode)));
            if (account == null)
            {
                return "Account " + accountCode + " not found";
            }

            var api = new XeroCoreApi(XeroApiUri);
            var contact = (contactId.HasValue
                    ? api.Contacts.Where("ContactID == Guid(\"" + contactId.Value + "\")")
                    : api.Contacts.Where("AccountNumber == \"" + (accountCode ?? string.Empty).Replace("\"", "") + "\""))
                .Find()
                .FirstOrDefault();
            if (contact == null)
            {
                return "Account " + accountCode + " not found in Xero";
            }

            if (account.CreditControl == null)
            {
                account.CreditControl = new Zalronia.DataBase.CreditControl() { AccountId = account.Id, Created = DateTime.Now, CreatedBy = "XeroHelper.GetAccounts" };
            }
            if (contact.Balances != null && contact.Balances.AccountsReceivable != null && contact.Balances.AccountsReceivable.Outstanding.HasValue)
            {
                account.CreditControl.SalesLedgerBalance = contact.Balances.AccountsReceivable.Outstanding.Value;
            }
            account.CreditControl.LastUpdated = DateTime.Now;
            account.CreditControl.LastUpdatedBy = "Xero";
            dc.SubmitChanges();

            return "";
        }
    }
}
