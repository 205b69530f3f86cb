/*
 * Manages which bins belong to schedules: it removes a bin from a schedule's legs, reads the bin's
 * time slots, moves bins between schedules that share a round template, logs those changes, and
 * collects non-deleted bins from legs. Removal first clears the bin from the template order list
 * and from suspensions, optionally notifies the web portal, deletes the leg-bin rows and submits,
 * then logs. The transfer method calls that removal for each other schedule holding the bin, then
 * adds the bin to the first leg of every matching target schedule, optionally updating future
 * rounds. All database work goes through the passed data context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using Zalronia.Core.External;
using FenbeNia.External.WebPortal;
using Zalronia.Core.Modules.Trade;
using FenbeNia.Messaging;

namespace FenbeNia
{
    public partial class ScheduleHelper
    {
        #region Schedule Table Functions
        #region Bin
        /// <summary> 
        /// Removes the given bin from the currect schedule
        /// </summary>
        /// <param name="binId"></param>
        /// <param name="scheduleId"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void RemoveBinFromSchedule(int binId, int scheduleId, string user, ZalroniaDataContext dc)
        {
            TradeRoundTemplateHelper.RemoveBinFromTemplateOrderList(binId, scheduleId, dc);
            SuspensionHelper.RemoveBinFromSuspension(binId, scheduleId, dc);
            // Joins legs to their leg-bin rows and keeps those for this bin in this schedule; a
            // bin in two legs of the schedule yields two rows, and all are deleted.
            List<ScheduleLegBin> liBinsToDelete = dc.ScheduleLegs.SelectMany(s => s.ScheduleLegBins, (s, b) => new { s, b }).Where(h => h.s.ScheduleId == scheduleId && h.b.BinId == binId).Select(h => h.b).ToList();

            // A missing or unparsable setting falls back to false, so no portal messages are sent;
            // when enabled, one delete message goes out per row before the deletion is submitted.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false))
            {
                foreach (ScheduleLegBin moveBin in liBinsToDelete)
                {
                    WebPortalHelper.SendScheduleLegBin(moveBin.Id, user, DataType.Delete, dc);
                }
            }


            dc.ScheduleLegBins.DeleteAllOnSubmit(liBinsToDelete);
            dc.SubmitChanges();

            // The bin is looked up only to choose the log entry; if it is missing, an error entry
            // is written instead of a move entry, but its rows have already been deleted.
            var bin = dc.Bins.FirstOrDefault(a => a.Id == binId);
            
            if (bin != null)
            {
                LogBinScheduleChange(BinScheduleChangeType.Removed, binId, scheduleId, dc);
            }
            else
            {
                LoggedDataHelper.Log(LogAction.Error, "Bin " + binId + " of RemoveBinFromSchedule()", null, null, binId.ToString(), LogType.BinSchedule, dc, true);
            }
        }
        /// <summary>
        /// Get Timeslots for a given bin and schedule
        /// </summary>
        /// <param name="binId"></param>
        /// <param name="scheduleId"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static List<int> GetTimeSlotsForBinandShcedule(int binId, int scheduleId, ZalroniaDataContext dc)
        {
            // Rows without a time slot are skipped, so the list may be empty, and the same slot
            // appears twice if two legs hold it.
            return dc.ScheduleLegs.SelectMany(s => s.ScheduleLegBins, (s, b) => new { s, b }).Where(h => h.s.ScheduleId == scheduleId && h.b.BinId == binId && h.b.TimeSlotId.HasValue).Select(h => h.b.TimeSlotId.Value).ToList();
        }
        /// <summary>
        /// Adds a set template of bins to all other schedules using the template. So the bins setup on Sunday will be setup in all schedules 
        /// </summary>
        /// <param name="binIds"></param>
        /// <param name="fromScheduleId"></param>
        /// <param name="toScheduleId"></param>
        /// <param name="templateId"></param>
        /// <param name="replicateOption">1 = day</param>
        /// <param name="user"></param>
        public static void ScheduleTransferWithSameSetup(List<int> binIds, int fromScheduleId, int toScheduleId, int templateId, bool removeFromExistingRounds, bool addToExistingRounds, string replicateOption, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Duplicate ids in the input are processed once.
            foreach (int binId in binIds.Distinct())
            {
                bool replicateJustDay = false;
                List<int> daysToFindOption = new List<int>();
                List<int> daysofTarget = new List<int>();
                // Only the value "1" limits matching by day; any other value, including null, uses
                // each old schedule's own days.
                if (replicateOption == "1")
                {
                    replicateJustDay = true;
                    daysToFindOption = dc.ScheduleDays.Where(a => a.Schedule.Id == fromScheduleId).Select(a => a.Day).ToList();
                    daysofTarget = dc.ScheduleDays.Where(a => a.ScheduleId == toScheduleId).Select(a => a.Day).ToList();
                }

                // Picks every leg-bin for this bin outside the source schedule; in day mode only
                // schedules sharing a day with the source qualify, so with a Sunday source a
                // Wednesday-only schedule is left alone.
                List<ScheduleLegBin> liOldBins = (from s in dc.ScheduleLegs
                                                  from b in s.ScheduleLegBins
                                                  where s.ScheduleId != fromScheduleId && b.BinId == binId && (!replicateJustDay ? true : s.Schedule.ScheduleDays.Any(a => daysToFindOption.Contains(a.Day)))
                                                  select b).Distinct().ToList();
                foreach (ScheduleLegBin oldBin in liOldBins)
                {
                    if (removeFromExistingRounds)
                    {
                        // Clears the bin from that old schedule's rounds from the current time
                        // onward.
                        RoundHelper.RemoveBinsFromFutureRoundsForSchedule(new[] { binId }, oldBin.ScheduleLeg.Schedule.Id, DateTime.Now, AppConfig.Value.Trade.AllowRoundDeleteViaTemplateMove, dc, mc);
                    }

                    List<int> daysToFind = new List<int>();

                    if (replicateJustDay)
                    {
                        daysToFind = daysofTarget;
                    }
                    else
                    {
                        // Outside day mode the bin keeps the days it had in the schedule it is
                        // leaving.
                        daysToFind = oldBin.ScheduleLeg.Schedule.ScheduleDays.Select(a => a.Day).ToList();
                    }

                    // Weeks always come from the old schedule, in both modes.
                    IEnumerable<int> weeksToFind = oldBin.ScheduleLeg.Schedule.ScheduleWeeks.Select(a => a.Week);

                    // The bin leaves the old schedule before targets are queried, and this call
                    // submits its own changes.
                    RemoveBinFromSchedule(binId, oldBin.ScheduleLeg.Schedule.Id, user, dc);

                    // A target must use the given template, have no trade contract item, and share
                    // at least one day and one week; for example, an old Monday week-1 schedule
                    // matches a Monday/Thursday week-1 target but not a Tuesday one.
                    IEnumerable<Schedule> liTargets = dc.Schedules.Where(a => a.RoundTemplateId == templateId && a.TradeContractItemId == null && a.ScheduleDays.Any(y => daysToFind.Contains(y.Day)) && a.ScheduleWeeks.Any(y => weeksToFind.Contains(y.Week)));
                    foreach (Schedule s in liTargets)
                    {
                        // Schedules without legs are skipped; otherwise the bin always goes on the
                        // first leg.
                        if (s.ScheduleLegs.Any())
                        {
                            AddBinToScheduleLeg(binId, s.ScheduleLegs[0].Id, user, dc);
                            LogBinScheduleChange(BinScheduleChangeType.Added, binId, s.Id, dc);

                            if (addToExistingRounds)
                            {
                                RoundHelper.AddBinsToExistingFutureRoundsWithContractChecks(binId, s.Id, user, dc, mc);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Record bin schedule changes for historical reporting
        /// </summary>
        /// <param name="type"></param>
        /// <param name="binId"></param>
        /// <param name="scheduleId"></param>
        /// <param name="dc"></param>
        public static void LogBinScheduleChange(BinScheduleChangeType type, int binId, int scheduleId, ZalroniaDataContext dc)
        {

            // Product code text for the bin, placed right after the id in the message.
            var bcpc = BinHelper.cq_GetBinProductCode(binId, dc);

            string BcTypeText = "";
            string degnameText = "";
            string roundtext = "";

            // Any other change type leaves the verb text empty.
            switch (type)
            {
                case BinScheduleChangeType.Added:
                    BcTypeText = "ADDED to";
                    break;
                case BinScheduleChangeType.Removed:
                    BcTypeText = "REMOVED from";
                    break;
            }

            // Projects only the name and template description; if the schedule is missing the
            // message carries no names.
            var existingSchedule = dc.Schedules.Where(a => a.Id == scheduleId).Select(a => new { a.Name, a.RoundTemplate.Description }).FirstOrDefault();
            if (existingSchedule != null)
            {
                degnameText = existingSchedule.Name;
                if (string.IsNullOrWhiteSpace(degnameText))
                {
                    // An empty or blank name is replaced by the text from GetScheduleDetails.
                    degnameText = GetScheduleDetails(scheduleId, dc);
                }
                
                roundtext = existingSchedule.Description;
                if (!string.IsNullOrWhiteSpace(roundtext))
                {
                    // A leading space keeps the format readable, giving text such as "ADDED to
                    // Round Weekly schedule North".
                    roundtext = " Round " + roundtext;
                }
            }

            LogHelper.Log(LogAction.Move, string.Format("Bin ({0}) {1}, {2}{3} schedule {4}", binId, bcpc, BcTypeText, roundtext, degnameText), null, null, binId.ToString(), LogType.BinSchedule, dc);
        }
        #endregion
        #endregion

        #region Get Bins
        public static List<Bin> GetAllBinsFromLegs(List<Leg> legs)
        {
            // Flattens legs to addresses to bins and drops deleted bins; there is no
            // de-duplication, so an address shared by two legs yields its bins twice.
            var bins = legs.SelectMany(l => l.Addresses, (l, a) => new { l, a }).SelectMany(a => a.a.Bins, (a, b) => new { a, b }).Where(a => !a.b.Deleted).Select(a => a.b);

            return bins.ToList();
        }
        public static List<Bin> GetBinsFromLegsMatchingTypes(List<Product> wasteTypes, List<Leg> legs)
        {
            var bins = legs.SelectMany(l => l.Addresses, (l, a) => new { l, a }).SelectMany(a => a.a.Bins, (a, b) => new { a, b }).Where(a => !a.b.Deleted).Select(a => a.b);

            // Keeps bins whose waste type id equals some product id in the list; an empty list
            // gives an empty result.
            return bins.Where(b => wasteTypes.Any(a => a.Id == b.WasteTypeId)).ToList();
        }
        #endregion
    }
}
