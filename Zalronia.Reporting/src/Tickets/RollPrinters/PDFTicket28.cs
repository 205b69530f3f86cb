/*
 * Builds a PDF in memory with one page per ticket, each a waste transfer note on a page 160 points
 * wide. The constructor creates the document, memory stream and writer. GeneratePDF stores the
 * sender in a per-thread static and opens the document. GenerateReportData then adds every
 * ticket's header, label/value rows, items, payment rows and signatures. Print setup is applied to
 * the writer only when requested, and the document is closed. AddKeyValue and AddSingleText each
 * wrap a single row in its own table, so every row is added to the document separately, and
 * nothing can be added before the document is opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text.pdf;
using iTextSharp.text;
using Zalronia.Core;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class PDFTicket28 : PDFBase
    {
        /// <summary>
        /// The writer created for this instance's document, which SetupPrint is given.
        /// </summary>
        PdfWriter pdfWrite;
        /// <summary>
        /// Because the field is thread-static, each thread sees its own value, so GeneratePDF calls
        /// on different threads do not overwrite each other's sender. Two instances used on one
        /// thread share it, and the last call to set it wins.
        /// </summary>
        [ThreadStatic]
        public static FenbeNia.CompanyInformation Sender;

        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// All three fonts are 7-point black Helvetica: bold for row labels, normal for values and
        /// for free text such as the closing declaration.
        /// </summary>
        private Font headerFont = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        private Font valueFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

        private Font textFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Padding arrives as left, top, right, bottom, but the Document constructor takes left,
        /// right, top, bottom, which is why the arguments are passed below in a different order.
        /// </summary>
        public PDFTicket28(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // GetRectangle splits the string at its space into a width and a height in points, so
            // a ticketHeight of "600" gives a page 160 wide and 600 tall.
            PDFDocument = new Document(PageSize.GetRectangle("160 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance ties the writer to this document and stream, so everything added to
            // PDFDocument ends up in DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When true, closing the document also closes the memory stream; when false, the
            // stream stays open after Close.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// A null or empty printInteraction skips print setup and the PDF opens without print
        /// actions.
        /// </summary>
        public MemoryStream GeneratePDF(List<FenbeNia.RollPrinterHelper.PdfTicket> data, FenbeNia.CompanyInformation sender, string printInteraction)
        {
            // Sender is static per thread and set here before GenerateReportData reads VatNo,
            // LicenceNo and the header image URL from it.
            Sender = sender;
            // The document must be open before GenerateReportData adds content, because iText
            // rejects additions to a document that is not open.
            PDFDocument.Open();
            GenerateReportData(data);

            if (!String.IsNullOrEmpty(printInteraction))
            {
                // This runs after every ticket has been added but before Close, while the writer
                // can still take changes.
                SetupPrint(printInteraction, pdfWrite);
            }

            // Close finishes writing the PDF into the stream; nothing more can be added after
            // this.
            PDFDocument.Close();

            // Position can only be set on an open stream, so a caller who asked for the stream to
            // be closed gets it back closed; MemoryStream.ToArray still returns its bytes in that
            // state.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception stops the remaining tickets and is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<FenbeNia.RollPrinterHelper.PdfTicket> data)
        {
            try
            {
                foreach (FenbeNia.RollPrinterHelper.PdfTicket ticket in data)
                {
                    // The header image is fetched from the sender's URL again for every ticket,
                    // not once per run.
                    iTextSharp.text.Image img = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                    // This one-column table puts the header image above the outlet's details, both
                    // centred.
                    PdfPTable textLogo = CreateTable(new float[] { 100 }, 0, 0, "none");
                    textLogo.WidthPercentage = 98;
                    textLogo.SetWidths(new float[] { 100 });
                    textLogo.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    textLogo.AddCell(img);
                    // Each outlet field is followed by a line break even when it is empty, so
                    // blank address fields leave blank lines. This block uses a smaller 6-point
                    // font.
                    textLogo.AddCell(new Phrase(ticket.OutletName + "\n" + ticket.OutletAddress1 + "\n" + ticket.OutletAddress2 + "\n" + ticket.OutletAddress3 + "\n" + ticket.OutletPostcode + "\n" + ticket.OutletPhone + "\n\nControlled Waste Transfer Note\n\n", FontFactory.GetFont("Helvetica", 6, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(textLogo);

                    // The VAT and licence numbers come from the shared sender, so they are the
                    // same on every ticket in the run.
                    PDFDocument.Add(AddKeyValue("VAT Reg", Sender.VatNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Site Licence", Sender.LicenceNo, 40, 60));
                    // A date that is not set prints an empty value; a set date is formatted by the
                    // current culture.
                    PDFDocument.Add(AddKeyValue("Date", ticket.Date.HasValue ? ticket.Date.ToString() : "", 40, 60));
                    PDFDocument.Add(AddKeyValue("In / Out", ticket.Direction, 40, 60));
                    PDFDocument.Add(AddKeyValue("Ticket No", ticket.TicketNo, 40, 60));
                    // Only a WeighOut ticket gets a Skip Ticket row. A StoreIn ticket gets a
                    // Material Ticket row only when that number differs from its own ticket
                    // number, and other types get neither.
                    if (ticket.Type == Core.OperationJobType.WeighOut)
                    {
                        PDFDocument.Add(AddKeyValue("Skip Ticket", ticket.SkipTicketNo, 40, 60));
                    }
                    else if (ticket.Type == Core.OperationJobType.StoreIn && ticket.MaterialTicketNo != ticket.TicketNo)
                    {
                        PDFDocument.Add(AddKeyValue("Material Ticket", ticket.MaterialTicketNo, 40, 60));
                    }
                    PDFDocument.Add(AddKeyValue("Account No", ticket.AccountNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Account", ticket.AccountName, 40, 60));

                    // Delivery parts that are null or empty are skipped, and each present part
                    // gets its own line. With only a name of Yard and a postcode of AB1, the value
                    // is Yard, a break, AB1 and a trailing break; with no parts, the Delivery
                    // value is empty.
                    StringBuilder addressLines = new StringBuilder();

                    if (!String.IsNullOrEmpty(ticket.DeliveryAddressName))
                    {
                        addressLines.Append(ticket.DeliveryAddressName + "\n");
                    }
                    if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine1))
                    {
                        addressLines.Append(ticket.DeliveryAddressLine1 + "\n");
                    }
                    if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine2))
                    {
                        addressLines.Append(ticket.DeliveryAddressLine2 + "\n");
                    }
                    if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine3))
                    {
                        addressLines.Append(ticket.DeliveryAddressLine3 + "\n");
                    }
                    if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine4))
                    {
                        addressLines.Append(ticket.DeliveryAddressLine4 + "\n");
                    }
                    if (!String.IsNullOrEmpty(ticket.DeliveryAddressPostcode))
                    {
                        addressLines.Append(ticket.DeliveryAddressPostcode + "\n");
                    }

                    PDFDocument.Add(AddKeyValue("Delivery", addressLines.ToString(), 40, 60));

                    PDFDocument.Add(AddKeyValue("SIC Code", ticket.SICCode, 40, 60));
                    PDFDocument.Add(AddKeyValue("SIC Description", ticket.SICDescription, 40, 60));

                    // Stock count tickets leave out the order number row.
                    if (ticket.Type != Core.OperationJobType.StockCount)
                    {
                        PDFDocument.Add(AddKeyValue("Order Number", ticket.OrderNo, 40, 60));
                    }

                    PDFDocument.Add(AddKeyValue("Vehicle Reg", ticket.Vehicle, 40, 60));
                    PDFDocument.Add(AddKeyValue("Driver", ticket.Driver, 40, 60));
                    PDFDocument.Add(AddKeyValue("Vehicle Type", ticket.VehicleType, 40, 60));
                    PDFDocument.Add(AddKeyValue("Haulier Code", ticket.HaulierCode, 40, 60));
                    PDFDocument.Add(AddKeyValue("Haulier Name", ticket.Haulier, 40, 60));
                    PDFDocument.Add(AddKeyValue("Carrier Reg", ticket.CarrierReg, 40, 60));
                    PDFDocument.Add(AddKeyValue("Cust Order No", ticket.CustomerOrderNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Area", ticket.Area, 40, 60));

                    // Each item starts with a blank spacer row followed by eight rows. The product
                    // row is labelled Waste Type instead of Product when the item flags its
                    // product as a waste type.
                    foreach (FenbeNia.RollPrinterHelper.PdfTicketItem ticketItem in ticket.TicketItems)
                    {
                        PDFDocument.Add(AddSingleText(" ", textFont));

                        PDFDocument.Add(AddKeyValue("Quantity", ticketItem.Quantity, 40, 60));
                        PDFDocument.Add(AddKeyValue("EWC Code", ticketItem.EWCCode, 40, 60));
                        PDFDocument.Add(AddKeyValue("EWC Description", ticketItem.EWCDescription, 40, 60));
                        if (ticketItem.ProductIsWasteType)
                        {
                            PDFDocument.Add(AddKeyValue("Waste Type", ticketItem.Product, 40, 60));
                        }
                        else
                        {
                            PDFDocument.Add(AddKeyValue("Product", ticketItem.Product, 40, 60));
                        }
                        PDFDocument.Add(AddKeyValue("Container", ticketItem.Container, 40, 60));
                        PDFDocument.Add(AddKeyValue("Gross", ticketItem.GrossWeight, 40, 60));
                        PDFDocument.Add(AddKeyValue("Tare", ticketItem.TareWeight, 40, 60));
                        PDFDocument.Add(AddKeyValue("Net", ticketItem.NetWeight, 40, 60));
                    }

                    // This blank row separates the last item, or the vehicle rows when there are
                    // no items, from the payment rows or the declaration.
                    PDFDocument.Add(AddSingleText(" ", textFont));

                    // Payment rows appear only when the ticket asks for cash values, and the Auth
                    // No row also needs a non-empty auth number.
                    if (ticket.PrintCashValues)
                    {
                        PDFDocument.Add(AddKeyValue("Method", ticket.PaymentMethod, 40, 60));
                        PDFDocument.Add(AddKeyValue("Net", ticket.PaymentNett, 40, 60));
                        PDFDocument.Add(AddKeyValue("VAT", ticket.PaymentVatt, 40, 60));
                        PDFDocument.Add(AddKeyValue("Gross", ticket.PaymentGross, 40, 60));
                        if (!String.IsNullOrEmpty(ticket.PaymentCreditAuthNo))
                        {
                            PDFDocument.Add(AddKeyValue("Auth No", ticket.PaymentCreditAuthNo, 40, 60));
                        }
                    }
                    PDFDocument.Add(AddSingleText("I confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));

                    // The table has one column, so each label sits above its image, and an absent
                    // signature leaves out both its label and its image.
                    PdfPTable signature = CreateTable(new float[] { 100 }, 4, 0, "none");
                    signature.WidthPercentage = 98;
                    signature.SetWidths(new float[] { 100 });
                    signature.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    // DefaultCell alignment affects only cells added after it is set, so the label
                    // goes in left-aligned and centring is switched on just before the image.
                    if (ticket.DriverSignature != null)
                    {
                        signature.AddCell(new Phrase("Driver's Signature", headerFont));
                        signature.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // Each signature image is built from the ticket's drawing object with
                        // white, the colour of the page, for its transparent pixels.
                        signature.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                    }

                    if (ticket.OperatorSignature != null)
                    {
                        // Alignment is reset to left because the driver block above may have left
                        // the default set to centre.
                        signature.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        signature.AddCell(new Phrase("Operator's Signature", headerFont));
                        signature.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        signature.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, BaseColor.WHITE));
                    }

                    PDFDocument.Add(signature);

                    // Each ticket ends with a page break, so the next ticket starts on a fresh
                    // page.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception qw)
            {
                string x = qw.Message;
                // A bare throw passes the exception on with its original stack trace.
                throw;
            }

        }

        /// <summary>
        /// Builds one label/value row as its own two-column table at 98% of the usable width. The
        /// column widths are relative, so 40 and 60 give the label 40% of the row and the value
        /// 60%.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable tableAddressLeft = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            tableAddressLeft.WidthPercentage = 98;
            tableAddressLeft.SetWidths(new float[] { keyWidth, valueWidth });
            tableAddressLeft.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tableAddressLeft.AddCell(new Phrase(key, headerFont));
            tableAddressLeft.AddCell(new Phrase(value, valueFont));
            return tableAddressLeft;
        }


        /// <summary>
        /// Uses the same layout as AddKeyValue with a single full-width cell, for spacer rows and
        /// free text in the given font.
        /// </summary>
        private PdfPTable AddSingleText(string value, Font font)
        {
            PdfPTable tableAddressLeft = CreateTable(new float[] { 100 }, 2, 0, "none");
            tableAddressLeft.WidthPercentage = 98;
            tableAddressLeft.SetWidths(new float[] { 100 });
            tableAddressLeft.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tableAddressLeft.AddCell(new Phrase(value, font));
            return tableAddressLeft;
        }

        /// <summary>
        /// Both overrides are empty, so no header, footer or other per-page drawing is added.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document) { }
            public override void OnEndPage(PdfWriter writer, Document document) { }
        }
    }
}
