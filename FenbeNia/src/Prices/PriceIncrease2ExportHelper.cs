/*
 * Builds a CSV of completed price increase runs and sends it as a download. ExportCompletedRuns
 * fetches and sorts the entries, then picks a section writer for each run by the entry's type and
 * target. Each writer adds a title and heading row through AppendSectionHeader, then one row per
 * item from GetRunItems. Sections are separated by two empty records, and the finished CSV is
 * written to the response.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using System;
using System.Linq;
using System.Text;
using System.Web;

namespace FenbeNia.Prices
{
    public partial class PriceIncrease2ExportHelper
    {
        public static void ExportCompletedRuns(HttpContext context, DateTime? fromDate, string type, string targetType, string user, ZalroniaDataContext dc)
        {
            // The date is passed as a short date string in the current culture, or as an empty
            // string when absent. Entries are grouped by type and target and then listed by start
            // date.
            var priceRuns = PriceIncrease2Helper.GetPriceEntries(fromDate.HasValue
                ? fromDate.Value.ToShortDateString()
                : "",
                null,
                type, targetType, false, true, user, dc).OrderBy(a => a.Type).ThenBy(a => a.TargetType).ThenBy(a => a.StartDate);

            var csv = new CsvBuilder();

            foreach (var priceRun in priceRuns)
            {
                // Entries without an Id are left out of the file.
                if (priceRun.Id != null)
                {
                    // Type and target are compared in lower case, so matching ignores case. A
                    // "zone rate" entry uses its layout whatever its target, and any other
                    // combination falls to the standard price change layout.
                    string entryType = priceRun.Type.ToLower();
                    string entryTargetType = priceRun.TargetType.ToLower();

                    foreach (var run in priceRun.Runs)
                    {
                        if (entryType == "skip" && entryTargetType == "order")
                        {
                            AppendSkipOrderItems(csv, priceRun.Id.Value, run.Id, true, dc);
                        }
                        else if (entryType == "trade" && entryTargetType == "order")
                        {
                            AppendTradeOrderItems(csv, priceRun.Id.Value, run.Id, true, dc);
                        }
                        else if (entryType == "material" && entryTargetType == "order")
                        {
                            AppendMaterialOrderItems(csv, priceRun.Id.Value, run.Id, true, dc);
                        }
                        else if (entryType == "zone rate")
                        {
                            AppendZoneRateItems(csv, priceRun.Id.Value, run.Id, true, dc);
                        }
                        else
                        {
                            AppendStandardItems(csv, priceRun.Id.Value, run.Id, true, dc);
                        }

                        // Two empty records leave a gap before the next run's section.
                        csv.AppendRecord("");
                        csv.AppendRecord("");
                    }
                }
            }

            // Clearing first drops anything already buffered, so the download holds only the CSV.
            // The file name embeds the current time in the culture's default format.
            context.Response.Clear();
            context.Response.AddHeader("Content-Disposition", String.Format("attachment; filename=\"CompletedPriceIncreaseRuns-{0}.csv\"", DateTime.Now.ToString()));

            // Text is encoded with code page 1252, so characters outside it are not kept.
            context.Response.ContentEncoding = System.Text.Encoding.GetEncoding(1252);
            context.Response.ContentType = "text/csv";
            context.Response.Write(csv.ToString());
            // Response.End stops the request after sending, so nothing after this call runs.
            context.Response.End();
        }

        /// <summary>
        /// The undeleted items one run (runStamp) of a price update entry changed, in the order
        /// they were logged.
        /// </summary>
        private static System.Collections.Generic.List<PriceUpdate2RunItem> GetRunItems(int priceUpdateId, string runStamp, ZalroniaDataContext dc)
        {
            // ToList runs the query once, before any row is written.
            return dc.PriceUpdate2RunItems.Where(a => a.PriceUpdate2Id == priceUpdateId && a.RunStamp == runStamp && !a.Deleted).OrderBy(a => a.Id).ToList();
        }

        /// <summary>
        /// Writes a section's title (with the run it is of, when showRun is set) and its headings.
        /// </summary>
        private static void AppendSectionHeader(CsvBuilder csv, string title, string runStamp, bool showRun, params object[] headings)
        {
            // With showRun set, the run stamp goes on the title row beside a "Run" label. The
            // headings then form a record of their own.
            if (showRun)
            {
                csv.AppendRecord(title, "Run", runStamp);
            }
            else
            {
                csv.AppendRecord(title);
            }
            csv.AppendRecord(headings);
        }

        /// <summary>
        /// Writes the order items of a run with the old and new values of each price the run
        /// changed on the order (values 1 to 11 in the order the run logs them).
        /// </summary>
        private static void AppendOrderValueItems(CsvBuilder csv, string title, int priceUpdateId, string runStamp, bool showRun, ZalroniaDataContext dc)
        {
            // The 27 headings line up one to one with the values below. OldPrice/NewPrice fill
            // pair 1, and OldPrice1 to OldPrice10 fill pairs 2 to 11.
            AppendSectionHeader(csv, title, runStamp, showRun, "Order No", "Order Id", "Change", "Reference",
                "Old 1", "New 1", "Old 2", "New 2", "Old 3", "New 3", "Old 4", "New 4", "Old 5", "New 5", "Old 6", "New 6",
                "Old 7", "New 7", "Old 8", "New 8", "Old 9", "New 9", "Old 10", "New 10", "Old 11", "New 11", "Price Band");
            foreach (var item in GetRunItems(priceUpdateId, runStamp, dc))
            {
                csv.AppendRecord(item.OrderNo, item.OrderId, item.UpdateType, item.Reference,
                    item.OldPrice, item.NewPrice, item.OldPrice1, item.NewPrice1, item.OldPrice2, item.NewPrice2, item.OldPrice3, item.NewPrice3,
                    item.OldPrice4, item.NewPrice4, item.OldPrice5, item.NewPrice5, item.OldPrice6, item.NewPrice6, item.OldPrice7, item.NewPrice7,
                    item.OldPrice8, item.NewPrice8, item.OldPrice9, item.NewPrice9, item.OldPrice10, item.NewPrice10, item.IsPriceBandItem ? "Yes" : "No");
            }
        }

        /// <summary>
        /// The skip, trade, material and zone rate writers share one layout and differ only in the
        /// section title.
        /// </summary>
        public static void AppendSkipOrderItems(CsvBuilder csv, int priceUpdateId, string runStamp, bool showRun, ZalroniaDataContext dc)
        {
            AppendOrderValueItems(csv, "Skip Orders", priceUpdateId, runStamp, showRun, dc);
        }

        public static void AppendTradeOrderItems(CsvBuilder csv, int priceUpdateId, string runStamp, bool showRun, ZalroniaDataContext dc)
        {
            AppendOrderValueItems(csv, "Trade Orders", priceUpdateId, runStamp, showRun, dc);
        }

        public static void AppendMaterialOrderItems(CsvBuilder csv, int priceUpdateId, string runStamp, bool showRun, ZalroniaDataContext dc)
        {
            AppendOrderValueItems(csv, "Material Orders", priceUpdateId, runStamp, showRun, dc);
        }

        public static void AppendZoneRateItems(CsvBuilder csv, int priceUpdateId, string runStamp, bool showRun, ZalroniaDataContext dc)
        {
            AppendOrderValueItems(csv, "Zone Rates", priceUpdateId, runStamp, showRun, dc);
        }

        /// <summary>
        /// Writes every item of a run with its old and new price and when it was applied and
        /// rolled back.
        /// </summary>
        public static void AppendStandardItems(CsvBuilder csv, int priceUpdateId, string runStamp, bool showRun, ZalroniaDataContext dc)
        {
            AppendSectionHeader(csv, "Price Changes", runStamp, showRun, "Order No", "Order Id", "Reference", "Reference 2", "Old Price", "New Price",
                "Applied", "Applied By", "Rolled Back", "Rolled Back By");
            foreach (var item in GetRunItems(priceUpdateId, runStamp, dc))
            {
                // The rolled-back date and user are passed only when RolledBackPrice is set; null
                // is passed otherwise.
                csv.AppendRecord(item.OrderNo, item.OrderId, item.Reference, item.Reference2, item.OldPrice, item.NewPrice,
                    item.Created, item.CreatedBy, item.RolledBackPrice ? item.RolledBackPriceDate : null, item.RolledBackPrice ? item.RolledBackPriceBy : null);
            }
        }

        /// <summary>
        /// Writes the skip order charges a run changed with their old and new price per unit,
        /// quantity and total.
        /// </summary>
        public static void AppendSkipOrderChargeItems(CsvBuilder csv, int priceUpdateId, string runStamp, bool showRun, ZalroniaDataContext dc)
        {
            // Unlike the order layouts, these rows are keyed by SkipOrderChargeId rather than by
            // order id.
            AppendSectionHeader(csv, "Skip Order Charges", runStamp, showRun, "Order No", "Charge Id", "Old PPU", "New PPU", "Old Qty", "New Qty", "Old Total", "New Total");
            foreach (var item in GetRunItems(priceUpdateId, runStamp, dc))
            {
                csv.AppendRecord(item.OrderNo, item.SkipOrderChargeId, item.OldPPU, item.NewPPU, item.OldQty, item.NewQty, item.OldTotal, item.NewTotal);
            }
        }
    }
}
