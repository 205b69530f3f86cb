/*
 * Validates inbound handheld messages for skip, material and concrete jobs against stored job and
 * vehicle schedule records, and writes failure log entries. Each public check attaches the message
 * metadata to the output object and tags it with its application type. When the service setting
 * enables validation, it then runs the shared private check; otherwise it returns true. The shared
 * check looks up jobs by ticket number and records an error scenario when none, an invalid one, a
 * de-assigned one or several match. It then consults the inbound journal, which may flag the
 * message for reprocessing without validation and set Proceed; the caller gets that Proceed flag
 * back. LogValidationFailure turns the output object's outcome and error text into a log entry
 * keyed by ticket or by device.
 */
namespace Zalronia.MobileMessageServer.MessageProcessing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using log4net;
    using Welrobex.Messaging.Common;
    using FenbeNia;
    using FenbeNia.Messaging;
    using Zalronia.Core;
    using Zalronia.DataBase;


    /// <summary>
    /// All members are static, so the single cached journal in the field below is shared by every
    /// caller of every method.
    /// </summary>
    public class InboundMessageValidationHelper
    {
        /// <summary>
        /// Created lazily by AllowMessageToGetReprocessedAfterAll from the first
        /// ZalroniaMessageContext it is given; later calls reuse it even when they pass a context
        /// with a different connection string or queueing system.
        /// </summary>
        private static FenbeNia.Messaging.ZalroniaInboundJournal _ZalroniaInboundJournal;

        /// <summary>
        /// Unlike the material and concrete variants, this one times its steps with a LogStopWatch
        /// and commits dc itself when validation is off. It returns true when validation is
        /// disabled, and otherwise the Proceed flag left by the shared check.
        /// </summary>
        public static bool IsThisSkipJobInboundMessageValid(IMessage message, object MessageMayHaveMetaDataProperty, ILog Log, ZalroniaDataContext dc, ZalroniaMessageContext mc, InboundProcessedMessageOut ProcessedResultsOut)
        {
            // The stopwatch start time falls back to the current time when the message carries no
            // Created value.
            var slw = new LogStopWatch(Log, "IsThisSkipJobInboundMessageValid", "START",
                                       message.Created.HasValue ? message.Created.Value : DateTime.Now,
                                       message.Id, message.Label, "", dc);
            ProcessedResultsOut.SetMetaDataToJournal(dc, MessageMayHaveMetaDataProperty);
            // Records in the timing log whether metadata is present once the journal step has run.
            if (ProcessedResultsOut.HasMetaData) slw.CheckPoint("SetMetaDataToJournal completed");
            else slw.CheckPoint("No MetaData");
            // The shared check switches on this value to pick the job table, log type and ticket
            // name, so it must be set before that call.
            ProcessedResultsOut.MobileApplicationType = MobileApplicationType.Skips;

            bool result;
            var validationEnabled = ServiceSettingsHelper.GetSettingsInstance(false, dc).EnableInboundHandheldMessageValidation;

            if (validationEnabled)
            {
                slw.CheckPoint("Error EnableInboundHandheldMessageValidation");

                result = MessageValidationFailureProcessing_UpdateJournalMetaData_Zalronia_Inbound_Journal(ProcessedResultsOut, message, Log, dc, mc);

                slw.CheckPoint("Error EnableInboundHandheldMessageValidation Complete");
            }
            else
            {
                result = true;
                // Commits whatever changes are pending on dc; the enabled branch makes no
                // SubmitChanges call in this method.
                dc.SubmitChanges();
            }

            slw.Stop("");

            return result;
        }

        /// <summary>
        /// Same flow as the skip variant, but without timing and without SubmitChanges; the shared
        /// check reads MaterialJobs for this type.
        /// </summary>
        public static bool IsThisMaterialJobInboundMessageValid(IMessage message, object MessageMayHaveMetaDataProperty, ILog Log, ZalroniaDataContext dc, ZalroniaMessageContext mc, InboundProcessedMessageOut ProcessedResultsOut)
        {
            ProcessedResultsOut.SetMetaDataToJournal(dc, MessageMayHaveMetaDataProperty);
            ProcessedResultsOut.MobileApplicationType = MobileApplicationType.Materials;

            bool result;
            var validationEnabled = ServiceSettingsHelper.GetSettingsInstance(false, dc).EnableInboundHandheldMessageValidation;

            if (validationEnabled)
            {
                result = MessageValidationFailureProcessing_UpdateJournalMetaData_Zalronia_Inbound_Journal(ProcessedResultsOut, message, Log, dc, mc);
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Concrete tickets are also checked against MaterialJobs; only the log type and the ticket
        /// name differ from the material path.
        /// </summary>
        public static bool IsThisConcreteJobInboundMessageValid(IMessage message, object MessageMayHaveMetaDataProperty, ILog Log, ZalroniaDataContext dc, ZalroniaMessageContext mc, InboundProcessedMessageOut ProcessedResultsOut)
        {
            ProcessedResultsOut.SetMetaDataToJournal(dc, MessageMayHaveMetaDataProperty);
            ProcessedResultsOut.MobileApplicationType = MobileApplicationType.Concrete;

            bool result;
            var validationEnabled = ServiceSettingsHelper.GetSettingsInstance(false, dc).EnableInboundHandheldMessageValidation;

            if (validationEnabled)
            {
                result = MessageValidationFailureProcessing_UpdateJournalMetaData_Zalronia_Inbound_Journal(ProcessedResultsOut, message, Log, dc, mc);
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns ProcessedResultsOut.Proceed, which this method only ever changes to true,
        /// through AllowMessageToGetReprocessedAfterAll. When a single valid job that is not
        /// de-assigned matches, or no VehicleScheduleId is present, Proceed keeps whatever value it
        /// had on entry.
        /// </summary>
        private static bool MessageValidationFailureProcessing_UpdateJournalMetaData_Zalronia_Inbound_Journal(InboundProcessedMessageOut ProcessedResultsOut, IMessage message, ILog Log, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Starts from the -1 cast as a no-type marker. Only the Skips, Materials and Concrete
            // branches replace it, so an unrecognised type keeps -1 in any reprocess log entry.
            ProcessedResultsOut.MessageTypeToLog = (LogType)(-1);

            if (ProcessedResultsOut.HasMetaData)
            {
                // With metadata but no VehicleScheduleId, nothing is checked, no error scenario is
                // set and no journal lookup happens.
                if (ProcessedResultsOut.MetaData.VehicleScheduleId.HasValue)
                {
                    IQueryable<JobValidityStatus> matchedJobsCheck;

                    switch (ProcessedResultsOut.MobileApplicationType)
                    {
                        // The query is deferred and runs each time Count or FirstOrDefault is
                        // called below. Rows are picked by ticket number alone, so a ticket
                        // attached to another schedule is still counted, with IsValid false.
                        case MobileApplicationType.Skips:
                            // As in the material query, deleted skip jobs are excluded before
                            // counting.
                            matchedJobsCheck = (from sj in dc.SkipJobs
                                                join vs in dc.VehicleSchedules on sj.VehicleScheduleId equals vs.Id
                                                where sj.TicketNo == ProcessedResultsOut.MetaData.TicketNumber &&
                                                        sj.Deleted == false
                                                select new JobValidityStatus
                                                {
                                                    // IsValid requires all of these: the job is on the
                                                    // metadata's schedule, that schedule is active and
                                                    // not deleted, and its vehicle equals the metadata
                                                    // vehicle unless the metadata vehicle is null.
                                                    // Example: a job on schedule 7 while the metadata
                                                    // says 8 gives IsValid false even though the ticket
                                                    // number matches.
                                                    Status = sj.Status,
                                                    IsValid =
                                                        ((sj.VehicleScheduleId == ProcessedResultsOut.MetaData.VehicleScheduleId &&
                                                            sj.Deleted == false &&
                                                            vs.Id == (long?)ProcessedResultsOut.MetaData.VehicleScheduleId &&
                                                            vs.Active == true &&
                                                            vs.Deleted == false && sj.Deleted == false) &&
                                                            (vs.VehicleId == ProcessedResultsOut.MetaData.VehicleId ||
                                                            ProcessedResultsOut.MetaData.VehicleId == null))
                                                });

                            ProcessedResultsOut.MessageTypeToLog = LogType.SkipTicketNotValidAgainst_VehicleScheduled;
                            break;

                        // Both types share MaterialJobs and the same validity rule; this branch
                        // only chooses which log type is recorded.
                        case MobileApplicationType.Concrete:
                        case MobileApplicationType.Materials:
                            if (ProcessedResultsOut.MobileApplicationType == MobileApplicationType.Materials)
                                ProcessedResultsOut.MessageTypeToLog = LogType.MaterialTicketNotValidAgainst_VehicleScheduled;
                            else
                                ProcessedResultsOut.MessageTypeToLog = LogType.ConcreteTicketNotValidAgainst_VehicleScheduled;
                            matchedJobsCheck = (from mj in dc.MaterialJobs
                                                join vs in dc.VehicleSchedules on mj.VehicleScheduleId equals vs.Id
                                                where mj.TicketNo == ProcessedResultsOut.MetaData.TicketNumber &&
                                                        mj.Deleted == false
                                                select new JobValidityStatus
                                                {
                                                    Status = mj.Status,
                                                    IsValid =
                                                        ((mj.VehicleScheduleId == ProcessedResultsOut.MetaData.VehicleScheduleId &&
                                                            mj.Deleted == false &&
                                                            vs.Id == (long?)ProcessedResultsOut.MetaData.VehicleScheduleId &&
                                                            vs.Active == true &&
                                                            vs.Deleted == false && mj.Deleted == false) &&
                                                            (vs.VehicleId == ProcessedResultsOut.MetaData.VehicleId ||
                                                            ProcessedResultsOut.MetaData.VehicleId == null))
                                                });
                            break;

                        default:
                            // An unrecognised type leaves no query, which the count step below
                            // treats the same as no match.
                            matchedJobsCheck = null;
                            break;
                    }

                    switch (ProcessedResultsOut.MobileApplicationType)
                    {
                        case MobileApplicationType.Skips:
                            ProcessedResultsOut.TicketTypeName = "Skip";
                            break;
                        case MobileApplicationType.Concrete:
                            ProcessedResultsOut.TicketTypeName = "Concrete";
                            break;
                        case MobileApplicationType.Materials:
                            ProcessedResultsOut.TicketTypeName = "Material";
                            break;
                        default:
                            ProcessedResultsOut.TicketTypeName = "Unknown !";
                            break;
                    }

                    // Set when nothing matches, when no query could be built, or when the single
                    // match fails the IsValid test. Each of these ends in the same
                    // already-deassigned error text below.
                    var alreadyDeassignedOrNothingMatches = false;

                    // Example: zero rows sets the flag; one row goes on to the job checks; three
                    // rows take the multiple-tickets branch. Each Count call runs the query again.
                    if (matchedJobsCheck == null || matchedJobsCheck.Count() == 0) alreadyDeassignedOrNothingMatches = true;
                    else if (matchedJobsCheck.Count() == 1)
                    {
                        var job = matchedJobsCheck.FirstOrDefault();
                        if (job == null) alreadyDeassignedOrNothingMatches = true;
                        else if (job.IsValid == false)
                        {
                            alreadyDeassignedOrNothingMatches = true;
                        }
                        else if (job.Status == Convert.ToInt32(JobStatusType.DeAssigned.ToString("d")))
                        {
                            // Placeholder {7} is the ticket type name set above, so the text
                            // begins, for example, "The Skip ticket".
                            ProcessedResultsOut.ErrorScenario = string.Format("The {7} ticket {0} has been set to a status of {1} and therefore should not be being processed\non vehicle {2} for a message of type {3} created at {4}.\nFor driver {5}.\n Using device{6}", ProcessedResultsOut.MetaData.TicketNumber, JobStatusType.DeAssigned.ToString(), ProcessedResultsOut.MetaData.VehicleRegistration, message.Label, ProcessedResultsOut.MetaData.Created, ProcessedResultsOut.MetaData.DriverName, ProcessedResultsOut.DeviceIdentifier, ProcessedResultsOut.TicketTypeName);
                            // This only sets Proceed when the journal entry asks for reprocessing
                            // without validation; otherwise the error scenario stays and Proceed
                            // is untouched.
                            AllowMessageToGetReprocessedAfterAll(ProcessedResultsOut, message, Log, dc, mc);
                        }
                    }
                    else
                    {
                        // Several non-deleted jobs share the ticket number; none of them is
                        // inspected for validity or status on this path.
                        ProcessedResultsOut.ErrorScenario = string.Format("Multiple {6} tickets found for {0} for the ticket processed.\nOn vehicle {1}.\nFor a message of type {2}.\nCreated at {3}.\nBy driver {4}.\nUsing device{5}", ProcessedResultsOut.MetaData.TicketNumber, ProcessedResultsOut.MetaData.VehicleRegistration, message.Label, ProcessedResultsOut.MetaData.Created, ProcessedResultsOut.MetaData.DriverName, ProcessedResultsOut.DeviceIdentifier, ProcessedResultsOut.TicketTypeName);
                        AllowMessageToGetReprocessedAfterAll(ProcessedResultsOut, message, Log, dc, mc);
                    }

                    if (alreadyDeassignedOrNothingMatches)
                    {
                        var sb = new StringBuilder();
                        // This wording is used for every flagged case, including no match at all
                        // and a match on the wrong schedule or vehicle.
                        sb.AppendFormat("Ticket was already deassigned from {0}.<br />", ProcessedResultsOut.MetaData.VehicleRegistration);
                        sb.AppendFormat("Work done by {0}", ProcessedResultsOut.MetaData.DriverName);
                        ProcessedResultsOut.ErrorScenario = sb.ToString();
                        AllowMessageToGetReprocessedAfterAll(ProcessedResultsOut, message, Log, dc, mc);
                    }
                }

            }
            else
            {
                // Without metadata no job lookup happens; only an outcome description is built
                // from the label and the creation time, formatted as hour, minutes, AM/PM,
                // weekday, day, month abbreviation and year.
                var messageCreated = message.Created.HasValue ? message.Created.Value.ToString(@"h:mm tt ddd dd/MMM/yyyy") : DateTime.Now.ToString(@"h:mm tt ddd dd/MMM/yyyy");
                ProcessedResultsOut.OutcomeDescription = string.Format(@"{0} {1}. ", message.Label, messageCreated);
            }


            return ProcessedResultsOut.Proceed;
        }

        /// <summary>
        /// Looks up the journal entry for this message's original id. Only when that entry carries
        /// ReprocessWithoutValidation does it set both output flags to true and, with metadata,
        /// write a Processed log entry with user WS5User and MessageTypeToLog as the type.
        /// </summary>
        private static void AllowMessageToGetReprocessedAfterAll(InboundProcessedMessageOut ProcessedResultsOut, IMessage message, ILog Log, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            if (_ZalroniaInboundJournal == null) _ZalroniaInboundJournal = ZalroniaInboundJournal.Get(mc.MessageQueueDatabaseConnectionString, mc.GetMessageQueueingSystem());

            // A null result, such as for a message with no journal entry, leaves the output object
            // unchanged.
            var journalledMessage = _ZalroniaInboundJournal.PeekJournalledMessageByOriginalMessageId(message.Id);

            if (journalledMessage != null && journalledMessage.ReprocessWithoutValidation == true)
            {
                ProcessedResultsOut.ReprocessWithoutValidation = true;
                ProcessedResultsOut.Proceed = true;

                if (ProcessedResultsOut.HasMetaData)
                {
                    LoggedDataHelper.Log(LogAction.Processed, string.Format("Reprocessing Attempt Requested For {0} Job {1} ({2}) '{3}' ", ProcessedResultsOut.MetaData.TicketTypeIdAsEnum.ToString(), ProcessedResultsOut.MetaData.TicketNumber, ProcessedResultsOut.MetaData.Created, ProcessedResultsOut.OutcomeDescription), accountId: null, addressId: null, lookupId: ProcessedResultsOut.MetaData.TicketId, type: ProcessedResultsOut.MessageTypeToLog, user: "WS5User", dc: dc);
                }
            }
        }

        public static void LogValidationFailure_Zalronia_Inbound_Journal(int? accountId, int? addressId, string lookupId, LogType type, string user, IMessage message, ILog Log, ZalroniaDataContext dc)
        {
        }

        /// <summary>
        /// Builds the comment only when OutcomeDescription is non-empty; otherwise an empty comment
        /// is still logged. The text runs: outcome description, REJECTED, the error scenario, the
        /// failed-queue notice, then a retry URL when metadata exists.
        /// </summary>
        public static void LogValidationFailure_Zalronia_Inbound_Journal(InboundProcessedMessageOut ProcessedResultsOut, IMessage message, ILog Log, ZalroniaDataContext dc)
        {
            var commentBuilder = new StringBuilder();

            var logComment = "";

            if (!string.IsNullOrEmpty(ProcessedResultsOut.OutcomeDescription))
            {
                // Each period in ErrorScenario gets a trailing space, so "AB12.\nFor" becomes
                // "AB12. \nFor", and a decimal such as 1.5 becomes "1. 5".
                commentBuilder.AppendFormat(
                            @"{2}<br />REJECTED<br />{0}<br />MOVED TO Zalronia Inbound Failed Queue<br />You may want to contact support for further advice: <br />{1})",
                            ProcessedResultsOut.ErrorScenario.Replace(@".", @". "),
                            ProcessedResultsOut.HasMetaData ?
                            ZalroniaQueue_InboundFailed.GetATicketsRetryAfterFailureURL(ProcessedResultsOut.MetaData.TicketNumber, ProcessedResultsOut.MetaData.TicketTypeId) : "",
                            ProcessedResultsOut.OutcomeDescription);

            }

            logComment = commentBuilder.ToString();

            // Logs against the ticket only when there is metadata, a non-blank ticket number and a
            // MetaData.LogType other than the -1 marker. This test reads MetaData.LogType, not the
            // MessageTypeToLog set by the validator.
            if (ProcessedResultsOut.HasMetaData && !string.IsNullOrWhiteSpace(ProcessedResultsOut.MetaData.TicketNumber) &&
                ProcessedResultsOut.MetaData.LogType != (LogType)(-1))
            {
                LoggedDataHelper.Log(
                    LogAction.MobileMessageFailedEmail,
                    logComment,
                    accountId: null, addressId: null, lookupId: ProcessedResultsOut.MetaData.TicketId,
                    type: ProcessedResultsOut.MetaData.LogType,
                    user: ProcessedResultsOut.MetaData.DriverName, dc: dc);
            }
            else
            {
                // Falls back to the device identifier as the lookup and DeviceUnknown as the type.
                LoggedDataHelper.Log(
                    LogAction.MobileMessageFailedEmail,
                    logComment,
                    accountId: null, addressId: null, lookupId: ProcessedResultsOut.DeviceIdentifier,
                    type: LogType.DeviceUnknown,
                    user: ProcessedResultsOut.MetaData.DriverName,
                    dc: dc);
            }
        }

        /// <summary>
        /// Null input gives null. Enum.TryParse accepts any numeric string, so an integer with no
        /// named member, such as 99, comes back as that cast value rather than null.
        /// </summary>
        private static MobileApplicationType? GetCurrentloggedInTypeFrom(int? CurrentloggedInTypeId)
        {
            MobileApplicationType? result;
            var type = (MobileApplicationType)(-1);

            if (CurrentloggedInTypeId.HasValue)
            {
                if (Enum.TryParse<MobileApplicationType>(CurrentloggedInTypeId.ToString(), out type))
                {
                    result = type;
                }
                else result = null;
            }
            else result = null;

            return result;
        }

        /// <summary>
        /// Projection used by the job queries: the job's status and whether the job and its
        /// schedule agree with the message metadata, both nullable as they come from the query.
        /// </summary>
        private class JobValidityStatus
        {
            public int? Status { get; set; }

            public bool? IsValid { get; set; }
        }
    }
}
