/*
 * Renders a batch of invoices and credit notes into one A4 PDF held in a MemoryStream, and can
 * append each record's tickets after its invoice pages. GeneratePDF stores its inputs in fields,
 * some of them static or thread-static, then opens the document and calls GenerateReportData,
 * which walks the records in order. Each invoice page is drawn at absolute positions through the
 * writer's direct content: the background, then the header, message boxes, line rows and footer.
 * Products are split across pages by a per-record row budget. Tickets are added afterwards through
 * flowing Document.Add calls, with the layout chosen by the ticket's EventTypeId. Every drawing
 * method reads the current record through CurrentRecord and the shared extraSettings, Sender and
 * header image, so they only work inside that loop, after GeneratePDF has set those fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia;
using FenbeNia.Transactions;
using static FenbeNia.WeighbridgeHelper;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using System.Linq;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Helper class to output invoices and credit notes to PDF
    /// </summary>
    public class PDFInvoiceHelper19 : PDFInvoiceBase
    {
        /// <summary>
        /// Thread-static, so each thread sees its own value, and it is null on a thread until
        /// GeneratePDF assigns it there. The ticket footers read its Name, LicenceNo, VatNo,
        /// PermitNo and WasteCarrierNo, and GenerateReportData reads its ImgHeaderUrl, so it must
        /// be set before generation starts.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;  //SenderAddress
        /// <summary>
        /// Holds the caller's settings object rather than a copy. GenerateReportData changes
        /// AddressPosition and ContractServicesHeaderMessage on it for each record, and
        /// AddMessageBoxes, AddBackground and the row budget read it back.
        /// </summary>
        private ExtraSettings extraSettings;
        /// <summary>
        /// ThreadStatic applies per thread, not per instance, so every PDFInvoiceHelper19 running
        /// on the same thread shares this one index.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        /// <summary>
        /// The writer tied to PDFDocument and DocumentMemoryStream. Its DirectContent is the canvas
        /// for every absolutely positioned element on the invoice pages. Measured from the page's
        /// bottom-left corner, A4 is about 595 by 842 points.
        /// </summary>
        public PdfWriter pdfWrite;

        BaseColor _cellShadeColour = new BaseColor(220, 210, 255);       
        /// <summary>
        /// The header image, loaded once per GeneratePDF call and reused on every invoice page and
        /// ticket header. AddBackground and AddTicketGenericHeader each call ScaleToFit on this
        /// same instance before drawing it. It stays null when no image could be produced, and both
        /// users then skip it.
        /// </summary>
        Image hi = null;

        /// <summary>
        /// Each font size is relative to PDFBase.TableContentFontSize, so changing that base value
        /// resizes all of these fonts together. The blue matches the fill colour of the label boxes
        /// that AddBackground draws.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize, BaseColor.BLACK);
        private Font TableDataFontSmaller = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1, BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize, Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.BLACK);
        private Font TableDataFontBoldLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontBoldBlue = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 2, Font.BOLD, new BaseColor(0, 68, 145));
        private Font TableDataFontBoldOrange = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize, Font.BOLD, new BaseColor(248, 145, 27));

        /// <summary>
        /// A light grey in web hex form, converted by WebColors in AddProduct to shade two of its
        /// columns.
        /// </summary>
        private String _advanceHighlightColor = "#E2E2E2";

        /// <summary>
        /// Create a stream to write the PDF report to
        /// </summary>
        public PDFInvoiceHelper19(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // Document takes its margins in the order left, right, top, bottom. The arguments are
            // therefore reordered from this constructor's left, top, right, bottom order.
            PDFDocument = new Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            // GetInstance must run before PDFDocument.Open, because the writer has to be listening
            // when the document opens. Everything the document writes then goes into
            // DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
        }

        public PDFInvoiceHelper19(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // When CloseStream is true, which is iTextSharp's default and what the first
            // constructor keeps, closing the document also closes DocumentMemoryStream. Passing
            // false here leaves the stream open after PDFDocument.Close, so the caller can still
            // read it.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Generate the PDF, passing data to iText to generate formatted PDF document
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceBase.PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, PDFBase.FormatType format)
        {
            // ReportTitle and PageFormatType live on PDFBase as shared state, so these assignments
            // are visible to everything else that reads PDFBase.
            PDFBase.ReportTitle = reportTitle;

            _reportItems = reportItems;
            Sender = sender;
            // The format is set to Email whatever format argument is passed in. As a result,
            // GenerateReportData draws the background on every invoice page, and
            // AddTicketGenericHeader, which skips only for Plain, draws the ticket header.
            PDFBase.PageFormatType = PDFBase.FormatType.Email;
            extraSettings = _extraSettings;

            // The order is fixed. The document must be open before any content or direct drawing
            // is added, and Close flushes the finished PDF into the stream. An exception thrown
            // out of GenerateReportData skips Close and leaves this method.
            PDFDocument.Open();
            GenerateReportData();
            PDFDocument.Close();

            // If closing the document also closed the stream, setting Position throws, and the
            // empty catch lets the method return the stream anyway. When the stream is still open,
            // rewinding to 0 lets the caller read the PDF from its start.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch
            {

            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Populate the PDF header and data blocks
        /// </summary>
        private void  GenerateReportData()
        {
            BaseColor TableFontColour = BaseColor.BLACK;         
            // The image is loaded once per call, before the loop, and every page and ticket header
            // of every record reuses the result.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            // CurrentRecord is a static field, and every Add* and row method reads
            // _reportItems[CurrentRecord]. It must stay on the current record until that record's
            // pages and tickets are finished. It is kept per thread, so two helpers generating at
            // once on different threads keep their own position.
            var defaultAddressPosition = extraSettings.AddressPosition;
            // The caller's values are captured once so that each record can start from them again.
            // Without this, a consolidated arrears record would leave its left address position
            // and site message in place for every later record.
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            // The loop stops when CurrentRecord equals the count, so an empty list produces a
            // document with no records drawn.
            for (CurrentRecord = 0; CurrentRecord != _reportItems.Count; CurrentRecord++)
            {
                // Restores the captured defaults before the record's own checks run, so the
                // changes made under the branch below affect only the record that triggers them.
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                //Checked for ConsolidatedArrears
                 if (_reportItems[CurrentRecord].ItemGroupType == (int)'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                {
                    // This writes onto the shared extraSettings object, not onto the item. The
                    // values are reset at the start of each record, so they apply to this record
                    // only.
                    extraSettings.AddressPosition = PDFBase.AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;                    
                }

                // PageFormatType is Email at this point, because GeneratePDF sets it, so the
                // static layout is drawn beneath every invoice page.
                if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                {
                    AddBackground();
                }
               
                // The background goes first and the text after it, so the header values and
                // message boxes land on top of the drawn boxes and labels.
                AddHeader();                
                AddMessageBoxes();

                // The row budget starts at 14, and each optional block below takes rows away. For
                // example, with a header message and an invoice run message set, the budget is 14
                // - 3 - 2 = 9. With all four deductions it falls to 3, its smallest possible
                // value, so the paging loop below always moves forward.
                int itemsPerPage = 14;

                //Special rules to decide how many items can fit on the page
                if (!String.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    itemsPerPage -= 3;
                }

                if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.StatementOfAccounts && !_reportItems[CurrentRecord].CreditNote)
                {
                    itemsPerPage -= 2;
                }

                if (extraSettings.FooterSubImg != null)
                {
                    itemsPerPage -= 4;
                }

                if (!String.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    itemsPerPage -= 2;
                }

                // This branch also covers a record with no products at all. In that case
                // AddDataRows gets the range 0 to 0, and the totals footer is still drawn.
                if (_reportItems[CurrentRecord].Products.Count <= itemsPerPage)
                {
                    //All the rows fit, no need to create more pages
                    AddDataRows(0, _reportItems[CurrentRecord].Products.Count);
                    AddFooter(true /*last page*/);
                }
                else
                {
                    // The products are split into pages of at most maxrows rows. For 25 products
                    // and a budget of 9, the ranges are 0 to 9, 9 to 18 and 18 to 25, and only the
                    // third range is marked as the last page.
                    int maxrows = itemsPerPage;
                    int from = 0;
                    bool lastPage = false;

                    while (from < _reportItems[CurrentRecord].Products.Count)
                    {
                        int to = (from + maxrows);
                        // When the next full chunk would reach or pass the end, the range is
                        // clipped to the product count, and this chunk becomes the one that gets
                        // the totals. For example, with from at 18, 18 + 9 = 27 is at least 25, so
                        // to becomes 25.
                        if ((from + maxrows) >= _reportItems[CurrentRecord].Products.Count)
                        {
                            //last page
                            to = _reportItems[CurrentRecord].Products.Count;
                            lastPage = true;
                        }

                        // The first chunk uses the page that was already prepared above the
                        // branch. Every later chunk starts a new page and redraws the background,
                        // the header and the message boxes, so each continuation page carries the
                        // full invoice frame.
                        if (from > 0)
                        {
                            PDFDocument.NewPage();                            
                            if (PDFBase.PageFormatType == PDFBase.FormatType.Email) AddBackground();
                            AddHeader();                            
                            AddMessageBoxes();                            
                        }
                        
                        AddDataRows(from, to);

                        if (lastPage)
                        {
                            AddFooter(true /*last page*/);
                        }
                        else
                        {
                            // Pages before the last get only the payment terms and the delivery
                            // address. The GOODS, Net, VAT and TOTAL box appears only once per
                            // record.
                            AddFooter(false);
                        }

                        // Advancing by maxrows instead of to - from is correct here, because only
                        // the last chunk is short and the loop ends after it.
                        from = from + maxrows;
                    }
                }
                // Ends the record's final invoice page, so its tickets, or else the next record,
                // start on a fresh page.
                PDFDocument.NewPage();
                // The ticket output depends on the shared PDFBase.AttachTickets flag, not on
                // anything in the record, so it is on or off for every record in the run.
                if (PDFBase.AttachTickets)
                {
                    AddTickets();
                }
            }
        }             

        /// <summary>
        /// Draws the fixed invoice frame at absolute positions: sender text and image, four blue
        /// label boxes, ruled outlines for the address, line items, delivery and totals areas, and
        /// the footer message. AddHeader, AddMessageBoxes, the row methods and AddFooter then write
        /// their values into these areas.
        /// </summary>
        private void AddBackground()
        {
            // Content drawn directly does not move the document's flowing cursor, so this whole
            // frame can overlap anything added later through PDFDocument.Add.
            PdfContentByte contentByte = pdfWrite.DirectContent;

            ColumnText colText = new ColumnText(contentByte);
            Phrase p = new Phrase("1 EXAMPLE STREET, SAMPLETOWN AB1 2CD", TableDataFontBoldBlue);
            // The arguments are the box's lower-left x and y, its upper-right x and y, the line
            // leading and the alignment. Go then lays out as much of the phrase as fits in that
            // box.
            colText.SetSimpleColumn(p, 40, 710, 250, 720, 10, Element.ALIGN_LEFT);
            colText.Go();
          
            // SetTotalWidth then replaces the column widths with absolute ones, 25, 68, 25 and 68
            // points. WriteSelectedRows needs a table whose total width has been set.
            PdfPTable logodataTableLeftTopMain = PDFBase.CreateTable(new float[4] { 0f, 0f, 0f, 0f }, 2f, 0f, "black");
            logodataTableLeftTopMain.SetTotalWidth(new float[] { 25, 68, 25, 68 });            
            logodataTableLeftTopMain.AddCell(new Phrase("Tel:", TableDataFontBoldBlue));
            logodataTableLeftTopMain.AddCell(new Phrase("01632 960000", TableDataFontBoldBlue));            
            logodataTableLeftTopMain.AddCell(new Phrase("Fax:", TableDataFontBoldBlue));
            logodataTableLeftTopMain.AddCell(new Phrase("01632 960001", TableDataFontBoldBlue));
            logodataTableLeftTopMain.DefaultCell.Colspan = 4;
            logodataTableLeftTopMain.AddCell(new Phrase("VAT Reg. No. 000 0000 00", TableDataFontBoldBlue));
            logodataTableLeftTopMain.AddCell(new Phrase("", TableDataFontBoldBlue));
            // The table holds three rows: the Tel and Fax row, the VAT row, and the empty row
            // spanning four columns. Rows 0 to 2 write only the first two, and their top edge sits
            // at y 708, just below the sender text.
            logodataTableLeftTopMain.WriteSelectedRows(0, 2, 40, 708, contentByte);

            // The image is drawn at an absolute position near the top-left and shrunk to fit
            // within 250 by 150 points. When no header image was loaded, nothing is drawn here.
            if (hi != null)
            {
                hi.SetAbsolutePosition(30, 730);
                hi.ScaleToFit(250, 150);
                contentByte.AddImage(hi);
            }

            BaseColor blue = new BaseColor(0, 68, 145);

            // SaveState and RestoreState keep the blue fill local to these four rectangles, so the
            // white label text and later drawing are not tinted. Each box is 80 by 12 points at x
            // 370.
            contentByte.SaveState();
            contentByte.SetColorFill(blue);
            contentByte.Rectangle(370, 664, 80, 12);
            contentByte.Fill();

            contentByte.SetColorFill(blue);
            contentByte.Rectangle(370, 637, 80, 12);
            contentByte.Fill();

            contentByte.SetColorFill(blue);
            contentByte.Rectangle(370, 611, 80, 12);
            contentByte.Fill();

            contentByte.SetColorFill(blue);
            contentByte.Rectangle(370, 583, 80, 12);
            contentByte.Fill();
            contentByte.RestoreState();

            // Each label is drawn over one of the blue boxes, at the same y. AddHeader writes the
            // matching value to the right of it, between x 450 and 550.
            colText = new ColumnText(contentByte);
            Phrase p2 = new Phrase("INVOICE No.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.WHITE));
            colText.SetSimpleColumn(p2, 375, 664, 440, 677, 10, Element.ALIGN_CENTER);
            colText.Go();

            colText = new ColumnText(contentByte);
            p2 = new Phrase("DATE/TAX POINT", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.WHITE));
            colText.SetSimpleColumn(p2, 375, 637, 445, 650, 10, Element.ALIGN_CENTER);
            colText.Go();

            colText = new ColumnText(contentByte);
            p2 = new Phrase("ORDER No.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.WHITE));
            colText.SetSimpleColumn(p2, 375, 611, 440, 624, 10, Element.ALIGN_CENTER);
            colText.Go();

            colText = new ColumnText(contentByte);
            p2 = new Phrase("ACCOUNT No.", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.WHITE));
            colText.SetSimpleColumn(p2, 375, 583, 440, 596, 10, Element.ALIGN_CENTER);
            colText.Go();

            // The thin stroke is set once for all the outlines below, which are drawn in a single
            // Stroke call at the end.
            contentByte.SaveState();
            contentByte.SetLineWidth(0.3f);
            contentByte.SetColorStroke(PDFBase.TableFontColour);

            //Account Details
            contentByte.MoveTo(20, 669);
            contentByte.LineTo(300, 669);
            contentByte.LineTo(300, 573);
            contentByte.LineTo(20, 573);
            contentByte.LineTo(20, 669);

            //Table 1
            contentByte.MoveTo(20, 548);
            contentByte.LineTo(560, 548);
            contentByte.LineTo(560, 186);
            contentByte.LineTo(20, 186);
            contentByte.LineTo(20, 548);
            //Vat
            contentByte.MoveTo(20, 528);
            // This horizontal rule sits 20 points below the top of the line-item box, where the
            // row methods' 22-point header row begins, at y 546. The vertical line at x 500 runs
            // the full height of the box.
            contentByte.LineTo(560, 528);
            contentByte.MoveTo(500, 548);
            contentByte.LineTo(500, 186);

            //Delivery
            contentByte.MoveTo(20, 160);
            contentByte.LineTo(300, 160);
            contentByte.LineTo(300, 70);
            contentByte.LineTo(20, 70);
            contentByte.LineTo(20, 160);

            //Message Bank
            contentByte.MoveTo(360, 178);
            contentByte.LineTo(560, 178);
            contentByte.LineTo(560, 80);
            contentByte.LineTo(360, 80);
            contentByte.LineTo(360, 178);

            contentByte.MoveTo(500, 178);
            contentByte.LineTo(500, 79);

            // Draws three rules at y 154, 130 and 106 (178 minus 24, 48 and 72). The 24-point
            // spacing matches the fixed 24-point rows of the totals table that AddFooter writes
            // from y 175.
            for (int i = 1; 4 > i; i++)
            {
                contentByte.MoveTo(360, 178 - (i * 24));
                contentByte.LineTo(560, 178 - (i * 24));
            }
            // Every MoveTo and LineTo since SaveState is part of one path, so this single Stroke
            // draws all the outlines together.
            contentByte.Stroke();
            contentByte.RestoreState();

            //Footer Message
            colText = new ColumnText(contentByte);
            // Right-aligned 6-point text in the band from y 15 to 55 at the bottom of the page.
            // Text beyond what fits that band is not drawn by Go.
            Phrase p3 = new Phrase(extraSettings.FooterMessage, FontFactory.GetFont("Helvetica", 6, Font.NORMAL, PDFBase.TableFontColour));
            colText.SetSimpleColumn(p3, 20, 15, 560, 55, 10, Element.ALIGN_RIGHT);
            colText.Go();
        }

        /// <summary>
        /// Writes the record's document title, invoice address, invoice number, date, order number
        /// and account number into the areas drawn by AddBackground. Credit notes also get a page
        /// label.
        /// </summary>
        private void AddHeader()
        {
            PdfContentByte contentByte = pdfWrite.DirectContent;
            // CreditNote alone decides the title, so a credit note on any invoice type is headed
            // as a credit note.
            string InvoiceType = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : "HIRE/SALES INVOICE";
            ColumnText column = new ColumnText(contentByte);
            Phrase phrase = new Phrase(InvoiceType, FontFactory.GetFont("Helvetica", 11, BaseColor.BLACK));
            column.SetSimpleColumn(phrase, 360, 750, 550, 764, 11, Element.ALIGN_CENTER);
            column.Go();

            //address injection
            List<string> customerAddress = new List<string>();
            // Only non-empty address parts are kept, so missing fields leave no blank lines. For
            // example, an address with only Name and Postcode prints as two lines.
            PDFBase.Address invAddress = _reportItems[CurrentRecord].InvoiceAddress;
            if (!String.IsNullOrEmpty(invAddress.Name))
                customerAddress.Add(invAddress.Name);
            if (!String.IsNullOrEmpty(invAddress.Address1))
                customerAddress.Add(invAddress.Address1);
            if (!String.IsNullOrEmpty(invAddress.Address2))
                customerAddress.Add(invAddress.Address2);
            if (!String.IsNullOrEmpty(invAddress.Address3))
                customerAddress.Add(invAddress.Address3);
            if (!String.IsNullOrEmpty(invAddress.Address4))
                customerAddress.Add(invAddress.Address4);
            if (!String.IsNullOrEmpty(invAddress.Address5))
                customerAddress.Add(invAddress.Address5);
            if (!String.IsNullOrEmpty(invAddress.Postcode))
                customerAddress.Add(invAddress.Postcode);

            // The parts are joined with a carriage return, which iText treats as a line break
            // inside the phrase.
            string customerAddressTemp = String.Join("\r", customerAddress.ToArray());

            column = new ColumnText(contentByte);
            Phrase phrase1 = new Phrase(customerAddressTemp, TableDataFontLarger);
            // The box is 74 points tall with a 12-point leading, which leaves room for about six
            // lines. If all seven address parts are present, Go draws only what fits.
            column.SetSimpleColumn(phrase1, 40, 590, 298, 664, 12, Element.ALIGN_LEFT);
            column.Go();

            column = new ColumnText(contentByte);
            // Each value is right-aligned in x 450 to 550, at the same height as its label box in
            // AddBackground. The date is always printed as day-month-year with dashes.
            column.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger), 450, 664, 550, 677, 10, Element.ALIGN_RIGHT);
            column.Go();

            column = new ColumnText(contentByte);
            column.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFontLarger), 450, 637, 550, 650, 10, Element.ALIGN_RIGHT);
            column.Go();

            column = new ColumnText(contentByte);
            column.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].OrderNo, TableDataFontLarger), 450, 605, 550, 624, 10, Element.ALIGN_RIGHT);
            column.Go();

            column = new ColumnText(contentByte);
            column.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].AccountNo, TableDataFontLarger), 450, 583, 550, 596, 10, Element.ALIGN_RIGHT);
            column.Go();

            //add page label to credit notes
            if (_reportItems[CurrentRecord].CreditNote)
            {
                column = new ColumnText(contentByte);
                // PageNumber counts pages across the whole document, so the label follows earlier
                // records and their ticket pages rather than restarting at 1 for each credit note.
                Phrase phrase2 = new Phrase($"Credit Note       Page {PDFDocument.PageNumber + 1}", TableDataFont);
                column.SetSimpleColumn(phrase2, 50, 548, 550, 568, 10, Element.ALIGN_LEFT);
                column.Go();
            }
        }

        /// <summary>
        /// Draws the optional message blocks in the lower part of the line-item area, then adds one
        /// blank phrase to the flowing document. Of the blocks drawn here, the header message, the
        /// statement dates box and the run message each have a matching deduction in
        /// GenerateReportData's row budget. The credit reason does not.
        /// </summary>
        private void AddMessageBoxes()
        {
            PdfContentByte contentByte = pdfWrite.DirectContent;
            //first lets add the credit reason
            if (_reportItems[CurrentRecord].CreditNote && !String.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
            {
                // The credit reason appears only on credit notes that have a reason, in a single
                // 475-point column whose top edge is at y 250.
                PdfPTable creditTable = PDFBase.CreateTable(new float[1] { 475f }, 5f, 0f, "none");
                creditTable.SetTotalWidth(new float[] { 475 });
                creditTable.AddCell(new Phrase("Credit Reason " + _reportItems[CurrentRecord].CreditReason, TableDataFontBold));
                creditTable.WriteSelectedRows(0, creditTable.Rows.Count, 25, 250, contentByte);
            }

            //We are also adding more text to StatementOfAccounts...
            if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.StatementOfAccounts && !_reportItems[CurrentRecord].CreditNote)
            {
                // The statement box appears only on statements that are not credit notes. The
                // narrow outer columns of 5 points pad the light-grey bordered cell in the middle,
                // which holds a two-column table of the site name and the period.
                PdfPTable datesTable = PDFBase.CreateTable(new float[3] { 5f, 500f, 5f }, 5f, 0f, "none");
                PdfPCell cell = new PdfPCell();
                cell.BorderWidth = 1f;
                cell.Padding = 5f;
                cell.BorderColor = WebColors.GetRgbColor("lightgrey");

                PdfPTable dataTable = PDFBase.CreateTable(new float[2] { 30f, 70f }, 5f, 0f, "lightgrey");
                dataTable.AddCell(new Phrase("Charges for services to:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                dataTable.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                dataTable.AddCell(new Phrase("For the period from:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                // ToShortDateString follows the current culture, unlike the fixed day-month-year
                // format used in the header.
                dataTable.AddCell(new Phrase(string.Format("{0} to {1}", _reportItems[CurrentRecord].FromDate.ToShortDateString(), _reportItems[CurrentRecord].ToDate.ToShortDateString()), FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));

                cell.AddElement(dataTable);

                datesTable.AddCell("");
                datesTable.AddCell(cell);
                datesTable.AddCell("");
                datesTable.SetTotalWidth(new float[] { 5f, 500f, 5f });
                datesTable.WriteSelectedRows(0, datesTable.Rows.Count, 25, 250, contentByte);

                // On statements, the header message is raised to y 265 so that it sits above the
                // dates box. The else branch below places it at y 250 for every other case, so the
                // message is drawn at most once.
                if (!String.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPTable messageTable2 = PDFBase.CreateTable(new float[1] { 475f }, 5f, 0f, "none");
                    messageTable2.SetTotalWidth(new float[] { 475 });
                    messageTable2.AddCell(new Phrase(extraSettings.ContractServicesHeaderMessage, TableDataFontBold));
                    messageTable2.WriteSelectedRows(0, messageTable2.Rows.Count, 25, 265, contentByte);
                }
            }
            else if (!String.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                PdfPTable messageTable2 = PDFBase.CreateTable(new float[1] { 475f }, 5f, 0f, "none");
                messageTable2.SetTotalWidth(new float[] { 475 });
                messageTable2.AddCell(new Phrase(extraSettings.ContractServicesHeaderMessage, TableDataFontBold));
                messageTable2.WriteSelectedRows(0, messageTable2.Rows.Count, 25, 250, contentByte);
            }

            if (!String.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                // Like the credit reason and the dates box, the run message is written with its
                // top edge at y 250.
                PdfPTable messageTable3 = PDFBase.CreateTable(new float[1] { 475f }, 5f, 0f, "none");
                messageTable3.SetTotalWidth(new float[] { 475 });
                messageTable3.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, TableDataFontBold));
                messageTable3.WriteSelectedRows(0, messageTable3.Rows.Count, 25, 250, contentByte);
            }

            // On invoice pages, this is the only content added through the document flow.
            // Everything else in the invoice path is written to absolute positions through
            // DirectContent.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Chooses the row layout for the record. Credit notes are checked first, so their invoice
        /// type is ignored.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            if (_reportItems[CurrentRecord].CreditNote)
            {
                AddCreditNoteRows(from, to);
            }
            else
            {
                // The switch has no default. Any other invoice type, including a statement of
                // accounts that is not a credit note, gets no line rows drawn, though its header,
                // messages and footer still appear.
                switch (_reportItems[CurrentRecord].InvType)
                {
                    case PDFBase.InvoiceType.ContractAdvance: AddContractAdvanceRows(from, to); break;
                    case PDFBase.InvoiceType.Arrears:
                        // The same check against the character code of 'C' (67) that
                        // GenerateReportData uses to pick the consolidated site message.
                        if ((_reportItems[CurrentRecord].ItemGroupType == (int)'C'))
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

        private void AddTickets()
        {
            // TicketDetails is read without a null check, so a record must carry a list, even an
            // empty one, when tickets are attached.
            GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
            // Each ticket is dispatched on EventTypeId: 3 to the skip layout, 4 to the material
            // layout and 1 to the single-charge layout. 6 goes to the tonnage layout, but only
            // when ExternalSupplier is set. Any other value draws no ticket body, but its images
            // below are still added.
            for (int i = 0; i != data.Count; i++)
            {
                if (data[i].EventTypeId == 3)
                {
                    GenerateSkipTicket(data[i]);
                }
                else if (data[i].EventTypeId == 4)
                {
                    GenerateMaterialTicket(data[i]);
                }
                else if (data[i].EventTypeId == 1)
                {
                    GenerateSingleChargeTicket(data[i]);
                }
                else if (data[i].EventTypeId == 6 && data[i].ExternalSupplier)
                {
                    //generate a regular ticket
                    GenerateTonnageTicket(data[i].WeighbridgeTicket);
                    // GenerateTonnageTicket does not end its own page, so its caller starts the
                    // new page here.
                    PDFDocument.NewPage();
                }

                //add images if needed
                PdfPTable imgTable = PDFBase.CreateTable(new float[1] { 100f }, 10f, 0f, "none");

                // When images are attached, they go into a one-column table, one image per row,
                // which gets a page of its own after the ticket.
                if(data[i].AssociatedImages != null)
                {
                    foreach (System.Drawing.Image img in data[i].AssociatedImages)
                    {
                        // The second argument is the colour iText puts in place of transparent
                        // pixels when it converts the System.Drawing image.
                        imgTable.AddCell(iTextSharp.text.Image.GetInstance(img, BaseColor.RED));
                    }

                    PDFDocument.Add(imgTable);
                    PDFDocument.NewPage();
                }
            }
        }

        /// <summary>
        /// Pass in Ticket - show in pdf generated
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgePdfTicket ticket)
        {
            // Builds a weighbridge ticket from flowing content: a generic header, a details row,
            // account and delivery addresses, a nine-column item table, signature boxes and the
            // sender's registration text. Any exception is caught and ignored, so whatever was
            // added before the failure stays on the page.
            try
            {
                AddTicketGenericHeader();

                PDFDocument.Add(new Paragraph(" "));

                // These four-column headers take exactly four cells, so each fills one row.
                PdfPTable header = PDFBase.CreateTable(new float[4] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                header.SetWidths(new float[4] { 20f, 20f, 20f, 20f });
                header.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                header.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                header.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                header.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));
                PDFDocument.Add(header);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable toAndFrom = PDFBase.CreateTable(new float[2] { 50f, 50f }, 4f, 0f, "none");
                toAndFrom.SetWidths(new float[2] { 50f, 50f });
                toAndFrom.AddCell(new Phrase("Account Address:", TableDataFontBold));
                toAndFrom.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                // The address is five fixed lines joined with "\n". An empty or null part still
                // leaves its line, so the blocks keep the same height and line order.
                toAndFrom.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                                                            ticket.AccountName,
                                                            ticket.AccountAddressLine1,
                                                            ticket.AccountAddressLine2,
                                                            ticket.AccountAddressLine3,
                                                            ticket.AccountAddressPostcode), TableDataFont));
                toAndFrom.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                                                            ticket.DeliveryAddressName,
                                                            ticket.DeliveryAddressLine1,
                                                            ticket.DeliveryAddressLine2,
                                                            ticket.DeliveryAddressLine3,
                                                            ticket.DeliveryAddressPostcode), TableDataFont));
                PDFDocument.Add(toAndFrom);

                PDFDocument.Add(new Paragraph(" "));

                //table
                PdfPTable itemTable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                // Nine equal relative widths, so each column gets a ninth of the table width.
                itemTable.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f });
                var fntBold = TableDataFontBold;
                itemTable.AddCell(new Paragraph("Product", fntBold));
                itemTable.AddCell(new Paragraph("Unit", fntBold));
                itemTable.AddCell(new Paragraph("Container", fntBold));
                itemTable.AddCell(new Paragraph("Qty", fntBold));
                itemTable.AddCell(new Paragraph("Tare", fntBold));
                itemTable.AddCell(new Paragraph("Gross", fntBold));
                itemTable.AddCell(new Paragraph("Nett", fntBold));
                itemTable.AddCell(new Paragraph("PPU", fntBold));
                itemTable.AddCell(new Paragraph("Nett Total", fntBold));

                var fnt = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
                foreach (WeighbridgePdfTicketItem item in ticket.Items)
                {
                    itemTable.AddCell(new Paragraph(item.Product, fnt));
                    itemTable.AddCell(new Paragraph(item.Unit, fnt));
                    itemTable.AddCell(new Paragraph(item.Container, fnt));
                    itemTable.AddCell(new Paragraph(item.Qty.ToString(), fnt));
                    itemTable.AddCell(new Paragraph(item.WeightTare.ToString(), fnt));
                    itemTable.AddCell(new Paragraph(item.WeightGross.ToString(), fnt));
                    itemTable.AddCell(new Paragraph(item.WeightNett.ToString(), fnt));
                    itemTable.AddCell(new Paragraph(item.PPU, fnt));
                    itemTable.AddCell(new Paragraph(item.Net, fnt));
                }
                PDFDocument.Add(itemTable);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable footer = PDFBase.CreateTable(new float[2] { 50f, 50f }, 4f, 0f, "none");
                footer.SetWidths(new float[2] { 50f, 50f });

                footer.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                footer.AddCell(new Phrase("Driver Signature: ", TableDataFont));
                // The fixed height applies only to cells added after it, so the two label cells
                // keep their natural height while the signature row gets 100 points.
                footer.DefaultCell.FixedHeight = 100f;

                // The empty phrase in the else branch fills the cell when a signature is missing,
                // which keeps the two-column row complete.
                if (ticket.OperatorSignature != null)
                {
                    footer.AddCell(Image.GetInstance(ticket.OperatorSignature, BaseColor.BLACK));
                }
                else
                {
                    footer.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    footer.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.BLACK));
                }
                else
                {
                    footer.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(footer);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable footerMessage = PDFBase.CreateTable(new float[1] { 100f }, 4f, 0f, "none");
                // The leading carriage returns push the registration text down inside its cell.
                // Every value comes from Sender, which must be set by GeneratePDF.
                String messageRaw = "\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo + "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r";
                messageRaw = messageRaw + "Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " + Sender.WasteCarrierNo + " Issued by the Environmental Agency";

                // The cell spans two columns in a one-column table, and it is centred with no
                // border.
                PdfPCell messageContents = new PdfPCell(new Phrase(messageRaw, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                messageContents.Colspan = 2;
                messageContents.Border = 0;
                messageContents.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                footerMessage.AddCell(messageContents);
                PDFDocument.Add(footerMessage);
            }
            catch(Exception e)
            {
                // The message is read and dropped, and no new page is started. The caller's
                // NewPage ends the page either way.
                string x = e.Message;
            }
        }

        /// <summary>
        /// Builds a material ticket: a generic header, a four-column block of ticket, parking,
        /// cancellation, vehicle and tip details, addresses, a six-column item table, and two pairs
        /// of signatures. An exception here is rethrown, so it ends the whole generation instead of
        /// moving on to the next ticket.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();
                Font fntBold = TableDataFontBold;
                Font fnt = TableDataFont;

                //Header
                PDFDocument.Add(new Paragraph(" "));


                PdfPTable header = PDFBase.CreateTable(new float[4] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                header.SetWidths(new float[4] { 20f, 20f, 20f, 20f });
                header.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, fntBold));
                header.AddCell(new Phrase("Order No: " + ticket.OrderNo, fntBold));
                header.AddCell(new Phrase("Date: " + ticket.Date, fntBold));
                header.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), fntBold));

                header.SetWidths(new float[4] { 20f, 20f, 20f, 20f });
                // Convert.ToBoolean accepts only "True" or "False", ignoring case and surrounding
                // spaces. Any other non-empty text throws FormatException, which the catch below
                // rethrows.
                header.AddCell(new Phrase("Parking Ticket: " + (!String.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), fnt));
                // An empty value prints as zero, and any other value is parsed in the current
                // culture. "C" formats the amount with the culture's currency symbol and decimals.
                header.AddCell(new Phrase("Parking Ticket Charge: " + (String.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString("C"), fnt));
                header.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), fnt));
                header.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, fnt));

                header.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, fnt));
                header.AddCell(new Paragraph("Driver: " + ticket.Driver, fnt));
                // The tip ticket cells appear only when the tip number exists and differs from the
                // ticket's own number. Otherwise two blank cells keep the third row four cells
                // wide.
                if ((!String.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo))
                {
                    header.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, fnt));
                    header.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, fnt));
                }
                else
                {
                    header.AddCell(new Paragraph(" ", fnt));
                    header.AddCell(new Paragraph(" ", fnt));
                }
                // The notes cell is a lone fifth cell, so its row is completed with blank cells.
                if (!String.IsNullOrEmpty(ticket.ShortNotes))
                {
                    header.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, fnt));
                    header.CompleteRow();
                }
                PDFDocument.Add(header);

                PDFDocument.Add(new Paragraph(" "));

                //To and From
                PdfPTable toAndFrom = PDFBase.CreateTable(new float[2] { 50f, 50f }, 4f, 0f, "none");
                toAndFrom.SetWidths(new float[2] { 50f, 50f });

                toAndFrom.AddCell(new Phrase("Account Address:", fntBold));
                toAndFrom.AddCell(new Phrase("Delivery Address:", fntBold));
                // The account block starts with AccountNo rather than a name. The delivery block
                // has one more line than the account block, AddressNo followed by AddressName.
                toAndFrom.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                                                            ticket.AccountNo,
                                                            ticket.AccountAddressLine1,
                                                            ticket.AccountAddressLine2,
                                                            ticket.AccountAddressLine3,
                                                            ticket.AccountAddressLine4,
                                                            ticket.AccountAddressPostcode), fnt));
                toAndFrom.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                                                            ticket.AddressNo,
                                                            ticket.AddressName,
                                                            ticket.AddressLine1,
                                                            ticket.AddressLine2,
                                                            ticket.AddressLine3,
                                                            ticket.AddressLine4,
                                                            ticket.AddressPostcode), fnt));
                PDFDocument.Add(toAndFrom);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                //table
                PdfPTable itemTable = PDFBase.CreateTable(new float[] { 15f, 5f, 10f, 10f, 10f, 10f }, 4f, 0f, "none");
                itemTable.AddCell(new Paragraph("Product", fntBold));
                itemTable.AddCell(new Paragraph("SIC", fntBold));
                itemTable.AddCell(new Paragraph("EWC", fntBold));
                itemTable.AddCell(new Paragraph("Unit", fntBold));
                itemTable.AddCell(new Paragraph("Outlet", fntBold));
                itemTable.AddCell(new Paragraph("Qty", fntBold));

                // Select(x => x).ToList() iterates over a fresh list copy instead of
                // TransactionItems itself.
                foreach (TransactionSkipReportHelper.TransactionItemOut transactionItem in ticket.TransactionItems.Select(x => x).ToList())
                {
                    itemTable.AddCell(new Paragraph(transactionItem.Product, fnt));
                    itemTable.AddCell(new Paragraph(transactionItem.SicCode, fnt));
                    itemTable.AddCell(new Paragraph(transactionItem.EwcCode, fnt));
                    itemTable.AddCell(new Paragraph(transactionItem.UnitofSale, fnt));
                    itemTable.AddCell(new Paragraph(transactionItem.Outlet, fnt));
                    itemTable.AddCell(new Paragraph(transactionItem.Quantity.ToString(), fnt));
                }
                PDFDocument.Add(itemTable);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));
                
                // Cells fill two per row: the From labels, the From signatures, the To labels and
                // the To signatures. Each missing signature is replaced by an empty phrase so the
                // pairs stay aligned.
                PdfPTable footer = PDFBase.CreateTable(new float[2] { 50f, 50f }, 4f, 0f, "none");
                footer.SetWidths(new float[2] { 50f, 50f });
                //Sign Off
                footer.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, fnt));
                footer.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, fnt));

                if (ticket.FromOtherSignature != null)
                {
                    footer.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.BLACK));
                }
                else
                {
                    footer.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    footer.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.BLACK));
                }
                else
                {
                    footer.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                footer.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, fnt));
                footer.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, fnt));

                if (ticket.ToOtherSignature != null)
                {
                    footer.AddCell(Image.GetInstance(ticket.ToOtherSignature, BaseColor.BLACK));
                }
                else
                {
                    footer.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.ToEmployeeSigniture != null)
                {
                    footer.AddCell(Image.GetInstance(ticket.ToEmployeeSigniture, BaseColor.BLACK));
                }
                else
                {
                    footer.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(footer);
                // The material layout ends its own page, unlike the tonnage layout.
                PDFDocument.NewPage();
            }
            catch(Exception e)
            {
                // Rethrowing passes the failure through GenerateTickets and GenerateReportData to
                // GeneratePDF's caller.
                string x = e.Message;
                throw e;
            }
        }

        /// <summary>
        /// Builds a single-charge ticket: a generic header, two four-column detail rows, addresses,
        /// notes for permit products only, signature boxes and two photos. A failure is caught and
        /// a new page started, so the next ticket still begins on a fresh page.
        /// </summary>
        private void GenerateSingleChargeTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                //Get descriptions
                string productDesc = "";
                string product = "";
                string unitDesc = "";
                // The first item whose trimmed ActivityType is "K" provides the product code,
                // description and unit. When none matches, the header shows "Type: " and "Product:
                // () " with nothing filled in. An item with a null ActivityType throws here, which
                // lands in the catch.
                var mainProduct = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");

                if (mainProduct != null)
                {
                    product = mainProduct.Product;
                    productDesc = mainProduct.ProductDescription;
                    unitDesc = mainProduct.UnitofSaleDescription;
                }

                //Header
                PdfPTable header = PDFBase.CreateTable(new float[4] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                header.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                header.AddCell(new Phrase("Type: " + unitDesc, TableDataFontBold));
                header.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                header.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                // The empty fourth cell completes the four-column row, so iText renders the table.
                header.AddCell(new Phrase("", TableDataFontBold));
                PDFDocument.Add(header);

                PDFDocument.Add(new Paragraph(" "));


                Font fntNormal = TableDataFont;
                PdfPTable header2 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                header2.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                header2.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), fntNormal));
                header2.AddCell(new Phrase("Date: " + ticket.Date, fntNormal));
                header2.AddCell(new Phrase("Product: (" + product + ") " + productDesc, fntNormal));
                header2.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, fntNormal));
                PDFDocument.Add(header2);

                PDFDocument.Add(new Paragraph(" "));

                //To and From
                PdfPTable toAndFrom = PDFBase.CreateTable(new float[2] { 50f, 50f }, 4f, 0f, "none");
                toAndFrom.SetWidths(new float[2] { 50f, 50f });
                toAndFrom.AddCell(new Phrase("Account Address:", TableDataFontBold));
                toAndFrom.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                toAndFrom.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                                                            ticket.AccountNo,
                                                            ticket.AccountAddressLine1,
                                                            ticket.AccountAddressLine2,
                                                            ticket.AccountAddressLine3,
                                                            ticket.AccountAddressLine4,
                                                            ticket.AccountAddressPostcode), TableDataFont));
                toAndFrom.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                                                            ticket.AddressNo,
                                                            ticket.AddressName,
                                                            ticket.AddressLine1,
                                                            ticket.AddressLine2,
                                                            ticket.AddressLine3,
                                                            ticket.AddressLine4,
                                                            ticket.AddressPostcode), TableDataFont));
                PDFDocument.Add(toAndFrom);

                PDFDocument.Add(new Paragraph(" "));

                // The comparison is exact and untrimmed, so only the product codes "PERMIT" and
                // "PE" add the notes box.
                if (product == "PERMIT" || product == "PE")
                {
                    PdfPTable toAndFromNotes = PDFBase.CreateTable(new float[1] { 100f }, 4f, 0f, "none");
                    toAndFromNotes.AddCell(new Paragraph("Notes: " + ticket.Notes, fntNormal));
                    PDFDocument.Add(toAndFromNotes);
                }

                PDFDocument.Add(new Paragraph(" "));

                //Sign Off
                PdfPTable footer = PDFBase.CreateTable(new float[4] { 35f, 15f, 35f, 15f }, 4f, 0f, "none");
                footer.SetWidths(new float[4] { 35f, 15f, 35f, 15f });
                // With the 35/15/35/15 widths, each label spans a 35 and 15 pair. The signature
                // rows below then put the image in the 35-point column and an empty cell in the
                // 15-point one, so a signature never takes more than 35% of the width.
                footer.DefaultCell.Colspan = 2;
                footer.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                footer.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                footer.DefaultCell.Colspan = 1;

                if (ticket.FromOtherSignature != null)
                {
                    footer.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.BLACK));
                    footer.AddCell("");
                }
                else
                {
                    footer.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    footer.AddCell("");
                }

                if (ticket.DriverSignature != null)
                {
                    footer.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.BLACK));
                    footer.AddCell("");
                }
                else
                {
                    footer.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    footer.AddCell("");
                }
                PDFDocument.Add(footer);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable photos = PDFBase.CreateTable(new float[2] { 50f, 50f }, 4f, 0f, "none");
                photos.SetWidths(new float[2] { 50f, 50f });
                photos.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                photos.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                // A missing photo becomes an empty cell, so the two photo columns stay aligned.
                if (ticket.Photo1 != null)
                {
                    photos.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    photos.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    photos.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    photos.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(photos);
                PDFDocument.NewPage();
            }
            catch(Exception e)
            {
                // The catch ends the partly built page and starts a new one, so GenerateTickets
                // can carry on.
                string x = e.Message;
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Builds a skip ticket from several four-column blocks (type, times, waiting time,
        /// parking, skip numbers, tallies and weights, codes), then a declaration, addresses,
        /// vehicle, signatures, photos and the registration text. It can add a weighbridge ticket
        /// on a following page. A failure is caught and a new page started.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                //Get descriptions
                string productDesc = "";
                string product = "";
                string unitDesc = "";
                var mainProduct = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");

                if (mainProduct != null)
                {
                    product = mainProduct.Product;
                    productDesc = mainProduct.ProductDescription;
                    unitDesc = mainProduct.UnitofSaleDescription;
                }

                //Header
                PdfPTable header = PDFBase.CreateTable(new float[4] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                header.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                header.AddCell(new Phrase("Type: " + unitDesc, TableDataFontBold));
                header.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                header.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                header.AddCell(new Phrase("", TableDataFontBold));
                PDFDocument.Add(header);

                PDFDocument.Add(new Paragraph(" "));

                Font fntNormal = TableDataFont;
                PdfPTable header2 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                header2.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                header2.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), fntNormal));
                header2.AddCell(new Phrase("Date: " + ticket.Date, fntNormal));
                header2.AddCell(new Phrase("Product: (" + product + ") " + productDesc, fntNormal));
                header2.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, fntNormal));
                PDFDocument.Add(header2);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable header3 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                header3.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                header3.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, fntNormal));
                header3.AddCell(new Phrase("Time Start: " + ticket.TimeStart, fntNormal));
                header3.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, fntNormal));
                header3.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, fntNormal));
                PDFDocument.Add(header3);

                PDFDocument.Add(new Paragraph(" "));

                // Waiting time is detected by an item whose trimmed Product is exactly "WAITING
                // TIME". An item with a null Product throws here and ends the ticket in the catch.
                TransactionSkipReportHelper.TransactionItemOut waitingtime = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");

                PdfPTable header4 = PDFBase.CreateTable(new float[4] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                header4.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                header4.AddCell(new Phrase("Waiting Time: " + (waitingtime != null? "Yes": "No") , fntNormal));                
                // A missing waiting-time item prints 0.00. Otherwise PaymentTotal is converted to
                // decimal and printed with two decimals, so 15 shows as "15.00".
                header4.AddCell(new Phrase("Waiting Time Charge: " + ((waitingtime == null ? 0 : Convert.ToDecimal(waitingtime.PaymentTotal))).ToString("0.00") , fntNormal));
                header4.AddCell(new Phrase("Waste Type Code/Confirmed:", fntNormal));
                header4.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, fntNormal));

                PDFDocument.Add(header4);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable header5 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                header5.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                header5.AddCell(new Phrase("Parking Ticket: " + (!String.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket)? "Yes": "No" : "No") , fntNormal));
                // Unlike the material ticket, the value is printed with the plain decimal
                // ToString, not as currency.
                header5.AddCell(new Phrase("Parking Ticket Value: " + (String.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), fntNormal));
                header5.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ?  "Yes" : "No") , fntNormal)); 
                header5.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason , fntNormal));
               
                PDFDocument.Add(header5);

                PDFDocument.Add(new Paragraph(" "));

                string skipCol = "";
                string skipDel = "";
                // Only the first transaction item supplies the collected and delivered skip
                // numbers. The count check leaves both empty when there are no items.
                if (ticket.TransactionItems.Count > 0)
                {
                    skipCol = ticket.TransactionItems[0].SkipCollectedNo;
                    skipDel = ticket.TransactionItems[0].SkipDeliveredNo;
                }

                // The skip number row is left out entirely when both numbers are empty.
                if (!String.IsNullOrEmpty(skipCol) || !String.IsNullOrEmpty(skipDel))
                {
                    PdfPTable header6 = PDFBase.CreateTable(new float[4] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    header6.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    header6.AddCell(new Phrase("Skip Col No: " + skipCol , fntNormal));
                    header6.AddCell(new Phrase("Skip Del No: " + skipDel , fntNormal));
                    header6.AddCell(new Phrase("" , fntNormal));
                    header6.AddCell(new Phrase("" , fntNormal));
                    PDFDocument.Add(header6);
                    PDFDocument.Add(new Paragraph(" "));
                }

                // Eight cells make two full rows: the tallies with two blanks, then the gross,
                // tare and net weights with one blank.
                PdfPTable header7 = PDFBase.CreateTable(new float[4] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                header7.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                header7.AddCell(new Phrase("Tally 1: " + ticket.GrossTally , fntNormal));
                header7.AddCell(new Phrase("Tally 2: " + ticket.TareTally, fntNormal));
                header7.AddCell(new Phrase("" , fntNormal));
                header7.AddCell(new Phrase("" , fntNormal));
                header7.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight, fntNormal));
                header7.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight, fntNormal));
                header7.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight, fntNormal));
                header7.AddCell(new Phrase("", fntNormal));
                PDFDocument.Add(header7);

                PDFDocument.Add(new Paragraph(" "));


                PdfPTable header8 = PDFBase.CreateTable(new float[4] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                header8.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                header8.AddCell(new Phrase("SIC Code: " + ticket.SicCode, fntNormal));

                string ewcCode = "";
                // The first item's EWC code takes priority. The ticket-level EwcCode is used only
                // when there are no items.
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewcCode = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewcCode = ticket.EwcCode;
                }
                header8.AddCell(new Phrase("EWC Code: " + ewcCode, fntNormal));
                // The disposal site cell spans the last two columns, which completes the row after
                // the SIC and EWC cells.
                header8.DefaultCell.Colspan = 2;
                header8.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, fntNormal));
                PDFDocument.Add(header8);
                PDFDocument.Add(new Paragraph(" "));

                // A single full-width column, so the declaration text wraps across the whole page
                // width.
                PdfPTable header9 = PDFBase.CreateTable(new float[1]{100f}, 4f, 0f, "none");
                header9.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’" , fntNormal));
                PDFDocument.Add(header9);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable toAndFrom = PDFBase.CreateTable(new float[2] { 50f, 50f }, 4f, 0f, "none");
                toAndFrom.SetWidths(new float[2] { 50f, 50f });

                //To and From
                toAndFrom.AddCell(new Phrase("Account Address:", TableDataFontBold));
                toAndFrom.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                toAndFrom.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                                                            ticket.AccountNo,
                                                            ticket.AccountAddressLine1,
                                                            ticket.AccountAddressLine2,
                                                            ticket.AccountAddressLine3,
                                                            ticket.AccountAddressLine4,
                                                            ticket.AccountAddressPostcode), TableDataFont));
                toAndFrom.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                                                            ticket.AddressNo,
                                                            ticket.AddressName,
                                                            ticket.AddressLine1,
                                                            ticket.AddressLine2,
                                                            ticket.AddressLine3,
                                                            ticket.AddressLine4,
                                                            ticket.AddressPostcode), TableDataFont));
                PDFDocument.Add(toAndFrom);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable vehicleAndDriver = PDFBase.CreateTable(new float[1] { 100f }, 4f, 0f, "none");
                vehicleAndDriver.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, fntNormal));
                vehicleAndDriver.AddCell(new Paragraph("Driver: " + ticket.Driver, fntNormal));
                PDFDocument.Add(vehicleAndDriver);

                PDFDocument.Add(new Paragraph(" "));                

                //Sign Off
                PdfPTable footer = PDFBase.CreateTable(new float[4] { 35f, 15f, 35f, 15f }, 4f, 0f, "none");
                footer.SetWidths(new float[4] { 35f, 15f, 35f, 15f });
                footer.DefaultCell.Colspan = 2;
                footer.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                footer.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                footer.DefaultCell.Colspan = 1;

                if (ticket.FromOtherSignature != null)
                {
                    footer.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.BLACK));
                    footer.AddCell("");
                }
                else
                {
                    footer.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    footer.AddCell("");
                }

                if (ticket.DriverSignature != null)
                {
                    footer.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.BLACK));
                    footer.AddCell("");
                }
                else
                {
                    footer.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    footer.AddCell("");
                }
                PDFDocument.Add(footer);

                PDFDocument.Add(new Paragraph(" "));

                // The photos table also takes the registration text as a third row, so the photos
                // and the company details are added to the page together.
                PdfPTable photos = PDFBase.CreateTable(new float[2] { 50f, 50f }, 4f, 0f, "none");
                photos.SetWidths(new float[2] { 50f, 50f });
                photos.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                photos.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                if (ticket.Photo1 != null)
                {
                    photos.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    photos.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    photos.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    photos.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                // Built the same way as the tonnage ticket's text and also read from Sender. Here
                // the cell spans both photo columns.
                String messageRaw = "\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo + "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r";                
                messageRaw = messageRaw + "Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " + Sender.WasteCarrierNo + " Issued by the Environmental Agency";

                PdfPCell messageContents = new PdfPCell(new Phrase(messageRaw, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                messageContents.Colspan = 2;
                messageContents.Border = 0;                
                messageContents.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                photos.AddCell(messageContents);
                PDFDocument.Add(photos);
                PDFDocument.NewPage();


                // A weighbridge ticket follows on its own page only when it exists and its items'
                // NetValue sum is above zero. For example, items with NetValue 0 and 0 add
                // nothing.
                if (ticket.WeighbridgeTicket != null && ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                {
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch(Exception e)
            {
                // The skip page ends here even after a failure, so a half-built ticket does not
                // run into the next one.
                string message = e.Message;
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Add generic header for using various page formats
        /// </summary>
        private void AddTicketGenericHeader()
        {
            // Draws the image-and-address block at the top of each ticket unless the format is
            // Plain. GeneratePDF sets Email, so within this class the block is drawn.
            if (PDFBase.PageFormatType != PDFBase.FormatType.Plain)
            {
                PdfPTable headerImageContainer = PDFBase.CreateTable(new float[] { 70f, 5f, 25f }, 4f, 0f, "none");
                headerImageContainer.SetWidths(new float[] { 70f, 5f, 25f });

                PdfPTable headerImage = null;

                // The image goes into a nested one-column table with zero padding and no border,
                // so it sits flush in the 70% column. Scaling it to fit 160 by 65 points shrinks
                // it from the size AddBackground used.
                if (hi != null)
                {
                    hi.ScaleToFit(160, 65);
                    headerImage = PDFBase.CreateTable(new float[] { 100f }, 0f, 0f, "none");
                    headerImage.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    PdfPCell imgCell = new PdfPCell(hi);
                    imgCell.BorderWidth = (float)0.0;
                    imgCell.Padding = (float)0.0;
                    imgCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    imgCell.PaddingBottom = (float)0.0;
                    headerImage.AddCell(imgCell);
                    headerImageContainer.AddCell(headerImage);
                }
                else
                {
                    headerImageContainer.AddCell(" ");
                }
                // The blank 5% column separates the image from the centred text block in the last
                // 25% column.
                headerImageContainer.AddCell(" ");
                headerImageContainer.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                headerImageContainer.AddCell(new Phrase("\r\rExample Haulage" +
                                                        "\rWASTE TRANSFER NOTE" +
                                                        "\r1 Example Street" +
                                                        "\rSampletown" +
                                                        "\rAB1 2CD" +
                                                        "\rTel: 01632 960000" +
                                                        "\rFax: 01632 960001", TableDataFontBold));
                PDFDocument.Add(headerImageContainer);
            }
        }

        /// <summary>
        /// Writes the lower part of an invoice page: payment terms on invoices, the delivery
        /// address on every page, and the totals box only when includeFooterTotals is true.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte contentByte = pdfWrite.DirectContent;
            ColumnText column = new ColumnText(contentByte);

            // Credit notes get no payment terms line. The delivery address box below still uses
            // the same column object.
            if (!_reportItems[CurrentRecord].CreditNote)
            {
                Phrase p = new Phrase("OUR PAYMENT TERMS ARE STRICTLY NETT MONTHLY\n", TableDataFontBoldLarger);
                column.SetSimpleColumn(p, 40, 140, 350, 205, 12, Element.ALIGN_LEFT);
                column.Go();
            }

            List<string> deliveryAddress = new List<string>();
            PDFBase.Address delAddress = _reportItems[CurrentRecord].DeliveryAddress;

            if (!String.IsNullOrEmpty(delAddress.Name))
                deliveryAddress.Add(delAddress.Name);
            if (!String.IsNullOrEmpty(delAddress.Address1))
                deliveryAddress.Add(delAddress.Address1);
            if (!String.IsNullOrEmpty(delAddress.Address2))
                deliveryAddress.Add(delAddress.Address2);
            if (!String.IsNullOrEmpty(delAddress.Address3))
                deliveryAddress.Add(delAddress.Address3);
            if (!String.IsNullOrEmpty(delAddress.Address4))
                deliveryAddress.Add(delAddress.Address4);
            if (!String.IsNullOrEmpty(delAddress.Address5))
                deliveryAddress.Add(delAddress.Address5);
            if (!String.IsNullOrEmpty(delAddress.Postcode))
                deliveryAddress.Add(delAddress.Postcode);

            // Built like the invoice address in AddHeader: empty parts are skipped and the rest
            // are joined with carriage returns. It goes in the delivery box that AddBackground
            // outlines from y 70 to 160.
            Phrase pp = new Phrase(String.Join("\r", deliveryAddress.ToArray()), TableDataFontLarger);
            column.SetSimpleColumn(pp, 40, 70, 300, 158, 12, Element.ALIGN_LEFT);
            column.Go();

            string vatCode = _reportItems[CurrentRecord].VatCode;
            string vatRate = _reportItems[CurrentRecord].VatRate.ToString();

            if (includeFooterTotals)
            {
                // SetTotalWidth gives the two columns 130 and 65 points absolute width, which
                // WriteSelectedRows needs to place the table.
                PdfPTable financialTable = PDFBase.CreateTable(new float[2] { 0f, 0f }, 5f, 0f, "black");
                financialTable.SetTotalWidth(new float[] { 130, 65 });
                // Four rows of 24 points written from y 175 fill down to y 79, inside the ruled
                // box from 80 to 178 that AddBackground draws.
                financialTable.DefaultCell.FixedHeight = 24f;
                financialTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                financialTable.AddCell(new Phrase("GOODS", TableDataFontLarger));
                // DefaultCell settings apply to cells added after them, so the alignment is
                // switched before each cell: labels left, amounts right.
                financialTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                // GOODS adds NetExcludingTax over all of the record's products, not only the rows
                // on this page. Net, VAT and TOTAL are taken as given from the record.
                financialTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Products.Sum(ii => ii.NetExcludingTax)), TableDataFontLarger));
                financialTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                financialTable.AddCell(new Phrase("Net", TableDataFontLarger));
                financialTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                financialTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
                financialTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                // The rate is printed with VatRate's own ToString followed by "%", so its decimals
                // depend on the stored value's type and scale.
                financialTable.AddCell(new Phrase("VAT @ " + vatRate + "%", TableDataFontLarger));
                financialTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                financialTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));
                financialTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                financialTable.AddCell(new Phrase("TOTAL", TableDataFontLarger));
                financialTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                financialTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total), TableDataFontLarger));
                // Rows 0 to 4 write all four rows: GOODS, Net, VAT and TOTAL.
                financialTable.WriteSelectedRows(0, 4, 365, 175, contentByte);
            }
        }

        /// <summary>
        /// Appends eight cells, one row of an eight-column table, with the first column centred and
        /// the second left-aligned. The third and sixth columns are shaded with the highlight
        /// colour. Afterwards DefaultCell is left white and centred for any later cells.
        /// </summary>
        private void AddProduct(string orderNo, string product, string baseDivider, string binsonsite, string visits, decimal collectionPerMonth, decimal unitprice, decimal price, PdfPTable table)
        {
            Font fnt1 = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(new Phrase(orderNo, fnt1));
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(new Phrase(product, fnt1));
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            // The shading is turned on just before the third cell and reset straight after it. The
            // same pattern repeats for the sixth cell, so only those two columns are shaded.
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(baseDivider, fnt1));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.AddCell(new Phrase(binsonsite, fnt1));
            table.AddCell(new Phrase(visits, fnt1));
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            // Whole counts drop their decimals. For example, 4.00 prints as "4",
            // while 4.50 stays "4.50".
            table.AddCell(new Phrase(collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth).ToString() : collectionPerMonth.ToString(), fnt1));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(new Phrase(String.Format("{0:C}", unitprice), fnt1));
            table.AddCell(new Phrase(String.Format("{0:C}", price), fnt1));
        }

        /// <summary>
        /// Builds a six-column table from a header row plus one row per product from index from up
        /// to, but not including, to. It writes the table below the top of the line-item box drawn
        /// by AddBackground.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte contentByte = pdfWrite.DirectContent;

            PdfPTable invoiceLines = PDFBase.CreateTable(new float[6] { 0f, 0f, 0f, 0f, 0f, 0f }, 4f, 0f, "none");
            // The absolute widths add up to 525 points. Written from x 23, the table ends at x
            // 548, inside the box that runs from 20 to 560.
            invoiceLines.SetTotalWidth(new float[] { 65, 85, 180, 65, 65, 65 });
            // The 22-point fixed height applies only to the header cells. Setting it back to 0
            // afterwards lets each product row grow to fit its two-line description or quantity.
            invoiceLines.DefaultCell.FixedHeight = 22f;
            invoiceLines.AddCell(new Phrase("DATE", TableDataFont));
            invoiceLines.AddCell(new Phrase("TICKET No.", TableDataFont));
            invoiceLines.AddCell(new Phrase("PRODUCT", TableDataFont));
            invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            invoiceLines.AddCell(new Phrase("QUANTITY", TableDataFont));
            invoiceLines.AddCell(new Phrase("RATE", TableDataFont));
            invoiceLines.AddCell(new Phrase("AMOUNT", TableDataFont));
            invoiceLines.DefaultCell.FixedHeight = 0f;

            Font fnt1 = TableDataFont;

            int i = 0;
            // i keeps its final value after the loop, which is equal to to, and the
            // WriteSelectedRows call below reads it.
            for (i = from; i < to; i++)
            {
                PDFInvoiceItem.Product itemProduct = _reportItems[CurrentRecord].Products[i];
                invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                invoiceLines.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", itemProduct.Date), fnt1));
                invoiceLines.AddCell(new Phrase(itemProduct.TicketNo, fnt1));
                var description = itemProduct.ProductName;

                // The confirmed waste type goes on a second line of the product cell, and its
                // description is appended after a dash. Either part is left out when it is empty.
                if (!String.IsNullOrEmpty(itemProduct.WasteTypeConfirmed))
                {
                    description = description + "\r\n" + itemProduct.WasteTypeConfirmed;
                }

                if (!String.IsNullOrEmpty(itemProduct.WasteTypeConfirmedDesc))
                {
                    description = description + " - " + itemProduct.WasteTypeConfirmedDesc;
                }

                invoiceLines.AddCell(new Phrase(description, TableDataFont));
                invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                // The quantity and its unit description are stacked on two lines in the
                // right-aligned quantity cell.
                invoiceLines.AddCell(new Phrase(itemProduct.Qty.ToString() + "\r\n" + itemProduct.UnitDesc, fnt1));
                invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                invoiceLines.AddCell(new Phrase(String.Format("{0:C}", itemProduct.UnitPrice), fnt1));
                invoiceLines.AddCell(new Phrase(String.Format("{0:C}", itemProduct.Net), fnt1));
            }

            // The table holds 1 + (to - from) rows, and the end row passed is 2 * to - from. On a
            // single page of 9 products that is 18 against 10 rows, so iText writes every row that
            // exists, and the top edge is at y 546.
            invoiceLines.WriteSelectedRows(0, (to - from + i), 23, 546, contentByte);
        }

        /// <summary>
        /// Produces the same six-column layout and placement as AddCreditNoteRows, using the
        /// TableDataFont field directly. It is chosen for ContractAdvance invoices that are not
        /// credit notes.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte contentByte = pdfWrite.DirectContent;

            PdfPTable invoiceLines = PDFBase.CreateTable(new float[6] { 0f, 0f, 0f, 0f, 0f, 0f }, 4f, 0f, "none");
            invoiceLines.SetTotalWidth(new float[] { 65, 85, 180, 65, 65, 65 });
            invoiceLines.DefaultCell.FixedHeight = 22f;
            invoiceLines.AddCell(new Phrase("DATE", TableDataFont));
            invoiceLines.AddCell(new Phrase("TICKET No.", TableDataFont));
            invoiceLines.AddCell(new Phrase("PRODUCT", TableDataFont));
            invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            invoiceLines.AddCell(new Phrase("QUANTITY", TableDataFont));
            invoiceLines.AddCell(new Phrase("RATE", TableDataFont));
            invoiceLines.AddCell(new Phrase("AMOUNT", TableDataFont));
            invoiceLines.DefaultCell.FixedHeight = 0f;

            int i = 0;
            for (i = from; i < to; i++)
            {
                PDFInvoiceItem.Product itemProduct = _reportItems[CurrentRecord].Products[i];
                invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                invoiceLines.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", itemProduct.Date), TableDataFont));
                invoiceLines.AddCell(new Phrase(itemProduct.TicketNo, TableDataFont));
                var description = itemProduct.ProductName;

                if (!String.IsNullOrEmpty(itemProduct.WasteTypeConfirmed))
                {
                    description = description + "\r\n" + itemProduct.WasteTypeConfirmed;
                }

                if (!String.IsNullOrEmpty(itemProduct.WasteTypeConfirmedDesc))
                {
                    description = description + " - " + itemProduct.WasteTypeConfirmedDesc;
                }

                invoiceLines.AddCell(new Phrase(description, TableDataFont));
                invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                invoiceLines.AddCell(new Phrase(itemProduct.Qty.ToString() + "\r\n" + itemProduct.UnitDesc, TableDataFont));
                invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                invoiceLines.AddCell(new Phrase(String.Format("{0:C}", itemProduct.UnitPrice), TableDataFont));
                invoiceLines.AddCell(new Phrase(String.Format("{0:C}", itemProduct.Net), TableDataFont));
            }

            // As in the other row methods, i equals to here, so the end row is 2 * to - from. For
            // the range 9 to 18 that gives 27, past the 10 rows built, so all of them are written.
            invoiceLines.WriteSelectedRows(0, (to - from + i), 23, 546, contentByte);
        }

        /// <summary>
        /// Same layout and placement as the other row methods. It is chosen for Arrears invoices
        /// whose ItemGroupType is the character code of 'C'. These records also get the
        /// consolidated site message set in GenerateReportData.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte contentByte = pdfWrite.DirectContent;

            PdfPTable invoiceLines = PDFBase.CreateTable(new float[6] { 0f, 0f, 0f, 0f, 0f, 0f }, 4f, 0f, "none");
            invoiceLines.SetTotalWidth(new float[] { 65, 85, 180, 65, 65, 65 });
            invoiceLines.DefaultCell.FixedHeight = 22f;
            invoiceLines.AddCell(new Phrase("DATE", TableDataFont));
            invoiceLines.AddCell(new Phrase("TICKET No.", TableDataFont));
            invoiceLines.AddCell(new Phrase("PRODUCT", TableDataFont));
            invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            invoiceLines.AddCell(new Phrase("QUANTITY", TableDataFont));
            invoiceLines.AddCell(new Phrase("RATE", TableDataFont));
            invoiceLines.AddCell(new Phrase("AMOUNT", TableDataFont));
            invoiceLines.DefaultCell.FixedHeight = 0f;

            Font fnt1 = TableDataFont;

            int i = 0;
            for (i = from; i < to; i++)
            {
                PDFInvoiceItem.Product itemProduct = _reportItems[CurrentRecord].Products[i];
                invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                invoiceLines.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", itemProduct.Date), fnt1));
                invoiceLines.AddCell(new Phrase(itemProduct.TicketNo, fnt1));
                var description = itemProduct.ProductName;

                if (!String.IsNullOrEmpty(itemProduct.WasteTypeConfirmed))
                {
                    description = description + "\r\n" + itemProduct.WasteTypeConfirmed;
                }

                if (!String.IsNullOrEmpty(itemProduct.WasteTypeConfirmedDesc))
                {
                    description = description + " - " + itemProduct.WasteTypeConfirmedDesc;
                }

                invoiceLines.AddCell(new Phrase(description, TableDataFont));
                invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                invoiceLines.AddCell(new Phrase(itemProduct.Qty.ToString() + "\r\n" + itemProduct.UnitDesc, fnt1));
                invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                invoiceLines.AddCell(new Phrase(String.Format("{0:C}", itemProduct.UnitPrice), fnt1));
                invoiceLines.AddCell(new Phrase(String.Format("{0:C}", itemProduct.Net), fnt1));
            }

            // The end row follows the same 2 * to - from formula as the other row methods.
            invoiceLines.WriteSelectedRows(0, (to - from + i), 23, 546, contentByte);
        }

        /// <summary>
        /// Same layout and placement as the other row methods. It is used for Arrears invoices with
        /// any other ItemGroupType.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            PdfContentByte contentByte = pdfWrite.DirectContent;

            PdfPTable invoiceLines = PDFBase.CreateTable(new float[6] { 0f, 0f, 0f, 0f, 0f, 0f }, 4f, 0f, "none");
            invoiceLines.SetTotalWidth(new float[] { 65, 85, 180, 65, 65, 65 });
            invoiceLines.DefaultCell.FixedHeight = 22f;
            invoiceLines.AddCell(new Phrase("DATE", TableDataFont));
            invoiceLines.AddCell(new Phrase("TICKET No.", TableDataFont));
            invoiceLines.AddCell(new Phrase("PRODUCT", TableDataFont));
            invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            invoiceLines.AddCell(new Phrase("QUANTITY", TableDataFont));
            invoiceLines.AddCell(new Phrase("RATE", TableDataFont));
            invoiceLines.AddCell(new Phrase("AMOUNT", TableDataFont));
            invoiceLines.DefaultCell.FixedHeight = 0f;


            int i = 0;
            for (i = from; i < to; i++)
            {
                PDFInvoiceItem.Product itemProduct = _reportItems[CurrentRecord].Products[i];
                invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                invoiceLines.AddCell(new Phrase(string.Format("{0:dd-MM-yyyy}", itemProduct.Date), TableDataFont));
                invoiceLines.AddCell(new Phrase(itemProduct.TicketNo, TableDataFont));
                var description = itemProduct.ProductName;

                if (!String.IsNullOrEmpty(itemProduct.WasteTypeConfirmed))
                {
                    description = description + "\r\n" + itemProduct.WasteTypeConfirmed;
                }

                if (!String.IsNullOrEmpty(itemProduct.WasteTypeConfirmedDesc))
                {
                    description = description + " - " + itemProduct.WasteTypeConfirmedDesc;
                }

                invoiceLines.AddCell(new Phrase(description, TableDataFont));
                invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                invoiceLines.AddCell(new Phrase(itemProduct.Qty.ToString() + "\r\n" + itemProduct.UnitDesc, TableDataFont));
                invoiceLines.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                invoiceLines.AddCell(new Phrase(String.Format("{0:C}", itemProduct.UnitPrice), TableDataFont));
                invoiceLines.AddCell(new Phrase(String.Format("{0:C}", itemProduct.Net), TableDataFont));
            }

            // The end row is worked out as in the other row methods. With from and to both 0, when
            // a record has no products, the end row is 0 and the range written is empty.
            invoiceLines.WriteSelectedRows(0, (to - from + i), 23, 546, contentByte);
        }
    }
}
