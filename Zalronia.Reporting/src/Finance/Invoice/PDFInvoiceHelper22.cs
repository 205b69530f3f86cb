/*
 * Builds A4 invoice and credit-note PDFs with iTextSharp into an in-memory stream. Each
 * PDFInvoiceItem gets its own set of pages, which can be followed by printed skip, material and
 * weighbridge tickets. GeneratePDF stores its inputs in fields, opens the document and hands over
 * to GenerateReportData, which walks the items using CurrentRecord as its index. Every drawing
 * helper reads the current item through that shared index and the thread-static Sender, so the
 * helpers only work when called from inside that loop. Invoice pages are painted at fixed
 * coordinates on the writer's direct content, while ticket pages flow through PDFDocument.Add and
 * each ticket ends with a new page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using FenbeNia.Transactions;
using static FenbeNia.WeighbridgeHelper;
using Zalronia.DataBase;
using Image = iTextSharp.text.Image;
using Font = iTextSharp.text.Font;
using OutputGrouping = Zalronia.Core.Invoice.OutputGrouping;

namespace Zalronia.Reporting.Finance.Invoice
{
	/// <summary>
	/// PDFDocument, DocumentMemoryStream, ReportTitle, _reportItems and PageFormatType come from
	/// PDFInvoiceBase. An instance is built for a single GeneratePDF call, because that call closes
	/// PDFDocument and returns the stream the writer was bound to in the constructor.
	/// </summary>
	public class PDFInvoiceHelper22 : PDFInvoiceBase
	{
        /// <summary>
        /// Static per thread, so a call on another thread does not overwrite it. GeneratePDF sets
        /// it on each call, and the ticket headers read it while the document is being built.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
	    private ExtraSettings extraSettings;
        /// <summary>
        /// A [ThreadStatic] field initializer only runs on the thread that runs the static
        /// constructor, so on other threads the field starts at 0 by default. GenerateReportData
        /// sets it to 0 itself before the record loop and advances it once per invoice item.
        /// AddHeader, AddMessageBoxes, AddDataRows, AddFooter, AddTickets and the row writers all
        /// index _reportItems with it.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord = 0;
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream. Its DirectContent is the canvas on
        /// which the background, header, message boxes, product rows and footer are placed at
        /// absolute page coordinates. Those elements do not take part in the document's normal text
        /// flow.
        /// </summary>
        public PdfWriter pdfWrite;
        /// <summary>
        /// Header logo, loaded once per GeneratePDF from Sender.ImgHeaderUrl and drawn again on
        /// each background. When the lookup returns null, AddBackground skips the image and draws
        /// only the text and lines.
        /// </summary>
        private Image hi;
        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        private Font TableDataFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1, BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// Two points larger than the table content size. Both the uppercase invoice address in
        /// AddHeader and the delivery address in AddFooter are set in this font.
        /// </summary>
        private Font TableDataFontLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.BLACK);
        private Font titleFont = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
        private Font subtitleFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// Bold 10-point font used for fixed labels on the page (Invoice No., Account No. and the
        /// like), the product table headings, the totals box and the key column of the ticket
        /// key/value rows.
        /// </summary>
        private Font lbHeading10 = FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// Plain 7-point font used for the printed values beside the header labels, for the product
        /// row cells and for most ticket values.
        /// </summary>
        private Font textFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// iTextSharp's Document constructor takes margins in the order left, right, top, bottom,
        /// so paddingRight and paddingTop are passed in swapped positions relative to this
        /// signature. The writer keeps PdfWriter's default CloseStream, so closing the document
        /// also closes DocumentMemoryStream.
        /// </summary>
        public PDFInvoiceHelper22(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same setup as the other constructor, but closeWriterOpen is assigned to
        /// PdfWriter.CloseStream. With false, PDFDocument.Close leaves DocumentMemoryStream open,
        /// so the stream GeneratePDF returns can still be read from position 0. With true it
        /// behaves like the four-argument constructor.
        /// </summary>
        public PDFInvoiceHelper22(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Writes the whole document in one pass and returns the stream it was written into. The
        /// fields must be set before PDFDocument.Open, because the drawing helpers read them as
        /// soon as GenerateReportData starts. The reportItems list is used in place, so the merged
        /// product lists built during grouping are written back onto the caller's items.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format, ZalroniaDataContext dc)
        {
            ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            // PageFormatType is fixed to Email here. On this path each invoice page therefore gets
            // AddBackground, and the totals box prints its text labels.
            PageFormatType = FormatType.Email;
            extraSettings = _extraSettings;
            // Open must come before any Add or direct-content drawing. Close finishes the PDF
            // structure and writes the remaining bytes into DocumentMemoryStream.
            PDFDocument.Open();
            GenerateReportData(dc);
            PDFDocument.Close();
            // With CloseStream left at true, Close has already closed the MemoryStream and setting
            // Position throws. The catch lets the method still return the stream, and
            // MemoryStream.ToArray stays usable after closing. With CloseStream false, the rewind
            // succeeds and the stream can be read directly.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch { }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Page event handler registered by both constructors. Both overrides have empty bodies, so
        /// every invoice page's layout comes from AddBackground, AddHeader, AddMessageBoxes and
        /// AddFooter being called explicitly by GenerateReportData.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }
            public override void OnEndPage(PdfWriter writer, Document document)
            {

            }
        }

        /// <summary>
        /// Drives all page output. For each invoice item it prepares per-record settings,
        /// optionally groups the products, and writes pages of at most 15 rows (13 with an invoice
        /// run message). Each page is redrawn in full, and the totals go only on the last one. It
        /// then starts a new page and, when PDFBase.AttachTickets is set, adds that item's tickets
        /// before moving to the next record. An empty report item list produces no pages.
        /// </summary>
        private void GenerateReportData(ZalroniaDataContext dc)
        {

            var color = iTextSharp.text.BaseColor.BLACK;
            // Loaded once before the loop instead of once per page. AddBackground repositions and
            // scales this same Image object on every page it draws.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);

            // Resets the thread-static index so a second run on the same thread starts at the
            // first item.
            CurrentRecord = 0;
            // Saves the values the caller passed in. Each record starts from these, so a
            // consolidated record's left address and site message do not carry over into the
            // records after it.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            while (CurrentRecord != _reportItems.Count)
            {
                // Consolidated arrears invoices move the address to the left and put the site name
                // in the header message. These values are written to the shared settings object,
                // and are set back to the values passed in before each record.
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                // Only consolidated ('C') arrears items take this branch. For an item whose
                // AddressName is "North Yard", the header message becomes "Consolidated Invoice.
                // Site: North Yard", and AddMessageBoxes shows it in the plain box because the
                // item is not a ContractAdvance.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }

                // Background art, the company details, the label column and the ruled lines are
                // drawn only for Email format. Without it, AddHeader still prints the invoice
                // number, date, order and account values, but with no labels beside them.
                if (PageFormatType == FormatType.Email)
                    AddBackground();
                // AddHeader and AddMessageBoxes are called again for every continuation page
                // further down, so each page carries the same header and message boxes.
                AddHeader();
                AddMessageBoxes();

                // Rows per page. When the item has an invoice run message, AddMessageBoxes draws
                // an extra box with its top at y=190, and the page takes two fewer rows, so 13
                // instead of 15.
                var itemsPerPageAsText = 15;
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                    itemsPerPageAsText -= 2;
                    

                // Grouping only runs when there are products and the item asks for Merged or
                // MergedByDate. Any other OutputGrouping value leaves the list as it is.
                if (_reportItems[CurrentRecord].Products.Any() && _reportItems[CurrentRecord].OutputGrouping != (int)OutputGrouping.None)
                {
                    if (_reportItems[CurrentRecord].OutputGrouping == (int)OutputGrouping.Merged)
                    {
                        // Merged groups lines that share product name, unit, unit description and
                        // unit price, whatever their dates. Example: three tickets for the same
                        // product at 10.00 with quantities 2, 3 and 5 become one row. Its Date is
                        // the earliest and LastGroupedTicketDate the latest of the three, TicketNo
                        // reads "3 Tickets", Qty is 10 and Net is the sum of the three nets.
                        // OrderNo, ProductCode and the notes are taken from the first line of the
                        // group.
                        _reportItems[CurrentRecord].Products =
                        _reportItems[CurrentRecord].Products.GroupBy(p => new { p.ProductName, p.Unit, p.UnitDesc, p.UnitPrice })
                            .Select(p => new PDFInvoiceItem.Product()
                            {
                                Date = p.Min(q => q.Date),
                                LastGroupedTicketDate = p.Max(q => q.Date),
                                TicketNo = p.Count() > 1 ? string.Format("{0} {1}", p.Count(), "Tickets") : p.First().TicketNo,
                                ProductName = p.Key.ProductName,
                                Qty = p.Sum(c => c.Qty),
                                Unit = p.Key.Unit,
                                UnitDesc = p.Key.UnitDesc,
                                UnitPrice = p.Key.UnitPrice,
                                OrderNo = p.First().OrderNo,
                                ProductCode = p.First().ProductCode,
                                Net = p.Sum(c => c.Net),
                                ItemNotes = p.First().ItemNotes,
                                BatchNotes = p.First().BatchNotes
                            }).ToList();
                    }
                    else if (_reportItems[CurrentRecord].OutputGrouping == (int)OutputGrouping.MergedByDate)
                    {
                        // MergedByDate adds Date to the grouping key, so the same product at the
                        // same price gives one row per day. Two tickets on one day and one on the
                        // next give "2 Tickets" and the single ticket's own number. Quantities and
                        // nets are summed within each day only.
                        _reportItems[CurrentRecord].Products =
                            _reportItems[CurrentRecord].Products.GroupBy(
                                    p => new {p.ProductName, p.Date, p.Unit, p.UnitDesc, p.UnitPrice})
                                .Select(p => new PDFInvoiceItem.Product()
                                {
                                    Date = p.Key.Date,
                                    TicketNo = p.Count() > 1
                                        ? string.Format("{0} {1}", p.Count(), "Tickets")
                                        : p.First().TicketNo,
                                    ProductName = p.Key.ProductName,
                                    Qty = p.Sum(c => c.Qty),
                                    Unit = p.Key.Unit,
                                    UnitDesc = p.Key.UnitDesc,
                                    UnitPrice = p.Key.UnitPrice,
                                    OrderNo = p.First().OrderNo,
                                    Net = p.Sum(c => c.Net),
                                    ItemNotes = p.First().ItemNotes,
                                    BatchNotes = p.First().BatchNotes
                                }).ToList();
                    }
                }
               

                // The sorted array has the same count as Products. The row writers use the from/to
                // bounds worked out from it as indexes into _reportItems[CurrentRecord].Products.
                var data = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ToArray();
                var i = 0;
                var y = 0;
                var productCode = data.Any() ? data.First().ProductCode : null;
                // Splits the products into pages. Trace with 20 products and 15 per page: the
                // first pass stops at i=15 and writes rows 0–14. The second pass reaches i=20,
                // hits the break, and writes rows 15–19. With zero products the loop never runs,
                // so this item gets no row table and no footer, only the header and message boxes.
                while (i < data.Count())
                {
                    var item = 0;
                    // Advances i by up to itemsPerPageAsText positions. The break ends the page
                    // early when the last product is reached, so i never goes past data.Count().
                    while (itemsPerPageAsText > item)
                    {
                        item = item + 1;
                        i = i + 1;
                        if (i == data.Count())
                            break;
                    }
                    // y holds the first index of the current page and i the index one past its
                    // last row. The next assignment carries i over as the next page's start.
                    AddDataRows(y, i);
                    y = i;
                    // The delivery address is drawn on every page, but the totals box only when i
                    // has reached the end, which is the record's last page.
                    AddFooter(i == data.Count());
                    // A continuation page gets the same background, header and message boxes
                    // before the next pass writes its rows.
                    if (i < data.Count())
                    {
                        PDFDocument.NewPage();
                        if (PageFormatType == FormatType.Email)
                            AddBackground();
                        AddHeader();
                        AddMessageBoxes();
                    }
                }
                // Closes the invoice's last page, so attached tickets, or the next record's
                // invoice, start on a fresh page.
                PDFDocument.NewPage();
                // AttachTickets is a static setting on PDFBase, not a per-item flag, so it applies
                // to every record in the run.
                if (PDFBase.AttachTickets)
                    AddTickets(dc);
                // Moves the shared index that every helper reads to the next invoice item. The
                // outer loop ends when it equals the item count.
                CurrentRecord++;
			}		
		}

        /// <summary>
        /// Draws the fixed page furniture onto direct content in PDF points, with the origin at the
        /// bottom left of the A4 page. It places the logo, the two company text blocks, the
        /// right-aligned labels whose values AddHeader prints beside them, three full-width rules,
        /// a small box near the bottom right, and the footer message.
        /// </summary>
        private void AddBackground()
        {
            PdfContentByte contentByte = pdfWrite.DirectContent;
            if (hi != null)
            {
                // The image's lower-left corner goes at (20, 765), and ScaleToFit shrinks it,
                // keeping its aspect ratio, until it fits within 150 by 64 points near the
                // top-left corner.
                hi.SetAbsolutePosition(20f, 765f);
                hi.ScaleToFit(150, 64);
                contentByte.AddImage(hi);
            }
            var tealColour = new iTextSharp.text.BaseColor(0, 153, 128);
            var darkTealColour = new iTextSharp.text.BaseColor(0, 77, 64);

            ColumnText ct = new ColumnText(contentByte);
            ct = new ColumnText(contentByte);
            // Each ColumnText is filled and placed between the two corner coordinates. The
            // arguments after them are the leading, 9 here, and the alignment. Text that does not
            // fit the rectangle is not drawn.
            Phrase myText = new Phrase("Commercial Waste Processing\r\nand Recycling Centre\r\nExample House,\r\nSample Road, Sampletown,\r\nCounty AB1 2CD", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK));
            ct.SetSimpleColumn(myText, 30, 700, 180 + 0, 750, 9, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(contentByte);
            myText = new Phrase("t   01000 000000\r\nf   01000 000001\r\ne   enquiries@company.example\r\nw  www.company.example",
                FontFactory.GetFont("Helvetica", 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK));
            ct.SetSimpleColumn(myText, 190, 700, 315 + 0, 750, 9, Element.ALIGN_LEFT);
            ct.Go();

            // These labels end at x=445, right-aligned. AddHeader prints the matching values in a
            // column from x=455 to x=545 at the same heights, so moving either side means moving
            // both.
            ct = new ColumnText(contentByte);
            myText = new Phrase("Invoice No.", lbHeading10);
            ct.SetSimpleColumn(myText, 300, 630, 445 + 0, 660, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(contentByte);
            myText = new Phrase("Date/Tax Point", lbHeading10);
            ct.SetSimpleColumn(myText, 300, 610, 445 + 0, 640, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(contentByte);
            myText = new Phrase("Order No.", lbHeading10);
            ct.SetSimpleColumn(myText, 300, 600, 445 + 0, 620, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(contentByte);
            myText = new Phrase("Account No.", lbHeading10);
            ct.SetSimpleColumn(myText, 300, 580, 445 + 0, 600, 10, Element.ALIGN_RIGHT);
            ct.Go();

            // SaveState and RestoreState keep the line width and stroke colour set here from
            // carrying over into later drawing on the same canvas. Stroke draws every
            // MoveTo/LineTo segment built since SaveState in one go.
            contentByte.SaveState();
            contentByte.SetLineWidth(0.3f);
            contentByte.SetColorStroke(BaseColor.BLACK);
            contentByte.MoveTo(30, 665);
            contentByte.LineTo(565, 665);
            contentByte.MoveTo(30, 575);
            contentByte.LineTo(565, 575);
            // The rule at y=160 sits just above the "Site Address:" title drawn by AddHeader from
            // y=130 to 150. The closed rectangle from (460,55) to (565,78) is drawn in the same
            // stroke.
            contentByte.MoveTo(30, 160);
            contentByte.LineTo(565, 160);
            contentByte.MoveTo(460, 55);
            contentByte.LineTo(565, 55);
            contentByte.LineTo(565, 78);
            contentByte.LineTo(460, 78);
            contentByte.LineTo(460, 55);
            contentByte.Stroke();
            contentByte.RestoreState();
            ct = new ColumnText(contentByte);
            // Footer message text comes from the settings for the run and fills a wide box from
            // y=25 to y=95 at the bottom of the page.
            myText = new Phrase(extraSettings.FooterMessage, subtitleFont);
            ct.SetSimpleColumn(myText, 35, 25, 590, 95, 10, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Draws the optional boxes above the footer area onto direct content and then adds one
        /// flowed element. A non-credit ContractAdvance invoice gets a boxed "Charges for services
        /// to" / period table. Any other item gets a plain box, but only when a header message is
        /// set. An invoice run message adds a third box to the right.
        /// </summary>
        private void AddMessageBoxes()
        {
            // Credit notes for contract advances fall through to the else branch, so they show
            // only the header message box, not the service address and period.
            if (_reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && !_reportItems[CurrentRecord].CreditNote)
            {
                PdfContentByte contentByte = pdfWrite.DirectContent;
                var pdfPTable = PDFBase.CreateTable(new float[1], 5, 0, "none");
                pdfPTable.SetTotalWidth(new float[] { 300 });

                var pdfPCell = new PdfPCell();
                pdfPCell.BorderWidth = 0f;

                // Two 150-point columns, each row a label followed by its value. The period cell
                // prints FromDate and ToDate with ToShortDateString, so it follows the current
                // culture's short date pattern.
                var pdfPAddressTable = PDFBase.CreateTable(new float[2], 3, 0, "none");
                pdfPAddressTable.SetTotalWidth(new float[] { 150, 150 });
                pdfPAddressTable.AddCell(new Phrase("Charges for services to:", lbHeading10));
                pdfPAddressTable.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, textFont));
                pdfPAddressTable.AddCell(new Phrase("For the period from:", lbHeading10));
                pdfPAddressTable.AddCell(new Phrase(string.Format("{0} to {1}", _reportItems[CurrentRecord].FromDate.ToShortDateString(), _reportItems[CurrentRecord].ToDate.ToShortDateString()), textFont));
                // The green header row spans both columns (Colspan = 2) and is added only when a
                // message is set. The same message appears here for contract advances and in the
                // plain box for other types.
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    var pdfPCellHeader = new PdfPCell(new Phrase(
                        extraSettings.ContractServicesHeaderMessage,
                        FontFactory.GetFont("Helvetica", 10, Font.BOLD, iTextSharp.text.BaseColor.GREEN)));

                    pdfPCellHeader.Colspan = 2;
                    pdfPAddressTable.AddCell(pdfPCellHeader);
                }

                pdfPCell.AddElement(pdfPAddressTable);
                pdfPTable.AddCell(pdfPCell);

                // Rows 0 to 2 of the outer one-row table are written with the top-left at (30,
                // 235). The nested address table is inside that single cell, so everything is
                // drawn at once. SetTotalWidth must come first, because absolute placement needs
                // fixed widths.
                pdfPTable.WriteSelectedRows(0, 3, 30, 235, contentByte);
            }
            else
            {
                // Without a header message nothing is drawn on this branch.
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfContentByte contentByte = pdfWrite.DirectContent;
                    var pdfPTable = PDFBase.CreateTable(new float[1], 5, 0, "none");
                    pdfPTable.SetTotalWidth(new[] { 400f });

                    var pdfPCell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, textFont));
                    pdfPCell.Padding = 5f;

                    pdfPTable.AddCell(pdfPCell);
                    pdfPTable.WriteSelectedRows(0, 3, 30, 235, contentByte);
                }
            }

            // Drawn for any invoice type when the item has an invoice run message. The box is 275
            // points wide with its top at (290, 190), and GenerateReportData cuts two rows from
            // each page when it is present.
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                PdfContentByte contentByte = pdfWrite.DirectContent;
                var pdfPTable = PDFBase.CreateTable(new[] {275f}, 5, 0, "none");
                pdfPTable.SetTotalWidth(new[] { 275f });

                var pdfPCell = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, textFont));
                pdfPCell.Padding = 5f;

                pdfPTable.AddCell(pdfPCell);
                pdfPTable.WriteSelectedRows(0, 3, 290, 190, contentByte);
            }

            // Every other element of the invoice page is drawn on direct content at fixed
            // coordinates. This single space is the only element added to the document flow for
            // the page.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
        }

        /// <summary>
        /// Ticket data is taken from the current item's TicketDetails, and the data context is
        /// passed on for the tonnage ticket's settings lookups.
        /// </summary>
        private void AddTickets(ZalroniaDataContext dc)
        {
            GenerateTickets(_reportItems[CurrentRecord].TicketDetails, dc);
        }
        /// <summary>
        /// Prints each ticket in list order, choosing the layout by EventTypeId: skip, material or
        /// tonnage (weighbridge). A ticket of any other type adds nothing. Each ticket is preceded
        /// by two blank lines and followed by a new page, so no two tickets share a page.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data, ZalroniaDataContext dc)
        {
            var i = 0;
            while (i != data.Count)
            {
                if (data[i].EventTypeId == (int)TransactionSkipReportHelper.TransactionTypes.Skip)
                {
                    PDFDocument.Add(new Phrase("\n\n", textFont));
                    GenerateSkipTicket(data[i]);
                    PDFDocument.NewPage();
                }
                else if (data[i].EventTypeId == (int)TransactionSkipReportHelper.TransactionTypes.Material)
                {
                    PDFDocument.Add(new Phrase("\n\n", textFont));
                    GenerateMaterialTicket(data[i]);
                    PDFDocument.NewPage();
                    // Only a material ticket whose weighbridge ticket has Direction exactly "Out"
                    // (case-sensitive) gets an extra page of associated images. The comparison is
                    // skipped when WeighbridgeTicket is null.
                    if (data[i].WeighbridgeTicket != null && data[i].WeighbridgeTicket.Direction == "Out")
                    {
                        PdfPTable pdfPtable = PDFBase.CreateTable(new[] { 100f }, 10, 0, "none");
                        // Each image goes into its own row of a one-column table. The table is
                        // added and a new page started only when an image list exists.
                        if (data[i].AssociatedImages != null)
                        {
                            foreach (System.Drawing.Image img in data[i].AssociatedImages)
                            {
                                // Using new bitmap(image) to resolve the following error:
                                // System.InvalidOperationException: The object is already being used elsewhere.
                                pdfPtable.AddCell(iTextSharp.text.Image.GetInstance(new Bitmap(img), BaseColor.RED));
                            }
                            PDFDocument.Add(pdfPtable);
                            PDFDocument.NewPage();
                        }
                    }
                }
                else if (data[i].EventTypeId == (int)TransactionSkipReportHelper.TransactionTypes.TonnageTransaction)
                {
                    PDFDocument.Add(new Phrase("\n\n", textFont));
                    GenerateTonnageTicket(data[i].WeighbridgeTicket, dc);
                    PDFDocument.NewPage();
                }
                i++;
            }
        }

        /// <summary>
        /// Lays out a weighbridge ticket as a centred logo and sender block, then one key/value row
        /// per detail from AddKeyValue. After that come an EWC, product, weights and quantity block
        /// per item, a total when there are several items, and a declaration with optional driver
        /// and operator signatures. The base URL worked out first is only used to find the logo for
        /// roll-printer locations.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgePdfTicket ticket, ZalroniaDataContext dc)
        {
            try
            {
                #region Header

                // The syscontextdomain and sysdefaultprotocol settings, when present, take
                // priority over the current web request's host and scheme.
                string contextDomain = SettingsHelper.LoadSetting("syscontextdomain", dc);
                string defaultProtocol = SettingsHelper.LoadSetting("sysdefaultprotocol", dc);
                // Protocol fallbacks in order: the setting, then the current request's scheme,
                // then "http" when there is no request or no scheme.
                if (string.IsNullOrEmpty(defaultProtocol))
                {
                    if (HttpContext.Current != null)
                        defaultProtocol = HttpContext.Current.Request.Url.Scheme;

                    if (string.IsNullOrEmpty(defaultProtocol))
                        defaultProtocol = "http";
                }

                if (HttpContext.Current == null)
                    contextDomain = string.IsNullOrEmpty(contextDomain)
                       ? SettingsHelper.LoadSetting("pdfimageurl", dc)
                       : defaultProtocol + "://" + contextDomain;
                else
                {
                    if (!string.IsNullOrEmpty(contextDomain))
                    {
                        contextDomain = defaultProtocol + "://" + contextDomain;
                    }
                    else
                    {
                        contextDomain = defaultProtocol + "://" + HttpContext.Current.Request.Url.Host;
                        if (HttpContext.Current.Request.Url.Port != 80)
                            contextDomain += ":" + HttpContext.Current.Request.Url.Port;
                    }
                }

                Image image = null;
                // The location code is compared lower-cased, and a null code counts as empty. "RP"
                // and "rp" both fetch a site-style roll-printer image whose query string ends in
                // the code with its original casing. Every other code uses
                // Sender.ImgRollPrinterHeaderUrl.
                switch ((ticket.LocationCode ?? "").ToLower())
                {
                    case "rp":
                        image = TransalateImageUrlToImage(contextDomain + "/Icons/SiteStyleIcon.ashx?image=rollprinter-" + ticket.LocationCode);
                        break;
                    default:
                        image = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                        break;
                }

                // A three-column table filled row by row: blank, logo, blank, then blank, sender
                // address, blank. With centre alignment both the logo and the address sit in the
                // middle column.
                PdfPTable pdfPTableHeader = PDFBase.CreateTable(new[] { 30, 35, 30f }, 0, 0, "none");
                pdfPTableHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                pdfPTableHeader.AddCell(new Phrase(" "));
                pdfPTableHeader.AddCell(image);
                pdfPTableHeader.AddCell(new Phrase(" "));
                pdfPTableHeader.AddCell(new Phrase(" "));
                // Sender fields are joined with "\n" whether or not they are empty, so a blank
                // Address3 still leaves an empty line in the block.
                pdfPTableHeader.AddCell(new Phrase("\n" + Sender.Name + "\n" + Sender.Address1 + "\n" + Sender.Address2 + "\n" + Sender.Address3 + "\n" + Sender.Postcode + "\n" + Sender.Phone + "\n\n", textFont));
                pdfPTableHeader.AddCell(new Phrase(" "));

                PDFDocument.Add(pdfPTableHeader);
                #endregion

                #region Details
                // Each call to AddKeyValue returns a separate one-row table, so every detail is
                // its own table in the document flow.
                PDFDocument.Add(AddKeyValue("VAT Reg", Sender.VatNo, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Site License", Sender.LicenceNo, 40f, 60f));
                // A null Date prints as an empty value; otherwise its default ToString text is
                // shown.
                PDFDocument.Add(AddKeyValue("Date", ticket.Date != null ? ticket.Date.ToString() : "", 40f, 60f));
                PDFDocument.Add(AddKeyValue("In / Out", ticket.Direction, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Ticket No", ticket.TicketNo, 40f, 60f));
                // At most one extra reference row is printed. A skip ticket number takes priority,
                // and a material ticket number is shown only when it differs from the ticket's own
                // number.
                if(!string.IsNullOrWhiteSpace(ticket.SkipTicketNo))
                    PDFDocument.Add(AddKeyValue("Skip Ticket", ticket.SkipTicketNo, 40f, 60f));
                else if (!string.IsNullOrWhiteSpace(ticket.MaterialTicketNo) && ticket.MaterialTicketNo != ticket.TicketNo)
                    PDFDocument.Add(AddKeyValue("Material Ticket", ticket.MaterialTicketNo, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Account No", ticket.AccountNo, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Account", ticket.AccountName, 40f, 60f));

                // Only non-empty delivery address lines are kept, each ending in a newline, so an
                // address with no lines gives an empty Delivery value.
                var strBuilder = new StringBuilder();
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressName)) { strBuilder.Append(ticket.DeliveryAddressName + "\n"); }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1)) { strBuilder.Append(ticket.DeliveryAddressLine1 + "\n"); }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2)) { strBuilder.Append(ticket.DeliveryAddressLine2 + "\n"); }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3)) { strBuilder.Append(ticket.DeliveryAddressLine3 + "\n"); }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine4)) { strBuilder.Append(ticket.DeliveryAddressLine4 + "\n"); }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode)) { strBuilder.Append(ticket.DeliveryAddressPostcode + "\n"); }
                PDFDocument.Add(AddKeyValue("Delivery", strBuilder.ToString(), 40f, 60f));

                PDFDocument.Add(AddKeyValue("SIC Code", ticket.SicCode, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Vehicle Reg", ticket.Vehicle, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Carrier Reg", ticket.CarrierReg, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Reference", ticket.HaulierRef, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Cust Order No", ticket.CustomerOrderNo, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Area", ticket.AreaDescription, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Container", ticket.ContainerCode, 40f, 60f));

                // Each item block starts with a blank spacer line. A missing gross, tare or net
                // weight still prints its label with an empty value, so every item has the same
                // rows.
                foreach (var item in ticket.Items)
                {
                    PDFDocument.Add(AddSingleText(" ", textFont));
                    PDFDocument.Add(AddKeyValue("EWC Code", item.EWCode, 40f, 60f));
                    PDFDocument.Add(AddKeyValue("Product Code", item.Product, 40f, 60f));
                    PDFDocument.Add(AddKeyValue("Product Desc", item.ProductDescr, 40f, 60f));
                    PDFDocument.Add(AddKeyValue("Unit", item.Unit + " \\ " + item.UnitDescription, 40f, 60f));
                    // The text ".00" is removed from the weight, so 12340.00 prints as 12340 while
                    // 12340.50 is unchanged.
                    if (item.GrossWeightValue.HasValue)
                        PDFDocument.Add(AddKeyValue("Gross", item.GrossWeightValue.ToString().Replace(".00", ""), 40f, 60f));
                    else
                        PDFDocument.Add(AddKeyValue("Gross", "", 40f, 60f));
                    if (item.TareWeightValue.HasValue)
                        PDFDocument.Add(AddKeyValue("Tare", item.TareWeightValue.ToString().Replace(".00", ""), 40f, 60f));
                    else
                        PDFDocument.Add(AddKeyValue("Tare", "", 40f, 60f));

                    if (item.NetWeightValue.HasValue)
                        PDFDocument.Add(AddKeyValue("Net", item.NetWeightValue.ToString().Replace(".00", ""), 40f, 60f));
                    else
                        PDFDocument.Add(AddKeyValue("Net", "", 40f, 60f));

                    PDFDocument.Add(AddKeyValue("Quantity", Convert.ToString(item.Qty), 40f, 60f));
                }

                // A combined Total Net row is printed only when there are two or more items. It
                // uses the ticket's TotalNetWeight string with the same ".00" trimming.
                if (ticket.Items.Count > 1)
                {
                    PDFDocument.Add(AddSingleText(" ", textFont));
                    PDFDocument.Add(AddKeyValue("Total Net", ticket.TotalNetWeight.Replace(".00", ""), 40f, 60f));
                    PDFDocument.Add(AddSingleText(" ", textFont));
                }
                if (!string.IsNullOrEmpty(ticket.PenCode))
                    PDFDocument.Add(AddKeyValue("Pen", ticket.PenCode, 40f, 60f));

                // A three-column table where content goes only in the middle column and the side
                // cells are padding. Each row needs exactly three cells, so every optional block
                // adds three label cells and three image cells.
                PdfPTable pdfPTableBottomSignature = PDFBase.CreateTable(new[] { 35f, 25f, 35f }, 1, 0, "none");
                pdfPTableBottomSignature.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                pdfPTableBottomSignature.AddCell(new Phrase(" "));
                pdfPTableBottomSignature.AddCell(new Phrase(
                    "I confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.",
                    textFont));
                pdfPTableBottomSignature.AddCell(new Phrase(" "));

                // The driver label row is added with left alignment still in force. Alignment is
                // then set to centre before the image row, because AddCell copies DefaultCell's
                // settings at the moment each cell is added.
                if (ticket.DriverSignature != null)
                {

                    pdfPTableBottomSignature.AddCell(new Phrase(" "));
                    pdfPTableBottomSignature.AddCell(new Phrase("Driver's Signature", lbHeading10));
                    pdfPTableBottomSignature.AddCell(new Phrase(" "));

                    pdfPTableBottomSignature.AddCell(new Phrase(" "));
                    pdfPTableBottomSignature.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Using new bitmap(image) to resolve the following error:
                    // System.InvalidOperationException: The object is already being used elsewhere.
                    pdfPTableBottomSignature.AddCell(iTextSharp.text.Image.GetInstance(new Bitmap(ticket.DriverSignature), BaseColor.BLACK));
                    pdfPTableBottomSignature.AddCell(new Phrase(" "));
                }

                // The operator block resets alignment to left before its label, because the driver
                // block may have left DefaultCell centred.
                if (ticket.OperatorSignature != null)
                {

                    pdfPTableBottomSignature.AddCell(new Phrase(" "));
                    pdfPTableBottomSignature.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    pdfPTableBottomSignature.AddCell(new Phrase("Operator's Signature", lbHeading10));
                    pdfPTableBottomSignature.AddCell(new Phrase(" "));

                    pdfPTableBottomSignature.AddCell(new Phrase(" "));
                    pdfPTableBottomSignature.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Using new bitmap(image) to resolve the following error:
                    // System.InvalidOperationException: The object is already being used elsewhere.
                    pdfPTableBottomSignature.AddCell(iTextSharp.text.Image.GetInstance(new Bitmap(ticket.OperatorSignature), BaseColor.BLACK));
                    pdfPTableBottomSignature.AddCell(new Phrase(" "));
                }

                PDFDocument.Add(pdfPTableBottomSignature);

                #endregion

                // Ends the ticket on its own page. GenerateTickets then asks for another new page
                // right after.
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                var error = ex.Message;
            }
        }
        
        /// <summary>
        /// Lays out a material (transaction) ticket as a sequence of flowed tables: the generic
        /// header, a ticket summary row, account and delivery addresses, charges and status rows,
        /// the vehicle details, an eleven-column item table, from/to signatures, and two photos.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                #region Header layout
                // The logo for material and skip tickets comes from Sender.ImgTicketUrl.
                // AddTicketGenericHeader copes with a null image.
                Image image = TransalateImageUrlToImage(Sender.ImgTicketUrl);
                AddTicketGenericHeader(image);
                #endregion

                #region Second Header
                var head3Font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
                var head9BoldFont = FontFactory.GetFont("Helvetica", 9, Font.BOLD, iTextSharp.text.BaseColor.BLACK);

                // Four equal columns. SetWidths sets the relative widths the table actually uses,
                // and each row of the ticket is filled with exactly four cells.
                PdfPTable pdfPTable3 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                pdfPTable3.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                pdfPTable3.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, head9BoldFont));
                pdfPTable3.AddCell(new Phrase("Order No: " + ticket.OrderNo, head9BoldFont));
                pdfPTable3.AddCell(new Phrase("Date: " + ticket.Date, head9BoldFont));
                pdfPTable3.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), head9BoldFont));

                PDFDocument.Add(pdfPTable3);
                PDFDocument.Add(new Paragraph(" "));
                #endregion

                #region Addresses

                PdfPTable pdfPTable5 = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                pdfPTable5.SetWidths(new float[] { 50f, 50f });
                pdfPTable5.AddCell(new Phrase("Account Address:", head9BoldFont));
                pdfPTable5.AddCell(new Phrase("Delivery Address:", head9BoldFont));
                // The address cells join every line with "\n" even when it is empty, so short
                // addresses leave blank lines and both blocks keep their position.
                pdfPTable5.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), head3Font));
                pdfPTable5.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), head3Font));

                PDFDocument.Add(pdfPTable5);
                PDFDocument.Add(new Paragraph(" "));

                #endregion

                #region Other Info

                PdfPTable pdfPTable4 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                pdfPTable4.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                pdfPTable4.AddCell(new Phrase("Waiting Time: " + (Convert.ToBoolean(ticket.WaitingTime) ? "Yes" : "No"), head3Font));
                // An empty charge prints as zero. Otherwise the text is parsed with
                // Convert.ToDecimal in the current culture and formatted as currency, so "12.5"
                // prints as £12.50 under a UK culture. Text that does not parse throws
                // FormatException, which the catch at the end rethrows.
                pdfPTable4.AddCell(new Phrase("Waiting Time Charge: " + string.Format("{0:C}", (string.IsNullOrEmpty(ticket.WaitingTimeCharge) ? 0 : Convert.ToDecimal(ticket.WaitingTimeCharge))), head3Font));
                pdfPTable4.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, head3Font));
                pdfPTable4.AddCell(new Phrase("Haulier Ref: " + ticket.HaulierCode, head3Font));
                PDFDocument.Add(pdfPTable4);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable pdfPTable6 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                pdfPTable6.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // ParkingTicket is a string holding a boolean. Empty means "No", and otherwise
                // Convert.ToBoolean must read "True" or "False" in any casing, or it throws.
                pdfPTable6.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), head3Font));
                pdfPTable6.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue))), head3Font));
                pdfPTable6.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), head3Font));
                pdfPTable6.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, head3Font));
                PDFDocument.Add(pdfPTable6);
                PDFDocument.Add(new Paragraph(" "));

                var pdfPTable7 = PDFBase.CreateTable(new[] { 100f }, 4, 0, "none");
                pdfPTable7.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, head3Font));
                pdfPTable7.AddCell(new Paragraph("Driver: " + ticket.Driver, head3Font));
                pdfPTable7.AddCell(new Paragraph("Notes: " + ticket.Notes, head3Font));
                PDFDocument.Add(pdfPTable7);
                PDFDocument.Add(new Paragraph(" "));

                #endregion

                #region Main body

                // Eleven columns with relative widths adding up to 100, the unit column being half
                // the width of the others. The cells are bordered in black, unlike the borderless
                // layout tables above.
                var pdfPTable2 = PDFBase.CreateTable(new[] { 10f, 5f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f }, 4, 0.4f, "black");
                pdfPTable2.SetWidths(new float[] { 10f, 5f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f });
                pdfPTable2.AddCell(new Paragraph("Product", head9BoldFont));
                pdfPTable2.AddCell(new Paragraph("Unit", head9BoldFont));
                pdfPTable2.AddCell(new Paragraph("Outlet", head9BoldFont));
                pdfPTable2.AddCell(new Paragraph("Qty", head9BoldFont));
                pdfPTable2.AddCell(new Paragraph("Tare W", head9BoldFont));
                pdfPTable2.AddCell(new Paragraph("Tare DT", head9BoldFont));
                pdfPTable2.AddCell(new Paragraph("T Tally", head9BoldFont));
                pdfPTable2.AddCell(new Paragraph("Gross W", head9BoldFont));
                pdfPTable2.AddCell(new Paragraph("Gross DT", head9BoldFont));
                pdfPTable2.AddCell(new Paragraph("G Tally", head9BoldFont));
                pdfPTable2.AddCell(new Paragraph("Net W", head9BoldFont));

                // Each transaction item adds exactly eleven cells, one per heading, so the rows
                // stay aligned. The tare and gross dates print as short dates, and are blank when
                // absent.
                foreach (var item in ticket.TransactionItems)
                {
                    pdfPTable2.AddCell(new Paragraph(item.Product + "\n" + item.EwcCode, head3Font));
                    pdfPTable2.AddCell(new Paragraph(item.UnitofSale, head3Font));
                    pdfPTable2.AddCell(new Paragraph(item.Outlet, head3Font));
                    pdfPTable2.AddCell(new Paragraph(Convert.ToString(item.Quantity), head3Font));
                    pdfPTable2.AddCell(new Paragraph(Convert.ToString(item.TareWeight), head3Font));
                    pdfPTable2.AddCell(new Paragraph(item.TareDateTime.HasValue ? item.TareDateTime.Value.ToShortDateString() : "", head3Font));
                    pdfPTable2.AddCell(new Paragraph(Convert.ToString(item.TareTally), head3Font));
                    pdfPTable2.AddCell(new Paragraph(Convert.ToString(item.GrossWeight), head3Font));
                    pdfPTable2.AddCell(new Paragraph(item.GrossDateTime.HasValue ? item.GrossDateTime.Value.ToShortDateString() : "", head3Font));
                    pdfPTable2.AddCell(new Paragraph(Convert.ToString(item.GrossTally), head3Font));
                    pdfPTable2.AddCell(new Paragraph(Convert.ToString(item.NetWeight), head3Font));
                }

                PDFDocument.Add(pdfPTable2);
                PDFDocument.Add(new Paragraph(" "));

                #endregion

                #region Signatures
                // Two columns filled in the order: from-labels, from-signatures, to-labels,
                // to-signatures. A missing signature gets an empty phrase instead, so every row
                // still has two cells and the later cells do not shift into the wrong column.
                PdfPTable pdfPTable8 = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                pdfPTable8.SetWidths(new float[] { 50f, 50f });
                pdfPTable8.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, head3Font));
                pdfPTable8.AddCell(new Phrase("From Driver: " + ticket.FromEmployeeSignitureSignedBy, head3Font));
                if (ticket.FromOtherSignature != null)
                    // Using new bitmap(image) to resolve the following error:
                    // System.InvalidOperationException: The object is already being used elsewhere.
                    pdfPTable8.AddCell(iTextSharp.text.Image.GetInstance(new Bitmap(ticket.FromOtherSignature), ImageFormat.Png));
                else
                    pdfPTable8.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                if (ticket.FromEmployeeSigniture != null)
                    // Using new bitmap(image) to resolve the following error:
                    // System.InvalidOperationException: The object is already being used elsewhere.
                    pdfPTable8.AddCell(iTextSharp.text.Image.GetInstance(new Bitmap(ticket.FromEmployeeSigniture), ImageFormat.Png));
                else
                    pdfPTable8.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                pdfPTable8.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, head3Font));
                pdfPTable8.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, head3Font));
                if (ticket.ToOtherSignature != null)
                    // Using new bitmap(image) to resolve the following error:
                    // System.InvalidOperationException: The object is already being used elsewhere.
                    pdfPTable8.AddCell(iTextSharp.text.Image.GetInstance(new Bitmap(ticket.ToOtherSignature), ImageFormat.Png));
                else
                    pdfPTable8.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                if (ticket.ToEmployeeSigniture != null)
                    // Using new bitmap(image) to resolve the following error:
                    // System.InvalidOperationException: The object is already being used elsewhere.
                    pdfPTable8.AddCell(iTextSharp.text.Image.GetInstance(new Bitmap(ticket.ToEmployeeSigniture), ImageFormat.Png));
                else
                    pdfPTable8.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                PDFDocument.Add(pdfPTable8);
                PDFDocument.Add(new Paragraph(" "));


                // Same two-cell rule as the signature table: a missing photo is replaced by an
                // empty phrase so the grid stays two cells wide.
                PdfPTable pdfPTable9 = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                pdfPTable9.SetWidths(new float[] { 50f, 50f });
                pdfPTable9.AddCell(new Phrase("Photo 1: ", head3Font));
                pdfPTable9.AddCell(new Phrase("Photo 2: ", head3Font));
                if (ticket.Photo1 != null)
                {
                    iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(ticket.Photo1);
                    // Photos are scaled to 60 percent of their natural size before being placed,
                    // so a 1000-point-wide image is drawn 600 points wide before the cell fits it.
                    img.ScalePercent(60f);
                    pdfPTable9.AddCell(img);
                }
                else
                {
                    pdfPTable9.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(ticket.Photo2);
                    img.ScalePercent(60f);
                    pdfPTable9.AddCell(img);
                }
                else
                {
                    pdfPTable9.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                }

                PDFDocument.Add(pdfPTable9);
                #endregion
            }
            catch (Exception ex)
            {
                var errorval = ex.Message;
                throw ex;
            }
        }
        /// <summary>
        /// Adds a three-column header row (30/5/65): the logo or a blank cell, an empty spacer, and
        /// the sender's details. Blank sender fields are dropped, so the block has no empty lines.
        /// Telephone and fax get "Tel: " and "Fax: " prefixes.
        /// </summary>
        private void AddTicketGenericHeader(Image imgLogo)
        {
            PdfPTable pdfPTableHeader = PDFBase.CreateTable(new[] { 30f, 5f, 65f }, 4, 0, "none");
            pdfPTableHeader.SetWidths(new float[] { 30f, 5f, 65f });
            if (imgLogo != null)
            {
                pdfPTableHeader.AddCell(imgLogo);
            }
            else
            {
                // A blank text cell takes the logo's place so the spacer and address still land in
                // the second and third columns.
                pdfPTableHeader.AddCell(" ");
            }

            pdfPTableHeader.AddCell(" ");
            // Set after the logo and spacer cells have been added, so only the sender block is
            // right-aligned and vertically centred.
            pdfPTableHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            pdfPTableHeader.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
            var pdfPCell = new List<string>();
            if (!string.IsNullOrWhiteSpace(Sender.Name))
            {
                pdfPCell.Add(Sender.Name);
            }
            if (!string.IsNullOrWhiteSpace(Sender.Address1))
            {
                pdfPCell.Add(Sender.Address1);
            }
            if (!string.IsNullOrWhiteSpace(Sender.Address2))
            {
                pdfPCell.Add(Sender.Address2);
            }
            if (!string.IsNullOrWhiteSpace(Sender.Address3))
            {
                pdfPCell.Add(Sender.Address3);
            }
            if (!string.IsNullOrWhiteSpace(Sender.Address4))
            {
                pdfPCell.Add(Sender.Address4);
            }
            if (!string.IsNullOrWhiteSpace(Sender.Postcode))
            {
                pdfPCell.Add(Sender.Postcode);
            }
            if (!string.IsNullOrWhiteSpace(Sender.Telephone))
            {
                pdfPCell.Add("Tel: " + Sender.Telephone);
            }
            if (!string.IsNullOrWhiteSpace(Sender.Fax))
            {
                pdfPCell.Add("Fax: " + Sender.Fax);
            }

            // The kept lines are joined with "\r", which breaks lines within the phrase. With only
            // a name and postcode set, the block is two lines.
            pdfPTableHeader.AddCell(new Phrase(string.Join("\r", pdfPCell), textFont));

            PDFDocument.Add(pdfPTableHeader);
        }
        /// <summary>
        /// Lays out a skip ticket as four-column borderless rows: summary, timings, waiting time
        /// and waste type, parking and cancellation, and optional skip numbers. Then come the site
        /// codes, weights, an optional cash-sale payment block, fixed notes, addresses, vehicle,
        /// signatures and photos with a registration footer. An exception part way through leaves
        /// what was already added and starts a new page.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                #region Header layout
                Image image = TransalateImageUrlToImage(Sender.ImgTicketUrl);
                AddTicketGenericHeader(image);
                #endregion

                #region Second Header
                PdfPTable pdfPTable3 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                pdfPTable3.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                pdfPTable3.AddCell(new Phrase("Type: " + ticket.Type, FontFactory.GetFont("Helvetica", 9, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                pdfPTable3.AddCell(new Phrase("Order No: " + ticket.OrderNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                pdfPTable3.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                // A fourth, empty cell completes the four-column row.
                pdfPTable3.AddCell("");
                PDFDocument.Add(pdfPTable3);
                PDFDocument.Add(new Paragraph(" "));

                var head2Font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

                PdfPTable pdfPTable = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                pdfPTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                pdfPTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), head2Font));
                pdfPTable.AddCell(new Phrase("Date: " + ticket.Date, head2Font));
                // Reads the first transaction item for the product cell, and a null first item
                // prints just "Product: ". An empty list throws here, which ends the ticket
                // through the catch below.
                TransactionSkipReportHelper.TransactionItemOut tchk = ticket.TransactionItems[0];
                if (tchk != null)
                    pdfPTable.AddCell(new Phrase("Product: " + ticket.TransactionItems[0].Product + " - " + ticket.TransactionItems[0].ProductDescription, head2Font));
                else
                    pdfPTable.AddCell(new Phrase("Product: ", head2Font));


                pdfPTable.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, head2Font));
                PDFDocument.Add(pdfPTable);

                PdfPTable pdfPTable4 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                pdfPTable4.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                pdfPTable4.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, head2Font));
                pdfPTable4.AddCell(new Phrase("Time Start: " + ticket.TimeStart, head2Font));
                pdfPTable4.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, head2Font));
                pdfPTable4.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, head2Font));
                PDFDocument.Add(pdfPTable4);

                PdfPTable pdfPTable5 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                pdfPTable5.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // When there is no waiting time, two blank cells take its place so Waste Type
                // stays in the third and fourth columns. The charge prints as the parsed decimal's
                // plain text, with empty treated as 0.
                if (ticket.WaitingTime)
                {
                    pdfPTable5.AddCell(new Phrase("Waiting Time: " + (Convert.ToBoolean(ticket.WaitingTime) ? "Yes" : "No"), head2Font));
                    pdfPTable5.AddCell(new Phrase("Waiting Time Charge: " + (string.IsNullOrEmpty(ticket.WaitingTimeCharge) ? 0M : Convert.ToDecimal(ticket.WaitingTimeCharge)), head2Font));
                }
                else
                {
                    pdfPTable5.AddCell(new Phrase(" ", head2Font));
                    pdfPTable5.AddCell(new Phrase(" ", head2Font));
                }
                pdfPTable5.AddCell(new Phrase("Waste Type:", head2Font));
                // The confirmed waste type code and description are used when present. Otherwise
                // the booked waste type and its description are shown.
                if(!string.IsNullOrEmpty(ticket.WasteTypeConfCode))
                    pdfPTable5.AddCell(new Phrase(ticket.WasteTypeConfCode + " - " + ticket.WasteTypeConfDesc, head2Font));
                else
                    pdfPTable5.AddCell(new Phrase(ticket.WasteType + " - " + ticket.WasteTypeDescription, head2Font));
                PDFDocument.Add(pdfPTable5);

                PdfPTable pdfPTable6 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                pdfPTable6.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                pdfPTable6.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), head2Font));
                pdfPTable6.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0M : Convert.ToDecimal(ticket.ParkingTicketValue)), head2Font));
                pdfPTable6.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), head2Font));
                pdfPTable6.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, head2Font));
                PDFDocument.Add(pdfPTable6);

                string skipCollectedNo = ticket.SkipCollectedNo;
                string skipDeliveredNo = ticket.SkipDeliveredNo;
                // The skip number row appears only when a collected or delivered number exists.
                // The missing one then prints with an empty value after its label.
                if (!string.IsNullOrEmpty(skipCollectedNo) || !string.IsNullOrEmpty(skipDeliveredNo))
                {
                    PdfPTable pdfPTable7 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    pdfPTable7.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    pdfPTable7.AddCell(new Phrase("Skip Col No: " + skipCollectedNo, head2Font));
                    pdfPTable7.AddCell(new Phrase("Skip Del No: " + skipDeliveredNo, head2Font));
                    pdfPTable7.AddCell(new Phrase("", head2Font));
                    pdfPTable7.AddCell(new Phrase("", head2Font));
                    PDFDocument.Add(pdfPTable7);
                    PDFDocument.Add(new Paragraph(" "));
                }
                #endregion 

                #region Second Section
                PdfPTable pdfPTable2 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                pdfPTable2.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                pdfPTable2.AddCell(new Phrase("SIC Code: " + ticket.SicCode, head2Font));
                pdfPTable2.AddCell(new Phrase("EWC Code: " + ticket.WasteTypeConfEWCCode, head2Font));
                // Changing DefaultCell.Colspan to 2 makes the next added cell span two columns, so
                // SIC code, EWC code and the two-column disposal site fill the four columns.
                pdfPTable2.DefaultCell.Colspan = 2;
                pdfPTable2.AddCell(new Phrase("Disposal Site: " + ticket.TipOutletName, head2Font));
                PDFDocument.Add(pdfPTable2);
                #endregion
                PdfPTable pdfPTable3a = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                pdfPTable3a.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                pdfPTable3a.AddCell(new Phrase("Gross Weight / Tare Weight / Nett Weight", head2Font));
                // Each weight is rounded to a whole number by the "0" format, so 1234.6 prints as
                // 1235.
                pdfPTable3a.AddCell(new Phrase(string.Format("{0:0} / {1:0} / {2:0}", ticket.GrossWeight, ticket.TareWeight, ticket.NetWeight), head2Font));
                // The two-column blank cell fills the rest of the row after the label and the
                // weights.
                pdfPTable3a.DefaultCell.Colspan = 2;
                pdfPTable3a.AddCell(new Phrase(" ", head2Font));
                PDFDocument.Add(pdfPTable3a);
                // The payment block is printed only for cash sales. Each row is blank, label,
                // right-aligned value, blank, in columns of relative widths 63/7/14/1, which
                // pushes the figures towards the right edge.
                if (ticket.CashSale)
                {
                    PdfPTable pdfPTablePayment = PDFBase.CreateTable(new[] { 63f, 7f, 14f, 1f }, 4, 0, "none");
                    pdfPTablePayment.SetWidths(new float[] { 63f, 7f, 14f, 1f });
                    pdfPTablePayment.AddCell(new Phrase(""));
                    pdfPTablePayment.AddCell(new Phrase("Method", head2Font));
                    pdfPTablePayment.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    pdfPTablePayment.AddCell(new Phrase(ticket.PaymentTypeDescription, head2Font));
                    pdfPTablePayment.AddCell(new Phrase(""));

                    if (!string.IsNullOrEmpty(ticket.PaymentAuthCode))
                    {
                        pdfPTablePayment.AddCell(new Phrase(""));
                        pdfPTablePayment.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        pdfPTablePayment.AddCell(new Phrase("Auth Code", head2Font));
                        pdfPTablePayment.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        // PaymentAuthCode is a string, and string.Format ignores the C specifier
                        // for a string, so the code prints exactly as stored.
                        pdfPTablePayment.AddCell(new Phrase(string.Format("{0:C}", ticket.PaymentAuthCode), head2Font));
                        pdfPTablePayment.AddCell(new Phrase(""));
                    }

                    pdfPTablePayment.AddCell(new Phrase(""));
                    pdfPTablePayment.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    pdfPTablePayment.AddCell(new Phrase("Net", head2Font));
                    pdfPTablePayment.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    pdfPTablePayment.AddCell(new Phrase(string.Format("{0:C}", ticket.PaymentNett), head2Font));
                    pdfPTablePayment.AddCell(new Phrase(""));
                    pdfPTablePayment.AddCell(new Phrase(""));
                    pdfPTablePayment.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    pdfPTablePayment.AddCell(new Phrase("VAT", head2Font));
                    pdfPTablePayment.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    pdfPTablePayment.AddCell(new Phrase(string.Format("{0:C}", ticket.PaymentVatt), head2Font));
                    pdfPTablePayment.AddCell(new Phrase(""));
                    pdfPTablePayment.AddCell(new Phrase(""));
                    pdfPTablePayment.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    pdfPTablePayment.AddCell(new Phrase("Total", head2Font));
                    pdfPTablePayment.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    pdfPTablePayment.AddCell(new Phrase(string.Format("{0:C}", ticket.PaymentTotal), head2Font));
                    pdfPTablePayment.AddCell(new Phrase(""));
                    PDFDocument.Add(pdfPTablePayment);
                }


                #region Notes Section

                // Fixed text on every skip ticket, one phrase per row of a single-column table.
                PdfPTable pdfPTableNotes = PDFBase.CreateTable(new[] { 100f }, 4, 0, "none");
                pdfPTableNotes.AddCell(new Phrase("**Level Loads ONLY**", lbHeading10));
                pdfPTableNotes.AddCell(new Phrase("The following items are not allowed to be placed in the skip: ", head2Font));
                pdfPTableNotes.AddCell(new Phrase("Asbestos, gas bottles, fire extinguishers, aerosols, cylinders of any type, tyres, oil, oil drums, paint tins, fridges, freezers, televisions, monitors, any electrical goods, batteries, any poisonous or polluting substances or containers that have contained those substances.", head2Font));
                pdfPTableNotes.AddCell(new Phrase("If any of the above items are found in the skip the hirer will be contacted and asked to collect the items or the hirer will be charged an extra disposal fee. No fires are permitted in the skip. Any damage caused to the skip, excluding normal wear and tear, will be charged to the hirer.", head2Font));
                pdfPTableNotes.AddCell(new Phrase("Full terms and conditions are available on our website", lbHeading10));
                pdfPTableNotes.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", head2Font));
                PDFDocument.Add(pdfPTableNotes);
                #endregion

                // Unlike the material ticket, the address blocks here use 9-point text. Each block
                // still joins all lines with "\n", blank ones included.
                PdfPTable pdfPTableAddress = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                pdfPTableAddress.SetWidths(new float[] { 50f, 50f });
                pdfPTableAddress.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                pdfPTableAddress.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                pdfPTableAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                pdfPTableAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName,  ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                PDFDocument.Add(pdfPTableAddress);

                PdfPTable pdfPTableVehicle = PDFBase.CreateTable(new[] { 100f }, 4, 0, "none");
                pdfPTableVehicle.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, head2Font));
                pdfPTableVehicle.AddCell(new Paragraph("Driver: " + ticket.Driver, head2Font));
                PDFDocument.Add(pdfPTableVehicle);

                // The driver column shows DriverSignatureSignedBy and DriverSignature, not the
                // from/to employee signatures used on material tickets. A missing image is
                // replaced by an empty phrase to keep two cells per row.
                PdfPTable pdfPTableSignature = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                pdfPTableSignature.SetWidths(new float[] { 50f, 50f });
                pdfPTableSignature.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                pdfPTableSignature.AddCell(new Phrase("Driver: " + ticket.DriverSignatureSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                if (ticket.FromOtherSignature != null)
                    // Using new bitmap(image) to resolve the following error:
                    // System.InvalidOperationException: The object is already being used elsewhere.
                    pdfPTableSignature.AddCell(iTextSharp.text.Image.GetInstance(new Bitmap(ticket.FromOtherSignature), ImageFormat.Png));
                else
                    pdfPTableSignature.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                if (ticket.DriverSignature != null)
                    // Using new bitmap(image) to resolve the following error:
                    // System.InvalidOperationException: The object is already being used elsewhere.
                    pdfPTableSignature.AddCell(iTextSharp.text.Image.GetInstance(new Bitmap(ticket.DriverSignature), ImageFormat.Png));
                else
                    pdfPTableSignature.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                PDFDocument.Add(pdfPTableSignature);
                PDFDocument.Add(new Paragraph(" "));

                // The photo table also carries the company registration footer, so the footer
                // appears only when the whole skip ticket has been built without an exception.
                PdfPTable pdfPTablePhotos = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                pdfPTablePhotos.SetWidths(new float[] { 50f, 50f });
                pdfPTablePhotos.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                pdfPTablePhotos.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                if (ticket.Photo1 != null)
                    pdfPTablePhotos.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                else
                    pdfPTablePhotos.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                if (ticket.Photo2 != null)
                    pdfPTablePhotos.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                else
                    pdfPTablePhotos.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));


                // The "\r" characters push the registration text five lines down within its cell.
                // The text combines the sender's name, licence, VAT, permit and waste carrier
                // numbers.
                var skipMessage = "\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo + "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r";
                skipMessage += "Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " + Sender.WasteCarrierNo + " Issued by the Environmental Agency";
                var col = new PdfPCell(new Phrase(skipMessage, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                // Spanning both columns with no border, the footer forms the table's last row
                // under the two photo cells.
                col.Colspan = 2;
                col.Border = 0;
                col.HorizontalAlignment = Element.ALIGN_CENTER;
                pdfPTablePhotos.AddCell(col);
                PDFDocument.Add(pdfPTablePhotos);
            }
            catch (Exception ex)
            {
                var errorval = ex.Message;
                // After an exception, the next ticket starts on a new page instead of continuing
                // below the partial one.
                PDFDocument.NewPage();
            }
		}

        /// <summary>
        /// Draws the per-page header values at fixed positions: the "Site Address:" title above the
        /// footer rule, INVOICE or CREDIT NOTE at the top right, the invoice address block, and the
        /// invoice number, date, order and account values to the right of the labels drawn by
        /// AddBackground.
        /// </summary>
        private void AddHeader()
        {
            PdfContentByte contentByte = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(contentByte);
            Phrase myText;
            ct = new ColumnText(contentByte);
            myText = new Phrase("Site Address:", titleFont);
            ct.SetSimpleColumn(myText, 30, 130, 150, 150, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(contentByte);
            // The document title depends only on the CreditNote flag, not on the invoice type.
            var invoiceString = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : "INVOICE";
            myText = new Phrase(invoiceString, FontFactory.GetFont("Helvetica-Bold", 15, Font.NORMAL, iTextSharp.text.BaseColor.BLACK));
            ct.SetSimpleColumn(myText, 350, 700, 475, 750, 10, Element.ALIGN_RIGHT);
            ct.Go();

            List<string> myString = new List<string>();
            var adr = _reportItems[CurrentRecord].InvoiceAddress;
            // The two empty entries turn into blank lines at the top of the joined address, which
            // moves the first real line down inside its column. Empty address fields are left out.
            myString.Add("");
            myString.Add("");
            if (!string.IsNullOrEmpty(adr.Name)) myString.Add(adr.Name);
            if (!string.IsNullOrEmpty(adr.Address1)) myString.Add(adr.Address1);
            if (!string.IsNullOrEmpty(adr.Address2)) myString.Add(adr.Address2);
            if (!string.IsNullOrEmpty(adr.Address3)) myString.Add(adr.Address3);
            if (!string.IsNullOrEmpty(adr.Address4)) myString.Add(adr.Address4);
            if (!string.IsNullOrEmpty(adr.Address5)) myString.Add(adr.Address5);
            if (!string.IsNullOrEmpty(adr.Postcode)) myString.Add(adr.Postcode);
            string address = string.Join("\r", myString.ToArray());

            ct = new ColumnText(contentByte);
            Phrase myText1;
            // The whole invoice address is printed in upper case, in a column from (40, 550) to
            // (400, 683).
            myText1 = new Phrase(address.ToUpper(), TableDataFontLarger);
            ct.SetSimpleColumn(myText1, 40, 550, 400, 683, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(contentByte);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), textFont), 455, 630, 545, 660, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(contentByte);
            // Always printed as day-month-year with dashes, for example 05-03-2024, whatever the
            // culture.
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), textFont), 455, 610, 545, 640, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(contentByte);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].OrderNo.ToString().ToUpper(), textFont), 455, 590, 545, 620, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(contentByte);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].AccountNo.ToString().ToUpper(), textFont), 455, 580, 545, 600, 10, Element.ALIGN_RIGHT);
            ct.Go();
        }

        /// <summary>
        /// Writes the product rows with indexes from to to−1 for the current item. A credit note is
        /// checked first and uses the credit layout whatever its type. Otherwise ContractAdvance
        /// and Arrears choose a row writer, and any other invoice type writes no rows.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            if (_reportItems[CurrentRecord].CreditNote)
            {
                AddCreditNoteRows(from, to);
            }
            else
            {
                PdfContentByte contentByte = pdfWrite.DirectContent;
                // Arrears items with ItemGroupType 'C' go to the consolidated writer. All four row
                // writers currently build the same eight-column table, so a layout change has to
                // be made in each of them.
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
        /// Draws the delivery address on every page and, on the last page of a record, the totals
        /// box at the bottom right. Both are placed at absolute positions on direct content, below
        /// the rule AddBackground draws at y=160.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte contentByte = pdfWrite.DirectContent;

            List<string> myString = new List<string>();
            var adr = _reportItems[CurrentRecord].DeliveryAddress;
            // An empty line and a single-space line come before the address. Together they push
            // the uppercase delivery address two lines down inside its column.
            myString.Add("");
            myString.Add(" ");
            if (!string.IsNullOrEmpty(adr.Name)) myString.Add(adr.Name);
            if (!string.IsNullOrEmpty(adr.Address1)) myString.Add(adr.Address1);
            if (!string.IsNullOrEmpty(adr.Address2)) myString.Add(adr.Address2);
            if (!string.IsNullOrEmpty(adr.Address3)) myString.Add(adr.Address3);
            if (!string.IsNullOrEmpty(adr.Address4)) myString.Add(adr.Address4);
            if (!string.IsNullOrEmpty(adr.Address5)) myString.Add(adr.Address5);
            if (!string.IsNullOrEmpty(adr.Postcode)) myString.Add(adr.Postcode);
            string address = string.Join("\r", myString.ToArray());

            var ct = new ColumnText(contentByte);
            var myText = new Phrase(address.ToUpper(), TableDataFontLarger);
            // The column runs from (120, 50) to (300, 170), so long addresses are cut off at the
            // bottom edge rather than running into the totals box, which starts at x=370.
            ct.SetSimpleColumn(myText, 120, 50, 300, 170, 10, Element.ALIGN_LEFT);
            ct.Go();

            //Totals
            if (includeFooterTotals)
            {
                // Four rows of label/value pairs, 90 and 80 points wide, each row 25 points high.
                // Written from the top-left point (370, 150), the box spans x=370 to 540 and y=150
                // down to 50.
                PdfPTable pdfPTable5 = PDFBase.CreateTable(new float[2], 5, 0, "black");
                pdfPTable5.SetTotalWidth(new[] { 90f, 80f });
                pdfPTable5.DefaultCell.FixedHeight = 25;
                pdfPTable5.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // The label cells print text only for Email format, while the amounts always
                // print. With any other PageFormatType the box shows the figures alone.
                pdfPTable5.AddCell(new Phrase(PageFormatType == FormatType.Email ? "Total Net Amount" : "", lbHeading10));
                pdfPTable5.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdfPTable5.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), lbHeading10));
                pdfPTable5.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdfPTable5.AddCell(new Phrase(PageFormatType == FormatType.Email ? "Carriage Net" : "", lbHeading10));
                pdfPTable5.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // The carriage amount cell is an empty string, so the Carriage Net row shows only
                // its label.
                pdfPTable5.AddCell(new Phrase(string.Format(""), lbHeading10));
                pdfPTable5.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdfPTable5.AddCell(new Phrase(PageFormatType == FormatType.Email ? "Total VAT Amount" : "", lbHeading10));
                pdfPTable5.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdfPTable5.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), lbHeading10));
                pdfPTable5.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdfPTable5.AddCell(new Phrase(PageFormatType == FormatType.Email ? "Invoice Total" : "", lbHeading10));
                pdfPTable5.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdfPTable5.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total), lbHeading10));
                // Rows 0 to 3 are the four label/value rows. The amounts use the current culture's
                // currency format, so 1234.5 appears as £1,234.50 under a UK culture.
                pdfPTable5.WriteSelectedRows(0, 4, 370, 150, contentByte);
            }
        }

        /// <summary>
        /// Builds the credit-note product table for rows from to to−1 and draws it with the
        /// top-left at (30, 570). The table has eight columns (ticket, date, service, description,
        /// order, quantity, rate, total), with the last three right-aligned.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte contentByte = pdfWrite.DirectContent;
            Font font = textFont;
            var extradata = 0;
            PdfPTable pdfPtable = PDFBase.CreateTable(new float[8], 5, 0, "black");
            // SetTotalWidth fixes the eight columns at 540 points in total, which
            // WriteSelectedRows needs for absolute placement. Starting at x=30, the table reaches
            // x=570.
            pdfPtable.SetTotalWidth(new[] { 55f, 55f, 65f, 120f, 100f, 40f, 55f, 50f });
            pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            pdfPtable.AddCell(new Phrase("Ticket", lbHeading10));
            pdfPtable.AddCell(new Phrase("Date", lbHeading10));
            pdfPtable.AddCell(new Phrase("Service", lbHeading10));
            pdfPtable.AddCell(new Phrase("Type/Description", lbHeading10));
            pdfPtable.AddCell(new Phrase("Order Number", lbHeading10));
            pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            pdfPtable.AddCell(new Phrase("Qty", lbHeading10));
            pdfPtable.AddCell(new Phrase("Rates", lbHeading10));
            pdfPtable.AddCell(new Phrase("Total", lbHeading10));

            // from and to come from GenerateReportData's paging, so to−from is at most 15 rows.
            // Null ticket, unit description and order numbers print as empty cells, and all three
            // are upper-cased.
            for (int i = from; i < to; i++)
            {
                var it = _reportItems[CurrentRecord].Products[i];
                pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                pdfPtable.AddCell(new Phrase((it.TicketNo ?? "").ToUpper(), font));
                pdfPtable.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", it.Date), font));
                pdfPtable.AddCell(new Phrase((it.UnitDesc ?? "").ToUpper(), font));
                pdfPtable.AddCell(new Phrase(it.ProductName, font));
                pdfPtable.AddCell(new Phrase((it.OrderNo ?? "").ToUpper(), font));
                pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdfPtable.AddCell(new Phrase(it.Qty.ToString(), font));
                // The rate is printed with two decimals and group separators (12.5 → "12.50",
                // 1234.5 → "1,234.50" in a culture that groups with commas). The line net uses the
                // currency format.
                pdfPtable.AddCell(new Phrase(string.Format("{0:N2}", it.UnitPrice), font));
                pdfPtable.AddCell(new Phrase(string.Format("{0:C}", it.Net), font));
            }

            // Row 0 is the heading row, so to−from+1 rows cover the heading plus every data row.
            // For rows 15–19 that is six rows.
            pdfPtable.WriteSelectedRows(0, (to - from + 1 + extradata), 30, 570, contentByte);
        }

        /// <summary>
        /// Row writer for non-credit ContractAdvance items. It has the same columns, widths,
        /// formats and placement at (30, 570) as the credit-note table, and writes rows from to
        /// to−1.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte contentByte = pdfWrite.DirectContent;
            Font font = textFont;
            var extradata = 0;
            PdfPTable pdfPtable = PDFBase.CreateTable(new float[8], 5, 0, "black");
            pdfPtable.SetTotalWidth(new[] { 55f, 55f, 65f, 120f, 100f, 40f, 55f, 50f });
            pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            pdfPtable.AddCell(new Phrase("Ticket", lbHeading10));
            pdfPtable.AddCell(new Phrase("Date", lbHeading10));
            pdfPtable.AddCell(new Phrase("Service", lbHeading10));
            pdfPtable.AddCell(new Phrase("Type/Description", lbHeading10));
            pdfPtable.AddCell(new Phrase("Order Number", lbHeading10));
            pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            pdfPtable.AddCell(new Phrase("Qty", lbHeading10));
            pdfPtable.AddCell(new Phrase("Rates", lbHeading10));
            pdfPtable.AddCell(new Phrase("Total", lbHeading10));

            for (int i = from; i < to; i++)
            {
                var it = _reportItems[CurrentRecord].Products[i];
                pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                pdfPtable.AddCell(new Phrase((it.TicketNo ?? "").ToUpper(), font));
                pdfPtable.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", it.Date), font));
                pdfPtable.AddCell(new Phrase((it.UnitDesc ?? "").ToUpper(), font));
                pdfPtable.AddCell(new Phrase(it.ProductName, font));
                pdfPtable.AddCell(new Phrase((it.OrderNo ?? "").ToUpper(), font));
                pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdfPtable.AddCell(new Phrase(it.Qty.ToString(), font));
                pdfPtable.AddCell(new Phrase(string.Format("{0:N2}", it.UnitPrice), font));
                pdfPtable.AddCell(new Phrase(string.Format("{0:C}", it.Net), font));
            }

            pdfPtable.WriteSelectedRows(0, (to - from + 1 + extradata), 30, 570, contentByte);
        }

        /// <summary>
        /// Row writer for consolidated ('C') arrears items. Layout and formats match the other row
        /// writers; the site name for these invoices appears in the message box set up by
        /// GenerateReportData.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte contentByte = pdfWrite.DirectContent;
            Font font = textFont;
            var extradata = 0;
            PdfPTable pdfPtable = PDFBase.CreateTable(new float[8], 5, 0, "black");
            pdfPtable.SetTotalWidth(new[] { 55f, 55f, 65f, 120f, 100f, 40f, 55f, 50f });
            pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            pdfPtable.AddCell(new Phrase("Ticket", lbHeading10));
            pdfPtable.AddCell(new Phrase("Date", lbHeading10));
            pdfPtable.AddCell(new Phrase("Service", lbHeading10));
            pdfPtable.AddCell(new Phrase("Type/Description", lbHeading10));
            pdfPtable.AddCell(new Phrase("Order Number", lbHeading10));
            pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            pdfPtable.AddCell(new Phrase("Qty", lbHeading10));
            pdfPtable.AddCell(new Phrase("Rates", lbHeading10));
            pdfPtable.AddCell(new Phrase("Total", lbHeading10));

            for (int i = from; i < to; i++)
            {
                var it = _reportItems[CurrentRecord].Products[i];
                pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                pdfPtable.AddCell(new Phrase((it.TicketNo ?? "").ToUpper(), font));
                pdfPtable.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", it.Date), font));
                pdfPtable.AddCell(new Phrase((it.UnitDesc ?? "").ToUpper(), font));
                pdfPtable.AddCell(new Phrase(it.ProductName, font));
                pdfPtable.AddCell(new Phrase((it.OrderNo ?? "").ToUpper(), font));
                pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdfPtable.AddCell(new Phrase(it.Qty.ToString(), font));
                pdfPtable.AddCell(new Phrase(string.Format("{0:N2}", it.UnitPrice), font));
                pdfPtable.AddCell(new Phrase(string.Format("{0:C}", it.Net), font));
            }

            pdfPtable.WriteSelectedRows(0, (to - from + 1 + extradata), 30, 570, contentByte);
        }

        /// <summary>
        /// Row writer for arrears items that are not consolidated. It uses textFont directly for
        /// the cells, which is the same font the other writers use through their local variable.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            PdfContentByte contentByte = pdfWrite.DirectContent;
            var extradata = 0;
            PdfPTable pdfPtable = PDFBase.CreateTable(new float[8], 5, 0, "black");
            pdfPtable.SetTotalWidth(new[] { 55f, 55f, 65f, 120f, 100f, 40f, 55f, 50f });
            pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            pdfPtable.AddCell(new Phrase("Ticket", lbHeading10));
            pdfPtable.AddCell(new Phrase("Date", lbHeading10));
            pdfPtable.AddCell(new Phrase("Service", lbHeading10));
            pdfPtable.AddCell(new Phrase("Type/Description", lbHeading10));
            pdfPtable.AddCell(new Phrase("Order Number", lbHeading10));
            pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            pdfPtable.AddCell(new Phrase("Qty", lbHeading10));
            pdfPtable.AddCell(new Phrase("Rates", lbHeading10));
            pdfPtable.AddCell(new Phrase("Total", lbHeading10));

            for (int i = from; i < to; i++)
            {
                var it = _reportItems[CurrentRecord].Products[i];
                pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                pdfPtable.AddCell(new Phrase((it.TicketNo ?? "").ToUpper(), textFont));
                pdfPtable.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", it.Date), textFont));
                pdfPtable.AddCell(new Phrase((it.UnitDesc ?? "").ToUpper(), textFont));
                pdfPtable.AddCell(new Phrase(it.ProductName, textFont));
                pdfPtable.AddCell(new Phrase((it.OrderNo ?? "").ToUpper(), textFont));
                pdfPtable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdfPtable.AddCell(new Phrase(it.Qty.ToString(), textFont));
                pdfPtable.AddCell(new Phrase(string.Format("{0:N2}", it.UnitPrice), textFont));
                pdfPtable.AddCell(new Phrase(string.Format("{0:C}", it.Net), textFont));
            }

            pdfPtable.WriteSelectedRows(0, (to - from + 1 + extradata), 30, 570, contentByte);
        }

		/// <summary>
		/// Builds one row for a ticket: an empty spacer cell, the key in bold 10-point, the value
		/// in 7-point text, and a closing spacer. The table spans 98 percent of the text width.
		/// </summary>
		private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
		{
            PdfPTable pdfPTable4 = PDFBase.CreateTable(new[] { 30f, 15f, 20f, 30f }, 1, 0, "none");
            pdfPTable4.WidthPercentage = 98;
            // SetWidths sets the relative column widths that apply. With 35/10/15/35, a total of
            // 95, the key column gets 10/95 of the width and the value column 15/95, and the
            // spacers centre the pair.
            pdfPTable4.SetWidths(new float[] { 35f, 10f, 15f, 35f });
            pdfPTable4.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            pdfPTable4.AddCell(" ");
            pdfPTable4.AddCell(new Phrase(key, lbHeading10));
            pdfPTable4.AddCell(new Phrase(value, textFont));
            pdfPTable4.AddCell(" ");
			return pdfPTable4;
		}
	}
}
