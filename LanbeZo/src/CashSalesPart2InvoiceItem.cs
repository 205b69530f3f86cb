/*
 * Holds one invoice line as settable properties, carrying copies of account, collection-address
 * and product text beside the numeric pricing fields; no member computes or validates anything.
 */
using System;

namespace LanbeZo
{
    public class CashSalesPart2InvoiceItem
    {
        public long InvoiceItemId { get; set; }
        public long ZalroniaId { get; set; }
        public string AccountName { get; set; }
        public long AddressId { get; set; }
        public string CollectionAddressName { get; set; }
        /// <summary>
        /// InvoiceId and TransactionItemId are non-nullable longs, so an item never given them
        /// reads 0 rather than null.
        /// </summary>
        public long InvoiceId { get; set; }
        public long TransactionItemId { get; set; }
        public string Notes { get; set; }
        public string OutletName { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        /// <summary>
        /// Quantity and every price and tax amount are nullable decimals, so a missing value stays
        /// distinct from zero; TotalPrice is stored as given, not derived from Quantity and
        /// UnitPrice.
        /// </summary>
        public decimal? Quantity { get; set; }
        public decimal? TotalPrice { get; set; }
        public string UnitOfSaleCode { get; set; }
        public string UnitOfSaleDescription { get; set; }
        public decimal? UnitPrice { get; set; }
        /// <summary>
        /// UnitPriceOverride is a separate field from UnitPrice, and this class does not combine or
        /// choose between them.
        /// </summary>
        public decimal? UnitPriceOverride { get; set; }
        public decimal? VatRate { get; set; }
        public decimal? Vat { get; set; }
        public DateTime? EventTimestamp { get; set; }
        public string WasteType { get; set; }
        public string VatCode { get; set; }
        public string CollectionAddress1 { get; set; }
        public string CollectionAddress2 { get; set; }
        public string CollectionAddress3 { get; set; }
        public string CollectionAddressTown { get; set; }
        public string CollectionAddressCounty { get; set; }
        public string CollectionAddressPostcode { get; set; }
        public string AccountAddress1 { get; set; }
        public string AccountAddress2 { get; set; }
        public string AccountAddress3 { get; set; }
        public string AccountAddressTown { get; set; }
        public string AccountAddressCounty { get; set; }
        public string AccountAddressPostcode { get; set; }
        public bool Deleted { get; set; }
    }
}
