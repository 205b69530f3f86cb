/*
 * Renders a batch of invoice or credit note items into one A4 PDF held in memory, using
 * iTextSharp. GeneratePDF stores the items, the sender and the settings, opens the Document and
 * hands control to GenerateReportData. That method steps through the items with the per-thread
 * CurrentRecord index, and every other method reads the current item through that index. For each
 * item it may first merge product lines into grouped rows, then splits the rows into pages,
 * drawing the page frame, header values, message boxes, row table and footer at fixed positions on
 * the writer's direct canvas. After an item's last invoice page it can append ticket pages, which
 * are laid out through the normal document flow, each ending with a page break.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia;
using FenbeNia.Transactions;
using Zalronia.Core;
using iTextSharp.text;
using iTextSharp.text.pdf;
using static FenbeNia.WeighbridgeHelper;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Holds the state of one rendering run in fields: the writer, the three sender images, the
    /// fonts and the caller's settings object. Sender and CurrentRecord are static but per thread.
    /// Every drawing method depends on GenerateReportData having set CurrentRecord and loaded the
    /// images first.
    /// </summary>
    public class PDFInvoiceHelper21 : PDFInvoiceBase
    {
        /// <summary>
        /// Per-thread copy of the sender details, set by GeneratePDF and read by image loading and
        /// by the ticket headers and footers. A ThreadStatic initializer runs only on the thread
        /// that first touches the class, so other threads start at the default null, which is the
        /// same value.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender = null;

        /// <summary>
        /// The caller's settings object, used directly and not copied. GenerateReportData changes
        /// AddressPosition and ContractServicesHeaderMessage for consolidated arrears items and
        /// puts both back at the end of the run, so the caller sees them restored after a normal
        /// finish.
        /// </summary>
        private ExtraSettings extraSettings;

        /// <summary>
        /// Index of the item being drawn in _reportItems. It is per thread but shared by every
        /// instance on that thread, so only one helper can be rendering on a given thread at a time
        /// without the two moving each other's position.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord = 0;

        /// <summary>
        /// Writer bound to the Document and MemoryStream from the constructor; its DirectContent is
        /// the canvas used for every absolutely positioned element on invoice pages.
        /// </summary>
        public PdfWriter pdfWrite;

        public static bool ShowHeader = true;

        public static bool ShowFooter = true;

        /// <summary>
        /// Footer image loaded from Sender.ImgFooterUrl, drawn at (10, 10) and scaled to fit 575 by
        /// 100 points on every invoice page.
        /// </summary>
        private Image fi;

        /// <summary>
        /// Image loaded from Sender.ImgSubFooterUrl, drawn at the top left, at (30, 728), scaled to
        /// fit 100 by 150 points.
        /// </summary>
        private Image ei;

        /// <summary>
        /// Image loaded from Sender.ImgHeaderUrl. The same Image object is placed at (410, 728) on
        /// invoice pages and at (370, 723) on ticket pages, so each use must set its position again
        /// before AddImage or it is drawn wherever the last caller left it.
        /// </summary>
        private Image hi;

        /// <summary>
        /// Table fonts sized relative to PDFBase.TableContentFontSize: one point smaller for row
        /// data and labels, one larger for the address blocks. With a content size of 10 these give
        /// 9 and 11 point Helvetica.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont("Helvetica", (float)(PDFBase.TableContentFontSize - 1), BaseColor.BLACK);

        private Font TableDataFontBold = FontFactory.GetFont("Helvetica", (float)(PDFBase.TableContentFontSize - 1), Font.BOLD, BaseColor.BLACK);

        private Font TableDataFontLarger = FontFactory.GetFont("Helvetica", (float)(PDFBase.TableContentFontSize + 1), BaseColor.BLACK);

        /// <summary>
        /// Fixed 9 point normal and bold fonts used for labels and values on every ticket page,
        /// independent of the table content size.
        /// </summary>
        private Font _font1 = FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK);

        private Font _font1Bold = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);

        private Font _font1LargeBold = FontFactory.GetFont("Helvetica", 12, Font.BOLD, BaseColor.BLACK);

        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);

        /// <summary>
        /// Invoice number of the current item, refreshed at the start of each item; the skip ticket
        /// error log reads it to name the invoice the ticket belongs to.
        /// </summary>
        private string invoiceNo = "";

        /// <summary>
        /// Sets up an A4 Document writing into a new MemoryStream. iTextSharp's Document
        /// constructor takes margins in the order left, right, top, bottom, so the parameters,
        /// given as left, top, right, bottom, are passed in a different order to match.
        /// </summary>
        public PDFInvoiceHelper21(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            base.PDFDocument = new Document(PageSize.A4, (float)paddingLeft, (float)paddingRight, (float)paddingTop, (float)paddingBottom);
            base.DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(base.PDFDocument, base.DocumentMemoryStream);
            // Both handlers of itsEvents have empty bodies; all per-page decoration is drawn by
            // explicit calls from the paging loop in GenerateReportData.
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same setup as the four-argument constructor, plus control over CloseStream. The flag is
        /// copied straight into CloseStream: true closes the MemoryStream when the Document closes;
        /// false leaves it open, so GeneratePDF can rewind it and the caller can read it as a
        /// stream.
        /// </summary>
        public PDFInvoiceHelper21(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            base.PDFDocument = new Document(PageSize.A4, (float)paddingLeft, (float)paddingRight, (float)paddingTop, (float)paddingBottom);
            base.DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(base.PDFDocument, base.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Builds the whole PDF for reportItems into this instance's Document and MemoryStream and
        /// returns that stream. Order matters: the fields must be set before Open,
        /// GenerateReportData draws every page, and Close finishes the file so the stream holds a
        /// complete PDF.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceBase.PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, PDFBase.FormatType format)
        {
            // ReportTitle is static, so two helpers rendering at the same time share and overwrite
            // it; Sender and CurrentRecord are kept per thread.
            PDFBase.ReportTitle = reportTitle;
            // The caller's list itself is kept, not a copy. Product grouping later writes the
            // grouped lines back into these items, so after the call the caller's items hold the
            // grouped Products lists.
            _reportItems = reportItems;
            Sender = sender;
            // PageFormatType is a static field shared by all threads. Setting it to Email here is
            // what makes GenerateReportData draw the background frame on every invoice page.
            PDFBase.PageFormatType = PDFBase.FormatType.Email;
            extraSettings = _extraSettings;
            // The Document must be open before anything is added or drawn; after Close nothing
            // more can be written to this instance.
            base.PDFDocument.Open();
            GenerateReportData();
            base.PDFDocument.Close();
            // When the writer's CloseStream is true, closing the Document also closes the
            // MemoryStream, and setting Position then throws; the empty catch lets the stream be
            // returned anyway. A closed MemoryStream still yields its bytes through ToArray.
            try
            {
                base.DocumentMemoryStream.Position = 0L;
            }
            catch
            {
            }
            // Returns the stream created by the constructor; this class never disposes it, so the
            // caller is responsible for it.
            return base.DocumentMemoryStream;
        }

        /// <summary>
        /// Drives the run: loads the images, then for each item applies the consolidated overrides,
        /// draws the first page frame, optionally groups the products, pages the rows with a footer
        /// on each page, and appends tickets. CurrentRecord is the loop counter and is advanced
        /// only at the bottom of the loop, so every helper called inside reads the same item.
        /// </summary>
        private void GenerateReportData()
        {
            BaseColor backgroundColor = BaseColor.BLACK;
            // The images are loaded once per run and reused on every page. A null result is
            // tolerated: each drawing site checks for null and skips that image.
            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            ei = TransalateImageUrlToImage(Sender.ImgSubFooterUrl);
            // Reset so a run always starts at the first item, even if an earlier run on this
            // thread left the counter at the end of its list.
            CurrentRecord = 0;
            // The original values are captured once, before any item can change them, so they can
            // be restored per item and after the loop.
            var originalAddressPosition = extraSettings.AddressPosition;
            var originalContractServicesHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            while (CurrentRecord != _reportItems.Count)
            {
                // Kept in a field only so the skip ticket error log can name the invoice being
                // printed.
                invoiceNo = Convert.ToString(_reportItems[CurrentRecord].InvoiceId);
                // Restored at the top of every pass, so an override made for a consolidated item
                // cannot carry over into the next item.
                extraSettings.AddressPosition = originalAddressPosition;
                extraSettings.ContractServicesHeaderMessage = originalContractServicesHeaderMessage;
                // A consolidated arrears item rewrites the shared settings for that item only; the
                // original address position and header message are put back before each item and
                // at the end of the run.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = PDFBase.AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }

                // The background draws the frame, labels and images first, and AddHeader then
                // writes the values into the boxes it drew.
                if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                    AddBackground();
                AddHeader();
                AddMessageBoxes();

                // Rows per page: 18, or 16 when the item has an invoice run message, which draws
                // an extra box near the bottom of the page. With a message and 40 products, the
                // pages hold 16, 16 and 8 rows.
                int n = 18;
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    n -= 2;
                }
                // Grouping runs only for items that have products and a non-zero OutputGrouping;
                // values other than 1 and 2 leave the list as it is. The grouped list replaces
                // Products on the item, and the row methods read that property, so the rows drawn
                // are the grouped ones.
                if (_reportItems[CurrentRecord].Products.Any() && _reportItems[CurrentRecord].OutputGrouping != 0)
                {
                    // Reduce down to name and unit price
                    if (_reportItems[CurrentRecord].OutputGrouping == 1)
                    {
                        // Merges lines that share product name, unit and unit price across all
                        // dates. For example, three tickets of one product at the same price with
                        // quantities 2, 3 and 4 become one row: Qty 9, Net the sum of the three,
                        // Date the earliest, LastGroupedTicketDate the latest, and ticket text "3
                        // Tickets". A group of one keeps its own ticket number. Notes come from
                        // the first line; properties not listed, such as HaulierRef and
                        // ProductCode, are not carried over from the source lines.
                        _reportItems[CurrentRecord].Products = _reportItems[CurrentRecord].Products.GroupBy(p => new { p.ProductName, p.Unit, p.UnitPrice }).Select((p) => new PDFInvoiceBase.PDFInvoiceItem.Product()
                        {
                            Date = p.Min(q => q.Date),
                            LastGroupedTicketDate = p.Max(q => q.Date),
                            TicketNo = (p.Count() > 1) ? string.Format("{0} {1}", p.Count(), "Tickets") : p.First().TicketNo,
                            ProductName = p.Key.ProductName,
                            Qty = p.Sum(c => c.Qty),
                            Unit = p.Key.Unit,
                            UnitPrice = p.Key.UnitPrice,
                            Net = p.Sum(c => c.Net),
                            ItemNotes = p.First().ItemNotes,
                            BatchNotes = p.First().BatchNotes
                        }).ToList();
                    }
                    else if (_reportItems[CurrentRecord].OutputGrouping == 2)
                    {
                        // Like grouping 1, but the date is part of the key, so lines merge only
                        // within the same day and each day gets its own row; LastGroupedTicketDate
                        // is not set. For example, two loads on Monday and one on Tuesday at one
                        // price give two rows, "2 Tickets" and the Tuesday ticket number.
                        _reportItems[CurrentRecord].Products = _reportItems[CurrentRecord].Products.GroupBy(p => new { p.ProductName, p.Date, p.Unit, p.UnitPrice }).Select((p) => new PDFInvoiceBase.PDFInvoiceItem.Product()
                        {
                            Date = p.Key.Date,
                            TicketNo = (p.Count() > 1) ? string.Format("{0} {1}", p.Count(), "Tickets") : p.First().TicketNo,
                            ProductName = p.Key.ProductName,
                            Qty = p.Sum(c => c.Qty),
                            Unit = p.Key.Unit,
                            UnitPrice = p.Key.UnitPrice,
                            Net = p.Sum(c => c.Net),
                            ItemNotes = p.First().ItemNotes,
                            BatchNotes = p.First().BatchNotes
                        }).ToList();
                    }
                }


                // The sorted array only supplies the row count for paging below; AddDataRows reads
                // the rows by index from the item's Products list.
                var dataItems = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ToArray();

                // During paging, 'to' marks where the current page's slice starts and 'from' marks
                // its exclusive end. With 40 rows and 18 per page the slices are 0–18, 18–36 and
                // 36–40.
                int from = 0;
                int to = 0;
                string fromData = dataItems.Any() ? dataItems.First().ProductCode : null;
                // With no products the loop body never runs, so the item gets no row table and no
                // footer; only the frame, header and message boxes drawn above appear on its page.
                while (from != dataItems.Count())
                {
                    int m = 0;

                    // Advances 'from' by up to n rows, stopping early at the last row. For
                    // example, with 5 rows left and n = 18, the loop stops after five steps.
                    while (n > m)
                    {
                        m++;
                        from++;
                        if (from == dataItems.Count()) break; // All rows displayed
                    }

                    // The arguments map to AddDataRows(from, to) as the slice start and the
                    // exclusive end, so the first page of 40 rows is drawn as AddDataRows(0, 18).
                    AddDataRows(to, from);
                    to = from;

                    // The totals table is drawn only on the page that shows the final row; earlier
                    // pages get the site address and the fixed footer text without totals.
                    AddFooter(from == dataItems.Count());

                    // Continuation pages need the whole frame again, because everything on an
                    // invoice page is drawn per page on the direct canvas.
                    if (from < dataItems.Count())
                    {
                        base.PDFDocument.NewPage();
                        if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                            AddBackground();
                        AddHeader();
                        AddMessageBoxes();
                    }
                }

                // Breaks the page after the item's last invoice page, so its tickets, or the next
                // item, start on a fresh page.
                base.PDFDocument.NewPage();

                //Tickets
                if (PDFInvoiceBase.AttachTickets)
                    AddTickets();


                // Moves to the next item. Tickets above were still drawn for the current item,
                // because they read CurrentRecord before this step.
                CurrentRecord++;
            }
            // Restores the caller's settings after the last item, so a consolidated item at the
            // end of the list does not leave its overrides behind.
            extraSettings.AddressPosition = originalAddressPosition;
            extraSettings.ContractServicesHeaderMessage = originalContractServicesHeaderMessage;
        }

        /// <summary>
        /// Draws the fixed frame of an invoice page on the direct canvas: the three sender images,
        /// the centred document title, the labels of the document detail grid and the ruled boxes.
        /// Coordinates are points measured from the bottom-left corner of the A4 page, 595 by 842
        /// points.
        /// </summary>
        private void AddBackground()
        {
            //iText methods to display our text
            PdfContentByte canvas = pdfWrite.DirectContent;
            BaseColor customColor1 = new BaseColor(0, 153, 128);
            BaseColor customColor2 = new BaseColor(0, 77, 64);
            ColumnText ct = new ColumnText(canvas);

            // Each image position is set just before it is added, because hi is also moved by the
            // ticket pages.
            if (hi != null)
            {
                hi.SetAbsolutePosition(410, 728);
                hi.ScaleToFit(150, 412);
                canvas.AddImage(hi);
            }

            if (ei != null)
            {
                ei.SetAbsolutePosition(30, 728);
                ei.ScaleToFit(100, 150);
                canvas.AddImage(ei);
            }

            if (fi != null)
            {
                fi.SetAbsolutePosition(10, 10);
                fi.ScaleToFit(575, 100);
                canvas.AddImage(fi);
            }

            //create column text object
            ct = new ColumnText(canvas);
            // Only a CreditNote value of true gives the "CREDIT NOTE" title; any other value
            // prints "INVOICE".
            var title = (_reportItems[CurrentRecord].CreditNote == true ? "CREDIT NOTE" : "INVOICE");
            Phrase phrase = new Phrase(title, FontFactory.GetFont("Helvetica-Bold", 13, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(phrase, 220f, 805f, 380f, 200, 10, Element.ALIGN_CENTER);
            ct.Go();

            ct = new ColumnText(canvas);

            // Labels are right-aligned so they end at x 445, just left of the divider at 450;
            // AddHeader right-aligns the matching values between x 455 and 545 in similar vertical
            // bands. For example, "Document No" and the invoice id both use the band from 630 to
            // 660.
            phrase = new Phrase("Document No", TableDataFontBold);
            ct.SetSimpleColumn(phrase, 300f, 630f, 445f, 660f, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(canvas);

            phrase = new Phrase("Tax Point Date", TableDataFontBold);
            ct.SetSimpleColumn(phrase, 300f, 610f, 445f, 640f, 10, Element.ALIGN_RIGHT);
            ct.Go();


            ct = new ColumnText(canvas);

            phrase = new Phrase("Customer Order No", TableDataFontBold);
            ct.SetSimpleColumn(phrase, 300f, 600f, 445f, 620f, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(canvas);

            phrase = new Phrase("Account No", TableDataFontBold);
            ct.SetSimpleColumn(phrase, 300f, 580f, 445f, 600f, 10, Element.ALIGN_RIGHT);
            ct.Go();

            // Line width and stroke colour are set inside a saved graphics state and restored
            // after the stroke, so later drawing on the same canvas is not affected by them.
            canvas.SaveState();
            canvas.SetLineWidth(0.3f);
            canvas.SetColorStroke(BaseColor.BLACK);
            // Box around the title, from (200, 790) to (400, 810).
            canvas.MoveTo(200, 810);
            canvas.LineTo(400, 810);
            canvas.LineTo(400, 790);
            canvas.LineTo(200, 790);
            canvas.LineTo(200, 810);

            // Box from (30, 580) to (260, 665) around the account address block that AddHeader
            // writes.
            canvas.MoveTo(30, 580);
            canvas.LineTo(260, 580);
            canvas.LineTo(260, 665);
            canvas.LineTo(30, 665);
            canvas.LineTo(30, 580);

            // Outer border of the detail grid from (370, 580) to (565, 665). The vertical line at
            // 450 splits labels from values, and the horizontal lines at 603, 623 and 643 divide
            // it into four rows of about 20 points each.
            canvas.MoveTo(370, 580);
            canvas.LineTo(565, 580);
            canvas.LineTo(565, 665);
            canvas.LineTo(370, 665);
            canvas.LineTo(370, 580);

            // Second column
            canvas.MoveTo(450, 580);
            canvas.LineTo(450, 665);

            // Horizontal lines
            canvas.MoveTo(370, 603);
            canvas.LineTo(565, 603);
            canvas.MoveTo(370, 623);
            canvas.LineTo(565, 623);
            canvas.MoveTo(370, 643);
            canvas.LineTo(565, 643);


            // Rule across the page at y 553, under the address and detail area; the row table is
            // written with its top edge at y 570.
            canvas.MoveTo(30, 553);
            canvas.LineTo(565, 553);

            // Box from (30, 135) to (280, 210) that holds the site address AddFooter writes.
            canvas.MoveTo(30, 135);
            canvas.LineTo(280, 135);
            canvas.LineTo(280, 210);
            canvas.LineTo(30, 210);
            canvas.LineTo(30, 135);

            // One Stroke paints every path built since SaveState, so each box and line above
            // appears only after this call.
            canvas.Stroke();
            canvas.RestoreState();
        }

        /// <summary>
        /// Draws the message boxes of the current item on the direct canvas near the bottom of the
        /// page, then adds one space to the document flow. Arrears invoices show the header message
        /// in green bold inside a borderless 300-point box; other items show it as plain text in a
        /// 400-point box. Both are placed at x 30 with their top at y 235.
        /// </summary>
        private void AddMessageBoxes()
        {
            if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears && _reportItems[CurrentRecord].CreditNote == false)
            {
                PdfContentByte canvas = pdfWrite.DirectContent;

                // The message cell goes inside a nested two-column table held in a borderless
                // outer cell, so the visible text stays within the 300-point width.
                PdfPTable pdfTable_txtLeft = CreateTable(new float[1], 5f, 0f, "none");
                pdfTable_txtLeft.SetTotalWidth(new float[] { 300f });

                var pdfCell_txtLeft = new PdfPCell();

                pdfCell_txtLeft.BorderWidth = 0f;

                // Add to nested table to enforce borderless table
                var pdfTable_txtLeftNest = CreateTable(new float[2], 3f, 0f, "none");

                // For a consolidated arrears item this message was set in GenerateReportData to
                // "Consolidated Invoice. Site: " plus the site name.
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    var tableHeaderCell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.GREEN)));
                    tableHeaderCell.Colspan = 2;
                    pdfTable_txtLeftNest.AddCell(tableHeaderCell);
                }

                pdfCell_txtLeft.AddElement(pdfTable_txtLeftNest);
                pdfTable_txtLeft.AddCell(pdfCell_txtLeft);

                pdfTable_txtLeft.WriteSelectedRows(0, 3, 30, 235, canvas);
            }
            else
            {
              // Nothing is drawn in this branch when the header message is empty.
              if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
              { 
                PdfContentByte canvas = pdfWrite.DirectContent;

                PdfPTable pdfTable_txtLeft = CreateTable(new float[1], 5f, 0f, "none");
                pdfTable_txtLeft.SetTotalWidth(new float[] { 400f });

                PdfPCell pdfCell_txtLeft = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, TableDataFont));
                pdfCell_txtLeft.Padding = 5f;

                pdfTable_txtLeft.AddCell(pdfCell_txtLeft);

                pdfTable_txtLeft.WriteSelectedRows(0, 3, 30, 235, canvas);
              }
            }

            // Invoice run information
            if (!String.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                // The run message box is 275 points wide with its top at y 190 and starts at x
                // 290, just right of the site address box, which ends at x 280.
                PdfContentByte canvas = pdfWrite.DirectContent;

                PdfPTable pdfTable_txtRight = CreateTable(new float[] { 275f }, 5f, 0f, "none");
                pdfTable_txtRight.SetTotalWidth(new float[] { 275f });

                PdfPCell pdfCell_txtRight = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, TableDataFont));
                pdfCell_txtRight.Padding = 5f;

                pdfTable_txtRight.AddCell(pdfCell_txtRight);

                pdfTable_txtRight.WriteSelectedRows(0, 3, 290, 190, canvas);
            }

            // Unlike everything else on an invoice page, this space goes into the document flow
            // rather than onto the direct canvas.
            base.PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Appends the ticket pages for the current item from its TicketDetails list.
        /// </summary>
        private void AddTickets()
        {
            GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// Chooses a layout by EventTypeId: 3 gives a skip ticket, 4 a material ticket, and 6 a
        /// tonnage ticket only when the ticket is marked ExternalSupplier. Any other id, and a
        /// non-external tonnage ticket, adds nothing. The list is processed in its given order.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].EventTypeId == 3)//skip
                {
                    GenerateSkipTicket(data[i]);
                }
                else if (data[i].EventTypeId == 4)//material
                {
                    GenerateMaterialTicket(data[i]);
                }
                else if (data[i].EventTypeId == 6)//tonnage
                {
                    // Only the weighbridge ticket carried on the transaction is printed for
                    // tonnage, and a page break is added here as well as at the end of
                    // GenerateTonnageTicket.
                    if (data[i].ExternalSupplier)
                    {
                        GenerateTonnageTicket(data[i].WeighbridgeTicket);
                        base.PDFDocument.NewPage();
                    }
                }
            }
        }

        /// <summary>
        /// Lays out one weighbridge ticket through the document flow: sender header, three address
        /// blocks, a two-column details table beside a bordered weights box, notes, signatures and
        /// a fixed footer, then a page break. An exception from any step is caught at the bottom,
        /// so content already added stays in the PDF and the run goes on with the next ticket.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgePdfTicket ticket)
        {
            int kilogramsPerTonne = 1000;
            try
            {
                // The shared header image is moved to this page's position before it is drawn;
                // inst refers to the same object as hi, not a copy.
                if (hi != null)
                {
                    PdfContentByte canvas = pdfWrite.DirectContent;
                    Image inst = hi;
                    inst.SetAbsolutePosition(370f, 723f);
                    inst.ScaleToFit(150f, 412f);
                    canvas.AddImage(inst);
                }
                // A blank paragraph moves the flow down before the first table.
                base.PDFDocument.Add(new Paragraph(Environment.NewLine));

                // Builds one line from Address1 followed by each non-blank part of Address2,
                // Address3 and Postcode, each prefixed with ", ". For example, Address1 "A1", a
                // blank Address2, Address3 "A3" and Postcode "PC" give "A1, A3, PC".
                var companyAddress = string.Format("{0}{1}{2}{3}", Sender.Address1, !string.IsNullOrWhiteSpace(Sender.Address2) ? ", " + Sender.Address2 : "", !string.IsNullOrWhiteSpace(Sender.Address3) ? ", " + Sender.Address3 : "", !string.IsNullOrWhiteSpace(Sender.Postcode) ? ", " + Sender.Postcode : "");
                var companyContact = string.Format("Tel: {0}", Sender.Phone);
                var companyEmail = string.Format("Email: {0}", Sender.Email);
                var companyWebsite = string.Format("Web: {0}", Sender.Website);

                // Six-column header. The first two rows pair a four-column cell (sender name, then
                // the contact block) with a two-column blank; three full-width blanks follow as
                // spacing. A PdfPTable only prints completed rows, so each row's colspans must add
                // up to six.
                PdfPTable header = CreateTable(new float[] { 20f, 20f, 12f, 20f, 12f, 30f }, 4f, 0f, "none");
                header.SetWidths(new float[] { 20f, 20f, 12f, 20f, 12f, 30f });
                header.DefaultCell.Colspan = 4;
                header.AddCell(new Phrase(Sender.Name, FontFactory.GetFont("Helvetica", 14, Font.BOLD, BaseColor.BLACK)));
                header.DefaultCell.Colspan = 2;
                header.AddCell("");
                header.DefaultCell.Colspan = 4;
                // The address, phone, email and web lines are joined with carriage returns, used
                // here as line breaks inside one cell.
                header.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}", companyAddress, companyContact, companyEmail, companyWebsite), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                header.DefaultCell.Colspan = 2;
                header.AddCell("");
                header.DefaultCell.Colspan = 6;
                header.AddCell("");
                header.AddCell("");
                header.AddCell("");
                header.DefaultCell.Colspan = 1;

                // Row of six single cells: ticket number and vehicle label/value pairs, then two
                // blanks.
                header.AddCell(new Phrase("Ticket No: ", _font1Bold));
                header.AddCell(new Phrase(ticket.TicketNo, _font1));

                header.AddCell(new Phrase("Vehicle: ", _font1Bold));
                header.AddCell(new Phrase(ticket.Vehicle, _font1));

                header.AddCell("");
                header.AddCell("");

                // This row adds up as 1 + 1 + 1 + 3 = 6: invoice ticket label and value, haulier
                // label, and the haulier name spanning three columns.
                header.AddCell(new Phrase("Invoice Ticket No: ", _font1Bold));
                header.AddCell(new Phrase(ticket.MaterialTicketNo, _font1));

                header.AddCell(new Phrase("Haulier: ", _font1Bold));
                header.DefaultCell.Colspan = 3;
                header.AddCell(new Phrase(ticket.HaulierName, _font1));
                header.DefaultCell.Colspan = 1;
                // Date label and value plus four blanks complete the final six-column row.
                header.AddCell(new Phrase("Date: ", _font1Bold));
                header.AddCell(new Phrase(Convert.ToDateTime(ticket.Date).ToShortDateString(), _font1));
                header.AddCell("");
                header.AddCell("");
                header.AddCell("");
                header.AddCell("");
                base.PDFDocument.Add(header);


                base.PDFDocument.Add(new Paragraph(" "));

                // Addresses
                PdfPTable addresses = CreateTable(new float[3], 4f, 0f, "none");
                // Three equal columns: the first row holds labels with their reference codes
                // (delivery, account, outlet); the second row holds the matching address blocks in
                // the same order, so the blocks must be added in that order.
                addresses.SetWidths(new float[] { 35f, 35f, 35f });
                var deliveryAddressHeader = new Chunk("Delivery Address: ", _font1Bold);
                var deliveryAddress = new Chunk(ticket.DeliveryAddressNo, _font1);
                addresses.AddCell(new Phrase { deliveryAddressHeader, deliveryAddress });

                var accountAddressHeader = new Chunk("Account Address: ", _font1Bold);
                var accountAddress = new Chunk(ticket.AccountNo, _font1);
                addresses.AddCell(new Phrase { accountAddressHeader, accountAddress });
                var outletHeader = new Chunk("Outlet: ", _font1Bold);
                var outlet = new Chunk(ticket.OutletCode, _font1);
                addresses.AddCell(new Phrase { outletHeader, outlet });

                // Address parts are added only when they are not null, empty or whitespace, so
                // blank lines never appear in the block.
                var companyDeliverDetails = new List<string>();
                if (!String.IsNullOrWhiteSpace(ticket.DeliveryAddressName))
                {
                    companyDeliverDetails.Add(ticket.DeliveryAddressName);
                }
                // The first line is skipped when it repeats the name. For example, a name and
                // first line both "Unit 4" print "Unit 4" once.
                if (!String.IsNullOrWhiteSpace(ticket.DeliveryAddressLine1) && ticket.DeliveryAddressName != ticket.DeliveryAddressLine1)
                {
                    companyDeliverDetails.Add(ticket.DeliveryAddressLine1);
                }
                if (!String.IsNullOrWhiteSpace(ticket.DeliveryAddressLine2))
                {
                    companyDeliverDetails.Add(ticket.DeliveryAddressLine2);
                }
                if (!String.IsNullOrWhiteSpace(ticket.DeliveryAddressLine3))
                {
                    companyDeliverDetails.Add(ticket.DeliveryAddressLine3);
                }
                if (!String.IsNullOrWhiteSpace(ticket.DeliveryAddressLine4))
                {
                    companyDeliverDetails.Add(ticket.DeliveryAddressLine4);
                }
                if (!String.IsNullOrWhiteSpace(ticket.DeliveryAddressPostcode))
                {
                    companyDeliverDetails.Add(ticket.DeliveryAddressPostcode);
                }
                // An empty list joins to an empty string, so a ticket with no delivery details
                // still fills its cell and keeps the three-column row complete.
                addresses.AddCell(new Phrase(string.Join(Environment.NewLine, companyDeliverDetails), _font1));


                var companyAccountDetails = new List<string>();
                if (!String.IsNullOrWhiteSpace(ticket.AccountName))
                {
                    companyAccountDetails.Add(ticket.AccountName);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AccountAddressLine1))
                {
                    companyAccountDetails.Add(ticket.AccountAddressLine1);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AccountAddressLine2))
                {
                    companyAccountDetails.Add(ticket.AccountAddressLine2);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AccountAddressLine3))
                {
                    companyAccountDetails.Add(ticket.AccountAddressLine3);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AccountAddressLine4))
                {
                    companyAccountDetails.Add(ticket.AccountAddressLine4);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AccountAddressPostcode))
                {
                    companyAccountDetails.Add(ticket.AccountAddressPostcode);
                }
                addresses.AddCell(new Phrase(string.Join(Environment.NewLine, companyAccountDetails), _font1));

                var companyOutletDetails = new List<string>();
                if (!String.IsNullOrWhiteSpace(ticket.OutletName))
                {
                    companyOutletDetails.Add(ticket.OutletName);
                }
                // Same repeat check as the delivery block: the first outlet address line is
                // dropped when it equals the outlet name.
                if (!String.IsNullOrWhiteSpace(ticket.OutletAddress1) && ticket.OutletAddress1 != ticket.OutletName)
                {
                    companyOutletDetails.Add(ticket.OutletAddress1);
                }
                if (!String.IsNullOrWhiteSpace(ticket.OutletAddress2))
                {
                    companyOutletDetails.Add(ticket.OutletAddress2);
                }
                if (!String.IsNullOrWhiteSpace(ticket.OutletAddress3))
                {
                    companyOutletDetails.Add(ticket.OutletAddress3);
                }
                if (!String.IsNullOrWhiteSpace(ticket.OutletTown))
                {
                    companyOutletDetails.Add(ticket.OutletTown);
                }
                if (!String.IsNullOrWhiteSpace(ticket.OutletPostcode))
                {
                    companyOutletDetails.Add(ticket.OutletPostcode);
                }
                addresses.AddCell(new Phrase(string.Join(Environment.NewLine, companyOutletDetails), _font1));

                base.PDFDocument.Add(addresses);

                base.PDFDocument.Add(new Paragraph(" "));
                base.PDFDocument.Add(new Paragraph(" "));


                // Miscellaneous information
                PdfPTable miscInfo = CreateTable(new float[] { 20f, 30f }, 4f, 0f, "none");
                // Two-column label/value table. Each label must be followed by exactly one value
                // cell, or every later label shifts into the value column.
                miscInfo.SetWidths(new float[] { 20f, 30f });
                miscInfo.AddCell(new Phrase("Contact:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.ContactName, _font1));
                miscInfo.AddCell(new Phrase("Tel:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.ContactTel, _font1));
                miscInfo.AddCell(new Phrase("Customer Order No:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.CustomerOrderNo, _font1));
                miscInfo.AddCell(new Phrase("Waste Producers SIC Code:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.SicCode, _font1));

                miscInfo.AddCell(new Phrase("Unit of Sale:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.UnitOfSaleCode + " - " + ticket.UnitOfSaleDescription, _font1));

                miscInfo.AddCell(new Phrase("Product:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.ProductCode + " - " + ticket.ProductDescription, _font1));

                // Container text falls back from the ticket's container description to its vehicle
                // type and then to the fixed text "Loose 8 Wheel Tipper", so this row is always
                // printed.
                if (!String.IsNullOrWhiteSpace(ticket.ContainerDescription))
                {
                    miscInfo.AddCell(new Phrase("Container:", _font1Bold));
                    miscInfo.AddCell(new Phrase("Loose " + ticket.ContainerDescription, _font1));
                }
                else if (!String.IsNullOrWhiteSpace(ticket.VehicleType))
                {
                    miscInfo.AddCell(new Phrase("Container:", _font1Bold));
                    miscInfo.AddCell(new Phrase("Loose " + ticket.VehicleType, _font1));
                }
                else
                {
                    miscInfo.AddCell(new Phrase("Container:", _font1Bold));
                    miscInfo.AddCell(new Phrase("Loose 8 Wheel Tipper", _font1));
                }

                miscInfo.AddCell(new Phrase("Quantity:", _font1Bold));
                // For "LOAD" sales the quantity is shown as the total net weight divided by 1000
                // with three decimals, in the current culture's number format. For example, 8450
                // prints as 8.450.
                var qty = ticket.TotalNetWeight.ToNullDecimal();
                // The conversion applies only when the unit code is exactly "LOAD" and
                // IsNullOrZero is false; otherwise the ticket's own Quantity is printed as it is.
                if (ticket.UnitOfSaleCode == "LOAD" && !qty.IsNullOrZero())
                {
                    miscInfo.AddCell(new Phrase(
                        string.Format("{0:N3}", Convert.ToDecimal(qty / kilogramsPerTonne)),
                        _font1));
                }
                else
                {
                    miscInfo.AddCell(new Phrase(Convert.ToString(ticket.Quantity), _font1));
                }

                miscInfo.AddCell(new Phrase("Time on site:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.TimeOnSite, _font1));
                miscInfo.AddCell(new Phrase("Time off site:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.TimeOffSite, _font1));

                // Three-column weights table. Rows: the "WEIGHBRIDGE DETAILS" heading across all
                // columns; blank indent, "Ticket No:", number; the blank at the end of that group
                // and "EWC:" and the code then form the next row; a full-width blank; "Weights:"
                // across; then indent, label and value for Gross, Tare and Net.
                PdfPTable weightInfo = CreateTable(new float[] { 10f, 40f, 50f }, 4f, 0f, "none");
                weightInfo.SetWidths(new float[] { 10f, 40f, 50f });
                weightInfo.DefaultCell.Padding = 5f;
                weightInfo.DefaultCell.Colspan = 3;
                weightInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                weightInfo.AddCell(new Phrase("WEIGHBRIDGE DETAILS", _font1Bold));

                //new row
                weightInfo.DefaultCell.Colspan = 1;
                weightInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                weightInfo.AddCell(new Phrase("", _font1Bold));
                weightInfo.AddCell(new Phrase("Ticket No:", _font1Bold));
                weightInfo.AddCell(new Phrase(ticket.TicketNo, _font1));
                // This blank is the indent cell of the EWC row, not part of the ticket number row,
                // which is already complete.
                weightInfo.AddCell(new Phrase("", _font1Bold));

                //new row
                weightInfo.DefaultCell.Colspan = 1;
                weightInfo.AddCell(new Phrase("EWC:", _font1Bold));
                weightInfo.AddCell(new Phrase(ticket.EWCCode, _font1Bold));

                weightInfo.DefaultCell.Colspan = 3;
                weightInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                // The default colspan is 3 here, so this blank and the "Weights:" cell after it
                // each fill a full row.
                weightInfo.AddCell("");

                //new row
                weightInfo.AddCell(new Phrase("Weights:", _font1Bold));

                weightInfo.DefaultCell.Colspan = 1;
                weightInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                weightInfo.AddCell(new Phrase("", _font1Bold));
                weightInfo.AddCell(new Phrase("Gross:", _font1Bold));
                weightInfo.AddCell(new Phrase(ticket.GrossWeight, _font1));

                //new row
                weightInfo.AddCell(new Phrase("", _font1Bold));
                weightInfo.AddCell(new Phrase("Tare:", _font1Bold));
                weightInfo.AddCell(new Phrase(ticket.TareWeight, _font1));

                //new row
                weightInfo.AddCell(new Phrase("", _font1Bold));
                weightInfo.AddCell(new Phrase("Net:", _font1Bold));
                weightInfo.AddCell(new Phrase(ticket.NetWeight, _font1));

                //New Table to include nested weightInfo table
                PdfPTable nestedweightInfo = CreateTable(new float[] { 100f }, 4f, 0.7f, "black");
                // A one-cell table with a 0.7-point black border wraps the weights table, which
                // gives the weights box its outline.
                nestedweightInfo.SetWidths(new float[] { 100f });

                nestedweightInfo.AddCell(weightInfo);

                // Two borderless columns: the details table on the left and the boxed weights on
                // the right, then full-width rows for spacing and notes.
                PdfPTable miscInfoSuper = CreateTable(new float[] { 50f, 50f }, 0f, 0f, "none");
                miscInfoSuper.SetWidths(new float[] { 50f, 50f });
                miscInfoSuper.AddCell(miscInfo);

                miscInfoSuper.AddCell(nestedweightInfo);


                // From here on every cell spans both columns, so the notes and the blank rows run
                // across the whole width.
                miscInfoSuper.DefaultCell.Colspan = 2;
                miscInfoSuper.AddCell(new Phrase(" "));

                miscInfoSuper.DefaultCell.Padding = 4f;
                var noteHeader = new Chunk("Notes: ", _font1Bold);
                var noteBody = new Chunk(ticket.Notes, _font1);
                miscInfoSuper.AddCell(new Phrase { noteHeader, noteBody });
                miscInfoSuper.DefaultCell.Padding = 0f;
                miscInfoSuper.AddCell(new Phrase(" "));
                miscInfoSuper.AddCell(new Phrase(" "));
                base.PDFDocument.Add(miscInfoSuper);

                // Signatures
                var hasSigs = false;
                // Two columns for customer and weighbridge: headings, "Signed By" names, then one
                // signature image or blank cell under each.
                PdfPTable signatures = CreateTable(new float[2], 4f, 0f, "none");
                signatures.SetWidths(new float[] { 50f, 50f });

                signatures.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                signatures.AddCell(new Phrase("Customer Signature", _font1Bold));

                signatures.AddCell(new Phrase("Weighbridge Signature", _font1Bold));

                signatures.AddCell(new Phrase("Signed By: " + ticket.Driver, _font1Bold));
                signatures.AddCell(new Phrase("Signed By: " + ticket.CreatedBy, _font1Bold));


                // The image is forced to 150 by 80 points whatever its shape; an absent signature
                // adds a blank cell so the row stays complete.
                if (ticket.DriverSignature != null)
                {
                    hasSigs = true;
                    iTextSharp.text.Image driverSignature = iTextSharp.text.Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE);
                    // Customer SIgnature
                    driverSignature.ScaleAbsolute(150, 80);
                    PdfPCell signatureCell = new PdfPCell(driverSignature);
                    signatureCell.Border = 0;
                    signatureCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    signatures.AddCell(new PdfPCell(signatureCell));
                }
                else
                {
                    signatures.AddCell("");
                }

                if (ticket.OperatorSignature != null)
                {
                    hasSigs = true;
                    iTextSharp.text.Image weighbridgeSignature = iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, BaseColor.WHITE);
                    // Weighbridge Signature
                    weighbridgeSignature.ScaleAbsolute(150, 80);
                    PdfPCell signatureCell = new PdfPCell(weighbridgeSignature);
                    signatureCell.Border = 0;
                    signatureCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    signatures.AddCell(new PdfPCell(signatureCell));
                }
                else
                {
                    signatures.AddCell("");
                }

                base.PDFDocument.Add(signatures);

                // With no signature images, five blank lines fill roughly the height the images
                // would take, so the footer below sits at about the same place.
                if (!hasSigs)
                {
                    base.PDFDocument.Add(new Phrase(Environment.NewLine));
                    base.PDFDocument.Add(new Phrase(Environment.NewLine));
                    base.PDFDocument.Add(new Phrase(Environment.NewLine));
                    base.PDFDocument.Add(new Phrase(Environment.NewLine));
                    base.PDFDocument.Add(new Phrase(Environment.NewLine));
                }

                // One more blank line when the ticket has no notes, making up for the empty notes
                // row.
                if (string.IsNullOrWhiteSpace(ticket.Notes))
                {
                    base.PDFDocument.Add(new Phrase(Environment.NewLine));
                }

                base.PDFDocument.Add(new Phrase(Environment.NewLine));

                // Three columns: the first cell spans two of them and is centred (terms, enquiries
                // number, permit lines, VAT and waste carrier numbers); the second cell fills the
                // last 40 percent, left-aligned.
                PdfPTable footerTable = CreateTable(new float[] { 30f, 30f, 40f }, 4f, 0f, "none");
                footerTable.SetWidths(new float[] { 30f, 30f, 40f });

                footerTable.DefaultCell.Colspan = 2;
                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                // SetAnchor makes the terms sentence a clickable link in the PDF.
                var termsConditionsLink = new Chunk("All transactions are subject to Selvenix Terms and Conditions" + Environment.NewLine + Environment.NewLine, _font1Bold);
                termsConditionsLink.SetAnchor("http://www.selvenixcontractors.example/skiphire/index.php?route=information/information&information_id=5");

                footerTable.AddCell(new Phrase {
                    termsConditionsLink,
                    new Chunk("For all enquiries regarding this ticket please call: " + Sender.Phone + Environment.NewLine + Environment.NewLine, _font1Bold),
                    new Chunk("Permit Numbers:  North Pit: EPR/AB1234CD" +  Environment.NewLine  + "                                  East Hill: EPR/EF5678GH"  + Environment.NewLine  + Environment.NewLine, _font1),
                    new Chunk(string.Format("VAT No: {0}         WCL No. {1}", Sender.VatNo, Sender.WasteCarrierNo), _font1Bold)
                });

                var wasteHierarchyText = new Chunk("I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", _font1Bold);

                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                footerTable.DefaultCell.Colspan = 1;
                footerTable.AddCell(new Phrase("Transferee SIC Codes: 38.10/38.20/38.30/39.00/41.1/41.2/42.1/42.2/42.9/43.1/43.2/43.3/43.9/49.4" + Environment.NewLine + Environment.NewLine + wasteHierarchyText, _font1Bold));

                base.PDFDocument.Add(footerTable);

                // Ends the ticket with a page break so the next ticket or item starts on a new
                // page.
                base.PDFDocument.NewPage();
            }
            catch (Exception exc)
            {
                // The message is kept only in a local; the exception does not leave the method, so
                // whatever this ticket already added stays in the document and ticket processing
                // continues.
                var excMsg = exc.Message;
            }
        }

        /// <summary>
        /// Lays out a material ticket. Each transaction item gets its own full page: header,
        /// addresses, contact details, times and notes come from the parent ticket, while unit,
        /// product, container, EWC, quantity and weights come from the item. Signature columns
        /// depend on the item's activity type. Exceptions are rethrown after the catch, so a
        /// failure here ends the whole GeneratePDF call.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            int kilogramsPerTonne = 1000;
            // The ticket number is captured before the loop so the catch block can add it to the
            // error text.
            var invoiceTicket = ticket.TicketNo;
            try
            {
                // For each material, we need to do this again
                foreach (var subTicket in ticket.TransactionItems)
                {
                    // A ticket with an empty TransactionItems list produces no page at all. The
                    // header image is moved to this page's position first, because the object is
                    // shared.
                    if (hi != null)
                    {
                        PdfContentByte canvas = pdfWrite.DirectContent;
                        Image inst = hi;
                        inst.SetAbsolutePosition(370f, 723f);
                        inst.ScaleToFit(150f, 412f);
                        canvas.AddImage(inst);
                    }
                    base.PDFDocument.Add(new Paragraph(Environment.NewLine));

                    var companyAddress = string.Format("{0}{1}{2}{3}", Sender.Address1, !string.IsNullOrWhiteSpace(Sender.Address2) ? ", " + Sender.Address2 : "", !string.IsNullOrWhiteSpace(Sender.Address3) ? ", " + Sender.Address3 : "", !string.IsNullOrWhiteSpace(Sender.Postcode) ? ", " + Sender.Postcode : "");
                    var companyContact = string.Format("Tel: {0}", Sender.Phone);
                    var companyEmail = string.Format("Email: {0}", Sender.Email);
                    var companyWebsite = string.Format("Web: {0}", Sender.Website);

                    // Same six-column header as the other tickets. The last row adds up as 1 + 1 +
                    // 1 + 3 = 6: date label and value, haulier label, and the haulier name
                    // spanning three columns.
                    PdfPTable header = CreateTable(new float[] { 12f, 20f, 12f, 20f, 12f, 30f }, 4f, 0f, "none");
                    header.SetWidths(new float[] { 12f, 20f, 12f, 20f, 12f, 30f });
                    header.DefaultCell.Colspan = 4;
                    header.AddCell(new Phrase(Sender.Name, FontFactory.GetFont("Helvetica", 14, Font.BOLD, BaseColor.BLACK)));
                    header.DefaultCell.Colspan = 2;
                    header.AddCell("");
                    header.DefaultCell.Colspan = 4;
                    header.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}", companyAddress, companyContact, companyEmail, companyWebsite), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                    header.DefaultCell.Colspan = 2;
                    header.AddCell("");
                    header.DefaultCell.Colspan = 6;
                    header.AddCell("");
                    header.AddCell("");
                    header.AddCell("");
                    header.DefaultCell.Colspan = 1;

                    header.AddCell(new Phrase("Ticket No: ", _font1Bold));
                    header.AddCell(new Phrase(ticket.TicketNo, _font1));

                    header.AddCell(new Phrase("Vehicle: ", _font1Bold));
                    header.AddCell(new Phrase(ticket.Vehicle, _font1));

                    header.AddCell(new Phrase("", _font1));
                    header.AddCell(new Phrase("", _font1));

                    header.AddCell(new Phrase("Date: ", _font1Bold));
                    header.AddCell(new Phrase(Convert.ToDateTime(ticket.Date).ToShortDateString(), _font1));
                    header.AddCell(new Phrase("Haulier: ", _font1Bold));

                    header.DefaultCell.Colspan = 3;
                    header.AddCell(new Phrase(ticket.HaulierName, _font1));
                    base.PDFDocument.Add(header);


                    base.PDFDocument.Add(new Paragraph(" "));
                    // Two blank paragraphs here, where the tonnage and skip layouts use one.
                    base.PDFDocument.Add(new Paragraph(" "));

                    // Addresses
                    PdfPTable addresses = CreateTable(new float[3], 4f, 0f, "none");
                    addresses.SetWidths(new float[] { 35f, 35f, 35f });
                    var deliveryAddressHeader = new Chunk("Delivery Address: ", _font1Bold);
                    var deliveryAddress = new Chunk(ticket.AddressNo, _font1);
                    addresses.AddCell(new Phrase { deliveryAddressHeader, deliveryAddress });
                    
                    var accountAddressHeader = new Chunk("Account Address: ", _font1Bold);
                    var accountAddress = new Chunk(ticket.AccountNo, _font1);
                    addresses.AddCell(new Phrase { accountAddressHeader, accountAddress });
                    var outletHeader = new Chunk("Outlet: ", _font1Bold);
                    var outlet = new Chunk(ticket.Outlet, _font1);
                    addresses.AddCell(new Phrase { outletHeader, outlet });

                    var companyDeliverDetails = new List<string>();
                    if (!String.IsNullOrWhiteSpace(ticket.AddressName))
                    {
                        companyDeliverDetails.Add(ticket.AddressName);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.AddressLine1) && ticket.AddressName != ticket.AddressLine1)
                    {
                        companyDeliverDetails.Add(ticket.AddressLine1);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.AddressLine2))
                    {
                        companyDeliverDetails.Add(ticket.AddressLine2);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.AddressLine3))
                    {
                        companyDeliverDetails.Add(ticket.AddressLine3);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.AddressLine4))
                    {
                        companyDeliverDetails.Add(ticket.AddressLine4);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.AddressPostcode))
                    {
                        companyDeliverDetails.Add(ticket.AddressPostcode);
                    }
                    addresses.AddCell(new Phrase(string.Join(Environment.NewLine, companyDeliverDetails), _font1));


                    var companyAccountDetails = new List<string>();
                    if (!String.IsNullOrWhiteSpace(ticket.AccountName))
                    {
                        companyAccountDetails.Add(ticket.AccountName);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.AccountAddressLine1))
                    {
                        companyAccountDetails.Add(ticket.AccountAddressLine1);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.AccountAddressLine2))
                    {
                        companyAccountDetails.Add(ticket.AccountAddressLine2);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.AccountAddressLine3))
                    {
                        companyAccountDetails.Add(ticket.AccountAddressLine3);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.AccountAddressLine4))
                    {
                        companyAccountDetails.Add(ticket.AccountAddressLine4);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.AccountAddressPostcode))
                    {
                        companyAccountDetails.Add(ticket.AccountAddressPostcode);
                    }
                    addresses.AddCell(new Phrase(string.Join(Environment.NewLine, companyAccountDetails), _font1));

                    var companyOutletDetails = new List<string>();
                    if (!String.IsNullOrWhiteSpace(ticket.OutletName))
                    {
                        companyOutletDetails.Add(ticket.OutletName);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.OutletAddressLine1) && ticket.OutletAddressLine1 != ticket.OutletName)
                    {
                        companyOutletDetails.Add(ticket.OutletAddressLine1);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.OutletAddressLine2))
                    {
                        companyOutletDetails.Add(ticket.OutletAddressLine2);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.OutletAddressLine3))
                    {
                        companyOutletDetails.Add(ticket.OutletAddressLine3);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.OutletAddressTown))
                    {
                        companyOutletDetails.Add(ticket.OutletAddressTown);
                    }
                    if (!String.IsNullOrWhiteSpace(ticket.OutletAddressPostcode))
                    {
                        // Only the outlet postcode is upper-cased; the other address lines print
                        // as stored.
                        companyOutletDetails.Add(ticket.OutletAddressPostcode.ToUpper());
                    }
                    addresses.AddCell(new Phrase(string.Join(Environment.NewLine, companyOutletDetails), _font1));

                    base.PDFDocument.Add(addresses);

                    base.PDFDocument.Add(new Paragraph(" "));
                    base.PDFDocument.Add(new Paragraph(" "));
                   

                    // Miscellaneous information
                    PdfPTable miscInfo = CreateTable(new float[] { 20f, 30f }, 4f, 0f, "none");
                    miscInfo.SetWidths(new float[] { 20f, 30f });
                    miscInfo.AddCell(new Phrase("Contact:", _font1Bold));
                    miscInfo.AddCell(new Phrase(ticket.SiteContact, _font1));
                    miscInfo.AddCell(new Phrase("Tel:", _font1Bold));
                    miscInfo.AddCell(new Phrase(ticket.SiteContactTel, _font1));
                    miscInfo.AddCell(new Phrase("Customer Order No:", _font1Bold));
                    miscInfo.AddCell(new Phrase(ticket.CustomerOrderNo, _font1));
                    miscInfo.AddCell(new Phrase("Waste Producers SIC Code:", _font1Bold));
                    miscInfo.AddCell(new Phrase(ticket.SicCode, _font1));

                    miscInfo.AddCell(new Phrase("Unit of Sale:", _font1Bold));
                    // A null item is tolerated: every item-based value in this layout falls back
                    // to an empty string.
                    miscInfo.AddCell(new Phrase(((subTicket != null) ? subTicket.UnitofSaleDescription : ""), _font1));

                    miscInfo.AddCell(new Phrase("Product:", _font1Bold));
                    miscInfo.AddCell(new Phrase(((subTicket != null) ? subTicket.Product + " - " + subTicket.ProductDescription : ""), _font1));

                    // When neither the item's container nor the ticket's vehicle type is present,
                    // two blank cells keep the label/value pairing, so "Quantity:" stays in the
                    // label column.
                    if (subTicket != null && !String.IsNullOrWhiteSpace(subTicket.ContainerDescription))
                    {
                        miscInfo.AddCell(new Phrase("Container:", _font1Bold));
                        miscInfo.AddCell(new Phrase("Loose " + subTicket.ContainerDescription, _font1));
                    }
                    else if (!String.IsNullOrWhiteSpace(ticket.VehicleTypeDescription))
                    {
                        miscInfo.AddCell(new Phrase("Container:", _font1Bold));
                        miscInfo.AddCell(new Phrase("Loose " + ticket.VehicleTypeDescription, _font1));
                    }
                    else
                    {
                        miscInfo.AddCell("");
                        miscInfo.AddCell("");
                    }

                    miscInfo.AddCell(new Phrase("Quantity:", _font1Bold));
                    // For "LOAD" items with a net weight, quantity is net weight divided by 1000
                    // with three decimals; for example, 12500 prints as 12.500. Otherwise the
                    // item's Quantity is printed.
                    if (subTicket != null && subTicket.UnitofSale == "LOAD" && !subTicket.NetWeight.IsNullOrZero())
                    {
                        miscInfo.AddCell(new Phrase(
                            string.Format("{0:N3}", Convert.ToDecimal(subTicket.NetWeight/kilogramsPerTonne)),
                            _font1));
                    }
                    else
                    {
                        miscInfo.AddCell(new Phrase((subTicket != null) ? Convert.ToString(subTicket.Quantity) : "", _font1));
                    }

                    miscInfo.AddCell(new Phrase("Time on site:", _font1Bold));
                    miscInfo.AddCell(new Phrase(ticket.TimeOnSite, _font1));
                    miscInfo.AddCell(new Phrase("Time off site:", _font1Bold));
                    miscInfo.AddCell(new Phrase(ticket.TimeOffSite, _font1));

                    PdfPTable weightInfo = CreateTable(new float[] { 10f, 40f, 50f }, 4f, 0f, "none");
                    weightInfo.SetWidths(new float[] { 10f, 40f, 50f });
                    weightInfo.DefaultCell.Padding = 5f;
                    weightInfo.DefaultCell.Colspan = 3;
                    weightInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    weightInfo.AddCell(new Phrase("WEIGHBRIDGE DETAILS", _font1Bold));

                    //new row
                    weightInfo.DefaultCell.Colspan = 1;
                    weightInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    weightInfo.AddCell(new Phrase("", _font1Bold));
                    weightInfo.AddCell(new Phrase("Ticket No.:", _font1Bold));
                    weightInfo.AddCell(new Phrase(ticket.TicketNo, _font1));
                    weightInfo.AddCell(new Phrase("", _font1Bold));

                    //new row
                    weightInfo.DefaultCell.Colspan = 1;
                    weightInfo.AddCell(new Phrase("EWC:", _font1Bold));
                    weightInfo.AddCell(new Phrase((subTicket != null) ? subTicket.EwcCode : "", _font1));

                    weightInfo.DefaultCell.Colspan = 3;
                    weightInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    weightInfo.AddCell(new Phrase("", _font1));

                    //new row
                    weightInfo.AddCell(new Phrase("WEIGHTS", _font1Bold));

                    weightInfo.DefaultCell.Colspan = 1;
                    weightInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    weightInfo.AddCell(new Phrase("", _font1Bold));
                    weightInfo.AddCell(new Phrase("Gross:", _font1Bold));
                    // Gross, tare and net are printed only when the item's net weight is present
                    // and non-zero; otherwise all three cells are blank.
                    weightInfo.AddCell(new Phrase((subTicket != null && !subTicket.NetWeight.IsNullOrZero()) ? Convert.ToString(subTicket.GrossWeight) : "", _font1));

                    //new row
                    weightInfo.AddCell(new Phrase("", _font1Bold));
                    weightInfo.AddCell(new Phrase("Tare:", _font1Bold));
                    weightInfo.AddCell(new Phrase((subTicket != null && !subTicket.NetWeight.IsNullOrZero()) ? Convert.ToString(subTicket.TareWeight) : "", _font1));

                    //new row
                    weightInfo.AddCell(new Phrase("", _font1Bold));
                    weightInfo.AddCell(new Phrase("Net:", _font1Bold));
                    weightInfo.AddCell(new Phrase((subTicket != null && !subTicket.NetWeight.IsNullOrZero()) ? Convert.ToString(subTicket.NetWeight) : "", _font1));

                    // Same bordered wrapper as on the other tickets, outlining the weights table.
                    PdfPTable nestedweightInfo = CreateTable(new float[] { 100f }, 4f, 0.7f, "black");
                    nestedweightInfo.SetWidths(new float[] { 100f });

                    nestedweightInfo.AddCell(weightInfo);

                    PdfPTable miscInfoSuper = CreateTable(new float[] { 50f, 50f }, 0f, 0f, "none");
                    miscInfoSuper.SetWidths(new float[] { 50f, 50f });
                    miscInfoSuper.AddCell(miscInfo);

                    miscInfoSuper.AddCell(nestedweightInfo);


                    miscInfoSuper.DefaultCell.Colspan = 2;
                    miscInfoSuper.AddCell(new Phrase(" "));

                    miscInfoSuper.DefaultCell.Padding = 4f;
                    var noteHeader = new Chunk("Notes: ", _font1Bold);
                    
                    var noteBody = new Chunk(ticket.Notes, _font1);

                    miscInfoSuper.AddCell(new Phrase {noteHeader, noteBody});
                    miscInfoSuper.DefaultCell.Padding = 0f;
                    miscInfoSuper.AddCell(new Phrase(" "));
                    miscInfoSuper.AddCell(new Phrase(" "));
                    base.PDFDocument.Add(miscInfoSuper);

                    // Signatures
                    PdfPTable signatures = CreateTable(new float[3], 4f, 0f, "none");
                    // Three columns: driver, customer and weighbridge. Row one holds headings, row
                    // two "Signed By" names, row three the images or blank cells.
                    signatures.SetWidths(new float[] { 35f, 35f, 35f });
                    signatures.AddCell(new Phrase("Driver Signature", _font1Bold));
                    signatures.AddCell(new Phrase("Customer Signature", _font1Bold));
                    signatures.AddCell(new Phrase("Weighbridge Signature", _font1Bold));

                    var sigCount = false;

                    if (subTicket != null && subTicket.ActivityType != null && (subTicket.ActivityType.ToUpper().Trim() == "I" || subTicket.ActivityType.ToUpper().Trim() == "W"))
                    {
                        // A blank signer name falls back to the driver; in the third column, to
                        // the weighbridge ticket's CreatedBy, or to an empty string when there is
                        // no weighbridge ticket.
                        signatures.AddCell(new Phrase("Signed By: " + (!string.IsNullOrWhiteSpace(ticket.FromEmployeeSignitureSignedBy) ? ticket.FromEmployeeSignitureSignedBy : ticket.Driver), _font1Bold));
                        signatures.AddCell(new Phrase("Signed By: " + ticket.FromOtherSignatureSignedBy, _font1Bold));
                        signatures.AddCell(new Phrase("Signed By: " + (!string.IsNullOrWhiteSpace(ticket.ToEmployeeSignitureSignedBy) ? ticket.ToEmployeeSignitureSignedBy : ticket.WeighbridgeTicket != null ? ticket.WeighbridgeTicket.CreatedBy : ""), _font1Bold));

                        if (ticket.FromEmployeeSigniture != null)
                        {
                            sigCount = true;
                            var signature = iTextSharp.text.Image.GetInstance(ticket.FromEmployeeSigniture, BaseColor.WHITE);
                            signature.ScaleAbsolute(150f, 80f);
                            PdfPCell signatureCell = new PdfPCell(signature);
                            signatureCell.Border = 0;
                            signatures.AddCell(new PdfPCell(signatureCell));
                        }
                        else
                        {
                            signatures.AddCell("");
                        }

                        if (ticket.FromOtherSignature != null)
                        {
                            sigCount = true;
                            var signature = iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, BaseColor.WHITE);
                            signature.ScaleAbsolute(150f, 80f);
                            PdfPCell signatureCell = new PdfPCell(signature);
                            signatureCell.Border = 0;
                            signatures.AddCell(new PdfPCell(signatureCell));
                        }
                        else
                        {
                            signatures.AddCell("");
                        }

                        if (ticket.ToEmployeeSigniture != null)
                        {
                            sigCount = true;
                            var signature = iTextSharp.text.Image.GetInstance(ticket.ToEmployeeSigniture, BaseColor.WHITE);
                            signature.ScaleAbsolute(150f, 80f);
                            PdfPCell signatureCell = new PdfPCell(signature);
                            signatureCell.Border = 0;
                            signatures.AddCell(new PdfPCell(signatureCell));
                        }
                        else
                        {
                            signatures.AddCell("");
                        }
                    }
                    else
                    {
                        // Reverse mapping: the "To" employee signature goes under Driver, the "To"
                        // other under Customer, and the "From" employee under Weighbridge, with
                        // the same name fallbacks.
                        signatures.AddCell(new Phrase("Signed By: " + (!string.IsNullOrWhiteSpace(ticket.ToEmployeeSignitureSignedBy) ? ticket.ToEmployeeSignitureSignedBy : ticket.Driver), _font1Bold));
                        signatures.AddCell(new Phrase("Signed By: " + ticket.ToOtherSignatureSignedBy, _font1Bold));
                        signatures.AddCell(new Phrase("Signed By: " + (!string.IsNullOrWhiteSpace(ticket.FromEmployeeSignitureSignedBy) ? ticket.FromEmployeeSignitureSignedBy : ticket.WeighbridgeTicket != null ? ticket.WeighbridgeTicket.CreatedBy : ""), _font1Bold));

                        if (ticket.ToEmployeeSigniture != null)
                        {
                            sigCount = true;
                            var signature = iTextSharp.text.Image.GetInstance(ticket.ToEmployeeSigniture, BaseColor.WHITE);
                            signature.ScaleAbsolute(150f, 80f);
                            PdfPCell signatureCell = new PdfPCell(signature);
                            signatureCell.Border = 0;
                            signatures.AddCell(new PdfPCell(signatureCell));
                        }
                        else
                        {
                            signatures.AddCell("");
                        }

                        if (ticket.ToOtherSignature != null)
                        {
                            sigCount = true;
                            var signature = iTextSharp.text.Image.GetInstance(ticket.ToOtherSignature, BaseColor.WHITE);
                            signature.ScaleAbsolute(150f, 80f);
                            PdfPCell signatureCell = new PdfPCell(signature);
                            signatureCell.Border = 0;
                            signatures.AddCell(new PdfPCell(signatureCell));
                        }
                        else
                        {
                            signatures.AddCell("");
                        }

                        if (ticket.FromEmployeeSigniture != null)
                        {
                            sigCount = true;
                            var signature = iTextSharp.text.Image.GetInstance(ticket.FromEmployeeSigniture, BaseColor.WHITE);
                            signature.ScaleAbsolute(150f, 80f);
                            PdfPCell signatureCell = new PdfPCell(signature);
                            signatureCell.Border = 0;
                            signatures.AddCell(new PdfPCell(signatureCell));
                        }
                        else
                        {
                            signatures.AddCell("");
                        }
                    }

                    base.PDFDocument.Add(signatures);
                    // The flag is set when any of the three images is drawn; without any, five
                    // blank lines take up the space instead.
                    if (!sigCount)
                    {
                        base.PDFDocument.Add(new Phrase(Environment.NewLine));
                        base.PDFDocument.Add(new Phrase(Environment.NewLine));
                        base.PDFDocument.Add(new Phrase(Environment.NewLine));
                        base.PDFDocument.Add(new Phrase(Environment.NewLine));
                        base.PDFDocument.Add(new Phrase(Environment.NewLine));
                    }

                    if (string.IsNullOrWhiteSpace(ticket.Notes))
                    {
                        base.PDFDocument.Add(new Phrase(Environment.NewLine));
                    }
                    base.PDFDocument.Add(new Phrase(Environment.NewLine));
                    base.PDFDocument.Add(new Phrase(Environment.NewLine));

                    PdfPTable footerTable = CreateTable(new float[] { 30f, 30f, 40f }, 4f, 0f, "none");
                    footerTable.SetWidths(new float[] { 30f, 30f, 40f });

                    footerTable.DefaultCell.Colspan = 2;
                    footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    var termsConditionsLink = new Chunk("All transactions are subject to Selvenix Terms and Conditions" + Environment.NewLine + Environment.NewLine, _font1Bold);
                    termsConditionsLink.SetAnchor("http://www.selvenixcontractors.example/skiphire/index.php?route=information/information&information_id=5");

                    footerTable.AddCell(new Phrase {
                        termsConditionsLink,
                        new Chunk("For all enquiries regarding this ticket please call: " + Sender.Phone + Environment.NewLine + Environment.NewLine, _font1Bold),
                        new Chunk("Permit Numbers:  North Pit: EPR/AB1234CD" +  Environment.NewLine  + "                                  East Hill: EPR/EF5678GH"  + Environment.NewLine  + Environment.NewLine, _font1),
                        new Chunk(string.Format("VAT No: {0}         WCL No. {1}", Sender.VatNo, Sender.WasteCarrierNo), _font1Bold)
                    });

                    var wasteHierarchyText = new Chunk("I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", _font1Bold);

                    footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    footerTable.DefaultCell.Colspan = 1;
                    footerTable.AddCell(new Phrase("Transferee SIC Codes: 38.10/38.20/38.30/39.00/41.1/41.2/42.1/42.2/42.9/43.1/43.2/43.3/43.9/49.4" + Environment.NewLine + Environment.NewLine + wasteHierarchyText, _font1Bold));

                    base.PDFDocument.Add(footerTable);

                    // One page per transaction item: each pass of the loop ends with its own page
                    // break.
                    base.PDFDocument.NewPage();
                }
            }
            catch (Exception exc)
            {
                // The exception is rethrown, so unlike tonnage and skip tickets, a failing
                // material ticket stops GenerateReportData, and Close in GeneratePDF is not
                // reached.
                var excMsg = exc.Message + invoiceTicket;
                throw exc;
            }
        }

        /// <summary>
        /// Lays out a skip ticket through the document flow. Quantity and the weight breakdown come
        /// from the first transaction item with activity type "K". The ticket also adds a cash sale
        /// money box when CashSale is true, and blank lines that shrink as breakdown rows grow. On
        /// any exception it logs the invoice and ticket numbers and starts a new page, so the run
        /// continues.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                decimal? itemExchangeQuantity = null;
                var associatedComponents = new List<TransactionSkipReportHelper.TransactionItemComponentOut>();
                // The first item whose trimmed ActivityType is "K" is used. Without one, the
                // quantity prints blank and the breakdown falls back to a single row built from
                // the ticket's EWC data.
                var t = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (t != null)
                {
                    itemExchangeQuantity = t.Quantity;
                    associatedComponents = t.AssociatedComponents;
                }

                if (hi != null)
                {
                    PdfContentByte canvas = pdfWrite.DirectContent;
                    Image inst = hi;
                    inst.SetAbsolutePosition(370f, 723f);
                    inst.ScaleToFit(150f, 412f);
                    canvas.AddImage(inst);
                }
                base.PDFDocument.Add(new Paragraph(Environment.NewLine));

                var companyAddress = string.Format("{0}{1}{2}{3}", Sender.Address1, !string.IsNullOrWhiteSpace(Sender.Address2) ? ", " + Sender.Address2 : "", !string.IsNullOrWhiteSpace(Sender.Address3) ? ", " + Sender.Address3 : "", !string.IsNullOrWhiteSpace(Sender.Postcode) ? ", " + Sender.Postcode : "");
                var companyContact = string.Format("Tel: {0}", Sender.Phone);
                var companyEmail = string.Format("Email: {0}", Sender.Email);
                var companyWebsite = string.Format("Web: {0}", Sender.Website);

                // Same six-column header as the material ticket; the rows again add up to six
                // columns each.
                PdfPTable header = CreateTable(new float[] { 12f, 20f, 12f, 20f, 12f, 30f }, 4f, 0f, "none");
                header.SetWidths(new float[] { 12f, 20f, 12f, 20f, 12f, 30f });
                header.DefaultCell.Colspan = 4;
                header.AddCell(new Phrase(Sender.Name, FontFactory.GetFont("Helvetica", 14, Font.BOLD, BaseColor.BLACK)));
                header.DefaultCell.Colspan = 2;
                header.AddCell("");
                header.DefaultCell.Colspan = 4;
                header.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}", companyAddress, companyContact, companyEmail, companyWebsite), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                header.DefaultCell.Colspan = 2;
                header.AddCell("");
                header.DefaultCell.Colspan = 6;
                header.AddCell("");
                header.AddCell("");
                header.AddCell("");
                header.DefaultCell.Colspan = 1;

                header.AddCell(new Phrase("Ticket No: ", _font1Bold));
                header.AddCell(new Phrase(ticket.TicketNo, _font1));
                
                header.AddCell(new Phrase("Vehicle: ", _font1Bold));
                header.AddCell(new Phrase(ticket.Vehicle, _font1));

                header.AddCell(new Phrase("", _font1));
                header.AddCell(new Phrase("", _font1));

                header.AddCell(new Phrase("Date: ", _font1Bold));
                header.AddCell(new Phrase(Convert.ToDateTime(ticket.Date).ToShortDateString(), _font1));
                header.AddCell(new Phrase("Haulier: ", _font1Bold));

                header.DefaultCell.Colspan = 3;
                header.AddCell(new Phrase(ticket.HaulierName, _font1));
                base.PDFDocument.Add(header);


                base.PDFDocument.Add(new Paragraph(" "));

                // Addresses
                PdfPTable addresses = CreateTable(new float[3], 4f, 0f, "none");
                addresses.SetWidths(new float[] { 35f, 35f, 35f });
                
                var deliveryAddressHeader = new Chunk("Delivery Address: ", _font1Bold);
                var deliveryAddress = new Chunk(ticket.AddressNo, _font1);
                addresses.AddCell(new Phrase { deliveryAddressHeader, deliveryAddress });
                    
                var accountAddressHeader = new Chunk("Account Address: ", _font1Bold);
                var accountAddress = new Chunk(ticket.AccountNo, _font1);
                addresses.AddCell(new Phrase { accountAddressHeader, accountAddress });
                // This layout uses the tip outlet fields, with the same rule of dropping the first
                // address line when it repeats the name.
                var outletHeader = new Chunk("Tip Outlet: ", _font1Bold);
                var outlet = new Chunk(ticket.TipOutletCode, _font1);
                addresses.AddCell(new Phrase { outletHeader, outlet });
                   
                var companyDeliverDetails = new List<string>();
                if (!String.IsNullOrWhiteSpace(ticket.AddressName))
                {
                    companyDeliverDetails.Add(ticket.AddressName);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AddressLine1) && ticket.AddressName != ticket.AddressLine1)
                {
                    companyDeliverDetails.Add(ticket.AddressLine1);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AddressLine2))
                {
                    companyDeliverDetails.Add(ticket.AddressLine2);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AddressLine3))
                {
                    companyDeliverDetails.Add(ticket.AddressLine3);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AddressLine4))
                {
                    companyDeliverDetails.Add(ticket.AddressLine4);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AddressPostcode))
                {
                    companyDeliverDetails.Add(ticket.AddressPostcode);
                }
                addresses.AddCell(new Phrase(string.Join(Environment.NewLine, companyDeliverDetails), _font1));


                var companyAccountDetails = new List<string>();
                if (!String.IsNullOrWhiteSpace(ticket.AccountName))
                {
                    companyAccountDetails.Add(ticket.AccountName);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AccountAddressLine1))
                {
                    companyAccountDetails.Add(ticket.AccountAddressLine1);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AccountAddressLine2))
                {
                    companyAccountDetails.Add(ticket.AccountAddressLine2);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AccountAddressLine3))
                {
                    companyAccountDetails.Add(ticket.AccountAddressLine3);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AccountAddressLine4))
                {
                    companyAccountDetails.Add(ticket.AccountAddressLine4);
                }
                if (!String.IsNullOrWhiteSpace(ticket.AccountAddressPostcode))
                {
                    companyAccountDetails.Add(ticket.AccountAddressPostcode);
                }
                addresses.AddCell(new Phrase(string.Join(Environment.NewLine, companyAccountDetails), _font1));

                var companyOutletDetails = new List<string>();
                if (!String.IsNullOrWhiteSpace(ticket.TipOutletName))
                {
                    companyOutletDetails.Add(ticket.TipOutletName);
                }
                if (!String.IsNullOrWhiteSpace(ticket.TipOutletAddress1) && ticket.TipOutletAddress1 != ticket.TipOutletName)
                {
                    companyOutletDetails.Add(ticket.TipOutletAddress1);
                }
                if (!String.IsNullOrWhiteSpace(ticket.TipOutletAddress2))
                {
                    companyOutletDetails.Add(ticket.TipOutletAddress2);
                }
                if (!String.IsNullOrWhiteSpace(ticket.TipOutletAddress3))
                {
                    companyOutletDetails.Add(ticket.TipOutletAddress3);
                }
                if (!String.IsNullOrWhiteSpace(ticket.TipOutletTown))
                {
                    companyOutletDetails.Add(ticket.TipOutletTown);
                }
                if (!String.IsNullOrWhiteSpace(ticket.TipOutletPostcode))
                {
                    companyOutletDetails.Add(ticket.TipOutletPostcode.ToUpper());
                }
                addresses.AddCell(new Phrase(string.Join(Environment.NewLine, companyOutletDetails), _font1));

                base.PDFDocument.Add(addresses);

                base.PDFDocument.Add(new Paragraph(" "));




                // Miscellaneous information
                PdfPTable miscInfo = CreateTable(new float[] { 20f, 30f }, 4f, 0f, "none");
                miscInfo.SetWidths(new float[] { 20f, 30f });
                miscInfo.AddCell(new Phrase("Contact:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.SiteContact, _font1));
                miscInfo.AddCell(new Phrase("Tel:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.SiteContactTel, _font1));
                miscInfo.AddCell(new Phrase("Customer Order No:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.CustomerOrderNo, _font1));
                miscInfo.AddCell(new Phrase("Waste Producers SIC Code:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.SicCode, _font1));

                // Unit of sale, product and waste type come from the ticket itself, not from the
                // transaction items.
                miscInfo.AddCell(new Phrase("Unit of Sale:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.SkipUnitOfSaleDesc, _font1));

                miscInfo.AddCell(new Phrase("Product:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.SkipProductCode + " - " + ticket.SkipProductDesc, _font1));

                miscInfo.AddCell(new Phrase("Waste Type:", _font1Bold));
                miscInfo.AddCell(new Phrase(ticket.WasteType + " - " + ticket.WasteTypeDescription, _font1));

                miscInfo.AddCell(new Phrase("Quantity:", _font1Bold));
                // string.Format turns a null quantity into an empty string, so the cell is blank
                // when there is no "K" item.
                miscInfo.AddCell(new Phrase(string.Format("{0}", itemExchangeQuantity), _font1));

                miscInfo.AddCell(new Phrase("Time on site:", _font1Bold));
                // Times are parsed and shown as dd/MM/yyyy with a 24-hour HH:mm; a value that does
                // not convert prints as blank.
                miscInfo.AddCell(new Phrase(string.Format("{0:dd/MM/yyyy HH:mm}", ticket.TimeOnSite.ToNullDateTime()), _font1));

                miscInfo.AddCell(new Phrase("Time off site:", _font1Bold));
                // The off-site time is taken from TimeComplete and formatted the same way as the
                // on-site time.
                miscInfo.AddCell(new Phrase(string.Format("{0:dd/MM/yyyy HH:mm}", ticket.TimeComplete.ToNullDateTime()), _font1));

                PdfPTable weightInfo = CreateTable(new float[] { 10f, 40f, 50f }, 4f, 0f, "none");
                weightInfo.SetWidths(new float[] { 10f, 40f, 50f });
                weightInfo.DefaultCell.Padding = 5f;
                weightInfo.DefaultCell.Colspan = 3;
                weightInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Same weights layout as the other tickets, except that the EWC description fills
                // the full-width row after the EWC code instead of a blank.
                weightInfo.AddCell(new Phrase("WEIGHBRIDGE DETAILS", _font1Bold));

                //new row
                weightInfo.DefaultCell.Colspan = 1;
                weightInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                weightInfo.AddCell(new Phrase("", _font1Bold));
                weightInfo.AddCell(new Phrase("Ticket No.:", _font1Bold));
                weightInfo.AddCell(new Phrase(ticket.TicketNo, _font1));
                weightInfo.AddCell(new Phrase("", _font1Bold));

                //new row
                weightInfo.DefaultCell.Colspan = 1;
                weightInfo.AddCell(new Phrase("EWC:", _font1Bold));
                weightInfo.AddCell(new Phrase(ticket.EwcCode, _font1));

                weightInfo.DefaultCell.Colspan = 3;
                weightInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                weightInfo.AddCell(new Phrase(ticket.EwcDescription, _font1));

                //new row
                weightInfo.AddCell(new Phrase("Weights:", _font1Bold));

                weightInfo.DefaultCell.Colspan = 1;
                weightInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                weightInfo.AddCell(new Phrase("", _font1Bold));
                weightInfo.AddCell(new Phrase("Gross:", _font1Bold));
                // Formatting through string.Format prints a null weight as an empty cell.
                weightInfo.AddCell(new Phrase(string.Format("{0}", ticket.GrossWeight), _font1));

                //new row
                weightInfo.AddCell(new Phrase("", _font1Bold));
                weightInfo.AddCell(new Phrase("Tare:", _font1Bold));
                weightInfo.AddCell(new Phrase(string.Format("{0}", ticket.TareWeight), _font1));

                //new row
                weightInfo.AddCell(new Phrase("", _font1Bold));
                weightInfo.AddCell(new Phrase("Net:", _font1Bold));
                weightInfo.AddCell(new Phrase(string.Format("{0}", ticket.NetWeight), _font1));

                //New Table to include nested weightInfo table
                PdfPTable nestedweightInfo = CreateTable(new float[] { 100f }, 4f, 0.7f, "black");
                nestedweightInfo.SetWidths(new float[] { 100f });

                nestedweightInfo.AddCell(weightInfo);

                PdfPTable miscInfoSuper = CreateTable(new float[] { 50f, 50f }, 0f, 0f, "none");
                miscInfoSuper.SetWidths(new float[] { 50f, 50f });
                miscInfoSuper.AddCell(miscInfo);
                miscInfoSuper.AddCell(nestedweightInfo);

                // The table is always created and added below. For non-cash sales it has no rows,
                // but it still takes the left cell, so the weight breakdown stays in the right
                // column.
                PdfPTable QuoteInfo = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");

                // Only a CashSale value of true adds the money rows: a centred heading, then NET,
                // VAT and GROSS with amounts in the current culture's currency format.
                if (ticket.CashSale == true)
                {
                    QuoteInfo.SetWidths(new float[] { 50f, 50f });
                    QuoteInfo.DefaultCell.Colspan = 2;
                    QuoteInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    QuoteInfo.AddCell(new Phrase("Cash Sale Invoice", _font1Bold));

                    QuoteInfo.DefaultCell.Colspan = 1;
                    QuoteInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    QuoteInfo.AddCell(new Phrase("NET", _font1));
                    QuoteInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    QuoteInfo.AddCell(new Phrase(string.Format("{0:C}", ticket.PaymentNett), _font1));

                    QuoteInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // The VAT label is fixed text; the amount printed is the ticket's PaymentVatt,
                    // not worked out here.
                    QuoteInfo.AddCell(new Phrase("VAT @ 20%", _font1));
                    QuoteInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    QuoteInfo.AddCell(new Phrase(string.Format("{0:C}", ticket.PaymentVatt), _font1));
                    //new row
                    QuoteInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    QuoteInfo.AddCell(new Phrase("GROSS", _font1));
                    QuoteInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    QuoteInfo.AddCell(new Phrase(string.Format("{0:C}", ticket.PaymentTotal), _font1));
                }

                // Three-column breakdown: a centred heading, then one row per component (product,
                // description, quantity with its unit code).
                PdfPTable weightInfo3 = CreateTable(new float[] { 25f, 50f, 30f }, 4f, 0f, "none");
                weightInfo3.DefaultCell.Colspan = 3;
                weightInfo3.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                weightInfo3.AddCell(new Phrase("Weight Breakdown", _font1Bold));
                weightInfo3.DefaultCell.Colspan = 1;

                if (associatedComponents != null && associatedComponents.Count > 0)
                {
                    foreach (var c in associatedComponents)
                    {

                        weightInfo3.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        weightInfo3.AddCell(new Phrase(c.Product, _font1));

                        weightInfo3.AddCell(new Phrase(c.Description, _font1));
                        weightInfo3.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        // Quantity and unit code are joined with no space; for example, a quantity
                        // of 2.5 with code X prints "2.5X".
                        weightInfo3.AddCell(new Phrase(c.Quantity.ToString() + c.UnitOfSaleCode, _font1));
                    }
                }
                else
                {
                    // Without components, one row uses the confirmed EWC code and description when
                    // present, otherwise the ticket's own, with the net weight and tip unit code.
                    weightInfo3.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    weightInfo3.AddCell(new Phrase(!string.IsNullOrEmpty(ticket.WasteTypeConfEWCCode) ? ticket.WasteTypeConfEWCCode : ticket.EwcCode, _font1));
                    weightInfo3.AddCell(new Phrase(!string.IsNullOrEmpty(ticket.WasteTypeConfDesc) ? ticket.WasteTypeConfDesc : ticket.WasteTypeDescription, _font1));
                    weightInfo3.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    weightInfo3.AddCell(new Phrase(string.Format("{0}", ticket.NetWeight) + ticket.TipUnitOfSaleCode, _font1));
                }

                // Ten points of padding are set only for the two nested tables in this row;
                // padding is back to zero for the notes row.
                miscInfoSuper.DefaultCell.Padding = 10f;
                miscInfoSuper.AddCell(QuoteInfo);
                miscInfoSuper.AddCell(weightInfo3);
                miscInfoSuper.DefaultCell.Padding = 0f;
                // Notes and the trailing blank span both columns of the outer table.
                miscInfoSuper.DefaultCell.Colspan = 2;

                var noteHeader = new Chunk("Notes: ", _font1Bold);
                
                var noteBody = new Chunk(ticket.Notes, _font1);
                
                miscInfoSuper.AddCell(new Phrase { noteHeader, noteBody });
                miscInfoSuper.DefaultCell.Padding = 0f;

                miscInfoSuper.DefaultCell.Colspan = 2;
                miscInfoSuper.AddCell(" ");

                base.PDFDocument.Add(miscInfoSuper);

                // Signatures
                PdfPTable signatures = CreateTable(new float[3], 4f, 0f, "none");
                // Three columns: driver, customer, weighbridge. Names come from the ticket's
                // signer fields; the weighbridge name falls back to the weighbridge ticket's
                // CreatedBy, then to an empty string.
                signatures.SetWidths(new float[] { 35f, 35f, 35f });
                signatures.AddCell(new Phrase("Driver Signature", _font1Bold));
                signatures.AddCell(new Phrase("Customer Signature", _font1Bold));
                signatures.AddCell(new Phrase("Weighbridge Signature", _font1Bold));
                signatures.AddCell(new Phrase("Signed By: " + ticket.DriverSignatureSignedBy, _font1Bold));
                signatures.AddCell(new Phrase("Signed By: " + ticket.FromOtherSignatureSignedBy, _font1Bold));
                signatures.AddCell(new Phrase("Signed By: " + (!string.IsNullOrWhiteSpace(ticket.ToOtherSignatureSignedBy) ? ticket.ToOtherSignatureSignedBy : ticket.WeighbridgeTicket != null ? ticket.WeighbridgeTicket.CreatedBy : ""), _font1Bold));


                // Each absent image adds a blank cell so the three-column image row stays
                // complete.
                if (ticket.DriverSignature != null)
                {
                    iTextSharp.text.Image driverSignature = iTextSharp.text.Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE);
                    driverSignature.ScaleAbsolute(150, 80);
                    PdfPCell signatureCell = new PdfPCell(driverSignature);
                    signatureCell.Border = 0;
                    signatures.AddCell(new PdfPCell(signatureCell));
                }
                else
                {
                    signatures.AddCell("");
                }

                if (ticket.FromOtherSignature != null)
                {
                    iTextSharp.text.Image fromSignature = iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, BaseColor.WHITE);
                    fromSignature.ScaleAbsolute(150, 80);
                    PdfPCell signatureCell = new PdfPCell(fromSignature);
                    signatureCell.Border = 0;
                    signatures.AddCell(new PdfPCell(signatureCell));
                }
                else
                {
                    signatures.AddCell("");
                }


                if (ticket.OperatorSignature != null)
                {
                    iTextSharp.text.Image weighbridgeSignature = iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, BaseColor.WHITE);
                    // Weighbridge Signature
                    weighbridgeSignature.ScaleAbsolute(150, 80);
                    PdfPCell signatureCell = new PdfPCell(weighbridgeSignature);
                    signatureCell.Border = 0;
                    signatures.AddCell(new PdfPCell(signatureCell));
                }
                else
                {
                    signatures.AddCell("");
                }

                base.PDFDocument.Add(signatures);
                // Adds 4 minus the component count as blank lines, so fewer breakdown rows mean
                // more space. For example, one component adds three lines, and four or more add
                // none. A null component list adds nothing.
                if (associatedComponents != null && associatedComponents.Count < 4)
                {
                    for (int j = 0; j < (4 - associatedComponents.Count); j++)
                    {
                        base.PDFDocument.Add(new Phrase(Environment.NewLine));
                    }
                }
               

                PdfPTable footerTable = CreateTable(new float[] { 30f, 30f, 40f }, 4f, 0f, "none");
                footerTable.SetWidths(new float[] { 30f, 30f, 40f });

                footerTable.DefaultCell.Colspan = 2;
                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                var termsConditionsLink = new Chunk("All transactions are subject to Selvenix Terms and Conditions" + Environment.NewLine + Environment.NewLine, _font1Bold);
                termsConditionsLink.SetAnchor("http://www.selvenixcontractors.example/skiphire/index.php?route=information/information&information_id=5");

                footerTable.AddCell(new Phrase {
                    termsConditionsLink,
                    new Chunk("For all enquiries regarding this ticket please call: " + Sender.Phone + Environment.NewLine + Environment.NewLine, _font1Bold),
                    new Chunk("Permit Numbers:  North Pit: EPR/AB1234CD" +  Environment.NewLine  + "                                  East Hill: EPR/EF5678GH"  + Environment.NewLine  + Environment.NewLine, _font1),
                    new Chunk(string.Format("VAT No: {0}         WCL No. {1}", Sender.VatNo, Sender.WasteCarrierNo), _font1Bold)
                });

                var wasteHierarchyText = new Chunk("I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", _font1Bold);

                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                footerTable.DefaultCell.Colspan = 1;
                footerTable.AddCell(new Phrase("Transferee SIC Codes: 38.10/38.20/38.30/39.00/41.1/41.2/42.1/42.2/42.9/43.1/43.2/43.3/43.9/49.4" + Environment.NewLine + Environment.NewLine + wasteHierarchyText, _font1Bold));

                base.PDFDocument.Add(footerTable);


                base.PDFDocument.NewPage();

            }
            catch (Exception exc)
            {
                // Writes the invoice and ticket numbers with the exception message to the log,
                // then breaks the page so the next ticket starts on a fresh page; whatever this
                // ticket added before the failure stays in the PDF.
                FenbeNia.LogHelper.LogErrorTo4Net("Error printing Invoice " + invoiceNo + " attached Skip Ticket " + ticket.TicketNo + ", error: " + exc.Message);
                base.PDFDocument.NewPage();
            }
        }

        private void AddTicketGenericHeader()
        {
            if (PDFBase.PageFormatType != PDFBase.FormatType.Screen)
            {
                base.PDFDocument.Add(new Phrase("Selvenixs", TableDataFontBold));
            }
        }

        /// <summary>
        /// Writes the current item's values onto the frame drawn by AddBackground: the account
        /// address block at the top left and the document number, date, order number and account
        /// number in the value column of the detail grid.
        /// </summary>
        private void AddHeader()
        {
            //iText methods to display our text
            PdfContentByte canvas = pdfWrite.DirectContent;
            //create column text object
            ColumnText ct = new ColumnText(canvas);
            List<string> invoiceAddress = new List<string>();
            // Lines are added only when not null or empty; unlike the ticket layouts,
            // whitespace-only values are kept. The heading and a blank line always come first.
            PDFBase.Address intAdds = _reportItems[CurrentRecord].InvoiceAddress;
            invoiceAddress.Add("Account Address:");
            invoiceAddress.Add("");
            if (!string.IsNullOrEmpty(intAdds.Name)) invoiceAddress.Add(intAdds.Name);
            if (!string.IsNullOrEmpty(intAdds.Address1)) invoiceAddress.Add(intAdds.Address1);
            if (!string.IsNullOrEmpty(intAdds.Address2)) invoiceAddress.Add(intAdds.Address2);
            if (!string.IsNullOrEmpty(intAdds.Address3)) invoiceAddress.Add(intAdds.Address3);
            if (!string.IsNullOrEmpty(intAdds.Address4)) invoiceAddress.Add(intAdds.Address4);
            if (!string.IsNullOrEmpty(intAdds.Address5)) invoiceAddress.Add(intAdds.Address5);
            if (!string.IsNullOrEmpty(intAdds.Postcode)) invoiceAddress.Add(intAdds.Postcode);
            // Joined with carriage returns and upper-cased, then laid out in a column from (40,
            // 550) to (400, 683).
            string invoiceAdd = string.Join("\r", invoiceAddress.ToArray());
            ct = new ColumnText(canvas);
            Phrase phrase = new Phrase(invoiceAdd.ToUpper(), TableDataFontLarger);
            ct.SetSimpleColumn(phrase, 40f, 550f, 400f, 683, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(canvas);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFont), 455f, 630f, 545f, 660, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(canvas);
            // The invoice date is printed as day-month-year with dashes, for example 05-03-2024
            // for the fifth of March.
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFont), 455f, 610f, 545f, 640, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(canvas);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].OrderNo.ToString().ToUpper(), TableDataFont), 455f, 590f, 545f, 620, 10, Element.ALIGN_RIGHT);
            ct.Go();


            ct = new ColumnText(canvas);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].AccountNo.ToString().ToUpper(), TableDataFont), 455f, 580f, 545f, 600, 10, Element.ALIGN_RIGHT);
            ct.Go();
        }

        /// <summary>
        /// Chooses the row layout for one page slice. A credit note uses the credit note rows
        /// whatever its invoice type; otherwise ContractAdvance and Arrears each have their own
        /// method, and Arrears items with ItemGroupType 'C' use the consolidated method. Other
        /// invoice types draw no rows.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            if (_reportItems[CurrentRecord].CreditNote == true)
            {
                AddCreditNoteRows(from, to);
            }
            else
            {
                PdfContentByte canvas = pdfWrite.DirectContent;

                switch (_reportItems[CurrentRecord].InvType)
                {
                    case PDFBase.InvoiceType.ContractAdvance:
                        AddContractAdvanceRows(from, to);
                        break;
                    case PDFBase.InvoiceType.Arrears:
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
        /// Draws the bottom of an invoice page: the site address inside the box from AddBackground,
        /// the totals table on the last page of an item only, the fixed payment terms text, and
        /// extraSettings.FooterMessage.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;
            List<string> deliveryAddress = new List<string>();
            PDFBase.Address dealAdds = _reportItems[CurrentRecord].DeliveryAddress;
            deliveryAddress.Add("Site Address:");
            deliveryAddress.Add(" ");
            if (!string.IsNullOrEmpty(dealAdds.Name)) deliveryAddress.Add(dealAdds.Name);
            if (!string.IsNullOrEmpty(dealAdds.Address1)) deliveryAddress.Add(dealAdds.Address1);
            if (!string.IsNullOrEmpty(dealAdds.Address2)) deliveryAddress.Add(dealAdds.Address2);
            if (!string.IsNullOrEmpty(dealAdds.Address3)) deliveryAddress.Add(dealAdds.Address3);
            if (!string.IsNullOrEmpty(dealAdds.Address4)) deliveryAddress.Add(dealAdds.Address4);
            if (!string.IsNullOrEmpty(dealAdds.Address5)) deliveryAddress.Add(dealAdds.Address5);
            if (!string.IsNullOrEmpty(dealAdds.Postcode)) deliveryAddress.Add(dealAdds.Postcode);
            string deliveryAddressText = string.Join("\r", deliveryAddress.ToArray());
            ColumnText ct = new ColumnText(canvas);
            Phrase phrase = new Phrase(deliveryAddressText.ToUpper(), TableDataFontLarger);
            // The site address is upper-cased and laid out between (35, 140) and (250, 225).
            ct.SetSimpleColumn(phrase, 35f, 140f, 250f, 225f, 10, Element.ALIGN_LEFT);
            ct.Go();
            if (includeFooterTotals)
            {
                // Two columns of 90 and 80 points with a fixed row height of 25, so the three rows
                // are 75 points tall. Written with their top at y 210, they end at y 135, level
                // with the bottom of the site address box.
                PdfPTable table = CreateTable(new float[2], 5f, 0.3f, "black");
                table.SetTotalWidth(new float[] { 90f, 80f });
                table.DefaultCell.FixedHeight = 25;
                table.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase("Nett", TableDataFontBold));
                // Nett, VAT and total are printed as the item supplies them, in the current
                // culture's currency format; nothing is summed here.
                table.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFont));
                table.AddCell(new Phrase("VAT @ 20%", TableDataFontBold));
                table.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), TableDataFont));
                table.AddCell(new Phrase("Document Total", TableDataFontBold));
                table.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total), TableDataFont));
                table.WriteSelectedRows(0, 3, 390f, 210f, canvas);
            }
            ct = new ColumnText(canvas);
            // Fixed payment terms text in a column from (25, 90) to (450, 115), above the footer
            // image drawn at the bottom of the page.
            Phrase phrase2 = new Phrase("PAYMENT TERMS: 30 DAYS NETT\nTERMS & CONDITIONS AVAILABLE ON WEB SITE @ WWW.SELVENIXCONTRACTORS.EXAMPLE", TableDataFontBold);
            ct.SetSimpleColumn(phrase2, 25f, 90f, 450f, 115, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct = new ColumnText(canvas);
            Phrase phrase3 = new Phrase(extraSettings.FooterMessage, TableDataFontBold);
            // The settings' footer message goes in the lower right, from (390, 90) to (570, 130).
            ct.SetSimpleColumn(phrase3, 390f, 90f, 570f, 130, 10, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Writes the rows from index 'from' up to but not including 'to' as an eight-column table
        /// with a header row. It uses the same layout as AddContractAdvanceRows,
        /// AddConsolidatedArrearsRows and AddArrearsRows, so a column change must be made in all
        /// four to keep pages consistent.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;
            Font font = TableDataFont;
            int num = 0;
            PdfPTable table = CreateTable(new float[8], 5f, 0f, "black");
            // The eight widths add up to 540 points; placed at x 30, the table runs to x 570, the
            // width of the ruled area above it.
            table.SetTotalWidth(new float[8]
            {
                55f,
                55f,
                65f,
                155f,
                65f,
                40f,
                55f,
                50f
            });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("Date", TableDataFontBold));
            table.AddCell(new Phrase("Ticket", TableDataFontBold));
            table.AddCell(new Phrase("Hauler Ref", TableDataFontBold));
            table.AddCell(new Phrase("Product", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("Unit", TableDataFontBold));
            table.AddCell(new Phrase("Qty", TableDataFontBold));
            table.AddCell(new Phrase("Price", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("Nett", TableDataFontBold));
            // Rows come from the item's Products list by index, so from and to must lie within its
            // count.
            for (int i = from; i < to; i++)
            {
                PDFInvoiceItem.Product product = _reportItems[CurrentRecord].Products[i];
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", product.Date), TableDataFont));
                table.AddCell(new Phrase(product.TicketNo, TableDataFont));
                table.AddCell(new Phrase(product.HaulierRef, TableDataFont));

                // The confirmed waste type description takes priority; the plain waste type
                // description is used only when the confirmed one is blank.
                string wasteType = !string.IsNullOrWhiteSpace(product.WasteTypeConfirmedDesc) ? product.WasteTypeConfirmedDesc : product.WasteTypeDesc;
                string productName = "";
                // For a product exchange with an original code, the name reads "code to original
                // (waste type)", for example "S8 to S6 (Mixed)"; otherwise "code (waste type)".
                // With no waste type at all, the product name is printed instead.
                if (product.IsProductExchange != null && product.IsProductExchange.Value && !String.IsNullOrEmpty(product.TempPEOriginalProductCode))
                {
                    productName = (!string.IsNullOrWhiteSpace(wasteType))
                        ? string.Format("{0} to {1} ({2})", product.ProductCode,
                            product.TempPEOriginalProductCode, wasteType)
                        : product.ProductName;
                }
                else
                {
                    productName = (!string.IsNullOrWhiteSpace(wasteType))
                        ? string.Format("{0} ({1})", product.ProductCode, wasteType)
                        : product.ProductName;
                }

                table.AddCell(new Phrase(productName, TableDataFont));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(product.Unit, TableDataFont));
                table.AddCell(new Phrase(product.Qty.ToString(), TableDataFont));
                table.AddCell(new Phrase(product.UnitPrice.ToString(), TableDataFont));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(string.Format("{0:C}", product.Net), TableDataFont));
            }
            // The row count is the header plus the data rows; for the slice 18 to 36 this writes
            // rows 0 to 18, that is, the header and 18 data rows. The table's top edge is placed
            // at y 570.
            table.WriteSelectedRows(0, to - from + 1 + num, 30f, 570f, canvas);
        }

        /// <summary>
        /// Row table for contract advance invoices, with the same columns, product naming and
        /// placement as the credit note rows.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;
            Font font = TableDataFont;
            int num = 0;
            PdfPTable table = CreateTable(new float[8], 5f, 0f, "black");
            table.SetTotalWidth(new float[8]
            {
                55f,
                55f,
                65f,
                155f,
                65f,
                40f,
                55f,
                50f
            });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("Date", TableDataFontBold));
            table.AddCell(new Phrase("Ticket", TableDataFontBold));
            table.AddCell(new Phrase("Hauler Ref", TableDataFontBold));
            table.AddCell(new Phrase("Product", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("Unit", TableDataFontBold));
            table.AddCell(new Phrase("Qty", TableDataFontBold));
            table.AddCell(new Phrase("Price", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("Nett", TableDataFontBold));
            for (int i = from; i < to; i++)
            {
                PDFInvoiceItem.Product product = _reportItems[CurrentRecord].Products[i];
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", product.Date), TableDataFont));
                table.AddCell(new Phrase(product.TicketNo, TableDataFont));
                table.AddCell(new Phrase(product.HaulierRef, TableDataFont));


                string wasteType = !string.IsNullOrWhiteSpace(product.WasteTypeConfirmedDesc) ? product.WasteTypeConfirmedDesc : product.WasteTypeDesc;

                string productName = "";
                if (product.IsProductExchange != null && product.IsProductExchange.Value && !string.IsNullOrEmpty(product.TempPEOriginalProductCode))
                {
                    productName = (!string.IsNullOrWhiteSpace(wasteType))
                        ? string.Format("{0} to {1} ({2})", product.ProductCode,
                            product.TempPEOriginalProductCode, wasteType)
                        : product.ProductName;
                }
                else
                {
                    productName = (!string.IsNullOrWhiteSpace(wasteType))
                        ? string.Format("{0} ({1})", product.ProductCode, wasteType)
                        : product.ProductName;
                }

                table.AddCell(new Phrase(productName, TableDataFont));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(product.Unit, TableDataFont));
                table.AddCell(new Phrase(product.Qty.ToString(), TableDataFont));
                table.AddCell(new Phrase(product.UnitPrice.ToString(), TableDataFont));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(string.Format("{0:C}", product.Net), TableDataFont));
            }
            // Header plus to − from data rows, written with the top edge at y 570, as in the other
            // three row methods.
            table.WriteSelectedRows(0, to - from + 1 + num, 30f, 570f, canvas);
        }

        /// <summary>
        /// Row table for consolidated arrears items (ItemGroupType 'C'). Its layout matches the
        /// other row methods; the consolidated look comes from the overrides set in
        /// GenerateReportData.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;
            Font font = TableDataFont;
            int num = 0;
            PdfPTable table = CreateTable(new float[8], 5f, 0f, "black");
            table.SetTotalWidth(new float[8]
            {
                55f,
                55f,
                65f,
                155f,
                65f,
                40f,
                55f,
                50f
            });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("Date", TableDataFontBold));
            table.AddCell(new Phrase("Ticket", TableDataFontBold));
            table.AddCell(new Phrase("Hauler Ref", TableDataFontBold));
            table.AddCell(new Phrase("Product", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("Unit", TableDataFontBold));
            table.AddCell(new Phrase("Qty", TableDataFontBold));
            table.AddCell(new Phrase("Price", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("Nett", TableDataFontBold));
            for (int i = from; i < to; i++)
            {
                PDFInvoiceItem.Product product = _reportItems[CurrentRecord].Products[i];
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", product.Date), TableDataFont));
                table.AddCell(new Phrase(product.TicketNo, TableDataFont));
                table.AddCell(new Phrase(product.HaulierRef, TableDataFont));

                string wasteType = !string.IsNullOrWhiteSpace(product.WasteTypeConfirmedDesc) ? product.WasteTypeConfirmedDesc : product.WasteTypeDesc;

                string productName="";
                if (product.IsProductExchange != null && product.IsProductExchange.Value && !String.IsNullOrEmpty(product.TempPEOriginalProductCode))
                {
                    productName = (!string.IsNullOrWhiteSpace(wasteType))
                        ? string.Format("{0} to {1} ({2})", product.ProductCode,
                            product.TempPEOriginalProductCode, wasteType)
                        : product.ProductName;
                }
                else
                {
                    productName = (!string.IsNullOrWhiteSpace(wasteType))
                        ? string.Format("{0} ({1})", product.ProductCode, wasteType)
                        : product.ProductName;
                }



                table.AddCell(new Phrase(productName, TableDataFont));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(product.Unit, TableDataFont));
                table.AddCell(new Phrase(product.Qty.ToString(), TableDataFont));
                table.AddCell(new Phrase(product.UnitPrice.ToString(), TableDataFont));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(string.Format("{0:C}", product.Net), TableDataFont));
            }
            table.WriteSelectedRows(0, to - from + 1 + num, 30f, 570f, canvas);
        }

        /// <summary>
        /// Row table for ordinary arrears invoices, with the same eight columns, naming rules and
        /// placement as the other row methods.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;
            int num = 0;
            PdfPTable table = CreateTable(new float[8], 5f, 0f, "black");
            table.SetTotalWidth(new float[8]
            {
                55f,
                55f,
                65f,
                155f,
                65f,
                40f,
                55f,
                50f
            });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("Date", TableDataFontBold));
            table.AddCell(new Phrase("Ticket", TableDataFontBold));
            table.AddCell(new Phrase("Hauler Ref", TableDataFontBold));
            table.AddCell(new Phrase("Product", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("Unit", TableDataFontBold));
            table.AddCell(new Phrase("Qty", TableDataFontBold));
            table.AddCell(new Phrase("Price", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("Nett", TableDataFontBold));
            for (int i = from; i < to; i++)
            {
                PDFInvoiceItem.Product product = _reportItems[CurrentRecord].Products[i];
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", product.Date), TableDataFont));
                table.AddCell(new Phrase(product.TicketNo, TableDataFont));
                table.AddCell(new Phrase(product.HaulierRef, TableDataFont));


                string wasteType = !string.IsNullOrWhiteSpace(product.WasteTypeConfirmedDesc) ? product.WasteTypeConfirmedDesc : product.WasteTypeDesc;
                string productName="";
                if (product.IsProductExchange != null && product.IsProductExchange.Value && !string.IsNullOrEmpty(product.TempPEOriginalProductCode))
                {
                    productName = (!string.IsNullOrWhiteSpace(wasteType))
                        ? string.Format("{0} to {1} ({2})", product.ProductCode,
                            product.TempPEOriginalProductCode, wasteType)
                        : product.ProductName;
                }
                else
                {
                    productName = (!string.IsNullOrWhiteSpace(wasteType))
                        ? string.Format("{0} ({1})", product.ProductCode, wasteType)
                        : product.ProductName;
                }

                table.AddCell(new Phrase(productName, TableDataFont));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(product.Unit, TableDataFont));
                table.AddCell(new Phrase(product.Qty.ToString(), TableDataFont));
                table.AddCell(new Phrase(product.UnitPrice.ToString(), TableDataFont));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(string.Format("{0:C}", product.Net), TableDataFont));
            }
            table.WriteSelectedRows(0, to - from + 1 + num, 30f, 570f, canvas);
        }

        /// <summary>
        /// Page event handler attached by both constructors; both overrides have empty bodies, so
        /// page starts and ends trigger no drawing.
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
    }
}
