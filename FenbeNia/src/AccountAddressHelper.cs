/*
 * Reads and changes the links between accounts and addresses held in AccountAddresses, where a row
 * with a null EndDate is a current link and a row with EndDate set is an ended one. The lookups
 * return the first current link's account or address, or a fallback value when no link matches.
 * AddAddressToAccount creates a link and UnlinkAddress ends one by stamping EndDate, so ended
 * links stay behind as history. MoveOrder, MoveTransactions and MoveTradeCollections find their
 * source account through the most recently ended link, so they move nothing until the address has
 * one, such as the link UnlinkAddress leaves. GetAllJobsForExport gathers skip and material jobs
 * into flat rows with totals. Every method works through the caller's data context, and most save
 * and log one record at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.Core;
using Zalronia.Core.Modules.Skip;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class AccountAddressHelper
    {
        /// <summary>
        /// Returns the account id of the first current link for the address, or null when the
        /// address has no current link. The query has no ordering, so if several open links exist,
        /// which one comes back depends on the database's row order.
        /// </summary>
        public static int? GetAccountIdForAddress(int addressId, ZalroniaDataContext dc)
        {
            var findAcc = dc.AccountAddresses.Where(a => a.AddressId == addressId && a.AccountId != null && a.EndDate == null).FirstOrDefault();
            if (findAcc != null)
                return findAcc.AccountId;

            return null;
        }

        /// <summary>
        /// Same current-link lookup, but the Account must also be present; returns its AccountNo,
        /// or null when no link matches.
        /// </summary>
        public static string GetAccountNoForAddress(int addressId, ZalroniaDataContext dc)
        {
            var findAcc = dc.AccountAddresses.Where(a => a.AddressId == addressId && a.AccountId != null && a.EndDate == null && a.Account != null).FirstOrDefault();
            if (findAcc != null)
                return findAcc.Account.AccountNo;

            return null;
        }

        /// <summary>
        /// Matches the address by its AddressNo text rather than by its id, and returns the
        /// PriceGroupId of the account on the first current link; null when no current link matches
        /// the number.
        /// </summary>
        public static int? GetAccountPriceGroupIdForAddressNo(string code, ZalroniaDataContext dc)
        {
            var findAcc = dc.AccountAddresses.Where(a => a.Address != null && a.Address.AddressNo == code && a.AccountId != null && a.EndDate == null && a.Account != null).FirstOrDefault();
            if (findAcc != null)
                return findAcc.Account.PriceGroupId;

            return null;
        }

        /// <summary>
        /// Projects straight to the linked Account inside the query; null when the address has no
        /// current link.
        /// </summary>
        public static Account GetAccountForAddress(int addressId, ZalroniaDataContext dc)
        {
            return dc.AccountAddresses.Where(a => a.AddressId == addressId && a.AccountId != null && a.EndDate == null).Select(a => a.Account).FirstOrDefault();
        }

        /// <summary>
        /// Only the account number and name are projected into the small carrier; null when no
        /// current link exists.
        /// </summary>
        public static AccounDetailSmall GetAccountNameNoForAddress(int addressId, ZalroniaDataContext dc)
        {
            return dc.AccountAddresses.Where(a => a.AddressId == addressId && a.AccountId != null && a.EndDate == null).Select(a => new AccounDetailSmall
            {
                AccountNo = a.Account.AccountNo,
                AccountName = a.Account.Name
            }).FirstOrDefault();
        }

        /// <summary>
        /// Gives an empty string rather than null when there is no current link, so the result can
        /// be shown directly.
        /// </summary>
        public static string GetAccountNameForAddress(int addressId, ZalroniaDataContext dc)
        {
            var acc = dc.AccountAddresses.Where(a => a.AddressId == addressId && a.AccountId != null && a.EndDate == null).Select(a => a.Account).FirstOrDefault();
            return acc != null ? acc.Name : "";
        }

        /// <summary>
        /// An address with no current link counts as not web enabled.
        /// </summary>
        public static bool GetAccountWebEnabledForAddress(int addressId, ZalroniaDataContext dc)
        {
            var acc = dc.AccountAddresses.Where(a => a.AddressId == addressId && a.AccountId != null && a.EndDate == null).Select(a => a.Account).FirstOrDefault();
            if (acc != null)
                return acc.WebEnabled;

            return false;
        }

        /// <summary>
        /// Two-field result filled by GetAccountNameNoForAddress.
        /// </summary>
        public class AccounDetailSmall
        {
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
        }

        /// <summary>
        /// Looks the other way round, from account to address: the address of the first current
        /// link for the account. With several linked addresses, "first" is whichever row the
        /// database returns first.
        /// </summary>
        public static Address GetFirstAddressForAccount(int accountId, ZalroniaDataContext dc)
        {
            return dc.AccountAddresses.Where(a => a.AccountId == accountId && a.AddressId != null && a.EndDate == null).Select(a => a.Address).FirstOrDefault();
        }

        /// <summary>
        /// Reads the account's own primary AddressId instead of the link table, so the result can
        /// differ from the linked addresses; null when the account is missing or has no primary
        /// address.
        /// </summary>
        public static Address GetAccountLinkedAddressForAccount(int accountId, ZalroniaDataContext dc)
        {
            return dc.Accounts.Where(a => a.Id == accountId && a.AddressId != null).Select(a => a.Address).FirstOrDefault();
        }

        /// <summary>
        /// As GetFirstAddressForAccount, but returns only the id; the projection is to a nullable
        /// id, so no current link gives null rather than 0.
        /// </summary>
        public static int? GetFirstAddressIdForAccount(int accountId, ZalroniaDataContext dc)
        {
            return dc.AccountAddresses.Where(a => a.AccountId == accountId && a.AddressId != null && a.EndDate == null).Select(a => a.AddressId).FirstOrDefault();
        }

        /// <summary>
        /// Picks, among the account's current links, the address whose AddressNo equals addressNo;
        /// null when none matches.
        /// </summary>
        public static Address GetAddressForAccountWithAddressNo(int accountId, string addressNo, ZalroniaDataContext dc)
        {
            return dc.AccountAddresses.Where(a => a.AccountId == accountId && a.Address.AddressNo == addressNo && a.AddressId != null && a.EndDate == null).Select(a => a.Address).FirstOrDefault();
        }

        /// <summary>
        /// Both sides are matched by their numbers rather than ids, and the Id of the matching
        /// address is returned, or null when no current link pairs them.
        /// </summary>
        public static int? GetAddressIdForAccountWithAddressNo(string accountNo, string addressNo, ZalroniaDataContext dc)
        {
            var add = dc.AccountAddresses.Where(a => a.Account != null && a.Address != null && a.Account.AccountNo == accountNo && a.Address.AddressNo == addressNo && a.EndDate == null).Select(a => a.Address).FirstOrDefault();
            if (add != null)
                return add.Id;

            return null;
        }

        /// <summary>
        /// Same as the lookup by address number, but the address is matched on ExternalReference1.
        /// </summary>
        public static int? GetAddressIdForAccountWithAddressRef(string accountNo, string extref1, ZalroniaDataContext dc)
        {
            var add = dc.AccountAddresses.Where(a => a.Account != null && a.Address != null && a.Account.AccountNo == accountNo && a.Address.ExternalReference1 == extref1 && a.EndDate == null).Select(a => a.Address).FirstOrDefault();
            if (add != null)
                return add.Id;

            return null;
        }

        /// <summary>
        /// Overload that links without copying the account's invoice settings onto the address.
        /// </summary>
        public static void AddAddressToAccount(int addressId, int accountId, bool addAsMainAddress, string user, ZalroniaDataContext dc)
        {
            AddAddressToAccount(addressId, accountId, addAsMainAddress, user, false, dc);
        }

        /// <summary>
        /// Runs four steps, each in its own try block so a failure in one does not stop the next:
        /// make sure a current link exists, optionally make the address the account's primary
        /// address, push the address to the web portal, and optionally copy the account's invoice
        /// settings to the address. Failures of the first two steps are logged; failures of the
        /// last two are ignored.
        /// </summary>
        public static void AddAddressToAccount(int addressId, int accountId, bool addAsMainAddress, string user, bool syncAccInvSettingsToAddress, ZalroniaDataContext dc)
        {

            // Declared outside the try so the later steps can use the link found or created; it
            // stays null if the lookup throws, which skips the primary-address and settings steps.
            AccountAddress accAddy = null;
            try
            {
                // An existing current link for the same account and address is reused, so calling
                // this twice does not open a second link.
                accAddy = dc.AccountAddresses.Where(a => a.AccountId == accountId && a.AddressId == addressId && a.EndDate == null).FirstOrDefault();
                if (accAddy == null)
                {
                    accAddy = new AccountAddress
                    {
                        AccountId = accountId,
                        AddressId = addressId,
                        StartDate = DateTime.Now,
                        Created = DateTime.Now,
                        CreatedBy = user
                    };
                    dc.AccountAddresses.InsertOnSubmit(accAddy);
                    // Saved at once, so the link exists even if a later step fails.
                    dc.SubmitChanges();
                }
            }
            catch(Exception e)
            {
                // The error is written to the log with the account and address ids, and the method
                // carries on with the next step.
                LogHelper.Log(LogAction.API, "Insert AccountAddress: " + e.Message + "\nStack: " + e.StackTrace, accountId, addressId, "", LogType.SkipOrder, dc);
            }

            try 
            {
                // The address only becomes primary when the account has no primary address yet, so
                // an existing primary address is never replaced.
                if(addAsMainAddress && accAddy !=  null && accAddy.Account.Address == null && accAddy.AddressId != null && accAddy.AccountId != null)
                {
                    dc.LinkAccountPrimaryAddress(accAddy.AccountId.Value, accAddy.AddressId.Value);
                    dc.SubmitChanges();
                }
            }
            catch(Exception e)
            {
                LogHelper.Log(LogAction.API, "Link Account to primary Address: " + e.Message + "\nStack: " + e.StackTrace, accountId, addressId, "", LogType.SkipOrder, dc);
            }

            try
            {
                // Web-enabled flag of the account on the most recent ended link for this address;
                // false when the address has never been unlinked. With it, an address moving off a
                // web-enabled account is still sent to the portal even if the new account is not
                // web enabled.
                var lastAccAddy = dc.AccountAddresses.Where(a => a.AddressId == addressId && a.EndDate != null).OrderByDescending(a => a.EndDate).Select(a => a.Account.WebEnabled).FirstOrDefault();
                // Sent only when the WebPortalEnabled configuration is on and either the new or
                // the previous account is web enabled.
                if ((AccountHelper.IsAccountWebEnabled(accountId, dc) || lastAccAddy) && AppConfig.Value.WebPortalEnabled)
                    External.WebPortal.WebPortalHelper.SendAddress(addressId, user, dc);
            }
            catch { }

            try
            {
                // Runs only when the caller asked for it and a link was found or created in the
                // first step.
                if (syncAccInvSettingsToAddress && accAddy != null)
                {
                    // Address and account are loaded again by the link's ids, and nothing is
                    // copied unless both are found.
                    var add = dc.Addresses.Where(ad => ad.Id == accAddy.AddressId).FirstOrDefault();
                    var acc = dc.Accounts.Where(ac => ac.Id == accAddy.AccountId).FirstOrDefault();

                    if (add != null && acc != null)
                    {
                        // Missing first-level groups on the account become 0 on the address; the
                        // second and third levels are copied as they are, null included.
                        add.InvoiceGroupLevel1 = acc.InvoiceGroupLevel1 ?? 0;
                        add.InvoiceTradeGroupLevel1 = acc.InvoiceTradeGroupLevel1 ?? 0;
                        add.InvoiceGroupLevel2 = acc.InvoiceGroupLevel2;
                        add.InvoiceGroupLevel3 = acc.InvoiceGroupLevel3;
                        // An account output grouping equal to OutputGrouping.Address becomes 0 on
                        // the address; any other value is copied.
                        add.InvoiceOutputGrouping = acc.InvoiceOutputGrouping != (int)Zalronia.Core.Invoice.OutputGrouping.Address ? acc.InvoiceOutputGrouping : 0;
                        // For trade grouping, both null and the Address grouping become 0; any
                        // other value is copied.
                        add.InvoiceOutputGroupingTrade = (acc.InvoiceOutputGroupingTrade != null && acc.InvoiceOutputGroupingTrade != (int)Zalronia.Core.Invoice.OutputGrouping.Address) ? acc.InvoiceOutputGroupingTrade : (int?)0;
                        // A missing default outbound payment type becomes 0 on the address.
                        add.PaymentTypeOutDefaultId = acc.PaymentTypeOutDefaultId ?? 0;
                        dc.SubmitChanges();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Moves the open skip orders, material orders and live trade contracts at the address from
        /// the previous account to toAccountId. The previous account is the one on the most
        /// recently ended link, so the address must already be unlinked from it. _fromDate is
        /// optional text parsed with Convert.ToDateTime, which throws on text it cannot parse
        /// before anything is changed.
        /// </summary>
        public static void MoveOrder(int addressId, int toAccountId, string _fromDate, string user, ZalroniaDataContext dc)
        {
            //get last link account from account addresses table
            var fromAccount = dc.AccountAddresses.Where(a => a.AddressId == addressId && a.EndDate != null).OrderByDescending(a => a.EndDate).Select(a => a.Account).FirstOrDefault();
            // Nothing is moved when the address has no ended link, or, below, when the target
            // account is not found.
            if (fromAccount != null)
            {
                var toAccount = AccountHelper.GetAccountFromAccountId(toAccountId, dc);     //get the account to move to
                if (toAccount != null)
                {
                    // Portal updates need the webportalenabled setting and either account being
                    // web enabled, so moving off a web-enabled account onto one that is not still
                    // updates the portal.
                    var isWebEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false) && (fromAccount.WebEnabled || toAccount.WebEnabled);     //is the web app in use

                    DateTime? fromDate = null;
                    // Null or empty text leaves fromDate null, which removes the date limit from
                    // each query below.
                    if (!String.IsNullOrEmpty(_fromDate))
                    {
                        fromDate = Convert.ToDateTime(_fromDate);
                    }

                    //get all skip orders linked to this account and address
                    var orders = dc.SkipOrders.Where(a => a.Deleted == false && a.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Complete && a.AddressId == addressId && a.AccountId == fromAccount.Id && (fromDate != null ? a.Date >= fromDate : true));
                    // Deleted orders and orders in Complete status stay on the old account; with a
                    // fromDate, only orders dated on or after it move, and older ones stay behind.
                    foreach (var s in orders)
                    { 
                        //change the account id
                        s.AccountId = toAccount.Id;
                        // The order's cash-sale flag follows the target account's CashSalesAc.
                        s.CashSale = toAccount.CashSalesAc;
                        s.LastModified = DateTime.Now;
                        s.LastModifiedBy = user;
                        // Each order is saved on its own before its log entry, so a failure part
                        // way through leaves the earlier orders already moved.
                        dc.SubmitChanges();

                        LogHelper.Log(LogAction.Edit, "Link address order acc changed from " + fromAccount.Id.ToString() + " to " + toAccountId.ToString(), toAccountId, addressId, s.Id.ToString(), LogType.SkipOrder, dc);

                        //also sort any permits linked to the order
                        foreach (var p in s.Permits)
                        {
                            // Permits of each moved order follow it to the new account, each saved
                            // and logged separately.
                            p.AccountId = toAccount.Id;
                            p.LastModified = DateTime.Now;
                            p.LastModifiedBy = user;
                            dc.SubmitChanges();

                            LogHelper.Log(LogAction.Edit, "Link address permit acc changed from " + fromAccount.Id.ToString() + " to " + toAccountId.ToString(), toAccountId, addressId, p.Id.ToString(), LogType.SkipOrder, dc);
                        }

                        if (isWebEnabled)
                        {
                            // Sent after the order and its permits are saved, passing the loaded
                            // order along with its id.
                            External.WebPortal.WebPortalHelper.SendSkipOrder(s.Id, user, dc, s);
                        }
                    }

                    //get material orders
                    var mOrders = dc.MaterialOrders.Where(a => a.Deleted == false && a.Status != (int)Zalronia.Core.Modules.Material.OrderStatusType.Complete && a.AddressId == addressId && a.AccountId == fromAccount.Id && (fromDate != null ? a.Date >= fromDate : true));
                    // Material orders follow the same rules as skip orders: not deleted, not
                    // Complete, dated on or after fromDate when one is given.
                    foreach (var m in mOrders)
                    {
                        m.AccountId = toAccount.Id;
                        m.CashSale = toAccount.CashSalesAc;
                        m.LastModified = DateTime.Now;
                        m.LastModifiedBy = user;
                        dc.SubmitChanges();

                        LogHelper.Log(LogAction.Edit, "Link address order acc changed from " + fromAccount.Id.ToString() + " to " + toAccountId.ToString(), toAccountId, addressId, m.Id.ToString(), LogType.MaterialOrder, dc);

                        if (isWebEnabled)
                        {
                            External.WebPortal.WebPortalHelper.SendMaterialOrder(m.Id, user, false, dc, m);
                        }
                    }

                    //get trade contracts
                    var tContracts = dc.TradeContracts.Where(a => a.Deleted == false && a.AddressId == addressId && a.AccountId == fromAccount.Id && a.Live == true && (fromDate != null ? a.StartDate >= fromDate : true));
                    // Only live, non-deleted contracts move, and fromDate is compared with the
                    // contract's StartDate; unlike the orders, no cash-sale flag is set.
                    foreach (var t in tContracts)
                    {
                        t.AccountId = toAccount.Id;
                        t.LastModified = DateTime.Now;
                        t.LastModifiedBy = user;
                        dc.SubmitChanges();

                        LogHelper.Log(LogAction.Edit, "Link address order acc changed from " + fromAccount.Id.ToString() + " to " + toAccountId.ToString(), toAccountId, addressId, t.Id.ToString(), LogType.TradeContract, dc);

                        if (isWebEnabled)
                        {
                            External.WebPortal.WebPortalHelper.SendTradeContract(t.Id, user, dc, t);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves uninvoiced transactions at the address from the account on the most recently ended
        /// link to toAccountId, using the same source, target and date rules as MoveOrder. Besides
        /// the id, the account number, name, cash-sale flag and, when the target has one, its
        /// primary address are copied onto each transaction. dcStore is only passed on to the
        /// portal push.
        /// </summary>
        public static void MoveTransactions(int addressId, int toAccountId, string _fromDate, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore)
        {
            //get last link account from account addresses table
            var fromAccount = dc.AccountAddresses.Where(a => a.AddressId == addressId && a.EndDate != null).OrderByDescending(a => a.EndDate).Select(a => a.Account).FirstOrDefault();
            if (fromAccount != null)
            {
                var toAccount = AccountHelper.GetAccountFromAccountId(toAccountId, dc);     //get the account to move to
                if (toAccount != null)
                {
                    var isWebEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false) && (fromAccount.WebEnabled || toAccount.WebEnabled);     //is the web app in use

                    DateTime? fromDate = null;
                    if (!String.IsNullOrEmpty(_fromDate))
                    {
                        fromDate = Convert.ToDateTime(_fromDate);
                    }

                    //get all transactions linked to this account and address not linked to an invoice
                    var transactions = dc.Transactions.Where(a => a.Deleted == false && a.TransactionItems.Any(t => t.InvoiceId != null) == false && a.AddressId == addressId && a.AccountId == fromAccount.Id && (fromDate != null ? a.EventTimestamp >= fromDate : true));
                    // A transaction with any item that carries an InvoiceId stays where it is;
                    // with a fromDate, only transactions whose EventTimestamp is on or after it
                    // move.
                    foreach (var t in transactions)
                    {
                        //change the account id
                        t.AccountId = toAccount.Id;
                        //and the account details
                        t.AccountCode = toAccount.AccountNo;
                        t.AccountName = toAccount.Name;
                        t.CashSale = toAccount.CashSalesAc;
                        // When the target account has no primary address, the transaction keeps
                        // the address details it already had.
                        if (toAccount.Address != null)
                        {
                            t.AccountAddressName = toAccount.Address.Name;
                            t.AccountAddress1 = toAccount.Address.Line1;
                            t.AccountAddress2 = toAccount.Address.Line2;
                            t.AccountAddress3 = toAccount.Address.Line3;
                            // Set to empty so that no fourth line from the previous account's
                            // address remains.
                            t.AccountAddress4 = "";
                            t.AccountTown = toAccount.Address.Town;
                            t.AccountCounty = toAccount.Address.County;
                            t.AccountPostcode = toAccount.Address.Postcode;
                        }

                        t.LastModified = DateTime.Now;
                        t.LastModifiedBy = user;
                        dc.SubmitChanges();

                        LogHelper.Log(LogAction.Edit, "Link address trans acc changed from " + fromAccount.Id.ToString() + " to " + toAccountId.ToString(), toAccountId, addressId, t.Id.ToString(), LogType.Transaction, dc);

                        if (isWebEnabled)
                        {
                            // Pushed per transaction after its save, with both data contexts and
                            // the loaded transaction.
                            External.WebPortal.WebPortalHelper.SendTransaction(t.Id, false, user, dc, dcStore, t);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the collections at the address that have no completed collection yet from the
        /// account on the most recently ended link to toAccountId, with the same source, target and
        /// date rules as MoveOrder.
        /// </summary>
        public static void MoveTradeCollections(int addressId, int toAccountId, string _fromDate, string user, ZalroniaDataContext dc)
        {
            //get last link account from account addresses table
            var fromAccount = dc.AccountAddresses.Where(a => a.AddressId == addressId && a.EndDate != null).OrderByDescending(a => a.EndDate).Select(a => a.Account).FirstOrDefault();
            if (fromAccount != null)
            {
                var toAccount = AccountHelper.GetAccountFromAccountId(toAccountId, dc);     //get the account to move to
                if (toAccount != null)
                {
                    var isWebEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false) && (fromAccount.WebEnabled || toAccount.WebEnabled);     //is the web app in use

                    DateTime? fromDate = null;
                    if (!String.IsNullOrEmpty(_fromDate))
                    {
                        fromDate = Convert.ToDateTime(_fromDate);
                    }

                    //get all collections linked to this account and address not yet completed
                    var collections = dc.Collections.Where(a => a.Deleted == false && a.CompletedCollectionId == null && a.AddressId == addressId && a.AccountId == fromAccount.Id && (fromDate != null ? (a.Round != null ? a.Round.Date : a.RequestedDate) >= fromDate : true));
                    // The date tested against fromDate is the round's date when the collection is
                    // on a round, else its RequestedDate; a collection requested before fromDate
                    // but put on a later round still moves.
                    foreach (var c in collections)
                    {
                        //change the account
                        c.Account = AccountHelper.GetAccountFromAccountId(toAccountId, dc);
                        // The account is set through the Account navigation, with the target
                        // loaded again for each collection rather than reusing toAccount.
                        c.LastModified = DateTime.Now;
                        c.LastModifiedBy = user;
                        dc.SubmitChanges();

                        LogHelper.Log(LogAction.Edit, "Link address coll acc changed from " + fromAccount.Id.ToString() + " to " + toAccountId.ToString(), toAccountId, addressId, c.Id.ToString(), LogType.Collection, dc);

                        if (isWebEnabled)
                        {
                            // Only the collection id is passed to the portal push.
                            External.WebPortal.WebPortalHelper.SendCollection(c.Id, user, dc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other moves, no source account is looked up: every non-deleted price for the
        /// address that has an account moves to toAccountId, whatever account it was on. fromDate
        /// is already a date here and is compared with DateFrom. The target account is not checked,
        /// and nothing is sent to the portal.
        /// </summary>
        public static void MovePrices(int addressId, int toAccountId, DateTime? fromDate, string user, ZalroniaDataContext dc)
        {
            var fromId = "";
            foreach (var p in dc.Prices.Where(x => x.AddressId == addressId && x.AccountId != null && x.Deleted == false && (fromDate != null ? x.DateFrom >= fromDate : true)))
            {
                // Captured before the account is overwritten, so the log names the previous
                // account.
                fromId = p.AccountId.ToString();
                p.AccountId = toAccountId;
                p.LastModified = DateTime.Now;
                p.LastModifiedUser = user;
                dc.SubmitChanges();

                LogHelper.Log(LogAction.Edit, "Link address price acc changed from " + fromId + " to " + toAccountId.ToString(), toAccountId, addressId, p.Id.ToString(), LogType.Price, dc);
            }
        }

        /// <summary>
        /// Moves every non-deleted quote delivered to the address, whatever account it was on, to
        /// the target account, with fromDate compared against StartDate. Nothing happens when the
        /// target account is not found. The quote's account number, name and address text are
        /// replaced with the target's.
        /// </summary>
        public static void MoveQuotes(int addressId, int toAccountId, DateTime? fromDate, string user, ZalroniaDataContext dc)
        {
            var fromId = "";
            var toAccount = dc.Accounts.Where(x => x.Id == toAccountId).FirstOrDefault();
            if(toAccount != null)
            {
                foreach (var p in dc.Quotes.Where(x => x.DeliveryAddressId == addressId && x.Deleted == false && (fromDate != null ? x.StartDate >= fromDate : true)))
                {
                    // Taken before the overwrite, so the log names the previous account.
                    fromId = p.AccountId.ToString();

                    p.AccountId = toAccountId;
                    p.AccountNo = toAccount.AccountNo;
                    p.AccountName = toAccount.Name;
                    // When the target account has no primary address, each address field is set to
                    // empty, clearing the previous account's details.
                    p.AccountAddressName = toAccount.AddressId != null ? toAccount.Address.Name : "";
                    p.AccountAddressLine1 = toAccount.AddressId != null ? toAccount.Address.Line1 : "";
                    p.AccountAddressLine2 = toAccount.AddressId != null ? toAccount.Address.Line2 : "";
                    p.AccountAddressLine3 = toAccount.AddressId != null ? toAccount.Address.Line3 : "";
                    p.AccountAddressTown = toAccount.AddressId != null ? toAccount.Address.Town : "";
                    p.AccountAddressPostcode = toAccount.AddressId != null ? toAccount.Address.Postcode : "";
                    p.LastModified = DateTime.Now;
                    p.LastModifiedBy = user;
                    dc.SubmitChanges();

                    LogHelper.Log(LogAction.Edit, "Link address price acc changed from " + fromId + " to " + toAccountId.ToString(), toAccountId, addressId, p.Id.ToString(), LogType.Price, dc);
                }
            }
        }

        /// <summary>
        /// Result of GetAllJobsForExport: the flat job rows plus a total per job type.
        /// </summary>
        public class AccountAddressJobsOut
        {
            public decimal? SkipsTotal { get; set; }
            public decimal? MaterialTotal { get; set; }
            public decimal? CompletedTotal { get; set; }
            /// <summary>
            /// Computed on every read, with a missing part counting as 0; for example SkipsTotal
            /// 100 with the other two null gives 100.
            /// </summary>
            public decimal? Total { get { return (SkipsTotal ?? 0) + (MaterialTotal ?? 0) + (CompletedTotal ?? 0); } }
            public List<AccountAddressJobs> Jobs { get; set; }
        }

        /// <summary>
        /// One flat export row for a skip or material job. The rows built here leave fields such as
        /// ItemType, the weighbridge ticket, InvoiceNo and the tonnage figures at their defaults.
        /// </summary>
        public class AccountAddressJobs
        {
            public string Type { get; set; }
            public long Id { get; set; }
            public string ItemType { get; set; }       //for completed waste items 
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AddressNo { get; set; }
            public string AddressName { get; set; }
            public string AddressLine1 { get; set; }
            public string AreaCode { get; set; }
            public string ZoneCode { get; set; }
            public string TicketNo { get; set; }
            public string OriginalTicketNo { get; set; }
            public long? WeighbridgeTicketId { get; set; }
            public string WeighbridgeTicketNo { get; set; }
            public DateTime? JobDate { get; set; }
            public string OrderNo { get; set; }
            public string CustOrdNo { get; set; }
            public string ProductCode { get; set; }
            public string ProductDescription { get; set; }
            public string WasteTypeCode { get; set; }
            public string WasteTypeDescription { get; set; }
            public string UnitOfSale { get; set; }
            public string InvoiceNo { get; set; }
            public string Supplier { get; set; }
            public string SupplierInvoiceNo { get; set; }
            //enhanced calcs fields
            public int? DispCollPointId { get; set; }
            public string DispCollPoint { get; set; }           //nett disposal company name or collection customer name
            public decimal? NetWeight { get; set; }
            public decimal? Quantity { get; set; }
            public decimal? CHUnitPrice { get; set; }
            public decimal? TonnageSell { get; set; }          //amount recieved from account
            public decimal? TonnageBuy { get; set; }            //amount recieved from disp or collection
            public decimal? TonnageBuyQty { get; set; }
            public decimal? CHBuyPrice { get; set; }
            public decimal? Total { get; set; }
            /// <summary>
            /// Not nullable, so the fill code turns a missing payment total into 0.
            /// </summary>
            public decimal TotalIncVAT { get; set; }
            public decimal? TotalCost { get; set; }
            public string Status { get; set; }
            public string VehicleReg { get; set; }
            public bool? OnHold { get; set; }
            public string InQuery { get; set; }
            public string InqueryNotes { get; set; }
            public bool HasImages { get; set; }
            public decimal? TonnageMin { get; set; }
        }

        /// <summary>
        /// Adds up the buy cost as tonnage price times quantity, plus job price times quantity,
        /// plus each extra price times its quantity, with nulls counted as 0. For example tonnage
        /// 10 x 2, job 50 x 1 and one extra 5 x 3 give 20 + 50 + 15 = 85. extraQtys must have at
        /// least as many entries as extraBuys. The result is never null.
        /// </summary>
        private static decimal? CalcSkipCHBuyPrice(decimal? tonnageBuy, decimal? tonnageQty, decimal? sjBuy, decimal? sjQty, List<decimal?> extraBuys, List<decimal?> extraQtys)
        {
            var total = (tonnageBuy ?? 0) * (tonnageQty ?? 0) + (sjBuy ?? 0) * (sjQty ?? 0);
            //add extra materials to the total
            for (int i = 0; i < extraBuys.Count(); i++)
            {
                total = total + (extraBuys[i] ?? 0) * (extraQtys[i] ?? 0);
            }
            return total;
        }

        /// <summary>
        /// Overload with every filter off: both job types, any dates and status, cancelled jobs
        /// included, no enhanced figures.
        /// </summary>
        public static AccountAddressJobsOut GetAllJobsForExport(int? accountId, int? addressId, ZalroniaDataContext dc)
        {
            return GetAllJobsForExport(accountId, addressId, null, null, "", "", null, false, "", dc);
        }

        public static AccountAddressJobsOut GetAllJobsForExport(int? accountId, int? addressId, DateTime? fromDate, DateTime? toDate, string ticketType, string completion, int? statusId, bool excInternalAccs, string customerOrderNo, ZalroniaDataContext dc)
        {
            // Includes cancelled jobs.
            return GetAllJobsForExport(accountId, addressId, fromDate, toDate, ticketType, completion, statusId, excInternalAccs, customerOrderNo, true, dc);
        }

        public static AccountAddressJobsOut GetAllJobsForExport(int? accountId, int? addressId, DateTime? fromDate, DateTime? toDate, string ticketType, string completion, int? statusId, bool excInternalAccs, string customerOrderNo, bool includeCancelled, ZalroniaDataContext dc)
        {
            // Leaves the enhanced price and cost figures off.
            return GetAllJobsForExport(accountId, addressId, fromDate, toDate, ticketType, completion, statusId, excInternalAccs, customerOrderNo, includeCancelled, false, dc);
        }

        /// <summary>
        /// The skip and material jobs of the account and address (either may be null) for export,
        /// narrowed by the job date range, the ticket type ("skip" or "material"; anything else
        /// gives both), the completion ("complete" or "incomplete"), the job status, the customer
        /// order number, internal accounts (left out with excInternalAccs) and cancelled jobs
        /// (kept with includeCancelled). With enhancedCalcs the skip jobs also carry the customer's
        /// unit price, the buy price and the cost. The totals are the sums of the jobs' nett values.
        /// </summary>
        public static AccountAddressJobsOut GetAllJobsForExport(int? accountId, int? addressId, DateTime? fromDate, DateTime? toDate, string ticketType, string completion, int? statusId, bool excInternalAccs, string customerOrderNo, bool includeCancelled, bool enhancedCalcs, ZalroniaDataContext dc)
        {
            // The job list is created up front, so an export that matches nothing still has an
            // empty list; a job type that is skipped leaves its total null.
            var output = new AccountAddressJobsOut { Jobs = new List<AccountAddressJobs>() };
            // Lower-cased so "Skip" or "MATERIAL" match; null becomes empty, which selects both
            // job types.
            ticketType = (ticketType ?? "").ToLower();
            completion = (completion ?? "").ToLower();
            // toDate becomes the midnight after its day and is used as an exclusive bound, so a
            // job at any time on toDate is included; fromDate is likewise cut back to midnight of
            // its own day.
            DateTime? toDay = toDate.HasValue ? toDate.Value.Date.AddDays(1) : (DateTime?)null;

            // Any ticket type other than "material" includes the skip jobs.
            if (ticketType != "material")
            {
                // Each optional filter is written as condition ? test : true inside the query, so
                // an unset parameter adds no restriction, and a completion other than "complete"
                // or "incomplete" adds no completion test. Leaving out internal accounts still
                // keeps jobs whose order has no account. A customer order number matches either
                // the job's own number or its order's. ToList loads the jobs before the loop.
                var skipJobs = dc.SkipJobs.Where(a => a.Deleted == false && a.SkipOrder != null
                    && (accountId.HasValue ? a.SkipOrder.AccountId == accountId : true)
                    && (addressId.HasValue ? a.SkipOrder.AddressId == addressId : true)
                    && (fromDate.HasValue ? a.Date >= fromDate.Value.Date : true)
                    && (toDay.HasValue ? a.Date < toDay : true)
                    && (statusId.HasValue ? a.Status == statusId.Value : true)
                    && (includeCancelled ? true : a.Status != (int)JobStatusType.Cancelled)
                    && (excInternalAccs ? a.SkipOrder.Account == null || a.SkipOrder.Account.Internal == false : true)
                    && (!string.IsNullOrEmpty(customerOrderNo) ? a.CustOrderNo == customerOrderNo || a.SkipOrder.CustOrderNo == customerOrderNo : true)
                    && (completion == "complete" ? a.Status == (int)JobStatusType.Complete : true)
                    && (completion == "incomplete" ? a.Status != (int)JobStatusType.Complete : true)).ToList();

                foreach (SkipJob job in skipJobs)
                {
                    // Never null here, because the query only keeps jobs that have an order.
                    SkipOrder order = job.SkipOrder;
                    // Each skip job counts as quantity 1, and Total is its PaymentNett. The job's
                    // own customer order number wins, and the order's is used when the job's is
                    // empty. The waste type columns come from the job's Product1, and missing
                    // related records give empty strings.
                    var item = new AccountAddressJobs
                    {
                        Type = OperationJobType.Skip.ToString(),
                        Id = job.Id,
                        AccountNo = order.Account != null ? order.Account.AccountNo : "",
                        AccountName = order.Account != null ? order.Account.Name : "",
                        AddressNo = order.DeliveryAddressNo,
                        AddressName = order.DeliveryAddressName,
                        AddressLine1 = order.DeliveryAddressLine1,
                        AreaCode = order.AreaCode != null ? order.AreaCode.Code : "",
                        ZoneCode = order.Zone != null ? order.Zone.Code : "",
                        TicketNo = job.TicketNo,
                        OriginalTicketNo = job.OriginalTicketNo,
                        JobDate = job.Date,
                        OrderNo = order.OrderNo,
                        CustOrdNo = !string.IsNullOrEmpty(job.CustOrderNo) ? job.CustOrderNo : order.CustOrderNo,
                        ProductCode = job.Product != null ? job.Product.Code : "",
                        ProductDescription = job.Product != null ? job.Product.Description : "",
                        WasteTypeCode = job.Product1 != null ? job.Product1.Code : "",
                        WasteTypeDescription = job.Product1 != null ? job.Product1.Description : "",
                        Supplier = job.Supplier != null ? job.Supplier.Code : "",
                        SupplierInvoiceNo = job.SupplierFromInvoiceNo,
                        NetWeight = job.TippWeight,
                        Quantity = 1,
                        Total = job.PaymentNett,
                        TotalIncVAT = job.PaymentTotal ?? 0,
                        Status = JobHelper.GetStatusTypeText(job.Status),
                        VehicleReg = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : ""
                    };
                    // The unit price is the order's price for the job's type. The buy price goes
                    // through CalcSkipCHBuyPrice with no tonnage and no extras, so it equals the
                    // job's buy price: a buy price of 120 gives 0 x 0 + 120 x 1 = 120, which is
                    // also the total cost.
                    if (enhancedCalcs)
                    {
                        item.CHUnitPrice = GetSkipJobPricePrice(job);
                        item.CHBuyPrice = CalcSkipCHBuyPrice(null, null, GetCHBuyPrice(job), 1, new List<decimal?>(), new List<decimal?>());
                        item.TotalCost = item.CHBuyPrice;
                    }
                    output.Jobs.Add(item);
                }
                // Sums the nett Total of the skip rows, with a missing total counted as 0.
                output.SkipsTotal = output.Jobs.Where(a => a.Type == OperationJobType.Skip.ToString()).Sum(a => a.Total ?? 0);
            }

            if (ticketType != "skip")
            {
                // The same filters as for skip jobs, applied through the material order.
                var materialJobs = dc.MaterialJobs.Where(a => a.Deleted == false && a.MaterialOrder != null
                    && (accountId.HasValue ? a.MaterialOrder.AccountId == accountId : true)
                    && (addressId.HasValue ? a.MaterialOrder.AddressId == addressId : true)
                    && (fromDate.HasValue ? a.Date >= fromDate.Value.Date : true)
                    && (toDay.HasValue ? a.Date < toDay : true)
                    && (statusId.HasValue ? a.Status == statusId.Value : true)
                    && (includeCancelled ? true : a.Status != (int)JobStatusType.Cancelled)
                    && (excInternalAccs ? a.MaterialOrder.Account == null || a.MaterialOrder.Account.Internal == false : true)
                    && (!string.IsNullOrEmpty(customerOrderNo) ? a.CustOrderNo == customerOrderNo || a.MaterialOrder.CustOrderNo == customerOrderNo : true)
                    && (completion == "complete" ? a.Status == (int)JobStatusType.Complete : true)
                    && (completion == "incomplete" ? a.Status != (int)JobStatusType.Complete : true)).ToList();

                foreach (MaterialJob job in materialJobs)
                {
                    MaterialOrder order = job.MaterialOrder;
                    // The first non-deleted item with a product supplies the product and
                    // unit-of-sale columns, and later items do not appear in the row. With no such
                    // item, these columns are empty. The nullable order number becomes text, or
                    // empty when missing, and the quantity comes from the job.
                    var firstItem = job.MaterialJobItems.FirstOrDefault(a => a.Deleted == false && a.Product != null);
                    output.Jobs.Add(new AccountAddressJobs
                    {
                        Type = OperationJobType.Material.ToString(),
                        Id = job.Id,
                        AccountNo = order.Account != null ? order.Account.AccountNo : "",
                        AccountName = order.Account != null ? order.Account.Name : "",
                        AddressNo = order.DeliveryAddressNo,
                        AddressName = order.DeliveryAddressName,
                        AddressLine1 = order.DeliveryAddressLine1,
                        AreaCode = order.AreaCode != null ? order.AreaCode.Code : "",
                        ZoneCode = order.Zone != null ? order.Zone.Code : "",
                        TicketNo = job.TicketNo,
                        JobDate = job.Date,
                        OrderNo = order.OrderNo.HasValue ? order.OrderNo.Value.ToString() : "",
                        CustOrdNo = !string.IsNullOrEmpty(job.CustOrderNo) ? job.CustOrderNo : order.CustOrderNo,
                        ProductCode = firstItem != null ? firstItem.Product.Code : "",
                        ProductDescription = firstItem != null ? firstItem.Product.Description : "",
                        UnitOfSale = firstItem != null && firstItem.UnitOfSale != null ? firstItem.UnitOfSale.Code : "",
                        Quantity = job.Qty,
                        Total = job.PaymentNett,
                        TotalIncVAT = job.PaymentTotal ?? 0,
                        Status = JobHelper.GetStatusTypeText(job.Status),
                        VehicleReg = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : ""
                    });
                }
                // Filtered by type, because the skip rows may already be in the same list.
                output.MaterialTotal = output.Jobs.Where(a => a.Type == OperationJobType.Material.ToString()).Sum(a => a.Total ?? 0);
            }

            return output;
        }

        /// <summary>
        /// Picks the order's price that matches the job's type, with a missing price giving 0.
        /// WaitNLoad and TippNReturn share the wait-and-load price, and any other type gives 0.
        /// </summary>
        private static decimal? GetSkipJobPricePrice(SkipJob job)
        {
            switch ((JobType)job.Type)
            {
                case JobType.Collection:
                    return job.SkipOrder.CollectionPrice ?? 0;
                case JobType.Delivery:
                    return job.SkipOrder.DeliveryPrice ?? 0;
                case JobType.Exchange:
                    return job.SkipOrder.ExchangePrice ?? 0;
                case JobType.Reposition:
                    return job.SkipOrder.RepositionPrice ?? 0;
                case JobType.WaitNLoad:
                case JobType.TippNReturn:
                    return job.SkipOrder.WaitandLoadPrice ?? 0;
            }

            return 0;
        }

        /// <summary>
        /// Same mapping as GetSkipJobPricePrice, but reads the buy prices stored on the job itself.
        /// </summary>
        private static decimal? GetCHBuyPrice(SkipJob job)
        {
            switch ((JobType)job.Type)
            {
                case JobType.Collection:
                    return job.CHCollectionPrice ?? 0;
                case JobType.Delivery:
                    return job.CHDeliveryPrice ?? 0;
                case JobType.Exchange:
                    return job.CHExchangePrice ?? 0;
                case JobType.Reposition:
                    return job.CHRepositionPrice ?? 0;
                case JobType.WaitNLoad:
                case JobType.TippNReturn:
                    return job.CHWaitandLoadPrice ?? 0;
            }

            return 0;
        }

        /// <summary>
        /// Active flag of the account on the first current link; false when the address has no
        /// current link.
        /// </summary>
        public static bool IsAccountForAddressIdActive(int addressId, ZalroniaDataContext dc)
        {
            var findAcc = dc.AccountAddresses.Where(a => a.AddressId == addressId && a.AccountId != null && a.EndDate == null).FirstOrDefault();
            if (findAcc != null)
                return findAcc.Account.Active;

            return false;
        }

        /// <summary>
        /// True when the address has at least one current link to an account.
        /// </summary>
        public static bool IsAddressLinkedToAccount(int addressId, ZalroniaDataContext dc)
        {
            return dc.AccountAddresses.Where(a => a.AddressId == addressId && a.AccountId != null && a.EndDate == null).Any();
        }

        /// <summary>
        /// Ends the current link by stamping its EndDate; the row is kept, and the Move methods
        /// later read it to find the previous account. Every non-deleted account that has this
        /// address as its primary address loses it, not only accountId, and each one is logged. The
        /// portal push and the final log run even when no current link was found.
        /// </summary>
        public static void UnlinkAddress(int accountId, int addressId, string user, ZalroniaDataContext dc)
        {
            var accAdd = dc.AccountAddresses.Where(a => a.AddressId == addressId && a.AccountId == accountId && a.EndDate == null).FirstOrDefault();
            if (accAdd != null)
            {
                accAdd.EndDate = DateTime.Now;
                accAdd.LastModified = DateTime.Now;
                accAdd.LastModifiedBy = user;
                dc.SubmitChanges();

                //remove the primary address from accounts if you find any
                var accs = dc.Accounts.Where(a => a.Deleted == false && a.AddressId == addressId);
                // Each account is saved on its own and then logged twice, once under the address
                // and once under the account.
                foreach(var acc in accs)
                {
                    acc.AddressId = null;
                    acc.LastModified = DateTime.Now;
                    acc.LastModifiedUser = user;
                    dc.SubmitChanges();

                    //log
                    var logDesc = string.Format("Primary Address No {0} removed from Account No {1} by {2}", AddressHelper.GetAddressNoFromAddressId(addressId, dc), AccountHelper.GetAccountCodeFromAccountId(accountId, dc), user);
                    LogHelper.Log(LogAction.Delete, logDesc, accountId, addressId, addressId.ToString(), LogType.AccountAddress, dc);
                    LogHelper.Log(LogAction.Delete, logDesc, accountId, addressId, accountId.ToString(), LogType.Account, dc);
                }
            }

            //send web address
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
            {
                // Sent when the webportalenabled setting is on, whether or not a link was ended.
                External.WebPortal.WebPortalHelper.SendAddress(addressId, user, dc);
            }

            //log
            var desc = string.Format("Address No {0} removed from Account No {1} by {2}", AddressHelper.GetAddressNoFromAddressId(addressId, dc), AccountHelper.GetAccountCodeFromAccountId(accountId, dc), user);
            // Written every time, including when no current link existed.
            LogHelper.Log(LogAction.Delete, desc, accountId, addressId, addressId.ToString(), LogType.AccountAddress, dc);
        }


        /// <summary>
        /// Sets Live on each non-deleted address currently linked to the account to the account's
        /// Active flag, saving and logging one address at a time. Addresses on ended links are left
        /// alone, and nothing happens when the account is not found.
        /// </summary>
        public static void PropogateAccountStatusToAddress(int accountId, string user, ZalroniaDataContext dc)
        {
            var acc = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (acc != null)
            {
                var adds = dc.AccountAddresses.Where(a => a.AddressId != null && a.EndDate == null && a.AccountId == accountId && a.Address.Deleted == false).Select(a => a.Address);
                foreach (var a in adds)
                {
                    a.Live = acc.Active;
                    a.LastModified = DateTime.Now;
                    a.LastModifiedUser = user;
                    dc.SubmitChanges();

                    LogHelper.Log(LogAction.Edit, "Propogate down function called, Live: " + a.Live.ToString(), accountId, a.Id, a.Id.ToString(), LogType.AccountAddress, dc);
                }
            }
        }

    }
}
