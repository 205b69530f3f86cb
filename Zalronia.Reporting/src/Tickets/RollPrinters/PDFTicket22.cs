/*
 * Renders a list of tickets as a PDF for a roll printer, 160 points wide, and returns it in a
 * memory stream. The constructor sizes the page, creates the writer over a new memory stream and
 * attaches a page-event helper whose handlers do nothing. GeneratePDF stores the company details
 * in a thread-static field, opens the document, lays out every ticket on its own page, optionally
 * applies print settings, then closes the document and returns the stream. Each ticket is built
 * from stacked one- or two-column tables: a centred header image and company address, then
 * label/value rows for ticket, delivery, item, payment and signature details.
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
using Zalronia.Core;
namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// Relies on members inherited from PDFBase for the document, stream, table creation, image
    /// loading and print setup; one instance owns one document and one writer.
    /// </summary>
    public class PDFTicket22 : PDFBase
    {
        /// <summary>
        /// The writer created for this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Static per thread and overwritten on each GeneratePDF call, so each generation prints
        /// the company header set on its own thread.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Bold 7pt Helvetica for every label cell, including the signature captions.
        /// </summary>
        Font headerFont = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// Used for values, the company address block and the blank spacer rows.
        /// </summary>
        Font valueFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// Used only for the declaration paragraph printed near the end of each ticket.
        /// </summary>
        Font textFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// The Document constructor takes margins in the order left, right, top, bottom, so the top
        /// and right arguments are swapped into place here.
        /// </summary>
        public PDFTicket22(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // GetRectangle parses a "width height" string, so a ticketHeight of "800" gives a page
            // 160 points wide and 800 points tall.
            PDFDocument = new Document(PageSize.GetRectangle("160 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The helper's start- and end-page handlers are empty, so no header or footer is drawn
            // on any page.
            pdfWrite.PageEvent = new itsEvents();

            // When false, closing the document leaves the memory stream open so it can be rewound
            // and returned for reading; when true, closing the document also closes the stream.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }
        public System.IO.MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction, ZalroniaDataContext dc)
        {
            // Must be set before layout, because GenerateReportData reads the header image URL and
            // the company address from this field.
            Sender = sender;

            // The document has to be open before GenerateReportData adds any element to it.
            PDFDocument.Open();

            // Any exception while laying out tickets is passed on to the caller.
            GenerateReportData(data, dc);

            // Print settings are applied only when an interaction string is supplied, and this
            // happens while the document is still open.
            if (!string.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }

            PDFDocument.Close();

            // Rewinds the still-open stream so the caller reads the PDF from its first byte.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }
        /// <summary>
        /// Builds the base URL used for site icons, then adds each ticket as its own page; a null
        /// data list, null TicketItems or any rendering error is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data, ZalroniaDataContext dc)
        {
            try
            {
                // The domain setting is combined with a protocol below to form the base URL for
                // the site icon handler.
                String urlToUse = SettingsHelper.LoadSetting("syscontextdomain", dc);

                String defProtocol = SettingsHelper.LoadSetting("sysdefaultprotocol", dc);

                // The protocol comes from the setting if present, otherwise from the current
                // request's scheme, and falls back to "http" when neither gives a value.
                if (string.IsNullOrEmpty(defProtocol))
                {
                    if (System.Web.HttpContext.Current != null)
                    {
                        defProtocol = System.Web.HttpContext.Current.Request.Url.Scheme;
                    }

                    if (string.IsNullOrEmpty(defProtocol))
                    {
                        defProtocol = "http";
                    }
                }

                // Without an HTTP context, a blank domain setting is replaced by the pdfimageurl
                // setting, which is used unchanged with no protocol added.
                if (System.Web.HttpContext.Current == null)
                {
                    if (string.IsNullOrEmpty(urlToUse))
                        urlToUse = SettingsHelper.LoadSetting("pdfimageurl", dc);
                    else
                        urlToUse = defProtocol + "://" + urlToUse;
                }
                else
                {
                    if (!string.IsNullOrEmpty(urlToUse))
                    {
                        urlToUse = defProtocol + "://" + urlToUse;
                    }
                    else
                    {
                        // With a request but no domain setting, the request host is used; only
                        // port 80 is left out, so a request on port 8080 adds ":8080" and a
                        // request on 443 adds ":443".
                        urlToUse = defProtocol + "://" + System.Web.HttpContext.Current.Request.Url.Host;
                        if (System.Web.HttpContext.Current.Request.Url.Port != 80)
                        {
                            urlToUse += ":" + System.Web.HttpContext.Current.Request.Url.Port.ToString();
                        }
                    }
                }

                foreach (var ticket in data)
                {
                    iTextSharp.text.Image img = null;

                    // A null LocationCode is treated as empty, and the match is case-insensitive,
                    // while the icon URL keeps the original casing, so "RP" requests
                    // "rollprinter-RP".
                    switch ((ticket.LocationCode ?? "").ToLower())
                    {
                        case "rp":
                            img = TransalateImageUrlToImage(urlToUse + "/Icons/SiteStyleIcon.ashx?image=rollprinter-" + ticket.LocationCode);
                            break;
                        default:
                            // Every other location code uses the company's roll-printer header
                            // image URL.
                            img = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                            break;
                    }



                    // One centred column holding a spacer, the image, a spacer, the address and a
                    // final spacer, each in its own row.
                    PdfPTable table = CreateTable(new float[] { 100 }, 0, borderColor: "none");
                    table.WidthPercentage = 98;
                    table.SetWidths(new float[] { 100 });
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    table.AddCell(new Phrase(" "));
                    table.AddCell(img);
                    table.AddCell(new Phrase(" "));
                    // Null address parts concatenate as empty strings, so they still leave an
                    // empty line in the block.
                    table.AddCell(new Phrase(Sender.Name + "\n" + Sender.Address1 + "\n" + Sender.Address2 + "\n" + Sender.Address3 + "\n" + Sender.Postcode + "\n" + Sender.Phone + "\n", valueFont));
                    table.AddCell(new Phrase(" "));

                    PDFDocument.Add(table);

                    // Every key/value row is a separate two-column table, with the label taking 40
                    // parts and the value 60 parts of the width.
                    PDFDocument.Add(AddKeyValue("VAT Reg", Sender.VatNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Site License", Sender.LicenceNo, 40, 60));
                    // A missing date prints an empty value; otherwise the value's default string
                    // form, which depends on the current culture, is shown.
                    PDFDocument.Add(AddKeyValue("Date", ticket.Date.HasValue ? ticket.Date.ToString() : "", 40, 60));
                    PDFDocument.Add(AddKeyValue("In / Out", ticket.Direction, 40, 60));
                    PDFDocument.Add(AddKeyValue("Ticket No", ticket.TicketNo, 40, 60));

                    // Quarry tickets show the skip ticket number, weighing tickets show the
                    // material ticket number only when it differs from the ticket number, and any
                    // other type shows neither.
                    if (ticket.Type == OperationJobType.Quarry)
                    {
                        PDFDocument.Add(AddKeyValue("Skip Ticket", ticket.SkipTicketNo, 40, 60));
                    }
                    else if (ticket.Type == OperationJobType.Weighing && ticket.MaterialTicketNo != ticket.TicketNo)
                    {
                        PDFDocument.Add(AddKeyValue("Material Ticket", ticket.MaterialTicketNo, 40, 60));
                    }

                    PDFDocument.Add(AddKeyValue("Account No", ticket.AccountNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Account", ticket.AccountName, 40, 60));

                    // Only non-empty address parts are added, each followed by a newline, so blank
                    // parts leave no gap and an address with no parts prints an empty value.
                    var sb = new StringBuilder();
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressNo))
                    {
                        sb.Append(ticket.DeliveryAddressNo + "\n");
                    }
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressName))
                    {
                        sb.Append(ticket.DeliveryAddressName + "\n");
                    }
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
                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode))
                    {
                        sb.Append(ticket.DeliveryAddressPostcode + "\n");
                    }

                    PDFDocument.Add(AddKeyValue("Delivery", sb.ToString(), 40, 60));
                    PDFDocument.Add(AddKeyValue("SIC Code", ticket.SICCode, 40, 60));

                    // Materials tickets leave out the order number row; every other type prints
                    // it.
                    if (ticket.Type != OperationJobType.Materials)
                    {
                        PDFDocument.Add(AddKeyValue("Order Number", ticket.OrderNo, 40, 60));
                    }

                    PDFDocument.Add(AddKeyValue("Vehicle Reg", ticket.Vehicle, 40, 60));
                    PDFDocument.Add(AddKeyValue("Carrier Reg", ticket.CarrierReg, 40, 60));
                    PDFDocument.Add(AddKeyValue("Reference", ticket.HaulierRef, 40, 60));
                    PDFDocument.Add(AddKeyValue("Cust Order No", ticket.CustomerOrderNo, 40, 60));
                    PDFDocument.Add(AddKeyValue("Area", ticket.Area, 40, 60));
                    PDFDocument.Add(AddKeyValue("Container", ticket.Container, 40, 60));

                    // Each item gets a blank spacer row followed by its own block of rows; a null
                    // item list makes this loop throw.
                    foreach (var item in ticket.TicketItems)
                    {
                        PDFDocument.Add(AddSingleText(" ", valueFont));
                        PDFDocument.Add(AddKeyValue("EWC Code", item.EWCCode, 40, 60));
                        PDFDocument.Add(AddKeyValue("EWC Desc", item.EWCDescription, 40, 60));
                        PDFDocument.Add(AddKeyValue("Product Code", item.Product, 40, 60));
                        PDFDocument.Add(AddKeyValue("Product Desc", item.ProductDescription, 40, 60));
                        // The C# literal "\\" is one backslash, so unit "T" with description
                        // "Tonne" prints as "T \ Tonne".
                        PDFDocument.Add(AddKeyValue("Unit", item.Unit + " \\ " + item.UnitOfSaleDesc, 40, 60));
                        if (!string.IsNullOrEmpty(item.GrossWeight))
                        {
                            // Replace removes every ".00" in the string, so "1250.00" prints as
                            // "1250" while "12.50" is unchanged.
                            PDFDocument.Add(AddKeyValue("Gross", item.GrossWeight.Replace(".00", ""), 40, 60));
                        }
                        else
                        {
                            // A missing weight still prints its label with an empty value, so each
                            // item block keeps the same set of rows.
                            PDFDocument.Add(AddKeyValue("Gross", "", 40, 60));
                        }

                        if (!string.IsNullOrEmpty(item.TareWeight))
                        {
                            PDFDocument.Add(AddKeyValue("Tare", item.TareWeight.Replace(".00", ""), 40, 60));
                        }
                        else
                        {
                            PDFDocument.Add(AddKeyValue("Tare", "", 40, 60));
                        }

                        if (!string.IsNullOrEmpty(item.NetWeight))
                        {
                            PDFDocument.Add(AddKeyValue("Net", item.NetWeight.Replace(".00", ""), 40, 60));
                        }
                        else
                        {
                            PDFDocument.Add(AddKeyValue("Net", "", 40, 60));
                        }

                        PDFDocument.Add(AddKeyValue("Quantity", item.Quantity, 40, 60));
                    }

                    // The total is printed only for two or more items, since a single item's net
                    // weight is already shown in its own block.
                    if (ticket.TicketItems.Count > 1)
                    {
                        PDFDocument.Add(AddSingleText(" ", valueFont));
                        PDFDocument.Add(AddKeyValue("Total Net", ticket.TotalNetWeight.Replace(".00", ""), 40, 60));
                        PDFDocument.Add(AddSingleText(" ", valueFont));
                    }

                    // Payment rows appear only when the ticket asks for cash values, and the
                    // authorisation number is added only when one is present.
                    if (ticket.PrintCashValues)
                    {
                        PDFDocument.Add(AddKeyValue("Net", ticket.PaymentNett, 40, 60));
                        PDFDocument.Add(AddKeyValue("VAT", ticket.PaymentVatt, 40, 60));
                        PDFDocument.Add(AddKeyValue("Gross", ticket.PaymentGross, 40, 60));
                        PDFDocument.Add(AddKeyValue("Received", ticket.PaymentReceived, 40, 60));
                        PDFDocument.Add(AddKeyValue("Method", ticket.PaymentMethod, 40, 60));
                        if (!string.IsNullOrEmpty(ticket.PaymentCreditAuthNo))
                        {
                            PDFDocument.Add(AddKeyValue("Auth No", ticket.PaymentCreditAuthNo, 40, 60));
                        }
                    }

                    // The pen row appears only for tickets that carry a pen code.
                    if (!string.IsNullOrEmpty(ticket.PenCode))
                    {
                        PDFDocument.Add(AddKeyValue("Pen", ticket.PenCode, 40, 60));
                    }
                    // This declaration is printed on every ticket, whatever its type.
                    PDFDocument.Add(AddSingleText("I confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));

                    // Signatures 
                    PdfPTable customerSignatureTable = CreateTable(new float[] { 100 }, 2, 1, borderColor: "white");
                    customerSignatureTable.WidthPercentage = 98;
                    customerSignatureTable.SetWidths(new float[] { 100 });
                    // DefaultCell settings apply to every cell added later, so each signature
                    // block sets left alignment for its caption and centred alignment for its
                    // content.
                    customerSignatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    // Each signature appears only when its image is present; with no images and no
                    // customer box the table has no cells.
                    if (ticket.DriverSignature != null)
                    {
                        customerSignatureTable.AddCell(new Phrase("Driver's Signature", headerFont));
                        customerSignatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        customerSignatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, BaseColor.BLACK));
                    }

                    if (ticket.OperatorSignature != null)
                    {
                        // Resets to left because the driver block may have left the default
                        // alignment centred.
                        customerSignatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        customerSignatureTable.AddCell(new Phrase("Operator's Signature", headerFont));
                        customerSignatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        customerSignatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, BaseColor.BLACK));
                    }

                    // The customer box is added only for material tickets leaving the site, and
                    // the comparison with "Out" is case-sensitive.
                    if (ticket.IsMaterialTicket && ticket.Direction == "Out") //// Add customer signature
                    {
                        customerSignatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        customerSignatureTable.AddCell(new Phrase("Customer's Signature", headerFont));
                        // A black border makes the empty signature box visible, and the six line
                        // breaks inside it set the box's height.
                        customerSignatureTable.DefaultCell.BorderColor = BaseColor.BLACK;
                        customerSignatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        customerSignatureTable.AddCell(new Paragraph("\r\n" + "\r\n" + "\r\n" + "\r\n" + "\r\n" + "\r\n"));
                    }

                    PDFDocument.Add(customerSignatureTable);

                    // Starting a new page after each ticket puts the next ticket at the top of its
                    // own page.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                // A bare throw rethrows the original exception with its stack trace, so the caller
                // sees where the layout failed.
                throw;
            }

            return;
        }
        /// <summary>
        /// Builds a borderless two-column row at 98% of the page width, with the key in the bold
        /// font and the value in the normal font; widths are relative, so 40 and 60 split the row
        /// 40% to 60%.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable table = CreateTable(new float[] { keyWidth, valueWidth }, 2, borderColor: "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { keyWidth, valueWidth });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(key, headerFont));
            table.AddCell(new Phrase(value, valueFont));
            return table;
        }

        /// <summary>
        /// Builds a borderless one-column row used both for blank spacer lines and for the
        /// declaration text.
        /// </summary>
        private PdfPTable AddSingleText(string value, Font font)
        {
            PdfPTable table = CreateTable(new float[] { 100 }, 2, borderColor: "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { 100 });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(value, font));
            return table;
        }

        /// <summary>
        /// Page-event hooks attached to the writer; both overrides are empty, so pages get no extra
        /// drawing.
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
