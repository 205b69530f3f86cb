/*
 * Reassigns existing skip orders, material orders, trade contracts and transactions, given by id,
 * to a target address and/or account. Each method loads one record at a time from the data context
 * and skips ids that match nothing. It changes the address and then the account, but only where
 * the current value differs, and logs every change through LogHelper and stamps it with EditStamp.
 * SubmitChanges is called after each stage, so work is committed in steps rather than as one
 * batch. Account moves cascade to child records such as permits, job payments, card transactions,
 * ledger activities and collections. A null toAddress or toAccount leaves that side untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.External.WebPortal;
using Zalronia.DataBase;
using Core = Zalronia.Core;

namespace FenbeNia
{
    public partial class MoveRecordsHelper
    {
        /// <summary>
        /// Handles each skip order in list order. Address and account changes on the order are
        /// committed first, then its permits, then its job payments when the order's own account
        /// changed. The web portal is notified last, once per order.
        /// </summary>
        public static void MoveSkipOrders(Address toAddress, Account toAccount, List<long> skipOrders, bool webPortalEnabled, string user, ZalroniaDataContext dc)
        {
            foreach (var id in skipOrders)
            {
                var skipOrder = dc.SkipOrders.FirstOrDefault(so => so.Id == id);
                // Ids with no matching skip order are skipped without error. A duplicate id is
                // processed again: the second pass finds nothing left to change, but it can still
                // send to the portal if the order's account is now web enabled.
                if (skipOrder == null) continue;
                // The flag is read from the account the order had before the move, and is false
                // when the order has no account. An order leaving a web-enabled account therefore
                // still triggers a portal send when webPortalEnabled is true.
                bool NotifyWebPortal = skipOrder.Account == null ? false : skipOrder.Account.WebEnabled;
                // Becomes true only when the order's own account is changed below. It gates the
                // job payment cascade, so payments on an order that already belongs to toAccount
                // are never checked.
                bool AccountUpdate = false;
                //Move Address
                if (toAddress != null && skipOrder.AddressId != toAddress.Id)
                {
                    // Address moves pass toAddress.Id as the fourth log argument with null for the
                    // account. Account moves use the reverse arrangement. The old address number
                    // is logged as empty when the order had none.
                    LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Skip order {0} moved from address {1} to {2}", skipOrder.OrderNo, skipOrder.Address != null ? skipOrder.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, skipOrder.Id.ToString(), Core.LogType.Skip_Load, dc);

                    skipOrder.Address = toAddress;
                    // The delivery fields are copied from toAddress rather than read through the
                    // relation, with Town stored in DeliveryAddressLine4. They change only
                    // together with the address link.
                    skipOrder.DeliveryAddressNo = toAddress.AddressNo;
                    skipOrder.DeliveryAddressName = toAddress.Name;
                    skipOrder.DeliveryAddressLine1 = toAddress.Line1;
                    skipOrder.DeliveryAddressLine2 = toAddress.Line2;
                    skipOrder.DeliveryAddressLine3 = toAddress.Line3;
                    skipOrder.DeliveryAddressLine4 = toAddress.Town;
                    skipOrder.DeliveryAddressPostcode = toAddress.Postcode;
                    skipOrder.FromAddressAccessTime = toAddress.FromAddressAccessTime;
                    skipOrder.ToAddressAccessTime = toAddress.ToAddressAccessTime;
                    EditStamp(skipOrder, user);
                }

                //Move Account
                if (toAccount != null && skipOrder.AccountId != toAccount.Id)
                {
                    AccountUpdate = true;

                    LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Skip order {0} moved from account {1} to {2}", skipOrder.OrderNo, skipOrder.Account != null ? skipOrder.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, skipOrder.Id.ToString(), Core.LogType.Skip_Load, dc);

                    skipOrder.Account = toAccount;
                    // When both the address and the account change, EditStamp runs twice on the
                    // same order.
                    EditStamp(skipOrder, user);

                }
                // Commits the order's own changes before its children are touched, so a failure in
                // the permit or job stages leaves the order already moved.
                dc.SubmitChanges();

                //Loop Permits
                foreach (var permit in skipOrder.Permits)
                {
                    //Move Address
                    if (toAddress != null && permit.AddressId != toAddress.Id)
                    {
                        // Permit changes are logged under the parent skip order's id, not the
                        // permit's.
                        LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Skip order {0} permit moved from address {1} to {2}", skipOrder.OrderNo, permit.Address != null ? permit.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, skipOrder.Id.ToString(), Core.LogType.Skip_Load, dc);

                        permit.Address = toAddress;
                        EditStamp(permit, user);
                    }

                    //Move Account
                    if (toAccount != null && permit.AccountId != toAccount.Id)
                    {
                        LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Skip order {0} permit moved from account {1} to {2}", skipOrder.OrderNo, permit.Account != null ? permit.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, skipOrder.Id.ToString(), Core.LogType.Skip_Load, dc);

                        permit.Account = toAccount;
                        EditStamp(permit, user);
                        // Only a permit moving to a web-enabled account sets the flag here. The
                        // skip order's own account move above does not set it.
                        if (toAccount.WebEnabled)
                        {
                            NotifyWebPortal = true;
                        }
                    }
                    // Commits once per permit, covering both the address and the account change.
                    dc.SubmitChanges();
                }

                //Loop Jobs
                if (AccountUpdate)
                {
                    // Only account data cascades to jobs. Job addresses are left as they are.
                    foreach (var job in skipOrder.SkipJobs)
                    {
                        //Move Account If Job Payment
                        var jobPayments = job.Payments.Where(p => p.AccountId != toAccount.Id);
                        // Only payments still on another account are selected, so a payment
                        // already on toAccount is not logged or stamped again.
                        foreach (var jobPayment in jobPayments)
                        {
                            LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Skip order {0} job payment moved from account {1} to {2}", skipOrder.OrderNo, jobPayment.Account != null ? jobPayment.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, jobPayment.Id.ToString(), Core.LogType.Payments, dc);

                            jobPayment.Account = toAccount;
                            EditStamp(jobPayment, user);

                            //Move Cards
                            foreach (var tran in jobPayment.CreditCardTransactions.Where(a => a.AccountId != toAccount.Id))
                            {
                                // Card transaction moves are logged under the job payment's id,
                                // while ledger moves below use the ledger activity's own id.
                                LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Skip order {0} job payment id {1} credit card transaction moved from account {2} to {3}", skipOrder.OrderNo, jobPayment.Id.ToString(), tran.Account != null ? tran.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, jobPayment.Id.ToString(), Core.LogType.Payments, dc);

                                tran.Account = toAccount;
                                EditStamp(tran, user);
                            }

                            //Move Ledgers
                            foreach (var ledg in jobPayment.LedgerActivities.Where(a => a.AccountId != toAccount.Id))
                            {
                                LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Skip order {0} job payment id {1} ledger activity moved from account {2} to {3}", skipOrder.OrderNo, jobPayment.Id.ToString(), ledg.Account != null ? ledg.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, ledg.Id.ToString(), Core.LogType.Accounts, dc);

                                ledg.Account = toAccount;
                                EditStamp(ledg, user);
                            }
                        }
                        // Commits every payment, card transaction and ledger change for one job
                        // together.
                        dc.SubmitChanges();
                    }
                }

                //Update Web Portal
                if (webPortalEnabled && NotifyWebPortal)
                {
                    // The send uses the acting user passed in, unlike the other methods, which
                    // pass the record's CreatedBy.
                    WebPortalHelper.SendSkipOrder(skipOrder.Id, user, dc);
                }
            }
        }

        /// <summary>
        /// Follows the same steps as MoveSkipOrders for material orders and their job payments.
        /// There are no permits here, and moving the order to a web-enabled account sets the portal
        /// flag directly.
        /// </summary>
        public static void MoveMaterialOrders(Address toAddress, Account toAccount, List<long> materialOrders, bool webPortalEnabled, string user, ZalroniaDataContext dc)
        {
            foreach (var id in materialOrders)
            {
                var mo = dc.MaterialOrders.FirstOrDefault(o => o.Id == id);
                if (mo == null) continue;
                // Starts from the original account's WebEnabled, so moving away from a web-enabled
                // account still notifies the portal.
                bool NotifyWebPortal = mo.Account == null ? false : mo.Account.WebEnabled;
                bool AccountUpdate = false;
                //Move Address
                if (toAddress != null && mo.AddressId != toAddress.Id)
                {
                    LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Material order {0} moved from address {1} to {2}", mo.OrderNo, mo.Address != null ? mo.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, mo.Id.ToString(), Core.LogType.Material_Order, dc);

                    mo.Address = toAddress;
                    mo.DeliveryAddressNo = toAddress.AddressNo;
                    mo.DeliveryAddressName = toAddress.Name;
                    mo.DeliveryAddressLine1 = toAddress.Line1;
                    mo.DeliveryAddressLine2 = toAddress.Line2;
                    mo.DeliveryAddressLine3 = toAddress.Line3;
                    mo.DeliveryAddressLine4 = toAddress.Town;
                    mo.DeliveryAddressPostcode = toAddress.Postcode;
                    // Unlike skip orders, material orders also take the address type from
                    // toAddress.
                    mo.AddressType = toAddress.AddressType;
                    mo.FromAddressAccessTime = toAddress.FromAddressAccessTime;
                    mo.ToAddressAccessTime = toAddress.ToAddressAccessTime;
                    EditStamp(mo, user);
                }

                //Move Account
                if (toAccount != null && mo.AccountId != toAccount.Id)
                {
                    AccountUpdate = true;

                    LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Material order {0} moved from account {1} to {2}", mo.OrderNo, mo.Account != null ? mo.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, mo.Id.ToString(), Core.LogType.Material_Order, dc);

                    mo.Account = toAccount;
                    EditStamp(mo, user);

                    // Example: a material order on a non-web account moved to a web-enabled
                    // toAccount starts with the flag false. It becomes true here, and the order is
                    // sent when webPortalEnabled is true.
                    if (toAccount.WebEnabled)
                    {
                        NotifyWebPortal = true;
                    }
                }
                dc.SubmitChanges();

                //Loop Jobs
                if (AccountUpdate)
                {
                    // Runs only when the order's own account changed, as recorded by
                    // AccountUpdate.
                    foreach (var job in mo.MaterialJobs)
                    {
                        //Move Account If Job Payment
                        var jobPayments = job.Payments.Where(p => p.AccountId != toAccount.Id);
                        foreach (var jobPayment in jobPayments)
                        {
                            LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Material order {0} job payment moved from account {1} to {2}", mo.OrderNo, jobPayment.Account != null ? jobPayment.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, jobPayment.Id.ToString(), Core.LogType.Payments, dc);

                            jobPayment.Account = toAccount;
                            EditStamp(jobPayment, user);

                            //Move Cards
                            foreach (var tran in jobPayment.CreditCardTransactions.Where(a => a.AccountId != toAccount.Id))
                            {
                                LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Material order {0} job payment id {1} credit card transaction moved from account {2} to {3}", mo.OrderNo, jobPayment.Id.ToString(), tran.Account != null ? tran.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, jobPayment.Id.ToString(), Core.LogType.Payments, dc);

                                tran.Account = toAccount;
                                EditStamp(tran, user);
                            }

                            //Move Ledgers
                            foreach (var ledg in jobPayment.LedgerActivities.Where(a => a.AccountId != toAccount.Id))
                            {
                                LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Material order {0} job payment id {1} ledger activity moved from account {2} to {3}", mo.OrderNo, jobPayment.Id.ToString(), ledg.Account != null ? ledg.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, ledg.Id.ToString(), Core.LogType.Accounts, dc);

                                ledg.Account = toAccount;
                                EditStamp(ledg, user);
                            }
                        }
                        // Commits once per job, after all its payments and their card and ledger
                        // rows are reassigned.
                        dc.SubmitChanges();
                    }
                }

                //Update Web Portal
                if (webPortalEnabled && NotifyWebPortal)
                {
                    // The order is sent with its creator rather than the acting user, and with the
                    // extra argument set to true.
                    WebPortalHelper.SendMaterialOrder(mo.Id, mo.CreatedBy, true, dc);
                }
            }
        }

        /// <summary>
        /// Moves trade contracts and, through their items, their open product contracts, the bins
        /// on them and the bins' pending collections. fromDate limits which collections move: null
        /// moves every pending collection, otherwise only those timestamped on or after it.
        /// </summary>
        public static void MoveTradeContracts(Address toAddress, Account toAccount, List<long> tradeContracts, DateTime? fromDate, bool webPortalEnabled, string user, ZalroniaDataContext dc)
        {
            foreach (var id in tradeContracts)
            {
                var tradeContract = dc.TradeContracts.FirstOrDefault(tc => tc.Id == id);
                if (tradeContract == null) continue;
                // Seeded from the account the contract had before the move, and false when it had
                // none.
                bool NotifyWebPortal = tradeContract.Account == null ? false : tradeContract.Account.WebEnabled;
                //Move Address
                if (toAddress != null && tradeContract.AddressId != toAddress.Id)
                {
                    LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Trade contract {0} moved from address {1} to {2}", tradeContract.ContractNo, tradeContract.Address != null ? tradeContract.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, tradeContract.Id.ToString(), Core.LogType.Trade_Contract, dc);

                    tradeContract.Address = toAddress;
                    EditStamp(tradeContract, user);
                }

                //Move Account
                if (toAccount != null && tradeContract.AccountId != toAccount.Id)
                {
                    LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Trade contract {0} moved from account {1} to {2}", tradeContract.ContractNo, tradeContract.Account != null ? tradeContract.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, tradeContract.Id.ToString(), Core.LogType.Trade_Contract, dc);

                    tradeContract.Account = toAccount;
                    EditStamp(tradeContract, user);
                    if (toAccount.WebEnabled)
                    {
                        NotifyWebPortal = true;
                    }
                }
                dc.SubmitChanges();

                // The contract itself is sent before its items are processed. Items are sent in
                // the loop below, each one after its product contracts have been handled.
                if (webPortalEnabled && NotifyWebPortal)
                {
                    WebPortalHelper.SendTradeContract(tradeContract.Id, tradeContract.CreatedBy, dc);
                }

                //Loop Items
                foreach (var item in tradeContract.TradeContractItems.ToList())
                {
                    //Loop Contracts
                    var productContracts = item.ProductContracts.Where(a => !a.Deleted && !a.ToDate.HasValue).ToList();
                    // Only product contracts that are not deleted and have no ToDate are moved.
                    // Ended or deleted ones keep their old address.
                    foreach (var productContract in productContracts)
                    {
                        // Product contracts follow the address only. Their account is not changed
                        // and this move is not logged.
                        if (toAddress != null && productContract.AddressId != toAddress.Id)
                        {
                            productContract.Address = toAddress;
                            EditStamp(productContract, user);
                        }

                        dc.SubmitChanges();

                        //Move Bin Address
                        if (productContract.Bin != null)
                        {
                            // The bin's address id is captured before the bin is moved. This lets
                            // the collection filter below still match collections at the bin's old
                            // address after the bin itself points at toAddress.
                            var binAddressId = productContract.Bin.AddressId;
                            if (toAddress != null && productContract.Bin.AddressId != toAddress.Id)
                            {
                                LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Trade contract {0} bin {1} moved from address {2} to {3}", tradeContract.ContractNo, productContract.BinId, productContract.Bin.Address != null ? productContract.Bin.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, productContract.Bin.Id.ToString(), Core.LogType.Bins, dc);
                                productContract.Bin.Address = toAddress;
                                EditStamp(productContract.Bin, user);
                            }

                            dc.SubmitChanges();

                            //Move All Future
                            var collections = productContract.Bin.Collections.Where(a => !a.CompletedCollectionId.HasValue && a.ExceptionType == null && a.AddressId == binAddressId && (!fromDate.HasValue || (a.Timestamp >= fromDate))).ToList();
                            // Example: a bin at address 10 is moved to address 20 with fromDate
                            // set. Only collections at address 10 that are not completed, have no
                            // exception type and are timestamped on or after fromDate are
                            // selected. They are then moved to address 20 and, if given, to
                            // toAccount.
                            foreach (var coll in collections)
                            {
                                if (toAddress != null && coll.AddressId != toAddress.Id)
                                {
                                    LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Collection {0} moved from address {1} to {2}", coll.Id, coll.Address != null ? coll.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, coll.Id.ToString(), Core.LogType.Collections, dc);

                                    coll.Address = toAddress;
                                    EditStamp(coll, user);
                                }

                                // Collections take the account directly even though the product
                                // contract above does not.
                                if (toAccount != null && coll.AccountId != toAccount.Id)
                                {
                                    LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Collection {0} moved from account {1} to {2}", coll.Id, coll.Account != null ? coll.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, coll.Id.ToString(), Core.LogType.Collections, dc);
                                    coll.Account = toAccount;
                                    EditStamp(coll, user);
                                }
                                // Commits after each collection, so a failure partway leaves
                                // earlier collections moved.
                                dc.SubmitChanges();
                            }
                        }
                    }

                    if (webPortalEnabled && NotifyWebPortal)
                    {
                        // Each item is sent whenever the flag is set, whether or not anything
                        // under it changed, using the item's creator.
                        WebPortalHelper.SendTradeContractItem(item.Id, item.CreatedBy, dc);
                    }
                }
            }
        }

        /// <summary>
        /// Moves ticket transactions, copying the target address and account details into the
        /// transaction's own stored fields. Portal sends also pass the store data context.
        /// </summary>
        public static void MoveTransactions(Address toAddress, Account toAccount, List<long> transactions, bool webPortalEnabled, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore)
        {
            foreach (var id in transactions)
            {
                var tran = dc.Transactions.FirstOrDefault(t => t.Id == id);
                if (tran == null) continue;
                // Seeded from the original account, so a transaction leaving a web-enabled account
                // is still sent.
                bool NotifyWebPortal = tran.Account == null ? false : tran.Account.WebEnabled;
                //Move Address
                if (toAddress != null && tran.AddressId != toAddress.Id)
                {
                    LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Transaction {0} moved from address {1} to {2}", tran.TicketNo, tran.Address != null ? tran.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, tran.Id.ToString(), Core.LogType.Transactions, dc);

                    tran.Address = toAddress;
                    // The collection fields hold copies of the address. Town is written both to
                    // CollectionAddress4 and to CollectionTown.
                    tran.CollectionAddressNo = toAddress.AddressNo;
                    tran.CollectionAddressName = toAddress.Name;
                    tran.CollectionAddress1 = toAddress.Line1;
                    tran.CollectionAddress2 = toAddress.Line2;
                    tran.CollectionAddress3 = toAddress.Line3;
                    tran.CollectionAddress4 = toAddress.Town;
                    tran.CollectionTown = toAddress.Town;
                    tran.CollectionCounty = toAddress.County;
                    tran.CollectionPostcode = toAddress.Postcode;
                    // A missing address type gives a null type id and an empty type code rather
                    // than failing.
                    tran.CollectionAddressTypeId = toAddress.AddressType?.Id;
                    tran.CollectionAddressType = toAddress.AddressType != null ? toAddress.AddressType.Code : "";
                    EditStamp(tran, user);
                }

                //Move Account
                if (toAccount != null && tran.AccountId != toAccount.Id)
                {
                    LogHelper.Log(Core.LogAction.Data_Updated, string.Format("Move Records: Transaction {0} moved from account {1} to {2}", tran.TicketNo, tran.Account != null ? tran.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, tran.Id.ToString(), Core.LogType.Transactions, dc);

                    tran.Account = toAccount;
                    tran.AccountCode = toAccount.AccountNo;
                    tran.AccountName = toAccount.Name;
                    // Each account address field falls back to an empty string when the target
                    // account has no address.
                    tran.AccountAddress1 = toAccount.Address != null ? toAccount.Address.Line1 : "";
                    tran.AccountAddress2 = toAccount.Address != null ? toAccount.Address.Line2 : "";
                    tran.AccountAddress3 = toAccount.Address != null ? toAccount.Address.Line3 : "";
                    tran.AccountAddress4 = toAccount.Address != null ? toAccount.Address.Town : "";
                    tran.AccountTown = toAccount.Address != null ? toAccount.Address.Town : "";
                    tran.AccountCounty = toAccount.Address != null ? toAccount.Address.County : "";
                    tran.AccountPostcode = toAccount.Address != null ? toAccount.Address.Postcode : "";
                    EditStamp(tran, user);
                    if (toAccount.WebEnabled)
                    {
                        NotifyWebPortal = true;
                    }
                }

                // One commit covers both the address and the account changes for this transaction.
                dc.SubmitChanges();

                //Update Web Portal
                if (webPortalEnabled && NotifyWebPortal)
                {
                    // The transaction is sent with its creator, false and both data contexts.
                    WebPortalHelper.SendTransaction(tran.Id, false, tran.CreatedBy, dc, dcStore);
                }
            }
        }
    }
}
