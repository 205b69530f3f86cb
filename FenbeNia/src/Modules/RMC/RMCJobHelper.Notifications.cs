/*
 * Finds the company that owns a job, fills email and SMS templates from a job, mails order
 * contacts when a job goes on route, and completes a job. GetCompanyForJob is the shared lookup
 * behind both the company code used for mail and the ticket print parameters.
 * GetOrderEmailAddresses picks the order's recipients for both the on-route mail and the
 * completion result. Complete saves the job totals, raises the ticket transaction and logs. It
 * then reports whether a completion email should go, and leaves the sending to its caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using FenbeNia.Transactions;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia.Modules.RMC
{
    public partial class RMCJobHelper
    {
        #region Company

        /// <summary>
        /// The company of a job: its outlet's when retrievecompanyviaoutletforrmc is on (the
        /// default) and the outlet has one, else its order's.
        /// </summary>
        public static Company GetCompanyForJob(RMCJob job, ZalroniaDataContext dc)
        {
            if (job == null)
            {
                return null;
            }

            // The setting is read on every call, and CastAsBool is given true as its fallback. A
            // job whose outlet has no company falls through to the order's company even with the
            // setting on.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletforrmc", dc), true)
                && job.Outlet != null && job.Outlet.Company != null)
            {
                return job.Outlet.Company;
            }

            return RMCOrderHelper.GetCompanyForOrder(job.RMCOrder, dc);
        }

        public static string GetCompanyCodeForJob(RMCJob job, ZalroniaDataContext dc)
        {
            Company company = GetCompanyForJob(job, dc);
            // Returns an empty string, not null, when no company is found.
            return company != null ? company.CompanyCode : "";
        }

        /// <summary>
        /// The company and outlet a job's ticket is printed for.
        /// </summary>
        public static ReportFileParams GetCompanyCodeForTicket(long ticketId, ZalroniaDataContext dc)
        {
            var report = new ReportFileParams();
            // Deleted jobs are skipped. With no job, the report keeps its defaults, since
            // GetCompanyForJob returns null for a null job.
            var job = dc.RMCJobs.FirstOrDefault(a => a.Deleted == false && a.Id == ticketId);
            if (job != null && job.Outlet != null)
            {
                report.Outlet = job.Outlet.Code;
            }

            Company company = GetCompanyForJob(job, dc);
            if (company != null)
            {
                report.CompanyId = company.Id;
                report.CompanyCode = company.CompanyCode;
            }
            return report;
        }

        #endregion

        #region Notifications

        /// <summary>
        /// Replaces the @ tags of an email or SMS template with the job's and its order's values.
        /// </summary>
        public static string SubstituteRMCJobFields(string s, RMCJob job, RMCJobItem item, ZalroniaDataContext dc)
        {
            // A null or empty template gives an empty string. For any other template, job must not
            // be null, because its fields are read without a check.
            if (string.IsNullOrEmpty(s))
            {
                return "";
            }

            s = s.Replace("@timestamp", DateTime.Now.ToString());
            // The scheduled vehicle's registration wins over the job's own Vehicle, and the
            // handheld driver wins over Driver. Other tags are replaced, if at all, by
            // RMCOrderHelper.SubstituteOutputFields, which is called only when the job has an
            // order.
            s = s.Replace("@vehicle", job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : Convert.ToString(job.Vehicle));
            s = s.Replace("@driver", !string.IsNullOrEmpty(job.DriverHandheldActual) ? job.DriverHandheldActual : Convert.ToString(job.Driver));

            if (job.RMCOrder != null)
            {
                s = RMCOrderHelper.SubstituteOutputFields(s, job.RMCOrder, job, item, job.TicketNo, dc);
            }
            return s;
        }

        /// <summary>
        /// Mails the order contacts that the concrete is on the way, when sendmailonrmcjobonroute
        /// is on.
        /// </summary>
        public static void SendJobHandheldOnRouteEmail(RMCJob job, ZalroniaDataContext dc)
        {
            // Nothing is sent without an order, with the setting off (its default is false), or
            // when no recipient is found.
            if (job == null || job.RMCOrder == null || !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailonrmcjobonroute", dc), false))
            {
                return;
            }

            string to = GetOrderEmailAddresses(job.RMCOrder, dc);
            if (string.IsNullOrEmpty(to))
            {
                return;
            }

            // Empty settings fall back to the built-in subject and body. Both then go through
            // SubstituteRMCJobFields with no item.
            string subject = SettingsHelper.LoadSetting("rmcjobonrouteemailsubject", dc);
            string body = SettingsHelper.LoadSetting("rmcjobonrouteemailbody", dc);
            if (string.IsNullOrEmpty(subject))
            {
                subject = "Job On Route";
            }
            if (string.IsNullOrEmpty(body))
            {
                body = "@jobno - @productcode is on route";
            }

            MailHelper.EmailParameters email = new MailHelper.EmailParameters
            {
                Type = EmailType.RMCTicket,
                RMCJobId = job.Id,
                LookupId = job.Id.ToString(),
                ToAddressString = to,
                LogMailSend = true,
                MailMessage = new MailMessage
                {
                    Subject = SubstituteRMCJobFields(subject, job, null, dc),
                    Body = SubstituteRMCJobFields(body, job, null, dc),
                    Priority = MailPriority.Normal
                }
            };

            MailHelper.SendMail(email, GetCompanyCodeForJob(job, dc), dc);
        }

        static string GetOrderEmailAddresses(RMCOrder order, ZalroniaDataContext dc)
        {
            List<string> addresses = new List<string>();
            string overrideEmail = ContactHelper.CheckForOverrideEmail(order.AccountId, order.AddressId, ModuleType.RMC, dc);
            // The override replaces both order addresses, but only when at least one send flag is
            // on. With both flags off the result is empty, even if an override exists.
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
                // The contact is skipped when, after trimming, it equals the ordered-by address,
                // so one address entered twice is sent once. The comparison is case-sensitive. Two
                // addresses are joined with a semicolon.
                if (order.ContactEmailSend && !string.IsNullOrEmpty(order.ContactEmail) && !addresses.Contains(order.ContactEmail.Trim()))
                {
                    addresses.Add(order.ContactEmail.Trim());
                }
            }
            return string.Join(";", addresses);
        }

        #endregion

        #region Completion

        /// <summary>
        /// The payment state of a weighbridge ticket's RMC job, as for material jobs.
        /// </summary>
        public static WeighbridgeHelper.PreCompletePaymentCheckOut GetPreCompletePaymentCheck(WeighbridgeJob weighbridge, WeighbridgeHelper.PreCompletePaymentCheckOut check, string user, ZalroniaDataContext dc)
        {
            // weighbridge.RMCJob must not be null, because it is read without a check.
            RMCJob job = weighbridge.RMCJob;

            // Only successful, non-deleted payments above zero count towards the amount taken.
            decimal? totalPaid = job.Payments.Where(a => !a.Deleted && a.Success && a.Value != null && a.Value > decimal.Zero).Select(a => a.Value).Sum();
            check.TotalTakenValue = totalPaid.GetValueOrDefault();

            var items = job.RMCJobItems.Where(a => !a.Deleted).ToList();
            // Nett and VAT are totalled over the job's non-deleted items, and gross is their sum.
            // For example, 100.00 nett and 20.00 VAT give 120.00.
            check.NettValue = items.Sum(a => a.Nett) ?? job.PaymentNett ?? decimal.Zero;
            check.VatValue = items.Sum(a => a.Vatt) ?? job.PaymentVatt ?? decimal.Zero;
            check.GrossValue = check.NettValue + check.VatValue;

            bool isCash = job.RMCOrder != null && job.RMCOrder.CashSale;
            // IsCash is only ever turned on here, never off. RequestPayment is set only for a cash
            // sale at an outlet that does not buy.
            check.IsCash = check.IsCash || isCash;
            if (isCash && !check.OutletIsBuy)
            {
                check.RequestPayment = true;
            }

            return check;
        }

        /// <summary>
        /// Completes the job, totals its items and raises its ticket transaction.
        /// </summary>
        public static RMCJobComplete Complete(RMCJob job, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var result = new RMCJobComplete { Complete = false };
            if (job == null)
            {
                result.Message = "Job not found";
                return result;
            }

            job.Status = (int)JobStatusType.Complete;
            // A completion time that is already set is kept, so completing twice does not move it.
            job.TimeComplete = job.TimeComplete ?? DateTime.Now;
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;
            job.PaymentNett = job.RMCJobItems.Where(a => !a.Deleted).Sum(a => a.Nett);
            job.PaymentVatt = job.RMCJobItems.Where(a => !a.Deleted).Sum(a => a.Vatt);
            job.PaymentTotal = job.RMCJobItems.Where(a => !a.Deleted).Sum(a => a.Total);
            // The totals are saved before CreateTransaction, which is passed only the job id.
            dc.SubmitChanges();

            TransactionHelper.CreateTransaction(job.Id, Zalronia.Core.Transaction.EventType.RMCTicket, SingleChargeType.None, new TransactionHelper.TransactionParamaters(), user, dc, dcImage);

            LoggedDataHelper.Log(LogAction.Completed, string.Format("RMC job {0} completed", job.TicketNo), job.RMCOrder != null ? job.RMCOrder.AccountId : null,
                job.RMCOrder != null ? job.RMCOrder.AddressId : null, job.Id.ToString(), LogType.RMCJob, user, dc, false);

            result.Complete = true;
            // SendEmail is true only when the setting is on, there is an order, and at least one
            // address is found.
            if (job.RMCOrder != null && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sendmailonrmcjobcomplete", dc), false))
            {
                result.EmailAddress = GetOrderEmailAddresses(job.RMCOrder, dc);
                result.SendEmail = !string.IsNullOrEmpty(result.EmailAddress);
            }

            return result;
        }

        #endregion
    }
}
