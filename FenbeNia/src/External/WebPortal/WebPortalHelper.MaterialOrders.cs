/*
 * Turns material orders, order items, material jobs and job items into flat records of named
 * string values and queues each one for the web portal through SaveToQue. Each Send method takes
 * either an id or an entity that is already loaded. When no entity is passed, it loads one by id
 * from the data context. If nothing matches, it returns without queuing anything.
 * CreateHeaderSection starts every record, keyed by the entity id and a record tag, and the named
 * fields are appended in order. Orders can cascade to their items, and jobs to their job items; a
 * completed job may instead be deferred by a setting into a scheduled message.
 */
using System;
using System.Linq;
using Zalronia.Core.External;
using System.Data.Entity;
using System.Data;
using Zalronia.DataBase;
using Zalronia.Core;
using System.Web;
using Core = Zalronia.Core;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {
        #region Material-Orders
        /// <summary>
        /// Queues one material order for the portal, and optionally all of its order items after
        /// it. Passing a tracked order skips the lookup; otherwise orderId is used, and an unknown
        /// id queues nothing.
        /// </summary>
        public static void SendMaterialOrder(long orderId, string wscreatedby, bool sendOutAssociatedItems, ZalroniaDataContext dc, MaterialOrder order = null)
        {
            if (order == null)
            {
                // FirstOrDefault returns null for an unknown id, which the following check turns
                // into a silent no-op.
                order = dc.MaterialOrders.Where(a => a.Id == orderId).FirstOrDefault();
            }
            if (order != null)
            {
                // The linked address is queued before the order record, so it sits ahead of the
                // order in the queue that carries addresswid.
                if (order.Address != null)
                    SendAddress(order.AddressId.Value, wscreatedby, dc, order.Address);
                ExchangeItem ei = CreateHeaderSection(order.Id, "matorder", DataType.Normal);
                ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = order.Id.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "orderno", Value = order.OrderNo.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "accountwid", Value = order.AccountId.ToString() });
                // Nullable ids go through Nullable.ToString, which yields an empty string rather
                // than throwing when unset, so a missing address or outlet arrives as "".
                ei.Items.Add(new ExchangeRecordItem { Name = "addresswid", Value = order.AddressId.ToString() });
                // Lookups such as zone, area and SIC code send only their Code, falling back to ""
                // when the related row is absent.
                ei.Items.Add(new ExchangeRecordItem { Name = "zone", Value = order.Zone != null ? order.Zone.Code : "" });
                ei.Items.Add(new ExchangeRecordItem { Name = "area", Value = order.AreaCode != null ? order.AreaCode.Code : "" });
                ei.Items.Add(new ExchangeRecordItem { Name = "outletwid", Value = order.OutletId.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "orderedby", Value = order.OrderedBy });
                ei.Items.Add(new ExchangeRecordItem { Name = "orderedbyemail", Value = order.OrderedByEmail });
                ei.Items.Add(new ExchangeRecordItem { Name = "orderedbytel", Value = order.OrderedByTel });
                ei.Items.Add(new ExchangeRecordItem { Name = "addressno", Value = order.DeliveryAddressNo });
                ei.Items.Add(new ExchangeRecordItem { Name = "addressname", Value = order.DeliveryAddressName });
                ei.Items.Add(new ExchangeRecordItem { Name = "address1", Value = order.DeliveryAddressLine1 });
                ei.Items.Add(new ExchangeRecordItem { Name = "address2", Value = order.DeliveryAddressLine2 });
                ei.Items.Add(new ExchangeRecordItem { Name = "address3", Value = order.DeliveryAddressLine3 });
                ei.Items.Add(new ExchangeRecordItem { Name = "contact", Value = order.ContactName });
                ei.Items.Add(new ExchangeRecordItem { Name = "contacttel", Value = order.ContactTel });
                ei.Items.Add(new ExchangeRecordItem { Name = "contactemail", Value = order.ContactEmail });
                ei.Items.Add(new ExchangeRecordItem { Name = "contactemailsend", Value = order.ContactEmailSend.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "town", Value = order.DeliveryAddressLine4 });
                ei.Items.Add(new ExchangeRecordItem { Name = "postcode", Value = order.DeliveryAddressPostcode });
                ei.Items.Add(new ExchangeRecordItem { Name = "siccode", Value = order.SicCode != null ? order.SicCode.Code : "" });
                // The date is written with the current culture's default DateTime format, so the
                // text depends on the server's regional settings.
                ei.Items.Add(new ExchangeRecordItem { Name = "datestart", Value = order.Date == null ? "" : order.Date.Value.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "custorderno", Value = order.CustOrderNo });
                // A null job count becomes an empty string; otherwise the count is written as
                // plain digits, for example 5 becomes "5".
                ei.Items.Add(new ExchangeRecordItem { Name = "custordernotranscount", Value = order.CustOrderNoExpiresJobCount == null ? "" : order.CustOrderNoExpiresJobCount.Value.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = order.Deleted.ToString() });
                // Convert.ToString returns an empty string for a null value, so these flags never
                // throw when unset.
                ei.Items.Add(new ExchangeRecordItem { Name = "status", Value = Convert.ToString(order.Status) });
                ei.Items.Add(new ExchangeRecordItem { Name = "fixedoutlet", Value = Convert.ToString(order.FixedOutlet) });
                ei.Items.Add(new ExchangeRecordItem { Name = "emailupdates", Value = Convert.ToString(order.EmailUpdates) });
                ei.Items.Add(new ExchangeRecordItem { Name = "ishaulage", Value = Convert.ToString(order.IsHaulage) });
                ei.Items.Add(new ExchangeRecordItem { Name = "ispartLoad", Value = Convert.ToString(order.IsPartLoad) });
                ei.Items.Add(new ExchangeRecordItem { Name = "cashsale", Value = Convert.ToString(order.CashSale) });
                ei.Items.Add(new ExchangeRecordItem { Name = "cashrecalc", Value = Convert.ToString(order.CashReCalc) });
                ei.Items.Add(new ExchangeRecordItem { Name = "contactsmssend", Value = Convert.ToString(order.ContactSMSSend) });
                ei.Items.Add(new ExchangeRecordItem { Name = "orderedbysmssend", Value = Convert.ToString(order.OrderedBySMSSend) });
                ei.Items.Add(new ExchangeRecordItem { Name = "fromimport", Value = Convert.ToString(order.FromImport) });
                ei.Items.Add(new ExchangeRecordItem { Name = "ttbc", Value = Convert.ToString(order.TTBC) });
                // Unlike the other ids, supplierwid is omitted entirely when there is no supplier,
                // rather than sent as an empty value.
                if (order.SupplierId != null)
                    ei.Items.Add(new ExchangeRecordItem { Name = "supplierwid", Value = order.SupplierId.ToString() });
                // The order's own id is the queue key, so the header and the key refer to the same
                // row.
                SaveToQue(Core.External.TargetType.WebPortal, ei, order.Id.ToString(), wscreatedby, dc);

                if (sendOutAssociatedItems)
                {
                    // ToList takes a snapshot of the items before the loop, and each loaded item
                    // is passed in so SendMaterialOrderItem does not query it again.
                    foreach (MaterialOrderItem ci in order.MaterialOrderItems.ToList())
                    {
                        SendMaterialOrderItem(ci.Id, wscreatedby, dc, ci);
                    }
                }
            }
        }
        /// <summary>
        /// Queues a single material order item, loading it by id when no entity is given; an
        /// unknown id queues nothing.
        /// </summary>
        public static void SendMaterialOrderItem(long orderItemId, string wscreatedby, ZalroniaDataContext dc, MaterialOrderItem oi = null)
        {
            if (oi == null)
            {
                oi = dc.MaterialOrderItems.Where(a => a.Id == orderItemId).FirstOrDefault();
            }
            if (oi != null)
            {
                ExchangeItem ei = CreateHeaderSection(oi.Id, "matorderitem", DataType.Normal);
                ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = oi.Id.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "materialorderwid", Value = oi.MaterialOrderId.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "productwid", Value = oi.ProductId.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "outletwid", Value = oi.OutletId.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "qty", Value = oi.QtyReqd.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "unitprice", Value = oi.UnitPrice.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "nett", Value = oi.Nett.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "vat", Value = oi.Vat.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "total", Value = oi.Total.ToString() });
                // The unit code is read through UnitOfSale only when UnitId is set; otherwise unit
                // is sent as "".
                ei.Items.Add(new ExchangeRecordItem { Name = "unit", Value = oi.UnitId != null ? oi.UnitOfSale.Code : "" });
                ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = oi.Deleted.ToString() });
                SaveToQue(Core.External.TargetType.WebPortal, ei, oi.Id.ToString(), wscreatedby, dc);
            }
        }

        #endregion

        #region MaterialJob
        /// <summary>
        /// Queues a material job, or defers it. A completed job is turned into a scheduled message
        /// when the delay setting is non-empty and not "0", unless byPassOffsetSend is true.
        /// Otherwise the job is queued at once, optionally followed by its job items.
        /// </summary>
        public static void SendMaterialJob(long materialJobId, string wscreatedby, bool sendOutAssociatedItems, bool byPassOffsetSend, ZalroniaDataContext dc, MaterialJob job = null)
        {
            if (job == null)
            {
                job = dc.MaterialJobs.Where(a => a.Id == materialJobId).FirstOrDefault();
            }
            if (job != null)
            {
                // The setting holds a whole number of hours to wait. Convert.ToInt32 below throws
                // if it is not numeric.
                string jobSend = SettingsHelper.LoadSetting("webportaldelaysendmaterialjob", dc);
                // All four conditions must hold to defer. A bypass flag, a status other than
                // Complete, or an empty or "0" setting makes the job go out immediately.
                if (!byPassOffsetSend && job.Status == (int)JobStatusType.Complete && !string.IsNullOrEmpty(jobSend) && jobSend != "0")
                {
                    // With the setting at "3", a job completed now gets SendDateTime set to the
                    // current time plus 3 hours. Identifier and Table record which job to send
                    // later.
                    var ss = new ScheduledExternalMsg { Identifier = materialJobId.ToString(), Table = "matjob", SendDateTime = DateTime.Now.AddHours(Convert.ToInt32(jobSend)), Type = 2, Created = DateTime.Now, CreatedBy = wscreatedby };
                    dc.ScheduledExternalMsgs.InsertOnSubmit(ss);
                    // The scheduled row is committed immediately. In this branch no exchange
                    // record is queued and no job items are sent.
                    dc.SubmitChanges();
                }
                else
                {
                    ExchangeItem ei = CreateHeaderSection(job.Id, "matjob", DataType.Normal);
                    ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = job.Id.ToString() });
                    ei.Items.Add(new ExchangeRecordItem { Name = "orderwid", Value = job.MaterialOrderId.ToString() });
                    ei.Items.Add(new ExchangeRecordItem { Name = "ticketno", Value = job.TicketNo.ToString() });
                    ei.Items.Add(new ExchangeRecordItem { Name = "outletwid", Value = job.OutletId.ToString() });
                    // A scheduled job takes its date from the vehicle schedule. Otherwise it uses
                    // the job's own Date, or "" when that is null.
                    ei.Items.Add(new ExchangeRecordItem { Name = "date", Value = job.VehicleScheduleId != null ? job.VehicleSchedule.Date.ToString() : (job.Date == null ? "" : job.Date.ToString()) });
                    // The time is only sent when a date exists, so a job without a date gets an
                    // empty time here.
                    ei.Items.Add(new ExchangeRecordItem { Name = "time", Value = job.Date == null ? "" : job.Time });
                    // The vehicle registration comes from the scheduled vehicle when a schedule is
                    // linked; otherwise the free-text Vehicle value is used.
                    ei.Items.Add(new ExchangeRecordItem { Name = "vehicle", Value = job.VehicleScheduleId != null ? job.VehicleSchedule.Vehicle.Registration : job.Vehicle });
                    // With a schedule linked, the driver comes from the scheduled vehicle's
                    // driver. If that vehicle has no driver, or there is no schedule at all, the
                    // job's own Driver text is used.
                    ei.Items.Add(new ExchangeRecordItem { Name = "driver", Value = job.VehicleScheduleId != null ? (job.VehicleSchedule.Vehicle.Driver != null ? job.VehicleSchedule.Vehicle.Driver.Name : job.Driver) : job.Driver });
                    ei.Items.Add(new ExchangeRecordItem { Name = "status", Value = job.Status.ToString() });
                    ei.Items.Add(new ExchangeRecordItem { Name = "time", Value = job.Time });
                    ei.Items.Add(new ExchangeRecordItem { Name = "custorderno", Value = job.CustOrderNo });
                    ei.Items.Add(new ExchangeRecordItem { Name = "paymenttype", Value = job.PaymentType.ToString() });
                    ei.Items.Add(new ExchangeRecordItem { Name = "paymenttotal", Value = job.PaymentTotal.ToString() });
                    ei.Items.Add(new ExchangeRecordItem { Name = "paymentnett", Value = job.PaymentNett.ToString() });
                    ei.Items.Add(new ExchangeRecordItem { Name = "paymentvatt", Value = job.PaymentVatt.ToString() });
                    ei.Items.Add(new ExchangeRecordItem { Name = "notes", Value = job.Notes });
                    ei.Items.Add(new ExchangeRecordItem { Name = "shortnotes", Value = job.ShortNotes });
                    ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = job.Deleted.ToString() });
                    // Weighbridge time and tipping outlet are added only when a linked weighbridge
                    // job exists and is Complete. For any other state these fields are left out
                    // entirely, not sent as empty values.
                    if (job.WeighbridgeJob != null && job.WeighbridgeJob.Status == (int)JobStatusType.Complete)
                    {
                        // Convert.ToString uses the current culture's default format for the
                        // weighbridge date.
                        ei.Items.Add(new ExchangeRecordItem { Name = "wbtime", Value = job.WeighbridgeJob.Date != null ? Convert.ToString(job.WeighbridgeJob.Date) : "" });
                        ei.Items.Add(new ExchangeRecordItem { Name = "tippoutlet", Value = job.WeighbridgeJob.OutletId != null ? job.WeighbridgeJob.Outlet.Code : "" });
                    }
                    // The site and route timestamps are converted with Convert.ToString, so null
                    // values become "" instead of raising an error.
                    ei.Items.Add(new ExchangeRecordItem { Name = "timeoncollectsite", Value = Convert.ToString(job.TimeOnCollectSite) });
                    ei.Items.Add(new ExchangeRecordItem { Name = "timeondeliversite", Value = Convert.ToString(job.TimeOnDeliverSite) });
                    ei.Items.Add(new ExchangeRecordItem { Name = "timeonroutetodeliver", Value = Convert.ToString(job.TimeOnRouteToDeliver) });
                    ei.Items.Add(new ExchangeRecordItem { Name = "timeonroutetocollect", Value = Convert.ToString(job.TimeOnRouteToCollect) });
                    ei.Items.Add(new ExchangeRecordItem { Name = "timedelivered", Value = Convert.ToString(job.TimeDelivered) });
                    ei.Items.Add(new ExchangeRecordItem { Name = "timecomplete", Value = Convert.ToString(job.TimeComplete) });
                    ei.Items.Add(new ExchangeRecordItem { Name = "qty", Value = Convert.ToString(job.Qty) });
                    // The job record is queued before any job items, under the job id as its key.
                    SaveToQue(Core.External.TargetType.WebPortal, ei, job.Id.ToString(), wscreatedby, dc);
                    if (sendOutAssociatedItems)
                    {
                        // ToList takes a snapshot of the items collection before the loop. Only
                        // the item id is passed, so SendMaterialJobItem loads each item again from
                        // the data context.
                        foreach (MaterialJobItem ci in job.MaterialJobItems.ToList())
                        {
                            SendMaterialJobItem(ci.Id, wscreatedby, dc);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Queues one material job item, including its quantities and weights; an unknown id queues
        /// nothing.
        /// </summary>
        public static void SendMaterialJobItem(long materialJobItemId, string wscreatedby, ZalroniaDataContext dc, MaterialJobItem job = null)
        {
            if (job == null)
            {
                job = dc.MaterialJobItems.Where(a => a.Id == materialJobItemId).FirstOrDefault();
            }
            if (job != null)
            {
                ExchangeItem ei = CreateHeaderSection(job.Id, "matjobitem", DataType.Normal);
                ei.Items.Add(new ExchangeRecordItem { Name = "wid", Value = job.Id.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "matjobwid", Value = job.MaterialJobId.ToString() });
                // matorderitemwid links the job item back to the order item sent by
                // SendMaterialOrderItem.
                ei.Items.Add(new ExchangeRecordItem { Name = "matorderitemwid", Value = job.MaterialOrderItemId.ToString() });
                ei.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = job.Deleted.ToString() });
				// The quantity and weight values go through Convert.ToString, so unset values
				// become "" rather than throwing.
				ei.Items.Add(new ExchangeRecordItem { Name = "qty", Value = Convert.ToString(job.Qty) });
				ei.Items.Add(new ExchangeRecordItem { Name = "qtyrecorded", Value = Convert.ToString(job.QtyRecorded) });
				ei.Items.Add(new ExchangeRecordItem { Name = "tareweight", Value = Convert.ToString(job.TareWeight) });
				ei.Items.Add(new ExchangeRecordItem { Name = "grossweight", Value = Convert.ToString(job.GrossWeight) });
				// The field name is nettweight while the value comes from NetWeight; the portal
				// field keeps the double-t spelling.
				ei.Items.Add(new ExchangeRecordItem { Name = "nettweight", Value = Convert.ToString(job.NetWeight) });
				SaveToQue(Core.External.TargetType.WebPortal, ei, job.Id.ToString(), wscreatedby, dc);
            }
        }
		public static void SendRMCJob(long rmcJobId, string wscreatedby, bool sendOutAssociatedItems, bool byPassOffsetSend, ZalroniaDataContext dc, RMCJob job = null)
		{
		}
		public static void SendRMCJobItem(long rmcJobItemId, string wscreatedby, ZalroniaDataContext dc, RMCJobItem job = null)
		{
		}
		#endregion
	}
}
