using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.External
{
    /// <summary>
    /// Routes skip-job changes to the channel chosen by each job's vehicle. Jobs on a vehicle that
    /// uses ZalroniaLive go through the message queue (ExternalMQSkipHelper); other jobs send nothing.
    /// </summary>
    public class ExternalSkipHelper : ExternalBase
    {
        /// <summary>
        /// An unknown id sends nothing.
        /// </summary>
        public static void SendJob(long jobId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);

            if (job != null && GetMessagingSystem(job) == MessagingSystem.ZalroniaLive)
            {
                ExternalMQSkipHelper.SendJob(job.Id, user, dc, mc);
            }
        }

        /// <summary>
        /// The job is reloaded by id, so the whole job is resent.
        /// </summary>
        public static void SendOpsScreenUpdates(long jobId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc, SkipJobHelper.PaymentDetails PayInfo = null)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);

            if (job != null && GetMessagingSystem(job) == MessagingSystem.ZalroniaLive)
            {
                ExternalMQSkipHelper.UpdateJob(job.Id, user, dc, mc);
            }
        }

        public static void SendReOrder(long jobId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);

            if (job != null && GetMessagingSystem(job) == MessagingSystem.ZalroniaLive)
            {
                ExternalMQSkipHelper.SendReOrder(job.Id, user, dc, mc);
            }
        }

        /// <summary>
        /// Deleting sends the same de-assign message as taking the job off its vehicle.
        /// </summary>
        public static void SendDelete(long jobId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);

            if (job != null && GetMessagingSystem(job) == MessagingSystem.ZalroniaLive)
            {
                ExternalMQSkipHelper.SendDeAssign(job.Id, user, dc, mc);
            }
        }

        /// <summary>
        /// A job goes to a handheld only when its schedule has a vehicle marked IsMobile. Such a
        /// vehicle configured with None is treated as Mobile. An unscheduled job or a non-mobile
        /// vehicle gives None.
        /// </summary>
        public static MessagingSystem GetMessagingSystem(SkipJob skipJob)
        {
            if (skipJob.VehicleSchedule != null && skipJob.VehicleSchedule.Vehicle != null && skipJob.VehicleSchedule.Vehicle.IsMobile)
            {
                if (skipJob.VehicleSchedule.Vehicle.MessagingSystem == (int)MessagingSystem.None)
                {
                    return MessagingSystem.Mobile;
                }
                else
                {
                    return (MessagingSystem)skipJob.VehicleSchedule.Vehicle.MessagingSystem;
                }
            }
            else
            {
                return MessagingSystem.None;
            }
        }

        /// <summary>
        /// The exception's detail as an HTML table: ticket, date, vehicle, driver, exception,
        /// account and address, the weighbridge ticket where the exception came from one, and
        /// (not in mails) links to the order and the address.
        /// </summary>
        public static string GetSkipJobWasteAnalysisExceptionDetail(SkipJob job, WeighbridgeJob wbJob, ExceptionType exceptionType, ZalroniaDataContext dc, bool forMail)
        {
            string exceptionDescription = exceptionType != null ? exceptionType.Description : "";

            string title = "Skip job waste analysis exception";
            string linksRow = "";

            if (!forMail)
            {
                linksRow = "<tr><td colspan='2'><a href='/Modules/Skip/InputScreens/SkipInputScreen1.aspx?orderId=" + job.OrderId.ToString() + "'>Order</a> | <a href='/Customers/Addresses/AddressDetails.aspx?AddressId=" + job.SkipOrder.AddressId.ToString() + "'>Address</a></td></tr>";
            }

            string weighbridgeRow = "";

            if (wbJob != null)
            {
                title += " (from weighbridge job)";

                if (wbJob.TicketNo != null)
                {
                    weighbridgeRow = "<tr><td>Weighbridge Ticket</td><td>" + wbJob.TicketNo.ToString() + "</td ></tr>";
                }
            }

            return string.Format(title + " :<br/><br/><table class='genericTable'><tr><td>Ticket No</td><td>{0}</td></tr><tr><td>Date</td><td>{1}</td></tr><tr><td>Vehicle</td><td>{2}</td></tr><tr><td>Driver</td><td>{3}</td></tr><tr><td>Exception Description</td><td class='highlight'>{7}</td></tr><tr><td>Account</td><td>{4}</td></tr><tr><td>Address</td><td>{5}, {6}</td></tr><tr><td><br/></td><td></td></tr>" + weighbridgeRow + linksRow + "</table>",
                                 job.TicketNo,
                                 job.VehicleSchedule != null ? job.VehicleSchedule.Date : job.Date,
                                 job.VehicleSchedule != null ? (job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "") : "",
                                 job.VehicleSchedule != null ? (job.VehicleSchedule.Driver != null ? job.VehicleSchedule.Driver.Name : "") : "",
                                 job.SkipOrder.Account != null ? (object)job.SkipOrder.Account.AccountNo : "",
                                 job.SkipOrder.Address != null ? job.SkipOrder.Address.Name : "",
                                 job.SkipOrder.Address != null ? job.SkipOrder.Address.Line1 : "",
                                 exceptionDescription);
        }

        /// <summary>
        /// Mails the exception to wasteanalysisexceptionemails where the exception type mails and
        /// wasteanalysisexceptionemailenable is on, and notifies wasteanalysisexceptionusers where
        /// it raises a notification and notifications are on.
        /// </summary>
        public static void SendMobileWasteAnalysisExceptionNotification(SkipJob job, WeighbridgeJob wbJob, ExceptionType exceptionType, string user, ZalroniaDataContext dc)
        {
            if (exceptionType.EmailCustomer && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wasteanalysisexceptionemailenable", dc), false))
            {
                string exceptionEmails = SettingsHelper.LoadSetting("wasteanalysisexceptionemails", dc);

                if (!string.IsNullOrEmpty(exceptionEmails))
                {
                    MailHelper.EmailParameters myEmailParameters = new MailHelper.EmailParameters()
                    {
                        Type = EmailType.NoAddress,
                        ToAddressString = exceptionEmails,
                        User = user,
                        SkipJobId = job.Id,
                        LogMailSend = true,
                        MailMessage = new System.Net.Mail.MailMessage()
                        {
                            Subject = "Waste Analysis Exception",
                            Body = GetSkipJobWasteAnalysisExceptionDetail(job, wbJob, exceptionType, dc, true),
                            Priority = System.Net.Mail.MailPriority.High
                        }
                    };

                    MailHelper.SendMail(myEmailParameters, MailHelper.GetEmailSettings(SkipJobHelper.GetCompanyCodeForJob(job, dc), dc), dc);
                }
            }

            if (exceptionType.RaiseNotification && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nottificationsenabled", dc), false))
            {
                List<string> notifyUsers = StringHelper.ConvertToList(SettingsHelper.LoadSetting("wasteanalysisexceptionusers", dc), ',');

                if (notifyUsers.Count > 0)
                {
                    string notificationMessage = GetSkipJobWasteAnalysisExceptionDetail(job, wbJob, exceptionType, dc, false);

                    foreach (string notifyUser in notifyUsers)
                    {
                        NotificationHelper.Add(NotificationType.WasteAnalysisException, job.Id.ToString(), (DateTime?)null, "Waste Analysis Exception", notificationMessage, notifyUser, user, dc);
                    }
                }
            }
        }

        /// <summary>
        /// Mails mobilewaitingtimealertemailto when the driver flagged waiting time or the time
        /// waited reaches mobilewaitingtimealertthreshold minutes (10 when unset). The body is
        /// mobilewaitingtimealertemailcontent with the job's fields put in, else a summary of the
        /// job. The caller checks mobilewaitingtimealertenable.
        /// </summary>
        public static void SendMobileWaintingTimeAlert(SkipJob job, ZalroniaDataContext dc)
        {
            string alertEmailTo = SettingsHelper.LoadSetting("mobilewaitingtimealertemailto", dc);

            if (job == null || string.IsNullOrEmpty(alertEmailTo)) return;

            bool driverIndicatedWaitingTime = ParseHelper.ParseBool(job.WaitingTime);
            double thresholdMinutes = ParseHelper.TryParseDouble(SettingsHelper.LoadSetting("mobilewaitingtimealertthreshold", dc), 10);

            double? waitingMinutes = job.WaitingTimeTicks != null ? TimeSpan.FromTicks(job.WaitingTimeTicks.Value).TotalMinutes : ParseHelper.TryParseDouble(job.WaitingTime);
            bool thresholdExceeded = waitingMinutes != null && waitingMinutes.Value >= thresholdMinutes;

            if (!driverIndicatedWaitingTime && !thresholdExceeded) return;

            string content = SettingsHelper.LoadSetting("mobilewaitingtimealertemailcontent", dc);
            string emailBody;

            if (!string.IsNullOrEmpty(content))
            {
                emailBody = SkipJobHelper.SubstituteSkipJobFields(content, job, null, 0, "", dc);
            }
            else
            {
                emailBody = "Ticket: " + job.TicketNo + "<br/>Vehicle: " + (job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "") + "<br/>"
                            + string.Format("Order: {0}<br/><br/>", job.SkipOrder != null ? job.SkipOrder.OrderNo.ToString() : "")
                            + string.Format("On Site Time: {0}<br/>", job.TimeOnSite)
                            + string.Format("Complete Time: {0}<br/><br/>", job.TimeComplete);

                if (driverIndicatedWaitingTime) emailBody += "The Driver has indicated there was a waiting time<br /><br />";

                if (thresholdExceeded) emailBody += "The Job time on site exceeded the given threshold";
            }

            MailHelper.EmailParameters myEmailParameters = new MailHelper.EmailParameters()
            {
                Type = EmailType.NoAddress,
                SkipJobId = job.Id,
                LogMailSend = true,
                MailMessage = new System.Net.Mail.MailMessage()
                {
                    Subject = "Mobile Time on Site Alert",
                    Body = emailBody,
                    Priority = System.Net.Mail.MailPriority.Normal
                }
            };

            MailHelper.AddAddresses(myEmailParameters.MailMessage.To, alertEmailTo);

            MailHelper.SendMail(myEmailParameters, MailHelper.GetEmailSettings(SkipJobHelper.GetCompanyCodeForJob(job, dc), dc), dc);
        }

        /// <summary>
        /// Mails incorrectcontainerdeliveredemailto, where incorrectcontainerdeliveredenabled is
        /// on, that the handheld delivered another container than the job holds. The body is
        /// incorrectcontainerdeliveredemailcontent with the job's fields put in, else a summary.
        /// </summary>
        public static void SendIncorrectContainerDeliveredAlert(SkipJob job, string deliveredContainerNo, ZalroniaDataContext dc)
        {
            string emailTo = SettingsHelper.LoadSetting("incorrectcontainerdeliveredemailto", dc);
            if (job == null || string.IsNullOrEmpty(emailTo) || !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("incorrectcontainerdeliveredenabled", dc), false))
            {
                return;
            }

            string content = SettingsHelper.LoadSetting("incorrectcontainerdeliveredemailcontent", dc);
            string body = !string.IsNullOrEmpty(content)
                ? SkipJobHelper.SubstituteSkipJobFields(content, job, null, 0, "", dc)
                : string.Format("Ticket: {0}<br/>Container on the job: {1}<br/>Container delivered: {2}<br/>", job.TicketNo, job.SkipDeliveredNo, deliveredContainerNo);

            SendAlert(job, "Incorrect Container Delivered", body, emailTo, dc);
        }

        /// <summary>
        /// Mails unexpectedcontainernoalertemail, where unexpectedcontainernoalertenable is on,
        /// that the container delivered on the job is held by another live order; removed tells
        /// whether that order's reference to it was cleared. The body is
        /// unexpectedcontainernoalertemailcontent with the job's fields put in, else a summary.
        /// </summary>
        public static void SendUnexpectedContainerNoAlert(SkipJob job, string containerNo, SkipOrder otherOrder, bool removed, ZalroniaDataContext dc)
        {
            string emailTo = SettingsHelper.LoadSetting("unexpectedcontainernoalertemail", dc);
            if (job == null || string.IsNullOrEmpty(emailTo) || !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("unexpectedcontainernoalertenable", dc), false))
            {
                return;
            }

            string content = SettingsHelper.LoadSetting("unexpectedcontainernoalertemailcontent", dc);
            string body = !string.IsNullOrEmpty(content)
                ? SkipJobHelper.SubstituteSkipJobFields(content, job, null, 0, "", dc)
                : string.Format("Ticket: {0}<br/>Container: {1}<br/>Also held by order: {2}<br/>{3}", job.TicketNo, containerNo, otherOrder != null ? Convert.ToString(otherOrder.OrderNo) : "",
                    removed ? "The container has been removed from that order." : "The container has been left on that order.");

            SendAlert(job, "Unexpected Container Number", body, emailTo, dc);
        }

        /// <summary>
        /// Sets the job's customer charges from the weighbridge tonnages: the tipping net at the
        /// tipping price for the quantity tipped, and, where the job has a tonnage surcharge rate,
        /// the surcharge for the weight (or quantity) tipped.
        /// </summary>
        public static void ApplyTippingAndSurcharge(SkipJob job, ZalroniaDataContext dc)
        {
            if (job.TippPrice != null && job.TippQty != null)
            {
                job.TippNet = job.TippPrice * job.TippQty;
            }

            if (job.Surcharge != null)
            {
                SkipJobHelper.CalculateSurcharge(new SkipJobHelper.PriceCalcsOut(), job.Id, Convert.ToString(job.Surcharge), Convert.ToString(job.TippWeight), Convert.ToString(job.TippQty), dc);
            }

            dc.SubmitChanges();
        }

        /// <summary>
        /// Notifies mobileWasteDiffNotificationUsers, where notifications are on, that the driver
        /// confirmed another waste type than the job was booked with.
        /// </summary>
        public static void SendWasteDifferenceNotification(SkipJob job, string confirmedWasteTypeCode, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore)
        {
            if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nottificationsenabled", dc), false))
            {
                return;
            }

            string message = string.Format("Ticket: {0}<br/>Booked waste type: {1}<br/>Confirmed waste type: {2}<br/>Driver: {3}", job.TicketNo, job.WasteTypeConfCode, confirmedWasteTypeCode, job.Driver);
            foreach (string targetUser in StringHelper.ConvertToList(SettingsHelper.LoadSetting("mobileWasteDiffNotificationUsers", dc), ','))
            {
                NotificationHelper.Add(NotificationType.MobileWasteDiff, job.Id.ToString(), null, "Mobile Waste Difference", message, targetUser, user, dc);
            }
        }

        /// <summary>
        /// Notifies mobileCancelledNotificationUsers, where notifications are on, that the driver
        /// cancelled the job on the handheld, with the cancellation type given.
        /// </summary>
        public static void SendMobileCancelledNotification(SkipJob job, string user, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcStore)
        {
            if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("nottificationsenabled", dc), false))
            {
                return;
            }

            var cancellationType = dc.CancellationTypes.FirstOrDefault(c => c.Id == job.MobileCancellationTypeId);
            string message = string.Format("Ticket: {0}<br/>Cancellation: {1}<br/>Driver: {2}", job.TicketNo, cancellationType != null ? cancellationType.Description : "", job.Driver);
            foreach (string targetUser in StringHelper.ConvertToList(SettingsHelper.LoadSetting("mobileCancelledNotificationUsers", dc), ','))
            {
                NotificationHelper.Add(NotificationType.Cancellation, job.Id.ToString(), null, "Mobile Cancelled", message, targetUser, user, dc);
            }
        }

        /// <summary>
        /// Mails vehiclefewjobsremainemailto when the vehicle's skip and material jobs still open
        /// on the date come down to vehiclefewjobsremaincount (unset or 0: no mail).
        /// </summary>
        public static void SendVehicleFewJobsRemainNotification(int vehicleId, string registration, string driver, DateTime date, ZalroniaDataContext dc)
        {
            string emailTo = SettingsHelper.LoadSetting("vehiclefewjobsremainemailto", dc);
            int fewJobs = (int)ParseHelper.TryParseDouble(SettingsHelper.LoadSetting("vehiclefewjobsremaincount", dc), 0);
            if (string.IsNullOrEmpty(emailTo) || fewJobs <= 0)
            {
                return;
            }

            int[] open = { (int)JobStatusType.Active, (int)JobStatusType.EnRoute, (int)JobStatusType.OnSite };
            var schedules = dc.VehicleSchedules.Where(s => s.VehicleId == vehicleId && s.Date == date.Date && s.Active);
            int remaining = schedules.SelectMany(s => s.SkipJobs).Count(j => !j.Deleted && open.Contains(j.Status))
                            + schedules.SelectMany(s => s.MaterialJobs).Count(j => !j.Deleted && j.Status != null && open.Contains(j.Status.Value));
            if (remaining != fewJobs)
            {
                return;
            }

            MailHelper.EmailParameters emailParameters = new MailHelper.EmailParameters()
            {
                Type = EmailType.NoAddress,
                LogMailSend = true,
                MailMessage = new System.Net.Mail.MailMessage()
                {
                    Subject = "Few Jobs Remain: " + registration,
                    Body = string.Format("Vehicle: {0}<br/>Driver: {1}<br/>Date: {2:d}<br/>Jobs remaining: {3}", registration, driver, date, remaining),
                    Priority = System.Net.Mail.MailPriority.Normal
                }
            };

            MailHelper.AddAddresses(emailParameters.MailMessage.To, emailTo);

            MailHelper.SendMail(emailParameters, dc);
        }

        private static void SendAlert(SkipJob job, string subject, string body, string emailTo, ZalroniaDataContext dc)
        {
            MailHelper.EmailParameters emailParameters = new MailHelper.EmailParameters()
            {
                Type = EmailType.NoAddress,
                SkipJobId = job.Id,
                LogMailSend = true,
                MailMessage = new System.Net.Mail.MailMessage()
                {
                    Subject = subject,
                    Body = body,
                    Priority = System.Net.Mail.MailPriority.Normal
                }
            };

            MailHelper.AddAddresses(emailParameters.MailMessage.To, emailTo);

            MailHelper.SendMail(emailParameters, MailHelper.GetEmailSettings(SkipJobHelper.GetCompanyCodeForJob(job, dc), dc), dc);
        }

        /// <summary>
        /// Time type 0 sends "AM", 1 sends "PM" and 2 sends the job's time text. Any other value
        /// gives an empty string.
        /// </summary>
        public static string GetPlannedDeliveryDateTime(SkipJob job)
        {
            string plannedDeliveryDateTime = "";

            switch (job.TimeType)
            {
                case (int)TimeType.AM:
                    plannedDeliveryDateTime = "AM";
                    break;

                case (int)TimeType.PM:
                    plannedDeliveryDateTime = "PM";
                    break;

                case (int)TimeType.Custom:
                    plannedDeliveryDateTime = job.Time;
                    break;

                default:
                    break;
            }

            return plannedDeliveryDateTime;
        }
    }
}
