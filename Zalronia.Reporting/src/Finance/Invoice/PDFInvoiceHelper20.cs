/*
 * Builds a multi-page A4 PDF of invoices and credit notes in a memory stream, one record after
 * another, and may add ticket pages after each record. GeneratePDF stores the records and
 * settings, opens the document and runs GenerateReportData. For each record, that method groups
 * and sorts the product lines, splits them into pages by an estimated line budget, and draws each
 * page: letterhead and box, addresses, message boxes, item table and, on the last page, the
 * totals. AddDataRows picks the item table from the credit flag and invoice type, and everything
 * after the logo is drawn at fixed coordinates on the page's direct content. The static
 * CurrentRecord index links these helpers: each one reads the current record through it, so it
 * must not change while a record is being written. After the rows, the ticket writers add either
 * one page per transaction or a summary per address, depending on the attach flags.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FenbeNia;
using FenbeNia.Transactions;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Each instance owns one iTextSharp document, its writer and the memory stream the writer
    /// fills. GeneratePDF closes the document at the end and nothing here reopens it, so each
    /// instance serves a single GeneratePDF call. The sender and the current record index are
    /// thread-static, so generations running on different threads keep separate values. The
    /// instance fields hold the settings and item list of the record being written.
    /// </summary>
    public class PDFInvoiceHelper20 : PDFInvoiceBase
    {
        /// <summary>
        /// The sender company supplies the header logo URL read at the start of GenerateReportData
        /// and the fields of the registration statement under the skip ticket photos. GeneratePDF
        /// sets it before either of these runs. Because it is ThreadStatic, a value set on one
        /// thread is null when read on another.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Per-call layout settings. For each record, GenerateReportData overwrites AddressPosition
        /// and ContractServicesHeaderMessage, starting from the values saved when it began. The
        /// message boxes, the pay-by-weight text and the footer message then read the result.
        /// </summary>
        private PDFInvoiceBase.ExtraSettings extraSettings;

        /// <summary>
        /// Index into _reportItems of the record being written. Almost every method reads
        /// _reportItems[CurrentRecord], so the index acts as a hidden argument to all of them.
        /// GenerateReportData starts it at 0 and raises it by one only after a record and its
        /// tickets are finished. Since it is thread-static with no initializer, it reads 0 on any
        /// thread that has not set it.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;
        /// <summary>
        /// Writer that the constructors bind to PDFDocument and DocumentMemoryStream. Its
        /// DirectContent is the layer where the background, header, message boxes, item tables and
        /// totals are drawn at absolute page coordinates, outside the document margins.
        /// </summary>
        public PdfWriter pdfWrite;
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        /// <summary>
        /// Product lines of the current record after grouping and sorting. The pagination loop and
        /// every row writer index into this list with the same from/to bounds, so the list must not
        /// be replaced between measuring a page and writing it.
        /// </summary>
        public List<PDFInvoiceItem.Product> _items;
       
        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        /// <summary>
        /// Each font size is an offset from PDFBase.TableContentFontSize. With a base size of 8,
        /// the plain and bold data fonts are 9 points, the two larger fonts 10, and the green bold
        /// tagline font 11.
        /// </summary>
        private iTextSharp.text.Font TableDataFont = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 1, BaseColor.BLACK); 
        private iTextSharp.text.Font TableDataFontBold = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 1, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
        private iTextSharp.text.Font TableDataFontLarger = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 2, BaseColor.BLACK); 
        private iTextSharp.text.Font TableDataFontBoldLarger = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 2, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
        private iTextSharp.text.Font TableDataFontBoldLargerGreen = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 3, iTextSharp.text.Font.BOLD, new BaseColor(0, 204, 51));
        /// <summary>
        /// Header logo, loaded once per GeneratePDF call. AddBackground and AddTicketGenericHeader
        /// position and add this same image object on every page that shows a logo. When it is
        /// null, those pages are drawn without a logo.
        /// </summary>
        private iTextSharp.text.Image hi;

        /// <summary>
        /// Starts with an empty product list, so _items is not null before GeneratePDF runs. The
        /// writer gets an itsEvents handler, whose page events do nothing.
        /// </summary>
        public PDFInvoiceHelper20(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // The iTextSharp Document constructor takes margins in the order left, right, top,
            // bottom. The arguments are therefore passed in a different order than this
            // constructor receives them: paddingRight goes second and paddingTop third.
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            _items = new List<PDFInvoiceItem.Product>();
            // GetInstance links the writer to the document and the stream. This must happen before
            // PDFDocument.Open in GeneratePDF, or no content would reach DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page event handler is attached once and stays for the whole life of the writer.
            pdfWrite.PageEvent = new itsEvents();
        }
        /// <summary>
        /// Unlike the other constructor, this one leaves _items null until GenerateReportData
        /// assigns it. The last argument sets whether closing the writer also closes the memory
        /// stream.
        /// </summary>
        public PDFInvoiceHelper20(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // Passing false leaves DocumentMemoryStream open after GeneratePDF closes the
            // document, which the caller needs in order to read the returned stream. Passing true
            // closes the stream together with the writer.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Generate the report.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format, int maxItemCount)
        {
            // ReportTitle, PageFormatType and the attach flags are static members of PDFBase. They
            // are shared with any other code that reads PDFBase and are not limited to this
            // instance.
            PDFBase.ReportTitle = reportTitle;
            _reportItems = reportItems;
            // Sender must be set here, before GenerateReportData, because that method reads the
            // header image URL from it first. A null sender makes that read throw.
            PDFInvoiceHelper20.Sender = sender;
            // MaxItemCount is the line budget per page that the pagination loop uses, not a number
            // of items. One line is taken off it for each record that has a credit reason.
            MaxItemCount = maxItemCount;
            // The format is always Email, whatever the format argument says, so the background is
            // drawn on every invoice page.
            PDFBase.PageFormatType = PDFBase.FormatType.Email;
            // The settings are stored before the document opens, because every page-drawing helper
            // reads them.
            extraSettings = _extraSettings;

            // The document must be opened before any content is written and closed before the
            // stream is read back. Close also writes the PDF trailer.
            PDFDocument.Open();
            // GenerateReportData writes every record and its tickets. Nothing is added after it,
            // so the document can be closed straight away.
            GenerateReportData();
            PDFDocument.Close();

            // Position is reset so callers can read the stream from the start. The empty catch
            // covers a stream that has already been closed by the writer.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            // The caller gets back the same MemoryStream the writer filled, rewound to the start
            // when that was possible.
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Generate the body of the report.
        /// </summary>
        private void GenerateReportData()
        {

            // The header logo is loaded once and reused by each page and ticket. A null image
            // means no logo is drawn.
            hi = TransalateImageUrlToImage(PDFInvoiceHelper20.Sender.ImgHeaderUrl);

            // Restarting at 0 makes the loop walk _reportItems from the first record. An empty
            // list skips the loop, so no page content is written at all.
            CurrentRecord = 0;

            // The starting address position, header message and both attach flags are saved, so
            // that every record begins from them. The branches below change these shared values
            // for certain records and restore them for all others.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            var defaultAttachTickets = PDFBase.AttachTickets;
            var defaultAttachTicketsGlobal = PDFBase.AttachTicketsGlobal;

            // One pass of this loop writes one invoice or credit note. CurrentRecord is static and
            // is read by every helper in this class, so it must only move forward at the end of
            // the loop.
            while (CurrentRecord != _reportItems.Count)
            {
                //Get Header
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                {
                    // A consolidated arrears record gets a left address position and a header
                    // message naming its site. Because the record is not a regular contract
                    // invoice, AddMessageBoxes shows that message in a plain box. Example:
                    // AddressName "Yard 2" gives the message "Consolidated Invoice. Site: Yard 2".
                    extraSettings.AddressPosition = PDFBase.AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }
                else
                {
                    // Every other record gets the saved values back, so a consolidated record's
                    // site message does not carry over into the records after it.
                    extraSettings.AddressPosition = defaultAddressPosition;
                    extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                }

                if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                {
                    AddBackground();
                }

                // AddHeader and AddMessageBoxes draw at fixed positions that assume the labels and
                // box drawn by AddBackground. AddMessageBoxes also adds a blank phrase to the
                // document body.
                AddHeader();
                AddMessageBoxes();

                // Only ContractAdvance records need a change before grouping. All other types keep
                // the product dates as they come.
                switch (_reportItems[CurrentRecord].InvType)
                {
                    // Contract advance lines are all dated with the invoice date, so any date
                    // grouping and sorting below treats them as one day.
                    case PDFBase.InvoiceType.ContractAdvance:
                        foreach (var prod in _reportItems[CurrentRecord].Products)
                        {
                            // Product is a class, so this writes into the record's own product
                            // objects, and the new dates stay on the records passed to
                            // GeneratePDF.
                            prod.Date = _reportItems[CurrentRecord].InvoiceDate;
                        }
                        break;
                }

                // By default the record's own product list is used. The branches below may replace
                // it with a grouped copy.
                _items = _reportItems[CurrentRecord].Products;
                // When trade grouping is set, trade and non-trade items are grouped separately,
                // each by its own setting, and then merged. Items with a null EventTypeId go with
                // the non-trade items.
                if (_reportItems[CurrentRecord].Products.Any() && _reportItems[CurrentRecord].OutputGroupingTrade.HasValue && _reportItems[CurrentRecord].OutputGroupingTrade != 0)
                {
                    // The trade branch builds a new list and leaves the record's Products
                    // untouched. The branch further down writes its grouped list back onto the
                    // record instead.
                    _items = new List<PDFInvoiceItem.Product>();
                    // Event type ids 5, 8, 9, 11 and 13 form the trade set. The two filters are
                    // exact complements, so each product falls into exactly one of the lists.
                    var nonTradeItems = _reportItems[CurrentRecord].Products.Where(p => p.EventTypeId != 5 && p.EventTypeId != 9 && p.EventTypeId != 11 && p.EventTypeId != 8 && p.EventTypeId != 13).ToList();
                    var tradeItems = _reportItems[CurrentRecord].Products.Where(p => p.EventTypeId == 5 || p.EventTypeId == 9 || p.EventTypeId == 11 || p.EventTypeId == 8 || p.EventTypeId == 13).ToList();

                    // Grouped rows are new Product objects holding only the fields set in the
                    // initializers below. Notes is not among them, so the rental-charge test used
                    // in pagination and in AddArrearsRows does not see the notes of the source
                    // lines.
                    if (_reportItems[CurrentRecord].OutputGroupingTrade == 1)
                    {
                        // Grouping 1 merges lines that share product, unit and price across all
                        // dates. The row keeps the first and last dates and shows "n Tickets" in
                        // place of a ticket number when more than one line was merged. Qty, Net
                        // and HaulageSell are summed; every other field comes from the first line
                        // of the group.
                        tradeItems = tradeItems.GroupBy(p => new { p.ProductCode, p.ProductName, p.Unit, p.UnitPrice }).Select(p => new PDFInvoiceItem.Product
                            {
                                Date = p.Min(q => q.Date),
                                LastGroupedTicketDate = p.Max(q => q.Date),
                                TicketNo = p.First().EventItemTypeId == 7 ? "" : p.Count() > 1 ? string.Format("{0} {1}", p.Count(), "Tickets") : p.First().TicketNo,
                                ProductName = p.Key.ProductName,
                                Qty = p.Sum(c => c.Qty),
                                Unit = p.Key.Unit,
                                UnitDesc = p.First().UnitDesc,
                                UnitPrice = p.Key.UnitPrice,
                                Net = p.Sum(c => c.Net),
                                ItemNotes = p.First().ItemNotes,
                                BatchNotes = p.First().BatchNotes,
                                WasteTypeDesc = p.First().WasteTypeDesc,
                                CustomerOrderNo = p.First().CustomerOrderNo,
                                InvoiceNotes = p.First().InvoiceNotes,
                                EventTypeId = p.First().EventTypeId,
                                EventItemTypeId = p.First().EventItemTypeId,
                                ProductCode = p.Key.ProductCode,
                                WasteType = p.First().WasteType,
                                TonnageOverTNS = p.First().TonnageOverTNS,
                                WeighbridgeNetWeight = p.First().WeighbridgeNetWeight,
                                HaulageSell = p.Sum(c => c.HaulageSell)
                            }).ToList();
                    }
                    else if (_reportItems[CurrentRecord].OutputGroupingTrade == 2)
                    {
                        // Grouping 2 groups the same way, but per date, so each day keeps its own
                        // line.
                        tradeItems = tradeItems.GroupBy(p => new { p.ProductCode, p.ProductName, p.Date, p.Unit, p.UnitPrice }).Select(p => new PDFInvoiceItem.Product
                            {
                                Date = p.Key.Date,
                                TicketNo = p.First().EventItemTypeId == 7 ? "" : p.Count() > 1 ? string.Format("{0} {1}", p.Count(), "Tickets") : p.First().TicketNo,
                                ProductName = p.Key.ProductName,
                                Qty = p.Sum(c => c.Qty),
                                Unit = p.Key.Unit,
                                UnitDesc = p.First().UnitDesc,
                                UnitPrice = p.Key.UnitPrice,
                                Net = p.Sum(c => c.Net),
                                ItemNotes = p.First().ItemNotes,
                                BatchNotes = p.First().BatchNotes,
                                WasteTypeDesc = p.First().WasteTypeDesc,
                                CustomerOrderNo = p.First().CustomerOrderNo,
                                InvoiceNotes = p.First().InvoiceNotes,
                                EventTypeId = p.First().EventTypeId,
                                EventItemTypeId = p.First().EventItemTypeId,
                                ProductCode = p.Key.ProductCode,
                                WasteType = p.First().WasteType,
                                TonnageOverTNS = p.First().TonnageOverTNS,
                                WeighbridgeNetWeight = p.First().WeighbridgeNetWeight,
                                HaulageSell = p.Sum(c => c.HaulageSell)
                            }).ToList();
                    }
                    // When the setting is neither 1 nor 2, the trade items are added ungrouped.
                    _items.AddRange(tradeItems);

                    // Non-trade items follow OutputGrouping, the same setting used when no trade
                    // grouping is set. Any value other than 1 or 2, including 3, leaves them
                    // ungrouped here.
                    if (_reportItems[CurrentRecord].OutputGrouping == 1)
                    {
                        // Example for grouping 1: three lines with the same product, unit and
                        // price on days 1, 3 and 5, with Qty 2, 3 and 1 and Net 20, 30 and 10,
                        // become one line. It is dated day 1, has LastGroupedTicketDate day 5,
                        // TicketNo "3 Tickets", Qty 6 and Net 60. If the first line of the group
                        // has EventItemTypeId 7, the ticket text is empty. Lines that differ only
                        // in price stay separate.
                        nonTradeItems = nonTradeItems.GroupBy(p => new { p.ProductCode, p.ProductName, p.Unit, p.UnitPrice }).Select(p => new PDFInvoiceItem.Product
                            {
                                Date = p.Min(q => q.Date),
                                LastGroupedTicketDate = p.Max(q => q.Date),
                                TicketNo = p.First().EventItemTypeId == 7 ? "" : p.Count() > 1 ? string.Format("{0} {1}", p.Count(), "Tickets") : p.First().TicketNo,
                                ProductName = p.Key.ProductName,
                                Qty = p.Sum(c => c.Qty),
                                Unit = p.Key.Unit,
                                UnitDesc = p.First().UnitDesc,
                                UnitPrice = p.Key.UnitPrice,
                                Net = p.Sum(c => c.Net),
                                ItemNotes = p.First().ItemNotes,
                                BatchNotes = p.First().BatchNotes,
                                WasteTypeDesc = p.First().WasteTypeDesc,
                                CustomerOrderNo = p.First().CustomerOrderNo,
                                InvoiceNotes = p.First().InvoiceNotes,
                                EventTypeId = p.First().EventTypeId,
                                EventItemTypeId = p.First().EventItemTypeId,
                                ProductCode = p.Key.ProductCode,
                                WasteType = p.First().WasteType,
                                TonnageOverTNS = p.First().TonnageOverTNS,
                                WeighbridgeNetWeight = p.First().WeighbridgeNetWeight,
                                HaulageSell = p.Sum(c => c.HaulageSell)
                            }).ToList();
                    }
                    else if (_reportItems[CurrentRecord].OutputGrouping == 2)
                    {
                        // Grouping 2 adds Date to the key and does not set LastGroupedTicketDate.
                        // Example: three matching lines on three different days stay three lines,
                        // each keeping its own ticket number. Two matching lines on the same day
                        // with Qty 2 and 3 become one line with Qty 5 and TicketNo "2 Tickets".
                        nonTradeItems = nonTradeItems.GroupBy(p => new { p.ProductCode, p.ProductName, p.Date, p.Unit, p.UnitPrice }).Select(p => new PDFInvoiceItem.Product
                            {
                                Date = p.Key.Date,
                                TicketNo = p.First().EventItemTypeId == 7 ? "" : p.Count() > 1 ? string.Format("{0} {1}", p.Count(), "Tickets") : p.First().TicketNo,
                                ProductName = p.Key.ProductName,
                                Qty = p.Sum(c => c.Qty),
                                Unit = p.Key.Unit,
                                UnitDesc = p.First().UnitDesc,
                                UnitPrice = p.Key.UnitPrice,
                                Net = p.Sum(c => c.Net),
                                ItemNotes = p.First().ItemNotes,
                                BatchNotes = p.First().BatchNotes,
                                WasteTypeDesc = p.First().WasteTypeDesc,
                                CustomerOrderNo = p.First().CustomerOrderNo,
                                InvoiceNotes = p.First().InvoiceNotes,
                                EventTypeId = p.First().EventTypeId,
                                EventItemTypeId = p.First().EventItemTypeId,
                                ProductCode = p.Key.ProductCode,
                                WasteType = p.First().WasteType,
                                TonnageOverTNS = p.First().TonnageOverTNS,
                                WeighbridgeNetWeight = p.First().WeighbridgeNetWeight,
                                HaulageSell = p.Sum(c => c.HaulageSell)
                            }).ToList();
                    }
                    // Trade items are appended first, but the sort below mixes both sets together.
                    // Because OrderBy is stable, the append order only decides ties between lines
                    // with the same date and event type.
                    _items.AddRange(nonTradeItems);

                    // Merged lists are sorted by date and then by event type, so trade and
                    // non-trade lines interleave by day.
                    _items = _items.OrderBy(a => a.Date).ThenBy(a => a.EventTypeId).ToList();
                }
                else if (_reportItems[CurrentRecord].Products.Any() && _reportItems[CurrentRecord].OutputGrouping != 0)
                {
                    // Here the grouped list is written back onto the record, replacing its
                    // Products. Grouping 1 keeps the group order and is not re-sorted.
                    if (_reportItems[CurrentRecord].OutputGrouping == 1)
                    {
                        // This branch runs only when there is no trade grouping, the record has
                        // products and OutputGrouping is not 0. The record's Products list is
                        // replaced by the grouped copy, so the original lines are no longer on the
                        // record after this call. GroupBy keeps each key at the position of its
                        // first line.
                        _reportItems[CurrentRecord].Products = _reportItems[CurrentRecord].Products.GroupBy(p => new { p.ProductCode, p.ProductName, p.Unit, p.UnitPrice }).Select(p => new PDFInvoiceItem.Product
                        {
                            Date = p.Min(q => q.Date),
                            LastGroupedTicketDate = p.Max(q => q.Date),
                            TicketNo = p.First().EventItemTypeId == 7 ? "" : p.Count() > 1 ? string.Format("{0} {1}", p.Count(), "Tickets") : p.First().TicketNo,
                            ProductName = p.Key.ProductName,
                            Qty = p.Sum(c => c.Qty),
                            Unit = p.Key.Unit,
                            UnitDesc = p.First().UnitDesc,
                            UnitPrice = p.Key.UnitPrice,
                            Net = p.Sum(c => c.Net),
                            ItemNotes = p.First().ItemNotes,
                            BatchNotes = p.First().BatchNotes,
                            WasteTypeDesc = p.First().WasteTypeDesc,
                            CustomerOrderNo = p.First().CustomerOrderNo,
                            InvoiceNotes = p.First().InvoiceNotes,
                            EventTypeId = p.First().EventTypeId,
                            EventItemTypeId = p.First().EventItemTypeId,
                            ProductCode = p.Key.ProductCode,
                            WasteType = p.First().WasteType,
                            TonnageOverTNS = p.First().TonnageOverTNS,
                            WeighbridgeNetWeight = p.First().WeighbridgeNetWeight,
                            HaulageSell = p.Sum(c => c.HaulageSell)
                        }).ToList();

                        // _items and the record now point to the same grouped list.
                        _items = _reportItems[CurrentRecord].Products;
                    }
                    else if (_reportItems[CurrentRecord].OutputGrouping == 2)
                    {
                        // This is the same per-day grouping as in the trade branch. Unlike
                        // grouping 1 here, the result is then sorted by date and event type.
                        _reportItems[CurrentRecord].Products = _reportItems[CurrentRecord].Products.GroupBy(p => new { p.ProductCode, p.ProductName, p.Date, p.Unit, p.UnitPrice }).Select(p => new PDFInvoiceItem.Product
                        {
                            Date = p.Key.Date,
                            TicketNo = p.First().EventItemTypeId == 7 ? "" : p.Count() > 1 ? string.Format("{0} {1}", p.Count(), "Tickets") : p.First().TicketNo,
                            ProductName = p.Key.ProductName,
                            Qty = p.Sum(c => c.Qty),
                            Unit = p.Key.Unit,
                            UnitDesc = p.First().UnitDesc,
                            UnitPrice = p.Key.UnitPrice,
                            Net = p.Sum(c => c.Net),
                            ItemNotes = p.First().ItemNotes,
                            BatchNotes = p.First().BatchNotes,
                            WasteTypeDesc = p.First().WasteTypeDesc,
                            CustomerOrderNo = p.First().CustomerOrderNo,
                            InvoiceNotes = p.First().InvoiceNotes,
                            EventTypeId = p.First().EventTypeId,
                            EventItemTypeId = p.First().EventItemTypeId,
                            ProductCode = p.Key.ProductCode,
                            WasteType = p.First().WasteType,
                            TonnageOverTNS = p.First().TonnageOverTNS,
                            WeighbridgeNetWeight = p.First().WeighbridgeNetWeight,
                            HaulageSell = p.Sum(c => c.HaulageSell)
                        }).ToList();

                        _items = _reportItems[CurrentRecord].Products;
                        // OrderBy returns a new list. After this line _items is a sorted copy,
                        // while the record keeps the grouped list in group order.
                        _items = _items.OrderBy(a => a.Date).ThenBy(a => a.EventTypeId).ToList();
                    }
                }
                else
                {
                    // Ungrouped items are sorted by date, then ticket number, then event type. A
                    // grouping value of 3 also lands here and is handled in the row writer and
                    // ticket attachment.
                    _items = _items.OrderBy(a => a.Date).ThenBy(a => a.TicketNo).ThenBy(a => a.EventTypeId).ToList();
                }

                // maxstrLength is the assumed number of characters per printed line of the
                // description column. maxrowLength is the line budget of one page, taken from
                // MaxItemCount.
                int maxstrLength = 70;
                int maxrowLength = MaxItemCount;
                // maxsubrowLengthIndex is the next item to measure. maxsubrowLengthUpperLimit is
                // where the current page's slice starts. Both start at 0 for each record.
                int maxsubrowLengthIndex = 0, maxsubrowLengthUpperLimit = 0;

                //Get the first product code for future reference.
                string currentProduct = _items.Any() ? _items.First().ProductCode : null;

                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
                {
                    // Example: MaxItemCount 20 with a credit reason gives a budget of 19 lines on
                    // every page of this record.
                    maxrowLength--;
                }

                // Grouping 3 replaces per-ticket attachments with one summary of all tickets (see
                // GenerateTickets).
                if (_reportItems[CurrentRecord].OutputGrouping == 3)
                {
                    // AttachTickets and AttachTicketsGlobal are static PDFBase members, so they
                    // are set for each record and restored after the loop. With grouping 3, only
                    // the global flag is set, so the record ends with GenerateTicketSummary
                    // instead of one ticket per transaction.
                    PDFBase.AttachTickets = false;
                    PDFBase.AttachTicketsGlobal = true;
                }
                else
                {
                    PDFBase.AttachTickets = defaultAttachTickets;
                    PDFBase.AttachTicketsGlobal = defaultAttachTicketsGlobal;
                }

                //Work out the number of pages in before we output the data
                while (maxsubrowLengthIndex < _items.Count)
                {
                    // tempIndex counts the estimated printed lines used on this page so far.
                    var tempIndex = 0;
                    // Example with a budget of 10: take a ticketed non-service item with a
                    // 150-character description (3 lines), an order number (1), 80 characters of
                    // invoice notes (ceil(80 / 70 / 2) = 1) and a haulage note (1). It costs 6, so
                    // tempIndex becomes 6. A second item like it is still taken because 6 < 10,
                    // raising the count to 12. The loop then stops with both items on the page.
                    while (maxrowLength > tempIndex)
                    {
                        var isreturn = false;
                        string productName = "", productName2 = "", productName3 = "", orderNo = "", notes = "";
                        // A Notes value containing "Rental charge" (case-sensitive) switches the
                        // line to the service layout, even when its type ids would not.
                        if (_items[maxsubrowLengthIndex].Notes != null && _items[maxsubrowLengthIndex].Notes.Contains("Rental charge"))
                        {
                            isreturn = true;
                        }

                        // This matches the text layout in AddArrearsRows: for service or rental
                        // lines the third line holds Notes or ItemNotes.
                        if (_items[maxsubrowLengthIndex].EventItemTypeId == 7 || _items[maxsubrowLengthIndex].EventTypeId == 12 || isreturn)
                        {
                            // tempTicketNo is the third text line: Notes for item type 7 or rental
                            // lines, otherwise ItemNotes, which is the case for event type 12.
                            string tempTicketNo = "";
                            if (_items[maxsubrowLengthIndex].EventItemTypeId == 7 || isreturn)
                            { tempTicketNo = _items[maxsubrowLengthIndex].Notes; }
                            else { tempTicketNo = _items[maxsubrowLengthIndex].ItemNotes; }

                            // An empty ticket number gives only "unit - product" and the order
                            // number. This case is counted but is not a separate layout in the row
                            // writers.
                            if (string.IsNullOrEmpty(_items[maxsubrowLengthIndex].TicketNo))
                            {
                                productName = string.Format("{0} - {1}", _items[maxsubrowLengthIndex].UnitDesc, _items[maxsubrowLengthIndex].ProductName);
                                productName2 = string.IsNullOrEmpty(_items[maxsubrowLengthIndex].CustomerOrderNo) ? "" : "Order No - " + _items[maxsubrowLengthIndex].CustomerOrderNo;
                            }
                            else if (!_items[maxsubrowLengthIndex].TicketNo.Contains("Tickets"))
                            {
                                // A single ticket number gets a "Ticket: " prefix. For example,
                                // TicketNo "T1" with unit U, product P and waste type W gives
                                // "Ticket: T1, U - P - W". Item type 7 drops the ticket part and
                                // gives "U - P - W".
                                productName = string.Format("{0}{1} - {2} - {3}", _items[maxsubrowLengthIndex].EventItemTypeId == 7 ? "" : "Ticket: " + _items[maxsubrowLengthIndex].TicketNo + ", ", _items[maxsubrowLengthIndex].UnitDesc, _items[maxsubrowLengthIndex].ProductName, _items[maxsubrowLengthIndex].WasteTypeDesc);
                                productName2 = string.IsNullOrEmpty(_items[maxsubrowLengthIndex].CustomerOrderNo) ? "" : "Order No - " + _items[maxsubrowLengthIndex].CustomerOrderNo;
                                productName3 = tempTicketNo;
                                orderNo = _items[maxsubrowLengthIndex].InvoiceNotes;
                            }
                            else
                            {
                                // A grouped line whose TicketNo holds the count text is shown
                                // without the prefix, for example "3 Tickets, U - P - W".
                                productName = string.Format("{0}{1} - {2} - {3}", _items[maxsubrowLengthIndex].EventItemTypeId == 7 ? "" : _items[maxsubrowLengthIndex].TicketNo + ", ", _items[maxsubrowLengthIndex].UnitDesc, _items[maxsubrowLengthIndex].ProductName, _items[maxsubrowLengthIndex].WasteTypeDesc);
                                productName2 = string.IsNullOrEmpty(_items[maxsubrowLengthIndex].CustomerOrderNo) ? "" : "Order No - " + _items[maxsubrowLengthIndex].CustomerOrderNo;
                                productName3 = tempTicketNo;
                                orderNo = _items[maxsubrowLengthIndex].InvoiceNotes;
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(_items[maxsubrowLengthIndex].TicketNo))
                            {
                                productName = string.Format("{0} - {1}", _items[maxsubrowLengthIndex].UnitDesc, _items[maxsubrowLengthIndex].ProductName);
                                productName2 = string.IsNullOrEmpty(_items[maxsubrowLengthIndex].CustomerOrderNo) ? "" : "Order No - " + _items[maxsubrowLengthIndex].CustomerOrderNo;
                            }
                            else if (!_items[maxsubrowLengthIndex].TicketNo.Contains("Tickets"))
                            {
                                // Pay-by-weight items use the configured description template
                                // instead of the standard text, and they get no haulage note.
                                if (_items[maxsubrowLengthIndex].EventTypeId == 10 && !string.IsNullOrEmpty(extraSettings.ProductDescriptionTradePayByWeight))
                                {
                                    // The template text is measured like any other description. No
                                    // haulage note is counted for it.
                                    productName = PDFInvoiceBase.ExtraSettings.ReplaceProductDetailsString(_items[maxsubrowLengthIndex], extraSettings.ProductDescriptionTradePayByWeight);
                                    productName2 = string.IsNullOrEmpty(_items[maxsubrowLengthIndex].CustomerOrderNo) ? "" : "Order No - " + _items[maxsubrowLengthIndex].CustomerOrderNo;
                                    orderNo = _items[maxsubrowLengthIndex].InvoiceNotes;
                                }
                                else
                                {
                                    productName = string.Format("{0}{1} - {2} - {3}", _items[maxsubrowLengthIndex].EventItemTypeId == 7 ? "" : "Ticket: " + _items[maxsubrowLengthIndex].TicketNo + ", ", _items[maxsubrowLengthIndex].UnitDesc, _items[maxsubrowLengthIndex].ProductName, _items[maxsubrowLengthIndex].WasteTypeDesc);
                                    productName2 = string.IsNullOrEmpty(_items[maxsubrowLengthIndex].CustomerOrderNo) ? "" : "Order No - " + _items[maxsubrowLengthIndex].CustomerOrderNo;
                                    orderNo = _items[maxsubrowLengthIndex].InvoiceNotes;
                                    // The haulage note takes its own line only when HaulageSell is
                                    // positive.
                                    if (_items[maxsubrowLengthIndex].HaulageSell > 0)
                                    {
                                        // The haulage note always costs one line, whatever its
                                        // length, because only its presence is counted below.
                                        notes = string.Format("    Price includes a haulage charge of {0:C}", _items[maxsubrowLengthIndex].HaulageSell);
                                    }
                                }
                            }
                            else
                            {
                                productName = string.Format("{0}{1} - {2} - {3}", _items[maxsubrowLengthIndex].EventItemTypeId == 7 ? "" : _items[maxsubrowLengthIndex].TicketNo + ", ", _items[maxsubrowLengthIndex].UnitDesc, _items[maxsubrowLengthIndex].ProductName, _items[maxsubrowLengthIndex].WasteTypeDesc);
                                productName2 = string.IsNullOrEmpty(_items[maxsubrowLengthIndex].CustomerOrderNo) ? "" : "Order No - " + _items[maxsubrowLengthIndex].CustomerOrderNo;
                                orderNo = _items[maxsubrowLengthIndex].InvoiceNotes;
                                if (_items[maxsubrowLengthIndex].HaulageSell > 0)
                                {
                                    notes = string.Format("    Price includes a haulage charge of {0:C}", _items[maxsubrowLengthIndex].HaulageSell);
                                }
                            }
                        }

                        // A text longer than maxstrLength counts as ceil(length / 70) lines, any
                        // other non-empty text as one. Example: a 150-character description costs
                        // ceil(150 / 70) = 3 lines.
                        if (!string.IsNullOrEmpty(productName) && productName.Length > maxstrLength)
                        { tempIndex = tempIndex + ((int)Math.Ceiling(productName.Length / (double)maxstrLength)); }
                        else if (!string.IsNullOrEmpty(productName)) { tempIndex++; }

                        // The order number line is measured the same way, including its prefix. A
                        // 60-character customer order number makes a 71-character line and costs
                        // ceil(71 / 70) = 2 lines.
                        if (!string.IsNullOrEmpty(productName2) && productName2.Length > maxstrLength)
                        { tempIndex = tempIndex + ((int)Math.Ceiling(productName2.Length / (double)maxstrLength)); }
                        else if (!string.IsNullOrEmpty(productName2)) { tempIndex++; }

                        // Only service and rental lines set productName3, so only they can add
                        // this third line to the count.
                        if (!string.IsNullOrEmpty(productName3) && productName3.Length > maxstrLength)
                        { tempIndex = tempIndex + ((int)Math.Ceiling(productName3.Length / (double)maxstrLength)); }
                        else if (!string.IsNullOrEmpty(productName3))  { tempIndex++; }

                        // Invoice notes longer than 70 characters cost only half as many lines as
                        // other text. Example: 150 characters gives ceil(150 / 70 / 2) =
                        // ceil(1.07) = 2.
                        if (!string.IsNullOrEmpty(orderNo) && orderNo.Length > maxstrLength) 
                        { tempIndex = tempIndex + ((int)Math.Ceiling(orderNo.Length / (double)maxstrLength / 2d)); }
                        else if (!string.IsNullOrEmpty(orderNo)) { tempIndex++; }

                        if (!string.IsNullOrEmpty(notes)) { tempIndex++; }
                        // With no order number line but a third line present, one extra line is
                        // counted for the empty line the row writers still print between them.
                        if (string.IsNullOrEmpty(productName2) && !string.IsNullOrEmpty(productName3)) { tempIndex++; }
                        // An item is always taken once it has been measured, however high the
                        // count gets. So with a positive budget, every page holds at least one
                        // item.
                        maxsubrowLengthIndex++;

                        // The item that goes over the budget is still placed on this page, because
                        // the budget is only checked before each item. A page can therefore run a
                        // few lines past maxrowLength.
                        if (maxsubrowLengthIndex == _items.Count)
                        {
                            break;
                        }
                    }

                    // Rows are written from the end of the previous page
                    // (maxsubrowLengthUpperLimit) up to, but not including, maxsubrowLengthIndex.
                    AddDataRows(maxsubrowLengthUpperLimit, maxsubrowLengthIndex);
                    // The next page's slice starts where this one ended, so each item is written
                    // exactly once across the pages of a record.
                    maxsubrowLengthUpperLimit = maxsubrowLengthIndex;

                    // Totals are printed only on the last page of a record. Earlier pages get no
                    // footer text.
                    AddFooter(maxsubrowLengthIndex == _items.Count);

                    // A continuation page must have its background, header and message boxes drawn
                    // again, because these are placed directly on the page content and are not
                    // carried to new pages.
                    if (maxsubrowLengthIndex < _items.Count)
                    {
                        // A break is added here only when more rows are left. The NewPage after
                        // this loop closes the record's last page.
                        PDFDocument.NewPage();

                        if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                        {
                            AddBackground();
                        }

                        AddHeader();
                        AddMessageBoxes();
                    }
                }                

                // Each record always ends on a fresh page, so the next record or its tickets never
                // share a page with these rows.
                PDFDocument.NewPage();
                // Tickets are added after the record's own pages and before CurrentRecord moves
                // on, because AddTickets reads the ticket data of the current record.
                if (PDFBase.AttachTickets || PDFBase.AttachTicketsGlobal) { AddTickets(); }
                CurrentRecord++;
            }

            // The attach flags are restored once all records are written. The address position and
            // header message keep the values the last record set.
            PDFBase.AttachTickets = defaultAttachTickets;
            PDFBase.AttachTicketsGlobal = defaultAttachTicketsGlobal;

        }

        /// <summary>
        /// Add background and other things.
        /// </summary>
        private void AddBackground()
        {
            // Draws the fixed parts of an invoice page: logo, the letterhead lines on the right,
            // title and number, field labels, the item box, the tagline and the registration line.
            // All of it goes to the direct content at absolute coordinates, so the document
            // margins do not affect it and it has to be drawn again on every page.
            var cb = pdfWrite.DirectContent;

            if (hi != null)
            {
                // Logo
                hi.SetAbsolutePosition(20, 750);
                // ScaleToFit keeps the logo's aspect ratio within 250 by 300 points. The absolute
                // position is its lower-left corner, so a tall logo grows upwards from y = 750.
                hi.ScaleToFit(250f, 300f);

                cb.AddImage(hi);
            }
            // SetSimpleColumn takes the phrase, the lower-left and upper-right corners, the
            // leading and the alignment. The contact lines sit in 10-point bands, right-aligned
            // between x = 350 and 570, with the bold name band on top from y = 810 to 820.
            ColumnText ct = new ColumnText(cb);

            var p5 = new Phrase("1 Example Court, Example Road", FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p5, 350, 798, 570, 808, 9, Element.ALIGN_RIGHT);
            ct.Go();

            var p6 = new Phrase("Sampletown, Countyshire AB1 2CD", FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p6, 350, 785, 570, 795, 9, Element.ALIGN_RIGHT);
            ct.Go();

            var p7 = new Phrase("Tel: 01000 000000 Fax: 01000 000001", FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p7, 350, 764, 570, 774, 9, Element.ALIGN_RIGHT);
            ct.Go();

            var p8 = new Phrase("accounts@northfield-haulage.example", FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p8, 350, 752, 570, 762, 9, Element.ALIGN_RIGHT);
            ct.Go();

            var p9 = new Phrase("www.northfield-haulage.example", FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p9, 350, 740, 570, 750, 9, Element.ALIGN_RIGHT);
            ct.Go();

            var hea = new Phrase("Northfield Haulage Limited", FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(hea, 350, 810, 570, 820, 9, Element.ALIGN_RIGHT);
            ct.Go();


            ct = new ColumnText(cb);
            // The credit flag picks both the title and the number label. A credit note reads
            // "CREDIT NOTE", with "Credit Note No: " followed by InvoiceId.
            var p = new Phrase(_reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : "SALES INVOICE", FontFactory.GetFont(FontFactory.HELVETICA, 14, iTextSharp.text.Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(p, 20, 700, 200, 720, 12, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            p = new Phrase((_reportItems[CurrentRecord].CreditNote ? "Credit Note No: " : "Invoice No: ") + _reportItems[CurrentRecord].InvoiceId.ToString(), FontFactory.GetFont(FontFactory.HELVETICA, 14, iTextSharp.text.Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(p, 400, 700, 575, 720, 12, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            // The labels at x = 300 line up with the values AddHeader draws at x = 380 in the same
            // bands: invoice date at y = 610, order number at 600 and contract number at 590.
            // "Site:" stands to the left of the delivery address column, and the customer number
            // label at x = 30 pairs with its value at x = 100.
            p = new Phrase("Site:", FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p, 300, 680, 400, 690, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            p = new Phrase("Invoice Date:", FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p, 300, 610, 400, 620, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            p = new Phrase("Order No:", FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p, 300, 600, 400, 610, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            p = new Phrase("Agreeement No:", FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p, 300, 590, 400, 600, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            p = new Phrase("Customer Number:", FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p, 30, 590, 400, 600, 10, Element.ALIGN_LEFT);
            ct.Go();

            // The state is saved and restored so that the line width and stroke colour do not
            // carry over into later drawing.
            cb.SaveState();
            cb.SetLineWidth(0.3f);
            cb.SetColorStroke(BaseColor.BLACK);
            // Box outline: the outer frame runs from y = 200 to y = 695. The column dividers at x
            // = 80, 380, 435 and 505 match the table widths 60/295/60/70/70 starting at x = 20.
            // The line at y = 585 is where the item table begins.
            cb.MoveTo(19, 200);
            cb.LineTo(575, 200);
            cb.LineTo(575, 695);
            cb.LineTo(20, 696);
            cb.LineTo(20, 200);
            cb.MoveTo(295, 585);
            cb.LineTo(295, 695);
            cb.MoveTo(80, 585);
            cb.LineTo(80, 200);
            cb.MoveTo(380, 585);
            cb.LineTo(380, 200);
            cb.MoveTo(435, 585);
            cb.LineTo(435, 200);
            cb.MoveTo(505, 585);
            cb.LineTo(505, 200);
            // The band between y = 585 and y = 570 holds the column header row of the item table.
            // The line at y = 120 marks the top of the totals and footer area.
            cb.MoveTo(20, 585);
            cb.LineTo(575, 585);
            cb.MoveTo(20, 570);
            cb.LineTo(575, 570);
            cb.MoveTo(20, 120);
            cb.LineTo(575, 120);
            cb.Stroke();
            cb.RestoreState();

            ct = new ColumnText(cb);
            // The tagline uses the class's green bold font and is centred across the page between
            // y = 35 and 45.
            var phrase = new Phrase("PLANT HIRE      •      SKIP HIRE      •      DEMOLITION      •      RECYCLING", TableDataFontBoldLargerGreen);

            ct.SetSimpleColumn(phrase, 30, 35, 575, 45, 10, Element.ALIGN_CENTER);
            ct.Go();

            ct = new ColumnText(cb);
            // The registration line is one phrase, padded with spaces so its three parts spread
            // across the 555-point width. Because it is centred, a longer part shifts the others.
            var p1 = new Phrase("VAT Registration No. 000 0000 00" +
                               "                                            Directors: A. Director, B. Director" +
                               "                                     Company Registration No. 0000000"
                               , FontFactory.GetFont(FontFactory.HELVETICA, 7, iTextSharp.text.Font.NORMAL, BaseColor.DARK_GRAY));
            ct.SetSimpleColumn(p1, 20, 20, 575, 30, 10, Element.ALIGN_CENTER);
            ct.Go();
        }
        
        /// <summary>
        /// Add any and all message boxes which can appear on the invoice.
        /// </summary>
        private void AddMessageBoxes()
        {
            // Which boxes appear: a regular contract invoice that is not a credit note gets the
            // services box. Any other record gets a plain box only when a header message is set. A
            // run message is added in either case when it is present. All boxes sit between the
            // bottom of the item box at y = 200 and the footer line at y = 120.
            var cb = pdfWrite.DirectContent;

            //Do not add the following information if it's a credit note
            if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.ContractRegular && !_reportItems[CurrentRecord].CreditNote)
            {
                //Above Table
                var MessageBox1 = PDFBase.CreateTable(new float[1], 5, 0, "none");
                // WriteSelectedRows needs a total width, which SetTotalWidth sets here to 290
                // points.
                MessageBox1.SetTotalWidth(new[] { 290f });
                var MessageBox1Cell = new PdfPCell
                {
                    BorderWidth = 0
                };
                var MessageBox1TableInner = PDFBase.CreateTable(new float[2], 3, 0, "none");
                // The inner table splits the 290 points into a 100-point label column and a
                // 190-point value column.
                MessageBox1TableInner.SetTotalWidth(new[] { 100f, 190f });
                MessageBox1TableInner.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                MessageBox1TableInner.AddCell(new Phrase("Charges for services to:", TableContentFontBold));
                MessageBox1TableInner.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, TableContentFont));
                MessageBox1TableInner.AddCell(new Phrase("For the period from:", TableContentFontBold));
                // The period uses ToShortDateString, so its format follows the current culture,
                // unlike the fixed dd-MM-yyyy invoice date in AddHeader.
                MessageBox1TableInner.AddCell(new Phrase(string.Format("{0} to {1}", _reportItems[CurrentRecord].FromDate.ToShortDateString(), _reportItems[CurrentRecord].ToDate.ToShortDateString()), TableContentFont));

                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    // The header message spans both inner columns. For a regular contract invoice
                    // it appears inside the services box in green bold 10-point text, not in a box
                    // of its own.
                    var MessageBox1cell3 = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.BOLD, BaseColor.GREEN)))
                    {
                        Colspan = 2
                    };
                    MessageBox1TableInner.AddCell(MessageBox1cell3);
                }

                MessageBox1Cell.AddElement(MessageBox1TableInner);
                MessageBox1.AddCell(MessageBox1Cell);

                // The message boxes share one position (x = 25, y = 175). A run message is drawn
                // on top of any header message box.
                MessageBox1.WriteSelectedRows(0, 3, 25, 175, cb);
            }
            else if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                var MessageBox1 = PDFBase.CreateTable(new float[1], 5, 0, "none");
                MessageBox1.SetTotalWidth(new[] { 290f });

                var MessageBox1Cell1 = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, TableContentFont))
                {
                    BorderWidth = 0,
                    Padding = 5
                };
                MessageBox1.AddCell(MessageBox1Cell1);

                // Rows 0 to 3 are requested, but the table has only one row, so that one row is
                // written.
                MessageBox1.WriteSelectedRows(0, 3, 25, 175, cb);
            }

            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                var MessageBox2 = PDFBase.CreateTable(new float[1], 5, 0, "none");
                MessageBox2.SetTotalWidth(new[] { 290f });
                var MessageBox2Cell = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, TableContentFont))
                {
                    BorderWidth = 0,
                    Padding = 5
                };

                MessageBox2.AddCell(MessageBox2Cell);

                MessageBox2.WriteSelectedRows(0, 3, 25, 175, cb);
            }

            // A blank phrase gives the document body content on the page. The rest of the page is
            // drawn directly on the page content, outside the normal text flow.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8f, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Add the header to the page.
        /// </summary>
        private void AddHeader()
        {
            // Fills in the header values: the invoice and delivery addresses in upper case, then
            // the invoice date, order number, contract number and account number beside the labels
            // drawn by AddBackground. Both addresses must be non-null, because their parts are
            // read without a null check.
            var cb = pdfWrite.DirectContent;

            // Invoice Address
            var ct = new ColumnText(cb);
            var linesAppend = new List<string>();
            var iAddress = _reportItems[CurrentRecord].InvoiceAddress;

            // A part is added only when it is not empty. Example: a name, Address1 and a postcode
            // with all other parts empty give three lines, NAME, ADDRESS1 and POSTCODE.
            if (!string.IsNullOrEmpty(iAddress.Name)) 
                linesAppend.Add(iAddress.Name);
            if (!string.IsNullOrEmpty(iAddress.Address1)) 
                linesAppend.Add(iAddress.Address1);
            if (!string.IsNullOrEmpty(iAddress.Address2)) 
                linesAppend.Add(iAddress.Address2);
            if (!string.IsNullOrEmpty(iAddress.Address3)) 
                linesAppend.Add(iAddress.Address3);
            if (!string.IsNullOrEmpty(iAddress.Address4)) 
                linesAppend.Add(iAddress.Address4);
            if (!string.IsNullOrEmpty(iAddress.Address5))
            {
                linesAppend.Add(iAddress.Address5);
            }
            if (!string.IsNullOrEmpty(iAddress.Postcode))
            {
                linesAppend.Add(iAddress.Postcode);
            }
            // Lines are joined with "\r" so that ColumnText breaks them. Empty parts are skipped,
            // so there are no blank lines.
            var invoiceAddress = string.Join("\r", linesAppend.ToArray());


            ct = new ColumnText(cb);
            var p9 = new Phrase(invoiceAddress.ToUpper(), TableContentFontLarger);
            // The invoice address column runs from x = 40 to 400 and from y = 575 up to 690 with
            // 10-point leading, which holds about 11 lines. Lines that do not fit the rectangle
            // are not drawn, because the result of Go is not checked.
            ct.SetSimpleColumn(p9, 40, 575, 400, 690, 10, Element.ALIGN_LEFT);
            ct.Go();

            // Delivery Address
            var linesAppend1 = new List<string>();
            var iAddress1 = _reportItems[CurrentRecord].DeliveryAddress;

            if (!string.IsNullOrEmpty(iAddress1.Name)) 
                linesAppend1.Add(iAddress1.Name);
            if (!string.IsNullOrEmpty(iAddress1.Address1)) 
                linesAppend1.Add(iAddress1.Address1);
            if (!string.IsNullOrEmpty(iAddress1.Address2)) 
                linesAppend1.Add(iAddress1.Address2);
            if (!string.IsNullOrEmpty(iAddress1.Address3)) 
                linesAppend1.Add(iAddress1.Address3);
            if (!string.IsNullOrEmpty(iAddress1.Address4)) 
                linesAppend1.Add(iAddress1.Address4);
            if (!string.IsNullOrEmpty(iAddress1.Address5))
            {
                linesAppend1.Add(iAddress1.Address5);
            }
            if (!string.IsNullOrEmpty(iAddress1.Postcode))
            {
                linesAppend1.Add(iAddress1.Postcode);
            }
            var invoiceDeliveryAddress1 = string.Join("\r", linesAppend1.ToArray());

            ct = new ColumnText(cb);
            var p10 = new Phrase(invoiceDeliveryAddress1.ToUpper(), TableContentFontLarger);
            // The delivery address column starts at x = 380, to the right of the "Site:" label.
            ct.SetSimpleColumn(p10, 380, 575, 550, 690, 10, Element.ALIGN_LEFT);
            ct.Go();

            //Date
            ct = new ColumnText(cb);
            // The invoice date uses the fixed dd-MM-yyyy pattern, so it prints the same under any
            // culture.
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFontLarger),
                380, 610, 590, 620, 10, Element.ALIGN_LEFT);
            ct.Go();
            
            //Order No
            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].OrderNo, TableDataFontLarger),
                380, 600, 590, 610, 10, Element.ALIGN_LEFT);
            ct.Go();

            //Contract No
            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].ContractNo, TableDataFontLarger),
                380, 590, 590, 600, 10, Element.ALIGN_LEFT);
            ct.Go();

            //Customer No
            ct = new ColumnText(cb);
            // A null account number prints as blank.
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].AccountNo !=null ? _reportItems[CurrentRecord].AccountNo.ToUpper() : "", TableDataFontLarger),
                100, 590, 280, 600, 10, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Add the actual data rows.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            // Sends one page's slice [from, to) of _items to a row writer. The credit flag is
            // tested first, so a credit note of any invoice type uses AddCreditNoteRows. Otherwise
            // only ContractAdvance and Arrears are handled, and any other invoice type writes no
            // rows here.
            if (_reportItems[CurrentRecord].CreditNote)
            {
                //Credit note
                AddCreditNoteRows(from, to);
            }
            else
            {
                var cb = pdfWrite.DirectContent;

                switch (_reportItems[CurrentRecord].InvType)
                {
                    case PDFBase.InvoiceType.ContractAdvance:
                        AddContractAdvanceRows(from, to);

                        break;
                    case PDFBase.InvoiceType.Arrears:
                        // Within arrears, ItemGroupType 'C' selects the consolidated layout, which
                        // shows no ticket numbers or notes.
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
        /// Prepares the data and starts generating the pdf.
        /// </summary>
        private void AddTickets()
        {
            // Passes the current record's transaction list and its flat list of ticket items.
            // GenerateTickets uses the first for per-ticket pages and the second for the summary.
            GenerateTickets(_reportItems[CurrentRecord].TicketDetails, _reportItems[CurrentRecord].TicketsItems);
        }

        /// <summary>
        /// Generates the attach tickets or summary.
        /// </summary>
        private void GenerateTickets(List<FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut> data, List<TransactionSkipReportHelper.TransactionItemOut> ticketItems)
        {
            // Index of the transaction being written. In per-ticket mode each transaction gets its
            // ticket and then its images. Otherwise only the item list is used, for one summary.
            int maxsubrowLengthIndex = 0;
            // This is true only when AttachTickets is set. A record that reaches here with just
            // AttachTicketsGlobal, such as any grouping 3 record, gets the summary.
            if (PDFBase.AttachTickets)
            {
                // Each transaction gets its own ticket according to its event type. Other event
                // types only add their images.
                while (maxsubrowLengthIndex != data.Count)
                {
                    //Waste Transaction
                    if (data[maxsubrowLengthIndex].EventTypeId == 3)
                    {
                        GenerateSkipTicket(data[maxsubrowLengthIndex]);
                    }
                    //Recycling Transaction
                    else if (data[maxsubrowLengthIndex].EventTypeId == 4)
                    {
                        GenerateMaterialTicket(data[maxsubrowLengthIndex]);


                    }
                    else if (data[maxsubrowLengthIndex].EventTypeId == 1)
                    {
                        GenerateSingleChargeTicket(data[maxsubrowLengthIndex]);

                    }
                    else if (data[maxsubrowLengthIndex].EventTypeId == 6)
                    {
                        // Only external supplier transactions of this type get a weighbridge
                        // ticket.
                        if (data[maxsubrowLengthIndex].ExternalSupplier)
                        {
                            // The weighbridge ticket adds no page break of its own, so one is
                            // added after it here.
                            GenerateTonnageTicket(data[maxsubrowLengthIndex].WeighbridgeTicket);
                            PDFDocument.NewPage();
                        }

                    }

                    // A new one-column table is made for each transaction. It is added to the
                    // document only when the transaction has an image list.
                    var tbl = PDFBase.CreateTable(new float[] { 100 }, 10, 0, "none");

                    // Attached images are put in a one-column table and start a new page.
                    if (data[maxsubrowLengthIndex].AssociatedImages != null)
                    {
                        foreach (System.Drawing.Image item in data[maxsubrowLengthIndex].AssociatedImages)
                        {
                            // Each image becomes its own row. The foreach casts each entry to
                            // System.Drawing.Image, so an entry of another type throws.
                            tbl.AddCell(iTextSharp.text.Image.GetInstance(item, BaseColor.RED));
                        }
                        PDFDocument.Add(tbl);
                        // The images end with a page break, so the next transaction's ticket
                        // starts on a new page.
                        PDFDocument.NewPage();
                    }

                    maxsubrowLengthIndex++;


                }
            }
            else
            {

                GenerateTicketSummary(ticketItems);
            }
        }

        private void GenerateTonnageTicket(FenbeNia.WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {
            // Failures here are caught and ignored, so the invoice still completes without this
            // ticket.
            try
            {
                // Lays out a weighbridge ticket in four blocks separated by blank paragraphs: a
                // row of four identity cells, the two address cells, one row per weighed item, and
                // the signature pair. This content flows through the document body under the
                // letterhead, so a long item list continues onto new pages by itself.
                AddTicketGenericHeader();
                PDFDocument.Add(new Paragraph(" "));

                // CreateTable gets the relative widths and SetWidths repeats them, so the four
                // cells share the width equally.
                var tblTicket = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tblTicket.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                tblTicket.DefaultCell.BorderWidth = 0.5f;
                tblTicket.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                // Four cells fill the single row exactly, so no CompleteRow call is needed.
                tblTicket.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                tblTicket.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                tblTicket.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                tblTicket.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));




                PDFDocument.Add(tblTicket);

                // Add space


                PDFDocument.Add(new Paragraph(" "));

                var tblAddress = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                tblAddress.SetWidths(new float[] { 50f, 50f });
                tblAddress.DefaultCell.BorderWidth = 0.5f;
                tblAddress.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;


                tblAddress.AddCell(new Phrase(string.Format("Account Address:"), TableDataFontBold));
                tblAddress.AddCell(new Phrase(string.Format("Delivery Address:"), TableDataFontBold));

                // Empty address parts are skipped and each kept part ends with a line break, so no
                // blank lines appear between parts.
                tblAddress.AddCell(new Phrase(string.Format(
                    ((!string.IsNullOrEmpty(ticket.AccountName)) ? ticket.AccountName + "\n" : "") +
                    ((!string.IsNullOrEmpty(ticket.AccountAddressLine1)) ? ticket.AccountAddressLine1 + "\n" : "") +
                    ((!string.IsNullOrEmpty(ticket.AccountAddressLine2)) ? ticket.AccountAddressLine2 + "\n" : "") +
                    ((!string.IsNullOrEmpty(ticket.AccountAddressLine3)) ? ticket.AccountAddressLine3 + "\n" : "") +
                      ((!string.IsNullOrEmpty(ticket.AccountAddressPostcode)) ? ticket.AccountAddressPostcode + "\n" : "")
                    ), TableDataFont));

                tblAddress.AddCell(new Phrase(string.Format(
                                     ((!string.IsNullOrEmpty(ticket.DeliveryAddressName)) ? ticket.DeliveryAddressName + "\n" : "") +
                                     ((!string.IsNullOrEmpty(ticket.DeliveryAddressLine1)) ? ticket.DeliveryAddressLine1 + "\n" : "") +
                                     ((!string.IsNullOrEmpty(ticket.DeliveryAddressLine2)) ? ticket.DeliveryAddressLine2 + "\n" : "") +
                                     ((!string.IsNullOrEmpty(ticket.DeliveryAddressLine3)) ? ticket.DeliveryAddressLine3 + "\n" : "") +
                                       ((!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode)) ? ticket.DeliveryAddressPostcode + "\n" : "")
                                     ), TableDataFont));

                PDFDocument.Add(tblAddress);

                // Add space



                PDFDocument.Add(new Paragraph(" "));

                // Nine equal columns, one per heading. Each item adds exactly nine cells, so every
                // item forms one complete row.
                var tblDetail = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f }, 4, 0, "none");

                tblDetail.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f });
                var fonth = TableDataFontBold;
                tblDetail.DefaultCell.BorderWidth = 0.5f;
                tblDetail.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                tblDetail.AddCell(new Paragraph("Product", fonth));
                tblDetail.AddCell(new Paragraph("Unit", fonth));
                tblDetail.AddCell(new Paragraph("Container", fonth));
                tblDetail.AddCell(new Paragraph("Qty", fonth));
                tblDetail.AddCell(new Paragraph("Tare", fonth));
                tblDetail.AddCell(new Paragraph("Gross", fonth));
                tblDetail.AddCell(new Paragraph("Nett", fonth));
                tblDetail.AddCell(new Paragraph("PPU", fonth));
                tblDetail.AddCell(new Paragraph("Nett Total", fonth));

                var font1 = FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);

                foreach (var item in ticket.Items)
                {
                    tblDetail.AddCell(new Paragraph(item.Product, font1));
                    tblDetail.AddCell(new Paragraph(item.Unit, font1));
                    tblDetail.AddCell(new Paragraph(item.Container, font1));
                    // Quantities and weights go through ToString, so their formatting follows the
                    // current culture. PPU and Net are passed in as they are.
                    tblDetail.AddCell(new Paragraph(item.Qty.ToString(), font1));
                    tblDetail.AddCell(new Paragraph(item.WeightTare.ToString(), font1));
                    tblDetail.AddCell(new Paragraph(item.WeightGross.ToString(), font1));
                    tblDetail.AddCell(new Paragraph(item.WeightNett.ToString(), font1));
                    tblDetail.AddCell(new Paragraph(item.PPU, font1));
                    tblDetail.AddCell(new Paragraph(item.Net, font1));
                }



                PDFDocument.Add(tblDetail);


                // Add space


                PDFDocument.Add(new Paragraph(" "));

                var tblSignature = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                tblSignature.SetWidths(new float[] { 50f, 50f });


                // The labels form the first row, and the two signature cells below them form the
                // second.
                tblSignature.AddCell(new Phrase(string.Format("Operator Signature: "), TableDataFont));
                tblSignature.AddCell(new Phrase(string.Format("Driver Signature: "), TableDataFont));

                // The fixed height is set after the label row, so it applies only to the signature
                // cells.
                tblSignature.DefaultCell.FixedHeight = 100;

                // Convert into 32 bit per pixel format
                if (ticket.OperatorSignature != null)
                {
                    System.Drawing.Image img = ticket.OperatorSignature;
                    // The signature is redrawn as a new Bitmap, cloned to 32 bits per pixel and
                    // embedded through a GIF encoding. Both bitmaps are disposed after the iText
                    // image is created.
                    Bitmap oldb = new Bitmap(img);
                    Bitmap newb = oldb.Clone(new System.Drawing.Rectangle(0, 0, oldb.Width, oldb.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    tblSignature.AddCell(iTextSharp.text.Image.GetInstance(newb, System.Drawing.Imaging.ImageFormat.Gif));

                    oldb.Dispose();
                    newb.Dispose();
                }
                else
                {
                    // An empty phrase keeps the cell count the same when a signature is missing,
                    // so the row still completes.
                    tblSignature.AddCell(new Phrase(string.Format(""), FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                }

                // Convert into 32 bit per pixel format
                if (ticket.DriverSignature != null)
                {
                    System.Drawing.Image img = ticket.DriverSignature;
                    Bitmap oldb = new Bitmap(img);
                    Bitmap newb = oldb.Clone(new System.Drawing.Rectangle(0, 0, oldb.Width, oldb.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    tblSignature.AddCell(iTextSharp.text.Image.GetInstance(newb, System.Drawing.Imaging.ImageFormat.Gif));

                    oldb.Dispose();
                    newb.Dispose();
                }
                else
                {
                    tblSignature.AddCell(new Phrase(string.Format(""), FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(tblSignature);
            }
            catch (Exception ex)
            {
                // The exception message is read and then discarded. Whatever part of the ticket
                // was already added stays in the document. No page break is added here; both
                // callers add one after this method returns.
                string test = ex.Message;
            }

        }

        private void GenerateMaterialTicket(FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                // Lays out a material ticket: a status table of three or four rows, the two
                // addresses, one row per transaction item and two pairs of signatures, then a page
                // break. Exceptions are rethrown, so a failure here stops the whole GeneratePDF
                // call, while the other ticket writers carry on.
                AddTicketGenericHeader();

                var font = TableDataFont;
                var fonth = TableDataFontBold;

                PDFDocument.Add(new Paragraph(" "));

                var tblTicket = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tblTicket.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                tblTicket.DefaultCell.BorderWidth = 0.5f;
                tblTicket.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                tblTicket.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, fonth));
                tblTicket.AddCell(new Phrase("Order No: " + ticket.OrderNo, fonth));
                tblTicket.AddCell(new Phrase("Date: " + ticket.Date, fonth));
                tblTicket.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), fonth));

                // Line 2

                tblTicket.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // ParkingTicket is a string parsed with Convert.ToBoolean, which accepts only True
                // or False in any letter case. Any other text throws, and the catch below rethrows
                // it. An empty value prints "No".
                tblTicket.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? (Convert.ToBoolean(ticket.ParkingTicket)) ? "Yes" : "No" : "No"), font));
                // ParkingTicketValue is parsed as a decimal under the current culture and printed
                // in that culture's currency format. An empty value prints zero in that format.
                tblTicket.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue))) + "", font));
                tblTicket.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), font));
                tblTicket.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, font));

                // Line 3
                tblTicket.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, font));
                tblTicket.AddCell(new Paragraph("Driver: " + ticket.Driver, font));

                // A tip ticket is shown only when it differs from the main ticket number.
                // Otherwise two blank cells keep the four-column row complete.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    tblTicket.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, font));
                    tblTicket.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, font));
                }
                else
                {
                    tblTicket.AddCell(new Paragraph(" ", font));
                    tblTicket.AddCell(new Paragraph(" ", font));
                }

                // A notes cell makes the row incomplete. iTextSharp skips an incomplete last row
                // unless it is completed, so it is completed here.
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    tblTicket.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, font));
                    tblTicket.CompleteRow();
                }

                PDFDocument.Add(tblTicket);


                // Add space


                PDFDocument.Add(new Paragraph(" "));

                var tblAddress = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                tblAddress.SetWidths(new float[] { 50f, 50f });
                tblAddress.DefaultCell.BorderWidth = 0.5f;
                tblAddress.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                tblAddress.AddCell(new Phrase(string.Format("Account Address:"), fonth));
                tblAddress.AddCell(new Phrase(string.Format("Delivery Address:"), fonth));

                tblAddress.AddCell(new Phrase(string.Format(
                   ((!string.IsNullOrEmpty(ticket.AccountName)) ? ticket.AccountName + "\n" : "") +
                   ((!string.IsNullOrEmpty(ticket.AccountAddressLine1)) ? ticket.AccountAddressLine1 + "\n" : "") +
                   ((!string.IsNullOrEmpty(ticket.AccountAddressLine2)) ? ticket.AccountAddressLine2 + "\n" : "") +
                   ((!string.IsNullOrEmpty(ticket.AccountAddressLine3)) ? ticket.AccountAddressLine3 + "\n" : "") +
                     ((!string.IsNullOrEmpty(ticket.AccountAddressPostcode)) ? ticket.AccountAddressPostcode + "\n" : "")
                   ), TableDataFont));

                // The delivery cell adds AddressNo and AddressLine4, which the account cell does
                // not have.
                tblAddress.AddCell(new Phrase(string.Format(
                                     ((!string.IsNullOrEmpty(ticket.AddressNo)) ? ticket.AddressNo + "\n" : "") +
                    ((!string.IsNullOrEmpty(ticket.AddressName)) ? ticket.AddressName + "\n" : "") +

                    ((!string.IsNullOrEmpty(ticket.AddressLine1)) ? ticket.AddressLine1 + "\n" : "") +
                    ((!string.IsNullOrEmpty(ticket.AddressLine2)) ? ticket.AddressLine2 + "\n" : "") +
                    ((!string.IsNullOrEmpty(ticket.AddressLine3)) ? ticket.AddressLine3 + "\n" : "") +

                    ((!string.IsNullOrEmpty(ticket.AddressLine4)) ? ticket.AddressLine4 + "\n" : "") +
                      ((!string.IsNullOrEmpty(ticket.AddressPostcode)) ? ticket.AddressPostcode + "\n" : "")
                    ), TableDataFont));

                PDFDocument.Add(tblAddress);

                // Add space


                PDFDocument.Add(new Paragraph(" "));

                // The detail table has six columns. Each item adds six cells, so it forms one
                // complete row.
                var tblDetail = PDFBase.CreateTable(new float[] { 15f, 5f, 10f, 10f, 10f, 10f }, 4, 0, "none");

                tblDetail.DefaultCell.BorderWidth = 0.5f;
                tblDetail.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                tblDetail.AddCell(new Paragraph("Product", fonth));
                tblDetail.AddCell(new Paragraph("SIC", fonth));
                tblDetail.AddCell(new Paragraph("EWC", fonth));
                tblDetail.AddCell(new Paragraph("Unit", fonth));
                tblDetail.AddCell(new Paragraph("Outlet", fonth));
                tblDetail.AddCell(new Paragraph("Qty", fonth));


                // The query selects every item unchanged, so this loop is a plain walk over
                // TransactionItems in list order.
                foreach (var item in from x in ticket.TransactionItems
                                     select x)
                {
                    tblDetail.AddCell(new Paragraph(item.Product, font));
                    tblDetail.AddCell(new Paragraph(item.SicCode, font));
                    tblDetail.AddCell(new Paragraph(item.EwcCode, font));
                    tblDetail.AddCell(new Paragraph(item.UnitofSale, font));
                    tblDetail.AddCell(new Paragraph(item.Outlet, font));
                    tblDetail.AddCell(new Paragraph(item.Quantity.ToString(), font));
                }

                PDFDocument.Add(tblDetail);


                // Add space


                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                var tblSignature = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                tblSignature.SetWidths(new float[] { 50f, 50f });


                // The signature table has four rows: the "From" labels, their signatures, the "To"
                // labels and their signatures.
                tblSignature.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, font));
                tblSignature.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, font));

                // Convert into 32 bit per pixel format
                if (ticket.FromOtherSignature != null)
                {
                    System.Drawing.Image img = ticket.FromOtherSignature;
                    Bitmap oldb = new Bitmap(img);
                    Bitmap newb = oldb.Clone(new System.Drawing.Rectangle(0, 0, oldb.Width, oldb.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    tblSignature.AddCell(iTextSharp.text.Image.GetInstance(newb, System.Drawing.Imaging.ImageFormat.Gif));

                    oldb.Dispose();
                    newb.Dispose();
                }
                else
                {
                    tblSignature.AddCell(new Phrase(string.Format(""), FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                }

                // Convert into 32 bit per pixel format
                if (ticket.DriverSignature != null)
                {
                    System.Drawing.Image img = ticket.DriverSignature;
                    Bitmap oldb = new Bitmap(img);
                    Bitmap newb = oldb.Clone(new System.Drawing.Rectangle(0, 0, oldb.Width, oldb.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    tblSignature.AddCell(iTextSharp.text.Image.GetInstance(newb, System.Drawing.Imaging.ImageFormat.Gif));

                    oldb.Dispose();
                    newb.Dispose();
                }
                else
                {
                    tblSignature.AddCell(new Phrase(string.Format(""), FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                }

                tblSignature.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, font));
                tblSignature.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, font));


                // Convert into 32 bit per pixel format
                if (ticket.ToOtherSignature != null)
                {
                    System.Drawing.Image img = ticket.ToOtherSignature;
                    Bitmap oldb = new Bitmap(img);
                    Bitmap newb = oldb.Clone(new System.Drawing.Rectangle(0, 0, oldb.Width, oldb.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    tblSignature.AddCell(iTextSharp.text.Image.GetInstance(newb, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    tblSignature.AddCell(new Phrase(string.Format(""), FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                }

                // Convert into 32 bit per pixel format
                if (ticket.ToEmployeeSigniture != null)
                {
                    System.Drawing.Image img = ticket.ToEmployeeSigniture;
                    Bitmap oldb = new Bitmap(img);
                    Bitmap newb = oldb.Clone(new System.Drawing.Rectangle(0, 0, oldb.Width, oldb.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    tblSignature.AddCell(iTextSharp.text.Image.GetInstance(newb, System.Drawing.Imaging.ImageFormat.Gif));

                    oldb.Dispose();
                    newb.Dispose();
                }
                else
                {
                    tblSignature.AddCell(new Phrase(string.Format(""), FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(tblSignature);

                // The page break belongs to the ticket, so each material ticket ends its own page
                // before any images of the transaction follow.
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                string test = ex.Message;
                throw ex;
            }
        }

        private void GenerateSingleChargeTicket(FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                // Lays out a single-charge ticket: a header row with charge type, order number and
                // ticket number, a details row, the addresses, notes for permit products,
                // signatures and up to two photos, then a page break. Any exception also ends in a
                // page break, so the next transaction starts on a new page even when this ticket
                // is only partly written.
                var chCodeCheck = ticket.TransactionItems.FirstOrDefault();
                // An empty transaction, or one whose first item has item type 7, gets no
                // single-charge ticket.
                if (chCodeCheck != null && chCodeCheck.EventItemTypeId != 7)
                {
                    AddTicketGenericHeader();

                    string productDesc = "", productCode = "", chargeType = "";

                    // The product line is the first item whose ActivityType, trimmed, is "K".
                    // Without one, the type, code and description stay empty. A null ActivityType
                    // throws here, and the catch turns that into a page break.
                    TransactionSkipReportHelper.TransactionItemOut prodItem =
                        (from x in ticket.TransactionItems where x.ActivityType.Trim() == "K" select x).FirstOrDefault();

                    if (prodItem != null)
                    {

                        productCode = prodItem.Product;
                        productDesc = prodItem.ProductDescription;
                        chargeType = prodItem.UnitofSaleDescription;


                    }

                    // Three equal columns hold the three header values.
                    var tblTicket = PDFBase.CreateTable(new float[] { 20f, 20f, 20f }, 4, 0, "none");

                    tblTicket.SetWidths(new float[] { 20f, 20f, 20f });

                    tblTicket.DefaultCell.BorderWidth = 0.5f;
                    tblTicket.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                    tblTicket.AddCell(new Phrase("Type: " + chargeType, TableDataFontBold));
                    tblTicket.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                    tblTicket.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));

                    PDFDocument.Add(tblTicket);

                    // Add space
                    PDFDocument.Add(new Paragraph(" "));


                    var font = TableDataFont;

                    var tblTicket1 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                    tblTicket1.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    tblTicket1.DefaultCell.BorderWidth = 0.5f;
                    tblTicket1.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                    tblTicket1.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), font));
                    tblTicket1.AddCell(new Phrase("Date: " + ticket.Date, font));
                    tblTicket1.AddCell(new Phrase("Product: (" + productCode + ") " + productDesc, font));
                    tblTicket1.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, font));

                    PDFDocument.Add(tblTicket1);

                    // Add space


                    PDFDocument.Add(new Paragraph(" "));

                    var tblAddress = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                    tblAddress.SetWidths(new float[] { 50f, 50f });
                    tblAddress.DefaultCell.BorderWidth = 0.5f;
                    tblAddress.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                    tblAddress.AddCell(new Phrase("Account Address:", TableDataFontBold));
                    tblAddress.AddCell(new Phrase("Delivery Address:", TableDataFontBold));

                    tblAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                        ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), TableDataFont));

                    tblAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                        ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), TableDataFont));

                    PDFDocument.Add(tblAddress);

                    // Add space


                    PDFDocument.Add(new Paragraph(" "));

                    // Notes are printed only for permit products.
                    if (productCode == "PERMIT" || productCode == "PE")
                    {
                        var tblNotes = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");

                        tblNotes.DefaultCell.BorderWidth = 0.5f;
                        tblNotes.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                        tblNotes.AddCell(new Paragraph("Notes: " + ticket.Notes, font));
                        PDFDocument.Add(tblNotes);
                    }

                    // Add space
                    PDFDocument.Add(new Paragraph(" "));


                    var tblSignature = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                    tblSignature.SetWidths(new float[] { 50f, 50f });

                    tblSignature.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                    // The driver's name is shown here, not a signed-by name.
                    tblSignature.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                    // Convert into 32 bit per pixel format
                    if (ticket.FromOtherSignature != null)
                    {
                        System.Drawing.Image img = ticket.FromOtherSignature;
                        Bitmap oldb = new Bitmap(img);
                        Bitmap newb = oldb.Clone(new System.Drawing.Rectangle(0, 0, oldb.Width, oldb.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        tblSignature.AddCell(iTextSharp.text.Image.GetInstance(newb, System.Drawing.Imaging.ImageFormat.Gif));

                        oldb.Dispose();
                        newb.Dispose();
                    }
                    else
                    {
                        tblSignature.AddCell(new Phrase(string.Format(""), FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                    }

                    // Convert into 32 bit per pixel format
                    if (ticket.DriverSignature != null)
                    {
                        System.Drawing.Image img = ticket.DriverSignature;
                        Bitmap oldb = new Bitmap(img);
                        Bitmap newb = oldb.Clone(new System.Drawing.Rectangle(0, 0, oldb.Width, oldb.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        tblSignature.AddCell(iTextSharp.text.Image.GetInstance(newb, System.Drawing.Imaging.ImageFormat.Gif));

                        oldb.Dispose();
                        newb.Dispose();
                    }
                    else
                    {
                        tblSignature.AddCell(new Phrase(string.Format(""), FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(tblSignature);

                    // Add space


                    PDFDocument.Add(new Paragraph(" "));

                    // The photo table has two columns. Each photo that is present adds a label
                    // cell and its image, so one photo makes one complete row and two photos make
                    // two.
                    var tblDeliveryTo = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");

                    tblDeliveryTo.SetWidths(new float[] { 50f, 50f });


                    // The photo table is built and added to the document before the page break.
                    if (ticket.Photo1 != null)
                    {
                        tblDeliveryTo.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                        tblDeliveryTo.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));

                    }

                    if (ticket.Photo2 != null)
                    {
                        tblDeliveryTo.AddCell(new Phrase("Photo 2: ", TableDataFontBold));
                        tblDeliveryTo.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));

                    }

                    PDFDocument.Add(tblDeliveryTo);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                string test = ex.Message;
                // The exception message is read and discarded. The page break keeps the next
                // transaction's content off this partly written page.
                PDFDocument.NewPage();
            }


        }

        /// <summary>
        /// Add summary header
        /// </summary>
        private void GenerateTicketSummary(List<TransactionSkipReportHelper.TransactionItemOut> data)
        {

            try
            {
                // Builds one summary in place of individual tickets. For each address it writes a
                // bold line with the address name and total, then a six-column table of that
                // address's rows ordered by DateIn. All of it flows in the document body and may
                // cover several pages. No page break is added at the end on success; a failure
                // adds one.
                AddTicketGenericHeader();
                PDFDocument.Add(new Paragraph(" "));

                // Each distinct address gets a block with its own total, ordered by address line
                // 1. Rows with no address id are left out.
                var locations = (from a in data where a.AddressId != null orderby a.AddressLine1 select a.AddressId.Value).Distinct().ToList();

                // Distinct runs after the sort, so each address keeps the position of its first
                // row in AddressLine1 order.
                foreach (var id in locations)
                {
                    var tblLocation = PDFBase.CreateTable(new float[] { 80f, 20f }, 4, 0, "none");

                    // SetWidths replaces the 80/20 ratio given at creation with 8/20.
                    tblLocation.SetWidths(new float[] { 8f, 20f });
                    tblLocation.DefaultCell.BorderWidth = 0.5f;
                    tblLocation.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                    // The location name comes from the first row with this id, in list order. The
                    // total adds up NetValue over all rows with the id. Example: rows of 10.00 and
                    // 15.50 give 25.50 in the current culture's currency format.
                    tblLocation.AddCell(new Phrase("LOCATION: " + (from a in data where a.AddressId == id select a).First().AddressName, TableDataFontBold));
                    tblLocation.AddCell(new Phrase("TOTAL: " + string.Format("{0:C}", (from a in data where a.AddressId == id select a.NetValue).Sum()), TableDataFontBold));

                    PDFDocument.Add(tblLocation);

                    // Header

                    var tblTransactions = PDFBase.CreateTable(new float[] { 15f, 15f, 40f, 10f, 20f, 30F }, 4, 0, "none");

                    tblTransactions.SetWidths(new float[] { 15f, 15f, 40f, 10f, 20f, 30F });
                    tblTransactions.DefaultCell.BorderWidth = 0.5f;
                    tblTransactions.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                    tblTransactions.AddCell(new Phrase("Date", TableDataFontBold));
                    tblTransactions.AddCell(new Phrase("Ticket No", TableDataFontBold));
                    tblTransactions.AddCell(new Phrase("Description", TableDataFontBold));
                    tblTransactions.AddCell(new Phrase("Qty", TableDataFontBold));
                    tblTransactions.AddCell(new Phrase("Price", TableDataFontBold));
                    tblTransactions.AddCell(new Phrase("Customer Order Ref", TableDataFontBold));

                    // Other rows
                    foreach (var tick in (from a in data where a.AddressId == id orderby a.DateIn select a))
                    {
                        // Rows are ordered by DateIn but print the Date text, so the order and the
                        // shown date come from different fields.
                        tblTransactions.AddCell(new Phrase(tick.Date, TableContentFont));
                        tblTransactions.AddCell(new Phrase(tick.TicketNo, TableContentFont));                      
                        var wasteType = "";
                         
                        if (!string.IsNullOrEmpty(tick.WasteType)) {
                            wasteType = " - " + tick.WasteType;
                        }
                        // A waste type appends " - " and its text to the description, and an empty
                        // one leaves the description alone. Example: product P with waste type W
                        // shows "P - W".
                        tblTransactions.AddCell(new Phrase(tick.ProductDescription + wasteType, TableContentFont));
                        // For event type 2 the credited quantity is shown instead of the quantity.
                        if (tick.EventTypeId == 2) tblTransactions.AddCell(new Phrase(Convert.ToString(tick.CreditedQuantity), TableContentFont)); else tblTransactions.AddCell(new Phrase(tick.Quantity.ToString(), TableContentFont));
                        tblTransactions.AddCell(new Phrase(string.Format("{0:C}", tick.NetValue), TableContentFont));
                        tblTransactions.AddCell(new Phrase(tick.CustomerOrderNo, TableContentFont));
                    }

                    PDFDocument.Add(tblTransactions);

                    // Add space
                    PDFDocument.Add(new Paragraph(" "));
                }

                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                string test = ex.Message;
                PDFDocument.NewPage();
            }
        }

        private void GenerateSkipTicket(FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {



            try
            {
                // Lays out a skip ticket in blocks: references; addresses; sale details; times and
                // waste type; waiting time and cancellation; skip numbers when present; tallies;
                // weights; codes and disposal site; driver feedback; vehicle and driver;
                // signatures; a confirmation statement; photos with the sender's registration
                // details. It then breaks the page and, when set, adds the weighbridge ticket on a
                // page of its own. Any exception ends in a page break, and the rest of the ticket
                // is skipped.
                AddTicketGenericHeader();

                string productDesc = "", productCode = "", chargeType = "";
                var font = TableDataFont;

                // Activity type "K" marks the product line. A null ActivityType is skipped here,
                // unlike in GenerateSingleChargeTicket.
                TransactionSkipReportHelper.TransactionItemOut prodItem =
                    (from x in ticket.TransactionItems where !string.IsNullOrEmpty(x.ActivityType)  && x.ActivityType.Trim() == "K" select x).FirstOrDefault();

                if (prodItem != null)
                {

                    productCode = prodItem.Product;
                    productDesc = prodItem.ProductDescription;
                    chargeType = prodItem.UnitofSaleDescription;


                }

                var tbl90 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tbl90.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                tbl90.DefaultCell.BorderWidth = 0.5f;
                tbl90.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;
                // Four cells make one complete row: charge type, order number, ticket number and
                // tip ticket number.
                tbl90.AddCell(new Phrase("Type: " + chargeType, TableDataFontBold));
                tbl90.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                tbl90.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                tbl90.AddCell(new Phrase("Tipp Ticket No: " + ticket.TipTicketNo, TableDataFontBold));
                PDFDocument.Add(tbl90);

                // Add space
                PDFDocument.Add(new Paragraph(" "));



                var tblTicket = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                tblTicket.SetWidths(new float[] { 50f, 50f });
                tblTicket.DefaultCell.BorderWidth = 0.5f;
                tblTicket.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;


                tblTicket.AddCell(new Phrase(string.Format("Account Address:"), TableDataFontBold));
                tblTicket.AddCell(new Phrase(string.Format("Delivery Address:"), TableDataFontBold));

                tblTicket.AddCell(new Phrase(string.Format(
                   ((!string.IsNullOrEmpty(ticket.AccountName)) ? ticket.AccountName + "\n" : "") +
                   ((!string.IsNullOrEmpty(ticket.AccountAddressLine1)) ? ticket.AccountAddressLine1 + "\n" : "") +
                   ((!string.IsNullOrEmpty(ticket.AccountAddressLine2)) ? ticket.AccountAddressLine2 + "\n" : "") +
                   ((!string.IsNullOrEmpty(ticket.AccountAddressLine3)) ? ticket.AccountAddressLine3 + "\n" : "") +
                     ((!string.IsNullOrEmpty(ticket.AccountAddressPostcode)) ? ticket.AccountAddressPostcode + "\n" : "")
                   ), TableDataFont));

                tblTicket.AddCell(new Phrase(string.Format(
                                     ((!string.IsNullOrEmpty(ticket.AddressNo)) ? ticket.AddressNo + "\n" : "") +
                    ((!string.IsNullOrEmpty(ticket.AddressName)) ? ticket.AddressName + "\n" : "") +

                    ((!string.IsNullOrEmpty(ticket.AddressLine1)) ? ticket.AddressLine1 + "\n" : "") +
                    ((!string.IsNullOrEmpty(ticket.AddressLine2)) ? ticket.AddressLine2 + "\n" : "") +
                    ((!string.IsNullOrEmpty(ticket.AddressLine3)) ? ticket.AddressLine3 + "\n" : "") +

                    ((!string.IsNullOrEmpty(ticket.AddressLine4)) ? ticket.AddressLine4 + "\n" : "") +
                      ((!string.IsNullOrEmpty(ticket.AddressPostcode)) ? ticket.AddressPostcode + "\n" : "")
                    ), TableDataFont));

                PDFDocument.Add(tblTicket);

                // Add space

                PDFDocument.Add(new Paragraph(" "));

                var tblTicket1 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tblTicket1.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                tblTicket1.DefaultCell.BorderWidth = 0.5f;
                tblTicket1.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                // Product shows the code in brackets before the description, for example "(C1)
                // Desc". Without a "K" item both are empty and the cell reads "Product: () ".
                tblTicket1.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), font));
                tblTicket1.AddCell(new Phrase("Date: " + ticket.Date, font));
                tblTicket1.AddCell(new Phrase("Product: (" + productCode + ") " + productDesc, font));
                tblTicket1.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, font));

                PDFDocument.Add(tblTicket1);

                // Add space


                PDFDocument.Add(new Paragraph(" "));

                var tblTime = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tblTime.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                tblTime.DefaultCell.BorderWidth = 0.5f;
                tblTime.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                // Two single cells plus the two-column waste type cell make one complete
                // four-column row: 1 + 1 + 2 = 4.
                tblTime.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, font));
                tblTime.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, font));
                // The colspan set here stays on the default cell, so every later cell in this
                // table spans two columns.
                tblTime.DefaultCell.Colspan = 2;
                tblTime.AddCell(new Phrase("Waste Type Code/Confirmed: " + ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, font));

                PDFDocument.Add(tblTime);

                // Add space


                PDFDocument.Add(new Paragraph(" "));

                // A waiting-time product line means waiting time was charged, and its PaymentTotal
                // is shown.
                var tbl =
                   (from x in ticket.TransactionItems
                    where x.Product.Trim() == "WAITING TIME"
                    select x).FirstOrDefault();

                var tblWT = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tblWT.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                tblWT.DefaultCell.BorderWidth = 0.5f;
                tblWT.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                // Waiting time shows Yes when an item named "WAITING TIME" exists. Its
                // PaymentTotal is converted to decimal and printed with two decimal places;
                // without such an item the charge prints 0.00. An item with a null Product,
                // reached before a match, throws in the query above.
                tblWT.AddCell(new Phrase("Waiting Time: " + ((tbl != null) ? "Yes" : "No"), font));
                tblWT.AddCell(new Phrase("Waiting Time Charge: " + (tbl == null ? 0 : Convert.ToDecimal(tbl.PaymentTotal)).ToString("0.00"), font));
                tblWT.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), font));
                tblWT.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, font));


                PDFDocument.Add(tblWT);

                // Add space


                PDFDocument.Add(new Paragraph(" "));

                var WasteTypeCode = "";
                var WasteTypeDesc = "";

                // The skip numbers come from the first item only. The block is hidden when both
                // are empty.
                if (ticket.TransactionItems.Count > 0)
                {
                    // WasteTypeCode and WasteTypeDesc here hold the first item's collected and
                    // delivered skip numbers, not waste type values.
                    WasteTypeCode = ticket.TransactionItems[0].SkipCollectedNo;
                    WasteTypeDesc = ticket.TransactionItems[0].SkipDeliveredNo;
                }

                if (!string.IsNullOrEmpty(WasteTypeCode) || !string.IsNullOrEmpty(WasteTypeDesc))
                {
                    var tbl88 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                    tbl88.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    // Two blank cells complete the four-column row.
                    tbl88.AddCell(new Phrase("Skip Col No: " + WasteTypeCode, font));
                    tbl88.AddCell(new Phrase("Skip Del No: " + WasteTypeDesc, font));
                    tbl88.AddCell(new Phrase("", font));
                    tbl88.AddCell(new Phrase("", font));

                    PDFDocument.Add(tbl88);

                    // Add space


                    PDFDocument.Add(new Paragraph(" "));
                }

                var tbl89 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tbl89.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                tbl89.DefaultCell.BorderWidth = 0.5f;
                tbl89.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                // A blank cell after each tally keeps the four-column row complete.
                tbl89.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, font));
                tbl89.AddCell(new Phrase("", font));
                tbl89.AddCell(new Phrase("Tally 2: " + ticket.TareTally, font));
                tbl89.AddCell(new Phrase("", font));

                PDFDocument.Add(tbl89);

                // Add space


                PDFDocument.Add(new Paragraph(" "));

                var tbl91 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tbl91.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                tbl91.DefaultCell.BorderWidth = 0.5f;
                tbl91.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                // Weights are printed with ToString under the current culture. The fourth cell is
                // blank.
                tbl91.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight.ToString(), font));
                tbl91.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight.ToString(), font));
                tbl91.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight.ToString(), font));
                tbl91.AddCell(new Phrase("", font));
                PDFDocument.Add(tbl91);

                // Add space


                PDFDocument.Add(new Paragraph(" "));

                var tbl92 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tbl92.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                tbl92.DefaultCell.BorderWidth = 0.5f;
                tbl92.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                tbl92.AddCell(new Phrase("SIC Code: " + ticket.SicCode, font));

                string EwcCode;
                // The EWC code of the first item takes priority over the ticket's own code.
                if (ticket.TransactionItems.Count() > 0)
                {
                    EwcCode = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    EwcCode = ticket.EwcCode;
                }
                tbl92.AddCell(new Phrase("EWC Code: " + EwcCode, font));

                // SIC and EWC take one column each and the disposal site takes the other two,
                // completing the row. The colspan stays on the default cell, but no more cells
                // follow in this table.
                tbl92.DefaultCell.Colspan = 2;

                tbl92.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, font));

                PDFDocument.Add(tbl92);

                // Add space


                PDFDocument.Add(new Paragraph(" "));

                var tblOthers = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");

                tblOthers.DefaultCell.BorderWidth = 0.5f;
                tblOthers.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;

                tblOthers.AddCell(
                    new Phrase("Feedback", font));
                // The three trailing line breaks leave writing space under the driver's notes in
                // the feedback cell.
                tblOthers.AddCell(new Phrase(ticket.DriverNotes + "\r\n\r\n\r\n", font));


                PDFDocument.Add(tblOthers);

                // Add space
                PDFDocument.Add(new Paragraph(" "));

                // Two columns: a narrow label column (10) and a wide value column (95), with two
                // rows for vehicle and driver.
                var tblDriver = PDFBase.CreateTable(new float[] { 10, 95 }, 2, 0, "none");

                tblDriver.AddCell(new Paragraph("Vehicle:", font));
                tblDriver.AddCell(new Paragraph(ticket.Vehicle, font));
                tblDriver.AddCell(new Paragraph("Driver:", font));
                tblDriver.AddCell(new Paragraph(ticket.Driver, font));
                PDFDocument.Add(tblDriver);

                // Add space
                PDFDocument.Add(new Paragraph(" "));

                var tblSignature = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                tblSignature.SetWidths(new float[] { 50f, 50f });

                tblSignature.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                tblSignature.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                // Convert into 32 bit per pixel format
                if (ticket.FromOtherSignature != null)
                {
                    System.Drawing.Image img = ticket.FromOtherSignature;
                    Bitmap oldb = new Bitmap(img);
                    Bitmap newb = oldb.Clone(new System.Drawing.Rectangle(0, 0, oldb.Width, oldb.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    tblSignature.AddCell(iTextSharp.text.Image.GetInstance(newb, System.Drawing.Imaging.ImageFormat.Gif));

                    oldb.Dispose();
                    newb.Dispose();
                }
                else
                {
                    tblSignature.AddCell(new Phrase(string.Format(""), FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                }

                // Convert into 32 bit per pixel format
                if (ticket.DriverSignature != null)
                {
                    System.Drawing.Image img = ticket.DriverSignature;
                    Bitmap oldb = new Bitmap(img);
                    Bitmap newb = oldb.Clone(new System.Drawing.Rectangle(0, 0, oldb.Width, oldb.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    tblSignature.AddCell(iTextSharp.text.Image.GetInstance(newb, System.Drawing.Imaging.ImageFormat.Gif));

                    oldb.Dispose();
                    newb.Dispose();
                }
                else
                {
                    tblSignature.AddCell(new Phrase(string.Format(""), FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(tblSignature);

                var tblConfirmation = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                // A fixed confirmation statement is printed in its own one-column table after the
                // signatures.
                tblConfirmation.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales) Regulations 2011’", font));
                PDFDocument.Add(tblConfirmation);

                // Add space


                PDFDocument.Add(new Paragraph(" "));



                var tblDeliveryTo = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");

                tblDeliveryTo.SetWidths(new float[] { 50f, 50f });


                // The photo labels form the first row. Each photo, or an empty cell in its place,
                // follows, so the table always has a label row, an image row and a statement row.
                tblDeliveryTo.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                tblDeliveryTo.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                if (ticket.Photo1 != null)
                {
                    tblDeliveryTo.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    tblDeliveryTo.AddCell(new Phrase(string.Format(""), FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    tblDeliveryTo.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    tblDeliveryTo.AddCell(new Phrase(string.Format(""), FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                }

                // The statement reads five Sender fields, so Sender must be set. A null Sender
                // throws here, and the catch moves on to a new page. The leading carriage returns
                // push the text downwards inside its cell, below the photos.
                var notesStatement = "\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo + "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r";
                notesStatement += "Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " + Sender.WasteCarrierNo + " Issued by the Environmental Agency";

                PdfPCell cellStatement = new PdfPCell(new Phrase(notesStatement, FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                // The statement spans both columns with no border and forms the last row of the
                // photo table.
                cellStatement.Colspan = 2;
                cellStatement.Border = 0;
                cellStatement.HorizontalAlignment = Element.ALIGN_CENTER; //0=Left, 1=Centre, 2=Right
                tblDeliveryTo.AddCell(cellStatement);

                PDFDocument.Add(tblDeliveryTo);


                // The skip ticket ends its page here, before the optional weighbridge ticket, so
                // the two never share a page.
                PDFDocument.NewPage();

                // The weighbridge ticket follows only when its items have a positive total.
                if (ticket.WeighbridgeTicket != null && (from wt in ticket.WeighbridgeTicket.Items select wt.NetValue).Sum() > 0)
                {
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                string test = ex.Message;
                PDFDocument.NewPage();

            }

        }

        /// <summary>
        /// The header of a single ticket
        /// </summary>
        private void AddTicketGenericHeader()
        {
            // This is the same letterhead as AddBackground, without the invoice box and labels.
            var cb = pdfWrite.DirectContent;

            // The logo uses the same position and scale as on invoice pages, so the letterhead of
            // tickets and invoices lines up.
            if (hi != null)
            {
                // Logo
                hi.SetAbsolutePosition(20, 750);
                hi.ScaleToFit(250f, 300f);

                cb.AddImage(hi);
            }

            ColumnText ct;
            ct = new ColumnText(cb);
            // One ColumnText is reused: each SetSimpleColumn call gives it the phrase and
            // rectangle that the next Go writes.
            var p5 = new Phrase("1 Example Court, Example Road", FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p5, 350, 798, 570, 808, 9, Element.ALIGN_RIGHT);
            ct.Go();

            var p6 = new Phrase("Sampletown, Countyshire AB1 2CD", FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p6, 350, 785, 570, 795, 9, Element.ALIGN_RIGHT);
            ct.Go();

            var p7 = new Phrase("Tel: 01000 000000 Fax: 01000 000001", FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p7, 350, 764, 570, 774, 9, Element.ALIGN_RIGHT);
            ct.Go();

            var p8 = new Phrase("accounts@northfield-haulage.example", FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p8, 350, 752, 570, 762, 9, Element.ALIGN_RIGHT);
            ct.Go();

            var p9 = new Phrase("www.northfield-haulage.example", FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(p9, 350, 740, 570, 750, 9, Element.ALIGN_RIGHT);
            ct.Go();

            var hea = new Phrase("Northfield Haulage Limited", FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(hea, 350, 810, 570, 820, 9, Element.ALIGN_RIGHT);
            ct.Go();

            // The blank lines push the flowing ticket content below the absolutely placed logo and
            // address block.
            PDFDocument.Add(new Phrase("\n\n\n\n\n\n"));
        }
        
        /// <summary>
        /// Add the footer.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            // Draws only on the page's direct content and adds nothing to the document body, so it
            // does not affect where later body content flows.
            var cb = pdfWrite.DirectContent;
            
            if (includeFooterTotals)
            {
                ColumnText ct = new ColumnText(cb);
                Phrase p = new Phrase("VAT No. 000 0000 00", FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
                ct.SetSimpleColumn(p, 20, 125, 200, 135, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(cb);
                // AccountInvoiceTerms is appended to the label as it is. A null value leaves just
                // the label, because string concatenation treats null as empty.
                p = new Phrase("Payment Terms: " + _reportItems[CurrentRecord].AccountInvoiceTerms, FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
                ct.SetSimpleColumn(p, 20, 105, 200, 115, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(cb);
                // The font style NORMAL|1|2 evaluates to 0 | 1 | 2 = 3, which among iTextSharp's
                // style flags means bold italic.
                p = new Phrase("Please make cheques payable to Northfield Haulage Ltd", FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 9, iTextSharp.text.Font.NORMAL|1|2 , BaseColor.BLACK));
                ct.SetSimpleColumn(p, 330, 55, 575, 65, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(cb);
                Phrase bankDetails = new Phrase(extraSettings.FooterMessage, FontFactory.GetFont(FontFactory.HELVETICA, 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK));
                // The bottom y value (50) is lower than the top y value (90). The footer message
                // is the free text from extraSettings.
                ct.SetSimpleColumn(bankDetails, 20, 90, 450, 50, 10, Element.ALIGN_LEFT);
                ct.Go();

                var tblTotals = PDFBase.CreateTable(new float[2], 4, 0, "black");
                // The two columns are 70 and 60 points wide, so the table placed at x = 445 ends
                // at 445 + 130 = 575, the right edge of the item box.
                tblTotals.SetTotalWidth(new[] { 70f, 60f });
                tblTotals.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                tblTotals.DefaultCell.BorderColor = iTextSharp.text.BaseColor.BLACK;
                tblTotals.DefaultCell.BorderWidth = 0.5f;
                tblTotals.DefaultCell.VerticalAlignment = Element.ALIGN_CENTER;

                tblTotals.AddCell(new Phrase("Sub-Total", TableDataFontLarger));
                // The amounts come from the record's stored Nett, Vat and Total, not from the
                // printed rows, so grouping does not change them.
                tblTotals.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
                // The VAT rate is shown to one decimal place, then parsed back to a decimal, so 20
                // appears as "20.0%".
                tblTotals.AddCell(new Phrase("VAT at " + Convert.ToDecimal(string.Format("{0:0.0}", _reportItems[CurrentRecord].VatRate)) + "%", TableDataFontLarger));
                tblTotals.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));
                tblTotals.AddCell(new Phrase("Total", TableDataFontLarger));
                // Only the total value uses the bold larger font. The labels and the other values
                // use the regular larger font.
                tblTotals.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total), TableContentFontBoldLarger));

                // The totals table is placed at x = 445, y = 120, which is the band below the
                // bottom line of the item box drawn at y = 200.
                tblTotals.WriteSelectedRows(0, 3, 445, 120, cb);
            }
        }

        /// <summary>
        /// Add credit note rows.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            // Writes one page's credit-note rows as a new five-column table, header row first,
            // directly onto the page under the box's header line. Each data row shows the date, a
            // description with the order number, quantity, price and value. Ticket numbers are not
            // shown.
            var cb = pdfWrite.DirectContent;

            var MasterTable = PDFBase.CreateTable(new float[5], 2, 0, "none");
            // The column widths add up to 60 + 295 + 60 + 70 + 70 = 555 points, so the table
            // starting at x = 20 ends at x = 575, the right edge of the box drawn by
            // AddBackground.
            MasterTable.SetTotalWidth(new[] { 60f, 295f, 60f, 70f, 70f });

            // A fixed height of 0 means no fixed height, so each row grows to fit its text.
            MasterTable.DefaultCell.FixedHeight = 0;
            iTextSharp.text.Font font = TableDataFontLarger;

            //Header
            MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            MasterTable.AddCell(new Phrase("Date", TableContentFontLarger));
            MasterTable.AddCell(new Phrase("Description", TableContentFontLarger));

            MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            MasterTable.AddCell(new Phrase("Qty", TableContentFontLarger));
            MasterTable.AddCell(new Phrase("Price", TableContentFontLarger));
            MasterTable.AddCell(new Phrase("Value", TableContentFontLarger));

            int i = 0;

            for (i = from; i < to; i++)
            {
                PDFInvoiceBase.PDFInvoiceItem.Product child = _items[i];

                // Only the last row of the slice gets the credit reason. Because i never reaches
                // to, only the i == to - 1 test is ever true. This extra text is why one line of
                // the budget is set aside when a credit reason is present.
                if (i == to || i == to - 1) //Last element.
                {
                    MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Dates use ToShortDateString, so their format follows the current culture.
                    MasterTable.AddCell(new Phrase(child.Date.ToShortDateString(), TableContentFontLarger));
                    MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;                   
                    // The credit reason comes after an empty line below the order line. Example:
                    // order "PO1" and reason "R" give three lines under the description: "Order No
                    // - PO1", a blank line, and "R".
                    MasterTable.AddCell(new Phrase(string.Format("{0} - {1} - {2}\r\n{3}\r\n\r\n{4}",
                        child.UnitDesc, child.ProductName, child.WasteTypeDesc, string.IsNullOrEmpty(child.CustomerOrderNo) ? "" : "Order No - " + child.CustomerOrderNo, _reportItems[CurrentRecord].CreditReason), TableContentFontLarger));

                    MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    MasterTable.AddCell(new Phrase(child.Qty.ToString(), TableContentFontLarger));
                    // Decimal keeps the scale of the parsed string, so a price of 7.5 prints as
                    // "7.50" and 3 prints as "3.00".
                    MasterTable.AddCell(new Phrase(Convert.ToDecimal(string.Format("{0:0.00}", child.UnitPrice)).ToString(), TableContentFontLarger));
                    MasterTable.AddCell(new Phrase(Convert.ToDecimal(string.Format("{0:0.00}", child.Net)).ToString(), TableContentFontLarger));
                }
                else
                {
                    MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    MasterTable.AddCell(new Phrase(child.Date.ToShortDateString(), TableContentFontLarger));
                    MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    MasterTable.AddCell(new Phrase(string.Format("{0} - {1} - {2}\r\n{3}",
                        child.UnitDesc, child.ProductName, child.WasteTypeDesc, string.IsNullOrEmpty(child.CustomerOrderNo) ? "" : "Order No - " + child.CustomerOrderNo), TableContentFontLarger));

                    MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    MasterTable.AddCell(new Phrase(child.Qty.ToString(), TableContentFontLarger));
                    MasterTable.AddCell(new Phrase(Convert.ToDecimal(string.Format("{0:0.00}", child.UnitPrice)).ToString(), TableContentFontLarger));
                    MasterTable.AddCell(new Phrase(Convert.ToDecimal(string.Format("{0:0.00}", child.Net)).ToString(), TableContentFontLarger));
                }
            }

            // The row count passed here is (to - from) + i, which is above the number of rows in
            // the table. The page position starts at y = 585, directly below the header line drawn
            // by AddBackground.
            MasterTable.WriteSelectedRows(0, ((to - from) + i), 20, 585, cb);
        }

        /// <summary>
        /// Add contract advance rows.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            // Uses the same table and position as the credit-note writer, with every row in the
            // plain layout: date, unit, product and waste type with the order number below, then
            // quantity, price and value. After the step in GenerateReportData, every date in this
            // table is the invoice date.
            var cb = pdfWrite.DirectContent;

            var MasterTable = PDFBase.CreateTable(new float[5], 2, 0, "none");
            MasterTable.SetTotalWidth(new[] { 60f, 295f, 60f, 70f, 70f });

            MasterTable.DefaultCell.FixedHeight = 0;
            iTextSharp.text.Font font = TableDataFontLarger;

            //Header
            MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            MasterTable.AddCell(new Phrase("Date", TableContentFontLarger));
            MasterTable.AddCell(new Phrase("Description", TableContentFontLarger));

            MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            MasterTable.AddCell(new Phrase("Qty", TableContentFontLarger));
            MasterTable.AddCell(new Phrase("Price", TableContentFontLarger));
            MasterTable.AddCell(new Phrase("Value", TableContentFontLarger));

            int i = 0;

            for (i = from; i < to; i++)
            {
                PDFInvoiceBase.PDFInvoiceItem.Product child = _items[i];
                
                MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                MasterTable.AddCell(new Phrase(child.Date.ToShortDateString(), TableContentFontLarger));
                MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                MasterTable.AddCell(new Phrase(string.Format("{0} - {1} - {2}\r\n{3}",
                    child.UnitDesc, child.ProductName, child.WasteTypeDesc, string.IsNullOrEmpty(child.CustomerOrderNo) ? "" : "Order No - " + child.CustomerOrderNo), TableContentFontLarger));

                MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                MasterTable.AddCell(new Phrase(child.Qty.ToString(), TableContentFontLarger));
                MasterTable.AddCell(new Phrase(Convert.ToDecimal(string.Format("{0:0.00}", child.UnitPrice)).ToString(), TableContentFontLarger));
                MasterTable.AddCell(new Phrase(Convert.ToDecimal(string.Format("{0:0.00}", child.Net)).ToString(), TableContentFontLarger));
            }

            MasterTable.WriteSelectedRows(0, ((to - from) + i), 20, 585, cb);
        }

         /// <summary>
        /// Add consolidated arrears rows.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            // Writes consolidated arrears rows in the same plain layout as contract advance rows,
            // without ticket numbers, notes or haulage text. The site the lines belong to is named
            // in the header message box, not in the rows.
            var cb = pdfWrite.DirectContent;

            var MasterTable = PDFBase.CreateTable(new float[5], 2, 0, "none");
            MasterTable.SetTotalWidth(new[] { 60f, 295f, 60f, 70f, 70f });

            MasterTable.DefaultCell.FixedHeight = 0;
            iTextSharp.text.Font font = TableDataFontLarger;

            //Header
            MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            MasterTable.AddCell(new Phrase("Date", TableContentFontLarger));
            MasterTable.AddCell(new Phrase("Description", TableContentFontLarger));

            MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            MasterTable.AddCell(new Phrase("Qty", TableContentFontLarger));
            MasterTable.AddCell(new Phrase("Price", TableContentFontLarger));
            MasterTable.AddCell(new Phrase("Value", TableContentFontLarger));

            int i = 0;

            for (i = from; i < to; i++)
            {
                PDFInvoiceBase.PDFInvoiceItem.Product child = _items[i];
                MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                MasterTable.AddCell(new Phrase(child.Date.ToShortDateString(), TableContentFontLarger));
                MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;           

                MasterTable.AddCell(new Phrase(string.Format("{0} - {1} - {2}\r\n{3}",
                    child.UnitDesc, child.ProductName, child.WasteTypeDesc, string.IsNullOrEmpty(child.CustomerOrderNo) ? "" : "Order No - " + child.CustomerOrderNo), TableContentFontLarger));

                MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                MasterTable.AddCell(new Phrase(child.Qty.ToString(), TableContentFontLarger));
                MasterTable.AddCell(new Phrase(Convert.ToDecimal(string.Format("{0:0.00}", child.UnitPrice)).ToString(), TableContentFontLarger));
                MasterTable.AddCell(new Phrase(Convert.ToDecimal(string.Format("{0:0.00}", child.Net)).ToString(), TableContentFontLarger));
            }

            MasterTable.WriteSelectedRows(0, ((to - from) + i), 20, 585, cb);
        }

        /// <summary>
        /// Add arrears rows.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            // Writes arrears rows with the fullest descriptions. These include ticket numbers,
            // notes, invoice notes and haulage notes; under grouping 3 only the product name is
            // shown, and pay-by-weight lines show a template text. The pagination loop in
            // GenerateReportData estimates these layouts, so any change to the text built here
            // should be matched in that estimate.
            var cb = pdfWrite.DirectContent;

            var MasterTable = PDFBase.CreateTable(new float[5], 2, 0, "none");
            MasterTable.SetTotalWidth(new[] { 60f, 295f, 60f, 70f, 70f });

            MasterTable.DefaultCell.FixedHeight = 0;
            iTextSharp.text.Font font = TableDataFontLarger;

            //Header
            MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            MasterTable.AddCell(new Phrase("Date", TableContentFontLarger));
            MasterTable.AddCell(new Phrase("Description", TableContentFontLarger));

            MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            MasterTable.AddCell(new Phrase("Qty", TableContentFontLarger));
            MasterTable.AddCell(new Phrase("Price", TableContentFontLarger));
            MasterTable.AddCell(new Phrase("Value", TableContentFontLarger));

            // Other rows
            int i = 0;

            for (i = @from; i < to; i++)
            {
                PDFInvoiceBase.PDFInvoiceItem.Product child = _items[i];
                MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                MasterTable.AddCell(new Phrase(child.Date.ToShortDateString(), TableContentFontLarger));
                MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // Grouping 3 shows only the product name, since the ticket details go to the
                // attached summary.
                if (_reportItems[CurrentRecord].OutputGrouping == 3)
                {
                    MasterTable.AddCell(new Phrase(child.ProductName, TableContentFontLarger));

                }
                else
                {

                    //Service charge line
                    var isreturn = false;
                    // This is the same rental-charge test as in the pagination estimate, so both
                    // choose the same layout for a line.
                    if (child.Notes != null && child.Notes.Contains("Rental charge"))
                    {
                        isreturn = true;
                    }
                    if (child.EventItemTypeId == 7 || child.EventTypeId == 12 || isreturn)
                    {
                        string tempTicketNo = "";
                        if (child.EventItemTypeId == 7 || isreturn) { tempTicketNo = child.Notes; }
                        else { tempTicketNo = child.ItemNotes; }


                        // A null or empty TicketNo takes the single-ticket layout here.
                        if (string.IsNullOrEmpty(child.TicketNo) || !child.TicketNo.Contains("Tickets"))
                        {
                            // Service lines always print four lines joined by line breaks, empty
                            // ones included: description, order number, notes text and invoice
                            // notes. Example: with no order number, the second line is blank and
                            // the notes text follows on the third.
                            MasterTable.AddCell(new Phrase(string.Format("{0}{1} - {2} - {3}\r\n{4}\r\n{5}\r\n{6}",
                              child.EventItemTypeId == 7 ? "" : "Ticket: " + child.TicketNo + ", ", child.UnitDesc, child.ProductName, child.WasteTypeDesc,
                              string.IsNullOrEmpty(child.CustomerOrderNo) ? "" : "Order No - " + child.CustomerOrderNo, tempTicketNo, child.InvoiceNotes), TableContentFontLarger));

                        }
                        else
                        {
                            MasterTable.AddCell(new Phrase(string.Format("{0}{1} - {2} - {3}\r\n{4}\r\n{5}\r\n{6}",
                              child.EventItemTypeId == 7 ? "" : child.TicketNo + ", ", child.UnitDesc, child.ProductName, child.WasteTypeDesc,
                              string.IsNullOrEmpty(child.CustomerOrderNo) ? "" : "Order No - " + child.CustomerOrderNo, tempTicketNo, child.InvoiceNotes), TableContentFontLarger));

                        }

                    }
                    else
                    {
                        //Normal Service charged line 
                        if (string.IsNullOrEmpty(child.TicketNo) || !child.TicketNo.Contains("Tickets"))
                        {
                            if (child.EventTypeId == 10 && !string.IsNullOrEmpty(extraSettings.ProductDescriptionTradePayByWeight))
                            {
                                // Pay-by-weight lines print only the template text. No order,
                                // notes or haulage lines are added.
                                MasterTable.AddCell(new Phrase(PDFInvoiceBase.ExtraSettings.ReplaceProductDetailsString(child, extraSettings.ProductDescriptionTradePayByWeight), TableContentFontLarger));
                            }
                            else
                            {
                                // omitEmpty is false, so empty parts still leave blank lines. The
                                // pagination estimate does not count these blank lines.
                                var defaultText = FenbeNia.StringHelper.Join(new[]
                                {
                                string.Format("{0}{1} - {2} - {3}", child.EventItemTypeId == 7 ? "" : "Ticket: " + child.TicketNo + ", ", child.UnitDesc, child.ProductName, child.WasteTypeDesc),
                                string.IsNullOrEmpty(child.CustomerOrderNo) ? "" : "Order No - " + child.CustomerOrderNo,
                                child.InvoiceNotes,
                                child.HaulageSell > 0 ? string.Format("    Price includes a haulage charge of {0:C}", child.HaulageSell) : ""
                            }, "\r\n", omitEmpty: false);
                                MasterTable.AddCell(new Phrase(defaultText, TableContentFontLarger));
                            }
                        }
                        else
                        {
                            var defaultText = FenbeNia.StringHelper.Join(new[]
                            {
                                string.Format("{0}{1} - {2} - {3}", child.EventItemTypeId == 7 ? "" : child.TicketNo + ", ", child.UnitDesc, child.ProductName, child.WasteTypeDesc),
                                string.IsNullOrEmpty(child.CustomerOrderNo) ? "" : "Order No - " + child.CustomerOrderNo,
                                child.InvoiceNotes,
                                child.HaulageSell > 0 ? string.Format("    Price includes a haulage charge of {0:C}", child.HaulageSell) : ""
                            }, "\r\n", omitEmpty: false);
                            // Grouped lines drop the "Ticket: " prefix, because TicketNo already
                            // reads like "3 Tickets".
                            MasterTable.AddCell(new Phrase(defaultText, TableContentFontLarger));
                        }
                    }
                }

                MasterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Pay-by-weight quantities are shown in kilograms with trailing zeros and the dot
                // removed, for example 1250.00 becomes "1250 kg".
                if (child.EventTypeId == 10 && !string.IsNullOrEmpty(extraSettings.ProductDescriptionTradePayByWeight))
                {
                    MasterTable.AddCell(new Phrase(FenbeNia.StringHelper.RemoveAppendingZerosAndDot(child.Qty.ToString()) + " kg", TableContentFontLarger));
                }
                else
                {
                    MasterTable.AddCell(new Phrase(child.Qty.ToString(), TableContentFontLarger));
                }
                
                // Prices are rounded to two places through a string round trip, so 12.345 is shown
                // as 12.35 or 12.34, depending on the rounding mode of the format. The result is
                // shown with no currency sign.
                MasterTable.AddCell(new Phrase(Convert.ToDecimal(string.Format("{0:0.00}", child.UnitPrice)).ToString(), TableContentFontLarger));
                MasterTable.AddCell(new Phrase(Convert.ToDecimal(string.Format("{0:0.00}", child.Net)).ToString(), TableContentFontLarger));
            }

            // Each page builds its own table from its from/to slice, so the header row appears
            // again on every page of the record.
            MasterTable.WriteSelectedRows(0, ((to - from) + i), 20, 585, cb);
        }

        /// <summary>
        /// A class required to reset pdf props per page.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {

            /// <summary>
            /// Both page event overrides do nothing. Per-page drawing is done by
            /// GenerateReportData, which calls AddBackground, AddHeader and AddMessageBoxes for
            /// each page itself.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }

            /// <summary>
            /// Writes one line of text starting at (left, top) in Helvetica at the given size, with
            /// the CP1252 encoding and without embedding the font. BeginText and EndText must
            /// enclose the text operators in pairs.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {

                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                // A new BaseFont is created on every call.
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }

        }
    }
}
