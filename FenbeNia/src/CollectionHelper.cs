using System;
using System.Web.UI.WebControls;
using System.Linq;
using System.Collections.Generic;
using System.Data.Linq.SqlClient;
using System.Data.Linq;

using Zalronia.DataBase;
using Zalronia.Core;
using System.Net.Mail;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using System.Web.UI;
using FenbeNia.External;
using FenbeNia.Transactions;
using Common = FenbeNia;
using Core = Zalronia.Core;

namespace FenbeNia
{
    
    public partial class CollectionHelper
    {
        /// <summary>
        /// Finds outstanding collections that share this collection's effective date, address,
        /// product and waste type. The effective date is the round's date when RoundId is set,
        /// otherwise the requested date, and the same rule is applied to each candidate row. So a
        /// collection on a round dated day 3 matches an unrounded one requested for day 3. The
        /// query is returned unexecuted, and the given collection itself is part of the result when
        /// it is neither deleted nor completed.
        /// </summary>
        public static IQueryable<Collection> GetNonCompletedCollectionsWithSameDateAddressContainerWaste(Collection collection, ZalroniaDataContext dc)
        {
            // Worked out once, in memory, from the passed entity, so the query below compares each
            // row against one fixed value.
            DateTime? CollectionDate = (collection.RoundId != null ? collection.Round.Date : collection.RequestedDate);
            // Deleted and completed rows are dropped; the per-row conditional mirrors the rule
            // used for CollectionDate, so rounded and unrounded collections can match each other.
            return dc.Collections.Where(c => c.Deleted == false && c.Completed == false && (c.RoundId != null ? c.Round.Date == CollectionDate : c.RequestedDate == CollectionDate) && c.AddressId == collection.AddressId && c.ProductId == collection.ProductId && c.WasteTypeId == collection.WasteTypeId);
        }

        /// <summary>
        /// Moves every uncollected, uncompleted collection for one bin at one address onto
        /// toProductId. The query filters on address, bin and state only; fromProductId appears
        /// only in the log text, so rows are moved whatever their current product is.
        /// </summary>
        public static void UpdateCollectionProductId(int addressId, int binId, int fromProductId, int toProductId, ZalroniaDataContext dc)
        {
            var collections = dc.Collections.Where(b => b.AddressId == addressId &&
                                                        b.BinId == binId &&
                                                        b.Collected == false &&
                                                        b.CompletedCollectionId.HasValue == false);

            foreach (var col in collections)
            {

                col.ProductId = toProductId;
                // One log entry is written per moved collection, with the address and the bin id
                // as the reference, so each product change can be traced row by row.
                LoggedDataHelper.Log(LogAction.Update, "CollectionId: " + col.Id.ToString() + " BinId: " + binId + ", collection bintype changed from BintypeId: " + fromProductId.ToString() + " to BinTypeId: " + toProductId.ToString(), null, addressId, binId.ToString(), LogType.SiteUsage, dc, true);
            }
            // A single save after the loop stores all the product changes together, along with
            // anything else already pending on dc.
            dc.SubmitChanges();
        }

        /// <summary>
        /// Copies contract notes onto future work. It first finds the bins that are live on the
        /// contract item (product contract not deleted, no end date, bin set). For each bin it
        /// takes the collections that are on a round that is not completed, are dated on or after
        /// fromDate, and are not completed themselves. Collections without a round are not touched.
        /// </summary>
        public static void AddNewContractNotesToExistingFutureCollections(int contractItemId, string notes, DateTime fromDate, string user, bool FutureNotesFlag, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            // ToArray runs the bin query once, up front, so the outer loop works over a fixed list
            // of bin ids while the inner queries and saves run.
            var binIds = dc.ProductContracts.Where(b => b.ContractItemId == contractItemId && b.ToDate.HasValue == false && b.BinId.HasValue && b.Deleted == false).Select(b => b.BinId.Value).ToArray();
            foreach (var bin in binIds)
            {
                var collections = dc.Collections.Where(x => x.BinId == bin && x.RoundId.HasValue && x.Round.Completed == false && x.Round.Date >= fromDate && x.CompletedCollectionId.HasValue == false);

                foreach (Collection coll in collections)
                {
                    // Empty or null notes are always replaced outright; FutureNotesFlag only
                    // matters when notes already exist. For example, with existing notes "Gate
                    // code 12" and new notes "Ring first", a true flag leaves "Ring first" and a
                    // false flag gives "Gate code 12; Ring first".
                    if (String.IsNullOrEmpty(coll.Notes)) 
                        coll.Notes = notes;
                    else
                    {
                        if (FutureNotesFlag) // FutureNotesFlag = true replace existing notes with new notes
                        {
                            coll.Notes = notes;//replaces previous notes if any for moden and mobile jobs
                        }
                        else// if(FutureNotesFlag = false)append existing notes with supplied notes
                        {
                            coll.Notes = coll.Notes + "; " + notes;
                        }
                    }

                    // Only collections whose round's vehicle is mobile are resent to the device,
                    // as an Update. The send happens per collection inside the loop.
                    if (coll.Round != null && coll.Round.Vehicle != null && coll.Round.Vehicle.IsMobile)
                    {                       
                        ExternalTradeHelper.SendCollection(coll.Id, user, dc, mc, Messaging.ZalroniaLive.TradeWaste.TradeWasteMessageHelper.Server_UPDATE_MODES.Update, false);
                    }
                }
                // Saved once per bin, after all of that bin's collections have had their notes
                // changed.
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Completes up to count outstanding collections for one product at one address on one
        /// round. When contractItemId is given, only collections whose bin has an undeleted,
        /// unended product contract on that item qualify. Candidates are ordered by
        /// ExceptionTypeId, then with one-off rows ahead of regular ones, and Take(count) keeps the
        /// first count of them. If fewer than count exist, the shortfall is made up by completed
        /// one-off copies of the first chosen collection.
        /// </summary>
        public static void CompleteAddressCollections(bool SendToMobile, long addressId, DateTime? completedTimestamp, int? vehicleId, bool copyRFIDFromBinToCollection, int count, int productId, int taxCount, int roundId, string associatedTicketNom, int? contractItemId, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore, ZalroniaMessageContext mc) 
        {
            //get list of collections for this product on this address
            List<Collection> colls = dc.Collections.Where(a => a.CompletedCollectionId.HasValue == false &&
                                                             a.Deleted == false &&
                                                             a.RoundId == roundId &&
                                                             a.ProductId == productId &&
                                                             a.AddressId == addressId &&
                                                             (contractItemId != null ? a.Bin.ProductContracts.Any(b => b.ContractItemId == contractItemId && b.Deleted == false && b.ToDate == null) : true)
                                                             ).OrderBy(a => a.ExceptionTypeId).ThenByDescending(a => a.OneOff).Take(count).ToList();

            //add 
            foreach (var col in colls)
            {
                // Each chosen collection is completed on its own: CompleteCollection saves it and
                // raises its transactions and weight alerts before the next one is processed.
                CompleteCollection(col.Id, completedTimestamp, vehicleId, copyRFIDFromBinToCollection, associatedTicketNom, user, dc, dcStore);
            }

            //are we missing any
            if(colls != null)
            { 
                // Shortfall case: for example, count 5 with 3 collections found leaves 2 to create
                // as copies.
                if (count > colls.Count())
                {
                    // The first chosen collection is the template for every copy. When no
                    // collection matched at all, nothing is copied, so a request for 5 against an
                    // address with none outstanding creates nothing.
                    var col = colls.FirstOrDefault();
                    if (col != null)
                    {
                        // The list is not changed inside the loop, so count - colls.Count() stays
                        // fixed and the loop runs exactly that shortfall number of times.
                        for (int i = 0; i != (count - colls.Count()); i++)
                        {
                            // Each copy is made with completed and markoneOffCollection both true,
                            // so it becomes a one-off that CopyCollection completes at once, using
                            // the template's timestamp and vehicle. Its RequestedDate is left null
                            // because the copy is completed. The returned copy is not used here.
                            var copiedColl = CopyCollection(SendToMobile, col.Id, true, true, false, false, user, dc, dcStore, mc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload that passes collected false, so only uncollected collections are
        /// deleted. The refusal message returned by the full overload is discarded.
        /// </summary>
        public static void DeleteCollection(long collectionId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            DeleteCollection(collectionId, false, user, dc, mc);
        }

        /// <summary>
        /// Soft-deletes one collection and its undeleted transaction items, then tells a mobile
        /// device when the round is mobile. It returns an empty string on success or a message
        /// saying why nothing was deleted. A null collected skips the collected check; true or
        /// false requires the row's Collected flag to match. Any invoiced item blocks the whole
        /// delete.
        /// </summary>
        public static string DeleteCollection(long collectionId, bool? collected, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var result = "";

            // Because && binds tighter than ||, the status test reads as "Status is none of 6, 1,
            // 5 or 7, or the row is a one-off". So a one-off can be deleted in any status. A
            // missing id and a blocked status produce the same message.
            Collection coll = dc.Collections.SingleOrDefault(c => c.Id == collectionId && (c.Status != 6 && c.Status != 1 && c.Status != 5 && c.Status != 7 || c.OneOff));
            if (coll == null)
            {
                return "Cannot delete this collection in its current status";
            }
            // collected true only allows collected rows, false only uncollected rows, and null
            // allows either.
            if (collected == null || coll.Collected == collected)
            {
                //delete transaction if there is one - dont delete if invoiced
                var trans = dc.TransactionItems.Where(a => a.Transaction.CollectionId == collectionId && a.Deleted == false);
                // A single invoiced item stops the delete; in that case neither the items nor the
                // collection are changed.
                if (trans.Any(a => a.InvoiceId.HasValue))
                {
                    result = "Cannot delete as the transaction is invoiced";
                }
                else
                {
                    //mark all trans items as deleted/unallocated events
                    foreach (var t in trans)
                    {
                        // Items are flagged as deleted rather than removed, and each one gets its
                        // own log entry carrying the transaction's account and address.
                        t.Deleted = true;

                        string info = String.Format("User deleted transaction when collection deleted, tranId: {0}", t.Id);
                        LoggedDataHelper.Log(LogAction.Delete,
                            info,
                            t.Transaction.AccountId,
                            t.Transaction.AddressId,
                            coll.Id.ToString(),
                            LogType.SiteUsage,
                            dc,
                            true);
                    }

                    // Copied out before the update so the log text and the round lookup below can
                    // use them as plain values.
                    int? accountId = coll.AccountId;
                    int? addressId = coll.AddressId;
                    int? roundId = coll.RoundId;
                    int? binId = coll.BinId;
                    int? roundLegId = coll.RoundLegId;
                    
                    coll.Deleted = true;
                    coll.LastModified = DateTime.Now;
                    coll.LastModifiedBy = user;

                    // The image flag is cleared together with the delete.
                    coll.HasImage = false;
                    // This one save stores the item flags and the collection's delete flags
                    // together.
                    dc.SubmitChanges();

                    string info1 = String.Format("User deleted collection, collectionId {0}, roundid {1}, binid {2}, roundlegid {3}", collectionId, roundId, binId, roundLegId);
                    LoggedDataHelper.Log(LogAction.Delete,
                        info1,
                        accountId,
                        addressId,
                        coll.Id.ToString(),
                        LogType.SiteUsage,
                        dc,
                        true);

                    //update mobile if it belongs to a mobile round
                    Round r = dc.Rounds.FirstOrDefault(a => a.Id == roundId);
                    // Only rounds with a mobile vehicle are affected: every version of the
                    // collection is removed from the device, and then a notification is raised
                    // when the roundcollectiondeletedsendmobilenotification setting is on. That
                    // setting defaults to false when missing.
                    if (r != null && r.Vehicle != null && r.Vehicle.IsMobile)
                    {
                        ExternalTradeHelper.SendDeleteCollectionAllVersions(coll.Id, user, dc, mc);

                        bool send = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("roundcollectiondeletedsendmobilenotification", dc), false);

                        if (send)
                        {
                            // GetProductCode is given the waste type id here, so the message shows
                            // the waste type's code.
                            var code = ProductHelper.GetProductCode(coll.WasteTypeId, dc);

                            // The filter aims the notification at devices linked to this round's
                            // id; address and product names fall back to empty text when those
                            // records are missing.
                            ExternalNotificationHelper.AddMobileNotification(new MobileNotification()
                            {
                                Filters = new List<Messaging.Shared.RemoteNotice.Filter>() {
                                    NotificationHelper.NewFilter(Core.MobileNotifications.MobileNotificationFilterAttribute.LinkedId, Core.MobileNotifications.MobileNotificationAttributeFunction.EqualToAny, r.Id.ToString())
                                },
                                User = user,
                                Title = "Round Item Deleted",
                                Message = $"Address: {(coll.Address != null ? coll.Address.Name : "")}\nProduct: {(coll.Product != null ? coll.Product.Description : "")}\nWaste Type: {code}",
                                NotificationIcon = Core.MobileNotifications.MobileNotificationIconType.Round
                            }, dc, mc);
                        }
                    }

                }
            }
            else
            {
                // Reached when collected is given and does not match the row's Collected flag.
                result = "Cannot delete as this collection has been collected";
            }

            return result;
        }

        /// <summary>
        /// Deletes every collection in the same group as collectionId on the round, as defined by
        /// GetCollectionsInCollectionGroup, the clicked collection included. Each delete uses the
        /// uncollected-only rule. Refusals from single deletes are dropped, and an empty string is
        /// always returned.
        /// </summary>
        public static string DeleteCollectionGroup(long roundId, long collectionId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var collectionsToDelete = GetCollectionsInCollectionGroup(roundId, collectionId, dc);
            foreach(var collId in collectionsToDelete)
            {
                // Each delete saves on its own, so earlier members of the group stay deleted if a
                // later one is refused or throws.
                DeleteCollection(collId, false, user, dc, mc);
            }
            return "";
        }

        /// <summary>
        /// Soft-deletes a collection with no status, collected or invoice checks. Its transaction
        /// items and any mobile device are left untouched. A missing id does nothing.
        /// </summary>
        public static void DeleteCollectionNoChecks(long collectionId, string user, ZalroniaDataContext dc)
        {
            Collection coll = dc.Collections.FirstOrDefault(c => c.Id == collectionId);
            if (coll != null)
            {
                coll.Deleted = true;
                coll.LastModified = DateTime.Now;
                coll.LastModifiedBy = user;
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.Delete, $"Collection {coll.Id} deleted no checks mode", coll.AccountId, coll.AddressId, coll.Id.ToString(), LogType.SiteUsage, dc, true);
            }
        }

        /// <summary>
        /// Every collection on the round at the address is passed to the standard delete, whose
        /// status, collected and invoice rules decide what actually goes. The filter itself does
        /// not look at Deleted or completion, and refusal messages are discarded.
        /// </summary>
        public static void DeleteCollectionsByRoundAndAddress(int roundId, int addressId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var colls = dc.Collections.Where(c => c.RoundId == roundId &&  c.AddressId == addressId);
            foreach (var col in colls)
            {
                DeleteCollection(col.Id, user, dc, mc);
            }
        }

        /// <summary>
        /// Deletes outstanding (not deleted, not completed) collections for an address whose
        /// effective date falls in the day range. The effective date is the round date, or the
        /// requested date when there is no round. The end bound is toDate plus one day, exclusive,
        /// so a range from day 1 to day 3 at midnight takes everything before midnight at the start
        /// of day 4.
        /// </summary>
        public static void DeleteCollectionsByAddressAndDate(int addressId, DateTime fromDate, DateTime toDate, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var colls = dc.Collections.Where(c => c.Deleted == false &&
                c.AddressId == addressId &&
                c.CompletedCollectionId.HasValue == false &&
                (c.Round != null ? c.Round.Date.Value : c.RequestedDate) >= fromDate &&
                (c.Round != null ? c.Round.Date.Value : c.RequestedDate) < toDate.AddDays(1));
            foreach (var col in colls)
            {
                DeleteCollection(col.Id, user, dc, mc);
            }
        }

        /// <summary>
        /// Same selection and delete as the address version, keyed on account instead; each row
        /// still goes through DeleteCollection's checks and refusals are ignored.
        /// </summary>
        public static void DeleteCollectionsByAccountAndDate(int accountId, DateTime fromDate, DateTime toDate, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var colls = dc.Collections.Where(c => c.Deleted == false &&
                c.AccountId == accountId &&
                c.CompletedCollectionId.HasValue == false &&
                (c.Round != null ? c.Round.Date.Value : c.RequestedDate) >= fromDate &&
                (c.Round != null ? c.Round.Date.Value : c.RequestedDate) < toDate.AddDays(1));
            foreach (var col in colls)
            {
                DeleteCollection(col.Id, user, dc, mc);
            }
        }

        /// <summary>
        /// Deletes outstanding collections covered by a suspension over a date range. When the
        /// suspension names a contract item or a contract, the collections are reached through the
        /// bins live on that item or contract. Otherwise they are matched by account and address
        /// directly.
        /// </summary>
        public static void DeleteCollectionsBySuspensionAndDate(Suspension suspension, DateTime fromDate, DateTime toDate, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Only a toDate in the midnight hour is pushed to the next day: one at 00:00 on day 10
            // becomes 00:00 on day 11, covering all of day 10. A toDate with a later hour is used
            // as given, as an exclusive bound.
            if (toDate.Hour == 0)
            {
                toDate = toDate.AddDays(1);
            }

            // This reduces to "item id or contract id is set". When both are set, the item id wins
            // in the bin filter below.
            if (suspension.TradeContractItemId != null || (suspension.TradeContractItemId == null && suspension.TradeContractId != null))
            {
                // For each undeleted bin with a live product contract on the item, or on any item
                // of the contract, the query yields that bin's undeleted, uncompleted collections
                // in the range. The result is a sequence of per-bin sequences.
                var contractSuspensionInfo =
                    dc.Bins.Where(a => a.Deleted == false && a.ProductContracts.Any(b => b.Deleted == false && b.ToDate == null && b.TradeContractItem != null && (suspension.TradeContractItemId != null ? b.ContractItemId == suspension.TradeContractItemId : b.TradeContractItem.ContractId == suspension.TradeContractId)))
                        .Select(a => a.Collections.Where(c => c.Deleted == false && c.CompletedCollectionId == null && (c.Round != null ? c.Round.Date.Value : c.RequestedDate) >= fromDate && (c.Round != null ? c.Round.Date.Value : c.RequestedDate) < toDate));

                foreach (var colls in contractSuspensionInfo)
                {
                    foreach (var coll in colls)
                    {
                        DeleteCollection(coll.Id, user, dc, mc);
                    }
                }
            }
            else
            {
                // Account and address are each optional filters. When the suspension has neither,
                // every outstanding collection in the date range matches.
                var colls = dc.Collections.Where(c => c.Deleted == false && 
                    (suspension.AccountId != null ?  c.AccountId == suspension.AccountId : true) &&
                    (suspension.AddressId != null ? c.AddressId == suspension.AddressId : true) &&
                    c.CompletedCollectionId.HasValue == false &&
                    (c.Round != null ? c.Round.Date.Value : c.RequestedDate) >= fromDate && 
                    (c.Round != null ? c.Round.Date.Value : c.RequestedDate) < toDate).Select(c => c.Id);

                // Only ids are selected; each one is deleted through the standard checks, and
                // refused ones stay.
                foreach (var colid in colls)
                {
                    DeleteCollection(colid, user, dc, mc);
                }
            }
        }

        /// <summary>
        /// Inserts a new collection copied field by field from an existing one, duplicates its
        /// price lines, and optionally completes the copy and sends it to a mobile round. It
        /// returns the new row, or null after logging when the original id is not found. Fields not
        /// listed in the initializer, such as Status, Collected and the exception fields, keep the
        /// new entity's defaults. The one exception is Status, which is set to 7 when
        /// mobileComplete is true.
        /// </summary>
        public static Collection CopyCollection(bool SendToMobile, long originalCollectionId, bool completed, bool markoneOffCollection, bool mobileComplete, bool markMobileOneOff, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore, ZalroniaMessageContext mc)
        {
            Collection newColl;

            var coll = dc.Collections.FirstOrDefault(a => a.Id == originalCollectionId);
            if (coll != null)
            {
                // CreatedBy records the source, for example user admin copying collection 1234
                // gives "admin, copied: 1234". RequestedDate is filled from the original's
                // Timestamp only for a one-off copy that is not being completed; otherwise it is
                // null.
                newColl = new Collection { 
                    CreatedBy = user + ", copied: " + coll.Id.ToString(),
                    Created = DateTime.Now,
                    MobileReceived = coll.MobileReceived,
                    
                    AccountId = coll.AccountId,
                    AddressId = coll.AddressId,
                    BinId = coll.BinId,
                    ProductId = coll.ProductId,
                    UnitOfSaleId = coll.UnitOfSaleId,
                    Scheduled = coll.Scheduled,
                    WasteTypeId = coll.WasteTypeId,
                    OutletId = coll.OutletId,
                    TradeContractItemId = coll.TradeContractItemId,
                    RoundId = coll.RoundId,
                    RoundLegId = coll.RoundLegId,
                    OneOff = markoneOffCollection,
                    MobileOneOff = markMobileOneOff,
                    //if mark one off set requested date to original timestamp
                    RequestedDate = markoneOffCollection && completed == false ? coll.Timestamp : null, 
                    Order = coll.Order,
                    
                    RFID = coll.RFID,
                    
                    OnStop = coll.OnStop,
                    FleetObserverId = coll.FleetObserverId,
                    SequenceNumber = coll.SequenceNumber,
                    Timestamp = coll.Timestamp,
                    GrossWeight = coll.GrossWeight,
                    TareWeight = coll.TareWeight,
                    NetWeight = coll.NetWeight,
                    Lifter = coll.Lifter,
                    Latitude = coll.Latitude,
                    Longitude = coll.Longitude,
                    StatusButtons = coll.StatusButtons,
                    RawData = coll.RawData,
                    StreetName = coll.StreetName,
                    VehicleId = coll.VehicleId,
                    RecycleBankAvailable = coll.RecycleBankAvailable,
                    RecycleBankActivated = coll.RecycleBankActivated,                    
                    Notes = coll.Notes,
                    AssociatedTicketNo = coll.AssociatedTicketNo,
                    CustomerOrderNo = coll.CustomerOrderNo,
                    MobileTimeComplete = coll.MobileTimeComplete,
                    MobileTimeOnSite = coll.MobileTimeOnSite,
                    MobileTimeTicketPrinted = coll.MobileTimeTicketPrinted,
                    MobileTimeJobSelected = coll.MobileTimeJobSelected,

                    TimeSlotId = coll.TimeSlotId,

                
                };

                // Set before the insert so the row is saved with this status from the start.
                if (mobileComplete) newColl.Status = 7; //mobile complete

                dc.Collections.InsertOnSubmit(newColl);
                // Saved first so that newColl.Id exists for the price lines and for the completion
                // below.
                dc.SubmitChanges();

                // Each price line is duplicated against the new id with Price, CHPrice and
                // OverridePrice, and all of them are saved in one go.
                if (coll.CollectionPrices.Count > 0)
                {
                    foreach (CollectionPrice cp in coll.CollectionPrices)
                    {
                        dc.CollectionPrices.InsertOnSubmit(new CollectionPrice() { 
                            Created = DateTime.Now, CreatedBy = user,
                            CollectionId = newColl.Id,
                            Price = cp.Price,
                            CHPrice = cp.CHPrice,
                            OverridePrice = cp.OverridePrice,
                        }); 
                    }
                    dc.SubmitChanges();
                }

                // The copy is completed with the original's timestamp and vehicle, the bin's RFID
                // is copied, and the copy's ticket number is used. This runs before any mobile
                // send.
                if (completed)//for mobile copies to create wrapup and transaction
                {
                    CompleteCollection(newColl.Id, coll.Timestamp, coll.VehicleId, true, newColl.AssociatedTicketNo, user, dc, dcStore);
                }

                //if notification to send copied collections to mobile convert request made on desktop to send individual rounds/collections to mobile now. - assume sorted by roundId
                if (SendToMobile)
                {
                    // Not sent when mobileComplete is true, nor when the copy's round has no
                    // mobile vehicle.
                    if (!(mobileComplete) && newColl.Round != null && newColl.Round.Vehicle != null && newColl.Round.Vehicle.IsMobile)
                    {
                        ExternalTradeHelper.SendCollection(newColl.Id, user, dc, mc, Messaging.ZalroniaLive.TradeWaste.TradeWasteMessageHelper.Server_UPDATE_MODES.Update, false);
                    }
                }

                // The log text includes the copy's round id, date and description, and the new
                // collection id.
                LoggedDataHelper.Log(LogAction.Insert,
                    "Round 'Duplicate Collection' Pressed for round " + newColl.RoundId.ToString() + ": " + newColl.Round.Date.ToString() + " : " + newColl.Round.Description + ", new collectionId " + newColl.Id.ToString(),
                    newColl.AccountId,
                    newColl.AddressId,
                    newColl.Id.ToString(),
                    LogType.SiteUsage,
                    dc,
                    true);

            }
            else
            {
                LoggedDataHelper.Log(LogAction.Unknown,
                    "Round 'Duplicate Collection' Failed as it cant find collection record to copy " + originalCollectionId.ToString(),
                    null,
                    null,
                    originalCollectionId.ToString(),
                    LogType.SiteUsage,
                    dc,
                    true);
                // Nothing is inserted in this branch; the caller receives null.
                newColl = null;
            }
            return newColl;
        }

        /// <summary>
        /// Row shape filled by GetCollectionAddresses. It holds one entry per distinct account,
        /// address, time slot and order value on a round leg; Id is not set by that method.
        /// </summary>
        public class RoundAddressOrder
        {
            public long Id { get; set; }
            public int? Order { get; set; }
            public string Account { get; set; }
            public int? AddressId { get; set; }
            public string Name { get; set; }
            public string Line1 { get; set; }
            public string Line2 { get; set; }
            public string Town { get; set; }
            public string Postcode { get; set; }
            public int? TimeSlotId { get; set; }
            public string TimeSlot { get; set; }
        }

        /// <summary>
        /// For each contract item, deletes unrounded, uncompleted, undeleted collections of bins
        /// currently on that item (undeleted product contract, no end date) whose requested date is
        /// later than the end date. An empty or null endDate does nothing. DateTime.Parse reads the
        /// text with the current culture and throws on text it cannot read.
        /// </summary>
        public static void RemoveContractItemFromCollectionsAfterDate(List<int> ContractItemIds, string endDate, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc, string Username)
        {
            if(!(string.IsNullOrEmpty(endDate)))
            {
                DateTime EndDate;
                EndDate = DateTime.Parse(endDate);
                // A past end date is raised to the present moment, so collections already due are
                // kept and only ones requested after now are removed. A future end date is used as
                // given.
                if (EndDate < DateTime.Now)
                {
                    EndDate = DateTime.Now;
                }
                foreach (var contractItemId in ContractItemIds)
                {
                    // The inner query gives the bin ids live on the item, and Contains turns that
                    // into a membership test in SQL. Collections that have a round are left alone.
                    var entityCollections = from a in dc.Collections
                                            where ((a.Deleted == false) &&
                                               (a.BinId != null) &&
                                                (from c in dc.ProductContracts
                                                 where c.Deleted == false &&
                                                 c.ToDate == null &&
                                                 c.TradeContractItem != null &&
                                                 c.TradeContractItem.Id == contractItemId
                                                 select c.BinId).Contains(a.BinId) &&
                                                 a.RoundId == null &&
                                                 a.CompletedCollectionId == null &&
                                                 (a.RequestedDate > EndDate))
                                            select a;
                    foreach (var collection in entityCollections)
                    {
                        // The delete overload with collected false is used, so collected rows and
                        // rows in a blocked status survive.
                        CollectionHelper.DeleteCollection(collection.Id, Username, dc, mc);
                    }
                }                
            }
        }

        /// <summary>
        /// Stores an order reference on a contract and/or contract item, then copies it onto linked
        /// future outstanding collections. When both ids are given, both collection filters apply
        /// together, and the item's own contract replaces the one loaded from contractId for
        /// logging. Nothing happens when neither record is found.
        /// </summary>
        public static void UpdateOutstandingCollectionsWithOrderRef(int? contractId, int? contractItemId, string orderRef, bool updateMissingReferencesOnly, string user, DateTime? orderUpdateCollectionsDate, ZalroniaDataContext dc)
        {
            TradeContract contractRecord = null;
            //Target the contract header and pass the order number
            if (contractId != null)
            {
                //contract
                contractRecord = dc.TradeContracts.Where(a => a.Deleted == false && a.Id == contractId).FirstOrDefault();
                if (contractRecord != null)
                {
                    contractRecord.CustomerOrderRef = orderRef;
                }
            }

            if (contractItemId != null)
            {
                //contractitem maybe
                TradeContractItem contractItemRecord = dc.TradeContractItems.Where(x => x.Id == contractItemId).FirstOrDefault();
                if (contractItemRecord != null)
                {
                    // The item's contract is used for the account and address in the log entries
                    // below.
                    contractRecord = contractItemRecord.TradeContract;
                    contractItemRecord.CustomerOrderNo = orderRef;
                }
            }

            // Also returns when only contractId was given and that contract is missing or deleted,
            // so no collection is touched.
            if (contractRecord == null) return;

            // The contract and item changes are saved before the collections are looked at.
            dc.SubmitChanges();
            //Target the future outstanding collections and pass the order number
            if (orderUpdateCollectionsDate == null) orderUpdateCollectionsDate = DateTime.Now.AddDays(1).Date;
            var entityCollections = dc.Collections.Where(c => c.Deleted == false && c.CompletedCollectionId == null && (c.Round != null ? c.Round.Date : c.RequestedDate) >= orderUpdateCollectionsDate);
            if (contractId != null)
            {
                // A collection belongs to the contract when its bin has a live product contract on
                // any of the contract's items, or when it names one of the contract's items
                // itself.
                entityCollections = entityCollections.Where(c => (c.BinId != null && c.Bin.ProductContracts.Any(x => x.TradeContractItem.ContractId == contractId && x.ToDate == null && x.Deleted == false)) || (c.TradeContractItemId != null ? c.TradeContractItem.ContractId == contractId : false));
            }
            if (contractItemId != null)
            {
                // Same test narrowed to a single item: the bin is live on the item, or the
                // collection names the item directly.
                entityCollections = entityCollections.Where(c => (c.BinId != null && c.Bin.ProductContracts.Any(x => x.ContractItemId == contractItemId && x.ToDate == null && x.Deleted == false)) || c.TradeContractItemId == contractItemId);
            }
            // With this flag, collections that already have a non-empty order number keep it; only
            // null or empty ones are filled.
            if (updateMissingReferencesOnly)
            {
                entityCollections = entityCollections.Where(c => (c.CustomerOrderNo == null || c.CustomerOrderNo == ""));
            }
            foreach (var collection in entityCollections)
            {
                collection.CustomerOrderNo = orderRef;
                collection.LastModified = DateTime.Now;
                collection.LastModifiedBy = user;
                // Each updated collection gets a log entry under the contract's account and
                // address, with the collection id as the reference.
                LoggedDataHelper.Log(LogAction.Update, $"Contract { (contractItemId != null ? " Item " : "")} Function Customer Order No updated to '{orderRef}'", contractRecord.AccountId, contractRecord.AddressId, collection.Id.ToString(), LogType.SiteUsage, dc, true);

            }
            // All collection updates are saved in one call after the loop.
            dc.SubmitChanges();
        }

        /// <summary>
        /// Completes every undeleted collection on a round, skipping those whose contract item has
        /// ExcludeAutoAgencyCompletion set. The completion time is now, or the round's date when
        /// agencyUseRoundDate is set and that date can be found. Collections already completed are
        /// passed over inside CompleteCollection, so running this twice changes nothing the second
        /// time.
        /// </summary>
        public static void CompleteCollectionsFromRound(long roundId, bool agencyUseRoundDate, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore)
        {
            DateTime CompleteTime = DateTime.Now;
            // The round date is only used when it is found; otherwise CompleteTime stays at the
            // moment the method started.
            if (agencyUseRoundDate)
            {
                var roundDate = RoundHelper.GetRoundDateFromId(roundId, dc);
                if (roundDate != null)
                {
                    CompleteTime = (DateTime)roundDate;
                }
            }
            var entityCollections = dc.Collections.Where(a => a.RoundId == roundId && a.Deleted == false);
            foreach (var collection in entityCollections)
            {
                // The contract item is resolved per collection through GetTradeContractItem, which
                // loads the collection again by id.
                TradeContractItem tradeContractItem = GetTradeContractItem( collection.Id, dc);
                if (tradeContractItem != null && tradeContractItem.ExcludeAutoAgencyCompletion)
                {

                }
                else
                {
                    // Completed with no vehicle, with the bin's RFID copied and an empty ticket
                    // number; each call saves separately.
                    CompleteCollection(collection.Id, CompleteTime, null, true, "", user, dc, dcStore);
                }
            }
            // One log entry is written for the whole round, under the round generation task type.
            LoggedDataHelper.Log(LogAction.Insert, "Round Auto-Complete for " + roundId.ToString(), null, null, 
                roundId.ToString(), LogType.RoundGenerationTasks, dc, true);
        }


        /// <summary>
        /// Marks one collection as collected and completed, then raises its charges and weight
        /// alerts. It does nothing when the id is missing or the row already has a
        /// CompletedCollection, so a second call for the same id changes nothing. Each stage is
        /// timed through LogStopWatch checkpoints.
        /// </summary>
        public static void CompleteCollection(long collectionId, DateTime? completedTimestamp, int? vehicleId, bool copyRFIDFromBinToCollection, string associatedTicketNom, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore)
        {
            LogStopWatch lsw = new LogStopWatch(LogHelper.MyLog, "CompleteCollection", "", DateTime.Now, collectionId.ToString(), "", "", dc);
            Collection coll = dc.Collections.SingleOrDefault(c => c.Id == collectionId);
            lsw.CheckPoint($"Done dc.Collections.SingleOrDefault(c => c.Id == collectionId);");
            if (coll != null && coll.CompletedCollection == null)
            {
                coll.Collected = true;
                // Timestamp, VehicleId and AssociatedTicketNo are overwritten with whatever is
                // passed, null included.
                coll.Timestamp = completedTimestamp;
                coll.VehicleId = vehicleId;
                coll.AssociatedTicketNo = associatedTicketNom;
                if (copyRFIDFromBinToCollection &&  coll.Bin != null) coll.RFID = coll.Bin.RFID;

                // Creating this CompletedCollection row is what fills CompletedCollectionId on
                // save, and that id is what the other queries in this class test to decide whether
                // a collection is completed.
                coll.CompletedCollection = new CompletedCollection() { Created = DateTime.Now, CreatedBy = user };
                lsw.CheckPoint($"Calling OnStopHelper.IsOnStop(...");
                coll.OnStop = OnStopHelper.IsOnStop(coll.AddressId, coll.AccountId, dc);
                lsw.CheckPoint($"Called OnStopHelper.IsOnStop(...");

                // Saved before the max-collections count so that this collection is already
                // counted as completed by IsUnderMaxCollections.
                dc.SubmitChanges();

                lsw.CheckPoint($"Done dc.SubmitChanges()");

                //Behaviour for course always only make a transaction if undermaxcollections else allow payByOverWeight and completion charge and all normal completion process
                MaxCollectionsBehaviour mcBehaviour = (MaxCollectionsBehaviour)Enum.Parse(typeof(MaxCollectionsBehaviour), SettingsHelper.LoadSettingWithDefault("trademaxcollectionsbehaviour", "0", dc));
                lsw.CheckPoint($"Created mcBehaviour");

                //is contract under max collections - if setting set to create single transaction
                bool underMax = IsUnderMaxCollections(coll, dc);
                lsw.CheckPoint($"Done IsUnderMaxCollections");

                // The trademaxcollectionsbehaviour setting (default "0") is parsed into the enum.
                // The condition is the same as underMax || behaviour != 0: a value of 0 blocks the
                // transaction once the item is over its maximum, and any other value lets it go
                // ahead. For example, with MaxCollections 10 and this being the 11th completed
                // collection, underMax is false, so with behaviour 0 only the log line below is
                // written.
                if (underMax || (!underMax && (int)mcBehaviour != 0))
                {
                    CollectionCreateTransaction(coll.OneOff, (coll.BinId != null), coll.Id, coll.BinId, coll.NetWeight, user, dc, dcStore);
                    lsw.CheckPoint($"Done CollectionCreateTransaction");
                }
                else
                {
                    // Records why no charge was raised, naming the under-max result and the
                    // behaviour value.
                    String str = String.Format("Collection completed without transaction, Under Max: {0}, Behaviour: {1}", underMax ? "Yes" : "No", mcBehaviour.ToString());
                    LogHelper.Log(LogAction.Update, str, null, null, coll.Id.ToString(), LogType.SiteUsage, dc);
                    lsw.CheckPoint(str);
                }

                // Email any bins that have alerts
                if (coll.NetWeight != null && coll.NetWeight > 0)
                {
                    // Alerts and notifications only run for a positive net weight; a null or zero
                    // weight skips both.
                    SendContainerWeightAlerts(coll, dc);
                    lsw.CheckPoint($"Sent ContainerWeightAlerts");
                    SendContainerWeightNotifications(coll, user, dc, dcStore);
                    lsw.CheckPoint($"Sent ContainerWeightNotifications");
                }
            }
            // The stopwatch is stopped whether or not the collection was completed.
            lsw.Stop("");
        }

        /// <summary>
        /// Emails a pay-by-weight overweight alert for a collection when the
        /// tradeoverweightbinalertenable setting is on (default false) and an item is given. The
        /// recipient is the contact override email for the contract's account and address when one
        /// exists, otherwise the item's PBWEmail. The body comes from a settings template whose @
        /// placeholders are replaced with contract, collection, round and company values.
        /// </summary>
        public static void SendPBWAlert(long collectionId, TradeContractItem tradeContractItem, decimal? overrideNetWeight, ZalroniaDataContext dc)
        {
            bool enable = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeoverweightbinalertenable", dc), false);

            if (tradeContractItem != null && enable)
            {
                string overrideEmail = ContactHelper.CheckForOverrideEmail(tradeContractItem.TradeContract.AccountId, tradeContractItem.TradeContract.AddressId, ModuleType.Trade, dc);

                // override email first
                var to = !string.IsNullOrEmpty(overrideEmail) ? overrideEmail : tradeContractItem.PBWEmail; 
                
                // Optional bcc list, subject and body template, all read from settings.
                string bcc = SettingsHelper.LoadSetting("tradeoverweightbinemailbcc", dc);
                string subject = SettingsHelper.LoadSetting("tradeoverweightbinemailsubject", dc);
                string text = SettingsHelper.LoadSetting("tradeoverweightbinemailcontent", dc);
                // Contract-level placeholders are replaced first; these need only the item and its
                // contract.
                var message = text;
                message = message.Replace("@account", tradeContractItem.TradeContract.Account.Name);
                message = message.Replace("@address", tradeContractItem.TradeContract.Address.Name);
                message = message.Replace("@contractno", tradeContractItem.TradeContract.ContractNo);
                message = message.Replace("@product", tradeContractItem.Product != null ? tradeContractItem.Product.Code : "");
                // Collection-level placeholders are only replaced when the collection is found;
                // otherwise they stay in the text as typed.
                Collection coll = dc.Collections.FirstOrDefault(c => c.Id == collectionId);
                if (coll != null)
                {
                    message = message.Replace("@wastetype", ProductHelper.GetProductCode(coll.WasteTypeId, dc));
                    // The collection id is used as the ticket number.
                    message = message.Replace("@ticketno", collectionId.ToString());
                    // use the override weight when supplied, else the stored weight from database
                    message = message.Replace("@binweight",
                        "" + string.Format("{0:0.00}", (overrideNetWeight != null ? overrideNetWeight : coll.NetWeight)) + "");
                    // @binweight takes the override weight when given, else the stored net weight,
                    // with two decimals (1234.5 becomes "1234.50"). @allowanceweight uses the "00"
                    // format, so 7 becomes "07" and 250 stays "250".
                    message = message.Replace("@allowanceweight",
                        "" + string.Format("{0:00}", tradeContractItem.PBWAbove) + "");
                    // The driver code comes from the round's driver first, then from the
                    // collection's own driver, and is otherwise empty; the vehicle registration
                    // below follows the same order.
                    message = message.Replace("@driver",
                        (coll.Round != null && coll.Round.Driver != null ? coll.Round.Driver.Code : (coll.DriverId != null ? coll.Driver.Code : "")));//round bit needed for live
                    message = message.Replace("@vehicle",
                        (coll.Round != null && coll.Round.Vehicle != null ? coll.Round.Vehicle.Registration : (coll.VehicleId != null ? coll.Vehicle.Registration : "")));//round bit needed for live
                    message = message.Replace("@roundname",
                        (coll.RoundId != null ? coll.Round.Description : ""));
                    // The round date is written with the default DateTime text, time of day
                    // included.
                    message = message.Replace("@rounddate", (coll.RoundId != null ? Convert.ToString(coll.Round.Date) : ""));
                    message = message.Replace("@mobiletimecomplete", Convert.ToString(coll.MobileTimeComplete));
                    message = message.Replace("@deliverypostcode", coll.Address != null ? coll.Address.Postcode : "");
                    //pick company by coll>round>bin>product>wastetype
                    var compCode = FenbeNia.Modules.Trade.TradeHelper.GetCompanyCodeForJob(coll, dc);
                    // Company placeholders are filled from the company chosen for this job.
                    message = Common.CompanyHelper.ReplaceCompanyTags(message, CompanyHelper.GetCompanyDetails("", compCode, dc));
                }
                // The collection id is the lookup id stored with the sent mail.
                var email = new MailHelper.EmailParameters()
                {
                    Type = Core.EmailType.ContainerWeightAlert,
                    LookupId = Convert.ToString(collectionId),//required for mobile letter named after collection when sent
                    LogMailSend = true,
                    MailMessage = new MailMessage()
                    {
                        Subject = (!string.IsNullOrEmpty(subject)) ? subject : "PBW Overweight Alert",
                        Body = message,
                        Priority = MailPriority.Normal,
                    }
                };

                // To is filled from the override address or the PBW email, through
                // MailHelper.AddAddresses.
                MailHelper.AddAddresses(email.MailMessage.To, to);

                if (!string.IsNullOrEmpty(bcc))
                {
                    MailHelper.AddAddresses(email.MailMessage.Bcc, bcc);
                }

                // The company code for the job is worked out again here to choose the sending
                // company.
                MailHelper.EmailAcknowlegment ea = FenbeNia.MailHelper.SendMail(email, FenbeNia.Modules.Trade.TradeHelper.GetCompanyCodeForJob(coll, dc), dc);
            }
        }

        /// <summary>
        /// Replaces the container weight placeholders in a subject or body template with the
        /// collection's product, waste type, net weight, the alert's thresholds, the delivery
        /// address lines, and the round details. Blank or whitespace-only input gives an empty
        /// string. A null net weight or threshold becomes empty text, since ToString on an empty
        /// nullable returns "".
        /// </summary>
        public static string ReplaceContainerWeightAlertTags(string content, Collection collection, ContainerWeightAlert alert, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(content))
            {

                content = content.Replace("@product", collection.Product != null ? collection.Product.Code : "");
                content = content.Replace("@wastetype", collection.WasteTypeId != null ? ProductHelper.GetProductCode(collection.WasteTypeId, dc) : "");
                content = content.Replace("@netweight", collection.NetWeight.ToString());
                content = content.Replace("@alertunderkgs", alert.LowerThreshold != null ? alert.LowerThreshold.ToString() : "");
                content = content.Replace("@alertabovekgs", alert.UpperThreshold != null ? alert.UpperThreshold.ToString() : "");
                content = content.Replace("@delivery1", collection.Address != null ? collection.Address.Line1 : "");
                content = content.Replace("@delivery2", collection.Address != null ? collection.Address.Line2 : "");
                content = content.Replace("@deliverypostcode", collection.Address != null ? collection.Address.Postcode : "");
                content = content.Replace("@rounddescription", collection.Round != null ? collection.Round.Description : "");
                // The collection date is only filled for collections on a round that has a date.
                content = content.Replace("@collectiondate", collection.Round != null && collection.Round.Date != null ? collection.Round.Date.ToString() : "");
                return content;
            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// Emails one container weight alert when the tradecontainerweightalertemailto setting has
        /// recipients. The alert used is the first live, undeleted one for the collection's product
        /// and waste type whose band the net weight falls outside. For example, with thresholds 50
        /// and 500, a weight of 620 matches on the upper side and 30 on the lower side, while 200
        /// matches neither. A null threshold never matches in the SQL comparison, so that side
        /// cannot trigger.
        /// </summary>
        public static void SendContainerWeightAlerts(Collection collection, ZalroniaDataContext dc)
        {
            string to = SettingsHelper.LoadSetting("tradecontainerweightalertemailto", dc);

            if (!string.IsNullOrEmpty(to))
            {
                var alert = dc.ContainerWeightAlerts.Where(a => a.Live == true &&
                                                                !a.Deleted &&
                                                                a.ProductId == collection.ProductId &&
                                                                a.WasteTypeId == collection.WasteTypeId &&
                                                                (    a.UpperThreshold < collection.NetWeight ||
                                                                a.LowerThreshold > collection.NetWeight)).FirstOrDefault();

                // No matching alert means no email; only the first match is used even when several
                // alerts apply.
                if (alert != null)
                {
                    string subject = CollectionHelper.ReplaceContainerWeightAlertTags(SettingsHelper.LoadSetting("tradecontainerweightalertsubject", dc), collection, alert, dc);
                    string text = CollectionHelper.ReplaceContainerWeightAlertTags(SettingsHelper.LoadSetting("tradecontainerweightalertbody", dc), collection, alert, dc);

                    var email = new MailHelper.EmailParameters()
                    {
                        Type = Core.EmailType.ContainerWeightAlert,
                        LookupId = Convert.ToString(collection.Id),//required for mobile letter named after collection when sent
                        LogMailSend = true,
                        MailMessage = new MailMessage()
                        {
                            Subject = (!string.IsNullOrEmpty(subject)) ? subject : "Container Weight Alert",
                            Body = text,
                            Priority = MailPriority.Normal,
                        }
                    };
                    // Recipients come straight from the setting; the subject falls back to a fixed
                    // text when the template is empty.
                    MailHelper.AddAddresses(email.MailMessage.To, to);
                    MailHelper.EmailAcknowlegment ea = FenbeNia.MailHelper.SendMail(email, FenbeNia.Modules.Trade.TradeHelper.GetCompanyCodeForJob(collection, dc), dc);
                }

            }
        }


        /// <summary>
        /// Raises in-app notifications for an out-of-band container weight, using the same alert
        /// lookup as SendContainerWeightAlerts. It runs only when the setting named
        /// nottificationsenabled is on (default false). Recipients come from the comma-separated
        /// tradeOverweightBinCollUsers setting, and a CRM case can also be opened.
        /// </summary>
        public static void SendContainerWeightNotifications(Collection collection, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore)
        {
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nottificationsenabled", dc), false))
            {
                var alert = dc.ContainerWeightAlerts.Where(a => a.Live == true &&
                                                                !a.Deleted &&
                                                                a.ProductId == collection.ProductId &&
                                                                a.WasteTypeId == collection.WasteTypeId &&
                                                                (a.UpperThreshold < collection.NetWeight ||
                                                                a.LowerThreshold > collection.NetWeight)).FirstOrDefault();
                if (alert != null)
                {
                    // The user list is split on commas; an empty list means nothing is sent and no
                    // case is made.
                    var users = StringHelper.ConvertToList(SettingsHelper.LoadSetting("tradeOverweightBinCollUsers", dc), ',');
                    if (users.Count > 0)
                    {
                        // The contract is taken from the bin's live product contract; when none is
                        // found, the contact rows and the contract link stay empty.
                        var contract = dc.ProductContracts
                            .Where(a => a.ToDate == null && a.Deleted == false && a.BinId == collection.BinId && a.TradeContractItem != null && a.TradeContractItem.ContractId != null)
                            .Select(a => a.TradeContractItem.TradeContract).FirstOrDefault();

                        var customerName = "";
                        var customerTelephone = "";
                        var contractLinkString = "";
                        if (contract != null)
                        {
                            customerName = $"<tr><td>Contact Name</td><td>{contract.Contact}</td></tr>";
                            customerTelephone = $"<tr><td>Contact Tel</td><td>{contract.Telephone}</td></tr>";
                            contractLinkString = $"<a href='/Modules/Trade/Contracts/Contract.aspx?id={contract.Id}'>Contract</a> | ";
                        }

                        // Above the upper threshold picks the "more than" wording, anything else
                        // the "less than" wording. For example, upper 500 and weight 620 give "620
                        // (more than alert threshold of 500)".
                        bool UpperLimit = alert.UpperThreshold < collection.NetWeight;
                        string weightText = String.Format("{0} ({1})", collection.NetWeight, (UpperLimit ? "more than alert threshold of " + alert.UpperThreshold.ToString() : "less than alert threshold of " + alert.LowerThreshold.ToString()));
                        string title = string.Format("Bin Collection Weight Alert Raised");
                        // Placeholders are positional: 0 to 11 fill the table cells and links in
                        // the order of the arguments below, and 12 and 13 are the optional contact
                        // rows.
                        string message = string.Format("<table class='genericTable'>" +
                                            "<tr><td>Date</td><td>{8}</td></tr>" +
                                            "<tr><td>Vehicle</td><td>{0}</td></tr>" +
                                            "<tr><td>Driver</td><td>{1}</td></tr>" +
                                            "<tr><td>Round</td><td>{2}</td></tr>" +
                                            "<tr><td>Weight</td><td class='highlight'>{3}</td></tr>" +
                                            "<tr><td>Product</td><td>{11}</td></tr>" +
                                            "<tr><td>Account</td><td>{9}</td></tr>" +
                                            "<tr><td>Address</td><td>{4}, {5}</td></tr>" +
                                            "{12}" + //optional
                                            "{13}" + //optional
                                            "<tr><td><br/></td><td></td></tr>" +
                                            "<tr><td colspan='2'>{10}<a href='/Modules/Trade/Rounds/Operations/CollectionDetails.aspx?id={6}'>Collection</a> | <a href='/Customers/Addresses/AddressDetails.aspx?AddressId={7}'>Address</a></td></tr>" +
                                            "</table>",

                                            collection.Round != null && collection.Round.Vehicle != null ? collection.Round.Vehicle.Registration : "", //0
                                            collection.Round != null && collection.Round.Driver != null ? collection.Round.Driver.Name : "",
                                            collection.Round != null ? collection.Round.Description : "",
                                            weightText,
                                            collection.Address != null ? collection.Address.Name : "",
                                            collection.Address != null ? collection.Address.Line1 : "",//5
                                            collection.Id,
                                            collection.AddressId,
                                            collection.Round != null ? collection.Round.Date.Value.ToShortDateString() : "",
                                            collection.Account != null ? collection.Account.AccountNo : "",
                                            contractLinkString,//10
                                            collection.Product != null ? collection.Product.Code : "",
                                            customerName,
                                            customerTelephone

                                            );

                        // One notification per listed user, each carrying the collection id as its
                        // reference.
                        foreach (String u in users)
                        {
                            NotificationHelper.Add(NotificationType.PedalBowserAlert, collection.Id.ToString(), null, title, message, u, "", dc);
                        }

                        // Case creation is a separate setting, off by default; the case is given
                        // every listed user.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("noticecreatecontainerweightcase", dc), false))
                        {
                            FenbeNia.CRM.Cases.CaseHelper.CreateNotificationCase(NotificationType.PedalBowserAlert, collection.Id.ToString(), DateTime.Now, title, "<div id='divNotification'>" + message + "</div>", string.Join(",", users), user, dc, dcStore);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Chooses which transactions to raise for a completed collection and returns the id from
        /// the last one created, or null when none is. The event type is SingleCollectionCompletion
        /// for one-offs and TradeCollection otherwise. A one-off without a bin is charged on its
        /// product alone. A bin with a live product contract follows the item's CreateInvoiceData
        /// setting. Anything else gets a single plain transaction.
        /// </summary>
        public static long? CollectionCreateTransaction(bool oneOffCollection, bool hasBinId, long collectionId, int? binId, decimal? netweight, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore)
        {
            LogStopWatch lsw = new LogStopWatch(LogHelper.MyLog, "CollectionCreateTransaction", "", DateTime.Now, collectionId.ToString(), binId.HasValue ? binId.ToString() : "", "", dc);

            Zalronia.Core.Transaction.EventType eventType = oneOffCollection ? Zalronia.Core.Transaction.EventType.SingleCollectionCompletion : Zalronia.Core.Transaction.EventType.TradeCollection;
            long? retVal = null;
            //if we dont know the bin id - transaction is based on the product
            if (oneOffCollection && hasBinId == false)
            {
                lsw.CheckPoint($"Going to TransactionHelper.CreateTransaction oneOffCollection && hasBinId == false");
                // Created with charge type 0 and default parameters, so pricing is left to
                // TransactionHelper.
                retVal = TransactionHelper.CreateTransaction(collectionId, eventType, 0, new TransactionHelper.TransactionParamaters(), user, dc, dcStore);
                lsw.CheckPoint($"Done TransactionHelper.CreateTransaction oneOffCollection && hasBinId == false");
            }
            else
            {
                // A non-one-off collection flagged as having no bin still reaches here and, with
                // binId null, falls through to the plain transaction below.
                if (binId.HasValue)
                {
                    lsw.CheckPoint($"binId.HasValue");
                    // The bin's first undeleted, unended product contract; with no ordering, the
                    // database decides which one is returned when there are several.
                    var pc = dc.ProductContracts.FirstOrDefault(a => a.BinId == binId.Value && a.Deleted == false && a.ToDate.HasValue == false);
                    lsw.CheckPoint($"done dc.ProductContracts.FirstOrDefault");
                    if (pc != null)
                    {
                        // Invoice-data items get the main transaction, an optional pay-by-weight
                        // charge and an optional completion charge, in that order.
                        if (pc.TradeContractItem.CreateInvoiceData)
                        {
                            lsw.CheckPoint($"Going to CheckForEmptyBinChargesBeforeCollection");
                            //Check for existing empty bin charges - delete it if all related to this contract in 100 percent state
                            CheckForEmptyBinChargesBeforeCollection(pc.TradeContractItem, collectionId, user, dc);
                            lsw.CheckPoint($"Done CheckForEmptyBinChargesBeforeCollection");
                            lsw.CheckPoint($"About to //save main transaction first");
                            // Created after the empty-bin check, so an uninvoiced empty bin charge
                            // on this collection has already been removed when the item is set at
                            // 100%.
                            retVal = TransactionHelper.CreateTransaction(collectionId, eventType, 0, new TransactionHelper.TransactionParamaters(), user, dc, dcStore);
                            lsw.CheckPoint($"Done //save main transaction first");
                            // Pay-by-weight needs a weight; its transaction id is not put into
                            // retVal.
                            if (netweight != null)
                            {
                                lsw.CheckPoint($"About to PayByOverweightCheck");
                                PayByOverweightCheck(collectionId, netweight, pc, true, user, dc, dcStore);
                                lsw.CheckPoint($"Done PayByOverweightCheck");
                            }

                            if (pc.TradeContractItem.ProductCompleteId != null)
                            {
                                // The completion charge is skipped for contract-invoice contracts
                                // unless the collection is a one-off; when it is raised, retVal
                                // becomes its id.
                                if (!(FenbeNia.Invoice.InvoiceBase.IsContractInvoice(pc.TradeContractItem.TradeContract.InvoiceTypeId)) || oneOffCollection)
                                {
                                    //if 0 still create the transaction to automate the invoice line - credit controllers not keen on recalcing totals once marked as complete
                                    decimal price = pc.TradeContractItem.ProductCompletePPU != null ? pc.TradeContractItem.ProductCompletePPU.Value : 0;
                                    //Changed text of allocated notes to user-friendly message as these notes are visible on perspective contact line in trade invoicing module
                                    string notes = $"Bin completion charge {string.Format("{0:C}", pc.TradeContractItem.ProductCompletePPU)}";
                                    // For a ProductCompletePPU of 12.5 the note reads "Bin
                                    // completion charge" followed by 12.5 in the current culture's
                                    // currency format. A null PPU gives price 0 and no amount in
                                    // the note.
                                    retVal = TransactionHelper.CreateTransaction(collectionId, Zalronia.Core.Transaction.EventType.BinCompletionCharge, 0, new TransactionHelper.TransactionParamaters() { OverridePrice = price, OverrideNotes = notes }, user, dc, dcStore);
                                    lsw.CheckPoint($"Done TransactionHelper.CreateTransaction(collectionId, EventType.BinCompletionCharge");
                                }
                                else
                                {
                                    lsw.CheckPoint($"Not IsContractInvoice");
                                }

                            }
                            else
                            {
                                lsw.CheckPoint($"Not productContract.TradeContractItem.ProductCompleteId.HasValue");
                            }
                        }
                        else
                        {
                            // Items without invoice data only ever get linked-item transactions,
                            // and retVal stays null on this path.
                            if (pc.ContractItemId.HasValue)
                            {
                                //Contract item setup only for transactions
                                //Look for linked item then add additional transaction line to collection - regulations limited to one per day per linked setup
                                if (dc.TradeContractItemLinks.Any(a => a.Deleted == false && a.TradeContractItemId == pc.ContractItemId))
                                {
                                    //Add a transaction against the linked item
                                    GenerateLinkedTradeContractItemTransactions(pc.ContractItemId.Value, collectionId, user, dc, dcStore);
                                    lsw.CheckPoint($"GenerateLinkedTradeContractItemTransactions");
                                }
                                else
                                {
                                    lsw.CheckPoint($"No dc.TradeContractItemLinks.Any");
                                }
                            }
                            else
                            {
                                lsw.CheckPoint($"Here");
                            }
                        }
                    }
                    else
                    {
                        // A bin with no live product contract is charged with a plain transaction.
                        retVal = TransactionHelper.CreateTransaction(collectionId, eventType, 0, new TransactionHelper.TransactionParamaters(), user, dc, dcStore);
                    }
                }
                else
                {
                    retVal = TransactionHelper.CreateTransaction(collectionId, eventType, 0, new TransactionHelper.TransactionParamaters(), user, dc, dcStore);
                }
            }            
            
            
            lsw.Stop("");

            return retVal;
        }

        /// <summary>
        /// Raises a pay-by-weight overweight transaction when the contract item has PayByWeight
        /// set, has both PBWAbove and PBWRate, and has no PBWTimePeriod. It returns 0 when no
        /// transaction is created. Net weight arrives in kilograms and is converted to tonnes when
        /// the item is priced per ton. The charge is the excess weight times the rate, or a banded
        /// price when price banding is on and bands are found.
        /// </summary>
        public static long? PayByOverweightCheck(long collectionId, decimal? netweight, ProductContract productContract, bool sendAlert, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore)
        {
            long? transId = 0;
            //add a transaction if necessary
            if (productContract.TradeContractItem.PayByWeight && productContract.TradeContractItem.PBWAbove != null && productContract.TradeContractItem.PBWRate != null && productContract.TradeContractItem.PBWTimePeriod == null)
            {
                #region check over set weight
                bool overweight = false;
                decimal total = 0;
                String overweightNotes = "";
                bool PriceBandingEnabledBin = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceenenablepricebanding", dc), false);
                Prices.PriceHelper.PriceBandingData pbData = null;
                decimal bincharge = 0;
                if (productContract.TradeContractItem.PBWPayPerTon)
                {
                    // For example, 2350 kg becomes 2.35 when PBWPayPerTon is set, and that
                    // converted value is used from here on.
                    netweight = netweight / 1000;//convert kgs to tonnes contract item PBW set to ton
                }
                // A null weight fails this comparison, so no charge and no alert follow.
                if (netweight > productContract.TradeContractItem.PBWAbove)
                {
                    // The excess over the allowance: with PBWAbove 2 and a weight of 2.35,
                    // bincharge is 0.35, and at a rate of 80 the unbanded total is 28.
                    bincharge = (netweight.Value - productContract.TradeContractItem.PBWAbove.Value);
                    if (PriceBandingEnabledBin)
                    {
                        //does PBW setting have any banding setup
                        int? bandingPeriod = productContract.TradeContractItem.PriceBandings.Where(x => !x.Deleted)?.Select(x => x.BandingPeriodId)?.FirstOrDefault();

                        // Cumulative and fixed banding each price the excess quantity, with
                        // PBWRate passed for both the account price and the cash price.
                        if (bandingPeriod == (int)Zalronia.Core.PriceBandingPeriod.CumulativeJob)
                        {
                            pbData = Prices.PriceHelper.GetCumulativeBandsQuantityProductPrice(Core.PriceBandingType.TradeContractItem, productContract.TradeContractItem.Id, bincharge, productContract.TradeContractItem.PBWRate, productContract.TradeContractItem.PBWRate, null, user, dc);
                        }
                        else if (bandingPeriod == (int)Zalronia.Core.PriceBandingPeriod.FixedJob)
                        {
                            pbData = Prices.PriceHelper.GetFixedBandsQuantityProductPrice(Core.PriceBandingType.TradeContractItem, productContract.TradeContractItem.Id, bincharge, productContract.TradeContractItem.PBWRate, productContract.TradeContractItem.PBWRate, null, user, dc);
                        }

                        if (pbData != null)
                        {
                            // Cash sales accounts take the cash total and others the account
                            // total; a null total counts as 0.
                            if (productContract.TradeContractItem.TradeContract.Account.CashSalesAc)
                            {
                                total = pbData.CashTotal ?? 0;
                            }
                            else
                            {
                                total = pbData.AccountTotal ?? 0;
                            }
                        }
                        else
                        {
                            // Banding is enabled but no band data came back, so the plain rate is
                            // used.
                            total = bincharge * productContract.TradeContractItem.PBWRate.Value;
                        }
                    }
                    else
                    {
                        total = bincharge * productContract.TradeContractItem.PBWRate.Value;
                    }

                    // The rate shown is the banded unit price (total over excess) when a band
                    // price was found, else PBWRate. For example, a banded total of 30 over an
                    // excess of 0.35 shows about 85.71.
                    overweightNotes = $"Bin overweight by {bincharge}, total nett lift was {netweight.Value}, rate: {(pbData != null && pbData.BandPriceFound ? (total / bincharge) : productContract.TradeContractItem.PBWRate.Value)} * {bincharge}={string.Format("{0:C}", total)}, by ton: {(productContract.TradeContractItem.PBWPayPerTon ? "yes" : "no")}";
                    overweight = true;
                    if (sendAlert)
                    {
                        // The alert is sent with no override weight, so the email shows the stored
                        // net weight rather than the converted value.
                        SendPBWAlert(collectionId, productContract.TradeContractItem, null, dc);
                    }
                }

                //check buy thru
                if (productContract.TradeContractItem.CHPBWAbove != null && productContract.TradeContractItem.CHPBWRate != null)
                {
                    // The buy-through figures only extend the notes text, which is used only when
                    // the bin is overweight; they use the possibly converted weight, and the units
                    // can come out negative when the weight is below CHPBWAbove.
                    decimal CHchargeUnits = 0;
                    CHchargeUnits = (netweight.Value - productContract.TradeContractItem.CHPBWAbove.Value);
                    decimal CHtotal = CHchargeUnits * productContract.TradeContractItem.CHPBWRate.Value;
                    overweightNotes = overweightNotes + $", buy rate: {productContract.TradeContractItem.CHPBWRate.Value} * {CHchargeUnits}={string.Format("{0:C}", CHtotal)}, by ton: {(productContract.TradeContractItem.PBWPayPerTon ? "yes" : "no")}";
                }
                #endregion
                //create the transaction if necessary - if we have banding then we are using banded price for only the charge
                if (overweight)
                {
                    // With a band price the unit price becomes total over excess and is marked as
                    // banded; otherwise PBWRate is sent. The notes built above go with it.
                    bool hasactiveBandingPrice = pbData != null && pbData.BandPriceFound;
                    transId = TransactionHelper.CreateTransaction(collectionId, Core.Transaction.EventType.BinCompletionOverweight, 0, new TransactionHelper.TransactionParamaters() { OverridePrice = hasactiveBandingPrice ? (total / bincharge) : productContract.TradeContractItem.PBWRate, OverrideNotes = overweightNotes, IsBandedPrice = hasactiveBandingPrice }, user, dc, dcStore);

                    if (PriceBandingEnabledBin)
                    {
                        if (pbData != null && pbData.BandLogIds.Any())
                        {
                            //find new transaction and save log id and supplied id against it.
                            var retId = dc.TransactionItems.Where(a => a.TransactionId == transId && !a.Deleted).Select(a => a.Id).FirstOrDefault();
                            if (retId != 0)
                            {
                                // Ties the band log ids used for the price to that transaction
                                // item.
                                Prices.PriceHelper.LinkPriceBandWithTransactionItem(retId, pbData.BandLogIds, dc);
                            }
                        }
                    }
                }

            }
            return transId;
        }

        /// <summary>
        /// When the item has empty charging on and EmptyMinCount is exactly 100, removes an
        /// uninvoiced empty bin charge already raised against this collection. Both the item and
        /// its parent transaction are flagged as deleted. Only the first such item found is
        /// removed.
        /// </summary>
        public static void CheckForEmptyBinChargesBeforeCollection(TradeContractItem contractItem, long collectionId, string user, ZalroniaDataContext dc)
        {
            //If PBEnabled and Empty Enabled and percent setting set to 100
            if (contractItem.EmptyEnabled && contractItem.EmptyMinCount != null && contractItem.EmptyMinCount == 100)
            {
                //Check for existence of transaction
                var transaction = dc.TransactionItems.FirstOrDefault(a => a.Transaction.EventTypeId == (int)Core.Transaction.EventType.EmptyBinCharge &&
                                                                    a.Deleted == false &&
                                                                    a.Transaction.Deleted == false &&
                                                                    a.Transaction.CollectionId == collectionId &&
                                                                    a.InvoiceId == null);
                if (transaction != null)
                {
                    transaction.Deleted = true;
                    transaction.LastModified = DateTime.Now;
                    transaction.LastModifiedBy = user;
                    transaction.Transaction.Deleted = true;
                    transaction.Transaction.LastModified = DateTime.Now;
                    transaction.Transaction.LastModifiedBy = user;
                    // Saved before the log entry so the removal is stored even if the collection
                    // lookup below finds nothing.
                    dc.SubmitChanges();
                    // The collection is loaded again only to get the account and address for the
                    // log.
                    var coll = dc.Collections.FirstOrDefault(a => a.Id == collectionId);

                    LoggedDataHelper.Log(LogAction.Delete, String.Format("CollectionId: {0} empty bin charge deleted due to coll complete and contract item set as 100%", collectionId), coll.AccountId, coll.AddressId, collectionId.ToString(), LogType.SiteUsage, dc, true);

                }
            }
        }

        /// <summary>
        /// Adds a TradeCollection transaction for a collection whose contract item is linked to an
        /// invoice item, limited per day. It takes the first link. When the linked item's
        /// LinkedBuildType is 0, it counts that day's undeleted transactions across every item
        /// linked to the same invoice item, and adds one more only while the count is below
        /// QtyOfBins. For example, with QtyOfBins 1, the first collection that day is charged and
        /// later ones are not.
        /// </summary>
        private static void GenerateLinkedTradeContractItemTransactions(int tradeContractItemId, long collectionId, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore)
        {
            //Get linked contract item - only check primary contract not also company contracts etc
            var linkedPaymentItemId = dc.TradeContractItemLinks.Where(a => a.Deleted == false && a.TradeContractItemId == tradeContractItemId).Select(a => a.TradeContractItemInvoiceItemId).FirstOrDefault();
            // FirstOrDefault yields null when the item has no undeleted link, and then nothing is
            // done.
            if (linkedPaymentItemId != null) //There is a link
            {
                // The collection's round date sets which day is counted, and the linked item
                // supplies the build type and QtyOfBins.
                var coll = dc.Collections.FirstOrDefault(a => a.Id == collectionId);
                var linkedItem = dc.TradeContractItems.FirstOrDefault(a => a.Id == linkedPaymentItemId);
                if (coll != null && linkedItem != null && linkedItem.LinkedBuildType == 0) //LinkedBuildType 0 - check transactions by min qty only i.e. min of 1/day etc
                {
                    var contractItemIds = dc.TradeContractItemLinks.Where(a => a.Deleted == false && a.TradeContractItemInvoiceItemId == linkedPaymentItemId).Select(a => Convert.ToInt64(a.TradeContractItemId.Value)).ToList<long>();
                    //Get the transaction count for linked transactions on given round date
                    var transactionCount = dc.TransactionItems.Where(a => a.Deleted == false && a.ContractItemId != null && contractItemIds.Contains(a.ContractItemId.Value) && a.Transaction.EventTimestamp.Value.Date == coll.Round.Date.Value.Date).Count();
                    // The limit is the linked item's QtyOfBins; the count covers every item
                    // sharing that invoice item, not only this collection's item.
                    if (transactionCount < linkedItem.QtyOfBins)
                    {
                        //Create new transaction against linked item no.
                        TransactionHelper.CreateTransaction(collectionId, Core.Transaction.EventType.TradeCollection, default(Core.SingleChargeType), new TransactionHelper.TransactionParamaters() ,user, dc, dcStore);
                    }
                }
            }
        }

        /// <summary>
        /// Round-level version of the linked-item charging. Each linked invoice item reached by the
        /// round's bins is handled separately. For each one, the contract item with the most
        /// collected collections on the round is chosen, and a TradeCollection transaction is
        /// created for each of that item's collected collections. For example, if item A has 3
        /// collected collections and item B has 2, only A's three get transactions.
        /// </summary>
        public static void GenerateLinkedTradeContractItemTransactionsFromRound(int roundId, string user, ZalroniaDataContext dc)
        {
            var collections = dc.Collections.Where(a => a.RoundId == roundId &&
                                                    a.Bin != null &&
                                                    a.Bin.ProductContracts.Any(c => c.ToDate == null &&
                                                                                    c.Deleted == false &&
                                                                                    c.TradeContractItem != null &&
                                                                                    c.TradeContractItem.TradeContractItemLinks1.Any(e => e.Deleted == false)));
            // Nothing is done when no collection on the round has a bin whose live contract item
            // carries an undeleted link.
            if (collections.Select(a => new { Collection = a }).Any())
            {
                // Each bin contributes the contract item of its first live product contract;
                // Distinct removes repeats.
                var contractItemIds = collections.Select(a => a.Bin.ProductContracts.FirstOrDefault(u => u.ToDate == null && u.Deleted == false).ContractItemId).Distinct();
                var linkedItemIds = dc.TradeContractItemLinks.Where(a => a.Deleted == false && contractItemIds.Contains(a.TradeContractItemId)).Select(a => a.TradeContractItemInvoiceItemId).Distinct();

                // Every invoice item linked from those contract items is handled in turn.
                foreach (var id in linkedItemIds)
                {
                    // Collected collections on the round whose bin is linked to this invoice item,
                    // grouped by their first live contract item and ordered with the largest group
                    // first.
                    var grouped = from a in dc.Collections
                                  where a.RoundId == roundId &&
                                      a.Bin != null &&
                                      a.Collected == true &&
                                      a.Bin.ProductContracts.Any(c => c.ToDate == null &&
                                                                      c.Deleted == false &&
                                                                      c.TradeContractItem != null &&
                                                                      c.TradeContractItem.TradeContractItemLinks1.Any(e => e.Deleted == false && e.TradeContractItemInvoiceItemId == id))
                                  group a by new { ContractItemId = a.Bin.ProductContracts.Where(u => u.ToDate == null && u.Deleted == false).FirstOrDefault().ContractItemId } into g
                                  orderby g.Count() descending
                                  select new CollectionHelper.LinkedContractItemRoundExtractionClass()
                                  {
                                      ContractItemId = g.Key.ContractItemId,
                                      Qty = g.Count()
                                  };
                    // The largest group; when groups tie, the database decides which comes first.
                    var firstItem = grouped.FirstOrDefault();
                    if (firstItem != null)
                    {
                        //Create transactions by int qty setup for each collection
                        var collections2 = dc.Collections.Where(a => a.RoundId == roundId &&
                                                        a.Bin.ProductContracts.Any(c => c.ToDate == null &&
                                                                                        c.Deleted == false &&
                                                                                        c.ContractItemId == firstItem.ContractItemId &&
                                                                                        c.TradeContractItem != null &&
                                                                                        c.TradeContractItem.TradeContractItemLinks1.Any(e => e.Deleted == false && e.TradeContractItemInvoiceItemId == id)) && a.Collected == true);
                        // Take uses the group's own count, so every collected collection in that
                        // group is taken.
                        var colsToCreateTransactionsFor = collections2.OrderBy(a => a.Round.Date).Select(a => a.Id).Take(firstItem.Qty);
                        foreach (var colid in colsToCreateTransactionsFor)
                        {
                            // The store context is passed as null here.
                            TransactionHelper.CreateTransaction(colid, Core.Transaction.EventType.TradeCollection, default(Core.SingleChargeType), new TransactionHelper.TransactionParamaters(), user, dc, null); //No DC_Image needed as cant be called from mobile
                        }
                    }

                }
            }            
        }

        /// <summary>
        /// Single-slot overload: calls the main builder with no quantity and no time slot.
        /// </summary>
        public static Collection CreateOneOffCollection(DateTime requestedDate, int addressId, int? binId, int? productId, int? wasteTypeId, int? roundId, decimal? productPrice, decimal? productOverridePrice, decimal? chProductPrice, string notes, int? ewcCodeId, string customerOrderNo, int? outletId, int? unitOfSaleId, int? tradeContractItemId, int? actionEventId, int? roundPendingTemplateId, string username, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc, bool SignatureRequired)
        {
            return CreateOneOffCollection(requestedDate, addressId, binId, productId, wasteTypeId, roundId, productPrice, productOverridePrice, chProductPrice, notes, ewcCodeId, customerOrderNo, outletId, unitOfSaleId, tradeContractItemId, actionEventId, roundPendingTemplateId, null, null, username, dc, dcImage, mc, SignatureRequired);
        }

        /// <summary>
        /// Creates one one-off collection per time slot id, each one saved and logged on its own.
        /// An empty list creates nothing and returns an empty list; a null list throws in the
        /// foreach.
        /// </summary>
        public static List<Collection> CreateOneOffCollection(DateTime requestedDate, int addressId, int? binId, int? productId, int? wasteTypeId, int? roundId, decimal? productPrice, decimal? productOverridePrice, decimal? chProductPrice, string notes, int? ewcCodeId, string customerOrderNo, int? outletId, int? unitOfSaleId, int? tradeContractItemId, int? actionEventId, int? roundPendingTemplateId, List<int> timeSlotIds, string username, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc, bool SignatureRequired)
        {
            List<Collection> retCollections = new List<Collection>();
            foreach(var cTimeSlotId in timeSlotIds)
            {
                // Each call passes qty as null, so a contract item's SingleRecordQty can still
                // supply the quantity.
                retCollections.Add(CreateOneOffCollection(requestedDate, addressId, binId, productId, wasteTypeId, roundId, productPrice, productOverridePrice, chProductPrice, notes, ewcCodeId, customerOrderNo, outletId, unitOfSaleId, tradeContractItemId, actionEventId, roundPendingTemplateId, null, cTimeSlotId, username, dc, dcImage, mc, SignatureRequired));
            }
            return retCollections;
        }

        /// <summary>
        /// Builds a pending (Status 0) one-off collection, fills it from the arguments, then from
        /// the bin, then from the bin's live contract item, and saves it. After that it optionally
        /// adds a round-pending row and a price line. When agency mode is on and not disabled, it
        /// completes the collection at once with a transaction. Finally it tells the device when
        /// the round's vehicle is mobile.
        /// </summary>
        public static Collection CreateOneOffCollection(DateTime requestedDate, int addressId, int? binId, int? productId, int? wasteTypeId, int? roundId, decimal? productPrice, decimal? productOverridePrice, decimal? chProductPrice, string notes, int? ewcCodeId, string customerOrderNo, int? outletId, int? unitOfSaleId, int? tradeContractItemId, int? actionEventId, int? roundPendingTemplateId, int? qty, int? timeSlotId, string username, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc, bool SignatureRequired)
        {
            #region revert

            Collection ii;

            ii = new Collection()
            {
                Created = DateTime.Now,
                CreatedBy = username,
                Status = 0,//pending
            };

            ii.RequestedDate = requestedDate;
            ii.AddressId = addressId;
            // The account is looked up from the address rather than passed in.
            ii.AccountId = AccountAddressHelper.GetAccountIdForAddress(addressId, dc);
            //9/11 if (binId == null && productId == null) => are we trying to pass a bin - none existant - but needed by mobile for contractitem
            //we decided to get this sorted by the calling procedure and/or add contract info in this procedure getProductPrice et al
            ii.BinId = binId;
            ii.UnitOfSaleId = unitOfSaleId;
            ii.OutletId = outletId;
            ii.WasteTypeId = wasteTypeId;
            ii.TradeContractItemId = tradeContractItemId;
            ii.ActionEventId = actionEventId;
            ii.Qty = qty;
            ii.QtyRequested = ii.Qty;
            // The time slot entity is loaded from its id; the lookup is given a null id when no
            // slot was chosen.
            ii.TimeSlot = TimeSlotHelper.GetTimeSlotFromId(timeSlotId, dc);
            Address address = dc.Addresses.FirstOrDefault(a => a.Id == addressId);
            if (productId != null)
                ii.ProductId = productId;
            // A found bin always overrides the waste type, even one passed in: for example,
            // wasteTypeId 4 with a bin on waste type 9 gives 9. The bin's product is only used
            // when productId is null.
            if (binId != null)
            {
                Bin bin = dc.Bins.SingleOrDefault(b => b.Id == binId.Value);
                if (bin != null)
                {
                    ii.WasteTypeId = bin.WasteTypeId;
                    if (productId == null)
                    {
                        ii.ProductId = bin.ProductId;
                    }                    
                    // Takes the bin's Assisted flag unless the new row is already marked as
                    // assisted.
                    if (!ii.Assisted) ii.Assisted = bin.Assisted;
                }
            }
            ii.RoundId = roundId;

            ii.CustomerOrderNo = customerOrderNo;
            // The leg is taken from RoundHelper.GetRoundLeg for the round, with no further
            // criteria.
            if (roundId != null)
                ii.RoundLegId = RoundHelper.GetRoundLeg((int)roundId, null, null, dc).Id;

            // Every collection made here is scheduled and one-off.
            ii.Scheduled = true;
            ii.OneOff = true;
            ii.Notes = notes;
            ii.EWCCodeId = ewcCodeId;

            if (binId != null)
            {
                // The bin's live contract item only fills fields that are still empty, so values
                // passed in or taken from the bin win.
                var tradeContractItem = dc.ProductContracts.Where(a => a.Deleted == false && a.BinId == binId && a.TradeContractItem != null && a.ToDate.HasValue == false).Select(a => a.TradeContractItem).FirstOrDefault();
                if (tradeContractItem != null)
                {
                    if (ii.WasteTypeId == null)
                    {
                        ii.WasteTypeId = tradeContractItem.WasteTypeId;
                    }
                    if (ii.OutletId == null)
                    {
                        ii.OutletId = tradeContractItem.OutletId;
                    }
                    if (ii.EWCCodeId == null)
                    {
                        ii.EWCCodeId = tradeContractItem.EWCCodeId;
                    }
                    //Targeting best possible source for defaulting cuustomer order no - newest info first
                    if (String.IsNullOrEmpty(ii.CustomerOrderNo))
                    {
                        // The order number is taken from the item's own number, then from the
                        // contract's reference, and only when the caller gave none. For example,
                        // an empty item number with a contract ref of PO-7 gives PO-7.
                        if (!String.IsNullOrEmpty(tradeContractItem.CustomerOrderNo))
                        {
                            ii.CustomerOrderNo = tradeContractItem.CustomerOrderNo;
                        }
                        else if (tradeContractItem.TradeContract != null && !String.IsNullOrEmpty(tradeContractItem.TradeContract.CustomerOrderRef))
                        {
                            ii.CustomerOrderNo = tradeContractItem.TradeContract.CustomerOrderRef;
                        }
                    }

                    // A positive SingleRecordQty sets both Qty and QtyRequested when the caller
                    // gave no quantity.
                    if (qty == null && tradeContractItem.SingleRecordQty != null && tradeContractItem.SingleRecordQty > 0)
                    {
                        ii.Qty = tradeContractItem.SingleRecordQty;
                        ii.QtyRequested = ii.Qty;
                    }
                }
            }

            dc.Collections.InsertOnSubmit(ii);
            // Saved here so ii.Id exists for the log, the round-pending row and the price line.
            dc.SubmitChanges();

            string info = String.Format("One off Collection {0} created, round '{1}', round date {2}", ii.Id, ii.Round != null ? ii.Round.Description : "none", ii.Round != null ? ii.Round.Date.ToShortDateString() : "none");

            LoggedDataHelper.Log(LogAction.Insert,
                info,
                ii.AccountId,
                ii.AddressId,
                ii.Id.ToString(),
                LogType.SiteUsage,
                dc,
                true);

            // The round-pending row uses the requested date and the template id.
            if (roundPendingTemplateId != null && ii != null)
            {
                AddCollectionRoundPending(ii.Id, roundPendingTemplateId.Value, requestedDate, username, dc);
            }

            // A price line is added when any of product price, override price or CH price is
            // given; one with all three null gets none.
            if (!(productPrice == null && productOverridePrice == null) || chProductPrice != null)
            {
                dc.CollectionPrices.InsertOnSubmit(new CollectionPrice
                {
                    Created = DateTime.Now,
                    CreatedBy = username,
                    CollectionId = ii.Id,
                    Price = productPrice,
                    OverridePrice = productOverridePrice,
                    CHPrice = chProductPrice
                });

                dc.SubmitChanges();
            }

            // With agency mode on and agencydontautocompleteoneoffcollections off, the one-off is
            // completed straight away.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("agencyenabled", dc), false))
            {
                bool AgencyDontCompleteOneOffCollections = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("agencydontautocompleteoneoffcollections", dc), false);
                if (!AgencyDontCompleteOneOffCollections)
                {
                    //the prices on collections or contractitem arent relevant - we probably didnt choose via price screen if created by an agency user



                    TransactionHelper.CreateTransaction(ii.Id, Zalronia.Core.Transaction.EventType.SingleCollectionCompletion, default(Zalronia.Core.SingleChargeType),
                        new TransactionHelper.TransactionParamaters()
                        {
                            OverridePrice = productOverridePrice.HasValue ? productOverridePrice : productPrice,
                            OverrideCHUnitPrice = chProductPrice,
                            OverrideNotes = notes,
                            AccountId = ii.AccountId,
                            AddressId = ii.AddressId,
                            OverrideEventTimestamp = ii.RequestedDate
                        },
                        username, dc, dcImage);

                    // This path sets Completed as well as Collected and runs no max-collection
                    // check and no weight alerts.
                    ii.CompletedCollection = new CompletedCollection();
                    ii.Completed = true;
                    ii.Collected = true;
                    ii.Timestamp = DateTime.Now;
                    dc.SubmitChanges();
                }
            }

            //if this a collection that belongs to a trade mobile round notify mobile there is new job
            if (ii.Round != null && ii.Round.Vehicle != null && ii.Round.Vehicle.IsMobile)
            {
                // Only mobile rounds are told; SignatureRequired is passed on with the new job.
                ExternalTradeHelper.SendCollection(ii.Id, username, dc, mc, Messaging.ZalroniaLive.TradeWaste.TradeWasteMessageHelper.Server_UPDATE_MODES.Update, SignatureRequired);
            }


            return ii;

            #endregion
        }

        /// <summary>
        /// Inserts and saves one RoundPending row tying the collection to a round template on the
        /// given date.
        /// </summary>
        public static void AddCollectionRoundPending(long collectionId, int roundTemplateId, DateTime requestedDate, string user, ZalroniaDataContext dc)
        {
            RoundPending rp = new RoundPending
            {
                Created = DateTime.Now,
                CreatedBy = user,
                RoundTemplateId = roundTemplateId,
                Date = requestedDate,
                CollectionId = collectionId
            };

            dc.RoundPendings.InsertOnSubmit(rp);
            dc.SubmitChanges();
        }



        /// <summary>
        /// Lists the addresses still to visit on a round leg. Uncollected, undeleted collections
        /// are grouped by account and address text, address id, time slot and stop order, so
        /// several bins at one address with the same slot and order give one row. Rows that differ
        /// only in slot or order stay separate. The result is sorted by Order.
        /// </summary>
        public static List<RoundAddressOrder> GetCollectionAddresses(int roundLegId, ZalroniaDataContext dc)
        {
            return (from a in (from b in dc.Collections
                    where b.Deleted == false &&
                   b.Collected == false &&
                   b.RoundLegId == roundLegId
                    group b by new
                    {
                        AccountName = (b.Account != null ? b.Account.Name : ""),
                        AddressName = (b.Address != null ? b.Address.Name : ""),
                        Line1 = (b.Address != null ? b.Address.Line1 : ""),
                        Line2 = (b.Address != null ? b.Address.Line2 : ""),
                        Town = (b.Address != null ? b.Address.Town : ""),
                        Postcode = (b.Address != null ? b.Address.Postcode : ""),
                        b.AddressId,
                        b.TimeSlotId,
                        TimeSlot = (b.TimeSlot != null ? b.TimeSlot.SlotCode : ""),
                        b.Order,
                    } into g
                    orderby g.Key.Order
                    select new {g,})
                    select new RoundAddressOrder()
                    {
                        Account = a.g.Key.AccountName,
                        AddressId = a.g.Key.AddressId,
                        Name = a.g.Key.AddressName,
                        Line1 = a.g.Key.Line1,
                        Line2 = a.g.Key.Line2,
                        Town = a.g.Key.Town,
                        Postcode = a.g.Key.Postcode,
                        TimeSlotId = a.g.Key.TimeSlotId,
                        TimeSlot = a.g.Key.TimeSlot,
                        Order = a.g.Key.Order
                    }).ToList();     
        }

        /// <summary>
        /// Puts an unallocated collection onto a round. A collection that already has a round is
        /// left unchanged. The id must exist, because the row is used without a null check. When no
        /// leg is set, the round's first leg by lowest Id is used, and the round's vehicle is
        /// copied onto the collection.
        /// </summary>
        public static void AllocateCollectionToRound(long collectionId, int roundId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            Collection coll = dc.Collections.SingleOrDefault(c => c.Id == collectionId);
            if (coll.RoundId == null)
            {
                coll.LastModified = DateTime.Now;
                coll.LastModifiedBy = user;

                coll.RoundId = roundId;
                if(coll.RoundLegId == null)
                {
                    // The vehicle is only copied when a leg is assigned here; a collection that
                    // already had a leg keeps its vehicle.
                    var roundLeg = dc.RoundLegs.Where(a => a.RoundId == roundId).OrderBy(a => a.Id).FirstOrDefault();
                    if(roundLeg != null)
                    {
                        coll.RoundLegId = roundLeg.Id;
                        if(roundLeg.Round != null)
                        {
                            coll.Vehicle = roundLeg.Round.Vehicle;
                        }
                    }
                }
                dc.SubmitChanges();

                // Sent to the device only when the new round's vehicle is mobile, after the save.
                if (coll.Round != null && coll.Round.Vehicle != null && coll.Round.Vehicle.IsMobile)
                {
                    ExternalTradeHelper.SendCollection(coll.Id, user, dc, mc, Messaging.ZalroniaLive.TradeWaste.TradeWasteMessageHelper.Server_UPDATE_MODES.Update, false);
                }
            }
        }

        /// <summary>
        /// Lists an address's collections, or every collection when addressId is null, for a diary
        /// between two optional dates. Convert.ToDateTime reads the strings with the current
        /// culture; an empty string leaves that side unbounded. A job's date is its Timestamp when
        /// set, else its round's date, and both bounds are inclusive.
        /// </summary>
        public static List<OperationsHelper.JobItem> GetJobsForDiary(int? addressId, string fromDate, string toDate, ZalroniaDataContext dc)
        {
            DateTime? _fromDate;
            DateTime? _toDate;
            _fromDate = null;
            _toDate = null;

            if (!String.IsNullOrEmpty(fromDate))
            {
                _fromDate = Convert.ToDateTime(fromDate);
            }

            if (!String.IsNullOrEmpty(toDate))
            {
                _toDate = Convert.ToDateTime(toDate);
            }

            // Rows are ordered by the same date rule used for filtering.
            return (from a in dc.Collections
                    where a.Deleted == false &&
                    (_fromDate != null ? (a.Timestamp != null ? a.Timestamp >= _fromDate : a.Round.Date >= _fromDate) : true) &&
                    (_toDate != null ? (a.Timestamp != null ? a.Timestamp <= _toDate : a.Round.Date <= _toDate) : true) &&
                    (addressId != null ? a.AddressId == addressId : true)
                    orderby a.Timestamp != null ? a.Timestamp : a.Round.Date
                    select new OperationsHelper.JobItem
                    {
                        // GetProductCode cannot be turned into SQL, so it runs in memory for each
                        // returned row. Status is "Complete" when CompletedCollectionId is set and
                        // "Active" otherwise.
                        Id = a.Id,
                        DeliveryAddressShort = a.StreetName,
                        Zone = a.Address != null ? a.Address.Zone != null ? a.Address.Zone.Code : "" : "",
                        Product = (a.Product != null ? a.Product.Code : ""),
                        WasteType = ProductHelper.GetProductCode(a.WasteTypeId, dc),
                        Unit = (a.UnitOfSale != null ? a.UnitOfSale.Code : ""),
                        DateIn = a.Timestamp != null ? a.Timestamp : a.Round.Date,
                        Status = a.CompletedCollectionId != null ? "Complete" : "Active",
                        Notes = a.Notes,
                        Vehicle = a.Vehicle != null ? a.Vehicle.Registration : (a.Round.Vehicle != null ? a.Round.Vehicle.Registration : ""),
                        OneOff = a.OneOff
                    }).ToList();
        }

        /// <summary>
        /// Turns the rows of the GetTradeFirstCollections database function, for the given number
        /// of upcoming days, into site alert entries. Each entry carries HTML text with the first
        /// date, type, a link to the contract item and a code. firstDate and contractItemId are
        /// read through .Value, so every row must have both.
        /// </summary>
        public static List<SiteAlertEntry> GetFirstCollectionForContractItem(int upcomingDays, ZalroniaDataContext dc)
        {
            var first = dc.GetTradeFirstCollections(upcomingDays);

            List<SiteAlertEntry> rows = new List<SiteAlertEntry>();

            foreach (var r in first)
            {
                string text = "<span class=\"alertSpnItem0\">" + r.firstDate.Value.ToShortDateString() + " - " + r.Type + "</span><span class=\"alertSpnItem1\"><a href=\"/Modules/Trade/Contracts/ViewContractItem.aspx?id=" +
                    r.contractItemId.ToString() + "\">" + r.name + "</a></span>";
                text += "<span class=\"alertSpnItem2\">" + r.Code + "</span>";


                rows.Add(new SiteAlertEntry { Id = r.contractItemId.Value, Text = text });
            }

            return rows;

        }

        /// <summary>
        /// View model for recording exceptions. The constructor loads the undeleted exception types
        /// sorted by description; CollectionIds and Collections are left for the caller to set.
        /// </summary>
        public class RecordExceptions
        {
            public class ExceptionType {
                public int Id { get; set; }
                public string Name { get; set; }
            }

            public RecordExceptions(ZalroniaDataContext dc)
            {
                var entityResult = from a in dc.ExceptionTypes
                                   where a.Deleted == false
                                   orderby a.Description
                                   select new ExceptionType
                                   {
                                       Id = a.Id,
                                       Name = a.Description
                                   };
                ExceptionTypes = entityResult.ToList();
            }
            public long[] CollectionIds { get; set; }
            public RecordExceptionsCollections[] Collections { get; set; }
            public List<ExceptionType> ExceptionTypes { get; set; }
        }

        /// <summary>
        /// Per-collection exception text and net weight, both kept as strings.
        /// </summary>
        public class RecordExceptionsCollections
        {
            public long CollectionId { get; set; }
            public string Exceptions { get; set; }
            public string NetWeight { get; set; }
        }

        /// <summary>
        /// Summary row shape for a collection and its contract, round and codes.
        /// </summary>
        public class CollectionSummary
        {
            public long CollectionId { get; set; }
            public string ContractNo { get; set; }
            public string Round { get; set; }
            public string ProductCode { get; set; }
            public string WasteCode { get; set; }
            public DateTime? TimeStamp { get; set; }
            public bool DeletedTrans { get; set; }
        }

        /// <summary>
        /// Projection target for the grouping in
        /// GenerateLinkedTradeContractItemTransactionsFromRound: a contract item and how many
        /// collected collections it has.
        /// </summary>
        public class LinkedContractItemRoundExtractionClass
        {
            public int? ContractItemId { get; set; }
            public int Qty { get; set; }
        }

        /// <summary>
        /// Records exception text and type on a collection, returning false when the id is not
        /// found. The text is always overwritten, even with null or empty. The type is only set
        /// when exceptionId is above 0, so 0 keeps the existing type and cannot clear it. The log
        /// entry is written whenever the row ends up with a type, including one kept from earlier.
        /// </summary>
        public static bool RecordException(long collectionId, int exceptionId, string exception, string user, ZalroniaDataContext dc)
        {
            Collection c = dc.Collections.SingleOrDefault(a => a.Id == collectionId);
            if (c != null)
            {
                c.ExceptionText = exception;

                if (exceptionId > 0)
                {
                    c.ExceptionTypeId = exceptionId;
                }

                c.LastModified = DateTime.Now;
                c.LastModifiedBy = user;
                dc.SubmitChanges();

                if (c.ExceptionType != null)
                {
                    LogHelper.Log(LogAction.Exception, $"Collection {collectionId} recorded exception of {c.ExceptionType.Description}", null,null, c.Id.ToString(), LogType.SiteUsage, dc);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Overwrites the stored net weight with a whole number and saves. No transactions or
        /// alerts are recalculated; a missing id is ignored.
        /// </summary>
        public static void RecordWeight(long collectionId, int netweight, string user, ZalroniaDataContext dc)
        {
            Collection c = dc.Collections.SingleOrDefault(a => a.Id == collectionId);
            if (c != null)
            {
                c.NetWeight = netweight;
                c.LastModified = DateTime.Now;
                c.LastModifiedBy = user;
                dc.SubmitChanges();
            }
        }


        /// <summary>
        /// Flips OneOff, saves, logs, and returns the new state. It also returns false for a
        /// missing id, so false alone does not show that the row exists.
        /// </summary>
        public static bool SwitchOneOffState(long collectionId, string user, ZalroniaDataContext dc)
        {
            Collection c = dc.Collections.FirstOrDefault(a => a.Id == collectionId);
            if (c != null)
            {
                c.OneOff = !c.OneOff;
                c.LastModified = DateTime.Now;
                c.LastModifiedBy = user;
                dc.SubmitChanges();
                // The old value in the log is worked out as the opposite of the new one.
                LoggedDataHelper.Log(LogAction.Update, "CollectionId: " + c.Id.ToString() + " one off changed from " + (!c.OneOff ? "Yes" : "No") + " to " + (c.OneOff ? "Yes" : "No"), c.AccountId, c.AddressId, c.Id.ToString(), LogType.SiteUsage, dc, true);
                
                return c.OneOff;

            }
            return false;
        }

        /// <summary>
        /// Bin lift row for display, with most values already formatted as text;
        /// AssignLiftsNoCollection reads only Id from it.
        /// </summary>
        public class BinLiftRowData
        {
            public long Id { get; set; }
            public bool Selected { get; set; }
            public string Created { get; set; }
            public string Timestamp { get; set; }
            public string Driver { get; set; }
            public string Vehicle { get; set; }
            public string NetWeight { get; set; }
            public string Latitude { get; set; }
            public string Longitude { get; set; }
            public string LiftDesignator { get; set; }
            public String StatusCode { get; set; }
            public string RFID { get; set; }
        }

        /// <summary>
        /// Map row tying a collection to its address position, weights, lift totals and product
        /// codes.
        /// </summary>
        public class BinLiftAddressMapData
        {
            public long CollectionId { get; set; }
            public string AddressNo { get; set; }
            public string AddressName { get; set; }
            public string Latitude { get; set; }
            public string Longitude { get; set; }
            public string Postcode { get; set; }
            public string NetWeight { get; set; }
            public string BinLiftCount { get; set; }
            public string BinLiftNetWeight { get; set; }
            public bool HasLocationData { get; set; }
            public string ProductCode { get; set; }
            public string Product { get; set; }
            public string WasteType { get; set; }
        }

        /// <summary>
        /// Links the listed bin lifts to a collection that is not completed, optionally adds their
        /// weights to it, and then completes it when tradecompletecollectionassignedallbinlifts is
        /// on (default true). An empty list, a missing id or an already completed collection does
        /// nothing. Lift ids that are not found are skipped, and a lift already tied to another
        /// collection is moved to this one.
        /// </summary>
        public static void AssignLiftsNoCollection(long collectionId, List<BinLiftRowData> lifts, bool setWeights, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            if (lifts.Any())
            {
                var coll = dc.Collections.SingleOrDefault(c => c.Id == collectionId && c.CompletedCollection == null);

                if (coll != null)
                {
                    //save binlifts
                    foreach (BinLiftRowData lift in lifts)
                    {
                        var bl = dc.BinLifts.SingleOrDefault(b => b.Id == lift.Id);

                        if (bl != null)
                        {
                            bl.Collection = coll;
                            bl.CollectionGuid = coll.Guid;

                            if (setWeights)
                            {
                                // A null weight on either side counts as 0: for example, a
                                // collection weight of null plus lifts of 120 and 80 ends at 200.
                                coll.NetWeight = (coll.NetWeight ?? 0) + (bl.NetWeight ?? 0);
                            }

                            // Saved per lift, so lifts processed before a failure stay linked.
                            dc.SubmitChanges();

                            LoggedDataHelper.Log(LogAction.Update, $"Collection {coll.Id} binlift id {bl.Id} linked, netweight {bl.NetWeight ?? 0}", coll.AccountId, coll.AddressId, coll.Id.ToString(), LogType.SiteUsage, dc, true);

                        }
                    }

                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradecompletecollectionassignedallbinlifts", dc), true))
                    {
                        // The completion time is the device's completion time when recorded, else
                        // now; no vehicle is set and no RFID is copied.
                        CompleteCollection(coll.Id, coll.MobileTimeComplete ?? DateTime.Now, null, false, "", user, dc, dcImage);
                    }
                }
            }
        }


        //contractItem specific to the exact bin service - used primarily for recording charges only - mostly if minimum count rules apply in trade route job
        public static TradeContractItem GetTradeContractItem(long collectionId, ZalroniaDataContext dc)
        {
            // Returns the contract item that applied to the collection. First it looks for one of
            // the bin's product contracts that covers the collection, then it falls back to the
            // item named on the collection itself; it is null when neither exists.
            TradeContractItem tci = null;
            // The bin's product contracts are filtered in memory. An open-ended contract must be
            // undeleted and at the collection's AddressId. An ended one must have FromAddressId
            // equal to it and a round date between FromDate and ToDate; for example, a FromDate of
            // day 1, a ToDate of day 30 and a round on day 10 match. The first match in loaded
            // order wins.
            var coll = dc.Collections.SingleOrDefault(c => c.Id == collectionId);

            if (coll != null)
            {
                if (coll.Bin != null)
                {
                    //contract item applies at collection date
                    tci = coll.Bin.ProductContracts.Where(pc => (pc.TradeContractItem != null) &&
                    //without end date and collection inside contract
                    (!pc.Deleted && pc.ToDate == null && pc.AddressId == coll.AddressId ||
                    //with end date            and collection inside contract start and end dates
                    (pc.ToDate != null && pc.FromAddressId == coll.AddressId && coll.Round.Date.Value.Date >= pc.FromDate && coll.Round.Date <= pc.ToDate)
                    )
                    ).Select(pc => pc.TradeContractItem).FirstOrDefault();
                }
                //nothing found or product
                if (tci == null)
                {
                    tci = coll.TradeContractItem;
                }
            }
            return tci;
        }

        //Product contract specific to the exact bin service - used also for getting order numbers and MaxCollections from connected bins
        public static ProductContract GetProductContract(long collectionId, ZalroniaDataContext dc)
        {
            // Same matching rules as GetTradeContractItem, but it returns the product contract
            // itself, with no fallback: null when the collection or a matching contract is
            // missing.
            ProductContract productContract = null;
            var coll = dc.Collections.SingleOrDefault(c => c.Id == collectionId);

            if (coll != null)
            {
                if (coll.Bin != null)
                {
                    //contract item applies at collection date
                    productContract = coll.Bin.ProductContracts.Where(pc => (pc.TradeContractItem != null) &&
                    //without end date and collection inside contract
                    (!pc.Deleted && pc.ToDate == null && pc.AddressId == coll.AddressId ||
                    //with end date            and collection inside contract start and end dates
                    (pc.ToDate != null && pc.FromAddressId == coll.AddressId && coll.Round.Date.Value.Date >= pc.FromDate && coll.Round.Date <= pc.ToDate)
                    )
                    ).FirstOrDefault();
                }
            }
            return productContract;
        }

        /// <summary>
        /// True while the contract item of the collection has no more completed, undeleted
        /// collections (this one included) than its MaxCollections. Collections count for the item
        /// when they name it, or when their bin's product contract does. An item without a
        /// maximum, or a collection with no item, is always under.
        /// </summary>
        public static bool IsUnderMaxCollections(Collection coll, ZalroniaDataContext dc)
        {
            // The item comes from GetTradeContractItem, so a bin contract covering the collection
            // takes precedence over the collection's own item.
            TradeContractItem tci = GetTradeContractItem(coll.Id, dc);
            // A MaxCollections of zero or below is treated as no limit.
            if (tci == null || !tci.MaxCollections.HasValue || tci.MaxCollections.Value <= 0)
            {
                return true;
            }
            int completed = dc.Collections.Count(c => c.Deleted == false && c.CompletedCollectionId != null &&
                (c.TradeContractItemId == tci.Id || dc.ProductContracts.Any(pc => pc.Deleted == false && pc.BinId == c.BinId && pc.TradeContractItemId == tci.Id)));
            // The count covers every completed collection for the item with no date window. For
            // example, MaxCollections 10 with 10 counted, this one included, is still under; 11 is
            // over.
            return completed <= tci.MaxCollections.Value;
        }

        /// <summary>
        /// Sets MobileReceived with a direct SQL UPDATE on the context's connection. A null id
        /// string does nothing. A blank string updates every collection on the round. Otherwise
        /// only the ids listed are updated. The log entry records the raw string as received.
        /// </summary>
        public static void SetTradeCollectionsMobileReceivedValue(long RoundId, string CommaSeparatedCollectionIdString, bool MobileReceivedValue, string MessageToLog, string user, ZalroniaDataContext dc)
        {
            if (CommaSeparatedCollectionIdString != null)
            {
                // The connection must be closed on entry, as Open throws on one already open;
                // finally closes it again, even when the command throws.
                dc.Connection.Open();
                var command = dc.Connection.CreateCommand();
                try
                {

                //current situation is first desktop user not assigned to round yet - old collections we dont want to force back to transfer again 
                //-assume there is same setting in mobile desktop for allowconnectmobiledevicetoroundsnotyourvehicle
                //the response from api returns ids separated by , or RoundId if empty string

                if (string.IsNullOrWhiteSpace(CommaSeparatedCollectionIdString))
                {
                    //all existing are not assigned so lets not update every collection again so just targeting all not assigned collections at once
                    command.CommandText = string.Format(@"UPDATE Collection 
                                        SET MobileReceived = {0} 
                                        WHERE RoundId = {1}", MobileReceivedValue ? "1" : "0", RoundId);
                }
                else
                {
                    //only numeric ids are placed in the statement
                    var collectionIds = CommaSeparatedCollectionIdString.Split(',')
                        .Select(s => { long id; return long.TryParse(s.Trim(), out id) ? (long?)id : null; })
                        .Where(id => id.HasValue)
                        .Select(id => id.Value.ToString())
                        .ToArray();
                    // Entries are trimmed and kept only when they read as a long: for example,
                    // "12, 15,x" becomes "12,15" in the IN list.
                    command.CommandText = string.Format(@"UPDATE Collection 
                                        SET MobileReceived = {0} 
                                        WHERE Id IN ({1})", MobileReceivedValue ? "1" : "0", string.Join(",", collectionIds));
                }


                command.CommandType = System.Data.CommandType.Text;
                // The update goes straight to the database, so Collection objects already tracked
                // by dc keep their old MobileReceived value until reloaded.
                command.ExecuteNonQuery();
                }
                finally
                {
                    command.Dispose();
                    dc.Connection.Close();
                }


                LogHelper.Log(LogAction.Update, string.Format("For Trade waste RoundId: {0} collections: {1} have been set to MobileReceived: {2} by {3}", RoundId, CommaSeparatedCollectionIdString, MobileReceivedValue, MessageToLog), null, null, null, LogType.SiteUsage, dc);
            }
        }

        /// <summary>
        /// Brings a bin's future outstanding collections on rounds in line with the bin. Those
        /// dated from startDate that are not completed get the bin's RFID, product and waste type.
        /// Each difference is logged, each collection is saved, and each is resent to mobile
        /// whether or not its round's vehicle is mobile.
        /// </summary>
        public static void UpdateCollectionBinDetails(Bin bin, DateTime startDate, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var colls = dc.Collections.Where(a => a.Deleted == false &&
                                                a.Round != null &&
                                                a.BinId == bin.Id &&
                                                a.Round.Date >= startDate &&
                                                a.CompletedCollectionId == null);

            foreach (var coll in colls)
            {
                // Logged only when the value actually changes, but assigned in every case.
                if (coll.RFID != bin.RFID)
                {
                    LogHelper.Log(LogAction.Update, $"Coll updated RFID old: {coll.RFID} RFID new: {bin.RFID}", null, null, coll.Id.ToString(), LogType.SiteUsage, dc);
                }
                coll.RFID = bin.RFID;

                if (coll.ProductId != bin.ProductId)
                {
                    LogHelper.Log(LogAction.Update, $"Coll updated Product old: {(coll.Product != null ? coll.Product.Code : "")} Product new: {(bin.Product != null ? bin.Product.Code : "")}", null, null, coll.Id.ToString(), LogType.SiteUsage, dc);
                }
                // Assigning the Product entity updates ProductId through the association.
                coll.Product = bin.Product;

                if (coll.WasteTypeId != bin.WasteTypeId)
                {
                    LogHelper.Log(LogAction.Update, $"Coll updated Wastetype old: {(ProductHelper.GetProductCode(coll.WasteTypeId, dc))} Wastetype new: {(ProductHelper.GetProductCode(bin.WasteTypeId, dc))}", null, null, coll.Id.ToString(), LogType.SiteUsage, dc);
                }
                coll.WasteTypeId = bin.WasteTypeId;


                coll.LastModified = DateTime.Now;
                coll.LastModifiedBy = user;
                // Saved per collection, before the send, so the device is sent the stored values.
                dc.SubmitChanges();

                //update the collection on mobile
                ExternalTradeHelper.SendCollection(coll.Id, user, dc, mc, Messaging.ZalroniaLive.TradeWaste.TradeWasteMessageHelper.Server_UPDATE_MODES.Update, false);
            }
        }

        /// <summary>
        /// Builds a search over an address's undeleted collections and returns it unexecuted. The
        /// date filters use Timestamp, else the round date, else the requested date, with fromDate
        /// inclusive and toDate exclusive. With showAll false, showCollected picks collected rows
        /// and otherwise uncollected ones. The exception and one-off flags narrow the result
        /// further; the newest come first.
        /// </summary>
        public static IQueryable<Collection> SearchCollections(int addressId, DateTime? fromDate, DateTime? toDate, bool showAll, bool showCollected, bool showExcptions, bool showOneOffs, ZalroniaDataContext dc)
        {
            var entityResult = dc.Collections.Where(a => (a.Deleted == false) &&
                               (a.AddressId == addressId));

            if (fromDate != null)
            {
                entityResult = entityResult.Where(c => (c.Timestamp != null ? c.Timestamp : c.Round != null ? c.Round.Date : c.RequestedDate) >= fromDate);
            }

            if (toDate != null)
            {
                entityResult = entityResult.Where(c => (c.Timestamp != null ? c.Timestamp : c.Round != null ? c.Round.Date : c.RequestedDate) < toDate);
            }

            if (!showAll)
            {
                entityResult = entityResult.Where(c => showCollected ? c.Collected : c.Collected == false);
            }


            if (showExcptions)
            {
                entityResult = entityResult.Where(c => c.ExceptionType != null);
            }

            if (showOneOffs)
            {
                entityResult = entityResult.Where(c => c.OneOff);
            }

            // The sort key stops at the round date; collections with neither a timestamp nor a
            // round all sort under a null key.
            entityResult = entityResult.OrderByDescending(c => c.Timestamp != null ? c.Timestamp : c.Round != null ? c.Round.Date : null);

            return entityResult;
        }

        /// <summary>
        /// Sets the image flag on an undeleted collection; a deleted or missing id is ignored.
        /// </summary>
        public static void MarkHasImageOnCollection(long CollectionId, bool HasImage, ZalroniaDataContext dc)
        {
            var reference = dc.Collections.FirstOrDefault(a => a.Deleted == false &&
                                                               a.Id == CollectionId);
            if (reference != null)
            {
                reference.HasImage = HasImage;
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Stores the image bytes through ImageHelper without any upload objects, and then sets
        /// HasImage on the collection.
        /// </summary>
        public static void AddImageToCollection(string Name, string Description, Int64 CollectionId, Byte[] imageData, bool setAsInternal, StoreType storeType, string user, String Guid, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore)
        {
            ImageHelper.AddImage(Name, Description, CollectionId, (FileUpload)null, imageData, storeType, "", "", user, Guid, (System.Web.HttpPostedFile)null, false, false, setAsInternal, dc, dcStore);
            MarkHasImageOnCollection(CollectionId, true, dc);
        }

        /// <summary>
        /// Returns the collection with that id, or null when no row matches.
        /// </summary>
        public static Collection GetCollectionById(long? jobId, ZalroniaDataContext dc)
        {
            return dc.Collections.FirstOrDefault(sj => sj.Id == jobId);
        }

        /// <summary>
        /// Collection left in an unresolved mobile state, with its round details.
        /// </summary>
        public class UnresolvedCollectionData
        {
            public long CollectionId { get; set; }
            public int? RoundId { get; set; }
            public DateTime? RoundDate { get; set; }
            public string RoundDescription { get; set; }
        }

        /// <summary>
        /// Pairs a collection with a product contract, its weight and its overweight and completion
        /// flags.
        /// </summary>
        public class CollectionProductContract
        {
            public long CollectionId { get; set; }
            public long ProductContractId { get; set; }
            public decimal? NettWeight { get; set; }
            public bool BinCompletionOverweightExists { get; set; }
            public bool Completed { get; set; }
        }

        /// <summary>
        /// Lists a bin's collections on rounds that are in status 7 (mobile complete, as
        /// CopyCollection's comment names it), have no exception type and are not completed.
        /// </summary>
        public static List<CollectionHelper.UnresolvedCollectionData> GetUnresolvedMobileDataCollection(int binId, ZalroniaDataContext dc)
        {
            return (from c in dc.Collections
                    where c.BinId == binId &&
                          c.Deleted == false &&
                          c.Round != null &&
                          c.Status == 7 &&
                          c.ExceptionTypeId == null &&
                          c.CompletedCollectionId == null
                    select new CollectionHelper.UnresolvedCollectionData()
                    {
                        CollectionId = c.Id,
                        RoundId = c.RoundId,
                        RoundDate = c.Round.Date,
                        RoundDescription = c.Round.Description
                    }).ToList();
        }

        public static List<long> GetCollectionsInCollectionGroup(long roundId, long collectionId, ZalroniaDataContext dc)
        {
            // The collection must exist, since its fields are read in the query below.
            Collection collection = dc.Collections.Where(c => c.Id == collectionId).FirstOrDefault();
            // The group is every undeleted collection on the round that matches on the fields
            // below, the given collection included when it is undeleted and on that round. The ??
            // -1 lets two nulls match, so no exception type matches no exception type. The last
            // test compares each bin's contract item taken from its lowest-Id live product
            // contract; two bin-less collections match there as null against null.
            List<Int64> collectionsToDelete = dc.Collections.Where(c =>
                c.Deleted == false &&
                c.RoundId == roundId &&
                c.ProductId == collection.ProductId &&
                c.WasteTypeId == collection.WasteTypeId &&
                (c.ExceptionTypeId ?? -1) == (collection.ExceptionTypeId ?? -1) &&
                c.AccountId == collection.AccountId &&
                c.AddressId == collection.AddressId &&
                c.Assisted == collection.Assisted &&
                c.OneOff == collection.OneOff &&
                c.UnitOfSaleId == collection.UnitOfSaleId &&
                (c.TimeSlotId ?? -1) == (collection.TimeSlotId ?? -1) &&
                c.Status == collection.Status &&
                (c.Bin != null ?
                    c.Bin.ProductContracts.Where(b => b.Deleted == false && b.ToDate == null).OrderBy(x => x.Id).Select(b => b.ContractItemId).FirstOrDefault()
                    : null) ==
                (collection.Bin != null ?
                    collection.Bin.ProductContracts.Where(b => b.Deleted == false && b.ToDate == null).OrderBy(x => x.Id).Select(b => b.ContractItemId).FirstOrDefault()
                    : null)
            ).Select(c => c.Id).ToList();
            return collectionsToDelete;
        }

        /// <summary>
        /// Caps a collection's lift line at its contract item's maximum price: where the line
        /// total (price × quantity) is above it, the total becomes the maximum, the price the
        /// maximum over the quantity, and the line is marked adjusted. A collection without a
        /// contract item or maximum, or a line without quantity, is left as it is.
        /// </summary>
        public static void CheckMaxPrice(Collection collection, TransactionItem transItem, ZalroniaDataContext dc)
        {
            // Only collections that name their own contract item can be capped; a bin contract
            // item is not looked at.
            if (collection == null || transItem == null || collection.TradeContractItemId == null)
            {
                return;
            }

            decimal? maxPrice = dc.TradeContractItems.Where(a => a.Id == collection.TradeContractItemId).Select(a => a.MaxPrice).FirstOrDefault();
            // A null or non-positive maximum, or a null or zero quantity, leaves the line
            // unchanged and keeps the division below away from zero.
            if (maxPrice == null || maxPrice <= 0 || transItem.Quantity.GetValueOrDefault() == 0)
            {
                return;
            }

            // The maximum is recorded on the line even when the total is below it.
            transItem.MaxPrice = maxPrice;
            // For example, quantity 4 at 30 gives a total of 120; with a maximum of 100 the price
            // becomes 25 and the total 100. A null TotalPrice fails the comparison, so nothing is
            // capped. Nothing is saved here; the caller stores the change.
            if (transItem.TotalPrice > maxPrice)
            {
                transItem.ProductPrice = maxPrice / transItem.Quantity.Value;
                transItem.TotalPrice = maxPrice;
                transItem.MinMaxPriceAdjusted = true;
            }
        }
    }
}
