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
        /// <summary>
        /// Writes every completed run as a CSV download and ends the response. Runs are ordered by
        /// type, target type and start date.
        /// </summary>
        public static void ExportCompletedRuns(HttpContext context, DateTime? fromDate, string type, string targetType, string user, ZalroniaDataContext dc)
        {
            var priceRuns = PriceIncrease2Helper.GetPriceEntries(fromDate.HasValue
                ? fromDate.Value.ToShortDateString()
                : "",
                null,
                type, targetType, false, true, user, dc).OrderBy(a => a.Type).ThenBy(a => a.TargetType).ThenBy(a => a.StartDate);

            var csv = new CsvBuilder();

            foreach (var priceRun in priceRuns)
            {
                // Entries without an Id are skipped.
                if (priceRun.Id != null)
                {
                    string entryType = priceRun.Type.ToLower();
                    string entryTargetType = priceRun.TargetType.ToLower();

                    foreach (var run in priceRun.Runs)
                    {
                        // Types are compared in lower case. "zone rate" matches whatever the
                        // target type is, and any other type uses the standard layout.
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

                        // Two blank records separate one run from the next.
                        csv.AppendRecord("");
                        csv.AppendRecord("");
                    }
                }
            }

            context.Response.Clear();
            context.Response.AddHeader("Content-Disposition", String.Format("attachment; filename=\"CompletedPriceIncreaseRuns-{0}.csv\"", DateTime.Now.ToString()));

            context.Response.ContentEncoding = System.Text.Encoding.GetEncoding(1252);
            context.Response.ContentType = "text/csv";
            context.Response.Write(csv.ToString());
            // Response.End throws a ThreadAbortException to stop the request, so nothing after
            // this call runs.
            context.Response.End();
        }
    }
}
