/*
 * Carries a vehicle schedule reordering for one ticket on one host, with who made the change and
 * when.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    public class Zalronia_ZalroniaLiveSkip_Server_ReOrder
    {
        public string TicketNo { get; set; }

        public long HostId { get; set; }

        public DateTime DateTime { get; set; }

        public string CreatedBy { get; set; }

        /// <summary>
        /// A plain int, so it reads 0 when unset.
        /// </summary>
        public int VehicleScheduleOrder { get; set; }

        public string VehicleRegistration { get; set; }
    }
}
