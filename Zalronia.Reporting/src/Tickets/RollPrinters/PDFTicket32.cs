/*
 * Builds a roll-printer waste transfer ticket as a PDF in memory with iTextSharp, one page per
 * ticket. The constructor creates the narrow page, the memory stream and a writer bound to both.
 * GeneratePDF stores the sender in a per-thread static, opens the document and has
 * GenerateReportData write every ticket as a stack of small full-width tables. It then applies
 * print settings if asked, closes the document and returns the stream. Rows come from AddKeyValue
 * (bold label beside a value) or addSingleText (one cell), and the sender supplies the logo and
 * VAT number repeated on every page.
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
    public class PDFTicket32 : PDFBase
    {

        /// <summary>
        /// The writer created for this instance's document, which GeneratePDF uses for SetupPrint.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// Static per thread and set on every GeneratePDF call, so each generation uses the
        /// sender assigned on its own thread.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Labels use this bold font and values the normal one; all three fonts are Helvetica 7pt
        /// black and are created once per instance.
        /// </summary>
        iTextSharp.text.Font headerFont = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
        iTextSharp.text.Font valueFont = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        iTextSharp.text.Font textFont = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Margins arrive as left, top, right, bottom but are passed to Document as left, right,
        /// top, bottom, which is the order that constructor takes.
        /// </summary>
        public PDFTicket32(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // The size string is read as width then height in points, so the page is always 160
            // points wide (about 2.2 inches) and ticketHeight points tall; for example a
            // ticketHeight of "600" gives a 160 by 600 point page, so ticketHeight must be a
            // number written as text.
            PDFDocument = new Document(PageSize.GetRectangle("160 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();

            // Binding the writer to the document makes everything later added to PDFDocument land
            // in DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, DocumentMemoryStream);

            // The attached handler's start and end page hooks do nothing.
            pdfWrite.PageEvent = new itsEvents();

            CloseStream = closeWriterOpen;

            // When true, closing the document also closes DocumentMemoryStream; when false the
            // stream stays open after Close so the caller can read it.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Order matters: the document must be open before content is added, and print settings are
        /// applied to the writer while it is still open, before Close finalises the PDF into the
        /// stream.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            // Must be set before GenerateReportData, which reads Sender for the logo and VAT
            // number on every page; a null sender with at least one ticket throws there.
            Sender = sender;

            PDFDocument.Open();

            this.GenerateReportData(data);

            if (!string.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }

            PDFDocument.Close();

            // A closed MemoryStream cannot be repositioned, so the rewind happens only when the
            // writer left the stream open, letting the caller read from the start.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes the tickets in list order; each row is its own table, so the order of the Add
        /// calls below is the print order on the ticket.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            try
            {
                foreach (PdfTicket item in data)
                {
                    // The logo is loaded again for each ticket from the sender's URL.
                    Image logoImage = base.TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);

                    PdfPTable mainTable = CreateTable(new float[] { 100f }, 0, 0, "none");

                    mainTable.WidthPercentage = 98;
                    mainTable.SetWidths(new float[] { 100f });

                    mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    mainTable.AddCell(logoImage);
                    // Outlet fields are joined with no empty checks, so a null or empty part still
                    // leaves a blank line, since concatenating null yields an empty string; this
                    // block uses a smaller 6pt font.
                    mainTable.AddCell(new Phrase(item.OutletName + "\n" + item.OutletAddress1 + "\n" + item.OutletAddress2 + "\n" + item.OutletAddress3 + "\n" + item.OutletPostcode + "\n" + item.OutletPhone + "\n\nControlled Waste Transfer Note\n\n", FontFactory.GetFont("Helvetica", 6, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(mainTable);

                    PDFDocument.Add(AddKeyValue("VAT Reg", Sender.VatNo, 40, 60));

                    PDFDocument.Add(AddKeyValue("Site Licence", item.OutletWasteCode, 40, 60));

                    PDFDocument.Add(AddKeyValue("Ticket No", item.TicketNo, 40, 60));

                    PDFDocument.Add(AddKeyValue("In / Out", item.Direction, 40, 60));

                    // ToString on the nullable date uses the current culture's default format,
                    // which includes the time.
                    PDFDocument.Add(AddKeyValue("Date", item.Date.HasValue ? item.Date.ToString() : "", 40, 60));

                    PDFDocument.Add(AddKeyValue("Account", item.AccountName, 40, 60));

                    // Only non-empty delivery lines are kept, each ending in a newline; with all
                    // six empty the Address value is an empty string.
                    StringBuilder addressSb = new StringBuilder();

                    if (!string.IsNullOrEmpty(item.DeliveryAddressName))
                    {
                        addressSb.Append(item.DeliveryAddressName + "\n");
                    }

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

                    if (!string.IsNullOrEmpty(item.DeliveryAddressPostcode))
                    {
                        addressSb.Append(item.DeliveryAddressPostcode + "\n");
                    }

                    PDFDocument.Add(AddKeyValue("Address", addressSb.ToString(), 40, 60));

                    PDFDocument.Add(AddKeyValue("SIC Code", item.SICCode, 40, 60));

                    PDFDocument.Add(AddKeyValue("Cust Order No", item.CustomerOrderNo, 40, 60));

                    PDFDocument.Add(AddKeyValue("Vehicle Reg.", item.Vehicle, 40, 60));

                    PDFDocument.Add(AddKeyValue("Vehicle Type", item.VehicleType, 40, 60));

                    PDFDocument.Add(AddKeyValue("Carrier Name", item.Haulier, 40, 60));

                    PDFDocument.Add(AddKeyValue("Carrier Reg", item.CarrierReg, 40, 60));

                    // Skip tickets always show their transfer note number. Material tickets show
                    // it only when it differs from the ticket number, so a note equal to the
                    // ticket number (both "1042", say) is not printed twice. Other job types get
                    // no transfer note row.
                    if (item.Type == OperationJobType.Skip)
                    {
                        PDFDocument.Add(AddKeyValue("Transfer Note No.", item.SkipTicketNo, 40, 60));
                    }
                    else if (item.Type == OperationJobType.Material)
                    {
                        if (item.MaterialTicketNo != item.TicketNo)
                        {
                            PDFDocument.Add(AddKeyValue("Transfer Note No.", item.MaterialTicketNo, 40, 60));
                        }
                    }

                    // Codes are compared case-sensitively. W, O and R get the EWC rows; the next
                    // check adds Q for the product rows, so a Q ticket shows product but no EWC,
                    // and any other code shows neither.
                    if (item.OutletActivityCode == "W" || item.OutletActivityCode == "O" || item.OutletActivityCode == "R")
                    {
                        PDFDocument.Add(AddKeyValue("EWC Code", item.EWCCode, 40, 60));

                        PDFDocument.Add(AddKeyValue("EWC Description", item.EWCDescription, 40, 60));
                    }

                    if (item.OutletActivityCode == "Q" || item.OutletActivityCode == "R" || item.OutletActivityCode == "W" || item.OutletActivityCode == "O")
                    {
                        PDFDocument.Add(AddKeyValue("Product", item.Product, 40, 60));

                        PDFDocument.Add(AddKeyValue("Product Desc.", item.ProductDescription, 40, 60));
                    }

                    // Each weight row appears only for a positive value. Convert.ToDecimal parses
                    // with the current culture and throws on text that is not a number, which ends
                    // the whole run through the catch below.
                    bool grossPresent = false;
                    bool tarePresent = false; ;

                    if (!string.IsNullOrEmpty(item.GrossWeight))
                    {
                        if (Convert.ToDecimal(item.GrossWeight) > 0)
                        {
                            PDFDocument.Add(AddKeyValue("Gross", item.GrossWeight, 40, 60));

                            grossPresent = true;
                        }
                    }

                    if (!string.IsNullOrEmpty(item.TareWeight))
                    {
                        if (Convert.ToDecimal(item.TareWeight) > 0)
                        {
                            PDFDocument.Add(AddKeyValue("Tare", item.TareWeight, 40, 60));

                            tarePresent = true;
                        }
                    }

                    // Net prints only when both Gross and Tare printed; for example gross "12.5"
                    // with tare "0" shows the Gross row alone.
                    if (grossPresent && tarePresent)
                    {
                        PDFDocument.Add(AddKeyValue("Net", item.NetWeight, 40, 60));
                    }

                    PDFDocument.Add(AddKeyValue("Quantity", item.Quantity, 40, 60));
                    // A single-space cell serves as a blank spacer line.
                    PDFDocument.Add(addSingleText(" ", textFont));

                    // Cash rows print only when PrintCashValues is set; Name, Date and Reference
                    // are skipped when empty, while Net, VAT and Total always print.
                    if (item.PrintCashValues)
                    {
                        PDFDocument.Add(AddKeyValue("Cash Details", "", 40, 60));

                        if (!string.IsNullOrEmpty(item.PaymentName))
                        {
                            PDFDocument.Add(AddKeyValue("Name", item.PaymentName, 40, 60));
                        }
                        if (!string.IsNullOrEmpty(item.PaymentDate))
                        {
                            PDFDocument.Add(AddKeyValue("Date", item.PaymentDate, 40, 60));
                        }

                        PDFDocument.Add(AddKeyValue("Net", item.PaymentNett, 40, 60));
                        PDFDocument.Add(AddKeyValue("VAT", item.PaymentVatt, 40, 60));
                        PDFDocument.Add(AddKeyValue("Total", item.PaymentGross, 40, 60));

                        if (!string.IsNullOrEmpty(item.PaymentCreditAuthNo))
                        {
                            PDFDocument.Add(AddKeyValue("Reference", item.PaymentCreditAuthNo, 40, 60));
                        }
                    }
                    PDFDocument.Add(addSingleText(" ", textFont));
                    PDFDocument.Add(AddKeyValue("Notes", item.Notes, 40, 60));

                    PDFDocument.Add(addSingleText(" ", textFont));

                    PDFDocument.Add(addSingleText("I confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));

                    // One column, so every AddCell below starts a new row: a label row, then the
                    // signature image row beneath it.
                    PdfPTable signatureTable = CreateTable(new float[] { 100 }, 4, 0, "none");

                    signatureTable.WidthPercentage = 98;
                    signatureTable.SetWidths(new float[] { 100 });

                    signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    if (item.OperatorSignature != null)
                    {
                        // Alignment is set on DefaultCell before each AddCell because a cell takes
                        // the default's settings at the moment it is added; labels go left and
                        // images centred.
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        signatureTable.AddCell(new Phrase("Operator's Signature", headerFont));
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // Signature bytes are decoded as an image, and white, the colour of the
                        // page, is passed as the transparency colour.
                        signatureTable.AddCell(Image.GetInstance(item.OperatorSignature, BaseColor.WHITE));
                    }

                    // Each signature block is independent, so either one can be absent without
                    // affecting the other.
                    if (item.DriverSignature != null)
                    {
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        signatureTable.AddCell(new Phrase("Driver's Signature", headerFont));
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        signatureTable.AddCell(Image.GetInstance(item.DriverSignature, BaseColor.WHITE));
                    }

                    PDFDocument.Add(signatureTable);

                    // Starts a new page so the next ticket begins at the top of its own page.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                // Any failure stops rendering at that point and is passed on to the caller.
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
        /// A single full-width, left-aligned cell, used for spacer lines and the waste hierarchy
        /// declaration.
        /// </summary>
        private PdfPTable addSingleText(string value, iTextSharp.text.Font font)
        {
            PdfPTable pdfTable = CreateTable(new float[] { 100f }, 2, 0, "none");

            pdfTable.WidthPercentage = 98;
            pdfTable.SetWidths(new float[] { 100f });

            pdfTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            pdfTable.AddCell(new Phrase(value, font));

            return pdfTable;
        }

        /// <summary>
        /// Both overrides are empty, so this handler adds no headers or footers to any page.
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
