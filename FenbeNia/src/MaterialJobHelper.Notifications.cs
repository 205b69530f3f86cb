/*
 * Holds the job-level rules that other code relies on: which company a job or ticket belongs to,
 * whether a load is an outlet haulage or for the internal account, and how templated emails reach
 * the order's contacts. Company lookups prefer the outlet's company when a setting allows it and
 * fall back to the order's; the ticket lookup prefers the first live transaction item. Each email
 * sender checks its enable setting and loads its subject and body templates, falling back to
 * built-in ones, then hands off to SendJobEmail. SendJobEmail resolves the recipients, replaces
 * the @ tags, and mails under the job's company code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using FenbeNia.Modules.Weighbridge;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class MaterialJobHelper
    {
        #region Company

        /// <summary>
        /// The company of a job: its outlet's when the setting retrievecompanyviaoutletformaterial
        /// is on (the default) and the outlet has one, else its order's.
        /// </summary>
        public static Company GetCompanyForJob(MaterialJob job, ZalroniaDataContext dc)
        {
            // A null job gives null, so GetCompanyForJobItem and GetCompanyCodeForJob carry a
            // missing job through as null or "".
            if (job == null)
            {
                return null;
            }

            // The setting is read on every call. An outlet with no company falls through to the
            // order even when the setting is on.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletformaterial", dc), true)
                && job.Outlet != null && job.Outlet.Company != null)
            {
                return job.Outlet.Company;
            }

            return MaterialOrderHelper.GetCompanyForOrder(job.MaterialOrder, dc);
        }

        public static string GetCompanyCodeForJob(MaterialJob job, ZalroniaDataContext dc)
        {
            Company company = GetCompanyForJob(job, dc);
            // No company gives "" rather than null.
            return company != null ? company.CompanyCode : "";
        }

        public static Company GetCompanyForJobItem(MaterialJobItem item, ZalroniaDataContext dc)
        {
            if (item == null)
            {
                return null;
            }
            return GetCompanyForJob(item.MaterialJob, dc);
        }

        /// <summary>
        /// The company and outlet a job's ticket is printed for: those of the ticket's first live
        /// transaction item, else those of the job.
        /// </summary>
        public static ReportFileParams GetCompanyCodeForTicket(long ticketId, ZalroniaDataContext dc)
        {
            var report = new ReportFileParams();
            // Only items of undeleted transactions on this ticket count. There is no ordering, so
            // "first" is whichever matching row the database returns first.
            var transItem = dc.TransactionItems.FirstOrDefault(a => a.Deleted == false && a.Transaction != null && a.Transaction.Deleted == false && a.Transaction.MaterialTicketId == ticketId);
            if (transItem != null)
            {
                report.CompanyId = transItem.CompanyId;
                report.CompanyCode = transItem.CompanyCode;
                report.Outlet = transItem.OutletCode;
            }
            else
            {
                // With no transaction item, a live job is looked up by the same id.
                var job = dc.MaterialJobs.FirstOrDefault(a => a.Deleted == false && a.Id == ticketId);
                if (job != null && job.Outlet != null)
                {
                    report.Outlet = job.Outlet.Code;
                }

                // GetCompanyForJob returns null for a null job, so with neither an item nor a job
                // the report comes back with no fields set.
                Company company = GetCompanyForJob(job, dc);
                if (company != null)
                {
                    report.CompanyId = company.Id;
                    report.CompanyCode = company.CompanyCode;
                }
            }
            return report;
        }

        #endregion

        #region Mobile rules

        /// <summary>
        /// A job is an outlet haulage when its outlet's activity is haulage ("H"); its order's
        /// HaulageDirection then says which way the load goes.
        /// </summary>
        public static bool IsThisMaterialJobAnOutletHaulage(MaterialJob job, ZalroniaDataContext dc)
        {
            // A job with no outlet is never a haulage, and no database lookup is made.
            if (job == null || job.Outlet == null)
            {
                return false;
            }
            return OutletHelper.IsOutletHaulage(job.Outlet.Code, dc);
        }

        /// <summary>
        /// An internal load is one for the company's weighbridge internal account: it is not
        /// weighed or held for the weighbridge on the handheld.
        /// </summary>
        public static bool DoNotWaitForAWeighbridgeOrCaptureWeightsForAnInternalOutboundLoad(MaterialJob job, ZalroniaDataContext dc)
        {
            // The inbound and outbound checks share the same internal-account test.
            return IsInternalAccountLoad(job, dc);
        }

        public static bool DoNotWaitForAWeighbridgeOrCaptureWeightsForAnInternalInboundLoad(MaterialJob job, ZalroniaDataContext dc)
        {
            return IsInternalAccountLoad(job, dc);
        }

        static bool IsInternalAccountLoad(MaterialJob job, ZalroniaDataContext dc)
        {
            // An order with no account can never match the internal account.
            if (job == null || job.MaterialOrder == null || job.MaterialOrder.AccountId == null)
            {
                return false;
            }

            // The internal account is found from the job's outlet. If there is none, the HasValue
            // check makes the result false.
            int? internalAccountId = WeighbridgeInternalAccountHelper.GetInternalAccount(job.Outlet, dc);
            return internalAccountId.HasValue && job.MaterialOrder.AccountId == internalAccountId;
        }

        #endregion

        #region Notifications

        /// <summary>
        /// Replaces the @ tags of an email or SMS template with the job's values (the order's tags
        /// too). A null template gives "".
        /// </summary>
        public static string SubstituteMaterialJobFields(string s, MaterialJob job, MaterialJobItem item, ZalroniaDataContext dc)
        {
            // An empty template is treated like null and gives "".
            if (string.IsNullOrEmpty(s))
            {
                return "";
            }

            // A caller's item wins; otherwise the first live item with a product is used. job must
            // be non-null, as it is dereferenced from here on.
            var firstItem = item ?? job.MaterialJobItems.FirstOrDefault(a => a.Deleted == false && a.Product != null);

            // The job's tags are replaced before the order's, so when both could fill a tag (such
            // as @customerorderno), the job's value is the one that ends up in the text.
            s = s.Replace("@jobno", Convert.ToString(job.TicketNo));
            s = s.Replace("@ticketno", Convert.ToString(job.TicketNo));
            s = s.Replace("@jobdate", job.Date.HasValue ? job.Date.Value.ToShortDateString() : "");
            // @timestamp is the server's local time at the moment of substitution, not a time
            // stored on the job.
            s = s.Replace("@timestamp", DateTime.Now.ToString());
            s = s.Replace("@vehicle", job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : Convert.ToString(job.Vehicle));
            s = s.Replace("@driver", !string.IsNullOrEmpty(job.DriverHandheldActual) ? job.DriverHandheldActual : Convert.ToString(job.Driver));
            // Without an item that has a product, the product tags are left in the text for the
            // order substitution, or they stay as written.
            if (firstItem != null && firstItem.Product != null)
            {
                s = s.Replace("@productcode", firstItem.Product.Code);
                s = s.Replace("@productdescription", firstItem.Product.Description);
                s = s.Replace("@itemqty", Convert.ToString(firstItem.Qty));
            }
            // The job's own customer order number wins; otherwise the order's is used, or "" when
            // there is no order.
            s = s.Replace("@customerorderno", !string.IsNullOrEmpty(job.CustOrderNo) ? job.CustOrderNo : (job.MaterialOrder != null ? Convert.ToString(job.MaterialOrder.CustOrderNo) : ""));

            if (job.MaterialOrder != null)
            {
                s = MaterialOrderHelper.SubstituteMaterialOrderFields(s, job.MaterialOrder, dc);
            }

            return s;
        }

        /// <summary>
        /// The order contacts flagged for email, or the account/address override address when one
        /// is set and either contact is flagged.
        /// </summary>
        static string GetOrderEmailAddresses(MaterialOrder order, ZalroniaDataContext dc)
        {
            List<string> addresses = new List<string>();
            // The override address is used only when at least one contact is flagged for email,
            // and it then replaces both contacts.
            string overrideEmail = ContactHelper.CheckForOverrideEmail(order.AccountId, order.AddressId, ModuleType.Material, dc);
            if (!string.IsNullOrEmpty(overrideEmail) && (order.ContactEmailSend || order.OrderedByEmailSend))
            {
                addresses.Add(overrideEmail);
            }
            else
            {
                if (order.OrderedByEmailSend && !string.IsNullOrEmpty(order.OrderedByEmail))
                {
                    addresses.Add(order.OrderedByEmail.Trim());
                }
                // The same trimmed address on both contacts is added once. The comparison is
                // case-sensitive, so "A@x" and "a@x" are both kept.
                if (order.ContactEmailSend && !string.IsNullOrEmpty(order.ContactEmail) && !addresses.Contains(order.ContactEmail.Trim()))
                {
                    addresses.Add(order.ContactEmail.Trim());
                }
            }
            // Addresses are separated by ";". When none qualify, "" is returned, and SendJobEmail
            // treats that as nothing to send.
            return string.Join(";", addresses);
        }

        static void SendJobEmail(MaterialJob job, string subject, string body, ZalroniaDataContext dc)
        {
            // job.MaterialOrder is dereferenced here; both public senders return early when it is
            // null.
            string to = GetOrderEmailAddresses(job.MaterialOrder, dc);
            if (string.IsNullOrEmpty(to))
            {
                return;
            }

            // The mail is logged and keyed to the job id as a material ticket email.
            MailHelper.EmailParameters email = new MailHelper.EmailParameters
            {
                Type = EmailType.MaterialTicket,
                MaterialJobId = job.Id,
                LookupId = job.Id.ToString(),
                ToAddressString = to,
                LogMailSend = true,
                MailMessage = new MailMessage
                {
                    Subject = SubstituteMaterialJobFields(subject, job, null, dc),
                    Body = SubstituteMaterialJobFields(body, job, null, dc),
                    Priority = MailPriority.Normal
                }
            };

            // The company code comes from GetCompanyCodeForJob and is "" when the job has no
            // company.
            MailHelper.SendMail(email, GetCompanyCodeForJob(job, dc), dc);
        }

        /// <summary>
        /// Mails the order contacts that the driver is on the way, when
        /// materialjobhandheldonrouteemailenabled is on.
        /// </summary>
        public static void SendJobHandheldOnRouteEmail(MaterialJob job, ZalroniaDataContext dc)
        {
            // The enable setting defaults to off, so nothing is sent unless it is set.
            if (job == null || job.MaterialOrder == null || !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialjobhandheldonrouteemailenabled", dc), false))
            {
                return;
            }

            string subject = SettingsHelper.LoadSetting("jobhandheldonrouteemailsubject", dc);
            string body = SettingsHelper.LoadSetting("jobhandheldonrouteemailbody", dc);
            // An empty setting falls back to the built-in template.
            if (string.IsNullOrEmpty(subject))
            {
                subject = "Job On Route";
            }
            if (string.IsNullOrEmpty(body))
            {
                body = "@jobno - @productcode is on route";
            }

            SendJobEmail(job, subject, body, dc);
        }

        /// <summary>
        /// Mails the order contacts that the job was cancelled on the handheld, when
        /// materialjobmobilecancelledemailenabled is on; @cancelreason takes the reason.
        /// </summary>
        public static void SendJobMobileCancelledEmail(MaterialJob job, ZalroniaDataContext dc, string cancelReason = "")
        {
            if (job == null || job.MaterialOrder == null || !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialjobmobilecancelledemailenabled", dc), false))
            {
                return;
            }

            string subject = SettingsHelper.LoadSetting("jobmobilecancelledemailsubject", dc);
            string body = SettingsHelper.LoadSetting("jobmobilecancelledemailbody", dc);
            if (string.IsNullOrEmpty(subject))
            {
                subject = "Job Cancelled";
            }
            if (string.IsNullOrEmpty(body))
            {
                body = "@jobno - @productcode has been cancelled @cancelreason";
            }

            // @cancelreason is replaced before SendJobEmail, so the general substitution never
            // sees it. A null reason becomes "", and the default body then ends in a trailing
            // space.
            subject = subject.Replace("@cancelreason", cancelReason ?? "");
            body = body.Replace("@cancelreason", cancelReason ?? "");

            SendJobEmail(job, subject, body, dc);
        }

        #endregion
    }
}
