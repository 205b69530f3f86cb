/*
 * Applies a status update sent from a mobile device to a skip job. The job comes from the message
 * or is looked up by HostId, and the sending device is recorded or revived. Unless the job is in a
 * prohibited state, its driver, notes, status and GPS position are then updated. Each recognised
 * status string saves the job and then does its own follow-up work, such as a tracking update and
 * client emails or texts on completion, or an email and text when en route. Afterwards the job is
 * saved again, a cancellation notification goes out when a mobile cancellation type is set, and
 * jobs that SolderiaHelper recognises are sent a status code for Complete or EnRoute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using FenbeNia;
using FenbeNia.External;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.Skips;
using FenbeNia.Solderia;
using Zalronia.Core;
using Zalronia.Core.Solderia;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Skips
{
    public class SaveStatusDataMessageProcessor
    {
        /// <summary>
        /// Handles one status message and does nothing when no skip job can be found. SubmitChanges
        /// is called at several points, so a status change is saved before the notifications that
        /// follow it are attempted.
        /// </summary>
        internal static void Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData(
            Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData message,
            string user,
           ZalroniaDataContext dc,
            ZalroniaStoreDataContext dcStore,
            ZalroniaMessageContext mc)
        {
            var skipJob = message.skipJob;

            // A job found by HostId is stored back on the message, so message.skipJob holds the
            // entity from here on.
            if (skipJob == null)
            {
                skipJob = dc.SkipJobs
                    .FirstOrDefault(a => a.Id == message.HostId);

                message.skipJob = skipJob;
            }

            if (skipJob != null)
            {
                // Only devices with Deleted false match, so a device with Deleted true is not
                // found and a new row is created for the same identifier.
                var mobileDevice = dc.MobileDevices.FirstOrDefault(d => d.DeviceIdentifier == message.DeviceIdentifier && d.Deleted == false);

                var created = false;
                if (mobileDevice == null)
                {
                    mobileDevice = new MobileDevice
                    {
                        DeviceIdentifier = message.DeviceIdentifier,
                        Deleted = false,
                        FirstSeen = message.Timestamp
                    };
                    created = true;
                }

                mobileDevice.Deleted = false; //Mark as undeleted, for any prior device clearings (where FMD 'un-clears' a Running FMD Device
                mobileDevice.LastSeen = message.Timestamp;

                // New devices are logged and queued for insert. An existing device was loaded from
                // the context, so its LastSeen change is written by the next SubmitChanges.
                if (created)
                {
                    WelteBexLogHelper.Log.InfoFormat("Zalronia_ZalroniaLiveSkip_Mobile_SaveStatusData MobileDevice Created '{0}'",
                        mobileDevice.DeviceIdentifier
                        );
                    dc.MobileDevices.InsertOnSubmit(mobileDevice);
                }

                skipJob.MobileReceived = true;

                var emailAddress = SettingsHelper.LoadSetting("fromaddress", dc);
                var fromDisplayName = SettingsHelper.LoadSetting("fromdisplayname", dc);
                var smtpserver = SettingsHelper.LoadSetting("smtpserver", dc);
                var smtpusername = SettingsHelper.LoadSetting("smtpusername", dc);
                var smtppassword = SettingsHelper.LoadSetting("smtppassword", dc);
                var fromNoReplyAddress = SettingsHelper.LoadSetting("fromnoreply", dc);
                
                // The job is only changed when neither Status nor StatusMobile is in
                // prohibitedStatuses. For example, a job whose Status is Cancelled, or whose
                // StatusMobile is Complete, keeps its driver, notes, status and GPS values.
                if (!prohibitedStatuses.Contains(skipJob.Status) && !prohibitedStatuses.Contains(skipJob.StatusMobile))
                {
                    // The handheld driver and the assigned driver both take the driver reported by
                    // the device.
                    skipJob.DriverHandheldActual = message.DriverActual;
                    skipJob.Driver = message.DriverActual;

                    // When notes are present, the incoming notes and the current NotesMobile go
                    // through MobileNotesHelper.ProcessNotes and the result replaces NotesMobile.
                    // Empty incoming notes leave NotesMobile as it is.
                    if (!String.IsNullOrEmpty(message.JobNotes))
                    {
                        skipJob.NotesMobile = MobileNotesHelper.ProcessNotes(message.JobNotes, skipJob.NotesMobile);
                    }

                    // The status branch runs only when a status string is present. ToLower makes
                    // the match case-insensitive, so "EnRoute" and "enroute" both match.
                    // Unrecognised strings fall to default, change nothing, and are still logged
                    // below.
                    if (skipJob.StatusMobile != (int)JobStatusType.Complete && !String.IsNullOrEmpty(message.JobStatus))
                    {
                        switch (message.JobStatus.ToLower())
                        {
                            // Every branch keeps Status and StatusMobile equal and saves them
                            // before any notification, so a failing email, SMS or tracking call
                            // does not undo the stored status.
                            case "complete":

                                skipJob.Status = (int)JobStatusType.Complete;
                                skipJob.StatusMobile = skipJob.Status;
                                dc.SubmitChanges();

                                // The tracking update is sent only for an active, undeleted
                                // schedule whose vehicle has IsTracking set.
                                if (skipJob.VehicleScheduleId.HasValue && skipJob.VehicleSchedule != null && skipJob.VehicleSchedule.Vehicle != null && skipJob.VehicleSchedule.Active && !skipJob.VehicleSchedule.Deleted)
                                {
                                    if (skipJob.VehicleSchedule.Vehicle.IsTracking)
                                    {
                                        ExternalTrackingHelper.SendUpdateStatus(skipJob.Id, message.DriverActual, dc);
                                    }
                                }

                                // The setting is read through CastAsBool with false as the
                                // fallback.
                                bool completionSendEmailToClient = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailjobhandheldcomplete", dc), false);
                                if (completionSendEmailToClient)
                                {
                                    var body = $"{skipJob.TicketNo} - {skipJob.Product?.Code} has been completed on {DateTime.Now}";
                                    // When both the orderer and the contact have opted in with an
                                    // address, the contact address wins because it is assigned
                                    // second. Only one of the two addresses is used.
                                    var toAddress = "";
                                    if (skipJob.SkipOrder.OrderedByEmailSend && !String.IsNullOrEmpty(skipJob.SkipOrder.OrderedByEmail))
                                    {
                                        toAddress = skipJob.SkipOrder.OrderedByEmail;
                                    }
                                    if (skipJob.SkipOrder.ContactEmailSend && !String.IsNullOrEmpty(skipJob.SkipOrder.ContactEmail))
                                    {
                                        toAddress = skipJob.SkipOrder.ContactEmail;
                                    }
                                    if (!String.IsNullOrEmpty(toAddress))
                                    {
                                        var mm = new MailMessage();
                                        MailHelper.AddAddresses(mm.To, toAddress);
                                        mm.Subject = $"Job Mobile Complete";
                                        mm.Body = body;

                                        MailHelper.SendMail(new MailHelper.EmailParameters
                                        {
                                            Type = EmailType.SkipTicket,
                                            SkipJobId = skipJob.Id,
                                            LogMailSend = true,
                                            User = "mobile",
                                            MailMessage = mm
                                        }, dc);
                                    }
                                }

                                // An empty setting means no texts are sent. A non-empty value goes
                                // to Convert.ToBoolean, so only text such as "true" or "False"
                                // parses. Any other value throws a FormatException after the
                                // status has already been saved.
                                var communicateJobComplete = SettingsHelper.LoadSetting("textingservicesendonjobmobilecomplete", dc);
                                if (!String.IsNullOrEmpty(communicateJobComplete))
                                {
                                    if (Convert.ToBoolean(communicateJobComplete))
                                    {
                                        string smsbody;
                                        // Unlike the email, a text goes to each opted-in number,
                                        // so the orderer and the contact can both receive one.
                                        if (skipJob.SkipOrder.OrderedBySMSSend && !String.IsNullOrEmpty(skipJob.SkipOrder.OrderedByTel))
                                        {
                                            smsbody = $"Your {SkipJobHelper.GetShortCodeJobType(skipJob.Type)} for {skipJob.Product.Code} has been completed";
                                            SMSHelper.Send(skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, smsbody, skipJob.SkipOrder.OrderedByTel, dc);
                                        }

                                        if (skipJob.SkipOrder.ContactSMSSend && !String.IsNullOrEmpty(skipJob.SkipOrder.ContactTel))
                                        {
                                            smsbody = $"Your {SkipJobHelper.GetShortCodeJobType(skipJob.Type)} for {skipJob.Product.Code} has been completed";
                                            SMSHelper.Send(skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, smsbody, skipJob.SkipOrder.ContactTel, dc);
                                        }
                                    }
                                }
                                break;

                            case "enroute":

                                skipJob.Status = (int)JobStatusType.EnRoute;
                                skipJob.StatusMobile = skipJob.Status;
                                dc.SubmitChanges();
                                // This method calls the email helper without checking a setting.
                                // The text below depends on
                                // textingservicesendonjobhandheldonroute, which is parsed the same
                                // way as the completion setting.
                                SkipJobHelper.SendJobHandheldOnRouteEmail(skipJob, dc);

                                var sendHandHeldOnRouteText = SettingsHelper.LoadSetting(
                                    "textingservicesendonjobhandheldonroute", dc);

                                if (!String.IsNullOrEmpty(sendHandHeldOnRouteText))
                                {
                                    if (Convert.ToBoolean(sendHandHeldOnRouteText))
                                    {
                                        SkipJobHelper.SendSkipJobHandheldOnRouteSMS(skipJob, dc);
                                    }
                                }
                                break;

                            // A device reporting "new" is stored as Active, exactly like "active".
                            case "active":
                            case "new":
                                skipJob.Status = (int)JobStatusType.Active;
                                skipJob.StatusMobile = skipJob.Status;
                                dc.SubmitChanges();
                                break;

                            case "onsite":

                                skipJob.Status = (int)JobStatusType.OnSite;
                                skipJob.StatusMobile = skipJob.Status;

                                // A missing TimeOnSite only logs a warning, and the OnSite status
                                // is still saved below.
                                if (message.TimeOnSite == null)
                                {
                                    WelteBexLogHelper.Log.WarnFormat(
                                        "The message does not contain TimeOnSite."
                                        );
                                }
                                else
                                {
                                    // An existing TimeOnSite only causes a warning. It is still
                                    // replaced by the new value below.
                                    if (!String.IsNullOrEmpty(skipJob.TimeOnSite))
                                    {
                                        WelteBexLogHelper.Log.WarnFormat(
                                            "The job already has TimeOnSite recorded. Old Value {0}, New {1}.",
                                            skipJob.TimeOnSite,
                                            message.TimeOnSite
                                        );
                                    }
                                    else
                                    {
                                        WelteBexLogHelper.Log.InfoFormat("Recording TimeOnSite {0}", message.TimeOnSite);
                                        dc.SubmitChanges();
                                    }

                                    // Formatted with timestampFormat, so the stored string has
                                    // second precision and 24-hour time.
                                    skipJob.TimeOnSite = message.TimeOnSite.Value.ToString(timestampFormat);
                                }

                                // Saves the OnSite status together with the TimeOnSite string.
                                dc.SubmitChanges();
                                break;
                            case "cancelled":
                                // MobileCancelled is not among the statuses listed in
                                // prohibitedStatuses.
                                skipJob.Status = (int)JobStatusType.MobileCancelled;
                                skipJob.StatusMobile = skipJob.Status;
                                dc.SubmitChanges();

                                SkipJobHelper.SendJobMobileCancelledEmail(skipJob, dc);
                                break;
                            default:
                                break;
                        }

                        // Logged whether or not the status string was recognised. Only the last
                        // four characters of the device identifier are shown, and the entry is
                        // attributed to the reporting driver.
                        var logText1 = $"Skip Job Ticket No {skipJob.TicketNo} status updated to {message.JobStatus} Via Mobile, dId '{MobileDeviceHelper.GetDeviceIdentifierLast4Chars(message.DeviceIdentifier)}'";
                        LoggedDataHelper.Log(LogAction.Updated, logText1, skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, skipJob.Id.ToString(), LogType.SkipJob, message.DriverActual, dc);
                        WelteBexLogHelper.Log.Info(logText1);
                    }
                    else
                    {
                        // Used when no status was sent or StatusMobile is already Complete. The
                        // logged status text may then be empty.
                        var logText1 = $"Skip Job Ticket No {skipJob.TicketNo} status updated to {message.JobStatus} Via Mobile, dId '{MobileDeviceHelper.GetDeviceIdentifierLast4Chars(message.DeviceIdentifier)}'";
                        LoggedDataHelper.Log(LogAction.Updated, logText1, skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, skipJob.Id.ToString(), LogType.SkipJob, message.DriverActual, dc);
                        WelteBexLogHelper.Log.Info(logText1);
                    }

                    // A null or zero coordinate counts as missing and leaves the stored position
                    // as it is. Latitude and longitude are checked separately, so one can update
                    // without the other. The double is turned into text and parsed again as a
                    // decimal by ParseHelper.TryParseDecimal.
                    if (message.GPSLatitude.GetValueOrDefault() != 0)
                    {
                        skipJob.Latitude = ParseHelper.TryParseDecimal(message.GPSLatitude.HasValue ? message.GPSLatitude.Value.ToString() : "".ToString());

                        // When an order is attached, its position follows the job's position.
                        if (skipJob.SkipOrder != null)
                        {
                            skipJob.SkipOrder.Latitude = skipJob.Latitude;
                        }
                    }
                    if (message.GPSLongitude.GetValueOrDefault() != 0)
                    {
                        skipJob.Longitude = ParseHelper.TryParseDecimal(message.GPSLongitude.HasValue ? message.GPSLongitude.Value.ToString() : "".ToString());
                        if (skipJob.SkipOrder != null)
                        {
                            skipJob.SkipOrder.Longitude = skipJob.Longitude;
                        }
                    }
                    skipJob.MobileReceived = true;
                    // Saves the driver, notes, GPS and device changes for every job that passed
                    // the prohibited-status check, including when no status branch ran.
                    dc.SubmitChanges();

                    // Cancellation
                    if (skipJob.MobileCancellationTypeId != null)
                    {
                        // Sent whenever the job has a mobile cancellation type, not only when this
                        // message reported "cancelled".
                        ExternalSkipHelper.SendMobileCancelledNotification(skipJob, user, dc, dcStore);
                    }

                    // Solderia jobs are sent the job's current status after the changes above, and
                    // only for Completed or EnRoute.
                    if (SolderiaHelper.IsSolderiaJob(skipJob.Id, dc))
                    {
                        // update status
                        if (skipJob.Status == (int)JobStatusType.Complete)
                        {
                            SolderiaHelper.SendStatusUpdate(skipJob, SolderiaStatusCode.ServiceComplete, user, dc);
                        }
                        if (skipJob.Status == (int)JobStatusType.EnRoute)
                        {
                            SolderiaHelper.SendStatusUpdate(skipJob, SolderiaStatusCode.EnRoute, user, dc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Local timestamp pattern with a literal T between date and time, 24-hour hours and no
        /// time zone.
        /// </summary>
        private static readonly string timestampFormat = "yyyy-MM-ddTHH:mm:ss";

        /// <summary>
        /// Statuses that stop the mobile from changing a job, checked against both Status and
        /// StatusMobile. A null status is not in the list, so it is not prohibited.
        /// </summary>
        private static readonly int?[] prohibitedStatuses = new int?[] { (int)JobStatusType.MobileComplete, (int)JobStatusType.WeighbridgeComplete, (int)JobStatusType.Complete, (int)JobStatusType.Cancelled, (int)JobStatusType.Deleted, (int)JobStatusType.TBC };
    }
}
