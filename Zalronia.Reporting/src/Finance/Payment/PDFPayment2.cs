/*
 * Renders an in-memory A4 PDF of payments, one block per payment. Each block has a three-cell
 * header with the company details (including the VAT number when set), the delivery address and a
 * header image. Below it come a six-column grid of labelled payment fields and, when the payment
 * has refunds, a refund grid. The constructor binds the document to a memory stream through a PDF
 * writer and registers page events for the header and footer. GeneratePDF stores the title and
 * company, opens the document, adds the optional description, calls GenerateReportData and closes
 * the document before handing back the stream.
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
    public class PDFPayment2 : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        /// <summary>
        /// The constructor creates this writer against PDFDocument and DocumentMemoryStream. It
        /// carries the page event handler and decides whether closing the document also closes the
        /// stream.
        /// </summary>
        private PdfWriter pdfWrite;
        public string ReportDataHeader { get; set; }
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// GeneratePDF sets this before GenerateReportData reads it; it is null until then.
        /// </summary>
        CompanyInformation CompanyInfo;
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

        public PDFPayment2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // The same flag is kept on the report and on the writer, so GeneratePDF can tell
            // whether the stream is still usable after the document is closed.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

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
            // Closing the document writes the end of the PDF, so it must come first. A stream that
            // is still open is rewound so a reader starts at the first byte. A closed MemoryStream
            // would throw on setting Position, so it is left alone.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }


        /// <summary>
        /// Walks the payments in list order. The catch reads the message and rethrows with throw;,
        /// which keeps the original stack trace. GeneratePDF then exits without closing the
        /// document.
        /// </summary>
        void GenerateReportData(List<PaymentHelper.PaymentOut> data)
        {
            try
            {
                var headerFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
                var cellFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);

                var picOfHeader = TransalateImageUrlToImage(CompanyInfo.ImgHeaderUrl);
                foreach (var p in data)
                {
                    // One row of three cells at relative widths 35:35:30: company text, delivery
                    // address and header image.
                    PdfPTable table = CreateTable(new float[] { 35, 35, 30 }, 4, 0, "none");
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
                    // The VAT number follows the merchant ID after a blank line, and each is left
                    // out when empty. Example: Name "A" and VatNo "V" with nothing else give
                    // "A\r\rVat No: V", and "\r\r" is appended when the cell is built.
                    if (!string.IsNullOrEmpty(CompanyInfo.VatNo))
                        str += "\r\rVat No: " + CompanyInfo.VatNo;                    
                    table.AddCell(new Phrase(str + "\r\r", cellFont));

                    // Each present part is preceded by a return, so the address text begins with
                    // an empty line. When every part is empty, the empty cell is still added so
                    // the row keeps its three cells.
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

                    // Twelve label/value pairs give 24 cells in six columns, which is four rows of
                    // three fields each.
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

                    // Two empty cells stand in for a missing ticket number so the final row still
                    // has six cells; PdfPTable leaves an unfilled row out of the output.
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

                    // This throws if RefundTickets is null. Each refund adds a full row of six
                    // cells (Date, Value and Auth No pairs), so no partial row is lost at the end
                    // of the grid.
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
                // Gives the document content even when the payment list is empty and no
                // description was added, so closing it has something to write.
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
