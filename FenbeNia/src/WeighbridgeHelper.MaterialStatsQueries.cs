/*
 * Precompiled LINQ to SQL queries report figures for one material order: planned loads and tonnes,
 * loads and tonnes on jobs dated today, and loads and tonnes weighed today. Each field is a
 * delegate compiled once by CompiledQuery.Compile and called with a data context, the order id,
 * and either a product code or a numeric id. Planned and ordered figures come from MaterialJobs
 * and MaterialOrderItems, while completed figures come from Transactions and their
 * TransactionItems. Deleted rows are excluded in every query, and each tonne query is typed to
 * return decimal?.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Data.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
        /// <summary>
        /// Counts jobs on the order that are neither deleted nor cancelled and have at least one
        /// item that is not deleted, not RebateHidden, and whose product has the given code. A job
        /// with several matching items still counts once, because Any only tests for existence.
        /// </summary>
        public static Func<ZalroniaDataContext, long, string, int> GetMaterialJobCount =
            CompiledQuery.Compile((ZalroniaDataContext ctx, long orderId, string productCode) => ctx.MaterialJobs.Where(j => j.MaterialOrderId == orderId && j.Deleted == false && j.Cancelled == false && j.MaterialJobItems.Any(mji => mji.Deleted == false && mji.RebateHidden == false && mji.ProductId.HasValue && mji.Product.Code == productCode)).Count());

        /// <summary>
        /// Sums QtyReqd over the order's non-deleted items for the product code, treating a null
        /// QtyReqd as zero. RebateHidden is not checked here, whereas the item-id form at the end
        /// does check it.
        /// </summary>
        public static Func<ZalroniaDataContext, long, string, decimal?> GetMaterialJobTonnesSum =
            CompiledQuery.Compile((ZalroniaDataContext ctx, long orderId, string productCode) => (decimal?)ctx.MaterialOrderItems.Where(oi => oi.MaterialOrderId == orderId && oi.Deleted == false && oi.ProductId.HasValue && oi.Product.Code == productCode).Sum(t => t.QtyReqd ?? 0));

        #region Reporting functions

        /// <summary>
        /// Counts today's jobs, choosing the date from the job's vehicle schedule when it has one
        /// and otherwise from the job itself. If every date in the chain is null, yesterday is
        /// substituted, so the job cannot match today. For example, a job with a schedule whose
        /// date is null and a job date of today is counted. Cancelled jobs are not excluded here.
        /// </summary>
        public static Func<ZalroniaDataContext, long, string, int> GetMaterialLoadsOrderedToday =
         CompiledQuery.Compile((ZalroniaDataContext ctx, long orderId, string productCode) => ctx.MaterialJobs.Where(j => j.MaterialOrderId == orderId && j.Deleted == false &&
                                                                                           j.MaterialJobItems.Any(ji => ji.Deleted == false && ji.RebateHidden == false && ji.ProductId.HasValue && ji.Product.Code == productCode) &&
                                                                                           (j.VehicleScheduleId != null ?
                                                                                            ((j.VehicleSchedule.Date ?? j.Date ?? DateTime.Today.AddDays(-1)).Date == DateTime.Today) : ((j.Date ?? DateTime.Today.AddDays(-1)).Date == DateTime.Today))).Count());

        /// <summary>
        /// Uses the same job filter as the loads query above, then sums Qty over only the matching
        /// items rather than every item on the job. For example, items of 10 and 5 with code X and
        /// 8 with code Y add 15 for X.
        /// </summary>
        public static Func<ZalroniaDataContext, long, string, decimal?> GetMaterialTonnesOrderedToday =
         CompiledQuery.Compile((ZalroniaDataContext ctx, long orderId, string productCode) => (decimal?)ctx.MaterialJobs.Where(j => j.MaterialOrderId == orderId && j.Deleted == false &&
                                                                                           j.MaterialJobItems.Any(ji => ji.Deleted == false && ji.RebateHidden == false && ji.ProductId.HasValue && ji.Product.Code == productCode) &&
                                                                                           (j.VehicleScheduleId != null ?
                                                                                            ((j.VehicleSchedule.Date ?? j.Date ?? DateTime.Today.AddDays(-1)).Date == DateTime.Today) : ((j.Date ?? DateTime.Today.AddDays(-1)).Date == DateTime.Today))).SelectMany(j => j.MaterialJobItems.Where(ji => ji.Deleted == false && ji.RebateHidden == false && ji.ProductId.HasValue && ji.Product.Code == productCode)).Sum(ji => ji.Qty ?? 0));

        /// <summary>
        /// Counts non-deleted transactions for the order that carry an item with the product code
        /// and whose EventTimestamp falls on today's date. A null timestamp excludes the
        /// transaction.
        /// </summary>
        public static Func<ZalroniaDataContext, long, string, int> GetMaterialLoadsCompleteToday =
         CompiledQuery.Compile((ZalroniaDataContext dc, long orderId, string productCode) => dc.Transactions.Where(t => t.MaterialOrderId == orderId && !t.Deleted && t.TransactionItems.Any(ti => ti.Deleted == false && ti.ProductCode == productCode) && t.EventTimestamp.HasValue && t.EventTimestamp.Value.Date == DateTime.Today).Count());

        /// <summary>
        /// Sums the matching items' Netweight divided by 1000, with null counted as zero. For
        /// example, 24500 contributes 24.5.
        /// </summary>
        public static Func<ZalroniaDataContext, long, string, decimal?> GetMaterialTonnesCompleteToday =
          CompiledQuery.Compile((ZalroniaDataContext dc, long orderId, string productCode) => (decimal?)dc.Transactions.Where(t => t.MaterialOrderId == orderId && !t.Deleted && t.TransactionItems.Any(ti => ti.Deleted == false && ti.ProductCode == productCode) && t.EventTimestamp.HasValue && t.EventTimestamp.Value.Date == DateTime.Today).SelectMany(j => j.TransactionItems.Where(ti => ti.Deleted == false && ti.ProductCode == productCode)).Sum(ji => (ji.Netweight ?? 0) / 1000));

        /// <summary>
        /// Uses the same today-date logic as the product-code form, but matches job items by
        /// MaterialOrderItemId instead of product code.
        /// </summary>
        public static Func<ZalroniaDataContext, long, long, int> GetMaterialLoadsOrderedTodayWithItemId =
         CompiledQuery.Compile((ZalroniaDataContext dc, long orderId, long materialOrderItemId) => dc.MaterialJobs.Where(j => j.MaterialOrderId == orderId && j.Deleted == false &&
                                                                                           j.MaterialJobItems.Any(ji => ji.Deleted == false && ji.RebateHidden == false && ji.MaterialOrderItemId == materialOrderItemId) &&
                                                                                           (j.VehicleScheduleId != null ?
                                                                                            ((j.VehicleSchedule.Date ?? j.Date ?? DateTime.Today.AddDays(-1)).Date == DateTime.Today) : ((j.Date ?? DateTime.Today.AddDays(-1)).Date == DateTime.Today))).Count());

        /// <summary>
        /// Sums Qty over only the job items tied to the given order item, within jobs dated today.
        /// </summary>
        public static Func<ZalroniaDataContext, long, long, decimal?> GetMaterialTonnesOrderedTodayWithItemId =
         CompiledQuery.Compile((ZalroniaDataContext dc, long orderId, long materialOrderItemId) => (decimal?)dc.MaterialJobs.Where(j => j.MaterialOrderId == orderId && j.Deleted == false &&
                                                                                           j.MaterialJobItems.Any(ji => ji.Deleted == false && ji.RebateHidden == false && ji.MaterialOrderItemId == materialOrderItemId) &&
                                                                                           (j.VehicleScheduleId != null ?
                                                                                            ((j.VehicleSchedule.Date ?? j.Date ?? DateTime.Today.AddDays(-1)).Date == DateTime.Today) : ((j.Date ?? DateTime.Today.AddDays(-1)).Date == DateTime.Today))).SelectMany(j => j.MaterialJobItems.Where(ji => ji.Deleted == false && ji.RebateHidden == false && ji.MaterialOrderItemId == materialOrderItemId)).Sum(ji => ji.Qty ?? 0));

        /// <summary>
        /// The id argument is compared with TransactionItem.ProductId, so callers must pass a
        /// product id here, not an order item id.
        /// </summary>
        public static Func<ZalroniaDataContext, long, long, int> GetMaterialLoadsCompleteTodayWithItemId =
         CompiledQuery.Compile((ZalroniaDataContext dc, long orderId, long itemProductId) => dc.Transactions.Where(t => t.MaterialOrderId == orderId && !t.Deleted && t.TransactionItems.Any(ti => ti.Deleted == false && ti.ProductId == itemProductId) && t.EventTimestamp.HasValue && t.EventTimestamp.Value.Date == DateTime.Today).Count());

        /// <summary>
        /// Here the cast to decimal? sits inside the selector, before the division by 1000, and the
        /// outer query has no cast.
        /// </summary>
        public static Func<ZalroniaDataContext, long, long, decimal?> GetMaterialTonnesCompleteTodayWithItemId =
          CompiledQuery.Compile((ZalroniaDataContext dc, long orderId, long itemProductId) => dc.Transactions.Where(t => t.MaterialOrderId == orderId && !t.Deleted && t.TransactionItems.Any(ti => ti.Deleted == false && ti.ProductId == itemProductId) && t.EventTimestamp.HasValue && t.EventTimestamp.Value.Date == DateTime.Today).SelectMany(j => j.TransactionItems.Where(ti => ti.Deleted == false && ti.ProductId == itemProductId)).Sum(ji => (decimal?)(ji.Netweight ?? 0) / 1000));

        /// <summary>
        /// This is the item-id form of the job count. It excludes deleted and cancelled jobs and
        /// counts a job once if any visible item references the order item.
        /// </summary>
        public static Func<ZalroniaDataContext, long, long, int> GetMaterialJobCountWithItemId =
            CompiledQuery.Compile((ZalroniaDataContext dc, long orderId, long materialOrderItemId) => dc.MaterialJobs.Where(j => j.MaterialOrderId == orderId && j.Deleted == false && j.Cancelled == false && j.MaterialJobItems.Any(ji => ji.Deleted == false && ji.RebateHidden == false && ji.MaterialOrderItemId == materialOrderItemId)).Count());

        /// <summary>
        /// Matching on Id limits the sum to at most one order item. A deleted or RebateHidden item
        /// is filtered out, and a null QtyReqd counts as zero.
        /// </summary>
        public static Func<ZalroniaDataContext, long, long, decimal?> GetMaterialJobTonnesSumWithItemId =
           CompiledQuery.Compile((ZalroniaDataContext dc, long orderId, long materialOrderItemId) => (decimal?)dc.MaterialOrderItems.Where(oi => oi.MaterialOrderId == orderId && oi.Deleted == false && oi.RebateHidden == false && oi.Id == materialOrderItemId).Sum(ji => ji.QtyReqd ?? 0));

        #endregion
    }
}
