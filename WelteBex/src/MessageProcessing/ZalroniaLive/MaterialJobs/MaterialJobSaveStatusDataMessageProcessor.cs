/*
 * Applies a status update sent from a mobile handheld to a material job carried in the message.
 * After logging, it marks the job as received, then proceeds only when the job is neither
 * Completed nor Invoiced, or the auto-complete setting is on. It parses the handheld status text
 * into an enum, and unless the job's stored handheld status is already Complete, it records the
 * driver and handheld status. For jobs still pending, it maps that status to an office status with
 * its timestamp, sending emails for some transitions. It then sets the selection time once, writes
 * an audit entry, copies non-zero GPS coordinates and submits all edits in one call.
 */
using System;
using FenbeNia;
using FenbeNia.External;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive;
using FenbeNia.Messaging.ZalroniaLive.MaterialJobs;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.MaterialJobs
{
    public class MaterialJobSaveStatusDataMessageProcessor
    {
        internal static void Zalronia_ZalroniaLiveMaterialJob_Mobile_SaveStatusData(
            Zalronia_ZalroniaLiveMaterialJob_Mobile_SaveStatusData message, ZalroniaDataContext dc,
            ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            // A null job ends processing right after the log line below, so nothing is changed or
            // saved.
            var materialJob = message.materialJob;

            WelteBexLogHelper.Log.InfoFormat("Processing Zalronia_ZalroniaLiveMaterialJob_Mobile_SaveStatusData {0} {1} {2}",
                        message.TicketNo, message.VehicleRegistration, message.StatusMobileAsEnum);

            if (materialJob != null)
            {
                materialJob.MobileReceived = true;

                var fromaddress = SettingsHelper.LoadSetting("fromaddress", dc);
                var fromdisplayname = SettingsHelper.LoadSetting("fromdisplayname", dc);
                var smtpserver = SettingsHelper.LoadSetting("smtpserver", dc);
                var smtpusername = SettingsHelper.LoadSetting("smtpusername", dc);
                var smtppassword = SettingsHelper.LoadSetting("smtppassword", dc);
                var fromnoreply = SettingsHelper.LoadSetting("fromnoreply", dc);
                // false is passed as the fallback, and the resulting flag lets Completed or
                // Invoiced jobs through the next check.
                var wbautocompletematerialticket = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbautocompletematerialticket", dc), false);

                // For example, an Invoiced job is skipped when the setting is false, but continues
                // when it is true.
                if(materialJob != null && ((materialJob.Status != (int)MaterialJobHelper.Statuses.Completed &&
                    materialJob.Status != (int)MaterialJobHelper.Statuses.Invoiced) || wbautocompletematerialticket)) //Exclude Jobs no longer pending anyway
                {
                    //UPDATE MATERIAL JOB STATUS
                    var mobileStatus = ExternalMaterialJobHelper.MaterialHandHeldStatuses.Unknown;

                    if (!string.IsNullOrWhiteSpace(message.StatusMobile))
                    {
                        try
                        {
                            // Enum.Parse is case-sensitive here and also accepts numeric text, so
                            // "OnDeliverSite" and a matching number both parse, while
                            // "ondeliversite" throws and falls back to Unknown.
                            mobileStatus = (ExternalMaterialJobHelper.MaterialHandHeldStatuses)Enum.Parse(typeof(ExternalMaterialJobHelper.MaterialHandHeldStatuses), message.StatusMobile);
                        }
                        catch
                        {
                            mobileStatus = ExternalMaterialJobHelper.MaterialHandHeldStatuses.Unknown;
                        }
                    }
                    else
                    {
                        mobileStatus = ExternalMaterialJobHelper.MaterialHandHeldStatuses.Unknown;
                    }

                    //Only update if the Job has not been completed
                    if ( !materialJob.StatusMobile.HasValue || (materialJob.StatusMobile.Value != (int) ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete
                                                                || (materialJob.StatusMobile.Value == (int)ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete && mobileStatus == ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete)))
                    {
                        // This block is reached when no handheld status is stored, the stored one
                        // is not Complete, or both stored and incoming are Complete. Once the
                        // handheld has reported Complete, any later non-Complete status is
                        // ignored.
                        materialJob.DriverHandheldActual = message.DriverActual;
                        materialJob.Driver = message.DriverActual;

                        // Formatting with "d" yields the enum's numeric value as text, so the
                        // column stores the integer rather than the name.
                        materialJob.StatusMobile = Convert.ToInt32(mobileStatus.ToString("d"));

                        // Only the handheld status is recorded for a Completed or Invoiced job; its
                        // office status and site/route timestamps stay as they are, including an
                        // Invoiced job that reached here through the auto-complete setting.
                        if (materialJob.Status != (int) MaterialJobHelper.Statuses.Completed &&
                            materialJob.Status != (int) MaterialJobHelper.Statuses.Invoiced)
                        {
                            // Unknown has no case, so an unparseable status leaves the office
                            // status and timestamps unchanged. Complete is matched only to do the
                            // same explicitly.
                            switch (mobileStatus)
                            {
                                case ExternalMaterialJobHelper.MaterialHandHeldStatuses.New:
                                    materialJob.Status = (int) MaterialJobHelper.Statuses.Open;
                                    break;

                                case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnCollectSite:
                                    materialJob.Status = (int) MaterialJobHelper.Statuses.InProgress;
                                    materialJob.TimeOnCollectSite = message.StatusUpdatedTimestamp;
                                    break;

                                case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnDeliverSite:
                                    materialJob.Status = (int) MaterialJobHelper.Statuses.InProgress;
                                    materialJob.TimeOnDeliverSite = message.StatusUpdatedTimestamp;
                                    break;

                                case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToCollect:
                                    materialJob.Status = (int) MaterialJobHelper.Statuses.Started;
                                    materialJob.TimeOnRouteToCollect = message.StatusUpdatedTimestamp;

                                    // The email is sent after the status and route time are set on
                                    // the job but before SubmitChanges.
                                    MaterialJobHelper.SendJobHandheldOnRouteEmail(materialJob, dc);
                                    break;

                                case ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToDeliver:
                                    materialJob.Status = (int) MaterialJobHelper.Statuses.Started;
                                    materialJob.TimeOnRouteToDeliver = message.StatusUpdatedTimestamp;
                                    break;

                                case ExternalMaterialJobHelper.MaterialHandHeldStatuses.Cancelled:
                                    materialJob.Status = (int) MaterialJobHelper.Statuses.Cancelled;
                                    // Both cancellation fields are set before the email helper
                                    // receives the job.
                                    materialJob.CancelledMobileTime = message.StatusUpdatedTimestamp;

                                    MaterialJobHelper.SendJobMobileCancelledEmail(materialJob, dc, "");
                                    break;

                                case ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete:
                                    break;
                            }
                        }

                        // The first selection time wins, and later messages never overwrite a
                        // stored value.
                        if(!materialJob.TimeJobSelected.HasValue && message.TimeJobSelect.HasValue)
                        {
                            materialJob.TimeJobSelected = message.TimeJobSelect;
                        }

                        // mobileStatus is logged by name, so a failed parse shows up as Unknown in
                        // the entry.
                        var strLog = string.Format("Material Job Ticket No {0} status updated to {1} Via Mobile, dId '{2}'", materialJob.TicketNo, mobileStatus, MobileDeviceHelper.GetDeviceIdentifierLast4Chars(message.DeviceIdentifier));
                        // This dereferences materialJob.MaterialOrder, so a job without an order
                        // throws here before anything is submitted.
                        LoggedDataHelper.Log(LogAction.Updated, strLog, materialJob.MaterialOrder.AccountId, materialJob.MaterialOrder.AddressId,
                            materialJob.Id.ToString(), LogType.OrderJobs, message.DriverActual, dc, false);  

                        //Save GPS
                        if (message.GPSLatitude.GetValueOrDefault(0) != 0)
                        {
                            // GetValueOrDefault(0) != 0 skips both a missing and an exactly zero
                            // coordinate. Otherwise the value is turned to text and reparsed as a
                            // decimal, for example 51.5 becomes "51.5" and then 51.5m.
                            materialJob.Latitude = ParseHelper.TryParseDecimal(message.GPSLatitude.HasValue ? message.GPSLatitude.Value.ToString() : "");
                        }
                        if (message.GPSLongitude.GetValueOrDefault(0) != 0)
                        {
                            materialJob.Longitude = ParseHelper.TryParseDecimal(message.GPSLongitude.HasValue ? message.GPSLongitude.Value.ToString() : "");
                        }

                        materialJob.MobileReceived = true;

                        // One call persists every edit made above together, including the
                        // email-triggering status changes.
                        dc.SubmitChanges();
                    }
                }
            }
        }
    }
}
