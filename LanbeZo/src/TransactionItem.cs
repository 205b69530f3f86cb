/*
 * Data holders for one transaction line and the components attached to it, with no logic beyond
 * two constructors. A TransactionItem carries product, price, tax, weight, signature and other
 * details as settable properties. Most of these are nullable, so a missing value stays distinct
 * from zero. Each item starts with its own TransactionItemComponents, created in its constructor,
 * and that object in turn starts with an empty Components list. A new item can therefore take
 * components without null checks. No property here is computed from, or checked against, any
 * other.
 */
using System;
using System.Collections.Generic;

namespace LanbeZo
{
    /// <summary>
    /// Value-type properties such as Created, Deleted, CreateInvoice and ProductPriceBuyOrSell are
    /// not nullable. On a new item, Created is DateTime.MinValue, the flags are false and
    /// ProductPriceBuyOrSell is the char '\0' until a caller sets them.
    /// </summary>
    public class TransactionItem
    {
        /// <summary>
        /// Both ids default to 0, and nothing in this class assigns or checks them.
        /// </summary>
        public long TransactionId { get; set; }
        public long TransactionItemId { get; set; }
        public System.DateTime Created { get; set; }
        public string CreatedBy { get; set; }
        public string AccountCode { get; set; }
        public Nullable<System.Int32> EventItemTypeId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public Int32? ProductCapacity { get; set; }
        public string ContainedInProductCode { get; set; }
        public string ContainedInProductDescription { get; set; }
        /// <summary>
        /// Quantity and the price fields are independent. TotalPrice is not derived here from
        /// Quantity times UnitPrice or UnitPriceOverride, so a caller that changes one must update
        /// the others itself.
        /// </summary>
        public Nullable<decimal> Quantity { get; set; }
        public Nullable<decimal> UnitPrice { get; set; }
        public Nullable<decimal> UnitPriceOverride { get; set; }
        public Nullable<decimal> CHUnitPrice { get; set; }
        public Nullable<decimal> TotalPrice { get; set; }
        public string WasteType { get; set; }
        public string WasteTypeDescription { get; set; }
        public string UnitOfSaleCode { get; set; }
        public string UnitOfSaleDescription { get; set; }
        public Nullable<int> OutletId { get; set; }
        public string OutletCode { get; set; }
        public string Outlet { get; set; }
        public Nullable<int> ProductId { get; set; }
        /// <summary>
        /// The three weights are stored separately. Netweight is not computed as Grossweight minus
        /// Tareweight in this class, so for example 12.5 and 4.0 do not by themselves yield 8.5.
        /// </summary>
        public Nullable<decimal> Grossweight { get; set; }
        public Nullable<decimal> Tareweight { get; set; }
        public Nullable<decimal> Netweight { get; set; }
        public string ZoneCode { get; set; }
        public string ZoneDescription { get; set; }
        public string AreaCode { get; set; }
        public string AreaDescription { get; set; }
        public Nullable<int> Volume { get; set; }
        public string Quality { get; set; }
        public Nullable<int> Tonnes { get; set; }
        public Nullable<long> InvoiceId { get; set; }
        public string VatCode { get; set; }
        public Nullable<decimal> VatRate { get; set; }
        public string TaxCode { get; set; }
        public Nullable<decimal> TaxRate { get; set; }
        public Nullable<decimal> Tax { get; set; }
        public Nullable<decimal> TaxLiable { get; set; }
        public Nullable<bool> TaxInclusive { get; set; }
        public Nullable<decimal> HaulSellPrice { get; set; }
        public string Notes { get; set; }
        public DateTime? LastModified { get; set; }
        public string LastModifiedBy { get; set; }
        public bool Deleted { get; set; }
        public Nullable<decimal> TippNett { get; set; }
        public string EWCCode { get; set; }
        public bool CreateInvoice { get; set; }
        public string LocationCode { get; set; }
        public string LocationDescription { get; set; }
        public string ActivityCode { get; set; }
        public string ActivityDescription { get; set; }
        /// <summary>
        /// The signature arrays are null until assigned, and the SignedBy strings beside them are
        /// separate properties not kept in step with them.
        /// </summary>
        public byte[] Signature1 { get; set; }
        public byte[] Signature2 { get; set; }
        public string Signature1SignedBy { get; set; }
        public string Signature2SignedBy { get; set; }
        public Nullable<decimal> QuantityRequired { get; set; }
        /// <summary>
        /// Nullable and independent of Created and LastModified; nothing here orders tare before
        /// gross.
        /// </summary>
        public DateTime? TareDateTime { get; set; }
        public DateTime? GrossDateTime { get; set; }
        public string TareType { get; set; }
        public string GrossType { get; set; }

        public Nullable<long> CreditTransactionItemId { get; set; }
        /// <summary>
        /// Nullable char: null is distinct from every unit character, including '\0'.
        /// </summary>
        public Nullable<char> HaulBuyUnit { get; set; }
        public Nullable<decimal> HaulBuyUnitPrice { get; set; }
        public Nullable<decimal> HaulBuyPrice { get; set; }
        public Nullable<decimal> HaulSellUnitPrice { get; set; }
        public Nullable<decimal> ProductPrice { get; set; }
        public bool PricePerUnitModifiedAtWeighbridge { get; set; }
        public string Analysis1 { get; set; }
        public string Analysis2 { get; set; }
        public string Analysis3 { get; set; }
        public bool MinMaxPriceAdjusted { get; set; }
        public bool TBC { get; set; }
        public bool HandheldCalcPrices { get; set; }
        public string ProductGroupCode { get; set; }
        public string ProductGroupDesc { get; set; }
        public Nullable<char> HaulSellUnit { get; set; }
        public string TippTicketNo { get; set; }
        public string SkipDeliveredNo { get; set; }
        public string SkipCollectedNo { get; set; }
        public Nullable<long> HaulierSelfBilledDocId { get; set; }
        public bool IsProductExchange { get; set; }
        public string GrossTallyNo { get; set; }
        public string TareTallyNo { get; set; }
        public string RMCMixTypeCode { get; set; }
        public string RMCMixTypeDescription { get; set; }
        public string RMCAggregateSizeCode { get; set; }
        public string RMCAggregateSizeDescription { get; set; }
        public int? RMCMinimumCemContent { get; set; }
        public string RMCSlumpCode { get; set; }
        public string RMCBatchBookRef { get; set; }
        /// <summary>
        /// Unlike HaulBuyUnit and HaulSellUnit, this char is not nullable, so an unset value reads
        /// as '\0' rather than null.
        /// </summary>
        public char ProductPriceBuyOrSell { get; set; }
        public string RMCCementTypeCode { get; set; }
        public string RMCCementTypeDescription { get; set; }
        public string RMCClassCode { get; set; }
        public Nullable<decimal> TonnageOverTNS { get; set; }
        public bool CreateInvoicePurchase { get; set; }
        public Nullable<System.Decimal> TotalProductPrice { get; set; }
        public string ProductExtraDescription { get; set; }
        public Nullable<int> CompanyId { get; set; }
        public string CompanyCode { get; set; }
        public string CustomerOrderNo { get; set; }
        public Nullable<long> OriginalTransactionItemId { get; set; }
        public Nullable<decimal> OriginalUnitPrice { get; set; }
        public string LicenseNo { get; set; }
        public string LicenseDescription { get; set; }
        /// <summary>
        /// The bounds are stored as given. Nothing here checks that TonnageMin is at most
        /// TonnageMax or that MinPrice is at most MaxPrice, nor clamps any price to them.
        /// </summary>
        public decimal? TonnageMin { get; set; }
        public decimal? TonnageMax { get; set; }
        public decimal? MinPrice { get; set; }
        public decimal? MaxPrice { get; set; }
        public string RMCAggregateTypeCode { get; set; }
        public string RMCMaxWCRatio { get; set; }
        public string RMCAggregateTypeDescription { get; set; }
        public string RMCSlumpDescription { get; set; }
        public int? RMCSlumpValue { get; set; }
        public DateTime? PermitExpiry { get; set; }
        public string PermitRef { get; set; }
        public string TippUnitOfSaleCode { get; set; }
        public string TippUnitOfSaleDescription { get; set; }
        public string RMCConcreteGradeCode { get; set; }
        public string RMCConcreteGradeDescription { get; set; }
        public decimal? CreditedQuantity { get; set; }

        /// <summary>
        /// The constructor sets this to a new empty instance, but the setter is public, so a caller
        /// can still replace it or assign null afterwards.
        /// </summary>
        public TransactionItemComponents TransactionItemComponents { get; set; }
        public TransactionItem()
        {
            TransactionItemComponents = new TransactionItemComponents();
        }
    }

    /// <summary>
    /// Groups the components of one item. TransactionItemZalroniaId is a separate number held
    /// beside the list and is 0 until set.
    /// </summary>
    public class TransactionItemComponents
    {
        /// <summary>
        /// One component row, with property names kept in lower case as they stand. The percentage
        /// and amount fields are not tied together by any code here, so recycledamount is never
        /// derived from recycledpercentage and quantity.
        /// </summary>
        public class Component
        {
            /// <summary>
            /// wid and transitemwid are plain 64-bit numbers defaulting to 0; nothing checks
            /// transitemwid against the owning item's TransactionItemId.
            /// </summary>
            public Int64 wid { get; set; }
            public bool Deleted { get; set; }
            public Int64 transitemwid { get; set; }
            public Int32 productwid { get; set; }
            public String name { get; set; }
            public String description { get; set; }
            public String unitofsalecode { get; set; }
            public String unitofsaledescription { get; set; }
            public Decimal? valueof { get; set; }
            public Decimal? quantity { get; set; }
            public Decimal? cost { get; set; }
            public Decimal? sell { get; set; }
            /// <summary>
            /// These flags default to false, and setting one does not fill or clear the matching
            /// percentage and amount fields.
            /// </summary>
            public Boolean calculated { get; set; }
            public Boolean recyle { get; set; }
            public Decimal? recycledpercentage { get; set; }
            public Decimal? recycledamount { get; set; }
            public Boolean energyrecovered { get; set; }
            public Decimal? energyrecoveredpercentage { get; set; }
            public Decimal? energyrecoveredamount { get; set; }
            public Decimal? landfilledamount { get; set; }
        }

        public Int64 TransactionItemZalroniaId { get; set; }
        /// <summary>
        /// The setter is public, so the list can be replaced, or set to null, after construction.
        /// </summary>
        public List<Component> Components { get; set; }

        public TransactionItemComponents()
        {
            // Starts empty rather than null, so callers can add components straight away.
            Components = new List<Component>();
        }

    }
}
