/*
 * Splits chart items into several charts, largest values first, so each chart shows the same
 * number of entries. When a split is needed, the page size is shrunk to the smallest size above
 * two that still gives the same chart count, and the last chart is padded with empty items. A null
 * list, or one that fits in a single chart, comes back as one chart around the original list.
 */
using System.Linq;
using Zalronia.Core.Charts;
using System.Collections.Generic;
using System;

namespace Zalronia.Reporting.Modules.Skip
{
    public class WasteDataSplittingHelper
    {

        public static List<Chart> GetSplitChartData(List<Chart.ItemData> chartItems, int maxItems)
        {
            List<Chart> chartsData = new List<Chart>();

            // Zero or a negative limit falls back to eight items per chart.
            if (maxItems <= 0)
                maxItems = 8;
            bool splitSuccessful = false;

            if (chartItems != null && chartItems.Count > maxItems)
            {
                var dataList = chartItems.OrderByDescending(o => o.Value).ToList();

                int chartCount = Math.DivRem(dataList.Count, maxItems, out int rem);

                // finalChart is the ceiling of Count / maxItems; for example, 19 items at 8 per
                // chart give 2 remainder 3, so 3 charts.
                int finalChart = chartCount;
                if (rem > 0)
                {
                    if (finalChart * maxItems < dataList.Count)
                    {
                        finalChart++;
                    }
                }

                // An exact division, such as 16 items at 8 per chart, already fills every chart,
                // so the size is not reduced.
                if (rem > 0)
                {

                    // Each smaller size is tried while it still yields finalChart charts: 19 items
                    // give 7 per chart as 3 charts, but 6 per chart would need 4, so 7 is kept.
                    int bestItemsPerChart = -1;

                    int candidateItems = maxItems - 1;

                    bool searching = true;
                    while (searching)
                    {
                        int candidateCount = Math.DivRem(dataList.Count, candidateItems, out int candidateRem);
                        int candidateCharts = candidateCount;
                        if (candidateRem > 0)
                        {
                            if (candidateCount * candidateItems < dataList.Count)
                            {
                                candidateCharts++;
                            }
                        }

                        // Stopping above two keeps at least three items per chart.
                        if (candidateCharts == finalChart && candidateItems <= maxItems && candidateItems > 2)
                        {
                            searching = true;

                            bestItemsPerChart = candidateItems;

                            candidateItems -= 1;
                        }
                        else
                        {
                            searching = false;
                        }
                    }

                    if (bestItemsPerChart > 0)
                    {
                        maxItems = bestItemsPerChart;
                    }
                }


                var finalDataArray = dataList.ToArray();


                for (int chartIndex = 0; chartIndex < finalChart; chartIndex++)
                {

                    var chart = new Chart();
                    chart.Data = new List<Chart.ItemData>();

                    for (int itemIndex = 0; itemIndex < maxItems; itemIndex++)
                    {
                        try
                        {
                            // Indexes past the end of the array throw, and that exception leads to
                            // the padding branch below.
                            var index = (chartIndex * maxItems) + itemIndex;
                            var itemData = finalDataArray[index];

                            chart.Data.Add(itemData);
                        }
                        catch
                        {
                            // An item with a null Name and Value fills the slot, so the last chart
                            // keeps the chart size; in the 7-per-chart case it gets 5 real and 2
                            // empty items.
                            Chart.ItemData emptyItem = new Chart.ItemData();
                            emptyItem.Name = null;
                            emptyItem.Value = null;

                            try
                            {
                                chart.Data.Add(emptyItem);
                            }
                            catch
                            {
                            }
                        }
                    }

                    chartsData.Add(chart);
                }

                splitSuccessful = true;
            }

            if (!splitSuccessful)
            {
                var chart = new Chart();
                // The caller's list object itself becomes Data, including when it is null.
                chart.Data = chartItems;
                chartsData.Add(chart);
            }

            return chartsData;
        }

    }
}
