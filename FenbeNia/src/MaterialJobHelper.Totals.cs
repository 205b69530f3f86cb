/*
 * Counts the live material jobs in a range of days for the operations screen, split into scheduled
 * and unscheduled, plus a TBC count. A base query drops deleted, cancelled and complete jobs. Each
 * non-empty filter then narrows the same IQueryable with another Where, and the counts run as
 * separate queries against the finished query.
 */
using System;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class MaterialJobHelper
    {
        // The operations screen's counts of the live material jobs due from fromDate to toDate
        // (fromDate alone when toDate is empty), scheduled and not. Zone, product, product group
        // and vehicle type codes, the search text and the search parameters narrow them.
        public static JobHelper.JobTotal GetJobTotals(string fromDate, string toDate, string zone, string product, string group, string vehicleType, string searchText,
            OperationsHelper.OperationsSearchParams searchParams, ZalroniaDataContext dc)
        {
            // Date echoes the caller's text whether or not it parses. The counts keep their
            // defaults until the end.
            JobHelper.JobTotal totals = new JobHelper.JobTotal { Date = fromDate };

            DateTime from;
            // An unparsable fromDate returns the totals with only Date set.
            if (!DateTime.TryParse(fromDate, out from))
            {
                return totals;
            }
            DateTime to;
            // The range is half-open, from midnight of the first day up to but not including
            // midnight after the last day. A fromDate of day D alone counts D 00:00 up to D+1
            // 00:00. A toDate that does not parse falls back to that same single day.
            to = DateTime.TryParse(toDate, out to) ? to.Date.AddDays(1) : from.Date.AddDays(1);
            // Dropping the time of day means a fromDate carrying a time still counts from that
            // day's midnight.
            from = from.Date;

            IQueryable<MaterialJob> jobs = dc.MaterialJobs.Where(a => a.Deleted == false && a.Cancelled == false
                && a.Status != (int)JobStatusType.Cancelled && a.Status != (int)JobStatusType.Deleted && a.Status != (int)JobStatusType.OpsDeleted
                && a.Status != (int)JobStatusType.Complete);
            if (!string.IsNullOrEmpty(zone))
            {
                jobs = jobs.Where(a => a.MaterialOrder.Zone.Code == zone);
            }
            if (!string.IsNullOrEmpty(product))
            {
                jobs = jobs.Where(a => a.MaterialJobItems.Any(i => i.MaterialOrderItem.Product.Code == product));
            }
            if (!string.IsNullOrEmpty(group))
            {
                jobs = jobs.Where(a => a.MaterialJobItems.Any(i => i.MaterialOrderItem.Product.ProductType.Code == group));
            }
            if (!string.IsNullOrEmpty(vehicleType))
            {
                jobs = jobs.Where(a => a.VehicleType.Code == vehicleType);
            }
            if (!string.IsNullOrEmpty(searchText))
            {
                jobs = jobs.Where(a => a.TicketNo.Contains(searchText) || a.MaterialOrder.DeliveryAddressName.Contains(searchText)
                    || a.MaterialOrder.DeliveryAddressPostcode.Contains(searchText) || a.MaterialOrder.Account.Name.Contains(searchText));
            }
            if (searchParams != null)
            {
                if (!string.IsNullOrEmpty(searchParams.Account))
                {
                    jobs = jobs.Where(a => a.MaterialOrder.Account.AccountNo == searchParams.Account);
                }
                if (!string.IsNullOrEmpty(searchParams.Address))
                {
                    jobs = jobs.Where(a => a.MaterialOrder.DeliveryAddressName.Contains(searchParams.Address));
                }
                if (!string.IsNullOrEmpty(searchParams.Area))
                {
                    jobs = jobs.Where(a => a.MaterialOrder.AreaCode.Code == searchParams.Area);
                }
                if (searchParams.LocationIds != null && searchParams.LocationIds.Count > 0)
                {
                    // Once location ids are given, jobs whose order outlet has no location are
                    // left out.
                    jobs = jobs.Where(a => a.MaterialOrder.Outlet.LocationId != null && searchParams.LocationIds.Contains(a.MaterialOrder.Outlet.LocationId.Value));
                }
                if (searchParams.UserCompanyId.HasValue)
                {
                    int companyId = searchParams.UserCompanyId.Value;
                    // With RetrieveCompanyViaOutletForMaterial set, the company comes from the
                    // order's outlet, and jobs whose outlet has no company are kept. Otherwise the
                    // order's account must belong to the company.
                    jobs = searchParams.RetrieveCompanyViaOutletForMaterial
                        ? jobs.Where(a => a.MaterialOrder.Outlet.CompanyId == null || a.MaterialOrder.Outlet.CompanyId == companyId)
                        : jobs.Where(a => a.MaterialOrder.Account.CompanyId == companyId);
                }
            }

            // A scheduled job is dated by its vehicle schedule's date and an unscheduled one by
            // its own Date. VehicleScheduleId is either set or not, so no job falls in both
            // counts.
            totals.TotalScheduled = jobs.Count(a => a.VehicleScheduleId != null && a.VehicleSchedule.Date >= from && a.VehicleSchedule.Date < to);
            totals.TotalUnScheduled = jobs.Count(a => a.VehicleScheduleId == null && a.Date >= from && a.Date < to);
            totals.Total = totals.TotalScheduled + totals.TotalUnScheduled;
            // TBC jobs are dated by the same two rules, so TotalTBC is a part of Total, not added
            // to it.
            totals.TotalTBC = jobs.Count(a => a.Status == (int)JobStatusType.TBC
                && ((a.VehicleScheduleId != null && a.VehicleSchedule.Date >= from && a.VehicleSchedule.Date < to) || (a.VehicleScheduleId == null && a.Date >= from && a.Date < to)));

            return totals;
        }
    }
}
