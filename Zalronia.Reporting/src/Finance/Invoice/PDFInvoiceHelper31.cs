/*
 * Renders invoices and credit notes as A4 PDF pages into an in-memory stream with iTextSharp,
 * optionally followed by per-transaction ticket pages. GeneratePDF stores the items, sender and
 * settings, opens the document and runs GenerateReportData. For each report item,
 * GenerateReportData sorts the item's products and estimates how many pages they need. It then
 * draws a background, a header, a slice of table rows and a footer on each page before appending
 * that item's tickets. The drawing methods take their data from shared state rather than
 * parameters: the thread-static Sender and CurrentRecord pick the company and the item, while
 * _prods, pageNo and pageNoTotal hold the current item's sorted rows and page numbering. Invoice
 * pages are drawn at fixed coordinates on the writer's direct content, while ticket pages flow
 * through the document as added tables and paragraphs.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using FenbeNia;
using FenbeNia.Transactions;
using Zalronia.Core;
using Zalronia.Reporting.Finance.Invoice;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Each instance builds one PDF. A constructor creates the document and its writer over a fresh
    /// memory stream, and GeneratePDF opens, fills and closes that document before handing back the
    /// stream. The drawing helpers depend on fields that GeneratePDF and GenerateReportData set
    /// first, such as extraSettings, textInfo, hi and _prods, so they only work when called from
    /// that path.
    /// </summary>
    public class PDFInvoiceHelper31 : PDFInvoiceBase
    {
        //======================================================================  Properties
        private TextInfo textInfo;
        /// <summary>
        /// Sender and CurrentRecord are static and kept per thread, so two documents generated at
        /// the same time on different threads each keep their own.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender; 

        /// <summary>
        /// Settings supplied to GeneratePDF. AddFooter reads the footer message from it.
        /// GenerateReportData overwrites AddressPosition and ContractServicesHeaderMessage per
        /// item, so the values seen mid-run can differ from what the caller set. It is null until
        /// GeneratePDF assigns it.
        /// </summary>
        ExtraSettings extraSettings;
        [ThreadStatic]
        public static int CurrentRecord;
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream. Its DirectContent is the canvas
        /// for the absolutely positioned background lines, header text, row tables and footer,
        /// which are placed by coordinates rather than through the document's flow.
        /// </summary>
        public PdfWriter pdfWrite;
        /// <summary>
        /// Header logo, loaded once per GenerateReportData from Sender.ImgHeaderUrl. The same Image
        /// object is positioned and added again on every invoice page. When it is null,
        /// AddBackground simply draws no logo.
        /// </summary>
        private Image hi;
        /// <summary>
        /// Fixed en-GB culture whose TextInfo supplies the title-casing rules for address lines.
        /// Dates and amounts elsewhere are formatted with the thread's current culture, not this
        /// one.
        /// </summary>
        private CultureInfo cultureInfo = new CultureInfo("en-GB");

        //======================================================================  Table Cell Colours
        BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        //======================================================================  Table Font Settings
        Font TableDataFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.BLACK);
        /// <summary>
        /// Sizes are relative to PDFBase.TableContentFontSize: the TableData fonts are one or two
        /// points larger, and txt and txtBold use the base size. They are created once per instance
        /// and shared by every cell that uses them.
        /// </summary>
        Font TableDataFontBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, Font.BOLD, BaseColor.BLACK);
        Font TableDataFontLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 2, BaseColor.BLACK);
        Font TableDataFontLargerBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 2, Font.BOLD, BaseColor.BLACK);
        Font txt = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize, BaseColor.BLACK);
        Font txtBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize, Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// Products of the current report item, sorted by collection address name and then by
        /// numeric ticket number. The list is rebuilt at the top of each item, and the row methods
        /// index it with the from/to ranges chosen by the page loop.
        /// </summary>
        List<PDFInvoiceItem.Product> _prods;
        /// <summary>
        /// Page numbering for the current report item only, reset to 1 for each item. pageNo counts
        /// the pages drawn so far, pageNoTotal comes from the estimating pass, and AddHeader prints
        /// both, e.g. "Page 2 of 3".
        /// </summary>
        int pageNo = 1;
        int pageNoTotal = 1;

        //======================================================================  Contructors
        public PDFInvoiceHelper31(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            //======================================================================  Create a new PdfDocument with the given margins.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            // The Document call above takes margins in left, right, top, bottom order, so this
            // constructor's left, top, right, bottom arguments are passed in that order. A fresh
            // MemoryStream per instance receives the PDF bytes and is what GeneratePDF returns.
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // With CloseStream false, closing the document in GeneratePDF leaves the MemoryStream
            // open, so its Position can still be reset and the caller can read the bytes.
            pdfWrite.CloseStream = false;
        }

        /// <summary>
        /// Same setup as the four-argument constructor, except the caller chooses whether closing
        /// the document also closes the memory stream. Passing false gives the same behaviour as
        /// the other constructor.
        /// </summary>
        public PDFInvoiceHelper31(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            //======================================================================  Create a new PdfDocument with the given margins.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.CloseStream = closeWriterOpen;
        }

        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// Entry point, called once per instance after construction. It fills the static and
        /// instance state the drawing methods read, then generates the content and closes the
        /// document. Sender must be assigned before GenerateReportData runs, because loading the
        /// logo and writing ticket headers both read it.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, PDFBase.FormatType format)
        {
            // ReportTitle and PageFormatType are static members of PDFBase, not fields of this
            // instance. Because PageFormatType is set to Email here, the Email-only branches in
            // GenerateReportData, AddBackground and AddTicketGenericHeader are taken.
            PDFBase.ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            //======================================================================  Update extraSettings so we know later on if we need to include ticket details. 
            PDFBase.PageFormatType = PDFBase.FormatType.Email;
            this.extraSettings = _extraSettings;

            //======================================================================  Open PdfDocument for writing.
            PDFDocument.Open();

            //======================================================================  Generate our report contents.
            GenerateReportData();

            //======================================================================  Safety Precaution 
            try
            {
                // Close finishes writing the PDF into the stream, and rewinding to 0 lets the
                // caller read from the first byte. Any exception from either call is swallowed by
                // the empty catch, and the stream is returned either way.
                PDFDocument.Close();
                DocumentMemoryStream.Position = 0;
            }
            catch
            {
                //======================================================================  Already Closed    
            }

            // The stream is handed to the caller; nothing in this class disposes it.
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Runs the same page-fit estimate twice for each report item. The first pass only counts
        /// pages, to fill pageNoTotal before any header is drawn. The second pass cuts the product
        /// list into per-page slices while drawing. The page total printed in each header therefore
        /// comes from the first pass, and the actual page breaks come from the second.
        /// </summary>
        private void GenerateReportData()
        {
            BaseColor txtBlack = BaseColor.BLACK;

            // Loaded once and reused for every report item and page; TransalateImageUrlToImage may
            // return null, which AddBackground tolerates.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            // textInfo must be set before AddHeader or any row method runs, because they
            // title-case address lines through it.
            textInfo = cultureInfo.TextInfo;

            //======================================================================  Page Loop
            CurrentRecord = 0;
            // Captured before the loop so that every item starts from the caller's values rather
            // than from whatever a previous consolidated arrears item wrote into the same object.
            var _defaultAddressPosition = extraSettings.AddressPosition;
            var _defaultContractServicesHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            // CurrentRecord indexes the item being drawn, and every helper reads
            // _reportItems[CurrentRecord]. It may only advance after the item's pages and tickets
            // are finished. An empty item list produces no pages at all.
            while (CurrentRecord != _reportItems.Count)
            {
                //======================================================================  Calculations for estimating rows on page.
                int maxCharacterLength = 50;
                // This is an estimate, not a measurement. Each page takes products until their
                // estimated text rows reach maxRows, and a description counts as one row per
                // maxCharacterLength characters, rounded up.
                int maxRows = 10;

                //======================================================================  Ensure that items are sorted by site address and then by ticket number
                _prods = _reportItems[CurrentRecord].Products.OrderBy(a => a.CollectionAddressName).ThenBy(a => a.TicketNoNumeric).ToList();

                // Numbering restarts for each report item, so a PDF holding several invoices shows
                // "Page 1 of n" at the start of each one.
                pageNo = 1;
                pageNoTotal = 1;

                //======================================================================  Retrieve total page count.
                int x = 0;
                int lastX = 0;
                // Seeding with the first product's address means the first product does not count
                // the two extra site-header rows, while every later change of address does. An
                // empty product list gives null and both loops below are skipped.
                string lastAddressName = _prods.Any() ? _prods.First().CollectionAddressName : null;
                // Counting pass: it mirrors the drawing loop further down but only moves x and
                // pageNoTotal, drawing nothing.
                while (x < _prods.Count())
                {
                    int rowCount = 0;

                    // The inner loop always takes at least one product per page, even when that
                    // product alone exceeds maxRows. A page can also overshoot: a rowCount of 9
                    // plus a three-row description gives 12 and still ends the page.
                    while (maxRows > rowCount)
                    {
                        PDFInvoiceItem.Product p = _prods[x];

                        // Produces "unit - product" plus " - waste type" when a waste type exists,
                        // e.g. "Load - Product A - Type B". The unit and separator mean the text
                        // is never empty.
                        string description = string.Format("{2} - {0}{1}", p.ProductName, !string.IsNullOrEmpty(p.WasteTypeDesc) ? " - " + p.WasteTypeDesc : "", p.UnitDesc);

                        if (!string.IsNullOrEmpty(description) && description.Length > maxCharacterLength)
                        {
                            // A 120-character description counts Math.Ceiling(120 / 50) = 3 rows,
                            // while one of 50 characters or fewer counts 1.
                            rowCount = rowCount + (int)Math.Ceiling((double)description.Length / maxCharacterLength);
                        }
                        else if (!string.IsNullOrEmpty(description))
                        {
                            rowCount = rowCount + 1;
                        }

                        //======================================================================  Will it use another row for the dates header row?
                        if (lastAddressName != p.CollectionAddressName)
                        {
                            lastAddressName = p.CollectionAddressName;
                            // A change of collection address adds two rows to the estimate,
                            // allowing for the site address row that the row methods insert when
                            // the address changes.
                            rowCount = rowCount + 2;
                        }

                        x = x + 1;

                        // Stops the page at the last product so that _prods[x] is never read past
                        // the end of the list.
                        if (x == _prods.Count())
                        {
                            break;
                        }
                    }

                    lastX = x;

                    // A page boundary adds to the total only when products remain. For example, 25
                    // one-row products at one site break after 10 and 20, giving pageNoTotal 3.
                    if (x < _prods.Count)
                    {
                        pageNoTotal = pageNoTotal + 1;
                    }
                }

                // Consolidated arrears invoices move the address to the left and set a header
                // message naming the site. These values are written into the ExtraSettings object
                // that the caller passed in, and are set back at the start of each report item.
                extraSettings.AddressPosition = _defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = _defaultContractServicesHeaderMessage;
                // The 'C' group type with Arrears is also the combination that AddDataRows sends
                // to AddConsolidatedArrearsRows.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = PDFBase.AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }

                //======================================================================  Add our pages only if we have data
                if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                {
                    // Background and header are painted on the page's direct content before the
                    // rows, so the row table drawn later is painted over the static grid.
                    AddBackground();
                }

                // This runs for the first page even when the item has no products. In that case no
                // rows and no footer follow, because AddFooter is only called inside the page loop
                // below.
                AddHeader();

                int i = 0;
                int lastI = 0;
                //======================================================================  Page content
                string lastAddressName2 = _prods.Any() ? _prods.First().CollectionAddressName : null;
                // Drawing pass: it repeats the estimate to decide each page's slice, then draws
                // that slice and the footer before moving to the next page.
                while (i < _prods.Count())
                {
                    int rowCount = 0;

                    while (maxRows > rowCount)
                    {
                        PDFInvoiceItem.Product p = _prods[i];

                        string description = string.Format("{2} - {0}{1}", p.ProductName, !string.IsNullOrEmpty(p.WasteTypeDesc) ? " - " + p.WasteTypeDesc : "", p.UnitDesc);

                        if (!string.IsNullOrEmpty(description) && description.Length > maxCharacterLength)
                        {
                            rowCount = rowCount + (int)Math.Ceiling((double)description.Length / maxCharacterLength);
                        }
                        else if (!string.IsNullOrEmpty(description))
                        {
                            rowCount = rowCount + 1;
                        }

                        // Credit notes skip the two-row allowance because AddCreditNoteRows draws
                        // no site address rows.
                        if (!(_reportItems[CurrentRecord].CreditNote))
                        {
                            //======================================================================  Will it use another row for the dates header row?
                            if (lastAddressName2 != p.CollectionAddressName)
                            {
                                lastAddressName2 = p.CollectionAddressName;
                                rowCount = rowCount + 2;
                            }
                        }

                        i = i + 1;

                        if (i == _prods.Count())
                        {
                            break;
                        }
                    }

                    // Draws products from lastI up to, but not including, i as this page's table.
                    // The next page therefore starts at the first product not yet drawn.
                    AddDataRows(lastI, i);

                    lastI = i;

                    // Totals are printed only on the item's last page, when i has reached the end
                    // of _prods. Earlier pages get the footer text and address columns without the
                    // totals table.
                    AddFooter(i == _prods.Count());

                    // A new page is started only while products remain, so the last page is not
                    // followed by an empty invoice page. Each continuation page gets its own
                    // background and a header showing the incremented pageNo.
                    if (i < _prods.Count())
                    {
                        PDFDocument.NewPage();
                        pageNo = pageNo + 1;

                        if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                        {
                            AddBackground();
                        }

                        AddHeader();
                    }
                }

                // Ends the item's last page so that its tickets, or the next report item, start on
                // a fresh page. iText does not add a blank page when NewPage is called on a page
                // that is still empty.
                PDFDocument.NewPage();

                //======================================================================  Add tickets at the end of the document
                if (PDFBase.AttachTickets)
                {
                    // Tickets follow the invoice pages of the same item, before CurrentRecord
                    // moves on. AttachTickets is read from PDFBase, so the same switch applies to
                    // every item in the run.
                    AddTickets();
                }

                CurrentRecord = CurrentRecord + 1;
            }
        }

        /// <summary>
        /// Draws the fixed furniture of an invoice page: the logo, the three labels of the invoice
        /// info box, and the ruled lines for the header, table and totals areas. Coordinates are
        /// PDF points from the bottom-left of the A4 page, which is about 595 by 842 points, so y
        /// 720 is near the top.
        /// </summary>
        private void AddBackground()
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            //======================================================================  Insert Logo
            if (hi != null)
            {
                // Position and scale are set again on each call because the same Image object is
                // added once per page. ScaleToFit keeps the aspect ratio while fitting within 140
                // by 210 points.
                hi.SetAbsolutePosition(20f, 720f); //======================================================================  Move Cursor to new Position
                hi.ScaleToFit(140f, 210f);
                cb.AddImage(hi);
            }

            ColumnText ct = new ColumnText(cb);
            if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
            {
                //======================================================================  Invoice Number
                Phrase phrase = new Phrase("Invoice Number", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, BaseColor.BLACK));
                // The label sits in the x 380–470 column, inside the band between y 670 and 695 of
                // the box drawn below. AddHeader writes the matching value at x 460–570 in the
                // same band.
                ct.SetSimpleColumn(phrase, 380f, 676f, 470f, 691f, 10f, Element.ALIGN_LEFT);
                ct.Go();

                //======================================================================  Invoice Date
                ct = new ColumnText(cb);
                phrase = new Phrase("Invoice Date", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, BaseColor.BLACK));
                ct.SetSimpleColumn(phrase, 380f, 650f, 470f, 665f, 10f, Element.ALIGN_LEFT);
                ct.Go();

                //======================================================================  Account Number
                ct = new ColumnText(cb);
                phrase = new Phrase("Account Number", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, BaseColor.BLACK));
                ct.SetSimpleColumn(phrase, 380f, 620f, 470f, 640f, 10f, Element.ALIGN_LEFT);
                ct.Go();

                // SaveState and RestoreState keep the thin line width and stroke colour from
                // affecting later direct-content drawing. Nothing is painted until the single
                // Stroke call, which strokes every subpath built in between.
                cb.SaveState();
                cb.SetLineWidth(0.3f);
                cb.SetColorStroke(PDFBase.TableFontColour);
                //======================================================================  Invoice Info Table
                cb.MoveTo(370f, 620f);
                // Info box spanning x 370–565 and y 620–695. The vertical line at 450 separates
                // labels from values, and the horizontals at 645 and 670 split it into three
                // 25-point rows for invoice number, date and account number.
                cb.LineTo(565f, 620f);
                cb.LineTo(565f, 695f);
                cb.LineTo(370f, 695f);
                cb.LineTo(370f, 620f);

                cb.MoveTo(450f, 620f);
                cb.LineTo(450f, 695f);

                cb.MoveTo(370f, 645f);
                cb.LineTo(565f, 645f);

                cb.MoveTo(370f, 670f);
                cb.LineTo(565f, 670f);

                // Rule at y 565 below the header area, from x 25 to 570. The row tables start at x
                // 25 and their column widths sum to 545, so they end at the same x 570.
                cb.MoveTo(25f, 565f);
                cb.LineTo(570f, 565f);

                // Rule at y 210 marking the top of the footer. AddFooter's queries line sits just
                // above it, at y 215–225.
                cb.MoveTo(565f, 210f);
                cb.LineTo(25f, 210f);

                // Totals box spanning x 360–565 and y 144–210, with a vertical split at x 480
                // between labels and amounts.
                cb.MoveTo(360f, 210f);
                cb.LineTo(565f, 210f);
                cb.LineTo(565f, 144f);
                cb.LineTo(360f, 144f);
                cb.LineTo(360f, 210f);

                cb.MoveTo(480f, 210f);
                cb.LineTo(480f, 144f);

                // Adds the inner rules at 210 − 22 = 188 and 210 − 44 = 166, giving three 22-point
                // rows. That is the same height AddFooter fixes for the Total Net, VAT and Invoice
                // Total cells.
                for (int x = 1; x < 3; x++)
                {
                    cb.MoveTo(360f, 210 - (x * 22));
                    cb.LineTo(565f, 210 - (x * 22));
                }

                cb.Stroke();
                cb.RestoreState();
            }
        }

        /// <summary>
        /// Draws the per-page header text over the background: the title, page number, invoice
        /// address and the three info-box values, all taken from _reportItems[CurrentRecord]. It
        /// runs on every page, so each page of a multi-page invoice repeats the address and
        /// reference numbers.
        /// </summary>
        private void AddHeader()
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            ColumnText ct = new ColumnText(cb);
            string headerTitle = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : "INVOICE";
            // Credit notes get a red "CREDIT NOTE" title; everything else gets a black "INVOICE"
            // title.
            Phrase phrase = new Phrase(headerTitle, FontFactory.GetFont("Helvetica", 13f, Font.BOLD, _reportItems[CurrentRecord].CreditNote ? BaseColor.RED : BaseColor.BLACK));
            ct.SetSimpleColumn(phrase, 350f, 770f, 450f, 783f, 13f, Element.ALIGN_LEFT);
            ct.Go();

            //======================================================================  Page Number
            ct = new ColumnText(cb);
            // pageNoTotal was fixed by the counting pass before the first header was drawn, so
            // every page of the item shows the same total.
            phrase = new Phrase("Page " + pageNo.ToString() + " of " + pageNoTotal.ToString(), FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK));
            ct.SetSimpleColumn(phrase, 450f, 772f, 590f, 781f, 9f, Element.ALIGN_LEFT);
            ct.Go();

            List<string> invAddr = new List<string>();
            PDFBase.Address address = new PDFBase.Address();
            // The empty Address created above is replaced here by the item's InvoiceAddress, which
            // must not be null because its lines are read directly below.
            address = _reportItems[CurrentRecord].InvoiceAddress;

            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].AccountName))
            {
                invAddr.Add(_reportItems[CurrentRecord].AccountName);
            }

            // Address lines are lowercased before ToTitleCase because ToTitleCase leaves
            // all-capital words unchanged: "HIGH STREET" only becomes "High Street" after ToLower.
            // Empty or null lines are skipped so the block has no gaps. The account name and
            // postcode are kept exactly as given.
            if (!string.IsNullOrEmpty(address.Address1))
            {
                invAddr.Add(textInfo.ToTitleCase(address.Address1.ToLower()));
            }

            if (!string.IsNullOrEmpty(address.Address2))
            {
                invAddr.Add(textInfo.ToTitleCase(address.Address2.ToLower()));
            }

            if (!string.IsNullOrEmpty(address.Address3))
            {
                invAddr.Add(textInfo.ToTitleCase(address.Address3.ToLower()));
            }

            if (!string.IsNullOrEmpty(address.Address4))
            {
                invAddr.Add(textInfo.ToTitleCase(address.Address4.ToLower()));
            }

            if (!string.IsNullOrEmpty(address.Address5))
            {
                invAddr.Add(textInfo.ToTitleCase(address.Address5.ToLower()));
            }

            if (!string.IsNullOrEmpty(address.Postcode))
            {
                invAddr.Add(address.Postcode);
            }

            string addr = string.Join("\r", invAddr.ToArray());

            phrase = new Phrase(addr, TableDataFontLarger);
            // The address box is 100 points tall with 12-point leading, so about eight lines fit.
            // The account name, up to five address lines and the postcode make at most seven
            // lines.
            ct.SetSimpleColumn(phrase, 40f, 600f, 310f, 700f, 12f, Element.ALIGN_LEFT);
            ct.Go();

            //======================================================================  Invoice Number
            ct.SetSimpleColumn(new Phrase(Convert.ToString(_reportItems[CurrentRecord].InvoiceId), TableDataFontLarger), 460f, 676f, 570f, 691f, 10f, Element.ALIGN_LEFT);
            // Each SetSimpleColumn on the reused ColumnText replaces both the text and the
            // rectangle before Go draws it. The values sit at x 460–570, to the right of the 450
            // divider drawn in AddBackground.
            ct.Go();

            //======================================================================  Invoice Date
            ct.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToShortDateString(), TableDataFontLarger), 460f, 650f, 570f, 665f, 10f, Element.ALIGN_LEFT);
            ct.Go();

            //======================================================================  Account Number
            ct.SetSimpleColumn(new Phrase((_reportItems[CurrentRecord].AccountNo ?? "").ToUpper(), TableDataFontLarger), 460f, 620f, 570f, 640f, 10f, Element.ALIGN_LEFT);
            // A null AccountNo prints as empty text instead of throwing on ToUpper.
            ct.Go();
        }

        /// <summary>
        /// Draws the footer band on every invoice page: the queries line, registration details, the
        /// settings' footer message, the totals table when includeFooterTotals is true, and four
        /// fixed address columns along the bottom of the page.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);

            string vatCode = _reportItems[CurrentRecord].VatCode;
            string vatRate = _reportItems[CurrentRecord].VatRate.ToString();


            // Copies of 8-point Helvetica, regular and bold, created on each call and shared by
            // the footer's text blocks.
            Font f = new Font(FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK));
            Font f2 = new Font(FontFactory.GetFont("Helvetica", 8f, Font.BOLD, BaseColor.BLACK));

            ct = new ColumnText(cb);
            // The wording switches between "credit" and "invoice" according to the item's
            // CreditNote flag.
            Phrase phrase = new Phrase(string.Format("If you have any queries relating to this {0} please e-mail creditcontrol@northfield.example", _reportItems[CurrentRecord].CreditNote ? "credit" : "invoice"), f);
            ct.SetSimpleColumn(phrase, 30f, 215f, 595f, 225f, 10f, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // VatNo and Website come from the thread's Sender. The company registration number is
            // written as a literal in this format call.
            phrase = new Phrase(string.Format("VAT Registration Number: {0}\r\nCompany Reg No. {1}\r\n\r\n{2}", Sender.VatNo, "0000000", Sender.Website), f);
            ct.SetSimpleColumn(phrase, 30f, 160f, 350f, 205f, 10f, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // The bold footer message comes from the ExtraSettings passed to GeneratePDF and can
            // be empty.
            phrase = new Phrase(extraSettings.FooterMessage, f2);
            ct.SetSimpleColumn(phrase, 30f, 140f, 340f, 165f, 10f, Element.ALIGN_LEFT);
            ct.Go();

            if (includeFooterTotals)
            {
                // Two-column totals table, 100 and 80 points wide. Labels are left-aligned and
                // amounts right-aligned, so DefaultCell alignment is switched before every cell;
                // each setting carries over to the AddCell calls after it.
                PdfPTable totalsTable = PDFBase.CreateTable(new float[2], 0f, 0f, "black");

                totalsTable.SetTotalWidth(new float[] { 100f, 80f });

                // The fixed 22-point row height matches the spacing of the totals box rules drawn
                // in AddBackground.
                totalsTable.DefaultCell.FixedHeight = 22f;

                totalsTable.AddCell(new Phrase("Total Net", f2));
                totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                // Amounts use the n2 format: two decimals with group separators from the current
                // culture, so 1234.5 prints as 1,234.50 under en-GB.
                totalsTable.AddCell(new Phrase(string.Format("{0:n2}", _reportItems[CurrentRecord].Nett), f));

                totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // A rate that converts to text as "20.000" prints as "VAT @ 20.0%"; any other form
                // passes through unchanged.
                vatRate = vatRate.Replace(".000", ".0");

                totalsTable.AddCell(new Phrase("VAT @ " + vatRate + "%", f2)); ;
                totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                totalsTable.AddCell(new Phrase(string.Format("{0:n2}", _reportItems[CurrentRecord].Vat), f));

                totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                totalsTable.AddCell(new Phrase("Invoice Total", f2)); ;
                totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                totalsTable.AddCell(new Phrase(string.Format("{0:n2}", _reportItems[CurrentRecord].Total), f));

                // Rows 0 to 47 are requested, but an end row past the table's last row writes
                // every row, here all three. The table's top-left corner is placed at x 375, y
                // 204, inside the totals box.
                totalsTable.WriteSelectedRows(0, 47, 375, 204, cb);
            }

            ct = new ColumnText(cb);
            // The format indices are not in argument order, so the output follows the format
            // string: a blank first line, argument 9, arguments 1 to 5, and then the sales and
            // accounts telephone and fax lines.
            Phrase dispatchOfficeSalesPhrase = new Phrase(string.Format("{0}\r\n{9}\r\n{1}\r\n{2}\r\n{3}\r\n{4}\r\n{5}\r\nSales Tel:  {6}\r\nSales Fax: {10}\r\nAccounts Tel: {8}\r\nAccounts Fax: {7}",
                "", "Unit 1 Example House", "Sample Business Park", "Example Lane", "Sampletown, Sampleshire", "AB1 2CD", "(01000) 000000", "(01000) 000004", "(01000) 000002", "Northfield Recycling Ltd", "(01000) 000001"), f);
            // The four address columns share the y range from 30 to 140, given top-first, and sit
            // side by side at x 30–180, 190–320, 325–455 and 460–580.
            ct.SetSimpleColumn(dispatchOfficeSalesPhrase, 30f, 140f, 180f, 30f, 10f, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // The output is a blank line, the site name from argument 8, and then five address
            // lines from arguments 1 to 5.
            Phrase northSitePhrase = new Phrase(string.Format("{0}\r\n{8}\r\n{1}\r\n{2}\r\n{3}\r\n{4}\r\n{5}",
                "", "Example Quarry", "Hill Road", "Sampletown", "Sampleshire", "AB2 3CD", "(02000) 000001", "(02000) 000002", "North Weighbridge"), f);
            ct.SetSimpleColumn(northSitePhrase, 190f, 140f, 320f, 30f, 10f, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase eastSitePhrase = new Phrase(string.Format("{0}\r\n{8}\r\n{1}\r\n{2}\r\n{3}\r\n{4}\r\n{5}",
                "", "Crescent Road", "Eastside", "Otherton", "Sampleshire", "AB3 4CD", "(03000) 000001", "(03000) 000002", "East Weighbridge"), f);
            ct.SetSimpleColumn(eastSitePhrase, 325f, 140f, 455f, 30f, 10f, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // Each argument is used in order, starting with an empty first line, followed by six
            // lines of the site address.
            Phrase railSitePhrase = new Phrase(string.Format("{0}\r\n{1}\r\n{2}\r\n{3}\r\n{4}\r\n{5}\r\n{6}",
                "", "Rail Terminal", "Example Rail Sidings", "Station Road", "Westside", "Otherton", "AB4 5CD"), f);
            ct.SetSimpleColumn(railSitePhrase, 460f, 140f, 580f, 30f, 10f, Element.ALIGN_LEFT);
            ct.Go();
        }
        private void AddMessageBoxes()
        {
            if (_reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
            {
                PdfContentByte cb = pdfWrite.DirectContent;
                //======================================================================  Add Select Credit Reason

                PdfPTable t = PDFBase.CreateTable(new float[2], 2f, 0f, "none");
                t.SetTotalWidth(new float[] { 100f, 300f });

                t.AddCell(new Phrase("Credit Reason", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, BaseColor.BLACK)));
                t.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, FontFactory.GetFont("Helvetica", 7f, Font.NORMAL, BaseColor.BLACK)));
                t.WriteSelectedRows(0, 3, 30, 200, cb);
            }

            if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears && !_reportItems[CurrentRecord].CreditNote)
            {
                PdfContentByte cb = pdfWrite.DirectContent;
                PdfPTable t = PDFBase.CreateTable(new float[1], 5f, 0f, "none");
                t.SetTotalWidth(new float[] { 300f });

                PdfPCell cell = new PdfPCell();
                cell.BorderWidth = 0;

                PdfPTable nt = PDFBase.CreateTable(new float[2], 3f, 0f, "none");
                nt.SetTotalWidth(new float[] { 150f, 150f });

                nt.AddCell(new Phrase("Charges for services to:", txtBold));
                nt.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, txt));
                nt.AddCell(new Phrase("For the period from:", txtBold));
                nt.AddCell(new Phrase(string.Format("{0} to {1}", _reportItems[CurrentRecord].FromDate.ToShortDateString(), _reportItems[CurrentRecord].ToDate.ToShortDateString()), txt));

                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPCell ntc = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10f, Font.BOLD, BaseColor.GREEN)));
                    ntc.Colspan = 2;
                    nt.AddCell(ntc);
                }

                cell.AddElement(nt);

                //======================================================================  Add cell with ticket information nested inside
                t.AddCell(cell);
                t.WriteSelectedRows(0, 3, 30, 200, cb);
            }
            else
            {
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfContentByte cb = pdfWrite.DirectContent;
                    PdfPTable t = PDFBase.CreateTable(new float[1], 5f, 0f, "none");
                    t.SetTotalWidth(new float[] { 400f });

                    PdfPCell cell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, txt));
                    cell.Padding = 5;

                    t.AddCell(cell);
                    t.WriteSelectedRows(0, 3, 30, 200, cb);
                }
            }

            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                PdfContentByte cb = pdfWrite.DirectContent;
                PdfPTable t = PDFBase.CreateTable(new float[] { 275 }, 5f, 0f, "none");

                t.SetTotalWidth(new float[] { 275f });

                PdfPCell cell = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, txt));
                cell.Padding = 5;
                t.AddCell(cell);
                t.WriteSelectedRows(0, 3, 30, 200, cb);
            }

            //======================================================================  Add line breack between message box and header
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Chooses the table layout for the current item. The credit-note check comes first, so a
        /// credit note uses the six-column layout whatever its InvType. Arrears items with
        /// ItemGroupType 'C' use the consolidated layout, and any other InvType draws no rows.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            if (_reportItems[CurrentRecord].CreditNote)
                AddCreditNoteRows(from, to);
            else if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.ContractAdvance)
                AddContractAdvanceRows(from, to);
            else if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
            {
                if (_reportItems[CurrentRecord].ItemGroupType == 'C')
                    AddConsolidatedArrearsRows(from, to);
                else
                    AddArrearsRows(from, to);
            }
        }

        private void AddTickets()
        {
            // TicketDetails is passed straight through and must not be null, because
            // GenerateTickets reads its Count.
            GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// Appends one ticket section per transaction, in list order, choosing the layout by
        /// EventTypeId. Transactions of other event types add no ticket text but can still attach
        /// their images.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
            int rec = 0;

            if (data.Count > 0)
            {
                while (rec != data.Count)
                {
                    switch (data[rec].EventTypeId) //======================================================================  Event Type
                    {
                        // Skip tickets are followed by a new page here, because GenerateSkipTicket
                        // does not end its own page when it succeeds.
                        case 3: //======================================================================  Skip Delivery/Collection
                            PDFDocument.Add(new Phrase("\n\n", txt));
                            GenerateSkipTicket(data[rec]);
                            PDFDocument.NewPage();
                            break;

                        // No NewPage here: GenerateMaterialTicket ends its own page. It also
                        // rethrows any failure, which stops the whole PDF run.
                        case 4: //======================================================================  Material Disposal 
                            PDFDocument.Add(new Phrase("\n\n", txt));
                            GenerateMaterialTicket(data[rec]);
                            break;

                        case 6: //======================================================================  Weigh-in/Weight-out

                            // Weighbridge tickets are printed only for external suppliers.
                            // GenerateTonnageTicket already ends with NewPage, and the second
                            // NewPage here adds no blank page because the new page is still empty.
                            if (data[rec].ExternalSupplier)
                            {
                                PDFDocument.Add(new Phrase("\n\n", txt));
                                GenerateTonnageTicket(data[rec].WeighbridgeTicket);
                                PDFDocument.NewPage();
                            }
                            break;
                    }

                    // Images are attached unless the account has opted out. Each image becomes one
                    // row of a one-column table, and a page break follows the table.
                    if (!data[rec].AccountStopAttachImagesToInvoice)
                    {
                        PdfPTable t = PDFBase.CreateTable(new float[] { 100 }, 10f, 0f, "none");

                        //======================================================================  Add ticket images
                        if (data[rec].AssociatedImages != null)
                        {
                            foreach (System.Drawing.Image img in data[rec].AssociatedImages)
                            {
                                t.AddCell(Image.GetInstance(img, BaseColor.RED));
                            }

                            PDFDocument.Add(t);
                            PDFDocument.NewPage();
                        }
                    }
                    rec = rec + 1;
                }
            }
        }

        /// <summary>
        /// Lays out a narrow weighbridge ticket down the middle of the page. Every table uses the
        /// relative widths 35/10/15/35 and leaves the outer columns blank, so the content occupies
        /// about a quarter of the 98% table width. Any exception stops the ticket where it happened
        /// and is not rethrown, so later tickets still print.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {
            try
            {
                //======================================================================  Get Logo
                Image img = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);

                PdfPTable tb = PDFBase.CreateTable(new float[] { 35f, 10f, 15f, 35f }, 0f, 0f, "none");
                tb.WidthPercentage = 98f;
                tb.SetWidths(new float[] { 35f, 10f, 15f, 35f });
                tb.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                // Logo row: a blank cell, the logo spanning the two middle columns, then another
                // blank cell. Colspan is set back to 1 because DefaultCell settings carry over to
                // later AddCell calls.
                tb.AddCell(" ");
                tb.DefaultCell.Colspan = 2;
                tb.AddCell(img);
                tb.DefaultCell.Colspan = 1;
                tb.AddCell(" ");

                PDFDocument.Add(tb);

                PdfPTable t = PDFBase.CreateTable(new float[] { 35f, 10f, 15f, 35f }, 0f, 0f, "none");
                t.WidthPercentage = 98f;
                t.SetWidths(new float[] { 35f, 10f, 15f, 35f });
                t.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                t.AddCell(" ");
                t.DefaultCell.Colspan = 2;
                // Outlet block for the middle strip: the outlet name, address lines and postcode,
                // followed by the sender's VAT and site licence numbers from the thread's Sender.
                t.AddCell(new Phrase(
                    ticket.OutletName + "\n" +
                    ticket.OutletAddress1 + "\n" +
                    ticket.OutletAddress2 + "\n" +
                    ticket.OutletAddress3 + "\n" +
                    ticket.OutletPostcode + "\n" +
                    "VAT Reg: " + Sender.VatNo + "\n" +
                    "Site Licence: " + Sender.LicenceNo + "\n\n" +
                    "Controlled Waste Transfer Note\n\n", FontFactory.GetFont("Helvetica", 7f, Font.NORMAL, BaseColor.BLACK)));
                t.DefaultCell.Colspan = 1;
                t.AddCell(" ");

                PDFDocument.Add(t);

                //======================================================================  Ticket Printed
                PDFDocument.Add(AddKeyValue("Date/Time: ", ticket.Date, 40f, 60f));
                // Each AddKeyValue call adds a separate one-row table, so each key/value pair is
                // its own line in the strip.
                PDFDocument.Add(AddKeyValue("In / Out: ", ticket.Direction, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Ticket No: ", ticket.TicketNo, 40f, 60f));

                // Skip jobs always show the carrier's ticket number. Material jobs show it only
                // when it differs from the ticket number already printed above.
                if (ticket.Type == OperationJobType.Skip)
                {
                    PDFDocument.Add(AddKeyValue("Carriers Ticket", ticket.SkipTicketNo, 40f, 60f));
                }
                else if (ticket.Type == OperationJobType.Material && ticket.MaterialTicketNo != ticket.TicketNo)
                {
                    PDFDocument.Add(AddKeyValue("Carriers Ticket", ticket.MaterialTicketNo, 40f, 60f));
                }

                PDFDocument.Add(AddKeyValue("Account No: ", ticket.AccountNo, 40f, 60f));

                // Each non-empty line is followed by a newline, so missing lines leave no gaps.
                // The finished text ends with a newline.
                StringBuilder deliveryAddress = new StringBuilder();

                //======================================================================  Build delivery address
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressName))
                {
                    deliveryAddress.Append(ticket.DeliveryAddressName + "\n");
                }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1))
                {
                    deliveryAddress.Append(ticket.DeliveryAddressLine1 + "\n");
                }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2))
                {
                    deliveryAddress.Append(ticket.DeliveryAddressLine2 + "\n");
                }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3))
                {
                    deliveryAddress.Append(ticket.DeliveryAddressLine3 + "\n");
                }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine4))
                {
                    deliveryAddress.Append(ticket.DeliveryAddressLine4 + "\n");
                }
                if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode))
                {
                    deliveryAddress.Append(ticket.DeliveryAddressPostcode + "\n");
                }

                PDFDocument.Add(AddKeyValue("Customer: ", deliveryAddress.ToString(), 40f, 60f));
                PDFDocument.Add(AddKeyValue("SIC(2007) ", ticket.SicCode, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Order Number: ", ticket.CustomerOrderNo, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Vehicle Reg: ", ticket.Vehicle, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Carrier Reg: ", ticket.CarrierReg, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Area: ", ticket.AreaDescription, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Quantity", ticket.Quantity.ToString() + " " + ticket.UnitOfSaleDescription, 40f, 60f));
                PDFDocument.Add(AddKeyValue("Product Description: ", !string.IsNullOrEmpty(ticket.WasteTypeDescription) ? ticket.WasteTypeDescription : ticket.ProductDescription, 40f, 60f));
                PDFDocument.Add(AddKeyValue("EWC Code: ", ticket.EWCCode, 40f, 60f));

                // The weight heading and the gross, tare and net weights are printed only when
                // UnitOfSaleCode is not LOAD.
                if (ticket.UnitOfSaleCode != "LOAD")
                {
                    PDFDocument.Add(AddKeyValue("Weight:", "", 40f, 60f));
                    PDFDocument.Add(AddKeyValue("Gross", ticket.GrossWeight, 40f, 60f));
                    PDFDocument.Add(AddKeyValue("Tare", ticket.TareWeight, 40f, 60f));
                    PDFDocument.Add(AddKeyValue("Net", ticket.NetWeight, 40f, 60f));
                }

                // Three rows of four cells: a declaration in the middle strip, a full-width blank
                // spacer row using Colspan 4, and a second declaration. Each row's cells add up to
                // exactly four columns, which keeps the rows aligned.
                PdfPTable declarationTable = PDFBase.CreateTable(new float[] { 35f, 10f, 15f, 35f }, 0f, 0f, "none");
                declarationTable.WidthPercentage = 98f;
                declarationTable.SetWidths(new float[] { 35f, 10f, 15f, 35f });
                declarationTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                declarationTable.AddCell(" ");
                declarationTable.DefaultCell.Colspan = 2;
                declarationTable.AddCell(new Phrase("ALL RECYCLED AGGREGATES & SOILS ARE PROCESSED IN ACCORDANCE WITH THE WRAP PROTOCOL", txt));
                declarationTable.DefaultCell.Colspan = 1;
                declarationTable.AddCell(" ");
                declarationTable.DefaultCell.Colspan = 4;
                declarationTable.AddCell(" ");
                declarationTable.DefaultCell.Colspan = 1;
                declarationTable.AddCell(" ");
                declarationTable.DefaultCell.Colspan = 2;
                declarationTable.AddCell(new Phrase("I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", txt));
                declarationTable.DefaultCell.Colspan = 1;
                declarationTable.AddCell(" ");

                PDFDocument.Add(declarationTable);

                //======================================================================  Driver Signature
                PdfPTable driverSignatureTable = PDFBase.CreateTable(new float[] { 35f, 10f, 15f, 35f }, 4f, 0f, "none");
                driverSignatureTable.WidthPercentage = 98f;
                driverSignatureTable.SetWidths(new float[] { 35f, 10f, 15f, 35f });
                driverSignatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // Two rows, a caption and then the signature image, each laid out as one blank
                // cell, two spanned columns and one blank cell. When there is no signature, no
                // cells are added.
                if (ticket.DriverSignature != null)
                {
                    driverSignatureTable.AddCell(" ");
                    driverSignatureTable.DefaultCell.Colspan = 2;
                    driverSignatureTable.AddCell(new Phrase("Driver's Signature", txtBold));
                    driverSignatureTable.DefaultCell.Colspan = 1;
                    driverSignatureTable.AddCell(" ");
                    driverSignatureTable.AddCell(" ");

                    driverSignatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    driverSignatureTable.DefaultCell.Colspan = 2;
                    driverSignatureTable.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                    driverSignatureTable.DefaultCell.Colspan = 1;
                    driverSignatureTable.AddCell(" ");
                }

                PDFDocument.Add(driverSignatureTable);

                // Ends the ticket's page; callers may still call NewPage again afterwards.
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Prints a full-width material ticket: the sender header, reference tables, both
        /// addresses, haulage details, a twelve-column line table, signatures, optional photos and
        /// a registration footer, and then ends the page. Unlike the other ticket methods it
        /// rethrows, so a failure here propagates out of GeneratePDF.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {

                AddTicketGenericHeader();

                Font f = TableDataFont;
                Font b = TableDataFontBold;

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tbl = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");

                tbl.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                tbl.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, b));
                tbl.AddCell(new Phrase("Order No: " + ticket.OrderNo, b));
                tbl.AddCell(new Phrase("Date: " + ticket.Date, b));
                tbl.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), b));

                PDFDocument.Add(tbl);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tblD = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");

                tblD.SetWidths(new float[] { 50f, 50f });

                tblD.AddCell(new Phrase("Account No: " + ticket.AccountNo, b));
                tblD.AddCell(new Phrase("", b));

                tblD.AddCell(new Phrase("Account Address:", b));
                tblD.AddCell(new Phrase("Delivery Address:", b));

                // Account block: the name, address lines and postcode, one per line. Null parts
                // become empty lines, so the block always has six lines.
                tblD.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), f));
                tblD.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), f));

                PDFDocument.Add(tblD);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tab = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");

                tab.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                tab.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, f));
                tab.AddCell(new Phrase("Haulier Ref: " + ticket.HaulierCode, f));
                tab.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), f));
                tab.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, f));

                PDFDocument.Add(tab);

                PdfPTable tab2 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");

                tab2.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, f));
                tab2.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + ticket.TipOutletWasteCode, f));
                tab2.AddCell(new Paragraph("Driver: " + ticket.Driver, f));
                tab2.AddCell(new Paragraph("Waste Carriers Licence No: " + Sender.WasteCarrierNo, f));
                tab2.AddCell(new Paragraph("Notes: " + ticket.Notes, f));
                tab2.AddCell(new Paragraph("Sic Code: " + ticket.SicCode, f));

                PDFDocument.Add(tab2);

                PDFDocument.Add(new Paragraph(" "));

                // Twelve columns. Every item adds exactly twelve cells, five descriptive ones plus
                // either seven weight cells or seven blanks, so each item fills a single row.
                PdfPTable tec = PDFBase.CreateTable(new float[] { 10f, 10f, 5f, 10f, 5f, 10f, 10f, 5f, 10f, 10f, 5f, 10f }, 4f, 0.4f, "black");

                tec.SetWidths(new float[] { 10f, 10f, 5f, 10f, 5f, 10f, 10f, 5f, 10f, 10f, 5f, 10f });

                tec.AddCell(new Paragraph("Vehicle", b));
                tec.AddCell(new Paragraph("Product", b));
                tec.AddCell(new Paragraph("Unit", b));
                tec.AddCell(new Paragraph("Outlet", b));
                tec.AddCell(new Paragraph("Qty", b));
                tec.AddCell(new Paragraph("Tare W", b));
                tec.AddCell(new Paragraph("Tare DT", b));
                tec.AddCell(new Paragraph("T Tally", b));
                tec.AddCell(new Paragraph("Gross W", b));
                tec.AddCell(new Paragraph("Gross DT", b));
                tec.AddCell(new Paragraph("G Tally", b));
                tec.AddCell(new Paragraph("Net W", b));

                foreach (TransactionSkipReportHelper.TransactionItemOut ti in ticket.TransactionItems)
                {
                    tec.AddCell(new Paragraph(ti.Vehicle, f));
                    tec.AddCell(new Paragraph(ti.Product + "\n" + ti.EwcCode, f));
                    tec.AddCell(new Paragraph(ti.UnitofSale, f));
                    tec.AddCell(new Paragraph(ti.Outlet, f));
                    tec.AddCell(new Paragraph(Convert.ToString(ti.Quantity), f));
                    // LOAD lines get empty paragraphs in the seven weight and tally columns, which
                    // keeps the row complete.
                    if (ti.UnitofSale != "LOAD")
                    {
                        tec.AddCell(new Paragraph(Convert.ToString(ti.TareWeight), f));
                        tec.AddCell(new Paragraph(ti.TareDateTime != null ? ti.TareDateTime.Value.ToShortDateString() : "", f));
                        tec.AddCell(new Paragraph(ti.TareTally, f));
                        tec.AddCell(new Paragraph(Convert.ToString(ti.GrossWeight), f));
                        tec.AddCell(new Paragraph(ti.GrossDateTime != null ? ti.GrossDateTime.Value.ToShortDateString() : "", f));
                        tec.AddCell(new Paragraph(ti.GrossTally, f));
                        tec.AddCell(new Paragraph(Convert.ToString(ti.NetWeight), f));
                    }
                    else
                    {
                        tec.AddCell(new Paragraph(""));
                        tec.AddCell(new Paragraph(""));
                        tec.AddCell(new Paragraph(""));
                        tec.AddCell(new Paragraph(""));
                        tec.AddCell(new Paragraph(""));
                        tec.AddCell(new Paragraph(""));
                        tec.AddCell(new Paragraph(""));
                    }

                }


                PDFDocument.Add(tec);

                PDFDocument.Add(new Paragraph("\rRecycled Aggregate was produced under a QA Management scheme conforming to the EA/WRAP Aggregate Protocol.\r\r", f));

                //======================================================================  Signiture Section
                PdfPTable t8 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                t8.SetWidths(new float[] { 50f, 50f });

                t8.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, f));
                t8.AddCell(new Phrase("From Driver: " + ticket.FromEmployeeSignitureSignedBy, f));

                // These flags record whether either signature of each pair exists. They choose the
                // padding placed before the footer further down.
                bool toSigniture = ticket.ToOtherSignature != null || ticket.ToEmployeeSigniture != null;
                bool fromSigniture = ticket.FromOtherSignature != null || ticket.FromEmployeeSigniture != null;

                // Each signature slot gets either an image or an empty phrase, keeping the
                // two-column grid filled: a label row, an image row, a label row, then an image
                // row.
                if (ticket.FromOtherSignature != null)
                    t8.AddCell(TryAddImage(ticket.FromOtherSignature, System.Drawing.Imaging.ImageFormat.Png));
                else
                    t8.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));

                if (ticket.FromEmployeeSigniture != null)
                    t8.AddCell(TryAddImage(ticket.FromEmployeeSigniture, System.Drawing.Imaging.ImageFormat.Png));
                else
                    t8.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));

                t8.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, f));
                t8.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, f));

                if (ticket.ToOtherSignature != null)
                    t8.AddCell(TryAddImage(ticket.ToOtherSignature, System.Drawing.Imaging.ImageFormat.Png));
                else
                    t8.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));

                if (ticket.ToEmployeeSigniture != null)
                    t8.AddCell(TryAddImage(ticket.ToEmployeeSigniture, System.Drawing.Imaging.ImageFormat.Png));
                else
                    t8.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));

                PDFDocument.Add(t8);

                PDFDocument.Add(new Paragraph(" "));

                if (ticket.Photo1 != null || ticket.Photo2 != null)
                {
                    PdfPTable ta = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    ta.SetWidths(new float[] { 50f, 50f });
                    ta.AddCell(new Phrase("Photo 1: ", f));
                    ta.AddCell(new Phrase("Photo 2: ", f));

                    // Photos are scaled to 60% of their size. A missing photo gets an empty phrase
                    // so that the second row still has two cells.
                    if (ticket.Photo1 != null)
                    {
                        Image photo1 = Image.GetInstance(ticket.Photo1);
                        photo1.ScalePercent(60);
                        ta.AddCell(photo1);
                    }
                    else
                    {
                        ta.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (ticket.Photo2 != null)
                    {
                        Image photo2 = Image.GetInstance(ticket.Photo2);
                        photo2.ScalePercent(60);
                        ta.AddCell(photo2);
                    }
                    else
                    {
                        ta.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(ta);
                }

                PdfPTable footer = PDFBase.CreateTable(new float[] { 10f, 40f, 15f, 35f }, 4f, 0f, "none");
                footer.SetWidths(new float[] { 10f, 40f, 15f, 35f });

                string spacerLine = "";

                // Padding before the registration footer: none when both signature pairs have an
                // image, three carriage returns when only one pair does, and a much longer run
                // when neither does. The footer therefore sits lower on the page when less
                // signature content appears above it.
                spacerLine = fromSigniture && toSigniture ? "" : (fromSigniture || toSigniture) ? "\r\r\r" : "\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r";
                PdfPCell fCell = new PdfPCell(new Phrase(spacerLine, FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK))) { Colspan = 4, Border = 0, HorizontalAlignment = Element.ALIGN_CENTER };
                footer.AddCell(fCell);

                footer.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                footer.AddCell(new Phrase("Company Registration: " + Sender.RegistrationNo, FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                footer.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                footer.AddCell(new Phrase("VAT Registration No: " + Sender.VatNo, FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));

                PDFDocument.Add(footer);

                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Prints a skip delivery or collection ticket as a series of four-column tables separated
        /// by blank paragraphs, followed by addresses, signatures and photos. A weighbridge ticket
        /// is appended on a new page when its items' net values sum to more than zero. Any
        /// exception starts a new page and is not rethrown, leaving the ticket partial.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                //======================================================================  Get Logo
                Image img = TransalateImageUrlToImage(Sender.ImgTicketUrl);

                AddTicketGenericHeader();

                string prodDesc = "";
                string prodCode = "";
                string itemType = "";

                prodCode = ticket.SkipProductCode;
                prodDesc = ticket.SkipProductDesc;
                itemType = ticket.UnitofSale;

                //======================================================================  Ticket Meta
                PdfPTable t = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");

                t.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                t.AddCell(new Phrase("Type: " + itemType, txtBold));
                t.AddCell(new Phrase("Order No: " + ticket.OrderNo, txtBold));
                t.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, txtBold));
                t.AddCell(new Phrase("", txtBold));

                PDFDocument.Add(t);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable t2 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");

                t2.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                t2.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), txt));
                t2.AddCell(new Phrase("Date: " + ticket.Date, txt));

                t2.AddCell(new Phrase("Product: (" + prodCode + ") " + prodDesc, txt));
                t2.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, txt));

                PDFDocument.Add(t2);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable t3 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");

                t3.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                t3.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, txt));
                t3.AddCell(new Phrase("Time Start: " + ticket.TimeStart, txt));
                t3.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, txt));
                t3.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, txt));

                PDFDocument.Add(t3);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable t7 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");

                t7.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                t7.AddCell(new Phrase("Waste Type Code/Confirmed:", txt));
                t7.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, txt));
                t7.AddCell("");
                t7.AddCell("");

                PDFDocument.Add(t7);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable pT = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");

                pT.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                // ParkingTicket is parsed with Convert.ToBoolean, so only "True" or "False" in any
                // letter case is accepted. An empty or null value prints "No", and any other text
                // throws into the catch at the end of this method.
                pT.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), txt));
                // An empty value prints 0; otherwise the text is parsed as a decimal under the
                // current culture, so "12.50" prints as 12.50 under en-GB.
                pT.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), txt));
                pT.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), txt));
                pT.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, txt));

                PDFDocument.Add(pT);

                PDFDocument.Add(new Paragraph(" "));

                // The skip numbers table appears only when a collected or a delivered skip number
                // exists.
                if (!string.IsNullOrEmpty(ticket.SkipCollectedNo) || !string.IsNullOrEmpty(ticket.SkipDeliveredNo))
                {
                    PdfPTable pTt = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");

                    pTt.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    pTt.AddCell(new Phrase("Skip Col No: " + ticket.SkipCollectedNo, txt));
                    pTt.AddCell(new Phrase("Skip Del No: " + ticket.SkipDeliveredNo, txt));
                    pTt.AddCell(new Phrase("", txt));
                    pTt.AddCell(new Phrase("", txt));

                    PDFDocument.Add(pTt);

                    PDFDocument.Add(new Paragraph(" "));
                }

                PdfPTable t4 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");

                t4.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                t4.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, txt));
                t4.AddCell(new Phrase("Tally 2: " + ticket.TareTally, txt));
                t4.AddCell(new Phrase("", txt));
                t4.AddCell(new Phrase("", txt));

                t4.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight.ToString(), txt));
                t4.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight.ToString(), txt));
                t4.AddCell(new Phrase("Net Weight: " + ticket.NetWeight.ToString(), txt));
                t4.AddCell(new Phrase("", txt));

                PDFDocument.Add(t4);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable t6 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");

                t6.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                t6.AddCell(new Phrase("SIC Code: " + ticket.SicCode, txt));

                // The confirmed waste type's EWC code is preferred, with the ticket's own EwcCode
                // as the fallback.
                if (!string.IsNullOrEmpty(ticket.WasteTypeConfEWCCode))
                {
                    t6.AddCell(new Phrase("EWC Code: " + ticket.WasteTypeConfEWCCode, txt));
                }
                else
                {
                    t6.AddCell(new Phrase("EWC Code: " + ticket.EwcCode, txt));
                }

                // Colspan 2 on the spacer completes the first four-column row, two cells plus a
                // two-column blank. Colspan 4 then turns the disposal site and licence lines into
                // full-width rows.
                t6.DefaultCell.Colspan = 2;
                t6.AddCell(new Phrase("", txt));
                t6.DefaultCell.Colspan = 4;

                if (!string.IsNullOrEmpty(ticket.TipOutletCode))
                {
                    // Each address part is appended with a leading comma only when it is present.
                    // For example, a code, a name, a town and a postcode give "(code) name, town,
                    // postcode".
                    t6.AddCell(new Phrase(string.Format("Disposal Site: {0}{1}{2}{3}{4}{5}",
                        "(" + ticket.TipOutletCode + ") " + ticket.TipOutletName,
                        !string.IsNullOrEmpty(ticket.TipOutletAddress1) ? ", " + ticket.TipOutletAddress1 : "",
                        !string.IsNullOrEmpty(ticket.TipOutletAddress2) ? ", " + ticket.TipOutletAddress2 : "",
                        !string.IsNullOrEmpty(ticket.TipOutletAddress3) ? ", " + ticket.TipOutletAddress3 : "",
                        !string.IsNullOrEmpty(ticket.TipOutletTown) ? ", " + ticket.TipOutletTown : "",
                        !string.IsNullOrEmpty(ticket.TipOutletPostcode) ? ", " + ticket.TipOutletPostcode : "")
                        , txt));
                }
                else
                {
                    t6.AddCell("");
                }

                t6.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + ticket.TipOutletWasteCode, txt));

                PDFDocument.Add(t6);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable legalText = PDFBase.CreateTable(new float[] { 100f }, 4f, 0f, "none");

                //======================================================================  Legal Text 
                string tAndCs = "- General waste skips must not contain, Asbestos, Tree Roots, Tyres, Special Wastes, TV’s and computer monitors, Fridges or Freezers, Fluorescent tubes, items will be returned \n  to the hirer and a £15 charge will apply \n";
                tAndCs += "- Loads are to be level.\n";
                tAndCs += "- For all other terms and conditions please visit www.northfield.example / information - and - downloads / terms - and - conditions";

                legalText.AddCell(new Phrase(tAndCs, txt));
                legalText.AddCell(new Phrase(" ", txt));
                legalText.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", txt));

                PDFDocument.Add(legalText);

                PDFDocument.Add(new Paragraph(" "));
                //======================================================================  Address Information                            

                PdfPTable t5 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");

                t5.SetWidths(new float[] { 50f, 50f });

                t5.AddCell(new Phrase("Account Address:", txtBold));
                t5.AddCell(new Phrase("Delivery Address:", txtBold));

                // The first line of this account block is AccountNo, whereas the material ticket
                // starts its block with AccountName.
                t5.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), txt));
                t5.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressTown, ticket.AddressPostcode), txt));

                PDFDocument.Add(t5);

                PDFDocument.Add(new Paragraph(" "));

                //======================================================================  Vehicle and Driver
                PdfPTable t8 = PDFBase.CreateTable(new float[] { 100f }, 4f, 0f, "none");

                t8.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, txt));
                t8.AddCell(new Paragraph("Driver: " + ticket.Driver, txt));

                PDFDocument.Add(t8);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable t9 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");

                t9.SetWidths(new float[] { 50f, 50f });

                t9.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, txtBold));
                t9.AddCell(new Phrase("Driver: " + ticket.DriverSignatureSignedBy, txtBold));

                // Signatures are decoded as PNG images. A missing signature gets an empty phrase
                // so the two-column row stays complete.
                if (ticket.FromOtherSignature != null)
                {
                    t9.AddCell(Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Png));
                }
                else
                {
                    t9.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    t9.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Png));
                }
                else
                {
                    t9.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(t9);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable t10 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");

                t10.SetWidths(new float[] { 50f, 50f });

                t10.AddCell(new Phrase("Photo 1: ", txtBold));
                t10.AddCell(new Phrase("Photo 2: ", txtBold));

                if (ticket.Photo1 != null)
                {
                    t10.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    t10.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    t10.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    t10.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(t10);

                // Both null checks guard the Sum call. A weighbridge ticket is added only when its
                // item net values total more than zero, and it starts on a page of its own.
                if (ticket.WeighbridgeTicket != null && ticket.WeighbridgeTicket.Items != null)
                {
                    if (ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                    {
                        PDFDocument.NewPage();
                        GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                // On failure, the partial ticket's page is ended so that the next ticket starts on
                // a clean page.
                PDFDocument.NewPage();
            }
        }

        private void AddTicketGenericHeader()
        {
            // Writes the sender's name, telephone and fax as flowing text at the current position,
            // and only in Email format.
            if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
            {
                Font f12b = TableDataFontBold;
                PDFDocument.Add(new Phrase(string.Format("{0}\r\nTelephone: {1}\r\nFax: {2}", Sender.Name, Sender.Phone, Sender.Fax), f12b));
            }
        }

        /// <summary>
        /// Writes one page's slice of products, from index from up to but not including to, as a
        /// six-column table with a bold header row. The table is placed by absolute position rather
        /// than added to the document flow. This layout has no site address rows. from must be a
        /// valid index into _prods.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            //======================================================================  Add Data Header
            PdfPTable t11 = PDFBase.CreateTable(new float[6], 4f, 0f, "none");

            // The widths total 545 points, so a table starting at x 25 ends at x 570, the end of
            // the header rule drawn in AddBackground.
            t11.SetTotalWidth(new float[] { 50f, 310f, 65f, 30f, 40f, 50f });

            // A fixed height of 0 lets each row grow to fit wrapped descriptions instead of
            // clipping them.
            t11.DefaultCell.FixedHeight = 0f;

            t11.AddCell(new Phrase("Date", TableDataFontBold));
            t11.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            t11.AddCell(new Phrase("Description", TableDataFontBold));
            t11.AddCell(new Phrase("Order No", TableDataFontBold));
            t11.AddCell(new Phrase("Qty", TableDataFontBold));
            t11.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

            t11.AddCell(new Phrase("Unit Price", TableDataFontBold));
            t11.AddCell(new Phrase("Net Amount", TableDataFontBold));

            string lastAddressName = _prods[from].CollectionAddressName;

            int position = 0;
            for (position = @from; position < to; position++)
            {
                t11.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                PDFInvoiceItem.Product p = _prods[position];

                //======================================================================  Description
                string description = string.Format("{2} - {0}{1}", p.ProductName, !string.IsNullOrEmpty(p.WasteTypeDesc) ? " - " + p.WasteTypeDesc : "", p.UnitDesc);

                // Quantity text trimming: "2.000" first becomes "2.00". For units other than
                // "Tonne", the trailing ".00" is then removed to give "2". Tonne quantities keep
                // two decimals, and a value such as "1.500" is left unchanged.
                string quantity = p.Qty.ToString();
                if (quantity.EndsWith(".000")) { quantity = quantity.Replace(".000", ".00"); }
                if (p.UnitDesc != "Tonne")
                {
                    if (quantity.EndsWith(".000"))
                        quantity = quantity.Replace(".000", "");
                    else if (quantity.EndsWith(".00"))
                        quantity = quantity.Replace(".00", "");
                }

                //======================================================================  Data Row
                t11.DefaultCell.Colspan = 1;
                t11.AddCell(new Phrase(p.Date.ToShortDateString(), txt));
                t11.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                t11.AddCell(new Phrase(description, txt));
                t11.AddCell(new Phrase(p.CustomerOrderNo, txt));
                t11.AddCell(new Phrase(quantity, txt));

                t11.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                t11.AddCell(new Phrase(string.Format("{0:n2}", p.UnitPrice), txt));
                t11.AddCell(new Phrase(string.Format("{0:n2}", p.Net), txt));
            }

            // After the loop, position equals to, so for from 10 and to 20 the end row is 11 + 40
            // = 51. An end row past the table's last row writes every row. The table's top-left
            // corner is at x 25, y 590.
            t11.WriteSelectedRows(0, (to - @from + 1) + (position * 2), 25, 590, cb);
        }

        /// <summary>
        /// Eight-column layout with ticket and vehicle columns. A full-width site address row
        /// appears before the very first product of the invoice and before any product whose
        /// collection address name differs from the previous product's.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            //======================================================================  Add Data Header
            PdfPTable t58 = PDFBase.CreateTable(new float[8], 4f, 0f, "none");

            // These widths also total 545 points, matching the header rule from x 25 to 570.
            t58.SetTotalWidth(new float[] { 50f, 50f, 200f, 60f, 65f, 30f, 40f, 50f });

            t58.DefaultCell.FixedHeight = 0f;

            t58.AddCell(new Phrase("Date", TableDataFontBold));
            t58.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            t58.AddCell(new Phrase("Ticket", TableDataFontBold));
            t58.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            t58.AddCell(new Phrase("Description", TableDataFontBold));
            t58.AddCell(new Phrase("Veh.Reg.", TableDataFontBold));
            t58.AddCell(new Phrase("Order No", TableDataFontBold));
            t58.AddCell(new Phrase("Qty", TableDataFontBold));
            t58.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            t58.AddCell(new Phrase("Unit Price", TableDataFontBold));
            t58.AddCell(new Phrase("Net Amount", TableDataFontBold));

            // Seeded from the slice's first product, so a continuation page for the same site
            // shows no repeated site row. Only position 0, the invoice's first product, forces
            // one.
            string lastAddressName = _prods[from].CollectionAddressName;

            int position = 0;
            for (position = @from; position < to; position++)
            {
                t58.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                PDFInvoiceItem.Product p = _prods[position];

                //======================================================================  Site Address Rows
                if (lastAddressName != p.CollectionAddressName || position == 0)
                {
                    // Colspan 8 makes the site row span the whole table. It is set back to 1
                    // before the data cells; otherwise each of those cells would also span eight
                    // columns.
                    t58.DefaultCell.Colspan = 8;
                    t58.AddCell(new Phrase(string.Format("Site Address: {0}{1}{2}{3}", !string.IsNullOrEmpty(p.CollectionAddressName) ? textInfo.ToTitleCase(p.CollectionAddressName.ToLower()) + ", " : "", !string.IsNullOrEmpty(p.CollectionAddress1) ? textInfo.ToTitleCase(p.CollectionAddress1.ToLower()) : "", !string.IsNullOrEmpty(p.CollectionAddress2) ? ", " + textInfo.ToTitleCase(p.CollectionAddress2.ToLower()) : "", !string.IsNullOrEmpty(p.CollectionPostcode) ? ", " + p.CollectionPostcode : ""), txtBold));
                }

                lastAddressName = p.CollectionAddressName;

                //======================================================================  Description
                string description = string.Format("{2} - {0}{1}", p.ProductName, !string.IsNullOrEmpty(p.WasteTypeDesc) ? " - " + p.WasteTypeDesc : "", p.UnitDesc);

                string quantity = p.Qty.ToString();
                if (quantity.EndsWith(".000")) { quantity = quantity.Replace(".000", ".00"); }
                if (p.UnitDesc != "Tonne")
                {
                    if (quantity.EndsWith(".000"))
                        quantity = quantity.Replace(".000", "");
                    else if (quantity.EndsWith(".00"))
                        quantity = quantity.Replace(".00", "");
                }

                //======================================================================  Data Row
                t58.DefaultCell.Colspan = 1;
                t58.AddCell(new Phrase(p.Date.ToShortDateString(), txt));
                t58.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                t58.AddCell(new Phrase(p.TicketNo, txt));
                t58.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                t58.AddCell(new Phrase(description, txt));
                t58.AddCell(new Phrase(p.Vehicle, txt));
                t58.AddCell(new Phrase(p.CustomerOrderNo, txt));
                t58.AddCell(new Phrase(quantity, txt));

                t58.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                t58.AddCell(new Phrase(string.Format("{0:n2}", p.UnitPrice), txt));
                t58.AddCell(new Phrase(string.Format("{0:n2}", p.Net), txt));
            }

            t58.WriteSelectedRows(0, (to - @from + 1) + (position * 2), 25, 590, cb);
        }

        /// <summary>
        /// Same layout and site-row rules as AddContractAdvanceRows. It is used for arrears items
        /// with ItemGroupType 'C'.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            //======================================================================  Add Data Header
            PdfPTable t58 = PDFBase.CreateTable(new float[8], 4f, 0f, "none");

            t58.SetTotalWidth(new float[] { 50f, 50f, 200f, 60f, 65f, 30f, 40f, 50f });

            t58.DefaultCell.FixedHeight = 0f;

            t58.AddCell(new Phrase("Date", TableDataFontBold));
            t58.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            t58.AddCell(new Phrase("Ticket", TableDataFontBold));
            t58.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            t58.AddCell(new Phrase("Description", TableDataFontBold));
            t58.AddCell(new Phrase("Veh.Reg.", TableDataFontBold));
            t58.AddCell(new Phrase("Order No", TableDataFontBold));
            t58.AddCell(new Phrase("Qty", TableDataFontBold));
            t58.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            t58.AddCell(new Phrase("Unit Price", TableDataFontBold));
            t58.AddCell(new Phrase("Net Amount", TableDataFontBold));

            string lastAddressName = _prods[from].CollectionAddressName;

            int position = 0;
            for (position = @from; position < to; position++)
            {
                t58.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                PDFInvoiceItem.Product p = _prods[position];

                //======================================================================  Site Address Rows
                if (lastAddressName != p.CollectionAddressName || position == 0)
                {
                    t58.DefaultCell.Colspan = 8;
                    t58.AddCell(new Phrase(string.Format("Site Address: {0}{1}{2}{3}", !string.IsNullOrEmpty(p.CollectionAddressName) ? textInfo.ToTitleCase(p.CollectionAddressName.ToLower()) + ", " : "", !string.IsNullOrEmpty(p.CollectionAddress1) ? textInfo.ToTitleCase(p.CollectionAddress1.ToLower()) : "", !string.IsNullOrEmpty(p.CollectionAddress2) ? ", " + textInfo.ToTitleCase(p.CollectionAddress2.ToLower()) : "", !string.IsNullOrEmpty(p.CollectionPostcode) ? ", " + p.CollectionPostcode : ""), txtBold));
                }

                lastAddressName = p.CollectionAddressName;

                //======================================================================  Description
                string description = string.Format("{2} - {0}{1}", p.ProductName, !string.IsNullOrEmpty(p.WasteTypeDesc) ? " - " + p.WasteTypeDesc : "", p.UnitDesc);

                string quantity = p.Qty.ToString();
                if (quantity.EndsWith(".000")) { quantity = quantity.Replace(".000", ".00"); }
                if (p.UnitDesc != "Tonne")
                {
                    if (quantity.EndsWith(".000"))
                        quantity = quantity.Replace(".000", "");
                    else if (quantity.EndsWith(".00"))
                        quantity = quantity.Replace(".00", "");
                }

                //======================================================================  Data Row
                t58.DefaultCell.Colspan = 1;
                t58.AddCell(new Phrase(p.Date.ToShortDateString(), txt));
                t58.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                t58.AddCell(new Phrase(p.TicketNo, txt));
                t58.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                t58.AddCell(new Phrase(description, txt));
                t58.AddCell(new Phrase(p.Vehicle, txt));
                t58.AddCell(new Phrase(p.CustomerOrderNo, txt));
                t58.AddCell(new Phrase(quantity, txt));
                t58.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                t58.AddCell(new Phrase(string.Format("{0:n2}", p.UnitPrice), txt));
                t58.AddCell(new Phrase(string.Format("{0:n2}", p.Net), txt));
            }

            t58.WriteSelectedRows(0, (to - @from + 1) + (position * 2), 25, 590, cb);
        }

        /// <summary>
        /// Same eight-column layout and site-row rules as the contract-advance table, except that
        /// the unit price column can show the price from before the weighbridge changed it.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            //======================================================================  Add Data Header
            PdfPTable t6 = PDFBase.CreateTable(new float[8], 4f, 0f, "none");

            t6.SetTotalWidth(new float[] { 50f, 50f, 200f, 60f, 65f, 30f, 40f, 50f });

            t6.DefaultCell.FixedHeight = 0f;

            t6.AddCell(new Phrase("Date", TableDataFontBold));
            t6.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            t6.AddCell(new Phrase("Ticket", TableDataFontBold));
            t6.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            t6.AddCell(new Phrase("Description", TableDataFontBold));
            t6.AddCell(new Phrase("Veh.Reg.", TableDataFontBold));
            t6.AddCell(new Phrase("Order No", TableDataFontBold));
            t6.AddCell(new Phrase("Qty", TableDataFontBold));
            t6.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            t6.AddCell(new Phrase("Unit Price", TableDataFontBold));
            t6.AddCell(new Phrase("Net Amount", TableDataFontBold));

            string lastAddressName = _prods[from].CollectionAddressName;

            int position = 0;
            for (position = @from; position < to; position++)
            {
                t6.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                PDFInvoiceItem.Product p = _prods[position];

                //======================================================================  Site Address Rows
                if (lastAddressName != p.CollectionAddressName || position == 0)
                {
                    t6.DefaultCell.Colspan = 8;
                    t6.AddCell(new Phrase(string.Format("Site Address: {0}{1}{2}{3}", !string.IsNullOrEmpty(p.CollectionAddressName) ? textInfo.ToTitleCase(p.CollectionAddressName.ToLower()) + ", " : "", !string.IsNullOrEmpty(p.CollectionAddress1) ? textInfo.ToTitleCase(p.CollectionAddress1.ToLower()) : "", !string.IsNullOrEmpty(p.CollectionAddress2) ? ", " + textInfo.ToTitleCase(p.CollectionAddress2.ToLower()) : "", !string.IsNullOrEmpty(p.CollectionPostcode) ? ", " + p.CollectionPostcode : ""), txtBold));
                }

                lastAddressName = p.CollectionAddressName;

                //======================================================================  Description
                string description = string.Format("{2} - {0}{1}", p.ProductName, !string.IsNullOrEmpty(p.WasteTypeDesc) ? " - " + p.WasteTypeDesc : "", p.UnitDesc);

                string quantity = p.Qty.ToString();
                if (quantity.EndsWith(".000")) { quantity = quantity.Replace(".000", ".00"); }
                if (p.UnitDesc != "Tonne")
                {
                    if (quantity.EndsWith(".000"))
                        quantity = quantity.Replace(".000", "");
                    else if (quantity.EndsWith(".00"))
                        quantity = quantity.Replace(".00", "");
                }

                //======================================================================  Data Row
                t6.DefaultCell.Colspan = 1;
                t6.AddCell(new Phrase(p.Date.ToShortDateString(), txt));
                t6.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                t6.AddCell(new Phrase(p.TicketNo, txt));
                t6.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                t6.AddCell(new Phrase(description, txt));
                t6.AddCell(new Phrase(p.Vehicle, txt));
                t6.AddCell(new Phrase(p.CustomerOrderNo, txt));
                t6.AddCell(new Phrase(quantity, txt));
                t6.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                // When the weighbridge changed the unit price and a positive original price
                // exists, the original is shown; otherwise the current UnitPrice is shown.
                if (p.PricePerUnitModifiedAtWeighbridge && p.OriginalUnitPrice > 0)
                    t6.AddCell(new Phrase(string.Format("{0:n2}", p.OriginalUnitPrice), txt));
                else
                    t6.AddCell(new Phrase(string.Format("{0:n2}", p.UnitPrice), txt));

                t6.AddCell(new Phrase(string.Format("{0:n2}", p.Net), txt));
            }

            t6.WriteSelectedRows(0, (to - @from + 1) + (position * 2), 25, 590, cb);
        }

        //======================================================================  Private method so that key value pair header is in same format for both invoice and email.
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            // Builds a one-row table in the ticket's middle strip: a blank cell, the bold key in
            // the 10-weight column, the value in the 15-weight column, then a blank cell. This
            // lines keys and values up with the tonnage ticket's other tables.
            PdfPTable t = PDFBase.CreateTable(new float[] { 35f, 10f, 15f, 35f }, 2f, 0f, "none");
            t.WidthPercentage = 98f;
            t.SetWidths(new float[] { 35f, 10f, 15f, 35f });
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            t.AddCell(" ");
            t.AddCell(new Phrase(key, txtBold));
            t.AddCell(new Phrase(value, txt));
            t.AddCell(" ");
            return t;
        }

        //======================================================================  Private method so that key value pair header is in same format for both invoice and email.
        private PdfPTable AddSingleText(string value, Font font)
        {
            PdfPTable t = PDFBase.CreateTable(new float[] { 100f }, 2f, 0f, "none");
            t.WidthPercentage = 98f;
            t.SetWidths(new float[] { 100f });
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            t.AddCell(new Phrase(value, font));
            return t;
        }
    }
}
