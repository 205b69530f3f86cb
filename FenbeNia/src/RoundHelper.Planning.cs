/*
 * Creates one trade round for a round template on a given date and fills it with collections. It
 * first checks the template, rejects a duplicate round and needs a schedule for that date, then
 * saves the Round built from the template and schedule. Collections are made either under one leg
 * covering every matching schedule, with contract date windows, suspensions and custom ordering
 * applied, or under one leg per schedule leg of the template schedule. Pending collections for the
 * template and date are then pulled in, and the first collection per address is flagged as a group
 * summary. The round is sent externally and weighbridge jobs are generated. SubmitChanges runs
 * after each insert, so database ids exist before they are logged or referenced.
 */
using FenbeNia.External;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using Zalronia.Core;
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenbeNia
{
    public partial class RoundHelper
    {
        #region Round Planning

        /// <summary>
        /// Returns the new round's id, or null when the template is missing or inactive, a
        /// non-deleted round already exists for it on that date, or no schedule applies to the
        /// date; in those cases nothing is written.
        /// </summary>
        public static int? CreateRoundBase(int roundTemplateId, DateTime roundDate, string user,
            ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            RoundTemplate roundTemplate = dc.RoundTemplates.SingleOrDefault(r => r.Id == roundTemplateId);

            if (roundTemplate == null || !roundTemplate.Active)
                return null;

            // The match is on the exact Date value, so two rounds for the same template can
            // coexist only if their dates differ or the earlier one is marked Deleted.
            Round existingRound = dc.Rounds.FirstOrDefault(r => r.RoundTemplateId == roundTemplateId && r.Date == roundDate && r.Deleted == false);
            if (existingRound != null)
                return null;

            Schedule templateSchedule = GetSchedule(roundTemplateId, roundDate, dc);
            if (templateSchedule == null)
                return null;

            // Week and day numbers feed the default description and select the RoundTemplateOrders
            // rows used for ordering in the schedule path below.
            int weekNumber = GetWeekNumber(roundDate, dc);

            int dayNumber = GetDayNumber(roundDate.DayOfWeek);

            Round newRound = new Round
            {
                IsTrade = true,
                Created = DateTime.Now,
                CreatedBy = user,
                RoundTemplate = roundTemplate,
                RoundTypeId = roundTemplate.RoundTypeId,
                CompanyId = roundTemplate.CompanyId,
                Date = roundDate,
                ScheduledDate = roundDate,
                ScheduleId = templateSchedule.Id,
                DriverId = templateSchedule.GetDriverId(),
                Signature = roundTemplate.Signature,
                IsTradeTempHolder = roundTemplate.IsTradeTempHolder == true
            };

            // If the setting is absent it defaults to false, giving a description such as "North -
            // Monday - Week 2"; when true only the template description is used.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("useonlyrounddescription", dc), false) == true)
            {
                newRound.Description = string.Format("{0}", roundTemplate.Description);
            }
            else
            {
                newRound.Description = string.Format("{0} - {1} - Week {2}",
                    roundTemplate.Description, roundDate.DayOfWeek, weekNumber);
            }

            // A vehicle is attached only when the schedule yields one; otherwise the round is
            // saved without a vehicle.
            int? vehicleId = templateSchedule.GetVehicleId();

            if (vehicleId != null)
                newRound.Vehicle = VehicleHelper.GetVehicleFromId((int)vehicleId, dc);

            // Saving here assigns newRound.Id, which the logs, legs, collections and pending
            // allocations below all depend on.
            dc.Rounds.InsertOnSubmit(newRound);
            dc.SubmitChanges();

            // Only the "AppService" user also writes to the log4net event log; every caller gets
            // the database log entry.
            if (user == "AppService")
            {
                LogHelper.LogEventTo4Net(string.Format("Round id {0} created", newRound.Id));
            }

            LogHelper.Log(LogAction.Add, string.Format("Round {0} created", newRound.Description), null, null,
                newRound.Id.ToString(), LogType.Round, dc);

            // A null MultipleSchedules counts as false; the two note settings default to true when
            // unset.
            bool multipleSchedules = (roundTemplate.MultipleSchedules.HasValue ? roundTemplate.MultipleSchedules.Value : false);
            bool addAddressNotesToCollection = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("traderoundcreateaddaddressnotestocollection", dc), true);
            bool addConitemNotesToCollection = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("traderoundcreateaddconitemnotestocollection", dc), true);

            // IsTrade is set to true when the round is built, so this condition holds whenever
            // that assignment stands.
            if (multipleSchedules || newRound.IsTrade)
            {
                List<Schedule> roundSchedules = GetSchedules(roundTemplateId, roundDate, dc);

                bool enableCustomSchedules = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeenablecustomschedules", dc), false);
                if (enableCustomSchedules == true)
                {
                    List<Schedule> customRoundSchedules = GetCustomSchedules(roundTemplateId, roundDate, dc);
                    // Union drops schedules that compare equal, so a custom schedule already in
                    // the regular list is not processed twice.
                    roundSchedules = roundSchedules.Union(customRoundSchedules).ToList();
                }


                // With no schedules the round gets no leg and no generated collections, but still
                // receives pending collections and is sent on below.
                if (roundSchedules.Count > 0)
                {
                    // All schedules share this single leg, named after the template, so
                    // collections from different schedules sit under one leg.
                    RoundLeg roundLeg = new RoundLeg
                    {
                        Round = newRound,
                        LegDescription = roundTemplate.Description,
                        Notes = ""
                    };

                    dc.RoundLegs.InsertOnSubmit(roundLeg);
                    dc.SubmitChanges();

                    // This query is not run here; it is evaluated inside each join below,
                    // restricted to the template, day and week of the round.
                    IQueryable<RoundTemplateOrder> roundTemplateOrders =
                        dc.RoundTemplateOrders.Where(b => b.Day == dayNumber && b.Week == weekNumber && b.RoundTemplateId == roundTemplate.Id);

                    foreach (var schedule in roundSchedules)
                    {
                        var sortedScheduleLegs = schedule.ScheduleLegs.OrderBy(l => l.Order).ToList();

                        foreach (var scheduleLeg in sortedScheduleLegs)
                        {
                            // Left join of each schedule-leg bin to its template order row; a bin
                            // with no row, or a row with a null Order, gets Order -1. Only bins
                            // that exist, are active, not deleted and at a live address are kept,
                            // in schedule-leg order.
                            var entries = (from s in scheduleLeg.ScheduleLegBins
                                           join b in roundTemplateOrders on s.Id equals b.ScheduleLegBinId into tb
                                           from ps in tb.DefaultIfEmpty()
                                           where s.Bin != null && s.Bin.Active && !s.Bin.Deleted && s.Bin.Address != null && s.Bin.Address.Live == true
                                           orderby s.Order
                                           select new BinOrderWrapper { Bin = s.Bin, Order = ps == null ? -1 : ps.Order ?? -1, ContractItemId = s.ScheduleLeg.Schedule.TradeContractItemId, TimeSlotId = s.TimeSlotId }).ToList();

                            if (entries.Count > 0)
                            {
                                foreach (var entry in entries)
                                {
                                    // Takes the first open (no ToDate), non-deleted contract for
                                    // the bin that has a contract item; with none, the date window
                                    // and contract ids stay null.
                                    ProductContract productContract = dc.ProductContracts.FirstOrDefault(a => a.BinId == entry.Bin.Id && a.ToDate == null && a.Deleted == false && a.ContractItemId.HasValue);

                                    DateTime? startDate = null;
                                    DateTime? endDate = null;
                                    int? contractId = null;
                                    int? contractItemId = null;
                                    if (productContract != null && productContract.TradeContractItem != null)
                                    {
                                        if (productContract.TradeContractItem != null)
                                        {
                                            contractId = productContract.TradeContractItem.ContractId;
                                            contractItemId = productContract.ContractItemId;
                                        }

                                        // Start date falls back from the item's ScheduledFor to
                                        // the contract's RoundGenerateFrom, then StartDate; the
                                        // end date falls back from LastRentalDate to
                                        // RoundGenerateTo, then EndDate.
                                        var sDate = productContract.TradeContractItem.ScheduledFor;
                                        if (sDate == null)
                                            sDate = productContract.TradeContractItem.TradeContract.RoundGenerateFrom ?? productContract.TradeContractItem.TradeContract.StartDate;

                                        var eDate = productContract.TradeContractItem.LastRentalDate;
                                        if (eDate == null)
                                            eDate = productContract.TradeContractItem.TradeContract.RoundGenerateTo ?? productContract.TradeContractItem.TradeContract.EndDate;

                                        startDate = sDate;
                                        endDate = eDate;
                                    }

                                    // A null start date lets the bin through. Otherwise the round
                                    // date must lie within the window inclusively: start 1 Mar and
                                    // end 31 Mar admit 31 Mar but not 1 Apr; a null end date makes
                                    // the comparison false, so the bin is skipped.
                                    if ((startDate == null || (startDate <= roundDate && endDate >= roundDate)))
                                    {
                                        // The contract and item ids are null when no contract
                                        // applied, so the suspension check then sees only the bin
                                        // and date.
                                        var isGenerationSuspended = SuspensionHelper.IsCollectionGenerationSuspended(entry.Bin.Id, roundDate, contractId, contractItemId, dc);
                                        if (!isGenerationSuspended)
                                        {
                                            Collection collection = GetNewCollection(entry.Bin, roundLeg, addAddressNotesToCollection, addConitemNotesToCollection, entry.TimeSlotId, user, dc);
                                            collection.Scheduled = true;

                                            // Bins from a schedule tied to a contract item get
                                            // their order from the custom round order; others use
                                            // the template order or -1.
                                            if(entry.ContractItemId != null)
                                            {
                                                collection.Order = TradeRoundTemplateHelper.GetCustomRoundOrder(dayNumber,roundDate,roundTemplate.Id,
                                                    entry.Bin.Id,(int)entry.ContractItemId,dc);
                                            }
                                            else
                                            {
                                                collection.Order = entry.Order;
                                            }
                                                // Each collection is saved on its own so its Id is
                                                // available for the logs that follow.
                                                dc.Collections.InsertOnSubmit(collection);
                                            dc.SubmitChanges();

                                            if (user == "AppService")
                                            {
                                                LogHelper.LogEventTo4Net(string.Format(
                                                        "Collection {0} created for round id {1}, bin id {2}",
                                                        collection.Id,newRound.Id, entry.Bin.Id));
                                            }

                                            LogHelper.Log(LogAction.Add,
                                                string.Format("Collection {0}, created for round {1}, bin {2}",
                                                    collection.Id, newRound.Description, entry.Bin.Id), collection.AccountId, collection.AddressId,
                                                entry.Bin.Id.ToString(), LogType.Collection, dc);
                                        }
                                        else
                                        {
                                            if (user == "AppService")
                                            {
                                                LogHelper.LogEventTo4Net(string.Format("Collection generation suspended for round id {0}, bin id {1}", newRound.Id, entry.Bin.Id));
                                            }

                                            LogHelper.Log(LogAction.Add, string.Format("Collection generation suspended for round {0}, bin {1}",
                                                newRound.Description, entry.Bin.Id), null, entry.Bin.AddressId, entry.Bin.Id.ToString(), LogType.Collection, dc);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            else
            {
                // This path makes one round leg per schedule leg of the template schedule, with no
                // contract date window, suspension check or explicit collection order.
                List<ScheduleLeg> scheduleLegs = templateSchedule.ScheduleLegs.OrderBy(l => l.Order).ToList();

                foreach (ScheduleLeg scheduleleg in scheduleLegs)
                {
                    var entries = (from s in scheduleleg.ScheduleLegBins
                                   where s.Bin != null && s.Bin.Active && !s.Bin.Deleted && s.Bin.Address != null && s.Bin.Address.Live == true
                                   orderby s.Order
                                   select new BinOrderWrapper { Bin = s.Bin, TimeSlotId = s.TimeSlotId }).ToList();
                    // Schedule legs with no qualifying bins create no round leg.
                    if (entries.Count > 0)
                    {
                        RoundLeg roundLeg = new RoundLeg
                        {
                            Round = newRound,
                            Leg = scheduleleg.Leg,
                            Order = scheduleleg.Order,
                            LegDescription = scheduleleg.Leg != null ? scheduleleg.Leg.Description : scheduleleg.LegDescription,
                            Notes = scheduleleg.Leg != null ? scheduleleg.Leg.Notes : scheduleleg.Notes
                        };

                        dc.RoundLegs.InsertOnSubmit(roundLeg);
                        dc.SubmitChanges();

                        foreach (var entry in entries)
                        {
                            Collection collection = GetNewCollection(entry.Bin, roundLeg, addAddressNotesToCollection, addConitemNotesToCollection, entry.TimeSlotId, user, dc);
                            collection.Scheduled = true;
                            dc.Collections.InsertOnSubmit(collection);
                            dc.SubmitChanges();

                            if (user == "AppService")
                            {
                                LogHelper.LogEventTo4Net(string.Format("Collection id {0} created for round id {1}, bin id {2}",
                                    collection.Id, newRound.Id, entry.Bin.Id));
                            }

                            LogHelper.Log(LogAction.Add,
                                string.Format("Collection {0} created for round {1}, bin {2}", collection.Id, newRound.Description, entry.Bin.Id),
                                null, null, entry.Bin.Id.ToString(), LogType.Collection, dc);

                        }
                    }
                }
            }

            // Selects pending entries for this template and date that are not deleted, still have
            // a non-deleted collection and have not been scheduled yet.
            var roundPendings = dc.RoundPendings.Where(a => a.Deleted == false && a.RoundTemplateId == roundTemplateId && a.Date == newRound.Date && a.Collection != null && a.Collection.Deleted == false && a.Scheduled.HasValue == false);
            foreach (var roundPending in roundPendings)
            {
                // The collection is moved onto the new round before the pending row is updated.
                CollectionHelper.AllocateCollectionToRound((int)roundPending.CollectionId, newRound.Id, user, dc, mc);

                roundPending.LastModified = DateTime.Now;
                roundPending.LastModifiedBy = user;
                roundPending.RoundId = newRound.Id;
                // Setting Scheduled marks the entry as handled, so later rounds for the same
                // template and date will not select it again.
                roundPending.Scheduled = DateTime.Now;
                dc.SubmitChanges();

                if (user == "AppService")
                {
                    LogHelper.LogEventTo4Net(string.Format("Collection id {0}, bin id {1} added to round id {2} from round pending", roundPending.Id, roundPending.Collection.BinId, newRound.Id));
                }

                // The bin log is written only when the collection has a bin; the data log below is
                // written for every pending entry.
                if (roundPending.Collection.BinId != null)
                {
                    LogHelper.Log(LogAction.Update, string.Format("Collection {0} for bin {1} added to round {2} from round pending", roundPending.CollectionId, roundPending.Collection.BinId, newRound.Description), null, null, roundPending.Collection.BinId.ToString(), LogType.Collection, dc);
                }

                LoggedDataHelper.Log(LogAction.Update, string.Format("Collection {0} added to round {1} for {2} from round pending table", roundPending.Id, newRound.Description, roundPending.Date), roundPending.Collection.AccountId, roundPending.Collection.AddressId, roundPending.CollectionId.ToString(), LogType.RoundPending, dc, true);
            }

            // Covers every collection now on the round, both generated and allocated from pending,
            // ordered by Order.
            var query = dc.Collections.Where(c => c.RoundId == newRound.Id).OrderBy(c => c.Order);
            var groupedQuery = from c in query
                               group c by c.Address into g
                               select g;

            foreach (var group in groupedQuery)
            {
                // The first collection returned for each address is flagged as its group summary
                // record; the others in the group are left unchanged.
                Collection collection = group.First<Collection>();
                collection.IsGroupSummaryRecord = true;
                dc.SubmitChanges();
            }

			// The whole round is sent in Replace mode after all its collections and pending
			// allocations are saved.
			ExternalTradeHelper.SendRound(newRound.Id, "CreateRoundBase()", dc, mc, TradeWasteMessageHelper.Server_UPDATE_MODES.Replace);

			// Weighbridge jobs are generated from the round only once it is complete.
			GenerateInternalWeighbridgeJobs(newRound.Id, user, dc, mc);

            // Reached after every step above succeeds; the id is the one assigned when the round
            // was first saved.
            return newRound.Id;
        }
        #endregion
    }
}
