/*
 * Looks up tax codes and tax rates through the LINQ to SQL context. The methods translate between
 * code text and ids, return the current rate by latest DateFrom, and combine a rate with a
 * product's tax-inclusive flag.
 */
using System;
using System.Data.Linq;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class TaxCodeHelper
    {
        /// <summary>
        /// Trims the input and returns null for blank or unknown codes. Deleted codes are not
        /// filtered out here.
        /// </summary>
        public static int? GetTaxCodeIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                TaxCode taxCode = dc.TaxCodes.FirstOrDefault(a => a.Code == value.Trim());
                if (taxCode != null)
                {
                    return taxCode.Id;
                }
            }
            return null;
        }

        public static string GetTaxCodeFromId(int id, ZalroniaDataContext dc)
        {
            // Code is a string, so Convert.ToString passes it through unchanged; an unknown id
            // therefore yields null.
            return Convert.ToString((dc.TaxCodes.Where(tc => tc.Id == id).Select(tc => tc.Code)).FirstOrDefault());
        }

        public static string GetTaxDescriptionFromId(int id, ZalroniaDataContext dc)
        {
            return Convert.ToString((dc.TaxCodes.Where(tc => tc.Id == id).Select(tc => tc.Description)).FirstOrDefault());
        }

        /// <summary>
        /// Get the tax from the products tax code - needs to NOT  be deleted flagged
        /// </summary>
        public static TaxCode GetTaxFromCode(string value, ZalroniaDataContext dc)
        {
            if (value != null) value = value.Trim();
            // A null input compares Code against null.
            return dc.TaxCodes.FirstOrDefault(a => a.Code == value && !a.Deleted);
        }

        public static decimal? GetTaxRateFromId(int? taxCodeId, ZalroniaDataContext dc)
        {
            // The non-deleted rate with the latest DateFrom is treated as current, so a newer rate
            // supersedes older ones.
            return (from x in dc.TaxRates where x.TaxCodeId == taxCodeId && x.Deleted == false orderby x.DateFrom descending select x.Rate).FirstOrDefault();
        }

        public static decimal? GetTaxRateFromTaxCode(string taxCode, ZalroniaDataContext dc)
        {
            // Matches the code exactly with no trimming, and skips rates not linked to a code.
            decimal? rate = (from x in dc.TaxRates where x.TaxCodeId.HasValue && x.TaxCode.Code == taxCode && x.Deleted == false orderby x.DateFrom descending select x.Rate).FirstOrDefault();
            return rate;
        }

        /// <summary>
        /// The rate comes from the tax code alone; productCode is used only for the inclusive flag.
        /// </summary>
        public static TaxRateDetail GetTaxRateDetail(string productCode, string taxCode, ZalroniaDataContext dc)
        {
            TaxRateDetail detail = new TaxRateDetail();
            detail.Rate = GetTaxRateFromTaxCode(taxCode, dc);
            detail.Inclusive = ProductHelper.GetInclusiveOfTax(productCode, dc);
            return detail;
        }

        public class TaxRateDetail
        {
            public decimal? Rate { get; set; }
            public bool Inclusive { get; set; }
        }
    }
}
