/*
 * Builds a PDF in memory for roll printers, one page per ticket, on a page 160 points wide, where
 * every weight and product value is read from the ticket itself. The constructor creates the
 * document, the memory stream and the writer but does not open the document. GeneratePDF must be
 * called afterwards: it stores the sender in a thread-static field, opens the document, lays out
 * each ticket through GenerateReportData, applies optional print setup, closes the document and
 * rewinds the stream if it is still open. GenerateReportData stacks a header table, many key and
 * value rows from AddKeyValue, a declaration from AddSingleText and a signature table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;
using FenbeNia;
using Zalronia.DataBase;
using static FenbeNia.RollPrinterHelper;
namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// Single-item roll-printer ticket: every weight and product field comes from the ticket itself
    /// rather than from a list of items.
    /// </summary>
    public class PDFTicket18 : PDFBase
    {
        /// <summary>
        /// The writer created for this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Static per thread with no initializer, so on a new thread it is null until GeneratePDF
        /// sets it. GenerateReportData reads it for the header image, the fallback address and the
        /// contact rows.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// The bold font styles every key and signature label, and valueFont styles every value.
        /// All fonts are 7 point Helvetica so the text fits the narrow page.
        /// </summary>
        Font headerFont = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        Font valueFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        Font textFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        Font textFontUnderlined = FontFactory.GetFont("Helvetica", 7, Font.UNDERLINE, BaseColor.BLACK);

        /// <summary>
        /// Document takes margins in the order left, right, top, bottom, so paddingRight and
        /// paddingTop are passed in a different order from the parameter list.
        /// </summary>
        public PDFTicket18(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // ticketHeight must be a single number in points, because it is appended to "160 " to
            // build the page size.
            PDFDocument = new Document(PageSize.GetRectangle("160 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new System.IO.MemoryStream();
            // Binding the writer before the document is opened is what sends everything added
            // later into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The handler's overrides have empty bodies, so nothing extra is drawn when a page
            // starts or ends.
            pdfWrite.PageEvent = new itsEvents();

            // This flag is copied to the writer: when it is true, closing the document also closes
            // the memory stream, and GeneratePDF then skips rewinding it.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }
        /// <summary>
        /// Returns the stream that the constructor created, so each instance is meant to produce
        /// one PDF. If data is null, GenerateReportData throws when it loops over it.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            // This must happen before GenerateReportData, which reads Sender for every ticket.
            Sender = sender;

            // The document must be open before GenerateReportData adds any table to it.
            PDFDocument.Open();

            // Errors inside are passed on to the caller.
            GenerateReportData(data);

            // Print setup runs after the content and before Close, and only when printInteraction
            // is not empty.
            if (!string.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }

            // Close writes out the finished PDF. When CloseStream is true it also closes the
            // memory stream.
            PDFDocument.Close();

            if (!CloseStream)
            {
                // Only an open stream can be rewound; when the writer closes the stream, setting
                // Position would throw.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }
        /// <summary>
        /// For each ticket, adds a header, then spacer-separated sections of key and value rows,
        /// then signatures, and ends with a page break.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            try
            {
                foreach (var ticket in data)
                {
                    // The header image is loaded again for every ticket, always from the same
                    // sender URL.
                    iTextSharp.text.Image img = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                    // Built with the same settings as valueFont and used only for the address
                    // block in the header.
                    Font font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                    // A single column at 98% of the page width holds the centred header image,
                    // with the address in the cell below it.
                    PdfPTable table = CreateTable(new float[] { 100 }, 0, borderColor: "none");
                    table.WidthPercentage = 98;
                    table.SetWidths(new float[] { 100 });
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(img);

                    List<string> address = new List<string>();

                    // The outlet address is used only when line 1 has text; otherwise the whole
                    // block falls back to the sender's address, so the two are never mixed.
                    if (!string.IsNullOrWhiteSpace(ticket.OutletAddress1))
                    {
                        // The invoice name takes precedence over the outlet name, and only one of
                        // the two is shown.
                        if (!string.IsNullOrEmpty(ticket.OutletInvoiceName))
                        {
                            address.Add(ticket.OutletInvoiceName);
                        }
                        else if (!string.IsNullOrWhiteSpace(ticket.OutletName))
                        {
                            // The outlet name is tested with IsNullOrWhiteSpace, while the invoice
                            // name is tested with IsNullOrEmpty. An invoice name made only of
                            // spaces therefore still wins and prints as a blank first line.
                            address.Add(ticket.OutletName);
                        }

                        if (!string.IsNullOrEmpty(ticket.OutletAddress1))
                        {
                            address.Add(ticket.OutletAddress1);
                        }
                        if (!string.IsNullOrEmpty(ticket.OutletAddress2))
                        {
                            address.Add(ticket.OutletAddress2);
                        }
                        if (!string.IsNullOrEmpty(ticket.OutletAddress3))
                        {
                            address.Add(ticket.OutletAddress3);
                        }
                        if (!string.IsNullOrEmpty(ticket.OutletTown))
                        {
                            address.Add(ticket.OutletTown);
                        }
                        if (!string.IsNullOrEmpty(ticket.OutletPostcode))
                        {
                            address.Add(ticket.OutletPostcode);
                        }
                    }
                    else
                    {
                        // The fallback block uses Sender's Address4 where the outlet block uses a
                        // town, and it reads Sender, which must not be null.
                        if (!string.IsNullOrEmpty(Sender.Name))
                        {
                            address.Add(Sender.Name);
                        }
                        if (!string.IsNullOrEmpty(Sender.Address1))
                        {
                            address.Add(Sender.Address1);
                        }
                        if (!string.IsNullOrEmpty(Sender.Address2))
                        {
                            address.Add(Sender.Address2);
                        }
                        if (!string.IsNullOrEmpty(Sender.Address3))
                        {
                            address.Add(Sender.Address3);
                        }
                        if (!string.IsNullOrEmpty(Sender.Address4))
                        {
                            address.Add(Sender.Address4);
                        }
                        if (!string.IsNullOrEmpty(Sender.Postcode))
                        {
                            address.Add(Sender.Postcode);
                        }
                    }

                    // Parts are joined with newlines only, so skipped empty parts leave no blank
                    // lines and there is no trailing newline.
                    table.AddCell(new Phrase(string.Join("\n", address.ToArray()), font));
                    // The header table is added before any key and value rows, so it sits at the
                    // top of each ticket's page.
                    PDFDocument.Add(table);

                    // A key and value pair of single spaces is used as a blank spacer row
                    // throughout.
                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));
                    // These company rows come from Sender and print the same on every ticket's
                    // page in one call.
                    PDFDocument.Add(AddKeyValue("Telephone No:", Sender.Phone, 40, 60));
                    PDFDocument.Add(AddKeyValue("Fax No:", Sender.Fax, 40, 60));
                    PDFDocument.Add(AddKeyValue("VAT Reg:", Sender.VatNo, 40, 60));
                    // Trimmed only when non-empty, so a null reference prints as blank instead of
                    // throwing.
                    PDFDocument.Add(AddKeyValue("Landfill Tax Reg No:", !string.IsNullOrEmpty(Sender.Reference1) ? Sender.Reference1.Trim() : "", 40, 60));
                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    // Below are the ticket, outlet and customer sections.
                    PDFDocument.Add(AddKeyValue("TicketNo:", ticket.TicketNo, 40, 60));
                    // Date and time are split using fixed formats, so they do not depend on the
                    // current culture, unlike the single combined field in the other ticket.
                    PDFDocument.Add(AddKeyValue("Date:", ticket.Date.HasValue ? ticket.Date.Value.ToString("dd/MM/yyyy") : "", 40, 60));
                    // "HH" is the 24-hour clock, so a quarter past two in the afternoon prints as
                    // 14:15. Without a Date, both the Date row and the Time row are blank.
                    PDFDocument.Add(AddKeyValue("Time:", ticket.Date.HasValue ? ticket.Date.Value.ToString("HH:mm") : "", 40, 60));
                    PDFDocument.Add(AddKeyValue("Outlet:", ticket.OutletName, 40, 60));
                    PDFDocument.Add(AddKeyValue("Site Licence:", ticket.OutletWasteCode, 40, 60));
                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    // The trailing spaces in these keys change only the printed label text.
                    PDFDocument.Add(AddKeyValue("Customer Acc No:  ", ticket.AccountNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Customer Acc Name:  ", ticket.AccountName, 40, 60));
                    PDFDocument.Add(AddKeyValue("Site Name:  ", ticket.DeliveryAddressName, 40, 60));

                    // Each delivery line that is kept ends in a newline, so the value ends with a
                    // newline whenever any line is present. The postcode gets its own row below.
                    var sb = new StringBuilder();
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1))
                    {
                        sb.Append(ticket.DeliveryAddressLine1 + "\n");
                    }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2))
                    {
                        sb.Append(ticket.DeliveryAddressLine2 + "\n");
                    }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3))
                    {
                        sb.Append(ticket.DeliveryAddressLine3 + "\n");
                    }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine4))
                    {
                        sb.Append(ticket.DeliveryAddressLine4 + "\n");
                    }
                    PDFDocument.Add(AddKeyValue("Site Address: ", sb.ToString(), 40, 60));
                    PDFDocument.Add(AddKeyValue("Postcode: ", ticket.DeliveryAddressPostcode, 40, 60));
                    PDFDocument.Add(AddKeyValue("Sic Code: ", ticket.SICCode, 40, 60));
                    PDFDocument.Add(AddKeyValue("Customer Order No: ", ticket.CustomerOrderNo, 40, 60));
                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    // Transport section: vehicle, haulier, carrier registration and consignment
                    // reference.
                    PDFDocument.Add(AddKeyValue("Vehicle Reg:", ticket.Vehicle, 40, 60));
                    PDFDocument.Add(AddKeyValue("Haulier:", ticket.Haulier, 40, 60));
                    PDFDocument.Add(AddKeyValue("Waste Carrier Reg:", ticket.CarrierReg, 40, 60));
                    PDFDocument.Add(AddKeyValue("Consignment Note No:", ticket.HaulierRef, 40, 60));
                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    // Product section, followed by the waste code section. Both use the label
                    // "Description:" for different fields.
                    PDFDocument.Add(AddKeyValue("Product Code:", ticket.Product, 40, 60));
                    PDFDocument.Add(AddKeyValue("Description:", ticket.ProductDescription, 40, 60));
                    PDFDocument.Add(AddKeyValue("Unit of Sale:", ticket.UnitOfSaleDesc, 40, 60));
                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));
                    PDFDocument.Add(AddKeyValue("EWC Code:", ticket.EWCCode, 40, 60));
                    PDFDocument.Add(AddKeyValue("Description:", ticket.EWCDescription, 40, 60));
                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    // A heading with an empty value; the weight values below are printed as
                    // supplied, without removing ".00".
                    PDFDocument.Add(AddKeyValue("Weights", "", 40, 60));
                    // Each weight row is followed by its tally row, with Tare listed before Gross
                    // and Net.
                    PDFDocument.Add(AddKeyValue("Tare:", ticket.TareWeight, 40, 60));
                    PDFDocument.Add(AddKeyValue("Tally No:", ticket.TareTally, 40, 60));
                    PDFDocument.Add(AddKeyValue("Gross:", ticket.GrossWeight, 40, 60));
                    PDFDocument.Add(AddKeyValue("Tally No:", ticket.GrossTally, 40, 60));
                    PDFDocument.Add(AddKeyValue("Net:", ticket.NetWeight, 40, 60));
                    PDFDocument.Add(AddKeyValue("Quantity:", ticket.Quantity, 40, 60));

                    // The payment block is optional and brings its own spacer, so without it the
                    // Quantity row runs straight into the spacer above the declaration.
                    if (ticket.PrintCashValues)
                    {
                        PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));
                        PDFDocument.Add(AddKeyValue("Net", ticket.PaymentNett, 40, 60));
                        PDFDocument.Add(AddKeyValue("VAT", ticket.PaymentVatt, 40, 60));
                        PDFDocument.Add(AddKeyValue("Gross", ticket.PaymentGross, 40, 60));
                    }

                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));
                    // Added through AddSingleText, so the declaration uses textFont and is centred
                    // across the full width.
                    PDFDocument.Add(AddSingleText("I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));
                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    // The positional 4 is passed to CreateTable as its second argument, giving
                    // this table different padding from the key and value rows, which pass 2.
                    PdfPTable customerSignatureTable = CreateTable(new float[] { 100 }, 4, borderColor: "none");
                    // Same width and single column as the header, with left alignment as the
                    // default for labels.
                    customerSignatureTable.WidthPercentage = 98;
                    customerSignatureTable.SetWidths(new float[] { 100 });
                    customerSignatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    customerSignatureTable.AddCell(new Phrase("Driver's Name", headerFont));
                    customerSignatureTable.AddCell(new Phrase(ticket.Driver, valueFont));
                    // The driver's name row always prints. The signature label and image are added
                    // only when a signature is present.
                    if (ticket.DriverSignature != null)
                    {
                        customerSignatureTable.AddCell(new Phrase("Driver's Signature", headerFont));
                        customerSignatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // Transparent pixels of the signature take white, the colour of the page.
                        customerSignatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                    }

                    // Resets alignment after a possible centred signature image, so the operator
                    // label stays left aligned.
                    customerSignatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // The operator's name row always prints, whether or not either signature
                    // exists.
                    customerSignatureTable.AddCell(new Phrase("Weighbridge Operator", headerFont));
                    customerSignatureTable.AddCell(new Phrase(ticket.WeighbridgeOperator, valueFont));
                    // Same pattern as for the driver: the label is left aligned and the image is
                    // centred.
                    if (ticket.OperatorSignature != null)
                    {
                        customerSignatureTable.AddCell(new Phrase("Operator's Signature", headerFont));
                        customerSignatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        customerSignatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, BaseColor.WHITE));
                    }

                    // The signature table is built fresh for each ticket, so the centred alignment
                    // left by an operator image does not carry over to the next ticket.
                    PDFDocument.Add(customerSignatureTable);

                    // A page break after each ticket, so each ticket starts on a new page.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the same exception with its original stack trace, so
                // GeneratePDF and its caller see the failure as if it had not been caught.
                var msg = ex.Message;
                throw;
            }

            return;
        }
        /// <summary>
        /// Each call returns a separate two-column table, so every pair is its own row. The widths
        /// are relative: with 5-point side margins, the content is 150 points, 98% of that is 147,
        /// and a 40:60 split gives 58.8 points for the key and 88.2 for the value.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            // The 2 passed here is the same value that AddSingleText passes, so both kinds of row
            // are built alike.
            PdfPTable table = CreateTable(new float[] { keyWidth, valueWidth }, 2, borderColor: "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { keyWidth, valueWidth });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(key, headerFont));
            table.AddCell(new Phrase(value, valueFont));
            return table;
        }

        /// <summary>
        /// Returns a one-column table at 98% width holding one phrase in the given font, centred.
        /// </summary>
        private PdfPTable AddSingleText(string value, Font font)
        {
            PdfPTable table = CreateTable(new float[] { 100 }, 2, borderColor: "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { 100 });
            // Unlike the other ticket, single-text rows here are centred, which affects the
            // declaration text and any other single line.
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(value, font));
            return table;
        }

        /// <summary>
        /// Attached to the writer in the constructor. Its empty overrides leave page start and page
        /// end without extra drawing.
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
