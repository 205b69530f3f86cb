/*
 * Renders payment records into an in-memory A4 PDF whose pages carry a header image at the top
 * right and a footer image at the bottom. The constructor loads both images from the company
 * record into thread-static fields and attaches itsEvents, which draws them as each page starts
 * and ends. GeneratePDF opens the document, adds the optional description and one details table
 * per payment plus any refunds, then closes it and returns the stream.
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
    public class PDFPayment21 : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// The images are static because the nested itsEvents class has no reference to the outer
        /// instance; they are kept per thread, so a payment built on another thread keeps its own.
        /// </summary>
        PdfWriter pdfWrite = null;
        /// <summary>
        /// Set by the constructor and read by itsEvents; each new PDFPayment21 replaces both images
        /// for its thread, so the last one constructed there decides what is drawn, and GeneratePDF
        /// on another thread finds them null and draws none.
        /// </summary>
        [ThreadStatic]
        static Image hi;
        [ThreadStatic]
        static Image fi;

        public PDFPayment21(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation compInfo)
        {
            PDFDocument = new Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            // The page hooks skip an image that is null.
            hi = TransalateImageUrlToImage(compInfo.ImgHeaderUrl);
            fi = TransalateImageUrlToImage(compInfo.ImgFooterUrl);

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();

            // When true, the writer closes the memory stream with the document; when false,
            // GeneratePDF rewinds the open stream for the caller.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<Common.Finance.Payment.PaymentHelper.PaymentOut> data)
        {
            ReportTitle = reportTitle;

            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));

            GenerateReportData(data);

            // Close finishes the last page, firing its OnEndPage, so the footer also reaches the
            // final page.
            PDFDocument.Close();

            // Setting Position on a closed MemoryStream throws, so the rewind happens only when
            // the stream was left open.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }


        /// <summary>
        /// Adds, per payment in input order, a four-row details table and any refunds table; no
        /// letterhead is built here, as the images come only from the page events.
        /// </summary>
        private void GenerateReportData(List<Common.Finance.Payment.PaymentHelper.PaymentOut> data)
        {
            try
            {
                Font fontBold = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
                Font fontNormal = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);

                foreach (Common.Finance.Payment.PaymentHelper.PaymentOut c in data)
                {
                    // Three label-value pairs per row; eleven pairs plus the empty pair make 24
                    // cells, four full rows, since iText drops an unfinished last row.
                    PdfPTable infoTable = CreateTable(new float[] { 15f, 15f, 15f, 15f, 15f, 15f }, 4f, 0f);
                    infoTable.DefaultCell.MinimumHeight = 25F;
                    infoTable.SetWidths(new float[] { 15f, 15f, 15f, 15f, 15f, 15f });

                    infoTable.AddCell(new Phrase("Payment Type", fontBold));
                    infoTable.AddCell(new Phrase(c.Type, fontNormal));

                    infoTable.AddCell(new Phrase("Date", fontBold));
                    infoTable.AddCell(new Phrase(c.DateCalender, fontNormal));

                    infoTable.AddCell(new Phrase("Value", fontBold));
                    infoTable.AddCell(new Phrase(c.Value, fontNormal));

                    infoTable.AddCell(new Phrase("Name", fontBold));
                    infoTable.AddCell(new Phrase(c.Name, fontNormal));

                    infoTable.AddCell(new Phrase("Credit Card Auth No", fontBold));
                    infoTable.AddCell(new Phrase(c.AuthNo, fontNormal));

                    infoTable.AddCell(new Phrase("Credit Card Last 4", fontBold));
                    infoTable.AddCell(new Phrase(c.CreditCardNo, fontNormal));

                    infoTable.AddCell(new Phrase("Account", fontBold));
                    infoTable.AddCell(new Phrase(c.Account, fontNormal));

                    infoTable.AddCell(new Phrase("Ref", fontBold));
                    infoTable.AddCell(new Phrase(c.Reference, fontNormal));

                    infoTable.AddCell(new Phrase("Payment Id", fontBold));
                    infoTable.AddCell(new Phrase(c.Id.ToString(), fontNormal));

                    infoTable.AddCell(new Phrase("Taken", fontBold));
                    infoTable.AddCell(new Phrase(c.Taken.ToString(), fontNormal));

                    infoTable.AddCell(new Phrase("Taken By", fontBold));
                    infoTable.AddCell(new Phrase(c.TakenBy, fontNormal));

                    infoTable.AddCell(new Phrase("", fontBold));
                    infoTable.AddCell(new Phrase("", fontNormal));

                    PDFDocument.Add(infoTable);

                    if (c.RefundTickets.Count > 0)
                    {
                        PDFDocument.Add(new Paragraph("Refunds:", fontBold));

                        PdfPTable refundTable = CreateTable(new float[] { 15f, 15f, 15f, 15f, 15f, 15f }, 4f, 0f);
                        refundTable.DefaultCell.MinimumHeight = 25f;
                        refundTable.SetWidths(new float[] { 15f, 15f, 15f, 15f, 15f, 15f });

                        // Each refund fills exactly one six-cell row.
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

                // Guarantees one element for an empty list without a description; closing an iText
                // document with no pages throws.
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
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                float top = document.PageSize.Top;
                PdfContentByte cb = writer.DirectContent;

                if (hi != null)
                {
                    // ScaleToFit keeps the aspect ratio within 300 by 140 points and runs first
                    // because the position uses the scaled size; on A4 (595 by 842) an image
                    // scaled to 200 by 100 lands at x 385, y 742, flush with the top and 10 points
                    // from the right, over any margin.
                    hi.ScaleToFit(300f, 140f);
                    hi.SetAbsolutePosition(document.PageSize.Right - hi.ScaledWidth - 10f, document.PageSize.Top - hi.ScaledHeight);
                    cb.AddImage(hi);
                }
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfContentByte cb = writer.DirectContent;

                if (fi != null)
                {
                    // The anchor is the lower-left corner, so positioning before scaling holds;
                    // the footer fits within the page width less 20 by 200 points, 10 points from
                    // the left and bottom edges, over any margin.
                    fi.SetAbsolutePosition(10f, 10f);
                    fi.ScaleToFit(document.PageSize.Width-20f, 200f);
                    cb.AddImage(fi);
                }
            }
        }
    }
}
