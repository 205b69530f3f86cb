/*
 * Carries a planned delivery time for one ticket on one host. The time is a string rather than a
 * DateTime, so any parsing is left to the reader.
 */
namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    public class Zalronia_ZalroniaLiveSkip_Server_DeliveryTimeUpdate
    {
        public long HostId { get; set; }
        public string TicketNumber { get; set; }
        public string PlannedDeliveryTime { get; set; }
    }
}
