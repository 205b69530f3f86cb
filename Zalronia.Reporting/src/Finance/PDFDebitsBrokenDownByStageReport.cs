/*
 * Builds a landscape A4 PDF in memory that lists debit items as a nine-column table, one row per
 * item. The constructor ties a writer and the nested page-event handler to the document.
 * GeneratePDF sets the shared title and parameters, opens the document, and writes the optional
 * description, parameter line and graph. It then adds the table through GenerateReportData and
 * closes the document. iTextSharp calls itsEvents as each page starts and ends, and itsEvents
 * draws the header and footer with the base render methods, so ReportTitle must be set before the
 * document is opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;
using FenbeNia.Transactions;

namespace Zalronia.Reporting.Finance
{
    public class PDFDebitsBrokenDownByStageReport : PDFBase
    {
        /// <summary>
        /// This report's own writer; the page events use the writer they are given.
        /// </summary>
        PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;

        public Dictionary<string, string> ReportParamaters { get; set; }

        public Dictionary<int, string> ReportDataHeaders { get; set; }

        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }

        public PDFDebitsBrokenDownByStageReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes its margins as left, right, top, bottom, so the constructor's left,
            // top, right, bottom arguments are reordered here.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            // The handler is set before the document is opened, so the first page's start event
            // also reaches it.
            pdfWrite.PageEvent = new itsEvents();

            // When true, closing the document also closes the memory stream. When false, the
            // stream stays open so GeneratePDF can rewind it for the caller.
            this.CloseStream = closeWriterOpen;

            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// RenderHeader and RenderFooter are called without an instance, so they are static members
        /// reached through the enclosing class. The page events therefore draw from shared static
        /// state, not from this report object.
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

        /// <summary>
        /// reportParamaters must not be null, because its Count is read directly below.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<TransactionReportHelper.DebitItems> data, Dictionary<string, string> reportParamaters)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;

            PDFDocument.Open();

            // See if we need to add report description
            // This would add extra infomation such as Date From, Date To and Tenancy
            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // Add report parameters
            if (ReportParamaters.Count > 0)
            {
                // Parameters are added as Chunks, so they run together on one line with five
                // spaces after each pair, for example "From : a     To : b     ".
                foreach (KeyValuePair<string, string> param in ReportParamaters)
                {
                    PDFDocument.Add(new iTextSharp.text.Chunk(param.Key + " : " + param.Value + "     ", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // A single blank paragraph separates the description and parameter block from what
            // follows. It is skipped when neither was written.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                // ScalePercent is relative to the image's original size, so the graph is drawn at
                // 60% however often this runs.
                ReportGraph.ScalePercent(60);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data);

            PDFDocument.Close();

            // A closed stream cannot be repositioned, so the stream is rewound only when the
            // writer left it open. The caller then reads from the start.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<TransactionReportHelper.DebitItems> data)
        {

            try
            {
                Font headerFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
                Font regularFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);


                // These nine relative widths sum to 100, so each one is a percentage of the
                // 98%-wide table; Product Description, for example, gets 15 parts of 100.
                iTextSharp.text.pdf.PdfPTable table = CreateTable(new float[] { 7, 20, 10, 8, 10, 15, 10, 10, 10 }, 9, 0.4f, "black");
                table.WidthPercentage = 98;
                table.SetWidths(new float[] { 7, 20, 10, 8, 10, 15, 10, 10, 10 });
                table.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;

                // Add headers here
                table.AddCell(new iTextSharp.text.Phrase("Ticket No", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("Address Name", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("Order No", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("Type", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("Date", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("Product Description", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("Unit Of Sale", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("Outlet", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("Total", headerFont));

                // Each item adds exactly nine cells, so every row lines up under the nine
                // headings.
                foreach (TransactionReportHelper.DebitItems item in data)
                {
                    table.AddCell(new iTextSharp.text.Phrase(item.TicketNo, regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.AddressName, regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.OrderNo, regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.Type, regularFont));
                    // A missing JobDate prints as an empty cell instead of a date.
                    table.AddCell(new iTextSharp.text.Phrase(item.JobDate.HasValue ? item.JobDate.Value.ToShortDateString() : "", regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.ProductDescription, regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.UnitOfSale, regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.Outlet, regularFont));
                    // Convert.ToString formats Total with the current culture's default number
                    // format.
                    table.AddCell(new iTextSharp.text.Phrase(Convert.ToString(item.Total), regularFont));
                }

                PDFDocument.Add(table);

            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
