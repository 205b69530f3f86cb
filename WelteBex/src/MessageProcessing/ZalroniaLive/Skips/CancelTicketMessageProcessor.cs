/*
 * Handles a handheld's request to cancel a skip job. When the job attached to the message is
 * Active, EnRoute or OnSite, it first sends a de-assign message for the job to every
 * ZalroniaLiveSkips device. It then copies the cancellation type, signatures, print-out and notes
 * from the message onto the job and marks it MobileCancelled and cancelled. Any other status, or a
 * missing job, is only logged. The job's changes are persisted by one SubmitChanges call at the
 * end.
 */
using System;
using System.Linq;
using FenbeNia.Messaging.ZalroniaLive.Skips;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia.Messaging;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Skips
{
    public class CancelTicketMessageProcessor
    {
        /// <summary>
        /// The method never loads the job by SkipJobId. It works on message.skipJob and treats null
        /// as a job that does not exist. user is used only as the owner passed when storing the
        /// print-out.
        /// </summary>
        internal static void Zalronia_ZalroniaLiveSkip_Mobile_CancelTicket(Zalronia_ZalroniaLiveSkip_Mobile_CancelTicket message, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {

            WelteBexLogHelper.Log.InfoFormat("Processing cancellation of SkipJob Id {0} (Ticket No {1}) from vehicle registration '{2}'. TimeComplete: {3} CancellationTypeId: {4}",
                                                                 message.SkipJobId,
                                                                 message.TicketNumber,
                                                                 message.VehicleRegistration,
                                                                 message.TimeComplete,
                                                                 message.CancellationTypeId);

            if (message.skipJob != null)
            {
                // Only these three statuses count as cancellable. A job in any other status is
                // left untouched, so a late or repeated message cannot change it.
                if (message.skipJob.Status == (int)JobStatusType.Active || message.skipJob.Status == (int)JobStatusType.EnRoute || message.skipJob.Status == (int)JobStatusType.OnSite)
                {
                    // The de-assign carries the job's id and ticket number with an empty vehicle
                    // registration, and it is sent before any of the job's fields are changed.
                    var deAssign = new Zalronia_ZalroniaLiveSkip_Server_DeAssign
                    {
                        CreatedBy = "PDA cancellation",
                        HostId = message.skipJob.Id,
                        Timestamp = DateTime.Now,
                        VehicleRegistration = "",
                        TicketNo = message.skipJob.TicketNo,
                    };

                    // It goes to every device of the ZalroniaLiveSkips application type, not only
                    // the one that cancelled, so any other handheld holding the job is told as
                    // well.
                    MobileDeviceHelper.SendMessageToDevices(deAssign, dc, mc, new ApplicationType[] { ApplicationType.ZalroniaLiveSkips });

                    // SingleOrDefault gives null for an unknown id. The job then keeps its
                    // previous MobileCancellationTypeId and processing continues, so an unknown
                    // type does not stop the cancellation.
                    var cancellationType = dc.CancellationTypes.SingleOrDefault(c => c.Id == message.CancellationTypeId);
                    if (cancellationType != null)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Setting CancellationTypeId to {0} ({1}).", cancellationType.Id, cancellationType.Description);
                        message.skipJob.MobileCancellationTypeId = cancellationType.Id;
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("CancellationType Id '{0}' does not exist. The cancellation type has not been set.", message.CancellationTypeId);
                    }

                    // save NoOneOnSite flag from message
                    if (message.NoOneOnSite)
                    {
                        // NoOneOnSite takes priority. Any customer signature in the same message
                        // is ignored, and Signature1 itself keeps whatever value it had.
                        WelteBexLogHelper.Log.InfoFormat("Defaulting customer signed by (Signature1SignedBy) to 'No one on site', because the 'NoOneOnSite' flag is set in the message.");
                        message.skipJob.Signature1SignedBy = "No one on site";
                    }
                    else if (message.CustomerSignature != null)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Recording customer signature (Signature1). {0} bytes. Signed by '{1}'.", message.CustomerSignature.Length, message.CustomerSignedBy);
                        // The raw bytes are converted to PNG and the result is then passed through
                        // RemoveTransparency. The second assignment replaces the first, so the
                        // stored image is the output of both steps.
                        message.skipJob.Signature1 = ImageConverter.ConvertToPng(message.CustomerSignature);
                        message.skipJob.Signature1 = FenbeNia.ImageHelper.RemoveTransparency(message.skipJob.Signature1);

                        // A signature with a blank name is still stored. Only the signed-by name
                        // is skipped, and a warning is logged.
                        if (!string.IsNullOrWhiteSpace(message.CustomerSignedBy))
                        {
                            message.skipJob.Signature1SignedBy = message.CustomerSignedBy;
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The CustomerSignedBy field was empty. This is required to prove who signed for the job.");
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The message does not contain the CustomerSignature.");
                    }

                    // The driver signature is handled independently of the customer branch, so it
                    // is recorded even when NoOneOnSite is set.
                    if (message.DriverSignature != null)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Recording driver signature (Signature2). {0} bytes. Signed by '{1}'.", message.DriverSignature.Length, message.DriverSignedBy);
                        message.skipJob.Signature2 = ImageConverter.ConvertToPng(message.DriverSignature);
                        message.skipJob.Signature2 = FenbeNia.ImageHelper.RemoveTransparency(message.skipJob.Signature2);

                        if (!string.IsNullOrWhiteSpace(message.DriverSignedBy))
                        {
                            message.skipJob.Signature2SignedBy = message.DriverSignedBy;
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The DriverSignedBy field was empty.");
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The message does not contain the DriverSignature.");
                    }

                    //Save the cancel ticket prinout as document
                    if (!string.IsNullOrEmpty(message.PrintOut))
                    {
                        WelteBexLogHelper.Log.InfoFormat("Storing cancel ticket print out from mobile.");

                        // The print-out is stored as a document keyed by the job id as a string,
                        // under CANCELLED_SKIP_TICKET. A null or empty print-out stores nothing.
                        MobilePrintOutHelper.StoreTicketPrintAsDocument("CancelTicketPrint", message.skipJob.Id.ToString(), StoreType.CANCELLED_SKIP_TICKET, message.PrintOut, user, dc);
                    }

                    // Save the mobile notes
                    if(!string.IsNullOrEmpty(message.NotesMobile))
                    {
                        // Empty notes leave any existing NotesMobile in place rather than clearing
                        // it.
                        message.skipJob.NotesMobile = message.NotesMobile;
                    }

                    WelteBexLogHelper.Log.InfoFormat("Changing status to MobileCancelled.");
                    // StatusMobile is then copied from Status, so both fields hold MobileCancelled
                    // after a mobile cancellation.
                    message.skipJob.Status = (int)JobStatusType.MobileCancelled;
                    message.skipJob.StatusMobile = message.skipJob.Status;


                    message.skipJob.Cancelled = true;
                }
                else
                {
                    // Enum.GetName returns null when the value matches no JobStatusType member;
                    // the name then appears empty in the warning.
                    string status = Enum.GetName(typeof(JobStatusType), message.skipJob.StatusMobile);
                    WelteBexLogHelper.Log.WarnFormat("The message.skipJob is currently in the status {0} ({1}). However, the cancellation can only be processed if the job is in the Active, EnRoute or OnSite status. This message has been ignored to ensure the status is not changed inappropriately.",
                                                                         message.skipJob.StatusMobile, status);
                }
            }
            else
            {
                WelteBexLogHelper.Log.WarnFormat("message.skipJob Id {0} does not exist. The message has not been processed.", message.SkipJobId);
            }

            // This is reached on every path, including ignored messages, so it also persists any
            // other pending changes on the same context.
            dc.SubmitChanges();
        }
    }
}
