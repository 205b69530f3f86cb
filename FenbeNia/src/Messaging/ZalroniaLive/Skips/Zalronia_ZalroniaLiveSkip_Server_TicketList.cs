/*
 * Wraps a list of Zalronia_ZalroniaLiveSkip_Server_TicketData records under SkipServer_Tickets;
 * the constructor starts that list empty, and its public setter can replace it.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    #region Zalronia_ZalroniaLiveSkip_Server_TicketList

    public class Zalronia_ZalroniaLiveSkip_Server_TicketList
    {
        public Zalronia_ZalroniaLiveSkip_Server_TicketList()
        {
            SkipServer_Tickets = new List<Zalronia_ZalroniaLiveSkip_Server_TicketData>();
        }
        public List<Zalronia_ZalroniaLiveSkip_Server_TicketData> SkipServer_Tickets { get; set; }
    }

    #endregion
}
