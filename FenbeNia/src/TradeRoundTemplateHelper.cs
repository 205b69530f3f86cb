/*
 * Static helpers over a LINQ to SQL data context for round templates. They soft-delete templates,
 * remove a bin from a schedule, and set or copy per-bin collection order for a template week (and
 * optionally day). They also look templates up by description. Methods that change data call
 * SubmitChanges on the context they are given, so changes the caller already has pending on that
 * context are saved with them. CheckForRoundTemplateOrder inserts or updates template orders and
 * can push the new order into future, uncompleted collections, sending an update for each one
 * whose round's vehicle is mobile.
 */
using System;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Web.UI.WebControls;
using Zalronia.DataBase;
using Zalronia.Core;
using System.Data.Linq;
using FenbeNia.External;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using Zalronia.Core.Modules.Trade;

namespace FenbeNia
{
    public class TradeRoundTemplateHelper
    {
        /// <summary>
        /// Compiled once and cached statically, so the expression is not translated again on each
        /// call; returns the first non-deleted template whose description matches exactly, or null.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, RoundTemplate> cq_getRoundTemplate_ByDescription = CompiledQuery.Compile((ZalroniaDataContext dc, string roundTemplateDescription) => dc.RoundTemplates.Where(x => x.Deleted == false && x.Description == roundTemplateDescription).FirstOrDefault());
        /// <summary>
        /// Same filter, but projects the Id to int? so that no match yields null instead of 0.
        /// </summary>
        private static readonly Func<ZalroniaDataContext, string, int?> cq_getRoundTemplateId_ByDescription = CompiledQuery.Compile((ZalroniaDataContext dc, string roundTemplateDescription) => dc.RoundTemplates.Where(x => x.Deleted == false && x.Description == roundTemplateDescription).Select(x => (int?)x.Id).FirstOrDefault());

        //Functions
        public static void DeleteRoundTemplate(int roundTemplateId, string user, ZalroniaDataContext dc)
        {
            // Looks the template up by Id without checking Deleted, so deleting an already deleted
            // template stamps and logs it again; an unknown Id does nothing.
            var roundTemplate = dc.RoundTemplates.Where(r => r.Id == roundTemplateId).FirstOrDefault();
            if (roundTemplate != null)
            {
                roundTemplate.Deleted = true;
                roundTemplate.LastModified = DateTime.Now;
                roundTemplate.LastModifiedBy = user;
                dc.SubmitChanges();

                // Written after SubmitChanges, so if the save throws, no delete entry is logged.
                LoggedDataHelper.Log(LogAction.Delete, "Round '" + roundTemplate.Description + "' deleted", null, null, (roundTemplateId).ToString(), LogType.RoundTemplateDeleted, dc);
            }
        }

        /// <summary>
        /// Removes every trace of a bin from one schedule: template orders first, then suspension
        /// details, then its ScheduleLegBin rows, and finally logs the unassignment.
        /// </summary>
        public static void RemoveBinFromSchedule(int binId, int scheduleId, ZalroniaDataContext dc)
        {
            // remove from schedule template order list
            RemoveBinFromTemplateOrderList(binId, scheduleId, dc);

            // remove any suspension details for this schedule
            SuspensionHelper.RemoveBinFromSuspension(binId, scheduleId, dc);

            // Matches every ScheduleLegBin of this bin across all legs of the schedule, not just
            // one leg.
            var binsToDelete = (from s in dc.ScheduleLegs
                                from b in s.ScheduleLegBins
                                where s.ScheduleId == scheduleId && b.BinId == binId
                                select b);

            dc.ScheduleLegBins.DeleteAllOnSubmit(binsToDelete);

            dc.SubmitChanges();

            // The bin is loaded only to confirm it exists before logging; the log is written after
            // the deletions are saved.
            var bin = dc.Bins.FirstOrDefault(a => a.Id == binId);
            if (bin != null)
            {
                ScheduleHelper.LogBinScheduleChange(BinScheduleChangeType.UnassignedFromSchedule, bin.Id, scheduleId, dc);
            }
        }

        /// <summary>
        /// Copies each stored template order for one week onto the matching open collections, so
        /// rounds already generated follow the template.
        /// </summary>
        public static void PropogateOutTemplateOrders(int? roundId, int weekId, ZalroniaDataContext dc)
        {
            var templateOrders = dc.RoundTemplateOrders.Where(a => a.RoundTemplateId == roundId && a.Week == weekId);
            foreach (var order in templateOrders)
            {
                // Collections is filtered in memory, and GetWeekNumber is called for each
                // collection. Only collections that are not completed, on an uncompleted future
                // round of the same template in the same week, are changed. For example, a
                // template order with week 2 and order 5 sets Order to 5 on such a collection in
                // week 2.
                var collections = order.ScheduleLegBin.Bin.Collections.Where(a => !a.CompletedCollectionId.HasValue && a.Round != null && a.Round.RoundTemplateId == roundId && a.Round.Completed == false && RoundHelper.GetWeekNumber(a.Round.Date.Value, dc) == weekId && a.Round.Date > DateTime.Now);
                foreach (var coll in collections)
                {
                    coll.Order = order.Order;
                }
            }

            dc.SubmitChanges();
        }

        /// <summary>
        /// Deletes every RoundTemplateOrder attached to the bin's ScheduleLegBin rows in this
        /// schedule, for all templates, days and weeks, and saves at once.
        /// </summary>
        public static void RemoveBinFromTemplateOrderList(int binId, int scheduleId, ZalroniaDataContext dc)
        {
            var bins = from s in dc.ScheduleLegs
                       from b in s.ScheduleLegBins
                       where s.ScheduleId == scheduleId && b.BinId == binId
                       select b;

            foreach (var bin in bins)
            {
                // The orders are reached through each ScheduleLegBin, so they must be removed
                // while those rows still exist; this is why RemoveBinFromSchedule calls this
                // first.
                dc.RoundTemplateOrders.DeleteAllOnSubmit(bin.RoundTemplateOrders);
            }

            dc.SubmitChanges();
        }

        public static void CheckForRoundTemplateOrder(int? addressId, int weekId, int? roundTemplateId, int? day, int order,
            int? productId, int? wasteTypeId, bool updateGeneratedRounds, int? contractItemId,
            int? timeSlotId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Used only for the log text; if it is missing, the message says "unknown round".
            var roundTemplate = dc.RoundTemplates.FirstOrDefault(a => a.Id == roundTemplateId);

            // The address must be set and equal. A null product or waste type means any value, but
            // a null contract item or time slot means the schedule or leg bin must have none. For
            // example, contractItemId null and timeSlotId 3 match only schedules with no contract
            // item and leg bins in slot 3.
            var bins = from b in dc.ScheduleLegBins
                       where
                           (b.Bin.AddressId.HasValue && b.Bin.AddressId == addressId) &&
                           (!productId.HasValue || b.Bin.ProductId == productId) &&
                           (!wasteTypeId.HasValue || b.Bin.WasteTypeId == wasteTypeId) &&
                           b.ScheduleLeg.Schedule.RoundTemplateId == roundTemplateId &&
                           b.ScheduleLeg.Schedule.ScheduleWeeks.Any(a => a.Week == weekId) &&
                           // when day is specified, update based on days as well as weeks
                           (day == null || b.ScheduleLeg.Schedule.ScheduleDays.Any(a => (Int32?)a.Day == day)) &&
                           // when contract item is specified, update only the schedules for that contract item,
                           // otherwise only those with no contract item
                           (contractItemId != null ? b.ScheduleLeg.Schedule.TradeContractItemId == contractItemId : b.ScheduleLeg.Schedule.TradeContractItemId == null) &&
                           // when timeslot is specified, update only the schedules for the given timeslot,
                           // otherwise only those with no timeslot
                           (timeSlotId != null ? b.TimeSlotId == timeSlotId : b.TimeSlotId == null)
                       select b;

            // Each matching ScheduleLegBin gets its own template order row.
            foreach (var bin in bins)
            {
                int? orderOld = null;

                // The row key is template, day (null matches only null), week and leg bin. A found
                // row is overwritten and its old order kept for the log; otherwise a new row is
                // queued for insert.
                var orderObj = dc.RoundTemplateOrders.FirstOrDefault(a => a.RoundTemplateId == roundTemplateId && (day != null ? a.Day == day : a.Day == null) && a.Week == weekId && a.ScheduleLegBinId == bin.Id);

                if (orderObj != null)
                {
                    orderOld = orderObj.Order;

                    orderObj.Order = order;
                }
                else
                {
                    dc.RoundTemplateOrders.InsertOnSubmit(new RoundTemplateOrder
                    {
                        RoundTemplateId = roundTemplateId,
                        Day = day,
                        Week = weekId,
                        ScheduleLegBinId = bin.Id,
                        Order = order
                    });
                }

                // For example, a row that held 4 and is set to 7 logs "from order 4 to order 7"; a
                // newly inserted row logs "from order empty".
                var message = string.Format("Bin {0} order changed on template '{1}', day {2}, week {3} from order {4} to order {5}",
                        bin.BinId, roundTemplate != null ? roundTemplate.Description : "unknown round", day != null ? DateHelper.GetDayOfWeek(day.Value).ToString() : "unknown", weekId,
                        orderOld != null ? orderOld.Value.ToString() : "empty", order);

                LoggedDataHelper.Log(LogAction.Update, message, null, bin.Bin.AddressId, (bin.BinId).ToString(), LogType.BinScheduleSequenceOrderUpdated, dc);

                // update the already created rounds
                if (updateGeneratedRounds)
                {
                    // Filtered in memory like PropogateOutTemplateOrders, but narrowed further. A
                    // null day means any weekday, otherwise GetDayNumber of the round date must
                    // equal day. The time slot follows the same null-means-none rule as the bin
                    // query.
                    var colls = bin.Bin.Collections.Where(a =>
                        a.CompletedCollectionId == null &&
                        a.Round != null && a.Round.RoundTemplateId == roundTemplateId &&
                        a.Round.Completed == false && RoundHelper.GetWeekNumber(a.Round.Date.Value, dc) == weekId &&
                        a.Round.Date > DateTime.Now &&
                        (day == null || RoundHelper.GetDayNumber(a.Round.Date.Value.DayOfWeek) == day) &&
                        (timeSlotId != null ? a.TimeSlotId == timeSlotId : a.TimeSlotId == null));

                    foreach (var coll in colls)
                    {
                        coll.Order = order;
                        coll.LastModified = DateTime.Now;
                        coll.LastModifiedBy = string.Concat("Order Change ", user);

                        // Only collections on rounds whose vehicle is mobile are sent out; the
                        // send happens before the SubmitChanges below.
                        if (!coll.Round.Completed && coll.Round.Vehicle != null && coll.Round.Vehicle.IsMobile)
                            ExternalTradeHelper.SendCollection(coll.Id, user, dc, mc, TradeWasteMessageHelper.Server_UPDATE_MODES.Update);
                    }
                }
            }

            // One save covers all inserted and updated template orders and all collection changes
            // made in the loop.
            dc.SubmitChanges();
        }

        /// <summary>
        /// Looks up a bin's template order using the contract item's own schedule start date and
        /// week count to work out the week, instead of the global week numbering. Returns 0 when
        /// the contract item or the order row is missing, or when Order is null.
        /// </summary>
        public static int GetCustomRoundOrder(int day, DateTime roundDate, int roundTemplateId, int binId, int contractItemId, ZalroniaDataContext dc)
        {
            var item = dc.TradeContractItems.FirstOrDefault(a => a.Id == contractItemId);
            if (item != null)
            {
                int customWeek = RoundHelper.GetWeekNumber(roundDate, item.ScheduleStartDate, item.ScheduleWeeks);

                var templateOrder = dc.RoundTemplateOrders.Where(b => b.Day == day && b.Week == customWeek && b.RoundTemplateId == roundTemplateId && b.ScheduleLegBin.BinId == binId).FirstOrDefault();
                if (templateOrder != null && templateOrder.Order != null)
                {
                    return templateOrder.Order.Value;
                }
            }

            return 0;
        }

        /// <summary>
        /// Unlike the cq_ lookups, this ignores Deleted and does not reject a blank description; it
        /// returns the Id of the first match, or null.
        /// </summary>
        public static int? GetRoundTemplateIdFromDesc(string desc, ZalroniaDataContext dc)
        {
            var rt = dc.RoundTemplates.FirstOrDefault(a => a.Description == desc);
            if (rt != null) return rt.Id; else return null;
        }

        /// <summary>
        /// Builds drop-down items from non-deleted templates, sorted by description, with the Id as
        /// value and the description as text.
        /// </summary>
        public static ListItem[] GetTemplatesForList(int? userCompanyId, ZalroniaDataContext dc)
        {
            var query = dc.RoundTemplates
                .Where(a => a.Deleted == false);

            return query.OrderBy(a => a.Description)
                .Select(a => new ListItem
                {
                    Value = a.Id.ToString(),
                    Text = a.Description
                }).ToArray();
        }

        public static IQueryable<RoundTemplate> GetRoundTemplates(ZalroniaDataContext dc)
        {
            // Returns a deferred query; it runs against the given context only when enumerated.
            return dc.RoundTemplates.Where(a => a.Deleted == false).OrderBy(a => a.Description);
        }

        public static RoundTemplate cq_GetRoundTemplate_ByDescription(string roundTemplateDescription, ZalroniaDataContext dc)
        {
            // A blank or whitespace description returns null without a database call.
            if (!string.IsNullOrWhiteSpace(roundTemplateDescription))
            {
                return cq_getRoundTemplate_ByDescription(dc, roundTemplateDescription);
            }
            return null;
        }

        public static int? cq_GetRoundTemplateId_ByDescription(string roundTemplateDescription, ZalroniaDataContext dc)
        {
            // Null here means either a blank description or no non-deleted template with that
            // description.
            if (!string.IsNullOrWhiteSpace(roundTemplateDescription))
            {
                return cq_getRoundTemplateId_ByDescription(dc, roundTemplateDescription);
            }
            return null;
        }

        private class TempRoundOrderItem
        {
            public int AddressId { get; set; }
            public int BinId { get; set; }
            public string BinType { get; set; }
            public string WasteType { get; set; }
            public string TimeSlot { get; set; }
        }

        /// <summary>
        /// Row shape for showing a bin's address, product, waste type, time slot and order on a
        /// round template.
        /// </summary>
        public class RoundTemplateAddressOrder
        {
            public int Id { get; set; }
            public int? ScheduleLegId { get; set; }
            public int? Order { get; set; }

            public string Account { get; set; }
            public int? AddressId { get; set; }
            public string Name { get; set; }
            public string Line1 { get; set; }
            public string Line2 { get; set; }
            public string Town { get; set; }
            public string Postcode { get; set; }
            public string Product { get; set; }
            public string WasteType { get; set; }

            public int? ProductId { get; set; }
            public int? WasteTypeId { get; set; }

            public int ScheduleInId { get; set; }
            public int? TimeSlotId { get; set; }
            public string TimeSlot { get; set; }

            public ProductContract ProductContract { get; set; }

            /// <summary>
            /// Returns the contract item's frequency, or an empty string when either the product
            /// contract or its contract item is null.
            /// </summary>
            public string Frequncy
            {
                get
                {
                    if (ProductContract != null && ProductContract.TradeContractItem != null)
                    {
                        return ProductContract.TradeContractItem.Frequency;
                    }
                    return "";
                }
            }
        }

        /// <summary>
        /// Pairs a ScheduleLegBin with its order; RoundTemplateOrderId is nullable, so a leg bin
        /// can be shown even when it has no template order row.
        /// </summary>
        public class ScheduleLegBinOrder
        {
            public Int64? RoundTemplateOrderId { get; set; }

            public int SchedulelLegBinId { get; set; }
            public int? Order { get; set; }
            public int ScheduleInId { get; set; }
        }
    }

}
