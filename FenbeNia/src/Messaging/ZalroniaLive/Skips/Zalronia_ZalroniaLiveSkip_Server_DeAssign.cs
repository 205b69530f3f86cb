/*
 * Holds the fields of a server de-assign message for a skip ticket: ticket number, host,
 * timestamp, optional job GUID, vehicle registration and creator. It has no behavior.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    public class Zalronia_ZalroniaLiveSkip_Server_DeAssign
    {
        public string TicketNo { get; set; }

        public long HostId { get; set; }

        public DateTime Timestamp { get; set; }

        public Guid? SkipJobGUID { get; set; }

        public string VehicleRegistration { get; set; }

        public string CreatedBy { get; set; }
    }
}
