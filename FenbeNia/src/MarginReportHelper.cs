/*
 * Builds margin reports for products, sites, site-and-product pairs and customer accounts.
 * GetMarginReportBegin composes two deferred queries: uninvoiced transaction items and invoice
 * items. Both apply the shared date, filter and margin rules. Each report method calls it and
 * groups the invoice items into GroupedHeaderOut rows with buy, sell and margin totals. It then
 * walks the date range in week, month, quarter or year steps, summing the margin of both item sets
 * inside each step. The result is two Chart series in ReportDataOut, invoiced margin first and
 * uninvoiced margin second.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data.Linq.SqlClient;
using System.Linq;
using System.Web;

using Zalronia.DataBase;
using Zalronia.Core;
using Zalronia.Core.Charts;

#endregion

namespace FenbeNia
{
	public partial class MarginReportHelper
	{
		/// <summary>
		/// Groups invoice lines by product. showFilter 1 keeps only products flagged WasteType,
		/// showFilter 2 only those flagged Container, and any other value keeps all. Unlike the
		/// other reports, a null marginFilter becomes 0 here. So the margin condition is always
		/// applied, and items with a negative margin are dropped.
		/// </summary>
		public static ReportDataOut GetProductMargin(DateTime? fromDate, DateTime? toDate, int? productId, decimal? marginFilter, bool? marginAboveBelow, string chartTimeScale, int showFilter, bool excludeInactiveAccs, ZalroniaDataContext dc)
		{
			var reportDataOut = new ReportDataOut();

			// Keeps the requested end, because toDate is reused inside the chart loop as the end
			// of each period.
			var holdingDate = toDate;
			var marginFilterValue = marginFilter ?? 0;
			// With no filter or a zero filter, the direction is forced to "at least", so 0 means
			// keep items whose margin is 0 or more.
			if (marginFilterValue == 0)
			{
				marginAboveBelow = true;
			}
			// Passes the non-null marginFilterValue, so GetMarginReportBegin always adds a margin
			// condition in this report.
			var supplierReportData = GetMarginReportBegin(fromDate, toDate, marginFilterValue, marginAboveBelow, null, productId, null, null, null, excludeInactiveAccs, dc);

			decimal overallTotal = 0;
			if (supplierReportData.Invoiced.Any())
				overallTotal = supplierReportData.Invoiced.Sum(ii => ii.TotalPrice ?? 0);

			// Each invoice line is paired with its product through a subquery on dc.Products; both
			// the showFilter test and the grouping read that product. Groups are keyed by product
			// id, code and description and ordered by description.
			var sites = supplierReportData.Invoiced.Select(d => new
				{
					InvoiceItem = d,
					Prod = dc.Products.Where(p => d.ProductId == p.Id).FirstOrDefault(),
				})
				.Where(d =>
							showFilter != 0 ?
							(showFilter == 1 ? d.Prod.WasteType :
							showFilter == 2 ? d.Prod.Container :
							true) :
							true)
				.GroupBy(ii => new { Id = ii.Prod.Id, Code = ii.Prod.Code, Description = ii.Prod.Description })
				.OrderBy(ti => ti.Key.Description);


			// ToList runs the grouped query here. Quantity is the number of invoice lines in the
			// group, and MarginTotal is sell less buy. For example, lines selling at 120 and 80
			// with buy totals 90 and 70 give SellTotal 200, BuyTotal 160 and MarginTotal 40.
			reportDataOut.Data = sites
				.Select(ii => new GroupedHeaderOut()
				{
					ProductId = ii.Key.Id,
					GroupedName = ii.Key.Code,
					GroupedName1 = ii.Key.Description,
					Quantity = ii.Count(),
					BuyTotal = ii.Sum(a => a.InvoiceItem.CHTotalPrice ?? 0),
					SellTotal = ii.Sum(a => a.InvoiceItem.TotalPrice ?? 0),
					MarginTotal = (ii.Sum(a => a.InvoiceItem.TotalPrice ?? 0)) - ii.Sum(a => a.InvoiceItem.CHTotalPrice ?? 0),
				}).ToList();

			// graphCost collects the invoiced margin of each period and graphChart the uninvoiced
			// margin.
			var graphChart = new List<Chart.ItemData>();
			var graphCost = new List<Chart.ItemData>();

				// Steps from fromDate to the saved end one period at a time. If either date is
				// null, or fromDate is not before the end (including a range whose two dates are
				// equal), the loop is skipped and both charts are empty.
				while (fromDate < holdingDate)
				{
					var dataPointCost = new Chart.ItemData();
					var dataPointChart = new Chart.ItemData();

					// Works out the inclusive last day of the period. A month starting on the 15th
					// ends on the 14th of the next month, and a week covers the start day plus six
					// more. Any unrecognised scale is treated as month.
					switch (chartTimeScale)
					{
						case "week":
							toDate = fromDate.Value.AddDays(6);
							break;
						case "month":
							toDate = fromDate.Value.AddMonths(1).AddDays(-1);
							break;
						case "quarter":
							toDate = fromDate.Value.AddMonths(3).AddDays(-1);
							break;
						case "year":
							toDate = fromDate.Value.AddYears(1).AddDays(-1);
							break;
						default:
							toDate = fromDate.Value.AddMonths(1).AddDays(-1);
							break;
					}

					// The last period is cut short at the requested end.
					if (toDate > holdingDate)
					{
						toDate = holdingDate;
					}

					// Labels both points the same way, always from the period's start. A week
					// shows "W/C " plus the week's first date from DateHelper, month and quarter
					// show name/year, and year shows the number.
					switch (chartTimeScale)
					{
						case "week":
							string weekString = "W/C " + DateHelper.FirstDateOfWeek(fromDate.Value.Year, DateHelper.GetWeekOfYear(fromDate.Value)).ToShortDateString();
							dataPointCost.Name = weekString;
							dataPointChart.Name = weekString;
							break;
						case "month":
							string monthName = DateHelper.GetMonth(fromDate.Value.Month) + "/" + fromDate.Value.Year;
							dataPointCost.Name = monthName;
							dataPointChart.Name = monthName;
							break;
						case "quarter":
							string quarterName = DateHelper.GetQuarterAsString(fromDate.Value.Month) + "/" + fromDate.Value.Year;
							dataPointCost.Name = quarterName;
							dataPointChart.Name = quarterName;
							break;
						case "year":
							string yearName = Convert.ToString(fromDate.Value.Year);
							dataPointCost.Name = yearName;
							dataPointChart.Name = yearName;
							break;
						default:
							string defaultName = DateHelper.GetMonth(fromDate.Value.Month) + "/" + fromDate.Value.Year;
							dataPointCost.Name = defaultName;
							dataPointChart.Name = defaultName;
							break;
					}

					// Uninvoiced margin for the period, by transaction time. The upper bound is
					// the day after the period end, exclusive, so the whole last day counts. These
					// Where clauses capture fromDate and toDate, so they must run (Any, Sum)
					// before the dates advance. Buy cost is CHUnitPrice times CHQuantity, falling
					// back to Quantity. For example, TotalPrice 50, CHUnitPrice 4, CHQuantity null
					// and Quantity 10 give 50 - 40 = 10.
					var purchases = supplierReportData.UnInvoiced
						.Where(ti => ti.Transaction.EventTimestamp >= fromDate && ti.Transaction.EventTimestamp < toDate.Value.AddDays(1));
					if (purchases != null && purchases.Any())
					{
						dataPointChart.Value = purchases
							.Sum(ti =>
								(ti.TotalPrice ?? 0) -
								((ti.CHUnitPrice ?? 0) *
								(ti.CHQuantity ?? ti.Quantity ?? 0))
							);
					}

					// Invoiced margin for the period by invoice date, as TotalPrice less
					// CHTotalPrice per line.
					var sales = supplierReportData.Invoiced
						.Where(ti => ti.Invoice.InvoiceDate >= fromDate && ti.Invoice.InvoiceDate < toDate.Value.AddDays(1));
					if (sales != null && sales.Any())
					{
						dataPointCost.Value = sales
							.Sum(ii => (ii.TotalPrice ?? 0) - (ii.CHTotalPrice ?? 0));
					}
					// A period with no items gets 0 rather than null, so every period has a point
					// in both series.
					if (!dataPointChart.Value.HasValue)
						dataPointChart.Value = 0;
					if (!dataPointCost.Value.HasValue)
						dataPointCost.Value = 0;

					graphCost.Add(dataPointCost);
					graphChart.Add(dataPointChart);

					// Moves to the next period start. This step matches the period end worked out
					// above (week +6 then +7, month end then +1 month), so periods neither overlap
					// nor leave gaps.
					switch (chartTimeScale)
					{
						case "week":
							fromDate = fromDate.Value.AddDays(7);
							break;
						case "month":
							fromDate = fromDate.Value.AddMonths(1);
							break;
						case "quarter":
							fromDate = fromDate.Value.AddMonths(3);
							break;
						case "year":
							fromDate = fromDate.Value.AddYears(1);
							break;
						default:
							fromDate = fromDate.Value.AddMonths(1);
							break;
					}
				}

			// Invoiced margin series first, uninvoiced second; all four reports in this class add
			// them in this order.
			reportDataOut.Charts.Add(new Chart { Data = graphCost });
			reportDataOut.Charts.Add(new Chart { Data = graphChart });

			return reportDataOut;
		}

		/// <summary>
		/// Groups invoice lines by account, collection address and area code, filtered by account
		/// and site where given. Here a null marginFilter stays null, so no margin condition is
		/// applied; only an explicit 0 is forced to the "at least" direction.
		/// </summary>
		public static ReportDataOut GetSiteMargin(DateTime? fromDate, DateTime? toDate, int? siteId, decimal? marginFilter, bool? marginAboveBelow, bool excludeInactiveAccs, string chartTimeScale, int? accountId, ZalroniaDataContext dc)
		{
			var reportDataOut = new ReportDataOut();

			var holdingDate = toDate;
			// Comparing a null marginFilter with 0 gives false, so only an explicit zero enters
			// this branch.
			if (marginFilter == 0)
			{
				marginAboveBelow = true;
			}
			var supplierReportData = GetMarginReportBegin(fromDate, toDate, marginFilter, marginAboveBelow, accountId, null, null, siteId, null, excludeInactiveAccs, dc);

			// The account code comes from the linked transaction, or "blank" when the invoice line
			// has no transaction item. The area code prefers the transaction item's, then the
			// address's area code, then an empty string. Rows are ordered by address name, then
			// area code.
			var sites = supplierReportData.Invoiced
				.GroupBy(ii => new
				{
					AccountCode = (ii.TransactionItem != null ? ii.TransactionItem.Transaction.AccountCode : "blank"),
					AccountName = ii.AccountName,
					AddressId = ii.AddressId,
					CollectionAddressName = ii.CollectionAddressName,
					AreaCode = ii.TransactionItem != null ? ii.TransactionItem.AreaCode :
														(ii.Address != null && ii.Address.AreaCode != null ? ii.Address.AreaCode.Code : ""),
				})
				.OrderBy(ti => ti.Key.CollectionAddressName).ThenBy(ti => ti.Key.AreaCode);

			// SiteId carries the address id. GroupedName to GroupedName3 hold account code,
			// account name, address name and area code.
			reportDataOut.Data = sites
				.Select(ii => new GroupedHeaderOut()
				{
					SiteId = ii.Key.AddressId,
					GroupedName = ii.Key.AccountCode,
					GroupedName1 = ii.Key.AccountName,
					GroupedName2 = ii.Key.CollectionAddressName,
					GroupedName3 = ii.Key.AreaCode,
					Quantity = ii.Count(),
					BuyTotal = ii.Sum(a => a.CHTotalPrice ?? 0),
					SellTotal = ii.Sum(a => a.TotalPrice ?? 0),
					MarginTotal = (ii.Sum(a => a.TotalPrice ?? 0)) - ii.Sum(a => a.CHTotalPrice ?? 0),
				}).ToList();

			// The list roles are swapped from GetProductMargin: graphChart receives the invoiced
			// points and graphCost the uninvoiced ones. They are also added to Charts in swapped
			// order, so the output order is the same.
			var graphChart = new List<Chart.ItemData>();
			var graphCost = new List<Chart.ItemData>();

			// Same period walk, labels and per-period sums as in GetProductMargin.
			while (fromDate < holdingDate)
			{
				var dataPointCost = new Chart.ItemData();
				var dataPointChart = new Chart.ItemData();

				switch (chartTimeScale)
				{
					case "week":
						toDate = fromDate.Value.AddDays(6);
						break;
					case "month":
						toDate = fromDate.Value.AddMonths(1).AddDays(-1);
						break;
					case "quarter":
						toDate = fromDate.Value.AddMonths(3).AddDays(-1);
						break;
					case "year":
						toDate = fromDate.Value.AddYears(1).AddDays(-1);
						break;
					default:
						toDate = fromDate.Value.AddMonths(1).AddDays(-1);
						break;
				}

				if (toDate > holdingDate)
				{
					toDate = holdingDate;
				}

				switch (chartTimeScale)
				{
					case "week":
						string weekString = "W/C " + DateHelper.FirstDateOfWeek(fromDate.Value.Year, DateHelper.GetWeekOfYear(fromDate.Value)).ToShortDateString();
						dataPointCost.Name = weekString;
						dataPointChart.Name = weekString;
						break;
					case "month":
						string monthName = DateHelper.GetMonth(fromDate.Value.Month) + "/" + fromDate.Value.Year;
						dataPointCost.Name = monthName;
						dataPointChart.Name = monthName;
						break;
					case "quarter":
						string quarterName = DateHelper.GetQuarterAsString(fromDate.Value.Month) + "/" + fromDate.Value.Year;
						dataPointCost.Name = quarterName;
						dataPointChart.Name = quarterName;
						break;
					case "year":
						string yearName = Convert.ToString(fromDate.Value.Year);
						dataPointCost.Name = yearName;
						dataPointChart.Name = yearName;
						break;
					default:
						string defaultName = DateHelper.GetMonth(fromDate.Value.Month) + "/" + fromDate.Value.Year;
						dataPointCost.Name = defaultName;
						dataPointChart.Name = defaultName;
						break;
				}

				var purchases = supplierReportData.UnInvoiced
					.Where(ti => ti.Transaction.EventTimestamp >= fromDate && ti.Transaction.EventTimestamp < toDate.Value.AddDays(1));
				if (purchases != null && purchases.Any())
				{
					dataPointChart.Value = purchases
						.Sum(ti =>
							(ti.TotalPrice ?? 0) -
							((ti.CHUnitPrice ?? 0) *
							(ti.CHQuantity ?? ti.Quantity ?? 0))
						);
				}

				var sales = supplierReportData.Invoiced
					.Where(ti => ti.Invoice.InvoiceDate >= fromDate && ti.Invoice.InvoiceDate < toDate.Value.AddDays(1));
				if (sales != null && sales.Any())
				{
					dataPointCost.Value = sales
						.Sum(ii => (ii.TotalPrice ?? 0) - (ii.CHTotalPrice ?? 0));
				}
				if (dataPointChart.Value == null)
					dataPointChart.Value = 0;
				if (dataPointCost.Value == null)
					dataPointCost.Value = 0;

				// dataPointCost holds the invoiced margin and goes to graphChart; dataPointChart
				// holds the uninvoiced margin and goes to graphCost.
				graphChart.Add(dataPointCost);
				graphCost.Add(dataPointChart);

				switch (chartTimeScale)
				{
					case "week":
						fromDate = fromDate.Value.AddDays(7);
						break;
					case "month":
						fromDate = fromDate.Value.AddMonths(1);
						break;
					case "quarter":
						fromDate = fromDate.Value.AddMonths(3);
						break;
					case "year":
						fromDate = fromDate.Value.AddYears(1);
						break;
					default:
						fromDate = fromDate.Value.AddMonths(1);
						break;
				}
			}

			// graphChart (invoiced) first, graphCost (uninvoiced) second.
			reportDataOut.Charts.Add(new Chart { Data = graphChart });
			reportDataOut.Charts.Add(new Chart { Data = graphCost });

			return reportDataOut;
		}

		/// <summary>
		/// Groups invoice lines by collection address, area code and product description. It passes
		/// the product, site and account filters through and treats the margin filter as
		/// GetSiteMargin does.
		/// </summary>
		public static ReportDataOut GetSiteAndProductMargin(DateTime? fromDate, DateTime? toDate, int? productId
			, int? siteId, decimal? marginFilter, bool? marginAboveBelow, bool excludeInactiveAccs, string chartTimeScale, int? accountId, ZalroniaDataContext dc)
		{
			var reportDataOut = new ReportDataOut();

			var holdingDate = toDate;
			if (marginFilter == 0)
			{
				marginAboveBelow = true;
			}
			var supplierReportData = GetMarginReportBegin(fromDate, toDate, marginFilter, marginAboveBelow, accountId, productId, null, siteId, null, excludeInactiveAccs, dc);

			// The address id is in the key too, so two sites with the same name remain separate
			// rows.
			var sites = supplierReportData.Invoiced
				.GroupBy(ii => new
				{
					CollectionAddressName = ii.CollectionAddressName,
					AddressId = ii.AddressId,
					AreaCode = ii.TransactionItem != null ? ii.TransactionItem.AreaCode :
														(ii.Address != null && ii.Address.AreaCode != null ? ii.Address.AreaCode.Code : ""),
					ProductDescription = ii.ProductDescription
				})
				.OrderBy(ti => ti.Key.CollectionAddressName).ThenBy(ti => ti.Key.AreaCode);

			// GroupedName is the address name, GroupedName1 the product description and
			// GroupedName2 the area code.
			reportDataOut.Data = sites
				.Select(ii => new GroupedHeaderOut()
				{
					SiteId = ii.Key.AddressId,
					GroupedName = ii.Key.CollectionAddressName,
					GroupedName2 = ii.Key.AreaCode,
					GroupedName1 = ii.Key.ProductDescription,
					Quantity = ii.Count(),
					BuyTotal = ii.Sum(a => a.CHTotalPrice),
					SellTotal = ii.Sum(a => a.TotalPrice ?? 0),
					MarginTotal = (ii.Sum(a => a.TotalPrice ?? 0)) - ii.Sum(a => a.CHTotalPrice ?? 0),
				}).ToList();

			var graphChart = new List<Chart.ItemData>();
			var graphCost = new List<Chart.ItemData>();

			while (fromDate < holdingDate)
			{
				var dataPointCost = new Chart.ItemData();
				var dataPointChart = new Chart.ItemData();

				switch (chartTimeScale)
				{
					case "week":
						toDate = fromDate.Value.AddDays(6);
						break;
					case "month":
						toDate = fromDate.Value.AddMonths(1).AddDays(-1);
						break;
					case "quarter":
						toDate = fromDate.Value.AddMonths(3).AddDays(-1);
						break;
					case "year":
						toDate = fromDate.Value.AddYears(1).AddDays(-1);
						break;
					default:
						toDate = fromDate.Value.AddMonths(1).AddDays(-1);
						break;
				}

				if (toDate > holdingDate)
				{
					toDate = holdingDate;
				}

				switch (chartTimeScale)
				{
					case "week":
						string weekString = "W/C " + DateHelper.FirstDateOfWeek(fromDate.Value.Year, DateHelper.GetWeekOfYear(fromDate.Value)).ToShortDateString();
						dataPointChart.Name = weekString;
						dataPointCost.Name = weekString;
						break;
					case "month":
						string monthName = DateHelper.GetMonth(fromDate.Value.Month) + "/" + fromDate.Value.Year;
						dataPointChart.Name = monthName;
						dataPointCost.Name = monthName;
						break;
					case "quarter":
						string quarterName = DateHelper.GetQuarterAsString(fromDate.Value.Month) + "/" + fromDate.Value.Year;
						dataPointChart.Name = quarterName;
						dataPointCost.Name = quarterName;
						break;
					case "year":
						string yearName = Convert.ToString(fromDate.Value.Year);
						dataPointChart.Name = yearName;
						dataPointCost.Name = yearName;
						break;
					default:
						string defaultName = DateHelper.GetMonth(fromDate.Value.Month) + "/" + fromDate.Value.Year;
						dataPointChart.Name = defaultName;
						dataPointCost.Name = defaultName;
						break;
				}

				// In this method dataPointCost holds the uninvoiced margin and dataPointChart the
				// invoiced one.
				var uninvoiced = supplierReportData.UnInvoiced
					.Where(ti => ti.Transaction.EventTimestamp >= fromDate && ti.Transaction.EventTimestamp < toDate.Value.AddDays(1));
				if (uninvoiced != null && uninvoiced.Any())
				{
					dataPointCost.Value = uninvoiced
						.Sum(ti =>
							(ti.TotalPrice ?? 0) -
							((ti.CHUnitPrice ?? 0) *
							(ti.CHQuantity ?? ti.Quantity ?? 0))
						);
				}

				var invoiced = supplierReportData.Invoiced
					.Where(ti => ti.Invoice.InvoiceDate >= fromDate && ti.Invoice.InvoiceDate < toDate.Value.AddDays(1));
				if (invoiced != null && invoiced.Any())
				{
					dataPointChart.Value = invoiced
					.Sum(ti => (ti.TotalPrice ?? 0) - (ti.CHTotalPrice ?? 0));
				}

				if (dataPointChart.Value == null)
					dataPointChart.Value = 0;
				if (dataPointCost.Value == null)
					dataPointCost.Value = 0;

				// graphCost gets the invoiced points and graphChart the uninvoiced ones, which
				// keeps the shared output order when they are added below.
				graphCost.Add(dataPointChart);
				graphChart.Add(dataPointCost);

				switch (chartTimeScale)
				{
					case "week":
						fromDate = fromDate.Value.AddDays(7);
						break;
					case "month":
						fromDate = fromDate.Value.AddMonths(1);
						break;
					case "quarter":
						fromDate = fromDate.Value.AddMonths(3);
						break;
					case "year":
						fromDate = fromDate.Value.AddYears(1);
						break;
					default:
						fromDate = fromDate.Value.AddMonths(1);
						break;
				}
			}

			reportDataOut.Charts.Add(new Chart { Data = graphCost });
			reportDataOut.Charts.Add(new Chart { Data = graphChart });

			return reportDataOut;
		}

		/// <summary>
		/// Groups invoice lines by the invoice's account, one row per account ordered by account
		/// number. The margin filter is treated as in GetSiteMargin. Quantity is not set, so it
		/// stays 0 in these rows.
		/// </summary>
		public static ReportDataOut GetCompanyMargin(DateTime? fromDate, DateTime? toDate, int? accountId, decimal? marginFilter, bool? marginAboveBelow, bool excludeInactiveAccs, string chartTimeScale, ZalroniaDataContext dc)
		{
			var reportDataOut = new ReportDataOut();

			var holdingDate = toDate;
			if (marginFilter == 0)
			{
				marginAboveBelow = true;
			}
			var supplierReportData = GetMarginReportBegin(fromDate, toDate, marginFilter, marginAboveBelow, accountId, null, null, null, null, excludeInactiveAccs, dc);

			// The account id is part of the key, so accounts sharing a number or name stay apart.
			var customers = supplierReportData.Invoiced
				.GroupBy(ii => new
				{
					AccountId = ii.Invoice.AccountId,
					AccountNo = ii.Invoice.Account.AccountNo,
					Name = ii.Invoice.Account.Name,
				})
				.OrderBy(ti => ti.Key.AccountNo);

			// GroupedId carries the account id; GroupedName1 and GroupedName2 hold the account
			// number and name.
			reportDataOut.Data = customers
				.Select(ii => new GroupedHeaderOut()
				{
					GroupedId = ii.Key.AccountId,
					GroupedName1 = ii.Key.AccountNo,
					GroupedName2 = ii.Key.Name,
					BuyTotal = ii.Sum(a => a.CHTotalPrice ?? 0),
					SellTotal = ii.Sum(a => a.TotalPrice ?? 0),
					MarginTotal = (ii.Sum(a => a.TotalPrice ?? 0)) - ii.Sum(a => a.CHTotalPrice ?? 0),
				}).ToList();

			var graphChart = new List<Chart.ItemData>();
			var graphCost = new List<Chart.ItemData>();

			// The chart walk and point roles match GetProductMargin: dataPointCost holds invoiced
			// margin and goes to graphCost.
			while (fromDate < holdingDate)
			{
				var dataPointCost = new Chart.ItemData();
				var dataPointChart = new Chart.ItemData();

				switch (chartTimeScale)
				{
					case "week":
						toDate = fromDate.Value.AddDays(6);
						break;
					case "month":
						toDate = fromDate.Value.AddMonths(1).AddDays(-1);
						break;
					case "quarter":
						toDate = fromDate.Value.AddMonths(3).AddDays(-1);
						break;
					case "year":
						toDate = fromDate.Value.AddYears(1).AddDays(-1);
						break;
					default:
						toDate = fromDate.Value.AddMonths(1).AddDays(-1);
						break;
				}

				if (toDate > holdingDate)
				{
					toDate = holdingDate;
				}

				switch (chartTimeScale)
				{
					case "week":
						string weekString = "W/C " + DateHelper.FirstDateOfWeek(fromDate.Value.Year, DateHelper.GetWeekOfYear(fromDate.Value)).ToShortDateString();
						dataPointCost.Name = weekString;
						dataPointChart.Name = weekString;
						break;
					case "month":
						string monthName = DateHelper.GetMonth(fromDate.Value.Month) + "/" + fromDate.Value.Year;
						dataPointCost.Name = monthName;
						dataPointChart.Name = monthName;
						break;
					case "quarter":
						string quarterName = DateHelper.GetQuarterAsString(fromDate.Value.Month) + "/" + fromDate.Value.Year;
						dataPointCost.Name = quarterName;
						dataPointChart.Name = quarterName;
						break;
					case "year":
						string yearName = Convert.ToString(fromDate.Value.Year);
						dataPointCost.Name = yearName;
						dataPointChart.Name = yearName;
						break;
					default:
						string defaultName = DateHelper.GetMonth(fromDate.Value.Month) + "/" + fromDate.Value.Year;
						dataPointCost.Name = defaultName;
						dataPointChart.Name = defaultName;
						break;
				}

				var purchases = supplierReportData.UnInvoiced
					.Where(ti => ti.Transaction.EventTimestamp >= fromDate && ti.Transaction.EventTimestamp < toDate.Value.AddDays(1));
				if (purchases != null && purchases.Any())
				{
					dataPointChart.Value = purchases
						.Sum(ti =>
							(ti.TotalPrice ?? 0) -
							((ti.CHUnitPrice ?? 0) *
							(ti.CHQuantity ?? ti.Quantity ?? 0))
						);
				}

				var sales = supplierReportData.Invoiced
					.Where(ti => ti.Invoice.InvoiceDate >= fromDate && ti.Invoice.InvoiceDate < toDate.Value.AddDays(1));
				if (sales != null && sales.Any())
				{
					dataPointCost.Value = sales
						.Sum(ii => (ii.TotalPrice ?? 0) - (ii.CHTotalPrice ?? 0));
				}

				if (dataPointCost.Value == null)
					dataPointCost.Value = 0;
				if (dataPointChart.Value == null)
					dataPointChart.Value = 0;
				graphCost.Add(dataPointCost);
				graphChart.Add(dataPointChart);

				switch (chartTimeScale)
				{
					case "week":
						fromDate = fromDate.Value.AddDays(7);
						break;
					case "month":
						fromDate = fromDate.Value.AddMonths(1);
						break;
					case "quarter":
						fromDate = fromDate.Value.AddMonths(3);
						break;
					case "year":
						fromDate = fromDate.Value.AddYears(1);
						break;
					default:
						fromDate = fromDate.Value.AddMonths(1);
						break;
				}
			}

			reportDataOut.Charts.Add(new Chart { Data = graphCost });
			reportDataOut.Charts.Add(new Chart { Data = graphChart });

			return reportDataOut;
		}

		/// <summary>
		/// The items the margin reports total: transaction items not yet invoiced, by transaction
		/// date, and invoice items, by invoice date, within the range and of the account, product,
		/// supplier (purchase supplier), site (outlet) and vehicle where given. With a margin
		/// filter only items whose margin (sell less buy) is at least the filter (marginAboveBelow
		/// true) or at most it (false) are kept; excludeInactiveAccs leaves out inactive accounts.
		/// Both queries are deferred.
		/// </summary>
		public static MarginReportData GetMarginReportBegin(DateTime? fromDate, DateTime? toDate, decimal? marginFilter, bool? marginAboveBelow, int? accountId, int? productId, int? supplierId, int? siteId, int? vehicleId, bool excludeInactiveAccs, ZalroniaDataContext dc)
		{
			// The end is moved to midnight after toDate's day and used exclusively, so items at
			// any time on the last day are included whatever time toDate carries. For example, an
			// end of 3pm on the 10th becomes midnight starting the 11th.
			DateTime? endDate = toDate.HasValue ? toDate.Value.Date.AddDays(1) : (DateTime?)null;

			// Uninvoiced means the item has no InvoiceId. Deleted items and items of deleted
			// transactions are left out. Each optional filter is written as "null or match", so an
			// absent argument drops that condition. Active != false also keeps accounts whose
			// Active is null.
			var uninvoiced = dc.TransactionItems.Where(ti => !ti.Deleted && !ti.Transaction.Deleted && ti.InvoiceId == null
				&& (fromDate == null || ti.Transaction.EventTimestamp >= fromDate)
				&& (endDate == null || ti.Transaction.EventTimestamp < endDate)
				&& (accountId == null || ti.Transaction.AccountId == accountId)
				&& (productId == null || ti.ProductId == productId)
				&& (supplierId == null || ti.PurchaseSupplierId == supplierId)
				&& (siteId == null || ti.OutletId == siteId)
				&& (vehicleId == null || ti.Transaction.VehicleId == vehicleId)
				&& (!excludeInactiveAccs || ti.Transaction.Account.Active != false));

			// Invoice lines are filtered by invoice date and invoice account, but supplier and
			// vehicle are matched through the linked transaction item.
			var invoiced = dc.InvoiceItems.Where(ii => !ii.Deleted && !ii.Invoice.Deleted
				&& (fromDate == null || ii.Invoice.InvoiceDate >= fromDate)
				&& (endDate == null || ii.Invoice.InvoiceDate < endDate)
				&& (accountId == null || ii.Invoice.AccountId == accountId)
				&& (productId == null || ii.ProductId == productId)
				&& (supplierId == null || ii.TransactionItem.PurchaseSupplierId == supplierId)
				&& (siteId == null || ii.OutletId == siteId)
				&& (vehicleId == null || ii.TransactionItem.Transaction.VehicleId == vehicleId)
				&& (!excludeInactiveAccs || ii.Invoice.Account.Active != false));

			// A null marginFilter adds no margin condition at all.
			if (marginFilter.HasValue)
			{
				// A null marginAboveBelow counts as true, so the filter keeps items at or above
				// the value. The uninvoiced margin uses unit price times quantity and the invoiced
				// one the stored CHTotalPrice, the same formulas the report methods use for their
				// chart sums.
				if (marginAboveBelow != false)
				{
					uninvoiced = uninvoiced.Where(ti => (ti.TotalPrice ?? 0) - (ti.CHUnitPrice ?? 0) * (ti.CHQuantity ?? ti.Quantity ?? 0) >= marginFilter);
					invoiced = invoiced.Where(ii => (ii.TotalPrice ?? 0) - (ii.CHTotalPrice ?? 0) >= marginFilter);
				}
				else
				{
					uninvoiced = uninvoiced.Where(ti => (ti.TotalPrice ?? 0) - (ti.CHUnitPrice ?? 0) * (ti.CHQuantity ?? ti.Quantity ?? 0) <= marginFilter);
					invoiced = invoiced.Where(ii => (ii.TotalPrice ?? 0) - (ii.CHTotalPrice ?? 0) <= marginFilter);
				}
			}

			// Both queries are still unexecuted; each report runs them when it groups or sums.
			return new MarginReportData(uninvoiced, invoiced);
		}

		/// <summary>
		/// Holds the two deferred queries so a report can run them several times: Invoiced once for
		/// the grouped rows and again per chart period, UnInvoiced per chart period.
		/// </summary>
		public class MarginReportData
		{
			public MarginReportData(IQueryable<TransactionItem> uninvoiced, IQueryable<InvoiceItem> invoiced)
			{
				UnInvoiced = uninvoiced;
				Invoiced = invoiced;
			}

			public IQueryable<TransactionItem> UnInvoiced { get; set; }
			public IQueryable<InvoiceItem> Invoiced { get; set; }
		}

		/// <summary>
		/// Output of one report: grouped rows in Data and, from the report methods here, two chart
		/// series in Charts. The constructor creates Charts empty, and Data stays null until a
		/// report sets it.
		/// </summary>
		public class ReportDataOut
		{
			public List<GroupedHeaderOut> Data { get; set; }
			public List<Chart> Charts;
			public ReportDataOut()
			{
				Charts = new List<Chart>();
			}
		}

		public class GroupedHeaderOut
		{
			/// <summary>
			/// Set to the account id by GetCompanyMargin.
			/// </summary>
			public int? GroupedId { get; set; }
			public int? ProductId { get; set; }
			public int? SiteId { get; set; }
			public int? SupplierId { get; set; }
			public decimal? marginFilter { get; set; }
			public string GroupedName { get; set; }
			public string GroupedName1 { get; set; }
			public string GroupedName2 { get; set; }
			public string GroupedName3 { get; set; }
			public string GroupedName4 { get; set; }
			public string EwcCode { get; set; }
			public decimal? BuyTotal { get; set; }
			public decimal? SellTotal { get; set; }
			/// <summary>
			/// Margin as a percentage of sell; sell 200 and buy 150 give (200 - 150) / 200 * 100 =
			/// 25. It returns 0 when sell is null or not positive, which also avoids dividing by
			/// zero. It also returns 0 when buy is null or the margin is zero or negative.
			/// </summary>
			public decimal? MarginPercentage
			{
				get
				{
					int hundred = 100;
					if (SellTotal != null && SellTotal > 0 && BuyTotal != null)
					{
						if (((SellTotal - BuyTotal) ?? 0) > 0)
						{
							var sellMinusBuy = SellTotal - BuyTotal;
							var divWithSell = sellMinusBuy / SellTotal;
							var multTotal = divWithSell * hundred;

							return multTotal;
						}
					}
					return (decimal)0;
				}
			}

			public decimal? MarginTotal { get; set; }
			/// <summary>
			/// The report methods store the count of invoice lines here, not a summed quantity.
			/// </summary>
			public Int64 Quantity { get; set; }
			public decimal? NetWeight { get; set; }
			public decimal? NetAvgWeight { get; set; }
			public decimal? GrossWeight { get; set; }
			public decimal? TareWeight { get; set; }
		}

		public class GraphProduct
		{
			public string Product { get; set; }
			public List<GraphDataPoint> DataPoints { get; set; }
		}

		public class GraphDataPoint
		{
			public DateTime Date { get; set; }
			public decimal? Week { get; set; }
			public decimal? Month { get; set; }
			public decimal? Quarter { get; set; }
			public decimal? Year { get; set; }
		}
	}
}
