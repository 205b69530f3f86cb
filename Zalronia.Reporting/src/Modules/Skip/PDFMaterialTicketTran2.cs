/*
 * Renders material transaction tickets into an in-memory A4 PDF, with one ticket per page. The
 * constructor links a Document, a MemoryStream and a PdfWriter, and attaches the itsEvents footer
 * handler. GeneratePDF stores the title, sender and format, opens the document, writes every
 * ticket through GenerateReportData, then closes it. AddTicketGenericHeader reads the static
 * Sender and PageFormatType, so it relies on GeneratePDF having set both first. When the writer is
 * told to leave the stream open, the stream is rewound before it is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia;
using FenbeNia.Transactions;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Linq;
using iTextSharp.text.pdf.draw;

namespace Zalronia.Reporting.Modules.Skip
{
    public class PDFMaterialTicketTran2 : PDFBase
    {
        /// <summary>
        /// The writer of this instance's document; the page event and CloseStream setting apply
        /// to it.
        /// </summary>
        private PdfWriter pdfWrite;
        private Font PdfNormalFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// Declared with new, so every unqualified BoldFont in this class means this 9-point Font,
        /// while PDFBase.BoldFont, reached through the base type name, supplies the font name it is
        /// built from.
        /// </summary>
        private new Font BoldFont = FontFactory.GetFont(PDFBase.BoldFont, 9, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Static per thread and assigned in GeneratePDF, so AddTicketGenericHeader reads the
        /// sender passed most recently on the same thread.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        private BaseColor textColor = BaseColor.BLACK;

        public PDFMaterialTicketTran2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes margins as left, right, top, bottom, so the constructor's top and
            // right arguments are passed here in swapped positions.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // The writer must exist before PDFDocument.Open in GeneratePDF; it routes everything
            // added to the document into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Attached before any page is opened, so the footer handler runs at the end of every
            // page, including the last one that Close finishes.
            pdfWrite.PageEvent = new itsEvents();
            // When true, the writer closes DocumentMemoryStream as the document closes, and
            // GeneratePDF then skips rewinding it.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<TransactionMaterialReportHelper.TransactionOut> data,
            CompanyInformation sender, FormatType format)
        {
            ReportTitle = reportTitle;
            // Set before the document opens because AddTicketGenericHeader reads the thread-static
            // Sender while each ticket is written; a null sender makes the header throw when
            // PageFormatType is not None.
            Sender = sender;
            PageFormatType = format;

            PDFDocument.Open();
            GenerateReportData(data);

            // Closing finishes the last page, which fires OnEndPage, and writes the PDF trailer
            // into the stream.
            PDFDocument.Close();
            if (!CloseStream)
            {
                // The writer has just written to the end of the stream, so rewinding lets the
                // caller read the PDF from byte 0.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes the same section sequence for each transaction: header, ticket line, addresses,
        /// parking and cancellation, vehicle and notes, declaration, product grid, signatures and
        /// photos, ending with a forced page break.
        /// </summary>
        private void GenerateReportData(List<TransactionMaterialReportHelper.TransactionOut> data)
        {
            // Any exception, including a parse failure in the parking fields, leaves this method
            // and GeneratePDF before PDFDocument.Close runs.
            try
            {
                #region Table Generation

                foreach (var item in data)
                {
                    AddTicketGenericHeader();
                    ////#PART A
                    Font regularFormat = PdfNormalFont;
                    Font partBTitleFont = BoldFont;
                    // Equal relative widths, so each of the four cells gets a quarter of the table
                    // width and the four phrases below fill exactly one row.
                    PdfPTable partA = CreateTable(new [] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    partA.SetWidths(new [] { 20f, 20f, 20f, 20f });

                    partA.AddCell(new Phrase("Ticket No: " + item.TicketNo, partBTitleFont));

                    partA.AddCell(new Phrase("Order No: " + item.OrderNo, partBTitleFont));

                    partA.AddCell(new Phrase("Date: " + item.Date, partBTitleFont));

                    partA.AddCell(new Phrase("Cash Sale: " + (item.CashSale ? "Yes" : "No"), partBTitleFont));

                    PDFDocument.Add(partA);

                    //Spacer
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable partB = CreateTable(new [] { 50f, 50f }, 4f, 0f, "none");
                    partB.SetWidths(new [] { 50f, 50f });
                    partB.AddCell(new Phrase("Account Address:", partBTitleFont));
                    partB.AddCell(new Phrase("Delivery Address:", partBTitleFont));
                    // String.Format writes a null argument as an empty string, so a missing
                    // address line shows as a blank line rather than failing; the delivery cell
                    // has one extra line for the address name.
                    partB.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                        item.AccountNo,
                        item.AccountAddressLine1,
                        item.AccountAddressLine2,
                        item.AccountAddressLine3,
                        item.AccountAddressLine4,
                        item.AccountAddressPostcode), regularFormat));
                    partB.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                        item.AddressNo,
                        item.AddressName,
                        item.AddressLine1,
                        item.AddressLine2,
                        item.AddressLine3,
                        item.AddressLine4,
                        item.AddressPostcode), regularFormat));

                    PDFDocument.Add(partB);

                    //Spacer
                    PDFDocument.Add(new Paragraph(" "));
                    PdfPTable parkingTicketInfo = CreateTable(new [] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    parkingTicketInfo.SetWidths(new [] { 20f, 20f, 20f, 20f });

                    // A null or empty ParkingTicket prints No; otherwise Convert.ToBoolean accepts
                    // only True or False in any case, so text such as yes throws FormatException.
                    parkingTicketInfo.AddCell(new Phrase("Parking Ticket: " +
                    (!string.IsNullOrEmpty(item.ParkingTicket) ?
                    (Convert.ToBoolean(item.ParkingTicket) == true ? "Yes" : "No") : "No"), regularFormat));

                    // An empty value is charged as 0; otherwise the string is parsed as a decimal
                    // in the current culture and printed as currency, so 12.5 under an en-GB
                    // culture becomes £12.50.
                    parkingTicketInfo.AddCell(new Phrase("Parking Ticket Charge: " +
                        String.Format("{0:C}",
                        (string.IsNullOrEmpty(item.ParkingTicketValue) ?
                        0 : Convert.ToDecimal(item.ParkingTicketValue))), regularFormat));


                    parkingTicketInfo.AddCell(new Phrase("Cancelled: " + (item.Cancelled ? "Yes" : "No"), regularFormat));
                    parkingTicketInfo.AddCell(new Phrase("Cancelled Reason: " + item.CancelledReason, regularFormat));

                    PDFDocument.Add(parkingTicketInfo);

                    //Spacer
                    PDFDocument.Add(new Paragraph(" "));

                    ////#PART B
                    PdfPTable partBInfo = CreateTable(new [] { 100f }, 4f, 0f, "none");

                    partBInfo.AddCell(new Paragraph("Vehicle: " + item.Vehicle, regularFormat));
                    partBInfo.AddCell(new Paragraph("Driver: " + item.Driver, regularFormat));
                    // The tip ticket and outlet rows appear only when a tip ticket number exists
                    // and differs from the ticket's own number.
                    if (!string.IsNullOrEmpty(item.TipTicketNo) && item.TipTicketNo != item.TicketNo)
                    {
                        partBInfo.AddCell(new Paragraph("Tipp Ticket No: " + item.TipTicketNo, regularFormat));
                        partBInfo.AddCell(new Paragraph("Tipp Outlet: " + item.OutletDescription, regularFormat));
                    }
                    if (!string.IsNullOrEmpty(item.ShortNotes))
                    {
                        partBInfo.AddCell(new Paragraph("Notes: " + item.ShortNotes, regularFormat));
                    }
                    PDFDocument.Add(partBInfo);

                    //Spacer
                    PDFDocument.Add(new Paragraph(" "));
                    ////#PART C
                    PdfPTable partC = CreateTable(new [] { 100f }, 4f, 0f, "none");
                    partC.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", regularFormat));
                    PDFDocument.Add(partC);

                    //Spacer
                    PDFDocument.Add(new Paragraph(" "));
                    ////#PART D
                    PdfPTable partD = CreateTable(new [] { 15f, 5f, 10f, 10f, 10f, 10f }, 4f, 0.4f, "black");

                    // populate row title
                    partD.AddCell(new Paragraph("Product", partBTitleFont));
                    partD.AddCell(new Paragraph("SIC", partBTitleFont));
                    partD.AddCell(new Paragraph("EWC", partBTitleFont));
                    partD.AddCell(new Paragraph("Unit", partBTitleFont));
                    partD.AddCell(new Paragraph("Outlet", partBTitleFont));
                    partD.AddCell(new Paragraph("Qty", partBTitleFont));

                    // Each product adds exactly six cells, matching the six header cells, so every
                    // product fills one complete row of the grid.
                    foreach (var prod in item.TransactionItems.Select(x => x))
                    {
                        partD.AddCell(new Paragraph(prod.Product, regularFormat));
                        partD.AddCell(new Paragraph(prod.SicCode, regularFormat));
                        partD.AddCell(new Paragraph(prod.EwcCode, regularFormat));
                        partD.AddCell(new Paragraph(prod.UnitofSale, regularFormat));
                        partD.AddCell(new Paragraph(prod.Outlet, regularFormat));
                        // Quantity is printed with its default ToString, so the decimal separator
                        // follows the current culture.
                        partD.AddCell(new Paragraph(prod.Quantity.ToString(), regularFormat));
                    }

                    PDFDocument.Add(partD);

                    //Spacer
                    PDFDocument.Add(new Paragraph(" "));
                    ////#PART E
                    PdfPTable signatures = CreateTable(new [] { 50f, 50f }, 4f, 0f, "none");
                    // The cells are added in a fixed order of two names, two signatures, two
                    // names, two signatures, so the From pair and the To pair each occupy a name
                    // row followed by an image row.
                    signatures.SetWidths(new [] { 50f, 50f });
                    // populate row title
                    signatures.AddCell(new Phrase("From Customer: " + item.FromOtherSignatureSignedBy, regularFormat));
                    signatures.AddCell(new Phrase("From Driver: " + item.DriverSignatureSignedBy, regularFormat));
                    // An empty phrase stands in for a missing signature so the next cells stay in
                    // their columns instead of shifting left.
                    if (item.FromOtherSignature != null)
                        signatures.AddCell(Image.GetInstance(item.FromOtherSignature, BaseColor.RED));
                    else
                        signatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    if (item.DriverSignature != null)
                        signatures.AddCell(Image.GetInstance(item.DriverSignature, BaseColor.RED));
                    else
                        signatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    //To
                    signatures.AddCell(new Phrase("To Customer: " + item.ToOtherSignatureSignedBy, regularFormat));
                    signatures.AddCell(new Phrase("To Driver: " + item.ToEmployeeSignitureSignedBy, regularFormat));
                    if (item.ToOtherSignature != null)
                        signatures.AddCell(Image.GetInstance(item.ToOtherSignature, BaseColor.RED));
                    else
                        signatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    if (item.ToEmployeeSigniture != null)
                        signatures.AddCell(Image.GetInstance(item.ToEmployeeSigniture, BaseColor.RED));
                    else
                        signatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(signatures);

                    //Spacer
                    PDFDocument.Add(new Paragraph(" "));
                    PdfPTable photos = CreateTable(new [] { 50f, 50f }, 4f, 0f, "none");
                    photos.SetWidths(new [] { 50f, 50f });
                    //populate row title
                    photos.AddCell(new Phrase("Photo 1: ", regularFormat));
                    photos.AddCell(new Phrase("Photo 2: ", regularFormat));
                    // A missing photo is replaced by an empty phrase, which keeps Photo 2 in the
                    // right-hand column.
                    if (item.Photo1 != null)
                    {
                        var pic = Image.GetInstance(item.Photo1);
                        // resize the image
                        pic.ScalePercent(60f);
                        photos.AddCell(pic);
                    }
                    else
                        photos.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    if (item.Photo2 != null)
                    {
                        var pic = Image.GetInstance(item.Photo2);
                        // resize the image
                        pic.ScalePercent(60f);
                        photos.AddCell(pic);
                    }
                    else
                        photos.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(photos);
                    // Forces each ticket onto its own page, so the next ticket's header starts at
                    // the top of a fresh page.
                    PDFDocument.NewPage();
                }
                //#END FOR EACH
                #endregion
            }
            catch (Exception eb)
            {
                string exMsg = eb.Message;
                throw eb;
            }
        }

        /// <summary>
        /// Adds nothing when PageFormatType is FormatType.None; otherwise it writes a three-column
        /// banner and a right-aligned title block at the top of each ticket.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            if (PageFormatType != FormatType.None)
            {
               

                // Relative widths 50, 5 and 50 out of 105 give roughly 47.6%, 4.8% and 47.6% of
                // the width, with the narrow middle column acting as a gap.
                PdfPTable mainHeader = CreateTable(new [] { 50f, 5f, 50f }, 4f, 0f, "none");
                mainHeader.SetWidths(new [] { 50f, 5f, 50f });
                
                PdfPTable nestedCompanyLogo = null;
                // A null result from the base helper means no logo, and the first banner cell then
                // falls back to a single space.
                var imgAppHeader = TransalateImageUrlToImage(Sender.ImgHeaderUrl, 90, 90);
                if (imgAppHeader != null)
                {
                    nestedCompanyLogo = CreateTable(new [] { 100f }, 0f, 0f, "none");
                    nestedCompanyLogo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    var pCell = new PdfPCell(imgAppHeader);
                    // Zero border and padding keep the logo flush against the left edge of its
                    // nested cell.
                    pCell.BorderWidth = 0f;
                    pCell.Padding = 0f;
                    pCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    pCell.PaddingBottom = 0f;
                    nestedCompanyLogo.AddCell(pCell);
                    // first cell
                    mainHeader.AddCell(nestedCompanyLogo);
                }
                else
                    mainHeader.AddCell(" ");

                // second cell blank
                mainHeader.AddCell(" ");
                // third cell template

                mainHeader.AddCell(new Phrase("\r\rSAMPLE HAULIERS LIMITED\rHead Office, Example Business Park\rSample Road, Sampletown AB1 2CD\rTel: 000 0000 0000 Fax: 000 0000 0001\rwww.company.example", BoldFont));
                // The three cells added above (logo or blank, spacer, and the \r-separated company
                // block) fill exactly one row of the banner.
                PDFDocument.Add(mainHeader);

                PdfPTable spareTable = CreateTable(new [] { 100f }, 4f, 0f, "none");
                spareTable.SetWidths(new float[] { 100f });
                // Right alignment is set on the default cell before the phrases are added, so both
                // title lines inherit it.
                spareTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                spareTable.AddCell(new Phrase("WASTE TRANSFER NOTE", BoldFont));
                spareTable.AddCell(new Phrase("Site License No. WML 00000\rLWR Carrier No. CB/XX0000XX\rVAT No. 0000000 00\r", PdfNormalFont));
                PDFDocument.Add(spareTable);
            }
        }

        /// <summary>
        /// Draws the footer from the page-end callback, which runs once for every finished page,
        /// using absolute coordinates in points measured from the bottom-left corner.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfContentByte createdText = writer.DirectContent;
                createdText.BeginText();
                // Places the creation date 20 points from the left and 10 points above the bottom
                // edge.
                createdText.SetTextMatrix(20, 10);
                // Standard Helvetica with Windows-1252 encoding and no embedding, created on every
                // page end and reused for all three texts.
                var bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                createdText.SetFontAndSize(bf, 7);
                // The date is the moment of rendering in the current culture's short format, not
                // the ticket's own date.
                createdText.ShowText("Created : " + DateTime.Now.ToShortDateString());
                createdText.EndText();


                PdfContentByte pageText = writer.DirectContent;
                pageText.BeginText();
                // Anchored 60 points from the right edge, so on A4 (595 points wide) the page
                // number starts near x = 535.
                pageText.SetTextMatrix(document.PageSize.Width - 60, 10);
                pageText.SetFontAndSize(bf, 7);
                int pageN = writer.PageNumber;
                pageText.ShowText("Page : " + writer.PageNumber.ToString());
                pageText.EndText();

                PdfContentByte footerText = writer.DirectContent;
                footerText.BeginText();
                // Starts 120 points left of centre, about x = 177.5 on A4.
                footerText.SetTextMatrix(document.PageSize.Width / 2 - 120, 10);
                footerText.SetFontAndSize(bf, 7);

                footerText.ShowText(CopyRightText);
                footerText.EndText();

                PdfAction ac = new PdfAction(new Uri(CopyRightUrl));
                // Makes a clickable band from 120 points left of centre to 150 points right of it
                // (about x 177.5 to 447.5 on A4), between y 5 and 15, around the footer text.
                footerText.SetAction(ac, document.PageSize.Width / 2 - 120, 05, document.PageSize.Width / 2 + 150, 15);
                // A light grey band about one point tall at y 24 to 25, inset 10 points from each
                // side, drawn just above the footer texts.
                Rectangle bar = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
                bar.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(bar);
            }
        }
    }
}
