/*
 * Builds invoice PDFs page by page with iTextSharp. GeneratePDF stores its inputs in static and
 * instance fields, opens the document and hands over to GenerateReportData, which walks
 * PDFInvoiceBase._reportItems through the CurrentRecord index that every other method reads. For
 * each record it writes the header and message boxes, splits the products into pages by a line
 * budget, writes a row table chosen by invoice type, and draws the footer at fixed coordinates,
 * with totals on the last page only. GenerateTickets then appends the record's ticket pages,
 * routing each entry by event type to one of several ticket layouts. Header and footer images and
 * extraSettings are shared by every record in a run, and extraSettings is rewritten per record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FenbeNia;
using static FenbeNia.Transactions.TransactionSkipReportHelper;
using static FenbeNia.WeighbridgeHelper;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Renders invoices and credit notes, one or more pages each, into an in-memory A4 PDF. When
    /// PDFBase.AttachTickets is set, the job tickets behind each invoice follow it. Several fields
    /// are static: every instance shares the header and footer flags, and Sender and CurrentRecord
    /// are kept per thread.
    /// </summary>
    public class PDFInvoiceHelper32 : PDFInvoiceBase
    {
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        /// <summary>
        /// Static, kept per thread, and set on every GeneratePDF call on that thread.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Working state for one footer. GenerateMainBottomTable replaces all three, then AddFooter
        /// fills the two cells and adds them to dtMainBottom. Nothing is kept between footers: each
        /// call to AddFooter starts from new objects, so content from an earlier page cannot appear
        /// on a later one.
        /// </summary>
        private PdfPTable dtMainBottom = null;
        private PdfPCell cellLeftBottom = null;
        private PdfPCell cellRightBottom = null;
        /// <summary>
        /// Hex colour that WebColors turns into the grey background of the Weeks per Month and
        /// Total Collections columns in the contract advance table. Both the header cells and the
        /// data cells switch to it and back to white around those columns.
        /// </summary>
        private string _advanceHighlightColor = "#E2E2E2";
        /// <summary>
        /// Set from the GeneratePDF argument. GenerateReportData writes AddressPosition and
        /// ContractServicesHeaderMessage on it for each record, AddMessageBoxes reads the header
        /// message, and AddFooter reads FooterSubImg and FooterMessage, so all three methods see
        /// the per-record values.
        /// </summary>
        private ExtraSettings extraSettings;
        /// <summary>
        /// Index of the record being rendered in PDFInvoiceBase._reportItems. The header, message
        /// box, row, footer and ticket methods take no record parameter and read their invoice
        /// through this index, so it must point at the right item before any of them runs.
        /// GenerateReportData sets it to 0 and advances it only after a record's ticket pages are
        /// done. Being thread-static, each thread keeps its own position.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord = 0;
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream in the constructor. AddFooter draws
        /// through its DirectContent at absolute page coordinates, outside the normal flow that
        /// PDFDocument.Add uses.
        /// </summary>
        public PdfWriter pdfWrite;
        /// <summary>
        /// Ticket text fonts sized relative to PDFBase.TableContentFontSize when the instance is
        /// created, so a later change to that size does not affect an existing instance. With a
        /// content size of 9, for example, plain and bold ticket text are 8 points.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1, BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1, Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.BLACK);
        /// <summary>
        /// Loaded from Sender's image URLs at the start of GenerateReportData and reused for every
        /// record. AddHeader and AddTicketGenericHeader place hi only when it is not null;
        /// AddFooter moves the footer box up and draws fi below it when fi is not null.
        /// </summary>
        private Image hi;//headerimage
        private Image fi;//footerimage
        /// <summary>
        /// The parameters arrive as left, top, right, bottom, while Document takes left, right,
        /// top, bottom, so they are reordered in the call. The page-event handler attached here
        /// draws nothing; headers and footers are added explicitly during generation.
        /// </summary>
        public PDFInvoiceHelper32(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
        }
        /// <summary>
        /// Same setup as the other constructor, plus the writer's CloseStream flag. When it is
        /// false, closing the document leaves DocumentMemoryStream open, so GeneratePDF can rewind
        /// it and the caller can read it as a stream. When it is true, which is the iTextSharp
        /// default, Close also closes the stream.
        /// </summary>
        public PDFInvoiceHelper32(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Generate PDF Invoice
        /// </summary>
        /// <param name="reportTitle"></param>
        /// <param name="reportItems"></param>
        /// <param name="sender"></param>
        /// <param name="_extraSettings"></param>
        /// <param name="format"></param>
        /// <param name="maxRecordCount"></param>
        /// <returns></returns>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, PDFBase.FormatType format, int maxRecordCount)
        {
            #region default settings

            // These assignments go into static fields of PDFBase, PDFInvoiceBase and this class.
            // ReportTitle and PageFormatType overwrite whatever any other generator set; the item
            // list and Sender are kept per thread.
            PDFBase.ReportTitle = reportTitle;
            PDFInvoiceBase._reportItems = reportItems;
            PDFInvoiceHelper32.Sender = sender;
            PDFBase.PageFormatType = format;
            extraSettings = _extraSettings;
            #endregion
            // Open has to come before the first Add and Close after the last one; Close writes the
            // finished PDF into DocumentMemoryStream. The document, writer and stream are created
            // once in the constructor, so an instance renders one PDF.
            PDFDocument.Open();
            GenerateReportData(maxRecordCount);
            PDFDocument.Close();
            // If the writer closed the stream, setting Position on the closed MemoryStream throws
            // ObjectDisposedException. The empty catch still returns the stream, and its bytes
            // remain available through ToArray, which works on a closed MemoryStream.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch { }
            return DocumentMemoryStream;
        }
        /// <summary>
        /// Both overrides are empty, so page starts and page ends add nothing. Every header and
        /// footer comes from AddHeader and AddFooter, called by GenerateReportData for each page it
        /// builds.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }
            public override void OnEndPage(PdfWriter writer, Document document)
            {

            }
        }
        private void GenerateReportData(int maxRecordCount)
        {
            #region header (static)
            BaseColor descriptionColor = BaseColor.BLACK;
            //IMAGES
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);//headerimage
            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);//footerimage
            #endregion
            // Each call starts from the first item. The loop ends when the index equals the item
            // count, so an empty list produces no invoice pages.
            CurrentRecord = 0;
            // These are captured before any record changes them. Every record restores them first,
            // so a consolidated arrears record cannot leave its left address position or site
            // message on the record after it.
            var defaultAddressPosition = extraSettings.AddressPosition;
            string defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            while (CurrentRecord != PDFInvoiceBase._reportItems.Count)
            {
                #region if it's arrears consolidated then override site name
                bool aFlag;
                // Consolidated arrears invoices ('C') put the address on the left and show the
                // site name in the header message. These changes are written into the shared
                // extraSettings, which is restored to its original values at the start of each
                // record in the same run.
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                if (PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C' && PDFInvoiceBase._reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + PDFInvoiceBase._reportItems[CurrentRecord].AddressName;
                }
                #endregion
                // First page of the record: header and message boxes go in before paging starts.
                // Later pages of the same record get them again inside the paging loop, when
                // currentFrom is above zero.
                AddHeader();
                AddMessageBoxes();
                // Row limit for this record's pages. It shrinks for each optional block that takes
                // space on every page: the ContractAdvance and InvoiceRunMessage conditions match
                // the boxes AddMessageBoxes draws, and FooterSubImg matches the band AddFooter
                // draws. Example: maxRecordCount 20 on a non-credit contract advance invoice with
                // a sub-image and a run message gives 20 - 3 - 4 - 3 = 10.
                int recordMax = maxRecordCount;
                #region calculate records per page depending on content
                if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && !PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
                    recordMax -= 3;
                if (extraSettings.FooterSubImg != null)
                    recordMax -= 4;
                if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage))
                    recordMax -= 3;
                #endregion

                #region sort the list to make sure that they are in tickets/order

                // Both lists are replaced on the item with sorted copies before paging, because
                // pages are cut as index ranges over Products, and AddTickets later prints
                // TicketDetails in this order. OrderBy and ThenBy are stable, so items with equal
                // keys keep their incoming order.
                PDFInvoiceBase._reportItems[CurrentRecord].TicketDetails = PDFInvoiceBase._reportItems[CurrentRecord].TicketDetails.OrderBy(p => p.Outlet).ThenBy(p => p.TicketNo).ThenBy(p => p.AddressName).ToList();
                PDFInvoiceBase._reportItems[CurrentRecord].Products = PDFInvoiceBase._reportItems[CurrentRecord].Products.OrderBy(p => p.OutletCode).ThenBy(p => p.TicketNo).ThenBy(p => p.CollectionAddressName).ToList();
                #endregion

                // Upper bound on products per page. The line budget below can only lower it, never
                // raise it.
                int maxIteration = recordMax;
                int currentFrom = 0, currentTo = 0;

                // Set to true only when the page being built reaches the last product. That page
                // is the only one whose footer carries totals, bank details and payment terms.
                aFlag = false;
                // With no products this loop never runs. The record then gets its header and
                // message boxes but no row table and no footer before the closing page break.
                while (currentFrom < PDFInvoiceBase._reportItems[CurrentRecord].Products.Count)
                {
                    // Provisional end of the page; the line count below decides the real end.
                    currentTo = currentFrom + maxIteration;
                    #region prep cell size for custom box/text
                    int iter = currentFrom;
                    int to = currentTo;
                    #region calculate how many records we can fit on a page with long text
                    // realMax counts text lines used so far on this page, and actualMax counts the
                    // products that fit in them.
                    int realMax = 0;
                    int actualMax = 0;
                    while (iter != to)
                    {
                        int extraLines = 0;
                        PDFInvoiceItem.Product obj = PDFInvoiceBase._reportItems[CurrentRecord].Products[iter];
                        // Outlet names longer than 7 characters are counted as taking one extra
                        // line, and longer than 16 as taking two. A 10-character name costs 2
                        // lines, a 20-character name 3, and a missing or short name 1.
                        if (!string.IsNullOrEmpty(obj.OutletName))
                        {
                            if (obj.OutletName.Length > 16)
                                extraLines = 2;
                            else if (obj.OutletName.Length > 7)
                                extraLines = 1;
                        }
                        // The page budget is twice recordMax lines, and the total must stay
                        // strictly below it. With recordMax 10 the budget is 20: ten short names
                        // use 10 lines and all ten fit, because the loop also stops at to. If
                        // every name is over 16 characters, each costs 3, giving 3, 6 ... 18; the
                        // seventh would reach 21, so six products go on the page.
                        if (realMax + extraLines + 1 < recordMax * 2)
                        {
                            realMax += extraLines + 1;
                            actualMax++;
                        }
                        else
                        {
                            break;
                        }
                        iter++;
                        // Stops at the end of the list, so a final partial page never reads past
                        // the last product.
                        if (iter >= PDFInvoiceBase._reportItems[CurrentRecord].Products.Count)
                        {
                            break;
                        }
                    }
                    // The page ends after the products that fitted. Reaching or passing the count
                    // clamps to the count and marks this as the record's last page.
                    currentTo = currentFrom + actualMax;
                    if (currentTo >= PDFInvoiceBase._reportItems[CurrentRecord].Products.Count)
                    {
                        currentTo = PDFInvoiceBase._reportItems[CurrentRecord].Products.Count;
                        aFlag = true;
                    }
                    #endregion
                    // Only pages after the first of a record need a page break and a repeated
                    // header. The first page's header and boxes were added before the loop.
                    if (currentFrom > 0)
                    {
                        PDFDocument.NewPage();
                        AddHeader();
                        AddMessageBoxes();
                    }
                    #endregion
                    // Adds products from currentFrom up to, but not including, currentTo.
                    AddDataRows(currentFrom, currentTo);
                    // Every page of the record gets the footer frame, but only the last one gets
                    // totals. Earlier pages show the frame with an empty right-hand cell.
                    if (aFlag)
                        AddFooter(true);
                    else
                        AddFooter(false);//no totals
                    currentFrom = currentTo;
                }
                // Each record ends with a page break, so its ticket pages, or the next record,
                // start on a new page.
                PDFDocument.NewPage();
                // Tickets are added before CurrentRecord moves on, because AddTickets reads the
                // current record's TicketDetails.
                if (PDFBase.AttachTickets)
                    AddTickets();
                CurrentRecord++;
            }
        }
        /// <summary>
        /// Lays out the page header as a five-column table whose outer columns are narrow spacers.
        /// Row one holds the sender block, the title and the logo. Row two is blank. Row three
        /// holds the invoice address and a small table of invoice number, date and account number.
        /// It reads the current record through CurrentRecord and the per-thread Sender.
        /// </summary>
        private void AddHeader()
        {
            // A blank bold phrase before the table adds vertical space at the top of the page.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            Font headerFont = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
            Font regularFont = FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK);
            PdfPTable dt = new PdfPTable(new float[] { 5f, 150f, 80f, 200f, 5f });
            dt.DefaultCell.Padding = 0;
            dt.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
            // These are the relative widths in force from here on: 5:130:80:200:5 out of 420,
            // which gives about 31% to the sender and address column, 19% to the title column and
            // 48% to the logo and metadata column.
            dt.SetWidths(new float[] { 5f, 130f, 80f, 200f, 5f });
            dt.WidthPercentage = 100;
            dt.DefaultCell.BorderWidth = 0;
            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            PdfPTable dtImage = null;

            if (hi != null)
            {
                // The logo is wrapped in a one-column, zero-padding table so it fills the fourth
                // header column without borders.
                dtImage = PDFBase.CreateTable(new float[] { 100 }, 0, 0, "none");
                PdfPCell imageCell = new PdfPCell(hi);
                imageCell.BorderWidth = 0;
                imageCell.Padding = 0;
                imageCell.PaddingBottom = 0;
                dtImage.AddCell(imageCell);
            }
            PdfPCell cell = new PdfPCell();
            cell.BorderWidth = 0;
            cell.Padding = 0;
            PdfPTable dtSender = PDFBase.CreateTable(new float[] { 100f }, 0, 0, "none");
            dtSender.DefaultCell.PaddingTop = 0;
            // Sender name and five address parts, each on its own line, including parts that are
            // empty.
            dtSender.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}", Sender.Name, Sender.Address1, Sender.Address2, Sender.Address3, Sender.Town, Sender.Postcode), FontFactory.GetFont("Helvetica", 11, Font.NORMAL, BaseColor.DARK_GRAY)));
            // Contact lines appear only when their value is non-empty. Fax and VAT lines start
            // with a line break to separate them from the line before.
            StringBuilder byGroup = new StringBuilder();
            if (!string.IsNullOrEmpty(Sender.Phone))
            {
                byGroup.Append("Tel: " + Sender.Phone + " ");
            }

            if (!string.IsNullOrEmpty(Sender.Fax))
            {
                byGroup.Append("\rFax: " + Sender.Fax + " ");
            }

            if (!string.IsNullOrEmpty(Sender.VatNo))
            {
                byGroup.Append("\rVAT Reg No: " + Sender.VatNo + " ");
            }
            dtSender.AddCell(new Phrase("\r" + byGroup.ToString() + "\r", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
            cell.AddElement(dtSender);

            // The title text depends on CreditNote. It is reused for the heading, the address
            // label and the metadata labels, so a credit note reads "Credit Note No:" and "Credit
            // Note Address".
            string invCredit = "Invoice";
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                invCredit = "Credit Note";
            }

            // These five cells fill row one: spacer, sender block, upper-case title, logo, spacer.
            dt.AddCell(" ");
            dt.AddCell(cell);
            dt.AddCell(new Phrase(invCredit.ToUpper(), FontFactory.GetFont("Helvetica", 13, Font.BOLD, BaseColor.BLACK)));
            dt.AddCell(dtImage);

            dt.AddCell(" ");

            // Five blank cells fill the spacer row, and the sixth opens row three as its left
            // spacer.
            dt.AddCell(" ");
            dt.AddCell(" ");
            dt.AddCell(" ");
            dt.AddCell(" ");
            dt.AddCell(" ");
            dt.AddCell(" ");



            Phrase phraseAdd = new Phrase();
            Chunk left = new Chunk(invCredit + " Address", headerFont);
            // Each optional address line gets a leading line break only when it has text, so
            // missing lines collapse instead of leaving gaps. The name always follows the label
            // after two line breaks.
            Chunk addressLines = new Chunk(string.Format("\r\r{0}{1}{2}{3}{4}{5}{6}"
                                        , PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Name
                                        , (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address1)) ? ("\r" + PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address1) : ""
                                        , (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address2)) ? ("\r" + PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address2) : ""
                                        , (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address3)) ? ("\r" + PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address3) : ""
                                        , (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address4)) ? ("\r" + PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address4) : ""
                                        , (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address5)) ? ("\r" + PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address5) : ""
                                        , (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Postcode)) ? ("\r" + PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Postcode) : ""), regularFont);
            phraseAdd.Add(left);
            phraseAdd.Add(addressLines);
            // Completes row three after the spacer above: address, blank cell, metadata table,
            // blank cell.
            dt.AddCell(phraseAdd);
            dt.AddCell(" ");//for drop down text - invoice address

            PdfPTable dtReport = PDFBase.CreateTable(new float[] { 40f, 60f }, 5, 0, "none");

            dtReport.AddCell(new Phrase(invCredit + " No: ", headerFont));
            dtReport.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceId.ToString(), regularFont));

            dtReport.AddCell(new Phrase(invCredit + " Tax/Date: ", headerFont));
            // ToShortDateString formats with the current culture, so the date order follows the
            // thread's culture.
            dtReport.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceDate.ToShortDateString(), regularFont));

            dtReport.AddCell(new Phrase("Account No: ", headerFont));
            dtReport.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].AccountNo, regularFont));

            dt.AddCell(dtReport);
            dt.AddCell(" ");//for drop down text - invoice metadata

            //PAGE FRAMING
            PDFDocument.Add(dt);
            //Invisible line to seperate header with the content
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));
        }

        /// <summary>
        /// Draws the page footer at fixed coordinates through DirectContent, so it stays in place
        /// whatever the row table's length and is never pushed to another page. The footer cells
        /// are filled here after GenerateMainBottomTable has created them fresh. The totals block
        /// is included only when includeFooterTotals is true.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            #region footer (static content)
            // A small blank line after the row table.
            PDFDocument.Add(new Phrase(" \r", FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));

            if (extraSettings.FooterSubImg != null)
            {
                // The sub-image band is written as one row at x 10 and y 345, measured in points
                // from the bottom of the page. Its width is the page width less 20: on A4, which
                // is 595 points wide, that is a 575-point band with 10 points free on each side.
                // The total width must be set before WriteSelectedRows, because an absolute write
                // has no flowing page width to take it from.
                PdfPTable tableSupplSponsorB = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width - 20 }, 0, 0, "lightgrey");
                tableSupplSponsorB.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 20 });
                tableSupplSponsorB.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tableSupplSponsorB.AddCell(extraSettings.FooterSubImg);
                tableSupplSponsorB.WriteSelectedRows(0, 1, 10, 345, cb);
            }
            //FOOTERS
            GenerateMainBottomTable();
            if (includeFooterTotals)
            {
                // Left cell: a bank details heading, a small gap, then one table holding the
                // footer message, the payment terms and a closing line, separated by blank lines.
                cellLeftBottom.AddElement(new Phrase("Bank Details", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                cellLeftBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
                PdfPTable total = this.CreateTable();
                total.AddCell(new Phrase(string.Format("{0}\r\r{1}\r\r{2}"
                    , extraSettings.FooterMessage
                    , "Payment Terms: " + PDFInvoiceBase._reportItems[CurrentRecord].AccountInvoiceTerms
                    , "Thank you for your ongoing custom."), FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.DARK_GRAY)));

                cellLeftBottom.AddElement(total);
                // The right cell starts with two blank phrases sized like the heading and the gap
                // on the left, so the totals table lines up with the payment text.
                cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
                PdfPTable totalAmount = PDFBase.CreateTable(new float[] { 60f, 40f }, 5, 1, "lightgrey");

                totalAmount.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                totalAmount.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                totalAmount.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The {0:C} format uses the current culture's currency symbol and decimals.
                totalAmount.AddCell(new Phrase(string.Format("{0:C}", PDFInvoiceBase._reportItems[CurrentRecord].Nett), FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));

                totalAmount.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // The rate text loses a trailing ".000": a rate whose text is "20.000" prints as
                // "VAT @ 20%", while "17.500" keeps its digits because only the exact ".000" is
                // removed.
                string cleanVatRate = PDFInvoiceBase._reportItems[CurrentRecord].VatRate.ToString();
                cleanVatRate = cleanVatRate.Replace(".000", "");
                totalAmount.AddCell(new Phrase(String.Format("VAT @ {0}%", cleanVatRate), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                totalAmount.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                totalAmount.AddCell(new Phrase(string.Format("{0:C}", PDFInvoiceBase._reportItems[CurrentRecord].Vat), FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));

                totalAmount.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                totalAmount.AddCell(new Phrase("Invoice Total", FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                totalAmount.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                totalAmount.AddCell(new Phrase(string.Format("{0:C}", PDFInvoiceBase._reportItems[CurrentRecord].Total), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));

                cellRightBottom.AddElement(totalAmount);
            }
            else
            {
                // Pages before the last get only a tiny blank phrase on the right, so the footer
                // frame still has content.
                cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
            }

            #endregion
            // Five cells fill the single row of dtMainBottom: spacer, left cell, gutter, right
            // cell, spacer.
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellLeftBottom);
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellRightBottom);
            dtMainBottom.AddCell(" ");

            // Outer box for the footer. SetTotalWidth narrows it to the page width less 20 for the
            // absolute write, and the minimum height of 190 applies to the cell that holds
            // dtMainBottom.
            PdfPTable tableSFooter = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width }, 0, 0, "lightgrey");
            tableSFooter.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 20 });
            tableSFooter.DefaultCell.MinimumHeight = Convert.ToInt32(190);
            tableSFooter.AddCell(dtMainBottom);
            // Without a footer image, the footer box's top edge sits at y 145. With one, the box
            // moves up to y 195 and the image box is written under it with its top at y 85. Each
            // call writes only row 0 of its table.
            if (fi == null)
            {
                tableSFooter.WriteSelectedRows(0, 1, 10, 145, cb);  // X , Y must match with the other one
            }
            else
            {
                tableSFooter.WriteSelectedRows(0, 1, 10, 195, cb);  // X , Y must match with the other one
                PdfPTable dtImageF = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width }, 0, 0, "lightgrey");
                dtImageF.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 20 });
                dtImageF.DefaultCell.MinimumHeight = Convert.ToInt32(180);
                dtImageF.AddCell(fi);
                dtImageF.WriteSelectedRows(0, 1, 10, 85, cb);  // X , Y must match with the other one
            }
        }
        /// <summary>
        /// Adds up to three bordered boxes under the header: the credit reason, the contract or
        /// header message, and the invoice run message. Each box sits in a 5:500:5 table with empty
        /// outer cells, which insets it slightly from the text edges. A blank line follows them.
        /// </summary>
        private void AddMessageBoxes()
        {
            // Shown only for credit notes that carry a non-empty reason.
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].CreditReason))
            {
                PdfPTable creditMessageTable = PDFBase.CreateTable(new float[] { 5f, 500f, 5f }, 5, 0, "none");
                PdfPCell creditMessageRowWithBorder = new PdfPCell();
                creditMessageRowWithBorder.BorderWidth = 1;
                creditMessageRowWithBorder.Padding = 5;
                creditMessageRowWithBorder.BorderColor = WebColors.GetRgbColor("lightgrey");
                PdfPTable creditMessage = PDFBase.CreateTable(new float[] { 20f, 90f }, 5, 0, "lightgrey");
                creditMessage.AddCell(new Phrase("Credit Reason", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                creditMessage.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].CreditReason, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                creditMessageRowWithBorder.AddElement(creditMessage);
                creditMessageTable.AddCell("");
                creditMessageTable.AddCell(creditMessageRowWithBorder);
                creditMessageTable.AddCell("");
                PDFDocument.Add(creditMessageTable);
            }
            // Non-credit contract advance invoices get an information box with the site and the
            // period, and the header message appears inside it in green. Any other record shows
            // the header message in a box of its own. Consolidated arrears records have this
            // message filled in by GenerateReportData, so they reach the else branch.
            if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && !PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                PdfPTable dt = PDFBase.CreateTable(new float[] { 5f, 500f, 5f }, 5, 0, "none");
                PdfPCell cell = new PdfPCell();
                cell.BorderWidth = 1;
                cell.Padding = 5;
                cell.BorderColor = WebColors.GetRgbColor("lightgrey");
                PdfPTable dtInfo = PDFBase.CreateTable(new float[] { 30f, 70f }, 5, 0, "lightgrey");

                dtInfo.AddCell(new Phrase("Charges for services to:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                dtInfo.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].AddressName, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                dtInfo.AddCell(new Phrase("For the period from:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                dtInfo.AddCell(new Phrase(string.Format("{0} to {1}", PDFInvoiceBase._reportItems[CurrentRecord].FromDate.ToShortDateString(), PDFInvoiceBase._reportItems[CurrentRecord].ToDate.ToShortDateString()), FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPCell dtEx = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.GREEN)));
                    dtEx.Colspan = 2;
                    dtEx.BorderWidth = 0;
                    dtEx.PaddingLeft = 5;
                    dtEx.PaddingRight = 5;
                    dtInfo.AddCell(dtEx);
                }
                cell.AddElement(dtInfo);
                dt.AddCell("");
                dt.AddCell(cell);
                dt.AddCell("");
                PDFDocument.Add(dt);
            }
            else if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                PdfPTable dt = PDFBase.CreateTable(new float[] { 5f, 500f, 5f }, 5, 0, "none");
                PdfPCell cell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                cell.BorderWidth = 0;
                cell.Padding = 15;
                cell.BorderWidth = 1;
                cell.BorderColor = WebColors.GetRgbColor("lightgrey");
                dt.AddCell("");
                dt.AddCell(cell);
                dt.AddCell("");
                PDFDocument.Add(dt);
            }
            // Run message box. It matches the three-row reduction GenerateReportData makes when
            // InvoiceRunMessage is present.
            if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage))
            {
                PdfPTable dt2 = PDFBase.CreateTable(new float[] { 5f, 500f, 5f }, 5, 0, "none");
                PdfPCell cell2 = new PdfPCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage, FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));
                cell2.BorderWidth = 0;
                cell2.Padding = 5;
                cell2.BorderWidth = 1;
                cell2.BorderColor = WebColors.GetRgbColor("lightgrey");
                dt2.AddCell("");
                dt2.AddCell(cell2);
                dt2.AddCell("");
                PDFDocument.Add(dt2);
            }
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
        }
        /// <summary>
        /// Credit notes always use the arrears layout, whatever their InvType. Other records are
        /// chosen by InvType, and a type that is neither ContractAdvance nor Arrears adds no table,
        /// although the footer is still drawn.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                AddArrearsRows(from, to);
            }
            else
            {
                PdfContentByte cb = pdfWrite.DirectContent;

                switch (PDFInvoiceBase._reportItems[CurrentRecord].InvType)
                {
                    case InvoiceType.ContractAdvance:
                        AddContractAdvanceRows(from, to);
                        break;
                    case InvoiceType.Arrears:
                        AddArrearsRows(from, to);
                        break;
                }
            }


            // The footnote explains the asterisks in the contract advance column headings, so it
            // has the same condition as that table.
            if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && !PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                PDFDocument.Add(new Phrase("    Freq is determined by the contract cycle, i.e. weekly or fortnightly.", FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
            }

        }
        /// <summary>
        /// Builds an eight-column table with a header row and one row for each product in [from,
        /// to). DefaultCell alignment and background apply to every cell added after they are set.
        /// That is why the highlight colour is switched on just before the highlighted columns and
        /// back to white after them, in both the header and the data rows.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            PdfPTable dt = null;
            dt = PDFBase.CreateTable(new float[] { 10, 45, 10, 10, 15, 15, 10, 10 }, 2, 0.4f, "black");
            dt.SplitRows = true;
            dt.KeepTogether = false;
            dt.WidthPercentage = 98;
            dt.SetWidths(new float[] { 10, 45, 10, 10, 15, 15, 10, 10 });
            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            dt.AddCell(new Phrase("Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            dt.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            dt.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            dt.AddCell(new Phrase("Weeks per Month", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            dt.DefaultCell.BackgroundColor = BaseColor.WHITE;
            dt.AddCell(new Phrase("Bins on site", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            dt.AddCell(new Phrase("Visits Per Week/Freq*", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            dt.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            dt.AddCell(new Phrase("Total Collections Per Week/Freq*", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            dt.DefaultCell.BackgroundColor = BaseColor.WHITE;
            dt.AddCell(new Phrase("Price Per Lift", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            dt.AddCell(new Phrase("Net", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            for (int i = from; i < to; i++)
            {
                #region data
                PDFInvoiceItem.Product obj = PDFInvoiceBase._reportItems[CurrentRecord].Products[i];
                Font font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dt.AddCell(new Phrase(obj.OrderNo, font));
                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                dt.AddCell(new Phrase(obj.ProductName, font));
                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dt.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
                // QtyDivider is nullable, and a missing value prints as an empty cell.
                dt.AddCell(new Phrase((obj.QtyDivider == null) ? "" : obj.QtyDivider.Value.ToString(), font));
                dt.DefaultCell.BackgroundColor = BaseColor.WHITE;
                dt.AddCell(new Phrase(obj.BinsOnSite, font));
                dt.AddCell(new Phrase(obj.CollectionsPerFreq, font));
                dt.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
                // Qty in the highlighted column, passed through TrimZeroFraction before printing.
                dt.AddCell(new Phrase(TrimZeroFraction(obj.Qty.ToString()), font));
                dt.DefaultCell.BackgroundColor = BaseColor.WHITE;
                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dt.AddCell(new Phrase(string.Format("{0:C}", obj.UnitPrice), font));
                dt.AddCell(new Phrase(string.Format("{0:C}", obj.Net), font));
                #endregion
            }
            PDFDocument.Add(dt);
        }
        /// <summary>
        /// Builds a ten-column table with a header row, then one row for each product from from up
        /// to to. from is a local copy, so advancing it does not affect the caller's page bounds.
        /// Credit notes of any type also come here.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            Font headerFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
            Font contentFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
            PdfPTable dt = null;
            dt = PDFBase.CreateTable(new float[] { 15f, 17f, 15f, 35f, 17, 31f, 17f, 12f, 12f, 15f }, 4, 0.4f, "black");

            dt.SplitRows = true;
            dt.KeepTogether = false;
            dt.WidthPercentage = 98;
            // These widths are the ones in force from here on. Of their total of 186, the address
            // column takes 35 and the product column 31.
            dt.SetWidths(new float[] { 15, 15, 17, 35, 17, 31, 17, 12, 12, 15 });
            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            dt.AddCell(new Phrase("Outlet", headerFont));
            dt.AddCell(new Phrase("Ticket No", headerFont));
            dt.AddCell(new Phrase("Date", headerFont));
            dt.AddCell(new Phrase("Address", headerFont));
            dt.AddCell(new Phrase("Customer Order No.", headerFont));
            dt.AddCell(new Phrase("Product", headerFont));
            dt.AddCell(new Phrase("Vehicle", headerFont));
            dt.AddCell(new Phrase("Unit", headerFont));
            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            dt.AddCell(new Phrase("Qty", headerFont));
            dt.AddCell(new Phrase("Net", headerFont));

            while (from != to)
            {
                #region data
                PDFInvoiceItem.Product obj = PDFInvoiceBase._reportItems[CurrentRecord].Products[from];
                string qty = "";
                qty = obj.Qty.ToString();
                qty = TrimZeroFraction(qty);
                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                dt.AddCell(new Phrase(obj.OutletName, contentFont));
                dt.AddCell(new Phrase(obj.TicketNo, contentFont));
                dt.AddCell(new Phrase(obj.Date.ToShortDateString(), contentFont));
                dt.AddCell(new Phrase(obj.CollectionAddressName, contentFont));
                dt.AddCell(new Phrase(obj.CustomerOrderNo, contentFont));
                dt.AddCell(new Phrase(obj.ProductName, contentFont));
                // The vehicle prints in upper case, or as an empty cell when it is null.
                dt.AddCell(new Phrase((obj.Vehicle != null) ? obj.Vehicle.ToUpper() : "", contentFont));
                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                dt.AddCell(new Phrase(obj.UnitDesc, contentFont));
                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dt.AddCell(new Phrase(qty, contentFont));
                dt.AddCell(new Phrase(string.Format("{0:C}", obj.Net), contentFont));
                #endregion
                ++from;
            }
            PDFDocument.Add(dt);
        }
        /// <summary>
        /// Tickets come from the current record's TicketDetails, already sorted by outlet, ticket
        /// number and address name in GenerateReportData.
        /// </summary>
        private void AddTickets()
        {
            List<TransactionOut> dataList = PDFInvoiceBase._reportItems[CurrentRecord].TicketDetails;
            GenerateTickets(dataList);
        }

        /// <summary>
        /// Routes each ticket by EventTypeId: 3 to the skip layout, 4 to material, 1 to single
        /// charge, 6 to tonnage only when ExternalSupplier is set, and 5 to trade. Any other value
        /// adds no ticket page. The skip, material and single-charge methods end their own page;
        /// after tonnage and trade the page break is added here.
        /// </summary>
        private void GenerateTickets(List<TransactionOut> data)
        {
            for (int i = 0; i < data.Count; i++)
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
                else if (data[i].EventTypeId == 6)
                {
                    if (data[i].ExternalSupplier)
                    {
                        GenerateTonnageTicket(data[i].WeighbridgeTicket);
                        PDFDocument.NewPage();
                    }
                }
                else if (data[i].EventTypeId == 5)
                {
                    GenerateTradeTicket(data[i]);
                    PDFDocument.NewPage();
                }
                // When AssociatedImages is not null, its images go one per row into a
                // single-column table, which is added and then followed by a page break. A ticket
                // without images adds nothing here.
                PdfPTable tbl = PDFBase.CreateTable(new float[] { 100 }, 10, 0, "none");
                if (data[i].AssociatedImages != null)
                {
                    foreach (System.Drawing.Image img in data[i].AssociatedImages)
                    {
                        tbl.AddCell(Image.GetInstance(img, BaseColor.RED));
                    }
                    PDFDocument.Add(tbl);
                    PDFDocument.NewPage();
                }
            }
        }
        /// <summary>
        /// Renders a weighbridge ticket: the generic header, a row of vehicle, driver, ticket
        /// number and date, the account and delivery addresses, a nine-column item table and two
        /// signature boxes. Exceptions are caught and dropped, so a failure leaves whatever was
        /// already added, and the callers still add their page break afterwards.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgePdfTicket ticket)
        {
            try
            {
                AddTicketGenericHeader();

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable infoTable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                infoTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                infoTable.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                infoTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                infoTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                infoTable.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));
                PDFDocument.Add(infoTable);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable addressTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                addressTable.SetWidths(new float[] { 50f, 50f });
                addressTable.AddCell(new Phrase("Account Address:", TableDataFontBold));
                addressTable.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                // Address parts are joined with line breaks in a fixed order, so an empty part
                // still takes a line.
                addressTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressPostcode), TableDataFont));
                addressTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.DeliveryAddressName, ticket.DeliveryAddressLine1, ticket.DeliveryAddressLine2, ticket.DeliveryAddressLine3, ticket.DeliveryAddressPostcode), TableDataFont));
                PDFDocument.Add(addressTable);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable itemsTable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f }, 4, 0, "none");
                itemsTable.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f });
                Font detailFont = TableDataFontBold;

                itemsTable.AddCell(new Paragraph("Product", detailFont));
                itemsTable.AddCell(new Paragraph("Unit", detailFont));
                itemsTable.AddCell(new Paragraph("Container", detailFont));
                itemsTable.AddCell(new Paragraph("Qty", detailFont));
                itemsTable.AddCell(new Paragraph("Tare", detailFont));
                itemsTable.AddCell(new Paragraph("Gross", detailFont));
                itemsTable.AddCell(new Paragraph("Nett", detailFont));
                itemsTable.AddCell(new Paragraph("PPU", detailFont));
                itemsTable.AddCell(new Paragraph("Nett Total", detailFont));

                Font itemFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);

                // Each item adds exactly nine cells, one complete row of the item table.
                foreach (WeighbridgePdfTicketItem item in ticket.Items)
                {
                    itemsTable.AddCell(new Paragraph(item.Product, itemFont));
                    itemsTable.AddCell(new Paragraph(item.Unit, itemFont));
                    itemsTable.AddCell(new Paragraph(item.Container, itemFont));
                    itemsTable.AddCell(new Paragraph(item.Qty.ToString(), itemFont));
                    itemsTable.AddCell(new Paragraph(item.WeightTare.ToString(), itemFont));
                    itemsTable.AddCell(new Paragraph(item.WeightGross.ToString(), itemFont));
                    itemsTable.AddCell(new Paragraph(item.WeightNett.ToString(), itemFont));
                    itemsTable.AddCell(new Paragraph(item.PPU, itemFont));
                    itemsTable.AddCell(new Paragraph(item.Net, itemFont));
                }
                PDFDocument.Add(itemsTable);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable signatureTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                signatureTable.SetWidths(new float[] { 50f, 50f });

                signatureTable.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                signatureTable.AddCell(new Phrase("Driver Signature: ", TableDataFont));

                // The fixed height is set after the two labels, so only the signature row that
                // follows is 100 points tall. Images added with AddCell take the default cell's
                // settings.
                signatureTable.DefaultCell.FixedHeight = 100;

                if (ticket.OperatorSignature != null)
                {
                    signatureTable.AddCell(Image.GetInstance(ticket.OperatorSignature, BaseColor.RED));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    signatureTable.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(signatureTable);

            }
            catch (Exception ec)
            {
                string lastN = ec.Message;
            }
        }


        /// <summary>
        /// Renders a material ticket: the generic header, a four-column information table, the
        /// account and delivery addresses, a six-column item table and a two-by-two signature grid,
        /// then a page break. Unlike the other ticket layouts, a caught exception is thrown again,
        /// so it leaves GenerateTickets and GeneratePDF before the document is closed.
        /// </summary>
        private void GenerateMaterialTicket(TransactionOut ticket)
        {
            try
            {

                AddTicketGenericHeader();
                Font lightFont = TableDataFont;
                Font heavyFont = TableDataFontBold;


                PDFDocument.Add(new Paragraph(" "));

                PdfPTable infoTable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                infoTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                infoTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, heavyFont));
                infoTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, heavyFont));
                infoTable.AddCell(new Phrase("Date: " + ticket.Date, heavyFont));
                infoTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No" ), heavyFont));

                infoTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // An empty ParkingTicket shows No. Any other text goes through Convert.ToBoolean,
                // which accepts only "True" or "False" in any case; other text throws
                // FormatException, and the catch below throws it on.
                infoTable.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No"), lightFont));
                // An empty value counts as zero. Any other value is parsed with the current
                // culture and shown as currency.
                infoTable.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", ((string.IsNullOrEmpty(ticket.ParkingTicketValue)) ? decimal.Zero : Convert.ToDecimal(ticket.ParkingTicketValue))), lightFont));
                infoTable.AddCell(new Phrase("Cancelled: " + ((ticket.Cancelled) ? "Yes" : "No"), lightFont));
                infoTable.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, lightFont));

                infoTable.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, lightFont));
                infoTable.AddCell(new Paragraph("Driver: " + ticket.Driver, lightFont));

                // The tip ticket cells appear only when a tip ticket number exists and differs
                // from the ticket number. Otherwise two blank cells keep the four-column row
                // complete.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    infoTable.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, lightFont));
                    infoTable.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, lightFont));
                }
                else
                {
                    infoTable.AddCell(new Paragraph(" ", lightFont));
                    infoTable.AddCell(new Paragraph(" ", lightFont));
                }
                // Notes add a single cell spanning all four columns, so the row is complete.
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    infoTable.DefaultCell.Colspan = 4;
                    infoTable.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, lightFont));
                }

                PDFDocument.Add(infoTable);


                PDFDocument.Add(new Paragraph(" "));

                PdfPTable addressTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                addressTable.SetWidths(new float[] { 50f, 50f });
                addressTable.AddCell(new Phrase("Account Address:", heavyFont));
                addressTable.AddCell(new Phrase("Delivery Address:", heavyFont));
                // The account block starts with AccountNo and the delivery block with AddressNo
                // and AddressName. Each part takes its own line, even when empty.
                addressTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), lightFont));
                addressTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), lightFont));
                PDFDocument.Add(addressTable);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));



                // Six columns in the ratio 15:5:10:10:10:10. Each transaction item adds exactly
                // six cells, one row.
                PdfPTable itemsTable = PDFBase.CreateTable(new float[] { 15f, 5f, 10f, 10f, 10f, 10f }, 4, 0, "none");

                itemsTable.AddCell(new Paragraph("Product", heavyFont));
                itemsTable.AddCell(new Paragraph("SIC", heavyFont));
                itemsTable.AddCell(new Paragraph("EWC", heavyFont));
                itemsTable.AddCell(new Paragraph("Unit", heavyFont));
                itemsTable.AddCell(new Paragraph("Outlet", heavyFont));
                itemsTable.AddCell(new Paragraph("Qty", heavyFont));

                foreach (TransactionItemOut item in ticket.TransactionItems.Select(x => x))
                {
                    itemsTable.AddCell(new Paragraph(item.Product, lightFont));
                    itemsTable.AddCell(new Paragraph(item.SicCode, lightFont));
                    itemsTable.AddCell(new Paragraph(item.EwcCode, lightFont));
                    itemsTable.AddCell(new Paragraph(item.UnitofSale, lightFont));
                    itemsTable.AddCell(new Paragraph(item.Outlet, lightFont));
                    itemsTable.AddCell(new Paragraph(item.Quantity.ToString(), lightFont));
                }

                PDFDocument.Add(itemsTable);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));



                // Two columns and four rows: the "from" labels, the "from" signatures, the "to"
                // labels and the "to" signatures. A missing signature leaves an empty cell, so the
                // grid stays aligned.
                PdfPTable signatureTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                signatureTable.SetWidths(new float[] { 50f, 50f });

                signatureTable.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, lightFont));
                signatureTable.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, lightFont));

                if (ticket.FromOtherSignature != null)
                {
                    signatureTable.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.RED));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    signatureTable.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                signatureTable.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, lightFont));
                signatureTable.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, lightFont));

                if (ticket.ToOtherSignature != null)
                {
                    signatureTable.AddCell(Image.GetInstance(ticket.ToOtherSignature, BaseColor.RED));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.ToEmployeeSigniture != null)
                {
                    signatureTable.AddCell(Image.GetInstance(ticket.ToEmployeeSigniture, BaseColor.RED));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(signatureTable);

                PDFDocument.NewPage();
            }
            catch (Exception ec)
            {
                string lastN = ec.Message;
                throw ec;
            }
        }

        /// <summary>
        /// Renders a single-charge ticket. The product shown is the first transaction item whose
        /// ActivityType trims to "K"; without one, Type and Product show blanks. Notes appear only
        /// for product codes PERMIT or PE. The ticket ends with its own page break, and on any
        /// exception a page break is still added, so the next ticket starts on a new page.
        /// </summary>
        private void GenerateSingleChargeTicket(TransactionOut ticket)
        {
            try
            {

                AddTicketGenericHeader();
                //product code
                string prodDesc = "";
                string prodCode = "";
                string uosDesc = "";

                TransactionItemOut item = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (item != null)
                {
                    prodCode = item.Product;
                    prodDesc = item.ProductDescription;
                    uosDesc = item.UnitofSaleDescription;
                }

                PdfPTable infoTable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                infoTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                infoTable.AddCell(new Phrase("Type: " + uosDesc, TableDataFontBold));
                infoTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                infoTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
               // An empty fourth cell completes the four-column row.
               infoTable.AddCell(new Phrase("", TableDataFontBold));
                PDFDocument.Add(infoTable);


                PDFDocument.Add(new Paragraph(" "));

                Font lightFont = TableDataFont;

                PdfPTable infoTable2 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                infoTable2.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                infoTable2.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), lightFont));
                infoTable2.AddCell(new Phrase("Date: " + ticket.Date, lightFont));
                infoTable2.AddCell(new Phrase("Product: (" + prodCode + ") " + prodDesc, lightFont));
                infoTable2.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, lightFont));

                PDFDocument.Add(infoTable2);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable addressTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                addressTable.SetWidths(new float[] { 50f, 50f });
                addressTable.AddCell(new Phrase("Account Address:", TableDataFontBold));
                addressTable.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                addressTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), TableDataFont));
                addressTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), TableDataFont));
                PDFDocument.Add(addressTable);

                PDFDocument.Add(new Paragraph(" "));



                // Only the permit codes show the notes row. A blank paragraph follows in every
                // case.
                if (prodCode == "PERMIT" || prodCode == "PE")
                {

                    PdfPTable notesTable = PDFBase.CreateTable(new float[] { 100f }, 4, 0, "none");
                    notesTable.AddCell(new Paragraph("Notes: " + ticket.Notes, lightFont));

                    PDFDocument.Add(notesTable);
                }
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable signatureTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                signatureTable.SetWidths(new float[] { 50f, 50f });

                signatureTable.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                signatureTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                if (ticket.FromOtherSignature != null)
                {
                    signatureTable.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.RED));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    signatureTable.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(signatureTable);

                PDFDocument.Add(new Paragraph(" "));

                // The photo grid always appears, with labels on top and empty cells for missing
                // photos.
                PdfPTable imagesTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                imagesTable.SetWidths(new float[] { 50f, 50f });
                imagesTable.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                imagesTable.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                if (ticket.Photo1 != null)
                {
                    imagesTable.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    imagesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    imagesTable.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    imagesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(imagesTable);

                PDFDocument.NewPage();
            }
            catch (Exception ec)
            {
                string lastN = ec.Message;
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Adds a skip ticket to the document
        /// </summary>
        /// <param name="ticket"></param>
        private void GenerateSkipTicket(TransactionOut ticket)
        {
            // Renders a skip ticket from the same "K" item lookup as the single-charge layout,
            // followed by rows for times, waiting time, parking, skip numbers, tallies and
            // weights, codes and disposal site, then a declaration, addresses, vehicle details,
            // signatures and photos. A weighbridge ticket follows on its own page when its items
            // have a positive total. On any exception a page break is added and the next ticket
            // continues.
            try
            {
                AddTicketGenericHeader();
                //product code
                #region product code
                string prodDesc = "";
                string prodCode = "";
                string uosDesc = "";

                TransactionItemOut item = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (item != null)
                {
                    prodCode = item.Product;
                    prodDesc = item.ProductDescription;
                    uosDesc = item.UnitofSaleDescription;
                }
                #endregion

                PdfPTable infoTable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                infoTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                infoTable.AddCell(new Phrase("Type: " + uosDesc, TableDataFontBold));
                infoTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                infoTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                infoTable.AddCell(new Phrase("", TableDataFontBold));
                PDFDocument.Add(infoTable);


                PDFDocument.Add(new Paragraph(" "));

                Font lightFont = TableDataFont;

                PdfPTable infoTable2 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                infoTable2.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                infoTable2.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), lightFont));
                infoTable2.AddCell(new Phrase("Date: " + ticket.Date, lightFont));
                infoTable2.AddCell(new Phrase("Product: (" + prodCode + ") " + prodDesc, lightFont));
                infoTable2.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, lightFont));

                PDFDocument.Add(infoTable2);

                PDFDocument.Add(new Paragraph(" "));
                PdfPTable infoTable3 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                infoTable3.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                infoTable3.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, lightFont));
                infoTable3.AddCell(new Phrase("Time Start: " + ticket.TimeStart, lightFont));
                infoTable3.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, lightFont));
                infoTable3.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, lightFont));
                PDFDocument.Add(infoTable3);
                PDFDocument.Add(new Paragraph(" "));
                // Waiting time is the first item whose Product trims to "WAITING TIME". When it is
                // present, the row shows Yes, and its PaymentTotal is converted to decimal and
                // formatted as "0.00", so 12.5 prints as "12.50"; when it is absent, the row shows
                // No and 0.00.
                TransactionItemOut waitingTime = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");


                PdfPTable infoTable4 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                infoTable4.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                infoTable4.AddCell(new Phrase("Waiting Time: " + ((waitingTime != null) ? "Yes" : "No"), lightFont));
                infoTable4.AddCell(new Phrase("Waiting Time Charge: " + ((waitingTime == null) ? decimal.Zero : Convert.ToDecimal(waitingTime.PaymentTotal)).ToString("0.00"), lightFont));
                infoTable4.AddCell(new Phrase("Waste Type Code/Confirmed:", lightFont));
                infoTable4.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, lightFont));

                PDFDocument.Add(infoTable4);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable infoTable5 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                infoTable5.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                infoTable5.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No"), lightFont));
                // Unlike the material ticket, the value is printed with plain ToString rather than
                // as currency.
                infoTable5.AddCell(new Phrase("Parking Ticket Value: " + ((string.IsNullOrEmpty(ticket.ParkingTicketValue)) ? decimal.Zero : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), lightFont));
                infoTable5.AddCell(new Phrase("Cancelled: " + ((ticket.Cancelled) ? "Yes" : "No"), lightFont));
                infoTable5.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, lightFont));

                PDFDocument.Add(infoTable5);
                PDFDocument.Add(new Paragraph(" "));
                string skipCollectedNo = "";
                string skipDeliveredNo = "";

                // Skip numbers are taken from the first transaction item only.
                if (ticket.TransactionItems.Count > 0)
                {
                    skipCollectedNo = ticket.TransactionItems[0].SkipCollectedNo;
                    skipDeliveredNo = ticket.TransactionItems[0].SkipDeliveredNo;
                }

                // The skip number row appears only when at least one of the two numbers is
                // non-empty. Two empty cells complete its four columns.
                if (!string.IsNullOrEmpty(skipCollectedNo) || !string.IsNullOrEmpty(skipDeliveredNo))
                {
                    PdfPTable infoTable6 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    infoTable6.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    infoTable6.AddCell(new Phrase("Skip Col No: " + skipCollectedNo, lightFont));
                    infoTable6.AddCell(new Phrase("Skip Del No: " + skipDeliveredNo, lightFont));
                    infoTable6.AddCell(new Phrase("", lightFont));
                    infoTable6.AddCell(new Phrase("", lightFont));
                    PDFDocument.Add(infoTable6);
                    PDFDocument.Add(new Paragraph(" "));
                }

                // Two rows: the tallies, then gross, tare and net weight, each padded with empty
                // cells to four columns.
                PdfPTable infoTable2f = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                infoTable2f.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                infoTable2f.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, lightFont));
                infoTable2f.AddCell(new Phrase("Tally 2: " + ticket.TareTally, lightFont));
                infoTable2f.AddCell(new Phrase("", lightFont));
                infoTable2f.AddCell(new Phrase("", lightFont));
                infoTable2f.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight.ToString(), lightFont));
                infoTable2f.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight.ToString(), lightFont));
                infoTable2f.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight.ToString(), lightFont));
                infoTable2f.AddCell(new Phrase("", lightFont));
                PDFDocument.Add(infoTable2f);
                PDFDocument.Add(new Paragraph(" "));
                PdfPTable infoTable2g = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                infoTable2g.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                infoTable2g.AddCell(new Phrase("SIC Code: " + ticket.SicCode, lightFont));
                string ewcCODE = "";
                // The EWC code comes from the first transaction item when there is one, and from
                // the ticket otherwise.
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewcCODE = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewcCODE = ticket.EwcCode;
                }
                infoTable2g.AddCell(new Phrase("EWC Code: " + ewcCODE, lightFont));
                // A span of two makes the disposal site fill the last two columns, completing the
                // row after SIC and EWC.
                infoTable2g.DefaultCell.Colspan = 2;
                infoTable2g.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, lightFont));

                PDFDocument.Add(infoTable2g);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable text = PDFBase.CreateTable(new float[] { 100f }, 4, 0, "none");
                text.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", lightFont));
                PDFDocument.Add(text);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable addressTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                addressTable.SetWidths(new float[] { 50f, 50f });
                addressTable.AddCell(new Phrase("Account Address:", TableDataFontBold));
                addressTable.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                addressTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), TableDataFont));
                addressTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), TableDataFont));
                PDFDocument.Add(addressTable);

                PDFDocument.Add(new Paragraph(" "));

                // A single column, so vehicle, driver and licence number each take a full-width
                // line.
                PdfPTable driverAndVehicleInfo = PDFBase.CreateTable(new float[] { 100f }, 4, 0, "none");
                driverAndVehicleInfo.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, lightFont));
                driverAndVehicleInfo.AddCell(new Paragraph("Driver: " + ticket.Driver, lightFont));
                driverAndVehicleInfo.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + ticket.TipOutletWasteCode, lightFont));
                PDFDocument.Add(driverAndVehicleInfo);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable signatureTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                signatureTable.SetWidths(new float[] { 50f, 50f });

                signatureTable.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                signatureTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                if (ticket.FromOtherSignature != null)
                {
                    signatureTable.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.RED));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    signatureTable.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                }
                else
                {
                    signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(signatureTable);


                PDFDocument.Add(new Paragraph(" "));

                PdfPTable imagesTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                imagesTable.SetWidths(new float[] { 50f, 50f });
                imagesTable.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                imagesTable.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                if (ticket.Photo1 != null)
                {
                    imagesTable.AddCell(Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    imagesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    imagesTable.AddCell(Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    imagesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(imagesTable);
                PDFDocument.NewPage();
                // The weighbridge ticket is attached only when it exists and the NetValue of its
                // items sums to more than zero. It gets its own page after this ticket's page
                // break.
                if (ticket.WeighbridgeTicket != null && ticket.WeighbridgeTicket.Items.Sum(x=>x.NetValue)>0)
                {
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ec)
            {
                string lastN = ec.Message;
                PDFDocument.NewPage();
            }
          
        }
        /// <summary>
        /// Generates Trade Ticket
        /// </summary>
        /// <param name="ticket"></param>
        private void GenerateTradeTicket(TransactionOut ticket)
        {
            // Renders a trade ticket without the generic header. The weights, notes, signatures
            // and photos sections appear only when they have data. No page break is added here;
            // GenerateTickets adds one afterwards. Exceptions are caught and dropped.
            try
            {
                Font lightFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                Font heavyFont = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
                #region top info table

                PdfPTable infoTable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                infoTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                // This layout shows TicketId, where the other layouts show TicketNo.
                infoTable.AddCell(new Phrase("Ticket No: " + ticket.TicketId.ToString(), heavyFont));
                infoTable.AddCell(new Phrase("Date: " + ticket.Date, heavyFont));
                infoTable.AddCell(new Phrase("Product: " + ticket.Product, heavyFont));
                infoTable.AddCell(new Phrase("", heavyFont));

                PDFDocument.Add(infoTable);

                #endregion

                PDFDocument.Add(new Paragraph(" "));

                #region address table

                PdfPTable addressTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                addressTable.SetWidths(new float[] { 50f, 50f });
                addressTable.AddCell(new Phrase("Account Address:", heavyFont));
                addressTable.AddCell(new Phrase("Delivery Address:", heavyFont));
                addressTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), lightFont));
                addressTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), lightFont));
                PDFDocument.Add(addressTable);

                #endregion

                PDFDocument.Add(new Paragraph(" "));

                #region info table 2

                PdfPTable infoTable2 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                infoTable2.SetWidths(new float[] { 20f, 20f, 20f, 20f });


                infoTable2.AddCell(new Phrase("Waste Type: " + ticket.WasteType, lightFont));
                infoTable2.AddCell(new Phrase("EWC: " + ticket.EwcCode, lightFont));
                infoTable2.AddCell(new Phrase("Unit: " + ticket.UnitofSale, lightFont));
                infoTable2.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, lightFont));
                PDFDocument.Add(infoTable2);

                #endregion

                PDFDocument.Add(new Paragraph(" "));

                #region more info
                PdfPTable infoTable3 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                infoTable3.SetWidths(new float[] { 20f, 20f, 20f, 20f });


                infoTable3.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, lightFont));
                infoTable3.AddCell(new Phrase("Driver: " + ticket.Driver, lightFont));
                infoTable3.AddCell(new Phrase("Round: " + ticket.Round, lightFont));
                infoTable3.AddCell(new Phrase("Seal No: " + ticket.SealNo, lightFont));

                PDFDocument.Add(infoTable3);

                #endregion

                PDFDocument.Add(new Paragraph(" "));

                #region weights


                // The weights row appears when any one of the three weights has a value. A missing
                // one prints as nothing after its label, since ToString on an empty Nullable
                // returns an empty string.
                if (ticket.NetWeight != null || ticket.TareWeight != null || ticket.GrossWeight != null)
                {
                    PdfPTable weightsTable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    weightsTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    weightsTable.AddCell(new Phrase("Tare: " + ticket.TareWeight.ToString(), lightFont));
                    weightsTable.AddCell(new Phrase("Net: " + ticket.NetWeight.ToString(), lightFont));
                    weightsTable.AddCell(new Phrase("Gross: " + ticket.GrossWeight.ToString(), lightFont));
                    weightsTable.AddCell(new Phrase("", lightFont));
                    PDFDocument.Add(weightsTable);

                    PDFDocument.Add(new Paragraph(" "));
                }

                #endregion

                #region notes

                if (!string.IsNullOrEmpty(ticket.Notes))
                {

                    PdfPTable notesTable = PDFBase.CreateTable(new float[] { 100f }, 4, 0, "none");
                    notesTable.AddCell(new Paragraph("Notes: " + ticket.Notes, lightFont));

                    PDFDocument.Add(notesTable);

                    PDFDocument.Add(new Paragraph(" "));
                }

                #endregion

                #region signatures

                // The signature grid appears when either signature exists; an empty cell stands in
                // for the other.
                if (ticket.OperatorSignature != null || ticket.DriverSignature != null)
                {
                    PdfPTable signatureTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                    signatureTable.SetWidths(new float[] { 50f, 50f });

                    signatureTable.AddCell(new Phrase("Signature 1: ", lightFont));
                    signatureTable.AddCell(new Phrase("Signature 2: ", lightFont));

                    if (ticket.OperatorSignature != null)
                    {
                        signatureTable.AddCell(Image.GetInstance(ticket.OperatorSignature, BaseColor.RED));
                    }
                    else
                    {
                        signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (ticket.DriverSignature != null)
                    {
                        signatureTable.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(signatureTable);
                    PDFDocument.Add(new Paragraph(" "));
                }

                #endregion

                #region images

                // The photo grid appears when either photo exists, with an empty cell for the
                // missing one.
                if (ticket.Photo1 != null || ticket.Photo2 != null)
                {
                    PdfPTable imagesTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                    imagesTable.SetWidths(new float[] { 50f, 50f });
                    imagesTable.AddCell(new Phrase("Photo 1: ", lightFont));
                    imagesTable.AddCell(new Phrase("Photo 2: ", lightFont));

                    if (ticket.Photo1 != null)
                    {
                        imagesTable.AddCell(Image.GetInstance(ticket.Photo1));
                    }
                    else
                    {
                        imagesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (ticket.Photo2 != null)
                    {
                        imagesTable.AddCell(Image.GetInstance(ticket.Photo2));
                    }
                    else
                    {
                        imagesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    PDFDocument.Add(imagesTable);
                }

                #endregion
            }
            catch (Exception ec)
            {
                string lastN = ec.Message;
            }
        }
        /// <summary>
        /// Generates the ticket header
        /// </summary>
        private void AddTicketGenericHeader()
        {
            // Ticket pages get no header in A5 landscape format. PageFormatType is the static
            // value GeneratePDF set from its format argument.
            if (PageFormatType != FormatType.A5landscape)
            {
                #region header
                PdfPTable header = PDFBase.CreateTable(new float[] { 70, 5, 25 }, 4, 0, "none");
                header.SetWidths(new float[] { 70, 5, 25 });
                PdfPTable detailsTable = null;


                if (hi != null)
                {
                    detailsTable = PDFBase.CreateTable(new float[] { 100 }, 0, 0, "none");
                    detailsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // ScaleToFit fits the logo inside 160 by 65 points and keeps its aspect ratio.
                    // It changes hi itself, the same object AddHeader places, so invoice headers
                    // drawn after a ticket header use this size.
                    hi.ScaleToFit(160f, 65f);
                    PdfPCell imageCell = new PdfPCell(hi);
                    imageCell.BorderWidth = 0;
                    imageCell.Padding = 0;
                    imageCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    imageCell.PaddingBottom = 0;
                    detailsTable.AddCell(imageCell);

                    header.AddCell(detailsTable);
                }
                else
                {
                    header.AddCell(" ");
                }

                // A narrow blank column separates the logo from the right-hand column.
                header.AddCell(" ");

                header.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Two bold line breaks give the right-hand column some height but no visible text.
                header.AddCell(new Phrase("\r\r", TableDataFontBold));
                PDFDocument.Add(header);
                #endregion
            }
        }

        /// <summary>
        /// Creates a new footer table and two empty column cells. AddFooter calls it for every
        /// footer, so no content carries over between pages. The five columns in the ratio
        /// 10:500:20:500:10 out of 1040 give each content column about 48% of the width, with a
        /// gutter of about 2% between them.
        /// </summary>
        private void GenerateMainBottomTable()
        {
            // INITIATING THE TABLES

            // MAIN COLUMNS
            dtMainBottom = new PdfPTable(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMainBottom.WidthPercentage = 100;
            dtMainBottom.DefaultCell.BorderWidth = 0;

            // LEFT COLUMN CONTENTS
            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0;
            cellLeftBottom.Padding = 0;
            // RIGHT COLUMN CONTENTS
            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0;
            cellRightBottom.Padding = 0;
        }
    }
}
