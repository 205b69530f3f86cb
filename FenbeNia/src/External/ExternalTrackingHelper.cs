/*
 * Turns a skip job, looked up by id, into a set of named string fields and queues it for the
 * tracking target through the inherited CreateHeaderSection and SaveToQue. Each public method
 * follows the same path: it loads the SkipJob from the data context and returns silently if there
 * is none. It then builds a header for the shared table name with a data type that marks the
 * message kind, adds fields, and queues the result keyed by the ticket number. SendJob sends the
 * full record as Normal, SendUpdateStatus sends identity, vehicle, date and status as
 * UpdateStatus, and SendDeAssign and SendDelete send Update messages that always carry status 5.
 */
using Zalronia.Core.External;
using System;
using System.Linq;
using Zalronia.DataBase;
using Core = Zalronia.Core;

namespace FenbeNia.External
{
    /// <summary>
    /// Holds only static methods; the header and queue helpers are reached through ExternalBase, so
    /// no instance is needed.
    /// </summary>
    public class ExternalTrackingHelper : ExternalBase
    {
        /// <summary>
        /// Table name passed to CreateHeaderSection by all four methods, so every message built
        /// here names the same table.
        /// </summary>
        private static string TableName = "fejob";

        /// <summary>
        /// Sends the whole job record. The context must be able to reach the job's SkipOrder,
        /// VehicleSchedule and Vehicle, and an unknown jobId sends nothing.
        /// </summary>
        public static void SendJob(long jobId, string user, ZalroniaDataContext dc)
        {
            // FirstOrDefault yields null for an id with no row, which the next check turns into a
            // silent no-op rather than an exception.
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);
            if (job != null)
            {
                ExchangeItem exchangeItem = CreateHeaderSection(jobId, TableName, DataType.Normal);
                // Both ticketno and ref carry the ticket number, and the same value is the key
                // later given to SaveToQue.
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "ticketno", Value = job.TicketNo.ToString() });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "order", Value = job.VehicleScheduleOrder.ToString() });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "date", Value = job.VehicleSchedule != null ? job.VehicleSchedule.Date.ToString() : job.Date.ToString() }); // As Required when allocated or Date 
                // When the order has no account, the account field is left out entirely rather
                // than sent empty.
                if (job.SkipOrder.Account != null)
                {
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "account", Value = job.SkipOrder.Account.Name });
                }
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "addressname", Value = job.SkipOrder.DeliveryAddressName });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "address1", Value = job.SkipOrder.DeliveryAddressLine1 });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "address2", Value = job.SkipOrder.DeliveryAddressLine2 });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "address3", Value = job.SkipOrder.DeliveryAddressLine3 });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "postcode", Value = job.SkipOrder.DeliveryAddressPostcode });
                // The job's own product code; for a product exchange this is the new side, paired
                // with the order's current product below.
                var newProductCode = ProductHelper.GetProductCode(job.ProductId, dc);
                if (job.IsProductExchange)
                {
                    // Exchange jobs send both codes in one field. With order product "A" and job
                    // product "B" the value is "A to B", and with no order product it becomes " to
                    // B".
                    var oldProductCode = job.SkipOrder.Product != null ? job.SkipOrder.Product.Code : "";
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "product", Value = oldProductCode + " to " + newProductCode });
                }
                else
                {
                    exchangeItem.Items.Add(new ExchangeRecordItem { Name = "product", Value = newProductCode });
                }

                // The job type is sent as the short code SkipJobHelper gives for it.
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "unit", Value = SkipJobHelper.GetShortCodeJobType(job.Type) });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "telno", Value = job.SiteTel });
                // The registration is sent only when the job has a schedule and that schedule has
                // a vehicle; if either is missing, the field is an empty string, not null.
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "vehid", Value = job.VehicleSchedule != null ? job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "": "" });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "ref", Value = job.TicketNo.ToString() });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "note", Value = job.Notes});

                // Maps the stored status to the tracking code: Live and NotSet share 1,
                // Transferred is 2, Complete is 3, Skipped is 5 and Deleted is 6. A status value
                // with no case adds no status field at all.
                switch ((Core.JobStatusType)job.Status)
                {
                    case Core.JobStatusType.Live:
                    case Core.JobStatusType.NotSet:
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "status", Value = "1" }); // Out on Allocation 
                        break;
                    case Core.JobStatusType.Transferred: // Allocated
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "status", Value = "2" }); // In System ie Vehicle outboard
                        break;
                    case Core.JobStatusType.Complete:
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "status", Value = "3" }); // In system Complete
                        break;
                    case Core.JobStatusType.Deleted:
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "status", Value = "6" }); // Delete
                        break;
                    case Core.JobStatusType.Skipped:
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "status", Value = "5" }); // De-attached
                        break;
                }

                // Queued under the ticket number, so every message about the same job shares one
                // key.
                SaveToQue(TargetType.Tracking, exchangeItem, job.TicketNo.ToString(), user, dc);
            }
        }

        /// <summary>
        /// Sends an Update that marks the job as de-allocated. The vehicle and date are sent
        /// exactly as the caller passes them rather than read from the job, and no other job fields
        /// are included.
        /// </summary>
        public static void SendDeAssign(long jobId, string unnasignedVehicle, string unassignedDate, string user, ZalroniaDataContext dc)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);
            if (job != null)
            {
                ExchangeItem exchangeItem = CreateHeaderSection(jobId, TableName, DataType.Update);
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "ticketno", Value = job.TicketNo.ToString() });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "ref", Value = job.TicketNo.ToString() });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "vehid", Value = unnasignedVehicle });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "date", Value = unassignedDate });
                // Always 5 here, whatever the job's stored status is.
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "status", Value = "5" }); // De-allocated
                SaveToQue(TargetType.Tracking, exchangeItem, job.TicketNo.ToString(), user, dc);
            }
        }

        /// <summary>
        /// Sends a short UpdateStatus message with the ticket number, the current vehicle and date
        /// chosen as in SendJob, and the status code.
        /// </summary>
        public static void SendUpdateStatus(long jobId, string user, ZalroniaDataContext dc)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);
            if (job != null)
            {
                ExchangeItem exchangeItem = CreateHeaderSection(jobId, TableName, DataType.UpdateStatus);
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "ticketno", Value = job.TicketNo.ToString() });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "ref", Value = job.TicketNo.ToString() });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "vehid", Value = job.VehicleSchedule != null ? job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "":"" });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "date", Value = job.VehicleSchedule != null ? job.VehicleSchedule.Date.ToString() : job.Date.ToString() });
                // Uses the same mapping as SendJob with Skipped listed before Deleted; the codes
                // are identical, and unmatched statuses again add no status field.
                switch ((Core.JobStatusType)job.Status)
                {
                    case Core.JobStatusType.Live:
                    case Core.JobStatusType.NotSet:
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "status", Value = "1" }); // Out on Allocation 
                        break;
                    case Core.JobStatusType.Transferred: // Allocated
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "status", Value = "2" }); // In System ie Vehicle outboard
                        break;
                    case Core.JobStatusType.Complete:
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "status", Value = "3" }); // In system Complete
                        break;
                    case Core.JobStatusType.Skipped:
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "status", Value = "5" }); // De-attached
                        break;
                    case Core.JobStatusType.Deleted:
                        exchangeItem.Items.Add(new ExchangeRecordItem { Name = "status", Value = "6" }); // delete
                        break;
                }
                SaveToQue(TargetType.Tracking, exchangeItem, job.TicketNo.ToString(), user, dc);
            }
        }

        /// <summary>
        /// Sends an Update with status 5, the same code SendDeAssign uses, not the 6 that the
        /// status switches give for Deleted. Vehicle and date are read from the job as in
        /// SendUpdateStatus.
        /// </summary>
        public static void SendDelete(long jobId, string user, ZalroniaDataContext dc)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);
            if (job != null)
            {
                ExchangeItem exchangeItem = CreateHeaderSection(jobId, TableName, DataType.Update);
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "ticketno", Value = job.TicketNo.ToString() });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "ref", Value = job.TicketNo.ToString() });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "vehid", Value = job.VehicleSchedule != null ? job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "" : "" });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "date", Value = job.VehicleSchedule!=null ? job.VehicleSchedule.Date.ToString() : job.Date.ToString() });
                exchangeItem.Items.Add(new ExchangeRecordItem { Name = "status", Value = "5" }); // De-allocated
                SaveToQue(TargetType.Tracking, exchangeItem, job.TicketNo.ToString(), user, dc);
            }
        }
    }

}
