/*
 * Handles a handheld request to cancel a material job. When the job on the message has one of five
 * handheld statuses, it records the cancellation type, the signature or 'No one on site', any
 * print-out, the cancelled statuses and times, and requests the cancellation e-mail. For any other
 * status, only a warning is logged. For any job that is present, a de-assign message then goes to
 * devices. Every call ends with a single SubmitChanges on the data context.
 */
using System;
using System.Linq;
using System.Text;
using FenbeNia;
using FenbeNia.External;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.MaterialJobs;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Messaging.ZalroniaLive;


namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.MaterialJobs
{
    /// <summary>
    /// Cancels a material job from the handheld, but only while the job's mobile status is New,
    /// Active, EnRoute or OnSite.
    /// </summary>
    public class MaterialJobCancelTicketMessageProcessor
    {
        /// <summary>
        /// The job is taken from message.materialJob, not looked up here. MaterialJobId is only
        /// used in log text, so a message whose job was not attached is treated as a missing job.
        /// </summary>
        internal static void Zalronia_ZalroniaLiveMaterialJob_Mobile_CancelTicket(
            Zalronia_ZalroniaLiveMaterialJob_Mobile_CancelTicket message,
            string user,
           ZalroniaDataContext dc,
            ZalroniaMessageContext mc)
        {
            var sb = new StringBuilder();

            WelteBexLogHelper.Log.InfoFormat(
                "Processing cancellation of MaterialJob Id {0} (Ticket No {1}) from vehicle registration '{2}'. TimeComplete: {3} CancellationTypeId: {4}",
                message.MaterialJobId,
                message.TicketNumber,
                message.VehicleRegistration,
                message.TimeComplete,
                message.CancellationTypeId
            );

            var materialJob = message.materialJob;

            if (materialJob != null)
            {
                // The raw StatusMobile number is mapped by the helper to a handheld status, and
                // the switch below decides on that mapped value.
                var materialHandHeldStatus = ExternalMaterialJobHelper.GetMaterialHandHeldStatuses(materialJob.StatusMobile);

                switch (materialHandHeldStatus)
                {
                    case ExternalMaterialJobHelper.MaterialHandHeldStatuses.New:
                    case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToCollect:
                    case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnCollectSite:
                    case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToDeliver:
                    case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnDeliverSite:
                        // Cancellation

                        var cancellationType = dc.CancellationTypes.SingleOrDefault(c => c.Id == message.CancellationTypeId);

                        // An unknown CancellationTypeId only logs a warning. The cancellation
                        // still goes ahead, and the job's existing cancellation type and reason
                        // stay as they were.
                        if (cancellationType != null)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Setting CancellationTypeId to {0} ({1}).",
                                cancellationType.Id,
                                cancellationType.Description
                                );
                            // The reason text comes from the type's description, so the job keeps
                            // a readable reason next to the Id.
                            materialJob.MobileCancellationTypeId = cancellationType.Id;
                            materialJob.CancelledMobileReason = cancellationType.Description;
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat(
                                "CancellationType Id '{0}' does not exist. The cancellation type has not been set.",
                                message.CancellationTypeId
                            );
                        }

                        // When NoOneOnSite is set, any signature in the message is ignored and
                        // ToOtherSignature is left unchanged.
                        if (message.NoOneOnSite)
                        {
                            WelteBexLogHelper.Log.InfoFormat(
                                "Defaulting customer signed by (Signature1SignedBy) to 'No one on site', because the 'NoOneOnSite' flag is set in the message."
                                );

                            // The 'No one on site' name is written to the customer signed-by
                            // field, as is the signer of a real signature (the ToOther fields).
                            materialJob.ToOtherSignatureSignedBy = "No one on site";
                        }
                        else
                        {
                            // With no signature and the flag unset, neither signature field
                            // changes, but the cancellation still continues.
                            if (message.CustomerSignature == null)
                            {
                                WelteBexLogHelper.Log.WarnFormat(
                                    "The message does not contain the CustomerSignature."
                                );
                            }
                            else
                            {
                                WelteBexLogHelper.Log.InfoFormat(
                                    "Recording customer signature (Signature1). {0} bytes. Signed by '{1}'.",
                                    message.CustomerSignature.Length,
                                    message.CustomerSignedBy
                                );
                                // Transparency is removed from the signature image before it is
                                // stored.
                                materialJob.ToOtherSignature = ImageHelper.RemoveTransparency(message.CustomerSignature);

                                // A signature with an empty or whitespace signer name is still
                                // stored, but the previous signed-by value is kept.
                                if (!String.IsNullOrWhiteSpace(message.CustomerSignedBy))
                                {
                                    materialJob.ToOtherSignatureSignedBy = message.CustomerSignedBy;
                                }
                                else
                                {
                                    WelteBexLogHelper.Log.WarnFormat(
                                        "The CustomerSignedBy field was empty. This is required to prove who signed for the job."
                                    );
                                }
                            }
                        }

                        // A null or empty print-out is skipped. Otherwise it is stored as a
                        // document keyed by the job Id text, under the MobileCancelTicket store
                        // type, and attributed to the calling user.
                        if (!String.IsNullOrEmpty(message.PrintOut))
                        {

                            WelteBexLogHelper.Log.InfoFormat(
                                "Storing cancel ticket print out from mobile."
                                );

                            MobilePrintOutHelper.StoreTicketPrintAsDocument("CancelTicketPrint", materialJob.Id.ToString(), StoreType.MobileCancelTicket, message.PrintOut, user, dc);
                        }

                        WelteBexLogHelper.Log.InfoFormat(
                            "Changing status to MobileCancelled."
                        );

                        // The enum's numeric value goes through its "d" string form back into an
                        // int, which gives the same number as a direct cast.
                        materialJob.Status = Convert.ToInt32((JobStatusType.MobileCancelled).ToString("d"));
                        // The mobile status is set to Cancelled, so a repeated cancel message for
                        // this job would no longer match the five accepted handheld statuses.
                        materialJob.StatusMobile = Convert.ToInt32((ExternalMaterialJobHelper.MaterialHandHeldStatuses.Cancelled).ToString("d"));
                        // The cancellation time and completion time are both set to the device's
                        // TimeComplete.
                        materialJob.CancelledMobileTime = message.TimeComplete;
                        materialJob.TimeComplete = message.TimeComplete;
                        // The Cancelled flag is set together with both status fields, so all three
                        // show the job as cancelled once saved.
                        materialJob.Cancelled = true;


                        // The e-mail helper is called before the final SubmitChanges, so it runs
                        // while the new values are still unsaved in the data context.
                        MaterialJobHelper.SendJobMobileCancelledEmail(materialJob, dc); 

                        break;
                    default:
                        // The status name is looked up in JobStatusType, even though the status is
                        // mapped through MaterialHandHeldStatuses above, so the name shown may not
                        // match.
                        var jsName = Enum.GetName(typeof(JobStatusType), materialJob.StatusMobile);

                        WelteBexLogHelper.Log.WarnFormat(
                            "The MaterialJob is currently in the status {0} ({1}). However, the cancellation can only be processed if the job is in the Active, EnRoute or OnSite status. This message has been ignored to ensure the status is not changed inappropriately.",
                            materialJob.StatusMobile,
                            jsName
                        );

                        // This branch changes no field of the job, so the only effects are the
                        // warning and the de-assign below.
                        break;
                }

                // The de-assign message goes to devices even when the cancellation was refused
                // because of the job's status.
                var deassignmessage = new Zalronia_ZalroniaLiveMaterialJob_Server_DeAssign();
                // The creator label marks the de-assign as coming from a handheld cancellation.
                deassignmessage.CreatedBy = "PDA cancellation";
                // Devices identify the job to drop by its Id and ticket number.
                deassignmessage.HostId =  materialJob.Id;
                // The timestamp is the server's local time, not the device's TimeComplete.
                deassignmessage.Timestamp = DateTime.Now;
                deassignmessage.VehicleRegistration = "";
                deassignmessage.TicketNumber = materialJob.TicketNo;

                // The message is sent through the message context to devices of the
                // ZalroniaLiveMaterials application type.
                MobileDeviceHelper.SendMessageToDevices(deassignmessage, dc, mc, ApplicationType.ZalroniaLiveMaterials);
            }
            else
            {
                // With no job on the message, nothing is sent and no job is changed. The
                // SubmitChanges below still runs.
                WelteBexLogHelper.Log.WarnFormat(
                    "MaterialJob Id {0} does not exist. The message has not been processed.",
                    message.MaterialJobId
                );
            }

            // Runs in every case, so the de-assign is sent before the cancellation changes are
            // saved.
            dc.SubmitChanges();
        }
    }
}
