/*
 * Lays out material transaction tickets as an A4 PDF with iTextSharp and returns the MemoryStream
 * that holds the result. The constructor wires the document, the stream, the writer and a
 * page-event handler together. GeneratePDF stores the title, the sender and the format, then opens
 * the document. It lets GenerateReportData write one ticket per transaction and closes the
 * document to flush it. Each ticket starts with AddTicketGenericHeader, which reads the
 * thread-static Sender, so Sender must be set first. Each ticket ends on a page break, and the
 * nested event class stamps a footer whenever a page ends.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Skip
{
    public class PDFMaterialTicketTran1 : PDFBase
    {
        private PdfWriter pdfWrite;
        private Font addressFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
        private Font headingFont = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// Parameters arrive as left, top, right, bottom but the iTextSharp Document constructor
        /// takes left, right, top, bottom, so they are reordered here. The writer and event handler
        /// are attached before the document is opened, so every page gets the footer.
        /// </summary>
        public PDFMaterialTicketTran1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom,bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When closeWriterOpen is true the writer closes the MemoryStream as the document
            // closes. GeneratePDF then returns a closed stream; when it is false the stream stays
            // usable and is rewound.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Each thread holds its own value. GeneratePDF assigns it before any header is drawn, so
        /// the header shows the sender of the current call on the same thread.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        private BaseColor textColor = BaseColor.BLACK;

        public MemoryStream GeneratePDF(string reportTitle,List<FenbeNia.Transactions.TransactionMaterialReportHelper.TransactionOut> data, CompanyInformation sender,FormatType format)
        {
            // ReportTitle is static on the base class and shared by all instances, unlike Sender,
            // which is per thread.
            PDFBase.ReportTitle = reportTitle;
            Sender = sender;
            PageFormatType = format;

            // Open must come before any Add, and Close writes the finished PDF into the stream.
            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();

            // Setting Position on a closed MemoryStream throws ObjectDisposedException, so the
            // rewind only happens when the writer left the stream open; the caller can then read
            // it from the start.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Each transaction becomes one ticket built from stacked tables separated by blank
        /// paragraphs, followed by NewPage. An exception from any step stops the whole report and
        /// is rethrown to GeneratePDF's caller.
        /// </summary>
        private void GenerateReportData(List<FenbeNia.Transactions.TransactionMaterialReportHelper.TransactionOut> data)
        {
            try
            {
                foreach (var transaction in data)
                {
                    AddTicketGenericHeader();
                    // HeaderFonttt is the 8pt normal font used for values and HeaderFont is the
                    // 9pt bold font used for labels.
                    Font HeaderFonttt = addressFont;
                    Font HeaderFont = headingFont;

                    // Equal relative widths give four equal columns. Cells fill rows left to
                    // right, so the four AddCell calls below make exactly one row.
                    var innerheadertable = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    innerheadertable.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    innerheadertable.AddCell(new Phrase("Ticket No: " + transaction.TicketNo, HeaderFont));
                    innerheadertable.AddCell(new Phrase("Order No: " + transaction.OrderNo, HeaderFont));
                    innerheadertable.AddCell(new Phrase("Date: " + transaction.Date, HeaderFont));
                    innerheadertable.AddCell(new Phrase("Cash Sale: " + (transaction.CashSale ? "Yes" : "No"), HeaderFont));

                    PDFDocument.Add(innerheadertable);
                    PDFDocument.Add(new Paragraph(" "));

                    // Two columns with four cells produce a label row followed by a row holding
                    // the two address blocks.
                    var addresstables = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    addresstables.SetWidths(new float[] { 50f, 50f });

                    addresstables.AddCell(new Phrase("Account Address:", HeaderFont));
                    addresstables.AddCell(new Phrase("Delivery Address:", HeaderFont));
                    // Fields are joined by newlines. string.Format renders a null field as an
                    // empty line, so the block keeps its six-line shape.
                    addresstables.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", transaction.AccountNo,
                        transaction.AccountAddressLine1,
                        transaction.AccountAddressLine2,
                        transaction.AccountAddressLine3,
                        transaction.AccountAddressLine4,
                        transaction.AccountAddressPostcode), HeaderFonttt));

                    // The delivery block has seven fields, one line each.
                    addresstables.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", transaction.AddressNo,
                        transaction.AddressName,
                        transaction.AddressLine1,
                        transaction.AddressLine2,
                        transaction.AddressLine3,
                        transaction.AddressLine4,
                        transaction.AddressPostcode), HeaderFonttt));

                    PDFDocument.Add(addresstables);
                    PDFDocument.Add(new Paragraph(" "));

                    var innerheadertables = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    innerheadertables.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    // ParkingTicket is text parsed by Convert.ToBoolean: "true" gives Yes, and
                    // null or empty gives No. Any other text throws FormatException, which ends
                    // the report.
                    innerheadertables.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(transaction.ParkingTicket) ? (System.Convert.ToBoolean(transaction.ParkingTicket) ? "Yes" : "No") : "No"), HeaderFonttt));
                    // Empty text counts as 0. Otherwise the text is parsed as decimal and shown in
                    // the current culture's currency format, so "12.5" under en-GB prints £12.50.
                    // Unparsable text throws.
                    innerheadertables.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", (string.IsNullOrEmpty(transaction.ParkingTicketValue) ? 0 : System.Convert.ToDecimal(transaction.ParkingTicketValue))), HeaderFonttt));
                    innerheadertables.AddCell(new Phrase("Cancelled: " + (transaction.Cancelled ? "Yes" : "No"), HeaderFonttt));
                    innerheadertables.AddCell(new Phrase("Cancelled Reason: " + transaction.CancelledReason, HeaderFonttt));

                    PDFDocument.Add(innerheadertables);
                    PDFDocument.Add(new Paragraph(" "));

                    // A single column means every AddCell below becomes its own full-width row, so
                    // optional rows simply disappear when skipped.
                    var additionaldetails = CreateTable(new float[] { 100f }, 4f, 0f, "none");

                    additionaldetails.AddCell(new Paragraph("Vehicle: " + transaction.Vehicle, HeaderFonttt));
                    additionaldetails.AddCell(new Paragraph("Driver: " + transaction.Driver, HeaderFonttt));

                    // Tip rows appear only when a tip ticket exists and is not the same ticket. If
                    // both numbers are "123", nothing is added.
                    if (!string.IsNullOrEmpty(transaction.TipTicketNo))
                    {
                        if (transaction.TipTicketNo != transaction.TicketNo)
                        {
                            additionaldetails.AddCell(new Paragraph("Tipp Ticket No: " + transaction.TipTicketNo, HeaderFonttt));
                            additionaldetails.AddCell(new Paragraph("Tipp Outlet: " + transaction.OutletDescription, HeaderFonttt));
                        }
                    }

                    if (!string.IsNullOrEmpty(transaction.ShortNotes))
                    {
                        additionaldetails.AddCell(new Paragraph("Notes: " + transaction.ShortNotes, HeaderFonttt));
                    }

                    PDFDocument.Add(additionaldetails);
                    PDFDocument.Add(new Paragraph(" "));

                    var wastetable = CreateTable(new float[] { 100f }, 4f, 0f, "none");
                    wastetable.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", HeaderFonttt));

                    PDFDocument.Add(wastetable);
                    PDFDocument.Add(new Paragraph(" "));

                    // Relative widths total 60, so Product takes a quarter of the width and SIC a
                    // twelfth. The 0.4f and "black" arguments differ from the other tables' 0f and
                    // "none", so this table is styled differently from the rest.
                    var itemtble = CreateTable(new float[] { 15f, 5f, 10f, 10f, 10f, 10f }, 4f, 0.4f, "black");

                    // Six label cells fill the first row. Each item then adds six more, so rows
                    // stay complete.
                    itemtble.AddCell(new Paragraph("Product", HeaderFont));
                    itemtble.AddCell(new Paragraph("SIC", HeaderFont));
                    itemtble.AddCell(new Paragraph("EWC", HeaderFont));
                    itemtble.AddCell(new Paragraph("Unit", HeaderFont));
                    itemtble.AddCell(new Paragraph("Outlet", HeaderFont));
                    itemtble.AddCell(new Paragraph("Qty", HeaderFont));

                    foreach (var item in transaction.TransactionItems.Select(x => x))
                    {
                        itemtble.AddCell(new Paragraph(item.Product, HeaderFonttt));
                        itemtble.AddCell(new Paragraph(item.SicCode, HeaderFonttt));
                        itemtble.AddCell(new Paragraph(item.EwcCode, HeaderFonttt));
                        itemtble.AddCell(new Paragraph(item.UnitofSale, HeaderFonttt));
                        itemtble.AddCell(new Paragraph(item.Outlet, HeaderFonttt));
                        itemtble.AddCell(new Paragraph(item.Quantity.ToString(), HeaderFonttt));
                    }

                    PDFDocument.Add(itemtble);
                    PDFDocument.Add(new Paragraph(" "));

                    // Cells fill in the order from-labels, from-signatures, to-labels,
                    // to-signatures. Each missing signature gets an empty phrase instead of being
                    // skipped, so later cells do not shift into the wrong column.
                    var sigtable = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    sigtable.SetWidths(new float[] { 50f, 50f });

                    sigtable.AddCell(new Phrase("From Customer: " + transaction.FromOtherSignatureSignedBy, HeaderFonttt));
                    sigtable.AddCell(new Phrase("From Driver: " + transaction.DriverSignatureSignedBy, HeaderFonttt));

                    if (transaction.FromOtherSignature != null)
                    {
                        // The signature is turned into an image, with red passed as the colour
                        // argument to Image.GetInstance.
                        sigtable.AddCell(Image.GetInstance(transaction.FromOtherSignature, BaseColor.RED));
                    }
                    else
                    {
                        sigtable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (transaction.DriverSignature != null)
                    {
                        sigtable.AddCell(Image.GetInstance(transaction.DriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        sigtable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    sigtable.AddCell(new Phrase("To Customer: " + transaction.ToOtherSignatureSignedBy, HeaderFonttt));
                    sigtable.AddCell(new Phrase("To Driver: " + transaction.ToEmployeeSignitureSignedBy, HeaderFonttt));
                    if (transaction.ToOtherSignature != null)
                    {
                        sigtable.AddCell(Image.GetInstance(transaction.ToOtherSignature, BaseColor.RED));
                    }
                    else
                    {
                        sigtable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (transaction.ToEmployeeSigniture != null)
                    {
                        sigtable.AddCell(Image.GetInstance(transaction.ToEmployeeSigniture, BaseColor.RED));

                    }
                    else
                    {
                        sigtable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(sigtable);
                    PDFDocument.Add(new Paragraph(" "));

                    // Same placeholder pattern as the signatures: two labels, then two photo cells
                    // or empty phrases. Each photo is scaled to 60% of its natural size before
                    // being placed.
                    var phototable = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    phototable.SetWidths(new float[] { 50f, 50f });

                    phototable.AddCell(new Phrase("Photo 1: ", HeaderFonttt));
                    phototable.AddCell(new Phrase("Photo 2: ", HeaderFonttt));

                    if (transaction.Photo1 != null)
                    {
                        iTextSharp.text.Image ifx1 = iTextSharp.text.Image.GetInstance(transaction.Photo1);
                        ifx1.ScalePercent(60f);
                        phototable.AddCell(ifx1);
                    }
                    else
                    {
                        phototable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (transaction.Photo2 != null)
                    {
                        iTextSharp.text.Image ifx2 = iTextSharp.text.Image.GetInstance(transaction.Photo2);
                        ifx2.ScalePercent(60f);
                        phototable.AddCell(ifx2);
                    }
                    else
                    {
                        phototable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(phototable);

                    // Starting a new page after every ticket keeps each transaction on its own
                    // page or pages.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                var s = ex.Message;
                throw ex;
            }
        }

        /// <summary>
        /// The logo header is drawn only when the format is not None. The logo comes from
        /// Sender.ImgHeaderUrl through the base class helper with 90 and 90 as size arguments. If
        /// no image comes back, a blank cell is added in its place.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            if (PageFormatType != FormatType.None)
            {
                var headertable = CreateTable(new float[] { 50f, 5f, 50f }, 4f, 0f, "none");
                headertable.SetWidths(new float[] { 50f, 5f, 50f });

                PdfPTable logotable = null;
                iTextSharp.text.Image logo = TransalateImageUrlToImage(Sender.ImgHeaderUrl, 90, 90);

                if (logo != null)
                {
                    // A one-cell inner table with zero border and padding holds the logo
                    // left-aligned inside the first header column.
                    logotable = CreateTable(new float[] { 100f }, 0f, 0f, "none");
                    logotable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    PdfPCell logocell = new PdfPCell(logo);
                    logocell.BorderWidth = 0f;
                    logocell.Padding = 0f;
                    logocell.HorizontalAlignment = Element.ALIGN_LEFT;
                    logocell.PaddingBottom = 0f;

                    logotable.AddCell(logocell);
                    headertable.AddCell(logotable);
                }
                else
                {
                    headertable.AddCell(" ");
                }

                PDFDocument.Add(headertable);

                var titletable = CreateTable(new float[] { 100f }, 4f, 0f, "none");
                titletable.SetWidths(new float[] { 100f });
                titletable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                PDFDocument.Add(titletable);
            }
        }

        /// <summary>
        /// Page-event handler whose OnEndPage draws the footer straight onto each page's direct
        /// content. OnStartPage does nothing.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                // Positions are in points from the bottom-left corner. The date sits at x 20, y
                // 10, using the server's short date format.
                cb.SetTextMatrix(20, 10);
                // The font is created again on every page end and reused for all three text runs.
                BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                cb.SetFontAndSize(bf, 7);
                cb.ShowText("Created : " + DateTime.Now.ToShortDateString());
                cb.EndText();

                PdfContentByte cb1 = writer.DirectContent;
                cb1.BeginText();

                // On A4, which is about 595 points wide, this puts the page number near x 535.
                cb1.SetTextMatrix(document.PageSize.Width - 60, 10);
                cb1.SetFontAndSize(bf, 7);
                int pageN = writer.PageNumber;
                cb1.ShowText("Page : " + writer.PageNumber.ToString());
                cb1.EndText();

                PdfContentByte cb2 = writer.DirectContent;
                cb2.BeginText();
                cb2.SetTextMatrix(document.PageSize.Width / 2 - 120, 10);
                cb2.SetFontAndSize(bf, 7);
                cb2.ShowText(CopyRightText);
                cb2.EndText();

                PdfAction action = new PdfAction(new Uri(CopyRightUrl));
                cb2.SetAction(action, document.PageSize.Width / 2 - 120, 5, document.PageSize.Width / 2 + 150, 15);

                // Builds a one-point-high light grey band between y 24 and 25, inset 10 points
                // from each side, forming a rule above the footer text.
                iTextSharp.text.Rectangle rectangle = new iTextSharp.text.Rectangle(10, 25, document.PageSize.Right - 10, 24);

                rectangle.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(rectangle);

            }

        }
    }
}
