/*
 * Renders a list of payments into an in-memory A4 PDF, one label/value grid per payment, followed
 * by a refund grid when that payment has refunds. The constructor binds a Document and a PdfWriter
 * to a new MemoryStream and attaches a page event handler, which draws a header as each page
 * starts and a footer as it ends. GeneratePDF opens the document, writes the optional
 * ReportDescription, fills the body through GenerateReportData, closes the document and returns
 * the same stream. The document and stream are created once per instance and are opened and closed
 * inside GeneratePDF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using FenbeNia.Finance.Payment;

namespace Zalronia.Reporting.Finance.Payment
{
    /// <summary>
    /// The plain layout, with no letterhead, company details or logo. Only the payment grid and
    /// refunds are printed.
    /// </summary>
    public class PDFPayment0 : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        private PdfWriter pdfWrite;
        public string ReportDataHeader { get; set; }
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// This nested handler holds no reference to the outer object, so RenderHeader and
        /// RenderFooter are reached as static members and cannot read this report's instance
        /// fields.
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
        /// Margins are passed as left, top, right, bottom and handed to Document as left, right,
        /// top, bottom.
        /// </summary>
        public PDFPayment0(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance ties the writer to both the document and the stream, and it must run
            // before Open so that page content lands in DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The handler is assigned before Open, so OnStartPage already fires for the first
            // page.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When this is false, closing the document leaves the MemoryStream open for the caller
            // to read; when it is true, the returned stream has been closed.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// This layout takes no company information, since nothing here prints it.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PaymentHelper.PaymentOut> data)
        {
            ReportTitle = reportTitle;
            PDFDocument.Open();
            if (!string.IsNullOrEmpty(ReportDescription))
            {
                // The two newlines leave blank space between the description and the first payment
                // grid.
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
            }
            GenerateReportData(data);
            // Close finishes the PDF and writes the remaining bytes into DocumentMemoryStream, so
            // the returned stream holds a complete file only after this call.
            PDFDocument.Close();
            // The stream is rewound only when it is left open after Close.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }


        void GenerateReportData(List<PaymentHelper.PaymentOut> data)
        {
            try
            {
                var headerFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
                var cellFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);

                // A null list throws at this point, and the catch below passes that exception on
                // unchanged.
                foreach (var p in data)
                {
                    // Six equal columns hold three label/value pairs per row.
                    PdfPTable table = CreateTable(new float[] { 15, 15, 15, 15, 15, 15 }, 4, 0, "none");
                    // The DefaultCell settings apply to every cell added from a Phrase below, so
                    // each row is at least 25 points high.
                    table.DefaultCell.MinimumHeight = 25;
                    table.SetWidths(new float[] { 15, 15, 15, 15, 15, 15 });
                    table.AddCell(new Phrase("Payment Type", headerFont));
                    table.AddCell(new Phrase(p.Type,cellFont));
                  
                    table.AddCell(new Phrase("Date", headerFont));
                    table.AddCell(new Phrase(p.DateCalender, cellFont));                   

                    table.AddCell(new Phrase("Value", headerFont));
                    table.AddCell(new Phrase(p.Value, cellFont));
                    
                    table.AddCell(new Phrase("Name", headerFont));
                    table.AddCell(new Phrase(p.Name,cellFont));

                    table.AddCell(new Phrase("Credit Card Auth No", headerFont));
                    table.AddCell(new Phrase(p.AuthNo,cellFont));

                    table.AddCell(new Phrase("Credit Card Last 4", headerFont));
                    table.AddCell(new Phrase(p.CreditCardNo,cellFont));

                    table.AddCell(new Phrase("Account", headerFont));
                    table.AddCell(new Phrase(p.Account,cellFont));

                    table.AddCell(new Phrase("Ref", headerFont));
                    table.AddCell(new Phrase(p.Reference,cellFont));

                    table.AddCell(new Phrase("Payment Id", headerFont));
                    // Id and Taken are printed with ToString, so they appear in their type's
                    // default format.
                    table.AddCell(new Phrase(p.Id.ToString(), cellFont));

                    table.AddCell(new Phrase("Taken", headerFont));
                    table.AddCell(new Phrase(p.Taken.ToString(), cellFont));
                    table.AddCell(new Phrase("Taken By", headerFont));
                    table.AddCell(new Phrase(p.TakenBy, cellFont));

                    // A fixed blank pair makes twelve pairs, which is 24 cells. The fourth row is
                    // then complete and gets rendered.
                    table.AddCell(new Phrase("", headerFont));
                    table.AddCell(new Phrase("", cellFont));                   
                    

                    PDFDocument.Add(table);                                  

                    // The refund section is printed only for payments that have refunds.
                    if (p.RefundTickets.Count > 0)
                    {
                        PDFDocument.Add(new Paragraph("Refunds:", headerFont));
                        // Each refund's three pairs fill one six-cell row.
                        PdfPTable table1 = CreateTable(new float[] { 15, 15, 15, 15, 15, 15 }, 4, 0, "none");
                        table1.DefaultCell.MinimumHeight = 25;
                        table1.SetWidths(new float[] { 15, 15, 15, 15, 15, 15 });
                        // Each refund adds exactly six cells, so no row is left partial; two
                        // refunds, for example, add 12 cells and make two rows.
                        foreach (var r in p.RefundTickets)
                        {                            
                            table1.AddCell(new Phrase("Date", headerFont));
                            table1.AddCell(new Phrase(r.DateRefunded.ToString(), cellFont));

                            table1.AddCell(new Phrase("Value", headerFont));
                            table1.AddCell(new Phrase(r.Value, cellFont));

                            table1.AddCell(new Phrase("Auth No", headerFont));
                            table1.AddCell(new Phrase(r.AuthNo, cellFont));                            
                        }                        
                        PDFDocument.Add(table1);
                    }
                }
                // Ensures the document has at least one element even when data is empty.
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                var m = ex.Message;
                // A bare throw rethrows the original exception with its stack trace, so callers
                // see the same failure they would see without this catch.
                throw;
            }
        }

    }
}
