/*
 * Data holder for reordering a material job in a vehicle's schedule. It carries the ticket, a
 * required HostId, optional job and transaction ids, a DateTime, the creator, the registration and
 * an integer VehicleScheduleOrder.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class Zalronia_ZalroniaLiveMaterialJob_Server_ReOrder
    {
        public string TicketNo { get; set; }
        public long HostId { get; set; }
        public System.Nullable<long> MaterialJobId { get; set; }
        public System.Nullable<long> TransactionId { get; set; }
        public System.DateTime DateTime { get; set; }
        public string CreatedBy { get; set; }

        public Int32 VehicleScheduleOrder { get; set; }
        public string VehicleRegistration { get; set; }
    }
}
