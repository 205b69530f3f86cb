/*
 * Builds a landscape A4 sales report PDF in memory: one sixteen-column table per transaction
 * group, then a two-column totals table. The constructor ties a Document to a PdfWriter over a
 * MemoryStream and attaches page events that draw each page's header and footer. GeneratePDF
 * writes the optional description, the parameter line and the inherited ReportGraph, then
 * GenerateReportData builds the tables, summing each group's NettValue as it goes. GeneratePDF
 * then closes the document and returns the stream. Transaction rows alternate between light grey
 * and white, and each group ends with a grey summary row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia.Transactions;

namespace Zalronia.Reporting.Finance
{
    public class PDFSalesReport68 : PDFBase
    {
        /// <summary>
        /// Each instance keeps its own writer; the page header is rendered with the writer passed
        /// to the page event.
        /// </summary>
        PdfWriter pdfWrite;

        public Dictionary<string, string> ReportParamaters { get; set; }

        public Dictionary<int, string> ReportDataHeaders { get; set; }

        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }

        BaseColor textColor = BaseColor.BLACK;
        public PDFSalesReport68(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Rotate() gives a landscape A4 page; margins are passed in Document's left, right,
            // top, bottom order, not the constructor's order.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When true, the writer closes the MemoryStream together with the document; when false
            // the stream stays open and GeneratePDF rewinds it.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<TransactionReportHelper.GroupedHeaderOut> data, Dictionary<string, string> reportParamaters)
        {
            // Title and parameters are assigned before Open, so they are set before any page is
            // started.
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;

            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // reportParamaters must not be null, since Count is read here and below; an empty
            // dictionary skips the parameter line.
            if (ReportParamaters.Count > 0)
            {
                foreach (var item in ReportParamaters)
                {
                    // Added as Chunks, the pairs flow inline on one line, each followed by five
                    // spaces, e.g. "Site : North     Type : All     ".
                    PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }

            }

            // The blank paragraph ends that inline line and leaves a gap, only when a description
            // or parameters were written.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            // ReportGraph is the inherited image, drawn above the tables at 60 percent of its
            // size.
            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data);

            PDFDocument.Close();

            // Setting Position on a stream the writer has closed would throw, so the rewind to 0
            // is done only when the stream was left open.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception here is rethrown to the caller, so a failure part-way does not return a
        /// document with only the tables already added.
        /// </summary>
        void GenerateReportData(List<TransactionReportHelper.GroupedHeaderOut> data)
        {
            try
            {
                
                // One bold 8pt font for headings, labels and the summary, and one 7pt font for
                // values, reused across all tables.
                Font fontHeader = FontFactory.GetFont("Helvetica", 8f, Font.BOLD, BaseColor.BLACK);
                Font fontRow = FontFactory.GetFont("Helvetica", 7f, Font.NORMAL, BaseColor.BLACK);

                // columnCount sets the summary cell's Colspan; the widths array, the heading cells
                // and each transaction line must also stay at sixteen cells to match it.
                int columnCount = 16;
                // Running sum of every group's NettValue, shown on the Total line of the totals
                // table.
                decimal totalNettValue = 0;
                decimal totalCHNettValue = 0;

                // With an empty data list no group tables are written and the totals table holds
                // only a Total row showing zero in currency format.
                foreach (var header in data)
                {
                    // Sixteen relative widths summing to 181; Address Name, for example, gets
                    // 25/181, about 14 percent of the table.
                    float[] widths = new float[] { 10f, 12f, 13f, 25f, 15f, 9f, 10f, 10f, 10f, 15f, 6f, 6f, 10f, 10f, 10f, 10f };
                    PdfPTable table = CreateTable(widths, 4f, 0.4f, "black");
                    table.WidthPercentage = 98;

                    // AddCell copies DefaultCell's current settings into each new cell, so an
                    // alignment or background set before a call affects that cell and later ones
                    // only.
                    table.AddCell(new Phrase("Ticket No", fontHeader));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(new Phrase("Date", fontHeader));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase("Acc No", fontHeader));
                    table.AddCell(new Phrase("Address Name", fontHeader));
                    table.AddCell(new Phrase("Address Line 1", fontHeader));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(new Phrase("Quantity", fontHeader));
                    table.AddCell(new Phrase("Weight", fontHeader));
                    table.AddCell(new Phrase("Product", fontHeader));
                    table.AddCell(new Phrase("EWC", fontHeader));
                    table.AddCell(new Phrase("Type", fontHeader));
                    table.AddCell(new Phrase("Unit", fontHeader));
                    table.AddCell(new Phrase("Inv", fontHeader));
                    table.AddCell(new Phrase("Product Price", fontHeader));
                    table.AddCell(new Phrase("Haulage Sell", fontHeader));
                    table.AddCell(new Phrase("PPU", fontHeader));
                    table.AddCell(new Phrase("Nett", fontHeader));

                    // row counts transactions within this group and restarts at 0 for each table,
                    // so every group's first transaction is shaded.
                    var row = 0;
                    foreach (var item in header.Transactions)
                    {
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // The shade is set once, before the transaction's first cell, and holds
                        // through both of its lines, so a ticket's two rows match: row 0 grey
                        // (247,247,247), row 1 white, row 2 grey.
                        if (row % 2 == 0)
                        {
                            table.DefaultCell.BackgroundColor = new BaseColor(247, 247, 247);
                        }
                        else
                        {
                            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
                        }
                        table.AddCell(new Phrase(item.TicketNo.ToString(), fontRow));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        table.AddCell(new Phrase(item.Date, fontRow));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(item.AccountNo, fontRow));
                        table.AddCell(new Phrase(item.AccountName, fontRow));
                        table.AddCell(new Phrase(item.AddressLine1, fontRow));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // A null quantity or weight prints as an empty cell.
                        table.AddCell(new Phrase(item.Quantity.HasValue ? item.Quantity.ToString() : "", fontRow));
                        table.AddCell(new Phrase(item.NetWeight.HasValue ? item.NetWeight.ToString() : "", fontRow));
                        table.AddCell(new Phrase(item.Product, fontRow));
                        table.AddCell(new Phrase(item.EwcCode, fontRow));
                        table.AddCell(new Phrase(item.TicketType, fontRow));
                        table.AddCell(new Phrase(item.UnitofSale, fontRow));
                        table.AddCell(new Phrase(item.Invoiced.ToString(), fontRow));
                        table.AddCell(new Phrase(item.ProductPrice, fontRow));
                        table.AddCell(new Phrase(item.HaulageSellPrice, fontRow));
                        table.AddCell(new Phrase(item.PPU, fontRow));
                        table.AddCell(new Phrase(item.Nett, fontRow));

                        // Second line for the same ticket: the ticket number, three label-value
                        // pairs for zone, vehicle and driver (seven cells), then nine blanks,
                        // making sixteen so the next transaction starts on a fresh row.
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                        table.AddCell(new Phrase(item.TicketNo.ToString(), fontRow));
                        table.AddCell(new Phrase("Zone", fontHeader));
                        table.AddCell(new Phrase(item.ZoneCode, fontRow));

                        table.AddCell(new Phrase("Vehicle", fontHeader));
                        table.AddCell(new Phrase(item.Registration, fontRow));

                        table.AddCell(new Phrase("Driver", fontHeader));
                        table.AddCell(new Phrase(item.Driver, fontRow));

                        table.AddCell(new Phrase("", fontRow));
                        table.AddCell(new Phrase("", fontRow));
                        table.AddCell(new Phrase("", fontRow));
                        table.AddCell(new Phrase("", fontRow));
                        table.AddCell(new Phrase("", fontRow));
                        table.AddCell(new Phrase("", fontRow));
                        table.AddCell(new Phrase("", fontRow));
                        table.AddCell(new Phrase("", fontRow));
                        table.AddCell(new Phrase("", fontRow));

                        row++;
                    }
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Built directly as a PdfPCell, the summary ignores DefaultCell and sets its
                    // own grey background; its text reads like "Product Type: A, No of
                    // Transactions: 3, Nett: " followed by the group's Nett.
                    PdfPCell cell = new PdfPCell(new Phrase(
                              "Product Type: " + header.GroupedName +
                              ", No of Transactions: " + header.Quantity.ToString() +
                              ", Nett: " + header.Nett, fontHeader));
                    cell.BackgroundColor = BaseColor.LIGHT_GRAY;
                    // Spanning all columnCount columns makes the summary one full row; iText
                    // leaves out a table's last row if it is not completely filled.
                    cell.Colspan = columnCount;
                    cell.Padding = 10f;
                    table.AddCell(cell);
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    PDFDocument.Add(table);
                    PDFDocument.Add(new Paragraph(" "));

                    // GetValueOrDefault counts a null NettValue as zero, e.g. groups with 120.50,
                    // null and 30.00 give a total of 150.50.
                    totalNettValue += header.NettValue.GetValueOrDefault();
                    totalCHNettValue += header.CHNettValue.GetValueOrDefault();
                }


                // A second pass over the groups fills a borderless two-column table: each group
                // name with its Nett formatted by {0:C}, then a Total row.
                float[] widths3 = new float[] { 50f, 50f };
                PdfPTable tableTotals = CreateTable(widths3, 2f, 0f, "none");

                foreach (var header in data)
                {
                    tableTotals.AddCell(new Phrase(header.GroupedName, fontHeader));
                    tableTotals.AddCell(new Phrase(string.Format("{0:C}", header.Nett), fontRow));
                }

                // The Total comes from the NettValue sum built above, while each line above it
                // shows the group's Nett, so the two are read from different fields.
                tableTotals.AddCell(new Phrase("Total", fontHeader));
                tableTotals.AddCell(new Phrase(string.Format("{0:C}", totalNettValue), fontRow));


                PDFDocument.Add(tableTotals);
            }
            catch (Exception ex)
            {
                // The message is read into a local, and the bare throw rethrows the same exception
                // with its original stack trace.
                var err = ex.Message;
                throw;
            }
        }


        /// <summary>
        /// Page event handler attached by the constructor; iText calls OnStartPage as each page
        /// begins and OnEndPage as it ends.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Uses the writer passed in, so each report's header goes to its own document.
                RenderHeader(document, writer);
            }

            /// <summary>
            /// Draws the footer with the writer and document iText passes for the page that is
            /// ending.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }

    }
}
