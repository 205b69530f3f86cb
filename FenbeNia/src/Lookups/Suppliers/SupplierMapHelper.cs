/*
 * Counts a supplier's non-deleted skip orders and live skip jobs and finds those jobs' latest
 * date, using LINQ to SQL queries compiled once into static delegates. Each wrapper skips the
 * database when the supplier id is null.
 */
using System;
using System.Data.Linq;
using System.Linq;
using System.Web;
using Zalronia.DataBase;

namespace FenbeNia.Lookups.Suppliers
{
    public class SupplierMapHelper
    {
        static readonly Func<ZalroniaDataContext, int, int> cq_getSkipOrderCount = CompiledQuery.Compile((ZalroniaDataContext dc, int id) => dc.SkipOrders.Count(x => x.SupplierId == id && x.Deleted == false));
        /// <summary>
        /// Jobs are tied to the supplier through their skip order, and cancelled jobs are left out
        /// as well as deleted ones.
        /// </summary>
        static readonly Func<ZalroniaDataContext, int, int> cq_getSkipJobCount = CompiledQuery.Compile((ZalroniaDataContext dc, int id) => dc.SkipJobs.Count(x => x.SkipOrder.SupplierId == id && x.Deleted == false && x.Status != (int)Zalronia.Core.JobStatusType.Cancelled));
        /// <summary>
        /// A job's effective date is its vehicle schedule's date when it has one, else its own
        /// date. With no matching jobs, FirstOrDefault yields null.
        /// </summary>
        static readonly Func<ZalroniaDataContext, int, DateTime?> cq_getLastSkipJobDate = CompiledQuery.Compile((ZalroniaDataContext dc, int id) => dc.SkipJobs.Where(x => x.SkipOrder.SupplierId == id && x.Deleted == false && x.Status != (int)Zalronia.Core.JobStatusType.Cancelled).OrderByDescending(x => x.VehicleSchedule != null ? x.VehicleSchedule.Date : x.Date).Select(x => x.VehicleSchedule != null ? x.VehicleSchedule.Date : x.Date).FirstOrDefault());

        public static int cq_GetSkipOrderCount(int? supplierId, ZalroniaDataContext dc)
        {
            if (supplierId != null)
            {
                return (cq_getSkipOrderCount(dc, (int)supplierId));
            }
            // With no supplier there are no orders, so zero is returned without a query.
            return 0;
        }

        public static int cq_GetSkipJobCount(int? supplierId, ZalroniaDataContext dc)
        {
            if (supplierId != null)
            {
                return (cq_getSkipJobCount(dc, (int)supplierId));
            }
            return 0;
        }

        public static DateTime? cq_GetLastSkipJobDate(int? supplierId, ZalroniaDataContext dc)
        {
            if (supplierId != null)
            {
                return (cq_getLastSkipJobDate(dc, (int)supplierId));
            }
            // This matches the query's own result for a supplier that has no jobs.
            return null;
        }
    }
}
