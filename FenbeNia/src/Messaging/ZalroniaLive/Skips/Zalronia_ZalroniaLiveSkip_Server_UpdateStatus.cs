using System;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    /// <summary>
    /// Message carrying only a job status change. JobStatus is free text, so no set of allowed
    /// values is enforced here.
    /// </summary>
    public class Zalronia_ZalroniaLiveSkip_Server_UpdateStatus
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

        //Status update
        public string JobStatus { get; set; }
    }
}
