/*
 * Turns a list of invoice records into one A4 PDF built in a memory stream, with optional ticket
 * pages after each record. GeneratePDF stores the records, sender and settings, opens the
 * document, lets GenerateReportData walk the records through the thread-static CurrentRecord
 * index, closes the document and returns the rewound stream. Invoice pages are drawn at fixed
 * coordinates: AddBackground lays out the sender block, titles and grid lines, AddHeader and
 * AddMessageBoxes fill the upper part, AddDataRows writes one page's slice of products and
 * AddFooter adds totals on the last page. Ticket pages instead flow as tables added to the
 * document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using FenbeNia;
using static FenbeNia.WeighbridgeHelper;
using Image = iTextSharp.text.Image;
using Font = iTextSharp.text.Font;
using Rectangle = System.Drawing.Rectangle;


namespace Zalronia.Reporting.Finance.Invoice
{

    /// <summary>
    /// Each instance owns one Document, bound by its constructor to one PdfWriter and one
    /// MemoryStream. GeneratePDF closes that document at the end, and iText rejects content added
    /// after Close, so an instance serves a single GeneratePDF call. The invoice-page helpers all
    /// read the record at _reportItems[CurrentRecord], so they only work while GenerateReportData's
    /// loop has CurrentRecord pointing at a valid index.
    /// </summary>
    public class PDFInvoiceHelper2 : PDFInvoiceBase
    {
        /// <summary>
        /// ShowHeader and ShowFooter are shared by every instance in the process. Sender and
        /// CurrentRecord are kept per thread, so each GeneratePDF call overwrites them only for
        /// its own thread.
        /// </summary>
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Settings handed to GeneratePDF. GenerateReportData overwrites AddressPosition and
        /// ContractServicesHeaderMessage for some records and puts back the values captured before
        /// its loop at the start of every record, so AddMessageBoxes always sees the values meant
        /// for the current record.
        /// </summary>
        private ExtraSettings extraSettings;
        [ThreadStatic]
        public static int CurrentRecord = 0;
        /// <summary>
        /// The writer bound to PDFDocument. Its DirectContent is the canvas that every absolutely
        /// positioned piece of the invoice pages is drawn on, separate from the flowing content
        /// added through PDFDocument.Add.
        /// </summary>
        public PdfWriter pdfWrite;
        public static int maxRecordCount = 29;
        /// <summary>
        /// Logo loaded once per GeneratePDF call from the sender's header image URL. When it is
        /// null, AddBackground draws no logo and AddTicketGenericHeader puts a blank cell in the
        /// logo slot. The same Image object is positioned and scaled by AddBackground before any
        /// ticket header reuses it.
        /// </summary>
        private Image hi;
        BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        /// <summary>
        /// Table fonts are sized relative to PDFBase.TableContentFontSize: one point larger for the
        /// normal and bold data fonts, two points larger for the item grid and totals, three points
        /// larger for the green bold grand total.
        /// </summary>
        Font TableDataFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.BLACK);
        Font TableDataFontBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, Font.BOLD, BaseColor.BLACK);
        Font TableDataFontLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 2, BaseColor.BLACK);
        Font TableDataFontBoldLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 2, Font.BOLD, BaseColor.BLACK);
        Font TableDataFontBoldLargerGreen = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 3, Font.BOLD, new BaseColor(0, 204, 51));

        /// <summary>
        /// Starts true and is set to false by AddDataRows as soon as an arrears product has an
        /// EventItemTypeId other than 2, including null. Nothing in this class sets it back to
        /// true, so once cleared it stays false for every later record and ticket of this instance.
        /// GenerateSkipTicket reads it to choose which transaction item describes the skip.
        /// </summary>
        private bool ChargeInvoice = true;
        /// <summary>
        /// iText's Document takes margins in the order left, right, top, bottom, while this
        /// constructor takes left, top, right, bottom, so the arguments are reordered when passed
        /// on. For example, (10, 20, 30, 40) gives left 10, right 30, top 20 and bottom 40. The
        /// margins only affect content added through PDFDocument.Add, such as ticket tables; the
        /// invoice pages are drawn at absolute points and ignore them.
        /// </summary>
        public PDFInvoiceHelper2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance ties the writer to the document and the stream, so every later Open,
            // Add, NewPage and Close on PDFDocument writes PDF bytes into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Both page event overrides in itsEvents have empty bodies, so attaching this handler
            // draws nothing at page starts or ends.
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same setup as the four-argument constructor, plus control over whether the writer closes
        /// DocumentMemoryStream when the document is closed.
        /// </summary>
        public PDFInvoiceHelper2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // With false, Document.Close leaves the MemoryStream open, so GeneratePDF can rewind
            // it and the caller can read it afterwards. With true, the writer closes the stream
            // together with the document.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Builds the whole PDF in one pass and returns the instance's own stream. The records,
        /// sender and settings are stored in fields first, because GenerateReportData and every
        /// helper it calls read them from there rather than taking parameters.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format)
        {
            ReportTitle = reportTitle;
            _reportItems = reportItems;
            // Sender is thread-static, so this assignment is visible only to helpers running on
            // the calling thread, and two threads using different instances do not see each
            // other's sender.
            Sender = sender;
            PageFormatType = FormatType.Email;
            extraSettings = _extraSettings;

            // The document has to be open before anything is drawn on pdfWrite.DirectContent or
            // added to PDFDocument; opening it starts the first page.
            PDFDocument.Open();

            GenerateReportData();
            // Close finishes the last page and writes the remaining PDF structure into the stream.
            // After this no more content can be added to this instance's document.
            PDFDocument.Close();

            // Closing the document also closes the stream unless the second constructor set
            // CloseStream to false. Setting Position on a closed MemoryStream throws, and the
            // empty catch absorbs that, so the stream is returned in both cases; it is rewound
            // only when it was left open.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch
            {
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Renders every record in _reportItems, in list order, into the open document. For each
        /// record it draws the first invoice page, splits the products over as many pages as the
        /// line budget needs, adds the totals footer on the last of them, starts a new page and
        /// then adds ticket pages when they are wanted.
        /// </summary>
        private void GenerateReportData()
        {
            BaseColor cellBorderColor = BaseColor.BLACK;

            // The logo is resolved once for the whole call, not once per record, because all
            // records share the same Sender.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            // The settings' starting values are captured before the loop so each record can start
            // from them, whatever an earlier record changed.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            // CurrentRecord is thread-static and keeps its value between calls on the same thread,
            // so it must be reset before the loop reads _reportItems[CurrentRecord]. With an empty
            // list the loop body never runs and no invoice page is drawn.
            CurrentRecord = 0;
            // The loop ends on exact equality with the count, so CurrentRecord has to grow by
            // exactly one per pass, which the last statement of the body does.
            while (CurrentRecord != _reportItems.Count)
            {
                PDFInvoiceItem item = _reportItems[CurrentRecord];

                // Line budget for one page of the item grid; one line is roughly one product row
                // with a short order number.
                int dataItemsInPortrait = 21;
                // Characters of order number that fit on one grid line; used to work out how many
                // lines a product takes.
                int width = 10;




                // A consolidated arrears invoice changes the shared extraSettings. The values
                // are restored here for each record, so the changes apply to that record only.
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                if (item.ItemGroupType == 'C' && item.InvType == InvoiceType.Arrears)
                {


                    // An arrears invoice is not ContractAdvance, so AddMessageBoxes takes its
                    // second branch for this record and prints the site message below in a
                    // bordered box.
                    extraSettings.AddressPosition = AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + item.AddressName;



                }
                // Each of these two conditions takes 2 lines from the budget. A non-credit
                // contract advance invoice that also carries a run message gets 21 - 2 - 2 = 17
                // lines per page; one with neither keeps all 21.
                if (item.InvType == InvoiceType.ContractAdvance && item.CreditNote == false)
                {
                    dataItemsInPortrait -= 2;
                }
                if (!string.IsNullOrEmpty(item.InvoiceRunMessage))
                {
                    dataItemsInPortrait -= 2;
                }


                // The first page of a record is drawn before the number of pages is known, so its
                // background gets no totals rule; AddFooter still adds the totals text when all
                // products fit here.
                AddBackground(false);
                // The address and message boxes go only on a record's first page; continuation
                // pages get the header but no message boxes.
                AddHeader();
                AddMessageBoxes();


                // The products are taken as an array so the paging loop can index them and compare
                // against a fixed length.
                var mainPage = _reportItems[CurrentRecord].Products.ToArray();
                

                {
                    int i = 0;
                    int from = 0;

                    // Each pass of this loop produces one page of the item grid: it collects
                    // products until the line budget is used, writes them, and starts a
                    // continuation page when products remain.
                    while (i < mainPage.Count())
                    {
                        // The line count starts again at zero for every page, while the budget
                        // itself stays the same for every page of the record.
                        int extraLinesThisPage = 0;
                        // With a budget of 21 and every order number at most ten characters long,
                        // each product costs one line, so after the 21st product 21 > 21 fails and
                        // the page holds 21 products.
                        while (dataItemsInPortrait > extraLinesThisPage)
                        {
                            // Each product costs one line per started ten characters of its order
                            // number, because the order number column wraps at about that width.
                            // An order number of 23 characters costs ceil(23 / 10) = 3 lines, and
                            // an empty one still costs 1. The check runs after the item is counted, so
                            // the last item on a page can push the total past the budget. A page
                            // always takes at least one item, so the loop cannot stall on an item
                            // that is taller than the whole budget.
                            extraLinesThisPage += Math.Max(1, (int)Math.Ceiling((double)mainPage[i].OrderNo.Length / width));
                            i = i + 1;

                            // Stops the inner loop as soon as all products are taken, even with
                            // budget left, so the index never runs past the array.
                            if (i == mainPage.Count())
                            {
                                break;
                            }

                        }

                       

                        // Writes products with indexes from up to i - 1; the next page starts at
                        // i.
                        AddDataRows(from, i);
                        from = i;
                        // Totals are drawn only when this page took the last product; on earlier
                        // pages AddFooter draws nothing.
                        AddFooter(i == mainPage.Count());
                        // Products remain, so a continuation page is started and its background
                        // and header are drawn before the next pass fills the grid.
                        if (i < mainPage.Count())
                        {
                            PDFDocument.NewPage();
                            // This branch only runs while i is below the count, so includeTotals
                            // is false here: continuation pages get no totals rule, and the
                            // AddFooter call below draws nothing.
                            bool includeTotals = i == mainPage.Count();
                            AddBackground(includeTotals);


                            AddHeader();
                            AddFooter(includeTotals);
                        }



                    }

                    // Ends the record's invoice pages so that ticket pages or the next record
                    // start on a page of their own.
                    PDFDocument.NewPage();
                }


                // Tickets are added only when the static PDFBase.AttachTickets switch is on and
                // the record is not a credit note.
                if (PDFBase.AttachTickets == true && item.CreditNote == false)
                {
                    AddTickets();
                }





                // Moves to the next record; every helper reads the record through this index.
                CurrentRecord = CurrentRecord + 1;
            }
        }


        /// <summary>
        /// Page event handler attached by both constructors. Its start and end page overrides are
        /// empty, so the handler adds nothing to any page.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }

            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                cb.SetFontAndSize(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();

            }
        }

        /// <summary>
        /// Fills the variable fields of the upper part of the page: invoice address, delivery
        /// address, invoice date and account number, each in its own fixed rectangle, plus a
        /// reference line for credit notes. AddBackground draws the matching labels at x 315, so
        /// the two methods must keep their coordinates in step.
        /// </summary>
        private void AddHeader()
        {
            {
                PdfContentByte cb = pdfWrite.DirectContent;
                iTextSharp.text.pdf.ColumnText ct = new iTextSharp.text.pdf.ColumnText(cb);

                ct = new iTextSharp.text.pdf.ColumnText(cb);
                string address1 = BuildAddress(_reportItems[CurrentRecord].InvoiceAddress);
                Phrase phrase = new Phrase(address1.ToUpper(), TableContentFontLarger);
                // The invoice address goes into a box from x 30 to 350 and y 575 to 690 with
                // 10-point leading, so about 115 / 10 = 11 lines fit; ColumnText.Go writes only
                // what fits the rectangle, so longer text is cut off.
                ct.SetSimpleColumn(phrase,30f, 690f - 115, 350f, 690f, 10, Element.ALIGN_LEFT );
                ct.Go();

                ct = new iTextSharp.text.pdf.ColumnText(cb);
                string address2 = BuildAddress(_reportItems[CurrentRecord].DeliveryAddress);
                Phrase addressdel = new Phrase(address2.ToUpper(), TableContentFontLarger);
                // The delivery address uses the same height as the invoice address but sits from x
                // 380 to 550, to the right of the "Site:" label that AddBackground draws at x 315
                // on the same top line of y 690.
                ct.SetSimpleColumn(addressdel, 380f, 690f - 115, 550f, 690f, 10, Element.ALIGN_LEFT);
                ct.Go();

                 ct = new iTextSharp.text.pdf.ColumnText(cb);
                Phrase date = new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFont);
                // The date box spans y 600 to 612, beside the "Invoice Date:" label that
                // AddBackground places between y 590 and 612.
                ct.SetSimpleColumn(date, 400f, 612f, 600f, 750f-150 , 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new iTextSharp.text.pdf.ColumnText(cb);
                Phrase accno = new Phrase(_reportItems[CurrentRecord].AccountNo, TableDataFont);
                // 750 - 160 = 590, so the account number box runs from y 590 to 600, on the same
                // band as the "Account No:" label.
                ct.SetSimpleColumn(accno, 400f, 750f - 160, 600f, 600f, 10, Element.ALIGN_LEFT);
                ct.Go();

                // A credit note also shows the number of the invoice it credits, written as raw
                // text at the point (230, 703), between the document title at x 20 to 200 and the
                // document number at x 400 to 575 on the same band.
                if (_reportItems[CurrentRecord].CreditNote)
                {
                    PdfContentByte pdfContent = pdfWrite.DirectContent;
                    pdfContent.BeginText();
                    pdfContent.SetTextMatrix(230, 703);
                    pdfContent.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), 11);
                    pdfContent.ShowText(string.Format("\nReference Invoice {0}", _reportItems[CurrentRecord].CreditingDocumentId));
                    pdfContent.EndText();
                }
             
                    
            }
        }

        /// <summary>
        /// Builds the boxes for the contract service period, the header message and the invoice run
        /// message in a three-column table whose outer columns are thin spacers, then writes it at
        /// a fixed position. It also adds a blank phrase to the document flow.
        /// </summary>
        private void AddMessageBoxes()
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            // The 5 / 500 / 5 layout puts each box in the wide middle column; every row below adds
            // an empty cell on each side so it stays three cells wide.
            PdfPTable outerTable = PDFBase.CreateTable(new[] { 5f, 500f, 5f }, 5f, 0f, "none");

            outerTable.SetTotalWidth(new[] { 5f, 500, 5f });

           

            int totalHeight = 0;
            // Non-credit contract advance invoices get a box naming the site and the service
            // period, with the header message nested inside it when there is one.
            if (_reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && _reportItems[CurrentRecord].CreditNote == false)
            {
                PdfPCell cell = new PdfPCell();
                cell.BorderWidth = 1f;
                cell.Padding = 5f;
                cell.BorderColor = WebColors.GetRgbColor("lightgrey");

                // Two-column inner table holding label and value pairs; its rows sit inside the
                // single middle cell of the outer table.
                PdfPTable innerCell = PDFBase.CreateTable(new[] { 30f, 70f }, 5f, 0f, "lightgrey");
                innerCell.AddCell(new Phrase("Charges for services to:", TableDataFont));
                innerCell.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, TableDataFontBold));
                innerCell.AddCell(new Phrase("For the period from:", TableDataFont));
                // Both dates are formatted with ToShortDateString, so their format follows the
                // current culture.
                innerCell.AddCell(new Phrase(string.Format("{0} to {1}", _reportItems[CurrentRecord].FromDate.ToShortDateString(), _reportItems[CurrentRecord].ToDate.ToShortDateString()), TableDataFontBold));
                if (string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage) == false)
                {
                    // The header message spans both inner columns so it runs under the label and
                    // value pairs at full width.
                    PdfPCell nestedCell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10f, Font.BOLD, BaseColor.GREEN)));
                    nestedCell.Colspan = 2;
                    nestedCell.BorderWidth = 0;
                    nestedCell.PaddingLeft = 5;
                    nestedCell.PaddingRight = 5;
                    innerCell.AddCell(nestedCell);
                    totalHeight += 1;
                }


                cell.AddElement(innerCell);
                outerTable.AddCell("");
                outerTable.AddCell(cell);
                outerTable.AddCell("");
                totalHeight += 2;
            }
            else if (string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage) == false)
            {
                // For any other invoice type, a non-empty header message gets a bordered box of
                // its own; for consolidated arrears this is the site message set in
                // GenerateReportData.
                PdfPCell cell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10f, Font.BOLD, BaseColor.BLACK)));
                cell.BorderWidth = 0;
                cell.Padding = 15f;
                cell.BorderWidth = 1f;
                cell.BorderColor = WebColors.GetRgbColor("lightgrey");
                outerTable.AddCell("");
                outerTable.AddCell(cell);
                outerTable.AddCell("");
                totalHeight += 1;
            }

            // The invoice run message is boxed for every invoice type and comes after the box from
            // either branch above.
            if (string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage) == false)
            {
                PdfPCell cell = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, FontFactory.GetFont("Helvetica", 10f, Font.NORMAL, BaseColor.BLACK)));
                cell.BorderWidth = 0;
                cell.Padding = 5f;
                cell.BorderWidth = 1f;
                cell.BorderColor = WebColors.GetRgbColor("lightgrey");
                outerTable.AddCell("");
                outerTable.AddCell(cell);
                outerTable.AddCell("");
                totalHeight += 1;
            }

            // Only whether totalHeight is above zero matters for writing: it is used as the end
            // row, and WriteSelectedRows stops at the table's last row. The table is placed with
            // its top-left corner at (25, 175), below the grid's bottom edge at y 200.
            if (totalHeight > 0) outerTable.WriteSelectedRows(0, totalHeight, 25f, 175f, cb);

            // Adds a blank phrase to the document flow; everything else in this method is drawn at
            // absolute positions.
            PDFDocument.Add(new iTextSharp.text.Phrase(" ", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, BaseColor.BLACK)));

        }


        /// <summary>
        /// Writes the grid's header row and the products with indexes from to to - 1 into a
        /// seven-column table and places it at the top of the grid. The column widths match the
        /// vertical lines drawn by AddBackground, so the two must change together.
        /// </summary>
        private void AddDataRows(int from,int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            int count = to;
            Font font = TableDataFontLarger;

            // The zero widths only set the column count to seven; the absolute widths come from
            // SetTotalWidth on the next line.
            PdfPTable table = PDFBase.CreateTable(new float[7], 5f, 0f, "none");

            // The widths add up to 550 points. Placed at x 20, the column edges fall at 80, 130,
            // 360, 425, 470, 520 and 570, which are the x positions of the vertical lines in
            // AddBackground.
            table.SetTotalWidth(new float[] { 60, 50, 230, 65, 45, 50, 50 });
            table.DefaultCell.FixedHeight = 0f;

            // Alignment is set on the default cell before each header cell: Date and Ticket
            // centred, Description left, the remaining four centred. AddArrearsRows changes the
            // same default cell alignment as it adds cells.
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("Date", TableDataFontLarger));
            table.AddCell(new Phrase("Ticket", TableDataFontLarger));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(" Description", TableDataFontLarger));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("Order No", TableDataFontLarger));
            table.AddCell(new Phrase("Qty", TableDataFontLarger));
            table.AddCell(new Phrase("Price", TableDataFontLarger));
            table.AddCell(new Phrase("Value", TableDataFontLarger));

            // Credit notes list their products in the same way whatever their invoice type.
            if (_reportItems[CurrentRecord].CreditNote)
            {
                //Print all lines
                while (from != to)
                {
                    var mainItems = _reportItems[CurrentRecord].Products[from];
                    this.AddArrearsRows(mainItems, table);
                    from++;
                }
            }
            else
            {
                // Only ContractAdvance and Arrears add product rows; for any other type the table
                // holds only the header row.
                switch (_reportItems[CurrentRecord].InvType)
                {
                    case InvoiceType.ContractAdvance:
                        //Print all lines in one table
                        while (from != to)
                        {
                            var mainItems = _reportItems[CurrentRecord].Products[from];
                            this.AddArrearsRows(mainItems, table);
                            from++;
                        }
                        break;
                    case InvoiceType.Arrears:
                        //Print lines separately
                        while (from != to)
                        {
                            var mainItems = _reportItems[CurrentRecord].Products[from];
                            string description = mainItems.ProductName;
                            // Any arrears product whose EventItemTypeId is not exactly 2, null
                            // included, clears ChargeInvoice for the rest of this instance.
                            if (mainItems.EventItemTypeId != 2) ChargeInvoice = false;
                            if (mainItems.EventItemTypeId != null && mainItems.EventItemTypeId == 1)
                            {
                                description = "Surcharge " + description;

                            }
                            this.AddArrearsRows(mainItems, table);
                            from++;
                        }
                        break;
                }

            }

            // The table's top-left corner goes to (20, 585), the top of the grid's header band. On
            // a first page with from 0 and to 21 the table has 22 rows and rows 0 to 21 are
            // written; on a later page such as from 21 to 40 it has 20 rows, and the end value of
            // 41 is cut to the table's last row by iText.
            table.WriteSelectedRows(0, to + 1, 20f, 750 - 165, cb);

        }


        /// <summary>
        /// Draws the parts of an invoice page that do not depend on the page's products: logo,
        /// sender block, document title and number, field labels and the grid lines. The rule above
        /// the totals is drawn only when includeFooterTotals is true.
        /// </summary>
        private void AddBackground(bool includeFooterTotals)
        {
            PdfContentByte cb = pdfWrite.DirectContent;


            // SetAbsolutePosition fixes the image's lower-left corner at (20, 750), so the logo
            // grows upward from there; ScaleToFit keeps the aspect ratio within 250 by 300 points.
            if (hi != null)
            {
                hi.SetAbsolutePosition(20, 750);
                hi.ScaleToFit(250, 300);
                cb.AddImage(hi);
            }


            PdfContentByte text = cb;
            ColumnText ct = new ColumnText(text);
            // Sender lines are right-aligned between x 350 and 570 in 10-point-high bands stepping
            // down by about 13 points: 815, 803, 790, 777 and so on. One ColumnText is reused for
            // all of them, each SetSimpleColumn call giving it new text and a new rectangle.
            Phrase phrase = new Phrase(Sender.Name.ToUpper(), FontFactory.GetFont("Helvetica", 10f, Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(phrase, 350f , 815f, 570f, 825f, 9,  Element.ALIGN_RIGHT);
            ct.Go();

            Phrase phPh = new Phrase(Sender.Address1, FontFactory.GetFont("Helvetica", 10f, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(phPh, 350f , 803f, 570f, 813f, 9, Element.ALIGN_RIGHT);
            ct.Go();

            Phrase phPh2 = new Phrase(Sender.Address2, FontFactory.GetFont("Helvetica", 10f, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(phPh2, 350f, 790f, 570f, 800f, 9, Element.ALIGN_RIGHT);
            ct.Go();
            


            Phrase phPh3 = new Phrase(Sender.Postcode, FontFactory.GetFont("Helvetica", 10f, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(phPh3, 350f, 777f, 570f, 787f, 9, Element.ALIGN_RIGHT);
            ct.Go();


            // CashAccount is a nullable flag; only an explicit true takes this branch, and null is
            // treated like false.
            if (_reportItems[CurrentRecord].CashAccount != null && (bool)_reportItems[CurrentRecord].CashAccount)
            {
                Phrase phPh4 = new Phrase("Tel: 020 0000 0001", FontFactory.GetFont("Helvetica", 10f, Font.NORMAL, BaseColor.BLACK));
                ct.SetSimpleColumn(phPh4, 350f, 764f, 570f, 774f, 9, Element.ALIGN_RIGHT);
                ct.Go();

                Phrase phPh5 = new Phrase("Fax: " + Sender.Fax, FontFactory.GetFont("Helvetica", 10f, Font.NORMAL, BaseColor.BLACK));
                ct.SetSimpleColumn(phPh5, 350f, 751f, 570f, 761f, 9, Element.ALIGN_RIGHT);
                ct.Go();

                Phrase phPh6 = new Phrase(Sender.Website, FontFactory.GetFont("Helvetica", 10f, Font.NORMAL, BaseColor.BLACK));
                ct.SetSimpleColumn(phPh6, 350f, 738f, 570f, 748f, 9, Element.ALIGN_RIGHT);
                ct.Go();
            }
            else
            {
                // The non-cash branch shows a different fixed telephone line and adds one extra
                // fixed line before the website, which moves the website down to the band from y
                // 725 to 735.
                Phrase phPh4 = new Phrase("Tel: 020 0000 0002", FontFactory.GetFont("Helvetica", 10f, Font.NORMAL, BaseColor.BLACK));
                ct.SetSimpleColumn(phPh4, 350f, 764f, 570f, 774f, 9, Element.ALIGN_RIGHT);
                ct.Go();

                Phrase phPh5 = new Phrase("Fax: " + Sender.Fax, FontFactory.GetFont("Helvetica", 10f, Font.NORMAL, BaseColor.BLACK));
                ct.SetSimpleColumn(phPh5, 350f, 751f, 570f, 761f, 9, Element.ALIGN_RIGHT);
                ct.Go();

                Phrase phPh6 = new Phrase("accounts@sampleskiphire.example", FontFactory.GetFont("Helvetica", 10f, Font.NORMAL, BaseColor.BLACK));
                ct.SetSimpleColumn(phPh6, 350f, 738f, 570f, 748f, 9, Element.ALIGN_RIGHT);
                ct.Go();
                Phrase phPh7 = new Phrase(Sender.Website, FontFactory.GetFont("Helvetica", 10f, Font.NORMAL, BaseColor.BLACK));
                ct.SetSimpleColumn(phPh7, 350f, 725f, 570f, 735f, 9, Element.ALIGN_RIGHT);
                ct.Go();
            }


            ct = new ColumnText(text);
            // The title and the number share the band from y 695 to 715, the title left-aligned at
            // x 20 and the number right-aligned ending at x 575, which is the grid's right edge.
            Phrase phPh8 = new Phrase(_reportItems[CurrentRecord].CreditNote ? "Credit Note" : "Sales Invoice", FontFactory.GetFont("Helvetica", 14f, Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(phPh8, 20f, 695f, 200f, 715f, 12, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(text);
            Phrase phPh9 = new Phrase((_reportItems[CurrentRecord].CreditNote ? "Credit Note No: " : "Invoice No: ") + _reportItems[CurrentRecord].InvoiceId.ToString(), FontFactory.GetFont("Helvetica", 14f, Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(phPh9, 400f, 695f, 575f, 715f, 12, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(text);
            // Field labels are drawn at x 315 next to the values that AddHeader places; their y
            // ranges must match AddHeader's boxes.
            Phrase phPh11 = new Phrase("Site:" , FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(phPh11, 315f, 680f, 415f, 690f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(text);
            Phrase phPh12 = new Phrase("Invoice Date:", FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(phPh12, 315f, 590f, 415f, 612f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(text);
            Phrase phPh13 = new Phrase("Account No:", FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(phPh13, 315f, 750f - 160, 415f, 760f - 160, 10, Element.ALIGN_LEFT);
            ct.Go();




            // Saving and restoring the graphics state keeps the 0.3-point black stroke from
            // affecting anything drawn later on the same canvas.
            cb.SaveState();
            cb.SetLineWidth(0.3f);
            cb.SetColorStroke(BaseColor.BLACK);
            // Outer box of the body from (20, 200) to (575, 695).
            cb.MoveTo(20, 200);
            cb.LineTo(575, 200);
            cb.LineTo(575, 695);
            cb.LineTo(20, 695);
            cb.LineTo(20, 200);

            // 750 - 165 = 585; this short vertical line separates the address area from x 310
            // upward to the top of the box.
            cb.MoveTo(310, 750- 165);
            cb.LineTo(310, 695);

            // Column lines run from the grid's header band at y 585 down to the bottom of the box
            // at y 200, at the column edges of AddDataRows's table.
            cb.MoveTo(80, 750 - 165);
            cb.LineTo(80, 200); //Date col

            cb.MoveTo(130, 750- 165);
            cb.LineTo(130, 200); //Ticket

            cb.MoveTo(360, 750 - 165);
            cb.LineTo(360, 200); //Order No

            cb.MoveTo(425, 750 - 165);
            cb.LineTo(425, 200); //Qty

            cb.MoveTo(470, 750- 165);
            cb.LineTo(470, 200); //Price

            cb.MoveTo(520, 750- 165);
            cb.LineTo(520, 200); //Value

            // The lines at y 585 and 750 - 185 = 565 bound the column header band of the grid.
            cb.MoveTo(20, 750- 165);
            cb.LineTo(575, 750- 165);

            cb.MoveTo(20, 750- 185);
            cb.LineTo(575, 750- 185);

            // The rule at y 120 is the top edge of the totals table that AddFooter writes at (445,
            // 120).
            if (includeFooterTotals)
            {
                cb.MoveTo(20, 120);
                cb.LineTo(575, 120);
            }

            // One Stroke call draws every path segment built since SaveState.
            cb.Stroke();

            cb.RestoreState();

        }


        /// <summary>
        /// Draws the VAT number, payment terms, footer message and the totals table when
        /// includeFooterTotals is true, and draws nothing otherwise.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            {

                PdfContentByte cb = pdfWrite.DirectContent;
                if (includeFooterTotals)
                {
                    iTextSharp.text.pdf.ColumnText ct = new iTextSharp.text.pdf.ColumnText(cb);
                    // The VAT number comes from Sender and sits from y 125 to 135, just above the
                    // totals rule at y 120.
                    string vatNo = "VAT NO. " + Sender.VatNo;
                    Phrase vatPhrase = new Phrase(vatNo, FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK));
                    ct.SetSimpleColumn(vatPhrase, 20f, 125f, 200f, 135f, 10, Element.ALIGN_LEFT);
                    ct.Go();

                    // Terms text appears only when AccountInvoiceTerms is non-empty, but the
                    // number shown comes from AccountInvoiceTermsDays. With days of 30 the line
                    // reads "Payment Terms: Strictly 30 days net"; with empty terms it reads
                    // "Payment Terms: " and nothing after it.
                    string terms = !string.IsNullOrEmpty(_reportItems[CurrentRecord].AccountInvoiceTerms) ? "Strictly " + _reportItems[CurrentRecord].AccountInvoiceTermsDays.ToString().ToUpper() + " days net" : "";
                    ct = new ColumnText(cb);
                    Phrase termsPhrase = new Phrase("Payment Terms: " + terms, FontFactory.GetFont("Helvetica", 8f, Font.BOLDITALIC, BaseColor.BLACK));
                    ct.SetSimpleColumn(termsPhrase, 20f, 105f, 200f, 115f, 10, Element.ALIGN_LEFT);
                    ct.Go();
                    ct = new ColumnText(cb);
                    // The footer message box is 430 points wide and 40 high with 10-point leading,
                    // so about four lines fit and anything longer is cut off.
                    Phrase terms2Phrase = new Phrase(extraSettings.FooterMessage, FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK));
                    ct.SetSimpleColumn(terms2Phrase, 20f, 55f, 450f, 95f, 10, Element.ALIGN_LEFT);
                    ct.Go();



                    // Two columns, Sub-Total, VAT and Total labels on the left and their amounts
                    // on the right; currency symbol and separators follow the current culture.
                    PdfPTable totalsTable = PDFBase.CreateTable(new float[2], 4f, 0f, "black");

                    // 70 + 60 = 130 points wide, so when written at x 445 the table ends at x 575,
                    // the right edge of the box.
                    totalsTable.SetTotalWidth(new[] { 70, 60f });

                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    totalsTable.DefaultCell.BorderColor = BaseColor.BLACK;
                    totalsTable.DefaultCell.BorderWidth = 0.5f;
                    totalsTable.DefaultCell.VerticalAlignment = Element.ALIGN_CENTER;
                    totalsTable.AddCell(new Phrase("Sub-Total", TableDataFontLarger));
                    totalsTable.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
                    // The rate is formatted with one decimal place and parsed back to a decimal,
                    // which keeps that one place: 20 becomes "20.0" and 17.5 stays "17.5".
                    // Formatting and parsing both use the current culture, so they agree on the
                    // decimal separator.
                    totalsTable.AddCell(new Phrase("VAT at " + Convert.ToDecimal(string.Format("{0:0.0}", _reportItems[CurrentRecord].VatRate)).ToString() + "%", TableDataFontLarger));
                    totalsTable.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));
                    totalsTable.AddCell(new Phrase("Total", TableDataFontLarger));
                    totalsTable.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Total), TableDataFontBoldLargerGreen));
                    // Rows 0 to 2 are written with the table's top-left corner at (445, 120).
                    totalsTable.WriteSelectedRows(0, 3, 445f, 120f, cb);
                }
            }
        }


        /// <summary>
        /// Adds ticket pages for the current record when it carries ticket details; a null list
        /// adds nothing.
        /// </summary>
        private void AddTickets()
        {
            var headerItems = _reportItems[CurrentRecord].TicketDetails;
            if (headerItems != null)
                GenerateTickets(headerItems);

        }



        /// <summary>
        /// Renders each ticket by its EventTypeId: 3 as a skip ticket, 4 as a material ticket, 1 as
        /// a single charge ticket, and 6 as a weighbridge ticket only when it comes from an
        /// external supplier; any other value gets no ticket body. Whatever the type, a ticket's
        /// associated images then go in a table on their own, followed by a new page.
        /// </summary>
        private void GenerateTickets(List<FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut> data)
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
                    // The weighbridge ticket is printed with this ticket's number as its second
                    // reference; GenerateTonnageTicket does not start a page itself, so the page
                    // break is added here.
                    if (data[i].ExternalSupplier)
                    {
                        GenerateTonnageTicket(data[i].TicketNo, data[i].WeighbridgeTicket);
                        PDFDocument.NewPage();
                    }
                }

                // The image page is added even when the ticket body was skipped for its type.
                if (data[i].AssociatedImages != null && data[i].AssociatedImages.Count > 0)
                {
                    PdfPTable imageTable = PDFBase.CreateTable(new[] { 90f }, 2, 0, "none");
                    imageTable.DefaultCell.BorderWidth = 0;
                    imageTable.DefaultCell.BorderColor = BaseColor.WHITE;

                    foreach (System.Drawing.Image img in data[i].AssociatedImages)
                    {
                        System.Drawing.Image image = img;
                        Bitmap bmp = new Bitmap(image);
                        // Each image is copied into a 32-bit ARGB bitmap before it is handed to
                        // iText.
                        Bitmap bmp1 = bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);
                        // iText's GetInstance for a System.Drawing image encodes it in the given
                        // format, here GIF, and builds the PDF image from the encoded result.
                        Image iTextImage = Image.GetInstance(bmp1, System.Drawing.Imaging.ImageFormat.Gif);
                        PdfPCell c = new PdfPCell();
                        // Each image is scaled to fit within 500 by 600 points, keeping its aspect
                        // ratio, so one image fills at most about one page.
                        iTextImage.ScaleToFit(500, 600);
                        c.AddElement(iTextImage);

                        c.BorderWidth = 0;
                        c.BorderColor = BaseColor.WHITE;

                        imageTable.AddCell(c);

                        // Both bitmaps are disposed once GetInstance has returned with the encoded
                        // image.
                        bmp.Dispose();
                        bmp1.Dispose();

                    }

                    // All images of one ticket go into a single-column table, followed by a new
                    // page.
                    PDFDocument.Add(imageTable);
                    PDFDocument.NewPage();
                }
            }
        }


        /// <summary>
        /// Adds a weighbridge ticket: the generic header, then vehicle, driver, ticket number and
        /// date, the two addresses, a nine-column line table and the two signatures. Any exception
        /// is caught and discarded without a page break, so content added before the failure stays
        /// and the caller's next NewPage still runs.
        /// </summary>
        private void GenerateTonnageTicket(string originalTicketNo, WeighbridgePdfTicket ticket)
        {
            try
            {
                #region Main Header

                AddTicketGenericHeader();

                #endregion

                #region Sub Header

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                PdfPTable subHeaderTable = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                subHeaderTable.SetWidths(new[] { 20f, 20f, 20f, 20f });

                subHeaderTable.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                subHeaderTable.AddCell(new Phrase("Driver: " + ticket.Driver, FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                // With a weighbridge number of W12 and an original number of T34 the cell reads
                // "Ticket No: W12 / T34"; an empty original number leaves just W12.
                subHeaderTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo + (!string.IsNullOrEmpty(originalTicketNo) ? " / " + originalTicketNo.ToString() : ""), FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                subHeaderTable.AddCell(new Phrase("Date:" + ticket.Date, FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));

                PDFDocument.Add(subHeaderTable);

                #endregion

                #region Parties

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                PdfPTable partiesTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                partiesTable.SetWidths(new[] { 50f, 50f });

                partiesTable.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                partiesTable.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                // Each address is six lines joined by newlines; empty parts leave blank lines, so
                // both address blocks keep the same height.
                partiesTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK)));
                partiesTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.DeliveryAddressName, ticket.DeliveryAddressLine1, ticket.DeliveryAddressLine2, ticket.DeliveryAddressLine3, ticket.DeliveryAddressLine4, ticket.DeliveryAddressPostcode), FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK)));



                PDFDocument.Add(partiesTable);

                #endregion

                #region Details Table

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                // Nine equal columns; every item below adds exactly nine cells, so each item fills
                // one row.
                PdfPTable detailsTable = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f ,20f }, 4, 0, "none");
                detailsTable.SetWidths(new[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f });
                Font headerFont = FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK);
                detailsTable.AddCell(new Paragraph("Product", headerFont));
                detailsTable.AddCell(new Paragraph("Unit", headerFont));
                detailsTable.AddCell(new Paragraph("Container", headerFont));
                detailsTable.AddCell(new Paragraph("Qty", headerFont));
                detailsTable.AddCell(new Paragraph("Tare", headerFont));
                detailsTable.AddCell(new Paragraph("Gross", headerFont));
                detailsTable.AddCell(new Paragraph("Net", headerFont));
                detailsTable.AddCell(new Paragraph("PPU", headerFont));
                
                detailsTable.AddCell(new Paragraph("Net Total", headerFont));

                Font contentFont = FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK);
                // Weights are printed with ToString, while PPU and net are already text on the
                // item.
                foreach (var item in ticket.Items)
                {
                    detailsTable.AddCell(new Paragraph(item.Product, contentFont));
                    detailsTable.AddCell(new Paragraph(item.Unit, contentFont));
                    detailsTable.AddCell(new Paragraph(item.Container, contentFont));
                    detailsTable.AddCell(new Paragraph(item.Qty.ToString(), contentFont));
                    detailsTable.AddCell(new Paragraph(item.WeightTare.ToString(), contentFont));
                    detailsTable.AddCell(new Paragraph(item.WeightGross.ToString(), contentFont));
                    detailsTable.AddCell(new Paragraph(item.WeightNett.ToString(), contentFont));
                    detailsTable.AddCell(new Paragraph(item.PPU, contentFont));
                    detailsTable.AddCell(new Paragraph(item.Net, contentFont));
                }
                PDFDocument.Add(detailsTable);

                #endregion

                #region Signatures

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                PdfPTable signaturesTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                signaturesTable.SetWidths(new[] { 50f, 50f });

                signaturesTable.AddCell(new Phrase("Operator Signature: ", FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK)));
                signaturesTable.AddCell(new Phrase("Driver Signature: ", FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK)));

                // Set after the label row is added, so only the row holding the signature images
                // or empty cells is 100 points high.
                signaturesTable.DefaultCell.FixedHeight = 100f;
                if (ticket.OperatorSignature != null)
                {
                    System.Drawing.Image image = ticket.OperatorSignature;
                    Bitmap bmp = new Bitmap(image);
                    Bitmap bmp1 = bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);
                    signaturesTable.AddCell(Image.GetInstance(bmp1, System.Drawing.Imaging.ImageFormat.Gif));
                    bmp.Dispose();
                    bmp1.Dispose();
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    System.Drawing.Image image = ticket.DriverSignature;
                    Bitmap bmp = new Bitmap(image);
                    Bitmap bmp1 = bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);
                    signaturesTable.AddCell(Image.GetInstance(bmp1, System.Drawing.Imaging.ImageFormat.Gif));
                    bmp.Dispose();
                    bmp1.Dispose();
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(signaturesTable);

                #endregion
            }
            catch (System.Exception ex)
            {
                // The failure is swallowed and the method returns, leaving the partly built ticket
                // in the document.
                string s = ex.Message;
            }
        }


        /// <summary>
        /// Adds a single charge ticket: generic header, type, order and ticket numbers, sale
        /// details, addresses, notes for permit products, signatures and two photos, then a new
        /// page. Any exception is caught, the partly built content stays, and a new page is started
        /// so the next ticket begins on a fresh page.
        /// </summary>
        private void GenerateSingleChargeTicket(FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                #region Main Header

                AddTicketGenericHeader();

                #endregion


                #region Sub Header

                string itemDescription = "";
                string itemProduct = "";
                string unit = "";
                // The ticket is described by its first transaction item whose trimmed ActivityType
                // is exactly "K"; when there is none, the type, product code and description stay
                // empty.
                var transactionItem = ticket.TransactionItems.FirstOrDefault(x =>
                    x.ActivityType.Trim() == "K");
                if (transactionItem != null)
                {
                    itemProduct = transactionItem.Product;
                    itemDescription = transactionItem.ProductDescription;
                    unit = transactionItem.UnitofSaleDescription;
                }
                PdfPTable subHeaderTable = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                subHeaderTable.SetWidths(new[] { 20f, 20f, 20f, 20f });


                subHeaderTable.AddCell(new Phrase("Type: " + unit, TableDataFontBold));
                subHeaderTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                subHeaderTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                subHeaderTable.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(subHeaderTable);

                #endregion


                #region Sub Header

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                PdfPTable subHeaderTable2 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                subHeaderTable2.SetWidths(new[] { 20f, 20f, 20f, 20f });
                Font subHeaderFont = TableDataFont;

                subHeaderTable2.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), subHeaderFont));
                subHeaderTable2.AddCell(new Phrase("Date: " + ticket.Date, subHeaderFont));
                subHeaderTable2.AddCell(new Phrase("Product: (" + itemProduct + ") " + itemDescription, subHeaderFont));
                subHeaderTable2.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, subHeaderFont));

                PDFDocument.Add(subHeaderTable2);

                #endregion

                #region Parties Table

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                PdfPTable partiesTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                partiesTable.SetWidths(new[] { 50f, 50f });

                partiesTable.AddCell(new Phrase("Account Address:", TableDataFontBold));
                partiesTable.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                // The account block starts with the account number and has six lines; the delivery
                // block starts with the address number and has seven.
                partiesTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), TableDataFont));
                partiesTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo,ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), TableDataFont));

                PDFDocument.Add(partiesTable);

                #endregion


                #region Details Table

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                
                // The notes table appears only when the product code is exactly "PERMIT" or "PE";
                // the comparison is case-sensitive.
                if (itemProduct=="PERMIT" || itemProduct =="PE")
                {
                    PdfPTable detailsTable = PDFBase.CreateTable(new[] {  100f }, 4, 0, "none");
                    detailsTable.AddCell(new Paragraph("Notes: " + ticket.Notes, subHeaderFont));
                    
                    PDFDocument.Add(detailsTable);
                }
              
                #endregion

                #region Signatures

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                PdfPTable signaturesTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                signaturesTable.SetWidths(new[] { 50f, 50f });

                signaturesTable.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                signaturesTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                if (ticket.FromOtherSignature != null)
                {
                    // Here the signatures are passed straight to GetInstance as GIF, without the
                    // ARGB copy the other tickets make.
                    signaturesTable.AddCell(Image.GetInstance(ticket.FromOtherSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    signaturesTable.AddCell(Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(signaturesTable);

                #endregion


                #region Images Table

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable imagesTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                imagesTable.SetWidths(new[] { 50f, 50f });

                imagesTable.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                imagesTable.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                // Both photo cells are always present, with an empty cell where a photo is
                // missing, so the two-column rows stay complete.
                if (ticket.Photo1 != null)
                {
                    imagesTable.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    imagesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    imagesTable.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    imagesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }


                PDFDocument.Add(imagesTable);
                PDFDocument.NewPage();

                #endregion
            }
            catch (System.Exception ex)
            {
                // Any content added before the failure stays in the document; the new page below
                // keeps the next ticket from running on into it.
                string s = ex.Message;

                // Continue because old stuff all mashed up in erroneous data
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Adds a material ticket: generic header, ticket and order data, addresses, parking and
        /// cancellation details, vehicle and driver, the fixed declaration, a product table, four
        /// signature slots and optional photos, then a new page. Unlike the other ticket methods, a
        /// failure is rethrown and leaves GenerateTickets and GeneratePDF.
        /// </summary>
        private void GenerateMaterialTicket(FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                Font contentFont = TableDataFont;
                Font normalFont = TableDataFontBold;

                #region Header Table

                PdfPTable headerTable = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                headerTable.SetWidths(new[] { 20f, 20f, 20f, 20f });

                headerTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, normalFont));
                headerTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, normalFont));
                headerTable.AddCell(new Phrase("Date: " + ticket.Date, normalFont));
                headerTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), normalFont));

                PDFDocument.Add(headerTable);

                #endregion

                #region Parties Table

                PdfPTable partiesTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                partiesTable.SetWidths(new[] { 50f, 50f });

                partiesTable.AddCell(new Phrase("Account Address:", normalFont));
                partiesTable.AddCell(new Phrase("Delivery Address:", normalFont));
                partiesTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), contentFont));
                partiesTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), contentFont));

                PDFDocument.Add(partiesTable);

                #endregion

                //Parking ticket
                PdfPTable parkingTicketTable = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                parkingTicketTable.SetWidths(new[] { 20f, 20f, 20f, 20f });
                // The parking field is text converted with Convert.ToBoolean, which accepts "true"
                // or "false" in any case and throws a FormatException for anything else; that
                // exception reaches the catch below and is rethrown. Inside this branch the flag
                // is already true, so the cell always reads "Yes".
                if (!string.IsNullOrEmpty(ticket.ParkingTicket) && Convert.ToBoolean(ticket.ParkingTicket))
                {
                    parkingTicketTable.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No"), contentFont));
                    // An empty charge is shown as zero; otherwise the text is converted to decimal
                    // and formatted as currency in the current culture.
                    parkingTicketTable.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)), contentFont));
                }
                else
                {
                    parkingTicketTable.AddCell(new Phrase(""));
                    parkingTicketTable.AddCell(new Phrase(""));
                }
                // Parking and cancellation share one four-column row; each pair is replaced by two
                // empty cells when it does not apply, so the row always has four cells.
                if (ticket.Cancelled)
                {
                    parkingTicketTable.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), contentFont));
                    parkingTicketTable.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, contentFont));
                }
                else
                {
                    parkingTicketTable.AddCell(new Phrase(""));
                    parkingTicketTable.AddCell(new Phrase(""));
                }

                PDFDocument.Add(parkingTicketTable);

                #region Vehicle & Driver

                PdfPTable vehicleAndDriver = PDFBase.CreateTable(new[] { 100f }, 4, 0, "none");

                vehicleAndDriver.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, contentFont));
                vehicleAndDriver.AddCell(new Paragraph("Driver: " + ticket.Driver, contentFont));
                // The tip ticket lines appear only when a tip ticket number exists and differs
                // from the ticket's own number.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    vehicleAndDriver.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, contentFont));
                    vehicleAndDriver.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, contentFont));
                }

                PDFDocument.Add(vehicleAndDriver);

                #endregion

                #region Main Paragraph

                PdfPTable mainParagraph = PDFBase.CreateTable(new[] { 100f }, 4, 0, "none");
                mainParagraph.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", contentFont));

                PDFDocument.Add(mainParagraph);

                #endregion

                #region Details & Signatures

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                // Six columns, the first three times as wide as the second; every transaction item
                // adds six cells, so each item fills one row.
                PdfPTable detailsTable = PDFBase.CreateTable(new[] { 15f, 5f, 10f, 10f, 10f, 10f }, 4, .4f, "black");
                detailsTable.AddCell(new Paragraph("Product", normalFont));
                detailsTable.AddCell(new Paragraph("SIC", normalFont));
                detailsTable.AddCell(new Paragraph("EWC", normalFont));
                detailsTable.AddCell(new Paragraph("Unit", normalFont));
                detailsTable.AddCell(new Paragraph("Outlet", normalFont));
                detailsTable.AddCell(new Paragraph("Qty", normalFont));
                foreach (var item in ticket.TransactionItems.Select(x => x))
                {
                    detailsTable.AddCell(new Paragraph(item.Product, contentFont));
                    detailsTable.AddCell(new Paragraph(item.SicCode, contentFont));
                    detailsTable.AddCell(new Paragraph(item.EwcCode, contentFont));
                    detailsTable.AddCell(new Paragraph(item.UnitofSale, contentFont));
                    detailsTable.AddCell(new Paragraph(item.Outlet , contentFont));
                    detailsTable.AddCell(new Paragraph(Convert.ToString(item.Quantity), contentFont));
                }
                PDFDocument.Add(detailsTable);



                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                // Two columns holding four slots: a row of labels and a row of images for the
                // signatures taken at collection, then the same for delivery.
                PdfPTable signaturesTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                signaturesTable.SetWidths(new[] { 50f, 50f });

                signaturesTable.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, contentFont));
                signaturesTable.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, contentFont));
                if (ticket.FromOtherSignature != null)
                {
                    System.Drawing.Image image = ticket.FromOtherSignature;
                    Bitmap bmp = new Bitmap(image);
                    Bitmap bmp1 = bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);
                    Image iTextImage = Image.GetInstance(bmp1, System.Drawing.Imaging.ImageFormat.Gif);
                    PdfPTable imgCell = PDFBase.CreateTable(new[] { 50f }, 4, 0, "none");
                    // Each signature image sits in a nested one-column table whose cells are 100
                    // points high, which sets the height of the image row.
                    imgCell.DefaultCell.FixedHeight = 100f;
                    imgCell.AddCell(iTextImage);
                    signaturesTable.AddCell(imgCell);
                    bmp.Dispose();
                    bmp1.Dispose();
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    System.Drawing.Image image = ticket.DriverSignature;
                    Bitmap bmp = new Bitmap(image);
                    Bitmap bmp1 = bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);

                    Image iTextImage = Image.GetInstance(bmp1, System.Drawing.Imaging.ImageFormat.Gif);
                    PdfPTable imgCell = PDFBase.CreateTable(new[] { 50f }, 4, 0, "none");
                    imgCell.DefaultCell.FixedHeight = 100f;
                    imgCell.AddCell(iTextImage);
                    signaturesTable.AddCell(imgCell);

                    bmp.Dispose();
                    bmp1.Dispose();
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                signaturesTable.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, contentFont));
                signaturesTable.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, contentFont));
                if (ticket.ToOtherSignature != null)
                {
                    // The delivery signatures are passed to GetInstance with a colour instead of a
                    // format and go in cells 130 points high.
                    Image iTextImage = Image.GetInstance(ticket.ToOtherSignature, BaseColor.RED);
                    PdfPTable imgCell = PDFBase.CreateTable(new[] { 50f }, 4, 0, "none");
                    imgCell.DefaultCell.FixedHeight = 130f;
                    imgCell.AddCell(iTextImage);
                    signaturesTable.AddCell(imgCell);

                }
                else
                {
                    signaturesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.ToEmployeeSigniture != null)
                {
                    Image iTextImage = Image.GetInstance(ticket.ToEmployeeSigniture, BaseColor.RED);
                    PdfPTable imgCell = PDFBase.CreateTable(new[] { 50f }, 4, 0, "none");
                    imgCell.DefaultCell.FixedHeight = 130f;
                    imgCell.AddCell(iTextImage);
                    signaturesTable.AddCell(imgCell);
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(signaturesTable);

                #endregion


                #region Images


                // The photo table is shown only when the ticket has associated images, although it
                // displays Photo1 and Photo2; GenerateTickets then prints the associated images
                // again on a page of their own.
                if (ticket.AssociatedImages != null && ticket.AssociatedImages.Count > 0)
                {
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                    PdfPTable imagesTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                    imagesTable.SetWidths(new[] { 50f, 50f });

                    imagesTable.AddCell(new Phrase("Photo 1: ", contentFont));
                    imagesTable.AddCell(new Phrase("Photo 2: ", contentFont));

                    if (ticket.Photo1 != null)
                    {
                        Image img = Image.GetInstance(ticket.Photo1);
                        // Photo1 is forced to exactly 30 by 30 points, while Photo2 below is
                        // scaled to 30 percent of its own size, so the two photos can end up
                        // different sizes.
                        img.ScaleAbsolute(30f, 30f);
                        imagesTable.AddCell(img);
                    }
                    else
                    {
                        imagesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (ticket.Photo2 != null)
                    {
                        Image img = Image.GetInstance(ticket.Photo2);
                        img.ScalePercent(30f); // SCALE IMAGES
                        imagesTable.AddCell(img);
                    }
                    else
                    {
                        imagesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(imagesTable);
                }


                #endregion

                // On success the ticket ends with a page break, so the next ticket or record
                // starts on a new page.
                PDFDocument.NewPage();
            }
            catch(Exception ex)
            {
                string s = ex.Message;
                // Rethrowing passes the failure up through GenerateTickets to GeneratePDF's
                // caller; nothing on the way catches it.
                throw ex;
            }
        }

        /// <summary>
        /// Adds a skip ticket: generic header, several rows of sub-header details, waste and
        /// parking data, the fixed declaration, addresses, vehicle and driver, signatures, photos
        /// and a fixed note, then a new page. A weighbridge ticket follows when its lines add up to
        /// a positive net value. Any exception is swallowed and a new page started.
        /// </summary>
        private void GenerateSkipTicket(FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                #region Main Header

                AddTicketGenericHeader();

                #endregion

                #region Sub Header

                string itemDescription = "";
                string unit = "";
                // The describing item must have ActivityType "K", a product other than permit or
                // pe in any case, and an EventItemTypeId equal to 2 while ChargeInvoice is true,
                // or other than 2 once an arrears product has cleared it. When nothing matches,
                // type and product stay empty.
                var transactionItem = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K" && x.Product.ToLower() != "permit" && x.Product.ToLower() != "pe" && (!ChargeInvoice ? (x.EventItemTypeId != 2) : x.EventItemTypeId == 2));
                if (transactionItem != null)
                {
                    itemDescription = transactionItem.ProductDescription;
                    unit = transactionItem.UnitofSaleDescription;
                }
                PdfPTable subHeaderTable = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                subHeaderTable.SetWidths(new[] { 20f, 20f, 20f, 20f });


                subHeaderTable.AddCell(new Phrase("Type: " + unit, TableDataFontBold));
                subHeaderTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                subHeaderTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                subHeaderTable.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(subHeaderTable);

                #endregion


                #region Sub Header

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                PdfPTable subHeaderTable2 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                subHeaderTable2.SetWidths(new[] { 20f, 20f, 20f, 20f });
                Font subHeaderFont = TableDataFont;

                subHeaderTable2.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), subHeaderFont));
                subHeaderTable2.AddCell(new Phrase("Date: " + ticket.Date, subHeaderFont));
                subHeaderTable2.AddCell(new Phrase("Product: " + itemDescription, subHeaderFont));
                subHeaderTable2.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, subHeaderFont));

                PDFDocument.Add(subHeaderTable2);

                #endregion

                #region SubHeader Part 2

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                PdfPTable subHeaderTable3 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                subHeaderTable3.SetWidths(new[] { 20f, 20f, 20f, 20f });



                subHeaderTable3.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, subHeaderFont));
                subHeaderTable3.AddCell(new Phrase("Time Start: " + ticket.TimeStart, subHeaderFont));
                subHeaderTable3.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, subHeaderFont));
                subHeaderTable3.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, subHeaderFont));

                PDFDocument.Add(subHeaderTable3);

                #endregion


                #region Waste Type

                // The waiting time row appears only for an item whose trimmed product is exactly
                // "WAITING TIME"; its charge is printed with two decimals, so 12.5 becomes
                // "12.50".
                var wasteChargeItem = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                PdfPTable subHeaderTable4 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                subHeaderTable4.SetWidths(new[] { 20f, 20f, 20f, 20f });

                subHeaderTable4.AddCell(new Phrase("Waste Type Code/Confirmed:", subHeaderFont));
                subHeaderTable4.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, subHeaderFont));
                if (wasteChargeItem != null)
                {
                    subHeaderTable4.AddCell(new Phrase("Waiting Time: Yes", subHeaderFont));
                    subHeaderTable4.AddCell(new Phrase("Waiting Time Charge: " + (System.Convert.ToDecimal(wasteChargeItem == null ? 0 : wasteChargeItem.PaymentTotal)).ToString("0.00"), subHeaderFont));
                }
                else
                {
                    subHeaderTable4.AddCell(new Phrase("", subHeaderFont));
                    subHeaderTable4.AddCell(new Phrase("", subHeaderFont));
                }

                PDFDocument.Add(subHeaderTable4);
                #endregion


                #region SubHeader Part 3

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                PdfPTable subHeaderTable5 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                subHeaderTable5.SetWidths(new[] { 20f, 20f, 20f, 20f });


                // The parking value here is printed as a plain number, empty text becoming "0",
                // unlike the currency formatting on the material ticket. An unparsable parking
                // flag throws into this method's catch, ending the ticket early on a new page.
                subHeaderTable5.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No"), subHeaderFont));
                subHeaderTable5.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), subHeaderFont));

                subHeaderTable5.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), subHeaderFont));
                subHeaderTable5.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, subHeaderFont));

                PDFDocument.Add(subHeaderTable5);


                PdfPTable subHeaderTable6 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                subHeaderTable6.SetWidths(new[] { 20f, 20f, 20f, 20f });

                subHeaderTable6.AddCell(new Phrase("SIC Code: " + ticket.SicCode, subHeaderFont));
                string ewcCode = "";


                // The EWC code is taken from the first transaction item when there are any items,
                // and from the ticket itself only when the list is empty.
                if ((ticket.TransactionItems.Count() > 0))
                {
                    ewcCode = ticket.TransactionItems.FirstOrDefault().EwcCode;
                    
                }
                else
                {
                    ewcCode = ticket.EwcCode;
                }
                subHeaderTable6.AddCell(new Phrase("EWC Code: " + ewcCode, subHeaderFont));

                // Setting the default colspan to 2 after the SIC and EWC cells lets the disposal
                // site cell fill the two remaining columns, completing the four-column row.
                subHeaderTable6.DefaultCell.Colspan = 2;
                subHeaderTable6.AddCell(new Phrase("Disposal Site: " + ticket.TipOutletName, subHeaderFont));


                PDFDocument.Add(subHeaderTable6);

                #endregion

                #region Main Paragraph

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                PdfPTable mainParagraph = PDFBase.CreateTable(new[] { 100f }, 4, 0, "none");
                mainParagraph.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", subHeaderFont));

                PDFDocument.Add(mainParagraph);

                #endregion

                #region Parties Table

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                PdfPTable partiesTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                partiesTable.SetWidths(new[] { 50f, 50f });

                partiesTable.AddCell(new Phrase("Account Address:", TableDataFontBold));
                partiesTable.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                partiesTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), TableDataFont));
                partiesTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo,ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), TableDataFont));

                PDFDocument.Add(partiesTable);

                #endregion


                #region Vehicle and Driver Table

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable vehicleAndDriverTable = PDFBase.CreateTable(new[] { 100f }, 4, 0, "none");

                vehicleAndDriverTable.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, subHeaderFont));
                vehicleAndDriverTable.AddCell(new Paragraph("Driver: " + ticket.Driver, subHeaderFont));

                PDFDocument.Add(vehicleAndDriverTable);

                #endregion

                #region Signatures

                PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                PdfPTable signaturesTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                signaturesTable.SetWidths(new[] { 50f, 50f });

                signaturesTable.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                signaturesTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                if (ticket.FromOtherSignature !=null)
                {
                    System.Drawing.Image image = ticket.FromOtherSignature;
                    Bitmap bmp = new Bitmap(image);
                    Bitmap bmp1 = bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);
                    signaturesTable.AddCell(Image.GetInstance(bmp1, System.Drawing.Imaging.ImageFormat.Gif));
                    bmp.Dispose();
                    bmp1.Dispose();
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    System.Drawing.Image image = ticket.DriverSignature;
                    Bitmap bmp = new Bitmap(image);
                    Bitmap bmp1 = bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);
                    signaturesTable.AddCell(Image.GetInstance(bmp1, System.Drawing.Imaging.ImageFormat.Gif));
                    bmp.Dispose();
                    bmp1.Dispose();


                }
                else
                {
                    signaturesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(signaturesTable);

                #endregion

                #region Images Table

                PdfPTable imagesTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                imagesTable.SetWidths(new[] { 50f, 50f });

                // The photo labels and photo cells are added only when at least one photo exists;
                // the note row below is added either way.
                if (ticket.Photo1 != null || ticket.Photo2 != null)
                {
                    imagesTable.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                    imagesTable.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                    if (ticket.Photo1 != null)
                    {
                        imagesTable.AddCell(Image.GetInstance(ticket.Photo1));
                    }
                    else
                    {
                        imagesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (ticket.Photo2 != null)
                    {
                        imagesTable.AddCell(Image.GetInstance(ticket.Photo2));
                    }
                    else
                    {
                        imagesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                    }

                }

                // The leading carriage returns push the note's text down inside its cell, which
                // spans both columns, has no border and is centred.
                string note = "\r\r\r\r\rSample Skip Hire Company.  VAT Registration No: 000 000000 Waste Carriers Licence: CB/XX0000XX";
                PdfPCell noteCell = new PdfPCell(new Phrase(note, FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                noteCell.Colspan = 2;
                noteCell.Border = 0;
                noteCell.HorizontalAlignment = Element.ALIGN_CENTER;
                imagesTable.AddCell(noteCell);

                PDFDocument.Add(imagesTable);

                #endregion


                // The page break comes before the weighbridge ticket, so that ticket starts on a
                // page of its own and gets its own break afterwards.
                PDFDocument.NewPage();

                if (ticket.WeighbridgeTicket != null)
                {
                    // A weighbridge ticket is appended only when its items' net values add up to
                    // more than zero; items netting 0 and 0 add nothing.
                    if (ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                    {
                        GenerateTonnageTicket(ticket.TicketNo, ticket.WeighbridgeTicket);
                        PDFDocument.NewPage();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failure anywhere above, including in the appended weighbridge ticket, leaves
                // what was already added and starts a new page.
                string s = ex.Message;

                // Continue because old stuff all mashed up in erroneous data
                PDFDocument.NewPage();
            }
        }


        /// <summary>
        /// Adds the header used at the top of every ticket: logo, gutter and a fixed company block
        /// in one row, then a right-aligned title with registration lines. Unlike AddBackground,
        /// the company block here is fixed text and does not come from Sender.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            #region Header

            // Relative widths of 50, 5 and 50 set by SetWidths spread the row across the page
            // width between the margins, with a narrow gutter in the middle.
            PdfPTable headerTable = PDFBase.CreateTable(new[] { 50f, 5f, 50f }, 4, 0, "none");
            headerTable.SetWidths(new[] { 50f, 5f, 50f });


            PdfPTable headerLeftTable = null;
            // The logo is wrapped in a nested table with no padding and no border; without a logo
            // a blank cell keeps the row three cells wide.
            if (hi != null)
            {
                headerLeftTable = PDFBase.CreateTable(new[] { 100f }, 0, 0, "none");

                headerLeftTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                var headerLeftCell = new PdfPCell(hi);
                headerLeftCell.BorderWidth = 0;
                headerLeftCell.Padding = 0;
                headerLeftCell.HorizontalAlignment = Element.ALIGN_LEFT;
                headerLeftCell.PaddingBottom = 0;

                headerLeftTable.AddCell(headerLeftCell);

                headerTable.AddCell(headerLeftTable);
            }
            else
            {
                headerTable.AddCell(" ");
            }
            headerTable.AddCell(" ");
            headerTable.AddCell(new Phrase("\r\rSAMPLE SKIP HIRE COMPANY\rHead Office, Sample Business Park\rHigh Street, London AB1 2CD\rTel: 020 0000 0001 Fax: 020 0000 0003\rwww.sampleskiphire.example", TableDataFontBold));

            PDFDocument.Add(headerTable);

            // The title table has a single column, so each AddCell adds a new right-aligned row.
            PdfPTable titleTable = PDFBase.CreateTable(new[] { 90f }, 4, 0, "none");
            titleTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            titleTable.AddCell(new Phrase("WASTE TRANSFER NOTE", TableDataFontBold));
            titleTable.AddCell(new Phrase("LWR Carrier No. CB/XX0000XX\rVAT No. 000 000000\r", TableDataFont));
            PDFDocument.Add(titleTable);

            #endregion
        }

        /// <summary>
        /// Adds one product as seven cells in the order of AddDataRows's header: date, ticket,
        /// description, order number, quantity, unit price and net value.
        /// </summary>
        private void AddArrearsRows(PDFInvoiceItem.Product itemProduct, PdfPTable table)
        {
            // Date and ticket take whatever alignment the default cell currently has; after the
            // header row or a previous product row that is centred.
            table.AddCell(new Phrase(itemProduct.Date.ToShortDateString(), TableDataFontLarger));
            table.AddCell(new Phrase(itemProduct.TicketNo, TableDataFontLarger));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            // The description is unit, product name and waste type separated by commas, falling
            // back to the confirmed waste type when the waste type is empty: unit U, product P,
            // empty waste type and confirmed W give "U, P, W".
            string itemDescription = string.Format("{0}, {1}, {2}", itemProduct.UnitDesc, itemProduct.ProductName, !string.IsNullOrEmpty(itemProduct.WasteTypeDesc) ? itemProduct.WasteTypeDesc : itemProduct.WasteTypeConfirmedDesc);
            table.AddCell(new Phrase(itemDescription, TableDataFontLarger));

            // The order number is added while the alignment is still left, although its header
            // cell is centred; alignment switches back to centred for the last three cells.
            table.AddCell(new Phrase(itemProduct.OrderNo, TableDataFontLarger));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // Removing ".000" turns a quantity printed as 2.000 into "2", while 2.500 stays
            // "2.500"; the replacement only applies when the formatted text contains ".000".
            table.AddCell(new Phrase(itemProduct.Qty.ToString().Replace(".000", ""), TableDataFontLarger));
            table.AddCell(new Phrase(String.Format("{0:C}", itemProduct.UnitPrice), TableDataFontLarger));
            table.AddCell(new Phrase(String.Format("{0:C}", itemProduct.Net), TableDataFontLarger));
        }




        /// <summary>
        /// Joins the non-empty parts of an address, name first and postcode last, skipping null or
        /// empty parts so no blank lines appear. The address itself must not be null.
        /// </summary>
        private string BuildAddress(Address address)
        {

            List<string> addr = new List<string>();
            if (!string.IsNullOrEmpty(address.Name)) addr.Add(address.Name);
            if (!string.IsNullOrEmpty(address.Address1)) addr.Add(address.Address1);
            if (!string.IsNullOrEmpty(address.Address2)) addr.Add(address.Address2);
            if (!string.IsNullOrEmpty(address.Address3)) addr.Add(address.Address3);
            if (!string.IsNullOrEmpty(address.Address4)) addr.Add(address.Address4);
            if (!string.IsNullOrEmpty(address.Address5)) addr.Add(address.Address5);
            if (!string.IsNullOrEmpty(address.Postcode)) addr.Add(address.Postcode);
            // Parts are separated by carriage returns, which ColumnText treats as line breaks:
            // name A, first line B, an empty second line and postcode P give "A\rB\rP"; an address
            // with every part empty gives an empty string.
            return string.Join("\r", addr.ToArray());
        }



    }
}
