/*
 * Renders non-ferrous weighbridge tickets into an A4 PDF held in a MemoryStream, drawing each
 * ticket's fixed page layout at absolute coordinates and flowing its item lines into a table.
 * GeneratePDF stores the tickets, sender and reference captions in fields and statics, opens the
 * document, and GenerateReportData walks the tickets using the thread-static CurrentRecord as the
 * index that AddHeader, AddArrearsRows and AddFooter all read. A ticket with more item lines than
 * MaxItemCount is split across pages, each redrawn with background and header, and the totals are
 * written only on its last page. After each ticket, in Email format, a further page holds its
 * attached images. The stream is then rewound and returned to the caller.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;

using FenbeNia;
using static FenbeNia.Modules.Weighbridge.NonFerrousHelper;
using Zalronia.Reporting.Finance.Invoice;
using System.Linq;

using Image = iTextSharp.text.Image;

namespace Zalronia.Reporting.Modules.Weighbridge.NonFerrous
{
    public class PDFWeighbridgeTicketEmail1 : PDFInvoiceBase
    {
        #region Properties
        /// <summary>
        /// Static per thread, so it is shared only by instances on the same thread; GeneratePDF
        /// overwrites it on each call and the drawing methods read it from there.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        private ExtraSettings extraSettings;
        [ThreadStatic]
        public static int CurrentRecord;
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream; its DirectContent is the
        /// absolute-position canvas every drawing method paints on.
        /// </summary>
        public iTextSharp.text.pdf.PdfWriter pdfWrite;
        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);

        /// <summary>
        /// Header and footer images are loaded once per GeneratePDF run and redrawn by
        /// AddBackground on every page; a null image is simply not drawn.
        /// </summary>
        private Image hi;
        private Image fi;

        /// <summary>
        /// Sizes are relative to PDFBase.TableContentFontSize: one point smaller for table text and
        /// labels, one point larger for the larger variant.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1, BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1, Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.BLACK);
        /// <summary>
        /// AddFooter resets this to 1 each time it writes a ticket's totals.
        /// </summary>
        public int pageNo = 1;
        public bool ShowSurchargeConfWaste = false;

        /// <summary>
        /// GeneratePDF replaces this with the caller's list itself, so later changes to that list
        /// are seen here.
        /// </summary>
        private List<NonFerrousTicket> reportItems = new List<NonFerrousTicket>();
        /// <summary>
        /// Captions for the last three label boxes drawn by AddBackground; the matching values come
        /// from each ticket's Ref1 to Ref3 in AddHeader.
        /// </summary>
        private string Ref1Name = "";
        private string Ref2Name = "";
        private string Ref3Name = "";
        #endregion

        #region Constructor

        /// <summary>
        /// Document's constructor takes margins as left, right, top, bottom, so the arguments are
        /// reordered from this constructor's left, top, right, bottom order.
        /// </summary>
        public PDFWeighbridgeTicketEmail1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The attached event handler's page-start and page-end hooks are empty, so it adds
            // nothing to pages.
            pdfWrite.PageEvent = new itsEvents();
            // Keeps DocumentMemoryStream open after PDFDocument.Close so GeneratePDF can rewind it
            // and hand it back.
            pdfWrite.CloseStream = false;
        }

        /// <summary>
        /// closeWriterOpen goes straight into CloseStream: true makes PDFDocument.Close also close
        /// DocumentMemoryStream, false keeps it readable.
        /// </summary>
        public PDFWeighbridgeTicketEmail1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            pdfWrite.CloseStream = closeWriterOpen;
        }
        #endregion

        #region Helper Functions

        /// <summary>
        /// maxItemCount is the number of item lines drawn on one page before a ticket spills onto
        /// further pages; ref1 to ref3 become the captions beside each ticket's Ref1 to Ref3
        /// values.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<NonFerrousTicket> rItems, CompanyInformation sender, 
            PDFInvoiceBase.ExtraSettings _extraSettings, PDFBase.FormatType format, int maxItemCount, string ref1, string ref2, string ref3)
        {
            PDFBase.ReportTitle = reportTitle;
            this.reportItems = rItems;
            Sender = sender;
            MaxItemCount = maxItemCount;
            Ref1Name = ref1;
            Ref2Name = ref2;
            Ref3Name = ref3;
            // Set to Email here whatever format is passed, so every Email branch in
            // GenerateReportData runs.
            PDFBase.PageFormatType = PDFBase.FormatType.Email;

            extraSettings = _extraSettings;
            // Content can be added only between Open and Close; Close finishes the PDF into
            // DocumentMemoryStream.
            PDFDocument.Open();
            GenerateReportData();
            PDFDocument.Close();

            try
            {
                // Rewinds the stream so the caller reads from the start. This only works if the
                // writer left the stream open, which the first constructor always does and the
                // second controls through CloseStream.
                DocumentMemoryStream.Position = 0;
            }
            catch
            {
            }

            return DocumentMemoryStream;
        }

        private void GenerateReportData()
        {
            BaseColor FontColor = BaseColor.BLACK;

            // Sender must be set before this point, since both image URLs are read from it.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);

            CurrentRecord = 0;
            // Loops until CurrentRecord equals the ticket count, so an empty list draws no ticket
            // pages.
            while (CurrentRecord != reportItems.Count)
            {
                if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                    AddBackground();

                AddHeader();

                int _maxItemCount = MaxItemCount;

                // Example with MaxItemCount 10 and 25 items: chunks cover items 0–9, 10–19 and
                // 20–24, the third sets final, and three pages are drawn. A ticket with exactly 10
                // items takes the single-page branch below.
                if (reportItems[CurrentRecord].Items.Count > _maxItemCount)
                {
                    // Generate multiple pages per ticket

                    int chunk = _maxItemCount;
                    int offset = 0;
                    bool final = false;

                    while (offset < reportItems[CurrentRecord].Items.Count)
                    {
                        int count = offset + chunk;
                        // Clamps the last chunk's end to the item count and marks it final so only
                        // that page gets the totals.
                        if ((offset + chunk) >= reportItems[CurrentRecord].Items.Count)
                        {
                            count = reportItems[CurrentRecord].Items.Count;
                            final = true;
                        }

                        // The first chunk uses the page already started with background and header
                        // above; each later chunk starts a fresh page and redraws both.
                        if (offset > 0)
                        {
                            PDFDocument.NewPage();
                            if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                                AddBackground();
                            AddHeader();
                        }

                        AddDataRows(offset, count);

                        // AddFooter writes the totals only when passed true, so earlier pages of a
                        // split ticket carry no totals.
                        if (final)
                        {
                            AddFooter(true);
                        }
                        else
                        {
                            AddFooter(false);
                        }

                        offset += chunk;
                    }
                }
                else
                {
                    // Fewer items than MaxItemCount, or exactly that many, fit on one page.
                    AddDataRows(0, reportItems[CurrentRecord].Items.Count);

                    // Add ticket addtional info to bottom of page
                    AddFooter(true);

                }

                // Starts the page that holds this ticket's attached images.
                PDFDocument.NewPage();

                if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                {
                    // One-column table at half the page width, with cells centred, so each image
                    // sits on its own row.
                    PdfPTable table = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                    table.WidthPercentage = 50;
                    table.SetWidths(new float[] { 100 });
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    foreach (System.Drawing.Image img in reportItems[CurrentRecord].AssociatedImages)
                    {
                        // Each image is copied into a Bitmap and cloned as 32-bit ARGB before
                        // iText encodes it as GIF; both bitmaps are disposed once the cell has the
                        // image, but img itself is not disposed here.
                        System.Drawing.Bitmap imBitMap = new System.Drawing.Bitmap(img);

                        System.Drawing.Bitmap clone = imBitMap.Clone(new System.Drawing.Rectangle(0, 0, imBitMap.Width, imBitMap.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                        table.AddCell(Image.GetInstance(clone, System.Drawing.Imaging.ImageFormat.Gif));
                        imBitMap.Dispose();
                        clone.Dispose();
                    }
                    PDFDocument.Add(table);
                }

                // Separates this ticket's image page from the next ticket's first page.
                PDFDocument.NewPage();

                CurrentRecord++;
            }
        }

        /// <summary>
        /// Draws the fixed layout shared by every page: company address block, images, label boxes,
        /// address boxes, item grid and signed declaration. Values are filled in later by
        /// AddHeader, AddArrearsRows and AddFooter at matching coordinates.
        /// </summary>
        private void AddBackground()
        {
            var cb = pdfWrite.DirectContent;

            ColumnText ct = new ColumnText(cb);
            // Fixed address text with the sender's VAT number, set in a column from x 20 to 200
            // and y 690 to 800 with 12-point leading.
            Phrase p = new Phrase("P O BOX 100\nSample Works\nSample Road\nEastfield\nExampleton\nZZ1 1ZZ\nVat Reg: " + Sender.VatNo + " \nTelephone: 01632 960000\nFacsimile: 01632 960001", TableDataFontBold);
            ct.SetSimpleColumn(p, 20, 690, 200, 800, 12, Element.ALIGN_LEFT);
            ct.Go();

            if (hi != null)
            {
                // ScaleToFit keeps the aspect ratio, so the header image is shrunk to fit within
                // 240 by 220 points with its lower-left corner at (90, 800).
                hi.SetAbsolutePosition(90, 800);
                hi.ScaleToFit(240, 220);
                cb.AddImage(hi);
            }

            if (fi != null)
            {
                fi.SetAbsolutePosition(220, 750);
                fi.ScaleToFit(110, 90);
                cb.AddImage(fi);
            }

            cb.SaveState(); //Always save state before and after each class that sets any text style have done. It resets Tc, Tw, Tz, TL, Ts, Tf, Tr, Te and Ti.
            cb.SetColorStroke(PDFBase.TableFontColour);
            cb.SetLineWidth(0.3f);
            // Eight 70 by 12 point boxes stepping down by 15 points from y 807 to 702; each holds
            // one label below and lines up with one value AddHeader writes at x 480.
            cb.Rectangle(400, 807, 70, 12);
            cb.Stroke();
            cb.Rectangle(400, 792, 70, 12);
            cb.Stroke();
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
            cb.Rectangle(400, 702, 70, 12);
            cb.Stroke();
            // The two address boxes; AddHeader fills them with the customer and company addresses.
            cb.Rectangle(55, 595, 210, 90);
            cb.Stroke();
            cb.Rectangle(315, 595, 210, 90);
            cb.Stroke();
            cb.RestoreState();

            ct = new ColumnText(cb);
            Phrase p1 = new Phrase("Ticket No.", TableDataFontBold);
            // Each label column starts 4 points inside its box: the Ticket No. box spans y 807 to
            // 819 and its text column y 811 to 821.
            ct.SetSimpleColumn(p1, 404, 811, 470, 821, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            p1 = new Phrase("Date", TableDataFontBold);
            ct.SetSimpleColumn(p1, 404, 796, 470, 806, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            p1 = new Phrase("Vehicle", TableDataFontBold);
            ct.SetSimpleColumn(p1, 404, 781, 470, 791, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            p1 = new Phrase("Payment", TableDataFontBold);
            ct.SetSimpleColumn(p1, 404, 766, 470, 776, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            p1 = new Phrase("Order No", TableDataFontBold);
            ct.SetSimpleColumn(p1, 404, 751, 470, 761, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // The three reference captions come from GeneratePDF and are drawn as given, so an
            // empty caption leaves its box unlabelled.
            p1 = new Phrase(Ref1Name, TableDataFontBold);
            ct.SetSimpleColumn(p1, 404, 736, 470, 746, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            p1 = new Phrase(Ref2Name, TableDataFontBold);
            ct.SetSimpleColumn(p1, 404, 721, 470, 731, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            p1 = new Phrase(Ref3Name, TableDataFontBold);
            ct.SetSimpleColumn(p1, 404, 706, 470, 716, 10, Element.ALIGN_LEFT);
            ct.Go();

            cb.SaveState(); //Always save state before and after each class that sets any text style have done. It resets Tc, Tw, Tz, TL, Ts, Tf, Tr, Te and Ti.
            cb.SetLineWidth(0.3f);
            cb.SetColorStroke(PDFBase.TableFontColour);

            // Outer border of the item grid from (20, 40) to (580, 580), with a line at 555 under
            // the column headings and a line at 160 closing the item area.
            cb.MoveTo(20, 580);
            cb.LineTo(580, 580);
            cb.LineTo(580, 40);
            cb.LineTo(20, 40);
            cb.LineTo(20, 580);

            cb.MoveTo(20, 555);
            cb.LineTo(580, 555);

            cb.MoveTo(20, 160);
            cb.LineTo(580, 160);

            // Vertical dividers at x 340, 420 and 500 run only from 580 down to 160, separating
            // description, weight, price and amount.
            cb.MoveTo(340, 580);
            cb.LineTo(340, 160);


            cb.MoveTo(420, 580);
            cb.LineTo(420, 160);


            cb.MoveTo(500, 580);
            cb.LineTo(500, 160);

            cb.Stroke();
            cb.RestoreState();


            ct = new ColumnText(cb);
            Phrase p2 = new Phrase("Senders:", TableDataFontBold);
            ct.SetSimpleColumn(p2, 60, 650, 300, 685, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase p3 = new Phrase("DELIVER TO:", TableDataFontBold);
            ct.SetSimpleColumn(p3, 324, 650, 540, 685, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // Declaration text set in the bottom-left column from x 30 to 300 and y 30 to 140,
            // beside the totals AddFooter writes at x 420.
            Phrase footNote = new Phrase("Received payment for the metals above,\nof which i am the rightful owner, or on\nbehalf of the owner with his knowledge\n or consent \n\nSIGNED: . . . . . . . . . . . . . .\n\nTax is output tax due to Customs & Excise", TableDataFontBold);
            ct.SetSimpleColumn(footNote, 30, 30, 300, 140, 10, Element.ALIGN_LEFT);

            ct.Go();
        }

        /// <summary>
        /// Fills the two address boxes and the eight header values for the ticket at CurrentRecord;
        /// it must follow AddBackground on each page because it only writes text into the boxes
        /// drawn there.
        /// </summary>
        private void AddHeader()
        {
            var cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);
            List<string> custSenderLines = new List<string>();

            var custSender = reportItems[CurrentRecord].InvoiceAddress;
            if (!string.IsNullOrEmpty(custSender.Name))
                custSenderLines.Add(custSender.Name.ToUpper());

            if (!string.IsNullOrEmpty(custSender.Address1))
                custSenderLines.Add(custSender.Address1);

            if (!string.IsNullOrEmpty(custSender.Address2))
                custSenderLines.Add(custSender.Address2);

            if (!string.IsNullOrEmpty(custSender.Address3))
                custSenderLines.Add(custSender.Address3);

            if (!string.IsNullOrEmpty(custSender.Address4))
                custSenderLines.Add(custSender.Address4);

            if (!string.IsNullOrEmpty(custSender.Address5))
                custSenderLines.Add(custSender.Address5);

            if (!string.IsNullOrEmpty(custSender.Postcode))
                custSenderLines.Add(custSender.Postcode);


            // Empty address fields are skipped above and the name is upper-cased, so the block has
            // no blank lines; "\r" breaks the phrase into lines.
            string senderAddLines = String.Join("\r", custSenderLines.ToArray());

            ct = new ColumnText(cb);

            List<string> ourAddr = new List<string>() { "P O BOX 100",
                                                        "Sample Works",
                                                        "Sample Road",
                                                        "Eastfield",
                                                        "Exampleton",
                                                        "ZZ1 1ZZ"};

            // For a "Sell" ticket the company address goes in the Senders box and the customer's
            // in DELIVER TO; any other payment type swaps them.
            if (reportItems[CurrentRecord].PaymentType == "Sell")
            {
                ct.SetSimpleColumn(new Phrase(string.Join("\r", ourAddr.ToArray()), TableDataFont), 60, 580, 298, 674, 12, Element.ALIGN_LEFT);
                ct.Go();

                ct.SetSimpleColumn(new Phrase(senderAddLines, TableDataFont), 324, 580, 500, 674, 12, Element.ALIGN_LEFT);
                ct.Go();
            }
            else
            {
                ct.SetSimpleColumn(new Phrase(senderAddLines, TableDataFont), 60, 580, 298, 674, 12, Element.ALIGN_LEFT);
                ct.Go();

                ct.SetSimpleColumn(new Phrase(string.Join("\r", ourAddr.ToArray()), TableDataFont), 324, 580, 500, 674, 12, Element.ALIGN_LEFT);
                ct.Go();
            }



            // Values share the label rows' vertical bands but start at x 480, to the right of the
            // 70-point label boxes.
            ct.SetSimpleColumn(new Phrase(reportItems[CurrentRecord].BatchNo, TableDataFont), 480, 811, 600, 821, 10, Element.ALIGN_LEFT);
            ct.Go();

            // Date is fixed to day/month/year order whatever the culture.
            ct.SetSimpleColumn(new Phrase(reportItems[CurrentRecord].Date.ToString("dd/MM/yyyy"), TableDataFont), 480, 796, 600, 806, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct.SetSimpleColumn(new Phrase(reportItems[CurrentRecord].Vehicle, TableDataFont), 480, 781, 600, 791, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct.SetSimpleColumn(new Phrase(reportItems[CurrentRecord].PaymentType, TableDataFont), 480, 766, 600, 776, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct.SetSimpleColumn(new Phrase(reportItems[CurrentRecord].CustomerOrderNo, TableDataFont), 480, 751, 600, 761, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct.SetSimpleColumn(new Phrase(reportItems[CurrentRecord].Ref1, TableDataFont), 480, 736, 600, 746, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct.SetSimpleColumn(new Phrase(reportItems[CurrentRecord].Ref2, TableDataFont), 480, 721, 600, 731, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct.SetSimpleColumn(new Phrase(reportItems[CurrentRecord].Ref3, TableDataFont), 480, 706, 600, 716, 10, Element.ALIGN_LEFT);
            ct.Go();

            return;
        }

        /// <summary>
        /// Draws the item rows from index from up to but not including to by passing the range to
        /// AddArrearsRows.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            var cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);

            AddArrearsRows(from, to);
        }

        /// <summary>
        /// Writes the Goods, VAT and Total box only when includeFooterTotals is true; called with
        /// false it draws nothing.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            var cb = pdfWrite.DirectContent;

            // Get totals here
            var items = reportItems[CurrentRecord];
            string vatCode = items.VatCode;

            string vatRate = string.Format("{0:0.00}", items.VatRate);

            if (includeFooterTotals)
            {
                pageNo = 1;

                // Two-column table, 70 and 40 points wide, placed absolutely with its top-left at
                // (420, 120) below the grid's line at 160; SetTotalWidth supplies the width
                // absolute placement needs.
                var table = PDFBase.CreateTable(new float[2], 3, 0, "black");
                table.SetTotalWidth(new float[] { 70, 40 });
                table.DefaultCell.FixedHeight = 0;

                table.AddCell(new Phrase("Goods", TableDataFontBold));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // {0:C} formats with the current culture's currency symbol and decimals.
                table.AddCell(new Phrase(string.Format("{0:C}", items.Net), TableDataFontBold));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("VAT", TableDataFontBold));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(string.Format("{0:C}", items.Vat), TableDataFontBold));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("Total", TableDataFontBold));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase(string.Format("{0:C}", items.Gross), TableDataFontBold));

                table.WriteSelectedRows(0, 3, 420, 120, cb);

            }
        }

        /// <summary>
        /// Builds a four-column table whose widths sum to 560, so written from x 20 it ends at 580,
        /// the grid's right border. The heading row has a fixed height of 26 and item rows size to
        /// their content.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            // table rows
            var cb = pdfWrite.DirectContent;
            PdfPTable table = PDFBase.CreateTable(new float[4], 3, 0, "none");
            table.SetTotalWidth(new float[] { 310, 90, 80, 80 });
            table.DefaultCell.FixedHeight = 26;

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("DESCRIPTION OF GOODS", TableDataFontBold));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(new Phrase("Weight Kilos", TableDataFontBold));
            table.AddCell(new Phrase("Price Per Tonne", TableDataFontBold));
            table.AddCell(new Phrase("Amount", TableDataFontBold));

            table.DefaultCell.FixedHeight = 0;

            Font dataFont = TableDataFont;


            int i = 0;
            i = from;
            // Draws items in the half-open range from to to-1, so a chunk from 10 to 20 draws ten
            // items.
            for (; i < to; i++)
            {
                var item = reportItems[CurrentRecord].Items[i];

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(item.ProductDescription, dataFont));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // A missing net weight prints only " kg".
                table.AddCell(new Phrase((item.NetWeight.HasValue ? item.NetWeight.Value.ToString() : "") + " kg", dataFont));
                table.AddCell(new Phrase(string.Format("{0:C}", item.PPU), dataFont));
                table.AddCell(new Phrase(string.Format("{0:C}", item.Total), dataFont));
            }
            // Places the table with its top-left at (20, 580), the top of the grid drawn by
            // AddBackground.
            table.WriteSelectedRows(0, (to - from + (i * 2)), 20, 580, cb);
        }
        #endregion
        #region FormatOptions
        /// <summary>
        /// Plain statics, shared by every instance on every thread.
        /// </summary>
        public static bool ShowHeader = true;

        public static bool ShowFooter = true;
        #endregion
        #region itsEvents
        /// <summary>
        /// Page event handler attached by both constructors; its start-page and end-page overrides
        /// add nothing.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            /// <summary>
            /// Writes one line of non-embedded Helvetica (CP1252) text with its baseline starting
            /// at (left, top), wrapped in BeginText and EndText.
            /// </summary>
            void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                // A BaseFont is created on each call.
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }
        }
        #endregion
    }
}
