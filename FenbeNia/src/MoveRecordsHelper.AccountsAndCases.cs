/*
 * Reassigns existing records of several kinds to a destination address and/or account, with one
 * static method per kind. Every method takes a list of record ids and a shared data context, and
 * loads each id in turn. Ids with no matching record are skipped silently. For each link being
 * changed, a method writes a log entry, updates the link and calls EditStamp with the acting user.
 * Changes are submitted once per record (per job for RMC cascades), so a list is not applied as
 * one unit: records submitted before an exception stay saved. Methods with a webPortalEnabled flag
 * call the web portal only after SubmitChanges has run for that record.
 */
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.External.WebPortal;
using ZalroniaStoreDatabase;

namespace FenbeNia
{
    public partial class MoveRecordsHelper
    {
        #region vehicleowner
        /// <summary>
        /// Either destination may be null to leave that link alone. A link that already points at
        /// the destination is skipped with no log entry or stamp, so a second run with the same
        /// targets writes no further log entries. Both log entries are keyed by the destination's
        /// id, not the vehicle owner's.
        /// </summary>
        public static void MoveVehicleOwners(Address toAddress, Account toAccount, List<long> vehicleOwners, string user, ZalroniaDataContext dc)
        {
            foreach (long id in vehicleOwners)
            {
                VehicleOwner vehicleOwner = dc.VehicleOwners.FirstOrDefault(c => c.Id == id);
                if (vehicleOwner is not null)
                {
                    // The message is built before the link is reassigned, so its "from" part still
                    // reads the old address. The other methods keep the same order; swapping the
                    // steps would log the destination as both source and target.
                    if (toAddress is not null && vehicleOwner.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.Add, 
                            $"Move Records: Vehicle Owner {(vehicleOwner.Vehicle is not null? vehicleOwner.Vehicle.Registration: "")} moved from address {(vehicleOwner.Address is not null? vehicleOwner.Address.AddressNo: "")} to {toAddress.AddressNo}", 
                            null, toAddress.Id, toAddress.Id.ToString(), LogType.Address, dc);

                        vehicleOwner.Address = toAddress;
                        EditStamp(vehicleOwner, user);
                    }
                    if (toAccount is not null && vehicleOwner.AccountId != toAccount.Id)
                    {
                        LogHelper.Log(LogAction.Add, 
                            $"Move Records: Vehicle Owner {(vehicleOwner.Vehicle is not null? vehicleOwner.Vehicle.Registration: "")} moved from Account {(vehicleOwner.Account is not null? vehicleOwner.Account.AccountNo: "")} to {toAccount.AccountNo}", 
                            toAccount.Id, null, toAccount.Id.ToString(), LogType.Account, dc);

                        vehicleOwner.Account = toAccount;
                        // When both links change, EditStamp runs twice on the same record, with
                        // the same user each time.
                        EditStamp(vehicleOwner, user);
                    }
                    // Runs once per vehicle owner inside the loop, even when neither link changed.
                    dc.SubmitChanges();
                }
            }
        }
        #endregion

        #region web portal user accounts
        /// <summary>
        /// Records with no linked WebPortalUser are skipped entirely, because its Username is
        /// needed for both log messages. Unlike vehicle owners, the log entries are keyed by the
        /// portal account record's own id under LogType.WebPortalUserAccount.
        /// </summary>
        public static void MoveWebPortalUserAccounts(Address toAddress, Account toAccount, List<long> webPortalUserAccounts, bool webPortalEnabled, string user, ZalroniaDataContext dc)
        {
            foreach (long id in webPortalUserAccounts)
            {
                WebPortalUserAccount webPortalUserAccount = dc.WebPortalUserAccounts.FirstOrDefault(pu => pu.Id == id);
                if (webPortalUserAccount is not null && webPortalUserAccount.WebPortalUser is not null)
                    {
                    if (toAddress is not null && webPortalUserAccount.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.Add,
                            $"Move Records: Portal User {webPortalUserAccount.WebPortalUser.Username} moved from address {(webPortalUserAccount.Address is not null ? webPortalUserAccount.Address.AddressNo : "")} to {toAddress.AddressNo}",
                            null, toAddress.Id, webPortalUserAccount.Id.ToString(), LogType.WebPortalUserAccount, dc);

                        webPortalUserAccount.Address = toAddress;
                        EditStamp(webPortalUserAccount, user);
                    }
                    if (toAccount is not null && webPortalUserAccount.AccountId != toAccount.Id)
                    {
                        LogHelper.Log(LogAction.Add,
                            $"Move Records: Portal User {webPortalUserAccount.WebPortalUser.Username} moved from account {(webPortalUserAccount.Account is not null ? webPortalUserAccount.Account.AccountNo : "")} to {toAccount.AccountNo}",
                            toAccount.Id, null, webPortalUserAccount.Id.ToString(), LogType.WebPortalUserAccount, dc);

                        webPortalUserAccount.Account = toAccount;
                        EditStamp(webPortalUserAccount, user);
                    }

                    // The link must be saved before the portal send below, which receives only the
                    // record and the context.
                    dc.SubmitChanges();

                    // The link is resent for every found record whenever webPortalEnabled is set,
                    // whether or not a link changed. It is sent under the record's CreatedBy, not
                    // the user passed in.
                    if (webPortalEnabled)
                    {
                        WebPortalHelper.SendPortalUserAccountLink(webPortalUserAccount, webPortalUserAccount.CreatedBy, dc);
                    }
                }
            }
        }
        #endregion

        #region suspensions
        /// <summary>
        /// Moves suspensions to toAddress and/or toAccount. The portal is updated only when both
        /// webPortalEnabled is set and the current or destination account is web-enabled.
        /// </summary>
        public static void MoveSuspensions(Address toAddress, Account toAccount, List<long> suspensions, bool webPortalEnabled, string user, ZalroniaDataContext dc)
        {
            foreach (long id in suspensions)
            {
                Suspension suspension = dc.Suspensions.FirstOrDefault(s => s.Id == id);
                if (suspension is not null)
                {
                    // This is seeded from the suspension's current account. Moving out of a
                    // web-enabled account therefore triggers a portal update, as does moving into
                    // one.
                    bool sendWebPortalUpdate = suspension.Account is not null ? suspension.Account.WebEnabled : false;

                    // There is no same-address check here, so a suspension already at toAddress is
                    // still logged and stamped.
                    if (toAddress is not null)
                    {
                        LogHelper.Log(LogAction.Add,
                            $"Move Records: Suspension moved from address {(suspension.Address is not null ? suspension.Address.AddressNo : "")} to {toAddress.AddressNo}",
                            null, toAddress.Id, suspension.Id.ToString(), LogType.Suspension, dc);

                        suspension.Address = toAddress;
                        EditStamp(suspension, user);
                    }

                    // Likewise, a suspension already on toAccount is logged and stamped again.
                    if (toAccount is not null)
                    {
                        LogHelper.Log(LogAction.Add,
                            $"Move Records: Suspension moved from account {(suspension.Account is not null ? suspension.Account.AccountNo : "")} to {toAccount.AccountNo}",
                            toAccount.Id, null, suspension.Id.ToString(), LogType.Suspension, dc);

                        suspension.Account = toAccount;
                        EditStamp(suspension, user);

                        // The flag is raised whenever toAccount is web-enabled, even if the
                        // suspension was already on that account.
                        if (toAccount.WebEnabled)
                        {
                            sendWebPortalUpdate = true;
                        }
                    }

                    dc.SubmitChanges();

                    // Both conditions are needed. webPortalEnabled alone does not send for a
                    // suspension that never touches a web-enabled account.
                    if (webPortalEnabled && sendWebPortalUpdate)
                    {
                        WebPortalHelper.SendSuspension(suspension.Id, suspension.CreatedBy, dc);
                    }
                }
            }
        }
        #endregion

        #region rmc orders
        /// <summary>
        /// Besides the order's own address and account links, a change of account also carries the
        /// order's job payments, and their card transactions and ledger activities, over to the new
        /// account.
        /// </summary>
        public static void MoveRMCOrders(Address toAddress, Account toAccount, List<long> rmcOrders, string user, ZalroniaDataContext dc)
        {
            foreach (long id in rmcOrders)
            {
                RMCOrder rmcOrder = dc.RMCOrders.FirstOrDefault(ro => ro.Id == id);
                if (rmcOrder is not null)
                {
                    // Records whether the account link really changed, so the payment cascade
                    // after the submit runs only then.
                    bool changedAccount = false;

                    if (toAddress is not null && rmcOrder.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.Add,
                            $"Move Records: RMC order {rmcOrder.OrderNo} moved from address {(rmcOrder.Address is not null ? rmcOrder.Address.AddressNo : "")} to {toAddress.AddressNo}",
                            null, toAddress.Id, rmcOrder.Id.ToString(), LogType.RMCOrder, dc);

                        // The order holds its own copy of the delivery address and access times,
                        // so these are overwritten from toAddress. Without this, the order would
                        // point at the new address but still show the old delivery details. Town
                        // is stored in the fourth delivery line.
                        rmcOrder.Address = toAddress;
                        rmcOrder.DeliveryAddressNo = toAddress.AddressNo;
                        rmcOrder.DeliveryAddressName = toAddress.Name;
                        rmcOrder.DeliveryAddressLine1 = toAddress.Line1;
                        rmcOrder.DeliveryAddressLine2 = toAddress.Line2;
                        rmcOrder.DeliveryAddressLine3 = toAddress.Line3;
                        rmcOrder.DeliveryAddressLine4 = toAddress.Town;
                        rmcOrder.DeliveryAddressPostcode = toAddress.Postcode;
                        rmcOrder.AddressType = toAddress.AddressType;
                        rmcOrder.FromAddressAccessTime = toAddress.FromAddressAccessTime;
                        rmcOrder.ToAddressAccessTime = toAddress.ToAddressAccessTime;
                        EditStamp(rmcOrder, user);
                    }

                    if (toAccount is not null && rmcOrder.AccountId != toAccount.Id)
                    {
                        // Setting the flag only inside this branch guarantees toAccount is
                        // non-null whenever the cascade below dereferences it.
                        changedAccount = true;

                        LogHelper.Log(LogAction.Add,
                            $"Move Records: RMC order {rmcOrder.OrderNo} moved from account {(rmcOrder.Account is not null ? rmcOrder.Account.AccountNo : "")} to {toAccount.AccountNo}",
                            toAccount.Id, null, rmcOrder.Id.ToString(), LogType.RMCOrder, dc);

                        rmcOrder.Account = toAccount;
                        EditStamp(rmcOrder, user);
                    }

                    dc.SubmitChanges();

                    // The cascade runs after the order itself is submitted. Its changes are saved
                    // by the per-job submit further down.
                    if (changedAccount)
                    {
                        foreach (RMCJob rmcJob in rmcOrder.RMCJobs)
                        {
                            // Payments already on toAccount are skipped, and so are their
                            // children. A card transaction or ledger activity on another account
                            // under such a payment is not moved.
                            foreach (Payment payment in rmcJob.Payments.Where(a => a.AccountId != toAccount.Id))
                            {
                                LogHelper.Log(LogAction.Add,
                                    $"Move Records: RMC order {rmcOrder.OrderNo} job payment moved from account {(payment.Account is not null ? payment.Account.AccountNo : "")} to {toAccount.AccountNo}",
                                    toAccount.Id, null, payment.Id.ToString(), LogType.Payment, dc);

                                payment.Account = toAccount;
                                EditStamp(payment, user);

                                // These entries name the payment in the message and are filed
                                // under LogType.Payment with the payment's id as reference.
                                foreach (CreditCardTransaction creditCardTransaction in payment.CreditCardTransactions.Where(a => a.AccountId != toAccount.Id))
                                {
                                    LogHelper.Log(LogAction.Add,
                                        $"Move Records: RMC order {rmcOrder.OrderNo} job payment id {payment.Id.ToString()} credit card transaction moved from account {(creditCardTransaction.Account is not null ? creditCardTransaction.Account.AccountNo : "")} to {toAccount.AccountNo}",
                                        toAccount.Id, null, payment.Id.ToString(), LogType.Payment, dc);

                                    creditCardTransaction.Account = toAccount;
                                    EditStamp(creditCardTransaction, user);
                                }

                                // Ledger activity entries are keyed by the activity's own id under
                                // LogType.LedgerActivity.
                                foreach (LedgerActivity ledgerActivity in payment.LedgerActivities.Where(a => a.AccountId != toAccount.Id))
                                {
                                    LogHelper.Log(LogAction.Add,
                                        $"Move Records: RMC order {rmcOrder.OrderNo} job payment id {payment.Id.ToString()} ledger activity moved from account {(ledgerActivity.Account is not null ? ledgerActivity.Account.AccountNo : "")} to {toAccount.AccountNo}",
                                        toAccount.Id, null, ledgerActivity.Id.ToString(), LogType.LedgerActivity, dc);

                                    ledgerActivity.Account = toAccount;
                                    EditStamp(ledgerActivity, user);
                                }
                            }
                            // Runs once per job, after all of that job's payments and their
                            // children are updated. An order with no jobs submits nothing here.
                            dc.SubmitChanges();
                        }
                    }
                }
            }
        }
        #endregion

        #region collections
        /// <summary>
        /// Works like MoveSuspensions, but links already at the destination are skipped. So the
        /// flag is raised from toAccount only when the collection actually changes account. A
        /// collection already on a web-enabled toAccount still sends, through the value seeded from
        /// its current account.
        /// </summary>
        public static void MoveCollections(Address toAddress, Account toAccount, List<long> collections, bool webPortalEnabled, string user, ZalroniaDataContext dc)
        {
            foreach (long id in collections)
            {
                Collection collection = dc.Collections.FirstOrDefault(c => c.Id == id);
                if (collection is not null)
                {
                    // Seeded from the current account before any change, so leaving a web-enabled
                    // account also counts as a reason to update the portal.
                    bool sendWebPortalUpdate = collection.Account is not null ? collection.Account.WebEnabled : false;

                    if (toAddress is not null && collection.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.Add,
                            $"Move Records: Collection {collection.Id} moved from address {(collection.Address is not null ? collection.Address.AddressNo : "")} to {toAddress.AddressNo}",
                            null, toAddress.Id, collection.Id.ToString(), LogType.Collection, dc);

                        collection.Address = toAddress;
                        EditStamp(collection, user);
                    }

                    if (toAccount is not null && collection.AccountId != toAccount.Id)
                    {
                        LogHelper.Log(LogAction.Add,
                            $"Move Records: Collection {collection.Id} moved from account {(collection.Account is not null ? collection.Account.AccountNo : "")} to {toAccount.AccountNo}",
                            toAccount.Id, null, collection.Id.ToString(), LogType.Collection, dc);

                        collection.Account = toAccount;
                        EditStamp(collection, user);

                        if (toAccount.WebEnabled)
                        {
                            sendWebPortalUpdate = true;
                        }
                    }

                    dc.SubmitChanges();

                    if (webPortalEnabled && sendWebPortalUpdate)
                    {
                        WebPortalHelper.SendCollection(collection.Id, collection.CreatedBy, dc);
                    }
                }
            }
        }
        #endregion

        #region accounts
        /// <summary>
        /// Moves only an account's primary address. The account is itself the moved record, so its
        /// id fills both the account slot and the reference of the log entry. There is no
        /// same-address check: every found account with a non-null toAddress is logged and stamped.
        /// </summary>
        public static void MoveAccounts(Address toAddress, List<long> accounts, bool webPortalEnabled, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            foreach (long id in accounts)
            {
                Account account = dc.Accounts.FirstOrDefault(a => a.Id == id);
                if (account is not null)
                {
                    if (toAddress is not null)
                    {
                        LogHelper.Log(LogAction.Add,
                            $"Move Records: Account primary address moved from address {(account.Address is not null ? account.Address.AddressNo : "")} to {toAddress.AddressNo}",
                            account.Id, toAddress.Id, account.Id.ToString(), LogType.Account, dc);

                        account.Address = toAddress;
                        EditStamp(account, user);
                    }

                    // Runs even when toAddress is null, so a call with no address still reaches
                    // the portal send below.
                    dc.SubmitChanges();

                    // The send is gated on the account's own WebEnabled flag. dcImage is used in
                    // this method only by this call.
                    if (webPortalEnabled && account.WebEnabled)
                    {
                        WebPortalHelper.SendAccount(account.Id, account.CreatedBy, true, dc, dcImage, null);
                    }
                }
            }
        }
        #endregion

        #region product components
        /// <summary>
        /// Address only. The message names the component and its parent product by codes looked up
        /// through ProductHelper, and the entry is filed against the destination address under
        /// LogType.Address.
        /// </summary>
        public static void MoveProductComponents(Address toAddress, List<long> prodComponents, string user, ZalroniaDataContext dc)
        {
            foreach (long id in prodComponents)
            {
                ProductComponent productComponent = dc.ProductComponents.FirstOrDefault(c => c.Id == id);
                if (productComponent is not null)
                {
                    if (toAddress is not null && productComponent.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.Add,
                            $"Move Records: Product Component {ProductHelper.GetProductCode(productComponent.ProductComponentId, dc)} for {ProductHelper.GetProductCode(productComponent.ProductId, dc)} moved from address {(productComponent.Address is not null ? productComponent.Address.AddressNo : "")} to {toAddress.AddressNo}",
                            null, toAddress.Id, toAddress.Id.ToString(), LogType.Address, dc);

                        productComponent.Address = toAddress;
                        EditStamp(productComponent, user);
                    }
                    dc.SubmitChanges();
                }
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Events are updated through their raw AddressId and AccountId keys, not navigation
        /// properties. So the old address and account numbers for the log are fetched by id through
        /// AddressHelper and AccountHelper before the keys are overwritten.
        /// </summary>
        public static void MoveEvents(Address toAddress, Account toAccount, List<long> events, string user, ZalroniaDataContext dc)
        {
            foreach (long id in events)
            {
                Event eventObj = dc.Events.FirstOrDefault(c => c.Id == id);
                if (eventObj is not null)
                {
                    if (toAddress is not null && eventObj.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.Add,
                            $"Move Records: Event {(eventObj.EventActionType is not null ? eventObj.EventActionType.Code : "")} moved from address {AddressHelper.GetAddressNoFromAddressId(eventObj.AddressId, dc)} to {toAddress.AddressNo}",
                            null, toAddress.Id, toAddress.Id.ToString(), LogType.Address, dc);

                        // Setting the key directly means any loaded Address navigation property on
                        // the event is not read by this method. The change is saved by the
                        // SubmitChanges below.
                        eventObj.AddressId = toAddress.Id;
                        EditStamp(eventObj, user);
                    }

                    // AccountId is nullable, and an event with no account compares unequal to
                    // toAccount.Id. Such an event gains the account, and its log shows an empty
                    // "from" part, through the null check inside the message.
                    if (toAccount is not null && eventObj.AccountId != toAccount.Id)
                    {
                        LogHelper.Log(LogAction.Add,
                            $"Move Records: Event {(eventObj.EventActionType is not null ? eventObj.EventActionType.Code : "")} moved from account {(eventObj.AccountId is not null ? AccountHelper.GetAccountNo(eventObj.AccountId.Value, dc) : "")} to {toAccount.AccountNo}",
                            toAccount.Id, null, toAccount.Id.ToString(), LogType.Account, dc);

                        eventObj.AccountId = toAccount.Id;
                        EditStamp(eventObj, user);
                    }

                    dc.SubmitChanges();
                }
            }
        }
        #endregion

        #region Cases
        /// <summary>
        /// Follows the vehicle owner pattern: each link changes only when it differs, and entries
        /// are filed against the destination address or account, keyed by that destination's id.
        /// The case is named by its category code when a category is set.
        /// </summary>
        public static void MoveCases(Address toAddress, Account toAccount, List<long> cases, string user, ZalroniaDataContext dc)
        {
            foreach (long id in cases)
            {
                Case caseObj = dc.Cases.FirstOrDefault(c => c.Id == id);
                if (caseObj is not null)
                {
                    if (toAddress is not null && caseObj.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.Add,
                            $"Move Records: Case {(caseObj.CaseCategory is not null ? caseObj.CaseCategory.Code : "")} moved from address {(caseObj.Address is not null ? caseObj.Address.AddressNo : "")} to {toAddress.AddressNo}",
                            null, toAddress.Id, toAddress.Id.ToString(), LogType.Address, dc);

                        caseObj.Address = toAddress;
                        EditStamp(caseObj, user);
                    }

                    if (toAccount is not null && caseObj.AccountId != toAccount.Id)
                    {
                        LogHelper.Log(LogAction.Add,
                            $"Move Records: Case {(caseObj.CaseCategory is not null ? caseObj.CaseCategory.Code : "")} moved from account {(caseObj.Account is not null ? caseObj.Account.AccountNo : "")} to {toAccount.AccountNo}",
                            toAccount.Id, null, toAccount.Id.ToString(), LogType.Account, dc);

                        caseObj.Account = toAccount;
                        EditStamp(caseObj, user);
                    }
                    dc.SubmitChanges();
                }
            }
        }
        #endregion

        #region Address Risk Assessments
        /// <summary>
        /// Address only. The message names the risk by its RiskIcon name when one is set, and files
        /// the entry against the destination address under LogType.Address.
        /// </summary>
        public static void MoveAddressRiskAssessments(Address toAddress, List<long> addressRiskAssessments, string user, ZalroniaDataContext dc)
        {
            foreach (long id in addressRiskAssessments)
            {
                AddressRiskAssessment addressRiskAssessment = dc.AddressRiskAssessments.FirstOrDefault(c => c.Id == id);
                if (addressRiskAssessment is not null)
                {
                    if (toAddress is not null && addressRiskAssessment.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.Add,
                            $"Move Records: Risk Assessment {(addressRiskAssessment.RiskIcon is not null ? addressRiskAssessment.RiskIcon.Name : "")} moved from address {(addressRiskAssessment.Address is not null ? addressRiskAssessment.Address.AddressNo : "")} to {toAddress.AddressNo}",
                            null, toAddress.Id, toAddress.Id.ToString(), LogType.Address, dc);

                        addressRiskAssessment.Address = toAddress;
                        EditStamp(addressRiskAssessment, user);
                    }
                    // Runs once per found record, even when the assessment was already at
                    // toAddress.
                    dc.SubmitChanges();
                }
            }
        }
        #endregion
    }
}
