/*
 * Builds a PDF of weighbridge and waste duty-of-care tickets into an in-memory stream, using
 * iTextSharp, from a list of ticket records and the sender's company details. The constructor
 * creates an A4 document and binds a writer to a MemoryStream. GeneratePDF stores the sender in a
 * thread-static field, opens the document, renders every ticket through GenerateReportData,
 * applies print settings only if asked, then closes and rewinds the stream. For each ticket,
 * GenerateReportData calls AddHeader, lays out the boxed sections in a three-column table, calls
 * AddFooter and can append a page of attached images. The header image is loaded once per call
 * into a field and reused by AddHeader, so Sender must be set before any rendering starts.
 */
using System.Web;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using FenbeNia;

    /// <summary>
    /// Used for the Roll Printer PDF ticket
    /// </summary>
    public class PDFTicket26 : PDFBase
    {
        /// <summary>
        /// Gets or sets sender object that is shown on all tickets
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        /// <summary>
        /// Shows if we are rendering ticket
        /// </summary>
        public static int CurrentRecord;

        /// <summary>
        /// Writes PDF Object
        /// </summary>
        public PdfWriter pdfWrite;

        /// <summary>
        /// Colour of shading for cells
        /// </summary>
        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);

        /// <summary>
        /// Show Header on Reports
        /// </summary>
        public static bool ShowHeader = true;

        /// <summary>
        /// Show Footer on Reports
        /// </summary>
        public static bool ShowFooter = true;

        /// <summary>
        /// Image placed in the left column of every ticket header. GenerateReportData loads it once
        /// per call from Sender's header image URL, and AddHeader adds the same instance for each
        /// ticket.
        /// </summary>
        private iTextSharp.text.Image hi;

        private Font TableDataFont = FontFactory.GetFont("Helvetica", TableContentFontSize, BaseColor.BLACK);

        private Font TableDataFontBold = FontFactory.GetFont("Helvetica", TableContentFontSize, Font.BOLD, BaseColor.BLACK);

        private Font TableDataFontLarger = FontFactory.GetFont("Helvetica", TableContentFontSize + 3, BaseColor.BLACK);

        /// <summary>
        /// The constructor sets this after fixing TableContentFontSize at 7, so it is Helvetica at
        /// 9 points (7 + 2). Most ticket text, headings included, uses it.
        /// </summary>
        private Font ui;

        private PdfContentByte canvas;

        /// <summary>
        /// Initializes new instance of the <see cref="PDFTicket26"/> class - for tickets
        /// </summary>
        /// <param name="paddingLeft">Sets the left padding for reports</param>
        /// <param name="paddingTop"> Sets the top padding for reports</param>
        /// <param name="paddingRight">Sets the right padding for reports</param>
        /// <param name="paddingBottom">Sets the bottom padding for reports</param>
        /// <param name="closeWriterOpen">Allows trusting PDFWriter to this object</param>
        /// <param name="ticketHeight"> Used for roll tickets needs to be defined</param>
        public PDFTicket26(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // Must come before the next line, which reads it when building the font.
            TableContentFontSize = 7;
            ui = FontFactory.GetFont("Helvetica", TableContentFontSize + 2, BaseColor.BLACK);
            // iText's Document takes its margins as left, right, top, bottom, so the constructor's
            // arguments are reordered here to match.
            this.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            this.DocumentMemoryStream = new MemoryStream();
            // Binds the writer to the document and the memory stream. This has to happen before
            // GeneratePDF opens the document, or the added content has no output.
            this.pdfWrite = PdfWriter.GetInstance(PDFDocument, this.DocumentMemoryStream);
            CloseStream = closeWriterOpen;
            // With false, closing the document leaves the MemoryStream open, so GeneratePDF can
            // rewind and return it. With true, the writer closes the stream when the document
            // closes.
            this.pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Generates and formats the PDF.
        /// </summary>
        /// <param name="data">Ticket data to render</param>
        /// <param name="sender">Company information shown on the tickets</param>
        /// <param name="printInteraction">Empty use different concationation order i.e. "" or Part1,Part2 or Part2,Part1</param>
        /// <param name="showImages">Whether associated images are appended after each ticket</param>
        /// <returns>It retuns a memory stream with byte array of the built PDF</returns>
        public MemoryStream GeneratePDF(List<RollPrinterHelper.PdfTicket> data, CompanyInformation sender, string printInteraction, bool showImages)
        {
            // The sender is kept per thread; the header reads it for each ticket.
            Sender = sender;
            PageFormatType = FormatType.Email;
            // The document must be open before any table is added; every ticket is added inside
            // GenerateReportData.
            PDFDocument.Open();
            this.GenerateReportData(data, showImages);
            // SetupPrint works through the writer, so it runs after the content and before Close
            // finishes the writer. A null or empty value skips it.
            if (!string.IsNullOrEmpty(printInteraction))
            {
                this.SetupPrint(printInteraction, this.pdfWrite);
            }

            // Closing writes the last page and the end of the PDF into DocumentMemoryStream.
            this.PDFDocument.Close();

            // Rewinding lets the caller read from the first byte. If the constructor got true, the
            // stream is already closed here, and setting Position on a closed MemoryStream throws
            // ObjectDisposedException, which the empty catch absorbs.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch
            {
                // ignored
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Gets Report data and adds to PDF Document.
        /// </summary>
        /// <param name="data">Ticket data to render</param>
        /// <param name="showImages">Whether associated images are appended after each ticket</param>
        private void GenerateReportData(List<RollPrinterHelper.PdfTicket> data, bool showImages)
        {
            
            // Loaded once per call and reused for every ticket's header. Sender must already be
            // assigned (GeneratePDF does this first); a null Sender throws here.
            hi = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
            canvas = pdfWrite.DirectContent;
       
            // Despite its name, this is false until the first ticket has been drawn. NewPage
            // therefore runs only between tickets: the first ticket uses the page opened by
            // GeneratePDF, and each later ticket starts a fresh page.
            bool isfirstpage = false;
            foreach (RollPrinterHelper.PdfTicket ticket in data)
            {
                if (isfirstpage)
                {
                    PDFDocument.NewPage();
                }

                isfirstpage = true;
                // Each ticket runs in the same order: header, then body tables, then footer, then
                // optional images.
                this.AddHeader(ticket);

                // Widths are relative. With 3, 92, 3 the middle cell takes about 94% of the width
                // (92 of 98), and the empty outer cells act as margins. Header and footer use the
                // same split, so all three line up.
                PdfPTable TableSpacer = CreateTable(new float[] { 3, 92, 3 }, 7, 0f, "none");

                // Three columns: a box, a narrow gap, a box. Every row added to it below must add
                // up to three columns, or the row is not drawn.
                PdfPTable TableMain = CreateTable(new float[] { 50, 3, 50 }, 0, 0.0f, "none");

                // Each section is a bordered one-column table wrapping an inner table of text
                // lines. The inner table supplies the content; the outer one supplies the box.
                PdfPTable leftTable = CreateTable(new float[] { 100 }, 7, 0.5f, "black");

                PdfPTable leftTableInner1 = CreateTable(new float[] { 100 }, 0f, 0f, "none");
                // AddCell copies DefaultCell settings at the moment of each call. So the heading
                // is centred, and the alignment is set back to left before the body lines.
                leftTableInner1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                leftTableInner1.AddCell(new Phrase("Customer Details", ui));
                leftTableInner1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                leftTableInner1.AddCell(new Phrase(" ", ui));
                leftTableInner1.AddCell(new Phrase("Customer: " + ticket.AccountName, ui));
                leftTableInner1.AddCell(new Phrase(" ", ui));
                leftTableInner1.AddCell(new Phrase("Address 1: " + ticket.AccountAddressLine1, ui));
                leftTableInner1.AddCell(new Phrase("Address 2: " + ticket.AccountAddressLine2, ui));
                leftTableInner1.AddCell(new Phrase("Address 3: " + ticket.AccountAddressLine3, ui));
                leftTableInner1.AddCell(new Phrase("PostCode: " + ticket.AccountAddressPostcode, ui));
                leftTableInner1.AddCell(new Phrase(" ", ui));
                leftTableInner1.AddCell(new Phrase("Order No: " + ticket.CustomerOrderNo, ui));
                leftTableInner1.AddCell(new Phrase(" ", ui));
                leftTableInner1.AddCell(new Phrase("Account No: " + ticket.AccountNo, ui));

                leftTable.AddCell(leftTableInner1);

                PdfPTable rightTable = CreateTable(new float[] { 100 }, 7, 0.5f, "black");

                PdfPTable rightTableInner1 = CreateTable(new float[] { 100 }, 0f, 0f, "none");
                rightTableInner1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                rightTableInner1.AddCell(new Phrase("Haulier Details", ui));
                rightTableInner1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                rightTableInner1.AddCell(new Phrase(" ", ui));
                rightTableInner1.AddCell(new Phrase("Reg No: " + ticket.Vehicle, ui));
                rightTableInner1.AddCell(new Phrase(" ", ui));
                rightTableInner1.AddCell(new Phrase("Vehicle Type: " + ticket.VehicleType, ui));
                rightTableInner1.AddCell(new Phrase(" ", ui));
                rightTableInner1.AddCell(new Phrase("Haulier Name: " + ticket.Haulier, ui));
                rightTableInner1.AddCell(new Phrase(" ", ui));
                rightTableInner1.AddCell(new Phrase("WCL No: " + ticket.WasteCarrierLicense, ui));
                rightTableInner1.AddCell(new Phrase(" ", ui));
                // Keeps the label when there is no expiry date. A present date is printed in the
                // current culture's short date format.
                rightTableInner1.AddCell(new Phrase("Expiry Date: " + (ticket.WasteCarrierLicExp.HasValue ? System.Convert.ToDateTime(ticket.WasteCarrierLicExp).ToShortDateString() : ""), ui));
                rightTableInner1.AddCell(new Phrase(" ", ui));
                rightTableInner1.AddCell(new Phrase("Origin: " + ticket.AreaDescription, ui));
                rightTable.AddCell(rightTableInner1);

                PdfPTable leftTable2 = CreateTable(new float[] { 100 }, 7, 0.5f, "black");

                PdfPTable leftTable2Inner1 = CreateTable(new float[] { 100 }, 0f, 0f, "none");
                leftTable2Inner1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                leftTable2Inner1.AddCell(new Phrase("Section A (Waste Description & Waste Code)", ui));
                leftTable2Inner1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                leftTable2Inner1.AddCell(new Phrase(" ", ui));
                leftTable2Inner1.AddCell(new Phrase("Waste Description: " + ticket.ProductDescription, ui));
                leftTable2Inner1.AddCell(new Phrase("EWC Code: " + ticket.EWCCode, ui));
                leftTable2Inner1.AddCell(new Phrase("EWC Description: " + ticket.EWCDescription, ui));

                // The ABPR line appears only when a category exists. The grazing notice in the
                // footer refers to this number.
                if (!string.IsNullOrEmpty(ticket.ABPCategory))
                {
                    leftTable2Inner1.AddCell(new Phrase("ABPR: " + ticket.ABPCategory, ui));
                }

                leftTable2.AddCell(leftTable2Inner1);


                PdfPTable rightTable2 = CreateTable(new float[] { 100 }, 7, 0.5f, "black");

                // Five columns at 30/20/10/20/20: label, value, gap, tally label, tally value.
                // Colspan 5 makes the heading and the blank below it each fill a whole row.
                PdfPTable rightTable2Inner1 = CreateTable(new float[] { 30, 20, 10, 20, 20 }, 0f, 0f, "none");
                rightTable2Inner1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                rightTable2Inner1.DefaultCell.Colspan = 5;

                rightTable2Inner1.AddCell(new Phrase("Weight Information", ui));
                rightTable2Inner1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                rightTable2Inner1.AddCell(new Phrase(" ", ui));

                // Back to single cells. The Gross line and the Tare line each add exactly five
                // cells, one full row apiece.
                rightTable2Inner1.DefaultCell.Colspan = 1;
                rightTable2Inner1.AddCell(new Phrase("Gross Weight: ", ui));
                rightTable2Inner1.AddCell(new Phrase(ticket.GrossWeight, ui));
                rightTable2Inner1.AddCell(new Phrase(" ", ui));
                rightTable2Inner1.AddCell(new Phrase("Tally 1: ", ui));
                // A null or empty tally becomes an empty cell, so the row still has its fifth
                // cell.
                rightTable2Inner1.AddCell(new Phrase(!string.IsNullOrEmpty(ticket.GrossTally) ? ticket.GrossTally : "", ui));

                rightTable2Inner1.AddCell(new Phrase("Tare Weight: ", ui));
                rightTable2Inner1.AddCell(new Phrase(ticket.TareWeight, ui));
                rightTable2Inner1.AddCell(new Phrase(" ", ui));
                rightTable2Inner1.AddCell(new Phrase("Tally 2: ", ui));
                rightTable2Inner1.AddCell(new Phrase(!string.IsNullOrEmpty(ticket.TareTally) ? ticket.TareTally : "", ui));
                
                rightTable2Inner1.AddCell(new Phrase("Net Weight: ", ui));
                rightTable2Inner1.AddCell(new Phrase(ticket.NetWeight, ui));

                // Net Weight adds only two cells. This wide blank completes the row, because
                // PdfPTable does not draw a row that is left incomplete.
                rightTable2Inner1.DefaultCell.Colspan = 4;
                rightTable2Inner1.AddCell(new Phrase(" ", ui));
                rightTable2.AddCell(rightTable2Inner1);

                PdfPTable leftTable3 = CreateTable(new float[] { 100 }, 7, 0.5f, "black");

                PdfPTable leftTable3Inner1 = CreateTable(new float[] { 100 }, 0f, 0f, "none");
                leftTable3Inner1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The heading gains " / Cash Details" when PrintCashValues is set. The payment
                // lines below follow the same flag.
                leftTable3Inner1.AddCell(new Phrase("Comments" + (ticket.PrintCashValues ? " / Cash Details" : ""), ui));
                leftTable3Inner1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                if (!string.IsNullOrEmpty(ticket.Notes))
                {
                    leftTable3Inner1.AddCell(new Phrase(" ", ui));
                    leftTable3Inner1.AddCell(new Phrase(ticket.Notes, ui));
                }

                if (ticket.PrintCashValues) 
                { 
                    leftTable3Inner1.AddCell(new Phrase(" ", ui));
                    leftTable3Inner1.AddCell(new Phrase("NET: " + ticket.PaymentNett, ui));
                    leftTable3Inner1.AddCell(new Phrase("VAT: " + ticket.PaymentVatt, ui));
                    leftTable3Inner1.AddCell(new Phrase("TOTAL: " + ticket.PaymentGross, ui));
                }

                // The trailing blank leaves a gap at the bottom of the box even when neither notes
                // nor cash lines were added.
                leftTable3Inner1.AddCell(new Phrase(" ", ui));

                leftTable3.AddCell(leftTable3Inner1);

                PdfPTable leftTable4 = CreateTable(new float[] { 100 }, 7, 0.5f, "black");

                PdfPTable leftTable4Inner1 = CreateTable(new float[] { 100 }, 0f, 0f, "none");
                leftTable4Inner1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                leftTable4Inner1.AddCell(new Phrase("Section B (Waste Holder)", ui));
                leftTable4Inner1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                leftTable4Inner1.AddCell(new Phrase(" ", ui));
                leftTable4Inner1.AddCell(new Phrase("Customer: " + ticket.DeliveryAddressName, ui));
                leftTable4Inner1.AddCell(new Phrase(" ", ui));
                leftTable4Inner1.AddCell(new Phrase("Address 1: " + ticket.DeliveryAddressLine1, ui));
                leftTable4Inner1.AddCell(new Phrase("Address 2: " + ticket.DeliveryAddressLine2, ui));
                leftTable4Inner1.AddCell(new Phrase("Address 3: " + ticket.DeliveryAddressLine3, ui));
                leftTable4Inner1.AddCell(new Phrase("Postcode: " + ticket.DeliveryAddressPostcode, ui));
                leftTable4Inner1.AddCell(new Phrase(" ", ui));
                leftTable4Inner1.AddCell(new Phrase("SIC Code (2007): " + ticket.SICCode, ui));

                leftTable4.AddCell(leftTable4Inner1);

                PdfPTable leftTable5 = CreateTable(new float[] { 100 }, 7, 0.5f, "black");

                PdfPTable leftTable5Inner1 = CreateTable(new float[] { 100 }, 0f, 0f, "none");
                leftTable5Inner1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                leftTable5Inner1.AddCell(new Phrase("Section C (Receiver of the Waste)", ui));
                leftTable5Inner1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                leftTable5Inner1.AddCell(new Phrase(" ", ui));
                leftTable5Inner1.AddCell(new Phrase("Site Name: " + ticket.OutletInvoiceName + ", " + ticket.OutletName, ui));
                leftTable5Inner1.AddCell(new Phrase(" ", ui));
                leftTable5Inner1.AddCell(new Phrase("Address 1: " +ticket.OutletAddress1, ui));
                leftTable5Inner1.AddCell(new Phrase("Address 2: " + ticket.OutletAddress2, ui));
                leftTable5Inner1.AddCell(new Phrase("Address 3: " + ticket.OutletAddress3, ui));
                leftTable5Inner1.AddCell(new Phrase("Postcode: " + ticket.OutletPostcode, ui));
                leftTable5Inner1.AddCell(new Phrase(" ", ui));
                leftTable5Inner1.AddCell(new Phrase("Permit No.: " + ticket.OutletWasteCode, ui));
                leftTable5Inner1.AddCell(new Phrase(" ", ui));
                // This SIC code is fixed text, unlike Section B's, which comes from the ticket.
                leftTable5Inner1.AddCell(new Phrase("SIC Code (2007): 38.21", ui));
                
                leftTable5.AddCell(leftTable5Inner1);

                PdfPTable leftTable6 = CreateTable(new float[] { 100 }, 7, 0.5f, "black");

                // The 30/40/30 split puts the signature in the wider middle column, below a
                // heading that spans all three columns.
                PdfPTable leftTable6Inner1 = CreateTable(new float[] { 30, 40, 30 }, 0f, 0f, "none");
                leftTable6Inner1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                leftTable6Inner1.DefaultCell.Colspan = 3;
                leftTable6Inner1.AddCell(new Phrase("Drivers Signature", ui));
                
                leftTable6Inner1.AddCell(new Phrase(" ", ui));
                leftTable6Inner1.DefaultCell.Colspan = 1;
                // A blank cell on each side frames the signature cell so that the row has three
                // cells.
                leftTable6Inner1.AddCell(new Phrase(" ", ui));

                if (ticket.DriverSignature != null)
                {
                    // Transparent pixels of the signature take white, the colour of the page, so
                    // the signature prints on a clear background.
                    Image driverSignatureImage = Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE);
                    leftTable6Inner1.AddCell(driverSignatureImage);
                }
                else
                {
                    // With no signature, a blank keeps the middle column filled, so the row is
                    // still complete.
                    leftTable6Inner1.AddCell(new Phrase(" ", ui));
                }
                
                leftTable6Inner1.AddCell(new Phrase(" ", ui));
                leftTable6Inner1.DefaultCell.Colspan = 3;
                leftTable6Inner1.AddCell(new Phrase(" ", ui));
                
                leftTable6.AddCell(leftTable6Inner1);

                PdfPTable rightTable6 = CreateTable(new float[] { 100 }, 7, 0.5f, "black");

                PdfPTable rightTable6Inner1 = CreateTable(new float[] { 30, 40, 30 }, 0f, 0f, "none");
                rightTable6Inner1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                rightTable6Inner1.DefaultCell.Colspan = 3;
                rightTable6Inner1.AddCell(new Phrase("Weighperson's Signature", ui));

                rightTable6Inner1.AddCell(new Phrase(" ", ui));
                rightTable6Inner1.DefaultCell.Colspan = 1;
                rightTable6Inner1.AddCell(new Phrase(" ", ui));

                if (ticket.OperatorSignature != null)
                {
                    // Gets the same white fill as the driver's signature above.
                    Image operatorSignatureImage = Image.GetInstance(ticket.OperatorSignature, BaseColor.WHITE);
                    rightTable6Inner1.AddCell(operatorSignatureImage);
                }
                else
                {
                    rightTable6Inner1.AddCell(new Phrase(" ", ui));
                }
                
                // Closes the three-cell signature row so that it is drawn.
                rightTable6Inner1.AddCell(new Phrase(" ", ui));
                
                rightTable6.AddCell(rightTable6Inner1);

                // First row: customer box, empty gap, haulier box.
                TableMain.AddCell(leftTable);
                TableMain.AddCell(string.Empty);
                TableMain.AddCell(rightTable);
                // Colspan 3 turns each of the next three cells into a full-width row: a blank,
                // then Section A across the whole width, then another blank.
                TableMain.DefaultCell.Colspan = 3;
                TableMain.AddCell(" ");
                TableMain.AddCell(leftTable2);
                TableMain.AddCell(" ");

                // The names do not match the positions here. rightTable2 (the weights) goes in the
                // left column and leftTable3 (the comments) in the right.
                TableMain.DefaultCell.Colspan = 1;
                TableMain.AddCell(rightTable2);
                TableMain.AddCell(string.Empty);
                TableMain.AddCell(leftTable3);
                TableMain.DefaultCell.Colspan = 3;
                TableMain.AddCell(" ");
                
                // Two more three-cell rows follow. The first has Section B on the left and Section
                // C on the right; the second has the driver's signature on the left and the
                // weighperson's on the right.
                TableMain.DefaultCell.Colspan = 1;
                TableMain.AddCell(leftTable4);
                TableMain.AddCell(string.Empty);
                TableMain.AddCell(leftTable5);
                TableMain.AddCell(leftTable6);

                TableMain.AddCell(string.Empty);
                TableMain.AddCell(rightTable6);
                

                TableSpacer.AddCell(string.Empty);
                // Wraps the whole body in the same 3/92/3 margins as the header and footer.
                TableSpacer.AddCell(TableMain);
                TableSpacer.AddCell(string.Empty);

                PDFDocument.Add(TableSpacer);
                // The footer is added after the body, so it flows wherever the body ends rather
                // than at a fixed position on the page.
                this.AddFooter();

                // Images are added only when the list is non-null, non-empty and showImages is
                // true. The null check must come first, because Any throws on a null source.
                if (ticket.AssociatedImagesRaw != null && ticket.AssociatedImagesRaw.Any() && showImages)
                {
                    // Images start on their own page after the footer. The next ticket's NewPage
                    // then moves on past this page.
                    PDFDocument.NewPage();
                    //use this for multiple images:
                    PdfPTable TableFull = CreateTable(new float[] { 100 }, 4, 0, "none");
                    TableFull.DefaultCell.Padding = 4;
                    TableFull.AddCell(new Phrase("Images",
                FontFactory.GetFont("Helvetica", 12f, Font.BOLD, BaseColor.BLACK))); 
                    TableFull.AddCell(new Phrase(" ",
                     FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));   
                    foreach (var img in ticket.AssociatedImagesRaw)
                    {
                        // Each entry becomes its own full-width row under the "Images" heading.
                        TableFull.AddCell(Image.GetInstance(img));   
                    }

                    PDFDocument.Add(TableFull);
                }
            }
        }

        /// <summary>
        /// Adds header to PDF
        /// </summary>
        protected void AddHeader(RollPrinterHelper.PdfTicket ticket)
        {
            // Created with one placeholder column, then given a relative width of 100. With a
            // single column, the value only sets the proportion, so the cell fills the table.
            PdfPTable header = CreateTable(new float[1], 2, 0f, "none");
            header.SetTotalWidth(new float[] { 100 });

            header.DefaultCell.FixedHeight = 0f;
            header.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            header.AddCell(new Phrase("Customer Copy", ui));

            header.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            // The sender lines use the larger content font from the base class. The other header
            // text uses the font set up in the constructor.
            header.AddCell(new Phrase(Sender.Name + ", " + Sender.Address1 + ", " + Sender.Address2 + ", " + Sender.Postcode, TableContentFontLarger));
            header.AddCell(new Phrase("Tel: " + Sender.Phone + " Fax: " + Sender.Fax + " Email: " + Sender.Email, TableContentFontLarger));
            // Only the VAT number comes from Sender; the rest of this line is fixed text.
            header.AddCell(new Phrase("Company No.: 01234567, VAT Reg No.:" + Sender.VatNo, TableContentFontLarger));
            header.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            header.AddCell(string.Empty);

            PdfPTable HeaderTableMaster = CreateTable(new float[] { 100 }, 7, 0.5f, "black");
            HeaderTableMaster.AddCell(header);
            // Two columns at 44:56: the header image on the left, and the boxed company details on
            // the right.
            PdfPTable HeaderTableDown = CreateTable(new float[2], 2, 0f, "black");
            HeaderTableDown.SetTotalWidth(new float[] { 44f, 56f });
            HeaderTableDown.AddCell(hi);
            HeaderTableDown.AddCell(HeaderTableMaster);

            //// ADD Left and Right Table
            PdfPTable HeaderLeftMaster = CreateTable(new float[] { 100 }, 7, 0.5f, "black");
            PdfPTable headerLeft = CreateTable(new float[1], 2, 0f, "none");

            PdfPTable headerLeft1 = CreateTable(new float[] { 25, 25, 25, 25 }, 0F, 0f, "none");

            DateTime? GrossWeightTemp = null;
            DateTime? TareWeightTemp = null;
            // Time In is the earlier of the two weighings and Time Out the later, whichever of
            // them was gross or tare. For example, tare at 10:05 and gross at 09:40 fail this
            // test, so the else branch shows 09:40 in and 10:05 out. Equal times print the same
            // either way.
            if (
                ticket.TareWeightDateTime < ticket.GrossWeightDateTime)
            {
                TareWeightTemp = ticket.TareWeightDateTime;
                GrossWeightTemp = ticket.GrossWeightDateTime;
            }
            else
            {
                TareWeightTemp = ticket.GrossWeightDateTime;
                GrossWeightTemp = ticket.TareWeightDateTime;
            }

            headerLeft1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            headerLeft1.AddCell(new Phrase("Date: " + System.Convert.ToDateTime(ticket.Date).ToShortDateString(), ui));
            // Convert.ToDateTime returns DateTime.MinValue for a null value, so a missing time
            // prints as midnight instead of throwing. Dates and times use the current culture's
            // short formats.
            headerLeft1.AddCell(new Phrase("Time In: " + System.Convert.ToDateTime(TareWeightTemp).ToShortTimeString(), ui));
            headerLeft1.AddCell(new Phrase("Time Out: " + System.Convert.ToDateTime(GrossWeightTemp).ToShortTimeString(), ui));
            headerLeft1.AddCell(new Phrase("Ticket No.: " + ticket.TicketNo, ui));

            headerLeft.SetTotalWidth(new float[] { 100 });
            headerLeft.DefaultCell.FixedHeight = 0f;
            headerLeft.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // Centred title above a four-column row holding the date, the two times and the ticket
            // number.
            headerLeft.AddCell(new Phrase("DUTY OF CARE & WEIGHBRIDGE TICKET", ui));
            headerLeft.AddCell(string.Empty);
            headerLeft.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            headerLeft.AddCell(headerLeft1);

            HeaderLeftMaster.AddCell(headerLeft);

            // Two rows, each framed by the 3/92/3 margins used for the body. The first holds the
            // image and company details; the second holds the title with the date, times and
            // ticket number.
            PdfPTable TableFinal = CreateTable(new float[] { 3, 92, 3 }, 7, 0.0f, "none");
            TableFinal.AddCell(string.Empty);
            TableFinal.AddCell(HeaderTableDown);
            TableFinal.AddCell(string.Empty);
            TableFinal.AddCell(string.Empty);
            TableFinal.AddCell(HeaderLeftMaster);
            TableFinal.AddCell(string.Empty);

            // Added before the body tables, so it sits at the top of every ticket's first page.
            PDFDocument.Add(TableFinal);
        }

        /// <summary>
        /// Adds footer to PDF
        /// </summary>
        protected void AddFooter()
        {
            // Bordered one-column box holding the fixed footer wording.
            PdfPTable FooterTableMain = CreateTable(new float[] { 100 }, 7, 0.5f, "black");

            PdfPTable footer = CreateTable(new float[1], 2, 0f, "none");

            footer.SetTotalWidth(new float[] { 100 });
            footer.DefaultCell.FixedHeight = 0f;
            footer.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            // Fixed wording, the same on every ticket. The first sentence runs across this cell
            // and the next, both centred.
            footer.AddCell(new Phrase("By signing the above I confirm that we have fulfilled our duty to apply the waste hierarchy as required", ui));
            footer.AddCell(new Phrase("by Regulation 12 of the Waste (England and Wales) Regulations 2011", ui));
            footer.AddCell(new Phrase("A Tally roll copy of this transaction is available for inspection for six months.", ui));
            // This notice prints on every ticket, whether or not Section A showed an ABPR line.
            footer.AddCell(new Phrase("If there is a an ABPR registration number stated on this document, please draw your attention to the following statement: It is an offence to allow grazing or cropping of lands to which organic fertiliser and soil improvers (OF/SI) have been applied within the following periods: two months in the case of pigs and three weeks in the case of other farmed animals.", ui));
            footer.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            FooterTableMain.AddCell(footer);

            // Uses the same 3/92/3 margins as header and body, so the footer box lines up with the
            // boxes above.
            PdfPTable TableFinal = CreateTable(new float[] { 3, 92, 3 }, 7, 0.0f, "none");
            TableFinal.AddCell(string.Empty);
            TableFinal.AddCell(FooterTableMain);
            TableFinal.AddCell(string.Empty);

            // Document.Add places the footer directly after the body on the current page, or on
            // the next page if there is no room left.
            PDFDocument.Add(TableFinal);
        }
    }
}
