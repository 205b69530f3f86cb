/*
 * Builds a landscape A4 waste-analysis PDF in memory with iTextSharp and returns the stream.
 * GeneratePDF reads the filter values from the parameter dictionary, opens the document and loads
 * the header image, then calls GenerateReportData once per data wrapper. GenerateReportData writes
 * three sections on successive pages: a ticket-level movement grid, a summary with a waste-stream
 * pie chart, and a destination overview with a recycled/landfilled pie and a table. The filter
 * strings, the image, the writer and PageNo are fields shared by these calls. PageNo is raised
 * after every NewPage call here, and PrintPageNo then stamps it onto the new page, so that order
 * must be kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using FenbeNia.Transactions.Reports;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Zalronia.Core.Charts;
using iTextSharp.text.html;
using System.Data;
using System.Data.Linq;

namespace Zalronia.Reporting.Modules.Skip
{
    /// <summary>
    /// Relies on PDFBase for the document, the memory stream, the CloseStream flag, the report
    /// title and the CreateTable helper.
    /// </summary>
    public class PDFWasteAnalysis5 : PDFBase
    {
        /// <summary>
        /// Six-point bold font, used for header cells and for blank placeholder cells in the grid.
        /// </summary>
        private Font fontBold = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 6, Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// Six-point body font for data cells and for the page number.
        /// </summary>
        private Font font = FontFactory.GetFont(FontFactory.HELVETICA, 6, Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// Section-title font, two points larger than PDFBase.TableContentFontSize.
        /// </summary>
        private Font Filter = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 2, Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// Light green fill used for the main header and label cells.
        /// </summary>
        private BaseColor green = new BaseColor(216, 228, 188);
        private string WasteReportImage = "";
        /// <summary>
        /// Header image loaded in GeneratePDF. When it is null, PrintFilters puts an empty cell in
        /// its place.
        /// </summary>
        public Image hi = null;
        /// <summary>
        /// Set from the "Account" parameter. It stays empty when the parameter dictionary has no
        /// entries, and becomes null when the key is missing.
        /// </summary>
        private string AccountName = "";
        private string AddressName = "";
        /// <summary>
        /// Holds the "From Date - To Date" text shown in the filter box.
        /// </summary>
        private string FromToDates = "";

        /// <summary>
        /// Margins are passed to Document in left, right, top, bottom order, so the arguments are
        /// reordered here. The closeWriterOpen flag decides whether closing the document also
        /// closes the returned stream.
        /// </summary>
        public PDFWasteAnalysis5(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Rotate() turns A4 to landscape. PrintPageNo's x coordinate of 770 lies within this
            // wider page.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The attached event helper overrides nothing, so page events have no effect.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }

        public Dictionary<string, string> ReportParamaters { get; set; }

        public MemoryStream GeneratePDF(
            string reportTitle, 
            List<WasteAnalysisHelper.WasteDataWrapper> dataStores, 
            Dictionary<string, string> reportParamaters,
            string wasteReportImage)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters; // Filters applied to the report.
            WasteReportImage = wasteReportImage;

            // The dictionary must not be null, because Count is read before anything else. Keys
            // are trimmed before matching. A missing key gives null, which String.Format prints as
            // empty, so dates "A" and "B" give "A - B", and missing dates give " - ".
            if (ReportParamaters.Count > 0)
            {
                AccountName = ReportParamaters.Where(a => a.Key.Trim() == "Account").Select(a => a.Value).FirstOrDefault();
                AddressName = ReportParamaters.Where(a => a.Key.Trim() == "Address Name").Select(a => a.Value).FirstOrDefault();
                FromToDates = String.Format("{0} - {1}", ReportParamaters.Where(a => a.Key.Trim() == "From Date").Select(a => a.Value).FirstOrDefault(), ReportParamaters.Where(a => a.Key.Trim() == "To Date").Select(a => a.Value).FirstOrDefault());
            }

            // The document must be open before anything is added. The image is fetched once and
            // reused on every page that has a filter header.
            PDFDocument.Open();
            hi = TransalateImageUrlToImage(WasteReportImage, 37, 28);

            // Generate the report
            foreach (var dataStore in dataStores)
            {
                // A NewPage call and a PageNo increment follow each wrapper, so the next wrapper
                // starts on a fresh page.
                GenerateReportData(dataStore, wasteReportImage);
                PDFDocument.NewPage();
                PageNo++;
                }
            /* All done lets close things down :-) */
                PDFDocument.Close();
            // With CloseStream true the writer has already closed the stream. It is rewound only
            // when it stays open, so the caller reads from the start.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Starts at 1 and is shared by all wrappers. Every NewPage call in this class is followed
        /// by an increment.
        /// </summary>
        int PageNo = 1;

        /// <summary>
        /// The header row has three cells: the image or a blank, a blank spacer, and the bordered
        /// filter box in the widest column.
        /// </summary>
        private void PrintFilters()
        {
            var headerTable = PDFBase.CreateTable(new float[] { 25, 25, 50 }, 2);
            if (hi != null)
            {
                headerTable.AddCell(hi);
            }
            else
            {
                // The blank keeps the cell count at three, so the filter box still lands in the
                // third column.
                headerTable.AddCell(new Phrase(""));
            }
            headerTable.AddCell(new Phrase(""));

            var filterTable = PDFBase.CreateTable(new float[] { 15, 85 }, 5, 0.5f, "black");
            filterTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
            // One green-filled label cell is configured here. Its phrase is changed before each
            // label is added to the table.
            var tableCell = new PdfPCell();
            tableCell.BackgroundColor = green;
            tableCell.Padding = 5;
            tableCell.VerticalAlignment = filterTable.DefaultCell.VerticalAlignment;

            tableCell.Phrase = new Phrase("Account", fontBold);
            filterTable.AddCell(tableCell);
            filterTable.AddCell(new Phrase(AccountName, font));

            tableCell.Phrase = new Phrase("Address", fontBold);
            filterTable.AddCell(tableCell);
            filterTable.AddCell(new Phrase(AddressName, font));

            tableCell.Phrase = new Phrase("Dates", fontBold);
            filterTable.AddCell(tableCell);
            filterTable.AddCell(new Phrase(FromToDates, font));

            // The border is removed and the cell spans both columns, giving a borderless empty row
            // under the three label rows.
            filterTable.DefaultCell.Border = 0;
            filterTable.DefaultCell.Colspan = 2;
            filterTable.AddCell(new Phrase(""));

            headerTable.AddCell(filterTable);
            PDFDocument.Add(headerTable);
            // The blank phrase adds a gap between the header and the grid.
            PDFDocument.Add(new Phrase(" "));

            // Stamps the number of the page the header was drawn on.
            PrintPageNo();
        }

        /// <summary>
        /// Draws on the direct content layer, outside the flowing layout, so the page number does
        /// not move any table. The text is placed right-aligned in a small box near the bottom
        /// edge, between x 15 and 770 and y 10 to 15.
        /// </summary>
        private void PrintPageNo()
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);
            Phrase phrase = new Phrase("Page " + PageNo.ToString(), font);
            ct.SetSimpleColumn(phrase, 770, 10, 15, 15, 0, Element.ALIGN_RIGHT);
            ct.Go();
        }

        /// <summary>
        /// A null wrapper adds nothing, but GeneratePDF still starts a new page and advances
        /// PageNo. Each section is wrapped in single-column tables and fills the cell it is given.
        /// The movement grid may span several pages, because it breaks pages itself.
        /// </summary>
        private void GenerateReportData(WasteAnalysisHelper.WasteDataWrapper DataStore, string wasteReportImage)
        {
            if (DataStore != null)
            {
                PdfPCell tableCell = null;
                PrintFilters();

                var reportTable = PDFBase.CreateTable(new float[] { 100 }, 2, 0, "none");
                var topTable = PDFBase.CreateTable(new float[] { 100 }, 5, 0, "none");
                tableCell = new PdfPCell();
                tableCell.Border = 0;
                // May add whole grid pages to the document and raise PageNo before returning. Only
                // the last part of the grid goes into this cell.
                GenerateWasteMovement(DataStore, tableCell);
                topTable.AddCell(tableCell);
                reportTable.AddCell(topTable);
                PDFDocument.Add(reportTable);
                // NewPage, then the increment, then PrintPageNo. Stamping before NewPage would
                // draw the number on the previous page.
                PDFDocument.NewPage();
                PageNo++;


                PrintPageNo();

                reportTable = PDFBase.CreateTable(new float[] { 100 }, 2, 0, "none");
                var nexttopTable = PDFBase.CreateTable(new float[] { 100 }, 0, 0, "none"); 
                tableCell = new PdfPCell();
                GenerateWasteSummary(DataStore, tableCell);
                nexttopTable.AddCell(tableCell);
                reportTable.AddCell(nexttopTable);
                PDFDocument.Add(reportTable);

                PDFDocument.NewPage();
                PageNo++;

                PrintPageNo();
                var bottomTable = PDFBase.CreateTable(new float[] { 100 }, 2, 0, "none");
                var bottomTableCell = PDFBase.CreateTable(new float[] { 100 }, 10, 1, "black");
                tableCell = new PdfPCell();
                // The overview fills its own page and is followed by the confidentiality note.
                GenerateOverview(DataStore, tableCell);
                bottomTableCell.AddCell(tableCell);
                bottomTable.AddCell(bottomTableCell);

                // Add table to pdf
                PDFDocument.Add(bottomTable);
                PDFDocument.Add(new Paragraph(" "));

                // The note is placed after the overview, in seven-point Helvetica.
                PDFDocument.Add(new Paragraph("Note: This report is confidential and intended for the use of the individual or entity to which they are addressed and may contain information that is privileged, confidential and exempt from disclosure under applicable law.", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL)));
            }
        }


        /// <summary>
        /// Builds a bold, vertically centred header cell. Padding is set only when given, otherwise
        /// the cell keeps iText's default. The grid, summary and overview tables all use it.
        /// </summary>
        private PdfPCell AddHeaderCell(string text, BaseColor backgroundColour, int hAlignment = Element.ALIGN_LEFT, int columnSpan = 1, int? padding = null)
        {
            var newTableCell = new PdfPCell()
            {
                BackgroundColor = backgroundColour,
                VerticalAlignment = Element.ALIGN_MIDDLE,
                Phrase = new Phrase(text, fontBold),
                Colspan = columnSpan,
                HorizontalAlignment = hAlignment
            };
            if (padding.HasValue)
                newTableCell.Padding = padding.Value;

            return newTableCell;
        }


        /// <summary>
        /// Lays out 6 fixed columns, then one percentage column per report group plus "Other", then
        /// 4 total columns. For example, with groups Metal and Wood the list is [Metal, Wood,
        /// Other], so numberOfComCol is 3. That gives 13 columns, widths 5 at indices 6–8 and width
        /// 10 at indices 9–12.
        /// </summary>
        private void GenerateWasteMovement(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            var colHeaders = new List<string>() { "Date", "Ticket", "Container", "EWC", "Waste Type", "Tonnage" };
            var endColHeaders = new List<string>() { "% Recycled / Recovered", "% Landfilled", "Tonnes Recycled / Recovered", "Tonnes to Landfill" };
            // Collects the distinct non-blank report groups across all movements, sorted. "Other"
            // is appended after sorting so it is always last, and it gathers the components whose
            // group is blank.
            var comComGroup = DataStore.WasteMovement.SelectMany(a => a.Components.Where(c => !String.IsNullOrWhiteSpace(c.ProductReportGroup)).Select(c => c.ProductReportGroup).Distinct()).Distinct().OrderBy(a => a).ToList();
            comComGroup.Add("Other");
            var numberOfComCol = comComGroup.Count();

            // The 10 counts the six leading columns and the four trailing total columns.
            var totalCols = 10 + numberOfComCol;

            var columnWidths = new float[10 + numberOfComCol];
            columnWidths[0] = 8;
            columnWidths[1] = 5;
            columnWidths[2] = 8;
            columnWidths[3] = 5;
            columnWidths[4] = 20;
            columnWidths[5] = 8;
            // Fills indices 6 through 5 + numberOfComCol with the narrow group-column width.
            for (var c = 1; c <= numberOfComCol; c++)
                columnWidths[5 + c] = 5;
            columnWidths[6 + numberOfComCol] = 10;
            columnWidths[7 + numberOfComCol] = 10;
            columnWidths[8 + numberOfComCol] = 10;
            columnWidths[9 + numberOfComCol] = 10;

            var datagridTable = PDFBase.CreateTable(columnWidths, 4, 0.5f, "black");

            // The title row spans every column and has no border.
            var filterCell = new PdfPCell(new Phrase("ALL TICKETS\r\r", Filter));
            filterCell.Colspan = totalCols;
            filterCell.Border = 0;
            datagridTable.AddCell(filterCell);

            //Header
            var headerCell = new List<PdfPCell>();
            foreach (var name in colHeaders)
            {
                headerCell.Add(AddHeaderCell(name, green));
            }
            // Every entry is non-blank, because blanks were filtered out and "Other" was added.
            // The header list therefore ends up with totalCols cells, matching the widths.
            foreach (var compGroup in comComGroup)
            {
                if (!String.IsNullOrWhiteSpace(compGroup))
                {
                    headerCell.Add(AddHeaderCell(compGroup, BaseColor.LIGHT_GRAY));
                }
            }
            foreach (var btmheader in endColHeaders)
            {
                headerCell.Add(AddHeaderCell(btmheader, green));
            }

            // Index 5 is Tonnage, so Tonnage and every later header is centred. The same cell
            // objects are added again after each page break.
            for (int i = 0; i < headerCell.Count; i++)
            {
                if (i > 4)
                    headerCell[i].HorizontalAlignment = Element.ALIGN_CENTER;
                datagridTable.AddCell(headerCell[i]);
            }

            var count = 1;
            var firstPage = true;

            // Rows are ordered by container type, then EWC, then material description.
            foreach (var item in DataStore.WasteMovement.OrderBy(a => a.ContainerType).ThenBy(a => a.EWC).ThenBy(a => a.MaterialDescription))
            {

                datagridTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // A missing nett weight counts as 0. This drives the blank and zero cases in the
                // columns that follow.
                var totalWeight = item.NettWeight.GetValueOrDefault();
                datagridTable.AddCell(new Phrase(item.Date.HasValue ? item.Date.Value.ToShortDateString() : "", font));
                datagridTable.AddCell(new Phrase(item.TicketNo, font));
                datagridTable.AddCell(new Phrase(item.ContainerType, font));
                datagridTable.AddCell(new Phrase(item.EWC, font));
                datagridTable.AddCell(new Phrase(item.MaterialDescription, font));
                datagridTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                datagridTable.AddCell(new Phrase(totalWeight.ToString("0.000"), font));
                foreach (var compGroup in comComGroup)
                {
                    // A named column takes the components in that group. The "Other" column takes
                    // the components with a blank group. The share is rounded to a whole percent:
                    // components of 0.4 in a 1.6 movement show 25. No matching components, or a
                    // zero weight, gives a blank cell.
                    var compsForGroup = item.Components.Where(a => a.ProductReportGroup == compGroup || (compGroup == "Other" && String.IsNullOrWhiteSpace(a.ProductReportGroup)));
                    if (compsForGroup.Any())
                    {
                        var compweight = compsForGroup.Select(a => a.NettWeight).Sum();
                        if (compweight != 0 && totalWeight != 0)
                        {
                            datagridTable.AddCell(new Phrase(String.Format("{0:0}", (compweight / totalWeight) * 100), font));
                        }
                        else
                        {
                            datagridTable.AddCell(new Phrase("", fontBold));
                        }
                    }
                    else
                    {
                        datagridTable.AddCell(new Phrase("", fontBold));
                    }
                }

                // The recycled percent is the sum of each component's share, which equals
                // recycledWeight / totalWeight × 100. For example, 0.9 recycled of 1.2 shows 75,
                // 25, 0.900 and 0.300.
                var recycledWeight = item.Components.Select(a => a.WeightRecycled).Sum();
                var recpercent = recycledWeight != 0 && totalWeight != 0 ? item.Components.Where(a => a.WeightRecycled != 0).Select(a => (a.WeightRecycled / totalWeight) * 100).Sum() : 0;
                datagridTable.AddCell(new Phrase(String.Format("{0:0}", recpercent), font));
                // With a zero total weight, the landfilled percent shows 0 rather than 100.
                datagridTable.AddCell(new Phrase(String.Format("{0:0}", totalWeight != 0 ? 100 - recpercent : 0), font));
                datagridTable.AddCell(new Phrase(String.Format("{0:0.000}", recycledWeight), font));
                datagridTable.AddCell(new Phrase(String.Format("{0:0.000}", totalWeight - recycledWeight), font));

                // count starts at 1, so the first page breaks after 25 rows, which leaves room for
                // the filter header. After a break count restarts at 0, so later pages hold 35
                // rows each.
                ++count;

                var pageBreak = (firstPage && count >= 26) || (!firstPage && count >= 35);
                if (pageBreak)
                {
                    // Add the data table to the current page
                    firstPage = false;

                    count = 0;
                    // Each full grid is added straight to the document. Only the grid still open
                    // at the end goes into the container. If the last row triggers a break, that
                    // grid holds just the header row.
                    PDFDocument.Add(datagridTable);

                    // Make a new page
                    PDFDocument.NewPage();
                    PageNo++;

                    PrintPageNo();
                    // And restart the data grid table
                    datagridTable = PDFBase.CreateTable(columnWidths, 4, 0.5f, "black");

                    // Add the header collumns.
                    for (int i = 0; i < headerCell.Count; i++)
                    {
                        // The header cells already carry the centring set in the first header
                        // loop.
                        if (i > 4)
                            datagridTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        datagridTable.AddCell(headerCell[i]);
                    }
                }
            }

            container.AddElement(datagridTable);
        }

        /// <summary>
        /// Builds a two-column layout: totals on the left (30%) and a pie of waste streams on the
        /// right (70%).
        /// </summary>
        private void GenerateWasteSummary(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            container.Border = 0;
            PdfPCell tableCell = null;

            var graphData = new List<Chart.ItemData>();
            var wasteStreamChart = new Chart();

            var inOutTable = PDFBase.CreateTable(new float[] { 30, 70 }, 10, 0);
            inOutTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            inOutTable.AddCell(new Phrase("Summary\r\r", Filter));
            inOutTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            inOutTable.AddCell(new Phrase("Waste Stream Analysis\r\r", Filter));
            inOutTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            // A LINQ sum over nullable values skips nulls and gives 0 for an empty list, so Value
            // yields 0 when there is no summary data.
            var TotalWasteIn = DataStore.RecyclingSummary.Sum(x => x.Weight).Value;
            var TotalWasteRecycledRecovered = DataStore.RecyclingSummary.Sum(x => x.RecycleAmount).Value;
            // For example, 20 tonnes in with 15 recycled gives 5 to landfill, 75.00% and 25.00%. A
            // zero input shows 0% for both.
            var TotalWasteSentToLandfill = TotalWasteIn - TotalWasteRecycledRecovered;
            var WasteRecycledRecovered = TotalWasteRecycledRecovered != 0 && TotalWasteIn != 0 ? (TotalWasteRecycledRecovered / TotalWasteIn) * 100 : 0;
            var WasteSentToLandfill = TotalWasteSentToLandfill != 0 && TotalWasteIn != 0 ? (TotalWasteSentToLandfill / TotalWasteIn) * 100 : 0;

            // Three columns: label, right-aligned value, and unit.
            var summaryStreamTable = PDFBase.CreateTable(new float[] { 54, 23, 23 }, 5, 0.5f, "black");

            // in / out of waste stream
            summaryStreamTable.AddCell(AddHeaderCell("Total Waste In", green));
            summaryStreamTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            summaryStreamTable.AddCell(new Phrase(TotalWasteIn.ToString("0.00"), font));
            summaryStreamTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            summaryStreamTable.AddCell(new Phrase("Tonnes", font));

            summaryStreamTable.AddCell(AddHeaderCell("Total Waste Recycled / Recovered", green));
            summaryStreamTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            summaryStreamTable.AddCell(new Phrase(TotalWasteRecycledRecovered.ToString("0.00"), font));
            summaryStreamTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            summaryStreamTable.AddCell(new Phrase("Tonnes", font));

            summaryStreamTable.AddCell(AddHeaderCell("Total Waste Sent To Landfill", green));
            summaryStreamTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            summaryStreamTable.AddCell(new Phrase(TotalWasteSentToLandfill.ToString("0.00"), font));
            summaryStreamTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            summaryStreamTable.AddCell(new Phrase("Tonnes", font));

            summaryStreamTable.AddCell(AddHeaderCell("Waste Recycled / Recovered", green));
            summaryStreamTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            summaryStreamTable.AddCell(new Phrase(WasteRecycledRecovered.ToString("0.00"), font));
            summaryStreamTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            summaryStreamTable.AddCell(new Phrase("%", font));

            summaryStreamTable.AddCell(AddHeaderCell("Waste Sent to Landfill", green));
            summaryStreamTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            summaryStreamTable.AddCell(new Phrase(WasteSentToLandfill.ToString("0.00"), font));
            summaryStreamTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            summaryStreamTable.AddCell(new Phrase("%", font));

            // A borderless spacer row spans all three columns under the figures.
            summaryStreamTable.DefaultCell.Border = 0;
            summaryStreamTable.DefaultCell.Colspan = 3;
            summaryStreamTable.AddCell(new Phrase(" "));
            inOutTable.AddCell(summaryStreamTable);

            inOutTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            // Rows are grouped by code, description and colour, so the same description with two
            // colours becomes two slices. The whole-list total is computed again for each group.
            var groupedItems = from c in DataStore.RecyclingSummary
                               group c by new { c.Code, c.Description, c.MapColour } into grp
                               let grpWeight = grp.Sum(x => x.Weight)
                               let totalWeight = DataStore.RecyclingSummary.Select(b => b.Weight).Sum()
                               select new
                               {
                                   grp,
                                   grpWeight,
                                   totalWeight
                               };

            var percentages = from a in groupedItems
                              orderby a.grp.Key.Description
                              select new
                              {
                                  description = a.grp.Key.Description,
                                  colour = a.grp.Key.MapColour,
                                  actual = a.grpWeight,
                                  Percentage = (a.grpWeight == 0 || a.totalWeight == 0 ? (decimal?)0 : (a.grpWeight / a.totalWeight)) * 100
                              };

            // Generate pie chart data.
            foreach (var item in percentages)
            {
                var chart = new Chart.ItemData();
                chart.Value = item.Percentage;
                // The slice label shows one decimal, for example "Mixed - 75.0%".
                chart.Name = item.description + " - " + string.Format("{0:0.0}%", chart.Value);
                graphData.Add(chart);
            }
            wasteStreamChart.Data = graphData;

            var chart1 = ChartHelper.GenerateITextPie(wasteStreamChart, "", 6, 100, 430);

            tableCell = new PdfPCell(chart1);
            tableCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableCell.Border = 0;
            inOutTable.AddCell(tableCell);

            container.AddElement(inOutTable);
        }

        /// <summary>
        /// Puts a recycled/landfilled pie on the left and a per-row table of tonnes and percentages
        /// on the right. Quantities are converted from kilograms to tonnes for the table.
        /// </summary>
        private void GenerateOverview(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            const int kilogramsPerTonne = 1000;
            const int hundredPercent = 100;

            container.Border = 0;

            /* Generate a table for the notes */
            var notesTable = PDFBase.CreateTable(new float[] { 45, 55 }, 4, 0);

            /* Add a header cell for the notes */
            var tableCell = new PdfPCell(new Phrase("Destination Of Waste\r\r", Filter));
            tableCell.Border = 0;
            tableCell.Colspan = 2;
            tableCell.VerticalAlignment = Element.ALIGN_MIDDLE;
            notesTable.AddCell(tableCell);

            /* Generate the overview chart */
            var overviewChart = new Chart() { Data = new List<Chart.ItemData>() };
            // Missing quantities count as 0.
            var grandTotalWeight = DataStore.RecycleOverview.Sum(x => x.TotalQuantity ?? 0);
            // Recycled amounts are summed over all rows and divided by the total quantity. For
            // example, 600 of 800 gives 75, so landfilled is 25. With no quantity, recycled is 0
            // and landfilled is 100.
            var percentRecycled = (decimal?)(grandTotalWeight != 0 ?
                DataStore.RecycleOverview.Where(x => x.TotalRecycleAmount != 0).Sum(x => x.TotalRecycleAmount ?? 0) / DataStore.RecycleOverview.Sum(x => x.TotalQuantity ?? 0) * 100 :
                0);
            var percentLandfilled = (decimal?)100 - percentRecycled;

            var recycled = new Chart.ItemData();
            recycled.Value = percentRecycled;
            recycled.Name = "Recycled / Recovered - " + string.Format("{0:0}%", Convert.ToDecimal(recycled.Value));
            overviewChart.Data.Add(recycled);

            var landfilled = new Chart.ItemData();
            landfilled.Value = percentLandfilled;
            landfilled.Name = "Landfilled - " + string.Format("{0:0}%", Convert.ToDecimal(landfilled.Value));
            overviewChart.Data.Add(landfilled);

            var chart1 = ChartHelper.GenerateITextPie(overviewChart, "");
            // The chart is fixed at 200 by 200 points so it fits the 45% column.
            chart1.ScaleAbsolute(200, 200);
            tableCell = new PdfPCell(chart1);
            tableCell.Border = 0;
            tableCell.HorizontalAlignment = Element.ALIGN_CENTER;
            notesTable.AddCell(tableCell);

            var cellPadding = 4;

            // Five columns: description, recycled tonnes and %, and landfilled tonnes and %. The
            // first header row is a blank corner plus two headers spanning two columns each. That
            // makes five cells, so the next header row starts cleanly.
            var resultTable = PDFBase.CreateTable(new float[] { 45, 20, 20, 20, 20 }, cellPadding, 0.5f, "black");
            resultTable.WidthPercentage = 98;
            resultTable.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
            // The blank, borderless corner sits above the Description column.
            resultTable.AddCell(new PdfPCell() { Border = 0 });


            resultTable.AddCell(AddHeaderCell("Recycled / Recovered", green, Element.ALIGN_CENTER, 2, cellPadding));
            resultTable.AddCell(AddHeaderCell("Landfilled", green, Element.ALIGN_CENTER, 2));
            resultTable.AddCell(AddHeaderCell("Description", green, Element.ALIGN_LEFT, 1, cellPadding));

            resultTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            resultTable.AddCell(AddHeaderCell("Tonnes", BaseColor.LIGHT_GRAY, Element.ALIGN_RIGHT, 1, cellPadding));
            resultTable.AddCell(AddHeaderCell("%", BaseColor.LIGHT_GRAY, Element.ALIGN_RIGHT, 1, cellPadding));
            resultTable.AddCell(AddHeaderCell("Tonnes", BaseColor.LIGHT_GRAY, Element.ALIGN_RIGHT, 1, cellPadding));
            resultTable.AddCell(AddHeaderCell("%", BaseColor.LIGHT_GRAY, Element.ALIGN_RIGHT, 1, cellPadding));

            foreach (var item in DataStore.RecycleOverview)
            {
                tableCell = new PdfPCell(new Phrase(item.Description, font));
                if (!String.IsNullOrEmpty(item.MapColour))
                    tableCell.BackgroundColor = WebColors.GetRgbColor(item.MapColour);
                resultTable.AddCell(tableCell);

                // Kilograms are divided by 1000, so 2500 becomes 2.5 tonnes. A null or zero value
                // shows 0.00.
                var itemQuantity = item.TotalQuantity != null && item.TotalQuantity != 0 ? item.TotalQuantity / kilogramsPerTonne : 0;
                var itemRecycleAmount = item.TotalRecycleAmount != null && item.TotalRecycleAmount != 0 ? item.TotalRecycleAmount / kilogramsPerTonne : 0;
                resultTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                resultTable.AddCell(new Phrase(String.Format("{0:0.00}", itemRecycleAmount), font));
                // The percentages come from the row's stored RecyclePercentage, not from the
                // tonnes shown. Landfilled % is 100 minus that value.
                resultTable.AddCell(new Phrase(String.Format("{0:0}", item.RecyclePercentage), font));

                // Landfilled tonnes are the row quantity minus its recycled amount.
                resultTable.AddCell(new Phrase(String.Format("{0:0.00}", itemQuantity - itemRecycleAmount), font));
                resultTable.AddCell(new Phrase(String.Format("{0:0}", hundredPercent - item.RecyclePercentage), font));
            }

            // Five empty borderless cells complete one full row as bottom spacing.
            resultTable.AddCell(new PdfPCell() { Border = 0 });
            resultTable.AddCell(new PdfPCell() { Border = 0 });
            resultTable.AddCell(new PdfPCell() { Border = 0 });
            resultTable.AddCell(new PdfPCell() { Border = 0 });
            resultTable.AddCell(new PdfPCell() { Border = 0 });

            // Add the result table to the notes table.
            notesTable.AddCell(resultTable);

            container.AddElement(notesTable);
        }

        /// <summary>
        /// Has no overrides, so it adds no per-page behaviour.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public itsEvents()
            {
            }
        }

        /// <summary>
        /// Bound to the document and memory stream in the constructor. PrintPageNo uses its
        /// DirectContent to draw page numbers.
        /// </summary>
        private iTextSharp.text.pdf.PdfWriter pdfWrite;
    }
}
