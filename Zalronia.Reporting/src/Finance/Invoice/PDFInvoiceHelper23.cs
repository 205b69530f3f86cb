/*
 * Renders invoices and credit notes as landscape A4 PDF pages in memory with iTextSharp, with one
 * or more pages per record and optional ticket pages after each record. GeneratePDF stores its
 * inputs in fields, opens the document, runs generateReportData, closes the document and returns
 * the memory stream. generateReportData walks the records through the thread-static CurrentRecord
 * index. For each page it calls AddBackground, AddHeader and AddMessageBoxes, then AddDataRows for
 * the item rows, then AddFooter. Nearly all drawing goes to the writer's direct content at fixed
 * coordinates, so the grid, the row table and the totals boxes must keep matching positions.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using FenbeNia;
using FenbeNia.Transactions;
using static FenbeNia.Transactions.TransactionSkipReportHelper;
using Zalronia.Core;
using static FenbeNia.WeighbridgeHelper;
using iTextSharp.text.html;


namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Each instance owns one Document, PdfWriter and MemoryStream, all created in the constructor.
    /// GeneratePDF opens and closes that Document, so each PDF needs a new instance.
    /// </summary>
    public class PDFInvoiceHelper23 : PDFInvoiceBase
    {
        /// <summary>
        /// This field is static per thread, so every instance on the thread shares it and each
        /// GeneratePDF call replaces it. AddBackground and the footer image read it while drawing.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Holds the caller's settings for the run. generateReportData rewrites the address
        /// position and header message for each record before drawing; AddMessageBoxes reads the
        /// header message and AddBackground reads the footer message.
        /// </summary>
        private ExtraSettings extraSettings;

        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        /// <summary>
        /// Each font size is an offset from PDFBase.TableContentFontSize, so changing that base
        /// value resizes all of these fonts together. TableDataFont and its bold form serve the
        /// invoice rows and tickets; the Larger and Data fonts serve the header values, message
        /// boxes and footer totals.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont("Helvetica", (float)(PDFBase.TableContentFontSize + 1), BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont("Helvetica", (float)(PDFBase.TableContentFontSize + 1), Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontLarger = FontFactory.GetFont("Helvetica", (float)(PDFBase.TableContentFontSize + 1), BaseColor.BLACK);
        private Font DataFont = FontFactory.GetFont("Helvetica", (float)PDFBase.TableContentFontSize, BaseColor.BLACK);
        private Font DataFontLarger = FontFactory.GetFont("Helvetica", (float)(PDFBase.TableContentFontSize + 2), BaseColor.BLACK);

        /// <summary>
        /// Creates a landscape A4 document (PageSize.A4.Rotate(), 842 by 595 points), which is the
        /// page size all drawing coordinates assume. The padding arguments arrive in left, top,
        /// right, bottom order and are passed to Document in its left, right, top, bottom order.
        /// The writer leaves CloseStream at its default, so closing the document also closes the
        /// stream.
        /// </summary>
        public PDFInvoiceHelper23(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // Setup document defaults
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same setup as the four-argument constructor, except that CloseStream is set from
        /// closeWriterOpen. Passing false keeps the MemoryStream open after PDFDocument.Close, so
        /// GeneratePDF can rewind it and the caller can read it from the start.
        /// </summary>
        public PDFInvoiceHelper23(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Setup document defaults
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Stores the inputs in fields, and the sender in the thread-static Sender, before opening
        /// the document, because every drawing method reads these instead of taking parameters.
        /// PageFormatType is set to FormatType.Email here. SetupPrint receives the writer after all
        /// pages are drawn and before the document is closed. The returned stream is the instance's
        /// own DocumentMemoryStream.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format, string printInteraction)
        {
            ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            PageFormatType = FormatType.Email;
            extraSettings = _extraSettings;

            // Open must come before generateReportData, because iText rejects content added to a
            // Document that is not open.
            PDFDocument.Open();

            generateReportData();

            if (!String.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }

            PDFDocument.Close();

            // Setting Position on a stream the writer has already closed throws
            // ObjectDisposedException. The empty catch then returns the closed stream as it is,
            // and MemoryStream.ToArray still returns its bytes. With CloseStream false, the stream
            // is rewound to 0 instead.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// This is the index of the record being drawn. It is static per thread, so it is shared
        /// across instances on the thread, and every drawing method reads
        /// _reportItems[CurrentRecord] rather than taking the record as a parameter.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// The writer bound to PDFDocument. All fixed-position drawing goes through its
        /// DirectContent, which sits over the flowing content of the current page.
        /// </summary>
        public PdfWriter pdfWrite;

        /// <summary>
        /// The accent colour of the record being drawn, set once per record in generateReportData.
        /// The background, the message-box labels and the borders of the note rows all use it, so
        /// credit notes and invoices differ in colour throughout.
        /// </summary>
        BaseColor cl;
        /// <summary>
        /// The footer image, loaded once per GeneratePDF run from Sender.ImgFooterUrl. AddFooter
        /// places it on every page whenever it is not null.
        /// </summary>
        Image fi;
        /// <summary>
        /// The current record's products ordered by ProductName. The row methods index it with the
        /// from and to values computed in generateReportData, so both sides must refer to this same
        /// sorted order.
        /// </summary>
        PDFInvoiceItem.Product[] _sortedProducts;

        /// <summary>
        /// Draws every record in _reportItems in order. For each record it picks the colour and
        /// draws the first page's fixed parts. It then splits the sorted products into pages and
        /// writes rows and footer for each page. Finally it starts a new page and appends tickets
        /// when AttachTickets is set. CurrentRecord advances only at the end of the loop body, so
        /// every helper called inside sees the record being drawn.
        /// </summary>
        void generateReportData()
        {
            BaseColor cl2 = BaseColor.BLACK;

            // The footer image is fetched once per run rather than once per page, and AddFooter
            // reuses the same image object on every page.
            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);

            var defaultAddressPosition = extraSettings.AddressPosition;
            string defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;

            CurrentRecord = 0;
            // Stops exactly when CurrentRecord reaches _reportItems.Count. Because the index
            // starts at 0, an empty list never enters the body and draws no record.
            while (CurrentRecord != _reportItems.Count)
            {
                // A consolidated arrears record switches the address to the left and sets the
                // header message. This changes the shared extraSettings object, and other records
                // get back the values it had at the start of the run.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }
                else
                {
                    extraSettings.AddressPosition = defaultAddressPosition;
                    extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                }


                // Credit notes get a red accent (255, 20, 60) and all other records a green one
                // (35, 219, 152). Every later drawing step for this record reads this value.
                cl = _reportItems[CurrentRecord].CreditNote ? new BaseColor(255, 20, 60) : new BaseColor(35, 219, 152);

                // GeneratePDF sets PageFormatType to Email, so on that path this check passes and
                // each page gets the full ruled background.
                if (PageFormatType == FormatType.Email)
                    AddBackground();

                AddHeader();
                AddMessageBoxes();

                // At most 22 counted rows go on one page. A product counts as one row, plus one
                // more when it has InvoiceNotes, because the invoice row methods add a full-width
                // notes row for it.
                int noOfRowsPerPage = 22;

                // The inner loop also stops when to reaches 12. Because to indexes the whole
                // sorted array, this only limits the first page, which holds at most 12 products;
                // later pages are limited by the 22-row count.
                int footerRows = 12;

                // Products are sorted by name into this array, and from and to index into it. The
                // row methods read the same array through _sortedProducts at the same indices.
                PDFInvoiceItem.Product[] products = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ToArray();
                _sortedProducts = products;
                int from = 0;
                int to = 0;
                // Worked example with 40 products and no notes: the first pass stops at to = 12
                // (rows 0 to 11), the second at 22 counted rows (rows 12 to 33), and the third at
                // the end of the array (rows 34 to 39), giving three pages. A record with no
                // products never enters this loop. Its single page gets the background and header
                // but no rows and no footer.
                while (to < products.Count())
                {
                    int counter = 0;
                    while (counter < noOfRowsPerPage)
                    {
                        // A product with notes counts twice, and the check runs before to moves
                        // past it. Because the count can jump from 21 to 23, a page may hold 23
                        // counted rows.
                        if (!String.IsNullOrEmpty(products[to].InvoiceNotes))
                            counter++;
                        counter++;
                        to++;

                        if (to == footerRows)
                            break;
                        if (to == products.Count())
                            break;
                    }
                    // Draws products from through to minus one at the grid's fixed position. from
                    // then moves to the first product of the next page.
                    AddDataRows(from, to);
                    from = to;

                    // Totals are printed only on the page holding the record's last product.
                    // Earlier pages get the footer image and fixed text but no amounts.
                    AddFooter(to == products.Count());

                    // When products remain, a new page is started and its fixed parts are drawn
                    // again before the next pass fills it. After the last pass no page is started
                    // here, because the NewPage below ends the record.
                    if (to < products.Count())
                    {
                        PDFDocument.NewPage();
                        if (PageFormatType == FormatType.Email)
                            AddBackground();

                        AddHeader();
                        AddMessageBoxes();
                    }
                }

                // Ends the record's last page, so the tickets or the next record start on a fresh
                // page.
                PDFDocument.NewPage();
                // When AttachTickets is set, the record's ticket pages follow its invoice pages,
                // before the next record starts.
                if (AttachTickets)
                    AddTickets();

                CurrentRecord++;
            }
        }

        /// <summary>
        /// Page event handler that both constructors attach to the writer. Its OnStartPage and
        /// OnEndPage overrides are empty, so the per-page callbacks draw nothing.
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
            /// Writes one line of text at an absolute (left, top) point on the direct content, in
            /// Helvetica with CP1252 encoding and without embedding the font. BeginText and EndText
            /// must bracket the text operators.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;

                cb.BeginText();
                cb.SetTextMatrix(left, top);
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }

        /// <summary>
        /// Draws the fixed page layout for the current record in the accent colour. This covers the
        /// letterhead, the document title, labels for document number, date and page, the filled
        /// heading bands, the white column headings, the totals labels, the ruled grid and the
        /// footer message. All positions are absolute points from the page's bottom-left corner.
        /// AddHeader, the row methods and AddFooter place their values to line up with these boxes.
        /// </summary>
        void AddBackground()
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            ColumnText ct = new ColumnText(cb);
            Phrase myText = new Phrase("HARTWELL & DEAN (            ) LTD.", FontFactory.GetFont("Helvetica-Bold", 28, iTextSharp.text.Font.BOLD, cl));
            // SetSimpleColumn takes the phrase, then the lower-left x and y, the upper-right x and
            // y, the leading and the alignment. ColumnText.Go draws only what fits in that box, so
            // longer text is cut off rather than moved.
            ct.SetSimpleColumn(myText, 20, 555, 600, 575, 12, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase myText2 = new Phrase("Stonebrook\r\n    Works", FontFactory.GetFont("Helvetica-Bold", 13, iTextSharp.text.Font.NORMAL, cl));
            ct.SetSimpleColumn(myText2, 287, 555, 400, 583, 12, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase myText3 = new Phrase("Stonebrook Works, Stonebrook\r\nExampletown EX1 1AA                                               Telephone 01632 960001    Fax 01632 960002", FontFactory.GetFont("Helvetica", 10, iTextSharp.text.Font.BOLD, cl));
            ct.SetSimpleColumn(myText3, 20, 520, 600, 550, 12, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // The title follows CreditNote, matching the colour chosen in generateReportData.
            string top = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : "SALES INVOICE";
            Phrase myText4 = new Phrase(top, FontFactory.GetFont("Helvetica", 20, iTextSharp.text.Font.BOLD, cl));
            ct.SetSimpleColumn(myText4, 600, 560, 820, 580, 12, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            // These three labels sit at x 600. AddHeader writes the matching values at x 680, in
            // bands about 5 points higher: document number at 545–560, date at 530–545 and page at
            // 515–530.
            ct = new ColumnText(cb);
            Phrase myText6 = new Phrase("Document No.", FontFactory.GetFont("Helvetica-Bold", 9, iTextSharp.text.Font.NORMAL, cl));
            ct.SetSimpleColumn(myText6, 600, 540, 700, 560, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText6 = new Phrase("Document Date", FontFactory.GetFont("Helvetica-Bold", 9, iTextSharp.text.Font.NORMAL, cl));
            ct.SetSimpleColumn(myText6, 600, 525, 700, 545, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText6 = new Phrase("Page No.", FontFactory.GetFont("Helvetica-Bold", 9, iTextSharp.text.Font.NORMAL, cl));
            ct.SetSimpleColumn(myText6, 600, 510, 700, 530, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            // This outer SaveState scopes the line width and stroke colour used for the grid, and
            // the RestoreState after Stroke balances it. The inner pair below scopes only the fill
            // colour.
            cb.SaveState();

            cb.SetLineWidth(0.3f);
            cb.SetColorStroke(cl);

            cb.SaveState();
            cb.SetColorFill(cl);
            // Rectangle takes x, y, width and height. This band spans x 54 to 294 and y 485 to
            // 500, forming the top strip of the invoice address box outlined below at 54–294 by
            // 390–500.
            cb.Rectangle(54, 485, 240, 15);
            cb.Fill();

            cb.SetColorFill(cl);
            // Band from x 448 to 678, forming the top strip of the delivery address box.
            cb.Rectangle(448, 485, 230, 15);
            cb.Fill();

            cb.SetColorFill(cl);
            // The 818-point header band runs from x 12 to 830 and y 358 to 373. The column
            // headings are written in white on it, and the row table starts at its lower edge, y
            // 358.
            cb.Rectangle(12, 358, 818, 15);
            cb.Fill();

            cb.RestoreState();

            ct = new ColumnText(cb);
            // Headings are white so they show against the filled bands. Their x positions follow
            // the column rules drawn further down.
            Phrase myText7 = new Phrase("Invoice", FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(myText7, 59, 490, 214, 500, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText7 = new Phrase("Delivered", FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(myText7, 453, 490, 600, 500, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText7 = new Phrase("Order No", FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(myText7, 42, 358, 85, 373, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText7 = new Phrase("Customer Ref", FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(myText7, 130, 358, 180, 373, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText7 = new Phrase("Ticket No", FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(myText7, 242, 358, 285, 373, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText7 = new Phrase("Date", FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(myText7, 330, 358, 350, 373, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText7 = new Phrase("Product", FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(myText7, 440, 358, 480, 373, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText7 = new Phrase("Quantity", FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(myText7, 555, 358, 600, 373, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText7 = new Phrase("Vat Rate", FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(myText7, 610, 358, 640, 373, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText7 = new Phrase("Unit", FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(myText7, 665, 358, 695, 373, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText7 = new Phrase("Unit Price", FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(myText7, 705, 358, 770, 373, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText7 = new Phrase("Total", FontFactory.GetFont("Helvetica-Bold", 7, iTextSharp.text.Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(myText7, 780, 358, 815, 373, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // Labels for the three totals rows. AddFooter's totals table writes 25-point cells
            // from y 90 downward, so the amounts sit in bands 90–65, 65–40 and 40–15, beside these
            // labels and between the rules at y 65 and 40.
            myText7 = new Phrase("Goods Value", FontFactory.GetFont("Helvetica-Bold", 11, iTextSharp.text.Font.NORMAL, cl));
            ct.SetSimpleColumn(myText7, 665, 73, 750, 83, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText7 = new Phrase("VAT", FontFactory.GetFont("Helvetica-Bold", 11, iTextSharp.text.Font.NORMAL, cl));
            ct.SetSimpleColumn(myText7, 665, 48, 750, 58, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            myText7 = new Phrase("Invoice Total", FontFactory.GetFont("Helvetica-Bold", 11, iTextSharp.text.Font.NORMAL, cl));
            ct.SetSimpleColumn(myText7, 665, 24, 750, 34, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            // MoveTo and LineTo only build a path. Nothing appears until the single Stroke call,
            // which draws every segment from here with the 0.3-point width and accent colour set
            // above.
            cb.MoveTo(54, 390);
            cb.LineTo(294, 390);
            cb.LineTo(294, 500);
            cb.LineTo(54, 500);
            cb.LineTo(54, 390);

            cb.MoveTo(448, 390);
            cb.LineTo(678, 390);
            cb.LineTo(678, 500);
            cb.LineTo(448, 500);
            cb.LineTo(448, 390);

            // Outline of the item grid, from x 12 to 830 and y 90 to 358. The row table's column
            // widths add up to 818 points. Its column boundaries at about 104, 204, 310, 363, 543,
            // 598, 650, 698 and 748 fall on the vertical rules below.
            cb.MoveTo(12, 90);
            cb.LineTo(830, 90);
            cb.LineTo(830, 358);
            cb.LineTo(12, 358);
            cb.LineTo(12, 90);

            cb.MoveTo(105, 90);
            cb.LineTo(105, 358);

            cb.MoveTo(205, 90);
            cb.LineTo(205, 358);

            cb.MoveTo(310, 90);
            cb.LineTo(310, 358);

            cb.MoveTo(363, 90);
            cb.LineTo(363, 358);

            cb.MoveTo(545, 90);
            cb.LineTo(545, 358);

            cb.MoveTo(598, 90);
            cb.LineTo(598, 358);

            // The rules at x 649 and 748 run down to y 15 rather than 90, so they also divide the
            // totals box into a label column and an amount column.
            cb.MoveTo(649, 15);
            cb.LineTo(649, 358);

            cb.MoveTo(699, 90);
            cb.LineTo(699, 358);

            cb.MoveTo(748, 15);
            cb.LineTo(748, 358);

            // Right and bottom edges of the totals box. Its top edge is the grid's bottom line at
            // y 90, and the rules at 65 and 40 split it into three rows.
            cb.MoveTo(650, 15);
            cb.LineTo(830, 15);
            cb.LineTo(830, 90);

            cb.MoveTo(650, 65);
            cb.LineTo(830, 65);

            cb.MoveTo(650, 40);
            cb.LineTo(830, 40);

            cb.Stroke();
            cb.RestoreState();

            ct = new ColumnText(cb);
            // The footer message from extraSettings is printed in 8-point accent text in the
            // lower-left area, x 10 to 500 and y 15 to 60. Text beyond that box is not drawn.
            Phrase myText8 = new Phrase(extraSettings.FooterMessage, FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, cl));
            ct.SetSimpleColumn(myText8, 10, 15, 500, 60, 8, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Writes the current record's variable header values over the background: the invoice and
        /// delivery address blocks, the document number, the date and the page number. Address
        /// lines are collected only when non-empty and joined with carriage returns, so missing
        /// fields leave no blank lines. Because everything is drawn on the direct content,
        /// generateReportData calls this again on every continuation page.
        /// </summary>
        void AddHeader()
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            ColumnText ct = new ColumnText(cb);

            List<string> invLines = new List<string>();

            PDFBase.Address address = _reportItems[CurrentRecord].InvoiceAddress;

            // The invoice block starts with the account number and name, followed by the address
            // lines and postcode in that order.
            if (!String.IsNullOrEmpty(_reportItems[CurrentRecord].AccountNo)) invLines.Add(_reportItems[CurrentRecord].AccountNo);
            if (!String.IsNullOrEmpty(_reportItems[CurrentRecord].AccountName)) invLines.Add(_reportItems[CurrentRecord].AccountName);
            if (!String.IsNullOrEmpty(address.Address1)) invLines.Add(address.Address1);
            if (!String.IsNullOrEmpty(address.Address2)) invLines.Add(address.Address2);
            if (!String.IsNullOrEmpty(address.Address3)) invLines.Add(address.Address3);
            if (!String.IsNullOrEmpty(address.Address4)) invLines.Add(address.Address4);
            if (!String.IsNullOrEmpty(address.Address5)) invLines.Add(address.Address5);
            if (!String.IsNullOrEmpty(address.Postcode)) invLines.Add(address.Postcode);
            string invAddress = String.Join("\r", invLines.ToArray());


            ct = new ColumnText(cb);
            Phrase myText9 = new Phrase(invAddress, TableDataFontLarger);
            // Placed inside the invoice address box below its coloured band. ColumnText leaves out
            // lines that do not fit between y 370 and 480.
            ct.SetSimpleColumn(myText9, 59, 370, 314, 480, 12, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            List<string> delLines = new List<string>();

            PDFBase.Address delAddress2 = _reportItems[CurrentRecord].DeliveryAddress;

            // The delivery block starts with the address's own Name rather than with an account
            // field.
            if (!String.IsNullOrEmpty(delAddress2.Name)) delLines.Add(delAddress2.Name);
            if (!String.IsNullOrEmpty(delAddress2.Address1)) delLines.Add(delAddress2.Address1);
            if (!String.IsNullOrEmpty(delAddress2.Address2)) delLines.Add(delAddress2.Address2);
            if (!String.IsNullOrEmpty(delAddress2.Address3)) delLines.Add(delAddress2.Address3);
            if (!String.IsNullOrEmpty(delAddress2.Address4)) delLines.Add(delAddress2.Address4);
            if (!String.IsNullOrEmpty(delAddress2.Address5)) delLines.Add(delAddress2.Address5);
            if (!String.IsNullOrEmpty(delAddress2.Postcode)) delLines.Add(delAddress2.Postcode);
            string delAddress = String.Join("\r", delLines.ToArray());


            ct = new ColumnText(cb);
            Phrase myText10 = new Phrase(delAddress, TableDataFontLarger);
            ct.SetSimpleColumn(myText10, 458, 370, 668, 480, 12, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger), 680, 545, 750, 560, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // Uses the fixed dd-MM-yyyy pattern, so the day-month order does not depend on the
            // current culture.
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFontLarger), 680, 530, 750, 545, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // PageNumber is the document's running page count, and nothing in generateReportData
            // resets it. The printed number therefore counts pages across all records in the PDF,
            // with one added before printing.
            Phrase myText13 = new Phrase(String.Format("{0}", PDFDocument.PageNumber + 1), TableDataFontLarger);
            ct.SetSimpleColumn(myText13, 680, 515, 730, 530, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Adds the optional message panels for the current record. A reason box goes at the top
        /// right when CreditReason is set. Near the bottom left it writes a services-period panel
        /// or the contract header message, and the invoice run message goes in that same area.
        /// WriteSelectedRows places each table at an absolute position, where the y value is the
        /// table's top edge.
        /// </summary>
        void AddMessageBoxes()
        {
            if (!String.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
            {
                PdfContentByte cb = pdfWrite.DirectContent;

                // The label depends on CreditNote, but the text shown is CreditReason in both
                // cases. The box is 160 points wide from x 680, the same x as the document number
                // values.
                PdfPTable table6 = PDFBase.CreateTable(new float[1], 2.0f, 0.0f, "none");
                table6.SetTotalWidth(new float[] { 160.0f });
                if (_reportItems[CurrentRecord].CreditNote)
                {
                    table6.AddCell(new Phrase("Credit Reason", FontFactory.GetFont("Helvetica-Bold", 9, Font.NORMAL, cl)));
                    table6.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, TableDataFontLarger));
                }
                else
                {
                    table6.AddCell(new Phrase("Address Message", FontFactory.GetFont("Helvetica-Bold", 9, Font.NORMAL, cl)));
                    table6.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, TableDataFontLarger));
                }

                // WriteSelectedRows(0, 3, ...) asks for rows 0 to 2. iText stops at the table's
                // real row count, so both rows of this one-column table are drawn, downward from y
                // 500.
                table6.WriteSelectedRows(0, 3, 680, 500, cb);
            }

            // The services panel appears only for advance invoices that are not credit notes.
            // Every other record falls through to the plain header message below, when one is set.
            if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Advance && !_reportItems[CurrentRecord].CreditNote)
            {
                PdfContentByte cb2 = pdfWrite.DirectContent;

                PdfPTable tableLeftInner = PDFBase.CreateTable(new float[1], 5.0f, 0.0f, "none");
                tableLeftInner.SetTotalWidth(new float[] { 300.0f });

                PdfPCell leftInnerCell1 = new PdfPCell();
                leftInnerCell1.BorderWidth = 0f;

                // The inner two-column table pairs each label with its value in 150-point columns,
                // inside a single cell of the 300-point outer table.
                PdfPTable leftInnerTable = PDFBase.CreateTable(new float[2], 3.0f, 0.0f, "none");
                leftInnerTable.SetTotalWidth(new float[] { 150.0f, 150.0f });

                leftInnerTable.AddCell(new Phrase("Charges for services to:", DataFont));

                leftInnerTable.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, DataFontLarger));

                leftInnerTable.AddCell(new Phrase("For the period from:", DataFont));
                // FromDate and ToDate use ToShortDateString, so unlike the header date their
                // format follows the current culture.
                leftInnerTable.AddCell(new Phrase(String.Format("{0} to {1}", _reportItems[CurrentRecord].FromDate.ToShortDateString(), _reportItems[CurrentRecord].ToDate.ToShortDateString()), DataFontLarger));
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    leftInnerTable.AddCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.GREEN)));
                }

                leftInnerCell1.AddElement(leftInnerTable);

                tableLeftInner.AddCell(leftInnerCell1);
                // Written downward from y 90, the top edge of the totals area, below the item
                // grid.
                tableLeftInner.WriteSelectedRows(0, 3, 15, 90, cb2);
            }

            else if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                PdfContentByte cb2 = pdfWrite.DirectContent;

                PdfPTable contractInnerTable = PDFBase.CreateTable(new float[1], 5.0f, 0.0f, "none");
                contractInnerTable.SetTotalWidth(new float[] { 400.0f });

                contractInnerTable.AddCell(new Phrase(extraSettings.ContractServicesHeaderMessage, DataFontLarger));
                contractInnerTable.WriteSelectedRows(0, 3, 15, 90, cb2);
            }

            // The invoice run message goes in a 500-point-wide table written at the same origin, x
            // 15 and y 90.
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                PdfContentByte cb2 = pdfWrite.DirectContent;

                PdfPTable tableLeftInner = PDFBase.CreateTable(new float[1], 5.0f, 0.0f, "none");
                tableLeftInner.SetTotalWidth(new float[] { 500.0f });

                tableLeftInner.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, DataFontLarger));
                tableLeftInner.WriteSelectedRows(0, 3, 15, 90, cb2);
            }

            // The only element this page set-up adds to the document's flowing content; everything
            // in AddBackground, AddHeader and the panels above is drawn at fixed coordinates.
            PDFDocument.Add(new Phrase(" ", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Chooses the row layout. Credit notes use AddCreditNoteRows whatever their invoice type.
        /// Other records use the contract advance or arrears layouts, and arrears records with
        /// ItemGroupType 'C' use the consolidated one. Any other invoice type matches no case and
        /// draws no rows.
        /// </summary>
        void AddDataRows(int from, int to)
        {
            if (_reportItems[CurrentRecord].CreditNote)
            {
                AddCreditNoteRows(from, to);
            }
            else
            {
                switch (_reportItems[CurrentRecord].InvType)
                {
                    case InvoiceType.ContractAdvance:
                        AddContractAdvanceRows(from, to);
                        break;

                    case InvoiceType.Arrears:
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
        /// Appends the current record's ticket pages, driven by its TicketDetails list.
        /// </summary>
        void AddTickets()
        {
            GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// Routes each ticket by EventTypeId: 3 goes to GenerateSkipTicket and 4 to
        /// GenerateMaterialTicket. 6 goes to GenerateTonnageTicket only when the ticket has
        /// ExternalSupplier set. Other values draw no ticket body. Whatever the type, the ticket's
        /// associated images follow when that list is not null.
        /// </summary>
        void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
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
                else if (data[i].EventTypeId == 6)
                {
                    // A type 6 ticket without ExternalSupplier produces no ticket body here; only
                    // its images, if any, are added.
                    if (data[i].ExternalSupplier)
                    {
                        GenerateTonnageTicket(data[i].WeighbridgeTicket);
                        // GenerateTonnageTicket does not start a new page itself, so this call
                        // separates its output from what follows.
                        PDFDocument.NewPage();
                    }
                }

                // A one-column table with one image per row. It is created for every ticket but
                // added to the document only when AssociatedImages is not null.
                PdfPTable imageTable = PDFBase.CreateTable(new float[] { 100f }, 10f, 0f, "none");
                if (data[i].AssociatedImages != null)
                {
                    foreach (System.Drawing.Image image in data[i].AssociatedImages)
                    {
                        imageTable.AddCell(Image.GetInstance(image, BaseColor.RED));
                    }
                    PDFDocument.Add(imageTable);
                    // A page break follows the images, so the next ticket starts on a new page.
                    PDFDocument.NewPage();
                }
            }
        }

        /// <summary>
        /// Adds a weighbridge ticket to the flowing content. It contains the optional generic
        /// header, a row with vehicle, driver, ticket number and date, the account and delivery
        /// addresses, an item table with weights and prices, and two signature boxes. Any exception
        /// is caught and dropped, so a failure part way leaves whatever was already added and the
        /// caller carries on.
        /// </summary>
        void GenerateTonnageTicket(WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {
            try
            {
                AddTicketGenericHeader();

                PDFDocument.Add(new Paragraph(" "));

                // CreateTable receives the relative widths and SetWidths repeats them, so the four
                // equal columns each take a quarter of the table width.
                PdfPTable innertable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                Font dataFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);

                #region docket
                // TableDataFontBold follows the same base size as the invoice rows, while the item
                // cells below use dataFont, which is fixed at 8 points.
                innertable.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                innertable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                innertable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                innertable.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));
                PDFDocument.Add(innertable);
                PDFDocument.Add(new Paragraph(" "));

                innertable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 50f, 50f });
                innertable.AddCell(new Phrase("Account Address:", TableDataFontBold));
                innertable.AddCell(new Phrase("Delivery Address:", TableDataFontBold));

                // Address lines are joined with newlines whether or not they are empty, so a blank
                // field leaves a blank line in the cell, unlike in AddHeader.
                innertable.AddCell(
                    new Phrase(
                    string.Format(
                    "{0}\n{1}\n{2}\n{3}\n{4}",
                    ticket.AccountName,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressPostcode), TableDataFont));
                innertable.AddCell(
                    new Phrase(
                    string.Format(
                    "{0}\n{1}\n{2}\n{3}\n{4}",
                    ticket.DeliveryAddressName,
                    ticket.DeliveryAddressLine1,
                    ticket.DeliveryAddressLine2,
                    ticket.DeliveryAddressLine3,
                    ticket.DeliveryAddressPostcode), TableDataFont));
                PDFDocument.Add(innertable);
                PDFDocument.Add(new Paragraph(" "));

                // Nine equal columns, matching the nine heading cells and the nine cells added per
                // item, so each item fills exactly one row.
                innertable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f });
                Font fontBold = TableDataFontBold;
                innertable.AddCell(new Paragraph("Product", fontBold));
                innertable.AddCell(new Paragraph("Unit", fontBold));
                innertable.AddCell(new Paragraph("Container", fontBold));
                innertable.AddCell(new Paragraph("Qty", fontBold));
                innertable.AddCell(new Paragraph("Tare", fontBold));
                innertable.AddCell(new Paragraph("Gross", fontBold));
                innertable.AddCell(new Paragraph("Nett", fontBold));
                innertable.AddCell(new Paragraph("PPU", fontBold));
                innertable.AddCell(new Paragraph("Nett Total", fontBold));

                foreach (var item in ticket.Items)
                {
                    innertable.AddCell(new Paragraph(item.Product, dataFont));
                    innertable.AddCell(new Paragraph(item.Unit, dataFont));
                    innertable.AddCell(new Paragraph(item.Container, dataFont));
                    // Quantity and weights are converted with ToString, while PPU and Net are
                    // passed in as they are.
                    innertable.AddCell(new Paragraph(item.Qty.ToString(), dataFont));
                    innertable.AddCell(new Paragraph(item.WeightTare.ToString(), dataFont));
                    innertable.AddCell(new Paragraph(item.WeightGross.ToString(), dataFont));
                    innertable.AddCell(new Paragraph(item.WeightNett.ToString(), dataFont));
                    innertable.AddCell(new Paragraph(item.PPU, dataFont));
                    innertable.AddCell(new Paragraph(item.Net, dataFont));
                }
                PDFDocument.Add(innertable);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                innertable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 50f, 50f });
                innertable.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                innertable.AddCell(new Phrase("Driver Signature: ", TableDataFont));

                // Set after the two label cells, so only the signature cells that follow are 100
                // points high. An empty phrase keeps the row complete when a signature is absent.
                innertable.DefaultCell.FixedHeight = 100;

                if (ticket.OperatorSignature != null)
                {
                    // This Image.GetInstance overload re-encodes the signature image in GIF format
                    // before placing it in the cell.
                    innertable.AddCell(Image.GetInstance(ticket.OperatorSignature, ImageFormat.Gif));
                }
                else
                {
                    innertable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    innertable.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    innertable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(innertable);
                #endregion docket
            }
            catch (Exception ex)
            {
                string erro = ex.Message;
            }
        }

        /// <summary>
        /// Adds a material transaction ticket: the header, a four-column block of ticket facts, the
        /// account and delivery addresses, an item table and four signature boxes, then a new page.
        /// Unlike the other ticket methods, it rethrows any exception. A failure therefore leaves
        /// GeneratePDF before the document is closed, and no further tickets or records are drawn.
        /// </summary>
        void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                Font fontSmallNormal = TableDataFont;
                Font fontSmallBold = TableDataFontBold;

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable innertable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                innertable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, fontSmallBold));
                innertable.AddCell(new Phrase("Order No: " + ticket.OrderNo, fontSmallBold));
                innertable.AddCell(new Phrase("Date: " + ticket.Date, fontSmallBold));
                // Each group of four cells fills one row of the four-column table.
                innertable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), fontSmallBold));

                innertable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // ParkingTicket is text. Empty reads as No; otherwise Convert.ToBoolean must parse
                // it as True or False in any letter case. Anything else throws a FormatException,
                // which the catch rethrows.
                innertable.AddCell(new Phrase("Parking Ticket: " + (string.IsNullOrEmpty(ticket.ParkingTicket) ? "No" : (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No")), fontSmallNormal));
                // ParkingTicketValue is parsed with Convert.ToDecimal in the current culture, with
                // empty meaning 0. It is shown in the culture's currency format, e.g. 12.5 prints
                // as £12.50 under en-GB.
                innertable.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0m : Convert.ToDecimal(ticket.ParkingTicketValue))), fontSmallNormal));
                innertable.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), fontSmallNormal));
                innertable.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, fontSmallNormal));

                innertable.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, fontSmallNormal));
                innertable.AddCell(new Paragraph("Driver: " + ticket.Driver, fontSmallNormal));

                // The tip ticket pair is shown only when it differs from the ticket's own number.
                // Otherwise two blank cells keep the row at four cells.
                if (!String.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    innertable.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, fontSmallNormal));
                    innertable.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, fontSmallNormal));
                }
                else
                {
                    innertable.AddCell(new Paragraph(" ", fontSmallNormal));
                    innertable.AddCell(new Paragraph(" ", fontSmallNormal));
                }

                // The notes cell is added alone, so its row is completed with blank cells.
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    innertable.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, fontSmallNormal));
                    innertable.CompleteRow();
                }

                PDFDocument.Add(innertable);
                PDFDocument.Add(new Paragraph(" "));

                innertable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 50f, 50f });
                innertable.AddCell(new Phrase("Account Address:", fontSmallBold));
                innertable.AddCell(new Phrase("Delivery Address:", fontSmallBold));

                // Six lines for the account and seven for the delivery address, joined by newlines
                // even when some are empty.
                innertable.AddCell(
                    new Phrase(
                    string.Format(
                    "{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode), fontSmallNormal));
                innertable.AddCell(
                    new Phrase(
                    string.Format(
                    "{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo,
                    ticket.AddressName,
                    ticket.AddressLine1,
                    ticket.AddressLine2,
                    ticket.AddressLine3,
                    ticket.AddressLine4,
                    ticket.AddressPostcode), fontSmallNormal));
                PDFDocument.Add(innertable);
                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                // Relative widths 15, 5, 10, 10, 10 and 10 sum to 60, so the product column takes
                // a quarter of the width and the SIC column a twelfth.
                innertable = PDFBase.CreateTable(new float[] { 15, 5, 10, 10, 10, 10 }, 4, 0, "none");
                innertable.AddCell(new Paragraph("Product", fontSmallBold));
                innertable.AddCell(new Paragraph("SIC", fontSmallBold));
                innertable.AddCell(new Paragraph("EWC", fontSmallBold));
                innertable.AddCell(new Paragraph("Unit", fontSmallBold));
                innertable.AddCell(new Paragraph("Outlet", fontSmallBold));
                innertable.AddCell(new Paragraph("Qty", fontSmallBold));

                foreach (var item in ticket.TransactionItems.Select(x => x))
                {
                    innertable.AddCell(new Paragraph(item.Product, fontSmallNormal));
                    innertable.AddCell(new Paragraph(item.SicCode, fontSmallNormal));
                    innertable.AddCell(new Paragraph(item.EwcCode, fontSmallNormal));
                    innertable.AddCell(new Paragraph(item.UnitofSale, fontSmallNormal));
                    innertable.AddCell(new Paragraph(item.Outlet, fontSmallNormal));
                    innertable.AddCell(new Paragraph(item.Quantity.ToString(), fontSmallNormal));
                }

                PDFDocument.Add(innertable);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                innertable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 50f, 50f });
                // Signatures come in pairs: a label row, then an image row with an empty phrase
                // wherever a signature is absent. The first pair is for the from side and the
                // second for the to side.
                innertable.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, fontSmallNormal));
                innertable.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, fontSmallNormal));
                if (ticket.FromOtherSignature != null)
                {
                    innertable.AddCell(Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    innertable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    innertable.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    innertable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                innertable.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, fontSmallNormal));
                innertable.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, fontSmallNormal));
                if (ticket.ToOtherSignature != null)
                {
                    innertable.AddCell(Image.GetInstance(ticket.ToOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    innertable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.ToEmployeeSigniture != null)
                {
                    innertable.AddCell(Image.GetInstance(ticket.ToEmployeeSigniture, ImageFormat.Gif));
                }
                else
                {
                    innertable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(innertable);

                // This ticket ends with its own page break, separate from the one GenerateTickets
                // adds after any images.
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                string erro = ex.Message;
                throw ex;
            }
        }

        /// <summary>
        /// Adds a skip transaction ticket as a series of four-column tables separated by blank
        /// paragraphs. These are followed by addresses, vehicle and licence details, signature and
        /// photo boxes, a page break and an optional weighbridge ticket. Details not found in the
        /// items fall back to empty strings or the ticket's own fields. A failure is caught, its
        /// message dropped and a new page started, so the next ticket still begins on its own page.
        /// </summary>
        void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                string product = "";
                string productCode = "";
                string activityTypeDescription = "";

                // The product shown is the first item whose trimmed ActivityType is "K". When no
                // item matches, the type and product print with empty values, e.g. "Product: () ".
                TransactionSkipReportHelper.TransactionItemOut productData = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (productData != null)
                {
                    productCode = productData.Product;
                    product = productData.ProductDescription;
                    activityTypeDescription = productData.UnitofSaleDescription;
                }

                PdfPTable innertable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                innertable.AddCell(new Phrase("Type: " + activityTypeDescription, TableDataFontBold));
                innertable.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                innertable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                innertable.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(innertable);
                PDFDocument.Add(new Paragraph(" "));

                Font dataFont = TableDataFont;

                innertable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                innertable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), dataFont));
                innertable.AddCell(new Phrase("Date: " + ticket.Date, dataFont));
                innertable.AddCell(new Phrase("Product: (" + productCode + ") " + product, dataFont));
                innertable.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, dataFont));
                PDFDocument.Add(innertable);

                PDFDocument.Add(new Paragraph(" "));

                innertable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                innertable.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, dataFont));
                innertable.AddCell(new Phrase("Time Start: " + ticket.TimeStart, dataFont));
                innertable.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, dataFont));
                innertable.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, dataFont));
                PDFDocument.Add(innertable);

                PDFDocument.Add(new Paragraph(" "));

                // Waiting time is detected by an item whose trimmed Product is "WAITING TIME". Its
                // PaymentTotal is converted with Convert.ToDecimal and shown with two decimals,
                // and 0.00 is shown when there is no such item.
                TransactionSkipReportHelper.TransactionItemOut waitingTimeData = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");
                innertable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                innertable.AddCell(new Phrase("Waiting Time: " + (waitingTimeData == null ? "No" : "Yes"), dataFont));
                innertable.AddCell(new Phrase("Waiting Time Charge: " + (waitingTimeData == null ? 0m : Convert.ToDecimal(waitingTimeData.PaymentTotal)).ToString("0.00"), dataFont));
                innertable.AddCell(new Phrase("Waste Type Code/Confirmed:", dataFont));
                innertable.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, dataFont));
                PDFDocument.Add(innertable);

                PDFDocument.Add(new Paragraph(" "));
                innertable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                innertable.AddCell(new Phrase("Parking Ticket: " + (string.IsNullOrEmpty(ticket.ParkingTicket) ? "No" : (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No")), dataFont));
                innertable.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0m : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), dataFont));
                innertable.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), dataFont));
                innertable.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, dataFont));
                PDFDocument.Add(innertable);
                PDFDocument.Add(new Paragraph(" "));

                // Skip numbers come from the first item only. The row is left out when there are
                // no items or both numbers are empty.
                string skipColNo = "";
                string skipDelNo = "";
                if (ticket.TransactionItems.Count > 0)
                {
                    skipColNo = ticket.TransactionItems[0].SkipCollectedNo;
                    skipDelNo = ticket.TransactionItems[0].SkipDeliveredNo;
                }

                if (!string.IsNullOrEmpty(skipColNo) || !string.IsNullOrEmpty(skipDelNo))
                {
                    innertable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    innertable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    innertable.AddCell(new Phrase("Skip Col No: " + skipColNo, dataFont));
                    innertable.AddCell(new Phrase("Skip Del No: " + skipDelNo, dataFont));
                    innertable.AddCell(new Phrase("", dataFont));
                    innertable.AddCell(new Phrase("", dataFont));
                    PDFDocument.Add(innertable);
                    PDFDocument.Add(new Paragraph(" "));
                }

                innertable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // Gross and tare tallies fill the first row with two blank cells, and the weights
                // fill the second row with one blank, keeping both rows at four cells.
                innertable.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, dataFont));
                innertable.AddCell(new Phrase("Tally 2: " + ticket.TareTally, dataFont));
                innertable.AddCell(new Phrase("", dataFont));
                innertable.AddCell(new Phrase("", dataFont));
                innertable.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight, dataFont));
                innertable.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight, dataFont));
                innertable.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight, dataFont));
                innertable.AddCell(new Phrase("", dataFont));
                PDFDocument.Add(innertable);
                PDFDocument.Add(new Paragraph(" "));

                innertable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                innertable.AddCell(new Phrase("SIC Code: " + ticket.SicCode, dataFont));
                // The EWC code comes from the first item, and the ticket-level code is used only
                // when there are no items.
                string ewcCode = "";
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewcCode = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewcCode = ticket.EwcCode;
                }
                innertable.AddCell(new Phrase("EWC Code: " + ewcCode, dataFont));
                // With Colspan 2, the disposal-site cell fills the last two columns, completing
                // the four-column row after the SIC and EWC cells.
                innertable.DefaultCell.Colspan = 2;
                innertable.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, dataFont));
                PDFDocument.Add(innertable);
                PDFDocument.Add(new Paragraph(" "));

                // A fixed declaration sentence in a one-column table, printed on every skip
                // ticket.
                innertable = PDFBase.CreateTable(new float[] { 100f }, 4f, 0f, "none");
                innertable.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", dataFont));
                PDFDocument.Add(innertable);
                PDFDocument.Add(new Paragraph(" "));

                innertable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 50f, 50f });
                innertable.AddCell(new Phrase("Account Address:", TableDataFontBold));
                innertable.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                innertable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), TableDataFont));
                innertable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), TableDataFont));
                PDFDocument.Add(innertable);
                PDFDocument.Add(new Paragraph(" "));
                // Vehicle, driver and licence number each take a full row of a one-column table.
                innertable = PDFBase.CreateTable(new float[] { 100f }, 4f, 0f, "none");
                innertable.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, dataFont));
                innertable.AddCell(new Paragraph("Driver: " + ticket.Driver, dataFont));
                innertable.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + ticket.TipOutletWasteCode, dataFont));
                PDFDocument.Add(innertable);
                PDFDocument.Add(new Paragraph(" "));
                innertable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 50f, 50f });
                innertable.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                innertable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                if (ticket.FromOtherSignature != null)
                {
                    innertable.AddCell(Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    innertable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    innertable.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    innertable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(innertable);
                PDFDocument.Add(new Paragraph(" "));

                // The photo table is filled here and added to the document before the new page
                // below.
                innertable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                innertable.SetWidths(new float[] { 50f, 50f });
                innertable.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                innertable.AddCell(new Phrase("Photo 2: ", TableDataFontBold));
                // An empty phrase takes the place of an absent photo, so the row keeps two cells.
                if (ticket.Photo1 != null)
                {
                    innertable.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    innertable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.Photo2 != null)
                {
                    innertable.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    innertable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(innertable);

                // The ticket page ends before any weighbridge ticket, which then gets its own
                // page.
                PDFDocument.NewPage();

                // The weighbridge ticket is added only when it exists and its items' NetValue
                // total is above zero; items worth 0 and 0, for example, add nothing.
                if (ticket.WeighbridgeTicket != null && ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                {
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                string erro = ex.Message;

                // Starts a new page after a failure, so partial content from this ticket does not
                // share a page with the next one.
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Prints a fixed contact block in bold at the top of a ticket, but only when
        /// PageFormatType differs from the FormatType enum's default value.
        /// </summary>
        void AddTicketGenericHeader()
        {
            if (PageFormatType != default(FormatType))
            {
                PDFDocument.Add(new Phrase("HARTWELL LTD.\r\nTelephone 01632 960003\r\nFacsimile 01632 960004", TableDataFontBold));
            }
        }

        /// <summary>
        /// Draws the per-page footer for the current record: the totals column only when
        /// includeFooterTotals is true, then the footer image and a short fixed text near the
        /// bottom. All three go on the direct content of the current page, so this must run before
        /// the page is ended.
        /// </summary>
        void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            string vatCode = _reportItems[CurrentRecord].VatCode;
            string vatRate = _reportItems[CurrentRecord].VatRate.ToString();

            if (includeFooterTotals)
            {
                // One column, 80 points wide, written from x 740 and y 90. Each cell is fixed at
                // 25 points, so Nett, Vat and Total land in the bands 90–65, 65–40 and 40–15,
                // beside the labels drawn by AddBackground.
                PdfPTable table = PDFBase.CreateTable(new float[] { 1.0f }, 5.0f, 0.0f, "black");
                table.SetTotalWidth(new float[] { 80f });

                table.DefaultCell.FixedHeight = 25.0f;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // Amounts use the current culture's currency format, e.g. 1234.5 prints as
                // £1,234.50 under en-GB.
                table.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
                vatRate = vatRate.Replace(".000", "");
                table.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));
                table.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Total), TableDataFontLarger));
                // Requesting rows 0 to 3 covers the three amount rows, since iText stops at the
                // table's real row count.
                table.WriteSelectedRows(0, 4, 740, 90, cb);
            }

            // fi is null when no footer image was loaded, and the image is then left out. The same
            // image object is repositioned and added on every page. ScaleToFit keeps its aspect
            // ratio within 50 by 100 points.
            if (fi != null)
            {
                fi.SetAbsolutePosition(590, 30);
                fi.ScaleToFit(50f, 100f);
                cb.AddImage(fi);
            }

            ColumnText ct = new ColumnText(cb);
            Phrase myText8 = new Phrase("FM20748", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(myText8, 596, 17, 650, 27, 10, iTextSharp.text.Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Builds one table row per product, from through to minus one, using the same ten columns
        /// as the invoice layouts, and writes the table at the top-left corner of the grid (12,
        /// 358). The description cell puts the credited document's id before the product name, e.g.
        /// "Re Inv: 1045 - Skip Hire" when CreditingDocumentId is 1045. No notes rows are added
        /// here.
        /// </summary>
        void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            // CreateTable is given ten columns (new float[10]). SetTotalWidth then fixes their
            // widths in points, 818 in total, matching the ruled grid in AddBackground.
            PdfPTable table = PDFBase.CreateTable(new float[10], 2f, 0f, "none");
            table.SetTotalWidth(new float[] { 92f, 100f, 106f, 53f, 180f, 55f, 52f, 48f, 50f, 82f });
            // A fixed height of 0 lets each row take the height its text needs.
            table.DefaultCell.FixedHeight = 0f;
            Font fntSmall = TableDataFont;

            for (int i = from; i < to; i++)
            {
                PDFInvoiceItem.Product line = _sortedProducts[i];

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The ticket column prefers the associated ticket numbers joined with ", " (e.g.
                // "101, 102"), then the weighbridge batch ticket number, then the line's own
                // TicketNo.
                string associatedTicketNos = line.AssociatedTicketNos != null ? String.Join(", ", line.AssociatedTicketNos.Select(a => a.Value).ToArray()) : "";
                string ticketNo = !String.IsNullOrEmpty(associatedTicketNos) ? associatedTicketNos : (!String.IsNullOrEmpty(line.WeighbridgeBatchTicketNo) ? line.WeighbridgeBatchTicketNo : line.TicketNo);
                // KG is only relabelled as Tonnes; Qty and UnitPrice are printed unchanged.
                string unit = line.Unit == "KG" ? "Tonnes" : line.Unit;
                table.AddCell(new Phrase(line.OrderNo, fntSmall));
                // The line's own customer order number takes priority over the record-level one
                // when it is set.
                table.AddCell(new Phrase(!String.IsNullOrEmpty(line.ItemCustomerOrderNo) ? line.ItemCustomerOrderNo : line.CustomerOrderNo, fntSmall));
                table.AddCell(new Phrase(ticketNo, fntSmall));
                table.AddCell(new Phrase(String.Format("{0:dd-MM-yyyy}", line.Date), fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("Re Inv: " + _reportItems[CurrentRecord].CreditingDocumentId + " - " + line.ProductName, fntSmall));
                // DefaultCell alignment is changed before each group of cells, because AddCell
                // copies the default cell's settings at the time of each call.
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(line.Qty.ToString(), fntSmall));
                // F2 prints the VAT rate with two decimals, e.g. 20 as 20.00.
                table.AddCell(new Phrase(line.VatRate.ToString("F2"), fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(unit, fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(String.Format("{0:C}", line.UnitPrice), fntSmall));
                table.AddCell(new Phrase(String.Format("{0:C}", line.Net), fntSmall));
            }

            // The row count requested is two more than the number of products written. iText stops
            // at the rows that exist, so every row is written downward from y 358.
            table.WriteSelectedRows(0, (to - from) + 2, 12, 358, cb);
        }

        /// <summary>
        /// Uses the same ten-column row layout as AddCreditNoteRows but shows the plain product
        /// name. After any product with InvoiceNotes it adds a full-width notes row. These extra
        /// rows are why generateReportData counts such products twice when filling a page.
        /// </summary>
        void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            PdfPTable table = PDFBase.CreateTable(new float[10], 2f, 0f, "none");
            table.SetTotalWidth(new float[] { 92f, 100f, 106f, 53f, 180f, 55f, 52f, 48f, 50f, 82f });
            table.DefaultCell.FixedHeight = 0f;
            Font fntSmall = TableDataFont;

            // numRows starts one above the product count and grows by one per notes row, so it
            // never falls below the rows in the table; e.g. 5 products with 2 notes give 8 for 7
            // rows.
            int numRows = (to - from) + 1;
            for (int i = from; i < to; i++)
            {
                PDFInvoiceItem.Product line = _sortedProducts[i];

                string associatedTicketNos = line.AssociatedTicketNos != null ? String.Join(", ", line.AssociatedTicketNos.Select(a => a.Value).ToArray()) : "";
                string ticketNo = !String.IsNullOrEmpty(associatedTicketNos) ? associatedTicketNos : (!String.IsNullOrEmpty(line.WeighbridgeBatchTicketNo) ? line.WeighbridgeBatchTicketNo : line.TicketNo);
                string unit = line.Unit == "KG" ? "Tonnes" : line.Unit;

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(line.OrderNo, fntSmall));
                table.AddCell(new Phrase(!String.IsNullOrEmpty(line.ItemCustomerOrderNo) ? line.ItemCustomerOrderNo : line.CustomerOrderNo, fntSmall));
                table.AddCell(new Phrase(ticketNo, fntSmall));
                table.AddCell(new Phrase(String.Format("{0:dd-MM-yyyy}", line.Date), fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(line.ProductName, fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(line.Qty.ToString(), fntSmall));
                table.AddCell(new Phrase(line.VatRate.ToString("F2"), fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(unit, fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(String.Format("{0:C}", line.UnitPrice), fntSmall));
                table.AddCell(new Phrase(String.Format("{0:C}", line.Net), fntSmall));

                if (!String.IsNullOrEmpty(line.InvoiceNotes))
                {
                    // The notes cell spans all ten columns, with a white background and a thin
                    // border in the accent colour. The defaults are restored afterwards so the
                    // next product's cells are plain. BorderColor stays at the accent colour,
                    // which does not show while BorderWidth is 0.
                    table.DefaultCell.Colspan = 10;
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("white");
                    table.DefaultCell.BorderWidth = 0.2f;
                    table.DefaultCell.BorderColor = (cl);
                    table.AddCell(new Phrase(line.InvoiceNotes, fntSmall));
                    table.DefaultCell.Colspan = 1;
                    table.DefaultCell.BackgroundColor = null;
                    table.DefaultCell.BorderWidth = 00;

                    numRows++;
                }
            }

            table.WriteSelectedRows(0, numRows, 12, 358, cb);
        }

        /// <summary>
        /// Same row layout as AddContractAdvanceRows, chosen for arrears records with ItemGroupType
        /// 'C'. The site heading for these records comes from the header message that
        /// generateReportData sets, not from these rows.
        /// </summary>
        void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            PdfPTable table = PDFBase.CreateTable(new float[10], 2f, 0f, "none");
            table.SetTotalWidth(new float[] { 92f, 100f, 106f, 53f, 180f, 55f, 52f, 48f, 50f, 82f });
            table.DefaultCell.FixedHeight = 0f;
            Font fntSmall = TableDataFont;

            int numRows = (to - from) + 1;
            for (int i = from; i < to; i++)
            {
                PDFInvoiceItem.Product line = _sortedProducts[i];

                string associatedTicketNos = line.AssociatedTicketNos != null ? String.Join(", ", line.AssociatedTicketNos.Select(a => a.Value).ToArray()) : "";
                string ticketNo = !String.IsNullOrEmpty(associatedTicketNos) ? associatedTicketNos : (!String.IsNullOrEmpty(line.WeighbridgeBatchTicketNo) ? line.WeighbridgeBatchTicketNo : line.TicketNo);
                string unit = line.Unit == "KG" ? "Tonnes" : line.Unit;

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(line.OrderNo, fntSmall));
                table.AddCell(new Phrase(!String.IsNullOrEmpty(line.ItemCustomerOrderNo) ? line.ItemCustomerOrderNo : line.CustomerOrderNo, fntSmall));
                
                table.AddCell(new Phrase(ticketNo, fntSmall));
                table.AddCell(new Phrase(String.Format("{0:dd-MM-yyyy}", line.Date), fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(line.ProductName, fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(line.Qty.ToString(), fntSmall));
                table.AddCell(new Phrase(line.VatRate.ToString("F2"), fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(unit, fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(String.Format("{0:C}", line.UnitPrice), fntSmall));
                table.AddCell(new Phrase(String.Format("{0:C}", line.Net), fntSmall));

                if (!String.IsNullOrEmpty(line.InvoiceNotes))
                {
                    table.DefaultCell.Colspan = 10;
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("white");
                    table.DefaultCell.BorderWidth = 0.2f;
                    table.DefaultCell.BorderColor = (cl);
                    table.AddCell(new Phrase(line.InvoiceNotes, fntSmall));
                    table.DefaultCell.Colspan = 1;
                    table.DefaultCell.BackgroundColor = null;
                    table.DefaultCell.BorderWidth = 00;

                    numRows++;
                }
            }

            table.WriteSelectedRows(0, numRows, 12, 358, cb);
        }

        /// <summary>
        /// Row layout for arrears records that are neither consolidated nor credit notes. Its
        /// cells, notes rows and position match the other invoice row methods, so any change to the
        /// columns must be made in all of them and in the ruled grid of AddBackground.
        /// </summary>
        void AddArrearsRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            PdfPTable table = PDFBase.CreateTable(new float[10], 2f, 0f, "none");
            table.SetTotalWidth(new float[] { 92f, 100f, 106f, 53f, 180f, 55f, 52f, 48f, 50f, 82f });
            table.DefaultCell.FixedHeight = 0f;
            Font fntSmall = TableDataFont;

            int numRows = (to - from) + 1;
            for (int i = from; i < to; i++)
            {
                PDFInvoiceItem.Product line = _sortedProducts[i];

                string associatedTicketNos = line.AssociatedTicketNos != null ? String.Join(", ", line.AssociatedTicketNos.Select(a => a.Value).ToArray()) : "";
                string ticketNo = !String.IsNullOrEmpty(associatedTicketNos) ? associatedTicketNos : (!String.IsNullOrEmpty(line.WeighbridgeBatchTicketNo) ? line.WeighbridgeBatchTicketNo : line.TicketNo);
                string unit = line.Unit == "KG" ? "Tonnes" : line.Unit;

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(line.OrderNo, fntSmall));
                table.AddCell(new Phrase(!String.IsNullOrEmpty(line.ItemCustomerOrderNo) ? line.ItemCustomerOrderNo : line.CustomerOrderNo, fntSmall));
                table.AddCell(new Phrase(ticketNo, fntSmall));
                table.AddCell(new Phrase(String.Format("{0:dd-MM-yyyy}", line.Date), fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(line.ProductName, fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(line.Qty.ToString(), fntSmall));
                table.AddCell(new Phrase(line.VatRate.ToString("F2"), fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(unit, fntSmall));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(String.Format("{0:C}", line.UnitPrice), fntSmall));
                table.AddCell(new Phrase(String.Format("{0:C}", line.Net), fntSmall));

                if (!String.IsNullOrEmpty(line.InvoiceNotes))
                {
                    table.DefaultCell.Colspan = 10;
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("white");
                    table.DefaultCell.BorderWidth = 0.2f;
                    table.DefaultCell.BorderColor = (cl);
                    table.AddCell(new Phrase(line.InvoiceNotes, fntSmall));
                    table.DefaultCell.Colspan = 1;
                    table.DefaultCell.BackgroundColor = null;
                    table.DefaultCell.BorderWidth = 00;

                    numRows++;
                }
            }

            table.WriteSelectedRows(0, numRows, 12, 358, cb);
        }
    }
}
