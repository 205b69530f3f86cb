/*
 * Builds a sales dashboard of completed skip collections and exchanges over three windows: the day
 * before the from date, the from date's month up to the to date, and the whole previous month.
 * GetCollectedSkipAnalysis first writes the window bounds into param.Dates.
 * GetCollectedSkipAnalysisBase then reads those bounds to load the jobs from the database as
 * BaseData rows, and totals them per account segment or outlet location and overall through
 * GetTotals. The caller regroups the same rows by segment or location plus product type and
 * expresses each row's bins and revenue as a percentage of the overall totals.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Web.UI.WebControls;
using Zalronia.DataBase;

namespace FenbeNia.Dashboard
{
    public partial class SalesHelper
    {
        /// <summary>
        /// Lower-case aliases that stand for one another: a ProductType matching any of them after
        /// lower-casing filters on the whole list, so "SK" keeps jobs whose product type code is
        /// "skips", "skip" or "sk".
        /// </summary>
        private static List<string> skipTypes = new List<string>()
        {
            "skips", "skip", "sk"
        };

        /// <summary>
        /// Aliases for the other product family, used the same way as skipTypes; a ProductType
        /// found in neither list filters on that one code alone.
        /// </summary>
        private static List<string> roroTypes = new List<string>()
        {
            "roro", "roros", "ro"
        };

        /// <summary>
        /// Contains all the parameters to determine which query to use
        /// </summary>
        public class CollectedSkipAnalysisParam
        {
            /// <summary>
            /// Exactly one of IsAccountSegment and IsLocation must be true for
            /// GetCollectedSkipAnalysis to produce anything; the true one picks which description
            /// becomes the main group.
            /// </summary>
            public bool IsAccountSegment { get; set; }
            public bool IsLocation { get; set; }
            /// <summary>
            /// Null or empty means no product type filter; otherwise it is matched
            /// case-insensitively against the job's product type code.
            /// </summary>
            public string ProductType { get; set; }
            /// <summary>
            /// Filled in by GetCollectedSkipAnalysis before the query runs, replacing whatever the
            /// caller set.
            /// </summary>
            public SalesHelper.CollectedSkipAnalysisDates Dates { get; set; }
        }

        /// <summary>
        /// Contains all the dates required for the query
        /// </summary>
        public class CollectedSkipAnalysisDates
        {
            /// <summary>
            /// Start date for the overall range (start of last month)
            /// </summary>
            public DateTime OverallStartDate => LastMonthStart;
            /// <summary>
            /// Exclusive upper bound both for the database query and for the this-month window.
            /// </summary>
            public DateTime OverallEndDate { get; set; }
            /// <summary>
            /// Date of the previous day
            /// </summary>
            public DateTime LastDay { get; set; }
            /// <summary>
            /// Start date for this month
            /// </summary>
            public DateTime? ThisMonthStart { get; set; }
            /// <summary>
            /// End date for this month
            /// </summary>
            public DateTime ThisMonthEnd => OverallEndDate;
            /// <summary>
            /// Start date for last month
            /// </summary>
            public DateTime LastMonthStart { get; set; }
            /// <summary>
            /// End date for last month
            /// </summary>
            public DateTime? LastMonthEnd { get; set; }
        }

        /// <summary>
        /// Output of the database stage: the raw rows plus totals per main group and over all rows,
        /// which GetCollectedSkipAnalysis reuses as the denominators for its percentages.
        /// </summary>
        public class CollectedSkipAnalysisBase
        {
            public CollectedSkipAnalysisBase()
            {
                // Starts as an empty list; GetCollectedSkipAnalysisBase replaces it with the
                // computed group totals.
                GroupTotals = new List<SalesHelper.CollectedSkipAnalysisTotals>();
            }
            /// <summary>
            /// Base query used to seperate into predetermined dates for quick sorting
            /// </summary>
            public List<BaseData> Base { get; set; }
            /// <summary>
            /// Result of grouped SUM data
            /// </summary>
            public List<SalesHelper.CollectedSkipAnalysisTotals> GroupTotals { get; set; }
            /// <summary>
            /// Result of SUM data
            /// </summary>
            public SalesHelper.CollectedSkipAnalysisTotals Totals { get; set; }
        }

        /// <summary>
        /// One completed collection or exchange job, flattened from the job, its order, account,
        /// outlet and product so all grouping can run in memory.
        /// </summary>
        public class BaseData
        {
            /// <summary>
            /// Raw job type value; only the collection and exchange types pass the query filter.
            /// </summary>
            public int Type { get; set; }
            /// <summary>
            /// The exchange price for exchanges and the collection price otherwise; a null price
            /// adds 0 to revenue but still counts as a bin, which pulls the average down.
            /// </summary>
            public decimal? Price { get; set; }
            public DateTime JobDate { get; set; }
            public string ProductTypeCode { get; set; }
            public string ProductTypeDescription { get; set; }
            public string AccountSegmentDescription { get; set; }
            public string OutletLocationCode { get; set; }
            public string OutletLocationDescription { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AddressNo { get; set; }
            public string AddressName { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressPostcode { get; set; }
            public string TicketNo { get; set; }
            public string ProductCode { get; set; }
            public string WasteTypeCode { get; set; }
            public string OutletCode { get; set; }
        }

        /// <summary>
        /// Bin count, revenue sum and average price for each of the three windows, for one main
        /// group or for every row.
        /// </summary>
        public class CollectedSkipAnalysisTotals
        {
            /// <summary>
            /// Labels the totals with a group name
            /// </summary>
            public string Group { get; set; }

            public decimal BinsCollected_LastDay { get; set; }
            public decimal BinsCollected_ThisMonth { get; set; }
            public decimal BinsCollected_LastMonth { get; set; }

            /// <summary>
            /// Revenue divided by bin count, or 0 when either is 0.
            /// </summary>
            public decimal AvgSellingPrice_LastDay { get; set; }
            public decimal AvgSellingPrice_ThisMonth { get; set; }
            public decimal AvgSellingPrice_LastMonth { get; set; }

            public decimal EstRevenue_LastDay { get; set; }
            public decimal EstRevenue_ThisMonth { get; set; }
            public decimal EstRevenue_LastMonth { get; set; }
        }

        /// <summary>
        /// Contains all the results of query
        /// </summary>
        public class CollectedSkipAnalysisOut
        {
            /// <summary>
            /// All values per main group
            /// </summary>
            public List<SalesHelper.CollectedSkipAnalysisRow> Rows { get; set; }
            /// <summary>
            /// Per-group and overall totals passed through from the database stage; these and Rows
            /// stay null when the segment and location flags are both true or both false.
            /// </summary>
            public List<SalesHelper.CollectedSkipAnalysisTotals> GroupedTotals { get; set; }
            public SalesHelper.CollectedSkipAnalysisTotals Totals { get; set; }
        }

        /// <summary>
        /// Final structure of useful results
        /// </summary>
        public class CollectedSkipAnalysisRow
        {
            /// <summary>
            /// Main group
            /// </summary>
            public string Group { get; set; }
            /// <summary>
            /// Secondary group
            /// </summary>
            public string Group2 { get; set; }

            /// <summary>
            /// Volumes are job counts; the percent fields are shares of the overall totals, not of
            /// the row's own main group.
            /// </summary>
            public decimal BinsCollected_LastDay_Volume { get; set; }
            public decimal BinsCollected_ThisMonth_Volume { get; set; }
            public decimal BinsCollected_LastMonth_Volume { get; set; }

            public decimal BinsCollected_LastDay_Percent { get; set; }
            public decimal BinsCollected_ThisMonth_Percent { get; set; }
            public decimal BinsCollected_LastMonth_Percent { get; set; }


            public decimal AvgSellingPrice_LastDay_Volume { get; set; }
            public decimal AvgSellingPrice_ThisMonth_Volume { get; set; }
            public decimal AvgSellingPrice_LastMonth_Volume { get; set; }


            public decimal EstRevenue_LastDay_Volume { get; set; }
            public decimal EstRevenue_ThisMonth_Volume { get; set; }
            public decimal EstRevenue_LastMonth_Volume { get; set; }

            public decimal EstRevenue_LastDay_Percent { get; set; }
            public decimal EstRevenue_ThisMonth_Percent { get; set; }
            public decimal EstRevenue_LastMonth_Percent { get; set; }
        }

        /// <summary>
        /// Cuts the rows into the three windows and reduces each to count, revenue and average. The
        /// last day matches on the calendar day of JobDate, while the month windows are half-open,
        /// so a job exactly at ThisMonthEnd or LastMonthEnd is left out. A null ThisMonthStart or
        /// LastMonthEnd makes the lifted comparison false, so that window is empty. Example: four
        /// last-month jobs priced 100, 150, 250 and null give 4 bins, revenue 500 and average 125.
        /// </summary>
        private static CollectedSkipAnalysisTotals GetTotals(
            string group, 
            List<BaseData> data,
            CollectedSkipAnalysisDates dates)
        {
            // LAST DAY
            var lastDayData = data.Where(a => a.JobDate.Date == dates.LastDay).ToList();
            // Bins collected
            var lastDayBins = (decimal)lastDayData.Count();
            // Est. Revenue
            var lastDayEst = lastDayData.Sum(a => a.Price.GetValueOrDefault());

            // THIS MONTH
            var thisMonthData = data.Where(a => a.JobDate >= dates.ThisMonthStart && a.JobDate < dates.ThisMonthEnd).ToList();
            // Bins collected
            var thisMonthBins = (decimal)thisMonthData.Count();
            // Est. Revenue
            var thisMonthEst = thisMonthData.Sum(a => a.Price.GetValueOrDefault());

            // LAST MONTH
            var lastMonthData = data.Where(a => a.JobDate >= dates.LastMonthStart && a.JobDate < dates.LastMonthEnd).ToList();
            // Bins collected
            var lastMonthBins = (decimal)lastMonthData.Count();
            // Est. Revenue
            var lastMonthEst = lastMonthData.Sum(a => a.Price.GetValueOrDefault());

            // The average is guarded so an empty window yields 0 rather than a divide by zero; a
            // window whose prices are all zero or null also gets 0.
            var returnData = new CollectedSkipAnalysisTotals
            {
                Group = group,

                BinsCollected_LastDay = lastDayBins,
                BinsCollected_ThisMonth = thisMonthBins,
                BinsCollected_LastMonth = lastMonthBins,

                AvgSellingPrice_LastDay = lastDayEst != 0 && lastDayBins != 0 ? lastDayEst / lastDayBins : 0,
                AvgSellingPrice_ThisMonth = thisMonthEst != 0 && thisMonthBins != 0 ? thisMonthEst / thisMonthBins : 0,
                AvgSellingPrice_LastMonth = lastMonthEst != 0 && lastMonthBins != 0 ? lastMonthEst / lastMonthBins : 0,

                EstRevenue_LastDay = lastDayEst,
                EstRevenue_ThisMonth = thisMonthEst,
                EstRevenue_LastMonth = lastMonthEst
            };
            return returnData;
        }

        /// <summary>
        /// The completed collections and exchanges (each collects a bin) from the start of last
        /// month to the overall end date, of the product types param.ProductType names (the skip or
        /// RoRo codes above, or that one code), with the totals per account segment or location
        /// and overall.
        /// </summary>
        private static CollectedSkipAnalysisBase GetCollectedSkipAnalysisBase(CollectedSkipAnalysisParam param, ZalroniaDataContext dc)
        {
            // param.Dates must already be set; GetCollectedSkipAnalysis does this before calling.
            var dates = param.Dates;
            // Builds a database query that does not run until ToList below. The range starts at
            // the first of last month, so both month windows and the last day can be cut from the
            // same rows.
            var jobs = dc.SkipJobs.Where(a => a.Deleted == false && a.Cancelled == false
                && a.Status == (int)Zalronia.Core.JobStatusType.Complete
                && (a.Type == (int)Zalronia.Core.Modules.Skip.JobType.Collection || a.Type == (int)Zalronia.Core.Modules.Skip.JobType.Exchange)
                && a.Date >= dates.OverallStartDate && a.Date < dates.OverallEndDate);

            if (!string.IsNullOrEmpty(param.ProductType))
            {
                var productType = param.ProductType.ToLower();
                // Resolves the requested code to its alias list; for example "RO" becomes
                // roroTypes, while an unknown code becomes a list holding just itself.
                var productTypes = skipTypes.Contains(productType) ? skipTypes : roroTypes.Contains(productType) ? roroTypes : new List<string> { productType };
                // Uses the job's own product when it has one and the order's product otherwise,
                // the same fallback the projection below applies.
                jobs = jobs.Where(a => productTypes.Contains((a.Product != null ? a.Product.ProductType.Code : a.SkipOrder.Product.ProductType.Code).ToLower()));
            }

            // The segment description and waste type code come from per-row subqueries and are
            // null when nothing matches. ToList runs the query once, and all grouping after it
            // works on this in-memory list.
            var baseData = jobs.Select(a => new BaseData
            {
                Type = a.Type,
                Price = a.Type == (int)Zalronia.Core.Modules.Skip.JobType.Exchange ? a.ExchangePrice : a.CollectionPrice,
                JobDate = a.Date.Value,
                ProductTypeCode = a.Product != null ? a.Product.ProductType.Code : a.SkipOrder.Product.ProductType.Code,
                ProductTypeDescription = a.Product != null ? a.Product.ProductType.Description : a.SkipOrder.Product.ProductType.Description,
                AccountSegmentDescription = dc.AccountSegments.Where(s => s.Id == a.SkipOrder.Account.AccountSegmentId).Select(s => s.Description).FirstOrDefault(),
                OutletLocationCode = a.SkipOrder.Outlet.Location.Code,
                OutletLocationDescription = a.SkipOrder.Outlet.Location.Description,
                AccountNo = a.SkipOrder.Account.AccountNo,
                AccountName = a.SkipOrder.Account.Name,
                AddressNo = a.SkipOrder.Address.AddressNo,
                AddressName = a.SkipOrder.DeliveryAddressName,
                AddressLine1 = a.SkipOrder.DeliveryAddressLine1,
                AddressPostcode = a.SkipOrder.DeliveryAddressPostcode,
                TicketNo = a.TicketNo,
                ProductCode = a.Product != null ? a.Product.Code : a.SkipOrder.Product.Code,
                WasteTypeCode = dc.Products.Where(p => p.Id == a.WasteTypeId).Select(p => p.Code).FirstOrDefault(),
                OutletCode = a.SkipOrder.Outlet.Code
            }).ToList();

            var result = new CollectedSkipAnalysisBase { Base = baseData };
            // Main groups are segment or location descriptions, with null gathered under the empty
            // string. Sorting by name puts that unnamed group first.
            result.GroupTotals = baseData.GroupBy(a => (param.IsAccountSegment ? a.AccountSegmentDescription : a.OutletLocationDescription) ?? "")
                .Select(g => GetTotals(g.Key, g.ToList(), dates)).OrderBy(a => a.Group).ToList();
            // Overall totals over every row, labelled "Total"; these feed the percentages in
            // GetCollectedSkipAnalysis.
            result.Totals = GetTotals("Total", baseData, dates);
            return result;
        }

        /// <summary>
        /// Entry point. When exactly one grouping flag is set, it derives the windows from
        /// _fromDate and _toDate, runs the base query and builds one row per main group and product
        /// type description. Otherwise it returns an empty result whose lists are null.
        /// </summary>
        public static CollectedSkipAnalysisOut GetCollectedSkipAnalysis(DateTime _fromDate, DateTime _toDate, SalesHelper.CollectedSkipAnalysisParam param, ZalroniaDataContext dc)
        {
            var returnData = new CollectedSkipAnalysisOut();

            if (param.IsAccountSegment != param.IsLocation)
            {
                // AddMonths handles the year rollover: a _fromDate in January gives a
                // lastMonthDate in December of the year before, and LastMonthStart and
                // LastMonthEnd follow from it.
                var lastMonthDate = _fromDate.AddMonths(-1);

                // Writing into param.Dates shares the windows with GetCollectedSkipAnalysisBase
                // and GetTotals, which read them from there. LastMonthEnd is the first of
                // _fromDate's month, so last month is a whole calendar month, while this month
                // runs from that same first day up to _toDate.
                param.Dates = new CollectedSkipAnalysisDates
                {
                    OverallEndDate = _toDate,
                    LastDay = _fromDate.AddDays(-1),

                    ThisMonthStart = new DateTime(_fromDate.Year, _fromDate.Month, 1),
                    LastMonthStart = new DateTime(lastMonthDate.Year, lastMonthDate.Month, 1),
                    LastMonthEnd = new DateTime(lastMonthDate.Year, lastMonthDate.Month, 1).AddMonths(1)
                };

                var query = GetCollectedSkipAnalysisBase(param, dc);
                // Rows are regrouped at a finer level than GroupTotals, one per main group and
                // product type description, with the same three windows as GetTotals and null keys
                // turned into the empty string.
                var baseData = query.Base.ToList();

                // Each percent is the row's count or revenue divided by the overall total for that
                // window, times 100, then rounded to a whole number with halves away from zero: 3
                // of 8 bins gives 37.5, shown as 38. A zero numerator or total gives 0. Rows are
                // sorted by main group only; within a group, rows keep the order in which their
                // product types first appear.
                var rows = baseData.GroupBy(a => new { Grouping1 = param.IsAccountSegment ? a.AccountSegmentDescription : param.IsLocation ? a.OutletLocationDescription : "", Grouping2 = a.ProductTypeDescription })
                    .Select(g => new
                    {
                        Group = g.Key.Grouping1 ?? "",
                        Group2 = g.Key.Grouping2 ?? "",

                        LastDay = g.Where(a => a.JobDate.Date == param.Dates.LastDay),
                        ThisMonth = g.Where(a => a.JobDate >= param.Dates.ThisMonthStart && a.JobDate < param.Dates.ThisMonthEnd),
                        LastMonth = g.Where(a => a.JobDate >= param.Dates.LastMonthStart && a.JobDate < param.Dates.LastMonthEnd)
                    })
                    .Select(h =>
                    new
                    {
                        h.Group,
                        Group2 = h.Group2,

                        LastDayCount = Convert.ToDecimal(h.LastDay.Count()),
                        LastDayPrice = h.LastDay.Sum(a => a.Price.GetValueOrDefault()),

                        ThisMonthCount = Convert.ToDecimal(h.ThisMonth.Count()),
                        ThisMonthPrice = h.ThisMonth.Sum(a => a.Price.GetValueOrDefault()),

                        LastMonthCount = Convert.ToDecimal(h.LastMonth.Count()),
                        LastMonthPrice = h.LastMonth.Sum(a => a.Price.GetValueOrDefault()),
                    }
                )
                    .Select(x => new CollectedSkipAnalysisRow
                    {
                        Group = x.Group,
                        Group2 = x.Group2,

                        BinsCollected_LastDay_Volume = x.LastDayCount,
                        BinsCollected_ThisMonth_Volume = x.ThisMonthCount,
                        BinsCollected_LastMonth_Volume = x.LastMonthCount,

                        BinsCollected_LastDay_Percent = Math.Round(x.LastDayCount != 0 && query.Totals.BinsCollected_LastDay != 0 ? x.LastDayCount / query.Totals.BinsCollected_LastDay * 100 : 0, 0, MidpointRounding.AwayFromZero),
                        BinsCollected_ThisMonth_Percent = Math.Round(x.ThisMonthCount != 0 && query.Totals.BinsCollected_ThisMonth != 0 ? x.ThisMonthCount / query.Totals.BinsCollected_ThisMonth * 100 : 0, 0, MidpointRounding.AwayFromZero),
                        BinsCollected_LastMonth_Percent = Math.Round(x.LastMonthCount != 0 && query.Totals.BinsCollected_LastMonth != 0 ? x.LastMonthCount / query.Totals.BinsCollected_LastMonth * 100 : 0, 0, MidpointRounding.AwayFromZero),


                        AvgSellingPrice_LastDay_Volume = x.LastDayPrice != 0 && x.LastDayCount != 0 ? x.LastDayPrice / x.LastDayCount : 0,
                        AvgSellingPrice_ThisMonth_Volume = x.ThisMonthPrice != 0 && x.ThisMonthCount != 0 ? x.ThisMonthPrice / x.ThisMonthCount : 0,
                        AvgSellingPrice_LastMonth_Volume = x.LastMonthPrice != 0 && x.LastMonthCount != 0 ? x.LastMonthPrice / x.LastMonthCount : 0,


                        EstRevenue_LastDay_Volume = x.LastDayPrice,
                        EstRevenue_ThisMonth_Volume = x.ThisMonthPrice,
                        EstRevenue_LastMonth_Volume = x.LastMonthPrice,

                        EstRevenue_LastDay_Percent = Math.Round(x.LastDayPrice != 0 && query.Totals.EstRevenue_LastDay != 0 ? x.LastDayPrice / query.Totals.EstRevenue_LastDay * 100 : 0, 0, MidpointRounding.AwayFromZero),
                        EstRevenue_ThisMonth_Percent = Math.Round(x.ThisMonthPrice != 0 && query.Totals.EstRevenue_ThisMonth != 0 ? x.ThisMonthPrice / query.Totals.EstRevenue_ThisMonth * 100 : 0, 0, MidpointRounding.AwayFromZero),
                        EstRevenue_LastMonth_Percent = Math.Round(x.LastMonthPrice != 0 && query.Totals.EstRevenue_LastMonth != 0 ? x.LastMonthPrice / query.Totals.EstRevenue_LastMonth * 100 : 0, 0, MidpointRounding.AwayFromZero),
                    })
                    .OrderBy(x => x.Group).ToList();

                // Passed through unchanged so group and overall totals can be shown beside the
                // rows.
                returnData.GroupedTotals = query.GroupTotals;
                returnData.Totals = query.Totals;

                returnData.Rows = rows;
            }

            // Still empty when the two grouping flags were equal.
            return returnData;
        }
    }
}
