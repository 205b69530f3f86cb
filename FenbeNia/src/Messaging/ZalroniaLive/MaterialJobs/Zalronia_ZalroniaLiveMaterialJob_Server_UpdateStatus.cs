/*
 * Data holder for a material job status change. It holds the ticket, a required HostId and
 * Timestamp, an optional GUID, the registration and creator, and StatusMobile as a free-form
 * string.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class Zalronia_ZalroniaLiveMaterialJob_Server_UpdateStatus
    {
        public string TicketNo { get; set; }
        public Int64 HostId { get; set; }
        public DateTime Timestamp { get; set; }
        public Guid? MaterialJobGUID { get; set; }
        public string VehicleRegistration { get; set; }
        public string CreatedBy { get; set; }
        public string StatusMobile { get; set; }
    }
}
