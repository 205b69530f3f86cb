/*
 * Renders a batch of self-billed invoices into one PDF in memory with iTextSharp, giving each
 * invoice one or more A4 pages. GeneratePDF stores the invoice list, sender and settings, then
 * opens the document, lets GenerateReportData fill it and closes it. GenerateReportData steps
 * through the invoices with the thread-static CurrentRecord, which the header, message, row and
 * footer methods all read. It splits each invoice's product rows into page-sized chunks and
 * repeats the header on every page. The footer block and optional footer image are drawn at fixed
 * page coordinates through the writer's direct content, so the row limits must keep the flowing
 * content clear of that area.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using FenbeNia;
using Zalronia.Reporting.Finance.Invoice;

namespace Zalronia.Reporting.Finance.SelfBilled
{
    /// <summary>
    /// Writes one invoice page set after another into PDFDocument, and the finished PDF ends up in
    /// DocumentMemoryStream. Each instance wraps a single Document, and that Document is closed at
    /// the end of GeneratePDF.
    /// </summary>
    public class PDFSelfBilledInvoice4 : PDFInvoiceBase
    {
        /// <summary>
        /// Header wrapper table with five columns (spacer, left box, gap, right box, spacer).
        /// GenerateMainTable replaces it and both of its cells on every AddHeader call, so content
        /// from one page never builds up in the next page's cells.
        /// </summary>
        private PdfPTable dtMain;
        private PdfPCell cellLeft;
        private PdfPCell cellRight;

        /// <summary>
        /// Footer counterpart of dtMain. GenerateMainBottomTable recreates it and its two cells
        /// each time AddFooter runs.
        /// </summary>
        private PdfPTable dtMainBottom;
        private PdfPCell cellLeftBottom;
        private PdfPCell cellRightBottom;

        /// <summary>
        /// Set by GeneratePDF and read by AddFooter for the "carried out on behalf of" block. Being
        /// thread-static, it is shared by every instance on the same thread, so the last
        /// GeneratePDF call on a thread decides the value.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        /// <summary>
        /// FooterSubImg is read twice: it takes four rows off the page row limit, and AddFooter
        /// draws it at a fixed position.
        /// </summary>
        private ExtraSettings extraSettings;

        /// <summary>
        /// Shared 7pt fonts for the item table, bold for the column headings and regular for the
        /// data rows.
        /// </summary>
        private Font ITEM_TABLE_HEADER_PHRASE_FONT = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 7, Font.NORMAL, BaseColor.BLACK);
        private Font ITEM_TABLE_ROW_PHRASE_FONT = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Index of the invoice being rendered. The header, message, row and footer methods all
        /// read _reportItems through this index. It is thread-static, so its value is shared only
        /// by instances of this class running on the same thread.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord = 0;

        /// <summary>
        /// Kept so that AddFooter can reach DirectContent and draw tables at absolute coordinates.
        /// </summary>
        public PdfWriter pdfWrite;

        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// Document's margin arguments run left, right, top, bottom, so the parameters are passed
        /// in a different order from their declaration.
        /// </summary>
        public PDFSelfBilledInvoice4(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Hooks the itsEvents helper into the writer's page start and end callbacks.
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same as the first constructor, but the caller decides whether closing the document also
        /// closes the memory stream.
        /// </summary>
        public PDFSelfBilledInvoice4(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom,bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // With false, PDFDocument.Close leaves DocumentMemoryStream open, so GeneratePDF can
            // rewind it and the caller can read it.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// The order is fixed: the state fields must be set before Open, and every Add must happen
        /// between Open and Close. Since the Document is closed here, a second call on the same
        /// instance cannot add content.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems,CompanyInformation sender, ExtraSettings _extraSettings)
        {
            ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            extraSettings = _extraSettings;
            PDFDocument.Open();
            GenerateReportData();
            PDFDocument.Close();
            // If the writer closed the stream, setting Position throws, and the empty catch
            // swallows that. The stream is then returned as it is, without being rewound.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Each iteration renders one invoice in full, including its extra pages, and then starts a
        /// fresh page for the next one.
        /// </summary>
        private void GenerateReportData()
        {
            // Reset before the loop because the value is thread-static and may still hold the
            // count from an earlier run on this thread.
            CurrentRecord = 0;

            // An empty list skips the loop, so no content is added before Close.
            while (CurrentRecord != _reportItems.Count)
            {
                AddHeader(CurrentRecord);
                AddMessageBoxes();

                // Base number of product rows per page, reduced for the extras that take space.
                // Example: a service, non-credit invoice with a footer image and a run message
                // gives 16 - 2 - 4 - 2 = 8 rows.
                int pageRowLimit = 16;
                //Adjust rowcount per page if if type = 0 (service)
                if (_reportItems[CurrentRecord].InvType == InvoiceType.Service && !_reportItems[CurrentRecord].CreditNote)
                {
                    // Leaves room for the footer note that AddDataRows prints under the table for
                    // these invoices.
                    pageRowLimit -= 2;
                }

                //adjust rowcount per page is footer image is set
                if (extraSettings.FooterSubImg != null)
                {
                    // The footer image is written at a fixed height above the footer block, so
                    // fewer rows fit before the table would run into it.
                    pageRowLimit -= 4;
                }

                //adjust rowcount per page is invoice run message has been set
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    // Room for the bordered message box that AddMessageBoxes inserts under the
                    // header.
                    pageRowLimit -= 2;
                }
                

                //page has less rows that so fit on on page
                if (_reportItems[CurrentRecord].Products.Count <= pageRowLimit)
                {
                    // All rows fit, so one page with totals is enough. A product list of length
                    // zero gives a header-only item table.
                    AddDataRows(0, _reportItems[CurrentRecord].Products.Count);
                    AddFooter(true);
                }
                else
                {
                    //create number of pages required
                    int pageNo = pageRowLimit;
                    // Chunks are half-open ranges [startRecord, endRecord). Example: 20 rows with
                    // a limit of 14 give [0,14) without totals, then [14,20) with totals.
                    int startRecord = 0;
                    bool includeTotals = false;
                    while (startRecord < _reportItems[CurrentRecord].Products.Count)
                    {
                        int endRecord = startRecord + pageNo;
                        // The last chunk is capped at the list length. Only that chunk sets
                        // includeTotals, so every earlier page gets a footer without figures.
                        if (startRecord + pageNo >= _reportItems[CurrentRecord].Products.Count)
                        {
                            endRecord = _reportItems[CurrentRecord].Products.Count;
                            includeTotals = true;
                        }

                        // The first chunk goes on the page the header was already written to.
                        // Later chunks start a new page and repeat the header and message box
                        // above their rows.
                        if (startRecord > 0)
                        {
                            PDFDocument.NewPage();

                            AddHeader(CurrentRecord);
                            AddMessageBoxes();
                        }

                        AddDataRows(startRecord, endRecord);
                        if (includeTotals)
                        {
                            this.AddFooter(true);
                        }
                        else
                        {
                            this.AddFooter(false);
                        }

                        startRecord += pageNo;
                    }
                }

                // Every invoice ends with a page break, so the next one begins on its own page.
                PDFDocument.NewPage();
                CurrentRecord++;
            }
        }

        /// <summary>
        /// The parameter is used only for the vehicle line. Everything else reads the static
        /// CurrentRecord, and both hold the same value in the shown calls.
        /// </summary>
        private void AddHeader(int currentRecord)
        {
            // One-space phrase that adds a small gap above the title row.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

            //create main header
            var headerTable = PDFBase.CreateTable(new float[] { 10, 195, 60, 195, 10 }, 2, 0, "none");
            // The five cells fill the header row: spacer, company title, spacer, document title,
            // spacer.
            headerTable.AddCell(" ");
            // Changing DefaultCell only affects cells added afterwards, so the first spacer keeps
            // the original padding.
            headerTable.DefaultCell.PaddingTop = 3;
            headerTable.AddCell(new Phrase("Example Minerals Company", FontFactory.GetFont("Helvetica", 13, Font.BOLD, BaseColor.BLACK)));
            headerTable.AddCell(" ");
            headerTable.AddCell(new Phrase("SELF BILL INVOICE", FontFactory.GetFont("Helvetica", 13, Font.BOLD, BaseColor.BLACK)));
            headerTable.AddCell(" ");
            PDFDocument.Add(headerTable);

            //create 'cell' table
            //main table creation
            GenerateMainTable();

            //Left cell commence all left side
            cellLeft.AddElement(new Phrase(" Supplier Details", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
            // The minimum height keeps the supplier box at a steady size whether or not the
            // address has blank lines.
            var leftCellTable = PDFBase.CreateTable(new float[] { 100 }, 11, 1, "lightgrey");
            leftCellTable.DefaultCell.MinimumHeight = 72;
            // Lines are split with \r. A null address part becomes an empty string, so exactly six
            // lines are always produced, including blank ones.
            leftCellTable.AddCell(new Phrase(
                string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}",
                                _reportItems[CurrentRecord].InvoiceAddress.Name != null ? _reportItems[CurrentRecord].InvoiceAddress.Name.ToUpper() : "",
                                _reportItems[CurrentRecord].InvoiceAddress.Address1 != null ? _reportItems[CurrentRecord].InvoiceAddress.Address1.ToUpper() : "",
                                _reportItems[CurrentRecord].InvoiceAddress.Address2 != null ? _reportItems[CurrentRecord].InvoiceAddress.Address2.ToUpper() : "",
                                _reportItems[CurrentRecord].InvoiceAddress.Address3 != null ? _reportItems[CurrentRecord].InvoiceAddress.Address3.ToUpper() : "",
                                _reportItems[CurrentRecord].InvoiceAddress.Address4 != null ? _reportItems[CurrentRecord].InvoiceAddress.Address4.ToUpper() : "",
                                _reportItems[CurrentRecord].InvoiceAddress.Postcode != null ? _reportItems[CurrentRecord].InvoiceAddress.Postcode.ToUpper() : ""
                                ),
                                FontFactory.GetFont("Helvetica", 11, Font.NORMAL, BaseColor.DARK_GRAY)
                ));
            cellLeft.AddElement(leftCellTable);

            //Right cell - all right side
            cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 11, Font.NORMAL, BaseColor.BLACK)));
            // Label and value columns in a 40:60 width ratio.
            var rightTableTable = PDFBase.CreateTable(new float[] { 40, 60 }, 5, 1, "lightgrey");
            rightTableTable.AddCell(new Phrase("Invoice No: ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            rightTableTable.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
            rightTableTable.AddCell(new Phrase("Tax/Date: ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            // The short date format comes from the current culture, so the output differs between
            // server locales.
            rightTableTable.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToShortDateString(), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

            rightTableTable.AddCell(new Phrase("Account No: ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            rightTableTable.AddCell(new Phrase(_reportItems[CurrentRecord].AccountNo, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

            rightTableTable.AddCell(new Phrase("VAT Reg No: ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            rightTableTable.AddCell(new Phrase(_reportItems[CurrentRecord].HaulierVatRegNo, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));


            // The vehicle is taken from the first product only, and the guard skips the line when
            // the invoice has no products.
            if (_reportItems.Count > 0 && _reportItems[currentRecord].Products.Count > 0)
            {
                rightTableTable.AddCell(new Phrase("Vehicle: ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                rightTableTable.AddCell(new Phrase(_reportItems[currentRecord].Products[0].Vehicle, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
            }

            cellRight.AddElement(rightTableTable);

            // Fills the five dtMain columns in order, with spacer cells around the two boxes.
            dtMain.AddCell(" ");
            dtMain.AddCell(cellLeft);
            dtMain.AddCell(" ");
            dtMain.AddCell(cellRight);
            dtMain.AddCell(" ");

            // The header table flows in the normal document content, below any earlier content on
            // the page.
            PDFDocument.Add(dtMain);
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));
        }

        /// <summary>
        /// Adds the optional run message, then always adds a spacer line before the item table.
        /// </summary>
        private void AddMessageBoxes()
        {
            //add invoice run message to table
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                // The narrow outer columns inset the message cell from the page edges.
                var irT = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5, 0, "none");
                var irC = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage,
                    FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));
                irC.BorderWidth = 0;
                irC.Padding = 5;
                irC.BorderWidth = 1;
                // The message cell gets a 1pt light grey frame.
                irC.BorderColor = WebColors.GetRgbColor("lightgrey");
                irT.AddCell("");
                irT.AddCell(irC);
                irT.AddCell("");
                PDFDocument.Add(irT);
            }
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Writes rows with index from up to, but not including, to, under a repeated heading row.
        /// The loop stops only at equality, so from must not be greater than to.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            //create item table
            var itemsTable = PDFBase.CreateTable(new float[] { 8, 8, 8, 16, 20, 8, 8, 8 }, 2, 0.4f, "black");
            // The column widths are relative values that share 98% of the printable width.
            itemsTable.WidthPercentage = 98;
            itemsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            itemsTable.AddCell(new Phrase("Ticket No", ITEM_TABLE_HEADER_PHRASE_FONT));
            itemsTable.AddCell(new Phrase("Conveyance Note", ITEM_TABLE_HEADER_PHRASE_FONT));
            itemsTable.AddCell(new Phrase("Date", ITEM_TABLE_HEADER_PHRASE_FONT));
            itemsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            itemsTable.AddCell(new Phrase("Outlet", ITEM_TABLE_HEADER_PHRASE_FONT));
            itemsTable.AddCell(new Phrase("Site", ITEM_TABLE_HEADER_PHRASE_FONT));
            itemsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            itemsTable.AddCell(new Phrase("Qty", ITEM_TABLE_HEADER_PHRASE_FONT));
            itemsTable.AddCell(new Phrase("Rate", ITEM_TABLE_HEADER_PHRASE_FONT));
            itemsTable.AddCell(new Phrase("Nett", ITEM_TABLE_HEADER_PHRASE_FONT));
            while (from != to)
            {
                // Reads the current invoice's product by absolute index, so row numbering
                // continues from page to page.
                var row = _reportItems[CurrentRecord].Products[from];
                itemsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                itemsTable.AddCell(new Phrase(row.TicketNo, ITEM_TABLE_ROW_PHRASE_FONT));
                itemsTable.AddCell(new Phrase(row.HaulierRef, ITEM_TABLE_ROW_PHRASE_FONT));
                itemsTable.AddCell(new Phrase(row.Date.ToShortDateString(), ITEM_TABLE_ROW_PHRASE_FONT));
                itemsTable.AddCell(new Phrase(row.HaulierFromName, ITEM_TABLE_ROW_PHRASE_FONT));
                // Uses the collection address name and falls back to the first address line when
                // the name is null or empty.
                itemsTable.AddCell(new Phrase(string.IsNullOrEmpty(row.CollectionAddressName)
                                                  ? row.CollectionAddress1
                                                  : row.CollectionAddressName,
                    ITEM_TABLE_ROW_PHRASE_FONT));
                itemsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                // Two fixed decimals, for example 3.5 becomes "3.50".
                string qty = row.Qty.ToString("0.00");
                itemsTable.AddCell(new Phrase(qty, ITEM_TABLE_ROW_PHRASE_FONT));
                // The currency symbol and format come from the current culture, the same as the
                // totals in AddFooter.
                itemsTable.AddCell(new Phrase(string.Format("{0:C}", row.UnitPrice), ITEM_TABLE_ROW_PHRASE_FONT));
                itemsTable.AddCell(new Phrase(string.Format("{0:C}", row.Net), ITEM_TABLE_ROW_PHRASE_FONT));

                from++;
            }
            PDFDocument.Add(itemsTable);

            //check if invoices is service and add footer note if required
            if (_reportItems[CurrentRecord].InvType == InvoiceType.Service && !_reportItems[CurrentRecord].CreditNote)
            {
                // This note is printed on every page of a service, non-credit invoice, which is
                // why the row limit drops by two in that case.
                PDFDocument.Add(new Phrase("    footer note.", FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
            }
        }

        /// <summary>
        /// Draws the footer with absolute positioning. Because it is not part of the document flow,
        /// it appears at the same place on every page no matter how many rows come before it.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            // Content written through DirectContent ignores margins and the current flow position.
            PdfContentByte cb = pdfWrite.DirectContent;

            //add footerimage
            PDFDocument.Add(new Phrase(" \r", FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));

            if (extraSettings.FooterSubImg != null)
            {
                // On A4, which is 595pt wide, the width is 555pt. Started at x = 20, this leaves a
                // 20pt margin on each side.
                var footerImageTable = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width - 40 }, 0, 0, "lightgrey");
                // WriteSelectedRows needs a total width, so it is set explicitly here.
                footerImageTable.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 40 });
                footerImageTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                footerImageTable.AddCell(extraSettings.FooterSubImg);
                // Writes row 0 only, with its top-left corner at x 20 and y 345, measured up from
                // the page's bottom edge.
                footerImageTable.WriteSelectedRows(0, 1, 20, 345, cb);
            }

            // Fresh bottom table and cells, so footer content from earlier pages never builds up.
            GenerateMainBottomTable();
            //Left cell commence all left side
            cellLeftBottom.AddElement(new Phrase("Payment for work carried out on behalf of", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            cellLeftBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
            var supplierTable = this.CreateTable();
            // Only non-empty phone, fax and VAT values are included. The VAT part starts with \n
            // and so sits on its own line.
            var phoneFaxStringBuilder = new StringBuilder();
            if (!string.IsNullOrEmpty(Sender.Phone))
                phoneFaxStringBuilder.Append("Tel: " + Sender.Phone + " ");
            if (!string.IsNullOrEmpty(Sender.Fax))
                phoneFaxStringBuilder.Append("Fax: " + Sender.Fax + " ");
            if (!string.IsNullOrEmpty(Sender.VatNo))
                phoneFaxStringBuilder.Append("\nVAT Reg No: " + Sender.VatNo + " ");

            // Seven \r-separated lines. Null sender fields format as empty strings and leave blank
            // lines.
            supplierTable.AddCell(
                new Phrase(
                string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}\r{6}", Sender.Name, Sender.Address1, Sender.Address2, Sender.Address3, Sender.Town, Sender.Postcode, phoneFaxStringBuilder.ToString()),
                FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.DARK_GRAY)
            ));
            cellLeftBottom.AddElement(supplierTable);

            //Right cell - all right side
            cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
            // Only the last page of an invoice shows the net, VAT and total figures.
            if (includeFooterTotals)
            {
                var rightCellTable = PDFBase.CreateTable(new float[] { 60, 40 }, 5, 1, "lightgrey");
                rightCellTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                rightCellTable.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                rightCellTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                rightCellTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));
                rightCellTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // Removes an exact ".000" from the rate text. A rate that prints as 20.000 becomes
                // 20, but 17.500 stays the same because it has no ".000" substring.
                var vat = _reportItems[CurrentRecord].VatRate.ToString();
                vat = vat.Replace(".000", "");
                rightCellTable.AddCell(new Phrase(string.Format("VAT @ {0}%", vat), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                rightCellTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                rightCellTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));
                rightCellTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                rightCellTable.AddCell(new Phrase("Invoice Total", FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                rightCellTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                rightCellTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                cellRightBottom.AddElement(rightCellTable);

                cellRightBottom.AddElement(new Phrase("\n\nThe VAT shown is your output tax due to HMRC", FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.DARK_GRAY)));
            }
            else
            {
                cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
                // Without the totals table, the extra newlines push the VAT note down to roughly
                // where it sits on pages that show totals.
                cellRightBottom.AddElement(new Phrase("\n\n\n\n\n\nThe VAT shown is your output tax due to HMRC", FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.DARK_GRAY)));
            }

            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellLeftBottom);
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellRightBottom);
            dtMainBottom.AddCell(" ");

            // Outer single-column table with the same 555pt width as the footer image, used to
            // frame the footer block.
            var resultBottomTable = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width - 40 }, 0, 0, "lightgrey");
            resultBottomTable.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 40 });
            // The minimum height of 190pt keeps the footer block the same size on pages with and
            // without totals.
            resultBottomTable.DefaultCell.MinimumHeight = Convert.ToInt32(190);
            resultBottomTable.AddCell(dtMainBottom);
            // The block's top edge is 145pt above the bottom of the page, so it reaches down
            // toward the bottom edge.
            resultBottomTable.WriteSelectedRows(0, 1, 20, 145, cb);
        }

        /// <summary>
        /// The widths are relative (10:500:20:500:10), so the two boxes split the full page width
        /// evenly, with small gaps between and around them.
        /// </summary>
        private void GenerateMainTable()
        {

            dtMain = new PdfPTable(new float[] { 10, 500, 20, 500, 10 });
            dtMain.DefaultCell.Padding = 0;
            dtMain.SetWidths(new float[] { 10, 500, 20, 500, 10 });
            dtMain.WidthPercentage = 100;
            dtMain.DefaultCell.BorderWidth = 0;

            cellLeft = new PdfPCell();
            cellLeft.BorderWidth = 0;
            cellLeft.Padding = 0;

            cellRight = new PdfPCell();
            cellRight.BorderWidth = 0;
            cellRight.Padding = 0;
        }

        private void GenerateMainBottomTable()
        {

            dtMainBottom = new PdfPTable(new float[] { 10, 500, 20, 500, 10 });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new float[] { 10, 500, 20, 500, 10 });
            dtMainBottom.WidthPercentage = 100;
            dtMainBottom.DefaultCell.BorderWidth = 0;

            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0;
            cellLeftBottom.Padding = 0;

            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0;
            cellRightBottom.Padding = 0;
        }

        #region Event Class
        /// <summary>
        /// Page event helper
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
            /// Writes a single line of text at an absolute position, using Helvetica with Cp1252
            /// encoding, through the writer's direct content.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb1 = writer.DirectContent;

                // write text
                cb1.BeginText();
                cb1.SetTextMatrix(left, top);
                cb1.SetFontAndSize(BaseFont.CreateFont("Helvetica", "Cp1252", false), fontSize);
                cb1.ShowText(text);
                cb1.EndText();
            }
        }
        #endregion
    }
}
