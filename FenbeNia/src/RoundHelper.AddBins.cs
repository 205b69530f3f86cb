/*
 * Adds trade-waste bins to rounds that already exist for a schedule, creating one collection per
 * bin and round (or per time slot) and logging each addition.
 * AddBinsToExistingFutureRoundsWithContractChecks narrows the date window from the bin's contract
 * item and contract, then hands it to AddBinsToExistingFutureRounds, which walks the rounds and
 * bins and calls AddBinToRound. AddBinToRound uses GetRoundLeg to find or create the round's leg,
 * builds the collection, sets its order from custom or template ordering, saves it and sends it on
 * when the round's vehicle is mobile. All work goes through the shared data context, whose
 * SubmitChanges calls also save any other pending changes in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using System.Data.Linq.SqlClient;
using System.Web;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Web.Script.Serialization;
using FenbeNia.Messaging;
using Newtonsoft.Json;
using PagedList;
using System.Net.Mail;
using FenbeNia.External;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;

namespace FenbeNia
{
    public partial class RoundHelper
    {
        /// <summary>
        /// Tries every bin against every round found for the schedule between fromDate and toDate,
        /// so two rounds and three bins give six checks. A bin is skipped for a round when the
        /// round has no date or the suspension check reports generation suspended for that bin,
        /// date and the bin's current contract item.
        /// </summary>
        public static void AddBinsToExistingFutureRounds(int[] binIds, int scheduleId, DateTime fromDate, DateTime? toDate, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            List<Round> futureRounds = RoundHelper.GetExistingFutureRoundsForScheduleTrade(scheduleId, fromDate, toDate, dc);
            foreach (var round in futureRounds)
            {
                foreach (int binId in binIds)
                {
                    // Finds the bin's open, undeleted product contract that has a contract item,
                    // so the suspension check can take contract-level suspensions into account;
                    // without one both ids stay null.
                    var pc = dc.ProductContracts.FirstOrDefault(a => a.BinId == binId && a.ToDate == null && a.Deleted == false && a.ContractItemId.HasValue);
                    int? contractId = null;
                    int? contractItemId = null;
                    if (pc != null && pc.TradeContractItem != null)
                    {
                        contractId = pc.TradeContractItem.ContractId;
                        contractItemId = pc.ContractItemId;
                    }

                    if (round.Date != null && SuspensionHelper.IsCollectionGenerationSuspended(binId, round.Date.Value, contractId, contractItemId, dc) == false)
                    {
                        // Each schedule leg bin for this bin and schedule with a time slot yields
                        // its own AddBinToRound call, so two time slots give two collections.
                        var scheduleLegBins = dc.ScheduleLegBins.Where(s => s.BinId == binId && s.ScheduleLeg.ScheduleId == scheduleId && s.TimeSlotId != null);
                        var timeslotIds = scheduleLegBins.Select(a => a.TimeSlotId);

                        if (timeslotIds.Any())
                        {
                            foreach (var timeslotId in timeslotIds)
                            {
                                AddBinToRound(binId, round.Id, timeslotId, user, dc, mc);
                                // Logging follows every call whatever AddBinToRound returned,
                                // including when it skipped the bin.
                                RoundHelper.LogBinAddedToRound(binId, round.Id, dc);
                            }
                        }
                        else
                        {
                            // No time-slot rows, so one collection without a time slot is added;
                            // AddBinToRound skips it if the bin is already in the round.
                            AddBinToRound(binId, round.Id, null, user, dc, mc);
                            RoundHelper.LogBinAddedToRound(binId, round.Id, dc);
                        }

                    }
                }

            }
        }

        /// <summary>
        /// Writes a trade-waste collections log entry for the bin, tied to the address found for
        /// the bin.
        /// </summary>
        private static void LogBinAddedToRound(int binId, int roundId, ZalroniaDataContext dc)
        {
            var locationId = BinHelper.GetAddressIdFromBinId(binId, dc);
            LoggedDataHelper.Log(LogAction.ROUND_BIN_ADD, "Bin " + binId + " added to future round " + roundId, null, locationId,
                binId.ToString(), LogType.TRADE_WASTE_COLLECTIONS, dc, true);
        }

        /// <summary>
        /// Works out the date window for one bin from its trade contract item, then adds the bin to
        /// the schedule's rounds in that window. With no contract item or contract, the window runs
        /// from today with no end.
        /// </summary>
        public static void AddBinsToExistingFutureRoundsWithContractChecks(int binId, int scheduleId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            DateTime startDate = DateTime.Today;
            DateTime? endDate = null;

            var tcItem = BinHelper.GetTradeContractItem(binId, dc);
            if (tcItem != null && tcItem.TradeContract != null)
            {

                // Each later start date found moves the window to the day before it, so a contract
                // starting five days from today gives a start four days from today; the checks run
                // in order against the current value.
                if (tcItem.ScheduledFor != null && tcItem.ScheduledFor > startDate)
                {
                    startDate = tcItem.ScheduledFor.Value.AddDays(-1);
                }

                if (tcItem.TradeContract.RoundGenerateFrom != null && tcItem.TradeContract.RoundGenerateFrom > startDate)
                {
                    startDate = tcItem.TradeContract.RoundGenerateFrom.Value.AddDays(-1);
                }

                // A null contract StartDate compares as false, so the Value access only runs when
                // a date exists.
                if (tcItem.TradeContract.StartDate > startDate)
                {
                    startDate = tcItem.TradeContract.StartDate.Value.AddDays(-1);
                }

                // The end becomes the earliest of the last rental date, the contract's
                // RoundGenerateTo and its EndDate, each replacing the current end only when
                // earlier or when none is set yet.
                if (tcItem.LastRentalDate != null)
                {
                    endDate = tcItem.LastRentalDate;
                }

                if (tcItem.TradeContract.RoundGenerateTo != null && (endDate == null || tcItem.TradeContract.RoundGenerateTo < endDate))
                {
                    endDate = tcItem.TradeContract.RoundGenerateTo;
                }
                if (tcItem.TradeContract.EndDate != null && (endDate == null || tcItem.TradeContract.EndDate < endDate))
                {
                    endDate = tcItem.TradeContract.EndDate;
                }


            }

            AddBinsToExistingFutureRounds(new int[] { binId }, scheduleId, startDate, endDate, user, dc, mc);

        }

        /// <summary>
        /// Creates a scheduled, non-one-off collection for the bin on the round and returns false
        /// only when the bin is missing, inactive or has no address. It also returns true when
        /// nothing was added because the bin was already there.
        /// </summary>
        public static bool AddBinToRound(int binId, int roundId, int? timeSlotId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // If it's not a time slot entry, and a collection with this bin exists in the round...
            bool binAlreadyInRound = timeSlotId == null && dc.Collections.Any(c => c.RoundId == roundId && c.BinId == binId && c.Deleted == false);

            if (!binAlreadyInRound)
            {
                var bin = dc.Bins.SingleOrDefault(b => b.Id == binId);

                if (bin == null || bin.Address == null || bin.Active == false)
                {
                    return false;
                }

                // With no leg id this finds, or creates and saves, the round leg that has no
                // LegId.
                var leg = GetRoundLeg(roundId, null, null, dc);
                bool createCollectionsAsScheduled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("traderoundcreateaddaddressnotestocollection", dc), true);
                bool createCollectionsAndLoadsAsScheduled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("traderoundcreateaddconitemnotestocollection", dc), true);

                var collection = GetNewCollection(bin, leg, createCollectionsAsScheduled, createCollectionsAndLoadsAsScheduled, timeSlotId, user, dc);

                // These values replace whatever GetNewCollection set.
                collection.Scheduled = true;
                collection.OneOff = false;
                collection.LastModified = DateTime.Now;
                collection.LastModifiedBy = user;

                if (collection.Round != null && collection.Round.Date != null)
                {
                    int dayNumber = GetDayNumber(collection.Round.Date.Value.DayOfWeek);


                    // Bins on an open contract item with ScheduleWeeks take their order from the
                    // custom round order; the rest use the template order for the round date's day
                    // and week.
                    if (bin.ProductContracts.Any(a => a.TradeContractItem != null && a.ToDate == null && a.Deleted == false && a.TradeContractItem.ScheduleWeeks != null))
                    {
                        var productContract = bin.ProductContracts.FirstOrDefault(a => a.TradeContractItem != null && a.ToDate == null && a.Deleted == false && a.TradeContractItem.ScheduleWeeks != null);
                        if (productContract != null)
                        {
                            collection.Order =
                                TradeRoundTemplateHelper.GetCustomRoundOrder(dayNumber, collection.Round.Date.Value,
                                    collection.Round.RoundTemplateId.Value, bin.Id, productContract.Id, dc);
                        }
                    }
                    else
                    {
                        int weekNumber = GetWeekNumber(collection.Round.Date.Value, dc);

                        var templateOrder =
                            dc.RoundTemplateOrders.Where(
                                b => b.Day == dayNumber && b.Week == weekNumber && b.RoundTemplateId == collection.Round.RoundTemplateId && b.ScheduleLegBin.BinId == bin.Id)
                                .FirstOrDefault();

                        // With no matching template row the order stays as GetNewCollection left
                        // it.
                        if (templateOrder != null)
                        {
                            collection.Order = templateOrder.Order;
                        }
                    }

                }

                // Saved before sending so the collection has its stored Id for the message.
                dc.Collections.InsertOnSubmit(collection);
                dc.SubmitChanges();

                // Only rounds whose vehicle is marked mobile get the collection sent out.
                if (collection.Round != null && collection.Round.Vehicle != null && collection.Round.Vehicle.IsMobile)
                {
                    ExternalTradeHelper.SendCollection(collection.Id, user, dc, mc, TradeWasteMessageHelper.Server_UPDATE_MODES.Update, false);
                }
            }
            return true;
        }

        public static RoundLeg GetRoundLeg(int roundId, int? legId, string alternateLegDescription, ZalroniaDataContext dc)
        {
            // With a leg id only that leg matches; without one only round legs with no LegId
            // match, so a null id never picks a real leg.
            var roundLeg = dc.RoundLegs.Where(
                            r => r.RoundId == roundId && ((legId.HasValue && r.LegId == legId) || (!legId.HasValue && !r.LegId.HasValue)))
                            .FirstOrDefault();

            if (roundLeg == null)
            {   // no roundleg for round so creating one so collections can be added
                roundLeg = new RoundLeg();
                roundLeg.RoundId = roundId;
                roundLeg.LegId = legId;
                if (legId.HasValue)
                {
                    var leg = dc.Legs.SingleOrDefault(l => l.Id == legId);
                    if (leg != null) roundLeg.LegDescription = leg.Description;
                }
                // The alternate description is used only when no leg was found or its description
                // is empty.
                if (string.IsNullOrEmpty(roundLeg.LegDescription)) roundLeg.LegDescription = alternateLegDescription;
                dc.RoundLegs.InsertOnSubmit(roundLeg);
                // Saved at once so the new leg is stored before callers attach collections to it.
                dc.SubmitChanges();
            }
            return roundLeg;
        }

        
    }

 


}
