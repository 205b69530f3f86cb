/*
 * Carries the data for an operations screen update of one skip ticket. It holds ticket and host
 * identity, vehicle, card payment details, container and waste type, notes, and the disposal
 * outlet's name and address. It has no behavior.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    public class Zalronia_ZalroniaLiveSkip_Server_OpsScreenUpdate
    {
        public string TicketNo { get; set; }

        public long HostId { get; set; }

        public string CreatedBy { get; set; }
        

        public DateTime Timestamp { get; set; }
        public Guid? SkipJobGUID { get; set; }
        public string VehicleRegistration { get; set; }
        /// <summary>
        /// Each payment amount is a nullable decimal, so null separates "not given" from zero.
        /// </summary>
        public decimal? AmountReceivedCard { get; set; }
        public string CardAuthCode { get; set; }
        public string ContainerCode { get; set; }
        public string ContainerDescription { get; set; }
        public string Notes { get; set; }
        public decimal? PaymentTotal { get; set; }
        public decimal? PaymentNett { get; set; }
        public decimal? PaymentVatt { get; set; }
        /// <summary>
        /// Kept as a string, so this class does no date parsing.
        /// </summary>
        public string PlannedDeliveryDateTime { get; set; }
        public string ShortCodeJobType { get; set; }
        public string ShortNotes { get; set; }
        public string WasteTypeCode { get; set; }
        public string WasteTypeDesc { get; set; }
        /// <summary>
        /// The outlet address comes in three free lines, town and postcode, next to the outlet's
        /// code and name below.
        /// </summary>
        public string OutletAddress1 { get; set; }
        public string OutletAddress2 { get; set; }
        public string OutletAddress3 { get; set; }
        public string OutletTown { get; set; }
        public string OutletPostcode { get; set; }
        public string OutletCode { get; set; }
        public string OutletName { get; set; }
    }
}
