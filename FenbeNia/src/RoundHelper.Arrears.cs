/*
 * Handles round housekeeping for trade collections. It raises empty-bin charge transactions after
 * a round, unassigns stale collections when a contract's round start moves, and maps a date to its
 * week within a repeating collection cycle. The charge method reads settings, selects open
 * contract lines on the round's collections, works out a per-line threshold from the round totals,
 * and passes each charge to TransactionHelper.CreateTransaction with the same data contexts. The
 * unassign method edits entities on the passed context and saves them with one SubmitChanges call.
 * The settings-based GetWeekNumber only loads configuration and delegates to the overload that
 * takes plain values.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq.SqlClient;
using System.Data.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using ZalroniaStoreDatabase;
using FenbeNia.Transactions;
using RenbeTix;

namespace FenbeNia
{
    public partial class RoundHelper
    {
        /// <summary>
        /// On round completed, look for yours that meet criteria for empty-bin charge(s)
        /// </summary>
        /// <param name="roundId"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        /// <param name="dcStore"></param>
        public static void CheckUncompletedForArrearsPayment(int roundId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // If no round has this id, the method does nothing.
            var round = dc.Rounds.SingleOrDefault(a => a.Id == roundId);
            
            if (round != null)
            {
                // Defaults to false; when true, a charge is skipped for any collection whose
                // account is on stop. It is read once, before the loop.
                bool onRoundCompletedDoNotRecreateEmptyBinChargesForAccountsOnStop = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("onroundcompletedonotnreateemptybinchargesforaccountsonstop", dc), false);

                // Defaults to true, which excludes key customer accounts; collections with no
                // account still pass the filter.
                bool excludeKeyCustomers = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeemptybinchargeexcludekeycustomers", dc), true);
                
                // This query is deferred, so it runs again each time it is enumerated below. Rows
                // are the round's non-deleted collections on bins with an open product contract
                // (ToDate null), where the contract line allows empty charges, nothing is deleted,
                // the invoice type is 8 to 11 inclusive, and the contract spans the round date.
                // For lines without SingleRecordQty a row must be uncompleted; for lines with it,
                // any collection with a requested quantity qualifies.
                var outstandingTradeContracts = (from c in round.Collections
                        join pc in dc.ProductContracts on c.BinId equals pc.BinId
                        where pc.ToDate == null
                        && (pc.TradeContractItem.SingleRecordQty == null ? c.CompletedCollectionId == null : c.QtyRequested != null)
                        && c.Round != null
                        && c.Deleted == false
                        && (excludeKeyCustomers ? (c.Account != null ? c.Account.KeyCustomer == false : true) : true) 
                        && (pc.TradeContractItem.TradeContract.InvoiceTypeId >= 8 && pc.TradeContractItem.TradeContract.InvoiceTypeId <= 11)
                        && pc.TradeContractItem.EmptyEnabled
                        && pc.TradeContractItem.TradeContract.Deleted == false
                        && pc.TradeContractItem.Deleted == false
                        && pc.TradeContractItem.TradeContract.StartDate <= round.Date 
                        && pc.TradeContractItem.TradeContract.EndDate >= round.Date
                        select new { CollectionId = c.Id, TradeContractItemId = pc.TradeContractItem.Id, RoundDate = c.Round.Date });


                // Each contract line is handled once, however many outstanding collections it has;
                // because the ids come from the query, collectionIds below always holds at least
                // one element.
                foreach (var tradeContractItemId in outstandingTradeContracts.Select(a => a.TradeContractItemId).Distinct())
                {
                    var contractItem = dc.TradeContractItems.FirstOrDefault(a => a.Id == tradeContractItemId);
                    
                    if (contractItem != null)
                    {
                        int minRecordsBetweenCharges = 0;

                        // A null or 1 means EmptyMinCount is a percentage of the round total; any
                        // other value makes it an absolute count.
                        bool emptyMinCountByPercent = contractItem.EmptyMinCountBy == null || contractItem.EmptyMinCountBy == 1;

                        // Set default to 50 if not defined
                        minRecordsBetweenCharges = contractItem.EmptyMinCount == null ? 0 : contractItem.EmptyMinCount.Value;

                        // A stored 0 is treated the same as a missing value.
                        if (minRecordsBetweenCharges == 0)
                        {
                            minRecordsBetweenCharges = 50;  // Default
                        }

                        // Covers all the round's non-deleted collections on this line, completed
                        // or not: the sum of QtyRequested (null counts as 0) for quantity lines,
                        // otherwise the number of collections.
                        int totalNoUncompletedRecords = (contractItem.SingleRecordQty != null
                        ? (from c in round.Collections
                           join pc in dc.ProductContracts on c.BinId equals pc.BinId
                           where pc.ToDate == null && pc.ContractItemId == tradeContractItemId && c.Deleted == false
                           select c.QtyRequested.GetValueOrDefault()).Sum()
                        : (from c in round.Collections
                           join pc in dc.ProductContracts on c.BinId equals pc.BinId
                           where pc.ToDate == null && pc.ContractItemId == tradeContractItemId && c.Deleted == false
                           select c.Id).Count());


                        int thresholdForCharge = 0;

                        // Percent example: a total of 7 with EmptyMinCount 50 gives 7 / 100 * 50 =
                        // 3.5, floored to 3. In count mode the threshold is the minimum itself.
                        if (emptyMinCountByPercent)
                        {
                            decimal percent = Convert.ToDecimal(totalNoUncompletedRecords) / Convert.ToDecimal(100) * minRecordsBetweenCharges;
                            thresholdForCharge = Convert.ToInt32(Math.Floor(percent));
                        }
                        else
                        {
                            thresholdForCharge = minRecordsBetweenCharges;
                        }

                        // Same scope as the total but only for completed collections: the summed
                        // Qty for quantity lines, otherwise the count.
                        int noCompletedYours = (contractItem.SingleRecordQty != null
                        ? (from c in round.Collections
                           join pc in dc.ProductContracts on c.BinId equals pc.BinId
                           where pc.ToDate == null && pc.ContractItemId == tradeContractItemId && c.CompletedCollectionId != null && c.Deleted == false
                           select c.Qty.GetValueOrDefault()).Sum()
                        : (from c in round.Collections
                           join pc in dc.ProductContracts on c.BinId equals pc.BinId
                           where pc.ToDate == null && pc.ContractItemId == tradeContractItemId && c.CompletedCollectionId != null && c.Deleted == false
                           select c.Id).Count());

                        // The number of charges, or the charged quantity, to raise; it stays 0
                        // when completions reach the total or the threshold.
                        int recordsSinceLastCharge = 0;

                        // One scheduled, uncompleted record is always charged once; in percent
                        // mode floor(1 / 100 * 50) = 0 would otherwise raise nothing.
                        if (totalNoUncompletedRecords == 1 && noCompletedYours == 0)
                        {
                            recordsSinceLastCharge = 1;
                        }
                        else if (noCompletedYours < totalNoUncompletedRecords)
                        {
                            // Example: a total of 10 at 50 percent gives a threshold of 5; with 2
                            // completed, 3 are charged, and with 5 or more completed none are.
                            if (thresholdForCharge > noCompletedYours)
                            {
                                recordsSinceLastCharge = thresholdForCharge - noCompletedYours;
                            }
                        }
                        
                        // The outstanding collection ids for this line only, in query order.
                        var collectionIds = outstandingTradeContracts.Where(a => a.TradeContractItemId == tradeContractItemId).Select(a => a.CollectionId).ToArray();
                                               
                        // Not filtered by line: this takes the date of the first outstanding row
                        // that has one and uses it as the charge timestamp, falling back to
                        // default(DateTime) if no row has a date.
                        var roundDate = outstandingTradeContracts.Where(a => a.RoundDate != null).Select(a => a.RoundDate.Value).FirstOrDefault();

                        // A quantity line gets a single transaction, carrying the whole computed
                        // quantity, on its first outstanding collection.
                        if (contractItem.SingleRecordQty != null)
                        {
                            // Check it doesn't already exist on the collection it is charged to
                            if (recordsSinceLastCharge > 0 && !dc.Transactions.Where(a => a.EventTypeId == (int)Zalronia.Core.Transaction.EventType.EmptyBinCharge && a.Deleted == false && a.CollectionId == collectionIds[0]).Select(a => a.Id).Any())
                            {
                                bool doEmptyCreation = true;

                                // The collection is looked up again to reach its account; a
                                // missing collection or account lets the charge go ahead.
                                if (onRoundCompletedDoNotRecreateEmptyBinChargesForAccountsOnStop)
                                {
                                    var col = dc.Collections.FirstOrDefault(x => x.Id == collectionIds[0]);

                                    if (col != null && col.Account != null)
                                    {
                                        if (col.Account.OnStop == true)
                                        {
                                            // Don't do it 
                                            doEmptyCreation = false;
                                        }
                                    }
                                }

                                if (doEmptyCreation)
                                {
                                    // OverrideQty carries the computed quantity; the single charge
                                    // type is left at its default.
                                    TransactionHelper.CreateTransaction(collectionIds[0], Zalronia.Core.Transaction.EventType.EmptyBinCharge, default(Zalronia.Core.SingleChargeType), new TransactionHelper.TransactionParamaters() { OverrideEventTimestamp = roundDate, OverrideQty = recordsSinceLastCharge, OverrideNotes = "Empty bin charge charged at contract empty PPU" }, user, dc, dcStore);
                                }
                            }
                        }
                        else
                        {
                            // A count line gets one charge on each of its first
                            // recordsSinceLastCharge outstanding collections; iterations past the
                            // end of the array do nothing.
                            for (int i = 0; i < recordsSinceLastCharge; i++)
                            {
                                // Check it doesn't already exist
                                if (i < collectionIds.Count())
                                {
                                    // A collection that is already charged, or is skipped for
                                    // being on stop, still uses up its slot, so its charge is not
                                    // moved to a later collection.
                                    if (!dc.Transactions.Where(a => a.EventTypeId == (int)Zalronia.Core.Transaction.EventType.EmptyBinCharge && a.Deleted == false && a.CollectionId == collectionIds[i]).Select(a => a.Id).Any())
                                    {
                                        bool doEmptyCreation = true;

                                        if (onRoundCompletedDoNotRecreateEmptyBinChargesForAccountsOnStop)
                                        {
                                            var col = dc.Collections.FirstOrDefault(x => x.Id == collectionIds[i]);

                                            if (col != null && col.Account != null && col.Account.OnStop == true)
                                            {
                                                // Don't do it If account is on credit stop
                                                doEmptyCreation = false;
                                            }
                                        }

                                        if (doEmptyCreation)
                                        {
                                            // Unlike the quantity branch, no OverrideQty is
                                            // passed, so each transaction uses whatever quantity
                                            // CreateTransaction applies by default.
                                            TransactionHelper.CreateTransaction(collectionIds[i], Zalronia.Core.Transaction.EventType.EmptyBinCharge, default(Zalronia.Core.SingleChargeType), new TransactionHelper.TransactionParamaters() { OverrideEventTimestamp = roundDate, OverrideNotes = "Empty bin charge charged at contract empty PPU" }, user, dc, dcStore);
                                        }
                                    }
                                }
                            }
                        }                    
                    }
                }
            }
        }



        /// <summary>
        /// Loop through collections and unassign those not in range of round start dates
        /// </summary>
        /// <param name="tradeContractId"></param>
        public static void RemoveCollectionsAsContractRoundStartAdjusted(int tradeContractId, DateTime roundSheetStartDate, ZalroniaDataContext dc)
        {
            // An unknown contract id leaves everything unchanged and unsaved.
            var contract = dc.TradeContracts.Where(a => a.Id == tradeContractId).FirstOrDefault();

            if (contract != null)
            {
                // Deferred; used as a Contains filter in the next query and limited to active bins
                // on non-deleted lines of this contract.
                var binIds = dc.ProductContracts.Where(
                    a => a.TradeContractItem.ContractId == contract.Id
                    && a.Bin != null
                    && a.TradeContractItem.Deleted == false
                    && a.Bin.Active == true
                    && a.TradeContractItem != null).Select(a => a.BinId.Value);

                // Only uncompleted collections on rounds dated strictly before the new start date
                // are picked; those on or after it are left alone.
                var collections = dc.Collections.Where(a =>
                    a.Bin != null &&
                     binIds.Contains(a.BinId.Value)
                     && a.CompletedCollection == null
                     && a.Round != null
                     && a.Round.Date < roundSheetStartDate);

                // Each match is logged before its links are cleared.
                foreach (var col in collections)
                {
                    // Unassign it..
                    LoggedDataHelper.Log(LogAction.Update, "Col " + col.Id.ToString() + " unassigned due to round start date changing, contractid " + tradeContractId.ToString(), contract.AccountId, contract.AddressId, col.Id.ToString(), LogType.Operational, dc, true);

                    // Clearing the address, account, round, leg and bin links detaches the
                    // collection from everything that selected it, while the record itself is
                    // kept.
                    col.AddressId = null;
                    col.AccountId = null;
                    col.RoundId = null;
                    col.RoundLegId = null;
                    col.BinId = null;
                    // The modified time and the marker text let the unassignment be told apart
                    // from ordinary edits.
                    col.LastModified = DateTime.Now;
                    col.LastModifiedBy = "Round start adjusted, collections unassigned";
                }
                // A single SubmitChanges after the loop saves every unassignment together, and it
                // runs even when nothing matched.
                dc.SubmitChanges();
            }
            
        }



        /// <summary>
        /// This gets the number of the week based on the start date of the collection cycle, and number of weeks in collection cycle.
        /// </summary>
        /// <param name="date"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static int GetWeekNumber(DateTime date, ZalroniaDataContext dc)
        {
            // The cycle start is stored as text and may be absent.
            var st = SettingsHelper.LoadSetting("tradecollectioncyclestartdate", dc);

            DateTime? startOfCollectionCycle = null;

            // A missing or empty setting leaves the start null, so the overload returns 0.
            if (!string.IsNullOrEmpty(st))
            {
                // Convert.ToDateTime parses with the current culture and throws a FormatException
                // on text that is not a date.
                startOfCollectionCycle = Convert.ToDateTime(st);
            }

            // Defaults to a two-week cycle when the setting is missing.
            return GetWeekNumber(date, startOfCollectionCycle, SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("tradeweeksincollectioncycle", dc), 2));
        }



        /// <summary>
        /// This gets the number of the week based on the start date of the collection cycle, and number of weeks in collection cycle.
        /// Returns 0 if either value is missing
        /// </summary>
        /// <param name="date"></param>
        /// <param name="collectionCycleStartDate"></param>
        /// <param name="weeksInCollectionCycle"></param>
        /// <returns></returns>
        public static int GetWeekNumber(DateTime date, DateTime? collectionCycleStartDate, int? weeksInCollectionCycle)
        {
            int weekNumber = 0;

            // Both values are needed; otherwise the result is 0.
            if (collectionCycleStartDate.HasValue && weeksInCollectionCycle.HasValue)
            {
                // Counts whole days only; a partial day is dropped.
                var numberOfDays = (date - collectionCycleStartDate.Value).Days;

                // The loop runs floor(days / 7) + 1 times when days are 0 or more, and not at all
                // when negative, so dates before the cycle start return 0.
                for (int i = 0; i <= numberOfDays; i += 7)
                {
                    // Counts up to the cycle length and then wraps to 1. For a 2-week cycle, day 0
                    // gives 1, day 7 gives 2, day 14 gives 1, and day 20 gives 1 (i = 0, 7, 14). A
                    // length of 0 or less yields 1 on every pass.
                    if (weekNumber < weeksInCollectionCycle.Value)
                    {
                        // increment 
                        weekNumber += 1;
                    }
                    else
                    {
                        // back to 1
                        weekNumber = 1;
                    }
                }
            }

            return weekNumber;
        }
    } // end class RoundHelper
} // end namespace
