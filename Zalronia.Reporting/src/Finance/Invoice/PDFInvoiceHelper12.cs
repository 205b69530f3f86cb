/*
 * Renders a batch of invoice and credit-note records into one A4 PDF held in a memory stream.
 * GeneratePDF stores the inputs, opens the document, lets GenerateReportData walk every record,
 * then closes and rewinds the stream. For each record the loop draws a fixed page frame at
 * absolute coordinates, then the customer header and message boxes, then the product rows in
 * page-sized chunks, and puts the totals on the last chunk only. Every drawing method reads the
 * current record through the thread-static CurrentRecord index, so they only work while that loop
 * runs. When the shared AttachTickets flag is set, ticket image pages can follow each record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

using iTextSharp.text;
using iTextSharp.text.pdf;

using FenbeNia;
using FenbeNia.Transactions;
using static FenbeNia.WeighbridgeHelper;
using Font = iTextSharp.text.Font;

namespace Zalronia.Reporting.Finance.Invoice
{

    /// <summary>
    /// Builds on PDFInvoiceBase and PDFBase for PDFDocument, DocumentMemoryStream, _reportItems,
    /// CreateTable and the shared report settings. An instance holds one writer bound to one memory
    /// stream, so it produces a single document: GeneratePDF opens and closes PDFDocument, which
    /// leaves nothing to reuse for a second call.
    /// </summary>
    public class PDFInvoiceHelper12 : PDFInvoiceBase
    {
        /// <summary>
        /// ShowHeader and ShowFooter are shared across all instances. Sender and CurrentRecord are
        /// kept per thread, so two documents generated at once on separate threads keep their own.
        /// </summary>
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// Set by GeneratePDF and read later by GenerateReportData and AddBackground. Because it is
        /// thread-static, the whole GeneratePDF call has to run on one thread, or the drawing code
        /// reads another thread's sender or null.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Instance copy of the settings passed to GeneratePDF. GenerateReportData overwrites
        /// AddressPosition and ContractServicesHeaderMessage on this same object for consolidated
        /// arrears records. Because the object is shared, the caller sees the last record's values
        /// after GeneratePDF returns.
        /// </summary>
        PDFInvoiceBase.ExtraSettings extraSettings;
        [ThreadStatic]
        public static int CurrentRecord;

        /// <summary>
        /// Writer created in the constructors and bound to PDFDocument and DocumentMemoryStream.
        /// All absolute drawing goes through its DirectContent layer, which is positioned in points
        /// from the bottom-left corner of the page and ignores the document margins.
        /// </summary>
        public PdfWriter pdfWrite;
        /// <summary>
        /// Loaded once per GenerateReportData call from Sender.ImgHeaderUrl. AddBackground
        /// re-positions and draws the same image object on every page, and leaves it out when it is
        /// null.
        /// </summary>
        private iTextSharp.text.Image hi;
        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);

        /// <summary>
        /// Row fonts sized relative to PDFBase.TableContentFontSize: normal and bold are one point
        /// smaller than it, and the larger font is one point bigger. Most table cells and the
        /// header values on the page use these three fonts.
        /// </summary>
        private iTextSharp.text.Font TableDataFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1,
            iTextSharp.text.BaseColor.BLACK);
        private iTextSharp.text.Font TableDataFontBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1, iTextSharp.text.Font.BOLD,
            iTextSharp.text.BaseColor.BLACK);
        private iTextSharp.text.Font TableDataFontLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1,
            iTextSharp.text.BaseColor.BLACK);

        #region Constructors 
        /// <summary>
        /// The margins only affect content added through PDFDocument.Add, such as ticket tables and
        /// blank phrases. The invoice frame and rows are written at fixed coordinates and do not
        /// move when the margins change.
        /// </summary>
        public PDFInvoiceHelper12(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // create a new PDF document
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            // create a memory stream to hold our document temporarily
            DocumentMemoryStream = new MemoryStream();
            // GetInstance ties the writer to the document, so everything written to PDFDocument
            // from here on ends up in DocumentMemoryStream. It must run before PDFDocument.Open.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
        }

        /// <summary>
        /// Same setup as the four-argument constructor, plus control over whether closing the
        /// document also closes the memory stream.
        /// </summary>
        public PDFInvoiceHelper12(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // create a new PDF document
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            // create a memory stream to hold our document temporarily
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The flag goes straight to CloseStream. Passing false keeps DocumentMemoryStream open
            // after PDFDocument.Close, so GeneratePDF can rewind it and the caller can read it as
            // a stream.
            pdfWrite.CloseStream = closeWriterOpen;

        }

        #endregion

        #region Public method
        /// <summary>
        /// Entry point. It stores the title, records, sender and settings, then opens, fills and
        /// closes the document in that order: Close is what makes the writer finish the PDF bytes
        /// in the stream. It returns the same DocumentMemoryStream the constructor created, not a
        /// copy.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceBase.PDFInvoiceItem> reportItems, CompanyInformation sender, PDFInvoiceBase.ExtraSettings _extraSettings,
            FormatType format)
        {
            // firstly, set all variables that we need to draw our PDF
            PDFBase.ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            // Fixed to Email on every call. The page loop relies on this to redraw the background
            // on follow-on pages, and AddTicketGenericHeader only writes when the format is
            // Normal.
            PDFBase.PageFormatType = PDFBase.FormatType.Email;
            this.extraSettings = _extraSettings;
            // open our document for writing
            PDFDocument.Open();
            // generate the page content (repeats for number of pages)
            GenerateReportData();
            // close the document
            PDFDocument.Close();

            // attempt to reset the memory stream to 0 to read the documents contents
            try
            {
                // If the writer closed the stream (CloseStream left true), setting Position throws
                // and the catch ignores it. The closed stream is still returned, and then only
                // ToArray and GetBuffer can read its contents.
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            // return the stream holding our document
            return DocumentMemoryStream;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Main loop over the records. Each record starts on its own page, its products are split
        /// into chunks that fit the fixed table area, and the page frame, header and message boxes
        /// are drawn again for every chunk. The loop ends each record with a page break, then adds
        /// ticket image pages when AttachTickets is set.
        /// </summary>
        private void GenerateReportData()
        {
            // Needs Sender, so GeneratePDF must set it before this runs on the same thread.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);

            // Captures the caller's values once, before the loop, so the per-record reset below
            // can undo the consolidated-arrears overrides.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            // CurrentRecord is static per thread, so it is shared by every instance on the thread.
            // Every Add* and row method reads _reportItems[CurrentRecord], so they may only run
            // inside this loop. The loop uses != against Count, so an empty list writes no invoice
            // pages.
            for (CurrentRecord = 0; CurrentRecord != _reportItems.Count; CurrentRecord++)
            {
                // This overwrites fields on the shared extraSettings object, so the original
                // values are put back at the start of each record.
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                // Only consolidated arrears records get the address forced to the left and a
                // header message naming the site. Every other record uses the caller's values
                // restored above.
                if (_reportItems[CurrentRecord].ItemGroupType == PDFBase.ArrearsGroupType.Consolidated &&
                _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = PDFBase.AddressPosition.Left;

                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }

                // The first page of each record gets the frame, the customer header and the
                // message boxes before any rows. Later pages of the same record repeat these three
                // calls inside the chunk loop.
                AddBackground();
                AddHeader();
                AddMessageBoxes();

                // Rows per page start at 5. A non-credit ContractAdvance record loses 2, and a
                // record with an InvoiceRunMessage loses 2 more. For example a ContractAdvance
                // invoice with a run message gets 5 - 2 - 2 = 1 row per page. The value never
                // drops below 1, so the chunk loop always moves forward.
                int productChunkSize = 5;
                if (_reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && !_reportItems[CurrentRecord].CreditNote)
                {
                    productChunkSize = productChunkSize - 2;
                }
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    productChunkSize = productChunkSize - 2;
                }

                //--put items in order by collectionaddress and then ticket number
                _reportItems[CurrentRecord].Products = _reportItems[CurrentRecord].Products
                    .OrderBy(p => p.CollectionAddressName)
                    .ThenBy(p => p.CollectionAddress1)
                    .ThenBy(p => p.TicketNo).ToList();

                // The products were sorted just above by collection name, then first address line,
                // then ticket number, so the row methods can print one address heading per run of
                // equal addresses. When every product fits in one chunk, this single page also
                // carries the totals.
                if (_reportItems[CurrentRecord].Products.Count <= productChunkSize)
                {
                    AddDataRows(0, _reportItems[CurrentRecord].Products.Count);
                    AddFooter(true);
                }
                else
                {
                    // Walks the products in steps of rowsPerPage. For 12 products and 5 rows per
                    // page the chunks are 0-5, 5-10 and 10-12, and only the last one gets totals.
                    // With exactly 10 products the second chunk 5-10 is already the last and gets
                    // the totals.
                    int rowsPerPage = productChunkSize;
                    int stepCounter1 = 0;
                    bool addFooterSummary = false;
                    for (; stepCounter1 < _reportItems[CurrentRecord].Products.Count; stepCounter1 += rowsPerPage)
                    {
                        int localCount = stepCounter1 + rowsPerPage;
                        // The last chunk is the one whose end would reach or pass Count. Its end
                        // is clamped to Count, and it switches the footer to show totals.
                        if (!(stepCounter1 + rowsPerPage < _reportItems[CurrentRecord].Products.Count))
                        {
                            localCount = _reportItems[CurrentRecord].Products.Count;
                            addFooterSummary = true;
                        }
                        // Every chunk after the first starts a new page, which needs its own
                        // frame, header and message boxes because all of them are drawn at
                        // absolute positions on the page.
                        if (stepCounter1 > 0)
                        {
                            // While moving to the next page, make sure to add an appropriate background (if there is one) so that PDF pages look consistent
                            // Plus make sure to add report header, messages and footers !!
                            PDFDocument.NewPage();

                            // GeneratePDF has just set the format to Email, so in that path this
                            // is true. The first page of a record draws its background without
                            // checking.
                            if (PDFBase.PageFormatType == FormatType.Email)
                                AddBackground();

                            AddHeader();
                            AddMessageBoxes();
                        }
                        // Draws rows from index stepCounter1 up to, but not including, localCount.
                        // The row methods also start a fresh address heading at the top of each
                        // chunk.
                        AddDataRows(stepCounter1, localCount);
                        // Non-final pages call AddFooter(false), which draws nothing. The totals
                        // box on those pages stays empty, and the amounts appear only on the last
                        // page of the record.
                        if (addFooterSummary)
                        {
                            AddFooter(true);
                        }
                        else
                        {
                            AddFooter(false);
                        }
                    }
                }

                // Ends the record's last page so the next record, or its tickets, starts on a
                // fresh page.
                PDFDocument.NewPage();


                // AttachTickets belongs to the shared PDFBase settings and is not set by this
                // class. Ticket pages follow the record they belong to, before the next record's
                // pages start.
                if (PDFBase.AttachTickets)
                {
                    AddTickets();
                }
            }
        }

        /// <summary>
        /// Draws the fixed invoice frame on the current page: logo, sender block, document-type
        /// title, labels for the header fields, column headings, the boxes and dividers, and the
        /// footer texts. Coordinates are PDF points from the bottom-left of an A4 page, 595 wide
        /// and 842 high. It also reads the current record, only to choose between INVOICE and
        /// CREDIT NOTE.
        /// </summary>
        private void AddBackground()
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            if (hi != null)
            {
                // Places the logo with its bottom-left corner at (20, 695) and scales it to fit
                // 165 by 200 points, keeping its proportions. So it sits above the address box
                // that tops out at y 675.
                hi.SetAbsolutePosition(20, 695);
                hi.ScaleToFit(165, 200);
                cb.AddImage(hi);
            }

            ColumnText ct = new ColumnText(cb);
            // The sender block takes every line from Sender except the accounts telephone line,
            // which is fixed text. The leading spaces step each line further right. Missing Sender
            // values are concatenated as empty text.
            Phrase test = new Phrase("  " + Sender.Name + "\n    " + Sender.Address1 + "\n     " + Sender.Address2 + "\n      " + Sender.Address3 + " " + Sender.Postcode +
                "\r\n\r\n      Sales: " + Sender.Telephone + "\n     Accounts: 01632 960002\n    Fax: " + Sender.Fax + "\r\n\r\n  Email: " + Sender.Email + "\nWeb Site: " + Sender.Website,
                FontFactory.GetFont("Helvetica", 10, BaseColor.BLACK));
            // Each ColumnText box takes a phrase, a rectangle given as lower-left x and y and
            // upper-right x and y, a leading and an alignment. Go is called once, so any text that
            // does not fit in the rectangle is left unwritten.
            ct.SetSimpleColumn(test, 185, 660, 350, 810, 9, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // Credit notes get the red title and invoices the black one. The string comparison
            // below only re-tests the CreditNote flag.
            string creditString = (_reportItems[CurrentRecord].CreditNote) ? "CREDIT NOTE" : "INVOICE";
            Phrase test2;
            if (creditString == "CREDIT NOTE")
            {
                test2 = new Phrase(creditString, FontFactory.GetFont("Helvetica", 14, Font.BOLD, BaseColor.RED));
            }
            else
            {
                test2 = new Phrase(creditString, FontFactory.GetFont("Helvetica", 14, Font.BOLD, BaseColor.BLACK));
            }
            ct.SetSimpleColumn(test2, 370, 760, 570, 775, 12, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // The labels are right-aligned to x 440, inside the invoice data box whose separator
            // is at x 450. AddHeader writes the matching values from x 460 to the right, on the
            // same y bands.
            Phrase test3 = new Phrase("Tax/Invoice Date", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
            ct.SetSimpleColumn(test3, 340, 630, 440, 645, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            test3 = new Phrase("Order Number", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
            ct.SetSimpleColumn(test3, 340, 610, 440, 625, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            test3 = new Phrase("Account Reference", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
            ct.SetSimpleColumn(test3, 340, 575, 440, 605, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            // A fixed notice line placed just below the customer and invoice data boxes, which end
            // at y 585.
            test3 = new Phrase("Any queries must be notified in writing within 7 days from date of invoice to accounts@company.example",
                FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(test3, 20, 565, 500, 575, 10, Element.ALIGN_LEFT);
            ct.Go();

            // The thin black stroke settings are saved and restored around the path drawing, so
            // they do not carry over to later content on the same direct content layer.
            cb.SaveState();
            cb.SetLineWidth(0.3f);
            cb.SetColorStroke(BaseColor.BLACK);

            ct = new ColumnText(cb);
            // The heading x ranges line up with the row tables, which are written from x 30. For
            // the credit-note widths 320, 50, 55, 60 and 50, the columns run 30-350, 350-400,
            // 400-455, 455-515 and 515-565, under Details, Quantity, VAT Rate, Net Amount and VAT.
            Phrase aphrase = new Phrase("Details", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
            ct.SetSimpleColumn(aphrase, 35, 540, 400, 550, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            aphrase = new Phrase("VAT Rate", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
            ct.SetSimpleColumn(aphrase, 410, 540, 460, 550, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            aphrase = new Phrase("Net Amount", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
            ct.SetSimpleColumn(aphrase, 470, 540, 515, 550, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            aphrase = new Phrase("VAT", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
            ct.SetSimpleColumn(aphrase, 510, 540, 565, 550, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            aphrase = new Phrase("Quantity", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
            ct.SetSimpleColumn(aphrase, 330, 540, 400, 550, 10, Element.ALIGN_RIGHT);
            ct.Go();

            // Customer Address Text Box
            cb.MoveTo(20, 585);
            cb.LineTo(300, 585);
            cb.LineTo(300, 675);
            cb.LineTo(20, 675);
            cb.LineTo(20, 585);

            // Invoice Data Text Box
            cb.MoveTo(360, 585);
            cb.LineTo(575, 585);
            cb.LineTo(575, 675);
            cb.LineTo(360, 675);
            cb.LineTo(360, 585);

            // Invoice Data Text Box Separator
            cb.MoveTo(450, 585);
            cb.LineTo(450, 675);


            // Main Columns Table Borders
            cb.MoveTo(20, 190);
            // The main table box spans y 190 to 555. The row tables are written from y 530
            // downward, so the chunk sizes in GenerateReportData have to keep rows above the
            // bottom edge at y 190.
            cb.LineTo(575, 190);
            cb.LineTo(575, 555);
            cb.LineTo(20, 555);
            cb.LineTo(20, 190);

            // Table Header Divider
            cb.MoveTo(20, 530);
            // Divides the column headings, at y 540-550, from the rows, which the row methods
            // start at y 530.
            cb.LineTo(575, 530);



            // Total Section Stuff

            // Total Section Border
            cb.MoveTo(390, 175);
            // The totals box runs from y 175 down to 45. The dividers at 145, 122, 99 and 75
            // roughly match the five 25-point rows that AddFooter writes from y 170.
            cb.LineTo(575, 175);
            cb.LineTo(575, 45);
            cb.LineTo(390, 45);
            cb.LineTo(390, 175);

            // Total Divider1
            cb.MoveTo(390, 145);
            cb.LineTo(575, 145);

            // Total Divider2
            cb.MoveTo(390, 122);
            cb.LineTo(575, 122);

            // Total Divider3
            cb.MoveTo(390, 99);
            cb.LineTo(575, 99);

            // Total Divider4
            cb.MoveTo(390, 75);
            cb.LineTo(575, 75);


            // Footer Message Text Box
            cb.MoveTo(20, 45);
            cb.LineTo(315, 45);
            cb.LineTo(315, 175);
            cb.LineTo(20, 175);
            cb.LineTo(20, 45);

            // All the rectangles and lines above are built as one path and drawn by this single
            // stroke. A segment added after it would not appear until it is stroked.
            cb.Stroke();

            cb.RestoreState();

            //Footer portal message
            ct = new ColumnText(cb);
            // Sits inside the footer message box, which spans x 20-315 and y 45-175.
            // AddMessageBoxes writes its tables from the top of the same box.
            Phrase footerPhrasePortal = new Phrase(
                string.Format("For copy tickets and/or invoices please go to our portal at {0}.",
                Sender.Website),
                FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(footerPhrasePortal, 25, 60, 300, 70, 10, Element.ALIGN_LEFT);
            ct.Go();

            //Footer payment message
            ct = new ColumnText(cb);
            Phrase footerPhrasePayment = new Phrase("Payments strictly within 30 days net monthly.",
                FontFactory.GetFont("Helvetica", 7, Font.BOLD,
                BaseColor.BLACK));
            ct.SetSimpleColumn(footerPhrasePayment, 25, 50, 250, 60, 10, Element.ALIGN_LEFT);
            ct.Go();

            //Footer banking details message
            ct = new ColumnText(cb);
            // The caller-supplied footer text goes below every box, at y 10-35, across nearly the
            // whole page width.
            Phrase footerPhrase = new Phrase(extraSettings.FooterMessage, FontFactory.GetFont("Helvetica", 7, BaseColor.BLACK));
            ct.SetSimpleColumn(footerPhrase, 20, 10, 580, 35, 10, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Fills the footer message box for the current record. A non-credit ContractAdvance record
        /// gets a services-and-period table, and any other record gets the header message alone,
        /// when there is one. A separate box follows for the invoice run message. All of them are
        /// written with their top-left corner at (25, 175).
        /// </summary>
        private void AddMessageBoxes()
        {
            if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.ContractAdvance && !_reportItems[CurrentRecord].CreditNote)
            {
                PdfContentByte cb = pdfWrite.DirectContent;

                // A one-column outer table 290 points wide wraps the two-column detail table. The
                // inner columns are 100 and 190 points, labels then values.
                PdfPTable topTable = PDFBase.CreateTable(new float[1], 5, 0, "none");
                topTable.SetTotalWidth(new float[] { 290 });
                PdfPCell headerBox = new PdfPCell();
                headerBox.BorderWidth = 0;
                PdfPTable headerTable = PDFBase.CreateTable(new float[2], 3, 0, "none");
                headerTable.SetTotalWidth(new float[] { 100, 190 });
                headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                headerTable.AddCell(new Phrase("Charges for services to:", TableDataFontBold));
                headerTable.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, TableDataFont));
                headerTable.AddCell(new Phrase("For the period from:", TableDataFontBold));
                // Dates use the current culture's short date pattern, so the period text changes
                // with the culture of the thread running the report.
                headerTable.AddCell(
                    new Phrase(String.Format("{0} to {1}",
                    _reportItems[CurrentRecord].FromDate.ToShortDateString(),
                    _reportItems[CurrentRecord].ToDate.ToShortDateString()),
                    TableDataFont));

                // For consolidated arrears records GenerateReportData puts the site name in this
                // message. The cell spans both columns so it forms a full row under the period
                // line.
                if (!String.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPCell needsColumnSpan = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage,
                        FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.GREEN)));
                    needsColumnSpan.Colspan = 2;
                    headerTable.AddCell(needsColumnSpan);
                }

                headerBox.AddElement(headerTable);
                topTable.AddCell(headerBox);

                // Writes rows from 0 up to, but not including, 3. The outer table holds a single
                // row, so the whole box is drawn. WriteSelectedRows places the table on the page
                // directly, outside the document's flowing text.
                topTable.WriteSelectedRows(0, 3, 25f, 175.0f, cb);
            }
            else if (!String.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                //Non recurring messages in the same box
                PdfContentByte cb = pdfWrite.DirectContent;

                // Records other than non-credit ContractAdvance show only the header message, in a
                // borderless cell padded 5 points.
                PdfPTable topTable = PDFBase.CreateTable(new float[1], 5, 0, "none");
                topTable.SetTotalWidth(new float[] { 290 });
                PdfPCell headerBox = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, TableDataFont));
                headerBox.BorderWidth = 0;
                headerBox.Padding = 5;
                topTable.AddCell(headerBox);
                topTable.WriteSelectedRows(0, 3, 25f, 175.0f, cb);
            }

            // The run message box uses the same anchor as the boxes above. It is drawn after them
            // on the same page, and GenerateReportData reserves two fewer rows per page when it is
            // present.
            if (!String.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                //Non recurring messages in the same box
                PdfContentByte cb = pdfWrite.DirectContent;

                PdfPTable topTable = PDFBase.CreateTable(new float[1], 5, 0, "none");
                topTable.SetTotalWidth(new float[] { 290 });
                PdfPCell headerBox = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, TableDataFont));
                headerBox.BorderWidth = 0;
                headerBox.Padding = 5;
                topTable.AddCell(headerBox);
                topTable.WriteSelectedRows(0, 3, 25f, 175.0f, cb);
            }

            // Adds a single blank phrase to the document's flowing content each time this runs,
            // that is once per page of the record.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Writes the customer's invoice address and the header values on the right: document
        /// numbers, invoice date, order number and account number. The values sit next to the
        /// labels AddBackground draws. Positions are absolute, so the method runs once per page.
        /// </summary>
        private void AddHeader()
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            ColumnText ct = new ColumnText(cb);
            List<string> address = new List<string>();
            PDFBase.Address sourceAddress = _reportItems[CurrentRecord].InvoiceAddress;
            if (!String.IsNullOrEmpty(sourceAddress.Name)) address.Add(sourceAddress.Name);
            if (!String.IsNullOrEmpty(sourceAddress.Address1)) address.Add(sourceAddress.Address1);
            if (!String.IsNullOrEmpty(sourceAddress.Address2)) address.Add(sourceAddress.Address2);
            if (!String.IsNullOrEmpty(sourceAddress.Address3)) address.Add(sourceAddress.Address3);
            if (!String.IsNullOrEmpty(sourceAddress.Address4)) address.Add(sourceAddress.Address4);
            if (!String.IsNullOrEmpty(sourceAddress.Address5)) address.Add(sourceAddress.Address5);
            if (!String.IsNullOrEmpty(sourceAddress.Postcode)) address.Add(sourceAddress.Postcode);

            // Empty address parts are skipped before joining, so blank lines never appear. The
            // parts are joined with a bare carriage return, which iText treats as a line break in
            // the address column.
            string outputAddress = String.Join("\r", address.ToArray());

            ct = new ColumnText(cb);
            Phrase custAddress = new Phrase(outputAddress, TableContentFontLarger);
            ct.SetSimpleColumn(custAddress, 60, 575, 400, 665, 10, Element.ALIGN_LEFT);
            ct.Go();

            // A credit note shows two numbers. The credit number is the record's own InvoiceId,
            // and the invoice number is CreditingDocumentId, the document being credited. Both are
            // squeezed into 10-point bands so they fit where an invoice has one 15-point band.
            if (_reportItems[CurrentRecord].CreditNote)
            {
                ct = new ColumnText(cb);
                Phrase invoiceNumberText = new Phrase("Credit Number", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
                ct.SetSimpleColumn(invoiceNumberText, 340, 660, 440, 670, 10, Element.ALIGN_RIGHT);
                ct.Go();

                ct = new ColumnText(cb);
                ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger), 465, 660, 590, 670, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(cb);
                invoiceNumberText = new Phrase("Invoice Number", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
                ct.SetSimpleColumn(invoiceNumberText, 340, 650, 440, 660, 10, Element.ALIGN_RIGHT);
                ct.Go();

                ct = new ColumnText(cb);
                ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].CreditingDocumentId, TableDataFontLarger), 465, 650, 590, 660, 10, Element.ALIGN_LEFT);
                ct.Go();
            }
            else
            {
                ct = new ColumnText(cb);
                Phrase invoiceNumberText = new Phrase("Invoice Number", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
                ct.SetSimpleColumn(invoiceNumberText, 340, 650, 440, 665, 10, Element.ALIGN_RIGHT);
                ct.Go();

                ct = new ColumnText(cb);
                // The check covers every record in the batch, not only the current one. If any
                // record has a DepositReturn product, every non-credit invoice in the document
                // gets the "C" prefix on its number.
                if (_reportItems.Any(b => b.Products.Any(c => c.EventTypeId == (int)Zalronia.Core.Transaction.EventType.DepositReturn)))
                {
                    ct.SetSimpleColumn(new Phrase("C" + _reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger), 465, 650, 590, 665, 10, Element.ALIGN_LEFT);
                }
                else
                {

                    ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger), 465, 650, 590, 665, 10, Element.ALIGN_LEFT);
                }
                ct.Go();
            }

            ct = new ColumnText(cb);
            // The date is always day-month-year with dashes, whatever the culture. Order and
            // account numbers use their own ToString output.
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFontLarger), 460, 630, 590, 645, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].OrderNo.ToString(), TableDataFontLarger), 460, 610, 590, 625, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].AccountNo.ToString(), TableDataFontLarger), 460, 575, 590, 605, 10, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Picks the row layout for the current record. Credit notes always use the credit layout,
        /// whatever their InvType. Invoices use ContractAdvance or Arrears layouts, and arrears
        /// split again into consolidated and standard. Some layouts also draw a one-letter marker
        /// just left of the invoice number, once per page.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            if (_reportItems[CurrentRecord].CreditNote)
            {
                AddCreditNoteRows(from, to);
            }
            else
            {
                PdfContentByte cb = pdfWrite.DirectContent;

                // The switch has no default branch, so an invoice type other than ContractAdvance
                // or Arrears gets no rows, only the frame and totals.
                switch (_reportItems[CurrentRecord].InvType)
                {
                    case PDFBase.InvoiceType.ContractAdvance:
                        AddContractAdvanceRows(from, to);
                        // The "C" goes in the 5-point gap at x 460-465, directly before the
                        // invoice number that AddHeader writes from x 465. It shows as a prefix on
                        // every page of a ContractAdvance invoice.
                        ColumnText ct3 = new ColumnText(cb);
                        Phrase c2 = new Phrase("C", TableDataFontLarger);
                        ct3.SetSimpleColumn(c2, 460, 650, 465, 665, 10, Element.ALIGN_LEFT);
                        ct3.Go();
                        break;

                    case PDFBase.InvoiceType.Arrears:

                        if (_reportItems[CurrentRecord].ItemGroupType == PDFBase.ArrearsGroupType.Consolidated)
                        {
                            AddConsolidatedArrearsRows(from, to);
                        }
                        else
                        {
                            AddArrearsRows(from, to);
                            ColumnText ct1 = new ColumnText(cb);
                            // The "T" prefix is drawn only when none of the record's products is a
                            // waiting, deposit return or skip hire event. One such product
                            // anywhere in the record removes the prefix from every page.
                            if (!_reportItems[CurrentRecord].Products.Where(a => a.EventTypeId == (int)Zalronia.Core.Transaction.EventType.Waiting ||
                                a.EventTypeId == (int)Zalronia.Core.Transaction.EventType.Waiting2 ||
                                a.EventTypeId == (int)Zalronia.Core.Transaction.EventType.Waiting3 ||
                                a.EventTypeId == (int)Zalronia.Core.Transaction.EventType.DepositReturn ||
                                a.EventTypeId == (int)Zalronia.Core.Transaction.EventType.SkipHire)
        .Any())
                            {
                                Phrase t = new Phrase("T", TableDataFontLarger);
                                ct1.SetSimpleColumn(t, 460, 650, 465, 665, 10, Element.ALIGN_LEFT);
                                ct1.Go();
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Records without ticket details add no ticket pages.
        /// </summary>
        private void AddTickets()
        {
            if (_reportItems[CurrentRecord].TicketDetails != null)
                GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// For each ticket that has images, adds a captioned table holding its pictures, then
        /// starts a new page. Tickets with a null or empty image list add nothing, so their pages
        /// are skipped entirely.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
            // For getting pictures of waste using cameras and barcode readers
            for (int stepCounter1 = 0; stepCounter1 != data.Count; stepCounter1++)
            {
                if (data[stepCounter1].AssociatedImages != null && data[stepCounter1].AssociatedImages.Count > 0)
                {
                    // A one-column table. The first cell is the caption, built from the ticket
                    // number and date, and each image then fills its own row.
                    var localTable = PDFBase.CreateTable(new float[] { 100 }, 10, 0, "none");
                    localTable.AddCell("Images for Ticket " + data[stepCounter1].TicketNo + " - " + data[stepCounter1].Date);

                    foreach (var pic in data[stepCounter1].AssociatedImages)
                    {
                        using (var a = new Bitmap(pic))
                        {
                            // Each picture is copied into a 32-bit ARGB bitmap and handed to iText
                            // as GIF data. Both bitmaps are disposed as soon as the cell has been
                            // added, one picture at a time.
                            using (var clone = a.Clone(new System.Drawing.Rectangle(0, 0, a.Width, a.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                            {
                                localTable.AddCell(iTextSharp.text.Image.GetInstance(clone, ImageFormat.Gif));
                            }
                        }
                    }

                    // Each ticket with images gets its own page, so two tickets never share one.
                    PDFDocument.Add(localTable);
                    PDFDocument.NewPage();
                }
            }
        }

        /// <summary>
        /// Adds a weighbridge ticket to the flowing document: header, vehicle line, account and
        /// delivery addresses, a nine-column item table and a signature table. Any exception is
        /// caught here and does not reach the caller. Content added before the failure stays in the
        /// document.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgePdfTicket ticket)
        {
            try
            {
                AddTicketGenericHeader();
                PDFDocument.Add(new Paragraph(" "));
                // Four equal columns, so the vehicle, driver, ticket number and date cells fill
                // exactly one row.
                var tableVehicleInfo = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                tableVehicleInfo.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tableVehicleInfo.AddCell(
                    new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                tableVehicleInfo.AddCell(
                    new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                tableVehicleInfo.AddCell(
                    new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                tableVehicleInfo.AddCell(
                    new Phrase("Date:" + ticket.Date, TableDataFontBold));
                PDFDocument.Add(tableVehicleInfo);
                PDFDocument.Add(new Paragraph(" "));

                var tableAddressInfo = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                tableAddressInfo.SetWidths(new float[] { 50f, 50f });
                tableAddressInfo.AddCell(
                    new Phrase("Account Address:", TableDataFontBold));
                tableAddressInfo.AddCell(
                    new Phrase("Delivery Address:", TableDataFontBold));
                // Both address cells always print five lines, even when parts are missing, so the
                // two columns keep their lines level.
                tableAddressInfo.AddCell(
                    new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                    ticket.AccountName,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressPostcode),
                    TableDataFont));
                tableAddressInfo.AddCell(
                    new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                    ticket.DeliveryAddressName,
                    ticket.DeliveryAddressLine1,
                    ticket.DeliveryAddressLine2,
                    ticket.DeliveryAddressLine3,
                    ticket.DeliveryAddressPostcode),
                    TableDataFont));
                PDFDocument.Add(tableAddressInfo);
                PDFDocument.Add(new Paragraph(" "));

                // Nine equal columns. Each item adds exactly nine cells, so every item fills one
                // complete row under the header row.
                var tableItems = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f }, 4, 0, "none");
                tableItems.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f });
                var fontBold = TableDataFontBold;

                tableItems.AddCell(new Paragraph("Product", fontBold));
                tableItems.AddCell(new Paragraph("Unit", fontBold));
                tableItems.AddCell(new Paragraph("Container", fontBold));
                tableItems.AddCell(new Paragraph("Qty", fontBold));
                tableItems.AddCell(new Paragraph("Tare", fontBold));
                tableItems.AddCell(new Paragraph("Gross", fontBold));
                tableItems.AddCell(new Paragraph("Nett", fontBold));
                tableItems.AddCell(new Paragraph("PPU", fontBold));
                tableItems.AddCell(new Paragraph("Nett Total", fontBold));

                var font = iTextSharp.text.FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK);

                foreach (var i in ticket.Items)
                {
                    tableItems.AddCell(new Paragraph(i.Product, font));
                    tableItems.AddCell(new Paragraph(i.Unit, font));
                    tableItems.AddCell(new Paragraph(i.Container, font));
                    tableItems.AddCell(new Paragraph(i.Qty.ToString(), font));
                    tableItems.AddCell(new Paragraph(i.WeightTare.ToString(), font));
                    tableItems.AddCell(new Paragraph(i.WeightGross.ToString(), font));
                    tableItems.AddCell(new Paragraph(i.WeightNett.ToString(), font));
                    tableItems.AddCell(new Paragraph(i.PPU, font));
                    tableItems.AddCell(new Paragraph(i.Net, font));
                }

                PDFDocument.Add(tableItems);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                // Labels go in the first row and images or empty cells in the second. An empty
                // cell stands in for a missing signature so the row stays complete, since iText
                // does not render a row left incomplete.
                var tableSignatures = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                tableSignatures.SetWidths(new float[] { 50, 50 });
                tableSignatures.AddCell(
                    new Phrase("Operator Signature: ", TableDataFont));
                tableSignatures.AddCell(
                    new Phrase("Driver Signature: ", TableDataFont));
                // FixedHeight is set on the default cell after the label cells are added. Only the
                // signature cells that follow take the 100-point height, and the label row keeps
                // its natural height.
                tableSignatures.DefaultCell.FixedHeight = 100f;
                if (ticket.OperatorSignature != null)
                {
                    tableSignatures.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, ImageFormat.Gif));
                }
                else
                {
                    tableSignatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    tableSignatures.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    tableSignatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK)));
                }

                PDFDocument.Add(tableSignatures);

            }
            catch (Exception ex)
            {
                // The message is read into a local and not used further. GenerateSkipTicket's own
                // catch never sees failures from here.
                var errorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Adds a material ticket page: header facts, addresses, item table and two pairs of
        /// signatures, then a page break. Exceptions are passed back to the caller after the
        /// message is read.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();
                var fontNormal = TableDataFont;
                var fontBold = TableDataFontBold;
                PDFDocument.Add(new Paragraph(" "));
                var tableHeader1 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                tableHeader1.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tableHeader1.AddCell(new Phrase(
                    "Ticket No: " + ticket.TicketNo, TableDataFontBold));
                tableHeader1.AddCell(new Phrase(
                    "Order No: " + ticket.OrderNo, TableDataFontBold));
                tableHeader1.AddCell(new Phrase(
                    "Date: " + ticket.Date, TableDataFontBold));
                tableHeader1.AddCell(new Phrase(
                    "Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), TableDataFontBold));

                tableHeader1.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // An empty value reads as No. Any other value goes through Convert.ToBoolean,
                // which accepts only "True" or "False", ignoring case and surrounding spaces.
                // Other text throws FormatException and stops the ticket.
                tableHeader1.AddCell(new Phrase(
                    "Parking Ticket: " + (!String.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), fontNormal));
                // An empty value becomes 0. Otherwise the text is parsed with the current culture
                // and printed as currency in that culture, so "12.5" shows as a two-decimal amount
                // with the culture's currency symbol.
                tableHeader1.AddCell(new Phrase(
                    "Parking Ticket Charge: " + string.Format("{0:C}",
                    (String.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue))), fontNormal));
                tableHeader1.AddCell(new Phrase(
                    "Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), fontNormal));
                tableHeader1.AddCell(new Phrase(
                    "Cancelled Reason: " + ticket.CancelledReason, fontNormal));

                tableHeader1.AddCell(
                    new Paragraph("Vehicle: " + ticket.Vehicle, fontNormal));
                tableHeader1.AddCell(
                    new Paragraph("Driver: " + ticket.Driver, fontNormal));

                // The tipping details appear only when they name a different ticket. Otherwise two
                // blank cells keep the fourth row of the header table complete.
                if (!String.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    tableHeader1.AddCell(
                    new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, fontNormal));
                    tableHeader1.AddCell(
                        new Paragraph("Tipp Outlet: " + ticket.OutletDescription, fontNormal));
                }
                else
                {
                    tableHeader1.AddCell(
                    new Paragraph(" ", fontNormal));
                    tableHeader1.AddCell(
                        new Paragraph(" ", fontNormal));
                }

                // The header table has 12 cells so far, which is three full rows. Setting the
                // default colspan to 4 makes the notes cell fill a fourth row on its own.
                if (!String.IsNullOrEmpty(ticket.ShortNotes))
                {
                    tableHeader1.DefaultCell.Colspan = 4;
                    tableHeader1.AddCell(
                        new Paragraph("Notes: " + ticket.ShortNotes, fontNormal));
                }

                PDFDocument.Add(tableHeader1);
                PDFDocument.Add(new Paragraph(" "));

                var tableHeader2 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                tableHeader2.SetWidths(new float[] { 50f, 50f });
                tableHeader2.AddCell(
                    new Phrase("Account Address:", fontBold));
                tableHeader2.AddCell(
                    new Phrase("Delivery Address:", fontBold));
                // The account column starts with the account number, not a name. Unlike the
                // tonnage ticket it has six lines, including a fourth address line.
                tableHeader2.AddCell(
                    new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode),
                    fontNormal));
                tableHeader2.AddCell(
                    new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo,
                    ticket.AddressName,
                    ticket.AddressLine1,
                    ticket.AddressLine2,
                    ticket.AddressLine3,
                    ticket.AddressLine4,
                    ticket.AddressPostcode),
                    fontNormal));
                PDFDocument.Add(tableHeader2);
                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));
                // CreateTable receives the relative widths 15, 5, 10, 10, 10 and 10 directly, so
                // the product column is three times the width of the code column. Each item adds
                // six cells, one full row.
                var tableItems = PDFBase.CreateTable(new float[] { 15f, 5f, 10, 10f, 10f, 10f }, 4, 0, "none");
                tableItems.AddCell(new Paragraph("Product", fontBold));
                tableItems.AddCell(new Paragraph("SIC", fontBold));
                tableItems.AddCell(new Paragraph("EWC", fontBold));
                tableItems.AddCell(new Paragraph("Unit", fontBold));
                tableItems.AddCell(new Paragraph("Outlet", fontBold));
                tableItems.AddCell(new Paragraph("Qty", fontBold));
                foreach (var i in ticket.TransactionItems.Select(x => x))
                {
                    tableItems.AddCell(new Paragraph(i.Product, fontNormal));
                    tableItems.AddCell(new Paragraph(i.SicCode, fontNormal));
                    tableItems.AddCell(new Paragraph(i.EwcCode, fontNormal));
                    tableItems.AddCell(new Paragraph(i.UnitofSale, fontNormal));
                    tableItems.AddCell(new Paragraph(i.Outlet, fontNormal));
                    tableItems.AddCell(new Paragraph(i.Quantity.ToString(), fontNormal));
                }
                PDFDocument.Add(tableItems);
                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                // Two label rows, each followed by a signature row. From and To signatures are
                // paired with the matching driver or employee signature, and empty cells keep
                // every row complete.
                var tableSignatures = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                tableSignatures.SetWidths(new float[] { 50f, 50f });
                tableSignatures.AddCell(
                    new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, fontNormal));
                tableSignatures.AddCell(
                    new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, fontNormal));

                if (ticket.FromOtherSignature != null)
                {
                    tableSignatures.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    tableSignatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    tableSignatures.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    tableSignatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK)));
                }


                tableSignatures.AddCell(
                    new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, fontNormal));
                tableSignatures.AddCell(
                    new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, fontNormal));

                if (ticket.ToOtherSignature != null)
                {
                    tableSignatures.AddCell(iTextSharp.text.Image.GetInstance(ticket.ToOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    tableSignatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK)));
                }

                if (ticket.ToEmployeeSigniture != null)
                {
                    tableSignatures.AddCell(iTextSharp.text.Image.GetInstance(ticket.ToEmployeeSigniture, ImageFormat.Gif));
                }
                else
                {
                    tableSignatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK)));
                }
                PDFDocument.Add(tableSignatures);

                // Each material ticket ends its own page.
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                // The exception is thrown on after its message is read, so a failure stops the
                // caller's loop unless the caller catches it.
                var bb = ex.Message;
                throw ex;
            }
        }

        /// <summary>
        /// Adds a skip ticket: type and product facts, times, waiting time, parking, skip numbers,
        /// weights, codes, a legal statement, addresses, vehicle, signatures and photos, then a
        /// page break. A tonnage ticket follows when the weighbridge items have a positive total.
        /// Any failure is caught, and a new page is started so the next ticket begins cleanly.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();
                string productDescription = "";
                string skipTypeCode = "";
                string skipTypeDesc = "";
                // The skip type comes from the first item whose trimmed ActivityType is "K". With
                // no such item, the type, product code and description print as empty text.
                var tableHeader = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (tableHeader != null)
                {
                    skipTypeCode = tableHeader.Product;
                    productDescription = tableHeader.ProductDescription;
                    skipTypeDesc = tableHeader.UnitofSaleDescription;
                }

                var tableHeader1 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                tableHeader1.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tableHeader1.AddCell(new Phrase(
                    "Type: " + skipTypeDesc, TableDataFontBold));
                tableHeader1.AddCell(new Phrase(
                    "Order No: " + ticket.OrderNo, TableDataFontBold));
                tableHeader1.AddCell(new Phrase(
                    "Ticket No: " + ticket.TicketNo, TableDataFontBold));
                // An empty fourth cell completes the row. Without it the three facts above would
                // not render.
                tableHeader1.AddCell(new Phrase(
                    "", TableDataFontBold));
                PDFDocument.Add(tableHeader1);
                PDFDocument.Add(new Paragraph(" "));

                var fontNormal = TableDataFont;
                var tableHeader2 = PDFBase.CreateTable(new float[] { 20F, 20f, 20f, 20f }, 4, 0, "none");
                tableHeader2.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tableHeader2.AddCell(new Phrase(
                    "Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), fontNormal));
                tableHeader2.AddCell(new Phrase(
                    "Date: " + ticket.Date, fontNormal));
                tableHeader2.AddCell(new Phrase(
                    "Product: (" + skipTypeCode + ") " + productDescription, fontNormal));
                tableHeader2.AddCell(new Phrase(
                    "Customer Order No: " + ticket.CustomerOrderNo, fontNormal));

                PDFDocument.Add(tableHeader2);
                PDFDocument.Add(new Paragraph(" "));

                var tableTimesInfo = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                tableTimesInfo.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tableTimesInfo.AddCell(
                    new Phrase("Time On Site: " + ticket.TimeOnSite, fontNormal));
                tableTimesInfo.AddCell(
                    new Phrase("Time Start: " + ticket.TimeStart, fontNormal));
                tableTimesInfo.AddCell(
                    new Phrase("Time Stop: " + ticket.TimeStop, fontNormal));
                tableTimesInfo.AddCell(
                    new Phrase("Time Complete: " + ticket.TimeComplete, fontNormal));
                PDFDocument.Add(tableTimesInfo);

                PDFDocument.Add(new Paragraph(" "));

                // Waiting time counts as present when any item's trimmed Product is exactly
                // "WAITING TIME". Only the first match is used for the charge.
                var waitingTimeTransaction = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");
                var tableWaitingTimeInfo = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                tableWaitingTimeInfo.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tableWaitingTimeInfo.AddCell(
                    new Phrase("Waiting Time: " + (waitingTimeTransaction != null ? "Yes" : "No"), fontNormal));
                // The charge is that item's PaymentTotal as a decimal with two places, so no
                // waiting item prints "0.00". Note that the parking value below uses plain
                // ToString, which prints 0 as "0".
                tableWaitingTimeInfo.AddCell(
                    new Phrase("Waiting Time Charge: " + (waitingTimeTransaction == null ? 0 : Convert.ToDecimal(waitingTimeTransaction.PaymentTotal)).ToString("0.00"), fontNormal));
                tableWaitingTimeInfo.AddCell(
                    new Phrase("Waste Type Code/Confirmed:", fontNormal));
                tableWaitingTimeInfo.AddCell(
                    new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, fontNormal));

                PDFDocument.Add(tableWaitingTimeInfo);
                PDFDocument.Add(new Paragraph(" "));

                var tableParkingInfo = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                tableParkingInfo.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // Same Yes or No rule as the material ticket. Text other than a boolean throws,
                // and the outer catch then skips the rest of this ticket.
                tableParkingInfo.AddCell(
                    new Phrase("Parking Ticket: " + (!String.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), fontNormal));
                tableParkingInfo.AddCell(
                    new Phrase("Parking Ticket Value: " + (String.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), fontNormal));
                tableParkingInfo.AddCell(
                    new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), fontNormal));
                tableParkingInfo.AddCell(
                    new Phrase("Cancelled Reason: " + ticket.CancelledReason, fontNormal));

                PDFDocument.Add(tableParkingInfo);
                PDFDocument.Add(new Paragraph(" "));


                // Skip collected and delivered numbers come from the first item only. The table is
                // added only when at least one of them is set.
                if (ticket.TransactionItems.Count > 0)
                {
                    var skipCollectedNo = ticket.TransactionItems[0].SkipCollectedNo;
                    var skipDeliveredNo = ticket.TransactionItems[0].SkipDeliveredNo;
                    if (!String.IsNullOrEmpty(skipCollectedNo) || !String.IsNullOrEmpty(skipDeliveredNo))
                    {
                        var tableSkipCollectInfo = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                        tableSkipCollectInfo.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                        tableSkipCollectInfo.AddCell(
                            new Phrase("Skip Col No: " + skipCollectedNo, fontNormal));
                        tableSkipCollectInfo.AddCell(
                            new Phrase("Skip Del No: " + skipDeliveredNo, fontNormal));
                        tableSkipCollectInfo.AddCell(
                            new Phrase("", fontNormal));
                        tableSkipCollectInfo.AddCell(
                            new Phrase("", fontNormal));

                        PDFDocument.Add(tableSkipCollectInfo);
                        PDFDocument.Add(new Paragraph(" "));
                    }
                }

                // Two rows of four cells. The tallies and two blanks make the first row, and the
                // gross, tare and net weights with one blank make the second.
                var tableWeightInfo = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                tableWeightInfo.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tableWeightInfo.AddCell(
                    new Phrase("Tally 1: " + ticket.GrossTally, fontNormal));
                tableWeightInfo.AddCell(
                    new Phrase("Tally 2: " + ticket.TareTally, fontNormal));
                tableWeightInfo.AddCell(
                    new Phrase("", fontNormal));
                tableWeightInfo.AddCell(
                    new Phrase("", fontNormal));

                tableWeightInfo.AddCell(
                    new Phrase("Gross Weight: " + ticket.GrossWeight.ToString(), fontNormal));
                tableWeightInfo.AddCell(
                    new Phrase("Tare Weight: " + ticket.TareWeight.ToString(), fontNormal));
                tableWeightInfo.AddCell(
                    new Phrase("Nett Weight: " + ticket.NetWeight.ToString(), fontNormal));
                tableWeightInfo.AddCell(
                    new Phrase("", fontNormal));

                PDFDocument.Add(tableWeightInfo);
                PDFDocument.Add(new Paragraph(" "));

                var tableEWC = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                tableEWC.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tableEWC.AddCell(
                    new Phrase("SIC Code: " + ticket.SicCode, fontNormal));

                // The EWC code comes from the first item whenever there are items, even if that
                // code is empty. The ticket-level code is used only when the item list is empty.
                var ewcCode = "";
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewcCode = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewcCode = ticket.EwcCode;
                }

                tableEWC.AddCell(
                    new Phrase("EWC Code: " + ewcCode, fontNormal));

                // The SIC and EWC cells fill two columns. The disposal site then spans the last
                // two, completing the row.
                tableEWC.DefaultCell.Colspan = 2;
                tableEWC.AddCell(
                    new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, fontNormal));

                PDFDocument.Add(tableEWC);
                PDFDocument.Add(new Paragraph(" "));

                // A fixed one-cell statement table. String.Format has no placeholders here and
                // returns the text as it is.
                var legal = PDFBase.CreateTable(new float[] { 100f }, 4, 0, "none");

                legal.AddCell(
                    new Phrase(
                    String.Format("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as " +
                    "required by regulations 12 of the waste (England and Wales ) Regulations 2011’"), fontNormal));


                PDFDocument.Add(legal);
                PDFDocument.Add(new Paragraph(" "));

                var tableAddressInfo = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                tableAddressInfo.SetWidths(new float[] { 50f, 50f });
                tableAddressInfo.AddCell(
                    new Phrase("Account Address:", TableDataFontBold));
                tableAddressInfo.AddCell(
                    new Phrase("Delivery Address:", TableDataFontBold));
                tableAddressInfo.AddCell(
                    new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode),
                    TableDataFont));
                tableAddressInfo.AddCell(
                    new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo,
                    ticket.AddressName,
                    ticket.AddressLine1,
                    ticket.AddressLine2,
                    ticket.AddressLine3,
                    ticket.AddressLine4,
                    ticket.AddressPostcode),
                    TableDataFont));
                PDFDocument.Add(tableAddressInfo);

                PDFDocument.Add(new Paragraph(" "));

                // One column, so the vehicle, driver and licence lines each take a full row.
                var tableVehicleInfo = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");

                tableVehicleInfo.AddCell(
                    new Paragraph("Vehicle: " + ticket.Vehicle, fontNormal));
                tableVehicleInfo.AddCell(
                    new Paragraph("Driver: " + ticket.Driver, fontNormal));
                tableVehicleInfo.AddCell(
                    new Paragraph("WASTE MANAGEMENT LICENCE No: " + ticket.TipOutletWasteCode, fontNormal));

                PDFDocument.Add(tableVehicleInfo);
                PDFDocument.Add(new Paragraph(" "));

                // The driver label uses the Driver field and not a signed-by name. Missing
                // signature images are replaced by empty cells to keep the second row complete.
                var tableSignatures = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                tableSignatures.SetWidths(new float[] { 50f, 50f });
                tableSignatures.AddCell(
                    new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                tableSignatures.AddCell(
                    new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                if (ticket.FromOtherSignature != null)
                {
                    tableSignatures.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    tableSignatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    tableSignatures.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    tableSignatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK)));
                }

                PDFDocument.Add(tableSignatures);
                PDFDocument.Add(new Paragraph(" "));

                // Photos go to iText as they are, with no format conversion, unlike the signatures
                // and ticket pictures, which are encoded as GIF.
                var tablePictures = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                tablePictures.SetWidths(new float[] { 50f, 50f });
                tablePictures.AddCell(
                    new Phrase("Photo 1: ", TableDataFontBold));
                tablePictures.AddCell(
                    new Phrase("Photo 2: ", TableDataFontBold));
                if (ticket.Photo1 != null)
                {
                    tablePictures.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    tablePictures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    tablePictures.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    tablePictures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK)));
                }

                PDFDocument.Add(tablePictures);
                PDFDocument.NewPage();

                //Generate tonnage ticket
                if (ticket.WeighbridgeTicket != null)
                {
                    // The tonnage ticket is added only when the weighbridge item values sum to
                    // more than zero, and it gets its own page.
                    if (ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                    {
                        GenerateTonnageTicket(ticket.WeighbridgeTicket);
                        PDFDocument.NewPage();
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is read and dropped. A new page is started so the next ticket does
                // not share a page with this one's partial content.
                var bb = ex.Message;
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Writes the fixed sender block only in Normal format. GeneratePDF sets the format to
        /// Email, so through that path this adds nothing unless the shared format is changed in
        /// between.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            if (PDFBase.PageFormatType == FormatType.Normal)
            {
                PDFDocument.Add(
                    new Phrase("Sample Recycling Ltd\nUnit 1 Example Park\nMain Road\nSampletown AB1 2CD\r\n\r\n" +
                        "Sales: 01632 960001\nAccounts: 01632 960002\nFax: 01632 960003\r\n\r\nEmail: accounts@company.example\nWeb Site: company.example", TableDataFontBold));
            }
        }

        /// <summary>
        /// Draws the totals only when asked, which GenerateReportData does for the last page of
        /// each record. Otherwise it draws nothing.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            // Create our Total area items and add them
            PdfContentByte cb = pdfWrite.DirectContent;
            // The labels end at x 480 and sit inside the totals box bands. Net is at y 155-165,
            // VAT at 130-140 and Total at 60-70, which line up with the first, second and fifth
            // value rows written below.
            if (includeFooterTotals)
            {
                ColumnText ct = new ColumnText(cb);
                Phrase nettPhrase = new Phrase("Total Net Amount", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
                ct.SetSimpleColumn(nettPhrase, 330, 155, 480, 165, 10, Element.ALIGN_RIGHT);
                ct.Go();

                ct = new ColumnText(cb);
                Phrase vatPhrase = new Phrase("Total VAT Amount", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
                ct.SetSimpleColumn(vatPhrase, 330, 130, 480, 140, 10, Element.ALIGN_RIGHT);
                ct.Go();

                ct = new ColumnText(cb);
                Phrase totPhrase = new Phrase("Total", FontFactory.GetFont("Helvetica-Bold", 8, Font.BOLD, BaseColor.BLACK));
                ct.SetSimpleColumn(totPhrase, 330, 60, 480, 70, 10, Element.ALIGN_RIGHT);
                ct.Go();

                // Place the data in a table
                PdfPTable totalTable = PDFBase.CreateTable(new float[1], 5, 0, "black");
                totalTable.SetTotalWidth(new float[] { 80 });

                // Set the general item values
                totalTable.DefaultCell.FixedHeight = 25f;
                totalTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;

                totalTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
                totalTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));
                totalTable.AddCell(" ");
                totalTable.AddCell(" ");
                totalTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total), TableDataFontBold));

                totalTable.WriteSelectedRows(0, 5, 490, 170, cb);
            }
        }

        /// <summary>
        /// Writes the credit-note rows for products from up to, but not including, to. A red reason
        /// row comes first, then an address heading whenever the collection address changes, then
        /// one line per product with quantity, VAT rate, net and VAT.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table = PDFBase.CreateTable(new float[5], 5, 0, "none");
            // Columns of 320, 50, 55, 60 and 50 points, matched to the headings AddBackground
            // draws. A fixed height of 0 lets each row grow with its text.
            table.SetTotalWidth(new float[] { 320, 50, 55, 60, 50 });
            table.DefaultCell.FixedHeight = 0;

            Font cnFont = TableDataFontLarger;

            // The reason takes the first column, and four empty cells complete the row so it
            // renders.
            table.AddCell(new Phrase("Reason: " + _reportItems[CurrentRecord].CreditReason, FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.RED)));
            table.AddCell("");
            table.AddCell("");
            table.AddCell("");
            table.AddCell("");

            // Reset for every chunk, so each page starts with an address heading even if the
            // address continues from the previous page.
            string storedCollectionAddress = "";
            int stepCounter = 0;

            for (stepCounter = from; stepCounter < to; stepCounter++)
            {
                string indivItem = "";
                PDFInvoiceBase.PDFInvoiceItem.Product itemProduct = _reportItems[CurrentRecord].Products[stepCounter];

                // Finds the first ticket with the same ticket number. A missing match only drops
                // the skip code suffix on the ticket line.
                var localTransaction = _reportItems[CurrentRecord].TicketDetails.Where(a => a.TicketNo == itemProduct.TicketNo).FirstOrDefault();

                // The heading uses the collection name, or the first address line when the name is
                // empty, plus the town. With neither name nor address it is just "Re: " and the
                // town.
                string currentCollectionAddress = "Re: ";
                if (!String.IsNullOrEmpty(itemProduct.CollectionAddressName))
                {
                    currentCollectionAddress += itemProduct.CollectionAddressName;
                }
                else if (!String.IsNullOrEmpty(itemProduct.CollectionAddress1))
                {
                    currentCollectionAddress += itemProduct.CollectionAddress1;
                }

                if (!String.IsNullOrEmpty(itemProduct.CollectionTown))
                {
                    currentCollectionAddress = currentCollectionAddress + ", " + itemProduct.CollectionTown;
                }


                // A change in address adds a heading that spans all five columns. The colspan is
                // reset to 1 straight after, so the product cells that follow fill single columns.
                if (storedCollectionAddress != currentCollectionAddress)
                {
                    storedCollectionAddress = currentCollectionAddress;
                    table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    table.DefaultCell.Colspan = 5;
                    table.AddCell(new Phrase(storedCollectionAddress, cnFont));
                }

                table.DefaultCell.Colspan = 1;

                // Products without an Id show the record's ToDate as full month name and
                // four-digit year. Others show their own date as day-month-year. The skip product
                // code and unit description are added only for consignment items with a matching
                // ticket.
                indivItem = indivItem + "SERVICE DETAIL:\r\n" +
                    (String.IsNullOrEmpty(itemProduct.Id) ? String.Format("{0:MMMM-yyyy}", _reportItems[CurrentRecord].ToDate) : String.Format("{0:dd-MM-yyyy}", itemProduct.Date)) +
                     "-" + itemProduct.ProductName + " " + itemProduct.WasteType + "** " + itemProduct.UnitDesc +
                    String.Format("\r\nTicketNo.:{0} {1}", itemProduct.TicketNo,
                    (localTransaction != null && itemProduct.EventItemTypeId == (int)TransactionSkipReportHelper.TransactionItemOut.ActivityCategory.Consignment) ? "- " + localTransaction.SkipProductCode + " " + localTransaction.SkipUnitOfSaleDesc : "");


                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(new Phrase(indivItem, cnFont));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(new Phrase(itemProduct.Qty.ToString(), cnFont));
                table.AddCell(new Phrase(itemProduct.VatRate.ToString(), cnFont));
                table.AddCell(new Phrase(string.Format("{0:C}", itemProduct.Net), cnFont));
                table.AddCell(new Phrase(string.Format("{0:C}", itemProduct.Vat), cnFont));
            }
            // The end row index is (to - from) + to + 1, and since from is at least 0 it is never
            // smaller than the rows added. For from 5 and to 10 it is 16, while the rows added are
            // at most 11: the reason row plus up to five headings and five products.
            table.WriteSelectedRows(0, ((to - from) + stepCounter + 1), 30f, 530, cb);
        }

        /// <summary>
        /// Writes ContractAdvance invoice rows with a monthly description per product. It uses the
        /// same address heading rule as the other row methods, and a first column of 325 points.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table = PDFBase.CreateTable(new float[5], 5, 0, "none");
            table.SetTotalWidth(new float[] { 325, 50, 55, 60, 50 });
            table.DefaultCell.FixedHeight = 0;

            Font cnFont = TableDataFontLarger;

            // The record-level VAT rate is used for every row, not each product's own rate.
            string vatRate = _reportItems[CurrentRecord].VatRate.ToString();
            string storedCollectionAddress = "";
            int stepCounter = 0;

            for (stepCounter = from; stepCounter < to; stepCounter++)
            {
                string indivItem = "";
                PDFInvoiceBase.PDFInvoiceItem.Product itemProduct = _reportItems[CurrentRecord].Products[stepCounter];

                string currentCollectionAddress = "Re: ";
                if (!String.IsNullOrEmpty(itemProduct.CollectionAddressName))
                {
                    currentCollectionAddress += itemProduct.CollectionAddressName;
                }
                else if (!String.IsNullOrEmpty(itemProduct.CollectionAddress1))
                {
                    currentCollectionAddress += itemProduct.CollectionAddress1;
                }

                if (!String.IsNullOrEmpty(itemProduct.CollectionTown))
                {
                    currentCollectionAddress = currentCollectionAddress + ", " + itemProduct.CollectionTown;
                }


                if (storedCollectionAddress != currentCollectionAddress)
                {
                    storedCollectionAddress = currentCollectionAddress;
                    table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    table.DefaultCell.Colspan = 5;
                    table.AddCell(new Phrase(storedCollectionAddress, cnFont));
                }

                table.DefaultCell.Colspan = 1;

                // Trailing zero decimals are removed for the description only. Example: "3.000"
                // becomes "3" and "2.00" becomes "2", but "2.50" stays as it is. This only matches
                // when the current culture uses "." as its decimal separator.
                string qtyValue = itemProduct.Qty.ToString();

                if (qtyValue.Contains(".000"))
                {
                    qtyValue = qtyValue.Replace(".000", "");
                }
                else if (qtyValue.EndsWith(".00"))
                {
                    qtyValue = qtyValue.Replace(".00", "");
                }

                // The description begins with a line break, then quantity, waste type, product and
                // collection frequency. For a quantity of "3.000" the first line reads "3x"
                // followed by the waste type and product.
                indivItem = indivItem + "\r\n" + qtyValue +
                    "x" + itemProduct.WasteType + " " + itemProduct.ProductName + " emptied " + itemProduct.CollectionFrequency + ".";
                // Math.Round uses round-half-to-even by default, so a unit price of 2.125 prints
                // as 2.12, not 2.13.
                indivItem = indivItem + "\r\n@" + Math.Round(itemProduct.UnitPrice, 2).ToString() + " per empty.";
                indivItem = indivItem + "\r\nMONTHLY CHARGE FOR " + String.Format("{0:MMMM-yyyy}", _reportItems[CurrentRecord].ToDate);

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(new Phrase(indivItem, cnFont));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(new Phrase(itemProduct.Qty.ToString(), cnFont));
                // "20.000" becomes "20.00". Repeating the replace on later rows changes nothing
                // more.
                vatRate = vatRate.Replace(".000", ".00");
                table.AddCell(new Phrase(vatRate, cnFont));
                table.AddCell(new Phrase(string.Format("{0:C}", itemProduct.Net), cnFont));
                // A product with zero VAT shows the whole record's VAT total in its VAT column
                // instead of 0.
                if (itemProduct.Vat != 0)
                {
                    table.AddCell(new Phrase(string.Format("{0:C}", itemProduct.Vat), cnFont));
                }
                else
                {
                    table.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), cnFont));
                }

            }
            table.WriteSelectedRows(0, ((to - from) + stepCounter + 1), 30f, 530, cb);
        }

        /// <summary>
        /// Writes consolidated arrears rows, one per service with its date, product, waste type,
        /// unit and ticket number. It uses the same address headings and the same record-level VAT
        /// rate as the other layouts.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table = PDFBase.CreateTable(new float[5], 5, 0, "none");
            table.SetTotalWidth(new float[] { 375, 50, 55, 60, 50 });
            table.DefaultCell.FixedHeight = 0;

            Font cnFont = TableDataFontLarger;

            string vatRate = _reportItems[CurrentRecord].VatRate.ToString();
            string storedCollectionAddress = "";
            int stepCounter = 0;

            for (stepCounter = from; stepCounter < to; stepCounter++)
            {
                string indivItem = "";
                PDFInvoiceBase.PDFInvoiceItem.Product itemProduct = _reportItems[CurrentRecord].Products[stepCounter];

                var localTransaction = _reportItems[CurrentRecord].TicketDetails.Where(a => a.TicketNo == itemProduct.TicketNo).FirstOrDefault();

                string currentCollectionAddress = "Re: ";
                if (!String.IsNullOrEmpty(itemProduct.CollectionAddressName))
                {
                    currentCollectionAddress += itemProduct.CollectionAddressName;
                }
                else if (!String.IsNullOrEmpty(itemProduct.CollectionAddress1))
                {
                    currentCollectionAddress += itemProduct.CollectionAddress1;
                }

                if (!String.IsNullOrEmpty(itemProduct.CollectionTown))
                {
                    currentCollectionAddress = currentCollectionAddress + ", " + itemProduct.CollectionTown;
                }


                if (storedCollectionAddress != currentCollectionAddress)
                {
                    storedCollectionAddress = currentCollectionAddress;
                    table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    table.DefaultCell.Colspan = 5;
                    table.AddCell(new Phrase(storedCollectionAddress, cnFont));
                }

                table.DefaultCell.Colspan = 1;

                // The date is always day-month-year. This layout uses WasteType, while standard
                // arrears rows use WasteTypeDesc.
                indivItem = indivItem + "SERVICE DETAIL:\r\n" +
                                        String.Format("{0:dd-MM-yyyy}", itemProduct.Date) + "-" +
                                        itemProduct.ProductName + " " + itemProduct.WasteType + "** " + itemProduct.UnitDesc;

                // The skip code suffix appears only for consignment items that have a ticket with
                // the same number.
                indivItem = indivItem + String.Format("\r\nTicketNo.:{0} {1}", itemProduct.TicketNo,
                    (localTransaction != null && itemProduct.EventItemTypeId == (int)TransactionSkipReportHelper.TransactionItemOut.ActivityCategory.Consignment) ? "- " + localTransaction.SkipProductCode + " " + localTransaction.SkipUnitOfSaleDesc : "");

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(new Phrase(indivItem, cnFont));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(new Phrase(itemProduct.Qty.ToString(), cnFont));
                vatRate = vatRate.Replace(".000", ".00");
                table.AddCell(new Phrase(vatRate, cnFont));
                table.AddCell(new Phrase(string.Format("{0:C}", itemProduct.Net), cnFont));
                table.AddCell(new Phrase(string.Format("{0:C}", itemProduct.Vat), cnFont));
            }
            // Same end index rule as the other row methods: at least the number of rows added.
            table.WriteSelectedRows(0, ((to - from) + stepCounter + 1), 30f, 530, cb);
        }

        /// <summary>
        /// Writes standard arrears rows. Waiting, deposit return and skip hire products get only
        /// the service line. Other products also get a ticket line and a price line, with tonnage
        /// text taken from the product or, failing that, its ticket.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            // Converts the net weight, taken here to be in kilograms, to tonnes for the price
            // line.
            int kilogramsPerTonne = 1000;

            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table = PDFBase.CreateTable(new float[5], 5, 0, "none");
            table.SetTotalWidth(new float[] { 325, 50, 55, 60, 50 });
            table.DefaultCell.FixedHeight = 0;

            Font cnFont = TableDataFontLarger;

            string vatRate = _reportItems[CurrentRecord].VatRate.ToString();
            string storedCollectionAddress = "";
            int stepCounter = 0;

            for (stepCounter = from; stepCounter < to; stepCounter++)
            {
                string indivItem = "";
                PDFInvoiceBase.PDFInvoiceItem.Product itemProduct = _reportItems[CurrentRecord].Products[stepCounter];

                string currentCollectionAddress = "Re: ";
                if (!String.IsNullOrEmpty(itemProduct.CollectionAddressName))
                {
                    currentCollectionAddress += itemProduct.CollectionAddressName;
                }
                else if (!String.IsNullOrEmpty(itemProduct.CollectionAddress1))
                {
                    currentCollectionAddress += itemProduct.CollectionAddress1;
                }

                if (!String.IsNullOrEmpty(itemProduct.CollectionTown))
                {
                    currentCollectionAddress = currentCollectionAddress + ", " + itemProduct.CollectionTown;
                }


                if (storedCollectionAddress != currentCollectionAddress)
                {
                    storedCollectionAddress = currentCollectionAddress;
                    table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    table.DefaultCell.Colspan = 5;
                    table.AddCell(new Phrase(storedCollectionAddress, cnFont));
                }

                table.DefaultCell.Colspan = 1;

                indivItem = indivItem + "SERVICE DETAIL:\r\n" +
                                        String.Format("{0:dd-MM-yyyy}", itemProduct.Date) + "-" +
                                        itemProduct.ProductName + " " + itemProduct.WasteTypeDesc + "** " + itemProduct.UnitDesc;

                // The excluded event types match the set GenerateReportData checks when it decides
                // whether to draw the "T" marker.
                if (!(itemProduct.EventTypeId == (int)Zalronia.Core.Transaction.EventType.Waiting ||
                                            itemProduct.EventTypeId == (int)Zalronia.Core.Transaction.EventType.Waiting2 ||
                                            itemProduct.EventTypeId == (int)Zalronia.Core.Transaction.EventType.Waiting3 ||
                                            itemProduct.EventTypeId == (int)Zalronia.Core.Transaction.EventType.DepositReturn ||
                                            itemProduct.EventTypeId == (int)Zalronia.Core.Transaction.EventType.SkipHire))
                {
                    var localTransaction = _reportItems[CurrentRecord].TicketDetails.Where(a => a.TicketNo == itemProduct.TicketNo).FirstOrDefault();

                    // The product's own values win. The ticket's values fill in only when the
                    // product's are null, and both stay null when there is no matching ticket.
                    var netWeight = itemProduct.NetWeight ?? localTransaction?.NetWeight;
                    var tonnageOverTNS = itemProduct.TonnageOverTNS ?? localTransaction?.TonnageOverTNS;
                    string includesTonnage = "";
                    string detailsTonnage = "";
                    // Products with unit "DEL" never show tonnage text. For the rest, tonnage
                    // appears only when TonnageOverTNS has a value.
                    if (itemProduct.Unit != "DEL")
                    {
                        if (tonnageOverTNS != null)
                        {
                            if (itemProduct.EventItemTypeId == (int)TransactionSkipReportHelper.TransactionItemOut.ActivityCategory.ChargeLine)
                            {
                                includesTonnage = string.Format("including {0} tonnes", tonnageOverTNS);
                            }
                            if (itemProduct.EventItemTypeId == (int)TransactionSkipReportHelper.TransactionItemOut.ActivityCategory.Consignment &&
                                netWeight > 0)
                            {
                                // A null weight fails the greater-than-zero test. A net weight of
                                // 3000 prints as "actual weight 3 tonnes".
                                detailsTonnage = string.Format("per tonne - actual weight {0} tonnes", Convert.ToString(netWeight / kilogramsPerTonne));
                            }
                        }
                    }

                    indivItem = indivItem + String.Format("\r\nTicketNo.:{0} {1}", itemProduct.TicketNo,
                        (localTransaction != null && itemProduct.EventItemTypeId == (int)TransactionSkipReportHelper.TransactionItemOut.ActivityCategory.Consignment) ? "- " + localTransaction.SkipProductCode + " " + localTransaction.SkipUnitOfSaleDesc : "");

                    // For example, a product priced 45 in the current culture's currency reads as
                    // the product name, " @ ", the amount, then any tonnage text. The two tonnage
                    // strings are joined with no separator.
                    indivItem = indivItem + String.Format("\r\n{0} @ {1} {2}",
                                        itemProduct.ProductName, String.Format("{0:C}", itemProduct.UnitPrice),
                                        includesTonnage + detailsTonnage);
                }

                // Every product adds exactly five cells, so each product row is complete.
                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(new Phrase(indivItem, cnFont));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table.AddCell(new Phrase(itemProduct.Qty.ToString(), cnFont));
                vatRate = vatRate.Replace(".000", ".00");
                table.AddCell(new Phrase(vatRate, cnFont));
                table.AddCell(new Phrase(string.Format("{0:C}", itemProduct.Net), cnFont));
                table.AddCell(new Phrase(string.Format("{0:C}", itemProduct.Vat), cnFont));
            }
            // Same end index rule: (to - from) + to + 1 covers all heading and product rows added
            // for this chunk.
            table.WriteSelectedRows(0, ((to - from) + stepCounter + 1), 30f, 530, cb);
        }


        #endregion

    }
}
