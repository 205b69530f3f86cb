/*
 * Builds a one-day material summary in three parts from the data context: jobs ordered for the
 * date, jobs scheduled on a vehicle schedule for the date, and transactions completed on the date.
 * The ordered and scheduled job queries go through the same outlet, company and user-outlet
 * filters. The completed transaction query uses its own outlet and company checks. Each part
 * counts loads and sums quantities by unit code, and the job parts also add up estimated times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Materials
{
    public class MaterialSummaryHelper
    {
        /// <summary>
        /// Only the calendar day of date is used, so the time of day on the stored dates and on the
        /// argument does not matter. The outlet filter applies only when filterOutlets is true, and
        /// userOutlets is read only when hasUserOutlets is true.
        /// </summary>
        public static MaterialDaySummary GetSummaryForDate(DateTime date, bool filterOutlets, List<int> outletIds, int? userCompanyId, bool retrieveCompanyViaOutletForMaterial, bool hasUserOutlets, List<int> userOutlets, ZalroniaDataContext dc)
        {
            var result = new MaterialDaySummary();

            // Ordered jobs are chosen by their own Date, and jobs with no Date are left out.
            var orderedMj = dc.MaterialJobs.Where(j => !j.Deleted && j.Date.HasValue && j.Date.Value.Date == date.Date);
            if (filterOutlets) orderedMj = orderedMj.Where(j => outletIds.Contains(j.OutletId ?? 0));
            if (userCompanyId.HasValue)
            {
                if (retrieveCompanyViaOutletForMaterial)
                {
                    // A job passes if it has no outlet or its outlet has no CompanyId; only an
                    // outlet with a CompanyId has to match userCompanyId.
                    orderedMj = orderedMj.Where(mj => mj.Outlet != null && mj.Outlet.CompanyId.HasValue ? mj.Outlet.CompanyId == userCompanyId : true);
                }
                else
                {
                    // Here the company comes from the order's account, so a job whose account is
                    // null is dropped.
                    orderedMj = orderedMj.Where(mj => mj.MaterialOrder.Account != null && mj.MaterialOrder.Account.CompanyId == userCompanyId);
                }
            }
            if (hasUserOutlets)
            {
                // A job with no OutletId is excluded once user outlets apply.
                orderedMj = orderedMj.Where(a => (a.OutletId.HasValue) ? userOutlets.Contains(a.OutletId.Value) : false);
            }

            // Each total first checks with Any for a matching item and returns 0 if there is none,
            // so Sum only runs when at least one row matches. The "kg" and "cm" codes are compared
            // in lower case, and Qty values are added as stored.
            result.OrderedSummary = new MaterialSummaryItems
            {
                Loads = orderedMj.Count(),
                Tonnes = !orderedMj.Any(j => j.MaterialJobItems.Any(mi => !mi.Deleted && mi.UnitOfSale != null && mi.UnitOfSale.Code.ToLower() == "kg")) ? 0 :
                         orderedMj.SelectMany(j => j.MaterialJobItems.Where(mi => !mi.Deleted && mi.UnitOfSale != null && mi.UnitOfSale.Code.ToLower() == "kg")).Sum(i => (i.Qty ?? 0)),
                M3 = !orderedMj.Any(j => j.MaterialJobItems.Any(mi => !mi.Deleted && mi.UnitOfSale != null && mi.UnitOfSale.Code.ToLower() == "cm")) ? 0 :
                     orderedMj.SelectMany(j => j.MaterialJobItems.Where(mi => !mi.Deleted && mi.UnitOfSale != null && mi.UnitOfSale.Code.ToLower() == "cm")).Sum(i => i.Qty ?? 0),
                Hours = new TimeSpan(0)
            };

            // ToList brings the EstTimeToSite strings into memory before TimeSpan.Parse runs. A
            // null or empty value parses as "0", which is zero. For example, "01:30" and "00:45"
            // give 2:15 hours in total, and a string TimeSpan.Parse cannot read throws
            // FormatException.
            orderedMj
                .Select(j => j.EstTimeToSite)
                .ToList()
                .Select(t => TimeSpan.Parse(!string.IsNullOrEmpty(t) ? t : "0"))
                .ToList()
                .ForEach(t => result.OrderedSummary.Hours += t);
            
            // Scheduled jobs are matched by the date of their vehicle schedule, not by the job's
            // own Date.
            var scheduledMj = dc.MaterialJobs.Where(j => !j.Deleted && j.VehicleScheduleId.HasValue && j.VehicleSchedule.Date.HasValue && j.VehicleSchedule.Date.Value.Date == date.Date);
            if (filterOutlets) scheduledMj = scheduledMj.Where(j => outletIds.Contains(j.OutletId ?? 0));
            if (userCompanyId.HasValue)
            {
                if (retrieveCompanyViaOutletForMaterial)
                {
                    scheduledMj = scheduledMj.Where(mj => mj.Outlet != null && mj.Outlet.CompanyId.HasValue ? mj.Outlet.CompanyId == userCompanyId : true);
                }
                else
                {
                    scheduledMj = scheduledMj.Where(mj => mj.MaterialOrder.Account != null && mj.MaterialOrder.Account.CompanyId == userCompanyId);
                }
            }
            if (hasUserOutlets)
            {
                scheduledMj = scheduledMj.Where(a => (a.OutletId.HasValue) ? userOutlets.Contains(a.OutletId.Value) : false);
            }
            result.ScheduledSummary = new MaterialSummaryItems
            {
                Loads = scheduledMj.Count(),
                Tonnes = !scheduledMj.Any(j => j.MaterialJobItems.Any(mi => !mi.Deleted && mi.UnitOfSale != null && mi.UnitOfSale.Code.ToLower() == "kg")) ? 0 :
                         scheduledMj.SelectMany(j => j.MaterialJobItems.Where(mi => !mi.Deleted && mi.UnitOfSale != null && mi.UnitOfSale.Code.ToLower() == "kg")).Sum(i => (i.Qty ?? 0)),
                M3 = !scheduledMj.Any(j => j.MaterialJobItems.Any(mi => !mi.Deleted && mi.UnitOfSale != null && mi.UnitOfSale.Code.ToLower() == "cm")) ? 0 :
                     scheduledMj.SelectMany(j => j.MaterialJobItems.Where(mi => !mi.Deleted && mi.UnitOfSale != null && mi.UnitOfSale.Code.ToLower() == "cm")).Sum(i => i.Qty ?? 0),
                Hours = new TimeSpan(0)
            };

            scheduledMj
                .Select(j => j.EstTimeToSite)
                .ToList()
                .Select(t => TimeSpan.Parse(!string.IsNullOrEmpty(t) ? t : "0"))
                .ToList()
                .ForEach(t => result.ScheduledSummary.Hours += t);            
            
            // Completed work is counted from transactions tied to a material ticket whose
            // EventTimestamp falls on the day.
            var completed = dc.Transactions.Where(t => !t.Deleted && t.EventTimestamp.HasValue && t.EventTimestamp.Value.Date == date.Date && t.MaterialTicketId.HasValue);

            if (filterOutlets)
            {
                // MaterialTicketId is matched against MaterialJobs.Id to find the outlet of the
                // job.
                completed = completed.Where(t => dc.MaterialJobs.Any(j => j.Id == t.MaterialTicketId && outletIds.Contains(j.OutletId ?? 0)));
            }

            if (userCompanyId.HasValue)
            {
                // A transaction is kept if any of its items belongs to the user's company. The
                // item sums below then add only that company's items.
                completed = completed.Where(t => t.TransactionItems.Any(a => a.CompanyId == userCompanyId));
            }

            // Completed Hours stays at zero because no times are added for transactions.
            result.CompletedSummary = new MaterialSummaryItems
            {
                Loads = completed.Count(),
                Tonnes = !completed.Any(t => t.TransactionItems.Any(ti => !ti.Deleted && ti.UnitOfSaleCode.ToLower() == "kg" && (userCompanyId.HasValue ? ti.CompanyId == userCompanyId : true))) ? 0 :
                         completed.SelectMany(t => t.TransactionItems.Where(ti => !ti.Deleted && ti.UnitOfSaleCode.ToLower() == "kg" && (userCompanyId.HasValue ? ti.CompanyId == userCompanyId : true))).Sum(i => (i.Netweight ?? 0)) / 1000,
                M3 = !completed.Any(t => t.TransactionItems.Any(ti => !ti.Deleted && ti.UnitOfSaleCode.ToLower() == "cm" && (userCompanyId.HasValue ? ti.CompanyId == userCompanyId : true))) ? 0 :
                     completed.SelectMany(t => t.TransactionItems.Where(ti => !ti.Deleted && ti.UnitOfSaleCode.ToLower() == "cm" && (userCompanyId.HasValue ? ti.CompanyId == userCompanyId : true))).Sum(i => (i.Quantity ?? 0)),
                Hours = new TimeSpan(0)
            };

            return result;
        }
    }


    /// <summary>
    /// Holds the ordered, scheduled and completed totals that GetSummaryForDate fills in for one
    /// day.
    /// </summary>
    public class MaterialDaySummary
    {
        public MaterialSummaryItems OrderedSummary { get; set; }

        public MaterialSummaryItems ScheduledSummary { get; set; }

        public MaterialSummaryItems CompletedSummary { get; set; }
    }

    public class MaterialSummaryItems
    {
        public int Loads { get; set; }

        /// <summary>
        /// For ordered and scheduled jobs this holds the summed kg Qty, and for completed work it
        /// holds Netweight divided by 1000.
        /// </summary>
        public decimal Tonnes { get; set; }

        public decimal M3 { get; set; }

        public TimeSpan Hours { get; set; }
    }
}
