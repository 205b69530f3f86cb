/*
 * Works out the company behind a skip job or ticket and sends the job's notification emails. A
 * public trigger checks a setting or a given recipient and calls SendJobEmail. SendJobEmail gets
 * its addresses from GetJobEmailRecipients and has SubstituteSkipJobFields fill the subject and
 * body templates. MailHelper.SendMail then sends the mail under the job's company code. Templates
 * and on/off switches are read from settings on every send, and nothing is sent without recipients
 * and a body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class SkipJobHelper
    {
        #region Company

        // Company and outlet of a skip ticket: from its first live transaction item, else from its
        // order.
        public static ReportFileParams GetCompanyCodeForTicket(long ticketId, ZalroniaDataContext dc)
        {
            // When neither a transaction item nor a job is found, the fields keep their
            // ReportFileParams defaults.
            var report = new ReportFileParams();
            // A transaction item counts only when both it and its transaction are live. With
            // several, whichever the query returns first is used.
            var transItem = dc.TransactionItems.FirstOrDefault(a => a.Deleted == false && a.Transaction != null && a.Transaction.Deleted == false && a.Transaction.SkipTicketId == ticketId);
            if (transItem != null)
            {
                report.CompanyId = transItem.CompanyId;
                report.CompanyCode = transItem.CompanyCode;
                report.Outlet = transItem.OutletCode;
            }
            else
            {
                // In this fallback the ticket id is matched against the job's own Id.
                var job = dc.SkipJobs.FirstOrDefault(a => a.Deleted == false && a.Id == ticketId);
                if (job != null)
                {
                    if (job.SkipOrder != null && job.SkipOrder.Outlet != null)
                    {
                        report.Outlet = job.SkipOrder.Outlet.Code;
                    }

                    // The company comes from the order through SkipOrderHelper, even when the
                    // order has no outlet.
                    Company company = GetCompanyForJob(job, dc);
                    if (company != null)
                    {
                        report.CompanyId = company.Id;
                        report.CompanyCode = company.CompanyCode;
                    }
                }
            }
            return report;
        }

        public static Company GetCompanyForJob(SkipJob job, ZalroniaDataContext dc)
        {
            // A null job gives null without calling SkipOrderHelper.
            if (job == null)
            {
                return null;
            }
            return SkipOrderHelper.GetCompanyForOrder(job.SkipOrder, dc);
        }

        // A null job, or one with no company, gives "".
        public static string GetCompanyCodeForJob(SkipJob job, ZalroniaDataContext dc)
        {
            Company company = GetCompanyForJob(job, dc);
            return company != null ? company.CompanyCode : "";
        }

        #endregion

        #region Emails

        // Substitute @tags for figures on a skip job. The job's own tags are replaced first, then
        // the order's (and the company's) as SkipOrderHelper does them. A null text stays null.
        // The timestamp defaults to now; @eta takes the eta text, else the minutes given.
        public static string SubstituteSkipJobFields(string s, SkipJob job, DateTime? timestamp, int etaMinutes, string eta, ZalroniaDataContext dc)
        {
            if (s == null || job == null)
            {
                return s;
            }

            DateTime? jobDate = GetJobDate(job);
            Product product = job.Product ?? (job.SkipOrder != null ? job.SkipOrder.Product : null);
            Vehicle vehicle = job.VehicleSchedule != null ? job.VehicleSchedule.Vehicle : null;

            // string.Replace removes a tag when the new value is null. A job with no time,
            // contact, notes or driver therefore loses those tags instead of failing.
            s = s.Replace("@jobno", job.TicketNo);
            s = s.Replace("@ticketno", job.TicketNo);
            s = s.Replace("@jobid", job.Id.ToString());
            // @jobtypelong must be replaced before @jobtype, because the shorter tag is a prefix
            // of the longer. Replacing @jobtype first would leave the short code followed by
            // "long".
            s = s.Replace("@jobtypelong", GetJobTypeAsLongString(job.Type));
            s = s.Replace("@jobtype", GetShortCodeJobType(job.Type));
            s = s.Replace("@jobdate", jobDate.HasValue ? jobDate.Value.ToShortDateString() : "");
            s = s.Replace("@jobtime", job.Time);
            s = s.Replace("@timestamp", (timestamp ?? DateTime.Now).ToString());
            // An eta text wins. Otherwise a positive etaMinutes gives the clock time that many
            // minutes from now, so 20 minutes at 10:05 gives 10:25 in short time form. Otherwise
            // the tag is blanked.
            s = s.Replace("@eta", !string.IsNullOrEmpty(eta) ? eta : (etaMinutes > 0 ? DateTime.Now.AddMinutes(etaMinutes).ToShortTimeString() : ""));
            s = s.Replace("@productcode", product != null ? product.Code : "");
            s = s.Replace("@productdescription", product != null ? product.Description : "");
            s = s.Replace("@vehicle", vehicle != null ? vehicle.Registration : "");
            s = s.Replace("@driver", !string.IsNullOrEmpty(job.DriverHandheldActual) ? job.DriverHandheldActual : job.Driver);
            s = s.Replace("@sitecontact", job.SiteContact);
            s = s.Replace("@sitetel", job.SiteTel);
            s = s.Replace("@notes", job.Notes);
            // The job's customer order number wins over the order's.
            if (!string.IsNullOrEmpty(job.CustOrderNo))
            {
                s = s.Replace("@customerorderno", job.CustOrderNo);
            }

            if (job.SkipOrder != null)
            {
                // This runs after the job's own tags, so they are already gone when the order's
                // replacements run. If the job had no customer order number, @customerorderno is
                // still there for the order to fill.
                s = SkipOrderHelper.SubstituteSkipOrderFields(s, job.SkipOrder, dc);
            }

            return s;
        }

        // The addresses a job email goes to: the account/address override address when either send
        // flag of the order is set, else the contact and the orderer as their flags say.
        private static MailAddressCollection GetJobEmailRecipients(SkipJob job, ZalroniaDataContext dc)
        {
            // The empty collection returned when there is no order stops SendJobEmail from
            // sending.
            MailAddressCollection addresses = new MailAddressCollection();
            SkipOrder order = job.SkipOrder;
            if (order == null)
            {
                return addresses;
            }

            string overrideEmail = ContactHelper.CheckForOverrideEmail(order.AccountId, order.AddressId, ModuleType.Skip, dc);
            // The override replaces both the contact and the orderer address, but only when at
            // least one send flag is on. With neither flag set nobody is mailed, even if an
            // override exists.
            if (!string.IsNullOrEmpty(overrideEmail) && (order.ContactEmailSend || order.OrderedByEmailSend))
            {
                MailHelper.AddAddresses(addresses, overrideEmail);
            }
            else
            {
                if (order.ContactEmailSend && !string.IsNullOrEmpty(order.ContactEmail))
                {
                    MailHelper.AddAddresses(addresses, order.ContactEmail);
                }
                // The orderer is skipped when the trimmed address already matches one added,
                // ignoring case, so a contact who also placed the order gets one copy.
                if (order.OrderedByEmailSend && !string.IsNullOrEmpty(order.OrderedByEmail) && !addresses.Any(a => string.Equals(a.Address, order.OrderedByEmail.Trim(), StringComparison.OrdinalIgnoreCase)))
                {
                    MailHelper.AddAddresses(addresses, order.OrderedByEmail);
                }
            }
            return addresses;
        }

        private static void SendJobEmail(SkipJob job, string subject, string body, string user, ZalroniaDataContext dc)
        {
            MailAddressCollection addresses = GetJobEmailRecipients(job, dc);
            // Without recipients or a body, no mail is sent and nothing is logged. A null subject
            // is sent as empty.
            if (addresses.Count == 0 || string.IsNullOrEmpty(body))
            {
                return;
            }

            // No timestamp or eta is passed, so @timestamp takes the time of sending and @eta is
            // blanked.
            MailHelper.EmailParameters emailParameters = new MailHelper.EmailParameters
            {
                Type = EmailType.SkipTicket,
                ToAddressString = MailHelper.GetMailAddressCollectionAsString(addresses),
                User = user,
                LogMailSend = true,
                SkipJobId = job.Id,
                MailMessage = new MailMessage
                {
                    Subject = SubstituteSkipJobFields(subject ?? "", job, null, 0, "", dc),
                    Body = SubstituteSkipJobFields(body, job, null, 0, "", dc),
                    Priority = MailPriority.Normal
                }
            };

            MailHelper.SendMail(emailParameters, GetCompanyCodeForJob(job, dc), dc);
        }

        // The created email (SkipJobCreatedEmailSubject/Body) to the recipient given, else to the
        // order's addresses.
        public static void SendSkipJobCreatedEmail(SkipJob job, string recipient, string user, ZalroniaDataContext dc)
        {
            string subject = SettingsHelper.LoadSetting("SkipJobCreatedEmailSubject", dc);
            string body = SettingsHelper.LoadSetting("SkipJobCreatedEmailBody", dc);
            // A blank or whitespace recipient falls back to the order's recipients through
            // SendJobEmail, which does its own body check.
            if (string.IsNullOrWhiteSpace(recipient))
            {
                SendJobEmail(job, subject, body, user, dc);
                return;
            }
            // With an explicit recipient, the order's send flags and override address are not
            // used.
            if (string.IsNullOrEmpty(body))
            {
                return;
            }

            // The recipient is trimmed and passed as the to string as it stands.
            MailHelper.EmailParameters emailParameters = new MailHelper.EmailParameters
            {
                Type = EmailType.SkipTicket,
                ToAddressString = recipient.Trim(),
                User = user,
                LogMailSend = true,
                SkipJobId = job.Id,
                MailMessage = new MailMessage
                {
                    Subject = SubstituteSkipJobFields(subject ?? "", job, null, 0, "", dc),
                    Body = SubstituteSkipJobFields(body, job, null, 0, "", dc),
                    Priority = MailPriority.Normal
                }
            };
            MailHelper.SendMail(emailParameters, GetCompanyCodeForJob(job, dc), dc);
        }

        // Sent when the handheld sets the job en route, where skipjobhandheldonrouteemailenabled is on.
        public static void SendJobHandheldOnRouteEmail(SkipJob job, ZalroniaDataContext dc)
        {
            // A null job returns at once. The enable setting is read through CastAsBool with false
            // passed as the fallback value.
            if (job == null || !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipjobhandheldonrouteemailenabled", dc), false))
            {
                return;
            }
            // The mail is logged under the user name "mobile".
            SendJobEmail(job, SettingsHelper.LoadSetting("jobhandheldonrouteemailsubject", dc), SettingsHelper.LoadSetting("jobhandheldonrouteemailbody", dc), "mobile", dc);
        }

        // Sent when the handheld cancels the job, where skipjobmobilecancelledemailenabled is on.
        public static void SendJobMobileCancelledEmail(SkipJob job, ZalroniaDataContext dc)
        {
            // Follows the en route email, but with its own switch and templates.
            if (job == null || !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipjobmobilecancelledemailenabled", dc), false))
            {
                return;
            }
            SendJobEmail(job, SettingsHelper.LoadSetting("jobmobilecancelledemailsubject", dc), SettingsHelper.LoadSetting("jobmobilecancelledemailbody", dc), "mobile", dc);
        }

        #endregion
    }
}
