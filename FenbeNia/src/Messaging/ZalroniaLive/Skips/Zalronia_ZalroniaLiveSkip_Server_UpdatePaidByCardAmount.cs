using System;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    /// <summary>
    /// Message carrying only a card payment for one ticket. SkipJobGUID may be null, so TicketNo
    /// and HostId are the fields always present to identify the job.
    /// </summary>
    public class Zalronia_ZalroniaLiveSkip_Server_UpdatePaidByCardAmount
    {
        //General properties
        public string TicketNo { get; set; }    //This will effectivly be an integer but is stored as a string in WS so let's not10 fuck around and parse/format it.
        public long HostId { get; set; }
        public DateTime Timestamp { get; set; }
        public Nullable<System.Guid> SkipJobGUID { get; set; }

        //Ticket
        public string VehicleRegistration { get; set; }

        //Audit
        public string CreatedBy { get; set; }

        //Payment received by card - set via Zalronia live
        public Nullable<decimal> AmountReceivedCard { get; set; }
        /// <summary>
        /// Null means no auth code was supplied with the card amount.
        /// </summary>
        public string CardAuthCode { get; set; }    
    }
}
