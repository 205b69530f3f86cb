/*
 * Renders invoices and credit notes into an in-memory A4 PDF with iTextSharp, giving each
 * PDFInvoiceItem one or more pages and optionally following them with the job tickets and photos
 * attached to that item. GeneratePDF stores its inputs in fields and opens the document.
 * GenerateReportData then walks the items, and the thread-static CurrentRecord is the index every
 * drawing method reads to find the current item. For each item it may merge product lines, sorts
 * them and splits them into pages by a row budget. Each page gets a fixed letterhead and frame,
 * the address and document details, the line table, and a footer whose totals appear only on the
 * last page; ticket pages flow through the document body instead. One Document and writer are kept
 * per instance, so each instance yields a single PDF.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia;
using FenbeNia.Transactions;

namespace Zalronia.Reporting.Finance.Invoice
{    
    /// <summary>
    /// The constructors must run before GeneratePDF, because they create the Document and the
    /// PdfWriter that binds it to the memory stream; all drawing methods assume both exist and that
    /// the document is open.
    /// </summary>
    public class PDFInvoiceHelper11 : PDFInvoiceBase
    {
        /// <summary>
        /// Static per thread, so every instance on a thread shares one value; GeneratePDF
        /// overwrites it on each call.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// The caller's settings object itself, not a copy: GenerateReportData writes
        /// AddressPosition and ContractServicesHeaderMessage into it per record, and AddBackground
        /// reads FooterMessage from it on every page.
        /// </summary>
        ExtraSettings extraSettings;
        /// <summary>
        /// Index into _reportItems of the record being drawn. Being ThreadStatic, separate threads
        /// keep separate indexes, while instances used in turn on one thread share it.
        /// GenerateReportData resets it to 0 and advances it, and every drawing method reads it, so
        /// it must not change while a record is being drawn.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;
        /// <summary>
        /// The writer's DirectContent is the absolute-position canvas used for the letterhead,
        /// header values, line table and footer; ticket pages are added through PDFDocument
        /// instead.
        /// </summary>
        public PdfWriter pdfWrite;

        /// <summary>
        /// All five fonts are sized from TableContentFontSize: one point smaller for ticket cells,
        /// one point larger for address blocks, and the base size for invoice cells and headings.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize - 1, iTextSharp.text.BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize - 1, Font.BOLD,  iTextSharp.text.BaseColor.BLACK);
        private Font TableDataFontLarger = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize + 1,  iTextSharp.text.BaseColor.BLACK);
        private Font columnFont = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize, iTextSharp.text.BaseColor.BLACK);
        private Font columnHeadingFont = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize, Font.BOLD, iTextSharp.text.BaseColor.BLACK);
        
        /// <summary>
        /// Footer image, loaded once per GeneratePDF call and reused on every invoice page by
        /// AddBackground; it can stay null, which AddBackground checks before drawing.
        /// </summary>
        Image fi;

        /// <summary>
        /// Product lines of the current record after grouping and sorting. The page loop in
        /// GenerateReportData slices it by index, and each Add...Rows method reads the half-open
        /// range [from, to).
        /// </summary>
        PDFInvoiceItem.Product[] invoiceItems = null; 
   
        public PDFInvoiceHelper11(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // Document takes margins in the order left, right, top, bottom, so the arguments are
            // reordered from this constructor's left, top, right, bottom order.
            PDFDocument = new Document(PageSize.A4,
                paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance registers the writer as a listener of the document, so everything added
            // to PDFDocument or drawn on DirectContent is encoded into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
        }

        /// <summary>
        /// Same as the first constructor, but also lets the caller choose whether closing the
        /// document closes the memory stream.
        /// </summary>
        public PDFInvoiceHelper11(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4,
                paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // When CloseStream is true, PDFDocument.Close in GeneratePDF also closes
            // DocumentMemoryStream; the returned stream can then still give its bytes through
            // ToArray but cannot be read or repositioned.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Builds the whole PDF for every report item in one pass and returns the stream that holds
        /// it. The document is opened and closed here, so an instance serves one call.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems,
            CompanyInformation sender,  ExtraSettings _extraSettings, FormatType format)
        {
            ReportTitle = reportTitle;
            _reportItems = reportItems;
            // Sender is thread-static, so this assignment replaces it for every instance on the
            // current thread; GenerateReportData reads its ImgFooterUrl.
            Sender = sender;           
            // With PageFormatType set to Email, GenerateReportData draws the background on every
            // page and AddTicketGenericHeader prints its text header, since neither is WebPrint.
            PageFormatType = FormatType.Email;
            extraSettings = _extraSettings;
            // Open must precede any content or direct-content drawing; Close flushes the last page
            // and the PDF trailer into the stream.
            PDFDocument.Open();
            GenerateReportData();
            PDFDocument.Close();
            // Rewinds the stream so the caller reads from the start. If the writer already closed
            // the stream, setting Position throws, and the empty catch lets the stream be returned
            // as it is.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Draws every record in _reportItems: it applies per-record setting overrides, optionally
        /// merges product lines, paginates them by a row budget, writes each page, then appends
        /// ticket pages. CurrentRecord counts from 0 up to the item count; with an empty list
        /// nothing is drawn.
        /// </summary>
        private void GenerateReportData()
        {
            // Loaded once before the record loop, so every record and page shares the same footer
            // image.
            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);

            // The caller's values are captured once, before any record can overwrite them, so the
            // loop can restore them for each following record.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            CurrentRecord = 0;
            while (CurrentRecord != _reportItems.Count)
            {
                // A consolidated arrears invoice moves the address to the left and sets a site
                // header message. These changes are written into the shared settings object, so
                // the original values are put back at the start of each record.
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                if (_reportItems[CurrentRecord].ItemGroupType == 'C'  &&
                    _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                   
                    extraSettings.AddressPosition = AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }
                // Background runs before the header because both draw on the same direct content,
                // and later drawing lands on top of the frame and labels.
                if (PageFormatType == FormatType.Email)
                    AddBackground();

                AddHeader();
                AddMessageBoxes();

                // Grouping is applied only when there are products and a grouping mode other than
                // None; otherwise the lines are kept as supplied. The grouped list replaces
                // Products on the caller's item.
                if (_reportItems[CurrentRecord].Products.Any() && _reportItems[CurrentRecord].OutputGrouping != OutputGroupingType.None)
                {
                    if (_reportItems[CurrentRecord].OutputGrouping == OutputGroupingType.ProductOnly)
                    {
                        // Lines with the same ProductName, Unit and UnitPrice merge. For example,
                        // three lines with qty 2, 3 and 4 on three dates become one line with Qty
                        // 9, Net as the sum, Date as the earliest, LastGroupedTicketDate as the
                        // latest and TicketNo "3 Tickets". A single-line group keeps its own
                        // TicketNo, and notes come from the first line of the group.
                        _reportItems[CurrentRecord].Products = _reportItems[CurrentRecord].Products
                            .GroupBy(p => new { p.ProductName, p.Unit, p.UnitPrice })
                            .Select(p => new PDFInvoiceItem.Product
                        {
                            Date = p.Min(q => q.Date),
                            LastGroupedTicketDate = p.Max(q => q.Date),
                            TicketNo = p.Count() > 1 ? string.Format("{0} {1}", p.Count(), "Tickets") : p.Select(a => a.TicketNo).FirstOrDefault(),
                            ProductName = p.Key.ProductName,
                            Qty = p.Sum(c => c.Qty),
                            Unit = p.Key.Unit,

                            Net = p.Sum(c => c.Net),
                            ItemNotes = p.Select(a => a.ItemNotes).FirstOrDefault(),
                            BatchNotes = p.Select(a => a.BatchNotes).FirstOrDefault(),
                        }).ToList();
                    }
                    else if (_reportItems[CurrentRecord].OutputGrouping == OutputGroupingType.ProductAndDate)
                    {
                        // Date is part of the key here, so lines merge only within one day; each
                        // group keeps that date, and LastGroupedTicketDate is not set. Two lines
                        // of the same product, unit and price on the same day become "2 Tickets"
                        // with summed Qty and Net.
                        _reportItems[CurrentRecord].Products = _reportItems[CurrentRecord].Products
                            .GroupBy(p => new { p.ProductName, p.Date, p.Unit, p.UnitPrice })
                            .Select(p => new PDFInvoiceItem.Product
                        {
                            Date = p.Key.Date,
                            TicketNo = p.Count() > 1 ? string.Format("{0} {1}", p.Count(), "Tickets") : p.Select(a => a.TicketNo).FirstOrDefault(),
                            ProductName = p.Key.ProductName,
                            Qty = p.Sum(c => c.Qty),
                            Unit = p.Key.Unit,
                            Net = p.Sum(c => c.Net),
                            ItemNotes = p.Select(a => a.ItemNotes).FirstOrDefault(),
                            BatchNotes = p.Select(a => a.BatchNotes).FirstOrDefault(),
                        }).ToList();
                    }
                }

                // Rows are printed in product-name order. OrderBy is a stable sort, so lines with
                // equal names keep the order they had after grouping.
                invoiceItems = _reportItems[CurrentRecord].Products.OrderBy(a=> a.ProductName).ToArray();
                // Budget of printed rows per page: each product line costs one row, plus one for a
                // non-empty ItemNotes and one for a non-empty BatchNotes. With no notes, 40 lines
                // fill pages of 18, 18 and 4.
                int maxRowsPerPage = 18;
                int currentIndex = 0;
                int prevPageCurrentIndex = 0;
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    // A record with an InvoiceRunMessage reserves two rows, leaving 16 per page.
                    maxRowsPerPage -= 2;
                }

                // Each pass of this loop produces one page for the current record; when
                // invoiceItems is empty it never runs, so that record's page gets a header but no
                // rows or footer.
                while (currentIndex < invoiceItems.Count())
                {
                    int rowCounter = 0;
                    // Lines are taken while the running count is below the budget, and a line's
                    // notes are counted only after the line is taken, so a page can exceed the
                    // budget. For example, at a count of 17 of 18, a line with both notes brings
                    // it to 20. Because the count starts at 0, every page takes at least one line.
                    while (maxRowsPerPage > rowCounter)
                    {
                        rowCounter++;
                        if (!string.IsNullOrEmpty(invoiceItems[currentIndex].ItemNotes))
                            rowCounter++;

                        if (!string.IsNullOrEmpty(invoiceItems[currentIndex].BatchNotes))
                            rowCounter++;

                        currentIndex++;

                        // Stops taking lines once the last one has been counted, which also ends
                        // the outer loop.
                        if (currentIndex == invoiceItems.Count())
                        {
                            break;
                        } 
                    }
                    // Writes lines [prevPageCurrentIndex, currentIndex) as this page's table; the
                    // end index becomes the start of the next page.
                    AddDataRows(prevPageCurrentIndex, currentIndex);
                    prevPageCurrentIndex = currentIndex;

                    // Totals are printed only when this page took the final line, so a three-page
                    // invoice shows them on page three alone.
                    AddFooter(currentIndex == invoiceItems.Count());

                    // A continuation page repeats the background, header and message box so each
                    // page stands alone.
                    if (currentIndex < invoiceItems.Count())
                    {
                        PDFDocument.NewPage();

                        if (PageFormatType == FormatType.Email)
                            AddBackground();

                        AddHeader();
                        AddMessageBoxes();
                    }
                }

                // Closes the record's last page, so the next record or this record's tickets start
                // on a fresh page.
                PDFDocument.NewPage();
                if (AttachTickets)
                {
                    AddTickets();
                }

                // Moving to the next record only after its tickets keeps AddTickets reading the
                // right item.
                CurrentRecord++;
            }
        }

        /// <summary>
        /// Draws the fixed letterhead, field labels and box frame for one invoice page on the
        /// direct content, in PDF points measured from the bottom-left of an A4 page (595 by 842).
        /// </summary>
        private void AddBackground()
        {
            var canvas = pdfWrite.DirectContent;
            var colourGreen = new BaseColor(0, 153, 128);
            var colourDarkGreen = new BaseColor(0, 77, 64);
            var ct = new ColumnText(canvas);
            var phrs = new Phrase("Ashgrove & Partners",
               FontFactory.GetFont("Times-Roman", 40, Font.NORMAL, colourGreen));

            // Each ColumnText lays its phrase into the rectangle (lower-left x, y, upper-right x,
            // y) with the given leading, and Go writes it; text that does not fit the rectangle is
            // not drawn.
            ct.SetSimpleColumn(phrs, 50, 745, 545, 795, 9, Element.ALIGN_CENTER);
            ct.Go();

            ct = new ColumnText(canvas);
            var phrs2 = new Phrase("Road Construction & Surfacing Contractors\r\nLicenced Waste Carriers & Skip Hire",
               FontFactory.GetFont("Times-Roman", 9, Font.NORMAL, colourDarkGreen));

            ct.SetSimpleColumn(phrs2, 50, 730, 545, 770, 9, Element.ALIGN_CENTER);
            ct.Go();

            ct = new ColumnText(canvas);
            var phrs3 = new Phrase("Unit 4, Sample Business Park, Sampleton, Exampleshire, AB1 2CD\r\n" +
                "Tel: (0100) 000 0000    Fax: (0100) 000 0001\r\n" +
                "Email: accounts@company.example",
               FontFactory.GetFont("Helvetica", 10, Font.NORMAL, colourGreen));

            ct.SetSimpleColumn(phrs3, 50, 690, 545, 740, 9, Element.ALIGN_CENTER);
            ct.Go();

            ct = new ColumnText(canvas);
            // The document heading reads CREDIT NOTE or INVOICE from the current record's
            // CreditNote flag.
            var invoiceType = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : "INVOICE";

            var phrs4 = new Phrase(invoiceType,
                FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 9, Font.BOLD, iTextSharp.text.BaseColor.BLACK));

            ct.SetSimpleColumn(phrs4, 380, 675, 445, 685, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(canvas);
            // Labels are right-aligned to x 445, just left of the divider at 450 in the details
            // box; AddHeader writes the matching values from x 455 at the same heights.
            var phrs5 = new Phrase("Document No", columnHeadingFont);

            ct.SetSimpleColumn(phrs5, 300, 630, 445, 660, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(canvas);
            phrs5 = new Phrase("Tax Point Date", columnHeadingFont);

            ct.SetSimpleColumn(phrs5, 300, 610, 445, 640, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(canvas);
            phrs5 = new Phrase("Customer Order No", columnHeadingFont);

            ct.SetSimpleColumn(phrs5, 300, 600, 445, 620, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(canvas);
            phrs5 = new Phrase("Account No", columnHeadingFont);

            ct.SetSimpleColumn(phrs5, 300, 580, 445, 600, 10, Element.ALIGN_RIGHT);
            ct.Go();

            // SaveState and RestoreState bracket the line width and stroke colour, so text and
            // images drawn afterwards are not affected by them.
            canvas.SaveState();
            canvas.SetLineWidth(0.3f);
            canvas.SetColorStroke(new iTextSharp.text.BaseColor(0x00, 0x00, 0x00));

            // A full-width rule under the letterhead, from x 20 to 575.
            canvas.MoveTo(20, 745);
            canvas.LineTo(575, 745);

            // Box around the customer address, 30 to 260 across and 580 to 690 up, framing the
            // column AddHeader writes into.
            canvas.MoveTo(30, 580);
            canvas.LineTo(260, 580);
            canvas.LineTo(260, 690);
            canvas.LineTo(30, 690);
            canvas.LineTo(30, 580);

            // Details box 370 to 565 across and 580 to 665 up; the vertical line at 450 separates
            // labels from values.
            canvas.MoveTo(370, 580);
            canvas.LineTo(565, 580);
            canvas.LineTo(565, 665);
            canvas.LineTo(370, 665);
            canvas.LineTo(370, 580);

            canvas.MoveTo(450, 580);
            canvas.LineTo(450, 665);

            //horz lines
            canvas.MoveTo(370, 603);
            canvas.LineTo(565, 603);

            canvas.MoveTo(370, 623);
            canvas.LineTo(565, 623);

            canvas.MoveTo(370, 643);
            canvas.LineTo(565, 643);


            // Frame for the line table, 200 to 570 up; the line at 553 underlines the heading row,
            // since the row writers place their table's top edge at y 570.
            canvas.MoveTo(30, 200);
            canvas.LineTo(565, 200);
            canvas.LineTo(565, 570);
            canvas.LineTo(30, 570);
            canvas.LineTo(30, 200);
            
            canvas.MoveTo(30, 553);
            canvas.LineTo(565, 553);

            // Bottom 2 boxes
            canvas.MoveTo(30, 85);
            canvas.LineTo(280, 85);
            canvas.LineTo(280, 190);
            canvas.LineTo(30, 190);
            canvas.LineTo(30, 85);

            canvas.MoveTo(380, 85);
            canvas.LineTo(565, 85);
            canvas.LineTo(565, 160);
            canvas.LineTo(380, 160);
            canvas.LineTo(380, 85);

            canvas.MoveTo(460, 85);
            canvas.LineTo(460, 160);

            //horizontal lines
            canvas.MoveTo(380, 113);
            canvas.LineTo(565, 113);
            canvas.MoveTo(380, 137);
            canvas.LineTo(565, 137);

            // A single Stroke paints every path built since SaveState with the 0.3-point black
            // line.
            canvas.Stroke();
            canvas.RestoreState();

            ct = new ColumnText(canvas);
            // FooterMessage comes from the caller's settings and is redrawn on every page.
            var phrs10 = new Phrase(extraSettings.FooterMessage,
               FontFactory.GetFont("Helvetica", 8, Font.NORMAL, colourGreen));

            ct.SetSimpleColumn(phrs10, 20, 15, 480, 40, 12, Element.ALIGN_LEFT);
            ct.Go();

            // ScaleToFit keeps the aspect ratio inside a 65 by 100 point box whose lower-left
            // corner is at 500, 35.
            if (fi != null)
            {
                fi.SetAbsolutePosition(500, 35);
                fi.ScaleToFit(65, 100);
                canvas.AddImage(fi);
            }

            ct = new ColumnText(canvas);
            var phrs11 = new Phrase("FS 34836",
               FontFactory.GetFont("Helvetica", 8, Font.NORMAL, colourGreen));

            ct.SetSimpleColumn(phrs11, 515, 20, 560, 30, 10, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Adds one space in 8-point bold to the flowing document body; called after AddHeader on
        /// every invoice page.
        /// </summary>
        private void AddMessageBoxes()
        {
            PDFDocument.Add(new Phrase(" ",
                FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
        }

        /// <summary>
        /// Ticket pages are produced only when the current record has TicketDetails;
        /// GenerateReportData calls this only when AttachTickets is set.
        /// </summary>
        private void AddTickets()
        {
            if (_reportItems[CurrentRecord].TicketDetails != null)
                GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// Renders each ticket by EventTypeId: 3 as a skip ticket, 4 as a material ticket, and 6 as
        /// a tonnage ticket, but only for an external supplier. Any ticket, matched or not, then
        /// gets a page of its associated images when it has any.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
            int x = 0;
            while (x != data.Count)
            {
                if (data[x].EventTypeId == 3)// skip ticket
                    GenerateSkipTicket(data[x]);

                if (data[x].EventTypeId == 4) // material ticket
                    GenerateMaterialTicket(data[x]);

                if (data[x].EventTypeId == 6) // weighbridge ticket
                {
                    // GenerateTonnageTicket does not start a page of its own, so one is started
                    // here after it.
                    if (data[x].ExternalSupplier == true)
                    {
                        GenerateTonnageTicket(data[x].WeighbridgeTicket);
                        PDFDocument.NewPage();
                    }
                }

                // One-column table in which every associated image becomes its own row.
                PdfPTable ImgTable = CreateTable(new float[] { 100 }, 10, 0, "none");

                if (data[x].AssociatedImages != null)
                {
                    foreach (System.Drawing.Image i in data[x].AssociatedImages)
                    {
                        // Image.GetInstance converts each System.Drawing image into an iText image
                        // for the cell.
                        ImgTable.AddCell(Image.GetInstance(i, BaseColor.RED));
                    }
                    PDFDocument.Add(ImgTable);
                    // After the image table a new page follows, so the next ticket does not share
                    // it.
                    PDFDocument.NewPage();
                }
                x++;
            }
        }

        /// <summary>
        /// Lays out a weighbridge ticket in the flowing body: letterhead text, a row of vehicle,
        /// driver, ticket number and date, account and delivery addresses, an item table and
        /// signature images. Any exception ends the ticket early; what was already added stays in
        /// the document, and the caller carries on.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {
            try
            {
                AddTicketGenericHeader();

                PDFDocument.Add(new Paragraph(" "));

                // Four equal columns, so the four cells fill exactly one row.
                PdfPTable OrderDetailsTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                OrderDetailsTable.SetWidths(new float[] { 20, 20, 20, 20 });
                OrderDetailsTable.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                OrderDetailsTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                OrderDetailsTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                OrderDetailsTable.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));

                PDFDocument.Add(OrderDetailsTable);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable accountAndSiteDetails = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                accountAndSiteDetails.SetWidths(new float[] { 50, 50 });
                accountAndSiteDetails.AddCell(new Phrase("Account Address:", TableDataFontBold));
                accountAndSiteDetails.AddCell(new Phrase("Delivery Address:", TableDataFontBold));

                // Address parts are joined without filtering, so empty parts leave blank lines,
                // unlike the invoice header, which drops them.
                accountAndSiteDetails.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                    ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3, ticket.AccountAddressPostcode), TableDataFont));

                accountAndSiteDetails.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                    ticket.DeliveryAddressName, ticket.DeliveryAddressLine1, ticket.DeliveryAddressLine2,
                    ticket.DeliveryAddressLine3, ticket.DeliveryAddressPostcode), TableDataFont));

                PDFDocument.Add(accountAndSiteDetails);

                PDFDocument.Add(new Paragraph(" "));

                // Nine equal columns: a heading row, then one row of nine cells per item. Numeric
                // weights go through ToString, while PPU and Net are already text.
                PdfPTable ItemDetails = CreateTable(new float[] {20, 20, 20, 20, 20, 20, 20, 20, 20}, 4, 0, "none");
                ItemDetails.SetWidths(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 });

                Font columnHeadFont = TableDataFontBold;

                ItemDetails.AddCell(new Paragraph("Product", columnHeadFont));
                ItemDetails.AddCell(new Paragraph("Unit", columnHeadFont));
                ItemDetails.AddCell(new Paragraph("Container", columnHeadFont));
                ItemDetails.AddCell(new Paragraph("Qty", columnHeadFont));
                ItemDetails.AddCell(new Paragraph("Tare", columnHeadFont));
                ItemDetails.AddCell(new Paragraph("Gross", columnHeadFont));
                ItemDetails.AddCell(new Paragraph("Nett", columnHeadFont));
                ItemDetails.AddCell(new Paragraph("PPU", columnHeadFont));
                ItemDetails.AddCell(new Paragraph("Nett Total", columnHeadFont));

                var fontToUse = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

                foreach (var item in ticket.Items)
                {
                    ItemDetails.AddCell(new Paragraph(item.Product, fontToUse));
                    ItemDetails.AddCell(new Paragraph(item.Unit, fontToUse));
                    ItemDetails.AddCell(new Paragraph(item.Container, fontToUse));
                    ItemDetails.AddCell(new Paragraph(item.Qty.ToString(), fontToUse));
                    ItemDetails.AddCell(new Paragraph(item.WeightTare.ToString(), fontToUse));
                    ItemDetails.AddCell(new Paragraph(item.WeightGross.ToString(), fontToUse));
                    ItemDetails.AddCell(new Paragraph(item.WeightNett.ToString(), fontToUse));
                    ItemDetails.AddCell(new Paragraph(item.PPU, fontToUse));
                    ItemDetails.AddCell(new Paragraph(item.Net, fontToUse));
                }

                PDFDocument.Add(ItemDetails);

                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable Signatures = CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                Signatures.SetWidths(new float[] { 50, 50 });
                Signatures.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                Signatures.AddCell(new Phrase("Driver Signature: ", TableDataFont));

                // Set after the label row, so only the signature row that follows gets the
                // 100-point fixed height.
                Signatures.DefaultCell.FixedHeight = 100;

                // Signatures are converted to GIF for embedding. A missing one gets an empty cell,
                // so the two-column grid keeps the operator and driver signatures under their
                // labels.
                if (ticket.OperatorSignature != null)
                    Signatures.AddCell(Image.GetInstance(ticket.OperatorSignature, System.Drawing.Imaging.ImageFormat.Gif));
                else
                    Signatures.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                if (ticket.DriverSignature != null)
                    Signatures.AddCell(Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Gif));
                else
                    Signatures.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                PDFDocument.Add(Signatures);

            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Lays out a material ticket: letterhead text, order details in a four-column grid,
        /// addresses, a product table and four signature slots, then starts a new page. Exceptions
        /// are rethrown, so a failure here stops GeneratePDF.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                var fontToUse = TableDataFont;
                var columnHeadFont = TableDataFontBold;

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable OrderDetailsTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                OrderDetailsTable.SetWidths(new float[] { 20, 20, 20, 20 });
                OrderDetailsTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, columnHeadFont));
                OrderDetailsTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, columnHeadFont));
                OrderDetailsTable.AddCell(new Phrase("Date: " + ticket.Date, columnHeadFont));
                // Cells fill the four-column grid row by row: this first row is ticket, order,
                // date and cash sale, and the next is the parking and cancellation details.
                OrderDetailsTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), columnHeadFont));

                OrderDetailsTable.SetWidths(new float[] { 20, 20, 20, 20 });
                // An empty ParkingTicket reads as No; otherwise Convert.ToBoolean must parse it
                // ("True" or "False" in any case), and other text throws.
                OrderDetailsTable.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ?  Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), fontToUse));
                // An empty ParkingTicketValue prints as 0 in the current culture's currency
                // format; non-numeric text throws.
                OrderDetailsTable.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)), fontToUse));
                OrderDetailsTable.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), fontToUse));
                OrderDetailsTable.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, fontToUse));

                OrderDetailsTable.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, fontToUse));
                OrderDetailsTable.AddCell(new Paragraph("Driver: " + ticket.Driver, fontToUse));
                
                // The tip ticket and outlet are shown only when they name a different ticket;
                // otherwise two blank cells complete the third row of four.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    OrderDetailsTable.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, fontToUse));
                    OrderDetailsTable.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, fontToUse));
                }
                else
                {
                    OrderDetailsTable.AddCell(new Paragraph(" ", fontToUse));
                    OrderDetailsTable.AddCell(new Paragraph(" ", fontToUse));
                }

                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    // Colspan is set on the default cell, so the notes cell spans all four columns
                    // and takes a row of its own.
                    OrderDetailsTable.DefaultCell.Colspan = 4;
                    OrderDetailsTable.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, fontToUse));
                }

                PDFDocument.Add(OrderDetailsTable);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable accountAndSiteDetails = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                accountAndSiteDetails.SetWidths(new float[] { 50, 50 });
                accountAndSiteDetails.AddCell(new Phrase("Account Address:", columnHeadFont));
                accountAndSiteDetails.AddCell(new Phrase("Delivery Address:", columnHeadFont));

                // The account block starts with AccountNo and has six lines; the delivery block
                // starts with AddressNo and has seven. Empty parts stay as blank lines.
                accountAndSiteDetails.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), fontToUse));

                accountAndSiteDetails.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2,
                    ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), fontToUse));

                PDFDocument.Add(accountAndSiteDetails);

                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                // Six columns: a heading row, then one row per transaction item.
                PdfPTable itemDetails = CreateTable(new float[] { 15, 5, 10, 10, 10, 10 }, 4, 0, "none");

                itemDetails.AddCell(new Paragraph("Product", columnHeadFont));
                itemDetails.AddCell(new Paragraph("SIC", columnHeadFont));
                itemDetails.AddCell(new Paragraph("EWC", columnHeadFont));
                itemDetails.AddCell(new Paragraph("Unit", columnHeadFont));
                itemDetails.AddCell(new Paragraph("Outlet", columnHeadFont));
                itemDetails.AddCell(new Paragraph("Qty", columnHeadFont));

                foreach (var item in ticket.TransactionItems.Select(x => x))
                {
                    itemDetails.AddCell(new Paragraph(item.Product, fontToUse));
                    itemDetails.AddCell(new Paragraph(item.SicCode, fontToUse));
                    itemDetails.AddCell(new Paragraph(item.EwcCode, fontToUse));
                    itemDetails.AddCell(new Paragraph(item.UnitofSaleDescription, fontToUse));
                    itemDetails.AddCell(new Paragraph(item.Outlet, fontToUse));
                    itemDetails.AddCell(new Paragraph(item.Quantity.ToString(), fontToUse));
                }


                PDFDocument.Add(itemDetails);

                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable Signatures = CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                Signatures.SetWidths(new float[] { 50, 50 });

                // The signature grid is four rows: customer and driver labels for the sending
                // side, their images, then the receiving side's labels and images. Empty phrases
                // stand in for missing images so each image stays under its label.
                Signatures.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, fontToUse));
                Signatures.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, fontToUse));

                if (ticket.FromOtherSignature != null)
                    Signatures.AddCell(Image.GetInstance(ticket.FromOtherSignature, System.Drawing.Imaging.ImageFormat.Gif));
                else
                    Signatures.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                if (ticket.DriverSignature != null)
                    Signatures.AddCell(Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Gif));
                else
                    Signatures.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                Signatures.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, fontToUse));
                Signatures.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, fontToUse));

                if (ticket.ToOtherSignature != null)
                    Signatures.AddCell(Image.GetInstance(ticket.ToOtherSignature, System.Drawing.Imaging.ImageFormat.Gif));
                else
                    Signatures.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                if (ticket.ToEmployeeSigniture != null)
                    Signatures.AddCell(Image.GetInstance(ticket.ToEmployeeSigniture, System.Drawing.Imaging.ImageFormat.Gif));
                else
                    Signatures.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                PDFDocument.Add(Signatures);

                // Material tickets end with their own page break, so GenerateTickets adds none
                // after them.
                PDFDocument.NewPage();

            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                throw ex;
            }

        }

        /// <summary>
        /// Lays out a skip ticket as a series of four-column tables: type and order, sale details,
        /// times, waiting time and waste type, parking, skip numbers, weights, codes, a fixed
        /// declaration, addresses, vehicle, signatures and photos. A weighbridge ticket may follow.
        /// Exceptions are caught and a new page is started, so later tickets are still rendered.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                string skipProductCode = "", skipProductDesc ="", unitofSaleDesc="";

                // The skip product is the first item whose trimmed ActivityType is "K". Without
                // one, the type and product fields print blank.
                var tran = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");

                if (tran != null)
                {
                    skipProductCode = tran.Product;
                    skipProductDesc = tran.ProductDescription;
                    unitofSaleDesc = tran.UnitofSaleDescription;
                }


                PdfPTable OrderDetailsTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                OrderDetailsTable.SetWidths(new float[] { 20, 20, 20, 20 });
                OrderDetailsTable.AddCell(new Phrase("Type: " + unitofSaleDesc, TableDataFontBold));
                OrderDetailsTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                OrderDetailsTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                OrderDetailsTable.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(OrderDetailsTable);

                PDFDocument.Add(new Paragraph(" "));

                var fontToUse = TableDataFont;

                PdfPTable trantableDetails = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");

                trantableDetails.SetWidths(new float[] { 20, 20, 20, 20 });
                trantableDetails.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), fontToUse));
                trantableDetails.AddCell(new Phrase("Date: " + ticket.Date, fontToUse));
                trantableDetails.AddCell(new Phrase("Product: (" + skipProductCode + ") " + skipProductDesc, fontToUse));
                trantableDetails.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, fontToUse));

                PDFDocument.Add(trantableDetails);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable timeDetails = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                timeDetails.SetWidths(new float[] { 20, 20, 20, 20 });
                timeDetails.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, fontToUse));
                timeDetails.AddCell(new Phrase("Time Start: " + ticket.TimeStart, fontToUse));
                timeDetails.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, fontToUse));
                timeDetails.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, fontToUse));

                PDFDocument.Add(timeDetails);

                PDFDocument.Add(new Paragraph(" "));

                // Waiting time is present when any item's trimmed Product equals "WAITING TIME";
                // the first such item supplies the charge.
                var waitingTime = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");

                PdfPTable WaitingTimetblMa = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                WaitingTimetblMa.SetWidths(new float[] { 20, 20, 20, 20 });
                WaitingTimetblMa.AddCell(new Phrase("Waiting Time: " + (waitingTime != null ? "Yes": "No"), fontToUse));
                // PaymentTotal is converted to decimal and shown with two places, so 12.5 prints
                // as "12.50"; no waiting item gives "0.00".
                WaitingTimetblMa.AddCell(new Phrase("Waiting Time Charge: " + (waitingTime == null ? 0.0M : Convert.ToDecimal(waitingTime.PaymentTotal)).ToString("0.00"), fontToUse));
                WaitingTimetblMa.AddCell(new Phrase("Waste Type Code/Confirmed:", fontToUse));
                WaitingTimetblMa.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, fontToUse));

                PDFDocument.Add(WaitingTimetblMa);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable Parkingtbl = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                Parkingtbl.SetWidths(new float[] { 20, 20, 20, 20 });
                Parkingtbl.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), fontToUse));
                // Unlike the material ticket, the parking value is printed with decimal ToString
                // rather than as currency.
                Parkingtbl.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0.0M : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), fontToUse));

                Parkingtbl.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), fontToUse));
                Parkingtbl.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, fontToUse));
                PDFDocument.Add(Parkingtbl);

                PDFDocument.Add(new Paragraph(" "));

                // collected no, delivered no
                string skipCollectedNo = "", skipDeliveredNo = "";
                // Skip collected and delivered numbers come from the first transaction item only.
                if (ticket.TransactionItems.Count > 0)
                {
                    skipCollectedNo = ticket.TransactionItems[0].SkipCollectedNo;
                    skipDeliveredNo = ticket.TransactionItems[0].SkipDeliveredNo;

                }
                // The skip-number row and its spacer are added only when at least one of the two
                // numbers is present.
                if (!string.IsNullOrEmpty(skipCollectedNo) || !string.IsNullOrEmpty(skipDeliveredNo))
                {
                    PdfPTable OrderInfo2 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    OrderInfo2.SetWidths(new float[] { 20, 20, 20, 20 });
                    OrderInfo2.AddCell(new Phrase("Skip Col No: " + skipCollectedNo, fontToUse));
                    OrderInfo2.AddCell(new Phrase("Skip Del No: " + skipDeliveredNo, fontToUse));
                    OrderInfo2.AddCell(new Phrase("", fontToUse));
                    OrderInfo2.AddCell(new Phrase("", fontToUse));

                    PDFDocument.Add(OrderInfo2);

                    PDFDocument.Add(new Paragraph(" "));
                }

                PdfPTable weighingDetails = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                weighingDetails.SetWidths(new float[] { 20, 20, 20, 20 });
                weighingDetails.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, fontToUse));
                weighingDetails.AddCell(new Phrase("Tally 2: " + ticket.TareTally, fontToUse));
                weighingDetails.AddCell(new Phrase("", fontToUse));
                weighingDetails.AddCell(new Phrase("", fontToUse));
                weighingDetails.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight.ToString(), fontToUse));
                weighingDetails.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight.ToString(), fontToUse));
                weighingDetails.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight.ToString(), fontToUse));
                weighingDetails.AddCell(new Phrase("", fontToUse));

                PDFDocument.Add(weighingDetails);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable WasteTypeCodes = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                WasteTypeCodes.SetWidths(new float[] { 20, 20, 20, 20 });
                WasteTypeCodes.AddCell(new Phrase("SIC Code: " + ticket.SicCode, fontToUse));
                string ewcCode = "";
                // EWC comes from the first transaction item when there is one, and falls back to
                // the ticket's own EwcCode.
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewcCode = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewcCode = ticket.EwcCode;
                }
                WasteTypeCodes.AddCell(new Phrase("EWC Code: " + ewcCode, fontToUse));
                // The disposal site cell spans two columns, so SIC, EWC and disposal site together
                // fill the four columns.
                WasteTypeCodes.DefaultCell.Colspan = 2;
                WasteTypeCodes.AddCell(new Phrase("Disposal Site: " + "(" + ticket.TipOutletCode + ") " + ticket.TipOutletName, fontToUse));

                PDFDocument.Add(WasteTypeCodes);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable wasteHierarchyDeclaration = CreateTable(new float[] { 100 }, 4, 0, "none");

                wasteHierarchyDeclaration.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", fontToUse));

                PDFDocument.Add(wasteHierarchyDeclaration);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable siteDetails = CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                siteDetails.SetWidths(new float[] { 50, 50 });
                siteDetails.AddCell(new Phrase("Account Address:", TableDataFontBold));
                siteDetails.AddCell(new Phrase("Delivery Address:", TableDataFontBold));

                siteDetails.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), TableDataFont));

                siteDetails.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2,
                    ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), TableDataFont));

                PDFDocument.Add(siteDetails);

                PDFDocument.Add(new Paragraph(" "));

                // Single column, so vehicle, driver and licence each take a full-width row.
                PdfPTable vehicleDetails = CreateTable(new float[] { 100 }, 4, 0, "none");

                vehicleDetails.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, fontToUse));
                vehicleDetails.AddCell(new Paragraph("Driver: " + ticket.Driver, fontToUse));
                vehicleDetails.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + ticket.TipOutletWasteCode, fontToUse));

                PDFDocument.Add(vehicleDetails);

                PDFDocument.Add(new Paragraph(" "));


                PdfPTable Signatures = CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                Signatures.SetWidths(new float[] { 50, 50 });
                Signatures.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                // The driver column is labelled with ticket.Driver, while the customer column uses
                // the signed-by name.
                Signatures.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                if (ticket.FromOtherSignature != null)
                    Signatures.AddCell(Image.GetInstance(ticket.FromOtherSignature, System.Drawing.Imaging.ImageFormat.Gif));
                else
                    Signatures.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                if (ticket.DriverSignature != null)
                    Signatures.AddCell(Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Gif));
                else
                    Signatures.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                PDFDocument.Add(Signatures);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable Photos = CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                Photos.SetWidths(new float[] { 50, 50 });
                Photos.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                Photos.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                
                // Photos are embedded as given; a missing photo gets an empty cell so the other
                // one stays in its column.
                if (ticket.Photo1 != null)
                    Photos.AddCell(Image.GetInstance(ticket.Photo1));
                else
                    Photos.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                if (ticket.Photo2 != null)
                    Photos.AddCell(Image.GetInstance(ticket.Photo2));
                else
                    Photos.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                PDFDocument.Add(Photos);


                // The skip ticket's content ends its page before any weighbridge ticket.
                PDFDocument.NewPage();

                if (ticket.WeighbridgeTicket != null)
                {
                    // The tonnage ticket is added only when its items' NetValue sum is positive;
                    // all-zero items give no tonnage page.
                    if (ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0.0M)
                    {
                        GenerateTonnageTicket(ticket.WeighbridgeTicket);

                        PDFDocument.NewPage();

                    }
                }
            }
            catch (Exception ex)
            {
                // After a failure the partial content stays, and a new page is started so the next
                // ticket begins cleanly.
                string errorMessage = ex.Message;
                PDFDocument.NewPage();
            }

        }

        /// <summary>
        /// Adds the sender's letterhead as flowing bold text at the top of a ticket, except when
        /// PageFormatType is WebPrint.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            if (PageFormatType != FormatType.WebPrint)
            {
                PDFDocument.Add(new Phrase(
                    "Ashgrove & Partners\r\n" +
                    "Unit 4, Sample Business Park\r\n" +
                    " Sampleton\r\n" +
                    "Exampleshire, AB1 2CD\r\n" + 
                    "Tel: (0100) 000 0000\r\n" + 
                    "Fax: (0100) 000 0001\r\n" +
                    "Email: office@company.example",
                   TableDataFontBold));
            }
        }

        /// <summary>
        /// Writes the per-record header values on the direct content: the upper-cased invoice
        /// address in the left box, and the document number, tax point date, order number and
        /// account number beside the labels drawn by AddBackground.
        /// </summary>
        private void AddHeader()
        {
            PdfContentByte canvas = pdfWrite.DirectContent;

            var ct = new ColumnText(canvas);
            var addressValues = new List<string>();

            var addr = _reportItems[CurrentRecord].InvoiceAddress;

            // The leading empty entry puts a line break before the name, and empty address parts
            // are skipped. A record with only Name "a" and Postcode "b" gives "\rA\rB" after
            // ToUpper.
            addressValues.Add("");
            if (!string.IsNullOrEmpty(addr.Name)) addressValues.Add(addr.Name);
            if (!string.IsNullOrEmpty(addr.Address1)) addressValues.Add(addr.Address1);
            if (!string.IsNullOrEmpty(addr.Address2)) addressValues.Add(addr.Address2);
            if (!string.IsNullOrEmpty(addr.Address3)) addressValues.Add(addr.Address3);
            if (!string.IsNullOrEmpty(addr.Address4)) addressValues.Add(addr.Address4);
            if (!string.IsNullOrEmpty(addr.Address5)) addressValues.Add(addr.Address5);
            if (!string.IsNullOrEmpty(addr.Postcode)) addressValues.Add(addr.Postcode);

            var customerAddress = string.Join("\r", addressValues.ToArray());

            ct = new ColumnText(canvas);
            Phrase phrs = new Phrase(customerAddress.ToUpper(), TableDataFontLarger);
           
            // The address column spans x 50 to 258 and y 510 to 683; lines that do not fit are not
            // drawn.
            ct.SetSimpleColumn(phrs, 50, 510, 258, 683, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(canvas);
            // Each value sits in the column from x 455 to 545, at the height of its label in
            // AddBackground. The date is printed as dd-MM-yyyy, and the order and account numbers
            // are upper-cased.
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(),
                columnFont), 455, 630, 545, 660, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(canvas);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"),
                columnFont), 455, 610, 545, 640, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(canvas);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].OrderNo.ToString().ToUpper(),
                columnFont), 455, 590, 545, 620, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(canvas);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].AccountNo.ToString().ToUpper(),
                columnFont), 455, 580, 545, 600, 10, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Chooses the table writer for the current record. A credit note always uses the
        /// credit-note layout, whatever its InvType. Arrears records whose ItemGroupType is 'C' use
        /// the consolidated layout, and only ContractAdvance and Arrears reach a row writer.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            if (_reportItems[CurrentRecord].CreditNote)
            {
                AddCreditNoteRows(from, to);
                return;
            }

            var canvas = pdfWrite.DirectContent;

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

        /// <summary>
        /// Writes the footer of one invoice page: the site address from DeliveryAddress in the
        /// bottom-left box, the totals table when includeFooterTotals is true, and the payment
        /// terms line.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            var canvas = pdfWrite.DirectContent;

            var addressValues = new List<string>();

            var asset = _reportItems[CurrentRecord].DeliveryAddress;

            // The site block begins with a heading line and a blank line, then the non-empty
            // address parts, which are upper-cased with the rest.
            addressValues.Add("Site Address:"); addressValues.Add(" ");
            if (!string.IsNullOrEmpty(asset.Name)) addressValues.Add(asset.Name);
            if (!string.IsNullOrEmpty(asset.Address1)) addressValues.Add(asset.Address1);
            if (!string.IsNullOrEmpty(asset.Address2)) addressValues.Add(asset.Address2);
            if (!string.IsNullOrEmpty(asset.Address3)) addressValues.Add(asset.Address3);
            if (!string.IsNullOrEmpty(asset.Address4)) addressValues.Add(asset.Address4);
            if (!string.IsNullOrEmpty(asset.Address5)) addressValues.Add(asset.Address5);
            if (!string.IsNullOrEmpty(asset.Postcode)) addressValues.Add(asset.Postcode);

            var customerAddress = string.Join("\r", addressValues.ToArray());

            var ct = new ColumnText(canvas);
            var phrs = new Phrase(customerAddress.ToUpper(), TableDataFontLarger);

            ct.SetSimpleColumn(phrs, 35, 90, 250, 185, 10, Element.ALIGN_LEFT);
            ct.Go();

            if (includeFooterTotals)
            {
                // Two columns whose placeholder widths are replaced by SetTotalWidth's absolute 90
                // and 80 points; WriteSelectedRows needs a total width to place the table.
                PdfPTable totalTable = CreateTable(new float[2], 5, 0, "black");
                totalTable.SetTotalWidth(new float[] { 90, 80 });
                // Three rows of 25 points make the table 75 points tall, running from y 158 down
                // to 83.
                totalTable.DefaultCell.FixedHeight = 25;

                // The default alignment is switched before each cell, so labels are right-aligned
                // and amounts left-aligned.
                totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                totalTable.AddCell(new Phrase("Nett", columnHeadingFont));
                totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // Nett, VAT and Total are formatted as currency in the current culture.
                totalTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), columnFont));


                totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                totalTable.AddCell(new Phrase("VAT", columnHeadingFont));
                totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                totalTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), columnFont));

                totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                totalTable.AddCell(new Phrase("Document Total", columnHeadingFont));
                totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                totalTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total), columnFont));

                // Writes rows 0 to 2 with the table's top-left corner at 370, 158 on the direct
                // content.
                totalTable.WriteSelectedRows(0, 3, 370, 158, canvas);
            }

            ct = new ColumnText(canvas);
            // The payment terms line is printed on every page, whether or not the totals are.
            var p = new Phrase("TERMS : STRICTLY  30 DAYS FROM DATE OF INVOICE", columnHeadingFont);

            ct.SetSimpleColumn(p, 35, 45, 270, 75, 10, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Builds the credit-note line table for invoiceItems[from..to) and writes it at the
        /// top-left of the table frame drawn by AddBackground. A heading row of six cells comes
        /// first, then one row per line, plus a full-width row for each line whose ItemNotes is not
        /// null.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            int additionalRows = 0;

            // SetTotalWidth fixes the six columns at 60, 55, 270, 40, 55 and 50 points, 530 in
            // all, so the table runs from x 30 to 560 inside the 30 to 565 frame.
            PdfPTable invoiceData = CreateTable(new float[6], 5, 0, "black");
            invoiceData.SetTotalWidth(new float[] { 60, 55, 270, 40, 55, 50 });
            invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            invoiceData.AddCell(new Phrase("Date", columnHeadingFont));
            invoiceData.AddCell(new Phrase("Ticket", columnHeadingFont));
            invoiceData.AddCell(new Phrase("Product", columnHeadingFont));

            invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            invoiceData.AddCell(new Phrase("Qty", columnHeadingFont));
            invoiceData.AddCell(new Phrase("Unit", columnHeadingFont));
            invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            invoiceData.AddCell(new Phrase("Nett", columnHeadingFont));

            for (int i = @from; i < to; i++)
            {
                var item = invoiceItems[i];


                invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                invoiceData.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", item.Date), columnFont));
                invoiceData.AddCell(new Phrase(item.TicketNo, columnFont));
                invoiceData.AddCell(new Phrase(item.ProductName, columnFont));
                invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                invoiceData.AddCell(new Phrase(item.Qty.ToString(), columnFont));
                invoiceData.AddCell(new Phrase(item.Unit, columnFont));


                invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                invoiceData.AddCell(new Phrase(string.Format("{0:C}", item.Net), columnFont));

               
                // An empty but non-null ItemNotes still adds a note row here.
                if (item.ItemNotes != null)
                {
                    var invoiceItemNotes = new PdfPCell(new Phrase(item.ItemNotes, columnFont));
                    invoiceItemNotes.Colspan = 6;
                    // A white border hides the grid around the note, so it reads as part of the
                    // line above.
                    invoiceItemNotes.BorderColor = iTextSharp.text.BaseColor.WHITE;

                    invoiceData.AddCell(invoiceItemNotes);
                    additionalRows++;
                }

            }

            // The end row is exclusive: the heading plus every line row and note row. For from 18,
            // to 22 and one note, rows 0 to 5 are written.
            invoiceData.WriteSelectedRows(0, (to - from) + 1 + additionalRows, 30, 570, pdfWrite.DirectContent);
        }
        /// <summary>
        /// Same six-column layout as the credit-note table, used for contract-advance invoices.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            int additionalRows = 0;

            PdfPTable invoiceData = CreateTable(new float[6], 5, 0, "black");
            invoiceData.SetTotalWidth(new float[] { 60, 55, 270, 40, 55, 50 });
            invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            invoiceData.AddCell(new Phrase("Date", columnHeadingFont));
            invoiceData.AddCell(new Phrase("Ticket", columnHeadingFont));
            invoiceData.AddCell(new Phrase("Product", columnHeadingFont));

            invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            invoiceData.AddCell(new Phrase("Qty", columnHeadingFont));
            invoiceData.AddCell(new Phrase("Unit", columnHeadingFont));
            invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            invoiceData.AddCell(new Phrase("Nett", columnHeadingFont));

            for (int i = @from; i < to; i++)
            {
                var item = invoiceItems[i];


                invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                invoiceData.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", item.Date), columnFont));
                invoiceData.AddCell(new Phrase(item.TicketNo, columnFont));
                invoiceData.AddCell(new Phrase(item.ProductName, columnFont));
                invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                invoiceData.AddCell(new Phrase(item.Qty.ToString(), columnFont));
                invoiceData.AddCell(new Phrase(item.Unit, columnFont));


                invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                invoiceData.AddCell(new Phrase(string.Format("{0:C}", item.Net), columnFont));

                if (item.ItemNotes != null)
                {
                    var invoiceItemNotes = new PdfPCell(new Phrase(item.ItemNotes, columnFont));
                    invoiceItemNotes.Colspan = 6;
                    invoiceItemNotes.BorderColor = iTextSharp.text.BaseColor.WHITE;

                    invoiceData.AddCell(invoiceItemNotes);
                    additionalRows++;
                }

            }

            invoiceData.WriteSelectedRows(0, (to - from) + 1 + additionalRows, 30, 570, pdfWrite.DirectContent);
        }
        /// <summary>
        /// Same six-column layout, used for arrears records with ItemGroupType 'C';
        /// GenerateReportData has already moved their address to the left and set a site header for
        /// them.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            int additionalRows = 0;

            PdfPTable invoiceData = CreateTable(new float[6], 5, 0, "black");
            invoiceData.SetTotalWidth(new float[] { 60, 55, 270, 40, 55, 50 });
            invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            invoiceData.AddCell(new Phrase("Date", columnHeadingFont));
            invoiceData.AddCell(new Phrase("Ticket", columnHeadingFont));
            invoiceData.AddCell(new Phrase("Product", columnHeadingFont));

            invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            invoiceData.AddCell(new Phrase("Qty", columnHeadingFont));
            invoiceData.AddCell(new Phrase("Unit", columnHeadingFont));
            invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            invoiceData.AddCell(new Phrase("Nett", columnHeadingFont));

            for (int i = @from; i < to; i++)
            {
                var item = invoiceItems[i];


                invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                invoiceData.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", item.Date), columnFont));
                invoiceData.AddCell(new Phrase(item.TicketNo, columnFont));
                invoiceData.AddCell(new Phrase(item.ProductName, columnFont));
                invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                invoiceData.AddCell(new Phrase(item.Qty.ToString(), columnFont));
                invoiceData.AddCell(new Phrase(item.Unit, columnFont));


                invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                invoiceData.AddCell(new Phrase(string.Format("{0:C}", item.Net), columnFont));

                if (item.ItemNotes != null)
                {
                    var invoiceItemNotes = new PdfPCell(new Phrase(item.ItemNotes, columnFont));
                    invoiceItemNotes.Colspan = 6;
                    invoiceItemNotes.BorderColor = iTextSharp.text.BaseColor.WHITE;

                    invoiceData.AddCell(invoiceItemNotes);
                    additionalRows++;
                }
            }

            invoiceData.WriteSelectedRows(0, (to - from) + 1 + additionalRows, 30, 570, pdfWrite.DirectContent);
        }



        /// <summary>
        /// Line table for ordinary arrears invoices. A line merged by ProductOnly grouping shows a
        /// date range when its dates differ, and both note fields are printed when non-empty, the
        /// same two conditions GenerateReportData counts in its row budget.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            int additionalRows = 0;

            PdfPTable invoiceData = CreateTable(new float[6], 5, 0, "black");
            invoiceData.SetTotalWidth(new float[] { 60, 55, 270, 40, 55, 50 });
            invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            invoiceData.AddCell(new Phrase("Date", columnHeadingFont));
            invoiceData.AddCell(new Phrase("Ticket", columnHeadingFont));
            invoiceData.AddCell(new Phrase("Product", columnHeadingFont));

            invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            invoiceData.AddCell(new Phrase("Qty", columnHeadingFont));
            invoiceData.AddCell(new Phrase("Unit", columnHeadingFont));
            invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            invoiceData.AddCell(new Phrase("Nett", columnHeadingFont));



            for (int i = @from; i < to; i++)
            {
                var item = invoiceItems[i];

                string invdate = string.Format("{0:dd-MM-yyyy}", item.Date);
                // With ProductOnly grouping, a line whose earliest and latest ticket dates differ
                // prints as "first date - last date", each in dd-MM-yyyy.
                if (_reportItems[CurrentRecord].OutputGrouping == OutputGroupingType.ProductOnly) 
                    if (item.LastGroupedTicketDate != item.Date)
                        invdate += string.Format(" - {0:dd-MM-yyyy}", item.LastGroupedTicketDate);
                invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                invoiceData.AddCell(new Phrase(invdate, columnFont));
                invoiceData.AddCell(new Phrase(item.TicketNo, columnFont));
                invoiceData.AddCell(new Phrase(item.ProductName, columnFont));
                invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                invoiceData.AddCell(new Phrase(item.Qty.ToString(), columnFont));
                invoiceData.AddCell(new Phrase(item.Unit, columnFont));


                invoiceData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                invoiceData.AddCell(new Phrase(string.Format("{0:C}", item.Net), columnFont)); 

                
                // Each non-empty note gets a full-width borderless cell and is counted in
                // additionalRows, so WriteSelectedRows includes it.
                if (!string.IsNullOrEmpty(item.ItemNotes))
                {
                    invoiceData.AddCell(new Phrase(" ", columnFont));
                    var invoiceItemNotes = new PdfPCell(new Phrase(item.ItemNotes, columnFont));
                    invoiceItemNotes.Colspan = 6;
                    invoiceItemNotes.BorderColor = iTextSharp.text.BaseColor.WHITE;

                    invoiceData.AddCell(invoiceItemNotes);
                    additionalRows++;
                }

                if (!string.IsNullOrEmpty(item.BatchNotes))
                {
                    invoiceData.AddCell(new Phrase(" ", columnFont));
                    var invoiceItemNotes = new PdfPCell(new Phrase(item.BatchNotes, columnFont));
                    invoiceItemNotes.Colspan = 6;
                    invoiceItemNotes.BorderColor = iTextSharp.text.BaseColor.WHITE;

                    invoiceData.AddCell(invoiceItemNotes);
                    additionalRows++;
                }
            }

            // Written at x 30, y 570, the same origin as the other row writers, so every layout
            // fills the frame drawn by AddBackground.
            invoiceData.WriteSelectedRows(0, (to - from) + 1 + additionalRows, 30, 570, pdfWrite.DirectContent);
        }

    }
    
}
