/*
 * Builds an A4 payment report PDF in memory from a list of payments and company details. The
 * constructor wires a document, a memory stream and a PDF writer together and attaches page events
 * that draw the header and footer. GeneratePDF stores the title and company, opens the document,
 * adds an optional description, lets GenerateReportData lay out the payments, then closes the
 * document and returns the stream. For each payment the body is a company/delivery/image table, a
 * grid of labelled payment fields and, when refunds exist, a refund grid.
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
    public class PDFPayment1 : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        private PdfWriter pdfWrite;
        public string ReportDataHeader { get; set; }
        BaseColor textColor = BaseColor.BLACK;
        CompanyInformation CompanyInfo;
        /// <summary>
        /// iText calls OnStartPage as each page begins and OnEndPage as it finishes, so the header
        /// and footer appear on every page, including pages made when a table breaks across a page.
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
        /// The margins arrive as left, top, right, bottom, but iText's Document constructor takes
        /// left, right, top, bottom, so the next line reorders them. closeWriterOpen goes to both
        /// CloseStream and the writer's own flag; when true, closing the document also closes the
        /// memory stream.
        /// </summary>
        public PDFPayment1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// The title and company are stored before the document is opened, so they are in place
        /// before any content is added. The document must be closed before the stream is returned,
        /// because closing writes the end of the PDF. When CloseStream is false the stream is still
        /// open and is rewound to position 0 so the caller reads from the start. When it is true
        /// the stream is already closed, and setting Position on a closed MemoryStream throws.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PaymentHelper.PaymentOut> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            CompanyInfo = compInfo;
            PDFDocument.Open();
            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
            }
            GenerateReportData(data);
            PDFDocument.Close();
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

                // The header image is loaded once, and the same object is added to every payment's
                // header table.
                var picOfHeader = TransalateImageUrlToImage(CompanyInfo.ImgHeaderUrl);
                foreach (var p in data)
                {
                    PdfPTable table = CreateTable(new float[] { 35, 35, 30 }, 4, 0, "none");
                    // Company lines are joined with carriage returns, and empty entries are
                    // skipped. Phone and merchant ID each get a blank line before them. Example:
                    // Name "A", Address1 "B" and Phone "1" give "A\rB\r\rTel: 1", and two more
                    // returns are added when the cell is made.
                    var str = CompanyInfo.Name;
                    if (!string.IsNullOrEmpty(CompanyInfo.Address1))
                        str += "\r" + CompanyInfo.Address1;
                    if (!string.IsNullOrEmpty(CompanyInfo.Address2))
                        str += "\r" + CompanyInfo.Address2;
                    if (!string.IsNullOrEmpty(CompanyInfo.Address3))
                        str += "\r" + CompanyInfo.Address3;
                    if (!string.IsNullOrEmpty(CompanyInfo.Postcode))
                        str += "\r" + CompanyInfo.Postcode;
                    if (!string.IsNullOrEmpty(CompanyInfo.Phone))
                        str += "\r\rTel: " + CompanyInfo.Phone;
                    if (!string.IsNullOrEmpty(CompanyInfo.Fax))
                        str += "\rFax: " + CompanyInfo.Fax;
                    if (!string.IsNullOrEmpty(CompanyInfo.LicenceNo))
                        str += "\r\rMerchant ID: " + CompanyInfo.LicenceNo;                  
                    table.AddCell(new Phrase(str + "\r\r", cellFont));

                    string deliveryStr = "";

                    if (!string.IsNullOrEmpty(p.DeliveryAddressName))
                        deliveryStr += "\r" + p.DeliveryAddressName;
                    if (!string.IsNullOrEmpty(p.DeliveryAddressLine1))
                        deliveryStr += "\r" + p.DeliveryAddressLine1;
                    if (!string.IsNullOrEmpty(p.DeliveryAddressLine2))
                        deliveryStr += "\r" + p.DeliveryAddressLine2;
                    if (!string.IsNullOrEmpty(p.DeliveryAddressLine3))
                        deliveryStr += "\r" + p.DeliveryAddressLine3;
                    if (!string.IsNullOrEmpty(p.DeliveryAddressTown))
                        deliveryStr += "\r" + p.DeliveryAddressTown;
                    if (!string.IsNullOrEmpty(p.DeliveryAddressPostcode))
                        deliveryStr += "\r" + p.DeliveryAddressPostcode;
                    table.AddCell(new Phrase(deliveryStr, cellFont));
                    table.AddCell(picOfHeader);
                    PDFDocument.Add(table);

                    // Six equal columns. Each field adds a label cell and a value cell, so three
                    // fields fill a row and the twelve fields fill four rows.
                    PdfPTable table1 = CreateTable(new float[] { 15, 15, 15, 15, 15, 15 }, 4, 0, "none");
                    table1.DefaultCell.MinimumHeight = 25;
                    table1.SetWidths(new float[] { 15, 15, 15, 15, 15, 15 });
                    table1.AddCell(new Phrase("Payment Type", headerFont));
                    table1.AddCell(new Phrase(p.Type, cellFont));
                  
                    table1.AddCell(new Phrase("Date", headerFont));
                    table1.AddCell(new Phrase(p.DateCalender, cellFont));

                    table1.AddCell(new Phrase("Value", headerFont));
                    table1.AddCell(new Phrase(p.Value, cellFont));
                    
                    table1.AddCell(new Phrase("Name", headerFont));
                    table1.AddCell(new Phrase(p.Name, cellFont));

                    table1.AddCell(new Phrase("Credit Card Auth No", headerFont));
                    table1.AddCell(new Phrase(p.AuthNo, cellFont));

                    table1.AddCell(new Phrase("Credit Card Last 4", headerFont));
                    table1.AddCell(new Phrase(p.CreditCardNo, cellFont));

                    table1.AddCell(new Phrase("Account", headerFont));
                    table1.AddCell(new Phrase(p.Account, cellFont));

                    table1.AddCell(new Phrase("Ref", headerFont));
                    table1.AddCell(new Phrase(p.Reference, cellFont));

                    table1.AddCell(new Phrase("Payment Id", headerFont));
                    table1.AddCell(new Phrase(p.Id.ToString(), cellFont));

                    table1.AddCell(new Phrase("Taken", headerFont));
                    table1.AddCell(new Phrase(p.Taken.ToString(), cellFont));

                    table1.AddCell(new Phrase("Taken By", headerFont));
                    table1.AddCell(new Phrase(p.TakenBy, cellFont));

                    // With no ticket number, two empty cells go in instead, so the count stays at
                    // 24. PdfPTable renders a row only once all its cells are filled, so without
                    // these the last row (Taken, Taken By) would be dropped.
                    if (!string.IsNullOrEmpty(p.TicketNo))
                    {
                        table1.AddCell(new Phrase("Ticket No", headerFont));
                        table1.AddCell(new Phrase(p.TicketNo, cellFont));
                    }
                    else
                    {
                        table1.AddCell(new Phrase("", headerFont));
                        table1.AddCell(new Phrase("", cellFont));
                    }

                    PDFDocument.Add(table1);                                  

                    if (p.RefundTickets.Count > 0)
                    {
                        PDFDocument.Add(new Paragraph("Refunds:", headerFont));
                        PdfPTable table2 = CreateTable(new float[] { 15, 15, 15, 15, 15, 15 }, 4, 0, "none");
                        table2.DefaultCell.MinimumHeight = 25;
                        table2.SetWidths(new float[] { 15, 15, 15, 15, 15, 15 });
                        foreach (var r in p.RefundTickets)
                        {                            
                            table2.AddCell(new Phrase("Date", headerFont));
                            table2.AddCell(new Phrase(r.DateRefunded.ToString(), cellFont));

                            table2.AddCell(new Phrase("Value", headerFont));
                            table2.AddCell(new Phrase(r.Value, cellFont));

                            table2.AddCell(new Phrase("Auth No", headerFont));
                            table2.AddCell(new Phrase(r.AuthNo, cellFont));                            
                        }                        
                        PDFDocument.Add(table2);
                    }
                }
                // This is added after all payments, so even when data is empty and there is no
                // description, the document has content when it is closed.
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                var m = ex.Message;
                throw;
            }
        }

    }
}
