/*
 * Decides whether invoices for one account, or for all accounts of a company, are posted as an XML
 * file through a posting template whose Type is 1. Both methods read the company's third-party
 * finance settings and then look up that template's Type in the data context. The per-account
 * check lets the account's own template override the company's.
 */
using System;
using System.Linq;


using Zalronia.DataBase;
using Zalronia.Core.Finance;
using Zalronia.Core.Invoice;
using FenbeNia.Transactions;


namespace FenbeNia.Finance.CreditControl
{
    public class COINS
    {
        public static bool AccountIsCoinsService(int accountId, ZalroniaDataContext dc)
        {
            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);

            if (account != null)
            {
                ThirdPartyFinanceSettings set = CompanyHelper.Get_ThirdPartyFinanceSettings(account.CompanyId, dc);

                // The template check runs only if the account opts in or the company enables all
                // accounts; otherwise the result is false.
                if (account.InvoicePostTo3rdParty || set.AllAccountsEnabled)
                {
                    int? templateId = null;
                    Invoice3rdPartyPostMethod? pMethod = null;

                    // The account's template and post method are taken as a pair, and the company
                    // pair is used only when the account has no template.
                    if (account.Invoice3rdPartyXmlTemplateId.HasValue)
                    {
                        templateId = account.Invoice3rdPartyXmlTemplateId;
                        pMethod = (Invoice3rdPartyPostMethod?)account.Invoice3rdPartyPostMethod;

                    }
                    else
                    {
                        templateId = set.XmlPostingTemplateId;
                        pMethod = set.Type;
                    }

                    if (templateId.HasValue && pMethod == Invoice3rdPartyPostMethod.XmlFile)
                    {
                        // FirstOrDefault yields null when no template has this Id, which ends in
                        // false.
                        int? type = (from a in dc.XmlPostingTemplates where (a.Id == templateId) select a.Type).FirstOrDefault();

                        if (type.HasValue && type.Value == 1)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public static bool COINSIsAllAccounts(int? companyId, ZalroniaDataContext dc)
        {
            ThirdPartyFinanceSettings thirdPartySettings = CompanyHelper.Get_ThirdPartyFinanceSettings(companyId, dc);

            // Only the company settings count here, with no account override, and all three
            // conditions must hold before the template is read.
            if (thirdPartySettings.AllAccountsEnabled && thirdPartySettings.XmlPostingTemplateId.HasValue && thirdPartySettings.Type == Invoice3rdPartyPostMethod.XmlFile)
            {
                int? type = (from a in dc.XmlPostingTemplates where (a.Id == thirdPartySettings.XmlPostingTemplateId) select a.Type).FirstOrDefault();

                if (type.HasValue && type.Value == 1)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
