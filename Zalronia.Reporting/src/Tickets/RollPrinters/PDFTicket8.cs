/*
 * Builds a roll-printer weighbridge ticket as a PDF in memory with iTextSharp, one page per
 * ticket. The constructor sets up the narrow page, its memory stream and a writer bound to both.
 * GeneratePDF stores the sender in a per-thread static, opens the document and lets
 * GenerateReportData write every ticket as a series of small full-width tables. It then applies
 * print settings if asked, closes the document and returns the stream. Every labelled row is
 * printed whether or not it has a value, and blank key/value rows separate the sections of sender,
 * ticket, customer, vehicle, product, weights and signatures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using static FenbeNia.RollPrinterHelper;
using Zalronia.Core;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class PDFTicket8 : PDFBase
    {
        /// <summary>
        /// The writer created for this instance's document, which it uses for SetupPrint.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// Static per thread and overwritten by every GeneratePDF call, so each generation uses
        /// the sender assigned on its own thread.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Keys use this bold font and values the normal one, all Helvetica 7pt black.
        /// </summary>
        iTextSharp.text.Font headerFont = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
        iTextSharp.text.Font valueFont = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        iTextSharp.text.Font textFont = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        iTextSharp.text.Font textFontUnderlined = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.UNDERLINE, BaseColor.BLACK);

        /// <summary>
        /// Margins arrive as left, top, right, bottom but are passed to Document as left, right,
        /// top, bottom, the order that constructor takes.
        /// </summary>
        public PDFTicket8(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // The size string is read as width then height in points, so the page is always 160
            // points wide and ticketHeight points tall; a ticketHeight of "600" gives a 160 by 600
            // point page, so it must be a number written as text.
            PDFDocument = new Document(PageSize.GetRectangle("160 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();

            // Binding the writer to the document makes all content added to PDFDocument land in
            // DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, DocumentMemoryStream);

            pdfWrite.PageEvent = new itsEvents();

            CloseStream = closeWriterOpen;

            // When true, closing the document also closes DocumentMemoryStream; when false the
            // stream stays open after Close for the caller to read.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// The document must be open before content is added, and print settings go to the writer
        /// while it is still open, before Close finalises the PDF into the stream.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            // Must be set before GenerateReportData, which reads Sender for the logo, address,
            // phone, fax and VAT rows; a null sender with any ticket throws there.
            Sender = sender;

            PDFDocument.Open();

            this.GenerateReportData(data);

            if (!string.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }


            PDFDocument.Close();

            // A closed MemoryStream cannot be repositioned, so the rewind happens only when the
            // stream was left open, letting the caller read from the start.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes tickets in list order; each row is its own table, so the order of the Add calls
        /// below is the print order.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            try
            {
                foreach (PdfTicket item in data)
                {
                    // The logo is loaded again for each ticket from the sender's URL.
                    Image logoImage = base.TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);

                    // This local hides the field of the same name, so every use of textFont inside
                    // the loop refers to this per-ticket instance.
                    iTextSharp.text.Font textFont = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);

                    PdfPTable mainTable = CreateTable(new float[] { 100f }, 0, 0, "none");

                    mainTable.WidthPercentage = 98;
                    mainTable.SetWidths(new float[] { 100f });

                    mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    mainTable.AddCell(logoImage);

                    // Sender name and address parts are kept only when non-empty and then joined
                    // with newlines, so missing parts leave no blank lines and no trailing
                    // newline; with all six empty the cell holds an empty string.
                    List<string> sendDetails = new List<string>();

                    if (!string.IsNullOrEmpty(Sender.Name))
                    {
                        sendDetails.Add(Sender.Name);
                    }

                    if (!string.IsNullOrEmpty(Sender.Address1))
                    {
                        sendDetails.Add(Sender.Address1);
                    }

                    if (!string.IsNullOrEmpty(Sender.Address2))
                    {
                        sendDetails.Add(Sender.Address2);
                    }

                    if (!string.IsNullOrEmpty(Sender.Address3))
                    {
                        sendDetails.Add(Sender.Address3);
                    }

                    if (!string.IsNullOrEmpty(Sender.Address4))
                    {
                        sendDetails.Add(Sender.Address4);
                    }

                    if (!string.IsNullOrEmpty(Sender.Postcode))
                    {
                        sendDetails.Add(Sender.Postcode);
                    }

                    mainTable.AddCell(new Phrase(string.Join("\n", sendDetails.ToArray()), textFont));

                    PDFDocument.Add(mainTable);

                    // A key/value row of single spaces gives a blank line as tall as a normal row,
                    // separating sections.
                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    PDFDocument.Add(AddKeyValue("Telephone No:", Sender.Phone, 40, 60));

                    PDFDocument.Add(AddKeyValue("Fax No:", Sender.Fax, 40, 60));

                    PDFDocument.Add(AddKeyValue("VAT Reg:", Sender.VatNo, 40, 60));

                    PDFDocument.Add(AddKeyValue("Landfill Tax Reg No:", Sender.VatNo, 40, 60));

                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    PDFDocument.Add(AddKeyValue("TicketNo:", item.TicketNo, 40, 60));

                    // The date and time are printed in fixed formats whatever the culture; a
                    // ticket at 14:05 shows "14:05" on the Time row, and with no date both rows
                    // are blank.
                    PDFDocument.Add(AddKeyValue("Date:", item.Date.HasValue ? item.Date.Value.ToString("dd/MM/yyyy") : "", 40, 60));

                    PDFDocument.Add(AddKeyValue("Time:", item.Date.HasValue ? item.Date.Value.ToString("HH:mm") : "", 40, 60));

                    PDFDocument.Add(AddKeyValue("Outlet:", item.OutletName, 40, 60));

                    PDFDocument.Add(AddKeyValue("Site Licence:", item.OutletWasteCode, 40, 60));

                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    PDFDocument.Add(AddKeyValue("Customer Acc No:  ", item.AccountNo, 40, 60));

                    PDFDocument.Add(AddKeyValue("Customer Acc Name:  ", item.AccountName, 40, 60));

                    PDFDocument.Add(AddKeyValue("Site Name:  ", item.DeliveryAddressName, 40, 60));

                    StringBuilder addressSb = new StringBuilder();

                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine1))
                    {
                        addressSb.Append(item.DeliveryAddressLine1 + "\n");
                    }

                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine2))
                    {
                        addressSb.Append(item.DeliveryAddressLine2 + "\n");
                    }

                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine3))
                    {
                        addressSb.Append(item.DeliveryAddressLine3 + "\n");
                    }

                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine4))
                    {
                        addressSb.Append(item.DeliveryAddressLine4 + "\n");
                    }
                    PDFDocument.Add(AddKeyValue("Site Address: ", addressSb.ToString(), 40, 60));

                    PDFDocument.Add(AddKeyValue("Postcode: ", item.DeliveryAddressPostcode, 40, 60));

                    PDFDocument.Add(AddKeyValue("Sic Code: ", item.SICCode, 40, 60));

                    PDFDocument.Add(AddKeyValue("Customer Order No: ", item.CustomerOrderNo, 40, 60));

                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    PDFDocument.Add(AddKeyValue("Vehicle Reg:", item.Vehicle, 40, 60));

                    PDFDocument.Add(AddKeyValue("Haulier:", item.Haulier, 40, 60));

                    PDFDocument.Add(AddKeyValue("Waste Carrier Reg:", item.CarrierReg, 40, 60));

                    PDFDocument.Add(AddKeyValue("Consignment Note No:", item.HaulierRef, 40, 60));

                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    PDFDocument.Add(AddKeyValue("Product Code:", item.Product, 40, 60));

                    PDFDocument.Add(AddKeyValue("Description:", item.ProductDescription, 40, 60));

                    PDFDocument.Add(AddKeyValue("Unit of Sale:", item.UnitOfSaleDesc, 40, 60));

                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    PDFDocument.Add(AddKeyValue("EWC Code:", item.EWCCode, 40, 60));

                    PDFDocument.Add(AddKeyValue("Description:", item.EWCDescription, 40, 60));

                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    // Weight rows print whatever text each field holds, empty or zero included,
                    // with the tally number after tare and after gross.
                    PDFDocument.Add(AddKeyValue("Weights", "", 40, 60));

                    PDFDocument.Add(AddKeyValue("Tare:", item.TareWeight, 40, 60));
                    PDFDocument.Add(AddKeyValue("Tally No:", item.TareTally, 40, 60));

                    PDFDocument.Add(AddKeyValue("Gross:", item.GrossWeight, 40, 60));
                    PDFDocument.Add(AddKeyValue("Tally No:", item.GrossTally, 40, 60));

                    PDFDocument.Add(AddKeyValue("Net:", item.NetWeight, 40, 60));

                    PDFDocument.Add(AddKeyValue("Quantity:", item.Quantity, 40, 60));

                    // Cash totals print only when PrintCashValues is set, after a spacer row.
                    if (item.PrintCashValues)
                    {
                        PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));
                        PDFDocument.Add(AddKeyValue("Net", item.PaymentNett, 40, 60));
                        PDFDocument.Add(AddKeyValue("VAT", item.PaymentVatt, 40, 60));
                        PDFDocument.Add(AddKeyValue("Gross", item.PaymentGross, 40, 60));
                    }

                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    // Centred, because this class's addSingleText centres its cell, and wrapped
                    // within the 98% width.
                    PDFDocument.Add(addSingleText("I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));

                    PDFDocument.Add(AddKeyValue(" ", " ", 40, 60));

                    // One column, so each AddCell is its own row; the driver and weighbridge
                    // operator name rows always print, while each signature prints only when
                    // present.
                    PdfPTable signatureTable = CreateTable(new float[] { 100 }, 4, 0, "none");

                    signatureTable.WidthPercentage = 98;
                    signatureTable.SetWidths(new float[] { 100 });

                    signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    signatureTable.AddCell(new Phrase("Driver's Name", headerFont));
                    signatureTable.AddCell(new Phrase(item.Driver, valueFont));

                    if (item.DriverSignature != null)
                    {
                        signatureTable.AddCell(new Phrase("Driver's Signature", headerFont));
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // Signature bytes are decoded as an image, with white, the colour of the
                        // page, passed as the transparency colour.
                        signatureTable.AddCell(Image.GetInstance(item.DriverSignature, BaseColor.WHITE));
                    }

                    // Reset to left because the driver signature branch may have left DefaultCell
                    // centred, and each cell takes the default's alignment when it is added.
                    signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    signatureTable.AddCell(new Phrase("Weighbridge Operator", headerFont));
                    signatureTable.AddCell(new Phrase(item.WeighbridgeOperator, valueFont));

                    if (item.OperatorSignature != null)
                    {
                        signatureTable.AddCell(new Phrase("Operator's Signature", headerFont));
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        signatureTable.AddCell(Image.GetInstance(item.OperatorSignature, BaseColor.WHITE));
                    }

                    PDFDocument.Add(signatureTable);

                    // Starts a new page so the next ticket begins at the top of its own page.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                // An exception ends rendering and is passed on to the caller.
                var a = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Builds one two-column row at 98% of the usable width, split in the keyWidth to
        /// valueWidth ratio. Every call here passes 40 and 60; with 5-point margins each side the
        /// 150 usable points give a 147-point table, a 58.8-point label and an 88.2-point value,
        /// and long values wrap within their cell.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable pdfTable = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, "none");

            pdfTable.WidthPercentage = 98;
            pdfTable.SetWidths(new float[] { keyWidth, valueWidth });

            pdfTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            pdfTable.AddCell(new Phrase(key, headerFont));
            pdfTable.AddCell(new Phrase(value, valueFont));

            return pdfTable;
        }

        /// <summary>
        /// A single full-width, centred cell, used here only for the waste hierarchy declaration.
        /// </summary>
        private PdfPTable addSingleText(string value, iTextSharp.text.Font font)
        {
            PdfPTable pdfTable = CreateTable(new float[] { 100f }, 2, 0, "none");

            pdfTable.WidthPercentage = 98;
            pdfTable.SetWidths(new float[] { 100f });

            pdfTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            pdfTable.AddCell(new Phrase(value, font));

            return pdfTable;
        }

        /// <summary>
        /// Both overrides are empty, so this handler adds nothing to any page.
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
