/*
 * Renders a list of invoice and credit-note records into one A4 PDF held in a MemoryStream, using
 * iTextSharp. GeneratePDF copies its arguments into fields, opens the document and hands off to
 * GenerateReportData. That method walks the records through the shared CurrentRecord index and,
 * page by page, draws the fixed background, the header values and the message boxes at absolute
 * positions on the writer's direct content. Product lines are split into page-sized chunks, each
 * drawn by the row method that AddDataRows picks, and the totals footer is drawn only on a
 * record's last page. Ticket pages can follow each record as flowing content added through
 * PDFDocument.Add.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;
using FenbeNia;
using FenbeNia.Transactions;
using static FenbeNia.WeighbridgeHelper;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Each instance owns the Document, writer and MemoryStream built in its constructor, and
    /// GeneratePDF returns that same stream field. Fonts, images and pageNo are per-instance state.
    /// CurrentRecord and Sender are statics, so every instance on the same thread sees the same
    /// values.
    /// </summary>
    public class PDFInvoiceHelper9 : PDFInvoiceBase
    {
        /// <summary>
        /// These four fields are static. CurrentRecord and Sender are kept per thread, so helpers
        /// running at once on separate threads do not mix up the current record and the sender.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Unlike the two fields above, ShowHeader and ShowFooter carry no ThreadStatic attribute,
        /// so there is one value for every instance on every thread; setting either one changes it
        /// for all helpers at once.
        /// </summary>
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        /// <summary>
        /// Page counter printed by AddDataRows, which reads it and then increments it for each
        /// chunk of product rows. AddFooter(true) sets it back to 1, so a record with 30 products
        /// and 13 rows per page prints Page 1, 2 and 3, and the next record starts again at Page 1.
        /// </summary>
        public int pageNo = 1;
        /// <summary>
        /// Hex colour string that WebColors.GetRgbColor turns into a BaseColor inside AddProduct;
        /// it shades the third and sixth cells of every contract-advance product row.
        /// </summary>
        private string _advanceHighlightColor = "#E2E2E2";
        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        /// <summary>
        /// Holds the caller's settings object by reference. GenerateReportData writes
        /// AddressPosition and ContractServicesHeaderMessage back into it, so the caller sees those
        /// changes, and after the loop it keeps whatever values the last record left there.
        /// </summary>
        private ExtraSettings extraSettings;
        /// <summary>
        /// fi, fsi and hi hold the footer, sub-footer and header images taken from Sender in
        /// GenerateReportData. Each stays null when nothing was produced, and AddBackground draws
        /// only the non-null ones. A non-null fsi also lowers the number of product rows allowed
        /// per page.
        /// </summary>
        private Image fi;

        private Image fsi;
        private Image hi;

        /// <summary>
        /// The writer tied to PDFDocument and DocumentMemoryStream. Its DirectContent is the
        /// absolute-position canvas used by the background, header, message boxes, data rows and
        /// footer.
        /// </summary>
        public PdfWriter pdfWrite;
        /// <summary>
        /// The four fonts are sized relative to TableContentFontSize from the base class: +1 for
        /// plain and bold data text, +3 for the larger labels and the bold title. Changing that
        /// base size moves every one of them together.
        /// </summary>
        private readonly Font TableDataFont = FontFactory.GetFont("Helvetica", TableContentFontSize + 1,
            BaseColor.BLACK);

        private readonly Font TableDataFontBold = FontFactory.GetFont("Helvetica", TableContentFontSize + 1,
            Font.BOLD,
            BaseColor.BLACK);

        private readonly Font TableDataFontLarger = FontFactory.GetFont("Helvetica", TableContentFontSize + 3,
            BaseColor.BLACK);

        private readonly Font TableContentHeaderFont = FontFactory.GetFont("Helvetica", TableContentFontSize + 3, Font.BOLD,
            BaseColor.BLACK);

        /// <summary>
        /// Set by each GeneratePDF call. AddArrearsRows reads it to show the confirmed waste
        /// description instead of the product name on items whose EventItemTypeId is 1.
        /// </summary>
        public bool ShowSurchargeConfWaste = false;

        public PDFInvoiceHelper9(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // Document takes its margins in the order left, right, top, bottom, so the arguments
            // are reordered here. Margins only affect content added through PDFDocument.Add, such
            // as ticket pages; the invoice artwork uses absolute coordinates and ignores them.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance binds the writer to this document and this stream before Open is called.
            // Everything later written through pdfWrite.DirectContent or PDFDocument.Add ends up
            // in DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The itsEvents start-page and end-page overrides have empty bodies, so no per-page
            // drawing comes from events. All page furniture is drawn explicitly by
            // GenerateReportData.
            pdfWrite.PageEvent = new itsEvents();
        }

        public PDFInvoiceHelper9(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom,
            bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // CloseStream controls whether closing the document also closes DocumentMemoryStream.
            // With true, the stream is closed when GeneratePDF calls PDFDocument.Close, and the
            // Position reset there then ends in its catch block.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Stores the title, records, sender and settings in fields that the drawing methods read,
        /// then opens the document, draws every record, closes the document and rewinds the stream.
        /// Sender is thread-static, so it is visible only to code running on the calling thread,
        /// which is where GenerateReportData and the ticket methods run.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format, bool showSurchargeConfWaste = false)
        {
            ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            // PageFormatType is set to Email here, so the Email check in GenerateReportData passes
            // and AddBackground draws on each invoice page. The same value makes
            // AddTicketGenericHeader add its text block, because that method tests for anything
            // other than PDF.
            PageFormatType = FormatType.Email;
            extraSettings = _extraSettings;
            ShowSurchargeConfWaste = showSurchargeConfWaste;
            // Open starts the first page. It has to come before any direct-content drawing or
            // PDFDocument.Add call, since the document is not open until then.
            PDFDocument.Open();
            GenerateReportData();
            // Close finishes the last page and writes the rest of the PDF structure into
            // DocumentMemoryStream.
            PDFDocument.Close();

            try
            {
                // Setting Position throws when the writer has already closed the stream along with
                // the document, which happens when CloseStream is true. The empty catch means the
                // stream is returned in either case.
                DocumentMemoryStream.Position = 0;
            }
            catch
            {
            }

            // The caller gets the same MemoryStream the writer filled, rewound to the start when
            // it was still open.
            return DocumentMemoryStream;
        }

        /// <summary>
        /// For each record this restores the shared settings, draws the page furniture, spreads the
        /// product lines over pages through AddDataRows and AddFooter, then starts a new page and
        /// may append ticket pages. Every helper reads _reportItems[CurrentRecord], so
        /// CurrentRecord must point at the record being drawn before any of them run.
        /// </summary>
        private void GenerateReportData()
        {
            var noColour = BaseColor.BLACK;

            // The three images are loaded once per call and reused on every page of every record.
            // AddBackground checks each one for null and skips any that is missing.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);
            fsi = TransalateImageUrlToImage(Sender.ImgSubFooterUrl);

            // The caller's two values are captured before the loop because the
            // consolidated-arrears branch below overwrites both of them on the shared settings
            // object.
            var baseAddressPosition = extraSettings.AddressPosition;
            var baseHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            // The loop variable is the thread-static CurrentRecord rather than a local. This is
            // how AddHeader, AddMessageBoxes, AddDataRows, AddFooter and the ticket methods find
            // the current record without taking it as a parameter.
            for (CurrentRecord = 0; CurrentRecord != _reportItems.Count; CurrentRecord++)
            {
                extraSettings.AddressPosition = baseAddressPosition;
                extraSettings.ContractServicesHeaderMessage = baseHeaderMessage;
                // A single-location arrears invoice changes the shared extraSettings object. The
                // original address position and site message are put back at the start of each
                // record.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' &&
                    _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                    // The site message set here is shown in green by AddMessageBoxes on a
                    // non-credit arrears invoice. On a consolidated arrears credit note it goes to
                    // the plain message box instead, because the green box is only used when
                    // CreditNote is false.
                    extraSettings.AddressPosition = AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " +
                                                                  _reportItems[CurrentRecord].AddressName;
                }

                // Because GeneratePDF sets PageFormatType to Email, this condition is met here and
                // again for each later chunk page below, so the frames and labels are present on
                // every invoice page.
                if (PageFormatType == FormatType.Email)
                {
                    AddBackground();
                }

                // Header text and message boxes are drawn after the background so they land on top
                // of its frames. All three write to the same direct-content layer, so the order
                // decides only which one overlaps which.
                AddHeader();
                AddMessageBoxes();

                // Rows allowed on one page. Thirteen is the base. Non-credit arrears invoices lose
                // 2 to the box that AddMessageBoxes draws, and a sub-footer image loses 3 more.
                // For example, an arrears invoice with a sub-footer image gets 13 - 2 - 3 = 8 rows
                // per page.
                var maxProducts = 13;
                if (_reportItems[CurrentRecord].InvType == InvoiceType.Arrears &&
                    !_reportItems[CurrentRecord].CreditNote) maxProducts -= 2;
                if (fsi != null) maxProducts -= 3;

                // If every product fits, a single chunk from 0 to Count is drawn on the page
                // already started, and the footer is drawn with totals.
                if (_reportItems[CurrentRecord].Products.Count <= maxProducts)
                {
                    AddDataRows(0, _reportItems[CurrentRecord].Products.Count);
                    AddFooter(true);
                }
                else
                {
                    // Chunks of count rows are drawn until skipper passes the end. With 30
                    // products and 13 per page, the chunks are [0,13), [13,26) and [26,30). The
                    // third chunk is clamped because 26 + 13 = 39 reaches past 30, so only that
                    // one gets the totals footer.
                    var count = maxProducts;
                    var skipper = 0;

                    while (skipper < _reportItems[CurrentRecord].Products.Count)
                    {
                        var due = skipper + count;
                        var justFooter = false;
                        // When this chunk reaches or passes the last product, due is clamped to
                        // Count and the chunk is marked final. justFooter being true is what makes
                        // AddFooter draw the VAT and totals tables.
                        if (skipper + count >= _reportItems[CurrentRecord].Products.Count)
                        {
                            due = _reportItems[CurrentRecord].Products.Count;
                            justFooter = true;
                        }

                        // The first chunk reuses the page whose background and header were drawn
                        // above. Later chunks start a fresh page and redraw the background, header
                        // and message boxes, because direct-content drawing belongs to a single
                        // page.
                        if (skipper > 0)
                        {
                            PDFDocument.NewPage();

                            if (PageFormatType == FormatType.Email)
                            {
                                AddBackground();
                            }

                            AddHeader();
                            AddMessageBoxes();
                        }

                        // AddDataRows prints the page number and draws products from index skipper
                        // up to, but not including, due.
                        AddDataRows(skipper, due);
                        if (justFooter)
                            AddFooter(true);
                        else
                            AddFooter(false);

                        // skipper moves on by the full page size even on the clamped last chunk.
                        // That takes it past Count and ends the loop.
                        skipper += count;
                    }
                }

                // Starts the next page so that the following record, or this record's tickets,
                // begin on a clean page.
                PDFDocument.NewPage();

                // Add Tickets at the end
                if (PDFBase.AttachTickets) AddTickets();
            }
        }

        /// <summary>
        /// Draws the fixed invoice artwork for one page: the sender's address block, the header,
        /// footer and sub-footer images, five labelled value boxes, the two address frames, the
        /// ruled product grid, and the VAT and conditions text. AddHeader and AddFooter later fill
        /// in values at coordinates that line up with these shapes.
        /// </summary>
        private void AddBackground()
        {
            // Everything here uses absolute PDF coordinates in points, measured from the
            // bottom-left corner of the A4 page (about 595 by 842), and ignores the document
            // margins.
            var cb = pdfWrite.DirectContent;
            var ct = new ColumnText(cb);

            #region Address Data

            // Only non-empty address parts are added, so missing lines leave no gaps in the block.
            var myAddress = new List<string>();
            if (!string.IsNullOrEmpty(Sender.Address1))
                myAddress.Add(Sender.Address1);
            if (!string.IsNullOrEmpty(Sender.Address2))
                myAddress.Add(Sender.Address2);
            if (!string.IsNullOrEmpty(Sender.Address3))
                myAddress.Add(Sender.Address3);
            if (!string.IsNullOrEmpty(Sender.Address4))
                myAddress.Add(Sender.Address4);
            if (!string.IsNullOrEmpty(Sender.Town))
                myAddress.Add(Sender.Town);
            if (!string.IsNullOrEmpty(Sender.County))
                myAddress.Add(Sender.County);
            if (!string.IsNullOrEmpty(Sender.Postcode))
                myAddress.Add(Sender.Postcode);

            // The empty entry puts a blank line between the postal address and the contact lines.
            // Telephone and fax are always added, so an empty Sender.Phone or Sender.Fax still
            // prints its label.
            myAddress.Add("");
            myAddress.Add(string.Format("Telephone: {0}", Sender.Phone));
            myAddress.Add(string.Format("Facimile: {0}", Sender.Fax));

            #endregion

            // Lines are joined with \n and laid out with 12-point leading in a box from x 20 to
            // 200 and y 700 to 830. Text that does not fit in that box is left out by this single
            // Go call.
            var t = new Phrase(string.Join("\n", myAddress), TableDataFontBold);

            ct.SetSimpleColumn(t, 20, 700, 200, 830, 12, Element.ALIGN_LEFT);
            ct.Go();

            if (hi != null)
            {
                // SetAbsolutePosition places the image's lower-left corner, and ScaleToFit keeps
                // the aspect ratio. A 480 by 220 image, for example, is scaled by 0.5 to 240 by
                // 110.
                hi.SetAbsolutePosition(180, 800);
                hi.ScaleToFit(240, 220);
                cb.AddImage(hi);
            }

            if (fi != null)
            {
                // Uses the same scaling rule within 110 by 90, so a 220 by 90 image becomes 110 by
                // 45 with its lower-left corner at (230, 750).
                fi.SetAbsolutePosition(230, 750);
                fi.ScaleToFit(110, 90);
                cb.AddImage(fi);
            }

            if (fsi != null)
            {
                // The sub-footer's lower-left corner at y 170 sits inside the product grid, which
                // runs from y 160 to 580. GenerateReportData allows 3 fewer product rows per page
                // whenever this image exists.
                fsi.SetAbsolutePosition(140, 170);
                fsi.ScaleToFit(195, 220);
                cb.AddImage(fsi);
            }

            #region boxes

            // Five 70 by 12 boxes at x 400, stepping down 15 points from y 777 to 717. SaveState
            // and RestoreState keep the thin stroke width and colour from carrying over into later
            // drawing.
            cb.SaveState();
            cb.SetColorStroke(TableFontColour);
            cb.SetLineWidth(0.3f);
            cb.Rectangle(400, 777, 70, 12);
            cb.Stroke();
            cb.Rectangle(400, 762, 70, 12);
            cb.Stroke();
            cb.Rectangle(400, 747, 70, 12);
            cb.Stroke();
            cb.Rectangle(400, 732, 70, 12);
            cb.Stroke();
            cb.Rectangle(400, 717, 70, 12);
            cb.Stroke();
            cb.RestoreState();

            ct = new ColumnText(cb);
            // Each label gets a fresh ColumnText, 4 points inside its box. The box at y 777 gets
            // text between 781 and 791, for example. AddHeader writes the matching values at x 480
            // in the same vertical bands.
            var con = new Phrase("Invoice No.", TableDataFontBold);
            ct.SetSimpleColumn(con, 404, 781, 470, 791, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            con = new Phrase("Invoice Date", TableDataFontBold);
            ct.SetSimpleColumn(con, 404, 766, 470, 776, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            con = new Phrase("Due Date", TableDataFontBold);
            ct.SetSimpleColumn(con, 404, 751, 470, 761, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            con = new Phrase("Our Order No.", TableDataFontBold);
            ct.SetSimpleColumn(con, 404, 736, 470, 746, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            con = new Phrase("Account No.", TableDataFontBold);
            ct.SetSimpleColumn(con, 404, 721, 470, 731, 10, Element.ALIGN_LEFT);
            ct.Go();

            // Every MoveTo and LineTo from here down to the Stroke call builds one path, which is
            // stroked once with the 0.3 width and table colour set here.
            cb.SaveState();
            cb.SetLineWidth(0.3f);
            cb.SetColorStroke(TableFontColour);

            // Rectangle to act as the main background block
            cb.MoveTo(30, 700);
            // Two 250 by 100 frames from y 600 to 700, one from x 30 and one from x 300. The
            // INVOICE TO and DELIVER TO headings and address text from AddHeader sit inside them.
            cb.LineTo(280, 700);
            cb.LineTo(280, 600);
            cb.LineTo(30, 600);
            cb.LineTo(30, 700);

            // Rectangle to act as the second background block
            cb.MoveTo(300, 700);
            cb.LineTo(550, 700);
            cb.LineTo(550, 600);
            cb.LineTo(300, 600);
            cb.LineTo(300, 700);

            // Rectangle around the product lines
            cb.MoveTo(20, 580);
            // Outer frame of the product area, from x 20 to 575 and y 40 to 580. Rows drawn by the
            // row methods start at its top edge, y 580.
            cb.LineTo(575, 580);
            cb.LineTo(575, 40);
            cb.LineTo(20, 40);
            cb.LineTo(20, 580);

            // The two horizontal lines
            cb.MoveTo(20, 555);
            // The line at 555 separates the column headings from the data, and the line at 160
            // closes the data area above the VAT analysis and totals that AddFooter writes.
            cb.LineTo(575, 555);
            cb.MoveTo(20, 160);
            cb.LineTo(575, 160);

            // The 7 vertical lines
            cb.MoveTo(70, 580);
            // These x positions follow the credit and arrears column widths 50, 49, 225, 48, 40,
            // 60, 60 and 25 added up from x 20: 70, 119, 344, 392, 432, 492 and 552, drawn here at
            // 70, 120, 343, 391, 431, 491 and 551.
            cb.LineTo(70, 160);
            cb.MoveTo(120, 580);
            cb.LineTo(120, 160);
            cb.MoveTo(343, 580);
            cb.LineTo(343, 160);
            cb.MoveTo(391, 580);
            cb.LineTo(391, 160);
            cb.MoveTo(431, 580);
            cb.LineTo(431, 160);
            cb.MoveTo(491, 580);
            cb.LineTo(491, 160);
            cb.MoveTo(551, 580);
            cb.LineTo(551, 160);

            // End Drawing
            cb.Stroke();
            // Restores the line width and stroke colour from before SaveState, so drawing later on
            // the same page starts from the earlier graphics state.
            cb.RestoreState();

            #endregion

            #region Columns

            ct = new ColumnText(cb);
            con = new Phrase("INVOICE TO:", TableDataFontBold);
            // The INVOICE TO heading sits between y 660 and 695, at the top of the left frame and
            // above the address lines that AddHeader writes from y 684 down.
            ct.SetSimpleColumn(con, 40, 660, 300, 695, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            con = new Phrase("DELIVER TO:", TableDataFontBold);
            ct.SetSimpleColumn(con, 310, 660, 540, 695, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            con = new Phrase("VAT Analysis", TableDataFontBold);
            // The VAT Analysis label sits just above the Code/Goods/Rate/VAT table that AddFooter
            // writes with its top at y 106.
            ct.SetSimpleColumn(con, 30, 100, 100, 118, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            con = new Phrase("VAT Reg No. GB 000 0000 00", TableDataFontBold);
            ct.SetSimpleColumn(con, 30, 41, 200, 55, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            con = new Phrase("Conditions Of Sale", TableDataFontBold);
            // The conditions of sale are split into a bold heading and two lines of plain text
            // placed 10 points apart, because each ColumnText holds one fixed rectangle rather
            // than flowing text.
            ct.SetSimpleColumn(con, 210, 61, 400, 75, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            con = new Phrase("Title of ownership of goods shall not pass to the purchaser until payment", TableDataFont);
            ct.SetSimpleColumn(con, 210, 51, 500, 65, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            con = new Phrase("has been received in full – Not upon collection or delivery", TableDataFont);
            ct.SetSimpleColumn(con, 210, 41, 400, 55, 10, Element.ALIGN_LEFT);
            ct.Go();

            #endregion
        }

        /// <summary>
        /// Writes the record-specific header text: the CREDIT NOTE or INVOICE title, the invoice
        /// and delivery addresses, and the five values beside the labels that AddBackground drew.
        /// It runs on every page of a record, so each continuation page repeats the same header.
        /// </summary>
        private void AddHeader()
        {
            var cb = pdfWrite.DirectContent;
            // CreditNote alone decides the title. The bold header font is centred between x 190
            // and 380.
            var invoiceType = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : "INVOICE";
            ColumnText ct = new ColumnText(cb);
            var con = new Phrase(invoiceType, TableContentHeaderFont);
            ct.SetSimpleColumn(con, 190, 735, 380, 747, 12, Element.ALIGN_CENTER);
            ct.Go();

            var invoice = new List<string>();
            var invAddress = _reportItems[CurrentRecord].InvoiceAddress;
            // The name line is upper-cased, and empty address parts are skipped, so the block
            // closes up when lines are missing.
            if (!string.IsNullOrEmpty(invAddress.Name))
                invoice.Add(invAddress.Name.ToUpper());
            if (!string.IsNullOrEmpty(invAddress.Address1))
                invoice.Add(invAddress.Address1);
            if (!string.IsNullOrEmpty(invAddress.Address2))
                invoice.Add(invAddress.Address2);
            if (!string.IsNullOrEmpty(invAddress.Address3))
                invoice.Add(invAddress.Address3);
            if (!string.IsNullOrEmpty(invAddress.Address4))
                invoice.Add(invAddress.Address4);
            if (!string.IsNullOrEmpty(invAddress.Address5))
                invoice.Add(invAddress.Address5);
            if (!string.IsNullOrEmpty(invAddress.Postcode))
                invoice.Add(invAddress.Postcode);


            // The lines are joined with \r and laid out with 12-point leading between x 40 and
            // 298, from y 684 down to 590, under the INVOICE TO heading.
            var invTo = string.Join("\r", invoice.ToArray());
            ct = new ColumnText(cb);
            con = new Phrase(invTo, TableDataFont);
            ct.SetSimpleColumn(con, 40, 590, 298, 684, 12, Element.ALIGN_LEFT);
            ct.Go();

            var deliver = new List<string>();
            var delAddress = _reportItems[CurrentRecord].DeliveryAddress;
            // The delivery address follows the same rules as the invoice address: upper-cased
            // name, empty parts skipped.
            if (!string.IsNullOrEmpty(delAddress.Name))
                deliver.Add(delAddress.Name.ToUpper());
            if (!string.IsNullOrEmpty(delAddress.Address1))
                deliver.Add(delAddress.Address1);
            if (!string.IsNullOrEmpty(delAddress.Address2))
                deliver.Add(delAddress.Address2);
            if (!string.IsNullOrEmpty(delAddress.Address3))
                deliver.Add(delAddress.Address3);
            if (!string.IsNullOrEmpty(delAddress.Address4))
                deliver.Add(delAddress.Address4);
            if (!string.IsNullOrEmpty(delAddress.Address5))
                deliver.Add(delAddress.Address5);
            if (!string.IsNullOrEmpty(delAddress.Postcode))
                deliver.Add(delAddress.Postcode);

            var deliverTo = string.Join("\r", deliver.ToArray());
            // The ColumnText from the invoice address is reused. SetSimpleColumn replaces both its
            // text and its rectangle, so the delivery lines go to x 310 to 500 under DELIVER TO.
            con = new Phrase(deliverTo, TableDataFont);
            ct.SetSimpleColumn(con, 310, 590, 500, 684, 12, Element.ALIGN_LEFT);
            ct.Go();

            // The five values go at x 480 in the same bands as the labels (781, 766, 751, 736 and
            // 721 to 10 points higher). They must stay aligned with the boxes drawn in
            // AddBackground.
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFont), 480, 781,
                550,
                791, 10, Element.ALIGN_LEFT);
            ct.Go();
            // The invoice date uses the fixed dd/MM/yyyy pattern. The due date below uses
            // ToShortDateString, which follows the current culture, so the two can print in
            // different styles.
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd/MM/yyyy"), TableDataFont),
                480,
                766, 550,
                776, 10, Element.ALIGN_LEFT);
            ct.Go();
            // The due date is InvoiceDate plus AccountInvoiceTermsDays. With 30-day terms it falls
            // 30 calendar days after the invoice date, and with 0 it equals the invoice date.
            ct.SetSimpleColumn(
                new Phrase(
                    _reportItems[CurrentRecord].InvoiceDate.AddDays(_reportItems[CurrentRecord].AccountInvoiceTermsDays).ToShortDateString(), TableDataFont),
                480, 751, 550,
                761, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].OrderNo.ToString(), TableDataFont), 480, 736, 550,
                746, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].AccountNo.ToString(), TableDataFont), 480, 721,
                550,
                731, 10, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Draws at most two text boxes with their top edge at y 160, the lower rule of the product
        /// grid. The first is the arrears service box or the plain settings message; the second is
        /// the invoice-run message. It also adds a blank phrase to the flowing body.
        /// </summary>
        private void AddMessageBoxes()
        {
            if (_reportItems[CurrentRecord].InvType == InvoiceType.Arrears &&
                !_reportItems[CurrentRecord].CreditNote)
            {
                var cb = pdfWrite.DirectContent;
                // Absolute tables need a total width before WriteSelectedRows can lay them out, so
                // a one-column outer table 290 wide holds a two-column inner table of 100 and 190
                // inside a borderless cell.
                var pt1 = CreateTable(new float[1], 5, 0, "none");
                pt1.SetTotalWidth(new float[] {290});

                var cell = new PdfPCell();
                cell.BorderWidth = 0;
                var pt = CreateTable(new float[2], 3, 0, "none");
                pt.SetTotalWidth(new float[] {100, 190});
                pt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // Two label/value rows: the service address name, then the period from FromDate to
                // ToDate, both dates in the current culture's short format.
                pt.AddCell(new Phrase("Charges for services to:", TableDataFontLarger));
                pt.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, TableDataFont));
                pt.AddCell(new Phrase("For the period from:", TableDataFontLarger));
                pt.AddCell(new Phrase(
                    string.Format("{0} to {1}", _reportItems[CurrentRecord].FromDate.ToShortDateString(),
                        _reportItems[CurrentRecord].ToDate.ToShortDateString()), TableDataFont));
                // The optional message cell spans both columns, so it takes a whole row below the
                // period. It uses a fixed 10-point green bold font rather than the table fonts.
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    var msgCell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage,
                        FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.GREEN)));
                    msgCell.Colspan = 2;
                    pt.AddCell(msgCell);
                }

                cell.AddElement(pt);

                pt1.AddCell(cell);

                // Places the outer table's top-left corner at x 25, y 160 on the direct content of
                // the current page.
                pt1.WriteSelectedRows(0, 3, 25, 160, cb);
            }
            else if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                // Reached for credit notes and for invoices that are not arrears, and only when
                // the settings message is non-empty. The message goes in a 500-wide single cell
                // with 5 points of padding.
                var cb = pdfWrite.DirectContent;
                var pt1 = CreateTable(new float[1], 5, 0, "none");
                pt1.SetTotalWidth(new float[] {500});

                var cell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, TableDataFont));
                cell.BorderWidth = 0;
                cell.Padding = 5;
                pt1.AddCell(cell);
                pt1.WriteSelectedRows(0, 3, 25, 160, cb);
            }

            // This box is independent of the two branches above, so a record can get both. It is
            // written at the same x 25, y 160 position as those boxes.
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                var cb = pdfWrite.DirectContent;
                var pt1 = CreateTable(new float[1], 5, 0, "none");
                pt1.SetTotalWidth(new float[] {500});

                var cell = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, TableDataFont));
                cell.BorderWidth = 0;
                cell.Padding = 5;
                pt1.AddCell(cell);
                pt1.WriteSelectedRows(0, 3, 25, 160, cb);
            }


            // Adds a blank 8-point bold phrase to the flowing document body, apart from the
            // absolute drawing done above.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Prints the page number and then draws products from index from up to, but not including,
        /// to, using the table layout that matches the record. Credit notes take priority over the
        /// invoice type. For other invoices, ContractAdvance and Arrears each have a layout, and
        /// any other InvType draws no rows.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            var cb = pdfWrite.DirectContent;
            var ct = new ColumnText(cb);
            // pageNo is printed and then incremented, so the first chunk of a record shows Page 1.
            // AddFooter(true) puts the counter back to 1 after the last chunk.
            var con = new Phrase("Page " + string.Format("{0}", pageNo++),
                FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(con, 270, 710, 380, 720, 8, Element.ALIGN_LEFT);
            ct.Go();

            // A credit note always uses the credit-note layout, whatever its InvType or
            // ItemGroupType.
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
                        // Arrears records with ItemGroupType 'C' use the consolidated layout, the
                        // same group code that GenerateReportData checks when it changes the
                        // settings.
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
        ///     Generates the tickets for the document
        /// </summary>
        private void AddTickets()
        {
            // A record without ticket details adds no ticket pages; GenerateReportData only calls
            // this method when PDFBase.AttachTickets is set.
            if (_reportItems[CurrentRecord].TicketDetails != null)
                GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        ///     Generates the ticket pages as per type
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
            // Each ticket is drawn according to its EventTypeId: 3 uses the skip layout, 4 the
            // material layout and 6 the tonnage layout. Whatever the type, any images attached to
            // the ticket follow on their own page.
            for (var i = 0; i != data.Count; i++)
            {
                if (data[i].EventTypeId == 3)
                    GenerateSkipTicket(data[i]);
                else if (data[i].EventTypeId == 4)
                    GenerateMaterialTicket(data[i]);
                else if (data[i].EventTypeId == 6) // Weighbridge Only
                    if (data[i].ExternalSupplier)
                    {
                        // An EventTypeId 6 ticket gets a tonnage page only when ExternalSupplier
                        // is true, followed by a page break. Other type-6 tickets add nothing here
                        // except the images below.
                        GenerateTonnageTicket(data[i].WeighbridgeTicket);
                        PDFDocument.NewPage();
                    }

                // The single-column table is created for every ticket but only added to the
                // document when there are images. In that case each image fills one row, and a
                // page break follows.
                var table = CreateTable(new float[] {100}, 10, 0, "none");
                if (data[i].AssociatedImages != null && data[i].AssociatedImages.Any())
                {
                    foreach (var item in data[i].AssociatedImages)
                        table.AddCell(Image.GetInstance(item, BaseColor.RED));

                    PDFDocument.Add(table);
                    PDFDocument.NewPage();
                }
            }
        }

        /// <summary>
        ///     Generates the PDF for Tonnage Ticket
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgePdfTicket ticket)
        {
            // Any exception in this method is caught and only its message is read. The ticket
            // stops wherever it got to, the content added so far stays on the page, and the caller
            // carries on.
            try
            {
                AddTicketGenericHeader();

                PDFDocument.Add(new Paragraph(" "));
                // The first row has four equal cells: vehicle, driver, ticket number and date. The
                // ticket number follows the non-ferrous batch rule below, which AddArrearsRows
                // also uses.
                var table = CreateTable(new[] {20f, 20f, 20f, 20f}, 4, 0, "none");
                table.SetWidths(new[] {20, 20, 20, 20f});
                table.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                table.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                // non ferrous show waybill no
                if (ticket.IsProductNonFerrous && !string.IsNullOrEmpty(ticket.WeighbridgeBatchTicketNo))
                {
                    table.AddCell(new Phrase("Ticket No: " + ticket.WeighbridgeBatchTicketNo,
                        TableDataFontBold));
                }
                else
                {
                    // Used when the product is not non-ferrous, or when it is but has no batch
                    // ticket number.
                    table.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                }

                table.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));
                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));

                // Each address cell is a fixed five-line format string, so empty parts still leave
                // blank lines and both blocks keep the same height.
                var ticketTable = CreateTable(new[] {50f, 50f}, 4, 0, "none");
                ticketTable.SetWidths(new[] {50f, 50f});

                ticketTable.AddCell(new Phrase("Account Address:", TableDataFontBold));
                ticketTable.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                ticketTable.AddCell(
                    new Phrase(
                        string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.AccountName, ticket.AccountAddressLine1,
                            ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressPostcode),
                        TableDataFont));
                ticketTable.AddCell(
                    new Phrase(
                        string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.DeliveryAddressName,
                            ticket.DeliveryAddressLine1, ticket.DeliveryAddressLine2, ticket.DeliveryAddressLine3,
                            ticket.DeliveryAddressPostcode),
                        TableDataFont));
                PDFDocument.Add(ticketTable);

                PDFDocument.Add(new Paragraph(" "));

                // Nine columns, with Product given 30 relative units and the rest 20 each. Item
                // Qty and weights go through ToString, while PPU and net total are printed as the
                // strings they already are.
                var itemTable = CreateTable(new[] {30f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f}, 4, 0, "none");
                itemTable.SetWidths(new[] {30, 20, 20, 20, 20, 20, 20, 20, 20f});

                var grey = TableDataFontBold;
                itemTable.AddCell(new Paragraph("Product", grey));
                itemTable.AddCell(new Paragraph("Unit", grey));
                itemTable.AddCell(new Paragraph("Container", grey));
                itemTable.AddCell(new Paragraph("Qty", grey));
                itemTable.AddCell(new Paragraph("Tare", grey));
                itemTable.AddCell(new Paragraph("Gross", grey));
                itemTable.AddCell(new Paragraph("Nett", grey));
                itemTable.AddCell(new Paragraph("PPU", grey));
                itemTable.AddCell(new Paragraph("Nett Total", grey));

                var black = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);

                // One row per weighbridge item, with cells in the same order as the nine headings
                // above. An item list with no entries leaves only the heading row.
                foreach (var item in ticket.Items)
                {
                    itemTable.AddCell(new Paragraph(item.Product, black));
                    itemTable.AddCell(new Paragraph(item.Unit, black));
                    itemTable.AddCell(new Paragraph(item.Container, black));
                    itemTable.AddCell(new Paragraph(item.Qty.ToString(), black));
                    itemTable.AddCell(new Paragraph(item.WeightTare.ToString(), black));
                    itemTable.AddCell(new Paragraph(item.WeightGross.ToString(), black));
                    itemTable.AddCell(new Paragraph(item.WeightNett.ToString(), black));
                    itemTable.AddCell(new Paragraph(item.ItemPPU, black));
                    itemTable.AddCell(new Paragraph(item.ItemNet, black));
                }


                PDFDocument.Add(itemTable);

                PDFDocument.Add(new Paragraph(" "));


                PDFDocument.Add(new Paragraph(" "));


                var signatureTable = CreateTable(new[] {50f, 50f}, 4, 0, "none");
                signatureTable.SetWidths(new[] {50f, 50f});

                signatureTable.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                signatureTable.AddCell(new Phrase("Driver Signature: ", TableDataFont));

                // The default cell height is set after the two label cells, so only the signature
                // image cells that follow take the 100-point height. The company row built later
                // is its own PdfPCell and keeps its own settings.
                signatureTable.DefaultCell.FixedHeight = 100;
                if (ticket.OperatorSignature != null)
                {
                    var currentImage = ticket.OperatorSignature;
                    // Each signature is copied into a new Bitmap and cloned to 32-bit ARGB, and
                    // iTextSharp then encodes it as GIF for the PDF. A missing signature gets an
                    // empty cell, which keeps the two-column row complete.
                    var ii = new System.Drawing.Bitmap(currentImage);
                    var img = ii.Clone(new System.Drawing.Rectangle(0, 0, ii.Width, ii.Height),
                        System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                    signatureTable.AddCell(Image.GetInstance(img, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    var currentImage = ticket.DriverSignature;
                    var ii = new System.Drawing.Bitmap(currentImage);
                    var img = ii.Clone(new System.Drawing.Rectangle(0, 0, ii.Width, ii.Height),
                        System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                    signatureTable.AddCell(Image.GetInstance(img, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                // The five leading \r characters push the company details down below the
                // signatures. The text combines Sender's name, licence, VAT, permit and carrier
                // numbers, so Sender must be set on this thread.
                var cellContents =
                    "\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo +
                    "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r";
                cellContents += "Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " +
                                Sender.WasteCarrierNo + " Issued by the Environmental Agency";

                var secondRowCell = new PdfPCell(new Phrase(cellContents,
                    FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                // Spanning both columns makes the company text a full-width, borderless, centred
                // last row of the signature table.
                secondRowCell.Colspan = 2;
                secondRowCell.Border = 0;
                secondRowCell.HorizontalAlignment = Element.ALIGN_CENTER;

                signatureTable.AddCell(secondRowCell);
                PDFDocument.Add(signatureTable);
            }
            catch (Exception ex)
            {
                var test = ex.Message;
            }
        }

        /// <summary>
        ///     Generates the PDF for MaterialTicket
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            // Unlike the tonnage and skip tickets, a failure here is caught and thrown again, so
            // an exception in a material ticket stops GeneratePDF and reaches its caller.
            try
            {
                AddTicketGenericHeader();

                var style = TableDataFont;
                var styleBold = TableDataFontBold;
                PDFDocument.Add(new Paragraph(" "));

                // The four-column table fills rows of four: ticket, order, date and cash sale,
                // then parking and cancellation details, then vehicle, driver and the tip fields
                // or two blanks, and finally an optional full-width notes row.
                var mainTable = CreateTable(new[] {20f, 20f, 20f, 20f}, 4, 0, "none");
                mainTable.SetWidths(new[] {20f, 20f, 20f, 20f});

                mainTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, styleBold));
                mainTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, styleBold));
                mainTable.AddCell(new Phrase("Date: " + ticket.Date, styleBold));
                mainTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), styleBold));

                mainTable.SetWidths(new[] {20f, 20f, 20f, 20f});
                // ParkingTicket is a string. Null or empty prints No, and "True" or "False" are
                // parsed by Convert.ToBoolean; any other text throws FormatException, which the
                // catch below passes on to the caller.
                mainTable.AddCell(new Phrase(
                    "Parking Ticket: " +
                    (!string.IsNullOrEmpty(ticket.ParkingTicket)
                        ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No"
                        : "No"), style));
                // An empty ParkingTicketValue prints a zero charge. Otherwise the string is parsed
                // as a decimal and shown in the current culture's currency format, so "12.5"
                // prints as a currency amount of 12.50.
                mainTable.AddCell(new Phrase(
                    "Parking Ticket Charge: " + string.Format("{0:C}",
                        string.IsNullOrEmpty(ticket.ParkingTicketValue)
                            ? 0
                            : Convert.ToDecimal(ticket.ParkingTicketValue)),
                    style));
                mainTable.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), style));
                mainTable.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, style));

                mainTable.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, style));
                mainTable.AddCell(new Paragraph("Driver: " + ticket.Driver, style));
                // The tip ticket and outlet are shown only when a tip number exists and differs
                // from the main ticket number. Otherwise two blank cells keep the row at four
                // cells so the table lines up.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    mainTable.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, style));
                    mainTable.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, style));
                }
                else
                {
                    mainTable.AddCell(new Paragraph(" ", style));
                    mainTable.AddCell(new Paragraph(" ", style));
                }

                // Notes add a single cell spanning all four columns, so its row is complete.
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    mainTable.DefaultCell.Colspan = 4;
                    mainTable.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, style));
                }
                // Adding the table with its notes row complete means the four-column grid has no
                // part-filled row.
                PDFDocument.Add(mainTable);

                PDFDocument.Add(new Paragraph(" "));

                var addressTable = CreateTable(new[] {50f, 50f}, 4, 0, "none");
                addressTable.SetWidths(new[] {50f, 50f});
                addressTable.AddCell(new Phrase("Account Address:", styleBold));
                addressTable.AddCell(new Phrase("Delivery Address:", styleBold));
                // The account block starts with AccountNo and has six lines. The delivery block
                // starts with AddressNo and AddressName and has seven. Empty parts leave blank
                // lines because the format strings are fixed.
                addressTable.AddCell(
                    new Phrase(
                        string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1,
                            ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4,
                            ticket.AccountAddressPostcode), style));
                addressTable.AddCell(
                    new Phrase(
                        string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName,
                            ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4,
                            ticket.AddressPostcode), style));
                PDFDocument.Add(addressTable);

                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                // Six columns sized by the relative widths 15, 5, 10, 10, 10 and 10, with Product
                // widest and SIC narrowest. Each transaction item adds one full row of six cells.
                var gradeTable = CreateTable(new[] {15f, 5f, 10f, 10f, 10f, 10f}, 4, 0, "none");
                gradeTable.AddCell(new Paragraph("Product", styleBold));
                gradeTable.AddCell(new Paragraph("SIC", styleBold));
                gradeTable.AddCell(new Paragraph("EWC", styleBold));
                gradeTable.AddCell(new Paragraph("Unit", styleBold));
                gradeTable.AddCell(new Paragraph("Outlet", styleBold));
                gradeTable.AddCell(new Paragraph("Qty", styleBold));

                foreach (var trans in ticket.TransactionItems.Select(x => x))
                {
                    gradeTable.AddCell(new Paragraph(trans.Product, style));
                    gradeTable.AddCell(new Paragraph(trans.SicCode, style));
                    gradeTable.AddCell(new Paragraph(trans.EwcCode, style));
                    gradeTable.AddCell(new Paragraph(trans.UnitofSale, style));
                    gradeTable.AddCell(new Paragraph(trans.Outlet, style));
                    gradeTable.AddCell(new Paragraph(trans.Quantity.ToString(), style));
                }

                PDFDocument.Add(gradeTable);

                PDFDocument.Add(new Paragraph(" "));


                PDFDocument.Add(new Paragraph(" "));


                // Two columns, filled in the order: from-customer and from-driver labels, their
                // signatures, to-customer and to-driver labels, their signatures, then the
                // full-width company text. Each missing signature becomes an empty cell so the
                // pairs stay aligned.
                var signatureTable = CreateTable(new[] {50f, 50f}, 4, 0, "none");
                signatureTable.SetWidths(new[] {50f, 50f});

                //// Signitures

                signatureTable.AddCell(new Phrase(
                    "From Customer: " +
                    ticket.FromOtherSignatureSignedBy, style));
                signatureTable.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy,
                    style));

                // iTextSharp encodes each signature image as GIF when it is added.
                if (ticket.FromOtherSignature != null)
                {
                    signatureTable.AddCell(Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    signatureTable.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                signatureTable.AddCell(new Phrase(
                    "To Customer: " + ticket.ToOtherSignatureSignedBy, style));
                signatureTable.AddCell(
                    new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, style));

                if (ticket.ToOtherSignature != null)
                {
                    signatureTable.AddCell(Image.GetInstance(ticket.ToOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.ToEmployeeSigniture != null)
                {
                    signatureTable.AddCell(Image.GetInstance(ticket.ToEmployeeSigniture, ImageFormat.Gif));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }


                // The same company footer text as on the tonnage ticket, five \r characters down
                // from the last signature row.
                var cellContents =
                    "\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo +
                    "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r";
                cellContents += "Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " +
                                Sender.WasteCarrierNo + " Issued by the Environmental Agency";

                var secondRowCell = new PdfPCell(new Phrase(cellContents,
                    FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                secondRowCell.Colspan = 2;
                secondRowCell.Border = 0;
                secondRowCell.HorizontalAlignment = Element.ALIGN_CENTER;

                signatureTable.AddCell(secondRowCell);
                PDFDocument.Add(signatureTable);

                // The page break keeps the next ticket or record from starting on this ticket's
                // page.
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                var test = ex.Message;
                throw ex;
            }
        }

        /// <summary>
        ///     Generates the PDF for Skip Ticket
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            // Exceptions are caught and, instead of being passed on, answered with a page break.
            // Any transaction items not yet drawn for this ticket are skipped, along with its
            // tonnage page.
            try
            {
                // Each transaction item gets its own full page. Ticket-level fields such as order
                // number, dates, times and addresses repeat on every one, while type, product,
                // skip numbers, weights, EWC code and photos come from the item.
                foreach (var trans in ticket.TransactionItems)
                {
                    AddTicketGenericHeader();

                    var mainTable = CreateTable(new[] {20f, 20f, 20f, 20f}, 4, 0, "none");
                    mainTable.SetWidths(new[] {20f, 20f, 20f, 20f});
                    mainTable.AddCell(new Phrase("Type: " + trans.UnitofSaleDescription, TableDataFontBold));
                    mainTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                    mainTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                    mainTable.AddCell(new Phrase("", TableDataFontBold));
                    PDFDocument.Add(mainTable);

                    PDFDocument.Add(new Paragraph(" "));

                    var mainTable1 = CreateTable(new[] {20f, 20f, 20f, 20f}, 4, 0, "none");
                    mainTable1.SetWidths(new[] {20f, 20f, 20f, 20f});
                    mainTable1.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), TableDataFont));
                    mainTable1.AddCell(new Phrase("Date: " + ticket.Date, TableDataFont));
                    mainTable1.AddCell(new Phrase("Product: (" + trans.Product + ") " + trans.ProductDescription, TableDataFont));
                    mainTable1.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, TableDataFont));
                    PDFDocument.Add(mainTable1);

                    PDFDocument.Add(new Paragraph(" "));

                    var mainTable2 = CreateTable(new[] {20f, 20f, 20f, 20f}, 4, 0, "none");
                    mainTable2.SetWidths(new[] {20f, 20f, 20f, 20f});
                    mainTable2.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, TableDataFont));
                    mainTable2.AddCell(new Phrase("Time Start: " + ticket.TimeStart, TableDataFont));
                    mainTable2.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, TableDataFont));
                    mainTable2.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, TableDataFont));
                    PDFDocument.Add(mainTable2);
                    PDFDocument.Add(new Paragraph(" "));

                    // The waiting-time lookup searches all of the ticket's items for a trimmed
                    // product name of WAITING TIME, not just the current item, so every page of a
                    // ticket shows the same answer.
                    var qualityTable1 = ticket.TransactionItems.FirstOrDefault(x=>x.Product.Trim() == "WAITING TIME" );

                    var qualityTable = CreateTable(new[] {20f, 20f, 20f, 20f}, 4, 0, "none");
                    qualityTable.SetWidths(new[] {20f, 20f, 20f, 20f});
                    qualityTable.AddCell(new Phrase("Waiting Time: " + (qualityTable1 != null ? "Yes" : "No"), TableDataFont));
                    // With no waiting-time item the charge prints as 0.00. Otherwise that item's
                    // PaymentTotal is converted to decimal and printed with two decimals, so 15
                    // prints as 15.00.
                    qualityTable.AddCell(new Phrase("Waiting Time Charge: " + (qualityTable1 == null ? 0 : Convert.ToDecimal(qualityTable1.PaymentTotal)).ToString("0.00"), TableDataFont));
                    qualityTable.AddCell(new Phrase("Waste Type Code/Confirmed:", TableDataFont));
                    qualityTable.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc,
                        TableDataFont));
                    PDFDocument.Add(qualityTable);

                    PDFDocument.Add(new Paragraph(" "));

                    var mainTable3 = CreateTable(new[] {20f, 20f, 20f, 20f}, 4, 0, "none");
                    mainTable3.SetWidths(new[] {20f, 20f, 20f, 20f});
                    // The parking flag follows the same rule as on the material ticket: empty
                    // means No, otherwise Convert.ToBoolean decides.
                    mainTable3.AddCell(new Phrase(
                        "Parking Ticket: " +
                        (!string.IsNullOrEmpty(ticket.ParkingTicket)
                            ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No"
                            : "No"), TableDataFont));
                    // Unlike the material ticket, the value is printed with a plain decimal
                    // ToString rather than as currency, so "12.5" prints as 12.5.
                    mainTable3.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), TableDataFont));
                    mainTable3.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), TableDataFont));
                    mainTable3.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, TableDataFont));
                    PDFDocument.Add(mainTable3);

                    PDFDocument.Add(new Paragraph(" "));

                    // The skip numbers row and its spacer appear only when at least one of the
                    // collected or delivered numbers is set.
                    if (!string.IsNullOrEmpty(trans.SkipCollectedNo) || !string.IsNullOrEmpty(trans.SkipDeliveredNo))
                    {
                        var mainTable4 = CreateTable(new[] {20f, 20f, 20f, 20f}, 4, 0, "none");
                        mainTable4.SetWidths(new[] {20f, 20f, 20f, 20f});
                        mainTable4.AddCell(new Phrase("Skip Col No: " + trans.SkipCollectedNo, TableDataFont));
                        mainTable4.AddCell(new Phrase("Skip Del No: " + trans.SkipDeliveredNo, TableDataFont));
                        mainTable4.AddCell(new Phrase("", TableDataFont));
                        mainTable4.AddCell(new Phrase("", TableDataFont));
                        PDFDocument.Add(mainTable4);

                        PDFDocument.Add(new Paragraph(" "));
                    }

                    // Two rows of four: the two tallies with two blank fillers, then gross, tare
                    // and net weight with one filler.
                    var weightTable = CreateTable(new[] {20f, 20f, 20f, 20f}, 4, 0, "none");
                    weightTable.SetWidths(new[] {20f, 20f, 20f, 20f});
                    weightTable.AddCell(new Phrase("Tally 1: " + trans.GrossTally, TableDataFont));
                    weightTable.AddCell(new Phrase("Tally 2: " + trans.TareTally, TableDataFont));
                    weightTable.AddCell(new Phrase("", TableDataFont));
                    weightTable.AddCell(new Phrase("", TableDataFont));
                    weightTable.AddCell(new Phrase("Gross Weight: " + trans.GrossWeight, TableDataFont));
                    weightTable.AddCell(new Phrase("Tare Weight: " + trans.TareWeight, TableDataFont));
                    weightTable.AddCell(new Phrase("Nett Weight: " + trans.NetWeight, TableDataFont));
                    weightTable.AddCell(new Phrase("", TableDataFont));
                    PDFDocument.Add(weightTable);

                    PDFDocument.Add(new Paragraph(" "));

                    var descrTable = CreateTable(new[] {20f, 20f, 20f, 20f}, 4, 0, "none");
                    descrTable.SetWidths(new[] {20f, 20f, 20f, 20f});
                    descrTable.AddCell(new Phrase("SIC Code: " + ticket.SicCode, TableDataFont));
                    descrTable.AddCell(new Phrase("EWC Code: " + trans.EwcCode, TableDataFont));
                    // From here the default colspan is 2, so the disposal-site cell fills the last
                    // two columns and completes the row.
                    descrTable.DefaultCell.Colspan = 2;
                    descrTable.AddCell(new Phrase(
                        "Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, TableDataFont));
                    PDFDocument.Add(descrTable);

                    PDFDocument.Add(new Paragraph(" "));

                    var blurbTable = CreateTable(new[] {100f}, 4, 0, "none");
                    // The fixed declaration text goes in a single full-width cell.
                    blurbTable.AddCell(
                        new Phrase(
                            "‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’",
                            TableDataFont));
                    PDFDocument.Add(blurbTable);

                    PDFDocument.Add(new Paragraph(" "));

                    // The same six-line account block and seven-line delivery block as on the
                    // material ticket, so empty parts leave blank lines.
                    var addressTable = CreateTable(new[] {50f, 50f}, 4, 0, "none");
                    addressTable.SetWidths(new[] {50f, 50f});
                    addressTable.AddCell(new Phrase("Account Address:", TableDataFontBold));
                    addressTable.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                    addressTable.AddCell(
                        new Phrase(
                            string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1,
                                ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4,
                                ticket.AccountAddressPostcode), TableDataFont));
                    addressTable.AddCell(
                        new Phrase(
                            string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName,
                                ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4,
                                ticket.AddressPostcode), TableDataFont));
                    PDFDocument.Add(addressTable);


                    // A single-column table, so vehicle, driver and the outlet's licence number
                    // each take a full row.
                    var mainTable5 = CreateTable(new[] {100f}, 4, 0, "none");
                    mainTable5.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, TableDataFont));
                    mainTable5.AddCell(new Paragraph("Driver: " + ticket.Driver, TableDataFont));
                    mainTable5.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + ticket.TipOutletWasteCode,
                        TableDataFont));
                    PDFDocument.Add(mainTable5);

                    // Labels first, then the customer and driver signature images, or empty cells
                    // when missing, then the full-width company text, so the two columns stay
                    // paired.
                    var signatureTable = CreateTable(new[] {50f, 50f}, 4, 0, "none");
                    signatureTable.SetWidths(new[] {50f, 50f});

                    signatureTable.AddCell(
                        new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                    signatureTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                    if (ticket.FromOtherSignature != null)
                    {
                        signatureTable.AddCell(Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                    }
                    else
                    {
                        signatureTable.AddCell(new Phrase("",
                            FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (ticket.DriverSignature != null)
                    {
                        signatureTable.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                    }
                    else
                    {
                        signatureTable.AddCell(new Phrase("",
                            FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }


                    var cellContents =
                        "\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo +
                        "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r";
                    cellContents += "Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " +
                                    Sender.WasteCarrierNo + " Issued by the Environmental Agency";

                    var secondRowCell = new PdfPCell(new Phrase(cellContents,
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    secondRowCell.Colspan = 2;
                    secondRowCell.Border = 0;
                    secondRowCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    signatureTable.AddCell(secondRowCell);


                    PDFDocument.Add(signatureTable);

                    // Photo labels over the two photos from the current item. A missing photo
                    // becomes an empty cell so the pair keeps its two columns.
                    var photoTable = CreateTable(new[] {50f, 50f}, 4, 0, "none");
                    photoTable.SetWidths(new[] {50f, 50f});
                    photoTable.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                    photoTable.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                    if (trans.Photo1 != null)
                    {
                        photoTable.AddCell(Image.GetInstance(trans.Photo1));
                    }
                    else
                    {
                        photoTable.AddCell(new Phrase("",
                            FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (trans.Photo2 != null)
                    {
                        photoTable.AddCell(Image.GetInstance(trans.Photo2));
                    }
                    else
                    {
                        photoTable.AddCell(new Phrase("",
                            FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(photoTable);
                    // Each item ends with a page break, so the next item or the tonnage ticket
                    // starts on a new page.
                    PDFDocument.NewPage();
                }

                // A tonnage page is added only when the ticket has a weighbridge ticket whose
                // items' NetValue total is above zero; a total of zero or less adds nothing.
                if (ticket.WeighbridgeTicket != null &&
                    ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                {
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                var test = ex.Message;
                // After a failure the page is still broken, so the next ticket or record does not
                // continue on this half-drawn page.
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        ///     Adds the generic ticket header with the company details
        /// </summary>
        private void AddTicketGenericHeader()
        {
            // Adds the fixed company text block at the top of a ticket unless PageFormatType is
            // PDF. GeneratePDF sets it to Email, so the block is added to each ticket drawn during
            // that call.
            if (PageFormatType != FormatType.PDF)
                PDFDocument.Add(
                    new Phrase(
                        "\r\rExample Waste Services Ltd \rWASTE TRANSFER NOTE\rPO BOX 000\rExample Works\rExample Road\rExampleton\rExample City\rAB1 2CD\rTel: 00000 000000\rFax: 00000 000001",
                        TableDataFontBold));
        }

        /// <summary>
        /// Draws the VAT analysis and totals only when includeFooterTotals is true, which
        /// GenerateReportData passes for a record's last chunk. Earlier pages get nothing from this
        /// method. It also resets pageNo, so numbering starts again for the next record.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            var cb = pdfWrite.DirectContent;
            var vatCode = _reportItems[CurrentRecord].VatCode;
            // The VAT rate is formatted with two decimals, so 20 prints as 20.00.
            var vatRate = $"{_reportItems[CurrentRecord].VatRate:0.00}";

            // Draw boxes for third column footer Total area
            if (includeFooterTotals)
            {
                // The reset happens as soon as the last page's footer is drawn, after AddDataRows
                // has already printed that page's number.
                pageNo = 1;
                // Footer row table for Code/Goods/Rate/VAT
                var pt = CreateTable(new float[4], 2, 0, "black");
                // A four-column table 35, 55, 35 and 50 wide with a heading row and a value row.
                // The default cell alignment is changed before each AddCell because every new cell
                // copies the current DefaultCell settings.
                pt.SetTotalWidth(new float[] {35, 55, 35, 50});
                pt.AddCell(new Phrase("Code", TableDataFont));
                pt.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                pt.AddCell(new Phrase("Goods", TableDataFont));
                pt.AddCell(new Phrase("Rate", TableDataFont));
                pt.AddCell(new Phrase("VAT", TableDataFont));
                pt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                pt.AddCell(new Phrase(vatCode, TableDataFont));
                pt.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                pt.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFont));
                pt.AddCell(new Phrase(vatRate, TableDataFont));
                pt.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), TableDataFont));
                // The two rows are written with their top-left corner at x 28, y 106, just under
                // the VAT Analysis label that AddBackground draws.
                pt.WriteSelectedRows(0, 2, 28, 106, cb);

                var pt1 = CreateTable(new float[2], 3, 0, "black");
                // A 60 plus 70 point two-column table of label and amount rows. Labels are
                // left-aligned and amounts right-aligned by switching DefaultCell before each
                // cell.
                pt1.SetTotalWidth(new float[] {60, 70});
                pt1.DefaultCell.FixedHeight = 0;

                // Credit notes label the last row Total Credit and invoices label it Total Due.
                // Both show Nett, Vat and Total from the record in the current culture's currency
                // format.
                if (_reportItems[CurrentRecord].CreditNote)
                {
                    pt1.AddCell(new Phrase("Total Goods", TableDataFontBold));
                    pt1.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    pt1.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett),
                        TableDataFontBold));
                    pt1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    pt1.AddCell(new Phrase("Total VAT", TableDataFontBold));
                    pt1.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    pt1.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat),
                        TableDataFontBold));
                    pt1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    pt1.AddCell(new Phrase("Total Credit", TableDataFontBold));
                    pt1.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    pt1.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total),
                        TableDataFontBold));
                    // The three rows go with their top-left corner at x 420, y 120, to the right
                    // of the VAT analysis table in the footer area.
                    pt1.WriteSelectedRows(0, 3, 420, 120, cb);
                }
                else
                {
                    pt1.AddCell(new Phrase("Total Goods", TableDataFontBold));
                    pt1.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    pt1.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFontBold));
                    pt1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    pt1.AddCell(new Phrase("Total VAT", TableDataFontBold));
                    pt1.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    pt1.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), TableDataFontBold));
                    pt1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    pt1.AddCell(new Phrase("Total Due", TableDataFontBold));
                    pt1.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    pt1.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total), TableDataFontBold));
                    pt1.WriteSelectedRows(0, 3, 420, 120, cb);
                }
            }
        }

        /// <summary>
        /// Appends one eight-cell row to the contract-advance table: order number, product,
        /// divider, bins on site, visits, collections, unit price and price. Each cell copies the
        /// table's DefaultCell, so alignment and background are set before every AddCell.
        /// </summary>
        private void AddProduct(string orderNo, string product, string baseDivider, string binsonsite, string visits,
            decimal collectionPerMonth, decimal unitprice, decimal price, PdfPTable table)
        {
            var cellStyle = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(orderNo, cellStyle));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(product, cellStyle));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // The third and sixth cells get the highlight background. It is switched back to white
            // straight after each one so the neighbouring cells, and the next row's first cells,
            // are not shaded.
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(baseDivider, cellStyle));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.AddCell(new Phrase(binsonsite, cellStyle));
            table.AddCell(new Phrase(visits, cellStyle));
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            // Whole quantities drop ".00", so 4.00 prints as "4" while 4.50 stays "4.50".
            table.AddCell(
                new Phrase(collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth).ToString() : collectionPerMonth.ToString(), cellStyle));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // Unit price and price are centred and printed in the current culture's currency
            // format.
            table.AddCell(new Phrase(string.Format("{0:C}", unitprice), cellStyle));
            table.AddCell(new Phrase(string.Format("{0:C}", price), cellStyle));
        }

        /// <summary>
        ///     Add Rows to the invoice data for type: CREDIT NOTE
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            var cb = pdfWrite.DirectContent;
            var table = CreateTable(new float[8], 4, 0, "none");
            table.SetTotalWidth(new float[] {50, 49, 225, 48, 40, 60, 60, 25});
            // The fixed height is set to 22 for the heading row and then to 16 before the product
            // rows. Rows are a set height whatever their text.
            table.DefaultCell.FixedHeight = 22;
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("CREDIT DATE", TableDataFontBold));
            table.AddCell(new Phrase("TICKET NO", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("DESCRIPTION", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("UNIT", TableDataFontBold));
            table.AddCell(new Phrase("QTY", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("UNIT PRICE", TableDataFontBold));
            table.AddCell(new Phrase("LINE VALUE", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("VAT", TableDataFontBold));
            table.DefaultCell.FixedHeight = 16;
            var cellStyle = TableDataFont;
            var i = 0;
            for (i = from; i < to; i++)
            {
                var item = _reportItems[CurrentRecord].Products[i];

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", item.Date), cellStyle));
                table.AddCell(new Phrase(item.TicketNo, cellStyle));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // Every row shows the same description, built from the record's
                // CreditingDocumentId and CreditReason rather than from the product.
                string description = $"Credit re: Inv: {_reportItems[CurrentRecord].CreditingDocumentId} - {_reportItems[CurrentRecord].CreditReason}";
                table.AddCell(new Phrase(description, cellStyle));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(item.UnitDesc, cellStyle));
                var qty = item.Qty.ToString();
                table.AddCell(new Phrase(qty, cellStyle));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(string.Format("{0:C}", item.UnitPrice), cellStyle));
                table.AddCell(new Phrase(string.Format("{0:C}", item.Net), cellStyle));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:C}", item.VatCode), cellStyle));
            }

            // The table's top-left corner goes at x 20, y 580, the top of the product frame, so
            // the 22-point heading row spans y 580 to 558, just above the rule at 555.
            table.WriteSelectedRows(0, to - from + i, 20, 580, cb);
        }

        /// <summary>
        ///     Add Rows to the invoice data for type: CONTRACT ADVANCE
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            // Draws one page of contract-advance rows: a heading row and then one AddProduct row
            // per product in the chunk. The eight columns are 540 points wide in total and are
            // written from x 25.
            var cb = pdfWrite.DirectContent;
            var table = CreateTable(new float[] {10, 45, 10, 10, 15, 15, 10, 10}, 2, 0, "black");
            table.SetTotalWidth(new float[] {50, 160, 50, 50, 60, 60, 50, 60});
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("Order No", TableDataFont));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("Product", TableDataFont));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("Weeks per Month", TableDataFont));
            table.AddCell(new Phrase("Bins on site", TableDataFont));
            table.AddCell(new Phrase("Visits Per Week/Freq*", TableDataFont));
            table.AddCell(new Phrase("Total Collections Per Week/Freq*", TableDataFont));
            table.AddCell(new Phrase("Price Per Lift", TableDataFont));
            table.AddCell(new Phrase("Nett", TableDataFont));
            // Bottom alignment and top padding are set after the headings, so they apply only to
            // the product rows.
            table.DefaultCell.VerticalAlignment = Element.ALIGN_BOTTOM;
            table.DefaultCell.PaddingTop = 2;
            // This loop goes through only the products in [from, to).
            foreach (var item in _reportItems[CurrentRecord].Products.Skip(from).Take(to - from))
                AddProduct(item.OrderNo, item.ProductName,
                    item.QtyDivider != null ? item.QtyDivider.Value.ToString() : "",
                    item.BinsOnSite, item.CollectionsPerFreq,
                    item.Qty, item.UnitPrice, item.Net, table);

            // Writes the heading plus one row per product with its top at y 546. A chunk from 13
            // to 26 writes 1 + 13 = 14 rows.
            table.WriteSelectedRows(0, to - from + 1, 25, 546, cb);
        }

        /// <summary>
        /// Consolidated arrears use two table rows per product. The first holds date, ticket,
        /// customer order, unit, quantity, prices and VAT code. The second puts the product name
        /// under the description column.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            var cb = pdfWrite.DirectContent;
            var table = CreateTable(new float[8], 3, 0, "none");

            table.SetTotalWidth(new float[] {50, 49, 225, 48, 40, 60, 60, 25});
            // The heading row is fixed at 26 points. Setting FixedHeight to 0 afterwards lets
            // every product row take the height its content needs.
            table.DefaultCell.FixedHeight = 26;
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("TICKET DATE", TableDataFontBold));
            table.AddCell(new Phrase("TICKET NO", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("DESCRIPTION", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("UNIT", TableDataFontBold));
            table.AddCell(new Phrase("QTY", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("UNIT PRICE", TableDataFontBold));
            table.AddCell(new Phrase("LINE VALUE", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("VAT", TableDataFontBold));
            table.DefaultCell.FixedHeight = 00;
            var cellStyle = TableDataFont;
            var i = 0;
            for (i = from; i < to; i++)
            {
                var item = _reportItems[CurrentRecord].Products[i];

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Colspan goes back to 1 at the start of each product because the previous
                // product's second row finished with it set to 5.
                table.DefaultCell.Colspan = 1;
                table.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", item.Date), cellStyle));
                table.AddCell(new Phrase(item.TicketNo, cellStyle));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("Cust Order No: " + item.CustomerOrderNo, cellStyle));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(item.UnitDesc, cellStyle));
                var qty = item.Qty.ToString();
                table.AddCell(new Phrase(qty, cellStyle));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(string.Format("{0:C}", item.UnitPrice), cellStyle));
                table.AddCell(new Phrase(string.Format("{0:C}", item.Net), cellStyle));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:C}", item.VatCode), cellStyle));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(""); // to increase the row hieght;
                table.AddCell(""); // to increase the row hieght;
                // The second row's cells are two blank cells (2), the product name in the
                // description column (1) and a blank spanning five (5), which adds up to the
                // table's eight columns.
                table.AddCell(new Phrase(item.ProductName, cellStyle));
                table.DefaultCell.Colspan = 5;
                table.AddCell(""); // to increase the row hieght;
            }

            // Rows are written with their top-left corner at x 20, y 580, the top of the product
            // frame.
            table.WriteSelectedRows(0, (to - from) + (i * 2), 20, 580, cb);
        }


        /// <summary>
        ///     Add Rows to the invoice data for type: ARREARS
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            var cb = pdfWrite.DirectContent;
            var table = CreateTable(new float[8], 3, 0, "none");

            table.SetTotalWidth(new float[] {50, 49, 225, 48, 40, 60, 60, 25});
            table.DefaultCell.FixedHeight = 26;
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("TICKET DATE", TableDataFontBold));
            table.AddCell(new Phrase("TICKET NO", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("DESCRIPTION", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("UNIT", TableDataFontBold));
            table.AddCell(new Phrase("QTY", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("UNIT PRICE", TableDataFontBold));
            table.AddCell(new Phrase("LINE VALUE", TableDataFontBold));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("VAT", TableDataFontBold));
            table.DefaultCell.FixedHeight = 00;
            var cellStyle = TableDataFont;
            var i = 0;
            for (i = from; i < to; i++)
            {
                var item = _reportItems[CurrentRecord].Products[i];

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.DefaultCell.Colspan = 1;
                table.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", item.Date), cellStyle));
                // The batch number replaces TicketNo only when the item is non-ferrous and the
                // batch number is non-empty, the same rule as the tonnage ticket header.
                if(item.IsProductNonFerrous && !string.IsNullOrEmpty(item.WeighbridgeBatchTicketNo))
                {
                    table.AddCell(new Phrase(item.WeighbridgeBatchTicketNo, cellStyle));
                }
                else
                {
                    table.AddCell(new Phrase(item.TicketNo, cellStyle));
                }
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("Cust Order No: " + item.CustomerOrderNo, cellStyle));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(item.UnitDesc, cellStyle));
                var qty = item.Qty.ToString();
                table.AddCell(new Phrase(qty, cellStyle));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(string.Format("{0:C}", item.UnitPrice), cellStyle));
                table.AddCell(new Phrase(string.Format("{0:C}", item.Net), cellStyle));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:C}", item.VatCode), cellStyle));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(""); // to increase the row hieght;
                table.AddCell(""); // to increase the row hieght;
                // The second-row description switches only when ShowSurchargeConfWaste is true and
                // EventItemTypeId is 1; every other item shows its product name.
                table.AddCell(new Phrase(ShowSurchargeConfWaste && item.EventItemTypeId == 1 ? item.WasteTypeConfirmedDesc : item.ProductName, cellStyle));
                table.DefaultCell.Colspan = 5;
                table.AddCell(""); // to increase the row hieght;
            }

            table.WriteSelectedRows(0, (to - from) + (i *2), 20, 580, cb);
        }

        /// <summary>
        /// Page event helper attached by both constructors. Its start-page and end-page overrides
        /// have empty bodies, so page events add nothing to the output.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }

            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                // Writes one line of text at an absolute point on the direct content. BeginText
                // and EndText must bracket the matrix, font and ShowText calls, and the font is
                // standard Helvetica with Cp1252 encoding, not embedded.
                var cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                cb.SetFontAndSize(BaseFont.CreateFont("Helvetica", "Cp1252", false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }
    }
}
