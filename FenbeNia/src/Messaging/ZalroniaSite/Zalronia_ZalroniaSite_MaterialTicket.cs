/*
 * A plain message carrying one handheld-written material ticket to the server; it only holds
 * values and checks none.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaSite
{
    /// <summary>
    /// A material ticket written on a ZalroniaSite handheld against one material order item. The
    /// server turns it into a completed material job.
    /// </summary>
    public class Zalronia_ZalroniaSite_MaterialTicket
    {
        /// <summary>
        /// Every field is a reference or a nullable value, so any of them can arrive unset.
        /// </summary>
        public string DeviceIdentifier { get; set; }
        /// <summary>
        /// Held as text, not as a Guid, so this class accepts any string.
        /// </summary>
        public string TicketGuid { get; set; }
        public string TicketNo { get; set; }
        public DateTime? Date { get; set; }
        public string Username { get; set; }

        public int? VehicleId { get; set; }
        public string VehicleRegistration { get; set; }
        public int? HaulierId { get; set; }
        public string IncomingReferenceNumber { get; set; }

        public int? LocationId { get; set; }
        public int? OutletId { get; set; }
        public string OutletCode { get; set; }

        /// <summary>
        /// IDs travel beside their codes (OutletId and OutletCode, AccountId and AccountNo,
        /// AddressId and AddressNo), as in MaterialOrderItemData, and nothing here keeps each pair
        /// consistent.
        /// </summary>
        public int? AccountId { get; set; }
        public string AccountNo { get; set; }
        public int? AddressId { get; set; }
        public string AddressNo { get; set; }
        public long? MaterialOrderItemId { get; set; }

        public int? DriverId { get; set; }
        public string DriverName { get; set; }

        public DateTime? TimeOnSite { get; set; }
        public DateTime? TimeOffSite { get; set; }

        public string DriverSignedBy { get; set; }
        /// <summary>
        /// Signatures and photos travel as raw byte arrays inside the message.
        /// </summary>
        public byte[] DriverSignatureData { get; set; }
        public string UserSignedBy { get; set; }
        public byte[] UserSignatureData { get; set; }

        public byte[] Photo1 { get; set; }
        public byte[] Photo2 { get; set; }

        public string Notes { get; set; }
    }
}
