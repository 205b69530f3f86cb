using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia.Finance.Payment;

namespace Zalronia.Reporting.Finance.Payment
{
    /// <summary>
    /// A PDF extended class for the report printout
    /// </summary>
    public class PDFPayment25 : PDFBase
    {
        // Get the PdfWriter for page events
        private PdfWriter pdfWrite;

        /// <summary>
        /// Report paramaters Dictionary
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }

        /// <summary>
        /// Report data header headers
        /// </summary>
        public Dictionary<int, string> ReportDataHeaders { get; set; }

        /// <summary>
        /// Report data header footers
        /// </summary>
        public Dictionary<int, string> ReportDataFooters { get; set; }

        /// <summary>
        /// Header for the report datatable
        /// </summary>
        public string ReportDataHeader { get; set; }

        // Setup Document text color
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Default Contructor
        /// </summary>
        /// <param name="paddingLeft"></param>
        /// <param name="paddingTop"></param>
        /// <param name="paddingRight"></param>
        /// <param name="paddingBottom"></param>
        /// <param name="closeWriterOpen"></param>
        public PDFPayment25(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Create the Document Handler
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            // Created before the writer so that PdfWriter.GetInstance can bind the document to
            // this stream; all page content ends up here.
            DocumentMemoryStream = new MemoryStream();

            // Assign the memorystream and Document Writer
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // This assignment goes through pdfWrite, so it must come after pdfWrite is set above.
            pdfWrite.PageEvent = new itsEvents();

            // Set the closeStream option to return as readable
            this.CloseStream = closeWriterOpen;
            // When false, closing the document leaves the memory stream open so GeneratePDF can
            // rewind and return it readable.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Generate the PDF
        /// </summary>
        /// <param name="reportTitle"></param>
        /// <returns></returns>
        public MemoryStream GeneratePDF(string reportTitle, List<PaymentHelper.PaymentOut> data)
        {
            // ReportTitle is static on PDFBase, so the value set here is shared by every report
            // instance until the next call.
            PDFBase.ReportTitle = reportTitle;

            // Open the Document for writing
            PDFDocument.Open();

            // Create Description
            if (!String.IsNullOrEmpty(PDFBase.ReportDescription))
            {
                // The two trailing newlines leave a blank gap between the description and the
                // first table.
                PDFDocument.Add(new iTextSharp.text.Paragraph(PDFBase.ReportDescription + "\n\n",
                    FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
            }

            // Create the report data
            GenerateReportData(data);

            // Close the Document after writing
            PDFDocument.Close();

            // If the Stream shouldnt be closed then reset it position
            if (!CloseStream)
            {
                // Closing the document leaves the stream positioned at its end; rewinding lets the
                // caller read from the first byte.
                DocumentMemoryStream.Position = 0;
            }

            // Return the document that has been generated
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Generates and writes the Report Data to the PDF
        /// </summary>
        /// <param name="data"></param>
        private void GenerateReportData(List<PaymentHelper.PaymentOut> data)
        {
            // Any exception here is passed on to the caller, so a failure part way does not
            // return a truncated document as if it succeeded.
            try
            {
                Font headerFont = FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK);
                Font headerFontBold = FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK);
                Font cellFont = FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.NORMAL, BaseColor.BLACK);

                PDFDocument.Add(new Paragraph("EXAMPLE TRADING CO", headerFont));
                PDFDocument.Add(new Paragraph(" ", headerFont));

                foreach (PaymentHelper.PaymentOut pay in data)
                {
                    // Six equal width columns hold three label and value pairs per row, so each
                    // row takes 6 cells.
                    PdfPTable table = CreateTable(new float[] { 15, 15, 15, 15, 15, 15 }, 4, 0, "none");
                    table.DefaultCell.MinimumHeight = 25;
                    // This repeats the column widths given to CreateTable; both must list six
                    // entries or the cell count per row changes.
                    table.SetWidths(new float[] { 15, 15, 15, 15, 15, 15 });

                    // Add Payment Details
                    table.AddCell(new Phrase("Payment Type", headerFontBold));
                    table.AddCell(new Phrase(pay.Type, cellFont));
                    table.AddCell(new Phrase("Date", headerFontBold));
                    table.AddCell(new Phrase(pay.DateCalender, cellFont));
                    table.AddCell(new Phrase("Value", headerFontBold));
                    table.AddCell(new Phrase(pay.Value, cellFont));
                    table.AddCell(new Phrase("Name", headerFontBold));
                    table.AddCell(new Phrase(pay.Name, cellFont));
                    table.AddCell(new Phrase("Credit Card Auth No", headerFontBold));
                    table.AddCell(new Phrase(pay.AuthNo, cellFont));
                    table.AddCell(new Phrase("Credit Card Last 4", headerFontBold));
                    table.AddCell(new Phrase(pay.CreditCardNo, cellFont));
                    table.AddCell(new Phrase("Account", headerFontBold));
                    table.AddCell(new Phrase(pay.Account, cellFont));
                    table.AddCell(new Phrase("Ref", headerFontBold));
                    table.AddCell(new Phrase(pay.Reference, cellFont));
                    table.AddCell(new Phrase("Payment Id", headerFontBold));
                    table.AddCell(new Phrase(pay.Id.ToString(), cellFont));
                    table.AddCell(new Phrase("Taken", headerFontBold));
                    table.AddCell(new Phrase(pay.Taken.ToString(), cellFont));
                    table.AddCell(new Phrase("Taken By", headerFontBold));
                    table.AddCell(new Phrase(pay.TakenBy, cellFont));
                    // This empty pair brings the count to 24 cells, four full rows of six, so the
                    // last row is complete before the table is added.
                    table.AddCell(new Phrase("", headerFontBold));
                    table.AddCell(new Phrase("", cellFont));
                    
                    PDFDocument.Add(table);

                    // Throws if RefundTickets is null; the exception is passed on to the caller.
                    if (pay.RefundTickets.Count > 0)
                    {
                        PDFDocument.Add(new Paragraph("Refunds:", headerFontBold));

                        // Each refund supplies exactly six cells, so every refund fills one row
                        // and no padding cells are needed.
                        PdfPTable refundTable = CreateTable(new float[] { 15, 15, 15, 15, 15, 15 }, 4, 0, "none");
                        refundTable.DefaultCell.MinimumHeight = 25;
                        refundTable.SetWidths(new float[] { 15, 15, 15, 15, 15, 15 });

                        foreach (PaymentHelper.PaymentRefund refund in pay.RefundTickets)
                        {
                            refundTable.AddCell(new Phrase("Date", headerFontBold));
                            refundTable.AddCell(new Phrase(refund.DateRefunded.ToString(), cellFont));
                            refundTable.AddCell(new Phrase("Value", headerFontBold));
                            refundTable.AddCell(new Phrase(refund.Value, cellFont));
                            refundTable.AddCell(new Phrase("Auth No", headerFontBold));
                            refundTable.AddCell(new Phrase(refund.AuthNo, cellFont));
                        }

                        PDFDocument.Add(refundTable);
                    }
                }
                
                // A trailing blank paragraph, also added when data is empty, so the document
                // always has content when it is closed.
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                string tst = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// An inner class for handing the itextsharp PageEvents
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Uses the writer argument, which belongs to the document being written.
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
