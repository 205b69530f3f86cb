using System;
using System.Globalization;
using System.Linq;

using Zalronia.DataBase;

namespace FenbeNia.Finance
{
    /// <summary>
    /// Currency lookups. A currency is held by its code (e.g. "EUR") and the culture whose
    /// number format gives its symbol (e.g. "fr-FR"); the local currency is the current culture's.
    /// </summary>
    public class CurrencyHelper
    {
        /// <summary>
        /// The current culture's currency symbol, as string.Format("{0:C}") writes it.
        /// </summary>
        public static string GetLocalCurrency()
        {
            return CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
        }

        /// <summary>
        /// The symbol of the currency's culture. No id, an unknown id or a currency without a
        /// culture gives null.
        /// </summary>
        public static string GetCurrencySymbol(int? currencyId, ZalroniaDataContext dc)
        {
            if (currencyId.HasValue)
            {
                Currency currency = dc.Currencies.FirstOrDefault(c => c.Id == currencyId.Value);
                if (currency != null && !string.IsNullOrEmpty(currency.CultureCode))
                {
                    return CultureInfo.GetCultureInfo(currency.CultureCode).NumberFormat.CurrencySymbol;
                }
            }
            return null;
        }

        /// <summary>
        /// An empty code, or one that no currency has, gives null.
        /// </summary>
        public static int? GetCurrencyIdFromCode(string code, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(code))
            {
                Currency currency = dc.Currencies.FirstOrDefault(c => c.Code == code);
                if (currency != null)
                {
                    return currency.Id;
                }
            }
            return null;
        }

        /// <summary>
        /// An unknown id gives an empty string.
        /// </summary>
        public static string GetCurrencyCodeFromId(int id, ZalroniaDataContext dc)
        {
            Currency currency = dc.Currencies.FirstOrDefault(c => c.Id == id);
            if (currency != null)
            {
                return currency.Code ?? "";
            }
            return "";
        }
    }
}
