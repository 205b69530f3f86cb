/*
 * Wraps one SkipTicketDataV2 as a ticket update message.
 */
namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    public class Zalronia_ZalroniaLiveSkip_Server_UpdateTicket
    {
        public SkipTicketDataV2 Ticket { get; set; }
    }
}
