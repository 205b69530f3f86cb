/*
 * Builds a per-day list of the round templates that collect a contract item's bins, and records
 * and rolls back import reassignment runs. GetScheduledCollectionDataOverPeriod walks each day of
 * the contract-clipped range, finds the leg bins whose schedule runs on that day's week and
 * weekday, and adjusts how many entries to emit using the suspension list. FormatScheduleBinsUrl
 * picks a bin scheduling page from a configuration flag. A run row is created first and its id is
 * passed to each run item. ResetImportRun later reads those items back to move each bin out of its
 * new schedule and into its old one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Data;
using Zalronia.DataBase;
using System.Data.SqlClient;
using System.Data.Linq;
using Zalronia.Core;
using System.Linq.Expressions;

namespace FenbeNia
{
    public partial class ScheduleHelper
    {

        /// <summary>
        /// For each day in the range, clipped to the contract dates, adds round template entries; a
        /// day inside a suspension with no bin count and no by-date counts adds nothing. Returns an
        /// empty list when the clipped range is empty.
        /// </summary>
        public static List<ScheduledRoundTemplateData> GetScheduledCollectionDataOverPeriod(TradeContractItem contractItem, DateTime fromDate, DateTime toDate,List<Suspension> _suspensions, ZalroniaDataContext dc)
        {
            // Invoice dates take precedence over contract dates, and DateTime.Now is the last
            // fallback. Comparisons use the full DateTime, so that fallback carries the current
            // time of day.
            DateTime contractStart = contractItem.TradeContract.InvoiceFrom ?? contractItem.TradeContract.StartDate ?? DateTime.Now;
            DateTime contractEnd = contractItem.TradeContract.InvoiceTo ?? contractItem.TradeContract.EndDate ?? DateTime.Now;


            // Clips the requested range to the contract. For example, a request for 1–31 on a
            // contract starting on the 10th begins on the 10th.
            if (contractStart > fromDate)
            {
                fromDate = contractStart;
            }

            if (contractEnd < toDate)
            {
                toDate = contractEnd;
            }

            List<ScheduledRoundTemplateData> scheduleRoundTemplateDataList = new List<ScheduledRoundTemplateData>();

            if (fromDate > toDate)
            {
                return scheduleRoundTemplateDataList;
            }

            // fromDate is reused as the day cursor and is advanced at the bottom of the loop.
            while (fromDate <= toDate)
            {
                // A suspension with a null EndDate is open-ended: every day from its StartDate
                // onward is skipped, unless it only suspends a count of bins.
                if (!_suspensions.Any(a => fromDate >= a.StartDate && (fromDate <= a.EndDate || a.EndDate == null) && (a.Bins ?? 0) == 0 && !a.SuspensionByDates.Any()))
                {
                    int week = 0;

                    // The contract item's own schedule start and week count are used only when
                    // both are set; otherwise the overload that takes the data context computes
                    // the week.
                    if (contractItem.ScheduleWeeks.HasValue && contractItem.ScheduleStartDate.HasValue)
                    {
                        week = RoundHelper.GetWeekNumber(fromDate, contractItem.ScheduleStartDate, contractItem.ScheduleWeeks);
                    }
                    else
                    {
                        week = RoundHelper.GetWeekNumber(fromDate, dc);
                    }

                    var day = RoundHelper.GetDayNumber(fromDate.DayOfWeek);

                    // This is a deferred query, so the Select, Count and ToList calls below each
                    // run it against the database separately. It matches leg bins whose schedule
                    // covers this week and weekday and whose active, undeleted bin sits at a live
                    // address with an open, undeleted product contract for this item.
                    var templatesLegBins = dc.ScheduleLegBins
                                            .Where(s => s.Bin != null && s.ScheduleLeg.Schedule.ScheduleWeeks.Any(a => a.Week == week) &&
                                                        s.ScheduleLeg.Schedule.ScheduleDays.Any(a => a.Day == day) &&
                                                        s.Bin.Active && s.Bin.Deleted == false && s.Bin.Address != null && s.Bin.Address.Live == true &&
                                                            s.Bin.ProductContracts.Any(a => a.Deleted == false && a.ToDate == null && a.ContractItemId == contractItem.Id));

                    var binsOnRoundLegIds = templatesLegBins.Select(a => a.BinId.Value).ToList();

                    // Totals the bin counts of contract-level suspensions (no address) covering
                    // the day; a null EndDate counts as still active.
                    var suspensionsCount =  _suspensions.Where(a => a.ContractItemId == contractItem.Id && a.AddressId == null && fromDate >= a.StartDate && (fromDate <= a.EndDate || a.EndDate == null)).Select(a => a.Bins ?? 0).Sum();

                    // Collects address-level suspensions covering the day, each reduced to its
                    // by-date rows for this weekday. A null EndDate never satisfies the >=
                    // comparison, so open-ended ones are left out here.
                    var suspensions = _suspensions.Where(a => a.AddressId != null && a.StartDate <= fromDate && a.EndDate >= fromDate).Select(a => a.SuspensionByDates.Where(b => b.Day == fromDate.DayOfWeek)).ToList();

                    int loopCount = 0;
                    // A contract-level count takes precedence over by-date counts. For example, 10
                    // leg bins with 3 suspended gives 7 entries; if the count exceeds the leg
                    // bins, the result is negative and the for loop adds nothing.
                    if (suspensionsCount > 0)
                    {
                        loopCount = templatesLegBins.Count() - suspensionsCount;

                    }
                    else if (suspensions.Any())
                    {                        
                        // The by-date bin counts replace the template count rather than being
                        // subtracted from it. An address suspension with no by-date row for this
                        // weekday sums to 0, so that day gets no entries.
                        loopCount = suspensions.Sum(a => a.Sum(b => b.Bins)) ?? 0;
                    }
                    else
                    {
                        loopCount = templatesLegBins.Count();
                    }

                    // The list is materialised once so that indexed access in the loop does not
                    // requery.
                    var templatesLegBinList = templatesLegBins.ToList();

                    for (int i = 0; i < loopCount; i++)
                    {
                        // ElementAtOrDefault returns null past the end, so a loopCount larger than
                        // the list (possible from by-date counts) adds only as many entries as
                        // there are leg bins.
                        var bin = templatesLegBinList.ElementAtOrDefault(i);

                        if (bin != null)
                        {
                            var schedule = bin.ScheduleLeg.Schedule;

                            // A leg bin whose schedule has no round template still uses up one of
                            // the loopCount slots but adds nothing.
                            if (schedule.RoundTemplate != null)
                            {
                                var dataItem = new ScheduledRoundTemplateData()
                                {
                                    Date = fromDate,
                                    RoundTemplateId = schedule.RoundTemplate.Id,
                                    RoundTemplateName = schedule.RoundTemplate.Description,
                                    RoundTemplateDriver = schedule.RoundTemplate.Driver != null ? schedule.RoundTemplate.Driver.Code : "",
                                    RoundTemplateVehicle = schedule.RoundTemplate.Vehicle != null ? schedule.RoundTemplate.Vehicle.Registration : "",
                                    RoundType = schedule.RoundTemplate.RoundType != null ? schedule.RoundTemplate.RoundType.Description : "",
                                    RoundTypeId = schedule.RoundTemplate.RoundTypeId
                                };

                                scheduleRoundTemplateDataList.Add(dataItem);
                            }
                        }
                    }
                }

                fromDate = fromDate.AddDays(1);
            }

            return scheduleRoundTemplateDataList;
        }


        /// <summary>
        /// Only the page path depends on the flag; the query string is the same for both. A null
        /// addressId concatenates as an empty id value.
        /// </summary>
        private static string FormatScheduleBinsUrl(int? addressId, int contractItemId)
        {
            if (!AppConfig.Value.Trade.TemplatePatternMultiSchedule)
            {
                return "/Modules/Trade/Rounds/Templates/AddBinToScheduleBatchAddress.aspx?page=schedulder&id=" + addressId + "&contractItemId=" + contractItemId;
            }
            else
            {
                return "/Modules/Trade/Rounds/Templates/ScheduleBins.aspx?page=schedulder&id=" + addressId + "&contractItemId=" + contractItemId;
            }
        }

        /// <summary>
        /// SubmitChanges runs immediately, so the Id read afterwards is the one the insert
        /// assigned, and callers can pass it to GenerateImportReassignRunItem.
        /// </summary>
        public static long GenerateImportReassignRun(string user, ZalroniaDataContext dc)
        {
            var item = new TradeImportReassignRun()
            {
                Created = DateTime.Now,
                CreatedBy = user
            };

            dc.TradeImportReassignRuns.InsertOnSubmit(item);
            dc.SubmitChanges();

            return item.Id;
        }

        /// <summary>
        /// Each item records one bin moving between schedules under a run and is submitted on its
        /// own, so items persist one by one.
        /// </summary>
        public static long GenerateImportReassignRunItem(long runId, long? scheduleIdBefore, long? scheduleIdAfter, long? scheduleLegBinId, long? binId, string user, ZalroniaDataContext dc)
        {
            var item = new TradeImportReassignRunItem()
            {
                Created = DateTime.Now,
                CreatedBy = user,
                TradeImportReassignRunId = runId,
                ScheduleIdBefore = scheduleIdBefore,
                ScheduleIdAfter = scheduleIdAfter,
                ScheduleLegBinId = scheduleLegBinId,
                BinId = binId
            };

            dc.TradeImportReassignRunItems.InsertOnSubmit(item);
            dc.SubmitChanges();

            return item.Id;
        }

        /// <summary>
        /// An unknown runId does nothing and writes no log. The start, per-item and finish messages
        /// are all logged with LogAction.Error.
        /// </summary>
        public static void ResetImportRun(long runId, string user, ZalroniaDataContext dc)
        {
            var run = dc.TradeImportReassignRuns.FirstOrDefault(a => a.Id == runId);

            if (run != null)
            {
                LoggedDataHelper.Log(LogAction.Error, String.Format("Trade ResetImportRun() {0} run reset started", runId), null, null, runId.ToString(), LogType.Trade, dc, true);

                // The rollback stamp is submitted before any item is processed, so it stays saved
                // even if a later step throws.
                run.RollBack = DateTime.Now;
                run.RollBackBy = user;

                dc.SubmitChanges();

                foreach (var item in run.TradeImportReassignRunItems.Where(a => a.Deleted == false))
                {
                    if (item.BinId != null && item.ScheduleIdAfter != null)
                    {
                        // Convert.ToInt32 throws OverflowException for ids beyond the int range.
                        RemoveBinFromSchedule(Convert.ToInt32(item.BinId.Value), Convert.ToInt32(item.ScheduleIdAfter.Value), user, dc);
                    }

                    // A null ScheduleIdBefore matches no schedule, so that item's bin is only
                    // removed from its later schedule.
                    Schedule before = dc.Schedules.FirstOrDefault(a => a.Id == item.ScheduleIdBefore);
                    if (before != null && item.BinId != null && before.ScheduleLegs.Any())
                    {
                        // The bin is restored to the first leg of its earlier schedule at order 0,
                        // not to whichever leg it was on originally.
                        AddBinToScheduleLegWithOrder(Convert.ToInt32(item.BinId), before.ScheduleLegs[0].Id, 0, user, dc, false);
                    }

                    LoggedDataHelper.Log(LogAction.Error, String.Format("Trade ResetImportRun() {0}, binId {1}, run item id {2}", runId, item.BinId, item.Id), null, null, runId.ToString(), LogType.Trade, dc, true);
                }

                LoggedDataHelper.Log(LogAction.Error, String.Format("Trade ResetImportRun() {0} run reset finished", runId), null, null, runId.ToString(), LogType.Trade, dc, true);
            }
        }

    }
}
