using System.Collections.Generic;

namespace FenbeNia.Finance
{
    /// <summary>
    /// Landfill tax per site as the landfill tax report shows it. Rates, tonnes and amounts are
    /// held as the text the report prints.
    /// </summary>
    public class LandfillTaxHelper
    {
        /// <summary>
        /// The sites of the report with the grand totals over all of them.
        /// </summary>
        public class TaxfillReportData
        {
            public TaxfillReportData()
            {
                Outlets = new List<TaxFillReportOutlet>();
            }

            public List<TaxFillReportOutlet> Outlets { get; set; }
            public string TonnesTotalStr { get; set; }
            public string TaxPayableTotalStr { get; set; }
        }

        /// <summary>
        /// One site (outlet) with its landfill tax registration and its tax lines.
        /// </summary>
        public class TaxFillReportOutlet
        {
            public TaxFillReportOutlet()
            {
                OutletTax = new List<TaxFillReportOutletTax>();
            }

            public string Code { get; set; }
            public string Name { get; set; }
            public string TaxRegNo { get; set; }
            public string IssueDate { get; set; }
            public List<TaxFillReportOutletTax> OutletTax { get; set; }
            public string TonnesTotalStr { get; set; }
            public string TaxPayableTotalStr { get; set; }
        }

        /// <summary>
        /// One landfill tax band of a site: the tonnes taken at its rate and the tax payable.
        /// </summary>
        public class TaxFillReportOutletTax
        {
            public string LandfillTax { get; set; }
            public string LandfillTaxDescription { get; set; }
            public string RateStr { get; set; }
            public string TonnesStr { get; set; }
            public string TaxPayableStr { get; set; }
        }
    }
}
