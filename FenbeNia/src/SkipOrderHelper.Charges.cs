/*
 * Static helpers on the partial SkipOrderHelper class read and soft-delete order charges and look
 * up orders, all through a ZalroniaDataContext the caller passes in. Deleting a charge sets a flag
 * instead of removing the row, saves, and then writes a log entry tied to the order's account and
 * address. The charge listing turns live charges into ExtraCharge rows. After each non-deleted
 * "permit" charge it adds the extension permits that point at that charge's permit. Only
 * GetOrderFromOrderNo skips deleted orders among the lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using Core = Zalronia.Core;

namespace FenbeNia
{
    public partial class SkipOrderHelper
    {
        /// <summary>
        /// Marks an order charge as deleted and logs the deletion against its order.
        /// </summary>
        /// <param name="skipOrderChargeId"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void DeleteSkipOrderCharge(long skipOrderChargeId, string user, ZalroniaDataContext dc)
        {

            // Only a charge not already deleted matches, so repeating the call for the same id
            // changes nothing and writes no log entry.
            SkipOrderCharge skipOrderCharge = dc.SkipOrderCharges.Where(a => a.Deleted == false && a.Id == skipOrderChargeId).FirstOrDefault();
            if (skipOrderCharge != null)
            {
                skipOrderCharge.Deleted = true;
                skipOrderCharge.LastModified = DateTime.Now;
                skipOrderCharge.LastModifiedBy = user;
                // Changes are submitted before the log entry is written, and LogHelper.Log
                // receives the same context.
                dc.SubmitChanges();

                // The fourth placeholder is the charge id; a missing product, unit or outlet is
                // shown as fixed text instead of a code.
                string description = String.Format("Deleted Order Charge for {0}, {1}, {2}, {3}",
                    skipOrderCharge.Product != null ? skipOrderCharge.Product.Code : "no product",
                    skipOrderCharge.UnitOfSale != null ? skipOrderCharge.UnitOfSale.Code : "no unit",
                    skipOrderCharge.Outlet != null ? skipOrderCharge.Outlet.Code : "no outlet", skipOrderCharge.Id);
                // The logged reference is the order id, or the charge id when the charge has no
                // order.
                LogHelper.Log(
                   Core.LogAction.Update_,
                   description,
                   skipOrderCharge.SkipOrder.AccountId,
                   skipOrderCharge.SkipOrder.AddressId,
                   System.Convert.ToString(skipOrderCharge.SkipOrder != null ? skipOrderCharge.SkipOrder.Id : skipOrderChargeId),
                   LogType.SkipOrder,
                   dc
                   );
            }
        }


        /// <summary>
        /// Only non-deleted charges are returned, and no ordering is applied.
        /// </summary>
        public static List<long> GetSkipOrderChargeIdList(long orderId, ZalroniaDataContext dc)
        {
            return (from soc in dc.SkipOrderCharges
                    where soc.OrderId == orderId && soc.Deleted == false
                    select soc.Id).ToList();
        }

        /// <summary>
        /// Returns a list of OrderCharges for a given order id for view and possible update in view. When copying routines we ignore the permit charges as these would have been created 
        /// with the WIN FWD Job and not the routine!
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="allowCopyPermit"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static List<ExtraCharge> GetSkipOrderCharges(long orderId, bool copyRoutine, bool showHidden, bool allowCopyPermit, ZalroniaDataContext dc)
        {
            // Passes onlyPermits as false, so that filter lets every charge type through.
            return GetSkipOrderCharges(orderId, copyRoutine, showHidden, allowCopyPermit, false, dc);
        }

        public static List<ExtraCharge> GetSkipOrderCharges(long orderId, bool copyRoutine, bool showHidden, bool allowCopyPermit, bool onlyPermits, ZalroniaDataContext dc)
        {
            List<ExtraCharge> extraChargesList = new List<ExtraCharge>();

            // When copyRoutine is true and allowCopyPermit is false, charges coded "permit" or
            // "pe" in any case are excluded, and so are charges with no product. Hidden charges
            // are kept only with showHidden, and onlyPermits keeps just those two codes. For
            // example, copyRoutine true with allowCopyPermit false drops a "PERMIT" charge.
            // PermitId and PermitDeleted come from the charge's first linked permit.
            List<ExtraCharge> properChargesList = dc.SkipOrderCharges.Where(a => a.Deleted == false && a.OrderId == orderId &&
                (!allowCopyPermit && copyRoutine ? (a.Product != null && a.Product.Code.ToLower() != "permit" && a.Product.Code.ToLower() != "pe") : true) &&
                (showHidden ? true : a.Hidden == false) && (onlyPermits ? (a.Product != null && (a.Product.Code.ToLower() == "permit" || a.Product.Code.ToLower() == "pe")) : true))
                .Select(a => new ExtraCharge()
                {
                    Id = a.Id,
                    Product = a.Product != null ? a.Product.Code : "",
                    Unit = a.UnitOfSaleId != null ? a.UnitOfSale.Code : "",
                    Outlet = a.OutletId != null ? a.Outlet.Code : "",
                    Lookup = a.LookupCode,
                    Ref = a.Ref,
                    Qty = a.Qty,
                    PPU = String.Format("{0:C}", a.PPU),
                    CHPPU = String.Format("{0:C}", a.CHPPU),
                    TotalValue = a.Total,
                    wdc = dc,
                    PermitId = a.Permits.FirstOrDefault().Id,
                    DateValue = a.AssociatedDate,
                    OrderId = orderId,
                    CopyMode = copyRoutine,
                    BuyOrSell = a.BuyOrSell,
                    PermitDeleted = a.Permits.FirstOrDefault().Deleted,
                    PeriodicChargeType = a.PeriodicChargeType
                }).ToList();

            foreach (ExtraCharge item in properChargesList)
            {
                // Only the "permit" code, in any case, is expanded; "pe" charges fall to the else
                // branch and are added unchanged.
                if (item.Product.ToLower() == "permit")
                {
                    // A permit charge whose linked permit is flagged deleted is left out entirely,
                    // together with its extensions.
                    if (!item.PermitDeleted.HasValue || item.PermitDeleted == false)
                    {
                        extraChargesList.Insert(extraChargesList.Count, item);

                        if (item.PermitId != null)
                        {
                            // The same "block" or "none" value drives both the edit and the delete
                            // setting.
                            string hideEdit = PermitHelper.CanEditPermit(item.PermitId.Value, dc) ? "block" : "none";
                            item.EnableEdit = hideEdit;
                            item.EnableDelete = hideEdit;
                        }


                        
                        // Extensions are non-deleted permits whose ExtensionPermitId equals this
                        // permit's id, sorted by earliest ToDate and then by Id. Their Id is a
                        // permit id, not a charge id, and edit and delete are both off. Total is
                        // OverridePrice if set, otherwise the area's Charge1, otherwise null.
                        List<ExtraCharge> PEs = dc.Permits.Where(a => a.Deleted == false && a.ExtensionPermitId == item.PermitId)
                            .OrderBy(a => a.ToDate)
                            .ThenBy(a => a.Id)
                            .Select(a => new ExtraCharge()
                            {
                                Id = a.Id,
                                Product = "PE",
                                Unit = "",
                                Lookup = a.PermitArea != null ? a.PermitArea.AuthorizedBy : "",
                                Ref = a.Ref,
                                Qty = null,
                                PPU = "",
                                CHPPU = "",
                                TotalValue = a.OverridePrice != null ? a.OverridePrice.Value : a.PermitArea != null ? a.PermitArea.Charge1 : null,
                                EnableDelete = "none",
                                EnableEdit = "none",
                                DateValue = a.ToDate,
                                PermitId = a.Id,
                                OrderId = orderId
                            }).ToList();

                        // Appending at the end places each permit charge directly before its own
                        // extensions.
                        extraChargesList.InsertRange(extraChargesList.Count, PEs);
                    }
                }
                else
                {
                    extraChargesList.Insert(extraChargesList.Count, item);
                }
            }

            return extraChargesList;
        }

        /// <summary>
        /// Deleted orders are matched too, unlike in GetOrderFromOrderNo.
        /// </summary>
        public static long? GetOrderIdFromOrderNo(string orderNo, ZalroniaDataContext dc)
        {
            SkipOrder skipOrder = dc.SkipOrders.Where(x => x.OrderNo == orderNo).FirstOrDefault();

            if (skipOrder != null)
                return skipOrder.Id;
            return null;
        }

        public static long? GetOrderIdFromJobId(long jobId, ZalroniaDataContext dc)
        {
            // The projection is a non-nullable long, so when no job has this id the result is 0,
            // not null.
            return dc.SkipJobs.Where(x => x.Id == jobId).Select(x => x.SkipOrder.Id).FirstOrDefault();
        }

        public static SkipOrder GetOrderFromId(long id, ZalroniaDataContext dc)
        {
            // Deleted orders are returned as well; the result is null when no order has this id.
            return dc.SkipOrders.Where(x => x.Id == id).FirstOrDefault();
        }

        public static string GetOrderNoFromId(long id, ZalroniaDataContext dc)
        {
            return dc.SkipOrders.Where(x => x.Id == id).Select(x => x.OrderNo).FirstOrDefault();
        }

        public static SkipOrder GetOrderFromOrderNo(string orderNo, ZalroniaDataContext dc)
        {
            // Only a non-deleted order matches.
            return dc.SkipOrders.Where(x => x.OrderNo == orderNo && x.Deleted == false).FirstOrDefault();
        }
    }
}
