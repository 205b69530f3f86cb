/*
 * Builds a deferred query of delivery status for material orders with jobs on one day, narrowed by
 * optional account, address, outlet, product, product type, location, company and user-outlet
 * filters. The filters are first stacked onto the order query. Each remaining order is then
 * projected into an address header with item lines carrying quantity totals for that day and
 * overall. Orders sharing the same header values are merged and sorted. Nothing reaches the
 * database until the caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class MaterialOrderHelper
    {
        /// <summary>
        /// Null or empty string filters and a null userCompanyId add no condition.
        /// retrieveCompanyViaOutletForMaterial only matters when userCompanyId has a value, and
        /// userOutlets only restricts results when hasUserOutlets is true. The returned query stays
        /// bound to dc, so dc must still be usable when the caller enumerates it.
        /// </summary>
        public static IOrderedQueryable<OrderStatus> GetOrderStatusForDate(DateTime forDate, string accountNo, string addressNo, string outletCode, string productCode, string productTypeCode, string locationCode, int? userCompanyId, bool retrieveCompanyViaOutletForMaterial, bool hasUserOutlets, List<int> userOutlets, ZalroniaDataContext dc )
        {
            // Starting set: orders not deleted that have at least one non-deleted job on forDate.
            // Only the day part of each job date is compared, against forDate as given, so a
            // forDate carrying a time of day matches no job.
            var moQuery = dc.MaterialOrders.Where(mo => !mo.Deleted && mo.MaterialJobs.Any(mj=> !mj.Deleted && mj.Date.Value.Date == forDate));
            // Each optional filter below is added only when its value is supplied, and successive
            // Where calls combine with AND.
            if(!string.IsNullOrEmpty(accountNo))
            {
                moQuery = moQuery.Where(w => w.Account.AccountNo == accountNo);
            }
            if (!string.IsNullOrEmpty(addressNo))
            {
                moQuery = moQuery.Where(w => w.DeliveryAddressNo == addressNo);
            }
            if (!string.IsNullOrEmpty(outletCode))
            {
                // An outlet match counts only if that same item also has a job item dated forDate.
                // A matching outlet used on another day does not keep the order.
                moQuery = moQuery.Where(w => w.MaterialOrderItems.Any(moi =>  !moi.Deleted && moi.OutletId.HasValue && moi.Outlet.Code == outletCode && moi.MaterialJobItems.Any(a => a.MaterialJob.Date.Value.Date == forDate)));
            }
            if (!string.IsNullOrEmpty(productCode))
            {
                moQuery = moQuery.Where(w => w.MaterialOrderItems.Any(moi  =>  !moi.Deleted && moi.ProductId.HasValue && moi.Product.Code == productCode && moi.MaterialJobItems.Any(a => a.MaterialJob.Date.Value.Date == forDate)));
            }
            if (!string.IsNullOrEmpty(productTypeCode))
            {
                // The chain of HasValue checks skips items without a product or with an untyped
                // product instead of comparing their codes.
                moQuery = moQuery.Where(w => w.MaterialOrderItems.Any(moi =>  !moi.Deleted && moi.ProductId.HasValue && moi.Product.ProductTypeId.HasValue && moi.Product.ProductType.Code == productTypeCode && moi.MaterialJobItems.Any(a => a.MaterialJob.Date.Value.Date == forDate)));
            }
            if (!string.IsNullOrEmpty(locationCode))
            {
                moQuery = moQuery.Where(w => w.MaterialOrderItems.Any(moi =>  !moi.Deleted && moi.OutletId.HasValue && moi.Outlet.LocationId.HasValue && moi.Outlet.Location.Code == locationCode && moi.MaterialJobItems.Any(a => a.MaterialJob.Date.Value.Date == forDate)));
            }
            if (userCompanyId.HasValue)
            {
                if (retrieveCompanyViaOutletForMaterial)
                {
                    // Orders with no visible (non-deleted, non-hidden) items always pass.
                    // Otherwise at least one visible item must have either no outlet company or a
                    // matching one. Example: items whose outlets belong to companies 3 and 7 pass
                    // for userCompanyId 7, but fail for 5.
                    moQuery = moQuery.Where(a => a.MaterialOrderItems.Any(x => x.Deleted == false && x.Hidden == false) ? a.MaterialOrderItems.Any(x => x.Deleted == false && x.Hidden == false && (x.Outlet != null && x.Outlet.CompanyId.HasValue ? x.Outlet.CompanyId == userCompanyId : true)) : true);

                }
                else
                {
                    // Without the outlet route, company comes from the order's account, so orders
                    // with no account are dropped.
                    moQuery = moQuery.Where(a => a.Account != null && a.Account.CompanyId == userCompanyId);

                }
            }
            if (hasUserOutlets)
            {
                // Keeps orders with at least one item whose outlet id is in userOutlets.
                moQuery = moQuery.Where(a => a.MaterialOrderItems.Any(x => !x.Deleted && x.OutletId.HasValue ? userOutlets.Contains(x.OutletId.Value) : false));
            }
            var moQueryRetrieved = moQuery;
            // Gives the item projection a non-null list to test against even when userOutlets is
            // null.
            var itemOutlets = userOutlets ?? new List<int>();
            // Each order becomes one header, and its Items repeat every order-level filter per
            // item. An order matched through one item therefore lists only the items that qualify.
            // TimeLoading and TimeReqd come from the earliest job item that day. "Scheduled" means
            // on a vehicle schedule and not DeliveryComplete. "Completed" uses the recorded
            // quantity, falling back to the planned one. Headers with equal account, address, zone
            // and Miles are then grouped. Their items are regrouped by order and item fields, with
            // totals summed. Outstanding is ordered minus scheduled plus completed: ordered 10,
            // scheduled 4, completed 3 gives 3. Differing Miles keeps same-address orders apart.
            var query = moQueryRetrieved.Select(mo => new OrderStatus
            {
                AccountNo = mo.Account.AccountNo,
                AccountName = mo.Account.Name,
                AddressName = mo.DeliveryAddressName,
                AddressLine1 = mo.DeliveryAddressLine1,
                AddressLine2 = mo.DeliveryAddressLine2,
                AddressLine3 = mo.DeliveryAddressLine3,
                AddressLine4 = mo.DeliveryAddressLine4,
                Postcode = mo.DeliveryAddressPostcode,
                ZoneCode = mo.Zone != null ? mo.Zone.Code : "",
                ZoneName = mo.Zone != null ? mo.Zone.Description : "",
                Miles = mo.MaterialOrderItems.Sum(a => a.MaterialJobItems.Sum(b => b.MaterialJob.Miles)),
                Items = mo.MaterialOrderItems.Where(moi => !moi.Deleted && (string.IsNullOrEmpty(outletCode) || moi.OutletId.HasValue && moi.Outlet.Code == outletCode) && (string.IsNullOrEmpty(productCode) || moi.ProductId.HasValue && moi.Product.Code == productCode) && (string.IsNullOrEmpty(productTypeCode) || moi.ProductId.HasValue && moi.Product.ProductTypeId.HasValue && moi.Product.ProductType.Code == productTypeCode) && (string.IsNullOrEmpty(locationCode) || moi.OutletId.HasValue && moi.Outlet.LocationId.HasValue && moi.Outlet.Location.Code == locationCode) && moi.MaterialJobItems.Any(mji => mji.MaterialJob.Date.Value.Date == forDate && mji.Deleted == false) && ((userCompanyId.HasValue && retrieveCompanyViaOutletForMaterial && (moi.Outlet != null && moi.Outlet.CompanyId.HasValue)) ? moi.Outlet.CompanyId == userCompanyId : true) && (!hasUserOutlets || moi.OutletId.HasValue && itemOutlets.Contains(moi.OutletId.Value))).Select(moi => new OrderStatusItem
                {
                    Id = mo.Id,
                    OrderNo = mo.OrderNo.Value.ToString(),
                    CustomerOrderNo = mo.CustOrderNo,
                    OutletCode = moi.OutletId.HasValue ? moi.Outlet.Code : "",
                    ProductCode = moi.ProductId.HasValue ? moi.Product.Code : "",
                    ProductDescription = moi.ProductId.HasValue ? moi.Product.Description : "",
                    Pen = moi.PenId.HasValue ? moi.Pen.Description : "",
                    TimeLoading = moi.MaterialJobItems.Where(mji => !mji.Deleted && mji.MaterialJob.Date.Value.Date == forDate).OrderBy(mji => mji.MaterialJob.Date).FirstOrDefault().MaterialJob.TimeEstZoneRate,
                    TimeReqd = moi.MaterialJobItems.Where(mji => !mji.Deleted && mji.MaterialJob.Date.Value.Date == forDate).OrderBy(mji => mji.MaterialJob.Date).FirstOrDefault().MaterialJob.Time,
                    QtyReqd = moi.QtyReqd,
                    TotalOrderedForDate = moi.MaterialJobItems.Where(mji => !mji.Deleted && mji.MaterialJob.Date.Value.Date == forDate).Sum(mji => mji.Qty),
                    TotalScheduledForDate = moi.MaterialJobItems.Where(mji=> !mji.Deleted && mji.MaterialJob.Date.Value.Date == forDate && mji.MaterialJob.VehicleScheduleId.HasValue && mji.MaterialJob.Status != (int)MaterialJob.JobStates.DeliveryComplete).Sum(mji=> mji.Qty) ?? 0,
                    TotalCompletedForDate = moi.MaterialJobItems.Where(mji => !mji.Deleted && mji.MaterialJob.Date.Value.Date == forDate && mji.MaterialJob.Status == (int)MaterialJob.JobStates.DeliveryComplete).Sum(mji => mji.QtyRecorded ?? mji.Qty) ?? 0,
                    TotalCompletedForDateMobile = moi.MaterialJobItems.Where(mji => !mji.Deleted && mji.MaterialJob.Date.Value.Date == forDate && mji.MaterialJob.StatusMobile == (int)MaterialJob.MobileStates.Finished).Sum(mji => mji.QtyRecorded ?? mji.Qty),
                    TotalOrdered = moi.MaterialJobItems.Where(mji => mji.MaterialJob.Status != (int)MaterialJob.JobStates.Cancelled && mji.MaterialJob.Status != (int)MaterialJob.JobStates.UserCancelled && mji.MaterialJob.Status != (int)MaterialJob.JobStates.Completed && !mji.Deleted).Sum(mji => mji.Qty),
                    TotalScheduled = moi.MaterialJobItems.Where(mji => !mji.Deleted && mji.MaterialJob.VehicleScheduleId.HasValue && mji.MaterialJob.Status != (int)MaterialJob.JobStates.DeliveryComplete).Sum(mji => mji.Qty) ?? 0,
                    TotalCompleted = moi.MaterialJobItems.Where(mji => !mji.Deleted && mji.MaterialJob.Status == (int)MaterialJob.JobStates.DeliveryComplete).Sum(mji => mji.QtyRecorded ?? mji.Qty) ?? 0

                }).ToList()
            }).GroupBy(d => new
            {
                d.AccountNo,
                d.AccountName,
                d.AddressName,
                d.AddressLine1,
                d.AddressLine2,
                d.AddressLine3,
                d.AddressLine4,
                d.Postcode,
                d.ZoneCode,
                d.ZoneName,
                d.Miles

            }).Select(s => new OrderStatus
            {
                AccountNo = s.Key.AccountNo,
                AccountName = s.Key.AccountName,
                AddressName = s.Key.AddressName,
                AddressLine1 = s.Key.AddressLine1,
                AddressLine2 = s.Key.AddressLine2,
                AddressLine3 = s.Key.AddressLine3,
                AddressLine4 = s.Key.AddressLine4,
                Postcode = s.Key.Postcode,
                ZoneCode = s.Key.ZoneCode,
                ZoneName = s.Key.ZoneName,
                Miles = s.Key.Miles,
                Items = s.SelectMany(a => a.Items).GroupBy(g => new
                {
                    g.Id,
                    g.OrderNo,
                    g.CustomerOrderNo,
                    g.OutletCode,
                    g.ProductCode,
                    g.ProductDescription,
                    g.Pen,
                    g.TimeLoading,
                    g.TimeReqd,
                    g.QtyReqd
                }).Select(ss => new OrderStatusItem
                {
                    Id = ss.Key.Id,
                    OrderNo = ss.Key.OrderNo,
                    CustomerOrderNo = ss.Key.CustomerOrderNo,
                    OutletCode = ss.Key.OutletCode,
                    ProductCode = ss.Key.ProductCode,
                    ProductDescription = ss.Key.ProductDescription,
                    Pen = ss.Key.Pen,
                    TimeLoading = ss.Key.TimeLoading,
                    TimeReqd = ss.Key.TimeReqd,
                    QtyReqd = ss.Key.QtyReqd,
                    TotalOrderedForDate = ss.Sum(x => x.TotalOrderedForDate),
                    TotalScheduledForDate = ss.Sum(x => x.TotalScheduledForDate),
                    TotalCompletedForDate = ss.Sum(x => x.TotalCompletedForDate),
                    TotalOutstandingForDate = ss.Sum(x => x.TotalOrderedForDate - (x.TotalScheduledForDate + x.TotalCompletedForDate)),
                    TotalOrdered = ss.Sum(x => x.TotalOrdered),
                    TotalScheduled = ss.Sum(x => x.TotalScheduled),
                    TotalCompleted = ss.Sum(x => x.TotalCompleted),
                    TotalOutstanding = ss.Sum(x => x.TotalOrdered - (x.TotalScheduled + x.TotalCompleted)),
                    TotalCompletedForDateMobile = ss.Sum(x => x.TotalCompletedForDateMobile)
                }).ToList()
        }).OrderBy(o=> o.AccountNo).ThenBy(o=> o.AddressName);
            // Returned unexecuted and ordered by account number, then address name, so callers can
            // add paging or further filters before it runs.
            return query;
        }
    }
}
