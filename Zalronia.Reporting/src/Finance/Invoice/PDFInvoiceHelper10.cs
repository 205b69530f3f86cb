/*
 * Renders a batch of invoices and credit notes into one landscape A4 PDF held in a memory stream,
 * optionally followed by each item's skip, material and weighbridge tickets. GeneratePDF stores
 * its inputs in fields and thread-static statics, opens the document and calls GenerateReportData,
 * which walks the items through the shared CurrentRecord index. For each item it draws a fixed
 * form on the writer's direct content, then the addresses, the message boxes, up to 18 product
 * rows per page chosen by invoice type, and a footer whose totals appear only on the item's last
 * page. Every drawing helper reads the current item through CurrentRecord and the accent colour
 * cl, so both must be set before any helper runs. Ticket pages are added afterwards through the
 * flowing document rather than at fixed positions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia;
using FenbeNia.Transactions;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using Image = iTextSharp.text.Image;
using System.Drawing.Imaging;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Each instance owns one Document, PdfWriter and MemoryStream, all created in the constructor;
    /// GeneratePDF opens that document, fills it and closes it.
    /// </summary>
    public class PDFInvoiceHelper10 : PDFInvoiceBase
    {
        /// <summary>
        /// Per-thread company details set by GeneratePDF; GenerateReportData reads only its
        /// ImgFooterUrl from it, to load the footer image. Being static, it is shared by every
        /// instance running on the same thread.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Settings object handed in by the caller and kept by reference. GenerateReportData
        /// overwrites its AddressPosition and ContractServicesHeaderMessage for consolidated
        /// arrears items, so after GeneratePDF returns the caller's object holds whatever values
        /// were set for the last item.
        /// </summary>
        private ExtraSettings extraSettings;
        /// <summary>
        /// Index of the item being drawn. While drawing it ranges from 0 to _reportItems.Count - 1,
        /// and it equals Count once the loop in GenerateReportData ends.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream. Its DirectContent is the canvas
        /// for the fixed form, the row tables and the footer, all placed at absolute coordinates.
        /// </summary>
        public PdfWriter pdfWrite;
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        /// <summary>
        /// Accent colour for the current item, chosen in GenerateReportData: red for credit notes,
        /// green otherwise. AddBackground and AddMessageBoxes use it for headings, bars and lines,
        /// so it must be set before either of them runs.
        /// </summary>
        private BaseColor cl;
        /// <summary>
        /// Footer image loaded once per GeneratePDF call from Sender.ImgFooterUrl. AddFooter draws
        /// it on every invoice page, and draws no image when it is null.
        /// </summary>
        private Image fi;

        /// <summary>
        /// Hex colour that AddProduct converts through WebColors into the background of its two
        /// highlighted columns.
        /// </summary>
        private string _advanceHighlightColor = "#E2E2E2";
        BaseColor _cellShadeColour = new BaseColor(0xdc, 0xd2, 0xff);
        #region Default fonts

        /// <summary>
        /// Row and ticket text font, one point larger than PDFBase.TableContentFontSize.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.BLACK);

        #endregion

        public PDFInvoiceHelper10(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {

            // A4 rotated to landscape is 842 by 595 points, and the fixed coordinates in
            // AddBackground, AddHeader and AddFooter assume that size. The padding arguments
            // arrive as left, top, right, bottom, but the Document constructor takes left, right,
            // top, bottom, which is why they are reordered here.
            this.PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            // GetInstance ties the writer to the document, so everything added to PDFDocument or
            // drawn on the writer's direct content ends up in the memory stream.
            this.pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Attaches the page event handler. Its start and end hooks have empty bodies, so all
            // page decoration comes from the explicit calls in GenerateReportData.
            this.pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same setup as the first constructor, plus control over whether closing the document also
        /// closes the memory stream.
        /// </summary>
        public PDFInvoiceHelper10(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            this.PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            this.pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            this.pdfWrite.PageEvent = new itsEvents();
            // With CloseStream set to false, the MemoryStream stays open after PDFDocument.Close,
            // so GeneratePDF can rewind it and the caller can read the finished PDF.
            this.pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Fills the shared state, renders every item, then closes the document and returns the
        /// stream that holds the finished PDF. When printInteraction is non-empty, it is passed to
        /// SetupPrint together with the writer after all pages are drawn and before Close writes
        /// out the file.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format, string printInteraction)
        {
            // ReportTitle is a static member of PDFBase, not a per-instance value.
            PDFBase.ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            // The mode is set to Email here. With this value, GenerateReportData draws the
            // background form on every invoice page, and AddTicketGenericHeader prints its text
            // letterhead on tickets.
            PageFormatType = FormatType.Email;
            extraSettings = _extraSettings;


            // The document must be open before GenerateReportData adds content or calls NewPage.
            PDFDocument.Open();
            GenerateReportData();
            if (!string.IsNullOrEmpty(printInteraction))
            { SetupPrint(printInteraction, pdfWrite); }
            // Close finishes the last page and writes the PDF structure into the stream, so
            // nothing drawn after this point appears in the result.
            PDFDocument.Close();
            try
            {
                // Rewinds the stream so the caller reads from the first byte. If the writer closed
                // the MemoryStream during Close (CloseStream left at its default of true), setting
                // Position throws ObjectDisposedException, which the catch absorbs.
                DocumentMemoryStream.Position = 0;
            }
            catch { }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Draws every item in list order. For each item it restores the settings, picks the accent
        /// colour, draws the form, header and message boxes, emits the product rows in pages of 18
        /// with a footer on each page, starts a new page and optionally appends tickets. Example:
        /// 40 products give the ranges 0-18, 18-36 and 36-40, so three pages, and only the third
        /// one shows the totals.
        /// </summary>
        private void GenerateReportData()
        {
            // Loaded once for the whole batch, because Sender is the same for every item.
            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);
            // Captured before the loop so that every item starts from the caller's values, which
            // are put back at the top of each pass.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            CurrentRecord = 0;

            // CurrentRecord is static per thread, so every instance on the thread shares it. Every
            // helper below reads the current invoice through it, so it must not change while a
            // record is being drawn. It is reset to 0 here, and each pass of the loop ends by
            // advancing it.
            while (CurrentRecord != _reportItems.Count)
            {
                // Consolidated arrears invoices change the shared ExtraSettings object itself
                // rather than a copy, so the original values are put back for every record first.
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                // Item group 'C' combined with the arrears type marks the consolidated case;
                // AddDataRows uses the same test to choose AddConsolidatedArrearsRows.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = AddressPosition.Left;

                    // AddMessageBoxes prints this message inside the arrears charges box, so a
                    // consolidated invoice names its site there.
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }

                // Credit notes get the red accent; every other item gets the green one.
                if (_reportItems[CurrentRecord].CreditNote)
                {
                    cl = new BaseColor(255, 20, 60);
                }
                else
                {
                    cl = new BaseColor(0, 153, 128);
                }

                // Always true after GeneratePDF, so every invoice page starts with the pre-drawn
                // form.
                if (PageFormatType == FormatType.Email)
                    AddBackground();

                // The order matters for layering: the form is drawn first, and the header text is
                // then drawn over it on the same direct content.
                AddHeader();

                AddMessageBoxes();

                // Number of product rows per page; each page draws the products in the range
                // [lastgroup, pos).
                int linesPerPage = 18; // Number of lines per page

                // Sorted copy whose length drives the paging; the row helpers read the item's own
                // Products list by position.
                var _products = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ToArray();
                var pos = 0;
                var lastgroup = 0;

                // Each pass fills one page. An item with no products skips this loop entirely, so
                // it gets neither rows nor a footer with totals.
                while (pos < _products.Count())
                {
                    var posinpage = 0;
                    // Advances pos by at most linesPerPage and stops early at the last product.
                    // Example: with 5 products and pos at 0, the loop stops after five passes with
                    // pos at 5, so the page gets rows 0 to 4.
                    while (linesPerPage > posinpage)
                    {
                        posinpage++;
                        pos++;
                        if (pos == _products.Count()) break;
                    }

                    // Draws the products from lastgroup up to, but not including, pos.
                    AddDataRows(lastgroup, pos);
                    lastgroup = pos;
                    // Totals are printed only when this page holds the item's last product; with
                    // exactly 18 products, the first page both gets the totals and ends the loop.
                    AddFooter(pos == _products.Count());

                    // More products remain, so a continuation page gets the same form, header and
                    // message boxes before the next pass fills it.
                    if (pos < _products.Count())
                    {
                        PDFDocument.NewPage();
                        if (PageFormatType == FormatType.Email)
                            AddBackground();
                        AddHeader();
                        AddMessageBoxes();
                    }
                }
                // Ends the item's last page so that the next item, or this item's tickets, start
                // on a fresh page.
                PDFDocument.NewPage();//append other page each invoice form was
                // AttachTickets places the ticket pages directly after the invoice they belong to.
                if (AttachTickets)
                    AddTickets();
                // Advanced only here, after every helper for this item has finished with the
                // index.
                CurrentRecord++;
            }
        }

        /// <summary>
        /// Draws the fixed form for one page on the direct content: letterhead, document type,
        /// labels for number, date and page, filled heading bars, outlined boxes, grid column
        /// lines, the totals box and the footer message. All coordinates are absolute points
        /// measured from the bottom-left corner of the landscape page. The text placed by
        /// AddHeader, the row tables and AddFooter all rely on these positions.
        /// </summary>
        private void AddBackground()
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);
            // Letterhead in the accent colour. SetSimpleColumn takes the box as lower-left x,
            // lower-left y, upper-right x and upper-right y, followed by the leading and the
            // alignment.
            Phrase phrase = new Phrase("SAMPLE HAULAGE CO.", FontFactory.GetFont("Helvetica-Bold", 28, Font.BOLD, cl));
            ct.SetSimpleColumn(phrase, 20f, 555f, 300f, 575f, 12, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Telephone 01632 960000    Facsimile 01632 960001", FontFactory.GetFont("Helvetica", 10, Font.BOLD, cl));
            ct.SetSimpleColumn(phrase, 20f, 530f, 300f, 550f, 12, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // The title depends on the current item, which is why this otherwise fixed form reads
            // CurrentRecord.
            var invtyperow = (_reportItems[CurrentRecord].CreditNote) ? "CREDIT NOTE" : "SALES INVOICE";
            phrase = new Phrase(invtyperow, FontFactory.GetFont("Helvetica", 20, Font.BOLD, cl));
            ct.SetSimpleColumn(phrase, 380f, 560f, 600f, 580f, 12, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // Labels at x=600; AddHeader writes the matching values at x=680 in the same height
            // bands.
            phrase = new Phrase("Document No.", FontFactory.GetFont("Helvetica-Bold", 9, Font.NORMAL, cl));
            ct.SetSimpleColumn(phrase, 600f, 550f, 700f, 570f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Document Date", FontFactory.GetFont("Helvetica-Bold", 9, Font.NORMAL, cl));
            ct.SetSimpleColumn(phrase, 600f, 535f, 700f, 555f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Page No.", FontFactory.GetFont("Helvetica-Bold", 9, Font.NORMAL, cl));
            ct.SetSimpleColumn(phrase, 600f, 520f, 700f, 540f, 10, Element.ALIGN_LEFT);
            ct.Go();

            #region graphics
            // This outer save pairs with the RestoreState at the end of the region and undoes the
            // line width and stroke colour set here.
            cb.SaveState();
            cb.SetLineWidth(0.3f);
            cb.SetColorStroke(cl);

            // The inner save limits the fill colour to the three bars; the RestoreState after them
            // brings back the previous fill.
            cb.SaveState();
            cb.SetColorFill(cl);
            // Bar across the top of the invoice address box, spanning x 40 to 280 and y 485 to
            // 500.
            cb.Rectangle(40f, 485f, 240f, 15);
            cb.Fill();

            cb.SetColorFill(cl);
            cb.Rectangle(380f, 485f, 230, 15);
            cb.Fill();

            cb.SetColorFill(cl);
            // Column heading bar over the item grid, 828 points wide from x=5 to 833 and 15 points
            // high from y=358 to 373. The row tables are written starting at its bottom edge.
            cb.Rectangle(5f, 358f, 828f, 15);
            cb.Fill();

            cb.RestoreState();

            ct = new ColumnText(cb);
            // White labels placed on the filled bars drawn above.
            phrase = new Phrase("Invoice", FontFactory.GetFont("Helvetica-Bold", 7, Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(phrase, 45f, 490f, 200f, 500f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Delivered", FontFactory.GetFont("Helvetica-Bold", 7, Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(phrase, 385f, 490f, 600f, 500f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Del. No.", FontFactory.GetFont("Helvetica-Bold", 7, Font.NORMAL, BaseColor.WHITE));
            // Column headings, each placed over one grid column; their x ranges line up with the
            // vertical separators drawn below.
            ct.SetSimpleColumn(phrase, 22f, 358f, 65f, 373f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Customer Ref.", FontFactory.GetFont("Helvetica-Bold", 7, Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(phrase, 90f, 358f, 160f, 373f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Our Ref.", FontFactory.GetFont("Helvetica-Bold", 7, Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(phrase, 225f, 358f, 255f, 373f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Date", FontFactory.GetFont("Helvetica-Bold", 7, Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(phrase, 330f, 358f, 350f, 373f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Product", FontFactory.GetFont("Helvetica-Bold", 7, Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(phrase, 440f, 358f, 480f, 373f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Quantity", FontFactory.GetFont("Helvetica-Bold", 7, Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(phrase, 555f, 358f, 600f, 373f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Vat Rate", FontFactory.GetFont("Helvetica-Bold", 7, Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(phrase, 610f, 358f, 640f, 373f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Unit", FontFactory.GetFont("Helvetica-Bold", 7, Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(phrase, 665f, 358f, 695f, 373f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Unit Price", FontFactory.GetFont("Helvetica-Bold", 7, Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(phrase, 705f, 358f, 770f, 373f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Total", FontFactory.GetFont("Helvetica-Bold", 7, Font.NORMAL, BaseColor.WHITE));
            ct.SetSimpleColumn(phrase, 780f, 358f, 815f, 373f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // Labels for the three totals rows; AddFooter writes the matching amounts to their
            // right, starting at x=740.
            phrase = new Phrase("Goods Value", FontFactory.GetFont("Helvetica-Bold", 11, Font.NORMAL, cl));
            ct.SetSimpleColumn(phrase, 665f, 73f, 750f, 83f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("VAT", FontFactory.GetFont("Helvetica-Bold", 11, Font.NORMAL, cl));
            ct.SetSimpleColumn(phrase, 665f, 48f, 750f, 58f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase("Invoice Total", FontFactory.GetFont("Helvetica-Bold", 11, Font.NORMAL, cl));
            ct.SetSimpleColumn(phrase, 665f, 24f, 750f, 34f, 10, Element.ALIGN_LEFT);
            ct.Go();

            // Outline of the invoice address box. MoveTo and LineTo only build the path; nothing
            // is painted until the single Stroke call further down.
            cb.MoveTo(40, 390);
            cb.LineTo(280, 390);
            cb.LineTo(280, 500);
            cb.LineTo(40, 500);
            cb.LineTo(40, 390);

            cb.MoveTo(380f, 390f);
            cb.LineTo(610f, 390f);
            cb.LineTo(610f, 500f);
            cb.LineTo(380f, 500f);
            cb.LineTo(380f, 390f);

            // Outline of the item grid, running from y=90 up to the bottom of the heading bar.
            cb.MoveTo(5f, 90f);
            cb.LineTo(833f, 90f);
            cb.LineTo(833f, 358f);
            cb.LineTo(5f, 358f);
            cb.LineTo(5f, 90f);

            // Vertical separators between the grid columns.
            cb.MoveTo(65f, 90f);
            cb.LineTo(65f, 358f);

            cb.MoveTo(165f, 90f);
            cb.LineTo(165f, 358f);

            cb.MoveTo(310f, 90f);
            cb.LineTo(310f, 358f);

            cb.MoveTo(363f, 90f);
            cb.LineTo(363f, 358f);

            cb.MoveTo(545f, 90f);
            cb.LineTo(545f, 358f);

            cb.MoveTo(598f, 90f);
            cb.LineTo(598f, 358f);

            // This line and the one at x=749 extend below the grid down to y=15. Together they
            // form the left edge of the totals box and the divider between its labels and amounts.
            cb.MoveTo(649.0f, 15.0f);
            cb.LineTo(649.0f, 358.0f);

            cb.MoveTo(699f, 90f);
            cb.LineTo(699f, 358f);

            cb.MoveTo(749.0f, 15.0f);
            cb.LineTo(749.0f, 358.0f);
            
            // Bottom and right edges of the totals box. The lines at y=65 and y=40 below split the
            // band from 15 to 90 into three 25-point rows, one for each total.
            cb.MoveTo(650f, 15f);
            cb.LineTo(833f, 15f);
            cb.LineTo(833f, 90f);

            cb.MoveTo(650f, 65f);
            cb.LineTo(833f, 65f);

            cb.MoveTo(650f, 40f);
            cb.LineTo(833f, 40f);
            // Strokes every path segment built since the outer SaveState, using the 0.3-point
            // width and the accent colour.
            cb.Stroke();

            cb.RestoreState();
            #endregion

            ct = new ColumnText(cb);
            // Footer message from the settings, drawn in the accent colour at the lower left of
            // the page, left of the footer image.
            phrase = new Phrase(extraSettings.FooterMessage, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, cl));
            ct.SetSimpleColumn(phrase, 10f, 15f, 500, 60f, 8, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Writes the current item's invoice and delivery addresses into the two boxes of the form,
        /// then the document number, date and page number beside the labels drawn by AddBackground.
        /// Empty address parts are skipped so no blank lines appear. Example: an address with only
        /// Address1 and Postcode set prints as two lines below the account number and name.
        /// </summary>
        private void AddHeader()
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);
            #region Address
            List<string> accountbill = new List<string>();

            // addressFrom holds the invoice address for the left box; addressTo holds the delivery
            // address for the right box.
            var addressFrom = _reportItems[CurrentRecord].InvoiceAddress;
            var addressTo = _reportItems[CurrentRecord].DeliveryAddress;

            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].AccountNo))
                accountbill.Add(_reportItems[CurrentRecord].AccountNo);
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].AccountName))
                accountbill.Add(_reportItems[CurrentRecord].AccountName);
            if (!string.IsNullOrEmpty(addressFrom.Address1))
                accountbill.Add(addressFrom.Address1);
            if (!string.IsNullOrEmpty(addressFrom.Address2))
                accountbill.Add(addressFrom.Address2);
            if (!string.IsNullOrEmpty(addressFrom.Address3))
                accountbill.Add(addressFrom.Address3);
            if (!string.IsNullOrEmpty(addressFrom.Address4))
                accountbill.Add(addressFrom.Address4);
            if (!string.IsNullOrEmpty(addressFrom.Address5))
                accountbill.Add(addressFrom.Address5);

            if (!string.IsNullOrEmpty(addressFrom.Postcode))
                accountbill.Add(addressFrom.Postcode);

            // The lines are joined into one phrase so that a single ColumnText lays them out with
            // 12-point leading.
            string addressfrom = string.Join("\r", accountbill.ToArray());

            ct = new ColumnText(cb);
            Phrase phrase = new Phrase(addressfrom, TableDataFontLarger);
            // Text area from x 45 to 300 and y 370 to 480, below the filled bar at 485.
            ct.SetSimpleColumn(phrase, 45f, 370f, 300f, 480f, 12, Element.ALIGN_LEFT);
            ct.Go();

            List<string> deliverby = new List<string>();

            if (!string.IsNullOrEmpty(addressTo.Name))
                deliverby.Add(addressTo.Name);
            if (!string.IsNullOrEmpty(addressTo.Address1))
                deliverby.Add(addressTo.Address1);
            if (!string.IsNullOrEmpty(addressTo.Address2))
                deliverby.Add(addressTo.Address2);
            if (!string.IsNullOrEmpty(addressTo.Address3))
                deliverby.Add(addressTo.Address3);
            if (!string.IsNullOrEmpty(addressTo.Address4))
                deliverby.Add(addressTo.Address4);
            if (!string.IsNullOrEmpty(addressTo.Address5))
                deliverby.Add(addressTo.Address5);

            if (!string.IsNullOrEmpty(addressTo.Postcode))
                deliverby.Add(addressTo.Postcode);

            string addressto = string.Join("\r", deliverby.ToArray());

            ct = new ColumnText(cb);
            phrase = new Phrase(addressto, TableDataFontLarger);
            ct.SetSimpleColumn(phrase, 390f, 370f, 600f, 480f, 12, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            phrase = new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger);
            ct.SetSimpleColumn(phrase, 680f, 555f, 750f, 570f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // The date is printed as day-month-year regardless of culture.
            phrase = new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFontLarger);
            ct.SetSimpleColumn(phrase, 680f, 540f, 750f, 555f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // The whole document's page counter plus one. It keeps counting across items and
            // ticket pages, so the second item's first page does not show 1.
            phrase = new Phrase(String.Format("{0}", PDFDocument.PageNumber + 1), TableDataFontLarger);
            ct.SetSimpleColumn(phrase, 680f, 525f, 730, 540f, 10, Element.ALIGN_LEFT);
            ct.Go();
            #endregion           
        }

        /// <summary>
        /// Adds up to two boxes at fixed positions for the current item: a reason or run-message
        /// box at the top right, and, below the item grid, either the arrears charges box or a
        /// plain header message. It finishes by adding a blank phrase to the flowing document, the
        /// only flowing content these invoice pages receive.
        /// </summary>
        private void AddMessageBoxes()
        {
            // The box appears when either text is present; which of the two is shown then depends
            // only on the credit note flag.
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason) || !string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                var cb = pdfWrite.DirectContent;
                // Single-column table, 170 points wide, written with its top-left corner at x=640,
                // y=500 so it sits to the right of the delivered box.
                PdfPTable table = PDFBase.CreateTable(new float[1], 2, 0);
                table.SetTotalWidth(new float[]{170});

                //add a row for the credit note reason if it's a credit note
                if (_reportItems[CurrentRecord].CreditNote)
                {
                    table.AddCell(new Phrase("Credit Reason", FontFactory.GetFont("Helvetica-Bold", 9, Font.NORMAL, cl)));
                    table.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, TableDataFontLarger));
                }
                else
                {
                    table.AddCell(new Phrase("Address Message", FontFactory.GetFont("Helvetica-Bold", 9, Font.NORMAL, cl)));
                    table.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, TableDataFontLarger));
                }
                table.WriteSelectedRows(0, 3, 640, 500, cb);
            }
            //if invtyp = arr and not a credit note then
            if (_reportItems[CurrentRecord].InvType == InvoiceType.Arrears && !_reportItems[CurrentRecord].CreditNote)
            {
                // Charges box for arrears invoices that are not credit notes: a two-column table
                // nested inside a borderless cell and written with its top at y=90, the bottom of
                // the item grid, so it fills the space left of the totals box.
                var cb = pdfWrite.DirectContent;
                PdfPTable table1 = PDFBase.CreateTable(new float[1], 5, 0);
                table1.SetTotalWidth(new float[]{300});

                PdfPCell cell1 = new PdfPCell();
                cell1.BorderWidth = 0;
                PdfPTable ChargesTable = PDFBase.CreateTable(new float[2], 3, 0);
                
                ChargesTable.SetTotalWidth(new float[]{150,150});

                ChargesTable.AddCell(new Phrase("Charges for services to:", PDFBase.ContentFontBold));
                ChargesTable.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, PDFBase.ContentFont));
                ChargesTable.AddCell(new Phrase("For the period from:", PDFBase.ContentFontBold));
                // The period uses the current culture's short date format, unlike the fixed
                // dd-MM-yyyy used elsewhere.
                ChargesTable.AddCell(new Phrase(_reportItems[CurrentRecord].FromDate.ToShortDateString() + " to " + _reportItems[CurrentRecord].ToDate.ToShortDateString(), PDFBase.ContentFont));

                // For consolidated arrears items this is the site message set in
                // GenerateReportData, printed in green.
                if (!String.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    ChargesTable.AddCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.GREEN)));
                }

                cell1.AddElement(ChargesTable);
                table1.AddCell(cell1);

                table1.WriteSelectedRows(0, 3, 15, 90, cb);
            }
            else if (!String.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                // Credit notes and other invoice types show only the header message, in a
                // 400-point single-cell table at the same position.
                var cb = pdfWrite.DirectContent;
                PdfPTable table1 = PDFBase.CreateTable(new float[1], 5, 0);
                
                table1.SetTotalWidth(new float[] { 400 });

                table1.AddCell(new Phrase(extraSettings.ContractServicesHeaderMessage, PDFBase.ContentFont));

                table1.WriteSelectedRows(0, 3, 15, 90, cb);

            }
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

        }

        /// <summary>
        /// Chooses the row writer for the current item. Credit notes take precedence over InvType,
        /// and arrears split on item group 'C'. Any other type draws no rows, although its pages
        /// still get the form and the footer.
        /// </summary>
        private void AddDataRows(int from, int to)
        {

            if (_reportItems[CurrentRecord].CreditNote)
            {
                AddCreditNoteRows(from, to);
            }
            else
            {
                // Use a switch case for each specific invoice type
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

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Runs after the item's invoice pages; an item without ticket details adds nothing.
        /// </summary>
        private void AddTickets()
        {
            if (_reportItems[CurrentRecord].TicketDetails != null)
                GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// Appends each ticket in list order, chosen by EventTypeId: 3 gives a skip ticket, 4 a
        /// material ticket, and 6 a weighbridge ticket, but only when it comes from an external
        /// supplier. Entries with other ids get no ticket, but their images are still added.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
            for (var p = 0; p < data.Count; p++)
            {
                if (data[p].EventTypeId == 3)
                    GenerateSkipTicket(data[p]);
                else if (data[p].EventTypeId == 4)
                {
                    GenerateMaterialTicket(data[p]);
                }
                else if (data[p].EventTypeId == 6)
                {
                    if (data[p].ExternalSupplier)
                    {
                        // GenerateTonnageTicket does not start a page itself, so the new page here
                        // keeps the next ticket apart.
                        GenerateTonnageTicket(data[p].WeighbridgeTicket);
                        PDFDocument.NewPage();
                    }
                }

                // A single full-width column, so each image takes its own row.
                PdfPTable imageTable = PDFBase.CreateTable(new float[] { 100 }, 10, 0);

                // Images are added only when the list exists, and each set is followed by a new
                // page.
                if (data[p].AssociatedImages != null)
                {
                    foreach (System.Drawing.Image img in data[p].AssociatedImages)
                    {
                        imageTable.AddCell(iTextSharp.text.Image.GetInstance(img, BaseColor.RED));
                    }

                    PDFDocument.Add(imageTable);
                    PDFDocument.NewPage();
                }
            }
        }

        /// <summary>
        /// Writes one weighbridge ticket into the flowing document: text header, a row with
        /// vehicle, driver, ticket number and date, the account and delivery addresses, a
        /// nine-column product table with weights and prices, and two signature cells. If drawing
        /// fails, the ticket ends where it stopped and the exception is not passed on.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {
            try
            {
                AddTicketGenericHeader();
                PDFDocument.Add(new Paragraph(" "));
                // Four columns of equal relative width, filled by exactly four cells, so the table
                // is one row.
                PdfPTable generic_ticket_details_table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                generic_ticket_details_table.SetWidths(new float[] { 20, 20, 20, 20 });
                generic_ticket_details_table.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                generic_ticket_details_table.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                generic_ticket_details_table.AddCell(new Phrase("Ticket No: " + ticket.WeighbridgeBatchTicketNo, TableDataFontBold));
                generic_ticket_details_table.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));

                PDFDocument.Add(generic_ticket_details_table);

                PDFDocument.Add(new Paragraph(" "));
                //Add addresses
                PdfPTable account_delivery_address_table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0);
                account_delivery_address_table.SetWidths(new float[] { 50, 50 });
                account_delivery_address_table.AddCell(new Phrase("Account Address:", TableDataFontBold));
                account_delivery_address_table.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                // Null parts format as empty strings, so each address block always has five lines
                // even when some of them are blank.
                account_delivery_address_table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.AccountName,
                                                         ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3,
                                                         ticket.AccountAddressPostcode), TableDataFont));

                account_delivery_address_table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.DeliveryAddressName,
                                                         ticket.DeliveryAddressLine1, ticket.DeliveryAddressLine2, ticket.DeliveryAddressLine3,
                                                         ticket.DeliveryAddressPostcode), TableDataFont));
                PDFDocument.Add(account_delivery_address_table);
                PDFDocument.Add(new Paragraph(" "));
                //Add product details rows
                PdfPTable product_delivery_details_table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 }, 4, 0);
                // Nine columns of equal width; each item below adds exactly nine cells, so every
                // item gets a row of its own.
                product_delivery_details_table.SetWidths(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 });
                var product_delivery_table_heading_font = TableDataFontBold;
                product_delivery_details_table.AddCell(new Paragraph("Product", product_delivery_table_heading_font));
                product_delivery_details_table.AddCell(new Paragraph("Unit", product_delivery_table_heading_font));
                product_delivery_details_table.AddCell(new Paragraph("Container", product_delivery_table_heading_font));
                product_delivery_details_table.AddCell(new Paragraph("Qty", product_delivery_table_heading_font));
                product_delivery_details_table.AddCell(new Paragraph("Tare", product_delivery_table_heading_font));
                product_delivery_details_table.AddCell(new Paragraph("Gross", product_delivery_table_heading_font));
                product_delivery_details_table.AddCell(new Paragraph("Nett", product_delivery_table_heading_font));
                product_delivery_details_table.AddCell(new Paragraph("PPU", product_delivery_table_heading_font));
                product_delivery_details_table.AddCell(new Paragraph("Nett Total", product_delivery_table_heading_font));
                var product_delivery_font = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
                foreach (var item in ticket.Items)
                {
                    product_delivery_details_table.AddCell(new Paragraph(item.Product, product_delivery_font));
                    product_delivery_details_table.AddCell(new Paragraph(item.Unit, product_delivery_font));
                    product_delivery_details_table.AddCell(new Paragraph(item.Container, product_delivery_font));
                    product_delivery_details_table.AddCell(new Paragraph(item.Qty.ToString(), product_delivery_font));
                    product_delivery_details_table.AddCell(new Paragraph(item.WeightTare.ToString(), product_delivery_font));
                    product_delivery_details_table.AddCell(new Paragraph(item.WeightGross.ToString(), product_delivery_font));
                    product_delivery_details_table.AddCell(new Paragraph(item.WeightNett.ToString(), product_delivery_font));
                    product_delivery_details_table.AddCell(new Paragraph(item.PPU, product_delivery_font));
                    product_delivery_details_table.AddCell(new Paragraph(item.Net, product_delivery_font));
                }

                PDFDocument.Add(product_delivery_details_table);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));
                //Add signatures
                PdfPTable tonnage_signatures_table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0);
                tonnage_signatures_table.SetWidths(new float[] { 50, 50 });
                tonnage_signatures_table.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                tonnage_signatures_table.AddCell(new Phrase("Driver Signature: ", TableDataFont));
                // Set after the two label cells, so only the signature row that follows is 100
                // points tall.
                tonnage_signatures_table.DefaultCell.FixedHeight = 100;
                if (ticket.OperatorSignature != null)
                {
                    // The signature is converted through the GIF format. A missing signature
                    // leaves an empty cell, so the row still has two cells.
                    tonnage_signatures_table.AddCell(Image.GetInstance(ticket.OperatorSignature, ImageFormat.Gif));
                }
                else
                {
                    tonnage_signatures_table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    tonnage_signatures_table.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    tonnage_signatures_table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(tonnage_signatures_table);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes one material ticket: header, a four-column details table, the account and
        /// delivery addresses, a six-column product table and four signature cells for the
        /// collection and delivery parties, then starts a new page. Exceptions are rethrown, so a
        /// failure here ends the whole GeneratePDF call.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();
                Font order_form_font = TableDataFont;

                PDFDocument.Add(new Paragraph(" "));
                //Add Generic details
                PdfPTable generic_ticket_details_table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                generic_ticket_details_table.SetWidths(new float[] { 20, 20, 20, 20 });
                
                generic_ticket_details_table.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                generic_ticket_details_table.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                generic_ticket_details_table.AddCell(new Phrase("Date: " + ticket.Date, TableDataFontBold));
                generic_ticket_details_table.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), TableDataFontBold));

                //row2
                generic_ticket_details_table.SetWidths(new float[] { 20, 20, 20, 20 });
                // A non-empty ParkingTicket must parse as a boolean such as True or false, or
                // Convert.ToBoolean throws FormatException. An empty value counts as No.
                generic_ticket_details_table.AddCell(new Phrase("Parking Ticket: " + (!String.IsNullOrEmpty(ticket.ParkingTicket) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No"), order_form_font));
                // The charge is formatted as currency in the current culture; an empty value
                // prints as zero.
                generic_ticket_details_table.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0m : Convert.ToDecimal(ticket.ParkingTicketValue))), order_form_font));
                generic_ticket_details_table.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), order_form_font));
                generic_ticket_details_table.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, order_form_font));

                //row3
                generic_ticket_details_table.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, order_form_font));
                // Vehicle and driver take two cells and the two tip cells that follow take the
                // other two, so together they make one row of four.
                generic_ticket_details_table.AddCell(new Paragraph("Driver: " + ticket.Driver, order_form_font));

                //row4
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    // Shown only when a tip ticket exists and differs from the main ticket number;
                    // otherwise two blank cells keep the row complete.
                    generic_ticket_details_table.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, order_form_font));
                    generic_ticket_details_table.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, order_form_font));
                }
                else
                {
                    generic_ticket_details_table.AddCell(new Paragraph(" ", order_form_font));
                    generic_ticket_details_table.AddCell(new Paragraph(" ", order_form_font));
                }

                //row5
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    // Spans the notes across all four columns. The colspan stays set on
                    // DefaultCell, but no further cells are added to this table.
                    generic_ticket_details_table.DefaultCell.Colspan = 4;
                    generic_ticket_details_table.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, order_form_font));
                }
                PDFDocument.Add(generic_ticket_details_table);

                PDFDocument.Add(new Paragraph(" "));
                //Add addresses
                PdfPTable account_delivery_address_table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0);
                account_delivery_address_table.SetWidths(new float[] { 50, 50 });
                account_delivery_address_table.AddCell(new Phrase("Account Address:", TableDataFontBold));
                account_delivery_address_table.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                account_delivery_address_table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode),
                 order_form_font));

                // The delivery block has seven parts: number, name, four lines and postcode.
                account_delivery_address_table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName,
                    ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode),
                order_form_font));
                PDFDocument.Add(account_delivery_address_table);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));
                //Add product details rows
                PdfPTable product_delivery_details_table = PDFBase.CreateTable(new float[] { 15, 5, 10, 10, 10, 10 }, 4, 0);
                // Headings for the six product columns; the relative widths 15,5,10,10,10,10 give
                // Product a quarter of the table.
                var product_delivery_table_heading_font = TableDataFontBold;
                product_delivery_details_table.AddCell(new Paragraph("Product", product_delivery_table_heading_font));
                product_delivery_details_table.AddCell(new Paragraph("SIC", product_delivery_table_heading_font));
                product_delivery_details_table.AddCell(new Paragraph("EWC", product_delivery_table_heading_font));
                product_delivery_details_table.AddCell(new Paragraph("Unit", product_delivery_table_heading_font));
                product_delivery_details_table.AddCell(new Paragraph("Outlet", product_delivery_table_heading_font));
                product_delivery_details_table.AddCell(new Paragraph("Qty", product_delivery_table_heading_font));
                foreach (var details in from x in ticket.TransactionItems select x)
                {

                    product_delivery_details_table.AddCell(new Paragraph(details.Product, order_form_font));
                    product_delivery_details_table.AddCell(new Paragraph(details.SicCode, order_form_font));
                    product_delivery_details_table.AddCell(new Paragraph(details.EwcCode, order_form_font));
                    product_delivery_details_table.AddCell(new Paragraph(details.UnitofSale, order_form_font));
                    product_delivery_details_table.AddCell(new Paragraph(details.Outlet, order_form_font));
                    product_delivery_details_table.AddCell(new Paragraph(details.Quantity.ToString(), order_form_font));
                }
                PDFDocument.Add(product_delivery_details_table);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));
                //Add signatures
                PdfPTable waste_transfer_signatures_table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0);
                waste_transfer_signatures_table.SetWidths(new float[] { 50, 50 });
                // The signatures form two label rows, each followed by a row of two images or
                // blanks: the collection side first, then the delivery side.
                waste_transfer_signatures_table.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, order_form_font));
                waste_transfer_signatures_table.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, order_form_font));
                if (ticket.FromOtherSignature != null)
                {
                    waste_transfer_signatures_table.AddCell(Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    waste_transfer_signatures_table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    waste_transfer_signatures_table.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    waste_transfer_signatures_table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                waste_transfer_signatures_table.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, order_form_font));
                waste_transfer_signatures_table.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, order_form_font));

                if (ticket.ToOtherSignature != null)
                {
                    waste_transfer_signatures_table.AddCell(Image.GetInstance(ticket.ToOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    waste_transfer_signatures_table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.ToEmployeeSigniture != null)
                {
                    waste_transfer_signatures_table.AddCell(Image.GetInstance(ticket.ToEmployeeSigniture, ImageFormat.Gif));
                }
                else
                {
                    waste_transfer_signatures_table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(waste_transfer_signatures_table);
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Writes one skip ticket as a series of four-column tables: type and numbers, sale
        /// details, times, waiting time and waste code, parking and cancellation, optional skip
        /// numbers, weights, codes and disposal site, a declaration, addresses, vehicle details,
        /// signatures and photos. After a new page, it adds the attached weighbridge ticket when
        /// that ticket's items have a positive net value. A failure anywhere starts a new page and
        /// is not passed on, so GenerateTickets continues with the next ticket on a fresh page.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();
                String productCode = "";
                String productDescription = "";
                String wUOm = "";
                // The first item with activity type K supplies the product code, description and
                // type; when there is none, the three strings stay empty.
                var k = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (k != null)
                {
                    productCode = k.Product;
                    productDescription = k.ProductDescription;
                    wUOm = k.UnitofSaleDescription;
                }

                PdfPTable generic_ticket_details_table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                generic_ticket_details_table.SetWidths(new float[] { 20, 20, 20, 20 });
                generic_ticket_details_table.AddCell(new Phrase("Type: " + wUOm, TableDataFontBold));
                generic_ticket_details_table.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                generic_ticket_details_table.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                generic_ticket_details_table.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(generic_ticket_details_table);
                PDFDocument.Add(new Paragraph(" "));
                //Add cash sale and date rows
                Font order_form_font = TableDataFont;
                PdfPTable generic_ticket_details_table2 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                generic_ticket_details_table2.SetWidths(new float[] { 20, 20, 20, 20 });
                generic_ticket_details_table2.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), order_form_font));
                generic_ticket_details_table2.AddCell(new Phrase("Date: " + ticket.Date, order_form_font));
                generic_ticket_details_table2.AddCell(new Phrase("Product: (" + productCode + ") " + productDescription, order_form_font));
                generic_ticket_details_table2.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, order_form_font));
                PDFDocument.Add(generic_ticket_details_table2);
                PDFDocument.Add(new Paragraph(" "));
                //Add time information rows
                PdfPTable time_information_table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                time_information_table.SetWidths(new float[] { 20, 20, 20, 20 });
                time_information_table.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, order_form_font));
                time_information_table.AddCell(new Phrase("Time Start: " + ticket.TimeStart, order_form_font));
                time_information_table.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, order_form_font));
                time_information_table.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, order_form_font));
                PDFDocument.Add(time_information_table);
                PDFDocument.Add(new Paragraph(" "));

                // Waiting time is detected by product name, and its PaymentTotal becomes the
                // charge: 12.5 prints as 12.50, and 0.00 is printed when no such item exists.
                var wt = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");
                //Add waiting time row
                PdfPTable waiting_time_waste_type_code_table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                waiting_time_waste_type_code_table.SetWidths(new float[] { 20, 20, 20, 20 });
                waiting_time_waste_type_code_table.AddCell(new Phrase("Waiting Time: " + (wt != null ? "Yes" : "No"), order_form_font));
                waiting_time_waste_type_code_table.AddCell(new Phrase("Waiting Time Charge: " + (wt == null ? 0m : Convert.ToDecimal(wt.PaymentTotal)).ToString("0.00"), order_form_font));
                waiting_time_waste_type_code_table.AddCell(new Phrase("Waste Type Code/Confirmed:", order_form_font));
                waiting_time_waste_type_code_table.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, order_form_font));

                PDFDocument.Add(waiting_time_waste_type_code_table);
                PDFDocument.Add(new Paragraph(" "));

                //Add line 4 rows
                PdfPTable ticket_items_table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                ticket_items_table.SetWidths(new float[] { 20, 20, 20, 20 });
                // Same parsing rule as on the material ticket: an empty value means No, and any
                // other value must parse as a boolean.
                ticket_items_table.AddCell(new Phrase("Parking Ticket: " + (!String.IsNullOrEmpty(ticket.ParkingTicket) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No"), order_form_font));
                // Unlike the material ticket, the value is printed with plain ToString rather than
                // as currency.
                ticket_items_table.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0m : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), order_form_font));
                ticket_items_table.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), order_form_font));
                ticket_items_table.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, order_form_font));
                PDFDocument.Add(ticket_items_table);

                PDFDocument.Add(new Paragraph(" "));
                // The skip numbers come from the first item only, and their row is drawn when
                // either of them is set.
                if (ticket.TransactionItems.Count > 0)
                {
                    string skip_collected_no = ticket.TransactionItems[0].SkipCollectedNo;
                    string skip_delivered_no = ticket.TransactionItems[0].SkipDeliveredNo;
                    if (!string.IsNullOrEmpty(skip_collected_no) || !string.IsNullOrEmpty(skip_delivered_no))
                    {
                        PdfPTable row5_skip_collection_numbers_table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                        row5_skip_collection_numbers_table.SetWidths(new float[] { 20, 20, 20, 20 });
                        row5_skip_collection_numbers_table.AddCell(new Phrase("Skip Col No: " + skip_collected_no, order_form_font));
                        row5_skip_collection_numbers_table.AddCell(new Phrase("Skip Del No: " + skip_delivered_no, order_form_font));
                        row5_skip_collection_numbers_table.AddCell(new Phrase("", order_form_font));
                        row5_skip_collection_numbers_table.AddCell(new Phrase("", order_form_font));
                        PDFDocument.Add(row5_skip_collection_numbers_table);
                        PDFDocument.Add(new Paragraph(" "));
                    }
                }

                // Two rows of four cells: the two tallies with two blank cells, then the three
                // weights with one blank cell.
                PdfPTable weights_table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                weights_table.SetWidths(new float[] { 20, 20, 20, 20 });
                weights_table.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, order_form_font));
                weights_table.AddCell(new Phrase("Tally 2: " + ticket.TareTally, order_form_font));
                weights_table.AddCell(new Phrase("", order_form_font));
                weights_table.AddCell(new Phrase("", order_form_font));
                weights_table.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight, order_form_font));
                weights_table.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight, order_form_font));
                weights_table.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight, order_form_font));
                weights_table.AddCell(new Phrase("", order_form_font));
                PDFDocument.Add(weights_table);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable rate_disposal_table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                rate_disposal_table.SetWidths(new float[] { 20, 20, 20, 20 });
                rate_disposal_table.AddCell(new Phrase("SIC Code: " + ticket.SicCode, order_form_font));
                var ewc_code = "";
                // The EWC code comes from the first item when any items exist, and from the ticket
                // itself otherwise.
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewc_code = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewc_code = ticket.EwcCode;
                }
                rate_disposal_table.AddCell(new Phrase("EWC Code: " + ewc_code, order_form_font));
                // Colspan 2 makes the disposal site fill the last two columns and complete the
                // row: 1 + 1 + 2 = 4 cells.
                rate_disposal_table.DefaultCell.Colspan = 2;
                rate_disposal_table.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, order_form_font));
                PDFDocument.Add(rate_disposal_table);
                PDFDocument.Add(new Paragraph(" "));

                // A single-column table, so the declaration spans the full width.
                PdfPTable confirmation_table = PDFBase.CreateTable(new float[] { 100 }, 4, 0);
                confirmation_table.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", order_form_font));
                PDFDocument.Add(confirmation_table);
                PDFDocument.Add(new Paragraph(" "));

                //Add addresses
                PdfPTable waste_transfer_address_table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0);
                waste_transfer_address_table.SetWidths(new float[] { 50, 50 });
                waste_transfer_address_table.AddCell(new Phrase("Account Address:", TableDataFontBold));
                waste_transfer_address_table.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                waste_transfer_address_table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), TableDataFont));

                waste_transfer_address_table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName,
                    ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), TableDataFont));
                PDFDocument.Add(waste_transfer_address_table);
                PDFDocument.Add(new Paragraph(" "));

                // Single-column, so vehicle, driver and licence number each take a full row.
                PdfPTable confirmation_table2 = PDFBase.CreateTable(new float[] { 100 }, 4, 0);
                confirmation_table2.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, order_form_font));
                confirmation_table2.AddCell(new Paragraph("Driver: " + ticket.Driver, order_form_font));
                confirmation_table2.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + ticket.TipOutletWasteCode, order_form_font));
                PDFDocument.Add(confirmation_table2);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable signature_table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0);
                signature_table.SetWidths(new float[] { 50, 50 });
                signature_table.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                signature_table.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                if (ticket.FromOtherSignature != null)
                {
                    signature_table.AddCell(Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    signature_table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    signature_table.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    signature_table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(signature_table);
                PDFDocument.Add(new Paragraph(" "));
                PdfPTable photo_table = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0);
                photo_table.SetWidths(new float[] { 50, 50 });
                photo_table.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                photo_table.AddCell(new Phrase("Photo 2: ", TableDataFontBold));
                // Photos are added without a format argument; a missing photo leaves an empty
                // cell.
                if (ticket.Photo1 != null)
                {
                    photo_table.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    photo_table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    photo_table.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    photo_table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(photo_table);
                PDFDocument.NewPage();
                // Only a weighbridge ticket whose items sum to a positive NetValue is printed, and
                // it then gets a page of its own.
                if (ticket.WeighbridgeTicket != null && ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                {
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception)
            {
                // Starts a fresh page so the next ticket is not drawn onto a partly written one.
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Prints the company letterhead as text at the top of a ticket, unless the format is
        /// Direct; GeneratePDF sets Email, so the letterhead prints.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            if (PageFormatType != FormatType.Direct)
            {
                PDFDocument.Add(new Phrase("SAMPLE HAULAGE CO.\r\n" +
                                    "Telephone 01632 960000\r\n" +
                                    "Facsimile 01632 960001", TableDataFontBold));
            }
        }

        /// <summary>
        /// Draws the per-page footer: the three totals on the item's last page, the footer image,
        /// and a fixed form code at the bottom.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            if (includeFooterTotals)
            {
                #region goodsvalue
                // One-column table, 80 points wide, with 25-point rows. Written with its top-left
                // at x=740, y=90, its three rows fill y 90 down to 15 and line up with the Goods
                // Value, VAT and Invoice Total rows drawn by AddBackground.
                PdfPTable backPanelChars = PDFBase.CreateTable(new float[1], 5, 0, "black");
                backPanelChars.SetTotalWidth(new float[] { 80 });
                backPanelChars.DefaultCell.FixedHeight = 25;

                backPanelChars.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;

                // Amounts use the current culture's currency format.
                backPanelChars.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
                backPanelChars.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));
                backPanelChars.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total), TableDataFontLarger));

                backPanelChars.WriteSelectedRows(0, 4, 740, 90, cb);
                #endregion 
            }

            if (fi != null)
            {
                // Placed at x=590, y=30 and scaled to fit within 50 by 100 points, keeping its
                // aspect ratio.
                fi.SetAbsolutePosition(590, 30);
                fi.ScaleToFit(50, 100);
                cb.AddImage(fi);
            }

            ColumnText ct = new ColumnText(cb);
            Phrase phrase;
            // Fixed form code printed below the image on every invoice page.
            phrase = new Phrase("FM20748", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(phrase, 596, 17, 650, 27, 10, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Adds eight cells to a caller's table for one contract line: order, product, base
        /// divider, bins on site, visits, collections per month, unit price and price. The base
        /// divider and collections columns get the highlight background; the others are white.
        /// Collections per month drop a zero fraction: 4.00 prints as 4, while 4.33 stays 4.33.
        /// </summary>
        private void AddProduct(string orderNo, string product, string baseDivider, string binsonsite, string visits,
            decimal collectionPerMonth, decimal unitprice, decimal price, PdfPTable table)
        {
            Font frequency_box_font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(new Phrase(orderNo, frequency_box_font));

            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(new Phrase(product, frequency_box_font));

            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(baseDivider, frequency_box_font));

            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.AddCell(new Phrase(binsonsite, frequency_box_font));

            table.AddCell(new Phrase(visits, frequency_box_font));

            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth).ToString() : collectionPerMonth.ToString(), frequency_box_font));
            // The background is reset so later cells in the caller's table are not highlighted;
            // the alignment is left centred.
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;

            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(new Phrase(String.Format("{0:C}", unitprice), frequency_box_font));

            table.AddCell(new Phrase(String.Format("{0:C}", price), frequency_box_font));
        }

        /// <summary>
        /// Builds one ten-column row for each product in [from, to) and writes the table at the top
        /// of the item grid. The ticket column prefers the weighbridge batch number over the ticket
        /// number, and the description names the credited document.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table1 = PDFBase.CreateTable(new float[10], 2, 0);
            
            // The widths sum to 828 points, the width of the grid from x=5 to 833.
            table1.SetTotalWidth(new float[]{60, 100, 145, 53, 180, 55, 50, 50, 50, 85});
            // A fixed height of 0 lets each row size itself to its content.
            table1.DefaultCell.FixedHeight = 0;
            Font td_font = TableDataFont;
            

            for (int i = from; i < to; ++i)
            {
                PDFInvoiceItem.Product product = _reportItems[CurrentRecord].Products[i];

                table1.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                string ticket = string.IsNullOrEmpty(product.WeighbridgeBatchTicketNo) ? product.TicketNo : product.WeighbridgeBatchTicketNo;

                table1.AddCell(new Phrase(ticket, td_font));
                table1.AddCell(new Phrase(product.CustomerOrderNo, td_font));
                table1.AddCell(new Phrase(product.OrderNo, td_font));
                table1.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", product.Date), td_font));

                table1.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table1.AddCell(new Phrase("Re Inv: " + _reportItems[CurrentRecord].CreditingDocumentId + " - " +
                    product.ProductCode + " - " + product.ProductName, td_font));

                table1.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                string qty = product.Qty.ToString();
                // Trims a zero fraction from the printed quantity: 12.000 becomes 12 and 3.00
                // becomes 3, while 2.50 stays as it is. The check works on the text from
                // decimal.ToString, so it follows the current culture's decimal separator.
                if (qty.Contains(".000"))
                    qty = qty.Replace(".000", "");
                else if (qty.EndsWith(".00"))
                    qty = qty.Replace(".00", "");
                table1.AddCell(new Phrase(qty, td_font));
                table1.AddCell(new Phrase(product.VatRate.ToString(), td_font));
                string unit = product.Unit;
                // Only the unit label is changed; the quantity is printed as stored.
                if (unit == "KG")
                {
                    unit = "Tonnes";
                }
                
                table1.AddCell(new Phrase(unit, td_font));
                table1.AddCell(new Phrase(String.Format("{0:C}", product.UnitPrice), td_font));
                table1.AddCell(new Phrase(String.Format("{0:C}", product.Net), td_font));
            }
            // Written with the top-left corner at x=5, y=358, directly below the heading bar.
            table1.WriteSelectedRows(0, to - from + 2, 5, 358, cb);
        }

        /// <summary>
        /// Same ten columns as the credit-note rows, without the credited-document prefix; writes
        /// the products in [from, to) below the heading bar.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table1 = PDFBase.CreateTable(new float[10], 2, 0);
            table1.SetTotalWidth(new float[]{60, 100, 145, 53, 180, 55, 50, 50, 50, 85});
            table1.DefaultCell.FixedHeight = 0;
            Font td_font = TableDataFont;

            for (int i = from; i < to; ++i)
            {
                PDFInvoiceItem.Product product = _reportItems[CurrentRecord].Products[i];
                string ticket = string.IsNullOrEmpty(product.WeighbridgeBatchTicketNo) ? product.TicketNo : product.WeighbridgeBatchTicketNo;
                table1.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                table1.AddCell(new Phrase(ticket, td_font));
                table1.AddCell(new Phrase(product.CustomerOrderNo, td_font));
                table1.AddCell(new Phrase(product.OrderNo, td_font));
                table1.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", product.Date), td_font));
                table1.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table1.AddCell(new Phrase(product.ProductCode + " - " + product.ProductName, td_font));
                table1.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;

                string qty = product.Qty.ToString();
                if (qty.Contains(".000"))
                    qty = qty.Replace(".000", "");
                else if (qty.EndsWith(".00"))
                    qty = qty.Replace(".00", "");
                table1.AddCell(new Phrase(qty, td_font));

                table1.AddCell(new Phrase(product.VatRate.ToString(), td_font));

                string unit = product.Unit;
                if (unit == "KG")
                {
                    unit = "Tonnes";
                }
                
                table1.AddCell(new Phrase(unit, td_font));
                table1.AddCell(new Phrase(String.Format("{0:C}", product.UnitPrice), td_font));
                table1.AddCell(new Phrase(String.Format("{0:C}", product.Net), td_font));
            }
            table1.WriteSelectedRows(0, to - from + 1, 5, 358, cb);
        }

        /// <summary>
        /// The row layout matches the other row writers. The consolidated case differs only in the
        /// header and message-box settings chosen in GenerateReportData.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table1 = PDFBase.CreateTable(new float[10], 2, 0);
            table1.SetTotalWidth(new float[]{60, 100, 145, 53, 180, 55, 50, 50, 50, 85});
            table1.DefaultCell.FixedHeight = 0;
            Font td_font = TableDataFont;

            for (int i = from; i < to; ++i)
            {
                PDFInvoiceItem.Product product = _reportItems[CurrentRecord].Products[i];

                string ticket = string.IsNullOrEmpty(product.WeighbridgeBatchTicketNo) ? product.TicketNo : product.WeighbridgeBatchTicketNo;
                table1.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                table1.AddCell(new Phrase(ticket, td_font));
                table1.AddCell(new Phrase(product.CustomerOrderNo, td_font));
                table1.AddCell(new Phrase(product.OrderNo, td_font));
                table1.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", product.Date), td_font));
                table1.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table1.AddCell(new Phrase(product.ProductCode + " - " + product.ProductName, td_font));
                table1.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                
                string qty = product.Qty.ToString();
                if (qty.Contains(".000"))
                    qty = qty.Replace(".000", "");
                else if (qty.EndsWith(".00"))
                    qty = qty.Replace(".00", "");
                table1.AddCell(new Phrase(qty, td_font));

                table1.AddCell(new Phrase(product.VatRate.ToString(), td_font));

                string unit = product.Unit;
                if (unit == "KG")
                {
                    unit = "Tonnes";
                }
                
                cb = pdfWrite.DirectContent;
                table1.AddCell(new Phrase(unit, td_font));
                table1.AddCell(new Phrase(String.Format("{0:C}", product.UnitPrice), td_font));
                table1.AddCell(new Phrase(String.Format("{0:C}", product.Net), td_font));

            }
            table1.WriteSelectedRows(0, to - from + 1, 5, 358, cb);
        }

        /// <summary>
        /// Rows for arrears invoices outside group 'C', in the same ten-column layout, written
        /// below the heading bar.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table1 = PDFBase.CreateTable(new float[10], 2, 0);
            table1.SetTotalWidth(new float[]{60, 100, 145, 53, 180, 55, 50, 50, 50, 85});
            table1.DefaultCell.FixedHeight = 0;
            Font td_font = TableDataFont;

            for (int i = from; i < to; ++i)
            {
                PDFInvoiceItem.Product product = _reportItems[CurrentRecord].Products[i];
                string ticket = string.IsNullOrEmpty(product.WeighbridgeBatchTicketNo) ? product.TicketNo : product.WeighbridgeBatchTicketNo;
                table1.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                table1.AddCell(new Phrase(ticket, td_font));
                table1.AddCell(new Phrase(product.CustomerOrderNo, td_font));
                table1.AddCell(new Phrase(product.OrderNo, td_font));
                table1.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", product.Date), td_font));
                table1.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table1.AddCell(new Phrase(product.ProductCode + " - " + product.ProductName, td_font));
                table1.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                
                string qty = product.Qty.ToString();
                if (qty.Contains(".000"))
                    qty = qty.Replace(".000", "");
                else if (qty.EndsWith(".00"))
                    qty = qty.Replace(".00", "");
                table1.AddCell(new Phrase(qty, td_font));

                table1.AddCell(new Phrase(product.VatRate.ToString(), td_font));
                string unit = product.Unit;
                if (unit == "KG")
                {
                    unit = "Tonnes";
                }
                
                cb = pdfWrite.DirectContent;
                table1.AddCell(new Phrase(unit, td_font));
                table1.AddCell(new Phrase(String.Format("{0:C}", product.UnitPrice), td_font));
                table1.AddCell(new Phrase(String.Format("{0:C}", product.Net), td_font));
            }
            table1.WriteSelectedRows(0, to - from + 1, 5, 358, cb);
        }

        /// <summary>
        /// Page event helper attached to the writer; its start and end hooks draw nothing.
        /// </summary>
        public class itsEvents : iTextSharp.text.pdf.PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }

            /// <summary>
            /// Writes one line of text with its baseline starting at the given position on the
            /// direct content, using Helvetica with the Cp1252 encoding at the given size.
            /// </summary>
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
    }


}
