/*
 * Builds A4 invoice and credit-note PDFs with iTextSharp into a MemoryStream, giving each
 * PDFInvoiceItem one or more pages. GeneratePDF stores the items, sender and settings in fields
 * and opens the document. It then hands control to GenerateReportData, which walks the items by
 * the thread-static CurrentRecord index and splits each record's product rows into page-sized
 * slices. Each page is built in a fixed order: AddHeader, AddMessageBoxes, AddDataRows for one
 * slice, then AddFooter, which draws the VAT, totals and company panel at fixed coordinates on the
 * writer's direct content. The Add* methods read the current record through CurrentRecord rather
 * than through parameters, so they only work inside that loop. The product table's columns depend
 * on whether the record is a credit note, a contract advance or an arrears invoice, and on whether
 * a consolidated group or haulier references are present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using System.IO;
using FenbeNia;


namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Renders invoices page by page. The layout fields below are rebuilt for each page, while
    /// extraSettings and the static fields carry over between records, and the static ones also
    /// carry over between instances on the same thread.
    /// </summary>
    public class PDFInvoiceHelper4 : PDFInvoiceBase
    {
        /// <summary>
        /// Top block of a page: a five-column grid of margin, left panel, gap, right panel and
        /// margin, which holds cellLeft and cellRight. GenerateMainTable replaces all three on
        /// every AddHeader call, so no content from an earlier page carries over.
        /// </summary>
        private PdfPTable dtMain;
        private PdfPCell cellLeft, cellRight;

        /// <summary>
        /// Bottom block of a page, built the same way as dtMain. GenerateMainBottomTable replaces
        /// it and both cells on every AddFooter call.
        /// </summary>
        private PdfPTable dtMainBottom;
        private PdfPCell cellLeftBottom, cellRightBottom;

        /// <summary>
        /// Static per thread, so its value is shared by every instance of this class on the same thread.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Settings for the whole run. GenerateReportData rewrites AddressPosition and
        /// ContractServicesHeaderMessage on this object before each record, and AddMessageBoxes and
        /// AddFooter read it afterwards.
        /// </summary>
        private ExtraSettings extraSettings;

        /// <summary>
        /// Index into _reportItems of the record being rendered. It is reset to 0 at the start of
        /// GenerateReportData and advanced after each record's last page.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;

        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream. AddFooter uses its DirectContent
        /// for the blocks it places at absolute positions.
        /// </summary>
        public PdfWriter pdfWrite;

        /// <summary>
        /// Header and footer images, loaded once per GeneratePDF call from Sender's image URLs and
        /// reused on every page of every record. When fi is null, AddFooter draws no footer image.
        /// </summary>
        private Image hi, fi;

        /// <summary>
        /// Grey background for the two highlighted contract-advance columns, used in both the
        /// header row and the data rows.
        /// </summary>
        string _advanceHighlightColor = "#E2E2E2";

        /// <summary>
        /// Shared fonts sized from TableContentFontSize. Small is one point below it, so a base
        /// size of 8 gives 7-point text.
        /// </summary>
        private Font Normal = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize, Font.NORMAL, BaseColor.BLACK);
        private Font Small = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize - 1, Font.NORMAL, BaseColor.BLACK);
        private Font BoldUnderlined = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize, Font.BOLD | Font.UNDERLINE, BaseColor.BLACK);

        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// Creates an A4 document with the given margins and attaches a PdfWriter that writes into
        /// a new DocumentMemoryStream. The Document constructor takes left, right, top and bottom,
        /// so the padding arguments are reordered on the next line.
        /// </summary>
        public PDFInvoiceHelper4(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            this.PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // itsEvents receives the writer's page events. Its handlers are empty, so they add
            // nothing to the pages.
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same as the four-argument constructor, but it also sets the writer's CloseStream flag
        /// from closeWriterOpen.
        /// </summary>
        public PDFInvoiceHelper4(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            this.PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // With false, closing PDFDocument in GeneratePDF leaves DocumentMemoryStream open, so
            // the stream can be rewound and read. With true, the writer closes the stream together
            // with the document.
            pdfWrite.CloseStream = closeWriterOpen;

        }

        /// <summary>
        /// Renders every item into the stream and returns that stream. ReportTitle and
        /// PageFormatType are set through the PDFBase class name and Sender is thread-static, so
        /// these values also change for any other code that reads them on this thread.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format)
        {
            PDFBase.ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            PDFBase.PageFormatType = format;
            extraSettings = _extraSettings;
            // The document must be opened before anything is added. GenerateReportData only adds
            // content, and Close then finishes the PDF and writes it out to the stream.
            PDFDocument.Open();
            GenerateReportData();
            PDFDocument.Close();
            // The first constructor leaves CloseStream at the writer's default of true, so Close
            // has already closed the MemoryStream and setting Position throws. The empty catch
            // lets that closed stream be returned unchanged. With CloseStream false, the caller
            // gets the stream rewound to its start.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Drives the page layout. It loads the header and footer images, then for each record
        /// works out how many product rows fit on a page and writes the header, message boxes, rows
        /// and footer for each page.
        /// </summary>
        private void GenerateReportData()
        {

            iTextSharp.text.BaseColor varCol = BaseColor.BLACK;
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);
            // Keeps the caller's values so that each record can start from them again after a
            // consolidated record has overwritten them.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            // Resetting the index lets a second GeneratePDF call on this thread start again at the
            // first record.
            CurrentRecord = 0;

            // Each record is one invoice or credit note. An empty list writes no pages.
            // CurrentRecord is static per thread, so it is shared by every instance on the same
            // thread and read by all the Add* methods below.
            while (CurrentRecord != _reportItems.Count)
            {
                // For consolidated arrears records, the shared extraSettings is changed here. It is
                // set back to the values it had at the start of the run before each record.
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                // A consolidated ('C') arrears record moves the address to the left and turns the
                // header message into a site line. AddMessageBoxes then shows that line in the
                // plain message box, because the record is not a contract advance.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType==InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }

                AddHeader();
                AddMessageBoxes();
                // Row budget per page. It drops by 2 for the contract box of a non-credit contract
                // advance, by 4 when FooterSubImg is drawn, and by 2 when an invoice run message
                // box is shown. The smallest budget is therefore 16 - 2 - 4 - 2 = 8.
                var maxRowsPerPage = 16;
                if (_reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && !_reportItems[CurrentRecord].CreditNote)
                {
                    maxRowsPerPage -= 2;
                }

                if (extraSettings.FooterSubImg != null)
                {
                    maxRowsPerPage -= 4;
                }

                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    maxRowsPerPage -= 2;
                }

                // A record that fits within the budget goes on one page, with the totals footer.
                // AddHeader reads Products.First(), so each record needs at least one product; an
                // empty list makes First throw InvalidOperationException before this point.
                if (_reportItems[CurrentRecord].Products.Count <= maxRowsPerPage)
                {
                    AddDataRows(0, _reportItems[CurrentRecord].Products.Count);
                    AddFooter(true);

                }
                else
                {
                    // Paging loop over slices from 'from' up to but not including 'to', each of
                    // maxRow rows. With 20 products and a budget of 8, the slices are 0-8, 8-16
                    // and 16-20. On the third pass 16 + 8 >= 20, so to is clamped to 20 and isLast
                    // is set.
                    var maxRow = maxRowsPerPage;
                    var from = 0;
                    var isLast = false;
                    while (from < _reportItems[CurrentRecord].Products.Count)
                    {
                        var to = from + maxRow;
                        if (from + maxRow >= _reportItems[CurrentRecord].Products.Count)
                        {
                            to = _reportItems[CurrentRecord].Products.Count;
                            isLast = true;
                        }

                        // The first slice uses the header already written above this loop. Each
                        // later slice starts a new page and repeats the header and the message
                        // boxes.
                        if (from > 0)
                        {
                            PDFDocument.NewPage();
                            AddHeader();
                            AddMessageBoxes();
                        }

                        AddDataRows(from, to);

                        // Only the last page gets the totals and bank details. Earlier pages get
                        // the VAT panel and the company footer without them.
                        if (isLast)
                        {
                            AddFooter(true);
                        }
                        else
                        {
                            AddFooter(false);
                        }

                        // from advances by the full budget even after to was clamped, so the loop
                        // ends once from reaches or passes Count.
                        from = from + maxRow;
                    }
                }
                // Every record ends with a page break, so the next record's header starts on a new
                // page.
                PDFDocument.NewPage();
                CurrentRecord++;
            }
        }

        

        /// <summary>
        /// Writes the top of a page in three parts. First comes a title row with the company name,
        /// document type and number, and the header image. Next come the address and account/date
        /// panels in dtMain, and last a spacer line.
        /// </summary>
        private void AddHeader()
        {
            //Calculate invoice type
            string invoiceType = "Invoice";
            // The same word labels the title and the address box, e.g. CREDIT 1042 and Credit
            // Address.
            if (_reportItems[CurrentRecord].CreditNote) invoiceType = "Credit";



            // Five relative columns: thin margins around the title (200), a 60-unit gap and the
            // header image (200). The widths are scaled to 100% of the page width.
            PdfPTable dtInvoiceN = new PdfPTable(new float[] { 5f, 200f, 60f, 200f, 5f });
            dtInvoiceN.DefaultCell.Padding = 0;
            dtInvoiceN.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
            dtInvoiceN.SetWidths(new float[] { 5f, 200f, 60f, 200f, 5f });
            dtInvoiceN.WidthPercentage = 100;
            dtInvoiceN.DefaultCell.BorderWidth = 0;

            dtInvoiceN.AddCell(new Phrase(" ", Normal));
            // The \r characters separate the sender name from the upper-cased type and invoice id
            // inside one phrase, which is set in bold Helvetica four points above
            // TableHeaderFontSize.
            string compName = string.Format("\r{0}\r\r{1} {2}", Sender.Name, invoiceType.ToUpper(), _reportItems[CurrentRecord].InvoiceId.ToString());
            dtInvoiceN.AddCell(new Phrase(compName, FontFactory.GetFont("Helvetica-Bold", TableHeaderFontSize + 4, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
            dtInvoiceN.AddCell(new Phrase(" ", Normal));

            // The image sits in its own one-column table, right-aligned with no padding, so it
            // lines up with the right edge of its column.
            PdfPTable headerImage = null;
            if (hi != null)
            {
                headerImage = PDFBase.CreateTable(new float[] { 100f }, 0, 0, "none");
                headerImage.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                var hcell = new PdfPCell(hi);
                hcell.BorderWidth = 0;
                hcell.Padding = 0;
                hcell.HorizontalAlignment = Element.ALIGN_RIGHT;
                hcell.PaddingBottom = 0;
                headerImage.AddCell(hcell);
            }
            dtInvoiceN.AddCell(headerImage);
            dtInvoiceN.AddCell(new Phrase(" ", Normal));

            // dtInvoiceN is added before GenerateMainTable runs. dtMain is added near the end of
            // this method, once both of its rows are complete.
            PDFDocument.Add(dtInvoiceN);
            GenerateMainTable();

            // A short blank phrase in the Small font pushes the address boxes down from the title.
            cellLeft.AddElement(new Phrase("\r\r\r", Small));
            PdfPTable dt5 = PDFBase.CreateTable(new float[] { 100f }, 5f, 1f, "lightgrey");
            dt5.AddCell(new Phrase(string.Format("{0} Address", invoiceType), BoldUnderlined));
            // MinimumHeight and PaddingLeft are set after the title cell, so they apply only to
            // the address body cell. The 70-point minimum gives both address boxes at least the
            // same height.
            dt5.DefaultCell.MinimumHeight = 70;
            dt5.DefaultCell.PaddingLeft = 20;
            // Six parts: name, four address lines and postcode. Empty parts still leave their
            // separator in the text.
            dt5.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}",
                _reportItems[CurrentRecord].InvoiceAddress.Name,
                _reportItems[CurrentRecord].InvoiceAddress.Address1,
                _reportItems[CurrentRecord].InvoiceAddress.Address2,
                _reportItems[CurrentRecord].InvoiceAddress.Address3,
                _reportItems[CurrentRecord].InvoiceAddress.Address4,
                _reportItems[CurrentRecord].InvoiceAddress.Postcode), Small));
            cellLeft.AddElement(dt5);

            cellRight.AddElement(new Phrase("\r\r\r", Small));

            PdfPTable dt6 = PDFBase.CreateTable(new float[] { 100f }, 5f, 1f, "lightgrey");
            dt6.AddCell(new Phrase("Delivery Address", BoldUnderlined));
            dt6.DefaultCell.MinimumHeight = 70;
            // The delivery box has no name line. It uses five address lines plus the postcode.
            dt6.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}",
                _reportItems[CurrentRecord].DeliveryAddress.Address1,
                _reportItems[CurrentRecord].DeliveryAddress.Address2,
                _reportItems[CurrentRecord].DeliveryAddress.Address3,
                _reportItems[CurrentRecord].DeliveryAddress.Address4,
                _reportItems[CurrentRecord].DeliveryAddress.Address5,
                _reportItems[CurrentRecord].DeliveryAddress.Postcode), Small));
            cellRight.AddElement(dt6);

            // First row of dtMain: margin, invoice address, gap, delivery address and margin.
            // These five cells fill the five columns exactly.
            dtMain.AddCell(" ");
            dtMain.AddCell(cellLeft);
            dtMain.AddCell(" ");
            dtMain.AddCell(cellRight);
            dtMain.AddCell(" ");

            //Create inner table
            PdfPTable account = PDFBase.CreateTable(new float[] { 50f, 50f }, 5f, 0f, "none");
            account.AddCell(new Phrase("\rAccount No.", BoldUnderlined));
            account.AddCell(new Phrase("\r" + _reportItems[CurrentRecord].AccountNo, Small));
            account.AddCell(new Phrase("Order No.", BoldUnderlined));
            // The order number comes from the first product only. When that product's OrderNo is
            // null or empty, its ItemCustomerOrderNo is shown instead.
            string orderNumber = _reportItems[CurrentRecord].Products.First().OrderNo;
            account.AddCell(new Phrase(!string.IsNullOrEmpty(orderNumber) ? orderNumber : _reportItems[CurrentRecord].Products.First().ItemCustomerOrderNo, Small)); //Only display first order no as per req.

            // Second row of dtMain: margin, account table, gap, date table and margin. Its five
            // cells are added across the blocks above and below.
            dtMain.AddCell(" ");
            dtMain.AddCell(account);
            dtMain.AddCell(" ");

            //Create inner table
            account = PDFBase.CreateTable(new float[] { 50f, 50f }, 5f, 0f, "none");
            account.AddCell(new Phrase("\rInvoice Date.", BoldUnderlined));
            account.AddCell(new Phrase("\r" + _reportItems[CurrentRecord].InvoiceDate.ToString("dd MMM yyyy"), Small));

            // The crediting row is added only when CreditingDocumentId has text, so the date table
            // is either one or two rows tall.
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditingDocumentId))
            {
                account.AddCell(new Phrase("Crediting Invoice.", BoldUnderlined));
                account.AddCell(new Phrase(_reportItems[CurrentRecord].CreditingDocumentId ?? "", Small));
            }

            dtMain.AddCell(account);
            dtMain.AddCell(" ");
            PDFDocument.Add(dtMain);

            // A blank line separates the header block from the message boxes.
            PDFDocument.Add(new Phrase(" ", Small));
        }

        /// <summary>
        /// Adds up to three bordered notices below the header: a credit reason, a contract or
        /// general header message, and the invoice run message. Each is inset by a 5/500/5 table
        /// with empty side cells, and a blank line follows them.
        /// </summary>
        private void AddMessageBoxes()
        {
            if (_reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
            {
                PdfPTable dtCredit = PDFBase.CreateTable(new float[] { 5f, 500f, 5f }, 5f, 0f, "none");

                PdfPCell messageCell = new PdfPCell();
                messageCell.BorderWidth = 1f;
                messageCell.Padding = 5f;
                messageCell.BorderColor = WebColors.GetRgbColor("lightgrey");


                // Two columns in a 20/90 ratio: a bold 8-point label and the reason in 7-point
                // text.
                PdfPTable _creditOutNoteMessageBox = PDFBase.CreateTable(new float[] { 20f, 90f }, 5f, 0f, "lightgrey");
                _creditOutNoteMessageBox.AddCell(new Phrase("Credit Reason", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                _creditOutNoteMessageBox.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                messageCell.AddElement(_creditOutNoteMessageBox);

                dtCredit.AddCell("");
                dtCredit.AddCell(messageCell);
                dtCredit.AddCell("");

                PDFDocument.Add(dtCredit);
            }


            // Non-credit contract advances get a service box with the site name and the billing
            // period. This is the box that the 2-row cut in GenerateReportData makes room for.
            if (_reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && !_reportItems[CurrentRecord].CreditNote)
	        {
                PdfPTable dtContract = PDFBase.CreateTable(new float[]{5f, 500f, 5f}, 5f, 0f, "none");

                PdfPCell messageCell = new PdfPCell();
                messageCell.BorderWidth = 1f;
                messageCell.Padding = 5f;
                messageCell.BorderColor = WebColors.GetRgbColor("lightgrey");

                // Two label/value rows in a 30/70 ratio, with labels in bold 8-point and values in
                // 7-point text.
                PdfPTable _contractMessageBox = PDFBase.CreateTable(new float[] { 30f, 70f }, 5f, 0f, "lightgrey");
                _contractMessageBox.AddCell(new Phrase("Charges for services to:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                _contractMessageBox.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                _contractMessageBox.AddCell(new Phrase("For the period from:", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                // ToShortDateString follows the current culture, so the date format depends on the
                // thread's culture settings.
                _contractMessageBox.AddCell(new Phrase(string.Format("{0} to {1}", _reportItems[CurrentRecord].FromDate.ToShortDateString(), _reportItems[CurrentRecord].ToDate.ToShortDateString()), FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                // When the header message is set, it is appended as a bold green row spanning both
                // columns of the box.
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPCell cell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage,FontFactory.GetFont(FontFactory.HELVETICA, 10f, Font.BOLD, iTextSharp.text.BaseColor.GREEN)));
                    cell.Colspan = 2;
                    cell.BorderWidth = 0f;
                    cell.PaddingLeft = 5f;
                    cell.PaddingRight = 5f;
                    _contractMessageBox.AddCell(cell);
                }

                messageCell.AddElement(_contractMessageBox);

                dtContract.AddCell("");
                dtContract.AddCell(messageCell);
                dtContract.AddCell("");

                PDFDocument.Add(dtContract);
            }
            else
            {
                // Every other record shows the header message, when set, as a plain box in the
                // Small font with 15-point padding. For a consolidated arrears record this is the
                // site line set in GenerateReportData.
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPTable dtContract = PDFBase.CreateTable(new float[] { 5f, 500f, 5f }, 5f, 0f, "none");
                    PdfPCell cell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage,Small));
                    cell.BorderWidth = 0f;
                    cell.Padding = 15f;
                    cell.BorderWidth = 1f;
                    cell.BorderColor = WebColors.GetRgbColor("lightgrey");

                    dtContract.AddCell("");
                    dtContract.AddCell(cell);
                    dtContract.AddCell("");

                    PDFDocument.Add(dtContract);
                }            
            }

            // Shown for any record type when the run message has text, which matches the 2-row cut
            // made for InvoiceRunMessage.
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                PdfPTable table = PDFBase.CreateTable(new float[] { 5f, 500f, 5f }, 5f, 0f, "none");
                PdfPCell cell = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, Small));
                cell.BorderWidth = 0f;
                cell.Padding = 5f;
                cell.BorderWidth = 1f;
                cell.BorderColor = WebColors.GetRgbColor("lightgrey");

                table.AddCell("");
                table.AddCell(cell);
                table.AddCell("");

                PDFDocument.Add(table);
            }
                        
            // Spacer line before the product table.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
        }

        /// <summary>
        /// Adds one product table for Products[from] up to but not including Products[to], with its
        /// own header row, so every page's slice repeats the column titles. The row loops stop when
        /// from equals to, so callers must pass from &lt;= to.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            PdfPTable table = null;
            // Credit notes use the ticket layout whatever their InvType is.
            if (_reportItems[CurrentRecord].CreditNote)
            {
                // The haulier column is added when any product in the whole record has a
                // HaulierRef, not only those in this slice, so every page of a record has the same
                // columns. The table has 8 columns with CONV. and 7 without, and the header cells
                // below match that count.
                if (_reportItems[CurrentRecord].Products.Any(x => !string.IsNullOrEmpty(x.HaulierRef)))
                    table = PDFBase.CreateTable(new float[] { 10f, 10f, 8f, 33f, 8f, 10f, 10f, 10f }, 4f, 0.4f, "black");
                else
                    table = PDFBase.CreateTable(new float[] { 10f, 10f, 40f, 8f, 10f, 10f, 10f }, 4f, 0.4f, "black");

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("DATE", BoldUnderlined));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("TICKET", BoldUnderlined));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    
                if (_reportItems[CurrentRecord].Products.Any(x => !string.IsNullOrEmpty(x.HaulierRef)))
                {
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase("CONV.", BoldUnderlined));
                }
                table.AddCell(new Phrase("DESCRIPTION", BoldUnderlined));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("QTY", BoldUnderlined));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("UNIT", BoldUnderlined));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("PRICE", BoldUnderlined));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("NETT", BoldUnderlined));

                // Rows are added one at a time for indexes from to to - 1.
                while (from != to)
                {
                    var p = _reportItems[CurrentRecord].Products[from];
                    // The same Any check is passed for each row, so every row has as many cells as
                    // the header.
                    AddProductArrearsCredit(p.Date, p.ProductName, p.TicketNo, p.UnitPrice, p.Net, Convert.ToString(p.Qty), p.HaulierRef, p.Unit, _reportItems[CurrentRecord].Products.Any(x => !string.IsNullOrEmpty(x.HaulierRef)), table);
                    from = from + 1;
                }
            }
            else
            {
                // Outside credit notes, only ContractAdvance and Arrears assign table here, and
                // the lines after this switch need table to be set.
                switch (_reportItems[CurrentRecord].InvType)
                {
                    case InvoiceType.ContractAdvance:
                        table = PDFBase.CreateTable(new float[] { 10f, 45f, 10f, 10f, 15f, 15f, 10f, 10f }, 2f, 0.4f, "black");
                        break;
                    case InvoiceType.Arrears:
                        if (_reportItems[CurrentRecord].ItemGroupType=='C'&& _reportItems[CurrentRecord].InvType==InvoiceType.Arrears)
                        {
                            table = PDFBase.CreateTable(new float[] { 60f, 15f, 8f, 10f, 10f }, 4f, 0.4f, "black");
                        }
                        else
                        if (_reportItems[CurrentRecord].Products.Any(x => !string.IsNullOrEmpty(x.HaulierRef)))
                            table = PDFBase.CreateTable(new float[] { 10f, 10f, 8f, 33f, 8f, 10f, 10f, 10f }, 4f, 0.4f, "black");
                        else
                            table = PDFBase.CreateTable(new float[] { 10f, 10f, 40f, 8f, 10f, 10f, 10f }, 4f, 0.4f, "black");
                        break;
                }

                // SplitRows lets a tall row break across a page boundary. KeepTogether false lets
                // the table start on the current page instead of moving whole to the next one.
                table.SplitRows = true;
                table.KeepTogether = false;
                table.WidthPercentage = 98;

                switch (_reportItems[CurrentRecord].InvType)
                {
                    case InvoiceType.ContractAdvance:
                        // Eight headers, one for each of the eight widths. The two highlighted
                        // columns get the grey background, which is set back to white after each
                        // so the following cells stay plain.
                        table.SetWidths(new float[] { 10f, 45f, 10f, 10f, 15f, 15f, 10f, 10f });

                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        table.AddCell(new Phrase("Order No", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase("Product", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
                        table.AddCell(new Phrase("Weeks per Month", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        table.DefaultCell.BackgroundColor = iTextSharp.text.BaseColor.WHITE;

                        table.AddCell(new Phrase("Bins on site", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        table.AddCell(new Phrase("Visits Per Week/Freq*", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
                        table.AddCell(new Phrase("Total Collections Per Week/Freq*", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                        table.DefaultCell.BackgroundColor = iTextSharp.text.BaseColor.WHITE;
                        table.AddCell(new Phrase("Price Per Lift", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                        table.AddCell(new Phrase("NETT", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                        while (from != to)
                        {
                            var product = _reportItems[CurrentRecord].Products[from];
                            // This order number prefers ItemCustomerOrderNo and falls back to
                            // OrderNo. QtyDivider is shown under Weeks per Month and is blank when
                            // it has no value; Qty goes under Total Collections.
                            AddProduct(product.ItemCustomerOrderNo ?? product.OrderNo, product.ProductName, product.QtyDivider.HasValue ? product.QtyDivider.Value.ToString() : "", product.BinsOnSite, product.CollectionsPerFreq, product.Qty, product.UnitPrice, product.Net, table);
                            from = from + 1;
                        }

                        break;
                    case InvoiceType.Arrears:
                        // Consolidated arrears use five columns: Product, Unit, Qty, PPU and Nett.
                        // AddProductArrears checks the same condition, so it writes five cells per
                        // row in that case.
                        if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                        {
                            table.SetWidths(new float[] { 60f, 15f, 8f, 10f, 10f });

                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            table.AddCell(new Phrase("Product", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));


                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            table.AddCell(new Phrase("Unit", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            table.AddCell(new Phrase("Qty", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            table.AddCell(new Phrase("PPU", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            table.AddCell(new Phrase("Nett", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        }
                        else
                        {

                            // Ticket layout, with the same column set as for credit notes.
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            table.AddCell(new Phrase("DATE", BoldUnderlined));

                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            table.AddCell(new Phrase("TICKET", BoldUnderlined));

                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            if (_reportItems[CurrentRecord].Products.Any(x => !string.IsNullOrEmpty(x.HaulierRef)))
                            {
                                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                table.AddCell(new Phrase("CONV.", BoldUnderlined));
                            }
                            table.AddCell(new Phrase("DESCRIPTION", BoldUnderlined));

                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            table.AddCell(new Phrase("QTY", BoldUnderlined));

                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            table.AddCell(new Phrase("UNIT", BoldUnderlined));

                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            table.AddCell(new Phrase("PRICE", BoldUnderlined));

                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            table.AddCell(new Phrase("NETT", BoldUnderlined));
                        }
                        while (from != to)
                        {
                            var p = _reportItems[CurrentRecord].Products[from];
                            // Builds the collection address as the name followed by ', ' and each
                            // non-empty part. With parts A, empty, C and D after the name N, the
                            // result is N, A, C, D.
                            var collectionAddressString = new StringBuilder();
                            collectionAddressString.Append(p.CollectionAddressName);
                            if (!string.IsNullOrEmpty(p.CollectionAddress1))
                            {
                                collectionAddressString.Append(", " + p.CollectionAddress1);
                            }
                            if (!string.IsNullOrEmpty(p.CollectionAddress2))
                            {
                                collectionAddressString.Append(", " + p.CollectionAddress2);
                            }
                            if (!string.IsNullOrEmpty(p.CollectionPostcode))
                            {
                                collectionAddressString.Append(", " + p.CollectionPostcode);
                            }
                            // Qty is passed as its decimal ToString text. AddProductArrears either
                            // trims that text or parses it back, depending on the layout.
                            AddProductArrears(p.Date, p.Vehicle, p.ProductName, p.HaulierRef, p.ItemCustomerOrderNo ?? p.CustomerOrderNo, p.TicketNo, p.Qty.ToString(), p.Unit, p.UnitPrice, p.Net, collectionAddressString.ToString(), table, _reportItems[CurrentRecord].Products.Any(x => !string.IsNullOrEmpty(x.HaulierRef)));
                            from = from + 1;
                        }
                        break;
                }
            }
            // The header row and all rows of the slice go into the document as a single table.
            PDFDocument.Add(table);

            if (_reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && !_reportItems[CurrentRecord].CreditNote)
            {
            }
        }

        /// <summary>
        /// Writes the bottom of a page. The optional FooterSubImg strip and the footer block are
        /// drawn at fixed coordinates on the direct content, outside the document flow, so the row
        /// budgets in GenerateReportData are what keep data rows clear of them. includeFooterTotals
        /// adds the totals and bank details to the right panel.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            // A 7-point blank line follows the product table.
            PDFDocument.Add(new Phrase(" \r", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

            if (extraSettings.FooterSubImg != null)
            {
                // The width is the page width less 40; A4 is 595 points wide, so this gives 555,
                // and with x = 20 the table spans 20 to 575. SetTotalWidth is needed before
                // WriteSelectedRows can lay out the table.
                PdfPTable table = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width - 40 }, 0f, 0f, "lightgrey");
                table.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 40 });
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(extraSettings.FooterSubImg);
                // Writes row 0 only, with its top edge 345 points above the bottom of the page.
                table.WriteSelectedRows(0, 1, 20, 345, cb);
            }

            // Rebuilds the bottom grid and its two cells for this page.
            GenerateMainBottomTable();

            //VAT Analysis
            string code = _reportItems[CurrentRecord].VatCode;
            string rate = _reportItems[CurrentRecord].VatRate.ToString();

            // dv is an outer one-column box with a light grey border around the VAT table.
            PdfPTable dv = PDFBase.CreateTable(new float[] { 100f }, 1f, 1f, "lightgrey");

            // Four equal columns. Each row below adds up to four cells: one cell with Colspan 4,
            // four single cells, or two cells of Colspan 2.
            PdfPTable tv = PDFBase.CreateTable(new float[] { 25f, 25f, 25f, 25f }, 0f, 0f, "none");
            PdfPCell v = new PdfPCell(new Phrase("VAT Analysis", BoldUnderlined));
            v.HorizontalAlignment = Element.ALIGN_CENTER;
            v.Border = Rectangle.NO_BORDER;
            v.Colspan = 4;
            tv.AddCell(v);
            tv.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tv.AddCell(new Phrase("Code", BoldUnderlined));
            tv.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tv.AddCell(new Phrase("Goods", BoldUnderlined));
            tv.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tv.AddCell(new Phrase("Rate", BoldUnderlined));
            tv.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tv.AddCell(new Phrase("VAT", BoldUnderlined));
            tv.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tv.AddCell(new Phrase(code, Small));
            tv.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // {0:C} formats with the current culture's currency symbol and number of decimals.
            tv.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), Small));
            tv.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tv.AddCell(new Phrase(string.Format("{0:0.00}", rate), Small));
            tv.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tv.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), Small));

            //space row
            v = new PdfPCell(new Phrase(" ", Small));
            v.Colspan = 4;
            v.Border = Rectangle.NO_BORDER;
            tv.AddCell(v);
            //VAT number
            v = new PdfPCell(new Phrase("VAT Number", Small));
            v.PaddingLeft = 25;
            v.Colspan = 2;
            v.Border = Rectangle.NO_BORDER;
            tv.AddCell(v);
            v = new PdfPCell(new Phrase(Sender.VatNo, Small));
            v.Colspan = 2;
            v.Border = Rectangle.NO_BORDER;
            tv.AddCell(v);

            //Aggregate Tax Number
            v = new PdfPCell(new Phrase("Aggregate Tax Number", Small));
            v.PaddingLeft = 25;
            v.Colspan = 2;
            v.Border = Rectangle.NO_BORDER;
            tv.AddCell(v);
            // Fixed text, not read from Sender.
            v = new PdfPCell(new Phrase("000000000", Small));
            v.Colspan = 2;
            v.Border = Rectangle.NO_BORDER;
            tv.AddCell(v);

            //Company reg number
            v = new PdfPCell(new Phrase("Company Reg. Number", Small));
            v.PaddingLeft = 25;
            v.Colspan = 2;
            v.Border = Rectangle.NO_BORDER;
            tv.AddCell(v);
            // This row shows Sender.LicenceNo, followed by two \r characters inside the same
            // phrase.
            v = new PdfPCell(new Phrase(Sender.LicenceNo + "\r\r", Small));
            v.Colspan = 2;
            v.Border = Rectangle.NO_BORDER;
            tv.AddCell(v);

            dv.AddCell(tv);

            cellLeftBottom.AddElement(dv);

            // Final page only: the totals table, then the bank table, both in the right panel.
            if (includeFooterTotals)
            {
                //Footer total & bank details
                PdfPTable dt3 = PDFBase.CreateTable(new float[] { 60f, 40f }, 5f, 1f, "lightgrey");
                dt3.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dt3.AddCell(new Phrase("Total Goods", Small));
                dt3.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dt3.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), Small));
                // Trims three zero decimals for this label only, so a rate printed as 20.000 reads
                // Total VAT @ 20%. The VAT analysis above was already built with the untrimmed
                // text.
                rate = rate.Replace(".000","");
                dt3.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dt3.AddCell(new Phrase(string.Format("Total VAT @ {0}%", rate), Small));
                dt3.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dt3.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), Small));
                dt3.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dt3.AddCell(new Phrase("Total", Small));
                dt3.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dt3.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total), Small));
                cellRightBottom.AddElement(dt3);

                //Add a row
                PdfPTable dt4 = PDFBase.CreateTable(new float[] { 40f, 20f, 40f }, 1f, 1f, "none");
                dt4.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                PdfPCell cc = new PdfPCell(new Phrase("", BoldUnderlined));
                cc.Border = Rectangle.NO_BORDER;
                dt4.AddCell(cc);
                cc = new PdfPCell(new Phrase("BACS:", BoldUnderlined));
                cc.Border = Rectangle.NO_BORDER;
                cc.Padding = 1;
                dt4.AddCell(cc);
                cc = new PdfPCell(new Phrase("", BoldUnderlined));
                cc.Border = Rectangle.NO_BORDER;
                dt4.AddCell(cc);
                dt4.AddCell(new Phrase("", Small));
                dt4.AddCell(new Phrase("Account Name:", Small));
                dt4.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dt4.AddCell(new Phrase("Northfield Materials Co", Small));
                dt4.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                dt4.AddCell(new Phrase("", Small));
                dt4.AddCell(new Phrase("Sort Code:", Small));
                dt4.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dt4.AddCell(new Phrase("00 00 00", Small));
                dt4.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                dt4.AddCell(new Phrase("", Small));
                dt4.AddCell(new Phrase("Account No:", Small));
                dt4.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dt4.AddCell(new Phrase("00000000", Small));

                cellRightBottom.AddElement(dt4);
            }
            else
                cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));


            // Bottom grid row: margin, VAT panel, gap, totals panel and margin.
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellLeftBottom);
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellRightBottom);
            dtMainBottom.AddCell(" ");

            // f1 is red and is used for the contact letters and the divider bars; f2 is black and
            // is used for the values.
            Font f1 = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize, Font.NORMAL, new iTextSharp.text.BaseColor(255, 0, 0));
            Font f2 = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize, Font.NORMAL, new iTextSharp.text.BaseColor(0, 0, 0));

            //Company Address
            var address = "";
            // Each non-empty part is prefixed with ', ', and Substring(2) then drops the first
            // separator. With only Address1 A and Town T, ', A, T' becomes 'A, T' plus a trailing
            // \r; when all parts are empty the string stays empty.
            if (!string.IsNullOrEmpty(Sender.Address1)) { address = address + ", " + Sender.Address1; }
            if (!string.IsNullOrEmpty(Sender.Address2)) { address = address + ", " + Sender.Address2; }
            if (!string.IsNullOrEmpty(Sender.Address3)) { address = address + ", " + Sender.Address3; }
            if (!string.IsNullOrEmpty(Sender.Town)) { address = address + ", " + Sender.Town; }
            if (!string.IsNullOrEmpty(Sender.Postcode)) { address = address + ", " + Sender.Postcode; }
            if (address.Length > 0)
            {
                address = address.Substring(2) + "\r";
            }

            //footer information panel
            PdfPTable _footerTitleTable = PDFBase.CreateTable(new float[] { 2f, 16f, 2f, 16f, 2f, 35f, 2f, 35f, 30f }, 1f, 0f, "none");
            // Nine relative widths: four letter/value pairs (2 and 16, 2 and 16, 2 and 35, 2 and
            // 35) and a trailing 30. The address cell and the two rows below it span all nine.
            PdfPCell nestedWithPadding = new PdfPCell(new Phrase(address, f2));
            nestedWithPadding.Border = Rectangle.NO_BORDER;
            nestedWithPadding.Colspan = 9;
            _footerTitleTable.AddCell(nestedWithPadding);

            // Contact row: the red letters t, f, e and w, each followed by the matching Sender
            // value, then a blank cell, nine cells in all.
            nestedWithPadding = new PdfPCell(new Phrase("t", f1));
            nestedWithPadding.Border = Rectangle.NO_BORDER;
            _footerTitleTable.AddCell(nestedWithPadding);
            nestedWithPadding = new PdfPCell(new Phrase(Sender.Phone, f2));
            nestedWithPadding.Border = Rectangle.NO_BORDER;
            _footerTitleTable.AddCell(nestedWithPadding);
            nestedWithPadding = new PdfPCell(new Phrase("f", f1));
            nestedWithPadding.Border = Rectangle.NO_BORDER;
            _footerTitleTable.AddCell(nestedWithPadding);
            nestedWithPadding = new PdfPCell(new Phrase(Sender.Fax, f2));
            nestedWithPadding.Border = Rectangle.NO_BORDER;
            _footerTitleTable.AddCell(nestedWithPadding);
            nestedWithPadding = new PdfPCell(new Phrase("e", f1));
            nestedWithPadding.Border = Rectangle.NO_BORDER;
            _footerTitleTable.AddCell(nestedWithPadding);
            nestedWithPadding = new PdfPCell(new Phrase(Sender.Email, f2));
            nestedWithPadding.Border = Rectangle.NO_BORDER;
            _footerTitleTable.AddCell(nestedWithPadding);
            nestedWithPadding = new PdfPCell(new Phrase("w", f1));
            nestedWithPadding.Border = Rectangle.NO_BORDER;
            _footerTitleTable.AddCell(nestedWithPadding);
            nestedWithPadding = new PdfPCell(new Phrase(Sender.Website, f2));
            nestedWithPadding.Border = Rectangle.NO_BORDER;
            _footerTitleTable.AddCell(nestedWithPadding);
            nestedWithPadding = new PdfPCell(new Phrase(" ", f2));
            nestedWithPadding.Border = Rectangle.NO_BORDER;
            _footerTitleTable.AddCell(nestedWithPadding);

            //Tell people about businesses
            PdfPTable _businessFooterTable = PDFBase.CreateTable(new float[] { 6f, 1f, 12f, 1f, 9f, 1f, 7f, 28f }, 2f, 0f, "none");
            // Eight cells: four bold labels separated by red bars and a blank wide last column,
            // matching the eight widths.
            _businessFooterTable.AddCell(new Phrase("BUILDING", BoldUnderlined));
            _businessFooterTable.AddCell(new Phrase("|", f1));
            _businessFooterTable.AddCell(new Phrase("CIVIL ENGINEERING", BoldUnderlined));
            _businessFooterTable.AddCell(new Phrase("|", f1));
            _businessFooterTable.AddCell(new Phrase("AGGREGATES", BoldUnderlined));
            _businessFooterTable.AddCell(new Phrase("|", f1));
            _businessFooterTable.AddCell(new Phrase("PROPERTY", BoldUnderlined));
            _businessFooterTable.AddCell(new Phrase(" ", BoldUnderlined));
            nestedWithPadding = new PdfPCell(_businessFooterTable);
            nestedWithPadding.Border = Rectangle.NO_BORDER;
            nestedWithPadding.Colspan = 9;
            _footerTitleTable.AddCell(nestedWithPadding);
            //Registered office stuff
            nestedWithPadding = new PdfPCell(new Phrase(string.Format("Registered in England and Wales. Registered Office: {0}", address), f2));
            // The registered office line reuses the joined address, including its trailing \r.
            nestedWithPadding.Border = Rectangle.NO_BORDER;
            nestedWithPadding.Colspan = 9;
            _footerTitleTable.AddCell(nestedWithPadding);

            // The footer panel spans all five grid columns as a new row of dtMainBottom.
            PdfPCell b = new PdfPCell();
            b.AddElement(_footerTitleTable);
            b.Border = Rectangle.NO_BORDER;
            b.Colspan = 5;
            dtMainBottom.AddCell(b);
            b = new PdfPCell();
            b.AddElement(new Phrase(" ", Small));
            b.Border = Rectangle.NO_BORDER;
            dtMainBottom.AddCell(b);

            // A one-column wrapper lets the finished grid be drawn at a fixed position.
            // MinimumHeight 190 reserves that height even when the content is shorter.
            PdfPTable t = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width - 40 }, 0f, 0f, "lightgrey");
            t.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 40 });
            t.DefaultCell.MinimumHeight = Convert.ToInt32(190);
            t.AddCell(dtMainBottom);

            //Check for block foot image
            if (fi == null)
            {
                // Without a footer image, the block's top edge sits 180 points above the page
                // bottom, at x = 20.
                t.WriteSelectedRows(0, 1, 20, 180, cb);
            }
            else
            {
                // With a footer image, the block moves left to x = 10. The image is drawn in a
                // second table whose top is 85 points above the bottom, with a minimum height of
                // 180.
                t.WriteSelectedRows(0, 1, 10, 180, cb);
                PdfPTable tt = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width - 40 }, 0f, 0f, "lightgrey");
                tt.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 40 });
                tt.DefaultCell.MinimumHeight = Convert.ToInt32(180);
                tt.AddCell(fi);
                tt.WriteSelectedRows(0, 1, 20, 85, cb);

            }

        }

        /// <summary>
        /// Adds one contract-advance row of eight cells in the same order as the headers. The grey
        /// background is turned on for the two highlighted columns and back to white after each;
        /// binsonsite and visits are shown as given.
        /// </summary>
        private void AddProduct(string orderNo, string product, string baseDivider, string binsonsite, string visits, decimal collectionPerMonth, decimal unitprice, decimal price, PdfPTable table)
        {
            // 7-point Helvetica, built on each call.
            Font font = FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(orderNo, font));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(product, font));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(baseDivider, font));

            table.DefaultCell.BackgroundColor = iTextSharp.text.BaseColor.WHITE;
            table.AddCell(new Phrase(binsonsite, font));
            table.AddCell(new Phrase(visits, font));

            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            // Whole values print without decimals, so 4.00 becomes 4. A value such as 4.50 keeps
            // its own text, 4.50, because decimal ToString keeps the scale.
            table.AddCell(new Phrase(collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth).ToString() : collectionPerMonth.ToString(), font));
            table.DefaultCell.BackgroundColor = iTextSharp.text.BaseColor.WHITE;

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(string.Format("{0:C}", unitprice), font));
            table.AddCell(new Phrase(string.Format("{0:C}", price), font));
        }

        /// <summary>
        /// Adds one arrears row. For consolidated arrears it writes the five cells Product, Unit,
        /// Qty, PPU and Nett; otherwise it uses the ticket layout with seven or eight cells,
        /// depending on includeHaulierRef. The header cells in AddDataRows must match whichever
        /// branch runs.
        /// </summary>
        private void AddProductArrears(DateTime date, string vehicle, string product, string haulierRef, string custOrderNo, string id, string qty, string unit, decimal price, decimal nett, string address, PdfPTable table, bool includeHaulierRef)
        {
            Font font = Small;
            if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
            {
                //Product, Unit, Qty, PPU, Nett
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(product, font));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(unit, font));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Strips trailing zero decimals from the text form: 12.000 becomes 12 and 3.00
                // becomes 3, while 2.50 is left as it is.
                if (qty.Contains(".000"))
                {
                    qty = qty.Replace(".000", "");
                }
                else if (qty.EndsWith(".00"))
                {
                    qty = qty.Replace(".00", "");
                }
                table.AddCell(new Phrase(qty, font));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:C}", price), font));
                table.AddCell(new Phrase(string.Format("{0:C}", nett), font));
            }
            else
            {
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // DefaultCell borders are cleared from the first data row on. The header cells
                // were added before this, so they keep the table's border.
                table.DefaultCell.Border = 0;
                table.AddCell(new Phrase(date.ToShortDateString(), font));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(id, font));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                if (includeHaulierRef)
                    table.AddCell(new Phrase(haulierRef, font));
                table.AddCell(new Phrase(product, font));

                // qty arrives as text. If parsing fails it stays 0 and prints as 0.00; otherwise
                // it is shown with two decimals, e.g. 2.5 as 2.50.
                decimal convertedQty = 0M;
                decimal.TryParse(qty, out convertedQty);
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(convertedQty.ToString("0.00"), font));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Only the label changes: a KG unit is printed as TONNES, and the quantity is
                // shown as given, not converted.
                if (unit == "KG")
                {
                    table.AddCell(new Phrase("TONNES", font));
                }
                else
                {
                    table.AddCell(new Phrase(unit, font));
                }

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:C}", price), font));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:C}", nett), font));
            }
        }

        /// <summary>
        /// Credit-note row in the ticket layout: date, ticket, optional haulier reference, product,
        /// quantity, unit, price and nett. That is seven or eight cells, matching the credit header
        /// in AddDataRows, and parsing, the KG label and borders work as in the non-consolidated
        /// branch of AddProductArrears.
        /// </summary>
        private void AddProductArrearsCredit(DateTime date, string product, string id, decimal price, decimal nett, string qty, string haulierRef, string unit, bool includeHaulierRef, PdfPTable table)
        {
            Font font = Small;

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.DefaultCell.Border = 0;
            table.AddCell(new Phrase(date.ToShortDateString(), font));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(id, font));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            if (includeHaulierRef)
                table.AddCell(new Phrase(haulierRef, font));
            table.AddCell(new Phrase(product, font));

            decimal convertedQty = 0M;
            decimal.TryParse(qty, out convertedQty);
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(convertedQty.ToString("0.00"), font));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            if (unit == "KG")
            {
                table.AddCell(new Phrase("TONNES", font));
            }
            else
            {
                table.AddCell(new Phrase(unit, font));
            }

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(string.Format("{0:C}", price), font));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(string.Format("{0:C}", nett), font));

        }

        /// <summary>
        /// Builds a new top grid with empty left and right cells. AddHeader fills both cells and
        /// then adds them to dtMain.
        /// </summary>
        private void GenerateMainTable()
        {
            dtMain = new PdfPTable(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMain.DefaultCell.Padding = 0;
            dtMain.SetWidths(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMain.WidthPercentage = 100;
            dtMain.DefaultCell.BorderWidth = 0;

            cellLeft = new PdfPCell();
            cellLeft.BorderWidth = 0;
            cellLeft.Padding = 0;

            cellRight = new PdfPCell();
            cellRight.BorderWidth = 0;
            cellRight.Padding = 0;
        }

        /// <summary>
        /// Does for the bottom grid used by AddFooter what GenerateMainTable does for the top grid.
        /// </summary>
        private void GenerateMainBottomTable()
        {
            dtMainBottom = new PdfPTable(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMainBottom.WidthPercentage = 100;
            dtMainBottom.DefaultCell.BorderWidth = 0;

            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0;
            cellLeftBottom.Padding = 0;

            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0;
            cellRightBottom.Padding = 0;
        }

        #region Page events
        /// <summary>
        /// Page event handler attached to the writer in both constructors. OnStartPage and
        /// OnEndPage are empty, so page events draw nothing.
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
            /// Add text block to PDF document
            /// </summary>
            /// <param name="writer">PDF writer</param>
            /// <param name="text">Text string</param>
            /// <param name="left">X position</param>
            /// <param name="top">Y position</param>
            /// <param name="fontSize">Text font size</param>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                // This text is placed directly on the page: BeginText and EndText must pair, and
                // the text matrix sets the position in points from the page's lower-left corner.
                // Helvetica with CP1252 is one of the standard fonts and is not embedded.
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }

        }

        #endregion
    }
}
