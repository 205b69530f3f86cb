using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.Banksman
{
    /// <summary>
    /// Weighbridge tickets whose waste is to be analysed on the skip-scale banksman handhelds.
    /// </summary>
    public class Zalronia_Banksman_Server_WasteToAnalyseTickets
    {
        public Zalronia_Banksman_Server_WasteToAnalyseTickets()
        {
            Tickets = new List<WasteToAnalyseTicketData>();
        }

        public List<WasteToAnalyseTicketData> Tickets { get; set; }
    }
}
