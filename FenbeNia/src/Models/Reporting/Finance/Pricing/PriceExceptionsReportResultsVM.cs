/*
 * Holds the rows of a price exceptions report with a total count.
 */
using System.Collections.Generic;

namespace FenbeNia.Models.Reporting.Finance.Pricing
{
    public class PriceExceptionsReportResultsVM
    {
        public PriceExceptionsReportResultsVM()
        {
            // Rows starts empty rather than null, so callers can add to it at once.
            Rows = new List<PriceExceptionsReportRowVM>();
        }

        /// <summary>
        /// Set separately from Rows, so it need not match Rows.Count.
        /// </summary>
        public int TotalRows { get; set; }

        public List<PriceExceptionsReportRowVM> Rows { get; set; }
    }
}
