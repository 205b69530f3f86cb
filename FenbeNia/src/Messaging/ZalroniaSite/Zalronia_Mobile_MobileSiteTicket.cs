using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaSite
{
    /// <summary>
    /// A loading or delivery ticket written on a mobile site handheld against a material order,
    /// one item per order item. The server turns it into a completed material job.
    /// </summary>
    public class Zalronia_Mobile_MobileSiteTicket
    {
        public Zalronia_Mobile_MobileSiteTicket()
        {
            Items = new List<MobileSiteTicketItem>();
        }

        public string DeviceIdentifier { get; set; }
        public string TicketGuid { get; set; }
        public string TicketNo { get; set; }
        public DateTime Date { get; set; }
        public string Username { get; set; }

        /// <summary>
        /// True when the ticket records a loading at the factory, false for a delivery to the
        /// customer's site.
        /// </summary>
        public bool IsLoading { get; set; }

        public int? VehicleId { get; set; }
        public string VehicleRegistration { get; set; }
        public int? HaulierId { get; set; }
        public string ReferenceNumber { get; set; }

        public string OutletCode { get; set; }

        public int? AccountId { get; set; }
        public int? AddressId { get; set; }
        public long MaterialOrderId { get; set; }

        public int? DriverId { get; set; }
        public string DriverName { get; set; }

        public DateTime? TimeOnSite { get; set; }
        public DateTime? TimeOffSite { get; set; }

        public byte[] DriverSignatureData { get; set; }
        public byte[] UserSignatureData { get; set; }

        public string ExternalRef1 { get; set; }
        public string ExternalRef2 { get; set; }
        public string ExternalRef3 { get; set; }
        public string ExternalRef4 { get; set; }
        public string ExternalRef5 { get; set; }

        public string Notes { get; set; }

        public List<MobileSiteTicketItem> Items { get; set; }
    }

    /// <summary>
    /// One order item on a mobile site ticket, with the quantity and, where weighed, the weights
    /// and the weighing reference.
    /// </summary>
    public class MobileSiteTicketItem
    {
        public long MaterialOrderItemId { get; set; }
        public double? Quantity { get; set; }
        public double? TareWeight { get; set; }
        public double? GrossWeight { get; set; }
        public double? NetWeight { get; set; }
        public string ReferenceNumber { get; set; }
    }
}
