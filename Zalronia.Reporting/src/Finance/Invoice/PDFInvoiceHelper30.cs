/*
 * Builds a PDF of invoices with iTextSharp into an in-memory stream, one invoice per report item,
 * optionally followed by the transaction tickets behind each invoice. GeneratePDF stores its
 * inputs in fields and thread-static members, opens the document, lets GenerateReportData render
 * the items and then closes the document and rewinds the stream. For each invoice,
 * GenerateReportData estimates how many table lines the products take and splits them into pages
 * of about 29 lines. On each page it draws the fixed artwork (AddBackground), the header values
 * (AddHeader) and a slice of the product table (AddDataRows), and on the last page it draws the
 * footer totals. Page content is placed at absolute coordinates on the writer's direct content,
 * while tickets flow through the document with Add and NewPage. The helpers find the invoice being
 * drawn through the shared index CurrentRecord, so it may only change between invoices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia;
using iTextSharp.text;
using iTextSharp.text.pdf;
using PDFInvoiceItem = Zalronia.Reporting.Finance.Invoice.PDFInvoiceBase.PDFInvoiceItem;
using static FenbeNia.WeighbridgeHelper;
using FenbeNia.Transactions;
using TransactionItem = FenbeNia.Transactions.TransactionSkipReportHelper.TransactionItemOut;
using Transaction = FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Renders invoices onto A4 pages of one Document whose bytes go to DocumentMemoryStream. A
    /// constructor must create the document and writer before GeneratePDF runs. GeneratePDF opens
    /// and closes that same Document, so one instance yields one PDF.
    /// </summary>
    public class PDFInvoiceHelper30 : PDFInvoiceBase
    {
        #region Private Variables

        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        /// <summary>
        /// Thread-static, so each thread has its own Sender. GeneratePDF sets it, and the sender
        /// block and the ticket headers read it. Two instances working on the same thread share it.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Layout options for the current call. GenerateReportData changes AddressPosition and
        /// ContractServicesHeaderMessage on this field for consolidated arrears invoices and puts
        /// the captured defaults back before each invoice.
        /// </summary>
        private ExtraSettings extraSettings;
        /// <summary>
        /// Thread-static index into _reportItems of the invoice being drawn. GenerateReportData
        /// sets it to 0 and advances it after each invoice, and the drawing helpers read it rather
        /// than taking the item as a parameter.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;

        /// <summary>
        /// Table fonts are sized relative to PDFBase.TableContentFontSize: one point larger for
        /// ticket text, two points larger for header values, totals and the blue sender block.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 1, BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 1, Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontLarger = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 2, BaseColor.BLACK);
        private Font TableDataFontLargerBlue = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 2, new BaseColor(32, 54, 105));
        private Font TableDataFontLargerBold = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 2, Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream. Its DirectContent is the canvas
        /// for all absolutely positioned text, lines and tables in this class.
        /// </summary>
        public PdfWriter pdfWrite;
        /// <summary>
        /// Header image, loaded once per GeneratePDF from Sender.ImgHeaderUrl. AddBackground leaves
        /// it out when it is null.
        /// </summary>
        private Image hi;
        /// <summary>
        /// Starts at 1 and is only ever incremented, once per continuation page, across all
        /// invoices of the document. GenerateReportData uses it to decide whether a continuation
        /// page gets the footer boxes.
        /// </summary>
        private int pageNo = 1;
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// Page event handler attached to the writer by both constructors. Its start-page and
        /// end-page hooks do nothing, so page artwork is drawn explicitly from GenerateReportData
        /// for every page.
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
            /// Writes one line of text at an absolute position, in points from the page's
            /// lower-left corner. It uses standard Helvetica with CP1252 encoding, not embedded.
            /// BeginText and EndText must bracket the text operators.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                cb.SetFontAndSize(bf, fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Builds an A4 document. Document takes its margins as left, right, top, bottom, so the
        /// arguments are passed in that order rather than in the order of this constructor's
        /// parameters.
        /// </summary>
        public PDFInvoiceHelper30(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // The writer has to be registered with GetInstance before PDFDocument.Open so that
            // everything added later is written into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same as the four-argument constructor plus CloseStream. Passing false keeps
        /// DocumentMemoryStream open after PDFDocument.Close, so GeneratePDF can rewind it and
        /// return a readable stream; passing true lets the writer close it.
        /// </summary>
        public PDFInvoiceHelper30(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Renders every reportItem into the PDF and returns the stream positioned at 0. It stores
        /// reportTitle in the static PDFBase.ReportTitle and sender in the thread-static Sender
        /// before anything is drawn, because the helpers read them from there.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, PDFBase.FormatType format)
        {
            PDFBase.ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;

            // PageFormatType is a static on PDFBase. Setting it to Email here makes
            // GenerateReportData draw the background artwork and makes AddTicketGenericHeader
            // print the sender block.
            PDFBase.PageFormatType = PDFBase.FormatType.Email;

            extraSettings = _extraSettings;


            // Content can only be added while the document is open. Close writes the finished PDF
            // into DocumentMemoryStream, so the stream is complete only after this sequence.
            PDFDocument.Open();
            GenerateReportData();
            PDFDocument.Close();
            // If the writer closed the stream on Close, setting Position on the disposed
            // MemoryStream throws. The catch still lets the stream be returned;
            // MemoryStream.ToArray keeps working after the stream is closed.
            try { DocumentMemoryStream.Position = 0; }
            catch
            {
            }
            return DocumentMemoryStream;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Draws every invoice in turn into the open document. Sender, extraSettings and
        /// _reportItems must already be set by GeneratePDF. Each invoice starts on a fresh page,
        /// and its tickets follow it when they are attached.
        /// </summary>
        private void GenerateReportData()
        {
            // Loaded once for the whole document, because every invoice page uses the same sender
            // header image.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);

            CurrentRecord = 0;

            // Read before any invoice can change them, so the restore step uses the caller's
            // values rather than values left over from a previous consolidated invoice.
            var _defaultAddressPosition = extraSettings.AddressPosition;
            var _defaultContractServicesHeaderMessage = extraSettings.ContractServicesHeaderMessage;

            // Renders one invoice per report item. Each one gets a background, header, paged line
            // table, footer totals and, optionally, attached tickets. CurrentRecord is kept per
            // thread and shared by all helper methods, so they read the current invoice through it.
            while (CurrentRecord != _reportItems.Count)
            {
                // Counts the line units of the whole invoice into total1, using 29 as the page
                // size. Each product counts 1, plus 1 more when its "code - name" label differs
                // from the previous product's, which stands for its group's subtotal row. Example:
                // products A, A, B give 2 + 1 + 2 = 5.
                int skiplength = 29;
                int skipcount = 0;
                int tonnagecount = 0;
                int total1 = 0;
                string prevrecname = "";
                // Same order as the table builders use (ProductCode, then TicketNoNumeric), so the
                // counts follow the rows they stand for.
                var arrayItem = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductCode).ThenBy(a => a.TicketNoNumeric).ToArray();

               
                // Splits the count into chunks of about 29 units. A chunk can reach 30 when a
                // group change adds 2 units at 28. With no products the loop never runs and total1
                // stays 0.
                while (skipcount < arrayItem.Count())
                {


                    int templines = 0;

                    while (skiplength > templines)
                    {
                        var recname = $"{arrayItem[skipcount].ProductCode} - {arrayItem[skipcount].ProductName}";

                        
                        templines++;
                        if (recname != prevrecname)
                        {
                            templines++;
                        }

                        prevrecname = recname;

                        skipcount++;
                        // Stops after the last product, so arrayItem is never indexed past its
                        // end.
                        if (skipcount == arrayItem.Count())
                        {
                            break;
                        }
                    }


                    


                    // tonnagecount adds up the chunks, so after the loop total1 equals the unit
                    // count of the whole invoice; the chunking does not change the sum.
                    tonnagecount += templines;

                    total1 = tonnagecount;
                    
                }

                // Consolidated arrears invoices ('C') move the address to the left and set a site
                // header message. The assignment changes the shared extraSettings, which is set
                // back at the start of each invoice, so the message applies only to this one.
                extraSettings.AddressPosition = _defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = _defaultContractServicesHeaderMessage;
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = $"Consolidated Invoice. Site: {_reportItems[CurrentRecord].AddressName}";
                }

                // The argument asks AddBackground for the delivery-address and totals boxes. On
                // the first page they are drawn only when the whole invoice has fewer than 29
                // units. Example: total1 = 5 gives true; total1 = 40 gives false, so the boxes
                // wait for a later page.
                if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                {
                    AddBackground(total1 < skiplength); // need to prevent moving the background down and pushing the add out
                }
                // AddHeader writes its values into the positions labelled by AddBackground, so the
                // two run together for every page of the invoice.
                AddHeader();

                // Splits the products into pages. Here a product's line cost is the length of its
                // "code - name" label divided by 60 characters and rounded up, plus 1 when the
                // group changes.
                int charsPerLine = 60;
                int linesPerPage = 29;

                var products = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductCode)
                    .ThenBy(a => a.TicketNoNumeric)
                    .ToArray();

                // lines indexes products. total and skip are cumulative line units, so each page
                // draws the unit range after skip up to total.
                int lines = 0;
                int total = 0;
                int skip = 0;

                string prevrowname = "";
                while (lines < products.Count())
                {                 
                    int templines2 = 0;

                    // Fills a page until 29 units are reached or the products run out. A page can
                    // go slightly over 29 when its last product adds several units.
                    while (linesPerPage > templines2)
                    {

                        var rowname = $"{products[lines].ProductCode} - {products[lines].ProductName}";

                        // The label always contains " - ", so count is at least 1 and every
                        // product takes at least one line. Example: a 75-character label gives
                        // ceil(75 / 60.0) = 2 lines, and a new group adds 1 more, 3 in all.
                        var count = (int)Math.Ceiling(rowname.Length / (double)charsPerLine);
                        templines2 += count;
                        if (rowname != prevrowname)
                        {
                            templines2++;
                        }
                        prevrowname = rowname;


                        lines++;
                        if (lines == products.Count())
                        {
                            break;
                        }
                    }

                    total += templines2;

                    // Draws the table rows for this page's unit range; skip then moves to total so
                    // the next page carries on where this one stopped. Example with short labels
                    // A, A, B on one page: total = 5, so rows 0–5 are drawn: header, A, A, A
                    // subtotal, B, B subtotal.
                    AddDataRows(skip, total);
                    skip = total;


                    // Totals are written only after the last product has been placed; earlier
                    // pages get no footer values.
                    AddFooter(lines == products.Count());
                    // More products remain. The new page needs its own artwork and header, because
                    // both are drawn on direct content rather than by page events.
                    if (lines < products.Count())
                    {
                        PDFDocument.NewPage();
                        pageNo += 1;
                        if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                            AddBackground(total1 - (linesPerPage * (pageNo - 1)) < linesPerPage); // need to prevent moving the background down and pushing the add out

                        AddHeader();
                    }

                }

                // Ends the invoice's last page, so its tickets or the next invoice begin on a new
                // page.
                PDFDocument.NewPage();


                // PDFBase.AttachTickets is a static switch. When it is set, the invoice's
                // TicketDetails are added before CurrentRecord moves on, because AddTickets reads
                // the current item.
                if (PDFBase.AttachTickets)
                {
                    AddTickets();
                }

                // Advanced only after the tickets, because every helper above reads the current
                // invoice through CurrentRecord.
                CurrentRecord++;
            }
        }

        /// <summary>
        /// Draws the fixed artwork of an invoice page on direct content: header image, sender
        /// block, the labels for invoice number, date, order number and account, and the
        /// invoice-address box. With includeFooterTotalBackground it also draws the
        /// delivery-address box and the three-row totals grid that AddFooter fills. Coordinates are
        /// points from the lower-left corner of the A4 page.
        /// </summary>
        private void AddBackground(bool includeFooterTotalBackground)
        {
            PdfContentByte pcb = pdfWrite.DirectContent;

            if (hi != null)
            {
                // Places the image's lower-left corner at (335, 805). ScaleToFit keeps the aspect
                // ratio inside 250 by 300 points.
                hi.SetAbsolutePosition(335, 805);
                hi.ScaleToFit(250, 300);

                pcb.AddImage(hi);
            }




            ColumnText ct = new ColumnText(pcb);
            // Sender lines are joined with \n, with a blank line before the postcode. Text that
            // does not fit the column from (25, 710) to (250, 835) is not written.
            Phrase p1 = new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n\n{4}\nTel: {5}\nVat: {6}", Sender.Name, Sender.Address1, Sender.Address2, Sender.Address3, Sender.Postcode, Sender.Phone, Sender.VatNo), TableDataFontLargerBlue);
            ct.SetSimpleColumn(p1, 25, 710, 250, 835, 12, Element.ALIGN_CENTER);
            ct.Go();

            ct = new ColumnText(pcb);
            Phrase p2 = new Phrase("Invoice No:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK));
            // Labels sit in the column at x 330–410. AddHeader writes the matching values at x 430
            // in the same 10-point bands: 710–720, 690–700, 670–680 and 650–660.
            ct.SetSimpleColumn(p2, 330, 710, 410, 720, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(pcb);
            Phrase p3 = new Phrase("Invoice Tax/Date:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(p3, 330, 690, 410, 700, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(pcb);
            Phrase p4 = new Phrase("Order No:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(p4, 330, 670, 410, 680, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(pcb);
            Phrase p5 = new Phrase("A/c No.", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(p5, 330, 650, 410, 660, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(pcb);
            Phrase p6 = new Phrase("Invoice Address", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK));
            // Placed just above the address box, whose top edge is at y 725.
            ct.SetSimpleColumn(p6, 25, 730, 100, 740, 10, Element.ALIGN_LEFT);
            ct.Go();

            // SaveState and RestoreState keep the line width and stroke colour changes local to
            // this artwork, so later content is unaffected.
            pcb.SaveState();
            pcb.SetLineWidth(0.3f);
            pcb.SetColorStroke(BaseColor.LIGHT_GRAY);

            // Invoice-address box, 295 by 105 points (x 25–320, y 620–725). AddHeader writes the
            // address inside it at x 40–310, y 630–715.
            pcb.MoveTo(25, 725);
            pcb.LineTo(320, 725);
            pcb.LineTo(320, 620);
            pcb.LineTo(25, 620);
            pcb.LineTo(25, 725);

            pcb.SetColorStroke(PDFBase.TableFontColour); // put back to default


            // Boxes for the values AddFooter writes: the delivery address at x 40–310, y 60–145,
            // and the totals table with its top-left corner at (385, 150).
            if (includeFooterTotalBackground)
            {
                ct = new ColumnText(pcb);
                Phrase p14 = new Phrase("Delivery Address", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK));
                ct.SetSimpleColumn(p14, 25, 160, 100, 170, 10, Element.ALIGN_LEFT);
                ct.Go();



                // Delivery-address box, the same size as the invoice-address box, spanning y
                // 50–155.
                pcb.MoveTo(25, 155);
                pcb.LineTo(320, 155);
                pcb.LineTo(320, 50);
                pcb.LineTo(25, 50);
                pcb.LineTo(25, 155);



                // Totals grid at x 345–570, y 95–155. Horizontal lines at y 115 and 135 split it
                // into three 20-point rows, and the vertical line at x 480 separates labels from
                // values.
                pcb.MoveTo(345, 95);
                pcb.LineTo(345, 155);
                pcb.LineTo(570, 155);
                pcb.LineTo(570, 95);
                pcb.LineTo(345, 95);

                pcb.MoveTo(345, 115);
                pcb.LineTo(570, 115);

                pcb.MoveTo(345, 135);
                pcb.LineTo(570, 135);

                pcb.MoveTo(480, 95);
                pcb.LineTo(480, 155);
            }

            // All the MoveTo/LineTo segments above form one path, painted by this single Stroke.
            // The footer segments are part of it only when they were added.
            pcb.Stroke();
            pcb.RestoreState();
        }

        /// <summary>
        /// Writes the current item's values on the page: the title, invoice address, invoice
        /// number, date, order number and account number, in the places AddBackground labelled. It
        /// runs for every page of an invoice, so continuation pages repeat these values.
        /// </summary>
        private void AddHeader()
        {
            PdfContentByte pcb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(pcb);
            // The title depends only on CreditNote: "CREDIT NOTE" when true, otherwise "INVOICE".
            string invoice = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : "INVOICE";
            Phrase p = new Phrase(invoice, FontFactory.GetFont(FontFactory.HELVETICA, 13, Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(p, 5, 800, 570, 835, 13, Element.ALIGN_CENTER);
            ct.Go();

            var invoiceAddressStringListAccount = new List<string>();

            var x = _reportItems[CurrentRecord].InvoiceAddress;
            // Empty or null address parts are left out, so the remaining lines close up without
            // gaps. Example: only Name, Address1 and Postcode set gives three lines.
            if (!string.IsNullOrEmpty(x.Name))
            {
                invoiceAddressStringListAccount.Add(x.Name);
            }
            if (!string.IsNullOrEmpty(x.Address1))
            {
                invoiceAddressStringListAccount.Add(x.Address1);
            }
            if (!string.IsNullOrEmpty(x.Address2))
            {
                invoiceAddressStringListAccount.Add(x.Address2);
            }
            if (!string.IsNullOrEmpty(x.Address3))
            {
                invoiceAddressStringListAccount.Add(x.Address3);
            }
            if (!string.IsNullOrEmpty(x.Address4))
            {
                invoiceAddressStringListAccount.Add(x.Address4);
            }
            if (!string.IsNullOrEmpty(x.Address5))
            {
                invoiceAddressStringListAccount.Add(x.Address5);
            }
            if (!string.IsNullOrEmpty(x.Postcode))
            {
                invoiceAddressStringListAccount.Add(x.Postcode);
            }



            // At leading 12, the 85-point-high column holds about seven lines, which is as many
            // parts as this list can collect.
            string invoiceAddressAccount = string.Join("\r", invoiceAddressStringListAccount.ToArray());


            ct = new ColumnText(pcb);
            Phrase p1 = new Phrase(invoiceAddressAccount.ToUpper(), TableDataFontLarger);
            ct.SetSimpleColumn(p1, 40, 630, 310, 715, 12, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(pcb);

            Phrase p2 = new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger);
            ct.SetSimpleColumn(p2, 430, 710, 600, 720, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(pcb);

            // Fixed pattern of two-digit day, two-digit month and four-digit year separated by
            // hyphens, whatever the culture's date pattern.
            Phrase p3 = new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFontLarger);
            ct.SetSimpleColumn(p3, 430, 690, 600, 700, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(pcb);

            Phrase p4 = new Phrase(_reportItems[CurrentRecord].OrderNo, TableDataFontLarger);
            ct.SetSimpleColumn(p4, 430, 670, 600, 680, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(pcb);


            // An empty or null AccountNo prints nothing; otherwise the value is upper-cased.
            Phrase p5 = new Phrase(!string.IsNullOrEmpty(_reportItems[CurrentRecord].AccountNo) ? _reportItems[CurrentRecord].AccountNo.ToString().ToUpper() : "", TableDataFontLarger);
            ct.SetSimpleColumn(p5, 430, 650, 600, 660, 10, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// Writes up to three message boxes for the current item at the fixed point (30, 200) on
        /// direct content. They are a credit reason for credit notes, either the contract service
        /// period or the custom header message, and the invoice run message. Afterwards a space is
        /// added to the document flow.
        /// </summary>
        private void AddMessageBoxes()
        {
            if (_reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
            {
                PdfContentByte pcb = pdfWrite.DirectContent;
                PdfPTable messageBody = PDFBase.CreateTable(new float[2], 2, 0, "none");

                // WriteSelectedRows needs an absolute total width, which SetTotalWidth supplies:
                // 100 points for the label and 300 for the reason.
                messageBody.SetTotalWidth(new float[] { 100, 300 });

                messageBody.AddCell(new Phrase("Credit Reason", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                messageBody.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));

                messageBody.WriteSelectedRows(0, 3, 30, 200, pcb);
            }
            // Contract invoices that are not credit notes get the service box. The else branch
            // shows ContractServicesHeaderMessage on its own only when this box is not drawn.
            if (_reportItems[CurrentRecord].InvType == InvoiceType.Contract && !_reportItems[CurrentRecord].CreditNote)
            {
                PdfContentByte pcb = pdfWrite.DirectContent;

                PdfPTable messageBody = PDFBase.CreateTable(new float[1], 5, 0, "none");

                messageBody.SetTotalWidth(new float[] { 300 });

                PdfPCell cell = new PdfPCell();
                cell.BorderWidth = 0f;

                // Inner two-column table nested in one borderless cell of messageBody. Its two
                // rows hold the address name and the FromDate to ToDate period as short dates.
                PdfPTable labelHeader2 = PDFBase.CreateTable(new float[2], 3, 0, "none");
                labelHeader2.SetTotalWidth(new float[] { 150, 150 });

                labelHeader2.AddCell(new Phrase("Charges for services to:", uh));
                labelHeader2.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, ug));
                labelHeader2.AddCell(new Phrase("For the period from:", uh));
                labelHeader2.AddCell(new Phrase(string.Format("{0} to {1}", _reportItems[CurrentRecord].FromDate.ToShortDateString(), _reportItems[CurrentRecord].ToDate.ToShortDateString()), ug));

                // The message can come from the caller or from the consolidated-invoice override
                // in GenerateReportData. Spanning both columns gives it a row of its own.
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPCell customMessage = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.GREEN)));
                    customMessage.Colspan = 2;
                    labelHeader2.AddCell(customMessage);
                }

                cell.AddElement(labelHeader2);
                messageBody.AddCell(cell);

                messageBody.WriteSelectedRows(0, 3, 30, 200, pcb);
            }
            else if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                PdfContentByte pcb = pdfWrite.DirectContent;
                PdfPTable customMessage = PDFBase.CreateTable(new float[1], 5, 0, "none");


                customMessage.SetTotalWidth(new float[] { 400 });

                PdfPCell cell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, ug));
                cell.Padding = 5;
                customMessage.AddCell(cell);
                customMessage.WriteSelectedRows(0, 3, 30, 200, pcb);
            }


            // The invoice run message does not depend on the branches above and is written in its
            // own 275-point-wide box.
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                PdfContentByte pcb = pdfWrite.DirectContent;

                PdfPTable messageBody = PDFBase.CreateTable(new float[] { 275 }, 5, 0, "none");

                messageBody.SetTotalWidth(new float[] { 275 });

                PdfPCell customMessage = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, ug));

                customMessage.Padding = 5;

                messageBody.AddCell(customMessage);
                messageBody.WriteSelectedRows(0, 3, 30, 200, pcb);
            }

            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Draws the rows of the current invoice in the unit range from..to. Every invoice type
        /// uses the arrears layout here.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            AddArrearsRows(from, to);
        }

        /// <summary>
        /// Adds the tickets of the current item, which is read through CurrentRecord.
        /// </summary>
        private void AddTickets()
        {
            GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// Adds one or more pages per transaction, chosen by EventTypeId: 3 goes to
        /// GenerateSkipTicket, 4 to GenerateMaterialTicket, and 6 gets only a weighbridge ticket
        /// when ExternalSupplier is set. Other values add no ticket. Any AssociatedImages then
        /// follow on their own page. An empty list adds nothing.
        /// </summary>
        private void GenerateTickets(List<Transaction> data)
        {
            var x = 0;
            while (x != data.Count)
            {
                if (data[x].EventTypeId == 3)
                {
                    GenerateSkipTicket(data[x]);
                }
                else if (data[x].EventTypeId == 4)
                {
                    GenerateMaterialTicket(data[x]);
                }
                else if (data[x].EventTypeId == 6)
                {
                    //Generate nothing as its a process skip,
                    //If the process skip has external, generate the weighbridge ticket
                    if (data[x].ExternalSupplier)
                    {
                        GenerateTonnageTicket(data[x].WeighbridgeTicket);
                        // Starts a fresh page after the weighbridge ticket, as the other two
                        // ticket methods do themselves. iText ignores NewPage while the current
                        // page is still empty, so back-to-back calls add no blank pages.
                        PDFDocument.NewPage();
                    }
                }

                // Single-column table for the transaction's images, one image per row.
                var template = PDFBase.CreateTable(new float[] { 100 }, 10, 0, "none");

                if (data[x].AssociatedImages != null)
                {
                    foreach (System.Drawing.Image eachImage in data[x].AssociatedImages)
                    {
                        template.AddCell(Image.GetInstance(eachImage, BaseColor.RED));
                    }

                    // The images are added and the page ended only when the list exists; without
                    // images, the page stays as the ticket method left it.
                    PDFDocument.Add(template);
                    PDFDocument.NewPage();
                }
                x = x + 1;
            }
        }
        /// <summary>
        /// Lays out a weighbridge ticket in the document flow: sender block, a
        /// vehicle/driver/ticket/date row, account and delivery addresses, a nine-column item table
        /// and two signature cells. An exception ends the ticket early without reaching the caller,
        /// and content already added stays in the document.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgePdfTicket ticket)
        {
            try
            {
                PDFDocument.Add(new Paragraph(" "));

                AddTicketGenericHeader();

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable t0 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t0.SetWidths(new float[] { 20, 20, 20, 20 });
                t0.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                t0.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                t0.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                t0.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));
                PDFDocument.Add(t0);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable t1 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                t1.SetWidths(new float[] { 50, 50 });
                t1.AddCell(new Phrase($"Account Address:", TableDataFontBold));
                t1.AddCell(new Phrase($"Delivery Address:", TableDataFontBold));
                // Address lines are joined with \n inside one cell. Unlike the invoice header,
                // empty parts still take up their line.
                t1.AddCell(new Phrase($"{ticket.AccountName}\n{ticket.AccountAddressLine1}\n{ticket.AccountAddressLine2}\n{ticket.AccountAddressLine3}\n{ticket.AccountAddressPostcode}", TableDataFont));
                t1.AddCell(new Phrase($"{ticket.DeliveryAddressName}\n{ticket.DeliveryAddressLine1}\n{ticket.DeliveryAddressLine2}\n{ticket.DeliveryAddressLine3}\n{ticket.DeliveryAddressPostcode}", TableDataFont));
                PDFDocument.Add(t1);

                PDFDocument.Add(new Paragraph(" "));

                // Nine header cells, then nine cells per item, so every row is complete; the item
                // cells below must stay in the same column order.
                PdfPTable t3 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 }, 4, 0, "none");
                t3.SetWidths(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 });
                var h3 = TableDataFontBold;
                t3.AddCell(new Paragraph("Product", h3));
                t3.AddCell(new Paragraph("Unit", h3));
                t3.AddCell(new Paragraph("Container", h3));
                t3.AddCell(new Paragraph("Qty", h3));
                t3.AddCell(new Paragraph("Tare", h3));
                t3.AddCell(new Paragraph("Gross", h3));
                t3.AddCell(new Paragraph("Nett", h3));
                t3.AddCell(new Paragraph("PPU", h3));
                t3.AddCell(new Paragraph("Nett Total", h3));
                var f3 = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);
                // Weights are printed with plain ToString, so their format follows the current
                // culture and their number type.
                foreach (var x in ticket.Items)
                {
                    t3.AddCell(new Paragraph(x.Product, f3));
                    t3.AddCell(new Paragraph(x.Unit, f3));
                    t3.AddCell(new Paragraph(x.Container, f3));
                    t3.AddCell(new Paragraph(x.Qty.ToString(), f3));
                    t3.AddCell(new Paragraph(x.WeightTare.ToString(), f3));
                    t3.AddCell(new Paragraph(x.WeightGross.ToString(), f3));
                    t3.AddCell(new Paragraph(x.WeightNett.ToString(), f3));
                    t3.AddCell(new Paragraph(x.PPU, f3));
                    t3.AddCell(new Paragraph(x.Net, f3));
                }
                PDFDocument.Add(t3);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable t11 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                t11.SetWidths(new float[] { 50, 50 });
                t11.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                t11.AddCell(new Phrase("Driver Signature: ", TableDataFont));

                // Set after the two label cells, so only the signature row added next is 100
                // points tall.
                t11.DefaultCell.FixedHeight = 100;
                if (ticket.OperatorSignature != null)
                {
                    t11.AddCell(Image.GetInstance(ticket.OperatorSignature, BaseColor.RED));
                }
                else
                {
                    // An empty cell stands in for a missing signature so the two-column row is
                    // still complete; PdfPTable does not render an incomplete row.
                    t11.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    t11.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                }
                else
                {
                    t11.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(t11);

            }
            catch (Exception e)
            {
                string rr = e.Message;
            }


        }
        /// <summary>
        /// Lays out a material ticket: header row, status rows, the optional tip ticket and notes,
        /// both addresses, a product line table and four signature cells, then starts a new page.
        /// Unlike the other two ticket methods, it passes an exception on to the caller after
        /// reading its message, so generation stops.
        /// </summary>
        private void GenerateMaterialTicket(Transaction ticket)
        {
            try
            {

                PDFDocument.Add(new Paragraph(" "));

                AddTicketGenericHeader();
                var f3 = TableDataFont;
                var h3 = TableDataFontBold;
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable topPage = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                topPage.SetWidths(new float[] { 20, 20, 20, 20 });

                topPage.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, h3));
                topPage.AddCell(new Phrase("Order No: " + ticket.OrderNo, h3));
                topPage.AddCell(new Phrase("Date: " + ticket.Date, h3));
                topPage.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), h3));

                topPage.SetWidths(new float[] { 20, 20, 20, 20 });
                // ParkingTicket is text. Empty or null prints No; otherwise Convert.ToBoolean
                // parses it ("True" or "False", any case), and any other text throws
                // FormatException, which reaches the catch below.
                topPage.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), f3));
                // An empty value prints a zero charge. Otherwise the text is parsed with
                // Convert.ToDecimal and shown with {0:C}, the current culture's currency format.
                topPage.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", (!string.IsNullOrEmpty(ticket.ParkingTicketValue) ? Convert.ToDecimal(ticket.ParkingTicketValue) : 0)), f3));
                topPage.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), f3));
                topPage.AddCell(new Phrase("Cancelled Reason: " + (ticket.CancelledReason), f3));
                topPage.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, f3));
                topPage.AddCell(new Paragraph("Driver: " + ticket.Driver, f3));

                //Show tip ticket stuff.. but only if its a shifted ticket
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    topPage.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, f3));
                    topPage.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, f3));
                }
                else
                {
                    // Two blank cells complete the third row of four, so the notes cell that
                    // follows starts a new row.
                    topPage.AddCell(new Paragraph(" ", f3));
                    topPage.AddCell(new Paragraph(" ", f3));
                }
                // The notes cell spans all four columns, so it forms a complete row of its own.
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    topPage.DefaultCell.Colspan = 4;
                    topPage.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, f3));
                }
                PDFDocument.Add(topPage);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable addressTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                addressTable.SetWidths(new float[] { 50, 50 });
                addressTable.AddCell(new Phrase($"Account Address:", h3));
                addressTable.AddCell(new Phrase($"Delivery Address:", h3));
                // The account cell starts with AccountNo and the delivery cell with AddressNo,
                // followed by each address's lines and postcode.
                addressTable.AddCell(new Phrase($"{ticket.AccountNo}\n{ticket.AccountAddressLine1}\n{ticket.AccountAddressLine2}\n{ticket.AccountAddressLine3}\n{ticket.AccountAddressLine4}\n{ticket.AccountAddressPostcode}", f3));
                addressTable.AddCell(new Phrase($"{ticket.AddressNo}\n{ticket.AddressName}\n{ticket.AddressLine1}\n{ticket.AddressLine2}\n{ticket.AddressLine3}\n{ticket.AddressLine4}\n{ticket.AddressPostcode}", f3));
                PDFDocument.Add(addressTable);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                // Six columns: six header cells, then six cells per transaction item.
                PdfPTable productsTable = PDFBase.CreateTable(new float[] { 15, 5, 10, 10, 10, 10 }, 4, 0, "none");

                productsTable.AddCell(new Paragraph("Product", h3));
                productsTable.AddCell(new Paragraph("SIC", h3));
                productsTable.AddCell(new Paragraph("EWC", h3));
                productsTable.AddCell(new Paragraph("Unit", h3));
                productsTable.AddCell(new Paragraph("Outlet", h3));
                productsTable.AddCell(new Paragraph("Qty", h3));

                // Select(x => x) returns the items unchanged, in their list order.
                foreach (var x in ticket.TransactionItems.Select(x => x))
                {

                    productsTable.AddCell(new Paragraph(x.Product, f3));
                    productsTable.AddCell(new Paragraph(x.SicCode, f3));
                    productsTable.AddCell(new Paragraph(x.EwcCode, f3));
                    productsTable.AddCell(new Paragraph(x.UnitofSaleDescription, f3));
                    productsTable.AddCell(new Paragraph(x.Outlet, f3));
                    productsTable.AddCell(new Paragraph(x.Quantity.ToString(), f3));
                }

                PDFDocument.Add(productsTable);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable t11 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                t11.SetWidths(new float[] { 50, 50 });
                // Two pairs of a label row and an image row: the "From" signatures first, then the
                // "To" signatures.
                t11.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, f3));
                t11.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, f3));


                if (ticket.FromOtherSignature != null)
                {
                    t11.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.RED));
                }
                else
                {
                    t11.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    t11.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                }
                else
                {
                    t11.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                t11.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, f3));
                t11.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, f3));

                if (ticket.ToOtherSignature != null)
                {
                    t11.AddCell(Image.GetInstance(ticket.ToOtherSignature, BaseColor.RED));
                }
                else
                {
                    t11.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.ToEmployeeSigniture != null)
                {
                    t11.AddCell(Image.GetInstance(ticket.ToEmployeeSigniture, BaseColor.RED));
                }
                else
                {
                    t11.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(t11);

                PDFDocument.NewPage();
            }
            catch (Exception e)
            {
                string rr = e.Message;
                // The exception goes back to the caller, so GenerateTickets and GeneratePDF stop
                // at this ticket.
                throw e;
            }
        }
        /// <summary>
        /// Lays out a skip ticket from a transaction and its items, then starts a new page. When
        /// the attached weighbridge ticket has a positive net total, that ticket is added too. On
        /// an exception the rest of the ticket is skipped, a new page is started and the caller
        /// goes on with the next transaction.
        /// </summary>
        private void GenerateSkipTicket(Transaction ticket)
        {
            try
            {
                PDFDocument.Add(new Paragraph(" "));

                AddTicketGenericHeader();

                string productName = "";
                string productCode = "";
                string unit = "";
                // The first item whose trimmed ActivityType is "K" supplies the product code, the
                // description and the unit shown as Type. Without such an item, those fields print
                // empty.
                var item = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (item != null)
                {
                    productCode = item.Product;
                    productName = item.ProductDescription;
                    unit = item.UnitofSaleDescription;
                }
                // The fourth cell is empty only so that the row of four is complete.
                PdfPTable t0 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                t0.SetWidths(new float[] { 20, 20, 20, 20 });
                t0.AddCell(new Phrase("Type: " + unit, TableDataFontBold));
                t0.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                t0.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                t0.AddCell(new Phrase("", TableDataFontBold));
                PDFDocument.Add(t0);

                PDFDocument.Add(new Paragraph(" "));

                var f3 = TableDataFont;

                PdfPTable l0 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                l0.SetWidths(new float[] { 20, 20, 20, 20 });
                l0.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), f3));
                l0.AddCell(new Phrase("Date: " + ticket.Date, f3));
                l0.AddCell(new Phrase("Product: (" + productCode + ") " + productName, f3));
                l0.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, f3));
                PDFDocument.Add(l0);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable l1 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                l1.SetWidths(new float[] { 20, 20, 20, 20 });
                l1.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, f3));
                l1.AddCell(new Phrase("Time Start: " + ticket.TimeStart, f3));
                l1.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, f3));
                l1.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, f3));
                PDFDocument.Add(l1);

                PDFDocument.Add(new Paragraph(" "));

                // An item whose trimmed Product is "WAITING TIME" marks waiting time. Its
                // PaymentTotal, parsed by Convert.ToDecimal, is printed with two decimals.
                // Example: 12.5 prints 12.50, and no such item prints 0.00.
                var waitingTimeItem = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");

                PdfPTable l2 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                l2.SetWidths(new float[] { 20, 20, 20, 20 });
                l2.AddCell(new Phrase("Waiting Time: " + (waitingTimeItem != null ? "Yes" : "No"), f3));
                l2.AddCell(new Phrase("Waiting Time Charge: " + (waitingTimeItem == null ? 0 : Convert.ToDecimal(waitingTimeItem.PaymentTotal)).ToString("0.00"), f3));
                l2.AddCell(new Phrase("Waste Type Code/Confirmed:", f3));
                l2.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, f3));
                PDFDocument.Add(l2);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable l3 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                l3.SetWidths(new float[] { 20, 20, 20, 20 });

                l3.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), f3));
                // Unlike the material ticket, the parking value is printed with plain ToString,
                // without a currency symbol.
                l3.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), f3));
                l3.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), f3));
                l3.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, f3));
                PDFDocument.Add(l3);

                PDFDocument.Add(new Paragraph(" "));

                // Skip numbers are read from the first item only. With no items both stay empty,
                // and the row is left out.
                var skipcollno = "";
                var skipdelvno = "";
                if (ticket.TransactionItems.Count > 0)
                {
                    skipcollno = ticket.TransactionItems[0].SkipCollectedNo;
                    skipdelvno = ticket.TransactionItems[0].SkipDeliveredNo;
                }

                if (!string.IsNullOrEmpty(skipcollno) || !string.IsNullOrEmpty(skipdelvno))
                {

                    PdfPTable t02 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    t02.SetWidths(new float[] { 20, 20, 20, 20 });
                    t02.AddCell(new Phrase("Skip Col No: " + skipcollno, f3));
                    t02.AddCell(new Phrase("Skip Del No: " + skipdelvno, f3));
                    t02.AddCell(new Phrase("", f3));
                    t02.AddCell(new Phrase("", f3));
                    PDFDocument.Add(t02);

                    PDFDocument.Add(new Paragraph(" "));
                }

                // Eight cells make two full rows: the two tally values and two blanks, then gross,
                // tare, nett and a blank.
                PdfPTable l2x = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                l2x.SetWidths(new float[] { 20, 20, 20, 20 });
                l2x.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, f3));
                l2x.AddCell(new Phrase("Tally 2: " + ticket.TareTally, f3));
                l2x.AddCell(new Phrase("", f3));
                l2x.AddCell(new Phrase("", f3));
                l2x.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight.ToString(), f3));
                l2x.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight.ToString(), f3));
                l2x.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight.ToString(), f3));
                l2x.AddCell(new Phrase("", f3));
                PDFDocument.Add(l2x);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable l5 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                l5.SetWidths(new float[] { 20, 20, 20, 20 });
                l5.AddCell(new Phrase("SIC Code: " + ticket.SicCode, f3));

                var ewccode = "";
                // The EWC code comes from the first item whenever there is one, even if that code
                // is empty, and from the ticket only when there are no items.
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewccode = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewccode = ticket.EwcCode;
                }
                l5.AddCell(new Phrase("EWC Code: " + ewccode, f3));
                // From here on each cell spans two columns, so SIC (1), EWC (1) and the disposal
                // site (2) fill the row of four.
                l5.DefaultCell.Colspan = 2;
                l5.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, f3));
                PDFDocument.Add(l5);

                PDFDocument.Add(new Paragraph(" "));

                // Single-column table, so each AddCell below becomes its own row.
                PdfPTable l6 = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                l6.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", f3));
                PDFDocument.Add(l6);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable addressTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                addressTable.SetWidths(new float[] { 50, 50 });
                addressTable.AddCell(new Phrase($"Account Address:", TableDataFontBold));
                addressTable.AddCell(new Phrase($"Delivery Address:", TableDataFontBold));
                addressTable.AddCell(new Phrase($"{ticket.AccountNo}\n{ticket.AccountAddressLine1}\n{ticket.AccountAddressLine2}\n{ticket.AccountAddressLine3}\n{ticket.AccountAddressLine4}\n{ticket.AccountAddressPostcode}", TableDataFont));
                addressTable.AddCell(new Phrase($"{ticket.AddressNo}\n{ticket.AddressName}\n{ticket.AddressLine1}\n{ticket.AddressLine2}\n{ticket.AddressLine3}\n{ticket.AddressLine4}\n{ticket.AddressPostcode}", TableDataFont));
                PDFDocument.Add(addressTable);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable l8 = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                l8.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, f3));
                l8.AddCell(new Paragraph("Driver: " + ticket.Driver, f3));
                l8.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: "+ ticket.TipOutletWasteCode, f3));
                PDFDocument.Add(l8);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable l11 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                l11.SetWidths(new float[] { 50, 50 });
                l11.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                // The driver's name comes from ticket.Driver rather than from a signed-by field.
                l11.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                if (ticket.FromOtherSignature != null)
                {
                    l11.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.RED));
                }
                else
                {
                    l11.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    l11.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                }
                else
                {
                    l11.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(l11);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable l22 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                l22.SetWidths(new float[] { 50, 50 });
                l22.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                l22.AddCell(new Phrase("Photo 2: ", TableDataFontBold));


                if (ticket.Photo1 != null)
                {
                    l22.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    // An empty cell stands in for a missing photo, keeping the two-column row
                    // complete.
                    l22.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.Photo2 != null)
                {
                    l22.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    l22.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(l22);
                // Ends the skip ticket's page, so any weighbridge ticket starts on a page of its
                // own.
                PDFDocument.NewPage();
                // Drawn only when a weighbridge ticket exists and the NetValue of its items sums
                // to more than zero. Example: items with NetValue 0 and 0 skip it; 1.2 and 0 draws
                // it.
                if ((ticket.WeighbridgeTicket != null) && ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                {
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception err)
            {
                string rr = err.Message;
                // Starts a new page after a failure so the next ticket does not share the partly
                // drawn page.
                PDFDocument.NewPage();
            }
        }
        /// <summary>
        /// Adds the sender's name, three address lines and postcode as a bold block in the flow,
        /// unless PageFormatType is Letter.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            if (PDFBase.PageFormatType != PDFBase.FormatType.Letter)
            {
                PDFDocument.Add(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", Sender.Name, Sender.Address1, Sender.Address2, Sender.Address3, Sender.Postcode), TableDataFontBold));
            }
        }

        /// <summary>
        /// On an invoice's last page, writes the delivery address into the box AddBackground drew
        /// and a three-row totals table (Nett, VAT with its rate, Invoice Total) at (385, 150). On
        /// other pages it writes nothing. The amounts come straight from the item and are not
        /// summed here.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            var vatCode = _reportItems[CurrentRecord].VatCode;
            var vatRate = _reportItems[CurrentRecord].VatRate.ToString();

            if (includeFooterTotals)
            {
                var pcb = pdfWrite.DirectContent;
                var deliveryAddressStringList = new List<string>();

                // Built like the invoice address in AddHeader: empty parts are dropped, and the
                // rest are joined with \r and upper-cased.
                var x = _reportItems[CurrentRecord].DeliveryAddress;
                if (!string.IsNullOrEmpty(x.Name))
                {
                    deliveryAddressStringList.Add(x.Name);
                }
                if (!string.IsNullOrEmpty(x.Address1))
                {
                    deliveryAddressStringList.Add(x.Address1);
                }
                if (!string.IsNullOrEmpty(x.Address2))
                {
                    deliveryAddressStringList.Add(x.Address2);
                }
                if (!string.IsNullOrEmpty(x.Address3))
                {
                    deliveryAddressStringList.Add(x.Address3);
                }
                if (!string.IsNullOrEmpty(x.Address4))
                {
                    deliveryAddressStringList.Add(x.Address4);
                }
                if (!string.IsNullOrEmpty(x.Address5))
                {
                    deliveryAddressStringList.Add(x.Address5);
                }
                if (!string.IsNullOrEmpty(x.Postcode))
                {
                    deliveryAddressStringList.Add(x.Postcode);
                }

                ColumnText ct = new ColumnText(pcb);

                string deliveryAddress = string.Join("\r", deliveryAddressStringList.ToArray());

                ct = new ColumnText(pcb);
                Phrase p15 = new Phrase(deliveryAddress.ToUpper(), TableDataFontLarger);
                ct.SetSimpleColumn(p15, 40, 60, 310, 145, 12, Element.ALIGN_LEFT);
                ct.Go();

                // Two columns of 90 and 85 points with fixed 20-point rows, lining up with the
                // three 20-point rows of the grid in AddBackground.
                PdfPTable cell = PDFBase.CreateTable(new float[2], 0, 0, "black");

                cell.SetTotalWidth(new float[] { 90, 85 });
                cell.DefaultCell.FixedHeight = 20;


                // Each AddCell uses the DefaultCell settings current at that moment, so all six
                // cells are right-aligned.
                cell.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                cell.AddCell(new Phrase("Nett", TableDataFontLarger));
                cell.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                // {0:C2} prints the current culture's currency symbol with two decimals.
                cell.AddCell(new Phrase(string.Format("{0:C2}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
                cell.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                // The rate is shown with two decimals in the current culture. Example: VatRate 20
                // prints VAT @ 20.00%.
                cell.AddCell(new Phrase(string.Format("VAT @ {0:F2}%", _reportItems[CurrentRecord].VatRate), TableDataFontLarger));
                cell.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                cell.AddCell(new Phrase(string.Format("{0:C2}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));
                cell.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                cell.AddCell(new Phrase("Invoice Total", TableDataFontLarger));
                cell.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                cell.AddCell(new Phrase(string.Format("{0:C2}", _reportItems[CurrentRecord].Total), TableDataFontLarger));
                // Row end 47 lies past the three rows; iText caps it at the row count, so all
                // three rows are written with their top at y 150.
                cell.WriteSelectedRows(0, 47, 385, 150, pcb);
            }
        }

        /// <summary>
        /// Adds one product as nine cells, which is one row in the nine-column layout of
        /// AddArrearsRows. Date, ticket number, haulier reference and vehicle are centred;
        /// description and unit are left-aligned; quantity is centred; unit price and net are
        /// right-aligned in currency format.
        /// </summary>
        private void AddProduct(PDFInvoiceItem.Product product, PdfPTable table)
        {
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(product.Date.ToShortDateString(), ug));
            table.AddCell(new Phrase(product.TicketNo, ug));
            table.AddCell(new Phrase(product.HaulierRef, ug));
            table.AddCell(new Phrase(product.Vehicle, ug));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            // For EventTypeId 3 the description is the product name plus the waste type. Otherwise
            // it is code plus name, the same form GenerateReportData uses to count lines.
            if (product.EventTypeId == 3)
            {
                table.AddCell(new Phrase(product.ProductName + " - " + product.WasteTypeDesc, ug));
            }
            else
            {
                table.AddCell(new Phrase(product.ProductCode + " - " + product.ProductName, ug));
            }

            // The unit description is upper-cased. The date above uses the current culture's short
            // date pattern.
            table.AddCell(new Phrase(product.UnitDesc.ToUpper(), ug));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            string qty;
            qty = product.Qty.ToString();
            table.AddCell(new Phrase(qty, ug));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(new Phrase(string.Format("{0:C2}", product.UnitPrice), ug));
            table.AddCell(new Phrase(string.Format("{0:C2}", product.Net), ug));
        }

        /// <summary>
        /// Builds the whole product table in a four-column layout (365, 60, 60, 60 points): a
        /// header row, then the products grouped by ProductCode with a subtotal row per group. Only
        /// rows from through to are then written at x 25, starting at y 570.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte pcb = pdfWrite.DirectContent;
            PdfPTable table = PDFBase.CreateTable(new float[4], 5, 0, "none");

            table.SetTotalWidth(new float[] { 365, 60, 60, 60 });
            // The header row has a fixed 22-point height. Resetting it to 0 afterwards lets the
            // data rows size to their content.
            table.DefaultCell.FixedHeight = 22;

            //Header row
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("Description", TableDataFontBold));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            table.AddCell(new Phrase("Qty", TableDataFontBold));
            table.AddCell(new Phrase("Price", TableDataFontBold));
            table.AddCell(new Phrase("Value", TableDataFontBold));

            table.DefaultCell.FixedHeight = 0;

            //data
            var prodArray = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductCode).ThenBy(a => a.TicketNoNumeric).ToList();

            // GroupBy keeps the order in which codes first appear, so the groups follow the
            // ProductCode sort.
            var res = prodArray.GroupBy(e => e.ProductCode).ToList();
            int count = 0;
            int total = 0;
            foreach (var prodRecord in res)
            {
                // prodArray is narrowed to the current group and count indexes it from 0, so each
                // product is added once. The full sorted list is rebuilt at the end of the
                // iteration for the next group.
                prodArray = prodArray.Where(x => x.ProductCode == prodRecord.First().ProductCode).ToList();

                foreach (var subitem in prodArray)
                {
                    AddProduct(prodArray[count], table);
                    count++;
                }
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase("Sub Total for " + (!string.IsNullOrEmpty(prodRecord.First().ProductName) ? prodRecord.First().ProductName : prodRecord.First().ProductCode), TableDataFontBold));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(prodArray.Where(x => x.ProductCode == prodRecord.First().ProductCode).Sum(x => x.Qty).ToString(), TableDataFontBold));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase("", TableDataFontBold));
                table.AddCell(new Phrase(string.Format("{0:C2}", prodArray.Where(x => x.ProductCode == prodRecord.First().ProductCode).Sum(x => x.Net)), TableDataFontBold));
                total += count;
                count = 0;
                //pre-ordered array
                prodArray = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductCode).ThenBy(a => a.TicketNoNumeric).ToList();
            }


            // On a continuation page the header row is written first at y 570 and the selected
            // rows below it. On the first page the range already begins with header row 0.
            if (from > 0)
            {
                table.WriteSelectedRows(0, 1, 25, 570, pcb);
                table.WriteSelectedRows(from, to + 1, 25, 570 - 20, pcb);
            }
            else
                table.WriteSelectedRows(from, to + 1, 25, 570, pcb);
        }

        /// <summary>
        /// Same table and row selection as AddCreditNoteRows: a header, the products grouped by
        /// ProductCode with a subtotal per group, and rows from through to written at x 25 from y
        /// 570.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte pcb = pdfWrite.DirectContent;
            PdfPTable table = PDFBase.CreateTable(new float[4], 5, 0, "none");

            table.SetTotalWidth(new float[] { 365, 60, 60, 60 });
            table.DefaultCell.FixedHeight = 22;

            //Header row
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("Description", TableDataFontBold));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            table.AddCell(new Phrase("Qty", TableDataFontBold));
            table.AddCell(new Phrase("Price", TableDataFontBold));
            table.AddCell(new Phrase("Value", TableDataFontBold));

            table.DefaultCell.FixedHeight = 0;

            //data
            var prodArray = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductCode).ThenBy(a => a.TicketNoNumeric).ToList();

            var res = prodArray.GroupBy(e => e.ProductCode).ToList();
            int count = 0;
            int total = 0;
            foreach (var prodRecord in res)
            {
                prodArray = prodArray.Where(x => x.ProductCode == prodRecord.First().ProductCode).ToList();

                foreach (var subitem in prodArray)
                {
                    AddProduct(prodArray[count], table);
                    count++;
                }
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase("Sub Total for " + (!string.IsNullOrEmpty(prodRecord.First().ProductName) ? prodRecord.First().ProductName : prodRecord.First().ProductCode), TableDataFontBold));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(prodArray.Where(x => x.ProductCode == prodRecord.First().ProductCode).Sum(x => x.Qty).ToString(), TableDataFontBold));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase("", TableDataFontBold));
                table.AddCell(new Phrase(string.Format("{0:C2}", prodArray.Where(x => x.ProductCode == prodRecord.First().ProductCode).Sum(x => x.Net)), TableDataFontBold));
                total += count;
                count = 0;
                //pre-ordered array
                prodArray = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductCode).ThenBy(a => a.TicketNoNumeric).ToList();
            }


            if (from > 0)
            {
                table.WriteSelectedRows(0, 1, 25, 570, pcb);
                table.WriteSelectedRows(from, to + 1, 25, 570 - 20, pcb);
            }
            else
                table.WriteSelectedRows(from, to + 1, 25, 570, pcb);
        }

        /// <summary>
        /// Same table and row selection as AddCreditNoteRows, for consolidated arrears invoices: a
        /// header, grouped products with subtotals, and rows from through to written at x 25 from y
        /// 570.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte pcb = pdfWrite.DirectContent;
            PdfPTable table = PDFBase.CreateTable(new float[4], 5, 0, "none");
            table.SetTotalWidth(new float[] { 365, 60, 60, 60 });
            table.DefaultCell.FixedHeight = 22;

            //Header row
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("Description", TableDataFontBold));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            table.AddCell(new Phrase("Qty", TableDataFontBold));
            table.AddCell(new Phrase("Price", TableDataFontBold));
            table.AddCell(new Phrase("Value", TableDataFontBold));

            table.DefaultCell.FixedHeight = 0;

            //data
            var prodArray = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductCode).ThenBy(a => a.TicketNoNumeric).ToList();

            var res = prodArray.GroupBy(e => e.ProductCode).ToList();
            int count = 0;
            int total = 0;
            foreach (var prodRecord in res)
            {
                prodArray = prodArray.Where(x => x.ProductCode == prodRecord.First().ProductCode).ToList();

                foreach (var subitem in prodArray)
                {
                    AddProduct(prodArray[count], table);
                    count++;
                }
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase("Sub Total for " + (!string.IsNullOrEmpty(prodRecord.First().ProductName) ? prodRecord.First().ProductName : prodRecord.First().ProductCode), TableDataFontBold));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(prodArray.Where(x => x.ProductCode == prodRecord.First().ProductCode).Sum(x => x.Qty).ToString(), TableDataFontBold));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase("", TableDataFontBold));
                table.AddCell(new Phrase(string.Format("{0:C2}", prodArray.Where(x => x.ProductCode == prodRecord.First().ProductCode).Sum(x => x.Net)), TableDataFontBold));
                total += count;
                count = 0;
                //pre-ordered array
                prodArray = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductCode).ThenBy(a => a.TicketNoNumeric).ToList();
            }

            if (from > 0)
            {
                table.WriteSelectedRows(0, 1, 25, 570, pcb);
                table.WriteSelectedRows(from, to + 1, 25, 570 - 20, pcb);
            }
            else
                table.WriteSelectedRows(from, to + 1, 25, 570, pcb);
        }



        /// <summary>
        /// Builds the full nine-column product table of the current invoice, then writes only the
        /// rows in this page's unit range. Row 0 is the header; after it, each ProductCode group
        /// has its products followed by a subtotal row, in the same order GenerateReportData counts
        /// them, so a unit range maps straight to row indices.
        /// </summary>
        private void AddArrearsRows(int from, int to) {
            PdfContentByte pcb = pdfWrite.DirectContent;
            // Black borders 0.4 points wide. SetTotalWidth gives 550 points in all, so the table
            // runs from x 25 to x 575.
            PdfPTable table = PDFBase.CreateTable(new float[9], 3, (float)0.4, "black");



            table.SetTotalWidth(new float[] { 50, 50, 45, 55, 160, 45, 45, 50, 50 });
            // The header row is fixed at 22 points, which is why continuation pages place the data
            // rows at y 588, 22 points below a header drawn at 610.
            table.DefaultCell.FixedHeight = 22;

            //Header row

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("Date", TableDataFontBold));
            table.AddCell(new Phrase("Id", TableDataFontBold));
            table.AddCell(new Phrase("Haulier Ref.", TableDataFontBold));
            table.AddCell(new Phrase("Vehicle", TableDataFontBold));
            
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("Product", TableDataFontBold));
            
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("Unit", TableDataFontBold));
            
            table.AddCell(new Phrase("Qty", TableDataFontBold));
            table.AddCell(new Phrase("PPU", TableDataFontBold));
            table.AddCell(new Phrase("Nett", TableDataFontBold));

            // A height of 0 lets data rows grow to fit wrapped text.
            table.DefaultCell.FixedHeight = 0;

            //data
            var prodArray = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductCode).ThenBy(a => a.TicketNoNumeric).ToList();

            // GroupBy keeps the order in which codes first appear, so the groups follow the sort
            // above.
            var res = prodArray.GroupBy(e => e.ProductCode).ToList();
            int count = 0;
            int total = 0;
            foreach (var prodRecord in res) {
                // Narrowed to this group, and count indexes it from 0. count is reset after the
                // subtotal, and prodArray is rebuilt from the full sorted list for the next group.
                prodArray = prodArray.Where(x => x.ProductCode == prodRecord.First().ProductCode).ToList();

                foreach (var subitem in prodArray) {
                    AddProduct(prodArray[count], table);
                    count++;
                }
                // Subtotal row: the label spans the first four columns, blanks sit under Product
                // and Unit, then the summed Qty, a blank PPU and the summed Nett, 4 + 5 = 9
                // columns. Colspan goes back to 1 right after the label so the later cells span
                // one column each.
                table.DefaultCell.Colspan = 4;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // Falls back to the ProductCode when the group's first product has no name.
                table.AddCell(new Phrase("Sub Total for " + (!string.IsNullOrEmpty(prodRecord.First().ProductName) ? prodRecord.First().ProductName : prodRecord.First().ProductCode), TableDataFontBold));
                table.DefaultCell.Colspan = 1;
                table.AddCell(new Phrase("", TableDataFontBold));
                table.AddCell(new Phrase("", TableDataFontBold));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(prodArray.Where(x => x.ProductCode == prodRecord.First().ProductCode).Sum(x => x.Qty).ToString(), TableDataFontBold));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                table.AddCell(new Phrase("", TableDataFontBold));
                table.AddCell(new Phrase(string.Format("{0:C2}", prodArray.Where(x => x.ProductCode == prodRecord.First().ProductCode).Sum(x => x.Net)), TableDataFontBold));
                total += count;
                count = 0;
                //pre-ordered array
                prodArray = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductCode).ThenBy(a => a.TicketNoNumeric).ToList();
            }

            // Continuation page: header row 0 at y 610, then rows from+1 through to at y 588,
            // since rows up to from were drawn on earlier pages. Example: from = 29 and to = 55
            // write rows 30–55.
            if (from > 0)
            {
                table.WriteSelectedRows(0, 1, 25, 610, pcb);
                table.WriteSelectedRows(from + 1, to + 1, 25, 588, pcb);
            }
            else {
                // First page: rows 0 through to, header included, from y 610. Example: to = 5
                // writes rows 0–5.
                table.WriteSelectedRows(from, to + 1, 25, 610, pcb);
            }
        }
        #endregion
    }
}
