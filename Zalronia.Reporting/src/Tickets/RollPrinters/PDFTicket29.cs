/*
 * Builds a PDF in memory with one page per ticket, each an advice/transfer note on a page 100
 * points wide in 5-point Helvetica. The constructor prepares the document, memory stream and
 * writer. GeneratePDF puts the sender in a per-thread static and opens the document.
 * GenerateReportData then writes each ticket: a scaled header image, the outlet block, label/value
 * rows, item rows with weights and times, and payment rows for two specific account numbers.
 * Optional pen and notes rows, the declaration and signatures follow. Print setup is applied only
 * when requested, the document is closed, and the stream is returned.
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
    public class PDFTicket29 : PDFBase
    {
        /// <summary>
        /// The writer created for this instance's document.
        /// </summary>
        PdfWriter pdfWrite;
        /// <summary>
        /// Thread-static, so each thread keeps its own sender; instances used on the same thread
        /// share it.
        /// </summary>
        [ThreadStatic]
        public static FenbeNia.CompanyInformation Sender;

        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Labels are 5-point bold; values and free text are 5-point normal.
        /// </summary>
        private Font headerFont = FontFactory.GetFont("Helvetica", 5, Font.BOLD, BaseColor.BLACK);
        private Font valueFont = FontFactory.GetFont("Helvetica", 5, Font.NORMAL, BaseColor.BLACK);
        private Font textFont = FontFactory.GetFont("Helvetica", 5, Font.NORMAL, BaseColor.BLACK);
        private Font smallLogoFont = FontFactory.GetFont("Helvetica", 4, Font.NORMAL, BaseColor.GREEN);

        /// <summary>
        /// The Document constructor takes margins as left, right, top, bottom, so the top and right
        /// paddings change places when passed below.
        /// </summary>
        public PDFTicket29(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // The width is fixed at 100 points and the height is parsed from the text after the
            // space; a ticketHeight of "400" gives a 100 by 400 page.
            PDFDocument = new Document(PageSize.GetRectangle("100 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // The writer sends everything added to PDFDocument into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            
            // When true, closing the document closes the memory stream as well.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(List<FenbeNia.RollPrinterHelper.PdfTicket> data, FenbeNia.CompanyInformation sender, string printInteraction)
        {
            // This must be set before GenerateReportData, which reads the header URL and VAT
            // number from it.
            Sender = sender;
            // Content can be added only after the document is opened.
            PDFDocument.Open();

            GenerateReportData(data);

            if (!String.IsNullOrEmpty(printInteraction))
            {
                // The writer is handed over while the document is still open, after every page has
                // been added.
                SetupPrint(printInteraction, pdfWrite);
            }

            PDFDocument.Close();
            // A closed stream cannot be repositioned, so rewinding happens only when it was left
            // open; MemoryStream.ToArray still works on a closed one.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// A failure on any ticket stops the loop and is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<FenbeNia.RollPrinterHelper.PdfTicket> data)
        {
            try
            {
                foreach (FenbeNia.RollPrinterHelper.PdfTicket ticket in data)
                {
                    // The header image is fetched again for each ticket.
                    iTextSharp.text.Image img = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                    // ScaleToFit keeps the aspect ratio within 76 by 87 points. A 152 by 100 image
                    // scales by the smaller ratio, 0.5, to 76 by 50.
                    img.ScaleToFit(76f, 87f);

                    // The image sits alone in a centred table 60% of the usable width, above the
                    // outlet text.
                    PdfPTable headerImage = CreateTable(new float[] { 50 }, 0, 0, "none");
                    headerImage.WidthPercentage = 60;
                    headerImage.SetWidths(new float[] { 50 });
                    headerImage.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    headerImage.AddCell(img);
                    PDFDocument.Add(headerImage);

                    PdfPTable textLogo = CreateTable(new float[] { 100 }, 0, 0, "none");
                    textLogo.WidthPercentage = 98;
                    textLogo.SetWidths(new float[] { 100 });
                    textLogo.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Each outlet field is followed by a line break even when empty, so missing
                    // address parts show as blank lines before the title.
                    textLogo.AddCell(new Phrase($"{ticket.OutletName}\n{ticket.OutletAddress1}\n{ticket.OutletAddress2}\n{ticket.OutletAddress3}\n{ticket.OutletPostcode}\n{ticket.OutletPhone}\n\nAdvice/Transfer Note", valueFont));
                    PDFDocument.Add(textLogo);

                    // The permit number comes from the ticket's outlet, while the VAT number comes
                    // from the shared sender.
                    PDFDocument.Add(AddKeyValue("Permit No", ticket.OutletWasteCode, 40, 60));
                    PDFDocument.Add(AddKeyValue("VAT Reg", Sender.VatNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Date", ticket.Date.HasValue ? ticket.Date.ToString() : "", 40, 60));
                    PDFDocument.Add(AddKeyValue("In / Out", ticket.Direction, 40, 60));
                    PDFDocument.Add(AddKeyValue("Ticket No", ticket.TicketNo, 40, 60));
                    // A Skip Ticket row is added only for WeighOut. A Material Ticket row is added
                    // for StoreIn only when that number differs from TicketNo.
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

                    // This address also starts with the delivery number. Empty parts are skipped
                    // and each kept part ends with a break, so a number of 12 and a postcode of
                    // AB1 give 12, a break, AB1 and a break.
                    StringBuilder addressLines = new StringBuilder();
                    if (!String.IsNullOrEmpty(ticket.DeliveryAddressNo))
                    {
                        addressLines.Append(ticket.DeliveryAddressNo + "\n");
                    }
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

                    // The order number row is omitted for stock counts.
                    if (ticket.Type != Core.OperationJobType.StockCount)
                    {
                        PDFDocument.Add(AddKeyValue("Order Number", ticket.OrderNo, 40, 60));
                    }

                    PDFDocument.Add(AddKeyValue("Vehicle Reg", ticket.Vehicle, 40, 60));
                    PDFDocument.Add(AddKeyValue("Vehicle Type", ticket.VehicleType, 40, 60));
                    PDFDocument.Add(AddKeyValue("Haulier Name", ticket.Haulier, 40, 60));
                    PDFDocument.Add(AddKeyValue("Carrier Reg", ticket.CarrierReg, 40, 60));
                    PDFDocument.Add(AddKeyValue("Haulier Ref", ticket.HaulierRef, 40, 60));
                    PDFDocument.Add(AddKeyValue("Cust Order No", ticket.CustomerOrderNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Area", ticket.Area, 40, 60));

                    // Each item adds nine rows in a row with no spacer between items: product,
                    // unit, EWC code and description, container, three weights and quantity.
                    foreach (FenbeNia.RollPrinterHelper.PdfTicketItem ticketItem in ticket.TicketItems)
                    {
                        PDFDocument.Add(AddKeyValue("Product", ticketItem.ProductDescription, 40, 60));
                        PDFDocument.Add(AddKeyValue("Unit", ticketItem.UnitOfSaleDesc, 40, 60));
                        PDFDocument.Add(AddKeyValue("EWC Code", ticketItem.EWCCode, 40, 60));
                        PDFDocument.Add(AddKeyValue("EWC Desc", ticketItem.EWCDescription, 40, 60));
                        PDFDocument.Add(AddKeyValue("Container", ticketItem.Container, 40, 60));

                        // Replace removes every ".00" in the text, so "1250.00" shows as 1250
                        // while "12.50" is unchanged. The weighing time follows in brackets in the
                        // current culture's short time format; with no time stored the brackets
                        // are empty, as in 1250 (). An empty weight prints an empty value.
                        if (!String.IsNullOrEmpty(ticketItem.GrossWeight))
                            PDFDocument.Add(AddKeyValue("Gross (kg)", $"{ticketItem.GrossWeight.Replace(".00", "")} ({(ticketItem.GrossWeightDateTime.HasValue ? ticketItem.GrossWeightDateTime.Value.ToShortTimeString() : "")})", 40, 60));
                        else
                            PDFDocument.Add(AddKeyValue("Gross (kg)", "", 40, 60));

                        if (!String.IsNullOrEmpty(ticketItem.TareWeight))
                            PDFDocument.Add(AddKeyValue("Tare (kg)", $"{ticketItem.TareWeight.Replace(".00", "")} ({(ticketItem.TareWeightDateTime.HasValue ? ticketItem.TareWeightDateTime.Value.ToShortTimeString() : "")})", 40, 60));
                        else
                            PDFDocument.Add(AddKeyValue("Tare (kg)", "", 40, 60));

                        // Net weight is trimmed the same way but shows no time.
                        if (!String.IsNullOrEmpty(ticketItem.NetWeight))
                            PDFDocument.Add(AddKeyValue("Net (kg)", ticketItem.NetWeight.Replace(".00", ""), 40, 60));
                        else
                            PDFDocument.Add(AddKeyValue("Net (kg)", "", 40, 60));

                        PDFDocument.Add(AddKeyValue("Quantity", ticketItem.Quantity, 40, 60));
                    }

                    // Payment rows depend only on the account number matching one of these two
                    // exact, case-sensitive values; the ticket's PrintCashValues flag is not read
                    // here. Auth No is added only when an auth number is present.
                    if (ticket.AccountNo == "CASHBRIS" || ticket.AccountNo == "CASHBRIT")
                    {
                        PDFDocument.Add(AddKeyValue("Net", ticket.PaymentNett, 40, 60));
                        PDFDocument.Add(AddKeyValue("VAT", ticket.PaymentVatt, 40, 60));
                        PDFDocument.Add(AddKeyValue("Gross", ticket.PaymentGross, 40, 60));
                        PDFDocument.Add(AddKeyValue("Received", ticket.PaymentReceived, 40, 60));
                        PDFDocument.Add(AddKeyValue("Method", ticket.PaymentMethod, 40, 60));
                        if (!String.IsNullOrEmpty(ticket.PaymentCreditAuthNo))
                        {
                            PDFDocument.Add(AddKeyValue("Auth No", ticket.PaymentCreditAuthNo, 40, 60));
                        }
                    }

                    // Pen and notes rows appear only when their text is non-empty. Notes take two
                    // single-text rows, a heading and the text.
                    if (!String.IsNullOrEmpty(ticket.PenCode))
                    {
                        PDFDocument.Add(AddKeyValue("Pen", ticket.PenCode, 40, 60));
                    }

                    if (!String.IsNullOrEmpty(ticket.Notes))
                    {
                        PDFDocument.Add(AddSingleText("Notes:", textFont));

                        PDFDocument.Add(AddSingleText(ticket.Notes, textFont));
                    }

                    PDFDocument.Add(AddSingleText("I confirm that I have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));

                    // The table has one column, so each signature label sits above its image, and
                    // an absent signature leaves out both.
                    PdfPTable signature = CreateTable(new float[] { 100 }, 4, 0, "none");
                    signature.WidthPercentage = 98;
                    signature.SetWidths(new float[] { 100 });
                    signature.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    // The alignment set on DefaultCell applies only to cells added afterwards, so
                    // the label is left-aligned and the image that follows is centred.
                    if (ticket.DriverSignature != null)
                    {
                        signature.AddCell(new Phrase("Driver's Signature", headerFont));
                        signature.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        signature.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                    }

                    if (ticket.OperatorSignature != null)
                    {
                        // Alignment is reset to left because the driver block may have left the
                        // default centred.
                        signature.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        signature.AddCell(new Phrase("Operator's Signature", headerFont));
                        signature.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        signature.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, BaseColor.WHITE));
                    }

                    PDFDocument.Add(signature);

                    // A page break after each ticket makes the next ticket start on its own page.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception qw)
            {
                string x = qw.Message;
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Builds a single label/value row as its own two-column table at 98% width. Widths are
        /// relative, so 40 and 60 split the row 40% to 60%.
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
        /// Builds one full-width cell in the given font, for the notes heading, the notes and the
        /// declaration.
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
        /// Both page event overrides are empty, so nothing is drawn at the start or end of a page.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document) { }
            public override void OnEndPage(PdfWriter writer, Document document) { }
        }
    }
}
