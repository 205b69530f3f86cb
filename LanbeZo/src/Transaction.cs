/*
 * Describes one transaction in full: timing, collection and account addresses, vehicle and driver,
 * contract and order references, ticket, haulier, bad-debt and signature details, all as settable
 * properties. Most value-type fields are nullable, so an unset value reads null; the non-nullable
 * ones are TransactionId and a set of bool flags such as Deleted, Cancelled and PrintPrices, which
 * default to false. No member computes or checks anything, so keeping related fields consistent is
 * left to whoever fills the object.
 */
using System;

namespace LanbeZo
{
    public class Transaction
    {
        /// <summary>
        /// TransactionId is the only non-nullable long id here and reads 0 when unset, while the
        /// other long ids, such as CollectionId and OriginalTransactionId, are nullable.
        /// </summary>
        public long TransactionId { get; set; }
        public int? EventTypeId { get; set; }
        public DateTime? Created { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? EventTimestamp { get; set; }
        public DateTime? TimeScheduled { get; set; }
        public decimal? TotalPrice { get; set; }
        /// <summary>
        /// AddressInvoiceGroupType holds a single nullable char, so it reads null when unset rather
        /// than a default character.
        /// </summary>
        public char? AddressInvoiceGroupType { get; set; }
        public string CollectionAddressNo { get; set; }
        public string CollectionAddressName { get; set; }
        public string CollectionAddress1 { get; set; }
        public string CollectionAddress2 { get; set; }
        public string CollectionAddress3 { get; set; }
        public string CollectionTown { get; set; }
        public string CollectionCounty { get; set; }
        public string CollectionPostcode { get; set; }
        public int? AccountId { get; set; }
        public string AccountCode { get; set; }
        public string AccountName { get; set; }
        public string AccountRef { get; set; }
        public string AccountAddressName { get; set; }
        public string AccountAddress1 { get; set; }
        public string AccountAddress2 { get; set; }
        public string AccountAddress3 { get; set; }
        public string AccountTown { get; set; }
        public string AccountCounty { get; set; }
        public string AccountPostcode { get; set; }
        public string VehicleReg { get; set; }
        public string VehicleDriver { get; set; }
        public int? TradeContractId { get; set; }
        public string TradeContractRef { get; set; }
        public string ExceptionText { get; set; }
        /// <summary>
        /// Latitude and Longitude are nullable decimals, each null independently, so one can be set
        /// without the other.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public string SmallNotes { get; set; }
        public string Notes { get; set; }
        public string Directions { get; set; }
        public string ContractOrderNo { get; set; }
        public string ContractItemOrderNo { get; set; }
        public string ContractInvoiceType { get; set; }
        public int? AddressId { get; set; }
        public long? CollectionId { get; set; }
        public long? SkipOrderId { get; set; }
        public long? SkipTicketId { get; set; }
        public long? MaterialOrderId { get; set; }
        public long? MaterialTicketId { get; set; }
        /// <summary>
        /// OnStop, InSuspension and InSuspensionStillInvoice are nullable bools, giving three
        /// states: true, false and unset.
        /// </summary>
        public bool? OnStop { get; set; }
        public bool? InSuspension { get; set; }
        public bool? InSuspensionStillInvoice { get; set; }
        public string SicCode { get; set; }
        public string EWCCode { get; set; }
        public bool? CashSale { get; set; }
        public string CustomerOrderNo { get; set; }
        /// <summary>
        /// TimeOnSite, TimeOffSite, TimeStart and TimeStop are strings, unlike EventTimestamp and
        /// TimeScheduled, so comparing them as times requires parsing.
        /// </summary>
        public string TimeOnSite { get; set; }
        public string TimeOffSite { get; set; }
        public string ExcemptNo { get; set; }
        public bool? Entry { get; set; }
        public int? SupplierFromId { get; set; }
        public string SupplierFromTicketNo { get; set; }
        public string SupplierFromName { get; set; }
        public string SupplierFromInvoiceName { get; set; }
        public string ContactName { get; set; }
        public string ContactTel { get; set; }
        public DateTime? LastModified { get; set; }
        public string LastModifiedBy { get; set; }
        public bool Deleted { get; set; }
        public string TicketNo { get; set; }
        /// <summary>
        /// WeighbridgeTicketId here and weighbridgeTicketId further down differ only in letter
        /// case; C# treats them as two separate properties that can hold different values.
        /// </summary>
        public long? WeighbridgeTicketId { get; set; }
        public DateTime? TicketCreated { get; set; }
        public string TicketCreatedBy { get; set; }
        public string TicketOrderedBy { get; set; }
        public string TicketOrderedFor { get; set; }
        public string TimeStart { get; set; }
        public string TimeStop { get; set; }
        public string DriverFeedback { get; set; }
        public string NotesMobile { get; set; }
        public string WasteTypeConfCode { get; set; }
        public string WasteTypeConfDesc { get; set; }
        public string ParkingTicket { get; set; }
        public string ParkingTicketValue { get; set; }
        /// <summary>
        /// Cancelled reads false when unset, and CancelledReason is free text that nothing here
        /// requires.
        /// </summary>
        public bool Cancelled { get; set; }
        public string CancelledReason { get; set; }
        public bool IsInCongestionCharge { get; set; }
        public bool HasParsedThroughWeighbridge { get; set; }
        public string TippTicketNo { get; set; }
        public string TippLocation { get; set; }
        public string CarrierId { get; set; }
        /// <summary>
        /// Each signature is a byte array paired with a signed-by string; both default to null and
        /// nothing ties one to the other.
        /// </summary>
        public byte[] FromEmployeeSignature { get; set; }
        public string FromEmployeeSignatureSignedBy { get; set; }
        public byte[] FromOtherSignature { get; set; }
        public string FromOtherSignatureSignedBy { get; set; }
        public byte[] ToEmployeeSignature { get; set; }
        public string ToEmployeeSignatureSignedBy { get; set; }
        public byte[] ToOtherSignature { get; set; }
        public string ToOtherSignatureSignedBy { get; set; }
        public string HaulierCode { get; set; }
        public string HaulierName { get; set; }
        public string HaulierRef { get; set; }
        public bool HaulierSelfBilled { get; set; }
        /// <summary>
        /// HaulierSelfBilledDocId is nullable and set independently of the HaulierSelfBilled flag.
        /// </summary>
        public long? HaulierSelfBilledDocId { get; set; }
        public bool BadDebt { get; set; }
        public string BadDebtContact { get; set; }
        public string BadDebtTel { get; set; }
        public string BadDebtNotes { get; set; }
        public string SalesRepCode { get; set; }
        public string SalesRepName { get; set; }
        public int? TipOutletId { get; set; }
        public string TipOutletCode { get; set; }
        public string DriverHandheldActual { get; set; }
        public string Round { get; set; }
        public string SealNo { get; set; }
        public bool PermitRequired { get; set; }
        /// <summary>
        /// The five ExternalRef fields are unrelated strings with no ordering or uniqueness rule
        /// here.
        /// </summary>
        public string ExternalRef1 { get; set; }
        public string ExternalRef2 { get; set; }
        public string ExternalRef3 { get; set; }
        public string ExternalRef4 { get; set; }
        public string ExternalRef5 { get; set; }
        public int? VehicleId { get; set; }
        public long? RMCTicketId { get; set; }
        public long? CertificateOfDestructionNo { get; set; }
        public string OrderEWCCode { get; set; }
        public long? weighbridgeTicketId { get; set; }
        public string weighbridgeJobUserFriendlyName { get; set; }
        /// <summary>
        /// externalSupplier and WaitingTime are plain bools, while WaitingTimeValue and
        /// ParkingTicketValue are strings rather than amounts.
        /// </summary>
        public bool externalSupplier { get; set; }
        public bool WaitingTime { get; set; }
        public string WaitingTimeValue { get; set; }
        public long? OriginalTransactionId { get; set; }
        public bool PrintPrices { get; set; }
        /// <summary>
        /// TimeSlotId and TimeType are nullable ints alongside the TimeSlotCode string, and the
        /// three are not linked here.
        /// </summary>
        public int? TimeSlotId { get; set; }
        public string TimeSlotCode { get; set; }
        public int? TimeType { get; set; }
        /// <summary>
        /// TimeOnRouteToCollect, TimeOnRouteToDeliver and TimeDelivered are nullable DateTimes,
        /// each left null until assigned, with no ordering enforced between them.
        /// </summary>
        public DateTime? TimeOnRouteToCollect { get; set; }
        public DateTime? TimeOnRouteToDeliver { get; set; }
        public DateTime? TimeDelivered { get; set; }
        public string ContactEmail { get; set; }
        public string ConsignmentNoteNumber { get; set; }
        public string LoadingAdditionalJobReference { get; set; }
        public string UnloadingAdditionalJobReference { get; set; }
    }
}
