/*
 * Builds an A4 invoice or credit note PDF in memory with iTextSharp, one record at a time from the
 * shared report item list, and can follow each record with its transaction tickets and their
 * images. GeneratePDF stores its inputs in static fields, opens the document and hands control to
 * GenerateReportData, which walks the records through the thread-static CurrentRecord index. For
 * each record it draws fixed page furniture at absolute coordinates, splits the products into
 * pages with an estimated line budget, and writes each page's product table, and the totals on the
 * last page, straight onto the page content. AddHeader, AddMessageBoxes, AddDataRows, the four row
 * builders and AddFooter all read the current record through CurrentRecord, so they give correct
 * results only inside that loop. Tickets, unlike the invoice pages, go into the normal document
 * flow as ordinary tables and paragraphs.
 */
#region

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

#endregion

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// The constructors create PDFDocument, its writer and DocumentMemoryStream. GeneratePDF is the
    /// only public method of this class, and it runs the whole report on those three objects.
    /// </summary>
    public class PDFInvoiceHelper16 : PDFInvoiceBase
    {
        /// <summary>
        /// These members are static, so every instance shares them. Sender and CurrentRecord are
        /// kept per thread and set by each GeneratePDF call on that thread.
        /// </summary>
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Hex colour that AddProduct turns into an RGB colour with WebColors.GetRgbColor for its
        /// two highlighted cells.
        /// </summary>
        private string _advanceHighlightColor = "#E2E2E2";

        private iTextSharp.text.BaseColor _cellShadeColour = new iTextSharp.text.BaseColor(220, 210, 255);
        /// <summary>
        /// Holds the settings passed to GeneratePDF. GenerateReportData overwrites its
        /// AddressPosition and ContractServicesHeaderMessage for each record, and AddBackground and
        /// AddMessageBoxes read it while drawing.
        /// </summary>
        private PDFInvoiceBase.ExtraSettings extraSettings;
        [ThreadStatic]
        public static int CurrentRecord;
        /// <summary>
        /// The writer bound to PDFDocument and DocumentMemoryStream. Every absolute drawing in this
        /// class, including the product and totals tables, goes through its DirectContent.
        /// </summary>
        public PdfWriter pdfWrite;

        /// <summary>
        /// Page event handler attached to the writer by both constructors. Page furniture is not
        /// drawn from here: GenerateReportData calls AddBackground, AddHeader and AddMessageBoxes
        /// itself each time it starts an invoice page.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }

            /// <summary>
            /// The font is created on every call and the text is written straight to the page at an
            /// absolute position.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                var contentByte = writer.DirectContent;
                // BeginText and EndText must bracket the text operators, because text matrix, font
                // and ShowText calls are only valid inside a text object.
                contentByte.BeginText();
                // With two arguments SetTextMatrix only moves the text origin; left and top are in
                // points measured from the bottom-left corner of the page.
                contentByte.SetTextMatrix(left, top);
                // Helvetica with the Cp1252 encoding and embedding off restricts the text to
                // characters of that code page.
                contentByte.SetFontAndSize(iTextSharp.text.pdf.BaseFont.CreateFont("Helvetica", "Cp1252", false), fontSize);
                contentByte.ShowText(text);
                contentByte.EndText();
            }
        }

        /// <summary>
        /// The parameters arrive in left, top, right, bottom order, but Document takes left, right,
        /// top, bottom, so they are passed reordered. CloseStream is left at the writer's default
        /// in this constructor.
        /// </summary>
        public PDFInvoiceHelper16(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            // This stream receives all PDF bytes, and GeneratePDF hands back this same object.
            DocumentMemoryStream = new MemoryStream();
            // GetInstance ties the writer to the document, so everything later added to
            // PDFDocument or drawn on pdfWrite.DirectContent ends up in DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same setup as the four-argument constructor; the extra flag decides whether the stream
        /// is still usable after PDFDocument.Close().
        /// </summary>
        public PDFInvoiceHelper16(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // The parameter is passed straight to CloseStream. true lets PDFDocument.Close() close
            // the memory stream; false leaves it readable after GeneratePDF.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Per-instance fonts one and two points above PDFBase.TableContentFontSize, evaluated when
        /// the object is created. The plain and bold data fonts serve the tickets and table
        /// headings, and the larger plain font serves the header values and totals.
        /// </summary>
        private iTextSharp.text.Font TableDataFont =
            iTextSharp.text.FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, iTextSharp.text.BaseColor.BLACK);

        private iTextSharp.text.Font TableDataFontBold =
            iTextSharp.text.FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, iTextSharp.text.Font.BOLD,
                iTextSharp.text.BaseColor.BLACK);

        private iTextSharp.text.Font TableDataFontLarger =
            iTextSharp.text.FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 2, iTextSharp.text.BaseColor.BLACK);

        private iTextSharp.text.Font TableDataFontLargerBold =
            iTextSharp.text.FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 2, iTextSharp.text.Font.BOLD,
                iTextSharp.text.BaseColor.BLACK);


        /// <summary>
        /// Runs one whole report and returns the stream holding it. sender must not be null,
        /// because GenerateReportData reads Sender.ImgHeaderUrl before anything else. The document
        /// is opened and closed here, so all drawing done by GenerateReportData and the methods it
        /// calls happens between those two calls.
        /// </summary>
        public MemoryStream GeneratePDF(String reportTitle, List<PDFInvoiceBase.PDFInvoiceItem> reportItems,
            CompanyInformation sender, PDFInvoiceBase.ExtraSettings _extraSettings, PDFBase.FormatType format)
        {
            // ReportTitle and _reportItems are assigned through their type names, so the rest of
            // the run reads them from there and not from this method's arguments.
            PDFBase.ReportTitle = reportTitle;
            PDFInvoiceBase._reportItems = reportItems;
            Sender = sender;

            // The format is always forced to Email, whatever format the caller passes. This means
            // AddBackground and the ticket header always draw.
            PDFBase.PageFormatType = FormatType.Email;
        
                // Stored before Open so that GenerateReportData, AddBackground and AddMessageBoxes
                // find the caller's settings.
                extraSettings = _extraSettings;
                // The document has to be open before GenerateReportData draws on DirectContent or
                // adds any element.
                PDFDocument.Open();
                GenerateReportData();
                // Close finishes the last page and writes the rest of the PDF structure into
                // DocumentMemoryStream.
                PDFDocument.Close();
                // When the writer was built with CloseStream true, closing the document also
                // closes DocumentMemoryStream. Setting Position on a closed stream throws, and
                // this catch ignores that. Only an open stream comes back rewound to 0.
                try
                {
                    DocumentMemoryStream.Position = 0;
                }
                catch
                {
                }
        
            return DocumentMemoryStream;
        }

        private iTextSharp.text.Image hi = null;

        private void GenerateReportData()
        {
            BaseColor color = iTextSharp.text.BaseColor.BLACK;
            // The logo is loaded once per run and reused on every page and ticket header. When it
            // is null, no logo is drawn.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            CurrentRecord = 0;
            // The defaults are captured once, before any record changes them, so the restore at
            // the top of each pass always goes back to the values the caller passed in.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            // CurrentRecord is the shared index that every Add... method reads. It has to stay in
            // step with this loop, and it is reset to 0 on each run.
            while (CurrentRecord != PDFInvoiceBase._reportItems.Count)
            {
                // Consolidated arrears records change the shared extraSettings: the address goes
                // left, and the header message names the site. Both are put back before each
                // record, so they apply to that record only.
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                // Only records that are both group type 'C' and arrears count as consolidated.
                // AddDataRows makes the same test to choose AddConsolidatedArrearsRows.
                if (PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C' && PDFInvoiceBase._reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = AddressPosition.Left;
                    // This message reaches the page through AddMessageBoxes. An arrears record is
                    // not a contract advance, so it takes the plain 400pt box branch there and not
                    // the contract table.
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + PDFInvoiceBase._reportItems[CurrentRecord].AddressName;
                }

                if (PDFBase.PageFormatType == FormatType.Email) //Add background 
                {
                    AddBackground();
                }
                // AddBackground, AddHeader and AddMessageBoxes draw on DirectContent at fixed
                // coordinates. The only thing among them that enters the document flow is the
                // one-space phrase that AddMessageBoxes adds.
                AddHeader();

                AddMessageBoxes();

                // Used below as a character width for the wrapping estimate, not as a count of
                // rows.
                const int productRowsPerPage = 40;
                // Line budget per page. Each product costs at least one line, so a page holds at
                // most nine products.
                var rowCount = 9;
                // The sort by ProductName is only used for the line counting below; the AddXxxRows
                // methods index PDFInvoiceBase._reportItems[CurrentRecord].Products by position.
                var products = PDFInvoiceBase._reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ToArray();
                // currCount is the index of the next product to measure, and prefCount is the
                // index where the current page's slice began. Together they give AddDataRows a
                // half-open range.
                var currCount = 0;
                var prefCount = 0;

                // Starts as the first product's code, or null when the record has no products.
                // With no products the paging loop below never runs, so the record gets its
                // background, header and message boxes but no product table and no totals.
                var productCode = products.Any() ? products.First().ProductCode : null;

                // Splits the products into pages. Each pass fills one page, writes it with
                // AddDataRows(prefCount, currCount), and starts a new page with the same
                // background, header and message boxes if products remain.
                while (currCount < products.Count())
                {
                    // For example, 12 short products with one ProductCode and no notes cost one
                    // line each. The first page then takes products 0 to 8, and the second page
                    // takes 9 to 11 and gets the totals.
                    int i = 0;
                    // i counts estimated printed lines, not products. Once it reaches rowCount,
                    // the page is closed.
                    while (rowCount > i)
                    {
                        // This base line is charged for every product. The budget is checked only
                        // before a product is measured, so a product is never split across pages,
                        // and every page takes at least one product, even one that costs more than
                        // nine lines.
                        i++;
                        // Long text wraps in the Details column, so one extra line is charged per
                        // full 40 characters. For example, a 95-character "Site Address: ..."
                        // string adds 95 / 40 = 2 lines. This uses the record's DeliveryAddress,
                        // while the rows print each product's CollectionAddressName.
                        if (("Site Address: " + PDFInvoiceBase._reportItems[CurrentRecord].DeliveryAddress.Name).Length > productRowsPerPage)
                            i += ("Site Address: " + PDFInvoiceBase._reportItems[CurrentRecord].DeliveryAddress.Name).Length / productRowsPerPage;
                        // The product row text "NAME - WasteType" is charged the same way: 40
                        // characters or fewer costs nothing extra, and 85 characters costs 2 extra
                        // lines.
                        if ((products[currCount].ProductName.ToUpper() + " - " + products[currCount].WasteType).Length > productRowsPerPage)
                            i += (products[currCount].ProductName.ToUpper() + " - " + products[currCount].WasteType).Length / productRowsPerPage;

                        // Each non-empty note field costs one line. For example, a product with a
                        // 50-character name text, both notes and a new ProductCode costs 1 + 1 + 1
                        // + 1 + 2 = 6 lines, which leaves room for three one-line products after
                        // it on the same page.
                        if (!string.IsNullOrEmpty(products[currCount].ItemNotes))
                            i += 1;
                        if (!string.IsNullOrEmpty(products[currCount].BatchNotes))
                            i += 1;


                        // A change of ProductCode from the previous product costs 2 extra lines.
                        // productCode starts at the first product's code, so the first product
                        // never pays this.
                        if (productCode != products[currCount].ProductCode)
                        {
                            productCode = products[currCount].ProductCode;
                            i += 2;
                        }
                        //Fetch a record
                        currCount++;
                        // The last product ends both loops, because the outer condition currCount
                        // < products.Count() is then false.
                        if (currCount == products.Count())
                        {
                            break;
                        }
                    }

                    // The slice is a half-open range over product positions. For 12 products split
                    // 9 and 3, the two calls are AddDataRows(0, 9) and AddDataRows(9, 12).
                    AddDataRows(prefCount, currCount);
                    prefCount = currCount;
                    // Totals are printed only on the page that holds the last product. Earlier
                    // pages get no footer table.
                    AddFooter(currCount == products.Count());


                    // A page that continues the record repeats the full page furniture, because
                    // AddBackground, AddHeader and AddMessageBoxes draw at fixed positions on the
                    // current page only.
                    if (currCount < products.Count())
                    {
                        PDFDocument.NewPage();
                        if (PDFBase.PageFormatType == FormatType.Email)
                            AddBackground();
                        AddHeader();
                        AddMessageBoxes();
                    }
                }


                // Every record ends with a page break, so the next record or its tickets start on
                // a fresh page.
                PDFDocument.NewPage();


                // AttachTickets is read from PDFBase on each record, so when it is set each
                // record's tickets follow its own invoice pages.
                if (PDFBase.AttachTickets)
                {
                    // The page break above has already been requested, so the tickets start on the
                    // page after the record's last invoice page.
                    AddTickets();
                }


                // Advancing only here, after the tickets, keeps CurrentRecord on this record for
                // every call made in the loop body.
                CurrentRecord++;
            }
        }

        /// <summary>
        /// Draws the furniture shared by every invoice page: logo, sender block, label boxes,
        /// product frame, totals grid and footer message. Everything goes onto DirectContent at
        /// absolute A4 coordinates in points from the bottom-left corner, so none of it moves with
        /// or adds to the document flow.
        /// </summary>
        private void AddBackground()
        {
            var directContent = pdfWrite.DirectContent;
            if (hi != null)
            {
                // hi is one image object shared with AddTicketGenericHeader, which scales it to
                // 160x65. Each caller therefore sets its own position and scale just before using
                // it. ScaleToFit keeps the aspect ratio.
                hi.SetAbsolutePosition(20f, 765f);
                hi.ScaleToFit(150, 64);
                directContent.AddImage(hi);
            }

            // The sender block is fixed text with 12pt leading in a 225 by 100pt column. Its six
            // lines take 72pt, which fits the column's height.
            var ct = new ColumnText(directContent);
            Phrase phraseAddress = new Phrase("SAMPLE WASTE SERVICES\r\n1 Sample Street\r\nSampletown\r\nSample County\r\nAB1 2CD\r\nVAT Reg No: 000000000", PDFBase.TableUltraHeaderFont);
            ct.SetSimpleColumn(phraseAddress, 25f, 660f, 250f, 760f, 12, Element.ALIGN_LEFT);
            ct.Go();

            if (PDFBase.PageFormatType == FormatType.Email)
            {
                // Each label gets its own ColumnText. The label bands match the bands AddHeader
                // uses for the values, for example y=656 to 671 for Document No.
                ct = new ColumnText(directContent);
                Phrase phraseDetails = new Phrase("Document No.", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK));
                ct.SetSimpleColumn(phraseDetails, 380f, 656f, 470f, 671f, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(directContent);
                phraseDetails = new Phrase("Date/Tax Point", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK));
                ct.SetSimpleColumn(phraseDetails, 380f, 630f, 470f, 645f, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(directContent);
                phraseDetails = new Phrase("Order No.", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK));
                ct.SetSimpleColumn(phraseDetails, 380f, 600f, 470f, 620f, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(directContent);
                phraseDetails = new Phrase("Account No.", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK));
                ct.SetSimpleColumn(phraseDetails, 380f, 580f, 470f, 595f, 10, Element.ALIGN_LEFT);
                ct.Go();

                // SaveState and RestoreState keep the 0.3pt line width and the stroke colour from
                // affecting later drawing on the same page.
                directContent.SaveState();
                directContent.SetLineWidth(0.3f);
                directContent.SetColorStroke(PDFBase.TableFontColour);
                // The left box, from x=25 to 300 and y=570 to 675, frames the recipient address
                // that AddHeader writes at x=70 to 300 and y=590 to 675.
                directContent.MoveTo(25f, 570f);
                directContent.LineTo(300f, 570f);
                directContent.LineTo(300f, 675f);
                directContent.LineTo(25f, 675f);
                directContent.LineTo(25f, 570f);
                // The right box, from x=370 to 565 and y=575 to 675, holds the four label and
                // value rows.
                directContent.MoveTo(370f, 575f);
                directContent.LineTo(565f, 575f);
                directContent.LineTo(565f, 675f);
                directContent.LineTo(370f, 675f);
                directContent.LineTo(370f, 575f);
                // The vertical line at x=450 separates the labels (x 380..470) from the values
                // that AddHeader writes at x=460. The horizontal lines at 600, 625 and 650
                // separate the four label rows.
                directContent.MoveTo(450f, 575f);
                directContent.LineTo(450f, 675f);
                directContent.MoveTo(370f, 600f);
                directContent.LineTo(565f, 600f);
                directContent.MoveTo(370f, 625f);
                directContent.LineTo(565f, 625f);
                directContent.MoveTo(370f, 650f);
                directContent.LineTo(565f, 650f);
                // This is the product frame from y=545 down to 150. The line at 525 marks the
                // header row of the product table.
                directContent.MoveTo(25f, 545f);
                directContent.LineTo(565f, 545f);
                directContent.LineTo(565f, 150f);
                directContent.LineTo(25f, 150f);
                directContent.LineTo(25f, 545f);
                directContent.MoveTo(25f, 525f);
                directContent.LineTo(565f, 525f);
                // Totals box from x=360 to 565 and y=40 to 150. The divider at x=480 falls near
                // the 110pt/80pt column split of the footer table placed at x=365.
                directContent.MoveTo(360f, 150f);
                directContent.LineTo(565f, 150f);
                directContent.LineTo(565f, 40f);
                directContent.LineTo(360f, 40f);
                directContent.LineTo(360f, 150f);
                directContent.MoveTo(480f, 150f);
                directContent.LineTo(480f, 40f);
                // Four lines, 22pt apart at y = 128, 106, 84 and 62, divide the totals box. They
                // match the 22pt fixed row height of the footer table written at y=100 in
                // AddFooter.
                for (int i = 1; i < 5; i++)
                {
                    directContent.MoveTo(360f, 150 - (i * 22));
                    directContent.LineTo(565f, 150 - (i * 22));
                }
               
                // One Stroke call paints every subpath built above with the line settings saved in
                // this state.
                directContent.Stroke();
                directContent.RestoreState();

                ct = new ColumnText(directContent);
                // FooterMessage goes in the bottom-left column beside the totals box, x=30 to 275
                // and y=30 to 150. Text that does not fit that area is not drawn.
                Phrase phraseFooterMessage = new Phrase(extraSettings.FooterMessage, iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, PDFBase.TableFontColour));
                ct.SetSimpleColumn(phraseFooterMessage, 30f, 30f, 275f, 150f, 10, Element.ALIGN_LEFT);
                ct.Go();
            }
        }


        /// <summary>
        /// Writes the per-record values on top of the boxes from AddBackground: document type, page
        /// number, recipient address and the four reference values. It reads only the current
        /// record, so it must run after CurrentRecord points at the record being drawn.
        /// </summary>
        private void AddHeader()
        {
            var directContent = pdfWrite.DirectContent;
            var ct = new ColumnText(directContent);

            // CreditNote alone picks the title; the invoice type does not change it.
            string docType = PDFInvoiceBase._reportItems[CurrentRecord].CreditNote ? "Credit Note" : "Invoice"; 
            Phrase phraseType = new Phrase(docType, iTextSharp.text.FontFactory.GetFont("Helvetica", 13, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK));
            ct.SetSimpleColumn(phraseType, 370f, 760f, 430f, 773f, 13, Element.ALIGN_CENTER);
            ct.Go();

            // The same ColumnText is reused for the label and the number. SetSimpleColumn replaces
            // both the text and the rectangle before each Go.
            Phrase pageNoLabel = new Phrase("Page", iTextSharp.text.FontFactory.GetFont("Helvetica", 9, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK));
            ct.SetSimpleColumn(pageNoLabel, 515f, 760f, 540f, 770f, 9, Element.ALIGN_LEFT);
            ct.Go();

            // The page label is the document's PageNumber plus one, read when the header is drawn.
            Phrase pageNo = new Phrase((PDFDocument.PageNumber + 1).ToString(), iTextSharp.text.FontFactory.GetFont("Helvetica", 9, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK));
            ct.SetSimpleColumn(pageNo, 540f, 760f, 600f, 770f, 9, Element.ALIGN_LEFT);
            ct.Go();

            // The address is chosen by an exact, case-sensitive comparison of AccountNo with the
            // two literals; "cash", for example, takes the invoice address.
            List<string> AddressBuilder = new List<string>();
            PDFBase.Address address = new PDFBase.Address();
            // CASH and CREDIT accounts show the delivery address; every other account shows the
            // invoice address.
            if (PDFInvoiceBase._reportItems[CurrentRecord].AccountNo == "CASH" || PDFInvoiceBase._reportItems[CurrentRecord].AccountNo == "CREDIT")
            {
                address = PDFInvoiceBase._reportItems[CurrentRecord].DeliveryAddress;
            }
            else
            {
                address = PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress;
            }


            // Empty address parts are skipped so the block has no blank lines. The parts are
            // joined with "\r" and upper-cased for the 70..300 by 590..675 column.
            if (!string.IsNullOrEmpty(address.Name))
                AddressBuilder.Add(address.Name);

            if (!string.IsNullOrEmpty(address.Address1))
                AddressBuilder.Add(address.Address1);

            if (!string.IsNullOrEmpty(address.Address2))
                AddressBuilder.Add(address.Address2);

            if (!string.IsNullOrEmpty(address.Address3))
                AddressBuilder.Add(address.Address3);

            if (!string.IsNullOrEmpty(address.Address4))
                AddressBuilder.Add(address.Address4);

            if (!string.IsNullOrEmpty(address.Address5))
                AddressBuilder.Add(address.Address5);

            if (!string.IsNullOrEmpty(address.Postcode))
                AddressBuilder.Add(address.Postcode);

            // Each kept part becomes one line. With all seven parts present at 12pt leading they
            // take about 84pt of the 85pt-high column, and the text is upper-cased with the
            // current culture.
            string toAddressString = String.Join("\r", AddressBuilder.ToArray());

            ct = new ColumnText(directContent);
            Phrase phraseToAddress = new Phrase(toAddressString.ToUpper(), TableDataFontLarger);
            ct.SetSimpleColumn(phraseToAddress, 70f, 590f, 300f, 675f, 12, Element.ALIGN_LEFT);
            ct.Go();
       

            ct = new ColumnText(directContent);
            // InvoiceId sits in the same y=656 to 671 band as the Document No. label.
            ct.SetSimpleColumn(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger),
                460f, 656f, 570f, 671f, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(directContent);
            var adate = PDFInvoiceBase._reportItems[CurrentRecord].InvoiceDate;
            // The custom format writes a two-digit day, a two-digit month and a four-digit year
            // joined by hyphens, whatever the culture's date separator.
            string d = adate.ToString("dd-MM-yyyy");
            ct.SetSimpleColumn(new Phrase(d, TableDataFontLarger), 460f, 630f, 570f, 645f, 10, Element.ALIGN_LEFT);
            ct.Go();

            // The header order number is printed only when the products carry at most one distinct
            // non-empty order number. The value shown is the record's own OrderNo. With several
            // order numbers the cell stays empty, and each row shows its own.
            var oNos = PDFInvoiceBase._reportItems[CurrentRecord].Products.Where(w => !string.IsNullOrEmpty(w.OrderNo)).Select(s => s.OrderNo).Distinct();
            // For example, product order numbers A, A and empty give one distinct value, so the
            // record's OrderNo is shown; A and B give two, and the cell is left blank.
            if (oNos.Count() <= 1)
            {
                ct = new ColumnText(directContent);
                ct.SetSimpleColumn(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].OrderNo, TableDataFontLarger),
                    460f, 600f, 570f, 620f, 10, Element.ALIGN_LEFT);
                ct.Go();
            }

            ct = new ColumnText(directContent);
            // AccountNo is the same value that chose between the delivery and invoice address
            // above.
            ct.SetSimpleColumn(new Phrase((PDFInvoiceBase._reportItems[CurrentRecord].AccountNo.ToString()).ToUpper(), TableDataFontLarger),
                460f, 580f, 570f, 595f, 10, Element.ALIGN_LEFT);
            ct.Go();
        }


        /// <summary>
        /// Writes the optional message tables with their top-left corner at (30, 200), inside the
        /// lower part of the product frame drawn by AddBackground. It then adds the one-space
        /// phrase to the document flow.
        /// </summary>
        private void AddMessageBoxes()
        {
            // All message boxes are written at the same absolute point (30, 200), above the totals
            // area and outside the document flow. Each is drawn only when its own condition holds.
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote &&  !string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].CreditReason))
            {
                var creditReasondirectContent = pdfWrite.DirectContent;
                // Credit note reason: a bold label in 100pt and the reason text in 300pt, drawn
                // only for credit notes that have a reason.
                PdfPTable crTableBox = PDFBase.CreateTable(new float[2], 2, 0, "none");
                // A table needs a total width before WriteSelectedRows can lay it out.
                // SetTotalWidth also fixes the two columns at 100pt and 300pt.
                crTableBox.SetTotalWidth(new float[] {100f, 300f});
                crTableBox.AddCell(new Phrase("Credit Reason",
                    iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                crTableBox.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].CreditReason,
                    iTextSharp.text.FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                // WriteSelectedRows draws the rows with their top-left corner at x=30, y=200 on
                // DirectContent, outside the document flow.
                crTableBox.WriteSelectedRows(0, 3, 30f, 200f, creditReasondirectContent);
            }

            // Advance contract invoices show the service site and billing period. A non-empty
            // header message is appended as a green row spanning both columns.
            if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.ContractAdvance && !PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                var contractHeaderdirectContent = pdfWrite.DirectContent;
                // The outer one-column table holds one borderless cell that wraps the two-column
                // details table, so the whole block is 300pt wide.
                PdfPTable msgHeader = PDFBase.CreateTable(new float[1], 5, 0, "none");
                msgHeader.SetTotalWidth(new float[]{300f});

                var cellContract = new PdfPCell();
                cellContract.BorderWidth = 0;

                PdfPTable msgTable = PDFBase.CreateTable(new float[2], 3, 0, "none");
                msgTable.SetTotalWidth(new float[]{150f, 150f});
                // Labels use the smaller row font and values the normal row font, in two 150pt
                // columns.
                msgTable.AddCell(new iTextSharp.text.Phrase("Charges for services to:", PDFBase.TableRowFontSmaller));
                msgTable.AddCell(new iTextSharp.text.Phrase(PDFInvoiceBase._reportItems[CurrentRecord].AddressName, PDFBase.TableRowFont));
                msgTable.AddCell(new iTextSharp.text.Phrase("For the period from:",  PDFBase.TableRowFontSmaller));
                // ToShortDateString follows the current culture, unlike the fixed day-month-year
                // format in AddHeader.
                msgTable.AddCell(
                        new iTextSharp.text.Phrase(
                            string.Format("{0} to {1}", PDFInvoiceBase._reportItems[CurrentRecord].FromDate.ToShortDateString(),
                                PDFInvoiceBase._reportItems[CurrentRecord].ToDate.ToShortDateString()), PDFBase.TableRowFont));

                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPCell rowspan = new PdfPCell(new iTextSharp.text.Phrase(extraSettings.ContractServicesHeaderMessage, iTextSharp.text.FontFactory.GetFont("Helvetica", 10, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.GREEN)));
                    rowspan.Colspan = 2;

                    msgTable.AddCell(rowspan);
                }

                cellContract.AddElement(msgTable);
                msgHeader.AddCell(cellContract);

                msgHeader.WriteSelectedRows(0, 3, 30f, 200f, contractHeaderdirectContent);
            }
            else if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                // Reached when a header message is set and the record is a credit note or not a
                // contract advance. The consolidated arrears message set in GenerateReportData is
                // shown through this branch.
                var contractHeaderdirectContent = pdfWrite.DirectContent;
                PdfPTable msgHeader = PDFBase.CreateTable(new float[1], 5, 0, "none");
                msgHeader.SetTotalWidth(new float[]{400f});

                PdfPCell cell2 = new PdfPCell(new iTextSharp.text.Phrase(extraSettings.ContractServicesHeaderMessage,
                    PDFBase.TableRowFont));
                cell2.Padding = 5;
                msgHeader.AddCell(cell2);
                msgHeader.WriteSelectedRows(0, 3, 30f, 200f, contractHeaderdirectContent);
            }
            // The invoice run message is drawn in a 275pt box whenever it is non-empty, in
            // addition to any box above.
            if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage))
            {
                var contractHeaderdirectContent = pdfWrite.DirectContent;
                // A relative width of 275 and a total width of 275 give a single 275pt column.
                PdfPTable msgInvoiceRun = PDFBase.CreateTable(new float[]{275}, 5, 0, "none");
                msgInvoiceRun.SetTotalWidth(new float[]{275f});


                PdfPCell cell2 = new PdfPCell(new iTextSharp.text.Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage,
                    PDFBase.TableRowFont));
                cell2.Padding = 5;
                msgInvoiceRun.AddCell(cell2);
                msgInvoiceRun.WriteSelectedRows(0, 3, 30f, 200f, contractHeaderdirectContent);
            }
            // This is the only element the invoice page methods add to the document flow;
            // everything else they draw goes to DirectContent.
            PDFDocument.Add(new Phrase(" ", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
        }

        /// <summary>
        /// Sends the half-open product range [from, to) to the row builder for the current record's
        /// kind. The choice depends only on the record, so every page of one record uses the same
        /// builder.
        /// </summary>
        private void AddDataRows(int @from, int to)
        {
            // Credit notes always use the credit note layout, whatever their invoice type. Other
            // invoice types outside the cases listed add no rows.
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                AddCreditNoteRows(from, to);
            }
            else
            {
                switch (PDFInvoiceBase._reportItems[CurrentRecord].InvType)
                {
                    case InvoiceType.ContractAdvance:
                        AddContractAdvanceRows(from, to);    
                        break;
                    case InvoiceType.Arrears:
                        // Group type 'C' is the same test GenerateReportData uses to switch to the
                        // consolidated header message.
                        if (PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C')
                        {
                            AddConsolidatedArrearsRows(from, to);
                        } else
                        {
                            AddArrearsRows(from, to);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Prints the current record's ticket list in list order.
        /// </summary>
        private void AddTickets()
        {
            GenerateTickets(PDFInvoiceBase._reportItems[CurrentRecord].TicketDetails);
        }


        /// <summary>
        /// Prints each transaction's ticket by event type, then its images. The skip, material and
        /// single charge ticket methods end with their own page break; the weighbridge ticket
        /// method does not.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
            // i indexes the data list, and every transaction gets one pass, whether or not its
            // type prints a ticket.
            var i = 0;
            while (i != data.Count)
            {
                // Event types map to tickets: 3 is a skip ticket, 4 a material ticket, 1 a single
                // charge ticket. 6 gives a weighbridge ticket only for external suppliers. Any
                // other type prints no ticket but still gets its images.
                switch (data[i].EventTypeId)
                {
                    case 3:
                        GenerateSkipTicket(data[i]);
                        break;
                    case 4:                        
                        GenerateMaterialTicket(data[i]);
                        break;
                    case 1:
                        GenerateSingleChargeTicket(data[i]);
                        break;
                    case 6:
                        if (data[i].ExternalSupplier)
                        {
                            GenerateTonnageTicket(data[i].WeighbridgeTicket);
                            // GenerateTonnageTicket does not break the page itself, so the break
                            // is added here, as it is after the weighbridge ticket that can follow
                            // a skip ticket.
                            PDFDocument.NewPage();
                        }
                        break;
                }

                // The image table is built for every transaction but added only when
                // AssociatedImages is not null. An empty list still adds an empty table and a page
                // break.
                var tableImages = PDFBase.CreateTable(new float[]{100f}, 10, 0, "none");
                // Images go one per row in a single full-width column, followed by a page break. A
                // null image list adds nothing, and no page break is added for it.
                if (data[i].AssociatedImages != null)
                {
                    foreach (System.Drawing.Image image in data[i].AssociatedImages)
                    {
                        tableImages.AddCell(iTextSharp.text.Image.GetInstance(image, iTextSharp.text.BaseColor.RED));
                    }
                    PDFDocument.Add(tableImages);
                    PDFDocument.NewPage();
                }

                i++;
            }
        }

        /// <summary>
        /// Adds a weighbridge ticket to the document flow: generic header, vehicle row, two address
        /// columns, a nine-column weights table and a signature row. It is called for
        /// external-supplier transactions and after skip tickets whose items have a positive net
        /// value.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgePdfTicket ticket)
        {
            // An exception anywhere in the body is caught below and the run goes on; tables
            // already added before the failure stay in the document.
            try
            {
                AddTicketGenericHeader();

                // A one-space paragraph serves as vertical spacing between tables in all the
                // ticket methods.
                PDFDocument.Add(new Paragraph(" "));

                // The four widths of 20 are relative, so each column takes a quarter of the table
                // width.
                PdfPTable mainTable = PDFBase.CreateTable(new float[]{20f, 20f, 20f, 20f}, 4, 0, "none");
                mainTable.SetWidths(new int[]{20, 20, 20, 20});
                mainTable.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                mainTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                mainTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                mainTable.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));
                PDFDocument.Add(mainTable);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tableAdd = PDFBase.CreateTable(new float[]{50f, 50f}, 4, 0, "none");
                tableAdd.SetWidths(new int[]{50, 50});
                tableAdd.AddCell(new Phrase("Account Address:", TableDataFontBold));
                tableAdd.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                // All five address parts are printed on their own lines, so an empty part leaves a
                // blank line. AddHeader, by contrast, skips empty parts.
                tableAdd.AddCell(
                    new Phrase(
                        String.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.AccountName, ticket.AccountAddressLine1,
                            ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressPostcode),
                        TableDataFont));
                tableAdd.AddCell(
                    new Phrase(
                        String.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.DeliveryAddressName, ticket.DeliveryAddressLine1,
                            ticket.DeliveryAddressLine2, ticket.DeliveryAddressLine3, ticket.DeliveryAddressPostcode),
                        TableDataFont));
                PDFDocument.Add(tableAdd);

                PDFDocument.Add(new Paragraph(" "));

                // Nine equal relative widths give each column a ninth of the width. The heading
                // row and each item add exactly nine cells, so every row is complete.
                PdfPTable table = PDFBase.CreateTable(new float[]{20, 20, 20, 20, 20, 20, 20, 20, 20}, 4, 0, "none");
                table.SetWidths(new int[]{20, 20, 20, 20, 20, 20, 20, 20, 20});
                iTextSharp.text.Font f = TableDataFontBold;
                table.AddCell(new Paragraph("Product", f));
                table.AddCell(new Paragraph("Unit", f));
                table.AddCell(new Paragraph("Container", f));
                table.AddCell(new Paragraph("Qty", f));
                table.AddCell(new Paragraph("Tare", f));
                table.AddCell(new Paragraph("Gross", f));
                table.AddCell(new Paragraph("Nett", f));
                table.AddCell(new Paragraph("PPU", f));
                table.AddCell(new Paragraph("Nett Total", f));

                iTextSharp.text.Font f2 = iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
                // One row per ticket item, in list order.
                foreach (WeighbridgePdfTicketItem pdfTicketItem in ticket.Items)
                {
                    table.AddCell(new Paragraph(pdfTicketItem.Product, f2));
                    table.AddCell(new Paragraph(pdfTicketItem.Unit, f2));
                    table.AddCell(new Paragraph(pdfTicketItem.Container, f2));
                    table.AddCell(new Paragraph(pdfTicketItem.Qty.ToString(), f2));
                    table.AddCell(new Paragraph(pdfTicketItem.WeightTare.ToString(), f2));
                    table.AddCell(new Paragraph(pdfTicketItem.WeightGross.ToString(), f2));
                    table.AddCell(new Paragraph(pdfTicketItem.WeightNett.ToString(), f2));
                    table.AddCell(new Paragraph(pdfTicketItem.PPU, f2));
                    table.AddCell(new Paragraph(pdfTicketItem.Net, f2));
                }

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));
                PdfPTable tableSignature = PDFBase.CreateTable(new float[]{50f, 50f}, 4, 0, "none");
                tableSignature.SetWidths(new int[]{50, 50});
                tableSignature.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                tableSignature.AddCell(new Phrase("Driver Signature: ", TableDataFont));

                // FixedHeight is set after the two label cells, so the labels keep their natural
                // height and only the signature row is 100pt tall.
                tableSignature.DefaultCell.FixedHeight = 100;
                // A present signature is embedded through GetInstance with the GIF format. A
                // missing one becomes an empty cell so the two-column row is still complete.
                if (ticket.OperatorSignature != null)
                    tableSignature.AddCell(
                        iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, ImageFormat.Gif));
                else
                    tableSignature.AddCell(new Phrase("",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                if (ticket.DriverSignature != null)
                    tableSignature.AddCell(
                        iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                else
                    tableSignature.AddCell(new Phrase("",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                PDFDocument.Add(tableSignature);
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Adds a material ticket: header, a four-column details grid, account and delivery
        /// addresses, a six-column item table and four signature cells, then a page break. Unlike
        /// the skip and single charge tickets, it throws any exception on, so a failure here ends
        /// GeneratePDF.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();
                // f2 holds the plain data font and f4 the bold data font for this ticket.
                Font f2 = TableDataFont;
                Font f4 = TableDataFontBold;
                PDFDocument.Add(new Paragraph(" "));
                // The grid fills four cells per row: ticket data, then parking and cancellation,
                // then vehicle, driver and the two tip cells.
                PdfPTable mainDetailsTable = PDFBase.CreateTable(new float[]{20, 20, 20, 20}, 4, 0, "none");
                mainDetailsTable.SetWidths(new int[]{20, 20, 20, 20});
                mainDetailsTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, f4));
                mainDetailsTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, f4));
                mainDetailsTable.AddCell(new Phrase("Date: " + ticket.Date, f4));
                mainDetailsTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), f4));

                mainDetailsTable.SetWidths(new int[]{20, 20, 20, 20});
                // ParkingTicket is stored as text and parsed with Convert.ToBoolean, so it must be
                // "True" or "False" in any letter case. An empty value shows "No".
                mainDetailsTable.AddCell(new Phrase("Parking Ticket: " +
                                                    (!string.IsNullOrEmpty(ticket.ParkingTicket)
                                                        ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No"
                                                        : "No"), f2));
                // An empty charge prints as zero in the current culture's currency format.
                mainDetailsTable.AddCell(new Phrase("Parking Ticket Charge: " +
                                                    string.Format("{0:C}",
                                                        string.IsNullOrEmpty(ticket.ParkingTicketValue)
                                                            ? 0
                                                            : Convert.ToDecimal(ticket.ParkingTicketValue)), f2));
                mainDetailsTable.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), f2));
                mainDetailsTable.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, f2));
               
                mainDetailsTable.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, f2));
                mainDetailsTable.AddCell(new Paragraph("Driver: " + ticket.Driver, f2));

                // The tip ticket is listed only when it differs from the ticket itself. Otherwise
                // two blank cells keep the 4-column row filled.
                if (!String.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    mainDetailsTable.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, f2));
                    mainDetailsTable.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, f2));
                }
                else
                {
                    mainDetailsTable.AddCell(new Paragraph(" ", f2));
                    mainDetailsTable.AddCell(new Paragraph(" ", f2));
                }

                if(!String.IsNullOrEmpty(ticket.ShortNotes))
                {
                    mainDetailsTable.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, f2));
                    // CompleteRow pads the notes row with empty cells, because iTextSharp does not
                    // render a row with fewer cells than columns.
                    mainDetailsTable.CompleteRow();
                }

                PDFDocument.Add(mainDetailsTable);
                PDFDocument.Add(new Paragraph(" "));
                PdfPTable tableAdd = PDFBase.CreateTable(new float[]{50f, 50f}, 4, 0, "none");
                tableAdd.SetWidths(new int[]{50, 50});
                tableAdd.AddCell(new Phrase("Account Address:", f4));
                tableAdd.AddCell(new Phrase("Delivery Address:", f4));
                // The account column starts with AccountNo and the delivery column with AddressNo,
                // then the address lines. Every line is printed, even when empty.
                tableAdd.AddCell(
                    new Phrase(
                        String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1,
                            ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4,
                            ticket.AccountAddressPostcode),
                        f2));
                tableAdd.AddCell(
                    new Phrase(
                        String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName,
                            ticket.AddressLine1,
                            ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode),
                        f2));
                PDFDocument.Add(tableAdd);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));
                // Relative widths of 15, 5, 10, 10, 10 and 10 give the product column a quarter of
                // the width (15 of 60) and the SIC column a twelfth.
                PdfPTable table = PDFBase.CreateTable(new float[]{15, 5, 10, 10, 10, 10}, 4, 0, "none");

                table.AddCell(new Paragraph("Product", f4));
                table.AddCell(new Paragraph("SIC", f4));
                table.AddCell(new Paragraph("EWC", f4));
                table.AddCell(new Paragraph("Unit", f4));
                table.AddCell(new Paragraph("Outlet", f4));
                table.AddCell(new Paragraph("Qty", f4));
                // One row per transaction item, with six cells each to match the six columns.
                foreach (TransactionSkipReportHelper.TransactionItemOut p in ticket.TransactionItems.Select(x => x))
                {
                    table.AddCell(new Paragraph(p.Product, f2));
                    table.AddCell(new Paragraph(p.SicCode, f2));
                    table.AddCell(new Paragraph(p.EwcCode, f2));
                    table.AddCell(new Paragraph(p.UnitofSale, f2));
                    table.AddCell(new Paragraph(p.Outlet, f2));
                    table.AddCell(new Paragraph(p.Quantity.ToString(), f2));
                }
                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));
                // Four rows: From labels, From signatures, To labels and To signatures. Each
                // missing signature becomes an empty cell so its row still completes, and no fixed
                // row height is set here.
                PdfPTable tableSignature = PDFBase.CreateTable(new float[]{50f, 50f}, 4, 0, "none");
                tableSignature.SetWidths(new int[]{50, 50});
                tableSignature.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, f2));
                tableSignature.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, f2));
                if (ticket.FromOtherSignature != null)
                    tableSignature.AddCell(
                        iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                else
                    tableSignature.AddCell(new Phrase("",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                if (ticket.DriverSignature != null)
                    tableSignature.AddCell(
                        iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                else
                    tableSignature.AddCell(new Phrase("",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                tableSignature.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, f2));
                tableSignature.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, f2));

                if (ticket.ToOtherSignature != null)
                    tableSignature.AddCell(
                        iTextSharp.text.Image.GetInstance(ticket.ToOtherSignature, ImageFormat.Gif));
                else
                    tableSignature.AddCell(new Phrase("",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                if (ticket.ToEmployeeSigniture != null)
                    tableSignature.AddCell(
                        iTextSharp.text.Image.GetInstance(ticket.ToEmployeeSigniture, ImageFormat.Gif));
                else
                    tableSignature.AddCell(new Phrase("",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                PDFDocument.Add(tableSignature);
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                throw ex;
            }
        }

        /// <summary>
        /// Adds a single charge ticket: header, a type, order and ticket row, a details row,
        /// addresses, notes for permit products, signatures and two photos, then a page break.
        /// </summary>
        private void GenerateSingleChargeTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();
                string productDescription = "";
                string productCode = "";
                string unitOfSaleDescription = "";

                // The first item with ActivityType "K" supplies the ticket's type, product code
                // and description. Without one, these print empty.
                var firstEntry =
                    ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (firstEntry != null)
                {
                    productCode = firstEntry.Product;
                    productDescription = firstEntry.ProductDescription;
                    unitOfSaleDescription = firstEntry.UnitofSaleDescription;
                }

                PdfPTable mainDetailsTable = PDFBase.CreateTable(new float[]{20f, 20f, 20f, 20f}, 4, 0, "none");
                mainDetailsTable.SetWidths(new int[]{20, 20, 20, 20});
                // The heading row uses the bold font, and the empty fourth cell completes it so it
                // is printed.
                mainDetailsTable.AddCell(new Phrase("Type: " + unitOfSaleDescription, TableDataFontBold));
                mainDetailsTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                mainDetailsTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                mainDetailsTable.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(mainDetailsTable);
                PDFDocument.Add(new Paragraph(" "));
                Font f4 = TableDataFont;
                PdfPTable detailsTables = PDFBase.CreateTable(new float[]{20f, 20f, 20f, 20f}, 4, 0, "none");
                detailsTables.SetWidths(new int[]{20, 20, 20, 20});
                detailsTables.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), f4));
                detailsTables.AddCell(new Phrase("Date: " + ticket.Date, f4));
                // Without a 'K' item, productCode and productDescription stay empty and the cell
                // reads "Product: () ".
                detailsTables.AddCell(new Phrase("Product: (" + productCode + ") " + productDescription, f4));
                detailsTables.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, f4));
                PDFDocument.Add(detailsTables);

                PDFDocument.Add(new Paragraph(" "));
               
                PdfPTable tableAdd = PDFBase.CreateTable(new float[]{50f, 50f}, 4, 0, "none");
                tableAdd.SetWidths(new int[]{50, 50});
                tableAdd.AddCell(new Phrase("Account Address:", TableDataFontBold));
                tableAdd.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                tableAdd.AddCell(
                    new Phrase(
                        String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1,
                            ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4,
                            ticket.AccountAddressPostcode),
                        TableDataFont));
                tableAdd.AddCell(
                    new Phrase(
                        String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName,
                            ticket.AddressLine1,
                            ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode),
                        TableDataFont));
                PDFDocument.Add(tableAdd);

                PDFDocument.Add(new Paragraph(" "));
                // Notes are printed only for permit products, with code "PERMIT" or "PE".
                if (productCode == "PERMIT" || productCode == "PE")
                {
                    PdfPTable notes = PDFBase.CreateTable(new float[]{100f}, 4, 0, "none");
                    notes.AddCell(new Paragraph("Notes: " + ticket.Notes, f4));
                    PDFDocument.Add(notes);
                }
                PDFDocument.Add(new Paragraph(" "));
                PdfPTable tableSign = PDFBase.CreateTable(new float[]{50f, 50f}, 4, 0, "none");
                tableSign.SetWidths(new int[]{50, 50});
                tableSign.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                // The driver label uses ticket.Driver, not the name of whoever signed the driver
                // signature.
                tableSign.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                if (ticket.FromOtherSignature != null)
                    tableSign.AddCell(
                        iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                else
                    tableSign.AddCell(new Phrase("",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                if (ticket.DriverSignature != null)
                    tableSign.AddCell(
                        iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                else
                    tableSign.AddCell(new Phrase("",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                PDFDocument.Add(tableSign);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tablePhoto = PDFBase.CreateTable(new float[]{50f, 50f}, 4, 0, "none");
                tablePhoto.SetWidths(new int[]{50, 50});
                tablePhoto.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                tablePhoto.AddCell(new Phrase("Photo 2: ", TableDataFontBold));
                // Photos go through the one-argument GetInstance. A missing photo leaves an empty
                // cell so the row still completes.
                if (ticket.Photo1 != null)
                    tablePhoto.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                else
                    tablePhoto.AddCell(new Phrase("",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                if (ticket.Photo2 != null)
                    tablePhoto.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                else
                    tablePhoto.AddCell(new Phrase("",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                PDFDocument.Add(tablePhoto);
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                // Any failure ends the ticket here. The page break keeps the next ticket or record
                // off the partly drawn page.
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Adds a skip ticket: header, type and details rows, times and waste type, waiting time
        /// and cancellation, skip numbers, codes and disposal site, driver feedback, a fixed
        /// declaration, addresses, vehicle, signatures and photos with the sender's registration
        /// text, then a page break. A weighbridge ticket may follow it.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();
                string productDescription = "";
                string productCode = "";
                string unitOfSaleDescription = "";

                Font f2 = TableDataFont;

                // Empty defaults, kept when the item list gives no values.
                string skipcolNo = "";
                string skipdelNo = "";
                string ewc_code = "";

                // Same 'K' lookup as GenerateSingleChargeTicket. Without such an item, the type
                // and product fields stay empty.
                var firstEntry =
                    ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (firstEntry != null)
                {
                    productCode = firstEntry.Product;
                    productDescription = firstEntry.ProductDescription;
                    unitOfSaleDescription = firstEntry.UnitofSaleDescription;
                }

                PdfPTable mainTable = PDFBase.CreateTable(new float[]{20f, 20f, 20f, 20f}, 4, 0, "none");
                mainTable.SetWidths(new int[]{20, 20, 20, 20});
                mainTable.AddCell(new Phrase("Type: " + unitOfSaleDescription, TableDataFontBold));
                mainTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                mainTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                mainTable.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(mainTable);

                PDFDocument.Add(new Paragraph(" "));
                PdfPTable detailsTable = PDFBase.CreateTable(new float[]{20f, 20f, 20f, 20f}, 4, 0, "none");
                detailsTable.SetWidths(new int[]{20, 20, 20, 20});
                detailsTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), f2));
                detailsTable.AddCell(new Phrase("Date: " + ticket.Date, f2));
                detailsTable.AddCell(new Phrase("Product: (" + productCode + ") " + productDescription, f2));
                detailsTable.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, f2));
                PDFDocument.Add(detailsTable);
                PDFDocument.Add(new Paragraph(" "));
                PdfPTable detailsTable2 = PDFBase.CreateTable(new float[]{20f, 20f, 20f, 20f}, 4, 0, "none");
                detailsTable2.SetWidths(new int[]{20, 20, 20, 20});
                // Times are printed exactly as stored on the ticket.
                detailsTable2.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, f2));
                detailsTable2.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, f2));
                detailsTable2.AddCell(new Phrase("Waste Type Code/Confirmed:", f2));
                // Code and description are joined with a slash, so two empty values print just
                // "/".
                detailsTable2.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, f2));
                PDFDocument.Add(detailsTable2);

                PDFDocument.Add(new Paragraph(" "));
                // The waiting time charge comes from the first item whose product is "WAITING
                // TIME"; no such item shows 0.00.
                var waitingTimeEntry =
                    ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");
                PdfPTable detailstable3 = PDFBase.CreateTable(new float[]{20f, 20f, 20f, 20f}, 4, 0, "none");
                detailstable3.SetWidths(new int[]{20, 20, 20, 20});
                detailstable3.AddCell(new Phrase("Waiting Time: " + (waitingTimeEntry != null ? "Yes" : "No"), f2));
                // PaymentTotal goes through Convert.ToDecimal and is printed with two decimals, so
                // 12.5 prints as 12.50.
                detailstable3.AddCell(new Phrase("Waiting Time Charge: " +
                                                 ((waitingTimeEntry != null)
                                                     ? Convert.ToDecimal(waitingTimeEntry.PaymentTotal)
                                                     : 0).ToString("0.00"), f2));
                detailstable3.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), f2));
                detailstable3.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, f2));
                PDFDocument.Add(detailstable3);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                // Skip collected and delivered numbers come from the first item only. The row is
                // printed only when at least one of them is present.
                if (ticket.TransactionItems.Count > 0)
                {
                    // Only the first item is read; skip numbers on later items are not shown.
                    skipcolNo = ticket.TransactionItems[0].SkipCollectedNo;
                    skipdelNo = ticket.TransactionItems[0].SkipDeliveredNo;
                }

                if (!String.IsNullOrEmpty(skipcolNo) || !String.IsNullOrEmpty(skipdelNo))
                {
                    PdfPTable skiptable = PDFBase.CreateTable(new float[]{20f, 20f, 20f, 20f}, 4, 0, "none");
                    skiptable.SetWidths(new int[]{20, 20, 20, 20});

                    skiptable.AddCell(new Phrase("Skip Col No: " + skipcolNo, f2));
                    skiptable.AddCell(new Phrase("Skip Del No: " + skipdelNo, f2));
                    // The two empty cells complete the four-column row so it is printed.
                    skiptable.AddCell(new Phrase("", f2));
                    skiptable.AddCell(new Phrase("", f2));
                    PDFDocument.Add(skiptable);
                    PDFDocument.Add(new Paragraph(" "));
                }
                PdfPTable table = PDFBase.CreateTable(new float[]{20f, 20f, 20f, 20f}, 4, 0, "none");
                table.SetWidths(new int[]{20, 20, 20, 20});
                table.AddCell(new Phrase("SIC Code: " + ticket.SicCode, f2));
                // The EWC code comes from the first item, and from the ticket itself when there
                // are no items.
                if(ticket.TransactionItems.Count() > 0)
                {
                    // Count is above zero here, so FirstOrDefault returns the first item.
                    ewc_code = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewc_code = ticket.EwcCode;
                }
                table.AddCell(new Phrase("EWC Code: " + ewc_code, f2));
                // The disposal site takes the last two of the four columns.
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, f2));
                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));
                // Feedback is a plain paragraph in the document flow, not a table cell, so it
                // spans the full text width.
                PDFDocument.Add(new Paragraph("Feedback: " + ticket.DriverNotes, f2));
                PDFDocument.Add(new Paragraph(" "));

                // The declaration is fixed text in a one-column table.
                PdfPTable wasteHierarchyDeclaration = PDFBase.CreateTable(new float[]{100f}, 4, 0, "none");
                wasteHierarchyDeclaration.AddCell(new Phrase(
                        @"‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales) Regulations 2011’",
                        f2));
                PDFDocument.Add(wasteHierarchyDeclaration);

                
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tableAdd = PDFBase.CreateTable(new float[]{50f, 50f}, 4, 0, "none");
                tableAdd.SetWidths(new int[]{50, 50});
                tableAdd.AddCell(new Phrase("Account Address:", TableDataFontBold));
                tableAdd.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                tableAdd.AddCell(
                    new Phrase(
                        String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1,
                            ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4,
                            ticket.AccountAddressPostcode),
                        TableDataFont));
                tableAdd.AddCell(
                    new Phrase(
                        String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName,
                            ticket.AddressLine1,
                            ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode),
                        TableDataFont));
                PDFDocument.Add(tableAdd);


                PDFDocument.Add(new Paragraph(" "));
                // With a single column, vehicle and driver fall on separate rows.
                PdfPTable vehicleTable = PDFBase.CreateTable(new float[]{100f}, 4, 0, "none");
                vehicleTable.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, f2));
                vehicleTable.AddCell(new Paragraph("Driver: " + ticket.Driver, f2));
                PDFDocument.Add(vehicleTable);

                // signitur section for the customer and the driver.
                PDFDocument.Add(new Paragraph(" "));
                PdfPTable tableSign = PDFBase.CreateTable(new float[]{50f, 50f}, 4, 0, "none");
                tableSign.SetWidths(new int[]{50, 50});
                tableSign.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                tableSign.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                if (ticket.FromOtherSignature != null)
                    tableSign.AddCell(
                        iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                else
                    tableSign.AddCell(new Phrase("",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                if (ticket.DriverSignature != null)
                    tableSign.AddCell(
                        iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                else
                    tableSign.AddCell(new Phrase("",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                PDFDocument.Add(tableSign);
                PDFDocument.Add(new Paragraph(" "));
                PdfPTable photosTable = PDFBase.CreateTable(new float[]{50f, 50f}, 4, 0, "none");
                photosTable.SetWidths(new int[]{50, 50});
                photosTable.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                photosTable.AddCell(new Phrase("Photo 2: ", TableDataFontBold));
                if (ticket.Photo1 != null)
                    photosTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                else
                    photosTable.AddCell(new Phrase("",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                if (ticket.Photo2 != null)
                    photosTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                else
                    photosTable.AddCell(new Phrase("",
                        iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                
                // The leading "\r" characters push the registration text below the photos. Colspan
                // 2 makes it span the whole photo table.
                string message = "\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo + "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r" +
                                 "Environmental Permit number: " + Sender.PermitNo +
                                 "   Waste Carriers/Brokers Registration: " + Sender.WasteCarrierNo +
                                 " Issued by the Environmental Agency";
                // Sender is the thread-static value set by GeneratePDF. A null Name, LicenceNo,
                // VatNo, PermitNo or WasteCarrierNo just adds nothing to the concatenated text.
                var cell = new PdfPCell(new Phrase(message,
                    iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)))
                {
                    Colspan = 2,
                    Border = 0,
                    HorizontalAlignment = PdfPCell.ALIGN_CENTER
                };
                photosTable.AddCell(cell);
                PDFDocument.Add(photosTable);

                // This break closes the skip ticket's own page before any weighbridge ticket
                // starts.
                PDFDocument.NewPage();

                // A skip ticket is followed by its weighbridge ticket only when the items'
                // NetValue adds up to more than zero.
                if (ticket.WeighbridgeTicket != null &&
                    ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                {
                    // For example, item NetValues of 0 and 0 sum to 0 and no weighbridge ticket is
                    // printed; 0 and 1.2 sum to 1.2, and it is printed on a new page.
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                // Any failure ends the skip ticket with a page break and the run moves to the next
                // transaction. Steps after the failure, including any weighbridge ticket, are
                // skipped.
                PDFDocument.NewPage();
            }
        }
        /// <summary>
        /// Adds the header table at the top of each ticket in the document flow. Unlike the invoice
        /// page methods, it does not read CurrentRecord.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            // The ticket header is drawn only in Email format. The logo, a 5% spacer and the
            // company block sit in a 70/5/25 split.
            if (PDFBase.PageFormatType == FormatType.Email)
            {
                PdfPTable tableHeader = PDFBase.CreateTable(new float[]{70f, 5f, 25f}, 4, 0, "none");
                tableHeader.SetWidths(new int[]{70, 5, 25});
                PdfPTable logoTable = null;

                if (hi != null)
                {
                    hi.ScaleToFit(160f, 65f);

                    // Wrapping the image in its own borderless, unpadded one-column table keeps it
                    // left aligned inside the first header cell.
                    logoTable = PDFBase.CreateTable(new[] {100f}, 0, 0, "none");
                    logoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    PdfPCell logocellHeader = new PdfPCell(hi);
                    logocellHeader.BorderWidth = 0f;
                    logocellHeader.Padding = 0;
                    logocellHeader.HorizontalAlignment = Element.ALIGN_LEFT;
                    logocellHeader.PaddingBottom = 0;

                    logoTable.AddCell(logocellHeader);

                    tableHeader.AddCell(logoTable);
                }
                else
                {
                    // A blank cell stands in for a missing logo so the three-column row stays
                    // complete.
                    tableHeader.AddCell(" ");
                }

                tableHeader.AddCell(" ");
                // Centring is switched on only after the spacer cell, so only the company block is
                // centred.
                tableHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tableHeader.AddCell(new Phrase("SAMPLE WASTE SERVICES\r\n1 Sample Street\r\nSampletown\r\nSample County\r\nAB1 2CD\r\nVAT Reg No: 000000000", TableDataFontBold));

                PDFDocument.Add(tableHeader);
            }
        }

        /// <summary>
        /// Writes the current record's totals table at a fixed spot in the totals box drawn by
        /// AddBackground. With includeFooterTotals false, nothing is drawn.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            var footerDirectContent = pdfWrite.DirectContent;
            string vatCode = PDFInvoiceBase._reportItems[CurrentRecord].VatCode;
            string vatRate = PDFInvoiceBase._reportItems[CurrentRecord].VatRate.ToString();
            if (includeFooterTotals)
            {
                // This is a two-column table: a 110pt label column and an 80pt amount column. The
                // amounts are right-aligned with two decimals.
                PdfPTable footerTable = PDFBase.CreateTable(new float[2], 0, 0, "black");
                footerTable.SetTotalWidth(new float[]{110f, 80f});

                // The fixed 22pt height makes the three rows run from y=100 down to y=34 once they
                // are written.
                footerTable.DefaultCell.FixedHeight = 22f;
                footerTable.AddCell(new Phrase("Total Net Amount", TableDataFontLarger));
                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // {0:F2} prints two decimals and no group separators, so 1234.5 shows as 1234.50.
                footerTable.AddCell(new Phrase(String.Format("{0:F2}", PDFInvoiceBase._reportItems[CurrentRecord].Nett), TableDataFontLarger));
                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // The rate text loses ".000", so "20.000" becomes "20".
                vatRate = vatRate.Replace(".000", "");
                footerTable.AddCell(new Phrase("Total VAT Amount", TableDataFontLarger));
           
                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                footerTable.AddCell(new Phrase(String.Format("{0:F2}", PDFInvoiceBase._reportItems[CurrentRecord].Vat), TableDataFontLarger));
                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                footerTable.AddCell(new Phrase("Invoice Total", TableDataFontLarger));
                footerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                footerTable.AddCell(new Phrase(String.Format("{0:F2}", PDFInvoiceBase._reportItems[CurrentRecord].Total), TableDataFontLarger));
                // Rows 0..3 write the three total rows at a fixed position inside the totals box,
                // not in the document flow.
                footerTable.WriteSelectedRows(0, 3, 365.0f, 100, footerDirectContent);
            }
        }

        /// <summary>
        /// One 8-cell row. The base divider and collections-per-month cells get the highlight
        /// shade, and the background is reset to white after each so later cells are not shaded.
        /// </summary>
        private void AddProduct(String orderNo, String product, string baseDivider, string binsonsite, string visits, decimal collectionPerMonth,
            decimal unitprice, decimal price, iTextSharp.text.pdf.PdfPTable table)
        {
            Font font = iTextSharp.text.FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // Cells go in column order: orderNo, product, baseDivider, binsonsite, visits,
            // collectionPerMonth, unitprice, price. An eight-column table therefore gets exactly
            // one row per call. Order number and the last six cells are centred; product is left
            // aligned.
            table.AddCell(new iTextSharp.text.Phrase(orderNo, font));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new iTextSharp.text.Phrase(product, font));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new iTextSharp.text.Phrase(baseDivider, font));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.AddCell(new iTextSharp.text.Phrase(binsonsite, font));
            table.AddCell(new iTextSharp.text.Phrase(visits, font));
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            // Whole collection counts drop their decimals, so "4.00" shows as "4".
            table.AddCell(new iTextSharp.text.Phrase(collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth).ToString() : collectionPerMonth.ToString(), font));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // {0:C} uses the current culture's currency symbol and decimal places.
            table.AddCell(new iTextSharp.text.Phrase(String.Format("{0:C}", unitprice), font));
            table.AddCell(new iTextSharp.text.Phrase(String.Format("{0:C}", price), font));
        }



        /// <summary>
        /// Builds one page's product table for Products[from] to Products[to - 1] of the current
        /// record and writes it onto DirectContent, not into the document flow. A new table is made
        /// on each call, so every page repeats the heading row. Nothing here checks the frame
        /// bottom at y=150; only the line budget in GenerateReportData keeps the rows inside it.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            var footerDirectContent = pdfWrite.DirectContent;
            PdfPTable productTable = PDFBase.CreateTable(new float[9], 5, 0, "none");
            // The column widths add up to 550pt. Written at x=25 this reaches x=575, across the
            // frame drawn from 25 to 565 in AddBackground. The top edge, y=544, sits just under
            // the frame's top line at 545.
            productTable.SetTotalWidth(new float[]{50f, 50f, 55f, 40f, 140f, 60f, 50f, 55f, 50f});

            productTable.DefaultCell.FixedHeight = 22f;
            productTable.AddCell(new Phrase("Order No", TableDataFontBold));
            productTable.AddCell(new Phrase("Date", TableDataFontBold));
            productTable.AddCell(new Phrase("Ticket", TableDataFontBold));
            productTable.AddCell(new Phrase("Qty", TableDataFontBold));
            productTable.AddCell(new Phrase("Details", TableDataFontBold));
            productTable.AddCell(new Phrase("Unit Price", TableDataFontBold));
            productTable.AddCell(new Phrase("Net Amount", TableDataFontBold));
            productTable.AddCell(new Phrase("VAT Rate", TableDataFontBold));
            productTable.AddCell(new Phrase("VAT", TableDataFontBold));
            // The fixed 22pt height applies only to the header row. Resetting it to 0 lets data
            // rows grow with wrapped text, and that growth is what the line budget in
            // GenerateReportData estimates.
            productTable.DefaultCell.FixedHeight = 0f;

            var i = 0;
            // Each product becomes two 9-cell rows. The first row holds the values, with the site
            // address under Details. The second row puts the upper-cased product name and waste
            // type under Details, with four empty cells on each side.
            for (i = from; i < to; i++)
            {
                // Products is indexed by position in the record's own order, which is the position
                // range GenerateReportData passes in.
                var product = PDFInvoiceBase._reportItems[CurrentRecord].Products[i];
                productTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                productTable.AddCell(new Phrase(product.OrderNo, PDFBase.TableRowFont));
                // The product date follows the current culture's short date pattern.
                productTable.AddCell(new Phrase(product.Date.ToShortDateString(), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(product.TicketNo, PDFBase.TableRowFont));

                string qty = product.Qty.ToString();
                // Whole quantities lose their decimal part, so "3.000" becomes "3" and "1.00"
                // becomes "1". Values such as "1.50" are left as they are. The three-zero check
                // runs first, so "3.000" is not cut down to "30".
                if (qty.EndsWith(".000"))
                    qty = qty.Substring(0, qty.Length - 4);
                else if (qty.EndsWith(".00"))
                    qty = qty.Substring(0, qty.Length - 3);

                productTable.AddCell(new Phrase(qty, PDFBase.TableRowFont));
                productTable.AddCell(new Phrase("Site Address: " + product.CollectionAddressName, PDFBase.TableRowFont));
                // Money values and the VAT rate get two decimals, so a rate of 20 prints as 20.00.
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.UnitPrice), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.Net), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.VatRate), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.Vat), PDFBase.TableRowFont));

                // AddCell with a string uses DefaultCell, so these blanks take the left alignment
                // set above and no fixed height.
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell(new Phrase(product.ProductName.ToUpper() + " - " + product.WasteType, PDFBase.TableRowFont));
                
               
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
            }
            // The table holds one header row plus two rows per product: the values row, then the
            // name row. The end index (to - from) + i*2 is at least that count, and iTextSharp
            // caps it to the rows that exist. For example, from=0 and to=5 gives 5 + 10 = 15 while
            // the table has 11 rows, so all 11 are written.
            productTable.WriteSelectedRows(0, (to - from) + i*2, 25, 544, footerDirectContent);
        }
        

        /// <summary>
        /// Lays out the same nine columns, heading row and two rows per product as
        /// AddCreditNoteRows, for contract advance invoices; the slice and position rules of that
        /// method apply here unchanged.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte footerDirectContent = pdfWrite.DirectContent;
            PdfPTable productTable = PDFBase.CreateTable(new float[9], 5, 0, "none");
            productTable.SetTotalWidth(new float[]{50f, 50f, 55f, 40f, 140f, 60f, 50f, 55f, 50f});

            productTable.DefaultCell.FixedHeight = 22f;
            productTable.AddCell(new Phrase("Order No", TableDataFontBold));
            productTable.AddCell(new Phrase("Date", TableDataFontBold));
            productTable.AddCell(new Phrase("Ticket", TableDataFontBold));
            productTable.AddCell(new Phrase("Qty", TableDataFontBold));
            productTable.AddCell(new Phrase("Details", TableDataFontBold));
            productTable.AddCell(new Phrase("Unit Price", TableDataFontBold));
            productTable.AddCell(new Phrase("Net Amount", TableDataFontBold));
            productTable.AddCell(new Phrase("VAT Rate", TableDataFontBold));
            productTable.AddCell(new Phrase("VAT", TableDataFontBold));
            productTable.DefaultCell.FixedHeight = 0f;

            var i = 0;
            for (i = from; i < to; i++)
            {
                var product = PDFInvoiceBase._reportItems[CurrentRecord].Products[i];
                productTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                productTable.AddCell(new Phrase(product.OrderNo, PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(product.Date.ToShortDateString(), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(product.TicketNo, PDFBase.TableRowFont));

                // Same trailing-zero trimming as the credit note rows: 2.000 gives 2, and 2.50
                // stays 2.50.
                string qty = product.Qty.ToString();
                if (qty.EndsWith(".000"))
                    qty = qty.Substring(0, qty.Length - 4);
                else if (qty.EndsWith(".00"))
                    qty = qty.Substring(0, qty.Length - 3);

                productTable.AddCell(new Phrase(qty, PDFBase.TableRowFont));
                productTable.AddCell(new Phrase("Site Address: " + product.CollectionAddressName, PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.UnitPrice), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.Net), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.VatRate), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.Vat), PDFBase.TableRowFont));

                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell(new Phrase(product.ProductName.ToUpper() + " - " + product.WasteType, PDFBase.TableRowFont));
                
               
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
            }
            // AddDataRows calls exactly one builder per page, so these fixed-position tables never
            // overlap on a page.
            productTable.WriteSelectedRows(0, (to - from) + i*2, 25, 544, footerDirectContent);
        }
        /// <summary>
        /// Used for arrears records with ItemGroupType 'C'. The rows match the other builders; the
        /// consolidated site name reaches the page through the header message set in
        /// GenerateReportData.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte footerDirectContent = pdfWrite.DirectContent;
            PdfPTable productTable = PDFBase.CreateTable(new float[9], 5, 0, "none");
            productTable.SetTotalWidth(new float[]{50f, 50f, 55f, 40f, 140f, 60f, 50f, 55f, 50f});

            productTable.DefaultCell.FixedHeight = 22f;
            productTable.AddCell(new Phrase("Order No", TableDataFontBold));
            productTable.AddCell(new Phrase("Date", TableDataFontBold));
            productTable.AddCell(new Phrase("Ticket", TableDataFontBold));
            productTable.AddCell(new Phrase("Qty", TableDataFontBold));
            productTable.AddCell(new Phrase("Details", TableDataFontBold));
            productTable.AddCell(new Phrase("Unit Price", TableDataFontBold));
            productTable.AddCell(new Phrase("Net Amount", TableDataFontBold));
            productTable.AddCell(new Phrase("VAT Rate", TableDataFontBold));
            productTable.AddCell(new Phrase("VAT", TableDataFontBold));
            productTable.DefaultCell.FixedHeight = 0f;

            var i = 0;
            for (i = from; i < to; i++)
            {
                var product = PDFInvoiceBase._reportItems[CurrentRecord].Products[i];
                productTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                productTable.AddCell(new Phrase(product.OrderNo, PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(product.Date.ToShortDateString(), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(product.TicketNo, PDFBase.TableRowFont));

                string qty = product.Qty.ToString();
                if (qty.EndsWith(".000"))
                    qty = qty.Substring(0, qty.Length - 4);
                else if (qty.EndsWith(".00"))
                    qty = qty.Substring(0, qty.Length - 3);

                productTable.AddCell(new Phrase(qty, PDFBase.TableRowFont));
                productTable.AddCell(new Phrase("Site Address: " + product.CollectionAddressName, PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.UnitPrice), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.Net), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.VatRate), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.Vat), PDFBase.TableRowFont));

                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell(new Phrase(product.ProductName.ToUpper() + " - " + product.WasteType, PDFBase.TableRowFont));
               
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
            }
            productTable.WriteSelectedRows(0, (to - from) + i*2, 25, 544, footerDirectContent);
        }

        /// <summary>
        /// Used for arrears records of any other group type, with the same columns and rows as the
        /// other builders.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            PdfContentByte footerDirectContent = pdfWrite.DirectContent;
            PdfPTable productTable = PDFBase.CreateTable(new float[9], 5, 0, "none");
            productTable.SetTotalWidth(new float[]{50f, 50f, 55f, 40f, 140f, 60f, 50f, 55f, 50f});

            productTable.DefaultCell.FixedHeight = 22f;
            productTable.AddCell(new Phrase("Order No", TableDataFontBold));
            productTable.AddCell(new Phrase("Date", TableDataFontBold));
            productTable.AddCell(new Phrase("Ticket", TableDataFontBold));
            productTable.AddCell(new Phrase("Qty", TableDataFontBold));
            productTable.AddCell(new Phrase("Details", TableDataFontBold));
            productTable.AddCell(new Phrase("Unit Price", TableDataFontBold));
            productTable.AddCell(new Phrase("Net Amount", TableDataFontBold));
            productTable.AddCell(new Phrase("VAT Rate", TableDataFontBold));
            productTable.AddCell(new Phrase("VAT", TableDataFontBold));

            productTable.DefaultCell.FixedHeight = 0f;

            var i = 0;
            // from and to always come from one page of GenerateReportData's split, so from is
            // below to on every call and at least one product is written.
            for (i = from; i < to; i++)
            {
                var product = PDFInvoiceBase._reportItems[CurrentRecord].Products[i];
                productTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                productTable.AddCell(new Phrase(product.OrderNo, PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(product.Date.ToShortDateString(), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(product.TicketNo, PDFBase.TableRowFont));

                string qty = product.Qty.ToString();
                if (qty.EndsWith(".000"))
                    qty = qty.Substring(0, qty.Length - 4);
                else if (qty.EndsWith(".00"))
                    qty = qty.Substring(0, qty.Length - 3);

                productTable.AddCell(new Phrase(qty, PDFBase.TableRowFont));
                productTable.AddCell(new Phrase("Site Address: " + product.CollectionAddressName, PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.UnitPrice), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.Net), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.VatRate), PDFBase.TableRowFont));
                productTable.AddCell(new Phrase(String.Format("{0:F2}", product.Vat), PDFBase.TableRowFont));

                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell(new Phrase(product.ProductName.ToUpper() + " - " + product.WasteType, PDFBase.TableRowFont));
               
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
                productTable.AddCell("");
            }
            productTable.WriteSelectedRows(0, (to - from) + i*2, 25, 544, footerDirectContent);
        }
    }
}
