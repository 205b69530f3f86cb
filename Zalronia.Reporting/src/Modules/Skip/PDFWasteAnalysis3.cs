/*
 * Builds an A4 PDF waste analysis report in memory with iTextSharp, one section per data store.
 * `GeneratePDF` opens the document, writes an optional company-name banner, then calls
 * `GenerateReportData` for each `WasteDataWrapper`, starting a new page after each. Every section
 * has up to three pages: a chart and summary page, an optional page of waste destinations and
 * carrier licences, and a page of per-movement breakdown tables. Each of those pages begins with
 * the three-column header from `PrintFilters`, which reads the shared `ReportParamaters`,
 * `WasteReportImage` and `CompanyInfo` state. `GeneratePDF` sets the first two of these before
 * drawing anything.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.Charts;
using FenbeNia;
using static FenbeNia.Transactions.Reports.WasteAnalysisHelper;
using System.Linq.Expressions;

namespace Zalronia.Reporting.Modules.Skip
{
    public class PDFWasteAnalysis3 : PDFBase
    {
        /// <summary>
        /// Writer created in the constructor that binds `PDFDocument` to `DocumentMemoryStream`, so
        /// everything added to the document is written into that stream.
        /// </summary>
        private iTextSharp.text.pdf.PdfWriter pdfWrite;
        /// <summary>
        /// Label-to-value pairs printed in the middle column of every page header; `PrintFilters`
        /// reads `Count` on it, so it must be set (as `GeneratePDF` does) before any header is
        /// drawn.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, String> ReportDataHeaders { get; set; }
        public Dictionary<int, String> ReportDataFooters { get; set; }
        public String ReportDataHeader { get; set; }
        public Boolean IncludeCustOrderNo { get; set; }
        /// <summary>
        /// Source passed to `TransalateImageUrlToImage` for the left header logo; an empty or null
        /// value leaves that header cell blank.
        /// </summary>
        public String WasteReportImage { get; set; }


        Font _fontHeader = FontFactory.GetFont("Helvetica", 9, iTextSharp.text.Font.BOLD, BaseColor.BLACK);

        Font _fontBold = FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        Font _font = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        private Font fontBold = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 6, Font.NORMAL, BaseColor.BLACK);
        private Font font = FontFactory.GetFont(FontFactory.HELVETICA, 6, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Optional; when it is set and has an `ImgWasteReportUrl`, that image is drawn as the
        /// right-hand header logo.
        /// </summary>
        public CompanyInformation CompanyInfo = null;

        BaseColor textColor = iTextSharp.text.BaseColor.BLACK;

        /// <summary>
        /// These sizes are offsets from the base class's `TableContentFontSize`, so changing that
        /// value rescales all of the blue, white and filter fonts together.
        /// </summary>
        Font BlueContent = FontFactory.GetFont("Helvetica", TableContentFontSize + 2, iTextSharp.text.Font.NORMAL, new iTextSharp.text.BaseColor(70, 106, 155));
        Font WhiteContent = FontFactory.GetFont("Helvetica-Bold", TableContentFontSize, iTextSharp.text.Font.NORMAL, BaseColor.WHITE);
        Font WhiteBoldContent = FontFactory.GetFont("Helvetica-Bold", TableContentFontSize, Font.NORMAL, BaseColor.WHITE);
        Font BlueContentHead = FontFactory.GetFont("Helvetica-Bold", TableContentFontSize + 8, iTextSharp.text.Font.NORMAL, new iTextSharp.text.BaseColor(70, 106, 155));
        Font BlueContentSubHead = FontFactory.GetFont("Helvetica-Bold", TableContentFontSize + 4, iTextSharp.text.Font.NORMAL, new iTextSharp.text.BaseColor(70, 106, 155));

        Font Filter = FontFactory.GetFont("Helvetica", TableContentFontSize, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        Font FilterBold = FontFactory.GetFont("Helvetica-Bold", TableContentFontSize, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// iTextSharp's `Document` takes margins in the order left, right, top, bottom, so the
        /// arguments are reordered from this constructor's left, top, right, bottom parameter
        /// order.
        /// </summary>
        public PDFWasteAnalysis3(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, Boolean closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();

            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Registers the empty `itsEvents` helper, so no extra drawing happens on page events.
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            // Passes the flag to the writer. When it is true, the writer closes the memory stream
            // when the document closes. `GeneratePDF` only rewinds the stream when it is false.
            pdfWrite.CloseStream = this.CloseStream;
        }

        /// <summary>
        /// Draws the page header with no split-specific labels.
        /// </summary>
        private void PrintFilters()
        {
            PrintFilters(null);
        }

        /// <summary>
        /// Draws a three-column (20/60/20) header: left logo, a middle table of report parameters
        /// and split labels, and a right company logo. Every branch adds exactly one cell per
        /// column, so the single header row is always complete before it is added to the document.
        /// </summary>
        private void PrintFilters(SplitByItem splitByItem)
        {
            PdfPCell htmlCell = null;

            PdfPTable header = CreateTable(new float[] { 20f, 60f, 20f }, 0, 0, "none");
            header.DefaultCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
            header.HorizontalAlignment = Element.ALIGN_CENTER;

            //LOGO
            Image logo = null;
            // Loads the left logo only when an image source was supplied; otherwise the cell below
            // stays empty.
            if (!String.IsNullOrEmpty(this.WasteReportImage))
            {
                logo = TransalateImageUrlToImage(this.WasteReportImage);
            }

            if (logo != null)
            {
                // Forces the logo to a fixed 100×100 point box whatever its source size, so it
                // fits the 20% column consistently.
                logo.ScaleAbsolute(100, 100);
                htmlCell = new PdfPCell(new Phrase("\r", fontBold));
                htmlCell.AddElement(logo);
            }
            else
            {
                htmlCell = new PdfPCell(new Phrase("", fontBold));
            }
            htmlCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
            header.AddCell(htmlCell);
            header.HorizontalAlignment = Element.ALIGN_LEFT;

            htmlCell = new PdfPCell();

            // With no parameters, the middle column gets a single empty borderless cell instead of
            // a table.
            if (ReportParamaters.Count > 0)
            {
                PdfPTable dataTable = CreateTable(new float[] { 30f, 70f }, 2, 0, "none");
                dataTable.DefaultCell.Border = iTextSharp.text.Rectangle.NO_BORDER;

                foreach (KeyValuePair<string, string> parameter in ReportParamaters)
                {
                    // Keys are compared in lower case, so any casing of this label is left out of
                    // the printed filters.
                    if (parameter.Key.ToLower() != "exclude non-recyclables")
                    {
                        dataTable.AddCell(new Phrase(parameter.Key, FilterBold));

                        // For a non-empty address value, everything up to and including the first
                        // space is dropped. For example, "12 High Street" has its first space at
                        // index 2, so "High Street" is printed; a value with no space is printed
                        // unchanged.
                        if (Convert.ToString(parameter.Key).ToLower().Trim() == "address" && !string.IsNullOrEmpty(parameter.Value))
                        {
                            string addressValue = parameter.Value;
                            int idx = parameter.Value.IndexOf(" ");
                            if (idx > -1)
                                addressValue = parameter.Value.Substring(idx + 1);
                            dataTable.AddCell(new Phrase(addressValue, Filter));
                        }
                        else
                        {
                            dataTable.AddCell(new Phrase(parameter.Value, Filter));
                        }
                    }
                }

                #region print filter labels
                // Only the first true split flag in this chain is used, and the meaning of
                // `Value1`–`Value3` depends on it. `Value1` holds the account, address or order
                // number, depending on the mode.
                if (splitByItem != null)
                {
                    if (splitByItem.ByCustOrderNo)
                    {
                        dataTable.AddCell(new Phrase("Order No", FilterBold));
                        dataTable.AddCell(new Phrase(splitByItem.Value1, Filter));
                    }
                    else if (splitByItem.ByAddressNo)
                    {
                        dataTable.AddCell(new Phrase("Address", FilterBold));
                        dataTable.AddCell(new Phrase(splitByItem.Value1, Filter));
                    }
                    else if (splitByItem.ByAddressCustOrderNo)
                    {
                        dataTable.AddCell(new Phrase("Address", FilterBold));
                        dataTable.AddCell(new Phrase(splitByItem.Value1, Filter));

                        dataTable.AddCell(new Phrase("Order No", FilterBold));
                        dataTable.AddCell(new Phrase(splitByItem.Value2, Filter));
                    }
                    else if (splitByItem.ByAccountAddressCustOrderNo)
                    {
                        dataTable.AddCell(new Phrase("Account", FilterBold));
                        dataTable.AddCell(new Phrase(splitByItem.Value1, Filter));

                        dataTable.AddCell(new Phrase("Address", FilterBold));
                        dataTable.AddCell(new Phrase(splitByItem.Value2, Filter));

                        dataTable.AddCell(new Phrase("Order No", FilterBold));
                        dataTable.AddCell(new Phrase(splitByItem.Value3, Filter));
                    }
                }
                #endregion

                htmlCell.AddElement(dataTable);
                htmlCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                header.AddCell(htmlCell);

            }
            else
            {
                header.DefaultCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                header.AddCell(new Phrase("", fontBold));
            }

            //LOGO RIGHT
            Image rlogo = null;
            // The right logo comes from the company record and is scaled to a 95×46 box; without a
            // URL the right column is an empty cell.
            if (this.CompanyInfo != null && !string.IsNullOrEmpty(this.CompanyInfo.ImgWasteReportUrl))
            {
                rlogo = TransalateImageUrlToImage(this.CompanyInfo.ImgWasteReportUrl);
                rlogo.ScaleAbsolute(95, 46);
            }
            if (rlogo != null)
            {
                htmlCell = new PdfPCell(new Phrase("\r", fontBold));
                // Right padding of 100 points inside the 20% column moves the right logo toward
                // the left of its cell.
                htmlCell.PaddingRight = 100f;
                htmlCell.AddElement(rlogo);
            }
            else
            {
                htmlCell = new PdfPCell(new Phrase("", fontBold));
            }
            htmlCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
            header.AddCell(htmlCell);

            this.PDFDocument.Add(header);

            // A newline phrase after the header table separates it from the content that follows.
            this.PDFDocument.Add(new Phrase("\n", fontBold));
        }



        /// <summary>
        /// Builds the whole report and returns the memory stream. Each entry of `dataStores`
        /// becomes its own section via `GenerateReportData`, followed by a page break.
        /// `maxPdfgraphItems` is passed through to the waste-stream chart splitting.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<WasteDataWrapper> dataStores, Dictionary<string, string> reportParamaters, string wasteReportImage, int maxPdfgraphItems)
        {
            // These three assignments must happen before `PrintFilters` runs, because it reads the
            // parameters and logo image from instance state.
            ReportTitle = reportTitle;
            this.ReportParamaters = reportParamaters;
            this.WasteReportImage = wasteReportImage;

            this.PDFDocument.Open();

            // The company-name banner is written once, at the top of the first page only,
            // right-aligned and followed by two blank lines.
            if (!String.IsNullOrEmpty(CompanyName))
            {
                PdfPTable headCompTable = CreateTable(new float[] { 100 }, 0, 0, "none");
                headCompTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                headCompTable.AddCell(new Paragraph(CompanyName + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                this.PDFDocument.Add(headCompTable);
            }

            foreach (WasteDataWrapper DataStore in dataStores)
            {
                GenerateReportData(DataStore, wasteReportImage, maxPdfgraphItems);
                PDFDocument.NewPage();
            }

            // Closing the document flushes the PDF bytes into `DocumentMemoryStream`.
            this.PDFDocument.Close();

            // When the stream is left open, it is rewound so the caller can read the PDF from the
            // start.
            if (!this.CloseStream)
                this.DocumentMemoryStream.Position = 0;

            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Page event handler with no overrides, so every inherited event does nothing; it gives a
        /// place to hook page-level drawing such as headers or footers.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public itsEvents()
            {
            }
        }

        /// <summary>
        /// Writes one data store's section. It draws the charts and summary on the first page, the
        /// destinations and carriers on an optional second page, and the detailed movement tables
        /// on a final page. Each page starts with the same `PrintFilters` header so the split
        /// values repeat. A null data store adds nothing, but the caller still inserts a page
        /// break.
        /// </summary>
        private void GenerateReportData(WasteDataWrapper DataStore, string wasteReportImage, int maxPdfgraphItems)
        {
            if (DataStore != null)
            {
                PdfPCell cell = null;

                PrintFilters(DataStore.SplitBy);

                // Outer 55/45 layout grid. Each inner bordered table is added as a cell that picks
                // up `DefaultCell.Colspan` at the moment it is added, so changing the colspan
                // between `AddCell` calls controls the layout.
                PdfPTable reportSpaceTable = CreateTable(new float[] { 55, 45 }, 2, 0, "none");
                // Colspan 2 makes the waste-stream bar charts span the full width of the first
                // row.
                reportSpaceTable.DefaultCell.Colspan = 2;//LAST GRAPH COLSPAN

                PdfPTable table = CreateTable(new float[] { 100f }, 5, 1, "black");

                cell = new PdfPCell();
                GenerateWasteTypeRemoved(DataStore, cell, maxPdfgraphItems);

                table.AddCell(cell);
                reportSpaceTable.AddCell(table);
                // Colspan 1 puts the summary (55%) and the diverted-from-landfill pie (45%) side
                // by side on the second row.
                reportSpaceTable.DefaultCell.Colspan = 1;//NEXT GRAPH COLSPAN

                PdfPTable table1 = CreateTable(new float[] { 100f }, 5, 1, "black");

                cell = new PdfPCell();
                GenerateWasteSummary(DataStore, cell);

                table1.AddCell(cell);
                reportSpaceTable.AddCell(table1);

                PdfPTable table2 = CreateTable(new float[] { 100f }, 5, 1, "black");

                cell = new PdfPCell();
                GenerateDivertedFromLandFill(DataStore, cell);

                table2.AddCell(cell);
                reportSpaceTable.AddCell(table2);

                // Back to colspan 2 so the per-material table takes the full third row.
                reportSpaceTable.DefaultCell.Colspan = 2;//LAST GRAPH COLSPAN
                PdfPTable table3 = CreateTable(new float[] { 100f }, 5, 1, "black");

                cell = new PdfPCell();
                GenerateWasteRemoved(DataStore, cell);

                table3.AddCell(cell);
                reportSpaceTable.AddCell(table3);

                PDFDocument.Add(reportSpaceTable);

                PDFDocument.Add(new Paragraph(" "));

                // The single and double asterisk notes explain the basis of the weights and
                // per-stream figures in the tables above.
                PDFDocument.Add(new Paragraph("* Where available actual weight are provided, where not available container weights are based on industry standard averages or estimates\r " +
                    "** The waste per waste stream is calculated using the WRAP SSWAT (Site Specific Waste Analysis Tool)", FontFactory.GetFont("Helvetica", 7, Font.NORMAL)));

                // Set when either destinations or carriers exist; only then is an extra page
                // inserted for the combined table.
                bool addNewPage = false;

                // One 65/35 table holds both the destinations and the carrier blocks. Title rows
                // use colspan 2 and data rows use colspan 1, and the colspan is reset before each
                // title because the previous block leaves it at 1.
                PdfPTable destinationsTable = CreateTable(new float[] { 65f, 35f }, 5, .5f, "black");
                destinationsTable.DefaultCell.Colspan = 2;
                #region waste destinations
                if (DataStore.WasteDestinations != null && DataStore.WasteDestinations.Count() > 0)
                {
                    addNewPage = true;

                    destinationsTable.AddCell(new Phrase("Waste Destinations", BlueContentSubHead));
                    destinationsTable.DefaultCell.Colspan = 1;

                    destinationsTable.AddCell(new Phrase("Location:", font));
                    destinationsTable.AddCell(new Phrase("Facility No:", font));

                    foreach (WasteDestination destination in DataStore.WasteDestinations)
                    {
                        destinationsTable.AddCell(new Phrase(destination.Location, fontBold));
                        destinationsTable.AddCell(new Phrase(destination.FacilityNo, fontBold));
                    }
                }
                #endregion

                #region carriers and consigners

                if (DataStore.WasteCarriers != null && DataStore.WasteCarriers.Count() > 0)
                {
                    addNewPage = true;

                    destinationsTable.DefaultCell.Colspan = 2;
                    destinationsTable.AddCell(new Phrase("Waste Carrier Licence(s)", BlueContentSubHead));
                    destinationsTable.DefaultCell.Colspan = 1;


                    destinationsTable.AddCell(new Phrase("Waste Carrier Registration Number:", font));
                    destinationsTable.AddCell(new Phrase("Expiry Date:", font));

                    // Carriers with `Code == "OWN"` are listed first, then all others, keeping
                    // each group's original order. A missing expiry date prints as an empty cell.
                    foreach (WasteCarrier registration in DataStore.WasteCarriers.Where(x => x.Code == "OWN"))
                    {
                        destinationsTable.AddCell(new Phrase(registration.RegistrationNo, fontBold));
                        destinationsTable.AddCell(new Phrase(registration.ExpiryDate.HasValue ? registration.ExpiryDate.Value.ToString("dd/MM/yyyy") : "", fontBold));
                    }

                    foreach (WasteCarrier registration in DataStore.WasteCarriers.Where(x => x.Code != "OWN"))
                    {
                        destinationsTable.AddCell(new Phrase(registration.RegistrationNo, fontBold));
                        destinationsTable.AddCell(new Phrase(registration.ExpiryDate.HasValue ? registration.ExpiryDate.Value.ToString("dd/MM/yyyy") : "", fontBold));
                    }

                }
                #endregion

                if (addNewPage)
                {
                    // The optional page repeats the header so the destinations and carriers page
                    // carries the same split labels.
                    PDFDocument.NewPage();
                    PrintFilters(DataStore.SplitBy);
                    PDFDocument.Add(destinationsTable);
                }

                // The detailed breakdown always starts on a fresh page, whether or not the
                // destinations page was added.
                PDFDocument.NewPage();

                PrintFilters(DataStore.SplitBy);
                // The `cell` argument is the one last filled by `GenerateWasteRemoved`; the
                // breakdown writes its tables straight to the document.
                GenerateDetailedWasteBreakdown(DataStore, cell);
            }
        }

        /// <summary>
        /// For each movement, in date order, adds two tables to the document. The first is a
        /// one-row 8-column container header (date, service, EWC, transaction, ticket, volume,
        /// weight, quantity). The second is a 10-column table with one row per waste component.
        /// </summary>
        private void GenerateDetailedWasteBreakdown(WasteDataWrapper DataStore, PdfPCell container)
        {
            int count = 0;

            // `OrderBy` on a nullable date places movements with no date before all dated ones.
            foreach (WasteMovementDetailed breakdown in DataStore.DetailedWasteMovement.OrderBy(x => x.Date))
            {

                count++;

                PdfPTable containerInformationTable = CreateTable(new float[] { 15f, 20f, 15f, 12f, 10f, 8f, 10f, 10f }, 4, 0, "none");
                // From the second movement on, two empty full-width cells form a spacer row that
                // separates consecutive movement blocks.
                if (count > 1)
                {
                    containerInformationTable.DefaultCell.Colspan = 8;
                    containerInformationTable.AddCell(new Phrase("", fontBold));
                    containerInformationTable.AddCell(new Phrase("", fontBold));
                    containerInformationTable.DefaultCell.Colspan = 1;
                }
                containerInformationTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                containerInformationTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.DarkBlue);
                containerInformationTable.AddCell(new Phrase("Date", WhiteContent));
                containerInformationTable.AddCell(new Phrase("Service", WhiteContent));
                containerInformationTable.AddCell(new Phrase("EWC", WhiteContent));
                containerInformationTable.AddCell(new Phrase("Transaction", WhiteContent));
                containerInformationTable.AddCell(new Phrase("Ticket No", WhiteContent));
                containerInformationTable.AddCell(new Phrase("Volume\r(M³)", WhiteContent));
                containerInformationTable.AddCell(new Phrase("Weight\r(tonnes)", WhiteContent));
                containerInformationTable.AddCell(new Phrase("Quantity", WhiteContent));

                containerInformationTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.LightBlue);
                // A missing date prints as an empty cell; volume and quantity use two decimals and
                // weight uses three.
                containerInformationTable.AddCell(new Phrase(!breakdown.Date.HasValue ? "" : breakdown.Date.Value.ToString("dd/MM/yyyy"), fontBold));
                containerInformationTable.AddCell(new Phrase(breakdown.Container, fontBold));
                containerInformationTable.AddCell(new Phrase(breakdown.ContainerEWC, fontBold));
                containerInformationTable.AddCell(new Phrase(breakdown.Movement, fontBold));
                containerInformationTable.AddCell(new Phrase(breakdown.TicketNo, fontBold));
                containerInformationTable.AddCell(new Phrase(breakdown.SingleContainerVolume.ToString("0.00"), fontBold));
                containerInformationTable.AddCell(new Phrase(breakdown.Weight.ToString("0.000"), fontBold));
                containerInformationTable.AddCell(new Phrase(breakdown.Quantity.ToString("0.00"), fontBold));

                // Ten widths matching the ten header labels below, with thin light-grey borders.
                PdfPTable contentInformationTable = CreateTable(new float[] { 26f, 7f, 6f, 7f, 8f, 5f, 8f, 10f, 8f, 8f }, 4, 0.3f, "lightgrey");
                contentInformationTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.LightGray);
                contentInformationTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                contentInformationTable.AddCell(new Phrase("Material", fontBold));
                contentInformationTable.AddCell(new Phrase("EWC", fontBold));
                contentInformationTable.AddCell(new Phrase("%", fontBold));
                contentInformationTable.AddCell(new Phrase("Vol\r(M³)", fontBold));
                contentInformationTable.AddCell(new Phrase("Weight\r(tonnes)", fontBold));
                contentInformationTable.AddCell(new Phrase("Qty", fontBold));
                contentInformationTable.AddCell(new Phrase("Total\rVol(M³)", fontBold));
                contentInformationTable.AddCell(new Phrase("Total Weight\r(tonnes)", fontBold));
                contentInformationTable.AddCell(new Phrase("% Landfill\rdiv.", fontBold));
                contentInformationTable.AddCell(new Phrase("Tonnage\rdiv.", fontBold));

                // Component rows revert to a white background after the grey header row.
                contentInformationTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.White);

                foreach (WasteMovementComponent componentWaste in breakdown.Components)
                {
                    // Material names are left-aligned and every other column is centred, so the
                    // alignment is switched around the first cell of each row.
                    contentInformationTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    contentInformationTable.AddCell(new Phrase(componentWaste.ProductName, fontBold));
                    contentInformationTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    contentInformationTable.AddCell(new Phrase(componentWaste.EWCCode, fontBold));
                    contentInformationTable.AddCell(new Phrase((componentWaste.EstRatio.GetValueOrDefault()).ToString("0.00"), fontBold));
                    contentInformationTable.AddCell(new Phrase(componentWaste.CM3Total.ToString("0.00"), fontBold));
                    contentInformationTable.AddCell(new Phrase(componentWaste.NettWeight.ToString("0.000"), fontBold));
                    // Quantity is printed as the constant 1, so the Total Vol and Total Weight
                    // columns show the same `CM3Total` and `NettWeight` as the per-unit columns.
                    contentInformationTable.AddCell(new Phrase("1", fontBold));
                    contentInformationTable.AddCell(new Phrase(componentWaste.CM3Total.ToString("0.00"), fontBold));
                    contentInformationTable.AddCell(new Phrase(componentWaste.NettWeight.ToString("0.000"), fontBold));
                    // The diverted percentage is `WeightRecycled / NettWeight × 100`; for example,
                    // 0.250 recycled of 1.000 nett prints 25.00. A zero nett weight prints "0"
                    // instead of dividing by zero.
                    if (componentWaste.NettWeight != 0)
                        contentInformationTable.AddCell(new Phrase(((componentWaste.WeightRecycled / componentWaste.NettWeight) * 100).ToString("0.00"), fontBold));
                    else
                        contentInformationTable.AddCell(new Phrase("0", fontBold));
                    contentInformationTable.AddCell(new Phrase(componentWaste.WeightRecycled.ToString("0.00"), fontBold));
                }

                // Resets the default alignment after the last component row.
                contentInformationTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                PDFDocument.Add(containerInformationTable);
                PDFDocument.Add(contentInformationTable);
            }
        }

        /// <summary>
        /// Fills the container cell with a borderless three-column (70/25/5) list of totals. Each
        /// row is a label, a right-aligned value and an empty filler cell, and each begins with
        /// "\r" for vertical spacing.
        /// </summary>
        private void GenerateWasteSummary(WasteDataWrapper DataStore, PdfPCell container)
        {

            PdfPCell wasteSummaryCell = null;
            PdfPTable table = CreateTable(new float[] { 70f, 25f, 5f }, 4, 0, "none");

            wasteSummaryCell = new PdfPCell(new Phrase("Summary Waste Data", BlueContentSubHead));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            wasteSummaryCell.HorizontalAlignment = Element.ALIGN_CENTER;
            wasteSummaryCell.Colspan = 3;
            table.AddCell(wasteSummaryCell);

            // Three blank cells form an empty row under the title.
            wasteSummaryCell = new PdfPCell(new Phrase("\r", font));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);
            wasteSummaryCell = new PdfPCell(new Phrase("\r", font));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);
            wasteSummaryCell = new PdfPCell(new Phrase("\r", font));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);

            wasteSummaryCell = new PdfPCell(new Phrase("\rTotal number of movements", font));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);
            // Total movements is the sum of every movement's `Quantity`, formatted with no decimal
            // places, not a count of movement records.
            wasteSummaryCell = new PdfPCell(new Phrase("\r" + (DataStore.DetailedWasteMovement != null ? String.Format("{0:0}", DataStore.DetailedWasteMovement.Sum(x => x.Quantity)) : "0"), fontBold));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            wasteSummaryCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(wasteSummaryCell);
            wasteSummaryCell = new PdfPCell();
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);

            wasteSummaryCell = new PdfPCell(new Phrase("\rTotal Waste Volume (m³)", font));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);
            // `Sum` over nullable values skips nulls, so entries without `M3` add nothing. A null
            // `RecyclingSummary` prints "0" without decimals.
            wasteSummaryCell = new PdfPCell(new Phrase("\r" + (DataStore.RecyclingSummary != null ? DataStore.RecyclingSummary.Sum(x => x.M3).Value.ToString("0.00") : "0"), fontBold));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            wasteSummaryCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(wasteSummaryCell);
            wasteSummaryCell = new PdfPCell();
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);

            wasteSummaryCell = new PdfPCell(new Phrase("\rTotal Container Volume (m³)", font));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);
            // Container volume comes from the detailed movements, not from `RecyclingSummary`, so
            // it can differ from the waste volume above.
            wasteSummaryCell = new PdfPCell(new Phrase("\r" + (DataStore.DetailedWasteMovement != null ? String.Format("{0:0.00}", DataStore.DetailedWasteMovement.Sum(x => x.ContainerVolume)) : "0.00"), fontBold));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            wasteSummaryCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(wasteSummaryCell);
            wasteSummaryCell = new PdfPCell();
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);

            wasteSummaryCell = new PdfPCell(new Phrase("\rTotal Tonnage (tonnes)", font));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);
            wasteSummaryCell = new PdfPCell(new Phrase("\r" + (DataStore.RecyclingSummary != null ? DataStore.RecyclingSummary.Sum(x => x.Weight).Value.ToString("0.00") : "0"), fontBold));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            wasteSummaryCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(wasteSummaryCell);
            wasteSummaryCell = new PdfPCell();
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);

            wasteSummaryCell = new PdfPCell(new Phrase("\rDiverted From Landfill (tonnes)", font));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);
            wasteSummaryCell = new PdfPCell(new Phrase("\r" + (DataStore.RecyclingSummary != null ? DataStore.RecyclingSummary.Sum(x => x.RecycleAmount).Value.ToString("0.00") : "0"), fontBold));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            wasteSummaryCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(wasteSummaryCell);
            wasteSummaryCell = new PdfPCell();
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);

            wasteSummaryCell = new PdfPCell(new Phrase("\rSent to Landfill (tonnes)", font));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);
            // Sent to landfill is total weight minus total recycled, with nulls counted as 0. For
            // example, weights 2.5, null and 1.5 sum to 4.0; recycled amounts 1.0 and 0.5 sum to
            // 1.5; so 2.50 is printed.
            wasteSummaryCell = new PdfPCell(new Phrase("\r" + (DataStore.RecyclingSummary != null ? (DataStore.RecyclingSummary.Sum(x => x.Weight.HasValue ? x.Weight.Value : 0) - DataStore.RecyclingSummary.Sum(x => x.RecycleAmount.HasValue ? x.RecycleAmount.Value : 0)).ToString("0.00") : "0"), fontBold));
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            wasteSummaryCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(wasteSummaryCell);
            wasteSummaryCell = new PdfPCell();
            wasteSummaryCell.Border = Rectangle.NO_BORDER;
            table.AddCell(wasteSummaryCell);

            container.AddElement(table);
        }

        /// <summary>
        /// Draws a two-slice pie of the diverted share against the landfilled share on a 0–100
        /// scale. The diverted share is the summed `TotalRecycleAmount` divided by the summed
        /// `TotalQuantity` of `RecycleOverview`, times 100.
        /// </summary>
        private void GenerateDivertedFromLandFill(WasteDataWrapper DataStore, PdfPCell container)
        {
            // 100 is the pie's full scale, so the slice values read as percentages.
            int fillBarSize = 100;
            PdfPCell cell = null;

            PdfPTable table = CreateTable(new float[] { 100 }, 4, 0, "none");

            cell = new PdfPCell(new Phrase("Diverted From Landfill", BlueContentSubHead));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.Border = Rectangle.NO_BORDER;
            table.AddCell(cell);

            cell = new PdfPCell(new PdfPCell(new Phrase("\r", font)));
            cell.Border = Rectangle.NO_BORDER;
            table.AddCell(cell);

            decimal? totalQ = DataStore.RecycleOverview.Sum(x => x.TotalQuantity);
            // For example, recycled totals of 30 over quantities of 120 give 30 / 120 × 100 = 25.
            // A null or zero total quantity yields null, which the slices below treat as 0%
            // diverted.
            decimal? percOfFill = totalQ != null && totalQ > 0 ? ((DataStore.RecycleOverview.Sum(x => x.TotalRecycleAmount) / DataStore.RecycleOverview.Sum(x => x.TotalQuantity)) * fillBarSize) : null;

            #region pie

            Chart pieChart = new Chart();
            pieChart.Data = new List<Chart.ItemData>();

            var p1 = new Chart.ItemData();
            p1.Value = percOfFill != null ? percOfFill : 0;
            p1.Name = "Diverted - " + Convert.ToDecimal(p1.Value).ToString("0.00");
            pieChart.Data.Add(p1);

            p1 = new Chart.ItemData();
            // The landfilled slice is the remainder of 100, so with 25 diverted it is 75, and with
            // no data it is the full 100.
            p1.Value = fillBarSize - ((percOfFill != null ? percOfFill : 0));
            p1.Name = "Landfilled - " + Convert.ToDecimal(p1.Value).ToString("0.00");
            pieChart.Data.Add(p1);

            Image pieChartImage = ChartHelper.GenerateITextPie(pieChart, "", null, null, null);
            // Fixes the pie at 140×140 points so it fits the 45% column beside the summary.
            pieChartImage.ScaleAbsolute(140f, 140f);

            cell = new PdfPCell(pieChartImage);
            cell.Border = Rectangle.NO_BORDER;
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            #endregion

            container.AddElement(table);
        }

        /// <summary>
        /// Builds one chart item per waste type, named by its description and valued at its waste
        /// percentage rounded to two decimals (null counts as 0). It then draws a full-width column
        /// chart for each `Chart` returned by `GetSplitChartData` for the given `maxPdfgraphItems`.
        /// </summary>
        private void GenerateWasteTypeRemoved(WasteDataWrapper DataStore, PdfPCell container, int maxPdfgraphItems)
        {
            PdfPCell cell = null;
            Chart.ItemData pieData = null;
            List<Chart.ItemData> pieDataList = new List<Chart.ItemData>();

            PdfPTable table = CreateTable(new float[] { 100 }, 4, 0, "none");
            cell = new PdfPCell(new Phrase("Breakdown of Waste Streams\r\r", BlueContentSubHead));
            cell.Border = Rectangle.NO_BORDER;
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);

            foreach (WasteTypeRemoved pickedWaste in DataStore.WasteTypesRemoved)
            {
                pieData = new Chart.ItemData();
                pieData.Name = pickedWaste.Description;
                pieData.Value = pickedWaste.WastePercentage.HasValue ? Math.Round(pickedWaste.WastePercentage.Value, 2) : 0;
                pieDataList.Add(pieData);
            }

            List<Chart> waitesBreakdownPieDataList = WasteDataSplittingHelper.GetSplitChartData(pieDataList, maxPdfgraphItems);

            foreach (Chart item in waitesBreakdownPieDataList)
            {
                // Each returned chart becomes its own 520×200 image row, so several charts stack
                // vertically inside the same container cell.
                var chartImage = ChartHelper.GenerateColumnChart(item, "", "", "%", "", true);

                chartImage.ScaleAbsolute(520f, 200f);
                cell = new PdfPCell(chartImage);
                cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                cell.Border = Rectangle.NO_BORDER;
                table.AddCell(cell);
            }
            container.AddElement(table);
        }
        /// <summary>
        /// Fills the container with a seven-column table with one row per waste type: description,
        /// EWC code, percentage, volume, weight, diverted volume and diverted weight. Missing
        /// values print as 0; weights use three decimals and the other figures use two.
        /// </summary>
        private void GenerateWasteRemoved(WasteDataWrapper DataStore, PdfPCell container)
        {
            PdfPTable table = CreateTable(new float[] { 40f, 10f, 10f, 10f, 10f, 10f, 10f }, 4, 0, "none");
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("\rMaterial", font));
            table.AddCell(new Phrase("\rEWC Code", font));
            table.AddCell(new Phrase("\r%", font));
            table.AddCell(new Phrase("Volume\rM³", font));
            table.AddCell(new Phrase("Weight\r(tonnes)", font));
            table.AddCell(new Phrase("Diverted\r(M³)", font));
            table.AddCell(new Phrase("Diverted\r(tonnes)", font));

            foreach (WasteTypeRemoved pickedWaste in DataStore.WasteTypesRemoved)
            {
                // Only the description column is left-aligned; the alignment is set back to
                // centred for the remaining cells of each row.
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(pickedWaste.Description, fontBold));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(pickedWaste.EWCcode, fontBold));
                table.AddCell(new Phrase((pickedWaste.WastePercentage.HasValue ? pickedWaste.WastePercentage.Value : 0).ToString("0.00"), fontBold));
                table.AddCell(new Phrase((pickedWaste.CM3.HasValue ? pickedWaste.CM3.Value : 0).ToString("0.00"), fontBold));
                table.AddCell(new Phrase((pickedWaste.Weight.HasValue ? pickedWaste.Weight.Value : 0).ToString("0.000"), fontBold));
                table.AddCell(new Phrase((pickedWaste.CM3Recycled.HasValue ? pickedWaste.CM3Recycled.Value : 0).ToString("0.00"), fontBold));
                table.AddCell(new Phrase((pickedWaste.Recycled.HasValue ? pickedWaste.Recycled.Value : 0).ToString("0.000"), fontBold));
            }

            container.AddElement(table);
        }
    }
}
