/*
 * Manages the legs of a round schedule through a LINQ to SQL data context. It removes a leg
 * together with its bins and their round template orders, deletes a whole schedule, finds
 * schedules that clash on day and week, and adds or re-orders a bin on a leg. Deletion works from
 * the bottom up: orders are queued before bins, bins before legs, and rounds are detached before
 * days and weeks go, with submits along the way. When the "webportalenabled" setting is true,
 * removals and bin additions are also sent to the web portal. Adding a bin either copies the order
 * of another bin at the same address (order -1) or writes the given order for each week/day pair
 * of the schedule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.Modules.Trade;
using FenbeNia.External.WebPortal;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class ScheduleHelper
    {
        /// <summary>
        /// Returns the largest non-null Order among the schedule's legs. FirstOrDefault yields 0
        /// when there are none, so an empty schedule looks the same to a caller as one whose top
        /// order is 0.
        /// </summary>
        private static int GetHighestLegOrder(int scheduleId, ZalroniaDataContext dc)
        {
            var highestOrder =
                  (from s in dc.ScheduleLegs
                   where s.ScheduleId == scheduleId
                   where s.Order != null
                   orderby s.Order descending
                   select s.Order.Value).FirstOrDefault();

            return highestOrder;
        }

        /// <summary>
        /// Finds the link by its leg and schedule pair. SingleOrDefault throws if the same leg
        /// appears twice in one schedule, and gives null if the leg is absent, in which case the
        /// shared overload does nothing.
        /// </summary>
        public static void RemoveLegFromSchedule(int legId, int scheduleId, string user, ZalroniaDataContext dc)
        {
            var scheduleLeg = (from s in dc.ScheduleLegs
                               where s.LegId == legId
                               where s.ScheduleId == scheduleId
                               select s).SingleOrDefault();
            RemoveLegFromSchedule(scheduleLeg, user, dc);
        }

        /// <summary>
        /// Looks the link up by its own Id, then hands it to the same shared removal.
        /// </summary>
        public static void RemoveLegFromSchedule(int scheduleLegId, string user, ZalroniaDataContext dc)
        {
            var scheduleLeg = (from s in dc.ScheduleLegs
                               where s.Id == scheduleLegId
                               select s).SingleOrDefault();
            RemoveLegFromSchedule(scheduleLeg, user, dc);
        }

        /// <summary>
        /// Does nothing for null input. The portal delete message is sent before the rows are
        /// removed, while the leg row still exists. Each bin's orders are queued ahead of the bins,
        /// and the bins ahead of the leg, so one SubmitChanges removes the child rows along with
        /// the rows they reference.
        /// </summary>
        private static void RemoveLegFromSchedule(ScheduleLeg scheduleLeg, string user, ZalroniaDataContext dc)
        {
            if (scheduleLeg != null)
            {
                var webPortalEnabled = SettingsHelper.LoadSetting("webportalenabled", dc).CastAsBool(false);
                if (webPortalEnabled)
                {
                    WebPortalHelper.SendScheduleLeg(scheduleLeg.Id, user, Zalronia.Core.External.DataType.Delete, dc);
                }
                foreach (var bin in scheduleLeg.ScheduleLegBins)
                {
                    dc.RoundTemplateOrders.DeleteAllOnSubmit(bin.RoundTemplateOrders);
                }
                dc.ScheduleLegBins.DeleteAllOnSubmit(scheduleLeg.ScheduleLegBins);
                dc.ScheduleLegs.DeleteOnSubmit(scheduleLeg);
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Unlike the leg removal, this sends no per-leg portal message; only the schedule itself
        /// is reported to the portal.
        /// </summary>
        public static void DeleteSchedule(int scheduleId, string user, ZalroniaDataContext dc)
        {
            //NOTE: RoundTemplates are NOT deleted with this method

            var scheduleToDelete = (from s in dc.Schedules
                                    where s.Id == scheduleId
                                    select s).SingleOrDefault();
            // Built before the null check so the log text keeps the name even though the schedule
            // row is gone when the log is written. With name A and round description North this
            // gives A' on round 'North, which the log message wraps in quotes.
            var roundScheduleDescription = scheduleToDelete?.Name + "' on round '" + (scheduleToDelete?.RoundTemplate != null ? scheduleToDelete.RoundTemplate.Description : "");

            if (scheduleToDelete != null)
            {

                // Rounds are detached and submitted first so they are kept rather than deleted
                // when the schedule goes.
                foreach (Round r in scheduleToDelete.Rounds)
                {
                    r.ScheduleId = null;
                }
                dc.SubmitChanges();

                // ToList takes a snapshot of the child sets before their rows are queued for
                // deletion.
                dc.ScheduleDays.DeleteAllOnSubmit(scheduleToDelete.ScheduleDays.ToList());
                dc.ScheduleWeeks.DeleteAllOnSubmit(scheduleToDelete.ScheduleWeeks.ToList());
                dc.SubmitChanges();

                // Each leg is cleared of orders and bins and submitted on its own pass; ToList
                // keeps the loop off the collection being changed.
                foreach (ScheduleLeg leg in scheduleToDelete.ScheduleLegs.ToList())
                {
                    foreach (var bin in leg.ScheduleLegBins)
                    {
                        dc.RoundTemplateOrders.DeleteAllOnSubmit(bin.RoundTemplateOrders);
                    }
                    dc.ScheduleLegBins.DeleteAllOnSubmit(leg.ScheduleLegBins.ToList());
                    dc.ScheduleLegs.DeleteOnSubmit(leg);
                    dc.SubmitChanges();
                }

                // The portal is told before the final delete, while the schedule Id still refers
                // to a stored row.
                var webPortalEnabled = SettingsHelper.LoadSetting("webportalenabled", dc).CastAsBool(false);
                if (webPortalEnabled)
                {
                    WebPortalHelper.SendSchedule(scheduleToDelete.Id, user, Zalronia.Core.External.DataType.Delete, dc);
                }
                
                dc.Schedules.DeleteOnSubmit(scheduleToDelete);
                dc.SubmitChanges();

                // Uses the numeric scheduleId because the entity has already been deleted.
                LoggedDataHelper.Log(LogAction.Delete, "Round Schedule '" + roundScheduleDescription + "' deleted", null, null, scheduleId.ToString(), LogType.RoundSchedule, dc);
            }
        }

        /// <summary>
        /// Returns the Ids of schedules on the same round template that share at least one day and
        /// at least one week with the proposed sets. For example, an existing schedule with days
        /// {1,3} and weeks {2} overlaps new days {3} with weeks {1,2}. A schedule with no days or
        /// no weeks never matches.
        /// </summary>
        public static int[] GetOverlappingSchedules(int roundTemplateId, int[] newDays, int[] newWeeks, ZalroniaDataContext dc)
        {
            List<int> existingSchedules = new List<int>();
            var schedules = (from s in dc.Schedules
                             where s.RoundTemplateId == roundTemplateId
                             select new
                             {
                                 Id = s.Id,
                                 Days = (from d in s.ScheduleDays orderby d.Day select d.Day).ToArray(),
                                 Weeks = (from w in s.ScheduleWeeks orderby w.Week select w.Week).ToArray()
                             });
            foreach (var schedule in schedules)
            {
                // Weeks are compared only once the days are found to intersect; both must overlap
                // for a clash.
                var days = schedule.Days.Intersect(newDays).ToArray();
                if (days.Length > 0)
                {
                    var weeks = schedule.Weeks.Intersect(newWeeks).ToArray();
                    if (weeks.Length > 0)
                    {
                        existingSchedules.Add(schedule.Id);
                    }
                }
            }

            return existingSchedules.ToArray();
        }

        /// <summary>
        /// Adds the bin with no time slot; isImport lets a caller skip the change log and the
        /// portal message.
        /// </summary>
        public static void AddBinToScheduleLegWithOrder(int binId, int scheduleLegId,  int order, string user, ZalroniaDataContext dc, bool isImport = false)
        {
            AddBinToScheduleLegWithOrderBase(binId, scheduleLegId, order, null, user, dc, isImport);
        }

        /// <summary>
        /// Adds one link per time slot, and falls back to a single link with no slot when the list
        /// is empty. timeSlots must not be null. This path always logs the change, because isImport
        /// is left false.
        /// </summary>
        public static void AddBinToScheduleLegWithOrder(int binId, int scheduleLegId, int order, List<int> timeSlots, string user, ZalroniaDataContext dc)
        {
            if (timeSlots.Any())
            {
                foreach (var timeSlot in timeSlots)
                {
                    AddBinToScheduleLegWithOrderBase(binId, scheduleLegId, order, timeSlot, user, dc);
                }
            }
            else
            {
                AddBinToScheduleLegWithOrderBase(binId, scheduleLegId, order, null, user, dc);
            }
        }


        /// <summary>
        /// Creates or updates the link between bin and leg, then keeps the round template orders in
        /// step for every week and day of the schedule.
        /// </summary>
        public static void AddBinToScheduleLegWithOrderBase(int binId, int scheduleLegId, int order, int? timeSlotId, string user, ZalroniaDataContext dc, bool isImport = false)
        {
            // When timeSlotId is null the slot condition becomes true, so any existing link of
            // this bin and leg is reused whatever its slot, and its TimeSlotId is then set to null
            // below.
            var scheduleLegBin = (from s in dc.ScheduleLegBins
                                  where s.BinId == binId
                                  where s.ScheduleLegId == scheduleLegId
                                  where timeSlotId == null ? true : s.TimeSlotId == timeSlotId
                                  select s).FirstOrDefault();

            // The creation stamps are set only for a new link; the modification stamps are set on
            // every call.
            if (scheduleLegBin == null)
            {
                scheduleLegBin = new ScheduleLegBin();
                dc.ScheduleLegBins.InsertOnSubmit(scheduleLegBin);
                scheduleLegBin.Created = DateTime.Now;
                scheduleLegBin.CreatedBy = user;
            }

            scheduleLegBin.BinId = binId;
            scheduleLegBin.Order = order;
            scheduleLegBin.ScheduleLegId = scheduleLegId;
            scheduleLegBin.TimeSlotId = timeSlotId;
            scheduleLegBin.LastModified = DateTime.Now;
            scheduleLegBin.LastModifiedBy = user;
            // Submitted here so a new link has its Id before the portal message and the order rows
            // below use it.
            dc.SubmitChanges();

            if (!isImport)
            {
                // Follows ScheduleLeg.Schedule, so scheduleLegId must name an existing leg.
                LogBinScheduleChange(BinScheduleChangeType.Added, binId, scheduleLegBin.ScheduleLeg.Schedule.Id, dc);
                var webPortalEnabled = SettingsHelper.LoadSetting("webportalenabled", dc).CastAsBool(false);
                if (webPortalEnabled)
                    WebPortalHelper.SendScheduleLegBin(scheduleLegBin.Id, user, Zalronia.Core.External.DataType.Normal, dc);
            }

            // An order of -1 means "take the order from another bin at the same address", which is
            // the only branch that reuses another link's order.
            if (order == -1)
            {
                var _bin = (from a in dc.Bins where a.Id == binId select a).FirstOrDefault();
                if (_bin != null)
                {
                    var leg = (from a in dc.ScheduleLegs where a.Id == scheduleLegId select a).FirstOrDefault();

                    var tradetemplateorderadvanced = SettingsHelper.LoadSetting("tradetemplateorderadvanced", dc).CastAsBool(false);

                    // For each week/day pair of the schedule, this looks on the same round
                    // template for an order row whose bin shares this bin's AddressId and holds a
                    // real order, meaning not -1 and not null.
                    foreach (var weeks in leg.Schedule.ScheduleWeeks)
                    {
                        foreach (var day in leg.Schedule.ScheduleDays)
                        {
                            var o = (from a in dc.RoundTemplateOrders
                                     where a.RoundTemplateId == leg.Schedule.RoundTemplateId
                                     where a.Day == day.Day
                                     where a.Week == weeks.Week
                                     where a.ScheduleLegBin.Bin.AddressId == _bin.AddressId
                                     where a.Order != -1
                                     where a.Order  != null
                                     select a).FirstOrDefault();
                            if(o != null)
                            {
                                // An order row is inserted only if this link has none for that day
                                // and week, so existing rows are left unchanged. SingleOrDefault
                                // throws if duplicates exist.
                                var existingOrder =
                               (from a in dc.RoundTemplateOrders
                                where a.RoundTemplateId == leg.Schedule.RoundTemplateId
                                where a.ScheduleLegBinId == scheduleLegBin.Id
                                where a.Day == day.Day
                                where a.Week == weeks.Week
                                select a).SingleOrDefault();
                            if (existingOrder == null)
                            {
                                dc.RoundTemplateOrders.InsertOnSubmit(new RoundTemplateOrder
                                {
                                    RoundTemplateId = leg.Schedule.RoundTemplateId,
                                    Day = day.Day,
                                    Week = weeks.Week,
                                    ScheduleLegBinId = scheduleLegBin.Id,
                                    Order = o.Order,
                                });
                            }
                            }
                        }
                    }
                }
                // A single submit saves all the copied orders.
                dc.SubmitChanges();
            }
            else
            {
                // With an explicit order, each week/day pair gets this link's row updated, or a
                // new row inserted. A schedule with weeks {1,2} and days {1,5} ends with four
                // rows, all holding the given order.
                var _bin = (from a in dc.Bins where a.Id == binId select a).FirstOrDefault();
                if (_bin != null)
                {
                    var leg = (from a in dc.ScheduleLegs where a.Id == scheduleLegId select a).FirstOrDefault();
                    foreach (var weeks in leg.Schedule.ScheduleWeeks)
                    {
                        foreach (var day in leg.Schedule.ScheduleDays)
                        {
                            // FirstOrDefault means that if duplicates exist, only the first is
                            // updated and nothing throws.
                            var o = (from a in dc.RoundTemplateOrders
                                     where a.RoundTemplateId == leg.Schedule.RoundTemplateId
                                     where a.ScheduleLegBinId == scheduleLegBin.Id
                                     where a.Day == day.Day
                                     where a.Week == weeks.Week
                                     select a).FirstOrDefault();
                            if(o != null)
                            {
                                o.Order = order;
                            }  
                            else
                            {
                                dc.RoundTemplateOrders.InsertOnSubmit(new RoundTemplateOrder
                                {
                                    RoundTemplateId = leg.Schedule.RoundTemplateId,
                                    Day = day.Day,
                                    Week = weeks.Week,
                                    ScheduleLegBinId = scheduleLegBin.Id,
                                    Order = order,
                                });
                            } 
                        }
                    }
                }


                // A single submit saves every update and insert from the loops.
                dc.SubmitChanges();
            }
        }
    }
}
