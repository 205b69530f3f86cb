/*
 * Builds weighbridge tickets for a roll printer as a PDF held in memory, each ticket starting on a
 * new narrow page. The constructor creates the page, the memory stream and a writer bound to both.
 * GeneratePDF then stores the sender details in a thread-static field, opens the document and lays
 * out every ticket as a stack of small tables: a centred header, two-column key/value rows from
 * AddKeyValue, a declaration and the signatures. If print settings are requested it applies them,
 * then closes the document. The constructor flag decides whether closing the writer also closes
 * the stream; if the stream stays open it is rewound before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenbeNia;
using Zalronia.Core;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using static FenbeNia.RollPrinterHelper;


namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class PDFTicket2 : PDFBase
    {

        /// <summary>
        /// The paddings arrive as left, top, right, bottom, but Document takes its margins as left,
        /// right, top, bottom, so they are passed on in that reordered form below.
        /// </summary>
        public PDFTicket2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom,
                        bool closeWriterOpen, string ticketHeight)
        {

            // The page is given as a "width height" string: 190 by 567 points, which is about 2.64
            // by 7.9 inches at 72 points per inch. Content longer than one page flows onto further
            // pages of the same size.
            this.PDFDocument = new Document(PageSize.GetRectangle("190 567"),
                                        paddingLeft, paddingRight,
                                        paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            
            // Each instance has its own writer, bound to its own document and stream.
            this.pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            this.pdfWrite.PageEvent = new PDFTicket2.itsEvents();
            // When this is true, the writer closes the memory stream as the document closes, and
            // GeneratePDF returns the stream without rewinding it.
            this.CloseStream = closeWriterOpen;
            this.pdfWrite.CloseStream = this.CloseStream;

        }

        /// <summary>
        /// Created in the constructor and bound to PDFDocument and DocumentMemoryStream.
        /// GeneratePDF also passes it to SetupPrint.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// Static per thread and set on every GeneratePDF call; the header and licence rows read it
        /// while laying out each ticket.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        private iTextSharp.text.BaseColor textColor = iTextSharp.text.BaseColor.BLACK;
        /// <summary>
        /// The title font is used for the heading. The bold header font is used for row keys and
        /// signature labels, the value font for row values and the sender block, and the text font
        /// for the declaration.
        /// </summary>
        private iTextSharp.text.Font titleFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 20, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);
        private iTextSharp.text.Font headerFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 10, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);
        private iTextSharp.text.Font valueFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 10, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
        private iTextSharp.text.Font textFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 10, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

        /// <summary>
        /// Calls must run in this order: open before any content is added, lay out the tickets,
        /// apply print settings while the writer is still live, then close. Closing is the point
        /// where iText writes out the finished file. With an empty list no content is added, and
        /// iText reports that the document has no pages when it closes.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            // This must be set before GenerateReportData, because every ticket reads its logo,
            // header and licence rows from this field.
            Sender = sender;
            PDFDocument.Open();
            this.GenerateReportData(data);
            if (!string.IsNullOrEmpty(printInteraction))
            {
                base.SetupPrint(printInteraction, this.pdfWrite);
            }
            PDFDocument.Close();
            if (!this.CloseStream)
            {
                // Writing leaves the position at the end of the stream, so it is reset to 0 so
                // that a caller reading the stream starts at the first byte.
                this.DocumentMemoryStream.Position = 0;
            }
            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Lays out one page per ticket. Any exception stops the loop and is passed on to the
        /// caller.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            try
            {
                foreach (var item in data)
                {
                    // The logo is resolved again for every ticket from the sender's image URL. A
                    // null sender fails here with the first ticket.
                    Image imgLogoImage = TransalateImageUrlToImage(Sender.ImgTicketUrl); 
                    
                    // This is a single full-width column at 98 percent of the space between the
                    // margins. Each cell stacks below the previous one, and all are centred by the
                    // default cell alignment.
                    PdfPTable headerTable = CreateTable(new float[] { 100f }, 0f, 0f, "none");
                    headerTable.WidthPercentage = 98;
                    headerTable.SetWidths(new float[] { 100f });
                    headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    headerTable.AddCell(imgLogoImage);
                    headerTable.AddCell(new Phrase("Weighbridge Ticket\n", this.titleFont));
                    // Null sender fields concatenate as empty strings, so a missing address line
                    // still shows as a blank line in the header block.
                    headerTable.AddCell(new Phrase(
                        "\n" + Sender.Name +
                        "\n" + Sender.Address1 +
                        "\n" + Sender.Address2 +
                        "\n" + Sender.Address3 +
                        "\n" + Sender.Postcode +
                        "\n" + Sender.Phone +
                        "\n",
                        this.valueFont));

                    PDFDocument.Add(headerTable);

                    // The widths 40 and 60 are relative, so the key column takes 40 percent of the
                    // row and the value column takes 60 percent.
                    PDFDocument.Add(
                        AddKeyValue(
                            "VAT Reg", 
                            Sender.VatNo,
                            40,
                            60
                            )
                        );
                    PDFDocument.Add(
                        AddKeyValue(
                            "Site Licence", 
                            Sender.LicenceNo,
                            40,
                            60
                            )
                        );

                    // A missing date prints as an empty value. ToShortDateString formats the date
                    // using the current thread culture.
                    PDFDocument.Add(
                        AddKeyValue(
                            "Date", 
                            item.Date.HasValue ? item.Date.Value.ToShortDateString() : "",
                            40,
                            60
                            )
                        );

                    PDFDocument.Add(
                        AddKeyValue(
                            "In / Out",
                            item.Direction,
                            40,
                            60
                            )
                        );

                    PDFDocument.Add(
                        AddKeyValue(
                            "Ticket No",
                            item.TicketNo,
                            40,
                            60
                            )
                        );
                    
                    // The skip ticket number is printed only for jobs of type Skip.
                    if (item.Type == OperationJobType.Skip)
                    { 
                        PDFDocument.Add(
                            AddKeyValue(
                                "Skip Ticket",
                                item.SkipTicketNo,
                                40,
                                60
                            ));
                    }

                    PDFDocument.Add(
                            AddKeyValue(
                                "Account No",
                                item.AccountNo,
                                40,
                                60
                            ));

                    PDFDocument.Add(
                            AddKeyValue(
                                "Account",
                                item.AccountName,
                                40,
                                60
                            ));
  

                    // Only non-empty address parts are kept, each ending in a newline. For
                    // example, a name plus a postcode gives "name\npostcode\n", with a trailing
                    // newline. If every part is empty, the Delivery row has an empty value.
                    StringBuilder deliveryAddressFull = new StringBuilder();
                    if (!string.IsNullOrEmpty(item.DeliveryAddressName)) { deliveryAddressFull.Append(item.DeliveryAddressName + "\n"); }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine1)) { deliveryAddressFull.Append(item.DeliveryAddressLine1 + "\n"); }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine2)) { deliveryAddressFull.Append(item.DeliveryAddressLine2 + "\n"); }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine3)) { deliveryAddressFull.Append(item.DeliveryAddressLine3 + "\n"); }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine4)) { deliveryAddressFull.Append(item.DeliveryAddressLine4 + "\n"); }
                    if (!string.IsNullOrEmpty(item.DeliveryAddressPostcode)) { deliveryAddressFull.Append(item.DeliveryAddressPostcode + "\n"); }

                    PDFDocument.Add(
                        AddKeyValue(
                            "Delivery",
                            deliveryAddressFull.ToString(),
                            40,
                            60
                            )
                        );

                    PDFDocument.Add(
                        AddKeyValue(
                            "SIC Code",
                            item.SICCode,
                            40,
                            60
                            )
                        );


                    // Intake jobs print no Order Number row. Every other job type does.
                    if (item.Type != OperationJobType.Intake)
                    {

                        PDFDocument.Add(
                            AddKeyValue(
                                "Order Number",
                                item.OrderNo,
                                40,
                                60
                                )
                            );
                    }

                    PDFDocument.Add(
                        AddKeyValue(
                            "Vehicle Reg",
                            item.Vehicle,
                            40,
                            60
                            )
                        );

                    PDFDocument.Add(
                        AddKeyValue(
                            "Carrier Reg",
                            item.CarrierReg,
                            40,
                            60
                            )
                        );

                    PDFDocument.Add(
                        AddKeyValue(
                            "Cust Order No",
                            item.CustomerOrderNo,
                            40,
                            60
                            )
                        );

                    PDFDocument.Add(
                        AddKeyValue(
                            "Area",
                            item.Area,
                            40,
                            60
                            )
                        );

                    PDFDocument.Add(
                        AddKeyValue(
                            "Quantity",
                            item.Quantity,
                            40,
                            60
                            )
                        );

                    PDFDocument.Add(
                        AddKeyValue(
                            "EWC Code",
                            item.EWCCode,
                            40,
                            60
                            )
                        );

                    PDFDocument.Add(
                        AddKeyValue(
                            "Container",
                            item.Container,
                            40,
                            60
                            )
                        );


                    PDFDocument.Add(
                        AddKeyValue(
                            "Gross (KG)",
                            item.GrossWeight,
                            40,
                            60
                            )
                        );

                    PDFDocument.Add(
                        AddKeyValue(
                            "Tare (KG)",
                            item.TareWeight,
                            40,
                            60
                            )
                        );

                    PDFDocument.Add(
                        AddKeyValue(
                            "Net (KG)",
                            item.NetWeight,
                            40,
                            60
                            )
                        );

                    // The payment rows appear only when PrintCashValues is set. Within them, the
                    // Auth No row is added only when a credit authorisation number is present.
                    if (item.PrintCashValues)
                    {
                        PDFDocument.Add(AddKeyValue("Net", item.PaymentNett, 40, 60));
                        PDFDocument.Add(AddKeyValue("VAT", item.PaymentVatt, 40, 60));
                        PDFDocument.Add(AddKeyValue("Gross", item.PaymentGross, 40, 60));
                        PDFDocument.Add(AddKeyValue("Received", item.PaymentReceived, 40, 60));
                        PDFDocument.Add(AddKeyValue("Method", item.PaymentMethod, 40, 60));
                        if (!string.IsNullOrEmpty(item.PaymentCreditAuthNo))
                        {
                            PDFDocument.Add(AddKeyValue("Auth No", item.PaymentCreditAuthNo, 40, 60));
                        }
                    }

                    // This fixed declaration is printed on every ticket, whatever the job type.
                    string comments = "I confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.";

                    PDFDocument.Add(AddSingleText(comments, textFont));


                    // Each signature takes two stacked cells in this single-column table: a
                    // left-aligned label, then the centred image below it.
                    PdfPTable signatureTable = CreateTable(new float[] { 100f }, 4f, 0f, "none");
                    signatureTable.WidthPercentage = 98;
                    signatureTable.SetWidths(new float[] { 100f });
                    signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    if (item.DriverSignature != null)
                    {
                        signatureTable.AddCell(new Phrase("Driver's Signature", this.headerFont));
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // The second argument is the colour used for transparent areas, white
                        // like the page. The signature bytes must decode as an image, or the
                        // exception stops the remaining tickets.
                        signatureTable.AddCell(iTextSharp.text.Image.GetInstance(item.DriverSignature, BaseColor.WHITE));
                    }

                    if (item.OperatorSignature != null)
                    {
                        // The alignment is reset to left here because the driver branch leaves the
                        // default cell centred. Without the reset, the operator label would be
                        // centred when a driver signature is present.
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        signatureTable.AddCell(new Phrase("Operator's Signature", this.headerFont));
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        signatureTable.AddCell(iTextSharp.text.Image.GetInstance(item.OperatorSignature, BaseColor.WHITE));
                    }

                    PDFDocument.Add(signatureTable);
                    
                    // This starts the next ticket on a fresh page. iText does not add a page when
                    // the current page is empty, so the call after the last ticket leaves no blank
                    // page at the end.
                    PDFDocument.NewPage();
                }
            }
                
            catch (Exception ex)
            {
                // The bare throw passes on the same exception with its original stack trace. The
                // tickets already added before the failure remain in the open document.
                var tempMessage = ex.Message;
                throw;
            }


        }

        /// <summary>
        /// Builds one ticket row as a two-column table: the bold key on the left and the value in
        /// normal weight on the right. The column proportions come from keyWidth and valueWidth.
        /// Every caller in this class passes 40 and 60.
        /// </summary>
        private PdfPTable AddKeyValue(
                        string key,
                        string value,
                        float keyWidth,
                        float valueWidth)
        {
            PdfPTable ticketDetailsLine = CreateTable(new float[] { keyWidth, valueWidth }, 2f, 0f, "none");

            // Fixed leading is 0 and the multiplier is 1.5, so line spacing follows the font size:
            // a 10-point font gives 15-point lines. This also spaces out the multi-line Delivery
            // value.
            ticketDetailsLine.DefaultCell.SetLeading(0, 1.5f);
            ticketDetailsLine.WidthPercentage = 98;
            ticketDetailsLine.SetWidths(new float[] { keyWidth, valueWidth });
            ticketDetailsLine.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            ticketDetailsLine.AddCell(new Phrase(key, this.headerFont));
            ticketDetailsLine.AddCell(new Phrase(value, this.valueFont));

            return ticketDetailsLine;
        }


        /// <summary>
        /// Builds a single full-width row in the given font. It keeps the default cell leading,
        /// unlike AddKeyValue, so it uses iText's default line spacing.
        /// </summary>
        private PdfPTable AddSingleText(
                        string value,
                        iTextSharp.text.Font font
                        )
        {
            PdfPTable ticketDetailsLine = CreateTable(new float[] { 100f }, 2f, 0f, "none");

            ticketDetailsLine.WidthPercentage = 98;
            ticketDetailsLine.SetWidths(new float[] { 100f });
            ticketDetailsLine.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            ticketDetailsLine.AddCell(new Phrase(value, font));

            return ticketDetailsLine;
        }


        /// <summary>
        /// This helper is registered as the writer's page event handler in the constructor. iText
        /// calls OnStartPage as each page begins and OnEndPage as each page ends.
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

    }
}
