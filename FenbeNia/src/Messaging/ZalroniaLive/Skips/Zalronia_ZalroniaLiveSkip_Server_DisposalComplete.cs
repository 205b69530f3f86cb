/*
 * Holds the disposal results reported for one skip job: times on and off the disposal site,
 * outlet, disposal ticket, waste type and net weight.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    public class Zalronia_ZalroniaLiveSkip_Server_DisposalComplete
    {
        public long SkipJobId { get; set; }
        public string TicketNumber { get; set; }
        public DateTime? TimeOnDisposalSite { get; set; }
        public DateTime? TimeOffDisposalSite { get; set; }
        public int? DisposalOutletId { get; set; }
        public string DisposalTicketNumber { get; set; }
        public int? WasteTypeId { get; set; }
        /// <summary>
        /// This is a plain int, unlike the nullable fields above, so it reads 0 when unset rather
        /// than null.
        /// </summary>
        public int NetWeight { get; set; }
    }
}
