/*
 * Renders a list of PdfTicket records into an in-memory A4 PDF, one record per page, and draws
 * every element twice: once in the upper half and again roughly 420 points lower, so each page
 * carries two matching copies of the ticket. GeneratePDF stores the company details in the
 * per-thread Sender, opens the document, has GenerateReportData draw the records, optionally
 * applies print settings, then closes the document and rewinds the stream. GenerateReportData
 * draws the logo, labels and sender address through AddHeader, the section captions through
 * AddBackground, and each record's values at fixed coordinates, and ends each page with AddFooter.
 * All drawing goes through the canvas and hi fields, which GenerateReportData assigns before the
 * other drawing methods run.
 */
using iTextSharp.text;
using FenbeNia;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Data.SqlClient;
using iTextSharp.text.xml;
using iTextSharp.text.pdf;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class PDFTicket26_2 : PDFBase
    {
        /// <summary>
        /// Being thread-static, each thread sees its own value, so GeneratePDF and the drawing
        /// methods that read Sender must run on the same thread.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        public static int CurrentRecord;
        public PdfWriter pdfWrite;
        BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        Font TableDataFont = FontFactory.GetFont("Helvetica", TableContentFontSize, BaseColor.BLACK);
        Font TableDataFontBold = FontFactory.GetFont("Helvetica", TableContentFontSize, Font.BOLD, BaseColor.BLACK);
        Font TableDataFontLarger = FontFactory.GetFont("Helvetica", TableContentFontSize + 3, BaseColor.BLACK);
        /// <summary>
        /// Header logo, loaded once per document in GenerateReportData and reused on every page;
        /// AddHeader skips it when it is null.
        /// </summary>
        Image hi;
        /// <summary>
        /// The writer's direct content, where drawing uses absolute page coordinates that ignore
        /// the document margins.
        /// </summary>
        PdfContentByte canvas;
        /// <summary>
        /// The padding arguments arrive as left, top, right, bottom but are passed to the Document
        /// in iText's left, right, top, bottom order.
        /// </summary>
        public PDFTicket26_2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            CloseStream = closeWriterOpen;
            // With CloseStream false, closing the document leaves DocumentMemoryStream open so
            // GeneratePDF can rewind and return it.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Sender is kept per thread, and AddHeader reads it, so it must be assigned before
        /// GenerateReportData runs.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            Sender = sender;
            PageFormatType = FormatType.Email;

            // The document must be open before the direct content is drawn on in
            // GenerateReportData.
            PDFDocument.Open();

            GenerateReportData(data);

            if (!String.IsNullOrEmpty(printInteraction))
            {
                // Runs while the document is still open, after all pages have been drawn.
                SetupPrint(printInteraction, pdfWrite);
            }


            // Closing finishes the PDF into DocumentMemoryStream.
            PDFDocument.Close();

            // If the writer was set to close the stream, the MemoryStream is already closed here,
            // so setting Position throws and the empty catch lets the closed stream be returned
            // unchanged.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// The header and labels are drawn once per page. Each record gets its own page, drawn at
        /// the same fixed coordinates. An empty list gives a page with only the header, labels and footer.
        /// </summary>
        void GenerateReportData(List<PdfTicket> data)
        {
            // Reads Sender, so a null Sender fails here before anything is drawn.
            hi = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
            canvas = pdfWrite.DirectContent;

            // The first page gets its header and captions here; later pages get them inside the
            // loop after NewPage.
            AddHeader();
            AddBackground();

            ColumnText ct = new ColumnText(canvas);
            bool firstRecord = true;
            foreach (var d in data)
            {
                // Every record except the first closes the current page with its footer and starts
                // a fresh page, so the last page's footer comes from the AddFooter call after the
                // loop.
                if (!firstRecord)
                {
                    AddFooter();
                    PDFDocument.NewPage();
                    AddHeader();
                    AddBackground();
                }
                firstRecord = false;


                // Each value is drawn once at the upper copy's coordinates and again 420 points
                // lower for the lower copy, for example y 810–820 and then 390–400.
                ct.SetSimpleColumn(new Phrase(d.TicketNo, TableDataFontLarger), 460, 810, 580, 820, 10, Element.ALIGN_LEFT);
                ct.Go();
                ct.SetSimpleColumn(new Phrase(d.TicketNo, TableDataFontLarger), 460, 390, 580, 400, 10, Element.ALIGN_LEFT);
                ct.Go();

                // The date is formatted as day-month-year, so 5 March in any year prints as 05-03
                // followed by the four-digit year.
                ct.SetSimpleColumn(new Phrase(String.Format("{0:dd-MM-yyyy}", d.Date), TableDataFontLarger), 275, 810, 390, 820, 10, Element.ALIGN_LEFT);
                ct.Go();
                ct.SetSimpleColumn(new Phrase(String.Format("{0:dd-MM-yyyy}", d.Date), TableDataFontLarger), 275, 390, 390, 400, 10, Element.ALIGN_LEFT);
                ct.Go();

                // Non-empty address parts are packed from index 0 in order, so skipped fields
                // leave no gaps between the filled lines; the unfilled slots are null and join as
                // empty strings after them.
                var customerArray = new string[7];
                int cIndex = 0;
                if (!String.IsNullOrEmpty(d.DeliveryAddressName))
                {
                    customerArray[cIndex] = d.DeliveryAddressName;
                    cIndex++;
                }
                if (!String.IsNullOrEmpty(d.DeliveryAddressLine1))
                {
                    customerArray[cIndex] = d.DeliveryAddressLine1;
                    cIndex++;
                }
                if (!String.IsNullOrEmpty(d.DeliveryAddressLine2))
                {
                    customerArray[cIndex] = d.DeliveryAddressLine2;
                    cIndex++;
                }
                if (!String.IsNullOrEmpty(d.DeliveryAddressLine3))
                {
                    customerArray[cIndex] = d.DeliveryAddressLine3;
                    cIndex++;
                }
                if (!String.IsNullOrEmpty(d.DeliveryAddressPostcode))
                {
                    customerArray[cIndex] = d.DeliveryAddressPostcode;
                    cIndex++;
                }
                // For orders the contact telephone is added without an emptiness check, so an
                // empty or null number still takes a slot.
                if (d.IsOrder)
                {
                    customerArray[cIndex] = d.DeliveryAddressContactTel;
                    cIndex++;
                }
                // Joining with a carriage return puts each part on its own line in the column, for
                // example name and postcode become two lines.
                var customer = String.Join("\r", customerArray.ToArray());
                var customerBody = new Phrase(customer, TableDataFontLarger);
                // The customer block spans 100 points of height at a 12-point leading, so about
                // eight lines fit in each copy.
                ct.SetSimpleColumn(customerBody, 180, 640, 320, 740, 12, Element.ALIGN_LEFT);
                ct.Go();
                ct.SetSimpleColumn(customerBody, 180, 220, 320, 320, 12, Element.ALIGN_LEFT);
                ct.Go();


                // The site details build a single comma-separated line rather than separate lines.
                var siteArray = new string[7];
                int sIndex = 0;
                if (!String.IsNullOrEmpty(d.OutletName))
                {
                    siteArray[sIndex] = d.OutletName;
                    sIndex++;
                }
                if (!String.IsNullOrEmpty(d.OutletAddress1))
                {
                    // Every part after the name gets a leading comma, so name "Depot" and address
                    // "Mill Lane" give "Depot, Mill Lane"; with no name the text starts with ", ".
                    siteArray[sIndex] = ", " + d.OutletAddress1;
                    sIndex++;
                }
                if (!String.IsNullOrEmpty(d.OutletAddress2))
                {
                    siteArray[sIndex] = ", " + d.OutletAddress2;
                    sIndex++;
                }
                if (!String.IsNullOrEmpty(d.OutletAddress3))
                {
                    siteArray[sIndex] = ", " + d.OutletAddress3;
                    sIndex++;
                }
                if (!String.IsNullOrEmpty(d.OutletPostcode))
                {
                    siteArray[sIndex] = ", " + d.OutletPostcode;
                    sIndex++;
                }
                // The join uses no separator because the commas were already added to each part.
                var site = String.Join("", siteArray.ToArray());
                var siteBody = new Phrase(site, TableDataFontLarger);
                ct.SetSimpleColumn(siteBody, 50, 510, 600, 610, 12, Element.ALIGN_LEFT);
                ct.Go();
                ct.SetSimpleColumn(siteBody, 50, 80, 600, 190, 12, Element.ALIGN_LEFT);
                ct.Go();

                ct.SetSimpleColumn(new Phrase(d.Vehicle, TableDataFontLarger), 410, 640, 550, 740, 10, Element.ALIGN_LEFT);
                ct.Go();
                ct.SetSimpleColumn(new Phrase(d.Vehicle, TableDataFontLarger), 410, 220, 550, 320, 10, Element.ALIGN_LEFT);
                ct.Go();

                // The label text is concatenated with OutletWasteCode, so a null code prints just
                // the label.
                ct.SetSimpleColumn(new Phrase(" Permit No  " + d.OutletWasteCode, TableDataFontLarger), 50, 650, 250, 670, 10, Element.ALIGN_LEFT);
                ct.Go();
                ct.SetSimpleColumn(new Phrase(" Permit No  " + d.OutletWasteCode, TableDataFontLarger), 50, 230, 250, 250, 10, Element.ALIGN_LEFT);
                ct.Go();


                //InformationTable
                PdfPTable wasteTable = CreateTable(new float[3], 2, 0, "none");
                // Absolute widths of 50, 150 and 300 points give a 500-point table;
                // WriteSelectedRows needs a total width set before it can place the table.
                wasteTable.SetTotalWidth(new float[] { 50, 150, 300 });
                wasteTable.DefaultCell.FixedHeight = 0f;
                wasteTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                wasteTable.AddCell(new Phrase("Origin", TableDataFontLarger));
                wasteTable.AddCell(new Phrase(d.ProductDescription, TableDataFontLarger));
                wasteTable.AddCell(new Phrase(d.ProductExtraDescription, TableDataFontLarger));
                wasteTable.AddCell(new Phrase("EWC", TableDataFontLarger));
                wasteTable.AddCell(new Phrase(d.EWCCode, TableDataFontLarger));
                wasteTable.AddCell(new Phrase(d.EWCDescription, TableDataFontLarger));
                // Rows 0 and 1 are the Origin and EWC rows; the y value is the top edge of the
                // table, so the second copy starts 420 points lower.
                wasteTable.WriteSelectedRows(0, 2, 50, 660, canvas);
                wasteTable.WriteSelectedRows(0, 2, 50, 240, canvas);


                // The cash table is drawn only for records flagged to print cash values.
                if (d.PrintCashValues)
                {
                    PdfPTable cashTable = CreateTable(new float[2], 2, 0, "none");
                    cashTable.SetTotalWidth(new float[] { 80, 65 });
                    cashTable.DefaultCell.FixedHeight = 0f;
                    cashTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cashTable.AddCell(new Phrase("Nett", TableDataFontLarger));
                    // DefaultCell alignment is applied to each cell as it is added, so switching
                    // it before every AddCell aligns labels left and amounts right.
                    cashTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    cashTable.AddCell(new Phrase(d.PaymentNett, TableDataFontLarger));
                    cashTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // The VAT rate is printed to two decimals, so a rate of 20 shows as "Vat @
                    // 20.00%".
                    cashTable.AddCell(new Phrase(string.Format("Vat @ {0:0.00}%", d.PaymentVatRate), TableDataFontLarger));
                    cashTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    cashTable.AddCell(new Phrase(d.PaymentVatt, TableDataFontLarger));
                    cashTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cashTable.AddCell(new Phrase("Total", TableDataFontLarger));
                    cashTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    cashTable.AddCell(new Phrase(d.PaymentGross, TableDataFontLarger));
                    // This seventh cell starts a fourth row that is left incomplete; only rows 0
                    // to 2 are written below.
                    cashTable.AddCell(" ");
                    cashTable.WriteSelectedRows(0, 3, 410, 680, canvas);
                    cashTable.WriteSelectedRows(0, 3, 410, 260, canvas);
                }

                // Six columns of label/value pairs laid out over three rows: times, weights in
                // tonnes, and tally numbers.
                PdfPTable measurements = CreateTable(new float[6], 2, 0, "none");
                measurements.SetTotalWidth(new float[] { 70, 110, 100, 100, 100, 100 });
                measurements.DefaultCell.FixedHeight = 0f;
                measurements.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                measurements.AddCell(new Phrase("Time In", TableDataFontLarger));
                // An empty time leaves the cell blank; a non-empty value is parsed with
                // Convert.ToDateTime and shown as a short time in the current culture, and an
                // unparseable value throws.
                measurements.AddCell(new Phrase(!String.IsNullOrEmpty(d.TimeOnSite) ? Convert.ToDateTime(d.TimeOnSite).ToShortTimeString() : "", TableDataFontLarger));
                measurements.AddCell(new Phrase("Tonnes Gross", TableDataFontLarger));
                // Weights are read as decimals and divided by 1000 with two decimals, so "12340"
                // prints as 12.34; an empty weight prints 0.00 and a non-numeric one throws a
                // FormatException.
                var gw = !String.IsNullOrEmpty(d.GrossWeight) ? Convert.ToDecimal(d.GrossWeight) : 0;
                measurements.AddCell(new Phrase((gw / 1000).ToString("F2"), TableDataFontLarger));
                measurements.AddCell(new Phrase("No.", TableDataFontLarger));
                measurements.AddCell(new Phrase(d.GrossTally, TableDataFontLarger));
                measurements.AddCell(new Phrase("Time Out", TableDataFontLarger));
                measurements.AddCell(new Phrase(!String.IsNullOrEmpty(d.TimeOffSite) ? Convert.ToDateTime(d.TimeOffSite).ToShortTimeString() : "", TableDataFontLarger));
                measurements.AddCell(new Phrase("Tonnes Tare", TableDataFontLarger));
                var tw = !String.IsNullOrEmpty(d.TareWeight) ? Convert.ToDecimal(d.TareWeight) : 0;
                measurements.AddCell(new Phrase((tw / 1000).ToString("F2"), TableDataFontLarger));
                measurements.AddCell(new Phrase("No.", TableDataFontLarger));
                measurements.AddCell(new Phrase(d.TareTally, TableDataFontLarger));
                // The two blank cells keep the six-column grid aligned so that Tonnes Net lands in
                // the same columns as the gross and tare weights.
                measurements.AddCell(" ");
                measurements.AddCell(" ");
                measurements.AddCell(new Phrase("Tonnes Net", TableDataFontLarger));
                var nw = !String.IsNullOrEmpty(d.NetWeight) ? Convert.ToDecimal(d.NetWeight) : 0;
                measurements.AddCell(new Phrase((nw / 1000).ToString("F2"), TableDataFontLarger));
                measurements.AddCell(" ");
                measurements.AddCell(" ");
                // Rows 0 to 2 cover all 18 cells, placed with their top edge at y 560 and again at
                // 140.
                measurements.WriteSelectedRows(0, 3, 50, 560, canvas);
                measurements.WriteSelectedRows(0, 3, 50, 140, canvas);

                if (d.OperatorSignature != null)
                {
                    // ScaleToFit keeps the aspect ratio within 160 by 100 points; the same image
                    // is added twice because AddImage uses the absolute position set just before
                    // each call.
                    iTextSharp.text.Image opSig = iTextSharp.text.Image.GetInstance(d.OperatorSignature, BaseColor.WHITE);
                    opSig.ScaleToFit(160, 100);
                    opSig.SetAbsolutePosition(50, 450);
                    canvas.AddImage(opSig);
                    opSig.SetAbsolutePosition(50, 35);
                    canvas.AddImage(opSig);
                }
                if (d.DriverSignature != null)
                {
                    // The driver's signature uses the same size as the operator's but sits at x
                    // 400, under the driver's signature label drawn by AddFooter.
                    iTextSharp.text.Image drSig = iTextSharp.text.Image.GetInstance(d.DriverSignature, BaseColor.WHITE);
                    drSig.ScaleToFit(160, 100);
                    drSig.SetAbsolutePosition(400, 450);
                    canvas.AddImage(drSig);
                    drSig.SetAbsolutePosition(400, 35);
                    canvas.AddImage(drSig);
                }
            }
            AddFooter();
        }

        protected void AddHeader()
        {
            // The logo is optional; when present it is scaled to fit 175 by 200 points and drawn
            // at the top left of both copies.
            if (hi != null)
            {
                hi.SetAbsolutePosition(50, 780);
                hi.ScaleToFit(175, 200);
                canvas.AddImage(hi);
                hi.SetAbsolutePosition(50, 360);
                hi.ScaleToFit(175, 200);
                canvas.AddImage(hi);
            }

            // A new ColumnText per call keeps header text separate from the one GenerateReportData
            // uses for record values.
            ColumnText ct = new ColumnText(canvas);

            Phrase ticket = new Phrase("TICKET No.", TableDataFontLarger);
            ct.SetSimpleColumn(ticket, 400, 810, 500, 820, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct.SetSimpleColumn(ticket, 400, 390, 500, 400, 10, Element.ALIGN_LEFT);
            ct.Go();

            Phrase date = new Phrase("DATE", TableDataFontLarger);
            ct.SetSimpleColumn(date, 240, 810, 390, 820, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct.SetSimpleColumn(date, 240, 390, 390, 400, 10, Element.ALIGN_LEFT);
            ct.Go();

            // Reads the thread-static Sender, so GeneratePDF must have set it on this thread
            // first.
            Phrase vat = new Phrase("VAT REG No. " + Sender.VatNo, TableDataFontLarger);
            ct.SetSimpleColumn(vat, 240, 780, 390, 792, 12, Element.ALIGN_LEFT);
            ct.Go();
            ct.SetSimpleColumn(vat, 240, 360, 390, 372, 12, Element.ALIGN_LEFT);
            ct.Go();

            // Same packing as the customer block: present fields fill consecutive slots and the
            // phone number gets a "Tel: " prefix.
            var senderArray = new string[7];
            int sIndex = 0;
            if (!String.IsNullOrEmpty(Sender.Address1))
            {
                senderArray[sIndex] = Sender.Address1;
                sIndex++;
            }
            if (!String.IsNullOrEmpty(Sender.Address2))
            {
                senderArray[sIndex] = Sender.Address2;
                sIndex++;
            }
            if (!String.IsNullOrEmpty(Sender.Address3))
            {
                senderArray[sIndex] = Sender.Address3;
                sIndex++;
            }
            if (!String.IsNullOrEmpty(Sender.Address4))
            {
                senderArray[sIndex] = Sender.Address4;
                sIndex++;
            }
            if (!String.IsNullOrEmpty(Sender.Postcode))
            {
                senderArray[sIndex] = Sender.Postcode;
                sIndex++;
            }
            if (!String.IsNullOrEmpty(Sender.Phone))
            {
                senderArray[sIndex] = String.Format("Tel: {0}", Sender.Phone);
                sIndex++;
            }
            // Each non-empty sender field becomes its own line in a 110-point-wide column beside
            // the logo.
            var senderInfo = String.Join("\r", senderArray.ToArray());
            var senderBody = new Phrase(senderInfo, TableDataFontLarger);
            ct.SetSimpleColumn(senderBody, 50, 650, 160, 760, 12, Element.ALIGN_LEFT);
            ct.Go();
            ct.SetSimpleColumn(senderBody, 50, 230, 160, 340, 12, Element.ALIGN_LEFT);
            ct.Go();
        }


        /// <summary>
        /// Drawn once per page after that page's record, at fixed positions in both halves of the page.
        /// </summary>
        protected void AddFooter()
        {
            ColumnText ct = new ColumnText(canvas);

            // These captions sit above the signature images that GenerateReportData places at y
            // 450 and y 35.
            Phrase signature = new Phrase("WEIGHPERSON'S SIGNATURE", TableDataFontLarger);
            ct.SetSimpleColumn(signature, 50, 500, 200, 510, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct.SetSimpleColumn(signature, 50, 80, 200, 90, 10, Element.ALIGN_LEFT);
            ct.Go();

            // The explicit line break splits this notice over two centred lines.
            Phrase tallycopy = new Phrase("A Tallyroll copy of this transaction\r\nis available for inspection for six months", TableDataFontLarger);
            ct.SetSimpleColumn(tallycopy, 210, 480, 400, 510, 10, Element.ALIGN_CENTER);
            ct.Go();
            ct.SetSimpleColumn(tallycopy, 210, 70, 400, 90, 10, Element.ALIGN_CENTER);
            ct.Go();

            Phrase driver = new Phrase("DRIVER'S SIGNATURE", TableDataFontLarger);
            ct.SetSimpleColumn(driver, 430, 500, 550, 510, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct.SetSimpleColumn(driver, 430, 80, 550, 90, 10, Element.ALIGN_LEFT);
            ct.Go();

            // Long statement wrapped across the full 500-point width, with 30 points of height in
            // the upper copy and 20 in the lower.
            Phrase bottomtext = new Phrase("We confirm that we have fulfilled our duty to apply the waste hierarchy as required by Regulation 12 of the Waste (England and Wales) Regulations 2011", TableDataFontLarger);
            ct.SetSimpleColumn(bottomtext, 50, 425, 550, 455, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct.SetSimpleColumn(bottomtext, 50, 15, 550, 35, 10, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Draws only the fixed section captions; the matching customer, site and weight values are
        /// drawn by GenerateReportData beneath them.
        /// </summary>
        private void AddBackground()
        {
            ColumnText ct = new ColumnText(canvas);

            Phrase cust = new Phrase("CUSTOMER INFORMATION", TableDataFontLarger);
            ct.SetSimpleColumn(cust, 180, 750, 350, 760, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct.SetSimpleColumn(cust, 180, 330, 350, 340, 10, Element.ALIGN_LEFT);
            ct.Go();


            Phrase site = new Phrase("SITE INFORMATION", TableDataFontLarger);
            ct.SetSimpleColumn(site, 50, 615, 250, 625, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct.SetSimpleColumn(site, 50, 195, 250, 205, 10, Element.ALIGN_LEFT);
            ct.Go();


            Phrase weighInfo = new Phrase("WEIGHT INFORMATION", TableDataFontLarger);
            ct.SetSimpleColumn(weighInfo, 50, 570, 250, 580, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct.SetSimpleColumn(weighInfo, 50, 150, 250, 160, 10, Element.ALIGN_LEFT);
            ct.Go();
        }
    }
}
