using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Encryption;

namespace FenbeNia.Finance.Payment
{
    public partial class PaymentHelper
    {
        /// <summary>
        /// Gets the type of a payment type record from its id; blank when there is no such live
        /// record.
        /// </summary>
        public static string GetPaymentTypeString(int paymentTypeId, ZalroniaDataContext dc)
        {
            return dc.PaymentTypes.Where(a => a.Id == paymentTypeId && a.Deleted == false).Select(a => a.Type).FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// Gets the payment type of the first live payment taken against a skip, material or
        /// weighbridge job, in that order; blank when the job has none.
        /// </summary>
        public static string GetJobPaymentType(long? skipJobId, long? materialJobId, long? weighbridgeJobId, ZalroniaDataContext dc)
        {
            var payment = dc.Payments.Where(a => a.Deleted == false
                && ((skipJobId.HasValue && a.SkipJobId == skipJobId)
                    || (materialJobId.HasValue && a.MaterialJobId == materialJobId)
                    || (weighbridgeJobId.HasValue && a.WeighbridgeJobId == weighbridgeJobId)))
                .OrderBy(a => a.Id)
                .FirstOrDefault();

            if (payment == null || !payment.PaymentTypeId.HasValue)
            {
                return string.Empty;
            }

            return GetPaymentTypeString(payment.PaymentTypeId.Value, dc);
        }

        /// <summary>
        /// Gets the company and outlet a payment's receipt is printed for: the company of the
        /// payment's account, and the outlet of the job it was taken for.
        /// </summary>
        public static ReportFileParams GetCompanyCodeForPayment(long paymentId, ZalroniaDataContext dc)
        {
            var report = new ReportFileParams();
            var payment = dc.Payments.FirstOrDefault(a => a.Id == paymentId);
            if (payment == null)
            {
                return report;
            }

            if (payment.Account != null && payment.Account.Company != null)
            {
                report.CompanyId = payment.Account.Company.Id;
                report.CompanyCode = payment.Account.Company.CompanyCode;
            }

            Outlet outlet = payment.SkipJob != null ? payment.SkipJob.Outlet
                : payment.MaterialJob != null ? payment.MaterialJob.Outlet
                : payment.WeighbridgeJob != null ? payment.WeighbridgeJob.Outlet
                : null;
            if (outlet != null)
            {
                report.Outlet = outlet.Code;
            }

            return report;
        }

        /// <summary>
        /// Gets the last four digits of the card a payment was taken on; null when it was not
        /// taken on a stored card.
        /// </summary>
        public static string GetPaymentLastFourDigits(long paymentId, ZalroniaDataContext dc)
        {
            var card = dc.CreditCardTransactions
                .Where(a => a.PaymentId == paymentId && a.Deleted == false && a.Refund == false && a.CreditCard != null)
                .Select(a => a.CreditCard)
                .FirstOrDefault();

            if (card == null || string.IsNullOrEmpty(card.CreditCardNumber))
            {
                return null;
            }

            return CreditCardHelper.FormatCardNumberLastFour(RijndaelHelper.Decrypt(card.CreditCardNumber));
        }

        /// <summary>
        /// Gets a payment with its card details and refunds for a receipt. The delivery address
        /// is the weighbridge job's when addressFromWeighbridgeJob is set and the payment was taken
        /// for a weighbridge job, otherwise the account's.
        /// </summary>
        public static PaymentOut GetPaymentForPdf(long paymentId, bool addressFromWeighbridgeJob, ZalroniaDataContext dc)
        {
            var payment = dc.Payments.FirstOrDefault(a => a.Id == paymentId);
            if (payment == null)
            {
                return null;
            }

            var output = new PaymentOut
            {
                Id = payment.Id,
                Type = payment.PaymentTypeId.HasValue ? GetPaymentTypeString(payment.PaymentTypeId.Value, dc) : string.Empty,
                Value = string.Format("{0:C}", payment.Value.GetValueOrDefault()),
                ValueRaw = payment.Value,
                DateCalender = payment.Date.HasValue ? payment.Date.Value.ToShortDateString() : string.Empty,
                Taken = payment.Date,
                TakenBy = payment.CreatedBy,
                Created = payment.Created,
                Received = payment.Date,
                Name = payment.Name,
                Reference = payment.Reference,
                Succedded = payment.Success,
                AccountId = payment.AccountId,
                Account = payment.Account != null ? payment.Account.AccountNo : string.Empty,
                CompanyCode = GetCompanyCodeForPayment(paymentId, dc).CompanyCode,
                TicketNo = payment.SkipJob != null ? payment.SkipJob.TicketNo
                    : payment.MaterialJob != null ? payment.MaterialJob.TicketNo
                    : payment.WeighbridgeJob != null ? Convert.ToString(payment.WeighbridgeJob.TicketNo)
                    : string.Empty,
                CreditCardNo = GetPaymentLastFourDigits(paymentId, dc)
            };

            var cardTransactions = dc.CreditCardTransactions.Where(a => a.PaymentId == paymentId && a.Deleted == false).ToList();
            var taken = cardTransactions.FirstOrDefault(a => a.Refund == false && a.Success);
            if (taken != null)
            {
                output.AuthNo = taken.TxAuthNo;
            }

            output.RefundTickets = cardTransactions
                .Where(a => a.Refund && a.Success)
                .Select(a => new PaymentRefund
                {
                    DateRefunded = a.Created.GetValueOrDefault(),
                    Value = string.Format("{0:C}", a.RefundAmount.GetValueOrDefault()),
                    AuthNo = a.TxAuthNo
                }).ToList();

            if (addressFromWeighbridgeJob && payment.WeighbridgeJob != null)
            {
                var job = payment.WeighbridgeJob;
                output.DeliveryAddressName = job.AddressName;
                output.DeliveryAddressLine1 = job.Address1;
                output.DeliveryAddressLine2 = job.Address2;
                output.DeliveryAddressLine3 = job.Address3;
                output.DeliveryAddressTown = job.Address4;
                output.DeliveryAddressPostcode = job.Postcode;
            }
            else if (payment.Account != null && payment.Account.Address != null)
            {
                var address = payment.Account.Address;
                output.DeliveryAddressName = address.Name;
                output.DeliveryAddressLine1 = address.Line1;
                output.DeliveryAddressLine2 = address.Line2;
                output.DeliveryAddressLine3 = address.Line3;
                output.DeliveryAddressTown = address.Town;
                output.DeliveryAddressPostcode = address.Postcode;
            }
            output.Address = string.Join(", ", new[] { output.DeliveryAddressName, output.DeliveryAddressLine1, output.DeliveryAddressPostcode }.Where(a => !string.IsNullOrEmpty(a)));

            return output;
        }
    }
}
