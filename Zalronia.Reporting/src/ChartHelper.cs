/*
 * Draws pie, line and column charts with the System.Web charting control and converts each one to
 * an iTextSharp image for placing in PDFs. Each public image builder fills one series and hands
 * it, with titles, to the shared chart setup. It then whitens the backgrounds and renders the
 * chart through a memory stream into a bitmap. The shared setup is what adds the chart area, so it
 * must run before any access to ChartAreas[0]. The legend and series helpers can also be used on
 * charts a caller builds itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.DataVisualization.Charting;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using System.Drawing;
using Image = iTextSharp.text.Image;

namespace Zalronia.Reporting
{
    public class ChartHelper
    {
        /// <summary>
        /// Chart height, legend text wrap and the legend's minimum auto-fit font size are each
        /// applied only when given. Each point uses its value as both X and Y, the slice name as
        /// tooltip and legend text, and an optional HTML colour such as "#FF0000".
        /// </summary>
        public static Image GenerateITextPie(Core.Charts.Chart pie, string title, 
                                                int? autoFitMinFontSize = null, 
                                                int? textWrapThreshold = null,
                                                int? chartHeight = null)
        {
            // The title becomes the series name and "point" its legend text, following the
            // parameter order of CreateNewSeries.
            Series point = CreateNewSeries(title, "point", SeriesChartType.Pie);
            List<Series> dataSeries = new List<Series>();
            var myChart = new System.Web.UI.DataVisualization.Charting.Chart();
            // The legend is added here and the shared setup is later called with legends off, so
            // this legend named "1" is the only one and the settings below apply to it.
            myChart.Legends.Add(new Legend("1"));
            if (chartHeight.HasValue)
            {
                myChart.Height = chartHeight.Value;
                myChart.Legends[0].MaximumAutoSize = 60f;
            }

            myChart.Legends[0].BorderColor = Color.LightGray;
            myChart.Legends[0].BorderWidth = 1;
            myChart.Legends[0].Docking = Docking.Bottom;

            if (textWrapThreshold.HasValue)
            {
                myChart.Legends[0].TextWrapThreshold = textWrapThreshold.Value;
            }

            if (autoFitMinFontSize.HasValue)
            {
                myChart.Legends[0].IsTextAutoFit = true;
                myChart.Legends[0].AutoFitMinFontSize = autoFitMinFontSize.Value;
            }

            foreach (var dat in pie.Data)
            {
                point.Points.AddXY(dat.Value, dat.Value);
                point.Points[point.Points.Count - 1].ToolTip = dat.Name;
                point.Points[point.Points.Count - 1].LegendText = dat.Name;
                if (!string.IsNullOrWhiteSpace(dat.BackgroundColour))
                {
                    point.Points[point.Points.Count - 1].Color = ColorTranslator.FromHtml(dat.BackgroundColour);
                }
            }

            dataSeries.Add(point);

            // This call adds the chart area, so ChartAreas[0] below exists only after it. The
            // ivory area colour it sets is then overwritten with white.
            GenerateChart(myChart, title, "", "", dataSeries, false);

            myChart.ChartAreas[0].BackColor = Color.FromArgb(255, 255, 255);
            myChart.BackColor = Color.FromArgb(255, 255, 255);

            Image image2 = null;
            using(MemoryStream ms = new MemoryStream())
            {
                // The chart is rendered into memory, read back as a bitmap and wrapped as an
                // iTextSharp image, and the stream is disposed once the conversion is done.
                myChart.SaveImage(ms);
                System.Drawing.Image dotnetImg = new System.Drawing.Bitmap(ms);
                image2 = iTextSharp.text.Image.GetInstance(dotnetImg, BaseColor.RED);
            }
            return image2;
        }

        /// <summary>
        /// Applies the default area first, then sets the axis titles and the chart title only when
        /// they are non-empty, then adds every series in order. A legend named "1" is added only
        /// with enableLegend, so callers that set up their own legend, as the pie builder does,
        /// pass false.
        /// </summary>
        public static void GenerateChart(System.Web.UI.DataVisualization.Charting.Chart chart, string title, string xTitle, string yTitle, List<Series> dataSeries, bool enableLegend)
        {
            MSPopulateDefaultChart(chart);

            if (!string.IsNullOrEmpty(xTitle))
            {
                chart.ChartAreas[0].AxisX.Title = xTitle;
            }

            if (!string.IsNullOrEmpty(yTitle))
            {
                chart.ChartAreas[0].AxisY.Title = yTitle;
            }

            if (!string.IsNullOrEmpty(title))
            {
                chart.Titles.Add(title);
            }

            foreach (var series in dataSeries)
            {
                chart.Series.Add(series);
            }

            if (enableLegend)
            {
                chart.Legends.Add(new Legend("1"));
                chart.Legends[0].BorderColor = Color.LightGray;
                chart.Legends[0].BorderWidth = 1;
                chart.Legends[0].Docking = Docking.Bottom;
            }


        }


        /// <summary>
        /// Draws the values as a line series. Each X label is the name followed by the value in the
        /// current culture's currency format, so "Paper" and 12.5 give "Paper " plus 12.5 shown as
        /// currency. The image is 600 pixels wide.
        /// </summary>
        public static Image GenerateITextBar(Core.Charts.Chart bar, string title, string xtitle, string ytitle)
        {
            Series point = CreateNewSeries(title, "point", SeriesChartType.Line);
            List<Series> dataSeries = new List<Series>();
            var myChart = new System.Web.UI.DataVisualization.Charting.Chart();
            myChart.RenderType = RenderType.ImageTag;
            myChart.AntiAliasing = AntiAliasingStyles.All;
            myChart.TextAntiAliasingQuality = TextAntiAliasingQuality.High;
            point.XValueType = ChartValueType.String;
            point.YValueType = ChartValueType.Int32;
            foreach (var dat in bar.Data)
            {
                point.Points.AddXY(dat.Name + " " + string.Format("{0:C}", dat.Value), dat.Value);
            }

            dataSeries.Add(point);

            GenerateChart(myChart, title, xtitle, ytitle, dataSeries, false);

            myChart.ChartAreas[0].BackColor = Color.FromArgb(255, 255, 255);
            myChart.BackColor = Color.FromArgb(255, 255, 255);
            myChart.Width = 600;


            Image image2 = null;
            using (MemoryStream ms = new MemoryStream())
            {
                myChart.SaveImage(ms);
                System.Drawing.Image dotnetImg = new System.Drawing.Bitmap(ms);
                image2 = iTextSharp.text.Image.GetInstance(dotnetImg, BaseColor.RED);


            }

            return image2;
        }


        /// <summary>
        /// Each X label is the name, a space and the value run through format, so with the default
        /// empty format the label is just the name and a trailing space. isValueShownAsLabel prints
        /// each value on its column.
        /// </summary>
        public static Image GenerateColumnChart(Core.Charts.Chart bar, string title, string xtitle, string ytitle, string format = "", bool isValueShownAsLabel = false, int xInterval = 0)
        {
            Series point = CreateNewSeries(title, "point", SeriesChartType.Column);

            point.IsValueShownAsLabel = isValueShownAsLabel;

            List<Series> dataSeries = new List<Series>();
            var myChart = new System.Web.UI.DataVisualization.Charting.Chart();
            myChart.RenderType = RenderType.ImageTag;
            myChart.AntiAliasing = AntiAliasingStyles.All;
            myChart.TextAntiAliasingQuality = TextAntiAliasingQuality.High;
            point.XValueType = ChartValueType.String;
            point.YValueType = ChartValueType.Int32;

            foreach (var dat in bar.Data)
                point.Points.AddXY(dat.Name + " " + string.Format(format, dat.Value), dat.Value);

            dataSeries.Add(point);

            GenerateChart(myChart, title, xtitle, ytitle, dataSeries, false);

            myChart.ChartAreas[0].BackColor = Color.FromArgb(255, 255, 255);
            // The Y axis tops out at the sum of all values, with nulls counted as 0, so each
            // column reads as its share of the total: values 30 and 70 give a maximum of 100.
            myChart.ChartAreas[0].AxisY.Maximum = Convert.ToDouble(bar.Data.Select(a => a.Value ?? 0).Sum());

            // A non-zero interval fixes label spacing and tilts labels by -50 degrees, while 0
            // leaves both to the control.
            if (xInterval != 0)
            {
                myChart.ChartAreas[0].AxisX.Interval = xInterval;
                myChart.ChartAreas[0].AxisX.LabelStyle.Angle = -50;
            }
            myChart.BackColor = Color.FromArgb(255, 255, 255);
            myChart.Width = 600;


            Image image2 = null;
            using (MemoryStream ms = new MemoryStream())
            {
                myChart.SaveImage(ms);
                var dotnetImg = new System.Drawing.Bitmap(ms);
                image2 = iTextSharp.text.Image.GetInstance(dotnetImg, BaseColor.RED);
            }

            return image2;
        }

        /// <summary>
        /// Same steps as GenerateChart, except that the axis titles and the chart title are set
        /// even when empty.
        /// </summary>
        public static void MSPopupateVehichleMovementPointsChart(System.Web.UI.DataVisualization.Charting.Chart chart, string title, string xTitle, string yTitle, List<Series> dataSeries, bool enableLegend)
        {
            MSPopulateDefaultChart(chart);
            chart.ChartAreas[0].AxisX.Title = xTitle;
            chart.ChartAreas[0].AxisY.Title = yTitle;
            chart.Titles.Add(title);

            foreach (var series in dataSeries)
            {
                chart.Series.Add(series);
            }

            if (enableLegend)
            {
                chart.Legends.Add(new Legend("1"));
                chart.Legends[0].BorderColor = Color.LightGray;
                chart.Legends[0].BorderWidth = 1;
                chart.Legends[0].Docking = Docking.Bottom;
            }
        }

        /// <summary>
        /// Each call adds another ivory area with light grey grid lines, and the code here only
        /// ever uses the first, ChartAreas[0].
        /// </summary>
        private static void MSPopulateDefaultChart(System.Web.UI.DataVisualization.Charting.Chart chart)
        {
            ChartArea chartArea = new ChartArea();
            chartArea.BackColor = Color.Ivory;
            chartArea.AxisX.MajorGrid.LineColor = Color.LightGray;
            chartArea.AxisY.MajorGrid.LineColor = Color.LightGray;
            chart.ChartAreas.Add(chartArea);
        }

        /// <summary>
        /// The id becomes the series name, and title is used only as its legend text.
        /// </summary>
        public static Series CreateNewSeries(string id, string title, SeriesChartType type)
        {
            Series series = new Series(id);
            series.ChartType = type;
            series.LegendText = title;

            return series;
        }
    }
}
