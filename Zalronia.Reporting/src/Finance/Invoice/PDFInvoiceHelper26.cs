/*
 * Renders invoice and credit-note records into one A4 PDF held in a memory stream, and can follow
 * each record with printed skip and material tickets. GeneratePDF stores the records, sender and
 * settings in fields, opens the document and hands control to GenerateReportData. That method
 * walks the records by the shared CurrentRecord index and splits each record's products into pages
 * by an estimated line count. Each page is drawn in a fixed order: AddHeader, then AddDataRows
 * (which picks one of four row builders), then AddBackground and AddFooter, all placed at absolute
 * coordinates on the writer's direct content. Ticket pages instead flow through Document.Add after
 * the record's invoice pages, and the document is closed before the stream is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using System.IO;
using Zalronia.Core;
using FenbeNia;
using Zalronia.DataBase;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Each instance wraps one document, writer and stream created in its constructor, and
    /// GeneratePDF closes that document, so an instance produces a single PDF. Per-record state
    /// (CurrentRecord, pageNo, extraSettings) is read by every drawing method rather than passed
    /// in. Those methods therefore only give correct output while GenerateReportData is running its
    /// loop.
    /// </summary>
    public class PDFInvoiceHelper26 : PDFInvoiceBase
    {
        #region Public Properties
        /// <summary>
        /// These statics are kept per thread, so two helpers generating at once on different
        /// threads keep their own sender and record index.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Set from GeneratePDF's argument. For each record, GenerateReportData first restores the
        /// starting AddressPosition and ContractServicesHeaderMessage here and then may override
        /// them, so each record sees either the defaults or its consolidated-arrears values.
        /// </summary>
        private ExtraSettings extraSettings;
        /// <summary>
        /// Index into _reportItems of the record being drawn. AddHeader, AddFooter, AddDataRows,
        /// the row builders and AddTickets all read their record through it, so it must point at a
        /// valid record whenever they run. GenerateReportData sets it to 0 before its loop and
        /// advances it after each record's pages and tickets.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;
        /// <summary>
        /// Unlike Sender and CurrentRecord, these two flags carry no ThreadStatic attribute, so one
        /// value is shared by every thread and every instance.
        /// </summary>
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        #endregion 

        #region Constuctor
        /// <summary>
        /// Reorders the margins for the Document constructor, which takes left, right, top, bottom.
        /// For example, (20, 30, 25, 40) gives left 20, right 25, top 30 and bottom 40. GetInstance
        /// binds the writer to the document and the memory stream, so everything later added to
        /// PDFDocument or drawn on pdfWrite.DirectContent ends up in that stream.
        /// </summary>
        public PDFInvoiceHelper26(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);            
            // The attached page event helper has empty start and end handlers, so page events add
            // nothing to the output.
            pdfWrite.PageEvent = new itsEvents();
        }
        
        /// <summary>
        /// Same as the first constructor, but also sets the writer's CloseStream flag from
        /// closeWriterOpen. With true, closing the document also closes the memory stream. With
        /// false, the stream stays open after GeneratePDF, so it can be rewound and read like any
        /// stream.
        /// </summary>
        public PDFInvoiceHelper26(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Every absolutely positioned element in this class is drawn through this writer's
        /// DirectContent.
        /// </summary>
        public PdfWriter pdfWrite;
        #endregion 

        #region Genreation Methods
        
        /// <summary>
        /// Hex colour parsed by WebColors.GetRgbColor in AddProduct to shade the third and sixth
        /// cells of a row; the background is reset to white after each shaded cell.
        /// </summary>
        String _advanceHighlightColor = "#E2E2E2";
        BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        /// <summary>
        /// These fonts are built once per instance from PDFBase.TableContentFontSize, so a later
        /// change to that size doesn't reach them. With a base size of 7, for example,
        /// TableDataFont and its bold form are 8 points, the Larger pair 9 and smallCellFont 7.
        /// </summary>
        Font TableDataFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.BLACK);
        Font TableDataFontBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, Font.BOLD, BaseColor.BLACK);
        Font TableDataFontLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 2, BaseColor.BLACK);
        Font TableDataFontLargerBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 2, Font.BOLD, BaseColor.BLACK);
        Font smallCellFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize, BaseColor.BLACK);
        Font bodyCell = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.BLACK);
        /// <summary>
        /// Page number within the current record, not within the whole PDF. GenerateReportData
        /// resets it to 1 for each record and increments it at each page break. AddHeader prints
        /// it, and writes the hidden summary text only when it is 1.
        /// </summary>
        int pageNo = 1;

        /// <summary>
        /// Runs one whole generation. The inputs go into fields: Sender and CurrentRecord per
        /// thread, PDFBase.ReportTitle and PageFormatType process-wide. The document is then
        /// opened, every record is drawn and the document is closed. The returned stream is the
        /// instance's DocumentMemoryStream; whether it is still open depends on the writer's
        /// CloseStream setting from the constructor.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, PDFBase.FormatType format)
        {
            // ReportTitle is read through the PDFBase type as a static, so generations running on
            // different threads share the last value written.
            PDFBase.ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            // Email is what makes AddBackground draw the field labels and ruled frames; the logo
            // and sender block are drawn in any format.
            PDFBase.PageFormatType = PDFBase.FormatType.Email;
            extraSettings = _extraSettings;
            // The document has to be open before GenerateReportData adds anything, because
            // Document.Add rejects content while the document isn't open.
            PDFDocument.Open();
            
            GenerateReportData();
            // Closing writes the final page and the PDF trailer into the stream; until then the
            // stream doesn't hold a complete PDF.
            PDFDocument.Close();

            // Rewinds so the caller reads from the first byte. If the writer closed the stream
            // along with the document, setting Position throws ObjectDisposedException, and the
            // empty catch lets the closed stream be returned as it is. MemoryStream.ToArray still
            // gives the bytes of a closed stream.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Logo from Sender.ImgHeaderUrl, loaded once per generation in GenerateReportData and
        /// placed again by AddBackground on every invoice page; null means no logo is drawn.
        /// </summary>
        private Image hi;
        /// <summary>
        /// Drives the page layout for every record. For each record it resets pageNo and the
        /// per-record settings and draws the header. It then repeatedly measures products until the
        /// estimated line budget is spent, writes that slice as a table, adds background and
        /// footer, and starts the next page with a fresh header. After the record's last page it
        /// breaks to a new page and, when PDFBase.AttachTickets is set, appends that record's
        /// tickets before moving CurrentRecord on.
        /// </summary>
        private void GenerateReportData()
        {
            BaseColor TextHighlight = BaseColor.BLACK;

            // Loading the logo here means one translation call per generation, however many pages
            // follow.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);

            // The reset is needed because the field belongs to the thread, not the call: an
            // earlier generation on the same thread leaves it at that run's record count.
            CurrentRecord = 0;
            // Captures the caller's settings before any record changes them, so the loop can
            // restore them at the start of every record.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            // Ends when the index reaches the record count; an empty list skips the loop, and no
            // page content is drawn at all.
            while (CurrentRecord != _reportItems.Count)
            {
                pageNo = 1;
                // This changes the shared extraSettings for this record only; the values are put
                // back before each record.
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                // Only records that are both grouped as 'C' and of arrears type take the override:
                // the address moves to the left and the header message names the site. An
                // AddressName of X gives "Consolidated Invoice. Site: X". Every other record keeps
                // the captured defaults.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = PDFBase.AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName; 
                }
                // A record's first header goes on the current page before anything is measured;
                // later pages get theirs after each NewPage below.
                AddHeader();

                // Page-break budget: about 57 characters fit on one printed description line, and
                // 30 such lines are allowed per page before a break. These are estimates only;
                // iText lays out the table itself, so the real height can differ from the count.
                int lineLength = 57;
                int linesPerPage = 30;

                // This ordering only feeds the line estimate, where address changes cost extra
                // lines. The row builders receive the resulting index range and sort the products
                // themselves.
                var products = _reportItems[CurrentRecord].Products.OrderBy(a => a.CollectionAddress1).ThenBy(a => a.TicketNo).ToArray();
                
                // pointer is the next product to measure and lastPointer is the first product not
                // yet written, so each page writes the half-open range from lastPointer to
                // pointer.
                int pointer = 0;
                int lastPointer = 0;
                
                // Seeding with the first product's address keeps the first product from counting
                // as an address change; with no products it is null and is never compared.
                string lastAddress = products.Any() ? products.First().CollectionAddress1 : null;
                var count = products.Count();

                // One pass per page. When a record has no products this loop is skipped, so its
                // page holds only the header drawn above and is ended by the NewPage after the
                // loop, without background or footer.
                while (pointer < count)
                {
                    int linesOnPage = 0;
                    // The first page of a record starts two lines down, which costs it about one
                    // product compared with later pages; see the example at the inner loop.
                    if (pointer == 0)
                        linesOnPage += 2;

                    // The limit is checked before a product is added, so the product that crosses
                    // 30 still goes on this page. Example: products with 100-character
                    // descriptions and no notes cost 1 + ceil(100/57) = 3 lines each. Page 1
                    // starts at 2 and stops after the tenth product (2 + 30 = 32); later pages
                    // start at 0 and stop after the eleventh (33).
                    while (linesOnPage <= linesPerPage)
                    {
                        // Builds the same description text the row builders print, without the
                        // notes, only to measure its length. The ticket prefix is left out when
                        // EventItemTypeId is 7. With CustomerOrderNo A1 and ItemCustomerOrderNo B2
                        // the order part reads " - Order Nos - A1, B2"; with only the item number
                        // it reads " - Order Nos - B2".
                        string insertString = string.Format("{0}{1}{2}{3}{4}{5}", (products[pointer].EventItemTypeId == 7 ? "" : "Ticket: " + products[pointer].TicketNo + ", "), products[pointer].UnitDesc, (!string.IsNullOrEmpty(products[pointer].ProductName) ? " - " + products[pointer].ProductName : ""), (!string.IsNullOrEmpty(products[pointer].WasteTypeDesc) ? " - " + products[pointer].WasteTypeDesc : ""), (!string.IsNullOrEmpty(products[pointer].CustomerOrderNo) == true ? " - Order Nos - " + products[pointer].CustomerOrderNo : ""), (!string.IsNullOrEmpty(products[pointer].ItemCustomerOrderNo) == true ? (!string.IsNullOrEmpty(products[pointer].CustomerOrderNo) == true ? ", " : " - Order Nos - ") + products[pointer].ItemCustomerOrderNo : ""));
                        // One line for the row plus the wrapped lines: a 120-character description
                        // costs 1 + ceil(120/57) = 1 + 3 = 4 lines, and an empty one costs 1.
                        linesOnPage += 1 + (int)Math.Ceiling((double)insertString.Length / (double)lineLength);

                        // Notes add ceil(length/57) lines, counting the "Notes : " prefix. So 60
                        // characters of notes make 68 and cost 2 lines, while no notes cost
                        // nothing.
                        string notesString = (!string.IsNullOrEmpty(products[pointer].InvoiceNotes) ? "Notes : " + products[pointer].InvoiceNotes : "");
                        linesOnPage += (int)Math.Ceiling((double)notesString.Length / (double)lineLength);
                        
                        // A change of collection address costs two more lines, because the row
                        // builders insert a full-width site address row at such changes.
                        if (lastAddress != products[pointer].CollectionAddress1)
                        {
                            lastAddress = products[pointer].CollectionAddress1;
                            linesOnPage += 2; //Add collection address + headers
                        }

                        pointer++;

                        // Stops once the last product has been measured, so pointer never indexes
                        // past the array even when the page budget is not yet used up.
                        if (pointer == products.Count())
                        {
                            break;
                        }
                    }

                    // Writes products from lastPointer up to but not including pointer; for the
                    // ten-product first page in the example above, that is indexes 0 to 9.
                    AddDataRows(lastPointer, pointer);

                    lastPointer = pointer;

                    // Background and footer are drawn after the rows on every page. The true
                    // argument on the record's last page adds the totals frame and the totals
                    // table, so earlier pages show neither.
                    AddBackground(pointer == products.Count());
                    AddFooter(pointer == products.Count());
                                       
                    // Another page only when products remain; the page number is increased before
                    // AddHeader so the new header shows it.
                    if (pointer < products.Count())
                    {
                        PDFDocument.NewPage();
                        pageNo++;
                        AddHeader();
                    }
                }
                // Ends the record's last invoice page, so the next record, or this record's
                // tickets, starts on a fresh page.
                PDFDocument.NewPage();
                // Tickets are added while CurrentRecord still points at this record, since
                // AddTickets reads TicketDetails through that index.
                if (PDFBase.AttachTickets) AddTickets();

                CurrentRecord++;
            }
        }

        /// <summary>
        /// Draws the fixed parts of an invoice page on the direct content: the logo, the sender
        /// block and, in Email format, the field labels and ruled frames. Coordinates are PDF
        /// points from the bottom-left corner of the A4 page, which is 595 by 842 points, so y 770
        /// is near the top edge.
        /// </summary>
        private void AddBackground(bool includeFooterTotals)
        {
            PdfContentByte canvas = this.pdfWrite.DirectContent;
            if (hi != null)
            {
                // The logo's lower-left corner goes to (310, 770), and the logo is scaled to fit
                // within 250 by 300 points while keeping its aspect ratio.
                hi.SetAbsolutePosition(310, 770);
                hi.ScaleToFit(250, 300);
                canvas.AddImage(hi);
            }

            // create and add the column
            ColumnText ctt = new ColumnText(canvas);
            // The sender block is fixed text, with only the VAT number taken from Sender. It is
            // set in the column from x 25 to 250 and y 700 to 810 with 12-point leading, to the
            // left of the logo.
            Phrase px = new Phrase("Melvenex Limited\r\nExample Lane\r\nSampleton\r\nExampleton\r\nSample Riding\r\nAB1 2CD\r\nTel : 01000 000000\r\naccounts@company.example\r\nVAT Reg No: " + Sender.VatNo, TableContentFontLarger);
            ctt.SetSimpleColumn(px, 25f, 700, 250, 810, 12, Element.ALIGN_LEFT);
            ctt.Go();

            // create and add the column
            if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
            {
                // Labels for the reference grid. Each sits at x 380 to 470, level with one grid
                // row drawn below and with the value AddHeader writes from x 460 at the same
                // height, so moving one means moving the others.
                ctt = new ColumnText(canvas);
                Phrase icol = new Phrase("Invoice No.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK));
                ctt.SetSimpleColumn(icol, 380f, 656, 470f, 671, 10, Element.ALIGN_LEFT);
                ctt.Go();

                // create and add the column
                ctt = new ColumnText(canvas);
                icol = new Phrase("Invoice Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK));
                ctt.SetSimpleColumn(icol, 380f, 630, 470f, 645, 10, Element.ALIGN_LEFT);
                ctt.Go();

                // create and add the column
                ctt = new ColumnText(canvas);
                icol = new Phrase("Order No.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK));
                ctt.SetSimpleColumn(icol, 380f, 600, 470f, 620, 10, Element.ALIGN_LEFT);
                ctt.Go();

                // create and add the column
                ctt = new ColumnText(canvas);
                icol = new Phrase("Account Ref", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK));
                ctt.SetSimpleColumn(icol, 380f, 580, 470f, 595, 10, Element.ALIGN_LEFT);
                ctt.Go();

                // SaveState and RestoreState bracket the line width and stroke colour, so later
                // drawing on the same canvas keeps its own settings.
                canvas.SaveState();
                canvas.SetLineWidth(0.3f);
                canvas.SetColorStroke(PDFBase.TableFontColour);
               
                // Frame around the billing address, x 25 to 300 and y 570 to 675, enclosing the
                // address column that AddHeader sets at y 580 to 665.
                canvas.MoveTo(25, 570);//Bill to 
                canvas.LineTo(300, 570);
                canvas.LineTo(300, 675);//Vertical Left                 
                canvas.LineTo(25, 675);
                canvas.LineTo(25, 570);
                
                // Reference grid from x 370 to 565 and y 575 to 675. The vertical at 450 splits
                // labels from values, and the horizontals at 600, 625 and 650 make four rows:
                // invoice number, date, order number and account reference.
                canvas.MoveTo(370, 575);//Job and Ref No. 
                canvas.LineTo(565, 575);
                canvas.LineTo(565, 675);////Vertical                
                canvas.LineTo(370, 675);
                canvas.LineTo(370, 575);

                canvas.MoveTo(450, 575); canvas.LineTo(450, 675);//Vertical                
                canvas.MoveTo(370, 600); canvas.LineTo(565, 600);
                canvas.MoveTo(370, 625); canvas.LineTo(565, 625);
                canvas.MoveTo(370, 650); canvas.LineTo(565, 650);
                
                // Column heading bar from y 525 to 545. The row builders write their tables with
                // the top at y 544, so each table's 22-point heading row sits in this bar.
                canvas.MoveTo(25, 545);//Header 
                canvas.LineTo(565, 545);
                canvas.LineTo(565, 525);//Vertical                
                canvas.LineTo(25, 525);
                canvas.LineTo(25, 545);

                // Rule across the page at y 150, separating the product area from the footer; it
                // is drawn on every page.
                canvas.MoveTo(565, 150);//Footer 
                canvas.LineTo(25, 150);

                if (includeFooterTotals)
                {
                    // Totals frame from x 360 to 565 and y 62 to 150, 88 points high, drawn only
                    // on a record's last page; the vertical at 480 separates labels from amounts.
                    canvas.MoveTo(360, 150);//Totals 
                    canvas.LineTo(565, 150);
                    canvas.LineTo(565, 62);
                    canvas.LineTo(360, 62);
                    canvas.LineTo(360, 150);

                    canvas.MoveTo(480, 150);//Vertical
                    canvas.LineTo(480, 62);

                    // With i from 1 to 3 and 88/4 = 22 in integer arithmetic, rules fall at y 128,
                    // 106 and 84. They cut the frame into four 22-point rows, the same height as
                    // the totals table's fixed rows.
                    for (int i = 1; i < (2 + 2); i++)//Horizontal
                    {
                        canvas.MoveTo(360, 150 - (i * (88/4)));//Full
                        canvas.LineTo(565, 150 - (i * (88/4)));
                    }
                }
                // One Stroke paints every path built since SaveState; lines added after it would
                // need another Stroke to appear.
                canvas.Stroke();
                canvas.RestoreState();
            }
        }

        /// <summary>
        /// Draws the per-page header of the current record: hidden summary text on page 1, the
        /// document title, the page number, the billing address and the values for the reference
        /// grid. It runs before the page's rows and before AddBackground, so the labels and frames
        /// drawn later land around these values.
        /// </summary>
        private void AddHeader()
        {
            PdfContentByte canvas = this.pdfWrite.DirectContent;

            ColumnText ctt = new ColumnText(canvas);
            var isp = _reportItems[CurrentRecord];
            
            if (pageNo == 1)
            {
                // The summary string packs the invoice number, account, address name, short date,
                // net, gross (Nett plus Vat), "Credit" or "Invoice", and the e-mail address into
                // tagged fields, with an empty fax field.
                string headerText = string.Format("##CFG Sales Invoice## ##VAR1 {0}## ##VAR2 {1}## ##VAR3 {2}## ##VAR4 {3}## ##VAR5 {4}## ##VAR6 {5}## ##VAR7 {6}## ##EMAIL {7}## ##FAX {8}##",
                    isp.InvoiceId, isp.AccountNo, isp.AddressName, isp.InvoiceDate.ToShortDateString(), isp.Nett, (isp.Nett + isp.Vat), (isp.CreditNote ? "Credit" : "Invoice"), isp.EmailTo, ""
                    );

                // Set in 2-point white text, so it doesn't show on the white page but stays in the
                // page's text content; it is written only on page 1 of each record.
                Phrase px0 = new Phrase(headerText, FontFactory.GetFont("Helvetica", 2, BaseColor.WHITE));
                ctt.SetSimpleColumn(px0, 20f, 555, 600, 565, 4, Element.ALIGN_LEFT);
                ctt.Go();
            }

            // A credit-note record is titled "Credit Note" whatever its InvType, matching
            // AddDataRows, which also checks CreditNote first.
            string invType = _reportItems[CurrentRecord].CreditNote ? "Credit Note" : "Invoice";//Helvetica
            Phrase px = new Phrase(invType, FontFactory.GetFont("Helvetica", 13, Font.BOLD, BaseColor.BLACK));
            // The same ColumnText is reused: each SetSimpleColumn replaces its text and rectangle,
            // and Go writes it to the canvas.
            ctt.SetSimpleColumn(px, 370, 685, 450, 700, 13, Element.ALIGN_LEFT);
            ctt.Go();
            
            // "Page" and the number go in two neighbouring columns at the same height, x 515 to
            // 540 and x 540 to 600.
            Phrase pxp = new Phrase("Page", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK));
            ctt.SetSimpleColumn(pxp, 515, 682, 540, 695, 9, Element.ALIGN_LEFT);
            ctt.Go();

            // pageNo counts within the record, so every record's first page reads 1.
            Phrase pxn = new Phrase(pageNo.ToString(), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK));
            ctt.SetSimpleColumn(pxn, 540, 682, 600, 695, 9, Element.ALIGN_LEFT);
            ctt.Go();

            //Add addresses
            List<string> address = new List<string>();
            PDFBase.Address tAddress = new PDFBase.Address();
            // CASH and CREDIT accounts are addressed with the delivery address, and every other
            // account with the invoice address; the comparison is exact and case-sensitive.
            if (_reportItems[CurrentRecord].AccountNo == "CASH" || _reportItems[CurrentRecord].AccountNo == "CREDIT")
            {
                tAddress = _reportItems[CurrentRecord].DeliveryAddress;
            }
            else
            {
                tAddress = _reportItems[CurrentRecord].InvoiceAddress;
            }
            // Only non-empty parts are kept, so missing lines leave no blank gaps; a record with
            // every part empty prints nothing here.
            if (!string.IsNullOrEmpty(tAddress.Name)) { address.Add(tAddress.Name); }
            if (!string.IsNullOrEmpty(tAddress.Address1)) { address.Add(tAddress.Address1); }
            if (!string.IsNullOrEmpty(tAddress.Address2)) { address.Add(tAddress.Address2); }
            if (!string.IsNullOrEmpty(tAddress.Address3)) { address.Add(tAddress.Address3); }
            if (!string.IsNullOrEmpty(tAddress.Address4)) { address.Add(tAddress.Address4); }
            if (!string.IsNullOrEmpty(tAddress.Address5)) { address.Add(tAddress.Address5); }
            if (!string.IsNullOrEmpty(tAddress.Postcode)) { address.Add(tAddress.Postcode); }

            // Parts are joined with a carriage return and upper-cased before drawing.
            string siteAddress = string.Join("\r", address.ToArray());
            ctt = new ColumnText(canvas);
            Phrase pz = new Phrase(siteAddress.ToUpper(), TableDataFontLarger);
            // The column is 85 points tall at 12-point leading, room for about seven lines, the
            // most the seven address parts can give when none wraps.
            ctt.SetSimpleColumn(pz, 40f, 580, 310, 665, 12, Element.ALIGN_LEFT);
            ctt.Go();

            //Now add the rest of the information
            ctt = new ColumnText(canvas);
            // Values are written from x 460, just right of the grid's dividing line at 450.
            Phrase pyb = new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger);
            ctt.SetSimpleColumn(pyb, 460, 656, 570, 671, 10, Element.ALIGN_LEFT);
            ctt.Go();

            //InvoiceDate
            ctt = new ColumnText(canvas);
            // Fixed day-month-year pattern with two-digit day and month and a four-digit year,
            // unlike the short date used in the hidden summary and in the rows.
            Phrase pzb = new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFontLarger);
            ctt.SetSimpleColumn(pzb, 460, 630, 570, 645, 10, Element.ALIGN_LEFT);
            ctt.Go();

            // Counts distinct non-empty customer order numbers across all the record's products,
            // not just this page's. One value is printed; none or several leave the Order No. box
            // empty. For example, A1, A1 and an empty entry give 1 and print A1, while A1 and B2
            // give 2 and print nothing.
            int iDistinctOrderNos = _reportItems[CurrentRecord].Products.Where(w => !string.IsNullOrEmpty(w.CustomerOrderNo)).Select(s => s.CustomerOrderNo).Distinct().Count();
            if (iDistinctOrderNos == 1)
            {
                // The count above found exactly one non-empty order number, so FirstOrDefault
                // finds a product that carries it.
                var po = _reportItems[CurrentRecord].Products != null ? _reportItems[CurrentRecord].Products.FirstOrDefault(p => !string.IsNullOrEmpty(p.CustomerOrderNo)).CustomerOrderNo : "";
                ctt = new ColumnText(canvas);
                ctt.SetSimpleColumn(new Phrase(po, TableDataFontLarger), 460, 600, 570, 620, 10, Element.ALIGN_LEFT);
                ctt.Go();
            }

            //AccountId
            ctt = new ColumnText(canvas);
            // Account number shown upper-cased in the last grid row.
            Phrase pva = new Phrase(_reportItems[CurrentRecord].AccountNo.ToString().ToUpper(), TableDataFontLarger);
            ctt.SetSimpleColumn(pva, 460, 580, 570, 595, 10, Element.ALIGN_LEFT);
            ctt.Go();
        }

        /// <summary>
        /// Adds the payment terms, footer message and totals table, but only when
        /// includeFooterTotals is true, which GenerateReportData passes on the record's last page.
        /// On other pages nothing is drawn.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte canvas = this.pdfWrite.DirectContent;

            string vATCode = _reportItems[CurrentRecord].VatCode;
            string vATValue = _reportItems[CurrentRecord].VatRate.ToString(); 

            if (includeFooterTotals)
            {
                ColumnText ctt = new ColumnText(canvas);

                ctt = new ColumnText(canvas);
                // Payment terms sit at y 105 to 115 on the left, below the rule at y 150 and
                // beside the totals frame.
                Phrase PaymentTerms = new Phrase("Payment Terms: " + _reportItems[CurrentRecord].AccountInvoiceTerms, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
                ctt.SetSimpleColumn(PaymentTerms, 20, 105, 200, 115, 10, Element.ALIGN_LEFT);
                ctt.Go();

                ctt = new ColumnText(canvas);
                // The footer message is the same for every record, comes from extraSettings and is
                // set in 7-point type.
                Phrase footMsg = new Phrase(extraSettings.FooterMessage, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK));
                ctt.SetSimpleColumn(footMsg, 20f, 90f, 450f, 50f, 10, Element.ALIGN_LEFT);
                ctt.Go();

                //Add Totals

                PdfPTable tableTotals = PDFBase.CreateTable(new float[2], 0f, 0f, "black");
                // Column widths of 110 and 80 make a 190-point table, which fits inside the
                // 205-point totals frame when placed from x 365.
                tableTotals.SetTotalWidth(new float[] { 110, 80 });
                // Fixed 22-point rows keep each line of the table level with one row of the frame
                // drawn by AddBackground.
                tableTotals.DefaultCell.FixedHeight = 22;

                tableTotals.AddCell(new Phrase("Total Net Amount", TableDataFontLarger));
                // DefaultCell settings apply to cells added afterwards, so alignment switches to
                // right before each amount and back to left before the next label.
                tableTotals.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // F2 gives two decimals, so 1234.5 becomes 1234.50; the decimal separator follows
                // the current culture.
                tableTotals.AddCell(new Phrase(string.Format("{0:F2}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
                tableTotals.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                tableTotals.AddCell(new Phrase("Carriage Net", TableDataFontLarger));
                tableTotals.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // The carriage line always shows 0.00.
                tableTotals.AddCell(new Phrase(string.Format("{0:F2}", 0.00M), TableDataFontLarger));
                tableTotals.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                vATValue = vATValue.Replace(".000", "");
                tableTotals.AddCell(new Phrase("Total VAT Amount", TableDataFontLarger));
                tableTotals.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                tableTotals.AddCell(new Phrase(string.Format("{0:F2}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));
                tableTotals.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                tableTotals.AddCell(new Phrase("Invoice Total", TableDataFontLarger));
                tableTotals.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // Invoice Total comes from the record's Total field, while the hidden summary on
                // page 1 uses Nett plus Vat.
                tableTotals.AddCell(new Phrase(string.Format("{0:F2}", _reportItems[CurrentRecord].Total), TableDataFontLarger));
                // Writes rows 0 up to 47 with the top-left corner at (365, 144). iText stops at
                // the table's last row, so all four rows are written. WriteSelectedRows needs the
                // total width set above.
                tableTotals.WriteSelectedRows(0, 47, 365, 144, canvas);
            }
        }

        /// <summary>
        /// Chooses the row builder for the current record. Credit notes always use
        /// AddCreditNoteRows; otherwise ContractAdvance and Arrears are handled, with Arrears split
        /// by ItemGroupType 'C'. Any other InvType leaves the page without a product table.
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
                    case PDFBase.InvoiceType.ContractAdvance:
                        AddContractAdvanceRows(from, to);
                        break;
                    case PDFBase.InvoiceType.Arrears:
                        if (_reportItems[CurrentRecord].ItemGroupType == 'C')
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
        /// Adds one eight-cell row to the given table. The order number is centred and the product
        /// left-aligned. Base divider, bins, visits and collections per month are centred, and unit
        /// price and price are in currency format. The third and sixth cells get the highlight
        /// colour, and the background goes back to white straight after each.
        /// </summary>
        private void AddProduct(string orderNo, string product, string baseDivider, string binsonsite, string visits, decimal collectionPerMonth, decimal unitprice, decimal price, PdfPTable table)
        {
            Font textFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(orderNo, textFont));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(product, textFont));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(baseDivider, textFont));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            
            table.AddCell(new Phrase(binsonsite, textFont)); 
            table.AddCell(new Phrase(visits, textFont));
            
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            // Whole counts drop their decimals. For example, 4.00 becomes "4" and 4.50 stays
            // "4.50".
            table.AddCell(new Phrase(collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth).ToString() : collectionPerMonth.ToString(), textFont));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // {0:C} uses the current culture's currency symbol and decimals.
            table.AddCell(new Phrase(string.Format("{0:C}", unitprice), textFont));
            table.AddCell(new Phrase(string.Format("{0:C}", price), textFont));
        }

        /// <summary>
        /// Builds a six-column table of the products from index from up to to. It holds a bold
        /// heading row, a full-width site address row whenever the site name changes, and one row
        /// per product: date, quantity, description with notes, unit price, net and VAT rate. The
        /// table is written at the top of the product area, at x 25 and y 544.
        /// AddContractAdvanceRows and AddConsolidatedArrearsRows build the same table.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte canvas = this.pdfWrite.DirectContent;

            PdfPTable tableData;
            // Six equal placeholder widths; the real widths are set just below.
            tableData = PDFBase.CreateTable(new float[6], 5, 0f, "none");
            // The widths add up to 555 points, of which the description column takes 270.
            tableData.SetTotalWidth(new float[] { 70, 50, 270, 60, 50, 55 });
            // The 22-point height applies only to the heading row. It is set to 0 once the
            // headings are in, so product rows grow with their text, such as notes on a second
            // line.
            tableData.DefaultCell.FixedHeight = 22;

            //Header
            tableData.AddCell(new Phrase("Date", TableDataFontBold));
            tableData.AddCell(new Phrase("Quantity", TableDataFontBold));
            tableData.AddCell(new Phrase("Description", TableDataFontBold));
            tableData.AddCell(new Phrase("Unit Price", TableDataFontBold));
            tableData.AddCell(new Phrase("Net Amt", TableDataFontBold));
            tableData.AddCell(new Phrase("VAT %", TableDataFontBold));

            // Products are sorted by site name, then ticket number, and from and to index into
            // this order.
            var products = _reportItems[CurrentRecord].Products.OrderBy(a => a.CollectionAddressName).ThenBy(a => a.TicketNo).ToArray();

            // Starting with the first product's site means a page that begins partway through a
            // site shows no site row until the site changes; on the first page, the index 0 test
            // forces one.
            var account = products[from].CollectionAddressName;
            tableData.DefaultCell.FixedHeight = 0;
            int looper = 0;
            for (looper = from; looper < to; looper++)
            {
                var item = products[looper];
                //account
                if (account != item.CollectionAddressName || looper == 0)
                {
                    // A site row spans all six columns. Colspan stays on the default cell, so it
                    // must go back to 1 before the product cells.
                    tableData.DefaultCell.Colspan = 6;
                    // The site row leaves out empty parts; for a site named N with first line A1,
                    // no second line and postcode P, it reads "Site Address: N, A1, P".
                    tableData.AddCell(new Phrase(string.Format("Site Address: {0}{1}{2}{3}", (!string.IsNullOrEmpty(item.CollectionAddressName) ? item.CollectionAddressName + ", " : ""), (!string.IsNullOrEmpty(item.CollectionAddress1) ? item.CollectionAddress1 : ""), (!string.IsNullOrEmpty(item.CollectionAddress2) ? ", " + item.CollectionAddress2 : ""), (!string.IsNullOrEmpty(item.CollectionPostcode) ? ", " + item.CollectionPostcode : "")), bodyCell));
                }
                // The tracked site follows every product, so a site row is added only where
                // consecutive products differ.
                account = item.CollectionAddressName;
                tableData.DefaultCell.Colspan = 1;

                tableData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // Dates use the culture's short date pattern.
                tableData.AddCell(new Phrase(item.Date.ToShortDateString(), smallCellFont));
                string qty = item.Qty.ToString();

                // Only a trailing ".000" or ".00" is removed, so "2.000" gives "2" and other
                // digits are kept as they are.
                if (qty.EndsWith(".000")) qty = qty.Substring(0, qty.Length - 4);
                else if (qty.EndsWith(".00")) qty = qty.Substring(0, qty.Length - 3);

                tableData.AddCell(new Phrase(qty, smallCellFont));
                // Same description as the one GenerateReportData measures, plus the notes after a
                // line break, so a product with notes takes at least two printed lines in this
                // cell.
                tableData.AddCell(new Phrase(string.Format("{0}{1}{2}{3}{4}{5}{6}", (item.EventItemTypeId == 7 ? "" : "Ticket: " + item.TicketNo + ", "), item.UnitDesc,
                     (!string.IsNullOrEmpty(item.ProductName) ? " - " + item.ProductName : ""), (!string.IsNullOrEmpty(item.WasteTypeDesc) ? " - " + item.WasteTypeDesc : ""),
                     (!string.IsNullOrEmpty(item.CustomerOrderNo) == true ? " - Order Nos - " + item.CustomerOrderNo : ""),
                     (!string.IsNullOrEmpty(item.ItemCustomerOrderNo) ? (!string.IsNullOrEmpty(item.CustomerOrderNo) == true ? ", " : " - Order Nos - ") + item.ItemCustomerOrderNo : ""),
                     (!string.IsNullOrEmpty(item.InvoiceNotes) ? "\r\nNotes:  " + item.InvoiceNotes : "")), TableContentFontLarger));

                // Unit price, net amount and VAT rate all show two decimals, so a rate of 20
                // appears as 20.00.
                tableData.AddCell(new Phrase(string.Format("{0:F2}", item.UnitPrice), smallCellFont));
                tableData.AddCell(new Phrase(string.Format("{0:F2}", item.Net), smallCellFont));
                tableData.AddCell(new Phrase(string.Format("{0:F2}", item.VatRate), smallCellFont));
            }
            // The end row is an upper bound. Since looper equals to after the loop, the end is (to
            // - from) + 2 × to, which always covers the heading row plus every site and product
            // row, and iText stops at the last real row. For from 10 and to 20 that is 10 + 40 =
            // 50, against at most 21 rows.
            tableData.WriteSelectedRows(0, (to - from) + (looper * 2), 25, 544, canvas);
        }

        /// <summary>
        /// Builds the same six-column table as AddCreditNoteRows for contract advance invoices,
        /// with the same sorting, site rows, quantity trimming and row bound.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte canvas = this.pdfWrite.DirectContent;
            
            PdfPTable tableData;
            tableData = PDFBase.CreateTable(new float[6], 5, 0f, "none");
            tableData.SetTotalWidth(new float[] { 70, 50, 270, 60, 50, 55 });
            tableData.DefaultCell.FixedHeight = 22;

            //Header
            tableData.AddCell(new Phrase("Date", TableDataFontBold));
            tableData.AddCell(new Phrase("Quantity", TableDataFontBold));
            tableData.AddCell(new Phrase("Description", TableDataFontBold));
            tableData.AddCell(new Phrase("Unit Price", TableDataFontBold));
            tableData.AddCell(new Phrase("Net Amt", TableDataFontBold));
            tableData.AddCell(new Phrase("VAT %", TableDataFontBold));

            var products = _reportItems[CurrentRecord].Products.OrderBy(a => a.CollectionAddressName).ThenBy(a => a.TicketNo).ToArray();

            var account = products[from].CollectionAddressName;
            tableData.DefaultCell.FixedHeight = 0;
            int looper = 0;
            for (looper = from; looper < to; looper++)
            {
                var item = products[looper];
                //account
                if (account != item.CollectionAddressName || looper == 0)
                {
                    tableData.DefaultCell.Colspan = 6;
                    tableData.AddCell(new Phrase(string.Format("Site Address: {0}{1}{2}{3}", (!string.IsNullOrEmpty(item.CollectionAddressName) ? item.CollectionAddressName + ", " : ""), (!string.IsNullOrEmpty(item.CollectionAddress1) ? item.CollectionAddress1 : ""), (!string.IsNullOrEmpty(item.CollectionAddress2) ? ", " + item.CollectionAddress2 : ""), (!string.IsNullOrEmpty(item.CollectionPostcode) ? ", " + item.CollectionPostcode : "")), bodyCell));
                }
                account = item.CollectionAddressName;
                tableData.DefaultCell.Colspan = 1;

                tableData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tableData.AddCell(new Phrase(item.Date.ToShortDateString(), smallCellFont));

                string qty = item.Qty.ToString();
                // Quantity trimming as in AddCreditNoteRows: a trailing .000 or .00 is dropped, so
                // 3.000 prints as 3.
                if (qty.EndsWith(".000")) qty = qty.Substring(0, qty.Length - 4);
                else if (qty.EndsWith(".00")) qty = qty.Substring(0, qty.Length - 3);

                tableData.AddCell(new Phrase(qty, smallCellFont));
                tableData.AddCell(new Phrase(string.Format("{0}{1}{2}{3}{4}{5}{6}", (item.EventItemTypeId == 7 ? "" : "Ticket: " + item.TicketNo + ", "), item.UnitDesc,
                     (!string.IsNullOrEmpty(item.ProductName) ? " - " + item.ProductName : ""), (!string.IsNullOrEmpty(item.WasteTypeDesc) ? " - " + item.WasteTypeDesc : ""),
                     (!string.IsNullOrEmpty(item.CustomerOrderNo) == true ? " - Order Nos - " + item.CustomerOrderNo : ""),
                     (!string.IsNullOrEmpty(item.ItemCustomerOrderNo) ? (!string.IsNullOrEmpty(item.CustomerOrderNo) == true ? ", " : " - Order Nos - ") + item.ItemCustomerOrderNo : ""),
                     (!string.IsNullOrEmpty(item.InvoiceNotes) ? "\r\nNotes:  " + item.InvoiceNotes : "")), TableContentFontLarger));

                tableData.AddCell(new Phrase(string.Format("{0:F2}", item.UnitPrice), smallCellFont));
                tableData.AddCell(new Phrase(string.Format("{0:F2}", item.Net), smallCellFont));
                tableData.AddCell(new Phrase(string.Format("{0:F2}", item.VatRate), smallCellFont));
            }
            // Same upper-bound row end as in AddCreditNoteRows.
            tableData.WriteSelectedRows(0, (to - from) + (looper * 2), 25, 544, canvas);
        }

        /// <summary>
        /// Builds the same table again for arrears invoices grouped as 'C', the case where
        /// GenerateReportData also moves the address left and sets the site header message.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte canvas = this.pdfWrite.DirectContent;
            
            PdfPTable tableData;
            tableData = PDFBase.CreateTable(new float[6], 5, 0f, "none");
            tableData.SetTotalWidth(new float[] { 70, 50, 270, 60, 50, 55 });
            tableData.DefaultCell.FixedHeight = 22;

            //Header
            tableData.AddCell(new Phrase("Date", TableDataFontBold));
            tableData.AddCell(new Phrase("Quantity", TableDataFontBold));
            tableData.AddCell(new Phrase("Description", TableDataFontBold));
            tableData.AddCell(new Phrase("Unit Price", TableDataFontBold));
            tableData.AddCell(new Phrase("Net Amt", TableDataFontBold));
            tableData.AddCell(new Phrase("VAT %", TableDataFontBold));

            var products = _reportItems[CurrentRecord].Products.OrderBy(a => a.CollectionAddressName).ThenBy(a => a.TicketNo).ToArray();

            var account = products[from].CollectionAddressName;
            tableData.DefaultCell.FixedHeight = 0;
            int looper = 0;
            for (looper = from; looper < to; looper++)
            {
                var item = products[looper];
                //account
                if (account != item.CollectionAddressName || looper == 0)
                {
                    tableData.DefaultCell.Colspan = 6;
                    tableData.AddCell(new Phrase(string.Format("Site Address: {0}{1}{2}{3}", (!string.IsNullOrEmpty(item.CollectionAddressName) ? item.CollectionAddressName + ", " : ""), (!string.IsNullOrEmpty(item.CollectionAddress1) ? item.CollectionAddress1 : ""), (!string.IsNullOrEmpty(item.CollectionAddress2) ? ", " + item.CollectionAddress2 : ""), (!string.IsNullOrEmpty(item.CollectionPostcode) ? ", " + item.CollectionPostcode : "")), bodyCell));
                }
                account = item.CollectionAddressName;
                tableData.DefaultCell.Colspan = 1;

                tableData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tableData.AddCell(new Phrase(item.Date.ToShortDateString(), smallCellFont));

                string qty = item.Qty.ToString();
                if (qty.EndsWith(".000")) qty = qty.Substring(0, qty.Length - 4);
                else if (qty.EndsWith(".00")) qty = qty.Substring(0, qty.Length - 3);

                tableData.AddCell(new Phrase(qty, smallCellFont));

                tableData.AddCell(new Phrase(string.Format("{0}{1}{2}{3}{4}{5}{6}", (item.EventItemTypeId == 7 ? "" : "Ticket: " + item.TicketNo + ", "), item.UnitDesc,
                     (!string.IsNullOrEmpty(item.ProductName) ? " - " + item.ProductName : ""), (!string.IsNullOrEmpty(item.WasteTypeDesc) ? " - " + item.WasteTypeDesc : ""),
                     (!string.IsNullOrEmpty(item.CustomerOrderNo) == true ? " - Order Nos - " + item.CustomerOrderNo : ""),
                     (!string.IsNullOrEmpty(item.ItemCustomerOrderNo) ? (!string.IsNullOrEmpty(item.CustomerOrderNo) == true ? ", " : " - Order Nos - ") + item.ItemCustomerOrderNo : ""),
                     (!string.IsNullOrEmpty(item.InvoiceNotes) ? "\r\nNotes:  " + item.InvoiceNotes : "")), TableContentFontLarger));

                tableData.AddCell(new Phrase(string.Format("{0:F2}", item.UnitPrice), smallCellFont));
                tableData.AddCell(new Phrase(string.Format("{0:F2}", item.Net), smallCellFont));
                tableData.AddCell(new Phrase(string.Format("{0:F2}", item.VatRate), smallCellFont));
            }
            tableData.WriteSelectedRows(0, (to - from) + (looper * 2), 25, 544, canvas);
        }

        /// <summary>
        /// Arrears table for every other group type. It matches the other builders, except that
        /// tonnage quantities keep their decimals and the row bound carries one extra.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            PdfContentByte canvas = this.pdfWrite.DirectContent;

            PdfPTable tableData;
            tableData = PDFBase.CreateTable(new float[6], 5, 0f, "none");
            tableData.SetTotalWidth(new float[] { 70, 50, 270, 60, 50, 55 });
            tableData.DefaultCell.FixedHeight = 22;

            //Header
            tableData.AddCell(new Phrase("Date", TableDataFontBold));
            tableData.AddCell(new Phrase("Quantity", TableDataFontBold));
            tableData.AddCell(new Phrase("Description", TableDataFontBold));
            tableData.AddCell(new Phrase("Unit Price", TableDataFontBold));
            tableData.AddCell(new Phrase("Net Amt", TableDataFontBold));
            tableData.AddCell(new Phrase("VAT %", TableDataFontBold));

            var products = _reportItems[CurrentRecord].Products.OrderBy(a => a.CollectionAddressName).ThenBy(a => a.TicketNo).ToArray();

            var account = products[from].CollectionAddressName;
            tableData.DefaultCell.FixedHeight = 0;
            int looper = 0;
            for (looper = from; looper < to; looper++)
            {
                var item = products[looper];
                //account
                if (account != item.CollectionAddressName || looper == 0)
                {
                    tableData.DefaultCell.Colspan = 6;
                    tableData.AddCell(new Phrase(string.Format("Site Address: {0}{1}{2}{3}", (!string.IsNullOrEmpty(item.CollectionAddressName) ? item.CollectionAddressName + ", " : ""), (!string.IsNullOrEmpty(item.CollectionAddress1) ? item.CollectionAddress1 : ""), (!string.IsNullOrEmpty(item.CollectionAddress2) ? ", " + item.CollectionAddress2 : ""), (!string.IsNullOrEmpty(item.CollectionPostcode) ? ", " + item.CollectionPostcode : "")), bodyCell));
                }
                account = item.CollectionAddressName;
                tableData.DefaultCell.Colspan = 1;

                tableData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tableData.AddCell(new Phrase(item.Date.ToShortDateString(), smallCellFont));

                string qty = item.Qty.ToString();

                // Quantities in tonnes keep their decimals, so 2.000 stays 2.000 for "Tonne" but
                // prints as 2 for any other unit; the test is an exact string match.
                if (item.UnitDesc != "Tonne")
                {
                    if (qty.EndsWith(".000"))
                    {
                        qty = qty.Substring(0, qty.Length - 4);
                    }
                    else if (qty.EndsWith(".00"))
                    {
                        qty = qty.Substring(0, qty.Length - 3);
                    }
                }

                tableData.AddCell(new Phrase(qty, smallCellFont));

                tableData.AddCell(new Phrase(string.Format("{0}{1}{2}{3}{4}{5}{6}", 
                    (item.EventItemTypeId == 7 ? "" : "Ticket: " + item.TicketNo + ", "), 
                    item.UnitDesc,
                    (!string.IsNullOrEmpty(item.ProductName) ? " - " + item.ProductName : ""), 
                    (!string.IsNullOrEmpty(item.WasteTypeDesc) ? " - " + item.WasteTypeDesc : ""),
                    (!string.IsNullOrEmpty(item.CustomerOrderNo) ? " - Order Nos - " + item.CustomerOrderNo : ""),
                    (!string.IsNullOrEmpty(item.ItemCustomerOrderNo) ? (!string.IsNullOrEmpty(item.CustomerOrderNo) ? ", " : " - Order Nos - ") + item.ItemCustomerOrderNo : ""),
                     (!string.IsNullOrEmpty(item.InvoiceNotes) ? "\r\nNotes:  " + item.InvoiceNotes : "")), 
                     TableContentFontLarger));

                tableData.AddCell(new Phrase(string.Format("{0:F2}", item.UnitPrice), smallCellFont));
                tableData.AddCell(new Phrase(string.Format("{0:F2}", item.Net), smallCellFont));
                tableData.AddCell(new Phrase(string.Format("{0:F2}", item.VatRate), smallCellFont));
            }
            // One more than the other builders' bound, and still only an upper limit; iText writes
            // no rows beyond the table's last.
            tableData.WriteSelectedRows(0, (to - from) + 1 + (looper * 2), 25, 544, canvas);
        }
        #endregion
        
        #region Ticket Generation
        /// <summary>
        /// Tickets come from the current record, so this must run before CurrentRecord advances.
        /// </summary>
        private void AddTickets()
        {
            GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// Adds each ticket in list order. EventTypeId 3 goes to GenerateSkipTicket and 4 to
        /// GenerateMaterialTicket, each preceded by a blank 9-point paragraph. Any ticket's
        /// associated images follow in a one-column table, and every ticket, including those of
        /// other types, ends with a page break.
        /// </summary>
        private void GenerateTickets(List<FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut> data)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].EventTypeId == 3)
                {
                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    GenerateSkipTicket(data[i]);
                }
                else if (data[i].EventTypeId == 4)
                {
                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    GenerateMaterialTicket(data[i]);
                }

                // A one-column table collects the images. It is only added when the image
                // collection isn't null; an empty collection adds an empty table.
                PdfPTable documentListTable = PDFBase.CreateTable(new[] { 100f }, 10, 0f, "none");
                // A new page is started after every ticket, so tickets never share a page.
                if (data[i].AssociatedImages != null)
                {
                    foreach (System.Drawing.Image itm in data[i].AssociatedImages)
                    {
                        // Each System.Drawing image is converted by iTextSharp, and the colour
                        // argument replaces transparent pixels, so they show as red.
                        documentListTable.AddCell(iTextSharp.text.Image.GetInstance(itm, BaseColor.RED));
                    }

                    PDFDocument.Add(documentListTable);
                }
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Prints one material ticket twice on a single page, as an upper and a lower copy. The
        /// ruled frames are drawn first at fixed positions on the direct content, and the tables
        /// and paragraphs are then added to the flowing document. Spacer paragraphs of chosen sizes
        /// push the text into those frames, so changing any font size, spacer or text length can
        /// shift a copy out of its boxes.
        /// </summary>
        private void GenerateMaterialTicket(FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {            
            string wasteTypeDesc = "";
            string uosCode = "";
            string uosDesc = "";
            // The container code and related descriptions come from the first transaction item
            // whose trimmed ActivityType is "K"; with no such item they stay empty strings.
            var c = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
            if (c != null)
            {
                uosCode = c.Product;
                wasteTypeDesc = c.ProductDescription;
                uosDesc = c.UnitofSaleDescription;
            }                       

            // The ticket image is loaded again for each ticket and goes in the middle cell of the
            // top table.
            Image im1 = TransalateImageUrlToImage(Sender.ImgTicketUrl);
            bool headerDrawn = false;

            Font smallFont = TableDataFont;
            Font smallFont1 = TableDataFontBold;

            if (!headerDrawn)
            {
                // Every frame of the lower copy is the upper frame moved down 425 points; for
                // example, the address box spans 645 to 745 above and 220 to 320 below. Keep the
                // two in step when moving either.
                PdfContentByte canvas = this.pdfWrite.DirectContent;
                canvas.SaveState();
                canvas.SetLineWidth(0.3f);
                canvas.SetColorStroke(BaseColor.BLACK);
                
                //Outer box
                canvas.MoveTo(10, 745);
                // Address box from x 10 to 585 and y 645 to 745, split at x 290 into account and
                // site halves, with a rule at 725 under the two headings.
                canvas.LineTo(585, 745);
                canvas.LineTo(585, 645);
                canvas.LineTo(10, 645);
                canvas.LineTo(10, 745);
                canvas.MoveTo(290, 745);
                canvas.LineTo(290, 645);

                canvas.MoveTo(10, 725);
                canvas.LineTo(585, 725);

                //Outer box
                canvas.MoveTo(10, 320);
                canvas.LineTo(585, 320);
                canvas.LineTo(585, 220);
                canvas.LineTo(10, 220);
                canvas.LineTo(10, 320);
                canvas.MoveTo(290, 320);
                canvas.LineTo(290, 220);
                canvas.MoveTo(10, 300);
                canvas.LineTo(585, 300);

                // Two bands of 20 and 17 points, from y 598 to 635, for the job, container and
                // waste fields, divided at x 125 and 290 into three cells.
                canvas.MoveTo(10, 635);
                canvas.LineTo(585, 635);
                canvas.LineTo(585, 615);
                canvas.LineTo(10, 615);
                canvas.LineTo(10, 635);
                canvas.MoveTo(10, 615);
                canvas.LineTo(10, 598);
                canvas.LineTo(585, 598);
                canvas.LineTo(585, 615);
                canvas.MoveTo(125, 635);
                canvas.LineTo(125, 598);
                canvas.MoveTo(290, 635);
                canvas.LineTo(290, 598);

                canvas.MoveTo(10, 210);
                canvas.LineTo(585, 210);
                canvas.LineTo(585, 190);
                canvas.LineTo(10, 190);
                canvas.LineTo(10, 210);
                canvas.MoveTo(10, 190);
                canvas.LineTo(10, 173);
                canvas.LineTo(585, 173);
                canvas.LineTo(585, 190);
                canvas.MoveTo(125, 210);
                canvas.LineTo(125, 190);
                canvas.MoveTo(290, 210);
                canvas.LineTo(290, 190);


                // Box for comments and disposal site from y 550 to 598. Cash sales get a divider
                // at x 430 for the right-hand price, VAT and total column of the fourth table.
                canvas.MoveTo(10, 598);
                canvas.LineTo(10, 550);
                canvas.LineTo(585, 550);
                canvas.LineTo(585, 598);
                if (ticket.CashSale == true)
                {
                    canvas.MoveTo(430, 598);
                    canvas.LineTo(430, 550);
                }

                canvas.MoveTo(10, 173);
                canvas.LineTo(10, 125);
                canvas.LineTo(585, 125);
                canvas.LineTo(585, 173);
                if (ticket.CashSale == true)
                {
                    canvas.MoveTo(430, 173);
                    canvas.LineTo(430, 125);
                }
                
                // Narrow 15-point strip from y 475 to 490, slightly wider than the other frames at
                // x 5 to 590.
                canvas.MoveTo(5, 490);
                canvas.LineTo(590, 490);
                canvas.LineTo(590, 475);
                canvas.LineTo(5, 475);
                canvas.LineTo(5, 490);

                canvas.MoveTo(5, 65);
                canvas.LineTo(590, 65);
                canvas.LineTo(590, 50);
                canvas.LineTo(5, 50);
                canvas.LineTo(5, 65);

                // Line at y 421, half the A4 height of 842 points, separating the two copies.
                canvas.MoveTo(0, 421);
                canvas.LineTo(595, 421);

                canvas.Stroke();
                canvas.RestoreState();

                headerDrawn = true;
            }

            // Top table: date, ticket image and ticket number in relative widths 20:40:20, so the
            // image cell takes half the width.
            PdfPTable table1 = PDFBase.CreateTable(new float[] { 20f, 40f, 20f }, 3, 0f, "none");
            table1.SetWidths(new float[] { 20f, 40f, 20f });
            table1.DefaultCell.VerticalAlignment = Element.ALIGN_RIGHT;
            table1.AddCell(new Phrase("Date: " + ticket.Date,
                FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            table1.AddCell(im1);
            table1.AddCell(new Phrase("Ticket No: " + ticket.TicketNo,
                FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(table1);
            PDFDocument.Add(new Paragraph(" "));
            
            // Address table: each name and address line is cut to 50 characters, so a 60-character
            // account name shows only its first 50. The postcode is not cut, and an empty postcode
            // becomes a single space.
            PdfPTable table2 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0f, "none");
            table2.SetWidths(new float[] { 50f, 50f });
            table2.AddCell(new Phrase("Account Address:",
                FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            table2.AddCell(new Phrase("Site Address:",
                FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            table2.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", 
                !string.IsNullOrEmpty(ticket.AccountName) ? (ticket.AccountName.Length>50 ? ticket.AccountName.Substring(0,50) : ticket.AccountName) : "", 
                !string.IsNullOrEmpty(ticket.AccountAddressLine1) ? (ticket.AccountAddressLine1.Length > 50 ? ticket.AccountAddressLine1.Substring(0, 50) : ticket.AccountAddressLine1) : "",
                !string.IsNullOrEmpty(ticket.AccountAddressLine2) ? (ticket.AccountAddressLine2.Length > 50 ? ticket.AccountAddressLine2.Substring(0, 50) : ticket.AccountAddressLine2) : "",
                !string.IsNullOrEmpty(ticket.AccountAddressLine3) ? (ticket.AccountAddressLine3.Length > 50 ? ticket.AccountAddressLine3.Substring(0, 50) : ticket.AccountAddressLine3) : "",
                !string.IsNullOrEmpty(ticket.AccountAddressLine4) ? (ticket.AccountAddressLine4.Length > 50 ? ticket.AccountAddressLine4.Substring(0, 50) : ticket.AccountAddressLine4) : "",
                !string.IsNullOrEmpty(ticket.AccountAddressPostcode) ? ticket.AccountAddressPostcode : " "),
                FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
            table2.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                !string.IsNullOrEmpty(ticket.AddressName) ? (ticket.AddressName.Length > 50 ? ticket.AddressName.Substring(0, 50) : ticket.AddressName) : "",
                !string.IsNullOrEmpty(ticket.AddressLine1) ? (ticket.AddressLine1.Length > 50 ? ticket.AddressLine1.Substring(0, 50) : ticket.AddressLine1) : "",
                !string.IsNullOrEmpty(ticket.AddressLine2) ? (ticket.AddressLine2.Length > 50 ? ticket.AddressLine2.Substring(0, 50) : ticket.AddressLine2) : "",
                !string.IsNullOrEmpty(ticket.AddressLine3) ? (ticket.AddressLine3.Length > 50 ? ticket.AddressLine3.Substring(0, 50) : ticket.AddressLine3) : "",
                !string.IsNullOrEmpty(ticket.AddressLine4) ? (ticket.AddressLine4.Length > 50 ? ticket.AddressLine4.Substring(0, 50) : ticket.AddressLine4) : "",
                !string.IsNullOrEmpty(ticket.AddressPostcode) ? ticket.AddressPostcode : " "),
                FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
            // An empty left cell puts the SIC code under the site address column.
            table2.AddCell(new Phrase("",
                FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
            table2.AddCell(new Phrase("SIC Code: "+ticket.SicCode,
                FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
            PDFDocument.Add(table2);
            PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

            // Job, container, waste description, EWC code, vehicle and net weight fill two rows of
            // three columns. The waste description is cut to 35 characters, and the EWC code has
            // its spaces removed, so "AB CD" prints as "ABCD".
            PdfPTable table3 = PDFBase.CreateTable(new float[] { 20f, 30f, 50f }, 5, 0f, "none");
            table3.SetWidths(new float[] { 20f, 30f, 50f });
            table3.AddCell(new Phrase("Job: "+ticket.Type,
                FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            table3.AddCell(new Phrase("Container: " + uosCode,
                FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            table3.AddCell(new Phrase("Waste Description: " + ((!string.IsNullOrEmpty(ticket.EwcDescription) ? (ticket.EwcDescription.Length > 35 ? ticket.EwcDescription.Substring(0, 35) : ticket.EwcDescription) : ""))  ,
                FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            table3.AddCell(new Phrase("E.W.C: "+( !string.IsNullOrEmpty(ticket.EwcCode)?ticket.EwcCode.Replace(" ",""):""),
                FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            table3.AddCell(new Phrase("Vehicle Reg: "+ticket.Vehicle,
                FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            table3.AddCell(new Phrase("Nett Weight: "+ticket.NetWeight.ToString(),
                FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(table3);

            // Two-column table, 75:25. Both branches add eight cells, so the left column always
            // holds comments, notes and two disposal site lines. Cash sales fill the right column
            // with price, VAT and total; other tickets leave it empty.
            PdfPTable table4 = PDFBase.CreateTable(new float[] { 75f, 25f }, 2, 0f, "none");
            table4.SetWidths(new float[] { 75f, 25f });
            if (ticket.CashSale == true)
            {
                table4.AddCell(new Phrase(" Comments: "+ ticket.ShortNotes,
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                // Amounts use the current culture's currency format, and a missing amount prints
                // the fixed text £0.00.
                table4.AddCell(new Phrase("Price: " + (ticket.PaymentAmount.HasValue?string.Format("{0:C}",ticket.PaymentAmount):"£0.00"),
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                // Notes are cut to 85 characters; shorter notes are used whole.
                table4.AddCell(new Phrase(ticket.Notes.Substring(0,ticket.Notes.Length<=85?ticket.Notes.Length:85),
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table4.AddCell(new Phrase("VAT: " + (ticket.PaymentVAT.HasValue ? string.Format("{0:C}", ticket.PaymentVAT) : "£0.00"),
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                // Disposal site line: the outlet name, a comma when the name isn't empty, then the
                // first address line.
                table4.AddCell(new Phrase(" Disposal Site: "+ticket.TipOutletName +  (!string.IsNullOrEmpty(ticket.TipOutletName)?", ":"")+ ticket.TipOutletAddress1,
                    FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                table4.AddCell(new Phrase("Total: " + (ticket.PaymentTotal.HasValue ? string.Format("{0:C}", ticket.PaymentTotal) : "£0.00"),
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table4.AddCell(new Phrase("    "+ticket.TipOutletAddress2 + (!string.IsNullOrEmpty(ticket.TipOutletAddress2) ? ", " : "") + ticket.TipOutletAddress3 + (!string.IsNullOrEmpty(ticket.TipOutletAddress3) ? ", " : "") + ticket.TipOutletTown + (!string.IsNullOrEmpty(ticket.TipOutletTown) ? ", " : "") + ticket.TipOutletPostcode + (!string.IsNullOrEmpty(ticket.TipOutletPostcode) ? ", " : "") + ticket.TipOutletWasteCode,
                    FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                table4.AddCell(new Phrase("",
                    FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
            }
            else
            {
                table4.AddCell(new Phrase(" Comments: " + ticket.ShortNotes,
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table4.AddCell(new Phrase("",
                    FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                table4.AddCell(new Phrase(ticket.Notes.Substring(0, ticket.Notes.Length <= 85 ? ticket.Notes.Length : 85),
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table4.AddCell(new Phrase("",
                    FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                table4.AddCell(new Phrase(" Disposal Site: " + ticket.TipOutletName + (!string.IsNullOrEmpty(ticket.TipOutletName) ? ", " : "") + ticket.TipOutletAddress1,
                    FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                table4.AddCell(new Phrase("",
                    FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                table4.AddCell(new Phrase("    " + ticket.TipOutletAddress2 + (!string.IsNullOrEmpty(ticket.TipOutletAddress2) ? ", " : "") + ticket.TipOutletAddress3 + (!string.IsNullOrEmpty(ticket.TipOutletAddress3) ? ", " : "") + ticket.TipOutletTown + (!string.IsNullOrEmpty(ticket.TipOutletTown) ? ", " : "") + ticket.TipOutletPostcode + (!string.IsNullOrEmpty(ticket.TipOutletPostcode) ? ", " : "") + ticket.TipOutletWasteCode,
                    FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                table4.AddCell(new Phrase("",
                    FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
            }
            PDFDocument.Add(table4);
            // Non-cash tickets get an extra 10-point spacer before the declaration, so their later
            // content sits lower than on cash tickets.
            if (ticket.CashSale != true)
            {
                PDFDocument.Add(new Paragraph(" ",
                   FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));
            }
            // Declaration line printed under each copy.
            PDFDocument.Add(new Paragraph("We confirm that we have fulfilled our duty to apply the waste hierarchy as required by Regulation 12 of the Waste (England and Wales) Regulations 2011",
                       FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

            // Signature and printed-name lines, side by side.
            PdfPTable table5 = PDFBase.CreateTable(new float[] { 50f, 50f }, 5, 0f, "none");
            table5.SetWidths(new float[] { 50f, 50f });
            table5.AddCell(new Phrase("Customer Signature: ............................................"));
            table5.AddCell(new Phrase("Print Name: ...................................................."));                      
            PDFDocument.Add(table5);
            // A fixed disclaimer and contact lines close the upper copy. Spacers of 5, 9, 9 and 11
            // points follow, moving the second copy down towards the lower frames.
            PDFDocument.Add(new Paragraph("Belteza is unable to accept - Asbestos, Fridges, Freezers, Tyres, Liquids, Chemicals, Materials Deemed as Hazardous to Health",
                       FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph(" ",
                       FontFactory.GetFont("Helvetica", 4, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph("Melvenex Limited, Example Lane, Sampleton, Exampleton, Sample Riding, AB1 2CD  T: 01000 000000  F: 01000 000001  E: bookings@company.example  W: www.company.example",
                       FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph("Operators Licence No: OB0000000  Waste Carriers Licence: CB/XX0000XX  VAT Registration No.000000000",
                       FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph(" ",
                       FontFactory.GetFont("Helvetica", 5, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph(" ",
                       FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph(" ",
                       FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph(" ",
                       FontFactory.GetFont("Helvetica", 11, Font.BOLD, BaseColor.BLACK)));

            // The lower copy adds the same table objects again, so both copies always show
            // identical content.
            PDFDocument.Add(table1);
            PDFDocument.Add(new Paragraph(" "));
            PDFDocument.Add(table2);
            PDFDocument.Add(new Paragraph(" ",
                FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
            PDFDocument.Add(table3);
            PDFDocument.Add(table4);
            // The spacer sizes here (13 points, plus 12 for non-cash tickets) differ from the
            // upper copy, to line the lower copy up with its frames.
            PDFDocument.Add(new Paragraph(" ",
                FontFactory.GetFont("Helvetica", 13, Font.NORMAL, BaseColor.BLACK)));

            if (ticket.CashSale != true)
            {
                PDFDocument.Add(new Paragraph(" ",
                   FontFactory.GetFont("Helvetica", 12, Font.NORMAL, BaseColor.BLACK)));
            }
            PDFDocument.Add(new Paragraph("We confirm that we have fulfilled our duty to apply the waste hierarchy as required by Regulation 12 of the Waste (England and Wales) Regulations 2011",
                       FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(table5);
            PDFDocument.Add(new Paragraph("Belteza is unable to accept - Asbestos, Fridges, Freezers, Tyres, Liquids, Chemicals, Materials Deemed as Hazardous to Health",
                       FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph(" ",
                       FontFactory.GetFont("Helvetica", 4, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph("Melvenex Limited, Example Lane, Sampleton, Exampleton, Sample Riding, AB1 2CD  T: 01000 000000  F: 01000 000001  E: bookings@company.example  W: www.company.example",
                       FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph("Operators Licence No: OB0000000  Waste Carriers Licence: CB/XX0000XX  VAT Registration No.000000000",
                       FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph(" ",
                       FontFactory.GetFont("Helvetica", 5, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Prints one skip ticket as two copies on one page, with the same frames and layout as
        /// GenerateMaterialTicket. The third table differs: it shows "Waste Type" from
        /// WasteTypeDescription, keeps spaces in the EWC code and guards nulls. Some spacer sizes
        /// differ too. If any step in the try block throws, a new page begins and the rest of that
        /// ticket is not printed, while what was already added stays on the earlier page.
        /// </summary>
        private void GenerateSkipTicket(FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {    
            try
            {
                string wasteTypeDesc = "";
                string uosCode = "";
                string uosDesc = "";
                Font smallFont = TableDataFont;
                // Same "K" item lookup as in GenerateMaterialTicket; without such an item the
                // container shows empty.
                var c = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (c != null)
                {
                    uosCode = c.Product;
                    wasteTypeDesc = c.ProductDescription;
                    uosDesc = c.UnitofSaleDescription;
                }

                // The ticket image is loaded per ticket, as in the material ticket.
                Image im1 = TransalateImageUrlToImage(Sender.ImgTicketUrl);
                bool headerDrawn = false;

                if (!headerDrawn)
                {
                    // Frames are identical to those of GenerateMaterialTicket, including the
                    // 425-point offset of the lower copy.
                    PdfContentByte canvas = this.pdfWrite.DirectContent;
                    canvas.SaveState();
                    canvas.SetLineWidth(0.3f);
                    canvas.SetColorStroke(BaseColor.BLACK);

                    //Outer box
                    canvas.MoveTo(10, 745);
                    canvas.LineTo(585, 745);
                    canvas.LineTo(585, 645);
                    canvas.LineTo(10, 645);
                    canvas.LineTo(10, 745);
                    canvas.MoveTo(290, 745);
                    canvas.LineTo(290, 645);

                    canvas.MoveTo(10, 725);
                    canvas.LineTo(585, 725);

                    //Outer box
                    canvas.MoveTo(10, 320);
                    canvas.LineTo(585, 320);
                    canvas.LineTo(585, 220);
                    canvas.LineTo(10, 220);
                    canvas.LineTo(10, 320);
                    canvas.MoveTo(290, 320);
                    canvas.LineTo(290, 220);
                    canvas.MoveTo(10, 300);
                    canvas.LineTo(585, 300);

                    canvas.MoveTo(10, 635);
                    canvas.LineTo(585, 635);
                    canvas.LineTo(585, 615);
                    canvas.LineTo(10, 615);
                    canvas.LineTo(10, 635);
                    canvas.MoveTo(10, 615);
                    canvas.LineTo(10, 598);
                    canvas.LineTo(585, 598);
                    canvas.LineTo(585, 615);
                    canvas.MoveTo(125, 635);
                    canvas.LineTo(125, 598);
                    canvas.MoveTo(290, 635);
                    canvas.LineTo(290, 598);

                    canvas.MoveTo(10, 210);
                    canvas.LineTo(585, 210);
                    canvas.LineTo(585, 190);
                    canvas.LineTo(10, 190);
                    canvas.LineTo(10, 210);
                    canvas.MoveTo(10, 190);
                    canvas.LineTo(10, 173);
                    canvas.LineTo(585, 173);
                    canvas.LineTo(585, 190);
                    canvas.MoveTo(125, 210);
                    canvas.LineTo(125, 190);
                    canvas.MoveTo(290, 210);
                    canvas.LineTo(290, 190);


                    canvas.MoveTo(10, 598);
                    canvas.LineTo(10, 550);
                    canvas.LineTo(585, 550);
                    canvas.LineTo(585, 598);
                    if (ticket.CashSale == true)
                    {
                        canvas.MoveTo(430, 598);
                        canvas.LineTo(430, 550);
                    }

                    canvas.MoveTo(10, 173);
                    canvas.LineTo(10, 125);
                    canvas.LineTo(585, 125);
                    canvas.LineTo(585, 173);
                    if (ticket.CashSale == true)
                    {
                        canvas.MoveTo(430, 173);
                        canvas.LineTo(430, 125);
                    }
                    canvas.MoveTo(5, 490);
                    canvas.LineTo(590, 490);
                    canvas.LineTo(590, 475);
                    canvas.LineTo(5, 475);
                    canvas.LineTo(5, 490);

                    canvas.MoveTo(5, 65);
                    canvas.LineTo(590, 65);
                    canvas.LineTo(590, 50);
                    canvas.LineTo(5, 50);
                    canvas.LineTo(5, 65);

                    canvas.MoveTo(0, 421);
                    canvas.LineTo(595, 421);

                    canvas.Stroke();
                    canvas.RestoreState();

                    headerDrawn = true;
                }

                PdfPTable table1 = PDFBase.CreateTable(new float[] { 20f, 40f, 20f }, 3, 0f, "none");
                table1.SetWidths(new float[] { 20f, 40f, 20f });
                table1.DefaultCell.VerticalAlignment = Element.ALIGN_RIGHT;
                table1.AddCell(new Phrase("Date: " + ticket.Date,
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table1.AddCell(im1);
                table1.AddCell(new Phrase("Ticket No: " + ticket.TicketNo,
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(table1);
                PDFDocument.Add(new Paragraph(" "));

                // Address cells use the same 50-character cut and the same space for an empty
                // postcode as the material ticket.
                PdfPTable table2 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0f, "none");
                table2.SetWidths(new float[] { 50f, 50f});
                table2.AddCell(new Phrase("Account Address:",
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table2.AddCell(new Phrase("Site Address:",
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table2.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    !string.IsNullOrEmpty(ticket.AccountName) ? (ticket.AccountName.Length > 50 ? ticket.AccountName.Substring(0, 50) : ticket.AccountName) : "",
                    !string.IsNullOrEmpty(ticket.AccountAddressLine1) ? (ticket.AccountAddressLine1.Length > 50 ? ticket.AccountAddressLine1.Substring(0, 50) : ticket.AccountAddressLine1) : "",
                    !string.IsNullOrEmpty(ticket.AccountAddressLine2) ? (ticket.AccountAddressLine2.Length > 50 ? ticket.AccountAddressLine2.Substring(0, 50) : ticket.AccountAddressLine2) : "",
                    !string.IsNullOrEmpty(ticket.AccountAddressLine3) ? (ticket.AccountAddressLine3.Length > 50 ? ticket.AccountAddressLine3.Substring(0, 50) : ticket.AccountAddressLine3) : "",
                    !string.IsNullOrEmpty(ticket.AccountAddressLine4) ? (ticket.AccountAddressLine4.Length > 50 ? ticket.AccountAddressLine4.Substring(0, 50) : ticket.AccountAddressLine4) : "",
                    !string.IsNullOrEmpty(ticket.AccountAddressPostcode) ? ticket.AccountAddressPostcode : " "),
                    FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                table2.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    !string.IsNullOrEmpty(ticket.AddressName) ? (ticket.AddressName.Length > 50 ? ticket.AddressName.Substring(0, 50) : ticket.AddressName) : "",
                    !string.IsNullOrEmpty(ticket.AddressLine1) ? (ticket.AddressLine1.Length > 50 ? ticket.AddressLine1.Substring(0, 50) : ticket.AddressLine1) : "",
                    !string.IsNullOrEmpty(ticket.AddressLine2) ? (ticket.AddressLine2.Length > 50 ? ticket.AddressLine2.Substring(0, 50) : ticket.AddressLine2) : "",
                    !string.IsNullOrEmpty(ticket.AddressLine3) ? (ticket.AddressLine3.Length > 50 ? ticket.AddressLine3.Substring(0, 50) : ticket.AddressLine3) : "",
                    !string.IsNullOrEmpty(ticket.AddressLine4) ? (ticket.AddressLine4.Length > 50 ? ticket.AddressLine4.Substring(0, 50) : ticket.AddressLine4) : "",
                    !string.IsNullOrEmpty(ticket.AddressPostcode) ? ticket.AddressPostcode : " "),
                    FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                table2.AddCell(new Phrase("",
                    FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                table2.AddCell(new Phrase("SIC Code: " + ticket.SicCode,
                    FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                PDFDocument.Add(table2);
                PDFDocument.Add(new Paragraph(" ",
                    FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                PdfPTable table3 = PDFBase.CreateTable(new float[] { 20f, 30f, 50f }, 5, 0f, "none");
                table3.SetWidths(new float[] { 20f, 30f, 50f });
                // Null job and container values print as empty text after their labels.
                table3.AddCell(new Phrase("Job: " + (ticket.Type != null ? ticket.Type : ""),
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table3.AddCell(new Phrase("Container: " + (uosCode != null ? uosCode : ""),
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                // The waste type is cut to 35 characters, and a null value prints just the label.
                table3.AddCell(new Phrase("Waste Type: " + (ticket.WasteTypeDescription!=null? (ticket.WasteTypeDescription.Length > 35 ? ticket.WasteTypeDescription.Substring(0, 35) : ticket.WasteTypeDescription):"") ?? "",
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                // The EWC code is printed as stored, spaces included, unlike in the material
                // ticket.
                table3.AddCell(new Phrase("E.W.C: " + (ticket.EwcCode != null ? ticket.EwcCode : "") ?? "",
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table3.AddCell(new Phrase("Vehile Reg: " + (ticket.Vehicle != null ? ticket.Vehicle : "") ?? "",
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table3.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight.ToString(),
                    FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(table3);

                // Same eight-cell layout as the material ticket; cash sales add price, VAT and
                // total on the right.
                PdfPTable table4 = PDFBase.CreateTable(new float[] { 75f, 25f }, 2, 0f, "none");
                table4.SetWidths(new float[] { 75f, 25f });
                if (ticket.CashSale == true)
                {
                    table4.AddCell(new Phrase(" Comments: " + ticket.ShortNotes,
                        FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table4.AddCell(new Phrase("Price: " + (ticket.PaymentAmount.HasValue ? string.Format("{0:C}", ticket.PaymentAmount) : "£0.00"),
                        FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table4.AddCell(new Phrase(ticket.Notes.Substring(0,ticket.Notes.Length<=85?ticket.Notes.Length:85),
                        FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table4.AddCell(new Phrase("VAT: " + (ticket.PaymentVAT.HasValue ? string.Format("{0:C}", ticket.PaymentVAT) : "£0.00"),
                        FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table4.AddCell(new Phrase(" Disposal Site: " + ticket.TipOutletName + (!string.IsNullOrEmpty(ticket.TipOutletName) ? ", " : "") + ticket.TipOutletAddress1,
                        FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    table4.AddCell(new Phrase("Total: " + (ticket.PaymentTotal.HasValue ? string.Format("{0:C}", ticket.PaymentTotal) : "£0.00"),
                        FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table4.AddCell(new Phrase("    " + ticket.TipOutletAddress2 + (!string.IsNullOrEmpty(ticket.TipOutletAddress2) ? ", " : "") + ticket.TipOutletAddress3 + (!string.IsNullOrEmpty(ticket.TipOutletAddress3) ? ", " : "") + ticket.TipOutletTown + (!string.IsNullOrEmpty(ticket.TipOutletTown) ? ", " : "") + ticket.TipOutletPostcode + (!string.IsNullOrEmpty(ticket.TipOutletPostcode) ? ", " : "") + ticket.TipOutletWasteCode,
                        FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    table4.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                else
                {
                    table4.AddCell(new Phrase(" Comments: " + ticket.ShortNotes,
                        FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table4.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    table4.AddCell(new Phrase(ticket.Notes.Substring(0, ticket.Notes.Length <= 85 ? ticket.Notes.Length : 85),
                        FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table4.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    table4.AddCell(new Phrase(" Disposal Site: " + ticket.TipOutletName + (!string.IsNullOrEmpty(ticket.TipOutletName) ? ", " : "") + ticket.TipOutletAddress1,
                        FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    table4.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    table4.AddCell(new Phrase("    " + ticket.TipOutletAddress2 + (!string.IsNullOrEmpty(ticket.TipOutletAddress2) ? ", " : "") + ticket.TipOutletAddress3 + (!string.IsNullOrEmpty(ticket.TipOutletAddress3) ? ", " : "") + ticket.TipOutletTown + (!string.IsNullOrEmpty(ticket.TipOutletTown) ? ", " : "") + ticket.TipOutletPostcode + (!string.IsNullOrEmpty(ticket.TipOutletPostcode) ? ", " : "") + ticket.TipOutletWasteCode,
                        FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    table4.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(table4);
                if (ticket.CashSale != true)
                {
                    PDFDocument.Add(new Paragraph(" ",
                       FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(new Paragraph("We confirm that we have fulfilled our duty to apply the waste hierarchy as required by Regulation 12 of the Waste (England and Wales) Regulations 2011",
                           FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                PdfPTable table5 = PDFBase.CreateTable(new float[] { 50f, 50f }, 5, 0f, "none");
                table5.SetWidths(new float[] { 50f, 50f });
                table5.AddCell(new Phrase("Customer Signature: ............................................"));
                table5.AddCell(new Phrase("Print Name: ...................................................."));
                PDFDocument.Add(table5);
                PDFDocument.Add(new Paragraph("Belteza is unable to accept - Asbestos, Fridges, Freezers, Tyres, Liquids, Chemicals, Materials Deemed as Hazardous to Health",
                           FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(new Paragraph(" ",
                           FontFactory.GetFont("Helvetica", 4, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(new Paragraph("Melvenex Limited, Example Lane, Sampleton, Exampleton, Sample Riding, AB1 2CD  T: 01000 000000  F: 01000 000001  E: bookings@company.example  W: www.company.example",
                           FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(new Paragraph("Operators Licence No: OB0000000  Waste Carriers Licence: CB/XX0000XX  VAT Registration No.000000000",
                           FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(new Paragraph(" ",
                           FontFactory.GetFont("Helvetica", 5, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(new Paragraph(" ",
                           FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(new Paragraph(" ",
                           FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                // The last spacer before the lower copy is 14 points here, against 11 in the
                // material ticket.
                PDFDocument.Add(new Paragraph(" ",
                           FontFactory.GetFont("Helvetica", 14, Font.BOLD, BaseColor.BLACK)));

                PDFDocument.Add(table1);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(table2);
                PDFDocument.Add(new Paragraph(" ",
                    FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                PDFDocument.Add(table3);
                PDFDocument.Add(table4);
                if (ticket.CashSale != true)
                {
                    PDFDocument.Add(new Paragraph(" ",
                       FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(new Paragraph("We confirm that we have fulfilled our duty to apply the waste hierarchy as required by Regulation 12 of the Waste (England and Wales) Regulations 2011",
                           FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(table5);
                PDFDocument.Add(new Paragraph("Belteza is unable to accept - Asbestos, Fridges, Freezers, Tyres, Liquids, Chemicals, Materials Deemed as Hazardous to Health",
                           FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(new Paragraph(" ",
                           FontFactory.GetFont("Helvetica", 4, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(new Paragraph("Melvenex Limited, Example Lane, Sampleton, Exampleton, Sample Riding, AB1 2CD  T: 01000 000000  F: 01000 000001  E: bookings@company.example  W: www.company.example",
                           FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(new Paragraph("Operators Licence No: OB0000000  Waste Carriers Licence: CB/XX0000XX  VAT Registration No.000000000",
                           FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(new Paragraph(" ",
                           FontFactory.GetFont("Helvetica", 5, Font.BOLD, BaseColor.BLACK)));
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; after the page break, GenerateTickets goes on
                // with any images and the next ticket.
                string d = ex.Message;
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// When the page format isn't Email, adds a three-column table with relative widths 70:5:25
        /// holding a space and an empty bold cell; in Email format it adds nothing.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            if (PDFBase.PageFormatType != PDFBase.FormatType.Email)
            {

                PdfPTable tableHeader = PDFBase.CreateTable(new float[3] { 70, 5, 25 }, 4, 0f, "none");
                tableHeader.SetWidths(new float[3] { 70, 5, 25 });
                tableHeader.AddCell(" ");
                tableHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tableHeader.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(tableHeader);
            }
        }

        #endregion

        /// <summary>
        /// Page event helper attached by both constructors; its start and end handlers are empty.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {                
            }

            /// <summary>
            /// Writes one line of text at an absolute position on the writer's direct content.
            /// SetTextMatrix puts the text origin at (left, top), and the text is set in built-in
            /// Helvetica with CP1252 encoding, not embedded. BeginText and EndText must bracket the
            /// text operators.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                // A new BaseFont is created on each call.
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }
    }
}
