/*
 * Builds a landscape A4 PDF that lists cash sale tickets and writes it into an in-memory stream.
 * The constructor creates the document and binds a writer to a new MemoryStream. It also attaches
 * a page-event handler that draws a header as each page starts and a footer as it ends.
 * GeneratePDF opens the document and writes the optional description, the parameters on one line
 * and an optional graph. It then has GenerateReportData add a twelve-column ticket table and
 * closes the document, so it can run only once per instance.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Web.UI.WebControls;
using static FenbeNia.JobHelper;

namespace Zalronia.Reporting.Finance.Payment
{
    public class PDFCashTicketReport : PDFBase
    {
        /// <summary>
        /// Set from GeneratePDF's argument, which must not be null because its Count is read and it
        /// is enumerated.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        BaseColor textColor = BaseColor.BLACK;
        private PdfWriter pdfWrite;
        public PDFCashTicketReport
        (int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes its margins as left, right, top, bottom, so the constructor's left,
            // top, right, bottom order is rearranged here; A4.Rotate makes the page landscape.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // Each report keeps its own writer, and the page events use the writer passed to
            // them, so each report's headers go to its own writer.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When closeWriterOpen is true, the writer also closes DocumentMemoryStream when the
            // document is closed; when false, the stream stays open for the caller.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// iTextSharp calls OnStartPage as each page begins and OnEndPage as it ends, so every page
        /// gets a header and footer, including pages added when the table spills over.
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

        public MemoryStream GeneratePDF(string reportTitle, List<GenericCashSaleItem> data, Dictionary<string, string> reportParamaters)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            // The document must be open before any Add call, because iTextSharp rejects content
            // added to an unopened document.
            PDFDocument.Open();
            if (!string.IsNullOrEmpty(ReportDescription))
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
            if (ReportParamaters.Count > 0)
            {
                // Each pair is added as a Chunk rather than a Paragraph, so all pairs flow on one
                // line in the dictionary's enumeration order, separated by five spaces, e.g. "Site
                // : North     Status : Open     ".
                foreach (KeyValuePair<string, string> parameter in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(parameter.Key + " : " + parameter.Value + "     ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
                }
            }
            // The blank paragraph ends the run of parameter chunks and leaves a gap; it is skipped
            // when neither a description nor any parameter was written.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                PDFDocument.Add(new Paragraph(" "));
            if (ReportGraph != null)
            {
                // Scaling changes the image object itself to 60 percent of its natural size before
                // it is placed.
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }
            GenerateReportData(data);
            // Closing writes the last page and finishes the PDF in the stream; with CloseStream
            // true, the stream is closed as well.
            PDFDocument.Close();
            // Rewinding lets the caller read the PDF from its first byte; this is done only for an
            // open stream, because a closed MemoryStream rejects Position but still allows
            // ToArray.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;
            return DocumentMemoryStream;
        }
        /// <summary>
        /// Exceptions thrown while building the table are passed on to the caller, so a failure
        /// gives an error rather than a PDF without the table.
        /// </summary>
        private void GenerateReportData(List<GenericCashSaleItem> data)
        {
            try
            {
                PDFDocument.Add(new Paragraph(" "));
                PdfPTable table = CreateTable(new float[] { 10, 15, 15, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4f, .4f, "black");
                // The table spans 98 percent of the width between the margins.
                table.WidthPercentage = 98;
                table.SetWidths(new float[] { 10, 15, 15, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("Account", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Address Name", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Address Line 1", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Type", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Ticket No", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Date", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Status", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Price", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Payment Total", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Balance", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Payment Type", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Type", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                // Data rows use a 7-point regular font, smaller than the 8-point bold header.
                Font font = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                // Tickets appear in list order; an empty list leaves a table with only the header
                // row.
                foreach (GenericCashSaleItem ticket in data)
                {
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase(ticket.Account, font));
                    table.AddCell(new Phrase(ticket.AddressName, font));
                    table.AddCell(new Phrase(ticket.AddressLine1, font));
                    table.AddCell(new Phrase(ticket.Type, font));
                    table.AddCell(new Phrase(ticket.TicketNo, font));
                    table.AddCell(new Phrase(ticket.Date, font));
                    table.AddCell(new Phrase(ticket.Status, font));
                    table.AddCell(new Phrase(ticket.Price, font));
                    table.AddCell(new Phrase(ticket.PaymentTotal, font));
                    table.AddCell(new Phrase(ticket.Balance, font));
                    table.AddCell(new Phrase(ticket.PaymentType, font));
                    table.AddCell(new Phrase(ticket.TicketType, font));
                }

                // The table is added as one element, and iTextSharp splits it across pages as
                // needed, which fires the page events for each new page.
                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                string exMes = ex.Message;
                throw;
            }
        }
    }
}
