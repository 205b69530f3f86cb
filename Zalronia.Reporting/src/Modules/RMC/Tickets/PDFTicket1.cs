/*
 * Writes outstanding-ticket job data as a portrait A4 PDF into an in-memory stream, using the same
 * writer and page-event setup as the other report classes. GeneratePDF sets the title, opens the
 * document, writes every job one after another and then closes the document. Each job is written
 * as a borderless header table, a two-column address table and a bordered product table. Jobs are
 * separated only by blank paragraphs, so several can share a page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using System.Linq.Expressions;
using Zalronia.Core;
using FenbeNia;

using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html.simpleparser;
using System.Web.UI;
using System.Web.UI.DataVisualization.Charting;
using System.Drawing.Imaging;
using static FenbeNia.Transactions.TransactionItemComponentHelper;
using static FenbeNia.Modules.RMC.RMCOutstandingTicketsHelper;

namespace Zalronia.Reporting.Modules.RMC.Tickets
{
    public class PDFTicket1 : PDFBase
    {
        /// <summary>
        /// Each instance holds its own writer. The page events use the writer they are given.
        /// </summary>
        PdfWriter pdfWrite;
        BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// The padding arguments are reordered into the Document constructor's left, right, top,
        /// bottom order; the page is A4 portrait.
        /// </summary>
        public PDFTicket1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom,
            bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// The document is opened only once, so each instance produces one PDF.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<OutstandingTicketsJobData> data)
        {
            ReportTitle = reportTitle;
            PDFDocument.Open();

            GenerateReportData(data);

            PDFDocument.Close();

            // If the stream was left open, it is rewound so the caller reads from the start;
            // otherwise it comes back closed.
            if (!CloseStream)
            {
                this.DocumentMemoryStream.Position = 0;
            }

            return this.DocumentMemoryStream;
        }

        private void GenerateReportData(List<OutstandingTicketsJobData> data)
        {
            try
            {
                var contentFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                var fontBold = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);

                // A null list throws here, and the catch below passes the error on.
                foreach (var rmcOutstandingTicketsJobData in data)
                {
                    // Four equal widths split the row into quarters. Each table is full once it
                    // holds four cells, so the four header cells make exactly one row.
                    var table = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    table.SetWidths(new float[] { 20, 20, 20, 20 });

                    table.AddCell(new Phrase("Ticket No: " + rmcOutstandingTicketsJobData.TicketNo, fontBold));
                    table.AddCell(new Phrase("Order No: " + rmcOutstandingTicketsJobData.OrderNo, fontBold));
                    // "Cash Sale: Yes" is fixed text and does not depend on the job data.
                    table.AddCell(new Phrase("Date: " + rmcOutstandingTicketsJobData.TimeCompleteDate, fontBold)); table.AddCell(new Phrase("Cash Sale: Yes", fontBold));
                    PDFDocument.Add(table);
                    PDFDocument.Add(new Paragraph(" "));

                    var tableAddress = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    tableAddress.SetWidths(new float[] { 50, 50 });

                    tableAddress.AddCell(new Phrase("Account Address:", fontBold));

                    tableAddress.AddCell(new Phrase("Delivery Address:", fontBold));

                    // The format has five placeholders and gets six arguments; string.Format
                    // ignores the extra argument. The cell shows the account name followed by four
                    // empty lines.
                    tableAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", rmcOutstandingTicketsJobData.AccountName, "", "", "", "", ""), contentFont));

                    // Six lines for the delivery address; a null part becomes an empty line.
                    tableAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", rmcOutstandingTicketsJobData.AddressName, rmcOutstandingTicketsJobData.Address1, rmcOutstandingTicketsJobData.Address2, rmcOutstandingTicketsJobData.Address3, rmcOutstandingTicketsJobData.Address4, rmcOutstandingTicketsJobData.AddressPostcode), contentFont));

                    PDFDocument.Add(tableAddress);

                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));

                    // Unlike the two tables above, this one is bordered.
                    var tableBody = CreateTable(new float[] { 10, 10, 10, 10 }, 4, 0.4f, "black");
                    tableBody.SetWidths(new float[] { 10, 10, 10, 10 });

                    tableBody.AddCell(new Paragraph("Product", fontBold));
                    tableBody.AddCell(new Paragraph("Unit", fontBold));
                    tableBody.AddCell(new Paragraph("Qty", fontBold));
                    // Both last columns are headed "Qty": the third column shows Qty and the
                    // fourth QtyWeighed.
                    tableBody.AddCell(new Paragraph("Qty", fontBold));


                    // A job with no items prints only the header row; a null JobItems throws, and
                    // the error is passed on to the caller.
                    foreach (var item in rmcOutstandingTicketsJobData.JobItems)
                    {
                        tableBody.AddCell(new Paragraph(item.Product, contentFont));
                        tableBody.AddCell(new Paragraph(item.Unit, contentFont));
                        tableBody.AddCell(new Paragraph(item.Qty.ToString(), contentFont));
                        tableBody.AddCell(new Paragraph(item.QtyWeighed.ToString(), contentFont));
                    }

                    PDFDocument.Add(tableBody);

                    PDFDocument.Add(new Paragraph(" "));
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                throw;

            }
        }

        /// <summary>
        /// Same page hooks as the other reports: the shared header starts each page and the shared
        /// footer ends it.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
