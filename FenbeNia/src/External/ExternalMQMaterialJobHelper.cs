/*
 * Pushes material-job changes from the server to handheld devices and to the banksman
 * loading-ticket channel. Most entry points take a job id and return early when the message
 * context is null or mobile server messages are disabled in the data context. They then load the
 * job and build one typed message. That message goes to the vehicle on the job's schedule, to
 * every device of one or more application types, or to the devices assigned the job or job item.
 * SendJob(long) and SendOutletChange both end in SendJob(MaterialJob, …), which also forwards a
 * loading ticket. The payment methods and the weighbridge completion methods skip the enabled
 * check.
 */
namespace FenbeNia.External
{
    using Zalronia.DataBase;
    using Zalronia.Core;
    using FenbeNia.Messaging;
    using System;
    using System.Linq;
    using static RoundHelper;
    using FenbeNia.Messaging.Shared;
    using FenbeNia.Messaging.ZalroniaLive;
    using FenbeNia.Messaging.ZalroniaLive.MaterialJobs;

    /// <summary>
    /// Stateless static helpers; everything they touch comes in through the data context and
    /// message context arguments.
    /// </summary>
    public class ExternalMQMaterialJobHelper
    {
        /// <summary>
        /// A null job does nothing. The ticket-list message goes to the vehicle only when the job
        /// is scheduled and that schedule has a vehicle. The loading ticket is forwarded either
        /// way.
        /// </summary>
        public static void SendJob(MaterialJob MatJob, bool HideJob, bool ItCouldBeAFarReachingUpdate, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MatJob != null)
            {
                // All three checks are needed because VehicleId.Value below throws when the
                // schedule or its vehicle id is missing.
                if (MatJob.VehicleScheduleId.HasValue && MatJob.VehicleSchedule != null && MatJob.VehicleSchedule.VehicleId.HasValue)
                {
                    // CreateTicketListMessage takes a list, so the single job is wrapped in a
                    // one-element list.
                    var TempMatJobList = new System.Collections.Generic.List<MaterialJob> { MatJob };
                    var msg = MaterialJob_Server_MessageHelper.CreateTicketListMessage(TempMatJobList, dc, mc);
                    MobileDeviceHelper.SendMessageToVehicle(msg, MatJob.VehicleSchedule.VehicleId.Value, dc, mc);
                }
                if (MatJob.VehicleScheduleId.HasValue)
                {
                    ExternalBanksmanHelper.SendLoadingTicketForAMaterialJob(MatJob, HideJob, ItCouldBeAFarReachingUpdate, dc, mc);
                }
                else
                {
                    // With no vehicle schedule, the caller's HideJob and
                    // ItCouldBeAFarReachingUpdate values are ignored and both are passed as true.
                    ExternalBanksmanHelper.SendLoadingTicketForAMaterialJob(MatJob, true, true, dc, mc);
                }
            }
        }

        /// <summary>
        /// FirstOrDefault yields null for an unknown id, and the overload above then returns
        /// without sending anything; both flags go through as false.
        /// </summary>
        public static void SendJob(long MaterialJobId, string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                MaterialJob MatJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == MaterialJobId);
                SendJob(MatJob, false, false, UserName, dc, mc);
            }
        }
        /// <summary>
        /// The de-assign is broadcast to every ZalroniaLiveMaterials device rather than to one
        /// vehicle. It has no GUID and an empty registration, so receivers can match it only by
        /// HostId. A loading ticket with both flags true follows.
        /// </summary>
        public static void SendDeAssign(long JobId, string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null)
                if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
                {
                    MaterialJob MatJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == JobId);

                    if (MatJob != null)
                    {
                        Zalronia_ZalroniaLiveMaterialJob_Server_DeAssign m = new Zalronia_ZalroniaLiveMaterialJob_Server_DeAssign
                        {
                            CreatedBy = UserName,
                            HostId = MatJob.Id,
                            MaterialJobGUID = default(Guid?),
                            Timestamp = DateTime.Now,
                            VehicleRegistration = ""
                        };

                        MobileDeviceHelper.SendMessageToDevices(m, dc, mc, ApplicationType.ZalroniaLiveMaterials);
                        ExternalBanksmanHelper.SendLoadingTicketForAMaterialJob(MatJob, true, true, dc, mc);
                    }
                }
        }

        /// <summary>
        /// Only payments linked to a material job are sent. A payment with breakdowns always goes
        /// to all Materials and RoRo devices. Without breakdowns, it goes to the scheduled vehicle
        /// when there is one; otherwise it is broadcast as well. For example, a payment with null
        /// breakdowns on a job whose schedule has vehicle 7 reaches vehicle 7 only.
        /// </summary>
        public static void SendPayment(Payment payment, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (payment.MaterialJob != null)
            {
                int? VehicleId = null;

                Zalronia_ZalroniaLive_Server_Payment paymentResponse = new Zalronia_ZalroniaLive_Server_Payment
                {
                    ApplicationType = ApplicationType.ZalroniaLiveMaterials.ToString(),
                    Id = payment.MaterialJobId,
                    Payment = PaymentDataHelper.CreatePaymentDataFromPayment(payment, dc),
                    TicketNumber = payment.MaterialJob.TicketNo
                };

                // VehicleId stays null unless the schedule is loaded and carries a vehicle id,
                // which sends the no-breakdown case below to the broadcast branch.
                if (payment.MaterialJob.VehicleSchedule != null && payment.MaterialJob.VehicleSchedule.VehicleId.HasValue)
                    VehicleId = payment.MaterialJob.VehicleSchedule.VehicleId;

                if (payment.PaymentBreakdowns != null)
                    MobileDeviceHelper.SendMessageToDevices(paymentResponse, dc, mc, ApplicationType.ZalroniaLiveMaterials, ApplicationType.ZalroniaLiveRoRo);
                else
                {
                    if (VehicleId.HasValue)
                        MobileDeviceHelper.SendMessageToVehicle(paymentResponse, VehicleId.Value, dc, mc);
                    else
                        MobileDeviceHelper.SendMessageToDevices(paymentResponse, dc, mc, ApplicationType.ZalroniaLiveMaterials, ApplicationType.ZalroniaLiveRoRo);
                }
            }
        }

        /// <summary>
        /// Requires payment.MaterialJob to be set, because its TicketNo is read without a null
        /// check. The message is the same as in SendPayment but marked Deleted, and it always goes
        /// to all Materials and RoRo devices.
        /// </summary>
        public static void ClearAnExistingPayment(Payment payment, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            Zalronia_ZalroniaLive_Server_Payment paymentResponse = new Zalronia_ZalroniaLive_Server_Payment
            {
                ApplicationType = ApplicationType.ZalroniaLiveMaterials.ToString(),
                Id = payment.MaterialJobId,
                Payment = PaymentDataHelper.CreatePaymentDataFromPayment(payment, dc),
                TicketNumber = payment.MaterialJob.TicketNo,
                Deleted = true
            };

            // Commits whatever changes are pending in the data context before broadcasting. If the
            // save throws, no deletion notice is sent.
            dc.SubmitChanges();

            MobileDeviceHelper.SendMessageToDevices(paymentResponse, dc, mc, ApplicationType.ZalroniaLiveMaterials, ApplicationType.ZalroniaLiveRoRo);
        }

        /// <summary>
        /// Sends the mobile form of the job status to the scheduled vehicle. The job needs a
        /// schedule whose vehicle has a non-empty registration, or nothing is sent.
        /// </summary>
        public static void SendUpdateStatus(long JobId, string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null)
                if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
                {
                    MaterialJob MatJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == JobId);

                    if (MatJob != null)
                        if (MatJob.VehicleSchedule != null && MatJob.VehicleSchedule.Vehicle != null && !string.IsNullOrEmpty(MatJob.VehicleSchedule.Vehicle.Registration))
                        {
                            Zalronia_ZalroniaLiveMaterialJob_Server_UpdateStatus m = new Zalronia_ZalroniaLiveMaterialJob_Server_UpdateStatus
                            {
                                TicketNo = MatJob.TicketNo,
                                CreatedBy = UserName,
                                Timestamp = DateTime.Now,
                                HostId = MatJob.Id,
                                StatusMobile = ExternalMaterialJobHelper.GetJobStatusForMobile(MatJob.Status),
                                MaterialJobGUID = default(Guid?),
                                VehicleRegistration = MatJob.VehicleSchedule.Vehicle.Registration,
                            };

                            MobileDeviceHelper.SendMessageToVehicle(m, MatJob.VehicleSchedule.VehicleId.Value, dc, mc);
                            // Only these six workflow states also refresh the loading ticket, with
                            // both flags false. Any other state sends the vehicle message alone.
                            switch (MatJob.MaterialJobWorkflowStatus)
                            {
                                case MaterialJobWorkflowState.Loaded:
                                case MaterialJobWorkflowState.InTransit:
                                case MaterialJobWorkflowState.Rejected:
                                case MaterialJobWorkflowState.Cancelled:
                                case MaterialJobWorkflowState.CancelledPaid:
                                case MaterialJobWorkflowState.ReturnLoad:
                                    ExternalBanksmanHelper.SendLoadingTicketForAMaterialJob(MatJob, false, false, dc, mc);
                                    break;
                            }
                        }
                }
        }

        /// <summary>
        /// Sends the job's Time as the planned delivery time to the scheduled vehicle. It uses the
        /// same guards as SendUpdateStatus.
        /// </summary>
        public static void SendDeliveryTimeUpdate(long jobid, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null)
                if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
                {
                    MaterialJob MatJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobid);

                    if (MatJob != null)
                        if (MatJob.VehicleSchedule != null && MatJob.VehicleSchedule.Vehicle != null && !string.IsNullOrEmpty(MatJob.VehicleSchedule.Vehicle.Registration))
                        {
                            var deliveryTimeUpdate = new Zalronia_ZalroniaLiveMaterialJob_Server_DeliveryTimeUpdate
                            {
                                TicketNumber = MatJob.TicketNo,
                                HostId = MatJob.Id,
                                PlannedDeliveryTime = MatJob.Time
                            };
                            MobileDeviceHelper.SendMessageToVehicle(deliveryTimeUpdate, MatJob.VehicleSchedule.VehicleId.Value, dc, mc);
                        }
                }
        }

        /// <summary>
        /// Tells the scheduled vehicle the job's position in the schedule (VehicleScheduleOrder),
        /// stamped with the current time and the user.
        /// </summary>
        public static void SendReOrder(long jobId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null)
                if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
                {
                    MaterialJob MatJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);

                    if (MatJob != null)
                        if (MatJob.VehicleSchedule != null && MatJob.VehicleSchedule.Vehicle != null && !string.IsNullOrEmpty(MatJob.VehicleSchedule.Vehicle.Registration))
                        {
                            var reOrder = new Zalronia_ZalroniaLiveMaterialJob_Server_ReOrder
                            {
                                TicketNo = MatJob.TicketNo,
                                HostId = MatJob.Id,
                                CreatedBy = user,
                                DateTime = DateTime.Now,
                                VehicleRegistration = MatJob.VehicleSchedule.Vehicle.Registration,                              
                                VehicleScheduleOrder = MatJob.VehicleScheduleOrder
                            };
                            MobileDeviceHelper.SendMessageToVehicle(reOrder, MatJob.VehicleSchedule.VehicleId.Value, dc, mc);
                        }
                }
        }

        /// <summary>
        /// Repeats the message-context and enabled checks, then resends the whole job through
        /// SendJob(long), which checks the enabled setting again.
        /// </summary>
        internal static void SendOutletChange(long MaterialJobId, string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null)
                if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
                {
                    SendJob(MaterialJobId, UserName, dc, mc);
                }
        }

        /// <summary>
        /// Recipients are the devices assigned this particular job item, not the scheduled vehicle.
        /// Nothing is sent when the weighbridge item has no material job item.
        /// </summary>
        public static void SendWeighbridgeData(MaterialJob MatJob, WeighbridgeJobItem job, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null)
                if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
                {
                    var matJobItem = job.MaterialJobItem;

                    if (matJobItem != null)
                    {
                        var Weighbridge = Zalronia_ZalroniaLiveMaterialJob_Server_WeighbridgeItem.Create(MatJob, matJobItem, job, user, dc, mc);
                        var deviceIdentifiers = AssignedHandheldsHelper.GetDeviceIdentifiersWithThisAssignedMaterialJobItem(matJobItem, dc);
                        MobileDeviceHelper.SendMessageToAListOfDeviceIdentifiers(Weighbridge, dc, mc, deviceIdentifiers);
                    }
                }
        }

        /// <summary>
        /// Has no message-context or enabled check. Recipients are every device assigned the whole
        /// material job.
        /// </summary>
        public static void SendWeighbridgeComplete(MaterialJob MatJob, WeighbridgeJob WbJob, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var Weighbridge = Zalronia_ZalroniaLiveMaterialJob_Server_WeighbridgeComplete.Create(MatJob, WbJob, user, dc, mc);
            var deviceIdentifiers = AssignedHandheldsHelper.GetDeviceIdentifiersWithThisAssignedMaterialJob(MatJob, dc);
            MobileDeviceHelper.SendMessageToAListOfDeviceIdentifiers(Weighbridge, dc, mc, deviceIdentifiers);
        }

        /// <summary>
        /// Builds and routes the item message as the overload above does, to the devices assigned
        /// this job item.
        /// </summary>
        public static void SendWeighbridgeData(string DeviceIdentifier, MaterialJob MatJob, WeighbridgeJobItem job, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null)
                if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
                {
                    var matJobItem = job.MaterialJobItem;

                    if (matJobItem != null)
                    {
                        var Weighbridge = Zalronia_ZalroniaLiveMaterialJob_Server_WeighbridgeItem.Create(MatJob, matJobItem, job, user, dc, mc);
                        var deviceIdentifiers = AssignedHandheldsHelper.GetDeviceIdentifiersWithThisAssignedMaterialJobItem(matJobItem, dc);
                        MobileDeviceHelper.SendMessageToAListOfDeviceIdentifiers(Weighbridge, dc, mc, deviceIdentifiers);
                    }
                }
        }

        /// <summary>
        /// Sends the completion message to the one named device instead of the assigned-device
        /// list, again with no enabled check.
        /// </summary>
        public static void SendWeighbridgeComplete(string DeviceIdentifier, MaterialJob MatJob, WeighbridgeJob WbJob, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var Weighbridge = Zalronia_ZalroniaLiveMaterialJob_Server_WeighbridgeComplete.Create(MatJob, WbJob, user, dc, mc);
            MobileDeviceHelper.SendMessageToDevice(Weighbridge, DeviceIdentifier, dc, mc);
        }
    }
}
