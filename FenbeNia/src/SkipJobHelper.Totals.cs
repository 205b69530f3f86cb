/*
 * Counts the live skip jobs for the operations screen's totals. A base query drops deleted,
 * cancelled and ops-deleted jobs, and each non-empty filter then narrows it in turn while it is
 * still a database query. Two grouped queries split the result by whether a vehicle schedule is
 * set. The per-type, per-state and grand totals are then summed in memory from those short lists,
 * and the TBC count runs its own query over the same filtered base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.Modules.Skip;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class SkipJobHelper
    {
        // The operations screen's counts of the live jobs due from fromDate to toDate (fromDate
        // alone when toDate is empty), scheduled and not, by type. Zone, product and product
        // group codes, the search text and the search parameters narrow them. Completed jobs
        // count only with allIncludeCompletedCount; with allShowUnscheduledCount the unscheduled
        // counts take every date.
        public static JobHelper.JobTotal GetJobTotals(string fromDate, string toDate, string zone, string product, string group, string searchText, OperationsHelper.OperationsSearchParams searchParams,
            bool allIncludeCompletedCount, bool allShowUnscheduledCount, ZalroniaDataContext dc)
        {
            // Date and the unscheduled flag are set before parsing, so an unparsable fromDate
            // still returns them, with no counts filled.
            JobHelper.JobTotal totals = new JobHelper.JobTotal { Date = fromDate, AllShowUnscheduledCount = allShowUnscheduledCount };

            DateTime from;
            if (!DateTime.TryParse(fromDate, out from))
            {
                return totals;
            }
            DateTime to;
            // The window runs from midnight on fromDate up to, but not including, midnight after
            // toDate: with fromDate Monday and no toDate it covers Monday 00:00 up to Tuesday
            // 00:00. An unparsable toDate falls back the same way as an empty one.
            to = DateTime.TryParse(toDate, out to) ? to.Date.AddDays(1) : from.Date.AddDays(1);
            from = from.Date;

            // Both the Cancelled flag and the status are checked, so a job marked cancelled either
            // way is left out.
            IQueryable<SkipJob> jobs = dc.SkipJobs.Where(a => a.Deleted == false && a.Cancelled == false
                && a.Status != (int)JobStatusType.Cancelled && a.Status != (int)JobStatusType.Deleted && a.Status != (int)JobStatusType.OpsDeleted);
            if (!allIncludeCompletedCount)
            {
                jobs = jobs.Where(a => a.Status != (int)JobStatusType.Complete);
            }
            if (!string.IsNullOrEmpty(zone))
            {
                jobs = jobs.Where(a => a.SkipOrder.Zone.Code == zone);
            }
            if (!string.IsNullOrEmpty(product))
            {
                // The job's product is used when set and the order's product otherwise; the group
                // filter below applies the same fallback to the product type.
                jobs = jobs.Where(a => (a.Product != null ? a.Product.Code : a.SkipOrder.Product.Code) == product);
            }
            if (!string.IsNullOrEmpty(group))
            {
                jobs = jobs.Where(a => (a.Product != null ? a.Product.ProductType.Code : a.SkipOrder.Product.ProductType.Code) == group);
            }
            if (!string.IsNullOrEmpty(searchText))
            {
                // The text matches as a substring of the ticket, delivery name, postcode or
                // account name, and any one match is enough.
                jobs = jobs.Where(a => a.TicketNo.Contains(searchText) || a.SkipOrder.DeliveryAddressName.Contains(searchText)
                    || a.SkipOrder.DeliveryAddressPostcode.Contains(searchText) || a.SkipOrder.Account.Name.Contains(searchText));
            }
            if (searchParams != null)
            {
                if (!string.IsNullOrEmpty(searchParams.Account))
                {
                    jobs = jobs.Where(a => a.SkipOrder.Account.AccountNo == searchParams.Account);
                }
                if (!string.IsNullOrEmpty(searchParams.Address))
                {
                    jobs = jobs.Where(a => a.SkipOrder.DeliveryAddressName.Contains(searchParams.Address));
                }
                if (!string.IsNullOrEmpty(searchParams.Area))
                {
                    jobs = jobs.Where(a => a.SkipOrder.AreaCode.Code == searchParams.Area);
                }
                if (searchParams.LocationIds != null && searchParams.LocationIds.Count > 0)
                {
                    // Once locations are given, jobs whose order's outlet has no location never
                    // match.
                    jobs = jobs.Where(a => a.SkipOrder.Outlet.LocationId != null && searchParams.LocationIds.Contains(a.SkipOrder.Outlet.LocationId.Value));
                }
                if (searchParams.UserCompanyId.HasValue)
                {
                    int companyId = searchParams.UserCompanyId.Value;
                    // When matching via the outlet, orders from outlets with no company are kept
                    // for every company; when matching via the account, only an exact company
                    // match counts.
                    jobs = searchParams.RetrieveCompanyViaOutletForSkip
                        ? jobs.Where(a => a.SkipOrder.Outlet.CompanyId == null || a.SkipOrder.Outlet.CompanyId == companyId)
                        : jobs.Where(a => a.SkipOrder.Account.CompanyId == companyId);
                }
            }

            // A scheduled job is dated by its vehicle schedule's date, not by its own Date, so a
            // job on a run counts on the run's day.
            var scheduled = jobs.Where(a => a.VehicleScheduleId != null && a.VehicleSchedule.Date >= from && a.VehicleSchedule.Date < to)
                .GroupBy(a => a.Type).Select(g => new { Type = g.Key, Count = g.Count() }).ToList();
            var unscheduledJobs = jobs.Where(a => a.VehicleScheduleId == null);
            if (!allShowUnscheduledCount)
            {
                // Without the flag, unscheduled jobs are dated by their own Date; with it, every
                // unscheduled job counts whatever its date.
                unscheduledJobs = unscheduledJobs.Where(a => a.Date >= from && a.Date < to);
            }
            var unscheduled = unscheduledJobs.GroupBy(a => a.Type).Select(g => new { Type = g.Key, Count = g.Count() }).ToList();

            // These search the grouped lists already fetched and give 0 for a type with no group.
            Func<int, int> s = type => scheduled.Where(a => a.Type == type).Sum(a => a.Count);
            Func<int, int> u = type => unscheduled.Where(a => a.Type == type).Sum(a => a.Count);

            totals.TotalScheduledDel = s((int)JobType.Delivery);
            totals.TotalScheduledExc = s((int)JobType.Exchange);
            totals.TotalScheduledCol = s((int)JobType.Collection);
            totals.TotalScheduledRep = s((int)JobType.Reposition);
            totals.TotalScheduledWNL = s((int)JobType.WaitNLoad);
            totals.TotalScheduledSV = s((int)JobType.Service);
            totals.TotalUnScheduledDel = u((int)JobType.Delivery);
            totals.TotalUnScheduledExc = u((int)JobType.Exchange);
            totals.TotalUnScheduledCol = u((int)JobType.Collection);
            totals.TotalUnScheduledRep = u((int)JobType.Reposition);
            totals.TotalUnScheduledWNL = u((int)JobType.WaitNLoad);
            totals.TotalUnScheduledSV = u((int)JobType.Service);
            // These sum every group, so a type outside the six named here counts in
            // TotalScheduled, TotalUnScheduled and Total but in no per-type field.
            totals.TotalScheduled = scheduled.Sum(a => a.Count);
            totals.TotalUnScheduled = unscheduled.Sum(a => a.Count);
            totals.TotalDel = totals.TotalScheduledDel + totals.TotalUnScheduledDel;
            totals.TotalEXC = totals.TotalScheduledExc + totals.TotalUnScheduledExc;
            totals.TotalCol = totals.TotalScheduledCol + totals.TotalUnScheduledCol;
            totals.TotalRep = totals.TotalScheduledRep + totals.TotalUnScheduledRep;
            totals.TotalWNL = totals.TotalScheduledWNL + totals.TotalUnScheduledWNL;
            totals.TotalSV = totals.TotalScheduledSV + totals.TotalUnScheduledSV;
            totals.Total = totals.TotalScheduled + totals.TotalUnScheduled;
            // TBC jobs in the window count whether scheduled or not, each dated as above;
            // unscheduled TBC jobs outside the window are left out even with
            // allShowUnscheduledCount.
            totals.TotalTBC = jobs.Count(a => a.Status == (int)JobStatusType.TBC
                && ((a.VehicleScheduleId != null && a.VehicleSchedule.Date >= from && a.VehicleSchedule.Date < to) || (a.VehicleScheduleId == null && a.Date >= from && a.Date < to)));

            return totals;
        }
    }
}
