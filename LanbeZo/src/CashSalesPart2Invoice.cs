/*
 * Carries one invoice header as plain settable properties with no behaviour, so each value is
 * whatever the caller last assigned.
 */
using System;

namespace LanbeZo
{
    public class CashSalesPart2Invoice
    {
        public long InvoiceId { get; set; }
        public long ZalroniaId { get; set; }
        public long AccountId { get; set; }
        /// <summary>
        /// InvoiceDate and ToDate are nullable, unlike Created and LastEdited, which read
        /// DateTime.MinValue when never set.
        /// </summary>
        public DateTime? InvoiceDate { get; set; }
        public bool IsEmailed { get; set; }
        public bool IsSetForEmail { get; set; }
        public string RunType { get; set; }
        public DateTime? ToDate { get; set; }
        /// <summary>
        /// The three totals are non-nullable decimals that read 0 until set, and nothing here
        /// checks that TotalGross equals TotalNett plus TotalVat.
        /// </summary>
        public decimal TotalGross { get; set; }
        public decimal TotalNett { get; set; }
        public decimal TotalVat { get; set; }
        public decimal? VatRate { get; set; }
        public string VatCode { get; set; }
        public bool Deleted { get; set; }
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }
        public DateTime LastEdited { get; set; }
        public string EditedBy { get; set; }
    }
}
