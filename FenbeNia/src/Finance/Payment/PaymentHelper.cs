using System;
using System.Collections.Generic;
using Zalronia.Core;

namespace FenbeNia.Finance.Payment
{
    /// <summary>
    /// Payments taken against accounts and jobs: their type names and the receipt data.
    /// </summary>
    public partial class PaymentHelper
    {
        /// <summary>
        /// A payment as printed on a receipt or a payment report.
        /// </summary>
        public class PaymentOut
        {
            public long Id { get; set; }
            public string Type { get; set; }
            public string Value { get; set; }
            public decimal? ValueRaw { get; set; }
            public string DateCalender { get; set; }
            public DateTime? Taken { get; set; }
            public string TakenBy { get; set; }
            public DateTime? Created { get; set; }
            public DateTime? Received { get; set; }
            public string Name { get; set; }
            public string Reference { get; set; }
            public string AuthNo { get; set; }
            public string CreditCardNo { get; set; }
            public bool Succedded { get; set; }
            public bool Bounced { get; set; }
            public int? AccountId { get; set; }
            public string Account { get; set; }
            public string Address { get; set; }
            public string CompanyCode { get; set; }
            public string TicketNo { get; set; }
            public string InvoiceNo { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddressLine1 { get; set; }
            public string DeliveryAddressLine2 { get; set; }
            public string DeliveryAddressLine3 { get; set; }
            public string DeliveryAddressTown { get; set; }
            public string DeliveryAddressPostcode { get; set; }
            public List<PaymentRefund> RefundTickets { get; set; }
            public List<ItemDetail> ItemDetails { get; set; }

            public PaymentOut()
            {
                RefundTickets = new List<PaymentRefund>();
            }
        }

        /// <summary>
        /// A refund made against a payment.
        /// </summary>
        public class PaymentRefund
        {
            public DateTime DateRefunded { get; set; }
            public string Value { get; set; }
            public string AuthNo { get; set; }
        }

        /// <summary>
        /// A job item a payment paid for.
        /// </summary>
        public class ItemDetail
        {
            public string ProductDescription { get; set; }
            public string Date { get; set; }
            public decimal Nett { get; set; }
            public decimal VAT { get; set; }
        }

        /// <summary>
        /// A payment as a ledger export posts it to the customer's account.
        /// </summary>
        public class PaymentDetailPosting
        {
            public long Id { get; set; }
            public int? AccountId { get; set; }
            public string AccountCode { get; set; }
            public DateTime? PaymentDate { get; set; }
            public string Description { get; set; }
            public decimal? Value { get; set; }
        }

        /// <summary>
        /// The bank details a buy ticket's payout is paid to, as plain text.
        /// </summary>
        public class PayOutDetails
        {
            public string PaymentOutAccountNo { get; set; }
            public string PaymentOutSortCode { get; set; }
        }

        /// <summary>
        /// Gets the name of a payment method from its id, e.g. "Cash" for 2.
        /// </summary>
        public static string GetPaymentType(int paymentTypeId)
        {
            return Enum.IsDefined(typeof(PaymentMethodType), paymentTypeId) ? ((PaymentMethodType)paymentTypeId).ToString() : string.Empty;
        }
    }
}
