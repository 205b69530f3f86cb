/*
 * Builds a landscape A4 waste-analysis report as a PDF in memory with iTextSharp. GeneratePDF
 * stores the title, parameters, logo, company details and two display flags in fields, then calls
 * GenerateReportData once for each data wrapper. That method lays out up to four page groups:
 * stream charts with a summary and a pie chart, the per-stream table with footnotes, destinations
 * and carrier licences when there are any, and the per-movement breakdown. Each group starts with
 * PrintFilters, which draws the shared header. ShowEnergyRecovery and ShowLandfilled decide which
 * recycled, recovered and landfill columns each section adds, and every table's column widths are
 * chosen to match that count.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Zalronia.Core.Charts;
using FenbeNia.Transactions;
using FenbeNia.Reporting;
using FenbeNia;
using FenbeNia.Transactions.Reports;
using System.Security.Claims;
using Zalronia.Reporting;
using static FenbeNia.Transactions.Reports.WasteAnalysisHelper;
using Common = FenbeNia;


namespace Zalronia.Reporting.Modules.Skip
{
    /// <summary>
    /// Report generator built on PDFBase. One instance produces one document, because GeneratePDF
    /// opens and closes the single PDFDocument created in the constructor.
    /// </summary>
    public class PDFWasteAnalysis4 : PDFBase
    {
        /// <summary>
        /// Writer tied to PDFDocument and DocumentMemoryStream by the constructor. It is kept so
        /// its CloseStream and page event can be set.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// Label/value pairs printed as rows in every page header. GeneratePDF must assign this
        /// before drawing, because PrintFilters reads its Count without a null check. A key equal
        /// to "exclude non-recyclables" in any letter case is never printed.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        public bool IncludeCustOrderNo { get; set; }

        Font _fontHeader = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);
        Font _fontBold = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 7, Font.NORMAL, BaseColor.BLACK);
        Font _font = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Logo source passed to GeneratePDF. When it is null or empty, the first header column
        /// stays blank.
        /// </summary>
        string WasteReportImage = "";

        /// <summary>
        /// Static per thread, so it is shared only by instances on the same thread. GeneratePDF
        /// assigns it before any page is drawn, and PrintFilters reads it for the company block on
        /// every page header.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation CompInfo;

        
        BaseColor textColor = BaseColor.BLACK;





        /// <summary>
        /// When true, diverted weight is split into separate recycled and recovered figures in
        /// every section. When false, the two are added together and shown as one diverted figure.
        /// </summary>
        bool ShowEnergyRecovery = false;
        /// <summary>
        /// Adds landfill figures. The summary and the pie chart show them whenever this is set. The
        /// per-stream and per-movement tables show them only when ShowEnergyRecovery is also true.
        /// </summary>
        bool ShowLandfilled = false;

        /// <summary>
        /// Fonts sized relative to PDFBase.TableContentFontSize, so they scale with the base table
        /// font. The blue ones are for section titles, WhiteContent is for the movement header
        /// labels, and Filter and FilterBold are for the page-header rows.
        /// </summary>
        Font BlueContent = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 2, Font.NORMAL, new BaseColor(70, 106, 155));
        Font WhiteContent = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, PDFBase.TableContentFontSize, Font.NORMAL, BaseColor.WHITE);
        Font WhiteBoldContent = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, PDFBase.TableContentFontSize, Font.NORMAL, BaseColor.WHITE);
        Font BlueContentHead = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, PDFBase.TableContentFontSize + 8, Font.NORMAL, new BaseColor(70, 106, 155));
        Font BlueContentSubHead = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, PDFBase.TableContentFontSize + 4, Font.NORMAL, new BaseColor(70, 106, 155));
        Font Filter = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 2, Font.NORMAL, BaseColor.BLACK);
        Font FilterBold = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, PDFBase.TableContentFontSize + 2, Font.NORMAL, BaseColor.BLACK);


        /// <summary>
        /// closeWriterOpen becomes CloseStream. When it is true, closing the document also closes
        /// the memory stream. When it is false, the stream stays open and GeneratePDF rewinds it
        /// for the caller.
        /// </summary>
        public PDFWasteAnalysis4(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
            : base()
        {
            // A4 is rotated to landscape. iText's Document takes its margins in the order left,
            // right, top, bottom, so the padding arguments are passed in that order rather than in
            // the constructor's own order.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // itsEvents overrides nothing, so this page event adds no per-page drawing.
            pdfWrite.PageEvent = new itsEvents();

            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;

        }

        /// <summary>
        /// Every field read by the drawing methods is set before the document is opened. Each
        /// wrapper in dataStores gets its own page groups, and maxPdfgraphItems is passed on to the
        /// waste-stream chart. The same DocumentMemoryStream is returned in both cases. When
        /// CloseStream is true, the stream has already been closed by Close, so the caller can use
        /// ToArray but cannot read it.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<Common.Transactions.Reports.WasteAnalysisHelper.WasteDataWrapper> dataStores, Dictionary<string, string> reportParamaters, string wasteReportImage, CompanyInformation compInfo, bool showEnergyRecovery, bool showLandfilled, int maxPdfgraphItems)
        {
            // ReportTitle is set through the PDFBase type, not this instance, so the value is not
            // specific to this report object.
            PDFBase.ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            WasteReportImage = wasteReportImage;
            CompInfo = compInfo;
            ShowEnergyRecovery = showEnergyRecovery;
            ShowLandfilled = showLandfilled;

            // The document must be open before anything is added. Close at the end writes the
            // final PDF into the memory stream.
            PDFDocument.Open();

            foreach (var ds in dataStores)
            {
                GenerateReportData(ds, maxPdfgraphItems);

                // Starts a fresh page so the next wrapper's report does not share a page with this
                // one.
                PDFDocument.NewPage();
            }

            PDFDocument.Close();

            // The stream is rewound only when it is still open. Otherwise the caller would start
            // reading at the end of the written PDF.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }
        /// <summary>
        /// A null wrapper adds nothing. Otherwise the first page shows a full-width stream chart,
        /// with the summary and the pie side by side below it. The second shows the per-stream
        /// table and footnotes. An optional third page shows destinations and carriers, and the
        /// last shows per-movement detail. Each page group begins with PrintFilters. The detail
        /// section can run over several pages, and only its first page gets the header.
        /// </summary>
        private void GenerateReportData(Common.Transactions.Reports.WasteAnalysisHelper.WasteDataWrapper DataStore, int maxPdfgraphItems)
        {
            if (DataStore != null)
            {


                // Reused holder: each section method adds its own table into the cell it is given,
                // and that cell then becomes the only content of a one-column bordered box table.
                PdfPCell cell = null;

                PrintFilters(DataStore.SplitBy, DataStore);


                PdfPTable table = PDFBase.CreateTable(new float[] { 55, 45 }, 2, 0, "none");
                // With the default colspan at 2, the stream chart box fills the whole first row of
                // the 55/45 layout.
                table.DefaultCell.Colspan = 2;

                PdfPTable tableWasteType = PDFBase.CreateTable(new float[] { 100 }, 5, 1, "black");
                cell = new PdfPCell();
                GenerateWasteTypeRemoved(DataStore, cell, maxPdfgraphItems);
                tableWasteType.AddCell(cell);

                // This box is built now but added after the summary, so it lands in the right-hand
                // 45% column.
                PdfPTable tableDivertedFromLandfill = PDFBase.CreateTable(new float[] { 100 }, 5, 1, "black");
                cell = new PdfPCell();
                GenerateDivertedFromLandFill(DataStore, cell);
                tableDivertedFromLandfill.AddCell(cell);

                table.AddCell(tableWasteType);
                // Colspan is reset after the chart is added and before the summary and pie are
                // added, so those two sit side by side. Changing this order would stack them or
                // break the row.
                table.DefaultCell.Colspan = 1;

                PdfPTable tableWasteSummary = PDFBase.CreateTable(new float[] { 100 }, 5, 1, "black");
                cell = new PdfPCell();
                GenerateWasteSummary(DataStore, cell);
                tableWasteSummary.AddCell(cell);

                table.AddCell(tableWasteSummary);
                table.AddCell(tableDivertedFromLandfill);

                PDFDocument.Add(table);

                // Second page group: the header is printed again, then the per-stream table.
                PDFDocument.NewPage();
                PrintFilters(DataStore.SplitBy, DataStore);

                // A new 55/45 layout in which the single spanning cell fills the row, so the
                // per-stream table gets the full width.
                table = PDFBase.CreateTable(new float[] { 55, 45 }, 2, 0, "none");
                table.DefaultCell.Colspan = 2;
                PdfPTable tableWasteRemoved = PDFBase.CreateTable(new float[] { 100 }, 5, 1, "black");
                cell = new PdfPCell();
                GenerateWasteRemoved(DataStore, cell);
                tableWasteRemoved.AddCell(cell);

                table.AddCell(tableWasteRemoved);

                PDFDocument.Add(table);
                // Blank paragraph that separates the table from the footnotes.
                PDFDocument.Add(new Paragraph(" "));
                // Fixed footnote text that explains the asterisk-marked calculation notes. It is
                // printed at 7pt below the per-stream table.
                string note = "* Where available actual weights are provided, where not available container weights are based on industry standard averages or estimates." +
                                    "\r ** The weight per waste stream is calculated using the WRAP SSWAT (Site Specific Waste Analysis Tool)." +
                                    "\r*** Weight of each waste stream is determined from (Total Skip Weight / Total Relative Weight) * Relative Weight of Waste Stream. Relative Weight of Waste Stream = Estimated Proportion * Conversion Factor." +
                                    "\r**** The conversion factor for each waste stream is obtained from WRAP @ http://www.wrap.org.uk/" +
                                    "\r***** Waste volume is determined from Mass / Density.";

                PDFDocument.Add(new Paragraph(note, FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL)));

                // Set to true when either destinations or carriers have entries. Only then is a
                // new page with the header and this table added. Otherwise the table built below
                // is never added to the document.
                bool dontCreateNewPage = false;


                // Two columns at 65/35. The default colspan of 2 lets the section title span the
                // row before it is reset to 1 for the data rows.
                table = PDFBase.CreateTable(new float[] { 65F, 35F }, 5, 0.5f, "black");
                table.DefaultCell.Colspan = 2;

                // Count() is used, so any enumerable works here. Each destination adds one row
                // made of its location and facility number, under the two label cells.
                if (DataStore.WasteDestinations != null && DataStore.WasteDestinations.Count() > 0)
                {
                    dontCreateNewPage = true;
                    table.AddCell(new Phrase("Waste Destinations", BlueContentSubHead));
                    table.DefaultCell.Colspan = 1;
                    table.AddCell(new Phrase("Location:", TableHeaderFont));
                    table.AddCell(new Phrase("Facility No:", TableHeaderFont));

                    foreach (var warrior in DataStore.WasteDestinations)
                    {
                        table.AddCell(new Phrase(warrior.Location, TableContentFont));
                        table.AddCell(new Phrase(warrior.FacilityNo, TableContentFont));
                    }
                }
                // A blank spanning row separates this section from the destinations, then a
                // spanning title is added, then two column labels at colspan 1.
                if (DataStore.WasteCarriers != null && DataStore.WasteCarriers.Count() > 0)
                {
                    dontCreateNewPage = true;
                    table.DefaultCell.Colspan = 2;
                    table.AddCell(new Phrase(" "));
                    table.AddCell(new Phrase("Waste Carrier Licence(s)", BlueContentSubHead));
                    table.DefaultCell.Colspan = 1;
                    table.AddCell(new Phrase("Waste Carrier Registration Number:", TableHeaderFont));
                    table.AddCell(new Phrase("Expiry Date:", TableHeaderFont));

                    // Two passes put carriers whose Code is exactly "OWN" first, then all the
                    // others. Within each group the collection's own order is kept. The match is
                    // case-sensitive.
                    foreach (var carrier in DataStore.WasteCarriers.Where(x => x.Code == "OWN"))
                    {
                        table.AddCell(new Phrase(carrier.RegistrationNo, TableContentFont));
                        // A missing expiry date prints an empty cell. In the format string, '/' is
                        // the current culture's date separator, not necessarily a slash.
                        table.AddCell(new Phrase(carrier.ExpiryDate.HasValue ? carrier.ExpiryDate.Value.ToString("dd/MM/yyyy") : "", TableContentFont));
                    }

                    foreach (var carrier in DataStore.WasteCarriers.Where(x => x.Code != "OWN"))
                    {
                        table.AddCell(new Phrase(carrier.RegistrationNo, TableContentFont));
                        table.AddCell(new Phrase(carrier.ExpiryDate.HasValue ? carrier.ExpiryDate.Value.ToString("dd/MM/yyyy") : "", TableContentFont));
                    }
                }


                if (dontCreateNewPage)
                {
                    PDFDocument.NewPage();
                    PrintFilters(DataStore.SplitBy, DataStore);

                    PDFDocument.Add(table);
                }

                // This last page group is always started, even with no detailed movements, in
                // which case it holds only the header.
                PDFDocument.NewPage();
                PrintFilters(DataStore.SplitBy, DataStore);

                if (DataStore.DetailedWasteMovement != null)
                {
                    // The breakdown writes its tables straight into PDFDocument so they can flow
                    // across pages.
                    GenerateDetailedWasteBreakdown(DataStore, cell);
                }
            }
        }

        /// <summary>
        /// Prints the header without split-by rows and without the order-number lookup.
        /// </summary>
        private void PrintFilters()
        {
            PrintFilters(null, null);
        }

        /// <summary>
        /// Builds a borderless three-column header (20/45/35): logo, report parameters, and the
        /// company block. It then adds a line break before the page content. The parameter column
        /// also gets rows for the split-by values and for the earliest customer order number in
        /// DataSource.
        /// </summary>
        private void PrintFilters(SplitByItem splitByItem, WasteDataWrapper DataSource)
        {
            PdfPCell cell = null;
            PdfPTable table = PDFBase.CreateTable(new float[] { 20, 45, 35 }, 0, 0, "none");
            table.DefaultCell.Border = 0;
            table.HorizontalAlignment = Element.ALIGN_CENTER;


            Image logo = null;

            if (!string.IsNullOrEmpty(WasteReportImage))
            {
                logo = TransalateImageUrlToImage(WasteReportImage);
                // The logo is forced to 100x100 whatever its aspect ratio. The null-conditional
                // call and the check below leave the cell blank when no image comes back.
                logo?.ScaleAbsolute(100, 100);
            }


            if (logo != null)
            {
                cell = new PdfPCell(new Phrase("\r", TableContentFont));
                cell.AddElement(logo);
            }
            else
            {
                cell = new PdfPCell(new Phrase("", TableContentFont));
            }
            cell.Border = 0;

            table.AddCell(cell);

            table.HorizontalAlignment = Element.ALIGN_LEFT;
            cell = new PdfPCell();


            // With no parameters, the middle column is a single empty cell, so the split-by and
            // order-number rows are not shown either.
            if (ReportParamaters.Count > 0)
            {
                PdfPTable infoTable = PDFBase.CreateTable(new float[] { 30, 70 }, 2, 0, "none");
                infoTable.DefaultCell.Border = 0;
                foreach (var kv in ReportParamaters)
                {
                    if (kv.Key.ToLower() != "exclude non-recyclables")
                    {
                        infoTable.AddCell(new Phrase(kv.Key, FilterBold));
                        infoTable.AddCell(new Phrase(kv.Value, Filter));
                    }
                }


                // Only the first flag that is set, checked in this order, adds rows. For example,
                // ByAccountAddressCustOrderNo gives Account = Value1, Address = Value2 and Order
                // No = Value3.
                if (splitByItem != null)
                {
                    if (splitByItem.ByCustOrderNo)
                    {
                        infoTable.AddCell(new Phrase("Order No", FilterBold));
                        infoTable.AddCell(new Phrase(splitByItem.Value1, Filter));
                    }
                    else if (splitByItem.ByAddressNo)
                    {
                        infoTable.AddCell(new Phrase("Address ", FilterBold));
                        infoTable.AddCell(new Phrase(splitByItem.Value1, Filter));
                    }
                    else if (splitByItem.ByAddressCustOrderNo)
                    {
                        infoTable.AddCell(new Phrase("Address", FilterBold));
                        infoTable.AddCell(new Phrase(splitByItem.Value1, Filter));
                        infoTable.AddCell(new Phrase("Order No", FilterBold));
                        infoTable.AddCell(new Phrase(splitByItem.Value2, Filter));
                    }
                    else if (splitByItem.ByAccountAddressCustOrderNo)
                    {
                        infoTable.AddCell(new Phrase("Account", FilterBold));
                        infoTable.AddCell(new Phrase(splitByItem.Value1, Filter));
                        infoTable.AddCell(new Phrase("Address", FilterBold));
                        infoTable.AddCell(new Phrase(splitByItem.Value2, Filter));
                        infoTable.AddCell(new Phrase("Order No", FilterBold));
                        infoTable.AddCell(new Phrase(splitByItem.Value3, Filter));
                    }
                }

                if (DataSource != null && DataSource.DetailedWasteMovement != null)
                {
                    // Takes the customer order number of the earliest-dated movement that has a
                    // non-empty one. LINQ sorts null dates before any date, so an undated movement
                    // with an order number wins. For dates 03/01 "B" and 01/01 "A", "A" is shown.
                    // This row can appear in addition to an Order No row from the split-by item.
                    var order = DataSource.DetailedWasteMovement.Where(a => a.CustomerOrderNo != "" && a.CustomerOrderNo != null).OrderBy(a => a.Date).Select(a => a.CustomerOrderNo).FirstOrDefault();

                    if (!string.IsNullOrEmpty(order))
                    {
                        infoTable.AddCell(new Phrase("Order No", FilterBold));
                        infoTable.AddCell(new Phrase(order, Filter));
                    }
                }

                // The parameter table goes inside one borderless cell, which becomes the middle
                // column.
                cell.Border = 0;
                cell.AddElement(infoTable);
                table.AddCell(cell);
            }
            else
            {
                table.DefaultCell.Border = 0;
                table.AddCell(new Phrase("", TableContentFont));
            }

            // Right-aligns the company block in the third column.
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            // Six company fields, one per line, in a fixed order. string.Format prints a null
            // field as an empty line, but CompInfo itself must have been set by GeneratePDF.
            table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", CompInfo.Name, CompInfo.Address1, CompInfo.Address2, CompInfo.Address3, CompInfo.Postcode, CompInfo.Phone), FilterBold));
            table.AddCell(cell);

            PDFDocument.Add(table);
            // Line break between the header and the content that follows.
            PDFDocument.Add(new Phrase("\n", TableContentFont));
        }

        /// <summary>
        /// For each movement in date order (undated ones first), adds a nine-column header block
        /// with labels and values, then a component table. Both are added directly to the document,
        /// so a long list continues onto later pages without repeating the page header.
        /// </summary>
        private void GenerateDetailedWasteBreakdown(Common.Transactions.Reports.WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            int rowCountPerPage = 0;
            foreach (var move in DataStore.DetailedWasteMovement.OrderBy(x => x.Date))
            {
                // The waste volume shown for the movement is the component CM3 total divided by
                // the quantity. For example, components of 4.5 and 1.5 with quantity 2 give 3.00.
                // The guard leaves it at 0 instead of dividing a decimal by zero, which would
                // throw.
                var totalCM3 = move.Components.Sum(x => x.CM3Total);

                decimal conversion = 0;
                if (totalCM3 != 0 && move.Quantity != 0)
                {
                    conversion = (totalCM3 / move.Quantity);
                }

                // Counts movements over the whole call, not per page, because it is never reset.
                // From the second movement on, blank spacer cells are added above each block.
                rowCountPerPage++;

                // Nine widths to match the nine label cells and the nine value cells added below.
                PdfPTable headerTable = PDFBase.CreateTable(new float[] { 15, 20, 15, 12, 10, 8, 10, 10, 10 }, 4, 0, "none");

                if (rowCountPerPage > 1)
                {
                    headerTable.DefaultCell.Colspan = 8;
                    headerTable.AddCell(new Phrase("", TableContentFont));
                    headerTable.AddCell(new Phrase("", TableContentFont));
                    headerTable.DefaultCell.Colspan = 1;
                }

                headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The label row uses a dark blue background and the value row uses light blue.
                // Both are set through DefaultCell, so they apply to the cells added afterwards.
                headerTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.DarkBlue);
                headerTable.AddCell(new Phrase("Date", WhiteContent));
                headerTable.AddCell(new Phrase("Service", WhiteContent));
                headerTable.AddCell(new Phrase("EWC", WhiteContent));
                headerTable.AddCell(new Phrase("Transaction", WhiteContent));
                headerTable.AddCell(new Phrase("Ticket No", WhiteContent));
                headerTable.AddCell(new Phrase("Waste\rVol.(M³)", WhiteContent));
                headerTable.AddCell(new Phrase("Container\rVol.(M³)", WhiteContent));
                headerTable.AddCell(new Phrase("Weight\r(tonnes)", WhiteContent));
                headerTable.AddCell(new Phrase("Quantity", WhiteContent));

                headerTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.LightBlue);
                headerTable.AddCell(new Phrase(move.Date.HasValue ? move.Date.Value.ToString("dd/MM/yyyy") : "", TableContentFont));
                headerTable.AddCell(new Phrase(move.Container, TableContentFont));
                headerTable.AddCell(new Phrase(move.ContainerEWC, TableContentFont));

                headerTable.AddCell(new Phrase(move.Movement, TableContentFont));
                headerTable.AddCell(new Phrase(move.TicketNo, TableContentFont));
                headerTable.AddCell(new Phrase(conversion.ToString("0.00"), TableContentFont));
                headerTable.AddCell(new Phrase(move.SingleContainerVolume.ToString("0.00"), TableContentFont));
                headerTable.AddCell(new Phrase(move.Weight.ToString("0.00"), TableContentFont));
                headerTable.AddCell(new Phrase(move.Quantity.ToString("0.00"), TableContentFont));

                PdfPTable componentTable = null;

                // The column count must equal the cells added per row: five base columns, plus 4
                // for recycled and recovered (9), plus 2 more for landfill (11). Without energy
                // recovery there are 2 diverted columns (7).
                if (ShowEnergyRecovery)
                {
                    if (ShowLandfilled)
                    {
                        componentTable = PDFBase.CreateTable(new float[] { 35, 15, 12, 10, 10, 10, 10, 10, 10, 10, 10 }, 4, 0.3f, "lightgrey");
                    }
                    else
                    {
                        componentTable = PDFBase.CreateTable(new float[] { 35, 15, 12, 10, 10, 10, 10, 10, 10 }, 4, 0.3f, "lightgrey");
                    }
                }
                else
                {
                    componentTable = PDFBase.CreateTable(new float[] { 35, 15, 12, 10, 10, 10, 10 }, 4, 0.3f, "lightgrey");
                }

                componentTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.LightGray);

                componentTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                componentTable.AddCell(new Phrase("Material", TableContentFont));
                componentTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                componentTable.AddCell(new Phrase("EWC", TableContentFont));
                componentTable.AddCell(new Phrase("%", TableContentFont));

                componentTable.AddCell(new Phrase("Waste\rVol.(M³)", TableContentFont));
                componentTable.AddCell(new Phrase("Weight\r(tonnes)", TableContentFont));

                if (ShowEnergyRecovery)
                {
                    componentTable.AddCell(new Phrase("%\rRecycled", TableContentFont));
                    componentTable.AddCell(new Phrase("Tonnage\rRecycled", TableContentFont));

                    componentTable.AddCell(new Phrase("%\rRecovered", TableContentFont));
                    componentTable.AddCell(new Phrase("Tonnage\rRecovered", TableContentFont));
                    if (ShowLandfilled)
                    {
                        componentTable.AddCell(new Phrase("%\rLandfill", TableContentFont));
                        componentTable.AddCell(new Phrase("Tonnage\rLandfill", TableContentFont));
                    }
                }
                else
                {
                    componentTable.AddCell(new Phrase("% Landfill\rdiv.", TableContentFont));
                    componentTable.AddCell(new Phrase("Tonnage\rdiv.", TableContentFont));
                }

                componentTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.White);

                foreach (var com in move.Components)
                {
                    // The estimated percentage becomes a fraction, and null or zero gives 0. For
                    // example, EstRatio 25 gives 0.25, and with a movement CM3 total of 6 the
                    // volume cell shows 1.50.
                    decimal val = com.EstRatio != null && com.EstRatio != 0 ? com.EstRatio.Value / 100 : 0;

                    componentTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    componentTable.AddCell(new Phrase(com.ProductName, TableContentFont));
                    componentTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    componentTable.AddCell(new Phrase(com.EWCCode, TableContentFont));
                    componentTable.AddCell(new Phrase(com.EstRatio == null ? "" : com.EstRatio.Value.ToString("0.00"), TableContentFont));
                    componentTable.AddCell(new Phrase(string.Format("{0:0.00}", val * move.Components.Sum(x => x.CM3Total)), TableContentFont));
                    componentTable.AddCell(new Phrase(com.NettWeight.ToString("0.00"), TableContentFont));

                    if (ShowEnergyRecovery)
                    {
                        // Shares of the component's net weight, set to 0 when either value is zero
                        // to avoid division by zero. For example, net 2, recycled 0.5 and
                        // recovered 0.3 give 25.00% and 15.00%, which leaves landfill at 60.00%
                        // and 1.20 tonnes.
                        decimal recyclePerc = com.WeightRecycled != 0 && com.NettWeight != 0 ? (com.WeightRecycled / com.NettWeight) : 0;
                        decimal recoveryPerc = com.WeightEnergyRecovered != 0 && com.NettWeight != 0 ? (com.WeightEnergyRecovered / com.NettWeight) : 0;

                        componentTable.AddCell(new Phrase((recyclePerc * 100).ToString("0.00"), TableContentFont));
                        componentTable.AddCell(new Phrase(com.WeightRecycled.ToString("0.00"), TableContentFont));

                        componentTable.AddCell(new Phrase((recoveryPerc * 100).ToString("0.00"), TableContentFont));
                        componentTable.AddCell(new Phrase(com.WeightEnergyRecovered.ToString("0.00"), TableContentFont));

                        if (ShowLandfilled)
                        {
                            // Landfill is whatever remains of 100% and of the net weight after the
                            // recycled and recovered parts.
                            componentTable.AddCell(new Phrase((100 - ((recyclePerc * 100) + (recoveryPerc * 100))).ToString("0.00"), TableContentFont));
                            componentTable.AddCell(new Phrase((com.NettWeight - (com.WeightRecycled + com.WeightEnergyRecovered)).ToString("0.00"), TableContentFont));
                        }
                    }
                    else
                    {
                        // Without energy recovery, diverted weight is recycled plus recovered. In
                        // the example above that gives 0.80 tonnes and 40.00%.
                        decimal weight = com.WeightRecycled + com.WeightEnergyRecovered;
                        decimal weightPerc = weight != 0 && com.NettWeight != 0 ? (weight / com.NettWeight) : 0;

                        componentTable.AddCell(new Phrase((weightPerc * 100).ToString("0.00"), TableContentFont));
                        componentTable.AddCell(new Phrase(weight.ToString("0.00"), TableContentFont));
                    }
                }
                componentTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                PDFDocument.Add(headerTable);
                PDFDocument.Add(componentTable);
            }
        }
        /// <summary>
        /// Three-column borderless table (70/25/5) of label, right-aligned value, and empty filler.
        /// Every row adds exactly three cells to keep the grid aligned. Totals come from
        /// RecyclingSummary and DetailedWasteMovement, and a null list shows as zero.
        /// </summary>
        private void GenerateWasteSummary(WasteDataWrapper DataStore, PdfPCell container)
        {
            // Missing weights count as zero. This total is also the base for the landfill figure
            // when energy recovery is shown.
            var totalTonnage = DataStore.RecyclingSummary != null ? DataStore.RecyclingSummary.Sum(x => x.Weight.GetValueOrDefault()) : 0;

            PdfPCell cell = null;

            PdfPTable table = PDFBase.CreateTable(new float[] { 70, 25, 5 }, 4, 0, "none");

            cell = new PdfPCell(new Phrase("Summary Waste Data", BlueContentSubHead));
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_CENTER;

            cell.Colspan = 3;
            table.AddCell(cell);

            // Blank row of three cells below the title.
            cell = new PdfPCell(new Phrase("\r", TableHeaderFont));
            cell.Border = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("\r", TableHeaderFont));
            cell.Border = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("\r", TableHeaderFont));
            cell.Border = 0;
            table.AddCell(cell);

            cell = new PdfPCell(new Phrase("\rTotal number of movements", TableHeaderFont));
            cell.Border = 0;
            table.AddCell(cell);
            // The movement count is the sum of the movements' Quantity, printed with no decimals.
            // For example, two movements with quantities 2 and 3 show 5.
            cell = new PdfPCell(new Phrase("\r" + (DataStore.DetailedWasteMovement != null ? string.Format("{0:0}", DataStore.DetailedWasteMovement.Sum(x => x.Quantity)) : "0"), TableContentFont));
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.Border = 0;
            table.AddCell(cell);

            cell = new PdfPCell(new Phrase("\rTotal Waste Volume (m³)", TableHeaderFont));
            cell.Border = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("\r" + (DataStore.RecyclingSummary != null ? DataStore.RecyclingSummary.Sum(x => x.M3).Value.ToString("0.00") : "0"), TableContentFont));
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.Border = 0;
            table.AddCell(cell);

            cell = new PdfPCell(new Phrase("\rTotal Container Volume (m³)", TableHeaderFont));
            cell.Border = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("\r" + (DataStore.DetailedWasteMovement != null ? string.Format("{0:0.00}", DataStore.DetailedWasteMovement.Sum(x => x.ContainerVolume)) : "0.00"), TableContentFont));
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.Border = 0;
            table.AddCell(cell);

            cell = new PdfPCell(new Phrase("\rTotal Tonnage (tonnes)", TableHeaderFont));
            cell.Border = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("\r" + totalTonnage.ToString("0.00"), TableContentFont));
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.Border = 0;
            table.AddCell(cell);

            // Null amounts count as zero, so rows without recycling data do not stop the totals.
            var totalRecycled = DataStore.RecyclingSummary != null ? DataStore.RecyclingSummary.Sum(x => x.RecycleAmount.GetValueOrDefault()) : 0;
            var totalRDF = DataStore.RecyclingSummary != null ? DataStore.RecyclingSummary.Sum(x => x.RDFAmount.GetValueOrDefault()) : 0;

            if (ShowEnergyRecovery)
            {
                cell = new PdfPCell(new Phrase("\rRecycled (tonnes)", TableHeaderFont));
                cell.Border = 0;
                table.AddCell(cell);
                cell = new PdfPCell(new Phrase("\r" + totalRecycled.ToString("0.00"), TableContentFont));
                cell.Border = 0;
                cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(cell);
                cell = new PdfPCell();
                cell.Border = 0;
                table.AddCell(cell);

                cell = new PdfPCell(new Phrase("\rRecovered (tonnes)", TableHeaderFont));
                cell.Border = 0;
                table.AddCell(cell);
                cell = new PdfPCell(new Phrase("\r" + totalRDF.ToString("0.00"), TableContentFont));
                cell.Border = 0;
                cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(cell);
                cell = new PdfPCell();
                cell.Border = 0;
                table.AddCell(cell);

                if (ShowLandfilled)
                {
                    cell = new PdfPCell(new Phrase("\rLandfill (tonnes)", TableHeaderFont));
                    cell.Border = 0;
                    table.AddCell(cell);
                    // Landfill is total tonnage minus recycled and recovered. For example, 10, 4
                    // and 1 give 5.00.
                    cell = new PdfPCell(new Phrase("\r" + (totalTonnage - (totalRecycled + totalRDF)).ToString("0.00"), TableContentFont));
                    cell.Border = 0;
                    cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    table.AddCell(cell);
                    cell = new PdfPCell();
                    cell.Border = 0;
                    table.AddCell(cell);
                }
            }
            else
            {
                cell = new PdfPCell(new Phrase("\rDiverted From Landfill (tonnes)", TableHeaderFont));
                cell.Border = 0;
                table.AddCell(cell);
                // Without energy recovery, the diverted figure is recycled plus recovered, summed
                // over the summary rows.
                cell = new PdfPCell(new Phrase("\r" + (DataStore.RecyclingSummary != null ? DataStore.RecyclingSummary.Sum(x => x.RecycleAmount.GetValueOrDefault() + x.RDFAmount.GetValueOrDefault()).ToString("0.00") : "0"), TableContentFont));
                cell.Border = 0;
                cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(cell);
                cell = new PdfPCell();
                cell.Border = 0;
                table.AddCell(cell);

                if (ShowLandfilled)
                {
                    cell = new PdfPCell(new Phrase("\rLandfill (tonnes)", TableHeaderFont));
                    cell.Border = 0;
                    table.AddCell(cell);
                    // The same landfill calculation as in the energy-recovery branch, worked out
                    // inline from the summary rows.
                    cell = new PdfPCell(new Phrase("\r" + (DataStore.RecyclingSummary != null ? (DataStore.RecyclingSummary.Sum(x => x.Weight.HasValue ? x.Weight.Value : 0) - DataStore.RecyclingSummary.Sum(x => x.RecycleAmount.GetValueOrDefault() + x.RDFAmount.GetValueOrDefault())).ToString("0.00") : "0"), TableContentFont));
                    cell.Border = 0;
                    cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    table.AddCell(cell);
                    cell = new PdfPCell();
                    cell.Border = 0;
                    table.AddCell(cell);
                }
            }

            // Trailing blank row spanning all three columns.
            cell = new PdfPCell(new Phrase(" "));
            cell.Colspan = 3;
            cell.Border = 0;
            table.AddCell(cell);



            container.AddElement(table);
        }
        /// <summary>
        /// Pie chart of recycled and recovered amounts as percentages of total quantity, from the
        /// RecycleOverview sums. For example, quantity 20, recycled 8 and recovered 3 give Recycled
        /// 40.00 and Recovered 15.00, or Diverted 55.00 when the two are merged. With
        /// ShowLandfilled, Landfill is 45.00.
        /// </summary>
        private void GenerateDivertedFromLandFill(WasteDataWrapper DataStore, PdfPCell container)
        {
            int scale = 100;
            // The nullable Sum skips null quantities. When the total is not positive, both
            // percentages stay 0, so a landfill slice would show 100.
            var totalQuantity = DataStore.RecycleOverview.Sum(x => x.TotalQuantity);
			decimal? recyclePerc = 0;
			decimal? recoveryPerc = 0;
            if (totalQuantity != null && totalQuantity > 0)
            {
                recyclePerc = (DataStore.RecycleOverview.Sum(x => x.TotalRecycleAmount) / DataStore.RecycleOverview.Sum(x => x.TotalQuantity)) * scale;
                recoveryPerc = (DataStore.RecycleOverview.Sum(x => x.TotalEnergyRecoveryAmount) / DataStore.RecycleOverview.Sum(x => x.TotalQuantity)) * scale;
            }

            PdfPCell cell = null;

            PdfPTable table = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");

            cell = new PdfPCell(new Phrase("Diverted From Landfill", BlueContentSubHead));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.Border = 0;
            table.AddCell(cell);
            // Blank spacer row under the title.
            cell = new PdfPCell(new PdfPCell(new Phrase("\r", TableHeaderFont)));
            cell.Border = 0;
            table.AddCell(cell);

            var mainChart = new Chart();

            mainChart.Data = new List<Chart.ItemData>();

            var item = new Chart.ItemData();

            if (ShowEnergyRecovery)
            {

                item = new Chart.ItemData();
                item.Value = recyclePerc.GetValueOrDefault();
                item.Name = "Recycled - " + Convert.ToDecimal(item.Value).ToString("0.00");
                mainChart.Data.Add(item);

                item = new Chart.ItemData();
                item.Value = recoveryPerc.GetValueOrDefault();
                item.Name = "Recovered - " + Convert.ToDecimal(item.Value).ToString("0.00");
                mainChart.Data.Add(item);
            }
            else
            {
                item = new Chart.ItemData();
                item.Value = recyclePerc.GetValueOrDefault() + recoveryPerc.GetValueOrDefault();
                item.Name = "Diverted - " + Convert.ToDecimal(item.Value).ToString("0.00");
                mainChart.Data.Add(item);
            }

            if (ShowLandfilled)
            {
                item = new Chart.ItemData();
                // Landfill is what remains of 100 after recycled and recovered.
                item.Value = scale - (recyclePerc.GetValueOrDefault() + recoveryPerc.GetValueOrDefault());
                item.Name = "Landfill - " + Convert.ToDecimal(item.Value).ToString("0.00");
                mainChart.Data.Add(item);
            }

            var image = ChartHelper.GenerateITextPie(mainChart, "", null, null, null);

            // The chart image is fixed at 140x140 and centred in its cell.
            image.ScaleAbsolute(140, 140);

            cell = new PdfPCell(image);
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);



            container.AddElement(table);
        }
        /// <summary>
        /// Bar chart of each stream's share. Each stream becomes one item named from its
        /// description and its percentage. The list returned by
        /// WasteDataSplittingHelper.GetSplitChartData is drawn as one 520x200 column chart per
        /// element, each in its own row of the table.
        /// </summary>
        private void GenerateWasteTypeRemoved(Common.Transactions.Reports.WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container, int maxPdfgraphItems)
        {
            PdfPCell cell = null;

            Chart.ItemData item = null;
            List<Chart.ItemData> newdata1 = new List<Chart.ItemData>();

            PdfPTable table = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");

            cell = new PdfPCell(new Phrase("Breakdown of Waste Streams\r\r", BlueContentSubHead));
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);

            foreach (var streamType in DataStore.WasteTypesRemoved)
            {
                item = new Chart.ItemData();
                // The percentage is rounded to two places, and a missing one is 0. Descriptions
                // longer than 15 characters are cut. For example, "Mixed construction waste" at
                // 12.346 becomes "Mixed construct... (12.35%)".
                item.Value = streamType.WastePercentage.HasValue ? Math.Round(streamType.WastePercentage.Value, 2) : 0;
                if (!string.IsNullOrEmpty(streamType.Description) && streamType.Description.Length > 15)
                {
                    item.Name = string.Format("{0} ({1}%)", streamType.Description.Substring(0, 15) + "...", item.Value);
                }
                else
                {
                    item.Name = string.Format("{0} ({1}%)", streamType.Description, item.Value);
                }
                newdata1.Add(item);
            }

            var data = WasteDataSplittingHelper.GetSplitChartData(newdata1, maxPdfgraphItems);

            foreach(var item1 in data)
            {
                var image = ChartHelper.GenerateColumnChart(item1, "", "", "%", "", false, 1);

                image.ScaleAbsolute(520, 200);

                cell = new PdfPCell(image);

                cell.HorizontalAlignment = Element.ALIGN_CENTER;

                cell.Border = 0;
                table.AddCell(cell);
            }



            container.AddElement(table);
        }
        /// <summary>
        /// Per-stream table with one row per WasteTypesRemoved entry. There are five base columns,
        /// plus six recycled and recovered columns (11), plus three landfill columns (14). Without
        /// energy recovery there are two diverted columns (7). The width arrays must keep these
        /// counts.
        /// </summary>
        private void GenerateWasteRemoved(Common.Transactions.Reports.WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            int scale = 100;
            PdfPTable table = null;
            if (ShowEnergyRecovery)
            {
                if (ShowLandfilled)
                {
                    table = PDFBase.CreateTable(new float[] { 40, 10, 10,10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4, 0, "none");
                }
                else
                {
                    table = PDFBase.CreateTable(new float[] { 40, 10, 10,10, 10, 10, 10, 10, 10, 10, 10 }, 4, 0, "none");
                }
            }
            else
            {
                table = PDFBase.CreateTable(new float[] { 40, 10,10, 10, 10, 10, 10 }, 4, 0, "none");
            }

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("\rMaterial", TableHeaderFont));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("\rEWC Code", TableHeaderFont));
            table.AddCell(new Phrase("\r%", TableHeaderFont));
            table.AddCell(new Phrase("Waste\rVol.(M³)", TableHeaderFont));
            table.AddCell(new Phrase("Weight\r(tonnes)", TableHeaderFont));

            if (ShowEnergyRecovery)
            {
                table.AddCell(new Phrase("Recycled\r(M³)", TableHeaderFont));
                table.AddCell(new Phrase("Recycled\r(tonnes)", TableHeaderFont));
                table.AddCell(new Phrase("Recycled\r(%)", TableHeaderFont));
                table.AddCell(new Phrase("Recovered\r(M³)", TableHeaderFont));
                table.AddCell(new Phrase("Recovered\r(tonnes)", TableHeaderFont));
                table.AddCell(new Phrase("Recovered\r(%)", TableHeaderFont));
                if (ShowLandfilled)
                {
                    table.AddCell(new Phrase("Landfill\r(M³)", TableHeaderFont));
                    table.AddCell(new Phrase("Landfill\r(tonnes)", TableHeaderFont));
                    table.AddCell(new Phrase("Landfill\r(%)", TableHeaderFont));
                }
            }
            else
            {
                table.AddCell(new Phrase("Diverted\r(M³)", TableHeaderFont));
                table.AddCell(new Phrase("Diverted\r(tonnes)", TableHeaderFont));
            }

            
                foreach(var val in DataStore.WasteTypesRemoved)
                {
                    var cm3 = DataStore.DetailedWasteMovement?.Select(m => m.Components.Where(c => c.ProductName.ToLower().Trim() == val.Code.ToLower().Trim()).Sum(s => {
                        var ratio = s.EstRatio/scale;
                        return ratio*m.ContainerVolume; })).Sum();

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase(val.Description, TableContentFont));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(new Phrase(val.EWCcode, TableContentFont));
                    table.AddCell(new Phrase((val.WastePercentage ?? 0).ToString("0.00"), TableContentFont));
                    // The waste volume is rebuilt as recycled + RDF + remainder, with each part
                    // rounded to two places first, so it equals the sum of the parts as displayed.
                    // For example, CM3 5, recycled 2 and RDF 1 give 2.00 + 1.00 + 2.00 = 5.00.
                    table.AddCell(new Phrase((Convert.ToDouble((val.CM3Recycled).GetValueOrDefault().ToString("0.00")) + Convert.ToDouble((val.CM3RDF).GetValueOrDefault().ToString("0.00")) + Convert.ToDouble((val.CM3.GetValueOrDefault() - (val.CM3Recycled.GetValueOrDefault() + val.CM3RDF.GetValueOrDefault())).ToString("0.00"))).ToString("0.00"), TableContentFont));
                    table.AddCell(new Phrase(((val.Weight) ?? 0).ToString("0.00"), TableContentFont));

                if (ShowEnergyRecovery)
                    {
                        table.AddCell(new Phrase((val.CM3Recycled).GetValueOrDefault().ToString("0.00"), TableContentFont));
                        table.AddCell(new Phrase((val.Recycled).GetValueOrDefault().ToString("0.00"), TableContentFont));
                        // The percentage uses the same two-place rounding as the displayed
                        // figures, through PercentOf.
                        table.AddCell(new Phrase(PercentOf(val.Recycled, val.Weight), TableContentFont));
                        table.AddCell(new Phrase((val.CM3RDF).GetValueOrDefault().ToString("0.00"), TableContentFont));
                        table.AddCell(new Phrase((val.RDF).GetValueOrDefault().ToString("0.00"), TableContentFont));
                        table.AddCell(new Phrase(PercentOf(val.RDF, val.Weight), TableContentFont));
                        if (ShowLandfilled)
                        {
                            // Landfill volume and weight are the stream totals minus the recycled
                            // and RDF parts, with nulls treated as 0.
                            decimal cm3Landfill = val.CM3.GetValueOrDefault() - (val.CM3Recycled.GetValueOrDefault() + val.CM3RDF.GetValueOrDefault());
                            decimal weightLandfill = val.Weight.GetValueOrDefault() - (val.Recycled.GetValueOrDefault() + val.RDF.GetValueOrDefault());
                            table.AddCell(new Phrase(cm3Landfill.ToString("0.00"), TableContentFont));
                            table.AddCell(new Phrase(weightLandfill.ToString("0.00"), TableContentFont));
                            table.AddCell(new Phrase(PercentOf(weightLandfill, val.Weight), TableContentFont));
                        }
                    }
                    else
                    {
                        // Without energy recovery, the diverted volume and weight are the recycled
                        // and RDF parts added together.
                        table.AddCell(new Phrase(((val.CM3Recycled ?? 0) + (val.CM3RDF ?? 0)).ToString("0.00"), TableContentFont));
                        table.AddCell(new Phrase(((val.Recycled ?? 0) + (val.RDF ?? 0)).ToString("0.00"), TableContentFont));
                    }
                }
            

            container.AddElement(table);
        }

        /// <summary>
        /// The part as a percentage of the whole, both rounded to two places first as the other
        /// columns show them; 0.00 when the whole is missing or zero.
        /// </summary>
        private static string PercentOf(decimal? part, decimal? whole)
        {
            // Rounding goes through a string formatted and parsed in the current culture, so the
            // figure matches the printed one. For example, part 0.333 and whole 1.666 become 0.33
            // / 1.67 × 100, which shows as 19.76.
            double w = Convert.ToDouble(whole.GetValueOrDefault().ToString("0.00"));
            double p = Convert.ToDouble(part.GetValueOrDefault().ToString("0.00"));
            return (w == 0 ? 0 : (p / w) * 100).ToString("0.00");
        }

        /// <summary>
        /// Page-event helper with only a constructor. It overrides no events, so it leaves page
        /// output unchanged.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public itsEvents()
                : base()
            {
            }

        }
       
    }
}
