/*
 * Looks up the VAT or tax rate in force at a given moment from the data context's rate tables,
 * taking the newest non-deleted row whose start precedes the timestamp. A code id takes precedence
 * over a code string when both are given. VAT falls back to a stored setting when no value comes
 * back, while tax falls back to zero and can be zeroed per outlet through a setting.
 */
using System;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class FinanceHelper
    {
        public static decimal GetVatRate(int? vatCodeId, string vatCode, DateTime timestamp, ZalroniaDataContext dc)
        {
            decimal? vatRate;
            if (vatCodeId.HasValue)
            {
                // Strict less-than skips a rate starting exactly at timestamp; rows starting at
                // day 10 and day 40 with a day-20 timestamp yield the day-10 rate.
                vatRate = dc.VATRates.Where(r => r.DateFrom < timestamp && r.VATCodeId == vatCodeId && !r.Deleted).OrderByDescending(r => (DateTime?)r.DateFrom).Select(r => r.Rate).FirstOrDefault();
            }
            else
            {
                vatRate = dc.VATRates.Where(r => r.DateFrom < timestamp && r.VATCode.Code == vatCode && !r.Deleted).OrderByDescending(r => (DateTime?)r.DateFrom).Select(r => r.Rate).FirstOrDefault();
            }
            if (vatRate.HasValue)
            {
                return vatRate.Value;
            }
            else
            {
                // Passes 20 to CastAsDecimal alongside the loaded setting.
                return SettingsHelper.CastAsDecimal(SettingsHelper.LoadSetting("invoicedefaultvatrate", dc), 20);
            }
        }

        public static decimal GetTaxRate(int? taxCodeId, string taxCode, DateTime timestamp, int? outletId, ZalroniaDataContext dc)
        {
            // Short-circuit && means the outlet is only checked when the setting is on; a
            // non-taxable outlet then skips the rate query.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("finance_useoutlettaxableflag", dc), false) && !OutletHelper.IsTaxable(outletId, dc))
            {
                return 0;
            }
            decimal? taxRate;
            if (taxCodeId.HasValue)
            {
                taxRate = dc.TaxRates.Where(r => !r.Deleted && r.DateFrom < timestamp && r.TaxCodeId == taxCodeId).OrderByDescending(r => (DateTime?)r.DateFrom).Select(r => r.Rate).FirstOrDefault();
            }
            else
            {
                taxRate = dc.TaxRates.Where(r => !r.Deleted && r.DateFrom < timestamp && r.TaxCode.Code == taxCode).OrderByDescending(r => (DateTime?)r.DateFrom).Select(r => r.Rate).FirstOrDefault();
            }

            if (taxRate.HasValue)
            {
                return taxRate.Value;
            }
            else
            {
                // Unlike GetVatRate, a missing tax rate gives zero, not a configured default.
                return 0;
            }
        }
    }
}
