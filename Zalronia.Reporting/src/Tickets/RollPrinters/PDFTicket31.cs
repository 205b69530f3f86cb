/*
 * Builds a PDF of waste transfer tickets for a roll printer, with pages 160 points wide and one
 * page per ticket. The constructor binds a document, a memory stream and a writer together, and
 * GeneratePDF then opens the document, writes every ticket, optionally applies a print setup, and
 * closes it. Each ticket is a stack of small one- or two-column tables made by AddKeyValue and
 * AddSingleText. The thread-static Sender supplies the company header details, so GeneratePDF must
 * set it before the tickets are written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using static FenbeNia.RollPrinterHelper;
using Zalronia.Core;
using FenbeNia;
using System.IO;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class PDFTicket31 : PDFBase
    {
        /// <summary>
        /// Created in the constructor against PDFDocument and DocumentMemoryStream, and handed to
        /// SetupPrint when a print interaction is requested.
        /// </summary>
        private PdfWriter pdfWrite;

        #region Private Variables

        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// All fonts are 7-point Helvetica; headerFont (bold) is used for row keys and the
        /// signature label, and valueFont for row values.
        /// </summary>
        private Font headerFont = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        private Font valueFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        private Font textFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        private Font textFontUnderlined = FontFactory.GetFont("Helvetica", 7, Font.UNDERLINE, BaseColor.BLACK);

        /// <summary>
        /// Each thread starts with null here until GeneratePDF assigns it.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        #endregion
        public PDFTicket31(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // The padding arguments are reordered into the Document order of left, right, top,
            // bottom. For example, a ticketHeight of "600" gives the rectangle string "160 600", a
            // page 160 points wide and 600 high.
            PDFDocument = new Document(PageSize.GetRectangle("160 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When this is true, the writer closes the memory stream as the document closes; when
            // false, the stream stays open so GeneratePDF can rewind it.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            // Sender is static per thread and is read for every ticket in GenerateReportData, so
            // calls on other threads with different senders do not overwrite it.
            Sender = sender;

            // The document must be open before GenerateReportData adds any element.
            PDFDocument.Open();

            GenerateReportData(data);

            // The print setup is applied while the document is still open, before Close writes the
            // file out.
            if (!string.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }

            PDFDocument.Close();
            // An open stream is rewound to position 0 so the caller reads from the first byte; a
            // closed stream is returned as it is.
            if (!CloseStream) { DocumentMemoryStream.Position = 0; }

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<PdfTicket> data)
        {
            try
            {
                // Each ticket is written in full and ends with NewPage, so every ticket gets its
                // own page.
                foreach (var ticket in data)
                {
                    // The header image is looked up again for each ticket; when the call returns
                    // null, the image row is left out.
                    Image image = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                    if (image != null)
                    {
                        // ScaleToFit keeps the aspect ratio, so the image fits inside 160 by 75
                        // points. It sits in a single-cell table that is 80% of the page width.
                        image.ScaleToFit(160, 75);
                        PdfPTable imageTable = CreateTable(new float[] { 80 }, 1, 0, "none");
                        imageTable.WidthPercentage = 80;
                        imageTable.AddCell(image);
                        PDFDocument.Add(imageTable);
                    }

                    PdfPTable top = CreateTable(new float[] { 100 }, 0, 0, "none");
                    top.WidthPercentage = 98;
                    top.SetWidths(new[] { 100f });
                    top.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // The outlet address lines are joined with newlines even when a line is empty,
                    // so blank lines can appear here. This is unlike the customer address below,
                    // which skips empty parts.
                    top.AddCell(new Phrase(ticket.OutletName + "\n" + ticket.OutletAddress1 + "\n" + ticket.OutletAddress2 + "\n" + ticket.OutletAddress3 +"\n"+ticket.OutletPostcode + "\nVAT Reg: " + Sender.VatNo + "\nSite Licence: " + Sender.LicenceNo + "\n\nControlled Waste Transfer Note\n\n", FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(top);
                    // The date is printed day first with a 24-hour clock, and the value is blank
                    // when the ticket has no date.
                    PDFDocument.Add(AddKeyValue("Date/Time: ", ticket.Date.HasValue ? ticket.Date.Value.ToString("dd/MM/yyyy HH:mm") : "", 40, 60));
                    PDFDocument.Add(AddKeyValue("In / Out: ", ticket.Direction, 40, 60));
                    PDFDocument.Add(AddKeyValue("Ticket No: ", ticket.TicketNo, 40, 60));

                    // Skip tickets always show the carrier ticket from SkipTicketNo. Truck tickets
                    // show MaterialTicketNo only when it differs from TicketNo, so the same number
                    // is not printed twice. Any other type gets no carrier row.
                    if (ticket.Type == OperationJobType.Skip)
                        PDFDocument.Add(AddKeyValue("Carriers Ticket", ticket.SkipTicketNo, 40, 60));
                    else if (ticket.Type == OperationJobType.Truck)
                    {
                        if(ticket.MaterialTicketNo != ticket.TicketNo)
                            PDFDocument.Add(AddKeyValue("Carriers Ticket", ticket.MaterialTicketNo, 40, 60));
                    }
                    PDFDocument.Add(AddKeyValue("Account No: ", ticket.AccountNo, 40, 60));

                    // Only non-empty address parts are appended, each followed by a newline. If
                    // every part is empty, the Customer value is an empty string.
                    var deliveryName = new StringBuilder();
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressName))
                    {
                        deliveryName.Append(ticket.DeliveryAddressName + "\n");
                    }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1))
                    {
                        deliveryName.Append(ticket.DeliveryAddressLine1 + "\n");
                    }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2))
                    {
                        deliveryName.Append(ticket.DeliveryAddressLine2 + "\n");
                    }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3))
                    {
                        deliveryName.Append(ticket.DeliveryAddressLine3 + "\n");
                    }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine4))
                    {
                        deliveryName.Append(ticket.DeliveryAddressLine4 + "\n");
                    }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode))
                    {
                        deliveryName.Append(ticket.DeliveryAddressPostcode + "\n");
                    }

                    PDFDocument.Add(AddKeyValue("Customer: ", deliveryName.ToString(), 40, 60));

                    PDFDocument.Add(AddKeyValue("SIC(2007) ", ticket.SICCode, 40, 60));
                    PDFDocument.Add(AddKeyValue("Order Number: ", ticket.CustomerOrderNo, 40, 60));

                    PDFDocument.Add(AddKeyValue("Vehicle Reg: ", ticket.Vehicle, 40, 60));
                    PDFDocument.Add(AddKeyValue("Carrier Reg: ", ticket.CarrierReg, 40, 60));

                    PDFDocument.Add(AddKeyValue("Area: ", ticket.Area, 40, 60));
                    // With no ticket items, one block is printed from the ticket's own fields.
                    // Otherwise one block is printed per item, and every block still takes its
                    // unit of sale from the ticket.
                    if(ticket.TicketItems == null || ticket.TicketItems.Count == 0)
                    {
                        PDFDocument.Add(AddKeyValue("Quantity", ticket.Quantity + " " + ticket.UnitOfSaleDesc, 40, 60));
                        // The waste type description is preferred, and the product description is
                        // used only when the waste type description is null or empty.
                        PDFDocument.Add(AddKeyValue("Product Description: ", (!string.IsNullOrEmpty(ticket.WasteTypeDesc)) ? ticket.WasteTypeDesc : ticket.ProductDescription, 40, 60));
                        PDFDocument.Add(AddKeyValue("EWC Code: ", ticket.EWCCode, 40, 60));

                        PDFDocument.Add(AddKeyValue("Weight:", "", 40, 60));
                        PDFDocument.Add(AddKeyValue("Gross", ticket.GrossWeight, 40, 60));
                        PDFDocument.Add(AddKeyValue("Tare", ticket.TareWeight, 40, 60));
                        PDFDocument.Add(AddKeyValue("Net", ticket.NetWeight, 40, 60));

                        // A row with an empty key and value acts as a spacer after the weights
                        // block.
                        PDFDocument.Add(AddKeyValue("", "", 40, 60));
                    }
                    else
                    {
                        foreach (var ticketItem in ticket.TicketItems)
                        {
                            PDFDocument.Add(AddKeyValue("Quantity", ticketItem.Quantity + " " + ticket.UnitOfSaleDesc, 40, 60));
                            PDFDocument.Add(AddKeyValue("Product Description: ", (!string.IsNullOrEmpty(ticketItem.WasteTypeDesc)) ? ticketItem.WasteTypeDesc : ticketItem.ProductDescription, 40, 60));
                            PDFDocument.Add(AddKeyValue("EWC Code: ", ticketItem.EWCCode, 40, 60));

                            PDFDocument.Add(AddKeyValue("Weight:", "", 40, 60));
                            PDFDocument.Add(AddKeyValue("Gross", ticketItem.GrossWeight, 40, 60));
                            PDFDocument.Add(AddKeyValue("Tare", ticketItem.TareWeight, 40, 60));
                            PDFDocument.Add(AddKeyValue("Net", ticketItem.NetWeight, 40, 60));

                            PDFDocument.Add(AddKeyValue("", "", 40, 60));
                        }                        
                    }
                    // The payment rows appear only when the ticket asks for cash values.
                    if (ticket.PrintCashValues)
                    {
                        PDFDocument.Add(AddKeyValue("Payment: ", "", 40, 60));
                        PDFDocument.Add(AddKeyValue("Net", ticket.PaymentNett, 40, 60));
                        PDFDocument.Add(AddKeyValue("VAT", ticket.PaymentVatt, 40, 60));
                        PDFDocument.Add(AddKeyValue("Gross", ticket.PaymentGross, 40, 60));
                        PDFDocument.Add(AddKeyValue("Received", ticket.PaymentReceived, 40, 60));
                        PDFDocument.Add(AddKeyValue("Method", ticket.PaymentMethod, 40, 60));
                    }

                    PDFDocument.Add(AddSingleText("ALL RECYCLED AGGREGATES & SOILS ARE PROCESSED IN ACCORDANCE WITH THE WRAP PROTOCOL", textFont));

                    PDFDocument.Add(AddSingleText("I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));

                    // When there is no signature, this table is still added, with no cells.
                    PdfPTable bottom = CreateTable(new float[] { 100 }, 4, 0, "none");
                    bottom.WidthPercentage = 98;
                    bottom.SetWidths(new[] { 100f });
                    bottom.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    if (ticket.DriverSignature != null)
                    {
                        bottom.AddCell(new Phrase("Driver's Signature", headerFont));
                        // DefaultCell alignment applies only to cells added after it is set, so
                        // the label stays left-aligned and the signature image is centred.
                        bottom.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // The signature bytes are read as an image with white, the colour of the
                        // page, as the transparent colour.
                        bottom.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                    }

                    PDFDocument.Add(bottom);

                    // Starts the next ticket on a fresh page.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                // The bare throw rethrows the same exception with its original stack trace, so the
                // caller of GeneratePDF sees the failure unchanged.
                throw;
            }
        }

        /// <summary>
        /// Builds one row as a two-column table spanning 98% of the page width. The key goes in
        /// bold and the value in normal weight, and the widths are relative, so 40 and 60 split the
        /// row 40:60.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable langTable = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");
            langTable.WidthPercentage = 98;
            langTable.SetWidths(new[] { keyWidth, valueWidth });
            langTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            langTable.AddCell(new Phrase(key, headerFont));
            langTable.AddCell(new Phrase(value, valueFont));

            return langTable;
        }

        /// <summary>
        /// Builds a full-width, single-column row holding one block of text in the given font, used
        /// for the fixed statements on each ticket.
        /// </summary>
        private PdfPTable AddSingleText(string value, Font font)
        {
            PdfPTable langTable = CreateTable(new float[] { 100 }, 2, 0, "none");
            langTable.WidthPercentage = 98;
            langTable.SetWidths(new[] { 100f });
            langTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            langTable.AddCell(new Phrase(value, font));

            return langTable;
        }

        #region PdfPageEventHelper

        /// <summary>
        /// Attached to the writer in the constructor; its page start and end hooks add nothing to
        /// the pages.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }
        }

        #endregion
    }
}
