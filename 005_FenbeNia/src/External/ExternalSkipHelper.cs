using System;
using System.Linq;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.External
{
    /// <summary>
    /// Routes skip-job changes to the channel chosen by each job's vehicle. Jobs on a vehicle that
    /// uses ZalroniaLive go through the message queue (ExternalMQSkipHelper); other jobs send nothing.
    /// </summary>
    public class ExternalSkipHelper : ExternalBase
    {
        /// <summary>
        /// An unknown id sends nothing.
        /// </summary>
        public static void SendJob(long jobId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);

            if (job != null && GetMessagingSystem(job) == MessagingSystem.ZalroniaLive)
            {
                ExternalMQSkipHelper.SendJob(job.Id, user, dc, mc);
            }
        }

        /// <summary>
        /// The job is reloaded by id, so the whole job is resent.
        /// </summary>
        public static void SendOpsScreenUpdates(long jobId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc, SkipJobHelper.PaymentDetails PayInfo = null)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);

            if (job != null && GetMessagingSystem(job) == MessagingSystem.ZalroniaLive)
            {
                ExternalMQSkipHelper.UpdateJob(job.Id, user, dc, mc);
            }
        }

        public static void SendReOrder(long jobId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);

            if (job != null && GetMessagingSystem(job) == MessagingSystem.ZalroniaLive)
            {
                ExternalMQSkipHelper.SendReOrder(job.Id, user, dc, mc);
            }
        }

        /// <summary>
        /// Deleting sends the same de-assign message as taking the job off its vehicle.
        /// </summary>
        public static void SendDelete(long jobId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);

            if (job != null && GetMessagingSystem(job) == MessagingSystem.ZalroniaLive)
            {
                ExternalMQSkipHelper.SendDeAssign(job.Id, user, dc, mc);
            }
        }

        /// <summary>
        /// A job goes to a handheld only when its schedule has a vehicle marked IsMobile. Such a
        /// vehicle configured with None is treated as Mobile. An unscheduled job or a non-mobile
        /// vehicle gives None.
        /// </summary>
        public static MessagingSystem GetMessagingSystem(SkipJob skipJob)
        {
            if (skipJob.VehicleSchedule != null && skipJob.VehicleSchedule.Vehicle != null && skipJob.VehicleSchedule.Vehicle.IsMobile)
            {
                if (skipJob.VehicleSchedule.Vehicle.MessagingSystem == (int)MessagingSystem.None)
                {
                    return MessagingSystem.Mobile;
                }
                else
                {
                    return (MessagingSystem)skipJob.VehicleSchedule.Vehicle.MessagingSystem;
                }
            }
            else
            {
                return MessagingSystem.None;
            }
        }

        /// <summary>
        /// Time type 0 sends "AM", 1 sends "PM" and 2 sends the job's time text. Any other value
        /// gives an empty string.
        /// </summary>
        public static string GetPlannedDeliveryDateTime(SkipJob job)
        {
            string plannedDeliveryDateTime = "";

            switch (job.TimeType)
            {
                case 0:
                    plannedDeliveryDateTime = "AM";
                    break;

                case 1:
                    plannedDeliveryDateTime = "PM";
                    break;

                case 2:
                    plannedDeliveryDateTime = job.Time;
                    break;

                default:
                    break;
            }

            return plannedDeliveryDateTime;
        }
    }
}
