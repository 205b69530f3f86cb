/*
 * Builds a landscape A4 waste-analysis report as a PDF in memory from a WasteDataWrapper, and
 * returns the MemoryStream. GeneratePDF opens the document and prints any static report
 * description. GenerateReportData then calls one section builder for each non-empty list in a
 * fixed order: recycling overview, waste types, diverted from landfill, containers, summary and
 * movement. Each builder lays out nested iTextSharp tables and, for most sections, a chart image,
 * then starts a new page. The page-event class draws the shared header and footer on every page
 * through the static PDFBase helpers.
 */
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using Newtonsoft.Json;
using FenbeNia.Transactions.Reports;
using Zalronia.Core.Charts;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using static FenbeNia.Transactions.Reports.WasteAnalysisHelper;

namespace Zalronia.Reporting.Modules.Skip
{
    /// <summary>
    /// Each instance owns one Document, one MemoryStream and one PdfWriter, all created in the
    /// constructor. GeneratePDF opens and closes the document, so an instance can produce one
    /// report only.
    /// </summary>
    public class PDFWasteAnalysis : PDFBase
    {
        /// <summary>
        /// Filter name/value pairs printed at the top of most sections. GeneratePDF assigns them,
        /// and PrintFilters needs them to be non-null because it reads Count without a null check.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// When true, the movement table gets an extra customer order number column, which changes
        /// it from 11 to 12 columns on every page of that table.
        /// </summary>
        public bool IncludeCustOrderNo { get; set; }

        /// <summary>
        /// The writer of this instance's document. The page events use the writer they are given.
        /// </summary>
        PdfWriter pdfWrite;

        /// <summary>
        /// Section title font, 9pt bold. The two 7pt fonts below are used for column headings and
        /// for body cells.
        /// </summary>
        private iTextSharp.text.Font _fontHeader = FontFactory.GetFont("Helvetica", 9, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
        private iTextSharp.text.Font _fontBold = FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        private iTextSharp.text.Font _font = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);

        private BaseColor textColor = new BaseColor(0, 0, 0);

        /// <summary>
        /// The page is A4 rotated to landscape. The padding values become the document margins, in
        /// iTextSharp's left, right, top, bottom argument order. The page event is attached before
        /// the document is opened, so it fires for the first page too.
        /// </summary>
        public PDFWasteAnalysis(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            this.PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When CloseStream is true, the writer closes the MemoryStream as the document closes.
            // GeneratePDF then leaves Position alone, because a closed MemoryStream cannot be
            // repositioned.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Writes every filter as an inline "Key : Value" chunk with trailing spaces, so the pairs
        /// flow along one line and wrap. A blank paragraph then separates them from the section
        /// below, but only if there is a description or at least one filter.
        /// </summary>
        private void PrintFilters()
        {
            //Add filters
            if (ReportParamaters.Count > 0)
            {
                foreach (var item in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL)));
                }
            }
            if (!string.IsNullOrEmpty(PDFBase.ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }
        }

        /// <summary>
        /// ReportTitle and ReportDescription live on PDFBase rather than on this instance, so they
        /// are shared across reports. The title is stored before Open so it is already set when the
        /// first page starts.
        /// </summary>
        public MemoryStream GeneratePDF(String reportTitle, WasteDataWrapper DataStore, Dictionary<string, string> reportParamaters)
        {


            PDFBase.ReportTitle = reportTitle;
            this.ReportParamaters = reportParamaters;

            // Content can only be added between Open and Close. Close finishes the PDF bytes in
            // DocumentMemoryStream.
            PDFDocument.Open();

            if (!string.IsNullOrEmpty(PDFBase.ReportDescription))
            {
                PDFDocument.Add(new Paragraph(PDFBase.ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8)));
            }

            GenerateReportData(DataStore);

            PDFDocument.Close();

            // With a stream left open, rewinding to 0 lets the caller read the PDF from the start
            // without seeking first.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// A null DataStore fails the type test, so no section is drawn, but the closing note is
        /// still added. Each section runs only when its list is non-null and has at least one
        /// element. Every section except the movement table ends by starting a new page.
        /// </summary>
        private void GenerateReportData(WasteDataWrapper DataStore)
        {
            if (DataStore is WasteDataWrapper)
            {
                if (DataStore.RecycleOverview != null && DataStore.RecycleOverview.Count() > 0)
                    GenerateRecyclingOverview(DataStore);
                if (DataStore.WasteTypesRemoved != null && DataStore.WasteTypesRemoved.Count() > 0)
                    GenerateWasteTypeRemoved(DataStore);
                if (DataStore.DivertedFromLandfill != null && DataStore.DivertedFromLandfill.Count() > 0)
                    GenerateDivertedFromLandfill(DataStore);
                if (DataStore.ContainersUsed != null && DataStore.ContainersUsed.Count() > 0)
                    GenerateContainerUsed(DataStore);
                if (DataStore.RecyclingSummary != null && DataStore.RecyclingSummary.Count() > 0)
                    GenerateWasteSummary(DataStore);
                if (DataStore.WasteMovement != null && DataStore.WasteMovement.Count() > 0)
                    GenerateWasteMovement(DataStore);
            }

            // The blank paragraph and disclaimer are always written last, after whichever sections
            // were produced.
            PDFDocument.Add(new Paragraph(" "));
            PDFDocument.Add(new Paragraph("Note: This report is provided for information purposes only. The figures are included on your invoices and waste transfer notes.",
                FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL)));
        }

        /// <summary>
        /// Draws a pie of recycled against landfilled percentage beside a legend table, which lists
        /// each row's own recycle percentage and then the two overall figures.
        /// </summary>
        private void GenerateRecyclingOverview(WasteDataWrapper DataStore)
        {
            int multiplyNumber = 100;

            PrintFilters();

            PdfPCell IndivCell = null;

            // Enumerable.Sum over nullable decimals skips nulls and yields 0 for no values. The
            // total is therefore a number, and the guard below only blocks a zero or negative
            // total.
            decimal? qtyPercentageTotal = DataStore.RecycleOverview.Sum(x => x.TotalQuantity);

            decimal? recyclePercentage = 0;
            if (qtyPercentageTotal > 0 && qtyPercentageTotal != 0)
            {
                // The overall rate is the sum of recycled amounts divided by the sum of
                // quantities, times 100. For example, recycled 30 out of 120 gives 25, and the
                // landfilled slice becomes 100 − 25 = 75.
                recyclePercentage = ((DataStore.RecycleOverview.Sum(x => x.TotalRecycleAmount) / DataStore.RecycleOverview.Sum(x => x.TotalQuantity)) * multiplyNumber);
            }
            Chart chart = new Chart();
            chart.Data = new List<Chart.ItemData>();


            Chart.ItemData itemData = new Chart.ItemData();
            itemData.Value = recyclePercentage ?? 0;
            itemData.Name = "Recycled - " + Convert.ToDecimal(itemData.Value).ToString("0.00");
            chart.Data.Add(itemData);

            itemData = new Chart.ItemData();
            itemData.Value = multiplyNumber - (recyclePercentage ?? 0);
            itemData.Name = "Landfilled - " + Convert.ToDecimal(itemData.Value).ToString("0.00");
            chart.Data.Add(itemData);

            // The pie may come back null. The outer table below checks for that and puts an empty
            // phrase in its place, so the row still has two cells.
            Image pieChart = ChartHelper.GenerateITextPie(chart, "");
            #region Recycling overview

            // Three columns at 45/10/45. The narrow middle column is a spacer, which is why every
            // row adds a blank phrase between the description and the value.
            PdfPTable innerRecOverviewTB = CreateTable(new float[] { 45, 10, 45 }, 4, 0.4f, "lightgrey");
            innerRecOverviewTB.WidthPercentage = 98f;
            innerRecOverviewTB.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            innerRecOverviewTB.DefaultCell.Border = 0;
            IndivCell = new PdfPCell(new Phrase("Description", _fontBold));
            IndivCell.HorizontalAlignment = Element.ALIGN_LEFT;
            IndivCell.Border = 0;
            innerRecOverviewTB.AddCell(IndivCell);
            innerRecOverviewTB.AddCell(new Phrase(" ", _fontBold));
            IndivCell = new PdfPCell(new Phrase("Recycling Rate", _fontBold));
            IndivCell.HorizontalAlignment = Element.ALIGN_LEFT;
            IndivCell.Border = 0;
            innerRecOverviewTB.AddCell(IndivCell);
            foreach (WasteAnalysisHelper.RecycleOverview item in DataStore.RecycleOverview)
            {
                IndivCell = new PdfPCell(new Phrase(item.Description, _font));
                IndivCell.Border = 0;
                // Rows with a map colour get that colour as the cell background, so the legend can
                // be matched to the chart by colour. Rows with no colour stay unshaded.
                if (!string.IsNullOrEmpty(item.MapColour))
                    IndivCell.BackgroundColor = WebColors.GetRgbColor(item.MapColour);

                innerRecOverviewTB.AddCell(IndivCell);
                innerRecOverviewTB.AddCell(new Phrase(" ", _fontBold));
                // A row with no percentage shows 0.00%.
                IndivCell = new PdfPCell(new Phrase((item.RecyclePercentage ?? 0).ToString("0.00") + "%", _font));
                IndivCell.HorizontalAlignment = Element.ALIGN_LEFT;
                IndivCell.Border = 0;
                innerRecOverviewTB.AddCell(IndivCell);



            }

            // These two closing rows repeat the overall figures computed above. Landfilled is 100
            // minus the recycled percentage, and the fixed colours are hex web colours.
            IndivCell = new PdfPCell(new Phrase("Landfilled", _font));
            IndivCell.BackgroundColor = WebColors.GetRgbColor("#EAA228");
            IndivCell.Border = 0;
            innerRecOverviewTB.AddCell(IndivCell);
            innerRecOverviewTB.AddCell(new Phrase(" ", _fontBold));
            IndivCell = new PdfPCell(new Phrase((100M - (recyclePercentage ?? 0)).ToString("0.00") + "%", _font));
            IndivCell.HorizontalAlignment = Element.ALIGN_LEFT;
            IndivCell.Border = 0;
            innerRecOverviewTB.AddCell(IndivCell);
            IndivCell = new PdfPCell(new Phrase("Recycled", _font));
            IndivCell.BackgroundColor = WebColors.GetRgbColor("#4BB2C5");
            IndivCell.Border = 0;
            innerRecOverviewTB.AddCell(IndivCell);
            innerRecOverviewTB.AddCell(new Phrase(" ", _fontBold));
            IndivCell = new PdfPCell(new Phrase((recyclePercentage ?? 0).ToString("0.00") + "%", _font));
            IndivCell.HorizontalAlignment = Element.ALIGN_LEFT;
            IndivCell.Border = 0;
            innerRecOverviewTB.AddCell(IndivCell);

            // Three empty cells make one blank row at the bottom of the legend.
            innerRecOverviewTB.AddCell(new Phrase(" ", _font));
            innerRecOverviewTB.AddCell(new Phrase(" ", _font));
            innerRecOverviewTB.AddCell(new Phrase(" ", _fontBold));

            // The outer table puts the chart (60%) next to the legend (40%). The title cell spans
            // both columns.
            PdfPTable innerTB = CreateTable(new float[] { 60f, 40f }, 4, 0, "none");
            innerTB.WidthPercentage = 98f;
            innerTB.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            PdfPCell cell = new PdfPCell(new Phrase("Waste Recycling Overview", _fontHeader));
            cell.Border = 0;
            cell.Colspan = 2;
            innerTB.AddCell(cell);
            // The fixed height is set after the title cell is added, so the 300pt height applies
            // only to the chart and legend cells added through DefaultCell, not to the title.
            innerTB.DefaultCell.FixedHeight = 300;
            if (pieChart != null)
                innerTB.AddCell(pieChart);
            else
                innerTB.AddCell(new Phrase("", _font));
            innerTB.AddCell(innerRecOverviewTB);

            #endregion

            PDFDocument.Add(innerTB);
            PDFDocument.NewPage();

        }

        /// <summary>
        /// Builds a seven-column table of waste types with volume, weight, recycled and landfilled
        /// volume and percentage, then a column chart of weight by type.
        /// </summary>
        private void GenerateWasteTypeRemoved(WasteDataWrapper DataStore)
        {
            PrintFilters();
            PdfPCell IndivCell = null;
            Chart.ItemData itemData = null;
            List<Chart.ItemData> lCharData = new List<Chart.ItemData>();

            PdfPTable innerWasteTypeTB = CreateTable(new float[] { 28, 12, 12, 12, 12, 12, 12 }, 4, 0, "none");

            // The two carriage returns add vertical space under the section title inside the same
            // cell.
            IndivCell = new PdfPCell(new Phrase("Waste Types Removed\r\r", _fontHeader));
            IndivCell.Colspan = 7;
            IndivCell.Border = 0;
            innerWasteTypeTB.AddCell(IndivCell);
            innerWasteTypeTB.AddCell(new Phrase("Waste Type", _fontBold));
            innerWasteTypeTB.AddCell(new Phrase("EWC Code", _fontBold));
            innerWasteTypeTB.AddCell(new Phrase("m³", _fontBold));
            innerWasteTypeTB.AddCell(new Phrase("Weight (tonne)", _fontBold));
            innerWasteTypeTB.AddCell(new Phrase("m³ Recycled", _fontBold));
            innerWasteTypeTB.AddCell(new Phrase("m³ Landfilled ", _fontBold));
            innerWasteTypeTB.AddCell(new Phrase("Waste Percentage ", _fontBold));

            foreach (WasteTypeRemoved item in DataStore.WasteTypesRemoved)
            {
                IndivCell = new PdfPCell(new Phrase(item.Description, _font));
                IndivCell.Border = 0;
                if (!string.IsNullOrEmpty(item.MapColour))
                    IndivCell.BackgroundColor = WebColors.GetRgbColor(item.MapColour);

                innerWasteTypeTB.AddCell(IndivCell);
                innerWasteTypeTB.AddCell(new Phrase(item.EWCcode, _font));
                // Null volumes, weights and percentages print as zero. Weight uses three decimal
                // places, and the volume and percentage columns use two.
                innerWasteTypeTB.AddCell(new Phrase(item.CM3 == null ? "0.00" : item.CM3.Value.ToString("0.00"), _font));
                innerWasteTypeTB.AddCell(new Phrase(item.Weight == null ? "0.00" : item.Weight.Value.ToString("0.000"), _font));
                // A null CM3Recycled prints as 0.00.
                innerWasteTypeTB.AddCell(new Phrase(item.CM3Recycled == null ? "0.00" : item.CM3Recycled.Value.ToString("0.00"), _font));
                // Landfilled volume is total volume minus recycled volume, and it is null if
                // either operand is null. For example, CM3 12.5 and CM3Recycled 10 give 2.50.
                decimal? m3Landfilled = item.CM3 - item.CM3Recycled;
                innerWasteTypeTB.AddCell(new Phrase(m3Landfilled == null ? "0.00" : m3Landfilled.Value.ToString("0.00"), _font));
                innerWasteTypeTB.AddCell(new Phrase(item.WastePercentage == null ? "0.00" : item.WastePercentage.Value.ToString("0.00"), _font));

                itemData = new Chart.ItemData();
                itemData.Name = item.Description;
                // The chart plots weight, not volume. A null weight is passed through to the chart
                // item as it is.
                itemData.Value = item.Weight;
                lCharData.Add(itemData);
            }

            // Seven empty cells complete one blank row before the chart row.
            innerWasteTypeTB.AddCell(new Phrase(" ", _font));
            innerWasteTypeTB.AddCell(new Phrase(" ", _font));
            innerWasteTypeTB.AddCell(new Phrase(" ", _font));
            innerWasteTypeTB.AddCell(new Phrase(" ", _font));
            innerWasteTypeTB.AddCell(new Phrase(" ", _font));
            innerWasteTypeTB.AddCell(new Phrase(" ", _font));
            innerWasteTypeTB.AddCell(new Phrase(" ", _font));

            Chart chart = new Chart();
            chart.Data = lCharData;
            // The chart image gets a cell spanning all seven columns, with a minimum height of
            // 290pt so it keeps its size inside the table.
            Image columnChart = ChartHelper.GenerateColumnChart(chart, "", "Waste Type", "Weight (tonne)", "", true, 1);
            IndivCell = new PdfPCell(columnChart);
            IndivCell.HorizontalAlignment = Element.ALIGN_CENTER;
            IndivCell.Colspan = 7;
            IndivCell.MinimumHeight = 290f;
            innerWasteTypeTB.AddCell(IndivCell);

            PDFDocument.Add(innerWasteTypeTB);
            PDFDocument.NewPage();
        }

        /// <summary>
        /// Shows recycled amounts diverted from landfill: a pie of totals per material group next
        /// to a legend of the individual rows and a grand total.
        /// </summary>
        private void GenerateDivertedFromLandfill(WasteDataWrapper DataStore)
        {
            PrintFilters();
            PdfPCell IndivCell = null;
            Chart.ItemData itemData = null;
            List<Chart.ItemData> lCharData = new List<Chart.ItemData>();

            Chart chart = new Chart();

            // Rows are grouped on code, description and map colour together. Rows sharing a
            // description but with different codes become separate slices. For example, two rows
            // with the same key and amounts 1.5 and 2.0 give one slice labelled "… - 3.50".
            var groups = from c in DataStore.DivertedFromLandfill
                         group c by new
                         {
                             c.Code,
                             c.Description,
                             c.MapColour
                         }
                              into grp
                         select new { grp.Key.Description, grp.Key.MapColour, RecycledAmount = grp.Sum(x => x.RecycledAmount) };
            foreach (var item in groups)
            {
                itemData = new Chart.ItemData();
                // A group whose amounts are all null sums to 0 rather than null, so the coalesce
                // to 0 keeps a valid slice value either way.
                itemData.Value = item.RecycledAmount ?? 0;
                itemData.Name = item.Description + " - " + string.Format("{0:0.00}", itemData.Value);
                lCharData.Add(itemData);
            }

            chart.Data = lCharData;

            Image pieChart = ChartHelper.GenerateITextPie(chart, "");

            #region DivertedFromLandfill
            // Same 45/10/45 layout with a spacer column as the recycling overview legend.
            PdfPTable innerDivertedTB = CreateTable(new float[] { 45, 10, 45 }, 4, 0, "none");
            innerDivertedTB.WidthPercentage = 98f;
            innerDivertedTB.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            innerDivertedTB.DefaultCell.Border = 0;
            IndivCell = new PdfPCell(new Phrase("Description", _fontBold));
            IndivCell.HorizontalAlignment = Element.ALIGN_LEFT;
            IndivCell.Border = 0;
            innerDivertedTB.AddCell(IndivCell);
            innerDivertedTB.AddCell(new Phrase(" ", _fontBold));
            IndivCell = new PdfPCell(new Phrase("Diverted (tonne)", _fontBold));
            IndivCell.HorizontalAlignment = Element.ALIGN_LEFT;
            IndivCell.Border = 0;
            innerDivertedTB.AddCell(IndivCell);
            foreach (WasteAnalysisHelper.WasteDivertedFromLandfill item in DataStore.DivertedFromLandfill)
            {
                IndivCell = new PdfPCell(new Phrase(item.Description, _font));
                IndivCell.Border = 0;
                if (!string.IsNullOrEmpty(item.MapColour))
                    IndivCell.BackgroundColor = WebColors.GetRgbColor(item.MapColour);

                innerDivertedTB.AddCell(IndivCell);
                innerDivertedTB.AddCell(new Phrase(" ", _font));
                // The legend lists ungrouped rows, so the same material can appear more than once
                // here while the pie shows it once; a null RecycledAmount shows as 0.00.
                IndivCell = new PdfPCell(new Phrase((item.RecycledAmount ?? 0).ToString("0.00"), _font));
                IndivCell.HorizontalAlignment = Element.ALIGN_LEFT;
                IndivCell.Border = 0;
                innerDivertedTB.AddCell(IndivCell);



            }

            IndivCell = new PdfPCell(new Phrase("Recycled", _font));
            IndivCell.BackgroundColor = WebColors.GetRgbColor("#4BB2C5");
            IndivCell.Border = 0;
            innerDivertedTB.AddCell(IndivCell);
            innerDivertedTB.AddCell(new Phrase(" ", _font));
            // Sum over nullable decimals always returns a value, so .Value here reads the total of
            // all non-null amounts, or 0.
            decimal divertedRecycledSum = DataStore.DivertedFromLandfill.Sum(x => x.RecycledAmount).Value;
            IndivCell = new PdfPCell(new Phrase(divertedRecycledSum.ToString("0.00"), _font));
            IndivCell.HorizontalAlignment = Element.ALIGN_LEFT;
            IndivCell.Border = 0;
            innerDivertedTB.AddCell(IndivCell);

            // Three blank cells finish the legend with an empty row.
            innerDivertedTB.AddCell(new Phrase(" ", _font));
            innerDivertedTB.AddCell(new Phrase(" ", _font));
            innerDivertedTB.AddCell(new Phrase(" ", _font));

            #endregion


            // The title spans both columns. The 300pt fixed height is set after the title, so only
            // the pie and legend cells take it.
            PdfPTable innerTB = CreateTable(new float[] { 60f, 40f }, 4, 0, "none");
            innerTB.WidthPercentage = 98f;
            innerTB.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            PdfPCell cell = new PdfPCell(new Phrase("Waste Diverted From Landfill", _fontHeader));
            cell.Border = 0;
            cell.Colspan = 2;
            innerTB.AddCell(cell);
            innerTB.DefaultCell.FixedHeight = 300;
            if (pieChart != null)
                innerTB.AddCell(pieChart);
            else
                innerTB.AddCell(new Phrase("", _font));
            innerTB.AddCell(innerDivertedTB);

            PDFDocument.Add(innerTB);
            PDFDocument.NewPage();

        }

        /// <summary>
        /// Builds a cross-tab of container quantities: one row per product code, one column per
        /// distinct unit-of-sale code, and a total column, followed by a column chart of the row
        /// totals. Unlike the other sections it does not print the filter line first.
        /// </summary>
        private void GenerateContainerUsed(WasteDataWrapper DataStore)
        {
            PdfPCell IndivCell = null;
            Chart.ItemData itemData = null;
            List<Chart.ItemData> lCharData = new List<Chart.ItemData>();
            var listOfProducts = DataStore.ContainersUsed.Select(uos => uos.UnitOfSaleCode).Distinct();
            string[] rowsOfProducts = listOfProducts.ToArray();
            // The column count is the number of unit-of-sale codes plus two, for the description
            // and total columns. The first column takes 50 and the rest share the other 50 evenly.
            // For example, three codes give five columns: 50, then four of 12.5.
            float[] colOfProducts = new float[rowsOfProducts.Count() + 2];
            colOfProducts[0] = 50;
            float restSize = (100 - colOfProducts[0]) / (colOfProducts.Length - 1);
            for (int i = 1; i < colOfProducts.Length; i++)
                colOfProducts[i] = restSize;



            PdfPTable innerRecOverviewTB = CreateTable(colOfProducts, 4, 0, "none");
            IndivCell = new PdfPCell(new Phrase("Containers Used\r\r", _fontHeader));
            // Colspan is set to the full column count so the title, the blank separator and the
            // chart each fill a whole row, whatever the number of codes.
            IndivCell.Colspan = colOfProducts.Count();
            IndivCell.Border = 0;
            innerRecOverviewTB.AddCell(IndivCell);
            innerRecOverviewTB.AddCell(new Phrase("Description", _fontBold));
            // The unit-of-sale headers are written in the same order as rowsOfProducts. The
            // per-cell loop below walks that same array, so every value lands under its heading.
            foreach (var tmp in rowsOfProducts)
                innerRecOverviewTB.AddCell(new Phrase(tmp, _fontBold));

            innerRecOverviewTB.AddCell(new Phrase("Total", _fontBold));

            List<ContainerUsed> tempContainerUsed = DataStore.ContainersUsed.ToList();
            // Rows follow the product codes in ascending order, with duplicates removed.
            foreach (string Container in tempContainerUsed.OrderBy(c => c.ProductCode).Select(c => c.ProductCode).Distinct())
            {
                innerRecOverviewTB.AddCell(
                    new Phrase(Container, _font));
                decimal? total1 = 0, total2 = 0;
                foreach (var UnitOfSale in rowsOfProducts)
                {
                    // Each cell sums the quantities for one product and unit-of-sale pair. A pair
                    // with no rows sums to 0, and the running total gathers the row total. For
                    // example, 2 and 3 give cells 2 and 3 and a total of 5.
                    total1 = tempContainerUsed.Where(c => c.ProductCode == Container && c.UnitOfSaleCode == UnitOfSale).Select(c => c.Quantity).Sum();
                    if (total1 == null)
                        total1 = 0;
                    total2 = total2 + total1;
                    innerRecOverviewTB.AddCell(
                    new Phrase(String.Format("{0:0}", total1), _font));
                }
                innerRecOverviewTB.AddCell(
                new Phrase(String.Format("{0:0}", total2), _font));

                itemData = new Chart.ItemData();
                itemData.Name = Container;
                itemData.Value = total2;
                lCharData.Add(itemData);
            }

            IndivCell = new PdfPCell(new Phrase(" ", _font));
            IndivCell.Colspan = colOfProducts.Count();
            IndivCell.Border = 0;
            innerRecOverviewTB.AddCell(IndivCell);

            Chart chart = new Chart();
            chart.Data = lCharData;
            Image columnChart = ChartHelper.GenerateColumnChart(chart, "", "Container", "Total", "", false, 0);
            IndivCell = new PdfPCell(columnChart);
            IndivCell.HorizontalAlignment = Element.ALIGN_CENTER;
            IndivCell.Colspan = colOfProducts.Count();
            IndivCell.Border = 0;
            // The chart cell is given a fixed 300pt height, where the waste type chart uses a
            // minimum height instead.
            IndivCell.FixedHeight = 300;
            innerRecOverviewTB.AddCell(IndivCell);

            PDFDocument.Add(innerRecOverviewTB);
            PDFDocument.NewPage();

        }

        /// <summary>
        /// Draws a pie of summed weight per material group next to a table of totals, averages and
        /// the recycling rate, all built from the recycling summary rows.
        /// </summary>
        private void GenerateWasteSummary(WasteDataWrapper DataStore)
        {
            PrintFilters();
            PdfPCell IndivCell = null;
            Chart.ItemData itemData = null;
            List<Chart.ItemData> lCharData = new List<Chart.ItemData>();

            Chart chart = new Chart();

            // Grouping uses the same code/description/colour key as the diverted section, so a
            // description with several codes yields several slices.
            var groups = from c in DataStore.RecyclingSummary
                         group c by new
                         {
                             c.Code,
                             c.Description,
                             c.MapColour
                         }
                              into grp
                         select new { grp.Key.Description, grp.Key.MapColour, Weight = grp.Sum(x => x.Weight) };
            foreach (var item in groups)
            {
                itemData = new Chart.ItemData();
                itemData.Value = item.Weight ?? 0;
                itemData.Name = item.Description + " - " + string.Format("{0:0.00}", itemData.Value);
                lCharData.Add(itemData);
            }

            chart.Data = lCharData;

            Image pieChart = ChartHelper.GenerateITextPie(chart, "");

            PdfPTable innerWasteSummaryTB = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
            innerWasteSummaryTB.WidthPercentage = 98f;
            IndivCell = new PdfPCell(new Phrase("Total Waste Summary", _fontHeader));
            IndivCell.Border = 0;
            IndivCell.Colspan = 2;
            innerWasteSummaryTB.AddCell(IndivCell);
            IndivCell = new PdfPCell(pieChart);
            IndivCell.FixedHeight = 300;
            IndivCell.Border = 0;
            innerWasteSummaryTB.AddCell(IndivCell);

            // Each nullable Sum returns a value even when every element is null, so these .Value
            // reads give totals, with nulls counted as 0.
            decimal totalSumWeight = DataStore.RecyclingSummary.Sum(x => x.Weight).Value;
            decimal totalSumM3 = DataStore.RecyclingSummary.Sum(x => x.M3).Value;
            decimal recycledSumWeight = DataStore.RecyclingSummary.Sum(x => x.RecycleAmount).Value;
            decimal recycledSumM3 = DataStore.RecyclingSummary.Sum(x => x.RecycleAmountM3).Value;
            // A transaction is a distinct ticket number. A recyclable is a distinct code with at
            // least one row whose RecycleAmount is above zero; a null amount fails that
            // comparison. Components are all distinct codes.
            int totalRecyclables = DataStore.RecyclingSummary.Select(t => t.TicketNo).Distinct().Count();
            int recyclableCount = DataStore.RecyclingSummary.Where(t => t.RecycleAmount > 0).Select(t => t.Code).Distinct().Count();
            int totalComponents = DataStore.RecyclingSummary.Select(t => t.Code).Distinct().Count();

            // Every average returns 0 when its divisor count is 0, which avoids a divide-by-zero.
            // For example, a total weight of 10 over 2 distinct tickets gives 5.00 per
            // transaction. The recycled averages divide recycled m³, not weight.
            decimal aveWeightTransaction = totalRecyclables == 0 ? 0 : (totalSumWeight / totalRecyclables);
            decimal aveRecTransaction = totalRecyclables == 0 ? 0 : (recycledSumM3 / totalRecyclables);
            decimal aveRecByRecyclable = recyclableCount == 0 ? 0 : (recycledSumM3 / recyclableCount);
            decimal aveRecByComponent = totalComponents == 0 ? 0 : (recycledSumM3 / totalComponents);

            // Three columns per statistic: label, value and unit.
            PdfPTable innerTB = CreateTable(new float[] { 33, 33, 33 }, 4, 0, "none");
            innerTB.AddCell(new Phrase("Total Weight Tipped", _fontBold));
            innerTB.AddCell(new Phrase(totalSumWeight.ToString("0.00"), _font));
            innerTB.AddCell(new Phrase("Tonnes", _font));
            innerTB.AddCell(new Phrase("Total m³ Tipped", _fontBold));
            innerTB.AddCell(new Phrase(totalSumM3.ToString("0.00"), _font));
            innerTB.AddCell(new Phrase("m³", _font));
            innerTB.AddCell(new Phrase("Ave Weight / Transaction", _fontBold));
            innerTB.AddCell(new Phrase(aveWeightTransaction.ToString("0.00"), _font));
            innerTB.AddCell(new Phrase("Tonnes", _font));
            innerTB.AddCell(new Phrase("Avg Recycled / Recyclable", _fontBold));
            innerTB.AddCell(new Phrase(aveRecByRecyclable.ToString("0.00"), _font));
            innerTB.AddCell(new Phrase("m³", _font));
            innerTB.AddCell(new Phrase("Avg Recycled / Component", _fontBold));
            innerTB.AddCell(new Phrase(aveRecByComponent.ToString("0.00"), _font));
            innerTB.AddCell(new Phrase("m³", _font));
            innerTB.AddCell(new Phrase("Avg Recycled / Transaction", _fontBold));
            innerTB.AddCell(new Phrase(aveRecTransaction.ToString("0.00"), _font));
            innerTB.AddCell(new Phrase("m³", _font));
            innerTB.AddCell(new Phrase("Total Avg Landfilled", _fontBold));
            // Landfilled is the m³ total minus the recycled m³ total.
            innerTB.AddCell(new Phrase((totalSumM3 - recycledSumM3).ToString("0.00"), _font));
            innerTB.AddCell(new Phrase("m³", _font));
            innerTB.AddCell(new Phrase("Recycling Rate", _fontBold));
            // The rate is recycled m³ over total m³ times 100, so 6 of 8 gives 75.00. A zero total
            // prints 0.00 instead of dividing.
            if (totalSumM3 != 0)
                innerTB.AddCell(new Phrase(((recycledSumM3 / totalSumM3) * 100).ToString("0.00"), _font));
            else
                innerTB.AddCell(new Phrase("0.00", _font));
            innerTB.AddCell(new Phrase("% (m³)", _font));

            // The statistics table is nested as the second cell, beside the pie cell, in the
            // two-column outer table.
            innerWasteSummaryTB.AddCell(innerTB);

            PDFDocument.Add(innerWasteSummaryTB);
            PDFDocument.NewPage();
        }

        /// <summary>
        /// Lists each movement row in a wide table and splits it into several tables, one per page,
        /// each repeating the title and column headings. This is the last section, so it does not
        /// force a page break after itself.
        /// </summary>
        private void GenerateWasteMovement(WasteDataWrapper DataStore)
        {
            PrintFilters();
            PdfPCell IndivCell = null;
            PdfPTable innerRecOverviewTB = null;


            #region Recycling overview

            // The two width arrays differ by one column of 9, and that column holds the customer
            // order number. The title colspan below must match the array length, 12 or 11.
            if (IncludeCustOrderNo)
                innerRecOverviewTB = CreateTable(new float[] { 8, 5, 5, 20, 8, 9, 9, 9, 9, 9, 9, 8 }, 4, 0, "none");
            else
                innerRecOverviewTB = CreateTable(new float[] { 8, 5, 5, 20, 8, 9, 9, 9, 9, 9, 8 }, 4, 0, "none");

            IndivCell = new PdfPCell(new Phrase("Movement\r\r", _fontHeader));
            if (IncludeCustOrderNo)
                IndivCell.Colspan = 12;
            else
                IndivCell.Colspan = 11;
            IndivCell.Border = 0;
            innerRecOverviewTB.AddCell(IndivCell);
            innerRecOverviewTB.AddCell(new Phrase("Date", _fontBold));
            innerRecOverviewTB.AddCell(new Phrase("Ticket", _fontBold));
            innerRecOverviewTB.AddCell(new Phrase("Account", _fontBold));
            innerRecOverviewTB.AddCell(new Phrase("Address", _fontBold));
            innerRecOverviewTB.AddCell(new Phrase("Postcode", _fontBold));
            if (IncludeCustOrderNo)
            {
                innerRecOverviewTB.AddCell(new Phrase("Cust Order No", _fontBold));
            }
            innerRecOverviewTB.AddCell(new Phrase("Container Type", _fontBold));
            innerRecOverviewTB.AddCell(new Phrase("Movement Type", _fontBold));
            innerRecOverviewTB.AddCell(new Phrase("Material", _fontBold));
            innerRecOverviewTB.AddCell(new Phrase("EWC", _fontBold));
            innerRecOverviewTB.AddCell(new Phrase("Weighbridge Ticket", _fontBold));
            innerRecOverviewTB.AddCell(new Phrase("Nett Weight", _fontBold));

            // The counter starts at 1 and the table is flushed once it reaches 30. It is then
            // reset to 0, so the first page holds 29 rows and later pages hold 30 each.
            int index = 1;
            foreach (WasteAnalysisHelper.WasteMovement item in DataStore.WasteMovement)
            {
                // Date and NettWeight are read with .Value, so a row with either one null throws
                // InvalidOperationException and the report fails. Dates print as day, month and
                // year separated by spaces.
                innerRecOverviewTB.AddCell(new Phrase(item.Date.Value.ToString("dd MM yyyy"), _font));
                innerRecOverviewTB.AddCell(new Phrase(item.TicketNo.ToString(), _font));
                innerRecOverviewTB.AddCell(new Phrase(item.Account, _font));
                innerRecOverviewTB.AddCell(new Phrase(item.Address, _font));
                innerRecOverviewTB.AddCell(new Phrase(item.PostCode, _font));
                if (IncludeCustOrderNo)
                {
                    innerRecOverviewTB.AddCell(new Phrase(item.CustomerOrderNo, _font));
                }
                innerRecOverviewTB.AddCell(new Phrase(item.ContainerType, _font));
                innerRecOverviewTB.AddCell(new Phrase(item.MovementType, _font));
                innerRecOverviewTB.AddCell(new Phrase(item.Material, _font));
                innerRecOverviewTB.AddCell(new Phrase(item.EWC, _font));
                // An empty tipping ticket still adds a blank cell, so the cells in the row stay
                // aligned under their headings.
                if (!string.IsNullOrEmpty(item.TippTicketNo))
                    innerRecOverviewTB.AddCell(new Phrase(item.TippTicketNo, _font));
                else
                    innerRecOverviewTB.AddCell(new Phrase(" ", _font));


                innerRecOverviewTB.AddCell(new Phrase(item.NettWeight.Value.ToString("0.000"), _font));
                index++;
                if (index >= 30)
                {
                    // The full table is written, a new page starts, and a fresh table with the
                    // same widths and headings replaces it. The rows that follow continue on the
                    // new page.
                    PDFDocument.Add(innerRecOverviewTB);
                    index = 0;
                    PDFDocument.NewPage();
                    #region Recycling overview

                    if (IncludeCustOrderNo)
                        innerRecOverviewTB = CreateTable(new float[] { 8, 5, 5, 20, 8, 9, 9, 9, 9, 9, 9, 8 }, 4, 0, "none");
                    else
                        innerRecOverviewTB = CreateTable(new float[] { 8, 5, 5, 20, 8, 9, 9, 9, 9, 9, 8 }, 4, 0, "none");

                    IndivCell = new PdfPCell(new Phrase("Movement\r\r", _fontHeader));
                    if (IncludeCustOrderNo)
                        IndivCell.Colspan = 12;
                    else
                        IndivCell.Colspan = 11;
                    IndivCell.Border = 0;
                    innerRecOverviewTB.AddCell(IndivCell);
                    innerRecOverviewTB.AddCell(new Phrase("Date", _fontBold));
                    innerRecOverviewTB.AddCell(new Phrase("Ticket", _fontBold));
                    innerRecOverviewTB.AddCell(new Phrase("Account", _fontBold));
                    innerRecOverviewTB.AddCell(new Phrase("Address", _fontBold));
                    innerRecOverviewTB.AddCell(new Phrase("Postcode", _fontBold));
                    if (IncludeCustOrderNo)
                    {
                        innerRecOverviewTB.AddCell(new Phrase("CustOrderNo", _fontBold));
                    }
                    innerRecOverviewTB.AddCell(new Phrase("Container Type", _fontBold));
                    innerRecOverviewTB.AddCell(new Phrase("Movement Type", _fontBold));
                    innerRecOverviewTB.AddCell(new Phrase("Material", _fontBold));
                    innerRecOverviewTB.AddCell(new Phrase("EWC", _fontBold));
                    innerRecOverviewTB.AddCell(new Phrase("Weighbridge Ticket", _fontBold));
                    innerRecOverviewTB.AddCell(new Phrase("Nett Weight", _fontBold));
                    #endregion
                }
            }
            #endregion

            // The last table is always added. If the final row triggered a flush, this table holds
            // only the title and heading rows.
            PDFDocument.Add(innerRecOverviewTB);

        }

        /// <summary>
        /// Page event hook; the header is drawn through the writer passed in, so it goes to the
        /// report being built.
        /// </summary>
        public class itsEvents : iTextSharp.text.pdf.PdfPageEventHelper
        {
            /// <summary>
            /// OnStartPage and OnEndPage run for every page the document creates, including those
            /// from each NewPage call in the sections, so every page gets the shared header and
            /// footer.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, iTextSharp.text.Document document)
            {
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }


    }
}
