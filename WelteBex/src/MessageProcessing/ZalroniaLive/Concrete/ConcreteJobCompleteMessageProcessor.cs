/*
 * Applies a handheld job-completion message to either a material job or an RMC job, chosen by the
 * prefix of the message Guid, and writes each reported field onto the entity tracked by the
 * ZalroniaDataContext. Both paths follow the same order: check the job's current status, then
 * record the driver, signatures, GPS position, timestamps, quantities and charges, then set the
 * job to Delivered with a Complete handheld status and write an audit log entry. Most steps call
 * SubmitChanges as soon as they change something, so steps that finished before a failure stay
 * saved. Completion notifications run with a static event handler attached only for the length of
 * that call, and that handler emails the ticket, optionally with a PDF attached.
 */
using System;
using System.Linq;
using Common = FenbeNia;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Concrete
{
    /// <summary>
    /// Holds only static members and keeps no state of its own; apart from logging, the only shared
    /// state it touches is the static RunTask events on the two external helper classes.
    /// </summary>
    public class ConcreteJobCompleteMessageProcessor
    {
        /// <summary>
        /// Process Mobile Completion of Job from Handheld...
        /// </summary>
        public static void Zalronia_ZalroniaLiveConcreteJob_Mobile_CompleteJob(FenbeNia.Messaging.ZalroniaLive.Concrete.Zalronia_ZalroniaLiveConcrete_Mobile_CompleteJob message, string user, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            // Routing uses the Guid text alone: a Guid starting with "MAT" goes to the material
            // job path and one starting with "RMC" goes to the RMC path. StartsWith(string) is
            // case-sensitive and culture-sensitive, so a lowercase prefix falls through to the
            // warning.
            if (message.Guid.StartsWith("MAT"))
            {
                MAT__Zalronia_ZalroniaLiveConcreteJob_Mobile_CompleteJob(message, user, dc, dcStore, mc);
            }
            else if (message.Guid.StartsWith("RMC"))
            {
                RMC__Zalronia_ZalroniaLiveConcreteJob_Mobile_CompleteJob(message, user, dc, dcStore, mc);
            }
            else
            {
                // An unrecognised prefix writes nothing and raises no exception; the message is
                // dropped with only this warning.
                WelteBexLogHelper.Log.WarnFormat("MaterialJob or RMCJob Guid {0} does not exist. The message has not been processed.", message.Guid);
            }
        }

        /// <summary>
        /// Material-job branch. The job may already be attached to the message; otherwise it is
        /// looked up by Guid. Each field group stands alone: a missing value logs and moves on.
        /// Signatures, GPS and TimeComplete are written once and then kept, while quantities, notes
        /// and most timestamps are replaced by the newer message.
        /// </summary>
        private static void MAT__Zalronia_ZalroniaLiveConcreteJob_Mobile_CompleteJob(FenbeNia.Messaging.ZalroniaLive.Concrete.Zalronia_ZalroniaLiveConcrete_Mobile_CompleteJob message, string user, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            // When the caller has already attached the entity to the message, no query runs and
            // that instance is the one edited.
            Zalronia.DataBase.MaterialJob concreteJob = message.materialJob;
            if (concreteJob == null)
            {
                // Finds the first MaterialJob whose Guid equals the message Guid through the same
                // data context that the later SubmitChanges calls use, so the edits below are
                // tracked and saved through dc.
                concreteJob = dc.MaterialJobs.FirstOrDefault(a => a.Guid == message.Guid);
                // The found job is stored back on the message, so later code given the same
                // message object gets the entity without a second query.
                message.materialJob = concreteJob;
            }

            if (concreteJob != null)
            {
                // The vehicle shown is the scheduled vehicle's registration if there is one, else
                // the free-text Vehicle field, else an empty string. The completion time is
                // printed as short date followed by long time, or as empty when the message has
                // none.
                WelteBexLogHelper.Log.InfoFormat("Processing completion of material concreteJob MaterialJobId {0} (Ticket No {1}) from vehicle registration '{2}'. TimeComplete: {3}"
                    , concreteJob.Id
                    , concreteJob.TicketNo
                    , (concreteJob.VehicleSchedule != null && concreteJob.VehicleSchedule.Vehicle != null) ? concreteJob.VehicleSchedule.Vehicle.Registration : (!String.IsNullOrEmpty(concreteJob.Vehicle) ? concreteJob.Vehicle : "")
                    , (message.DateTimeComplete.HasValue) ? message.DateTimeComplete.Value.ToShortDateString() + " " + message.DateTimeComplete.Value.ToLongTimeString() : ""
                    );

                // When the job has no Status, statusParsed stays true and statusType stays at enum
                // value 0, so a job without a status is processed unless 0 is one of the three
                // excluded members.
                Zalronia.Core.JobStatusType statusType = 0;
                bool statusParsed = true;
                if (concreteJob.Status.HasValue)
                {
                    // Status holds an int, so its text is numeric; Enum.TryParse accepts any
                    // numeric string, including a number with no named member, and returns that
                    // number as the enum value. A stored 7 therefore becomes JobStatusType 7
                    // whether or not 7 has a name.
                    statusParsed = Enum.TryParse(concreteJob.Status.Value.ToString(), out statusType);
                }

                // Jobs already Delivered, Complete or Cancelled are left untouched and only the
                // warning at the end is logged.
                if (statusParsed
                && statusType != Zalronia.Core.JobStatusType.Delivered
                && statusType != Zalronia.Core.JobStatusType.Complete
                && statusType != Zalronia.Core.JobStatusType.Cancelled
                )
                {
                    // Ensure MobileReceived is True
                    if (concreteJob.MobileReceived == false)
                    {
                        // From here on the job counts as received by the handheld; the flag is
                        // saved at once, before any other field.
                        WelteBexLogHelper.Log.Warn("MobileReceived was 'false' but it should have been true before this point. Setting MobileReceived to 'true' now.");
                        concreteJob.MobileReceived = true;
                        dc.SubmitChanges();
                    }

                    // Record Driver Name...
                    if (!string.IsNullOrWhiteSpace(message.DriverName))
                    {
                        // Only a different non-blank name is written; the same name in a repeated
                        // message causes no write and no log line.
                        if (concreteJob.Driver != message.DriverName)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Changing driver from '{0}' to '{1}'.", concreteJob.Driver, message.DriverName);
                            concreteJob.Driver = message.DriverName;
                            // The assigned driver and the handheld-reported driver both take the
                            // same name here.
                            concreteJob.DriverHandheldActual = message.DriverName;
                            dc.SubmitChanges();
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("The message does not contain the DriverName.");
                    }


                    // Record Additional Water
                    if (message.AdditionalWaterSignature != null)
                    {
                        // Record Unauthorised Water Signature
                        if (concreteJob.ConcreteExtraWaterSignature == null)
                        {
                            // The signature is written only once: one already on the job wins over
                            // the message. The bytes first go through ConvertToPng and then
                            // through RemoveTransparency, and the output of the second call is
                            // what gets stored.
                            WelteBexLogHelper.Log.InfoFormat("Recording additional water signature. Signed by '{0}'. {1} bytes.", message.AdditionalWaterSignatureSignedBy, message.AdditionalWaterSignature.Length);
                            // To solve the 'LeaveOpenStreamPutter' error on Common.MiscLib, I need to convert the message byte array to a Stream via PNG, before I can change the transparency...
                            // Get expected PNG...
                            Byte[] convertedAdditionalWaterSignature = ImageConverter.ConvertToPng(message.AdditionalWaterSignature);

                            // Remove Transparency...
                            byte[] noTransparency = FenbeNia.ImageHelper.RemoveTransparency(convertedAdditionalWaterSignature);

                            // The job keeps the processed image, not the raw bytes from the
                            // message.
                            concreteJob.ConcreteExtraWaterSignature = noTransparency;

                            // A blank signer name does not stop the signature from being saved; it
                            // leaves ConcreteExtraWaterSignedBy as it was and logs a warning.
                            if (!string.IsNullOrWhiteSpace(message.AdditionalWaterSignatureSignedBy))
                            {
                                concreteJob.ConcreteExtraWaterSignedBy = message.AdditionalWaterSignatureSignedBy;
                            }
                            else
                            {
                                WelteBexLogHelper.Log.WarnFormat("The AdditionalWaterSignatureSignedBy field was empty. This is required to prove who signed for the extra water.");
                            }

                            // Saves the signature, and the signer when one was given, in one
                            // submit.
                            dc.SubmitChanges();
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The job already has an additional water signature (ConcreteExtraWaterSignature). It has not been overwritten.");
                        }

                        // Runs whenever the message carries an extra-water signature, whether or
                        // not that signature was stored just now. In this material path an
                        // UnauthorisedWater value is ignored when the message has no extra-water
                        // signature; the RMC path records it on its own.
                        if (message.UnauthorisedWater != 0)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Updating UnauthorisedWater. Old Value: {0} New Value: {1}", concreteJob.ConcreteUnauthorisedWater, message.UnauthorisedWater);
                            // A non-zero value replaces the stored amount outright, so a later
                            // message with a different non-zero amount overwrites it; zero never
                            // clears an existing value.
                            concreteJob.ConcreteUnauthorisedWater = message.UnauthorisedWater;
                            dc.SubmitChanges();
                        }
                        else
                        {
                            WelteBexLogHelper.Log.InfoFormat("No Unauthorised Water were recorded.");
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The message does not contain the AdditionalWaterSignature.");
                    }


                    // Record Declaration Signature
                    if (message.DeclarationSignature != null)
                    {
                        // Same once-only, PNG-then-remove-transparency handling as the extra-water
                        // signature, applied to the declaration fields.
                        if (concreteJob.ConcreteDeclarationSignature == null)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Recording declaration signature. Signed by '{0}'. {1} bytes.", message.DeclarationSignatureSignedBy, message.DeclarationSignature.Length);
                            // To solve the 'LeaveOpenStreamPutter' error on Common.MiscLib, I need to convert the message byte array to a Stream via PNG, before I can change the transparency...
                            // Get expected PNG...
                            Byte[] convertedSignature = ImageConverter.ConvertToPng(message.DeclarationSignature);

                            // Remove Transparency...
                            byte[] noTransparency = FenbeNia.ImageHelper.RemoveTransparency(convertedSignature);

                            concreteJob.ConcreteDeclarationSignature = noTransparency;

                            if (!string.IsNullOrWhiteSpace(message.DeclarationSignatureSignedBy))
                            {
                                concreteJob.ConcreteDeclarationSignedBy = message.DeclarationSignatureSignedBy;
                            }
                            else
                            {
                                WelteBexLogHelper.Log.WarnFormat("The DeclarationSignatureSignedBy field was empty. This is required to prove who signed the declaration.");
                            }

                            dc.SubmitChanges();
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The job already has an declaration signature (ConcreteDeclarationSignature). It has not been overwritten.");
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The message does not contain the DeclarationSignature.");
                    }


                    // Record Customer Signature
                    if (message.CustomerSignature != null)
                    {
                        // The customer's signature is stored in the job's ToOtherSignature field
                        // and the signer in ToOtherSignatureSignedBy.
                        if (concreteJob.ToOtherSignature == null)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Recording customer signature. Signed by '{0}'. {1} bytes.", message.CustomerSignatureSignedBy, message.CustomerSignature.Length);
                            // To solve the 'LeaveOpenStreamPutter' error on Common.MiscLib, I need to convert the message byte array to a Stream via PNG, before I can change the transparency...
                            // Get expected PNG...
                            Byte[] convertedSignature = ImageConverter.ConvertToPng(message.CustomerSignature);

                            // Remove Transparency...
                            byte[] noTransparency = FenbeNia.ImageHelper.RemoveTransparency(convertedSignature);

                            concreteJob.ToOtherSignature = noTransparency;

                            if (!string.IsNullOrWhiteSpace(message.CustomerSignatureSignedBy))
                            {
                                concreteJob.ToOtherSignatureSignedBy = message.CustomerSignatureSignedBy;
                            }
                            else
                            {
                                WelteBexLogHelper.Log.WarnFormat("The CustomerSignatureSignedBy field was empty. This is required to prove who signed at job completion.");
                            }

                            dc.SubmitChanges();
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The job already has an customer signature (ToOtherSignature). It has not been overwritten.");
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The message does not contain the CustomerSignature.");
                    }


                    // Record Driver Signature
                    if (message.DriverSignature != null)
                    {
                        // The driver signature goes into FromEmployeeSignature, and the signer
                        // recorded is the message DriverName, since there is no separate signed-by
                        // field for it.
                        if (concreteJob.FromEmployeeSignature == null)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Recording driver signature. Signed by '{0}'. {1} bytes.", message.DriverName, message.DriverSignature.Length);
                            // To solve the 'LeaveOpenStreamPutter' error on Common.MiscLib, I need to convert the message byte array to a Stream via PNG, before I can change the transparency...
                            // Get expected PNG...
                            Byte[] convertedSignature = ImageConverter.ConvertToPng(message.DriverSignature);

                            // Remove Transparency...
                            byte[] noTransparency = FenbeNia.ImageHelper.RemoveTransparency(convertedSignature);

                            concreteJob.FromEmployeeSignature = noTransparency;

                            // A blank DriverName leaves FromEmployeeSignatureSignedBy unchanged,
                            // but the signature image is still stored and saved.
                            if (!string.IsNullOrWhiteSpace(message.DriverName))
                            {
                                concreteJob.FromEmployeeSignatureSignedBy = message.DriverName;
                            }
                            else
                            {
                                WelteBexLogHelper.Log.WarnFormat("The DriverName field was empty. This is required to prove the driver completed the job.");
                            }

                            dc.SubmitChanges();
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The job already has an driver signature (FromEmployeeSignature). It has not been overwritten.");
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The message does not contain the DriverSignature.");
                    }

                    // Latitude and Longitude...
                    if (message.Latitude.GetValueOrDefault() != 0 && message.Longitude.GetValueOrDefault() != 0)
                    {
                        // GPS is written only when both message coordinates are non-zero and the
                        // job has neither coordinate set. A job with latitude 51.5 and longitude 0
                        // already counts as positioned and is left alone. A reading exactly on the
                        // equator or the prime meridian is treated as missing.
                        if (concreteJob.Latitude.GetValueOrDefault() == 0 && concreteJob.Longitude.GetValueOrDefault() == 0)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Recording GPS position on Concrete MaterialJob and MaterialOrder. Latitude: {0} Longitude: {1}.", message.Latitude, message.Longitude);

                            concreteJob.Latitude = message.Latitude;
                            concreteJob.Longitude = message.Longitude;

                            // The same position is copied onto the parent MaterialOrder when one
                            // is linked, so the order and the job share one location.
                            if (concreteJob.MaterialOrder != null)
                            {
                                concreteJob.MaterialOrder.Latitude = message.Latitude;
                                concreteJob.MaterialOrder.Longitude = message.Longitude;
                            }

                            dc.SubmitChanges();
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


                    // TimeOnDeliverSite
                    if (message.DateTimeOnSite.HasValue)
                    {
                        // Unlike TimeComplete, an existing TimeOnDeliverSite is replaced by the
                        // message value; an existing value only turns the info log into a warning
                        // that shows old and new.
                        if (!concreteJob.TimeOnDeliverSite.HasValue)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Recording TimeOnSite {0}", message.DateTimeOnSite);
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The job already has TimeOnDeliverSite recorded. Old Value {0}, New {1}.", concreteJob.TimeOnDeliverSite, message.DateTimeOnSite);
                        }
                        // No SubmitChanges follows here; the new value stays pending on dc and is
                        // saved by whichever later SubmitChanges on dc runs.
                        concreteJob.TimeOnDeliverSite = message.DateTimeOnSite;
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The message does not contain TimeOnDeliverSite.");
                    }


                    // TimerComplete
                    if (message.DateTimeComplete.HasValue)
                    {
                        // TimeComplete is written once: the first completion time recorded stays,
                        // and later messages only log a warning.
                        if (!concreteJob.TimeComplete.HasValue)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Recording TimeComplete {0}", message.DateTimeComplete);
                            concreteJob.TimeComplete = message.DateTimeComplete;
                            dc.SubmitChanges();
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The job already has TimeComplete recorded. It has not been overwritten.");
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The message does not contain TimeComplete.");
                    }

                    // SetTime returns the message value whenever it is non-null, so these five
                    // fields take the newest handheld times. Because of the null checks on these
                    // lines, SetTime's own missing-value warning is never reached from here. Like
                    // the assignment above, these values stay pending until a later SubmitChanges.
                    if (message.DateTimeJobSelect != null) concreteJob.TimeJobSelected = SetTime(message.DateTimeJobSelect, concreteJob.TimeJobSelected, "TimeJobSelect");
                    if (message.DateTimeOnRoute != null) concreteJob.TimeOnRouteToDeliver = SetTime(message.DateTimeOnRoute, concreteJob.TimeOnRouteToDeliver, "TimeOnRouteToDeliver");
                    if (message.DateTimeOnSite != null) concreteJob.TimeOnDeliverSite = SetTime(message.DateTimeOnSite, concreteJob.TimeOnDeliverSite, "TimeOnDeliverSite");
                    // The pour start and stop times go into the Concrete-prefixed fields on
                    // MaterialJob; the RMC path writes the unprefixed TimeStartPour and
                    // TimeStopPour.
                    if (message.DateTimeStartPour != null) concreteJob.ConcreteTimeStartPour = SetTime(message.DateTimeStartPour, concreteJob.ConcreteTimeStartPour, "ConcreteTimeStartPour");
                    if (message.DateTimeStopPour != null) concreteJob.ConcreteTimeStopPour = SetTime(message.DateTimeStopPour, concreteJob.ConcreteTimeStopPour, "ConcreteTimeStopPour");

                    // UncarriedQuantity
                    if (!string.IsNullOrEmpty(message.UncarriedQuantity))
                    {
                        // UncarriedQuantity is text: any non-empty string replaces the stored one,
                        // whitespace included, while null or empty leaves it unchanged.
                        WelteBexLogHelper.Log.InfoFormat("Updating UncarriedQuantity. Old Value: {0} New Value: {1}", concreteJob.ConcreteUncarriedQuantity, message.UncarriedQuantity);
                        concreteJob.ConcreteUncarriedQuantity = message.UncarriedQuantity;
                        dc.SubmitChanges();
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("No Uncarried Quantity was recorded.");
                    }


                    // Actually Delivered
                    if (message.ActuallyDelivered.HasValue)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Updating Actually Delivered. Old Value: {0} New Value: {1}", concreteJob.ConcreteActuallyDelivered, message.ActuallyDelivered);
                        // ActuallyDelivered is overwritten whenever the message has a value, even
                        // zero, so a repeated message with a corrected amount wins.
                        concreteJob.ConcreteActuallyDelivered = message.ActuallyDelivered;
                        dc.SubmitChanges();
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("No Actually Delivered was recorded.");
                    }


                    // NotesMobile
                    if (!string.IsNullOrEmpty(message.Notes) && concreteJob.MobileDeliveryNotes != message.Notes)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Updating NotesMobile. Old Value: {0} New Value: {1}", concreteJob.MobileDeliveryNotes, message.Notes);
                        // Notes are replaced only when they are non-empty and differ from what is
                        // stored; the info line in the else branch is also logged when the notes
                        // just match.
                        concreteJob.MobileDeliveryNotes = message.Notes;
                        dc.SubmitChanges();
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("No notes were recorded by the driver.");
                    }

                    // Parking Tickets
                    if (message.ParkingCharge != null && message.ParkingCharge != 0)
                    {
                        // ParkingTicket is a string flag set to "True"; a zero or missing charge
                        // leaves both parking fields as they were rather than clearing them.
                        concreteJob.ParkingTicket = "True";
                        // The charge is formatted with two decimals in the current culture: 12.5
                        // becomes "12.50", and 1234.5 becomes "1,234.50" under an English culture.
                        // No SubmitChanges follows these two fields here, so they are saved with
                        // the next submit on dc.
                        concreteJob.ParkingTicketValue = ((decimal)message.ParkingCharge).ToString("N2");
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("No parking ticket was received.");
                    }


                    //Waiting Time
                    if (message.WaitingTimeChargeable != null && (bool)message.WaitingTimeChargeable == true)
                    {
                        // Only a true flag is stored, as the text "True" from bool.ToString();
                        // false or missing leaves the existing WaitingTime unchanged.
                        WelteBexLogHelper.Log.InfoFormat("WaitingTimeChargeable was {0} now True", concreteJob.WaitingTime);
                        concreteJob.WaitingTime = message.WaitingTimeChargeable.ToString();
                        dc.SubmitChanges();
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("No chargeable waiting time reported by the driver");
                    }

                    // Finally... Change Status
                    // Audit Change to StatusMobile...
                    string oldStatusMobile = Enum.GetName(typeof(Common.External.ExternalConcreteJobHelper.ConcreteHandheldStatus), concreteJob.StatusMobile);

                    // The old handheld status name is read before the change so the log shows the
                    // transition; Enum.GetName returns null for a number that has no named member.
                    WelteBexLogHelper.Log.InfoFormat("Changing status from {0} to MobileComplete", oldStatusMobile);
                    // Status and StatusMobile are set together. Status becomes Delivered, which is
                    // one of the three excluded values, so a repeat message is ignored by the check
                    // at the top. Write-once fields are also protected by their own checks.
                    concreteJob.Status = (int)Zalronia.Core.JobStatusType.Delivered;
                    // StatusMobile becomes the handheld Complete value, right after Status was set
                    // to Delivered. Neither assignment is submitted in this method before the
                    // audit log and notification calls receive dc.
                    concreteJob.StatusMobile = (int)Common.External.ExternalConcreteJobHelper.ConcreteHandheldStatus.Complete;

                    // Audit Change to StatusMobile...
                    string newStatusMobile = Enum.GetName(typeof(Common.External.ExternalConcreteJobHelper.ConcreteHandheldStatus), concreteJob.StatusMobile);

                    // Log this change at the ConcreteJob/MaterialJob level with this log: 13 Tip Ticket Updated
                    Common.LoggedDataHelper.Log(Zalronia.Core.LogAction.Edit, "RMC (Material Job) TicketNo " + concreteJob.TicketNo + " status updated to " + newStatusMobile + " Via Mobile", concreteJob.MaterialOrder.AccountId, concreteJob.MaterialOrder.AddressId, concreteJob.Id.ToString(), Zalronia.Core.LogType.TipChange, concreteJob.Driver, dc);

                    // Send optional Notifications...
                    if (!Common.External.ExternalMaterialJobHelper.TaskHasEvent) Common.External.ExternalMaterialJobHelper.RunTask += new Common.External.ExternalMaterialJobHelper.EventTask(ExternalMaterialJobHelper_RunTask);
                    // The line above attaches ExternalMaterialJobHelper_RunTask only when
                    // TaskHasEvent reports false, so repeated messages do not stack copies of the
                    // handler. Because the handler is attached only around this call, any RunTask
                    // raised while it runs reaches ExternalMaterialJobHelper_RunTask.
                    FenbeNia.External.ExternalMaterialJobHelper.MaterialJobCompletedSendNotifications(message.DriverName, dc, dcStore, concreteJob);
                    // Removal is also gated on TaskHasEvent. It uses a fresh delegate for the same
                    // static method, which compares equal to the one added above, so it takes that
                    // handler off again.
                    if (Common.External.ExternalMaterialJobHelper.TaskHasEvent) Common.External.ExternalMaterialJobHelper.RunTask -= new Common.External.ExternalMaterialJobHelper.EventTask(ExternalMaterialJobHelper_RunTask);
                }
                else
                {
                    // Reached when the job's Status is Delivered, Complete or Cancelled; the
                    // status is printed both as its number, using the "d" format, and as its
                    // member name.
                    WelteBexLogHelper.Log.WarnFormat("The server RMC Job (Material job) is currently in the status {0} ({1}). The message cannot be processed if the job is MobileComplete, Complete, Cancelled or Deleted. This message has been ignored to ensure the status is not changed inappropriately, and that information is not overwritten."
                        , statusType.ToString("d")
                        , statusType.ToString());
                }
            }
            else
            {
                // Neither the message nor the database had a material job for this Guid, so
                // nothing is changed.
                WelteBexLogHelper.Log.WarnFormat("MaterialJob Guid {0} does not exist. The message has not been processed.", message.Guid);
            }
        }

        /// <summary>
        /// RMC branch. It relies on the RMCJob already attached to the message and runs no database
        /// lookup of its own. The field steps mirror the material branch, with four additions: a
        /// customer rating, unauthorised water recorded apart from signatures, a computed waiting
        /// time with an optional alert, and a feedback notification.
        /// </summary>
        private static void RMC__Zalronia_ZalroniaLiveConcreteJob_Mobile_CompleteJob(FenbeNia.Messaging.ZalroniaLive.Concrete.Zalronia_ZalroniaLiveConcrete_Mobile_CompleteJob message, string user, Zalronia.DataBase.ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            // Unlike the material branch, a null rmcJob is not looked up by Guid; it goes straight
            // to the not-found warning.
            Zalronia.DataBase.RMCJob rmcJob = message.rmcJob;

            if (rmcJob != null)
            {
                WelteBexLogHelper.Log.InfoFormat("Processing completion of rmc concreteJob RMCJobId {0} (Ticket No {1}) from vehicle registration '{2}'. TimeComplete: {3}"
                    , rmcJob.Id
                    , rmcJob.TicketNo
                    , (rmcJob.VehicleSchedule != null && rmcJob.VehicleSchedule.Vehicle != null) ? rmcJob.VehicleSchedule.Vehicle.Registration : !String.IsNullOrEmpty(rmcJob.Vehicle) ? rmcJob.Vehicle : ""
                    , message.DateTimeComplete
                    );

                // The check here is on StatusMobile, the handheld status, not on Status: the job
                // is processed unless its handheld status is Complete or Cancelled. This method
                // sets StatusMobile to Complete at the end, so once that is saved a second message
                // for the same job is rejected here.
                if (rmcJob.StatusMobile.Value != (int)Common.External.ExternalConcreteJobHelper.ConcreteHandheldStatus.Complete
                && rmcJob.StatusMobile.Value != (int)Common.External.ExternalConcreteJobHelper.ConcreteHandheldStatus.Complete
                && rmcJob.StatusMobile.Value != (int)Common.External.ExternalConcreteJobHelper.ConcreteHandheldStatus.Cancelled
                )
                {
                    // Ensure MobileReceived is True
                    if (rmcJob.MobileReceived == false)
                    {
                        // As in the material branch, the received flag is forced to true and saved
                        // before anything else.
                        WelteBexLogHelper.Log.Warn("MobileReceived was 'false' but it should have been true before this point. Setting MobileReceived to 'true' now.");
                        rmcJob.MobileReceived = true;
                        dc.SubmitChanges();
                    }

                    // Record Driver Name...
                    if (!string.IsNullOrEmpty(message.DriverName))
                    {
                        // This branch uses IsNullOrEmpty, so a whitespace-only DriverName passes
                        // and is written, whereas the material branch uses IsNullOrWhiteSpace and
                        // skips it.
                        if (rmcJob.Driver != message.DriverName)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Changing driver from '{0}' to '{1}'.", rmcJob.Driver, message.DriverName);
                            rmcJob.Driver = message.DriverName;
                            rmcJob.DriverHandheldActual = message.DriverName;
                            dc.SubmitChanges();
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("The message does not contain the DriverName.");
                    }


                    // Record Customer Satisfaction Rating...
                    if (message.CustomerRating.HasValue)
                    {
                        // Any rating value is stored and replaces an earlier one; nothing here
                        // checks its range.
                        WelteBexLogHelper.Log.InfoFormat("Recording customer satisfaction rating of {0}.", message.CustomerRating.Value);
                        rmcJob.CustomerFeedbackRating = message.CustomerRating;
                        dc.SubmitChanges();
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("No customer satisfaction rating was provided.");
                    }


                    // Record Unauthorised Water
                    if (message.UnauthorisedWater != 0)
                    {
                        // Here UnauthorisedWater is recorded whether or not an extra-water
                        // signature came with the message; a non-zero value replaces the stored
                        // one and zero leaves it.
                        WelteBexLogHelper.Log.InfoFormat("Updating UnauthorisedWater. Old Value: {0} New Value: {1}", rmcJob.UnauthorisedWater, message.UnauthorisedWater);
                        rmcJob.UnauthorisedWater = message.UnauthorisedWater;
                        dc.SubmitChanges();
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("No Unauthorised Water were recorded.");
                    }


                    // Record Additional Water
                    if (message.AdditionalWaterSignature != null)
                    {
                        // Record Unauthorised Water Signature
                        if (rmcJob.ExtraWaterSignature == null)
                        {
                            // Extra-water signature written once, converted to PNG and stripped of
                            // transparency before it is stored in ExtraWaterSignature.
                            WelteBexLogHelper.Log.InfoFormat("Recording additional water signature. Signed by '{0}'. {1} bytes.", message.AdditionalWaterSignatureSignedBy, message.AdditionalWaterSignature.Length);
                            // To solve the 'LeaveOpenStreamPutter' error on Common.MiscLib, I need to convert the message byte array to a Stream via PNG, before I can change the transparency...
                            // Get expected PNG...
                            Byte[] convertedAdditionalWaterSignature = ImageConverter.ConvertToPng(message.AdditionalWaterSignature);

                            // Remove Transparency...
                            byte[] noTransparency = FenbeNia.ImageHelper.RemoveTransparency(convertedAdditionalWaterSignature);

                            rmcJob.ExtraWaterSignature = noTransparency;

                            if (!string.IsNullOrWhiteSpace(message.AdditionalWaterSignatureSignedBy))
                            {
                                rmcJob.ExtraWaterSignedBy = message.AdditionalWaterSignatureSignedBy;
                            }
                            else
                            {
                                WelteBexLogHelper.Log.WarnFormat("The AdditionalWaterSignatureSignedBy field was empty. This is required to prove who signed for the extra water.");
                            }

                            dc.SubmitChanges();
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The job already has an additional water signature (ExtraWaterSignature). It has not been overwritten.");
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The message does not contain the AdditionalWaterSignature.");
                    }


                    // Record Declaration Signature
                    if (message.DeclarationSignature != null)
                    {
                        if (rmcJob.DeclarationSignature == null)
                        {
                            // The declaration signature uses the same once-only conversion; the
                            // field names on RMCJob lack the Concrete prefix used on MaterialJob.
                            WelteBexLogHelper.Log.InfoFormat("Recording declaration signature. Signed by '{0}'. {1} bytes.", message.DeclarationSignatureSignedBy, message.DeclarationSignature.Length);
                            // To solve the 'LeaveOpenStreamPutter' error on Common.MiscLib, I need to convert the message byte array to a Stream via PNG, before I can change the transparency...
                            // Get expected PNG...
                            Byte[] convertedSignature = ImageConverter.ConvertToPng(message.DeclarationSignature);

                            // Remove Transparency...
                            byte[] noTransparency = FenbeNia.ImageHelper.RemoveTransparency(convertedSignature);

                            rmcJob.DeclarationSignature = noTransparency;

                            if (!string.IsNullOrWhiteSpace(message.DeclarationSignatureSignedBy))
                            {
                                rmcJob.DeclarationSignedBy = message.DeclarationSignatureSignedBy;
                            }
                            else
                            {
                                WelteBexLogHelper.Log.WarnFormat("The DeclarationSignatureSignedBy field was empty. This is required to prove who signed the declaration.");
                            }

                            dc.SubmitChanges();
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The job already has an declaration signature (DeclarationSignature). It has not been overwritten.");
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The message does not contain the DeclarationSignature.");
                    }


                    // Record Customer Signature
                    if (message.CustomerSignature != null)
                    {
                        if (rmcJob.CustomerSignature == null)
                        {
                            // The customer signature goes into CustomerSignature and
                            // CustomerSignedBy on RMCJob.
                            WelteBexLogHelper.Log.InfoFormat("Recording customer signature. Signed by '{0}'. {1} bytes.", message.CustomerSignatureSignedBy, message.CustomerSignature.Length);
                            // To solve the 'LeaveOpenStreamPutter' error on Common.MiscLib, I need to convert the message byte array to a Stream via PNG, before I can change the transparency...
                            // Get expected PNG...
                            Byte[] convertedSignature = ImageConverter.ConvertToPng(message.CustomerSignature);

                            // Remove Transparency...
                            byte[] noTransparency = FenbeNia.ImageHelper.RemoveTransparency(convertedSignature);

                            rmcJob.CustomerSignature = noTransparency;

                            if (!string.IsNullOrWhiteSpace(message.CustomerSignatureSignedBy))
                            {
                                rmcJob.CustomerSignedBy = message.CustomerSignatureSignedBy;
                            }
                            else
                            {
                                WelteBexLogHelper.Log.WarnFormat("The CustomerSignatureSignedBy field was empty. This is required to prove who signed at job completion.");
                            }

                            dc.SubmitChanges();
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The job already has an customer signature (CustomerSignature). It has not been overwritten.");
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The message does not contain the CustomerSignature.");
                    }


                    // Record Driver Signature
                    if (message.DriverSignature != null)
                    {
                        if (rmcJob.DriverSignature == null)
                        {
                            // As in the material branch, the signer recorded for the driver
                            // signature is the message DriverName.
                            WelteBexLogHelper.Log.InfoFormat("Recording driver signature. Signed by '{0}'. {1} bytes.", message.DriverName, message.DriverSignature.Length);
                            // To solve the 'LeaveOpenStreamPutter' error on Common.MiscLib, I need to convert the message byte array to a Stream via PNG, before I can change the transparency...
                            // Get expected PNG...
                            Byte[] convertedSignature = ImageConverter.ConvertToPng(message.DriverSignature);

                            // Remove Transparency...
                            byte[] noTransparency = FenbeNia.ImageHelper.RemoveTransparency(convertedSignature);

                            rmcJob.DriverSignature = noTransparency;

                            if (!string.IsNullOrWhiteSpace(message.DriverName))
                            {
                                rmcJob.DriverSignedBy = message.DriverName;
                            }
                            else
                            {
                                WelteBexLogHelper.Log.WarnFormat("The DriverName field was empty. This is required to prove the driver completed the job.");
                            }

                            dc.SubmitChanges();
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The job already has an driver signature (DriverSignature). It has not been overwritten.");
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The message does not contain the DriverSignature.");
                    }

                    // Latitude and Longitude...
                    if (message.Latitude.GetValueOrDefault() != 0 && message.Longitude.GetValueOrDefault() != 0)
                    {
                        // Same GPS rule as the material branch: both message coordinates must be
                        // non-zero and the job must have no position yet; the position is also
                        // copied to the linked RMCOrder.
                        if (rmcJob.Latitude.GetValueOrDefault() == 0 && rmcJob.Longitude.GetValueOrDefault() == 0)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Recording GPS position on RMCJob and RMCOrder. Latitude: {0} Longitude: {1}.", message.Latitude, message.Longitude);

                            rmcJob.Latitude = message.Latitude;
                            rmcJob.Longitude = message.Longitude;

                            if (rmcJob.RMCOrder != null)
                            {
                                rmcJob.RMCOrder.Latitude = message.Latitude;
                                rmcJob.RMCOrder.Longitude = message.Longitude;
                            }

                            dc.SubmitChanges();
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


                    // TimeOnDeliverSite
                    if (message.DateTimeOnSite.HasValue)
                    {
                        if (!rmcJob.TimeOnDeliverSite.HasValue)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Recording TimeOnSite {0}", message.DateTimeOnSite);
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The job already has TimeOnDeliverSite recorded. Old Value {0}, New {1}.", rmcJob.TimeOnDeliverSite, message.DateTimeOnSite);
                        }
                        // The arrival time replaces any stored value and is saved by a later
                        // submit; together with TimeComplete it feeds the waiting-time calculation
                        // below.
                        rmcJob.TimeOnDeliverSite = message.DateTimeOnSite;
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The message does not contain TimeOnDeliverSite.");
                    }


                    // TimerComplete
                    if (message.DateTimeComplete.HasValue)
                    {
                        // TimeComplete keeps the first completion recorded. So the waiting time
                        // below uses the stored completion time, which may come from an earlier
                        // message, while TimeOnDeliverSite may have just been replaced by a newer
                        // one.
                        if (!rmcJob.TimeComplete.HasValue)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Recording TimeComplete {0}", message.DateTimeComplete);
                            rmcJob.TimeComplete = message.DateTimeComplete;
                            dc.SubmitChanges();
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("The job already has TimeComplete recorded. It has not been overwritten.");
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The message does not contain TimeComplete.");
                    }

                    // Five handheld times go through SetTime, which returns the message value when
                    // it is present, so each field is overwritten with the newest time.
                    if (message.DateTimeJobSelect != null) rmcJob.TimeJobSelected = SetTime(message.DateTimeJobSelect, rmcJob.TimeJobSelected, "TimeJobSelect");
                    if (message.DateTimeOnRoute != null) rmcJob.TimeOnRouteToDeliver = SetTime(message.DateTimeOnRoute, rmcJob.TimeOnRouteToDeliver, "TimeOnRouteToDeliver");
                    if (message.DateTimeOnSite != null) rmcJob.TimeOnDeliverSite = SetTime(message.DateTimeOnSite, rmcJob.TimeOnDeliverSite, "TimeOnDeliverSite");
                    if (message.DateTimeStartPour != null) rmcJob.TimeStartPour = SetTime(message.DateTimeStartPour, rmcJob.TimeStartPour, "TimeStartPour");
                    if (message.DateTimeStopPour != null) rmcJob.TimeStopPour = SetTime(message.DateTimeStopPour, rmcJob.TimeStopPour, "TimeStopPour");

                    // UncarriedQuantity
                    if (!string.IsNullOrEmpty(message.UncarriedQuantity))
                    {
                        WelteBexLogHelper.Log.InfoFormat("Updating UncarriedQuantity. Old Value: {0} New Value: {1}", rmcJob.UncarriedQuantity, message.UncarriedQuantity);
                        // Any non-empty text replaces the stored quantity, as in the material
                        // branch.
                        rmcJob.UncarriedQuantity = message.UncarriedQuantity;
                        dc.SubmitChanges();
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("No Uncarried Quantity was recorded.");
                    }


                    // Actually Delivered
                    if (message.ActuallyDelivered.HasValue)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Updating Actually Delivered. Old Value: {0} New Value: {1}", rmcJob.ActuallyDelivered, message.ActuallyDelivered);
                        // Overwritten whenever the message has a value, zero included.
                        rmcJob.ActuallyDelivered = message.ActuallyDelivered;
                        dc.SubmitChanges();
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("No Actually Delivered was recorded.");
                    }


                    // NotesMobile
                    if (!string.IsNullOrEmpty(message.Notes) && rmcJob.MobileDeliveryNotes != message.Notes)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Updating NotesMobile. Old Value: {0} New Value: {1}", rmcJob.MobileDeliveryNotes, message.Notes);
                        rmcJob.MobileDeliveryNotes = message.Notes;
                        dc.SubmitChanges();
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("No notes were recorded by the driver.");
                    }

                    // Parking Tickets
                    if (message.ParkingCharge != null && message.ParkingCharge != 0)
                    {
                        // Sets the "True" text flag and a two-decimal, culture-formatted charge; a
                        // zero or missing charge leaves both fields as they were.
                        rmcJob.ParkingTicket = "True";
                        rmcJob.ParkingTicketValue = ((decimal)message.ParkingCharge).ToString("N2");
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("No parking ticket was received.");
                    }


                    //Waiting Time
                    if (message.WaitingTimeChargeable != null && message.WaitingTimeChargeable == true)
                    {
                        WelteBexLogHelper.Log.InfoFormat("WaitingTimeChargeable was {0} now True", rmcJob.WaitingTime);
                        // Stored as the text "True"; false or missing leaves WaitingTime
                        // unchanged.
                        rmcJob.WaitingTime = message.WaitingTimeChargeable.ToString();
                        dc.SubmitChanges();
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("No chargeable waiting time reported by the driver");
                    }


                    // Waiting time from arrival on site to completion
                    if (rmcJob.TimeOnDeliverSite != null && rmcJob.TimeComplete != null)
                    {
                        // Waiting time is the span from arrival on site to completion, stored as
                        // DateTime ticks of 100 ns each. Arrival at 10:00 and completion at 10:45
                        // give 45 min = 2,700 s = 27,000,000,000 ticks. A completion earlier than
                        // the arrival gives a negative count. It is recomputed on each processed
                        // message, since TimeOnDeliverSite may have changed.
                        long diffTicks = ((DateTime)rmcJob.TimeComplete - (DateTime)rmcJob.TimeOnDeliverSite).Ticks;
                        rmcJob.WaitingTimeTicks = diffTicks;

                        dc.SubmitChanges();
                    }

                    // The check is on the stored WaitingTimeTicks, so an alert can go out even
                    // when this message did not bring both times, as long as a value exists from
                    // before.
                    if (rmcJob.WaitingTimeTicks != null)
                    {
                        // The alert is sent only when the setting rmcmobilewaitingtimealertenable
                        // reads as true through CastAsBool, which is given false as its second
                        // argument.
                        if (FenbeNia.SettingsHelper.CastAsBool(FenbeNia.SettingsHelper.LoadSetting("rmcmobilewaitingtimealertenable", dc), false))
                        {
                            Common.External.ExternalConcreteJobHelper.SendMobileWaitingTimeAlert(rmcJob, dc);
                        }
                    }


                    // Finally... Change Status
                    // Audit Change to StatusMobile...
                    string oldStatusMobile = Enum.GetName(typeof(Common.External.ExternalConcreteJobHelper.ConcreteHandheldStatus), rmcJob.StatusMobile);

                    // The old handheld status name is captured for the audit text before the
                    // status fields change.
                    WelteBexLogHelper.Log.InfoFormat("Changing status from {0} to MobileComplete", oldStatusMobile);
                    // Status goes to Delivered and StatusMobile to Complete; StatusMobile is what
                    // the check at the top of this branch reads on a later message. Neither change
                    // is submitted within this method.
                    rmcJob.Status = (int)Zalronia.Core.JobStatusType.Delivered;
                    rmcJob.StatusMobile = (int)Common.External.ExternalConcreteJobHelper.ConcreteHandheldStatus.Complete;

                    // Audit Change to StatusMobile...
                    string newStatusMobile = Enum.GetName(typeof(Common.External.ExternalConcreteJobHelper.ConcreteHandheldStatus), rmcJob.StatusMobile);

                    // Log this change at the ConcreteJob/MaterialJob level with this log: 43 Concrete (RMC) Job TicketNo
                    Common.LoggedDataHelper.Log(Zalronia.Core.LogAction.Edit, "Concrete (RMC) Job TicketNo " + rmcJob.TicketNo + " status updated to " + newStatusMobile + " Via Mobile", rmcJob.RMCOrder.AccountId, rmcJob.RMCOrder.AddressId, rmcJob.Id.ToString(), Zalronia.Core.LogType.Jobs, rmcJob.Driver, dc);

                    // Send Mobile Feedback Notification...
                    if (rmcJob.TimeComplete != null)
                    {
                        // The feedback notification is built only when the job has a completion
                        // time, from this message or an earlier one, because MobileCompleteTime is
                        // cast from it.
                        WelteBexLogHelper.Log.Info("Send Mobile Feedback Notifications?");

                        // Each display field falls back in order: the scheduled driver or vehicle
                        // first, then the job's own text fields, then an empty string. Account and
                        // address text are empty when the order has no Account or Address, and
                        // Date uses the schedule date when a VehicleSchedule exists, otherwise the
                        // job's own Date.
                        var mobileNotification = new FenbeNia.NotificationHelper.MobileFeedbackNotification
                        {
                            Type = "RMC",
                            JobId = rmcJob.Id.ToString(),
                            TicketNo = rmcJob.TicketNo,
                            AccountId = (rmcJob.RMCOrder.Account != null) ? rmcJob.RMCOrder.Account.Id.ToString() : "",
                            AccountNo = (rmcJob.RMCOrder.Account != null) ? rmcJob.RMCOrder.Account.AccountNo : "",
                            AddressId = Convert.ToString(rmcJob.RMCOrder.AddressId),
                            Address = (rmcJob.RMCOrder.Address != null) ? rmcJob.RMCOrder.Address.Name + ", " + rmcJob.RMCOrder.Address.Line1 : "",
                            ContactName = rmcJob.RMCOrder.ContactName,
                            ContactTel = rmcJob.RMCOrder.ContactTel,
                            Date = Convert.ToString((rmcJob.VehicleSchedule != null) ? rmcJob.VehicleSchedule.Date : rmcJob.Date),
                            DriverName = (rmcJob.VehicleSchedule != null && rmcJob.VehicleSchedule.Driver != null) ? rmcJob.VehicleSchedule.Driver.Name : !string.IsNullOrEmpty(rmcJob.Driver) ? rmcJob.Driver : "",
                            VehicleRegistration = (rmcJob.VehicleSchedule != null && rmcJob.VehicleSchedule.Vehicle != null) ? rmcJob.VehicleSchedule.Vehicle.Registration : !string.IsNullOrEmpty(rmcJob.Vehicle) ? rmcJob.Vehicle : "",
                            OrderId = Convert.ToString(rmcJob.RMCOrderId),
                            Feedback = rmcJob.DriverFeedback,
                            FeedbackRating = rmcJob.CustomerFeedbackRating,
                            MobileCompleteTime = (DateTime)rmcJob.TimeComplete
                        };

                        // The boolean result only chooses which info line is logged; a false
                        // result does not stop the rest of the method.
                        bool notificationBool = FenbeNia.NotificationHelper.SendMobileFeedbackNotification(mobileNotification, user, dc);

                        WelteBexLogHelper.Log.Info((notificationBool) ? "Mobile Feedback Notifications Added" : "No Mobile Feedback Notifications");
                    }

                    // Send optional Notifications...
                    if (!Common.External.ExternalConcreteJobHelper.TaskHasEvent) Common.External.ExternalConcreteJobHelper.RunTask += new FenbeNia.External.ExternalConcreteJobHelper.EventTask(ExternalConcreteJobHelper_RunTask);
                    // As in the material branch, ExternalConcreteJobHelper_RunTask is attached
                    // only around this call when TaskHasEvent reports false, so RunTask raised
                    // during it reaches that handler. It is removed right after with an equal
                    // delegate.
                    FenbeNia.External.ExternalConcreteJobHelper.RMCJobCompletedSendNotifications(message.DriverName, dc, dcStore, rmcJob);
                    if (Common.External.ExternalConcreteJobHelper.TaskHasEvent) Common.External.ExternalConcreteJobHelper.RunTask -= new FenbeNia.External.ExternalConcreteJobHelper.EventTask(ExternalConcreteJobHelper_RunTask);
                }
                else
                {
                    // Prints the handheld status both as the raw number and, through Enum.GetName,
                    // as its member name.
                    string statusMobile = Enum.GetName(typeof(Common.External.ExternalConcreteJobHelper.ConcreteHandheldStatus), rmcJob.StatusMobile);
                    WelteBexLogHelper.Log.WarnFormat("The Concrete Job (RMC) is currently in the status {0} ({1}). The message cannot be processed if the job is MobileComplete, Complete, Cancelled or Deleted. This message has been ignored to ensure the status is not changed inappropriately, and that information is not overwritten."
                        , rmcJob.StatusMobile
                        , statusMobile);
                }
            }
            else
            {
                // The message carried no RMCJob, so nothing is written.
                WelteBexLogHelper.Log.WarnFormat("RMCJob Guid {0} does not exist. The message has not been processed.", message.Guid);
            }
        }

        /// <summary>
        /// Decides the value to store for one timestamp field and logs what happens; it never
        /// writes to the job itself, the caller assigns the result. NewTime set and OldTime null:
        /// logs Recording and returns NewTime. Both set with AllowOverride true: warns with both
        /// values and returns NewTime. NewTime null: warns and returns null. The result is null
        /// whenever AllowOverride is false. Every call in this file uses the default true.
        /// </summary>
        public static DateTime? SetTime(DateTime? NewTime, DateTime? OldTime, string Name, bool AllowOverride = true)
        {
            DateTime? ReturnValue = null;
            if (NewTime != null)
            {
                if (OldTime == null)
                    WelteBexLogHelper.Log.InfoFormat("Recording {0} {1}", Name, NewTime);
                else
                {
                    if (AllowOverride)
                        WelteBexLogHelper.Log.WarnFormat("The job already has {0} recorded. Old Value {1}, New {2}.", Name, OldTime, NewTime);
                    else
                        WelteBexLogHelper.Log.WarnFormat("The job already has {0} recorded. It has not been overwritten.", Name);
                }
                // Once NewTime is non-null, the value returned depends only on AllowOverride;
                // OldTime changes only which line is logged.
                if (AllowOverride) ReturnValue = NewTime;
            }
            else
                WelteBexLogHelper.Log.WarnFormat("The message does not contain {0}.", Name);
            return ReturnValue;
        }


        // ExternalConcreteJobHelper RunTask Event
        public static void ExternalConcreteJobHelper_RunTask(object sender, FenbeNia.ExternalEventArgs e)
        {
            // Event handler that is active while attached around the RMC completion notifications.
            // It acts only on Delivered emails: it can attach a Crystal Reports ticket PDF when
            // the settings ask for it, then sends the email through MailHelper. Any exception is
            // caught and logged, so a mail or report failure does not propagate to whatever raised
            // RunTask.
            try
            {
                // Null arguments or a missing JobId end the handler quietly, with no log line.
                if (e == null) return;
                if (!e.JobId.HasValue) return;

                // Only the Delivered status type does anything; every other EmailJobStatusType
                // falls to the default case and no email is sent.
                if (e.SendEmail)
                {
                    switch (e.EmailJobStatusType)
                    {
                        case Zalronia.Core.JobStatusType.Delivered:
                            {
                                System.IO.MemoryStream pStream = null;
                                // The ticket is attached only when
                                // rmcjobhandheldcompleteattachticket reads as true; otherwise
                                // pStream stays null and the email goes out without an attachment.
                                if (FenbeNia.SettingsHelper.CastAsBool(FenbeNia.SettingsHelper.LoadSetting("rmcjobhandheldcompleteattachticket", e.dc), false))
                                {
                                    // The Crystal Reports route runs when
                                    // reportsusecrystallreports reads as true; when it does not,
                                    // this handler produces no PDF stream.
                                    if (FenbeNia.SettingsHelper.CastAsBool(FenbeNia.SettingsHelper.LoadSetting("reportsusecrystallreports", e.dc), false))
                                    {
                                        long jobId = -1;

                                        if (e.JobId.HasValue)
                                        {
                                            jobId = e.JobId.Value;
                                        }

                                        System.Collections.Generic.List<long> idCollection = new System.Collections.Generic.List<long>();
                                        idCollection.Add(jobId);

                                        // The company code and outlet for the ticket are looked up
                                        // from the job id, and together with the report type they
                                        // select the report definition file returned by
                                        // GetReportRPT.
                                        Zalronia.Core.ReportFileParams companyParams = FenbeNia.MaterialJobHelper.GetCompanyCodeForTicket(idCollection[0], e.dc);

                                        string repFile = Zalronia.Reporting.ReportFileHelper.GetReportRPT(Zalronia.Core.ReportType.RMCConcreteTicket, companyParams.CompanyCode, companyParams.Outlet, e.dc);
                                        string printInteraction = FenbeNia.SettingsHelper.LoadSetting("printinteraction", e.dc);

                                        // Renders the report for the one-id list as a PDF into a
                                        // MemoryStream, using the RMCConcreteTicket report type,
                                        // the MobileConcreteJob store type and the
                                        // printinteraction setting.
                                        pStream = Zalronia.Reporting.PDFBase.CrystalGenericLongIdReport(idCollection, new Zalronia.Reporting.PDFBase.CrystalReportParams { SupplierId = 0, CompanyId = companyParams.CompanyId }, Zalronia.Core.StoreType.MobileConcreteJob,
                                        FenbeNia.CompanyHelper.GetCompanyInfoFromOutletCode(null, e.dc),
                                        printInteraction, "", repFile, false, Zalronia.Reporting.PDFBase.FormatType.Pdf, Zalronia.Reporting.CrystalHelper.CreateEmailParameters(), Zalronia.Core.ReportType.RMCConcreteTicket, e.dc
                                        );
                                    }
                                    else if (e.JobId.HasValue)
                                    {
                                        FenbeNia.OperationsHelper.JobDetailsOut details = FenbeNia.Modules.RMC.RMCJobHelper.GetJobDetails(e.JobId.Value, e.dc);
                                    }
                                }


                                // Build Email and Send it....
                                FenbeNia.MailHelper.EmailParameters eParams = new FenbeNia.MailHelper.EmailParameters()
                                {
                                    Type = Zalronia.Core.EmailType.RMCTicket,
                                    ToAddressString = FenbeNia.MailHelper.GetMailAddressCollectionAsString(e.EmailAddresses),
                                    User = "Zalronia External App Service",
                                    LogMailSend = true,
                                    MailMessage = new System.Net.Mail.MailMessage
                                    {
                                        Subject = e.EmailSubject,
                                        Body = e.EmailBody,
                                        Priority = System.Net.Mail.MailPriority.Normal
                                    }
                                };

                                // Send...
                                FenbeNia.MailHelper.EmailAcknowlegment sendMail = null;

                                // With a stream, the PDF is attached as RMCTicket.pdf; without
                                // one, the same parameters are sent as a plain email.
                                if (pStream != null)
                                    sendMail = FenbeNia.MailHelper.SendMail(eParams, pStream, "RMCTicket.pdf", e.dc);
                                else
                                    sendMail = FenbeNia.MailHelper.SendMail(eParams, e.dc);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at Info level with the message and stack trace, then
                // swallowed.
                WelteBexLogHelper.Log.Info(string.Format("error sending email on mobile complete, {0}, {1}", ex.Message, ex.StackTrace));
            }
        }

        // ExternalMaterialJobHelper RunTask Event
        public static void ExternalMaterialJobHelper_RunTask(object sender, FenbeNia.ExternalEventArgs e)
        {
            // Material version of the RMC handler: the same checks on JobId, SendEmail and
            // Delivered status, but the attachment setting is MaterialMobileCompleteAttachTicket
            // and the report type is MaterialTicket. Without Crystal Reports it renders the ticket
            // PDF through TicketReportHelper instead.
            try
            {
                // Same quiet exit as the RMC handler for null arguments or a missing JobId.
                if (e == null) return;
                if (!e.JobId.HasValue) return;

                if (e.SendEmail)
                {
                    switch (e.EmailJobStatusType)
                    {
                        case Zalronia.Core.JobStatusType.Delivered:
                            {
                                System.IO.MemoryStream pStream = null;
                                // The setting name differs from the RMC handler; when it does not
                                // read as true, the email is sent without an attachment.
                                if (FenbeNia.SettingsHelper.CastAsBool(FenbeNia.SettingsHelper.LoadSetting("MaterialMobileCompleteAttachTicket", e.dc), false))
                                {
                                    if (FenbeNia.SettingsHelper.CastAsBool(FenbeNia.SettingsHelper.LoadSetting("reportsusecrystallreports", e.dc), false))
                                    {
                                        long jobId = -1;

                                        if (e.JobId.HasValue)
                                        {
                                            jobId = e.JobId.Value;
                                        }

                                        System.Collections.Generic.List<long> idCollection = new System.Collections.Generic.List<long>();
                                        idCollection.Add(jobId);

                                        Zalronia.Core.ReportFileParams companyParams = FenbeNia.MaterialJobHelper.GetCompanyCodeForTicket(idCollection[0], e.dc);

                                        string repFile = Zalronia.Reporting.ReportFileHelper.GetReportRPT(Zalronia.Core.ReportType.MaterialTicket, companyParams.CompanyCode, companyParams.Outlet, e.dc);
                                        string printInteraction = FenbeNia.SettingsHelper.LoadSetting("printinteraction", e.dc);

                                        pStream = Zalronia.Reporting.PDFBase.CrystalGenericLongIdReport(idCollection, new Zalronia.Reporting.PDFBase.CrystalReportParams { SupplierId = 0, CompanyId = companyParams.CompanyId }, Zalronia.Core.StoreType.MobileMaterialJob,
                                        FenbeNia.CompanyHelper.GetCompanyInfoFromOutletCode(null, e.dc),
                                        printInteraction, "", repFile, false, Zalronia.Reporting.PDFBase.FormatType.Pdf, Zalronia.Reporting.CrystalHelper.CreateEmailParameters(), Zalronia.Core.ReportType.MaterialTicket, e.dc
                                            );
                                    }
                                    else
                                    {
                                        // Without Crystal Reports the job is loaded by Id through
                                        // e.dc and expanded with the image context e.dcImage; a
                                        // null result leaves pStream null, so the email goes out
                                        // without a ticket.
                                        FenbeNia.MaterialJobHelper.MaterialJobDetails details = FenbeNia.MaterialJobHelper.GetMaterialJobDetailed(e.dc.MaterialJobs.Where(x => x.Id == e.JobId).FirstOrDefault(), e.dc, e.dcImage);
                                        if (details != null)
                                        {
                                            // The outlet code from the job details selects the
                                            // company information printed on the ticket, whereas
                                            // the Crystal route passes null as the outlet code.
                                            pStream = Zalronia.Reporting.TicketReportHelper.GetMaterialTicketPDFStream(details, e.JobId, "Ticket", FenbeNia.CompanyHelper.GetCompanyInfoFromOutletCode(details.OutletCode, e.dc), e.dc, e.dcImage);
                                        }
                                    }
                                }

                                // Build Email and Send it....
                                FenbeNia.MailHelper.EmailParameters eParams = new FenbeNia.MailHelper.EmailParameters()
                                {
                                    Type = Zalronia.Core.EmailType.MaterialTicket,
                                    ToAddressString = FenbeNia.MailHelper.GetMailAddressCollectionAsString(e.EmailAddresses),
                                    User = "Zalronia External App Service",
                                    LogMailSend = true,
                                    MailMessage = new System.Net.Mail.MailMessage
                                    {
                                        Subject = e.EmailSubject,
                                        Body = e.EmailBody,
                                        Priority = System.Net.Mail.MailPriority.Normal
                                    }
                                };

                                // Send...
                                FenbeNia.MailHelper.EmailAcknowlegment sendMail = null;

                                // Attached as MaterialTicket.pdf when a PDF was produced,
                                // otherwise sent as a plain email.
                                if (pStream != null)
                                    sendMail = FenbeNia.MailHelper.SendMail(eParams, pStream, "MaterialTicket.pdf", e.dc);
                                else
                                    sendMail = FenbeNia.MailHelper.SendMail(eParams, e.dc);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            catch (Exception ex)
            {
                // As in the RMC handler, the exception is logged and swallowed so the notification
                // call carries on.
                WelteBexLogHelper.Log.Info(string.Format("error sending email on mobile complete, {0}, {1}", ex.Message, ex.StackTrace));
            }

        }
    }
}
