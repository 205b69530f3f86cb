using System;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Modules.RMC
{
    public partial class RMCJobHelper
    {
        /// <summary>
        /// A job's details for the operations and weighbridge screens.
        /// </summary>
        public static OperationsHelper.JobDetailsOut GetJobDetails(long jobId, ZalroniaDataContext dc)
        {
            var output = new OperationsHelper.JobDetailsOut();
            var job = dc.RMCJobs.FirstOrDefault(a => a.Id == jobId);
            if (job == null)
            {
                return output;
            }

            var order = job.RMCOrder;
            output.Id = job.Id;
            output.TicketNo = job.TicketNo;
            output.Type = OperationJobType.RMC;
            output.DeliveryDate = job.Date;
            output.Time = job.Time.HasValue ? job.Time.Value.ToShortTimeString() : "";
            output.ShortNotes = job.ShortNotes;
            output.Notes = job.Notes;
            output.CustOrderNo = !string.IsNullOrEmpty(job.CustOrderNo) ? job.CustOrderNo : (order != null ? order.CustOrderNo : "");
            output.OutletCode = job.Outlet != null ? job.Outlet.Code : "";
            output.TippOutletId = job.TippOutletId;
            output.Vehicle = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : job.Vehicle;
            output.Driver = !string.IsNullOrEmpty(job.DriverHandheldActual) ? job.DriverHandheldActual : job.Driver;
            output.Haulier = job.Supplier != null ? job.Supplier.Code : "";
            output.PaymentNett = string.Format("{0:C}", job.PaymentNett ?? 0);
            output.PaymentVatt = string.Format("{0:C}", job.PaymentVatt ?? 0);
            output.PaymentTotal = string.Format("{0:C}", job.PaymentTotal ?? 0);
            output.TimeComplete = job.TimeComplete.HasValue ? job.TimeComplete.Value.ToString() : "";
            output.TimeEnRoute = job.TimeOnRouteToDeliver.HasValue ? job.TimeOnRouteToDeliver.Value.ToString() : "";
            output.TimeOnSite = job.TimeOnDeliverSite.HasValue ? job.TimeOnDeliverSite.Value.ToString() : "";
            output.TimeStart = job.TimeStartPour.HasValue ? job.TimeStartPour.Value.ToString() : "";
            output.TimeStop = job.TimeStopPour.HasValue ? job.TimeStopPour.Value.ToString() : "";

            if (order != null)
            {
                output.OrderId = order.Id;
                output.OrderNo = Convert.ToString(order.OrderNo);
                output.OrderDate = order.Date.HasValue ? order.Date.Value.ToShortDateString() : "";
                output.IsCash = order.CashSale;
                output.AccountId = order.AccountId;
                output.AccountCode = order.Account != null ? order.Account.AccountNo : "";
                output.AccountName = order.Account != null ? order.Account.Name : "";
                output.DeliveryAddressId = order.AddressId;
                output.DeliveryAddressCode = order.DeliveryAddressNo;
                output.DeliveryAddressName = order.DeliveryAddressName;
                output.DeliveryAddressCounty = order.DeliveryAddressCounty;
                output.DeliveryAddressPostcode = order.DeliveryAddressPostcode;
                output.DeliveryLatitude = order.Latitude;
                output.DeliveryLongitude = order.Longitude;
                output.ContactName = order.ContactName;
                output.ContactTel = order.ContactTel;
                output.ContactEmail = order.ContactEmail;
                output.Zone = order.Zone != null ? order.Zone.Code : "";
            }

            int sortOrder = 0;
            foreach (var item in job.RMCJobItems.Where(a => !a.Deleted))
            {
                output.JobItems.Add(new OperationsHelper.JobItemsDetailsOut
                {
                    ProductCode = item.Product != null ? item.Product.Code : "",
                    ProductDesc = item.Product != null ? item.Product.Description : "",
                    Qty = item.Qty ?? 0,
                    Quantity = Convert.ToString(item.Qty ?? 0),
                    Pen = item.Pen != null ? item.Pen.Code : "",
                    UnitCode = item.UnitOfSale != null ? item.UnitOfSale.Code : "",
                    UnitDesc = item.UnitOfSale != null ? item.UnitOfSale.Description : "",
                    SortOrder = sortOrder++
                });
            }

            output.ItemCount = output.JobItems.Count;
            var first = output.JobItems.FirstOrDefault();
            if (first != null)
            {
                output.Product = first.ProductDesc;
                output.ProductCode = first.ProductCode;
                output.Unit = first.UnitCode;
                output.Pen = first.Pen;
            }

            return output;
        }

        /// <summary>
        /// Puts the job at the given place in its vehicle's run. IsMobile tells the caller to send
        /// the new order to the handheld.
        /// </summary>
        public static OperationsHelper.JobReOrderOut ChangeJobOrder(long jobId, int order, string user, ZalroniaDataContext dc)
        {
            var ret = new OperationsHelper.JobReOrderOut { IsOrdered = false };
            var job = dc.RMCJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            if (job == null)
            {
                return ret;
            }

            job.VehicleScheduleOrder = order;
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;
            dc.SubmitChanges();

            ret.IsOrdered = true;
            ret.IsMobile = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && job.VehicleSchedule.Vehicle.IsMobile;
            return ret;
        }
    }
}
