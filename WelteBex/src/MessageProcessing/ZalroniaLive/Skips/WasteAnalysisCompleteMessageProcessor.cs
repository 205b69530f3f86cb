/*
 * Records a waste analysis reported from a mobile device on the skip job attached to the message.
 * The waste allocation, bulky items and notes are copied onto the job, and an exception
 * notification is sent when the message names a known exception type. Each step writes its outcome
 * to the application log and to a StringBuilder. After the job is saved, the collected text is
 * stored as one logged-data entry against the job. When the message carries no job, only a warning
 * is logged and nothing is saved.
 */
using System;
using System.Linq;
using System.Text;
using FenbeNia;
using FenbeNia.External;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.Skips;
using Zalronia.Core;
using Zalronia.DataBase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Skips
{
    public class WasteAnalysisCompleteMessageProcessor
    {
        /// <summary>
        /// Unlike the status processor, this method never looks the job up. A null message.skipJob
        /// is reported by SkipJobId and processing ends.
        /// </summary>
        internal static void Zalronia_ZalroniaLiveSkip_Mobile_WasteAnalysisComplete(
            Zalronia_ZalroniaLiveSkip_Mobile_WasteAnalysisComplete message,
           ZalroniaDataContext dc,
            ZalroniaMessageContext mc)
        {
            // Gathers the lines sent to the application log, so the stored entry summarises how
            // this message was handled.
            var sb = new StringBuilder();

            SkipJob skipJob = message.skipJob;

            string s;
            if (skipJob != null)
            {

                WelteBexLogHelper.Log.InfoFormat("Recording waste analysis on SkipJob Id {0} (Ticket No {1}). Analysis Timestamp: {2} Waste Allocation: {3} Bulky Items: {4}",
                    message.SkipJobId,
                    skipJob.TicketNo,
                    message.AnalysisTimestamp,
                    message.WasteAllocation,
                    message.BulkyItems
                    );

                s = string.Format("Recording waste analysis on SkipJob Id {0} (Ticket No {1}). Analysis Timestamp: {2} Waste Allocation: {3} Bulky Items: {4}",
                    message.SkipJobId,
                    skipJob.TicketNo,
                    message.AnalysisTimestamp,
                    message.WasteAllocation,
                    message.BulkyItems
                    );
                WelteBexLogHelper.Log.Info(s);
                sb.AppendLine(s);
            
                // An empty incoming allocation keeps the stored one. A different non-empty stored
                // value is overwritten after a warning, while an identical value is overwritten
                // without one.
                if (!String.IsNullOrEmpty(message.WasteAllocation))
                {
                    if (!String.IsNullOrEmpty(skipJob.WasteAllocation) && skipJob.WasteAllocation != message.WasteAllocation)
                    {
                        WelteBexLogHelper.Log.WarnFormat(
                            "The skip job already has a waste allocation recorded which will be overwritten by the waste allocation in this message. Old Waste Allocation on Skip Job: {0}.",
                            skipJob.WasteAllocation
                            );
                        s = string.Format("The skip job already has a waste allocation recorded which will be overwritten by the waste allocation in this message. Old Waste Allocation on Skip Job: {0}.",
                            skipJob.WasteAllocation
                            );
                        WelteBexLogHelper.Log.Warn(s);
                        sb.AppendLine(s);
                    }

                    skipJob.WasteAllocation = message.WasteAllocation;
                }
                else
                {
                    WelteBexLogHelper.Log.WarnFormat(
                        "No waste allocation was specified. WasteAllocation is always required during waste analysis."
                        );
                    s = "No waste allocation was specified. WasteAllocation is always required during waste analysis.";
                    WelteBexLogHelper.Log.Warn(s);
                    sb.AppendLine(s);
                }

                // Bulky items follow the same overwrite rule as the waste allocation. Their
                // absence is logged as info, whereas a missing allocation is a warning.
                if (!String.IsNullOrEmpty(message.BulkyItems))
                {
                    if (!String.IsNullOrEmpty(skipJob.BulkyItem) && skipJob.BulkyItem != message.BulkyItems)
                    {
                        WelteBexLogHelper.Log.WarnFormat(
                            "The skip job already has bulky items recorded which will be overwritten by the bulky items in this message. Old Bulky Items from Skip Job: {0}.",
                            skipJob.BulkyItem
                            );
                        s = string.Format("The skip job already has bulky items recorded which will be overwritten by the bulky items in this message. Old Bulky Items from Skip Job: {0}.",
                            skipJob.BulkyItem
                            );
                        WelteBexLogHelper.Log.Warn(s);
                        sb.AppendLine(s);
                    }

                    skipJob.BulkyItem = message.BulkyItems;
                }
                else
                {
                    WelteBexLogHelper.Log.InfoFormat(
                        "No bulky items were recorded."
                        );
                    s = "No bulky items were recorded.";
                    WelteBexLogHelper.Log.Info(s);
                    sb.AppendLine(s);
                }

                // Notes overwrite the stored text without a warning. Empty notes leave the stored
                // text unchanged.
                if (!String.IsNullOrEmpty(message.Notes))
                {
                    skipJob.WasteAnalysisNotes = message.Notes;
                }

                // An exception type id with no matching row is skipped without logging. The
                // notification is sent before the changes below are saved.
                if (message.ExceptionTypeId.HasValue)
                {
                    var exceptionType = dc.ExceptionTypes.FirstOrDefault(e => e.Id == message.ExceptionTypeId);
                    if (exceptionType != null)
                    {
                        ExternalSkipHelper.SendMobileWasteAnalysisExceptionNotification(
                            skipJob, null, exceptionType, "", dc);
                    }
                }

                dc.SubmitChanges();
            }
            else
            {
                WelteBexLogHelper.Log.WarnFormat("SkipJob Id {0} does not exist.", message.SkipJobId);
                s = string.Format("SkipJob Id {0} does not exist.", message.SkipJobId);
                WelteBexLogHelper.Log.Warn(s);
                sb.AppendLine(s);
            }

            // The entry is written only when a job exists, after SubmitChanges. It is attributed
            // to the job's DriverHandheldActual.
            var log = sb.ToString();
            if (skipJob != null)
            {
                // The extra true argument is passed only when metadata exists and its vehicle
                // registration is blank. A null MetaData takes the other call.
                if (message.MetaData != null && string.IsNullOrWhiteSpace(message.MetaData.VehicleRegistration))
                {
                    LoggedDataHelper.Log(LogAction.Updated, log, skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, skipJob.Id.ToString(), LogType.SkipJob, skipJob.DriverHandheldActual, dc, true);
                }
                else
                {
                    LoggedDataHelper.Log(LogAction.Updated, log, skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, skipJob.Id.ToString(), LogType.SkipJob, skipJob.DriverHandheldActual, dc);
                }
            }
        }
    }
}
