using System;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// A payment taken on a handheld, or sent to one with its ticket. PaymentGuid identifies the
    /// payment on both sides, so a payment received twice is stored once.
    /// </summary>
    public class PaymentData
    {
        public string PaymentGuid { get; set; }

        /// <summary>
        /// The PaymentMethodType name, such as "Cash" or "Cheque"; "card" is read as a credit card
        /// payment.
        /// </summary>
        public string Method { get; set; }

        public decimal Amount { get; set; }

        public DateTime Timestamp { get; set; }

        public bool Deleted { get; set; }
    }

    public class PaymentDataHelper
    {
        public static PaymentData CreatePaymentDataFromPayment(Payment payment, ZalroniaDataContext dc)
        {
            int? paymentTypeId = payment.PaymentTypeId;
            return new PaymentData
            {
                PaymentGuid = payment.Guid.ToString(),
                Method = paymentTypeId.HasValue ? ((PaymentMethodType)paymentTypeId.Value).ToString() : "",
                Amount = Convert.ToDecimal(payment.Value),
                Timestamp = Convert.ToDateTime(payment.Date),
                Deleted = payment.Deleted
            };
        }
    }
}
