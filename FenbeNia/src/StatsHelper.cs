/*
 * Computes job counts for the operations view and checks them against a configured limit.
 * GetJobTotals sends the query to the skip helper or to the material helper, and adds RMC counts
 * when that module is installed. Unless oneDay is set, it repeats the query for windows shifted
 * one and two days ahead. IsOpsJobLimitReached reuses it for the first window only.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using Zalronia.Core;
using FenbeNia.Modules.RMC;
namespace FenbeNia
{
    public class StatsHelper
    {
        /// <summary>
        /// toDate is parsed with Convert.ToDateTime and rewritten with ToShortDateString, both in
        /// the current culture, so it must be a date that culture can read; an unparsable value
        /// throws.
        /// </summary>
        public static JobHelper.JobTotals GetJobTotals(string fromDate, string toDate, string txtZone, string txtProduct, string txtGroup, string txtVehicleType, string searchText, bool rmcInstalled, bool oneDay, OperationsHelper.OperationsSearchParams searchParams, Zalronia.Core.OperationJobType opsType, bool allIncludeCompletedCount, bool allShowUnscheduledcount, Zalronia.DataBase.ZalroniaDataContext dc)
        {
            var jobTotals = new JobHelper.JobTotals();
            var fromDateValue = fromDate.ToNullDateTime();
            // Any opsType other than Skips takes the material path.
            if (opsType == Zalronia.Core.OperationJobType.Skips)
            {
                // Only this first window honours the two 'all' flags; the shifted windows below
                // pass false for both.
                jobTotals.Today = SkipJobHelper.GetJobTotals(fromDate, toDate, txtZone, txtProduct, txtGroup, searchText, searchParams, allIncludeCompletedCount, allShowUnscheduledcount, dc);
                // A null fromDateValue or a true oneDay leaves TodayPlus1 and TodayPlus2
                // unassigned here.
                if (fromDateValue != null && !oneDay)
                {
                    // The end date moves forward one day before each shifted query, so every
                    // window keeps its original length: days 10 to 12 become 11 to 13, then 12 to
                    // 14. An empty toDate stays empty and only the start moves.
                    if (!string.IsNullOrEmpty(toDate))
                    {
                        var toDateValue = Convert.ToDateTime(toDate);
                        toDateValue = toDateValue.AddDays(1);
                        toDate = toDateValue.ToShortDateString();
                    }
                    jobTotals.TodayPlus1 = SkipJobHelper.GetJobTotals(fromDateValue.Value.AddDays(1).ToShortDateString(), toDate, txtZone, txtProduct, txtGroup, searchText,searchParams, false, false, dc);
                    if (!string.IsNullOrEmpty(toDate))
                    {
                        var toDateValue = Convert.ToDateTime(toDate);
                        toDateValue = toDateValue.AddDays(1);
                        toDate = toDateValue.ToShortDateString();
                    }
                    jobTotals.TodayPlus2 = SkipJobHelper.GetJobTotals(fromDateValue.Value.AddDays(2).ToShortDateString(), toDate, txtZone, txtProduct, txtGroup, searchText,searchParams, false, false, dc);
                }
            }
            else
            {
                // Vehicle type is passed here but not to the skip helper.
                jobTotals.Today = MaterialJobHelper.GetJobTotals(fromDate, toDate, txtZone, txtProduct, txtGroup, txtVehicleType, searchText, searchParams, dc);
                if (rmcInstalled)
                {
                    var totals=RMCJobHelper.GetJobTotals(fromDate, toDate, txtZone, txtProduct, txtGroup, txtVehicleType, searchText, searchParams, dc);
                    // RMC counts are added field by field into the material result for the same
                    // window; a null RMC result adds nothing.
                    if(totals!=null)
                    {
                        jobTotals.Today.TotalScheduled +=totals.TotalScheduled;
                        jobTotals.Today.TotalUnScheduled +=totals.TotalUnScheduled;
                        jobTotals.Today.Total += totals.Total;
                    }
                }
                // Uses the same window shifting as the skip path, with the RMC merge repeated for
                // each shifted window.
                if (fromDateValue != null && !oneDay)
                {
                    if (!string.IsNullOrEmpty(toDate))
                    {
                        var toDateValue = Convert.ToDateTime(toDate);
                        toDateValue = toDateValue.AddDays(1);
                        toDate = toDateValue.ToShortDateString();
                    }
                    jobTotals.TodayPlus1 = MaterialJobHelper.GetJobTotals(fromDateValue.Value.AddDays(1).ToShortDateString(), toDate, txtZone, txtProduct, txtGroup, txtVehicleType, searchText,  searchParams,dc);
                    if (rmcInstalled)
                    {
                        // Uses the same already-shifted toDate as the material query just above
                        // it.
                        var totals = RMCJobHelper.GetJobTotals(fromDateValue.Value.AddDays(1).ToShortDateString(),toDate, txtZone, txtProduct, txtGroup, txtVehicleType, searchText, searchParams, dc);
                        if (totals != null)
                        {
                            jobTotals.TodayPlus1.TotalScheduled += totals.TotalScheduled;
                            jobTotals.TodayPlus1.TotalUnScheduled += totals.TotalUnScheduled;
                            jobTotals.TodayPlus1.Total += totals.Total;
                        }
                    }
                    if (!string.IsNullOrEmpty(toDate))
                    {
                        var toDateValue = Convert.ToDateTime(toDate);
                        toDateValue = toDateValue.AddDays(1);
                        toDate = toDateValue.ToShortDateString();
                    }
                    jobTotals.TodayPlus2 = MaterialJobHelper.GetJobTotals(fromDateValue.Value.AddDays(2).ToShortDateString(), toDate, txtZone, txtProduct, txtGroup,txtVehicleType, searchText,  searchParams,dc);
                    if (rmcInstalled)
                    {
                        var totals = RMCJobHelper.GetJobTotals(fromDateValue.Value.AddDays(2).ToShortDateString(),toDate, txtZone, txtProduct, txtGroup, txtVehicleType, searchText, searchParams, dc);
                        if (totals != null)
                        {
                            jobTotals.TodayPlus2.TotalScheduled += totals.TotalScheduled;
                            jobTotals.TodayPlus2.TotalUnScheduled += totals.TotalUnScheduled;
                            jobTotals.TodayPlus2.Total += totals.Total;
                        }
                    }
                }
            }
            return jobTotals;
        }
        /// <summary>
        /// Returns true when the configured limit is positive and the current window's total has
        /// reached it.
        /// </summary>
        public static bool IsOpsJobLimitReached(string fromDate, string toDate, string txtZone, string txtProduct, string txtGroup, string txtVehicleType, string searchText, OperationsHelper.OperationsSearchParams searchParams, Zalronia.Core.OperationJobType opsType, bool rmcInstalled, Zalronia.DataBase.ZalroniaDataContext dc)
        {
           var opsJobsLimit = SettingsHelper.LoadSetting("opsjobslimit", dc).ToDefaultedInt32();
            // A limit of zero or below turns the check off and returns false without querying.
            if (opsJobsLimit > 0)
            {
                // oneDay is true, so only Today is computed, and both 'all' flags are false.
                var totals = GetJobTotals(fromDate, toDate, txtZone, txtProduct, txtGroup, txtVehicleType, searchText, rmcInstalled, true, searchParams,opsType, false, false, dc);
                // Reaching the limit counts: with a limit of 50, a total of 50 returns true.
                if (totals.Today.Total >= opsJobsLimit)
                    return true;
            }
            return false;
        }

    }
}
