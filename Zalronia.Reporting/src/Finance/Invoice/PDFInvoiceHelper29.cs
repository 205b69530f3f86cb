/*
 * Builds invoice PDFs with iTextSharp into an in-memory stream. Each invoice record gets its own
 * run of A4 pages, and attached skip, weighbridge and image tickets can follow it. GeneratePDF
 * stores the inputs in fields, some of them thread-static, opens the document and hands control to
 * GenerateReportData, which walks the records by CurrentRecord and decides for each one whether it
 * is a trade run. For each record a counting pass fixes the page total, then a drawing pass paints
 * background, header, line table, message boxes and footer onto each page's direct content at
 * absolute coordinates. Ticket pages are added through the document flow with Document.Add
 * instead. The helpers read CurrentRecord, tradeRun, pageNo and Sender, so they only work while
 * GenerateReportData has set those.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using FenbeNia;
using System;
using FenbeNia.Transactions;
using static FenbeNia.WeighbridgeHelper;
using System.Drawing.Imaging;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Each instance creates its own Document, PdfWriter and MemoryStream in the constructor.
    /// GeneratePDF opens and closes that document in one call, so one instance yields one PDF.
    /// </summary>
    public class PDFInvoiceHelper29 : PDFInvoiceBase
    {
        /// <summary>
        /// Address parts are joined with this separator in the invoice header, the skip-ticket
        /// address cells and the footer's service address. The weighbridge and generic ticket
        /// headers use "\n" and "\r\n" instead.
        /// </summary>
        private const string NEW_LINE = "\r";

        /// <summary>
        /// These are the footer's outer layout table and its two column cells.
        /// GenerateMainBottomTable rebuilds them at the start of each AddFooter call, so content
        /// added for one page does not carry into the next.
        /// </summary>
        private PdfPTable dtMainBottom;
        private PdfPCell cellLeftBottom;
        private PdfPCell cellRightBottom;

        /// <summary>
        /// Being thread-static, this holds whichever sender GeneratePDF last stored on the current
        /// thread, and every instance on that thread reads the same value. The background, header,
        /// ticket header and ticket builders all read it.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        private ExtraSettings extraSettings;

        public static bool ShowHeader = true;

        public static bool ShowFooter = true;

        /// <summary>
        /// Index into _reportItems of the invoice being drawn. GenerateReportData moves it from 0
        /// up to the record count. The drawing helpers read _reportItems[CurrentRecord], so they
        /// can only run while it is in range.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;

        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream. Its DirectContent is the canvas
        /// that all absolute-position drawing in this class goes through.
        /// </summary>
        public PdfWriter pdfWrite;

        /// <summary>
        /// Hex colour for the shaded columns of the Standard contract table. WebColors.GetRgbColor
        /// turns it into a BaseColor each time it is applied.
        /// </summary>
        string _advanceHighlightColor = "#E2E2E2";
        BaseColor _cellShadeColour = new iTextSharp.text.BaseColor(220, 210, 255);

        /// <summary>
        /// Font sizes are offsets from the base class's TableContentFontSize: the plain pair is one
        /// point larger and the "Larger" pair two points larger. These field initializers run
        /// before either constructor body.
        /// </summary>
        iTextSharp.text.Font TableDataFont = iTextSharp.text.FontFactory.GetFont("Helvetica", TableContentFontSize + 1, iTextSharp.text.BaseColor.BLACK);
        iTextSharp.text.Font TableDataFontBold = iTextSharp.text.FontFactory.GetFont("Helvetica", TableContentFontSize + 1, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);

        iTextSharp.text.Font TableDataFontLarger = iTextSharp.text.FontFactory.GetFont("Helvetica", TableContentFontSize + 2, iTextSharp.text.BaseColor.BLACK);
        iTextSharp.text.Font TableDataFontLargerBold = iTextSharp.text.FontFactory.GetFont("Helvetica", TableContentFontSize + 2, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);

        /// <summary>
        /// Header and content fonts used for the ticket key/value rows, the signature labels and
        /// the message boxes.
        /// </summary>
        iTextSharp.text.Font userHeaderFont = iTextSharp.text.FontFactory.GetFont("Helvetica", TableHeaderFontSize, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);
        iTextSharp.text.Font userTableContentFont = iTextSharp.text.FontFactory.GetFont("Helvetica", TableContentFontSize, iTextSharp.text.BaseColor.BLACK);

        /// <summary>
        /// Loaded from Sender.ImgHeaderUrl at the start of GenerateReportData and reused for every
        /// invoice page and ticket header. Where it is null, the image is left out.
        /// </summary>
        iTextSharp.text.Image hi; 

        /// <summary>
        /// Set per record in GenerateReportData. AddBackground, AddHeader and AddArrearsRows all
        /// branch on it, so it must be decided before the record's first page is drawn.
        /// </summary>
        bool tradeRun = false;

        /// <summary>
        /// pageNo is the page being drawn within the current invoice, and pageNoTotal is the count
        /// found by the first pass. Both restart at 1 for each record, and AddHeader prints them as
        /// "pageNo of pageNoTotal".
        /// </summary>
        int pageNo = 1;
        int pageNoTotal = 1;

        /// <summary>
        /// Document takes its margins as left, right, top, bottom, so the parameters are passed in
        /// a different order from the one they are declared in.
        /// </summary>
        public PDFInvoiceHelper29(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            // The writer has to be attached to the document before GeneratePDF calls Open, so that
            // what is drawn afterwards reaches the stream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same set-up as the first constructor, plus control over whether closing the document
        /// also closes the memory stream; true closes it.
        /// </summary>
        public PDFInvoiceHelper29(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When this is false, the memory stream stays open after Close and can still be read
            // by the caller.
            pdfWrite.CloseStream = closeWriterOpen;
        }
        /// <summary>
        /// Title, items, sender and extra settings are stored before Open because
        /// GenerateReportData reads all of them. The method returns the base class's
        /// DocumentMemoryStream itself, rewound to the start when that is still possible.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format)
        {
            ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            // The format is forced to Email whatever value is passed in, so the Email-only drawing
            // below always runs.
            PageFormatType = FormatType.Email;
            extraSettings = _extraSettings;


            // Open must come before any DirectContent drawing or Document.Add call in
            // GenerateReportData.
            PDFDocument.Open();

            // With an empty item list the record loop never runs, and nothing is drawn before
            // Close.
            GenerateReportData();

            // Close writes the finished PDF into DocumentMemoryStream, so it must run before the
            // stream is rewound and returned.
            PDFDocument.Close();


            // The stream may already be closed when CloseStream is true, which makes setting
            // Position throw, so the error is swallowed.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            return DocumentMemoryStream;
        }


        /// <summary>
        /// Draws the records one at a time. For each record it picks the product list and layout
        /// mode, counts pages, draws each page through the absolute-position helpers, appends
        /// tickets and then moves CurrentRecord on.
        /// </summary>
        private void GenerateReportData()
        {
            BaseColor baseColor = iTextSharp.text.BaseColor.BLACK;
            // The header image is loaded once for the whole call rather than per record, since
            // Sender is set only once in GeneratePDF.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            // CurrentRecord is static and kept per thread, so two documents built at the same time
            // on different threads keep their own position.
            CurrentRecord = 0;
            // The loop ends when CurrentRecord reaches the count. Each pass handles exactly one
            // record and increments CurrentRecord at the bottom.
            while (CurrentRecord != _reportItems.Count)
            {
                // Budget of layout units per page, shared by the counting pass and the drawing
                // pass below.
                int rowsPerPage = 19;

                // Outside a trade run the products are listed one per row, sorted by collection
                // address name. The non-Standard branch of AddArrearsRows rebuilds the same
                // ordering, so the page indexes line up.
                List<PDFInvoiceItem.Product> groupedProducts = _reportItems[CurrentRecord].Products.OrderBy(a => a.CollectionAddressName).ToList();
                tradeRun = false;
                // A trade run is chosen when the account number starts with "z" (in any case) or
                // any product has event type 8 or 9. Because the account test does not depend on
                // p, a "z" account with no products leaves Any false and takes the ungrouped path.
                if (groupedProducts.Any(p => (_reportItems[CurrentRecord].AccountNo ?? "").ToLower().StartsWith("z") || (p.EventTypeId.HasValue && (p.EventTypeId.Value == 9 || p.EventTypeId.Value == 8))))
                {
                    // tradeRun is reset to false for each record above, so only this record is
                    // laid out as a trade run.
                    tradeRun = true;
                    // Lines with the same address, tip outlet, date, product text, unit, price and
                    // customer order numbers are merged, and their Qty and Net are summed. For example, two 1.5 t lines
                    // at 40.00 become one 3 t line with a Net of 120.00. This grouping must
                    // produce the same count as the one in AddArrearsRows, because page ranges are
                    // indexes into it.
                    groupedProducts = _reportItems[CurrentRecord].Products
                                                                .GroupBy(p => new { p.CollectionAddressName, p.TipOutletAddress1, p.TipOutletAddress2, p.TipOutletAddress3, p.TipOutletPostcode, p.Date, Product = (!string.IsNullOrEmpty(p.ProductName)?p.ProductName:"")+(!string.IsNullOrEmpty(p.WasteTypeDesc) ? " - " + p.WasteTypeDesc + " " + p.WasteTypeConfirmed : ""), p.Unit, p.UnitPrice, CustOrderNo = p.CustomerOrderNo, ItemCustOrderNo = p.ItemCustomerOrderNo })
                                                                .Select(p => new PDFInvoiceItem.Product()
                                                                {
                                                                    CollectionAddressName = p.Key.CollectionAddressName,
                                                                    TipOutletAddress1 = p.Key.TipOutletAddress1,
                                                                    TipOutletAddress2 = p.Key.TipOutletAddress2,
                                                                    TipOutletAddress3 = p.Key.TipOutletAddress3,
                                                                    TipOutletPostcode = p.Key.TipOutletPostcode,
                                                                    Date = p.Key.Date,
                                                                    ProductName = p.Key.Product,
                                                                    Unit = p.Key.Unit,
                                                                    UnitPrice = p.Key.UnitPrice,
                                                                    Qty = p.Sum(a => a.Qty),
                                                                    Net = p.Sum(a => a.Net)
                                                                })
                                                                .OrderBy(a => a.OrderNo)
                                                                .ThenBy(a => a.Date)
                                                                .ToList();
                }

                // Both page counters restart here, so each invoice numbers its own pages.
                pageNo = 1;
                pageNoTotal = 1;

                var rows = 0;
                // This first pass only counts pages, so that AddHeader can print "Page 1 of N"
                // before any rows are laid out. Each product costs one budget unit for a non-empty
                // text and one for a tip-outlet or order-number line, so a page holds at most 19
                // units, or about 9 to 19 products.
                for (int i = 0; i < groupedProducts.Count;)
                {
                    // Budget units used on the page being counted; it restarts at 0 for each page.
                    int tmp = 0;
                    // The budget check runs before each product, so the last product on a page can
                    // take tmp from 18 to 20 and go one unit over 19.
                    while (rowsPerPage > tmp)
                    {
                        PDFInvoiceItem.Product reportItem = groupedProducts[i];
                        // In a trade run ProductName already carries the waste type text, because
                        // the grouping key joined them, so it is used as it is. Otherwise the same
                        // joined text is built here.
                        var text = this.tradeRun ? reportItem.ProductName : string.Format("{0}{1}", (!string.IsNullOrEmpty(reportItem.ProductName) ? reportItem.ProductName : ""), (!string.IsNullOrEmpty(reportItem.WasteTypeDesc) ? " - " + reportItem.WasteTypeDesc + " " + reportItem.WasteTypeConfirmed : ""));
                        // In a trade run the order number comes from the invoice, not the line,
                        // and is kept out of the description line; otherwise each line shows its
                        // own order number.
                        var orderNo = this.tradeRun ? _reportItems[CurrentRecord].OrderNo : reportItem.OrderNo;
                        // The text built here must match the description row built in
                        // AddArrearsRows, because its emptiness decides whether a row is counted.
                        var desc = $"{(!string.IsNullOrEmpty(reportItem.TipOutletAddress1) ? reportItem.TipOutletAddress1 + ", " : "")}{(!string.IsNullOrEmpty(reportItem.TipOutletAddress2) ? reportItem.TipOutletAddress2 : "")}{(!string.IsNullOrEmpty(reportItem.TipOutletAddress3) ? ", " + reportItem.TipOutletAddress3 : "")}{(!string.IsNullOrEmpty(reportItem.TipOutletPostcode) ? ", " + reportItem.TipOutletPostcode : "")}{(!(string.IsNullOrEmpty(orderNo.Trim()) || this.tradeRun)  ? " - Order No - " + orderNo : "")}";

                        // text is never null, since both branches yield at least an empty string,
                        // so the product line is counted whenever it has any text.
                        if (text != "") tmp++;

                        // A second unit is spent when the product gets a description row:
                        // tip-outlet text, or, outside trade runs, a non-blank order number. A
                        // product with a name and a tip outlet address costs 2 units; one with
                        // only a name costs 1.
                        if (!string.IsNullOrEmpty(desc))
                        {
                            tmp++;
                        }
                        else if (!string.IsNullOrEmpty(orderNo.Trim()) && !this.tradeRun) tmp++;

                        i++;
                        // This break ends the page early once the list is exhausted. Without it,
                        // groupedProducts[i] would be read past the end.
                        if (i == groupedProducts.Count()) break;
                    }
                    rows = i;

                    // Worked example with 25 products costing 2 units each. The first page stops
                    // after 10 products, when tmp reaches 20, so i is 10 and pageNoTotal becomes
                    // 2. The second page stops at i = 20 and the total becomes 3. The third page
                    // takes the last 5, i equals the count, and the total stays at 3.
                    if (i < groupedProducts.Count())
                    {
                        pageNoTotal++;
                    }
                }


                // The second pass repeats the row-counting loop above, so both must stay identical
                // or "Page x of y" will disagree with the pages actually written.
                int pageStart = 0;
                // pageEnd is exclusive. After each page it becomes the next pageStart, so
                // consecutive pages draw adjacent slices of groupedProducts.
                int pageEnd = 0;

                // The first page's header is drawn here, before any rows; headers for later pages
                // are drawn after each NewPage below. With an empty product list the loop does not
                // run, and the page gets only this header.
                AddHeader();
                for (int i = 0; i < groupedProducts.Count;)
                {
                    int tmp = 0;
                    while (rowsPerPage > tmp)
                    {
                        PDFInvoiceItem.Product reportItem = groupedProducts[i];
                        var text = this.tradeRun ? reportItem.ProductName : string.Format("{0}{1}", (!string.IsNullOrEmpty(reportItem.ProductName) ? reportItem.ProductName : ""), (!string.IsNullOrEmpty(reportItem.WasteTypeDesc) ? " - " + reportItem.WasteTypeDesc + " " + reportItem.WasteTypeConfirmed : ""));
                        var orderNo = this.tradeRun ? _reportItems[CurrentRecord].OrderNo : reportItem.OrderNo;
                        // This builds the same text as the interpolated string in the counting
                        // pass, through string.Format instead, so the two emptiness tests agree.
                        var desc = string.Format("{0}{1}{2}{3}{4}", (!string.IsNullOrEmpty(reportItem.TipOutletAddress1) ? reportItem.TipOutletAddress1 + ", " : ""), (!string.IsNullOrEmpty(reportItem.TipOutletAddress2) ? reportItem.TipOutletAddress2 : ""), (!string.IsNullOrEmpty(reportItem.TipOutletAddress3) ? ", " + reportItem.TipOutletAddress3 : ""), (!string.IsNullOrEmpty(reportItem.TipOutletPostcode) ? ", " + reportItem.TipOutletPostcode : ""), ( !(string.IsNullOrEmpty(orderNo.Trim()) || this.tradeRun) ? " - Order No - " + orderNo : ""));

                        if (text != "") tmp++;

                        if (!string.IsNullOrEmpty(desc))
                        {
                            tmp++;
                        }
                        else if (!string.IsNullOrEmpty(orderNo.Trim()) && !this.tradeRun) tmp++;

                        i++;
                        if (i == groupedProducts.Count())
                        {
                            break;
                        }
                    }
                    // pageEnd is the index just past the last product that fits on this page.
                    pageEnd = i;

                    // The background goes first so the header, rows and footer are drawn over the
                    // logo and boxes. Passing "last page" tells it to draw the totals box only
                    // once.
                    if (PageFormatType == FormatType.Email) AddBackground(i == groupedProducts.Count());
                    // These are indexes into the record's product list. The non-Standard branch of
                    // AddArrearsRows rebuilds that list itself, sorted or regrouped for a trade
                    // run, and applies the indexes to it.
                    AddDataRows(pageStart, pageEnd);
                    pageStart = pageEnd;

                    // The run-message flag is true only on the record's last page. The header
                    // message is drawn whenever it is non-empty.
                    AddMessageBoxes(i == groupedProducts.Count(), extraSettings.ContractServicesHeaderMessage);
                    // Totals and the service-address footer table are written only when this page
                    // holds the record's last product.
                    AddFooter(i == groupedProducts.Count());

                    // The next page's header, background and message box are drawn right after
                    // NewPage, before the loop lays out its rows.
                    if (i < groupedProducts.Count())
                    {
                        PDFDocument.NewPage();
                        // pageNo is advanced before AddHeader so the new page prints its own
                        // number, for example "2 of 3".
                        pageNo++;
                        // Inside this branch i is below the count, so the background is drawn
                        // without the totals box.
                        if (PageFormatType == FormatType.Email) AddBackground(i == groupedProducts.Count());
                        AddHeader();
                        AddMessageBoxes(i == groupedProducts.Count(), extraSettings.ContractServicesHeaderMessage);
                    }
                }

                //Tip Ticket Handling
                PDFDocument.NewPage();
                // The NewPage above leaves the record's last page. AttachTickets, a base-class
                // flag, decides whether tickets follow there; when it is false the record ends
                // after its invoice pages.
                if (AttachTickets)
                {
                    // The invoice id is passed on so each skip ticket can print the invoice it is
                    // attached to.
                    AddTickets(_reportItems[CurrentRecord].InvoiceId);
                }

                CurrentRecord++;
            }
        }

        /// <summary>
        /// This draws the fixed page layout straight onto the page at absolute coordinates: the
        /// logo, the sender block, the labels of the details box and its rules. The rules for the
        /// totals box are drawn only on the last page of an invoice.
        /// </summary>
        private void AddBackground(bool includeFooterTotals)
        {
            // Drawing on DirectContent places text and lines at fixed page coordinates,
            // independent of the document's flow position.
            PdfContentByte cb = pdfWrite.DirectContent;
            if (hi != null)
            {
                // The image's lower-left corner goes at (280, 740), and ScaleToFit resizes it,
                // keeping its aspect ratio, to fit an 87 by 76 point box, so it spans at most x
                // 280–367 and y 740–816. The same image object is reused, so setting both values
                // again on each call keeps every page alike.
                hi.SetAbsolutePosition(280f, 740f);
                hi.ScaleToFit(87f, 76f);
                cb.AddImage(hi);
            }
            // One ColumnText is reused for the company name and the sender block. Each
            // SetSimpleColumn call replaces the text to write, and Go draws it inside the
            // rectangle given as left, bottom, right, top, followed by the leading.
            ColumnText cbCT = new ColumnText(cb);
            Phrase headerCompanyName = new Phrase($"NORTHFIELD RECYCLING COMPANY\r\n");
            // Blank or missing sender lines are skipped, and each kept line ends in a line break.
            // The name is always printed, and a null postcode prints as nothing.
            Phrase headerAddressLines = new Phrase($"\r\n{Sender.Name}\r\n{(Sender.Address1 != null && Sender.Address1.Trim().Length > 0 ? Sender.Address1 + "\r\n" : "")}{(Sender.Address2 != null && Sender.Address2.Trim().Length > 0 ? Sender.Address2 + "\r\n" : "")}{(Sender.Address3 != null && Sender.Address3.Trim().Length > 0 ? Sender.Address3 + "\r\n" : "")}{(Sender.Town != null && Sender.Town.Trim().Length > 0 ? Sender.Town + "\r\n" : "")}{(Sender.Postcode != null ? Sender.Postcode : "")}", TableContentFontLarger);
            // The company name sits in x 25–250, y 815–830 with 18-point leading. The sender block
            // below takes y 700–810 with 12-point leading.
            cbCT.SetSimpleColumn(headerCompanyName, 25, 815, 250, 830, 18, Element.ALIGN_LEFT);
            cbCT.Go();
            cbCT.SetSimpleColumn(headerAddressLines, 25, 700, 250, 810, 12, Element.ALIGN_LEFT);
            cbCT.Go();

            if (PageFormatType == FormatType.Email)
            {
                cbCT = new ColumnText(cb);

                // The three labels sit at x 380–470 in the bands 656–671, 630–645 and 600–620.
                // AddHeader writes the matching values at x 460–570 in the same bands.
                Phrase ph1 = new Phrase("Invoice No.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK));
                cbCT.SetSimpleColumn(ph1, 380, 656, 470, 671, 10, Element.ALIGN_LEFT);
                cbCT.Go();
                cbCT = new ColumnText(cb);

                ph1 = new Phrase("Invoice Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK));
                cbCT.SetSimpleColumn(ph1, 380, 630, 470, 645, 10, Element.ALIGN_LEFT);
                cbCT.Go();
                cbCT = new ColumnText(cb);

                ph1 = new Phrase("Your Account No.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK));
                cbCT.SetSimpleColumn(ph1, 380, 600, 470, 620, 10, Element.ALIGN_LEFT);
                cbCT.Go();

                // Trade runs get an extra "Order No." row, so the details box is drawn 23 points
                // taller, from 577 instead of 600.
                if (tradeRun)
                {
                    cbCT = new ColumnText(cb);

                    // The Order No label's band, 570–595, lines up with the order list that
                    // AddHeader writes at 585–595.
                    ph1 = new Phrase("Order No.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK));
                    cbCT.SetSimpleColumn(ph1, 380, 570, 470, 595, 10, Element.ALIGN_LEFT);
                    cbCT.Go();
                }


                // SaveState and RestoreState bracket the line width and stroke colour so these
                // settings do not leak into later drawing on the same canvas. The two calls must
                // stay paired.
                cb.SaveState();
                cb.SetLineWidth(0.3f);
                // TableFontColour comes from the base class and sets the colour of every rule
                // drawn below.
                cb.SetColorStroke(TableFontColour);

                // Frame around the recipient address written by AddHeader, spanning x 25–300 and y
                // 600–715.
                cb.MoveTo(25, 600);
                cb.LineTo(300, 600);
                cb.LineTo(300, 715);
                cb.LineTo(25, 715);
                cb.LineTo(25, 600);

                //Add details boxes
                if (tradeRun)
                {
                    // The trade-run details box spans x 370–565 and y 577–675. This gives four
                    // rows: 577–600 (23 points), then 600–625, 625–650 and 650–675 (25 points
                    // each).
                    cb.MoveTo(370, 577);
                    cb.LineTo(565, 577);
                    cb.LineTo(565, 675);
                    cb.LineTo(370, 675);
                    cb.LineTo(370, 577);

                    cb.MoveTo(455, 577);
                    cb.MoveTo(455, 577);
                }
                else
                {
                    // The normal details box spans x 370–565 and y 600–675. This gives three
                    // 25-point rows for invoice number, date and account.
                    cb.MoveTo(370, 600);
                    cb.LineTo(565, 600);
                    cb.LineTo(565, 675);
                    cb.LineTo(370, 675);
                    cb.LineTo(370, 600);

                    cb.MoveTo(455, 600);
                    cb.MoveTo(455, 600);
                }

                // This is the vertical divider between the labels and the values in the details
                // box.
                cb.LineTo(455, 675);

                // These rules split the details box into its rows. In the normal box the rule at
                // 600 lies on the bottom edge.
                cb.MoveTo(370, 600);
                cb.LineTo(565, 600);

                cb.MoveTo(370, 625);
                cb.LineTo(565, 625);

                cb.MoveTo(370, 650);
                cb.LineTo(565, 650);

                // The totals box spans x 480–565 and y 70–136. The rules at 92 and 114 split it
                // into three 22-point rows for Net, VAT and Invoice Total, the same height
                // AddFooter gives each totals row.
                if (includeFooterTotals)
                {
                    cb.MoveTo(480, 136);
                    cb.LineTo(565, 136);
                    cb.LineTo(565, 70);
                    cb.LineTo(480, 70);
                    cb.LineTo(480, 136);

                    cb.MoveTo(480, 92);
                    cb.LineTo(565, 92);

                    cb.MoveTo(480, 114);
                    cb.LineTo(565, 114);
                }

                // All the paths above are stroked in one call, so every MoveTo/LineTo pair above
                // has to be queued before this point.
                cb.Stroke();
                cb.RestoreState();
            }

        }

        /// <summary>
        /// Writes the per-page header for _reportItems[CurrentRecord]: title, sender VAT number,
        /// contact numbers, page count, recipient address and the details-box values. It reads
        /// pageNo, pageNoTotal and tradeRun, so those must be set before it is called.
        /// </summary>
        private void AddHeader()
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText cbCT = new ColumnText(cb);

            PDFInvoiceItem reportItem = _reportItems[CurrentRecord];

            if (pageNo == 1)
            {
                // On the first page only, a line of tagged key/value text is written in 2-point
                // white type, out of sight on the printed page.
                string meta = String.Format("##CFG Sales Invoice## ##VAR1 {0}## ##VAR2 {1}## ##VAR3 {2}## ##VAR4 {3}## ##VAR5 {4}## ##VAR6 {5}## ##VAR7 {6}## ##EMAIL {7}## ##FAX {8}##",
                    reportItem.InvoiceId,
                    reportItem.AccountNo,
                    reportItem.AddressName,
                    reportItem.InvoiceDate.ToShortDateString(),
                    reportItem.Nett,
                    reportItem.Nett + reportItem.Vat,
                    reportItem.CreditNote ? "Credit" : "Invoice",
                    "",
                    ""
                    );
                // The tagged line carries the invoice id, account number, address name, short
                // invoice date, net, net plus VAT, and the word Credit or Invoice, with the EMAIL
                // and FAX tags left empty. It is written in a thin band across x 20–600, y
                // 555–565.
                Phrase ph2 = new Phrase(meta, FontFactory.GetFont("Helvetica", 2, iTextSharp.text.BaseColor.WHITE));
                cbCT.SetSimpleColumn(ph2, 20, 555, 600, 565, 2, Element.ALIGN_LEFT);
                cbCT.Go();
            }

            // Credit notes get a different title. The title is right-aligned in x 470–560, y
            // 795–810.
            string invoiceType = reportItem.CreditNote ? "CREDIT NOTE" : "INVOICE";
            Phrase ph = new Phrase(invoiceType, FontFactory.GetFont("Helvetica", 13, Font.BOLD, BaseColor.BLACK));
            cbCT.SetSimpleColumn(ph, 470, 795, 560, 810, 13, Element.ALIGN_RIGHT);
            cbCT.Go();

            var normal = FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK);
            var bold = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);

            // A bold key chunk and a normal value chunk share one Phrase, so a single
            // right-aligned line mixes both weights. The VAT line sits in y 745–760, with the
            // telephone and fax lines in the two bands below it.
            var k1 = new Chunk("VAT Reg No : ", bold);
            var v1 = new Chunk(Sender.VatNo, normal);

            var p1 = new Phrase();
            p1.Add(k1);
            p1.Add(v1);

            ph = p1;
            cbCT.SetSimpleColumn(ph, 370, 745, 560, 760, 13, Element.ALIGN_RIGHT);
            cbCT.Go();

            // The telephone and fax values are fixed text in this code, not Sender fields.
            var k2 = new Chunk("Tel No : ", bold);
            var v2 = new Chunk("01632 960001", normal);

            var p2 = new Phrase();
            p2.Add(k2);
            p2.Add(v2);

            ph = p2;
            cbCT.SetSimpleColumn(ph, 370, 725, 560, 740, 13, Element.ALIGN_RIGHT);
            cbCT.Go();

            var k3 = new Chunk("Fax No : ", bold);
            var v3 = new Chunk("01632 960002", normal);

            var p3 = new Phrase();
            p3.Add(k3);
            p3.Add(v3);

            ph = p3;
            cbCT.SetSimpleColumn(ph, 370, 705, 560, 720, 13, Element.ALIGN_RIGHT);
            cbCT.Go();

            // "Page" sits at x 515–540 and the count right after it at 540–600, both in y 682–695,
            // just above the details box whose top is 675.
            Phrase ph4 = new Phrase($"Page", bold);
            cbCT.SetSimpleColumn(ph4, 515, 682, 540, 695, 9, Element.ALIGN_LEFT);
            cbCT.Go();

            Phrase ph5 = new Phrase($"{pageNo.ToString()} of {pageNoTotal.ToString()}", bold);
            cbCT.SetSimpleColumn(ph5, 540, 682, 600, 695, 9, Element.ALIGN_LEFT);
            cbCT.Go();

            // Address parts that are null or empty are dropped, so the joined text has no blank
            // lines. A part made only of spaces is kept.
            var address = new List<string>();

            PDFBase.Address reportAddress = new PDFBase.Address();

            // Cash and credit accounts (any account number containing "CASH" or "CREDIT") are
            // addressed to the delivery address; every other account uses the invoice address.
            if (_reportItems[CurrentRecord].AccountNo.Contains("CASH") || _reportItems[CurrentRecord].AccountNo.Contains("CREDIT"))
            {
                // Contains is case-sensitive and ordinal, so an account number holding a
                // lower-case "cash" takes the invoice address.
                reportAddress = _reportItems[CurrentRecord].DeliveryAddress;
            }
            else
            {
                reportAddress = _reportItems[CurrentRecord].InvoiceAddress;
            }

            if (!string.IsNullOrEmpty(reportAddress.Name)) { address.Add(reportAddress.Name); }
            if (!string.IsNullOrEmpty(reportAddress.Address1)) { address.Add(reportAddress.Address1); }
            if (!string.IsNullOrEmpty(reportAddress.Address2)) { address.Add(reportAddress.Address2); }
            if (!string.IsNullOrEmpty(reportAddress.Address3)) { address.Add(reportAddress.Address3); }
            if (!string.IsNullOrEmpty(reportAddress.Address4)) { address.Add(reportAddress.Address4); }
            if (!string.IsNullOrEmpty(reportAddress.Address5)) { address.Add(reportAddress.Address5); }
            if (!string.IsNullOrEmpty(reportAddress.Postcode)) { address.Add(reportAddress.Postcode); }

            // Parts are joined with NEW_LINE; for example, a name, one street line and a postcode
            // become three lines.
            var addressLines = string.Join(NEW_LINE, address.ToArray());

            cbCT = new ColumnText(cb);
            Phrase ph3 = new Phrase($"{addressLines.ToUpper()}", TableDataFontLarger);
            // The box is 85 points high with 12-point leading, so about seven lines fit, which is
            // the most the seven address parts can produce. ColumnText.Go leaves any text that
            // does not fit unwritten.
            cbCT.SetSimpleColumn(ph3, 40, 615, 310, 700, 12, Element.ALIGN_LEFT);
            cbCT.Go();

            cbCT = new ColumnText(cb);
            // The invoice number, date and account values fill x 460–570 in the bands of the
            // labels drawn by AddBackground. The date is always written as day-month-year with
            // dashes, whatever the culture, and the account number is upper-cased.
            cbCT.SetSimpleColumn(new Phrase($"{_reportItems[CurrentRecord].InvoiceId.ToString()}", TableDataFontLarger), 460, 656, 570, 671, 10, Element.ALIGN_LEFT);
            cbCT.Go();
            cbCT = new ColumnText(cb);
            cbCT.SetSimpleColumn(new Phrase($"{_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy")}", TableDataFontLarger), 460, 630, 570, 645, 10, Element.ALIGN_LEFT);
            cbCT.Go();
            cbCT = new ColumnText(cb);
            cbCT.SetSimpleColumn(new Phrase($"{_reportItems[CurrentRecord].AccountNo.ToUpper()}", TableDataFontLarger), 460, 600, 570, 620, 10, Element.ALIGN_LEFT);
            cbCT.Go();

            if (tradeRun)
            {
                // The header lists every distinct line order number in a trade run, which can
                // overflow the 10-point-high box if there are many.
                var orders = string.Join(", ", _reportItems[CurrentRecord].Products.Select(p => p.OrderNo).Distinct().ToArray());
                // The order list is taken from the record's raw Products, not the grouped lines,
                // and written as one comma-separated string in the band 585–595.
                cbCT = new ColumnText(cb);
                cbCT.SetSimpleColumn(new Phrase($"{orders}", TableDataFontLarger), 460, 585, 570, 595, 10, Element.ALIGN_LEFT);
                cbCT.Go();
            }
        }

        /// <summary>
        /// Draws up to two boxes at absolute positions. The invoice run message is 275 points wide
        /// with its top-left corner at (300, 199); the header message is 555 points wide at (25,
        /// 595).
        /// </summary>
        private void AddMessageBoxes(bool includeRunMessage, string headerMsg)
        {
            // The run message appears only on the last page of an invoice. The non-short-circuit &
            // still evaluates both sides, which does no harm here.
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage) & includeRunMessage)
            {
                PdfContentByte cb = pdfWrite.DirectContent;
                PdfPTable table = CreateTable(new float[] { 275 }, 5, 0, "none");
                table.SetTotalWidth(new float[] { 275 });
                var cell = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, userTableContentFont));
                cell.Padding = 5;
                // The cell keeps at least 50 points of height, so a short message still gets a
                // full-sized box.
                cell.MinimumHeight = 50;
                table.AddCell(cell);
                // The message tables are written at absolute positions, so they don't move the
                // document's flow cursor.
                table.WriteSelectedRows(0, 3, 300, 199, cb);
            }
            if (!string.IsNullOrEmpty(headerMsg))
            {
                PdfContentByte cb = pdfWrite.DirectContent;
                PdfPTable table = CreateTable(new float[] { 555 }, 5, 0, "none");
                table.SetTotalWidth(new float[] { 555 });
                var cell = new PdfPCell(new Phrase(headerMsg, userTableContentFont));
                cell.Padding = 3;
                cell.MinimumHeight = 20;
                // Border and border colour are cleared so the header message appears as plain text
                // without a frame.
                cell.Border = 0;
                cell.BorderColor = BaseColor.WHITE;
                table.AddCell(cell);
                // Rows 0 to 3 are requested, but the table holds a single row, and only that row
                // is written.
                table.WriteSelectedRows(0, 3, 25, 595, cb);
            }
        }

        /// <summary>
        /// Passes the page's slice straight to AddArrearsRows, which picks the table layout.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            AddArrearsRows(from, to);
        }

        /// <summary>
        /// The tickets come from the record's TicketDetails and are printed in list order.
        /// </summary>
        private void AddTickets(long InvoiceNo)
        {
            this.GenerateTickets(_reportItems[CurrentRecord].TicketDetails, InvoiceNo);
        }

        /// <summary>
        /// Tickets are numbered "Attachment i of n" across every ticket detail, including those
        /// that are neither skip (3) nor weighbridge (6) and print only images.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data, long InvoiceNo)
        {
            // For each ticket detail, event type 3 prints a skip ticket and 6 a weighbridge
            // ticket; any other type prints only its images. Associated images follow in a
            // one-column table and then a page break.
            for (int i = 0; i < data.Count; i++)
            {
                // Numbering starts at 1, so three details run from "Attachment 1 of 3" to
                // "Attachment 3 of 3". Only skip tickets print this line, through
                // AddTicketGenericHeader.
                var ticketPageNo = i + 1;
                var ticketPageNoTotal = data.Count;
                //if skip print summary ticket first
                if (data[i].EventTypeId == 3)
                {
                    // A blank bold 9-point line is added to the flow ahead of the skip ticket.
                    this.PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    this.GenerateSkipTicket(data[i], InvoiceNo, ticketPageNo, ticketPageNoTotal);
                }
                //if weighbridge, print weighbridge ticket second
                else if (data[i].EventTypeId == 6)
                {
                    // A null WeighbridgeTicket throws inside GenerateTonnageTicket's try block as
                    // soon as one of its fields is read, and the catch there drops the error.
                    this.GenerateTonnageTicket(data[i].WeighbridgeTicket);
                    // The weighbridge ticket already ends with NewPage, so this adds another break
                    // after it.
                    this.PDFDocument.NewPage();
                }

                //finally print associated images
                var imagesTable = CreateTable(new float[] { 100 }, 10, 0, "none");
                // When AssociatedImages is null, neither the table nor the page break is added. A
                // non-null but empty list still reaches the NewPage below.
                if (data[i].AssociatedImages != null)
                {
                    foreach (var image in data[i].AssociatedImages)
                    {
                        // The image bytes are decoded by System.Drawing, and red is passed as the
                        // colour that stands for transparency.
                        imagesTable.AddCell(iTextSharp.text.Image.GetInstance(image, BaseColor.RED));
                    }

                    // Each image is its own row of the one-column table, and the table is added to
                    // the flow as one element.
                    this.PDFDocument.Add(imagesTable);
                    this.PDFDocument.NewPage();
                }    
            }
        }

        /// <summary>
        /// Any failure in building the ticket is caught and dropped, which leaves part of a ticket
        /// on the page with no page break.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgePdfTicket ticket)
        {
            try
            {
                // The roll-printer header image is loaded from the sender for each ticket,
                // separately from the invoice header image.
                iTextSharp.text.Image hiRoll = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                // Ticket rows use four relative columns of 35, 10, 15 and 35 at 98% of the page
                // width. Content goes into the middle 25 of the 95 units, about a quarter of the
                // width, with blank outer cells on either side.
                PdfPTable headerTable2 = CreateTable(new float[] { 35, 10, 15, 35 }, 0, 0, "none");
                headerTable2.WidthPercentage = 98;
                headerTable2.SetWidths(new float[] { 35, 10, 15, 35 });
                headerTable2.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                headerTable2.AddCell(" ");
                // The colspan is set to 2 for the content cell and put back to 1 straight after.
                // Without the reset the closing blank cell would span two columns and throw the
                // row out of step with the four-column grid.
                headerTable2.DefaultCell.Colspan = 2;
                headerTable2.AddCell(hiRoll);
                headerTable2.DefaultCell.Colspan = 1;
                headerTable2.AddCell(" ");
                PDFDocument.Add(headerTable2);

                PdfPTable headerTable3 = CreateTable(new float[] { 35, 10, 15, 35 }, 0, 0, "none");
                headerTable3.WidthPercentage = 98;
                headerTable3.SetWidths(new float[] { 35, 10, 15, 35 });
                headerTable3.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                headerTable3.AddCell(" ");
                headerTable3.DefaultCell.Colspan = 2;
                // Six outlet lines are printed in a fixed order. A null part interpolates as empty
                // text and leaves a blank line.
                headerTable3.AddCell(new Phrase($"{ticket.OutletName}\n{ticket.OutletAddress1}\n{ticket.OutletAddress2}\n{ticket.OutletAddress3}\n{ticket.OutletPostcode}\n{ticket.OutletPhone}\n\nAdvice/Transfer Note", userTableContentFont));
                headerTable3.DefaultCell.Colspan = 1;
                headerTable3.AddCell(" ");
                PDFDocument.Add(headerTable3);

                PDFDocument.Add(AddKeyValue("Permit No", ticket.OutletWasteCode, 40, 60));
                PDFDocument.Add(AddKeyValue("VAT Reg", Sender.VatNo, 40, 60));
                PDFDocument.Add(AddKeyValue("Site License", Sender.LicenceNo, 40, 60));

               
                // The date is shown with its default ToString, so its format follows the current
                // culture.
                PDFDocument.Add(AddKeyValue("Date", ticket.Date != null ? ticket.Date.ToString() : "", 40, 60));
                PDFDocument.Add(AddKeyValue("In / Out", ticket.Direction, 40, 60));
                PDFDocument.Add(AddKeyValue("Ticket No", ticket.TicketNo, 40, 60));

                PDFDocument.Add(AddKeyValue("Account No", ticket.AccountNo, 40, 60));
                PDFDocument.Add(AddKeyValue("Account", ticket.AccountName, 40, 60));

                // Each non-empty delivery line is followed by "\n", so the value ends with a line
                // break. With no parts the value is empty and the row shows only its key.
                var addressContent = new System.Text.StringBuilder();
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressName)) { addressContent.Append(ticket.DeliveryAddressName + "\n"); }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1)) { addressContent.Append(ticket.DeliveryAddressLine1 + "\n"); }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2)) { addressContent.Append(ticket.DeliveryAddressLine2 + "\n"); }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3)) { addressContent.Append(ticket.DeliveryAddressLine3 + "\n"); }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine4)) { addressContent.Append(ticket.DeliveryAddressLine4 + "\n"); }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode)) { addressContent.Append(ticket.DeliveryAddressPostcode + "\n"); }
                PDFDocument.Add(AddKeyValue("Delivery", addressContent.ToString(), 40, 60));

                PDFDocument.Add(AddKeyValue("SIC Code", ticket.SicCode, 40, 60));
                PDFDocument.Add(AddKeyValue("Vehicle Reg", ticket.Vehicle, 40, 60));
                PDFDocument.Add(AddKeyValue("Vehicle Type", ticket.VehicleType, 40, 60));
                PDFDocument.Add(AddKeyValue("Haulier Name", ticket.HaulierName, 40, 60));
                PDFDocument.Add(AddKeyValue("Carrier Reg", ticket.CarrierReg, 40, 60));
                PDFDocument.Add(AddKeyValue("Haulier Ref", ticket.HaulierRef, 40, 60));
                PDFDocument.Add(AddKeyValue("Cust Order No", ticket.CustomerOrderNo, 40, 60));
                PDFDocument.Add(AddKeyValue("Area", ticket.AreaDescription, 40, 60));

                // Each item prints its own block of rows, one after another, all in the same
                // key/value layout.
                foreach (var item in ticket.Items)
                {
                    PDFDocument.Add(AddKeyValue("Product", item.ProductDescr, 40, 60));
                    PDFDocument.Add(AddKeyValue("Unit", item.UnitDescription, 40, 60));
                    PDFDocument.Add(AddKeyValue("EWC Code", item.EWCode, 40, 60));
                    PDFDocument.Add(AddKeyValue("Container", item.Container, 40, 60));

                    if (item.GrossWeightValue.HasValue)
                    {
                        // Weights are printed with two decimals, followed by the short time of
                        // weighing when known. For example, 12345.5 weighed at 14:05 gives
                        // "12345.50 14:05", with the time format depending on the culture. A
                        // missing weight still prints its key with an empty value.
                        PDFDocument.Add(AddKeyValue("Gross (kg)", $"{item.GrossWeightValue:F2} {(item.GrossWeightDateTime.HasValue ? item.GrossWeightDateTime.Value.ToShortTimeString() : "")}", 40, 60));
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("Gross (kg)", "", 40, 60));
                    }

                    if (item.TareWeightValue.HasValue)
                    {
                        PDFDocument.Add(AddKeyValue("Tare (kg)", $"{item.TareWeightValue:F2} {(item.TareWeightDateTime.HasValue ? item.TareWeightDateTime.Value.ToShortTimeString() : "")}", 40, 60));
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("Tare (kg)", "", 40, 60));
                    }

                    if (item.NetWeightValue.HasValue)
                    {
                        PDFDocument.Add(AddKeyValue("Net (kg)", $"{item.NetWeightValue:F2}", 40, 60));
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("Net (kg)", "", 40, 60));
                    }

                    // Quantity is printed for each item, formatted to two decimal places.
                    PDFDocument.Add(AddKeyValue("Quantity", $"{item.Qty:F2}", 40, 60));
                }

                // The pen row and the notes rows are added only when their values are set; notes
                // take a label line and then a text line.
                if (!string.IsNullOrEmpty(ticket.PenCode))
                {
                    PDFDocument.Add(AddKeyValue("Pen", ticket.PenCode, 40, 60));
                }

                if (!string.IsNullOrEmpty(ticket.Notes))
                {
                    PDFDocument.Add(AddSingleText("Notes:", userTableContentFont));
                    PDFDocument.Add(AddSingleText(ticket.Notes, userTableContentFont));

                }

                // The declaration text spans the two middle columns, in the same four-column
                // layout as the header tables.
                PdfPTable headerTable7 = CreateTable(new float[] { 35, 10, 15, 35 }, 0, 0, "none");
                headerTable7.WidthPercentage = 98;
                headerTable7.SetWidths(new float[] { 35, 10, 15, 35 });
                headerTable7.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                headerTable7.AddCell(" ");
                headerTable7.DefaultCell.Colspan = 2;
                headerTable7.AddCell(new Phrase("I confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", userTableContentFont));
                headerTable7.DefaultCell.Colspan = 1;
                headerTable7.AddCell(" ");
                PDFDocument.Add(headerTable7);


                // Each signature that is present adds two rows: a label row and an image row.
                PdfPTable signaturesTable = CreateTable(new float[] { 35, 10, 15, 35 }, 4, 0, "none");
                signaturesTable.WidthPercentage = 98;
                signaturesTable.SetWidths(new float[] { 35, 10, 15, 35 });
                signaturesTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;


                if (ticket.DriverSignature != null)
                {
                    signaturesTable.AddCell(" ");
                    signaturesTable.DefaultCell.Colspan = 2;
                    signaturesTable.AddCell(new Phrase("Driver's Signature", userHeaderFont));
                    signaturesTable.DefaultCell.Colspan = 1;
                    signaturesTable.AddCell(" ");

                    signaturesTable.AddCell(" ");
                    // The centre alignment set here stays on DefaultCell after this block, which
                    // is why the operator block sets left alignment again before its label.
                    signaturesTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    signaturesTable.DefaultCell.Colspan = 2;
                    signaturesTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, iTextSharp.text.BaseColor.RED));
                    signaturesTable.DefaultCell.Colspan = 1;
                    signaturesTable.AddCell(" ");
                }

                if (ticket.OperatorSignature != null)
                {
                    signaturesTable.AddCell(" ");
                    signaturesTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    signaturesTable.DefaultCell.Colspan = 2;
                    signaturesTable.AddCell(new Phrase("Operator's Signature", userHeaderFont));
                    signaturesTable.DefaultCell.Colspan = 1;
                    signaturesTable.AddCell(" ");

                    // Here the alignment changes before the leading blank cell, so that blank cell
                    // is centred as well.
                    signaturesTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    signaturesTable.AddCell(" ");
                    signaturesTable.DefaultCell.Colspan = 2;
                    signaturesTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, iTextSharp.text.BaseColor.RED));
                    signaturesTable.DefaultCell.Colspan = 1;
                    signaturesTable.AddCell(" ");
                }


                PDFDocument.Add(signaturesTable);

                // The page break is added only when the whole ticket was built without an
                // exception.
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
        }

        /// <summary>
        /// Lays out one skip ticket through the document flow as a series of small tables. It runs
        /// from the generic header through weights, addresses, notes, payment, declaration,
        /// signatures and photos to the registration footer, then ends with a page break.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket, long InvoiceNo, int TicketPageNo, int TicketPageNoTotal)
        {
            // Unlike the weighbridge ticket, a failure here still gets a page break in the catch,
            // so the next attachment starts on a fresh page.
            try
            {
                var font = TableDataFont;
                // TicketPageNo and TicketPageNoTotal feed the "Attachment x of y" line of the
                // header.
                this.AddTicketGenericHeader(TicketPageNo, TicketPageNoTotal, "Transfer Note/ Waste Description");

                // Most ticket rows use four equal relative columns of 20.
                var row1 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                row1.SetWidths(new float[] { 20, 20, 20, 20 });
                // The title cell spans all four columns. Colspan is then set back to 1 so the next
                // four fields fill one row.
                row1.DefaultCell.Colspan = 4;
                row1.AddCell(new Phrase($"Skip Ticket", TableDataFontBold));

                row1.DefaultCell.Colspan = 1;


                row1.AddCell(new Phrase($"Type: " + ticket.SkipUnitOfSaleDesc, TableDataFontBold));
                row1.AddCell(new Phrase($"Order No: " + ticket.OrderNo, TableDataFontBold));
                row1.AddCell(new Phrase($"Ticket No: " + ticket.TicketNo, TableDataFontBold));
                row1.AddCell(new Phrase($"Invoice No: " + InvoiceNo.ToString(), TableDataFontBold));
                this.PDFDocument.Add(row1);

                this.PDFDocument.Add(new Paragraph(" "));

                var row2 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                row2.SetWidths(new float[] { 20, 20, 20, 20 });
                row2.AddCell(new Phrase($"Cash Sale: " + (ticket.CashSale?"Yes":"No"), font));
                // The date is appended in its default string form, so its format follows the
                // current culture.
                row2.AddCell(new Phrase($"Date: " + ticket.Date, font));
                // The product appears as its code in brackets followed by its description.
                row2.AddCell(new Phrase($"Product: " + $"({ticket.SkipProductCode}) {ticket.SkipProductDesc}", font));
                row2.AddCell(new Phrase($"Customer Order No: " + ticket.CustomerOrderNo, font));
                this.PDFDocument.Add(row2);

                this.PDFDocument.Add(new Paragraph(""));

                var row3 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                row3.SetWidths(new float[] { 20, 20, 20, 20 });
                row3.AddCell(new Phrase($"Time On Site: " + ticket.TimeOnSite, font));
                row3.AddCell(new Phrase($"Time Complete: " + ticket.TimeComplete, font));
                row3.AddCell(new Phrase($" ", font));
                row3.AddCell(new Phrase($" ", font));
                this.PDFDocument.Add(row3);

                this.PDFDocument.Add(new Paragraph(""));


                var row4 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                row4.SetWidths(new float[] { 20, 20, 20, 20 });
                // Weighbridge weights take priority, falling back to the ticket's own weights
                // through ??, and the weighbridge date is appended when known. For example, with
                // no weighbridge gross and a gross of 8200, the cell reads "Gross (kg): 8200".
                row4.AddCell(new Phrase($"Gross (kg): " + ((ticket.WeighbridgeGrossWeight ?? ticket.GrossWeight).ToString()) + (ticket.WeighbridgeGrossWeightDateTime.HasValue ? " " + ticket.WeighbridgeGrossWeightDateTime.Value.ToShortDateString() : ""), font));
                row4.AddCell(new Phrase($"Tare (kg): " + ((ticket.WeighbridgeTareWeight ?? ticket.TareWeight).ToString()) + (ticket.WeighbridgeTareWeightDateTime.HasValue ? " " + ticket.WeighbridgeTareWeightDateTime.Value.ToShortDateString() : ""), font));
                row4.AddCell(new Phrase($"Net (kg): " + ((ticket.WeighbridgeNetWeight ?? ticket.NetWeight).ToString()), font));
                // An empty fourth cell completes the four-column row.
                row4.AddCell(new Phrase($""));
                this.PDFDocument.Add(row4);

                this.PDFDocument.Add(new Paragraph(""));

                // The waiting-time charge row appears only when an item's product is exactly
                // "WAITING TIME" after trimming. A null Product would throw and send the ticket to
                // the catch below.
                var waitingTimeEvent = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");

                // Inside this block the event has been found, so the first cell reads "Yes". The
                // charge is PaymentTotal converted to decimal with two places; for example, 45
                // becomes "45.00".
                if (waitingTimeEvent != null)
                {
                    var row4Waiting = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    row4Waiting.SetWidths(new float[] { 20, 20, 20, 20 });
                    row4Waiting.AddCell(new Phrase($"Waiting Time: " + ((waitingTimeEvent != null) ? "Yes" : "No"), font));
                    row4Waiting.AddCell(new Phrase($"Waiting Time Charge: " + ((waitingTimeEvent == null) ? decimal.Zero : Convert.ToDecimal(waitingTimeEvent.PaymentTotal)).ToString("0.00"), font));
                    row4Waiting.AddCell(new Phrase($""));
                    row4Waiting.AddCell(new Phrase($""));
                    this.PDFDocument.Add(row4Waiting);

                    this.PDFDocument.Add(new Paragraph(""));
                }

                var row5 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                row5.SetWidths(new float[] { 20, 20, 20, 20 });
                // Cancellation state and reason fill the first two cells. The waste type code and
                // its confirmed description are joined with a slash in the last cell.
                row5.AddCell(new Phrase($"Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), font));
                row5.AddCell(new Phrase($"Cancelled Reason: " + ticket.CancelledReason, font));
                row5.AddCell(new Phrase($"Waste Type Code/Confirmed:", font));
                row5.AddCell(new Phrase($"{ticket.WasteTypeConfCode}/{ticket.WasteTypeConfDesc}", font));
                this.PDFDocument.Add(row5);

                this.PDFDocument.Add(new Paragraph(""));

                // Collection and delivery skip numbers come from the first transaction item only.
                // The row is added only when at least one of them is non-empty.
                string skipCollNo = "";
                string skipDelNo = "";
                if (ticket.TransactionItems.Count > 0)
                {
                    skipCollNo = ticket.TransactionItems[0].SkipCollectedNo;
                    skipDelNo = ticket.TransactionItems[0].SkipDeliveredNo;
                }

                if (!string.IsNullOrEmpty(skipCollNo) || !string.IsNullOrEmpty(skipDelNo))
                {
                    var rowCollDel = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    rowCollDel.SetWidths(new float[] { 20, 20, 20, 20 });

                    rowCollDel.AddCell(new Phrase($"Skip Col No: " + skipCollNo, font));
                    rowCollDel.AddCell(new Phrase($"Skip Del No: " + skipDelNo, font));
                    rowCollDel.AddCell(new Phrase($"", font));
                    rowCollDel.AddCell(new Phrase($"", font));

                    this.PDFDocument.Add(rowCollDel);
                    this.PDFDocument.Add(new Paragraph(""));
                }

                //SIC Code / EWC Code / Disposal Site - #1145
                var row5b = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                row5b.SetWidths(new float[] { 20, 20, 20, 20 });
                // The SIC and EWC codes take one cell each, and the disposal site below spans the
                // last two columns.
                row5b.AddCell(new Phrase($"SIC Code: " + ticket.SicCode, font));
                // The EWC code comes from the first transaction item when there is one, and falls
                // back to the ticket-level code otherwise.
                var ewcCode = ((ticket.TransactionItems?.Count() ?? 0) > 0)
                    ? ticket.TransactionItems?.FirstOrDefault().EwcCode
                    : ticket.EwcCode;

                row5b.AddCell(new Phrase($"EWC Code: " + ewcCode, font));
                // Colspan 2 lets the disposal site fill columns three and four, closing the row.
                // The table is not reused afterwards, so the colspan is not reset.
                row5b.DefaultCell.Colspan = 2;
                row5b.AddCell(new Phrase($"Disposal Site: " + $"({ticket.TipOutletCode}) {ticket.TipOutletName}", font));
                this.PDFDocument.Add(row5b);

                this.PDFDocument.Add(new Paragraph(" "));


                // The address row uses two equal columns. The account address on the left starts
                // with the account number and name; the delivery address is on the right.
                var row7 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                row7.SetWidths(new float[] { 50, 50 });
                row7.AddCell(new Phrase($"Account Address:", TableDataFontBold));
                row7.AddCell(new Phrase($"Delivery Address:", TableDataFontBold));

                var address = new List<string>();
                // Null or empty parts are skipped and the rest are joined with NEW_LINE, as in the
                // delivery column.
                if (!string.IsNullOrEmpty(ticket.AccountNo)) { address.Add(ticket.AccountNo); }
                if (!string.IsNullOrEmpty(ticket.AccountName)) { address.Add(ticket.AccountName); }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine1)) { address.Add(ticket.AccountAddressLine1); }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine2)) { address.Add(ticket.AccountAddressLine2); }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine3)) { address.Add(ticket.AccountAddressLine3); }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine4)) { address.Add(ticket.AccountAddressLine4); }
                if (!string.IsNullOrEmpty(ticket.AccountAddressTown)) { address.Add(ticket.AccountAddressTown); }
                if (!string.IsNullOrEmpty(ticket.AccountAddressCounty)) { address.Add(ticket.AccountAddressCounty); }
                if (!string.IsNullOrEmpty(ticket.AccountAddressPostcode)) { address.Add(ticket.AccountAddressPostcode); }
                row7.AddCell(new Phrase($"{string.Join(NEW_LINE, address.ToArray())}", TableDataFont));

                address = new List<string>();
                if (!string.IsNullOrEmpty(ticket.AddressName)) { address.Add(ticket.AddressName); }
                if (!string.IsNullOrEmpty(ticket.AddressLine1)) { address.Add(ticket.AddressLine1); }
                if (!string.IsNullOrEmpty(ticket.AddressLine2)) { address.Add(ticket.AddressLine2); }
                if (!string.IsNullOrEmpty(ticket.AddressLine3)) { address.Add(ticket.AddressLine3); }
                if (!string.IsNullOrEmpty(ticket.AddressLine4)) { address.Add(ticket.AddressLine4); }
                if (!string.IsNullOrEmpty(ticket.AddressTown)) { address.Add(ticket.AddressTown); }
                if (!string.IsNullOrEmpty(ticket.AddressCounty)) { address.Add(ticket.AddressCounty); }
                if (!string.IsNullOrEmpty(ticket.AddressPostcode)) { address.Add(ticket.AddressPostcode); }
                row7.AddCell(new Phrase($"{string.Join(NEW_LINE, address.ToArray())}", TableDataFont));

                this.PDFDocument.Add(row7);

                this.PDFDocument.Add(new Paragraph(" "));


                var row8 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                row8.AddCell(new Paragraph($"Vehicle: {ticket.Vehicle}", font));
                row8.AddCell(new Paragraph($"Driver: " + ticket.Driver, font));
                this.PDFDocument.Add(row8);

                this.PDFDocument.Add(new Paragraph(" "));

                var row9 = CreateTable(new float[] { 100 }, 4, 0, "none");
                // The notes cell always shows its "Notes" label, with the text on the next line.
                row9.AddCell(new Paragraph($"Notes\r\n{ticket.Notes}", font));
                this.PDFDocument.Add(row9);

                this.PDFDocument.Add(new Paragraph(" "));

                var row10 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                row10.SetWidths(new float[] { 20, 20, 20, 20 });

                // Net, VAT and gross are printed only for these two cash accounts. For any other
                // account the empty row is still added.
                if (ticket.AccountNo == "CASHBRIS" || ticket.AccountNo == "CASHBRIT")
                {
                    // AccountNo must match one of the two codes exactly, including case, unlike
                    // the Contains check in AddHeader. The amounts are printed in their default
                    // string form.
                    row10.AddCell(new Phrase($"Net: " + ticket.PaymentNett.ToString(), font));
                    row10.AddCell(new Phrase($"VAT: " + ticket.PaymentVatt.ToString(), font));
                    row10.AddCell(new Phrase($"Gross: " + ticket.PaymentGross.ToString(), font));
                    row10.AddCell(new Phrase($"", font));
                }

                this.PDFDocument.Add(row10);

                this.PDFDocument.Add(new Paragraph(" "));


                var row11 = CreateTable(new float[] { 100 }, 4, 0, "none");
                row11.AddCell(new Phrase($"‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales) Regulations 2011’", font));
                this.PDFDocument.Add(row11);

                this.PDFDocument.Add(new Paragraph(" "));


                // The signature row has the names in bold on top and the signature images below,
                // customer on the left and driver on the right.
                var row12 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                row12.SetWidths(new float[] { 50, 50 });
                row12.AddCell(new Phrase($"Customer: {ticket.FromOtherSignatureSignedBy}", TableDataFontBold));
                row12.AddCell(new Phrase($"Driver: " + ticket.Driver, TableDataFontBold));

                if (ticket.FromOtherSignature != null)
                {
                    // Signatures are converted through System.Drawing's GIF encoder. A missing
                    // signature gets an empty 8-point cell, so the row still has two cells.
                    row12.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    row12.AddCell(new Phrase($"", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    row12.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    row12.AddCell(new Phrase($"", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                }

                this.PDFDocument.Add(row12);

                this.PDFDocument.Add(new Paragraph(" "));
                // The photo block is added only when at least one photo exists, with labels above
                // and a blank cell in place of a missing photo.
                if (ticket.Photo1 != null || ticket.Photo2 != null)
                {
                    var row13 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    row13.SetWidths(new float[] { 50, 50 });

                    row13.AddCell(new Phrase($"Photo 1: ", TableDataFontBold));
                    row13.AddCell(new Phrase($"Photo 2: ", TableDataFontBold));


                    if (ticket.Photo1 != null)
                    {
                        row13.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                    }
                    else
                    {
                        row13.AddCell(new Phrase($"", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (ticket.Photo2 != null)
                    {
                        row13.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                    }
                    else
                    {
                        row13.AddCell(new Phrase($"", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                    }

                    this.PDFDocument.Add(row13);
                }

               // Five leading line breaks push the registration text down inside its cell. The
               // text combines the sender's name, VAT number, permit number and waste carrier
               // number with fixed wording.
               var fullVatReg  = $"\r\r\r\r\r{Sender.Name}. Company Registration: 01234567  VAT Registration No: {Sender.VatNo} SIC Code 38.11\r";
                fullVatReg += $"Environmental Permit number: {Sender.PermitNo}   Waste Carriers/Brokers Registration: {Sender.WasteCarrierNo} Issued by the Environmental Agency";

                var vatTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                // A single borderless, centred cell spans both columns of the table.
                var vatRegPhrase = new PdfPCell(new Phrase(fullVatReg, FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                vatRegPhrase.Colspan = 2;
                vatRegPhrase.Border = 0;
                vatRegPhrase.HorizontalAlignment = Element.ALIGN_CENTER;
                vatTable.AddCell(vatRegPhrase);

                this.PDFDocument.Add(vatTable);
                this.PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                this.PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Pads or cuts a value to exactly padding characters. Null becomes spaces, so
        /// PadField("AB", 4) gives "AB  " and PadField("ABCDE", 4) gives "ABCD".
        /// </summary>
        private string PadField(string field, int padding, bool padFront = false)
        {
            field = string.IsNullOrEmpty(field) ? "" : field;
            // A field exactly padding characters long comes back whole. A padding of 0 gives "",
            // and a negative padding makes Substring throw. With padFront set, PadField("AB", 4,
            // true) gives "  AB".
            if (field.Length >= padding) return field.Substring(0, padding);
            else if (padFront) return new string(' ', padding - field.Length) + field;
            else return field + new string(' ', padding - field.Length);
        }

        /// <summary>
        /// Ticket headers are skipped for the Web format. The format is always Email here, so they
        /// are always drawn.
        /// </summary>
        private void AddTicketGenericHeader(int TicketPageNo, int TicketPageNoTotal, string title)
        {
            if (PageFormatType != FormatType.Web)
            {
                // An empty paragraph goes into the flow before the header table.
                this.PDFDocument.Add(new Paragraph(""));

                PdfContentByte cb = pdfWrite.DirectContent;
                ColumnText cbCT = new ColumnText(cb);

                // The image is placed and scaled exactly as on the invoice pages.
                if (hi != null)
                {
                    hi.SetAbsolutePosition(280f, 740f);
                    hi.ScaleToFit(87f, 76f);
                    cb.AddImage(hi);
                }

                Phrase headerPhrase1 = new Phrase($"NORTHFIELD RECYCLING COMPANY\r\n");
                // Unlike AddBackground, every sender address line is printed here, so a missing
                // part leaves a blank line. A non-empty title is followed by a blank line before
                // the name.
                Phrase headerPhrase2 = new Phrase($"\r\n{(string.IsNullOrEmpty(title) ? "" : title + "\r\n\r\n")}{Sender.Name}\r\n{Sender.Address1}\r\n{Sender.Address2}\r\n{Sender.Address3}\r\n{Sender.Postcode}", TableContentFontLarger);

                // Columns are 45, 20 and 35 relative units. The left column holds the company name
                // and then the address block, the right column holds the attachment line, and the
                // middle stays empty.
                var VatAndWasteInfo = CreateTable(new float[] { 45, 20, 35 }, 4, 0, "none");
                VatAndWasteInfo.SetWidths(new float[] { 45, 20, 35 });
                VatAndWasteInfo.DefaultCell.Colspan = 3;
                // These empty cells with a colspan of 3 give a blank spacer row above the header
                // row.
                VatAndWasteInfo.AddCell(new Phrase("", TableDataFontBold));
                VatAndWasteInfo.AddCell(new Phrase("", TableDataFontBold));
                VatAndWasteInfo.DefaultCell.Colspan = 1;
                VatAndWasteInfo.AddCell(headerPhrase1);
                // Right alignment applies to the empty middle cell and the attachment line. It is
                // set back to left before the address row.
                VatAndWasteInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                VatAndWasteInfo.AddCell(new Phrase("", TableDataFontBold));
                VatAndWasteInfo.AddCell(new Phrase($"Attachment {TicketPageNo.ToString()} of {TicketPageNoTotal.ToString()} to Invoice no. {_reportItems[CurrentRecord].InvoiceId.ToString()}", TableDataFontBold));
               
                VatAndWasteInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                VatAndWasteInfo.AddCell(headerPhrase2);
                VatAndWasteInfo.AddCell(new Phrase("", TableDataFontBold));
                VatAndWasteInfo.AddCell(new Phrase("", TableDataFontBold));
                PDFDocument.Add(VatAndWasteInfo);
            }
        }

        /// <summary>
        /// Builds the footer for the current page. The service-address cell is filled on every
        /// call, while the footer message, totals table and footer layout table are drawn only on
        /// the record's last page.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            iTextSharp.text.pdf.PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText cbCT;
            string strVatCode = _reportItems[CurrentRecord].VatCode;
            // The VAT rate is formatted and stripped of ".000", but it is never printed.
            string decVatRate = _reportItems[CurrentRecord].VatRate.ToString();

            // A fresh table and fresh cells are made on each call, so the address added below
            // appears only once.
            GenerateMainBottomTable();

            cellLeftBottom.Border = 0;
            // A bold heading is followed by a 2-point spacer line before the address box.
            cellLeftBottom.AddElement(new Phrase("Service Address", FontFactory.GetFont("Helvetica", 9, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));
            cellLeftBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));



            // All six delivery address parts are printed in order even when empty, so a missing
            // part shows as a blank line inside the 1.1-point black border.
            PdfPTable DeliveryAddress = this.CreateTable();
            DeliveryAddress.DefaultCell.BorderWidth = 1.1f;
            DeliveryAddress.DefaultCell.BorderColor = iTextSharp.text.html.WebColors.GetRgbColor("black");
            DeliveryAddress.AddCell(new iTextSharp.text.Phrase(
                $"{_reportItems[CurrentRecord].DeliveryAddress.Name}{NEW_LINE}{_reportItems[CurrentRecord].DeliveryAddress.Address1}{NEW_LINE}{_reportItems[CurrentRecord].DeliveryAddress.Address2}{NEW_LINE}{_reportItems[CurrentRecord].DeliveryAddress.Address3}{NEW_LINE}{_reportItems[CurrentRecord].DeliveryAddress.Address4}{NEW_LINE}{_reportItems[CurrentRecord].DeliveryAddress.Postcode}"
                , FontFactory.GetFont("Helvetica", 10, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));

            cellLeftBottom.AddElement(DeliveryAddress);

            // The right cell holds only spacer lines.
            cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));
            cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));

            if (includeFooterTotals)
            {
                cbCT = new ColumnText(cb);
                
                //Billing Message/Thank You!
                cbCT = new ColumnText(cb);
                // The message text comes from the extra settings, set in 9-point type with
                // 10-point leading across x 13–426.
                Phrase ph = new Phrase(extraSettings.FooterMessage, iTextSharp.text.FontFactory.GetFont("Helvetica", 9, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
                // The lower y (108) is passed before the upper y (25); ColumnText takes the pair
                // as the two corners, so the box spans 25 to 108.
                cbCT.SetSimpleColumn(ph, 13, 108, 426, 25, 10, Element.ALIGN_LEFT);
                cbCT.Go();

                // Two columns, 110 points for the label and 80 for the amount, 190 in total. Each
                // row is held at 22 points, and the cells are right-aligned.
                PdfPTable tableNETVAT = CreateTable(new float[2], 0, 0, "black");
                tableNETVAT.SetTotalWidth(new float[] { 110, 80 });
                tableNETVAT.DefaultCell.FixedHeight = 22;
                tableNETVAT.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                tableNETVAT.AddCell(new Phrase("Net", TableDataFontLarger));
                // Amounts use two decimals with the current culture's separator; for example,
                // 1234.5 prints as "1234.50".
                tableNETVAT.AddCell(new Phrase(string.Format("{0:F2}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));

                decVatRate = decVatRate.Replace(".000", "");
                tableNETVAT.AddCell(new Phrase("VAT", TableDataFontLarger));
                tableNETVAT.AddCell(new Phrase(string.Format("{0:F2}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));

                tableNETVAT.AddCell(new Phrase("Invoice Total", TableDataFontLarger));
                // The total is the record's Total field, printed as it comes; it is not added up
                // from Nett and Vat here.
                tableNETVAT.AddCell(new Phrase(string.Format("{0:F2}", _reportItems[CurrentRecord].Total), TableDataFontLarger));

                // The totals table is written at absolute coordinates so that it sits inside the
                // box that AddBackground draws at 480–565 × 70–136.
                tableNETVAT.WriteSelectedRows(0, 47, 365, 130, cb);

                // The footer table is only assembled and written on the last page, even though the
                // address cell is filled on every page.
                dtMainBottom.AddCell(" ");
                dtMainBottom.AddCell(cellLeftBottom);
                dtMainBottom.AddCell(" ");
                dtMainBottom.AddCell(cellRightBottom);
                dtMainBottom.AddCell(" ");

                // The outer table is the page width less 20, written from x 10, so on A4 (595
                // points wide) it spans 10–585. With a minimum height of 190 and its top at 215,
                // it reaches down to 25.
                PdfPTable tableMainBottom = CreateTable(new float[] { PDFDocument.PageSize.Width }, 0, 0, "black");
                tableMainBottom.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 20 });
                tableMainBottom.DefaultCell.MinimumHeight = Convert.ToInt32(190);
                tableMainBottom.AddCell(dtMainBottom);

                tableMainBottom.WriteSelectedRows(0, 100, 10, 215, cb);
            }
        }
        

        /// <summary>
        /// Writes the product table for rows from to to of the current record, at x 25 with its top
        /// at y 575. Standard invoices use an eight-column contract layout. Every other type uses a
        /// dated line layout with optional description rows.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            // A missing frequency becomes -1; the value is not used below.
            int? invoiceFrequency = _reportItems[CurrentRecord].InvoiceFrequency ?? -1;

            PdfPTable table = null;

            PdfContentByte cb = pdfWrite.DirectContent;
            // The invoice type picks the layout; only Standard takes the contract table.
            PDFInvoiceBase.InvoiceType tmp = _reportItems[CurrentRecord].InvType;

            //Old Contract
            if (tmp == PDFInvoiceBase.InvoiceType.Standard)
            {
                // CreateTable is given eight zero widths, and SetTotalWidth then sets the real
                // ones: 559 points in total, which reach from x 25 to 584.
                table = CreateTable(new float[8], 2, 0.4f, "black");

                table.SetTotalWidth(new float[] { 45, 200, 45, 45, 67, 67, 45, 45 });

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("Order No", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The background colour is set before each shaded header cell and put back to
                // white after it; otherwise every later cell would take the shade.
                table.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(_advanceHighlightColor);
                table.AddCell(new Phrase("Weeks per Month", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));
                table.DefaultCell.BackgroundColor = BaseColor.WHITE;
                table.AddCell(new Phrase("Bins on site", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Visits Per Week/Freq*", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));
                table.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(_advanceHighlightColor);
                table.AddCell(new Phrase("Total Collections Per Week/Freq*", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));
                table.DefaultCell.BackgroundColor = BaseColor.WHITE;
                table.AddCell(new Phrase("Price Per Lift", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Net", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));

                // The Standard layout slices the record's Products in their stored order, without
                // sorting or grouping.
                foreach (PDFInvoiceItem.Product reportItem in _reportItems[CurrentRecord].Products.Skip(from).Take(to - from))
                {
                    // A missing QtyDivider prints as an empty cell, and Qty goes into the
                    // collections column.
                    AddProduct(reportItem.OrderNo, reportItem.ProductName, reportItem.QtyDivider.HasValue ? reportItem.QtyDivider.Value.ToString() : "", reportItem.BinsOnSite, reportItem.CollectionsPerFreq, reportItem.Qty, reportItem.UnitPrice, reportItem.Net, table);
                }
                // Only this page's products are added to the table, and the header row plus
                // to - from product rows are written.
                table.WriteSelectedRows(0, to - from + 1, 25, 575, cb);
            }
            //New Contract
            else
            {
                // Trade runs drop the Ticket column. Both layouts total 570 points (70+50+250+4×50
                // and 70+50+50+200+4×50), reaching from x 25 to 595.
                if (tradeRun)
                {

                    table = CreateTable(new float[7], 5, 0, "none");

                    table.SetTotalWidth(new float[] { 70, 50, 250, 50, 50, 50, 50 });
                }
                else
                {
                    table = CreateTable(new float[8], 5, 0, "none");

                    table.SetTotalWidth(new float[] { 70, 50, 50, 200, 50, 50, 50, 50 });
                }
                // Header cells are fixed at 22 points. The height is cleared to 0 before the data
                // rows so those rows grow with their text.
                table.DefaultCell.FixedHeight = 22;

                table.AddCell(new Phrase("Date", TableDataFontBold));
                // The header has 7 or 8 cells, matching the column count chosen above.
                if (!tradeRun) { table.AddCell(new Phrase("Ticket", TableDataFontBold)); }
                table.AddCell(new Phrase("C.Order", TableDataFontBold));
                table.AddCell(new Phrase("Description", TableDataFontBold));
                table.AddCell(new Phrase("Qty", TableDataFontBold));
                table.AddCell(new Phrase("Unit", TableDataFontBold));
                table.AddCell(new Phrase("Price", TableDataFontBold));
                table.AddCell(new Phrase("Nett", TableDataFontBold));

                // Outside trade runs this is the same list the page pass used: the record's
                // products sorted by collection address name.
                List<PDFInvoiceItem.Product> groupedProducts = _reportItems[CurrentRecord].Products.OrderBy(a => a.CollectionAddressName).ToList();
                // This grouping keys on the same fields as the one in GenerateReportData,
                // including the two customer order numbers, so the from/to indexes from the page
                // pass point at the same rows.
                if (tradeRun)
                    groupedProducts = _reportItems[CurrentRecord].Products
                                                        .GroupBy(p => new { p.CollectionAddressName, p.TipOutletAddress1, p.TipOutletAddress2, p.TipOutletAddress3, p.TipOutletPostcode, p.Date, Product = (!string.IsNullOrEmpty(p.ProductName)?p.ProductName:"")+(!string.IsNullOrEmpty(p.WasteTypeDesc) ? " - " + p.WasteTypeDesc + " " + p.WasteTypeConfirmed : ""), p.Unit, p.UnitPrice, CustOrderNo = p.CustomerOrderNo, ItemCustOrderNo = p.ItemCustomerOrderNo })
                                                        .Select(p => new PDFInvoiceItem.Product()
                                                        {
                                                            CollectionAddressName = p.Key.CollectionAddressName,
                                                            TipOutletAddress1 = p.Key.TipOutletAddress1,
                                                            TipOutletAddress2 = p.Key.TipOutletAddress2,
                                                            TipOutletAddress3 = p.Key.TipOutletAddress3,
                                                            TipOutletPostcode = p.Key.TipOutletPostcode,
                                                            Date = p.Key.Date,
                                                            ProductName = p.Key.Product,
                                                            Unit = p.Key.Unit,
                                                            UnitPrice = p.Key.UnitPrice,
                                                            Qty = p.Sum(a => a.Qty),
                                                            Net = p.Sum(a => a.Net),
                                                            CustomerOrderNo = p.Key.CustOrderNo,
                                                            ItemCustomerOrderNo = p.Key.ItemCustOrderNo
                                                        })
                                                        .OrderBy(a => a.OrderNo)
                                                        .ThenBy(a => a.Date)
                                                        .ToList();

                table.DefaultCell.FixedHeight = 0;
                int i = 0;
                // from is inclusive and to exclusive, both indexes into groupedProducts.
                for (i = from; i < to; i++)
                {
                    var reportItem = groupedProducts[i];
                    // Colspan and alignment are reset at the start of each product, because the
                    // description row leaves the colspan wide.
                    table.DefaultCell.Colspan = 1;
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase($"{reportItem.Date.ToShortDateString()}", userTableContentFont));

                    // The item's own customer order number is preferred; the record-level one is
                    // used when it is null or empty.
                    string custCode = reportItem.ItemCustomerOrderNo;
                    if(string.IsNullOrEmpty(custCode))
                    {
                        custCode = reportItem.CustomerOrderNo;
                    }

                    // Trade rows show C.Order and the grouped description. Other rows also show
                    // the ticket number and build the description from the product and waste type.
                    if (tradeRun)
                    {
                        table.AddCell(new Phrase($"{custCode}", userTableContentFont));
                        table.AddCell(new Phrase($"{reportItem.ProductName}", userTableContentFont));
                    }
                    else
                    {
                        table.AddCell(new Phrase($"{reportItem.TicketNo}", userTableContentFont));
                        table.AddCell(new Phrase($"{custCode}", userTableContentFont));

                        table.AddCell(new Phrase($"{(!string.IsNullOrEmpty(reportItem.ProductName) ? reportItem.ProductName : "")}{(!string.IsNullOrEmpty(reportItem.WasteTypeDesc) ? " - " + reportItem.WasteTypeDesc + " " + reportItem.WasteTypeConfirmed : "")}", userTableContentFont));
                    }

                    // The quantity starts as the decimal's default string, which keeps the value's
                    // own number of decimal places.
                    string qty = reportItem.Qty.ToString();

                    // This trims trailing zeros from the decimal text, so 2.000 becomes "2" and
                    // 2.00 becomes "2". 2.500 is left as is, and so is any culture that uses a
                    // comma as the decimal separator.
                    if (qty.EndsWith(".000"))
                        qty = qty.Replace(".000", "");
                    else if (qty.EndsWith(".00"))
                        qty = qty.Replace(".00", "");

                    table.AddCell(new Phrase($"{qty}", userTableContentFont));
                
                    table.AddCell(new Phrase($"{(!string.IsNullOrEmpty(reportItem.Unit) ? reportItem.Unit : "")}", userTableContentFont));
                    // Price and net are printed with two decimals.
                    table.AddCell(new Phrase($"{reportItem.UnitPrice:F2}", userTableContentFont));
                    table.AddCell(new Phrase($"{reportItem.Net:F2}", userTableContentFont));

                    // This description holds only the tip-outlet parts; the order number is
                    // appended when the row is written below.
                    var desc = $"{(!string.IsNullOrEmpty(reportItem.TipOutletAddress1) ? reportItem.TipOutletAddress1 + ", " : "")}{(!string.IsNullOrEmpty(reportItem.TipOutletAddress2) ? reportItem.TipOutletAddress2 : "")}{(!string.IsNullOrEmpty(reportItem.TipOutletAddress3) ? ", " + reportItem.TipOutletAddress3 : "")}{(!string.IsNullOrEmpty(reportItem.TipOutletPostcode) ? ", " + reportItem.TipOutletPostcode : "")}";

                    // The description row spans every column but the last one, and an empty cell
                    // then fills the last column to complete the row.
                    var columnsToSpan = tradeRun ? 6 : 7;
                    var orderNo = tradeRun ? _reportItems[CurrentRecord].OrderNo : reportItem.OrderNo;
                    // A description row appears when the tip-outlet text is non-empty or, outside
                    // trade runs, when the order number is non-blank. This is the same test the
                    // page pass counts, so each page's rows match its budget.
                    if (!string.IsNullOrEmpty(desc))
                    {
                        table.DefaultCell.Colspan = columnsToSpan;
                        table.AddCell(new Phrase($"TIPPING ACCOUNT - {desc}{(!string.IsNullOrEmpty(orderNo.Trim()) ? " - Order No - " + orderNo : "")}", userTableContentFont));
                        // The empty cell fills the last column so the spanned row has exactly the
                        // table's column count: 6 + 1 in trade runs and 7 + 1 otherwise.
                        table.AddCell(new Phrase($""));
                    }
                    else if (!string.IsNullOrEmpty(orderNo.Trim()) && !this.tradeRun)
                    {
                        table.DefaultCell.Colspan = columnsToSpan;
                        table.AddCell(new Phrase($"Order No - {orderNo}", userTableContentFont));
                        table.AddCell(new Phrase($""));
                    }
                }
                // The row count allows one header row plus each product's data row and description
                // row. i equals to at this point, so the count is generous, and WriteSelectedRows
                // stops at the rows that actually exist.
                table.WriteSelectedRows(0, to - from + 1 + (i * 2), 25, 575, cb);
            }
        }

        /// <summary>
        /// Adds one contract row of eight cells in 7-point type, with the same order, alignment and
        /// shading as the Standard header.
        /// </summary>
        private void AddProduct(string orderNo, string product, string baseDivider, string binsonsite, string visits, decimal collectionPerMonth, decimal unitprice, decimal price, PdfPTable table)
        {
            iTextSharp.text.Font productFont = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(orderNo, productFont));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(product, productFont));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // The highlight is set for the weeks-per-month cell and cleared after it, then set
            // again for the collections cell, matching the shaded header columns.
            table.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(baseDivider, productFont));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.AddCell(new Phrase(binsonsite, productFont));
            table.AddCell(new Phrase(visits, productFont));
            table.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(_advanceHighlightColor);
            // Whole quantities are printed without decimals; others are printed as they are.
            table.AddCell(new Phrase((collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth) : collectionPerMonth).ToString(), productFont));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // The "C" format uses the current thread culture, so the currency symbol depends on
            // the server's settings.
            table.AddCell(new Phrase(string.Format("{0:C}", unitprice), productFont));
            // The net price uses the same culture-dependent currency format as the unit price.
            table.AddCell(new Phrase(string.Format("{0:C}", price), productFont));
        }

        /// <summary>
        /// Creates the footer layout table and its left and right cells. AddFooter calls this
        /// before filling the cells.
        /// </summary>
        private void GenerateMainBottomTable()
        {
            // The footer layout is margin, address column, gap, empty column, margin, using
            // relative widths.
            dtMainBottom = new PdfPTable(new float[] { 10, 500.0f, 20, 500.0f, 10 });
            // The relative widths 10, 500, 20, 500 and 10 add up to 1040, so each content column
            // takes about 48% of the table and each outer margin about 1%.
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new float[] { 10, 500.0f, 20, 500.0f, 10 });
            dtMainBottom.WidthPercentage = 100.0f;
            dtMainBottom.DefaultCell.BorderWidth = 0;

            // The cells start with no border and no padding, so their content sits flush inside
            // the layout columns.
            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0;
            cellLeftBottom.Padding = 0;

            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0;
            cellRightBottom.Padding = 0;
        }

        /// <summary>
        /// keyWidth and valueWidth are not used. Each pair is a four-column row with fixed relative
        /// widths, with the key and value placed in the two inner columns.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            // The key takes 10 of the 95 units and the value 15, about 10.5% and 15.8% of the
            // 98%-wide table. The key uses the bold header font and the value the content font.
            PdfPTable table = CreateTable(new float[] { 35, 10, 15, 35 }, 2, 0, "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { 35, 10, 15, 35 });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(" ");
            table.AddCell(new Phrase(key, userHeaderFont));
            table.AddCell(new Phrase(value, userTableContentFont));
            table.AddCell(" ");
            return table;
        }

        /// <summary>
        /// These page events are hooked up but do nothing, so headers and footers are drawn by the
        /// helper methods above.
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
            /// Writes one line of text at an absolute position. BeginText and EndText must enclose
            /// SetTextMatrix, SetFontAndSize and ShowText. The font is Helvetica with the CP1252
            /// encoding, created without embedding.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte pdfContentByte1 = writer.DirectContent;
                pdfContentByte1.BeginText();
                pdfContentByte1.SetTextMatrix(left, top);
                pdfContentByte1.SetFontAndSize(iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.CP1252, false), fontSize);
                pdfContentByte1.ShowText(text);
                pdfContentByte1.EndText();
            }
        }


    }
}
