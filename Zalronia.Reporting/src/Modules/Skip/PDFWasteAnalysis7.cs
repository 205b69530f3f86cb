/*
 * Builds a landscape A4 waste report as a PDF in memory with iTextSharp, with one block of pages
 * for each WasteDataWrapper passed to GeneratePDF. The constructor ties the shared Document,
 * MemoryStream and PdfWriter together, and GeneratePDF opens and closes that document, so each
 * instance yields one report. For each wrapper, GenerateReportData renders every non-empty section
 * in a fixed order: recycling overview (headed by the filter line and ReportGraph), containers
 * used, waste types removed, diverted from landfill, waste summary and movement. Each section
 * nests PdfPTables inside a bordered one-column table and passes chart data to ItextHelper as pie
 * or column images. GetSplitChartData spreads long column-chart data over several charts of equal
 * length.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web.UI.DataVisualization.Charting;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using static FenbeNia.Transactions.Reports.WasteAnalysisHelper;
using Image = iTextSharp.text.Image;

namespace Zalronia.Reporting.Modules.Skip
{
    public class PDFWasteAnalysis7 : PDFBase
    {
        /// <summary>
        /// The writer of this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// Light grey background for the label cells in the containers and summary tables; value
        /// cells next to them are reset to white.
        /// </summary>
        private BaseColor tbColour = new BaseColor(228, 228, 228);
        private iTextSharp.text.Font _fontHeader = FontFactory.GetFont("Helvetica", 9, iTextSharp.text.Font.BOLD, fontColour);
        private iTextSharp.text.Font _fontBold = FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, fontColour);
        private iTextSharp.text.Font _font = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, fontColour);
        /// <summary>
        /// Static, so it is set when the type is initialised, before the instance font fields above
        /// read it.
        /// </summary>
        private static BaseColor fontColour = new BaseColor(68, 68, 68);

        /// <summary>
        /// Set by GeneratePDF before any section is drawn, and read by PrintFilters for the filter
        /// line; it stays empty until then.
        /// </summary>
        private string CompanyName = "";
        /// <summary>
        /// Starts at 1 and goes up by one after each wrapper's block of pages in GeneratePDF.
        /// </summary>
        private int PageNo = 1;
        private iTextSharp.text.Font BlueContent = FontFactory.GetFont("Helvetica", TableContentFontSize + 2, iTextSharp.text.Font.NORMAL, new BaseColor(70, 106, 155));
        private iTextSharp.text.Font WhiteContent = FontFactory.GetFont("Helvetica-Bold", TableContentFontSize, iTextSharp.text.Font.NORMAL, BaseColor.WHITE);
        private iTextSharp.text.Font WhiteBoldContent = FontFactory.GetFont("Helvetica-Bold", TableContentFontSize, iTextSharp.text.Font.NORMAL, BaseColor.WHITE);
        private iTextSharp.text.Font BlueContentHead = FontFactory.GetFont("Helvetica-Bold", TableContentFontSize + 8, iTextSharp.text.Font.NORMAL, new BaseColor(70, 106, 155));
        private iTextSharp.text.Font BlueContentSubHead = FontFactory.GetFont("Helvetica-Bold", TableContentFontSize + 4, iTextSharp.text.Font.NORMAL, new BaseColor(70, 106, 155));
        private iTextSharp.text.Font Filter = FontFactory.GetFont("Helvetica", TableContentFontSize + 2, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        private iTextSharp.text.Font FilterBold = FontFactory.GetFont("Helvetica-Bold", TableContentFontSize + 2, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);

        private iTextSharp.text.Font LargeInnerFontGray = FontFactory.GetFont("Helvetica-Bold", TableContentFontSize + 4, iTextSharp.text.Font.NORMAL, BaseColor.DARK_GRAY);
        private iTextSharp.text.Font LargeInnerFontWhite = FontFactory.GetFont("Helvetica-Bold", TableContentFontSize + 4, iTextSharp.text.Font.NORMAL, BaseColor.WHITE);

        /// <summary>
        /// Sets up a landscape A4 document that writes into a new MemoryStream; nothing is written
        /// until GeneratePDF opens the document.
        /// </summary>
        public PDFWasteAnalysis7(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen) : base()
        {
            // Document takes its margins in left, right, top, bottom order, so the arguments are
            // passed in that order and not in the order of this constructor's parameters.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The handler class has no overrides of its own, so page events cause no extra
            // drawing.
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            // When true, the writer closes DocumentMemoryStream together with the document, and
            // GeneratePDF then leaves its position alone.
            pdfWrite.CloseStream = this.CloseStream;
        }

        /// <summary>
        /// Writes one line of report filters plus the optional ReportGraph image. It is called only
        /// from GenerateRecyclingOverview, so a wrapper without recycling overview rows gets
        /// neither the filter line nor the graph.
        /// </summary>
        private void PrintFilters(Dictionary<string, string> reportParamaters)
        {
            string FromDate = "";
            string ToDate = "";
            string Address = "";
            string AccountName = "";

            // Keys are lowercased and compared to fixed labels that end in a space, so a key such
            // as "From Date " matches and "From Date" does not. If a key repeats, the later value
            // wins, and unmatched keys are ignored.
            foreach (KeyValuePair<string, string> parameter in reportParamaters)
            {
                if (parameter.Key.ToLower() == "from date ")
                {
                    // The parameter value is a string, so it goes into the output text as it was
                    // passed in.
                    FromDate = String.Format("{0:dd/MM/yyyy}", parameter.Value);
                }
                if (parameter.Key.ToLower() == "to date ")
                {
                    ToDate = String.Format("{0:dd/MM/yyyy}", parameter.Value);
                }
                if (parameter.Key.ToLower() == "account ")
                {
                    AccountName = parameter.Value;
                }
                if (parameter.Key.ToLower() == "address name ")
                {
                    Address = parameter.Value;
                }
            }

            // An address name takes precedence: with one present the line shows the address,
            // otherwise it shows the account name, even when that is empty too.
            if (!string.IsNullOrEmpty(Address))
            {
                PDFDocument.Add(new Chunk(
                    String.Format("From Date: {0}     To Date: {1}     Address: {2}     ({3} PORTAL - {4})", FromDate, ToDate, Address, CompanyName, ReportTitle)
                    , FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL)));
            }
            else
            {
                PDFDocument.Add(new Chunk(
                    String.Format("From Date: {0}     To Date: {1}     Account: {2}     ({3} PORTAL - {4})", FromDate, ToDate, AccountName, CompanyName, ReportTitle)
                    , FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL)));
            }

            // Blank paragraph so the graph or overview table starts below the filter line.
            PDFDocument.Add(new Paragraph(" "));

            // ReportGraph is scaled to 60 percent before it is added; when it is null only the
            // text line is printed.
            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60);
                PDFDocument.Add(ReportGraph);
            }
        }

        /// <summary>
        /// Entry point: opens the document, renders each wrapper in list order, closes the document
        /// and returns the stream. An empty list still opens and closes the document. The document
        /// cannot be reopened afterwards, so each instance serves one call.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<WasteDataWrapper> dataStore, Dictionary<string, string> reportParamaters, string wasteReportImage, bool showEnergyRecovered, int maxPdfGraphItems, string companyName, bool showLandfilled)
        {
            ReportTitle = reportTitle;
            CompanyName = companyName;

            // The sections call PDFDocument.Add, which requires the document to be open.
            PDFDocument.Open();

            foreach (WasteDataWrapper row in dataStore)
            {
                GenerateReportData(row, showEnergyRecovered, wasteReportImage, maxPdfGraphItems, showLandfilled, reportParamaters);
                // Each wrapper starts on a fresh page, including after the last one.
                PDFDocument.NewPage();
                PageNo++;
            }

            PDFDocument.Close();
            // A MemoryStream closed by the writer would throw on setting Position, so the rewind
            // happens only when the writer leaves it open; callers then read from the start.
            if (!this.CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Renders one wrapper's sections in a fixed order, skipping any whose collection is empty.
        /// Each collection must be non-null, because Count() is called on it. The closing note is
        /// added even when the wrapper is null.
        /// </summary>
        private void GenerateReportData(WasteDataWrapper dataStore, bool showEnergyRecovered, string wasteReportImage, int maxPdfGraphItems, bool showLandfilled, Dictionary<string, string> reportParamaters)
        {
            if (dataStore != null)
            {
                // The filter line and ReportGraph are printed inside the overview section, so they
                // appear only when this collection has rows.
                if (dataStore.RecycleOverview.Count() > 0)
                    GenerateRecyclingOverview(dataStore.RecycleOverview, showEnergyRecovered, showLandfilled, reportParamaters);

                if (dataStore.ContainersUsed.Count() > 0)
                    GenerateContainersUsed(dataStore.ContainersUsed);

                if (dataStore.WasteTypesRemoved.Count() > 0)
                    GenerateWasteTypeRemoved(dataStore.WasteTypesRemoved, maxPdfGraphItems);

                if (dataStore.DivertedFromLandfill.Count() > 0)
                    GenerateDivertedFromLandfill(dataStore.DivertedFromLandfill);

                if (dataStore.RecyclingSummary.Count() > 0)
                    GenerateWasteSummary(dataStore.RecyclingSummary);

                if (dataStore.WasteMovement.Count() > 0)
                    GenerateWasteMovement(dataStore.WasteMovement);
            }

            // Added after the last section, and on its own when the wrapper is null.
            PDFDocument.Add(new Phrase("Note: This report is provided for information purposes only. The figures are included on your invoices and waste transfer notes.", FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL)));
        }
        #region RecyclingOverview
        /// <summary>
        /// Draws the overview block: the filter line, then a bordered table with the pie and its
        /// percentage blocks on the left and a per-material tonnage table on the right. Amounts are
        /// in kilograms and are shown divided by 1000 as tonnes.
        /// </summary>
        private void GenerateRecyclingOverview(IEnumerable<RecycleOverview> recycleOverview, bool showEnergyRecovered, bool showLandfilled, Dictionary<string, string> reportParamaters)
        {
            // Quantities are in kilograms: 2500 kg is shown as 2.50 tonnes.
            int kilogramsPerTonne = 1000;
            PrintFilters(reportParamaters);

            decimal? wroRecycledPct = 0;

            // Total tonnage
            var totalWeight = recycleOverview.Sum(x => x.TotalQuantity.GetValueOrDefault());

            decimal wroEnergyRecoveredPct = 0;
            decimal wroMaterialWasteAmount = 0;
            decimal wroRecycledAmount = 0;
            decimal wroLandfillPct = 0;
            decimal wroTotalLandfillAmount = 0;
            // With a total weight of zero, all amounts and percentages stay 0, so no division by
            // zero happens.
            if (totalWeight != 0) // No need to do any processing if 0 - this is probably a mistake
            {
                wroMaterialWasteAmount = recycleOverview.Sum(x => x.TotalEnergyRecoveryAmount);
                // Share of total weight that went to energy recovery. Example: total 2000 kg with
                // 500 kg energy recovered gives 500 / 2000 * 100 = 25%.
                wroEnergyRecoveredPct = wroMaterialWasteAmount != 0 // No need to calculate 0%
                    ? wroMaterialWasteAmount / totalWeight * 100
                    : 0;

                wroRecycledAmount = recycleOverview.Sum(x => x.TotalRecycleAmount.GetValueOrDefault());
                var totalRecycledAmount = recycleOverview.Sum(x => x.TotalRecycleAmount.GetValueOrDefault());
                // No need to calculate 0%
                wroRecycledPct = totalRecycledAmount != 0
                    ? totalRecycledAmount / totalWeight * 100
                    : 0;

                // Landfill is the remainder: total minus energy recovered minus recycled. With
                // 2000 kg total, 500 kg energy and 1200 kg recycled it is 300 kg, so 15%. It goes
                // negative when recovered plus recycled exceed the total.
                wroTotalLandfillAmount = recycleOverview.Sum(x => x.TotalQuantity.GetValueOrDefault()) - wroMaterialWasteAmount - totalRecycledAmount;
                wroLandfillPct = wroTotalLandfillAmount != 0
                    ? wroTotalLandfillAmount / totalWeight * 100
                    : 0;
            }

            // The pie gets the percentages computed above, so its slices match the figures in the
            // blocks beside it.
            var wroPieChart =
            GenerateRecyclingITextPie(200, 200, false, showLandfilled, recycleOverview, wroEnergyRecoveredPct, wroRecycledPct, wroLandfillPct, showEnergyRecovered);

            // Three columns (description, EWC, tonnage) in relative widths 35:20:20.
            PdfPTable RecyclePieData = CreateTable(new float[] { 35, 20, 20 }, 2, 0, "none");
            RecyclePieData.WidthPercentage = 98;
            RecyclePieData.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
            RecyclePieData.DefaultCell.FixedHeight = 18;

            RecyclePieData.AddCell(new Phrase("Description", _fontBold));
            RecyclePieData.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            RecyclePieData.AddCell(new Phrase("EWC", _fontBold));
            RecyclePieData.AddCell(new Phrase("Tonnage", _fontBold));
            RecyclePieData.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
            foreach (var row in recycleOverview)
            {
                // Only the description cell takes the row's map colour, which matches its pie
                // slice; the background is reset to white before the other two cells. Rows without
                // a colour keep the white background.
                if (!string.IsNullOrEmpty(row.MapColour))
                    RecyclePieData.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(row.MapColour);
                RecyclePieData.AddCell(new Phrase(row.Description, _font));
                RecyclePieData.DefaultCell.BackgroundColor = BaseColor.WHITE;
                RecyclePieData.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
                RecyclePieData.AddCell(new Phrase(string.Format("{0:F2}", row.EWC), _font));
                // A null TotalQuantity stays null after the division and prints as an empty cell.
                RecyclePieData.AddCell(new Phrase(string.Format("{0:F2}", row.TotalQuantity / kilogramsPerTonne), _font));
                RecyclePieData.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
            }

            // Three blank cells make one empty row under the data.
            RecyclePieData.AddCell(new Phrase(" ", _font));
            RecyclePieData.AddCell(new Phrase(" ", _font));
            RecyclePieData.AddCell(new Phrase(" ", _font));


            // Single-cell table that draws the black frame around the whole overview block.
            PdfPTable PageBorder = CreateTable(new float[] { 1 }, 2, 1, "black");
            PdfPTable containerPieContainer = CreateTable(new float[] { 60, 40 }, 1, 0, "none");
            containerPieContainer.WidthPercentage = 98;
            containerPieContainer.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            PdfPCell containerCell = new PdfPCell(new Phrase("Waste Recycling Overview", BlueContentSubHead)) { Border = 0, Colspan = 2 };
            containerPieContainer.AddCell(containerCell);


            // Two columns: the pie in the left column spanning seven rows, and a stack of spacer
            // and figure blocks in the right column.
            PdfPTable containerPie = CreateTable(new float[] { 50, 50 }, 4, 0, "none");

            // Without a pie, an empty cell still spans seven rows, so the figure blocks keep their
            // place in the right column.
            if (wroPieChart != null)
            {
                containerPie.AddCell(new PdfPCell(wroPieChart) { Rowspan = 7, Border = 0, HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER });
            }
            else
            {
                containerPie.DefaultCell.Rowspan = 7;
                containerPie.AddCell(new Phrase("", _font));
            }
            // Back to a span of 1 so the right-hand cells each take one row.
            containerPie.DefaultCell.Rowspan = 1;
            containerPie.AddCell(new Phrase("\n\n\n\n", _font));

            // Recycled
            PdfPTable containerPiePC = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
            // Each figure block is a nested two-column table: a coloured label cell spanning two
            // rows, with the percentage and tonnage stacked beside it. The colours match the pie
            // slices.
            PdfPCell ContainerPieCell = new PdfPCell();
            ContainerPieCell.BackgroundColor = new BaseColor(75, 178, 197);
            ContainerPieCell.Rowspan = 2;
            ContainerPieCell.AddElement(new Phrase("Recycled ", LargeInnerFontWhite));
            containerPiePC.AddCell(ContainerPieCell);
            // The percentage was computed on kilograms, while the amount on the next line is
            // divided by 1000 into tonnes.
            containerPiePC.AddCell(new Phrase(string.Format("{0:0.00}", wroRecycledPct) + " %", LargeInnerFontGray));
            containerPiePC.AddCell(new Phrase(string.Format("{0:0.00}", (wroRecycledAmount / kilogramsPerTonne)) + " tonnes", LargeInnerFontGray));
            containerPie.AddCell(containerPiePC);

            // The energy recovered block is added only when showEnergyRecovered is set, so the
            // right column then has one block fewer.
            if (showEnergyRecovered)
            {
                ContainerPieCell = new PdfPCell();
                ContainerPieCell.BackgroundColor = new BaseColor(234, 162, 40);
                ContainerPieCell.Rowspan = 2;
                ContainerPieCell.AddElement(new Phrase("Energy Recovered ", LargeInnerFontWhite));
                containerPiePC = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                containerPiePC.AddCell(ContainerPieCell);
                containerPiePC.AddCell(new Phrase(string.Format("{0:0.00}", wroEnergyRecoveredPct) + " %", LargeInnerFontGray));
                containerPiePC.AddCell(new Phrase(string.Format("{0:0.00}", (wroMaterialWasteAmount / kilogramsPerTonne)) + " tonnes", LargeInnerFontGray));
                containerPie.AddCell(containerPiePC);
            }

            // The landfill block is always shown, even when showLandfilled leaves it out of the
            // pie.
            ContainerPieCell = new PdfPCell();
            ContainerPieCell.BackgroundColor = new BaseColor(197, 180, 127);
            ContainerPieCell.Rowspan = 2;
            ContainerPieCell.AddElement(new Phrase("Landfilled ", LargeInnerFontWhite));
            containerPiePC = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
            containerPiePC.AddCell(ContainerPieCell);
            containerPiePC.AddCell(new Phrase(string.Format("{0:0.00}", wroLandfillPct) + " %", LargeInnerFontGray));
            containerPiePC.AddCell(new Phrase(string.Format("{0:0.00}", (wroTotalLandfillAmount / kilogramsPerTonne)) + " tonnes", LargeInnerFontGray));
            containerPie.AddCell(containerPiePC);
            containerPie.AddCell(new Phrase("\n\n"));


            // Total tonnage
            containerPiePC = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
            // The total tonnage is the sum of all rows' TotalQuantity, converted from kilograms
            // like the other blocks.
            containerPiePC.AddCell(new Phrase("Total Tonnage ", LargeInnerFontGray));
            containerPiePC.AddCell(new Phrase(string.Format("{0:0.00}", (totalWeight / kilogramsPerTonne)) + " tonnes", LargeInnerFontGray));
            containerPie.AddCell(containerPiePC);
            containerPie.AddCell(new Phrase("\n\n"));




            // The pie block goes in the wider left column (60) and the tonnage table in the right
            // (40), under the heading cell that spans both.
            containerPieContainer.AddCell(containerPie);
            containerPieContainer.AddCell(RecyclePieData);

            PageBorder.AddCell(containerPieContainer);

            PDFDocument.Add(PageBorder);
        }

        /// <summary>
        /// Turns the overview percentages into pie slices. With energy recovery shown there are
        /// separate recycled and refuse derived fuel slices; otherwise one diverted slice holds
        /// their sum. A landfilled slice is added in either case only when showLandfilled is set.
        /// </summary>
        public Image GenerateRecyclingITextPie(int width, int height, bool showLegend, bool showLandfilled, IEnumerable<RecycleOverview> recycleOverview, decimal energyRecoveredPc, decimal? recycledPc, decimal landfilledPc, bool showEnergyRecovered)
        {
            List<ItemData> pieData = new List<ItemData>();

            // Example: 60% recycled and 25% energy recovered give a diverted slice of 85, labelled
            // "Diverted - 85.00". A null recycled percentage counts as 0.
            var totalDiverted = energyRecoveredPc + recycledPc.GetValueOrDefault();
            if (showEnergyRecovered)
            {
                var itemData = new ItemData() { Name = $"Recycled - {recycledPc:F2}%", Value = recycledPc.GetValueOrDefault(), Colour = Color.FromArgb(75, 178, 197) };
                pieData.Add(itemData);

                itemData = new ItemData() { Name = $"Refuse Derived Fuel - {energyRecoveredPc:F2}%", Value = energyRecoveredPc, Colour = Color.FromArgb(234, 162, 40) };
                pieData.Add(itemData);

                // Landfilled
                if (showLandfilled)
                {
                    itemData = new ItemData() { Name = $"Landfilled - {landfilledPc:F2}%", Value = landfilledPc, Colour = Color.FromArgb(197, 180, 127) };
                    pieData.Add(itemData);
                }
            }
            else
            {
                // In this branch the labels carry the number without a percent sign.
                var itemData = new ItemData() { Name = $"Diverted - {totalDiverted:F2}", Value = totalDiverted, Colour = Color.FromArgb(75, 178, 197) };
                pieData.Add(itemData);

                // Landfilled
                if (showLandfilled)
                {
                    itemData = new ItemData() { Name = $"Landfilled - {landfilledPc:F2}", Value = landfilledPc, Colour = Color.FromArgb(234, 162, 40) };
                    pieData.Add(itemData);
                }
            }

            // The pie image is built by ItextHelper from the slice list, in the order the slices
            // were added.
            return ItextHelper.GenerateITextPie(pieData, "", width, height, true, Docking.Bottom, true);
        }

        /// <summary>
        /// Adds each row's recycle percentage (null counted as 0) and each row's energy recovery
        /// percentage into one total. Example: rows with 40 and 20 recycled and 5 and 0 energy
        /// recovered give 65.
        /// </summary>
        private decimal GetWRORecycledPctNoEnergyRecovery(IEnumerable<RecycleOverview> recycleOverview)
        {
            var wRORecyclePercentage = recycleOverview.Sum(a => a.RecyclePercentage.GetValueOrDefault());
            var wROEnergyRecoveryPercentage = recycleOverview.Sum(a => a.EnergyRecoveryPercentage);
            return wRORecyclePercentage + wROEnergyRecoveryPercentage;
        }
        #endregion
        #region Waste Type Removed

        /// <summary>
        /// Draws the waste types table, followed by one or more column charts of weight per waste
        /// type, all in one black frame. It ends with a page break, so the next section starts on a
        /// new page.
        /// </summary>
        private void GenerateWasteTypeRemoved(IEnumerable<WasteTypeRemoved> wasteTypeRemoved, int maxPdfGraphItems)
        {
            PDFDocument.Add(new Phrase(" ", _font));

            PdfPCell PdfCell = null;
            // Eight columns, with the description four times the relative width 12 used by the
            // other seven; the heading cell spans all eight.
            PdfPTable TableContent = CreateTable(new float[] { 28, 12, 12, 12, 12, 12, 12, 12 }, 4f, 0f, "lightgrey");
            PdfCell = new PdfPCell(new Phrase("Waste Types Removed\r\r", BlueContentSubHead)) { Colspan = 8, Border = 0 };
            TableContent.AddCell(PdfCell);

            TableContent.AddCell(new Phrase("Waste Type", _fontBold));
            TableContent.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            TableContent.AddCell(new Phrase("EWC Code", _fontBold));
            TableContent.AddCell(new Phrase("m³", _fontBold));
            TableContent.AddCell(new Phrase("Weight (tonne)", _fontBold));
            TableContent.AddCell(new Phrase("m³ Recycled", _fontBold));
            TableContent.AddCell(new Phrase("m³ RDF", _fontBold));
            TableContent.AddCell(new Phrase("m³ Landfilled ", _fontBold));
            TableContent.AddCell(new Phrase("Waste Percentage ", _fontBold));

            foreach (WasteTypeRemoved row in wasteTypeRemoved)
            {
                TableContent.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
                // Only the description cell takes the map colour; the background returns to white
                // before the figure cells.
                if (!string.IsNullOrEmpty(row.MapColour))
                    TableContent.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(row.MapColour);
                TableContent.AddCell(new Phrase(row.Description, _font));
                TableContent.DefaultCell.BackgroundColor = BaseColor.WHITE;
                TableContent.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
                TableContent.AddCell(new Phrase(row.EWCcode, _font));
                // A missing value prints as an empty cell, apart from m³ RDF, which prints 0.00
                // when missing.
                TableContent.AddCell(new Phrase(row.CM3.HasValue ? row.CM3.Value.ToString("0.00") : "", _font));
                TableContent.AddCell(new Phrase(row.Weight.HasValue ? row.Weight.Value.ToString("0.00") : "", _font));
                TableContent.AddCell(new Phrase(row.CM3Recycled.HasValue ? row.CM3Recycled.Value.ToString("0.00") : "", _font));
                TableContent.AddCell(new Phrase(string.Format("{0:0.00}", row.CM3RDF.HasValue ? row.CM3RDF.Value : 0), _font));
                TableContent.AddCell(new Phrase(row.CM3Landfilled.HasValue ? row.CM3Landfilled.Value.ToString("0.00") : "", _font));
                TableContent.AddCell(new Phrase(row.WastePercentage.HasValue ? row.WastePercentage.Value.ToString("0.00") : "", _font));
            }

            // Borderless blank row between the table and the charts, eight cells so the row is
            // complete.
            TableContent.DefaultCell.BorderWidth = 0;
            TableContent.AddCell(new Phrase(" ", _font));
            TableContent.AddCell(new Phrase(" ", _font));
            TableContent.AddCell(new Phrase(" ", _font));
            TableContent.AddCell(new Phrase(" ", _font));
            TableContent.AddCell(new Phrase(" ", _font));
            TableContent.AddCell(new Phrase(" ", _font));
            TableContent.AddCell(new Phrase(" ", _font));
            TableContent.AddCell(new Phrase(" ", _font));

            // One image per chart. When maxPdfGraphItems is positive, long lists are split across
            // several charts of 700 by 250.
            List<Image> columnChartImages = GenerateWasteTypesColumnChart(700, 250, maxPdfGraphItems, wasteTypeRemoved);

            foreach (var img in columnChartImages)
            {
                // Each chart spans all eight columns and is centred.
                PdfCell = new PdfPCell(img) { HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER, Colspan = 8, Border = 0 };
                TableContent.AddCell(PdfCell);
            }

            PdfPTable PageBorder = CreateTable(new float[] { 1 }, 2, 1, "black");
            PageBorder.AddCell(TableContent);

            PDFDocument.Add(PageBorder);

            // Page break after the waste types, so the diverted from landfill section starts on a
            // new page.
            PDFDocument.NewPage();
        }

        /// <summary>
        /// With maxItems of zero or less, all waste types go in one chart. Otherwise the weights
        /// are passed through GetSplitChartData and one chart is drawn per group, so from here that
        /// method only receives a positive maxItems.
        /// </summary>
        public List<Image> GenerateWasteTypesColumnChart(int width, int height, int maxItems, IEnumerable<WasteTypeRemoved> wasteTypesRemoved)
        {
            var chartImages = new List<Image>();
            if (maxItems <= 0)
            {
                chartImages.Add(GenerateWasteTypesColumnChart(width, height, wasteTypesRemoved));
            }
            else
            {
                // Each waste type becomes a description and weight pair, with a missing weight as
                // 0.
                var data = wasteTypesRemoved.Select(w => new KeyValuePair<string, decimal>(w.Description, w.Weight.GetValueOrDefault())).ToList();

                var dataList = GetSplitChartData(data, maxItems);
                foreach (var chartData in dataList)
                {
                    var chartImage = ItextHelper.GenerateColumnChart(chartData, "", "Waste Type", "Weight (tonne)", width, height);
                    chartImages.Add(chartImage);
                }

            }

            return chartImages;
        }

        /// <summary>
        /// Single chart of every waste type's weight in list order, with no sorting or splitting.
        /// </summary>
        public Image GenerateWasteTypesColumnChart(int width, int height, IEnumerable<WasteTypeRemoved> wasteTypesRemoved)
        {
            var data = wasteTypesRemoved.Select(w => new KeyValuePair<string, decimal>(w.Description, w.Weight.GetValueOrDefault())).ToList();
            return ItextHelper.GenerateColumnChart(data, "", "Waste Type", "Weight (tonne)", width, height );
        }

        /// <summary>
        /// Splits chart items into charts of equal length, largest values first. When there are
        /// more items than maxItems, it lowers the per-chart count as far as it can without needing
        /// more charts, then pads the last chart with (null, 0) entries. Otherwise it returns one
        /// group holding the input list itself, which is null when the input is null.
        /// </summary>
        public static List<List<KeyValuePair<string, decimal>>> GetSplitChartData(List<KeyValuePair<string, decimal>> chartItems, int maxItems)
        {
            var splitChartItems = new List<List<KeyValuePair<string, decimal>>>();
            // Zero or a negative maxItems falls back to 8 items per chart.
            if (maxItems <= 0)
                maxItems = 8;

            var fixedChartLength = false;

            if (chartItems != null && chartItems.Count > maxItems)
            {
                // Sorted by value, largest first, so the first chart holds the biggest items.
                var chartItemsSorted = chartItems.OrderByDescending(o => o.Value).ToList();

                // Number of charts needed at maxItems each: the whole charts plus one for any
                // leftover. Example: 10 items at 8 per chart gives 1 remainder 2, so 2 charts.
                var numCharts = Math.DivRem(chartItemsSorted.Count, maxItems, out int remainder);
                var numCharts2 = numCharts;
                if (remainder > 0)
                {
                    if (numCharts2 * maxItems < chartItemsSorted.Count)
                    {
                        numCharts2++;
                    }
                }

                // If last chart with single or low number of items, check if we can remove charts and redistribute the data evenly across the charts
                if (remainder > 0)
                {
                    // Tries smaller per-chart counts, one less each pass, while the chart count
                    // stays the same. The last count that still fits is kept in
                    // numToReduceChartsBy; -1 means none fitted.
                    var numToReduceChartsBy = -1; // Flag to indicate we have attempted to decrease the number of charts by one and evenly distributed the data
                    var tempMaxNumItemsPerChart = maxItems - 1;
                    bool loopFinished = false;
                    while (!loopFinished) // Iterate multiple times if required
                    {
                        var tempCount = Math.DivRem(chartItemsSorted.Count, tempMaxNumItemsPerChart, out int tempRemainder);
                        var tempNumCharts = tempCount;
                        if (tempRemainder > 0) // This should always be the case
                        {
                            if (tempCount * tempMaxNumItemsPerChart < chartItemsSorted.Count)
                            {
                                tempNumCharts++;
                            }
                        }

                        // Keeps shrinking while the chart count is unchanged and the count is
                        // above 2. Example for 10 items and 2 charts: 7 gives 2 charts, 6 gives 2,
                        // 5 gives 2 and 4 gives 3, so it stops and keeps 5.
                        if (tempNumCharts == numCharts2 && tempMaxNumItemsPerChart <= maxItems && tempMaxNumItemsPerChart > 2)
                        {
                            loopFinished = false;
                            numToReduceChartsBy = tempMaxNumItemsPerChart;
                            tempMaxNumItemsPerChart--;
                        }
                        else
                        {
                            loopFinished = true;
                        }
                    }
                    // The adopted count evens out the charts: 10 items end up as two charts of 5
                    // instead of 8 and 2.
                    if (numToReduceChartsBy > 0)
                    {
                        maxItems = numToReduceChartsBy;
                    }
                }

                // Chart i takes the sorted items from i * maxItems onward, so each chart has
                // exactly maxItems entries.
                var arr = chartItemsSorted.ToArray();
                for (var i = 0; i < numCharts2; i++)
                {
                    var dataList = new List<KeyValuePair<string, decimal>>();
                    var count = 0;
                    while (count < maxItems)
                    {
                        try
                        {
                            var x = i * maxItems + count;
                            var arrItem = arr[x];

                            dataList.Add(arrItem);
                        }
                        catch (Exception)
                        {
                            // Reading past the end of the array throws, and the slot is filled
                            // with a (null, 0) pair instead. Example: 11 items with maxItems 8
                            // settle on 6 per chart, so the second chart holds 5 items and one
                            // pad.
                            var tempItem = new KeyValuePair<string, decimal>(null, 0);
                            try
                            {
                                dataList.Add(tempItem);
                            }
                            catch
                            {
                                // ignored
                            }
                        }
                        count += 1;
                    }
                    splitChartItems.Add(dataList);
                }

                fixedChartLength = true;
            }

            // With maxItems or fewer items, or a null list, the caller gets the original list as
            // the only chart.
            if (!fixedChartLength)
            {
                splitChartItems.Add(chartItems);
            }

            return splitChartItems;
        }
        #endregion
        #region Diverted From Landfill
        /// <summary>
        /// Draws the diverted from landfill block: a pie in the left column and, on the right, a
        /// per-material table ending with a total row, all in a black frame.
        /// </summary>
        private void GenerateDivertedFromLandfill(IEnumerable<WasteDivertedFromLandfill> divertedFromLandfill)
        {
            // The total is the sum of DivertedAmount, with missing values as 0. The same total is
            // passed to the pie, which measures recycled plus RDF amounts against it.
            var totalDiverted = divertedFromLandfill.Sum(x => x.DivertedAmount.GetValueOrDefault());
            var pieChart = GenerateDivertedITextPie(500, 500, divertedFromLandfill, totalDiverted);

            // Two columns in relative widths 40:30: description and diverted tonnes.
            PdfPTable diverted = CreateTable(new float[] { 40, 30 }, 4, 0, "lightgrey");
            diverted.WidthPercentage = 98;
            diverted.DefaultCell.FixedHeight = 18;
            diverted.AddCell(new Phrase("Description", _fontBold));
            diverted.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            diverted.AddCell(new Phrase("Diverted (tonne)", _fontBold));

            foreach (WasteDivertedFromLandfill row in divertedFromLandfill)
            {
                diverted.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
                if (!string.IsNullOrEmpty(row.MapColour))
                    diverted.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(row.MapColour);
                diverted.AddCell(new Phrase(row.Description, _font));
                diverted.DefaultCell.BackgroundColor = BaseColor.WHITE;
                diverted.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
                // A null DivertedAmount prints as an empty cell.
                diverted.AddCell(new Phrase(string.Format("{0:0.00}", row.DivertedAmount), _font));
            }

            // The total row's label cell uses a fixed colour, and the amount cell beside it is
            // white.
            diverted.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor("#4BB2C5");
            diverted.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
            diverted.AddCell(new Phrase("Total Diverted From Landfill", _font));
            diverted.DefaultCell.BackgroundColor = BaseColor.WHITE;
            diverted.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            diverted.AddCell(new Phrase(totalDiverted.ToString("0.00"), _font));

            // Borderless blank row after the total.
            diverted.DefaultCell.BorderWidth = 0;
            diverted.AddCell(new Phrase(" ", _font));
            diverted.AddCell(new Phrase(" ", _font));

            PdfPTable containerDiverted = CreateTable(new float[] { 60, 40 }, 4, 0, "none");
            containerDiverted.WidthPercentage = 98;
            containerDiverted.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            PdfPCell pdfCell = new PdfPCell(new Phrase("Waste Diverted From Landfill", BlueContentSubHead)) { Border = 0, Colspan = 2 };
            containerDiverted.AddCell(pdfCell);
            // Cells added through the default cell from here on, the pie and the table, get a
            // fixed height of 520; the heading above is an explicit cell, so it is not affected.
            containerDiverted.DefaultCell.FixedHeight = 520;

            // The pie sits in a nested table at 80:20 with an empty cell on the right; without a
            // pie an empty cell keeps the left column.
            if (pieChart != null)
            {
                var pie = CreateTable(new float[] { 80, 20 }, 4, 0, "none");
                pie.AddCell(pieChart);
                pie.AddCell(new Phrase(" ", _font));

                containerDiverted.AddCell(pie);
            }
            else
                containerDiverted.AddCell(new Phrase("", _font));

            containerDiverted.AddCell(diverted);

            PdfPTable PageBorder = CreateTable(new float[] { 1 }, 2, 1, "black");
            PageBorder.AddCell(containerDiverted);

            PDFDocument.Add(PageBorder);
        }

        /// <summary>
        /// Each slice is a material's share of the diverted total, in percent. RecycledAmount and
        /// RDFAmount are added, with a missing amount counted as 0. With a total of zero or less,
        /// every slice is 0.
        /// </summary>
        public Image GenerateDivertedITextPie(int width, int height, IEnumerable<WasteDivertedFromLandfill> divertedFromLandfill, decimal dFLTotalDiverted)
        {
            // Slice colours are parsed from each row's MapColour as an HTML colour string.
            var pieData = divertedFromLandfill.Select(
                d =>
                {
                    return new ItemData
                    {
                        Name = d.Description,
                        Value = dFLTotalDiverted > 0
                            ? (d.RecycledAmount.GetValueOrDefault() + d.RDFAmount.GetValueOrDefault()) / dFLTotalDiverted * 100
                            : 0,
                        Colour = ColorTranslator.FromHtml(d.MapColour)
                    };
                }
            ).ToList();

            return ItextHelper.GenerateITextPie(pieData, "", width, height, true, Docking.Bottom, true);
        }
        #endregion
        #region Containers Used
        /// <summary>
        /// Draws a quantity matrix: one row per distinct product code and one column per distinct
        /// unit of sale code, then the row total, average tonnes per unit and an empty filler
        /// column.
        /// </summary>
        private void GenerateContainersUsed(IEnumerable<ContainerUsed> containersUsed)
        {
            PDFDocument.Add(new Phrase("\n", _font));

            PdfPCell PdfCell = null;

            // Distinct codes sorted by their string value, so rows and columns come out in a
            // stable order whatever the input order.
            var uniqueContainer = containersUsed.Select(c => c.ProductCode).Distinct().OrderBy(c => c).ToList();
            var uniqueUnitOfSale = containersUsed.Select(c => c.UnitOfSaleCode).Distinct().OrderBy(c => c).ToList();

            // Column count is units of sale plus 4: description, total, average and filler. The
            // description is 50 wide, every other column but the last is 30, and the filler takes
            // what is left of 300. Example: 2 units give 6 columns, widths 50, 30, 30, 30, 30 and
            // 180.
            float[] colWidths = new float[uniqueUnitOfSale.Count + 4];
            colWidths[0] = 50;
            float someWidth = 30;
            float effectiveWidth = 300;
            for (int i = 1; i < colWidths.Length - 1; i++)
            {
                colWidths[i] = someWidth;
                effectiveWidth = effectiveWidth - someWidth;
            }
            // With 9 or more units the leftover goes below zero (9 units give 300 - 330 = -30),
            // and the filler width is set to 0.
            colWidths[colWidths.Length - 1] = effectiveWidth < 0 ? 0 : effectiveWidth;

            PdfPTable tblContainersUsed = CreateTable(colWidths, 4f, 0f, "none");
            tblContainersUsed.DefaultCell.FixedHeight = 18;

            // The heading spans every column, however many units of sale there are.
            PdfCell = new PdfPCell(new Phrase("Containers Used\r\r", BlueContentSubHead)) { Colspan = colWidths.Count(), Border = 0 };
            tblContainersUsed.AddCell(PdfCell);

            tblContainersUsed.AddCell(new Phrase("Description", _fontBold));
            tblContainersUsed.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            // One header cell per unit of sale in the same sorted order as the value cells, so the
            // columns line up.
            uniqueUnitOfSale.ForEach(u => { tblContainersUsed.AddCell(new Phrase(u, _fontBold)); });
            tblContainersUsed.AddCell(new Phrase("Total", _fontBold));
            tblContainersUsed.AddCell(new Phrase("Avg. tonnes", _fontBold));
            // Empty cell under the filler column, so the header row is complete.
            tblContainersUsed.AddCell("");

            foreach (string Container in uniqueContainer)
            {
                tblContainersUsed.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
                tblContainersUsed.DefaultCell.BackgroundColor = tbColour;
                tblContainersUsed.AddCell(new Phrase(Container, _font));
                tblContainersUsed.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
                tblContainersUsed.DefaultCell.BackgroundColor = BaseColor.WHITE;

                foreach (string UnitOfSale in uniqueUnitOfSale)
                {
                    // Sum of quantities for this product and unit of sale; a pair with no rows
                    // shows 0.
                    decimal Result = containersUsed.Where(c => c.ProductCode == Container && c.UnitOfSaleCode == UnitOfSale).Sum(c => c.Quantity);
                    tblContainersUsed.AddCell(new Phrase(Result.ToString(), _font));
                }


                // The row total is converted to a 16-bit integer, which rounds a decimal to the
                // nearest whole number (2.4 becomes 2) and throws OverflowException above 32767.
                int resulttotal = Convert.ToInt16(containersUsed.Where(c => c.ProductCode == Container).Sum(c => c.Quantity));
                decimal resultTonnes = containersUsed.Where(c => c.ProductCode == Container).Sum(c => c.ComponentTonnes.GetValueOrDefault());
                // Average tonnes per unit: summed ComponentTonnes (missing as 0) over the
                // whole-number total, with 0 when the total is 0. Example: 3.6 tonnes over 4 units
                // gives 0.90.
                var AvgTonnes = (resulttotal != 0) ? (resultTonnes / resulttotal) : 0;

                tblContainersUsed.AddCell(new Phrase(resulttotal.ToString(), _font));
                // The space in the format string puts a leading space in front of the number.
                tblContainersUsed.AddCell(new Phrase(string.Format("{0: 0.00}", AvgTonnes), _font));
                tblContainersUsed.AddCell("");


            }


            PdfPTable PageBorder = CreateTable(new float[] { 1 }, 2, 1, "black");
            PageBorder.AddCell(tblContainersUsed);

            PDFDocument.Add(PageBorder);
        }
        #endregion

        #region Waste Summary
        /// <summary>
        /// Draws the total waste summary on a new page: a nine-row figures table with a weight pie
        /// under it, in one frame. Averages are taken per distinct ticket number, and recycled and
        /// RDF shares are percentages of the total m³.
        /// </summary>
        private void GenerateWasteSummary(IEnumerable<RecyclingSummary> recyclingSummary)
        {
            PDFDocument.NewPage();
            PdfPCell PdfCell = null;

            // Total tonnage
            var rSTotalTippedWeight = recyclingSummary.Sum(x => x.Weight.GetValueOrDefault());

            // Average Weight Per Transaction
            var uniqueTicketNo = recyclingSummary.Select(t => t.TicketNo).Distinct().Count();
            // Example: rows with tickets 1, 1 and 2 weighing 2, 3 and 5 give a total of 10 over 2
            // tickets, so 5 per transaction; no rows give 0.
            var rSAvgWeightPerTransaction = uniqueTicketNo == 0 ? 0 : rSTotalTippedWeight / uniqueTicketNo;

            // Total M^3
            var rSTotalM3Tipped = recyclingSummary.Sum(x => x.M3.GetValueOrDefault());

            // Average M^3 Per Transaction
            var rSAvgM3PerTransaction = uniqueTicketNo == 0 ? 0 : rSTotalM3Tipped / uniqueTicketNo;


            // Distinct Code values among rows with a positive RecycleAmount; the recycled m³ is
            // averaged over this count, or 0 when it is 0.
            var rSTotalM3CompaniesUsed = recyclingSummary.Where(t => t.RecycleAmount > 0).Select(t => t.Code).Distinct().Count();
            var rSRecycledAmountM3 = recyclingSummary.Sum(x => x.RecycleAmountM3.GetValueOrDefault());
            var rSAverageM3RecycledPerCompanyUsed = rSTotalM3CompaniesUsed == 0 ? 0 : rSRecycledAmountM3 / rSTotalM3CompaniesUsed;
            var rSAverageM3RecycledPerTransaction = uniqueTicketNo == 0 ? 0 : (rSRecycledAmountM3 / uniqueTicketNo);

            // RDF
            var rsRDFAmountM3 = recyclingSummary.Sum(x => x.RDFAmountM3.GetValueOrDefault());

            // Calculate avg landfilled
            var rSAverageM3Landfilled = rSTotalM3Tipped - (rSRecycledAmountM3 + rsRDFAmountM3);

            // Shares of the total m³: 30 m³ recycled out of 120 m³ gives 25.00; a total of zero or
            // less gives 0.
            var rSRecycledPct = rSTotalM3Tipped > 0 ? rSRecycledAmountM3 / rSTotalM3Tipped * 100 : 0;
            var rSRDFPct = rSTotalM3Tipped > 0 ? rsRDFAmountM3 / rSTotalM3Tipped * 100 : 0;

            // The pie groups weight by material and compares each group to the total tipped weight
            // computed above.
            var rSPieChart = GenerateWasteSummaryITextPie(400, 360, recyclingSummary, rSTotalTippedWeight);



            // One column: heading, figures table and pie stacked top to bottom and centred.
            PdfPTable containerTotalWaste = CreateTable(new float[] { 1 }, 4, 0, "none");
            containerTotalWaste.WidthPercentage = 98;
            containerTotalWaste.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            PdfCell = new PdfPCell(new Phrase("Total Waste Summary", BlueContentSubHead)) { Border = 0 };
            containerTotalWaste.AddCell(PdfCell);

            // Three columns: label on a grey background, value on white, unit.
            PdfPTable summaryDetails = CreateTable(new float[] { 33, 33, 33 }, 4, 0, "lightgrey");
            summaryDetails.TotalWidth = 400;

            // Row 1
            summaryDetails.DefaultCell.FixedHeight = 18;
            summaryDetails.DefaultCell.BackgroundColor = tbColour;
            summaryDetails.AddCell(new Phrase("Total Weight Tipped", _fontBold));
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            summaryDetails.DefaultCell.BackgroundColor = BaseColor.WHITE;
            summaryDetails.AddCell(new Phrase(rSTotalTippedWeight.ToString("0.00"), _font));
            summaryDetails.AddCell(new Phrase("Tonnes", _font));

            // Row 2
            summaryDetails.DefaultCell.BackgroundColor = tbColour;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
            summaryDetails.AddCell(new Phrase("Total m³ Tipped", _fontBold));
            summaryDetails.DefaultCell.BackgroundColor = BaseColor.WHITE;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            summaryDetails.AddCell(new Phrase(rSTotalM3Tipped.ToString("0.00"), _font));
            summaryDetails.AddCell(new Phrase("m³", _font));

            // Row 3
            summaryDetails.DefaultCell.BackgroundColor = tbColour;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
            summaryDetails.AddCell(new Phrase("Ave Weight / Transaction", _fontBold));
            summaryDetails.DefaultCell.BackgroundColor = BaseColor.WHITE;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            summaryDetails.AddCell(new Phrase(rSAvgWeightPerTransaction.ToString("0.00"), _font));
            summaryDetails.AddCell(new Phrase("Tonnes", _font));

            // Row 4
            summaryDetails.DefaultCell.BackgroundColor = tbColour;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
            summaryDetails.AddCell(new Phrase("Avg Recycled / Recyclable", _fontBold));
            summaryDetails.DefaultCell.BackgroundColor = BaseColor.WHITE;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            // This row shows the average m³ per distinct ticket.
            summaryDetails.AddCell(new Phrase(rSAvgM3PerTransaction.ToString("0.00"), _font));
            summaryDetails.AddCell(new Phrase("m³", _font));

            // Row 5
            summaryDetails.DefaultCell.BackgroundColor = tbColour;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
            summaryDetails.AddCell(new Phrase("Avg Recycled / Component", _fontBold));
            summaryDetails.DefaultCell.BackgroundColor = BaseColor.WHITE;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            // This row shows recycled m³ divided by the number of distinct codes with a positive
            // RecycleAmount.
            summaryDetails.AddCell(new Phrase(rSAverageM3RecycledPerCompanyUsed.ToString("0.00"), _font));
            summaryDetails.AddCell(new Phrase("m³", _font));

            // Row 6
            summaryDetails.DefaultCell.BackgroundColor = tbColour;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
            summaryDetails.AddCell(new Phrase("Avg Recycled / Transaction", _fontBold));
            summaryDetails.DefaultCell.BackgroundColor = BaseColor.WHITE;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            summaryDetails.AddCell(new Phrase(rSAverageM3RecycledPerTransaction.ToString("0.00"), _font));
            summaryDetails.AddCell(new Phrase("m³", _font));

            // Row 7
            summaryDetails.DefaultCell.BackgroundColor = tbColour;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
            summaryDetails.AddCell(new Phrase("Total Avg Landfilled", _fontBold));
            summaryDetails.DefaultCell.BackgroundColor = BaseColor.WHITE;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            // This value is total m³ minus recycled and RDF m³, not an average, and it is negative
            // when those exceed the total.
            summaryDetails.AddCell(new Phrase(rSAverageM3Landfilled.ToString("0.00"), _font));
            summaryDetails.AddCell(new Phrase("m³", _font));

            // Row 8
            summaryDetails.DefaultCell.BackgroundColor = tbColour;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
            summaryDetails.AddCell(new Phrase("Recycled", _fontBold));
            summaryDetails.DefaultCell.BackgroundColor = BaseColor.WHITE;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            summaryDetails.AddCell(new Phrase(rSRecycledPct.ToString("0.00"), _font));
            summaryDetails.AddCell(new Phrase("m³ %", _font));

            // Row 9
            summaryDetails.DefaultCell.BackgroundColor = tbColour;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_LEFT;
            summaryDetails.AddCell(new Phrase("Refused Derived Fuel", _fontBold));
            summaryDetails.DefaultCell.BackgroundColor = BaseColor.WHITE;
            summaryDetails.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
            summaryDetails.AddCell(new Phrase(rSRDFPct.ToString("0.00"), _font));
            summaryDetails.AddCell(new Phrase("m³ %", _font));

            containerTotalWaste.AddCell(summaryDetails);
            PdfCell = new PdfPCell(rSPieChart) { Border = 0 };
            containerTotalWaste.AddCell(PdfCell);

            // This frame uses a value of 10 where the other sections pass 2.
            PdfPTable PageBorder = CreateTable(new float[] { 1 }, 10, 1, "black");
            PageBorder.AddCell(containerTotalWaste);

            PDFDocument.Add(PageBorder);
        }

        /// <summary>
        /// One slice per distinct Code, Description and MapColour combination, sorted by
        /// description, each sized as its share of the total tipped weight.
        /// </summary>
        public Image GenerateWasteSummaryITextPie(int width, int height, IEnumerable<RecyclingSummary> recyclingSummary, decimal rSTotalTippedWeight)
        {
            // Example: a group weighing 2.5 out of a total of 10 gets a value of 25 and the label
            // "description - 2.50". The label sum skips null weights, and a zero total gives 0 for
            // every slice.
            var pieData = recyclingSummary.GroupBy(r => new { r.Code, r.Description, r.MapColour }).OrderBy(g => g.Key.Description).Select(
                     g => new ItemData()
                     {
                         Name = g.Key.Description + " - " + $"{g.Sum(x => x.Weight):F2}",
                         Value = rSTotalTippedWeight != 0 ? g.Sum(x => x.Weight.GetValueOrDefault()) / rSTotalTippedWeight * 100 : 0,
                         Colour = ColorTranslator.FromHtml(g.Key.MapColour)
                     }
                 ).ToList();

            return ItextHelper.GenerateITextPie(pieData, "", width, height, true, Docking.Bottom, true);
        }
        #endregion

        #region Movement Waste
        /// <summary>
        /// Lists every movement row on a new page in a ten-column table inside a frame, in the
        /// order given.
        /// </summary>
        private void GenerateWasteMovement(IEnumerable<WasteMovement> wasteMovements)
        {
            PDFDocument.NewPage();
            PdfPCell PdfCell = null;

            // Relative widths: the address column is 20 and the others 9 or 10.
            PdfPTable cwTableAct = CreateTable(new float[] { 9, 9, 9, 20, 9, 9, 9, 9, 9, 10 }, 4, 0, "none");
            PdfCell = new PdfPCell(new Phrase("Movement\r\r", BlueContentSubHead)) { Colspan = 10, Border = 0 };
            cwTableAct.AddCell(PdfCell);

            cwTableAct.AddCell(new Phrase("Date", _fontBold));
            cwTableAct.AddCell(new Phrase("Ticket No", _fontBold));
            cwTableAct.AddCell(new Phrase("Account", _fontBold));
            cwTableAct.AddCell(new Phrase("Address", _fontBold));
            cwTableAct.AddCell(new Phrase("Container Type", _fontBold));
            cwTableAct.AddCell(new Phrase("Movement Type", _fontBold));
            cwTableAct.AddCell(new Phrase("Material", _fontBold));
            cwTableAct.AddCell(new Phrase("EWC", _fontBold));
            cwTableAct.AddCell(new Phrase("Weighbridge Ticket", _fontBold));
            cwTableAct.AddCell(new Phrase("Nett Weight", _fontBold));

            foreach (WasteMovement row in wasteMovements)
            {
                // Date must have a value, since .Value on an empty Date throws. It is printed day,
                // month and year separated by spaces.
                cwTableAct.AddCell(new Phrase(row.Date.Value.ToString("dd MM yyyy"), _font));
                cwTableAct.AddCell(new Phrase(row.TicketNo.ToString(), _font));
                cwTableAct.AddCell(new Phrase(row.Account, _font));
                cwTableAct.AddCell(new Phrase(row.Address, _font));
                cwTableAct.AddCell(new Phrase(row.ContainerType, _font));
                cwTableAct.AddCell(new Phrase(row.MovementType, _font));
                cwTableAct.AddCell(new Phrase(row.Material, _font));
                cwTableAct.AddCell(new Phrase(row.EWC, _font));
                // A null ticket prints an empty cell.
                cwTableAct.AddCell(new Phrase(row.TippTicketNo != null ? row.TippTicketNo.ToString() : "", _font));
                // A missing net weight prints 0.00, not an empty cell.
                cwTableAct.AddCell(new Phrase(row.NettWeight.HasValue ? row.NettWeight.Value.ToString("0.00") : "0.00", _font));
            }

            PdfPTable PageBorder = CreateTable(new float[] { 1 }, 2, 1, "black");
            PageBorder.AddCell(cwTableAct);

            PDFDocument.Add(PageBorder);
            // Blank phrase after the table so the following content is set apart from it.
            PDFDocument.Add(new Phrase(" "));
        }
        #endregion

        /// <summary>
        /// Page event handler attached in the constructor. It overrides nothing, so every
        /// PdfPageEventHelper handler keeps its empty behaviour.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public itsEvents() : base()
            {
            }
        }
    }
}
