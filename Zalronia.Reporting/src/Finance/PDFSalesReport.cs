/*
 * Builds a landscape A4 sales report PDF in memory, with one table per transaction group. The
 * constructor binds a Document to a PdfWriter over a MemoryStream and attaches page events that
 * draw a header and footer on every page. GeneratePDF writes the optional description, the
 * parameter line and the inherited ReportGraph, hands the groups to GenerateReportData, then
 * closes the document and returns the stream. Each group table has seventeen columns: a heading
 * row, two rows per transaction, and a full-width summary row giving the group's name, transaction
 * count and nett total.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia.Transactions;

namespace Zalronia.Reporting.Finance
{
    public class PDFSalesReport : PDFBase
    {
        /// <summary>
        /// This is static, and each new instance replaces it; the page events use the writer
        /// they are given.
        /// </summary>
        static PdfWriter pdfWrite;

        public Dictionary<string, string> ReportParamaters { get; set; }

        public Dictionary<int, string> ReportDataHeaders { get; set; }

        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }

        BaseColor textColor = BaseColor.BLACK;
        public PDFSalesReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // A4.Rotate() swaps width and height, giving a landscape page for the seventeen
            // columns; margins are passed in Document's left, right, top, bottom order.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            PdfWriter writer = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite = writer;
            writer.PageEvent = new itsEvents();
            // True makes the writer close the MemoryStream when the document closes; false leaves
            // it open, and GeneratePDF then rewinds it so the caller reads from the start.
            CloseStream = closeWriterOpen;
            writer.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<TransactionReportHelper.GroupedHeaderOut> data, Dictionary<string, string> reportParamaters)
        {
            // Title and parameters are stored before Open, so they are set before any page is
            // started.
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;

            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // reportParamaters must not be null, because Count is read here and below; an empty
            // dictionary writes no parameter line and no spacer unless there is a description.
            if (ReportParamaters.Count > 0)
            {
                foreach (var item in ReportParamaters)
                {
                    // Chunks added straight to the document flow inline, so all pairs share one
                    // line separated by five trailing spaces, e.g. "Site : North     Type : All
                    // ".
                    PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }

            }

            // The blank paragraph closes that inline line and adds a gap before the data.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            // ReportGraph is the inherited image and is drawn above the group tables at 60 percent
            // of its size.
            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60);
                PDFDocument.Add(ReportGraph);
            }

            // If GenerateReportData throws, Close and the rewind below are not reached and no
            // stream is returned.
            GenerateReportData(data);

            PDFDocument.Close();

            // A closed MemoryStream rejects setting Position, so the rewind happens only when the
            // writer left the stream open.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception is passed on to the caller.
        /// </summary>
        void GenerateReportData(List<TransactionReportHelper.GroupedHeaderOut> data)
        {
            try
            {
                // Fonts are created once and reused: 8pt bold for headings and labels, 7pt normal
                // for values.
                Font fontHeader = FontFactory.GetFont("Helvetica", 8f, Font.BOLD, BaseColor.BLACK);
                Font fontRow = FontFactory.GetFont("Helvetica", 7f, Font.NORMAL, BaseColor.BLACK);

                // Each group gets its own table, so the column headings repeat for every group; an
                // empty data list adds no tables at all.
                foreach (var header in data)
                {
                    // Seventeen relative widths, matching the seventeen heading cells, the
                    // seventeen cells on each transaction line and the summary cell's Colspan of
                    // 17; a change to the column count has to be made in all four places.
                    float[] widths = new float[] { 10f, 10f, 15f, 25f, 10f, 8f, 10f, 10f, 10f,15f,6f,6f ,10f,10f,10f,10f,  6f };

                    PdfPTable table = CreateTable(widths, 4f, 0.4f, "black");
                    table.WidthPercentage = 98;
                    
                    table.SetWidths(widths);

                    // AddCell copies DefaultCell's current settings into each new cell, so an
                    // alignment set before a call applies to that cell and later ones only; Ticket
                    // No takes whatever alignment CreateTable left.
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
                    table.AddCell(new Phrase("Comp", fontHeader));

                    // An empty Transactions list still yields the heading row and the summary row.
                    foreach (var item in header.Transactions)
                    {
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        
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
                        table.AddCell(new Phrase(item.CompanyCode, fontRow));

                        // Second line for the same ticket: the ticket number, then three
                        // label-value pairs for zone, vehicle and driver (seven cells), then ten
                        // blanks, so the line fills all seventeen columns and the next transaction
                        // starts on a fresh row.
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
                        table.AddCell(new Phrase("", fontRow));
                    }
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // The summary is a PdfPCell built directly, so it keeps its own settings
                    // rather than DefaultCell's; its text reads like "Type: A, No of Transactions:
                    // 3, Nett Total: " followed by the group's Nett.
                    PdfPCell cell = new PdfPCell(new Phrase(
                              "Type: " + header.GroupedName +
                              ", No of Transactions: " + header.Quantity.ToString() +
                              ", Nett Total: " + header.Nett, fontHeader));

                    // Colspan 17 makes the summary one full-width row; iText leaves out a table's
                    // last row if it is not completely filled, so the span has to match the column
                    // count.
                    cell.Colspan = 17;
                    cell.Padding = 10f;
                    table.AddCell(cell);
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // Each finished group table goes into the document at once, followed by a
                    // blank paragraph that keeps the groups apart.
                    PDFDocument.Add(table);
                    PDFDocument.Add(new Paragraph(" "));
                }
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
        /// Page event handler attached by the constructor: iText calls OnStartPage as each page
        /// begins and OnEndPage as it ends, and both hand the writer and document they receive to
        /// RenderHeader and RenderFooter.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }

    }
}
