/*
 * Totals transaction sales per sales rep over a date range, optionally narrowed by account,
 * address and rep codes, with grouping and summing done in the database query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

// ReSharper disable CheckNamespace
namespace FenbeNia
// ReSharper restore CheckNamespace
{
    public class SalesReportingHelper
    {
        public static List<SalesBySalesRep> GetSalesByRep(
            DateTime fromDate,
            DateTime toDate,
            int? accountId,
            int? addressId,
            string[] salesRepCode,
            ZalroniaDataContext dc)
        {
            // Formats the date part and parses it back with 23:59:59, so transactions from any
            // time on the end day are included.
            toDate = Convert.ToDateTime(
                $"{toDate.ToShortDateString()} 23:59:59");
            // A null accountId, addressId or salesRepCode drops that filter; a salesRepCode array
            // keeps only transactions whose code is in it.
            var q = dc.Transactions.Where(
                    t =>
                        (fromDate != null ? t.Created >= fromDate : true)
                            && (toDate != null ? t.Created <= toDate : true)
                            && (accountId != null
                                ? t.AccountId == accountId : true)
                            && (addressId != null
                                ? t.AddressId == addressId : true)
                            && (salesRepCode != null ? salesRepCode.Contains(t.SalesRepCode) : true))
                .GroupBy(t => new { t.SalesRepCode, t.SalesRepName })
                .Select(
                    grp => new SalesBySalesRep
                               {
                                   Code = grp.Key.SalesRepCode,
                                   Salesman = grp.Key.SalesRepName,
                                   TotalSold =
                               grp.Sum(x => x.TotalPrice)
                               }).ToList();
            return q;
        }

        #region SalesBySalesRep

        /// <summary>
        /// One result row per code and name pair, so a code recorded under two names yields two
        /// rows.
        /// </summary>
        public class SalesBySalesRep
        {
            public string Code { get; set; }
            public string Salesman { get; set; }
            public decimal? TotalSold { get; set; }
        }

        #endregion
    }
}
