/*
 * Records each step of a job's exchange with the batch plant. Every public method calls
 * MarkBatchPlant with a fixed message and a small change to the job's plant timestamps.
 * MarkBatchPlant applies that change, stamps the message and modifier, saves through the given
 * data context, and then writes a batch plant log entry.
 */
using System;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.Modules.RMC.BatchPlant.CommandSeries;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia.Modules.RMC
{
    public partial class RMCJobHelper
    {
        #region Batch plant

        /// <summary>
        /// An unknown job id returns null and writes nothing. The change runs before the shared
        /// stamps. The log is written only after SubmitChanges, so a save that throws leaves no log
        /// entry.
        /// </summary>
        static RMCJob MarkBatchPlant(long jobId, string message, string user, ZalroniaDataContext dc, Action<RMCJob> change)
        {
            var job = dc.RMCJobs.FirstOrDefault(a => a.Id == jobId);
            if (job == null)
            {
                return null;
            }

            change(job);
            job.PlantLastMessage = message;
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;
            dc.SubmitChanges();

            LoggedDataHelper.Log(LogAction.Updated, string.Format("Ticket {0} {1}", job.TicketNo, message), job.RMCOrder != null ? job.RMCOrder.AccountId : null,
                job.RMCOrder != null ? job.RMCOrder.AddressId : null, job.Id.ToString(), LogType.RMCBatchPlantComm, user, dc, false);

            return job;
        }

        public static void MarkAsSentToBatchPlant(long jobId, string user, ZalroniaDataContext dc)
        {
            MarkBatchPlant(jobId, "Sent to batch plant", user, dc, job =>
            {
                // On a resend the first sending time is kept, while SentToPlant always moves to
                // now.
                job.SendingToPlant = job.SendingToPlant ?? DateTime.Now;
                job.SentToPlant = DateTime.Now;
            });
        }

        public static void MarkAsAcceptedInBatchPlant(long jobId, string user, ZalroniaDataContext dc)
        {
            MarkBatchPlant(jobId, "Accepted by batch plant", user, dc, job => { });
        }

        /// <summary>
        /// The plant deleted the ticket: it counts as not sent, so it may be sent again.
        /// </summary>
        public static void MarkAsDeleteAtBatchPlant(long jobId, string user, ZalroniaDataContext dc)
        {
            MarkBatchPlant(jobId, "Deleted at batch plant", user, dc, job =>
            {
                job.SendingToPlant = null;
                job.SentToPlant = null;
            });
        }

        /// <summary>
        /// The plant refused the ticket: it counts as not sent, and the plant's status is kept as
        /// the last message.
        /// </summary>
        public static void MarkAsErrorSendingToBatchPlant(long jobId, StatusCode code, string message, string user, ZalroniaDataContext dc)
        {
            // Only SentToPlant is cleared, so SendingToPlant keeps the time sending began. The
            // stored message is "Error: " followed by the given text.
            MarkBatchPlant(jobId, "Error: " + message, user, dc, job =>
            {
                job.SentToPlant = null;
            });
        }

        public static void MarkAsResultsRecievedFromBatchPlant(long jobId, string user, ZalroniaDataContext dc)
        {
            MarkBatchPlant(jobId, "Results received from batch plant", user, dc, job =>
            {
                // Each call overwrites RecievedFromPlant, so it holds the time of the latest
                // results.
                job.RecievedFromPlant = DateTime.Now;
            });
        }

        public static void MarkAsSuccesFromBatchPlant(long jobId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            MarkBatchPlant(jobId, "Batch plant complete", user, dc, job =>
            {
                job.PlantCompleted = DateTime.Now;
            });
        }

        #endregion
    }
}
