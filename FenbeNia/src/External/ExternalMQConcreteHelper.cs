/*
 * Pushes concrete job changes from the server to mobile devices as typed ZalroniaLiveConcrete
 * messages. Each method loads the job through dc and proceeds only when MessageHelper reports
 * mobile messenger server messages as enabled. It then fills a message from the job and hands it,
 * with dc and mc, to MobileDeviceHelper. De-assign goes to every device of one application type,
 * and every other message goes to the vehicle on the job's schedule. When an RMC job id is given,
 * it decides the outcome alone and any material job id is ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.Concrete;

namespace FenbeNia.External
{
    /// <summary>
    /// Stateless static helpers, so each call needs the caller's data context and message context.
    /// </summary>
    public class ExternalMQConcreteHelper
    {

        /// <summary>
        /// Resends the whole ticket list for one job to its scheduled vehicle. A job that is
        /// missing, unscheduled or has no vehicle id produces no message and no error.
        /// </summary>
        public static void SendJob(long? RMCJobId, long? MaterialJobId, string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                // Example: SendJob(5, 9, ...) looks only at RMC job 5; if that job does not exist,
                // material job 9 is not tried and nothing is sent.
                if (RMCJobId.HasValue)
                {
                    // FirstOrDefault yields null for an unknown id, which the check below turns
                    // into a silent no-op.
                    RMCJob job = dc.RMCJobs.FirstOrDefault(a => a.Id == RMCJobId);
                    // VehicleId is required because its value is the send target below; a schedule
                    // without a vehicle stops here.
                    if (job != null && job.VehicleSchedule != null && job.VehicleSchedule.VehicleId.HasValue)
                    {
                        // CreateTicketListMessage takes lists, so the single job is wrapped in a
                        // one-element list.
                        List<RMCJob> jobs = new List<RMCJob>() { job };
                        Zalronia_ZalroniaLiveConcreteJob_Server_TicketList message = ConcreteTicketListHelper.CreateTicketListMessage(jobs, null, dc);

                        MobileDeviceHelper.SendMessageToVehicle(message, job.VehicleSchedule.VehicleId.Value, dc, mc);
                    }
                }
                else if (MaterialJobId.HasValue)
                {
                    MaterialJob mJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == MaterialJobId);
                    if (mJob != null && mJob.VehicleSchedule != null && mJob.VehicleSchedule.VehicleId.HasValue)
                    {
                        List<MaterialJob> jobs = new List<MaterialJob>() { mJob };
                        // The RMC list slot is passed as null and the material jobs go in the
                        // second argument, the mirror of the RMC branch above.
                        Zalronia_ZalroniaLiveConcreteJob_Server_TicketList message = ConcreteTicketListHelper.CreateTicketListMessage(null, jobs, dc);

                        MobileDeviceHelper.SendMessageToVehicle(message, mJob.VehicleSchedule.VehicleId.Value, dc, mc);
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for an RMC job object rather than an id, which forwards only its Id to
        /// SendJob; a null job sends nothing.
        /// </summary>
        public static void SendOpsScreenUpdates(RMCJob rmcJob, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (rmcJob != null)
            {
                SendJob(rmcJob.Id, null, user, dc, mc);
            }
        }


        /// <summary>
        /// De-assign goes to every ZalroniaLiveConcrete device, not to one vehicle, so no vehicle
        /// schedule is needed; the job is identified by its Guid alone. When both ids are given,
        /// only the RMC job is handled.
        /// </summary>
        public static void SendDeAssign(long? RMCJobId, long? MaterialJobId, string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // A null message context ends the call before the database is queried.
            if (mc != null && MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                if (RMCJobId.HasValue)
                {
                    RMCJob job = dc.RMCJobs.FirstOrDefault(a => a.Id == RMCJobId);
                    if (job != null)
                    {
                        Zalronia_ZalroniaLiveConcreteJob_Server_DeAssign message = new Zalronia_ZalroniaLiveConcreteJob_Server_DeAssign();
                        // Only the Guid is carried, so no vehicle or schedule check is made on
                        // this path.
                        message.ConcreteJobGuid = job.Guid;

                        // The ApplicationType array limits delivery to ZalroniaLiveConcrete
                        // devices rather than one vehicle.
                        MobileDeviceHelper.SendMessageToDevices(message, dc, mc, new ApplicationType[] { ApplicationType.ZalroniaLiveConcrete });

                        
                    }
                }
                else if (MaterialJobId.HasValue)
                {
                    MaterialJob job = dc.MaterialJobs.FirstOrDefault(a => a.Id == MaterialJobId);
                    if (job != null)
                    {
                        Zalronia_ZalroniaLiveConcreteJob_Server_DeAssign message = new Zalronia_ZalroniaLiveConcreteJob_Server_DeAssign();
                        message.ConcreteJobGuid = job.Guid;

                        MobileDeviceHelper.SendMessageToDevices(message, dc, mc, new ApplicationType[] { ApplicationType.ZalroniaLiveConcrete });
                    }
                }
            }
        }


        /// <summary>
        /// Sends a job's position in its vehicle's schedule to that vehicle. The order is read from
        /// the job as loaded through dc, so the new order must already be visible there when this
        /// is called.
        /// </summary>
        public static void SendReOrder(long? RMCJobId, long? MaterialJobId,  string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null && MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                if (RMCJobId.HasValue)
                {
                    RMCJob job = dc.RMCJobs.FirstOrDefault(a => a.Id == RMCJobId);
                    // A vehicle with a null or empty registration counts as no vehicle, and
                    // nothing is sent.
                    if (job != null && job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && !string.IsNullOrEmpty(job.VehicleSchedule.Vehicle.Registration))
                    {
                        Zalronia_ZalroniaLiveConcreteJob_Server_ReOrder message = new Zalronia_ZalroniaLiveConcreteJob_Server_ReOrder();
                        message.JobGuid = job.Guid;
                        // Carries the order value as stored on the job, with no renumbering of
                        // other jobs on the schedule.
                        message.VehicleScheduleOrder = job.VehicleScheduleOrder;

                        MobileDeviceHelper.SendMessageToVehicle(message, job.VehicleSchedule.VehicleId.Value, dc, mc);
                    }
                }
                else if (MaterialJobId.HasValue)
                {
                    MaterialJob job = dc.MaterialJobs.FirstOrDefault(a => a.Id == MaterialJobId);
                    if (job != null && job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && !string.IsNullOrEmpty(job.VehicleSchedule.Vehicle.Registration))
                    {
                        Zalronia_ZalroniaLiveConcreteJob_Server_ReOrder message = new Zalronia_ZalroniaLiveConcreteJob_Server_ReOrder();
                        message.JobGuid = job.Guid;
                        message.VehicleScheduleOrder = job.VehicleScheduleOrder;

                        MobileDeviceHelper.SendMessageToVehicle(message, job.VehicleSchedule.VehicleId.Value, dc, mc);
                        
                    }
                }
            }
        }

        /// <summary>
        /// Sends a status snapshot for one job to its vehicle, stamped with the user name given and
        /// the send time.
        /// </summary>
        public static void SendUpdateStatus(long? RMCJobId, long? MaterialJobId, string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null && MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                if (RMCJobId.HasValue)
                {
                    RMCJob job = dc.RMCJobs.FirstOrDefault(a => a.Id == RMCJobId);
                    if (job != null && job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && !string.IsNullOrEmpty(job.VehicleSchedule.Vehicle.Registration))
                    {
                        Zalronia_ZalroniaLiveConcreteJob_Server_UpdateStatus message = new Zalronia_ZalroniaLiveConcreteJob_Server_UpdateStatus();
                        // TicketNo and Guid both go out so the message carries the job's ticket
                        // number and its Guid.
                        message.TicketNo = job.TicketNo;
                        message.CreatedBy = UserName;
                        // DateTime.Now is the server's local clock at send time, not when the
                        // status changed.
                        message.Timestamp = DateTime.Now;
                        message.Guid = job.Guid;
                        // RMC jobs also map their status through ExternalMaterialJobHelper, so
                        // both job kinds share one mobile status translation.
                        message.StatusMobile = ExternalMaterialJobHelper.GetJobStatusForMobile(job.Status);
                        // Registration is known to be non-empty here because of the condition
                        // above.
                        message.VehicleRegistration = job.VehicleSchedule.Vehicle.Registration;


                        MobileDeviceHelper.SendMessageToVehicle(message, job.VehicleSchedule.VehicleId.Value, dc, mc);
                    }
                }
                else if (MaterialJobId.HasValue)
                {
                    MaterialJob job = dc.MaterialJobs.FirstOrDefault(a => a.Id == MaterialJobId);
                    if (job != null && job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && !string.IsNullOrEmpty(job.VehicleSchedule.Vehicle.Registration))
                    {
                        Zalronia_ZalroniaLiveConcreteJob_Server_UpdateStatus message = new Zalronia_ZalroniaLiveConcreteJob_Server_UpdateStatus();
                        message.TicketNo = job.TicketNo;
                        message.CreatedBy = UserName;
                        message.Timestamp = DateTime.Now;
                        message.Guid = job.Guid;
                        message.StatusMobile = ExternalMaterialJobHelper.GetJobStatusForMobile(job.Status);
                        message.VehicleRegistration = job.VehicleSchedule.Vehicle.Registration;


                        MobileDeviceHelper.SendMessageToVehicle(message, job.VehicleSchedule.VehicleId.Value, dc, mc);
                    }
                }
            }
        }

        /// <summary>
        /// Handles RMC jobs only, taking a plain id with no material job alternative. It reports
        /// the plant load time and cold indicator to the job's vehicle.
        /// </summary>
        public static void SendBatchingPlantComplete(long RMCJobId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null && MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                RMCJob job = dc.RMCJobs.FirstOrDefault(a => a.Id == RMCJobId);
                if (job != null && job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && !string.IsNullOrEmpty(job.VehicleSchedule.Vehicle.Registration))
                {
                    Zalronia_ZalroniaLiveConcreteJob_Server_BatchingPlantUpdate message =
                        new Zalronia_ZalroniaLiveConcreteJob_Server_BatchingPlantUpdate();
                    message.RMCJobId = job.Id;
                    message.TicketNo = job.TicketNo;
                    message.ConcreteJobGuid = job.Guid;
                    message.PlantLoadTime = job.PlantLoadTime;
                    // The job's ColdIndicator is sent as PlantTemperatureUnderThreshold without
                    // conversion.
                    message.PlantTemperatureUnderThreshold = job.ColdIndicator;

                    MobileDeviceHelper.SendMessageToVehicle(message, job.VehicleSchedule.VehicleId.Value, dc, mc);
                }
            }
        }

        /// <summary>
        /// Tells the job's vehicle which batch plant it was assigned to, sending the plant's code
        /// and name.
        /// </summary>
        public static void SendBatchingPlantAssigned(long RMCJobId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (mc != null && MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                RMCJob job = dc.RMCJobs.FirstOrDefault(a => a.Id == RMCJobId);
                // BatchPlant must be set as well, since its Code and Name are read below; a job
                // with no plant sends nothing.
                if (job != null && job.BatchPlant != null && job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && !string.IsNullOrEmpty(job.VehicleSchedule.Vehicle.Registration))
                {
                    Zalronia_ZalroniaLiveConcreteJob_Server_BatchingPlantAssignment message =
                        new Zalronia_ZalroniaLiveConcreteJob_Server_BatchingPlantAssignment();
                    message.RMCJobId = job.Id;
                    message.TicketNo = job.TicketNo;
                    message.ConcreteJobGuid = job.Guid;
                    message.PlantCode = job.BatchPlant.Code;
                    message.PlantName = job.BatchPlant.Name;

                    MobileDeviceHelper.SendMessageToVehicle(message, job.VehicleSchedule.VehicleId.Value, dc, mc);
                }
            }
        }


        /// <summary>
        /// Outlet changes reuse SendJob, so the vehicle receives a full ticket list rather than a
        /// message naming only the new outlet.
        /// </summary>
        internal static void SendOutletChange(long? RMCJobId, long? MaterialJobId, string UserName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // This gate adds the null message context check before SendJob; with a null mc nothing
            // is sent.
            if (mc != null && MessageHelper.MobileMessengerServerMessagesEnabled(dc))
            {
                SendJob(RMCJobId, MaterialJobId, UserName, dc, mc);
            }
        }
    }
}
