/*
 * Applies a handheld device's complete-ticket message to a skip job. It first checks that the job
 * is not already finished or withdrawn. It then copies the driver, signatures, position, weights,
 * times, notes, containers, payments, waste and EWC codes onto the job, marks it MobileComplete
 * and fires the follow-on emails, SMS, alerts and integrations. Changes go through the main
 * context dc, which is saved many times along the way, and the image store context dcStore, which
 * is saved once after photos are renamed. The status change comes after the data fields are set,
 * and the notifications that follow read the job in its new state.
 */
using FenbeNia;
using FenbeNia.External;
using FenbeNia.External.WebPortal;
using FenbeNia.Finance.Payment;
using FenbeNia.Messaging;
using FenbeNia.Messaging.Shared;
using FenbeNia.Messaging.ZalroniaLive.Skips;
using FenbeNia.Solderia;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Reporting;
using ZalroniaStoreDatabase;
using SkipJobType = Zalronia.Core.Modules.Skip.JobType;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.IO;
using System.Linq;
using System.Net.Mail;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Skips
{
    /// <summary>
    /// Holds only static members and no instance state; the format string and the prohibited status
    /// list are read-only, so separate calls share nothing changeable here beyond the contexts each
    /// one is given.
    /// </summary>
    public class CompleteTicketMessageProcessor
    {
        /// <summary>
        /// Used for TimeOnSite, TimeComplete and legacy payment dates. It drops fractional seconds
        /// and any zone offset, so a time of 09:05:07.600 is written as T09:05:07, and
        /// DateTime.TryParse later reads it back with no time zone attached.
        /// </summary>
        static readonly string timestampFormat = "yyyy-MM-ddTHH:mm:ss";

        // Jobs in these statuses will be ignored (to prevent the handheld device overwriting information already recorded for the job).
        // Mobile Complete and Complete jobs are already completed.
        // Cancelled jobs must not be processed, as completing a cancelled job could cause further problems.
        // Deleted jobs must be in this list as well.
        static readonly int?[] prohibitedStatuses = new int?[] {(int)JobStatusType.MobileComplete, (int)JobStatusType.Complete, (int)JobStatusType.Cancelled, (int)JobStatusType.Deleted};

        /// <summary>
        /// Entry point for one complete-ticket message. A null job, a mobile status in
        /// prohibitedStatuses, or an office status of Complete, Cancelled, Deleted, MobileComplete
        /// or PartialComplete stops all work and only logs a warning. Because dc is submitted at
        /// several points, the sections that ran before a later exception are already saved.
        /// </summary>
        internal static void Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket(Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket message, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, ZalroniaMessageContext mc)
        {
            // Logged before any checks, so ignored and missing jobs still leave a trace of the
            // ticket number and vehicle.
            WelteBexLogHelper.Log.InfoFormat("Processing completion of SkipJob Id {0} (Ticket No {1}) from vehicle registration '{2}'. TimeComplete: {3}", message.SkipJobId, message.TicketNumber, message.VehicleRegistration, message.TimeComplete);

            // The job comes from the message object rather than from a lookup here; in this method
            // SkipJobId only appears in log text.
            SkipJob skipJob = message.skipJob;

            // A null job falls to the final else, which only logs a warning, and the closing
            // dc.SubmitChanges still runs afterwards.
            if (skipJob != null)
            {
                // First gate, on the mobile status. Both sides are int?, so a null StatusMobile is
                // never found in the list and lets processing continue.
                if (!prohibitedStatuses.Contains(skipJob.StatusMobile))
                {
                    // Second gate, on the office status, which also rejects PartialComplete. Both
                    // gates must pass, so a resent message for a job that an earlier message
                    // already made MobileComplete changes nothing.
                    if ((skipJob.Status != (int)JobStatusType.Complete) && (skipJob.Status != (int)JobStatusType.Cancelled) && (skipJob.Status != (int)JobStatusType.Deleted) && (skipJob.Status != (int)JobStatusType.MobileComplete) && (skipJob.Status != (int)JobStatusType.PartialComplete))
                    {
                        // Amendments to MobileReceived can be made throughout the whole mobile processing of Complete Ticket messages.
                        // Before contributing further changes, it is the responsibility of the developer to make sure that the change does not conflict with the prohibited job statuses.
                        // Prohibited job statuses are listed at the top of this class in the prohibitedStatuses variable.

                        if (!skipJob.MobileReceived)
                        {
                            WelteBexLogHelper.Log.Warn("MobileReceived was 'false' but it should have been true before this point. Setting MobileReceived to 'true' now.");
                            // Not saved on its own; the flag goes to the database with the next
                            // dc.SubmitChanges call.
                            skipJob.MobileReceived = true;
                        }

                        // =============
                        // Driver
                        // =============

                        if (message.DriverId != null)
                        {
                            // A driver id has been specified; A sanity check has run first to make sure the driver assigned to the job is the one passed in the message
                            Driver driver = (from d in dc.Drivers where d.Id == message.DriverId select d).SingleOrDefault();
                            // Null here means no Drivers row has the id. A missing driver only
                            // logs a warning and leaves the job's driver fields as they were.
                            if (driver != null)
                            {
                                // The job holds its driver as a name string, so the comparison is
                                // by Name; equal names mean no change and no log entry.
                                if ((skipJob.Driver != driver.Name))
                                {
                                    // This section provides support for anybody else who uses the mobile system that is unaware of the new drivers requirements. It ensures they just work.
                                    WelteBexLogHelper.Log.InfoFormat("Changing driver from '{0}' to '{1}'.", skipJob.Driver, driver.Name);
                                    skipJob.Driver = driver.Name;
                                    // The planned and the handheld actual driver both get the same
                                    // name. DriverHandheldActual is later passed as the user for
                                    // every payment created from this message.
                                    skipJob.DriverHandheldActual = driver.Name;
                                }
                            }
                            else
                            {
                                // Log an error
                                WelteBexLogHelper.Log.WarnFormat("DriverId '{0}' does not exist. The driver has not been updated.", message.DriverId);
                            }
                        }
                        else
                        {
                            WelteBexLogHelper.Log.InfoFormat("The message does not contain the DriverId.");
                        }

                        // =============
                        // Customer Satisfaction Rating
                        // =============

                        // Update the customer satisfaction rating, when the CustomerSatisfactionRating is provided
                        if (message.CustomerSatisfactionRating != null)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Recording customer satisfaction rating of {0}.", message.CustomerSatisfactionRating.Value);
                            // The nullable rating is copied as is; it is later sent as
                            // FeedbackRating in the mobile feedback notification.
                            skipJob.CustomerFeedbackRating = message.CustomerSatisfactionRating;
                            // Saves at once, together with anything already pending on dc such as
                            // the MobileReceived flag, before the signature images are converted.
                            dc.SubmitChanges();
                        }
                        else
                        {
                            WelteBexLogHelper.Log.InfoFormat("No customer satisfaction rating was provided.");
                        }

                        // =============
                        // Signatures
                        // =============

                        // No One On Site
                        // =============

                        if (message.NoOneOnSite)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Defaulting customer signed by (Signature1SignedBy) to 'No one on site', because the 'NoOneOnSite' flag is set in the message.");
                            // NoOneOnSite takes priority: when it is set, any customer signature
                            // in the message is ignored, and this text overwrites
                            // Signature1SignedBy even if a name was already stored. The same flag
                            // later triggers the no-one-on-site email and notification.
                            skipJob.Signature1SignedBy = "No one on site";
                        }
                        else if (message.CustomerSignature != null)
                        {
                            // Customer Signature
                            // =============

                            if (skipJob.Signature1 == null)
                            {
                                // Only an empty Signature1 is filled, so a resent message cannot
                                // replace a stored signature. The logged Length is the byte size
                                // of the incoming image before conversion.
                                WelteBexLogHelper.Log.InfoFormat("Recording customer signature (Signature1). Signed by '{0}'. {1} bytes.", message.CustomerSignedBy, message.CustomerSignature.Length);
                                // The handheld application will come through as JPEG, GIF or PNG. The PNG format is required on the server and therefore a conversion must be carried out at this step.
                                skipJob.Signature1 = ImageConverter.ConvertToPng(message.CustomerSignature);
                                // Runs on the converted PNG bytes rather than the raw upload, so
                                // these two steps must stay in this order.
                                skipJob.Signature1 = ImageHelper.RemoveTransparency(skipJob.Signature1);

                                // Whitespace-only names count as missing here. The image is still
                                // kept in that case and Signature1SignedBy is left unchanged.
                                if (!string.IsNullOrWhiteSpace(message.CustomerSignedBy))
                                {
                                    skipJob.Signature1SignedBy = message.CustomerSignedBy;
                                }
                                else
                                {
                                    WelteBexLogHelper.Log.WarnFormat("The CustomerSignedBy field was empty. This is required to prove who signed for the job.");
                                }
                            }
                            else
                            {
                                // Log an error: Signature1 is already set. The new signature has not been saved.
                                WelteBexLogHelper.Log.WarnFormat("The job already has a customer signature (Signature1). It has not been overwritten.");
                            }
                        }
                        else
                        {
                            // Log error: no customer signature was in the complete ticket message
                            WelteBexLogHelper.Log.WarnFormat("The message does not contain the CustomerSignature.");
                        }

                        // Handled separately from NoOneOnSite, so a driver signature is stored
                        // even when no customer was present.
                        if (message.DriverSignature != null)
                        {
                            // Driver Signature
                            // =============

                            if (skipJob.Signature2 == null)
                            {
                                WelteBexLogHelper.Log.InfoFormat("Recording driver signature (Signature2). Signed by '{0}'. {1} bytes.", message.DriverSignedBy, message.DriverSignature.Length);
                                // The handheld application will come through as JPEG, GIF or PNG. The PNG format is required on the server and therefore a conversion must be carried out at this step.
                                skipJob.Signature2 = ImageConverter.ConvertToPng(message.DriverSignature);
                                skipJob.Signature2 = ImageHelper.RemoveTransparency(skipJob.Signature2);

                                // Uses IsNullOrEmpty, unlike the customer check above, so a name
                                // made only of spaces is stored as given.
                                if (!string.IsNullOrEmpty(message.DriverSignedBy))
                                {
                                    skipJob.Signature2SignedBy = message.DriverSignedBy;
                                }
                                else
                                {
                                    WelteBexLogHelper.Log.Warn("The message does not contain DriverSignedBy.");
                                }
                            }
                            else
                            {
                                // Log an error: Signature2 is already set. The new signature has not been saved.
                                WelteBexLogHelper.Log.WarnFormat("The job already has a driver signature (Signature2). It has not been overwritten.");
                            }
                        }
                        else
                        {
                            // Log error: no driver signature was in the complete ticket message
                            WelteBexLogHelper.Log.WarnFormat("The message does not contain the DriverSignature.");
                        }

                        // =============
                        // Position on GPS Enabled Mobile Devices
                        // =============

                        if (message.Latitude.GetValueOrDefault() != 0 && message.Longitude.GetValueOrDefault() != 0)
                        {
                            // Reached only when the message has both coordinates non-zero, so a
                            // point with latitude or longitude exactly 0 counts as absent. A job
                            // counts as having no position only when both stored values are 0 or
                            // null; if either is set, the message's position is not written.
                            if (skipJob.Latitude.GetValueOrDefault() == 0 && skipJob.Longitude.GetValueOrDefault() == 0)
                            {
                                // Some messages may be redundant (resent), so it is better to check prior to updating.
                                WelteBexLogHelper.Log.InfoFormat("Recording GPS position on SkipJob and SkipOrder. Latitude: {0} Longitude: {1}.", message.Latitude, message.Longitude);
                                skipJob.Latitude = message.Latitude;
                                skipJob.Longitude = message.Longitude;

                                // The order's coordinates are set only inside the job's
                                // empty-position branch and only when the job has an order. Any
                                // coordinates already stored on the order are replaced.
                                if (skipJob.SkipOrder != null)
                                {
                                    skipJob.SkipOrder.Latitude = message.Latitude;
                                    skipJob.SkipOrder.Longitude = message.Longitude;
                                }
                            }
                            else
                            {
                                WelteBexLogHelper.Log.WarnFormat("The job already has a latitude and longitude. They have not been overwritten.");
                            }
                        }
                        else
                        {
                            WelteBexLogHelper.Log.InfoFormat("The message does not contain a Latitude and Longitude.");
                        }

                        // =============
                        // Weights
                        // =============

                        if (message.OnboardGross != null || message.OnboardTare != null || message.OnboardNet != null)
                        {
                            // Entered when any one of the three weights is present. All three are
                            // then copied, so a weight missing from the message overwrites the
                            // stored one with null.
                            WelteBexLogHelper.Log.InfoFormat("Recording onboard weights. Gross: {0} Kg. Tare: {1} Kg. Net: {2} Kg.", message.OnboardGross, message.OnboardTare, message.OnboardNet);
                            skipJob.OnboardGross = message.OnboardGross;
                            skipJob.OnboardTare = message.OnboardTare;
                            skipJob.OnboardNet = message.OnboardNet;

                            // If tare and gross are passed, check the net against them.
                            if (message.OnboardGross != null && message.OnboardTare != null)
                            {
                                // Example: a gross of 12.5 and a tare of 4.0 give 8.5; a message
                                // net of 8.4 logs the warning, but 8.4 stays stored.
                                decimal? calculatedNetWeight = message.OnboardGross - message.OnboardTare;
                                if (message.OnboardNet != calculatedNetWeight)
                                {
                                    WelteBexLogHelper.Log.WarnFormat("Net weight does not equal gross minus tare.");
                                }
                            }

                            // Net weight
                            if (message.OnboardNet < 0)
                            {
                                // Reached only for a non-null negative net; with a null net, the
                                // lifted less-than comparison is false.
                                WelteBexLogHelper.Log.Warn("Net weight is negative.");
                            }
                        }

                        // =============
                        // Job Times
                        // =============

                        // Record the time the driver arrived on site
                        if (message.TimeOnSite != null)
                        {
                            // Unlike TimeComplete, TimeOnSite is overwritten by each message that
                            // carries it. This branch only chooses between an info log and a
                            // warning that shows the old value.
                            if (string.IsNullOrEmpty(skipJob.TimeOnSite))
                            {
                                WelteBexLogHelper.Log.InfoFormat("Recording TimeOnSite {0}", message.TimeOnSite);
                            }
                            else
                            {
                                WelteBexLogHelper.Log.WarnFormat("The job already has TimeOnSite recorded. Old Value {0}, New {1}.", skipJob.TimeOnSite, message.TimeOnSite);
                            }

                            // Stored as text in timestampFormat; the waiting-time calculation
                            // further down parses this string back.
                            skipJob.TimeOnSite = message.TimeOnSite.Value.ToString(timestampFormat);
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The message does not contain TimeOnSite.");
                        }

                        // Record the time the driver finally finished the job and became a Mobile Complete state.
                        if (message.TimeComplete != null)
                        {
                            // Set only once, so a resent message keeps the first completion time.
                            if (string.IsNullOrEmpty(skipJob.TimeComplete))
                            {
                                // Some messages may be redundant (resent), so it is better to check for an empty string before updating.
                                WelteBexLogHelper.Log.InfoFormat("Recording TimeComplete {0}", message.TimeComplete);
                                skipJob.TimeComplete = message.TimeComplete.Value.ToString(timestampFormat);
                                // TimeCollated keeps only the clock part: a completion at 14:30:05
                                // stores a TimeSpan of 14:30:05 and loses the day.
                                skipJob.TimeCollated = message.TimeComplete.Value.TimeOfDay;
                            }
                            else
                            {
                                // Log an error: TimeComplete is already set. The new time has not been saved.
                                WelteBexLogHelper.Log.WarnFormat("The job already has TimeComplete recorded. It has not been overwritten.");
                            }
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The message does not contain TimeComplete.");
                        }

                        // =============
                        // Notes
                        // =============

                        if (!string.IsNullOrEmpty(message.NotesMobile) && skipJob.NotesMobile != message.NotesMobile)
                        {
                            // Entered only when the message carries notes that differ from the
                            // stored text. ProcessNotes receives the new and the old notes, and
                            // its result replaces NotesMobile.
                            string notes = MobileNotesHelper.ProcessNotes(message.NotesMobile, skipJob.NotesMobile);
                            WelteBexLogHelper.Log.InfoFormat("Updating NotesMobile. Old Value: {0} New Value: {1}", skipJob.NotesMobile, notes);
                            skipJob.NotesMobile = notes;
                        }
                        else
                        {
                            // Log information: no notes were recorded by the driver
                            WelteBexLogHelper.Log.InfoFormat("No notes were recorded by the driver.");
                        }

                        // Record any parking ticket obtained
                        // =============

                        if (message.ParkingTicketReceived)
                        {
                            WelteBexLogHelper.Log.InfoFormat("A parking ticket was received for the amount {0:N2}.", message.ParkingTicketValue);
                            // Both values are stored as text: the flag is true in this branch, so
                            // this writes "True". The amount is formatted as N2, so 35 becomes
                            // "35.00", with separators taken from the current culture.
                            skipJob.ParkingTicket = message.ParkingTicketReceived.ToString();
                            skipJob.ParkingTicketValue = message.ParkingTicketValue.ToString("N2");
                        }
                        else
                        {
                            WelteBexLogHelper.Log.InfoFormat("No parking ticket was received.");
                            // A non-zero amount with the flag off is only logged; the job's
                            // existing parking fields are left as they were.
                            if (message.ParkingTicketValue != 0)
                            {
                                WelteBexLogHelper.Log.WarnFormat("In the message, ParkingTicketReceived is false, but ParkingTicketValue is {0:N2}", message.ParkingTicketValue);
                            }
                        }

                        // Stamp in waiting time for those eligible for charging.
                        if (message.WaitingTimeChargeable)
                        {
                            WelteBexLogHelper.Log.InfoFormat("WaitingTimeChargeable was {0} now True", skipJob.WaitingTime);
                            // Stored as the text "True", replacing whatever text was there.
                            skipJob.WaitingTime = message.WaitingTimeChargeable.ToString();
                        }
                        else
                        {
                            WelteBexLogHelper.Log.InfoFormat("No chargeable waiting time reported by the driver");                           
                            // ParseBool reads the stored text. When it is true, only a log line is
                            // written, since this branch assigns nothing to WaitingTime.
                            if (ParseHelper.ParseBool(skipJob.WaitingTime))
                            {
                                WelteBexLogHelper.Log.InfoFormat("WaitingTimeChargeable was true now set to false by the driver");
                            }
                        }

                        // =============
                        // Delivered and Collected Containers
                        // =============

                        // Update the SkipJob with the SkipDeliveredNo or SkipCollectedNo

                        if (!string.IsNullOrEmpty(message.SkipDeliveredNo))
                        {
                            // Read only when a delivered number arrives, with true as the fallback
                            // passed to CastAsBool. The value governs both the replace branch
                            // below and the clearing of other orders' container references.
                            bool allowDeliveredContainerNumberOverride = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("allowmobiledeliveredcontaineridoverride", dc), true);

                            // This can be overwritten if it is different to the one already specified, as it is updated by the driver during processing.
                            // It can be overwritten only if the setting to allow it is true and the hanheld application has sent a DeliveredContainerNumberId.
                            if (string.IsNullOrEmpty(skipJob.SkipDeliveredNo))
                            {
                                // An empty stored number is filled from the message, and the
                                // message's container id, which may be null, is copied with it.
                                WelteBexLogHelper.Log.InfoFormat("Recording SkipDeliveredNo: {0}", message.SkipDeliveredNo);
                                skipJob.SkipDeliveredNo = message.SkipDeliveredNo;
                                skipJob.DeliveredContainerNumberId = message.DeliveredContainerNumberId;
                            }
                            else if (skipJob.DeliveredContainerNumberId != null && message.DeliveredContainerNumberId != null && skipJob.DeliveredContainerNumberId != message.DeliveredContainerNumberId)
                            {
                                // Reached only when both the job and the message carry a container
                                // id and the ids differ. The alert is sent whether or not the
                                // override is allowed.
                                ExternalSkipHelper.SendIncorrectContainerDeliveredAlert(skipJob, message.SkipDeliveredNo, dc);

                                if (allowDeliveredContainerNumberOverride)
                                {
                                    // Logged before the assignment so that the text records the
                                    // old container number next to the new one.
                                    LoggedDataHelper.Log(LogAction.Update, string.Format("Changed requested container on ticket no {0} from '{1}' to '{2}'", skipJob.TicketNo, skipJob.SkipDeliveredNo, message.SkipDeliveredNo), skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, Convert.ToString(skipJob.Id), LogType.Mobile, dc, true);
                                    skipJob.SkipDeliveredNo = message.SkipDeliveredNo;
                                    skipJob.DeliveredContainerNumberId = message.DeliveredContainerNumberId;
                                }
                                else
                                {
                                    WelteBexLogHelper.Log.WarnFormat("The job already has SkipDeliveredNo recorded. It has not been overwritten.");
                                }
                            }
                            else if (skipJob.DeliveredContainerNumberId == null)
                            {
                                // Reached when the job already has a number but no container id:
                                // the message number replaces it, with a warning if it differs,
                                // and the message's container id is not copied. If the job has an
                                // id and the message id is null or equal, none of the three
                                // branches runs and the number stays.
                                if (!string.IsNullOrEmpty(skipJob.SkipDeliveredNo) && skipJob.SkipDeliveredNo != message.SkipDeliveredNo)
                                {
                                    WelteBexLogHelper.Log.WarnFormat("The job delivered no {0} is different to mobile delivered no {1} for ticket no {2}", skipJob.SkipDeliveredNo, message.SkipDeliveredNo, skipJob.TicketNo);
                                }
                                skipJob.SkipDeliveredNo = message.SkipDeliveredNo;
                            }

                            // Loop thru other orders & jobs with delivered or collected container & remove reference
                            var existingskiporders = from x in dc.SkipOrders
                                                     where x.ContainerId == skipJob.DeliveredContainerNumberId
                                                     && x.Id != skipJob.OrderId
                                                     && x.Deleted == false
                                                     select x;
                            // The query is deferred, so it runs once for Any and again for the
                            // foreach. It finds other non-deleted orders pointing at the container
                            // id the job now holds, and their edits are saved with the next
                            // dc.SubmitChanges.
                            if (existingskiporders.Any())
                            {
                                foreach (var otherskiporder in existingskiporders)
                                {
                                    // Alert User to potential duplicate container numbers
                                    if (allowDeliveredContainerNumberOverride)
                                    {
                                        // The number is captured before clearing so that the log
                                        // entry can still name it. Clearing both ContainerId and
                                        // ContainerNo detaches the container from the other order,
                                        // which is stamped with the processing user.
                                        string removedContainerNo = otherskiporder.ContainerNo;
                                        otherskiporder.LastModified = DateTime.Now;
                                        otherskiporder.LastModifiedBy = user;
                                        otherskiporder.ContainerId = null;
                                        otherskiporder.ContainerNo = null;
                                        LoggedDataHelper.Log(LogAction.Update, string.Format("Removed container no reference {0} from order {1}", removedContainerNo, otherskiporder.OrderNo), skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, Convert.ToString(skipJob.Id), LogType.Mobile, dc, true);
                                    }
                                    // Sent for every matching order, whether or not its reference
                                    // was cleared, with the override flag passed along.
                                    ExternalSkipHelper.SendUnexpectedContainerNoAlert(skipJob, skipJob.SkipDeliveredNo, otherskiporder, allowDeliveredContainerNumberOverride, dc);
                                }
                            }
                            
                            // Carry out sanity check to see if there is a mistake
                            if (skipJob.Type == (int)SkipJobType.Collection)
                            {
                                // Only a warning: for a Collection job, the delivered number has
                                // still been stored above.
                                WelteBexLogHelper.Log.WarnFormat("SkipDeliveredNo should not be included for COL job type.");
                            }
                        }

                        // When the message has a collected number, it overwrites the stored one,
                        // and its container id is copied too, even if null. A differing old value
                        // only produces a warning.
                        if (!string.IsNullOrEmpty(message.SkipCollectedNo))
                        {
                            // This can be overwritten if it is different to the one already specified, as it is updated by the driver during processing.
                            if (!string.IsNullOrEmpty(skipJob.SkipCollectedNo) && skipJob.SkipCollectedNo != message.SkipCollectedNo)
                            {
                                WelteBexLogHelper.Log.WarnFormat("The job collected no {0} is different to mobile collected no {1} for ticket no {2}", skipJob.SkipCollectedNo, message.SkipCollectedNo, skipJob.TicketNo);
                            }
                            WelteBexLogHelper.Log.InfoFormat("Recording SkipCollectedNo: {0}", message.SkipCollectedNo);
                            skipJob.SkipCollectedNo = message.SkipCollectedNo;
                            skipJob.CollectedContainerNumberId = message.CollectedContainerNumberId;
                        }

                        // =============
                        // Payments
                        // =============

                        if (message.Payments.Count > 0)
                        {
                            // When the Payments list has entries, the legacy cash and cheque
                            // amounts are ignored completely, even if they are non-zero.
                            WelteBexLogHelper.Log.InfoFormat("The new Payments collection contains {0} PaymentData objects. These will be processed instead of the old AmountReceivedCash or AmountReceivedCheque fields, which will be ignored.", message.Payments.Count);

                            foreach (PaymentData paymentData in message.Payments)
                            {
                                // As with the old fields, a payment needs the order's account.
                                if (skipJob.SkipOrder.AccountId != null)
                                {
                                    // Each entry is checked for an account separately and passed
                                    // on with the job id, the account id and DriverHandheldActual
                                    // as the user.
                                    PaymentMessageProcessor.ProcessMobilePayment(skipJob.Id, OperationJobType.SkipJob, skipJob.SkipOrder.AccountId.Value, paymentData, skipJob.DriverHandheldActual, dc, mc);
                                }
                                else
                                {
                                    WelteBexLogHelper.Log.Error("The SkipOrder is not associated with an Account. It is not possible to create a payment in the system without an AccountId. The payment has not been processed.");
                                }
                            }
                        }
                        else
                        {
                            WelteBexLogHelper.Log.InfoFormat("The new Payments collection is empty. The old AmountReceivedCash and AmountReceivedCheque fields will be processed instead.");

                            // Amounts of zero or below are skipped. A positive amount goes through
                            // ProcessMobilePayment, which allows at most one successful, undeleted
                            // payment per method on a job.
                            if (message.AmountReceivedCash > 0)
                            {
                                // Create a payment against the account (who the skip order belongs to) and associate it with this job.
                                ProcessMobilePayment(skipJob, message.AmountReceivedCash, message.TimeComplete, Zalronia.Core.PaymentMethodType.Cash, skipJob.DriverHandheldActual, dc, mc);
                            }
                            else
                            {
                                // Log information: a cash payment was not recorded by the driver
                                WelteBexLogHelper.Log.InfoFormat("No cash payment was recorded.");
                            }

                            // Independent of the cash check, so a message carrying both amounts
                            // can create two payments, each dated with TimeComplete.
                            if (message.AmountReceivedCheque > 0)
                            {
                                // Create a payment against the account (who the skip order belongs to) and associate it with this job.
                                ProcessMobilePayment(skipJob, message.AmountReceivedCheque, message.TimeComplete, Zalronia.Core.PaymentMethodType.Cheque, skipJob.DriverHandheldActual, dc, mc);
                            }
                            else
                            {
                                // Log information: a cheque payment was not recorded by the driver
                                WelteBexLogHelper.Log.InfoFormat("No cheque payment was recorded.");
                            }
                        }

                        // =============
                        // Print Out
                        // =============

                        if (!string.IsNullOrEmpty(message.PrintOut))
                        {
                            WelteBexLogHelper.Log.InfoFormat("Storing complete ticket print out from mobile.");
                            // Only non-empty print text is stored, as a document keyed by the job
                            // id with the processing user.
                            MobilePrintOutHelper.StoreTicketPrintAsDocument("CompleteTicketPrint", skipJob.Id.ToString(), StoreType.TicketPrint, message.PrintOut, user, dc);
                        }

                        // Renumber all images added in mobile
                        var images = from i in dcStore.Images where i.Type == (int)StoreType.SkipJob && i.LookupId == skipJob.Id && !i.Internal && !i.AddedBySupplierPortal && !i.Deleted select i;
                        // Counter for the new names. The query above selects the job's own images
                        // that are not internal, not added through the supplier portal and not
                        // deleted, and it sets no ordering, so the numbering follows the order the
                        // database returns.
                        int j = 1;
                        foreach (ZalroniaStoreDatabase.Image image in images)
                        {
                            // j++ yields the current value before incrementing, so three images
                            // become Photo1, Photo2 and Photo3, replacing their previous names.
                            var newImageName = "Photo" + j++;
                            WelteBexLogHelper.Log.InfoFormat("Renaming ImageId {0} from '{1}' to '{2}'.", image.Id, image.Name, newImageName);
                            image.Name = newImageName;
                        }

                        // The only save on the image store context in the main method; the renames
                        // reach the database only through this call.
                        dcStore.SubmitChanges();

                        // Send email to customer to tell them noone on site
                        if (message.NoOneOnSite)
                        {
                            // The email and the notification are separate channels, and both run
                            // whenever NoOneOnSite is set.
                            SendNoOneOnSiteEmail(skipJob, user, dc);

                            try
                            {
                                // Any exception from building or sending this notification is
                                // caught and discarded by the empty catch below, so it cannot stop
                                // the rest of the completion.
                                bool success = NotificationHelper.SendMobileNoOneOnSiteNotification(NotificationHelper.GetNoOneOnSiteSkipJobData(skipJob), user, dc);
                                WelteBexLogHelper.Log.Info(success ? "No One On Site Notifications Added" : "No Mobile No One On Site Notifications");
                            }
                            catch { }                            
                        }

                        // =============
                        // Waste Type
                        // =============

                        // Required for these job types
                        if (skipJob.Type == (int)SkipJobType.Collection || skipJob.Type == (int)SkipJobType.Exchange || skipJob.Type == (int)SkipJobType.WaitNLoad)
                        {
                            // Waste confirmation is handled only for Collection, Exchange and
                            // WaitNLoad jobs; other job types leave WasteTypeConfCode untouched.
                            if (message.WasteTypeId != null)
                            {
                                // SingleOrDefault gives null for an unknown product id, which logs
                                // a warning and leaves the confirmed waste fields unchanged.
                                Product product = (from p in dc.Products where p.Id == message.WasteTypeId select p).SingleOrDefault();
                                if (product != null)
                                {
                                    if (skipJob.SkipOrder != null)
                                    {
                                        // Compares the job's waste type id with the driver's
                                        // choice; a match only logs an info line.
                                        if (skipJob.WasteTypeId != message.WasteTypeId)
                                        {
                                            // Off unless the setting casts to true. When it is on,
                                            // the stats row is found or created before the email
                                            // is attempted.
                                            bool enableAlert = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("mobilewasteconfirmationdiffalertenable", dc), false);
                                            if (enableAlert)
                                            {
                                                // Returns the existing or newly inserted row for
                                                // this account, address, order number and ticket, so
                                                // a resent message reuses the first row.
                                                var logWasteCompletionEntry = CreateDynamicStatsWasteCompletionEntry(skipJob, product.Code, user, dc);
                                                // The EmailedZalroniaUser time is stamped only when
                                                // the email was actually sent and a stats entry
                                                // exists. If the send fails, the field is left
                                                // unset.
                                                if (SendJobWasteDifferenceEmail(skipJob, product.Code, user, dc) && logWasteCompletionEntry != null)
                                                {
                                                    // The EmailedZalroniaUser stamp is saved by the
                                                    // dc.SubmitChanges call after the confirmed code is
                                                    // set, a few lines down.
                                                    DateTime now = DateTime.Now;
                                                    WelteBexLogHelper.Log.InfoFormat("Updating dynamic stats waste completion entry. EmailedZalroniaUser = {0}", now);
                                                    logWasteCompletionEntry.EmailedZalroniaUser = now;
                                                }
                                            }

                                            WelteBexLogHelper.Log.InfoFormat("The waste type has changed. Updating confirmed waste type (WasteTypeConfCode) on SkipJob. From: {0} ({1}) to {2} ({3}).", skipJob.WasteTypeConfCode, skipJob.WasteTypeConfDesc, product.Code, product.Description);
                                            // Sent whenever the waste type differs, regardless of
                                            // the alert setting checked above.
                                            ExternalSkipHelper.SendWasteDifferenceNotification(skipJob, product.Code, user, dc, dcStore);
                                        }
                                        else
                                        {
                                            WelteBexLogHelper.Log.InfoFormat("The waste type confirmed by the driver matches the waste type on order. No action is required. WasteType (Product) Id: {0} ({1})", product.Id, product.Code);
                                        }
                                    }
                                    else
                                    {
                                        // Log warning
                                        WelteBexLogHelper.Log.Warn("Unable to check for changes to the waste type, because the SkipJob is not associated with a SkipOrder.");
                                    }

                                    // Set whenever the product exists, even when the job has no
                                    // order or the type already matched.
                                    skipJob.WasteTypeConfCode = product.Code;
                                    skipJob.WasteTypeConfDesc = product.Description;
                                    dc.SubmitChanges();
                                }
                                else
                                {
                                    // Log an error
                                    WelteBexLogHelper.Log.WarnFormat("WasteType Id {0} does not exist.", message.WasteTypeId);
                                }
                            }
                            else
                            {
                                WelteBexLogHelper.Log.Warn("The message does not contain a WasteTypeId, which is required for this job type.");
                            }
                        }
                        
                        // =============
                        // EWC Code
                        // =============
                        if (message.EWCCodeId != null)
                        {
                            // FirstOrDefault takes one row for the id. A row with an empty code is
                            // treated as not found and leaves EWCConfCode unchanged.
                            EWCCode ewcCode = dc.EWCCodes.FirstOrDefault(e => e.Id == message.EWCCodeId);
                            if (ewcCode != null && !string.IsNullOrEmpty(ewcCode.Code))
                            {
                                skipJob.EWCConfCode = ewcCode.Code;
                                dc.SubmitChanges();
                            }
                            else
                            {
                                WelteBexLogHelper.Log.WarnFormat("Unable to set SkipJob.EWCConfCode because no EWC Code found.", message.EWCCodeId);
                            }
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("Unable to set SkipJob.EWCConfCode because no EWC Code id passed back from handheld.", message.EWCCodeId);
                        }

                        // =============
                        // Trade Waste fields
                        // =============

                        if (skipJob.TradeCollectedQty != message.QuantityMultiplierConfirmed)
                        {
                            // Whenever the values differ, the change is written to the job stage
                            // log with the job's driver as the user, and then the message value
                            // replaces the stored one.
                            WelteBexLogHelper.Log.InfoFormat("The quantity multiplier has changed on Skip Job. From: {0} to {1}).", skipJob.TradeCollectedQty, message.QuantityMultiplierConfirmed);
                            LoggedDataHelper.Log(LogAction.Update, string.Format("Skip Job Ticket No {0} Quantity Multiplier updated via mobile, from {1} to {2}", skipJob.TicketNo, skipJob.TradeCollectedQty, message.QuantityMultiplierConfirmed), skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, skipJob.Id.ToString(), LogType.JobStageDatabase, skipJob.Driver, dc, true);
                            skipJob.TradeCollectedQty = message.QuantityMultiplierConfirmed;
                        }

                        // Commits all the field updates above, so they are in the database before
                        // ApplyTippingAndSurcharge runs on the job.
                        dc.SubmitChanges();

                        // Get the tipping and surcharge
                        ExternalSkipHelper.ApplyTippingAndSurcharge(skipJob, dc);

                        // =============
                        // Update the Time Waited - Record total wait time on Skip Job as TicksTime
                        // =============
                        bool timeCheck = false;

                        // Needs both times as text. Either time may come from this message or an
                        // earlier one, because both are kept across messages.
                        if (!string.IsNullOrEmpty(skipJob.TimeOnSite) && !string.IsNullOrEmpty(skipJob.TimeComplete))
                        {
                            DateTime dtOnsite;
                            timeCheck = DateTime.TryParse(skipJob.TimeOnSite, out dtOnsite);

                            DateTime dtComplete;
                            timeCheck = DateTime.TryParse(skipJob.TimeComplete, out dtComplete);
                                                        
                            // Example: on site at 10:00:00 and complete at 10:25:00 give 25
                            // minutes, stored as 15,000,000,000 ticks of 100 nanoseconds; a
                            // completion before the on-site time gives a negative value.
                            TimeSpan difference = (dtComplete - dtOnsite);

                            if (timeCheck)
                            {
                                skipJob.WaitingTimeTicks = difference.Ticks;
                                dc.SubmitChanges();
                            }
                        }

                        // =============
                        // Status
                        // =============

                        // This should be last, as it causes other things to happen in the system, when the Mobile Complete status is committed (like resequencing for the following day)
                        WelteBexLogHelper.Log.InfoFormat("Changing status from {0} to MobileComplete", Enum.GetName(typeof(JobStatusType), skipJob.StatusMobile));
                        // Set only after all the data has been copied, since committing
                        // MobileComplete triggers other processing. Both fields are set, so a
                        // resent message is stopped by either gate at the top.
                        skipJob.Status = (int)JobStatusType.MobileComplete;
                        skipJob.StatusMobile = skipJob.Status;

                        // =============
                        // Job Stage Database Log Entry
                        // =============

                        string statusString = Enum.GetName(typeof(JobStatusType), skipJob.StatusMobile);
                        string message1 = "Skip Job TicketNo " + skipJob.TicketNo + " status updated to " + statusString + " Via Mobile, dId '" + MobileDeviceHelper.GetDeviceIdentifierLast4Chars(message.DeviceIdentifier) + "'";
                        LoggedDataHelper.Log(LogAction.Update, message1, skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, skipJob.Id.ToString(), LogType.JobStageDatabase, skipJob.Driver, dc, true);

                        // Saves the MobileComplete status and the job stage log before any email,
                        // SMS or external call, so a failure in those later steps leaves the job
                        // completed.
                        dc.SubmitChanges();

                        // Send a mail to the staff to say there's a few jobs left
                        if (skipJob.VehicleSchedule != null && skipJob.VehicleSchedule.Vehicle != null)
                        {
                            // Using vehicle schedule
                            ExternalSkipHelper.SendVehicleFewJobsRemainNotification(skipJob.VehicleSchedule.Vehicle.Id, skipJob.VehicleSchedule.Vehicle.Registration, "", DateTime.Now.Date, dc);
                        }
                        else if (!string.IsNullOrEmpty(skipJob.VehicleOverride))
                        {
                            // Using vehicle override
                            Vehicle vehicleRecord = dc.Vehicles.FirstOrDefault(x => x.Registration == skipJob.VehicleOverride && !x.Deleted);
                            // Used only when the job has no scheduled vehicle. The override
                            // registration must match a non-deleted vehicle; an unknown
                            // registration sends nothing.
                            if (vehicleRecord != null)
                            {
                                ExternalSkipHelper.SendVehicleFewJobsRemainNotification(vehicleRecord.Id, vehicleRecord.Registration, "", DateTime.Now.Date, dc);
                            }
                        }

                        // Either of the two setting keys turns the customer email on, each with
                        // false as its fallback.
                        bool sendMailOnJobHandheldComplete = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailonjobhandheldcomplete", dc), false)
                            || SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailjobhandheldcomplete", dc), false);

                        // The per-type settings then decide, each with true as its fallback, so
                        // with the master setting on, Collection, Delivery, Exchange, Reposition
                        // and Service jobs email by default. Any other type, WaitNLoad included,
                        // sends no customer email here.
                        if (sendMailOnJobHandheldComplete)
                        {
                            // Email to the customer if either of the settings apply.
                            if ((skipJob.Type == (int)SkipJobType.Collection && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("SkipMobileCompleteEmailOnCollection", dc), true))
                                || (skipJob.Type == (int)SkipJobType.Delivery && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("SkipMobileCompleteEmailOnDelivery", dc), true))
                                || (skipJob.Type == (int)SkipJobType.Exchange && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("SkipMobileCompleteEmailOnExchange", dc), true))
                                || (skipJob.Type == (int)SkipJobType.Reposition && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("SkipMobileCompleteEmailOnReplace", dc), true))
                                || (skipJob.Type == (int)SkipJobType.Service && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("SkipMobileCompleteEmailOnService", dc), true)))
                            {
                                SendJobCompleteEmailToCustomer(skipJob, user, dc);
                            }
                        }

                        // Send mail to return bin outlet
                        if (skipJob.TippOutletId != null && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tipoutletemailenabled", dc), false))
                        {
                            string contactEmail = null;

                            // The outlet's contact address is loaded only when the job has a tip
                            // outlet and tip outlet emails are enabled.
                            contactEmail = Convert.ToString(OutletHelper.GetOutletFromId((int)skipJob.TippOutletId, dc).ContactEmail);
                            // The status test checks the MobileComplete value assigned earlier in
                            // this method before the outlet email is sent.
                            if (!string.IsNullOrWhiteSpace(contactEmail) && skipJob.Status == (int)JobStatusType.MobileComplete)
                            {
                                SendJobCompleteEmailToTipOutlet(skipJob, user, contactEmail, dc);
                            }
                        }

                        // SMS to the customer.
                        bool sendJobCompleteSmsToCustomer = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("textingservicesendonjobmobilecomplete", dc), false);
                        if (sendJobCompleteSmsToCustomer)
                        {
                            SendJobCompleteSmsToCustomer(skipJob, dc);
                        }
                        // Send the wait alert if we have recorded waiting time and want to notify, otherwise do nothing.
                        if ((skipJob.WaitingTimeTicks != null || !string.IsNullOrEmpty(skipJob.WaitingTime)) && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("mobilewaitingtimealertenable", dc), false))
                        {
                            // Sent when waiting time is held either as ticks or as the chargeable
                            // text, and the alert setting is on. The ticks may have been computed
                            // above or kept from before.
                            ExternalSkipHelper.SendMobileWaintingTimeAlert(skipJob, dc);
                        }

                        // =============
                        // Update FleetEye Tracking Point, Tipping device manager instance
                        // =============

                        if (skipJob.VehicleSchedule != null && skipJob.VehicleSchedule.Vehicle != null && skipJob.VehicleSchedule.Vehicle.IsTracking)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Sending status update to FleetEye.");
                            // Only a scheduled vehicle marked IsTracking gets the status update; a
                            // vehicle override is not considered here.
                            ExternalTrackingHelper.SendUpdateStatus(skipJob.Id, user, dc);
                        }

                        dc.SubmitChanges();

                        WelteBexLogHelper.Log.Info("Send Mobile Feedback Notifications?");
                        // Send mobile feedback notification
                        bool success2 = NotificationHelper.SendMobileFeedbackNotification(new NotificationHelper.MobileFeedbackNotification { Type = "Skip", JobId = skipJob.Id.ToString(), TicketNo = skipJob.TicketNo, AccountId = (skipJob.SkipOrder.Account != null) ? skipJob.SkipOrder.Account.Id.ToString() : "", AccountNo = (skipJob.SkipOrder.Account != null) ? skipJob.SkipOrder.Account.AccountNo : "", AddressId = Convert.ToString(skipJob.SkipOrder.AddressId), Address = (skipJob.SkipOrder.Address != null) ? skipJob.SkipOrder.Address.Name + ", " + skipJob.SkipOrder.Address.Line1 : "", ContactName = skipJob.SkipOrder.ContactName, ContactTel = skipJob.SkipOrder.ContactTel, Date = Convert.ToString((skipJob.VehicleSchedule != null) ? skipJob.VehicleSchedule.Date : skipJob.Date), DriverName = (skipJob.VehicleSchedule != null && skipJob.VehicleSchedule.Driver != null) ? skipJob.VehicleSchedule.Driver.Name : "", VehicleRegistration = (skipJob.VehicleSchedule != null && skipJob.VehicleSchedule.Vehicle != null) ? skipJob.VehicleSchedule.Vehicle.Registration : "", OrderId = Convert.ToString(skipJob.OrderId), Feedback = skipJob.DriverFeedback, FeedbackRating = skipJob.CustomerFeedbackRating, MobileCompleteTime = Convert.ToDateTime(skipJob.TimeComplete) }, user, dc);
                        // The notification on the line before uses empty strings for a missing
                        // account, address, driver or vehicle, and the schedule date when a
                        // schedule exists. Its time comes from Convert.ToDateTime on the stored
                        // text, which gives DateTime.MinValue for a null string.
                        WelteBexLogHelper.Log.Info(success2 ? "Mobile Feedback Notifications Added" : "No Mobile Feedback Notifications");

                        if (! string.IsNullOrEmpty(message.AssociatedReferences))
                        {
                            // References are created for every job type, but availableRefTypes is
                            // true only for Delivery, Exchange and Reposition and is passed to the
                            // helper as such.
                            bool availableRefTypes = (skipJob.Type == (int)SkipJobType.Delivery || skipJob.Type == (int)SkipJobType.Exchange || skipJob.Type == (int)SkipJobType.Reposition);
                            AssociatedTicketHelper.CreateAssociatedSkipReferences(skipJob, message.AssociatedReferences, availableRefTypes, user, dc);
                        }

                        // Web Portal
                        if (skipJob.SkipOrder.AccountId != null && skipJob.SkipOrder.Account.WebEnabled)
                        {
                            // Only jobs whose order has an account flagged WebEnabled are sent to
                            // the web portal, with "Handheld" passed in.
                            WebPortalHelper.SendSkipJob(skipJob.Id, "Handheld", true, dc, skipJob);
                        }

                        // ========
                        // Solderia
                        // ========
                        if (SolderiaHelper.IsSolderiaJob(skipJob.Id, dc))
                        {
                            // Checks the status set earlier in this method before sending
                            // ServiceComplete for a Solderia job.
                            if (skipJob.Status == (int)JobStatusType.MobileComplete)
                            {
                                SolderiaHelper.SendStatusUpdate(skipJob, Zalronia.Core.Solderia.SolderiaStatusCode.ServiceComplete, user, dc);
                            }
                        }
                    }
                    else
                    {
                        // Log a warning
                        string statusValueAsString = Enum.GetName(typeof(JobStatusType), skipJob.Status);
                        WelteBexLogHelper.Log.WarnFormat("The SkipJob is currently in the status {0} ({1}). The message cannot be processed if the job is MobileComplete, Complete, Cancelled or Deleted. This message has been ignored to ensure the status is not changed inappropriately, and that information is not overwritten.", skipJob.Status, statusValueAsString);
                    }
                }
                else
                {
                    // Log a warning
                    string statusValueAsString = Enum.GetName(typeof(JobStatusType), skipJob.StatusMobile);
                    WelteBexLogHelper.Log.WarnFormat("The SkipJob is currently in the mobile status {0} ({1}). The message cannot be processed if the job is MobileComplete, Complete, Cancelled or Deleted. This message has been ignored to ensure the status is not changed inappropriately, and that information is not overwritten.", skipJob.StatusMobile, statusValueAsString);
                }
            }
            else
            {
                // Log an error
                WelteBexLogHelper.Log.WarnFormat("SkipJob Id {0} does not exist. The message has not been processed.", message.SkipJobId);
            }


            // Runs on every path, including missing and rejected jobs, and saves whatever is still
            // pending on dc.
            dc.SubmitChanges();
        }

        // Process a cash or cheque payment from mobile and associate it to the SkipJob
        private static void ProcessMobilePayment(SkipJob skipJob, decimal paymentAmount, DateTime? paymentTimestamp, PaymentMethodType paymentMethodType, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Creates at most one successful, undeleted payment per payment method on a job; an
            // existing match only logs both amounts. A new payment is created on the order's
            // account, then linked to the job, then entered in the ledger, in that order.
            WelteBexLogHelper.Log.InfoFormat("Processing {0} payment for amount {1:N2}.", paymentMethodType.ToString(), paymentAmount);

            // Both an order and an account id are needed; without them, nothing is created and an
            // error is logged.
            if (skipJob.SkipOrder != null && skipJob.SkipOrder.AccountId != null)
            {
                // Get the payment that has already been recorded
                Payment existingPaymentOfType = skipJob.Payments.ToList().FirstOrDefault(a => (a.PaymentTypeId == (int)paymentMethodType) && a.Success && !a.Deleted);

                // The check just above lists skipJob.Payments in memory and compares the method's
                // enum value with PaymentTypeId, so it only sees payments already linked to this
                // job.
                if (existingPaymentOfType == null)
                {
                    // No pre-existing payment of this type exists on the job.
                    string paymentDate = "";
                    if (paymentTimestamp != null)
                    {
                        // Uses the same format as the job times, so a payment taken at
                        // TimeComplete carries exactly that timestamp text.
                        paymentDate = paymentTimestamp.Value.ToString(timestampFormat);
                    }
                    else
                    {
                        // Falls back to the current time in the default ToString form of the
                        // current culture, which is not the timestampFormat layout.
                        paymentDate = DateTime.Now.ToString();
                        WelteBexLogHelper.Log.WarnFormat("PaymentTimestamp not specified. Using DateTime.Now to prevent an unhandled exception.");
                    }

                    WelteBexLogHelper.Log.InfoFormat("Creating {0} payment on AccountId {1}. Amount: {2:N2} Timestamp: {3} User: {4}. (Calling PaymentHelper.CreateBasePayment)", paymentMethodType, skipJob.SkipOrder.AccountId, paymentAmount, paymentTimestamp, user);
                    // Values are passed as strings: the method name in lower case, such as "cash"
                    // or "cheque", and the amount through decimal.ToString in the current culture.
                    // The user is passed twice.
                    Payment payment = PaymentHelper.CreateBasePayment((int)skipJob.SkipOrder.AccountId, paymentMethodType.ToString().ToLower(), paymentAmount.ToString(), user, paymentDate, "", user, false, "", dc);

                    // A null result means creation failed, and neither the job link nor the ledger
                    // entry is written.
                    if (payment != null)
                    {
                        // Associate the payment to the SkipJob
                        WelteBexLogHelper.Log.InfoFormat("Associating Payment Id {0} with SkipJob Id {1}. (Calling PaymentHelper.AssociatedPaymentToJob)", payment.Id, skipJob.Id);

                        // The link is made first. The ledger entry then uses the date, account,
                        // value and reference of the payment that CreateBasePayment returned.
                        PaymentMessageProcessor.AssociatedPaymentToJob(skipJob.Id, payment.Id, OperationJobType.SkipJob, dc);

                        // Add an entry into the ledger for the payment.
                        WelteBexLogHelper.Log.InfoFormat("Inserting payment activity into ledger. Date: {0} Payment Id: {1} Account Id: {2} Value: {3} Reference: {4} User: {5}", payment.Date, payment.Id, payment.AccountId, payment.Value, payment.Reference, user);
                        LedgerHelper.InsertActivity(LedgerActType.Payment, payment.Date, null, payment.Id, payment.AccountId, payment.Value, "", payment.Reference, null, user, dc);
                    }
                    else
                    {
                        WelteBexLogHelper.Log.ErrorFormat("Failed to create {0} payment for amount {1:N2}.", paymentMethodType, paymentAmount);
                    }
                }
                else
                {
                    WelteBexLogHelper.Log.WarnFormat("The SkipJob already has a {0} payment recorded against it for amount {1:N2}. This payment for amount {2:N2} was not processed.", paymentMethodType, existingPaymentOfType.Value, paymentAmount);
                }
            }
            else
            {
                // Log error: No AccountId available on the SkipJob to associate with a payment, because there is no SkipOrder or Account does not exist on the SkipOrder
                WelteBexLogHelper.Log.Error("The SkipJob is not associated with a SkipOrder, or the SkipOrder is not associated with an Account. It is not possible to create a payment in the system without an AccountId. The payment has not been processed.");
            }
        }

        /// <summary>
        /// Emails the order's contacts that the job is complete, optionally attaching the ticket as
        /// a PDF. Every failure, including a missing order, ends in a warning log, and exceptions
        /// are caught rather than passed back to the caller.
        /// </summary>
        private static void SendJobCompleteEmailToCustomer(SkipJob skipJob, string user, ZalroniaDataContext dc)
        {
            try
            {
                if (skipJob.SkipOrder != null)
                {
                    // Subject and body come from settings and may hold @ placeholders;
                    // SubstituteSkipJobFields fills these from the job when the message is built.
                    string subject = SettingsHelper.LoadSetting("SkipJobMobileCompleteEmailSubject", dc);
                    string body = SettingsHelper.LoadSetting("SkipJobMobileCompleteEmailBody", dc);

                    // Use defaults if neccessary
                    if (string.IsNullOrEmpty(body))
                    {
                        body = "@jobno - @productcode has been completed on @timestamp";
                    }
                    if (string.IsNullOrEmpty(subject))
                    {
                        subject = "Job Mobile Complete";
                    }

                    // Add addresses. Start with the standard addresses, then override it if neccessary
                    MailAddressCollection mailAddressCollection = new MailAddressCollection();

                    // Check for "only send to this email if set on job" customer logic
                    string onlySendIfSetOnJobEmailAddress = ContactHelper.CheckForOverrideEmail(skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, ModuleType.Skip, dc);

                    // An override address for the account and address wins over both order
                    // addresses, but only when at least one of the order's email-send flags is
                    // set. Otherwise, the contact and ordered-by addresses are each added when
                    // their own flag is on and the address is non-empty.
                    if (!string.IsNullOrEmpty(onlySendIfSetOnJobEmailAddress) && (skipJob.SkipOrder.ContactEmailSend || skipJob.SkipOrder.OrderedByEmailSend))
                    {
                        MailHelper.AddAddresses(mailAddressCollection, onlySendIfSetOnJobEmailAddress);
                    }
                    else
                    {
                        // Check for "send to contact" logic (e.g. send to the email address of the person the order is for)
                        if (skipJob.SkipOrder.ContactEmailSend && !string.IsNullOrEmpty(skipJob.SkipOrder.ContactEmail))
                        {
                            MailHelper.AddAddresses(mailAddressCollection, skipJob.SkipOrder.ContactEmail);
                        }

                        // Check for "send to ordered by" logic (e.g. send to the email address of the person that ordered the job, who may or may not be the same as the contact)
                        if (skipJob.SkipOrder.OrderedByEmailSend && !string.IsNullOrEmpty(skipJob.SkipOrder.OrderedByEmail))
                        {
                            MailHelper.AddAddresses(mailAddressCollection, skipJob.SkipOrder.OrderedByEmail);
                        }
                    }

                    // Create the mail object
                    if (mailAddressCollection.Count > 0)
                    {
                        // Recipients, user and job id are passed with LogMailSend set; the subject
                        // and body have their placeholders substituted here.
                        MailHelper.EmailParameters emailParameters = new MailHelper.EmailParameters
                        {
                            Type = EmailType.SkipTicket,
                            ToAddressString = MailHelper.GetMailAddressCollectionAsString(mailAddressCollection),
                            User = user,
                            LogMailSend = true,
                            SkipJobId = skipJob.Id,
                            MailMessage = new MailMessage
                            {
                                Subject = SkipJobHelper.SubstituteSkipJobFields(subject, skipJob, null, 0, "", dc),
                                Body = SkipJobHelper.SubstituteSkipJobFields(body, skipJob, null, 0, "", dc),
                                Priority = MailPriority.Normal
                            }
                        };

                        // Stays null unless attaching the ticket is enabled and a PDF is produced;
                        // a null stream selects the plain send below.
                        MemoryStream ms = null;
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("SkipJobMobileAttachTicket", dc), false))
                        {
                            // This setting chooses between a Crystal report file, picked by the
                            // ticket's company and outlet, and the built-in ticket PDF. The single
                            // job id is wrapped in a list because the report call takes a list of
                            // ids.
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), false))
                            {
                                long[] tickets = { skipJob.Id };
                                List<long> rIds = new List<long>();
                                rIds.AddRange(tickets);
                                ReportFileParams ReportFileParams = SkipJobHelper.GetCompanyCodeForTicket(rIds[0], dc);
                                string ReportRPT = ReportFileHelper.GetReportRPT(ReportType.Skip, ReportFileParams.CompanyCode, ReportFileParams.Outlet, dc);
                                string printInteraction = SettingsHelper.LoadSetting("printinteraction", dc);
                                ZalroniaStoreDataContext dcStore = DatabaseHelper.GetZalroniaStoreDataContext();
                                ms = PDFBase.CrystalGenericLongIdReport(rIds, new PDFBase.CrystalReportParams { SupplierId = 0, CompanyId = ReportFileParams.CompanyId }, StoreType.TicketPrint, CompanyHelper.GetCompanyInfoFromOutletCode(null, dc), printInteraction, "", ReportRPT, false, PDFBase.FormatType.PDF, CrystalHelper.CreateEmailParameters(), ReportType.Skip, dc);
                            }
                            else
                            {
                                ZalroniaStoreDataContext dcStore = DatabaseHelper.GetZalroniaStoreDataContext();
                                // Loads a detailed view of the job; a null result leaves ms null,
                                // and the email is then sent without an attachment.
                                SkipJobHelper.SkipJobDetails job = SkipJobHelper.GetSkipJobDetailed(skipJob.Id, true, false, dc, dcStore);

                                if (job != null)
                                {
                                    // Built with the title Waste Transfer Note and with terms and
                                    // conditions shown, using company details looked up from the
                                    // job's outlet code.
                                    ms = TicketReportHelper.GetSkipTicketPDFStream(job, skipJob.Id, "Waste Transfer Note", CompanyHelper.GetCompanyInfoFromOutletCode(job.OutletCode, dc), new TicketReportHelper.TicketReportParams { ShowTermsAndConditions = true }, dc, dcStore);
                                }
                            }
                        }                        

                        MailHelper.EmailAcknowlegment emailResult = null;

                        WelteBexLogHelper.Log.InfoFormat("Sending skip job complete email to: {0}", MailHelper.GetMailAddressCollectionAsString(mailAddressCollection));
                        // Without a stream, the plain overload is used. With one, the overload
                        // taking email settings, the stream and the file name SkipTicket.pdf sends
                        // the PDF as an attachment.
                        if (ms == null)
                        {
                            emailResult = MailHelper.SendMail(emailParameters, dc);
                        }
                        else
                        {
                            emailResult = MailHelper.SendMail(emailParameters, MailHelper.GetEmailSettings(dc), ms, "SkipTicket.pdf", dc);
                        }

                        // A failed send is logged at info level with its failure text and is not
                        // retried.
                        if (emailResult.Sent)
                        {
                            WelteBexLogHelper.Log.Info("Skip job complete email sent successfully.");
                        }
                        else
                        {
                            WelteBexLogHelper.Log.InfoFormat("Unable to send skip job complete email. {0}", emailResult.FailedMessage);
                        }
                    }
                    else
                    {
                        // Log information no email addresses specified
                        WelteBexLogHelper.Log.InfoFormat("A skip job complete email was not sent because no recipients were specified.");
                    }
                }
                else
                {
                    // Log a warning
                    WelteBexLogHelper.Log.Warn("Unable to send job complete email because the SkipJob is not associated with a SkipOrder.");
                }
            }
            catch (Exception ex)
            {
                // Log the error
                WelteBexLogHelper.Log.Warn(string.Format("Unable to send job complete email because an error occurred: {0} ", ex.Message));
            }
        }

        /// <summary>
        /// Sends the completion email to the tip outlet address supplied by the caller, using the
        /// tip outlet subject and content settings. Unlike the customer email, it tries to attach a
        /// ticket PDF without any attach setting, and it uses the SkipBinReturn report type on the
        /// Crystal path. Exceptions are caught and logged as warnings.
        /// </summary>
        private static void SendJobCompleteEmailToTipOutlet(SkipJob skipJob, string user, string contactEmail, ZalroniaDataContext dc)
        {
            try
            {
                if (skipJob.SkipOrder != null)
                {
                    string subject = SettingsHelper.LoadSetting("tipoutletemailsubject", dc);
                    string body = SettingsHelper.LoadSetting("tipoutletemailcontent", dc);

                    // Use defaults if neccessary
                    if (string.IsNullOrEmpty(body))
                    {
                        body = "@jobno - @productcode has been completed on @timestamp";
                    }
                    if (string.IsNullOrEmpty(subject))
                    {
                        subject = "Job Mobile Complete";
                    }

                    // A blank address leaves this collection empty, and the method then ends with
                    // the no-recipients log.
                    MailAddressCollection mailAddressCollection = new MailAddressCollection();

                 
                    if (!string.IsNullOrWhiteSpace(contactEmail))
                    {
                        MailHelper.AddAddresses(mailAddressCollection, contactEmail);
                    }
                    

                    // Create the mail object
                    if (mailAddressCollection.Count > 0)
                    {
                        MailHelper.EmailParameters emailParameters = new MailHelper.EmailParameters
                        {
                            Type = EmailType.SkipTicket,
                            ToAddressString = MailHelper.GetMailAddressCollectionAsString(mailAddressCollection),
                            User = user,
                            LogMailSend = true,
                            SkipJobId = skipJob.Id,
                            MailMessage = new MailMessage
                            {
                                Subject = SkipJobHelper.SubstituteSkipJobFields(subject, skipJob, null, 0, "", dc),
                                Body = SkipJobHelper.SubstituteSkipJobFields(body, skipJob, null, 0, "", dc),
                                Priority = MailPriority.Normal
                            }
                        };

                        MemoryStream ms = null;
                        // No attach-ticket setting is consulted here, so a PDF is built whenever
                        // either path can produce one.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), false))
                        {
                            long[] tickets = { skipJob.Id };
                            List<long> rIds = new List<long>();
                            rIds.AddRange(tickets);
                            ReportFileParams ReportFileParams = SkipJobHelper.GetCompanyCodeForTicket(rIds[0], dc);
                            // SkipBinReturn selects a different report file from the customer
                            // email, which uses the Skip report type.
                            string ReportRPT = ReportFileHelper.GetReportRPT(ReportType.SkipBinReturn, ReportFileParams.CompanyCode, ReportFileParams.Outlet, dc);
                            string printInteraction = SettingsHelper.LoadSetting("printinteraction", dc);
                            ZalroniaStoreDataContext dcStore = DatabaseHelper.GetZalroniaStoreDataContext();
                            ms = PDFBase.CrystalGenericLongIdReport(rIds, new PDFBase.CrystalReportParams { SupplierId = 0, CompanyId = ReportFileParams.CompanyId }, StoreType.TicketPrint, CompanyHelper.GetCompanyInfoFromOutletCode(null, dc), printInteraction, "", ReportRPT, false, PDFBase.FormatType.PDF, CrystalHelper.CreateEmailParameters(), ReportType.SkipBinReturn, dc);
                        }
                        else
                        {
                            ZalroniaStoreDataContext dcStore = DatabaseHelper.GetZalroniaStoreDataContext();
                            // The non-Crystal path builds the same Waste Transfer Note PDF as the
                            // customer email does.
                            SkipJobHelper.SkipJobDetails job = SkipJobHelper.GetSkipJobDetailed(skipJob.Id, true, false, dc, dcStore);

                            if (job != null)
                            {
                                ms = TicketReportHelper.GetSkipTicketPDFStream(job, skipJob.Id, "Waste Transfer Note", CompanyHelper.GetCompanyInfoFromOutletCode(job.OutletCode, dc), new TicketReportHelper.TicketReportParams { ShowTermsAndConditions = true }, dc, dcStore);
                            }
                        }

                        MailHelper.EmailAcknowlegment emailResult = null;

                        WelteBexLogHelper.Log.InfoFormat("Sending tip outlet complete email to: {0}", MailHelper.GetMailAddressCollectionAsString(mailAddressCollection));
                        if (ms == null)
                        {
                            emailResult = MailHelper.SendMail(emailParameters, dc);
                        }
                        else
                        {
                            emailResult = MailHelper.SendMail(emailParameters, MailHelper.GetEmailSettings(dc), ms, "SkipTicket.pdf", dc);
                        }

                        if (emailResult.Sent)
                        {
                            WelteBexLogHelper.Log.Info("Tip outlet complete email sent successfully.");
                        }
                        else
                        {
                            WelteBexLogHelper.Log.InfoFormat("Unable to send tip outlet complete email. {0}", emailResult.FailedMessage);
                        }
                    }
                    else
                    {
                        // Log information no email addresses specified
                        WelteBexLogHelper.Log.InfoFormat("A tip outlet complete email was not sent because no recipients were specified.");
                    }
                }
                else
                {
                    // Log a warning
                    WelteBexLogHelper.Log.Warn("Unable to send tip outlet email because the SkipJob is not associated with a SkipOrder.");
                }
            }
            catch (Exception ex)
            {
                // Log the error
                WelteBexLogHelper.Log.Warn(string.Format("Unable to send tip outlet complete email because an error occurred: {0} ", ex.Message));
            }
        }

        /* SMS is sent to both the contact and the person that ordered the job, if they are both set to receive SMSes (and, of course, both have a phone number on file) */
        private static void SendJobCompleteSmsToCustomer(SkipJob skipJob, ZalroniaDataContext dc)
        {
            // The body comes from the setting or the default text and has its placeholders filled
            // once, so every recipient receives the same message.
            string body = SettingsHelper.LoadSetting("SkipJobHandheldCompleteSmsMessage", dc);
            if (string.IsNullOrEmpty(body))
            {
                body = "Your @jobtype for @productcode has been completed";
            }
            body = SkipJobHelper.SubstituteSkipJobFields(body, skipJob, null, 0, "", dc);

            // Send SMS to both contact & person that placed order, if they are set to receive SMSs and have a phone number on file.
            HashSet<string> phoneNumbersToSendTo = new HashSet<string>();
            // Numbers are trimmed before being added to the HashSet, so identical ordered-by and
            // contact numbers give one SMS. Numbers that differ only in inner spacing still count
            // as two.
            if (skipJob.SkipOrder.OrderedBySMSSend && !string.IsNullOrWhiteSpace(skipJob.SkipOrder.OrderedByTel))
            {
                phoneNumbersToSendTo.Add(skipJob.SkipOrder.OrderedByTel.Trim());
            }
            if (skipJob.SkipOrder.ContactSMSSend && !string.IsNullOrWhiteSpace(skipJob.SkipOrder.ContactTel))
            {
                phoneNumbersToSendTo.Add(skipJob.SkipOrder.ContactTel.Trim());
            }

            foreach (string phoneNumberToSendTo in phoneNumbersToSendTo)
            {
                WelteBexLogHelper.Log.InfoFormat("Sending skip job complete SMS to phone number {0}. Message: {1}", phoneNumberToSendTo, body);
                // Each number is sent separately, with the order's account and address passed
                // along.
                SMSHelper.Send(skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, body, phoneNumberToSendTo, dc);
            }
        }

        /// <summary>
        /// Emails the address held in the SkipNooneonsiteTo setting, not the customer, that nobody
        /// was on site. It sends nothing for a Collection job while the exclusion setting, true by
        /// fallback, is on.
        /// </summary>
        static void SendNoOneOnSiteEmail(SkipJob skipJob, string user, ZalroniaDataContext dc)
        {
            if (skipJob.SkipOrder != null)
            {
                // With true as the fallback, Collection jobs are excluded unless this setting
                // casts to false.
                bool isCollection = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("SkipNooneonsiteExcludecoll", dc), true);
                if (skipJob.Type == (int)SkipJobType.Collection && isCollection)
                {
                    WelteBexLogHelper.Log.InfoFormat("A \"no one on site\" email was not sent because this job is a collection, and the 'SkipNoOneOnSiteExcludeColl' setting is 'true'.");
                }
                else
                {
                    // Set the message for the No One On Site Email
                    MailMessage mailMessage = new MailMessage();

                    // Add addresses - use a copy of the weight ticket mail message's methods for it
                    string emailAddress = SettingsHelper.LoadSetting("SkipNooneonsiteTo", dc);
                    // AddAddresses fills To from the setting; if no address results, the send is
                    // skipped and the method only logs.
                    MailHelper.AddAddresses(mailMessage.To, emailAddress);

                    // Create the mail object
                    if (mailMessage.To.Count > 0)
                    {
                        mailMessage.Subject = "No one on site ticket";
                        string messageBodyString = SettingsHelper.LoadSetting("SkipNooneonsiteContents", dc);
                        if (string.IsNullOrEmpty(messageBodyString))
                        {
                            messageBodyString = "No one on site for @jobtype job @ticketno.";
                        }

                        // Substitution fields - only those relevant to a no one on site job ticket. Otherwise there may be nulls.
                        messageBodyString = messageBodyString.Replace("@ticketno", skipJob.TicketNo.ToString());
                        // Only these placeholders are replaced, by plain string replacement in
                        // this order; a missing product or account gives empty text.
                        messageBodyString = messageBodyString.Replace("@product", (skipJob.Product != null) ? skipJob.Product.Code : "");
                        messageBodyString = messageBodyString.Replace("@account", (skipJob.SkipOrder.Account != null) ? skipJob.SkipOrder.Account.Name : "");
                        // These order fields go straight to Replace, and a null value removes the
                        // placeholder from the body.
                        messageBodyString = messageBodyString.Replace("@delivery1", skipJob.SkipOrder.DeliveryAddressName);
                        messageBodyString = messageBodyString.Replace("@delivery2", skipJob.SkipOrder.DeliveryAddressLine1);
                        messageBodyString = messageBodyString.Replace("@deliverypostcode", skipJob.SkipOrder.DeliveryAddressPostcode);
                        messageBodyString = messageBodyString.Replace("@jobtype", SkipJobHelper.GetJobTypeAsString(skipJob.Type));

                        // Set the mail body
                        mailMessage.Body = messageBodyString;

                        // Send the email                        
                        WelteBexLogHelper.Log.InfoFormat("Sending \"no one on site\" email to: {0}", MailHelper.GetMailAddressCollectionAsString(mailMessage.To));

                        // No handler in this method catches an exception from SendMail, so one
                        // would propagate into the main processing method.
                        MailHelper.EmailAcknowlegment emailResult = MailHelper.SendMail(new MailHelper.EmailParameters { Type = EmailType.SkipTicket, SkipJobId = skipJob.Id, LogMailSend = true, User = user, MailMessage = mailMessage }, dc);

                        if (emailResult.Sent)
                        {
                            // Log success
                            WelteBexLogHelper.Log.Info("\"No one on site\" email sent successfully.");
                        }
                        else
                        {
                            // Log failure
                            WelteBexLogHelper.Log.InfoFormat("Unable to send \"no one on site\" email. {0}", emailResult.FailedMessage);
                        }
                    }
                    else
                    {
                        // Log information no email addresses specified
                        WelteBexLogHelper.Log.InfoFormat("A \"no one on site\" email was not sent because no recipients were specified.");
                    }
                }
            }
            else
            {
                // Log an error
                WelteBexLogHelper.Log.Warn("Unable to send \"no one on site\" email because the SkipJob is not associated with a SkipOrder.");
            }
        }

        /// <summary>
        /// Returns true only when the email was actually sent. A missing order, no recipients or a
        /// failed send return false, and the caller stamps EmailedZalroniaUser only on true.
        /// </summary>
        public static bool SendJobWasteDifferenceEmail(SkipJob job, string wasteTypeConfCode, string user, ZalroniaDataContext dc)
        {
            if (job.SkipOrder != null)
            {
                // Set the message for the Job Waste Difference Email
                MailMessage mailMessage = new MailMessage();

                // Add addresses - use a copy of the weight ticket mail message's methods for it
                string emailAddress = SettingsHelper.LoadSetting("mobilewasteconfirmationdiffalertemailto", dc);
                MailHelper.AddAddresses(mailMessage.To, emailAddress);

                // Create the mail object
                if (mailMessage.To.Count > 0)
                {
                    mailMessage.Subject = "Mobile Waste Completion Difference";
                    string messageBodyString = SettingsHelper.LoadSetting("mobilewasteconfirmationdiffalertemailcontent", dc);
                    if (string.IsNullOrEmpty(messageBodyString))
                    {
                        messageBodyString = "@ticketno Waste completed via mobile is different. Expected: @orderedcode, Completed: @completedcode.";
                    }

                    // Substitution fields
                    messageBodyString = messageBodyString.Replace("@ticketno", job.TicketNo.ToString());
                    messageBodyString = messageBodyString.Replace("@product", (job.Product != null) ? job.Product.Code : "");
                    // Expected and completed codes come from Product1 on the order and from the
                    // code the driver confirmed, which the caller passes in.
                    messageBodyString = messageBodyString.Replace("@orderedcode", (job.SkipOrder.Product1 != null) ? job.SkipOrder.Product1.Code : "");
                    messageBodyString = messageBodyString.Replace("@completedcode", wasteTypeConfCode);
                    messageBodyString = messageBodyString.Replace("@account", (job.SkipOrder.Account != null) ? job.SkipOrder.Account.Name : "");
                    messageBodyString = messageBodyString.Replace("@delivery1", job.SkipOrder.DeliveryAddressName);
                    messageBodyString = messageBodyString.Replace("@delivery2", job.SkipOrder.DeliveryAddressLine1);
                    messageBodyString = messageBodyString.Replace("@orderedname", job.SkipOrder.OrderedBy);
                    messageBodyString = messageBodyString.Replace("@orderedemail", job.SkipOrder.OrderedByEmail);
                    messageBodyString = messageBodyString.Replace("@orderedphone", job.SkipOrder.OrderedByTel);

                    // Set the mail body
                    mailMessage.Body = messageBodyString;

                    // Send the email                        
                    WelteBexLogHelper.Log.InfoFormat("Sending \"Job Waste Difference\" email to: {0}", MailHelper.GetMailAddressCollectionAsString(mailMessage.To));

                    MailHelper.EmailAcknowlegment emailResult = MailHelper.SendMail(new MailHelper.EmailParameters { Type = Zalronia.Core.EmailType.SkipTicket, SkipJobId = job.Id, LogMailSend = true, User = user, MailMessage = mailMessage }, dc);

                    if (emailResult.Sent)
                    {
                        // Log success
                        WelteBexLogHelper.Log.Info("\"Job Waste Difference\" email sent successfully.");
                        return true;
                    }
                    else
                    {
                        // Log failure
                        WelteBexLogHelper.Log.InfoFormat("Unable to send \"Job Waste Difference\" email. {0}", emailResult.FailedMessage);
                    }
                }
                else
                {
                    // Log information no email addresses specified
                    WelteBexLogHelper.Log.InfoFormat("A \"Job Waste Difference\" email was not sent because no recipients were specified.");
                }
            }
            else
            {
                // Log an error
                WelteBexLogHelper.Log.Warn("Unable to send \"Job Waste Difference\" email because the SkipJob is not associated with a SkipOrder.");
            }

            return false;
        }

        /// <summary>
        /// Finds or creates one stats row per account, address, order number and ticket, recording
        /// the ordered and completed waste codes. A row that is found is returned unchanged, so its
        /// CompletedWasteTypeCode keeps the first value even if the driver later confirms another
        /// code.
        /// </summary>
        private static DynamicStatsWasteCompletion CreateDynamicStatsWasteCompletionEntry(SkipJob job, string completedWasteTypeCode, string user, ZalroniaDataContext dc)
        {
            // Every key reads job.SkipOrder; the only caller in this class gets here inside its
            // SkipOrder null check.
            DynamicStatsWasteCompletion logWasteCompletionEntry = (from d in dc.DynamicStatsWasteCompletions
                                                           where d.AccId == job.SkipOrder.AccountId
                                                           && d.AddressId == job.SkipOrder.AddressId
                                                           && d.OrderId == job.SkipOrder.OrderNo
                                                           && d.TicketNo == job.TicketNo
                                                           select d).FirstOrDefault();

            if (logWasteCompletionEntry == null)
            {
                WelteBexLogHelper.Log.Info($"Creating DynamicStatsWasteCompletion entry.");
                // The ordered code is stored in lower case but the completed code as passed in, so
                // the two columns can differ in case for the same product.
                logWasteCompletionEntry = new DynamicStatsWasteCompletion
                {
                    AccId = job.SkipOrder.AccountId,
                    AccCode = job.SkipOrder.Account != null ? job.SkipOrder.Account.AccountNo : "",
                    AccName = job.SkipOrder.Account != null ? job.SkipOrder.Account.Name : "",
                    AddressId = job.SkipOrder.AddressId,
                    AddressNo = job.SkipOrder.DeliveryAddressNo,
                    AddressName = job.SkipOrder.DeliveryAddressName,
                    AddressPostcode = job.SkipOrder.DeliveryAddressPostcode,
                    Created = DateTime.Now,
                    CreatedBy = user,
                    OrderedWasteTypeCode = job.SkipOrder.Product1 != null ? job.SkipOrder.Product1.Code.ToLower() : "",
                    OrderedWasteTypeDesc = job.SkipOrder.Product1 != null ? job.SkipOrder.Product1.Description : "",
                    CompletedWasteTypeCode = completedWasteTypeCode,
                    OrderId = job.SkipOrder.OrderNo,
                    TicketNo = job.TicketNo.ToString()
                };
                dc.DynamicStatsWasteCompletions.InsertOnSubmit(logWasteCompletionEntry);
                // Saved at once, so the row exists in the database before the caller may set
                // EmailedZalroniaUser on it.
                dc.SubmitChanges();
            }
            else
            {
                // An existing row is neither updated nor saved again here.
                WelteBexLogHelper.Log.Warn($"A DynamicStatsWasteCompletion entry has already been created for this job.");
            }

            return logWasteCompletionEntry;
        }
    }
}
