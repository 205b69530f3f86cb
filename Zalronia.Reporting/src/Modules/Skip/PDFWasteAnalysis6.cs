/*
 * Builds a multi-page A4 waste report as a PDF in memory with iTextSharp and returns the stream.
 * GeneratePDF copies its display options into fields, opens the document and writes a heading. It
 * then hands each data set to GenerateReportData, which lays out three pages: overview, waste
 * types and landfill diversion; containers and a summary; and the movement list. Each page starts
 * with PrintFilters, which draws the logo held in hi and the parameter text, while the nested
 * page-event class stamps a page number as each page ends. The options must be set before any
 * section builder runs, because every builder reads them from fields.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using Zalronia.Core.Charts;
using FenbeNia;
using FenbeNia.Transactions.Reports;
using System.Web.Mvc;

namespace Zalronia.Reporting.Modules.Skip
{
    /// <summary>
    /// Holds one writer and one memory stream per instance, so an instance produces a single
    /// document. The option fields are filled by GeneratePDF and then read by every section
    /// builder.
    /// </summary>
    public class PDFWasteAnalysis6 : PDFBase
    {
        /// <summary>
        /// Static because the nested itsEvents class has no reference to an outer instance and can
        /// only reach static members, yet it needs this font for the page number.
        /// </summary>
        private static iTextSharp.text.Font _font = FontFactory.GetFont(FontFactory.HELVETICA, 6, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        private iTextSharp.text.Font _fontHeader = FontFactory.GetFont(FontFactory.HELVETICA, 7, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
        private iTextSharp.text.Font _fontBold = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 6, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// Holds what this instance's GeneratePDF call passed in.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream; its DirectContent is used for the
        /// absolutely positioned logo and its PageNumber decides the extra top spacing in
        /// PrintFilters.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Adds a twelfth column to the movement table when true; GeneratePDF sets it before any
        /// page is built.
        /// </summary>
        private bool ShowQtyMultiplier;
        private bool IncludeCustOrderNo = false;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// When true, the waste summary leaves out its "Total m³ Tipped" row while keeping every
        /// other row.
        /// </summary>
        private bool HideWasteSummaryM3TippedRow = false;


        /// <summary>
        /// Margins arrive in the order left, top, right, bottom, and the writer is created and
        /// wired up before any content can be added.
        /// </summary>
        public PDFWasteAnalysis6(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // iTextSharp's Document takes margins as left, right, top, bottom, so the top and
            // right arguments are swapped into place here.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Registers the page-number stamper; without it, pages carry no "Page N" text.
            pdfWrite.PageEvent = new itsEvents();
            // When closeWriterOpen is false, closing the document leaves the memory stream open so
            // that GeneratePDF can rewind it and return it readable.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Counts the page breaks made by this class; the printed page number comes from the writer
        /// instead.
        /// </summary>
        private int PageNo = 1;
        private bool ShowEnergyRecovery = false;
        private bool ShowLandfilled = true;
        /// <summary>
        /// The three hex colours are shared by pie slices and legend cells so that the charts and
        /// the tables match; WebColors.GetRgbColor parses them where a cell background is needed.
        /// </summary>
        private string recycledColour = "#4BB2C5";
        private string landfilledColour = "#C5B47F";
        private string energyRecoveryColour = "#EAA228";
        /// <summary>
        /// Empty means the labels read "Landfilled"; any other value replaces that word in chart
        /// slices, column headers and summary rows.
        /// </summary>
        private string AlternativeLandfilledName = "";

        /// <summary>
        /// Page event hook: iTextSharp calls OnEndPage as each page finishes, including the last
        /// one when the document closes.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                ShowPageNumber(writer, document);
            }

            /// <summary>
            /// Writes directly onto the page content rather than into the document flow, so the
            /// number appears without taking up layout space.
            /// </summary>
            public void ShowPageNumber(PdfWriter writer, Document document)
            {
                iTextSharp.text.pdf.PdfContentByte cb = writer.DirectContent;
                iTextSharp.text.pdf.ColumnText ct = new iTextSharp.text.pdf.ColumnText(cb);

                // writer.PageNumber is the page that is ending, so each page shows its own number.
                Phrase myText = new Phrase("Page " + writer.PageNumber.ToString(), _font);
                // A thin column between x 15 and 580 at the bottom edge, right-aligned, so the
                // text ends near the right side of the page.
                ct.SetSimpleColumn(myText, 580, 0, 15, 1, 0, iTextSharp.text.Element.ALIGN_RIGHT);
                ct.Go();
            }
        }

        /// <summary>
        /// These fonts are sized as offsets from TableContentFontSize: the sub-heading is 4 points
        /// larger and the main heading 8 points larger, for example.
        /// </summary>
        iTextSharp.text.Font BlueContent = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize + 2, iTextSharp.text.Font.NORMAL, new BaseColor(70, 106, 155));
        iTextSharp.text.Font WhiteContent = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, TableContentFontSize, iTextSharp.text.Font.NORMAL, BaseColor.WHITE);
        iTextSharp.text.Font WhiteBoldContent = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, TableContentFontSize, iTextSharp.text.Font.NORMAL, BaseColor.WHITE);
        iTextSharp.text.Font BlueContentHead = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, TableContentFontSize + 8, iTextSharp.text.Font.NORMAL, new BaseColor(70, 106, 155));
        iTextSharp.text.Font BlueContentSubHead = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, TableContentFontSize + 4, iTextSharp.text.Font.NORMAL, new BaseColor(70, 106, 155));
        iTextSharp.text.Font Filter = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize + 2, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        iTextSharp.text.Font FilterBold = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, TableContentFontSize + 2, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// Set by GeneratePDF; an empty value stops PrintFilters from drawing any logo, even when
        /// hi is loaded.
        /// </summary>
        private string WasteReportImage = "";
        /// <summary>
        /// Loaded once in GeneratePDF and then placed again on every page that PrintFilters runs
        /// on.
        /// </summary>
        public Image hi = null;

        /// <summary>
        /// Used on the second and third pages of each section and on every movement continuation
        /// page, so the grouping line only appears on a section's first page.
        /// </summary>
        private void PrintFilters()
        {
            PrintFilters(null);
        }

        /// <summary>
        /// Draws the logo at a fixed position, then adds a two-column table: the left column holds
        /// the parameter text and the right column a blank cell.
        /// </summary>
        private void PrintFilters(WasteAnalysisHelper.SplitByItem splitByItem)
        {
            if (!string.IsNullOrEmpty(WasteReportImage))
            {
                iTextSharp.text.pdf.PdfContentByte cb = pdfWrite.DirectContent;
                // hi is set by GeneratePDF; the logo is only drawn when both the image
                // string and the loaded image exist.
                if (hi != null)
                {
                    // Width is 37 % of the image's width, rounded half away from zero; for a width
                    // of 200 that gives 74, so the logo's left edge sits at x 448 and its right
                    // edge near x 522, 806 points up the page.
                    float width = (float)Math.Round(hi.Width * 0.37, 0, MidpointRounding.AwayFromZero);
                    hi.SetAbsolutePosition(522f - width, 806f);
                    cb.AddImage(hi);
                }
            }

            PdfPCell cell = null;
            // The 90/10 split keeps the filter text off the right edge; both columns are filled
            // below, so the table always ends with a complete row.
            PdfPTable dataTable = CreateTable(new float[] { 90, 10 }, 0f, 1f, "black");
            dataTable.DefaultCell.Border = 0;
            dataTable.HorizontalAlignment = Element.ALIGN_CENTER;

            #region Filters

            string filters = "";
            
            #region Print Filters


            cell = new PdfPCell();
            cell.Border = 0;

            // ReportParamaters must not be null here, so GeneratePDF has to run first; an empty
            // dictionary takes the else branch and adds an empty cell.
            if (ReportParamaters.Count > 0)
            {
                PdfPTable filterTable = CreateTable(new float[] { 20, 80 }, 2f, 0f, "none");
                filterTable.DefaultCell.Border = 0;
                
                
                foreach (var param in ReportParamaters)
                {
                    // The exclusion key is matched case-insensitively, so "Exclude
                    // Non-Recyclables" in any casing never appears in the text.
                    if (param.Key.ToLower() != "exclude non-recyclables")
                    {
                        // The first kept entry is always written, whatever its key; only later
                        // entries go through the "Address Name" check.
                        if (filters == "")
                            filters += param.Key + ": " + param.Value;
                        else
                        {
                            // Only exact-case "Address Name" is dropped, and only when it is not
                            // the first kept entry; for Site=North then Address Name=Y the text is
                            // "Site: North".
                            if (param.Key != "Address Name")
                            {
                                filters += ", " + param.Key + ": " + param.Value;
                            }
                        }
                    }
                }

                if(splitByItem != null )
                {
                    // The flags are checked in a fixed order, so if several are set only the first
                    // of order number, address number, address with order, or account with address
                    // and order is printed.
                    if (splitByItem.ByCustOrderNo || splitByItem.ByAddressNo || splitByItem.ByAddressCustOrderNo || splitByItem.ByAccountAddressCustOrderNo)
                    {
                        
                        // "Grouped By" goes on a new line only when some filter text exists; with
                        // no filters the grouping text stands alone, without that prefix.
                        if (!string.IsNullOrEmpty(filters))
                        {
                            filters += "\nGrouped By ";
                        }
                        if (splitByItem.ByCustOrderNo)
                        {
                            filters += "Order No: " + splitByItem.Value1 + " ";
                        }
                        else if (splitByItem.ByAddressNo)
                        {
                            filters += "Address No: " + splitByItem.Value1 + " ";
                        }
                        else if (splitByItem.ByAddressCustOrderNo)
                        {
                            filters += "Address: " + splitByItem.Value1 + " ";
                            filters += "Order No: " + splitByItem.Value2 + " ";

                        }
                        else if (splitByItem.ByAccountAddressCustOrderNo)
                        {
                            filters += "Account: " + splitByItem.Value1 + " ";
                            filters += "Address: " + splitByItem.Value2 + " ";
                            filters += "Cust Order No: " + splitByItem.Value3 + " ";
                        }

                    }
                }
                

                string Side = "";

                // Pages after the first get two extra blank lines before the text, which pushes it
                // down on pages that carry no report heading above it.
                if (pdfWrite.PageNumber != 1)
                {
                    Side = "       " + "\n\n";
                }
                cell.AddElement(new Phrase(Side + filters + "\n\n", _font));
                dataTable.AddCell(cell);
            }
            else
            {
                // Keeps the left column filled so that the blank right cell below still completes
                // a row.
                dataTable.DefaultCell.Border = 0;
                dataTable.AddCell(new Phrase("", ug));
            }


            #endregion
            cell = new PdfPCell(new Phrase(" ", _font));
            cell.HorizontalAlignment = Element.ALIGN_RIGHT;
            cell.Border = 0;
            dataTable.AddCell(cell);
            #endregion

            // Added to the normal flow, so everything that follows on the page is placed below the
            // filter block.
            PDFDocument.Add(dataTable);
        }

        /// <summary>
        /// Entry point. It stores every option in fields, opens the document, writes the heading,
        /// company name or logo, then one section per data set, and finally closes the document and
        /// returns the stream.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<WasteAnalysisHelper.WasteDataWrapper> dataStores, Dictionary<string, string> reportParamaters, string wasteReportImage, bool showQtyMultiplier, bool showEnergyRecovery, bool showLandfilled, string alternativeLandfilledName, bool hideWasteSummaryM3TippedRow, bool includeCustomerOrderNo, int maxItemsOnWasteRemovedCharts)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            WasteReportImage = wasteReportImage;
            ShowQtyMultiplier = showQtyMultiplier;
            ShowEnergyRecovery = showEnergyRecovery;
            ShowLandfilled = showLandfilled;
            AlternativeLandfilledName = alternativeLandfilledName;
            IncludeCustOrderNo = includeCustomerOrderNo;
            HideWasteSummaryM3TippedRow = hideWasteSummaryM3TippedRow;


            // The document must be open before any Add; the constructor only creates it.
            PDFDocument.Open();

            string reportHeading = "Waste Report";

            // Matches only the exact key "Account " with its trailing space; the value is trimmed
            // and, if anything remains, appended to the heading, for example "Waste Report -
            // ACME".
            string account = ReportParamaters
               .Where(param => param.Key == "Account ")
               .Select(param => param.Value)
               .FirstOrDefault();

            if(!string.IsNullOrEmpty(account))
            {
                account = account.Trim();
                if(!string.IsNullOrEmpty(account))
                {
                    reportHeading += " - " + account;
                }
            }

            if (!string.IsNullOrEmpty(reportHeading))
            {

                PdfPTable tableReportHeader = CreateTable(new float[] { 100 }, 0f, 0f, "none");
                tableReportHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tableReportHeader.AddCell(new Paragraph(reportHeading + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL)));
                PDFDocument.Add(tableReportHeader);
            }

            // The company name is printed only when no logo image could be loaded, so a loaded
            // logo and the name never both appear at the top.
            hi = TransalateImageUrlToImage(wasteReportImage, 37, 28);
            if (!string.IsNullOrEmpty(CompanyName) && hi == null)
            {

                PdfPTable table = CreateTable(new float[] { 100 }, 0f, 0f, "none");
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Paragraph(CompanyName + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL)));
                PDFDocument.Add(table);
            }


            // Each data set gets its own run of pages, and a page break follows every set,
            // including the last.
            foreach (var DataStore in dataStores)
            {
                GenerateReportData(DataStore, wasteReportImage, maxItemsOnWasteRemovedCharts);
                PDFDocument.NewPage();
                PageNo++;
            }

            // Closing flushes the PDF into the memory stream; when the stream stays open, Position
            // is reset to 0 so that the caller reads from the start.
            PDFDocument.Close();
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// A null data set is skipped without output. Otherwise it fills three pages in turn, each
        /// made from a two-column main table whose cells hold one bordered sub-table per section.
        /// </summary>
        private void GenerateReportData(WasteAnalysisHelper.WasteDataWrapper DataStore, string wasteReportImage, int maxItems)
        {
            if (DataStore != null)
            {
                PdfPCell cell = null;

                PrintFilters(DataStore.SplitBy);

                PdfPTable mainTable = CreateTable(new float[] { 55, 45 }, 2f, 0f, "none");
                // With Colspan 2 on the default cell, every sub-table added through AddCell fills
                // a whole row, so the 55/45 widths never split the sections side by side.
                mainTable.DefaultCell.Colspan = 2;

                // Padding of 10 and a black one-point border frame each section; the section
                // builder fills the inner cell and this table wraps it.
                PdfPTable overview = CreateTable(new float[] { 100 }, 10f, 1, "black");
                cell = new PdfPCell();
                GenerateOverview(DataStore, cell);
                overview.AddCell(cell);
                mainTable.AddCell(overview);

                PdfPTable wasteTypeRemoved = CreateTable(new float[] { 100 }, 10f, 1, "black");
                cell = new PdfPCell();
                GenerateWasteTypeRemoved(DataStore, cell, maxItems);
                wasteTypeRemoved.AddCell(cell);
                mainTable.AddCell(wasteTypeRemoved);

                PdfPTable wasteDiverted = CreateTable(new float[] { 100 }, 10f, 1, "black");
                cell = new PdfPCell();
                GenerateDivertedFromLandfill(DataStore, cell);
                wasteDiverted.AddCell(cell);
                mainTable.AddCell(wasteDiverted);

                PDFDocument.Add(mainTable);

                // Second page: containers used and the waste summary, headed by filters without
                // the grouping line.
                PDFDocument.NewPage();
                PageNo++;
                PrintFilters();
                mainTable = CreateTable(new float[] { 55, 45 }, 2f, 0f, "none");
                mainTable.DefaultCell.Colspan = 2;

                PdfPTable containerUsed = CreateTable(new float[] { 100 }, 10f, 1, "black");
                cell = new PdfPCell();
                GenerateContainerUsed(DataStore, cell);
                containerUsed.AddCell(cell);
                mainTable.AddCell(containerUsed);

                PdfPTable wasteSummary = CreateTable(new float[] { 100 }, 10f, 1, "black");
                cell = new PdfPCell();
                GenerateWasteSummary(DataStore, cell);
                wasteSummary.AddCell(cell);
                mainTable.AddCell(wasteSummary);

                PDFDocument.Add(mainTable);

                // Third page: the movement list followed by the information note; long lists spill
                // onto further pages from inside GenerateWasteMovement.
                PDFDocument.NewPage();
                PageNo++;

                PrintFilters();
                mainTable = CreateTable(new float[] { 55, 45 }, 2f, 0f, "none");
                mainTable.DefaultCell.Colspan = 2;

                // The movement wrapper has no padding border, unlike the framed sections above.
                PdfPTable wastemovement = CreateTable(new float[] { 100 }, 5f, 0f, "none");
                cell = new PdfPCell();
                cell.Border = 0;
                GenerateWasteMovement(DataStore, cell);
                wastemovement.AddCell(cell);
                mainTable.AddCell(wastemovement);

                PDFDocument.Add(mainTable);

                // The blank paragraph adds a line of space between the movement table and the
                // note.
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph("Note: This report is provided for information purposes only. The figures are included on your invoices and waste transfer notes.", FontFactory.GetFont(FontFactory.HELVETICA, 7, iTextSharp.text.Font.NORMAL)));
            }
        }

        /// <summary>
        /// Lists one row per movement in an 11-column table, or 12 columns with the quantity
        /// multiplier. Full pages are written straight to the document, and the final partial page
        /// is left in the caller's cell.
        /// </summary>
        private void GenerateWasteMovement(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            PdfPCell cell = null;
            PdfPTable dataTable = null;
            if (ShowQtyMultiplier)
            {
                // The widths sum to 104 without the multiplier column and to 112 with it;
                // iTextSharp treats them as relative, so only the ratios matter.
                dataTable = CreateTable(new float[] { 8, 7, 9, 13, 8, 9, 9, 14, 9, 9, 8, 8 }, 4f, 0f, "none");
            }
            else
            {
                dataTable = CreateTable(new float[] { 8, 7, 9, 13, 8, 9, 9, 14, 9, 9, 8 }, 4f, 0f, "none");
            }

            cell = new PdfPCell(new Phrase("Movement\r\r", BlueContentSubHead));
            // The heading spans every column so that the column headers start on a fresh row.
            cell.Colspan = ShowQtyMultiplier ? 12 : 11;
            cell.Border = 0;
            dataTable.AddCell(cell);
            dataTable.AddCell(new Phrase("Date", _fontBold));
            dataTable.AddCell(new Phrase("Ticket", _fontBold));
            dataTable.AddCell(new Phrase("Account", _fontBold));
            dataTable.AddCell(new Phrase("Address", _fontBold));
            dataTable.AddCell(new Phrase("Postcode", _fontBold));
            dataTable.AddCell(new Phrase("Container Type", _fontBold));
            dataTable.AddCell(new Phrase("Movement Type", _fontBold));
            dataTable.AddCell(new Phrase("Material", _fontBold));
            dataTable.AddCell(new Phrase("EWC", _fontBold));
            dataTable.AddCell(new Phrase("Customer Order No", _fontBold));
            dataTable.AddCell(new Phrase("Nett Weight", _fontBold));
            if (ShowQtyMultiplier)
            {
                dataTable.AddCell(new Phrase("Qty Multiplier", _fontBold));
            }
            // Counts rows toward a page break: the first flush comes after 39 data rows, because
            // the count starts at 1, and later flushes come after 40, because it restarts at 0.
            int cellCount = 1;
            foreach (var data in DataStore.WasteMovement)
            {
                // A null date prints as an empty cell; other dates use day, month and year
                // separated by spaces.
                dataTable.AddCell(new Phrase(data.Date != null ? ((DateTime)data.Date).ToString("dd MM yyyy") : "", _font));
                dataTable.AddCell(new Phrase(data.TicketNo.ToString(), _font));
                dataTable.AddCell(new Phrase(data.Account, _font));
                dataTable.AddCell(new Phrase(data.Address, _font));
                dataTable.AddCell(new Phrase(data.PostCode, _font));
                dataTable.AddCell(new Phrase(data.ContainerType, _font));
                dataTable.AddCell(new Phrase(data.MovementType, _font));
                dataTable.AddCell(new Phrase(data.Material, _font));
                dataTable.AddCell(new Phrase(data.EWC, _font));
                dataTable.AddCell(new Phrase(data.CustomerOrderNo, _font));
                // Weight is printed with three decimals, and a null weight leaves the cell empty.
                dataTable.AddCell(new Phrase(data.NettWeight != null ? ((decimal)data.NettWeight).ToString("0.000") : "", _font));
                if (ShowQtyMultiplier)
                {
                    dataTable.AddCell(new Phrase(Convert.ToString(data.QtyMultiplier), _font));
                }

                cellCount++;
                // When the threshold is reached, the current table goes out, a new page starts
                // with the filters, and a fresh table repeats the heading and column headers.
                if (cellCount >= 40)
                {
                    // This table is added to the document immediately, so it lands before the last
                    // chunk, which the caller adds later inside its main table.
                    PDFDocument.Add(dataTable);
                    cellCount = 0;
                    PDFDocument.NewPage();
                    PageNo++;
                    PrintFilters();

                    if (ShowQtyMultiplier)
                    {
                        dataTable = CreateTable(new float[] { 8, 7, 9, 13, 8, 9, 9, 14, 9, 9, 8, 8 }, 4f, 0f, "none");
                    }
                    else
                    {
                        dataTable = CreateTable(new float[] { 8, 7, 9, 13, 8, 9, 9, 14, 9, 9, 8 }, 4f, 0f, "none");
                    }

                    cell = new PdfPCell(new Phrase("Movement\r\r", BlueContentSubHead));
                    cell.Colspan = ShowQtyMultiplier ? 12 : 11;
                    cell.Border = 0;
                    dataTable.AddCell(cell);
                    dataTable.AddCell(new Phrase("Date", _fontBold));
                    dataTable.AddCell(new Phrase("Ticket", _fontBold));
                    dataTable.AddCell(new Phrase("Account", _fontBold));
                    dataTable.AddCell(new Phrase("Address", _fontBold));
                    dataTable.AddCell(new Phrase("Postcode", _fontBold));
                    dataTable.AddCell(new Phrase("Container Type", _fontBold));
                    dataTable.AddCell(new Phrase("Movement Type", _fontBold));
                    dataTable.AddCell(new Phrase("Material", _fontBold));
                    dataTable.AddCell(new Phrase("EWC", _fontBold));
                    dataTable.AddCell(new Phrase("Cust Order No", _fontBold));
                    dataTable.AddCell(new Phrase("Nett Weight", _fontBold));
                    if (ShowQtyMultiplier)
                    {
                        dataTable.AddCell(new Phrase("Qty Multiplier", _fontBold));
                    }
                }
            }
            // Holds the rows after the last flush; if the row count ended exactly on a flush, this
            // table has only its headings.
            container.AddElement(dataTable);
        }

        /// <summary>
        /// Writes, for each movement ordered by date, a dark-blue header table with one light-blue
        /// summary row, followed by a table of its material components; both tables go straight
        /// into the document flow.
        /// </summary>
        private void GenerateDetailedWasteBreakdown(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            int counter = 0;
            // OrderBy is stable, so transactions with the same date keep their original order, and
            // null dates sort first.
            foreach (var transaction in DataStore.DetailedWasteMovement.OrderBy(x => x.Date))
            {
                counter++;

                PdfPTable dataTable = CreateTable(new float[] { 15, 20, 15, 12, 10, 8, 10, 10 }, 4,0, "none");


                // From the second transaction on, two empty full-width rows separate each block
                // from the previous one.
                if (counter > 1)
                {
                    dataTable.DefaultCell.Colspan = 8;
                    dataTable.AddCell(new Phrase("", ug));
                    dataTable.AddCell(new Phrase("", ug));
                    dataTable.DefaultCell.Colspan = 1;
                }


                dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // DefaultCell.BackgroundColor changes only the cells added after it, so the header
                // row is dark blue and the values row light blue.
                dataTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.DarkBlue);
                dataTable.AddCell(new Phrase("Date", WhiteContent));
                dataTable.AddCell(new Phrase("Service", WhiteContent));
                dataTable.AddCell(new Phrase("EWC", WhiteContent));
                dataTable.AddCell(new Phrase("Transaction", WhiteContent));
                dataTable.AddCell(new Phrase("Ticket No", WhiteContent));
                dataTable.AddCell(new Phrase("Volume\r(M³)", WhiteContent));
                dataTable.AddCell(new Phrase("Weight\r(tonnes)", WhiteContent));
                dataTable.AddCell(new Phrase("Quantity", WhiteContent));

                dataTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.LightBlue);
                dataTable.AddCell(new Phrase(transaction.Date != null ? ((DateTime)transaction.Date).ToString("dd/MM/yyyy") : "", ug));
                dataTable.AddCell(new Phrase(transaction.Container, ug));
                dataTable.AddCell(new Phrase(transaction.ContainerEWC, ug));
                dataTable.AddCell(new Phrase(transaction.Movement, ug));
                dataTable.AddCell(new Phrase(transaction.TicketNo, ug));
                // The volume is not stored on the transaction; it is summed from the component
                // totals, so a transaction with no components shows 0.00.
                dataTable.AddCell(new Phrase(transaction.Components.Sum(x => x.CM3Total).ToString("0.00"), ug));
                dataTable.AddCell(new Phrase(transaction.Weight.ToString("0.00"), ug));
                dataTable.AddCell(new Phrase(transaction.Quantity.ToString("0.00"), ug));

                // Ten relative columns, with a light-grey border of 0.3 and grey header cells; the
                // component rows switch to white below.
                PdfPTable componentTable = CreateTable(new float[] { 26, 7, 6, 7, 8, 5, 8, 10, 8, 8 }, 4, 0.3f, "lightgrey");
                componentTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.LightGray);
                componentTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                componentTable.AddCell(new Phrase("Material", ug));
                componentTable.AddCell(new Phrase("EWC", ug));
                componentTable.AddCell(new Phrase("%", ug));
                componentTable.AddCell(new Phrase("Vol\r(M³)", ug));
                componentTable.AddCell(new Phrase("Weight\r(tonnes)", ug));
                componentTable.AddCell(new Phrase("Qty", ug));
                componentTable.AddCell(new Phrase("Total\rVol(M³)", ug));
                componentTable.AddCell(new Phrase("Total Weight\r(tonnes)", ug));
                // The diversion column heading follows the same landfill-name rule as the rest of
                // the report.
                if (string.IsNullOrEmpty(AlternativeLandfilledName))
                {
                    componentTable.AddCell(new Phrase("% Landfill\rdiv.", ug));
                }
                else
                {
                    componentTable.AddCell(new Phrase("% "+AlternativeLandfilledName+"\rdiv.", ug));
                }
                componentTable.AddCell(new Phrase("Tonnage\rdiv.", ug));

                componentTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.White);
                foreach (var component in transaction.Components)
                {
                    componentTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    componentTable.AddCell(new Phrase(component.ProductName, ug));
                    componentTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    componentTable.AddCell(new Phrase(component.EWCCode, ug));
                    componentTable.AddCell(new Phrase(component.RecyclePercentage.ToString("0.00"), ug));
                    componentTable.AddCell(new Phrase(component.CM3Recycled.ToString("0.00"), ug));
                    componentTable.AddCell(new Phrase(component.WeightRecycled.ToString("0.00"), ug));
                    componentTable.AddCell(new Phrase(component.Qty.ToString("0.00"), ug));
                    componentTable.AddCell(new Phrase(component.CM3Total.ToString("0.00"), ug));
                    componentTable.AddCell(new Phrase(component.NettWeight.ToString("0.00"), ug));
                    // The diverted share is recycled weight over net weight times 100; 0.5 over 2
                    // gives 25.00, and a zero net weight prints "0" instead of dividing by zero.
                    if (component.NettWeight != 0)
                    {
                        componentTable.AddCell(new Phrase((component.WeightRecycled / component.NettWeight * 100).ToString("0.00"), ug));
                    }
                    else
                    {
                        componentTable.AddCell(new Phrase("0", ug));
                    }
                    componentTable.AddCell(new Phrase(component.WeightRecycled.ToString("0.00"), ug));
                }
                

                componentTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // The header table and the component table are added back to back, so they appear
                // together for each transaction.
                PDFDocument.Add(dataTable);
                PDFDocument.Add(componentTable);
            }
        }

        /// <summary>
        /// Builds the total waste summary: a weight pie on the left and, on the right, a
        /// three-column table of totals, averages and rates computed from RecyclingSummary.
        /// </summary>
        private void GenerateWasteSummary(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            int divideConversionRate = 100;

            PdfPCell cell = null;

            List<Zalronia.Core.Charts.Chart.ItemData> PieData = new List<Zalronia.Core.Charts.Chart.ItemData>();
            Zalronia.Core.Charts.Chart pieChart = new Zalronia.Core.Charts.Chart();

            // Rows are grouped by code, description and colour, and each group's weight is summed,
            // giving one slice per material.
            foreach (var group in from c in DataStore.RecyclingSummary
                                  group c by new { c.Code, c.Description, c.MapColour } into grp
                                  select new
                                  {
                                      grp.Key.Description,
                                      grp.Key.MapColour,
                                      Total = grp.Sum(x => x.Weight)
                                  })
            {
                Zalronia.Core.Charts.Chart.ItemData PieDataItem = new Zalronia.Core.Charts.Chart.ItemData();
                // The sum of nullable weights is never null in LINQ, so the zero fallback is only
                // a guard; the label carries the total, for example "Paper - 12.50".
                PieDataItem.Value = group.Total != null ? (decimal)group.Total : 0;
                PieDataItem.Name = group.Description + " - " + string.Format("{0:0.00}", (decimal)PieDataItem.Value);
                PieData.Add(PieDataItem);
            }
            pieChart.Data = PieData;

            // The pie gets only names and values, with no colours, so the chart helper decides the
            // slice colours.
            Image pieChartImage = ChartHelper.GenerateITextPie(pieChart, "");
            PdfPTable dataTable = CreateTable(new float[] { 40, 60 }, 4f, 0f, "none");
            cell = new PdfPCell(new Phrase("Total Waste Summary\r\r", BlueContentSubHead));
            cell.Border = 0;
            cell.Colspan = 2;
            dataTable.AddCell(cell);
            pieChartImage.ScaleAbsolute(150f, 150f);
            cell = new PdfPCell(pieChartImage);
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.Border = 0;
            dataTable.AddCell(cell);

            // LINQ sums over nullable values skip nulls and give 0 for an empty list, so each cast
            // to decimal yields a number even with no rows.
            decimal Weight = (decimal)(from t in DataStore.RecyclingSummary select t.Weight).Sum();
            decimal M3 = (decimal)(from t in DataStore.RecyclingSummary select t.M3).Sum();
            decimal M3Recycled = (decimal)(from t in DataStore.RecyclingSummary select t.RecycleAmount).Sum();
            decimal M3Recyclable = (decimal)(from t in DataStore.RecyclingSummary select t.RecycleAmountM3).Sum();
            decimal M3RDF = (decimal)(from t in DataStore.RecyclingSummary select t.RDFAmountM3).Sum();

            // Tickets are counted distinct by ticket number, and components distinct by code;
            // recyclable components are the codes that have some row with RecycleAmount above
            // zero.
            int ticketCount = (from t in DataStore.RecyclingSummary select t.TicketNo).Distinct().Count();
            int recyclableCount = (from t in DataStore.RecyclingSummary where t.RecycleAmount > 0 select t.Code).Distinct().Count();
            int CountComponents = (from t in DataStore.RecyclingSummary select t.Code).Distinct().Count();

            // Every average guards against a zero count; with 12 m³ recyclable over 3 tickets,
            // recycledPerTransaction is 4.00.
            decimal weightPerTransaction = ticketCount == 0 ? 0 : Weight / ticketCount;
            decimal recycledPerRecyclableComponent = recyclableCount == 0 ? 0 : (M3Recyclable / recyclableCount);
            decimal recycledPerTransaction = ticketCount == 0 ? 0 : (M3Recyclable / ticketCount);
            decimal recycledPerComponent = CountComponents == 0 ? 0 : (M3Recyclable / CountComponents);

            PdfPTable wasteSummary = CreateTable(new float[] { 54, 23, 23 }, 4f, 0f, "none");

            wasteSummary.AddCell(new Phrase("Total Weight Tipped", _fontBold));
            wasteSummary.AddCell(new Phrase(Weight.ToString("0.00"), _font));
            wasteSummary.AddCell(new Phrase("Tonnes", _font));
            // Each row adds exactly three cells (label, value, unit), so leaving a row out keeps
            // the table aligned.
            if (!HideWasteSummaryM3TippedRow)
            {
                wasteSummary.AddCell(new Phrase("Total m³ Tipped", _fontBold));
                wasteSummary.AddCell(new Phrase(M3.ToString("0.00"), _font));
                wasteSummary.AddCell(new Phrase("m³", _font));
            }
            wasteSummary.AddCell(new Phrase("Ave Weight / Transaction", _fontBold));
            wasteSummary.AddCell(new Phrase(weightPerTransaction.ToString("0.00"), _font));
            wasteSummary.AddCell(new Phrase("Tonnes", _font));
            wasteSummary.AddCell(new Phrase("Avg Recycled / Recyclable", _fontBold));
            wasteSummary.AddCell(new Phrase(recycledPerRecyclableComponent.ToString("0.00"), _font));
            wasteSummary.AddCell(new Phrase("m³", _font));
            wasteSummary.AddCell(new Phrase("Avg Recycled / Component", _fontBold));
            wasteSummary.AddCell(new Phrase(recycledPerComponent.ToString("0.00"), _font));
            wasteSummary.AddCell(new Phrase("m³", _font));
            wasteSummary.AddCell(new Phrase("Avg Recycled / Transaction", _fontBold));
            wasteSummary.AddCell(new Phrase(recycledPerTransaction.ToString("0.00"), _font));
            wasteSummary.AddCell(new Phrase("m³", _font));
            if (string.IsNullOrEmpty(AlternativeLandfilledName))
            {
                wasteSummary.AddCell(new Phrase("Total Avg Landfilled", _fontBold));
            }
            else
            {
                wasteSummary.AddCell(new Phrase("Total Avg "+ AlternativeLandfilledName, _fontBold));
            }
            // The landfilled volume is what remains after recycling and refuse-derived fuel; 20 −
            // (12 + 3) gives 5.00.
            wasteSummary.AddCell(new Phrase((M3 - (M3Recyclable + M3RDF)).ToString("0.00"), _font));
            wasteSummary.AddCell(new Phrase("m³", _font));
            if (ShowEnergyRecovery)
            {
                wasteSummary.AddCell(new Phrase("Total Avg Energy Recovered", _fontBold));
                wasteSummary.AddCell(new Phrase(M3RDF.ToString("0.00"), _font));
                wasteSummary.AddCell(new Phrase("m³", _font));
            }
            wasteSummary.AddCell(new Phrase("Recycling Rate", _fontBold));
            // The rate is recyclable volume over total volume; 12 of 20 gives 60.00, and a zero
            // total prints 0.00.
            if (M3 != 0)
            {
                wasteSummary.AddCell(new Phrase((((M3Recyclable) / M3) * 100).ToString("0.00"), _font));
            }
            else
                wasteSummary.AddCell(new Phrase("0.00", _font));

            wasteSummary.AddCell(new Phrase("% (m³)", _font));


            if (ShowEnergyRecovery)
            {
                wasteSummary.AddCell(new Phrase("Refuse Derived Fuel", _fontBold));
                // The RDF volume is summed again here and divided by M3; with 3 of 20 this prints
                // 15.00, and an M3 of zero or less prints 0.00.
                wasteSummary.AddCell(new Phrase(string.Format("{0:0.00}", M3 > 0 ? (((from t in DataStore.RecyclingSummary select t.RDFAmountM3).Sum()) / M3) * divideConversionRate : 0), _font));
                wasteSummary.AddCell(new Phrase("% m³", _font));
            }

            // The summary table sits as a nested table in the right column, beside the pie.
            dataTable.AddCell(wasteSummary);

            container.AddElement(dataTable);
        }

        /// <summary>
        /// Builds the recycling overview: a percentage pie plus a legend table. Without energy
        /// recovery it shows diverted against landfilled; with energy recovery it splits the total
        /// into recycled, energy recovered and landfilled, all as percentages of TotalQuantity.
        /// </summary>
        private void GenerateOverview(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            int divideConversionRate = 100;

            PdfPCell cell = null;
            PdfPTable dataTable = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
            cell = new PdfPCell(new Phrase("Waste Recycling Overview\r\r", BlueContentSubHead));
            cell.Border = 0;
            cell.Colspan = 2;
            dataTable.AddCell(cell);

            decimal? divideBy = null;
            decimal? calculationResult = null;

            Chart pieChart = new Chart();
            pieChart.Data = new List<Zalronia.Core.Charts.Chart.ItemData>();

            // In this branch, calculationResult ends as the diverted percentage and is reused
            // below for the legend's summary rows.
            if (!ShowEnergyRecovery)
            {
                // Null quantities count as 0; a total of 0 leaves the result at 0 and shows no
                // diversion.
                divideBy = (from x in DataStore.RecycleOverview select x.TotalQuantity ?? 0).Sum();
                calculationResult = 0M;
                if (divideBy != 0)
                {
                    // Diverted counts both recycling and energy recovery: with a quantity of 50,
                    // 20 recycled and 5 recovered, the result is 25 / 50 × 100 = 50.
                    decimal numerator = (from x in DataStore.RecycleOverview select (x.TotalRecycleAmount ?? 0) + x.TotalEnergyRecoveryAmount).Sum();
                    if (numerator != 0)
                    {
                        calculationResult = (numerator / divideBy) * divideConversionRate;
                    }
                }
                Zalronia.Core.Charts.Chart.ItemData DataItem= new Zalronia.Core.Charts.Chart.ItemData();
                DataItem.Value = (calculationResult != null ? calculationResult : 0);
                DataItem.Name = "Diverted - " + Convert.ToDecimal(DataItem.Value).ToString("0.00");
                DataItem.BackgroundColour = recycledColour;
                pieChart.Data.Add(DataItem);
                if(ShowLandfilled)
                {
                    DataItem = new Zalronia.Core.Charts.Chart.ItemData();
                    // Landfilled is the remainder of 100, so the two slices always add up to 100;
                    // in the example above both are 50.00.
                    DataItem.Value = divideConversionRate - (calculationResult ?? 0);
                    string name = string.IsNullOrEmpty(AlternativeLandfilledName) ? "Landfilled" : AlternativeLandfilledName;
                    DataItem.Name = name + " - " + Convert.ToDecimal(DataItem.Value).ToString("0.00");
                    DataItem.BackgroundColour = landfilledColour;
                    pieChart.Data.Add(DataItem);
                }
            }
            else
            {
                // Each share is worked out against the same total quantity, and a zero total
                // leaves all three shares at 0.
                decimal Denominator = (from x in DataStore.RecycleOverview select x.TotalQuantity ?? 0).Sum();
                decimal EnergyRecoveryResult = 0M;
                decimal RecycleResult = 0M;
                calculationResult = 0M;
                if (Denominator != 0)
                {
                    calculationResult = (from x in DataStore.RecycleOverview select x.TotalEnergyRecoveryAmount).Sum();
                    // With 50 in total and 5 recovered, energy recovery is 10; the zero check only
                    // avoids a division when nothing was recovered.
                    EnergyRecoveryResult = calculationResult != 0 ? (decimal)calculationResult / Denominator * 100 : 0;

                    calculationResult = (from x in DataStore.RecycleOverview select x.TotalRecycleAmount ?? 0).Sum();
                    RecycleResult = calculationResult != 0 ? (decimal)calculationResult / Denominator * 100 : 0;

                    // calculationResult now holds the raw landfilled quantity (50 − 5 − 20 = 25)
                    // and not a percentage; the slice below turns it into 50.
                    calculationResult = (from x in DataStore.RecycleOverview select x.TotalQuantity ?? 0).Sum() - (from x in DataStore.RecycleOverview select x.TotalEnergyRecoveryAmount).Sum() - (from x in DataStore.RecycleOverview select x.TotalRecycleAmount ?? 0).Sum();
                }

                Zalronia.Core.Charts.Chart.ItemData DataItem = new Zalronia.Core.Charts.Chart.ItemData();
                DataItem.Value = RecycleResult;
                DataItem.Name = "Recycled - " + Convert.ToDecimal(DataItem.Value).ToString("0.00");
                DataItem.BackgroundColour = recycledColour;
                pieChart.Data.Add(DataItem);

                DataItem = new Zalronia.Core.Charts.Chart.ItemData();
                DataItem.Value = EnergyRecoveryResult;
                DataItem.Name = "Energy Recovered - " + Convert.ToDecimal(DataItem.Value).ToString("0.00");
                DataItem.BackgroundColour = energyRecoveryColour;
                pieChart.Data.Add(DataItem);

                if(ShowLandfilled)
                {
                    DataItem = new Zalronia.Core.Charts.Chart.ItemData();
                    // When the total is zero the landfilled slice is 0, so all three slices are
                    // zero.
                    DataItem.Value = Denominator != 0 ? (calculationResult / Denominator * 100) : 0;
                    DataItem.BackgroundColour = landfilledColour;
                    if (string.IsNullOrEmpty(AlternativeLandfilledName))
                    {
                        DataItem.Name = "Landfilled - " + Convert.ToDecimal(DataItem.Value).ToString("0.00");
                    }
                    else
                    {
                        DataItem.Name = AlternativeLandfilledName + " - " + Convert.ToDecimal(DataItem.Value).ToString("0.00");
                    }
                    pieChart.Data.Add(DataItem);
                }
            }

            Image pieChartImage = ChartHelper.GenerateITextPie(pieChart, "");
            pieChartImage.ScaleAbsolute(140f, 140f);

            cell = new PdfPCell(pieChartImage);
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            dataTable.AddCell(cell);

            PdfPTable recyclePercentageTable = null;
            // Five columns (description, spacer, recycled, RDF, total) with energy recovery, or
            // three (description, spacer, diverted) without it; every row below must fill exactly
            // that many cells.
            if (ShowEnergyRecovery)
            {
                recyclePercentageTable = CreateTable(new float[] { 45, 10, 15, 15, 15 }, 4f, 0.4f, "lightgrey");
            }
            else
            {
                recyclePercentageTable = CreateTable(new float[] { 45, 10, 45 }, 4f, 0.4f, "lightgrey");
            }

            recyclePercentageTable.WidthPercentage = 98;
            recyclePercentageTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            recyclePercentageTable.DefaultCell.Border = 0;


            cell = new PdfPCell(new Phrase("Description", _fontBold));
            cell.HorizontalAlignment = Element.ALIGN_LEFT;
            cell.Border = 0;
            recyclePercentageTable.AddCell(cell);
            recyclePercentageTable.AddCell(new Phrase(" ", _fontBold));
            if (ShowEnergyRecovery)
            {
                cell = new PdfPCell(new Phrase("Recycled", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                recyclePercentageTable.AddCell(cell);

                cell = new PdfPCell(new Phrase("RDF", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                recyclePercentageTable.AddCell(cell);

                cell = new PdfPCell(new Phrase("Total", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                recyclePercentageTable.AddCell(cell);
            }
            else
            {
                cell = new PdfPCell(new Phrase("Diverted", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                recyclePercentageTable.AddCell(cell);
            }


            // Each group's description cell takes the group's map colour as its background, so the
            // legend matches the coloured bands used elsewhere; a missing colour leaves it plain.
            foreach (var grp in DataStore.RecycleOverview)
            {
                cell = new PdfPCell(new Phrase(grp.Description, _font));
                cell.Border = 0;
                if (!string.IsNullOrEmpty(grp.MapColour)) cell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(grp.MapColour);
                recyclePercentageTable.AddCell(cell);
                recyclePercentageTable.AddCell(new Phrase(" ", _fontBold));

                if (ShowEnergyRecovery)
                {
                    cell = new PdfPCell(new Phrase(string.Format("{0:0.00}", grp.RecyclePercentage), _font));
                    cell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cell.Border = 0;
                    recyclePercentageTable.AddCell(cell);

                    cell = new PdfPCell(new Phrase(string.Format("{0:0.00}", grp.EnergyRecoveryPercentage), _font));
                    cell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cell.Border = 0;
                    recyclePercentageTable.AddCell(cell);
                    
                }

                // This cell holds the group's diverted value, shown under "Total" with energy
                // recovery and under "Diverted" without it.
                cell = new PdfPCell(new Phrase(string.Format("{0:0.00}", grp.Diverted), _font));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                recyclePercentageTable.AddCell(cell);
            }

            // Adds two summary rows, recycled and landfilled, using the overall percentage from
            // the pie; the landfilled row is 100 minus that value, for example 50.00%.
            if (!ShowEnergyRecovery)
            {
                cell = new PdfPCell(new Phrase("Recycled", _font));
                cell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(recycledColour);
                cell.Border = 0;
                recyclePercentageTable.AddCell(cell);
                recyclePercentageTable.AddCell(new Phrase(" ", _fontBold));
                cell = new PdfPCell(new Phrase(calculationResult != null ? ((decimal)calculationResult).ToString("0.00") + "%" : "", _font));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                recyclePercentageTable.AddCell(cell);

                if(ShowLandfilled)
                {
                    string name = string.IsNullOrEmpty(AlternativeLandfilledName) ? "Landfilled" : AlternativeLandfilledName;

                    cell = new PdfPCell(new Phrase(name, _font));
                    cell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(landfilledColour);
                    cell.Border = 0;
                    recyclePercentageTable.AddCell(cell);
                    recyclePercentageTable.AddCell(new Phrase(" ", _fontBold));
                    cell = new PdfPCell(new Phrase(calculationResult != null ? (divideConversionRate - (decimal)calculationResult).ToString("0.00") + "%" : "", _font));
                    cell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cell.Border = 0;
                    recyclePercentageTable.AddCell(cell);
                }

                // A blank three-cell row adds spacing below the legend.
                recyclePercentageTable.AddCell(new Phrase(" ", _font));
                recyclePercentageTable.AddCell(new Phrase(" ", _font));
                recyclePercentageTable.AddCell(new Phrase(" ", _font));
            }
            else
            {
                // Five blank cells complete one spacing row in the five-column layout.
                recyclePercentageTable.AddCell(new Phrase(" ", _font));
                recyclePercentageTable.AddCell(new Phrase(" ", _font));
                recyclePercentageTable.AddCell(new Phrase(" ", _font));
                recyclePercentageTable.AddCell(new Phrase(" ", _font));
                recyclePercentageTable.AddCell(new Phrase(" ", _font));
            }

            dataTable.AddCell(recyclePercentageTable);

            container.AddElement(dataTable);
        }

        /// <summary>
        /// Builds the landfill-diversion section: a pie of diverted tonnage per material on the
        /// left and a per-material table with totals on the right.
        /// </summary>
        private void GenerateDivertedFromLandfill(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            PdfPCell cell = null;


            List<Zalronia.Core.Charts.Chart.ItemData> PieData = new List<Zalronia.Core.Charts.Chart.ItemData>();
            Zalronia.Core.Charts.Chart pieChart = new Zalronia.Core.Charts.Chart();

            // One slice per code, description and colour, valued at the summed DivertedAmount.
            foreach (var group in from c in DataStore.DivertedFromLandfill
                                  group c by new { c.Code, c.Description, c.MapColour } into grp
                                  select new
                                  {
                                      grp.Key.Description,
                                      grp.Key.MapColour,
                                      Total = (from x in grp select x.DivertedAmount).Sum()
                                  })
            {
                Zalronia.Core.Charts.Chart.ItemData PieDataItem = new Zalronia.Core.Charts.Chart.ItemData();
                PieDataItem.Value = group.Total != null ? (decimal)group.Total : 0;
                PieDataItem.Name = group.Description + " - " + string.Format("{0:0.00}", (decimal)PieDataItem.Value);
                PieData.Add(PieDataItem);
            }
            pieChart.Data = PieData;

            Image pieChartImage = ChartHelper.GenerateITextPie(pieChart, "");
            pieChartImage.ScaleAbsolute(180f, 180f);

            
            // The column layout follows the same five-or-three rule as the overview legend, and
            // every row below keeps to that count.
            PdfPTable divertedTable = null;
            if (ShowEnergyRecovery)
            {
                divertedTable = CreateTable(new float[] { 45, 10, 15, 15, 15 }, 4f, 0f, "none"); 
            }
            else
            {
                divertedTable = CreateTable(new float[] { 45, 10, 45 }, 4f, 0f, "none"); 
            }

            divertedTable.WidthPercentage = 98;
            divertedTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            divertedTable.DefaultCell.Border = 0;


            cell = new PdfPCell(new Phrase("Description", _fontBold));
            cell.HorizontalAlignment = Element.ALIGN_LEFT;
            cell.Border = 0;
            divertedTable.AddCell(cell);
            divertedTable.AddCell(new Phrase(" ", _fontBold));
            if (ShowEnergyRecovery)
            {
                cell = new PdfPCell(new Phrase("Recycled (tonne)", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                divertedTable.AddCell(cell);

                cell = new PdfPCell(new Phrase("RDF (tonne)", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                divertedTable.AddCell(cell);

                cell = new PdfPCell(new Phrase("Total (tonne)", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                divertedTable.AddCell(cell);
            }
            else
            {
                cell = new PdfPCell(new Phrase("Diverted (tonne)", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                divertedTable.AddCell(cell);
            }

            // Rows follow the source order and are not grouped, so a material listed twice appears
            // twice here even though it is one slice in the pie.
            foreach (var grp in DataStore.DivertedFromLandfill)
            {
                cell = new PdfPCell(new Phrase(grp.Description, _font));
                cell.Border = 0;
                if (!string.IsNullOrEmpty(grp.MapColour)) cell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(grp.MapColour);
                divertedTable.AddCell(cell);
                divertedTable.AddCell(new Phrase(" ", _font));

                if (ShowEnergyRecovery)
                {
                    // Null tonnages leave empty cells instead of 0.00.
                    cell = new PdfPCell(new Phrase(grp.RecycledAmount != null ? ((decimal)grp.RecycledAmount).ToString("0.00") : "", _font));
                    cell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cell.Border = 0;
                    divertedTable.AddCell(cell);

                    cell = new PdfPCell(new Phrase(grp.RDFAmount != null ? ((decimal)grp.RDFAmount).ToString("0.00") : "", _font));
                    cell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cell.Border = 0;
                    divertedTable.AddCell(cell);
                }

                cell = new PdfPCell(new Phrase(grp.DivertedAmount != null ? ((decimal)grp.DivertedAmount).ToString("0.00") : "", _font));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                divertedTable.AddCell(cell);
            }

            // With energy recovery, the recycled and RDF totals each take a coloured label, three
            // blanks and then the value, so the figure lines up under the Total column.
            if (ShowEnergyRecovery)
            {
                cell = new PdfPCell(new Phrase("Recycled", _font));
                cell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(recycledColour);
                cell.Border = 0;
                divertedTable.AddCell(cell);
                divertedTable.AddCell(new Phrase(" ", _font));
                divertedTable.AddCell(new Phrase(" ", _font));
                divertedTable.AddCell(new Phrase(" ", _font));
                // Totals treat null amounts as 0, so an empty list prints 0.00.
                cell = new PdfPCell(new Phrase((from t in DataStore.DivertedFromLandfill select t.RecycledAmount ?? 0).Sum().ToString("0.00"), _font));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                divertedTable.AddCell(cell);
 
                cell = new PdfPCell(new Phrase("Refuse Derived Fuel", _font));
                cell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(energyRecoveryColour);
                cell.Border = 0;
                divertedTable.AddCell(cell);
                divertedTable.AddCell(new Phrase(" ", _font));
                divertedTable.AddCell(new Phrase(" ", _font));
                divertedTable.AddCell(new Phrase(" ", _font));
                cell = new PdfPCell(new Phrase((from t in DataStore.DivertedFromLandfill select t.RDFAmount ?? 0).Sum().ToString("0.00"), _font));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                divertedTable.AddCell(cell);

                // Five blanks close the table with a spacing row.
                divertedTable.AddCell(new Phrase(" ", _font));
                divertedTable.AddCell(new Phrase(" ", _font));
                divertedTable.AddCell(new Phrase(" ", _font));
                divertedTable.AddCell(new Phrase(" ", _font));
                divertedTable.AddCell(new Phrase(" ", _font));
            }
            else
            {
                // Without energy recovery, the single total row sums DivertedAmount under the
                // "Recycled" label and colour.
                cell = new PdfPCell(new Phrase("Recycled", _font));
                cell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(recycledColour);
                cell.Border = 0;
                divertedTable.AddCell(cell);
                divertedTable.AddCell(new Phrase(" ", _font));
                cell = new PdfPCell(new Phrase((from t in DataStore.DivertedFromLandfill select t.DivertedAmount ?? 0).Sum().ToString("0.00"), _font));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                divertedTable.AddCell(cell);

                divertedTable.AddCell(new Phrase(" ", _font));
                divertedTable.AddCell(new Phrase(" ", _font));
                divertedTable.AddCell(new Phrase(" ", _font));
            }

            // The 60/40 outer table puts the pie left of the data table under a heading that spans
            // both columns.
            PdfPTable recyclePercentageTable = CreateTable(new float[] { 60, 40 }, 4f, 0f, "none");

            recyclePercentageTable.WidthPercentage = 98;
            recyclePercentageTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell = new PdfPCell(new Phrase("Waste Diverted From Landfill\r\r", BlueContentSubHead));
            cell.Border = 0;
            cell.Colspan = 2;
            recyclePercentageTable.AddCell(cell);
            // If no chart image was produced, an empty cell keeps the pie column filled so the
            // data table stays in the right column.
            if(pieChartImage != null)
            {
                cell = new PdfPCell(pieChartImage);
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                cell.Border = 0;
                recyclePercentageTable.AddCell(cell);
            }
            else
                recyclePercentageTable.AddCell(new Phrase("", _font));
            

            recyclePercentageTable.AddCell(divertedTable);

            container.AddElement(recyclePercentageTable);

        }

        /// <summary>
        /// Lists each waste type with its volume, weight, recycled, optional RDF, landfilled volume
        /// and percentage. It then adds one or more weight column charts below, each chart spanning
        /// the full table width.
        /// </summary>
        private void GenerateWasteTypeRemoved(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container, int maxItems)
        {
            PdfPCell cell = null;
            PdfPTable wasteTypeTable = null;
            if (ShowEnergyRecovery)
            {
                 wasteTypeTable = CreateTable(new float[] { 28, 12, 12, 12, 12, 12, 12, 12 }, 4f, 0f, "none");
            }
            else
            {
                wasteTypeTable = CreateTable(new float[] { 28, 12, 12, 12, 12, 12, 12 }, 4f, 0f, "none");
            }

            cell = new PdfPCell(new Phrase("Waste Types Removed\r\r", BlueContentSubHead));
            cell.Border = 0;
            // The heading spans all eight or seven columns so that the column headers start on a
            // fresh row.
            if(ShowEnergyRecovery)
                cell.Colspan = 8;
            else
                cell.Colspan = 7;
            wasteTypeTable.AddCell(cell);

            Chart.ItemData PieDataItem = null;
            List<Chart.ItemData> PieData = new List<Chart.ItemData>();
            wasteTypeTable.AddCell(new Phrase("Waste Type", _fontBold));
            wasteTypeTable.AddCell(new Phrase("EWC Code", _fontBold));
            wasteTypeTable.AddCell(new Phrase("m³", _fontBold));
            wasteTypeTable.AddCell(new Phrase("Weight (tonne)", _fontBold));
            wasteTypeTable.AddCell(new Phrase("m³ Recycled", _fontBold));
            if (ShowEnergyRecovery)
            {
                wasteTypeTable.AddCell(new Phrase("m³ RDF", _fontBold));
            }
            // The landfilled heading uses the alternative name when one is given, matching the
            // other sections.
            if (string.IsNullOrEmpty(AlternativeLandfilledName))
            {
                wasteTypeTable.AddCell(new Phrase("m³ Landfilled ", _fontBold));
            }
            else
            {
                wasteTypeTable.AddCell(new Phrase("m³ " + AlternativeLandfilledName, _fontBold));
            }

            wasteTypeTable.AddCell(new Phrase("Waste Percentage ", _fontBold));
            foreach (var totals in DataStore.WasteTypesRemoved)
            {
                cell = new PdfPCell(new Phrase(totals.Description, _font));
                cell.Border = 0;
                if (!string.IsNullOrEmpty(totals.MapColour)) cell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(totals.MapColour);
                wasteTypeTable.AddCell(cell);
                wasteTypeTable.AddCell(new Phrase(totals.EWCcode, _font));
                wasteTypeTable.AddCell(new Phrase(totals.CM3 == null ? "0.00" : totals.CM3.Value.ToString("0.00"), _font));
                // Weight is rounded half away from zero to two places before printing, so 1.005
                // shows as 1.01.
                wasteTypeTable.AddCell(new Phrase(totals.Weight == null ? "0.00" : Math.Round((decimal)totals.Weight, 2, MidpointRounding.AwayFromZero).ToString("0.00"), _font));
                wasteTypeTable.AddCell(new Phrase(totals.CM3Recycled == null ? "0.00" : totals.CM3Recycled.Value.ToString("0.00"), _font));
                if (ShowEnergyRecovery)
                {
                    wasteTypeTable.AddCell(new Phrase(string.Format("{0:0.00}", totals.CM3RDF), _font));
                }

                // Nullable arithmetic makes the result null if volume or recycled volume is null,
                // and null prints as 0.00; a missing RDF counts as 0; for example, 10 − 6 − 1 gives 3.00.
                decimal? m3Landfilled = totals.CM3 - totals.CM3Recycled - (totals.CM3RDF ?? 0);
                wasteTypeTable.AddCell(new Phrase(m3Landfilled != null ? m3Landfilled.Value.ToString("0.00") : "0.00", _font));
                wasteTypeTable.AddCell(new Phrase(totals.WastePercentage == null ? "0.00" : totals.WastePercentage.Value.ToString("0.00"), _font));


                // Each row becomes a chart entry named by its description and valued by its
                // weight, which may be null.
                PieDataItem = new Chart.ItemData();
                PieDataItem.Name = totals.Description;
                PieDataItem.Value = totals.Weight;
                PieData.Add(PieDataItem);
            }

            // Seven blank cells, plus an eighth with energy recovery, make one complete spacing
            // row before the charts.
            wasteTypeTable.AddCell(new Phrase(" ", _font));
            wasteTypeTable.AddCell(new Phrase(" ", _font));
            wasteTypeTable.AddCell(new Phrase(" ", _font));
            wasteTypeTable.AddCell(new Phrase(" ", _font));
            wasteTypeTable.AddCell(new Phrase(" ", _font));
            wasteTypeTable.AddCell(new Phrase(" ", _font));
            wasteTypeTable.AddCell(new Phrase(" ", _font));
            if(ShowEnergyRecovery)
                wasteTypeTable.AddCell(new Phrase(" ", _font));

            // The chart entries are handed to WasteDataSplittingHelper with maxItems, and every
            // chart it returns is drawn on its own row.
            List<Chart> pieCharts = WasteDataSplittingHelper.GetSplitChartData(PieData,maxItems);

            foreach (Chart pie in pieCharts)
            {
                // Each chart is rendered as a column chart labelled by waste type and weight, then
                // scaled to 480 by 180 points.
                Image pieChartImage = ChartHelper.GenerateColumnChart(pie, "", "Waste Type", "Weight (tonne)", "", true, 1);
                pieChartImage.ScaleAbsolute(480f, 180f);
                cell = new PdfPCell(pieChartImage);
                cell.Border = 0;
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                if (ShowEnergyRecovery)
                    cell.Colspan = 8;
                else
                    cell.Colspan = 7;
                wasteTypeTable.AddCell(cell);
            }

            container.AddElement(wasteTypeTable);
        }

        /// <summary>
        /// Builds a cross-tab of containers against units of sale: one column per distinct unit
        /// code plus a Total column, one row per distinct product code, followed by a column chart
        /// of the row totals.
        /// </summary>
        private void GenerateContainerUsed(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            PdfPCell cell = null;
            Chart.ItemData PieDataItem = null;
            List<Chart.ItemData> PieData = new List<Chart.ItemData>();

            // The distinct codes are copied into an array once, so the header cells and every
            // row's cells walk the same sequence and their columns line up.
            var UnitOfSales = (from uos in DataStore.ContainersUsed select uos.UnitOfSaleCode).Distinct();
            string[] UnitOfSaleArray = UnitOfSales.ToArray();

            // The description column always takes 50, and the rest is shared evenly among the unit
            // columns and Total; with 3 units each of the 4 remaining columns gets 12.5, and with
            // none the Total column gets 50.
            float[] containerUsedWidths = new float[UnitOfSaleArray.Count() + 2];
            containerUsedWidths[0] = 50f;
            float remainder = (100f - containerUsedWidths[0]) / (containerUsedWidths.Length-1);
            for (int i = 1; i < containerUsedWidths.Length; i++)
            {
                containerUsedWidths[i] = remainder;
            }

            PdfPTable containerUsedTable = CreateTable(containerUsedWidths, 4f, 0, "none");
            cell = new PdfPCell(new Phrase("Containers Used\r\r", BlueContentSubHead));
            cell.Border = 0;
            cell.Colspan = containerUsedWidths.Length;
            containerUsedTable.AddCell(cell);

            containerUsedTable.AddCell(new Phrase("Description", _fontBold));

            // Writes one header cell per unit code, between "Description" and "Total".
            foreach (var unitOfSale in UnitOfSaleArray)
                containerUsedTable.AddCell(new Phrase(unitOfSale, _fontBold));

            containerUsedTable.AddCell(new Phrase("Total", _fontBold));


            // The data is copied into a list because it is queried once per product and unit pair
            // below.
            var templist = DataStore.ContainersUsed.ToList();

            // Products are ordered by code before duplicates are removed, so the rows come out
            // sorted by code with one row per product.
            foreach (string Container in templist.OrderBy(c => c.ProductCode).Select(c => c.ProductCode).Distinct())
            {
                containerUsedTable.AddCell(new Phrase(Container, _font));
                decimal Total = 0;
                decimal Total2 = 0;

                foreach (var UnitOfSale in UnitOfSaleArray)
                {
                    // The quantity for each pair is summed over all matching rows, so a pair with
                    // no rows prints 0; Total2 collects the row total.
                    Total = templist.Where(c => c.ProductCode == Container && c.UnitOfSaleCode == UnitOfSale).Select(c => c.Quantity).Sum();
                    Total2 = (Total2 + Total);

                    // The "0" format rounds to a whole number, so 2.5 shows as 3.
                    containerUsedTable.AddCell(new Phrase(string.Format("{0:0}", Total), _font));
                }
                containerUsedTable.AddCell(new Phrase(string.Format("{0:0}", Total2), _font));
                
                // Each row total becomes a chart entry named by its product code.
                PieDataItem = new Chart.ItemData();
                PieDataItem.Name = Container;
                PieDataItem.Value = Total2;
                PieData.Add(PieDataItem);
            }

            // A blank full-width row separates the table from the chart.
            cell = new PdfPCell(new Phrase(" ", _font));
            cell.Colspan = containerUsedWidths.Count();
            cell.Border = 0;
            containerUsedTable.AddCell(cell);

            Chart pieChart = new Chart();
            pieChart.Data = PieData;

            // All containers go into one column chart scaled to 480 by 180 points, placed in a
            // cell that spans every column.
            Image pieChartImage = ChartHelper.GenerateColumnChart(pieChart, "", "Containers", "Total", "", true, 1);
            pieChartImage.ScaleAbsolute(480f, 180f);
            cell = new PdfPCell(pieChartImage);
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.Colspan = containerUsedWidths.Count();
            cell.Border = 0;
            containerUsedTable.AddCell(cell);

            container.AddElement(containerUsedTable);
        }
    }
}
