/*
 * Holds one priced transaction line together with copies of its activity, area, zone, outlet,
 * product and tax descriptions, all as settable properties without logic.
 */
using System;

namespace LanbeZo
{
    public class CashSalesPart2TransactionItem
    {
        /// <summary>
        /// TransactionItemId and InvoiceId are non-nullable longs, so an unset InvoiceId reads 0
        /// and cannot be told apart from an explicit 0.
        /// </summary>
        public long TransactionItemId { get; set; } 
        public long ZalroniaId { get; set; }
        public long TransactionId { get; set; }
        public string ActivityCode { get; set; }
        public string ActivityDescription { get; set; }
        /// <summary>
        /// The type-id and product-id fields are ints while the record keys are longs; of
        /// ZalroniaZoneId and CompanyId, only CompanyId is nullable.
        /// </summary>
        public int AreaCodeTypeId { get; set; }
        public string AreaCodeCode { get; set; }
        public string AreaDescription { get; set; }
        public int EventItemTypeId { get; set; }
        public string EWCCode { get; set; }
        public long InvoiceId { get; set; }
        public string Notes { get; set; }
        public string OutletCode { get; set; }
        public string OutletName { get; set; }
        public int ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public string ProductGroupCode { get; set; }
        public string ProductGroupDesc { get; set; }
        /// <summary>
        /// ProductPrice, UnitPrice and TotalPrice are three separate nullable amounts, and none is
        /// computed from Quantity here.
        /// </summary>
        public decimal? ProductPrice { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? TotalPrice { get; set; }
        public decimal? UnitPrice { get; set; }
        public string UnitOfSaleCode { get; set; }
        public string UnitOfSaleDescription { get; set; }
        public string VatCode { get; set; }
        public decimal? VatRate { get; set; }
        public string WasteType { get; set; }
        public int ZalroniaZoneId { get; set; }
        public string ZoneCode { get; set; }
        public string ZoneDescription { get; set; }
        public long SkipOrderChargeId { get; set; }
        public int? CompanyId { get; set; }
        public bool Deleted { get; set; }
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }
        public DateTime LastEdited { get; set; }
        public string EditedBy { get; set; }
    }
}
