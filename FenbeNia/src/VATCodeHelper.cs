using System;
using System.Linq;
using LumenWorks.Framework.IO.Csv;
using Newtonsoft.Json.Linq;
using Zalronia.DataBase;
using System.ComponentModel.DataAnnotations;

namespace FenbeNia
{
    /// <summary>
    /// Lookups between VAT codes, their ids, descriptions and rates. Depending on the method, a
    /// miss returns null or an empty string.
    /// </summary>
    public class VATCodeHelper
    {
        /// <summary>
        /// Gets the vat id from code.
        /// </summary>
        /// <returns>The vat id from code.</returns>
        /// <param name="value">Value.</param>
        /// <param name="dc">Dc.</param>
        public static int? GetVatCodeIdFromCode(string value, ZalroniaDataContext dc)
        {
            // Blank or whitespace input returns null without a query. The code is trimmed before
            // matching, and deleted codes are skipped.
            if (!string.IsNullOrWhiteSpace(value))
            {
                var vatCode = dc.VATCodes.FirstOrDefault(a => (a.Code == value.Trim() && a.Deleted == false));
                if (vatCode != null)
                {
                    return vatCode.Id;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches the trimmed description against non-deleted codes. Returns an empty string, not
        /// null, for blank input or no match.
        /// </summary>
        public static string GetVatCodeFromDescription(string value, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                var vatCode = dc.VATCodes.FirstOrDefault(a => (a.Description == value.Trim() && a.Deleted == false));
                if (vatCode != null)
                {
                    return vatCode.Code;
                }
            }
            return "";
        }

        /// <summary>
        /// Gets the vat from code.
        /// </summary>
        /// <returns>The vat from code.</returns>
        /// <param name="value">Value.</param>
        /// <param name="dc">Dc.</param>
        public static VATCode GetVatFromCode(string value, ZalroniaDataContext dc)
        {
            if (value != null)
                value = value.Trim();

            return dc.VATCodes.FirstOrDefault(a => (a.Code == value && a.Deleted == false));
        }

        /// <summary>
        /// Gets the vat code from identifier.
        /// </summary>
        /// <returns>The vat code from identifier.</returns>
        /// <param name="value">Value.</param>
        /// <param name="dc">Dc.</param>
        public static string GetVatCodeFromId(int value, ZalroniaDataContext dc)
        {
            // Deleted codes are not filtered out here, so an id still resolves after its code is
            // deleted.
            var vat_code = dc.VATCodes.FirstOrDefault(a => (a.Id == value));
            if (vat_code != null)
            {
                return vat_code.Code;
            }
            return "";
        }

        /// <summary>
        /// Gets the vat code from rate.
        /// </summary>
        /// <returns>The vat code from rate.</returns>
        /// <param name="value">Value.</param>
        /// <param name="dc">Dc.</param>
        public static string GetVatCodeFromRate(decimal value, ZalroniaDataContext dc)
        {
            // There is no ordering and no date check, so if several live rates share this value,
            // which code comes back is not fixed. Returns null when none match.
            return dc.VATRates.Where(r => r.Rate == value && r.Deleted == false && r.VATCode != null).Select(r => r.VATCode.Code).FirstOrDefault();
        }

        /// <summary>
        /// Gets the vat rate from code.
        /// </summary>
        /// <returns>The vat rate from code.</returns>
        /// <param name="value">Value.</param>
        /// <param name="dc">Dc.</param>
        public static decimal? GetVatRateFromCode(string value, ZalroniaDataContext dc)
        {
            var VatCodeId = GetVatCodeIdFromCode(value, dc);

            // Takes any live rate for the code whatever its DateFrom. GetVATRate is the method
            // that picks the rate in force on a date.
            return dc.VATRates.Where(r => r.VATCodeId == VatCodeId && r.Deleted == false).Select(r => r.Rate).FirstOrDefault();
        }

        /// <summary>
        /// VAT rate takes into account, Address, Product, Supplier, defaults and Date
        /// </summary>
        /// <returns>The VA trate.</returns>
        /// <param name="addressVATCodeId">Address vatcode identifier.</param>
        /// <param name="productVATCodeId">Product vatcode identifier.</param>
        /// <param name="supplierVATCodeId">Supplier vatcode identifier.</param>
        /// <param name="jobDate">Job date.</param>
        /// <param name="defaultVATRate">Default vatrate.</param>
        /// <param name="dc">Dc.</param>
        public static decimal GetVATRate(int? addressVATCodeId, int? productVATCodeId, int? supplierVATCodeId, DateTime? jobDate, decimal? defaultVATRate, ZalroniaDataContext dc)
        {
            // A missing job date means the rates in force now.
            jobDate = jobDate ?? DateTime.Now;

            if (!defaultVATRate.HasValue)
            {
                // The setting is read only when the caller passes no default. 20 is handed to
                // CastAsDecimal together with the stored setting.
                defaultVATRate = SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("invoicedefaultvatrate", dc), 20);
            }

            decimal? supplier_vat_rate = null;
            if (supplierVATCodeId.HasValue)
            {
                // Takes the latest non-deleted rate starting on or before the job date. A null
                // Rate is read as 0 and so forces a zero result below.
                supplier_vat_rate = dc.VATRates.Where(r => r.VATCodeId == supplierVATCodeId && r.Deleted == false && r.DateFrom <= jobDate).OrderByDescending(r => r.DateFrom).Select(r => (decimal?)(r.Rate ?? 0)).FirstOrDefault();
            }

            // All three zero checks run before any non-zero rate is used, so a zero from any
            // source beats a non-zero from a higher one. Non-zero rates then go supplier, address,
            // product. E.g. supplier 20 and address 0 gives 0; supplier 20 and address 5 gives 20.
            if (supplier_vat_rate == 0)
            {
                return decimal.Zero;
            }

            decimal? address_vat_rate = null;
            if (addressVATCodeId.HasValue)
            {
                address_vat_rate = dc.VATRates.Where(r => r.VATCodeId == addressVATCodeId && r.Deleted == false && r.DateFrom <= jobDate).OrderByDescending(r => r.DateFrom).Select(r => (decimal?)(r.Rate ?? 0)).FirstOrDefault();
            }

            //If address vatcode ia 0.
            if (address_vat_rate == 0)
            {
                return decimal.Zero;
            }

            decimal? product_vat_rate = null;
            if (productVATCodeId.HasValue)
            {
                product_vat_rate = dc.VATRates.Where(r => r.VATCodeId == productVATCodeId && r.Deleted == false && r.DateFrom <= jobDate).OrderByDescending(r => r.DateFrom).Select(r => (decimal?)(r.Rate ?? 0)).FirstOrDefault();
            }

            if (product_vat_rate == 0)
            {
                return decimal.Zero;
            }

            //else check defaults 

            if (supplier_vat_rate.HasValue)
                return supplier_vat_rate.Value;

            if (address_vat_rate.HasValue)
                return address_vat_rate.Value;

            if (product_vat_rate.HasValue)
                return product_vat_rate.Value;

            // Reached only when no source has a rate in force on the job date.
            return defaultVATRate.Value;
        }

        /// <summary>
        /// Zero-rate checks go address, product, supplier, but the fallback goes supplier, address,
        /// product, which differs from GetVATRate. Uses the current time, not a job date. Any
        /// non-deleted zero row that has already started counts.
        /// </summary>
        public static string VatCodeExemptChecker(Address address, Product product, Supplier supplier = null)
        {
            //vat 0 override for exempt accounts

            if (address != null && address.VATCode != null && address.VATCode.VATRates != null && address.VATCode.VATRates.OrderByDescending(r => r.DateFrom).Any(r => !r.Deleted && r.DateFrom <= DateTime.Now && r.Rate == 0))
            {
                return address.VATCode.Code;
            }

            else if (product != null && product.VATCode != null && product.VATCode.VATRates != null && product.VATCode.VATRates.OrderByDescending(r => r.DateFrom).Any(r => !r.Deleted && r.DateFrom <= DateTime.Now && r.Rate == 0))
            {
                return product.VATCode.Code;
            }

            else if (supplier != null && supplier.VATCode != null && supplier.VATCode.VATRates != null && supplier.VATCode.VATRates.OrderByDescending(r => r.DateFrom).Any(r => !r.Deleted && r.DateFrom <= DateTime.Now && r.Rate == 0))
            {
                return supplier.VATCode.Code;
            }

            //need the suppler as well

            else if (supplier != null && supplier.VATCode != null)
            {
                return supplier.VATCode.Code;
            }
            else if (address != null && address.VATCode != null)
            {
                return address.VATCode.Code;
            }
            else if (product != null && product.VATCode != null)
            {
                return product.VATCode.Code;
            }
            //last result
            return "1";
        }

        /// <summary>
        /// Gets the third party vat code held against the given vat code.
        /// </summary>
        /// <returns>3rd party vat code</returns>
        /// <param name="vatCode"></param>
        /// <param name="dc"></param>
        public static string Get_3rdPartyCode(string vatCode, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(vatCode))
            {
                // Trimming and the deleted filter come from GetVatFromCode. An empty string means
                // no code, an unknown code or no third-party code set.
                var vat = GetVatFromCode(vatCode, dc);
                if (vat != null && !string.IsNullOrWhiteSpace(vat.ThirdPartyVATCode))
                {
                    return vat.ThirdPartyVATCode;
                }
            }
            return "";
        }
    }
}
