/*
 * Renders a list of payment records into an A4 PDF held in memory, adding a letterhead when the
 * email flag is set. The constructor binds a PdfWriter to the document and stream and attaches
 * itsEvents, whose page hooks call the shared header and footer renderers on every page.
 * GeneratePDF stores the title and company details, opens the document, lets GenerateReportData
 * append one block of tables per payment, then closes it and returns the stream, so one instance
 * yields one PDF.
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
    public class PDFPayment20 : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        private BaseColor textColor = BaseColor.BLACK;

        private PdfWriter pdfWrite = null;
        private CompanyInformation CompanyInfo;
        /// <summary>
        /// Header image, loaded in GenerateReportData only when Email is set; while it is null,
        /// each letterhead table gets an empty cell in its place.
        /// </summary>
        private Image hi = null;
        /// <summary>
        /// Fixed at construction; when true, every payment gets a logo-and-address table, and two
        /// text lines are drawn once at the foot of the page that is current when rendering starts.
        /// </summary>
        private bool Email;

        public PDFPayment20(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, bool email)
        {
            PDFDocument = new Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            Email = email;

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();

            // When true, the writer closes the memory stream along with the document; when false,
            // the stream stays open and GeneratePDF rewinds it for the caller.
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
        /// For each payment in input order, adds an optional letterhead table, a four-row details
        /// table and, when refunds exist, a refunds table; iText starts new pages as they fill.
        /// </summary>
        private void GenerateReportData(List<Common.Finance.Payment.PaymentHelper.PaymentOut> data)
        {
            try
            {
                Font fontBold = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
                Font fontNormal = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);

                Font adFont = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize + 3, Font.BOLD, new BaseColor(0, 204, 51));

                if (Email)
                {
                    hi = TransalateImageUrlToImage(CompanyInfo.ImgHeaderUrl);

                    // DirectContent draws at absolute coordinates, outside the flowing text, with
                    // the origin at the bottom-left corner, so y values of 30 to 60 sit near the
                    // page foot; later pages don't repeat these lines.
                    PdfContentByte content = pdfWrite.DirectContent;
                    iTextSharp.text.pdf.ColumnText ctAbove = new iTextSharp.text.pdf.ColumnText(content);

                    Phrase phTop = new Phrase("PLANT HIRE      •      SKIP HIRE      •      DEMOLITION      •      RECYCLING", adFont);
                    // Rectangle from x 30, y 45 to x 575, y 60 with 10pt leading, centred; Go lays
                    // the phrase out into it.
                    ctAbove.SetSimpleColumn(phTop, 30, 45, 575, 60, 10, Element.ALIGN_CENTER);
                    ctAbove.Go();

                    ctAbove = new iTextSharp.text.pdf.ColumnText(content);
                    Phrase g = new Phrase("VAT Registration No. 000 0000 00                                                "
                        + "Directors: J. Doe, A. N. Other                                                "
                        + "Company Registration No. 000000", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.DARK_GRAY));
                    ctAbove.SetSimpleColumn(g, 20, 30, 575, 40, 10, Element.ALIGN_CENTER);
                    ctAbove.Go();
                }

                foreach (Common.Finance.Payment.PaymentHelper.PaymentOut c in data)
                {
                    //image & comp info
                    if (Email)
                    {
                        PdfPTable imageTable = CreateTable(new float[] { 35f, 35f }, 4f, 0f);

                        if (hi != null)
                            imageTable.AddCell(hi);
                        else
                            imageTable.AddCell("");

                        // The default alignment applies only to cells added after this line, so
                        // the company text is right-aligned but the logo cell isn't.
                        imageTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                        // Non-empty fields are joined by carriage returns, and a double return
                        // opens a gap before the phone and merchant groups; Name A, Address1 B and
                        // Phone 1 give A\rB\r\rTel: 1.
                        string comp = CompanyInfo.Name;
                        if (!string.IsNullOrEmpty(CompanyInfo.Address1)) comp += "\r" + CompanyInfo.Address1;
                        if (!string.IsNullOrEmpty(CompanyInfo.Address2)) comp += "\r" + CompanyInfo.Address2;
                        if (!string.IsNullOrEmpty(CompanyInfo.Address3)) comp += "\r" + CompanyInfo.Address3;
                        if (!string.IsNullOrEmpty(CompanyInfo.Postcode)) comp += "\r" + CompanyInfo.Postcode;

                        if (!string.IsNullOrEmpty(CompanyInfo.Phone)) comp += "\r\rTel: " + CompanyInfo.Phone;
                        if (!string.IsNullOrEmpty(CompanyInfo.Fax)) comp += "\rFax: " + CompanyInfo.Fax;

                        if (!string.IsNullOrEmpty(CompanyInfo.LicenceNo)) comp += "\r\rMerchant ID: " + CompanyInfo.LicenceNo;
                        if (!string.IsNullOrEmpty(CompanyInfo.VatNo)) comp += "\rVAT No: " + CompanyInfo.VatNo;

                        imageTable.AddCell(new Phrase(comp + "\r\r", fontNormal));

                        PDFDocument.Add(imageTable);
                    }

                    // Six equal columns hold three label-value pairs per row; eleven pairs plus
                    // the empty pair at the end make 24 cells, exactly four rows, and iText leaves
                    // out an unfinished last row, so that padding keeps Taken By visible.
                    PdfPTable payTable = CreateTable(new float[] { 15f, 15f, 15f, 15f, 15f, 15f }, 4f, 0f);
                    // Cells copy the default cell's settings when added, so the minimum height is
                    // set before any AddCell.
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

                    payTable.AddCell(new Phrase("", fontBold));
                    payTable.AddCell(new Phrase("", fontNormal));

                    PDFDocument.Add(payTable);

                    if (c.RefundTickets.Count > 0)
                    {
                        PDFDocument.Add(new Paragraph("Refunds:", fontBold));

                        PdfPTable refundTable = CreateTable(new float[] { 15f, 15f, 15f, 15f, 15f, 15f }, 4f, 0f);
                        refundTable.DefaultCell.MinimumHeight = 25f;
                        refundTable.SetWidths(new float[] { 15f, 15f, 15f, 15f, 15f, 15f });

                        // Each refund adds three pairs, six cells, exactly one row, so the table
                        // never ends on a partial row.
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

                // Guarantees one element even when the list is empty, Email is off and there is no
                // description; closing an iText document that has no pages throws.
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception objException)
            {
                string e = objException.Message;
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
                // The writer argument is passed here, matching the document being built.
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
    }
}
