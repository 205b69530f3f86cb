/*
 * Renders pie and column charts with the ASP.NET chart control and turns them into iTextSharp
 * images for PDF output. Each public generator builds one series and a new Chart, then calls
 * GenerateChart, which adds the chart area through MSPopulateDefaultChart, the title and the
 * series; only after that call can ChartAreas[0] be styled. The chart is saved to a memory stream,
 * read back into a GDI+ bitmap and wrapped with Image.GetInstance while the stream is still open.
 * ItemData holds one pie slice: its legend and tooltip name, its value and its fill colour.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.DataVisualization.Charting;
using System.Web.UI.WebControls;
using iTextSharp.text;
using FenbeNia;
using Image = iTextSharp.text.Image;

namespace Zalronia.Reporting
{
    public class ItemData
    {
        public string Name { get; set; }

        public decimal Value { get; set; }

        public System.Drawing.Color Colour { get; set; }
    }

    public class ItextHelper
    {
        /// <summary>
        /// Slices follow the list order of pieData. A null width or height keeps the control's
        /// default size. The legend is built here only when showLegend is true, because
        /// GenerateChart is called with its own legend switch off; the two optional legend settings
        /// apply only when given.
        /// </summary>
        public static Image GenerateITextPie(List<ItemData> pieData, string title, int? width, int? height, bool showLegend, System.Web.UI.DataVisualization.Charting.Docking legendPosition, bool showLabels, int? autoFitMinFontSize = null, int? textWrapThreshold = null)
        {
            Series seriesPoints = new Series(title)
            {
                ChartType = SeriesChartType.Pie,
                LegendText = "point",
                CustomProperties = "MinimumRelativePieSize = 70"
            };

            var series = new List<Series>();

            Chart pieChart = new Chart();
            pieChart.AntiAliasing = AntiAliasingStyles.All;
            if (showLegend)
            {
                pieChart.Legends.Add(new Legend("1"));
                pieChart.Legends[0].BorderColor = System.Drawing.Color.LightGray;
                pieChart.Legends[0].BorderWidth = 0;
                pieChart.Legends[0].Alignment = System.Drawing.StringAlignment.Center;
                pieChart.Legends[0].Docking = legendPosition;
                if (textWrapThreshold != null)
                {
                    pieChart.Legends[0].TextWrapThreshold = textWrapThreshold.Value;
                }
                if (autoFitMinFontSize != null)
                {
                    pieChart.Legends[0].IsTextAutoFit = true;
                    pieChart.Legends[0].AutoFitMinFontSize = autoFitMinFontSize.Value;
                }
            }

            foreach (var d in pieData)
            {
                // Each value is stored as both X and Y: Y sizes the slice and X feeds the percent
                // label set below.
                seriesPoints.Points.AddXY(d.Value, d.Value);
                seriesPoints.Points[seriesPoints.Points.Count - 1].ToolTip = d.Name;
                seriesPoints.Points[seriesPoints.Points.Count - 1].LegendText = d.Name;
                seriesPoints.Points[seriesPoints.Points.Count - 1].Color = d.Colour;
                if (showLabels)
                {
                    // Every point added so far is revisited on each pass, so once the last item is
                    // in, all points carry a label.
                    for (int i = 0; i < seriesPoints.Points.Count; i++)
                    {
                        // Shows the X value with two decimals and a percent sign, so 12.5 gives
                        // 12.50%; the value is shown as given, not divided by the total.
                        seriesPoints.Points[i].AxisLabel =
                            string.Format("{0:F}%", seriesPoints.Points[i].XValue);
                        // Slices under 1 get no label, slices from 1 up to but not including 3 get
                        // an outside label with a black leader line, and larger ones keep the
                        // default style; for example 0.5 is hidden, 2 goes outside and 10 keeps
                        // the default.
                        if (seriesPoints.Points[i].YValues[0] < 1)
                        {
                            seriesPoints.Points[i]["PieLabelStyle"] = "Disabled";
                        }
                        else if (seriesPoints.Points[i].YValues[0] < 3)
                        {
                            seriesPoints.Points[i]["PieLabelStyle"] = "Outside";
                            seriesPoints.Points[i]["PieLineColor"] = "Black";
                        }
                    }
                }
            }

            series.Add(seriesPoints);

            // Must run before ChartAreas[0] is used below, since the chart has no area until
            // GenerateChart adds one; the Ivory background set there is then replaced with white.
            ItextHelper.GenerateChart(pieChart, title, "", "", series, false, showLabels);

            pieChart.ChartAreas[0].BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            pieChart.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            if (width != null)
                pieChart.Width = Unit.Pixel(width.Value);
            if (height != null)
                pieChart.Height = Unit.Pixel(height.Value);
            System.Drawing.Image pieChartImage;
            Image retVal = null;
            using (var ms = new MemoryStream())
            {
                // The bitmap and the iText image are both made inside the using block, because a
                // GDI+ bitmap read from a stream needs that stream open while it is used.
                pieChart.SaveImage(ms);
                pieChartImage = new System.Drawing.Bitmap(ms);
                retVal = Image.GetInstance(pieChartImage, BaseColor.RED);
            }

            return retVal;
        }

        /// <summary>
        /// Adds the default chart area, axis titles, chart title and the given series in list
        /// order. The label settings touch only the first series, so they need dataSeries to be
        /// non-empty; the label format shows each Y value with two decimals and a percent sign.
        /// </summary>
        public static void GenerateChart(Chart chart, string title, string xTitle, string yTitle, List<Series> dataSeries, bool enableLegend, bool showLabels)
        {
            MSPopulateDefaultChart(chart);
            chart.ChartAreas[0].AxisX.Title = xTitle;
            chart.ChartAreas[0].AxisY.Title = yTitle;
            chart.Titles.Add(title);
            dataSeries.ForEach(i => chart.Series.Add(i));

            if (showLabels)
            {
                chart.Series[0].IsValueShownAsLabel = true;
                chart.Series[0].Font = new System.Drawing.Font("Arial", 6.0F);
                chart.Series[0].LabelFormat = "{0:F2}%";
                chart.Series[0].BorderWidth = 1;
                chart.Series[0].BorderDashStyle = ChartDashStyle.Solid;
                chart.Series[0].BorderColor = System.Drawing.Color.FromArgb(200, 200, 200, 200);
            }
            if (enableLegend)
            {
                chart.Legends.Add(new Legend("1"));
                chart.Legends[0].BorderColor = System.Drawing.Color.LightGray;
                chart.Legends[0].BorderWidth = 1;
                chart.Legends[0].Docking = Docking.Bottom;
            }
        }

        public static Image GenerateColumnChart(List<KeyValuePair<string, decimal>> barData, string title, string xtitle, string ytitle, int width, int height, string format = "")
        {
            var series = new List<Series>();

            Series seriesPoints = new Series(title)
            {
                ChartType = SeriesChartType.Column,
                LegendText = "point",
                Color = System.Drawing.Color.FromArgb(75, 178, 197)
            };


            Chart barChart = new Chart();
            barChart.RenderType = RenderType.ImageTag;
            barChart.AntiAliasing = AntiAliasingStyles.All;
            barChart.TextAntiAliasingQuality = TextAntiAliasingQuality.High;
            seriesPoints.XValueType = ChartValueType.String;
            seriesPoints.YValueType = ChartValueType.Int32;

            // Each category label is the key, a space, then the value run through format: with the
            // default empty format the label is the key plus a trailing space, and with "{0}" a
            // key Jan and value 5 give "Jan 5".
            barData.ForEach(i => seriesPoints.Points.AddXY(i.Key + " " + string.Format(format, i.Value), i.Value));

            series.Add(seriesPoints);

            ItextHelper.GenerateChart(barChart, title, xtitle, ytitle, series, false, false);

            barChart.ChartAreas[0].BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            barChart.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            barChart.Width = Unit.Pixel(width);
            barChart.Height = Unit.Pixel(height);
            // Interval 1 puts a label under every column, and the -45 degree angle keeps long
            // category labels from overlapping.
            barChart.ChartAreas[0].AxisX.LabelStyle.Angle = -45;
            barChart.ChartAreas[0].AxisX.Interval = 1;

            Image temp = null;
            System.Drawing.Image barChartImage;
            using (var ms = new MemoryStream())
            {
                barChart.SaveImage(ms);
                barChartImage = new System.Drawing.Bitmap(ms);
                temp = iTextSharp.text.Image.GetInstance(barChartImage, BaseColor.RED);                
            }
            return temp;
        }

        /// <summary>
        /// Adds the chart's only area; callers index ChartAreas[0] and rely on this having run
        /// exactly once.
        /// </summary>
        private static void MSPopulateDefaultChart(Chart chart)
        {

            ChartArea chartArea = new ChartArea();
            chartArea.BackColor = System.Drawing.Color.Ivory;
            chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chart.ChartAreas.Add(chartArea);
        }
    }
}
