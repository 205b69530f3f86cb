/*
 * Soft-deletes a material order: after a deletability check it marks and stamps the row, saves it,
 * removes any enabled recurrence, sends the deletion to the web portal when both the account and
 * the configuration allow it, and writes a log entry.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Linq;
using FenbeNia.External.WebPortal;
using Zalronia.Core;
using Zalronia.DataBase;
using RenbeTix;

namespace FenbeNia
{
    public partial class MaterialOrderHelper
    {
        public static void DeleteMaterialOrder(long orderId, string user, ZalroniaDataContext dc, ZalroniaSchedulerDataContext sdc)
        {

            // If the check fails or no order matches the id, the method returns without doing
            // anything and raises no error.
            if (IsOrderDeletable(orderId, dc))
            {
                MaterialOrder order = dc.MaterialOrders.Where(a => a.Id == orderId).FirstOrDefault();
                if (order != null)
                {
                    order.Deleted = true;
                    order.Status = (int)Zalronia.Core.Modules.Material.OrderStatusType.Deleted;
                    order.LastModified = DateTime.Now;
                    order.LastModifiedBy = user;
                    // Changes are saved before the recurrence, portal and log steps, so the order
                    // stays deleted even if one of those later calls throws.
                    dc.SubmitChanges();

                    if (order.Recurrence != null
                        && order.Recurrence.Enabled)
                    {
                        ReportSchedulesHelper.DeleteRecurrence(order.Recurrenceid, null, user, dc, sdc);
                    }
                    

                    if (order.Account != null
                        && order.Account.WebEnabled
                        && AppConfig.Value.WebPortalEnabled)
                        WebPortalHelper.SendMaterialOrder(orderId, user, true, dc, null);


                    LoggedDataHelper.Log(LogAction.Deleted, "Material Order " + order.OrderNo + " deleted id " + order.Id, order.AccountId, order.AddressId, order.Id.ToString(), LogType.Order, dc, true);

                }
            }

        }
    }
}
