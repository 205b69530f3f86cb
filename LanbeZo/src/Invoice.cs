/*
 * Describes an invoice header in which every numeric, id and date field is nullable, so an unset
 * value reads null rather than a default. The only non-nullable members are four bools, and the
 * grouping, output and credit fields are plain data with no logic tying them together.
 */
using System;

namespace LanbeZo
{
    public class Invoice
    {
        public int? InvoiceFrequencyId { get; set; }
        public int? AccountId { get; set; }
        public long? DocumentId { get; set; }
        public long? SelfBillDocId { get; set; }
        public long? PurchaseDocId { get; set; }
        public DateTime? FromDate { get; set; }
        public string GroupingCategory { get; set; }
        /// <summary>
        /// GroupingLevel1 is a nullable int while GroupingLevel2 and GroupingLevel3 are bools
        /// defaulting to false, so the three levels cannot be handled the same way.
        /// </summary>
        public int? GroupingLevel1 { get; set; }
        public bool GroupingLevel2 { get; set; }
        public bool GroupingLevel3 { get; set; }
        public bool InDispute { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public int? OutputGrouping { get; set; }
        public string RunType { get; set; }
        public DateTime? ToDate { get; set; }
        /// <summary>
        /// Totals are nullable here, unlike the non-nullable totals of CashSalesPart2Invoice, so
        /// code moving values between the two must handle null.
        /// </summary>
        public decimal? TotalGross { get; set; }
        public decimal? TotalNett { get; set; }
        public decimal? TotalVat { get; set; }
        public string UserMessage { get; set; }
        public string VatCode { get; set; }
        public decimal? VatRate { get; set; }
        public string CreditReason { get; set; }
        public string CreditSelectedOption { get; set; }
        public int? CompanyId { get; set; }
        public string CompanyCode { get; set; }
        public int? OutputGroupingTrade { get; set; }
        public string GroupingLevel1SubCode { get; set; }
        public string GroupingLevel1SubDesc { get; set; }
        public string GroupingLevel1SubExtraDesc1 { get; set; }
        public string GroupingLevel1SubExtraDesc2 { get; set; }
        public string GroupingLevel1SubExtraDesc3 { get; set; }
        public string SelfBillCode { get; set; }
        public string PurchaseSupplierCode { get; set; }
        public bool Deleted { get; set; }
    }
}
