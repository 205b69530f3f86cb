using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Messaging;
using FenbeNia.Finance.CreditControl;

namespace FenbeNia.Finance.Payment
{
    public partial class PaymentHelper
    {
        /// <summary>
        /// Creates a payment on an account. The payment type is the Type of a live payment type
        /// record (any case), the value and date are parsed in the current culture. Returns null,
        /// creating nothing, when the type is unknown or the value or date cannot be read.
        /// </summary>
        public static Zalronia.DataBase.Payment CreateBasePayment(long accountId, string paymentType, string value, string reference, string date, string name, string user, bool portalCreated, string notes, ZalroniaDataContext dc)
        {
            decimal paymentValue;
            DateTime paymentDate;
            if (!decimal.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out paymentValue)
                || !DateTime.TryParse(date, CultureInfo.CurrentCulture, DateTimeStyles.None, out paymentDate))
            {
                return null;
            }

            string typeName = (paymentType ?? string.Empty).ToLower();
            var type = dc.PaymentTypes.FirstOrDefault(a => a.Deleted == false && a.Type.ToLower() == typeName);
            if (type == null)
            {
                return null;
            }

            var payment = new Zalronia.DataBase.Payment
            {
                AccountId = (int)accountId,
                PaymentTypeId = type.Id,
                Value = paymentValue,
                Date = paymentDate,
                Guid = System.Guid.NewGuid(),
                Reference = reference,
                Name = name,
                Notes = notes,
                Description = type.Description,
                Success = true,
                PortalCreated = portalCreated,
                Created = DateTime.Now,
                CreatedBy = user,
                LastModified = DateTime.Now,
                LastModifiedBy = user
            };
            dc.Payments.InsertOnSubmit(payment);
            dc.SubmitChanges();

            return payment;
        }

        /// <summary>
        /// Links a live payment to the job it was taken for: skip jobs (also for skip orders and
        /// waste jobs), material, RMC and weighbridge jobs. A link of that kind already made is
        /// kept. With submit the change is saved at once, otherwise with the caller's next save.
        /// </summary>
        public static void AssociatePaymentToJob(bool submit, long jobId, long paymentId, OperationJobType jobType, ZalroniaDataContext dc, ZalroniaMessageContext mc = null)
        {
            var payment = dc.Payments.FirstOrDefault(a => a.Id == paymentId && a.Deleted == false);
            if (payment == null)
            {
                return;
            }

            switch (jobType)
            {
                case OperationJobType.Skip:
                case OperationJobType.Skip_Order:
                case OperationJobType.WasteJob:
                    if (payment.SkipJobId == null)
                    {
                        payment.SkipJobId = jobId;
                    }
                    break;
                case OperationJobType.Material:
                    if (payment.MaterialJobId == null)
                    {
                        payment.MaterialJobId = jobId;
                    }
                    break;
                case OperationJobType.RMC:
                    if (payment.RMCJobId == null)
                    {
                        payment.RMCJobId = jobId;
                    }
                    break;
                case OperationJobType.Weighbridge:
                    if (payment.WeighbridgeJobId == null)
                    {
                        payment.WeighbridgeJobId = jobId;
                    }
                    break;
                default:
                    return;
            }

            payment.LastModified = DateTime.Now;
            if (submit)
            {
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Allocates a payment, or a credit note's invoice, to invoices. Each allocation is
        /// "invoiceId|value"; the ledger caps each amount at what the invoice still owes and at
        /// what is left on the payment or credit note.
        /// </summary>
        public static void AllocatePaymentFunds(long? paymentId, long? creditNoteInvoiceId, string[] allocations, string user, ZalroniaDataContext dc)
        {
            if (allocations == null)
            {
                return;
            }

            foreach (var allocation in allocations)
            {
                var parts = (allocation ?? string.Empty).Split('|');
                long invoiceId;
                decimal value;
                if (parts.Length < 2 || !long.TryParse(parts[0], out invoiceId) || !decimal.TryParse(parts[1], out value) || value <= 0)
                {
                    continue;
                }

                if (paymentId.HasValue)
                {
                    LedgerHelper.InsertActivity(LedgerActType.PaymentPartial, DateTime.Now, invoiceId, paymentId, null, value, string.Empty, string.Empty, null, user, dc);
                }
                else if (creditNoteInvoiceId.HasValue)
                {
                    LedgerHelper.InsertActivity(LedgerActType.CreditNotePartial, DateTime.Now, invoiceId, null, null, value, string.Empty, string.Empty, creditNoteInvoiceId, user, dc);
                }
            }
        }

        /// <summary>
        /// Gets the date of the first live, successful payment taken for a skip job or a material
        /// job; null when there is none.
        /// </summary>
        public static DateTime? GetJobPaymentDate(long? skipJobId, long? materialJobId, ZalroniaDataContext dc)
        {
            return dc.Payments.Where(a => a.Deleted == false && a.Success
                    && ((skipJobId.HasValue && a.SkipJobId == skipJobId) || (materialJobId.HasValue && a.MaterialJobId == materialJobId)))
                .OrderBy(a => a.Date)
                .Select(a => a.Date)
                .FirstOrDefault();
        }

        /// <summary>
        /// Gets the total of the live, successful payments taken for an RMC job.
        /// </summary>
        public static decimal GetRMCPayments(long rmcJobId, ZalroniaDataContext dc)
        {
            return dc.Payments.Where(a => a.Deleted == false && a.Success && a.RMCJobId == rmcJobId).Sum(a => a.Value) ?? 0;
        }

        /// <summary>
        /// Gets the total refunded by card against the payments taken for an RMC job.
        /// </summary>
        public static decimal GetRMCRefundPayments(long rmcJobId, ZalroniaDataContext dc)
        {
            return dc.CreditCardTransactions.Where(a => a.Deleted == false && a.Refund && a.Success && dc.Payments.Any(p => p.Id == a.PaymentId && p.Deleted == false && p.RMCJobId == rmcJobId)).Sum(a => a.RefundAmount) ?? 0;
        }

        /// <summary>
        /// Gets the total of the live, successful payments taken for a material job.
        /// </summary>
        public static decimal GetMaterialPayments(long materialJobId, ZalroniaDataContext dc)
        {
            return dc.Payments.Where(a => a.Deleted == false && a.Success && a.MaterialJobId == materialJobId).Sum(a => a.Value) ?? 0;
        }

        /// <summary>
        /// Whether any live payment was taken for a material job.
        /// </summary>
        public static bool GetMaterialPaymentsExist(long materialJobId, ZalroniaDataContext dc)
        {
            return dc.Payments.Any(a => a.Deleted == false && a.MaterialJobId == materialJobId);
        }

        /// <summary>
        /// Whether cards are kept as tokens (name, "TOKEN" and the last four digits only) rather
        /// than encrypted card details: the setting of the account's company where it has one,
        /// otherwise the system setting.
        /// </summary>
        public static bool UseTokenSystem(int accountId, ZalroniaDataContext dc)
        {
            var companyId = dc.Accounts.Where(a => a.Id == accountId).Select(a => a.CompanyId).FirstOrDefault();
            if (companyId.HasValue)
            {
                var companySetting = dc.Settings.Where(a => a.Key == "paymentusetokensystem" && a.CompanyId == companyId).Select(a => a.Value).FirstOrDefault();
                if (!string.IsNullOrEmpty(companySetting))
                {
                    return SettingsHelper.CastAsBool(companySetting, false);
                }
            }

            return SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentusetokensystem", dc), false);
        }

        /// <summary>
        /// Gets the live, successful payments not yet posted to the ledger, oldest first. Only
        /// accounts that post are taken, and in multi-company mode only the setting's company's
        /// accounts. Payments dated before the posting start date wait unless all payments are
        /// posted. The account code is the one the ledger knows, as for invoices.
        /// </summary>
        public static List<PaymentDetailPosting> GetPaymentsForPosting(FinanceSetting setting, ZalroniaDataContext dc)
        {
            var query = dc.Payments.Where(a => a.Deleted == false && a.Success && a.Bounced == false && a.IsPosted != true
                && a.AccountId != null && a.Account.NoPost == false);

            if (setting.MultiCompanyEnabled)
            {
                query = query.Where(a => a.Account.CompanyId == setting.CompanyId);
            }

            if (!setting.PostAllPayments && setting.PostingStartDate.HasValue)
            {
                query = query.Where(a => a.Date >= setting.PostingStartDate.Value);
            }

            var payments = query.OrderBy(a => a.Date).ThenBy(a => a.Id)
                .Select(a => new PaymentDetailPosting()
                {
                    Id = a.Id,
                    AccountId = a.AccountId,
                    AccountCode = a.Account.AccountNoAlternative != null && a.Account.AccountNoAlternative != "" ? a.Account.AccountNoAlternative : (a.Account.AccountNoLedger != null && a.Account.AccountNoLedger != "" ? a.Account.AccountNoLedger : a.Account.AccountNo),
                    PaymentDate = a.Date,
                    Description = a.Description,
                    Value = a.Value
                }).ToList();

            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablelinkedaccounts", dc), false))
            {
                foreach (var payment in payments)
                {
                    payment.AccountCode = AccountHelper.GetLinkedAccountNo(payment.AccountCode, payment.AccountId, setting.CompanyId, dc);
                }
            }

            return payments;
        }

        /// <summary>
        /// Marks a payment as posted to the ledger, recording the user who posted it, so it is not
        /// posted again.
        /// </summary>
        public static void ConfirmPaymentIsPosted(long paymentId, string userId, ZalroniaDataContext dc)
        {
            var payment = dc.Payments.FirstOrDefault(a => a.Id == paymentId);
            if (payment == null)
            {
                return;
            }

            payment.IsPosted = true;
            payment.LastModified = DateTime.Now;
            payment.LastModifiedBy = userId;
            dc.SubmitChanges();
        }

        /// <summary>
        /// Gets the payout bank details last saved on a weighbridge ticket of the account (and of
        /// the address, when one is given), decrypted; null when no ticket holds any.
        /// </summary>
        public static PayOutDetails RetrievePayOutDetails(string accountId, string addressId, ZalroniaDataContext dc)
        {
            int account;
            if (!int.TryParse(accountId, out account))
            {
                return null;
            }

            int address;
            bool byAddress = int.TryParse(addressId, out address);

            var job = dc.WeighbridgeJobs.Where(a => a.Deleted == false && a.AccountId == account && (!byAddress || a.AddressId == address)
                    && ((a.PaymentOutAccountNo != null && a.PaymentOutAccountNo != "") || (a.PaymentOutAccountSortCode != null && a.PaymentOutAccountSortCode != "")))
                .OrderByDescending(a => a.Id)
                .Select(a => new { a.PaymentOutAccountNo, a.PaymentOutAccountSortCode })
                .FirstOrDefault();

            if (job == null)
            {
                return null;
            }

            return new PayOutDetails()
            {
                PaymentOutAccountNo = Encryption.RijndaelHelper.Decrypt(job.PaymentOutAccountNo),
                PaymentOutSortCode = Encryption.RijndaelHelper.Decrypt(job.PaymentOutAccountSortCode)
            };
        }
    }
}
