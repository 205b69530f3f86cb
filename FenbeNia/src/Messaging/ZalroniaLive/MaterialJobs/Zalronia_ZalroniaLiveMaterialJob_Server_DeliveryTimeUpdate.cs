/*
 * Carries a planned delivery time for one ticket on a host, kept as a string without parsing.
 */
namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class Zalronia_ZalroniaLiveMaterialJob_Server_DeliveryTimeUpdate
    {
        //General properties
        public long HostId { get; set; }
        public string TicketNumber { get; set; }

        public string PlannedDeliveryTime { get; set; }
    }

}
