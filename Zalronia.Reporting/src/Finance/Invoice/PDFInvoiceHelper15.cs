/*
 * Builds A4 invoice and credit-note PDFs with iTextSharp, with one or more pages per report item,
 * and can follow each item with ticket pages for the transactions behind it. GeneratePDF opens the
 * document, and GenerateReportData walks the items: for each one it splits the sorted products
 * into page-sized slices and draws the header, message boxes, product rows, background grid and
 * totals at fixed page coordinates on the writer's direct content. After an item's pages,
 * AddTickets hands its ticket details to GenerateTicketsV2, which picks a skip, material or
 * weighbridge layout by event type and adds those through the flowing document instead. Sender and
 * CurrentRecord are thread-static and read by most methods here, so GeneratePDF must set Sender
 * before drawing starts, and CurrentRecord must stay on the item being drawn. The finished PDF is
 * returned in the MemoryStream the constructor created.
 */
using FenbeNia;
using FenbeNia.Transactions;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static FenbeNia.WeighbridgeHelper;
using static FenbeNia.QuestionnaireHelper;
using System.Web;
using TransactionItemOut = FenbeNia.Transactions.TransactionSkipReportHelper.TransactionItemOut;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// PDFDocument, DocumentMemoryStream, _reportItems, CreateTable and the TableContent font
    /// values are used throughout but not declared in this class. The constructors create the
    /// document, stream and writer, and GeneratePDF then opens, fills and closes them.
    /// </summary>
    public class PDFInvoiceHelper15 : PDFInvoiceBase
    {
        /// <summary>
        /// [ThreadStatic] gives each thread its own Sender, so it must be set on the thread that
        /// generates the PDF, which GeneratePDF does before any drawing. The header image URLs,
        /// waste carrier number, permit number and VAT number printed on pages and tickets are all
        /// read from it.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Settings passed to GeneratePDF. GenerateReportData overwrites AddressPosition and
        /// ContractServicesHeaderMessage for consolidated arrears items and puts the saved values
        /// back at the start of each item. AddMessageBoxes reads the message, and AddBackground
        /// prints FooterMessage on every invoice page.
        /// </summary>
        private ExtraSettings extraSettings;
        [ThreadStatic]
        public static int CurrentRecord;
        /// <summary>
        /// Page counter for the current report item. It is set to 1 when an item starts and goes up
        /// by one for each further page of rows.
        /// </summary>
        public int pageNo = 1;
        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream. Everything placed at fixed
        /// coordinates goes through its DirectContent, which lies above the flowing content that
        /// PDFDocument.Add lays out, so the two kinds of output share a page without moving each
        /// other.
        /// </summary>
        public PdfWriter pdfWrite;
        /// <summary>
        /// Header image loaded once per GenerateReportData run from Sender.ImgHeaderUrl and reused
        /// on every invoice page. The methods that place it check it for null first, so a missing
        /// image leaves that area blank.
        /// </summary>
        Image hi;
        /// <summary>
        /// TableContentFontSize is not set here. These three fonts are one point below it, one
        /// point below it in bold, and one point above it, so changing that value changes every
        /// table that uses them.
        /// </summary>
        Font TableDataFont = FontFactory.GetFont("Helvetica", TableContentFontSize - 1, BaseColor.BLACK);
        Font TableDataFontBold = FontFactory.GetFont("Helvetica", TableContentFontSize - 1, Font.BOLD, BaseColor.BLACK);
        Font TableDataFontLarger = FontFactory.GetFont("Helvetica", TableContentFontSize + 1, BaseColor.BLACK);
        /// <summary>
        /// Blue fonts in the same colour as the blue field. The 7-point one is for the column
        /// titles in the grid band, and the 9-point ones are for the terms and title lines at the
        /// foot of each invoice page.
        /// </summary>
        Font blueHeaderFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, new BaseColor(4, 43, 135));
        Font blueFooterFont = FontFactory.GetFont("Helvetica", 9, Font.NORMAL, new BaseColor(4, 43, 135));
        Font blueFooterFontBold = FontFactory.GetFont("Helvetica", 9, Font.BOLD, new BaseColor(4, 43, 135));
        /// <summary>
        /// White bold fonts for text on the green header cells of the product and totals tables.
        /// </summary>
        Font whiteHeaderFont = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.WHITE);
        Font whiteHeaderFontSmaller = FontFactory.GetFont("Helvetica", 6, Font.BOLD, BaseColor.WHITE);
        /// <summary>
        /// Fonts for the message boxes, the totals values and the key and value rows of the lan
        /// ticket layouts, all one point below TableContentFontSize.
        /// </summary>
        Font TableQuestionnaireDataFont = FontFactory.GetFont("Helvetica", TableContentFontSize - 1, Font.NORMAL, BaseColor.BLACK);
        Font TableQuestionnaireDataFontBold = FontFactory.GetFont("Helvetica", TableContentFontSize - 1, Font.BOLD, BaseColor.BLACK);
        Font TableQuestionnaireInputDataFont = FontFactory.GetFont("Helvetica", TableContentFontSize -1, Font.ITALIC, BaseColor.BLACK);
        Font TableQuestionnaireYesNoDataFont = FontFactory.GetFont("Helvetica", TableContentFontSize - 1, Font.ITALIC, BaseColor.BLACK);
        /// <summary>
        /// Green strokes the grid outline and fills the header cells of the row and totals tables.
        /// Both colours are RGB values from 0 to 255.
        /// </summary>
        BaseColor green = new BaseColor(66, 190, 105);
        BaseColor blue = new BaseColor(4, 43, 135);
        /// <summary>
        /// Outlet code of the current item's first product in list order, or empty when it has
        /// none. It is set once per item and passed to AddHeader for every page of that item.
        /// </summary>
        string outlet = "";

        /// <summary>
        /// Creates an A4 document whose writer keeps its default CloseStream, so closing the
        /// document also closes DocumentMemoryStream.
        /// </summary>
        public PDFInvoiceHelper15(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom) 
        {
            // The Document constructor takes margins in the order left, right, top, bottom, so the
            // right and top arguments are swapped into that order here. A4 is about 595 by 842
            // points.
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();

            // GetInstance binds the writer to the document, so every later Add and NewPage on
            // PDFDocument is written into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The handler's page methods are empty, so the page frame comes from
            // GenerateReportData and not from page events.
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same as the four-argument constructor, except that closeWriterOpen is passed to the
        /// writer's CloseStream.
        /// </summary>
        public PDFInvoiceHelper15(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // With false, Document.Close leaves DocumentMemoryStream open so that GeneratePDF can
            // rewind it and the caller can read it. With true, the writer closes the stream on
            // Close, as with the first constructor.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Renders every report item into one PDF and returns the stream rewound to the start.
        /// Sender and CurrentRecord are kept per thread, so two instances generating at the same
        /// time on different threads keep their own values. The format argument is not read here.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format, bool? blnIncInternal)
        {
            //Set these fields;
            PDFBase.ReportTitle = reportTitle;
            // GenerateReportData indexes this list from 0 to Count - 1 through CurrentRecord. Each
            // entry becomes its own invoice or credit note in the same PDF.
            _reportItems = reportItems;
            // Sender has to be set before GenerateReportData runs, because that method reads
            // Sender.ImgHeaderUrl before the first item. A null sender stops the run with a
            // NullReferenceException.
            PDFInvoiceHelper15.Sender = sender;
            // Email is the only format for which GenerateReportData calls AddBackground, so
            // forcing it here gives every invoice page its frame, logo and terms.
            PDFBase.PageFormatType = FormatType.Email;
            extraSettings = _extraSettings;

            // Open must come before any Add or direct-content drawing, and Close must come after
            // the last one. Close writes the remaining PDF structure into DocumentMemoryStream.
            PDFDocument.Open();

            GenerateReportData(blnIncInternal);
            
            // After Close the document takes no more content. With the first constructor, the
            // writer has also closed DocumentMemoryStream at this point.
            PDFDocument.Close();

            try
            {
                // Rewinds the stream so that a reader starts at the first byte. If the writer has
                // already closed the stream, setting Position throws ObjectDisposedException,
                // which this catch ignores. A closed MemoryStream still gives up its bytes through
                // ToArray.
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            // Returns the stream created in the constructor, so the caller reads the same object
            // the writer filled.
            return DocumentMemoryStream;
        }

        /// <summary>
        /// These are static without [ThreadStatic], unlike Sender and CurrentRecord, so a change
        /// here is seen by every instance on every thread.
        /// </summary>
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        
        /// <summary>
        /// Page event handler attached to the writer in both constructors. OnStartPage and
        /// OnEndPage draw nothing, so headers and footers come from GenerateReportData.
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
            /// Writes text at an absolute point on the current page in Helvetica at fontSize. The
            /// left and top values give the start of the baseline, measured from the lower-left
            /// corner, and BeginText and EndText must enclose the text operators.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                // add a textblock to specified position
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                // CreateFont builds Helvetica with the Windows-1252 code page and false for
                // embedding, so the font is referenced by name and not stored in the PDF. It is
                // created again on each call.
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }

        /// <summary>
        /// Draws every report item, and then that item's tickets, inside the document GeneratePDF
        /// has opened. Each page of an item is built in a fixed order: header and message boxes, a
        /// slice of rows, the background frame, the footer, and then either a new page for the next
        /// slice or the end of the item.
        /// </summary>
        void GenerateReportData(bool? blnIncludeInternal)
        {
            BaseColor white = BaseColor.BLACK;

            // Loaded once before the loop, so every invoice page of every item in this run shows
            // the same header image.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);

            // Reset so that a run always starts at the first item, even when an earlier run on
            // this thread left CurrentRecord at the end of its own list.
            PDFInvoiceHelper15.CurrentRecord = 0;
            // The caller's values are saved so that a consolidated arrears item, which overwrites
            // both settings below, does not pass its site message or left address position on to
            // the next item.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            // Walks every report item in turn, and each item becomes one invoice or credit note.
            // CurrentRecord is static, so every instance on this thread shares it. The helper
            // methods read the current item through it, so it has to stay on the item being drawn
            // until that item's pages and tickets are finished.
            while (!(CurrentRecord == _reportItems.Count))
            {
                pageNo = 1;
                // Restored before each item. Without this, the item after a consolidated arrears
                // item would still show that item's site name.
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                //Add and if all invoices are cosolidated invoices.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                    // Only consolidated ('C') arrears items move the address to the left and get a
                    // message built from their own site name. For example, an AddressName of Depot
                    // gives "Consolidated Invoice. Site: Depot".
                    extraSettings.AddressPosition = PDFBase.AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }
                // Taken from the first product before the products are sorted below. An item with
                // no products gives an empty outlet.
                outlet = _reportItems[CurrentRecord].Products.Any() ? _reportItems[CurrentRecord].Products.FirstOrDefault().OutletCode : "";
                AddHeader(outlet);
                AddMessageBoxes();
                int dataRowsTextSize = 37;
                // Row budget for a page. It is set once per item and not once per page, so what
                // the Almeren and run-message cuts take on one page stays gone on the next. In the
                // Almeren example below, page 1 holds 3 rows and leaves numRows at 2, page 2 takes
                // 1 row and leaves 0, and from then on each page holds the single row that rows ==
                // 0 forces. Without either cut it stays 8, and the test 8 > 8 ends each page at 8
                // rows.
                int numRows = 8;
                // Sorted by product name for paging only. The row methods sort again by name and
                // then HaulierRef, and they read from and i as positions in their own array. Since
                // the page breaks depend only on how many rows are taken, the slices still cover
                // each position exactly once.
                var data = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ToArray();
                // i is the next product to place and from is the first product on the current
                // page. Both run over positions 0 to data.Count().
                int i = 0;
                int from = 0;
                string currentProduct = data.Any() ? data.First().ProductCode : null;
                // An item with no products skips this loop. Its page gets the header and message
                // boxes but no rows, frame or totals, and the NewPage after the loop ends it.
                while (i < data.Count())
                {
                    // Counts the products put on the page being filled.
                    int rows = 0;
                    // The rows == 0 clause takes at least one product per page, so i always moves
                    // forward even when numRows has dropped to 0 or below.
                    while (numRows > rows || rows == 0)
                    {
                        rows++;
                        if (data[i].ProductName.Length > dataRowsTextSize)
                        {
                        }
                        if (!string.IsNullOrEmpty(data[i].CustomerOrderNo))
                        {
                        }

                        // For a Almeren invoice that is not a credit note, the budget shrinks by 2
                        // for every row taken. Example, starting from 8: after row 1 numRows is 6,
                        // after row 2 it is 4, after row 3 it is 2. The test 2 > 3 then fails, so
                        // the page holds 3 rows.
                        if (_reportItems[CurrentRecord].InvType == InvoiceType.Almeren && !_reportItems[CurrentRecord].CreditNote)
                        {
                            numRows -= 2;
                        }

                        // A run message costs 2 more rows per row taken, on top of the Almeren
                        // reduction. With both active and numRows starting at 8: after row 1 it is
                        // 4, after row 2 it is 0, so the page holds 2 rows.
                        if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                        {
                            numRows -= 2;
                        }

                        i++;
                        // Ends the page early once the last product is taken, so data[i] is never
                        // read past the end.
                        if (i == data.Count()) break;
                    }
                    // Draws the products at positions from up to i - 1 at fixed coordinates.
                    // AddDataRows picks the layout from the current item's credit flag and invoice
                    // type.
                    AddDataRows(from, i);

                    if (PDFBase.PageFormatType == FormatType.Email)
                    {
                        // The argument is true only on the item's last page, where AddBackground
                        // adds the outline of the totals box. Earlier pages get the grid only.
                        AddBackground(i == data.Count());
                    }

                    // The next page starts where this one stopped.
                    from = i;
                    // Totals are drawn only on the last page. For example, with no budget cuts, 20
                    // products give pages of 8, 8 and 4, and only the third page shows TOTAL QTY,
                    // GOODS TOTAL, VAT and TOTAL PAYABLE.
                    AddFooter(i == data.Count());

                    // When products remain, a fresh page gets the same header and message boxes
                    // before the loop fills it with the next slice.
                    if (i < data.Count())
                    {
                        PDFDocument.NewPage();
                        pageNo++;
                        AddHeader(outlet);
                        AddMessageBoxes();
                    }
                }

                // Ends the item's last page, so the tickets and the next item each start on a page
                // of their own.
                PDFDocument.NewPage();

                // Tickets are drawn while CurrentRecord still points at this item, because
                // AddTickets reads the ticket details and questions through it.
                if (PDFBase.AttachTickets)
                {
                    AddTickets(blnIncludeInternal);
                }

                // Moves on only after the item's pages and tickets are done. The loop ends when
                // this reaches _reportItems.Count.
                CurrentRecord++;
            }
        }

        /// <summary>
        /// Draws the fixed frame of an invoice page on the direct content: the logo, the company
        /// lines, the green grid with its column dividers and titles, and the terms, title and
        /// registration text below it. Coordinates are points from the lower-left corner of the
        /// page, so y 740 is near the top and y 5 is at the bottom edge. includeFooterTotals adds
        /// the outline of the three-cell totals box that AddFooter fills.
        /// </summary>
        void AddBackground(bool includeFooterTotals)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(canvas);

            if (hi != null)
            {
                // The lower-left corner goes at (20, 740), and the image is scaled to fit within
                // 550 by 200 points with its proportions kept. For example, an image twice as wide
                // as it is high comes out 400 by 200.
                hi.SetAbsolutePosition(20f, 740f);
                hi.ScaleToFit(550f, 200f);
                canvas.AddImage(hi);
            }

            ct = new ColumnText(canvas);
            Phrase invNoHeaderp = new Phrase("EXAMPLE AGGREGATES PLC,  QUARRY LANE,  SAMPLETON,  SAMPLESHIRE,  AB1 2CD", FontFactory.GetFont("Helvetica", 7, Font.BOLD));
            Phrase invDateHeaderp = new Phrase("ACCOUNTS TEL 01000 000001", FontFactory.GetFont("Helvetica", 7, Font.BOLD));
            Phrase custNoHeaderp = new Phrase("EMAIL accounts@aggregates.example", FontFactory.GetFont("Helvetica", 7, Font.BOLD));
            // Each SetSimpleColumn and Go pair lays one phrase into a rectangle given as
            // lower-left x and y, then upper-right x and y, with a leading of 8. The first line is
            // centred across the page between y 725 and 735, and the other two sit left and right
            // between 710 and 720.
            ct.SetSimpleColumn(invNoHeaderp, 20, 725, 570, 735, 8, Element.ALIGN_CENTER);
            ct.Go();
            ct.SetSimpleColumn(invDateHeaderp, 20, 710, 200, 720, 8, Element.ALIGN_LEFT);
            ct.Go();
            ct.SetSimpleColumn(custNoHeaderp, 300, 710, 570, 720, 8, Element.ALIGN_RIGHT);
            ct.Go();

            // SaveState and RestoreState bracket the line width and the green stroke, so the text
            // drawn after RestoreState is not affected by them.
            canvas.SaveState();
            canvas.SetLineWidth(1);
            canvas.SetColorStroke(green);
            // Outline of the grid, a closed rectangle from x 21 to 574 and from y 140 to 610. The
            // paths below are added to it, and all of them are painted by the single Stroke
            // further down.
            canvas.MoveTo(21, 140);
            canvas.LineTo(21, 610);
            canvas.LineTo(574, 610);
            canvas.LineTo(574, 140);
            canvas.LineTo(21, 140);
            canvas.Stroke();

            ct = new ColumnText(canvas);
            // Column titles go in the band from y 600 to 610. AddHeader prints the matching values
            // at 580 to 590, just below them.
            Phrase accNoHeader = new Phrase("ACCOUNT No.", blueHeaderFont);
            ct.SetSimpleColumn(accNoHeader, 60, 600, 170, 610, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(canvas);
            Phrase dateHeader = new Phrase("DATE & TAX POINT", blueHeaderFont);
            ct.SetSimpleColumn(dateHeader, 200, 600, 270, 610, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(canvas);
            // The third title follows the item's CreditNote flag, so credit notes and invoices
            // share the same frame.
            var invNoHeader = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE No." : "INVOICE No.";
            Phrase customerHeader = new Phrase(invNoHeader, blueHeaderFont);
            ct.SetSimpleColumn(customerHeader, 450, 600, 560, 610, 10, Element.ALIGN_LEFT);
            ct.Go();

            // Short dividers from y 610 down to 569 split the top band into the account number,
            // date and document number columns.
            canvas.MoveTo(140, 610);
            canvas.LineTo(140, 569);
            canvas.MoveTo(320, 610);
            canvas.LineTo(320, 569);

            //mat, ref
            canvas.MoveTo(80, 546);
            canvas.LineTo(80, 140);
            canvas.MoveTo(140, 546);
            canvas.LineTo(140, 140);
            //unit
            canvas.MoveTo(320, 546);
            canvas.LineTo(320, 140);
            //qty
            canvas.MoveTo(380, 546);
            canvas.LineTo(380, 140);
            //rate per
            canvas.MoveTo(430, 546);
            canvas.LineTo(430, 140);
            //value
            canvas.MoveTo(470, 546);
            canvas.LineTo(470, 140);
            // With the dividers above, the body lines run from y 546 down to 140 at x 80, 140,
            // 320, 380, 430, 470 and 518. The row tables start at x 22 with widths 60, 60, 180,
            // 55, 50, 45, 43 and 60, which puts their boundaries at 82, 142, 322, 377, 427, 472
            // and 515, so each line falls within a few points of a cell edge.
            canvas.MoveTo(518, 546);
            canvas.LineTo(518, 140);

            // The totals box runs from x 518 to 574 and from y 140 down to 65. Lines at 115 and 90
            // cut it into three 25-point cells. AddFooter writes its 25-point rows from y 140 with
            // its last column starting at 518, so its values land in these cells.
            if (includeFooterTotals)
            {
                canvas.MoveTo(518, 140);
                canvas.LineTo(518, 65);
                canvas.MoveTo(574, 140);
                canvas.LineTo(574, 65);
                canvas.LineTo(518, 65);

                canvas.MoveTo(518, 115);
                canvas.LineTo(574, 115);
                canvas.MoveTo(518, 90);
                canvas.LineTo(574, 90);
            }
            // One Stroke paints every path added since SaveState: the outline, the dividers and,
            // on the last page, the totals box.
            canvas.Stroke();

            canvas.RestoreState();

            ct = new ColumnText(canvas);
            // The terms go to the left of the totals box, from x 20 to 390 and from y 70 to 130.
            // The line breaks in the text are kept.
            Phrase letter1 = new Phrase("TERMS: 30 DAYS FROM DATE OF INVOICE\r\nPLEASE ENSURE ALL QUERIES REGARDING\r\nTHIS INVOICE ARE NOTIFIED IMMEDIATELY", blueFooterFont);
            ct.SetSimpleColumn(letter1, 20, 70, 390, 130, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(canvas);
            Phrase letter2 = new Phrase("TITLE FOR THESE GOODS WILL NOT PASS UNTIL PAYMENT HAS BEEN RECEIVED IN FULL", blueFooterFontBold);
            ct.SetSimpleColumn(letter2, 80, 40, 500, 55, 10, Element.ALIGN_CENTER);
            ct.Go();

            ct = new ColumnText(canvas);
            // FooterMessage comes from the caller's settings and is centred on its own line
            // between the title line and the registration numbers.
            Phrase letter3 = new Phrase(extraSettings.FooterMessage, blueFooterFont);
            ct.SetSimpleColumn(letter3, 20, 25, 560, 35, 10, Element.ALIGN_CENTER);
            ct.Go();

            ct = new ColumnText(canvas);
            // The registration and VAT lines sit along the bottom edge between y 5 and 20, one
            // left-aligned and one right-aligned.
            Phrase letter4 = new Phrase("COMPANY REGISTRATION NO 00000000", blueFooterFont);
            ct.SetSimpleColumn(letter4, 10, 5, 200, 20, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(canvas);
            Phrase letter5 = new Phrase("VAT NO 000 0000 00", blueFooterFont);
            ct.SetSimpleColumn(letter5, 450, 5, 580, 20, 10, Element.ALIGN_RIGHT);
            ct.Go();
        }

        /// <summary>
        /// Draws the optional boxes above the product grid: the credit reason, the Almeren address
        /// panel or the contract-services message, and the run message. All of them are placed at
        /// absolute positions on the direct content, so they do not move the document cursor.
        /// </summary>
        void AddMessageBoxes()
        {
            if (_reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
            {
                // The credit reason box has its top at y 175, near the foot of the grid, with a
                // label column 100 wide and a text column 300 wide.
                PdfContentByte canvasComments = pdfWrite.DirectContent;
                PdfPTable comments = CreateTable(new float[2], 2, 0, "none");
                // WriteSelectedRows places a table at a fixed point and needs absolute column
                // widths, so these widths replace the ones given to CreateTable.
                comments.SetTotalWidth(new float[] { 100, 300 });
                comments.AddCell(new Phrase("Credit Reason", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                comments.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                // Rows from 0 up to, but not including, 3 are requested, with the table's top-left
                // corner at x 20, y 175.
                comments.WriteSelectedRows(0, 3, 20, 175, canvasComments);
            }

            // A Almeren invoice that is not a credit note shows who the services were charged to
            // and the date range. It also shows the contract-services message when one is set.
            // Otherwise the message is shown on its own in the else branch.
            if (_reportItems[CurrentRecord].InvType == InvoiceType.Almeren && !_reportItems[CurrentRecord].CreditNote)
            {
                // A one-column table 300 wide holds a single borderless cell, and that cell
                // contains the two-column label and value table. It is written with its top at y
                // 180.
                PdfContentByte canvasAddress = pdfWrite.DirectContent;
                PdfPTable address = CreateTable(new float[1], 5, 0, "none");
                address.SetTotalWidth(new float[] { 300 });

                PdfPCell content = new PdfPCell();
                content.BorderWidth = 0;

                PdfPTable table1 = CreateTable(new float[2], 3, 0, "none");
                table1.SetTotalWidth(new float[] { 150, 150 });
                table1.AddCell(new Phrase("Charges for services to:", TableQuestionnaireDataFontBold));
                table1.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, TableQuestionnaireDataFont));
                table1.AddCell(new Phrase("For the period from:", TableQuestionnaireDataFontBold));
                // ToShortDateString uses the current culture's short date pattern, so the range
                // reads differently on servers set to different cultures.
                table1.AddCell(new Phrase(string.Format("{0} to {1}", _reportItems[CurrentRecord].FromDate.ToShortDateString(), _reportItems[CurrentRecord].ToDate.ToShortDateString()), TableQuestionnaireDataFont));
                // A non-empty message adds a third row that spans both columns, in 10-point bold
                // green.
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    var productCells = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.GREEN)));
                    productCells.Colspan = 2;
                    table1.AddCell(productCells);
                }
                content.AddElement(table1);

                address.AddCell(content);
                address.WriteSelectedRows(0, 3, 20, 180, canvasAddress);
            }
            else if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                // Any invoice that is not an Almeren invoice, and any credit note, shows a
                // non-empty message here in a box 400 wide with 5 points of padding, with its top
                // at y 160. The consolidated site message set in GenerateReportData reaches this
                // branch, because those items are arrears items.
                PdfContentByte canvasAddress = pdfWrite.DirectContent;
                PdfPTable address = CreateTable(new float[1], 5, 0, "none");
                address.SetTotalWidth(new float[] { 400 });

                PdfPCell content = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, TableQuestionnaireDataFont));
                content.Padding = 5f;

                address.AddCell(content);
                address.WriteSelectedRows(0, 3, 20, 160, canvasAddress);
            }

            // A run message adds its own box with its top at y 145, below any of the boxes above.
            // Items with a run message also lose 2 rows of budget per row taken in
            // GenerateReportData.
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                PdfContentByte canvasAddress = pdfWrite.DirectContent;
                PdfPTable address = CreateTable(new float[] { 500 }, 5, 0, "none");

                PdfPCell content = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, TableQuestionnaireDataFont));
                content.Padding = 5f;
                address.AddCell(content);
                address.WriteSelectedRows(0, 3, 20, 145, canvasAddress);
            }

            // Every box above is drawn on the direct content and leaves the flowing layout
            // unchanged. This blank phrase is the only thing this method adds to the document
            // itself.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Prints the per-page values into the frame that AddBackground draws. The invoice address
        /// goes at x 50 to 250 and the delivery address at x 330 to 550, both in the band from y
        /// 620 to 700. The account number, invoice date and invoice id go in the columns under the
        /// titles at 600 to 610. This runs at the start of each page, so every page of an item
        /// repeats the same values.
        /// </summary>
        void AddHeader(string Outlet)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(canvas);

            List<string> accountAddressList = new List<string>();
            
            var accountAddress = _reportItems[CurrentRecord].InvoiceAddress;
            if (!string.IsNullOrEmpty(accountAddress.Name)) accountAddressList.Add(accountAddress.Name.ToUpper());
            if (!string.IsNullOrEmpty(accountAddress.Address1)) accountAddressList.Add(accountAddress.Address1);
            if (!string.IsNullOrEmpty(accountAddress.Address2)) accountAddressList.Add(accountAddress.Address2.ToUpper());
            if (!string.IsNullOrEmpty(accountAddress.Address3)) accountAddressList.Add(accountAddress.Address3.ToUpper());
            if (!string.IsNullOrEmpty(accountAddress.Address4)) accountAddressList.Add(accountAddress.Address4.ToUpper());
            if (!string.IsNullOrEmpty(accountAddress.Address5)) accountAddressList.Add(accountAddress.Address5.ToUpper());
            if (!string.IsNullOrEmpty(accountAddress.Postcode)) accountAddressList.Add(accountAddress.Postcode.ToUpper());
            string sentTo = string.Join("\r", accountAddressList.ToArray());

            ct = new ColumnText(canvas);
            Phrase addressSentToPhrase = new Phrase(sentTo, TableContentFontLarger);
            // The address is laid into the rectangle from (50, 620) to (250, 700) with a leading
            // of 10. Text that does not fit in that rectangle is not drawn by Go.
            ct.SetSimpleColumn(addressSentToPhrase, 50, 620, 250, 700, 10, Element.ALIGN_LEFT);
            ct.Go();

            List<string> deliveryAddressList = new List<string>();
            
            var deliveryAddress = _reportItems[CurrentRecord].DeliveryAddress;
            // All delivery address parts are upper-cased, including the first line, and they are
            // joined the same way.
            if (!string.IsNullOrEmpty(deliveryAddress.Name)) deliveryAddressList.Add(deliveryAddress.Name.ToUpper());
            if (!string.IsNullOrEmpty(deliveryAddress.Address1)) deliveryAddressList.Add(deliveryAddress.Address1.ToUpper());
            if (!string.IsNullOrEmpty(deliveryAddress.Address2)) deliveryAddressList.Add(deliveryAddress.Address2.ToUpper());
            if (!string.IsNullOrEmpty(deliveryAddress.Address3)) deliveryAddressList.Add(deliveryAddress.Address3.ToUpper());
            if (!string.IsNullOrEmpty(deliveryAddress.Address4)) deliveryAddressList.Add(deliveryAddress.Address4.ToUpper());
            if (!string.IsNullOrEmpty(deliveryAddress.Address5)) deliveryAddressList.Add(deliveryAddress.Address5.ToUpper());
            if (!string.IsNullOrEmpty(deliveryAddress.Postcode)) deliveryAddressList.Add(deliveryAddress.Postcode.ToUpper());
            string deliverTo = string.Join("\r", deliveryAddressList.ToArray());


            ct = new ColumnText(canvas);
            Phrase addressSendtoPhrase = new Phrase(deliverTo, TableContentFontLarger);
            ct.SetSimpleColumn(addressSendtoPhrase, 330, 620, 550, 700, 10, Element.ALIGN_LEFT);
            ct.Go();

            var outletCode = _reportItems[CurrentRecord].TicketDetails.Any() ? _reportItems[CurrentRecord].TicketDetails.FirstOrDefault().Outlet : "";

            ct = new ColumnText(canvas);
            // The account number goes under ACCOUNT No., the date under DATE & TAX POINT, and the
            // invoice id under the invoice or credit note title, all between y 580 and 590.
            Phrase invoiceNoPhrase = new Phrase(_reportItems[CurrentRecord].AccountNo, TableContentFontLarger);
            ct.SetSimpleColumn(invoiceNoPhrase, 60, 580, 170, 590, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(canvas);
            // The dd-MM-yyyy format gives a two-digit day and month and a four-digit year, joined
            // by hyphens.
            Phrase datePhrase = new Phrase(string.Format("{0:dd-MM-yyyy}", _reportItems[CurrentRecord].InvoiceDate), TableContentFontLarger);
            ct.SetSimpleColumn(datePhrase, 200, 580, 270, 590, 10, Element.ALIGN_LEFT);
            ct.Go();

            

            ct = new ColumnText(canvas);
            Phrase customerPhrase = new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableContentFontLarger);
            ct.SetSimpleColumn(customerPhrase, 450, 580, 560, 590, 10, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Chooses the row layout for the current item. A credit note always uses
        /// AddCreditNoteRows, whatever its InvType. Other items go by InvType, with arrears split
        /// on ItemGroupType 'C' as in GenerateReportData, and an InvType without a case here adds
        /// no rows. The four row methods draw the same eight columns, so a change meant for every
        /// layout has to be made in each of them.
        /// </summary>
        void AddDataRows(int from, int to)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(canvas);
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
        /// Passes on the current item's ticket details and questionnaires. It relies on
        /// CurrentRecord still pointing at the item whose pages were just drawn.
        /// </summary>
        void AddTickets(bool? blnIncludeInternal)
        {
            GenerateTicketsV2(_reportItems[CurrentRecord].TicketDetails, blnIncludeInternal, _reportItems[CurrentRecord].questions);
        }

        /// <summary>
        /// Adds one ticket per entry in data, in list order, and picks the layout by EventTypeId.
        /// An id of 3 gives a skip ticket, 4 gives a material ticket (the lan layout when Outlet is
        /// lan in any case, otherwise the new layout with the questionnaires), and 6 gives a
        /// weighbridge ticket. Any other id adds no ticket, but its images are still added. data
        /// must not be null, and an empty list adds nothing.
        /// </summary>
        void GenerateTicketsV2(List<FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut> data, bool? blnIncludeInternal, List<FenbeNia.QuestionnaireHelper.Questionnaire> questions)
        {
            int i = 0;
            while (i != data.Count)
            {
                if (data[i].EventTypeId == 3)
                {
                    GenerateSkipTicket(data[i]);
                }
                else if (data[i].EventTypeId == 4)
                {
                    // Outlet must not be null here, since ToLower is called on it. ToLower uses
                    // the current culture.
                    if (data[i].Outlet.ToLower() == "lan")
                    {
                        GenerateMaterialTicketForLan(data[i]);
                    }
                    else
                    {
                        GenerateNewMaterialTicket(data[i], questions);
                    }
                }
                else if (data[i].EventTypeId == 6)
                {
                    // ExternalSupplier is tested first, so blnIncludeInternal is read only for
                    // internal tickets. When it is read it must have a value, because .Value on an
                    // empty nullable throws InvalidOperationException.
                    if (data[i].ExternalSupplier || blnIncludeInternal.Value)
                    {
                        GenerateTonnageTicket(data[i].WeighbridgeTicket);
                        // A weighbridge ticket ends its own page here, and skip tickets end theirs
                        // inside GenerateSkipTicket. The material layouts do not call NewPage at
                        // their end, so whatever follows them continues on the same page when it
                        // fits.
                        PDFDocument.NewPage();
                    }
                }

                // A one-column table gets each associated image as a row of its own, with white
                // passed as the colour for transparent pixels. The table is added and the page
                // ended whenever AssociatedImages is not null, so an empty list still causes a
                // page break.
                var table = CreateTable(new float[] { 100 }, 10, 0, "none");
                if (data[i].AssociatedImages != null)
                {
                    foreach (var image in data[i].AssociatedImages)
                    {
                        table.AddCell(Image.GetInstance(image, BaseColor.WHITE));
                    }

                    PDFDocument.Add(table);
                    PDFDocument.NewPage();
                }
                
                i++;
            }
        }

        /// <summary>
        /// Same dispatch and image handling as GenerateTicketsV2, except that material tickets on
        /// the new layout get null questions, so GenerateNewMaterialTicket adds no questionnaire
        /// page for them.
        /// </summary>
        void GenerateTickets(List<FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut> data, bool? blnIncludeInternal)
        {
            int i = 0;
            while (i != data.Count)
            {
                if (data[i].EventTypeId == 3)
                {
                    GenerateSkipTicket(data[i]);
                }
                else if (data[i].EventTypeId == 4)
                {
                    if (data[i].Outlet.ToLower() == "lan")
                    {
                        GenerateMaterialTicketForLan(data[i]);
                    }
                    else
                    {
                        GenerateNewMaterialTicket(data[i], null);
                    }
                }
                else if (data[i].EventTypeId == 6)
                {
                    if (data[i].ExternalSupplier || blnIncludeInternal.Value)
                    {
                        GenerateTonnageTicket(data[i].WeighbridgeTicket);
                        PDFDocument.NewPage();
                    }
                }

                var table = CreateTable(new float[] { 100 }, 10, 0, "none");
                if (data[i].AssociatedImages != null)
                {
                    foreach (var image in data[i].AssociatedImages)
                    {
                        table.AddCell(Image.GetInstance(image, BaseColor.WHITE));
                    }

                    PDFDocument.Add(table);
                    PDFDocument.NewPage();
                }
                i++;
            }
        }

        /// <summary>
        /// Lays out a weighbridge ticket in the flowing document: an optional address header, a row
        /// with vehicle, driver, ticket number and date, the account and delivery addresses, a
        /// nine-column line per item, and the two signatures. Any exception is caught and only its
        /// message is kept in a local, so the ticket stops where the failure happened and the
        /// caller carries on with whatever was added so far.
        /// </summary>
        void GenerateTonnageTicket(WeighbridgePdfTicket ticket)
        {
            try
            {
                //Generate header
                AddTicketGenericHeader();

                // A blank paragraph gives one line of space between sections. The same is done
                // before each of the tables below.
                PDFDocument.Add(new Paragraph(" "));

                //First Table
                var firstTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                // SetWidths takes relative widths, so four equal numbers give four columns of a
                // quarter of the table width each.
                firstTable.SetWidths(new float[] { 20, 20, 20, 20 });
                firstTable.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                firstTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                firstTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                firstTable.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));

                PDFDocument.Add(firstTable);

                //Second Table
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable secondTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                secondTable.SetWidths(new float[] { 50, 50 });
                secondTable.AddCell(new Phrase("Account Address:", TableDataFontBold));
                secondTable.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                // string.Format prints a null part as an empty string, so each address cell always
                // has five lines, some of which may be blank.
                secondTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressPostcode), TableDataFont));
                secondTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.DeliveryAddressName, ticket.DeliveryAddressLine1, ticket.DeliveryAddressLine2, ticket.DeliveryAddressLine3, ticket.DeliveryAddressPostcode), TableDataFont));

                PDFDocument.Add(secondTable);

                //Third Table
                PDFDocument.Add(new Paragraph(" "));

                // Nine equal columns: a bold header row, then one row per item. Each item adds
                // exactly nine cells, so every row is complete.
                PdfPTable thirdTable = CreateTable(new float[] { 20, 20, 20, 20,20, 20,20,20,20 }, 4, 0, "none");
                thirdTable.SetWidths(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 });
                var headerFont = TableDataFontBold;
                thirdTable.AddCell(new Paragraph("Product", headerFont));
                thirdTable.AddCell(new Paragraph("Unit", headerFont));
                thirdTable.AddCell(new Paragraph("Container", headerFont));
                thirdTable.AddCell(new Paragraph("Qty", headerFont));
                thirdTable.AddCell(new Paragraph("Tare", headerFont));
                thirdTable.AddCell(new Paragraph("Gross", headerFont));
                thirdTable.AddCell(new Paragraph("Nett", headerFont));
                thirdTable.AddCell(new Paragraph("PPU", headerFont));
                thirdTable.AddCell(new Paragraph("Nett Total", headerFont));

                var itemFont = FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK);

                foreach (var item in ticket.Items)
                {
                    thirdTable.AddCell(new Paragraph(item.Product, itemFont));
                    thirdTable.AddCell(new Paragraph(item.Unit, itemFont));
                    thirdTable.AddCell(new Paragraph(item.Container, itemFont));
                    // Numbers are printed with ToString in the current culture.
                    thirdTable.AddCell(new Paragraph(item.Qty.ToString(), itemFont));
                    thirdTable.AddCell(new Paragraph(item.WeightTare.ToString(), itemFont));
                    thirdTable.AddCell(new Paragraph(item.WeightGross.ToString(), itemFont));
                    thirdTable.AddCell(new Paragraph(item.WeightNett.ToString(), itemFont));
                    thirdTable.AddCell(new Paragraph(item.PPU, itemFont));
                    thirdTable.AddCell(new Paragraph(item.Net, itemFont));
                }

                PDFDocument.Add(thirdTable);

                //Fourth Table
                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable fourthTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                fourthTable.SetWidths(new float[] { 50, 50 });
                fourthTable.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                fourthTable.AddCell(new Phrase("Driver Signature: ", TableDataFont));

                // DefaultCell settings are copied into each cell as it is added. FixedHeight 100
                // therefore applies to the two signature cells added after this line, and not to
                // the label row above.
                fourthTable.DefaultCell.FixedHeight = 100;
                if (ticket.OperatorSignature != null)
                {
                    // Either an image or an empty phrase is added for each signature, so the row
                    // always gets both of its cells.
                    fourthTable.AddCell(Image.GetInstance(ticket.OperatorSignature, BaseColor.WHITE));
                }
                else
                {
                    fourthTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    fourthTable.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                }
                else
                {
                    fourthTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(fourthTable);
            }
            catch (Exception ex)
            {
                // The message is stored in a local and then dropped, and nothing is rethrown.
                string strEx = ex.Message;
            }        
        }

        /// <summary>
        /// Builds a key and value style ticket for lan outlets out of AddKeyValue rows: the company
        /// block and title, the ticket identifiers, the delivery address, the product rows, an
        /// optional cash sale block, fixed terms and the signatures. Everything here is added to
        /// the flowing document.
        /// </summary>
        void GenerateMaterialTicketForLan(FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            BaseColor white = BaseColor.BLACK;
            PdfContentByte canvas = pdfWrite.DirectContent;
            // This local hi holds the roll printer header image and hides the header image field
            // of the same name for the rest of the method.
            Image hi = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);

            //First Table
            var headerTable = CreateTable(new float[] { 100 }, 3, 0, "none");
            headerTable.WidthPercentage = 100;
            headerTable.SetWidths(new float[] { 100 });
            // The single column is centred by default, so the image, the company text and the
            // title all sit in the middle.
            headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            headerTable.AddCell(hi);
            string addressString = "Example Aggregates plc, Quarry Lane, Sampleton, Sampleshire, AB1 2CD\n01000 000000\nenquiries@aggregates.example\nCompany Registration No. 00000000\n";
            // The waste carrier number is the only value from Sender in this block. The rest of
            // the text is fixed.
            addressString += string.Format("Site Permits AB0000CD & EF0000GH\nRegistered Waste Carrier No. {0}", Sender.WasteCarrierNo);
            headerTable.AddCell(new Phrase(addressString, TableQuestionnaireDataFontBold));
            headerTable.AddCell(new Phrase("CONTROL WASTE TRANSFER NOTE / ADVICE NOTE", TableQuestionnaireDataFontBold));

            PDFDocument.Add(headerTable);

            // Every AddKeyValue row in this part passes the 40 and 60 pair and the bold-then-plain
            // questionnaire fonts. Only the cash sale rows use other pairs.
            PDFDocument.Add(
            AddKeyValue(
                    "DATE & TIME",
                    ticket.Date != null ? ticket.Date.ToString() : "",
                    40,
                    60,
                    TableQuestionnaireDataFontBold,
                    TableQuestionnaireDataFont)
            );

            PDFDocument.Add(
            AddKeyValue(
                    "TICKET NUMBER",
                    ticket.TicketNo,
                    40,
                    60,
                    TableQuestionnaireDataFontBold,
                    TableQuestionnaireDataFont)
            );

            PDFDocument.Add(
            AddKeyValue(
                    "CUSTOMER NO",
                    ticket.AccountNo,
                    40,
                    60,
                    TableQuestionnaireDataFontBold,
                    TableQuestionnaireDataFont)
            );

            PDFDocument.Add(
            AddKeyValue(
                    "CUSTOMER NAME",
                    ticket.AccountName,
                    40,
                    60,
                    TableQuestionnaireDataFontBold,
                    TableQuestionnaireDataFont)
            );

            PDFDocument.Add(
            AddKeyValue(
                    "ORDER NO",
                    ticket.CustomerOrderNo,
                    40,
                    60,
                    TableQuestionnaireDataFontBold,
                    TableQuestionnaireDataFont)
            );

            // Only non-empty address parts are appended, each followed by a newline. For example,
            // an address with only a name N and a postcode P becomes N, a newline, P, and a
            // newline.
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(ticket.AddressNo))
            {
                sb.Append(ticket.AddressNo + "\n");
            }
            if (!string.IsNullOrEmpty(ticket.AddressName))
            {
                sb.Append(ticket.AddressName + "\n");
            }
            if (!string.IsNullOrEmpty(ticket.AddressLine1))
            {
                sb.Append(ticket.AddressLine1 + "\n");
            }
            if (!string.IsNullOrEmpty(ticket.AddressLine2))
            {
                sb.Append(ticket.AddressLine2 + "\n");
            }
            if (!string.IsNullOrEmpty(ticket.AddressLine3))
            {
                sb.Append(ticket.AddressLine3 + "\n");
            }
            if (!string.IsNullOrEmpty(ticket.AddressLine4))
            {
                sb.Append(ticket.AddressLine4 + "\n");
            }
            if (!string.IsNullOrEmpty(ticket.AddressPostcode))
            {
                sb.Append(ticket.AddressPostcode + "\n");
            }

            PDFDocument.Add(
            AddKeyValue(
                    "ADDRESS",
                    sb.ToString(),
                    40,
                    60,
                    TableQuestionnaireDataFontBold,
                    TableQuestionnaireDataFont)
            );

            // Lower-cased so that the lan test further down matches the outlet whatever case it
            // was stored in.
            var outletCode = string.IsNullOrEmpty(ticket.Outlet) ? "" : ticket.Outlet.ToLower();
            var unitOfSale = string.IsNullOrEmpty(ticket.UnitofSale) ? "" : ticket.UnitofSale.ToLower();

            // With transaction items, each item repeats the full block of nine rows, so two items
            // give eighteen rows and show the same vehicle, driver and haulier values twice.
            // Without items, the ticket's own zone, product and quantity fill a single block, with
            // an empty capacity row where the SIC row would be.
            if (ticket.TransactionItems.Count > 0)
            {
                foreach (var t in ticket.TransactionItems)
                {
                    PDFDocument.Add(
                    AddKeyValue(
                            "RADIAL",
                            t.Zone,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "VEHICLE",
                            ticket.Vehicle,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "DRIVER",
                            ticket.Driver,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "HAULIER",
                            ticket.HaulierRef,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "HAULIER",
                            ticket.HaulierCode,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "SIC CODE",
                            t.SicCode,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "PRODUCT CODE",
                            t.Product,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "PRODUCT",
                            t.Product,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "QTY",
                            t.Quantity.ToString(),
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );
                }
            }
            else
            {
                PDFDocument.Add(
                AddKeyValue(
                        "RADIAL",
                        ticket.Zone,
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "CAPACITY",
                        "",
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "VEHICLE",
                        ticket.Vehicle,
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "DRIVER",
                        ticket.Driver,
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "HAULIER",
                        ticket.HaulierRef,
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "HAULIER",
                        ticket.HaulierCode,
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "PRODUCT CODE",
                        ticket.Product,
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "PRODUCT",
                        ticket.ProductDescription,
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "QTY",
                        ticket.Quantity.ToString(),
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );
            }

            // Cash sales add a receipt block. The title and the VAT number use a 70 and 30 split,
            // then net, VAT and total use a 50 and 50 split, each printed with ToString in the
            // current culture.
            if (ticket.CashSale)
            {
                PDFDocument.Add(
                AddKeyValue(
                        "CASH SALE INVOICE/RECEIPT",
                        "",
                        70,
                        30,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "VAT Number " + Sender.VatNo,
                        "",
                        70,
                        30,
                        TableQuestionnaireDataFont,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "NET",
                        ticket.PaymentNett.ToString(),
                        50,
                        50,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "VAT",
                        ticket.PaymentVatt.ToString(),
                        50,
                        50,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "TOTAL",
                        ticket.PaymentGross.ToString(),
                        50,
                        50,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );
            }

            var terms1 = CreateTable(new float[] { 100 }, 3, 0, "none");
            // The terms table is 98 percent of the page width, centred by the default cell
            // alignment, with one note per row.
            terms1.WidthPercentage = 98;
            terms1.SetWidths(new float[] { 100 });
            terms1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            terms1.AddCell(new Phrase("NOTE : CUSTOMERS ORDERING VEHICLES OFF THE ROAD DO SO AT THEIR OWN RISK AND RESPONSIBILITY", TableQuestionnaireDataFontBold));
            terms1.AddCell(new Phrase("TITLE FOR THESE GOODS WILL NOT PASS UNTIL PAYMENT HAS BEEN RECEIVED IN FULL", TableQuestionnaireDataFontBold));
            terms1.AddCell(new Phrase("CE MARKS AND DOP'S WHERE APPLICABLE ARE AVAILABLE AT www.aggregates.example", TableQuestionnaireDataFontBold));
            terms1.AddCell(new Phrase("RECYCLED AGGREGATES SUPPLIED ARE PRODUCED UNDER A QUALITY MANAGEMENT SCHEME CONFORMING TO THE WRAP AGGREGATES QUALITY PROTOCOL", TableQuestionnaireDataFontBold));
            terms1.AddCell(new Phrase("I CONFIRM THAT I HAVE FULFILLED MY DUTY TO APPLY THE WASTE HIERARCHY AS REQUIRED BY REGULATION 12 OF THE WASTE (ENGLAND AND WALES) REGULATIONS 2011", TableQuestionnaireDataFontBold));
            // Only lan outlets get the extra declaration. When this method is reached through
            // GenerateTicketsV2 or GenerateTickets, the outlet has already been matched to lan, so
            // the line is added there.
            if (outletCode == "lan")
            {
                terms1.AddCell(new Phrase("I/WE CONFIRM THAT TO THE BEST OF OUR KNOWLEDGE THE WASTE BEING DELIVERED TO SITE IS AS DESCRIBED ABOVE AND DOES NOT CONTAIN, AND OR HAS BEEN CONTAMINATED WITH, ANY POLLUTING SUBSTANCES", TableQuestionnaireDataFontBold));
            }

            PDFDocument.Add(terms1);

            // Signatures follow in a one-column table: a left-aligned label, then the centred
            // image, and each pair appears only when that signature exists.
            var footer = CreateTable(new float[] { 100 }, 4, 0, "none");
            footer.WidthPercentage = 98;
            footer.SetWidths(new float[] { 100 });
            footer.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            if (ticket.DriverSignature != null)
            {
                footer.AddCell(new Phrase("Driver's Signature", TableDataFontLarger));
                footer.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                footer.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
            }

            if (ticket.FromOtherSignature != null)
            {
                // The alignment is set back to left because the driver branch left it centred.
                // Without this, the operator label would be centred too.
                footer.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                footer.AddCell(new Phrase("Operator's Signature", TableDataFontLarger));
                footer.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                footer.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.WHITE));
            }

            PDFDocument.Add(footer);
        }

        /// <summary>
        /// Adds the same rows as GenerateMaterialTicketForLan, but first places the header image
        /// field at a fixed point on the direct content, above whatever the flowing tables lay out
        /// on that page.
        /// </summary>
        void GenerateNewMaterialTicketForLan(FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            BaseColor white = BaseColor.BLACK;

            PdfContentByte canvas = pdfWrite.DirectContent;

            //Add header image
            if (hi != null)
            {
                // The lower-left corner goes at (20, 743), and the image is fitted within 550 by
                // 200 points with its proportions kept.
                hi.SetAbsolutePosition(20f, 743f);
                hi.ScaleToFit(550f, 200f);
                canvas.AddImage(hi);
            }

            ColumnText ct = new ColumnText(canvas);

            ct = new ColumnText(canvas);
            Font normal = TableDataFont;
            Font bold = TableDataFontBold;
            //Roll printer header image
            Image rollPrinterHeader = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);

            //First Table
            var headerTable = CreateTable(new float[] { 100 }, 3, 0, "none");
            headerTable.WidthPercentage = 100;
            headerTable.SetWidths(new float[] { 100 });
            headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // The roll printer header image fills the first row of the centred one-column header
            // table.
            headerTable.AddCell(rollPrinterHeader);
            string addressString = "Example Aggregates plc, Quarry Lane, Sampleton, Sampleshire, AB1 2CD\n01000 000000\nenquiries@aggregates.example\nCompany Registration No. 00000000\n";
            addressString += string.Format("Site Permits AB0000CD & EF0000GH\nRegistered Waste Carrier No. {0}", Sender.WasteCarrierNo);
            headerTable.AddCell(new Phrase(addressString, TableQuestionnaireDataFontBold));
            headerTable.AddCell(new Phrase("CONTROL WASTE TRANSFER NOTE / ADVICE NOTE", TableQuestionnaireDataFontBold));

            PDFDocument.Add(headerTable);

            PDFDocument.Add(
            AddKeyValue(
                    "DATE & TIME",
                    ticket.Date != null ? ticket.Date.ToString() : "",
                    40,
                    60,
                    TableQuestionnaireDataFontBold,
                    TableQuestionnaireDataFont)
            );

            PDFDocument.Add(
            AddKeyValue(
                    "TICKET NUMBER",
                    ticket.TicketNo,
                    40,
                    60,
                    TableQuestionnaireDataFontBold,
                    TableQuestionnaireDataFont)
            );

            PDFDocument.Add(
            AddKeyValue(
                    "CUSTOMER NO",
                    ticket.AccountNo,
                    40,
                    60,
                    TableQuestionnaireDataFontBold,
                    TableQuestionnaireDataFont)
            );

            PDFDocument.Add(
            AddKeyValue(
                    "CUSTOMER NAME",
                    ticket.AccountName,
                    40,
                    60,
                    TableQuestionnaireDataFontBold,
                    TableQuestionnaireDataFont)
            );

            PDFDocument.Add(
            AddKeyValue(
                    "ORDER NO",
                    ticket.CustomerOrderNo,
                    40,
                    60,
                    TableQuestionnaireDataFontBold,
                    TableQuestionnaireDataFont)
            );

            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(ticket.AddressNo))
            {
                sb.Append(ticket.AddressNo + "\n");
            }
            if (!string.IsNullOrEmpty(ticket.AddressName))
            {
                sb.Append(ticket.AddressName + "\n");
            }
            if (!string.IsNullOrEmpty(ticket.AddressLine1))
            {
                sb.Append(ticket.AddressLine1 + "\n");
            }
            if (!string.IsNullOrEmpty(ticket.AddressLine2))
            {
                sb.Append(ticket.AddressLine2 + "\n");
            }
            if (!string.IsNullOrEmpty(ticket.AddressLine3))
            {
                sb.Append(ticket.AddressLine3 + "\n");
            }
            if (!string.IsNullOrEmpty(ticket.AddressLine4))
            {
                sb.Append(ticket.AddressLine4 + "\n");
            }
            if (!string.IsNullOrEmpty(ticket.AddressPostcode))
            {
                sb.Append(ticket.AddressPostcode + "\n");
            }

            PDFDocument.Add(
            AddKeyValue(
                    "ADDRESS",
                    sb.ToString(),
                    40,
                    60,
                    TableQuestionnaireDataFontBold,
                    TableQuestionnaireDataFont)
            );

            var outletCode = string.IsNullOrEmpty(ticket.Outlet) ? "" : ticket.Outlet.ToLower();
            var unitOfSale = string.IsNullOrEmpty(ticket.UnitofSale) ? "" : ticket.UnitofSale.ToLower();

            // As in GenerateMaterialTicketForLan, there are nine rows per transaction item, or one
            // block from the ticket's own fields when there are no items.
            if (ticket.TransactionItems.Count > 0)
            {
                foreach (var t in ticket.TransactionItems)
                {
                    PDFDocument.Add(
                    AddKeyValue(
                            "RADIAL",
                            t.Zone,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "VEHICLE",
                            ticket.Vehicle,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "DRIVER",
                            ticket.Driver,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "HAULIER",
                            ticket.HaulierRef,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "HAULIER",
                            ticket.HaulierCode,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "SIC CODE",
                            t.SicCode,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "PRODUCT CODE",
                            t.Product,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "PRODUCT",
                            t.Product,
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );

                    PDFDocument.Add(
                    AddKeyValue(
                            "QTY",
                            t.Quantity.ToString(),
                            40,
                            60,
                            TableQuestionnaireDataFontBold,
                            TableQuestionnaireDataFont)
                    );
                }
            }
            else
            {
                PDFDocument.Add(
                AddKeyValue(
                        "RADIAL",
                        ticket.Zone,
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "CAPACITY",
                        "",
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "VEHICLE",
                        ticket.Vehicle,
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "DRIVER",
                        ticket.Driver,
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "HAULIER",
                        ticket.HaulierRef,
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "HAULIER",
                        ticket.HaulierCode,
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "PRODUCT CODE",
                        ticket.Product,
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "PRODUCT",
                        ticket.ProductDescription,
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "QTY",
                        ticket.Quantity.ToString(),
                        40,
                        60,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );
            }

            // Cash sale block with the same 70/30 and 50/50 splits as the other lan layout.
            if (ticket.CashSale)
            {
                PDFDocument.Add(
                AddKeyValue(
                        "CASH SALE INVOICE/RECEIPT",
                        "",
                        70,
                        30,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "VAT Number " + Sender.VatNo,
                        "",
                        70,
                        30,
                        TableQuestionnaireDataFont,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "NET",
                        ticket.PaymentNett.ToString(),
                        50,
                        50,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "VAT",
                        ticket.PaymentVatt.ToString(),
                        50,
                        50,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );

                PDFDocument.Add(
                AddKeyValue(
                        "TOTAL",
                        ticket.PaymentGross.ToString(),
                        50,
                        50,
                        TableQuestionnaireDataFontBold,
                        TableQuestionnaireDataFont)
                );
            }

            var terms1 = CreateTable(new float[] { 100 }, 3, 0, "none");
            terms1.WidthPercentage = 98;
            terms1.SetWidths(new float[] { 100 });
            terms1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            terms1.AddCell(new Phrase("NOTE : CUSTOMERS ORDERING VEHICLES OFF THE ROAD DO SO AT THEIR OWN RISK AND RESPONSIBILITY", TableQuestionnaireDataFontBold));
            terms1.AddCell(new Phrase("TITLE FOR THESE GOODS WILL NOT PASS UNTIL PAYMENT HAS BEEN RECEIVED IN FULL", TableQuestionnaireDataFontBold));
            terms1.AddCell(new Phrase("CE MARKS AND DOP'S WHERE APPLICABLE ARE AVAILABLE AT www.aggregates.example", TableQuestionnaireDataFontBold));
            terms1.AddCell(new Phrase("RECYCLED AGGREGATES SUPPLIED ARE PRODUCED UNDER A QUALITY MANAGEMENT SCHEME CONFORMING TO THE WRAP AGGREGATES QUALITY PROTOCOL", TableQuestionnaireDataFontBold));
            terms1.AddCell(new Phrase("I CONFIRM THAT I HAVE FULFILLED MY DUTY TO APPLY THE WASTE HIERARCHY AS REQUIRED BY REGULATION 12 OF THE WASTE (ENGLAND AND WALES) REGULATIONS 2011", TableQuestionnaireDataFontBold));
            // The extra declaration depends on this ticket's own outlet, lower-cased above.
            if (outletCode == "lan")
            {
                terms1.AddCell(new Phrase("I/WE CONFIRM THAT TO THE BEST OF OUR KNOWLEDGE THE WASTE BEING DELIVERED TO SITE IS AS DESCRIBED ABOVE AND DOES NOT CONTAIN, AND OR HAS BEEN CONTAMINATED WITH, ANY POLLUTING SUBSTANCES", TableQuestionnaireDataFontBold));
            }

            PDFDocument.Add(terms1);

            var footer = CreateTable(new float[] { 100 }, 4, 0, "none");
            footer.WidthPercentage = 98;
            footer.SetWidths(new float[] { 100 });
            footer.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            if (ticket.DriverSignature != null)
            {
                footer.AddCell(new Phrase("Driver's Signature", TableDataFontLarger));
                footer.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                footer.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
            }

            if (ticket.FromOtherSignature != null)
            {
                footer.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                footer.AddCell(new Phrase("Operator's Signature", TableDataFontLarger));
                footer.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                footer.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.WHITE));
            }

            PDFDocument.Add(footer);
        }

        /// <summary>
        /// Produces up to three parts for one material ticket. The first is a full-width conveyance
        /// note with a fixed header, a four-column detail table, signatures, an optional cash sale
        /// table and notes. The second, when any questionnaire has questions, is a page of
        /// questions and answers. The third is a compact copy in three panels side by side. The
        /// fonts are locals whose sizes change between the parts, and any exception is passed on to
        /// the caller.
        /// </summary>
        void GenerateNewMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket, List<FenbeNia.QuestionnaireHelper.Questionnaire> questions)
        {
            // FontFactory.GetFont builds a new Font on each call, so the Size changes made to
            // these locals later do not alter the class's font fields.
            Font bold = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
            Font grayBold = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.GRAY);
            Font normal = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
            Font titleFont = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
            try
            {
                //Generate header
                AddTicketGenericHeader();

                // The header is drawn at fixed positions on the direct content, so it does not
                // move the flowing tables that follow.
                PdfContentByte canvas = pdfWrite.DirectContent;
                ColumnText ct = new ColumnText(canvas);

                //Add header image
                if (hi != null)
                {
                    // The lower-left corner goes at (20, 743), and the image is fitted within 555
                    // by 94 points.
                    hi.SetAbsolutePosition(20f, 743);
                    hi.ScaleToFit(555, 94);
                    canvas.AddImage(hi);
                }

                ct = new ColumnText(canvas);
                var headerCompanyDescription = new Phrase("Example Aggregates Plc    Quarry Lane    Sampleton    Sampleshire    AB1 2CD    Tel:(01000) 000000    Email: enquiries@aggregates.example", bold);
                // The company line is centred across the page between y 717 and 725.
                ct.SetSimpleColumn(headerCompanyDescription, 20, 717, 570, 725, 8, Element.ALIGN_CENTER);
                ct.Go();

                ct = new ColumnText(canvas);
                // Sender's waste carrier and permit numbers go on two lines at the left of the
                // band from y 690 to 712. The registration number is right-aligned in the same
                // band.
                var wasteCarrierAndSitePermits = new Phrase(string.Format("Registered Waste Carrier No. {0}\r\nSite Permits: {1}", Sender.WasteCarrierNo, Sender.PermitNo), bold);
                ct.SetSimpleColumn(wasteCarrierAndSitePermits, 20, 690, 400, 712, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(canvas);
                var companyRegistrationNum = new Phrase("Company Registration No. 00000000", bold);
                ct.SetSimpleColumn(companyRegistrationNum, 400, 690, 570, 712, 10, Element.ALIGN_RIGHT);
                ct.Go();

                ct = new ColumnText(canvas);
                var controlWasteTransfer = new Phrase("CONTROL WASTE TRANSFER NOTE/ADVICE NOTE", titleFont);
                // The title is centred between y 665 and 675, and the flowing content starts below
                // it.
                ct.SetSimpleColumn(controlWasteTransfer, 20, 665, 570, 675, 10, Element.ALIGN_CENTER);
                ct.Go();

                //First Table
                PDFDocument.Add(new Paragraph("\r\n\r\n\r\n\r\n\r\n\r\n"));

                // The blank paragraph of six line breaks added just before this pushes the flowing
                // tables down past the fixed header. SetWidths then makes the four columns equal,
                // whatever the 15 and 25 given to CreateTable.
                var headerOne = CreateTable(new float[] { 15, 25, 15, 25 }, 4, 0, "none");
                headerOne.SetWidths(new float[] { 20, 20, 20, 20 });
                headerOne.AddCell(new Phrase("CUSTOMER NO ", bold));
                headerOne.AddCell(new Phrase(ticket.AccountNo, normal));
                headerOne.AddCell(new Phrase("CONVEYANCE NOTE ", bold));
                headerOne.AddCell(new Phrase(ticket.TicketNo, normal));
                
                headerOne.AddCell(new Phrase("CUSTOMER NAME ", bold));
                headerOne.AddCell(new Phrase(ticket.AccountName, normal));
                headerOne.AddCell(new Phrase("DATE & TIME OF LOADING ", bold));
                // DateIn is printed with ToString in the current culture's format.
                headerOne.AddCell(new Phrase(ticket.DateIn.ToString(), normal));

                headerOne.SetWidths(new float[] { 20, 20, 20, 20 });
                headerOne.AddCell(new Phrase("CUST ORDER NO ", bold));
                headerOne.AddCell(new Phrase(ticket.CustomerOrderNo, normal));
                headerOne.AddCell(new Phrase("ORDER NO ", bold));
                headerOne.AddCell(new Phrase(ticket.OrderNo, normal));

                headerOne.SetWidths(new float[] { 20, 20, 20, 20 });
                // Rowspan 3 is copied into both the label and the address cell, so the address
                // takes the two left columns for three rows. The default goes back to 1 before the
                // next cells, so those three rows are filled on the right by VEHICLE and its
                // value, DRIVERS NAME and its value, and two empty cells.
                headerOne.DefaultCell.Rowspan = 3;
                headerOne.AddCell(new Phrase("ADDRESS", bold));

                List<string> accountAddressList = new List<string>();
                // Lines that are null, empty or only white space are left out. The same list is
                // used again for the compact copy.
                if (!string.IsNullOrWhiteSpace(ticket.AccountAddressLine1)) { accountAddressList.Add(ticket.AccountAddressLine1); }
                if (!string.IsNullOrWhiteSpace(ticket.AccountAddressLine2)) { accountAddressList.Add(ticket.AccountAddressLine2); }
                if (!string.IsNullOrWhiteSpace(ticket.AccountAddressLine3)) { accountAddressList.Add(ticket.AccountAddressLine3); }
                if (!string.IsNullOrWhiteSpace(ticket.AccountAddressLine4)) { accountAddressList.Add(ticket.AccountAddressLine4); }
                if (!string.IsNullOrWhiteSpace(ticket.AccountAddressPostcode)) { accountAddressList.Add(ticket.AccountAddressPostcode); }
                headerOne.AddCell(new Phrase(string.Join("\r\n", accountAddressList), normal));

                headerOne.DefaultCell.Rowspan = 1;
                headerOne.AddCell(new Phrase("VEHICLE", bold));
                headerOne.AddCell(new Phrase(ticket.Vehicle, normal));
                headerOne.AddCell(new Phrase("DRIVERS NAME", bold));
                headerOne.AddCell(new Phrase(ticket.Driver, normal));
                headerOne.AddCell(new Phrase(""));
                headerOne.AddCell(new Phrase(""));

                // The material code and area rows appear only when the ticket has at least one
                // transaction item. ProductDescription must not be null in that case, since
                // ToString is called on it.
                var transactionItem = ticket.TransactionItems.FirstOrDefault();
                if (transactionItem != null)
                {
                    headerOne.AddCell(new Phrase("MATERIAL CODE", bold));
                    headerOne.AddCell(new Phrase(transactionItem.Product.ToString(), normal));
                    headerOne.AddCell(new Phrase("AREA CODE", bold));
                    headerOne.AddCell(new Phrase(transactionItem.Area.ToString(), normal));

                    headerOne.AddCell(new Phrase("MATERIAL", bold));
                    headerOne.AddCell(new Phrase(transactionItem.ProductDescription.ToString(), normal));
                    headerOne.AddCell(new Phrase("AREA DESCRIPTION", bold));
                    headerOne.AddCell(new Phrase(transactionItem.Area.ToString(), normal));
                }

                headerOne.AddCell(new Phrase("EWC CODE", bold));
                // A null EWC code or zone prints a single space, so the cell still has text.
                headerOne.AddCell(new Phrase(ticket.EwcCode == null ? " " : ticket.EwcCode.ToString(), normal));
                headerOne.AddCell(new Phrase("RADIAL", bold));
                headerOne.AddCell(new Phrase(ticket.Zone == null ? " " : ticket.Zone.ToString(), normal));

                // EWC DESCRIPTION and its value fill two cells, and SIC CODE with its value fills
                // the other two. Each four-cell row stays complete through the label pairs that
                // follow.
                headerOne.AddCell(new Phrase("EWC DESCRIPTION", bold));
                headerOne.AddCell(new Phrase(ticket.EwcDescription == null ? " " : ticket.EwcDescription.ToString(), normal));

                headerOne.SetWidths(new float[] { 20, 20, 20, 20 });
                // transactionItemTop is used as the fallback for SIC code, unit and SIC
                // description. If the ticket's own value is empty and there are no transaction
                // items, it is null and these cells are left empty.
                var transactionItemTop = ticket.TransactionItems.FirstOrDefault();

                headerOne.AddCell(new Phrase("SIC CODE", bold));
                // The ticket's own SIC code is used when it is not empty; otherwise the first
                // transaction item's code is used. For example, a ticket with an empty code and a
                // first item coded 123 shows 123, and with no items it shows nothing.
                headerOne.AddCell(new Phrase(!string.IsNullOrEmpty(ticket.SicCode) ? ticket.SicCode : transactionItemTop?.SicCode, normal));
                headerOne.AddCell(new Phrase("UNIT", bold));
                headerOne.AddCell(new Phrase(!string.IsNullOrEmpty(ticket.UnitofSale) ? ticket.UnitofSale : transactionItemTop?.UnitofSale, normal));

                headerOne.AddCell(new Phrase("SIC DESCRIPTION", bold));
                headerOne.AddCell(new Phrase(!string.IsNullOrEmpty(ticket.SicDescription) ? ticket.SicDescription : transactionItemTop?.SicDescription, normal));

                //hauliers
                Paragraph p = new Paragraph("HAULIER NO", bold);
                // The haulier number row ends in two blank cells, and the haulier row ends in the
                // WEIGHT / METRE / LOAD label with a blank value.
                headerOne.AddCell(p);
                headerOne.AddCell(new Phrase(ticket.HaulierCode, normal));
                headerOne.AddCell(new Paragraph(" ", bold));
                headerOne.AddCell(new Paragraph(" ", normal));

                headerOne.AddCell(new Paragraph("HAULIER", bold));
                headerOne.AddCell(new Phrase(ticket.HaulierName, normal));
                headerOne.AddCell(new Paragraph("WEIGHT / METRE / LOAD", bold));
                headerOne.AddCell(new Paragraph(" ", normal));

                headerOne.AddCell(new Paragraph("WASTE CARRIER NO", bold));
                headerOne.AddCell(new Phrase(ticket.WasteCarrierLicense, normal));
                headerOne.AddCell(new Paragraph("GROSS", grayBold));
                // Weights are rounded to a whole number with format 0, so 12.6 shows as 13. A
                // missing weight shows 0.
                headerOne.AddCell(new Phrase(ticket.GrossWeight.HasValue ? Convert.ToDecimal(ticket.GrossWeight).ToString("0") : "0", normal));

                headerOne.AddCell(new Paragraph("TIME ON SITE", bold));
                // TimeOnSite and TimeOffSite are strings parsed with the current culture. "HH" is
                // a 24-hour clock.
                headerOne.AddCell(new Phrase(!string.IsNullOrEmpty(ticket.TimeOnSite) ? Convert.ToDateTime(ticket.TimeOnSite).ToString("dd/MM/yyyy HH:mm") : "", normal));
                headerOne.AddCell(new Paragraph("TARE", grayBold));
                headerOne.AddCell(new Phrase(ticket.TareWeight.HasValue ? Convert.ToDecimal(ticket.TareWeight).ToString("0") : "0", normal));

                headerOne.AddCell(new Paragraph("TIME OFF SITE", bold));
                // An unparseable time string throws FormatException, which the catch passes on. A
                // string holding only a time, such as 14:05, is read as that time on the current
                // day and printed with that day's date in front.
                headerOne.AddCell(new Phrase(!string.IsNullOrEmpty(ticket.TimeOffSite) ? Convert.ToDateTime(ticket.TimeOffSite).ToString("dd/MM/yyyy HH:mm") : "", normal));
                headerOne.AddCell(new Paragraph("NET WEIGHT", grayBold));
                headerOne.AddCell(new Phrase(ticket.NetWeight.HasValue ? Convert.ToDecimal(ticket.NetWeight).ToString("0") : "0", normal));

                headerOne.AddCell(new Phrase("", normal));
                headerOne.AddCell(new Phrase("", normal));
                headerOne.AddCell(new Paragraph("QUANTITY", grayBold));
                headerOne.AddCell(new Phrase(ticket.Quantity.HasValue ? Convert.ToDecimal(ticket.Quantity).ToString("0") : "0", normal));

                PDFDocument.Add(headerOne);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));
                // Two-column signature table. Cells fill left to right, two to a row.
                PdfPTable signatures = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                signatures.SetWidths(new float[] { 50, 50 });
                signatures.AddCell(new Phrase("DRIVERS SIGNATURE", bold));
                signatures.AddCell(new Phrase("CUSTOMERS SIGNATURE (must be obtained)", bold));
                // The signed-by row appears when either name is set. A null name adds nothing
                // after its label, since concatenating null gives an empty string.
                if (ticket.FromOtherSignatureSignedBy != null || ticket.DriverSignatureSignedBy != null)
                {
                    signatures.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, normal));
                    signatures.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, normal));
                }

                if (ticket.FromOtherSignature != null)
                {
                    signatures.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.WHITE));
                }
                else
                {
                    signatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    signatures.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                }
                else
                {
                    PdfPCell driverSignitureBorder = new PdfPCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    driverSignitureBorder.BorderWidth = 0;
                    // When there is no driver image, a borderless empty cell keeps the row
                    // complete.
                    signatures.AddCell(driverSignitureBorder);
                }

                // These names are always printed, and a null one shows as "Signed By:" with
                // nothing after it.
                signatures.AddCell(new Phrase("Signed By: " + ticket.ToOtherSignatureSignedBy, normal));
                signatures.AddCell(new Phrase("Signed By: " + ticket.ToEmployeeSignitureSignedBy, normal));
                if (ticket.ToOtherSignature != null)
                {
                    Image custImage = Image.GetInstance(ticket.ToOtherSignature, BaseColor.WHITE);
                    // ScaleToFit keeps the image within 100 by 100 points. PdfPCell with false
                    // puts the image in at that size instead of fitting it to the cell.
                    custImage.ScaleToFit(100, 100);
                    custImage.WidthPercentage = 100;
                    PdfPCell custImageBorder = new PdfPCell(custImage, false);
                    custImageBorder.BorderWidth = 0;
                    signatures.AddCell(custImageBorder);
                }
                else
                {
                    PdfPCell custImageBorder = new PdfPCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    custImageBorder.BorderWidth = 0;
                    // MinimumHeight 100 keeps the row as tall as a signature image would make it
                    // when there is no image.
                    custImageBorder.MinimumHeight = 100;
                    signatures.AddCell(custImageBorder);
                }

                if (ticket.ToEmployeeSigniture != null)
                {
                    Image driverImage = Image.GetInstance(ticket.ToEmployeeSigniture, BaseColor.WHITE);
                    driverImage.ScaleToFit(100, 100);
                    driverImage.WidthPercentage = 100;
                    PdfPCell driverImageBorder = new PdfPCell(driverImage, false);
                    driverImageBorder.BorderWidth = 0;
                    signatures.AddCell(driverImageBorder);
                }
                else
                {
                    signatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(signatures);

                if (ticket.CashSale)
                {
                    // Cash sale totals in four columns. With Colspan 2, the first two rows each
                    // hold two wide cells: the title with a blank, then the VAT number with a
                    // blank. With Colspan back at 1, the rows read: rate with three blanks; NET
                    // Value, amount, two blanks; VAT, amount, two blanks; Total, amount, two
                    // blanks. Each amount therefore sits right-aligned in the narrow second
                    // column.
                    PdfPTable cashsale2_Totals = CreateTable(new float[] { 15, 10, 30, 30 }, 4, 0, "none");
                    cashsale2_Totals.SetWidths(new float[] { 15, 10, 30, 30 });
                    cashsale2_Totals.DefaultCell.Rowspan = 1;
                    cashsale2_Totals.DefaultCell.Colspan = 2;

                    cashsale2_Totals.AddCell(new Phrase("CASH SALE INVOICE/RECEIPT", titleFont));
                    cashsale2_Totals.AddCell(new Phrase(""));
                    cashsale2_Totals.AddCell(new Phrase("VAT Number " + Sender.VatNo, normal));
                    cashsale2_Totals.AddCell(new Phrase("", normal));

                    cashsale2_Totals.DefaultCell.Colspan = 1;
                    cashsale2_Totals.AddCell(new Phrase("Rate Per " + (!string.IsNullOrEmpty(ticket.UnitofSale) ? ticket.UnitofSale : transactionItemTop?.UnitofSale), titleFont));
                    cashsale2_Totals.AddCell(new Phrase(""));
                    cashsale2_Totals.AddCell(new Phrase(""));
                    cashsale2_Totals.AddCell(new Phrase(""));
                    cashsale2_Totals.AddCell(new Phrase("NET Value", titleFont));
                    // {0:C} formats with the current culture's currency symbol and decimals. A
                    // missing amount prints 0 in the same format.
                    PdfPCell Chnetamount = new PdfPCell(new Phrase(ticket.PaymentAmount.HasValue ? String.Format("{0:C}", ticket.PaymentAmount.Value) : String.Format("{0:C}", 0), normal));
                    Chnetamount.HorizontalAlignment = Element.ALIGN_RIGHT;
                    Chnetamount.BorderWidth = 0;
                    cashsale2_Totals.AddCell(Chnetamount);

                    cashsale2_Totals.AddCell(new Phrase(""));
                    cashsale2_Totals.AddCell(new Phrase(""));
                    cashsale2_Totals.AddCell(new Phrase("VAT", titleFont));
                    PdfPCell Chnetvat = new PdfPCell(new Phrase(ticket.PaymentVAT.HasValue ? String.Format("{0:C}", ticket.PaymentVAT.Value) : String.Format("{0:C}", 0), normal));
                    Chnetvat.HorizontalAlignment = Element.ALIGN_RIGHT;
                    Chnetvat.BorderWidth = 0;
                    cashsale2_Totals.AddCell(Chnetvat);

                    cashsale2_Totals.AddCell(new Phrase(""));
                    cashsale2_Totals.AddCell(new Phrase(""));
                    cashsale2_Totals.AddCell(new Phrase("Total", titleFont));
                    PdfPCell Chnet = new PdfPCell(new Phrase(ticket.PaymentTotal.HasValue ? String.Format("{0:C}", ticket.PaymentTotal.Value) : String.Format("{0:C}", 0), normal));
                    Chnet.HorizontalAlignment = Element.ALIGN_RIGHT;
                    Chnet.BorderWidth = 0;
                    cashsale2_Totals.AddCell(Chnet);

                    cashsale2_Totals.AddCell(new Phrase(""));
                    cashsale2_Totals.AddCell(new Phrase(""));

                    PDFDocument.Add(cashsale2_Totals);
                }


                //footer note
                PdfPTable footerNotes = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                footerNotes.SetWidths(new float[] { 20, 20, 20, 20 });
                // Size is changed on the titleFont object itself, so the notes below print at 6
                // point. It is set back to 8 only after the table has been added to the document.
                titleFont.Size = 6;

                // Colspan 4 makes each cell a full row: four empty rows, then one centred note per
                // row.
                footerNotes.DefaultCell.Colspan = 4;
                footerNotes.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                footerNotes.AddCell(new Phrase(""));
                footerNotes.AddCell(new Phrase(""));
                footerNotes.AddCell(new Phrase(""));
                footerNotes.AddCell(new Phrase(""));
                footerNotes.AddCell(new Phrase("NOTE: CUSTOMERS ORDERING VEHICLES OFF THE ROAD DO SO AT THEIR OWN RISK AND RESPONSIBILITY", titleFont));
                footerNotes.AddCell(new Phrase("TITLE FOR THESE GOODS WILL NOT PASS UNTIL PAYMENT HAS BEEN RECEIVED IN FULL", titleFont));
                footerNotes.AddCell(new Phrase("CE MARKS AND DOP'S WHERE APPLICABLE ARE AVAILABLE AT WWW.AGGREGATES.EXAMPLE\r\nRECYCLED AGGREGATES SUPPLIED ARE PRODUCED UNDER A QUALITY MANAGEMENT SCHEME CONFORMING TO THE WRAP\r\nAGGREGATES QUALITY PROTOCOL", titleFont));
                footerNotes.AddCell(new Phrase("I CONFIRM THAT I HAVE FULLFILLED MY DUTY TO APPLY THE WASTE HIERARCHY AS REQUIRED BY REGULATION 12 OF THE WASTE\r\n(ENGLAND AND WALES) REGULATIONS 2011", titleFont));

                PDFDocument.Add(footerNotes);
                titleFont.Size = 8;

                // The conveyance note ends here, so the questionnaire or the compact copy starts
                // on a new page.
                PDFDocument.NewPage();

                // The answers page appears only when the list exists and at least one
                // questionnaire holds a question.
                if (questions != null && questions.Any(a => a.Questions.Count() > 0))
                {
                    PdfPTable answersHeaderTable = CreateTable(new float[] { 60, 40 }, 4, 0, "none");
                    answersHeaderTable.SetWidths(new float[] { 60, 40 });
                    // normal and titleFont are set to 8 point for the answers. The compact copy
                    // sets them again before using them.
                    normal.Size = 8;
                    titleFont.Size = 8;
                    answersHeaderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // The title cell and three empty cells make a heading row and a blank row in
                    // the two-column table.
                    answersHeaderTable.AddCell(new Phrase("                                                   WIF Form"));
                    answersHeaderTable.AddCell(new Phrase(""));
                    answersHeaderTable.AddCell(new Phrase(""));
                    answersHeaderTable.AddCell(new Phrase(""));

                    foreach (var questionnaire in questions)
                    {
                        foreach (var qn in questionnaire.Questions)
                        {
                            // QuestionPrint is used when it is set. Otherwise QuestionRaw is used
                            // with its line-break tags removed, and in that case it must not be
                            // null.
                            answersHeaderTable.AddCell(new Phrase(!string.IsNullOrEmpty(qn.QuestionPrint) ? qn.QuestionPrint : qn.QuestionRaw.Replace("<br/>", ""), titleFont));

                            // Answers are matched first on their first character, then on the
                            // whole text. For example, 1, yes or TRUE print Yes, and 0, no or
                            // False print No. An answer such as y or Yep starts with Y but is not
                            // in the list, so it prints as given, as does any answer starting with
                            // another character.
                            if (!string.IsNullOrEmpty(qn.Answer) && "1YT".Contains(qn.Answer[0].ToString().ToUpper()))
                            {
                                answersHeaderTable.AddCell(new Phrase((qn.Answer.ToUpper() == "1" || qn.Answer.ToUpper() == "YES" || qn.Answer.ToUpper() == "TRUE") ? "Yes" : qn.Answer, normal));
                            }
                            else if (!string.IsNullOrEmpty(qn.Answer) && "0NF".Contains(qn.Answer[0].ToString().ToUpper()))
                            {
                                answersHeaderTable.AddCell(new Phrase((qn.Answer.ToString().ToUpper() == "0" || qn.Answer.ToUpper() == "NO" || qn.Answer.ToUpper() == "FALSE") ? "No" : qn.Answer, normal));
                            }
                            else
                            {
                                answersHeaderTable.AddCell(new Phrase(qn.Answer, normal));
                            }
                        }
                    }

                    PDFDocument.Add(answersHeaderTable);

                    PDFDocument.NewPage();
                }

                //New ticket
                Image rollPrinterHeader = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                PdfPTable ticketInformation = CreateTable(new float[] { 100 }, 3, 0, "none");
                ticketInformation.WidthPercentage = 100;
                ticketInformation.SetWidths(new float[] { 100 });
                ticketInformation.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ticketInformation.HorizontalAlignment = Element.ALIGN_MIDDLE;

                if (rollPrinterHeader != null)
                {
                    var imgCell = new PdfPCell(rollPrinterHeader);
                    imgCell.VerticalAlignment = Element.ALIGN_CENTER;
                    ticketInformation.AddCell(imgCell);
                }

                // The compact copy uses 7-point text throughout.
                normal.Size = 7;
                titleFont.Size = 7;
                string companyDescription = "\nExample Aggregates plc, Quarry Lane, Sampleton, Sampleshire, \nAB1 2CD" +
                    "\n01000 000000\nenquiries@aggregates.example\nCompany Registration No. 00000000\n";
                companyDescription += string.Format("Registered Waste Carrier No. {0} \nSite Permits {1}\n\n",
                    Sender.WasteCarrierNo, Sender.PermitNo);
                // The left panel is a borderless two-column table. The image, the company text and
                // the title each span both columns, and label and value pairs follow, one pair per
                // row.
                PdfPTable companyHeaderAddress = CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                if (rollPrinterHeader != null)
                {
                    var imgCell = new PdfPCell(rollPrinterHeader);
                    imgCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    imgCell.Colspan = 2;
                    imgCell.BorderWidth = 0;
                    companyHeaderAddress.AddCell(imgCell);
                }

                PdfPCell companyCell = new PdfPCell(new Phrase(companyDescription, normal));
                companyCell.HorizontalAlignment = Element.ALIGN_CENTER;
                companyCell.Colspan = 2;
                companyCell.BorderWidth = 0;
                companyHeaderAddress.AddCell(companyCell);

                PdfPCell title = new PdfPCell(new Phrase("CONTROL WASTE TRANSFER NOTE / ADVICE NOTE\n\n", bold));
                title.HorizontalAlignment = Element.ALIGN_CENTER;
                title.Colspan = 2;
                title.BorderWidth = 0;
                companyHeaderAddress.AddCell(title);

                PdfPCell headerDate = new PdfPCell(new Phrase("DATE & TIME", bold));
                headerDate.HorizontalAlignment = Element.ALIGN_LEFT;
                headerDate.BorderWidth = 0;
                companyHeaderAddress.AddCell(headerDate);
                PdfPCell headerDateValue = new PdfPCell(new Phrase(ticket.DateIn.ToString(), normal));
                headerDateValue.BorderWidth = 0;
                companyHeaderAddress.AddCell(headerDateValue);

                PdfPCell TicketNumber = new PdfPCell(new Phrase("TICKET NUMBER", bold));
                TicketNumber.HorizontalAlignment = Element.ALIGN_LEFT;
                TicketNumber.BorderWidth = 0;
                companyHeaderAddress.AddCell(TicketNumber);
                PdfPCell TicketValue = new PdfPCell(new Phrase(ticket.TicketNo, normal));
                TicketValue.BorderWidth = 0;
                companyHeaderAddress.AddCell(TicketValue);

                PdfPCell customerNumberHeader = new PdfPCell(new Phrase("CUSTOMER NO", bold));
                customerNumberHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                customerNumberHeader.BorderWidth = 0;
                companyHeaderAddress.AddCell(customerNumberHeader);
                PdfPCell customerNumberValue = new PdfPCell(new Phrase(ticket.AccountNo, normal));
                customerNumberValue.BorderWidth = 0;
                companyHeaderAddress.AddCell(customerNumberValue);

                PdfPCell customerNameHeader = new PdfPCell(new Phrase("CUSTOMER NAME", bold));
                customerNameHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                customerNameHeader.BorderWidth = 0;
                companyHeaderAddress.AddCell(customerNameHeader);
                PdfPCell customerNameValue = new PdfPCell(new Phrase(ticket.AccountName, normal));
                customerNameValue.BorderWidth = 0;
                companyHeaderAddress.AddCell(customerNameValue);

                PdfPCell headerOrderNo = new PdfPCell(new Phrase("ORDER NO", bold));
                headerOrderNo.HorizontalAlignment = Element.ALIGN_LEFT;
                headerOrderNo.BorderWidth = 0;
                companyHeaderAddress.AddCell(headerOrderNo);
                PdfPCell valueOrderNo = new PdfPCell(new Phrase(ticket.OrderNo, normal));
                valueOrderNo.BorderWidth = 0;
                companyHeaderAddress.AddCell(valueOrderNo);

                string accountAddress = "";
                // Reuses the list built for the conveyance note. Each line is trimmed and ends
                // with a newline.
                foreach (string line in accountAddressList)
                {
                    accountAddress += string.IsNullOrEmpty(line) ? "" : line.Trim() + "\n";
                }
                PdfPCell addressHeader = new PdfPCell(new Phrase("ADDRESS", bold));
                addressHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                addressHeader.BorderWidth = 0;
                companyHeaderAddress.AddCell(addressHeader);
                PdfPCell addressValue = new PdfPCell(new Phrase(accountAddress, normal));
                addressValue.BorderWidth = 0;
                companyHeaderAddress.AddCell(addressValue);

                // Three equal columns hold the three panels side by side. Each nested table added
                // with AddCell fills one cell of the single row.
                PdfPTable wholeContent = CreateTable(new float[] { 33, 33, 33 }, 4, 1, "black");
                wholeContent.SetWidths(new float[] { 33, 33, 33 });
                wholeContent.HorizontalAlignment = Element.ALIGN_RIGHT;
                wholeContent.AddCell(companyHeaderAddress);

                // Middle panel: transport, product and weight details, with one label and value
                // per row.
                PdfPTable headerleftInnerTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                PdfPCell radialCellHeader = new PdfPCell(new Phrase("RADIAL", bold));
                radialCellHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                radialCellHeader.BorderWidth = 0;
                headerleftInnerTable.AddCell(radialCellHeader);
                headerleftInnerTable.AddCell("");

                PdfPCell capacityHeader = new PdfPCell(new Phrase("CAPACITY", bold));
                capacityHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                capacityHeader.BorderWidth = 0;
                headerleftInnerTable.AddCell(capacityHeader);
                headerleftInnerTable.AddCell(" ");

                PdfPCell vehicleHeader = new PdfPCell(new Phrase("VEHICLE", bold));
                vehicleHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                vehicleHeader.BorderWidth = 0;
                headerleftInnerTable.AddCell(vehicleHeader);
                PdfPCell vehicleValue = new PdfPCell(new Phrase(ticket.Vehicle, normal));
                vehicleValue.BorderWidth = 0;
                headerleftInnerTable.AddCell(vehicleValue);

                PdfPCell driverHeader = new PdfPCell(new Phrase("DRIVER", bold));
                driverHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                driverHeader.BorderWidth = 0;
                PdfPCell driverValue = new PdfPCell(new Phrase(!string.IsNullOrEmpty(ticket.Driver) ? ticket.Driver.Trim() : "", normal));
                driverValue.HorizontalAlignment = Element.ALIGN_LEFT;
                driverValue.BorderWidth = 0;

                headerleftInnerTable.AddCell(driverHeader);
                headerleftInnerTable.AddCell(driverValue);

                PdfPCell haulierHeader = new PdfPCell(new Phrase("HAULIER", bold));
                haulierHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                haulierHeader.BorderWidth = 0;
                PdfPCell haulierValue = new PdfPCell(new Phrase(!string.IsNullOrEmpty(ticket.HaulierName) ? ticket.HaulierName.Trim() : "", normal));
                haulierValue.HorizontalAlignment = Element.ALIGN_LEFT;
                haulierValue.BorderWidth = 0;
                headerleftInnerTable.AddCell(haulierHeader);
                headerleftInnerTable.AddCell(haulierValue);

                PdfPCell haulierCodeHeader = new PdfPCell(new Phrase("HAULIER CODE", bold));
                haulierCodeHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                haulierCodeHeader.BorderWidth = 0;
                PdfPCell haulierCodeValue = new PdfPCell(new Phrase(!string.IsNullOrEmpty(ticket.HaulierCode) ? ticket.HaulierCode.Trim() : "", normal));
                haulierCodeValue.HorizontalAlignment = Element.ALIGN_LEFT;
                haulierCodeValue.BorderWidth = 0;
                headerleftInnerTable.AddCell(haulierCodeHeader);
                headerleftInnerTable.AddCell(haulierCodeValue);

                PdfPCell sicCodeHeader = new PdfPCell(new Phrase("SIC CODE", bold));
                sicCodeHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                sicCodeHeader.BorderWidth = 0;
                PdfPCell sicCodeValue = new PdfPCell(new Phrase(!string.IsNullOrEmpty(ticket.SicCode) ? ticket.SicCode.Trim() : "", normal));
                sicCodeValue.HorizontalAlignment = Element.ALIGN_LEFT;
                sicCodeValue.BorderWidth = 0;
                headerleftInnerTable.AddCell(sicCodeHeader);
                headerleftInnerTable.AddCell(sicCodeValue);

                PdfPCell productCodeHeader = new PdfPCell(new Phrase("PRODUCT CODE", bold));
                productCodeHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                productCodeHeader.BorderWidth = 0;
                // A null Product falls back to the first transaction item, so a ticket that has
                // neither a Product nor any items throws here, and the catch passes the exception
                // on.
                PdfPCell productCodeValue = new PdfPCell(new Phrase(ticket.Product != null ? ticket.Product.Trim() : ticket.TransactionItems[0].Product.ToString().Trim(), normal));
                productCodeValue.BorderWidth = 0;
                headerleftInnerTable.AddCell(productCodeHeader);
                headerleftInnerTable.AddCell(productCodeValue);

                PdfPCell productHeader = new PdfPCell(new Phrase("PRODUCT ", bold));
                productHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                productHeader.BorderWidth = 0;
                // Falls back to the first transaction item's description, then to empty. The item
                // is read only when the ticket's own description is empty.
                PdfPCell productValue = new PdfPCell(new Phrase(!string.IsNullOrEmpty(ticket.ProductDescription) ? ticket.ProductDescription.Trim() : !string.IsNullOrEmpty(ticket.TransactionItems[0].ProductDescription) ? ticket.TransactionItems[0].ProductDescription.ToString().Trim() : "", normal));
                productValue.BorderWidth = 0;
                headerleftInnerTable.AddCell(productHeader);
                headerleftInnerTable.AddCell(productValue);

                PdfPCell ewcCodeHeader = new PdfPCell(new Phrase("EWC CODE ", bold));
                ewcCodeHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                ewcCodeHeader.BorderWidth = 0;
                headerleftInnerTable.AddCell(ewcCodeHeader);
                // The EWC value is added as a plain string, so it takes the default cell style.
                // The two single spaces after it form a blank row.
                headerleftInnerTable.AddCell(!string.IsNullOrEmpty(ticket.EwcCode) ? ticket.EwcCode.Trim() : !string.IsNullOrEmpty(ticket.TransactionItems[0].EwcCode) ? ticket.TransactionItems[0].EwcCode.ToString().Trim() : "");
                headerleftInnerTable.AddCell(" ");
                headerleftInnerTable.AddCell(" ");

                PdfPCell TonnesMetreLoadsHeader = new PdfPCell(new Phrase("TONNES/METRE/LOADS", bold));
                TonnesMetreLoadsHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                TonnesMetreLoadsHeader.BorderWidth = 0;
                headerleftInnerTable.AddCell(TonnesMetreLoadsHeader);
                headerleftInnerTable.AddCell(" ");

                PdfPCell grossHeader = new PdfPCell(new Phrase("GROSS ", bold));
                grossHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                grossHeader.BorderWidth = 0;

                headerleftInnerTable.AddCell(grossHeader);
                // These three weights keep three decimals, so 12.6 prints as 12.600 and a missing
                // weight as 0.000, unlike the whole numbers in the first part.
                PdfPCell grossValue = new PdfPCell(new Phrase(ticket.GrossWeight.HasValue ? ticket.GrossWeight.Value.ToString("0.000") : "0.000", normal));
                grossValue.HorizontalAlignment = Element.ALIGN_LEFT;
                grossValue.BorderWidth = 0;
                headerleftInnerTable.AddCell(grossValue);

                PdfPCell tareHeader = new PdfPCell(new Phrase("TARE ", bold));
                tareHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                tareHeader.BorderWidth = 0;
                PdfPCell tareValue = new PdfPCell(new Phrase(ticket.TareWeight.HasValue ? ticket.TareWeight.Value.ToString("0.000") : "0.000", normal));
                tareValue.HorizontalAlignment = Element.ALIGN_LEFT;
                tareValue.BorderWidth = 0;
                headerleftInnerTable.AddCell(tareHeader);
                headerleftInnerTable.AddCell(tareValue);

                PdfPCell netHeader = new PdfPCell(new Phrase("NET ", bold));
                netHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                netHeader.BorderWidth = 0;
                PdfPCell netValue = new PdfPCell(new Phrase(ticket.NetWeight.HasValue ? ticket.NetWeight.Value.ToString("0.000") : "0.000", normal));
                netValue.HorizontalAlignment = Element.ALIGN_LEFT;
                netValue.BorderWidth = 0;
                headerleftInnerTable.AddCell(netHeader);
                headerleftInnerTable.AddCell(netValue);

                wholeContent.AddCell(headerleftInnerTable);

                // Right panel: VAT number, rate, money values, notes and the operator signature.
                // It is drawn for every ticket, not only for cash sales, and missing money values
                // print as 0 in currency format.
                PdfPTable headerleftTable = CreateTable(new float[] { 50,50 }, 4, 0, "none");

                PdfPCell cashsale2 = new PdfPCell(new Phrase("CASH SALE INVOICE/RECEIPT\n\n", bold));
                cashsale2.HorizontalAlignment = Element.ALIGN_CENTER;
                cashsale2.Colspan = 2;
                cashsale2.BorderWidth = 0;
                headerleftTable.AddCell(cashsale2);

                PdfPCell VatHeader = new PdfPCell(new Phrase("VAT NUMBER", bold));
                VatHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                VatHeader.BorderWidth = 0;
                PdfPCell VatValue = new PdfPCell(new Phrase(Sender.VatNo != null ? Sender.VatNo.ToString() : " ", normal));
                VatValue.BorderWidth = 0;
                headerleftTable.AddCell(VatHeader);
                headerleftTable.AddCell(VatValue);

                PdfPCell RatePer = new PdfPCell(new Phrase("RATE PER " + (!string.IsNullOrEmpty(ticket.UnitofSale) ? ticket.UnitofSale : transactionItemTop?.UnitofSale), bold));
                RatePer.HorizontalAlignment = Element.ALIGN_LEFT;
                RatePer.BorderWidth = 0;
                headerleftTable.AddCell(RatePer);
                // UnitValue prints in currency format, or empty when it is missing.
                PdfPCell valueRatePer = new PdfPCell(new Phrase(ticket.UnitValue.HasValue ? String.Format("{0:C}", ticket.UnitValue) : "", normal));
                valueRatePer.BorderWidth = 0;
                headerleftTable.AddCell(valueRatePer);

                PdfPCell netamount = new PdfPCell(new Phrase("NET", bold));
                netamount.HorizontalAlignment = Element.ALIGN_LEFT;
                netamount.BorderWidth = 0;
                headerleftTable.AddCell(netamount);
                PdfPCell valuenetamount = new PdfPCell(new Phrase(ticket.NetValue.HasValue ? String.Format("{0:C}", ticket.NetValue) : String.Format("{0:C}", 0), normal));
                valuenetamount.HorizontalAlignment = Element.ALIGN_LEFT;
                valuenetamount.BorderWidth = 0;
                headerleftTable.AddCell(valuenetamount);

                PdfPCell vat = new PdfPCell(new Phrase("VAT", bold));
                vat.HorizontalAlignment = Element.ALIGN_LEFT;
                vat.BorderWidth = 0;
                headerleftTable.AddCell(vat);
                PdfPCell valuevat = new PdfPCell(new Phrase(ticket.VatValue.HasValue ? String.Format("{0:C}", ticket.VatValue) : String.Format("{0:C}", 0), normal));
                valuevat.HorizontalAlignment = Element.ALIGN_LEFT;
                valuevat.BorderWidth = 0;
                headerleftTable.AddCell(valuevat);

                PdfPCell total = new PdfPCell(new Phrase("TOTAL", bold));
                total.HorizontalAlignment = Element.ALIGN_LEFT;
                total.BorderWidth = 0;
                headerleftTable.AddCell(total);
                PdfPCell valuetotal = new PdfPCell(new Phrase(ticket.GrossValue.HasValue ? String.Format("{0:C}", ticket.GrossValue) : String.Format("{0:C}", 0), normal));
                valuetotal.HorizontalAlignment = Element.ALIGN_LEFT;
                valuetotal.BorderWidth = 0;
                headerleftTable.AddCell(valuetotal);

                PdfPCell Notes = new PdfPCell(new Phrase("\n\nNOTE: CUSTOMERS ORDERING VEHICLES OFFTHE ROAD DO SO AT THEIR OWN RISK AND RESPONSIBILITY\n\n", normal));
                Notes.HorizontalAlignment = Element.ALIGN_CENTER;
                Notes.Colspan = 2;
                Notes.BorderWidth = 0;
                headerleftTable.AddCell(Notes);

                PdfPCell Notes1 = new PdfPCell(new Phrase("TITLE FOR THESE GOODS WILL NOT PASS UNTIL\nPAYMENT HAS BEEN RECEIVED IN FULL\n\n", normal));
                Notes1.HorizontalAlignment = Element.ALIGN_CENTER;
                Notes1.Colspan = 2;
                Notes1.BorderWidth = 0;
                headerleftTable.AddCell(Notes1);

                PdfPCell Notes2 = new PdfPCell(new Phrase("CE MARKS AND DOP'S WHERE APPLICABLE ARE\nAVAILABLE AT WWW.AGGREGATES.EXAMPLE\n\n", normal));
                Notes2.HorizontalAlignment = Element.ALIGN_CENTER;
                Notes2.Colspan = 2;
                Notes2.BorderWidth = 0;
                headerleftTable.AddCell(Notes2);

                PdfPCell Notes3 = new PdfPCell(new Phrase("RECYCLED AGGREGATES SUPPLIED ARE PRODUCED UNDER A QUALITY MANAGEMENT SCHEME CONFORMING TO THE WRAP AGGREGATES QUALITY PROTOCOL\n\n", normal));
                Notes3.HorizontalAlignment = Element.ALIGN_CENTER;
                Notes3.Colspan = 2;
                Notes3.BorderWidth = 0;
                headerleftTable.AddCell(Notes3);

                PdfPCell Notes4 = new PdfPCell(new Phrase("I CONFIRM THAT I HAVE FULFILLED MY DUTY TO APPLY THE WASTE HIERARCHY AS REQUIRED BY REGULATION 12 OF THE WASTE (ENGLAND AND WALES) REGULATIONS 2011\n\n", normal));
                Notes4.HorizontalAlignment = Element.ALIGN_CENTER;
                Notes4.Colspan = 2;
                Notes4.BorderWidth = 0;
                headerleftTable.AddCell(Notes4);

                PdfPCell driverSignature = new PdfPCell(new Phrase("Operator's Signature", normal));
                driverSignature.HorizontalAlignment = Element.ALIGN_CENTER;
                driverSignature.Colspan = 2;
                driverSignature.BorderWidth = 0;
                headerleftTable.AddCell(driverSignature);
                // The operator signature image is added only when present, while the label above
                // it is always printed.
                if (ticket.ToEmployeeSigniture != null)
                {
                    Image driverSignatureImage = Image.GetInstance(ticket.ToEmployeeSigniture, BaseColor.WHITE);
                    driverSignatureImage.ScaleToFit(100, 100);
                    driverSignatureImage.WidthPercentage = 100;
                    PdfPCell driverInImageBorder = new PdfPCell(driverSignatureImage, false);
                    driverInImageBorder.BorderWidth = 0;
                    driverInImageBorder.HorizontalAlignment = Element.ALIGN_CENTER;
                    driverInImageBorder.Colspan = 2;
                    headerleftTable.AddCell(driverInImageBorder);
                }
                wholeContent.AddCell(headerleftTable);

                PDFDocument.Add(wholeContent);
            }
            catch (Exception ex)
            {
                // The exception's message is read and the exception is then passed on to the
                // caller.
                string strEx = ex.Message;
                throw ex;
            }
        }

        void ThermalTicketResize()
        { 
            
        }

        /// <summary>
        /// Lays out a material ticket as plain tables: the identifiers and flags, the account and
        /// delivery addresses, a six-column line per transaction item, and four signatures with
        /// their signer names, then ends the page. Any exception is passed on to the caller.
        /// </summary>
        void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                //Generate header
                AddTicketGenericHeader();


                Font normal = TableDataFont;
                Font bold = TableDataFontBold;

                PDFDocument.Add(new Paragraph(" "));

                var firstTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                firstTable.SetWidths(new float[] { 20, 20, 20, 20 });
                // The first row holds the ticket number, order number, date and cash sale flag in
                // bold.
                firstTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, bold));
                firstTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, bold));
                firstTable.AddCell(new Phrase("Date: " + ticket.Date, bold));
                firstTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), bold));

                firstTable.SetWidths(new float[] { 20, 20, 20, 20 });

                // Convert.ToBoolean accepts True or False in any case. Anything else, such as 1,
                // throws FormatException, which the catch passes on. An empty value prints No.
                firstTable.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), normal));
                // ParkingTicketValue is parsed with the current culture and printed as currency.
                // An empty value gives 0.
                firstTable.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", string.IsNullOrEmpty(ticket.ParkingTicketValue) ? decimal.Zero : Convert.ToDecimal(ticket.ParkingTicketValue)), normal));
                firstTable.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), normal));
                firstTable.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, normal));

                firstTable.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, normal));
                firstTable.AddCell(new Paragraph("Driver: " + ticket.Driver, normal));

                // A tip ticket number that differs from the ticket's own adds the tip number and
                // outlet. Otherwise two blank cells keep the third row complete.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    firstTable.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, normal));
                    firstTable.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, normal));
                }
                else
                {
                    //Blank cell
                    firstTable.AddCell(new Paragraph(" ", normal));
                    firstTable.AddCell(new Paragraph(" ", normal));
                }

                //Notes
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    // CompleteRow fills the rest of the notes row with default cells. PdfPTable
                    // does not render an incomplete last row, so without this call the notes would
                    // not appear.
                    firstTable.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, normal));
                    firstTable.CompleteRow();
                }

                PDFDocument.Add(firstTable);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable thirdTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                thirdTable.SetWidths(new float[] { 50, 50 });
                thirdTable.AddCell(new Phrase("Account Address:", bold));
                thirdTable.AddCell(new Phrase("Delivery Address:", bold));
                // The account column starts with the account number. Null parts leave blank lines,
                // since string.Format prints null as empty.
                thirdTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", 
                    ticket.AccountNo, 
                    ticket.AccountAddressLine1, 
                    ticket.AccountAddressLine2, 
                    ticket.AccountAddressLine3, 
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode), 
                    normal));

                thirdTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", 
                    ticket.AddressNo, 
                    ticket.AddressName, 
                    ticket.AddressLine1, 
                    ticket.AddressLine2, 
                    ticket.AddressLine3, 
                    ticket.AddressLine4, 
                    ticket.AddressPostcode), 
                    normal));

                PDFDocument.Add(thirdTable);

                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                // Relative widths of 15, 5, 10, 10, 10 and 10 add up to 60, so the product column
                // takes a quarter of the width and the SIC column a twelfth.
                PdfPTable fourthTable = CreateTable(new float[] { 15, 5,10,10,10,10 }, 4, 0, "none");
                fourthTable.AddCell(new Paragraph("Product", bold));
                fourthTable.AddCell(new Paragraph("SIC", bold));
                fourthTable.AddCell(new Paragraph("EWC", bold));
                fourthTable.AddCell(new Paragraph("Unit", bold));
                fourthTable.AddCell(new Paragraph("Outlet", bold));
                fourthTable.AddCell(new Paragraph("Qty", bold));

                // Each item adds six cells, which keeps every row complete.
                foreach (var t in ticket.TransactionItems.Select(x => x))
                {
                    fourthTable.AddCell(new Paragraph(t.Product, normal));
                    fourthTable.AddCell(new Paragraph(t.SicCode, normal));
                    fourthTable.AddCell(new Paragraph(t.EwcCode, normal));
                    fourthTable.AddCell(new Paragraph(t.UnitofSaleDescription, normal));
                    fourthTable.AddCell(new Paragraph(t.Outlet, normal));
                    fourthTable.AddCell(new Paragraph(t.Quantity.ToString(), normal));
                }

                PDFDocument.Add(fourthTable);

                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable fifthTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                fifthTable.SetWidths(new float[] { 50, 50 });
                fifthTable.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, normal));
                fifthTable.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, normal));

                if (ticket.FromOtherSignature != null)
                {
                    Image fromOtherSignature = Image.GetInstance(ticket.FromOtherSignature, BaseColor.WHITE);
                    // ScalePercent 50 halves the customer signature before it goes into its cell.
                    // The other signatures keep their size.
                    fromOtherSignature.SetAbsolutePosition(0, 0);
                    fromOtherSignature.ScalePercent(50.0f);

                    fifthTable.AddCell(Image.GetInstance(fromOtherSignature));
                }
                else
                {
                    fifthTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    fifthTable.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                }
                else
                {
                    fifthTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                // The second pair of rows shows the To names, then the To images below them in the
                // same order.
                fifthTable.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, normal));
                fifthTable.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, normal));

                if (ticket.ToOtherSignature != null)
                {
                    fifthTable.AddCell(Image.GetInstance(ticket.ToOtherSignature, BaseColor.WHITE));
                }
                else
                {
                    fifthTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.ToEmployeeSigniture != null)
                {
                    fifthTable.AddCell(Image.GetInstance(ticket.ToEmployeeSigniture, BaseColor.WHITE));
                }
                else
                {
                    fifthTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(fifthTable);

                // Ends the page so that the next ticket starts on a fresh one.
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                throw ex;
            }        
        }

        /// <summary>
        /// Lays out a skip ticket as a series of four-column tables: type and identifiers; sale and
        /// product; site times; waiting time and waste type; parking and cancellation; skip
        /// numbers; tallies and weights; codes and disposal site; the waste hierarchy statement;
        /// addresses; vehicle and licence; signatures; and two photos. It ends its own page, then
        /// adds a weighbridge ticket when the attached one has any net value. On an exception it
        /// starts a new page and returns, so the remaining tickets still run.
        /// </summary>
        void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                //Generate header
                AddTicketGenericHeader();

                //Try and find a product
                string productDescription = "";
                // The product fields stay empty unless an item is found below.
                string productCode = "";
                string unitDescription = "";
                // The first item whose trimmed ActivityType is K supplies the product code,
                // description and unit. ActivityType must not be null on any item checked before a
                // match.
                var activity = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (activity != null)
                {
                    productCode = activity.Product;
                    productDescription = activity.ProductDescription;
                    unitDescription = activity.UnitofSaleDescription;
                }

                var firstTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                firstTable.SetWidths(new float[] { 20, 20, 20, 20 });
                // The unit description found above is shown as the ticket type.
                firstTable.AddCell(new Phrase("Type: " + unitDescription, TableDataFontBold));
                firstTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                firstTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                firstTable.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(firstTable);

                PDFDocument.Add(new Paragraph(" "));

                Font normal = TableDataFont;

                var secondTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                secondTable.SetWidths(new float[] { 20, 20, 20, 20 });
                secondTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), normal));
                secondTable.AddCell(new Phrase("Date: " + ticket.Date, normal));
                // The code is printed in brackets before the description, or as empty brackets
                // when no item was found.
                secondTable.AddCell(new Phrase("Product: (" + productCode + ") " + productDescription, normal));
                secondTable.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, normal));

                PDFDocument.Add(secondTable);

                PDFDocument.Add(new Paragraph(" "));

                var tt = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                tt.SetWidths(new float[] { 20, 20, 20, 20 });

                tt.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, normal));
                tt.AddCell(new Phrase("Time Start: " + ticket.TimeStart, normal));
                tt.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, normal));
                tt.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, normal));

                PDFDocument.Add(tt);

                PDFDocument.Add(new Paragraph(" "));

                //Waiting time
                var waitingTime = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");

                // Waiting time is the first item whose trimmed Product is WAITING TIME. Its
                // PaymentTotal becomes the charge with two decimals, so 12.5 shows as 12.50, and
                // the charge is 0.00 when there is no such item.
                var thirdTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                thirdTable.SetWidths(new float[] { 20, 20, 20, 20 });

                thirdTable.AddCell(new Phrase("Waiting Time: " + (waitingTime != null ? "Yes" : "No"), normal));
                thirdTable.AddCell(new Phrase("Waiting Time Charge: " + (waitingTime == null ? decimal.Zero : Convert.ToDecimal(waitingTime.PaymentTotal)).ToString("0.00"), normal));
                thirdTable.AddCell(new Phrase("Waste Type Code/Confirmed:", normal));
                // The code and description are joined by a slash, which still prints when both are
                // empty.
                thirdTable.AddCell(new Phrase( ticket.WasteTypeConfCode +"/"+ ticket.WasteTypeConfDesc, normal));

                PDFDocument.Add(thirdTable);

                PDFDocument.Add(new Paragraph(" "));

                //Cancelled
                var cancelledTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                cancelledTable.SetWidths(new float[] { 20, 20, 20, 20 });

                cancelledTable.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), normal));
                // Here the value prints as a plain decimal, so 12.5 stays 12.5.
                cancelledTable.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? decimal.Zero : Convert.ToDecimal(ticket.ParkingTicketValue)), normal));
                cancelledTable.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), normal));
                cancelledTable.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, normal));

                PDFDocument.Add(cancelledTable);

                PDFDocument.Add(new Paragraph(" "));

                //Skip No
                string skipCollNo = "";
                // The skip numbers come from the first transaction item only, and their row is
                // added when either one is non-empty.
                string skipDelNo = "";
                if (ticket.TransactionItems.Count > 0)
                {
                    skipCollNo = ticket.TransactionItems[0].SkipCollectedNo;
                    skipDelNo = ticket.TransactionItems[0].SkipDeliveredNo;
                }

                if (!string.IsNullOrEmpty(skipCollNo) || !string.IsNullOrEmpty(skipDelNo))
                {
                    PdfPTable Sc = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    Sc.SetWidths(new float[] { 20, 20, 20, 20 });

                    Sc.AddCell(new Phrase("Skip Col No: " + skipCollNo, normal));
                    Sc.AddCell(new Phrase("Skip Del No: " + skipDelNo, normal));
                    Sc.AddCell(new Phrase("", normal));
                    Sc.AddCell(new Phrase("", normal));

                    PDFDocument.Add(Sc);

                    PDFDocument.Add(new Paragraph(" "));
                }

                //Tally
                var fourthTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                // The tallies go on the first row and the weights on the second. A missing weight
                // prints nothing, since a null nullable gives an empty string from ToString.
                fourthTable.SetWidths(new float[] { 20, 20, 20, 20 });

                fourthTable.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, normal));
                fourthTable.AddCell(new Phrase("Tally 2: " + ticket.TareTally, normal));
                fourthTable.AddCell(new Phrase("", normal));
                fourthTable.AddCell(new Phrase("", normal));

                fourthTable.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight.ToString(), normal));
                fourthTable.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight.ToString(), normal));
                fourthTable.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight.ToString(), normal));
                fourthTable.AddCell(new Phrase("", normal));

                PDFDocument.Add(fourthTable);

                PDFDocument.Add(new Paragraph(" "));

                //DriverSignature
                PdfPTable seventhTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                seventhTable.SetWidths(new float[] { 20, 20, 20, 20 });
                seventhTable.AddCell(new Phrase("SIC Code: " + ticket.SicCode, normal));

                // The first transaction item's EWC code is used whenever there are items, even if
                // it is empty. The ticket's own code is used only when there are no items.
                string ewcCode = "";
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewcCode = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewcCode = ticket.EwcCode;
                }

                seventhTable.AddCell(new Phrase("EWC Code: " + ewcCode, normal));

                // Colspan 2 lets the disposal site take the last two columns, so the row of SIC,
                // EWC and site is complete.
                seventhTable.DefaultCell.Colspan = 2;
                seventhTable.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, normal));

                PDFDocument.Add(seventhTable);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable wstHierarchy = CreateTable(new float[] { 100}, 4, 0, "none");
                wstHierarchy.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", normal));
                PDFDocument.Add(wstHierarchy);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable eighthTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                eighthTable.SetWidths(new float[] { 50, 50 });
                eighthTable.AddCell(new Phrase("Account Address:", TableDataFontBold));
                eighthTable.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                // The account and delivery address cells are built the same way as in
                // GenerateMaterialTicket.
                eighthTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode),
                    TableDataFont));

                eighthTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo,
                    ticket.AddressName,
                    ticket.AddressLine1,
                    ticket.AddressLine2,
                    ticket.AddressLine3,
                    ticket.AddressLine4,
                    ticket.AddressPostcode),
                    TableDataFont));

                PDFDocument.Add(eighthTable);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable wasteLicense = CreateTable(new float[] { 100 }, 4, 0, "none");
                wasteLicense.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, normal));
                wasteLicense.AddCell(new Paragraph("Driver: " + ticket.Driver, normal));
                wasteLicense.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + ticket.TipOutletWasteCode, normal));
                PDFDocument.Add(wasteLicense);

                PDFDocument.Add(new Paragraph(" "));

                //Add the images
                PdfPTable ninthTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                ninthTable.SetWidths(new float[] { 50, 50 });
                ninthTable.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                // The right heading uses the Driver field.
                ninthTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                if (ticket.FromOtherSignature != null)
                {
                    ninthTable.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.WHITE));
                }
                else
                {
                    ninthTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    ninthTable.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                }
                else
                {
                    ninthTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(ninthTable);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable eleventhTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                eleventhTable.SetWidths(new float[] { 50, 50 });
                eleventhTable.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                eleventhTable.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                if (ticket.Photo1 != null)
                {
                    // The photos are added without a fill colour, unlike the signatures.
                    eleventhTable.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    eleventhTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    eleventhTable.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    eleventhTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(eleventhTable);
                // The skip ticket ends its page here.
                PDFDocument.NewPage();

                //Add a weighbridge ticket if anything is in the net value
                if (ticket.WeighbridgeTicket != null && ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > decimal.Zero)
                {
                    // Added only when the attached weighbridge ticket exists and the sum of its
                    // items' NetValue is above zero. For example, net values of 0 and 0 skip it,
                    // while 0 and 5 add it. The weighbridge ticket then gets a page of its own.
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                // On any exception the page is ended and the method returns normally, so the next
                // ticket starts on a new page.
                PDFDocument.NewPage();
            }        
        }

        /// <summary>
        /// Adds the company address block as flowing text at the top of a ticket, but only when
        /// PageFormatType is not the enum's default value.
        /// </summary>
        void AddTicketGenericHeader()
        {
            if (PageFormatType != default(FormatType))
            {
                PDFDocument.Add(new Phrase("Example Aggregates Plc\r\nQuarry Lane\r\nSampleton\r\nSampleshire\r\nAB1 2CD\r\nTel:(01000) 000000\r\nFax:(01000) 000002", TableDataFontBold));
            }
        }

        /// <summary>
        /// On the item's last page, writes the totals table into the box that AddBackground
        /// outlines. Its four columns of 50, 40, 48 and 58 points start at x 380, so their edges
        /// fall at 430, 470, 518 and 576, on the grid dividers. Three rows of 25 points run down
        /// from y 140 to 65. Labels are white on green, and values keep the table's own background.
        /// </summary>
        void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;

            if (includeFooterTotals)
            {
                PdfPTable footerTable = CreateTable(new float[4], 5, 0, "black");
                footerTable.SetTotalWidth(new float[] { 50, 40, 48, 58 });
                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                footerTable.DefaultCell.VerticalAlignment = Element.ALIGN_BOTTOM;
                // The default background is saved so that the value cells can go back to it after
                // each green label.
                BaseColor cellColor = footerTable.DefaultCell.BackgroundColor;
                footerTable.DefaultCell.FixedHeight = 25f;

                footerTable.DefaultCell.BackgroundColor = green;
                footerTable.AddCell(new Phrase("TOTAL QTY", whiteHeaderFont));
                footerTable.DefaultCell.BackgroundColor = cellColor;
                // TOTAL QTY is the sum of Qty over all of the item's products, not just this
                // page's, printed with plain ToString.
                footerTable.AddCell(new Phrase(_reportItems[CurrentRecord].Products.Sum(a => a.Qty).ToString(), TableQuestionnaireDataFont));
                footerTable.DefaultCell.BackgroundColor = green;
                footerTable.AddCell(new Phrase("GOODS TOTAL", whiteHeaderFont));
                footerTable.DefaultCell.BackgroundColor = cellColor;
                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // Row 1 holds TOTAL QTY, its sum, GOODS TOTAL, and Nett with two decimals,
                // right-aligned.
                footerTable.AddCell(new Phrase(string.Format("{0:f2}", _reportItems[CurrentRecord].Nett), TableContentFontLarger));
                // Row 2 starts with a blank, followed by VAT @, the VatRate and the Vat amount.
                footerTable.AddCell(new Phrase(" ", TableQuestionnaireDataFont));
                footerTable.DefaultCell.BackgroundColor = green;
                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                footerTable.AddCell(new Phrase("VAT @", whiteHeaderFont));
                footerTable.DefaultCell.BackgroundColor = cellColor;
                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                footerTable.AddCell(new Phrase(string.Format("{0:f2}", _reportItems[CurrentRecord].VatRate), TableContentFontLarger));
                footerTable.AddCell(new Phrase(string.Format("{0:f2}", _reportItems[CurrentRecord].Vat), TableContentFontLarger));
                // Row 3 starts with a blank, followed by TOTAL PAYABLE across two columns and the
                // Total in the last column.
                footerTable.AddCell(new Phrase(" ", TableQuestionnaireDataFont));
                footerTable.DefaultCell.BackgroundColor = green;
                footerTable.DefaultCell.Colspan = 2;
                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                footerTable.AddCell(new Phrase("TOTAL PAYABLE", whiteHeaderFont));
                footerTable.DefaultCell.Colspan = 1;
                footerTable.DefaultCell.BackgroundColor = cellColor;
                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                footerTable.AddCell(new Phrase(string.Format("{0:f2}", _reportItems[CurrentRecord].Total), TableContentFontLarger));
                // The top-left corner goes at (380, 140), the top of the totals box.
                footerTable.WriteSelectedRows(0, 5, 380, 140, canvas);
            }
        }

        /// <summary>
        /// Writes one page's slice of the current item's products as a table on the direct content.
        /// A green header row comes first, then, for each product from position from up to to - 1,
        /// its date, ticket number, name with collection address, reference, unit, quantity, rate
        /// and value. from must be less than the product count, since products[from] is read before
        /// the loop; GenerateReportData only calls this with at least one row.
        /// </summary>
        void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;

            PdfPTable table = CreateTable(new float[8], 5, 0, "none");
            // Eight columns that add up to 553 points, set as absolute widths so that the table
            // can be written at x 22.
            table.SetTotalWidth(new float[] { 60, 60, 180, 55, 50, 45, 43, 60 });
            table.DefaultCell.BorderWidth = 0;

            Font font8 = TableQuestionnaireDataFont;
            Font font10 = TableQuestionnaireDataFontBold;

            // Sorted by name and then HaulierRef on every call. from and to are positions in this
            // order.
            PDFInvoiceItem.Product[] products = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ThenBy(a => a.HaulierRef).ToArray();

            table.DefaultCell.BackgroundColor = green;
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("DELIVERY DATE", whiteHeaderFont));
            table.AddCell(new Phrase("CONVEYANCE NOTE No.", whiteHeaderFont));
            table.AddCell(new Phrase("MATERIAL", whiteHeaderFont));
            table.AddCell(new Phrase("REF.", whiteHeaderFont));
            table.AddCell(new Phrase("UNIT", whiteHeaderFont));
            table.AddCell(new Phrase("QTY", whiteHeaderFont));
            table.AddCell(new Phrase("RATE PER UNIT", whiteHeaderFont));
            table.AddCell(new Phrase("VALUE", whiteHeaderFont));

            table.DefaultCell.BackgroundColor = BaseColor.WHITE;

            string prd = products[from].ProductName;
            int k = 0;
            for (k = from; k < to; k++)
            {
                PDFInvoiceItem.Product product = products[k];
                prd = product.ProductName;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Dates print as dd-MM-yyyy.
                table.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", product.Date), TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(product.TicketNo, TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // The material cell holds the product name, a line break, and the collection
                // address in lower case.
                string matValue = GetAddressForMaterialColumn(product);
                table.AddCell(new Phrase(product.ProductName + "\r\n" + matValue.ToLower(), TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Only an exactly empty CustomerOrderNo falls back to ItemCustomerOrderNo. A null
                // one is passed on as it is.
                table.AddCell(new Phrase((product.CustomerOrderNo != string.Empty ? product.CustomerOrderNo : product.ItemCustomerOrderNo), TableContentFontLarger));
                table.AddCell(new Phrase(product.UnitDesc, TableContentFontLarger));
                // Quantity, rate and value print with two decimals, so 3.5 becomes 3.50.
                table.AddCell(new Phrase(string.Format("{0:f2}", product.Qty), TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.UnitPrice), TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.Net), TableContentFontLarger));
            }
            
            // The table's top-left corner is at (22, 570), so the green header row sits just under
            // the top band values and the slice runs down the grid from there. The header row is
            // repeated on every page.
            table.WriteSelectedRows(0, (to - from) + k, 22, 570, canvas);
        }

        /// <summary>
        /// Uses the same header, columns, sort, cells and position as AddCreditNoteRows, for
        /// contract advance items that are not credit notes.
        /// </summary>
        void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;


            PdfPTable table = CreateTable(new float[8], 5, 0, "none");

            table.SetTotalWidth(new float[] { 60, 60, 180, 55, 50, 45, 43, 60 });

            table.DefaultCell.BorderWidth = 0;

            Font font8 = TableQuestionnaireDataFont;
            Font font10 = TableQuestionnaireDataFontBold;

            PDFInvoiceItem.Product[] products = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ThenBy(a => a.HaulierRef).ToArray();

            table.DefaultCell.BackgroundColor = green;
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("DELIVERY DATE", whiteHeaderFont));
            table.AddCell(new Phrase("CONVEYANCE NOTE No.", whiteHeaderFont));
            table.AddCell(new Phrase("MATERIAL", whiteHeaderFont));
            table.AddCell(new Phrase("REF.", whiteHeaderFont));
            table.AddCell(new Phrase("UNIT", whiteHeaderFont));
            table.AddCell(new Phrase("QTY", whiteHeaderFont));
            table.AddCell(new Phrase("RATE PER UNIT", whiteHeaderFont));
            table.AddCell(new Phrase("VALUE", whiteHeaderFont));

            table.DefaultCell.BackgroundColor = BaseColor.WHITE;

            string prd = products[from].ProductName;
            int k = 0;
            for (k = from; k < to; k++)
            {
                PDFInvoiceItem.Product product = products[k];
                prd = product.ProductName;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Dates print as dd-MM-yyyy, and the material cell again carries the lower-cased
                // collection address under the name.
                table.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", product.Date), TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(product.TicketNo, TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                string matValue = GetAddressForMaterialColumn(product);
                table.AddCell(new Phrase(product.ProductName + "\r\n" + matValue.ToLower(), TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // As in the other row methods, only an exactly empty CustomerOrderNo falls back to
                // ItemCustomerOrderNo.
                table.AddCell(new Phrase((product.CustomerOrderNo != string.Empty ? product.CustomerOrderNo : product.ItemCustomerOrderNo), TableContentFontLarger));
                table.AddCell(new Phrase(product.UnitDesc, TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.Qty), TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.UnitPrice), TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.Net), TableContentFontLarger));
            }

            // Written at (22, 570), the same point as the other row layouts, so the grid lines
            // from AddBackground fit every layout.
            table.WriteSelectedRows(0, (to - from) + k, 22, 570, canvas);
        }

        /// <summary>
        /// Joins the non-empty collection address line, town and postcode, upper-cased, with a
        /// comma and a space between them. For example, A, an empty town and P give "A, P". When
        /// all three are empty the result is an empty string, so the material cell then ends with
        /// an empty second line.
        /// </summary>
        string GetAddressForMaterialColumn(PDFInvoiceItem.Product product)
        {
            string address = string.Empty;
            List<string> outputAddresslist = new List<string>();

            if (!string.IsNullOrEmpty(product.CollectionAddress1)) outputAddresslist.Add(product.CollectionAddress1.ToUpper());
            if (!string.IsNullOrEmpty(product.CollectionTown)) outputAddresslist.Add(product.CollectionTown.ToUpper());
            if (!string.IsNullOrEmpty(product.CollectionPostcode)) outputAddresslist.Add(product.CollectionPostcode.ToUpper());

            return String.Join(", ", outputAddresslist.ToArray());
        }

        /// <summary>
        /// Uses the same header, columns, sort, cells and position as AddCreditNoteRows, for
        /// arrears items whose ItemGroupType is 'C'.
        /// </summary>
        void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;
            
            PdfPTable table = CreateTable(new float[8], 5, 0, "none");
            table.SetTotalWidth(new float[] { 60, 60, 180, 55, 50, 45, 43, 60 });
            table.DefaultCell.BorderWidth = 0;

            Font font8 = TableQuestionnaireDataFont;
            Font font10 = TableQuestionnaireDataFontBold;

            PDFInvoiceItem.Product[] products = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ThenBy(a => a.HaulierRef).ToArray();

            table.DefaultCell.BackgroundColor = green;
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("DELIVERY DATE", whiteHeaderFont));
            table.AddCell(new Phrase("CONVEYANCE NOTE No.", whiteHeaderFont));
            table.AddCell(new Phrase("MATERIAL", whiteHeaderFont));
            table.AddCell(new Phrase("REF.", whiteHeaderFont));
            table.AddCell(new Phrase("UNIT", whiteHeaderFont));
            table.AddCell(new Phrase("QTY", whiteHeaderFont));
            table.AddCell(new Phrase("RATE PER UNIT", whiteHeaderFont));
            table.AddCell(new Phrase("VALUE", whiteHeaderFont));

            table.DefaultCell.BackgroundColor = BaseColor.WHITE;

            string prd = products[from].ProductName;
            int k = 0;
            for (k = from; k < to; k++)
            {
                PDFInvoiceItem.Product product = products[k];
                prd = product.ProductName;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", product.Date), TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(product.TicketNo, TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                string matValue = GetAddressForMaterialColumn(product);
                table.AddCell(new Phrase(product.ProductName + "\r\n" + matValue.ToLower(), TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The reference falls back to ItemCustomerOrderNo only when CustomerOrderNo is
                // exactly empty.
                table.AddCell(new Phrase((product.CustomerOrderNo != string.Empty ?  product.CustomerOrderNo : product.ItemCustomerOrderNo), TableContentFontLarger));
                table.AddCell(new Phrase(product.UnitDesc, TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.Qty), TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.UnitPrice), TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.Net), TableContentFontLarger));
            }
            
            // Written at (22, 570) like the other row layouts.
            table.WriteSelectedRows(0, (to - from) + k, 22, 570, canvas);
        }

        /// <summary>
        /// Uses the same header, columns, sort, cells and position as AddCreditNoteRows, for
        /// arrears items that are not consolidated.
        /// </summary>
        void AddArrearsRows(int from, int to)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;
            

            PdfPTable table = CreateTable(new float[8], 5, 0, "none");
            table.SetTotalWidth(new float[] { 60, 60, 180, 55, 50, 45, 43, 60 });
            table.DefaultCell.BorderWidth = 0;

            Font font8 = TableQuestionnaireDataFont;
            Font font10 = TableQuestionnaireDataFontBold;

            PDFInvoiceItem.Product[] products = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ThenBy(a => a.HaulierRef).ToArray();

            table.DefaultCell.BackgroundColor = green;
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("DELIVERY DATE", whiteHeaderFont));
            table.AddCell(new Phrase("CONVEYANCE NOTE No.", whiteHeaderFont));
            table.AddCell(new Phrase("MATERIAL", whiteHeaderFont));
            table.AddCell(new Phrase("REF.", whiteHeaderFont));
            table.AddCell(new Phrase("UNIT", whiteHeaderFont));
            table.AddCell(new Phrase("QTY", whiteHeaderFont));
            table.AddCell(new Phrase("RATE PER UNIT", whiteHeaderFont));
            table.AddCell(new Phrase("VALUE", whiteHeaderFont));

            
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;

            string prd = products[from].ProductName;
            int k = 0;
            for (k = from; k < to; k++)
            {
                PDFInvoiceItem.Product product = products[k];
                prd = product.ProductName;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", product.Date), TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(product.TicketNo, TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                string matValue = GetAddressForMaterialColumn(product);
                // The product name and the lower-cased collection address share the wide material
                // column, separated by a line break.
                table.AddCell(new Phrase(product.ProductName + "\r\n" + matValue.ToLower(), TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase((product.CustomerOrderNo != string.Empty ? product.CustomerOrderNo : product.ItemCustomerOrderNo), TableContentFontLarger));
                table.AddCell(new Phrase(product.UnitDesc, TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.Qty), TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.UnitPrice), TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.Net), TableContentFontLarger));
            }
            
            // Written at (22, 570) like the other row layouts, with the header row on top.
            table.WriteSelectedRows(0, (to - from) + k, 22, 570, canvas);
        }
    }
}
