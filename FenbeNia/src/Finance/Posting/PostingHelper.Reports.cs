using System;
using System.Collections.Generic;
using System.Linq;

namespace FenbeNia.Finance.Posting
{
    public static partial class PostingHelper
    {
        /// <summary>
        /// One invoice of the pre-posting report: its account and address, its totals and the
        /// product sales analysis (nominal and VAT code) it posts under.
        /// </summary>
        public class InvoiceItemsReturn
        {
            public long InvoiceId { get; set; }
            public DateTime? InvoiceDate { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public string Address { get; set; }
            public decimal? TotalNett { get; set; }
            public decimal? TotalVat { get; set; }
            public decimal? TotalGross { get; set; }
            public PostingBase.AnalysisCode ProductSales { get; set; }
        }

        /// <summary>
        /// The VAT total as Sage 50 posts it: the VAT of each invoice is grouped by VAT code and
        /// nominal code, each group rounded to 2 places (half away from zero), and the groups
        /// added up. A null VAT counts as 0.
        /// </summary>
        public static decimal GetVatTotalByVatCodeAndNominal(List<InvoiceItemsReturn> data)
        {
            return data
                .GroupBy(a => new
                {
                    a.InvoiceId,
                    VatCode = a.ProductSales != null ? a.ProductSales.VatCode : null,
                    NominalCode = a.ProductSales != null ? a.ProductSales.NominalCode : null
                })
                .Sum(g => Math.Round(g.Sum(a => a.TotalVat ?? 0), 2, MidpointRounding.AwayFromZero));
        }
    }
}
