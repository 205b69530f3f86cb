/*
 * Produces a portrait A4 PDF with one payment receipt per entry in the list, written to an
 * in-memory stream. GeneratePDF stores the company details and writes the optional description. It
 * then hands the list to GenerateReportData, which builds each receipt from three parts. A
 * three-cell header holds the company address, the delivery address and the logo. A six-column
 * grid holds the payment fields as label and value pairs. A refunds table is added when the
 * payment has refunds. Unlike the credit-control reports, no parameters or graph are written.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Image = iTextSharp.text.Image;
using FenbeNia;

namespace Zalronia.Reporting.Finance.Payment
{
    public class PDFPayment29 : PDFBase
    {

        /// <summary>
        /// This receipt's own writer; the page header uses the writer passed to the page event.
        /// </summary>
        PdfWriter pdfWrite;
        /// <summary>
        /// Set by GeneratePDF and read by GenerateReportData, so it must be assigned before the
        /// data is generated.
        /// </summary>
        private CompanyInformation CompanyInfo;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Margins are reordered to the Document constructor's left, right, top, bottom on a
        /// portrait page.
        /// </summary>
        public PDFPayment29(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, (float)paddingLeft, (float)paddingRight, (float)paddingTop, (float)paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// compInfo must not be null, since its fields are read for every receipt; the method opens
        /// and closes the document, so it runs once per instance.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<FenbeNia.Finance.Payment.PaymentHelper.PaymentOut> data, CompanyInformation compInfo)
        {
            PDFBase.ReportTitle = reportTitle;
            CompanyInfo = compInfo;
            PDFDocument.Open();
            if (!string.IsNullOrEmpty(PDFBase.ReportDescription))
            {
                PDFDocument.Add(new Paragraph(PDFBase.ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));

            }

            GenerateReportData(data);
            PDFDocument.Close();
            // A closed MemoryStream would throw on repositioning, so the rewind happens only when
            // it is still open.
            if (!CloseStream)
            {
                // Set the MemoryStream's starting pointer to the start of the stream
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }





        /// <summary>
        /// The logo image is loaded once and reused in every payment's header. Any exception is
        /// passed on to the caller, so a failure partway does not return a truncated PDF.
        /// </summary>
        private void GenerateReportData(List<FenbeNia.Finance.Payment.PaymentHelper.PaymentOut> data)
        {
            //generate report rows ect
            try
            {
                Font titleStyle = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
                Font textFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);

                Image imgHeader = TransalateImageUrlToImage(CompanyInfo.ImgHeaderUrl);

                foreach (var dataRow in data)
                {


                    // Three cells make one row: company address, delivery address, logo.
                    PdfPTable headerTable = CreateTable(new float[] { 35f, 35f, 30f }, 4f, 0f, "none");
                    
                    // Empty parts are skipped, so no blank lines appear. For example, Name "N",
                    // Address1 "A1", Postcode "P" and Phone "T" give "N\rA1\rP\r\rTel: T", with
                    // the extra \r before Tel leaving a gap.
                    string invoiceAddress = CompanyInfo.Name;
                    if (!String.IsNullOrEmpty(CompanyInfo.Address1))
                        invoiceAddress += "\r" + CompanyInfo.Address1;
                    if (!String.IsNullOrEmpty(CompanyInfo.Address2))
                        invoiceAddress += "\r" + CompanyInfo.Address2;
                    if (!String.IsNullOrEmpty(CompanyInfo.Address3))
                        invoiceAddress += "\r" + CompanyInfo.Address3;
                    if (!String.IsNullOrEmpty(CompanyInfo.Postcode))
                        invoiceAddress += "\r" + CompanyInfo.Postcode;
                    if (!String.IsNullOrEmpty(CompanyInfo.Phone))
                        invoiceAddress += "\r\rTel: " + CompanyInfo.Phone;
                    if (!String.IsNullOrEmpty(CompanyInfo.Fax))
                        invoiceAddress += "\rFax: " + CompanyInfo.Fax;
                    
                    // The trailing line breaks add space under the company block.
                    headerTable.AddCell(new Phrase(invoiceAddress+"\r\r", textFont));

                    // Every part, including the first, is prefixed with \r, so a non-empty
                    // delivery block starts one line lower than the company block. If all parts
                    // are empty, the cell is blank but still added, so the logo stays third.
                    string deliveryAddress = "";
                    if (!String.IsNullOrEmpty(dataRow.DeliveryAddressName))
                        deliveryAddress += "\r" + dataRow.DeliveryAddressName;
                    if (!String.IsNullOrEmpty(dataRow.DeliveryAddressLine1))
                        deliveryAddress += "\r" + dataRow.DeliveryAddressLine1;
                    if (!String.IsNullOrEmpty(dataRow.DeliveryAddressLine2))
                        deliveryAddress += "\r" + dataRow.DeliveryAddressLine2;
                    if (!String.IsNullOrEmpty(dataRow.DeliveryAddressLine3))
                        deliveryAddress += "\r" + dataRow.DeliveryAddressLine3;
                    if (!String.IsNullOrEmpty(dataRow.DeliveryAddressTown))
                        deliveryAddress += "\r" + dataRow.DeliveryAddressTown;
                    if (!String.IsNullOrEmpty(dataRow.DeliveryAddressPostcode))
                        deliveryAddress += "\r" + dataRow.DeliveryAddressPostcode;

                    headerTable.AddCell(new Phrase(deliveryAddress, textFont));
                    
                    // The logo is the third cell and completes the header row.
                    headerTable.AddCell(imgHeader);
                    // The blank paragraph before each header separates one receipt from the
                    // previous one.
                    PDFDocument.Add(new Paragraph(" "));


                    PDFDocument.Add(headerTable);
                    // Six columns holding three label and value pairs per row; each cell is at
                    // least 25 points tall.
                    PdfPTable datatable = CreateTable(new float[] { 15f, 15f, 15f, 15f, 15f, 15f }, 4f, 0f, "none");
                    datatable.DefaultCell.MinimumHeight = 25;
                    datatable.SetWidths(new float[] { 15f, 15f, 15f, 15f, 15f, 15f });
                    // The pairs fill four rows: type, date, value; name, auth number, card digits;
                    // account, reference, id; taken, taken by, ticket.
                    datatable.AddCell(new Phrase("Payment Type", titleStyle));
                    datatable.AddCell(new Phrase(dataRow.Type, textFont));
                    datatable.AddCell(new Phrase("Date", titleStyle));
                    datatable.AddCell(new Phrase(dataRow.DateCalender, textFont));
                    datatable.AddCell(new Phrase("Value", titleStyle));
                    datatable.AddCell(new Phrase(dataRow.Value, textFont));
                    
                    datatable.AddCell(new Phrase("Name", titleStyle));
                    datatable.AddCell(new Phrase(dataRow.Name, textFont));
                    datatable.AddCell(new Phrase("Credit Card Auth No", titleStyle));
                    datatable.AddCell(new Phrase(dataRow.AuthNo, textFont));
                    datatable.AddCell(new Phrase("Credit Card Last 4", titleStyle));
                    datatable.AddCell(new Phrase(dataRow.CreditCardNo, textFont));

                    datatable.AddCell(new Phrase("Account", titleStyle));
                    datatable.AddCell(new Phrase(dataRow.Account, textFont));
                    datatable.AddCell(new Phrase("Ref", titleStyle));
                    datatable.AddCell(new Phrase(dataRow.Reference, textFont));
                    datatable.AddCell(new Phrase("Payment Id", titleStyle));
                    datatable.AddCell(new Phrase(dataRow.Id.ToString(), textFont));

                    datatable.AddCell(new Phrase("Taken", titleStyle));
                    datatable.AddCell(new Phrase(dataRow.Taken.ToString(), textFont));
                    datatable.AddCell(new Phrase("Taken By", titleStyle));
                    datatable.AddCell(new Phrase(dataRow.TakenBy, textFont));
                    // Without a ticket number an empty pair is added, keeping the fourth row at
                    // six cells. iTextSharp does not print an incomplete final row.
                    if (!string.IsNullOrEmpty(dataRow.TicketNo))
                    {
                        datatable.AddCell(new Phrase("Ticket No", titleStyle));
                        datatable.AddCell(new Phrase(dataRow.TicketNo, textFont));
                    }
                    else {
                        datatable.AddCell(new Phrase("", titleStyle));
                        datatable.AddCell(new Phrase("", textFont));
                    }

                    


                    PDFDocument.Add(datatable);
                    // The refunds heading and table appear only when the payment has refunds.
                    if (dataRow.RefundTickets.Count > 0) {
                        PDFDocument.Add(new Paragraph("Refunds:", titleStyle));
                        PdfPTable refundtable = CreateTable(new float[] { 15f, 15f, 15f, 15f, 15f, 15f }, 4f, 0f, "none");
                        refundtable.DefaultCell.MinimumHeight = 25;
                        refundtable.SetWidths(new float[] { 15f, 15f, 15f, 15f, 15f, 15f });
                        // Each refund adds exactly six cells, so it fills one row of date, value
                        // and auth number pairs.
                        foreach (var refund in dataRow.RefundTickets) {
                            refundtable.AddCell(new Phrase("Date", titleStyle));
                            refundtable.AddCell(new Phrase(refund.DateRefunded.ToString(), textFont));
                            refundtable.AddCell(new Phrase("Value", titleStyle));
                            refundtable.AddCell(new Phrase(refund.Value, textFont));
                            refundtable.AddCell(new Phrase("Auth No", titleStyle));
                            refundtable.AddCell(new Phrase(refund.AuthNo, textFont));
                        }
                        PDFDocument.Add(refundtable);
                    }
                }
                // A single blank paragraph follows the last receipt; an empty list produces only
                // this and the optional description.
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                throw;
            }


        }


        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// The header is drawn as each page starts and the footer as it ends, through static
            /// PDFBase methods, since itsEvents has no receipt instance.
            /// </summary>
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
