/*
 * Holds one detailed invoice line as settable properties: account and collection addresses as
 * separate text fields, weights, pricing, tax, vehicle and waste details, with no behaviour beyond
 * storage.
 */
using System;

namespace LanbeZo
{
    public class InvoiceItem
    {
        /// <summary>
        /// Id and InvoiceId are non-nullable longs, but TransactionItemId is nullable, so a line
        /// need not point at a transaction item.
        /// </summary>
        public long Id { get; set; }
        public long InvoiceId { get; set; }
        public long? TransactionItemId { get; set; }
        /// <summary>
        /// Address lines run from 1 to 4 with a separate postcode, unlike the town and county
        /// fields used by CashSalesPart2InvoiceItem.
        /// </summary>
        public string AccountAddressName { get; set; }
        public string AccountAddress1 { get; set; }
        public string AccountAddress2 { get; set; }
        public string AccountAddress3 { get; set; }
        public string AccountAddress4 { get; set; }
        public string AccountPostcode { get; set; }
        public string AccountName { get; set; }
        public string CollectionAddress1 { get; set; }
        public string CollectionAddress2 { get; set; }
        public string CollectionAddress3 { get; set; }
        public string CollectionAddress4 { get; set; }
        public string CollectionPostcode { get; set; }
        public string CollectionAddressName { get; set; }
        /// <summary>
        /// CollectionsPerFreq and BinsOnSite are strings while ProductFrequency and Days are
        /// nullable ints, so any numeric use of the former has to parse them first.
        /// </summary>
        public string CollectionsPerFreq { get; set; }
        public DateTime? EventTimestamp { get; set; }
        /// <summary>
        /// The three weights are independent nullable decimals, and nothing here ties Netweight to
        /// Grossweight minus Tareweight.
        /// </summary>
        public decimal? Grossweight { get; set; }
        public decimal? HaulPrice { get; set; }
        public decimal? Netweight { get; set; }
        public string Notes { get; set; }
        public string Outlet { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public int? ProductFrequency { get; set; }
        public decimal? Quantity { get; set; }
        public string RFID { get; set; }
        public decimal? Tareweight { get; set; }
        public decimal? TotalPrice { get; set; }
        public string UnitOfSaleCode { get; set; }
        public string UnitOfSaleDescription { get; set; }
        public decimal? UnitPrice { get; set; }
        public decimal? UnitPriceOverride { get; set; }
        public decimal? Vat { get; set; }
        public string VatCode { get; set; }
        public decimal? VatRate { get; set; }
        public string VehicleDriver { get; set; }
        public string VehicleReg { get; set; }
        public string WasteType { get; set; }
        public string WasteTypeDescription { get; set; }
        public string ContractOrderNo { get; set; }
        public string ContractItemOrderNo { get; set; }
        /// <summary>
        /// AddressId is a nullable int, whereas CashSalesPart2InvoiceItem stores it as a
        /// non-nullable long.
        /// </summary>
        public int? AddressId { get; set; }
        public string InvoiceNotes { get; set; }
        public int? Days { get; set; }
        public string BinsOnSite { get; set; }
        public decimal? ProductPrice { get; set; }
        public bool Deleted { get; set; }
    }
}
