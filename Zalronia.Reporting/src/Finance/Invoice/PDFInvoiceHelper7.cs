/*
 * Builds one PDF in memory that holds a run of invoices and credit notes. GeneratePDF stores the
 * title, invoice list, sender, settings and output format in fields, then GenerateReportData walks
 * the list using CurrentRecord as a shared index, which the header, message, row, footer and
 * ticket methods read instead of taking the invoice as a parameter. For each invoice it draws a
 * header, optional message boxes, a budgeted slice of product rows and a footer on each page,
 * breaking to a new page for every further slice. After the products it can append skip, material,
 * weighbridge and single-charge tickets with their images. Email output prints letterhead text,
 * column labels and shading, while other formats leave those places blank or white so the values
 * keep their positions. The document must be opened before anything is added and closed before the
 * stream is rewound and returned.
 */
namespace Zalronia.Reporting.Finance.Invoice
{
    using FenbeNia;
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Web;
    using System.Data;
    using System.Linq;
    using iTextSharp;
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using iTextSharp.text.html;
    using FenbeNia.Transactions;

   /// <summary>
   /// Renders invoices and credit notes onto A4 pages. Each page has a header block, paged product
   /// rows, and a footer drawn at fixed page positions. Ticket pages can follow each invoice.
   /// ShowHeader and ShowFooter are static, so every instance in the process shares them. Sender
   /// and CurrentRecord are static per thread; BorderWidth belongs to each instance.
   /// </summary>
   public class PDFInvoiceHelper7 : PDFInvoiceBase
    {
        /// <summary>
        /// Creates an A4 document and binds a PdfWriter to a new MemoryStream. The parameters
        /// arrive as left, top, right, bottom, but iText's Document constructor takes left, right,
        /// top, bottom, so they are reordered here. The writer keeps its default stream handling,
        /// so closing the document also closes DocumentMemoryStream.
        /// </summary>
        public PDFInvoiceHelper7(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // The writer must be created before PDFDocument.Open is called in GeneratePDF, so that
            // pages written later reach this stream.
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Attaches the page event handler; its start-page and end-page overrides are empty, so
            // nothing extra is drawn per page.
            pdfWrite.PageEvent = new itsEvents(); 
        }


        /// <summary>
        /// Same setup as the four-argument constructor, except that the caller also sets the
        /// writer's CloseStream flag.
        /// </summary>
        public PDFInvoiceHelper7(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // With false, PDFDocument.Close leaves DocumentMemoryStream open, so GeneratePDF can
            // rewind it and the caller can read it from position 0; with true the stream is closed
            // together with the document.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Renders every item in reportItems into one PDF and returns the backing stream. The
        /// document and the stream are created in the constructor and closed here, so each instance
        /// produces one PDF. logHeaderImgURL only adds a log entry about the header image load. If
        /// reportItems is empty, no invoice content is added between Open and Close.
        /// </summary>
        public MemoryStream GeneratePDF(
                string reportTitle,
                List<PDFInvoiceBase.PDFInvoiceItem> reportItems,
                CompanyInformation sender, 
                ExtraSettings _extraSettings, 
            PDFBase.FormatType format,
            bool logHeaderImgURL = false)
        {
            // These are stored before the document opens because every Add* method reads them
            // rather than taking parameters. Sender is static per thread, so an instance rendering
            // at the same time on another thread keeps its own.
            ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            PageFormatType = format;
            extraSettings = _extraSettings;

            // Print output draws every table border at width 0, so no lines show; all other
            // formats use 0.4pt. The header, data, footer and wrapper tables all read this value.
            if (format == FormatType.Print)
                BorderWidth = 0;
            else
                BorderWidth = 0.4f;


            

            // iText accepts content only between Open and Close, so all pages are written by
            // GenerateReportData in between.
            PDFDocument.Open();
            GenerateReportData(logHeaderImgURL);
            // Close flushes the finished PDF into DocumentMemoryStream and, unless CloseStream was
            // set to false, also closes the stream.
            PDFDocument.Close();

            // Setting Position on a closed MemoryStream throws ObjectDisposedException. The empty
            // catch absorbs it, so a stream is returned either way; a closed MemoryStream still
            // gives up its bytes through ToArray.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch
            { }

            return DocumentMemoryStream;
        }
        /// <summary>
        /// Writer bound to PDFDocument. AddFooter draws on its DirectContent at absolute page
        /// coordinates, outside the normal flow of content.
        /// </summary>
        public iTextSharp.text.pdf.PdfWriter pdfWrite;
        /// <summary>
        /// Light blue fill (RGB 169, 214, 238) for column header rows and the footer payment box in
        /// Email output.
        /// </summary>
        iTextSharp.text.BaseColor _cellShadeColour = new iTextSharp.text.BaseColor(169, 214, 238);

        /// <summary>
        /// Header image, loaded once per GeneratePDF from Sender.ImgHeaderUrl and reused on every
        /// header page. When it is null, the Email header leaves out the image cell.
        /// </summary>
        iTextSharp.text.Image hi = null;
        /// <summary>
        /// Header layout table and its two content cells. GenerateMainTable replaces all three on
        /// every AddHeader call: elements added to a cell accumulate, so a reused cell would repeat
        /// the previous page's address and details.
        /// </summary>
        iTextSharp.text.pdf.PdfPTable dtMain;
        iTextSharp.text.pdf.PdfPCell cellLeft;
        iTextSharp.text.pdf.PdfPCell cellRight;
        /// <summary>
        /// Footer counterparts of the header layout objects. GenerateMainBottomTable rebuilds them
        /// on every AddFooter call, for the same reason.
        /// </summary>
        iTextSharp.text.pdf.PdfPTable dtMainBottom;
        iTextSharp.text.pdf.PdfPCell cellLeftBottom;
        iTextSharp.text.pdf.PdfPCell cellRightBottom;
        /// <summary>
        /// Read by GenerateReportData, AddTicketGenericHeader, GenerateMaterialTicket and
        /// GenerateSkipTicket for image URLs and company details. It must be set on the rendering
        /// thread before GenerateReportData runs, as GeneratePDF does.
        /// </summary>
        [ThreadStatic]
        static public CompanyInformation Sender;
        /// <summary>
        /// Grey used by AddProduct to shade the divider and collections columns on advance invoice
        /// rows.
        /// </summary>
        string _advanceHighlightColor = "#E2E2E2";
        /// <summary>
        /// Settings object supplied by the caller. GenerateReportData writes AddressPosition and
        /// ContractServicesHeaderMessage on it for each invoice, and AddMessageBoxes and AddFooter
        /// read it back.
        /// </summary>
        ExtraSettings extraSettings;

        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        /// <summary>
        /// Index into _reportItems of the invoice being drawn. Nearly every drawing method reads
        /// the invoice through it, so it must not change while one invoice renders.
        /// GenerateReportData sets it to 0 and advances it only after that invoice's tickets are
        /// finished.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord = 0;

        /// <summary>
        /// Helvetica black fonts sized relative to PDFBase.TableContentFontSize: regular and bold
        /// at one point smaller, and regular and bold at one point larger. uf is regular at the
        /// plain content size, and ui is bold at one point larger and is used for header labels and
        /// titles.
        /// </summary>
        iTextSharp.text.Font TableDataFont = iTextSharp.text.FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1, iTextSharp.text.BaseColor.BLACK);
        iTextSharp.text.Font TableDataFontBold = iTextSharp.text.FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);
        iTextSharp.text.Font TableDataFontLarger = iTextSharp.text.FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, iTextSharp.text.BaseColor.BLACK);
        iTextSharp.text.Font TableDataFontLargerBold = iTextSharp.text.FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);
        iTextSharp.text.Font uf = iTextSharp.text.FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize, iTextSharp.text.BaseColor.BLACK);
        iTextSharp.text.Font ui = iTextSharp.text.FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);

        /// <summary>
        /// Local names for event type ids from the transaction model. They are compared after int
        /// casts with EventTypeId and EventItemTypeId on tickets and ticket items.
        /// </summary>
        enum eEventType
        {
            SingleCharge = (int)Zalronia.Core.Transaction.EventType.SingleCharge,
            Skip = (int)Zalronia.Core.Transaction.EventType.SkipTicket,
            Material = (int)Zalronia.Core.Transaction.EventType.MaterialTicket,
            Tonnage = (int)Zalronia.Core.Transaction.EventType.WeighbridgeTicket
        }

        /// <summary>
        /// Item group codes are chars, so Contract is compared with ItemGroupType through a char
        /// cast.
        /// </summary>
        enum eItemGroupType
        {
            Contract = 'C'
        }

        /// <summary>
        /// Payment type ids. GenerateSkipTicket prints net, VAT and total amounts when a ticket's
        /// PaymentType is Cash or 0.
        /// </summary>
        enum ePaymentType
        {
            Unknown = 0,
            Cash = (int)Zalronia.Core.PaymentMethodType.Cash
        }

       /// <summary>
       /// Border width for the header, data and footer tables. GeneratePDF sets it from the output
       /// format before any drawing.
       /// </summary>
       public float BorderWidth;
       

        /// <summary>
        /// Draws all invoices in list order. For each invoice it applies any contract-arrears
        /// overrides, draws the header and message boxes, then writes the products in page-sized
        /// slices, each ending with a footer. It then breaks the page and, if AttachTickets is set,
        /// appends the tickets. The number of rows per page starts at 8 and shrinks when other
        /// blocks take vertical space.
        /// </summary>
        private void GenerateReportData(bool logHeaderImgURL)
        {
            iTextSharp.text.BaseColor textColour = iTextSharp.text.BaseColor.BLACK;

            // Loaded once per call; AddHeader reuses it on every header page for every invoice.
            hi = this.TransalateImageUrlToImage(Sender.ImgHeaderUrl);

            // Diagnostic only: logs the URL and whether an image came back.
            if (logHeaderImgURL)
                LogHelper.LogEventTo4Net(string.Format("loaded invoice header URL {0}, Image {1}", Sender.ImgHeaderUrl, hi != null ? "HasValue" : "NoValue"));

            // Keeps the caller's values, so that the loop can put them back before each invoice is
            // checked for overrides.
            var originalAddressPosition = extraSettings.AddressPosition;
            var originalHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            CurrentRecord = 0;
            // An empty list ends the loop at once. Every iteration reads
            // _reportItems[CurrentRecord], so the index is advanced only at the very end of the
            // body.
            while (CurrentRecord != _reportItems.Count)
            {
                extraSettings.AddressPosition = originalAddressPosition;
                extraSettings.ContractServicesHeaderMessage = originalHeaderMessage;

                    // Consolidated contract invoices billed in arrears switch to the left address
                    // layout and a site banner. The change is made on the shared extraSettings
                    // object and is undone at the start of the next invoice.
                    if (
                        _reportItems[CurrentRecord].ItemGroupType == (char)eItemGroupType.Contract 
                        && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears

                        )
                    {
                        extraSettings.AddressPosition = AddressPosition.Left;
                        extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                    }
                
                   
                /* Add Header */
                AddHeader();

                // Draws the boxes whose height the row budget below accounts for: a period box for
                // non-credit advance invoices and a box for the run message.
                AddMessageBoxes();

                /* Add Products Start */
                int rowsOnPage = 8;
                // Row budget. Example: a non-credit advance invoice with a footer image and a run
                // message gets 8 - 2 - 4 - 2 = 0 rows, the smallest value these deductions can
                // reach.
                if (_reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && !_reportItems[CurrentRecord].CreditNote)
                {
                    rowsOnPage -= 2 ;
                }
                // The footer image is drawn at a fixed height above the footer box, so four rows
                // give way to it.
                if (extraSettings.FooterSubImg != null)
                {
                    rowsOnPage -= 4;
                }
                // The run message box from AddMessageBoxes takes about two rows of space.
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    rowsOnPage -= 2;
                }

                // When every product fits the budget, a single page carries all rows and the
                // totals footer. This branch also covers an invoice with zero products, which gets
                // one page with an empty product table.
                if (_reportItems[CurrentRecord].Products.Count <= rowsOnPage)
                {
                    AddDataRows(0, _reportItems[CurrentRecord].Products.Count);
                    AddFooter(true);
                }
                else
                {

                    // Guards against a budget of 0, which would never move i forward. Example:
                    // budget 0 and 3 products gives three pages of one row each, covering slices
                    // 0-1, 1-2 and 2-3.
                    int rowsProcessed = Math.Max(rowsOnPage, 1);


                    int i = 0;
                    bool lastPage = false;
                    while (i < _reportItems[CurrentRecord].Products.Count)
                    {
                        // s is the exclusive end of this page's slice, clamped to the product
                        // count. Example: budget 8 and 20 products gives slices 0-8, 8-16 and
                        // 16-20, and the last one is flagged as the final page.
                        int s = i + rowsProcessed;
                        if (i + rowsProcessed >= _reportItems[CurrentRecord].Products.Count)
                        {
                            s = _reportItems[CurrentRecord].Products.Count;
                            lastPage = true;
                        }
                        // The first slice follows the header already drawn above. Later slices
                        // open a new page and redraw the header and message boxes, so every page
                        // carries the invoice details.
                        if (i > 0)
                        {
                            PDFDocument.NewPage();
                            AddHeader();
                            AddMessageBoxes();
                        }
                        AddDataRows(i, s);
                        // Only the final page gets the totals; earlier pages get the footer frame
                        // without them.
                        if (lastPage)
                        {
                            AddFooter(true);
                        }
                        else
                        {
                            AddFooter(false);
                        }

                        // Once i reaches or passes the product count the loop ends, because the
                        // last slice was clamped to Count and flagged as the last page.
                        i += rowsProcessed;
                    }
                }

                /* Add Products End */
                PDFDocument.NewPage();
                /* Add Tickets */
                if (AttachTickets)
                {
                    // Ticket pages begin on the fresh page opened just above, after the invoice's
                    // last product page.
                    AddTickets();
                }

                // Advanced only after the tickets, because AddTickets also reads the invoice
                // through CurrentRecord.
                CurrentRecord++;
            }
        }
        
        /// <summary>
        /// Writes the top of a page for the current invoice: a letterhead table, then a layout
        /// table with the invoice address on the left and the invoice number, date, order number
        /// and account number on the right, then a VAT registration line. It adds to the current
        /// page in flow, so GenerateReportData calls it after NewPage on continuation pages.
        /// </summary>
        private void AddHeader()
        {
                // A single full-width column with no padding or borders, stacking the letterhead
                // lines.
                iTextSharp.text.pdf.PdfPTable headerTable = new iTextSharp.text.pdf.PdfPTable(new float[] { 500 });
                headerTable.DefaultCell.Padding = 0;
                headerTable.DefaultCell.VerticalAlignment = iTextSharp.text.Element.ALIGN_TOP;
                headerTable.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                headerTable.WidthPercentage = 100;
                headerTable.DefaultCell.BorderWidth = 0;

                // Email output prints the letterhead image and text. Other formats add one blank,
                // borderless cell 150pt high in its place.
                if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                {
                    headerTable.AddCell(new iTextSharp.text.Phrase(" "));
                    if (hi != null)
                    {
                        iTextSharp.text.pdf.PdfPCell cellImg = new iTextSharp.text.pdf.PdfPCell(hi);
                        cellImg.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                        cellImg.BorderWidth = 0;
                        headerTable.AddCell(cellImg);
                    }
                    headerTable.AddCell(new iTextSharp.text.Phrase("Rubbish Clearance • Skip Hire • Roll on Roll off Bins", ug));
                    headerTable.AddCell(new iTextSharp.text.Phrase("Waste Transfer & Recovery Facility", ui));
                    headerTable.AddCell(new iTextSharp.text.Phrase("1 Sample Street • Sampletown AB1 2CD", TableContentFontLarger));
                    headerTable.AddCell(new iTextSharp.text.Phrase("Tel: 000 0000 0000 • Email: info@sample-disposal.example", TableContentFontLarger));
                    headerTable.AddCell(new iTextSharp.text.Phrase(" www.sample-disposal.example", TableContentFontLarger));
                    headerTable.AddCell(new iTextSharp.text.Phrase(" ", ue));
                }
                else
                {
                    headerTable.AddCell(new iTextSharp.text.pdf.PdfPCell() { FixedHeight = 150, BorderWidth = 0 });
                }



                PDFDocument.Add(headerTable);

                // Creates a new dtMain, cellLeft and cellRight for this page; the rest of the
                // method fills them and then adds dtMain.
                GenerateMainTable();

                // A spacer line sits above the address box inside the left cell.
                cellLeft.AddElement(new iTextSharp.text.Phrase(" ", ug));

                // One-column address box with BorderWidth borders and a fixed height of 100pt; the
                // text is vertically centred, indented 20pt and set with 1.2 line spacing.
                iTextSharp.text.pdf.PdfPTable tableLeft = PDFBase.CreateTable(new float[] { 100}, 10, BorderWidth, "none");
                tableLeft.DefaultCell.BorderColor = PDFBase.TableFontColour;
                tableLeft.DefaultCell.FixedHeight = 100;
                tableLeft.DefaultCell.SetLeading(0f, 1.2f);
                tableLeft.DefaultCell.PaddingLeft = 20;
                tableLeft.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
        
                // Collects only the non-empty address parts, in order, so blank parts leave no
                // gaps. Example: Name A, empty Address1 to Address5 and Postcode P give the two
                // parts A and P joined by a carriage return.
                List<string> address = new List<string>();

                PDFBase.Address add = _reportItems[CurrentRecord].InvoiceAddress;

                if (!string.IsNullOrEmpty(add.Name))
                    address.Add(add.Name);

                if (!string.IsNullOrEmpty(add.Address1))
                    address.Add(add.Address1);

                if (!string.IsNullOrEmpty(add.Address2))
                    address.Add(add.Address2);

                if (!string.IsNullOrEmpty(add.Address3))
                    address.Add(add.Address3);

                if (!string.IsNullOrEmpty(add.Address4))
                    address.Add(add.Address4);

                if (!string.IsNullOrEmpty(add.Address5))
                    address.Add(add.Address5);

                if (!string.IsNullOrEmpty(add.Postcode))
                    address.Add(add.Postcode);

                tableLeft.AddCell(new iTextSharp.text.Phrase(string.Join("\r", address.ToArray()), TableDataFont));
                
                cellLeft.AddElement(tableLeft);

                // A spacer line keeps the details grid level with the address box beside it.
                cellRight.AddElement(new iTextSharp.text.Phrase(" ", TableDataFont));


                // Unbordered outer table that wraps the two-column details grid inside cellRight.
                iTextSharp.text.pdf.PdfPTable tableRight = PDFBase.CreateTable(new float[] { 100 }, 0, 0, "none");

                // Label and value pairs in rows 25pt high. Labels print only in Email; other
                // formats print a blank label, so each value stays in its column.
                iTextSharp.text.pdf.PdfPTable tableRight1 = PDFBase.CreateTable(new float[] { 50,50 }, 5, BorderWidth, "none");
                tableRight1.DefaultCell.FixedHeight = 25;

                tableRight1.DefaultCell.BorderColor = PDFBase.TableFontColour;
                
                tableRight1.AddCell(new iTextSharp.text.Phrase(PageFormatType == FormatType.Email ? "Invoice No." : " ", ui));
                // Alignment is switched between label and value cells because AddCell copies the
                // DefaultCell settings at the moment of each call.
                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                tableRight1.AddCell(new iTextSharp.text.Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger));

                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                
                tableRight1.AddCell(new iTextSharp.text.Phrase(PageFormatType == FormatType.Email ? "Invoice/Tax Date" : " ", ui));
                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                // The date is formatted as two-digit day, abbreviated month name and four-digit
                // year, using the current culture's month names.
                tableRight1.AddCell(new iTextSharp.text.Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd MMM yyyy"), TableDataFontLarger));

                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                tableRight1.AddCell(new iTextSharp.text.Phrase(PageFormatType == FormatType.Email ? "Order No." : " ", ui));
                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                // The order number value is always printed blank.
                tableRight1.AddCell(" ");

                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;

                tableRight1.AddCell(new iTextSharp.text.Phrase(PageFormatType == FormatType.Email ? "Account No." : " ", ui));
                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                tableRight1.AddCell(new iTextSharp.text.Phrase(_reportItems[CurrentRecord].AccountNo, TableDataFontLarger));

                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;




                tableRight.AddCell(tableRight1);
                cellRight.AddElement(tableRight);

                // dtMain has five columns. Row one is spacer, address, spacer, details, spacer;
                // row two is a full-width 10pt gap; row three places the VAT registration text
                // under the address column, with spacers filling the other four cells.
                dtMain.AddCell(" ");
                dtMain.AddCell(cellLeft);
                dtMain.AddCell(" ");
                dtMain.AddCell(cellRight);
                dtMain.AddCell(" ");
                dtMain.AddCell(new iTextSharp.text.pdf.PdfPCell() { BorderWidth = 0, Colspan = 5,FixedHeight=10 });
                dtMain.AddCell(" ");
                dtMain.AddCell(new iTextSharp.text.Phrase("V.A.T. Registration No. GB000 0000 00", ug));
                dtMain.AddCell(" ");
                dtMain.AddCell(" ");
                dtMain.AddCell(" ");

                PDFDocument.Add(dtMain);
                }

        /// <summary>
        /// Adds the blocks between the header and the products. A non-credit advance invoice gets a
        /// customer and period box, with the header message inside it. Any other invoice gets a
        /// standalone box for the header message when one is set. Then comes the run message box
        /// and a spacer line. Each box sits in the middle column of a 5/500/5 table, which insets
        /// it from both sides.
        /// </summary>
        private void AddMessageBoxes()
        {
            if (_reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && !_reportItems[CurrentRecord].CreditNote)
            {

                // Outer three-column inset table; the bordered cell c goes in the middle.
                iTextSharp.text.pdf.PdfPTable boxesTable = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5, 0, "none");

                iTextSharp.text.pdf.PdfPCell c = new iTextSharp.text.pdf.PdfPCell();
                c.BorderWidth = 1;
                c.Padding = 5;
                c.BorderColor = iTextSharp.text.html.WebColors.GetRgbColor("lightgrey");
                // Two-column grid with bold 8pt labels and 7pt values, in two rows: the site name
                // and the date range.
                iTextSharp.text.pdf.PdfPTable customerTable = PDFBase.CreateTable(new float[] { 30, 70 }, 5, 0, "lightgrey");

                customerTable.AddCell(new iTextSharp.text.Phrase("Charges for services to:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                customerTable.AddCell(new iTextSharp.text.Phrase(_reportItems[CurrentRecord].AddressName, FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                customerTable.AddCell(new iTextSharp.text.Phrase("For the period from:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                // Both dates are printed as short date strings in the current culture.
                customerTable.AddCell(new iTextSharp.text.Phrase(string.Format("{0} to {1}", _reportItems[CurrentRecord].FromDate.ToShortDateString(), _reportItems[CurrentRecord].ToDate.ToShortDateString()), FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));


                // The header message spans both columns as a third row, in bold green 10pt.
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    iTextSharp.text.pdf.PdfPCell p = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, iTextSharp.text.BaseColor.GREEN)));
                    p.Colspan = 2;
                    p.BorderWidth = 0;
                    p.PaddingLeft = 5;
                    p.PaddingRight = 5;
                    customerTable.AddCell(p);
                }

                c.AddElement(customerTable);

                // Empty side cells complete the three-column row around the box.
                boxesTable.AddCell("");
                boxesTable.AddCell(c);
                boxesTable.AddCell("");

                PDFDocument.Add(boxesTable);
            }
            else if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                // Without the advance box, the header message gets its own box with a 1pt light
                // grey border and 15pt padding.
                iTextSharp.text.pdf.PdfPTable boxesTable = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5, 0, "none");

                iTextSharp.text.pdf.PdfPCell p = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(extraSettings.ContractServicesHeaderMessage, ug));
                p.BorderWidth = 0;
                p.Padding = 15;
                p.BorderWidth = 1;
                p.BorderColor = iTextSharp.text.html.WebColors.GetRgbColor("lightgrey");
                boxesTable.AddCell("");
                boxesTable.AddCell(p);
                boxesTable.AddCell("");
                PDFDocument.Add(boxesTable);
            }

            // Independent of the boxes above, so an invoice can show both a header message and a
            // run message.
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                iTextSharp.text.pdf.PdfPTable runMessageTable = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5, 0, "none");

                iTextSharp.text.pdf.PdfPCell runMessageCell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, ug));
                runMessageCell.BorderWidth = 0;
                runMessageCell.Padding = 5;
                runMessageCell.BorderWidth = 1;
                runMessageCell.BorderColor = iTextSharp.text.html.WebColors.GetRgbColor("lightgrey");
                runMessageTable.AddCell("");
                runMessageTable.AddCell(runMessageCell);
                runMessageTable.AddCell("");
                PDFDocument.Add(runMessageTable);
            }

            // A one-space bold 8pt line separates the boxes from the product table.
            PDFDocument.Add(new iTextSharp.text.Phrase(" ", FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
        }

               
        /// <summary>
        /// Writes the products from index from up to, but not including, index to, into a table
        /// laid out by document type. Credit notes use six columns and one row per product. Advance
        /// invoices use eight columns. Consolidated contract arrears use five columns. Other
        /// arrears use eight columns and two rows per product. The filled table is then placed
        /// inside a one-cell frame with a minimum height.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            iTextSharp.text.pdf.PdfPTable objDataTableData = null;
            // Credit notes take this path whatever their InvType.
            if (_reportItems[CurrentRecord].CreditNote)
            {
                objDataTableData = PDFBase.CreateTable(new float[] { 14, 60, 14, 15, 14, 12 }, 4, 0, "none");
                // Lets rows split and the table break across pages, instead of moving to the next
                // page as one block.
                objDataTableData.SplitRows = true;
                objDataTableData.KeepTogether = false;
                objDataTableData.WidthPercentage = 96f;
                objDataTableData.SetWidths(new int[] { 14, 60, 14, 15, 14, 12 });
                // Column labels on a shaded background appear only in Email; other formats get a
                // single blank full-width row instead.
                if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                {
                    objDataTableData.DefaultCell.BackgroundColor = _cellShadeColour;
                    objDataTableData.DefaultCell.VerticalAlignment = Element.ALIGN_BOTTOM;
                    objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    objDataTableData.AddCell(new iTextSharp.text.Phrase("Quantity", uh));
                    objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    objDataTableData.AddCell(new iTextSharp.text.Phrase("Details", uh));
                    objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    objDataTableData.AddCell(new iTextSharp.text.Phrase("Unit Price", uh));
                    objDataTableData.AddCell(new iTextSharp.text.Phrase("Nett Amount", uh));
                    objDataTableData.AddCell(new iTextSharp.text.Phrase("VAT Rate", uh));
                    objDataTableData.AddCell(new iTextSharp.text.Phrase("VAT", uh));

                    // Data rows go back to a white background and middle vertical alignment.
                    objDataTableData.DefaultCell.BackgroundColor = iTextSharp.text.BaseColor.WHITE;
                    objDataTableData.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;

                }
                else
                {
                    objDataTableData.DefaultCell.Colspan = 6;
                    objDataTableData.AddCell(" ");
                    objDataTableData.DefaultCell.Colspan = 1;
                }

                // Full-width centred banner row in bold 12pt.
                objDataTableData.DefaultCell.Colspan = 6;
                objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                objDataTableData.AddCell(new iTextSharp.text.Phrase("*** CREDIT NOTE ***", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 12, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                objDataTableData.DefaultCell.Colspan = 1;
                objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // This row must total six columns: label (1) + reason (2) + reference label (2) +
                // referenced id (1). Without a reason, a three-column blank replaces the first two
                // cells, and Colspan is left at 2 for the reference label, so the total still
                // comes to 6.
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
                {
                    objDataTableData.AddCell(new iTextSharp.text.Phrase("Reason: ", TableDataFontBold));
                    objDataTableData.DefaultCell.Colspan = 2;
                    objDataTableData.AddCell(new iTextSharp.text.Phrase(_reportItems[CurrentRecord].CreditReason, TableDataFont));
                }
                else
                {
                    objDataTableData.DefaultCell.Colspan = 3;
                    objDataTableData.AddCell(" ");
                    objDataTableData.DefaultCell.Colspan = 2;
                }

                objDataTableData.AddCell(new iTextSharp.text.Phrase("Ref Invoice No: ", TableDataFontBold));
                objDataTableData.DefaultCell.Colspan = 1;
                objDataTableData.AddCell(new iTextSharp.text.Phrase(_reportItems[CurrentRecord].CreditingDocumentId, TableDataFont));

                // Each product adds six cells through AddProductArrearsCredit, which is exactly
                // one row. from is advanced in place until it equals to, so the loop relies on
                // from being no greater than to, as GenerateReportData passes it.
                while (from != to)
                {
                    PDFInvoiceItem.Product _product = _reportItems[CurrentRecord].Products[from];
                    AddProductArrearsCredit(
                        _product.Date
                        , _product.TicketNo
                        , _product.ProductName
                        , _product.OrderNo
                        , _product.Vehicle
                        , _product.Qty
                        , _product.Unit
                        , _product.Id
                        , _product.UnitPrice
                        , _product.Net
                        , _product.VatRate
                        , _product.Vat
                        , objDataTableData);
                    from++;
                }
                // A blank full-width row closes the table.
                objDataTableData.DefaultCell.Colspan = 6;
                objDataTableData.AddCell(" ");
                objDataTableData.DefaultCell.Colspan = 1;

            }
            else
            {
                // For non-credit documents, only ContractAdvance and Arrears create a table, and
                // the settings after this switch expect one of the two.
                switch (_reportItems[CurrentRecord].InvType)
                {
                    case InvoiceType.ContractAdvance:
                        // Advance layout: eight columns with 0.4pt black borders.
                        objDataTableData = PDFBase.CreateTable(new float[] { 10, 45, 10, 10, 15, 15, 10, 10 }, 2, 0.4f, "black");
                        break;

                    case InvoiceType.Arrears:
                        if (
                            _reportItems[CurrentRecord].ItemGroupType == (char)eItemGroupType.Contract 
                            && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears
                            )
                        {
                            // Consolidated contract arrears: five bordered columns for product,
                            // unit, quantity, price per unit and nett.
                            objDataTableData = PDFBase.CreateTable(new float[] { 60, 15, 8, 10, 10 }, 4, 0.4f, "black");
                        }
                        else
                        {
                            // Other arrears: eight unbordered columns, with each product written
                            // as two rows.
                            objDataTableData = PDFBase.CreateTable(new float[] { 12, 40, 14, 12, 14, 16, 15, 13 }, 4, 0, "none");
                        }
                        break;
                }

                objDataTableData.SplitRows = true;
                objDataTableData.KeepTogether = false;
                objDataTableData.WidthPercentage = 94f;

                // The column label row is shaded in Email and white otherwise; the data rows below
                // switch back to white.
                if (PageFormatType == FormatType.Email)
                    objDataTableData.DefaultCell.BackgroundColor = _cellShadeColour;
                else
                    objDataTableData.DefaultCell.BackgroundColor = iTextSharp.text.BaseColor.WHITE;

                // Label cells align to the bottom so that labels of different line counts share a
                // baseline.
                objDataTableData.DefaultCell.VerticalAlignment = Element.ALIGN_BOTTOM;

                // The label row gets a bottom rule of BorderWidth, so Print output, where the
                // width is 0, shows none.
                objDataTableData.DefaultCell.BorderWidthBottom = BorderWidth;
                objDataTableData.DefaultCell.BorderColorBottom = PDFBase.TableFontColour;


                // Extra top padding for the label row only; the data rows drop it to 2.
                objDataTableData.DefaultCell.PaddingTop = 10;


                switch (_reportItems[CurrentRecord].InvType)
                {
                    // Advance rows write the products from index from up to, but not including,
                    // index to.
                    case InvoiceType.ContractAdvance:

                        // Eight labels, one per column. AddProduct then writes eight cells per
                        // product, so each product fills exactly one row.
                        objDataTableData.SetWidths(new int[] { 10, 45, 10, 10, 15, 15, 10, 10 });
                        objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        objDataTableData.AddCell(new iTextSharp.text.Phrase("Order No", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, TableFontColour)));

                        objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        objDataTableData.AddCell(new iTextSharp.text.Phrase("Product", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, TableFontColour)));

                        objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        objDataTableData.AddCell(new iTextSharp.text.Phrase("Weeks per Month", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, TableFontColour)));
                        objDataTableData.AddCell(new iTextSharp.text.Phrase("Bins on site", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, TableFontColour)));
                        objDataTableData.AddCell(new iTextSharp.text.Phrase("Visits Per Week/Freq*", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, TableFontColour)));
                        objDataTableData.AddCell(new iTextSharp.text.Phrase("Total Collections Per Week/Freq*", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, TableFontColour)));

                        objDataTableData.AddCell(new iTextSharp.text.Phrase("Price Per Lift", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, TableFontColour)));
                        objDataTableData.AddCell(new iTextSharp.text.Phrase("NETT", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, TableFontColour)));

                        objDataTableData.DefaultCell.BackgroundColor = iTextSharp.text.BaseColor.WHITE;
                        objDataTableData.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;

                        objDataTableData.DefaultCell.PaddingTop = 2;
                        // A missing QtyDivider prints as an empty cell; Qty fills the total
                        // collections column.
                        foreach (var _product in _reportItems[CurrentRecord].Products.Skip(from).Take(to - from))
                        {

                            AddProduct(
                                _product.OrderNo
                                , _product.ProductName
                                , _product.QtyDivider != null ? _product.QtyDivider.Value.ToString() : ""
                                , _product.BinsOnSite
                                , _product.CollectionsPerFreq
                                , _product.Qty
                                , _product.UnitPrice
                                , _product.Net
                                , objDataTableData);
                        }

                        break;

                    case InvoiceType.Arrears:
                        if (
                            _reportItems[CurrentRecord].ItemGroupType == (char)eItemGroupType.Contract 
                            && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears
                            )
                        {
                            // Five labels. The contract branch of AddProductArrears writes five
                            // cells per product, one row each.
                            objDataTableData.SetWidths(new int[] { 60, 15, 8, 10, 10 });
                            objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            objDataTableData.AddCell(new iTextSharp.text.Phrase("Product", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, TableFontColour)));
                            objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            objDataTableData.AddCell(new iTextSharp.text.Phrase("Unit", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, TableFontColour)));
                            objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            objDataTableData.AddCell(new iTextSharp.text.Phrase("Qty", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, TableFontColour)));

                            objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            objDataTableData.AddCell(new iTextSharp.text.Phrase("PPU", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, TableFontColour)));
                            objDataTableData.AddCell(new iTextSharp.text.Phrase("Nett", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, TableFontColour)));
                        }
                        else
                        {
                            // Email prints eight labels; other formats get a single blank
                            // full-width row instead.
                            if (PageFormatType == FormatType.Email)
                            {
                                objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                objDataTableData.AddCell(new iTextSharp.text.Phrase("Qty", uh));
                                objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                objDataTableData.AddCell(new iTextSharp.text.Phrase("Details", uh));
                                objDataTableData.AddCell(new iTextSharp.text.Phrase("Vehicle", uh));
                                objDataTableData.AddCell(new iTextSharp.text.Phrase("Unit", uh));
                                objDataTableData.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                                objDataTableData.AddCell(new iTextSharp.text.Phrase("Unit Price", uh));
                                objDataTableData.AddCell(new iTextSharp.text.Phrase("Nett Amount", uh));
                                objDataTableData.AddCell(new iTextSharp.text.Phrase("VAT Rate", uh));
                                objDataTableData.AddCell(new iTextSharp.text.Phrase("VAT", uh));
                            }
                            else
                            {

                                objDataTableData.DefaultCell.Colspan = 8;
                                objDataTableData.AddCell(" ");
                                objDataTableData.DefaultCell.Colspan = 1;
                            }
                        }
                        objDataTableData.DefaultCell.BackgroundColor = iTextSharp.text.BaseColor.WHITE;
                        objDataTableData.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;

                        objDataTableData.DefaultCell.PaddingTop = 2;
                        while (from != to)
                        {
                            PDFInvoiceItem.Product _product = _reportItems[CurrentRecord].Products[from];
                            string collectionAddress = string.Format("{0}, {1}, {2}"
                                , _product.CollectionAddress1
                                , _product.CollectionAddress2
                                , _product.CollectionPostcode
                                );
                            AddProductArrears(
                                _product.Date
                                , _product.Vehicle
                                , _product.ProductName
                                , _product.HaulierRef
                                , _product.CustomerOrderNo
                                , _product.TicketNo
                                , _product.Qty.ToString()
                                , _product.Unit
                                , _product.UnitPrice
                                , _product.Net
                                , _product.VatRate
                                , _product.Vat
                                , collectionAddress
                                , objDataTableData
                                , _reportItems[CurrentRecord].Products.Any(x => !string.IsNullOrEmpty(x.HaulierRef))
                                , _product.ItemNotes
                                );
                            from++;
                        }

                        objDataTableData.DefaultCell.Colspan = 8;
                        objDataTableData.AddCell(" ");
                        objDataTableData.DefaultCell.Colspan = 1;
                        break;
                }
            }
            // One-cell frame around the product table, with BorderWidth borders and the data table
            // as its only content.
            iTextSharp.text.pdf.PdfPTable objBackTable = PDFBase.CreateTable(new float[] { 100 }, 0, BorderWidth, "black");
            objBackTable.DefaultCell.BorderColor = PDFBase.TableFontColour;

            objBackTable.WidthPercentage = 98f;
            // Minimum height 320 + 34.5 = 354.5pt, so a page with few products still fills the
            // same area; more rows make the frame taller.
            objBackTable.DefaultCell.MinimumHeight = 320 + 34.5f;

            objBackTable.AddCell(objDataTableData);
            objBackTable.HorizontalAlignment = Element.ALIGN_LEFT;

            PDFDocument.Add(objBackTable);
        }

        /// <summary>
        /// Appends the current invoice's ticket pages. In Email output only, it then adds a terms
        /// and conditions table when any ticket has an item with EventItemTypeId 0 and the skip
        /// event type.
        /// </summary>
        private void AddTickets()
        {
            if (_reportItems[CurrentRecord].TicketDetails != null)
                GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
            // The terms test below checks for a null list as well.
            if (PageFormatType == FormatType.Email && _reportItems[CurrentRecord].TicketDetails != null
                && _reportItems[CurrentRecord].TicketDetails.Any(x => x.TransactionItems != null
                && x.TransactionItems.Any(y => y.EventItemTypeId == 0 && y.EventTypeId == (int)eEventType.Skip)))
            {
                // A two-column table used as one full-width column: both the title cell and the
                // text cell span two columns and have no border.
                iTextSharp.text.pdf.PdfPTable _termsTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                iTextSharp.text.pdf.PdfPCell cellTerms = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase("Terms & Conditions"
                    , FontFactory.GetFont("HELVETICA", 10, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                cellTerms.Colspan = 2;
                cellTerms.Border = 0;
                cellTerms.HorizontalAlignment = Element.ALIGN_LEFT;
                _termsTable.AddCell(cellTerms);

                iTextSharp.text.pdf.PdfPCell cellTerms2 = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase("1. (a) The waste material is of such nature that the regulations issued by the Secretary of State under the Deposit of Poisonous Waste Act 1972 (hereinafter called the “Act”) in force on the date of the removal of each loaded container exempt the waste material being removed from the provisions of the Act\n" +
"(b) That the required notice has been served under the provisions of Section 3 (1) of the Act on the required Authorities in the from required by Section 3 (2) of the Act covering the removal of each loaded container.\n\n" +
"2. Customers warrant that with respect to each container ordered to be placed other than on private property the permission of the Highways Authority has been duly obtained under Section 31 of the Highways Act 1971 and Customers undertake that they will ensure that all conditions subject to which the aforesaid permission is granted shall be observed at all times and in particular will cover the container and ensure it is properly lighted during the hours of darkness.\n\n" +
"3. Customers requesting or ordering vehicles delivering or collecting containers to leave the public highway shall reimburse us in respect of any loss, costs, claims, damages or expenses we may thereby sustain whether as a result of damage to the vehicles themselves or the property of customers or third parties but so that we remain liable in respect of any negligence on the part of ourselves or our employees.\n\n" +
"4. Customers shall reimburse us in respect of any loss or damage to the containers whilst on hire to them from whatsoever cause the same may arise (fair wear and tear excepted). They shall also fully indemnify us in respect of any claims for injury to persons or property arising out of the use of the containers whilst on hire to them howsoever the same may be caused or arise.\n\n" +
"5. In addition to customers undertaking to observe at all times the conditions subject to which the permission of the Highways Authority is granted as aforesaid (including in particular the provision of lamps and traffic cones) if containers are sited anywhere else where they are likely to be a contributory cause of damage or injury to third parties during the hours of darkness, customers provide adequate warning lights on the containers and they shall also ensure the safe loading of material into the containers.\n\n" +
"6. Skips can be hired for a maximum period of 14 days. Extensions available on application.\n\n" +
"7. All parking fines are the customer’s responsibility.\n\n" +
"8. Overloaded skips will not be removed from site.\n\n" +
"9. Overweight skips will be subject to an additional charge.\n\n" +
"10. Payment charged to credit card upon ordering.\n\n" +
"11. Containers not to be moved once deposit.\n\n" +
"12. Any wasted journey with no fault of our own will be charged to customer.\n\n" +
"13. As per the GDPR regulations that came into force on 25/05/2018 we will keep your personal data secure and only store it for as long as necessary and only for the purposes of carrying out the services and goods we provide to you. Once personal data is no longer needed, we will destroy it securely.\n\n" +
" 14. We would like to retain your data on file for any future provision of services / goods we may provide to you.The main way we do this is to record your details and previously provided services / goods on our database and financial software. This will allow us to contact you using the details you have previously provided to us. In these circumstances we would only keep the minimum amount of data needed, with only a limited number of individuals having access to such data. Please note that you can withdraw your consent to either or both of the above uses of your data at any time. If you wish to do so, please inform us in writing by either e-mail or post.\n\n",
                    FontFactory.GetFont("HELVETICA", 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                cellTerms2.Colspan = 2;
                cellTerms2.Border = 0;
                cellTerms2.HorizontalAlignment = Element.ALIGN_LEFT;
                _termsTable.AddCell(cellTerms2);


                // The terms follow the last ticket on the current page, in normal flow.
                PDFDocument.Add(_termsTable);
            }

        }

        /// <summary>
        /// Renders each ticket according to its event type. Skip and material tickets are always
        /// drawn. Weighbridge tickets are drawn only outside Email and only when ExternalSupplier
        /// is true. Single-charge tickets are drawn in any format. A ticket that matches none of
        /// these branches still gets its attached images.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
            int i = 0;
            while (i != data.Count)
            {
                if (data[i].EventTypeId == (int)eEventType.Skip)
                {
                    // Skip tickets manage their own page breaks: a new page before the photos, and
                    // new pages around an attached weighbridge ticket.
                    GenerateSkipTicket(data[i]);
                }
                else if (data[i].EventTypeId == (int)eEventType.Material)
                {
                    // Material tickets end with their own NewPage. An exception from here is
                    // rethrown and stops the whole render.
                    GenerateMaterialTicket(data[i]);
                }
                else if (PageFormatType != FormatType.Email && data[i].EventTypeId == (int)eEventType.Tonnage && data[i].ExternalSupplier == true)
                {
                    // Passes the nested weighbridge data rather than the transaction, then breaks
                    // the page after it.
                    GenerateTonnageTicket(data[i].WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
                else if (data[i].EventTypeId == (int)eEventType.SingleCharge)
                {
                    // The break after a single-charge ticket keeps the next ticket off its page.
                    GenerateSingleChargeTicket(data[i]);
                    PDFDocument.NewPage();
                }

                iTextSharp.text.pdf.PdfPTable attachmentTable = PDFBase.CreateTable(new float[] { 100 }, 10, 0, "none");

                // When images are attached, each one becomes a row of a one-column table, and a
                // page break follows, so the next ticket starts on a fresh page.
                if (data[i].AssociatedImages != null && data[i].AssociatedImages != null)
                {
                    foreach (var _image in data[i].AssociatedImages)
                    {
                        attachmentTable.AddCell(iTextSharp.text.Image.GetInstance(_image, iTextSharp.text.BaseColor.RED));
                    }
                    PDFDocument.Add(attachmentTable);
                    PDFDocument.NewPage();
                }

                i++;
            }
        }
        /// <summary>
        /// Draws a single-charge ticket: a date, ticket and order header, product and weighing
        /// details, a waste hierarchy declaration, account and delivery addresses, vehicle and
        /// notes, and then two signature cells and two photo cells. Any exception is caught and its
        /// message discarded, so a failure leaves the part already added in place and rendering
        /// moves on to the next ticket.
        /// </summary>
        private void GenerateSingleChargeTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                // Two blank paragraphs leave space at the top, since this ticket draws no
                // letterhead.
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                string productName = "", productCode = "", unitofSaleDescription = "", outletDescription = "";
                // The product fields come from the first item whose EventItemTypeId equals the
                // material event type value; without such an item, they print as blanks.
                TransactionSkipReportHelper.TransactionItemOut tranItem = ticket.TransactionItems.FirstOrDefault(x =>  x.EventItemTypeId == (int)eEventType.Material);

                if (tranItem != null)
                {
                    productCode = tranItem.Product;
                    productName = tranItem.ProductDescription;
                    unitofSaleDescription = tranItem.UnitofSaleDescription;
                    outletDescription = tranItem.OutletDescription;
                }

                // Four cells fill one row. Empty phrases stand in for a missing order number and
                // for the fourth column.
                PdfPTable ticketHeaderTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                ticketHeaderTable.SetWidths(new int[] { 20, 20, 20, 20 });

                ticketHeaderTable.AddCell(new Phrase("Date: " + ticket.Date, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                ticketHeaderTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                if (!string.IsNullOrEmpty(ticket.OrderNo))
                {
                    ticketHeaderTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                }
                else
                {
                    ticketHeaderTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                }
                ticketHeaderTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

                PDFDocument.Add(ticketHeaderTable);
                PDFDocument.Add(new Paragraph(" "));

                iTextSharp.text.Font tableFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

                // Three columns and twelve cells, giving four full rows.
                PdfPTable ticketHeaderTable2 = PDFBase.CreateTable(new float[] { 20, 20, 20 }, 4, 0, "none");
                ticketHeaderTable2.SetWidths(new int[] { 20, 20, 20 });


                ticketHeaderTable2.AddCell(new Phrase("Product: " + productName, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                ticketHeaderTable2.AddCell(new Phrase("Unit: " + unitofSaleDescription, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                ticketHeaderTable2.AddCell(new Phrase("Outlet: " + outletDescription, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                ticketHeaderTable2.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                ticketHeaderTable2.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                ticketHeaderTable2.AddCell(new Phrase("EWC Code: " + ticket.EwcCode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                ticketHeaderTable2.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight.ToString(), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                ticketHeaderTable2.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight.ToString(), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                ticketHeaderTable2.AddCell(new Phrase("Net Weight: " + ticket.NetWeight.ToString(), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
               
                ticketHeaderTable2.AddCell(new Phrase("Sic Code: " + ticket.SicCode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                ticketHeaderTable2.AddCell(new Phrase("Tip Ticket No: " + ticket.TipTicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                ticketHeaderTable2.AddCell(new Phrase("Tip Outlet: " + ticket.TipOutletCode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                PDFDocument.Add(ticketHeaderTable2);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable paperWorkTable = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                paperWorkTable.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", tableFont));
                PDFDocument.Add(paperWorkTable);

                PDFDocument.Add(new Paragraph(" "));


                PdfPTable addressTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                addressTable.SetWidths(new int[] { 50, 50 });

                addressTable.AddCell(new Phrase("Account Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                addressTable.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                // Seven values joined by newlines whatever their content, so empty parts show up
                // as blank lines.
                addressTable.AddCell(
                    new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AccountNo, ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3
                    , ticket.AccountAddressLine4, ticket.AccountAddressPostcode)
                    , FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                addressTable.AddCell(
                    new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode)
                    , FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                PDFDocument.Add(addressTable);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable ticketWorkTable = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                ticketWorkTable.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                ticketWorkTable.AddCell(new Paragraph("Driver: " + ticket.Driver, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                ticketWorkTable.AddCell(new Paragraph("Notes: " + ticket.Notes, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                ticketWorkTable.AddCell(new Paragraph("Short Notes: " + ticket.ShortNotes, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                ticketWorkTable.AddCell(new Paragraph("Directions: " + ticket.Directions, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                PDFDocument.Add(ticketWorkTable);
                PDFDocument.Add(new Paragraph(" "));

                // Label row, then image row. An empty cell replaces a missing signature, so the
                // two-column rows stay complete.
                PdfPTable imageTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                imageTable.SetWidths(new int[] { 50, 50 });
                imageTable.AddCell(new Phrase("Signature 1: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                imageTable.AddCell(new Phrase("Signature 2: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                if (ticket.OperatorSignature != null)
                {
                    imageTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, iTextSharp.text.BaseColor.RED));
                }
                else
                {
                    imageTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    imageTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, iTextSharp.text.BaseColor.RED));
                }
                else
                {
                    imageTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(imageTable);
                PDFDocument.Add(new Paragraph(" "));

                // Photos use the same pattern as the signatures, with an empty cell for each
                // missing photo.
                PdfPTable photoTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                photoTable.SetWidths(new int[] { 50, 50 });
                photoTable.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                photoTable.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                if (ticket.Photo1 != null)
                {
                    photoTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    photoTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.Photo2 != null)
                {
                    photoTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    photoTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(photoTable);
            }
            catch (Exception ex)
            {
                var error = ex.Message;
            }
        }
        /// <summary>
        /// Draws a weighbridge ticket: the generic letterhead, which appears outside Email only,
        /// then vehicle, driver, ticket number and date, then addresses, a nine-column item table,
        /// and two signature boxes. Exceptions are caught and discarded. Callers add the page
        /// breaks around it.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {
            try
            {
                AddTicketGenericHeader();

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable ticketHeaderTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                ticketHeaderTable.SetWidths(new int[] { 20, 20, 20, 20 });

                ticketHeaderTable.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                ticketHeaderTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                ticketHeaderTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                ticketHeaderTable.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));

                PDFDocument.Add(ticketHeaderTable);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable addressTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                addressTable.SetWidths(new int[] { 50, 50 });

                addressTable.AddCell(new Phrase("Account Address:", TableDataFontBold));
                addressTable.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                // Five lines per side; the delivery side uses the weighbridge ticket's own
                // delivery fields.
                addressTable.AddCell(
                    new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressPostcode), TableDataFont));
                addressTable.AddCell(
                    new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.DeliveryAddressName, ticket.DeliveryAddressLine1, ticket.DeliveryAddressLine2, ticket.DeliveryAddressLine3, ticket.DeliveryAddressPostcode), TableDataFont));

                PDFDocument.Add(addressTable);
                PDFDocument.Add(new Paragraph(" "));

                // Nine equal columns. Each item fills one row of nine cells, with PPU and Net
                // printed as the strings they already are.
                PdfPTable itemsTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 }, 4, 0, "none");
                itemsTable.SetWidths(new int[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 });
                iTextSharp.text.Font columnFont = TableDataFontBold;
                itemsTable.AddCell(new Paragraph("Product", columnFont));
                itemsTable.AddCell(new Paragraph("Unit", columnFont));
                itemsTable.AddCell(new Paragraph("Container", columnFont));
                itemsTable.AddCell(new Paragraph("Qty", columnFont));
                itemsTable.AddCell(new Paragraph("Tare", columnFont));
                itemsTable.AddCell(new Paragraph("Gross", columnFont));
                itemsTable.AddCell(new Paragraph("Nett", columnFont));
                itemsTable.AddCell(new Paragraph("PPU", columnFont));
                itemsTable.AddCell(new Paragraph("Nett Total", columnFont));

                iTextSharp.text.Font columnFontNormal = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);
                foreach (WeighbridgeHelper.WeighbridgePdfTicketItem item in ticket.Items)
                {
                    itemsTable.AddCell(new Paragraph(item.Product, columnFontNormal));
                    itemsTable.AddCell(new Paragraph(item.Unit, columnFontNormal));
                    itemsTable.AddCell(new Paragraph(item.Container, columnFontNormal));
                    itemsTable.AddCell(new Paragraph(item.Qty.ToString(), columnFontNormal));
                    itemsTable.AddCell(new Paragraph(item.WeightTare.ToString(), columnFontNormal));
                    itemsTable.AddCell(new Paragraph(item.WeightGross.ToString(), columnFontNormal));
                    itemsTable.AddCell(new Paragraph(item.WeightNett.ToString(), columnFontNormal));
                    itemsTable.AddCell(new Paragraph(item.PPU, columnFontNormal));
                    itemsTable.AddCell(new Paragraph(item.Net, columnFontNormal));
                }

                PDFDocument.Add(itemsTable);
                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable imageTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                imageTable.SetWidths(new int[] { 50, 50 });
                imageTable.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                imageTable.AddCell(new Phrase("Driver Signature: ", TableDataFont));
                // Set after the label row, so only the signature row is fixed at 100pt high.
                imageTable.DefaultCell.FixedHeight = 100;
                if (ticket.OperatorSignature != null)
                {
                    // Each signature is converted as a GIF when added.
                    imageTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    imageTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    imageTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    imageTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(imageTable);
            }
            catch (Exception ex)
            {
                var error = ex.Message;
            }
        }
        /// <summary>
        /// Draws a material ticket: the generic letterhead, a four-column information grid,
        /// addresses, a six-column item list, four signature boxes, and a company credentials
        /// statement built from Sender, and then starts a new page. Unlike the other ticket
        /// methods, it rethrows any exception, so a failure here ends the whole GeneratePDF call.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                iTextSharp.text.Font tableFont = TableDataFont;
                iTextSharp.text.Font tableFontHeader = TableDataFontBold;

                PDFDocument.Add(new Paragraph(" "));

                // Rows of four: identifiers, then parking and cancellation, then vehicle, driver
                // and tip details, then optional notes.
                PdfPTable ticketInfoTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                ticketInfoTable.SetWidths(new int[] { 20, 20, 20, 20 });

                ticketInfoTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, tableFontHeader));
                ticketInfoTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, tableFontHeader));
                ticketInfoTable.AddCell(new Phrase("Date: " + ticket.Date, tableFontHeader));
                ticketInfoTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), tableFontHeader));

                ticketInfoTable.SetWidths(new int[] { 20, 20, 20, 20 });

                // ParkingTicket is text. Empty gives No; otherwise Convert.ToBoolean parses it,
                // accepting True or False in any letter case and throwing on anything else. The
                // charge is treated as 0 when empty, otherwise parsed as a decimal in the current
                // culture and shown as currency.
                ticketInfoTable.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No"), tableFont));
                ticketInfoTable.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)), tableFont));
                ticketInfoTable.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), tableFont));
                ticketInfoTable.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, tableFont));

                ticketInfoTable.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, tableFont));
                ticketInfoTable.AddCell(new Paragraph("Driver: " + ticket.Driver, tableFont));
                // Tip details appear only when the tip ticket number is set and differs from the
                // ticket number; otherwise two blank cells keep the third row at four cells.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    ticketInfoTable.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, tableFont));
                    ticketInfoTable.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, tableFont));
                }
                else
                {
                    ticketInfoTable.AddCell(new Paragraph(" ", tableFont));
                    ticketInfoTable.AddCell(new Paragraph(" ", tableFont));
                }
                // The notes cell spans all four columns, so its row is complete.
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    ticketInfoTable.DefaultCell.Colspan = 4;
                    ticketInfoTable.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, tableFont));
                }

                PDFDocument.Add(ticketInfoTable);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable addressTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                addressTable.SetWidths(new int[] { 50, 50 });

                addressTable.AddCell(new Phrase("Account Address:", tableFontHeader));
                addressTable.AddCell(new Phrase("Delivery Address:", tableFontHeader));
                // The account side starts with the account number instead of a name and has six
                // lines; the delivery side has seven.
                addressTable.AddCell(
                    new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4,  ticket.AccountAddressPostcode), tableFont));
                addressTable.AddCell(
                    new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), tableFont));

                PDFDocument.Add(addressTable);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                // Six relative widths (15, 5, 10, 10, 10, 10); each transaction item fills one
                // row.
                PdfPTable itemsTable = PDFBase.CreateTable(new float[] { 15, 5, 10, 10, 10, 10 }, 4, 0, "none");

                itemsTable.AddCell(new Paragraph("Product", tableFontHeader));
                itemsTable.AddCell(new Paragraph("SIC", tableFontHeader));
                itemsTable.AddCell(new Paragraph("EWC", tableFontHeader));
                itemsTable.AddCell(new Paragraph("Unit", tableFontHeader));
                itemsTable.AddCell(new Paragraph("Outlet", tableFontHeader));
                itemsTable.AddCell(new Paragraph("Qty", tableFontHeader));

                foreach (TransactionSkipReportHelper.TransactionItemOut product in ticket.TransactionItems.Select(x => x))
                {
                    itemsTable.AddCell(new Paragraph(product.Product, tableFont));
                    itemsTable.AddCell(new Paragraph(product.SicCode, tableFont));
                    itemsTable.AddCell(new Paragraph(product.EwcCode, tableFont));
                    itemsTable.AddCell(new Paragraph(product.UnitofSale, tableFont));
                    itemsTable.AddCell(new Paragraph(product.Outlet, tableFont));
                    itemsTable.AddCell(new Paragraph(product.Quantity.ToString(), tableFont));
                }

                PDFDocument.Add(itemsTable);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable imageTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                imageTable.SetWidths(new int[] { 50, 50 });
                // Two pairs of label row and image row: the from-customer and driver signatures,
                // then the to-customer and to-employee signatures. An empty cell replaces each
                // missing image.
                imageTable.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, tableFont));
                imageTable.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, tableFont));
                if (ticket.FromOtherSignature != null)
                {
                    imageTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    imageTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    imageTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    imageTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }


                imageTable.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, tableFont));
                imageTable.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, tableFont));
                if (ticket.ToOtherSignature != null)
                {
                    imageTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.ToOtherSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    imageTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.ToEmployeeSigniture != null)
                {
                    imageTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.ToEmployeeSigniture, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    imageTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(imageTable);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable credentialsTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                // Built from Sender's name, licence, VAT, permit and waste carrier fields plus a
                // fixed SIC code. A null Sender throws here, and the exception is rethrown below.
                string credentialsStatement = "\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo +
                        "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r";
                credentialsStatement += "Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " + Sender.WasteCarrierNo + " Issued by the Environmental Agency";
                iTextSharp.text.pdf.PdfPCell credentialsCell = new iTextSharp.text.pdf.PdfPCell(new Phrase(credentialsStatement, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                credentialsCell.Colspan = 2;
                credentialsCell.Border = 0;
                credentialsCell.HorizontalAlignment = Element.ALIGN_CENTER;
                credentialsTable.AddCell(credentialsCell);
                PDFDocument.Add(credentialsTable);
                // Ends the material ticket on its own page.
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {

                var error = ex.Message;
                throw ex;
            }
        }
        /// <summary>
        /// Draws a waste transfer note for a skip ticket. The title row carries the type, order and
        /// ticket numbers and a sender block with the ticket image. Rows follow for timing,
        /// waiting, parking, collection and delivery numbers, disposal site, company credentials,
        /// addresses with cash totals, vehicle and signatures. Optional photos go on a new page,
        /// and a linked weighbridge ticket comes after them. Exceptions are caught and discarded.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                // The ticket image comes from a separate URL from the invoice header image.
                iTextSharp.text.Image chi = this.TransalateImageUrlToImage(Sender.ImgTicketUrl);

                // Row one is the title across four columns. Row two holds the type, order and
                // ticket numbers, with a nested table of ticket image and sender address as its
                // fourth cell.
                PdfPTable logoTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                logoTable.DefaultCell.Colspan = 4;

                logoTable.AddCell(new Phrase("Waste Transfer Note", ui));
                logoTable.DefaultCell.Colspan = 1;

                logoTable.SetWidths(new int[] { 20, 20, 20, 20 });

                logoTable.AddCell(new Phrase("Type: " + ticket.Type, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                logoTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                logoTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                PdfPTable textTable = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                textTable.AddCell(chi);



                // Non-empty address parts are joined with commas, and the phone number goes on a
                // new line. Example: Address1 A, Town T and Telephone 1 give "A,T", followed by a
                // line with 1.
                string chAddress = Sender.Address1 ?? "";
                if (!string.IsNullOrEmpty(Sender.Address2)) chAddress += "," + Sender.Address2;
                if (!string.IsNullOrEmpty(Sender.Address3)) chAddress += "," + Sender.Address3;
                if (!string.IsNullOrEmpty(Sender.Town)) chAddress += "," + Sender.Town;
                if (!string.IsNullOrEmpty(Sender.Postcode)) chAddress += "," + Sender.Postcode;
                if (!string.IsNullOrEmpty(Sender.Telephone)) chAddress += "\n" + Sender.Telephone;

                textTable.AddCell(
                    new iTextSharp.text.Phrase(chAddress
                    , uf));




                logoTable.AddCell(textTable);
                PDFDocument.Add(logoTable);

                PDFDocument.Add(new Paragraph(" "));
                // Regular 7pt font for the detail rows of this ticket.
                iTextSharp.text.Font tableFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                PdfPTable ticketInfoTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                ticketInfoTable.SetWidths(new int[] { 20, 20, 20, 20 });
                ticketInfoTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), tableFont));
                ticketInfoTable.AddCell(new Phrase("Date: " + ticket.Date, tableFont));
                ticketInfoTable.AddCell(new Phrase("Product: " + ticket.SkipProductCode, tableFont));
                ticketInfoTable.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, tableFont));
                PDFDocument.Add(ticketInfoTable);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable ticketTimeTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                ticketTimeTable.SetWidths(new int[] { 20, 20, 20, 20 });
                ticketTimeTable.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, tableFont));
                ticketTimeTable.AddCell(new Phrase("Time Start: " + ticket.TimeStart, tableFont));
                ticketTimeTable.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, tableFont));
                ticketTimeTable.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, tableFont));
                PDFDocument.Add(ticketTimeTable);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable ticketWaitingTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                ticketWaitingTable.SetWidths(new int[] { 20, 20, 20, 20 });
                // WaitingTime is a bool, so this cell appears only when it is true, and then it
                // always reads Yes; otherwise a blank keeps the row at four cells.
                if (ticket.WaitingTime)
                {
                    ticketWaitingTable.AddCell(new Phrase("Waiting Time: " + (Convert.ToBoolean(ticket.WaitingTime) ? "Yes" : "No"), tableFont));
                }
                else
                {
                    ticketWaitingTable.AddCell(new Phrase(" ", tableFont));
                }
                // An empty charge prints 0. Any other text is parsed as a decimal in the current
                // culture and throws if it is not numeric, which ends this ticket through the
                // catch below.
                ticketWaitingTable.AddCell(new Phrase("Waiting Time Charge: " + (string.IsNullOrEmpty(ticket.WaitingTimeCharge) ? 0 : Convert.ToDecimal(ticket.WaitingTimeCharge)).ToString(), tableFont));
                ticketWaitingTable.AddCell(new Phrase("Waste Type Code/Confirmed:", tableFont));
                ticketWaitingTable.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, tableFont));
                PDFDocument.Add(ticketWaitingTable);

                PDFDocument.Add(new Paragraph(" "));
                PdfPTable ticketParkTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                ticketParkTable.SetWidths(new int[] { 20, 20, 20, 20 });
                // Same parsing rules as the parking fields on material tickets, except that the
                // value is printed as a plain number instead of currency.
                ticketParkTable.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No"), tableFont));
                ticketParkTable.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), tableFont));
                ticketParkTable.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), tableFont));
                ticketParkTable.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, tableFont));

                PDFDocument.Add(ticketParkTable);

                PDFDocument.Add(new Paragraph(" "));

                string collect = ticket.SkipCollectedNo;
                string deliver = ticket.SkipDeliveredNo;


                // This row is added only when at least one of the collected or delivered skip
                // numbers is set.
                if (!string.IsNullOrEmpty(collect) || !string.IsNullOrEmpty(deliver))
                {
                    PdfPTable ticketColDelTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    ticketColDelTable.SetWidths(new int[] { 20, 20, 20, 20 });
                    ticketColDelTable.AddCell(new Phrase("Skip Col No: " + collect, tableFont));
                    ticketColDelTable.AddCell(new Phrase("Skip Del No: " + deliver, tableFont));
                    ticketColDelTable.AddCell(new Phrase("", tableFont));
                    ticketColDelTable.AddCell(new Phrase("", tableFont));

                    PDFDocument.Add(ticketColDelTable);
                    PDFDocument.Add(new Paragraph(" "));
                }
                PdfPTable ticketTipTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                ticketTipTable.SetWidths(new int[] { 20, 20, 20, 20 });

                ticketTipTable.AddCell(new Phrase("SIC Code: " + ticket.SicCode, tableFont));
                ticketTipTable.AddCell(new Phrase("EWC Code: " + ticket.WasteTypeConfEWCCode, tableFont));
                // Disposal site: the outlet name, followed by each non-empty address line on its
                // own line.
                string TipAddress = ticket.TipOutletName;
                TipAddress += (!string.IsNullOrEmpty(ticket.TipOutletAddress1) ? "\n" + ticket.TipOutletAddress1 : "");
                TipAddress += (!string.IsNullOrEmpty(ticket.TipOutletAddress2) ? "\n" + ticket.TipOutletAddress2 : "");
                TipAddress += (!string.IsNullOrEmpty(ticket.TipOutletAddress3) ? "\n" + ticket.TipOutletAddress3 : "");
                TipAddress += (!string.IsNullOrEmpty(ticket.TipOutletTown) ? "\n" + ticket.TipOutletTown : "");
                TipAddress += (!string.IsNullOrEmpty(ticket.TipOutletPostcode) ? "\n" + ticket.TipOutletPostcode : "");

                ticketTipTable.AddCell(new Phrase("Disposal Site: " + TipAddress, tableFont));
                ticketTipTable.AddCell(new Phrase(ticket.TipOutletWasteCode, tableFont));
                PDFDocument.Add(ticketTipTable);

                PDFDocument.Add(new Paragraph(" "));

                // Company credentials from Sender, followed by the waste hierarchy declaration,
                // each in its own row.
                PdfPTable ticketWorkTable = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                ticketWorkTable.AddCell(new Phrase(Sender.Name + ". Company Registration: " + Sender.LicenceNo +
                            " VAT Registration No: " + Sender.VatNo + " SIC Code 38.11", tableFont));
                ticketWorkTable.AddCell(new Phrase("Environmental Permit number: " + Sender.PermitNo + "" +
                        " Waste Carriers/ Brokers Registration: " + Sender.WasteCarrierNo + " Issued by the Environmental Agency", tableFont));

                ticketWorkTable.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", tableFont));

                PDFDocument.Add(ticketWorkTable);
                PDFDocument.Add(new Paragraph(" "));

                // Four columns (50, 50, 20, 20). The first row holds the two address labels and
                // two blanks. The second row holds the addresses and then either amount labels and
                // values or two blanks, so every row has four cells.
                PdfPTable ticketAddressTable = PDFBase.CreateTable(new float[] { 50, 50, 20, 20 }, 4, 0, "none");
                ticketAddressTable.SetWidths(new int[] { 50, 50, 20, 20 });

                ticketAddressTable.AddCell(new Phrase("Account Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                ticketAddressTable.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                ticketAddressTable.AddCell(" ");
                ticketAddressTable.AddCell(" ");
                ticketAddressTable.AddCell(
                    new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3
                    , ticket.AccountAddressLine4, ticket.AccountAddressPostcode), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                ticketAddressTable.AddCell(
                    new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode)
                    ,FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                // Amounts are shown for cash and for unknown (0) payment types only. Example: a
                // ticket with PaymentType 0 prints net, VAT and total as currency in the current
                // culture.
                if (ticket.PaymentType == (int)ePaymentType.Cash || ticket.PaymentType == (int)ePaymentType.Unknown)
                {
                    ticketAddressTable.DefaultCell.VerticalAlignment = Element.ALIGN_BOTTOM;
                    ticketAddressTable.AddCell(new Phrase("Nett:\n\nVAT:\n\nTotal:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    ticketAddressTable.AddCell(new Phrase(string.Format("{0:C}\n\n{1:C}\n\n{2:c}", ticket.PaymentAmount, ticket.PaymentVAT, ticket.PaymentTotal), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                }
                else
                {
                    ticketAddressTable.AddCell(" ");
                    ticketAddressTable.AddCell(" ");
                }

                PDFDocument.Add(ticketAddressTable);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable ticketInfoTable2 = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");

                ticketInfoTable2.AddCell((new Paragraph("Vehicle: " + ticket.Vehicle, tableFont)));
                ticketInfoTable2.AddCell((new Paragraph("Driver: " + ticket.Driver, tableFont)));

                PDFDocument.Add(ticketInfoTable2);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable imageTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                imageTable.SetWidths(new int[] { 50, 50 });

                imageTable.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                imageTable.AddCell(new Phrase("Driver: " + ticket.FromEmployeeSignitureSignedBy, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                // Set after the label row, so the fixed 100pt height applies to the signature row
                // only.
                imageTable.DefaultCell.FixedHeight = 100;

                if (ticket.FromOtherSignature != null)
                {
                    // Signatures on skip tickets are converted as PNG, unlike the GIF used on
                    // material and weighbridge tickets.
                    imageTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, System.Drawing.Imaging.ImageFormat.Png));
                }
                else
                {
                    imageTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    imageTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                }
                else
                {
                    imageTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(imageTable);

                PDFDocument.Add(new Paragraph(" "));
                // Photos go on a new page, and only when at least one of the two exists.
                if (ticket.Photo1 != null || ticket.Photo2 != null)
                {
                    PDFDocument.NewPage();
                    PdfPTable photoTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    photoTable.SetWidths(new int[] { 50, 50 });
                    photoTable.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    photoTable.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    if (ticket.Photo1 != null)
                    {
                        photoTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                    }
                    else
                    {
                        photoTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (ticket.Photo2 != null)
                    {
                        photoTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                    }
                    else
                    {
                        photoTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    PDFDocument.Add(photoTable);
                }

                // A linked weighbridge ticket is added on its own page only when the NetValue of
                // its items sums to more than zero; a sum of zero or less leaves it out.
                if (ticket.WeighbridgeTicket != null
                    && ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                {
                    PDFDocument.NewPage();
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                var error = ex.Message;
            }
        }
        /// <summary>
        /// Adds a letterhead row to material and weighbridge tickets outside Email: the header
        /// image on the left, a narrow spacer, and fixed company text on the right. In Email output
        /// it adds nothing.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            if (PageFormatType != FormatType.Email)
            {

                // Three relative columns (70, 5, 25): image, spacer and company block.
                PdfPTable logoTable = PDFBase.CreateTable(new float[] { 70, 5, 25 }, 4, 0, "none");
                           logoTable.SetWidths(new int[] { 70, 5, 25 });

                iTextSharp.text.pdf.PdfPTable chiTable = null;

                // Loads the header image again for each ticket, passing 90, 90 to the loader.
                iTextSharp.text.Image chi = this.TransalateImageUrlToImage(Sender.ImgHeaderUrl, 90, 90);

                // When no image loads, a blank cell keeps the three-column row complete.
                if (chi != null)
                {
                   chiTable = PDFBase.CreateTable(new float[] { 100 }, 0, 0, "none");
                   chiTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                   iTextSharp.text.pdf.PdfPCell cell = new iTextSharp.text.pdf.PdfPCell(chi);
                   cell.BorderWidth = 0;
                   cell.Padding = 0;
                   cell.HorizontalAlignment = Element.ALIGN_LEFT;
                   cell.PaddingBottom = 0;
                   chiTable.AddCell(cell);
                    logoTable.AddCell(chiTable);
                }
                else
                {
                    logoTable.AddCell(" ");
                }


                logoTable.AddCell(" ");
                logoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Fixed company block, centred, in the bold data font.
                logoTable.AddCell(new iTextSharp.text.Phrase("\r\rSAMPLE DISPOSAL SERVICES Ltd.\rWASTE TRANSFER NOTE\r1 Sample Street\rSampletown, AB1 2CD\rTel: 000 0000 0000\rFax: 000 0000 0001", TableDataFontBold));
                PDFDocument.Add(logoTable);
            }
        }

        /// <summary>
        /// Draws the footer for the current invoice on the current page. It puts an optional footer
        /// image higher up, then a two-part block with the payment box on the left and, when
        /// includeFooterTotals is true, the net, carriage, VAT and total amounts on the right.
        /// Nothing here enters the normal document flow, so it neither moves nor is moved by the
        /// product rows.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            // Direct content draws at absolute coordinates, measured in points from the
            // bottom-left corner of the page.
            iTextSharp.text.pdf.PdfContentByte cb = pdfWrite.DirectContent;

            if (extraSettings.FooterSubImg != null)
            {
                // Footer image row, as wide as the page minus 40, which is 595 - 40 = 555pt on A4.
                // It is written with its left edge at x = 20 and its top at y = 150 + 195 = 345.
                iTextSharp.text.pdf.PdfPTable footerImgTable = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width - 40 }, 0, 0, "lightgrey");

                footerImgTable.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 40 });
                footerImgTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                footerImgTable.AddCell(extraSettings.FooterSubImg);
                footerImgTable.WriteSelectedRows(0, 1, 20, 150 + 195, cb);
            }

            // New bottom layout table and cells for this page.
            GenerateMainBottomTable();

            string vatCode = _reportItems[CurrentRecord].VatCode;
            string vatRate = _reportItems[CurrentRecord].VatRate.ToString();

            // Payment box fixed at 120pt high. In Email it is shaded and lists payment terms and
            // bank details; in other formats it is white and empty.
            iTextSharp.text.pdf.PdfPTable _outerTable = PDFBase.CreateTable(new float[] { 100 }, 0, BorderWidth, "black");
            iTextSharp.text.pdf.PdfPCell _outerCell = new iTextSharp.text.pdf.PdfPCell() { BorderWidth = BorderWidth };
            _outerCell.BackgroundColor = PageFormatType == FormatType.Email ? _cellShadeColour : iTextSharp.text.BaseColor.WHITE;
            _outerCell.BorderColor = PDFBase.TableFontColour;
            _outerCell.Padding = 6;
            _outerCell.VerticalAlignment = Element.ALIGN_TOP;
            _outerCell.FixedHeight = 120;
            _outerCell.UseAscender = true;
            if (PageFormatType == FormatType.Email)
            {
                _outerCell.AddElement(new iTextSharp.text.Phrase("NET TERMS 30 DAYS\n", FontFactory.GetFont("HELVETICA", 18, iTextSharp.text.Font.NORMAL, PDFBase.TableFontColour)));
                _outerCell.AddElement(new iTextSharp.text.Phrase("BACS Payments to:\n", TableContentFontLarger));
                _outerCell.AddElement(new iTextSharp.text.Phrase("HSBC Bank\n", TableContentFontLarger));
                _outerCell.AddElement(new iTextSharp.text.Phrase("Account No: 00000000\n", TableContentFontLarger));
                _outerCell.AddElement(new iTextSharp.text.Phrase("Sort Code: 00-00-00\n", TableContentFontLarger));
            }
            _outerTable.AddCell(_outerCell);

            // The payment box fills the left content cell of the bottom layout table.
            cellLeftBottom.AddElement(_outerTable);

            if (includeFooterTotals)
            {
                // Totals grid with two columns (80/50) and 24pt rows, the first row blank. Labels
                // print only in Email, and the carriage value is always blank.
                iTextSharp.text.pdf.PdfPTable tableRight1 = PDFBase.CreateTable(new float[] { 80, 50 }, 5, BorderWidth, "black");

                tableRight1.WidthPercentage = 88f;
                tableRight1.DefaultCell.BorderColor = PDFBase.TableFontColour;
                tableRight1.DefaultCell.FixedHeight = 24;
                tableRight1.DefaultCell.PaddingRight = 20;

                tableRight1.AddCell(" ");
                tableRight1.AddCell(" ");

                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                tableRight1.AddCell(new iTextSharp.text.Phrase(PageFormatType == FormatType.Email ? "Total Net Amount" : " ", ui));
                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
                // The invoice's Nett, Vat and Total are formatted as currency in the current
                // culture.
                tableRight1.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));

                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                tableRight1.AddCell(new iTextSharp.text.Phrase(PageFormatType == FormatType.Email ? "Carriage Net" : " ", ui));
                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
                tableRight1.AddCell(" ");

                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                vatRate = vatRate.Replace(".000", "");
                tableRight1.AddCell(new iTextSharp.text.Phrase(PageFormatType == FormatType.Email ? "Total VAT Amount" : " ", ui));
                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
                tableRight1.AddCell(new iTextSharp.text.Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));

                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                tableRight1.AddCell(new iTextSharp.text.Phrase(PageFormatType == FormatType.Email ? "Invoice Total" : " ", ui));
                tableRight1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
                tableRight1.AddCell(new iTextSharp.text.Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Total), TableDataFontLarger));

                tableRight1.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;

                cellRightBottom.AddElement(tableRight1);
            }
            else
                cellRightBottom.AddElement(new iTextSharp.text.Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, iTextSharp.text.Font.BOLD, PDFBase.TableFontColour)));

            // The five cells form one row: margin, payment box, gap, then either the totals or, on
            // non-final pages, a 2pt placeholder, and a final margin.
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellLeftBottom);
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellRightBottom);
            dtMainBottom.AddCell(" ");


            // Wrapper one column wide with a minimum height of 190pt, given a total width of the
            // page width minus 50, which is 545pt on A4.
            iTextSharp.text.pdf.PdfPTable footerTable = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width - 40 }, 0, 0, "lightgrey");

            footerTable.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 50 });
            footerTable.DefaultCell.MinimumHeight = 190;
            footerTable.AddCell(dtMainBottom);
            // Writes the first row with its left edge at x = 20 and its top at y = 180.
            footerTable.WriteSelectedRows(0, 1, 20, 180, cb);
        }

        /// <summary>
        /// Writes one advance invoice row of eight cells in 7pt type: order number, product,
        /// divider, bins on site, visits, collections, unit price and nett. The divider and
        /// collections cells are shaded grey, and DefaultCell goes back to white after each one,
        /// because AddCell takes the default cell's settings at the time of the call.
        /// </summary>
        private void AddProduct(string orderNo, string product
            , string baseDivider, string binsonsite, string visits
            , decimal collectionPerMonth
            , decimal unitprice, decimal price
            , iTextSharp.text.pdf.PdfPTable table)
        {
            iTextSharp.text.Font fontDefault = FontFactory.GetFont(FontFactory.HELVETICA, 7, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new iTextSharp.text.Phrase(orderNo, fontDefault));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new iTextSharp.text.Phrase(product, fontDefault));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            table.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new iTextSharp.text.Phrase(baseDivider, fontDefault));
            table.DefaultCell.BackgroundColor = iTextSharp.text.BaseColor.WHITE;

            table.AddCell(new iTextSharp.text.Phrase(binsonsite, fontDefault));

            table.AddCell(new iTextSharp.text.Phrase(visits, fontDefault));

            table.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(_advanceHighlightColor);
            // Whole values print without decimals: 4.00 gives 4, while 4.50 keeps its digits as
            // stored and prints 4.50.
            table.AddCell(new iTextSharp.text.Phrase(collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth).ToString() : collectionPerMonth.ToString(), fontDefault));
            table.DefaultCell.BackgroundColor = iTextSharp.text.BaseColor.WHITE;

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // Unit price and nett are printed as currency in the current culture, centred.
            table.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", unitprice), fontDefault));
            table.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", price), fontDefault));


        }

        /// <summary>
        /// Writes one arrears product. Consolidated contract invoices get a single row of five
        /// cells. Other arrears invoices get eight figure cells, then a second eight-cell row with
        /// the collection address, ticket number, date and customer order number. The table's
        /// column count must match the branch taken, which AddDataRows arranges.
        /// </summary>
        private void AddProductArrears(
            DateTime date
            , string vehicle
            , string product
            , string haulierRef
            , string custOrderNo
            , string ticketno
            , string qty
            , string unit
            , decimal price
            , decimal nett
            , decimal vatRate
            , decimal vat
            , string address
            , iTextSharp.text.pdf.PdfPTable table
            , bool includeHaulierRef
            , string itemNotes
            )
        {
            iTextSharp.text.Font fontDefault = TableDataFont;

            if (_reportItems[CurrentRecord].ItemGroupType == (char)eItemGroupType.Contract
                && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
            {
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new iTextSharp.text.Phrase(product, fontDefault));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new iTextSharp.text.Phrase(unit, fontDefault));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Trims a trailing .000 or .00 from the quantity text: 3.000 becomes 3 and 12.00
                // becomes 12, while 1.500 and 2.50 stay as they are.
                qty = qty.EndsWith(".000") ? qty.Substring(0, qty.Length - 4) : (qty.EndsWith(".00") ? qty.Substring(0, qty.Length - 3) : qty);
                table.AddCell(new iTextSharp.text.Phrase(qty, fontDefault));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", price), fontDefault));
                table.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", nett), fontDefault));
            }
            else
            {
                // The figure row starts without borders. Only the second row gets a bottom border,
                // and Border is cleared again at the end, so the next product also starts without
                // borders.
                table.DefaultCell.Border = 0;

                qty = qty.EndsWith(".000") ? qty.Substring(0, qty.Length - 4) : (qty.EndsWith(".00") ? qty.Substring(0, qty.Length - 3) : qty);

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new iTextSharp.text.Phrase(qty, fontDefault));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // Permit products show their item notes in place of the name. The comparison
                // ignores letter case, so PE or Permit also match.
                if (
                    product.ToLower() == "permit extension"
                    || product.ToLower() == "pe"
                    || product.ToLower() == "permit"
                        )
                {
                    product = itemNotes;
                }
                table.AddCell(new iTextSharp.text.Phrase(product, fontDefault));
                table.AddCell(new iTextSharp.text.Phrase(vehicle, fontDefault));
                table.AddCell(new iTextSharp.text.Phrase(unit, fontDefault));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", price), fontDefault));
                table.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", nett), fontDefault));
                // VAT rate with one decimal place and a percent sign: 20 gives 20.0%.
                table.AddCell(new iTextSharp.text.Phrase(String.Format("{0:N1}%", vatRate), fontDefault));
                table.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", vat), fontDefault));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // The second row spans 3 + 2 + 1 + 2 = 8 columns, matching the eight-column table.
                table.DefaultCell.Colspan = 3;

                // Bottom border colour RGB 240, 220, 255, with width BorderWidth, so Print output
                // shows no rule.
                table.DefaultCell.BorderColorBottom = new iTextSharp.text.BaseColor(240, 220, 255);
                table.DefaultCell.BorderWidthBottom = BorderWidth;
                table.AddCell(new iTextSharp.text.Phrase(address, fontDefault));

                table.DefaultCell.Colspan = 2;
                table.AddCell(new iTextSharp.text.Phrase(String.Format("Tickt No: {0}", ticketno), fontDefault));
                table.DefaultCell.Colspan = 1;

                // The date is printed as day, month and four-digit year, using the current
                // culture's date separator.
                table.AddCell(new iTextSharp.text.Phrase(String.Format("{0:dd/MM/yyyy}", date), fontDefault));

                table.DefaultCell.Colspan = 2;
                table.AddCell(new iTextSharp.text.Phrase(String.Format("Order No: {0}", custOrderNo), fontDefault));
                table.DefaultCell.Colspan = 1;

                table.DefaultCell.Border = 0;
            }

        }

        /// <summary>
        /// Writes one credit note row of six cells, matching the six columns AddDataRows creates
        /// for credit notes: quantity, product, unit price, nett, VAT rate and VAT.
        /// </summary>
        private void AddProductArrearsCredit(
            DateTime date
            , string ticketNo
            , string product
            , string orderNo
            , string vehicleReg
            , decimal qty
            , string units
            , string id
            , decimal price
            , decimal nett
            , decimal vatRate
            , decimal vat
            , iTextSharp.text.pdf.PdfPTable table)
        {

            iTextSharp.text.Font fontDefault = TableDataFont;

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // The quantity prints with its stored decimals and is not trimmed the way
            // AddProductArrears trims it.
            table.AddCell(new iTextSharp.text.Phrase(qty.ToString(), fontDefault));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new iTextSharp.text.Phrase(product, fontDefault));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", price), fontDefault));
            table.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", nett), fontDefault));
            table.AddCell(new iTextSharp.text.Phrase(String.Format("{0:N1}%", vatRate), fontDefault));
            table.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", vat), fontDefault));
        }


        /// <summary>
        /// Creates the five-column header layout table, with relative widths 5, 500, 100, 420 and
        /// 20 at full page width, and the two borderless, unpadded cells that AddHeader fills.
        /// </summary>
        private void GenerateMainTable()
        {
            dtMain = new iTextSharp.text.pdf.PdfPTable(new float[] { 5, 500, 100, 420,20 });
            dtMain.DefaultCell.Padding = 0;
            dtMain.SetWidths(new int[] { 5, 500, 100, 420, 20 });
            dtMain.WidthPercentage = 100;
            dtMain.DefaultCell.BorderWidth = 0;

            cellLeft = new iTextSharp.text.pdf.PdfPCell();
            cellLeft.BorderWidth = 0;
            cellLeft.Padding = 0;

            cellRight = new iTextSharp.text.pdf.PdfPCell();
            cellRight.BorderWidth = 0;
            cellRight.Padding = 0;
        }

        /// <summary>
        /// Footer counterpart of GenerateMainTable, with relative widths 10, 500, 20, 450 and 10,
        /// for AddFooter to fill.
        /// </summary>
        private void GenerateMainBottomTable()
        {
            dtMainBottom = new iTextSharp.text.pdf.PdfPTable(new float[] { 10, 500, 20, 450, 10 });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new int[] { 10, 500, 20, 450, 10 });
            dtMainBottom.WidthPercentage = 100;
            dtMainBottom.DefaultCell.BorderWidth = 0;

            cellLeftBottom = new iTextSharp.text.pdf.PdfPCell();
            cellLeftBottom.BorderWidth = 0;
            cellLeftBottom.Padding = 0;

            cellRightBottom = new iTextSharp.text.pdf.PdfPCell();
            cellRightBottom.BorderWidth = 0;
            cellRightBottom.Padding = 0;
        }

        /// <summary>
        /// Page event handler that both constructors attach to the writer. Its start-page and
        /// end-page overrides do nothing.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }

            /// <summary>
            /// Writes a single line of text at absolute coordinates on the writer's direct content,
            /// in Helvetica with Windows-1252 encoding and the font not embedded.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                cb.SetFontAndSize(BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }

    }
}
