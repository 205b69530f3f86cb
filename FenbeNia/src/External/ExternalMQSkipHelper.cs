/*
 * Turns skip jobs, payments and weighbridge jobs into ZalroniaLive skip messages and hands them to
 * MobileDeviceHelper for delivery. Each public method loads its record by id from the data context
 * at call time, checks that a target exists, fills one message type, and then either sends it to
 * the vehicle on the job's schedule or broadcasts it to ZalroniaLiveSkips devices. Full ticket
 * lists and ticket updates are built by SkipTicketListV2Helper, while the other messages are
 * filled field by field here. The methods share no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Messaging;
using FenbeNia.Messaging.Shared;
using FenbeNia.Messaging.ZalroniaLive;
using FenbeNia.Messaging.ZalroniaLive.Skips;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.External
{

    /// <summary>
    /// Builds ZalroniaLive skip messages and sends them either to the vehicle on the job's schedule
    /// or to every ZalroniaLiveSkips device.
    /// </summary>
    public class ExternalMQSkipHelper
    {
        public static void SendJob(long skipJobId, string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // When server messages are disabled, the call does nothing and raises no error.
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                SkipJob job = dc.SkipJobs.Where(a => a.Id == skipJobId).FirstOrDefault();
                // All three checks must pass before the VehicleId cast below; if the job is
                // missing or has no scheduled vehicle, the method returns silently.
                if (job != null && job.VehicleSchedule != null && job.VehicleSchedule.VehicleId != null)
                {
                    // The helper takes a list, so the single job is wrapped in a one-item list and
                    // one ticket is sent.
                    List<SkipJob> skips = new List<SkipJob>() { job };
                    Zalronia_ZalroniaLiveSkip_Server_TicketListV2 message = SkipTicketListV2Helper.CreateTicketListV2Message(skips, dc);
                    MobileDeviceHelper.SendMessageToVehicle(message, (long)job.VehicleSchedule.VehicleId, dc, mc);
                }
            }
        }

        public static void UpdateJob(long skipJobId, string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                SkipJob job = dc.SkipJobs.Where(a => a.Id == skipJobId).FirstOrDefault();
                if (job != null && job.VehicleSchedule != null && job.VehicleSchedule.VehicleId != null)
                {
                    // An update carries just this job as a single-ticket update, not a full ticket
                    // list.
                    Zalronia_ZalroniaLiveSkip_Server_UpdateTicket message = SkipTicketListV2Helper.CreateUpdateTicketMessage(job, dc);
                    MobileDeviceHelper.SendMessageToVehicle(message, (long)job.VehicleSchedule.VehicleId, dc, mc);
                }
            }
        }
        /// <summary>
        /// Sent to every ZalroniaLiveSkips device instead of one vehicle, so it works whether or
        /// not the job still has a vehicle schedule. The registration is sent empty and the GUID
        /// null.
        /// </summary>
        public static void SendDeAssign(long JobId, string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // A null message context turns the call into a no-op instead of failing inside the
            // send.
            if (mc != null && MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                SkipJob job = dc.SkipJobs.Where(a => a.Id == JobId).FirstOrDefault();
                if (job != null)
                {
                    Zalronia_ZalroniaLiveSkip_Server_DeAssign message = new Zalronia_ZalroniaLiveSkip_Server_DeAssign();
                    message.CreatedBy = UserName;
                    message.HostId = job.Id;
                    message.SkipJobGUID = null;
                    // The timestamp is the server's local time, not UTC.
                    message.Timestamp = DateTime.Now;
                    message.VehicleRegistration = "";
                    message.TicketNo = job.TicketNo;
                    // The message goes to every device of this application type, not to one
                    // vehicle.
                    MobileDeviceHelper.SendMessageToDevices(message, dc, mc, new ApplicationType[] { ApplicationType.ZalroniaLiveSkips });
                }
            }
        }

        public static void SendPayment(Payment payment, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Sending depends only on the payment's job being scheduled on a vehicle; the
            // messenger-enabled setting is not consulted here.
            if (payment.SkipJob != null && payment.SkipJob.VehicleSchedule != null && payment.SkipJob.VehicleSchedule.VehicleId != null)
            {
                Zalronia_ZalroniaLive_Server_Payment message = new Zalronia_ZalroniaLive_Server_Payment();
                message.ApplicationType = ApplicationType.ZalroniaLiveSkips.ToString();
                // Id holds the skip job's id rather than the payment's, so the device matches the
                // payment to its ticket.
                message.Id = payment.SkipJobId;
                message.TicketNumber = payment.SkipJob.TicketNo;
                // The payment payload is built by PaymentDataHelper from the payment and the data
                // context.
                message.Payment = PaymentDataHelper.CreatePaymentDataFromPayment(payment, dc);
                MobileDeviceHelper.SendMessageToVehicle(message, (long)payment.SkipJob.VehicleSchedule.VehicleId, dc, mc);
            }
        }

        /// <summary>
        /// Sends the same payment payload flagged Deleted to every ZalroniaLiveSkips device, so no
        /// vehicle schedule is needed.
        /// </summary>
        public static void ClearAnExistingPayment(Payment payment, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            Zalronia_ZalroniaLive_Server_Payment message = new Zalronia_ZalroniaLive_Server_Payment();
            message.ApplicationType = ApplicationType.ZalroniaLiveSkips.ToString();
            message.Id = payment.SkipJobId;
            message.Payment = PaymentDataHelper.CreatePaymentDataFromPayment(payment, dc);
            // If the job has no ticket number, TicketNumber is left at its default.
            if (payment.SkipJob.TicketNo != null) { message.TicketNumber = payment.SkipJob.TicketNo; }
            message.Deleted = true;
            MobileDeviceHelper.SendMessageToDevices(message, dc, mc, new ApplicationType[] { ApplicationType.ZalroniaLiveSkips });
        }

        public static void SendUpdateStatus(long JobId, string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null && MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                SkipJob job = dc.SkipJobs.Where(a => a.Id == JobId).FirstOrDefault();
                // A non-empty registration is required here because it is copied into the message.
                if (job != null
                    && job.VehicleSchedule != null
                    && job.VehicleSchedule.Vehicle != null
                    && (!string.IsNullOrEmpty(job.VehicleSchedule.Vehicle.Registration)))
                {
                    Zalronia_ZalroniaLiveSkip_Server_UpdateStatus message = new Zalronia_ZalroniaLiveSkip_Server_UpdateStatus();
                    message.TicketNo = job.TicketNo;
                    message.CreatedBy = UserName;
                    message.Timestamp = DateTime.Now;
                    message.HostId = job.Id;
                    // The stored job status is translated into the mobile app's status value
                    // before sending.
                    message.JobStatus = SkipTicketListV2Helper.GetJobStatusForMobile(job.Status);
                    message.SkipJobGUID = null;
                    message.VehicleRegistration = job.VehicleSchedule.Vehicle.Registration;
                    MobileDeviceHelper.SendMessageToVehicle(message, (long)job.VehicleSchedule.VehicleId, dc, mc);
                }
            }
        }

        public static void SendDeliveryTimeUpdate(long jobid, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null && MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                SkipJob job = dc.SkipJobs.Where(a => a.Id == jobid).FirstOrDefault();
                if (job != null
                    && job.VehicleSchedule != null
                    && job.VehicleSchedule.Vehicle != null
                    && (!string.IsNullOrEmpty(job.VehicleSchedule.Vehicle.Registration)))
                {
                    Zalronia_ZalroniaLiveSkip_Server_DeliveryTimeUpdate message = new Zalronia_ZalroniaLiveSkip_Server_DeliveryTimeUpdate();
                    message.TicketNumber = job.TicketNo;
                    message.HostId = job.Id;
                    // The planned delivery time is taken directly from the job's Time field.
                    message.PlannedDeliveryTime = job.Time;
                    MobileDeviceHelper.SendMessageToVehicle(message, (long)job.VehicleSchedule.VehicleId, dc, mc);
                }
            }
        }

        public static void SendReOrder(long jobId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null && MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                SkipJob job = dc.SkipJobs.Where(a => a.Id == jobId).FirstOrDefault();
                if (job != null
                    && job.VehicleSchedule != null
                    && job.VehicleSchedule.Vehicle != null
                    && (!string.IsNullOrEmpty(job.VehicleSchedule.Vehicle.Registration)))
                {
                    Zalronia_ZalroniaLiveSkip_Server_ReOrder message = new Zalronia_ZalroniaLiveSkip_Server_ReOrder();
                    message.TicketNo = job.TicketNo;
                    message.HostId = job.Id;
                    message.CreatedBy = user;
                    // The timestamp is server local time, taken when the message is built.
                    message.DateTime = DateTime.Now;
                    message.VehicleRegistration = job.VehicleSchedule.Vehicle.Registration;
                    // The job's current VehicleScheduleOrder value is sent so the device receives
                    // the job's order within the vehicle schedule.
                    message.VehicleScheduleOrder = job.VehicleScheduleOrder;
                    MobileDeviceHelper.SendMessageToVehicle(message, (long)job.VehicleSchedule.VehicleId, dc, mc);
                }
            }
        }

        public static void SendDisposalComplete(long weighbridgeJobId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null && MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                // The lookup is by weighbridge job id; the skip job is reached through its SkipJob
                // link.
                WeighbridgeJob weighbridgeJob = dc.WeighbridgeJobs.Where(w => w.Id == weighbridgeJobId).FirstOrDefault();
                if (weighbridgeJob != null
                    && weighbridgeJob.SkipJob != null)
                {
                    // Only jobs whose messaging system is ZalroniaLive are notified. Other jobs
                    // are skipped without error.
                    MessagingSystem messagingSystem = ExternalSkipHelper.GetMessagingSystem(weighbridgeJob.SkipJob);
                    if (messagingSystem == MessagingSystem.ZalroniaLive)
                    {
                        Zalronia_ZalroniaLiveSkip_Server_DisposalComplete message = new Zalronia_ZalroniaLiveSkip_Server_DisposalComplete();
                        message.SkipJobId = weighbridgeJob.SkipJob.Id;
                        message.TicketNumber = weighbridgeJob.SkipJob.TicketNo;
                        // The on-site and off-site times are parsed from the weighbridge job's
                        // stored values with ParseHelper.TryParseDateTime.
                        message.TimeOnDisposalSite = ParseHelper.TryParseDateTime(weighbridgeJob.TimeOnSite);
                        message.TimeOffDisposalSite = ParseHelper.TryParseDateTime(weighbridgeJob.TimeOffSite);
                        message.DisposalOutletId = weighbridgeJob.OutletId;
                        // When the weighbridge job has no ticket number, an empty string is sent
                        // instead.
                        message.DisposalTicketNumber = weighbridgeJob.TicketNo.HasValue ? weighbridgeJob.TicketNo.ToString() : "";
                        message.WasteTypeId = weighbridgeJob.SkipJob.TippWasteTypeId;
                        // Items without a NettWeight are skipped, and each remaining weight is
                        // converted to int before summing; for example, items with 1200, none and
                        // 800 give 2000.
                        message.NetWeight = weighbridgeJob.WeighbridgeJobItems.Where(i => i.NettWeight != null).Select(i => (int)i.NettWeight).Sum();
                        MobileDeviceHelper.SendMessageToVehicle(message, (long)weighbridgeJob.SkipJob.VehicleSchedule.VehicleId, dc, mc);
                    }
                }
            }
        }

    }

}
