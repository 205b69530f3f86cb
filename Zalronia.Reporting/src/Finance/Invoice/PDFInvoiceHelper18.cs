/*
 * Renders a batch of invoices and credit notes into one A4 PDF held in memory, using iTextSharp,
 * and can follow each invoice with its job tickets. GeneratePDF stores its inputs in fields and
 * opens the document. GenerateReportData then walks the records, keeping the static CurrentRecord
 * as the index that every drawing method reads. Invoice pages are painted at fixed coordinates on
 * the writer's direct content: AddBackground draws the frame, AddHeader and AddMessageBoxes fill
 * the top, a row method chosen by AddDataRows lists a slice of products, and AddFooter writes the
 * lower part. Ticket pages instead flow through PDFDocument.Add, using one method per ticket event
 * type. The constructor must bind the writer before GeneratePDF opens the document, and the stream
 * is handed back only after the document is closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;
using FenbeNia;
using FenbeNia.Transactions;
using iTextSharp.text.exceptions;
using iTextSharp.text.factories;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Members this class reads but does not declare are inherited: PDFDocument,
    /// DocumentMemoryStream, _reportItems, ReportTitle, PageFormatType, AttachTickets, CreateTable,
    /// TransalateImageUrlToImage, TableContentFontSize and TableFontColour. One instance produces
    /// one PDF. The constructor ties a writer to a fresh MemoryStream, and GeneratePDF opens and
    /// closes the document around the drawing.
    /// </summary>
    public class PDFInvoiceHelper18 : PDFInvoiceBase
    {
        #region "Variables"

        /// <summary>
        /// Static per thread, so every instance on the thread shares it. GeneratePDF overwrites it,
        /// and the ticket footers read it back.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        /// <summary>
        /// Settings object owned by the caller and passed to GeneratePDF. GenerateReportData writes
        /// AddressPosition and ContractServicesHeaderMessage onto this same object for each record,
        /// and puts the starting values back at the top of every pass. After GeneratePDF returns,
        /// the caller's object therefore holds whatever was set for the last record.
        /// </summary>
        private ExtraSettings extraSettings;

        public static Boolean ShowHeader = true;
        public static Boolean ShowFooter = true;

        /// <summary>
        /// Static index of the record being drawn. Every Add* method reads
        /// _reportItems[CurrentRecord], so it must only change at the end of each pass of the loop
        /// in GenerateReportData. It is kept per thread, so two helpers running at the same time
        /// on different threads do not share it.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord = 0;
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream by the constructor. All
        /// fixed-position drawing on invoice pages goes through its DirectContent, which paints on
        /// the current page regardless of where the document's text flow has reached.
        /// </summary>
        public PdfWriter pdfWrite;
        /// <summary>
        /// Header logo, loaded once per GeneratePDF from Sender.ImgHeaderUrl and reused on every
        /// invoice and ticket page. It may be null, and both users check for that. AddBackground
        /// scales this Image object to fit 250×150 and AddTicketGenericHeader scales it to fit
        /// 160×65, each just before drawing, so neither size carries over to the other.
        /// </summary>
        private Image hi;

        private String _advanceHighlightColor = "#E2E2E2";
        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);

        /// <summary>
        /// Every table font is Helvetica, sized from the inherited TableContentFontSize. Smaller is
        /// one point below it and Larger one point above, so a base size of 8 gives 7 and 9. The
        /// bold blue and bold orange variants colour the sender block on the invoice background.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont("Helvetica", TableContentFontSize, BaseColor.BLACK);
        private Font TableDataFontSmaller = FontFactory.GetFont("Helvetica", TableContentFontSize - 1, BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont("Helvetica", TableContentFontSize, Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontLarger = FontFactory.GetFont("Helvetica", TableContentFontSize + 1, BaseColor.BLACK);
        private Font MessageBoxFont = FontFactory.GetFont("Helvetica", TableContentFontSize, Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontBoldLarger = FontFactory.GetFont("Helvetica", TableContentFontSize + 1, Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontBoldBlue = FontFactory.GetFont("Helvetica", TableContentFontSize, Font.BOLD, new BaseColor(0, 68, 145));
        private Font TableDataFontBoldOrange = FontFactory.GetFont("Helvetica", TableContentFontSize, Font.BOLD, new BaseColor(248, 145, 27));

        #endregion

        #region "Constructor Methods"

        /// <summary>
        /// Margins arrive as left, top, right, bottom, but iText's Document constructor takes left,
        /// right, top, bottom, so the middle two are swapped when passed on. The margins only
        /// affect content added through the document flow, such as ticket pages. Invoice pages are
        /// drawn at absolute coordinates. PdfWriter.GetInstance has to run before PDFDocument.Open,
        /// which GeneratePDF calls.
        /// </summary>
        public PDFInvoiceHelper18(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
        }

        /// <summary>
        /// Same setup as the other constructor, plus the writer's CloseStream flag. With false,
        /// closing the document leaves DocumentMemoryStream open, so GeneratePDF can rewind it for
        /// the caller. With true, which is also iText's default, the stream is closed together with
        /// the document.
        /// </summary>
        public PDFInvoiceHelper18(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, Boolean closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.CloseStream = closeWriterOpen;
        }
        #endregion

        #region "Generate PDF"

        /// <summary>
        /// Stores the inputs in fields for the drawing methods, renders every record, and then
        /// closes the document so that iText flushes the remaining PDF bytes into
        /// DocumentMemoryStream before it is returned. reportItems and sender must be non-null,
        /// because GenerateReportData reads the sender's header image URL and the record count
        /// straight away.
        /// </summary>
        public MemoryStream GeneratePDF(String reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format)
        {
            ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            // PageFormatType is set to Email here. This makes GenerateReportData draw the
            // background on every invoice page and makes AddTicketGenericHeader add its header to
            // every ticket.
            PageFormatType = FormatType.Email;
            extraSettings = _extraSettings;

            // Open must come after the constructor's GetInstance call and before any drawing,
            // because both DirectContent and Document.Add need an open document.
            PDFDocument.Open();

            GenerateReportData();

            // Close writes the end of the PDF into the stream. When the writer's CloseStream flag
            // is true, it also closes DocumentMemoryStream.
            PDFDocument.Close();

            try
            {
                // Rewinds the stream so the caller reads from the first byte. If the stream was
                // closed along with the document, setting Position throws ObjectDisposedException,
                // which is caught and ignored. The closed MemoryStream is still returned, and its
                // bytes remain available through ToArray.
                DocumentMemoryStream.Position = 0;
            }
            catch
            {
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Draws every record in _reportItems in list order. For each record it settles the
        /// per-record settings, works out how many product rows fit on a page, draws one or more
        /// invoice pages, optionally appends the record's tickets, and only then moves
        /// CurrentRecord on.
        /// </summary>
        private void GenerateReportData()
        {
            // Loaded once for the whole batch, because every record shares the same Sender. A null
            // result simply leaves the logo out of both the invoice background and the ticket
            // header.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);

            //Generate each individual data items.
            CurrentRecord = 0;
            // The starting values are captured before the loop, so a consolidated record's
            // overrides do not leak into the records after it.
            var startAddressPosition = extraSettings.AddressPosition;
            var startHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            while (!(CurrentRecord == _reportItems.Count))
            {
                extraSettings.AddressPosition = startAddressPosition;
                extraSettings.ContractServicesHeaderMessage = startHeaderMessage;

                // A consolidated arrears record (group type 'C') switches the address to the left
                // and sets a site header message. Both are written onto the shared extraSettings
                // object and are reset to their starting values at the start of each record.
                if ((_reportItems[CurrentRecord].ItemGroupType ?? default(char)) == 'C' && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }

                // PageFormatType was set to Email in GeneratePDF, so on this path the frame is
                // drawn first. The header, message boxes and rows are then written over it.
                if (PageFormatType == FormatType.Email)
                {
                    //Add background
                    AddBackground();
                }

                //Add Header
                AddHeader();

                //Add the message boxes.
                AddMessageBoxes();

                // Rows per page start at 14 and shrink for each extra block that takes space on
                // the page: header message 3, contract-advance services box 2, footer sub-image 4,
                // invoice run message 2. A consolidated arrears record always has a header
                // message, so it gets 11, or 7 if FooterSubImg is also set. With every deduction
                // applied the value is 3, so it never reaches zero and the split loop below always
                // advances.
                Int32 maxPerPage = 14;
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    maxPerPage -= 3;
                }
                if (_reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && _reportItems[CurrentRecord].CreditNote == false)
                {
                    maxPerPage -= 2;
                }
                if (extraSettings.FooterSubImg != null)
                {
                    maxPerPage -= 4;
                }
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    maxPerPage -= 2;
                }

                //Have we got less than or equal to fit on a single page?
                if (_reportItems[CurrentRecord].Products.Count <= maxPerPage)
                {
                    AddDataRows(0, _reportItems[CurrentRecord].Products.Count);
                    AddFooter(true);
                }
                else
                {
                    // Splits the products into pages of max rows. With 25 products and max 11, the
                    // passes draw rows 0–10, 11–21 and 22–24. The third pass sees 22 + 11 ≥ 25,
                    // clamps to to 25 and marks itself last. An exact multiple such as 22 also
                    // ends cleanly, because 11 + 11 ≥ 22 marks the second pass as last.
                    Int32 max = maxPerPage;
                    int i = 0;
                    bool isLast = false;
                    while (i < _reportItems[CurrentRecord].Products.Count)
                    {
                        int to = i + max;
                        if (i + max >= _reportItems[CurrentRecord].Products.Count)
                        {
                            to = _reportItems[CurrentRecord].Products.Count;
                            isLast = true;
                        }

                        // The first slice uses the page already prepared above. Each later slice
                        // starts a new page and repeats the background, header and message boxes,
                        // so a continuation page carries the same frame and references as the
                        // first.
                        if (i > 0)
                        {
                            PDFDocument.NewPage();

                            if (PageFormatType == FormatType.Email)
                                AddBackground();
                            AddHeader();
                            AddMessageBoxes();
                        }

                        AddDataRows(i, to);

                        // Only the last slice gets the totals table. Earlier pages still get the
                        // payment terms, landfill notices and delivery address from AddFooter.
                        if (isLast)
                        {
                            AddFooter(true);
                        }
                        else
                        {
                            AddFooter(false);
                        }

                        // Moves to the next slice. After the last slice, i is at or past the
                        // product count and the loop ends.
                        i += max;
                    }
                }

                // Ends the record's last invoice page, so its tickets or the next record start on
                // a fresh page.
                PDFDocument.NewPage();

                // AttachTickets is inherited and checked for every record. When it is set, the
                // record's ticket pages follow straight after its invoice pages.
                if (AttachTickets)
                {
                    AddTickets();
                }

                // Advancing only here keeps every Add* call made during this pass pointed at the
                // same record.
                CurrentRecord += 1;
            }
        }

        /// <summary>
        /// Paints the fixed frame of an invoice page straight onto the writer's canvas: the sender
        /// block and logo, the four blue label bars, the outlined boxes that the header, rows and
        /// footer later fill, and the footer message. Coordinates are PDF points measured from the
        /// bottom-left corner of the A4 page, which is about 595 wide and 842 high. They must stay
        /// aligned with the numbers used in AddHeader, AddMessageBoxes, AddFooter and the row
        /// methods.
        /// </summary>
        private void AddBackground()
        {
            #region "Header Logo"

            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);
            Phrase headerText = new Phrase("Sample Quarry, Example Lane\r\nNewtown, Countyshire AB1 2CD", TableDataFontBoldBlue);
            // SetSimpleColumn takes the lower-left and upper-right corners, here x 40–250 and y
            // 710–730, with 10-point leading. Go lays the phrase out inside that box.
            ct.SetSimpleColumn(headerText, 40, 710, 250, 730, 10, Element.ALIGN_LEFT);
            ct.Go();


            // Four columns of 20, 65, 35 and 68 points, 188 in all, take eight cells as two rows,
            // each pairing an orange label with a blue value. WriteSelectedRows writes rows 0 and
            // 1 with the table's top edge at y 708, just under the address lines above. Absolute
            // widths have to be set before WriteSelectedRows can place the table.
            PdfPTable contactDetails = CreateTable(new float[4], 2, 0, "black");
            contactDetails.SetTotalWidth(new float[] { 20, 65, 35, 68 });
            contactDetails.AddCell(new Phrase("Tel:", TableDataFontBoldOrange));
            contactDetails.AddCell(new Phrase("01632  960001", TableDataFontBoldBlue));
            contactDetails.AddCell(new Phrase("Email:", TableDataFontBoldOrange));
            contactDetails.AddCell(new Phrase("info@quarry.example", TableDataFontBoldBlue));
            contactDetails.AddCell(new Phrase("Fax:", TableDataFontBoldOrange));
            contactDetails.AddCell(new Phrase("01632  960002", TableDataFontBoldBlue));
            contactDetails.AddCell(new Phrase("Website:", TableDataFontBoldOrange));
            contactDetails.AddCell(new Phrase("www.quarry.example", TableDataFontBoldBlue));
            contactDetails.WriteSelectedRows(0, 2, 40, 708, cb);

            if (hi != null)
            {
                // SetAbsolutePosition puts the image's lower-left corner at (30, 730), so the logo
                // sits above the address text. ScaleToFit is repeated on every page because the
                // ticket header rescales this same Image object to a smaller box.
                hi.SetAbsolutePosition(30, 730);
                hi.ScaleToFit(250, 150);
                cb.AddImage(hi);
            }

            #endregion

            BaseColor colour = new BaseColor(0, 68, 145);

            #region "Top Colour Bars"

            // Four filled bars, each 80 × 12 at x 370, at y 664, 637, 611 and 583. The white
            // labels below are written into the same y bands, and AddHeader writes the matching
            // values at x 450–550 in those bands, so moving a bar means moving both. SaveState and
            // RestoreState keep the blue fill from spilling into later drawing.
            cb.SaveState();
            cb.SetColorFill(colour);
            cb.Rectangle(370, 664, 80, 12);
            cb.Fill();
            cb.SetColorFill(colour);
            cb.Rectangle(370, 637, 80, 12);
            cb.Fill();
            cb.SetColorFill(colour);
            cb.Rectangle(370, 611, 80, 12);
            cb.Fill();
            cb.SetColorFill(colour);
            cb.Rectangle(370, 583, 80, 12);
            cb.Fill();
            cb.RestoreState();

            ct = new ColumnText(cb);
            Phrase invoice_no = new Phrase("INVOICE No.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.WHITE));
            // Labels are centred in x 375–440 (445 for the wider date label), with each box
            // starting at the bottom of its bar.
            ct.SetSimpleColumn(invoice_no, 375, 664, 440, 677, 10, Element.ALIGN_CENTER);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase date = new Phrase("DATE/TAX POINT", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.WHITE));
            ct.SetSimpleColumn(date, 375, 637, 445, 650, 10, Element.ALIGN_CENTER);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase order_no = new Phrase("ORDER No.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.WHITE));
            ct.SetSimpleColumn(order_no, 375, 611, 440, 624, 10, Element.ALIGN_CENTER);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase account_no = new Phrase("ACCOUNT No.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.WHITE));
            ct.SetSimpleColumn(account_no, 375, 583, 440, 596, 10, Element.ALIGN_CENTER);
            ct.Go();

            #endregion

            #region "Boxes"

            // Builds every outline as one path with a 0.3-point stroke and strokes it once at the
            // end. The box at x 20–300, y 573–669 frames the invoice address written by AddHeader.
            // The large box at y 186–548 holds the product rows, with a heading rule at 528 and a
            // vertical rule at x 500. The box at y 70–160 frames the delivery address written by
            // AddFooter.
            cb.SaveState();

            cb.SetLineWidth(0.3f);
            cb.SetColorStroke(TableFontColour);

            cb.MoveTo(20, 669); //669
            cb.LineTo(300, 669);
            cb.LineTo(300, 573);
            cb.LineTo(20, 573);
            cb.LineTo(20, 669);

            cb.MoveTo(20, 548);
            cb.LineTo(560, 548);
            cb.LineTo(560, 186);
            cb.LineTo(20, 186);
            cb.LineTo(20, 548);

            cb.MoveTo(20, 528);
            cb.LineTo(560, 528);

            cb.MoveTo(500, 548);
            cb.LineTo(500, 186);


            cb.MoveTo(20, 160);
            cb.LineTo(300, 160);
            cb.LineTo(300, 70);
            cb.LineTo(20, 70);
            cb.LineTo(20, 160);

            // Totals box at x 360–560, y 59–178, split by a vertical rule at x 500. The loop below
            // draws rules at 154, 130, 106 and 82 (178 − 24·i for i = 1 to 4), giving five bands
            // of about 24 points. These line up with the five fixed-height rows that AddFooter
            // writes from y 175.
            cb.MoveTo(360, 178);
            cb.LineTo(560, 178);
            cb.LineTo(560, 59);
            cb.LineTo(360, 59);
            cb.LineTo(360, 178);

            cb.MoveTo(500, 178);
            cb.LineTo(500, 58);

            for (int i = 1; i < 5; i++)
            {
                cb.MoveTo(360, 178 - (i * 24));
                cb.LineTo(560, 178 - (i * 24));
            }

            // Nothing is drawn until this single Stroke, so every MoveTo/LineTo above has to come
            // before it.
            cb.Stroke();

            cb.RestoreState();

            #endregion

            #region "Footer"

            ct = new ColumnText(cb);
            // extraSettings.FooterMessage is drawn in 6-point type across the bottom strip, y
            // 20–65, on every invoice page.
            Phrase liquidTransportation = new Phrase(extraSettings.FooterMessage, FontFactory.GetFont("Helvetica", 6, Font.NORMAL, TableFontColour));
            ct.SetSimpleColumn(liquidTransportation, 20, 20, 560, 65, 10, Element.ALIGN_LEFT);
            ct.Go();

            #endregion
        }

        /// <summary>
        /// Writes the per-record text on top of the background: the document title, the invoice
        /// address, the four reference values beside the blue bars, and, for credit notes only, a
        /// page label above the items box. Every value comes from _reportItems[CurrentRecord].
        /// </summary>
        private void AddHeader()
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            #region "Product"

            // Credit notes are titled CREDIT NOTE whatever their InvType. Every other record is
            // titled HIRE/SALES INVOICE.
            string title = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : "HIRE/SALES INVOICE";

            ColumnText ct = new ColumnText(cb);
            Phrase productTitle = new Phrase(title, FontFactory.GetFont("Helvetica", 11, BaseColor.BLACK));
            ct.SetSimpleColumn(productTitle, 360, 750, 550, 764, 11, Element.ALIGN_CENTER);
            ct.Go();
            #endregion

            #region "Sold To"

            // Builds the invoice address from its non-empty parts only, so missing lines close up.
            // For example, a Name, Address1 and Postcode alone give three lines. InvoiceAddress
            // must not be null, or reading addr.Name throws.
            List<string> addressStrings = new List<string>();
            var addr = _reportItems[CurrentRecord].InvoiceAddress;

            if (!String.IsNullOrEmpty(addr.Name)) addressStrings.Add(addr.Name);
            if (!String.IsNullOrEmpty(addr.Address1)) addressStrings.Add(addr.Address1);
            if (!String.IsNullOrEmpty(addr.Address2)) addressStrings.Add(addr.Address2);
            if (!String.IsNullOrEmpty(addr.Address3)) addressStrings.Add(addr.Address3);
            if (!String.IsNullOrEmpty(addr.Address4)) addressStrings.Add(addr.Address4);
            if (!String.IsNullOrEmpty(addr.Address5)) addressStrings.Add(addr.Address5);
            if (!String.IsNullOrEmpty(addr.Postcode)) addressStrings.Add(addr.Postcode);

            String addressString = String.Join("\r", addressStrings.ToArray());

            ct = new ColumnText(cb);
            Phrase soldTo = new Phrase(addressString, TableDataFontLarger);
            // The box x 40–298, y 590–664 sits inside the address frame drawn by AddBackground,
            // with 12-point leading. Text that does not fit the box height is not drawn by this
            // single Go.
            ct.SetSimpleColumn(soldTo, 40, 590, 298, 664, 12, Element.ALIGN_LEFT);
            ct.Go();


            #endregion

            #region "Details"

            ct = new ColumnText(cb);
            // Values are right-aligned in x 450–550 beside the INVOICE No., DATE/TAX POINT, ORDER
            // No. and ACCOUNT No. bars. The date uses the fixed dd-MM-yyyy pattern, so it does not
            // change with culture.
            ct.SetSimpleColumn(new Phrase(Convert.ToString(_reportItems[CurrentRecord].InvoiceId), TableDataFontLarger), 450, 664, 550, 677, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFontLarger), 450, 637, 550, 650, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].OrderNo, TableDataFontLarger), 450, 605, 550, 624, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].AccountNo, TableDataFontLarger), 450, 583, 550, 596, 10, Element.ALIGN_RIGHT);
            ct.Go();
            #endregion
            #region "Payment Details"
            #region "InvoiceNo"
            // The page label goes in the strip between the address frame and the items box, y
            // 548–568.
            if (_reportItems[CurrentRecord].CreditNote)
            {
                ct = new ColumnText(cb);
                Phrase invoiceNo_Text = new Phrase(string.Format("Credit Note       Page {0}", PDFDocument.PageNumber + 1), TableDataFont);
                ct.SetSimpleColumn(invoiceNo_Text, 50, 548, 550, 568, 10, Element.ALIGN_LEFT);
                ct.Go();
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Draws the optional notices in the lower part of the items box. Each is a 475-point table
        /// whose top edge is at y 250, except the header message on a contract advance, which sits
        /// at 265. The header message, the advance box and the run message are drawn under the same
        /// conditions that shrink maxPerPage in GenerateReportData, which keeps the rows above
        /// them. Changing either side means changing the other.
        /// </summary>
        private void AddMessageBoxes()
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            // A credit reason is shown only on credit notes that carry one.
            if (_reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
            {
                PdfPTable messageBox = CreateTable(new float[] { 475f }, 5, 0, "none");
                messageBox.SetTotalWidth(new float[] { 475 });
                messageBox.AddCell(new Phrase("Credit Reason " + _reportItems[CurrentRecord].CreditReason, MessageBoxFont));
                // All rows of the one-cell table are written with the top-left corner at (25,
                // 250).
                messageBox.WriteSelectedRows(0, messageBox.Rows.Count, 25, 250, cb);
            }

            // Non-credit contract advances get a services box: a three-column table of 5, 500 and
            // 5 points, whose middle cell has a light grey border and holds a two-column summary
            // of the site name and billing period. The period uses ToShortDateString, so unlike
            // the dd-MM-yyyy dates elsewhere it follows the current culture.
            if (_reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && _reportItems[CurrentRecord].CreditNote == false)
            {
                PdfPTable messageBox = CreateTable(new float[] { 5, 500f, 5 }, 5, 0, "none");

                PdfPCell cell = new PdfPCell();
                cell.BorderWidth = 1;
                cell.Padding = 5;
                cell.BorderColor = WebColors.GetRgbColor("lightgrey");


                PdfPTable subtable = CreateTable(new float[] { 30f, 70f }, 5, 0, "lightgrey");
                subtable.AddCell(new Phrase("Charges for services to:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                subtable.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                subtable.AddCell(new Phrase("For the period from:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                subtable.AddCell(new Phrase(string.Format("{0} to {1}", _reportItems[CurrentRecord].FromDate.ToShortDateString(), _reportItems[CurrentRecord].ToDate.ToShortDateString()), FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));


                cell.AddElement(subtable);

                // Empty cells either side pad the bordered middle cell. SetTotalWidth is applied
                // after the cells are added, and it only has to be in place before
                // WriteSelectedRows needs absolute widths.
                messageBox.AddCell("");
                messageBox.AddCell(cell);
                messageBox.AddCell("");
                messageBox.SetTotalWidth(new float[] { 5, 500f, 5 });
                messageBox.WriteSelectedRows(0, messageBox.Rows.Count, 25, 250, cb);

                // On an advance, the header message sits 15 points higher, at y 265, above the
                // services box.
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPTable headerMessageTable = CreateTable(new float[] { 475f }, 5, 0, "none");
                    headerMessageTable.SetTotalWidth(new float[] { 475 });
                    headerMessageTable.AddCell(new Phrase(extraSettings.ContractServicesHeaderMessage, MessageBoxFont));
                    headerMessageTable.WriteSelectedRows(0, headerMessageTable.Rows.Count, 25, 265, cb);
                }
            }
            else
            {
                // Every other record, including a consolidated arrears one, gets the header
                // message at y 250.
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPTable headerMessageTable = CreateTable(new float[] { 475f }, 5, 0, "none");
                    headerMessageTable.SetTotalWidth(new float[] { 475 });
                    headerMessageTable.AddCell(new Phrase(extraSettings.ContractServicesHeaderMessage, MessageBoxFont));
                    headerMessageTable.WriteSelectedRows(0, headerMessageTable.Rows.Count, 25, 250, cb);
                }
            }

            // An invoice run message is written at the same position as the other notices, with
            // its top at y 250.
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                PdfPTable invoiceRunMessage = CreateTable(new float[] { 475f }, 5, 0, "none");
                invoiceRunMessage.SetTotalWidth(new float[] { 475 });
                invoiceRunMessage.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, MessageBoxFont));
                invoiceRunMessage.WriteSelectedRows(0, invoiceRunMessage.Rows.Count, 25, 250, cb);
            }

            //Write out a spacer to stop the data overlapping the shading.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Picks the row layout for the current record's products, from index from up to but not
        /// including to. Credit notes are checked first, so a credited advance or arrears record
        /// still uses the credit-note rows. Any InvType other than ContractAdvance or Arrears draws
        /// no rows, leaving only the frame, header and footer on the page.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            if (_reportItems[CurrentRecord].CreditNote)
            {
                AddCreditNoteRows(from, to);
            }
            else
            {
                switch (_reportItems[CurrentRecord].InvType)
                {
                    case PDFInvoiceBase.InvoiceType.ContractAdvance:
                        AddContractAdvanceRows(from, to);
                        break;
                    case PDFInvoiceBase.InvoiceType.Arrears:
                        // ItemGroupType is nullable. A null value becomes '\0' through the ?? and
                        // so is treated as not consolidated, matching the same test in
                        // GenerateReportData.
                        if ((_reportItems[CurrentRecord].ItemGroupType ?? default(char)) == 'C')
                        {
                            AddConsolidatedArrearsRows(from, to);
                        }
                        else
                        {
                            AddArrearsRows(from, to);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Passes the current record's ticket list to GenerateTickets. TicketDetails must be
        /// non-null whenever AttachTickets is set.
        /// </summary>
        private void AddTickets()
        {
            GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// Draws each ticket in list order, choosing by EventTypeId: 3 a skip ticket, 4 a material
        /// ticket, 1 a single-charge ticket, and 6 a weighbridge tonnage ticket, but only when the
        /// supplier is external. Other ids draw no ticket page, although their images are still
        /// added. Unlike invoice pages, tickets are laid out through PDFDocument.Add, so they flow
        /// down from the current position and respect the document margins.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].EventTypeId == 3)
                {
                    GenerateSkipTicket(data[i]);
                }
                else if (data[i].EventTypeId == 4)
                {
                    GenerateMaterialTicket(data[i]);
                }
                else if (data[i].EventTypeId == 1)
                {
                    GenerateSingleChargeTicket(data[i]);
                }
                else if (data[i].EventTypeId == 6)
                {
                    if (data[i].ExternalSupplier)
                    {
                        // GenerateTonnageTicket does not end its own page, so the page break is
                        // added here.
                        GenerateTonnageTicket(data[i].WeighbridgeTicket);

                        PDFDocument.NewPage();
                    }
                }

                // A ticket's associated images go in a one-column table after its ticket page and
                // are followed by a page break. When AssociatedImages is null, neither the table
                // nor the break is added.
                PdfPTable ta = CreateTable(new float[] { 100f }, 10, 0, "none");
                if (data[i].AssociatedImages != null)
                {
                    foreach (System.Drawing.Image ai in data[i].AssociatedImages)
                    {
                        ta.AddCell(iTextSharp.text.Image.GetInstance(ai, BaseColor.RED));
                    }

                    PDFDocument.Add(ta);
                    PDFDocument.NewPage();
                }
            }
        }

        /// <summary>
        /// Lays out a weighbridge ticket in flow order: generic header, a
        /// vehicle/driver/ticket/date row, account and delivery addresses, the items table,
        /// signatures and the sender's registration block. The page is left open for the caller to
        /// end. Any exception, including one from a null ticket, is caught inside and not rethrown,
        /// so drawing stops where it failed and the caller carries on.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {
            try
            {
                //Add generic header
                AddTicketGenericHeader();

                PDFDocument.Add(new Paragraph(" "));
                // Four equal columns take the four identity cells as a single complete row.
                PdfPTable tb = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");

                tb.SetWidths(new float[] { 20, 20, 20, 20 });
                tb.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                tb.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                tb.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                tb.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));

                PDFDocument.Add(tb);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tc = CreateTable(new float[] { 50, 50, }, 4, 0, "none");

                tc.SetWidths(new float[] { 50, 50 });
                tc.AddCell(new Phrase("Account Address:", TableDataFontBold));
                tc.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                // Both addresses always produce five lines from the format string. A null or empty
                // part formats as an empty string, so it leaves a blank line instead of closing up
                // the way the invoice addresses do.
                tc.AddCell(new Phrase
                    (string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                    ticket.AccountName,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressPostcode),
                    TableDataFont));
                tc.AddCell(new Phrase
                    (string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                    ticket.DeliveryAddressName,
                    ticket.DeliveryAddressLine1,
                    ticket.DeliveryAddressLine2,
                    ticket.DeliveryAddressLine3,
                    ticket.DeliveryAddressPostcode),
                    TableDataFont));

                PDFDocument.Add(tc);
                PDFDocument.Add(new Paragraph(" "));

                // Seven equal columns normally, or nine for a cash sale, which adds price per unit
                // and nett total. The heading row and every item row add the same number of cells,
                // so each row stays complete.
                float[] cells = new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f };
                if (ticket.CashSale)
                {
                    cells = new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f };
                }

                PdfPTable td = CreateTable(cells, 4, 0, "none");
                td.SetWidths(cells);
                iTextSharp.text.Font f = TableDataFontBold;
                td.AddCell(new Paragraph("Product", f));
                td.AddCell(new Paragraph("Unit", f));
                td.AddCell(new Paragraph("Container", f));
                td.AddCell(new Paragraph("Qty", f));
                td.AddCell(new Paragraph("Tare", f));
                td.AddCell(new Paragraph("Gross", f));
                td.AddCell(new Paragraph("Nett", f));
                if (ticket.CashSale)
                {
                    td.AddCell(new Paragraph("PPU", f));
                    td.AddCell(new Paragraph("Nett Total", f));
                }

                // Item rows switch to 8-point regular Helvetica, set apart from the bold headings.
                f = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
                foreach (var item in ticket.Items)
                {
                    td.AddCell(new Paragraph(item.Product, f));
                    td.AddCell(new Paragraph(item.Unit, f));
                    td.AddCell(new Paragraph(item.Container, f));
                    td.AddCell(new Paragraph(item.Qty.ToString(), f));
                    td.AddCell(new Paragraph(item.WeightTare.ToString(), f));
                    td.AddCell(new Paragraph(item.WeightGross.ToString(), f));
                    td.AddCell(new Paragraph(item.WeightNett.ToString(), f));
                    if (ticket.CashSale)
                    {
                        td.AddCell(new Paragraph(item.PPU, f));
                        td.AddCell(new Paragraph(item.Net, f));
                    }
                }

                PDFDocument.Add(td);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                // Four columns of 35, 15, 35 and 15. The two labels use a default colspan of 2 to
                // fill one row. Colspan 1 then puts each signature in a 35-point column followed
                // by an empty 15-point column. A missing signature gets an empty phrase, so the
                // row still has four cells.
                PdfPTable te = CreateTable(new float[] { 35f, 15, 35f, 15 }, 4, 0, "none");
                te.SetWidths(new float[] { 35f, 15, 35f, 15 });
                te.DefaultCell.Colspan = 2;
                te.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                te.AddCell(new Phrase("Driver Signature: ", TableDataFont));
                te.DefaultCell.Colspan = 1;
                if (ticket.OperatorSignature != null)
                {
                    te.AddCell(Image.GetInstance(ticket.OperatorSignature, BaseColor.BLACK));
                    te.AddCell("");
                }
                else
                {
                    te.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    te.AddCell("");
                }
                if (ticket.DriverSignature != null)
                {
                    te.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.BLACK));
                    te.AddCell("");
                }
                else
                {
                    te.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    te.AddCell("");
                }

                PDFDocument.Add(te);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));


                PdfPTable tf = CreateTable(new float[] { 100f }, 4, 0, "none");
                // The five leading carriage returns push the sender's registration text down
                // inside its cell. The text is built from Sender, the thread-static field set by
                // GeneratePDF, and the material and skip tickets repeat the same wording.
                string adr = ("\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo + "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r") +
                    ("Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " + Sender.WasteCarrierNo + " Issued by the Environmental Agency");
                PdfPCell c = new PdfPCell(new Phrase(adr, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                c.Colspan = 2;
                c.Border = 0;
                c.HorizontalAlignment = Element.ALIGN_CENTER;
                tf.AddCell(c);

                PDFDocument.Add(tf);


            }
            catch (Exception ex)
            {
                // The message is only copied into a local; the exception goes no further.
                var x = ex.Message;
            }
        }

        /// <summary>
        /// Lays out a material ticket: header, a four-column details table, addresses, a product
        /// table, cash-sale payment totals, four signatures with the sender block, and a closing
        /// page break. Unlike the other ticket methods, its catch rethrows, so a failure here
        /// propagates out through GenerateTickets and GeneratePDF.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                //Add generic header
                AddTicketGenericHeader();

                PDFDocument.Add(new Paragraph(" "));

                // The details table takes four cells per row: ticket, order, date and cash sale;
                // then parking, parking charge, cancelled and reason; then vehicle, driver and two
                // tipping cells.
                PdfPTable tb = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                tb.SetWidths(new float[] { 20, 20, 20, 20 });
                tb.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                tb.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                tb.AddCell(new Phrase("Date: " + ticket.Date, TableDataFontBold));
                tb.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), TableDataFontBold));
                tb.SetWidths(new float[] { 20, 20, 20, 20 });
                // ParkingTicket is text. Null or empty reads as No; otherwise Convert.ToBoolean
                // must parse it, so only "True" or "False" in any letter case is accepted, and any
                // other text throws a FormatException that this method rethrows.
                // ParkingTicketValue likewise defaults to 0 when empty, is otherwise parsed using
                // the current culture, and is shown as currency.
                tb.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), TableDataFont));
                tb.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0M : Convert.ToDecimal(ticket.ParkingTicketValue))), TableDataFont));
                tb.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), TableDataFont));
                tb.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, TableDataFont));
                tb.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, TableDataFont));
                tb.AddCell(new Paragraph("Driver: " + ticket.Driver, TableDataFont));
                // Tipping details appear only when a tip ticket number exists and differs from the
                // ticket's own number. Otherwise two blank cells keep the third row complete.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    tb.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, TableDataFont));
                    tb.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, TableDataFont));
                }
                else
                {
                    tb.AddCell(new Paragraph(" ", TableDataFont));
                    tb.AddCell(new Paragraph(" ", TableDataFont));
                }

                // Notes add a single cell. iText leaves an incomplete last row unrendered unless
                // it is completed, so the row is completed here.
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    tb.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, TableDataFont));
                    tb.CompleteRow();
                }


                PDFDocument.Add(tb);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tc = CreateTable(new float[] { 50, 50, }, 4, 0, "none");

                tc.SetWidths(new float[] { 50, 50 });
                tc.AddCell(new Phrase("Account Address:", TableDataFontBold));
                tc.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                // Account lines start with the account number, and delivery lines start with the
                // address number and name. Every slot is always emitted, so empty parts leave
                // blank lines.
                tc.AddCell(new Phrase
                    (string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode),
                    TableDataFont));
                tc.AddCell(new Phrase
                    (string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo,
                    ticket.AddressName,
                    ticket.AddressLine1,
                    ticket.AddressLine2,
                    ticket.AddressLine3,
                    ticket.AddressLine4,
                    ticket.AddressPostcode),
                    TableDataFont));

                PDFDocument.Add(tc);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                // Six columns with relative widths 15, 5, 10, 10, 10 and 10: a bold heading row,
                // then one row of six cells per transaction item.
                PdfPTable td = CreateTable(new float[] { 15, 5, 10, 10, 10, 10 }, 4, 0, "none");
                td.AddCell(new Paragraph("Product", TableDataFontBold));
                td.AddCell(new Paragraph("SIC", TableDataFontBold));
                td.AddCell(new Paragraph("EWC", TableDataFontBold));
                td.AddCell(new Paragraph("Unit", TableDataFontBold));
                td.AddCell(new Paragraph("Outlet", TableDataFontBold));
                td.AddCell(new Paragraph("Qty", TableDataFontBold));
                foreach (var x in from x in ticket.TransactionItems select x)
                {
                    td.AddCell(new Paragraph(x.Product, TableDataFont));
                    td.AddCell(new Paragraph(x.SicCode, TableDataFont));
                    td.AddCell(new Paragraph(x.EwcCode, TableDataFont));
                    td.AddCell(new Paragraph(x.UnitofSale, TableDataFont));
                    td.AddCell(new Paragraph(x.Outlet, TableDataFont));
                    td.AddCell(new Paragraph(x.Quantity.ToString(), TableDataFont));
                }

                PDFDocument.Add(td);
                PDFDocument.Add(new Paragraph(" "));

                if (ticket.CashSale)
                {
                    // Cash sales add a one-column block of nett, VAT and gross payment amounts,
                    // each formatted as currency.
                    PdfPTable payment = CreateTable(new float[] { 100f }, 4, 0, "none");
                    payment.AddCell(new Phrase("Net: " + string.Format("{0:C}", ticket.PaymentNett), TableDataFont));
                    payment.AddCell(new Phrase("VAT: " + string.Format("{0:C}", ticket.PaymentVatt), TableDataFont));
                    payment.AddCell(new Phrase("Total: " + string.Format("{0:C}", ticket.PaymentGross), TableDataFont));

                    PDFDocument.Add(payment);
                    PDFDocument.Add(new Paragraph(" "));
                }

                PDFDocument.Add(new Paragraph(" "));
                // Two columns: customer and driver labels for the from side, their signatures,
                // then the same pair for the to side, and finally the sender block spanning both
                // columns. Every row is therefore complete. A missing signature becomes an empty
                // phrase.
                PdfPTable te = CreateTable(new float[] { 50, 50, }, 4, 0, "none");

                te.SetWidths(new float[] { 50, 50 });
                te.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFont));
                te.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, TableDataFont));
                if (ticket.FromOtherSignature != null)
                {
                    te.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.WHITE));
                }
                else
                {
                    te.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    te.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                }
                else
                {
                    te.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                te.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, TableDataFont));
                te.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, TableDataFont));
                if (ticket.ToOtherSignature != null)
                {
                    te.AddCell(Image.GetInstance(ticket.ToOtherSignature, BaseColor.WHITE));
                }
                else
                {
                    te.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.ToEmployeeSigniture != null)
                {
                    te.AddCell(Image.GetInstance(ticket.ToEmployeeSigniture, BaseColor.WHITE));
                }
                else
                {
                    te.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                string adr = ("\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo + "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r") +
                    ("Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " + Sender.WasteCarrierNo + " Issued by the Environmental Agency");
                PdfPCell c = new PdfPCell(new Phrase(adr, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                c.Colspan = 2;
                c.Border = 0;
                c.HorizontalAlignment = Element.ALIGN_CENTER;
                te.AddCell(c);

                PDFDocument.Add(te);

                // Each material ticket ends its own page before GenerateTickets looks at the
                // images.
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                var x = ex.Message;
                // Rethrown so the caller sees the failure. The page break above is skipped in that
                // case.
                throw ex;
            }
        }

        /// <summary>
        /// Lays out a single-charge ticket: header, a type/order/ticket row, a cash
        /// sale/date/product/customer order row, addresses, optional notes, signatures and photos,
        /// then a page break. Errors are caught and still end the page, so the next ticket starts
        /// on a fresh page whatever happened.
        /// </summary>
        private void GenerateSingleChargeTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                //Add generic header
                AddTicketGenericHeader();

                #region "Product Info"
                string product = "";
                string productCode = "";
                string unit = "";
                // The product shown comes from the first item whose trimmed ActivityType is "K".
                // If there is none, the type and product fields print empty. An item with a null
                // ActivityType reached before a match makes Trim throw, which ends the ticket
                // through the catch.
                TransactionSkipReportHelper.TransactionItemOut transactionItem = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (transactionItem != null)
                {
                    productCode = transactionItem.Product;
                    product = transactionItem.ProductDescription;
                    unit = transactionItem.UnitofSaleDescription;
                }
                #endregion

                //Table
                PdfPTable tb = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                tb.SetWidths(new float[] { 20, 20, 20, 20 });
                tb.AddCell(new Phrase("Type: " + unit, TableDataFontBold));
                tb.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                tb.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                tb.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(tb);
                PDFDocument.Add(new Paragraph(" "));

                //Table
                Font tableData = TableDataFont;
                PdfPTable tc = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                tc.SetWidths(new float[] { 20, 20, 20, 20 });
                tc.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), tableData));
                tc.AddCell(new Phrase("Date: " + ticket.Date, tableData));
                // The product appears as the code in brackets followed by its description, for
                // example "(ABC) Description"; with no "K" item it prints "() ".
                tc.AddCell(new Phrase("Product: (" + productCode + ") " + product, tableData));
                tc.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, tableData));


                PDFDocument.Add(tc);
                PDFDocument.Add(new Paragraph(" "));

                //Table
                PdfPTable td = CreateTable(new float[] { 50, 50, }, 4, 0, "none");
                td.SetWidths(new float[] { 50, 50 });
                td.AddCell(new Phrase("Account Address:", TableDataFontBold));
                td.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                td.AddCell(new Phrase("" + string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), TableDataFont));
                td.AddCell(new Phrase("" + string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), TableDataFont));

                PDFDocument.Add(td);
                PDFDocument.Add(new Paragraph(" "));

                // Notes appear only for the product codes PERMIT and PE.
                if (productCode == "PERMIT" || productCode == "PE")
                {
                    PdfPTable t = CreateTable(new float[] { 100f }, 4, 0, "none");
                    t.AddCell(new Paragraph("Notes: " + ticket.Notes, tableData));
                    PDFDocument.Add(t);
                }

                PDFDocument.Add(new Paragraph(" "));
                // Same signature layout as the tonnage ticket: labels spanning two columns each,
                // then each signature or an empty phrase followed by a blank cell.
                PdfPTable tf = CreateTable(new float[] { 35f, 15, 35f, 15 }, 4, 0, "none");
                tf.SetWidths(new float[] { 35f, 15, 35f, 15 });
                tf.DefaultCell.Colspan = 2;
                tf.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                tf.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                tf.DefaultCell.Colspan = 1;
                if (ticket.FromOtherSignature != null)
                {
                    tf.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.BLACK));
                    tf.AddCell("");
                }
                else
                {
                    tf.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    tf.AddCell("");
                }
                if (ticket.DriverSignature != null)
                {
                    tf.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.BLACK));
                    tf.AddCell("");
                }
                else
                {
                    tf.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    tf.AddCell("");
                }

                PDFDocument.Add(tf);

                PDFDocument.Add(new Paragraph(" "));
                // The photo table is filled and added to the document before the page break.
                PdfPTable tg = CreateTable(new float[] { 50, 50, }, 4, 0, "none");
                tg.SetWidths(new float[] { 50, 50 });
                tg.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                tg.AddCell(new Phrase("Photo 2: ", TableDataFontBold));
                if (ticket.Photo1 != null)
                {
                    tg.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    tg.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.Photo2 != null)
                {
                    tg.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    tg.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(tg);
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                var x = ex.Message;
                // A failure still ends the page, so the next ticket does not share it.
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Lays out a skip ticket as a run of four-column tables: type and references; sale
        /// details; site times; waiting time and waste type; parking and cancellation; optional
        /// skip numbers; tallies and weights; codes and disposal site. Then come the waste
        /// hierarchy declaration, addresses, vehicle and payment, signatures, and photos with the
        /// sender block, followed by a page break. A weighbridge ticket with a positive net total
        /// follows on its own page. Errors are caught and end the page.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                //Add generic header
                AddTicketGenericHeader();


                #region "Variables"

                Font tableData = TableDataFont;

                #endregion

                #region "Product Info"
                string product = "";
                string productCode = "";
                string unit = "";
                // Same lookup as the single-charge ticket: the first item whose trimmed
                // ActivityType is "K" supplies the type, code and description.
                TransactionSkipReportHelper.TransactionItemOut transactionItem = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (transactionItem != null)
                {
                    productCode = transactionItem.Product;
                    product = transactionItem.ProductDescription;
                    unit = transactionItem.UnitofSaleDescription;
                }
                #endregion


                //Table 1
                PdfPTable tb = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                tb.SetWidths(new float[] { 20, 20, 20, 20 });
                tb.AddCell(new Phrase("Type: " + unit, TableDataFontBold));
                tb.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                tb.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                tb.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(tb);
                PDFDocument.Add(new Paragraph(" "));

                //Table
                PdfPTable tt = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                tt.SetWidths(new float[] { 20, 20, 20, 20 });
                tt.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), tableData));
                tt.AddCell(new Phrase("Date: " + ticket.Date, tableData));
                tt.AddCell(new Phrase("Product: (" + productCode + ") " + product, tableData));
                tt.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, tableData));

                PDFDocument.Add(tt);
                PDFDocument.Add(new Paragraph(" "));

                //Table
                PdfPTable tableStats = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");

                tableStats.SetWidths(new float[] { 20, 20, 20, 20 });
                tableStats.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, tableData));
                tableStats.AddCell(new Phrase("Time Start: " + ticket.TimeStart, tableData));
                tableStats.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, tableData));
                tableStats.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, tableData));

                PDFDocument.Add(tableStats);
                PDFDocument.Add(new Paragraph(" "));

                //Table
                TransactionSkipReportHelper.TransactionItemOut waitingTime = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");
                PdfPTable tableWaiting = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");

                tableWaiting.SetWidths(new float[] { 20, 20, 20, 20 });
                tableWaiting.AddCell(new Phrase("Waiting Time: " + (waitingTime != null ? "Yes" : "No"), tableData));
                tableWaiting.AddCell(new Phrase("Waiting Time Charge: " + ((waitingTime == null ? 0m : Convert.ToDecimal(waitingTime.PaymentTotal)).ToString("0.00")), tableData));
                tableWaiting.AddCell(new Phrase("Waste Type Code/Confirmed:", tableData));
                tableWaiting.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, tableData));

                PDFDocument.Add(tableWaiting);
                PDFDocument.Add(new Paragraph(" "));


                //Table
                PdfPTable tbl = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                tbl.SetWidths(new float[] { 20, 20, 20, 20 });
                tbl.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), tableData));
                // Unlike the material ticket, the parking value is printed with plain decimal
                // ToString, without a currency sign, so "12.5" prints as 12.5.
                tbl.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0M : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), tableData));
                tbl.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), tableData));
                tbl.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, tableData));

                PDFDocument.Add(tbl);
                PDFDocument.Add(new Paragraph(" "));

                //Table
                string skipCollectedNo = "";
                string skipDeliveredNo = "";
                // Skip numbers come from the first transaction item only. The table is added only
                // when at least one of them is non-empty, and two blank cells complete its row.
                if (ticket.TransactionItems.Count > 0)
                {
                    skipCollectedNo = ticket.TransactionItems[0].SkipCollectedNo;
                    skipDeliveredNo = ticket.TransactionItems[0].SkipDeliveredNo;
                }
                if (!string.IsNullOrEmpty(skipCollectedNo) || !string.IsNullOrEmpty(skipDeliveredNo))
                {
                    PdfPTable skipNoTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    skipNoTable.SetWidths(new float[] { 20, 20, 20, 20 });
                    skipNoTable.AddCell(new Phrase("Skip Col No: " + skipCollectedNo, tableData));
                    skipNoTable.AddCell(new Phrase("Skip Del No: " + skipDeliveredNo, tableData));
                    skipNoTable.AddCell(new Phrase("", tableData));
                    skipNoTable.AddCell(new Phrase("", tableData));

                    PDFDocument.Add(skipNoTable);
                    PDFDocument.Add(new Paragraph(" "));
                }

                // Eight cells make two full rows: the two tallies with two blanks, then gross,
                // tare and nett weights with one blank.
                PdfPTable tc = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                tc.SetWidths(new float[] { 20, 20, 20, 20 });
                tc.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, tableData));
                tc.AddCell(new Phrase("Tally 2: " + ticket.TareTally, tableData));
                tc.AddCell(new Phrase("", tableData));
                tc.AddCell(new Phrase("", tableData));
                tc.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight.ToString(), tableData));
                tc.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight.ToString(), tableData));
                tc.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight.ToString(), tableData));
                tc.AddCell(new Phrase("", tableData));

                PDFDocument.Add(tc);
                PDFDocument.Add(new Paragraph(" "));

                //Table
                PdfPTable td = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");

                td.SetWidths(new float[] { 20, 20, 20, 20 });
                td.AddCell(new Phrase("SIC Code: " + ticket.SicCode, tableData));
                string ewcCode = "";
                // The EWC code comes from the first item when there are items, otherwise from the
                // ticket itself.
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewcCode = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewcCode = ticket.EwcCode;
                }
                td.AddCell(new Phrase("EWC Code: " + ewcCode, tableData));
                // The disposal site cell spans two columns, completing the row of four after the
                // SIC and EWC cells.
                td.DefaultCell.Colspan = 2;
                td.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, tableData));

                PDFDocument.Add(td);
                PDFDocument.Add(new Paragraph(" "));

                //Table
                PdfPTable te = CreateTable(new float[] { 100f }, 4, 0, "none");
                // Fixed declaration text in a one-column table, printed on every skip ticket.
                te.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", tableData));

                PDFDocument.Add(te);
                PDFDocument.Add(new Paragraph(" "));

                //Table
                PdfPTable tf = CreateTable(new float[] { 50, 50, }, 4, 0, "none");

                tf.SetWidths(new float[] { 50, 50 });
                tf.AddCell(new Phrase("Account Address:", TableDataFontBold));
                tf.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                tf.AddCell(new Phrase("" + string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), TableDataFont));
                tf.AddCell(new Phrase("" + string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), TableDataFont));

                PDFDocument.Add(tf);
                PDFDocument.Add(new Paragraph(" "));

                //Table
                PdfPTable tg = CreateTable(new float[] { 100f }, 4, 0, "none");
                // The one-column table stacks vehicle, driver and a blank row, followed by three
                // payment lines for cash sales.
                tg.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, tableData));
                tg.AddCell(new Paragraph("Driver: " + ticket.Driver, tableData));
                tg.AddCell(new Paragraph(" "));

                if (ticket.CashSale)
                {
                    // Each amount uses currency formatting when it has a value. A missing value
                    // prints the fixed text £0.00, which does not follow the current culture.
                    tg.AddCell(new Phrase("Net: " + (ticket.PaymentAmount.HasValue ? String.Format("{0:C}", ticket.PaymentAmount) : "£0.00"), tableData));
                    tg.AddCell(new Phrase("VAT: " + (ticket.PaymentVAT.HasValue ? String.Format("{0:C}", ticket.PaymentVAT) : "£0.00"), tableData));
                    tg.AddCell(new Phrase("Total: " + (ticket.PaymentTotal.HasValue ? String.Format("{0:C}", ticket.PaymentTotal) : "£0.00"), tableData));
                }

                PDFDocument.Add(tg);
                PDFDocument.Add(new Paragraph(" "));

                //Table
                PdfPTable th = CreateTable(new float[] { 35f, 15f, 35f, 15f }, 4, 0, "none");
                // Same two-spanned-labels then signature-and-blank layout as the single-charge
                // ticket.
                th.SetWidths(new float[] { 35f, 15f, 35f, 15f });
                th.DefaultCell.Colspan = 2;
                th.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                th.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                th.DefaultCell.Colspan = 1;
                if (ticket.FromOtherSignature != null)
                {
                    th.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.BLACK));
                    th.AddCell("");
                }
                else
                {
                    th.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    th.AddCell("");
                }
                if (ticket.DriverSignature != null)
                {
                    th.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.BLACK));
                    th.AddCell("");
                }
                else
                {
                    th.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    th.AddCell("");
                }

                PDFDocument.Add(th);

                //Table
                PDFDocument.Add(new Paragraph(" "));
                // Here the photos share a table with the sender block: two label cells, two photo
                // or empty cells, then the block spanning both columns.
                PdfPTable ti = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                ti.SetWidths(new float[] { 50, 50 });
                ti.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                ti.AddCell(new Phrase("Photo 2: ", TableDataFontBold));
                if (ticket.Photo1 != null)
                {
                    ti.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    ti.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.Photo2 != null)
                {
                    ti.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    ti.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                //Table
                string adr = ("\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo + "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r") +
                    ("Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " + Sender.WasteCarrierNo + " Issued by the Environmental Agency");
                PdfPCell c = new PdfPCell(new Phrase(adr, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                c.Colspan = 2;
                c.Border = 0;
                c.HorizontalAlignment = Element.ALIGN_CENTER;
                ti.AddCell(c);
                PDFDocument.Add(ti);

                // The skip ticket ends its page before the optional weighbridge ticket, which gets
                // a page of its own.
                PDFDocument.NewPage();

                //New page.
                if (ticket.WeighbridgeTicket != null && ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                {
                    // Added only when the weighbridge ticket's items sum to a positive NetValue.
                    // GenerateTonnageTicket leaves its page open, so the break after it is needed.
                    // A null Items list makes the sum throw, which the catch below turns into a
                    // page break.
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                var x = ex.Message;
                PDFDocument.NewPage();
            }
        }

        private void AddTicketGenericHeader()
        {
            // Adds the ticket header as a flowing three-column table with relative widths 70, 5
            // and 25: the logo or a blank cell, a spacer, then a centred fixed block with the site
            // address and the WASTE TRANSFER NOTE title. Nothing is drawn when PageFormatType is
            // Normal.
            if (PageFormatType != FormatType.Normal)
            {
                PdfPTable t = CreateTable(new float[] { 70, 5, 25 }, 4, 0, "none");
                t.SetWidths(new float[] { 70, 5, 25 });

                PdfPTable header = null;
                if (hi != null)
                {
                    // Rescales the shared logo to fit 160 × 65 and nests it in a borderless
                    // one-cell table so it sits flush left with no padding.
                    hi.ScaleToFit(160, 65);

                    header = CreateTable(new float[] { 100f }, 0, 0, "none");
                    header.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    PdfPCell cellAllow = new PdfPCell(hi);
                    cellAllow.BorderWidth = 0;
                    cellAllow.Padding = 0;
                    cellAllow.HorizontalAlignment = Element.ALIGN_LEFT;
                    cellAllow.PaddingBottom = 0;
                    header.AddCell(cellAllow);

                    t.AddCell(header);
                }
                else
                {
                    t.AddCell(" ");
                }

                t.AddCell(" ");

                // Alignment switches to centre only for the last cell, after the logo and spacer
                // cells are already in.
                t.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                t.AddCell(new Phrase("\r\rSample Quarry\rWASTE TRANSFER NOTE\rExample Lane\rNewtown, Countyshire\rAB1 2CD\rTel: 01632 960001\rFax: 01632 960002", TableDataFontBold));


                PDFDocument.Add(t);
            }
        }

        /// <summary>
        /// Writes the lower part of an invoice page at fixed coordinates: payment terms for
        /// non-credit records, the landfill tax notices, the delivery address, and, when
        /// includeFooterTotals is true, the five-row totals table. GenerateReportData passes true
        /// only for the last page of a record, so continuation pages carry no totals.
        /// </summary>
        private void AddFooter(Boolean includeFooterTotals)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);

            if (!(_reportItems[CurrentRecord].CreditNote))
            {
                Phrase paymentTerms = new Phrase("OUR PAYMENT TERMS ARE STRICTLY NETT MONTHLY\n", TableDataFontBoldLarger);

                ct.SetSimpleColumn(paymentTerms, 40, 140, 350, 200, 12, Element.ALIGN_LEFT);
            }

            #region "Bottom Right (Gov Thing)"

            Phrase landfillTax = new Phrase("The Landfill Tax on this Invoice is not recoverable as VAT input Tax", TableDataFontSmaller);
            // The landfill notice is centred in the box x 80–310, y 120–220, above the delivery
            // address frame.
            ct.SetSimpleColumn(landfillTax, 80, 120, 310, 220, 10, Element.ALIGN_CENTER);
            ct.Go();

            ct = new ColumnText(cb);
            // The landfill tax number comes from Sender.Reference1 and is printed in the bottom
            // strip, x 200–400, y 20–65, the same strip as the footer message.
            Phrase landfillTax2 = new Phrase(string.Format("Landfill Tax No. {0}", Sender.Reference1), TableDataFontSmaller);
            ct.SetSimpleColumn(landfillTax2, 200, 20, 400, 65, 10, Element.ALIGN_LEFT);
            ct.Go();

            #endregion

            #region "Bottom Left (Sold TO)"

            List<string> addressStrings = new List<string>();
            // Built the same way as the invoice address in AddHeader, from non-empty parts only.
            // DeliveryAddress must not be null.
            var deliveryAddress = _reportItems[CurrentRecord].DeliveryAddress;

            if (!String.IsNullOrEmpty(deliveryAddress.Name)) addressStrings.Add(deliveryAddress.Name);
            if (!String.IsNullOrEmpty(deliveryAddress.Address1)) addressStrings.Add(deliveryAddress.Address1);
            if (!String.IsNullOrEmpty(deliveryAddress.Address2)) addressStrings.Add(deliveryAddress.Address2);
            if (!String.IsNullOrEmpty(deliveryAddress.Address3)) addressStrings.Add(deliveryAddress.Address3);
            if (!String.IsNullOrEmpty(deliveryAddress.Address4)) addressStrings.Add(deliveryAddress.Address4);
            if (!String.IsNullOrEmpty(deliveryAddress.Address5)) addressStrings.Add(deliveryAddress.Address5);
            if (!String.IsNullOrEmpty(deliveryAddress.Postcode)) addressStrings.Add(deliveryAddress.Postcode);

            Phrase deliverTo = new Phrase(String.Join("\r", addressStrings.ToArray()), TableDataFontLarger);
            // The box x 40–300, y 70–158 lies inside the lower-left frame drawn by AddBackground.
            ct.SetSimpleColumn(deliverTo, 40, 70, 300, 158, 12, Element.ALIGN_LEFT);
            ct.Go();

            string vatRate = _reportItems[CurrentRecord].VatRate.ToString();

            #endregion

            #region "Bottom Left (Pricing)"

            if (includeFooterTotals)
            {
                // Two columns of 130 and 65 points with 24-point rows, written with the top edge
                // at (365, 175), so the five rows sit in the bands of the totals box. Alignment
                // alternates: labels left, amounts right.
                PdfPTable productPricing = CreateTable(new float[2], 5, 0, "black");
                productPricing.SetTotalWidth(new float[] { 130, 65 });
                productPricing.DefaultCell.FixedHeight = 24f;
                productPricing.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                productPricing.AddCell(new Phrase("GOODS", TableDataFontLarger));
                productPricing.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // GOODS and the landfill tax line are summed over all of the record's products,
                // not just the rows on this page. Net, VAT and TOTAL come straight from the
                // record's own fields, not from these sums.
                productPricing.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Products.Sum(ii => ii.NetExcludingTax)), TableDataFontLarger));
                productPricing.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // Drops a ".000" from the rate's text, so a rate that prints as 20.000 shows as
                // 20, while 17.500 stays 17.500.
                vatRate = vatRate.Replace(".000", "");
                // The landfill rate in the label comes from Sender.Reference2.
                productPricing.AddCell(new Phrase(string.Format("LANDFILL TAX @ £{0}", Sender.Reference2), TableDataFontLarger));
                productPricing.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                productPricing.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Products.Sum(ii => ii.Tax)), TableDataFontLarger));
                productPricing.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                productPricing.AddCell(new Phrase("Net", TableDataFontLarger));
                productPricing.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                productPricing.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
                productPricing.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                productPricing.AddCell(new Phrase("VAT @ " + vatRate + "%", TableDataFontLarger));
                productPricing.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                productPricing.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));
                productPricing.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                productPricing.AddCell(new Phrase("TOTAL", TableDataFontLarger));
                productPricing.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                productPricing.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total), TableDataFontLarger));
                // Writes all five rows into the totals box at x 365.
                productPricing.WriteSelectedRows(0, 5, 365, 175, cb);
            }


            #endregion
        }

        private void AddProduct(String orderNo, String product, String baseDivider, String binsonsite, String visits, Decimal collectionPerMonth, Decimal unitprice, Decimal price, PdfPTable table)
        {
            Font tableContentFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(orderNo, tableContentFont));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(product, tableContentFont));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(baseDivider, tableContentFont));

            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.AddCell(new Phrase(binsonsite, tableContentFont));

            table.AddCell(new Phrase(visits, tableContentFont));


            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            // Whole counts drop their decimals, so 4.00 prints as "4". Other decimals keep their text,
            // for example 4.50.
            table.AddCell(new Phrase(collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth).ToString() : collectionPerMonth.ToString(), tableContentFont));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(string.Format("{0:C}", unitprice), tableContentFont));
            table.AddCell(new Phrase(string.Format("{0:C}", price), tableContentFont));
        }

        /// <summary>
        /// Writes one absolutely placed table for products from to to−1: a 22-point heading row,
        /// then one row per product whose height follows its content, with the top edge at (23,
        /// 546), just inside the items box. Widths 65, 85, 180, 65, 65 and 65 total 525 points.
        /// AddContractAdvanceRows, AddConsolidatedArrearsRows and AddArrearsRows have the same
        /// body, so a layout change has to be made in all four.
        /// </summary>
        private void AddCreditNoteRows(Int32 from, Int32 to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            PdfPTable td = CreateTable(new float[6], 4, 0, "none");
            td.SetTotalWidth(new float[] { 65, 85, 180, 65, 65, 65 });
            td.DefaultCell.FixedHeight = 22;

            td.AddCell(new Phrase("DATE", TableDataFont));
            td.AddCell(new Phrase("TICKET No.", TableDataFont));
            td.AddCell(new Phrase("PRODUCT", TableDataFont));
            td.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            td.AddCell(new Phrase("QUANTITY", TableDataFont));
            td.AddCell(new Phrase("RATE", TableDataFont));
            td.AddCell(new Phrase("AMOUNT", TableDataFont));
            // Resetting FixedHeight to 0 lets data rows grow to fit the two-line product and
            // quantity cells.
            td.DefaultCell.FixedHeight = 0;

            int i = 0;
            for (i = from; i < to; i++)
            {
                PDFInvoiceItem.Product line = _reportItems[CurrentRecord].Products[i];

                td.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // Dates use the fixed dd-MM-yyyy pattern, matching the header date.
                td.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", line.Date), TableDataFont));
                td.AddCell(new Phrase(line.TicketNo, TableDataFont));
                // The product name gets the confirmed waste type on a new line and its description
                // after a dash. With only a description, the dash follows the name on the same
                // line, for example "Skip hire - Inert".
                string product = line.ProductName;
                if (!string.IsNullOrEmpty(line.WasteTypeConfirmed))
                {
                    product += "\r\n" + line.WasteTypeConfirmed;
                }
                if (!string.IsNullOrEmpty(line.WasteTypeConfirmedDesc))
                {
                    product += " - " + line.WasteTypeConfirmedDesc;
                }
                td.AddCell(new Phrase(product, TableDataFont));
                td.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // Quantity and unit description are stacked on two lines. Rate and amount use
                // currency formatting for the current culture.
                td.AddCell(new Phrase(line.Qty.ToString() + "\r\n" + line.UnitDesc, TableDataFont));
                td.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                td.AddCell(new Phrase(string.Format("{0:C}", line.UnitPrice), TableDataFont));
                td.AddCell(new Phrase(string.Format("{0:C}", line.NetExcludingTax), TableDataFont));
            }
            td.WriteSelectedRows(0, (to - from) + i, 23, 546, cb);
        }

        /// <summary>
        /// AddDataRows chooses this for non-credit contract advances. Its layout and columns are
        /// the same as in AddCreditNoteRows.
        /// </summary>
        private void AddContractAdvanceRows(Int32 from, Int32 to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            PdfPTable td = CreateTable(new float[6], 4, 0, "none");
            td.SetTotalWidth(new float[] { 65, 85, 180, 65, 65, 65 });
            td.DefaultCell.FixedHeight = 22;
            td.AddCell(new Phrase("DATE", TableDataFont));
            td.AddCell(new Phrase("TICKET No.", TableDataFont));
            td.AddCell(new Phrase("PRODUCT", TableDataFont));
            td.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            td.AddCell(new Phrase("QUANTITY", TableDataFont));
            td.AddCell(new Phrase("RATE", TableDataFont));
            td.AddCell(new Phrase("AMOUNT", TableDataFont));
            td.DefaultCell.FixedHeight = 0;

            int i = 0;
            for (i = from; i < to; i++)
            {
                PDFInvoiceItem.Product line = _reportItems[CurrentRecord].Products[i];

                td.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                td.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", line.Date), TableDataFont));
                td.AddCell(new Phrase(line.TicketNo, TableDataFont));
                string product = line.ProductName;
                if (!string.IsNullOrEmpty(line.WasteTypeConfirmed))
                {
                    product += "\r\n" + line.WasteTypeConfirmed;
                }
                if (!string.IsNullOrEmpty(line.WasteTypeConfirmedDesc))
                {
                    product += " - " + line.WasteTypeConfirmedDesc;
                }
                td.AddCell(new Phrase(product, TableDataFont));
                td.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                td.AddCell(new Phrase(line.Qty.ToString() + "\r\n" + line.UnitDesc, TableDataFont));
                td.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                td.AddCell(new Phrase(string.Format("{0:C}", line.UnitPrice), TableDataFont));
                td.AddCell(new Phrase(string.Format("{0:C}", line.NetExcludingTax), TableDataFont));
            }
            td.WriteSelectedRows(0, (to - from) + i, 23, 546, cb);
        }

        /// <summary>
        /// AddDataRows chooses this for non-credit arrears records whose ItemGroupType is 'C'. Its
        /// layout and columns are the same as in AddCreditNoteRows.
        /// </summary>
        private void AddConsolidatedArrearsRows(Int32 from, Int32 to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            PdfPTable td = CreateTable(new float[6], 4, 0, "none");
            td.SetTotalWidth(new float[] { 65, 85, 180, 65, 65, 65 });
            td.DefaultCell.FixedHeight = 22;
            td.AddCell(new Phrase("DATE", TableDataFont));
            td.AddCell(new Phrase("TICKET No.", TableDataFont));
            td.AddCell(new Phrase("PRODUCT", TableDataFont));
            td.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            td.AddCell(new Phrase("QUANTITY", TableDataFont));
            td.AddCell(new Phrase("RATE", TableDataFont));
            td.AddCell(new Phrase("AMOUNT", TableDataFont));
            td.DefaultCell.FixedHeight = 0;

            int i = 0;
            for (i = from; i < to; i++)
            {
                PDFInvoiceItem.Product line = _reportItems[CurrentRecord].Products[i];

                td.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                td.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", line.Date), TableDataFont));
                td.AddCell(new Phrase(line.TicketNo, TableDataFont));
                string product = line.ProductName;
                if (!string.IsNullOrEmpty(line.WasteTypeConfirmed))
                {
                    product += "\r\n" + line.WasteTypeConfirmed;
                }
                if (!string.IsNullOrEmpty(line.WasteTypeConfirmedDesc))
                {
                    product += " - " + line.WasteTypeConfirmedDesc;
                }
                td.AddCell(new Phrase(product, TableDataFont));
                td.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                td.AddCell(new Phrase(line.Qty.ToString() + "\r\n" + line.UnitDesc, TableDataFont));
                td.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                td.AddCell(new Phrase(string.Format("{0:C}", line.UnitPrice), TableDataFont));
                td.AddCell(new Phrase(string.Format("{0:C}", line.NetExcludingTax), TableDataFont));
            }
            td.WriteSelectedRows(0, (to - from) + i, 23, 546, cb);
        }

        /// <summary>
        /// AddDataRows chooses this for every other non-credit arrears record. Its layout and
        /// columns are the same as in AddCreditNoteRows.
        /// </summary>
        private void AddArrearsRows(Int32 from, Int32 to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            PdfPTable td = CreateTable(new float[6], 4, 0, "none");
            td.SetTotalWidth(new float[] { 65, 85, 180, 65, 65, 65 });
            td.DefaultCell.FixedHeight = 22;
            td.AddCell(new Phrase("DATE", TableDataFont));
            td.AddCell(new Phrase("TICKET No.", TableDataFont));
            td.AddCell(new Phrase("PRODUCT", TableDataFont));
            td.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            td.AddCell(new Phrase("QUANTITY", TableDataFont));
            td.AddCell(new Phrase("RATE", TableDataFont));
            td.AddCell(new Phrase("AMOUNT", TableDataFont));
            td.DefaultCell.FixedHeight = 0;

            int i = 0;
            for (i = from; i < to; i++)
            {
                PDFInvoiceItem.Product line = _reportItems[CurrentRecord].Products[i];

                td.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                td.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", line.Date), TableDataFont));
                td.AddCell(new Phrase(line.TicketNo, TableDataFont));
                string product = line.ProductName;
                if (!string.IsNullOrEmpty(line.WasteTypeConfirmed))
                {
                    product += "\r\n" + line.WasteTypeConfirmed;
                }
                if (!string.IsNullOrEmpty(line.WasteTypeConfirmedDesc))
                {
                    product += " - " + line.WasteTypeConfirmedDesc;
                }
                td.AddCell(new Phrase(product, TableDataFont));
                td.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                td.AddCell(new Phrase(line.Qty.ToString() + "\r\n" + line.UnitDesc, TableDataFont));
                td.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                td.AddCell(new Phrase(string.Format("{0:C}", line.UnitPrice), TableDataFont));
                td.AddCell(new Phrase(string.Format("{0:C}", line.NetExcludingTax), TableDataFont));
            }
            td.WriteSelectedRows(0, (to - from) + i, 23, 546, cb);
        }

        #endregion
    }
}
