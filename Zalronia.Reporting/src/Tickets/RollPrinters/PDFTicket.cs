/*
 * Renders waste tickets for roll printers as in-memory PDFs, in two widths: PDFTicket20 lays out a
 * page 160 points wide with 7-point text, and PDFTicket5 lays out one 80 points wide with 3-point
 * text. Each constructor builds the document, the memory stream and the writer. GeneratePDF then
 * stores the sender in a thread-static field, opens the document and has GenerateReportData write
 * one page per ticket. It then optionally applies print settings and closes the document. Each
 * ticket is a stack of small tables: a centred header with logo and outlet address, one
 * label/value table per field from AddKeyValue, a declaration from AddSingleText, and a signature
 * table. The constructor makes a single document that GeneratePDF opens and closes, so each
 * instance serves one call.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.IO;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Text;
using Zalronia.Core;
using FenbeNia;
using System.Linq;
using static FenbeNia.RollPrinterHelper;
namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// Wide roll-printer layout, 160 points across, with the transfer note heading and both SIC
    /// rows.
    /// </summary>
    public class PDFTicket20 : PDFBase
    {
        /// <summary>
        /// closeWriterOpen becomes both CloseStream and the writer's CloseStream flag. When it is
        /// true, closing the document also closes the memory stream; when it is false, the stream
        /// stays open for GeneratePDF to rewind.
        /// </summary>
        public PDFTicket20(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // PageSize.GetRectangle splits the text at its space, so a ticketHeight of "600" gives
            // a 160 x 600 page, and ticketHeight must be plain numeric text. Document takes
            // margins as left, right, top, bottom, which is why the padding arguments are passed
            // in a different order from this constructor's parameters.
            PDFDocument = new Document(PageSize.GetRectangle("160 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            // Both overrides in itsEvents have empty bodies, so as written this adds nothing to
            // any page.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// The writer created for this PDFTicket20's document; GeneratePDF uses it.
        /// </summary>
        PdfWriter pdfWrite;
        /// <summary>
        /// This is static per thread and set on each GeneratePDF call. GenerateReportData reads
        /// VAT, licence and header image from it, so it must be assigned before the loop runs.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Labels and signature captions use the bold font, values use valueFont, and the
        /// declaration uses textFont. All are 7 point to suit the 160-point page.
        /// </summary>
        Font headerFont = FontFactory.GetFont("Helvetica", 7f, Font.BOLD, BaseColor.BLACK);
        Font valueFont = FontFactory.GetFont("Helvetica", 7f, Font.NORMAL, BaseColor.BLACK);
        Font textFont = FontFactory.GetFont("Helvetica", 7f, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Sender must be set before GenerateReportData, which reads it for every ticket.
        /// SetupPrint runs after the content but before Close, while the writer still accepts
        /// changes. The same stream is returned in both modes: rewound and open when CloseStream is
        /// false, closed when it is true. A closed MemoryStream's bytes can still be read through
        /// ToArray.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            Sender = sender;
            PDFDocument.Open();
            this.GenerateReportData(data);
            if (!string.IsNullOrEmpty(printInteraction))
            {
                this.SetupPrint(printInteraction, pdfWrite);
            }
            PDFDocument.Close();

            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes each ticket as a block of separate tables on its own page, and an empty list
        /// writes nothing. Rows come out in a fixed order, and some appear only for certain job
        /// types or flags. Because every row is its own table, a row can be added or moved without
        /// touching the layout of the others.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            try
            {
                foreach (var ticket in data)
                {
                    // The header image is fetched again for every ticket from Sender's URL, so
                    // Sender has to be assigned before the first ticket.
                    var img = this.TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);


                    // Single-column header: the image row, then the outlet block. Both are centred
                    // through DefaultCell, whose settings apply to cells added after they are set.
                    PdfPTable imgTable = CreateTable(new float[] { 100 }, 0, 0, "none");
                    imgTable.WidthPercentage = 98; imgTable.SetWidths(new float[] { 100f });
                    imgTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    imgTable.AddCell(img);
                    // Outlet lines are joined with line breaks even when blank, so an empty
                    // address line still leaves an empty line. The block ends with the transfer
                    // note heading in 6-point text.
                    imgTable.AddCell(new Phrase((ticket.OutletName + "\n"
                                                         + ticket.OutletAddress1 + "\n"
                                                         + ticket.OutletAddress2 + "\n"
                                                         + ticket.OutletAddress3 + "\n"
                                                         + ticket.OutletPostcode + "\n"
                                                         + ticket.OutletPhone + "\n\n" +
                                                         "Controlled Waste Transfer Note\n\n"),
                                                        FontFactory.GetFont("Helvetica", 6f, Font.NORMAL, BaseColor.BLACK)));
                   
                  
                    PDFDocument.Add(imgTable);
                    // The VAT and licence numbers come from the sender, not from the ticket.
                    PDFDocument.Add(this.AddKeyValue("VAT Reg", Sender.VatNo, 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("Site Licence", Sender.LicenceNo, 40f, 60f));

                    // A date is shown in the current culture's default format, and a missing date
                    // gives an empty value cell.
                    PDFDocument.Add(this.AddKeyValue("Date", ticket.Date.HasValue ? ticket.Date.ToString() : "", 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("In / Out", ticket.Direction, 40f, 60f));

                    PDFDocument.Add(this.AddKeyValue("Ticket No", ticket.TicketNo, 40f, 60f));
                    // The skip ticket number appears only for skip jobs. The material ticket
                    // number appears only for material jobs whose number differs from TicketNo, so
                    // the same number is not printed twice.
                    if (ticket.Type == OperationJobType.SkipOperationJob)
                    {
                        PDFDocument.Add(this.AddKeyValue("Skip Ticket", ticket.SkipTicketNo, 40f, 60f));
                    }
                    if (ticket.Type == OperationJobType.MaterialOperationJob && ticket.MaterialTicketNo != ticket.TicketNo )
                    {
                        PDFDocument.Add(this.AddKeyValue("Material Ticket", ticket.MaterialTicketNo, 40f, 60f));
                    }


                    PDFDocument.Add(this.AddKeyValue("Account No", ticket.AccountNo, 40f, 60f));


                    PDFDocument.Add(this.AddKeyValue("Account", ticket.AccountName, 40f, 60f));

                    // Only non-empty delivery parts are kept, each followed by a line break. For
                    // example, a name and postcode give "Name\nPostcode\n", and with all parts
                    // empty the Delivery row shows a blank value.
                    var deliveryAddressText = new StringBuilder();

                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressName)) { deliveryAddressText.Append(ticket.DeliveryAddressName + "\n"); }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1)) { deliveryAddressText.Append(ticket.DeliveryAddressLine1 + "\n"); }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2)) { deliveryAddressText.Append(ticket.DeliveryAddressLine2 + "\n"); }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3)) { deliveryAddressText.Append(ticket.DeliveryAddressLine3 + "\n"); }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine4)) { deliveryAddressText.Append(ticket.DeliveryAddressLine4 + "\n"); }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode)) { deliveryAddressText.Append(ticket.DeliveryAddressPostcode + "\n"); }
                    PDFDocument.Add(this.AddKeyValue("Delivery", deliveryAddressText.ToString(), 40f, 60f));

                    PDFDocument.Add(this.AddKeyValue("SIC Code", ticket.SICCode, 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("SIC Description", ticket.SICDescription, 40f, 60f));

                    // Storno jobs print no Order Number row.
                    if (ticket.Type != OperationJobType.StornoOperationJob)
                    {
                        PDFDocument.Add(this.AddKeyValue("Order Number", ticket.OrderNo, 40f, 60f));
                    }

                    PDFDocument.Add(this.AddKeyValue("Vehicle Reg", ticket.Vehicle, 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("Carrier Reg", ticket.CarrierReg, 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("Cust Order No", ticket.CustomerOrderNo, 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("Area", ticket.Area, 40f, 60f));


                    PDFDocument.Add(AddKeyValue("Quantity", ticket.Quantity, 40f, 60));

                    PDFDocument.Add(this.AddKeyValue("EWC Code", ticket.EWCCode, 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("EWC Description", ticket.EWCDescription, 40f, 60f));
                    // Product and Waste Type show the same value; IsSkipTicket only picks the
                    // label.
                    if (ticket.IsSkipTicket)
                    PDFDocument.Add(this.AddKeyValue("Product", ticket.Product, 40f, 60f));
                    else
                        PDFDocument.Add(this.AddKeyValue("Waste Type", ticket.Product, 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("Container", ticket.Container, 40f, 60f));



                    PDFDocument.Add(this.AddKeyValue("Gross", ticket.GrossWeight, 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("Tare", ticket.TareWeight, 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("Net", ticket.NetWeight, 40f, 60f));



                    // Payment rows appear only when PrintCashValues is set, and Auth No appears
                    // only when it has a value. These rows reuse the labels Net and Gross, so they
                    // are told apart from the weight rows only by coming after them.
                    if (ticket.PrintCashValues)
                    {
                        PDFDocument.Add(this.AddKeyValue("Net", ticket.PaymentNett, 40f, 60f));
                        PDFDocument.Add(this.AddKeyValue("VAT", ticket.PaymentVatt, 40f, 60f));
                        PDFDocument.Add(this.AddKeyValue("Gross", ticket.PaymentGross, 40f, 60f));
                        PDFDocument.Add(this.AddKeyValue("Received", ticket.PaymentReceived, 40f, 60f));
                        PDFDocument.Add(this.AddKeyValue("Method", ticket.PaymentMethod, 40f, 60f));

                        if (!string.IsNullOrEmpty(ticket.PaymentCreditAuthNo))
                        {
                            PDFDocument.Add(this.AddKeyValue("Auth No", ticket.PaymentCreditAuthNo, 40f, 60f));
                        }
                    }

                    // The declaration spans the full width in textFont and wraps inside its single
                    // cell.
                    PDFDocument.Add(this.AddSingleText("I confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));

                    // Each signature present adds a left-aligned caption, then a centred image.
                    // The alignment is reset to left before the operator caption because the
                    // driver block left it centred.
                    PdfPTable sigTable = CreateTable(new float[] { 100 }, 4, 0, "none");
                    sigTable.WidthPercentage = 98; sigTable.SetWidths(new float[] { 100f });
                    sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    if (ticket.DriverSignature != null)
                    {
                        sigTable.AddCell(new Phrase("Driver's Signature", headerFont));
                        sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // GetInstance draws the signature image's transparent pixels as the given
                        // white.
                        sigTable.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                    }
                    if (ticket.OperatorSignature != null)
                    {
                        sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        sigTable.AddCell(new Phrase("Operator's Signature", headerFont));
                        sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        sigTable.AddCell(Image.GetInstance(ticket.OperatorSignature, BaseColor.WHITE));
                    }
                    PDFDocument.Add(sigTable);
                    // Each ticket starts on a new page, and a ticket taller than the page flows
                    // onto further pages. iText does not begin a page that has no content, so the
                    // call after the last ticket leaves no blank page at the end.
                    PDFDocument.NewPage();

                }
            }
            catch(Exception ex)
            {
                // The bare throw keeps the original exception and stack. GeneratePDF then stops
                // before Close, leaving the document open and the stream not rewound.
                string temp = ex.Message;
                throw;
            }
        }


        /// <summary>
        /// Builds one label/value row as its own two-column table, 98 percent of the text width.
        /// The widths are relative, so 40 and 60 split that width 40 to 60. A null value gives an
        /// empty value cell.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable textTable = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");

            textTable.WidthPercentage = 98; textTable.SetWidths(new float[] { keyWidth, valueWidth });
            textTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            textTable.AddCell(new Phrase(key, headerFont));
            textTable.AddCell(new Phrase(value, valueFont));

            return textTable;
        }

        /// <summary>
        /// Full-width single-cell table for free text in the given font, sized like the AddKeyValue
        /// rows so the two line up.
        /// </summary>
        private PdfPTable AddSingleText(string value, Font font)
        {
            PdfPTable textTable = CreateTable(new float[] { 100 }, 2, 0, "none");

            textTable.WidthPercentage = 98; textTable.SetWidths(new float[] { 100f });
            textTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            textTable.AddCell(new Phrase(value, font));

            return textTable;
        }

        /// <summary>
        /// Page event helper attached by the constructor. OnStartPage and OnEndPage are where
        /// per-page drawing such as headers or footers would go.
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

    /// <summary>
    /// Pdf class for Size 5 ticket 
    /// </summary>
    public class PDFTicket5 : PDFBase
    {
        /// <summary>
        /// Built like PDFTicket20, but the page is 80 points wide. ticketHeight must again be
        /// numeric text, so "300" gives an 80 x 300 page.
        /// </summary>
        public PDFTicket5(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            PDFDocument = new Document(PageSize.GetRectangle("80 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// As in the wide ticket, this writer belongs to this PDFTicket5's document.
        /// </summary>
        PdfWriter pdfWrite;
        /// <summary>
        /// Thread-static and separate from PDFTicket20.Sender. This layout reads only VatNo and the
        /// header image URL from it, and takes the site licence from the ticket instead.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// All three fonts are 3 point to fit the 80-point width, and valueFont also sets the
        /// outlet block in the header.
        /// </summary>
        Font headerFont = FontFactory.GetFont("Helvetica", 3f, Font.BOLD, BaseColor.BLACK);
        Font valueFont = FontFactory.GetFont("Helvetica", 3f, Font.NORMAL, BaseColor.BLACK);
        Font textFont = FontFactory.GetFont("Helvetica", 3f, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Follows the same order as PDFTicket20.GeneratePDF: set Sender, open, write the tickets,
        /// apply optional print setup, close, then rewind only if the stream was left open.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            Sender = sender;
            PDFDocument.Open();
            this.GenerateReportData(data);
            if (!string.IsNullOrEmpty(printInteraction))
            {
                this.SetupPrint(printInteraction, pdfWrite);
            }
            PDFDocument.Close();

            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Narrow ticket body. It drops the transfer note heading and the SIC description, adds the
        /// delivery address number, Haulier Ref and an optional Pen row, and moves Quantity after
        /// the weights.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            try
            {
                foreach (var ticket in data)
                {

                    // Fetched per ticket as in PDFTicket20, so Sender must be set first.
                    var img = this.TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);


                    PdfPTable imgTable = CreateTable(new float[] { 100 }, 0, 0, "none");
                    imgTable.WidthPercentage = 98; imgTable.SetWidths(new float[] { 100f });
                    imgTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    imgTable.AddCell(img);
                    imgTable.AddCell(new Phrase((ticket.OutletName + "\n"
                                                         + ticket.OutletAddress1 + "\n"
                                                         + ticket.OutletAddress2 + "\n"
                                                         + ticket.OutletAddress3 + "\n"
                                                         + ticket.OutletPostcode + "\n"
                                                         + ticket.OutletPhone + "\n"),
                                                        valueFont));

                    PDFDocument.Add(imgTable);
                    PDFDocument.Add(this.AddKeyValue("VAT Reg", Sender.VatNo, 40f, 60f));
                    // Site License here is the ticket's OutletWasteCode, not the sender's licence
                    // number.
                    PDFDocument.Add(this.AddKeyValue("Site License", ticket.OutletWasteCode, 40f, 60f));

                    PDFDocument.Add(this.AddKeyValue("Date", ticket.Date.HasValue ? ticket.Date.ToString() : "", 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("In / Out", ticket.Direction, 40f, 60f));

                    PDFDocument.Add(this.AddKeyValue("Ticket No", ticket.TicketNo, 40f, 60f));
                    if (ticket.Type == OperationJobType.SkipOperationJob)
                    {
                        PDFDocument.Add(this.AddKeyValue("Skip Ticket", ticket.SkipTicketNo, 40f, 60f));
                    }
                    if (ticket.Type == OperationJobType.MaterialOperationJob && ticket.MaterialTicketNo != ticket.TicketNo)
                    {
                        PDFDocument.Add(this.AddKeyValue("Material Ticket", ticket.MaterialTicketNo, 40f, 60f));
                    }


                    PDFDocument.Add(this.AddKeyValue("Account No", ticket.AccountNo, 40f, 60f));


                    PDFDocument.Add(this.AddKeyValue("Account", ticket.AccountName, 40f, 60f));

                    var deliveryAddressText = new StringBuilder();

                    // The delivery address number, when present, comes first. The other parts
                    // follow as in PDFTicket20, each non-empty part ending in a line break.
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressNo)) { deliveryAddressText.Append(ticket.DeliveryAddressNo + "\n"); }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressName)) { deliveryAddressText.Append(ticket.DeliveryAddressName + "\n"); }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1)) { deliveryAddressText.Append(ticket.DeliveryAddressLine1 + "\n"); }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2)) { deliveryAddressText.Append(ticket.DeliveryAddressLine2 + "\n"); }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3)) { deliveryAddressText.Append(ticket.DeliveryAddressLine3 + "\n"); }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine4)) { deliveryAddressText.Append(ticket.DeliveryAddressLine4 + "\n"); }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode)) { deliveryAddressText.Append(ticket.DeliveryAddressPostcode + "\n"); }
                    PDFDocument.Add(this.AddKeyValue("Delivery", deliveryAddressText.ToString(), 40f, 60f));

                    PDFDocument.Add(this.AddKeyValue("SIC Code", ticket.SICCode, 40f, 60f));

                    if (ticket.Type != OperationJobType.StornoOperationJob)
                    {
                        PDFDocument.Add(this.AddKeyValue("Order Number", ticket.OrderNo, 40f, 60f));
                    }

                    PDFDocument.Add(this.AddKeyValue("Vehicle Reg", ticket.Vehicle, 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("Carrier Reg", ticket.CarrierReg, 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("Haulier Ref", ticket.HaulierRef, 40f, 60f));
                        PDFDocument.Add(this.AddKeyValue("Cust Order No", ticket.CustomerOrderNo, 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("Area", ticket.Area, 40f, 60f));


                    PDFDocument.Add(this.AddKeyValue("EWC Code", ticket.EWCCode, 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("EWC Desc", ticket.EWCDescription, 40f, 60f));
                    PDFDocument.Add(this.AddKeyValue("Container", ticket.Container, 40f, 60f));

                    
                    // Weights drop ".00" wherever it appears, so "1250.00" prints as "1250" while
                    // "1250.50" is unchanged. Empty or null weights print a row with a blank
                    // value, which also keeps Replace from being called on null.
                    if(!string.IsNullOrEmpty(ticket.GrossWeight))
                        {
                        PDFDocument.Add(this.AddKeyValue("Gross", ticket.GrossWeight.Replace(".00",""), 40f, 60f));
                    }
                    else { PDFDocument.Add(this.AddKeyValue("Gross",  "", 40f, 60f)); }
                    if (!string.IsNullOrEmpty(ticket.TareWeight) ) 
                    {
                        PDFDocument.Add(this.AddKeyValue("Tare", ticket.TareWeight.Replace(".00",""), 40f, 60f));
                    }
                    else { PDFDocument.Add(this.AddKeyValue("Tare",  "", 40f, 60f)); }
                    if (!string.IsNullOrEmpty(ticket.NetWeight))
                    {
                        PDFDocument.Add(this.AddKeyValue("Net", ticket.NetWeight.Replace(".00",""), 40f, 60f));
                    }
                    else { PDFDocument.Add(this.AddKeyValue("Net", "", 40f, 60f)); }
                    PDFDocument.Add(this.AddKeyValue("Quantity", ticket.Quantity, 40f, 60f));
                    
                    

                    // Payment block as in PDFTicket20, shown only when PrintCashValues is set.
                    if (ticket.PrintCashValues)
                    {
                        PDFDocument.Add(this.AddKeyValue("Net", ticket.PaymentNett, 40f, 60f));
                        PDFDocument.Add(this.AddKeyValue("VAT", ticket.PaymentVatt, 40f, 60f));
                        PDFDocument.Add(this.AddKeyValue("Gross", ticket.PaymentGross, 40f, 60f));
                        PDFDocument.Add(this.AddKeyValue("Received", ticket.PaymentReceived, 40f, 60f));
                        PDFDocument.Add(this.AddKeyValue("Method", ticket.PaymentMethod, 40f, 60f));

                        if (!string.IsNullOrEmpty(ticket.PaymentCreditAuthNo))
                        {
                            PDFDocument.Add(this.AddKeyValue("Auth No", ticket.PaymentCreditAuthNo, 40f, 60f));
                        }
                    }
                    // Pen / Bin 
                    if (!string.IsNullOrEmpty(ticket.PenCode))
                    {
                        PDFDocument.Add(this.AddKeyValue("Pen", ticket.PenCode, 40f, 60f));
                    }

                    PDFDocument.Add(this.AddSingleText("I confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));

                    // Signature table built as in PDFTicket20: a caption, then a centred image,
                    // for each signature present.
                    PdfPTable sigTable = CreateTable(new float[] { 100 }, 4, 0, "none");
                    sigTable.WidthPercentage = 98; sigTable.SetWidths(new float[] { 100f });
                    sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    if (ticket.DriverSignature != null)
                    {
                        sigTable.AddCell(new Phrase("Driver's Signature", headerFont));
                        sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        sigTable.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                    }
                    if (ticket.OperatorSignature != null)
                    {
                        sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        sigTable.AddCell(new Phrase("Operator's Signature", headerFont));
                        sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        sigTable.AddCell(Image.GetInstance(ticket.OperatorSignature, BaseColor.WHITE));
                    }
                    PDFDocument.Add(sigTable);
                    // One page per ticket; the call after the last ticket adds no blank page.
                    PDFDocument.NewPage();

                }
            }
            catch(Exception ex)
            {
                // Rethrows unchanged, so a failure leaves the document open.
                string s = ex.Message;
                throw;
            }
        }


        /// <summary>
        /// Same row builder as in PDFTicket20, but with this class's 3-point fonts.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable textTable = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");

            textTable.WidthPercentage = 98; textTable.SetWidths(new float[] { keyWidth, valueWidth });
            textTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            textTable.AddCell(new Phrase(key, headerFont));
            textTable.AddCell(new Phrase(value, valueFont));

            return textTable;
        }

        /// <summary>
        /// Full-width free-text row, aligned with the AddKeyValue rows.
        /// </summary>
        private PdfPTable AddSingleText(string value, Font font)
        {
            PdfPTable textTable = CreateTable(new float[] { 100 }, 2, 0, "none");

            textTable.WidthPercentage = 98; textTable.SetWidths(new float[] { 100f });
            textTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            textTable.AddCell(new Phrase(value, font));

            return textTable;
        }

        /// <summary>
        /// Page hooks with empty bodies, as in PDFTicket20.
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
