/*
 * Builds a landscape A4 waste analysis PDF in memory with iTextSharp, with one run of sections per
 * data wrapper passed to GeneratePDF. GeneratePDF opens the shared document, calls
 * GenerateReportData for each wrapper with a page break after each, then closes the document and
 * returns the memory stream. GenerateReportData writes a fixed letterhead and hands each section
 * to a Generate* method that fills a PdfPCell it is given, so the caller decides where that cell
 * sits in an outer bordered table. PrintFilters and the movement batches write straight to the
 * document. PrintFilters starts a new page each time it runs, so the filter list heads each page
 * of sections.
 */
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static FenbeNia.Transactions.Reports.WasteAnalysisHelper;
using FenbeNia;
using Zalronia.Core.Charts;

namespace Zalronia.Reporting.Modules.Skip
{
    /// <summary>
    /// Holds one document, stream and writer per instance: the constructor creates them, and
    /// GeneratePDF opens the document, fills it and closes it.
    /// </summary>
    public class PDFWasteAnalysis2 : PDFBase
    {
        /// <summary>
        /// The writer of this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Filter name/value pairs shown by PrintFilters. GeneratePDF overwrites this with its
        /// argument. PrintFilters reads its Count, so it must not be null when any section page is
        /// printed.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<Int32, String> ReportDataHeaders { get; set; }
        public Dictionary<Int32, String> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// When true, the movement table gains a Cust Order No column after Address, taking it from
        /// 10 to 11 columns. The width array, heading colspan, header cells and row cells all
        /// branch on this flag, so they must stay in step.
        /// </summary>
        public bool IncludeCustOrderNo { get; set; }
        /// <summary>
        /// Bold 12 point font used for blank spacer phrases and placeholder cells, so it sets the
        /// height of those rows.
        /// </summary>
        private Font header1Font = FontFactory.GetFont("Helvetica", 12, Font.BOLD, BaseColor.BLACK);
        private Font _fontHeader = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// Column heading face: the bold comes from the Helvetica-Bold face name, while the style
        /// flag stays NORMAL.
        /// </summary>
        private Font _fontBold = FontFactory.GetFont("Helvetica-Bold", 7, Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// 7 point regular face for table body values and legend labels.
        /// </summary>
        private Font _font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Blue text for the letterhead blocks, two points above the shared table content size. The
        /// same RGB tint is used for the banner background and the section headings.
        /// </summary>
        private Font BlueContent = iTextSharp.text.FontFactory.GetFont("Helvetica",
            PDFBase.TableContentFontSize + 2, Font.NORMAL, new BaseColor(70, 106, 155));

        /// <summary>
        /// White bold text for the banner row, drawn over the blue cell background set in
        /// GenerateReportData.
        /// </summary>
        private Font WhiteBoldContent = iTextSharp.text.FontFactory.GetFont("Helvetica-Bold",
            PDFBase.TableContentFontSize + 2, Font.NORMAL, new BaseColor(255, 255, 255));

        /// <summary>
        /// Largest size (base plus 8), used for the report title row and for the spacing phrase
        /// after the letterhead.
        /// </summary>
        private Font BlueContentHead = iTextSharp.text.FontFactory.GetFont("Helvetica-Bold",
            PDFBase.TableContentFontSize + 8, Font.NORMAL, new BaseColor(70, 106, 155));

        /// <summary>
        /// Section headings such as Waste Types Removed, at base size plus 4.
        /// </summary>
        private Font BlueContentSubHead = FontFactory.GetFont("Helvetica-Bold",
            PDFBase.TableContentFontSize + 4, Font.NORMAL, new BaseColor(70, 106, 155));

        /// <summary>
        /// Filter values in PrintFilters; the matching names use FilterBold below.
        /// </summary>
        private Font Filter = FontFactory.GetFont("Helvetica",
            PDFBase.TableContentFontSize + 2, Font.NORMAL, BaseColor.BLACK);

        private Font FilterBold = FontFactory.GetFont("Helvetica-Bold",
            PDFBase.TableContentFontSize + 2, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Builds a landscape A4 document bound to a fresh memory stream. Document takes margins as
        /// left, right, top, bottom, so the arguments are passed in that order rather than in the
        /// parameter order. closeWriterOpen is copied to CloseStream and to the writer, which
        /// decides whether closing the document also closes the stream that GeneratePDF returns.
        /// </summary>
        public PDFWasteAnalysis2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Init
            PDFDocument = new Document(iTextSharp.text.PageSize.A4.Rotate(),
                paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Attaches itsEvents, which overrides nothing, so every page event runs the helper's
            // default empty handler.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // The writer must carry the same flag as this instance so that closing the document
            // and the rewind check in GeneratePDF agree.
            pdfWrite.CloseStream = CloseStream;
        }

        #region Filters
        /// <summary>
        /// Starts a new page and, when any parameters exist, writes them as a two column name/value
        /// table followed by a blank line. Sections call this before adding their table, so each
        /// such page opens with the filters. With an empty dictionary it still forces the page
        /// break.
        /// </summary>
        private void PrintFilters()
        {
            PDFDocument.NewPage();

            // Print filters
            if (ReportParamaters.Count > 0)
            {
                // Columns are 10 and 90 relative units, so names sit in a narrow column and values
                // get most of the width.
                var filterTable = PDFBase.CreateTable(new float[] { 10f, 90f }, 1f, 0f, "none");

                // Add filter table header
                filterTable.AddCell(new Phrase(" ", header1Font));
                // The two blank cells complete a first row in the 12 point font, giving space
                // above the filter rows.
                filterTable.AddCell(new Phrase(" ", header1Font));

                foreach (var item in ReportParamaters)
                {
                    // The exclude non-recyclables entry is hidden whatever its casing, because the
                    // key is lowered before the compare. Every other key prints in dictionary
                    // order.
                    if (item.Key.ToLower() != "exclude non-recyclables")
                    {
                        filterTable.AddCell(new Phrase(item.Key, FilterBold));
                        filterTable.AddCell(new Phrase(item.Value, Filter));
                    }
                }

                // The table lands at the top of the page just started by NewPage.
                PDFDocument.Add(filterTable);
                PDFDocument.Add(new Phrase("\n", header1Font));
            }
        }
        #endregion

        /// <summary>
        /// Renders every wrapper in list order into the one document and returns its stream.
        /// wasteReportImage goes to the letterhead image loader, and maxPdfgraphItems goes to the
        /// waste type chart splitting.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<WasteDataWrapper> dataStores,
            Dictionary<string, string> reportParamaters,
            string wasteReportImage, int maxPdfgraphItems)
        {
            // ReportTitle is set through the PDFBase type, so it is static state shared with every
            // other PDFBase user, not just this instance.
            PDFBase.ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            // The document must be open before GenerateReportData adds anything to it.
            PDFDocument.Open();

            foreach (var DataStore in dataStores)
            {
                GenerateReportData(DataStore, wasteReportImage, maxPdfgraphItems);
                // Each wrapper's output ends with a page break, so the next wrapper's letterhead
                // starts on a fresh page.
                PDFDocument.NewPage();
            }

            // Closing finishes the PDF bytes in the stream. With CloseStream true, the writer also
            // closes the stream.
            PDFDocument.Close();

            if (!CloseStream)
            {
                // When the stream stays open it is rewound, so a caller can read the PDF from the
                // first byte.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes one wrapper's report in order: letterhead, recycling overview, a page with waste
        /// types and diversion side by side, a page with containers and summary side by side, then
        /// the movement listing. A null wrapper skips all of that but still gets the closing note.
        /// </summary>
        private void GenerateReportData(WasteDataWrapper DataStore, string wasteReportImage, int maxPdfgraphItems)
        {
            if (DataStore != null)
            {
                #region Heading

                // Three columns hold the contact block, the logo and the site block. The title row
                // and the banner row span all three.
                var headerTable = PDFBase.CreateTable(new float[] { 33f, 36f, 32f }, 2f, 0f, "none");
                PdfPCell headerCell = new PdfPCell(
                    new Phrase(
                        $"\nRiverside Skips Waste Analysis Report\n\n\n", BlueContentHead));
                headerCell.HorizontalAlignment = Element.ALIGN_CENTER;
                headerCell.Colspan = 3;
                headerCell.Border = Rectangle.NO_BORDER;
                headerTable.AddCell(headerCell);

                // Left column: fixed contact and licence text in the blue face, inset 45 points
                // from the cell edge.
                string headerText = "Riverside Skips Holdings";
                headerText += "\n1 Example Road";
                headerText += "\nExampletown";
                headerText += "\nEX1 1AA";
                headerText += "\nTel: 01632 960000";
                headerText += "\nFax: 01632 960001";
                headerText += "\nWeb: www.riversideskips.example";
                headerText += "\n\nRiverside Skips Waste Carriers License No. CB/XX0000XX";
                headerCell = new PdfPCell(new Phrase(headerText, BlueContent));
                headerCell.Border = Rectangle.NO_BORDER;
                headerCell.PaddingLeft = 45;
                headerTable.AddCell(headerCell);

                Image image = null;
                // Any exception from loading the image is swallowed and leaves image null. A
                // missing or unreadable image then gives a blank middle cell instead of failing
                // the whole report.
                try { image = TransalateImageUrlToImage(wasteReportImage, 90, 90); } catch (Exception) { }
                if (image != null)
                    headerCell = new PdfPCell(image);
                else
                    headerCell = new PdfPCell(new Phrase(" ", header1Font));

                headerCell.Border = Rectangle.NO_BORDER;
                headerCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The logo is pinned to the cell bottom, so it lines up with the lower edge of the
                // two text blocks.
                headerCell.VerticalAlignment = Element.ALIGN_BOTTOM;
                headerTable.AddCell(headerCell);

                // Right column: two site blocks separated by a blank line. The trailing newlines
                // add space below the row.
                headerText = "Riverside Skips MRF North";
                headerText += "\nRiverside Business Park";
                headerText += "\n1 Example Road Exampletown EX1 1AA";
                headerText += "\nNorth MRF License No. WML 00000";
                headerText += "\n\n";
                headerText += "Riverside Skips MRF South";
                headerText += "\nUnit 2";
                headerText += "\nSample Way";
                headerText += "\nSampleton EX2 2BB";
                headerText += "\nSouth MRF License No. WML 00001\n\n\n\n";

                headerCell = new PdfPCell(new Phrase(headerText, BlueContent));
                headerCell.Border = Rectangle.NO_BORDER;
                headerCell.PaddingLeft = 20;
                headerTable.AddCell(headerCell);

                // Full width banner row with white text on the blue background, closing the
                // letterhead.
                headerText = "\nRiverside Skips Waste Recycling Data based on Construction & Demolition Waste processed through our Material Recovery Facilities\n\n All waste disposed in our Recycling Centres will be pre-sorted / pre-treated / recycled / recovered with the very minimum sent to landfill\n\n";
                headerCell = new PdfPCell(new Phrase(headerText, WhiteBoldContent));
                headerCell.HorizontalAlignment = Element.ALIGN_CENTER;
                headerCell.BackgroundColor = new BaseColor(70, 106, 155);
                headerCell.Border = Rectangle.NO_BORDER;
                headerCell.Colspan = 3;
                headerTable.AddCell(headerCell);
                PDFDocument.Add(headerTable);

                // Add spacing
                PDFDocument.Add(new Phrase("\n\n", BlueContentHead));

                #endregion

                #region Recycle overview

                // The overview is drawn only when rows exist. It sits in a single bordered column,
                // so the whole section gets one black frame.
                if (DataStore.RecycleOverview != null && DataStore.RecycleOverview.Count() > 0)
                {
                    var RecyclingOverViewTable = PDFBase.CreateTable(new float[] { 100f }, 5f, 1f, "black");

                    headerCell = new PdfPCell();
                    GenerateRecyclingOverview(DataStore, headerCell);
                    RecyclingOverViewTable.AddCell(headerCell);

                    PDFDocument.Add(RecyclingOverViewTable);
                }

                #endregion

                #region Movements
                // Starts a new page with the filter table before the waste types and diversion
                // row.
                PrintFilters();
                // Three column row: left panel, narrow borderless gap, right panel, so each panel
                // gets its own black border.
                var MovementTable = PDFBase.CreateTable(new float[] { 49f, 2f, 49f }, 0f, 1f, "black");
                // Each side adds exactly one cell, using a placeholder when its data is null or
                // empty. The row needs all three cells to be complete, and an unfinished PdfPTable
                // row is not drawn.
                if (DataStore.WasteTypesRemoved != null && DataStore.WasteTypesRemoved.Count() > 0)
                {
                    headerCell = new PdfPCell();
                    GenerateWasteTypeRemoved(DataStore, headerCell, maxPdfgraphItems);
                    MovementTable.AddCell(headerCell);
                }
                else
                    MovementTable.AddCell(new Phrase(" ", header1Font));

                // The gap cell drops its border, so only the two panels appear framed.
                headerCell = new PdfPCell(new Phrase(" ", header1Font));
                headerCell.Border = Rectangle.NO_BORDER;
                MovementTable.AddCell(headerCell);

                if (DataStore.DivertedFromLandfill != null && DataStore.DivertedFromLandfill.Count() > 0)
                {
                    headerCell = new PdfPCell();
                    GenerateDivertedFromLandfill(DataStore, headerCell);
                    MovementTable.AddCell(headerCell);
                }
                else
                    MovementTable.AddCell(new Phrase(" ", header1Font));

                PDFDocument.Add(MovementTable);
                // New page and filters again, then containers and summary in the same
                // left/gap/right layout with a wider gap.
                PrintFilters();
                var ContainerTable = PDFBase.CreateTable(new float[] { 48f, 4f, 48f }, 0f, 1f, "black");
                // Same one-cell-per-side rule as the row above, so this row always has three
                // cells.
                if (DataStore.ContainersUsed != null && DataStore.ContainersUsed.Count() > 0)
                {
                    headerCell = new PdfPCell();
                    GenerateContainerUsed(DataStore, headerCell);
                    ContainerTable.AddCell(headerCell);
                }
                else
                    ContainerTable.AddCell(new Phrase(" ", header1Font));

                headerCell = new PdfPCell(new Phrase(" ", header1Font));
                headerCell.Border = Rectangle.NO_BORDER;
                ContainerTable.AddCell(headerCell);

                if (DataStore.RecyclingSummary != null && DataStore.RecyclingSummary.Count() > 0)
                {
                    headerCell = new PdfPCell();
                    GenerateWasteSummary(DataStore, headerCell);
                    ContainerTable.AddCell(headerCell);
                }
                else
                    ContainerTable.AddCell(new Phrase(" ", header1Font));

                PDFDocument.Add(ContainerTable);

                #region Recieved
                // The movement listing adds its batch tables to the document directly, each after
                // its own filter page, so it follows the container row on later pages.
                if (DataStore.WasteMovement != null && DataStore.WasteMovement.Count() > 0)
                {
                    GenerateWasteMovement(DataStore, headerCell);
                }
                #endregion Recieved

                #endregion Movements
            }

            // This note is written even when the wrapper is null, so every wrapper's output ends
            // with it.
            PDFDocument.Add(new Paragraph(" "));
            PDFDocument.Add(new Paragraph(
                @"Note: This report is provided for information purposes only. The figures are included on your invoices and waste transfer notes. Recycling percentages are subject to variance",
                FontFactory.GetFont("Helvetica", 7, Font.NORMAL)));

        }

        #region Sections

        #region Recycle Overview

        /// <summary>
        /// Draws a two slice pie of recycled against landfilled percentage next to a table of each
        /// row's own rate plus the overall totals. The overall rate is total recycled amount over
        /// total quantity times 100. For example, 30 recycled of 40 gives 75.00%. With no positive
        /// total quantity the rate stays 0.
        /// </summary>
        private void GenerateRecyclingOverview(WasteDataWrapper DataStore, PdfPCell container)
        {
            int maxPercentage = 100;
            PdfPCell headerCell = null;

            // Nullable Sum skips null quantities, so rows without a quantity add nothing.
            var TotalQuantity = DataStore.RecycleOverview.Sum(x => x.TotalQuantity);
            decimal? RecyclePercentage = 0M;

            if (TotalQuantity != null && TotalQuantity > 0)
            {
                if (TotalQuantity == 0)
                    RecyclePercentage = 0;
                else
                    RecyclePercentage = (DataStore.RecycleOverview.Sum(x => x.TotalRecycleAmount) / DataStore.RecycleOverview.Sum(x => x.TotalQuantity)) * maxPercentage;
            }

            Chart chart = new Chart();
            chart.Data = new List<Chart.ItemData>();
            Chart.ItemData recycle = new Chart.ItemData();
            recycle.Value = RecyclePercentage == null ? 0M : RecyclePercentage;
            // The label shows the value to two places, for example Recycled - 75.00%.
            recycle.Name = "Recycled - " + Convert.ToDecimal(recycle.Value).ToString("0.00") + "%";
            chart.Data.Add(recycle);

            recycle = new Chart.ItemData();
            decimal maximumOfRecycle = maxPercentage;
            recycle.Value = RecyclePercentage == null ? 0M : RecyclePercentage;

            // Subtraction binds before ??, so this reads (100 - recycled) ?? 0. A recycled value
            // of 75 gives a landfilled slice of 25, so the two slices add up to 100.
            var filled = maximumOfRecycle - recycle.Value ?? 0;
            recycle.Value = filled;
            recycle.Name = "Landfilled - " + Convert.ToDecimal(recycle.Value).ToString("0.00") + "%";
            chart.Data.Add(recycle);
            var Image = ChartHelper.GenerateITextPie(chart, "");
            Image.ScaleAbsolute(180f, 180f);
            // Inner table with description, spacer and rate columns. It sits beside the pie in the
            // outer table.
            var OverviewTable = PDFBase.CreateTable(new float[] { 45f, 10f, 45f }, 4f, 0f, "none");
            OverviewTable.WidthPercentage = 98f;
            OverviewTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            headerCell = new PdfPCell(new Phrase("Description", _fontBold));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            OverviewTable.AddCell(headerCell);

            OverviewTable.AddCell(new Phrase(" ", _fontBold));

            headerCell = new PdfPCell(new Phrase("Recycling Rate", _fontBold));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            OverviewTable.AddCell(headerCell);

            foreach (var item in DataStore.RecycleOverview)
            {
                headerCell = new PdfPCell(new Phrase(item.Description, _font));
                headerCell.Border = Rectangle.NO_BORDER;
                // A row's MapColour, when present, is parsed as a web colour and tints the
                // description cell as a legend key.
                if (!String.IsNullOrEmpty(item.MapColour))
                    headerCell.BackgroundColor = WebColors.GetRgbColor(item.MapColour);
                OverviewTable.AddCell(headerCell);

                OverviewTable.AddCell(new Phrase(" ", _fontBold));

                // The row rate comes straight from the data, with null shown as 0.00%. It is not
                // recomputed from the amounts.
                headerCell = new PdfPCell(new Phrase(item.RecyclePercentage.GetValueOrDefault().ToString("0.00") + "%", _font));
                headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
                headerCell.Border = Rectangle.NO_BORDER;
                OverviewTable.AddCell(headerCell);
            }

            // Fixed legend rows for the overall landfilled and recycled figures, taken from the
            // overall rate above. A rate of 75 prints 25.00% and 75.00%.
            headerCell = new PdfPCell(new Phrase("Landfilled", _font));
            headerCell.BackgroundColor = WebColors.GetRgbColor("#EAA228");
            headerCell.Border = Rectangle.NO_BORDER;
            OverviewTable.AddCell(headerCell);

            OverviewTable.AddCell(new Phrase(" ", _fontBold));

            headerCell = new PdfPCell(new Phrase((100 - RecyclePercentage.GetValueOrDefault()).ToString("0.00") + "%", _font));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            OverviewTable.AddCell(headerCell);

            headerCell = new PdfPCell(new Phrase("Recycled", _font));
            headerCell.BackgroundColor = WebColors.GetRgbColor("#4BB2C5");
            headerCell.Border = Rectangle.NO_BORDER;
            OverviewTable.AddCell(headerCell);

            OverviewTable.AddCell(new Phrase(" ", _fontBold));

            headerCell = new PdfPCell(new Phrase(RecyclePercentage.GetValueOrDefault().ToString("0.00") + "%", _font));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            OverviewTable.AddCell(headerCell);

            // Three blank cells make one full row of space at the bottom of the table.
            OverviewTable.AddCell(new Phrase(" ", _font));
            OverviewTable.AddCell(new Phrase(" ", _font));
            OverviewTable.AddCell(new Phrase(" ", _fontBold));

            headerCell = null;

            // Outer two column table: a heading across both columns, then the pie on the left and
            // the rate table on the right.
            var RecyclingOverViewTable = PDFBase.CreateTable(new float[] { 50, 50f }, 4f, 0f, "none");
            RecyclingOverViewTable.WidthPercentage = 98f;
            RecyclingOverViewTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            headerCell = new PdfPCell(new Phrase("Waste Recycling Overview\n\n", BlueContentSubHead));
            headerCell.Border = Rectangle.NO_BORDER;
            headerCell.Colspan = 2;
            RecyclingOverViewTable.AddCell(headerCell);

            // The minimum height applies to cells the table builds from its default cell, such as
            // the one AddCell creates for OverviewTable below.
            RecyclingOverViewTable.DefaultCell.MinimumHeight = 150f;

            if (Image != null)
            {
                Image.ScaleAbsolute(180f, 180f);
                headerCell = new PdfPCell(Image);
                headerCell.PaddingLeft = 50f;
            }
            else
                headerCell = new PdfPCell(new Phrase("", _font));

            headerCell.Border = Rectangle.NO_BORDER;
            headerCell.PaddingLeft = 30f;
            RecyclingOverViewTable.AddCell(headerCell);

            headerCell = new PdfPCell(OverviewTable);
            headerCell.PaddingLeft = 50f;
            headerCell.BorderColorBottom = new BaseColor(70, 106, 155);
            RecyclingOverViewTable.AddCell(OverviewTable);

            // The finished table goes into the caller's cell, which wraps it in a black bordered
            // frame.
            container.AddElement(RecyclingOverViewTable);
        }

        #endregion

        #region Waste Type Removed
        /// <summary>
        /// Lists each waste type with volume, weight, recycled and landfilled volume, then one or
        /// more column charts of weight by type. WasteDataSplittingHelper splits the chart data
        /// using maxPdfgraphItems, and each chart it returns gets its own full width row.
        /// </summary>
        private void GenerateWasteTypeRemoved(WasteDataWrapper DataStore, PdfPCell container, int maxPdfgraphItems)
        {
            PdfPCell headerCell = null;
            Chart.ItemData wasteRemoved = null;
            var wasteTypeRemovedData = new List<Chart.ItemData>();

            // Six relative columns with the description widest. The heading and chart rows span
            // all six.
            var AccountsTable = PDFBase.CreateTable(new float[] { 30f, 14f, 14f, 14f, 14f, 14f }, 4f, 0f, "none");

            headerCell = new PdfPCell(new Phrase("Waste Types Removed\r\r", BlueContentSubHead));
            headerCell.Colspan = 6;
            headerCell.Border = Rectangle.NO_BORDER;
            AccountsTable.AddCell(headerCell);

            AccountsTable.AddCell(new Phrase("Waste Type", _fontBold));
            AccountsTable.AddCell(new Phrase("EWC Code", _fontBold));
            AccountsTable.AddCell(new Phrase("m³", _fontBold));
            AccountsTable.AddCell(new Phrase("Weight (tonne)", _fontBold));
            AccountsTable.AddCell(new Phrase("m³ Recycled", _fontBold));
            AccountsTable.AddCell(new Phrase("m³ Landfilled ", _fontBold));

            foreach (var item in DataStore.WasteTypesRemoved)
            {
                headerCell = new PdfPCell(new Phrase(item.Description, _font));
                headerCell.Border = Rectangle.NO_BORDER;
                if (!String.IsNullOrEmpty(item.MapColour))
                    headerCell.BackgroundColor = WebColors.GetRgbColor(item.MapColour);
                AccountsTable.AddCell(headerCell);
                AccountsTable.AddCell(new Phrase(item.EWCcode, _font));
                // A null volume prints 0.00 instead of failing on Value.
                AccountsTable.AddCell(new Phrase(item.CM3 == null ? "0.00" : item.CM3.Value.ToString("0.00"), _font));
                // Weight is shown to three places, while the volume columns use two.
                AccountsTable.AddCell(new Phrase(item.Weight == null ? "0.00" : item.Weight.Value.ToString("0.000"), _font));
                AccountsTable.AddCell(new Phrase(item.CM3Recycled == null ? "0.00" : item.CM3Recycled.Value.ToString("0.00"), _font));
                // Lifted nullable subtraction: the result is null if either value is null, and
                // null prints as 0.00. For example, 10.00 m³ with 6.50 recycled gives 3.50.
                var landfilled = item.CM3 - item.CM3Recycled;
                AccountsTable.AddCell(new Phrase(landfilled == null ? "0.00" : landfilled.Value.ToString("0.00"), _font));

                wasteRemoved = new Chart.ItemData();
                wasteRemoved.Name = item.Description;
                // The chart value is the raw weight, which may be null.
                wasteRemoved.Value = item.Weight;
                wasteTypeRemovedData.Add(wasteRemoved);
            }

            // Add spacing
            AccountsTable.AddCell(new Phrase(" ", _font));
            // Together with the cell above, these six blank cells fill exactly one row, so the
            // chart rows that follow start cleanly.
            AccountsTable.AddCell(new Phrase(" ", _font));
            AccountsTable.AddCell(new Phrase(" ", _font));
            AccountsTable.AddCell(new Phrase(" ", _font));
            AccountsTable.AddCell(new Phrase(" ", _font));
            AccountsTable.AddCell(new Phrase(" ", _font));

            // Add graph
            var SplitWasteTypeChartData = WasteDataSplittingHelper.GetSplitChartData(wasteTypeRemovedData, maxPdfgraphItems);

            foreach (Chart chrt in SplitWasteTypeChartData)
            {
                // Each split chart becomes a column chart of weight per waste type, scaled to 180
                // points square.
                var Image = ChartHelper.GenerateColumnChart(chrt, "", "Waste Type", "Weight (tonne)");
                Image.ScaleAbsolute(180f, 180f);

                headerCell = new PdfPCell(Image);
                headerCell.HorizontalAlignment = Element.ALIGN_CENTER;
                headerCell.Colspan = 6;
                headerCell.Border = Rectangle.NO_BORDER;
                AccountsTable.AddCell(headerCell);
            }

            container.AddElement(AccountsTable);

        }
        #endregion

        #region Diverted From Landfill
        /// <summary>
        /// Shows a pie of diverted tonnage next to a per-row table and a total. Rows that share
        /// Code, Description and MapColour merge into one slice. For example, rows of 1.25 and 0.75
        /// make one slice labelled 2.00 tonne. The table lists the rows unmerged, so it can have
        /// more lines than the pie has slices.
        /// </summary>
        private void GenerateDivertedFromLandfill(WasteDataWrapper DataStore, PdfPCell container)
        {
            PdfPCell headerCell = null;
            Chart.ItemData wasteRemoved = null;
            var DivertedFromLandfillData = new List<Chart.ItemData>();

            var divertedFromLandfillChart = new Chart();
            var DivertedFromLandfillChartData = (from c in DataStore.DivertedFromLandfill
                                                 group c by new { c.Code, c.Description, c.MapColour } into grp
                                                 select new
                                                 {
                                                     Description = grp.Key.Description,
                                                     MapColour = grp.Key.MapColour,
                                                     RecycledAmount = grp.Sum(x => x.RecycledAmount)
                                                 }).ToList();

            foreach (var item in DivertedFromLandfillChartData)
            {
                wasteRemoved = new Chart.ItemData();
                // A null group sum becomes 0 before it is formatted into the label.
                wasteRemoved.Value = item.RecycledAmount == null ? 0M : item.RecycledAmount;
                wasteRemoved.Name = item.Description + " - " + String.Format("{0:0.00}", wasteRemoved.Value) + " tonne";
                DivertedFromLandfillData.Add(wasteRemoved);
            }

            divertedFromLandfillChart.Data = DivertedFromLandfillData;
            var Image = ChartHelper.GenerateITextPie(divertedFromLandfillChart, "");
            Image.ScaleAbsolute(160f, 160f);
            var DivertedFromLandfillTable = PDFBase.CreateTable(new float[] { 45f, 10f, 45f }, 4f, 0f, "none");
            DivertedFromLandfillTable.WidthPercentage = 98f;
            DivertedFromLandfillTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // Default cells lose their border, so phrases added through AddCell match the
            // borderless cells built by hand.
            DivertedFromLandfillTable.DefaultCell.Border = Rectangle.NO_BORDER;

            headerCell = new PdfPCell(new Phrase("Description", _fontBold));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            DivertedFromLandfillTable.AddCell(headerCell);

            DivertedFromLandfillTable.AddCell(new Phrase(" ", _fontBold));

            headerCell = new PdfPCell(new Phrase("Diverted (tonne)", _fontBold));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            DivertedFromLandfillTable.AddCell(headerCell);

            // The table rows use the ungrouped data, one line per source row.
            foreach (var item in DataStore.DivertedFromLandfill)
            {
                headerCell = new PdfPCell(new Phrase(item.Description, _font));
                headerCell.Border = Rectangle.NO_BORDER;
                if (!String.IsNullOrEmpty(item.MapColour))
                    headerCell.BackgroundColor = WebColors.GetRgbColor(item.MapColour);
                DivertedFromLandfillTable.AddCell(headerCell);
                DivertedFromLandfillTable.AddCell(new Phrase(" ", _font));
                // GetValueOrDefault shows a null amount as 0.00.
                var value = item.RecycledAmount.GetValueOrDefault();
                headerCell = new PdfPCell(new Phrase(value.ToString("0.00"), _font));
                headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
                headerCell.Border = Rectangle.NO_BORDER;
                DivertedFromLandfillTable.AddCell(headerCell);
            }
            headerCell = new PdfPCell(new Phrase("Recycled", _font));
            headerCell.BackgroundColor = WebColors.GetRgbColor("#4BB2C5");
            headerCell.Border = Rectangle.NO_BORDER;
            DivertedFromLandfillTable.AddCell(headerCell);
            DivertedFromLandfillTable.AddCell(new Phrase(" ", _font));
            // Sum skips null amounts. The per-row values above show a null amount as 0.00.
            var allValue = DataStore.DivertedFromLandfill.Sum(x => x.RecycledAmount).Value;
            headerCell = new PdfPCell(new Phrase(allValue.ToString("0.00"), _font));
            headerCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerCell.Border = Rectangle.NO_BORDER;
            DivertedFromLandfillTable.AddCell(headerCell);

            DivertedFromLandfillTable.AddCell(new Phrase(" ", _font));
            DivertedFromLandfillTable.AddCell(new Phrase(" ", _font));
            DivertedFromLandfillTable.AddCell(new Phrase(" ", _font));

            // Outer table: a heading across both columns, then the pie on the left and the detail
            // table on the right.
            var headerDivertedTable = PDFBase.CreateTable(new float[] { 50, 50f }, 4f, 0f, "none");
            headerDivertedTable.WidthPercentage = 98f;
            headerDivertedTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            headerCell = new PdfPCell(new Phrase("Waste Diverted From Landfill", BlueContentSubHead));
            headerCell.Border = Rectangle.NO_BORDER;
            headerCell.Colspan = 2;
            headerDivertedTable.AddCell(headerCell);

            // The image and the detail table go in through the default cell, which centres them.
            if (Image != null)
                headerDivertedTable.AddCell(Image);
            else
                headerDivertedTable.AddCell(new Phrase("", _font));

            headerDivertedTable.AddCell(DivertedFromLandfillTable);
            container.AddElement(headerDivertedTable);
        }
        #endregion

        #region Container Used
        /// <summary>
        /// Builds a cross table of container quantities. It has one row per distinct ProductCode in
        /// sorted order, one column per distinct UnitOfSaleCode in first-seen order, and a Total
        /// column. A column chart of each product's total follows.
        /// </summary>
        private void GenerateContainerUsed(WasteDataWrapper DataStore, PdfPCell container)
        {

            PdfPCell headerCell = null;
            Chart.ItemData containerUsed = null;
            var containerUsedData = new List<Chart.ItemData>();

            var unitOfSale = from uos in DataStore.ContainersUsed
                             select uos.UnitOfSaleCode;

            string[] UnitOfSales = unitOfSale.Distinct().ToArray();

            // The two extra columns hold the description and the total.
            float[] widths = new float[UnitOfSales.Count() + 2];

            widths[0] = 50f;
            // The description takes 50 units and the other columns share the remaining 50 equally.
            // With 3 unit codes the array has 5 entries, so each of the other 4 columns gets 50 /
            // 4 = 12.5.
            var restColumns = (100 - widths[0]) / (widths.Length - 1);
            for (int cl = 1; cl < widths.Length; cl++)
            {
                widths[cl] = restColumns;
            }
            var CustomerTable = PDFBase.CreateTable(widths, 4f, 0f, "none");

            headerCell = new PdfPCell(new Phrase("Containers Used\r\r", BlueContentSubHead));
            // The heading spans every column, including the description and total columns.
            headerCell.Colspan = widths.Count();
            headerCell.Border = Rectangle.NO_BORDER;
            CustomerTable.AddCell(headerCell);
            CustomerTable.AddCell(new Phrase("Description", _fontBold));
            foreach (var uos in UnitOfSales)
            {
                CustomerTable.AddCell(new Phrase(uos, _fontBold));
            }
            CustomerTable.AddCell(new Phrase("Total", _fontBold));

            var rcontainer = DataStore.ContainersUsed.ToList();
            // Distinct product codes after sorting; the description cell prints the code itself.
            foreach (var item in rcontainer.OrderBy(c => c.ProductCode).Select(c => c.ProductCode).Distinct())
            {
                var Container = item;

                // Description
                CustomerTable.AddCell(new Phrase(Container, _font));

                // Quantity
                decimal? unitTotal = 0;
                decimal? gtotal = 0;
                foreach (var UnitOfSale in UnitOfSales)
                {
                    // Sums every matching row, so duplicate rows for the same product and unit add
                    // up. For example, quantities 2 and 3 under one unit give 5.
                    unitTotal = rcontainer
                        .Where(c => c.ProductCode == Container && c.UnitOfSaleCode == UnitOfSale)
                        .Sum(c => c.Quantity);

                    // Keeps a null sum from reaching gtotal, where it would turn the running total
                    // null.
                    if (unitTotal == null) { unitTotal = 0M; }

                    gtotal += unitTotal;
                    // The {0:0} format rounds to whole numbers for display only; gtotal keeps the
                    // exact sum.
                    CustomerTable.AddCell(new Phrase(String.Format("{0:0}", unitTotal), _font));
                }

                // Total
                CustomerTable.AddCell(new Phrase(String.Format("{0:0}", gtotal), _font));

                // Add chart item
                containerUsed = new Chart.ItemData();
                containerUsed.Name = Container;
                // The chart value is the unrounded row total.
                containerUsed.Value = gtotal;
                containerUsedData.Add(containerUsed);
            }

            // Fill row
            headerCell = new PdfPCell(new Phrase(" ", _font));
            // A blank row spanning every column separates the figures from the chart.
            headerCell.Colspan = widths.Count();
            headerCell.Border = Rectangle.NO_BORDER;
            CustomerTable.AddCell(headerCell);

            Chart chart = new Chart();
            chart.Data = containerUsedData;
            var Image = ChartHelper.GenerateColumnChart(chart,
                "", "Container", "Total");
            Image.ScaleAbsolute(180f, 180f);
            headerCell = new PdfPCell(Image);
            headerCell.HorizontalAlignment = Element.ALIGN_CENTER;
            headerCell.Colspan = widths.Count();
            headerCell.Border = Rectangle.NO_BORDER;
            CustomerTable.DefaultCell.MinimumHeight = 180f;
            CustomerTable.AddCell(headerCell);
            container.AddElement(CustomerTable);
        }
        #endregion

        #region Waste Summary
        /// <summary>
        /// Draws a pie of weight per waste code beside a table of totals, averages and the overall
        /// recycling rate, all taken from RecyclingSummary rows. Pie slices merge rows that share
        /// Code, Description and MapColour and add up their weights.
        /// </summary>
        private void GenerateWasteSummary(WasteDataWrapper DataStore, PdfPCell container)
        {
            PdfPCell headerCell = null;
            Chart.ItemData otherItem = null;
            var otherData = new List<Chart.ItemData>();

            var recyclingSummaryChart = new Chart();
            var recyclingSummaryChartData = (from c in DataStore.RecyclingSummary
                                             group c by new { c.Code, c.Description, c.MapColour } into grp
                                             select new
                                             {
                                                 Description = grp.Key.Description,
                                                 MapColour = grp.Key.MapColour,
                                                 Weight = grp.Sum(x => x.Weight)
                                             }).ToList();

            foreach (var item in recyclingSummaryChartData)
            {
                otherItem = new Chart.ItemData();
                // A null group weight becomes 0 for the slice value and label.
                otherItem.Value = item.Weight == null ? 0M : item.Weight;
                otherItem.Name = item.Description + " - " + String.Format("{0:0.00}", otherItem.Value);
                otherData.Add(otherItem);
            }

            recyclingSummaryChart.Data = otherData;
            var Image = ChartHelper.GenerateITextPie(recyclingSummaryChart, "");
            Image.ScaleAbsolute(160f, 160f);
            var recyclingSummaryTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
            recyclingSummaryTable.WidthPercentage = 98f;
            recyclingSummaryTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            headerCell = new PdfPCell(new Phrase("Total Waste Summary", BlueContentSubHead));
            headerCell.Border = Rectangle.NO_BORDER;
            headerCell.Colspan = 2;
            recyclingSummaryTable.AddCell(headerCell);

            headerCell = new PdfPCell(Image);
            headerCell.Border = Rectangle.NO_BORDER;
            recyclingSummaryTable.AddCell(headerCell);

            // The totals add up every row, and nullable Sum skips null values.
            var totalWeight = DataStore.RecyclingSummary.Sum(x => x.Weight).Value;
            var totalM3 = DataStore.RecyclingSummary.Sum(x => x.M3).Value;
            var totalRecycledWeight = DataStore.RecyclingSummary.Sum(x => x.RecycleAmount).Value;
            var totalRecycledM3 = DataStore.RecyclingSummary.Sum(x => x.RecycleAmountM3).Value;

            // Transactions are distinct ticket numbers, so several rows on one ticket count once.
            var numberOfTransactions = DataStore.RecyclingSummary.Select(t => t.TicketNo).Distinct().Count();
            // Counts distinct codes that have any row with a positive recycled amount. A null
            // amount fails the comparison and is left out.
            var recycleTransactions = DataStore.RecyclingSummary.Where(t => t.RecycleAmount > 0).Select(t => t.Code).Distinct().Count();
            // Counts distinct codes across all rows, whether recycled or not.
            var noOfComponents = DataStore.RecyclingSummary.Select(t => t.Code).Distinct().Count();

            // Each average checks its divisor and gives 0 when there is nothing to divide by.
            // Weight per transaction divides total weight. The m³ averages divide recycled volume;
            // for example, 12 m³ recycled over 4 tickets gives 3.00.
            var avgWeightPerTransaction = (numberOfTransactions == 0) ? 0m : (totalWeight / numberOfTransactions);
            var avgM3PerTransaction = (numberOfTransactions == 0) ? 0m : (totalRecycledM3 / numberOfTransactions);
            var avgRecycledPerRecyclableComponent = (recycleTransactions == 0) ? 0m : (totalRecycledM3 / recycleTransactions);
            var avgRecycledPerComponent = (noOfComponents == 0) ? 0m : (totalRecycledM3 / noOfComponents);


            // Three columns: label, value to two places, unit.
            var detailsTable = PDFBase.CreateTable(new float[] { 33f, 33f, 33f }, 4f, 0f, "none");

            detailsTable.AddCell(new Phrase("Total Weight Tipped", _fontBold));
            detailsTable.AddCell(new Phrase(String.Format("{0:0.00}", totalWeight), _font));
            detailsTable.AddCell(new Phrase("Tonnes", _font));


            detailsTable.AddCell(new Phrase("Total m³ Tipped", _fontBold));
            detailsTable.AddCell(new Phrase(String.Format("{0:0.00}", totalM3), _font));
            detailsTable.AddCell(new Phrase("m³", _font));

            detailsTable.AddCell(new Phrase("Ave Weight / Transaction", _fontBold));
            detailsTable.AddCell(new Phrase(String.Format("{0:0.00}", avgWeightPerTransaction), _font));
            detailsTable.AddCell(new Phrase("Tonnes", _font));

            detailsTable.AddCell(new Phrase("Avg Recycled / Recyclable", _fontBold));
            detailsTable.AddCell(new Phrase(string.Format("{0:0.00}", avgRecycledPerRecyclableComponent), _font));
            detailsTable.AddCell(new Phrase("m³", _font));

            detailsTable.AddCell(new Phrase("Avg Recycled / Component", _fontBold));
            detailsTable.AddCell(new Phrase(string.Format("{0:0.00}", avgRecycledPerComponent), _font));
            detailsTable.AddCell(new Phrase("m³", _font));

            detailsTable.AddCell(new Phrase("Avg Recycled / Transaction", _fontBold));
            detailsTable.AddCell(new Phrase(string.Format("{0:0.00}", avgM3PerTransaction), _font));
            detailsTable.AddCell(new Phrase("m³", _font));

            detailsTable.AddCell(new Phrase("Total Avg Landfilled", _fontBold));
            // Landfilled volume is total volume less recycled volume. For example, 48 - 12 prints
            // 36.00.
            detailsTable.AddCell(new Phrase((totalM3 - totalRecycledM3).ToString("0.00"), _font));
            detailsTable.AddCell(new Phrase("m³", _font));

            detailsTable.AddCell(new Phrase("Recycling Rate", _fontBold));
            // The rate is recycled over total volume times 100, so 12 of 48 gives 25.00. A zero
            // total volume prints 0.00 instead of dividing by zero.
            if (totalM3 == 0)
            {
                detailsTable.AddCell(new Phrase("0.00", _font));
            }
            else
            {
                detailsTable.AddCell(new Phrase(((totalRecycledM3 / totalM3) * 100).ToString("0.00"), _font));
            }
            detailsTable.AddCell(new Phrase("m³", _font));

            recyclingSummaryTable.AddCell(detailsTable);

            container.AddElement(recyclingSummaryTable);
        }
        #endregion

        #region Waste Recieved
        /// <summary>
        /// Splits the movement rows into batches of 26 and writes each batch as its own bordered
        /// table. A batch is written when it reaches 26 rows, and a shorter last batch is written
        /// after the loop, so 60 rows give batches of 26, 26 and 8. Each write calls
        /// GenerateWasteMovementBatch, which starts a filter page first, so each batch begins on a
        /// new page.
        /// </summary>
        private void GenerateWasteMovement(WasteDataWrapper DataStore, PdfPCell container)
        {
            int index = 0;
            int count = 0;
            int batchSize = 26;
            PdfPTable MovementTable = null;

            List<WasteMovement> batchRecords = null;
            // Rows are read by index from this list copy, in the order the data yields them.
            var RecievedData = DataStore.WasteMovement.ToList();

            while (index < DataStore.WasteMovement.Count())
            {
                if (count == 0) // Every new page, create new Movement table
                {
                    batchRecords = new List<WasteMovement>();
                    MovementTable = PDFBase.CreateTable(new float[] { 100f }, 0f, 1f, "black");
                }

                count++;

                batchRecords.Add(RecievedData[index]);

                // Batch size limit reached
                if (count == batchSize)
                {
                    // Resetting to 0 makes the next row open a fresh list and table, so batches
                    // never share rows.
                    count = 0; // Reset

                    // Write
                    PdfPCell movementCell = new PdfPCell();
                    GenerateWasteMovementBatch(batchRecords, movementCell);
                    MovementTable.AddCell(movementCell);
                    // The filter page from GenerateWasteMovementBatch is already written, so this
                    // table follows it on the same page.
                    PDFDocument.Add(MovementTable);
                }

                index++;
            }

            // Any remaining batches
            if (batchRecords != null && count > 0)
            {
                // Write
                PdfPCell movementCell = new PdfPCell();
                // A count above 0 means the last batch ended short of 26 and was not written in
                // the loop. An exact multiple of 26 leaves count at 0, and nothing is written
                // here.
                GenerateWasteMovementBatch(batchRecords, movementCell);
                MovementTable.AddCell(movementCell);
                PDFDocument.Add(MovementTable);
            }
        }

        /// <summary>
        /// Starts a filter page, then fills the given cell with a movement table for one batch: a
        /// heading across every column, a header row, and one line per row. The table has 11
        /// columns with IncludeCustOrderNo and 10 without, and the widths and colspan follow the
        /// same flag.
        /// </summary>
        private void GenerateWasteMovementBatch(List<WasteMovement> WasteMovement, PdfPCell container)
        {
            PrintFilters();

            // Add waste analysis table
            PdfPCell headerCell = null;
            PdfPTable movementTable = null;

            if(IncludeCustOrderNo == true)
            {
                // Relative widths that iText scales to the table width. The extra 9 is the
                // customer order number column after Address.
                movementTable = PDFBase.CreateTable(new float[] { 9f, 9f, 9f, 15f, 9f , 9f, 9f, 14f, 9f, 9f, 10f }, 4f, 0f, "none");
            }
            else
            {
                movementTable = PDFBase.CreateTable(new float[] { 9f, 9f, 9f, 15f, 9f, 9f, 14f, 9f, 9f, 10f }, 4f, 0f, "none");
            }
            

            headerCell = new PdfPCell(new Phrase("Movement\r\r", BlueContentSubHead));
            if (IncludeCustOrderNo == true)
            {
                headerCell.Colspan = 11;
            }
            else
            {
                headerCell.Colspan = 10;
            }
            
            
            headerCell.Border = Rectangle.NO_BORDER;
            movementTable.AddCell(headerCell);
            movementTable.AddCell(new Phrase("Date", _fontBold));
            movementTable.AddCell(new Phrase("Ticket No", _fontBold));
            movementTable.AddCell(new Phrase("Account", _fontBold));
            movementTable.AddCell(new Phrase("Address", _fontBold));
            if (IncludeCustOrderNo == true)
            {
                movementTable.AddCell(new Phrase("Cust Order No", _fontBold));
            }
            movementTable.AddCell(new Phrase("Container Type", _fontBold));
            movementTable.AddCell(new Phrase("Movement Type", _fontBold));
            movementTable.AddCell(new Phrase("Material", _fontBold));
            movementTable.AddCell(new Phrase("EWC", _fontBold));
            movementTable.AddCell(new Phrase("Weighbridge Ticket", _fontBold));
            movementTable.AddCell(new Phrase("Nett Weight", _fontBold));


            foreach (var row in WasteMovement)
            {
                // Add recieved waste for selected account
                movementTable.AddCell(new Phrase(row.Date.Value.ToString("dd MM yyyy"), _font));
                movementTable.AddCell(new Phrase(row.TicketNo.ToString(), _font));
                movementTable.AddCell(new Phrase(row.Account, _font));
                movementTable.AddCell(new Phrase(row.AddressName, _font));
                if (IncludeCustOrderNo == true)
                {
                    movementTable.AddCell(new Phrase(row.CustomerOrderNo, _font));
                }
                movementTable.AddCell(new Phrase(row.ContainerType, _font));
                movementTable.AddCell(new Phrase(row.MovementType, _font));
                movementTable.AddCell(new Phrase(row.Material, _font));
                movementTable.AddCell(new Phrase(row.EWC, _font));
                // A null or empty ticket number prints a blank cell, so the row keeps its column
                // count.
                if (!String.IsNullOrEmpty(row.TippTicketNo))
                    movementTable.AddCell(new Phrase(row.TippTicketNo, _font));
                else
                    movementTable.AddCell(new Phrase(" ", _font));
                // Nett weight prints to three places, matching the weight columns elsewhere.
                movementTable.AddCell(new Phrase(row.NettWeight.Value.ToString("0.000"), _font));
            }

            container.AddElement(movementTable);
        }
        #endregion

        #endregion Sections

        /// <summary>
        /// Page event handler with no overrides. The constructor attaches it to the writer, where
        /// it adds nothing to any page.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public itsEvents()
            {
            }
        }
    }
}
