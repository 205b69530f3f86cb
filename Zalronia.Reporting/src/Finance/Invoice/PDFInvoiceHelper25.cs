/*
 * Renders one PDF holding a run of invoices and credit notes, plus optional transaction tickets,
 * into an in-memory stream with iTextSharp. GeneratePDF stores the run's inputs in fields and
 * statics, opens the document and calls GenerateReportData, which walks the report items one at a
 * time through the thread-static CurrentRecord. For each document it merges and sorts the lines
 * and works out how many rows fit on a page. Then, page by page, it draws the background and
 * header at fixed coordinates, writes a slice of the line table through AddDataRows and draws the
 * footer, with totals on the last page only. The drawing helpers take no document argument and
 * read _reportItems[CurrentRecord], Sender and extraSettings instead, so they only work while that
 * loop has set them. When PDFBase.AttachTickets is set, tickets follow each document on pages of
 * their own, and the row counter in GenerateReportData must stay in step with the site rows that
 * AddArrearsRows draws.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;


using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using Zalronia.Core;
using Zalronia.Core.Invoice;

using FenbeNia;
using FenbeNia.Transactions;
using Common = FenbeNia;


namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Members used here but not declared in this class, such as PDFDocument, DocumentMemoryStream,
    /// _reportItems, TransalateImageUrlToImage, AddSingleText and the TableContent fonts, are
    /// inherited. One instance builds one output stream, because the document, writer and stream
    /// are all created in the constructor.
    /// </summary>
    public class PDFInvoiceHelper25 : PDFInvoiceBase
    {
        /// <summary>
        /// These static fields are shared by every instance and every thread that uses this class.
        /// </summary>
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// GeneratePDF sets this, and the header logo lookup, the tonnage and skip ticket headers
        /// and the skip ticket footer read it. Because it is per thread, only code on the thread
        /// that called GeneratePDF sees the value. Any other thread sees null.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Holds the caller's own settings object, not a copy. GenerateReportData writes
        /// AddressPosition and ContractServicesHeaderMessage on it for consolidated documents and
        /// puts the captured starting values back before each document. After a run the object
        /// holds the values used for the last document.
        /// </summary>
        private ExtraSettings extraSettings;

        /// <summary>
        /// This static index names the document being drawn. All drawing helpers read it, so it is
        /// kept per thread; runs at once on separate threads each use their own value.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord = 0;

        /// <summary>
        /// Every invoice-page helper draws through this writer's DirectContent at absolute page
        /// coordinates. The ticket builders instead add flowed elements to PDFDocument.
        /// </summary>
        public PdfWriter pdfWrite;

        /// <summary>
        /// A report item with this ItemGroupType and InvoiceType.Arrears gets the left address
        /// position and a "Consolidated Invoice. Site: ..." header message for that document only.
        /// </summary>
        private const char ConsolidatedItemGroupType = 'C';

        /// <summary>
        /// Values of OutputGrouping and OutputGroupingTrade. With 0 no lines are merged. With 1
        /// lines with equal keys are merged across all dates into one row, with a first and last
        /// date. With 2 one merged row is made per day.
        /// </summary>
        private const int GroupingNone = 0;
        private const int GroupingTotalAmount = 1;
        private const int GroupingDayTotals = 2;

        /// <summary>
        /// Values compared with EventTypeId on invoice lines and on ticket data. They choose the
        /// grouping rules, the ticket builder and the unit and date shown.
        /// </summary>
        private const int EventTypeAdditional = 1;
        private const int EventTypeSkip = 3;
        private const int EventTypeMaterial = 4;
        private const int EventTypeTrade = 5;
        private const int EventTypeWeighbridge = 6;
        private const int EventTypeHire = 8;
        private const int EventTypeWaste = 9;
        private const int EventTypeRounds = 10;
        private const int EventTypeTimed = 11;
        private const int EventTypeTonnage = 13;

        /// <summary>
        /// Compared with EventItemTypeId on invoice lines and with TransItemType on weighbridge
        /// items. ItemTypeProduct switches the weight columns in AddArrearsRows, and
        /// ItemTypeHireTime blanks TicketNo in trade merges.
        /// </summary>
        private const int ItemTypeProduct = 1;
        private const int ItemTypeHireTime = 7;

        /// <summary>
        /// Border style names passed as the last argument of PDFBase.CreateTable. NONE draws no
        /// cell borders and BLACK draws black ones.
        /// </summary>
        private static class CellBorderStyle
        {
            public const string NONE = "none";
            public const string BLACK = "black";
        }

        #region Initialisation

        /// <summary>
        /// Page event hooks attached to the writer. The start and end page handlers do nothing, so
        /// all page furniture is drawn by the helpers below.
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
            /// Writes one line of text with its baseline starting at (left, top) in page points on
            /// the writer's direct content, so the document margins and flowed content do not
            /// affect it.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                // Get the ContentByte object
                PdfContentByte cb = writer.DirectContent;

                // Write the text
                cb.BeginText();
                // SetTextMatrix with two numbers only moves the start point; the text is neither
                // scaled nor rotated.
                cb.SetTextMatrix(left, top);
                // Cp1252 without embedding uses the standard Helvetica metrics, so only characters
                // in that code page render.
                cb.SetFontAndSize(BaseFont.CreateFont("Helvetica", "Cp1252", false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }

        /// <summary>
        /// Colour components are 0 to 255 for red, green and blue.
        /// </summary>
        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        /// <summary>
        /// Table text sizes are taken from PDFBase.TableContentFontSize, one point smaller and
        /// larger.
        /// </summary>
        Font TableDataFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1, BaseColor.BLACK);
        Font TableDataFontBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1, Font.BOLD, BaseColor.BLACK);

        Font TableDataFontLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.BLACK);
        Font TableDataFontLargerBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// Fixed 6pt fonts, independent of PDFBase.TableContentFontSize. They are used for the
        /// message box and for every data row in the line tables.
        /// </summary>
        Font Font6 = FontFactory.GetFont("Helvetica", 6, BaseColor.BLACK);
        Font Font6Bold = FontFactory.GetFont("Helvetica", 6, Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// Hex colour text. WebColors.GetRgbColor turns it into a BaseColor each time a highlighted
        /// header cell is added in AddContractAdvanceRows.
        /// </summary>
        string _advanceHighlightColor = "#E2E2E2";

        /// <summary>
        /// The constructor takes margins as left, top, right, bottom, while iTextSharp's Document
        /// takes left, right, top, bottom, so the arguments are reordered below. The margins only
        /// affect flowed content such as tickets; invoice pages are drawn at absolute positions.
        /// </summary>
        public PDFInvoiceHelper25(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            this.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();

            // Placeholder list. GenerateReportData points _items at each document's own lines
            // before grouping.
            this._items = new List<PDFInvoiceBase.PDFInvoiceItem.Product>();

            // The writer is bound to this document and stream, so the document must be opened
            // later through GeneratePDF, not before.
            this.pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Attaching the page event object is harmless but adds nothing, since both of its
            // overrides are empty.
            this.pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Builds the same document, stream and writer as the four-argument constructor, and also
        /// sets whether closing the document closes DocumentMemoryStream.
        /// </summary>
        public PDFInvoiceHelper25(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            this.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();

            this._items = new List<PDFInvoiceBase.PDFInvoiceItem.Product>();

            this.pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            this.pdfWrite.PageEvent = new itsEvents();
            // When false, closing the document leaves the MemoryStream open so the caller can read
            // it. With the other constructor the stream is closed on Close.
            this.pdfWrite.CloseStream = closeWriterOpen;
        }

        #endregion Initialisation

        #region Page generation

        /// <summary>
        /// Order is fixed: the inputs are stored first, then the document is opened, filled and
        /// closed, and the stream is rewound. The stream returned is the one made in the
        /// constructor.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format)
        {
            // These are set through the PDFBase type, not through this instance, so every user of
            // PDFBase sees the new title and format.
            PDFBase.ReportTitle = reportTitle;
            // The list is kept by reference. GenerateReportData replaces each item's Products with
            // merged and sorted lists, so the caller's report items change.
            _reportItems = reportItems;
            Sender = sender;
            PDFBase.PageFormatType = format;
            extraSettings = _extraSettings;

            // The document has to be open before any direct content or page is written.
            this.PDFDocument.Open();

            // Draws every document in _reportItems, and their tickets, into the open document.
            GenerateReportData();

            // Closing writes the end of the PDF into DocumentMemoryStream. Nothing can be added
            // after this point.
            this.PDFDocument.Close();

            try
            {
                // Rewinds so the caller reads from the start. On a closed stream this throws, and
                // the catch lets the stream be returned anyway.
                this.DocumentMemoryStream.Position = 0;
            }
            catch { }

            // If the stream was closed with the document, the rewind above fails. The bytes can
            // still be taken with ToArray, which works on a closed MemoryStream, but the stream
            // cannot be read.
            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Set back to 1 at the start of each document.
        /// </summary>
        public int pageNo = 1;
        /// <summary>
        /// Main loop. It draws one document per report item and then that item's tickets, leaving
        /// CurrentRecord equal to the item count when it ends.
        /// </summary>
        private void GenerateReportData()
        {
            BaseColor lineColor = BaseColor.BLACK;
            // The header image is loaded once per run and reused on every page. When it is null,
            // no logo is drawn.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);         

            // The caller's values are captured once, so a consolidated document's address and
            // message do not carry over into the next one.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            CurrentRecord = 0;
            // One pass per invoice or credit note. Every helper reads the current document through
            // the static CurrentRecord, so it must be the right value while that document is
            // drawn. It is reset to 0 at the start of each run.
            while (CurrentRecord < _reportItems.Count)
            {
                // Per-document state. All of it is reset here because the loop body runs once for
                // each report item.
                pageNo = 1;
                // Index into Products of the next line not yet placed on a page.
                int productIndex = 0;
                // Start index of the current page's slice. It trails productIndex by one page.
                int itemsNotOnPage = 0;
                // Restores the values captured before the loop, undoing any consolidated override
                // from the previous document.
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;

                //Consolidated arrears invoice
                if (_reportItems[CurrentRecord].ItemGroupType == ConsolidatedItemGroupType && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                    // A consolidated arrears document always moves the address to the left
                    // position and names its site in the header message.
                    extraSettings.AddressPosition = PDFBase.AddressPosition.Left;
                    // AddressName is concatenated as it stands; a null value gives just the fixed
                    // prefix.
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }

                // The first page's furniture is drawn before grouping, so the title test reads the
                // ungrouped lines. Merged lines have no CashSale set, but this first page still
                // uses the original lines.
                AddBackground();

                AddHeader();

                // Message boxes are drawn only here, on the first page of each document.
                AddMessageBoxes();

                // _items starts as the document's own Products list and is replaced only when
                // trade grouping rebuilds it.
                _items = _reportItems[CurrentRecord].Products;

                #region Grouping
                // Trade grouping takes priority. When OutputGroupingTrade is set to a non-zero
                // value, both trade and other lines are rebuilt here, and the else branch's
                // contract grouping is not used.
                if (_reportItems[CurrentRecord].Products.Any() && _reportItems[CurrentRecord].OutputGroupingTrade.HasValue && _reportItems[CurrentRecord].OutputGroupingTrade != GroupingNone)
                {                    
                        // A new list, so the trade and other lines can be merged separately and
                        // then joined.
                        _items = new List<PDFInvoiceBase.PDFInvoiceItem.Product>();

                        // The five trade-like event types are grouped by the trade rules, which
                        // keep the site name in the key. All other typed lines are grouped by the
                        // contract rules, which do not.
                        List<PDFInvoiceBase.PDFInvoiceItem.Product> unmergedTradeProducts = _reportItems[CurrentRecord].Products.Where(p =>
                            p.EventTypeId == EventTypeTrade ||
                            p.EventTypeId == EventTypeWaste ||
                            p.EventTypeId == EventTypeTimed ||
                            p.EventTypeId == EventTypeHire ||
                            p.EventTypeId == EventTypeTonnage
                            ).ToList();

                        // A line whose EventTypeId is null never matches the first list (its ==
                        // is false for null), so it stays with these unmerged lines.
                        List<PDFInvoiceBase.PDFInvoiceItem.Product> unmergedOtherProducts = _reportItems[CurrentRecord].Products.Where(p =>
                            p.EventTypeId != EventTypeTrade &&
                            p.EventTypeId != EventTypeWaste &&
                            p.EventTypeId != EventTypeTimed &&
                            p.EventTypeId != EventTypeHire &&
                            p.EventTypeId != EventTypeTonnage
                            ).ToList();

                        //Trade Grouping - Group ALL Trade Products
                        if (_reportItems[CurrentRecord].OutputGroupingTrade == GroupingTotalAmount)
                            unmergedTradeProducts = GetTradeProductsMerged(unmergedTradeProducts);
                        //Group Trade Products By Date
                        else if (_reportItems[CurrentRecord].OutputGroupingTrade == GroupingDayTotals)
                            unmergedTradeProducts = GetTradeProductsMergedByDate(unmergedTradeProducts);

                        // Trade lines are added first, but the date and event-type sort below
                        // decides their final order.
                        _items.AddRange(unmergedTradeProducts);

                        //Contract Grouping
                        if (_reportItems[CurrentRecord].OutputGrouping == GroupingTotalAmount)
                            //Group ALL Contract HW Products
                            unmergedOtherProducts = GetOtherProductsMerged(unmergedOtherProducts);
                        else if (_reportItems[CurrentRecord].OutputGrouping == GroupingDayTotals)
                            //Group By Date
                            unmergedOtherProducts = GetOtherProductsMergedByDate(unmergedOtherProducts);

                        // When OutputGrouping is 0, the other lines are added unmerged in their
                        // original order.
                        _items.AddRange(unmergedOtherProducts);

                        // Merged lists are joined and then ordered by date, then event type, so
                        // trade and contract lines are interleaved by date. With site grouping,
                        // the address sort below replaces this order.
                        _items = _items.OrderBy(a => a.Date).ThenBy(a => a.EventTypeId).ToList();
                        // Writing back to Products is required: the pager and the row writers read
                        // Products, not _items.
                        _reportItems[CurrentRecord].Products = _items;
                }
                else if (_reportItems[CurrentRecord].Products.Any() && _reportItems[CurrentRecord].OutputGrouping != GroupingNone)
                {
                    //BASIC
                    if (_reportItems[CurrentRecord].OutputGrouping == GroupingTotalAmount)
                        _reportItems[CurrentRecord].Products = GetOtherProductsMerged(_reportItems[CurrentRecord].Products);

                    //ADVANCED
                    else if (_reportItems[CurrentRecord].OutputGrouping == GroupingDayTotals)
                        _reportItems[CurrentRecord].Products = GetOtherProductsMergedByDate(_reportItems[CurrentRecord].Products);
                }
                #endregion Grouping

                // Base count of item rows per page before the adjustments below. The table is
                // placed at a fixed y of 570, and the footer box starts at 175.
                int rowsPerPage = 14; 

                //Group products which are for the same address
                //coll addr 1 and pcode for the moment
                var _products = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ToArray();
                // _products, taken just above, is sorted by product name and is not sorted again
                // with Products. The pager uses it only for its count and the first ProductCode,
                // and every row is read from Products by index. needsGrouping is true when
                // GroupingLevel1 is 0.
                bool needsGrouping = _reportItems[CurrentRecord].GroupingLevel1 == 0 ? true : false;

                // LINQ OrderBy is stable, so lines of one site keep the relative order they had
                // before this sort, such as the date order set by trade grouping.
                if (needsGrouping)
                {
                    // Items of one site must be next to each other. The pager and AddArrearsRows
                    // only emit a site heading or subtotal when the address string changes between
                    // neighbouring items. Unsorted input would repeat the same site block several
                    // times.
                    _reportItems[CurrentRecord].Products = _reportItems[CurrentRecord].Products
                        .OrderBy(a => a.CollectionAddressName)
                        .ThenBy(a => a.CollectionAddress1)
                        .ThenBy(a => a.CollectionPostcode)
                        .ToList();
                }

                //Adjust space available by reducing the amounts for the messages
                int adjustMessageLimit = rowsPerPage;

                // Address of the item last counted by the pager. It keeps its value from one page
                // to the next within a document.
                string currentAddress = "";
                // The first item's code is taken only when there is at least one item, so an empty
                // document leaves it null and skips the page loop.
                string currentProductDesc = _products.Any() ? _products.First().ProductCode : null;

                // This test holds for every credit note, whatever CreditReason is. Each credit row
                // adds a full-width info row under it (see AddCreditNoteRows), so fewer items fit
                // on a page.
                if (_reportItems[CurrentRecord].CreditNote && (_reportItems[CurrentRecord].CreditReason == null || _reportItems[CurrentRecord].CreditReason != null))
                {
                    // Example: a site-grouped credit note starts at 14 and drops to 11, while an
                    // ungrouped one drops to 9. The ungrouped one then skips the +6 below, so nine
                    // items and nine info rows fill its page.
                    if (needsGrouping) adjustMessageLimit -= 3;
                    else adjustMessageLimit -= 5;
                }

                // True when InvType is 0 and the document is not a credit note, or when a contract
                // services header message is set. Either case takes one line from the page.
                if (!((int)_reportItems[CurrentRecord].InvType != 0 || _reportItems[CurrentRecord].CreditNote) || !string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    // For a credit note the inner test is always true, so only a set header
                    // message can take a line off here.
                    adjustMessageLimit--;
                }

                // A run message takes one more line, since it is printed in the footer area as
                // well as in the first-page message box.
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    adjustMessageLimit--;
                }

                // Site-grouped invoices use the 20pt fixed rows from AddArrearsRows, so more of
                // them fit than the base of 14. Credit notes are excluded because each of their
                // items also takes an info row.
                if (needsGrouping && !_reportItems[CurrentRecord].CreditNote)
                {
                    adjustMessageLimit += 6;
                }

                // Trade grouping adds rows that the count above does not track, so two lines are
                // held back for them.
                if (_reportItems[CurrentRecord].OutputGroupingTrade == GroupingTotalAmount || _reportItems[CurrentRecord].OutputGroupingTrade == GroupingDayTotals)
                {
                    adjustMessageLimit -= 2;
                }

                // Example limits: a site-grouped invoice with non-zero InvType, no header message,
                // no run message and no trade grouping gets 14 + 6 = 20 lines. With InvType 0 and
                // a run message the same invoice gets 18.
                string prevAddress = "";
                string nextAddress = "";

                #region Page Content

                // Each pass of this loop fills one page. On entry, productIndex is the first item
                // not yet drawn; when the inner loop ends it is one past the last item for this
                // page. AddDataRows then draws the range [itemsNotOnPage, productIndex).
                while (productIndex < _products.Count())
                {
                    // Lines used on the current page. With site grouping this includes heading and
                    // subtotal lines, not only item rows. When the document has no lines this loop
                    // does not run, so its single page gets no line table, footer box or totals.
                    int lineCounter = 0;
                    // Without site grouping each item costs exactly one line, so a page holds
                    // adjustMessageLimit items.
                    while (lineCounter < adjustMessageLimit)
                    {
                        if (needsGrouping)
                        {
                            /*
                             * IF this is NOT the first element on the page AND
                             * IF we are about to reach the end of the page limits
                             * THEN break and start a new page
                             */
                            if (lineCounter != 0 && lineCounter + 3 > adjustMessageLimit)
                            {
                                // Example: with a limit of 20, the page closes once 18 lines are
                                // used, since 18 + 3 > 20. Three is the most one item can add: a
                                // heading, its row and a subtotal. The first item on a page is
                                // always placed.
                                break;
                            }

                            // The pager has to produce the same site breaks as AddArrearsRows,
                            // which draws them. Each change of address costs one heading line, and
                            // the last item of a site costs one subtotal line. Changing either
                            // place alone lets the drawn table spill past the footer.
                            prevAddress = currentAddress;
                            // The pager reads Products in the same site-sorted order that
                            // AddArrearsRows draws, so both see the same neighbours.
                            currentAddress = BuildAddressStringFromItemProduct(_reportItems[CurrentRecord].Products[productIndex]);
                            if (currentAddress != prevAddress)
                                lineCounter++; //a new site heading takes a line

                            // For the last item, nextAddress is empty, so the final site always
                            // gets its subtotal line counted.
                            if (productIndex + 1 < _products.Count()) //only do next if there is an array element after it
                                nextAddress = BuildAddressStringFromItemProduct(_reportItems[CurrentRecord].Products[productIndex + 1]);
                            else
                                nextAddress = "";

                            // A differing next address means this item ends its site here, so one
                            // more line is counted for the subtotal.
                            if (nextAddress != currentAddress)
                                lineCounter++;
                        }

                        // Example with a roomy limit and lines A, A, B from sites A and B: the
                        // first A costs 2 (heading and row), the second A costs 2 (row and
                        // subtotal), and B costs 3 (heading, row and subtotal), giving 7 lines.
                        lineCounter++;
                        productIndex++;

                        // Stops part-way through a page once every item is placed. The footer
                        // totals then go on this page.
                        if (productIndex == _products.Count())
                        {
                            // Leaving the loop here keeps productIndex at the item count, which
                            // the page test below relies on.
                            break;
                        }
                    }

                    // Only rows [itemsNotOnPage, productIndex) are drawn on this page.
                    // itemsNotOnPage then becomes the start index for the next page.
                    AddDataRows(itemsNotOnPage, productIndex);
                    // The next page's slice starts where this page's slice ended.
                    itemsNotOnPage = productIndex;
                    // The Nett/VAT/Total box and payment terms are printed only on the page that
                    // holds the last item. Earlier pages get just the footer message box.
                    AddFooter(productIndex == _products.Count());

                    // Background and header are redrawn on each following page because they are
                    // written to direct content, not flowed. Message boxes are drawn only once, on
                    // the first page.
                    if (productIndex < _products.Count())
                    {
                        this.PDFDocument.NewPage();
                        AddBackground();
                        AddHeader();
                    }
                }
                #endregion Page Content

                // Starts the tickets, or the next document, on a fresh page so they never share
                // the last invoice page.
                this.PDFDocument.NewPage();

                // PDFBase.AttachTickets is read through the type, so one setting covers every
                // document in the run.
                if (PDFBase.AttachTickets)
                {
                    AddTickets();
                }

                // Advances to the next report item. Every helper reading CurrentRecord moves with
                // it.
                CurrentRecord++;
            }
        }

        #endregion

        /// <summary>
        /// Header logo, loaded once per GenerateReportData call. AddBackground positions, scales
        /// and adds this same Image object on every page.
        /// </summary>
        Image hi;
        /// <summary>
        /// Footer image, loaded alongside the header logo from Sender.ImgFooterUrl.
        /// </summary>
        Image fi;
        /// <summary>
        /// Working list of the current document's lines. After trade grouping, Products and _items
        /// refer to the same list.
        /// </summary>
        public List<PDFInvoiceItem.Product> _items;

        #region Grouped Invoice Products

        /// <summary>
        /// Merges trade lines that share site name, code, name, waste type, unit and unit price
        /// into one row. Qty, Net, weighbridge weight and haulage are summed. All other fields come
        /// from the first line of the group. Fields not assigned here, such as Vehicle, CashSale
        /// and ContractItemOrderNo, take the Product defaults.
        /// </summary>
        private List<PDFInvoiceItem.Product> GetTradeProductsMerged(List<PDFInvoiceItem.Product> unmergedProducts)
        {
            // LINQ GroupBy lists groups in order of each key's first line and keeps lines in input
            // order, so First() is the earliest line passed in. Example: two lines with one key,
            // Qty 2 and 3 and Net 20.00 and 30.00, dated 3rd and 5th, become one row with Qty 5,
            // Net 50.00, Date the 3rd, LastGroupedTicketDate the 5th and TicketNo "2 Tickets". A
            // single line keeps its own TicketNo, and a hire-time first line gives an empty one.
            return unmergedProducts
                .GroupBy(p => new
                {
                    AddrName = p.CollectionAddressName,
                    ProductCode = p.ProductCode,
                    ProductName = p.ProductName,
                    WasteTypeDesc = !string.IsNullOrEmpty(p.WasteTypeConfirmedDesc) ? p.WasteTypeConfirmedDesc : (!string.IsNullOrEmpty(p.WasteTypeDesc) ? p.WasteTypeDesc : "N/A"),
                    Unit = p.Unit,
                    UnitPrice = p.UnitPrice
                })
                .Select(p => new PDFInvoiceItem.Product
                {
                    Date = p.Min(q => q.Date), //Re-asign date Don't want to lose it completely
                    LastGroupedTicketDate = p.Max(q => q.Date), //Added for additional date range for trade grouping
                    TicketNo = p.First().EventItemTypeId == ItemTypeHireTime ? "" : (p.Count() > 1 ? $"{p.Count()} {"Tickets"}" : p.First().TicketNo),

                    ProductName = p.Key.ProductName,
                    Qty = p.Sum(c => c.Qty),
                    Unit = p.Key.Unit,
                    UnitDesc = p.First().UnitDesc,
                    UnitPrice = p.Key.UnitPrice,
                    Net = p.Sum(c => c.Net),

                    ItemNotes = p.First().ItemNotes,
                    BatchNotes = p.First().BatchNotes,
                    WasteTypeDesc = p.Key.WasteTypeDesc,
                    CustomerOrderNo = p.First().CustomerOrderNo,
                    InvoiceNotes = p.First().InvoiceNotes,

                    EventTypeId = p.First().EventTypeId,
                    EventItemTypeId = p.First().EventItemTypeId,
                    ProductCode = p.Key.ProductCode,
                    WasteType = p.First().WasteType,
                    TonnageOverTNS = p.First().TonnageOverTNS,
                    WeighbridgeNetWeight = p.Sum(x => x.WeighbridgeNetWeight),
                    HaulageSell = p.Sum(c => c.HaulageSell) ,

                    CollectionAddressName = p.First().CollectionAddressName,
                    CollectionAddress1 = p.First().CollectionAddress1,
                    CollectionAddress2 = p.First().CollectionAddress2,
                    CollectionAddress3 = p.First().CollectionAddress3,
                    CollectionAddress4 = p.First().CollectionAddress4,
                    CollectionTown = p.First().CollectionTown,
                    CollectionPostcode = p.First().CollectionPostcode
                }).ToList();
        }

        /// <summary>
        /// Same merge as GetTradeProductsMerged, with the date in the key, so there is one row per
        /// site, product, waste type, unit, price and day. LastGroupedTicketDate is not set here.
        /// </summary>
        private List<PDFInvoiceItem.Product> GetTradeProductsMergedByDate(List<PDFInvoiceItem.Product> unmergedProducts)
        {
            // Date is compared as a whole value, so two lines only merge when their Date values
            // are equal, including any time part. Each merged row keeps that shared Date. Example:
            // five tickets of one product at one site over two days give two rows, such as "3
            // Tickets" and "2 Tickets".
            return unmergedProducts
                .GroupBy(p => new
                {
                    AddrName = p.CollectionAddressName,
                    ProductCode = p.ProductCode,
                    ProductName = p.ProductName,
                    WasteTypeDesc = !string.IsNullOrEmpty(p.WasteTypeConfirmedDesc) ? p.WasteTypeConfirmedDesc : (!string.IsNullOrEmpty(p.WasteTypeDesc) ? p.WasteTypeDesc : "N/A"),
                    Date = p.Date,
                    Unit = p.Unit,
                    UnitPrice = p.UnitPrice
                })
                .Select(p => new PDFInvoiceItem.Product
                {
                    Date = p.Key.Date,
                    TicketNo = p.First().EventItemTypeId == ItemTypeHireTime ? "" : (p.Count() > 1 ? $"{p.Count()} {"Tickets"}" : p.First().TicketNo),

                    ProductName = p.Key.ProductName,
                    Qty = p.Sum(c => c.Qty),
                    Unit = p.Key.Unit,
                    UnitDesc = p.First().UnitDesc,
                    UnitPrice = p.Key.UnitPrice,
                    Net = p.Sum(c => c.Net),

                    ItemNotes = p.First().ItemNotes,
                    BatchNotes = p.First().BatchNotes,
                    WasteTypeDesc = p.Key.WasteTypeDesc,
                    CustomerOrderNo = p.First().CustomerOrderNo,
                    InvoiceNotes = p.First().InvoiceNotes,

                    EventTypeId = p.First().EventTypeId,
                    EventItemTypeId = p.First().EventItemTypeId,
                    ProductCode = p.Key.ProductCode,
                    WasteType = p.First().WasteType,
                    TonnageOverTNS = p.First().TonnageOverTNS,
                    WeighbridgeNetWeight = p.Sum(x => x.WeighbridgeNetWeight),
                    HaulageSell = p.Sum(c => c.HaulageSell),

                    CollectionAddressName = p.First().CollectionAddressName,
                    CollectionAddress1 = p.First().CollectionAddress1,
                    CollectionAddress2 = p.First().CollectionAddress2,
                    CollectionAddress3 = p.First().CollectionAddress3,
                    CollectionAddress4 = p.First().CollectionAddress4,
                    CollectionTown = p.First().CollectionTown,
                    CollectionPostcode = p.First().CollectionPostcode
                }).ToList();
        }

        /// <summary>
        /// Merges contract lines by name, waste type, unit, unit text, price and first associated
        /// ticket number, with no site or date in the key. The address fields come from the first
        /// line, so one merged row can hold lines from several sites and is shown under that first
        /// line's site.
        /// </summary>
        private List<PDFInvoiceItem.Product> GetOtherProductsMerged(List<PDFInvoiceItem.Product> unmergedProducts)
        {
            // The key's last part is the Value of the first AssociatedTicketNos entry, or empty
            // when there is none; it is copied to FirstAssociatedTicketNo, which the consolidated
            // layout prints as the docket number. EventTypeId comes from the first line only, so a
            // merged row carries the first line's type. Fields not assigned here, such as Vehicle,
            // GrossWeight, WeighbridgeNetWeight, EventItemTypeId and CashSale, take the Product
            // defaults.
            return unmergedProducts
                .GroupBy(p => new
                {
                    ProductName = p.ProductName,
                    WasteTypeDesc = !string.IsNullOrEmpty(p.WasteTypeConfirmedDesc) ? p.WasteTypeConfirmedDesc : (!string.IsNullOrEmpty(p.WasteTypeDesc) ? p.WasteTypeDesc : "N/A"),
                    Unit = p.Unit,
                    UnitDesc = p.UnitDesc,
                    UnitPrice = p.UnitPrice,
                    AssociatedTicketNo = (p.AssociatedTicketNos != null && p.AssociatedTicketNos.Count > 0) ? p.AssociatedTicketNos.FirstOrDefault().Value : ""
                })
                .Select(p => new PDFInvoiceItem.Product
                {
                    EventTypeId = p.FirstOrDefault().EventTypeId,
                    Date = p.Min(q => q.Date),
                    LastGroupedTicketDate = p.Max(q => q.Date), //Added for additional date range for trade grouping
                    TicketNo = p.Count() > 1 ? $"{p.Count()} {"Tickets"}" : p.FirstOrDefault().TicketNo,
                    FirstAssociatedTicketNo = p.Key.AssociatedTicketNo,
                    ProductName = p.Key.ProductName,
                    Qty = p.Sum(c => c.Qty),
                    WasteTypeDesc = p.Key.WasteTypeDesc,
                    Unit = p.Key.Unit,
                    UnitDesc = p.Key.UnitDesc,
                    UnitPrice = p.Key.UnitPrice,
                    Net = p.Sum(c => c.Net),

                    ItemNotes = p.FirstOrDefault().ItemNotes,
                    BatchNotes = p.FirstOrDefault().BatchNotes,

                    CollectionAddressName = p.First().CollectionAddressName,
                    CollectionAddress1 = p.First().CollectionAddress1,
                    CollectionAddress2 = p.First().CollectionAddress2,
                    CollectionAddress3 = p.First().CollectionAddress3,
                    CollectionAddress4 = p.First().CollectionAddress4,
                    CollectionTown = p.First().CollectionTown,
                    CollectionPostcode = p.First().CollectionPostcode
                }).ToList();
        }

        /// <summary>
        /// Same as GetOtherProductsMerged, with the date in the key, giving one row per day for
        /// each set of key values.
        /// </summary>
        private List<PDFInvoiceItem.Product> GetOtherProductsMergedByDate(List<PDFInvoiceItem.Product> unmergedProducts)
        {
            // Works like the total merge with Date added to the key, so each row's Date is the
            // shared value and no LastGroupedTicketDate is set. Example: three lines of one
            // product, two on one day and one on another, become two rows, one with TicketNo "2
            // Tickets" and one with the single line's ticket number.
            return unmergedProducts
                .GroupBy(p => new
                {
                    ProductName = p.ProductName,
                    WasteTypeDesc = !string.IsNullOrEmpty(p.WasteTypeConfirmedDesc) ? p.WasteTypeConfirmedDesc : (!string.IsNullOrEmpty(p.WasteTypeDesc) ? p.WasteTypeDesc : "N/A"),
                    Date = p.Date,
                    Unit = p.Unit,
                    UnitDesc = p.UnitDesc,
                    UnitPrice = p.UnitPrice,
                    AssociatedTicketNo = (p.AssociatedTicketNos != null && p.AssociatedTicketNos.Count > 0) ? p.AssociatedTicketNos.FirstOrDefault().Value : ""
                })
                .Select(p => new PDFInvoiceItem.Product
                {
                    EventTypeId = p.FirstOrDefault().EventTypeId,
                    Date = p.Key.Date,
                    TicketNo = p.Count() > 1 ? $"{p.Count()} {"Tickets"}" : p.FirstOrDefault().TicketNo,
                    FirstAssociatedTicketNo = p.Key.AssociatedTicketNo,
                    ProductName = p.Key.ProductName,
                    WasteTypeDesc = p.Key.WasteTypeDesc,
                    Qty = p.Sum(c => c.Qty),
                    Unit = p.Key.Unit,
                    UnitDesc = p.Key.UnitDesc,
                    UnitPrice = p.Key.UnitPrice,
                    Net = p.Sum(c => c.Net),

                    ItemNotes = p.FirstOrDefault().ItemNotes,
                    BatchNotes = p.FirstOrDefault().BatchNotes,

                    CollectionAddressName = p.First().CollectionAddressName,
                    CollectionAddress1 = p.First().CollectionAddress1,
                    CollectionAddress2 = p.First().CollectionAddress2,
                    CollectionAddress3 = p.First().CollectionAddress3,
                    CollectionAddress4 = p.First().CollectionAddress4,
                    CollectionTown = p.First().CollectionTown,
                    CollectionPostcode = p.First().CollectionPostcode
                }).ToList();
        }

        #endregion Grouped Invoice Products

        #region Chunks

        /// <summary>
        /// Create background Logos etc 
        /// </summary>
        private void AddBackground()
        {
            // Everything here is written to the page's direct content at absolute points. The
            // origin is bottom-left and A4 is about 595 x 842, so y = 760 is near the top. It does
            // not move the flowing document cursor.
            PdfContentByte cb = pdfWrite.DirectContent;
            // The ColumnText made here is replaced before use; each text block below gets a fresh
            // one because a ColumnText holds one column and its pending text.
            ColumnText ct = new ColumnText(cb);

            #region Image Backgrounds

            // TransalateImageUrlToImage returns null when there is no usable header image, and
            // then no logo is drawn.
            if (hi != null)
            {
                hi.SetAbsolutePosition(40, 760);
                // Scaling keeps the aspect ratio inside 300 x 180, with the image anchored at its
                // bottom-left corner at (40, 760).
                hi.ScaleToFit(300, 180);
                // AddImage uses the absolute position set above, so the logo ignores the page
                // margins.
                cb.AddImage(hi);
            }

            #endregion Image Backgrounds

            #region HEADER 

            // Each text block below follows the same pattern: a new ColumnText, a fixed rectangle,
            // then Go.
            ct = new ColumnText(cb);

            // Credit notes are titled first. Otherwise, any one line with CashSale true makes the
            // whole document a cash sale invoice.
            string stringTitle = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : (_reportItems[CurrentRecord].Products.Any(ti => (ti.CashSale.HasValue && ti.CashSale.Value) ) ?  "CASH SALE INVOICE" : "INVOICE");
            // 16pt bold title, centred across the page width.
            Phrase InvoiceTitle = new Phrase(stringTitle, FontFactory.GetFont("Helvetica", 16, Font.BOLD, BaseColor.BLACK));
            // SetSimpleColumn's arguments are the phrase, then lower-left x and y, upper-right x
            // and y, the leading and the alignment. Here the title box runs from x 20 to 570 and y
            // 740 to 755.
            ct.SetSimpleColumn(InvoiceTitle, 20, 740, 570, 755, 10, Element.ALIGN_CENTER);
            // Go writes as much text as fits in the rectangle. Text that does not fit stays in
            // this ColumnText and is not drawn.
            ct.Go();

            // The cash sale line sits in the 15pt band directly under the title.
            ct = new ColumnText(cb);
            // The text is shown only for non-credit documents with at least one cash sale line.
            // Otherwise an empty phrase is placed, which draws nothing.
            string PaidWithThanks = _reportItems[CurrentRecord].CreditNote || !_reportItems[CurrentRecord].Products.Any(ti => (ti.CashSale.HasValue && ti.CashSale.Value)) ? "" : "Paid with thanks.";
            Phrase invPaidWithThanks = new Phrase(PaidWithThanks, FontFactory.GetFont("Helvetica", 13, Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(invPaidWithThanks, 20, 725, 570, 740, 10, Element.ALIGN_CENTER);
            ct.Go();

            ct = new ColumnText(cb);
            // Fixed sender block printed on every invoice page, with each part on its own line.
            Phrase CompanyAddress = new Phrase("Example Waste Services Limited\r\nUnit 1, Example Park\r\nExampletown, Exampleshire\r\nEX1 1AA\r\nTel: 01000 000000\r\nFax: 01000 000001", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            // Right-aligned in the narrow column from x 490 to 565 and y 720 to 800, next to the
            // logo.
            ct.SetSimpleColumn(CompanyAddress, 490, 720, 565, 800, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase InvoiceAddress = new Phrase("Invoice Address:", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK));
            // Label above the invoice address box that AddHeader draws from y 630 to 710.
            ct.SetSimpleColumn(InvoiceAddress, 25, 710, 250, 725, 10, Element.ALIGN_LEFT);
            ct.Go();

            // The site address label and box are drawn only when GroupingLevel1 is non-zero. In
            // the zero case, site addresses appear as headings inside the lines table.
            if (_reportItems[CurrentRecord].GroupingLevel1 != 0)
            {
                ct = new ColumnText(cb);
                Phrase SiteAddress = new Phrase("Site Address:", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK));
                ct.SetSimpleColumn(SiteAddress, 330, 710, 550, 725, 10, Element.ALIGN_LEFT);
                ct.Go();
            }

            #endregion HEADER


        }

        /// <summary>
        /// Draws the invoice run message near the page bottom and adds one flowed blank phrase. It
        /// is called only on a document's first page.
        /// </summary>
        private void AddMessageBoxes()
        {
            // The run message uses absolute positions, like the rest of the invoice furniture.
            PdfContentByte cb = pdfWrite.DirectContent;
            //*** Message Box for invoice run notes ***//
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                // new float[2] only fixes two columns; the widths used come from SetTotalWidth,
                // 110 and 300 points. WriteSelectedRows needs a total width to place the rows.
                PdfPTable messageTable = PDFBase.CreateTable(new float[2], 2, 0, CellBorderStyle.NONE);
                // The two widths add up to 410 points, starting at x 40.
                messageTable.SetTotalWidth(new float[] { 110, 300 });
                // The bold label and the message cell make up row 0, the only row written.
                messageTable.AddCell(new Phrase("Invoice Message", Font6Bold));
                messageTable.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, Font6));
                
                // Writes only row 0 of the two-cell message table, at a fixed position near the
                // page bottom (y = 70), below the totals box.
                messageTable.WriteSelectedRows(0, 1, 40, 70, cb); 
            }

            // Adds a blank phrase to the flowing document after the direct-content drawing.
            PDFDocument.Add(
                new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK))
            );
        }

        /// <summary>
        /// Draws the invoice and site address blocks, the six reference labels with their values
        /// and the outline boxes. It runs on every page of a document.
        /// </summary>
        private void AddHeader()
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            ColumnText ct = new ColumnText(cb);

            // Collects the non-empty parts of the invoice address in order: name, four lines, then
            // postcode.
            List<string> addressLines = new List<string>();
            // InvoiceAddress must not be null. Its empty parts are skipped so the box has no blank
            // lines.
            Address addr = _reportItems[CurrentRecord].InvoiceAddress;

            if (!string.IsNullOrEmpty(addr.Name)) 
                addressLines.Add(addr.Name); 
            if (!string.IsNullOrEmpty(addr.Address1))
                addressLines.Add(addr.Address1); 
            if (!string.IsNullOrEmpty(addr.Address2))
                addressLines.Add(addr.Address2);
            if (!string.IsNullOrEmpty(addr.Address3))
                addressLines.Add(addr.Address3); 
            if (!string.IsNullOrEmpty(addr.Address4))
                addressLines.Add(addr.Address4);
            if (!string.IsNullOrEmpty(addr.Postcode))
                addressLines.Add(addr.Postcode);

            // The lines are joined with "\r". ColumnText breaks lines on carriage return as well
            // as newline.
            string account = string.Join("\r", addressLines.ToArray());

            ct = new ColumnText(cb);
            // Upper-cased in the larger table font. The column is 210 points wide, so long lines
            // wrap, and lines beyond the box height are not drawn.
            Phrase accountAddress = new Phrase(account.ToUpper(), TableContentFontLarger);
            // Text column from x 40 to 250 and y 610 to 705, inside and below the outline drawn
            // from y 630 to 710.
            ct.SetSimpleColumn(accountAddress, 40, 610, 250, 705, 10, Element.ALIGN_LEFT);
            ct.Go();

            // Only when GroupingLevel1 is non-zero is the delivery address shown as a separate
            // site block.
            if(_reportItems[CurrentRecord].GroupingLevel1 != 0)
            {
                List<string> addlines = new List<string>();
                // DeliveryAddress must not be null whenever GroupingLevel1 is non-zero, since its
                // parts are read straight away.
                Address deliveryAddr = _reportItems[CurrentRecord].DeliveryAddress;

                if (!string.IsNullOrEmpty(deliveryAddr.Name)) 
                    addlines.Add(deliveryAddr.Name); 
                if (!string.IsNullOrEmpty(deliveryAddr.Address1))
                    addlines.Add(deliveryAddr.Address1); 
                if (!string.IsNullOrEmpty(deliveryAddr.Address2))
                    addlines.Add(deliveryAddr.Address2); 
                if (!string.IsNullOrEmpty(deliveryAddr.Address3))
                    addlines.Add(deliveryAddr.Address3); 
                if (!string.IsNullOrEmpty(deliveryAddr.Address4))
                    addlines.Add(deliveryAddr.Address4);
                if (!string.IsNullOrEmpty(deliveryAddr.Postcode))
                    addlines.Add(deliveryAddr.Postcode);

                string dAddress = string.Join("\r", addlines.ToArray());

                ct = new ColumnText(cb);
                Phrase deliveryAddress = new Phrase(dAddress.ToUpper(), TableContentFontLarger);
                ct.SetSimpleColumn(deliveryAddress, 350, 610, 550, 705, 10, Element.ALIGN_LEFT);
                ct.Go();
            }            

            ct = new ColumnText(cb);
            // Label text switches with the credit-note flag; the value boxes stay the same.
            string InvoiceNumber = _reportItems[CurrentRecord].CreditNote ? "Credit Note No" : "Invoice No";
            Phrase invoiceNo = new Phrase(InvoiceNumber, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            // Reference grid: labels at x 20, 220 and 400, values at x 110, 290 and 470, in two
            // rows at y 605 to 615 and y 585 to 595.
            ct.SetSimpleColumn(invoiceNo, 20, 605, 100, 615, 10, Element.ALIGN_LEFT);
            ct.Go();

            
            ct = new ColumnText(cb);
            string invoiceDateLabel = _reportItems[CurrentRecord].CreditNote ? "Credit Note Date" : "Invoice Date";
            Phrase invoiceDate = new Phrase(invoiceDateLabel, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(invoiceDate, 220, 605, 280, 615, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase accNo = new Phrase("Account No", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(accNo, 400, 605, 460, 615, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase custOrderNo = new Phrase("Cust. Order No", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(custOrderNo, 20, 585, 100, 595, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase invVatRegNo = new Phrase("VAT Reg No", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(invVatRegNo, 220, 585, 280, 595, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase invUTRNo = new Phrase("UTR No", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(invUTRNo, 400, 585, 460, 595, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // InvoiceId is printed with its default ToString.
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger), 110, 605, 210, 615, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // Custom format with literal dashes: two-digit day and month and a four-digit year,
            // whatever the culture.
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFontLarger), 290, 605, 390, 615, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // AccountNo must not be null because ToUpper is called on it.
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].AccountNo.ToUpper(), TableDataFontLarger), 470, 605, 570, 615, 10, Element.ALIGN_LEFT);
            // Account numbers are shown upper-cased.
            ct.Go();

            ct = new ColumnText(cb);

            // The customer order reference shown in the header comes only from the first line. A
            // ContractItemOrderNo takes priority over the CustomerOrderNo.
            var product = _reportItems[CurrentRecord].Products.FirstOrDefault();
            string custOrderRef = "";
            // A document with no lines leaves the order reference blank.
            if (product != null)
            {
                if (!string.IsNullOrEmpty(product.ContractItemOrderNo))
                {
                    custOrderRef = product.ContractItemOrderNo;
                }
                else
                {
                    // When ContractItemOrderNo is empty, a null CustomerOrderNo also gives an
                    // empty reference.
                    custOrderRef = product.CustomerOrderNo ?? "";
                }
            }
            

            ct.SetSimpleColumn(new Phrase(custOrderRef, TableDataFontLarger), 110, 585, 210, 595, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // Fixed text printed in the VAT Reg No box, the same for every document.
            ct.SetSimpleColumn(new Phrase("000000000", TableDataFontLarger), 290, 585, 390, 595, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase("0000000000", TableDataFontLarger), 470, 585, 570, 595, 10, Element.ALIGN_LEFT);
            ct.Go();

            #region Client and Site Address(es)

            // SaveState/RestoreState keep the line width and colour set here from reaching later
            // drawing on the same content byte.
            cb.SaveState();
            // Thin 0.3pt black lines for all of the outline boxes below.
            cb.SetLineWidth(.3f);
            cb.SetColorStroke(BaseColor.BLACK);

            // Client box from x 20 to 260 and y 630 to 710. The path is closed by returning to its
            // start point.
            cb.MoveTo(20, 710);
            cb.LineTo(260, 710);
            cb.LineTo(260, 630);
            cb.LineTo(20, 630);
            cb.LineTo(20, 710);
           

            // The site box is drawn under the same condition as its label in AddBackground and its
            // text above. These three checks must stay in step.
            if (_reportItems[CurrentRecord].GroupingLevel1 != 0)
            {
                // Site box from x 325 to 565, mirroring the client box on the right.
                cb.MoveTo(325, 710);
                cb.LineTo(565, 710);
                cb.LineTo(565, 630);
                cb.LineTo(325, 630);
                cb.LineTo(325, 710);
            }

            #endregion Client and Site Address(es)

            #region Invoice Details

            //Invoice No
            cb.MoveTo(100, 615);
            // Each value box is 15 points high and runs from just left of its value column to the
            // next label's column, so it frames the value written at x 110, 290 or 470.
            cb.LineTo(200, 615);
            cb.LineTo(200, 600);
            cb.LineTo(100, 600);
            cb.LineTo(100, 615);

            // Invoice Date
            cb.MoveTo(280, 615);
            cb.LineTo(380, 615);
            cb.LineTo(380, 600);
            cb.LineTo(280, 600);
            cb.LineTo(280, 615);

            // Account No
            cb.MoveTo(460, 615);
            cb.LineTo(565, 615);
            cb.LineTo(565, 600);
            cb.LineTo(460, 600);
            cb.LineTo(460, 615);

            // Customer Order Number
            cb.MoveTo(100, 595);
            cb.LineTo(200, 595);
            cb.LineTo(200, 580);
            cb.LineTo(100, 580);
            cb.LineTo(100, 595);
            
            // VAT No
            cb.MoveTo(280, 595);
            cb.LineTo(380, 595);
            cb.LineTo(380, 580);
            cb.LineTo(280, 580);
            cb.LineTo(280, 595);

            // UTR No
            cb.MoveTo(460, 595);
            cb.LineTo(565, 595);
            cb.LineTo(565, 580);
            cb.LineTo(460, 580);
            cb.LineTo(460, 595);

            // One Stroke draws every rectangle path built since SaveState.
            cb.Stroke();

            #endregion Invoice Details

            // Puts back the graphics state saved before the boxes, so the line width and colour do
            // not reach the footer or table drawing.
            cb.RestoreState();

        }
        #endregion

        /// <summary>
        /// Credit notes use their own layout. All other documents go through AddArrearsRows, and
        /// from/to are the same half-open item range in both.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            // The content byte and column made here are not used by either branch.
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);

            // The credit-note flag alone picks the layout; grouping settings do not change it.
            if (_reportItems[CurrentRecord].CreditNote)
            {
                AddCreditNoteRows(from, to);
                return;
            }

            // Every non-credit document uses the ten-column arrears layout, with site headings
            // when GroupingLevel1 is 0.
            AddArrearsRows(from, to);
        }

        /// <summary>
        /// Eight-column contract layout. The highlighted headers use the grey from
        /// _advanceHighlightColor, and the background is set back to white after each.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            // Eight-column table written at the same top-left point, (20, 570), as the other
            // layouts.
            PdfContentByte cb = pdfWrite.DirectContent;


            // Black 0.4 borders. The column widths add up to 550 points.
            PdfPTable ProductSummary = PDFBase.CreateTable(new float[8], 2, 0.4f, CellBorderStyle.BLACK);
                ProductSummary.SetTotalWidth(new float[] { 70, 150, 55, 45, 55, 65, 55, 55 });
                // A FixedHeight of 0 lets the header cells grow to fit their wrapped titles.
                ProductSummary.DefaultCell.FixedHeight = 0; 
                
                ProductSummary.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;

                Font gFont = Font6;
                Font gFontHeading = Font6Bold;

                // ProductSummary
                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase("Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;                
                ProductSummary.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Only the "Weeks per Month" and "Total Collections" headers are shaded; the
                // background goes back to white straight after each.
                ProductSummary.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
                ProductSummary.AddCell(new Phrase("Weeks per Month", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                // Reset here so the next header cells, and all data cells, are white.
                ProductSummary.DefaultCell.BackgroundColor = BaseColor.WHITE;

                ProductSummary.AddCell(new Phrase("Bins on site", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK))); //BinsOnSite
                ProductSummary.AddCell(new Phrase("Visits Per Week/Freq*", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK))); //Visits


                ProductSummary.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
                ProductSummary.AddCell(new Phrase("Total Collections Per Week/Freq*", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK))); //Collections in freq
                ProductSummary.DefaultCell.BackgroundColor = BaseColor.WHITE;

                


                ProductSummary.AddCell(new Phrase("Price Per Lift", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                ProductSummary.AddCell(new Phrase("Net", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                // The 30pt fixed height applies to data rows only. The header cells above were
                // added with no fixed height.
                ProductSummary.DefaultCell.FixedHeight = 30;
                // Rows are read from Products by index, over the same half-open range the pager
                // chose.
                for (int i = from; i < to; i++)
                {
                    var product = _reportItems[CurrentRecord].Products[i];

                    // The order number cell is centred, because the reset after the product cell
                    // leaves alignment centred for every later row.
                    ProductSummary.AddCell(new Phrase(product.OrderNo, gFont));

                    ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    ProductSummary.AddCell(new Phrase(product.ProductName, gFont));
                    ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    // An empty QtyDivider gives a blank cell, not 0.
                    ProductSummary.AddCell(new Phrase(product.QtyDivider.HasValue ? product.QtyDivider.Value.ToString() : "", gFont));
                    ProductSummary.AddCell(new Phrase(product.BinsOnSite, gFont));
                    ProductSummary.AddCell(new Phrase(product.CollectionsPerFreq, gFont));

                    // Qty fills the "Total Collections" column with two decimals, e.g. 4.333 gives
                    // "4.33".
                    ProductSummary.AddCell(new Phrase(String.Format("{0:f2}", product.Qty), gFont));

                    ProductSummary.AddCell(new Phrase(String.Format("{0:f2}", product.UnitPrice), gFont));

                    ProductSummary.AddCell(new Phrase(String.Format("{0:f2}", product.Net), gFont));
                }

                // Row 0 is the header, so the end index counts one row more than the item count.
                ProductSummary.WriteSelectedRows(0, to+1, 20, 570, cb);                
        }

        /// <summary>
        /// Three-column layout: service date, a multi-line description and amount. The header row
        /// has top and bottom borders and the item rows have none.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            // Three-column consolidated layout, drawn at the same top-left point as the others.
            PdfContentByte cb = pdfWrite.DirectContent;
          
            {
                // Columns of 100, 350 and 100 points give a 550-point-wide table.
                PdfPTable ProductSummary = PDFBase.CreateTable(new float[3], 2, 0, CellBorderStyle.NONE);
                ProductSummary.SetTotalWidth(new float[] { 100, 350, 100 });
                ProductSummary.DefaultCell.FixedHeight = 0;
                Font gFont = Font6;
                Font gFontHeading = Font6Bold;

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // Only the header row gets top and bottom rules; the data rows set both widths
                // back to 0 below.
                ProductSummary.DefaultCell.BorderWidthTop = 0.3f;
                ProductSummary.DefaultCell.BorderWidthBottom = 0.3f;
                ProductSummary.DefaultCell.BorderColor = BaseColor.BLACK;
                ProductSummary.AddCell(new Phrase("SERVICE DATE", TableContentFontLarger));
                ProductSummary.AddCell(new Phrase("DESCRIPTION", TableContentFontLarger));
                ProductSummary.AddCell(new Phrase("AMOUNT", TableContentFontLarger));

                // Data rows are 30 points high, enough for the three-line description.
                ProductSummary.DefaultCell.BorderWidthTop = 0f;
                ProductSummary.DefaultCell.BorderWidthBottom = 0f;
                ProductSummary.DefaultCell.FixedHeight = 30;
                
                for(int i = from; i < to; i++)
                {
                    var product = _reportItems[CurrentRecord].Products[i];
                    // ProductName must not be null here, since ToUpper is called on it.
                    string validProductDesc = product.ProductName.ToUpper();

                    ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Unit must not be null, because Contains is called on it, and the match is
                    // case-sensitive, so only upper-case "DOCKET" counts. A line with no
                    // EventTypeId shows a date only through the DOCKET test.
                    string date = "";

                    // The date is shown for docket units and for typed lines other than waste,
                    // timed and rounds. Other lines leave the date cell empty.
                    if (product.Unit.Contains("DOCKET") || (product.EventTypeId.HasValue &&
                                                            product.EventTypeId != EventTypeWaste &&
                                                            product.EventTypeId != EventTypeTimed &&
                                                            product.EventTypeId != EventTypeRounds))
                    {
                        // Dashed day-month-year text, as in the header date box.
                        date = $"{product.Date.ToString("dd-MM-yyyy")}";
                    }

                    ProductSummary.AddCell(new Phrase(date, gFont));

                    ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    // The docket line is blank when the merged line carried no associated ticket
                    // number.
                    string docket = !string.IsNullOrEmpty(product.FirstAssociatedTicketNo) ? $"DOCKET NO: {product.FirstAssociatedTicketNo}" : "";
                    // The description cell holds three lines: quantity with confirmed waste type,
                    // then product, unit and price, then the docket number when there is one.
                    ProductSummary.AddCell(new Phrase($"QUANTITY:  {product.Qty.ToString("f2")}  {product.WasteTypeConfirmedDesc}\r\n{validProductDesc}  {(!string.IsNullOrEmpty(product.UnitDesc) ? product.UnitDesc.ToUpper() : "")}  UNIT PRICE:  {product.UnitPrice.ToString("C2")}\r\n{docket}" , gFont));

                    ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // C2 uses the current culture's currency symbol with two decimals.
                    ProductSummary.AddCell(new Phrase(product.Net.ToString("C2"), gFont));
                }

                // With from at 0, the range covers the header and every item row of this page.
                ProductSummary.WriteSelectedRows(0, to+1, 20, 570, cb);
            }
        }

        /// <summary>
        /// Credit layout: the same ten columns as the arrears table, and under each item a
        /// full-width row for the credited invoice and reason.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            // newRow counts the table rows to write. It starts at to and grows by one for each
            // item's info row.
            int newRow = to;
            // The widths add up to 545 points, so the table drawn from x 20 ends at 565, the right
            // edge of the header boxes.
            PdfPTable ProductSummary = PDFBase.CreateTable(new float[10], 2, 0, CellBorderStyle.BLACK);
            ProductSummary.SetTotalWidth(new float[] { 45, 45, 60, 90, 95, 40, 35, 50, 40, 45 });
            Font gFont = Font6;
            Font gFontHeading = Font6Bold;

            ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            ProductSummary.DefaultCell.BorderWidth = 0.3f;
            ProductSummary.DefaultCell.BorderColor = BaseColor.BLACK;

            // Header cells get 0.3pt black borders on every side.
            ProductSummary.AddCell(new Phrase("Date", TableContentFontLarger));
            ProductSummary.AddCell(new Phrase("Ticket", TableContentFontLarger));
            ProductSummary.AddCell(new Phrase("Vehicle Reg", TableContentFontLarger));
            ProductSummary.AddCell(new Phrase("Product", TableContentFontLarger));
            ProductSummary.AddCell(new Phrase("Waste Type", TableContentFontLarger));
            ProductSummary.AddCell(new Phrase("Unit", TableContentFontLarger));
            ProductSummary.AddCell(new Phrase("Qty", TableContentFontLarger));
            ProductSummary.AddCell(new Phrase("Weight", TableContentFontLarger));
            ProductSummary.AddCell(new Phrase("Rate", TableContentFontLarger));
            ProductSummary.AddCell(new Phrase("Nett", TableContentFontLarger));

            // Item rows have no borders and a fixed 20pt height, the same as the arrears layout.
            ProductSummary.DefaultCell.BorderWidth = 0f;
            ProductSummary.DefaultCell.FixedHeight = 20;

            for (int i = from; i < to; i++)
            {
                PDFInvoiceItem.Product product = _reportItems[CurrentRecord].Products[i];
                string productDesc = String.IsNullOrEmpty(product.ProductName) ? product.ProductCode : product.ProductName.ToUpper();

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // In .NET custom formats "/" is the current culture's date separator, so this can
                // print with dots or dashes instead of slashes.
                ProductSummary.AddCell(new Phrase(product.Date.ToString("dd/MM/yyyy"), gFont));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase(product.TicketNo, gFont));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase(product.Vehicle, gFont));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Hyphens are removed from the product name. An empty name falls back to
                // ProductCode, shown unchanged.
                ProductSummary.AddCell(new Phrase((!String.IsNullOrEmpty(product.ProductName)) ? product.ProductName.Replace("-", "") : product.ProductCode, gFont));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Waste type falls back from the confirmed text to the plain text, then to "N/A",
                // the same order as the grouping keys.
                ProductSummary.AddCell(new Phrase(!String.IsNullOrEmpty(product.WasteTypeConfirmedDesc) ? product.WasteTypeConfirmedDesc : (!String.IsNullOrEmpty(product.WasteTypeDesc) ? product.WasteTypeDesc : "N/A"), gFont));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase(product.UnitDesc, gFont));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase(String.Format("{0:f2}", product.Qty), gFont));
                
                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Same weight cell as the arrears layout, with two decimals.
                ProductSummary.AddCell(new Phrase((!String.IsNullOrEmpty(product.WeighbridgeNetWeight.ToString())) ? String.Format("{0:f2}", product.WeighbridgeNetWeight) : "0.00", gFont));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Rate and Nett are both shown as currency with two decimals.
                ProductSummary.AddCell(new Phrase(string.Format("{0:C2}", product.UnitPrice), gFont));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase(string.Format("{0:C2}", product.Net), gFont));

                // An info row spanning all 10 columns follows every item, even when it is empty.
                // Each item therefore takes two table rows.
                string creditInfo = "";
                // With no CreditingDocumentId the info row is still added, but empty.
                if(_reportItems[CurrentRecord].CreditingDocumentId != null)
                {
                    creditInfo = "Original Invoice Number: " + _reportItems[CurrentRecord].CreditingDocumentId;
                    // Once CreditingDocumentId is set, this test holds whatever CreditReason is,
                    // so the lookup text is always appended. The " - reason" suffix is added only
                    // when CreditReason has text.
                    if(_reportItems[CurrentRecord].CreditReason != null || _reportItems[CurrentRecord].CreditReason != "")
                    {
                        // Example: CreditingDocumentId 123, lookup text "Damaged" and reason
                        // "Broken lid" give "Original Invoice Number: 123, Reason: Damaged -
                        // Broken lid".
                        creditInfo += ", Reason: " + _reportItems[CurrentRecord].CreditReasonLookup + (!string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason) ? " - " + _reportItems[CurrentRecord].CreditReason : "");
                    }        
                }

                 ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                 // Spanning all 10 columns puts the info text on a row of its own under the item.
                 ProductSummary.DefaultCell.Colspan = 10;
                 ProductSummary.AddCell(new Phrase(creditInfo, gFont));
                 // Example: items 0 to 3 on the first page (to = 4) add four info rows, so newRow
                 // ends at 8 and the write covers rows 0 to 8: the header, four item rows and four
                 // info rows.
                 newRow++;
                 // Reset straight away, so the next item's cells each fill one column.
                 ProductSummary.DefaultCell.Colspan = 1;
                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            }
            // Writing starts at row 0, so the header row is included.
            ProductSummary.WriteSelectedRows(0, newRow+1, 20, 570, cb);
        }

        /// <summary>
        /// Ten-column arrears layout. When GroupingLevel1 is 0 it adds a full-width heading where
        /// the site changes and a subtotal row where a site ends within this page's range.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            // Divisor for the Qty column of product-type lines: gross weight over 1000. Example:
            // GrossWeight 2450 shows Qty 2.45 and Weight 2450.00.
            int kilogramsPerTonne = 1000;
            
            // GroupingLevel1 == 0 is the same test the pager uses. Site headings and subtotals are
            // drawn only then, matching the lines it counted.
            bool needsAdditionalPaddingForMessage = _reportItems[CurrentRecord].GroupingLevel1 == 0 ? true : false;
            // The first heading on a page has no top rule, because it sits directly under the
            // header row's bottom border.
            bool firstSiteOnPage = true;

            // Both address trackers start empty for each page, so the pager's heading count for a
            // page's first item can differ from what is drawn here.
            string prevAddress = "";

            PdfContentByte cb = pdfWrite.DirectContent;

            // No default borders. Borders are switched on only for the header, the site headings
            // and the subtotal cells.
            PdfPTable ProductSummary = PDFBase.CreateTable(new float[10], 2, 0f, CellBorderStyle.NONE);
            // Same 545-point widths as the credit layout, so both line up with the header boxes.
            ProductSummary.SetTotalWidth(new float[] { 50, 45, 60, 90, 95, 35, 35, 50, 40, 45 });

            Font gFont = Font6;
                Font gFontHeading = Font6Bold;

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;                
                // Header cells get 0.3pt borders; they are turned off again after the header row.
                ProductSummary.DefaultCell.BorderWidth = 0.3f;
                ProductSummary.DefaultCell.BorderColor = BaseColor.BLACK;

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase("Date", TableContentFontLarger));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase("Ticket", TableContentFontLarger));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase("Vehicle Reg", TableContentFontLarger));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase("Product", TableContentFontLarger));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase("Waste Type", TableContentFontLarger));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase("Unit", TableContentFontLarger));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase("Qty", TableContentFontLarger));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase("Weight", TableContentFontLarger));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase("Rate", TableContentFontLarger));

                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                ProductSummary.AddCell(new Phrase("Nett", TableContentFontLarger));

                // Item rows have no borders and a fixed 20pt height. The pager's +6 allowance for
                // this layout relies on that height.
                ProductSummary.DefaultCell.BorderWidth = 0f;
                ProductSummary.DefaultCell.FixedHeight = 20;
                string currentAddress = "";
                string nextAddress = "";
                // Counts the site heading and subtotal rows added to this page's table, so the
                // write below can reach past the item rows. Example: 5 items over 2 sites add 2
                // headings and 2 subtotals, giving 4.
                int siteRowsAdded = 0;
                // Only this page's slice is drawn. Addresses outside [from, to) are never looked
                // at for headings.
                for (int i = from; i < to; i++)
                {
                    PDFInvoiceItem.Product product = _reportItems[CurrentRecord].Products[i];

                    //for every different site address
                    if (needsAdditionalPaddingForMessage)
                    {
                        prevAddress = currentAddress;
                        currentAddress = BuildAddressStringFromItemProduct(product);

                        // The address is compared with the previous item on this page only. An
                        // item at the top of a page always gets a heading, so a site split across
                        // pages is headed again on the next page.
                        if (currentAddress != prevAddress)
                        {
                            //Skip top border for first element for current page
                            if (firstSiteOnPage)
                            {
                                // Only the first heading on the page skips its top rule; later
                                // headings get a 0.3pt rule.
                                ProductSummary.DefaultCell.BorderWidthTop = 0;
                                firstSiteOnPage = false;
                            }
                            else ProductSummary.DefaultCell.BorderWidthTop = 0.3f;

                            // Counted before the heading cell is added, so the final write
                            // includes this row.
                            siteRowsAdded++;
                          
                            //heading for site address name
                            ProductSummary.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                            ProductSummary.DefaultCell.BorderWidth = 0.3f;
                            ProductSummary.DefaultCell.BorderWidthBottom = 0.3f;
                            ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            // The heading spans all 10 columns. Colspan and borders are put back
                            // afterwards because every later cell uses DefaultCell.
                            ProductSummary.DefaultCell.Colspan = 10;
                            // The heading shows the same joined address string that is used to
                            // compare sites.
                            ProductSummary.AddCell(new Phrase("   Site:   " + currentAddress, gFont));
                            // Borders are cleared straight after the heading so the item cells
                            // that follow are drawn without lines.
                            ProductSummary.DefaultCell.Colspan = 1;
                            ProductSummary.DefaultCell.BorderWidth = 0f;
                            ProductSummary.DefaultCell.BorderWidthTop = 0f;
                            ProductSummary.DefaultCell.BorderWidthTop = 0f;
                            ProductSummary.DefaultCell.BorderWidthBottom = 0f;
                            ProductSummary.DefaultCell.BorderWidthRight = 0f;                            
                        }
                    }

                    string productDesc = String.IsNullOrEmpty(product.ProductName) ? product.ProductCode : product.ProductName.ToUpper();

                    ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // "/" here is also the culture's date separator, as in the credit layout.
                    ProductSummary.AddCell(new Phrase((product.Date.ToString("dd/MM/yyyy")), gFont));

                    ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    ProductSummary.AddCell(new Phrase(product.TicketNo, gFont));

                    ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    ProductSummary.AddCell(new Phrase(product.Vehicle, gFont));

                    ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Hyphens are removed from names, with ProductCode as the fallback, the same
                    // as the credit layout.
                    ProductSummary.AddCell(new Phrase((!String.IsNullOrEmpty(product.ProductName)) ? product.ProductName.Replace("-", "") : product.ProductCode, gFont));

                    ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Waste type uses the same fallback chain as the grouping keys and the credit
                    // layout.
                    ProductSummary.AddCell(new Phrase(!String.IsNullOrEmpty(product.WasteTypeConfirmedDesc) ? product.WasteTypeConfirmedDesc : (!String.IsNullOrEmpty(product.WasteTypeDesc) ? product.WasteTypeDesc : "N/A"), gFont));

                    ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    // Rounds lines always show "KG" as the unit, whatever UnitDesc holds.
                    if (product.EventTypeId == EventTypeRounds)
                    {
                        ProductSummary.AddCell(new Phrase("KG", gFont));
                    }
                    else
                    {
                        // Every other line shows its UnitDesc, which may be empty.
                        ProductSummary.AddCell(new Phrase(product.UnitDesc, gFont));
                    }

                    // Lines that are not product items show Qty and weighbridge net weight.
                    // Product items show gross weight in thousands as Qty and the raw gross
                    // weight.
                    if (product.EventItemTypeId != ItemTypeProduct)
                    {
                        // Qty with two decimals, e.g. 3 gives "3.00".
                        ProductSummary.AddCell(new Phrase(String.Format("{0:f2}", product.Qty), gFont));
                        ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // For a non-null value, ToString gives a non-empty string, so the format
                        // branch is taken. Its {0:f2} shows two decimals, e.g. 1234.5 gives
                        // "1234.50".
                        ProductSummary.AddCell(new Phrase((!String.IsNullOrEmpty(product.WeighbridgeNetWeight.ToString())) ? String.Format("{0:f2}", product.WeighbridgeNetWeight) : "0.00", gFont));
                    }
                    else
                    {
                        // Product items show GrossWeight divided by 1000 in the Qty column, so the
                        // Qty value is not used for these lines.
                        ProductSummary.AddCell(new Phrase(String.Format("{0:f2}", product.GrossWeight / kilogramsPerTonne), gFont));
                        ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        ProductSummary.AddCell(new Phrase((!String.IsNullOrEmpty(product.GrossWeight.ToString())) ? String.Format("{0:f2}", product.GrossWeight) : "0.00", gFont));
                    }

                    ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Rate and Nett are shown as currency in the current culture, with two
                    // decimals.
                    ProductSummary.AddCell(new Phrase(String.Format("{0:C2}", product.UnitPrice), gFont));

                    ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    ProductSummary.AddCell(new Phrase(String.Format("{0:C2}", product.Net), gFont));

                    if (needsAdditionalPaddingForMessage)
                    {
                        // The next address is looked at only within this page's range. The last
                        // item on a page therefore always closes its site with a subtotal, and the
                        // pager allows for this.
                        if ((i + 1) < to)
                        {
                            // The next item is read from Products, which the pager also walked in
                            // this order.
                            var nextProduct = _reportItems[CurrentRecord].Products[i + 1];
                            nextAddress = BuildAddressStringFromItemProduct(nextProduct);
                        }
                        else
                        {
                            // With no next item on this page the address never matches, so a
                            // subtotal is always added here.
                            nextAddress = "";
                        }

                        if (currentAddress != nextAddress)
                        {
                            // Counted so the final write reaches past the item rows to include
                            // this subtotal.
                            siteRowsAdded++;
                            

                            // The subtotal sums every line in the document with this address, not
                            // only the lines on this page. A site split across pages shows its
                            // full total at each break.
                            IEnumerable<PDFInvoiceItem.Product> records = _reportItems[CurrentRecord].Products.Where(a => BuildAddressStringFromItemProduct(a) == currentAddress);

                            // Subtotal row layout over 10 columns: 6 blank, Qty total, 2 blank,
                            // Net total. Colspan is reset after each spanned cell.
                            ProductSummary.DefaultCell.Colspan = 6;
                            ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            // An empty cell spanning the first six columns, so the quantity total
                            // lands under the Qty column.
                            ProductSummary.AddCell(new Phrase("", gFont));
                            ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            ProductSummary.DefaultCell.Colspan = 1;                            
                            // Only the two total cells get a top rule, which marks the subtotal
                            // under the lines above.
                            ProductSummary.DefaultCell.BorderWidthTop = 0.3f;
                            // Example: site lines with Qty 1 and 2.5 and Net 10.00 and 25.00 show
                            // "3.50" and 35.00 in the current currency format.
                            ProductSummary.AddCell(new Phrase(String.Format("{0:f2}", records.Sum(a => a.Qty)), gFont));
                            ProductSummary.DefaultCell.Colspan = 2;
                            ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            ProductSummary.AddCell(new Phrase("", gFont));
                            ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            ProductSummary.DefaultCell.Colspan = 1;
                            // The Net total goes in the tenth column, under Nett.
                            ProductSummary.AddCell(new Phrase(String.Format("{0:C2}", records.Sum(a => a.Net)), gFont));
                            // Cleared so the next item row is drawn without a top rule.
                            ProductSummary.DefaultCell.BorderWidthTop = 0;
                        }
                    }
                }

                // The write starts at row 0 (the header) and the end index allows for the header,
                // the items and the extra site rows.
                ProductSummary.WriteSelectedRows(0, to + 1 + siteRowsAdded, 20, 570, cb);
        }

        /// <summary>
        /// Tickets are drawn only when the report item carries a TicketDetails list.
        /// </summary>
        private void AddTickets()
        {
            // A null list adds no pages. An empty list runs the loop zero times.
            if (_reportItems[CurrentRecord].TicketDetails != null)
                GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// Ticket data must not be null, since Count is read at once. An event type not matched
        /// below draws no ticket and adds no page, but its images are still added.
        /// </summary>
        private void GenerateTickets(List<Common.Transactions.TransactionSkipReportHelper.TransactionOut> data)
        {
            // Each ticket type starts a new page after it is drawn. Weighbridge tickets are drawn
            // only for external suppliers, and trade-like types only get a page break.
            for (int i = 0; i != data.Count; ++i)
            {
                // iTextSharp ignores NewPage while the current page is still empty, so the page
                // breaks in this loop do not leave blank pages.
                if (data[i].EventTypeId == EventTypeSkip)
                {
                    GenerateSkipTicket(data[i]);
                    this.PDFDocument.NewPage();
                }
                else if (data[i].EventTypeId == EventTypeMaterial)
                {
                    GenerateMaterialTicket(data[i]);
                    this.PDFDocument.NewPage();
                }
                else if (data[i].EventTypeId == EventTypeWeighbridge)
                {
                    // A weighbridge ticket from an internal supplier adds nothing.
                    if (data[i].ExternalSupplier)
                    {
                        // GenerateTonnageTicket starts its own page first, then its content
                        // follows.
                        GenerateTonnageTicket(data[i].WeighbridgeTicket);
                        this.PDFDocument.NewPage();
                    }
                }
                else if (data[i].EventTypeId == EventTypeAdditional)
                {
                    GenerateAdditionalTicket(data[i]);
                    this.PDFDocument.NewPage();
                }
                else if (data[i].EventTypeId == EventTypeTrade ||
                         data[i].EventTypeId == EventTypeHire ||
                         data[i].EventTypeId == EventTypeWaste ||
                         data[i].EventTypeId == EventTypeTimed ||
                         data[i].EventTypeId == EventTypeRounds ||
                         data[i].EventTypeId == EventTypeTonnage)
                {
                    // Trade-like types get only a page break here; no ticket content is drawn for
                    // them.
                    this.PDFDocument.NewPage();
                }

                // The images for a ticket are gathered in a one-column table and added after that
                // ticket, then a new page starts. A ticket without images adds nothing here.
                PdfPTable table = PDFBase.CreateTable(new float[] { 100 }, 10, 0, CellBorderStyle.NONE);

                // The image table is added only when at least one image is listed.
                if (data[i].AssociatedImages != null && data[i].AssociatedImages.Count > 0)
                {
                    foreach (System.Drawing.Image image in data[i].AssociatedImages)
                    {
                        // Null entries are skipped, so a list of nulls gives an empty table.
                        if (image != null)
                        {
                            // In the iTextSharp GetInstance overload that takes a colour, that
                            // colour replaces transparent pixels.
                            iTextSharp.text.Image curImage = iTextSharp.text.Image.GetInstance(image, BaseColor.RED);
                            // Each image takes one row of the one-column table.
                            if (curImage != null) table.AddCell(curImage);
                        }
                    }

                    // Flowed content, so the images follow wherever the ticket content ended.
                    this.PDFDocument.Add(table);

                    // The page break keeps the next ticket off the image page.
                    this.PDFDocument.NewPage();
                }
            }
        }

        #region Build Tickets
        private void GenerateTonnageTicket(Common.WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {
            // No weighbridge ticket means no page. The NewPage below runs only when a ticket
            // exists.
            if (ticket == null) return;

            // The ticket always starts on a new page, even after an invoice page.
            this.PDFDocument.NewPage();

            // An exception stops the ticket where it is. The catch only reads the message, so
            // content already added stays and the run goes on.
            try
            {
                bool showConsignment = false;
                bool showProduct = false;

                // Outlet codes that switch the layout: the four consignment codes show licence,
                // issuer and vehicle and hide weighing, and "SFA" shows the product sign-off box.
                // Any other code shows the permit layout.
                switch (ticket.OutletCode)
                {
                    case "GGI":
                    case "GGO":
                    case "BGI":
                    case "BGO":
                        showConsignment = true;
                        break;
                    case "SFA":
                        showProduct = true;
                        break;
                }

                //LOGO                
                iTextSharp.text.Image ticketImage = this.TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);

                //HEADER
                PdfPTable headerTable = PDFBase.CreateTable(new float[] { 40, 20, 40 }, 0, 0, CellBorderStyle.NONE);

                // Header row: logo, then the sender block, across three columns of 40, 20 and 40.
                headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The roll printer logo comes from Sender, so Sender must be set for this thread.
                headerTable.AddCell(ticketImage);
                // Sender's name and three address lines share the first line, then the rest of the
                // address, phone, fax, email and VAT number each get a line.
                headerTable.AddCell(new Phrase(string.Format("{0}, {1}, {2},\n{3}, {4}\nT: {5}\nF: {6}\nE: {7}\nVAT No: {8}",
                    Sender.Name, Sender.Address1, Sender.Address2, Sender.Address3, Sender.Postcode, Sender.Phone, Sender.Fax, Sender.Email, Sender.VatNo), valueFont));

                this.PDFDocument.Add(headerTable);

                // AddSingleText with a space gives a blank spacer line.
                this.PDFDocument.Add(AddSingleText(" ", valueFont));

                // A one-column table at 98% width holding the permitted site details as a nested
                // key/value table.
                PdfPTable miscTable = PDFBase.CreateTable(new float[] { 100 }, 0, 0, CellBorderStyle.NONE);

                miscTable.WidthPercentage = 98;
                miscTable.SetWidths(new float[] { 100 });

                miscTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // Outlet name, three address lines and postcode each go on their own line, empty
                // or not.
                miscTable.AddCell(AddKeyValue("Permitted Site Details: ",
                    string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.OutletName, ticket.OutletAddress1, ticket.OutletAddress2, ticket.OutletAddress3, ticket.OutletPostcode), 40, 60));

                this.PDFDocument.Add(miscTable);

                // Consignment layouts show the licence number and issuer; others show the permit
                // number, using the same OutletWasteCode.
                if (showConsignment)
                {
                    this.PDFDocument.Add(AddKeyValue("Scrap Licence No: ", ticket.OutletWasteCode, 40, 60));
                    this.PDFDocument.Add(AddKeyValue("Issued By: ", ticket.OutletWasteCodeIssuedBy, 40, 60));
                }
                else
                {
                    // OutletWasteCode is labelled as the permit number for every non-consignment
                    // outlet.
                    this.PDFDocument.Add(AddKeyValue("Permit No: ", ticket.OutletWasteCode, 40, 60));
                }

                this.PDFDocument.Add(AddSingleText(" ", valueFont));

                this.PDFDocument.Add(AddKeyValue("Ticket No: ", ticket.TicketNo, 40, 60));
                // Convert.ToDateTime parses with the current culture. The short date and time
                // forms also follow that culture.
                this.PDFDocument.Add(AddKeyValue("Date: ", !String.IsNullOrEmpty(ticket.TimeOnSite) ? Convert.ToDateTime(ticket.TimeOnSite).ToShortDateString() : "", 40, 60));
                this.PDFDocument.Add(AddKeyValue("Time: ", !String.IsNullOrEmpty(ticket.TimeOnSite) ? Convert.ToDateTime(ticket.TimeOnSite).ToShortTimeString() : "", 40, 60));
                // Customer name and account number come straight from the weighbridge ticket.
                this.PDFDocument.Add(AddKeyValue("Customer: ", ticket.AccountName, 40, 60));
                this.PDFDocument.Add(AddKeyValue("Customer Acc No: ", ticket.AccountNo, 40, 60));

                if (showConsignment)
                {
                    this.PDFDocument.Add(AddKeyValue("Vehicle Reg: ", ticket.Vehicle, 40, 60));
                }

                //Site Address
                System.Text.StringBuilder addressBuilder = new System.Text.StringBuilder();

                // Each non-empty part of the site address is followed by a newline, so the text
                // ends with one.
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressName))
                {
                    addressBuilder.Append(ticket.DeliveryAddressName + "\n");
                }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine1))
                {
                    addressBuilder.Append(ticket.DeliveryAddressLine1 + "\n");
                }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine2))
                {
                    addressBuilder.Append(ticket.DeliveryAddressLine2 + "\n");
                }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine3))
                {
                    addressBuilder.Append(ticket.DeliveryAddressLine3 + "\n");
                }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine4))
                {
                    addressBuilder.Append(ticket.DeliveryAddressLine4 + "\n");
                }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressPostcode))
                {
                    addressBuilder.Append(ticket.DeliveryAddressPostcode + "\n");
                }

                // The site address is shown as one value cell beside its label.
                this.PDFDocument.Add(AddKeyValue("Site Address: ", addressBuilder.ToString(), 40, 60));

                this.PDFDocument.Add(AddKeyValue("Area: ", ticket.AreaDescription, 40, 60));

                this.PDFDocument.Add(AddSingleText(" ", valueFont));

                if (!showConsignment)
                {
                    // A 90/10 split gives the heading nearly the full width with an empty value
                    // cell.
                    this.PDFDocument.Add(AddKeyValue("Weighing Information", "", 90, 10));

                    //Weights

                    decimal? grossValue = ticket.Items.Where(a => a.GrossWeightValue.HasValue).OrderByDescending(a => a.GrossWeightValue).Select(a => a.GrossWeightValue).FirstOrDefault();
                    // Gross is the largest recorded gross weight and tare the smallest tare weight
                    // among the items.
                    decimal? tareValue = ticket.Items.Where(a => a.TareWeightValue.HasValue).OrderBy(a => a.TareWeightValue).Select(a => a.TareWeightValue).FirstOrDefault();
                    // Sum over nullable values skips nulls and returns 0 when there are none, so
                    // the net line always prints. Example: nets of 2200 and 1700 give "3900 KG".
                    decimal? netValue = ticket.Items.Sum(a => a.NetWeightValue);

                    // Math.Round with no mode rounds halves to even, e.g. 1250.5 gives 1250 and
                    // 1251.5 gives 1252.
                    this.PDFDocument.Add(AddKeyValue("Gross Weight: ", grossValue.HasValue ? Math.Round(grossValue.Value, 0).ToString() + " KG" : "", 40, 60));
                    this.PDFDocument.Add(AddKeyValue("Tare Weight: ", tareValue.HasValue ? Math.Round(tareValue.Value, 0).ToString() + " KG" : "", 40, 60));
                    this.PDFDocument.Add(AddKeyValue("Net Weight: ", netValue.HasValue ? Math.Round(netValue.Value, 0).ToString() + " KG" : "", 40, 60));
                }
                this.PDFDocument.Add(AddSingleText(" ", valueFont));

                // tItem is the first item, used only to choose the heading and the layout below.
                Common.WeighbridgeHelper.WeighbridgePdfTicketItem tItem = null;
                if (ticket.Items != null && ticket.Items.Count > 0)
                {
                    tItem = ticket.Items[0];
                }

                //WASTE ITEMS 
                if (showConsignment)
                {
                    // Consignment tickets always use the scrap heading, whatever the items' codes.
                    this.PDFDocument.Add(AddKeyValue("SCRAP Items", "", 90, 10));
                }
                else
                {
                    // The heading follows only the first item's activity code. "Q" tickets are
                    // headed as products, not waste.
                    if (tItem != null && tItem.ProductActivityCode == "Q")
                    {
                        this.PDFDocument.Add(AddKeyValue("Product Description", "", 90, 10));
                    }
                    else
                    {
                        this.PDFDocument.Add(AddKeyValue("Waste Items", "", 90, 10));
                    }
                }

                // Items must not be null here; a null list throws and ends the ticket through the
                // catch.
                int i = 0;
                // The while loop below runs only when count is above zero.
                int count = ticket.Items.Count;

                // Two-column label/value table, 95% wide, filled with one block of rows per listed
                // item.
                PdfPTable itemTable = PDFBase.CreateTable(new float[] { 40, 60 }, 0, 0, CellBorderStyle.NONE);
                itemTable.WidthPercentage = 95;
                itemTable.SetWidths(new float[] { 40, 60 });
                itemTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                PdfPTable deductionTable = PDFBase.CreateTable(new float[] { 40, 60 }, 0, 0, CellBorderStyle.NONE);
                deductionTable.WidthPercentage = 95;
                deductionTable.SetWidths(new float[] { 40, 60 });
                deductionTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                deductionTable.AddCell(new Phrase("Deductions", headerFont));
                deductionTable.AddCell(new Phrase(" "));

                bool deductions = false;

                if (count > 0)
                {
                    // The foreach visits every item once and raises i to count, so the outer while
                    // runs a single time.
                    while (i < count)
                    {
                        foreach (Common.WeighbridgeHelper.WeighbridgePdfTicketItem item in ticket.Items)
                        {
                            // Lines whose description contains "deductible" or "deduction" in any
                            // case are left out of the items list.
                            if (!item.ProductDescr.ToLower().Contains("deductible") && !item.ProductDescr.ToLower().Contains("deduction"))
                            {
                                // Every listed item follows the first item's activity code. When
                                // that code is "Q", the else branch shows EWC and product for each
                                // item instead.
                                if (tItem != null && tItem.ProductActivityCode != "Q")
                                {
                                    // For non-"Q" tickets, container, EWC and waste type are shown
                                    // only for items that are not product-type. Item weight is
                                    // still shown for every listed item.
                                    if ((int)item.TransItemType != ItemTypeProduct)
                                    {
                                        itemTable.AddCell(new Phrase("Container: ", headerFont));
                                        itemTable.AddCell(new Phrase(item.ContainerDescr, valueFont));
                                        itemTable.AddCell(new Phrase("EWC Code: ", headerFont));
                                        itemTable.AddCell(new Phrase(item.EWCode, valueFont));
                                        itemTable.AddCell(new Phrase("WasteType: ", headerFont));
                                        itemTable.AddCell(new Phrase(item.ProductDescr, valueFont));
                                    }
                                }
                                else
                                {
                                    // For "Q" tickets, EWC and product are shown for every listed
                                    // item, whatever its item type.
                                    itemTable.AddCell(new Phrase("EWC Code: ", headerFont));
                                    itemTable.AddCell(new Phrase(item.EWCode, valueFont));
                                    itemTable.AddCell(new Phrase("Product: ", headerFont));
                                    itemTable.AddCell(new Phrase(item.ProductDescr, valueFont));
                                }

                                // Item weight is added for every listed item, after whichever
                                // detail rows were chosen above.
                                itemTable.AddCell(new Phrase("Item Weight: ", headerFont));
                                // "{0:0}" prints the net weight with no decimals.
                                itemTable.AddCell(new Phrase(string.Format("{0:0}", item.NetWeightValue) + " KG", valueFont));

                            }
                            i++;
                        }
                    }
                }

                // An empty item table is still added when no item qualifies.
                this.PDFDocument.Add(itemTable);

                this.PDFDocument.Add(new Phrase(" ", textFont));

                //Deductions
                if (showConsignment)
                {
                    if (deductions)
                    {
                        this.PDFDocument.Add(deductionTable);
                    }
                    // Consignment tickets end with the customer declaration after the item list.
                    this.PDFDocument.Add(new Phrase("Customer Declaration", headerFont));
                    this.PDFDocument.Add(AddSingleText("I confirm that the material stated is my own property or that I have full authority to sell it to Example Waste Services.", textFont));
                }

                // Only the "SFA" product layout leaves out these two declarations.
                if (!showProduct)
                {
                    this.PDFDocument.Add(AddSingleText("I confirm that all containers that had previously held hazardous substances are empty and have been cleansed prior to deposit with Example Waste Services by an authorised contractor and no hazardous residue is present within the containers.", textFont));
                    this.PDFDocument.Add(AddSingleText("By signing below I confirm that the above details are correct and that I have fulfilled my duty to apply the waste hierarchy as required by Regulation 12 of the Waste (England and Wales) Regulations 2011.", textFont));
                }

                // One-column signature table, 98% wide, built row by row below.
                PdfPTable signTable = PDFBase.CreateTable(new float[] { 100 }, 4, 0, CellBorderStyle.NONE);
                signTable.WidthPercentage = 98;
                signTable.SetWidths(new float[] { 100 });
                signTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // With no driver signature, neither the "Goods recieved" label nor the driver
                // block is added.
                if (ticket.DriverSignature != null)
                {
                    if (!showProduct)
                    {
                        // In the product layout this label appears further down, above the
                        // bordered sign box.
                        signTable.AddCell(new Phrase("Goods recieved by (Signed on behalf of customer)", headerFont));
                    }

                    signTable.AddCell(new Phrase("Driver Signature", headerFont));
                    signTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    // The signature image sits in a 30/80 nested table, with an empty cell
                    // completing the row.
                    PdfPTable signImageTable = PDFBase.CreateTable(new float[] { 30, 80 }, 4, 0, CellBorderStyle.NONE);
                    signImageTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                    // The empty second cell completes the nested table's only row.
                    signImageTable.AddCell(new Phrase("", headerFont));

                    signTable.AddCell(signImageTable);
                }

                if (showProduct)
                {
                    // The default cell settings are saved so that the 70pt bordered sign box does
                    // not change later cells in the table.
                    float origCellHeight = signTable.DefaultCell.Height;
                    float origCellBorder = signTable.DefaultCell.BorderWidth;
                    BaseColor origCellBorderColor = signTable.DefaultCell.BorderColor;

                    signTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    signTable.AddCell(new Phrase("Goods recieved by (Signed on behalf of customer)", headerFont));
                    signTable.DefaultCell.FixedHeight = 70;
                    signTable.DefaultCell.BorderWidth = 1;
                    signTable.DefaultCell.BorderColor = BaseColor.BLACK;
                    signTable.AddCell(new Phrase(" "));

                    signTable.DefaultCell.FixedHeight = origCellHeight;
                    signTable.DefaultCell.BorderWidth = origCellBorder;
                    signTable.DefaultCell.BorderColor = origCellBorderColor;
                }


                // The operator block is added only when an operator signature exists.
                if (ticket.OperatorSignature != null)
                {
                    signTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    signTable.AddCell(new Phrase("Weighbridge Operator Signature", headerFont));
                    signTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    PdfPTable signImageTable = PDFBase.CreateTable(new float[] { 30, 80 }, 4, 0, CellBorderStyle.NONE);
                    signImageTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, BaseColor.RED));
                    signImageTable.AddCell(new Phrase("", headerFont));

                    signTable.AddCell(signImageTable);
                }

                // The signature table is added even when none of its blocks were filled.
                this.PDFDocument.Add(signTable);

                this.PDFDocument.Add(AddSingleText("Please refer to www.examplewaste.example for our terms and conditions.", textFont));
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
        }

        private void GenerateMaterialTicket(Common.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            iTextSharp.text.Font normalFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
            // Bold 9pt for headings and 7pt normal for values in this ticket.
            iTextSharp.text.Font normalFontbold = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);

            try
            {
                AddTicketGenericHeader();

                // Four equal header columns: ticket number, order number, date and cash sale flag.
                PdfPTable headerTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, CellBorderStyle.NONE);
                headerTable.SetWidths(new float[] { 20, 20, 20, 20 });

                headerTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, normalFontbold));
                headerTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, normalFontbold));
                // Date is joined as text with its default formatting.
                headerTable.AddCell(new Phrase("Date: " + ticket.Date, normalFontbold));
                headerTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), normalFontbold));

                this.PDFDocument.Add(headerTable);

                this.PDFDocument.Add(new Paragraph(" "));

                // Two columns, account address on the left and delivery address on the right.
                PdfPTable accountAddressTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, CellBorderStyle.NONE);
                accountAddressTable.SetWidths(new float[] { 50, 50 });

                accountAddressTable.AddCell(new Phrase("Account Address:", normalFontbold));
                accountAddressTable.AddCell(new Phrase("Delivery Address:", normalFontbold));
                // Parts are joined with "\n" whether empty or not, so missing parts leave blank
                // lines, unlike the invoice header, which skips them.
                accountAddressTable.AddCell(new Phrase($"{ticket.AccountName}\n{ticket.AccountAddressLine1}\n{ticket.AccountAddressLine2}\n{ticket.AccountAddressLine3}\n{ticket.AccountAddressLine4}\n{ticket.AccountAddressPostcode}", normalFont));
                accountAddressTable.AddCell(new Phrase($"{ticket.AddressNo}\n{ticket.AddressName}\n{ticket.AddressLine1}\n{ticket.AddressLine2}\n{ticket.AddressLine3}\n{ticket.AddressLine4}\n{ticket.AddressPostcode}", normalFont));

                this.PDFDocument.Add(accountAddressTable);

                this.PDFDocument.Add(new Paragraph(" "));

                // The payment table appears only on cash sale tickets.
                if (ticket.CashSale)
                {
                    //total price        
                    PdfPTable paymentTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20, 20, 20 }, 4, 0, CellBorderStyle.NONE);
                    paymentTable.SetWidths(new float[] { 20, 20, 20, 20, 20, 20 });

                    paymentTable.AddCell(new Phrase("Payment Type", normalFont));
                    paymentTable.AddCell(new Phrase("Payment Nett", normalFont));
                    paymentTable.AddCell(new Phrase("Payment Vatt", normalFont));
                    paymentTable.AddCell(new Phrase("Payment Gross", normalFont));
                    paymentTable.AddCell(new Phrase("Handheld Type", normalFont));
                    paymentTable.AddCell(new Phrase("Handheld Total", normalFont));

                    paymentTable.AddCell(new Phrase(ticket.PaymentType.ToString(), normalFont));
                    // {0:C} uses the current culture's currency symbol and its default number of
                    // decimals.
                    paymentTable.AddCell(new Phrase(string.Format("{0:C}", ticket.PaymentNett), normalFont));
                    paymentTable.AddCell(new Phrase(string.Format("{0:C}", ticket.PaymentVatt), normalFont));
                    paymentTable.AddCell(new Phrase(string.Format("{0:C}", ticket.PaymentGross), normalFont));
                    paymentTable.AddCell(new Phrase(ticket.PaymentHandheldType, normalFont));
                    paymentTable.AddCell(new Phrase(string.Format("{0:C}", ticket.PaymentHandheldTotal), normalFont));

                    this.PDFDocument.Add(paymentTable);

                    this.PDFDocument.Add(new Paragraph(" "));
                }

                // Four-column row for waiting time, its charge, order number and haulier
                // reference.
                PdfPTable detailOneTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, CellBorderStyle.NONE);
                detailOneTable.SetWidths(new float[] { 20, 20, 20, 20 });

                // Convert.ToBoolean accepts only "True"/"False" text, ignoring case, or null,
                // which gives false. Any other string throws, and the catch below rethrows it.
                detailOneTable.AddCell(new Phrase($"Waiting Time: {(Convert.ToBoolean(ticket.WaitingTime) ? "Yes" : "No")}", normalFont));
                // An empty charge shows as 0 in the current culture's currency format.
                detailOneTable.AddCell(new Phrase($"Waiting Time Charge: {string.Format("{0:C}", (string.IsNullOrEmpty(ticket.WaitingTimeCharge) ? 0 : Convert.ToDecimal(ticket.WaitingTimeCharge)))}", normalFont));
                detailOneTable.AddCell(new Phrase($"Customer Order No: {ticket.CustomerOrderNo}", normalFont));
                // Haulier reference shows HaulierCode as it stands.
                detailOneTable.AddCell(new Phrase($"Haulier Ref: {ticket.HaulierCode}", normalFont));

                this.PDFDocument.Add(detailOneTable);

                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable detailTwoTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, CellBorderStyle.NONE);
                detailTwoTable.SetWidths(new float[] { 20, 20, 20, 20 });

                // An empty parking ticket value shows "No" without parsing; other values go
                // through Convert.ToBoolean.
                detailTwoTable.AddCell(new Phrase($"Parking Ticket: {(!string.IsNullOrEmpty(ticket.ParkingTicket) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No")}", normalFont));
                // An empty parking charge shows as 0 in currency format; other values are parsed
                // with Convert.ToDecimal.
                detailTwoTable.AddCell(new Phrase($"Parking Ticket Charge: {string.Format("{0:C}", (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)))}", normalFont));
                detailTwoTable.AddCell(new Phrase($"Cancelled: {(ticket.Cancelled ? "Yes" : "No")}", normalFont));
                detailTwoTable.AddCell(new Phrase($"Cancelled Reason: {(ticket.CancelledReason)}", normalFont));

                this.PDFDocument.Add(detailTwoTable);

                this.PDFDocument.Add(new Paragraph(" "));

                // One-column table, so vehicle, driver and notes each get a full-width row.
                PdfPTable detailThreeTable = PDFBase.CreateTable(new float[] { 100 }, 4, 0, CellBorderStyle.NONE);

                detailThreeTable.AddCell(new Paragraph($"Vehicle: {ticket.Vehicle}", normalFont));
                detailThreeTable.AddCell(new Paragraph($"Driver: {ticket.Driver}", normalFont));
                detailThreeTable.AddCell(new Paragraph($"Notes: {ticket.Notes}", normalFont));


                this.PDFDocument.Add(detailThreeTable);

                this.PDFDocument.Add(new Paragraph(" "));

                // Eleven bordered columns, one row per transaction item under a bold header row.
                PdfPTable detailFourTable = PDFBase.CreateTable(new float[] { 10, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4, 0.4f, CellBorderStyle.BLACK);
                detailFourTable.SetWidths(new float[] { 10, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10 });

                detailFourTable.AddCell(new Paragraph("Product", normalFontbold));
                detailFourTable.AddCell(new Paragraph("Unit", normalFontbold));
                detailFourTable.AddCell(new Paragraph("Outlet", normalFontbold));
                detailFourTable.AddCell(new Paragraph("Qty", normalFontbold));
                detailFourTable.AddCell(new Paragraph("Tare W", normalFontbold));
                detailFourTable.AddCell(new Paragraph("Tare DT", normalFontbold));
                detailFourTable.AddCell(new Paragraph("T Tally", normalFontbold));
                detailFourTable.AddCell(new Paragraph("Gross W", normalFontbold));
                detailFourTable.AddCell(new Paragraph("Gross DT", normalFontbold));
                detailFourTable.AddCell(new Paragraph("G Tally", normalFontbold));
                detailFourTable.AddCell(new Paragraph("Net W", normalFontbold));

                // TransactionItems must not be null; a null list throws, and the catch rethrows
                // it.
                foreach (var product in ticket.TransactionItems)
                {
                    detailFourTable.AddCell(new Paragraph(product.Product + "\n" + product.EwcCode, normalFont));
                    detailFourTable.AddCell(new Paragraph(product.UnitofSale, normalFont));
                    detailFourTable.AddCell(new Paragraph(product.Outlet, normalFont));
                    // Convert.ToString turns a null value into an empty string, so missing numbers
                    // leave the cell blank.
                    detailFourTable.AddCell(new Paragraph(Convert.ToString(product.Quantity), normalFont));
                    detailFourTable.AddCell(new Paragraph(Convert.ToString(product.TareWeight), normalFont));
                    // A null date leaves the cell empty; others use the culture's short date.
                    detailFourTable.AddCell(new Paragraph(product.TareDateTime != null ? product.TareDateTime.Value.ToShortDateString() : "", normalFont));
                    detailFourTable.AddCell(new Paragraph(Convert.ToString(product.TareTally), normalFont));
                    detailFourTable.AddCell(new Paragraph(Convert.ToString(product.GrossWeight), normalFont));
                    detailFourTable.AddCell(new Paragraph(product.GrossDateTime != null ? product.GrossDateTime.Value.ToShortDateString() : "", normalFont));
                    detailFourTable.AddCell(new Paragraph(Convert.ToString(product.GrossTally), normalFont));
                    detailFourTable.AddCell(new Paragraph(Convert.ToString(product.NetWeight), normalFont));
                }

                this.PDFDocument.Add(detailFourTable);

                this.PDFDocument.Add(new Paragraph(" "));

                // A 2x2 grid is filled twice: signer names, then their signatures, first for the
                // handover from and then for the handover to.
                PdfPTable detailFiveTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, CellBorderStyle.NONE);
                detailFiveTable.SetWidths(new float[] { 50, 50 });

                detailFiveTable.AddCell(new Phrase($"From Customer: {ticket.FromOtherSignatureSignedBy}", normalFont));
                detailFiveTable.AddCell(new Phrase($"From Driver: {ticket.DriverSignatureSignedBy}", normalFont));

                // A missing signature gets an empty cell so the grid stays aligned.
                if (ticket.FromOtherSignature != null)
                {
                    detailFiveTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, BaseColor.RED));
                }
                else
                {
                    detailFiveTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    detailFiveTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                }
                else
                {
                    detailFiveTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                // The second pair of rows covers the receiving side, customer and employee.
                detailFiveTable.AddCell(new Phrase($"To Customer: {ticket.ToOtherSignatureSignedBy}", normalFont));
                detailFiveTable.AddCell(new Phrase($"To Driver: {ticket.ToEmployeeSignitureSignedBy}", normalFont));

                if (ticket.ToOtherSignature != null)
                {
                    detailFiveTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.ToOtherSignature, BaseColor.RED));
                }
                else
                {
                    detailFiveTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.ToEmployeeSigniture != null)
                {
                    detailFiveTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.ToEmployeeSigniture, BaseColor.RED));
                }
                else
                {
                    detailFiveTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                this.PDFDocument.Add(detailFiveTable);

                this.PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                var x = ex.Message;
                // Unlike the other ticket builders, a failure here is passed on to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Builds a skip ticket in four sections (producer, waste, carrier and disposal point),
        /// then signatures, photos and a registration footer.
        /// </summary>
        private void GenerateSkipTicket(Common.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            // NetWeight is divided by this to show tonnes. Example: 1850 gives "1.85 (tonnes)".
            int kilogramsPerTonne = 1000;

            try
            {
                // The skip ticket logo comes from Sender.ImgTicketUrl and goes in the fourth
                // header cell.
                iTextSharp.text.Image ticketImage = this.TransalateImageUrlToImage(Sender.ImgTicketUrl);

                PdfPTable headerTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, CellBorderStyle.NONE);
                headerTable.SetWidths(new float[] { 20, 20, 20, 20 });

                // Type, order number and ticket number fill the first three header cells.
                headerTable.AddCell(new Phrase("Type: " + ticket.Type, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                headerTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                headerTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                headerTable.AddCell(ticketImage);

                this.PDFDocument.Add(headerTable);

                this.PDFDocument.Add(new Paragraph(" "));

                iTextSharp.text.Font normalFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                // Four-column detail table. Section titles and spacers span the full width.
                PdfPTable detailTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, CellBorderStyle.NONE);
                // Section titles and spacer rows span all 4 columns. Colspan is set back to 1
                // straight after so the detail cells fill one column each.
                detailTable.DefaultCell.Colspan = 4;
                detailTable.AddCell(new Phrase("Section A - Waste Producer Details ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                detailTable.DefaultCell.Colspan = 1;

                detailTable.AddCell(new Phrase($"Company Name: {ticket.AccountName}", normalFont));
                detailTable.AddCell(new Phrase("Delivery Address:", normalFont));
                detailTable.AddCell(new Phrase(AddressHelper.JoinAddressFields(new string[] { ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode }, "\n"), normalFont));
                // A non-empty DeliveryAddressExtRef2 is taken to mean the site holds a permit and
                // is printed as the permit number.
                detailTable.AddCell(new Phrase($"Does Site Hold an Env Permit ? {(string.IsNullOrEmpty(ticket.DeliveryAddressExtRef2) ? "No" : "Yes")}", normalFont));
                detailTable.AddCell(new Phrase($"Permit Number: {(string.IsNullOrEmpty(ticket.DeliveryAddressExtRef2) ? "N/A" : ticket.DeliveryAddressExtRef2)}", normalFont));
                detailTable.AddCell(new Phrase($"Customer Order No: {ticket.CustomerOrderNo}", normalFont));
                if (!string.IsNullOrEmpty(ticket.TimeOnSite))
                {
                    // Parsed with the current culture, then printed as a 24-hour timestamp.
                    detailTable.AddCell(new Phrase($"Time On Site: {System.Convert.ToDateTime(ticket.TimeOnSite):yyyy-MM-dd HH:mm:ss}", normalFont));
                }
                else
                {
                    detailTable.AddCell(new Phrase("Time On Site: ", normalFont));
                }
                if (!string.IsNullOrEmpty(ticket.TimeComplete))
                {
                    detailTable.AddCell(new Phrase($"Time Complete: {System.Convert.ToDateTime(ticket.TimeComplete):yyyy-MM-dd HH:mm:ss}", normalFont));
                }
                else
                {
                    detailTable.AddCell(new Phrase("Time Complete: ", normalFont));
                }
                detailTable.AddCell(new Phrase($"SIC Code: {ticket.SicCode}", normalFont));
                // Three blank cells complete the row that SIC Code starts, so the spacer after
                // them starts on a new row.
                detailTable.AddCell(new Phrase($" ", normalFont));
                detailTable.AddCell(new Phrase($" ", normalFont));
                detailTable.AddCell(new Phrase($" ", normalFont));

                // Full-width spacer between sections A and B.
                detailTable.DefaultCell.Colspan = 4;
                detailTable.AddCell(new Phrase($" ", normalFont));
                detailTable.DefaultCell.Colspan = 1;


                detailTable.DefaultCell.Colspan = 4;
                detailTable.AddCell(new Phrase("Section B - Description of Waste ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                detailTable.DefaultCell.Colspan = 1;

                detailTable.AddCell(new Phrase($"EWC Code: {ticket.EwcCode}", normalFont));
                // The confirmed waste code and description are joined with "/".
                detailTable.AddCell(new Phrase($"Description of Waste: {ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc}", normalFont));
                // For an exchange, the collected product is shown "for" the skip product;
                // otherwise only the skip product code.
                detailTable.AddCell(new Phrase($"Type of Container: {(ticket.IsProductExchange ? ticket.ColProduct + " for " + ticket.SkipProductCode : ticket.SkipProductCode)}", normalFont));
                detailTable.AddCell(new Phrase($"Quantity: {(ticket.NetWeight / kilogramsPerTonne):0.00} (tonnes)", normalFont));

                detailTable.DefaultCell.Colspan = 4;
                detailTable.AddCell(new Phrase($" ", normalFont));
                detailTable.DefaultCell.Colspan = 1;

                //section c

                detailTable.DefaultCell.Colspan = 4;
                detailTable.AddCell(new Phrase("Section C - Waste Carrier Details", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                detailTable.DefaultCell.Colspan = 1;

                detailTable.AddCell(new Phrase($"Waste Carrier: {ticket.HaulierName}", normalFont));
                detailTable.AddCell(new Phrase($"Waste Carrier Number: {ticket.WasteCarrierLicense}", normalFont));
                detailTable.AddCell(new Phrase($"Vehicle Registration: {ticket.Vehicle}", normalFont));
                // The blank cell completes the carrier row of four.
                detailTable.AddCell(new Phrase($" ", normalFont));

                detailTable.DefaultCell.Colspan = 4;
                detailTable.AddCell(new Phrase($" ", normalFont));
                detailTable.DefaultCell.Colspan = 1;

                detailTable.DefaultCell.Colspan = 4;
                detailTable.AddCell(new Phrase("Section D - Transfer/Disposal Point Details", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                detailTable.DefaultCell.Colspan = 1;

                // Label and value pairs: site address, then permit number, making one four-cell
                // row.
                detailTable.AddCell(new Phrase("Site Address", normalFont));
                detailTable.AddCell(new Phrase(AddressHelper.JoinAddressFields(new string[]{ticket.tipOutletInvoiceName, ticket.TipOutletAddress1, ticket.TipOutletAddress2, ticket.TipOutletAddress3, ticket.TipOutletCode}, "\n"), normalFont));

                // The permit number is the tip outlet's waste code.
                detailTable.AddCell(new Phrase("Permit Number", normalFont));
                detailTable.AddCell(new Phrase(ticket.TipOutletWasteCode, normalFont));

                this.PDFDocument.Add(detailTable);

                this.PDFDocument.Add(new Paragraph(" "));

                this.PDFDocument.Add(new Paragraph(" "));

                //SIGNATURE
                PdfPTable signatureTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, CellBorderStyle.NONE);
                signatureTable.SetWidths(new float[] { 50, 50 });

                // Signer names head the two signature columns.
                signatureTable.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                signatureTable.AddCell(new Phrase("Driver: " + ticket.DriverSignatureSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));


                if (ticket.FromOtherSignature != null)
                {
                    // Signatures on skip tickets are encoded as PNG, not with the colour overload
                    // used on other tickets.
                    signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, System.Drawing.Imaging.ImageFormat.Png));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                // The declaration spans both columns and is centred under the signatures.
                signatureTable.DefaultCell.Colspan = 2;
                signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                signatureTable.AddCell(new Phrase("\n‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", normalFont));

                this.PDFDocument.Add(signatureTable);

                this.PDFDocument.Add(new Paragraph(" "));

                //IMAGES
                PdfPTable pictureTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, CellBorderStyle.NONE);
                pictureTable.SetWidths(new float[] { 50, 50 });

                // Photo labels above the two photo cells. Missing photos get empty cells.
                pictureTable.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                pictureTable.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                // Image.GetInstance is called directly on the photo value when it is present.
                if (ticket.Photo1 != null)
                {
                    pictureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    pictureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    pictureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    pictureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                //FOOTER
                string footerInfo = "" +
             "\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo + "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r" +
             "Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " + Sender.WasteCarrierNo + " Issued by the Environmental Agency";

                // The footer cell spans both photo columns so it sits under the two photos. The
                // "\r" runs push it down.
                PdfPCell cell = new PdfPCell(new Phrase(footerInfo, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                // Borderless and centred, across both photo columns.
                cell.Colspan = 2;
                cell.Border = 0;

                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                pictureTable.AddCell(cell);

                this.PDFDocument.Add(pictureTable);
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
        }

        /// <summary>
        /// Builds an additional-work ticket: header, details from the first transaction item,
        /// declaration, addresses, vehicle details, signatures and photos.
        /// </summary>
        private void GenerateAdditionalTicket(Common.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                PdfPTable headerTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, CellBorderStyle.NONE);
                headerTable.SetWidths(new float[] { 20, 20, 20, 20 });

                // Date and ticket number, plus two empty cells to complete the four-column row.
                headerTable.AddCell(new Phrase("Date: " + ticket.Date, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                headerTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                // The empty cells keep the row complete.
                headerTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                headerTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                this.PDFDocument.Add(headerTable);

                this.PDFDocument.Add(new Paragraph(" "));


                // Only the first transaction item is shown. A null list throws and ends the ticket
                // through the catch.
                var testFirstProductInList = ticket.TransactionItems.FirstOrDefault();
                iTextSharp.text.Font normalFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);

                // Three columns, so the twelve detail cells make four rows.
                PdfPTable detailTable = PDFBase.CreateTable(new float[] { 20, 20, 20 }, 4, 0, CellBorderStyle.NONE);
                detailTable.SetWidths(new float[] { 20, 20, 20 });

                detailTable.AddCell(new Phrase($"Product: {(testFirstProductInList != null ? testFirstProductInList.Product + " " + testFirstProductInList.ProductDescription : "")}", normalFont));
                detailTable.AddCell(new Phrase($"Unit: {(testFirstProductInList != null ? testFirstProductInList.UnitofSale + " " + testFirstProductInList.UnitofSaleDescription : "")}", normalFont));
                detailTable.AddCell(new Phrase($"Outlet: {(testFirstProductInList != null ? testFirstProductInList.Outlet + " " + testFirstProductInList.OutletName  : "")}", normalFont));             
                
                detailTable.AddCell(new Phrase($"Customer Order No: {ticket.CustomerOrderNo}", normalFont));
                detailTable.AddCell(new Phrase($"Cash Sale: {(ticket.CashSale ? "Yes" : "No")}", normalFont));
                detailTable.AddCell(new Phrase($"EWC Code: {ticket.EwcCode}", normalFont));
                // Weights are printed with their default ToString.
                detailTable.AddCell(new Phrase($"Tare Weight: {ticket.TareWeight.ToString()}", normalFont));
                detailTable.AddCell(new Phrase($"Gross Weight: {ticket.GrossWeight.ToString()}", normalFont));
                detailTable.AddCell(new Phrase($"Net Weight: {ticket.NetWeight.ToString()}", normalFont));
                detailTable.AddCell(new Phrase($"Sic Code: {ticket.SicCode}", normalFont));
                detailTable.AddCell(new Phrase($"Tip Ticket No: {ticket.TipTicketNo}", normalFont));
                detailTable.AddCell(new Phrase($"Tip Outlet: {ticket.TipOutletCode}", normalFont));

                this.PDFDocument.Add(detailTable);

                this.PDFDocument.Add(new Paragraph(" "));

                //HDCD DECLARATION

                PdfPTable hdcdDeclaration = PDFBase.CreateTable(new float[] { 100 }, 4, 0, CellBorderStyle.NONE);

                hdcdDeclaration.AddCell(new Phrase($"‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                this.PDFDocument.Add(hdcdDeclaration);

                this.PDFDocument.Add(new Paragraph(" "));

                // Account and delivery addresses side by side.
                PdfPTable accountAddressTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, CellBorderStyle.NONE);
                accountAddressTable.SetWidths(new float[] { 50, 50 });

                accountAddressTable.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                accountAddressTable.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                // The account block starts with AccountNo, unlike the material ticket. Empty parts
                // leave blank lines.
                accountAddressTable.AddCell(new Phrase($"{ticket.AccountNo}\n{ticket.AccountName}\n{ticket.AccountAddressLine1}\n{ticket.AccountAddressLine2}\n{ticket.AccountAddressLine3}\n{ticket.AccountAddressLine4}\n{ticket.AccountAddressPostcode}", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                accountAddressTable.AddCell(new Phrase($"{ticket.AddressNo}\n{ticket.AddressName}\n{ticket.AddressLine1}\n{ticket.AddressLine2}\n{ticket.AddressLine3}\n{ticket.AddressLine4}\n{ticket.AddressPostcode}", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                this.PDFDocument.Add(accountAddressTable);

                this.PDFDocument.Add(new Paragraph(" "));

                //MISC
                PdfPTable miscTable = PDFBase.CreateTable(new float[] { 100 }, 4, 0, CellBorderStyle.NONE);
                // Vehicle, driver and directions each get a full-width row.
                miscTable.AddCell(new Paragraph($"Vehicle: {ticket.Vehicle}", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                miscTable.AddCell(new Paragraph($"Driver: {ticket.Driver}", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                miscTable.AddCell(new Paragraph($"Directions: {ticket.Directions}", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                this.PDFDocument.Add(miscTable);
                this.PDFDocument.Add(new Paragraph(" "));

                //SIGNATURE
                PdfPTable signatureTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, CellBorderStyle.NONE);
                signatureTable.SetWidths(new float[] { 50, 50 });

                // Generic labels; the employee signature goes under the first and the other
                // party's under the second.
                signatureTable.AddCell(new Phrase("Signature 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                signatureTable.AddCell(new Phrase("Signature 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                // Missing signatures get empty cells to keep the 2x2 grid aligned.
                if (ticket.FromEmployeeSigniture != null)
                {
                    signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromEmployeeSigniture, BaseColor.RED));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                // The other party's signature fills the second column.
                if (ticket.FromOtherSignature != null)
                {
                    signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, BaseColor.RED));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                this.PDFDocument.Add(signatureTable);
                this.PDFDocument.Add(new Paragraph(" "));
                //IMAGES
                PdfPTable pictureTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, CellBorderStyle.NONE);
                pictureTable.SetWidths(new float[] { 50, 50 });

                pictureTable.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                pictureTable.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                if (ticket.Photo1 != null)
                {
                    pictureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    pictureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    pictureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    pictureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                // Photos are added after the signatures, in a two-column table.
                this.PDFDocument.Add(pictureTable);

                // This builder starts its own new page, and GenerateTickets adds another after it.
                this.PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
        }

        /// <summary>
        /// Builds a trade ticket. Its tables are added only when they have content: weights, notes,
        /// signatures and photos.
        /// </summary>
        private void GenerateTradeTicket(Common.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                // Bold 9pt for the header row and 7pt for detail text.
                iTextSharp.text.Font normalFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                iTextSharp.text.Font normalFontbold = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);

                PdfPTable headerTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, CellBorderStyle.NONE);
                headerTable.SetWidths(new float[] { 20, 20, 20, 20 });

                headerTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, normalFontbold));
                headerTable.AddCell(new Phrase("Date: " + ticket.Date, normalFontbold));
                // TransactionItems needs at least one entry here. An empty list makes this line
                // throw, and the catch ends the ticket with only what was added before.
                headerTable.AddCell(new Phrase("Product: " + ticket.TransactionItems.FirstOrDefault().ProductDescription, normalFontbold));
                headerTable.AddCell(new Phrase("", normalFontbold));

                this.PDFDocument.Add(headerTable);

                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable accountAddressTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, CellBorderStyle.NONE);
                accountAddressTable.SetWidths(new float[] { 50, 50 });

                accountAddressTable.AddCell(new Phrase("Account Address:", normalFontbold));
                accountAddressTable.AddCell(new Phrase("Delivery Address:", normalFontbold));
                accountAddressTable.AddCell(new Phrase($"{ticket.AccountName}\n{ticket.AccountAddressLine1}\n{ticket.AccountAddressLine2}\n{ticket.AccountAddressLine3}\n{ticket.AccountAddressLine4}\n{ticket.AccountAddressPostcode}", normalFont));
                accountAddressTable.AddCell(new Phrase($"{ticket.AddressNo}\n{ticket.AddressName}\n{ticket.AddressLine1}\n{ticket.AddressLine2}\n{ticket.AddressLine3}\n{ticket.AddressLine4}\n{ticket.AddressPostcode}", normalFont));

                this.PDFDocument.Add(accountAddressTable);

                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable detailTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, CellBorderStyle.NONE);
                detailTable.SetWidths(new float[] { 20, 20, 20, 20 });

                // Waste type, EWC, unit and order number, with the last three taken from the first
                // transaction item.
                detailTable.AddCell(new Phrase("Waste Type: " + ticket.WasteType, normalFont));
                detailTable.AddCell(new Phrase("EWC: " + ticket.TransactionItems.FirstOrDefault().EwcCode, normalFont));
                detailTable.AddCell(new Phrase("Unit: " + ticket.TransactionItems.FirstOrDefault().UnitofSale, normalFont));
                detailTable.AddCell(new Phrase("Customer Order No: " + ticket.TransactionItems.FirstOrDefault().CustomerOrderNo, normalFont));

                this.PDFDocument.Add(detailTable);

                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable weightTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, CellBorderStyle.NONE);
                weightTable.SetWidths(new float[] { 20, 20, 20, 20 });

                // Vehicle, driver, round and seal number share one four-column row.
                weightTable.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, normalFont));
                weightTable.AddCell(new Phrase("Driver: " + ticket.Driver, normalFont));
                weightTable.AddCell(new Phrase("Round: " + ticket.Round, normalFont));
                weightTable.AddCell(new Phrase("Seal No: " + ticket.SealNo, normalFont));
                this.PDFDocument.Add(weightTable);

                this.PDFDocument.Add(new Paragraph(" "));

                // The weights row appears when any of the three weights is present.
                if (ticket.NetWeight != null || ticket.TareWeight != null || ticket.GrossWeight != null)
                {
                    PdfPTable masterTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, CellBorderStyle.NONE);
                    masterTable.SetWidths(new float[] { 20, 20, 20, 20 });

                    // A nullable with no value prints as an empty string, so a missing weight
                    // shows only its label.
                    masterTable.AddCell(new Phrase("Tare: " + ticket.TareWeight.ToString(), normalFont));
                    masterTable.AddCell(new Phrase("Net: " + ticket.NetWeight.ToString(), normalFont));
                    masterTable.AddCell(new Phrase("Gross: " + ticket.GrossWeight.ToString(), normalFont));
                    masterTable.AddCell(new Phrase("", normalFont));
                    this.PDFDocument.Add(masterTable);

                    this.PDFDocument.Add(new Paragraph(" "));
                }

                // Notes get their own full-width row only when present.
                if (!string.IsNullOrEmpty(ticket.Notes))
                {
                    PdfPTable noteTable = PDFBase.CreateTable(new float[] { 100 }, 4, 0, CellBorderStyle.NONE);
                    noteTable.AddCell(new Paragraph($"Notes: {ticket.Notes}", normalFont));
                    this.PDFDocument.Add(noteTable);

                    this.PDFDocument.Add(new Paragraph(" "));
                }

                //SIGNATURE

                if (ticket.OperatorSignature != null || ticket.DriverSignature != null)
                {
                    // Signature slots for operator and driver, shown when either exists.
                    PdfPTable signatureTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, CellBorderStyle.NONE);
                    signatureTable.SetWidths(new float[] { 50, 50 });

                    signatureTable.AddCell(new Phrase("Signature 1: ", normalFont));
                    signatureTable.AddCell(new Phrase("Signature 2: ", normalFont));

                    if (ticket.OperatorSignature != null)
                    {
                        signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, BaseColor.RED));
                    }
                    else
                    {
                        signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (ticket.DriverSignature != null)
                    {
                        signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    this.PDFDocument.Add(signatureTable);

                    this.PDFDocument.Add(new Paragraph(" "));
                }

                //PHOTOS
                if (ticket.Photo1 != null || ticket.Photo2 != null)
                {
                    // Photo table with two slots, shown when either photo exists.
                    PdfPTable pictureTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, CellBorderStyle.NONE);
                    pictureTable.SetWidths(new float[] { 50, 50 });

                    pictureTable.AddCell(new Phrase("Photo 1: ", normalFont));
                    pictureTable.AddCell(new Phrase("Photo 2: ", normalFont));

                    if (ticket.Photo1 != null)
                    {
                        pictureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                    }
                    else
                    {
                        pictureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (ticket.Photo2 != null)
                    {
                        pictureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                    }
                    else
                    {
                        pictureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    this.PDFDocument.Add(pictureTable);
                }
            }
            catch (Exception ex)
            {
                var a = ex.Message;
            }
        }


        private void AddTicketGenericHeader()
        {
        }

        #endregion

        #region Build Elements
        /// <summary>
        /// Drawn on every page. The totals box, run message, terms and registration line are added
        /// only when includeFooterTotals is set, which is only on a document's last page.
        /// </summary>
        private void AddFooter(Boolean includeFooterTotals)
        {
            // Draws the footer message box on every page, and the totals, run message, payment
            // terms and registration line on the last page.
            PdfContentByte cb = pdfWrite.DirectContent;

            // Saved and restored around the box so its line width does not reach later drawing.
            cb.SaveState();
            cb.SetLineWidth(.3f);

            // Message box from x 20 to 340 and y 85 to 175, the lower limit the row counts are
            // based on.
            cb.MoveTo(20, 175);
            cb.LineTo(340, 175);
            cb.LineTo(340, 85);
            cb.LineTo(20, 85);
            cb.LineTo(20, 175);

            cb.Stroke();
            cb.RestoreState();

            // The footer message is drawn on every page, including pages without totals.
            ColumnText ct = new ColumnText(cb);
            // FooterMessage comes from the shared extraSettings and is clipped to the box from y
            // 110 to 160.
            Phrase footerMsg = new Phrase(extraSettings.FooterMessage, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(footerMsg, 30, 110, 300, 160, 10, Element.ALIGN_LEFT);            
            ct.Go();            

            // Only the last page of a document gets the totals box and the text below it.
            if(includeFooterTotals)
            {
                //Total Box
                cb.SaveState();
                cb.SetLineWidth(.3f);
                cb.SetColorStroke(BaseColor.BLACK);

                // Totals box from x 400 to 570, at the same height as the message box.
                cb.MoveTo(400, 175);
                cb.LineTo(570, 175);
                cb.LineTo(570, 85);
                cb.LineTo(400, 85);
                cb.LineTo(400, 175);

                cb.Stroke();
                cb.RestoreState();

                //Amounts
                PdfPTable ProductSummary = PDFBase.CreateTable(new float[2], 3, 0, CellBorderStyle.BLACK);

                // Two 90-point columns: labels on the left, amounts on the right.
                ProductSummary.SetTotalWidth(new float[] { 90, 90 });
                ProductSummary.DefaultCell.FixedHeight = 0;

                // Justified alignment is used for all the totals cells.
                ProductSummary.DefaultCell.HorizontalAlignment = Element.ALIGN_JUSTIFIED;

                // Nett, VAT and Total come from the report item's own fields, not from summing the
                // lines shown.
                ProductSummary.AddCell(new Phrase("Nett Amount", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                // C2 uses the current culture's currency symbol and separators.
                ProductSummary.AddCell(new Phrase(string.Format("{0:C2}", _reportItems[CurrentRecord].Nett), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                // VatRate is printed as a percentage with two decimals, e.g. 20 gives "VAT @
                // 20.00%".
                ProductSummary.AddCell(new Phrase("VAT @ " + String.Format("{0:f2}", _reportItems[CurrentRecord].VatRate) + "%", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                // The VAT amount is printed as given, in currency format.
                ProductSummary.AddCell(new Phrase(string.Format("{0:C2}", _reportItems[CurrentRecord].Vat), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                // The four empty cells make a blank spacer row between VAT and the total.
                ProductSummary.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                ProductSummary.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                ProductSummary.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                ProductSummary.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                // The grand total row follows the blank spacer row.
                ProductSummary.AddCell(new Phrase("Invoice Total", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                ProductSummary.AddCell(new Phrase(string.Format("{0:C2}", _reportItems[CurrentRecord].Total), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                // Rows 0 to 4 are written: Nett, VAT, spacer and Total, with the top-left corner
                // at (420, 160).
                ProductSummary.WriteSelectedRows(0, 5, 420, 160, cb);

                int? invoiceFrequency = _reportItems[CurrentRecord].InvoiceFrequency;

                // A new ColumnText for each footer text block.
                ct = new ColumnText(cb);
                // The run message appears again in the larger table font above the footer boxes.
                ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, TableDataFontLarger), 20, 210, 400, 145, 10, Element.ALIGN_LEFT);
                ct.Go();

                // Fixed direct debit sentence joined after the account's own terms.
                string Terms2 = "If you are paying on direct debit, the invoice amount will be taken at least 10 days after the due date";
                ct = new ColumnText(cb);
                // Terms in 6pt, following the account's AccountInvoiceTerms text.
                ct.SetSimpleColumn(new Phrase("Payment Terms: " + _reportItems[CurrentRecord].AccountInvoiceTerms + ", " + Terms2, Font6), 20, 195, 800, 60, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(cb);
                // Registration line centred from x 40 to 570, below the boxes.
                ct.SetSimpleColumn(new Phrase("Registration No: 00000000 (England & Wales)  Registered Office: Example Waste Services Limited, Unit 1, Example Park, Exampletown EX1 1AA", TableDataFontLarger), 40, 80, 570, 1, 10, Element.ALIGN_CENTER);
                ct.Go();
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// The address string used to compare sites. The same item must always give the same
        /// string, because headings, page breaks and subtotals all match on it. Town is always
        /// passed empty.
        /// </summary>
        public string BuildAddressStringFromItemProduct(PDFInvoiceItem.Product itemProduct)
        {
            // Passes the seven parts in order, so two items whose addresses differ only in
            // CollectionTown give the same string.
            return this.BuildAddressString(
                itemProduct.CollectionAddressName,
                itemProduct.CollectionAddress1,
                itemProduct.CollectionAddress2,
                itemProduct.CollectionAddress3,
                itemProduct.CollectionAddress4,
                "",
                itemProduct.CollectionPostcode);
        }

        /// <summary>
        /// Empty or null parts are skipped and the rest joined with ", ". Example: "Yard", "",
        /// "Road", postcode "AB1 2CD" gives "Yard, Road, AB1 2CD".
        /// </summary>
        public string BuildAddressString(string Name, string Address1, string Address2, string Address3, string Address4, string Town, string Postcode)
        {
            // Parts are kept in the order given; only empty or null ones are dropped.
            List<string> addressLines = new List<string>();
            
            if (!string.IsNullOrEmpty(Name)) 
                addressLines.Add(Name); 
            if (!string.IsNullOrEmpty(Address1)) 
                addressLines.Add(Address1); 
            if (!string.IsNullOrEmpty(Address2)) 
                addressLines.Add(Address2);
            if (!string.IsNullOrEmpty(Address3)) 
                addressLines.Add(Address3); 
            if (!string.IsNullOrEmpty(Address4)) 
                addressLines.Add(Address4); 
            if (!string.IsNullOrEmpty(Town)) 
                addressLines.Add(Town);
            if (!string.IsNullOrEmpty(Postcode)) 
                addressLines.Add(Postcode);

            // An item with every part empty gives "", which equals the starting address value in
            // the pager and AddArrearsRows, so such an item at the top of a page gets no site
            // heading.
            return string.Join(", ", addressLines.ToArray());            
        }

        /// <summary>
        /// 7pt fonts for ticket text. valueFont and textFont look the same but are used in
        /// different places.
        /// </summary>
        Font valueFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        Font headerFont = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        Font textFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Builds a two column key/value table.
        /// </summary>
        /// <returns>Returns PdfPTable object with content</returns>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            // Widths are relative, e.g. 40/60 splits the 98% table width 40:60.
            PdfPTable headerTable = PDFBase.CreateTable(new float[] { keyWidth, valueWidth }, 2, 0, CellBorderStyle.NONE);
            // The table is 98% of the available width, with the key and value widths as given.
            headerTable.WidthPercentage = 98;
            headerTable.SetWidths(new float[] { keyWidth, valueWidth });

            headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            // The key is bold and the value normal, each in its own cell, making one row.
            headerTable.AddCell(new Phrase(key, headerFont));
            headerTable.AddCell(new Phrase(value, valueFont));

            return headerTable;
        }

        #endregion Functions
    }
}
