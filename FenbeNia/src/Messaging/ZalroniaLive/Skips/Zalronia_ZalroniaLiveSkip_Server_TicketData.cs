/*
 * Holds the full ticket data for one skip job sent from the server, as settable properties with no
 * logic. Fields fall into identity and timestamp, audit, and a long ticket block of account and
 * delivery addresses, outlet, payment, vehicle, waste, permit and scheduling details. Times come
 * in two forms: TicketDate and Timestamp are DateTime values, while PlannedDeliveryDateTime and
 * ETA are plain strings passed through as given. Permit details sit in a separate OnRoadSkipPermit
 * object next to the PermitRequired flag.
 */
using System;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    public class Zalronia_ZalroniaLiveSkip_Server_TicketData
    {
        //General properties
        public string TicketNo { get; set; }    //This will effectivly be an integer but is stored as a string in WS so let's not fuck around and parse/format it.
        public long HostId { get; set; }
        /// <summary>
        /// Not nullable, so if never set it holds DateTime.MinValue rather than null.
        /// </summary>
        public DateTime Timestamp { get; set; }

        //Audit
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDateTime { get; set; }

        //Ticket
        public string OurOrderNo { get; set; }
        public DateTime TicketDate { get; set; }
        public string AcName { get; set; }
        public string AcNo { get; set; }
        public string AcAddress1 { get; set; }
        public string AcAddress2 { get; set; }
        public string AcAddress3 { get; set; }
        public string AcAddress4 { get; set; }
        public string AcPostCode { get; set; }
        public string Activity { get; set; }
        public string CustomerAddressNo { get; set; }
        public string CustomerAddressName { get; set; }
        public string CustomerAddressLine1 { get; set; }
        public string CustomerAddressLine2 { get; set; }
        public string CustomerAddressLine3 { get; set; }
        public string CustomerAddressLine4 { get; set; }
        public string CustomerAddressPostcode { get; set; }
        public string SiteContact { get; set; }
        public string SiteTel { get; set; }
        public string OutletAddress1 { get; set; }
        public string OutletAddress2 { get; set; }
        public string OutletAddress3 { get; set; }
        public string OutletTown { get; set; }
        public string OutletPostcode { get; set; }
        public string OutletCode { get; set; }
        public string OutletName { get; set; }
        public bool WasteAnalyserRequired { get; set; }
        /// <summary>
        /// Nullable, so a ticket with no payment method set carries null instead of the enum's
        /// default value.
        /// </summary>
        public Nullable<Zalronia.Core.PaymentMethodType> PaymentMethodType { get; set; }
        public Nullable<decimal> AmountReceivedCard { get; set; }
        public string CardAuthCode { get; set; }
        public bool CashSale { get; set; }
        public string OrderedByTel { get; set; }
        public string OrderedBy { get; set; }
        public string CustOrderNo { get; set; }
        public string VehicleRegistration { get; set; }
        public string DriverName { get; set; }
        public string EWCCode { get; set; }
        public string JobStatus { get; set; }
        public string ShortCodeJobType { get; set; }
        public string Notes { get; set; }
        public string ContainerNo { get; set; }
        public string ContainerCode { get; set; }
        public string ContainerDescription { get; set; }
        public bool PermitRequired { get; set; }  //Don't add any flag properties in which a false flag is associated with not replacing existing behaviour
        /// <summary>
        /// A reference that stays null unless set, whatever PermitRequired holds, so readers must
        /// check it before use.
        /// </summary>
        public OnRoadSkipPermit Permit { get; set; }
        public string PlannedDeliveryDateTime { get; set; }
        public string ShortNotes { get; set; }
        public string SicCode { get; set; }
        public string SicDescription { get; set; }
        /// <summary>
        /// These payment amounts are nullable, which keeps an absent figure apart from zero.
        /// </summary>
        public Nullable<decimal> PaymentTotal { get; set; }
        public Nullable<decimal> PaymentNett { get; set; }
        public Nullable<decimal> PaymentVatt { get; set; }
        public string VatCode { get; set; }
        public Nullable<decimal> VatRate { get; set; }
        public string WasteTypeCode { get; set; }
        public string WasteTypeDesc { get; set; }
        public string LastDetails { get; set; }
        public string LastDriver { get; set; }
        /// <summary>
        /// A non-nullable int, so a schedule position that was never set reads as zero.
        /// </summary>
        public int VehicleScheduleOrder { get; set; }
        public string WastePremisesCode { get; set; }
        public string ETA { get; set; }

        /// <summary>
        /// WaitingTime is a plain flag, while the charge beside it is nullable and can be null even
        /// when the flag is true.
        /// </summary>
        public bool WaitingTime { get; set; }
        public Nullable<decimal> WaitingTimeCharge { get; set; }
    }

    /// <summary>
    /// Groups permit number, area, authoriser, auth code and expiry for the ticket's Permit
    /// property, and every field can be null.
    /// </summary>
    public class OnRoadSkipPermit
    {
        public string PermitNo { get; set; }
        public string PermitArea { get; set; }
        public string AuthorizedBy { get; set; }
        public string PermitAuthCode { get; set; }
        public Nullable<System.DateTime> PermitExpiry { get; set; }
    }
}
