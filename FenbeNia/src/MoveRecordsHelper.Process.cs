/*
 * Moves chosen records from a source address to a target address or, when an account number is
 * given, keeps the address, relinks it to that account and moves the records to the account.
 * ProcessMoveRecords resolves the target address and account and logs the run. It can refill every
 * list in the RecordsOut by reflection, then hands each list's selected Ids to a per-type Move
 * method. MoveQuotes loads each quote by Id and rewrites its address and account fields only where
 * they differ, logging each change. It then also moves the skip and material orders converted from
 * that quote, filtered by the same search parameters.
 */
using Zalronia.Core;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia
{
    public partial class MoveRecordsHelper
    {
        public static void ProcessMoveRecords(string fromAddressNo, string toAddressNo, string toAccountNo, string user, RecordsOut data, SearchParams param, bool allRecords, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // A non-blank account number switches to transfer mode: the target address is forced
            // to the source address, so only account links change.
            bool transfer = !string.IsNullOrWhiteSpace(toAccountNo);
            if (transfer)
                toAddressNo = fromAddressNo;
            Address toAddress = AddressHelper.GetAddressFromAddressNo(toAddressNo, dc);
            // When the target address is not found, nothing is logged, relinked or moved.
            if (toAddress != null)
            {
                bool webPortalEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false);
                // This is the account currently linked to the target address; in transfer mode it
                // is replaced below.
                Account toAccount = AccountAddressHelper.GetAccountForAddress(toAddress.Id, dc);

                Address fromAddress = AddressHelper.GetAddressFromAddressNo(fromAddressNo, dc);
                // A missing source address skips the log entry and leaves param.AddressId
                // unchanged, but the moves below still run on whatever data holds.
                if (fromAddress != null)
                {
                    LogHelper.Log(LogAction.Edit, $"Move Records run for Address {fromAddressNo} to {toAddressNo}", null, fromAddress.Id, "", LogType.Maintenance, dc);
                    param.AddressId = fromAddress.Id;
                }

                // With allRecords, every list in data is replaced by a fresh query for the source
                // address, so selection comes from what Get returns, not from the caller.
                if (allRecords)
                    GetAllData(param, data, dc);

                if (transfer)
                {
                    // The old account link is removed before the new one is added.
                    if (toAccount != null)
                        AccountAddressHelper.UnlinkAddress(toAccount.Id, toAddress.Id, user, dc);

                    // If toAccountNo matches no account, toAccount becomes null after the old link
                    // is already gone; MoveQuotes then skips its account update.
                    toAccount = AccountHelper.GetAccountFromAccountNo(toAccountNo, dc);
                    if (toAccount != null)
                        AccountAddressHelper.AddAddressToAccount(toAddress.Id, toAccount.Id, false, user, dc);
                }

                // Only rows flagged Selected are passed on; an empty selection makes that move do
                // nothing.
                MoveQuotes(toAddress, toAccount, data.Quotes.Where(x => x.Selected).Select(x => x.Id).ToList(), user, param, webPortalEnabled, dc);
                MoveSkipOrders(toAddress, toAccount, data.SkipOrders.Where(x => x.Selected).Select(x => x.Id).ToList(), webPortalEnabled, user, dc);
                MoveMaterialOrders(toAddress, toAccount, data.MaterialOrders.Where(x => x.Selected).Select(x => x.Id).ToList(), webPortalEnabled, user, dc);
                // Trade contracts and invoices also receive param.FromDate.
                MoveTradeContracts(toAddress, toAccount, data.TradeContracts.Where(x => x.Selected).Select(x => x.Id).ToList(), param.FromDate, webPortalEnabled, user, dc);
                // Transactions, invoices and batches also get the store data context.
                MoveTransactions(toAddress, toAccount, data.Transactions.Where(x => x.Selected).Select(x => x.Id).ToList(), webPortalEnabled, user, dc, dcStore);
                MoveInvoices(toAddress, toAccount, data.Invoices.Where(x => x.Selected).Select(x => x.Id).ToList(), param.FromDate, webPortalEnabled, user, dc, dcStore);
                MovePrices(toAddress, toAccount, data.Prices.Where(x => x.Selected).Select(x => x.Id).ToList(), webPortalEnabled, user, dc);
                MoveWeighbridgeTemplates(toAddress, toAccount, data.WeighbridgeTemplates.Where(x => x.Selected).Select(x => x.Id).ToList(), user, dc);
                MoveWeighbridgeJobs(toAddress, toAccount, data.WeighbridgeJobs.Where(x => x.Selected).Select(x => x.Id).ToList(), user, dc);

                MoveContacts(toAddress, toAccount, data.Contacts.Where(x => x.Selected).Select(x => x.Id).ToList(), webPortalEnabled, user, dc);
                MoveBatches(toAddress, toAccount, data.Batches.Where(x => x.Selected).Select(x => x.Id).ToList(), webPortalEnabled, user, dc, dcStore);
                MoveVehicleOwners(toAddress, toAccount, data.VehicleOwners.Where(x => x.Selected).Select(x => x.Id).ToList(), user, dc);
                MoveWebPortalUserAccounts(toAddress, toAccount, data.WebPortalUserAccounts.Where(x => x.Selected).Select(x => x.Id).ToList(), webPortalEnabled, user, dc);
                MoveRMCOrders(toAddress, toAccount, data.RMCOrders.Where(x => x.Selected).Select(x => x.Id).ToList(), user, dc);
                MoveCollections(toAddress, toAccount, data.Collections.Where(x => x.Selected).Select(x => x.Id).ToList(), webPortalEnabled, user, dc);

                // These moves take only the target address, with no account.
                MoveProductComponents(toAddress, data.ProductComponents.Where(x => x.Selected).Select(x => x.Id).ToList(), user, dc);
                MoveCases(toAddress, toAccount, data.Cases.Where(x => x.Selected).Select(x => x.Id).ToList(), user, dc);
                MoveEvents(toAddress, toAccount, data.Events.Where(x => x.Selected).Select(x => x.Id).ToList(), user, dc);
                MoveAddressRiskAssessments(toAddress, data.AddressRiskAssessments.Where(x => x.Selected).Select(x => x.Id).ToList(), user, dc);
                MoveAddressProjectPhases(toAddress, data.AddressProjectPhases.Where(x => x.Selected).Select(x => x.Id).ToList(), webPortalEnabled, user, dc);

                MoveMailQues(toAddress, toAccount, data.MailQues.Where(x => x.Selected).Select(x => x.Id).ToList(), user, dc);
                MoveAddressOutletProductCompanies(toAddress, data.AddressOutletProductCompanies.Where(x => x.Selected).Select(x => x.Id).ToList(), user, dc);
                MoveAddressOutletZones(toAddress, data.AddressOutletZones.Where(x => x.Selected).Select(x => x.Id).ToList(), user, dc);
                MoveTransactionReportParams(toAddress, toAccount, data.TransactionReportParams.Where(x => x.Selected).Select(x => x.Id).ToList(), user, dc);
                MoveTaxExemptionCertificates(toAddress, data.TaxExemptionCertificates.Where(x => x.Selected).Select(x => x.Id).ToList(), user, dc);
            }
        }

        /// <summary>
        /// Assigns every public property of RecordsOut from Get, keyed by the property name;
        /// SetValue throws if Get returns a value of the wrong type for that property.
        /// </summary>
        public static void GetAllData(SearchParams param, RecordsOut data, ZalroniaDataContext dc)
        {
            var props = typeof(RecordsOut).GetProperties();

            foreach (var prop in props)
                prop.SetValue(data, Get(param, prop.Name, dc, true));
        }

        public static void MoveQuotes(Address toAddress, Account toAccount, List<long> quotes, string user, SearchParams param, bool webPortalEnabled, ZalroniaDataContext dc)
        {
            foreach (var id in quotes)
            {
                // Ids with no matching quote are skipped.
                var quote = dc.Quotes.FirstOrDefault(q => q.Id == id);

                if (quote != null)
                {
                    //update address  
                    if (toAddress != null && quote.DeliveryAddressId != toAddress.Id)
                    {
                        // Logged before the change so the old address number is still readable; it
                        // is empty when the quote has no address.
                        LogHelper.Log(LogAction.Edit, $"Move Records: Quote {quote.QuoteNumber} moved from address {(quote.Address != null ? quote.Address.AddressNo : "")} to {toAddress.AddressNo}", null, toAddress.Id, quote.Id.ToString(), LogType.Quote, dc);
                        // The delivery address lines are copied from the target address.
                        quote.Address = toAddress;
                        quote.DeliveryAddressName = toAddress.Name;
                        quote.DeliveryAddressLine1 = toAddress.Line1;
                        quote.DeliveryAddressLine2 = toAddress.Line2;
                        quote.DeliveryAddressLine3 = toAddress.Line3;
                        quote.DeliveryAddressTown = toAddress.Town;
                        quote.DeliveryAddressPostcode = toAddress.Postcode;
                        quote.AddressType = toAddress.AddressType;
                        // EditStamp can run twice for one quote when both address and account
                        // change.
                        EditStamp(quote, user);
                    }

                    //update account
                    if (toAccount != null && quote.AccountId != toAccount.Id)
                    {
                        // Account moves are logged against the account Id with no address Id.
                        LogHelper.Log(LogAction.Edit, $"Move Records: Quote {quote.QuoteNumber} moved from account {(quote.Account != null ? quote.Account.AccountNo : "")} to {toAccount.AccountNo}", toAccount.Id, null, quote.Id.ToString(), LogType.Quote, dc);
                        quote.Account = toAccount;
                        quote.AccountNo = toAccount.AccountNo;
                        quote.AccountAddressName = toAccount.Name;
                        // Account address lines become empty strings when the target account has
                        // no address.
                        quote.AccountAddressLine1 = toAccount.Address != null ? toAccount.Address.Line1 : "";
                        quote.AccountAddressLine2 = toAccount.Address != null ? toAccount.Address.Line2 : "";
                        quote.AccountAddressLine3 = toAccount.Address != null ? toAccount.Address.Line3 : "";
                        quote.AccountAddressTown = toAccount.Address != null ? toAccount.Address.Town : "";
                        quote.AccountAddressPostcode = toAccount.Address != null ? toAccount.Address.Postcode : "";
                        EditStamp(quote, user);
                    }

                    // Changes are submitted per quote, before its converted orders are moved.
                    dc.SubmitChanges();

                    //converted skip orders
                    if (param.IncludeConvertedQuoteOrders)
                    {
                        // Deleted orders are dropped unless IncludeDeleted is set. Closed orders
                        // are dropped when ExcludeClosedSkipOrders is set. With a FromDate, orders
                        // with a null Date are dropped too: FromDate set and Date null gives
                        // false.
                        List<long> skipOrders = quote.SkipOrders.Where(x => (param.IncludeDeleted || !x.Deleted) && 
                            (!param.ExcludeClosedSkipOrders || x.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed) &&
                            (param.FromDate == null || (x.Date != null && x.Date >= param.FromDate))).Select(x => x.Id).ToList(); 
                        
                        // Converted orders go to the same target address and account as their
                        // quote.
                        MoveSkipOrders(toAddress, toAccount, skipOrders, webPortalEnabled, user, dc);

                        //converted material orders
                        List<long> materialOrders = quote.MaterialOrders.Where(x => (param.IncludeDeleted || !x.Deleted) &&
                            (!param.ExcludeCompletedMaterialOrders || x.Status != (int)Zalronia.Core.Modules.Material.OrderStatusType.Complete) &&
                            (param.FromDate == null || (x.Date != null && x.Date >= param.FromDate))).Select(x => x.Id).ToList();
                        // The same filter applies here, with Complete as the excluded status.
                        MoveMaterialOrders(toAddress, toAccount, materialOrders, webPortalEnabled, user, dc);
                    }
                }
            }
        }
    }
}
