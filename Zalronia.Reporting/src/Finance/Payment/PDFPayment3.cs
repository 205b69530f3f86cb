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
    /// A PDF extended class for the report printout
    /// </summary>
    public class PDFPayment3 : PDFBase
    {
        // Get the PdfWriter for page events
        private PdfWriter pdfWrite;

        // Get the Company Information 
        private CompanyInformation CompanyInfo;
        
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
        public PDFPayment3(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Create the Document Handler
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            // Created before the writer so that PdfWriter.GetInstance can bind the document to
            // this stream; all page content ends up here.
            DocumentMemoryStream = new MemoryStream();

            // Assign the memorystream and Document Writer
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The handler renders each page with the writer it is passed, so it works with
            // whichever writer raised the event.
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
        public MemoryStream GeneratePDF(string reportTitle, List<PaymentHelper.PaymentOut> data, CompanyInformation compInfo)
        {
            PDFBase.ReportTitle = reportTitle;

            // This must be set before GenerateReportData runs, which reads CompanyInfo for the
            // logo and address block.
            this.CompanyInfo = compInfo;

            // Open the Document for writing
            PDFDocument.Open();

            // Create Description
            if (!String.IsNullOrEmpty(PDFBase.ReportDescription))
            {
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
            // Any exception here is rethrown to the caller, so a null compInfo or a bad image
            // fails the report instead of yielding a partial document.
            try
            {
                Font headerFontBold = FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK);
                Font cellFont = FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.NORMAL, BaseColor.BLACK);

                // Add Company Logo
                Image companyHeaderImage = TransalateImageUrlToImage(CompanyInfo.ImgHeaderUrl);

                // Every payment repeats the full company and delivery header; the logo is loaded
                // once above and reused for each payment.
                foreach (PaymentHelper.PaymentOut pay in data)
                {
                    // Three columns at 35/35/30 relative widths: company block, delivery block,
                    // logo.
                    PdfPTable headerTable = CreateTable(new float[] {35f, 35f, 30f}, 4, 0, "none");

                    // Add Company Details
                    string compDetails = CompanyInfo.Name;
                    // Empty parts are skipped so no blank lines appear; each part starts a new
                    // line with a carriage return.
                    if (!String.IsNullOrEmpty(CompanyInfo.Address1)) compDetails += "\r" + CompanyInfo.Address1;
                    if (!String.IsNullOrEmpty(CompanyInfo.Address2)) compDetails += "\r" + CompanyInfo.Address2;
                    if (!String.IsNullOrEmpty(CompanyInfo.Address3)) compDetails += "\r" + CompanyInfo.Address3;
                    if (!String.IsNullOrEmpty(CompanyInfo.Postcode)) compDetails += "\r" + CompanyInfo.Postcode;
                    // A double carriage return leaves a blank line between the address and the
                    // contact and registration details.
                    if (!String.IsNullOrEmpty(CompanyInfo.Phone)) compDetails += "\r\rTel: " + CompanyInfo.Phone;
                    if (!String.IsNullOrEmpty(CompanyInfo.Fax)) compDetails += "\rFax: " + CompanyInfo.Fax;
                    if (!String.IsNullOrEmpty(CompanyInfo.LicenceNo)) compDetails += "\r\rMerchant ID: " + CompanyInfo.LicenceNo;
                    if (!String.IsNullOrEmpty(CompanyInfo.VatNo)) compDetails += "\rVAT No: " + CompanyInfo.VatNo;

                    // The trailing line breaks add spacing below the company block.
                    headerTable.AddCell(new Phrase(compDetails + "\r\r", cellFont));
                    
                    // Add Invoice / Delivery Details
                    string deliveryInformation = "";
                    // The text starts with a line break, so the delivery block sits one line lower
                    // than the company name. With no delivery fields the cell is left empty.
                    if (!String.IsNullOrEmpty(pay.DeliveryAddressName)) deliveryInformation += "\r" + pay.DeliveryAddressName;
                    if (!String.IsNullOrEmpty(pay.DeliveryAddressLine1)) deliveryInformation += "\r" + pay.DeliveryAddressLine1;
                    if (!String.IsNullOrEmpty(pay.DeliveryAddressLine2)) deliveryInformation += "\r" + pay.DeliveryAddressLine2;
                    if (!String.IsNullOrEmpty(pay.DeliveryAddressLine3)) deliveryInformation += "\r" + pay.DeliveryAddressLine3;
                    if (!String.IsNullOrEmpty(pay.DeliveryAddressTown)) deliveryInformation += "\r" + pay.DeliveryAddressTown;
                    if (!String.IsNullOrEmpty(pay.DeliveryAddressPostcode)) deliveryInformation += "\r" + pay.DeliveryAddressPostcode;

                    headerTable.AddCell(new Phrase(deliveryInformation, cellFont));
                    
                    // The third cell holds the logo and completes the single header row.
                    headerTable.AddCell(companyHeaderImage);
                    
                    PDFDocument.Add(headerTable);


                    // Six equal width columns hold three label and value pairs per row, so each
                    // row takes 6 cells.
                    PdfPTable table = CreateTable(new float[] { 15, 15, 15, 15, 15, 15 }, 4, 0, "none");
                    table.DefaultCell.MinimumHeight = 25;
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
                    
                    // Either branch adds two cells, so the table always totals 24 cells, four full
                    // rows of six.
                    if (!String.IsNullOrEmpty(pay.TicketNo))
                    {
                        table.AddCell(new Phrase("Ticket No", headerFontBold));
                        table.AddCell(new Phrase(pay.TicketNo, cellFont));
                    }
                    else
                    {
                        table.AddCell(new Phrase("", headerFontBold));
                        table.AddCell(new Phrase("", cellFont));
                    }
                    PDFDocument.Add(table);

                    // Throws if RefundTickets is null; the exception is rethrown below to the
                    // caller.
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
                // Uses the writer argument, so each report draws its header with its own writer.
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
