/*
 * Static lookups and maintenance for customer accounts, run over a LINQ to SQL data context that
 * each caller passes in. Most lookups translate between account ids, account numbers, names and
 * address links. They usually treat rows with Deleted set as gone and address links with no
 * EndDate as open, though several skip one filter or the other, and a few frequent lookups run
 * compiled queries cached in static fields. GetOrCreateAccountIdFromAccountNo finds an account by
 * number or inserts one, optionally auto-numbered, and CreateAcccountBase builds on it to apply
 * one external ledger record to an account: status, credit control, on-stop, email flags, contact
 * and primary address. Deletion is soft, and the write methods call SubmitChanges on the shared
 * context themselves, so any other pending changes on it are saved with them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using System.IO.Compression;

using ZalroniaStoreDatabase;
using FenbeNia.External;
using FenbeNia.Messaging;
using FenbeNia.External.WebPortal;
using Zalronia.Core.Customers;
using FenbeNia.Lookups;
using FenbeNia.Finance.CreditControl;
using FenbeNia.Transactions;

namespace FenbeNia
{
    /// <summary>
    /// Only static members and nested result types live here; the caller owns the data context and
    /// its lifetime, and no method in this class disposes it.
    /// </summary>
    public class AccountHelper
    {
        /// <summary>
        /// Only non-deleted terms are searched, and when none matches an empty string is returned
        /// instead of null. SingleOrDefault throws if the filter matches more than one row.
        /// </summary>
        public static string GetAccountTermDescFromId(int? id, ZalroniaDataContext dc)
        {
            var t = dc.AccountTerms.SingleOrDefault(at => at.Deleted == false && at.Id == id);
            if (t != null)
            {
                return t.Description;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Plain holder pairing an account's name and code with a turnover report result; the
        /// constructor only copies its three arguments.
        /// </summary>
        public class AccountProductTurnover
        {
            public string AccountName { get; set; }
            public string AccountCode { get; set; }
            public TransactionReportHelper.ReportDataOut ProductTurnover { get; set; }

            public AccountProductTurnover(string accountName, string accountCode, TransactionReportHelper.ReportDataOut result)
            {
                this.AccountName = accountName;
                this.AccountCode = accountCode;
                this.ProductTurnover = result;
            }
        }
        #region unit of sale
 
        /// <summary>
        /// Takes the first account with this number without checking the Deleted flag, so a
        /// soft-deleted account can be returned; null when none matches. Projecting into
        /// AccountForUnitOfSale fetches only the unit-of-sale flags rather than the whole Account
        /// row.
        /// </summary>
        public static AccountForUnitOfSale GetAccountDetailsFromAccountNumber(string accountNo, ZalroniaDataContext dc)
        {
            return dc.Accounts.Where(a => a.AccountNo == accountNo)
                              .Select(a => new AccountForUnitOfSale()
                              {
                                  AccountId = a.Id,
                                  AccountNo = a.AccountNo,
                                  UnitChargeOverride = a.UnitChargeOverride,
                                  UnitDelChargeableCash = a.UnitDelChargeableCash,
                                  UnitDelChargeableAccount = a.UnitDelChargeableAccount,
                                  UnitExcChargeableCash = a.UnitExcChargeableCash,
                                  UnitExcChargeableAccount = a.UnitExcChargeableAccount,
                                  UnitColChargeableCash = a.UnitColChargeableCash,
                                  UnitColChargeableAccount = a.UnitColChargeableAccount
                              }).FirstOrDefault();
        }

        /// <summary>
        /// Chooses one of six flags by type and by whether the sale is cash. Example: type "DEL"
        /// lowercases to "del", and with cashSaleAccount true the result is UnitDelChargeableCash.
        /// An unknown type or a null account gives false, and a null type throws when ToLower is
        /// called. UnitChargeOverride is not read here.
        /// </summary>
        public static bool GetUnitOfSaleChargableFromCode(AccountForUnitOfSale account, string type, bool cashSaleAccount, ZalroniaDataContext dc)
        {
            if (account != null)
            {
                switch (type.ToLower())
                {
                    case "del":
                        return cashSaleAccount ? account.UnitDelChargeableCash : account.UnitDelChargeableAccount;
                    case "exc":
                        return cashSaleAccount ? account.UnitExcChargeableCash : account.UnitExcChargeableAccount;
                    case "col":
                        return cashSaleAccount ? account.UnitColChargeableCash : account.UnitColChargeableAccount;
                    default:
                        return false;
                }
            }
            else
                return false;
        }
        /// <summary>
        /// Projection target for GetAccountDetailsFromAccountNumber; GetUnitOfSaleChargableFromCode
        /// picks the Cash or Account variant of each flag from the sale's cash status.
        /// </summary>
        public class AccountForUnitOfSale
        {
            public int AccountId { get; set; }
            public string AccountNo { get; set; }
            public bool UnitChargeOverride { get; set; }
            public bool UnitDelChargeableCash { get; set; }
            public bool UnitDelChargeableAccount { get; set; }
            public bool UnitExcChargeableCash { get; set; }
            public bool UnitExcChargeableAccount { get; set; }
            public bool UnitColChargeableCash { get; set; }
            public bool UnitColChargeableAccount { get; set; }
        }
        #endregion
        #region SelectAccount

        /// <summary>
        /// Splits a comma list of account numbers and resolves each one through
        /// GetAccountIdFromAccountNo, which trims it, so "A1, B2" looks up "A1" and "B2". Blank
        /// items give null there and are dropped. Order follows the input, and a repeated number
        /// adds a repeated id. A null or blank value yields an empty list, not null.
        /// </summary>
        public static List<int> GetAccountIdsFromCodeCommaString(string value, ZalroniaDataContext dc)
        {
            var result = new List<int>();
            if (!string.IsNullOrWhiteSpace(value))
            {
                string[] items = value.Split(',');

                foreach (var item in items)
                {
                    int? id = GetAccountIdFromAccountNo(item, dc);
                    if (id.HasValue)
                    {
                        result.Add(id.Value);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Maps ids to account numbers through GetAccountCodeFromAccountId, one query per id;
        /// deleted or unknown ids return null there and are skipped. A null or empty list gives an
        /// empty list.
        /// </summary>
        public static List<string> GetAccountCodesFromIdList(List<int> values, ZalroniaDataContext dc)
        {
            var result = new List<string>();
            if (values != null && values.Count() > 0)
            {
                foreach (var value in values)
                {
                    var accCode = GetAccountCodeFromAccountId(value, dc);
                    if (!string.IsNullOrEmpty(accCode)) result.Add(accCode);
                }
            }

            return result;
        }

        /// <summary>
        /// Same mapping as GetAccountCodesFromIdList, but through the compiled query behind
        /// GetAccountNoFromAccountId(int); there is no null guard, so a null list throws when the
        /// foreach enumerates it.
        /// </summary>
        public static List<string> GetAccountCodesFromAccountIds(List<int> accountIds, ZalroniaDataContext dc)
        {
            var results = new List<string>();
            foreach (int value in accountIds)
            {
                string accountNo = GetAccountNoFromAccountId(value, dc);
                if (!string.IsNullOrEmpty(accountNo))
                {
                    results.Add(accountNo);
                }
            }
            return results;
        }

        /// <summary>
        /// Returns id, number and name for each live account whose number is in the comma list. The
        /// whole value is lowercased before splitting and the items are not trimmed; Contains on
        /// the array becomes a SQL IN list, so case matching follows the database comparison. A
        /// null or empty value returns null, whereas GetAccountIdsFromCodeCommaString returns an
        /// empty list.
        /// </summary>
        public static List<IdCodeName> GetAccountIdNameFromCodeCommaString(string value, ZalroniaDataContext dc)
        {
            string[] items = null;
            if (!string.IsNullOrEmpty(value))
            {
                value = value.ToLower();
                items = value.Split(',');
            }
            else
                return null;

            IQueryable<Account> accounts = dc.Accounts.Where(a => a.Deleted == false);
            if (items != null)
            {
                accounts = accounts.Where(a => items.Contains(a.AccountNo));
            }
            var result = accounts.Select(a => new IdCodeName()
            {
                Id = a.Id,
                Code = a.AccountNo,
                Name = a.Name
            }).ToList();
            return result;
        }

        /// <summary>
        /// Finds the accounts on open links (EndDate null) to any of the given addresses, and
        /// compares a link with a null AddressId as 0. Deleted accounts are not filtered out, and
        /// an account linked to two of the listed addresses appears twice.
        /// </summary>
        public static List<IdCodeName> GetAccountIdNameFromAddressIdList(List<int> addressIds, ZalroniaDataContext dc)
        {
            return dc.AccountAddresses.Where(aa => aa.EndDate == null
                                            && addressIds.Contains(aa.AddressId ?? 0)
                                            && aa.AccountId != null).Select(aa => new IdCodeName()
                                            {
                                                Id = aa.Account.Id,
                                                Code = aa.Account.AccountNo,
                                                Name = aa.Account.Name

                                            }).ToList();
        }

        /// <summary>
        /// Returns the live accounts whose id is in the list; a null or empty list returns null
        /// rather than an empty list.
        /// </summary>
        public static List<IdCodeName> GetAccountIdNameFromIdList(List<int> ids, ZalroniaDataContext dc)
        {
            if (ids == null || ids.Count == 0) return null;

            IQueryable<Account> accounts = dc.Accounts.Where(a => a.Deleted == false);
            if (ids != null)
            {
                accounts = accounts.Where(a => ids.Contains(a.Id));
            }
            var result = accounts.Select(a => new IdCodeName()
            {
                Id = a.Id,
                Code = a.AccountNo,
                Name = a.Name
            }).ToList();
            return result;
        }

        /// <summary>
        /// Lightweight row used by the lookups above, holding the account's Id, its AccountNo as
        /// Code, and its Name.
        /// </summary>
        public class IdCodeName
        {
            public int Id { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Turns a comma list of ids into a comma list of account numbers; for example "3,5", where
        /// those ids hold A100 and B200, gives "A100,B200". Each item goes through Convert.ToInt32,
        /// so a non-numeric item throws a FormatException, and a null value throws on Split. The
        /// numbers come from the compiled lookup, which ignores deleted accounts.
        /// </summary>
        public static string GetAccountNoCSVStringFromIdList(string value, ZalroniaDataContext dc)
        {
            string ret = null;

            string[] ids = value.Split(',');
            foreach (string id in ids)
            {
                string accNo = GetAccountNoFromAccountId(Convert.ToInt32(id), dc);
                if (!string.IsNullOrEmpty(ret))
                    ret = ret + "," + accNo;
                else
                    ret = accNo;
            }

            return ret;
        }
        #endregion

        #region Get Account

        /// <summary>
        /// Reverse of GetAccountTermDescFromId: the first live term whose description equals the
        /// text exactly. Null for a blank description or no match.
        /// </summary>
        public static int? GetAccountTermIdFromDesc(string accountTerm, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(accountTerm))
            {
                var term = dc.AccountTerms.FirstOrDefault(at => at.Deleted == false && at.Description == accountTerm);
                if (term != null) return term.Id;
            }

            return null;
        }

        /// <summary>
        /// Trims the number and delegates to the compiled query; inclDeleted true widens the search
        /// to soft-deleted accounts. A null, empty or whitespace number returns null without
        /// touching the database.
        /// </summary>
        public static int? GetAccountIdFromAccountNo(string value, ZalroniaDataContext dc, bool inclDeleted = false)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            else
            {
                value = value.Trim();
                return GetCompiledAccountIdFromAccountNo(dc, value, inclDeleted);
            }
        }

        /// <summary>
        /// CompiledQuery.Compile translates the LINQ expression once and keeps it in this static
        /// field, so repeated calls skip query translation. The inclDeleted conditional is part of
        /// the compiled expression, so one compiled query serves both modes.
        /// </summary>
        private static readonly System.Func<ZalroniaDataContext, string, bool, int?> GetCompiledAccountIdFromAccountNo =
            CompiledQuery.Compile((ZalroniaDataContext dc, string value, bool inclDeleted) =>
                                        (int?)dc.Accounts
                                                .Where(a => a.AccountNo == value && (inclDeleted ? true : a.Deleted == false))
                                                .Select(a => a.Id)
                                                .FirstOrDefault());

        /// <summary>
        /// Reads CashSalesAc for the first live account with this exact number; unlike
        /// GetAccountIdFromAccountNo, nothing is trimmed. A blank number or no match gives false.
        /// </summary>
        public static bool GetAccountCashSales(string value, ZalroniaDataContext dc)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }
            else
            {
                var r = GetCompiledAccountCashSales(dc, value);
                return r == null ? false : r.Value;
            }
        }

        /// <summary>
        /// Compiled once, like the other query fields; GetAccountCashSales turns its result into a
        /// plain bool.
        /// </summary>
        private static readonly System.Func<ZalroniaDataContext, string, bool?> GetCompiledAccountCashSales =
            CompiledQuery.Compile((ZalroniaDataContext dc, string value) =>
                                        (bool?)dc.Accounts
                                                .Where(a => a.AccountNo == value && a.Deleted == false)
                                                .Select(a => a.CashSalesAc)
                                                .FirstOrDefault());

        /// <summary>
        /// Returns the live account with this id, or null; soft-deleted rows count as missing.
        /// GetAccountFromAccountIdIncludeDeleted and the int? overload below skip that filter.
        /// </summary>
        public static Account GetAccountFromAccountId(int id, ZalroniaDataContext dc)
        {
            Account a = dc.Accounts.FirstOrDefault(x => x.Id == id && x.Deleted == false);
            if (a != null)
            {
                return a;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same as GetAccountFromAccountId(int), but soft-deleted accounts are returned too, for
        /// callers that must still read a deleted record.
        /// </summary>
        public static Account GetAccountFromAccountIdIncludeDeleted(int id, ZalroniaDataContext dc)
        {
            Account a = dc.Accounts.FirstOrDefault(x => x.Id == id);
            if (a != null)
            {
                return a;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This nullable overload has no Deleted filter, so overload resolution changes behaviour:
        /// passing an int? variable can return a deleted account where an int would not.
        /// SingleOrDefault throws if more than one row matches.
        /// </summary>
        public static Account GetAccountFromAccountId(int? id, ZalroniaDataContext dc)
        {
            return dc.Accounts.SingleOrDefault(a => a.Id == id);
        }

        /// <summary>
        /// Matches the name exactly among live accounts; nothing here makes names unique, so the
        /// first row the database returns is used.
        /// </summary>
        public static Account GetAccountFromAccountName(string name, ZalroniaDataContext dc)
        {
            Account a = dc.Accounts.FirstOrDefault(x => x.Name == name && x.Deleted == false);
            if (a != null)
            {
                return a;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Resolves a contact's account; null when the contact is missing, deleted or not linked to
        /// an account.
        /// </summary>
        public static int? GetAccountIdFromContactId(int? id, ZalroniaDataContext dc)
        {
            Contact i = dc.Contacts.FirstOrDefault(a => a.Id == id && a.Deleted == false);
            if (i != null && i.AccountId != null)
            {
                return i.AccountId;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the account's AddressId, the primary address that SetPrimaryAddress writes, or
        /// null when the account is missing or deleted.
        /// </summary>
        public static int? GetAccountPrimaryAddressIdFromAccountId(int id, ZalroniaDataContext dc)
        {
            Account a = dc.Accounts.FirstOrDefault(x => x.Id == id && x.Deleted == false);
            if (a != null)
            {
                return a.AddressId;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This lookup by number and the one by id below return the same price group; both ignore
        /// deleted accounts and give null when nothing matches or no group is set.
        /// </summary>
        public static int? GetAccountPriceGroupIdAccountNo(string code, ZalroniaDataContext dc)
        {
            var acc = dc.Accounts.FirstOrDefault(a => a.AccountNo == code && a.Deleted == false);
            if (acc != null)
            {
                return acc.PriceGroupId;
            }
            return null;
        }

        public static int? GetAccountPriceGroupIdAccountId(int id, ZalroniaDataContext dc)
        {
            var acc = dc.Accounts.FirstOrDefault(a => a.Id == id && a.Deleted == false);
            if (acc != null)
            {
                return acc.PriceGroupId;
            }
            return null;
        }

        /// <summary>
        /// Reads InvoiceMaxItems without a Deleted filter; a missing account and an unset value
        /// both fall back to 12 items.
        /// </summary>
        public static int GetAccountInvoiceMaxItems(int id, ZalroniaDataContext dc)
        {
            int? imaxItems = dc.Accounts.Where(a => a.Id == id)
                                            .Select(a => a.InvoiceMaxItems)
                                            .FirstOrDefault();

            return imaxItems.HasValue ? imaxItems.Value : 12;

        }

        /// <summary>
        /// Returns CasePriorityDefaultId for a live account, and null otherwise.
        /// </summary>
        public static int? GetAccountCasePriority(int id, ZalroniaDataContext dc)
        {
            var acc = dc.Accounts.FirstOrDefault(a => a.Id == id && a.Deleted == false);
            if (acc != null)
            {
                return acc.CasePriorityDefaultId;
            }
            return null;
        }

        /// <summary>
        /// A null companyId makes the company condition always true, so the check spans every
        /// company; with a value, only that company's live accounts count. Example: Exists("A1",
        /// null, dc) is true if a live A1 exists in any company.
        /// </summary>
        public static bool Exists(string accNo, int? companyId, ZalroniaDataContext dc)
        {
            return dc.Accounts.Any(a => a.AccountNo == accNo
                                    && a.Deleted == false
                                    && ((companyId != null) ? a.CompanyId == companyId : true));
        }

        /// <summary>
        /// CreateAcccountBase uses this to detect an account number already held by a different
        /// company before syncing into this one; only live accounts count.
        /// </summary>
        public static bool ExistsNotInCompany(string accNo, int companyId, ZalroniaDataContext dc)
        {
            return dc.Accounts.Any(a => a.AccountNo == accNo
                                    && a.Deleted == false
                                    && a.CompanyId != companyId);
        }

        /// <summary>
        /// Compares the stored setting text with the id's decimal text, so a setting of "42"
        /// matches id 42, while any other formatting of the setting, such as surrounding spaces,
        /// does not.
        /// </summary>
        public static bool IsWeighbridgeInternalAccountId(int id, ZalroniaDataContext dc)
        {
            string internalId = SettingsHelper.LoadSetting("weighbridgeinternalaccid", dc);
            return internalId == id.ToString();
        }

        /// <summary>
        /// Same string comparison as IsWeighbridgeInternalAccountId, made against the default cash
        /// account setting.
        /// </summary>
        public static bool IsWeighbridgeCashAccountId(int id, ZalroniaDataContext dc)
        {
            string cashId = SettingsHelper.LoadSetting("wbdefaultcashaccountid", dc);
            return cashId == id.ToString();
        }

        /// <summary>
        /// Returns the live account's number, or null; GetAccountCodesFromIdList calls it once per
        /// id.
        /// </summary>
        public static string GetAccountCodeFromAccountId(int id, ZalroniaDataContext dc)
        {
            Account a = dc.Accounts.FirstOrDefault(x => x.Id == id && x.Deleted == false);
            if (a != null)
            {
                return a.AccountNo;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This int overload searches live accounts only and returns null when nothing matches. The
        /// int? overload below includes deleted accounts and returns an empty string instead, so
        /// callers that test for null need this one.
        /// </summary>
        public static string GetAccountNameFromAccountId(int id, ZalroniaDataContext dc)
        {
            Account a = dc.Accounts.FirstOrDefault(x => x.Id == id && x.Deleted == false);
            if (a != null)
            {
                return a.Name;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A null id returns an empty string without querying.
        /// </summary>
        public static string GetAccountNameFromAccountId(int? id, ZalroniaDataContext dc)
        {
            if (id != null)
            {
                var a = dc.Accounts.SingleOrDefault(x => x.Id == id);
                if (a != null)
                {
                    return a.Name;
                }
            }

            return "";
        }

        /// <summary>
        /// This int overload runs the compiled query and returns null when no live account matches;
        /// the int? overload below returns an empty string instead.
        /// </summary>
        public static string GetAccountNoFromAccountId(int id, ZalroniaDataContext dc)
        {
            return GetCompiledAccountNoFromAccountId(dc, id);
        }

        public static string GetAccountNoFromAccountId(int? id, ZalroniaDataContext dc)
        {
            Account a = dc.Accounts.FirstOrDefault(x => x.Id == id && x.Deleted == false);
            if (a != null)
            {
                return a.AccountNo;
            }

            return "";
        }

        /// <summary>
        /// Cached translation shared by GetAccountNoFromAccountId(int),
        /// GetAccountCodesFromAccountIds and GetAccountNoCSVStringFromIdList.
        /// </summary>
        private static readonly System.Func<ZalroniaDataContext, int, string> GetCompiledAccountNoFromAccountId =
            CompiledQuery.Compile((ZalroniaDataContext dc, int id) =>
                                        dc.Accounts.Where(a => a.Id == id && a.Deleted == false).Select(a => a.AccountNo).FirstOrDefault());

        /// <summary>
        /// Notes of a live account; an empty string when the account is missing or deleted.
        /// </summary>
        public static string GetAccountNotesFromAccountId(int id, ZalroniaDataContext dc)
        {
            Account a = dc.Accounts.FirstOrDefault(x => x.Id == id && x.Deleted == false);
            if (a != null)
            {
                return a.Notes;
            }
            else
            {
                return "";
            }
        }

        public static string GetAccountNameFromAccountno(string accountNo, ZalroniaDataContext dc)
        {
            Account a = dc.Accounts.FirstOrDefault(x => x.AccountNo == accountNo && x.Deleted == false);
            if (a != null)
            {
                return a.Name;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Follows the SicCode relation and returns its Code; null when the account is missing,
        /// deleted or has no SIC code.
        /// </summary>
        public static string GetAccountSicCodeFromAccountno(string accountNo, ZalroniaDataContext dc)
        {
            var sic = dc.Accounts
                        .Where(a => a.AccountNo == accountNo && a.Deleted == false && a.SicCode != null)
                        .Select(a => a.SicCode.Code)
                        .FirstOrDefault();
            return sic;
        }

        /// <summary>
        /// Works in two steps: it takes the account's manager id (deleted accounts included), then
        /// returns that manager's name only if the manager is live and flagged for credit control.
        /// No account or no manager gives an empty string, while a manager who fails the second
        /// filter gives null.
        /// </summary>
        public static string GetAccountCreditControllerFromAccountNo(string accountNo, ZalroniaDataContext dc)
        {
            var AccountManagerId = dc.Accounts.Where(x => x.AccountNo == accountNo).Select(x => x.AccountManagerId).FirstOrDefault();

            if (AccountManagerId.HasValue)
            {
                return dc.AccountManagers.Where(x => x.Deleted == false &&
                                                     x.Id == AccountManagerId &&
                                                     x.CreditControl == true).Select(x => x.Name).FirstOrDefault();
            }

            return "";
        }

        /// <summary>
        /// Reverse of GetAccountNameFromAccountno: the first live account with that exact name.
        /// </summary>
        public static string GetAccountNoFromAccountName(string accountName, ZalroniaDataContext dc)
        {
            Account a = dc.Accounts.FirstOrDefault(x => x.Name == accountName && x.Deleted == false);
            if (a != null)
            {
                return a.AccountNo;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the first open link (EndDate null) from the address to a live account; null when
        /// there is none.
        /// </summary>
        public static int? GetAccountIdFromAddressId(int addressId, ZalroniaDataContext dc)
        {
            AccountAddress a = dc.AccountAddresses.Where(x => x.EndDate == null && x.AccountId != null
                                                            && x.Account.Deleted == false
                                                            && x.AddressId == addressId)
                                              .FirstOrDefault();

            if (a != null)
            {
                return a.AccountId;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same link filter as GetAccountIdFromAddressId, returning the linked account's name
        /// instead.
        /// </summary>
        public static string GetAccountNameFromAddressId(int addressId, ZalroniaDataContext dc)
        {
            AccountAddress a = dc.AccountAddresses.Where(x => x.EndDate == null && x.AccountId != null
                                                            && x.Account.Deleted == false
                                                            && x.AddressId == addressId)
                                              .FirstOrDefault();

            if (a != null)
            {
                return a.Account.Name;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Matches on the address's AddressNo rather than its id; the link must be open and the
        /// account present and live.
        /// </summary>
        public static int? GetAccountIdFromAddressNo(string addressNo, ZalroniaDataContext dc)
        {
            AccountAddress a = dc.AccountAddresses.Where(x => x.EndDate == null
                                                            && x.Account != null && x.Account.Deleted == false
                                                            && x.Address.AddressNo == addressNo)
                                              .FirstOrDefault();

            if (a != null)
            {
                return a.AccountId;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Includes deleted accounts and returns an empty string when nothing matches.
        /// </summary>
        internal static string GetAccountNameFromId(int accountId, ZalroniaDataContext dc)
        {
            var acc = dc.Accounts.Where(a => a.Id == accountId).FirstOrDefault();
            return acc != null ? acc.Name : "";
        }

        /// <summary>
        /// Unlike the lookups by address id, this filters on the address being live and does not
        /// check the account's Deleted flag; a link with no account gives null.
        /// </summary>
        public static string GetAccountNameFromAddressNo(string addressNo, ZalroniaDataContext dc)
        {
            Account a = dc.AccountAddresses.Where(x => x.EndDate == null
                                                            && x.Address.Deleted == false
                                                            && x.Address.AddressNo == addressNo)
                                              .Select(x => x.Account)
                                              .FirstOrDefault();

            if (a != null)
            {
                return a.Name;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same filters as GetAccountNameFromAddressNo, returning the account number;
        /// GetAccountNosFromAddressNos calls it once per address.
        /// </summary>
        public static string GetAccountNoFromAddressNo(string addressNo, ZalroniaDataContext dc)
        {
            Account a = dc.AccountAddresses.Where(x => x.EndDate == null
                                                                && x.Address.Deleted == false
                                                                && x.Address.AddressNo == addressNo)
                                              .Select(x => x.Account)
                                              .FirstOrDefault();

            if (a != null)
            {
                return a.AccountNo;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps first-seen order and drops repeats; for example, addresses D1, D2 and D3 that map
        /// to A1, A1 and B2 give ["A1","B2"]. Addresses without a match add a single null.
        /// </summary>
        public static List<string> GetAccountNosFromAddressNos(List<string> addressNos, ZalroniaDataContext dc)
        {
            List<string> accountNos = new List<string>();
            foreach (var addressNo in addressNos)
            {
                string accountNo = GetAccountNoFromAddressNo(addressNo, dc);
                if (!accountNos.Contains(accountNo)) accountNos.Add(accountNo);
            }
            return accountNos;
        }

        /// <summary>
        /// Joins the non-empty details with ", ". For ["A1","","B2","A1"] the loop builds ", A1,
        /// B2", and Substring(2) strips the leading separator to give "A1, B2". The repeat test is
        /// a substring search of the joined text, so a detail contained in an earlier one, such as
        /// "A1" after "A10", is also left out. A list with no usable details gives an empty string.
        /// </summary>
        public static string GetMultiAccountStringFromAccountDetail(List<string> accDetails)
        {
            string retAccountStr = "";

            foreach (string accDetail in accDetails)
                if (!string.IsNullOrEmpty(accDetail) && !retAccountStr.Contains(accDetail))
                    retAccountStr = retAccountStr + ", " + accDetail;

            if (!string.IsNullOrEmpty(retAccountStr))
                return retAccountStr.Substring(2);
            else
                return "";
        }

        /// <summary>
        /// Returns the first open link from the address to any account, deleted accounts included;
        /// null when there is none.
        /// </summary>
        public static Account GetAccountFromAddressId(int addressId, ZalroniaDataContext dc)
        {
            return dc.AccountAddresses.Where(a => a.EndDate == null && a.AccountId != null
                                                       && a.AddressId == addressId)
                                          .Select(a => a.Account)
                                          .FirstOrDefault();
        }

        /// <summary>
        /// The int? cast inside Select makes no match produce null rather than 0.
        /// </summary>
        public static int? GetAccountIdFromPortalId(int portalId, ZalroniaDataContext dc)
        {
            int? ret = dc.Accounts.Where(a => a.PortalId == portalId && a.Deleted == false)
                                           .Select(a => (int?)a.Id)
                                           .FirstOrDefault();
            if (ret != null)
            {
                return ret;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// An empty number returns null at once; otherwise the result is the first live account
        /// with that exact number.
        /// </summary>
        public static Account GetAccountFromAccountNo(string value, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(value)) return null;

            Account a = dc.Accounts.FirstOrDefault(x => x.AccountNo == value && x.Deleted == false);
            if (a != null)
            {
                return a;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Both this wrapper and GetRestrictedInOutletIds run compiled queries on a live account's
        /// exact number. This one returns an AccountOnStop carrying OnStop and AccountNo, or null
        /// when nothing matches.
        /// </summary>
        public static AccountOnStop GetOnStop(string value, ZalroniaDataContext dc)
        {
            return GetCompiledOnStop(dc, value);
        }

        /// <summary>
        /// Returns RestrictedInOutletIds as stored, or null when no live account matches.
        /// </summary>
        public static string GetRestrictedInOutletIds(string value, ZalroniaDataContext dc)
        {
            return GetCompiledRestrictedInOutletIds(dc, value);
        }

        private static readonly System.Func<ZalroniaDataContext, string, AccountOnStop> GetCompiledOnStop =
            CompiledQuery.Compile((ZalroniaDataContext dc, string value) =>
                                        dc.Accounts.Where(a => a.AccountNo == value && a.Deleted == false)
                                                   .Select(a => new AccountOnStop() { OnStop = a.OnStop, AccountNo = a.AccountNo })
                                                   .FirstOrDefault());

        private static readonly System.Func<ZalroniaDataContext, string, string> GetCompiledRestrictedInOutletIds =
            CompiledQuery.Compile((ZalroniaDataContext dc, string value) =>
                                        dc.Accounts.Where(a => a.AccountNo == value && a.Deleted == false)
                                                     .Select(a => a.RestrictedInOutletIds)
                                                     .FirstOrDefault());



        /// <summary>
        /// Same filters as GetAccountNameFromAddressNo, returning the whole Account.
        /// </summary>
        public static Account GetAccountFromAddressNo(string value, ZalroniaDataContext dc)
        {
            Account a = dc.AccountAddresses.Where(x => x.EndDate == null
                                                                && x.Address.Deleted == false
                                                                && x.Address.AddressNo == value)
                                              .Select(x => x.Account)
                                              .FirstOrDefault();

            if (a != null)
            {
                return a;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Includes deleted accounts, unlike GetAccountNoFromAccountId; null when the id is
        /// unknown.
        /// </summary>
        public static string GetAccountNo(int id, ZalroniaDataContext dc)
        {
            Account a = dc.Accounts.FirstOrDefault(x => x.Id == id);
            if (a != null)
            {
                return a.AccountNo;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Inserts a link only when none exists for this pair. Any existing link, even one with an
        /// EndDate, stops the insert, so a closed link is not reopened here. The new link is saved
        /// at once, along with any other pending changes on dc.
        /// </summary>
        public static void AddAddressToAccount(int addressId, int accountId, DateTime startDate, string user, ZalroniaDataContext dc)
        {
            AccountAddress accAdd = dc.AccountAddresses.FirstOrDefault(a => a.AccountId == accountId && a.AddressId == addressId);

            if (accAdd == null)
            {
                accAdd = new AccountAddress { Created = DateTime.Now, CreatedBy = user };
                accAdd.AccountId = accountId;
                accAdd.AddressId = addressId;
                accAdd.StartDate = startDate;
                dc.AccountAddresses.InsertOnSubmit(accAdd);
                dc.SubmitChanges();
            }
        }

        #endregion

        #region Maintain Account

        /// <summary>
        /// Soft-deletes the account: the row stays, with Deleted set and the audit fields updated.
        /// The flag is saved before uninvoiced transactions are removed and the deletion is logged.
        /// The web portal is told only when both the account and the portal feature are
        /// web-enabled. An unknown id does nothing, and an account that is already deleted goes
        /// through the same steps again.
        /// </summary>
        public static void DeleteAccount(int accountId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            Account a = dc.Accounts.FirstOrDefault(x => x.Id == accountId);
            if (a != null)
            {
                a.Deleted = true;
                a.LastModified = DateTime.Now;
                a.LastModifiedUser = user;

                dc.SubmitChanges();

                TransactionHelper.DeleteUnInvoicedTransactions(accountId, null, user, dc, dcStore);

                LoggedDataHelper.Log(LogAction.Delete, "Account " + a.AccountNo + " deleted", a.Id, null, a.Id.ToString(), LogType.Account, dc, true);

                if (a.WebEnabled && AppConfig.Value.WebPortalEnabled) WebPortalHelper.SendAccount(a.Id, user, true, dc, dcStore);
            }
        }

        /// <summary>
        /// Reads the three auto-create settings from the settings table and passes them on; the
        /// chain ends in the overload that takes financeId.
        /// </summary>
        public static int? GetOrCreateAccountIdFromAccountNo(string accountNo, string accountNoLedger, string accountName, bool cashSales, FinanceSetting fSetting, string user, ZalroniaDataContext dc)
        {
            bool AccountCodeAutoCreate = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountcodeautocreate", dc), false);
            string AccountCodeAutoPreFix = SettingsHelper.LoadSetting("accountcodeautoprefix", dc);
            bool AccountCodeAutoIsCash = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountcodeautoiscash", dc), false);

            return GetOrCreateAccountIdFromAccountNo(accountNo, accountNoLedger, accountName, cashSales, AccountCodeAutoCreate, AccountCodeAutoPreFix, AccountCodeAutoIsCash, fSetting, user, dc);
        }

        /// <summary>
        /// Middle overload that supplies a null financeId.
        /// </summary>
        public static int? GetOrCreateAccountIdFromAccountNo(string accCode, string accountNoLedger, string name, bool cashSales,
                                        bool accountCodeAutoCreate, string accountCodeAutoPreFix, bool accountCodeAutoIsCash, FinanceSetting fSetting, string user, ZalroniaDataContext dc)
        {
            return GetOrCreateAccountIdFromAccountNo(accCode, accountNoLedger, name, cashSales, accountCodeAutoCreate, accountCodeAutoPreFix, accountCodeAutoIsCash, fSetting, user, null, dc);
        }

        /// <summary>
        /// Returns an existing live account's id by number, or creates the account. A blank number
        /// without auto-create returns null. With auto-create and a blank number, a number is drawn
        /// from GetNextAccountNo and prefixed, so prefix "AC" with next value 1042 gives "AC1042",
        /// and cashSales is replaced by the auto-is-cash setting. The new row stores its number and
        /// name in upper case and is saved and logged before its id is returned.
        /// </summary>
        public static int? GetOrCreateAccountIdFromAccountNo(string accountNo, string accountNoLedger, string accountName, bool cashSales,
                                        bool AccountCodeAutoCreate, string AccountCodeAutoPreFix, bool AccountCodeAutoIsCash, FinanceSetting fSetting, string user, Guid? financeId, ZalroniaDataContext dc)
        {
            // The client code chosen here decides which lookup rule is applied further down.
            ClientCode clientCode = ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc));

            if (string.IsNullOrEmpty(accountNo) && !AccountCodeAutoCreate)
            {
                return null;
            }

            if (AccountCodeAutoCreate && string.IsNullOrEmpty(accountNo))
            {
                cashSales = AccountCodeAutoIsCash;

                long? newIdentity = null;
                // GetNextAccountNo hands back the next value through its ref argument.
                dc.GetNextAccountNo(ref newIdentity);
                accountNo = AccountCodeAutoPreFix + newIdentity;

                // A company is resolved here only for auto-created numbers, and SetfSetting may
                // still return null.
                if (fSetting == null)
                {
                    fSetting = SetfSetting(dc);
                }
            }

            int? accId;
            // For this client, a match is also accepted on the upper-cased name of an account
            // created within the last minute, so a repeat call with the same name finds the
            // account just inserted. When no finance setting was given, the only live company is
            // used if there is exactly one.
            if (clientCode == ClientCode.ZenmeTix)
            {
                accId = dc.Accounts.Where(a => (a.AccountNo == accountNo
                        || a.Name == accountName.ToUpper() && a.Created.Value.AddMinutes(1) > DateTime.Now)
                        && a.Deleted == false).Select(a => a.Id).FirstOrDefault();
                if (fSetting == null && dc.Companies.Where(c => c.Deleted == false).Count() == 1)
                {
                    var comp = dc.Companies.Where(c => c.Deleted == false).FirstOrDefault();
                    if (comp != null)
                    {
                        fSetting = new FinanceSetting(comp, dc);
                    }
                }
            }
            else
            {
                accId = dc.Accounts.Where(a => a.AccountNo == accountNo
                        && a.Deleted == false).Select(a => a.Id).FirstOrDefault();
            }

            // Selecting the non-nullable Id makes FirstOrDefault return 0 when nothing matches;
            // mapping 0 to null here lets only real ids return early.
            if (accId == 0) accId = null;

            if (accId != null)
            {
                return accId;
            }

            // Company and currency come from fSetting when it is present and stay null otherwise.
            // SubmitChanges fills in Id, which is why the log entry and the return come after it.
            Account t = new Account
            {
                AccountNo = accountNo.ToUpper(),
                AccountNoLedger = accountNoLedger,
                Name = accountName.ToUpper(),
                Active = true,
                CashSalesAc = cashSales,
                CreateInvoices = true,
                Created = DateTime.Now,
                CreatedBy = user,
                CompanyId = fSetting == null ? null : fSetting.CompanyId,
                CurrencyId = fSetting == null ? null : fSetting.CurrencyId,
                LastModified = DateTime.Now,
                LastModifiedUser = user,
                FinanceId = financeId
            };

            dc.Accounts.InsertOnSubmit(t);
            dc.SubmitChanges();

            LoggedDataHelper.Log(LogAction.Add, "Created account " + accountNo.ToUpper(), new int?(t.Id), new int?(), t.Id.ToString(), LogType.Account, user, dc, true);

            return new int?(t.Id);
        }

        /// <summary>
        /// Resolves a default company in this order: the current user's user_companyid setting,
        /// then the accountdefaultcompany code, then the only live company when there is exactly
        /// one. If none of these applies, it returns null.
        /// </summary>
        private static FinanceSetting SetfSetting(ZalroniaDataContext dc)
        {
            int? defCompId = SettingsHelper.LoadSetting("user_companyid", MembershipHelper.GetUser(), dc).ToNullInt32(null);
            string defComp = SettingsHelper.LoadSetting("accountdefaultcompany", dc);

            if (defCompId != null)
            {
                Company comp = CompanyHelper.GetCompanyFromId(defCompId.Value, dc);
                return new FinanceSetting(comp, dc);
            }
            else if (!string.IsNullOrWhiteSpace(defComp))
            {
                Company comp = CompanyHelper.GetCompanyFromCode(defComp, dc);
                return new FinanceSetting(comp, dc);
            }
            else if (dc.Companies.Where(c => c.Deleted == false).Count() == 1)
            {
                var comp = dc.Companies.Where(c => c.Deleted == false).FirstOrDefault();
                if (comp != null)
                {
                    return new FinanceSetting(comp, dc);
                }
            }
            return null;
        }

        /// <summary>
        /// Draws a number the same way as the auto-create path, but takes the prefix from AppConfig
        /// rather than from the accountcodeautoprefix setting; each call asks GetNextAccountNo for
        /// a new value.
        /// </summary>
        public static string GenerateNextAccountNo(ZalroniaDataContext dc)
        {
            long? newIdentity = null;
            dc.GetNextAccountNo(ref newIdentity);
            string newAccountNo = AppConfig.Value.Finance.AccountCodeAutoPreFix + newIdentity;
            return newAccountNo;
        }

        /// <summary>
        /// Row for GetAccountsOnStop; SetOnStop and SetOnStopBy stay null when no matching log
        /// entry is found.
        /// </summary>
        public class AccountOut
        {
            public int AccountId { get; set; }
            public string AccountNo { get; set; }

            public string Name { get; set; }
            public DateTime? SetOnStop { get; set; }
            public string SetOnStopBy { get; set; }
        }

        /// <summary>
        /// Loads every live on-stop account, then makes one log lookup per account for the latest
        /// entry that set "On Stop" to "Yes", copying its time and user.
        /// </summary>
        public static List<AccountOut> GetAccountsOnStop(ZalroniaDataContext dc)
        {
            var results = dc.Accounts.Where(a => a.OnStop == true && a.Deleted == false)
                .Select(a => new AccountOut()
                {
                    AccountId = a.Id,
                    AccountNo = a.AccountNo,
                    Name = a.Name
                }).ToList();

            foreach (var item in results)
            {
                var log = LoggedDataHelper.GetLastLoggedValue(LogType.Account, item.AccountId.ToString(), "On Stop", "Yes", dc);
                if (log != null)
                {
                    item.SetOnStop = log.Created;
                    item.SetOnStopBy = log.CreatedBy;
                }
            }
            return results;
        }

        /// <summary>
        /// Neither this flag nor IsAccountCashSales below is read with a Deleted filter; a missing
        /// account gives false.
        /// </summary>
        public static bool IsAccountWebEnabled(int accountId, ZalroniaDataContext dc)
        {
            return dc.Accounts.Where(a => a.Id == accountId).Select(a => a.WebEnabled).FirstOrDefault();
        }

        public static bool IsAccountCashSales(int accountId, ZalroniaDataContext dc)
        {
            return dc.Accounts.Where(a => a.Id == accountId).Select(a => a.CashSalesAc).FirstOrDefault();
        }

        /// <summary>
        /// Every live account created within the given dates is soft-deleted in one SubmitChanges;
        /// a null date leaves that end open. Portal messages go out only after that save.
        /// </summary>
        public static void DeleteBulk(DateTime? fromDate, DateTime? toDate, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Both bounds are inclusive, so an account created exactly at toDate is deleted.
            // Unlike DeleteAccount, this removes no uninvoiced transactions and writes no log
            // entries.
            var accounts = dc.Accounts.Where(a => a.Deleted == false
                && (fromDate == null || a.Created >= fromDate)
                && (toDate == null || a.Created <= toDate)).ToList();
            foreach (var account in accounts)
            {
                account.Deleted = true;
                account.LastModified = DateTime.Now;
                account.LastModifiedUser = user;
            }

            dc.SubmitChanges();

            foreach (var account in accounts)
            {
                if (account.WebEnabled && AppConfig.Value.WebPortalEnabled) WebPortalHelper.SendAccount(account.Id, user, true, dc, dcImage);
            }

        }

        /// <summary>
        /// Keeps one open conflict row per number, company and supplier flag. A new row is inserted
        /// and saved first, then the shared step stamps LastSyncFail and the audit fields and saves
        /// again, so repeated failures refresh the same row.
        /// </summary>
        public static void LogAccountSyncConflict(string accountCode, int? companyId, bool isSupplierRecord, string user, ZalroniaDataContext dc)
        {
            var conf = dc.AccountSyncConflicts.Where(a => a.Deleted == false && a.AccountNo == accountCode && a.CompanyId == companyId
                                                    && a.IsSupplierRecord == isSupplierRecord).FirstOrDefault();
            if (conf == null)
            {
                conf = new AccountSyncConflict() { Created = DateTime.Now, CreatedBy = user, AccountNo = accountCode, CompanyId = companyId, IsSupplierRecord = isSupplierRecord };
                dc.AccountSyncConflicts.InsertOnSubmit(conf);
                dc.SubmitChanges();
            }
            conf.Deleted = false;
            conf.LastSyncFail = DateTime.Now;
            conf.LastModified = DateTime.Now;
            conf.LastModifiedBy = user;
            dc.SubmitChanges();
        }

        /// <summary>
        /// Sets Resolved and ResolvedBy but leaves Deleted false, so a later LogAccountSyncConflict
        /// for the same key reuses this row without clearing Resolved. Unknown ids are ignored.
        /// </summary>
        public static void MarkAccountSyncConflictResolved(int id, string user, ZalroniaDataContext dc)
        {
            var conf = dc.AccountSyncConflicts.Where(a => a.Id == id).FirstOrDefault();
            if (conf != null)
            {
                conf.Resolved = DateTime.Now;
                conf.ResolvedBy = user;
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Makes two reads: the account's InvoiceTermsId, then that term's Days if the term is
        /// live. Null for a missing account, an account without terms, or a deleted term.
        /// </summary>
        public static int? GetAccountTerms(int? accountId, ZalroniaDataContext dc)
        {
            var termId = dc.Accounts.Where(x => x.Id == accountId).Select(x => x.InvoiceTermsId).FirstOrDefault();
            if (termId.HasValue)
            {
                return dc.AccountTerms.Where(x => x.Deleted == false && x.Id == termId).Select(x => x.Days).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Days of the live term flagged Default; 30 when there is no such term or its Days is
        /// null.
        /// </summary>
        public static int GetDefaultTerm(ZalroniaDataContext dc)
        {
            var term = dc.AccountTerms.Where(x => x.Deleted == false && x.Default == true).Select(x => x.Days).FirstOrDefault();
            if (!term.HasValue)
                return 30;
            return term.Value;
        }

        /// <summary>
        /// Overload that passes a null financeId and moves newAddressNoOverride to its place in the
        /// main signature.
        /// </summary>
        public static void CreateAcccountBase(SettingsHelper.DefaultNewAccountSettings settings, string accountNumber, string name, string postcode, string contact, string email, string tel, string tel1, string add1, string add2, string add3, string add4,
                                    string county, string account_sendemails, string account_balance, string status, string credit_limit, string account_onhold, string inactive_flag,
                                    string fromSys, string newAddressNoOverride, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            CreateAcccountBase(settings, accountNumber, name, postcode, contact, email, tel, tel1, add1, add2, add3, add4, county, account_sendemails, account_balance, status, credit_limit, account_onhold, inactive_flag, fromSys, fSetting, null, newAddressNoOverride, dc);
        }

        /// <summary>
        /// Applies one external ledger record to an account. It handles the company prefix and
        /// conflicts, applies the inactive flag, finds or creates the account, then updates
        /// defaults or name, credit control, on-stop, email flags, contact and primary address
        /// before a final save. Early returns end the sync when another company holds the number,
        /// when the linked-account call returns true, when an existing account is deactivated, or
        /// when an inactive record has no account. Flags arrive as text, where "1" means true and
        /// "0" false.
        /// </summary>
        public static void CreateAcccountBase(SettingsHelper.DefaultNewAccountSettings settings, string accCode, string name, string postcode, string contact, string email, string tel, string tel1, string add1, string add2, string add3, string add4,
                                    string county, string account_sendemails, string account_balance, string status, string credit_limit, string account_onhold, string inactive_flag,
                                    string fromSys, FinanceSetting fSetting, Guid? financeId, string newAddressNoOverride, ZalroniaDataContext dc)
        {
            // The unprefixed code is kept so it can be stored as AccountNoLedger on a new account.
            string passedAccountCode = accCode;

            if (fSetting.MultiCompanyEnabled)
            {
                if (fSetting.PreFixCode)
                {
                    // Example: a company prefix "B" and code "1001" give "B1001".
                    accCode = fSetting.PreFixCompCode + accCode;
                }

                // If another company already holds the prefixed number, the clash is recorded with
                // fromSys as the user and nothing else is synced.
                if (ExistsNotInCompany(accCode, fSetting.CompanyId.Value, dc))
                {
                    LogAccountSyncConflict(accCode, fSetting.CompanyId, false, fromSys, dc);
                    return;
                }

                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablelinkedaccounts", dc), false))
                {
                    // When SetLinkedAccountCreditControl returns true the method stops here, so no
                    // account row is created or updated by this call.
                    if (CreditControlHelper.SetLinkedAccountCreditControl(accCode, fSetting.CompanyId, credit_limit, account_balance, status, fromSys, dc))
                    {
                        return;
                    }
                }
            }

            //Account Code already exists
            bool accExists = Exists(accCode, null, dc);
            // Status handling: "1" on an active account deactivates it and returns at once, so the
            // rest of the record (name, credit, contact, address) is not applied. "0" on an
            // inactive account reactivates it and carries on. Other values, or a status that needs
            // no change, fall through.
            if (!string.IsNullOrWhiteSpace(inactive_flag) && accExists)
            {
                Account acc = GetAccountFromAccountNo(accCode, dc);
                if (acc != null)
                {
                    //set On Stop if inactive and is live
                    if ((inactive_flag == "1") && acc.Active)
                    {
                        //set to inactive
                        acc.Active = false;
                        acc.LastModified = DateTime.Now;
                        acc.LastModifiedUser = fromSys;
                        dc.SubmitChanges();
                        LoggedDataHelper.LogValue(LogTableType.Account, acc.Id.ToString(), "Active", "Yes", "No", fromSys, dc);

                        // In both branches the new status is optionally pushed to the account's
                        // addresses, after the account change has been saved.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accpropogatelivestatusdowntoaddress", dc), false))
                        {
                            AccountAddressHelper.PropogateAccountStatusToAddress(acc.Id, fromSys, dc);
                        }

                        return;
                    }
                    else if (inactive_flag == "0" && !acc.Active)
                    {
                        //set to active
                        acc.Active = true;
                        acc.LastModified = DateTime.Now;
                        acc.LastModifiedUser = fromSys;
                        dc.SubmitChanges();
                        LoggedDataHelper.LogValue(LogTableType.Account, acc.Id.ToString(), "Active", "No", "Yes", fromSys, dc);

                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accpropogatelivestatusdowntoaddress", dc), false))
                        {
                            AccountAddressHelper.PropogateAccountStatusToAddress(acc.Id, fromSys, dc);
                        }
                    }
                }
            }
            else if (!string.IsNullOrWhiteSpace(inactive_flag) && inactive_flag == "1" && !accExists)
            {
                // An inactive record for an account that does not exist is skipped, so inactive
                // ledger accounts are never created.
                return;
            }

            // cashSales is passed as false, but the auto-create settings still override it for a
            // generated number. The ledger number is the code before any company prefix, and the
            // user stamp is fromSys plus a fixed suffix.
            int? accountId = GetOrCreateAccountIdFromAccountNo(accCode, passedAccountCode, name, false, settings.AccountCodeAutoCreate, settings.AccountCodeAutoPreFix, settings.AccountCodeAutoIsCash, fSetting, fromSys + " GetAcccount()", financeId, dc);
            if (accountId != null)
            {
                // Reloads the row through the live-only lookup; the account was found or created
                // just above by the same number.
                Account account = GetAccountFromAccountId((int)accountId, dc);

                // accExists was taken before the account was created, so only a newly created
                // account receives the default settings, while an existing one only gets its name
                // and audit fields refreshed.
                if (!accExists)
                {
                    account.EmailInvoices = settings.EmailInvoices;
                    account.PrintInvoices = settings.PrintInvoices;
                    account.DisableTicketsOnInvoices = settings.DisableTicketsOnInvoice;
                    account.CreateInvoices = settings.CreateInvoices;
                    account.NoPost = settings.NoPost;
                    account.Internal = settings.Internal;
                    account.InvoiceMaxItems = settings.InvoiceMaxItems;
                    account.InvoiceComment = settings.InvoiceComment;
                    account.InvoiceTermsId = settings.InvoiceTermsId;
                    account.InvoiceCategoryId = settings.InvoiceCategoryId;
                    account.InvoiceGroupLevel1 = settings.InvoiceGroupLevel1;
                    account.InvoiceTradeGroupLevel1 = settings.TradeInvoiceGroupLevel1;
                    account.InvoiceGroupLevel2 = settings.InvoiceGroupLevel2;
                    account.InvoiceGroupLevel3 = settings.InvoiceGroupLevel3;
                    // A null grouping setting is stored as 0.
                    account.InvoiceOutputGrouping = settings.InvoiceOutputGrouping == null ? 0 : (int)settings.InvoiceOutputGrouping;
                    account.CreditLimitCheckWarnIfCommittedAboveCreditLimit = settings.CreditLimitCheckWarnIfCommittedAboveCreditLimit;
                    account.CreditLimitCheckStopIfCommittedAboveCreditLimit = settings.CreditLimitCheckStopIfCommittedAboveCreditLimit;
                    account.InvoiceOutputGroupingTrade = settings.InvoiceOutputGroupingTrade;
                }
                else
                {
                    account.Name = name;
                    account.LastModified = DateTime.Now;
                    account.LastModifiedUser = fromSys;
                }

                #region update zone and area from postcode
                // Zone and area codes are derived from the postcode here but used only when the
                // address is written further down; without a postcode both stay empty.
                string zoneCode = "", areaCode = "";
                if (!string.IsNullOrEmpty(postcode))
                {
                    zoneCode = ZonePostcodeHelper.GetZoneCodeFromPostcode(postcode, dc);
                    areaCode = Lookups.AreaPostcodeHelper.GetAreaCodeFromPostcode(postcode, dc);
                }
                // FinanceId is overwritten on every sync, with null when the caller passed none.
                account.FinanceId = financeId;
                #endregion

                #region update credit control internal
                // A missing credit-control row is created and attached to the account, then
                // inserted with the account's next SubmitChanges.
                if (account.CreditControl == null)
                {
                    account.CreditControl = new Zalronia.DataBase.CreditControl { Created = DateTime.Now, CreatedBy = string.Format("AccountHelper.CreateAccountBase by {0}", fromSys) };
                }
                if (!string.IsNullOrWhiteSpace(credit_limit))
                {
                    // Convert.ToDecimal uses the current culture and throws on text that is not a
                    // number, which ends the sync before any of the later changes are saved.
                    account.CreditControl.CreditLimit = Convert.ToDecimal(credit_limit);
                }
                // Status is written even when it is empty or null, and it also drives the
                // cash-flag lookup below.
                account.CreditControl.Status = status;
                account.CreditControl.AccountId = account.Id;
                account.CreditControl.CompanyId = account.CompanyId;
                account.CreditControl.AccountNoLedger = account.AccountNoLedger;

                bool ccCashAccountFlag = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccusesageaccountstatuscashflag", dc), false);

                if (ccCashAccountFlag)
                {
                    // Setup _CashSalesAc flag
                    var sageAccountStatus = dc.SageAccountStatus.FirstOrDefault(s => s.SageStatus == status);
                    if (sageAccountStatus != null)
                    {
                        account.CashSalesAc = sageAccountStatus.IsCash;
                    }
                }

                // The starting value is kept so a change can be logged; onStopNow marks a change
                // made by this block and later triggers the trade notification.
                bool _stoppedBefore = account.OnStop;
                bool onStopNow = false;
                // The setting defaults to true, so on-stop is synced from the ledger unless the
                // setting is turned off.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccaccountonstopexternal", dc), true))
                {
                    //set On Stop
                    if (!string.IsNullOrWhiteSpace(account_onhold))
                    {
                        // The text goes through Int16 and then Boolean: "0" gives false, "1" or
                        // any other non-zero number gives true, and non-numeric text throws.
                        bool onHold = Convert.ToBoolean(Convert.ToInt16(account_onhold));
                        if (account.OnStop != onHold)
                        {
                            account.OnStop = onHold;
                            onStopNow = true;
                        }
                    }
                    else
                    {
                        //no need to stop...
                        if (account.OnStop == true)
                        {
                            // A blank on-hold value clears an existing stop.
                            account.OnStop = false;
                            onStopNow = true;
                        }
                    }
                }

                // The change is logged as "Sync On Stop" only when the value actually changed.
                if (_stoppedBefore != account.OnStop)
                {
                    LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "Sync On Stop", _stoppedBefore ? "Yes" : "No", account.OnStop ? "Yes" : "No", fromSys, dc);
                }

                // BALANCE
                if (!string.IsNullOrWhiteSpace(account_balance))
                {
                    // A failed TryParse leaves 0, so unreadable balance text stores a zero balance
                    // instead of failing; blank text leaves the stored balance alone.
                    decimal ledBal = 0;
                    decimal.TryParse(account_balance, out ledBal);
                    account.CreditControl.SalesLedgerBalance = ledBal;
                }

                // The sync time is stamped on every run, even when no balance was sent.
                account.CreditControl.SalesLedgerLastSync = DateTime.Now;
                #endregion

                #region Notes Stop and Email invoices
                // '1' equates to True, '0' equates to False.
                bool emailInvoices = false;
                // Only "1" and "0" change EmailInvoices, and "0" turns it off only when
                // accountsyncturnaccemailinvoicesoff is set. The local emailInvoices value feeds
                // the contact's ReceiveEmailInvoices below.
                if (account_sendemails == "1")
                {
                    emailInvoices = true;
                    account.EmailInvoices = true;
                    LogHelper.LogEventTo4Net(fromSys + " Email Invoices set to true " + account.AccountNo);
                }
                else if (account_sendemails == "0" && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("accountsyncturnaccemailinvoicesoff", dc), false))
                {
                    account.EmailInvoices = false;
                    LogHelper.LogEventTo4Net(fromSys + " Email Invoices set to false from flag accountsyncturnaccemailinvoicesoff " + account.AccountNo);
                }
                #endregion

                #region Contact
                // Runs when any of the contact name, either phone or the email is present; when
                // all four are blank, contact handling is skipped.
                if (!(string.IsNullOrWhiteSpace(contact) && string.IsNullOrWhiteSpace(tel) && string.IsNullOrWhiteSpace(tel1)) || !string.IsNullOrWhiteSpace(email))
                {
                    // In this case email invoicing follows whether an email address was sent. The
                    // second finance switch decides whether the account flag is forced on or set
                    // to match.
                    if (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)) == ClientCode.ZenmeTix || fSetting.AllowReceiveEmailInvoicesUpdate_WithEmail)
                    {
                        emailInvoices = !string.IsNullOrWhiteSpace(email);

                        if (!fSetting.AllowReceiveEmailInvoicesUpdate_WithEmailAndSwitchAccountFlag)
                        {
                            account.EmailInvoices = true;
                        }
                        else
                        {
                            account.EmailInvoices = emailInvoices;
                        }

                        LogHelper.LogEventTo4Net(fromSys + " GetAccounts() Email Invoices Setup " + account.AccountNo);
                    }

                    // Stays null, meaning no instruction, unless the finance setting lets the
                    // presence of an email decide.
                    bool? emailDOCs = null;
                    if (fSetting.AllowReceiveEmailDOCsUpdate_WithEmail)
                    {
                        emailDOCs = !string.IsNullOrWhiteSpace(email);

                        LogHelper.LogEventTo4Net(fromSys + " GetAccounts() Email DOCs Setup " + account.AccountNo);
                    }

                    // For this one source system, the account's REI entries are cleared before the
                    // contact is written.
                    if (fromSys == "Sage50")
                    {
                        LogHelper.LogEventTo4Net(fromSys + " ClearAccountREIEntries on  " + account.AccountNo);
                        ContactHelper.ClearAccountREIEntries((int)accountId, fromSys + " GetAcccount()", dc);
                    }

                    // The contact is keyed on the account and carries the ledger's shared name,
                    // phones and email, with both override flags copied from the finance setting.
                    ContactHelper.ContactParams cp = new ContactHelper.ContactParams
                    {
                        AccountId = accountId,
                        ReceiveEmailInvoices = emailInvoices,
                        ReceiveEmailDOCs = emailDOCs,
                        FirstName = "",
                        SurName = "",
                        SharedName = contact,
                        DisplayName = "",
                        OfficeTel = tel,
                        MobileTel = tel1,
                        Email = email,
                        AllowUpdate = true,
                        JobTitle = "",
                        AllowReceiveEmailInvoicesOverride = fSetting.AllowReceiveEmailInvoicesUpdate_WithEmail,
                        AllowReceiveEmailDOCsOverride = fSetting.AllowReceiveEmailDOCsUpdate_WithEmail
                    };

                    ContactHelper.CreateUpdateContact(cp, fromSys + " GetAcccount()", dc);
                }

                // Saves everything so far before the credit-limit check runs.
                dc.SubmitChanges();
                #endregion

                #region Stop By Credit Limit - depends on Credit Limit flags
                // The assignment inside the condition sets OnStop to the check's result, and a
                // true result is logged. It does not set onStopNow, so only ledger-driven changes
                // trigger the trade notification. The final SubmitChanges saves this value.
                if (!account.OnStop && fSetting.AutoAccountStopWhenCreditLimitExceeded)
                {
                    if (account.OnStop = CreditControlHelper.IsCreditLimitExceeded((int)accountId, fSetting.CompanyId, fromSys, dc))
                    {
                        LoggedDataHelper.LogValue(LogTableType.Account, account.Id.ToString(), "Sync Auto Credit Limit Exceeded On Stop", "No", "Yes", fromSys, dc);
                    }
                }
                #endregion

                if (onStopNow)
                {
                    // Sent only when on-stop changed because of the ledger data.
                    SendTradeAccountOnStopStatus(account.Id, fromSys, dc);
                }

                // An account without a primary address gets a new address number: the override if
                // one was given, or else the next number from settings. An existing address gets
                // an empty number. The zone and area codes worked out from the postcode are passed
                // here.
                Address addOut = AddressHelper.CreateUpdateAddress(account.AddressId, null, name,
                                       account.Address != null ? "" : (!string.IsNullOrEmpty(newAddressNoOverride) ? newAddressNoOverride : SettingsHelper.GetNextAddressNo(dc).ToString()),
                                       add1, add2, add3, add4, county, postcode, zoneCode, areaCode, "", "", "", settings.InvoiceGroupLevel1, settings.FromImportKeepExistingIfNull,
                                       "", "", "", "", fromSys + " GetAcccount()", dc);

                if (addOut != null)
                {
                    int primaryAddressId = addOut.Id;
                    // Links the address that was written to the account through
                    // AccountAddressHelper.
                    AccountAddressHelper.AddAddressToAccount(primaryAddressId, (int)accountId, true, fromSys, dc);

                    // The link is logged only when extended logging is enabled.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("logginextendedenabled", dc), false))
                    {
                        LoggedDataHelper.Log(LogAction.Update,
                          string.Format("Linked address id {0} to account no {1}", primaryAddressId, account.AccountNo), account.Id, primaryAddressId, primaryAddressId.ToString(), LogType.Link, dc, true);
                    }

                    // Address defaults apply only to a newly created account; Priority and
                    // LoadSize are converted only when set, and throw on non-numeric text.
                    if (!accExists)
                    {
                        //add some default settings
                        addOut.CongestionCharge = settings.CongestionCharge;
                        if (!string.IsNullOrWhiteSpace(settings.Priority))
                        {
                            addOut.Priority = Convert.ToInt32(settings.Priority);
                        }

                        if (!string.IsNullOrWhiteSpace(settings.LoadSize))
                        {
                            addOut.LoadSize = Convert.ToInt32(settings.LoadSize);
                        }
                        addOut.OrderNoJobUnique = settings.JobUniqueOrderNo;
                        addOut.WasteAnalyserRequired = settings.WasteAnalyzerRequired;
                    }
                }

                // This check reads the webportalenabled setting, while DeleteAccount checks
                // AppConfig. The message goes out on every sync of a web-enabled account, not only
                // when on-stop changed.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false) && account.WebEnabled && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccaccountonstopexternal", dc), true))
                {
                    WebPortalHelper.SendAccountOnStop(account.Id, fromSys, dc);
                }

                // Saves the credit-limit stop and the address defaults set after the earlier save.
                dc.SubmitChanges();
            }
        }

        private static void SetXeroId(int accountId, Guid xeroId)
        {
        }

        /// <summary>
        /// Sends the on-stop status only when the "trade" module is installed and at least one live
        /// vehicle is mobile; each call builds the message context from the
        /// appservicemessagequeconn setting.
        /// </summary>
        public static void SendTradeAccountOnStopStatus(int accountId, string user, ZalroniaDataContext dc)
        {
            var modules = ConfigHelper.GetInstalledModules(dc);
            if (modules != null && modules.Count() > 0 && modules.Contains("trade"))
            {
                if (dc.Vehicles.Any(a => a.Deleted == false && a.IsMobile))
                {
                    ExternalTradeHelper.SendOnStopStatus(accountId, null, user, dc, new ZalroniaMessageContext(SettingsHelper.LoadSetting("appservicemessagequeconn", dc)));
                }
            }
        }

        /// <summary>
        /// Prefers the ledger number on the live credit-control row for this account and company,
        /// and falls back to originalAccountNo when that number is null or empty.
        /// </summary>
        public static string GetLinkedAccountNo(string originalAccountNo, int? accountId, int? companyId, ZalroniaDataContext dc)
        {
            var accountNoLedger = dc.CreditControls.Where(a => a.Deleted == false && a.AccountId == accountId && a.CompanyId == companyId).Select(a => a.AccountNoLedger).FirstOrDefault();
            if (accountNoLedger != null && !string.IsNullOrEmpty(accountNoLedger))
            {
                return accountNoLedger;
            }
            else
            {
                return originalAccountNo;
            }
        }

        #endregion

        /// <summary>
        /// Returns an empty string when the account or its company is missing.
        /// </summary>
        public static string GetCompanyCode(Account account)
        {
            return (account != null && account.Company != null) ? account.Company.CompanyCode : "";
        }

        /// <summary>
        /// Covers live accounts only, through GetAccountFromAccountId(int).
        /// </summary>
        public static Company GetCompanyFromAccountId(int id, ZalroniaDataContext dc)
        {
            var acc = GetAccountFromAccountId(id, dc);
            return (acc != null && acc.Company != null) ? acc.Company : null;
        }

        /// <summary>
        /// Reads the AccountSegment relation whether or not the account is deleted; null when there
        /// is none.
        /// </summary>
        public static AccountSegment GetSegment(int? accountId, ZalroniaDataContext dc)
        {
            return dc.Accounts.Where(a => a.Id == accountId).Select(s => s.AccountSegment).FirstOrDefault();
        }

        /// <summary>
        /// Sets the primary address id without checking the address or the account's Deleted flag,
        /// and saves immediately.
        /// </summary>
        public static void SetPrimaryAddress(int accId, int addId, ZalroniaDataContext dc)
        {
            var acc = dc.Accounts.FirstOrDefault(x => x.Id == accId);
            if (acc != null)
            {
                acc.AddressId = addId;
                dc.SubmitChanges();
            }
        }

        #region Credit Control (stop accounts)

        /// <summary>
        /// Example: an alternative of "ALT9" wins; with it empty and a ledger number of "L200" the
        /// result is "L200"; with both empty it is AccountNo. A null account gives an empty string.
        /// </summary>
        public static string GetCorrectAccountRef(Account account)
        {
            //account number prioritisation: Alt > Ledger > Account
            return (account != null) ? (((account.AccountNoAlternative != null) && (account.AccountNoAlternative != "")) ?
                                            account.AccountNoAlternative :
                                            (((account.AccountNoLedger != null) && (account.AccountNoLedger != "")) ?
                                            account.AccountNoLedger :
                                            account.AccountNo)) : "";
        }
        #endregion

        #region reports
        /// <summary>
        /// Returns an empty string for a blank code, no live account, or an account without a rep
        /// code.
        /// </summary>
        public static string GetSalesRepCodeForCode(string accountCode, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(accountCode))
            {
                return dc.Accounts.Where(a => a.AccountNo == accountCode && a.Deleted == false).Select(a => a.SalesRep.Code).FirstOrDefault() ?? "";
            }
            return "";
        }

        /// <summary>
        /// Returns the CarrierId column as stored for a live account, or null when none matches.
        /// </summary>
        public static string GetCarrierRegFromCode(string accountNo, ZalroniaDataContext dc)
        {
            return dc.Accounts.Where(a => a.Deleted == false && a.AccountNo == accountNo).Select(a => a.CarrierId).FirstOrDefault();
        }

        /// <summary>
        /// WCIdExpiry of a live account; null when no account matches or no date is set.
        /// </summary>
        public static DateTime? GetWCIdExpiryDateFromCode(string AccNo, string username, ZalroniaDataContext dc)
        {
            return dc.Accounts.Where(a => a.Deleted == false && a.AccountNo == AccNo).Select(a => a.WCIdExpiry).FirstOrDefault();
        }

        public class AccountPriceGroup
        {
            public int? AccountId { get; set; }
            public int? AccountPriceGroupId { get; set; }
        }

        /// <summary>
        /// Returns the id and the price group together in one query; null for a blank number or no
        /// live match.
        /// </summary>
        public static AccountPriceGroup GetAccountAndPriceGroupId(string accountNo, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(accountNo))
            {
                return dc.Accounts.Where(a => a.AccountNo == accountNo && a.Deleted == false)
                    .Select(a => new AccountPriceGroup()
                    {
                        AccountId = a.Id,
                        AccountPriceGroupId = a.PriceGroupId
                    }).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// There is no Deleted filter here; null for a null id, a missing account, or an account
        /// without a price group.
        /// </summary>
        public static int? GetPriceGroupIdFromAccountId(int? accountId, ZalroniaDataContext dc)
        {
            if (accountId.HasValue)
            {
                return dc.Accounts.Where(a => a.Id == accountId).Select(a => a.PriceGroupId).FirstOrDefault();
            }
            return null;
        }
        #endregion

        public class AccountNoName
        {
            public string AccountNo { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Uses the first open link for the address. When that link has no account, both fields are
        /// empty strings; when there is no open link, the result is null.
        /// </summary>
        public static AccountNoName GetAccountNoNameFromAddressId(int? addressId, ZalroniaDataContext dc)
        {
            return dc.AccountAddresses.Where(x => x.AddressId == addressId && x.EndDate == null).Select(x => new AccountNoName()
            {
                AccountNo = x.AccountId.HasValue ? x.Account.AccountNo : "",
                Name = x.AccountId.HasValue ? x.Account.Name : ""
            }).FirstOrDefault();
        }
    }
}
