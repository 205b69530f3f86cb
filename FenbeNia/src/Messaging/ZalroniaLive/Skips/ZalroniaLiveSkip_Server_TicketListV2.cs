/*
 * Defines the payload of a server ticket list: a container holding skip job tickets, each a flat
 * record of scheduling, site, account, container, permit, pricing and disposal details, with
 * nested payment and extra-item lists. Both classes fill their list properties in the constructor,
 * so a newly created object exposes empty lists instead of null. Because the setters are public, a
 * caller or deserializer can still replace those lists, including with null. Nothing here
 * validates or computes values, so any link between fields, such as prices or status text, is up
 * to the code that fills them.
 */
using System;
using System.Collections.Generic;
using FenbeNia.Messaging.Shared;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    #region Zalronia_ZalroniaLiveSkip_Server_TicketList

    /// <summary>
    /// Top-level message holding the tickets sent in one list; an empty Tickets list means there
    /// are no tickets to send.
    /// </summary>
    public class Zalronia_ZalroniaLiveSkip_Server_TicketListV2
    {
        public Zalronia_ZalroniaLiveSkip_Server_TicketListV2()
        {
            Tickets = new List<SkipTicketDataV2>();
        }
        public List<SkipTicketDataV2> Tickets { get; set; }
    }

    #endregion

    #region SkipTicketData
    /// <summary>
    /// One skip job ticket. Nullable ids such as CompanyId, VehicleScheduleId, SiteAddressId and
    /// TipOutletId can be absent, while SkipJobId and VehicleId always hold a value, zero by
    /// default.
    /// </summary>
    public class SkipTicketDataV2
    {
        public SkipTicketDataV2()
        {
            Payments = new List<PaymentData>();
            ExtraItems = new List<SkipTicketExtraItemData>();
        }
        public long SkipJobId { get; set; }
        public int? CompanyId { get; set; }
        public int VehicleId { get; set; }
        public string VehicleRegistration { get; set; }
        public long? VehicleScheduleId { get; set; }
        public string TicketNumber { get; set; }
        public DateTime TicketDate { get; set; }
        public int VehicleScheduleOrder { get; set; }
        public string JobStatus { get; set; } // Pending or Closed
        public string JobType { get; set; } // Exchange or Move or Collect
        public string OurOrderNo { get; set; }
        public string CustomerOrderNo { get; set; }
        public string OrderedBy { get; set; } //Customer Contact Name
        public string OrderedByTel { get; set; } //Customer Contact Number
        public int? SiteAddressId { get; set; }
        public string SiteAddressNo { get; set; }
        public string SiteAddressName { get; set; }
        public string SiteAddressLine1 { get; set; }
        public string SiteAddressLine2 { get; set; }
        public string SiteAddressLine3 { get; set; }
        public string SiteAddressTown { get; set; }
        public string SiteAddressPostcode { get; set; }
        public string SiteContactName { get; set; }
        public string SiteContactTelephone { get; set; }
        /// <summary>
        /// Latitude and Longitude are nullable decimals, so a ticket can have no coordinates.
        /// Nothing here checks them together, so one may be set without the other.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public string AccountCode { get; set; }
        public string AccountName { get; set; }
        public string AccountAddressLine1 { get; set; }
        public string AccountAddressLine2 { get; set; }
        public string AccountAddressLine3 { get; set; }
        public string AccountAddressTown { get; set; }
        public string AccountAddressCounty { get; set; }
        public string AccountAddressPostCode { get; set; }
        public int? TipOutletId { get; set; }
        public bool AllowInternalDisposal { get; set; }//This is to ensure the driver can't get to a location which won't take the skip
        public List<PaymentData> Payments { get; set; }
        public bool CashSale { get; set; }
        /// <summary>
        /// NettPrice, VATAmount and TotalPrice are stored separately and are not derived from each
        /// other in this class.
        /// </summary>
        public decimal NettPrice { get; set; }
        public decimal VATAmount { get; set; }
        public decimal TotalPrice { get; set; }
        public bool WasteAnalysisRequired { get; set; }
        public int? ContainerNumberId { get; set; }
        public string ContainerNo { get; set; }
        public long? ContainerProductId { get; set; }
        public string ContainerCode { get; set; }
        public string ContainerDescription { get; set; }
        public bool PermitRequired { get; set; }
        public string PermitNo { get; set; }
        public string PermitArea { get; set; }
        public string PermitAuthorizedBy { get; set; }
        public string PermitReference { get; set; }
        public DateTime? PermitExpiry { get; set; }
        public string PlannedDeliveryTime { get; set; }
        public string ConsignmentNoteNo { get; set; }
        public bool ConsignmentNoteNoRequired { get; set; }
        public string ShortNotes { get; set; }
        public string Notes { get; set; }
        public string SICCode { get; set; }
        public string SICCodeDescription { get; set; }
        public int? WasteTypeId { get; set; }
        public int? EWCCodeId { get; set; }
        public bool WaitingTimeChargeable { get; set; }
        public decimal WaitingTimeCharge { get; set; }
        public int? QuantityMultiplier { get; set; }
        public string TippOutletWasteCodeLicense { get; set; }
        public string TippOutletLicenceIssuedBy { get; set; }
        /// <summary>
        /// HasExtraCharges is an independent flag and is not computed from whether ExtraItems has
        /// entries.
        /// </summary>
        public bool HasExtraCharges { get; set; }
        public List<SkipTicketExtraItemData> ExtraItems { get; set; }
        /// <summary>
        /// Access times are kept as strings, as PlannedDeliveryTime is, so their format is whatever
        /// the sender writes.
        /// </summary>
        public string SiteAddressAccessTimeFrom { get; set; }
        public string SiteAddressAccessTimeTo { get; set; }
    }
    #endregion
}
