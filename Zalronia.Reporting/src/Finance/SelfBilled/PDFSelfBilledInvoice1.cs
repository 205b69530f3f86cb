/*
 * Builds a self-billing invoice PDF for a list of invoice items, using iTextSharp and writing into
 * an in-memory stream. GeneratePDF stores its inputs in instance fields and in the thread-static
 * Sender, opens the document and hands control to GenerateReportData. That method walks the items
 * through the thread-static CurrentRecord, giving each one a header, an optional message box,
 * product rows in page-sized batches and a footer. The header, message box and rows flow down the
 * page through the Document, while the footer and its images are drawn at fixed coordinates on the
 * writer's direct content. The layout tables are rebuilt into fields for every page, so each
 * Generate*Table call has to run before its cells are filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

using FenbeNia;
using Zalronia.DataBase;
using Zalronia.Reporting.Finance.Invoice;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Zalronia.Reporting.Finance.SelfBilled 
{
    /// <summary>
    /// Renders self-billing invoices onto A4 pages. An instance owns one Document, one PdfWriter
    /// and one MemoryStream, and GeneratePDF opens and closes that Document.
    /// </summary>
    public class PDFSelfBilledInvoice1 : PDFInvoiceBase
    {
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// Five-column header layout (spacer, left, spacer, right, spacer), rebuilt by
        /// GenerateMainTable for each page.
        /// </summary>
        private PdfPTable dtMain;

        private PdfPCell cellLeft;
        private PdfPCell cellRight;

        /// <summary>
        /// Five-column footer layout with the same spacer pattern, rebuilt by
        /// GenerateMainBottomTable on every AddFooter call.
        /// </summary>
        private PdfPTable dtMainBottom;

        private PdfPCell cellLeftBottom;
        private PdfPCell cellRightBottom;

        /// <summary>
        /// Each thread has its own value, which is null until GeneratePDF assigns it. AddHeader and
        /// AddFooter dereference it, so they depend on that assignment having happened first.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        /// <summary>
        /// Read by GenerateReportData and AddFooter. A non-null FooterSubImg both reduces the row
        /// capacity and draws the sub-footer image.
        /// </summary>
        private ExtraSettings extraSettings;

        /// <summary>
        /// Index into _reportItems of the invoice being drawn. Each thread has its own copy, and
        /// GenerateReportData resets it to 0.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;

        /// <summary>
        /// Bound to PDFDocument and DocumentMemoryStream; AddFooter uses its DirectContent to place
        /// tables at absolute positions.
        /// </summary>
        public PdfWriter pdfWrite;

        /// <summary>
        /// The margins arrive ordered left, top, right, bottom, but iText's Document expects left,
        /// right, top, bottom, so the arguments are passed in a different order from the parameter
        /// list.
        /// </summary>
        public PDFSelfBilledInvoice1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
            : base()
        {
            PDFDocument = new iTextSharp.text.Document(
                                PageSize.A4, 
                                (float)paddingLeft, 
                                (float)paddingRight, 
                                (float)paddingTop, 
                                (float)paddingBottom);

            DocumentMemoryStream = new System.IO.MemoryStream();

            // GetInstance ties the writer to the document and the stream before Open, so every
            // later Add is encoded into DocumentMemoryStream.
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            // itsEvents only overrides page-start and page-end with empty bodies, so it adds
            // nothing to the pages.
            pdfWrite.PageEvent = new itsEvents();

            // With CloseStream false the writer leaves the MemoryStream open when the document
            // closes, which lets GeneratePDF rewind it and return readable bytes.
            pdfWrite.CloseStream = false;
        }
        /// <summary>
        /// Same setup as the other constructor, except that the caller chooses the writer's
        /// CloseStream value.
        /// </summary>
        public PDFSelfBilledInvoice1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
            : base()
        {
            PDFDocument = new iTextSharp.text.Document(PageSize.A4,
                                (float)paddingLeft,
                                (float)paddingRight,
                                (float)paddingTop,
                                (float)paddingBottom);


            DocumentMemoryStream = new System.IO.MemoryStream();

            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            pdfWrite.PageEvent = new itsEvents();

            // When this is true, closing the document also closes the MemoryStream. The Position
            // reset in GeneratePDF then throws, the empty catch absorbs the exception, and the
            // returned stream is closed.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Order matters: the fields and Sender must be set before Open, and GenerateReportData
        /// runs between Open and Close. The Document is closed at the end, so a second call on the
        /// same instance works with a document that has already been closed.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle,
                                        List<PDFInvoiceItem> reportItems,
                                        CompanyInformation sender,
                                        ExtraSettings _extraSettings
                                        )
        {
            PDFBase.ReportTitle = reportTitle;
            _reportItems = reportItems;
            // Sender is static per thread and is overwritten by each call, so it holds the company
            // of the most recent generation on this thread.
            Sender = sender;
            extraSettings = _extraSettings;

            // The Document must be open before GenerateReportData adds content or calls NewPage.
            PDFDocument.Open();
            GenerateReportData();
            PDFDocument.Close();

            try
            {
                // The stream is rewound so the caller reads the PDF from its start. Whether it is
                // still usable after Close depends on CloseStream, which both constructors set.
                DocumentMemoryStream.Position = 0;
            }
            catch
            {
            }

            return DocumentMemoryStream;
        }

        //
        // Private methods
        //

        private void GenerateReportData()
        {
            // CurrentRecord is static per thread, so it is shared by every instance on a thread;
            // the header, rows and footer all read the current record through it.
            CurrentRecord = 0;
            // One pass per invoice item. Every item starts with its own header, and the NewPage at
            // the end of the pass separates it from the next item.
            while (CurrentRecord < _reportItems.Count)
            {
                AddHeader();
                AddMessageBoxes();

                //
                // Dynamically create columns enough to fit on the page
                //

                // Max number should be item that fills the page
                int maxNumCols = 16;
                // The row capacity starts at 16 and drops for each other element that uses page
                // space. An account invoice that is not a credit note gets a trailing note under
                // the table (-2). A sub-footer image is drawn higher up (-4), and a run message
                // adds a box (-2). With all three present, 16 - 2 - 4 - 2 = 8 rows fit on each
                // page.
                if ((CurrentRecord < _reportItems.Count)
                        && ((int)_reportItems[CurrentRecord].InvType
                        == (int)InvoiceType.Account) 
                        && (!_reportItems[CurrentRecord].CreditNote))
                {
                    maxNumCols -= 2;
                }
                // extraSettings must be non-null here, because it is dereferenced without a check.
                if (extraSettings.FooterSubImg != null)
                {
                    maxNumCols -= 4;
                }
                if ((CurrentRecord < _reportItems.Count)
                        && (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage)))
                {
                    maxNumCols -= 2;
                }

                if (CurrentRecord < _reportItems.Count)
                {
                    // A count exactly equal to the capacity still takes the single-page branch.
                    // For example, 16 products with a capacity of 16 fit on one page with totals.
                    if (_reportItems[CurrentRecord].Products.Count <= maxNumCols)
                    {
                        // all records can be printed out onto one page
                        AddDataRows(0, _reportItems[CurrentRecord].Products.Count);
                        AddFooter(true);
                    }
                    else
                    {
                        // we need more than one page to print this list out, so paginate
                        int batchSize = maxNumCols;
                        int from = 0;
                        bool lastRun = false;
                        while (from < _reportItems[CurrentRecord].Products.Count)
                        {
                            int to = from + batchSize;

                            if (from + batchSize >= _reportItems[CurrentRecord].Products.Count) 
                            {
                                to = _reportItems[CurrentRecord].Products.Count;
                                lastRun = true;
                            }

                            // The first batch skips this block because the header and message box
                            // were already added before the batch loop; each later batch starts a
                            // new page and repeats them.
                            if (from > 0)
                            {
                                PDFDocument.NewPage();
                                AddHeader();
                                AddMessageBoxes();
                            }

                            AddDataRows(from, to);
                            
                            // Only the final batch of an item shows Nett, VAT and Total. Earlier
                            // pages keep the same footer layout but leave the totals out.
                            if (lastRun)
                            {
                                AddFooter(true);
                            }
                            else
                            {
                                AddFooter(false);
                            }

                            from += batchSize;
                        }// end of page loop
                    }// end of paging
                }// if show rows condition

                // force a page break
                PDFDocument.NewPage();

                // Moving to the next item also changes what AddHeader, AddDataRows and AddFooter
                // read, because they all index _reportItems through CurrentRecord.
                CurrentRecord++;
            }
        }// end of GenerateReportData()

        /// <summary>
        /// Draws the title strip and then the supplier-and-document box for the current record. It
        /// calls GenerateMainTable first, which gives this page fresh cells so content from earlier
        /// pages is not carried over.
        /// </summary>
        private void AddHeader()
        {
            // put a dummy phrase in place to stop tables from breaking up first page
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

            //
            // Header table first
            //

            PdfPTable dtTop = new PdfPTable(new float[] {5f, 200f, 60f, 200f, 5f});
            // Relative widths 5/200/60/200/5 give a logo column and a title column separated by a
            // gap. The five AddCell calls below fill exactly one row.
            dtTop.DefaultCell.Padding = 0f;
            dtTop.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_TOP;
            dtTop.SetWidths(new float[] { 5f, 200f, 60f, 200f, 5f });
            dtTop.WidthPercentage = 100;
            dtTop.DefaultCell.BorderWidth = 0f;

            // find the image
            PdfPTable dtImageLogo = null;

            // Sender must already be set, because its header image URL is read here. When no image
            // comes back, dtImageLogo stays null and that null is passed into the logo slot.
            Image imgHeader = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            if (imgHeader != null)
            {
                dtImageLogo = PDFBase.CreateTable(new float[] { 100 }, 0, 0, "none");
                dtImageLogo.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                PdfPCell imageCellLogo = new PdfPCell(imgHeader);
                imageCellLogo.BorderWidth = 0;
                imageCellLogo.Padding = 0;
                imageCellLogo.HorizontalAlignment = Element.ALIGN_CENTER;
                // no padding required here to align the image
                imageCellLogo.PaddingBottom = 0;
                dtImageLogo.AddCell(imageCellLogo);
            }

            // Cell order is spacer, logo, spacer, title, spacer. Five cells match the five column
            // widths and complete the row.
            dtTop.AddCell(" ");
            dtTop.AddCell(dtImageLogo);
            dtTop.AddCell(" ");

            PdfPTable dtTitle = PDFBase.CreateTable(new float[] { 100 }, 0, 0, "none");
            dtTitle.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            dtTitle.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_TOP;

            dtTitle.DefaultCell.PaddingTop = 0f;

            dtTitle.AddCell(new Phrase("SELF BILL INVOICE", FontFactory.GetFont("Helvetica", 13, Font.BOLD, BaseColor.BLACK)));

            dtTop.AddCell(dtTitle);
            dtTop.AddCell(" ");

            PDFDocument.Add(dtTop);

            //
            // Main table second
            //

            GenerateMainTable();

            cellLeft.AddElement(new Phrase(" Supplier Details", 
                FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

            cellLeft.AddElement(new Phrase(" ", 
                FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));

            // MinimumHeight 72 (one inch in PDF points) keeps the address box the same height even
            // when some address lines are empty.
            PdfPTable orderTable = PDFBase.CreateTable(new float[] { 100 }, 11, 1, "lightgrey");
            orderTable.DefaultCell.MinimumHeight = 72;
            // The six address fields are always written in the same slots, so an empty field still
            // takes a separator rather than closing up the gap.
            orderTable.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}",
                            _reportItems[CurrentRecord].InvoiceAddress.Name,
                            _reportItems[CurrentRecord].InvoiceAddress.Address1,
                            _reportItems[CurrentRecord].InvoiceAddress.Address2,
                            _reportItems[CurrentRecord].InvoiceAddress.Address3,
                            _reportItems[CurrentRecord].InvoiceAddress.Address4,
                            _reportItems[CurrentRecord].InvoiceAddress.Postcode), 
                FontFactory.GetFont("Helvetica", 11, Font.NORMAL, BaseColor.DARK_GRAY)));

            cellLeft.AddElement(orderTable);
            
            /////////// right traders details below here


            cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 11, Font.NORMAL, BaseColor.BLACK)));
            
            // Two-column label/value grid at a 40:60 ratio. Each pair of AddCell calls below forms
            // one row.
            PdfPTable billTable1 = PDFBase.CreateTable(new float[] { 40, 60 }, 5f, 1f, "lightgrey");

            billTable1.AddCell(new Phrase("Document No: ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            billTable1.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

            billTable1.AddCell(new Phrase("Tax/Date: ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            // ToShortDateString uses the current thread culture, so the printed date format
            // depends on the server's culture settings.
            billTable1.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToShortDateString(), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

            billTable1.AddCell(new Phrase("Account No: ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            billTable1.AddCell(new Phrase(_reportItems[CurrentRecord].AccountNo, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

            cellRight.AddElement(billTable1);

            // Fills the five dtMain columns in order. The two content cells are the fields that
            // GenerateMainTable just recreated.
            dtMain.AddCell(" ");
            dtMain.AddCell(cellLeft);
            dtMain.AddCell(" ");
            dtMain.AddCell(cellRight);
            dtMain.AddCell(" ");

            PDFDocument.Add(dtMain);

            // footer dummy text
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));
        }

        /// <summary>
        /// Adds a bordered notice box only when the current record has a non-empty
        /// InvoiceRunMessage. The trailing spacer phrase is added either way, so the vertical
        /// spacing stays the same.
        /// </summary>
        private void AddMessageBoxes()
        {
            if ((CurrentRecord < _reportItems.Count) 
                && (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage)))
            {
                // Three columns of 5/500/5, so the message sits in a wide centre cell with thin
                // blank margins. The two empty AddCell calls supply those margins.
                PdfPTable t = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5f, 0f, "none");

                PdfPCell innerCellnoticeCell = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage,
                    FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));
                innerCellnoticeCell.BorderWidth = 0;
                innerCellnoticeCell.Padding = 5;

                // This setting overrides the zero border set two lines above, so the message cell
                // ends up with a 1pt light-grey border.
                innerCellnoticeCell.BorderWidth = 1f;
                innerCellnoticeCell.BorderColor = iTextSharp.text.html.WebColors.GetRgbColor("lightgrey");

                t.AddCell("");
                t.AddCell(innerCellnoticeCell);
                t.AddCell("");

                PDFDocument.Add(t);

            }// end of if account message

            // add dummy text
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Prints products with indices from up to to minus 1 of the current record. The loop
        /// compares with !=, so the caller must pass from &lt;= to &lt;= Products.Count.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            // Nine columns whose relative widths sum to 100, matching the nine header labels added
            // below. WidthPercentage 98 leaves a small margin inside the page margins.
            PdfPTable dt = PDFBase.CreateTable(new float[] { 10f, 10f, 10f, 10f, 15f, 15f, 10f, 10f, 10f }, 2f, 0.4f, "black");
            dt.WidthPercentage = 98;
            dt.SetWidths(new float[] { 10, 10, 10, 10, 15, 15, 10, 10, 10 });

            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // The header labels are added to every table, so each page of a paginated item starts
            // with its own column titles.
            dt.AddCell(new Phrase("Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            dt.AddCell(new Phrase("Your Ref", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            dt.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            dt.AddCell(new Phrase("Vehicle", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            dt.AddCell(new Phrase("From", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            dt.AddCell(new Phrase("To", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            dt.AddCell(new Phrase("Qty", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            dt.AddCell(new Phrase("Rate", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            dt.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

            iTextSharp.text.Font phraseFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            while (from != to)
            {
                PDFInvoiceItem.Product p = _reportItems[CurrentRecord].Products[from];

                // Inside the loop only centre alignment is set, so every data cell is centred,
                // including the three columns whose header labels are left-aligned.
                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dt.AddCell(new Phrase(p.TicketNo, phraseFont));
                dt.AddCell(new Phrase(p.HaulierRef, phraseFont));
                dt.AddCell(new Phrase(p.Date.ToShortDateString(), phraseFont));

                dt.AddCell(new Phrase(p.Vehicle, phraseFont));
                dt.AddCell(new Phrase(p.HaulierFrom, phraseFont));
                dt.AddCell(new Phrase(p.HaulierTo, phraseFont));

                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The "0.#" format drops a trailing zero: 2.0 prints as "2" and 2.5 as "2.5".
                // Further decimals are rounded to one place.
                string qty = p.Qty.ToString("0.#");
                dt.AddCell(new Phrase(qty, phraseFont));
                // "{0:C}" formats the amount as currency in the current thread culture.
                dt.AddCell(new Phrase(string.Format("{0:C}", p.UnitPrice), phraseFont));
                dt.AddCell(new Phrase(string.Format("{0:C}", p.Net), phraseFont));

                from++;
            }// end of itemised rows

            PDFDocument.Add(dt);

            // This is the same account, non-credit-note condition that reduced the row capacity by
            // 2 in GenerateReportData, making room for this note on every page of such an item.
            if ((int)_reportItems[CurrentRecord].InvType
                        == (int)InvoiceType.Account 
                        && (!_reportItems[CurrentRecord].CreditNote))
            {
                PDFDocument.Add(new Phrase("    footer note.", FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
            }
        }

        /// <summary>
        /// Draws the footer block at fixed page coordinates through the writer's direct content, so
        /// it does not take part in the normal content flow. With includeFooterTotals false the
        /// payment table is replaced by a spacer phrase.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte writer = pdfWrite.DirectContent;

            //
            // add some extra space before footer
            //

            PDFDocument.Add(new Phrase(" \r", FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));

            //
            // check if there is a sub footer image to add first
            //

            if (extraSettings.FooterSubImg != null)
            {
                // A4 is 595 points wide, so the total width of 575 starts at x = 10 and leaves 10
                // points on each side. WriteSelectedRows(0, 1, ...) writes only row 0, with its
                // top edge at y = 345 measured from the bottom of the page.
                PdfPTable dtSubFooter = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width - 20 }, 0, 0, "lightgrey");
                dtSubFooter.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 20 });
                dtSubFooter.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dtSubFooter.AddCell(extraSettings.FooterSubImg);

                // bottom position calc
                dtSubFooter.WriteSelectedRows(0, 1, 10, 345, writer);
            }

            //
            // first create the empty main bottom table to fill in
            //

            GenerateMainBottomTable();

            cellLeftBottom.AddElement(new Phrase("Payment for work carried out on behalf of", 
                FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

            cellLeftBottom.AddElement(new Phrase(" ", 
                FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));

            PdfPTable footerTable = CreateTable();

            // build company contact details

            StringBuilder sbContactDetails = new StringBuilder();
            // Each contact field is added only when it is non-empty, with a trailing space after
            // each one. If all three are empty, the last slot of the address block is blank.
            if (!string.IsNullOrEmpty(Sender.Phone))
                sbContactDetails.Append("Tel: " + Sender.Phone + " ");
            if (!string.IsNullOrEmpty(Sender.Fax))
                sbContactDetails.Append("Fax: " + Sender.Fax + " ");
            if (!string.IsNullOrEmpty(Sender.VatNo))
                sbContactDetails.Append("VAT Reg No: " + Sender.VatNo + " ");

            footerTable.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}\r{6}",
                            Sender.Name,
                            Sender.Address1,
                            Sender.Address2,
                            Sender.Address3,
                            Sender.Town,
                            Sender.Postcode,
                            sbContactDetails.ToString()),
                FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.DARK_GRAY)));

            cellLeftBottom.AddElement(footerTable);

            /////////// right footer: payment details

            cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

            cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));

            if (includeFooterTotals)
            {
                PdfPTable paymentDetails = PDFBase.CreateTable(new float[] { 60, 40 }, 5f, 1f, "lightgrey");

                paymentDetails.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                paymentDetails.AddCell(new Phrase("Nett", 
                        FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));

                paymentDetails.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                paymentDetails.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), 
                    FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));

                paymentDetails.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                // The ".000" suffix is removed only when it appears literally. For example,
                // "20.000" becomes "20", while "17.500" stays as it is.
                string vatRateStr = _reportItems[CurrentRecord].VatRate.ToString();
                vatRateStr = vatRateStr.Replace(".000", "");

                paymentDetails.AddCell(new Phrase(string.Format("VAT @ {0}%", vatRateStr),
                    FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));

                paymentDetails.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                paymentDetails.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat),
                    FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));

                paymentDetails.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                paymentDetails.AddCell(new Phrase("Invoice Total",
                        FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));

                paymentDetails.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                paymentDetails.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total),
                    FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));

                cellRightBottom.AddElement(paymentDetails);
            }
            else
            {
                cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
            }

            // Same spacer, left, spacer, right, spacer pattern as the header table, using the
            // cells just created by GenerateMainBottomTable.
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellLeftBottom);
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellRightBottom);
            dtMainBottom.AddCell(" ");


            // bottom logo table
            PdfPTable dtLogoFooter = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width }, 0, 0, "lightgrey");
            // With a single column, the relative width passed to CreateTable has no effect; the
            // total width of 575 sets the size for the absolute write.
            dtLogoFooter.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 20 });
            dtLogoFooter.DefaultCell.MinimumHeight = Convert.ToInt32(190);
            dtLogoFooter.AddCell(dtMainBottom);

            /////////// footer image
            Image imgFooter = TransalateImageUrlToImage(Sender.ImgFooterUrl);

            // Without a footer image, the contact and totals block is placed with its top at y =
            // 145. With an image, the block moves up to 195, and the image table is written with
            // its top at y = 85.
            if (imgFooter == null)
            {
                dtLogoFooter.WriteSelectedRows(0, 1, 10, 145, writer);
            }
            else
            {
                dtLogoFooter.WriteSelectedRows(0, 1, 10, 195, writer);

                PdfPTable dtImageFooter = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width }, 0, 0, "lightgrey");
                dtImageFooter.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 20 });
                dtImageFooter.DefaultCell.MinimumHeight = Convert.ToInt32(180);
                dtImageFooter.AddCell(imgFooter);
                dtImageFooter.WriteSelectedRows(0, 1, 10, 85, writer);
            }
        }

        /// <summary>
        /// Builds a fresh dtMain with empty, borderless, unpadded cellLeft and cellRight. AddHeader
        /// must call this before adding elements, so no content from a previous page remains.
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
        /// Does for the footer what GenerateMainTable does for the header, and is called from
        /// AddFooter before cellLeftBottom and cellRightBottom are filled.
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
        /// <summary>
        /// Event handler for starting and finishing pages.
        /// <remarks>Useful for adding headers and footers.</remarks>
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            // Write on start of each page
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }
            
            // Write on end of each page
            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }

            /// <summary>
            /// Writes a single line of Helvetica (CP1252, not embedded) directly onto the page.
            /// SetTextMatrix places the text baseline at (left, top) in points from the bottom-left
            /// corner.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cBlock = writer.DirectContent;

                cBlock.BeginText();
                cBlock.SetTextMatrix(left, top);
                cBlock.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED), fontSize);
                cBlock.ShowText(text);
                cBlock.EndText();
            }
        }
    }
}
