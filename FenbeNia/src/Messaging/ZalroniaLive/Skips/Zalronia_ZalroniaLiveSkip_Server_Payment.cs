/*
 * Links a payment record to a skip job by optional id and by ticket number.
 */
using FenbeNia.Messaging.Shared;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    public class Zalronia_ZalroniaLiveSkip_Server_Payment
    {
        public long? SkipJobId { get; set; }
        public string TicketNumber { get; set; }
        public PaymentData Payment { get; set; }
    }
}
