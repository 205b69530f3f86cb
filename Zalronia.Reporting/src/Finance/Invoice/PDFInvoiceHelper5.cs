/*
 * Renders a batch of invoice records, and optionally their job tickets, into one A4 PDF held in a
 * memory stream, using iTextSharp. GeneratePDF stores the records and settings in static fields,
 * opens the document and lets GenerateReportData add each record's line table, merging trade lines
 * first when asked. The nested page-event class draws the invoice header, first-page message boxes
 * and column headings as each page starts, and the delivery-address and totals footer as each page
 * ends. Those handlers read CurrentRecord, InvoicePrinted, printFooterTotals and printingTickets,
 * so the main loop must set these flags in step with every new page.
 */
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using FenbeNia;
using FenbeNia.Transactions;
using Image = iTextSharp.text.Image;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Nearly all state here is static. That is how the nested page-event class, which holds no
    /// instance reference, reads the current record and the flags. It also means every instance
    /// shares the same values.
    /// </summary>
    public class PDFInvoiceHelper5 : PDFInvoiceBase
    {
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// Background colour for the highlighted contract-advance columns, passed to
        /// WebColors.GetRgbColor. AddProduct and AddTableHeader both use it, so the shaded headings
        /// and the shaded cells below them match.
        /// </summary>
        static string _advanceHighlightColor = "#E2E2E2";

        /// <summary>
        /// Shared fonts built once from the PDFBase settings. The small variant is one point below
        /// the table content size and the larger bold variant is two points above it.
        /// </summary>
        protected static Font TableHeaderFont = FontFactory.GetFont(PDFBase.BoldFont, PDFBase.TableHeaderFontSize, PDFBase.StandardFontStyle, PDFBase.TableFontColour);
        protected static Font TableSmallFont = FontFactory.GetFont(PDFBase.StandardFont, PDFBase.TableContentFontSize - 1, PDFBase.StandardFontStyle, PDFBase.TableFontColour);
        protected static Font TableContentFont = FontFactory.GetFont(PDFBase.StandardFont, PDFBase.TableContentFontSize, PDFBase.StandardFontStyle, PDFBase.TableFontColour);
        protected static Font TableContentFontBold = FontFactory.GetFont(PDFBase.BoldFont, PDFBase.TableContentFontSize, PDFBase.BoldFontStyle, PDFBase.TableFontColour);
        protected static Font TableContentFontBoldLarger = FontFactory.GetFont(PDFBase.BoldFont, PDFBase.TableContentFontSize + 2, PDFBase.BoldFontStyle, PDFBase.TableFontColour);


        /// <summary>
        /// Five-cell header row: spacer, bill-to address cell, spacer, document details cell,
        /// spacer. GenerateMainTable rebuilds all three objects before each header. AddElement
        /// appends to a cell, so reused cells would repeat the previous page's content.
        /// </summary>
        static PdfPTable dtMain;
        static PdfPCell cellLeft;
        static PdfPCell cellRight;




        /// <summary>
        /// Two-column footer table with the delivery address on the left and the totals on the
        /// right. GenerateMainBottomTable rebuilds it on every footer for the same reason as
        /// dtMain.
        /// </summary>
        static PdfPTable dtMainBottom;
        static PdfPCell cellLeftBottom;
        static PdfPCell cellRightBottom;

        /// <summary>
        /// Sending company, set by GeneratePDF. The ticket header, the trade and skip tickets and
        /// the material ticket read its contact details, waste carrier number, VAT and licence
        /// numbers. Its header image URL supplies the logo.
        /// </summary>
        public static FenbeNia.CompanyInformation Sender;

        /// <summary>
        /// Settings passed to GeneratePDF. AddMessageBoxes can overwrite AddressPosition and
        /// ContractServicesHeaderMessage for a consolidated record. OnStartPage reads the message
        /// to decide whether to draw the email frame.
        /// </summary>
        static ExtraSettings extraSettings;

        /// <summary>
        /// Index into _reportItems of the record being rendered. GenerateReportData advances it
        /// only after a record is finished, so it equals the record count once the loop ends. That
        /// is why the header and footer code check it against the count before indexing.
        /// </summary>
        public static int CurrentRecord = 0;
        /// <summary>
        /// False while the current record's header pages and rows are being laid out, and true once
        /// its rows are in. RenderInvoiceHeader and AddTableHeader draw only while it is false, so
        /// ticket pages get no invoice header or column heading.
        /// </summary>
        public static bool InvoicePrinted = false;
        /// <summary>
        /// Set once a record's totals footer has been printed. RenderInvoiceFooter uses it to
        /// decide whether a page ending still belongs to the previous record.
        /// </summary>
        public static bool footerTotalsPrinted = false;
        /// <summary>
        /// Set after a record's last row is added, so the footer of the page that ends next carries
        /// Nett, VAT and Total. The footer clears it after printing, so the totals appear once per
        /// record.
        /// </summary>
        public static bool printFooterTotals = false;
        /// <summary>
        /// True while ticket pages are written, so RenderInvoiceFooter draws no footer on them.
        /// </summary>
        public static bool printingTickets = false;
        /// <summary>
        /// Writer of the current document. OnStartPage draws the email frame on this writer's
        /// direct content rather than on the writer it is handed.
        /// </summary>
        public static PdfWriter pdfWrite;

        /// <summary>
        /// Header logo loaded from Sender.ImgHeaderUrl. When it is null, both the email invoice
        /// heading and the ticket header leave the logo out.
        /// </summary>
        static iTextSharp.text.Image hi;
        /// <summary>
        /// Set true only by GeneratePDF and cleared when the first page has started. The message
        /// boxes therefore appear on the document's first page, not at the start of later records.
        /// </summary>
        public static bool FirstPage;

        /// <summary>
        /// Page-event handler attached to the writer by both constructors. iText calls OnStartPage
        /// as each page starts, including the page started by Open and each NewPage or automatic
        /// break, and calls OnEndPage as each page finishes. Everything drawn here therefore
        /// repeats on the continuation pages of a long invoice.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // The header draws nothing once the record's rows are in, or after the last
                // record. Otherwise every page of a long invoice repeats it.
                RenderInvoiceHeader(document, writer);

                if (FirstPage)
                {
                    // Message boxes follow the header and come before the column heading, so they
                    // sit between the two in the page flow. This call can also set the
                    // consolidated header message that the frame test below reads.
                    AddMessageBoxes(document, writer);
                }

                // The column heading is a separate table added at every page start. Its column
                // widths must therefore match the widths AddDataRows uses for the same kind of
                // record.
                AddTableHeader(document, writer);




                // Email output only. A rectangle is stroked from y 155 up to a top edge while a
                // record's rows are still being laid out and no contract-services message is set.
                // Coordinates are PDF points from the page's bottom-left corner, so 155 lies just
                // above the footer, which is written from 145 downward.
                if (PageFormatType == FormatType.Email)
                    if (string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage) && !InvoicePrinted)
                    {
                        PdfContentByte cb = pdfWrite.DirectContent;
                        cb.SetLineWidth(1f);
                        cb.MoveTo(570, 155);
                        cb.LineTo(25, 155);

                        // Stays false unless a first-page message box needs a lower top edge. In
                        // that case the default top of 552 is not used.
                        bool addLineToHeader = false;
                        if (FirstPage)
                        {

                            // A credit note with a reason gets a reason box near the top of the
                            // first page, so the frame's top edge drops to 490.
                            if (_reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
                            {
                                cb.LineTo(25, 490);
                                cb.LineTo(570, 490);
                                addLineToHeader = true;
                            }


                            // An invoice-run message also lowers the frame's top edge, to 500.
                            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                            {
                                cb.LineTo(25, 500);
                                cb.LineTo(570, 500);
                                addLineToHeader = true;
                            }

                        }

                        if (!addLineToHeader)
                        {
                            cb.LineTo(25, 552);
                            cb.LineTo(570, 552);
                        }


                        // Closes the rectangle down the right side to the starting corner. Nothing
                        // appears on the page until Stroke is called.
                        cb.LineTo(570, 155);
                        cb.Stroke();
                    }

                // Cleared after the first page has started, so AddMessageBoxes and the lowered
                // frame apply to that page only.
                FirstPage = false;
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // Every page ending calls the footer. RenderInvoiceFooter works out which record
                // the page belongs to and skips ticket pages.
                RenderInvoiceFooter(document, writer);
            }

            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                cb.SetFontAndSize(BaseFont.CreateFont("Helvetica", "Cp1252", false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }

        /// <summary>
        /// Constructor paddings, kept so GenerateReportData can restore the margins before each
        /// record's pages once ticket pages have changed them.
        /// </summary>
        public static int _paddingLeft;
        public static int _paddingTop;

        public static int _paddingRight;

        public static int _paddingBottom;

        /// <summary>
        /// Creates an A4 document over a new memory stream and attaches the page-event handler.
        /// iText's Document takes margins in left, right, top, bottom order, so the third and
        /// fourth arguments are swapped relative to this constructor's parameters. The writer and
        /// paddings go into static fields, so building another instance replaces them for every
        /// instance.
        /// </summary>
        public PDFInvoiceHelper5(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            _paddingLeft = paddingLeft;
            _paddingTop = paddingTop;
            _paddingRight = paddingRight;
            _paddingBottom = paddingBottom;

            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Must be attached before Open, because the first page starts inside Open and its
            // header comes from this handler.
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same as the other constructor, but lets the caller keep the memory stream open after the
        /// document closes. With closeStream false, the stream can still be rewound and read once
        /// GeneratePDF returns.
        /// </summary>
        public PDFInvoiceHelper5(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeStream)
        {
            _paddingLeft = paddingLeft;
            _paddingTop = paddingTop;
            _paddingRight = paddingRight;
            _paddingBottom = paddingBottom;

            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // With false, closing the document leaves DocumentMemoryStream open. The writer's
            // default is to close the stream together with the document.
            pdfWrite.CloseStream = closeStream;
        }

        /// <summary>
        /// Sets all shared state before PDFDocument.Open. Open starts the first page, and the
        /// page-event handler at once renders record 0's header from _reportItems, Sender,
        /// extraSettings and FirstPage. After Close the stream is rewound and returned.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, FenbeNia.CompanyInformation sender, ExtraSettings _extraSettings, PDFBase.FormatType format)
        {
            PDFBase.ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            PDFBase.PageFormatType = format;
            extraSettings = _extraSettings;
            CurrentRecord = 0;
            InvoicePrinted = false;


            // The logo is loaded before Open so that the first page's header can already use it.
            hi=TransalateImageUrlToImage(Sender.ImgHeaderUrl);



            // These static flags keep whatever the previous document left in them, so they must be
            // reset here before the first page starts.
            FirstPage = true;
            footerTotalsPrinted = false;



            // Open starts the first page. The first record's header, message boxes and column
            // heading are therefore in place before any row is added.
            PDFDocument.Open();
            GenerateReportData();
            // Close ends the last page, so the final footer is drawn during this call.
            PDFDocument.Close();
            // Setting Position on a closed MemoryStream throws. That happens when the writer
            // closed the stream along with the document, and the empty catch lets the method still
            // return the stream.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch { }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Renders every record in order. For each record it resets the margins and flags, starts a
        /// new page (except for record 0, which already has the page Open started), may merge trade
        /// lines, and adds the rows. It then arms the totals for the next footer, and tickets may
        /// follow on their own pages. CurrentRecord is advanced only at the end of each pass, so
        /// the page events always see the record being worked on.
        /// </summary>
        private void GenerateReportData()
        {
            BaseColor baseColor = BaseColor.BLACK;

            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            
            // Decided from the first record only. If that record is free-form,
            // PDFBase.AttachTickets is switched off for the whole run, and nothing here turns it
            // back on.
            if (_reportItems[CurrentRecord].ProductFreeForm)
            {
                PDFBase.AttachTickets = false;
            }

            // Read after Open has already run the first page's start event. Each pass of the loop
            // resets AddressPosition and ContractServicesHeaderMessage to these values.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            while (!(CurrentRecord == _reportItems.Count))
            {
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                // Restores the constructor paddings before the record's first page. Margins set
                // here take effect only from the next page, and ticket pages used margins of their
                // own.
                PDFDocument.SetMargins(_paddingLeft, _paddingTop, _paddingRight, _paddingBottom);
                // InvoicePrinted must be false before NewPage, so that the start of the new page
                // draws this record's header and column heading. The same NewPage ends the
                // previous page, whose footer record is chosen by the rule in RenderInvoiceFooter.
                InvoicePrinted = false;
                // Record 0 already sits on the page Open started, so it needs no new page.
                if (CurrentRecord != 0)
                    PDFDocument.NewPage();



                // No totals appear while this record's rows are laid out. Pages that break during
                // the rows get a footer without totals.
                printFooterTotals = false;

                // Merging runs only when the record has lines and OutputGroupingTrade is set and
                // non-zero. Lines with event type id 5, 9, 11, 8 or 13 can be merged. All other
                // lines, including those with no event type, are left unchanged and listed after
                // the merged ones, so the original line order is not kept.
                if (_reportItems[CurrentRecord].Products.Any() &&
                _reportItems[CurrentRecord].OutputGroupingTrade != null && _reportItems[CurrentRecord].OutputGroupingTrade != 0)
                {
                    var bulkList = new List<PDFInvoiceBase.PDFInvoiceItem.Product>();
                    var bulkList_upper = _reportItems[CurrentRecord].Products.Where(p => p.EventTypeId == 5 || p.EventTypeId == 9 || p.EventTypeId == 11 || p.EventTypeId == 8 || p.EventTypeId == 13).ToList();
                    // Every other line goes to this list, including products with no event type,
                    // which never match the equality tests in the upper list.
                    var bulkList_lower = _reportItems[CurrentRecord].Products.Where(p => p.EventTypeId != 5 && p.EventTypeId != 9 && p.EventTypeId != 11 && p.EventTypeId != 8 && p.EventTypeId != 13).ToList();

                    // Mode 1 merges matching lines across all dates. Example: four lines with the
                    // same product, waste type, unit and unit price on two days become one line.
                    // Its Qty, Net, HaulageSell and GoodsSell are summed, its date is the earliest
                    // one, and its TicketNo reads "4 Tickets". A group of one keeps its own ticket
                    // number. When the first line's EventItemTypeId is 7, the ticket text is
                    // empty.
                    if (_reportItems[CurrentRecord].OutputGroupingTrade == 1)
                    {
                        // Fields that are neither keyed nor summed come from the group's first
                        // line. QtyDivider is summed with missing values counted as 0, so a merged
                        // line always has a value.
                        bulkList_upper = bulkList_upper
                            .GroupBy(p => new { p.ProductCode, p.ProductName, p.WasteType, p.WasteTypeDesc, p.Unit, p.UnitPrice })
                            .Select(p => new PDFInvoiceBase.PDFInvoiceItem.Product()
                            {
                                OrderNo = p.First().OrderNo,
                                ProductCode = p.Key.ProductCode,
                                ProductName = p.Key.ProductName,
                                WasteType = p.Key.WasteType,
                                WasteTypeDesc = p.Key.WasteTypeDesc,
                                QtyDivider = p.Sum(a => a.QtyDivider ?? 0),
                                BinsOnSite = p.First().BinsOnSite,
                                CollectionsPerFreq = p.First().CollectionsPerFreq,
                                Qty = p.Sum(a => a.Qty),
                                UnitPrice = p.Key.UnitPrice,
                                Net = p.Sum(a => a.Net),
                                CollectionAddressName = p.First().CollectionAddressName,
                                CollectionAddress1 = p.First().CollectionAddress1,
                                CollectionAddress2 = p.First().CollectionAddress2,
                                CollectionPostcode = p.First().CollectionPostcode,
                                HaulierRef = p.First().HaulierRef,
                                TippTicketNo = p.First().TippTicketNo,
                                Date = p.Min(q => q.Date),
                                Vehicle = p.First().Vehicle,
                                TicketNo = p.First().EventItemTypeId != 7 ? ((p.Count()) > 1 ? (p.Count()) + " " + "Tickets" : p.First().TicketNo) : "",
                                UnitDesc = p.First().UnitDesc,
                                HaulageSell = p.Sum(a => a.HaulageSell),
                                GoodsSell = p.Sum(a => a.GoodsSell),
                                FreeTextInvoiceDesc = p.First().FreeTextInvoiceDesc,
                                EventTypeId = p.First().EventTypeId,
                                EventItemTypeId = p.First().EventItemTypeId,
                            }).ToList();
                    }
                    else if (_reportItems[CurrentRecord].OutputGroupingTrade == 2)
                    {
                        // Mode 2 adds the calendar day to the key. The four lines above then split
                        // by day: three lines on one day give "3 Tickets", and the single line on
                        // the next day keeps its own ticket number. Each merged line takes the
                        // midnight of its day as its date. Any other non-zero mode leaves the
                        // upper lines unmerged but still moves them ahead of the rest.
                        bulkList_upper = bulkList_upper
                            .GroupBy(p => new { p.ProductCode, p.ProductName, p.WasteType, p.WasteTypeDesc, p.Date.Date, p.Unit, p.UnitPrice })
                            .Select(p => new PDFInvoiceBase.PDFInvoiceItem.Product()
                            {
                                OrderNo = p.First().OrderNo,
                                ProductCode = p.Key.ProductCode,
                                ProductName = p.Key.ProductName,
                                WasteType = p.Key.WasteType,
                                WasteTypeDesc = p.Key.WasteTypeDesc,
                                QtyDivider = p.Sum(a => a.QtyDivider ?? 0),
                                BinsOnSite = p.First().BinsOnSite,
                                CollectionsPerFreq = p.First().CollectionsPerFreq,
                                Qty = p.Sum(a => a.Qty),
                                UnitPrice = p.Key.UnitPrice,
                                Net = p.Sum(a => a.Net),
                                CollectionAddressName = p.First().CollectionAddressName,
                                CollectionAddress1 = p.First().CollectionAddress1,
                                CollectionAddress2 = p.First().CollectionAddress2,
                                CollectionPostcode = p.First().CollectionPostcode,
                                HaulierRef = p.First().HaulierRef,
                                TippTicketNo = p.First().TippTicketNo,
                                Date = p.Key.Date,
                                Vehicle = p.First().Vehicle,
                                TicketNo = p.First().EventItemTypeId != 7 ? ((p.Count()) > 1 ? (p.Count()) + " " + "Tickets" : p.First().TicketNo) : "",
                                UnitDesc = p.First().UnitDesc,
                                HaulageSell = p.Sum(a => a.HaulageSell),
                                GoodsSell = p.Sum(a => a.GoodsSell),
                                FreeTextInvoiceDesc = p.First().FreeTextInvoiceDesc,
                                EventTypeId = p.First().EventTypeId,
                                EventItemTypeId = p.First().EventItemTypeId,
                            }).ToList();
                    }


                    bulkList.AddRange(bulkList_upper);
                    bulkList.AddRange(bulkList_lower);




                    // Replaces the record's product list in place, so after the call the caller's
                    // record object holds the merged lines.
                    _reportItems[CurrentRecord].Products = bulkList;
                }

                // Only the array's length is used, as the end index for AddDataRows.
                PDFInvoiceBase.PDFInvoiceItem.Product[] tempProducts = _reportItems[CurrentRecord].Products.ToArray();

                AddDataRows(0, tempProducts.Count());

                // With all rows added, these flags arm the footer of the page that ends next.
                // InvoicePrinted stops further headers and column headings, and printFooterTotals
                // makes the next RenderInvoiceFooter print Nett, VAT and Total.
                footerTotalsPrinted = false;
                InvoicePrinted = true;
                printFooterTotals = true;

                // Tickets follow an invoice but never a credit note, and only while AttachTickets
                // is on.
                if (PDFBase.AttachTickets && !_reportItems[CurrentRecord].CreditNote)
                {
                    // Fixed margins for the ticket pages. They apply from the page begun by the
                    // NewPage below.
                    PDFDocument.SetMargins(25, 30, 25, 10);

                    // This NewPage ends the invoice's last page before printingTickets is set, so
                    // that page still gets its footer with totals.
                    PDFDocument.NewPage();
                    // Suppresses the footer on every ticket page. It is cleared afterwards, so the
                    // page that ends when the next record starts gets a footer again.
                    printingTickets = true;
                    AddTickets();
                    printingTickets = false;
                }

                CurrentRecord++;
            }
        }

        /// <summary>
        /// Builds one table holding the current record's rows, from Products[from] up to but not
        /// including Products[to], and adds it to the document. iText splits the table across
        /// pages, and each new page starts with the header and column heading again. The column
        /// widths for each kind of record must match AddTableHeader's. For contract-advance
        /// invoices the range is ignored and every product is listed.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            PdfPTable dataTable = null;
            if (_reportItems[CurrentRecord].CreditNote)
            {
                // Credit notes use the eight-column layout whatever the invoice type, with one row
                // per product from AddProductArrearsCredit.
                dataTable = PDFBase.CreateTable(new float[] { 12, 12, 10, 30, 8, 8, 10, 10 }, 4, 0, "none");
                // SplitRows true and KeepTogether false let a long table run on to later pages and
                // break inside rows, instead of moving to a new page as one block.
                dataTable.SplitRows = true;
                dataTable.KeepTogether = false;
                // Same 98 percent width as the heading table from AddTableHeader, so the rows line
                // up under their column headings.
                dataTable.WidthPercentage = 98;
                dataTable.SpacingBefore = 1;
                dataTable.SpacingAfter = 1;

                while (!(from == to))
                {
                    PDFInvoiceItem.Product item = _reportItems[CurrentRecord].Products[from];
                    AddProductArrearsCredit(item.Date, item.Vehicle, item.TicketNo, item.TippTicketNo, item.ProductName, item.UnitDesc, item.Qty, item.UnitPrice, item.Net, item.ProductCode, item.WasteType, item.WasteTypeDesc, item.EventTypeId, item.EventItemTypeId, dataTable);

                    from++;
                }
            }
            else
            {



                // Table shape by invoice type. Contract advance uses eight columns. Arrears uses
                // two columns when free-form, five for a consolidated ('C') record and eleven
                // otherwise.
                switch (_reportItems[CurrentRecord].InvType)
                {
                    case PDFBase.InvoiceType.ContractAdvance:
                        dataTable = PDFBase.CreateTable(new float[] { 10, 45, 10, 10, 15, 15, 10, 10 }, 2, 0.4f, "black");
                        break;
                    case PDFBase.InvoiceType.Arrears:
                        if (_reportItems[CurrentRecord].ProductFreeForm)
                        {
                            dataTable = PDFBase.CreateTable(new float[] { 90, 10 }, 6, 0f, "none");
                        }
                        else
                        {
                            if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                            {
                                dataTable = PDFBase.CreateTable(new float[] { 60, 15, 8, 10, 10 }, 6, 0.4f, "black");
                            }
                            else
                            {
                                dataTable = PDFBase.CreateTable(new float[] { 11, 12, 10, 17, 21, 11, 8, 11, 11, 11, 11 }, 4, 0, "none");
                            }
                        }



                        break;

                    default:
                        break;
                }



                // The same settings as the credit-note table and the heading table, so headings
                // and rows line up and the table can break across pages.
                dataTable.SplitRows = true;
                dataTable.KeepTogether = false;
                dataTable.WidthPercentage = 98;
                dataTable.SpacingBefore = 1;
                dataTable.SpacingAfter = 1;

                switch (_reportItems[CurrentRecord].InvType)
                {
                    case PDFBase.InvoiceType.ContractAdvance:
                        // Each advance row takes QtyDivider as its weeks-per-month text, blank
                        // when missing. Qty is passed on as the total-collections value.
                        foreach (PDFInvoiceItem.Product wrinkle in _reportItems[CurrentRecord].Products)
                        {
                            AddProduct(wrinkle.OrderNo, wrinkle.ProductName,
                                wrinkle.QtyDivider.HasValue ? wrinkle.QtyDivider.Value.ToString() : "", wrinkle.BinsOnSite,
                                wrinkle.CollectionsPerFreq, Convert.ToDecimal(wrinkle.Qty), wrinkle.UnitPrice, wrinkle.Net, wrinkle.ProductCode, wrinkle.WasteType, wrinkle.WasteTypeDesc, dataTable);
                        }
                        break;
                    case PDFBase.InvoiceType.Arrears:
                        while (!(from == to))
                        {
                            PDFInvoiceItem.Product item = _reportItems[CurrentRecord].Products[from];
                            StringBuilder address = new StringBuilder();
                            address.Append(item.CollectionAddressName);
                            if (!string.IsNullOrEmpty(item.CollectionAddress1))
                            {
                                address.Append(", " + item.CollectionAddress1);
                            }
                            if (!string.IsNullOrEmpty(item.CollectionAddress2))
                            {
                                address.Append(", " + item.CollectionAddress2);
                            }
                            if (!string.IsNullOrEmpty(item.CollectionPostcode))
                            {
                                address.Append(", " + item.CollectionPostcode);
                            }
                            // A haulier reference is appended to the tip ticket number, or used
                            // alone when that number is empty. For example, "T1" with "H9" becomes
                            // "T1 / H9". The result is written back into the product, so it stays
                            // on the record after the call.
                            if (!string.IsNullOrEmpty(item.HaulierRef))
                            {
                                if (!string.IsNullOrEmpty(item.TippTicketNo))
                                {
                                    item.TippTicketNo = item.TippTicketNo + " / " + item.HaulierRef;
                                }
                                else
                                {
                                    item.TippTicketNo = item.HaulierRef;
                                }
                            }
                            // AddProductArrears chooses the consolidated, free-text or full layout
                            // from the record and from each line.
                            AddProductArrears(item.Date, item.Vehicle, item.ProductName, item.TicketNo, item.Qty.ToString(), item.UnitDesc, item.UnitPrice, item.HaulageSell, item.GoodsSell, item.Net, address.ToString(), item.TicketNo, item.TippTicketNo, item.FreeTextInvoiceDesc, _reportItems[CurrentRecord].ProductFreeFormText, item.ProductCode, item.WasteType, item.WasteTypeDesc, item.EventTypeId, item.EventItemTypeId, dataTable);

                            from++;
                        }

                        break;

                    default:
                        break;
                }
            }

            // The whole table is added in one call. iText lays it out over as many pages as it
            // needs and fires the page events at each break.
            PDFDocument.Add(dataTable);

            // This note explains the Freq columns. It is added only under a contract-advance
            // invoice that is not a credit note, which is also the only case where AddTableHeader
            // marks those headings with an asterisk.
            if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.ContractAdvance && !_reportItems[CurrentRecord].CreditNote)
            {
                PDFDocument.Add(new Phrase("    Freq is determined by the contract cycle, i.e. weekly or fortnightly.", FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
            }


        }

        /// <summary>
        /// Tickets are printed in DateIn order. A record whose TicketDetails is null adds no
        /// tickets.
        /// </summary>
        private void AddTickets()
        {
            if (_reportItems[CurrentRecord].TicketDetails != null)
                GenerateTickets(_reportItems[CurrentRecord].TicketDetails.OrderBy(a => a.DateIn).ToList());
        }

        /// <summary>
        /// Collection ids already covered by a trade ticket. The list is reset for each record's
        /// tickets, so a collection is printed at most once per record.
        /// </summary>
        private List<long> _processedCollectionIds { get; set; }

        /// <summary>
        /// Sends each ticket to a generator based on its event type id, testing in this order: 3 or
        /// 1 goes to the skip ticket, 4 to the material ticket, 6 from an external supplier to the
        /// tonnage ticket, and 5, 9 or 8 with a collection ticket number to the trade ticket.
        /// Entries matching none of these print nothing. Skip and material tickets start their own
        /// next page; the other two get their NewPage here.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
            _processedCollectionIds = new List<long>();

            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].EventTypeId == 3 || data[i].EventTypeId == 1)
                {
                    //Skip ticket
                    GenerateSkipTicket(data[i]);
                }
                else if (data[i].EventTypeId == 4 || data[i].EventTypeId == 1)
                {
                    //Material ticket
                    GenerateMaterialTicket(data[i]);
                }
                else if (data[i].EventTypeId == 6)
                {
                    //Standalone ticket
                    if (data[i].ExternalSupplier)
                    {
                        GenerateTonnageTicket(data[i].WeighbridgeTicket);
                        PDFDocument.NewPage();
                    }
                }
                else if (data[i].ColTicketNo != null && (data[i].EventTypeId == 5 || data[i].EventTypeId == 9 || data[i].EventTypeId == 8))
                {
                    // A trade ticket covers every job in its TradeJobList. Later entries whose
                    // ColTicketNo equals one of those CollectionIds are skipped, so the same
                    // collection is not printed twice.
                    if (!_processedCollectionIds.Contains(data[i].ColTicketNo.Value))
                    {
                        GenerateTradeTicket(data[i]);
                        PDFDocument.NewPage();
                    }
                }
            }

        }

        /// <summary>
        /// Prints one trade ticket summarising a list of trade jobs. Qty is the number of jobs and
        /// the ticket number is the lowest job ticket number: jobs 105, 102 and 110 show "Ticket
        /// No: 102" and "Qty: 3". Product, waste type and EWC come from the first job. An exception
        /// stops the ticket where it occurs, and GenerateTickets goes on with the next entry.
        /// </summary>
        private void GenerateTradeTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                var collectionTicketNo = "";
                var product = "";
                var wasteType = "";
                var ewcCode = "";
                var qty = 0;


                if (ticket.TradeJobList.Count > 0)
                {

                    // Recorded before anything is printed, so GenerateTickets can skip later
                    // entries for these collections.
                    _processedCollectionIds.AddRange(ticket.TradeJobList.Select(a => a.CollectionId));
                    product = ticket.TradeJobList[0].Product;
                    wasteType = ticket.TradeJobList[0].WastType;
                    ewcCode = ticket.TradeJobList[0].EWC;
                    qty = ticket.TradeJobList.Count;
                    collectionTicketNo = Convert.ToString(ticket.TradeJobList.Min(a => a.TicketNo));
                }



                PDFDocument.Add(new Paragraph(" "));

                // Each block is its own four-column table, separated from the next by a blank
                // paragraph, so every label and value sits in a fixed quarter of the width.
                PdfPTable table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                table.SetWidths(new float[] { 20, 20, 20, 20 });
                table.AddCell(new Phrase(string.Format("Date: {0}", ticket.Date), TableContentFontBold));
                table.AddCell(new Phrase(string.Format("Ticket No: {0}", collectionTicketNo), TableContentFontBold));
                table.AddCell(new Phrase(String.Format("Time on site: {0}", ticket.TimeOnSite) ?? "", TableContentFontBold));
                table.AddCell(new Phrase(String.Format("Time off site: {0}", ticket.TimeOffSite) ?? "", TableContentFontBold));
                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));

                Font f = TableContentFont;

                table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                table.SetWidths(new float[] { 20, 20, 20, 20 });
                table.AddCell(new Phrase("Product: " + product, f));
                table.AddCell(new Phrase("Waste Type: " + wasteType, f));
                table.AddCell(new Phrase("EWC: " + ewcCode, f));
                table.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, f));
                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));

                table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                table.SetWidths(new float[] { 20, 20, 20, 20 });
                table.AddCell(new Phrase(string.Format("Qty: {0}", qty), f));
                table.AddCell(new Phrase(" ", f));
                table.AddCell(new Phrase(" ", f));
                table.AddCell(new Phrase(" ", f));
                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));



                table = PDFBase.CreateTable(new float[] { 40, 20 }, 4, 0, "none");
                table.SetWidths(new float[] { 40, 20 });
                // The disposal site and permit number are fixed text, the same on every trade
                // ticket. Only the SIC code comes from the ticket.
                table.AddCell(new Phrase(string.Format("Disposal Site: {0}", "Unit 1, Example Road, London, AB1 2CD"), f));
                table.AddCell(new Phrase(string.Format("Sic code: {0}", ticket.SicCode), f));
                table.AddCell(new Phrase(string.Format("Permit Number: EPR/XX0000XX"), f));
                table.AddCell(new Phrase(" "));

                PDFDocument.Add(table);


                PDFDocument.Add(new Paragraph(" "));


                table = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                table.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", f));
                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));



                //Generic info


                table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0f, "none");
                table.SetWidths(new float[] { 50, 50 });
                table.AddCell(new Phrase("Account Address:", TableContentFontBold));
                table.AddCell(new Phrase("Delivery Address:", TableContentFontBold));
                // Every value takes its own line, so a null or empty address part still leaves an
                // empty line in the block.
                table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode),

                    TableContentFont));

                table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo,
                    ticket.AddressName,
                    ticket.AddressLine1,
                    ticket.AddressLine2,
                    ticket.AddressLine3,
                    ticket.AddressLine4,
                    ticket.AddressPostcode),
                    TableContentFont));
                PDFDocument.Add(table);


                PDFDocument.Add(new Paragraph(" "));

                table = PDFBase.CreateTable(new float[] { 100 }, 4, 0f, "none");
                table.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, f));
                table.AddCell(new Paragraph("Driver: " + ticket.Driver, f));

                // The waste carrier number comes from Sender, not from the ticket.
                table.AddCell(new Paragraph("Waste Carriers Licence No.: " + Sender.WasteCarrierNo, f));
                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));

                table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                table.SetWidths(new float[] { 50, 50 });
                table.AddCell(new Phrase("Customer: " + ticket.MobileCustomerSignedName, TableContentFontBold));
                table.AddCell(new Phrase("Driver: " + ticket.Driver, TableContentFontBold));




                // A missing signature becomes an empty cell. This keeps the row at two cells;
                // iText does not draw an incomplete row.
                if (ticket.TradeCustomerSignature != null)
                {
                    table.AddCell(iTextSharp.text.Image.GetInstance(ticket.TradeCustomerSignature));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.TradeDriverSignature != null)
                {
                    table.AddCell(iTextSharp.text.Image.GetInstance(ticket.TradeDriverSignature));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));




                //Photos
                if (ticket.AssociatedImages.Any())
                {
                    // Photos go on a page of their own, one per full-width row, and only when the
                    // ticket has any.
                    PDFDocument.NewPage();

                    table = PDFBase.CreateTable(new float[] { 100 }, 4, 0f, "none");
                    table.SetWidths(new float[] { 100 });
                    foreach (var item in ticket.AssociatedImages)
                    {
                        table.AddCell(iTextSharp.text.Image.GetInstance(item, BaseColor.RED));

                    }

                    PDFDocument.Add(table);
                }





            }
            catch (Exception ex)
            {
                string message = ex.Message;
            }
        }

        /// <summary>
        /// Prints a weighbridge ticket: the header, vehicle details, the two addresses, one row per
        /// weighed item with tare, gross and net, then operator and driver signatures. It is used
        /// for standalone external-supplier entries and after a skip ticket whose weighbridge items
        /// have a positive net total. The caller starts the next page, and an error stops the
        /// ticket where it occurs.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {
            try
            {
                AddTicketGenericHeader();

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                table.SetWidths(new float[] { 20, 20, 20, 20 });
                table.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Driver: " + ticket.Driver, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Date:" + ticket.Date, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));

                table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0f, "none");
                table.SetWidths(new float[] { 50, 50 });
                table.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase(
                    string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                        ticket.AccountName,
                        ticket.AccountAddressLine1,
                        ticket.AccountAddressLine2,
                        ticket.AccountAddressLine3,
                        ticket.AccountAddressPostcode),
                        FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                table.AddCell(new Phrase(
                    string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                        ticket.DeliveryAddressName,
                        ticket.DeliveryAddressLine1,
                        ticket.DeliveryAddressLine2,
                        ticket.DeliveryAddressLine3,
                        ticket.DeliveryAddressPostcode),
                        FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));


                // Nine equal columns. The heading row and each item row fill exactly nine cells.
                table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 }, 4, 0f, "none");
                table.SetWidths(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 });
                Font f = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
                table.AddCell(new Paragraph("Product", f));
                table.AddCell(new Paragraph("Unit", f));
                table.AddCell(new Paragraph("Container", f));
                table.AddCell(new Paragraph("Qty", f));
                table.AddCell(new Paragraph("Tare", f));
                table.AddCell(new Paragraph("Gross", f));
                table.AddCell(new Paragraph("Net", f));
                table.AddCell(new Paragraph("PPU", f));
                table.AddCell(new Paragraph("Net Total", f));

                f = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
                foreach (var item in ticket.Items)
                {
                    table.AddCell(new Paragraph(item.Product, f));
                    table.AddCell(new Paragraph(item.Unit, f));
                    table.AddCell(new Paragraph(item.Container, f));
                    table.AddCell(new Paragraph(item.Qty.ToString(), f));
                    table.AddCell(new Paragraph(item.WeightTare.ToString(), f));
                    table.AddCell(new Paragraph(item.WeightGross.ToString(), f));
                    table.AddCell(new Paragraph(item.WeightNett.ToString(), f));
                    // PPU and Net go straight into the paragraphs, so they print exactly as the
                    // item holds them, with no currency formatting here.
                    table.AddCell(new Paragraph(item.PPU, f));
                    table.AddCell(new Paragraph(item.Net, f));

                }

                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0f, "none");
                table.SetWidths(new float[] { 50, 50 });
                table.AddCell(new Phrase("Operator Signature: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                table.AddCell(new Phrase("Driver Signature: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                // Set after the label row, so only the signature row gets the fixed 100-point
                // height.
                table.DefaultCell.FixedHeight = 100f;
                if (ticket.OperatorSignature != null)
                {
                    // GetInstance with ImageFormat.Png encodes the System.Drawing signature as PNG
                    // before placing it in the cell.
                    table.AddCell(Image.GetInstance(ticket.OperatorSignature, ImageFormat.Png));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    table.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Png));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(table);
            }
            catch (Exception ex)
            {
                string message = ex.Message;
            }
        }

        /// <summary>
        /// Prints a material ticket. It shows the company VAT and site licence, the ticket and
        /// order details, both addresses, a twelve-column item table with whole-number weights, and
        /// then the from and to signatures and the waste hierarchy statement. It ends with a
        /// NewPage, so the next ticket starts on a fresh page.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                Font nonBoldFont = TableContentFont;

                Font boldFont = TableContentFontBold;


                PDFDocument.Add(new Paragraph(" "));

                PdfPTable table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                table.AddCell(new Paragraph("VAT Reg: " + Sender.VatNo, boldFont));
                table.AddCell(new Paragraph("Site License: " + Sender.LicenceNo, boldFont));
                table.AddCell(new Phrase("Date: " + ticket.Date, boldFont));
                table.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), boldFont));

                table.AddCell(new Phrase("Material Ticket: " + ticket.TicketNo, boldFont));

                // The tip ticket number and outlet appear only when a tip ticket exists and
                // differs from the material ticket number. Otherwise two blank cells keep the row
                // at four cells.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    table.AddCell(new Paragraph("Ticket No: " + ticket.TipTicketNo, boldFont));
                    table.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, boldFont));

                }
                else
                {
                    table.AddCell(new Paragraph(" ", boldFont));
                    table.AddCell(new Paragraph(" ", boldFont));
                }

                table.AddCell(new Phrase("Order No: " + ticket.OrderNo, boldFont));
                table.AddCell(new Paragraph("Driver: " + ticket.Driver, boldFont));
                table.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, boldFont));
                // A null carrier registration prints the label alone.
                if (ticket.CarrierReg != null)
                {
                    table.AddCell(new Paragraph("Carrier Reg: " + ticket.CarrierReg, boldFont));
                }
                else
                {
                    table.AddCell(new Paragraph("Carrier Reg:  ", boldFont));
                }
                table.AddCell(new Paragraph("Haulier Ref: " + ticket.HaulierRef, boldFont));

                table.AddCell(new Paragraph("Cust Order No: " + ticket.CustomerOrderNo, boldFont));

                // Colspan set on DefaultCell stays in force for every later cell in this table.
                // The notes cell and the two blank cells after it therefore each span three
                // columns.
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    table.DefaultCell.Colspan = 3;
                    table.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, nonBoldFont));
                    table.AddCell(new Paragraph(" ", nonBoldFont));
                    table.AddCell(new Paragraph(" ", nonBoldFont));


                }
                else
                {
                    table.AddCell(new Paragraph(" ", nonBoldFont));
                    table.AddCell(new Paragraph(" ", nonBoldFont));
                    table.AddCell(new Paragraph(" ", nonBoldFont));

                }
                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));


                table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0f, "none");
                table.SetWidths(new float[] { 50, 50 });
                table.AddCell(new Phrase("Account Address:", boldFont));
                table.AddCell(new Phrase("Delivery Address:", boldFont));
                table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AccountNo,
                    ticket.AccountName,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode),
                    nonBoldFont));

                table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo,
                    ticket.AddressName,
                    ticket.AddressLine1,
                    ticket.AddressLine2,
                    ticket.AddressLine3,
                    ticket.AddressLine4,
                    ticket.AddressPostcode),
                    nonBoldFont));
                PDFDocument.Add(table);


                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                // Twelve columns. The heading row and each item row add exactly twelve cells.
                table = PDFBase.CreateTable(new float[] { 15, 7, 8, 15, 10, 10, 10, 10, 10, 10, 10, 10 }, 4, 0, "none");
                table.AddCell(new Paragraph("Product", boldFont));
                table.AddCell(new Paragraph("SIC", boldFont));
                table.AddCell(new Paragraph("EWC", boldFont));
                table.AddCell(new Paragraph("EWC Desc", boldFont));
                table.AddCell(new Paragraph("Unit", boldFont));
                table.AddCell(new Paragraph("Area", boldFont));
                table.AddCell(new Paragraph("Outlet", boldFont));
                table.AddCell(new Paragraph("Qty", boldFont));
                table.AddCell(new Paragraph("Container", boldFont));
                table.AddCell(new Paragraph("Gross", boldFont));
                table.AddCell(new Paragraph("Tare", boldFont));
                table.AddCell(new Paragraph("Net", boldFont));



                foreach (var item in ticket.TransactionItems.Select(x => x))
                {
                    table.AddCell(new Paragraph(item.Product, nonBoldFont));
                    table.AddCell(new Paragraph(item.SicCode, nonBoldFont));
                    table.AddCell(new Paragraph(item.EwcCode, nonBoldFont));
                    table.AddCell(new Paragraph(item.EwcDescription, nonBoldFont));
                    table.AddCell(new Paragraph(item.UnitofSale, nonBoldFont));
                    table.AddCell(new Paragraph(item.Area, nonBoldFont));
                    table.AddCell(new Paragraph(item.Outlet, nonBoldFont));
                    table.AddCell(new Paragraph(item.Quantity.ToString(), nonBoldFont));
                    table.AddCell(new Paragraph(item.Container, nonBoldFont));
                    // Weights are rounded to whole numbers by the "0" format, so 1234.6 prints as
                    // 1235.
                    table.AddCell(new Paragraph(String.Format("{0:0}", item.GrossWeight), nonBoldFont));
                    table.AddCell(new Paragraph(String.Format("{0:0}", item.TareWeight), nonBoldFont));
                    table.AddCell(new Paragraph(String.Format("{0:0}", item.NetWeight), nonBoldFont));
                }

                PDFDocument.Add(table);



                PDFDocument.Add(new Paragraph(" "));


                PDFDocument.Add(new Paragraph(" "));

                table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0f, "none");
                table.SetWidths(new float[] { 50, 50 });
                table.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, nonBoldFont));
                table.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, nonBoldFont));

                // Signatures form two pairs of label and image rows: from-customer and
                // from-driver, then to-customer and to-driver. Empty cells replace missing images.
                if (ticket.FromOtherSignature != null)
                {
                    table.AddCell(Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Png));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    table.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Png));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                table.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, nonBoldFont));
                table.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, nonBoldFont));
                if (ticket.ToOtherSignature != null)
                {
                    table.AddCell(Image.GetInstance(ticket.ToOtherSignature, ImageFormat.Png));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.ToEmployeeSigniture != null)
                {
                    table.AddCell(Image.GetInstance(ticket.ToEmployeeSigniture, ImageFormat.Png));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(table);


                PDFDocument.Add(new Phrase("\r\rI confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));

                // Ends the page here, which is why GenerateTickets adds no NewPage after a
                // material ticket.
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                string message = ex.Message;

            }
        }

        /// <summary>
        /// Prints a skip ticket as a series of four-column rows. They cover the type, order and
        /// ticket number; the sale and product; the site times; the waste type; parking and
        /// cancellation; skip numbers; tallies and weights; and SIC, EWC and disposal site.
        /// Addresses, vehicle, signatures and two photo slots follow. It ends with a NewPage, plus
        /// a tonnage ticket on its own page when the weighbridge net total is positive. An
        /// exception also starts a new page.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                string productDesc = "";
                string skipcode = "";
                string unitOfSale = "";
                // Product and type come from the first item whose ActivityType trims to "K". When
                // there is none, they stay empty strings.
                var processActivity = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (processActivity != null)
                {
                    skipcode = processActivity.Product;
                    productDesc = processActivity.ProductDescription;
                    unitOfSale = processActivity.UnitofSaleDescription;

                }


                //First line
                PdfPTable table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                table.SetWidths(new float[] { 20, 20, 20, 20 });
                table.AddCell(new Phrase("Type: " + unitOfSale, TableContentFontBold));
                table.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableContentFontBold));
                table.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableContentFontBold));
                table.AddCell(new Phrase("", TableContentFontBold));
                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));

                Font f = TableContentFont;
                table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                table.SetWidths(new float[] { 20, 20, 20, 20 });
                table.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), f));
                table.AddCell(new Phrase("Date: " + ticket.Date, f));
                table.AddCell(new Phrase("Product: (" + skipcode + ") " + productDesc, f));
                table.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, f));
                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));

                //Second line
                table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                table.SetWidths(new float[] { 20, 20, 20, 20 });
                table.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, f));
                table.AddCell(new Phrase("Time Start: " + ticket.TimeStart, f));
                table.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, f));
                table.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, f));
                PDFDocument.Add(table);


                PDFDocument.Add(new Paragraph(" "));

                //Third line

                var weighingProduct = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");

                table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                table.SetWidths(new float[] { 20, 20, 20, 20 });

                // The waste type is left out for unit-of-sale values del, delivery, rep and
                // reposition, compared in lower case. Two blank cells take its place.
                if (!string.IsNullOrWhiteSpace(unitOfSale) && (unitOfSale.ToLower() == "del" || unitOfSale.ToLower() == "delivery" || unitOfSale.ToLower() == "rep" || unitOfSale.ToLower() == "reposition"))
                {
                    table.AddCell(new Phrase("", f));
                    table.AddCell(new Phrase("", f));
                }
                else
                {
                    table.AddCell(new Phrase("Waste Type Code/Confirmed:", f));
                    table.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, f));
                }
                table.AddCell("");
                table.AddCell("");
                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));

                // fourth line

                table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                table.SetWidths(new float[] { 20, 20, 20, 20 });

                // ParkingTicket is text parsed by Convert.ToBoolean. Empty prints No, and "True"
                // or "False" in any case print Yes or No. Any other text throws, which ends the
                // ticket through the catch below. An empty ParkingTicketValue prints 0; otherwise
                // the value is parsed as a decimal using the current culture.
                table.AddCell(new Phrase("Parking Ticket: " + ((!string.IsNullOrEmpty(ticket.ParkingTicket)) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), f));
                table.AddCell(new Phrase("Parking Ticket Value: " + ((string.IsNullOrEmpty(ticket.ParkingTicketValue)) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), f));
                table.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), f));
                table.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, f));
                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));

                string skipCollNo = "";
                string skipDelNo = "";

                // The skip collected and delivered numbers come from the first item only. Their
                // row is added only when at least one of them is present.
                if (ticket.TransactionItems.Count > 0)
                {
                    skipCollNo = ticket.TransactionItems[0].SkipCollectedNo;
                    skipDelNo = ticket.TransactionItems[0].SkipDeliveredNo;
                }

                // fifth line
                if ((!string.IsNullOrEmpty(skipCollNo) || !string.IsNullOrEmpty(skipDelNo)))
                {
                    table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                    table.SetWidths(new float[] { 20, 20, 20, 20 });
                    table.AddCell(new Phrase("Skip Col No: " + skipCollNo, f));
                    table.AddCell(new Phrase("Skip Del No: " + skipDelNo, f));
                    table.AddCell(new Phrase("", f));
                    table.AddCell(new Phrase("", f));
                    PDFDocument.Add(table);
                    PDFDocument.Add(new Paragraph(" "));
                }


                PdfPTable table2;

                // sixth line
                table2 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                table2.SetWidths(new float[] { 20, 20, 20, 20 });
                // Tallies and weights share one table: a row with the two tallies padded to four
                // cells, then a row with gross, tare and net weights.
                table2.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, f));
                table2.AddCell(new Phrase("Tally 2: " + ticket.TareTally, f));
                table2.AddCell(new Phrase("", f));
                table2.AddCell(new Phrase("", f));

                table2.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight.ToString(), f));
                table2.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight.ToString(), f));
                table2.AddCell(new Phrase("Net Weight: " + ticket.NetWeight.ToString(), f));
                table2.AddCell(new Phrase("", f));
                PDFDocument.Add(table2);
                PDFDocument.Add(new Paragraph(" "));


                // seventh line
                table2 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                table2.SetWidths(new float[] { 20, 20, 20, 20 });
                table2.AddCell(new Phrase("SIC Code: " + ticket.SicCode, f));

                // The EWC code prefers the first item's value and falls back to the ticket's own
                // code when there are no items.
                string ewcCode = "";
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewcCode = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewcCode = ticket.EwcCode;
                }
                table2.AddCell(new Phrase("EWC Code: " + ewcCode, f));
                // Colspan 2 makes the disposal site fill the last two columns, which completes the
                // four-column row.
                table2.DefaultCell.Colspan = 2;
                table2.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, f));

                PDFDocument.Add(table2);
                PDFDocument.Add(new Paragraph(" "));


                // eighth line
                table = PDFBase.CreateTable(new float[] { 100 }, 4, 0f, "none");
                table.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", f));
                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));



                //Generic info


                table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0f, "none");
                table.SetWidths(new float[] { 50, 50 });
                table.AddCell(new Phrase("Account Address:", TableContentFontBold));
                table.AddCell(new Phrase("Delivery Address:", TableContentFontBold));
                table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode),
                    TableContentFont));

                table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo,
                    ticket.AddressName,
                    ticket.AddressLine1,
                    ticket.AddressLine2,
                    ticket.AddressLine3,
                    ticket.AddressLine4,
                    ticket.AddressPostcode),
                    TableContentFont));
                PDFDocument.Add(table);


                PDFDocument.Add(new Paragraph(" "));

                table = PDFBase.CreateTable(new float[] { 100 }, 4, 0f, "none");
                table.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, f));
                table.AddCell(new Paragraph("Driver: " + ticket.Driver, f));

                table.AddCell(new Paragraph("Waste Carriers Licence No.: " + Sender.WasteCarrierNo, f));
                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));

                table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0f, "none");
                table.SetWidths(new float[] { 50, 50 });
                table.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableContentFontBold));
                table.AddCell(new Phrase("Driver: " + ticket.Driver, TableContentFontBold));


                // Empty cells take the place of missing signatures, so both rows keep their two
                // cells.
                if (ticket.FromOtherSignature != null)
                {
                    table.AddCell(Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Png));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    table.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Png));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));


                //Photos
                table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0f, "none");
                table.SetWidths(new float[] { 50, 50 });
                // Both photo slots always appear, and a missing photo leaves its slot blank.
                table.AddCell(new Phrase("Photo 1: ", TableContentFontBold));
                table.AddCell(new Phrase("Photo 2: ", TableContentFontBold));

                if (ticket.Photo1 != null)
                {
                    table.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.Photo2 != null)
                {
                    table.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(table);
                // Ends the skip ticket's page before the optional weighbridge ticket, so that
                // ticket starts on a page of its own.
                PDFDocument.NewPage();

                //Weighbridge
                if (ticket.WeighbridgeTicket != null && ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                {
                    // Added only when a weighbridge ticket exists and its items' NetValue sum is
                    // above zero.
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);

                    PDFDocument.NewPage();
                }



            }
            catch (Exception ex)
            {
                string message = ex.Message;
                // Starts a new page even after a failure, so the next ticket begins on a clean
                // page.
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Adds the logo and sender contact block at the top of a ticket, but only in non-email
        /// formats; email tickets get no header here. It uses three columns: the logo (or a blank
        /// when hi is null), a narrow spacer, and the centred contact text.
        /// </summary>
        private void AddTicketGenericHeader()
        {

            if (PageFormatType != PDFBase.FormatType.Email)
            {
                PdfPTable dtHeadTable = PDFBase.CreateTable(new float[] { 70, 5, 25 }, 4, 0, "none");
                dtHeadTable.SetWidths(new float[] { 70, 5, 25 });

                PdfPTable imgLogo = null;
                if (hi != null)
                {


                    imgLogo = PDFBase.CreateTable(new float[] { 100 }, 0, 0f, "none");
                    imgLogo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    PdfPCell imgCell = new PdfPCell(hi);
                    imgCell.BorderWidth = 0f;
                    imgCell.Padding = 0f;
                    imgCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    imgCell.PaddingBottom = 0f;
                    imgLogo.AddCell(imgCell);

                    dtHeadTable.AddCell(imgLogo);

                }
                else
                {
                    dtHeadTable.AddCell(" ");
                }
                dtHeadTable.AddCell(" ");
                // Changing the alignment after the spacer affects only the contact cell added
                // next.
                dtHeadTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Address parts are joined with fixed commas, so a missing part still leaves its
                // separator behind.
                dtHeadTable.AddCell(new Phrase(
                    "\r\r" + Sender.Name +
                "\r" + Sender.Address1 + ", " + Sender.Address2 +
                "\r" + Sender.Address3 + ", " + Sender.Address4 + "," + Sender.Postcode +
                     "\r" + "Tel:" + Sender.Telephone + "\r" + "Fax:" + Sender.Fax,


                    TableContentFontBold));
                PDFDocument.Add(dtHeadTable);

            }

        }

        /// <summary>
        /// Adds one contract-advance row of eight cells. DefaultCell settings persist on the table
        /// between calls, so each row sets its own alignments and ends on a white background.
        /// Otherwise the next row's first cells would inherit the highlight colour. When a waste
        /// type code is present, the product column shows the code and waste type instead of the
        /// product name.
        /// </summary>
        private void AddProduct(string orderNo, string product, string baseDivider, string binsonsite, string visits, decimal collectionPerMonth, decimal unitprice, decimal price, string productCode, string wasteTypeCode, string wasteTypeDesc, PdfPTable table)
        {
            Font tableContentFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            table.AddCell(new Phrase(orderNo, tableContentFont));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            if (!string.IsNullOrWhiteSpace(wasteTypeCode))
            {
                table.AddCell(new Phrase(productCode + " (" + wasteTypeCode + " - " + wasteTypeDesc + ")", tableContentFont));
            }
            else
            {
                table.AddCell(new Phrase(product, tableContentFont));
            }




            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            // The third and sixth cells, weeks per month and total collections, use the highlight
            // colour, matching their shaded headings.
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(baseDivider, tableContentFont));

            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.AddCell(new Phrase(binsonsite, tableContentFont));
            table.AddCell(new Phrase(visits, tableContentFont));

            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            // Whole values print without decimals: 4.00 prints as 4, while 4.50 keeps its digits.
            table.AddCell(new Phrase(collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth).ToString() : collectionPerMonth.ToString(), tableContentFont));

            table.DefaultCell.BackgroundColor = BaseColor.WHITE;

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // {0:C} formats the amount with the current culture's currency symbol and decimal
            // places.
            table.AddCell(new Phrase(string.Format("{0:C}", unitprice), tableContentFont));

            table.AddCell(new Phrase(string.Format("{0:C}", price), tableContentFont));



        }

        /// <summary>
        /// Adds one arrears row in one of three layouts: five cells for a consolidated ('C')
        /// record, two cells (free text and nett) for a line flagged as free-text, and eleven cells
        /// otherwise. The cell count must match the table AddDataRows built for the record.
        /// Changing a layout therefore means changing the widths there and in AddTableHeader as
        /// well.
        /// </summary>
        private void AddProductArrears(DateTime date, string vehicle, string product, string id, string qty, string unit, decimal price, decimal haulageSell, decimal goodsSell, decimal nett, string address, string ticketNo, string tippTicketNo, bool freeTextInvoiceDesc, string productFreeFormText, string productCode, string wasteTypeCode, string wasteTypeDesc, int? eventTypeId, int? eventItemTypeId, PdfPTable table)
        {

            Font tableContentFont = TableContentFont;

            if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
            {
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(product, tableContentFont));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(unit, tableContentFont));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                // Trims a zero fraction from the quantity text: "2.000" becomes "2" and "3.00"
                // becomes "3", while "1.500" is kept.
                if (qty.Contains(".000"))
                {
                    qty = qty.Replace(".000", "");
                }
                else if (qty.EndsWith(".00"))
                {
                    qty = qty.Replace(".00", "");
                }

                table.AddCell(new Phrase(qty, tableContentFont));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                table.AddCell(new Phrase(string.Format("{0:C}", price), tableContentFont));
                table.AddCell(new Phrase(string.Format("{0:C}", nett), tableContentFont));

            }
            else if (freeTextInvoiceDesc)
            {
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // A free-text line shows the record's ProductFreeFormText, not its own product
                // name, next to its nett amount.
                table.AddCell(new Phrase(productFreeFormText, tableContentFont));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                table.AddCell(new Phrase(string.Format("{0:C}", nett), tableContentFont));
            }
            else
            {
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(date.ToShortDateString(), tableContentFont));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(vehicle, tableContentFont));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(ticketNo, tableContentFont));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(tippTicketNo, tableContentFont));

                // The coded product text is used only for lines that have a waste type code,
                // EventItemTypeId 0 and event type id 3, 5, 9, 11, 8 or 13. A null id never equals
                // these values, so such lines show the product name.
                if (!string.IsNullOrWhiteSpace(wasteTypeCode) && (eventItemTypeId == 0 && (eventTypeId == 3 || eventTypeId == 5 || eventTypeId == 9 || eventTypeId == 11 || eventTypeId == 8 || eventTypeId == 13)))
                {
                    table.AddCell(new Phrase(productCode + " (" + wasteTypeCode + " - " + wasteTypeDesc + ")", tableContentFont));
                }
                else
                {
                    table.AddCell(new Phrase(product, tableContentFont));
                }

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(unit, tableContentFont));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                if (qty.Contains(".000"))
                {
                    qty = qty.Replace(".000", "");
                }
                else if (qty.EndsWith(".00"))
                {
                    qty = qty.Replace(".00", "");
                }
                table.AddCell(new Phrase(qty, tableContentFont));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                table.AddCell(new Phrase(string.Format("{0:C}", price), tableContentFont));
                table.AddCell(new Phrase(string.Format("{0:C}", haulageSell), tableContentFont));
                table.AddCell(new Phrase(string.Format("{0:C}", goodsSell), tableContentFont));
                table.AddCell(new Phrase(string.Format("{0:C}", nett), tableContentFont));
            }

        }

        /// <summary>
        /// Adds one eight-cell credit-note row: date, vehicle, our ticket, product, unit, quantity,
        /// price per unit and nett. Unlike the arrears rows, the quantity prints as the decimal's
        /// own text with no trimming. The product column follows the same waste-type rule as
        /// AddProductArrears.
        /// </summary>
        private void AddProductArrearsCredit(DateTime date, string vehicleReg, string ourTicket, string yourTicket, string product, string unit, decimal qty, decimal ppu, decimal nett, string productCode, string wasteTypeCode, string wasteTypeDesc, int? eventTypeId, int? eventItemTypeId, PdfPTable table)
        {
            Font tableContentFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
            table.AddCell(new Phrase(date.ToShortDateString(), tableContentFont));
            table.AddCell(new Phrase(vehicleReg, tableContentFont));
            table.AddCell(new Phrase(ourTicket, tableContentFont));

            if (!string.IsNullOrWhiteSpace(wasteTypeCode) && (eventItemTypeId == 0 && (eventTypeId == 3 || eventTypeId == 5 || eventTypeId == 9 || eventTypeId == 11 || eventTypeId == 8 || eventTypeId == 13)))
            {
                table.AddCell(new Phrase(productCode + " (" + wasteTypeCode + " - " + wasteTypeDesc + ")", tableContentFont));
            }
            else
            {
                table.AddCell(new Phrase(product, tableContentFont));
            }
            table.AddCell(new Phrase(unit, tableContentFont));
            table.AddCell(new Phrase(qty.ToString(), tableContentFont));
            table.AddCell(new Phrase(string.Format("{0:C}", ppu), tableContentFont));
            table.AddCell(new Phrase(string.Format("{0:C}", nett), tableContentFont));

        }

        /// <summary>
        /// Recreates the header row table and its two content cells with no borders or padding. The
        /// widths are relative, so each content cell gets 500 of the 1040 total, leaving 10, 20 and
        /// 10 for the spacers.
        /// </summary>
        private static void GenerateMainTable()
        {
            float[] widths = new float[5];
            widths[0] = 10F;
            widths[1] = 500F;
            widths[2] = 20F;
            widths[3] = 500F;
            widths[4] = 10F;

            dtMain = new PdfPTable(widths);
            dtMain.DefaultCell.Padding = 0;
            dtMain.WidthPercentage = 100;
            dtMain.DefaultCell.BorderWidth = 0;

            cellLeft = new PdfPCell();
            cellLeft.BorderWidth = 0;
            cellLeft.Padding = 0;

            cellRight = new PdfPCell();
            cellRight.BorderWidth = 0;
            cellRight.Padding = 0;
        }

        /// <summary>
        /// Recreates the footer table and its two cells. Email output draws 1-point black borders
        /// around both cells; other formats draw none.
        /// </summary>
        private static void GenerateMainBottomTable()
        {
            dtMainBottom = PDFBase.CreateTable(new float[] { 40, 40 }, 10, 0, "none");

            cellLeftBottom = new PdfPCell();
            if (PageFormatType == PDFBase.FormatType.Email)
            {
                cellLeftBottom.BorderWidth = 1;
                cellLeftBottom.BorderColor = BaseColor.BLACK;

            }
            else
            {
                cellLeftBottom.BorderWidth = 0;

            }
            cellLeftBottom.Padding = 5;

            cellRightBottom = new PdfPCell();
            if (PageFormatType == PDFBase.FormatType.Email)
            {
                cellRightBottom.BorderWidth = 1;
                cellRightBottom.BorderColor = BaseColor.BLACK;

            }
            else
            {
                cellRightBottom.BorderWidth = 0;

            }
            cellRightBottom.Padding = 5;
        }

        /// <summary>
        /// Adds the invoice header at the top of a page while the current record's rows are still
        /// being laid out. Email output gets the logo heading (only when a logo exists) and fixed
        /// sender and registration text. Other formats get a tall heading showing only the title.
        /// The bill-to address and document details then go into a boxed or plain table. A credit
        /// note's title is empty, so its labels begin with a space.
        /// </summary>
        public static void RenderInvoiceHeader(Document document, PdfWriter pdfWrite)
        {
            if (CurrentRecord < _reportItems.Count() && !InvoicePrinted)
            {
                PdfPTable dtHeadTable = new PdfPTable(1);
                dtHeadTable.DefaultCell.Padding = 5f;
                dtHeadTable.DefaultCell.PaddingTop = 2f;
                dtHeadTable.SetWidths(new float[] { 100 });
                dtHeadTable.WidthPercentage = 100;
                dtHeadTable.TotalWidth = document.PageSize.Width - 20f;
                dtHeadTable.DefaultCell.BorderWidth = 0f;

                PdfPCell headertitleCell = null;




                string invoiceTitle = "Invoice";


                if (_reportItems[CurrentRecord].CreditNote)
                    invoiceTitle = "";

                if (PageFormatType == PDFBase.FormatType.Email)
                {





                    headertitleCell = new PdfPCell(new Phrase(" ", TableContentFont));

                    if (hi != null)
                    {


                        PdfPTable Heading = PDFBase.CreateTable(new float[] { 5, 23, 44, 23, 5 }, 2, 0f, "none");

                        Heading.AddCell(new Phrase(" ", TableContentFont));
                        Heading.AddCell(new Phrase(" ", TableContentFont));
                        Heading.AddCell(hi);
                        Heading.AddCell(new Phrase(" ", TableContentFont));
                        Heading.AddCell(new Phrase(" ", TableContentFont));

                        Heading.AddCell(new Phrase(" ", TableContentFont));
                        Heading.AddCell(new Phrase(" ", TableContentFont));
                        Heading.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        Heading.AddCell(new Phrase("Innovative - Recycling - Solutions",
                                FontFactory.GetFont("Helvetica-Bold", 14, Font.NORMAL, new BaseColor(18, 117, 141))));
                        // The leading spaces push the title toward the right side of its cell.
                        Heading.AddCell(new Phrase("                                                      " + invoiceTitle.ToUpper(), TableHeaderFont));
                        Heading.AddCell(new Phrase(" ", TableContentFont));

                        headertitleCell.Colspan = 5;
                        headertitleCell.Border = 0;
                        Heading.AddCell(headertitleCell);

                        dtHeadTable.AddCell(Heading);
                    }

                    // Generating Address of Sender and Client





                    PdfPTable dtHeadTable2 = new PdfPTable(new float[] { 49, 2, 49 });
                    dtHeadTable2.DefaultCell.Padding = 0;
                    dtHeadTable2.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
                    dtHeadTable2.WidthPercentage = 100;
                    dtHeadTable2.DefaultCell.BorderWidth = 0;


                    // Email output prints fixed sender text here rather than the Sender fields.
                    var senderAddress = "\r" +
                                                "Example Recycling Ltd Waste & Recycling Centre, Example House,\r" +
                                                "Unit 1, Example Road, London AB1 2CD\r" +
                                                "t: 000 0000 0000 f: 000 0000 0001 e: info@recycling.example  www.recycling.example";



                    dtHeadTable2.AddCell(new Phrase(senderAddress, TableContentFont));
                    dtHeadTable2.AddCell(new Phrase(" ", TableSmallFont));




                    var eeeAddress = "\r\r" +
                                                "Registered Address: 10 Example Street, 2nd floor, London AB1 2CE\r" +

                                                "Registered in England: 0000000 VAT Registration No. 000 0000 00\r\r" +


                                                "\r\r";


                    dtHeadTable2.AddCell(new Phrase(eeeAddress, TableContentFont));



                    dtHeadTable.AddCell(dtHeadTable2);


                }
                else
                {
                    PdfPTable Heading = new PdfPTable(new float[] { 50, 50 });
                    Heading.DefaultCell.MinimumHeight = 100f;
                    Heading.DefaultCell.Border = 0;
                    Heading.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    Heading.AddCell(new Phrase(" ", TableContentFont));
                    Heading.AddCell(new Phrase(invoiceTitle.ToUpper(), TableContentFontBoldLarger));

                    dtHeadTable.AddCell(Heading);

                }

                // Fresh cells for every header. AddElement below would otherwise add this record's
                // address on top of content left from the previous page.
                GenerateMainTable();

                string invoiceAddress = "";
                // Each non-empty part is added after a line break and empty parts are skipped, so
                // no blank lines appear. Name "A", no Address1 and postcode "P" give "\rA\rP",
                // followed by the two extra breaks below.
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceAddress.Name))
                    invoiceAddress = invoiceAddress + "\r" + _reportItems[CurrentRecord].InvoiceAddress.Name;
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceAddress.Address1))
                    invoiceAddress = invoiceAddress + "\r" + _reportItems[CurrentRecord].InvoiceAddress.Address1;
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceAddress.Address2))
                    invoiceAddress = invoiceAddress + "\r" + _reportItems[CurrentRecord].InvoiceAddress.Address2;
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceAddress.Address3))
                    invoiceAddress = invoiceAddress + "\r" + _reportItems[CurrentRecord].InvoiceAddress.Address3;
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceAddress.Address4))
                    invoiceAddress = invoiceAddress + "\r" + _reportItems[CurrentRecord].InvoiceAddress.Address4;
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceAddress.Postcode))
                    invoiceAddress = invoiceAddress + "\r" + _reportItems[CurrentRecord].InvoiceAddress.Postcode;



                invoiceAddress = invoiceAddress + "\r" + "\r";

                cellLeft.AddElement(new Phrase(invoiceAddress, TableContentFontBold));

                // Details table: right-aligned labels in the wider column and their values in the
                // narrower one, one pair per row.
                PdfPTable dtright = PDFBase.CreateTable(new float[] { 60, 40 }, 0, 0, "none");
                headertitleCell = new PdfPCell(new Phrase("\r" + "\r" + invoiceTitle + " Document No. ", TableContentFont));
                headertitleCell.Border = 0;
                headertitleCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dtright.AddCell(headertitleCell);


                headertitleCell = new PdfPCell(new Phrase("\r" + "\r" + _reportItems[CurrentRecord].InvoiceId.ToString(), TableContentFont));
                headertitleCell.Border = 0;
                headertitleCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dtright.AddCell(headertitleCell);



                headertitleCell = new PdfPCell(new Phrase("\r" + invoiceTitle + " Tax Point Date ", TableContentFont));
                headertitleCell.Border = 0;
                headertitleCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dtright.AddCell(headertitleCell);
                headertitleCell = new PdfPCell(new Phrase("\r" + _reportItems[CurrentRecord].InvoiceDate.ToShortDateString(), TableContentFont));
                headertitleCell.Border = 0;
                headertitleCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dtright.AddCell(headertitleCell);

                headertitleCell = new PdfPCell(new Phrase("\r" + "Customer Order No.", TableContentFont));
                headertitleCell.Border = 0;
                headertitleCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dtright.AddCell(headertitleCell);
                headertitleCell = new PdfPCell(new Phrase("\r" + _reportItems[CurrentRecord].OrderNo, TableContentFont));
                headertitleCell.Border = 0;
                headertitleCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dtright.AddCell(headertitleCell);

                headertitleCell = new PdfPCell(new Phrase("\r" + "Account No.", TableContentFont));
                headertitleCell.Border = 0;
                headertitleCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dtright.AddCell(headertitleCell);
                headertitleCell = new PdfPCell(new Phrase("\r" + _reportItems[CurrentRecord].AccountNo, TableContentFont));
                headertitleCell.Border = 0;
                headertitleCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dtright.AddCell(headertitleCell);

                cellRight.AddElement(dtright);

                dtMain.AddCell(" ");
                dtMain.AddCell(cellLeft);
                dtMain.AddCell(" ");
                dtMain.AddCell(cellRight);
                dtMain.AddCell(" ");

                PdfPTable dtNestHeadMain = null;
                // Email output puts the address and details inside a 1-point black box; other
                // formats leave them without a border.
                if (PageFormatType == PDFBase.FormatType.Email)
                    dtNestHeadMain = PDFBase.CreateTable(new float[] { 90 }, 5, 1, "black");
                else
                    dtNestHeadMain = PDFBase.CreateTable(new float[] { 90 }, 5, 0, "none");

                dtNestHeadMain.AddCell(dtMain);
                dtHeadTable.AddCell(dtNestHeadMain);

                document.Add(dtHeadTable);


                // Blank line between the header and whatever follows it, either message boxes or
                // the column heading.
                document.Add(new Paragraph("\n"));

            }

        }

        /// <summary>
        /// Called for the document's first page. Adds up to three boxes below the header. The first
        /// is the credit reason, for a credit note that has one. The second is either a services
        /// box (site name, period and any services message) for a non-credit contract-advance
        /// record, or a consolidated-site box for a consolidated arrears record. The third is the
        /// invoice-run message when one is set. Each box is followed by a small blank phrase for
        /// spacing.
        /// </summary>
        public static void AddMessageBoxes(Document document, PdfWriter writer)
        {
            if (_reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
            {
                PdfPTable messageBox = null;
                PdfPCell messageBoxCell = new PdfPCell();
                // The credit reason box has a 1-point black border in email output and no border
                // otherwise.
                if (PageFormatType == PDFBase.FormatType.Email)
                {
                    messageBox = PDFBase.CreateTable(new float[] { 100 }, 5, 1, "black");
                    messageBoxCell.BorderWidth = 1;
                }
                else
                {
                    messageBox = PDFBase.CreateTable(new float[] { 100 }, 5, 0, "none");
                    messageBoxCell.BorderWidth = 0;
                }
                messageBoxCell.Padding = 5;
                PdfPTable messageBoxTable = PDFBase.CreateTable(new float[] { 5, 20, 90, 5 }, 5, 0, "none");
                messageBoxTable.AddCell("");
                messageBoxTable.AddCell(new Phrase("Credit Reason", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                messageBoxTable.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                messageBoxTable.AddCell("");
                messageBoxCell.AddElement(messageBoxTable);
                messageBox.AddCell(messageBoxCell);

                document.Add(messageBox);

                document.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            }

            if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.ContractAdvance && !_reportItems[CurrentRecord].CreditNote)
            {
                // The 5-500-5 widths leave thin blank strips on either side of the box, filled by
                // the empty cells added before and after it.
                PdfPTable messageBox = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5, 0, "none");
                PdfPCell messageBoxCell = new PdfPCell();
                messageBoxCell.BorderWidth = 1;
                messageBoxCell.Padding = 5;
                messageBoxCell.BorderColor = WebColors.GetRgbColor("lightgrey");
                PdfPTable messageBoxTable = PDFBase.CreateTable(new float[] { 30, 70 }, 5, 0, "lightgrey");
                messageBoxTable.AddCell(new Phrase("Charges for services to:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                messageBoxTable.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                messageBoxTable.AddCell(new Phrase("For the period from:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                messageBoxTable.AddCell(new Phrase(string.Format("{0} to {1}", _reportItems[CurrentRecord].FromDate.ToShortDateString(), _reportItems[CurrentRecord].ToDate.ToShortDateString()), FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));

                // When a services message is set, it gets its own full-width row.
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPCell serviceMessageCell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.GREEN)));
                    serviceMessageCell.Colspan = 2;
                    serviceMessageCell.BorderWidth = 0;
                    serviceMessageCell.PaddingLeft = 5f;
                    serviceMessageCell.PaddingRight = 5f;
                    messageBoxTable.AddCell(serviceMessageCell);
                }
                messageBoxCell.AddElement(messageBoxTable);
                messageBox.AddCell("");
                messageBox.AddCell(messageBoxCell);
                messageBox.AddCell("");
                document.Add(messageBox);

                document.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            }
            else
            {
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                {
                    // This writes into the shared extraSettings. GenerateReportData puts the
                    // original position and message back before each record.
                    extraSettings.AddressPosition = PDFBase.AddressPosition.Left;
                    // Setting the message here also stops OnStartPage from drawing the email
                    // frame, because it tests this message right after this method returns.
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;

                    PdfPTable messageBox = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5, 0, "none");
                    PdfPCell messageBoxCell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, TableContentFont));
                    messageBoxCell.BorderWidth = 0;
                    messageBoxCell.Padding = 15;
                    messageBoxCell.BorderWidth = 1;
                    messageBoxCell.BorderColor = WebColors.GetRgbColor("lightgrey");


                    messageBox.AddCell("");
                    messageBox.AddCell(messageBoxCell);

                    messageBox.AddCell("");



                    document.Add(messageBox);

                    document.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                }
            }

            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                PdfPTable messageBox = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5, 0, "none");
                PdfPCell messageBoxCell = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, TableContentFont));
                messageBoxCell.BorderWidth = 0;
                messageBoxCell.Padding = 5;
                messageBoxCell.BorderWidth = 1;
                messageBoxCell.BorderColor = WebColors.GetRgbColor("lightgrey");


                messageBox.AddCell("");
                messageBox.AddCell(messageBoxCell);

                messageBox.AddCell("");



                document.Add(messageBox);

                document.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            }
        }

        /// <summary>
        /// Adds a heading-only table at the top of each page of the current record. It is built
        /// with the same widths, spacing and width percentage as AddDataRows, so each heading sits
        /// over the right column. It draws nothing once the record's rows are in, or after the last
        /// record. Credit notes get the eight-column heading whatever the invoice type.
        /// </summary>
        public static void AddTableHeader(Document document, PdfWriter writer)
        {
            if (CurrentRecord < _reportItems.Count() && !InvoicePrinted)
            {
                PdfPTable dataTable = null;

                if (_reportItems[CurrentRecord].CreditNote)
                {
                    dataTable = PDFBase.CreateTable(new float[] { 12, 12, 10, 30, 8, 8, 10, 10 }, 4, 0, "none");
                    dataTable.SplitRows = true;
                    dataTable.KeepTogether = false;
                    dataTable.WidthPercentage = 98;
                    dataTable.SpacingBefore = 1;
                    dataTable.SpacingAfter = 1;

                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    dataTable.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    dataTable.AddCell(new Phrase("Veh Reg.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    dataTable.AddCell(new Phrase("Our Tkt", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    dataTable.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    dataTable.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    dataTable.AddCell(new Phrase("Qty", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    dataTable.AddCell(new Phrase("PPU", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    dataTable.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                }
                else
                {
                    switch (_reportItems[CurrentRecord].InvType)
                    {
                        case PDFBase.InvoiceType.ContractAdvance:
                            dataTable = PDFBase.CreateTable(new float[] { 10, 45, 10, 10, 15, 15, 10, 10 }, 2, 0.4f, "black");
                            break;
                        case PDFBase.InvoiceType.Arrears:
                            if (_reportItems[CurrentRecord].ProductFreeForm)
                            {
                                dataTable = PDFBase.CreateTable(new float[] { 90, 10 }, 6, 0f, "none");
                            }
                            else
                            {
                                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                                {
                                    dataTable = PDFBase.CreateTable(new float[] { 60, 15, 8, 10, 10 }, 6, 0.4f, "black");
                                }
                                else
                                {
                                    dataTable = PDFBase.CreateTable(new float[] { 11, 12, 10, 17, 21, 11, 8, 11, 11, 11, 11 }, 4, 0, "none");
                                }
                            }



                            break;

                        default:
                            break;
                    }



                    dataTable.SplitRows = true;
                    dataTable.KeepTogether = false;
                    dataTable.WidthPercentage = 98;
                    dataTable.SpacingBefore = 1;
                    dataTable.SpacingAfter = 1;

                    switch (_reportItems[CurrentRecord].InvType)
                    {
                        case PDFBase.InvoiceType.ContractAdvance:
                            dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            dataTable.AddCell(new Phrase("Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dataTable.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            // The weeks-per-month and total-collections headings are shaded,
                            // matching the highlighted cells that AddProduct adds below them.
                            dataTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
                            dataTable.AddCell(new Phrase("Weeks per Month", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            dataTable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                            dataTable.AddCell(new Phrase("Bins on site", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            dataTable.AddCell(new Phrase("Visits Per Week/Freq*", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                            dataTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
                            dataTable.AddCell(new Phrase("Total Collections Per Week/Freq*", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            dataTable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                            dataTable.AddCell(new Phrase("Price Per Lift", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            dataTable.AddCell(new Phrase("Net", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            break;
                        case PDFBase.InvoiceType.Arrears:
                            if (_reportItems[CurrentRecord].ProductFreeForm)
                            {
                                dataTable.SetWidths(new float[] { 90, 10 });
                                // The extra top padding applies to both heading cells added after
                                // it.
                                dataTable.DefaultCell.PaddingTop = 15;
                                dataTable.AddCell(new Phrase("Description", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                dataTable.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            }
                            else
                            {
                                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                                {
                                    dataTable.SetWidths(new float[] { 60, 15, 8, 10, 10 });

                                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                    dataTable.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                    dataTable.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                    dataTable.AddCell(new Phrase("Qty", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                    dataTable.AddCell(new Phrase("PPU", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    dataTable.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                }
                                else
                                {
                                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                    dataTable.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                    dataTable.AddCell(new Phrase("Veh Reg.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                    dataTable.AddCell(new Phrase("Our Tkt", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                    dataTable.AddCell(new Phrase("Your Tkt", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                    dataTable.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                    dataTable.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                    dataTable.AddCell(new Phrase("Qty", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                    dataTable.AddCell(new Phrase("PPU", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    dataTable.AddCell(new Phrase("Haulage", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    dataTable.AddCell(new Phrase("Goods", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                    dataTable.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                                }
                            }




                            break;

                        default:
                            break;
                    }
                }
                document.Add(dataTable);
            }
        }

        /// <summary>
        /// Writes the footer at a fixed position as each page ends. It shows the delivery address
        /// on the left and, once per record, the totals on the right, followed by payment terms for
        /// invoices. Nothing is drawn on ticket pages or when the record index is past the last
        /// record.
        /// </summary>
        public static void RenderInvoiceFooter(Document document, PdfWriter writer)
        {
            // Worked example with two records and no tickets. After record 0, CurrentRecord
            // becomes 1 and NewPage ends the page. footerTotalsPrinted is still false and record
            // 1 has not started (InvoicePrinted is false), so index 0 is used and its totals are
            // printed. At Close, CurrentRecord is 2 (equal to Count), so index 1 is used. With
            // tickets, the NewPage before them ends the last data page while InvoicePrinted is
            // true, so CurrentRecord is used.
            int adjustedCurrentRecord = CurrentRecord;
            // Record 0 never steps back, and once a record's totals have been printed the index is
            // left as it is.
            if (adjustedCurrentRecord != 0 && !footerTotalsPrinted && (!InvoicePrinted || adjustedCurrentRecord == _reportItems.Count()))
            {
                adjustedCurrentRecord--;
            }
            if (adjustedCurrentRecord < _reportItems.Count() && !printingTickets)
            {
                PdfContentByte cb = writer.DirectContent;
                // Rebuilt on every footer, because cells collect their content through AddElement.
                GenerateMainBottomTable();

                cellLeftBottom.AddElement(new Phrase("Delivery Address", TableContentFont));

                string invoiceAddress = "";
                if (!string.IsNullOrEmpty(_reportItems[adjustedCurrentRecord].DeliveryAddress.Name))
                    invoiceAddress = invoiceAddress + "\r" + _reportItems[adjustedCurrentRecord].DeliveryAddress.Name;
                if (!string.IsNullOrEmpty(_reportItems[adjustedCurrentRecord].DeliveryAddress.Address1))
                    invoiceAddress = invoiceAddress + "\r" + _reportItems[adjustedCurrentRecord].DeliveryAddress.Address1;
                if (!string.IsNullOrEmpty(_reportItems[adjustedCurrentRecord].DeliveryAddress.Address2))
                    invoiceAddress = invoiceAddress + "\r" + _reportItems[adjustedCurrentRecord].DeliveryAddress.Address2;
                if (!string.IsNullOrEmpty(_reportItems[adjustedCurrentRecord].DeliveryAddress.Address3))
                    invoiceAddress = invoiceAddress + "\r" + _reportItems[adjustedCurrentRecord].DeliveryAddress.Address3;
                if (!string.IsNullOrEmpty(_reportItems[adjustedCurrentRecord].DeliveryAddress.Address4))
                    invoiceAddress = invoiceAddress + "\r" + _reportItems[adjustedCurrentRecord].DeliveryAddress.Address4;
                if (!string.IsNullOrEmpty(_reportItems[adjustedCurrentRecord].DeliveryAddress.Postcode))
                    invoiceAddress = invoiceAddress + "\r" + _reportItems[adjustedCurrentRecord].DeliveryAddress.Postcode;


                cellLeftBottom.AddElement(new Phrase(invoiceAddress, TableContentFont));


                cellRightBottom.AddElement(new Phrase(" ", TableContentFont));
                if (printFooterTotals)
                {
                    PdfPTable totalsTable = PDFBase.CreateTable(new float[] { 60, 40 }, 5, 0, "none");

                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    totalsTable.AddCell(new Phrase("Nett", TableContentFont));
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    totalsTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[adjustedCurrentRecord].Nett), TableContentFont));
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    // A rate stored as 20.000 prints as "VAT @ 20%", while a rate such as 17.500
                    // keeps its decimals.
                    string vatString = _reportItems[adjustedCurrentRecord].VatRate.ToString();
                    vatString = vatString.Replace(".000", "");
                    totalsTable.AddCell(new Phrase(string.Format("VAT @ {0}%", vatString), TableContentFont));
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    totalsTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[adjustedCurrentRecord].Vat), TableContentFont));
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    totalsTable.AddCell(new Phrase("Invoice Total", TableContentFont));
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    totalsTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[adjustedCurrentRecord].Total), TableContentFont));

                    totalsTable.AddCell(new Phrase(" ", TableContentFont));
                    totalsTable.AddCell(new Phrase(" ", TableContentFont));

                    cellRightBottom.AddElement(totalsTable);
                    // Cleared after printing, so the totals appear only on the first page to end
                    // after the record's rows were added.
                    printFooterTotals = false;
                    footerTotalsPrinted = true;
                }
                else
                {
                    cellRightBottom.AddElement(new Phrase(" ", TableContentFont));
                }

                dtMainBottom.AddCell(cellLeftBottom);
                dtMainBottom.AddCell(cellRightBottom);





                cellRightBottom.AddElement(new Phrase(" ", TableContentFont));
                cellRightBottom.AddElement(new Phrase(" ", TableContentFont));

                // For invoices only, the payment terms are added as a second footer row.
                if (!_reportItems[adjustedCurrentRecord].CreditNote)
                {
                    dtMainBottom.AddCell(new Phrase("\r\rTERMS : STRICTLY 30 DAYS FROM DATE OF INVOICE", TableContentFont));
                    dtMainBottom.AddCell(new Phrase("\r\rBACS Payment : SORT CODE 00-00-00 ACCOUNT: 0000 0000 AIB(GB)", TableContentFont));
                }



                // The footer is written straight onto the page, not through the document flow. Row
                // 0, which holds the whole nested footer, is drawn with its top 145 points above
                // the bottom edge and 25 points from the left, across the page width less 50. The
                // page body's bottom margin has to keep content above that height, or the two
                // overlap.
                PdfPTable footerMainRow = PDFBase.CreateTable(new float[] { document.PageSize.Width }, 0, 0, "lightgrey");
                footerMainRow.SetTotalWidth(new float[] { document.PageSize.Width - 50 });
                footerMainRow.AddCell(dtMainBottom);
                footerMainRow.WriteSelectedRows(0, 1, 25, 145, cb);
            }

        }
    }
}
