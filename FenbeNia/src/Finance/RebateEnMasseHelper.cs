using System;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Finance
{
    /// <summary>
    /// Rebates credited en masse: the percentage of a ticket line's value given back to an
    /// account for a product.
    /// </summary>
    public static class RebateEnMasseHelper
    {
        /// <summary>
        /// Gets the rebate percentage of an account for a product on a date: a live rate whose
        /// dates (where set) hold the date, one for the product before one for all products, the
        /// latest starting first. Null when the account has none.
        /// </summary>
        public static decimal? GetPercentage(int accountId, int? productId, DateTime? date, ZalroniaDataContext dc)
        {
            return dc.RebatePercentages.Where(a => a.Deleted == false && a.AccountId == accountId && a.Percentage != null
                    && (a.ProductId == null || a.ProductId == productId)
                    && (date == null || ((a.FromDate == null || a.FromDate <= date) && (a.ToDate == null || a.ToDate >= date))))
                .OrderByDescending(a => a.ProductId != null)
                .ThenByDescending(a => a.FromDate)
                .Select(a => a.Percentage)
                .FirstOrDefault();
        }
    }
}
