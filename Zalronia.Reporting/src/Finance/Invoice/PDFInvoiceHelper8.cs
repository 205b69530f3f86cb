/*
 * Builds invoice and credit-note PDFs with iTextSharp into an in-memory stream, and can append
 * waste-ticket pages after each record. GeneratePDF stores the records, sender and settings in
 * fields, opens the A4 document and hands over to GenerateReportData. That method walks the
 * records with the thread-static CurrentRecord cursor, which every Add* method reads. For each
 * record it paints a fixed page frame and header at absolute coordinates on the writer's direct
 * content, writes one page-sized slice of product rows per page, and places the totals only on the
 * slice that holds the last row. The nested itsEvents handler tiles a watermark under each
 * finished page while the thread-static isInvoicePage flag is true, and AddTickets clears that
 * flag before ticket pages are added. The document must be opened before any drawing and closed
 * before the stream is read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using FenbeNia;
using Font = iTextSharp.text.Font;
using Image = iTextSharp.text.Image;
using Rectangle = iTextSharp.text.Rectangle;
using Common = FenbeNia;

namespace Zalronia.Reporting.Finance.Invoice
{
    public class PDFInvoiceHelper8 : PDFInvoiceBase
    {
        /// <summary>
        /// Hex colour that AddProduct converts with WebColors to shade two cells of each row; the
        /// other cells in that row are set back to white.
        /// </summary>
        private readonly string _advanceHighlightColor = "#E2E2E2";

        private readonly BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        /// <summary>
        /// The sending company, kept per thread. GeneratePDF writes it, and GenerateReportData
        /// (logo URL), AddBackground and the ticket footers read it, so a later GeneratePDF call on
        /// the same thread replaces it for every instance there.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// These flags are static; isInvoicePage is kept per thread. itsEvents reads
        /// isInvoicePage without a reference to the helper.
        /// </summary>
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        /// <summary>
        /// A field initializer on a ThreadStatic field runs only once, so other threads start with
        /// false. GenerateReportData sets the flag to true before each record, so pages do not
        /// depend on the initializer.
        /// </summary>
        [ThreadStatic]
        public static bool isInvoicePage = true;
        private ExtraSettings extraSettings;
        /// <summary>
        /// Regular table text, one point below the base TableContentFontSize; used for row cells
        /// and for most ticket fields.
        /// </summary>
        private readonly iTextSharp.text.Font TableDataFont =
            FontFactory.GetFont("Helvetica", TableContentFontSize - 1, BaseColor.BLACK);

        /// <summary>
        /// Bold form of the table font at the same size, used for headings and labels on ticket
        /// pages.
        /// </summary>
        private readonly iTextSharp.text.Font TableDataFontBold =
            FontFactory.GetFont("Helvetica", TableContentFontSize - 1, iTextSharp.text.Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// One point above the base size; used for the header values beside the captions and for
        /// the totals table.
        /// </summary>
        private readonly iTextSharp.text.Font TableDataFontLarger =
            FontFactory.GetFont("Helvetica", TableContentFontSize + 1, BaseColor.BLACK);

        /// <summary>
        /// Index into _reportItems of the record being drawn. GenerateReportData resets it to 0 and
        /// advances it. Every Add* method reads it instead of taking a record parameter, so those
        /// methods only make sense while that loop is running.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream. Its DirectContent is where the
        /// frame, header values, footer and row tables are drawn at absolute positions.
        /// </summary>
        public PdfWriter pdfWrite;
        /// <summary>
        /// Sender's logo, loaded once per GeneratePDF run. AddBackground and AddTicketGenericHeader
        /// each call ScaleToFit on this same object just before placing it, so each gets its own
        /// size whichever ran last.
        /// </summary>
        private Image hi;
        /// <summary>
        /// When true, GenerateTickets adds each ticket's associated images after that ticket's
        /// page.
        /// </summary>
        public bool IncludeTicketImages = true;

        /// <summary>
        /// Creates the A4 document, its memory stream and writer, and installs the watermark page
        /// event. Document's constructor takes margins as left, right, top, bottom, so the
        /// arguments are passed in that order rather than this constructor's left, top, right,
        /// bottom order.
        /// </summary>
        public PDFInvoiceHelper8(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom,
            string imgWatermarkUrl)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // A non-empty URL is converted to an image for itsEvents to tile; otherwise itsEvents
            // gets null and its OnEndPage draws nothing.
            if (!string.IsNullOrEmpty(imgWatermarkUrl))
            {
                pdfWrite.PageEvent = new itsEvents(TransalateImageUrlToImage(imgWatermarkUrl));
            }
            else
            {
                pdfWrite.PageEvent = new itsEvents(null);
            }
        }

        /// <summary>
        /// Same setup as the other constructor, plus control over whether closing the document also
        /// closes DocumentMemoryStream.
        /// </summary>
        public PDFInvoiceHelper8(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom,
            bool closeWriterOpen, string imgWatermarkUrl)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            if (!string.IsNullOrEmpty(imgWatermarkUrl))
            {
                pdfWrite.PageEvent = new itsEvents(TransalateImageUrlToImage(imgWatermarkUrl));
            }
            else
            {
                pdfWrite.PageEvent = new itsEvents(null);
            }
            // With CloseStream false, the MemoryStream stays open after PDFDocument.Close, so
            // GeneratePDF can rewind it. With true, iTextSharp closes it along with the document.
            pdfWrite.CloseStream = closeWriterOpen.Equals(true);
        }

        /// <summary>
        /// Runs one whole generation. It stores the inputs in fields (Sender thread-statically),
        /// opens the document, draws every record and its tickets, closes the document, and returns
        /// the same stream the writer filled. An empty record list draws nothing.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender,
            ExtraSettings _extraSettings, FormatType format)
        {
            ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            // AddBackground is guarded by a check for Email and AddTicketGenericHeader by a check
            // against Print. With Email set here, the frame is drawn on every invoice page and the
            // ticket header is added to every ticket.
            PageFormatType = FormatType.Email;
            extraSettings = _extraSettings;
            // Open must come before GenerateReportData, because iTextSharp accepts Add and NewPage
            // calls only on an open document.
            PDFDocument.Open();
            GenerateReportData();
            
            // Close finishes the PDF into DocumentMemoryStream, and also closes the stream when
            // the writer's CloseStream is true.
            PDFDocument.Close();

            try
            {
                // Rewinds so callers read from the start. On a stream that Close has already
                // closed, setting Position throws ObjectDisposedException; the empty catch absorbs
                // it so the stream is still returned.
                DocumentMemoryStream.Position = 0;
            }
            catch
            {
            }
            return DocumentMemoryStream;
        }

        private void GenerateReportData()
        {
            var color = BaseColor.BLACK;
            // Loaded once per run from the sender's image URL. A null result skips the logo in
            // AddBackground and leaves a blank cell in the ticket header.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            // The caller's values are kept here so the per-record override below can be undone at
            // the start of every later record.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            // Reset because CurrentRecord is thread-static and would otherwise carry over from an
            // earlier run on the same thread.
            CurrentRecord = 0;

            // The loop compares with != against the list count, so an empty list produces no pages
            // at all. CurrentRecord is static per thread, so every instance on the thread shares
            // this cursor, and every Add* method indexes _reportItems with it.
            while (CurrentRecord != _reportItems.Count)
            {
                // Set back to true for each record because AddTickets turns it off for ticket
                // pages. The watermark handler reads it as each page ends.
                isInvoicePage = true;
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;

                //If it's arrear and consolidated invoice give it the right headers/msg.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C'
                    && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                    // This writes into the shared extraSettings object; the values it had at the
                    // start of the run are put back before each record.
                    extraSettings.AddressPosition = AddressPosition.Left;
                    // Example: a consolidated arrears record whose site is named "North Yard" gets
                    // the left address position and the message "Consolidated Invoice. Site: North
                    // Yard" for that record only.
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }
                // Draw Background
                if (PageFormatType.Equals(FormatType.Email))
                {
                    // Draws the frame, sender block, captions and payment terms for the record's
                    // first page; continuation pages repeat this further down.
                    AddBackground();
                }
                // Both read the record at CurrentRecord. AddHeader draws at fixed coordinates,
                // while AddMessageBoxes adds content to the document flow at the current position.
                AddHeader();
                AddMessageBoxes();

                // Table Content and amount below
                // If we need to add a new page
                int rowsPerPage = 12;

                // Page capacity starts at 12 product rows and shrinks for extra content: 2 for a
                // non-credit advance, 4 when a footer sub-image is set, and 2 when there is a run
                // message. Example: a non-credit advance with a run message and no sub-image gets
                // 12 - 2 - 2 = 8 rows; all three together leave 4.
                if (_reportItems[CurrentRecord].InvType == InvoiceType.Advance && !_reportItems[CurrentRecord].CreditNote)
                {
                    rowsPerPage -= 2;
                }
                if (extraSettings.FooterSubImg != null)
                {
                    rowsPerPage -= 4;
                }
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    rowsPerPage -= 2;
                }

                // A record whose rows fit, including one with no products, gets a single page with
                // totals. For no products, from and to are both 0.
                if (_reportItems[CurrentRecord].Products.Count <= rowsPerPage)
                {
                    // Add data Rows
                    AddDataRows(0, _reportItems[CurrentRecord].Products.Count);
                    // Add Footer
                    AddFooter(true);
                }
                else
                {
                    // Slices the products into pages of rowsPerPage2 rows, and only the slice that
                    // reaches the end gets totals. Example: 20 products at 12 rows per page give
                    // slices 0–12 and 12–20, with AddFooter(false) on the first page and
                    // AddFooter(true) on the second.
                    var rowsPerPage2 = rowsPerPage;
                    var from = 0;
                    var includeFooterTotals = false;
                    while (from < _reportItems[CurrentRecord].Products.Count)
                    {
                        var to = from + rowsPerPage2;
                        // When the next slice would reach or pass the end, it is clipped to the
                        // product count and flagged as the totals page. The loop then ends after
                        // this slice, because from moves past the count.
                        if (from + rowsPerPage2 >= _reportItems[CurrentRecord].Products.Count)
                        {
                            to = _reportItems[CurrentRecord].Products.Count;
                            includeFooterTotals = true;
                        }
                        // Page one already has its frame from above. Only later slices start a new
                        // page and redraw the frame, header and message box before their rows.
                        if (from > 0)
                        {
                            // If it's the first row then it will be added when the document is opened.
                            // New Page
                            PDFDocument.NewPage();
                            // Draw Background
                            if (PageFormatType.Equals(FormatType.Email))
                            {
                                AddBackground();
                            }
                            AddHeader();
                            AddMessageBoxes();
                        }
                        // The row methods index Products from from up to, but not including, to.
                        AddDataRows(from, to);
                        if (includeFooterTotals)
                        {
                            AddFooter(true);
                        }
                        else
                        {
                            // Intermediate pages still get the query notice and delivery address,
                            // but not the totals table.
                            AddFooter(false);
                        }
                        from += rowsPerPage2;
                    }
                }

                // Ends the record's last invoice page, so tickets or the next record start on a
                // fresh page. The watermark handler runs for this page now, while isInvoicePage is
                // still true.
                PDFDocument.NewPage();

                // tickets
                if (PDFBase.AttachTickets)
                {
                    // Ticket pages follow the record's invoice pages, and AddTickets switches the
                    // watermark off before adding them.
                    AddTickets();
                }

                // Advancing the thread-static cursor moves every Add* method on to the next
                // record.
                CurrentRecord++;
            }
        }

        /// <summary>
        /// Paints the static page frame straight onto the writer's content at fixed A4 coordinates,
        /// so it lands in the same place on every page whatever the flow content. It draws the
        /// sender block, logo, four captions, the ruled product box, the four-row totals box and
        /// the payment terms. AddHeader and AddFooter place their values inside these shapes.
        /// </summary>
        private void AddBackground()
        {
            var pdfContentByte = pdfWrite.DirectContent;
            // Address to top left
            var ct = new ColumnText(pdfContentByte);
            // The first present part is written bare and later ones get a ", " prefix, so there is
            // no leading comma when Address1 is empty. Phone, email, website and VAT number each
            // start a new line. Example: Address1 "Unit 4", Town "Northtown" and Telephone "555
            // 0100" give "Unit 4, Northtown\nTel: 555 0100".
            var sbFormatAddress = new StringBuilder();
            if (!string.IsNullOrEmpty(Sender.Address1))
            {
                sbFormatAddress.Append(string.Format("{0}", Sender.Address1));
            }
            if (!string.IsNullOrEmpty(Sender.Address2))
            {
                sbFormatAddress.Append(string.Format(", {0}", Sender.Address2));
            }
            if (!string.IsNullOrEmpty(Sender.Address3))
            {
                sbFormatAddress.Append(string.Format(", {0}", Sender.Address3));
            }
            if (!string.IsNullOrEmpty(Sender.Address4))
            {
                sbFormatAddress.Append(string.Format(", {0}", Sender.Address4));
            }
            if (!string.IsNullOrEmpty(Sender.Town))
            {
                sbFormatAddress.Append(string.Format(", {0}", Sender.Town));
            }
            if (!string.IsNullOrEmpty(Sender.Postcode))
            {
                sbFormatAddress.Append(string.Format(", {0}", Sender.Postcode));
            }
            if (!string.IsNullOrEmpty(Sender.Telephone))
            {
                sbFormatAddress.Append(string.Format("\nTel: {0}", Sender.Telephone));
            }
            if (!string.IsNullOrEmpty(Sender.Email))
            {
                sbFormatAddress.Append(string.Format("\nEmail: {0}", Sender.Email));
            }
            if (!string.IsNullOrEmpty(Sender.Website))
            {
                sbFormatAddress.Append(string.Format("\n{0}", Sender.Website));
            }
            if (!string.IsNullOrEmpty(Sender.VatNo))
            {
                sbFormatAddress.Append(string.Format("\nVat No. {0}", Sender.VatNo));
            }


            Phrase myText = new Phrase(sbFormatAddress.ToString(),
                FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK));
            // Column from x 30 to 250 and y 700 to 815, with 12-point leading. Go is called once,
            // so text that does not fit in the column is not drawn.
            ct.SetSimpleColumn(myText, 30, 700, 250, 815, 12, Element.ALIGN_LEFT);
            ct.Go();

            if (hi != null)
            {
                // The logo's lower-left corner is placed at 353,745, and the image is scaled to
                // fit within 210 by 180 points, keeping its aspect ratio.
                hi.SetAbsolutePosition(353, 745);
                hi.ScaleToFit(210f, 180f);
                pdfContentByte.AddImage(hi);
            }

            ct = new ColumnText(pdfContentByte);
            // Info to the right
            myText = new Phrase("DOCUMENT NO.",
                FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK));
            // The four captions sit in a column from x 365 to 440. AddHeader writes their values
            // from x 500 in columns with the same y ranges, so each value lines up with its
            // caption.
            ct.SetSimpleColumn(myText, 365, 654, 440, 720, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(pdfContentByte);
            myText = new Phrase("DATE/TAX POINT",
                FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(myText, 365, 627, 440, 696, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(pdfContentByte);
            myText = new Phrase("ORDER NO.",
                FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(myText, 365, 601, 440, 672, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(pdfContentByte);
            myText = new Phrase("ACCOUNT NO.",
                FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(myText, 365, 573, 440, 648, 10, Element.ALIGN_LEFT);
            ct.Go();

            // Main Empty Box
            pdfContentByte.SaveState();
            // SaveState and RestoreState around the strokes keep this line width and stroke colour
            // from affecting anything drawn later on the same content.
            pdfContentByte.SetLineWidth(.3f);
            pdfContentByte.SetColorStroke(PDFBase.TableFontColour);

            // Product box from x 30 to 570 and y 186 to 577. The line at y 550 marks off the
            // heading row, and the vertical at x 520 the last column.
            pdfContentByte.MoveTo(30, 577);
            pdfContentByte.LineTo(570, 577);
            pdfContentByte.LineTo(570, 186);
            pdfContentByte.LineTo(30, 186);
            pdfContentByte.LineTo(30, 577);


            pdfContentByte.MoveTo(30, 550);
            pdfContentByte.LineTo(570, 550);


            pdfContentByte.MoveTo(520, 577);
            pdfContentByte.LineTo(520, 186);

            // Col Bottom of cost info
            pdfContentByte.MoveTo(370, 168);
            // Totals box from x 370 to 570 and y 72 to 168, with a divider at x 520. The lines at
            // 144, 120 and 96 split its 96-point height into four 24-point rows, matching the four
            // 24-point rows AddFooter writes from y 164.
            pdfContentByte.LineTo(570, 168);
            pdfContentByte.LineTo(570, 72);
            pdfContentByte.LineTo(370, 72);
            pdfContentByte.LineTo(370, 168);
            pdfContentByte.MoveTo(520, 168);
            pdfContentByte.LineTo(520, 72);

            // 3rd line of cost info
            pdfContentByte.MoveTo(370, 144);
            pdfContentByte.LineTo(570, 144);
            // 2nd line of cost info
            pdfContentByte.MoveTo(370, 120);
            pdfContentByte.LineTo(570, 120);
            // 3rd line of cost info
            pdfContentByte.MoveTo(370, 96);
            pdfContentByte.LineTo(570, 96);
            // One Stroke paints all the paths built since SaveState.
            pdfContentByte.Stroke();
            pdfContentByte.RestoreState();

            // Add Payment Terms
            ct = new ColumnText(pdfContentByte);
            // Payment terms from the settings, centred in a strip from y 10 to 65 across the
            // bottom of the page.
            myText = new Phrase(extraSettings.FooterMessage,
                FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, PDFBase.TableFontColour));
            ct.SetSimpleColumn(myText, 20, 10, 560, 65, 10, Element.ALIGN_CENTER);
            ct.Go();
        }

        /// <summary>
        /// Writes the per-record values into the frame that AddBackground drew: the document type
        /// title, invoice address, document number, date, order number and account number, plus a
        /// page label for credit notes. All positions are absolute, so calling it again on a
        /// continuation page repeats the same header.
        /// </summary>
        private void AddHeader()
        {
            var pdfContentByte = pdfWrite.DirectContent;
            var docType = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : "INVOICE";
            var ct = new ColumnText(pdfContentByte);
            var myText = new Phrase(docType,
                FontFactory.GetFont("Helvetica", 18f, Font.BOLD, BaseColor.BLACK));
            // The credit-note title column starts 5 points further left than the invoice one; both
            // titles are centred within their column.
            if (_reportItems[CurrentRecord].CreditNote)
            {
                ct.SetSimpleColumn(myText, 375, 150, 550, 610, 12, Element.ALIGN_CENTER);
            }
            else
            {
                ct.SetSimpleColumn(myText, 380, 150, 550, 610, 12, Element.ALIGN_CENTER);
            }

            ct.Go();

            //Add invoice address
            var invAddress = new List<string>();

            // Only non-empty parts are kept, joined with carriage returns. The two leading returns
            // push the first line down two leading steps inside the column, and the whole block is
            // upper-cased.
            var address = _reportItems[CurrentRecord].InvoiceAddress;
            if (!string.IsNullOrEmpty(address.Name)) invAddress.Add(address.Name);
            if (!string.IsNullOrEmpty(address.Address1)) invAddress.Add(address.Address1);
            if (!string.IsNullOrEmpty(address.Address2)) invAddress.Add(address.Address2);
            if (!string.IsNullOrEmpty(address.Address3)) invAddress.Add(address.Address3);
            if (!string.IsNullOrEmpty(address.Address4)) invAddress.Add(address.Address4);
            if (!string.IsNullOrEmpty(address.Address5)) invAddress.Add(address.Address5);
            if (!string.IsNullOrEmpty(address.Postcode)) invAddress.Add(address.Postcode);
            var allAddress = string.Join("\r", invAddress.ToArray());
            allAddress = "\r\r" + allAddress;

            // Add Address
            ct = new ColumnText(pdfContentByte);
            myText = new Phrase(allAddress.ToUpper(),
                FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(myText, 60, 590, 298, 720, 12, Element.ALIGN_LEFT);
            ct.Go();

            // Add Info to the right
            ct = new ColumnText(pdfContentByte);
            // Document number, date, order number and account number each sit in a column from x
            // 500 to 550, level with their caption.
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger), 500,
                654, 550, 720, 9, Element.ALIGN_LEFT);
            ct.Go();


            ct = new ColumnText(pdfContentByte);
            // The date is always printed as two-digit day, two-digit month and four-digit year,
            // separated by dashes.
            ct.SetSimpleColumn(
                new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFontLarger), 500,
                627, 550, 696, 9, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(pdfContentByte);
            // The order number is shown only for GroupingLevel2 records; otherwise an empty phrase
            // is written and the caption's value stays blank.
            if (_reportItems[CurrentRecord].GroupingLevel2)
            {
                ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].OrderNo, TableDataFontLarger), 500, 595, 550,
                    672, 9, Element.ALIGN_LEFT);
            }
            else
            {
                ct.SetSimpleColumn(new Phrase("", TableDataFontLarger), 500, 595, 550, 616, 10, Element.ALIGN_LEFT);
            }
            ct.Go();

            ct = new ColumnText(pdfContentByte);
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].AccountNo.ToString(), TableDataFontLarger), 500,
                573, 550, 648, 9, Element.ALIGN_LEFT);
            ct.Go();
            
            if (_reportItems[CurrentRecord].CreditNote)
            {
                ct = new ColumnText(pdfContentByte);
                // The label shows PDFDocument.PageNumber plus one.
                var myText2 = new Phrase(string.Format("Credit Note       Page {0}", (PDFDocument.PageNumber + 1)),
                    TableDataFont);
                ct.SetSimpleColumn(myText2, 30, 548, 550, 592, 10, Element.ALIGN_LEFT);
                ct.Go();
            }
        }

        /// <summary>
        /// Puts the record's run message, if it has one, in a bordered centre cell between two
        /// narrow blank cells, added to the flow at the current position. Relative widths of 5, 500
        /// and 5 give the message about 98% of the table width.
        /// </summary>
        private void AddMessageBoxes()
        {
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                var tableMsg = PDFBase.CreateTable(new[] {5f, 500, 5}, 5, 0f, "none");
                var cellMsg = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, ug));
                cellMsg.BorderWidth = 0;
                cellMsg.Padding = 5f;
                // The border width set last wins, so the message cell gets a 1-point light grey
                // border and 5 points of padding.
                cellMsg.BorderWidth = 1;
                cellMsg.BorderColor = WebColors.GetRgbColor("lightgrey");
                tableMsg.AddCell("");
                tableMsg.AddCell(cellMsg);
                tableMsg.AddCell("");
                PDFDocument.Add(tableMsg);
            }
            // Due to flakey conditions down below
            // don't mess, just leave the line below
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, BaseColor.BLACK)));
        }
        /// <summary>
        /// Chooses the row layout for the current record. Credit notes use AddCreditNoteRows
        /// whatever their type. For invoices, Arrears uses the consolidated layout when
        /// ItemGroupType is 'C' and the plain one otherwise; ContractAdvance draws no rows, and any
        /// other type matches no case and also draws none.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            if (_reportItems[CurrentRecord].CreditNote)
            {
                AddCreditNoteRows(from, to);
            }
            else
            {
                switch (_reportItems[CurrentRecord].InvType)
                {
                    case InvoiceType.ContractAdvance:
                        break;
                    case InvoiceType.Arrears:
                        if (_reportItems[CurrentRecord].ItemGroupType == 'C')
                        {
                            AddConsolidatedArrearsRows(from, to);
                        }
                        else
                        {
                            AddArrearsRows(@from, to);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Turns the watermark off for the ticket pages that follow; GenerateReportData turns it
        /// back on for the next record.
        /// </summary>
        private void AddTickets()
        {
            isInvoicePage = false;
            // A null ticket list adds nothing, but the watermark stays off until the next record
            // starts.
            if (_reportItems[CurrentRecord].TicketDetails != null)
                GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// Adds pages for each ticket in order, choosing the layout by EventTypeId: 3 skip, 4
        /// material, 1 single charge, and 6 tonnage only for external suppliers. Any other id, or
        /// type 6 without an external supplier, gets no ticket page but can still get its images.
        /// </summary>
        private void GenerateTickets(List<Common.Transactions.TransactionSkipReportHelper.TransactionOut> data)
        {
            var count = 0;
            // Walks the list by index until count reaches its length. The list is never null here,
            // because AddTickets checks for that first.
            while (count != data.Count)
            {
                //Based on ticket type, add relevant ticket values
                if (data[count].EventTypeId == 3)
                {
                    //SKIP
                    GenerateSkipTicket(data[count]);
                }
                else if (data[count].EventTypeId == 4)
                {
                    //TIPP
                    GenerateMaterialTicket(data[count]);
                }
                else if (data[count].EventTypeId == 1)
                {
                    //PRODUCT
                    GenerateSingleChargeTicket(data[count]);
                }
                else if (data[count].EventTypeId == 6)
                {
                    //WEIGHT ONLY
                    if (data[count].ExternalSupplier)
                    {
                        //external supplier
                        GenerateTonnageTicket(data[count].WeighbridgeTicket);
                        // The tonnage layout does not end its own page, so the new page here keeps
                        // the next ticket off it.
                        PDFDocument.NewPage();
                    }
                }

                if (IncludeTicketImages)
                {
                    //Add images for ticket
                    var tableOne = PDFBase.CreateTable(new[] { 100f }, 10, 0f, "none");

                    // Each associated image goes in its own row of a one-column table, which is
                    // then added and followed by a new page. The colour argument is the colour
                    // iTextSharp uses in place of transparent pixels.
                    if (data[count].AssociatedImages != null)
                    {
                        foreach (System.Drawing.Image image in data[count].AssociatedImages)
                        {
                            tableOne.AddCell(Image.GetInstance(image, BaseColor.RED));
                        }
                        PDFDocument.Add(tableOne);
                        PDFDocument.NewPage();
                    }
                }
                count++;
            }
        }

        /// <summary>
        /// Lays out a weighbridge ticket in flow order: a four-cell header, account and delivery
        /// addresses, a nine-column item table, two signature boxes and the sender's registration
        /// footer. Blank paragraphs between the tables add vertical space. Exceptions are caught
        /// and only their message read, so after a failure whatever was already added stays and
        /// control returns to the caller.
        /// </summary>
        private void GenerateTonnageTicket(Common.WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {
            try
            {
                AddTicketGenericHeader();
                PDFDocument.Add(new Paragraph(" "));
                // The same four equal widths go to both CreateTable and SetWidths; equal relative
                // widths split the table into quarters.
                var headerTable = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0f, "none");
                headerTable.SetWidths(new[] { 20f, 20f, 20f, 20f });
                //Add columns that are combined
                headerTable.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                headerTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                headerTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                headerTable.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));

                PDFDocument.Add(headerTable);
                PDFDocument.Add(new Paragraph(" "));

                var headerAddress = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0f, "none");
                headerAddress.SetWidths(new[] { 50f, 50f });
                //Add columns that are combined
                headerAddress.AddCell(new Phrase("Account Address:", TableDataFontBold));
                headerAddress.AddCell(new Phrase("Delivery Address:", TableDataFontBold));

                // Each address cell always has five lines, so empty parts still take a line and
                // both cells stay aligned line for line.
                headerAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.AccountName, ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressPostcode),
                    TableDataFont));
                headerAddress.AddCell(new Phrase(
                    string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.DeliveryAddressName, ticket.DeliveryAddressLine1,
                        ticket.DeliveryAddressLine2, ticket.DeliveryAddressLine3, ticket.DeliveryAddressPostcode),
                    TableDataFont));

                PDFDocument.Add(headerAddress);
                PDFDocument.Add(new Paragraph(" "));

                // Nine equal columns: a heading row of labels, then one row of nine cells per
                // item, so every item row is complete.
                var infoTable = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f }, 4, 0f, "none");
                infoTable.SetWidths(new[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f });
                var headerFont = TableDataFontBold;
                infoTable.AddCell(new Paragraph("Product", headerFont));
                infoTable.AddCell(new Paragraph("Unit", headerFont));
                infoTable.AddCell(new Paragraph("Container", headerFont));
                infoTable.AddCell(new Paragraph("Qty", headerFont));
                infoTable.AddCell(new Paragraph("Tare", headerFont));
                infoTable.AddCell(new Paragraph("Gross", headerFont));
                infoTable.AddCell(new Paragraph("Nett", headerFont));
                infoTable.AddCell(new Paragraph("PPU", headerFont));
                infoTable.AddCell(new Paragraph("Nett Total", headerFont));
                var itemFont = FontFactory.GetFont("Helvetica", 8f, PdfContentByte.ALIGN_LEFT, BaseColor.BLACK);
                foreach (var item in ticket.Items)
                {
                    infoTable.AddCell(new Paragraph(item.Product, itemFont));
                    infoTable.AddCell(new Paragraph(item.Unit, itemFont));
                    infoTable.AddCell(new Paragraph(item.Container, itemFont));
                    infoTable.AddCell(new Paragraph(item.Qty.ToString(), itemFont));
                    infoTable.AddCell(new Paragraph(item.WeightTare.ToString(), itemFont));
                    infoTable.AddCell(new Paragraph(item.WeightGross.ToString(), itemFont));
                    infoTable.AddCell(new Paragraph(item.WeightNett.ToString(), itemFont));
                    infoTable.AddCell(new Paragraph(item.PPU, itemFont));
                    infoTable.AddCell(new Paragraph(item.Net, itemFont));
                }

                PDFDocument.Add(infoTable);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                var signaturesTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0f, "none");
                signaturesTable.SetWidths(new[] { 50f, 50f });
                //Add columns that are combined
                signaturesTable.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                signaturesTable.AddCell(new Phrase("Driver Signature: ", TableDataFont));

                // FixedHeight is set after the two label cells were added, so only the signature
                // row that follows is 100 points tall. A missing signature gets an empty cell to
                // keep that row complete.
                signaturesTable.DefaultCell.FixedHeight = 100f;
                if (ticket.OperatorSignature != null)
                {
                    signaturesTable.AddCell(Image.GetInstance(ticket.OperatorSignature, ImageFormat.Png));
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    signaturesTable.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Png));
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(signaturesTable);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                var footerInfo = PDFBase.CreateTable(new[] { 100f }, 4, 0f, "none");

                // Five leading carriage returns push the registration lines down inside the cell.
                // The sender fields come from the thread-static Sender set in GeneratePDF.
                var message = "\r\r\r\r\r";

                message = message + Sender.Name + ". Company Registration: " + Sender.LicenceNo +
                          "  VAT Registration No: " + Sender.VatNo +
                          " SIC Code 38.11\r";
                message = message + "Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " + Sender.WasteCarrierNo + " Issued by the Environmental Agency";
                var headerInfoTable = new PdfPCell(new Phrase(message,
                    FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                headerInfoTable.Colspan = 2;
                headerInfoTable.Border = 0;
                headerInfoTable.HorizontalAlignment = Element.ALIGN_CENTER;

                footerInfo.AddCell(headerInfoTable);

                PDFDocument.Add(footerInfo);
            }
            catch (Exception e)
            {
                var msg = e.Message;
            }
        }

        /// <summary>
        /// Lays out the ticket used for EventTypeId 4: a header grid, account and delivery
        /// addresses, a product table and four signature boxes, then a new page. Unlike the skip
        /// and single-charge layouts, its catch rethrows, so an exception here leaves
        /// GenerateTickets and propagates out of GeneratePDF.
        /// </summary>
        private void GenerateMaterialTicket(Common.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                var headerFont = TableDataFont;
                var headerFontBold = TableDataFontBold;

                PDFDocument.Add(new Paragraph(" "));
                var headerTable = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0f, "none");
                headerTable.SetWidths(new[] { 20f, 20f, 20f, 20f });
                //Add columns that are combined
                headerTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, headerFontBold));
                headerTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, headerFontBold));
                headerTable.AddCell(new Phrase("Date: " + ticket.Date, headerFontBold));

                headerTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), headerFontBold));
                headerTable.SetWidths(new[] { 20f, 20f, 20f, 20f });
                // ParkingTicket holds a boolean as text. Empty gives "No"; otherwise
                // Convert.ToBoolean parses it, accepting "true" or "false" in any case and
                // throwing FormatException for anything else.
                headerTable.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), headerFont));
                // An empty ParkingTicketValue counts as zero. The charge is formatted as currency
                // for the current culture, so "12.5" shows as £12.50 under a UK culture.
                headerTable.AddCell(
                    new Phrase("Parking Ticket Charge: " + $"{(string.IsNullOrEmpty(ticket.ParkingTicketValue) ? decimal.Zero : Convert.ToDecimal(ticket.ParkingTicketValue)):C}", headerFont));
                headerTable.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"),
                    headerFont));
                headerTable.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason,
                    headerFont));

                headerTable.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, headerFont));
                headerTable.AddCell(new Paragraph("Driver: " + ticket.Driver, headerFont));

                // The tip ticket number and outlet appear only when present and different from the
                // ticket number. Otherwise two blank cells keep the third row at four cells, since
                // iTextSharp does not render a row left incomplete.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    headerTable.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, headerFont));
                    headerTable.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, headerFont));
                }else
                {
                    headerTable.AddCell(new Paragraph(" ", headerFont));
                    headerTable.AddCell(new Paragraph(" ", headerFont));
                }

                // Notes add a single cell spanning all four columns, so its row is complete.
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    // DefaultCell.Colspan stays 4 for any later cell in this table, but the notes
                    // cell is the last one added to it.
                    headerTable.DefaultCell.Colspan = 4;
                    headerTable.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, headerFont));
                }

                PDFDocument.Add(headerTable);
                PDFDocument.Add(new Paragraph(" "));

                var headerAddress = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0f, "none");
                headerAddress.SetWidths(new[] { 50f, 50f });
                //Add columns that are combined
                headerAddress.AddCell(new Phrase("Account Address:", headerFontBold));
                headerAddress.AddCell(new Phrase("Delivery Address:", headerFontBold));

                // The account block has six lines starting with the account number; the delivery
                // block has seven, starting with the address number and name.
                headerAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode),
                    headerFont));
                headerAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1,
                    ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode),
                    headerFont));

                PDFDocument.Add(headerAddress);
                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                // Relative widths 15, 5, 10, 10, 10 and 10 sum to 60, so the product column gets a
                // quarter of the table and SIC a twelfth.
                var acInfo = PDFBase.CreateTable(new[] { 15f, 5f, 10f, 10f, 10f, 10f }, 4, 0f, "none");
                acInfo.AddCell(new Paragraph("Product", headerFontBold));
                acInfo.AddCell(new Paragraph("SIC", headerFontBold));
                acInfo.AddCell(new Paragraph("EWC", headerFontBold));
                acInfo.AddCell(new Paragraph("Unit", headerFontBold));
                acInfo.AddCell(new Paragraph("Outlet", headerFontBold));
                acInfo.AddCell(new Paragraph("Qty", headerFontBold));

                // One six-cell row per transaction item; Select(x => x) passes the items through
                // unchanged.
                foreach (var item in ticket.TransactionItems.Select(x => x))
                {
                    acInfo.AddCell(new Paragraph(item.Product, headerFont));
                    acInfo.AddCell(new Paragraph(item.SicCode, headerFont));
                    acInfo.AddCell(new Paragraph(item.EwcCode, headerFont));
                    acInfo.AddCell(new Paragraph(item.UnitofSale, headerFont));
                    acInfo.AddCell(new Paragraph(item.Outlet, headerFont));
                    acInfo.AddCell(new Paragraph(item.Quantity.ToString(), headerFont));
                }

                PDFDocument.Add(acInfo);
                PDFDocument.Add(new Paragraph(" "));


                PDFDocument.Add(new Paragraph(" "));

                // Two columns and four rows: from-side labels, their signatures, to-side labels,
                // then their signatures. A missing signature becomes an empty cell so each row
                // stays complete.
                var signaturesTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0f, "none");
                signaturesTable.SetWidths(new[] { 50f, 50f });
                //Add columns that are combined
                signaturesTable.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, headerFont));

                signaturesTable.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, headerFont));

                if (ticket.FromOtherSignature != null)
                {
                    signaturesTable.AddCell(Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Png));
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    signaturesTable.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Png));
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }
                //Add columns that are combined
                signaturesTable.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, headerFont));


                signaturesTable.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, headerFont));

                if (ticket.ToOtherSignature != null)
                {
                    signaturesTable.AddCell(Image.GetInstance(ticket.ToOtherSignature, ImageFormat.Png));
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.ToEmployeeSigniture != null)
                {
                    signaturesTable.AddCell(Image.GetInstance(ticket.ToEmployeeSigniture, ImageFormat.Png));
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(signaturesTable);
                // Ends the ticket's page; any images are added by GenerateTickets on a new page.
                PDFDocument.NewPage();
            }
            catch (Exception e)
            {
                var msg = e.Message;

                throw e;
            }
        }

        /// <summary>
        /// Lays out the ticket for EventTypeId 1: a type, order and ticket header, sale details,
        /// addresses, permit notes, signatures and two photos, then a new page. On any exception it
        /// only starts a new page, so the next ticket begins on a fresh page and whatever was
        /// already added stays.
        /// </summary>
        private void GenerateSingleChargeTicket(Common.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                var productDescription = "";
                var productCode = "";
                var productType = "";
                //Get K so that we can get description from there
                var kTran = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                // The first item whose trimmed ActivityType is "K" supplies the product code,
                // description and unit-of-sale description. With no such item these stay empty,
                // and the product cell reads "Product: () ".
                if (kTran != null)
                {
                    productCode = kTran.Product;
                    productDescription = kTran.ProductDescription;
                    productType = kTran.UnitofSaleDescription;
                }

                var headerTable = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0f, "none");
                headerTable.SetWidths(new[] { 20f, 20f, 20f, 20f });
                //Add columns that are combined
                headerTable.AddCell(new Phrase("Type: " + productType, TableDataFontBold));
                headerTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                headerTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                // An empty fourth cell completes the four-column row.
                headerTable.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(headerTable);
                PDFDocument.Add(new Paragraph(" "));

                var headerFont = TableDataFont;

                var secondHeader = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0f, "none");
                secondHeader.SetWidths(new[] { 20f, 20f, 20f, 20f });
                //Add columns that are combined
                secondHeader.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), headerFont));
                secondHeader.AddCell(new Phrase("Date: " + ticket.Date, headerFont));
                secondHeader.AddCell(new Phrase("Product: (" + productCode + ") " + productDescription,
                    headerFont));
                secondHeader.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo,
                    headerFont));
                PDFDocument.Add(secondHeader);
                PDFDocument.Add(new Paragraph(" "));

                //Add address for collection and delivery
                var headerAddress = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0f, "none");
                headerAddress.SetWidths(new[] { 50f, 50f });
                //Add columns that are combined
                headerAddress.AddCell(new Phrase("Account Address:", TableDataFontBold));
                headerAddress.AddCell(new Phrase("Delivery Address:", TableDataFontBold));

                headerAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode),
                    TableDataFont));
                headerAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1,
                    ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode),
                    TableDataFont));

                PDFDocument.Add(headerAddress);
                PDFDocument.Add(new Paragraph(" "));

                //Add notes
                if (productCode == "PERMIT" || productCode == "PE")
                {
                    //permit add notes
                    var notes = PDFBase.CreateTable(new[] { 100f }, 4, 0f, "none");
                    // Notes are shown only when the K item's code is exactly "PERMIT" or "PE"; the
                    // comparison is case-sensitive.
                    notes.AddCell(new Paragraph("Notes: " + ticket.Notes, headerFont));
                    PDFDocument.Add(notes);
                }

                PDFDocument.Add(new Paragraph(" "));

                var signaturesTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0f, "none");
                signaturesTable.SetWidths(new[] { 50f, 50f });
                //Add columns that are combined
                signaturesTable.AddCell(
                    new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));

                // The driver column's label shows the driver's name rather than a signed-by name.
                signaturesTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                if (ticket.FromOtherSignature != null)
                {
                    signaturesTable.AddCell(Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Png));
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    signaturesTable.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Png));
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(signaturesTable);

                PDFDocument.Add(new Paragraph(" "));

                var photoTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0f, "none");
                photoTable.SetWidths(new[] { 50f, 50f });
                //Add columns that are combined

                photoTable.AddCell(new Phrase("Photo 1: ", TableDataFontBold));

                photoTable.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                // A null photo gets an empty cell, which keeps the two-column row complete.
                if (ticket.Photo1 != null)
                {
                    photoTable.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    photoTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    photoTable.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    photoTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(photoTable);
                PDFDocument.NewPage();
            }
            catch (Exception e)
            {
                var msg = e.Message;

                // Starting a new page after a failure keeps the next ticket off a partly filled
                // page.
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Lays out the ticket for EventTypeId 3 as a stack of four-column grids. It then adds the
        /// declaration, addresses, vehicle and driver, signatures, photos with the sender footer, a
        /// new page, and optionally a tonnage ticket. Failures are caught and end with a new page,
        /// as in the single-charge layout.
        /// </summary>
        private void GenerateSkipTicket(Common.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                var productDescription = "";
                var productCode = "";
                var productType = "";
                //get product description + type from ticket sup
                var kTran = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K" && x.Product.ToLower() != "permit" && x.Product.ToLower() != "pe");
                // Same K lookup as the single-charge ticket, except that items whose product is
                // "permit" or "pe" in any case are passed over, so a permit line never supplies
                // the product description.
                if (kTran != null)
                {
                    productCode = kTran.Product;
                    productDescription = kTran.ProductDescription;
                    productType = kTran.UnitofSaleDescription;
                }

                var headerTable = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0f, "none");
                headerTable.SetWidths(new[] { 20f, 20f, 20f, 20f });
                //Add columns that are combined
                headerTable.AddCell(new Phrase("Type: " + productType, TableDataFontBold));
                headerTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                headerTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                headerTable.AddCell(new Phrase("", TableDataFontBold));
                PDFDocument.Add(headerTable);
                PDFDocument.Add(new Paragraph(" "));

                var headerFont = TableDataFont;

                var secondHeader = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0f, "none");
                secondHeader.SetWidths(new[] { 20f, 20f, 20f, 20f });
                //Add columns that are combined
                secondHeader.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), headerFont));
                secondHeader.AddCell(new Phrase("Date: " + ticket.Date, headerFont));
                secondHeader.AddCell(new Phrase("Product: (" + productCode + ") " + productDescription,
                    headerFont));
                secondHeader.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo,
                    headerFont));
                PDFDocument.Add(secondHeader);
                PDFDocument.Add(new Paragraph(" "));

                //Get times for each manual/auto transactions

                var thirdHeader = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0f, "none");
                thirdHeader.SetWidths(new[] { 20f, 20f, 20f, 20f });
                //Add columns that are combined
                thirdHeader.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, headerFont));
                thirdHeader.AddCell(new Phrase("Time Start: " + ticket.TimeStart, headerFont));
                thirdHeader.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, headerFont));
                thirdHeader.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, headerFont));
                PDFDocument.Add(thirdHeader);
                PDFDocument.Add(new Paragraph(" "));

                //waiting time
                var waitingTimeTran =
                    ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");

                // The waiting-time line is the first item whose trimmed product is "WAITING TIME".
                // Without one the answer is "No" and the charge 0.00; otherwise its PaymentTotal
                // is converted to decimal and shown with two decimals, so 15 becomes "15.00".
                var waitingTime = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0f, "none");
                waitingTime.SetWidths(new[] { 20f, 20f, 20f, 20f });
                //Add columns that are combined
                waitingTime.AddCell(new Phrase("Waiting Time: " + (waitingTimeTran != null ? "Yes" : "No"),
                    headerFont));
                waitingTime.AddCell(
                    new Phrase("Waiting Time Charge: " +
                               (waitingTimeTran == null
                                   ? decimal.Zero
                                   : Convert.ToDecimal(waitingTimeTran.PaymentTotal)).ToString("0.00"),
                        headerFont));
                waitingTime.AddCell(new Phrase("Waste Type Code/Confirmed:", headerFont));
                waitingTime.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc,
                    headerFont));

                PDFDocument.Add(waitingTime);
                PDFDocument.Add(new Paragraph(" "));

                //Parking
                var parking = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0f, "none");
                parking.SetWidths(new[] { 20f, 20f, 20f, 20f });
                //Add columns that are combined
                parking.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), headerFont));
                // Unlike the material ticket, the parking value here is printed with decimal's
                // default formatting and no currency symbol.
                parking.AddCell(
                    new Phrase(
                        "Parking Ticket Value: " +
                        (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? decimal.Zero : Convert.ToDecimal(ticket.ParkingTicketValue)),
                        headerFont));
                parking.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"),
                    headerFont));
                parking.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason,
                    headerFont));
                PDFDocument.Add(parking);

                PDFDocument.Add(new Paragraph(" "));

                // Skip numbers come from the first transaction item only. The row is added only
                // when at least one of the two is non-empty, and two blank cells complete it.
                if (ticket.TransactionItems.Count > 0)
                {
                    string skipNoCollected = "";
                    string skipNoDelivered = "";
                    skipNoCollected = ticket.TransactionItems[0].SkipCollectedNo;
                    skipNoDelivered = ticket.TransactionItems[0].SkipDeliveredNo;
                    if (!string.IsNullOrEmpty(skipNoCollected) || !string.IsNullOrEmpty(skipNoDelivered))
                    {
                        var skipNo = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0f, "none");
                        skipNo.SetWidths(new[] { 20f, 20f, 20f, 20f });
                        //Add columns that are combined
                        skipNo.AddCell(new Phrase("Skip Col No: " + skipNoCollected, headerFont));
                        skipNo.AddCell(new Phrase("Skip Del No: " + skipNoDelivered, headerFont));
                        skipNo.AddCell(new Phrase("", headerFont));
                        skipNo.AddCell(new Phrase("", headerFont));
                        PDFDocument.Add(skipNo);
                        PDFDocument.Add(new Paragraph(" "));
                    }
                }


                // Eight cells make two rows: the two tallies padded with two blanks, then gross,
                // tare and net weights and a blank. Weights are rounded to whole units and missing
                // ones print "0"; 1234.6 shows as "1235".
                var grosstare = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0f, "none");
                grosstare.SetWidths(new[] { 20f, 20f, 20f, 20f });
                //Add columns that are combined
                grosstare.AddCell(new Phrase(
                    "Tally 1: " + (string.IsNullOrEmpty(ticket.GrossTally) ? "" : ticket.GrossTally.Trim()),
                    headerFont));
                grosstare.AddCell(
                    new Phrase("Tally 2: " + (string.IsNullOrEmpty(ticket.TareTally) ? "" : ticket.TareTally.Trim()),
                        headerFont));

                // New blank cell
                grosstare.AddCell(new Phrase(" ", headerFont));
                grosstare.AddCell(new Phrase(" ", headerFont));
                grosstare.AddCell(new Phrase(
                    "Gross Weight: " + (ticket.GrossWeight.HasValue ? ticket.GrossWeight.Value.ToString("0") : "0"),
                    headerFont));
                grosstare.AddCell(new Phrase("Tare Weight: " + (ticket.TareWeight.HasValue ? ticket.TareWeight.Value.ToString("0") : "0"),
                    headerFont));
                grosstare.AddCell(new Phrase("Net Weight: " +
                                             (ticket.NetWeight.HasValue ? ticket.NetWeight.Value.ToString("0") : "0"),
                    headerFont));

                grosstare.AddCell(new Phrase(" ",
                    headerFont));
                PDFDocument.Add(grosstare);
                PDFDocument.Add(new Paragraph(" "));

                var sicRow = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0f, "none");
                sicRow.SetWidths(new[] { 20f, 20f, 20f, 20f });
                //Add columns that are combined
                sicRow.AddCell(new Phrase("SIC Code: " + ticket.SicCode, headerFont));
                var ewcCode = "";
                // The EWC code comes from the first transaction item when there is one, otherwise
                // from the ticket itself.
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewcCode = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewcCode = ticket.EwcCode;
                }
                sicRow.AddCell(new Phrase(
                    "EWC Code: " + ewcCode,
                    headerFont));
                // The disposal-site cell spans the last two columns, completing the row after SIC
                // and EWC.
                sicRow.DefaultCell.Colspan = 2;
                sicRow.AddCell(new Phrase(
                    "Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName,
                    headerFont));
                PDFDocument.Add(sicRow);
                PDFDocument.Add(new Paragraph(" "));

                var secondNotesTable = PDFBase.CreateTable(new[] { 100f }, 4, 0f, "none");
                // A fixed declaration sentence, alone in a one-column table.
                secondNotesTable.AddCell(
                    new Phrase(
                        "‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’",
                        headerFont));
                PDFDocument.Add(secondNotesTable);

                PDFDocument.Add(new Paragraph(" "));

                var headerAddress = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0f, "none");
                headerAddress.SetWidths(new[] { 50f, 50f });
                //Add columns that are combined
                headerAddress.AddCell(new Phrase("Account Address:", TableDataFontBold));
                headerAddress.AddCell(new Phrase("Delivery Address:", TableDataFontBold));

                headerAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode),
                    TableDataFont));
                headerAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1,
                    ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode),
                    TableDataFont));

                PDFDocument.Add(headerAddress);
                PDFDocument.Add(new Paragraph(" "));

                // A one-column table, so vehicle and driver are on separate rows.
                var driverAndVehicleInfo = PDFBase.CreateTable(new[] { 100f }, 4, 0f, "none");
                driverAndVehicleInfo.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, headerFont));
                driverAndVehicleInfo.AddCell(new Paragraph("Driver: " + ticket.Driver, headerFont));
                PDFDocument.Add(driverAndVehicleInfo);
                PDFDocument.Add(new Paragraph(" "));

                var signatures = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0f, "none");
                signatures.SetWidths(new[] { 50f, 50f });
                //Add columns that are combined
                signatures.AddCell(
                    new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));

                signatures.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                if (ticket.FromOtherSignature != null)
                {
                    signatures.AddCell(Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Png
                        ));
                }
                else
                {
                    signatures.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    signatures.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Png
                        ));
                }
                else
                {
                    signatures.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(signatures);

                PDFDocument.Add(new Paragraph(" "));

                var photoTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0f, "none");
                photoTable.SetWidths(new[] { 50f, 50f });
                //Add columns that are combined

                photoTable.AddCell(new Phrase("Photo 1: ", TableDataFontBold));

                photoTable.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                if (ticket.Photo1 != null)
                {
                    photoTable.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    photoTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    photoTable.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    photoTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                // This registration footer goes into the photo table with a span of 2, forming a
                // full-width row under the photos rather than a separate table.
                var message = "\r\r\r\r\r";

                message = message + Sender.Name + ". Company Registration: " + Sender.LicenceNo +
                          "  VAT Registration No: " + Sender.VatNo +
                          " SIC Code 38.11\r";
                message = message + "Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " + Sender.WasteCarrierNo + " Issued by the Environmental Agency";
                var headerInfoTable = new PdfPCell(new Phrase(message,
                    FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                headerInfoTable.Colspan = 2;
                headerInfoTable.Border = 0;
                headerInfoTable.HorizontalAlignment = Element.ALIGN_CENTER;

                photoTable.AddCell(headerInfoTable);

                PDFDocument.Add(photoTable);
                PDFDocument.NewPage();

                // The weighbridge ticket is added, on its own page, only when its items' NetValue
                // sum is above zero. Items of 0 and 0 add nothing; items of 0 and 2.4 add the
                // page.
                if (ticket.WeighbridgeTicket != null &&
                    ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > decimal.Zero)
                {
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception e)
            {
                var msg = e.Message;

                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Adds the ticket page header to the flow: a logo cell, a narrow spacer and a fixed,
        /// centred company block in 70:5:25 columns. It runs only when PageFormatType is not Print,
        /// and GeneratePDF sets Email.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            if (PageFormatType != FormatType.Print)
            {
                PdfPTable headerTable = PDFBase.CreateTable(new[] { 70f, 5f, 25f }, 4, 0f, "none");
                headerTable.SetWidths(new[] { 70f, 5f, 25f });
                //Add columns that are combined

                PdfPTable imageTable = null;

                if (hi != null)
                {
                    // Rescales the shared logo to fit 160 by 65 points; AddBackground rescales it
                    // again before its own use.
                    hi.ScaleToFit(160f, 65f);

                    imageTable = PDFBase.CreateTable(new[] { 100f }, 0, 0f, "none");

                    imageTable.DefaultCell.HorizontalAlignment = PdfContentByte.ALIGN_LEFT;
                    var imageCell = new PdfPCell(hi);
                    imageCell.BorderWidth = 0f;
                    imageCell.Padding = 0f;
                    imageCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    imageCell.PaddingBottom = 0f;
                    imageTable.AddCell(imageCell);

                    headerTable.AddCell(imageTable);
                }
                else
                {
                    headerTable.AddCell(" ");
                }

                headerTable.AddCell(" ");

                // Centring is set only before the text cell, so the logo and spacer cells keep the
                // table's default alignment.
                headerTable.DefaultCell.HorizontalAlignment = PdfContentByte.ALIGN_CENTER;
                headerTable.AddCell(new Phrase(
                    "\r" + "\r" + "Example Waste Services Ltd" + "\r" +
                    "WASTE TRANSFER NOTE" + "\r" +
                    "1 Example Road" + "\r" + "London, AB1 2CD" + "\r" + "Tel: 000 0000 0000" + "\r" +
                    "Fax: 000 0000 0001",
                    TableDataFontBold));


                PDFDocument.Add(headerTable);
            }
        }

        /// <summary>
        /// Draws the per-page footer at fixed positions. For invoices it writes the query notice
        /// and the delivery address at the bottom left. When includeFooterTotals is true it also
        /// writes the totals table inside the box AddBackground drew. Credit notes get totals but
        /// no notice or address.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            var pdfContentByte = pdfWrite.DirectContent;
            if (!_reportItems[CurrentRecord].CreditNote)
            {
                // Amount mandate footer box
                var ct = new ColumnText(pdfContentByte);
                var myText = new Phrase("All invoice queries must be notified within 7 days from invoice date",
                    FontFactory.GetFont("Helvetica", 8f, Font.BOLD, BaseColor.BLACK));
                ct.SetSimpleColumn(myText, 30, 162, 350, 182, 12, Element.ALIGN_LEFT);
                ct.Go();

                var invAddress = new List<string>();

                // Same non-empty filtering as the invoice address in AddHeader, but taken from
                // DeliveryAddress, with no upper-casing or leading blank lines, in the larger
                // table font.
                var address = _reportItems[CurrentRecord].DeliveryAddress;
                if (!string.IsNullOrEmpty(address.Name)) invAddress.Add(address.Name);
                if (!string.IsNullOrEmpty(address.Address1)) invAddress.Add(address.Address1);
                if (!string.IsNullOrEmpty(address.Address2)) invAddress.Add(address.Address2);
                if (!string.IsNullOrEmpty(address.Address3)) invAddress.Add(address.Address3);
                if (!string.IsNullOrEmpty(address.Address4)) invAddress.Add(address.Address4);
                if (!string.IsNullOrEmpty(address.Address5)) invAddress.Add(address.Address5);
                if (!string.IsNullOrEmpty(address.Postcode)) invAddress.Add(address.Postcode);

                // Add Address
                myText = new Phrase(string.Join("\r", invAddress.ToArray()), TableDataFontLarger);
                // The same ColumnText is reused for the address, with a new column from x 30 to
                // 300 and y 70 to 158.
                ct.SetSimpleColumn(myText, 30, 70, 300, 158, 12, Element.ALIGN_LEFT);
                ct.Go();
            }

            var vatCode = _reportItems[CurrentRecord].VatCode;
            var vatRate = _reportItems[CurrentRecord].VatRate.ToString();

            if (includeFooterTotals)
            {
                // Add Info to the right
                var totalsTable = PDFBase.CreateTable(new float[2], 5f, 0f, "black");
                // Absolute widths of 107 and 80 make the table 187 points wide; written from x
                // 385, it ends at x 572.
                totalsTable.SetTotalWidth(new[] { 107f, 80 });

                // Every cell is 24 points tall, so four rows fill 96 points, from y 164 down to
                // 68.
                totalsTable.DefaultCell.FixedHeight = 24f;

                if (_reportItems[CurrentRecord].CreditNote)
                {
                    totalsTable.AddCell(new Phrase("TOTAL NETT AMOUNT", TableDataFontLarger));
                    // DefaultCell alignment is read as each cell is added, so switching it between
                    // AddCell calls sets labels left and amounts right.
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    totalsTable.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Nett),
                        TableDataFontLarger));
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    //Remove any decimals from vat rate
                    vatRate = vatRate.Replace(".000", "");

                    totalsTable.AddCell(new Phrase("TOTAL VAT AMOUNT", TableDataFontLarger));
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    totalsTable.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Vat),
                        TableDataFontLarger));
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    totalsTable.AddCell(new Phrase("CARRIAGE", TableDataFontLarger));
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    // Carriage is always shown as a zero currency amount.
                    totalsTable.AddCell(new Phrase(String.Format("{0:C}", 0), TableDataFontLarger));
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    totalsTable.AddCell(new Phrase("INVOICE TOTAL", TableDataFontLarger));
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    totalsTable.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Total),
                        TableDataFontLarger));
                    // Writes rows 0 to 3 with their top edge at y 164.
                    totalsTable.WriteSelectedRows(0, 4, 385, 164, pdfContentByte);
                }
                else
                {
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    totalsTable.AddCell(new Phrase("NETT", TableDataFontLarger));
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    totalsTable.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Nett),
                        TableDataFontLarger));

                    //Remove any decimals from vat rate
                    vatRate = vatRate.Replace(".000", "");

                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    totalsTable.AddCell(new Phrase("VAT", TableDataFontLarger));
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    totalsTable.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Vat),
                        TableDataFontLarger));

                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    totalsTable.AddCell(new Phrase("DOCUMENT TOTAL", TableDataFontLarger));
                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    totalsTable.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Total),
                        TableDataFontLarger));

                    totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // A null AccountInvoiceTerms prints as "TERMS  NETT", and a value such as "30
                    // days" becomes "TERMS 30 DAYS NETT". The blank cell after it completes the
                    // fourth row.
                    totalsTable.AddCell(new Phrase(
                        "TERMS " + (_reportItems[CurrentRecord].AccountInvoiceTerms ?? "").ToUpper() + " NETT",
                        TableDataFontLarger));
                    totalsTable.AddCell(" ");
                    totalsTable.WriteSelectedRows(0, 4, 385, 164, pdfContentByte);
                }
            }
        }

        /// <summary>
        /// Appends one eight-cell row to the given table. The order number is centred and the
        /// product left-aligned. The base divider and collections per month sit on the grey
        /// highlight, the other cells on white, and the two prices are shown as currency.
        /// Collections per month drops its decimals only when it is a whole number, so 4.00 prints
        /// "4" and 4.50 prints "4.50".
        /// </summary>
        private void AddProduct(string orderNo, string product, string baseDivider, string binsonsite, string visits,
            decimal collectionPerMonth, decimal unitprice, decimal price, PdfPTable table)
        {
            var font7 = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(orderNo, font7));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(product, font7));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(baseDivider, font7));
            // DefaultCell settings carry over to later cells, so the background goes back to white
            // after each highlighted cell.
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.AddCell(new Phrase(binsonsite, font7));
            table.AddCell(new Phrase(visits, font7));
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth).ToString() : collectionPerMonth.ToString(), font7));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(String.Format("{0:C}", unitprice), font7));
            table.AddCell(new Phrase(String.Format("{0:C}", price), font7));
        }

        /// <summary>
        /// Writes a three-column credit table at a fixed spot inside the product box: a 22-point
        /// heading row, then 16-point rows. Every row repeats the crediting document id and credit
        /// reason, alongside that product's net and VAT.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte pdfContentByte = pdfWrite.DirectContent;
            // Table of data rows
            // assume i can fit 12 rows

            var tblDataRows = PDFBase.CreateTable(new float[3], 4, 0f, "none");
            // Absolute widths of 380, 80 and 72 total 532 points, so the table written from x 35
            // ends at 567, inside the box's right line at 570.
            tblDataRows.SetTotalWidth(new[] { 380f, 80f, 72f });

            tblDataRows.DefaultCell.FixedHeight = 22f;
            tblDataRows.AddCell(new Phrase("Service Details", TableDataFont));
            tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            tblDataRows.AddCell(new Phrase("Net Amount", TableDataFont));
            tblDataRows.AddCell(new Phrase("VAT Amount", TableDataFont));
            tblDataRows.DefaultCell.FixedHeight = 16f;

            var rowFont = TableDataFont;

            int index;
            for (index = from;
                index < to;
                index++)
            {
                var product = _reportItems[CurrentRecord].Products[index];

                tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                string prodText = string.Format("Credit re: Inv: {0} - {1}", _reportItems[CurrentRecord].CreditingDocumentId, _reportItems[CurrentRecord].CreditReason);
                tblDataRows.AddCell(new Phrase(prodText, rowFont));
                tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                tblDataRows.AddCell(new Phrase(String.Format("{0:C}", product.Net),
                    rowFont));
                // VAT is net times VatRate divided by 100: a net of 50 at rate 20 gives 10, shown
                // as currency.
                tblDataRows.AddCell(new Phrase(String.Format("{0:C}", (product.Net * (product.VatRate / 100))), rowFont));
            }
            // The top edge is at y 573, four points under the product box's top line at 577.
            tblDataRows.WriteSelectedRows(0, (to - from) + index, 35, 573, pdfContentByte);
        }

        /// <summary>
        /// Writes the consolidated arrears table for one page slice: product, unit, quantity, unit
        /// price and net, with a heading row and one row per product from from up to to.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte pdfContentByte = pdfWrite.DirectContent;
            // Table of data rows
            // assume i can fit 12 rows
            var tblDataRows = PDFBase.CreateTable(new[] { 60f, 15, 8, 10, 10 }, 4, 0f, "black");
            // Absolute widths of 290, 80, 50, 60 and 60 total 540, so the table written from x 31
            // ends at 571.
            tblDataRows.SetTotalWidth(new[] { 290f, 80, 50, 60, 60 });

            tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tblDataRows.AddCell(new Phrase("Product", TableDataFont));
            tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tblDataRows.AddCell(new Phrase("Unit", TableDataFont));
            tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tblDataRows.AddCell(new Phrase("Qty", TableDataFont));
            tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            tblDataRows.AddCell(new Phrase("PPU", TableDataFont));
            tblDataRows.AddCell(new Phrase("Nett", TableDataFont));

            var rowFont = TableDataFont;

            int index;
            for (index = from;
                index < to;
                index++)
            {
                var product = _reportItems[CurrentRecord].Products[index];
                var addressLocation = string.Format("{0}, {1}, {2}", product.CollectionAddress1,
                    product.CollectionAddress2, product.CollectionPostcode);
                tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tblDataRows.AddCell(new Phrase(product.ProductName, rowFont));
                tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tblDataRows.AddCell(new Phrase(product.Unit, rowFont));
                tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // Trailing zeros are trimmed from the quantity text: "3.000" shows as "3" and
                // "2.00" as "2", while "2.50" stays as it is.
                var qty = product.Qty.ToString();
                if (qty.Contains(".000"))
                {
                    qty = qty.Replace(".000", "");
                }
                else if (qty.EndsWith(".00"))
                {
                    qty = qty.Replace(".00", "");
                }
                tblDataRows.AddCell(new Phrase(qty, rowFont));
                tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                tblDataRows.AddCell(new Phrase(String.Format("{0:C}", product.UnitPrice), rowFont));
                tblDataRows.AddCell(new Phrase(String.Format("{0:C}", product.Net),
                    rowFont));
            }
            // The top edge is at y 566, eleven points under the product box's top line.
            tblDataRows.WriteSelectedRows(0, (to - from) + index, 31, 566, pdfContentByte);
        }

        /// <summary>
        /// Writes the arrears table for one page slice: date, ticket, optional order number,
        /// product, waste type, quantity, weight, unit, price and net. The Order No. column is
        /// dropped for GroupingLevel2 records, which are the records whose order number AddHeader
        /// shows in the header.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            PdfContentByte pdfContentByte = pdfWrite.DirectContent;
            // Table of data rows
            // assume i can fit 12 rows

            PdfPTable tblDataRows = null;

            // Both layouts total 537 points: the 10-column layout splits the 9-column layout's
            // 155-point product column into 55 for the order number and 100 for the product.
            // Written from x 33, the table ends at 570, the product box's right line.
            if (_reportItems[CurrentRecord].GroupingLevel2)
            {
                tblDataRows = PDFBase.CreateTable(new float[9], 4, 0f, "none");
                tblDataRows.SetTotalWidth(new[] { 48, 45, 155, 80, 40, 38, 36, 40, 55f });
            }
            else
            {
                tblDataRows = PDFBase.CreateTable(new float[10], 4, 0f, "none");
                tblDataRows.SetTotalWidth(new[] { 48, 45, 55f, 100, 80, 40, 38, 36, 40, 55f });
            }

            tblDataRows.DefaultCell.FixedHeight = 22f;
            tblDataRows.AddCell(new Phrase("Date", TableDataFont));
            tblDataRows.AddCell(new Phrase("Ticket", TableDataFont));

            // Heading and data cells follow the same condition; otherwise every later cell would
            // shift into the wrong column.
            if (!_reportItems[CurrentRecord].GroupingLevel2)
            {
                tblDataRows.AddCell(new Phrase("Order No.", TableDataFont));
            }

            tblDataRows.AddCell(new Phrase("Product", TableDataFont));
            tblDataRows.AddCell(new Phrase("Waste", TableDataFont));
            tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            tblDataRows.AddCell(new Phrase("Qty", TableDataFont));
            tblDataRows.AddCell(new Phrase("Weight", TableDataFont));
            tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tblDataRows.AddCell(new Phrase("Unit", TableDataFont));
            tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            tblDataRows.AddCell(new Phrase("Price", TableDataFont));
            tblDataRows.AddCell(new Phrase("Nett", TableDataFont));
            // Setting FixedHeight back to 0 lets data rows grow to fit wrapped text, while the
            // heading row keeps its 22 points.
            tblDataRows.DefaultCell.FixedHeight = 0f;

            var rowFont = TableDataFont;

            int index;
            for (index = from;
                index < to;
                index++)
            {
                var product = _reportItems[CurrentRecord].Products[index];

                tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tblDataRows.AddCell(new Phrase(String.Format("{0:dd-MM-yyyy}", product.Date), rowFont));

                tblDataRows.AddCell(new Phrase(product.TicketNo, rowFont));
                if (!_reportItems[CurrentRecord].GroupingLevel2)
                {
                    tblDataRows.AddCell(new Phrase(product.CustomerOrderNo,
                        rowFont));
                }

                tblDataRows.AddCell(new Phrase(product.ProductName, rowFont));
                tblDataRows.AddCell(new Phrase(product.WasteType, rowFont));
                // Same quantity trimming as the consolidated table; weight always shows two
                // decimals, so 1.5 prints "1.50".
                var qty = product.Qty.ToString();
                if (qty.Contains(".000")) qty = qty.Replace(".000", "");
                else if (qty.EndsWith(".00")) qty = qty.Replace(".00", "");
                tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                tblDataRows.AddCell(new Phrase(qty,
                    rowFont));
                tblDataRows.AddCell(new Phrase(
                    String.Format("{0:0.00}",
                        product.NetWeight), rowFont));

                tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tblDataRows.AddCell(new Phrase(product.Unit, rowFont));
                tblDataRows.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                tblDataRows.AddCell(new Phrase(String.Format("{0:C}", product.UnitPrice), rowFont));
                tblDataRows.AddCell(new Phrase(String.Format("{0:C}", product.Net),
                    rowFont));
            }
            // The top edge is at y 570, seven points under the product box's top line.
            tblDataRows.WriteSelectedRows(0, (to - from) + index, 33, 570, pdfContentByte);
        }

        /// <summary>
        /// Tiles the watermark image under each page that ends while the current thread's
        /// isInvoicePage is true. A null image disables the tiling entirely.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            private Image waterMark;

            public itsEvents(Image img)
            {
                this.waterMark = img;
            }

            public override void OnStartPage(PdfWriter writer, Document document)
            {

            }

            /// <summary>
            /// iTextSharp calls this as each page is finished, so the flag's value at that moment
            /// decides whether the page is tiled.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                if (waterMark != null && isInvoicePage)
                {
                    // Each tile is forced to 30 by 30 points, whatever the source's aspect ratio.
                    waterMark.ScaleAbsoluteHeight(30); 
                    waterMark.ScaleAbsoluteWidth(30);

                    PdfGState transparent = new PdfGState();
                    // FillOpacity 1 is fully opaque; the tiles still sit behind the page text
                    // because they are drawn on DirectContentUnder.
                    transparent.FillOpacity = 1;
                    PdfContentByte cb = writer.DirectContentUnder;

                    cb.SetGState(transparent);
                    // A 20 by 28 grid gives 560 tiles, spaced 33 points across and 35 up, with
                    // even rows shifted 53 points left to stagger them. Example: i 1, j 2 puts a
                    // tile at x -20, y 70. The grid reaches x 627 and y 945, beyond the A4 size of
                    // 595 by 842, so the whole page is covered.
                    for (int i = 0; i < 20; i++)
                    {
                        for (int j = 0; j < 28; j++)
                        {
                            int offset = 0;
                            if (j % 2 == 0)
                            {
                                offset = 53;
                            }
                            waterMark.SetAbsolutePosition(i * 33 - offset, j * 35);
                            cb.AddImage(waterMark);
                        }
                    }
                }
            }

            /// <summary>
            /// Writes one line of text with its baseline starting at left, top on the writer's
            /// direct content, in non-embedded Helvetica with CP1252 encoding at the given size.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;

                // Write the text.
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();

            }
        }
    }
}
