using System.Linq;
using ZalroniaStoreDatabase;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia.Modules.RMC;
using System;

namespace FenbeNia.External
{
    /// <summary>
    /// RMC job notifications. Completion emails are sent through the RunTask event; waiting time
    /// alerts are sent directly through MailHelper.
    /// </summary>
    public class ExternalConcreteJobHelper : ExternalBase
    {
        /// <summary>
        /// Value 5 has no named member, so casting 5 gives an unnamed value. Unknown and NotUsed
        /// use negative numbers outside the 0 to 10 range.
        /// </summary>
        public enum ConcreteHandheldStatus
        {
            Unknown = -99,
            /// <summary>
            /// Not in collection for the CollectionStatus but is for the DeliveryRun status
            /// </summary>
            NEW = 0,
            /// <summary>
            /// Not in collection for the CollectionStatus but is for the DeliveryRun status
            /// </summary>
            ENROUTETOFILL = 1,
            /// <summary>
            /// Not in collection for the CollectionStatus but is for the DeliveryRun status
            /// </summary>
            ATPLANT = 2,
            /// <summary>
            /// Not in collection for the CollectionStatus but is for the DeliveryRun status
            /// </summary>
            ENROUTE = 3,
            /// <summary>
            /// Not in collection for the CollectionStatus but is for the DeliveryRun status
            /// </summary>
            POURING = 4,
            NotUsed = -97,
            Complete = 6,
            Cancelled = 7,
            OnHold = 8,
            Deleted = 9,
            ONSITE = 10
        }

        #region Events
        public delegate void EventTask(object sender, ExternalEventArgs e);
        /// <summary>
        /// Static event. If nothing has subscribed, the completion email built below is silently
        /// dropped.
        /// </summary>
        public static event EventTask RunTask;
        #endregion

        #region Public Static Properties
        /// <summary>
        /// True if the sender has hooked their object to the "RunTask". 
        ///  The Root Process is waiting for the sender to complete task
        /// </summary>
        public static bool TaskHasEvent
        {
            get
            {
                return (RunTask != null);
            }
        }
        #endregion



        #region Public Static Methods
        /// <summary>
        /// Runs only when the "sendmailrmcjobhandheldcomplete" setting reads as true; a missing or
        /// unreadable value counts as false. Job and Job.RMCOrder must not be null.
        /// </summary>
        public static void RMCJobCompletedSendNotifications(string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, RMCJob Job)
        {
            //  send the email ?
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailrmcjobhandheldcomplete", dc), false))
            {
                // variables
                ExternalEventArgs args = new ExternalEventArgs();
                // What notification is it
                args.EmailJobStatusType = JobStatusType.MobileComplete;
                args.JobId = Job.Id;
                // the base email subject
                string subj = SettingsHelper.LoadSetting("rmcjobhandheldcompletesubject", dc);
                string body = SettingsHelper.LoadSetting("rmcjobhandheldcompletebody", dc);
                //  If not defined then defined it all
                if (string.IsNullOrEmpty(body))
                {
                    // Default templates used when the settings are empty. The @ keys are replaced
                    // by SubstituteRMCJobFields.
                    body = "@jobno - @productcode has been completed on @timestamp";
                }
                if (string.IsNullOrEmpty(subj))
                {
                    subj = "Job Mobile Complete";

                }
                // Now substitute keys, if any
                subj = RMCJobHelper.SubstituteRMCJobFields(subj, Job, null, dc);
                body = RMCJobHelper.SubstituteRMCJobFields(body, Job, null, dc);
                args.EmailSubject = subj;
                args.EmailBody = body;
                // Get the email address
                // GetOverrideEmails
                string emailToUseToOverrideOrderContactEmail = ContactHelper.CheckForOverrideEmail(Job.RMCOrder.AccountId, Job.RMCOrder.AddressId, ModuleType.RMC, dc);
                // is there an overriding email ? from the address
                if (!string.IsNullOrEmpty(emailToUseToOverrideOrderContactEmail) && (Job.RMCOrder.ContactEmailSend || Job.RMCOrder.OrderedByEmailSend))
                {
                    // there is an override email - use it 
                    MailHelper.AddAddresses(args.EmailAddresses, emailToUseToOverrideOrderContactEmail);
                }
                else
                {
                    // no there is not
                    // Use the order email address
                    if (Job.RMCOrder.ContactEmailSend && !string.IsNullOrEmpty(Job.RMCOrder.ContactEmail))
                    {
                        MailHelper.AddAddresses(args.EmailAddresses, Job.RMCOrder.ContactEmail);
                    }
                    if (Job.RMCOrder.OrderedByEmailSend && !string.IsNullOrEmpty(Job.RMCOrder.OrderedByEmail))
                    {
                        MailHelper.AddAddresses(args.EmailAddresses, Job.RMCOrder.OrderedByEmail);
                    }
                }
                
                // were there any email addresses
                if (args.EmailAddresses.Count > 0)
                {
                    // The subscriber works on the caller's data contexts, not its own.
                    args.dc = dc; // on the callers database context
                    args.dcImage = dcImage;
                    // indicate which event it is
                    args.SendEmail = true;
                    // The event
                    if (RunTask != null) RunTask(null, args);
                }
            }
        }
        public static void SendMobileWaitingTimeAlert(RMCJob job, ZalroniaDataContext dc)
        {
            // Mail settings are picked by the company code of the job.
            MailHelper.EmailSettings ems = MailHelper.GetEmailSettings(RMCJobHelper.GetCompanyCodeForJob(job, dc), dc);
            bool hasWaitingTime = false;
            // Only "true" or "false" (any case) parse. Any other WaitingTime text leaves the flag
            // false.
            bool.TryParse(job.WaitingTime, out hasWaitingTime);
            bool exceeds = false;
            double mins = 0;
            // A missing or unreadable threshold leaves 0 minutes, so any recorded WaitingTimeTicks
            // of zero or more counts as exceeded. Example: 30 minutes gives 30 × 600,000,000 =
            // 18,000,000,000 ticks.
            Double.TryParse(SettingsHelper.LoadSetting("rmcmobilewaitingtimealertthreshold", dc), out mins);
            long? time = System.TimeSpan.FromMinutes(mins).Ticks;
            if (job.WaitingTimeTicks != null && time != null)
                exceeds = job.WaitingTimeTicks >= time;
            // indicate has wait time or exceeds time
            if (hasWaitingTime || exceeds)
            {
                // Email address set
                string emails = SettingsHelper.LoadSetting("rmcmobilewaitingtimealertemailto", dc);
                // No alert is sent without a recipient setting, even when a threshold is hit.
                if (!string.IsNullOrEmpty(emails))
                {
                    // The first live item whose product has an aggregate type. Its description is
                    // shown when CementContent is set, its code otherwise, and "unknown" when
                    // there is none.
                    RMCJobItem ji = job.RMCJobItems.Where(a => !a.Deleted && a.Product != null &&
                           a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId.HasValue).FirstOrDefault();

                    // HTML body. The vehicle prefers the scheduled vehicle's registration, then
                    // job.Vehicle, then empty. RMCOrder must not be null.
                    string text = string.Format(
                       "Ticket: {0}" +
                       "<br/>" + "Product: {1}" + "<br />" + "Vehicle: {2}" + "<br />" + "Order: {3}" +
                       "<br/>" +
                       "<br/>On Site Time: {4}" + "<br/>Complete Time: {5}" +
                       "<br/>" +
                       "<br/>Address: {6}" +
                       "<br/>" +
                       "<br/>"
                       ,
                           job.TicketNo, ji == null || ji.Product == null ? "unknown" : ji.CementContent.HasValue ? ji.Product.Description : ji.Product.Code,
                           job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration :
                           !string.IsNullOrEmpty(job.Vehicle) ? job.Vehicle : "", job.RMCOrder.OrderNo,
                           job.TimeOnDeliverSite, job.TimeComplete,
                           // Delivery Address
                           AddressHelper.GetAddressStringFromAddressDetails(
                           job.RMCOrder.DeliveryAddressName,
                           job.RMCOrder.DeliveryAddressLine1,
                           job.RMCOrder.DeliveryAddressLine2,
                           job.RMCOrder.DeliveryAddressLine3,
                           job.RMCOrder.DeliveryAddressLine4,
                           job.RMCOrder.DeliveryAddressCounty,
                           job.RMCOrder.DeliveryAddressPostcode));

                    // waiting time
                    if (hasWaitingTime)
                        text += "The Driver has indicated there was a waiting time<br /><br />";

                    // Time onsite threshold
                    if (exceeds)
                        text += "The Job time on site exceeded the given threshold";

                    // Mail to send
                    MailHelper.EmailParameters ep = new MailHelper.EmailParameters() { Type = EmailType.MOBILE_TIME_ON_SITE_ALERT, RMCJobId = job.Id, LogMailSend = true };
                    // The email messge that is to be sent 
                    ep.MailMessage = new System.Net.Mail.MailMessage()
                    {
                        Subject = "Mobile Time on Site Alert",
                        Body = text,
                        Priority = System.Net.Mail.MailPriority.Normal
                    };
                    MailHelper.AddAddresses(ep.MailMessage.To, emails);
                    MailHelper.SendMail(ep, ems, dc);
                }
            }
        }
        #endregion
    }
}
