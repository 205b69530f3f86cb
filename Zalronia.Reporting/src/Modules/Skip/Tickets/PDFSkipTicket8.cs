/*
 * Builds an A4 PDF of skip job tickets in an in-memory stream, with one ticket block for each
 * SkipJobDetails record. The constructor creates the document, the memory stream and the writer,
 * and attaches page events that draw a header and footer on every page. GeneratePDF then sets the
 * shared report title and the company details, opens the document, renders every job as a run of
 * small tables separated by blank paragraphs, and closes it. GenerateReportData reads CompanyInfo,
 * so GeneratePDF must set it before rendering starts. A job's associated images are laid out two
 * per row, starting on a new page.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using FenbeNia;
using static FenbeNia.SkipJobHelper;
using Zalronia.Core;
using Zalronia.Reporting;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class PDFSkipTicket8 : PDFBase
    {
        #region Definitions

        /// <summary>
        /// Page event handler. iTextSharp calls OnStartPage whenever a page begins and OnEndPage
        /// when it is finished, so every page gets a header and footer, including the pages opened
        /// by NewPage for images. RenderHeader and RenderFooter are called here without a PDFBase
        /// instance, from the nested class.
        /// </summary>
        public class itsEvents : iTextSharp.text.pdf.PdfPageEventHelper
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
        /// The writer of this instance's document; the page events use the writer they are given.
        /// </summary>
        private iTextSharp.text.pdf.PdfWriter pdfWrite;
        private iTextSharp.text.BaseColor textColor = iTextSharp.text.BaseColor.BLACK;
        /// <summary>
        /// Stays null until GeneratePDF assigns it. GenerateReportData dereferences it for the logo
        /// URL and the footer text, so rendering before that assignment throws.
        /// </summary>
        private CompanyInformation CompanyInfo = null;

        #endregion Definitions

        #region Constructors

        /// <summary>
        /// The padding arguments come in left, top, right, bottom order and are passed to Document
        /// in its left, right, top, bottom order. closeWriterOpen decides whether closing the
        /// document also closes the memory stream.
        /// </summary>
        public PDFSkipTicket8(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            //Initialize our document's size, outer borders, and document info.
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            //Our memory stream that will hold our document data, and alow us to pass
            //around the rendered document as a stream without it having to be on the disk.
            DocumentMemoryStream = new System.IO.MemoryStream();

            //Our document writer that allows us to write our document onto the memory
            //stream.
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page event is attached before the document is opened, so the header is also
            // drawn on the first page.
            pdfWrite.PageEvent = new itsEvents();

            CloseStream = closeWriterOpen;
            // When true, the writer closes DocumentMemoryStream on PDFDocument.Close(). The caller
            // then gets a closed stream whose bytes are still readable through
            // MemoryStream.ToArray.
            pdfWrite.CloseStream = CloseStream;
        }

        #endregion Constructors

        #region Public Members

        /// <summary>
        /// Returns the stream that holds the finished PDF. Open, render and Close run in that order
        /// because content can only be added between Open and Close.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(string reportTitle, List<SkipJobDetails> data, CompanyInformation compInfo)
        {
            // ReportTitle is set through the type, not the instance, so it is shared by every
            // PDFBase object. The value set here is the one present when the header events run.
            PDFBase.ReportTitle = reportTitle;
            CompanyInfo = compInfo;

            //Open the PDF document so we can access it.
            PDFDocument.Open();

            GenerateReportData(data);
            //Close our writer and the document.
            PDFDocument.Close();
            // The stream is rewound only when it is still open, so the caller reads from byte 0. A
            // closed stream cannot be repositioned.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        #endregion Public Members 

        #region Private Members

        /// <summary>
        /// Adds each job's sections in a fixed order: heading row with logo, sale and product,
        /// times, waiting time and waste type, parking and cancellation, tallies and weights,
        /// optional skip numbers, codes and disposal site, optional cash totals, waste hierarchy
        /// declaration, addresses, vehicle and driver, signatures, photos with company footer, and
        /// optional extra images.
        /// </summary>
        private void GenerateReportData(List<SkipJobDetails> data)
        {
            // The logo is loaded once and the same image is reused as the fourth cell of every
            // job's heading row.
            var ticketLogo = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);
            // Jobs follow one another with no forced page break between them; only associated
            // images start a new page.
            foreach (SkipJobDetails s in data)
            {
                // Four equal columns. A PdfPTable only renders complete rows, so every four-column
                // table below fills its rows to a multiple of four cells.
                var mainTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                mainTable.SetWidths(new float[] { 20, 20, 20, 20 });
                mainTable.AddCell(new Phrase("Type: " + s.Type, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                mainTable.AddCell(new Phrase("Order No: " + s.OrderNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                mainTable.AddCell(new Phrase("Ticket No: " + s.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                mainTable.AddCell(ticketLogo);

                PDFDocument.Add(mainTable);
                PDFDocument.Add(new Paragraph(" "));

                Font fontContent = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                var t1 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t1.SetWidths(new float[] { 20, 20, 20, 20 });
                t1.AddCell(new Phrase("Cash Sale: " + (s.CashSale ? "Yes" : "No"), fontContent));
                t1.AddCell(new Phrase("Date: " + s.Date, fontContent));
                // For a product exchange whose TempPEProduct holds the marker "getfromproddesc",
                // the Product text is printed; in every other case ProductCodeDisplay is printed.
                if (s.IsProductExchange == true && (s.TempPEProduct == "getfromproddesc"))
                {
                    t1.AddCell(new Phrase("Product: " + s.Product, fontContent));
                }
                else
                {
                    t1.AddCell(new Phrase("Product: " + s.ProductCodeDisplay, fontContent));
                }
                t1.AddCell(new Phrase("Customer Order No: " + s.CustomerOrderNo, fontContent));
                PDFDocument.Add(t1);
                PDFDocument.Add(new Paragraph(" "));

                var t3 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t3.SetWidths(new float[] { 20, 20, 20, 20 });

                t3.AddCell(new Phrase("Time On Site: " + s.TimeOnSite, fontContent));
                t3.AddCell(new Phrase("Time Start: " + s.TimeStart, fontContent));
                t3.AddCell(new Phrase("Time Stop: " + s.TimeStop, fontContent));
                t3.AddCell(new Phrase("Time Complete: " + s.TimeComplete, fontContent));
                PDFDocument.Add(t3);
                PDFDocument.Add(new Paragraph(" "));

                var t2 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t2.SetWidths(new float[] { 20, 20, 20, 20 });

                // An empty value or "false" in any letter case prints two blank cells, so the row
                // still has four cells. Any other value goes to Convert.ToBoolean, which throws a
                // FormatException on text that is not a boolean and stops the whole render.
                if (!string.IsNullOrEmpty(s.WaitingTime) && s.WaitingTime.ToLower() != "false")
                {
                    t2.AddCell(new Phrase("Waiting Time: " + (System.Convert.ToBoolean(s.WaitingTime) ? "Yes" : "No"), fontContent));
                    // An empty charge prints 0. Otherwise the text is parsed as a decimal using
                    // the current culture, so "12.50" prints as 12.50, and text that is not a
                    // number throws.
                    t2.AddCell(new Phrase("Waiting Time Charge: " + (string.IsNullOrEmpty(s.WaitingTimeCharge) ? 0 : System.Convert.ToDecimal(s.WaitingTimeCharge)).ToString(), fontContent));
                }
                else
                {
                    t2.AddCell(new Phrase(" ", fontContent));
                    t2.AddCell(new Phrase(" ", fontContent));
                }

                // Label and value take the last two columns of the row; the code and the
                // description are joined by a slash, for example "17/Mixed".
                t2.AddCell(new Phrase("Waste Type Code/Confirmed:", fontContent));
                t2.AddCell(new Phrase(s.WasteTypeConfCode + "/" + s.WasteTypeConfDesc, fontContent));
                PDFDocument.Add(t2);
                PDFDocument.Add(new Paragraph(" "));

                var t4 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t4.SetWidths(new float[] { 20, 20, 20, 20 });
                // An empty parking flag prints No without parsing. A non-empty flag must be
                // boolean text, and the value follows the same empty-means-0 decimal rule as the
                // waiting time charge.
                t4.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(s.ParkingTicket) ? (System.Convert.ToBoolean(s.ParkingTicket) ? "Yes" : "No") : "No"), fontContent));
                t4.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(s.ParkingTicketValue) ? 0 : System.Convert.ToDecimal(s.ParkingTicketValue)).ToString(), fontContent));
                t4.AddCell(new Phrase("Cancelled: " + (s.Cancelled ? "Yes" : "No"), fontContent));
                t4.AddCell(new Phrase("Cancelled Reason: " + s.CancelledReason, fontContent));
                PDFDocument.Add(t4);
                PDFDocument.Add(new Paragraph(" "));

                var t5 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t5.SetWidths(new float[] { 20, 20, 20, 20 });
                // Tally numbers are trimmed. A null or empty value prints only the label, so Trim
                // is never called on null.
                t5.AddCell(new Phrase("Tally 1: " + (string.IsNullOrEmpty(s.GrossTallyNo) ? "" : s.GrossTallyNo.Trim()), fontContent));
                t5.AddCell(new Phrase("Tally 2: " + (string.IsNullOrEmpty(s.TareTallyNo) ? "" : s.TareTallyNo.Trim()), fontContent));
                // Two blank cells complete the first four-column row after the two tallies.
                t5.AddCell(new Phrase(" ", fontContent));
                t5.AddCell(new Phrase(" ", fontContent));
                // Without a weighbridge ticket, all three weights print 0. With one, each weight
                // that is null also prints 0.
                if (s.WeighbridgeTicket != null)
                {
                    t5.AddCell(new Phrase("Gross Weight: " + (s.WeighbridgeTicket.GrossWeight != null ? s.WeighbridgeTicket.GrossWeight : "0"), fontContent));
                    t5.AddCell(new Phrase("Tare Weight: " + (s.WeighbridgeTicket.TareWeight != null ? s.WeighbridgeTicket.TareWeight : "0"), fontContent));
                    t5.AddCell(new Phrase("Net Weight: " + (s.WeighbridgeTicket.NetWeight != null ? s.WeighbridgeTicket.NetWeight : "0"), fontContent));
                }
                else
                {
                    t5.AddCell(new Phrase("Gross Weight: 0", fontContent));
                    t5.AddCell(new Phrase("Tare Weight: 0", fontContent));
                    t5.AddCell(new Phrase("Net Weight: 0", fontContent));
                }
                // Fourth cell of the weights row; without it that row would be dropped.
                t5.AddCell(new Phrase(" ", fontContent));
                PDFDocument.Add(t5);
                PDFDocument.Add(new Paragraph(" "));

                var SkipCollectedNo = s.SkipCollectedNo;
                var SkipDeliveredNo = s.SkipDeliveredNo;

                // The skip number row appears only when at least one of the two numbers is
                // non-empty. The other number then prints as just its label.
                if (!string.IsNullOrEmpty(SkipCollectedNo) || !string.IsNullOrEmpty(SkipDeliveredNo))
                {
                    var t9 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    t9.SetWidths(new float[] { 20, 20, 20, 20 });
                    t9.AddCell(new Phrase("Skip Col No: " + SkipCollectedNo, fontContent));
                    t9.AddCell(new Phrase("Skip Del No: " + SkipDeliveredNo, fontContent));
                    // Two empty cells complete the four-cell row.
                    t9.AddCell(new Phrase("", fontContent));
                    t9.AddCell(new Phrase("", fontContent));
                    PDFDocument.Add(t9);
                    PDFDocument.Add(new Paragraph(" "));
                }

                var t6 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t6.SetWidths(new float[] { 20, 20, 20, 20 });
                t6.AddCell(new Phrase("SIC Code: " + s.SICCode, fontContent));
                t6.AddCell(new Phrase("EWC Code: " + s.WasteTypeEWCCode, fontContent));
                // Every cell added after this spans two columns, so the disposal site fills
                // columns three and four and completes the row as 1 + 1 + 2.
                t6.DefaultCell.Colspan = 2;
                t6.AddCell(new Phrase("Disposal Site: " + s.TipOutletName, fontContent));
                PDFDocument.Add(t6);
                PDFDocument.Add(new Paragraph(" "));
                // The note and the Nett, VAT and Total block appear only for cash sales.
                if (s.CashSale)
                {
                    var t80 = CreateTable(new float[] { 100 }, 4, 0, "none");
                    t80.AddCell(new Phrase("The total amount charged includes any additional items ordered or excess costs incurred", fontContent));
                    PDFDocument.Add(t80);
                    // Three rows of label, amount and two blank cells, twelve cells in all. The
                    // amounts are formatted with the current culture's currency format.
                    var t8 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    t8.AddCell(new Phrase("Nett:", fontContent));
                    t8.AddCell(new Phrase(string.Format("{0:C}", s.PaymentNetIncExtraChrgs), fontContent));
                    t8.AddCell(new Phrase("", fontContent));
                    t8.AddCell(new Phrase("", fontContent));
                    t8.AddCell(new Phrase("VAT:", fontContent));
                    t8.AddCell(new Phrase(string.Format("{0:C}", s.PaymentVATIncExtraChrgs), fontContent));
                    t8.AddCell(new Phrase("", fontContent));
                    t8.AddCell(new Phrase("", fontContent));
                    t8.AddCell(new Phrase("Total:", fontContent));
                    t8.AddCell(new Phrase(string.Format("{0:C}", s.PaymentTotalIncExtraChrgs), fontContent));
                    t8.AddCell(new Phrase("", fontContent));
                    t8.AddCell(new Phrase("", fontContent));
                    PDFDocument.Add(t8);
                    PDFDocument.Add(new Paragraph(" "));
                }
                // The waste hierarchy declaration is printed on every ticket, whatever the job's
                // values.
                var t7 = CreateTable(new float[] { 100}, 4, 0, "none");
                t7.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", fontContent));
                PDFDocument.Add(t7);
                PDFDocument.Add(new Paragraph(" "));
                var t10 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                t10.SetWidths(new float[] { 50, 50 });
                t10.AddCell(new Phrase("Account Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                t10.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                // Each address field goes on its own line. A null field leaves an empty line, so
                // the two blocks keep six and seven lines respectively.
                t10.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", s.AccountName, s.AccountAddressLine1, s.AccountAddressLine2, s.AccountAddressLine3, s.AccountAddressLine4, s.AccountAddressPostcode), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                t10.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", s.DelliveryAddressNo, s.DeliveryAddressName, s.DeliveryAddressLine1, s.DeliveryAddressLine2, s.DeliveryAddressLine3, s.DeliveryAddressLine4, s.DeliveryAddressPostcode), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                PDFDocument.Add(t10);
                PDFDocument.Add(new Paragraph(" "));
                var t11 = CreateTable(new float[] { 100 }, 4, 0, "none");
                // Vehicle and driver each take a full-width row in this single-column table.
                t11.AddCell(new Paragraph("Vehicle: " + s.Vehicle, fontContent));
                t11.AddCell(new Paragraph("Driver: " + s.Driver, fontContent));
                PDFDocument.Add(t11);
                PDFDocument.Add(new Paragraph(" "));
                var t12 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                t12.SetWidths(new float[] { 50, 50 });
                t12.AddCell(new Phrase("Customer: " + s.CustomerSignedBy, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                t12.AddCell(new Phrase("Driver: " + s.DriverSignedBy, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                // A missing signature is replaced by an empty cell, so the signature row always
                // has two cells and is rendered. A present signature is converted to a PDF image
                // through the PNG format.
                if (s.PdfCustomerSignature != null)
                {
                    t12.AddCell(iTextSharp.text.Image.GetInstance(s.PdfCustomerSignature, System.Drawing.Imaging.ImageFormat.Png));
                }
                else
                {
                    t12.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (s.PdfDriverSignature != null)
                {
                    t12.AddCell(iTextSharp.text.Image.GetInstance(s.PdfDriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                }
                else
                {
                    t12.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(t12);
                PDFDocument.Add(new Paragraph(" "));
                var t13 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                t13.SetWidths(new float[] { 50, 50 });
                t13.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                t13.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                // Photos follow the same pattern as the signatures: an empty cell stands in for a
                // missing photo so the row stays complete.
                if (s.PdfPhoto1 != null)
                {
                    t13.AddCell(iTextSharp.text.Image.GetInstance(s.PdfPhoto1, BaseColor.RED));
                }
                else
                {
                    t13.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (s.PdfPhoto2 != null)
                {
                    t13.AddCell(iTextSharp.text.Image.GetInstance(s.PdfPhoto2, BaseColor.RED));
                }
                else
                {
                    t13.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                // The company footer is built from CompanyInfo; a null field adds nothing to the
                // text. The SIC code text in this footer is fixed and does not come from the job's
                // SICCode.
                var fValue = "\r\r\r\r\r" + CompanyInfo.Name + ". Company Registration: " + CompanyInfo.LicenceNo + "  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11\r";
                fValue += "Environmental Permit number: " + CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: " + CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency";

                iTextSharp.text.pdf.PdfPCell cell = new iTextSharp.text.pdf.PdfPCell(new Phrase(fValue, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                // Spanning both columns puts the footer on its own full-width row under the
                // photos, centred and with no border.
                cell.Colspan = 2;
                cell.Border = 0;
                cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                t13.AddCell(cell);

                PDFDocument.Add(t13);
                // Extra images are drawn only when the collection is not null. An empty collection
                // adds an empty table and no new page.
                if (s.AssociatedImagesRaw != null)
                {
                    var t14 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    t14.SetWidths(new float[] { 50, 50 });

                    var count = 0;
                    foreach (var i in s.AssociatedImagesRaw)
                    {
                        // A new page is started only before the first image, so the images begin
                        // on a fresh page and the following ones flow two per row after it.
                        if (count == 0)
                        {
                            PDFDocument.NewPage();
                        }

                        // Each image sits inside a single-column table at 80% width, centred,
                        // which in turn becomes one cell of the two-column grid.
                        var table = CreateTable(new float[] { 100 }, 4, 0, "none");
                        table.WidthPercentage = 80;
                        table.SetWidths(new float[] { 100 });
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        table.AddCell(Image.GetInstance(i));
                        t14.AddCell(table);
                        count++;
                    }
                    // An odd image count leaves the last row half full, so an empty cell is added.
                    // For example, three images give two rows, and the fourth cell is blank.
                    if (count % 2 == 1)
                    {
                        t14.AddCell("");
                    }
                    PDFDocument.Add(t14);
                }
            }


        }

        #endregion Private Members
    }
}
