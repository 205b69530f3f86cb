/*
 * Counts the live RMC jobs in a date window for the operations screen. It builds one query of jobs
 * that are neither deleted, cancelled nor complete. Each filter that is given narrows that query
 * in turn. The query is then counted three times: scheduled jobs by their vehicle schedule's date,
 * unscheduled jobs by their own date. Nothing reaches the database until the Count calls, so every
 * filter added before them applies to all three totals.
 */
using System;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Modules.RMC
{
    public partial class RMCJobHelper
    {
        // The operations screen's counts of the live RMC jobs due from fromDate to toDate
        // (fromDate alone when toDate is empty), scheduled and not. Zone, product, product group
        // and vehicle type codes, the search text and the search parameters narrow them.
        public static JobHelper.JobTotal GetJobTotals(string fromDate, string toDate, string zone, string product, string group, string vehicleType, string searchText,
            OperationsHelper.OperationsSearchParams searchParams, ZalroniaDataContext dc)
        {
            // Date echoes fromDate even when it cannot be parsed, so callers always get a totals
            // object labelled with their input.
            JobHelper.JobTotal totals = new JobHelper.JobTotal { Date = fromDate };

            DateTime from;
            if (!DateTime.TryParse(fromDate, out from))
            {
                // An unparseable fromDate gives all-zero counts rather than an error.
                return totals;
            }
            DateTime to;
            // The window is half-open, from inclusive and to exclusive: to is the midnight after
            // toDate's day, or after fromDate's day when toDate doesn't parse. For example,
            // fromDate and an empty toDate on day D give midnight of D to midnight of D+1.
            to = DateTime.TryParse(toDate, out to) ? to.Date.AddDays(1) : from.Date.AddDays(1);
            // Truncating to midnight makes jobs earlier on the first day count even when fromDate
            // carries a time.
            from = from.Date;

            IQueryable<RMCJob> jobs = dc.RMCJobs.Where(a => a.Deleted == false
                && a.Status != (int)JobStatusType.Cancelled && a.Status != (int)JobStatusType.Deleted && a.Status != (int)JobStatusType.OpsDeleted
                && a.Status != (int)JobStatusType.Complete);
            if (!string.IsNullOrEmpty(zone))
            {
                jobs = jobs.Where(a => a.RMCOrder.Zone.Code == zone);
            }
            if (!string.IsNullOrEmpty(product))
            {
                jobs = jobs.Where(a => a.RMCJobItems.Any(i => i.Product.Code == product));
            }
            if (!string.IsNullOrEmpty(group))
            {
                jobs = jobs.Where(a => a.RMCJobItems.Any(i => i.Product.ProductType.Code == group));
            }
            if (!string.IsNullOrEmpty(vehicleType))
            {
                // Vehicle type is matched through a subquery on VehicleTypes by id, so jobs with
                // no vehicle type drop out whenever vehicleType is set.
                jobs = jobs.Where(a => dc.VehicleTypes.Any(v => v.Id == a.VehicleTypeId && v.Code == vehicleType));
            }
            if (!string.IsNullOrEmpty(searchText))
            {
                // A match in any one of the four fields keeps the job.
                jobs = jobs.Where(a => a.TicketNo.Contains(searchText) || a.RMCOrder.DeliveryAddressName.Contains(searchText)
                    || a.RMCOrder.DeliveryAddressPostcode.Contains(searchText) || a.RMCOrder.Account.Name.Contains(searchText));
            }
            if (searchParams != null)
            {
                if (!string.IsNullOrEmpty(searchParams.Account))
                {
                    jobs = jobs.Where(a => a.RMCOrder.Account.AccountNo == searchParams.Account);
                }
                if (!string.IsNullOrEmpty(searchParams.Address))
                {
                    jobs = jobs.Where(a => a.RMCOrder.DeliveryAddressName.Contains(searchParams.Address));
                }
                if (!string.IsNullOrEmpty(searchParams.Area))
                {
                    jobs = jobs.Where(a => a.RMCOrder.AreaCode.Code == searchParams.Area);
                }
                if (searchParams.LocationIds != null && searchParams.LocationIds.Count > 0)
                {
                    // When location ids are given, orders whose outlet has no location are
                    // dropped.
                    jobs = jobs.Where(a => a.RMCOrder.Outlet.LocationId != null && searchParams.LocationIds.Contains(a.RMCOrder.Outlet.LocationId.Value));
                }
                if (searchParams.UserCompanyId.HasValue)
                {
                    int companyId = searchParams.UserCompanyId.Value;
                    // With RetrieveCompanyViaOutletForRMC, the company comes from the order's
                    // outlet, and outlets with no company pass for every company; otherwise it
                    // comes from the order's account.
                    jobs = searchParams.RetrieveCompanyViaOutletForRMC
                        ? jobs.Where(a => a.RMCOrder.Outlet.CompanyId == null || a.RMCOrder.Outlet.CompanyId == companyId)
                        : jobs.Where(a => a.RMCOrder.Account.CompanyId == companyId);
                }
            }

            // A scheduled job is placed by its vehicle schedule's date, not its own Date, so it
            // counts on the day it is scheduled for.
            totals.TotalScheduled = jobs.Count(a => a.VehicleScheduleId != null && a.VehicleSchedule.Date >= from && a.VehicleSchedule.Date < to);
            totals.TotalUnScheduled = jobs.Count(a => a.VehicleScheduleId == null && a.Date >= from && a.Date < to);
            totals.Total = totals.TotalScheduled + totals.TotalUnScheduled;
            // TBC uses the same date rule as the two counts above, so it is a part of Total rather
            // than an addition to it.
            totals.TotalTBC = jobs.Count(a => a.Status == (int)JobStatusType.TBC
                && ((a.VehicleScheduleId != null && a.VehicleSchedule.Date >= from && a.VehicleSchedule.Date < to) || (a.VehicleScheduleId == null && a.Date >= from && a.Date < to)));

            return totals;
        }
    }
}
