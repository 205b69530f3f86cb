/*
 * Renders a list of invoice records into one in-memory A4 PDF with iTextSharp, optionally followed
 * by each invoice's ticket pages. GeneratePDF stores the items, sender and settings in static and
 * per-thread fields, opens the document and hands over to GenerateReportData. GenerateReportData
 * walks the records using the per-thread CurrentRecord index, which every drawing helper reads
 * instead of taking a record argument. For each record it draws fixed page artwork and header
 * values on the writer's direct content, splits the product rows over as many pages as needed, and
 * writes the totals only on the last of those pages. Ticket pages are then added through the
 * document flow by builders chosen by event type, and the rewound MemoryStream is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Common = FenbeNia;

namespace Zalronia.Reporting.Finance.Invoice
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using FenbeNia;
    using Common.Transactions;
    using System.Drawing.Imaging;

    /// <summary>
    /// Each instance builds one Document into its own MemoryStream through pdfWrite. The record
    /// index and the sender it draws from are [ThreadStatic] fields, kept per thread rather than
    /// per instance, so two instances used on one thread share them.
    /// </summary>
    public class PDFInvoiceHelper14 : PDFInvoiceBase
    {
        /// <summary>
        /// Set by GeneratePDF and read by GenerateReportData for the header image URL. Being
        /// [ThreadStatic], it has its own value on each thread and is null on any thread that has
        /// not called GeneratePDF.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// Page event handler that both constructors attach to the writer. Both overrides return at
        /// once, so starting or ending a page adds nothing. All page artwork comes from the
        /// explicit AddBackground, AddHeader and AddFooter calls in GenerateReportData.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                return; ;
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                return; ;
            }
        }

        #region Members

        BaseColor _cellShadeColour = new BaseColor(220, 210, 255);

        // Fonts for the ticket tables
        Font TableDataFont = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize - 1, iTextSharp.text.BaseColor.BLACK);
        /// <summary>
        /// Bold version of the ticket data font, one point below the shared table content size; the
        /// ticket builders use it for labels and headings.
        /// </summary>
        Font TableDataFontBold = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize - 1, Font.BOLD, iTextSharp.text.BaseColor.BLACK);
        Font TableDataFontLarger = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 1, iTextSharp.text.BaseColor.BLACK);

        /// <summary>
        /// Layout settings from the caller, held by reference. GenerateReportData changes
        /// AddressPosition and ContractServicesHeaderMessage on this same object while it runs, and
        /// AddMessageBoxes reads the header message from it. After the run, the caller's object
        /// keeps whatever values the last record left in it.
        /// </summary>
        ExtraSettings extraSettings;

        /// <summary>
        /// Index into PDFInvoiceBase._reportItems of the invoice being drawn. GenerateReportData
        /// uses this field itself as its loop variable, so AddHeader, AddFooter, AddDataRows and
        /// the other helpers read the current record from here. Because it is [ThreadStatic], it
        /// starts at 0 on each thread.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;

        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream. Its DirectContent is the canvas
        /// for all absolutely positioned drawing: background, header values, row tables and totals.
        /// PDFDocument.Add is used for flowing content, such as the ticket pages.
        /// </summary>
        public PdfWriter pdfWrite;

        /// <summary>
        /// Header image, loaded once per GeneratePDF call from Sender.ImgHeaderUrl and reused on
        /// every invoice page. When it is null, AddBackground writes the sender name as text
        /// instead.
        /// </summary>
        private iTextSharp.text.Image hi;

        /// <summary>
        /// Class constructor, used to set up the iTextSharp.text.Document and associated PDFWriter.
        /// </summary>
        public PDFInvoiceHelper14(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // A4 page size, portrait display
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            // Creates a new MemoryStream that we'll write the PDF into
            DocumentMemoryStream = new MemoryStream();

            // Links the PDF writer to the MemoryStream & PDF object so any data written to the PDFWriter will output into the MemoryStream
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            //events
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Does the same set-up as the other constructor, including reordering the padding into
        /// Document's left, right, top, bottom margin order. It also lets the caller choose whether
        /// the writer closes DocumentMemoryStream when the document closes.
        /// </summary>
        public PDFInvoiceHelper14(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // A4 page size, portrait display
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            // Creates a new MemoryStream that we'll write the PDF into
            DocumentMemoryStream = new MemoryStream();

            // Links the PDF writer to the MemoryStream & PDF object so any data written to the PDFWriter will output into the MemoryStream
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            //events
            pdfWrite.PageEvent = new itsEvents();

            // The flag goes straight to CloseStream. False keeps the MemoryStream open after
            // PDFDocument.Close, so GeneratePDF can rewind it and the caller can read it; true
            // lets Close close the stream as well.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        #endregion


        #region Writable / Accessable methods

        /// <summary>
        /// Call to actually build the accessable PDF output.
        /// </summary>
        /// <param name="reportTitle">Report Title</param>
        /// <param name="reportItems">Invoices to output</param>
        /// <param name="sender">Sending company information</param>
        /// <param name="_extraSettings">Extra layout settings</param>
        /// <param name="format">Output format</param>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, PDFBase.FormatType format)
        {
            // These are static fields. The sender is kept per thread; the title is shared by
            // every instance.
            PDFBase.ReportTitle = reportTitle;
            // Every helper reads the invoices through this static field together with
            // CurrentRecord, so it must be set before GenerateReportData runs. The list reference
            // is stored as given, so later changes to the caller's list are seen here.
            PDFInvoiceBase._reportItems = reportItems;
            // Must be set before GenerateReportData, which reads Sender.ImgHeaderUrl first; a null
            // sender makes that read throw before any page is drawn.
            Sender = sender;
            // The page format is fixed to Email for this run. As a result, AddBackground draws on
            // every invoice page and AddTicketGenericHeader adds nothing to ticket pages.
            PDFBase.PageFormatType = PDFBase.FormatType.Email;
            extraSettings = _extraSettings;

            // Open must come before any content is drawn and Close after all of it, because Close
            // finishes the PDF structure into the stream. Only after Close are the stream's bytes
            // a complete file.
            PDFDocument.Open();
            GenerateReportData();
            PDFDocument.Close();
            // If the writer closed the MemoryStream during Close (CloseStream left at true),
            // setting Position throws; the empty catch ignores that and the stream is returned
            // anyway. Otherwise the stream is rewound to 0, so a reader starts at the first byte.
            try { DocumentMemoryStream.Position = 0; } catch { }
            return DocumentMemoryStream;
        }

        #endregion





        #region Report Content


        /// <summary>
        /// Holds the reports main Data, populated into the PDFTable
        /// </summary>
        private void GenerateReportData()
        {
            BaseColor colour = BaseColor.BLACK;

            // Loaded once before the loop; AddBackground reuses this same image on every page of
            // every invoice rather than loading it per page.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);

            // Settings changed for a consolidated invoice are put back before each record.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;

            // The loop runs on the per-thread CurrentRecord field itself, so every helper called
            // below sees the current index. An empty list runs no iterations and draws nothing.
            for (CurrentRecord = 0; CurrentRecord != PDFInvoiceBase._reportItems.Count; CurrentRecord++)
            {
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                // The group type is read as a nullable int, so a null group type matches no case.
                // Only group 67 changes the settings, and only for arrears invoices.
                switch ((int?)PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType)
                {
                    case 67:
                        if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                        {
                            // This writes into the shared extraSettings object. The values are
                            // put back at the start of the next record, so they apply only to
                            // this invoice.
                            extraSettings.AddressPosition = PDFBase.AddressPosition.Left;
                            // The record's site name becomes the header message, which
                            // AddMessageBoxes shows in the arrears box. If AddressName is null,
                            // the text simply ends after the label.
                            extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + PDFInvoiceBase._reportItems[CurrentRecord].AddressName;
                        }
                        break;
                }


                // The background is drawn first on each page. Its labels and outlines line up with
                // the values AddHeader, AddDataRows and AddFooter write at matching coordinates.
                if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                {
                    AddBackground();
                }

                AddHeader();
                AddMessageBoxes();

                // A page starts with room for 19 product rows. Each extra box that AddMessageBoxes
                // draws inside the lower part of the table frame takes two rows away. Example: an
                // arrears invoice that is not a credit note and has a run message gets 19 - 2 - 2
                // = 15 rows per page.
                int maxRowsPerPage = 19;
                if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears && !PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
                {
                    maxRowsPerPage -= 2;
                }
                if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    maxRowsPerPage -= 2;
                }

                // When all products fit, one page gets every row plus the totals. A record with
                // zero products still gets the table heading row and the totals.
                if (PDFInvoiceBase._reportItems[CurrentRecord].Products.Count <= maxRowsPerPage)
                {
                    AddDataRows(0, PDFInvoiceBase._reportItems[CurrentRecord].Products.Count);
                    AddFooter(true);
                }
                else
                {
                    // Example with 15 rows per page and 40 products: the loop runs with from = 0,
                    // 15 and 30, giving ranges 0-15, 15-30 and 30-40. Only the third range reaches
                    // the end, so only it sets noMorePages and gets the totals.
                    int rowsPerPage = maxRowsPerPage;
                    int from = 0;
                    bool noMorePages = false;
                    //ensure all rows are added which do not fit on the first page
                    while (from < PDFInvoiceBase._reportItems[CurrentRecord].Products.Count)
                    {
                        int to = from + rowsPerPage;
                        // Clamps the last range to the product count. Reaching the end exactly
                        // also marks the final page: from 15 with 15 rows and 30 products gives to
                        // = 30, and no further page follows.
                        if (from + rowsPerPage >= PDFInvoiceBase._reportItems[CurrentRecord].Products.Count)
                        {
                            to = PDFInvoiceBase._reportItems[CurrentRecord].Products.Count;
                            noMorePages = true;
                        }
                        // The first page already has its background, header and message boxes from
                        // before the split. Each later page repeats them on a fresh page before
                        // drawing its rows.
                        if (from > 0)
                        {
                            PDFDocument.NewPage();
                            if (PDFBase.PageFormatType == PDFBase.FormatType.Email) AddBackground();
                            AddHeader();
                            AddMessageBoxes();
                        }
                        AddDataRows(from, to);
                        // Every page gets the delivery address block, but only the page that holds
                        // the last product row gets the totals table.
                        if (noMorePages)
                        {
                            AddFooter(true);
                        }
                        else
                        {
                            AddFooter(false);
                        }
                        from = from + rowsPerPage;
                    }
                }

                // Ends the invoice's last page, so the next invoice, or this invoice's ticket
                // pages, starts on a fresh page.
                PDFDocument.NewPage();

                // AttachTickets is a static flag on PDFBase that is checked for each record. When
                // it is set, this invoice's ticket pages follow directly after its invoice pages.
                if (PDFBase.AttachTickets)
                {
                    AddTickets();
                }
            }
        }

        #region Header
        /// <summary>
        /// Draws the fixed page artwork for the current record on the direct content. This covers
        /// the header image or name, the sender's fixed details, the document title, the labels for
        /// number, date and account, and the outline boxes that the header, row tables and footer
        /// fill. Coordinates are PDF points measured from the bottom left of the A4 page, which is
        /// about 595 by 842 points.
        /// </summary>
        private void AddBackground()
        {
            PdfContentByte canvas = pdfWrite.DirectContent;

            BaseColor colorLight = new BaseColor(0, 153, 128);
            BaseColor colorDark = new BaseColor(0, 77, 64);

            ColumnText columnText = null;

            // Add image

            if (hi != null)
            {
                // The image is anchored with its lower left corner at (405, 785). It is scaled,
                // keeping its aspect ratio, to fit a 165 by 200 box, so it sits in the top right
                // area of the page.
                hi.SetAbsolutePosition(405, 785);
                hi.ScaleToFit(165, 200);
                canvas.AddImage(hi);
            }

            // Add top text

            if (hi == null)
            {
                // Without a header image, the sender name is written as 20-point text in the top
                // right area instead, in a column from x 359 to 570.
                columnText = new ColumnText(canvas);
                var text = new Phrase("BRIGHTWATER AGGREGATES Ltd.", FontFactory.GetFont(FontFactory.HELVETICA, 20, Font.NORMAL, iTextSharp.text.BaseColor.BLACK));
                columnText.SetSimpleColumn(text, 359, 780, 570, 300, 10, Element.ALIGN_LEFT);
                columnText.Go();
            }

            // The trade line, postal block and registration text below are fixed strings, not
            // taken from Sender, so every invoice shows the same details whatever Sender holds.
            columnText = new ColumnText(canvas);
            var text1 = new Phrase("SAND & GRAVEL SUPPLIERS", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, iTextSharp.text.BaseColor.BLACK));
            columnText.SetSimpleColumn(text1, 400, 760, 570, 300, 10, Element.ALIGN_RIGHT);
            columnText.Go();

            columnText = new ColumnText(canvas);
            var text2 = new Phrase("\rUNIT 2, EXAMPLE LANE" +
                                      "\r\nSAMPLETOWN, EXAMPLESHIRE" +
                                      "\r\nZZ2 2ZZ" +
                                      "\r\nTel: 01000 000000  Fax: 01000 000001", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, iTextSharp.text.BaseColor.BLACK));
            columnText.SetSimpleColumn(text2, 380, 750, 570, 300, 10, Element.ALIGN_RIGHT);
            columnText.Go();

            columnText = new ColumnText(canvas);
            var text3 = new Phrase("VAT REGISTRATION NO. 000 0000 00", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, iTextSharp.text.BaseColor.BLACK));
            columnText.SetSimpleColumn(text3, 380, 690, 570, 300, 10, Element.ALIGN_RIGHT);
            columnText.Go();

            columnText = new ColumnText(canvas);
            // The large title reads differently for credit notes. The same CreditNote flag picks
            // the number label just below.
            string inv = PDFInvoiceBase._reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : "INVOICE";
            var text4 = new Phrase(inv, FontFactory.GetFont(FontFactory.HELVETICA, 20, Font.BOLD, iTextSharp.text.BaseColor.BLACK));
            columnText.SetSimpleColumn(text4, 32, 780, 180, 300, 10, Element.ALIGN_LEFT);
            columnText.Go();

            columnText = new ColumnText(canvas);
            var text5 = new Phrase("\r\rINVOICE NO.", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, iTextSharp.text.BaseColor.BLACK));
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                text5 = new Phrase("\r\rCREDIT NO.", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, iTextSharp.text.BaseColor.BLACK));
            }
            // These labels sit in a column from x 400 to 500, with tops at y 685, 665 and 645.
            // AddHeader writes the matching values from x 500 at the same tops and leading, so
            // each value lands to the right of its label.
            columnText.SetSimpleColumn(text5, 500, 685, 400, 10, 10, Element.ALIGN_LEFT);
            columnText.Go();

            columnText = new ColumnText(canvas);
            text5 = new Phrase("\r\rDATE/TAX POINT", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, iTextSharp.text.BaseColor.BLACK));
            columnText.SetSimpleColumn(text5, 500, 665, 400, 10, 10, Element.ALIGN_LEFT);
            columnText.Go();

            columnText = new ColumnText(canvas);
            text5 = new Phrase("\r\rACCOUNT NO.", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, iTextSharp.text.BaseColor.BLACK));
            columnText.SetSimpleColumn(text5, 500, 645, 400, 10, 10, Element.ALIGN_LEFT);
            columnText.Go();

            // Create black border for the invoice address
            canvas.SaveState();

            // All the outlines below form one path with a 0.3-point black stroke, drawn by the
            // single Stroke call further down. SaveState and RestoreState keep this line width and
            // colour from carrying over into later drawing on the canvas.
            canvas.SetLineWidth(.3f);
            canvas.SetColorStroke(BaseColor.BLACK);
            canvas.MoveTo(30, 615);
            canvas.LineTo(230, 615);
            canvas.LineTo(230, 725);
            canvas.LineTo(30, 725);
            canvas.LineTo(30, 615);

            // Create black border for table
            canvas.MoveTo(20,590);
            // Table frame from x 20 to 575 and y 160 to 590. The row tables are written with their
            // top left at (20, 590), and the line at 570 marks off the heading row.
            canvas.LineTo(575, 590);
            canvas.LineTo(575, 160);
            canvas.LineTo(20, 160);
            canvas.LineTo(20, 590);

            canvas.MoveTo(20, 570);
            canvas.LineTo(575, 570);

            // Create black border for the delivery address
            canvas.MoveTo(30, 145);
            // Delivery address box, from x 30 to 230 and y 35 to 145, which AddFooter fills from
            // the record's delivery address on every page.
            canvas.LineTo(230, 145);
            canvas.LineTo(230, 35);
            canvas.LineTo(30, 35);
            canvas.LineTo(30, 145);

            // Create black border for the totals section
            canvas.MoveTo(375, 145);
            // Totals box, from x 375 to 575 and y 35 to 145. The vertical line at 470 and the
            // horizontal lines below split it into a label column and an amount column.
            canvas.LineTo(575, 145);
            canvas.LineTo(575, 35);
            canvas.LineTo(375, 35);
            canvas.LineTo(375, 145);

            canvas.MoveTo(375, 115);
            // The divider lines at 115, 95, 77 and 57 roughly follow the 20-point rows of the
            // totals table that AddFooter writes from y 135: 135-115, 115-95, 95-75, 75-55 and
            // 55-35.
            canvas.LineTo(575, 115);
            canvas.MoveTo(375, 95);
            canvas.LineTo(575, 95);
            canvas.MoveTo(375, 77);
            canvas.LineTo(575, 77);
            canvas.MoveTo(375, 57);
            canvas.LineTo(575, 57);
            canvas.MoveTo(470, 145);
            canvas.LineTo(470, 35);

            // Nothing in the path is painted until this Stroke. Any MoveTo or LineTo added after
            // it would stay unpainted unless it is stroked again.
            canvas.Stroke();

            canvas.RestoreState();
        }

        /// <summary>
        /// Draws up to two boxes on the direct content, writing downward from y 195, which is
        /// inside the lower part of the table frame; this is why GenerateReportData removes two
        /// rows for each box. Arrears invoices that are not credit notes get a box naming the site
        /// and period. Other invoices get a box only when a header message is set.
        /// </summary>
        private void AddMessageBoxes()
        {
            if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears && !PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                PdfContentByte canvas = pdfWrite.DirectContent;
                // A single-column outer table, 300 points wide, wraps the two-column sub-table in
                // one borderless cell.
                PdfPTable borderTable = PDFBase.CreateTable(new float[1], 5.0F,0,"none");
                borderTable.SetTotalWidth(new float[] { 300 });

                PdfPCell cell = new PdfPCell();
                cell.BorderWidth = 0;

                PdfPTable subTable = PDFBase.CreateTable(new float[2], 3.0F, 0, "none");
                subTable.SetTotalWidth(new float[] { 150, 150 });

                subTable.AddCell(new Phrase("Charges for services to:", uh));
                subTable.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].AddressName, ug));

                subTable.AddCell(new Phrase("For the period from:", uh));
                // The period shows both dates in the current culture's short date form, joined by
                // "to".
                subTable.AddCell(new Phrase(string.Format("{0} to {1}", PDFInvoiceBase._reportItems[CurrentRecord].FromDate.ToShortDateString(), PDFInvoiceBase._reportItems[CurrentRecord].ToDate.ToShortDateString()), ug));

                // When a header message is set, it gets its own row spanning both columns, in bold
                // green. For group 67 arrears records, this is the site text that
                // GenerateReportData set.
                if (!(string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage)))
                {
                    var headerCell = new PdfPCell(
                        new Phrase(extraSettings.ContractServicesHeaderMessage,
                                   FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, iTextSharp.text.BaseColor.GREEN)));
                    headerCell.Colspan = 2;
                    subTable.AddCell(headerCell);
                }


                cell.AddElement(subTable);

                borderTable.AddCell(cell);

                // This box is written with its top at (30, 195). When the run message box below
                // is also present, it is drawn directly above this one.
                borderTable.WriteSelectedRows(0, 3, 30, 195, canvas);
            }
            else if (!(string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage)))
            {
                // Non-arrears invoices and credit notes with a header message get a wider,
                // 400-point single-cell box at the same spot, with the message padded by 5 points.
                PdfContentByte canvas = pdfWrite.DirectContent;
                PdfPTable borderTable = PDFBase.CreateTable(new float[1], 5.0F, 0, "none");
                borderTable.SetTotalWidth(new float[] { 400 });

                if (!(string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage)))
                {
                    var headerCell = new PdfPCell(
                        new Phrase(extraSettings.ContractServicesHeaderMessage, ug));
                    headerCell.Padding = 5;
                    borderTable.AddCell(headerCell);
                }


                borderTable.WriteSelectedRows(0, 3, 30, 195, canvas);
            }

            //display run message for all invoice types
            if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage))
            {
                var canvas = pdfWrite.DirectContent;
                // The run message box is 500 points wide and holds the text in one padded cell.
                // Its height depends on how many lines the message wraps to, which matters for the
                // offset below.
                var borderTable = PDFBase.CreateTable(new float[] { 500 }, 5.0F, 0, "none");
                borderTable.SetTotalWidth(new float[] { 500 });

                var headerCell = new PdfPCell(
                    new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage, ug));
                headerCell.Padding = 5;
                borderTable.AddCell(headerCell);

                // Without the arrears box, the run box takes the top position of 195 itself. With
                // the arrears box, the top is raised by the run box's own height so that its
                // bottom lands on 195; for example, a 24-point-high box is written from 219 down
                // to 195.
                float runMessageTop = 195;
                if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears && !PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
                {
                    runMessageTop += borderTable.TotalHeight;
                }
                borderTable.WriteSelectedRows(0, 3, 30, runMessageTop, canvas);
            }

            // Adds a one-space phrase through the document flow, so the page holds flowing content
            // as well as the drawn boxes. The table and column writes above go only to the direct
            // content.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
        }

        /// <summary>
        /// Writes the record's invoice address into the box that AddBackground outlines, then the
        /// invoice number, date and account number beside their labels. All output goes to the
        /// direct content at fixed positions.
        /// </summary>
        private void AddHeader()
        {
            PdfContentByte canvas = pdfWrite.DirectContent;

            ColumnText columnText = new ColumnText(canvas);

            // Compile Full Address.
            var headerAddress = new List<string>();
            Address adrSelected = PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress;

            if (!string.IsNullOrEmpty(adrSelected.Name))
                headerAddress.Add(adrSelected.Name);

            if (!string.IsNullOrEmpty(adrSelected.Address1))
                headerAddress.Add(adrSelected.Address1);

            if (!string.IsNullOrEmpty(adrSelected.Address2))
                headerAddress.Add(adrSelected.Address2);

            if (!string.IsNullOrEmpty(adrSelected.Address3))
                headerAddress.Add(adrSelected.Address3);

            if (!string.IsNullOrEmpty(adrSelected.Address4))
                headerAddress.Add(adrSelected.Address4);

            if (!string.IsNullOrEmpty(adrSelected.Address5))
                headerAddress.Add(adrSelected.Address5);

            if (!string.IsNullOrEmpty(adrSelected.Postcode))
                headerAddress.Add(adrSelected.Postcode);

            // Example: a name, one street line and a postcode give a three-part string, with each
            // part placed on its own line in the column.
            string headerAddressFull = string.Join("\r", headerAddress.ToArray());

            // Add Address
            columnText = new ColumnText(canvas);
            var address = new Phrase(headerAddressFull, this.TableContentFontLarger);

            // The column spans x 40 to 400 and y 620 to 720 with 13-point leading, so about seven
            // lines fit. ColumnText does not write any text beyond the column's height.
            columnText.SetSimpleColumn(address, 40, 620, 400, 720, 13, Element.ALIGN_LEFT);

            columnText.Go();

            // Add invoice number
            columnText = new ColumnText(canvas);
            // The values use the same tops (685, 665, 645) and leading as the labels in
            // AddBackground, starting at x 500, so they sit beside them. The date below uses a
            // fixed day-month-year pattern, not the culture's short date.
            columnText.SetSimpleColumn(new Phrase("\r\r" + PDFInvoiceBase._reportItems[CurrentRecord].InvoiceId.ToString(), this.TableContentFontLarger), 500, 685, 560, 300, 10, Element.ALIGN_LEFT);
            columnText.Go();

            // Add date of invoice
            columnText = new ColumnText(canvas);
            columnText.SetSimpleColumn(new Phrase("\r\r" + PDFInvoiceBase._reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), this.TableContentFontLarger), 500, 665, 560, 300, 10, Element.ALIGN_LEFT);
            columnText.Go();

            // Add account no
            columnText = new ColumnText(canvas);
            columnText.SetSimpleColumn(new Phrase("\r\r" + PDFInvoiceBase._reportItems[CurrentRecord].AccountNo.ToString(), this.TableContentFontLarger), 500, 645, 560, 300, 10, Element.ALIGN_LEFT);
            columnText.Go();
        }

        #endregion

        #region Data

        /// <summary>
        /// Chooses the row table for the current record. Credit notes always use AddCreditNoteRows,
        /// whatever their invoice type. Otherwise, contract advance and arrears invoices each get
        /// their own layout, with arrears split again on group type 67. An invoice type not listed
        /// draws no row table. from is inclusive and to is exclusive.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                AddCreditNoteRows(from, to);
            }
            else
            {
                PdfContentByte canvas = pdfWrite.DirectContent;
                switch (PDFInvoiceBase._reportItems[CurrentRecord].InvType)
                {
                    case PDFBase.InvoiceType.ContractAdvance:
                        this.AddContractAdvanceRows(from, to);
                        break;
                    case PDFBase.InvoiceType.Arrears:
                        switch ((int?)PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType)
                        {
                            case 67:
                                this.AddConsolidatedArrearsRows(from, to);
                                break;
                            default:
                                this.AddArrearsRows(from, to);
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a nine-column table with a heading row and one row for each product from index
        /// from up to, but not including, to. It then writes the table at the top left of the table
        /// frame. The product column shows only the name.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;

            Font contentFont = ug;

            PdfPTable borderTable = PDFBase.CreateTable(new float[9], 5.0F,0,"black");
            borderTable.SetTotalWidth(new float[] { 60, 45, 125, 75, 60, 50, 50, 40, 70 });
            
            borderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            borderTable.AddCell(new Phrase("DATE", ue));
            borderTable.AddCell(new Phrase("TICKET", ue));
            borderTable.AddCell(new Phrase("PRODUCT", ue));
            borderTable.AddCell(new Phrase("ORDER NO", ue));
            borderTable.AddCell(new Phrase("REG NO", ue));
            borderTable.AddCell(new Phrase("QTY", ue));
            borderTable.AddCell(new Phrase("UNITS", ue));
            borderTable.AddCell(new Phrase("PRICE", ue));
            borderTable.AddCell(new Phrase("TOTAL", ue));

            for (int i = from; i < to; i++)
            {
                PDFInvoiceBase.PDFInvoiceItem.Product rowItem = PDFInvoiceBase._reportItems[CurrentRecord].Products[i];
                borderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                borderTable.AddCell(new Phrase(rowItem.Date.ToShortDateString(), this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.TicketNo, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.ProductName, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.CustomerOrderNo, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.Vehicle, this.TableContentFontLarger));

                // Quantity text that contains .000 is shortened by one digit, so 12.000 becomes
                // 12.00, while 12.500 stays as it is. The price and total columns always use two
                // fixed decimals.
                string qty = rowItem.Qty.ToString();
                if (qty.Contains(".000"))
                {
                    qty = qty.Replace(".000", ".00");
                }
                borderTable.AddCell(new Phrase(qty, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.UnitDesc, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.UnitPrice.ToString("f2"), this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.Net.ToString("f2"), this.TableContentFontLarger));
            }
            // WriteSelectedRows takes an exclusive end row, so to - from + 1 covers the heading
            // row plus every product row; products 15 to 30 give rows 0 to 15, sixteen rows in
            // all. Rows written to the direct content do not break onto a new page, which is why
            // GenerateReportData limits the rows per page.
            borderTable.WriteSelectedRows(0, (to - from + 1), 20, 590, canvas);
        }

        /// <summary>
        /// Uses the same heading and row steps as the credit note table, with different column
        /// widths and the product code placed before the name.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;

            Font contentFont = ug;

            PdfPTable borderTable = PDFBase.CreateTable(new float[9], 5.0F,0,"black");
            borderTable.SetTotalWidth(new float[] { 60, 50, 145, 65, 60, 40, 60, 40, 45 });
            borderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            borderTable.AddCell(new Phrase("DATE", ue));
            borderTable.AddCell(new Phrase("TICKET", ue));
            borderTable.AddCell(new Phrase("PRODUCT", ue));
            borderTable.AddCell(new Phrase("ORDER NO", ue));
            borderTable.AddCell(new Phrase("REG NO", ue));
            borderTable.AddCell(new Phrase("QTY", ue));
            borderTable.AddCell(new Phrase("UNITS", ue));
            borderTable.AddCell(new Phrase("PRICE", ue));
            borderTable.AddCell(new Phrase("TOTAL", ue));

            for (int i = from; i < to; i++)
            {
                PDFInvoiceBase.PDFInvoiceItem.Product rowItem = PDFInvoiceBase._reportItems[CurrentRecord].Products[i];
                borderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                borderTable.AddCell(new Phrase(rowItem.Date.ToShortDateString(), this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.TicketNo, this.TableContentFontLarger));
                // Code and name share one cell, separated by a space; a null code leaves just a
                // leading space before the name.
                borderTable.AddCell(new Phrase(rowItem.ProductCode + " " + rowItem.ProductName, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.CustomerOrderNo, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.Vehicle, this.TableContentFontLarger));
                string qty = rowItem.Qty.ToString();
                if (qty.Contains(".000"))
                {
                    qty = qty.Replace(".000", ".00");
                }
                borderTable.AddCell(new Phrase(qty, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.UnitDesc, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.UnitPrice.ToString("f2"), this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.Net.ToString("f2"), this.TableContentFontLarger));
            }
            borderTable.WriteSelectedRows(0, (to - from + 1), 20, 590, canvas);
        }

        /// <summary>
        /// Used for arrears records of group type 67. Its column widths and cells match the
        /// contract advance table exactly, including the code before the name.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;

            Font contentFont = ug;

            PdfPTable borderTable = PDFBase.CreateTable(new float[9], 5.0F,0,"black");
            borderTable.SetTotalWidth(new float[] { 60, 50, 145, 65, 60, 40, 60, 40, 45 });

            borderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            borderTable.AddCell(new Phrase("DATE", ue));
            borderTable.AddCell(new Phrase("TICKET", ue));
            borderTable.AddCell(new Phrase("PRODUCT", ue));
            borderTable.AddCell(new Phrase("ORDER NO", ue));
            borderTable.AddCell(new Phrase("REG NO", ue));
            borderTable.AddCell(new Phrase("QTY", ue));
            borderTable.AddCell(new Phrase("UNITS", ue));
            borderTable.AddCell(new Phrase("PRICE", ue));
            borderTable.AddCell(new Phrase("TOTAL", ue));

            for (int i = from; i < to; i++)
            {
                PDFInvoiceBase.PDFInvoiceItem.Product rowItem = PDFInvoiceBase._reportItems[CurrentRecord].Products[i];
                borderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                borderTable.AddCell(new Phrase(rowItem.Date.ToShortDateString(), this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.TicketNo, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.ProductCode + " " + rowItem.ProductName, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.CustomerOrderNo, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.Vehicle, this.TableContentFontLarger));
                string qty = rowItem.Qty.ToString();
                if (qty.Contains(".000"))
                {
                    qty = qty.Replace(".000", ".00");
                }
                borderTable.AddCell(new Phrase(qty, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.UnitDesc, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.UnitPrice.ToString("f2"), this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.Net.ToString("f2"), this.TableContentFontLarger));
            }
            borderTable.WriteSelectedRows(0, (to - from + 1), 20, 590, canvas);
        }

        /// <summary>
        /// Arrears layout for every group type other than 67. It shows the product name only, with
        /// a ticket column five points wider than the credit note table's.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;

            Font contentFont = ug;

            PdfPTable borderTable = PDFBase.CreateTable(new float[9], 5.0F,0,"black");
            borderTable.SetTotalWidth(new float[] { 60, 55, 125, 75, 60, 40, 60, 40, 45 });

            borderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            borderTable.AddCell(new Phrase("DATE", ue));
            borderTable.AddCell(new Phrase("TICKET", ue));
            borderTable.AddCell(new Phrase("PRODUCT", ue));
            borderTable.AddCell(new Phrase("ORDER NO", ue));
            borderTable.AddCell(new Phrase("REG NO", ue));
            borderTable.AddCell(new Phrase("QTY", ue));
            borderTable.AddCell(new Phrase("UNITS", ue));
            borderTable.AddCell(new Phrase("PRICE", ue));
            borderTable.AddCell(new Phrase("TOTAL", ue));

            for (int i = from; i < to; i++)
            {
                PDFInvoiceBase.PDFInvoiceItem.Product rowItem = PDFInvoiceBase._reportItems[CurrentRecord].Products[i];
                borderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                borderTable.AddCell(new Phrase(rowItem.Date.ToShortDateString(), this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.TicketNo, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.ProductName, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.CustomerOrderNo, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.Vehicle, this.TableContentFontLarger));
                string qty = rowItem.Qty.ToString();
                if (qty.Contains(".000"))
                {
                    qty = qty.Replace(".000", ".00");
                }
                borderTable.AddCell(new Phrase(qty, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.UnitDesc, this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.UnitPrice.ToString("f2"), this.TableContentFontLarger));
                borderTable.AddCell(new Phrase(rowItem.Net.ToString("f2"), this.TableContentFontLarger));
            }
            // Same row count rule as the other tables: the heading row plus to - from product
            // rows, written from (20, 590).
            borderTable.WriteSelectedRows(0, (to - from + 1), 20, 590, canvas);
        }

        #endregion


        /// <summary>
        /// Passes the current record's ticket details to GenerateTickets. The list must not be
        /// null, because GenerateTickets reads its Count.
        /// </summary>
        private void AddTickets()
        {
            this.GenerateTickets(PDFInvoiceBase._reportItems[CurrentRecord].TicketDetails);
        }

        #region Footer

        /// <summary>
        /// Writes the delivery address into the lower-left box on every invoice page and, when
        /// asked, the totals table into the box at the lower right. GenerateReportData asks for the
        /// totals only on an invoice's last page.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;

            // Compile Full Address.
            var deliveryAddress = new List<string>();
            Address adrSelected = PDFInvoiceBase._reportItems[CurrentRecord].DeliveryAddress;

            if (!string.IsNullOrEmpty(adrSelected.Name))
                deliveryAddress.Add(adrSelected.Name);

            if (!string.IsNullOrEmpty(adrSelected.Address1))
                deliveryAddress.Add(adrSelected.Address1);

            if (!string.IsNullOrEmpty(adrSelected.Address2))
                deliveryAddress.Add(adrSelected.Address2);

            if (!string.IsNullOrEmpty(adrSelected.Address3))
                deliveryAddress.Add(adrSelected.Address3);

            if (!string.IsNullOrEmpty(adrSelected.Address4))
                deliveryAddress.Add(adrSelected.Address4);

            if (!string.IsNullOrEmpty(adrSelected.Address5))
                deliveryAddress.Add(adrSelected.Address5);

            if (!string.IsNullOrEmpty(adrSelected.Postcode))
                deliveryAddress.Add(adrSelected.Postcode);

            string deliveryAddressFull = string.Join("\r", deliveryAddress.ToArray());

            var columnText = new ColumnText(canvas);
            var deliveryAddressText = new Phrase(deliveryAddressFull, TableContentFontLarger);
            // The column spans x 45 to 250 and y 70 to 140 with 13-point leading, so about five
            // lines fit; any further lines are not written.
            columnText.SetSimpleColumn(deliveryAddressText, 45, 70, 250, 140, 13, Element.ALIGN_LEFT);
            columnText.Go();
    

            if (includeFooterTotals)
            {
                // Two columns of 90 and 85 points. Every cell has a fixed height of 20 points,
                // which gives five rows, with two blank rows between goods and VAT.
                var totalsTable = PDFBase.CreateTable(new float[2], 2.0F,0,"black");
                totalsTable.SetTotalWidth(new float[] { 90, 85 });
                totalsTable.DefaultCell.FixedHeight = 20;
                // Alignment is set on DefaultCell before each AddCell because a cell takes the
                // default settings in force when it is added: labels go left and amounts go right.
                totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                totalsTable.AddCell(new Phrase("TOTAL GOODS", this.ue));
                totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                totalsTable.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].Nett.ToString("f2"), TableContentFontLarger));
                totalsTable.AddCell(" ");
                totalsTable.AddCell(" ");
                totalsTable.AddCell(" ");
                totalsTable.AddCell(" ");
                totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // VatRate is printed with its default ToString in the current culture, so 20 gives
                // "VAT @ 20%". The amounts use two fixed decimals.
                totalsTable.AddCell(new Phrase("VAT @ " + PDFInvoiceBase._reportItems[CurrentRecord].VatRate.ToString() + "%", this.ue));
                totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                totalsTable.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].Vat.ToString("f2"), this.TableContentFontLarger));
                totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                totalsTable.AddCell(new Phrase("TOTAL INVOICE", this.ue));
                totalsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                totalsTable.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].Total.ToString("f2"), TableContentFontLarger));
                // All five rows are written with their top left at (390, 135), inside the totals
                // box outlined by AddBackground.
                totalsTable.WriteSelectedRows(0, (5), 390, 135, canvas);
            }
        }

        #endregion



        /// <summary>
        /// Adds each ticket by its event type. Types 3 and 4 go to the skip and material builders,
        /// which start a new page themselves. Type 6 goes to the tonnage builder only when
        /// ExternalSupplier is true, and a new page is added here after it. Other types add no
        /// ticket content. After that, any associated images for the ticket are added.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
            for (int i = 0; i != data.Count; i++)
            {
                switch (data[i].EventTypeId)
                {
                    case 3: this.GenerateSkipTicket(data[i]); break;
                    case 4: this.GenerateMaterialTicket(data[i]); break;
                    // Anything other than an ExternalSupplier value of true adds nothing for this
                    // type.
                    case 6: if (data[i].ExternalSupplier == true) { GenerateTonnageTicket(data[i].WeighbridgeTicket); PDFDocument.NewPage(); } break;
                    default: break;
                }

                // A new table is built for each ticket. It is added to the document, followed by a
                // new page, only when the ticket's image list is not null.
                PdfPTable table = PDFBase.CreateTable(new float[] { 100 }, 10,0,"none");

                if (data[i].AssociatedImages != null)
                {
                    foreach (System.Drawing.Image img in data[i].AssociatedImages)
                    {
                        // Each System.Drawing image becomes one cell of the single-column table,
                        // so images stack one per row; because the table goes through the document
                        // flow, it can run onto further pages.
                        table.AddCell(iTextSharp.text.Image.GetInstance(img, BaseColor.RED));
                    }
                    PDFDocument.Add(table);
                    PDFDocument.NewPage();
                }
            }
        }

        /// <summary>
        /// Adds a weighbridge ticket through the document flow: the generic header, a row with
        /// vehicle, driver, number and date, the two addresses, a nine-column item table and a
        /// signature table. Any exception is caught and discarded, so a failure keeps whatever was
        /// already added and returns. No page break is added here; the callers add it.
        /// </summary>
        private void GenerateTonnageTicket(
            WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {
            try
            {
                this.AddTicketGenericHeader();
                PDFDocument.Add(new Paragraph(" "));

                // Four equal columns filled by exactly four cells, so the single row is complete.
                PdfPTable t1 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4,0,"none");
                t1.SetWidths(new Single[] { 20, 20, 20, 20 });
                t1.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                t1.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                t1.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                t1.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));

                

                PDFDocument.Add(t1);
                PDFDocument.Add(new Paragraph(" "));

                // Headers

                PdfPTable t2 = PDFBase.CreateTable(new float[] { 50,50 }, 4, 0, "none");
                t2.SetWidths(new Single[] { 50, 50});
                t2.AddCell(new Phrase("Account Address:", TableDataFontBold));
                t2.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                // Each address is one cell with fixed, newline-separated slots. A null part
                // becomes an empty line instead of closing up, unlike the invoice addresses in
                // AddHeader and AddFooter.
                t2.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressPostcode), TableDataFont));

                t2.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.DeliveryAddressName, ticket.DeliveryAddressLine1, ticket.DeliveryAddressLine2, ticket.DeliveryAddressLine3, ticket.DeliveryAddressPostcode), TableDataFont));
                PDFDocument.Add(t2);
                PDFDocument.Add(new Paragraph(" "));

                // Item Table

                PdfPTable t4 = PDFBase.CreateTable(new float[] { 20,20,20,20,20,20,20,20,20 }, 4,0,"none");
                t4.SetWidths(new Single[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 });

                Font hfont = TableDataFontBold;
                t4.AddCell(new Paragraph("Product", hfont));
                t4.AddCell(new Paragraph("Unit", hfont));
                t4.AddCell(new Paragraph("Container", hfont));
                t4.AddCell(new Paragraph("Qty", hfont));
                t4.AddCell(new Paragraph("Tare", hfont));
                t4.AddCell(new Paragraph("Gross", hfont));
                t4.AddCell(new Paragraph("Nett", hfont));
                t4.AddCell(new Paragraph("PPU", hfont));
                t4.AddCell(new Paragraph("Nett Total", hfont));


                // Item rows use an 8-point regular font, smaller than the bold headings above
                // them.
                var ifont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

                // Build item table

                foreach (var item in ticket.Items)
                {
                    // Quantity and weights are printed with their default ToString. PPU and Net
                    // are added as given, so their format comes from the ticket data.
                    t4.AddCell(new Paragraph(item.Product, ifont));
                    t4.AddCell(new Paragraph(item.Unit, ifont));
                    t4.AddCell(new Paragraph(item.Container, ifont));
                    t4.AddCell(new Paragraph(item.Qty.ToString(), ifont));
                    t4.AddCell(new Paragraph(item.WeightTare.ToString(), ifont));
                    t4.AddCell(new Paragraph(item.WeightGross.ToString(), ifont));
                    t4.AddCell(new Paragraph(item.WeightNett.ToString(), ifont));
                    t4.AddCell(new Paragraph(item.PPU, ifont));
                    t4.AddCell(new Paragraph(item.Net, ifont));
                }

                PDFDocument.Add(t4);
                PDFDocument.Add(new Paragraph(" "));


                // Signater Table

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable t3 = PDFBase.CreateTable(new float[] { 50,50 }, 4,0,"none");
                t3.SetWidths(new Single[] { 50, 50 });
                t3.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                t3.AddCell(new Phrase("Driver Signature: ", TableDataFont));

                // FixedHeight is set after the two label cells, so only the signature row below is
                // held at 100 points. A cell takes DefaultCell's settings when it is added.
                t3.DefaultCell.FixedHeight = 100.0f;
                if (ticket.OperatorSignature != null)
                {
                    // Signature images are converted with ImageFormat.Gif. A missing signature
                    // gets an empty phrase, so the row still has both cells.
                    t3.AddCell(Image.GetInstance(ticket.OperatorSignature, ImageFormat.Gif));
                }
                else
                {
                    t3.AddCell(new Phrase(string.Empty, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    t3.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    t3.AddCell(new Phrase(string.Empty, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                }
                PDFDocument.Add(t3);
            }
            catch (System.Exception ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Adds a material ticket through the document flow and ends with a new page. Unlike the
        /// skip and tonnage builders, it does not keep an exception: the catch rethrows it, so it
        /// propagates out through GenerateReportData and GeneratePDF.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                this.AddTicketGenericHeader();

                // Headers

                var hfont = TableDataFontBold;
                var ifont = TableDataFont;

                PDFDocument.Add(new Paragraph(" "));
                PdfPTable t1 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4,0,"none");
                t1.SetWidths(new Single[] { 20, 20, 20, 20 });
                t1.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, hfont));
                t1.AddCell(new Phrase("Order No: " + ticket.OrderNo, hfont));
                t1.AddCell(new Phrase("Date: " + ticket.Date, hfont));
                // CashSale is compared with true, so any other value prints No; Cancelled below is
                // handled the same way.
                t1.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale == true ? "Yes" : "No"), hfont));
                t1.SetWidths(new Single[] { 20, 20, 20, 20 });
                // ParkingTicket is text: empty or null prints No. Otherwise it goes through
                // Convert.ToBoolean, which accepts only true or false in any letter case and
                // throws for any other text, ending the ticket through the catch below.
                t1.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) == true ? "Yes" : "No" : "No" ), ifont));
                // The charge is formatted as currency in the current culture, with empty text
                // treated as 0. Text that Convert.ToDecimal cannot parse throws, as with the flag
                // above.
                t1.AddCell(new Phrase("Parking Ticket Charge: " + String.Format("{0:C}",(string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)) ), ifont));
                t1.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled == true ? "Yes" : "No"), ifont));
                t1.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, ifont));
                t1.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, ifont));
                t1.AddCell(new Paragraph("Driver: " + ticket.Driver, ifont));
                // The tip details appear only when there is a tip ticket number that differs from
                // this ticket's number. Otherwise, two blank cells keep the third row complete.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    t1.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, ifont));
                    t1.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, ifont));
                }
                else
                {
                    t1.AddCell(new Paragraph(" ", ifont));
                    t1.AddCell(new Paragraph(" ", ifont));
                }
                // The notes cell fills only one of four columns, so its row is completed, as
                // iTextSharp leaves an incomplete last row out of the table.
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    t1.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, ifont));
                    t1.CompleteRow();
                }
                PDFDocument.Add(t1);
                PDFDocument.Add(new Paragraph(" "));

                // Headers

                PdfPTable t2 = PDFBase.CreateTable(new float[] { 50, 50 }, 4,0,"none");
                t2.SetWidths(new Single[] { 50, 50 });
                t2.AddCell(new Phrase("Account Address:", hfont));
                t2.AddCell(new Phrase("Delivery Address:", hfont));
                // The account cell starts with the account number, and the delivery cell with the
                // address number and then the name. As on the tonnage ticket, empty parts keep
                // their line.
                t2.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), ifont ));
                t2.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), ifont));
                PDFDocument.Add(t2);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));


                // Item Table

                PdfPTable t3 = PDFBase.CreateTable(new float[] { 15, 5, 10, 10, 10, 10 }, 4,0,"none");
                t3.AddCell(new Paragraph("Product", hfont));
                t3.AddCell(new Paragraph("SIC", hfont));
                t3.AddCell(new Paragraph("EWC", hfont));
                t3.AddCell(new Paragraph("Unit", hfont));
                t3.AddCell(new Paragraph("Outlet", hfont));
                t3.AddCell(new Paragraph("Qty", hfont));


                // Build item table

                foreach (var item in (from x in ticket.TransactionItems select x))
                {
                    // One row for each transaction item, in list order, with the quantity printed
                    // by its default ToString.
                    t3.AddCell(new Paragraph(item.Product, ifont));
                    t3.AddCell(new Paragraph(item.SicCode, ifont));
                    t3.AddCell(new Paragraph(item.EwcCode, ifont));
                    t3.AddCell(new Paragraph(item.UnitofSale, ifont));
                    t3.AddCell(new Paragraph(item.Outlet, ifont));
                    t3.AddCell(new Paragraph(item.Quantity.ToString(), ifont));
                }
                PDFDocument.Add(t3);
                PDFDocument.Add(new Paragraph(" "));


                // Signater Table

                PDFDocument.Add(new Paragraph(" "));

                // Two-column signature table. It has the from-customer and driver names over their
                // signatures, then the to-customer and to-employee names over theirs. Each missing
                // image is replaced by an empty cell, so every row stays complete.
                PdfPTable t5 = PDFBase.CreateTable(new float[] { 50, 50 }, 4,0,"none");
                t5.SetWidths(new Single[] { 50, 50 });
                t5.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, ifont));
                t5.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, ifont));
                if (ticket.FromOtherSignature != null)
                {
                    t5.AddCell(Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    t5.AddCell(new Phrase(string.Empty, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    t5.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    t5.AddCell(new Phrase(string.Empty, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                }
                t5.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, ifont));
                t5.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, ifont));
                if (ticket.ToOtherSignature != null)
                {
                    t5.AddCell(Image.GetInstance(ticket.ToOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    t5.AddCell(new Phrase(string.Empty, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                }
                if (ticket.ToEmployeeSigniture != null)
                {
                    t5.AddCell(Image.GetInstance(ticket.ToEmployeeSigniture, ImageFormat.Gif));
                }
                else
                {
                    t5.AddCell(new Phrase(string.Empty, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                }
                PDFDocument.Add(t5);

                // Each material ticket ends its own page, so GenerateTickets adds no page break
                // for it.
                PDFDocument.NewPage();
            }

            catch (System.Exception ex)
            {
                string msg = ex.Message;
                throw ex;
            }
        }

        /// <summary>
        /// Adds a skip ticket through the document flow as a series of small tables, each followed
        /// by a blank paragraph, then starts a new page. When the ticket carries a weighbridge
        /// ticket with a positive net total, that ticket is appended on its own page. An exception
        /// is caught, a new page is started and the method returns, so later tickets are still
        /// added.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        { 
            try
            {
                this.AddTicketGenericHeader();
                string productDescriptionShort = string.Empty;
                string productCode = string.Empty;
                string unitOfSaleDesc = string.Empty;
                // The first item whose trimmed activity type is K supplies the product code,
                // description and unit text. If there is no such item, those stay empty strings.
                TransactionSkipReportHelper.TransactionItemOut product = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (product != null)
                {
                    productCode = product.Product;
                    productDescriptionShort = product.ProductDescription;
                    unitOfSaleDesc = product.UnitofSaleDescription;
                }

                //first set of information at top of page
                PdfPTable t1 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t1.SetWidths(new Single[] { 20, 20, 20, 20 });
                t1.AddCell(new Phrase("Type: " + unitOfSaleDesc, TableDataFontBold));
                t1.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                t1.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                // The empty fourth cell gives the row all four cells.
                t1.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(t1);
                PDFDocument.Add(new Paragraph(" "));

                // Item Table
                Font ifont = TableDataFont;
                PdfPTable t2 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t2.SetWidths(new Single[] { 20, 20, 20, 20 });
                t2.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale == true ? "Yes" : "No"), ifont));
                t2.AddCell(new Phrase("Date: " + ticket.Date, ifont));
                t2.AddCell(new Phrase("Product: (" + productCode + ") " + productDescriptionShort, ifont));
                t2.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, ifont));


                PDFDocument.Add(t2);
                PDFDocument.Add(new Paragraph(" "));
                PdfPTable t15 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t15.SetWidths(new Single[] { 20, 20, 20, 20 });
                t15.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, ifont));
                t15.AddCell(new Phrase("Time Start: " + ticket.TimeStart, ifont));
                t15.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, ifont));
                t15.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, ifont));
                PDFDocument.Add(t15);
                PDFDocument.Add(new Paragraph(" "));

                // Waiting time is detected by an item whose trimmed product text is WAITING TIME.
                // Its PaymentTotal becomes the charge, with two decimals; without such an item,
                // the charge prints 0.00.
                TransactionSkipReportHelper.TransactionItemOut item = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");
                PdfPTable t4 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t4.SetWidths(new Single[] { 20, 20, 20, 20 });
                t4.AddCell(new Phrase("Waiting Time: " + ((item != null) ? "Yes" : "No"), ifont));
                t4.AddCell(new Phrase("Waiting Time Charge: " + ((item != null) ? Convert.ToDecimal(item.PaymentTotal) : 0).ToString("0.00"), ifont));
                t4.AddCell(new Phrase("Waste Type Code/Confirmed:", ifont));
                t4.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, ifont));
                PDFDocument.Add(t4);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable t23 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t23.SetWidths(new Single[] { 20, 20, 20, 20 });
                t23.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) == true ? "Yes" : "No" : "No"), ifont));
                // Unlike the material ticket, this value uses the plain decimal ToString rather
                // than currency format; empty text prints 0.
                t23.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), ifont));
                t23.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled == true ? "Yes" : "No"), ifont));
                t23.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, ifont));
                PDFDocument.Add(t23);
                PDFDocument.Add(new Paragraph(" "));

                string skipCollectedNo = "";
                string skipDeliveredNo = "";
                // Skip numbers come from the first transaction item only. With no items, both stay
                // empty and the row below is left out.
                if (ticket.TransactionItems.Count > 0)
                {
                    skipCollectedNo = ticket.TransactionItems[0].SkipCollectedNo;
                    skipDeliveredNo = ticket.TransactionItems[0].SkipDeliveredNo;
                }
                // The row appears when either number is non-empty; a null number on the other side
                // prints as just its label.
                if (!string.IsNullOrEmpty(skipCollectedNo) ||
                    !string.IsNullOrEmpty(skipDeliveredNo))
                {
                    PdfPTable t235 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    t235.SetWidths(new Single[] { 20, 20, 20, 20 });
                    t235.AddCell(new Phrase("Skip Col No: " + ticket.TransactionItems[0].SkipCollectedNo, ifont));
                    t235.AddCell(new Phrase("Skip Del No: " + ticket.TransactionItems[0].SkipDeliveredNo, ifont));
                    t235.AddCell(new Phrase("", ifont));
                    t235.AddCell(new Phrase("", ifont));
                    PDFDocument.Add(t235);
                    PDFDocument.Add(new Paragraph(" "));
                }

                PdfPTable t3 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t3.SetWidths(new Single[] { 20, 20, 20, 20 });
                // Two rows of four cells: the tallies with two empty cells, then the gross, tare
                // and nett weights with one empty cell.
                t3.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, ifont));
                t3.AddCell(new Phrase("Tally 2: " + ticket.TareTally, ifont));
                t3.AddCell(new Phrase("", ifont));
                t3.AddCell(new Phrase("", ifont));

                t3.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight.ToString(), ifont));
                t3.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight.ToString(), ifont));
                t3.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight.ToString(), ifont));
                t3.AddCell(new Phrase("", ifont));
                PDFDocument.Add(t3);
                PDFDocument.Add(new Paragraph(" "));


                PdfPTable t7 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t7.SetWidths(new Single[] { 20, 20, 20, 20 });
                t7.AddCell(new Phrase("SIC Code: " + ticket.SicCode, ifont));
                string ewcCode = "";
                // The EWC code comes from the first item when there are any items, and from the
                // ticket itself otherwise.
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewcCode = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewcCode = ticket.EwcCode;
                }
                t7.AddCell(new Phrase("EWC Code: " + ewcCode, ifont));
                // From here on, each cell spans two columns, so the disposal site fills the second
                // half of the row and completes it: 1 + 1 + 2 = 4 columns.
                t7.DefaultCell.Colspan = 2;
                t7.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, ifont));
                

                PDFDocument.Add(t7);
                PDFDocument.Add(new Paragraph(" "));


                PdfPTable t10 = PDFBase.CreateTable(new float[] { 100 },4,0,"none");
                // Fixed declaration text placed in a single full-width cell.
                t10.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", ifont));

                PDFDocument.Add(t10);
                PDFDocument.Add(new Paragraph(" "));


                PdfPTable t5 = PDFBase.CreateTable(new float[] { 50, 50 },4,0,"none");
                t5.SetWidths(new Single[] { 50, 50 });
                t5.AddCell(new Phrase("Account Address:", TableDataFontBold));
                t5.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                // Uses the same address layout as the material ticket: account number first, then
                // address number and name, with empty parts keeping their line.
                t5.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), TableDataFont));
                t5.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), TableDataFont));
                PDFDocument.Add(t5);
                PDFDocument.Add(new Paragraph(" "));
                PdfPTable t20 = PDFBase.CreateTable(new float[] { 100 }, 4,0,"none");
                t20.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, ifont));
                t20.AddCell(new Paragraph("Driver: " + ticket.Driver, ifont));
                t20.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + ticket.TipOutletWasteCode, ifont));
                PDFDocument.Add(t20);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable t6 = PDFBase.CreateTable(new float[] { 50, 50 }, 4 ,0,"none");
                t6.SetWidths(new Single[] { 50, 50 });
                t6.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                // The driver column is labelled with ticket.Driver, where the material ticket uses
                // the driver's signed-by name.
                t6.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                if (ticket.FromOtherSignature != null)
                {
                    t6.AddCell(Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    t6.AddCell(new Phrase(string.Empty, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    t6.AddCell(Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    t6.AddCell(new Phrase(string.Empty, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                }
                PDFDocument.Add(t6);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable t8 = PDFBase.CreateTable(new float[] { 50, 50 }, 4,0,"none");
                t8.SetWidths(new Single[] { 50, 50 });
                t8.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                t8.AddCell(new Phrase("Photo 2: ", TableDataFontBold));
                if (ticket.Photo1 != null)
                {
                    // Photos go through the single-argument GetInstance, unlike the signatures,
                    // which are converted as GIF.
                    t8.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    t8.AddCell(new Phrase(string.Empty, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                }
                if (ticket.Photo2 != null)
                {
                    t8.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    t8.AddCell(new Phrase(string.Empty, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                }

                PDFDocument.Add(t8);

                PDFDocument.NewPage();

                // The weighbridge ticket is appended only when it is present and the sum of its
                // items' NetValue is above zero; an empty item list sums to 0 and is skipped.
                if (ticket.WeighbridgeTicket != null &&
                    ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                {
                    this.GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch(Exception ex)
            {
                string msg = ex.Message;
                // A failure part-way keeps the tables added so far and starts a new page, so the
                // next ticket does not share this page.
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Adds a fixed sender block at the top of a ticket only when the page format is not Email.
        /// For Email, which GeneratePDF sets, nothing is added.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
            {
            }
            else
            {
                PDFDocument.Add(new Phrase("BRIGHTWATER AGGREGATES Ltd.\r\n" +
                                                "Unit 1\r\n" +
                                                "Example Road\r\n" +
                                                "Sampletown\r\n" +
                                                "ZZ1 1ZZ\r\n",TableDataFontBold));
            }
        }
    }

    #endregion
}
