/*
 * Renders a list of invoice and credit note items into one A4 PDF held in a MemoryStream, using
 * iTextSharp. GeneratePDF stores the items and settings in fields, opens the document and hands
 * off to GenerateReportData. GenerateReportData walks the items by the thread-static CurrentRecord
 * index, and every Add and Generate method reads the current item through that index rather than
 * through a parameter. Each item's products are split into pages by an estimated line count. Each
 * page gets a ruled background, header values, message boxes, a table of product rows chosen by
 * credit note and invoice type, and a footer with VAT and invoice totals unless totals are held
 * back for that page. Most drawing goes to fixed coordinates on the writer's direct content, while
 * optional ticket pages that follow an item are built from tables added through the document flow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using Zalronia.Core;
using Common = FenbeNia;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Each instance binds one Document and one PdfWriter to one MemoryStream in its constructor,
    /// and GeneratePDF writes the whole run into that stream.
    /// </summary>
    public class PDFInvoiceHelper13 : PDFInvoiceBase
    {
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        /// <summary>
        /// Thread-static, so a thread sees only the value its own GeneratePDF call stored; on any
        /// other thread the field keeps its default of null.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Printed page number within the current item. GenerateReportData resets it to 1 for each
        /// item and AddDataRows prints it and then increments it, so numbering restarts on every
        /// invoice in the run.
        /// </summary>
        public int pageNo = 1;

        /// <summary>
        /// Set from GeneratePDF's argument and read by AddBackground and AddMessageBoxes.
        /// GenerateReportData overwrites AddressPosition and ContractServicesHeaderMessage for a
        /// consolidated arrears item and puts both back once that item is written.
        /// </summary>
        private ExtraSettings extraSettings;

        /// <summary>
        /// Index into _reportItems of the item being drawn. It must stay fixed while one item's
        /// pages are written, because every method below reads the item through it. Being
        /// thread-static, runs on separate threads keep separate indexes.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;

        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        /// <summary>
        /// These fonts are sized one point below, one point above or equal to
        /// PDFBase.TableContentFontSize, and each instance creates them once.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont("Helvetica", (PDFBase.TableContentFontSize - 1), BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont("Helvetica", (PDFBase.TableContentFontSize - 1), Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontLarger = FontFactory.GetFont("Helvetica", (PDFBase.TableContentFontSize + 1), BaseColor.BLACK);
        private Font boldFooter = FontFactory.GetFont("Helvetica", (PDFBase.TableContentFontSize - 1), Font.BOLD, BaseColor.BLACK);
        private Font boldNormalContentFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize, Font.BOLD, BaseColor.BLACK);
        private Font unboldLargerContentFont = FontFactory.GetFont("Helvetica", (PDFBase.TableContentFontSize + 1), BaseColor.BLACK);

        /// <summary>
        /// The writer's DirectContent is the canvas that all absolute-position drawing in this
        /// class goes to. The page event, and CloseStream in the second constructor, are set on the
        /// writer before the document is opened.
        /// </summary>
        public PdfWriter pdfWrite;

        public PDFInvoiceHelper13(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // Document takes its margins in the order left, right, top, bottom, so this
            // constructor's left, top, right, bottom arguments are passed in a different order.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();

            // GetInstance attaches the writer to PDFDocument and the stream. This has to happen
            // before PDFDocument.Open in GeneratePDF, or nothing reaches DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // itsEvents overrides the page start and end handlers with empty bodies, so attaching
            // it draws nothing on any page.
            pdfWrite.PageEvent = new itsEvents();
        }
        /// <summary>
        /// Same setup as the first constructor, plus a choice over whether closing the document
        /// also closes DocumentMemoryStream.
        /// </summary>
        public PDFInvoiceHelper13(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // closeWriterOpen goes straight to CloseStream. A false value keeps the MemoryStream
            // open after Document.Close, so GeneratePDF can rewind it for the caller.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Builds every item into the document in one pass and returns the stream ready for
        /// reading. imaxrecordcount bounds the estimated lines per page. imaxcharcount is the
        /// number of characters per product-name line used in that estimate.
        /// showtotalsonlastpageonly asks for totals only on each item's final page.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, PDFBase.FormatType format, int imaxrecordcount, int imaxcharcount, bool showtotalsonlastpageonly)
        {
            PDFBase.ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            // PageFormatType is set to Email here. This makes GenerateReportData draw
            // AddBackground on every page and makes AddTicketGenericHeader print the sender block
            // on ticket pages.
            PDFBase.PageFormatType = PDFBase.FormatType.Email;
            extraSettings = _extraSettings;

            // Open must come after the writer is attached and before any drawing.
            // PdfWriter.DirectContent, which every Add method uses, throws while the document is
            // not open.
            PDFDocument.Open();

            GenerateReportData(imaxrecordcount, imaxcharcount, showtotalsonlastpageonly);

            // Close ends the last page and writes the finished PDF to DocumentMemoryStream. When
            // CloseStream is left at its default of true, it closes that stream as well.
            PDFDocument.Close();

            try
            {
                // On a MemoryStream already closed by Document.Close, setting Position throws
                // ObjectDisposedException. The empty catch returns the stream in either case, and
                // a closed MemoryStream still gives its bytes through ToArray.
                DocumentMemoryStream.Position = 0;
            }
            catch (Exception)
            {
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes each item in turn: background, header, message boxes, then pages of product rows,
        /// each with its footer, then optional tickets. The limits are nullable; when they are
        /// null, the page estimate uses 36 lines and 22 characters per name line.
        /// </summary>
        private void GenerateReportData(int? imaxrecordcount, int? imaxcharcount, bool showtotalsonlastpageonly)
        {
            // Starts at the first item. The loop stops when CurrentRecord equals the item count,
            // so an empty list writes no pages at all.
            CurrentRecord = 0;
            // The caller's flag is kept apart because showtotalsonlastpageonly is rewritten for
            // every item and again between pages below.
            var totalsOnLastPageRequested = showtotalsonlastpageonly;

            while (!(CurrentRecord == _reportItems.Count))
            {
                // Page numbering starts again for each item, since AddDataRows prints and advances
                // pageNo on every page.
                pageNo = 1;

                // A consolidated arrears item changes the shared extraSettings. The change is
                // undone once the item is written, so later items keep their own address position
                // and site message.
                var savedAddressPosition = extraSettings.AddressPosition;
                var savedHeaderMessage = extraSettings.ContractServicesHeaderMessage;
                // Consolidated arrears means ItemGroupType 'C' with InvType Arrears. This is the
                // same pair that makes AddDataRows choose AddConsolidatedArrearsRows.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = PDFBase.AddressPosition.Left;
                    // An Arrears item never takes AddMessageBoxes' contract advance branch.
                    // Setting this message therefore makes the site line print in its 400-point
                    // box at y 160.
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }

                // Each item starts from the caller's flag. Fewer products than the limit means a
                // single page, which then carries the totals.
                showtotalsonlastpageonly = totalsOnLastPageRequested && !(_reportItems[CurrentRecord].Products.Count() < imaxrecordcount);

                // If imaxrecordcount is null, the comparison above is false and the caller's flag
                // passes through unchanged. The resulting flag decides whether AddBackground draws
                // the totals frame and footer text.
                if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                {
                    AddBackground(showtotalsonlastpageonly);
                }

                // AddHeader fills in the values beside the labels AddBackground has just drawn, so
                // both must run for each page of the item.
                AddHeader();

                AddMessageBoxes();

                // Fallbacks used only when the caller passes null.
                var maxrecordcount = imaxrecordcount != null ? imaxrecordcount.Value : 36;
                var maxcharcount = imaxcharcount != null ? imaxcharcount.Value : 22;
                // Unit descriptions are counted in 9-character lines and order references are
                // tested against 10 characters. Both numbers are fixed and do not follow
                // imaxcharcount.
                var maxUnitCountChars = 9;
                var maxOrderRefChars = 10;
                // Sorted by ProductName. The row methods sort by ProductName and then HaulierRef,
                // and from and to index into their arrays. Because both sorts lead with
                // ProductName, a page's index range covers the same product names in both.
                var products = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ToArray();
                var from = 0;
                var to = 0;
                // Seeded with the first product's code so the first product adds no group gap. The
                // value is null only when there are no products, and then the page loop below
                // never runs.
                var currentProduct = products.Any() ? products.First().ProductCode : null;

                // Each pass fills one page. It takes products until the estimated line count
                // reaches maxrecordcount, writes them, and adds the footer.
                while (from < products.Count())
                {
                    int rowcount = 0;
                    // The limit is tested before each product is taken, so the last product on a
                    // page can push the count past it. With limit 36 and 35 lines counted, a
                    // product needing three lines still goes on and brings the page to 38.
                    while (maxrecordcount > rowcount)
                    {
                        rowcount = rowcount + 1;
                        // A name longer than maxcharcount adds its length divided by maxcharcount,
                        // in whole lines. A 50-character name with maxcharcount 22 adds 50 / 22 =
                        // 2, so it counts as 3 lines.
                        if (products[from].ProductName.Length > maxcharcount)
                            rowcount = rowcount + Math.Abs(products[from].ProductName.Length / maxcharcount);
                        // The reference is tested against 10 characters but divided by
                        // maxcharcount. With 22, a 15-character reference adds 15 / 22 = 0 lines
                        // and a 45-character one adds 2.
                        if ((products[from].CustomerOrderNo ?? "").Length > maxOrderRefChars)
                            rowcount = rowcount + Math.Abs((products[from].CustomerOrderNo ?? "").Length / maxcharcount);

                        // A 20-character unit description adds 20 / 9 = 2 lines on top of its row.
                        if (products[from].UnitDesc.Length > maxUnitCountChars)
                            rowcount = rowcount + Math.Abs(products[from].UnitDesc.Length / maxUnitCountChars);

                        // A change of ProductCode adds 2 lines. This leaves room for the subtotal
                        // row and blank spacer row that the row methods put between product name
                        // groups.
                        if (currentProduct != products[from].ProductCode)
                        {
                            currentProduct = products[from].ProductCode;
                            rowcount = rowcount + 2;
                        }

                        // from now points past the last product taken. The break ends the page
                        // when the list runs out, even if lines are still free.
                        from = from + 1;
                        if (from == products.Count())
                            break;
                    }

                    // Here to holds the first index of the page and from one past its last, so the
                    // pair is passed as (start, end). Afterwards to moves up to mark where the
                    // next page begins.
                    AddDataRows(to, from);
                    to = from;

                    // AddFooter draws totals only when showtotalsonlastpageonly is false. With it
                    // true, this page carries no VAT summary and no invoice totals.
                    AddFooter(showtotalsonlastpageonly);

                    if (from < products.Count())
                    {
                        PDFDocument.NewPage();
                        // The test counts remaining products, not lines. With 50 products, limit
                        // 36 and 30 taken on page one, dif is 20, below 36, so the flag turns
                        // false and the next page carries totals. Twenty long-named products may
                        // still spill onto a further page, which shows totals too, since the flag
                        // never returns to true within an item.
                        var dif = products.Count() - from;
                        if (dif < imaxrecordcount) showtotalsonlastpageonly = false;
                        // Each continuation page gets the same background, header and message
                        // boxes as the item's first page.
                        if (PDFBase.PageFormatType == PDFBase.FormatType.Email) AddBackground(showtotalsonlastpageonly);
                        AddHeader();
                        AddMessageBoxes();
                    }
                }
                // Ends the item's last data page, so its tickets, or else the next item, start on
                // a fresh page.
                PDFDocument.NewPage();
                // Read once per item. When set, the item's ticket pages follow its invoice pages,
                // before the next item begins.
                if (PDFBase.AttachTickets)
                {
                    AddTickets();
                }
                extraSettings.AddressPosition = savedAddressPosition;
                extraSettings.ContractServicesHeaderMessage = savedHeaderMessage;
                // CurrentRecord changes only here. Every method called above reads the current
                // item through it.
                CurrentRecord++;
            }
        }

        /// <summary>
        /// Draws the fixed page furniture for the current item on DirectContent: sender block,
        /// labels, column headings and ruled boxes. Coordinates are points from the bottom-left
        /// corner of the A4 page, which measures 595 by 842. With showtotalsonlastpageonly true,
        /// the totals frame and footer text are left off, matching AddFooter, which then writes no
        /// totals either.
        /// </summary>
        private void AddBackground(bool showtotalsonlastpageonly)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            // A new ColumnText is made for each block, because SetSimpleColumn and Go lay out one
            // phrase into one rectangle. Text that does not fit its rectangle is not written.
            ColumnText ct = new ColumnText(cb);

            Phrase senderHeaderText = new Phrase("SAMPLE SUPPLIES LIMITED" + "\n" + "Mill Lane" + "\n" + "Eastfield" + "\n" + "NORTHTOWN" + "\r\n" +
                                                                                "\r\n" + "ZZ9 9ZZ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            // Sender block at the top left of the heading frame, with a leading of 8 at font size
            // 8.
            ct.SetSimpleColumn(senderHeaderText, 40, 810, 350, 660, 8, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase senderTelText = new Phrase("Tel  01000 000000" + "\r\n" + "\r\n" + "Fax  " + "\r\n" + "\r\n" + "Vat Reg  000000000",
                FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(senderTelText, 440, 810, 520, 660, 8, Element.ALIGN_LEFT);
            ct.Go();


            ct = new ColumnText(cb);
            Phrase invoiceToText = new Phrase("Invoice To", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            // The "Invoice To" and "Deliver To" labels sit just above the address boxes that
            // AddHeader fills between y 660 and 730.
            ct.SetSimpleColumn(invoiceToText, 40, 745, 80, 733, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase deliveryToText = new Phrase("Deliver To", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(deliveryToText, 300, 745, 422, 733, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            // A credit note gets a different title; everything else on the page stays the same.
            var title = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE NUMBER" : "INVOICE NUMBER";
            var invoiceNumberText = new Phrase(title, FontFactory.GetFont("Helvetica", 12, Font.BOLD, BaseColor.BLACK));
            // The title box ends at x 310, and AddHeader places the invoice number from x 320, so
            // the number reads straight after it.
            ct.SetSimpleColumn(invoiceNumberText, 150, 657, 310, 644, 12, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            var customerNoText = new Phrase("Customer No", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            // The label boxes end at x 100, 220 and 360. AddHeader writes the matching values from
            // x 110, 230 and 370 on the same 615 to 625 band, and AddDataRows puts the page number
            // there from x 490.
            ct.SetSimpleColumn(customerNoText, 20, 625, 100, 615, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            customerNoText = new Phrase("Customer SIC", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(customerNoText, 150, 625, 220, 615, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            customerNoText = new Phrase("Invoice Date", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(customerNoText, 300, 625, 360, 615, 10, Element.ALIGN_RIGHT);
            ct.Go();

            // Line width and stroke colour are set inside SaveState, so RestoreState at the end
            // puts them back for any later drawing on the same canvas.
            cb.SaveState();
            cb.SetLineWidth(0.3f);
            cb.SetColorStroke(BaseColor.BLACK);

            ct = new ColumnText(cb);
            Phrase deliveryDateText = new Phrase("Delivery Date", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            // Column headings sit in the band from y 565 to 590, between the grid top at 592 and
            // the heading rule at 561.
            ct.SetSimpleColumn(deliveryDateText, 21, 590, 60, 565, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase productDescText = new Phrase("Product Description", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(productDescText, 75, 590, 150, 565, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase bulkOrderNoText = new Phrase("Bulk Order No", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(bulkOrderNoText, 197, 590, 250, 565, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase deliveryNoteText = new Phrase("Delivery Note No/Order Ref", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(deliveryNoteText, 275, 590, 340, 565, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase quantity = new Phrase("Quantity", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(quantity, 374, 590, 416, 565, 10, Element.ALIGN_RIGHT);
            ct.Go();
            ct = new ColumnText(cb);
            Phrase rate = new Phrase("Rate", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(rate, 412, 590, 457, 565, 10, Element.ALIGN_RIGHT);
            ct.Go();
            ct = new ColumnText(cb);
            Phrase unit = new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(unit, 473, 590, 501, 565, 10, Element.ALIGN_CENTER);
            ct.Go();
            ct = new ColumnText(cb);
            Phrase lineValue = new Phrase("Line Value", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(lineValue, 521, 590, 572, 565, 10, Element.ALIGN_RIGHT);
            ct.Go();

            // MoveTo and LineTo only build a path; nothing shows until Stroke below draws every
            // segment at once at width 0.3. This rectangle frames the heading area, and the rules
            // at 748 and 633 split it into sender, address and reference bands.
            cb.MoveTo(20, 597);
            cb.LineTo(575, 597);
            cb.LineTo(575, 822);
            cb.LineTo(20, 822);
            cb.LineTo(20, 597);

            cb.MoveTo(20, 748);
            cb.LineTo(575, 748);

            cb.MoveTo(20, 633);
            cb.LineTo(575, 633);

            // Product grid frame from y 180 to 592. The rule at 561 closes the heading row, and
            // the row methods write their tables from y 560 down.
            cb.MoveTo(20, 180);
            cb.LineTo(575, 180);
            cb.LineTo(575, 592);
            cb.LineTo(20, 592);
            cb.LineTo(20, 180);

            cb.MoveTo(20, 561);
            cb.LineTo(575, 561);
            // The vertical rules at x 71 to 520 approximate the column edges of the data table the
            // row methods write at x 20. Its widths of 55, 121, 78, 100, 45, 43, 60 and 54 put
            // those edges at 75, 196, 274, 374, 419, 462, 522 and 576.
            cb.MoveTo(71, 592);
            cb.LineTo(71, 180);
            cb.MoveTo(194, 592);
            cb.LineTo(194, 180);
            cb.MoveTo(272, 592);
            cb.LineTo(272, 180);
            cb.MoveTo(374, 592);
            cb.LineTo(374, 180);
            cb.MoveTo(418, 592);
            cb.LineTo(418, 180);
            cb.MoveTo(461, 592);
            cb.LineTo(461, 180);
            cb.MoveTo(520, 592);
            cb.LineTo(520, 180);

            if (!showtotalsonlastpageonly)
            {
                // Totals frame from y 38 to 137, drawn only on pages that carry totals.
                cb.MoveTo(20, 38);
                cb.LineTo(575, 38);
                cb.LineTo(575, 137);
                cb.LineTo(20, 137);
                cb.LineTo(20, 38);

                // Grid for nettTable, which AddFooter writes at x 420 and y 120. The rows split at
                // 124, 98, 72 and 48, and a column split at 490 sits near the end of the table's
                // 74.9-point first column.
                cb.MoveTo(420, 124);
                cb.LineTo(570, 124);
                cb.LineTo(570, 48);
                cb.MoveTo(420, 98);
                cb.LineTo(570, 98);
                cb.MoveTo(420, 72);
                cb.LineTo(570, 72);
                cb.MoveTo(420, 48);
                cb.LineTo(570, 48);
                cb.MoveTo(420, 48);
                cb.LineTo(420, 124);
                cb.MoveTo(490, 124);
                cb.LineTo(490, 48);
            }

            // One Stroke draws the whole path built above, including the totals grid when it was
            // added.
            cb.Stroke();
            cb.RestoreState();

            if (!showtotalsonlastpageonly)
            {
                ct = new ColumnText(cb);
                Phrase phrasebottom = new Phrase("STRICTLY NETT MONTHLY ACCOUNT", boldFooter);
                // The fixed account text sits low in the frame at y 45 to 55. FooterMessage is
                // centred between x 200 and 417, after the VAT summary, which ends near x 169, and
                // before the totals grid at x 420.
                ct.SetSimpleColumn(phrasebottom, 230, 55, 430, 45, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(cb);
                Phrase footerText = new Phrase(extraSettings.FooterMessage, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
                ct.SetSimpleColumn(footerText, 200, 120, 417, 65, 10, Element.ALIGN_CENTER);
                ct.Go();
            }
        }

        /// <summary>
        /// Writes message boxes into the band between the product grid bottom at y 180 and the
        /// totals frame top at y 137. These are the credit reason, one contract period or site
        /// message box, and the invoice run message, each a PdfPTable written at an absolute
        /// position.
        /// </summary>
        private void AddMessageBoxes()
        {
            // Shown only for a credit note whose CreditReason is neither null nor empty.
            if (_reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
            {
                PdfContentByte crMessageCb = pdfWrite.DirectContent;
                PdfPTable crMessageTbl = CreateTable(new float[2], 2);
                // The two zero widths from new float[2] are replaced by absolute widths of 100 and
                // 300 points. The table has one row, so the row range 0 to 3 at x 20, y 175 writes
                // just that row.
                crMessageTbl.SetTotalWidth(new[] { 100, 300f });
                crMessageTbl.AddCell(new Phrase("Credit Reason", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                crMessageTbl.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                crMessageTbl.WriteSelectedRows(0, 3, 20f, 175f, crMessageCb);
            }
            // A contract advance item that is not a credit note gets the period box. Any other
            // item falls to the site message box below, and only when
            // ContractServicesHeaderMessage is set.
            if (_reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && !_reportItems[CurrentRecord].CreditNote)
            {
                PdfContentByte containerMessageCb = pdfWrite.DirectContent;
                PdfPTable containerMessageTbl = CreateTable(new[] { 1f }, 5);
                containerMessageTbl.SetTotalWidth(new[] { 300f });
                PdfPCell containerMessageTblCell = new PdfPCell();
                // The outer cell has BorderWidth 0, so the outer table adds no border of its own
                // around the nested details table.
                containerMessageTblCell.BorderWidth = 0;

                PdfPTable containerMessageTblDetails = CreateTable(new float[2], 3);
                containerMessageTblDetails.SetTotalWidth(new[] { 150f, 150f });
                containerMessageTblDetails.AddCell(new Phrase("Charges for services to:", unboldLargerContentFont));
                containerMessageTblDetails.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, boldNormalContentFont));
                containerMessageTblDetails.AddCell(new Phrase("For the period from:", unboldLargerContentFont));
                // ToShortDateString follows the current culture, unlike the fixed dd-MM-yyyy used
                // for the invoice date and product rows.
                containerMessageTblDetails.AddCell(new Phrase(_reportItems[CurrentRecord].FromDate.ToShortDateString() + " to " + _reportItems[CurrentRecord].ToDate.ToShortDateString(), boldNormalContentFont));
                if (string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage) == false)
                {
                    PdfPCell cell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.GREEN)));
                    // Colspan 2 fills the row. A lone single-column cell would leave the last row
                    // incomplete, and PdfPTable does not render an incomplete row.
                    cell.Colspan = 2;
                    containerMessageTblDetails.AddCell(cell);
                }

                containerMessageTblCell.AddElement(containerMessageTblDetails);
                containerMessageTbl.AddCell(containerMessageTblCell);

                // The top of the box sits at y 180, the bottom of the product grid.
                containerMessageTbl.WriteSelectedRows(0, 3, 20f, 180f, containerMessageCb);
            }
            else if (string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage) == false)
            {
                {
                    PdfContentByte containerMessageCb = pdfWrite.DirectContent;
                    PdfPTable containerMessageTbl = CreateTable(new[] { 1f }, 5);
                    containerMessageTbl.SetTotalWidth(new[] { 400f });
                    // For a consolidated arrears item, this prints the "Consolidated Invoice.
                    // Site:" text set by GenerateReportData.
                    PdfPCell cell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, boldNormalContentFont));
                    cell.Padding = 5;
                    containerMessageTbl.AddCell(cell);

                    containerMessageTbl.WriteSelectedRows(0, 3, 20f, 160f, containerMessageCb);
                }
            }

            if (string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage) == false)
            {
                PdfContentByte containerMessageCb = pdfWrite.DirectContent;
                PdfPTable containerMessageTbl = CreateTable(new float[] { 500 }, 5);
                PdfPCell cell = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, boldNormalContentFont));
                cell.Padding = 5;
                containerMessageTbl.AddCell(cell);

                // The invoice run message goes lowest, its top at y 145, just above the totals
                // frame.
                containerMessageTbl.WriteSelectedRows(0, 3, 20f, 145f, containerMessageCb);

            }

            // Unlike the boxes above, this blank bold phrase goes through the document flow rather
            // than to a fixed position.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Writes the current item's values beside the labels AddBackground draws: invoice and
        /// delivery addresses, invoice number, account number, SIC code and invoice date.
        /// </summary>
        private void AddHeader()
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);

            List<string> invoiceListOfStringAddress = new List<string>();
            Address address = _reportItems[CurrentRecord].InvoiceAddress;

            // Only non-empty fields are kept, so blank lines close up. With just Name, Address1
            // and Postcode set, the block is three lines long.
            if (!string.IsNullOrEmpty(address.Name)) invoiceListOfStringAddress.Add(address.Name);
            if (!string.IsNullOrEmpty(address.Address1)) invoiceListOfStringAddress.Add(address.Address1);
            if (!string.IsNullOrEmpty(address.Address2)) invoiceListOfStringAddress.Add(address.Address2);
            if (!string.IsNullOrEmpty(address.Address3)) invoiceListOfStringAddress.Add(address.Address3);
            if (!string.IsNullOrEmpty(address.Address4)) invoiceListOfStringAddress.Add(address.Address4);
            if (!string.IsNullOrEmpty(address.Address5)) invoiceListOfStringAddress.Add(address.Address5);
            if (!string.IsNullOrEmpty(address.Postcode)) invoiceListOfStringAddress.Add(address.Postcode);

            // The lines are separated by \r. The box is 70 points high with a leading of 10, so it
            // holds about seven lines, which is the most the seven fields can give.
            var invoiceAddress = string.Join("\r", invoiceListOfStringAddress.ToArray());

            ct = new ColumnText(cb);
            Phrase invoiceAddressText = new Phrase(invoiceAddress, TableContentFontLarger);
            ct.SetSimpleColumn(invoiceAddressText, 50, 730, 250, 660, 10, Element.ALIGN_LEFT);
            ct.Go();

            List<string> deliveryListOfStringAddress = new List<string>();
            Address deliveryAddress = _reportItems[CurrentRecord].DeliveryAddress;

            if (!string.IsNullOrEmpty(deliveryAddress.Name)) deliveryListOfStringAddress.Add(deliveryAddress.Name);
            if (!string.IsNullOrEmpty(deliveryAddress.Address1)) deliveryListOfStringAddress.Add(deliveryAddress.Address1);
            if (!string.IsNullOrEmpty(deliveryAddress.Address2)) deliveryListOfStringAddress.Add(deliveryAddress.Address2);
            if (!string.IsNullOrEmpty(deliveryAddress.Address3)) deliveryListOfStringAddress.Add(deliveryAddress.Address3);
            if (!string.IsNullOrEmpty(deliveryAddress.Address4)) deliveryListOfStringAddress.Add(deliveryAddress.Address4);
            if (!string.IsNullOrEmpty(deliveryAddress.Address5)) deliveryListOfStringAddress.Add(deliveryAddress.Address5);
            if (!string.IsNullOrEmpty(deliveryAddress.Postcode)) deliveryListOfStringAddress.Add(deliveryAddress.Postcode);

            var deliveryAddressLines = string.Join("\r", deliveryListOfStringAddress.ToArray());

            ct = new ColumnText(cb);
            Phrase deliveryAddressText = new Phrase(deliveryAddressLines, TableContentFontLarger);
            // The delivery address box starts at x 395, inside the right half of the address band,
            // under the "Deliver To" label.
            ct.SetSimpleColumn(deliveryAddressText, 395, 730, 550, 660, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // The invoice number uses the same 12-point bold as the title AddBackground draws to
            // its left.
            Phrase invoiceNumberText = new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), FontFactory.GetFont("Helvetica", 12, Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(invoiceNumberText, 320, 655, 395, 645, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase customerNoText = new Phrase(_reportItems[CurrentRecord].AccountNo.ToString(), TableDataFontLarger);
            ct.SetSimpleColumn(customerNoText, 110, 625, 170, 615, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // The SIC code is taken from the delivery address, not the invoice address.
            customerNoText = new Phrase(_reportItems[CurrentRecord].DeliveryAddress.SicCode, TableDataFontLarger);
            ct.SetSimpleColumn(customerNoText, 230, 625, 290, 615, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // A fixed dd-MM-yyyy pattern, so the date does not change with culture.
            customerNoText = new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFontLarger);
            ct.SetSimpleColumn(customerNoText, 370, 625, 445, 615, 10, Element.ALIGN_LEFT);
            ct.Go();

        }

        /// <summary>
        /// Prints the page number, then writes products from index from up to, but not including,
        /// to with the row method for the item's type. A credit note always uses AddCreditNoteRows,
        /// whatever its InvType. An InvType other than ContractAdvance or Arrears writes no rows,
        /// only the page number.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);

            // Post-increment, so an item's first page prints 1 and the next call prints 2.
            Phrase pageNoText = new Phrase("Page No  " + string.Format("{0}", (pageNo++)), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(pageNoText, 490, 625, 580, 615, 10, Element.ALIGN_LEFT);
            ct.Go();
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
                        // 'C' marks the consolidated group, the same test GenerateReportData uses
                        // to change the message settings.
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
        private void AddTickets()
        {
            // An item without TicketDetails adds no ticket pages.
            if (_reportItems[CurrentRecord].TicketDetails != null)
                GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }
        /// <summary>
        /// Appends ticket pages through the document flow, one ticket after another. What a ticket
        /// gets depends on EventTypeId, and any ticket with a non-null AssociatedImages list then
        /// gets its images and a new page.
        /// </summary>
        private void GenerateTickets(List<Common.Transactions.TransactionSkipReportHelper.TransactionOut> data)
        {
            foreach (var d in data)
            {
                // EventTypeId 3 gets a full skip ticket, and 4 adds nothing of its own. 6 adds a
                // tonnage ticket only when ExternalSupplier is set. Any other id goes straight to
                // the image table below.
                if (d.EventTypeId == 3)
                {
                    GenerateSkipTicket(d);
                }
                else if (d.EventTypeId == 4)
                {
                }
                else if (d.EventTypeId == 6)
                {
                    if (d.ExternalSupplier)
                    {
                        // The weighbridge ticket is drawn and a page is started. If there are
                        // weighbridge images, they follow, each in its own row of a one-column
                        // table.
                        GenerateTonnageTicket(d.WeighbridgeTicket);
                        PDFDocument.NewPage();

                        if ((d.WeighbridgeTicket != null) && ((d.WeighbridgeTicket.AssociatedImages != null) && (d.WeighbridgeTicket.AssociatedImages.Any())))
                        {
                            PdfPTable imageTable = CreateTable(new[] { 10f }, 10);
                            foreach (System.Drawing.Image image in d.WeighbridgeTicket.AssociatedImages)
                            {
                                imageTable.AddCell(iTextSharp.text.Image.GetInstance(image, BaseColor.RED));
                            }
                            PDFDocument.Add(imageTable);
                            PDFDocument.NewPage();
                        }
                    }
                }
                // Runs for every ticket, whatever its EventTypeId. The table is added, followed by
                // a new page, only when AssociatedImages is not null.
                PdfPTable signatureTable = CreateTable(new[] { 10f }, 10);

                if (d.AssociatedImages != null)
                {
                    foreach (System.Drawing.Image image in d.AssociatedImages)
                    {
                        signatureTable.AddCell(iTextSharp.text.Image.GetInstance(image, BaseColor.RED));
                    }
                    PDFDocument.Add(signatureTable);
                    PDFDocument.NewPage();
                }
            }
        }

        /// <summary>
        /// Lays out a weighbridge ticket as tables in the document flow: the sender header, a
        /// vehicle row, the two addresses, one row per item and a signature table. Relative widths
        /// such as 100f / 20 give equal columns, since only their ratio counts.
        /// </summary>
        private void GenerateTonnageTicket(Common.WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {
            try
            {
                AddTicketGenericHeader();
                PDFDocument.Add(new Paragraph(" "));

                // Four equal columns and four cells, so the row is complete.
                PdfPTable table = CreateTable(new[] { 100f / 20, 100f / 20, 100f / 20, 100f / 20 }, 4);

                table.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                table.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                table.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                table.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));


                table = CreateTable(new[] { 100f / 2, 100f / 2 }, 4);

                table.AddCell(new Phrase("Account Address:", TableDataFontBold));
                table.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                // Address lines are joined with \n even when a field is empty, so blank fields
                // leave blank lines in the cell.
                table.AddCell(new Phrase($"{ticket.AccountName}\n{ticket.AccountAddressLine1}\n{ticket.AccountAddressLine2}\n{ticket.AccountAddressLine3}\n{ticket.AccountAddressPostcode}", TableDataFont));
                table.AddCell(new Phrase($"{ticket.DeliveryAddressName}\n{ticket.DeliveryAddressLine1}\n{ticket.DeliveryAddressLine2}\n{ticket.DeliveryAddressLine3}\n{ticket.DeliveryAddressPostcode}", TableDataFont));

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));

                // Nine equal columns for nine headings, so each ticket item below adds exactly one
                // complete row.
                var imageTable = CreateTable(new[] { 20f, 20f, 20, 20, 20, 20, 20, 20, 20 }, 4);
                var fontBold = TableDataFontBold;
                imageTable.AddCell(new Paragraph("Product", fontBold));
                imageTable.AddCell(new Paragraph("Unit", fontBold));
                imageTable.AddCell(new Paragraph("Container", fontBold));
                imageTable.AddCell(new Paragraph("Qty", fontBold));
                imageTable.AddCell(new Paragraph("Tare", fontBold));
                imageTable.AddCell(new Paragraph("Gross", fontBold));
                imageTable.AddCell(new Paragraph("Nett", fontBold));
                imageTable.AddCell(new Paragraph("PPU", fontBold));
                imageTable.AddCell(new Paragraph("Nett Total", fontBold));

                var font = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
                foreach (var titem in ticket.Items)
                {
                    imageTable.AddCell(new Paragraph(titem.Product, font));
                    imageTable.AddCell(new Paragraph(titem.Unit, font));
                    imageTable.AddCell(new Paragraph(titem.Container, font));
                    imageTable.AddCell(new Paragraph(titem.Qty.ToString(), font));
                    imageTable.AddCell(new Paragraph(titem.WeightTare.ToString(), font));
                    imageTable.AddCell(new Paragraph(titem.WeightGross.ToString(), font));
                    imageTable.AddCell(new Paragraph(titem.WeightNett.ToString(), font));
                    imageTable.AddCell(new Paragraph(titem.PPU, font));
                    imageTable.AddCell(new Paragraph(titem.Net, font));
                }

                PDFDocument.Add(imageTable);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                var signatureTable = CreateTable(new[] { 100f / 2, 100f / 2 }, 4);
                signatureTable.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                signatureTable.AddCell(new Phrase("Driver Signature: ", TableDataFont));
                // FixedHeight is set after the two label cells are added. PdfPTable copies
                // DefaultCell at the moment a cell is added, so only the signature cells below get
                // the 100-point height.
                signatureTable.DefaultCell.FixedHeight = 100;

                // A missing signature is replaced by an empty phrase so the row still has two
                // cells. Present signatures are encoded as GIF.
                if (ticket.OperatorSignature != null)
                {
                    signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(signatureTable);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Lays out a material ticket through the document flow: header, ticket facts, addresses,
        /// one row per transaction item, and from and to signatures, then starts a new page.
        /// </summary>
        private void GenerateMaterialTicket(Common.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {

            try
            {
                AddTicketGenericHeader();

                var font = TableDataFont;
                var fontBold = TableDataFontBold;
                PDFDocument.Add(new Paragraph(" "));

                // Four equal columns. The cells below fill three complete rows of four, and the
                // notes cell, when present, adds a fourth.
                PdfPTable table = CreateTable(new[] { 100f / 20, 100f / 20, 100f / 20, 100f / 20 }, 4);

                table.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, fontBold));
                table.AddCell(new Phrase("Order No: " + ticket.OrderNo, fontBold));
                table.AddCell(new Phrase("Date: " + ticket.Date, fontBold));
                table.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), fontBold));

                // SetWidths repeats the same four equal widths given to CreateTable.
                table.SetWidths(new[] { 100f / 20, 100f / 20, 100f / 20, 100f / 20 });
                // Convert.ToBoolean accepts only true or false text, in any case. Any other text
                // throws FormatException, which the catch below passes on to the caller.
                table.AddCell(new Phrase("Parking Ticket: " + ((string.IsNullOrEmpty(ticket.ParkingTicket) == false) ? (Convert.ToBoolean(ticket.ParkingTicket)) ? "Yes" : "No" : "No"), font));
                // An empty value shows as zero. The {0:C} format follows the current culture's
                // currency.
                table.AddCell(new Phrase("Parking Ticket Charge: " + String.Format("{0:C}", (string.IsNullOrEmpty(ticket.ParkingTicketValue)) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)), font));
                table.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), font));
                table.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, font));

                table.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, font));
                table.AddCell(new Paragraph("Driver: " + ticket.Driver, font));

                // The tip ticket cells appear only when TipTicketNo is set and differs from
                // TicketNo. Otherwise two blank cells keep the row at four cells.
                if (string.IsNullOrEmpty(ticket.TipTicketNo) == false && (ticket.TipTicketNo != ticket.TicketNo))
                {
                    table.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, font));
                    table.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, font));
                }
                else
                {
                    table.AddCell(new Paragraph(" ", font));
                    table.AddCell(new Paragraph(" ", font));
                }

                // The notes cell spans all four columns, so its row is complete.
                if (!String.IsNullOrEmpty(ticket.ShortNotes))
                {
                    table.DefaultCell.Colspan = 4;
                    table.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, font));
                }

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));


                table = CreateTable(new[] { 100f / 2, 100f / 2 }, 4);

                table.AddCell(new Phrase("Account Address:", fontBold));
                table.AddCell(new Phrase("Delivery Address:", fontBold));
                table.AddCell(new Phrase($"{ticket.AccountNo}\n{ticket.AccountAddressLine1}\n{ticket.AccountAddressLine2}\n{ticket.AccountAddressLine3}\n{ticket.AccountAddressLine4}\n{ticket.AccountAddressPostcode}", font));
                table.AddCell(new Phrase($"{ticket.AddressNo}\n{ticket.AddressName}\n{ticket.AddressLine1}\n{ticket.AddressLine2}\n{ticket.AddressLine3}\n{ticket.AddressLine4}\n{ticket.AddressPostcode}", font));

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                // Six columns in the ratio 15:5:10:10:10:10, so the product column gets the most
                // room.
                var imageTable = CreateTable(new[] { 15f, 5f, 10f, 10f, 10f, 10f }, 4);

                imageTable.AddCell(new Paragraph("Product", fontBold));
                imageTable.AddCell(new Paragraph("SIC", fontBold));
                imageTable.AddCell(new Paragraph("EWC", fontBold));
                imageTable.AddCell(new Paragraph("Unit", fontBold));
                imageTable.AddCell(new Paragraph("Outlet", fontBold));
                imageTable.AddCell(new Paragraph("Qty", fontBold));

                foreach (var item in (from x in ticket.TransactionItems select x))
                {
                    imageTable.AddCell(new Paragraph(item.Product, font));
                    imageTable.AddCell(new Paragraph(item.SicCode, font));
                    imageTable.AddCell(new Paragraph(item.EwcCode, font));
                    imageTable.AddCell(new Paragraph(item.UnitofSaleDescription, font));
                    imageTable.AddCell(new Paragraph(item.Outlet, font));
                    imageTable.AddCell(new Paragraph(item.Quantity.ToString(), font));
                }

                PDFDocument.Add(imageTable);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                // Two columns and four rows: from-labels, from-signatures, to-labels,
                // to-signatures. An empty phrase stands in for each missing image so every row
                // stays complete.
                var signatureTable = CreateTable(new[] { 100f / 2, 100f / 2 }, 4);

                signatureTable.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, font));
                signatureTable.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, font));

                if (ticket.FromOtherSignature != null) { signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, System.Drawing.Imaging.ImageFormat.Gif)); } else { signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK))); }
                if (ticket.DriverSignature != null) { signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Gif)); } else { signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK))); }

                signatureTable.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, font));
                signatureTable.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, font));

                if (ticket.ToOtherSignature != null) { signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.ToOtherSignature, System.Drawing.Imaging.ImageFormat.Gif)); } else { signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK))); }
                if (ticket.ToEmployeeSigniture != null) { signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.ToEmployeeSigniture, System.Drawing.Imaging.ImageFormat.Gif)); } else { signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK))); }
                PDFDocument.Add(signatureTable);
                PDFDocument.NewPage();

            }
            catch (Exception e)
            {
                // Any exception while building the ticket is thrown on to the caller.
                throw e;
            }
        }

        /// <summary>
        /// Lays out a skip ticket as a series of four-column, two-column and one-column tables in
        /// the document flow. If the ticket has a weighbridge ticket with a positive net value, a
        /// tonnage ticket follows on its own page.
        /// </summary>
        private void GenerateSkipTicket(Common.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {

            try
            {
                AddTicketGenericHeader();

                string productCode = "";
                string productDesc = "";
                string productUnit = "";


                // Product code, description and unit come from the first transaction item whose
                // trimmed ActivityType is "K". They stay empty strings when there is no such item.
                var transactionItemOut = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (transactionItemOut != null)
                {
                    productCode = transactionItemOut.Product;
                    productDesc = transactionItemOut.ProductDescription;
                    productUnit = transactionItemOut.UnitofSaleDescription;
                }

                PdfPTable table = CreateTable(new[] { 100f / 20, 100f / 20, 100f / 20, 100f / 20 }, 4);

                table.AddCell(new Phrase("Type: " + productUnit, TableDataFontBold));
                table.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                table.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                table.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));

                var font = TableDataFont;

                table = CreateTable(new[] { 100f / 20, 100f / 20, 100f / 20, 100f / 20 }, 4);

                table.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), font));
                table.AddCell(new Phrase("Date: " + ticket.Date, font));
                table.AddCell(new Phrase("Product: (" + productCode + ") " + productDesc, font));
                table.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, font));

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));

                table = CreateTable(new[] { 100f / 20, 100f / 20, 100f / 20, 100f / 20 }, 4);

                table.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, font));
                table.AddCell(new Phrase("Time Start: " + ticket.TimeStart, font));
                table.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, font));
                table.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, font));

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));

                // waiting time & waste code

                var waitingTime = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");

                table = CreateTable(new[] { 100f / 20, 100f / 20, 100f / 20, 100f / 20 }, 4);

                // Waiting time counts as present when an item's trimmed Product equals "WAITING
                // TIME". Its PaymentTotal, converted to decimal, prints with two decimals, and
                // 0.00 prints when there is none.
                table.AddCell(new Phrase("Waiting Time: " + (waitingTime != null ? "Yes" : "No"), font));
                table.AddCell(new Phrase("Waiting Time Charge: " + (waitingTime != null ? Convert.ToDecimal(waitingTime.PaymentTotal) : 0).ToString("0.00"), font));
                table.AddCell(new Phrase("Waste Type Code/Confirmed:", font));
                table.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, font));

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));

                table = CreateTable(new[] { 100f / 20, 100f / 20, 100f / 20, 100f / 20 }, 4);

                table.AddCell(new Phrase("Parking Ticket: " + ((string.IsNullOrEmpty(ticket.ParkingTicket) == false) ? (Convert.ToBoolean(ticket.ParkingTicket)) ? "Yes" : "No" : "No"), font));
                // Same parsing as the parking flag, but the value prints with decimal's default
                // ToString rather than a currency format.
                table.AddCell(new Phrase("Parking Ticket Value: " + ((string.IsNullOrEmpty(ticket.ParkingTicketValue)) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), font));
                table.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), font));
                table.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, font));

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));

                string skipCollectedNo = "";
                string skipDeliveredNo = "";

                // Skip numbers come only from the first transaction item. They stay empty when
                // there are no items.
                if (ticket.TransactionItems.Count > 0)
                {
                    skipCollectedNo = ticket.TransactionItems[0].SkipCollectedNo;
                    skipDeliveredNo = ticket.TransactionItems[0].SkipDeliveredNo;
                }

                // The skip number row appears only when at least one of the two numbers is set.
                if (String.IsNullOrEmpty(skipCollectedNo) == false || String.IsNullOrEmpty(skipDeliveredNo) == false)
                {
                    table = CreateTable(new[] { 100f / 20, 100f / 20, 100f / 20, 100f / 20 }, 4);

                    table.AddCell(new Phrase("Skip Col No: " + skipCollectedNo, font));
                    table.AddCell(new Phrase("Skip Del No: " + skipDeliveredNo, font));
                    table.AddCell(new Phrase("", font));
                    table.AddCell(new Phrase("", font));

                    PDFDocument.Add(table);
                    PDFDocument.Add(new Paragraph(" "));
                }

                table = CreateTable(new[] { 100f / 20, 100f / 20, 100f / 20, 100f / 20 }, 4);

                // Eight cells in four columns make two complete rows: tallies, then weights.
                table.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, font));
                table.AddCell(new Phrase("Tally 2: " + ticket.TareTally, font));
                table.AddCell(new Phrase("", font));
                table.AddCell(new Phrase("", font));

                table.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight.ToString(), font));
                table.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight.ToString(), font));
                table.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight.ToString(), font));
                table.AddCell(new Phrase("", font));

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));

                table = CreateTable(new[] { 100f / 20, 100f / 20, 100f / 20, 100f / 20 }, 4);

                table.AddCell(new Phrase("SIC Code: " + ticket.SicCode, font));

                string Ewc = "";

                // The EWC code comes from the first transaction item when there is one. Otherwise
                // the ticket's own EwcCode is used.
                if (ticket.TransactionItems.Count() > 0)
                {
                    Ewc = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    Ewc = ticket.EwcCode;
                }

                table.AddCell(new Phrase("EWC Code: " + Ewc, font));
                // The disposal site cell spans two columns, so SIC, EWC and site make 1 + 1 + 2 =
                // 4 cells, a complete row.
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, font));

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));

                // A single column, so the declaration text gets the full width.
                table = CreateTable(new[] { 100f / 1 }, 4);

                table.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", font));
                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));

                table = CreateTable(new[] { 100f / 2, 100f / 2 }, 4);

                table.AddCell(new Phrase("Account Address:", TableDataFontBold));
                table.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                table.AddCell(new Phrase($"{ticket.AccountNo}\n{ticket.AccountAddressLine1}\n{ticket.AccountAddressLine2}\n{ticket.AccountAddressLine3}\n{ticket.AccountAddressLine4}\n{ticket.AccountAddressPostcode}", TableDataFont));
                table.AddCell(new Phrase($"{ticket.AddressNo}\n{ticket.AddressName}\n{ticket.AddressLine1}\n{ticket.AddressLine2}\n{ticket.AddressLine3}\n{ticket.AddressLine4}\n{ticket.AddressPostcode}", TableDataFont));

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));

                table = CreateTable(new[] { 100f / 1 }, 4);

                // In a one-column table, each of these three cells is its own row.
                table.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, font));
                table.AddCell(new Paragraph("Driver: " + ticket.Driver, font));
                table.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + ticket.TipOutletWasteCode, font));

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));

                table = CreateTable(new[] { 100f / 2, 100f / 2 }, 4);

                table.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                // The right-hand label shows ticket.Driver, while the cell under it holds the
                // DriverSignature image.
                table.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                if (ticket.FromOtherSignature != null)
                {
                    table.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    table.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));

                table = CreateTable(new[] { 100f / 2, 100f / 2 }, 4);

                table.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                table.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                if (ticket.Photo1 != null)
                {
                    // Photos are added without a format argument, unlike the GIF-encoded
                    // signatures.
                    table.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    table.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(table);

                PDFDocument.NewPage();
                // A tonnage ticket is appended only when a weighbridge ticket exists and its
                // items' NetValue sum above zero.
                if ((ticket.WeighbridgeTicket != null) && (ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0))
                {
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception)
            {
                // An exception anywhere ends the ticket where it stopped and starts a new page, so
                // the next ticket still begins on a page of its own.
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// The Staff format gets no sender block. Every other format, including the Email format
        /// GeneratePDF sets, adds it in bold as flowing text at the top of the ticket.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            switch (PDFBase.PageFormatType)
            {
                case PDFBase.FormatType.Staff:
                    break;

                default:

                    PDFDocument.Add(new iTextSharp.text.Phrase(
    "SAMPLE SUPPLIES LIMITED" + "\n" + "Mill Lane" + "\n" + "Eastfield" + "\n" + "NORTHTOWN" + "\r\n" +
    "\r\n" + "ZZ9 9ZZ", TableDataFontBold));
                    break;
            }
        }




        /// <summary>
        /// Draws the VAT summary and invoice totals at fixed positions inside the totals frame
        /// drawn by AddBackground. Nothing is drawn when includeFooterTotals is true, which is the
        /// value GenerateReportData passes when totals are held back for this page.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            // Products are grouped by VatRate, and each group shows the VatCode of its first
            // product, with summed Net and Vat. For example, Net 10 and 5 with Vat 2 and 1 at rate
            // 20, plus Net 4 at rate 0, give the rows 15.00 / 20.00 / 3.00 and 4.00 / 0.00 / 0.00
            // as Goods / Rate / VAT. The query is deferred and runs in the foreach.
            var totalsTable = _reportItems[CurrentRecord].Products.GroupBy(a => a.VatRate).Select(b => new { VatCode = b.Select(vc => vc.VatCode).FirstOrDefault(), VatRate = b.Select(vr => vr.VatRate).FirstOrDefault(), TotalNet = b.Sum(n => n.Net), TotalVat = b.Sum(v => v.Vat) });
            if (!includeFooterTotals)
            {
                PdfPTable totalTable = CreateTable(new float[4], 2, 0, "black");
                // The widths work out to 32, 38.0, 35.0 and 45.0 points, about 150 in all, so the
                // table written at x 19 ends near x 169.
                totalTable.SetTotalWidth(new float[] { 100 / 3.125f, 100 / 2.632f, 100 / 2.857f, 100 / 2.222f });
                totalTable.DefaultCell.FixedHeight = 0;
                totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The title spans all four columns. Colspan then goes back to 1, because
                // DefaultCell is copied into every cell added after it.
                totalTable.DefaultCell.Colspan = 4;
                totalTable.AddCell(new Phrase("VAT SUMMARY", boldFooter));

                totalTable.DefaultCell.Colspan = 1;
                totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                totalTable.AddCell(new Phrase("Code", TableDataFontLarger));
                totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                totalTable.AddCell(new Phrase("Goods", TableDataFontLarger));
                totalTable.AddCell(new Phrase("Rate", TableDataFontLarger));
                totalTable.AddCell(new Phrase("VAT", TableDataFontLarger));
                foreach (var result in totalsTable)
                {
                    totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    totalTable.AddCell(new Phrase(result.VatCode, TableDataFontLarger));
                    totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    totalTable.AddCell(new Phrase(String.Format("{0:f2}", result.TotalNet), TableDataFontLarger));
                    totalTable.AddCell(new Phrase(String.Format("{0:f2}", result.VatRate), TableDataFontLarger));
                    totalTable.AddCell(new Phrase(String.Format("{0:f2}", result.TotalVat), TableDataFontLarger));
                }

                // Rows 0 to 4 are written: the title, the headings and at most three VAT rates. A
                // fourth rate's row is built but not written.
                totalTable.WriteSelectedRows(0, 5, 19, 133, cb);

                PdfPTable nettTable = CreateTable(new float[2], 5, 0, "black");
                // 358 / 4.78 and 358 / 5.114 give about 74.9 and 70.0 points, so the table runs
                // from x 420 to about 565, inside the grid AddBackground draws from 420 to 570.
                nettTable.SetTotalWidth(new float[] { 358 / 4.78f, 358 / 5.114f });
                // Each of the three rows is 25 points high, so from y 120 the table reaches down
                // to 45, near the grid's lowest rule at 48.
                nettTable.DefaultCell.FixedHeight = 25;
                nettTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                nettTable.AddCell(new Phrase("NETT TOTAL", TableDataFontLarger));
                nettTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // The figures come from the item's Nett, Vat and Total fields, not summed from its
                // products.
                nettTable.AddCell(new Phrase(String.Format("{0:f2}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
                nettTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                nettTable.AddCell(new Phrase("VAT", TableDataFontLarger));
                nettTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                nettTable.AddCell(new Phrase(String.Format("{0:f2}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));
                nettTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                nettTable.AddCell(new Phrase("INVOICE TOTAL", TableDataFontLarger));
                nettTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                nettTable.AddCell(new Phrase(String.Format("{0:f2}", _reportItems[CurrentRecord].Total), TableDataFontLarger));

                nettTable.WriteSelectedRows(0, 5, 420, 120, cb);
            }

        }

        /// <summary>
        /// Writes products from index from up to, but not including, to as an eight-column table
        /// whose top is at x 20, y 560. A subtotal row is inserted wherever the product name
        /// changes, and after the page's last row when that row ends a name group. The other three
        /// row methods repeat this logic.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            // The eight absolute widths sum to 556 points, so the table spans x 20 to 576.
            // FixedHeight 0 lets rows grow to fit wrapped names, which GenerateReportData's line
            // estimate allows for.
            PdfPTable table = CreateTable(new float[8], 2);
            table.SetTotalWidth(new float[] { 55f, 121f, 78f, 100f, 45f, 43f, 60f, 54f });
            table.DefaultCell.FixedHeight = 0;

            var products = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ThenBy(a => a.HaulierRef).ToArray();
            // Seeded with the first row's name, so a page that starts part-way through a name
            // group opens without a subtotal.
            var prodDesc = products[from].ProductName;
            var add = 0;

            for (int i = from; i < to; ++i)
            {
                var product = products[i];
                // add counts one per product row plus one per name change, and WriteSelectedRows
                // uses it below to size the row range.
                add = add + 1;
                if (prodDesc != product.ProductName)
                {
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    // The subtotal sums Qty and Net over every product of that name in the whole
                    // item, not just the rows on this page. A group split 3 and 2 across two pages
                    // shows the full five-row total where the group ends.
                    table.AddCell(new Phrase("=======" + "\r\n" + products.Where(p => p.ProductName == prodDesc).Sum(p => p.Qty).ToString(), boldFooter));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=========" + "\r\n" + string.Format("{0:f2}", products.Where(p => p.ProductName == prodDesc).Sum(p => p.Net)), boldFooter));
                    table.DefaultCell.Colspan = 8;
                    // An empty cell spanning all eight columns makes a blank spacer row. Colspan
                    // returns to 1 so the next product row gets single cells.
                    table.AddCell(new Phrase(""));

                    table.DefaultCell.Colspan = 1;
                    add = add + 1;
                }
                prodDesc = product.ProductName;

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                table.AddCell(new Phrase(String.Format("{0:dd-MM-yyyy}", product.Date), TableContentFontLarger));
                table.AddCell(new Phrase(product.ProductName, TableContentFontLarger));
                table.AddCell(new Phrase("  " + product.CustomerOrderNo, TableContentFontLarger));
                table.AddCell(new Phrase("  " + product.HaulierRef, TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(product.Qty.ToString(), TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.UnitPrice), TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(product.UnitDesc, TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(string.Format("{0:f2}", product.Net), TableContentFontLarger));
            }
            // A closing subtotal is written when the page ends at the last product or the next
            // product has a different name. A page that stops mid-group leaves its subtotal to a
            // later page.
            if (to == products.Count() || (to < products.Count() && products[to].ProductName != prodDesc))
            {
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                {
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=======" + "\r\n" + products.Where(p => p.ProductName == prodDesc).Sum(p => p.Qty).ToString(), boldFooter));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=========" + "\r\n" + string.Format("{0:f2}", products.Where(p => p.ProductName == prodDesc).Sum(p => p.Net)), boldFooter));
                }
            }
            // PdfPTable caps the end row at the rows it holds. For products A, A, B forming a
            // whole item, six rows are built: two A rows, the A subtotal, the spacer, B and the B
            // subtotal. add ends at 4, giving an end of 3 + 4 = 7, so all six rows are written.
            table.WriteSelectedRows(0, (to - from) + add, 20, 560, cb);
        }



        /// <summary>
        /// Contract advance rows, with the same columns, widths and subtotal logic as
        /// AddCreditNoteRows.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table = CreateTable(new float[8], 2);
            table.SetTotalWidth(new float[] { 55f, 121f, 78f, 100f, 45f, 43f, 60f, 54f });
            table.DefaultCell.FixedHeight = 0;

            var products = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ThenBy(a => a.HaulierRef).ToArray();
            var prodDesc = products[from].ProductName;
            var add = 0;

            for (int i = from; i < to; ++i)
            {
                var product = products[i];
                add = add + 1;
                if (prodDesc != product.ProductName)
                {
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=======" + "\r\n" + products.Where(p => p.ProductName == prodDesc).Sum(p => p.Qty).ToString(), boldFooter));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=========" + "\r\n" + string.Format("{0:f2}", products.Where(p => p.ProductName == prodDesc).Sum(p => p.Net)), boldFooter));
                    table.DefaultCell.Colspan = 8;
                    table.AddCell(new Phrase(""));

                    table.DefaultCell.Colspan = 1;
                    add = add + 1;
                }
                prodDesc = product.ProductName;

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                table.AddCell(new Phrase(String.Format("{0:dd-MM-yyyy}", product.Date), TableContentFontLarger));
                table.AddCell(new Phrase(product.ProductName, TableContentFontLarger));
                table.AddCell(new Phrase("  " + product.CustomerOrderNo, TableContentFontLarger));
                table.AddCell(new Phrase("  " + product.HaulierRef, TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(product.Qty.ToString(), TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.UnitPrice), TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(product.UnitDesc, TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(string.Format("{0:f2}", product.Net), TableContentFontLarger));
            }
            if (to == products.Count() || (to < products.Count() && products[to].ProductName != prodDesc))
            {
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                {
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=======" + "\r\n" + products.Where(p => p.ProductName == prodDesc).Sum(p => p.Qty).ToString(), boldFooter));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=========" + "\r\n" + string.Format("{0:f2}", products.Where(p => p.ProductName == prodDesc).Sum(p => p.Net)), boldFooter));
                }
            }
            table.WriteSelectedRows(0, (to - from) + add, 20, 560, cb);
        }

        /// <summary>
        /// Rows for consolidated arrears items, with the same layout and subtotal logic as
        /// AddCreditNoteRows. The site text for these items comes from the message box, not from
        /// this table.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table = CreateTable(new float[8], 2);
            table.SetTotalWidth(new float[] { 55f, 121f, 78f, 100f, 45f, 43f, 60f, 54f });
            table.DefaultCell.FixedHeight = 0;

            var products = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ThenBy(a => a.HaulierRef).ToArray();
            var prodDesc = products[from].ProductName;
            var add = 0;

            for (int i = from; i < to; ++i)
            {
                var product = products[i];
                add = add + 1;
                if (prodDesc != product.ProductName)
                {
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=======" + "\r\n" + products.Where(p => p.ProductName == prodDesc).Sum(p => p.Qty).ToString(), boldFooter));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=========" + "\r\n" + string.Format("{0:f2}", products.Where(p => p.ProductName == prodDesc).Sum(p => p.Net)), boldFooter));
                    table.DefaultCell.Colspan = 8;
                    table.AddCell(new Phrase(""));

                    table.DefaultCell.Colspan = 1;
                    add = add + 1;
                }
                prodDesc = product.ProductName;

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                table.AddCell(new Phrase(String.Format("{0:dd-MM-yyyy}", product.Date), TableContentFontLarger));
                table.AddCell(new Phrase(product.ProductName, TableContentFontLarger));
                table.AddCell(new Phrase("  " + product.CustomerOrderNo, TableContentFontLarger));
                table.AddCell(new Phrase("  " + product.HaulierRef, TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(product.Qty.ToString(), TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.UnitPrice), TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(product.UnitDesc, TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(string.Format("{0:f2}", product.Net), TableContentFontLarger));
            }
            if (to == products.Count() || (to < products.Count() && products[to].ProductName != prodDesc))
            {
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                {
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=======" + "\r\n" + products.Where(p => p.ProductName == prodDesc).Sum(p => p.Qty).ToString(), boldFooter));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=========" + "\r\n" + string.Format("{0:f2}", products.Where(p => p.ProductName == prodDesc).Sum(p => p.Net)), boldFooter));
                }
            }
            table.WriteSelectedRows(0, (to - from) + add, 20, 560, cb);
        }

        /// <summary>
        /// Arrears rows with the same subtotal logic. The first column is 52 points instead of 55,
        /// giving a total width of 553, and CreateTable receives 1 rather than 2 as its second
        /// argument.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table = CreateTable(new float[8], 1);
            table.SetTotalWidth(new float[] { 52, 121f, 78f, 100f, 45f, 43f, 60f, 54f });
            table.DefaultCell.FixedHeight = 0;

            var products = _reportItems[CurrentRecord].Products.OrderBy(x => x.ProductName).ThenBy(x => x.HaulierRef).ToArray();
            var prodDesc = products[from].ProductName;
            var add = 0;

            for (int i = from; i < to; ++i)
            {
                var product = products[i];
                add = add + 1;
                if (prodDesc != product.ProductName)
                {
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=======" + "\r\n" + products.Where(p => p.ProductName == prodDesc).Sum(p => p.Qty).ToString(), boldFooter));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=========" + "\r\n" + string.Format("{0:f2}", products.Where(p => p.ProductName == prodDesc).Sum(p => p.Net)), boldFooter));
                    table.DefaultCell.Colspan = 8;
                    table.AddCell(new Phrase(""));

                    table.DefaultCell.Colspan = 1;
                    add = add + 1;
                }
                prodDesc = product.ProductName;

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                table.AddCell(new Phrase(String.Format("{0:dd-MM-yyyy}", product.Date), TableContentFontLarger));
                table.AddCell(new Phrase(product.ProductName, TableContentFontLarger));
                table.AddCell(new Phrase("  " + product.CustomerOrderNo, TableContentFontLarger));
                table.AddCell(new Phrase("  " + product.HaulierRef, TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(product.Qty.ToString(), TableContentFontLarger));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.UnitPrice), TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(product.UnitDesc, TableContentFontLarger));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(string.Format("{0:f2}", product.Net), TableContentFontLarger));
            }
            if (to == products.Count() || (to < products.Count() && products[to].ProductName != prodDesc))
            {
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                {
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=======" + "\r\n" + products.Where(p => p.ProductName == prodDesc).Sum(p => p.Qty).ToString(), boldFooter));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("=========" + "\r\n" + string.Format("{0:f2}", products.Where(p => p.ProductName == prodDesc).Sum(p => p.Net)), boldFooter));
                }
            }
            table.WriteSelectedRows(0, (to - from) + add, 20, 560, cb);
        }
        /// <summary>
        /// Page event handler attached to the writer in both constructors. Both overrides have
        /// empty bodies.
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
            /// Writes one line of text at (left, top) directly on the page. A Helvetica base font
            /// with CP1252 encoding, not embedded, is created on each call and used at the given
            /// size inside a BeginText and EndText pair.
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
    }
}
