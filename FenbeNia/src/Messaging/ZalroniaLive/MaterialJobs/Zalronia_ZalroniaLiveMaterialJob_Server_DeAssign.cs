/*
 * Data holder for de-assigning a material job. It carries the ticket number, an optional GUID and
 * ids, the vehicle registration, the creator and a Timestamp that, unlike the ids, cannot be null.
 */
namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class Zalronia_ZalroniaLiveMaterialJob_Server_DeAssign
    {
        public string TicketNumber { get; set; }
        public System.Nullable<System.Guid> MaterialJobGUID { get; set; }
        public System.Nullable<long> MaterialJobId { get; set; }
        public System.Nullable<long> HostId { get; set; }
        public System.Nullable<long> TransactionId { get; set; }
        public System.DateTime Timestamp { get; set; }
        public string VehicleRegistration { get; set; }
        public string CreatedBy { get; set; }
    }
}
