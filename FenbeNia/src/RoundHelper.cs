/*
 * Handles the scheduling of collections on rounds: removing a bin's future collections,
 * unscheduling one collection, moving collections between rounds, marking suspended or on-stop
 * addresses, and changing a round's vehicle or driver. Every operation works on entities from the
 * supplied ZalroniaDataContext and calls SubmitChanges itself, often after each step rather than
 * once at the end. When the collection's vehicle or the round's vehicle is mobile, or the caller
 * asks for it, changes are also sent out through ExternalTradeHelper using the message context.
 * TransferCollection makes the move decisions and passes the actual work to MoveCollection or
 * DeletePendingCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia.Messaging;
using ZalroniaStoreDatabase;
using Core = Zalronia.Core;

namespace FenbeNia
{
    public partial class RoundHelper
    {
        /// <summary>
        /// Soft-deletes every uncollected collection of the bin on rounds dated strictly after
        /// fromDate. Each collection is saved and logged one at a time. After the loop, one
        /// bin-level log entry is written.
        /// </summary>
        public static void RemoveBinFromAllFutureRounds(int binId, DateTime fromDate, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // The query is deferred, so it runs against the database when the foreach enumerates
            // it.
            IQueryable<Collection> collections =
                dc.Collections.Where(c => c.BinId == binId && c.Round.Date > fromDate && !c.Collected);

            // Gathers the id of every affected collection, whether or not its vehicle is mobile,
            // so that one list message can go out after the loop.
            List<long> NotSendingMobilesWithThisIds = new List<long>();

            foreach (Collection c in collections)
            {
                NotSendingMobilesWithThisIds.Add(c.Id);

                c.Deleted = true;
                c.LastModified = DateTime.Now;
                c.LastModifiedBy = user;
                // Submitting inside the loop saves each soft delete on its own before its log
                // entry and per-collection message.
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.Delete, "Collection (" + c.Id.ToString() + ") of RemoveBinFromAllFutureRounds()", null, null, c.Id.ToString(), LogType.Collection, dc, true);

                // Only collections whose own vehicle or round vehicle is mobile get the
                // per-collection delete for earlier versions. Every collection is still included
                // in the list sent at the end.
                if ((c.Vehicle != null && c.Vehicle.IsMobile) || (c.Round != null && c.Round.Vehicle != null && c.Round.Vehicle.IsMobile))
                {
                    FenbeNia.External.ExternalTradeHelper.SendDeleteCollectionForEarlierVersions(c.Id, user, dc, mc);
                }
            }

            // Sent once with every collected id, even when the list is empty because no collection
            // matched.
            FenbeNia.External.ExternalTradeHelper.SendDeleteCollectionListForLaterVersions(NotSendingMobilesWithThisIds, user, dc, mc);

            LoggedDataHelper.Log(LogAction.Delete, "Bin (" + binId.ToString() + ") of RemoveBinFromAllFutureRounds()", null, null, binId.ToString(), LogType.Bin, dc, true);
        }

        public static void RemoveCollectionFromRound(long collectionId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Collected collections are excluded, so a collection that has already been collected
            // is left unchanged.
            Collection collection = dc.Collections.Where(c => c.Id == collectionId && !c.Collected).FirstOrDefault();

            // The round text and address id are captured before the update clears the round, so
            // the log entry can still name the round it was removed from. If the collection is not
            // found or has no round, both stay empty or null.
            string roundDate = collection != null && collection.RoundId != null ? collection.Round.Date.ToString() + " " + collection.Round.Description : "";
            int? addressId = collection != null ? collection.AddressId : null;

            if (collection != null)
            {
                // The mobile delete is sent before the round link is cleared, while
                // collection.Round can still be read for the mobile check.
                if ((collection.Vehicle != null && collection.Vehicle.IsMobile) || (collection.Round != null && collection.Round.Vehicle != null && collection.Round.Vehicle.IsMobile))
                {
                    FenbeNia.External.ExternalTradeHelper.SendDeleteCollectionAllVersions(collection.Id, user, dc, mc);
                }

                // The round date becomes the collection's RequestedDate, so the unscheduled
                // collection keeps the day it was due. A collection with no round gets the current
                // time instead.
                dc.ExecuteCommand("UPDATE Collection SET RequestedDate = {0}, roundlegid=null, roundid=null WHERE ID = {1}", collection.RoundId != null ? collection.Round.Date : DateTime.Now, collectionId);
                dc.SubmitChanges();
            }

            // Logged even when no matching collection was found, in which case the entry has an
            // empty round text and a null address.
            LoggedDataHelper.Log(LogAction.Alteration, "Collection " + collectionId.ToString() + " unscheduled from round " + roundDate, null, addressId, collectionId.ToString(), LogType.Collection, dc, true);
        }


        public static List<RoundTemplate> GetActiveTemplates(ZalroniaDataContext dc)
        {
            // Keeps only templates that are both active and not deleted.
            return dc.RoundTemplates.Where(rt => !rt.Deleted && rt.Active).ToList();
        }

        /// <summary>
        /// Returns the address name and the combined notes of matching collections, formatted for
        /// HTML display.
        /// </summary>
        public static RoundHelper.RoundCollectionNotes GetRoundNotes(int addressId, int roundId, int productId, int? wasteTypeId, bool collected, ZalroniaDataContext dc)
        {
            IQueryable<string> notesArray = dc.Collections.Where(a => a.AddressId == addressId && a.RoundId == roundId && a.ProductId == productId
            && a.Collected == collected && a.Deleted == false
            && (wasteTypeId != null ? a.WasteTypeId == wasteTypeId : true)).Select(a => a.Notes);
            StringBuilder builder = new StringBuilder();

            foreach (string note in notesArray)
            {
                if (!string.IsNullOrEmpty(note))
                {
                    // Line breaks inside a note become <br/>, and one more <br/> ends each note.
                    // For example "a\nb" becomes "a<br/>b<br/>" followed by a newline from
                    // AppendLine. Null and empty notes are skipped.
                    builder.AppendLine(note.Replace("\n", "<br/>") + "<br/>");
                }
            }

            RoundCollectionNotes result = new RoundCollectionNotes()
            {
                AddressName = dc.Addresses.FirstOrDefault(a => a.Id == addressId).Name,
                Notes = builder.ToString()
            };

            return result;
        }

        public static Zalronia.Core.TransferBinSuccessType TransferCollection(long collectionId, int newRoundId, bool SendToMobileNow, bool moveWhenExists, string user, string transferNotes, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, ZalroniaMessageContext mc)
        {
            // Same as the full overload with retainCollectionOrder set to false, so a moved
            // collection loses its Order.
            return TransferCollection(collectionId, newRoundId, SendToMobileNow, moveWhenExists, false, user, transferNotes, dc, dcStore, mc);
        }

        /// <summary>
        /// Adds the transfer notes of a different collection that is being replaced to the new
        /// transfer notes. For example "late" with existing "blocked" gives "late\nblocked". The
        /// input is returned unchanged when there is no existing collection, it has no notes, there
        /// is no target, or both are the same collection.
        /// </summary>
        public static string ExpandTransferNotesFromExistingIfRequired(Collection existing, Collection transferTo, string transferNotes)
        {
            if (existing == null) return transferNotes;
            if (String.IsNullOrEmpty(existing.TransferNotes)) return transferNotes;
            if (transferTo == null) return transferNotes;
            if (existing.Id == transferTo.Id) return transferNotes;
            transferNotes = transferNotes + "\n" + existing.TransferNotes;
            return transferNotes;
        }

        /// <summary>
        /// Moves a collection to another round and returns whether it moved. The outcome depends on
        /// whether the moving collection is collected and on whether the target round already holds
        /// another live collection for the same bin.
        /// </summary>
        public static Zalronia.Core.TransferBinSuccessType TransferCollection(long collectionId, int newRoundId, bool SendToMobileNow, bool moveWhenExists, bool retainCollectionOrder, string user, string transferNotes, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, ZalroniaMessageContext mc)
        {
            Collection collectionToTransfer = dc.Collections.Where(c => c.Id == collectionId).SingleOrDefault();
            Round roundToTransferTo = dc.Rounds.Where(r => r.Id == newRoundId).SingleOrDefault();

            // A missing collection or round changes nothing.
            if ((collectionToTransfer == null) || (roundToTransferTo == null)) return Core.TransferBinSuccessType.NothingChanged;
            // Completed rounds, and the round the collection is already on, are refused.
            if (roundToTransferTo.Completed || (roundToTransferTo.Id == collectionToTransfer.RoundId)) return Zalronia.Core.TransferBinSuccessType.NothingChanged;

            // A collected collection can only move to a round on the same calendar day as its
            // Timestamp. For example, one timestamped mid-afternoon on a given day will not go to
            // a round dated the next day.
            if (collectionToTransfer.Collected && roundToTransferTo.Date != null && collectionToTransfer.Timestamp != null && roundToTransferTo.Date != collectionToTransfer.Timestamp.Value.Date) return Zalronia.Core.TransferBinSuccessType.NothingChanged;
    
            // Finds a non-deleted collection of the same bin on the target round. Collections
            // without a bin never match, so for them existing stays null.
            Collection existing = dc.Collections.Where(c => c.RoundId == newRoundId && c.BinId.HasValue && c.BinId == collectionToTransfer.BinId && c.Id != collectionToTransfer.Id && c.Deleted == false).FirstOrDefault();

            // Worked out before any branch, so any notes from the replaced collection travel with
            // the moved one.
            transferNotes = ExpandTransferNotesFromExistingIfRequired(existing, collectionToTransfer, transferNotes);

            if (collectionToTransfer.Collected)
            {
                if (existing == null)
                {
                    MoveCollection(collectionToTransfer, roundToTransferTo, SendToMobileNow, retainCollectionOrder, user, transferNotes, dc, dcStore, mc);
                }
                else //we have existing so we need to decide how to move it based on conditions
                {
                    if (existing.Collected)
                    {
                        MoveCollection(collectionToTransfer, roundToTransferTo, SendToMobileNow, retainCollectionOrder, user, transferNotes, dc, dcStore, mc);
                    }
                    else //not collected - so delete uncollected and move collected
                    {
                        // An uncollected existing collection is only absorbed when it has no
                        // exception type. Its Scheduled and OneOff flags and its Order pass to the
                        // moving collection, and then it is deleted. If it has an exception, it
                        // stays on the round and the collected one is moved next to it.
                        if (existing.ExceptionTypeId == null)
                        {
                            if (existing.Scheduled == true) collectionToTransfer.Scheduled = true;
                            if (existing.OneOff == true) collectionToTransfer.OneOff = true;
                            // The copied Order survives the move only when retainCollectionOrder
                            // is true, because MoveCollection clears Order otherwise.
                            if (existing.Order != null) collectionToTransfer.Order = existing.Order;
                            DeletePendingCollection(existing, SendToMobileNow, user, dc, mc);
                        }
                        MoveCollection(collectionToTransfer, roundToTransferTo, SendToMobileNow, retainCollectionOrder, user, transferNotes, dc, dcStore, mc);
                    }
                }
                // A collected collection that gets this far is always moved, whatever was already
                // on the target round.
                return Zalronia.Core.TransferBinSuccessType.CollectionMoved;
            }
            else
            {
                if (existing == null)
                {
                    MoveCollection(collectionToTransfer, roundToTransferTo, SendToMobileNow, retainCollectionOrder, user, transferNotes, dc, dcStore, mc);
                    return Zalronia.Core.TransferBinSuccessType.CollectionMoved;
                }
                else if (existing.Collected)
                {
                    // An uncollected collection that meets a duplicate is either moved anyway or,
                    // without moveWhenExists, deleted in favour of the one already on the round.
                    if (moveWhenExists)
                    {
                        MoveCollection(collectionToTransfer, roundToTransferTo, SendToMobileNow, retainCollectionOrder, user, transferNotes, dc, dcStore, mc); 
                        return Zalronia.Core.TransferBinSuccessType.CollectionMoved;
                    }
                    else
                    {
                        // DeletePendingCollection only acts when SendToMobileNow is true, so with
                        // it false the collection is kept but CouldNotBeMoved is still returned.
                        DeletePendingCollection(collectionToTransfer, SendToMobileNow, user, dc, mc);
                        return Zalronia.Core.TransferBinSuccessType.CouldNotBeMoved;
                    }
                }
                else
                {
                    if (moveWhenExists)
                    {
                        MoveCollection(collectionToTransfer, roundToTransferTo, SendToMobileNow, retainCollectionOrder, user, transferNotes, dc, dcStore, mc);
                        return Zalronia.Core.TransferBinSuccessType.CollectionMoved;
                    }
                    else
                    {
                        DeletePendingCollection(collectionToTransfer, SendToMobileNow, user, dc, mc);
                        return Zalronia.Core.TransferBinSuccessType.CouldNotBeMoved;
                    }
                }
            }
         }

        /// <summary>
        /// Soft-deletes an uncollected collection and hard-deletes its price rows, but only when
        /// SendToMobileNow is true. Otherwise nothing happens.
        /// </summary>
        public static void DeletePendingCollection(Collection collection, bool SendToMobileNow, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if(!collection.Collected & SendToMobileNow)
            {
                if (collection.CollectionPrices.Any())
                {
                    // Price rows are removed and saved first, in their own SubmitChanges, before
                    // the collection is marked deleted.
                    dc.CollectionPrices.DeleteAllOnSubmit(collection.CollectionPrices);
                    dc.SubmitChanges();
                }
                
                // Any exception from the soft delete or the mobile message is caught and
                // discarded, so the caller carries on as if the delete had succeeded.
                try
                {
                    collection.Deleted = true;
                    collection.LastModified = DateTime.Now;
                    collection.LastModifiedBy = user;
                    dc.SubmitChanges();

                    // Only the round's vehicle is checked here, not the collection's own vehicle.
                    if (collection.Round != null && collection.Round.Vehicle != null && collection.Round.Vehicle.IsMobile)
                    {
                        FenbeNia.External.ExternalTradeHelper.SendDeleteCollectionAllVersions(collection.Id, user, dc, mc);
                    }
                }
                catch
                {
                }
            }
        }

        private static void MoveCollection(Collection collection, Round newRound, bool SendToMobileNow, string user, string transferNotes, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, ZalroniaMessageContext mc)
        {
            MoveCollection(collection, newRound, SendToMobileNow, false, user, transferNotes, dc, dcStore, mc);
        }

        /// <summary>
        /// Adds new transfer notes in front of the existing ones. For example existing "x" with
        /// transfer "y" gives "y\nx". Empty transfer notes return the existing notes unchanged, and
        /// no separator is added when there are no existing notes.
        /// </summary>
        private static string GetUpdatedTransferNotes(string existingNotes, string transferNotes)
        {
            if (String.IsNullOrEmpty(transferNotes)) 
            {
                return existingNotes;
            }
            else
            {
                string newLinePrefix = "";
                if (!String.IsNullOrEmpty(existingNotes))
                {
                    newLinePrefix = "\n";
                }

                return transferNotes + newLinePrefix + existingNotes;
            }
        }

        private static void MoveCollection(Collection collection, Round newRound, bool SendToMobileNow, bool RetainCollectionOrder,  string user,string transferNotes, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, ZalroniaMessageContext mc)
        {
            // The old round is kept so that the mobile reset at the end can update both the old
            // and the new round.
            Round formerRound = collection.Round;

            collection.Round = newRound;
                       
            int? legId = null;
            string legDescription = null;

            // The leg is carried over by its id and description, so GetRoundLeg can find the
            // matching leg on the new round.
            if (collection.RoundLeg != null)
            {
                legId = collection.RoundLeg.LegId;
                legDescription = collection. RoundLeg.LegDescription;
            }

            RoundLeg leg = GetRoundLeg(newRound.Id, legId, legDescription, dc);

            collection.Round = newRound;
            collection.RoundLeg = leg;
            collection.UpToDateInCobra = false;

            // Without a retained order, the collection is placed on the new round with no Order
            // value.
            if(!RetainCollectionOrder) collection.Order = null;
            collection.TransferNotes = GetUpdatedTransferNotes(collection.TransferNotes, transferNotes);
            collection.LastModified = DateTime.Now;
            collection.LastModifiedBy = user;
            collection.Transferred = DateTime.Now;

            

            dc.SubmitChanges();

            // A linked action event is moved to the same new round.
            if (collection.ActionEventId != null)
            {
                FenbeNia.Modules.Trade.ActionEventHelper.UpdateRound((int)collection.ActionEventId, newRound.Id, user, dc);
            }

            // For a collection that is not completed, the first live empty-bin charge item and its
            // transaction are soft-deleted together.
            if (collection.CompletedCollectionId == null)
            {
                TransactionItem ti = dc.TransactionItems.Where(x => x.Transaction.CollectionId == collection.Id
                   && x.Deleted == false && x.Transaction.Deleted == false && x.Transaction.EventTypeId == (int)Core.Transaction.EventType.EmptyBinCharge).FirstOrDefault();

                if (ti != null)
                {
                    ti.Deleted = true;
                    ti.LastModifiedBy = user;
                    ti.LastModified = DateTime.Now;

                    ti.Transaction.Deleted = true;
                    ti.Transaction.LastModifiedBy = user;
                    ti.Transaction.LastModified = DateTime.Now;

                    dc.SubmitChanges();
                }
            }

            if (SendToMobileNow)
            {
                long collectionId = collection.Id;
                // A missing address or time slot is passed on as -1.
                int addressId = collection.AddressId == null ? -1 : collection.AddressId.Value;
                int timeSlotId = collection.TimeSlotId ?? -1;
                
                FenbeNia.External.ExternalTradeHelper.TransferCollection_MappedToResetJobDataOnOldAndNewRound(collectionId, addressId, timeSlotId, formerRound, newRound, user, dc, mc);
            }       
        }

        /// <summary>
        /// Adds " IS SUSPENDED" and/or " ON STOP" to the notes of each live, uncollected collection
        /// with an address. Calling it again adds the markers again.
        /// </summary>
        public static void CheckUncompletedForSuspensionOnStop(int roundId, ZalroniaDataContext dc)
        {
            Round r = dc.Rounds.SingleOrDefault(a => a.Id == roundId);
            if (r != null)
            {
                IEnumerable<Collection> collects = r.Collections.Where(c => !c.Collected && c.AddressId != null && c.Deleted != true);
                foreach (Collection c in collects)
                {
                    // Suspension is checked against the round's date, so the result depends on
                    // that date rather than on today's.
                    if (FenbeNia.SuspensionHelper.IsAddressProductSuspended((int)c.AddressId, c.ProductId, c.Round.Date, dc))
                    {
                        c.Notes += " IS SUSPENDED";
                    }

                    if (FenbeNia.OnStopHelper.IsOnStop(c.AddressId, dc))
                    {
                        c.Notes += " ON STOP";
                    }


                }

                // All note changes are saved together once the loop is done. Nothing is saved if
                // the round is not found.
                dc.SubmitChanges();
            }
        }


        /// <summary>
        /// Completes every collection on the round that has no completed record and is not deleted,
        /// using the round's vehicle for each.
        /// </summary>
        public static void CompleteAllUncompletedCollections(int roundId, string user, ZalroniaDataContext dc,  ZalroniaStoreDataContext dcStore)
        {
            Round r = dc.Rounds.FirstOrDefault(a => a.Id == roundId);
            
            if (r != null)
            {
                LoggedDataHelper.Log(LogAction.Information, "Round " + r.Description + " CompleteAllUncompletedCollections() called", null, null, r.Id.ToString(), LogType.Round, dc , true);

                IEnumerable<Collection> collects = r.Collections.Where(c => c.CompletedCollectionId == null && !c.Deleted);
                foreach (Collection c in collects)
                {
                    CollectionHelper.CompleteCollection(c.Id,null,r.VehicleId,false,"",user,dc,dcStore);
                }
            }
        }

        /// <summary>
        /// Only changes rounds that are not completed. A null id removes the vehicle, and an
        /// unknown id leaves the registration as "".
        /// </summary>
        public static void ChangeVehicle(int roundId, int? newVehicleId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            Round r = dc.Rounds.SingleOrDefault(rt => rt.Id == roundId);
            if (r != null)
            {
                if (!r.Completed)
                {
                    string existingVehicleRegistrationNumber = r.Vehicle != null ? r.Vehicle.Registration : "";
                    string newVehicleRegistrationNumber = "";

                    if (newVehicleId != null)
                    {
                        r.Vehicle = VehicleHelper.GetVehicleFromId((int)newVehicleId, dc);
                        if (r.Vehicle != null)
                        {
                            newVehicleRegistrationNumber = r.Vehicle.Registration;
                        }
                    }
                    else
                    {
                        r.Vehicle = null;
                    }

                    r.LastModified = DateTime.Now;
                    r.LastModifiedBy = user;
                    dc.SubmitChanges();

                    // A log entry is written only when the registration text really changed, for
                    // example "Vehicle changed from AB12 to " when the vehicle is removed.
                    if (existingVehicleRegistrationNumber != newVehicleRegistrationNumber)
                    {
                        LogHelper.Log(LogAction.Alteration, string.Format("Vehicle changed from {0} to {1}", existingVehicleRegistrationNumber, newVehicleRegistrationNumber), null, null, roundId.ToString(), LogType.Round, dc);
                    }

                    // The mobile notice is sent after every save on an uncompleted round, even
                    // when the vehicle did not change.
                    FenbeNia.External.ExternalTradeHelper.RoundDataChanged_SuchAsVehicleDriverOrDateEtc(r.Id, user, dc, mc, "Changed Round Vehicle");
                }
            }
        }

        /// <summary>
        /// Works like ChangeVehicle, but compares driver names instead of registrations. A null or
        /// unknown id leaves the name as "".
        /// </summary>
        public static void ChangeDriver(int roundId, int? newDriverId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            Round r = dc.Rounds.SingleOrDefault(rt => rt.Id == roundId);
            if (r != null)
            {
                if (!r.Completed)
                {
                    string existingDriverName = r.Driver != null ? r.Driver.Name : "";
                    string newDriverName = "";

                    if (newDriverId != null)
                    {
                        r.Driver = DriverHelper.GetDriverFromId((int)newDriverId, dc);
                        if (r.Driver != null)
                        {
                            newDriverName = r.Driver.Name;
                        }
                    }
                    else
                    {
                        r.Driver = null;
                    }

                    r.LastModified = DateTime.Now;
                    r.LastModifiedBy = user;
                    dc.SubmitChanges();

                    if (existingDriverName != newDriverName)
                    {
                        LogHelper.Log(LogAction.Alteration, string.Format("Driver changed from {0} to {1}", existingDriverName, newDriverName), null, null, roundId.ToString(), LogType.Round, dc);
                    }

                    // Sent whenever an uncompleted round is saved, whether or not the driver name
                    // changed.
                    FenbeNia.External.ExternalTradeHelper.RoundDataChanged_SuchAsVehicleDriverOrDateEtc(r.Id, user, dc, mc, "Changed Round Driver");
                }
            }
        }

        public static string GetRoundDescription(int roundId, ZalroniaDataContext dc)
        {
            Round r = dc.Rounds.SingleOrDefault(a => a.Id == roundId);
            // An unknown round gives an empty string rather than null.
            return r != null ? r.Description : "";
        }
    }
}
