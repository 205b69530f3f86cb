/*
 * Flattens one weighbridge ticket chosen for waste analysis into a single record. It holds job and
 * ticket identity, vehicle, driver, product, container and tonnage. It also carries location,
 * outlet and bay, links to skip and material tickets, and deletion and cancellation state. Account
 * details, notes, five labelled external references and a customer order reference come last.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive
{
    public class WasteToAnalyseTicketData
    {
        public long WeighbridgeJobId { get; set; }
        public string TicketNo { get; set; }
        public string TicketType { get; set; }
        public string WeighbridgeJobType { get; set; }
        public string TicketGuid { get; set; }
        /// <summary>
        /// Date and TimeOnSite are non-nullable, so they read DateTime.MinValue when unset.
        /// </summary>
        public DateTime Date { get; set; }
        public string VehicleGuid { get; set; }
        public string VehicleRegistration { get; set; }
        public string DriverGuid { get; set; }
        public string DriverName { get; set; }
        public DateTime TimeOnSite { get; set; }
        public int ProductId { get; set; }
        public string WasteType { get; set; }
        public string WasteDescription { get; set; }
        public string ContainerCode { get; set; }
        public string ContainerDescription { get; set; }
        /// <summary>
        /// Gross tonnage is always present as a double, while tare and expected disposal tonnage
        /// may be null.
        /// </summary>
        public double GrossTonnage { get; set; }
        public double? TareTonnage { get; set; }
        public double? ExpectedDisposalTonnage { get; set; }
        public int? LocationId { get; set; }
        public string LocationName { get; set; }
        public int? OutletId { get; set; }
        public string OutletDescription { get; set; }
        public int? BayId { get; set; }
        public string BayDescription { get; set; }
        /// <summary>
        /// Holds an optional link to a skip job, which pairs with SkipJobTicketNo below.
        /// </summary>
        public long? SkipJobId { get; set; }
        /// <summary>
        /// Declared as a public field, unlike the properties around it.
        /// </summary>
        public long? MaterialTicketId;
        public string SkipJobTicketNo { get; set; }        
        public string MaterialTicketNo { get; set; }
        /// <summary>
        /// Deleted sits beside optional cancellation and exception type ids and free-text
        /// cancellation notes.
        /// </summary>
        public bool Deleted { get; set; }
        public int? CancellationTypeId { get; set; }
        public string CancellationNotes { get; set; }
        public int? ExceptionTypeId { get; set; }
        public int? ContainerNumberId { get; set; }
        public string ContainerNumber { get; set; }
        public string SiteAddressName { get; set; }
        public string AccountCode { get; set; }
        public string AccountName { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Five external references follow, each as a label string paired with a value string.
        /// </summary>
        public string ExternalReference1Label { get; set; }
        public string ExternalReference1Value { get; set; }
        public string ExternalReference2Label { get; set; }
        public string ExternalReference2Value { get; set; }
        public string ExternalReference3Label { get; set; }
        public string ExternalReference3Value { get; set; }
        public string ExternalReference4Label { get; set; }
        public string ExternalReference4Value { get; set; }
        public string ExternalReference5Label { get; set; }
        public string ExternalReference5Value { get; set; }
        public string CustomerOrderRef { get; set; }
    }
}
