/*
 * Renders payment records into an in-memory A4 PDF where each payment opens with one row holding
 * the company details, the delivery address and a logo, followed by a details table and any
 * refunds. The constructor binds the writer to the document and stream and attaches itsEvents for
 * the shared page header and footer. Company details arrive through GeneratePDF, which stores them
 * for GenerateReportData, opens the document, appends the payment blocks, closes it and returns
 * the stream.
 */
using System;
using System.Collections.Generic;
using FenbeNia;
using Zalronia.DataBase;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Common = FenbeNia;

namespace Zalronia.Reporting.Finance.Payment
{
    public class PDFPayment31 : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        private BaseColor textColor = BaseColor.BLACK;

        private PdfWriter pdfWrite = null;
        /// <summary>
        /// Set by GeneratePDF before GenerateReportData reads it; a null value throws there at the
        /// first property access.
        /// </summary>
        private CompanyInformation CompanyInfo;

        public PDFPayment31(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes margins as left, right, top, bottom, so the padding arguments are
            // passed in that order.
            PDFDocument = new Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();

            // When true, the writer closes the memory stream with the document; when false,
            // GeneratePDF rewinds the open stream for the caller.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<Common.Finance.Payment.PaymentHelper.PaymentOut> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            CompanyInfo = compInfo;

            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));

            GenerateReportData(data);

            // Close finishes the last page, firing its OnEndPage, and writes the finished PDF into
            // the stream.
            PDFDocument.Close();

            // Setting Position on a closed MemoryStream throws, so the rewind happens only when
            // the stream was left open; a closed one still gives its bytes through ToArray.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }


        /// <summary>
        /// For each payment in input order, adds an info row, a four-row details table and, when
        /// refunds exist, a refunds table; iText starts new pages as they fill.
        /// </summary>
        private void GenerateReportData(List<Common.Finance.Payment.PaymentHelper.PaymentOut> data)
        {
            try
            {
                Font fontBold = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
                Font fontNormal = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);
                // Loaded once; the same image goes into every payment's info row.
                Image img = TransalateImageUrlToImage(CompanyInfo.ImgHeaderUrl);

                foreach (Common.Finance.Payment.PaymentHelper.PaymentOut c in data)
                {
                    // Relative widths 35, 35, 30; the three cells added below fill exactly one
                    // row.
                    PdfPTable infoTable = CreateTable(new float[] { 35f, 35f, 30f }, 4f, 0f);

                    // Non-empty fields are joined by carriage returns, with a double return before
                    // the phone and merchant groups; Name A, Address1 B and Phone 1 give
                    // A\rB\r\rTel: 1.
                    string comp = CompanyInfo.Name;
                    if (!string.IsNullOrEmpty(CompanyInfo.Address1)) comp += "\r" + CompanyInfo.Address1;
                    if (!string.IsNullOrEmpty(CompanyInfo.Address2)) comp += "\r" + CompanyInfo.Address2;
                    if (!string.IsNullOrEmpty(CompanyInfo.Address3)) comp += "\r" + CompanyInfo.Address3;
                    if (!string.IsNullOrEmpty(CompanyInfo.Postcode)) comp += "\r" + CompanyInfo.Postcode;

                    if (!string.IsNullOrEmpty(CompanyInfo.Phone)) comp += "\r\rTel: " + CompanyInfo.Phone;
                    if (!string.IsNullOrEmpty(CompanyInfo.Fax)) comp += "\rFax: " + CompanyInfo.Fax;

                    if (!string.IsNullOrEmpty(CompanyInfo.LicenceNo)) comp += "\r\rMerchant ID: " + CompanyInfo.LicenceNo;
                    if (!string.IsNullOrEmpty(CompanyInfo.VatNo)) comp += "\rVAT No: " + CompanyInfo.VatNo;

                    infoTable.AddCell(new Phrase(comp + "\r\r", fontNormal));

                    // Every non-empty part gets a leading return, so the block starts with an
                    // empty line; name X and town Y give \rX\rY, and all-empty fields leave the
                    // cell blank.
                    string cust = "";
                    if (!string.IsNullOrEmpty(c.DeliveryAddressName)) cust += "\r" + c.DeliveryAddressName;
                    if (!string.IsNullOrEmpty(c.DeliveryAddressLine1)) cust += "\r" + c.DeliveryAddressLine1;
                    if (!string.IsNullOrEmpty(c.DeliveryAddressLine2)) cust += "\r" + c.DeliveryAddressLine2;
                    if (!string.IsNullOrEmpty(c.DeliveryAddressLine3)) cust += "\r" + c.DeliveryAddressLine3;
                    if (!string.IsNullOrEmpty(c.DeliveryAddressTown)) cust += "\r" + c.DeliveryAddressTown;
                    if (!string.IsNullOrEmpty(c.DeliveryAddressPostcode)) cust += "\r" + c.DeliveryAddressPostcode;

                    infoTable.AddCell(new Phrase(cust, fontNormal));
                    infoTable.AddCell(img);

                    PDFDocument.Add(infoTable);

                    // Six equal columns hold three label-value pairs per row, and eleven fixed
                    // pairs plus the ticket pair below make 24 cells, four full rows.
                    PdfPTable payTable = CreateTable(new float[] { 15f, 15f, 15f, 15f, 15f, 15f }, 4f, 0f);
                    payTable.DefaultCell.MinimumHeight = 25F;
                    payTable.SetWidths(new float[] { 15f, 15f, 15f, 15f, 15f, 15f });

                    payTable.AddCell(new Phrase("Payment Type", fontBold));
                    payTable.AddCell(new Phrase(c.Type, fontNormal));

                    payTable.AddCell(new Phrase("Date", fontBold));
                    payTable.AddCell(new Phrase(c.DateCalender, fontNormal));

                    payTable.AddCell(new Phrase("Value", fontBold));
                    payTable.AddCell(new Phrase(c.Value, fontNormal));

                    payTable.AddCell(new Phrase("Name", fontBold));
                    payTable.AddCell(new Phrase(c.Name, fontNormal));

                    payTable.AddCell(new Phrase("Credit Card Auth No", fontBold));
                    payTable.AddCell(new Phrase(c.AuthNo, fontNormal));

                    payTable.AddCell(new Phrase("Credit Card Last 4", fontBold));
                    payTable.AddCell(new Phrase(c.CreditCardNo, fontNormal));

                    payTable.AddCell(new Phrase("Account", fontBold));
                    payTable.AddCell(new Phrase(c.Account, fontNormal));

                    payTable.AddCell(new Phrase("Ref", fontBold));
                    payTable.AddCell(new Phrase(c.Reference, fontNormal));

                    payTable.AddCell(new Phrase("Payment Id", fontBold));
                    payTable.AddCell(new Phrase(c.Id.ToString(), fontNormal));

                    payTable.AddCell(new Phrase("Taken", fontBold));
                    payTable.AddCell(new Phrase(c.Taken.ToString(), fontNormal));

                    payTable.AddCell(new Phrase("Taken By", fontBold));
                    payTable.AddCell(new Phrase(c.TakenBy, fontNormal));

                    // Both branches add one pair, so the count stays at 24; iText drops an
                    // unfinished last row, which would hide Taken By.
                    if (!string.IsNullOrEmpty(c.TicketNo))
                    {
                        payTable.AddCell(new Phrase("Ticket No", fontBold));
                        payTable.AddCell(new Phrase(c.TicketNo, fontNormal));
                    }
                    else
                    {
                        payTable.AddCell(new Phrase("", fontBold));
                        payTable.AddCell(new Phrase("", fontNormal));
                    }

                    PDFDocument.Add(payTable);

                    // With no refunds, neither the heading nor the table is added.
                    if (c.RefundTickets.Count > 0)
                    {
                        PDFDocument.Add(new Paragraph("Refunds:", fontBold));

                        PdfPTable refundTable = CreateTable(new float[] { 15f, 15f, 15f, 15f, 15f, 15f }, 4f, 0f);
                        refundTable.DefaultCell.MinimumHeight = 25f;
                        refundTable.SetWidths(new float[] { 15f, 15f, 15f, 15f, 15f, 15f });

                        // Each refund adds six cells, exactly one row, so the table never ends on
                        // a partial row.
                        foreach (Common.Finance.Payment.PaymentHelper.PaymentRefund r in c.RefundTickets)
                        {
                            refundTable.AddCell(new Phrase("Date", fontBold));
                            refundTable.AddCell(new Phrase(r.DateRefunded.ToString(), fontNormal));

                            refundTable.AddCell(new Phrase("Value", fontBold));
                            refundTable.AddCell(new Phrase(r.Value, fontNormal));

                            refundTable.AddCell(new Phrase("Auth No", fontBold));
                            refundTable.AddCell(new Phrase(r.AuthNo, fontNormal));
                        }

                        PDFDocument.Add(refundTable);
                    }
                }

                // Guarantees one element for an empty list with no description; closing an iText
                // document that has no pages throws.
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception objException)
            {
                string e = objException.Message;
                // throw; keeps the original stack trace.
                throw;
            }
        }



        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// RenderHeader and RenderFooter are called without an instance from a class that
            /// doesn't derive from PDFBase, so they resolve as static members reached through the
            /// enclosing class.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // The writer argument belongs to the document being rendered.
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
    }
}
