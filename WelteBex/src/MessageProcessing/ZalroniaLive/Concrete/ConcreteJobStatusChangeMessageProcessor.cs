/*
 * Applies a status update from a concrete handheld to either a ready-mix (RMC) job or a materials
 * job, chosen by the message's storage type, but only when the sending device is a registered,
 * non-deleted mobile device. The public entry point looks up the device and hands off to one of
 * two private routines. Both routines follow the same steps: mark the job as received by mobile,
 * skip jobs already completed or cancelled, respect a locked handheld status, copy the driver and
 * handheld status onto the job, map the handheld status to an internal job status with its
 * timestamp, log the outcome and submit the data context. The RMC routine reads the handheld
 * status as a typed value on the message, while the materials routine parses it from a string and
 * may load the job by Guid. Messages from unknown devices are only logged as rejected.
 */
using System;
using System.Linq;
using FenbeNia.External;
using FenbeNia.Messaging.ZalroniaLive.Concrete;
using FenbeNia.Modules.RMC;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using MessageBase = FenbeNia.Messaging;
using Common = FenbeNia;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Concrete
{
    /// <summary>
    /// Stateless holder: every member is static, and job status codes are kept as raw integers
    /// local to this class.
    /// </summary>
    public class ConcreteJobStatusChangeMessageProcessor
    {
        /// <summary>
        /// Job status codes are compared against, or written to, the job's Status column; completed
        /// (1) and cancelled (4) jobs are left untouched by both routines.
        /// </summary>
        private const int CompletedJobStatus = 1;
        private const int CancelledJobStatus = 4;
        private const int CancelledOnHandheldJobStatus = 12;
        /// <summary>
        /// A job whose StatusMobile holds this value is locked, and further updates get through
        /// only under the narrow conditions each routine checks.
        /// </summary>
        private const int LockedHandheldStatus = 6;
        /// <summary>
        /// Sentinel cast to the handheld status enum when a materials message has no parseable
        /// status; it matches no case in the status switch, so only StatusMobile and the driver
        /// fields change.
        /// </summary>
        private const int UnknownHandheldStatus = -99;

        /// <summary>
        /// Entry point for a status-change message; the path is chosen by the device identifier and
        /// storage type, and user, dcStore and mc are passed to the routines unchanged.
        /// </summary>
        public static void Zalronia_ZalroniaLiveConcreteJob_Mobile_StatusChange(Zalronia_ZalroniaLiveConcrete_Mobile_SaveStatusData message, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, MessageBase.ZalroniaMessageContext mc)
        {
            // Each LoadSetting call reads a named setting through dc; all six are read before the
            // device check.
            string smtpfromaddress = FenbeNia.SettingsHelper.LoadSetting("fromaddress", dc);
            string smtpfromname = FenbeNia.SettingsHelper.LoadSetting("fromdisplayname", dc);
            string smtpserver = FenbeNia.SettingsHelper.LoadSetting("smtpserver", dc);
            string smtpusername = FenbeNia.SettingsHelper.LoadSetting("smtpusername", dc);
            string smtppassword = FenbeNia.SettingsHelper.LoadSetting("smtppassword", dc);
            string fromnoreply = FenbeNia.SettingsHelper.LoadSetting("fromnoreply", dc);

            // A device matches only if its identifier equals the message's and it is not flagged
            // deleted; if several rows match, FirstOrDefault takes the first.
            var device = dc.MobileDevices.FirstOrDefault(d => d.DeviceIdentifier == message.DeviceIdentifier && d.Deleted == false);
            if (device != null)
            {
                switch (message.StorageType)
                {
                    case MessageBase.InboundMessageBase_Concrete.MatOrRMCDBStorageType.RMC:
                        ProcessIfRMCJob(message, user, dc, dcStore, mc);
                        break;
                    case MessageBase.InboundMessageBase_Concrete.MatOrRMCDBStorageType.Materials:
                        ProcessIfMaterialJob(message, user, dc, dcStore, mc);
                        break;
                    default:
                        // A known device with a storage type other than RMC or Materials is logged
                        // as rejected against the RMC job's order, so message.rmcJob and its
                        // RMCOrder must be populated here.
                        Common.LoggedDataHelper.Log(Zalronia.Core.LogAction.Attempt, "REJECTED " + message.OutcomeDescription + "\nTicket received from an unknown handheld", message.rmcJob.RMCOrder.AccountId, message.rmcJob.RMCOrder.AddressId, message.rmcJob.Id.ToString(), Zalronia.Core.LogType.ConcreteTicket, message.DriverName, dc, true);
                        break;
                }

            }
            else if (message.StorageType == MessageBase.InboundMessageBase_Concrete.MatOrRMCDBStorageType.Materials)
            {
                // Unknown device on the materials path: the rejection is logged against the
                // materials job's order, which must already be on the message because no Guid
                // lookup happens here.
                Common.LoggedDataHelper.Log(Zalronia.Core.LogAction.Attempt, "REJECTED " + message.OutcomeDescription + "\nTicket received from an unknown handheld", message.materialJob.MaterialOrder.AccountId, message.materialJob.MaterialOrder.AddressId, message.materialJob.Id.ToString(), Zalronia.Core.LogType.ConcreteTicket, message.DriverName, dc, true);
            }
            else
            {
                // Any other storage type from an unknown device is logged against the RMC job.
                Common.LoggedDataHelper.Log(Zalronia.Core.LogAction.Attempt, "REJECTED " + message.OutcomeDescription + "\nTicket received from an unknown handheld", message.rmcJob.RMCOrder.AccountId, message.rmcJob.RMCOrder.AddressId, message.rmcJob.Id.ToString(), Zalronia.Core.LogType.ConcreteTicket, message.DriverName, dc, true);
            }
        }

        /// <summary>
        /// Works on message.rmcJob, which must already be set along with its RMCOrder; unlike the
        /// materials path there is no lookup.
        /// </summary>
        private static void ProcessIfRMCJob(Zalronia_ZalroniaLiveConcrete_Mobile_SaveStatusData message, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, MessageBase.ZalroniaMessageContext mc)
        {
            // Set before the status checks, so even an update ignored for a finished job flags
            // receipt on the tracked entity, although it is saved only when dc is submitted.
            message.rmcJob.MobileReceived = true;
            // A null Status compares unequal to both 1 and 4, so it passes this test.
            if (message.rmcJob.Status != CompletedJobStatus && message.rmcJob.Status != CancelledJobStatus)
            {
                // Accepted when the job has no handheld status, when that status is anything but
                // locked, or when the job is InProgress and the incoming status is itself the
                // locked value; Status.Value is read only in that last case. Example: StatusMobile
                // 6, Status InProgress and incoming 6 is accepted, while StatusMobile 6 with any
                // other incoming status is dropped.
                if (!message.rmcJob.StatusMobile.HasValue || message.rmcJob.StatusMobile.Value != LockedHandheldStatus || (message.rmcJob.Status.Value == (int)Zalronia.Core.JobStatusType.InProgress && (int)message.ConcreteHandheldStatus == LockedHandheldStatus))
                {
                    // An empty driver name keeps the existing driver fields.
                    if (!string.IsNullOrEmpty(message.DriverName))
                    {
                        message.rmcJob.DriverHandheldActual = message.DriverName;
                        message.rmcJob.Driver = message.DriverName;
                    }
                    // ToString("d") formats the enum as its underlying integer, so StatusMobile
                    // stores the numeric handheld status, including values with no named member.
                    message.rmcJob.StatusMobile = Convert.ToInt32(message.ConcreteHandheldStatus.ToString("d"));
                    if (message.rmcJob.Status.Value != CompletedJobStatus)
                    {
                        // Maps the handheld stage to a job status and records the message
                        // timestamp in that stage's column; a missing timestamp leaves the column
                        // as it was, and values without a case leave Status unchanged.
                        switch (message.ConcreteHandheldStatus)
                        {
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.NEW:
                                message.rmcJob.Status = (int)Zalronia.Core.JobStatusType.Pending;
                                break;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.ENROUTETOFILL:
                                message.rmcJob.Status = (int)Zalronia.Core.JobStatusType.EnRoute;
                                if (message.Timestamp.HasValue) message.rmcJob.TimeOnRouteToCollect = message.Timestamp.Value;
                                break;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.ATPLANT:
                                message.rmcJob.Status = (int)Zalronia.Core.JobStatusType.InProgress;
                                if (message.Timestamp.HasValue) message.rmcJob.TimeOnCollectSite = message.Timestamp.Value;
                                break;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.ENROUTE:
                                message.rmcJob.Status = (int)Zalronia.Core.JobStatusType.EnRoute;
                                if (message.Timestamp.HasValue) message.rmcJob.TimeOnRouteToDeliver = message.Timestamp.Value;
                                // The on-route email is sent through RMCJobHelper with dc before
                                // the changes below are submitted.
                                RMCJobHelper.SendJobHandheldOnRouteEmail(message.rmcJob, dc);
                                break;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.NotUsed:
                                message.rmcJob.Status = (int)Zalronia.Core.JobStatusType.InProgress;
                                if (message.Timestamp.HasValue) message.rmcJob.TimeOnDeliverSite = message.Timestamp.Value;
                                break;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.POURING:
                                message.rmcJob.Status = (int)Zalronia.Core.JobStatusType.InProgress;
                                if (message.Timestamp.HasValue) message.rmcJob.TimeStartPour = message.Timestamp.Value;
                                break;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.Cancelled:
                                // Handheld cancellation uses its own code 12 rather than 4, so a
                                // later message for this job still passes the terminal-status
                                // check.
                                message.rmcJob.Status = CancelledOnHandheldJobStatus;
                                if (message.Timestamp.HasValue) message.rmcJob.CancelledMobileTime = message.Timestamp.Value;
                                break;
                        }
                    }
                    // Logged as complete under the ConcreteTicket log type with true as the last
                    // argument, before the job changes are submitted.
                    Common.LoggedDataHelper.Log(Zalronia.Core.LogAction.Complete, message.OutcomeDescription, message.rmcJob.RMCOrder.AccountId, message.rmcJob.RMCOrder.AddressId, message.rmcJob.Id.ToString(), Zalronia.Core.LogType.ConcreteTicket, message.DriverName, dc, true);
                    message.rmcJob.MobileReceived = true;
                    // A single SubmitChanges saves every change made to the job in this call,
                    // including the log entry if it went through dc.
                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Same flow as the RMC routine, applied to message.materialJob, except that the handheld
        /// status arrives as a string and the driver fields are always overwritten.
        /// </summary>
        private static void ProcessIfMaterialJob(Zalronia_ZalroniaLiveConcrete_Mobile_SaveStatusData message, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, MessageBase.ZalroniaMessageContext mc)
        {
            // When the message carries no job, the job is loaded by the message Guid and attached
            // to the message; a missing row throws, so nothing is logged or submitted.
            if (message != null && message.materialJob == null)
            {
                message.materialJob = dc.MaterialJobs.FirstOrDefault(mj => mj.Guid == message.Guid);
                if (message.materialJob == null)
                {
                    throw new Exception($"Zalronia_ZalroniaLiveConcrete_Mobile_SaveStatusData ProcessIfMaterialJob MaterialJob.Guid not found {message.Guid}");
                }
            }
            message.materialJob.MobileReceived = true;
            if (message.materialJob.Status != CompletedJobStatus && message.materialJob.Status != CancelledJobStatus)
            {
                ExternalConcreteJobHelper.ConcreteHandheldStatus handheldStatus;
                // A null, empty or whitespace status, or one that Enum.Parse rejects, becomes the
                // -99 sentinel. Enum.Parse also accepts numeric strings, so "7" yields 7 whether
                // or not a member has that value, and names are case-sensitive with this overload.
                if (message.Status != null && (!string.IsNullOrWhiteSpace(message.Status)))
                {
                    try
                    {
                        handheldStatus = (ExternalConcreteJobHelper.ConcreteHandheldStatus)Enum.Parse(typeof(ExternalConcreteJobHelper.ConcreteHandheldStatus), message.Status);
                    }
                    catch
                    {
                        handheldStatus = (ExternalConcreteJobHelper.ConcreteHandheldStatus)UnknownHandheldStatus;
                    }
                }
                else
                {
                    handheldStatus = (ExternalConcreteJobHelper.ConcreteHandheldStatus)UnknownHandheldStatus;
                }
                // Unlike the RMC routine, the lock exception ignores the job's Status: a job
                // locked at 6 accepts only another 6.
                if (!message.materialJob.StatusMobile.HasValue || message.materialJob.StatusMobile.Value != LockedHandheldStatus || (message.materialJob.StatusMobile.Value == LockedHandheldStatus && (int)handheldStatus == LockedHandheldStatus))
                {
                    // Overwritten even when DriverName is null or empty.
                    message.materialJob.DriverHandheldActual = message.DriverName;
                    message.materialJob.Driver = message.DriverName;
                    // With the sentinel, StatusMobile becomes -99, which later counts as not
                    // locked.
                    message.materialJob.StatusMobile = Convert.ToInt32(handheldStatus.ToString("d"));

                    if (message.materialJob.Status.Value != CompletedJobStatus)
                    {
                        switch (handheldStatus)
                        {
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.NEW:
                                message.materialJob.Status = (int)Zalronia.Core.JobStatusType.Pending;
                                break;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.ENROUTETOFILL:
                                message.materialJob.Status = (int)Zalronia.Core.JobStatusType.EnRoute;
                                if (message.Timestamp.HasValue) message.materialJob.TimeOnRouteToCollect = message.Timestamp.Value;
                                break;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.ATPLANT:
                                message.materialJob.Status = (int)Zalronia.Core.JobStatusType.InProgress;
                                if (message.Timestamp.HasValue) message.materialJob.TimeOnCollectSite = message.Timestamp.Value;
                                break;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.ENROUTE:
                                message.materialJob.Status = (int)Zalronia.Core.JobStatusType.EnRoute;
                                if (message.Timestamp.HasValue) message.materialJob.TimeOnRouteToDeliver = message.Timestamp.Value;
                                // Materials jobs send the on-route email through MaterialJobHelper
                                // instead.
                                Common.MaterialJobHelper.SendJobHandheldOnRouteEmail(message.materialJob, dc);
                                break;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.NotUsed:
                                message.materialJob.Status = (int)Zalronia.Core.JobStatusType.InProgress;
                                if (message.Timestamp.HasValue) message.materialJob.TimeOnDeliverSite = message.Timestamp.Value;
                                break;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.POURING:
                                message.materialJob.Status = (int)Zalronia.Core.JobStatusType.InProgress;
                                // For materials jobs, the pour start is stored in
                                // ConcreteTimeStartPour.
                                if (message.Timestamp.HasValue) message.materialJob.ConcreteTimeStartPour = message.Timestamp.Value;
                                break;
                            case ExternalConcreteJobHelper.ConcreteHandheldStatus.Cancelled:
                                message.materialJob.Status = CancelledOnHandheldJobStatus;
                                if (message.Timestamp.HasValue) message.materialJob.CancelledMobileTime = message.Timestamp.Value;
                                break;
                        }

                    }
                    // Logged under the ZalroniaLive log type with false as the last argument,
                    // unlike the RMC path.
                    Common.LoggedDataHelper.Log(Zalronia.Core.LogAction.Complete, message.OutcomeDescription, message.materialJob.MaterialOrder.AccountId, message.materialJob.MaterialOrder.AddressId, message.materialJob.Id.ToString(), Zalronia.Core.LogType.ZalroniaLive, message.DriverName, dc, false);
                    message.materialJob.MobileReceived = true;
                    dc.SubmitChanges();
                }
            }
        }
    }

}
