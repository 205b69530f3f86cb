/*
 * Renders a batch of invoices and credit notes into one A4 PDF held in a MemoryStream, using
 * iTextSharp. GeneratePDF stores its inputs in static, thread-static and instance fields, opens
 * the document and hands control to GenerateReportData, which walks the records by the
 * thread-static CurrentRecord index. For each record it writes a header and message boxes, then
 * the product rows in page-sized slices, each slice followed by a footer drawn at fixed positions
 * on the writer's direct content, and finally optional ticket pages. The section methods read the
 * current record from shared fields rather than taking it as a parameter, and AddFooter relies on
 * fields that AddHeader and GenerateMainBottomTable set just before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;

using iTextSharp.text.html;
using FenbeNia;
using FenbeNia.Transactions;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Each instance binds one A4 Document to one MemoryStream in its constructor, and GeneratePDF
    /// opens and closes that document, so an instance yields one PDF. Record data comes from
    /// _reportItems, which is accessed through PDFInvoiceBase and is therefore a static member
    /// shared by every instance.
    /// </summary>
    public class PDFInvoiceHelper3 : PDFInvoiceBase
    {
        /// <summary>
        /// GenerateMainTable, called at the end of every AddHeader, replaces dtMain, cellLeft and
        /// cellRight with new objects each time.
        /// </summary>
        private PdfPTable dtMain;
        private PdfPCell cellLeft;
        private PdfPCell cellRight;
        /// <summary>
        /// GenerateMainBottomTable, called from every AddFooter, replaces these three with fresh
        /// objects, so content added for one footer never carries into the next; AddFooter then
        /// fills the two cells and lays them into dtMainBottom as one row.
        /// </summary>
        private PdfPTable dtMainBottom;
        private PdfPCell cellLeftBottom;
        private PdfPCell cellRightBottom;

        /// <summary>
        /// These are static, so every instance shares them. CurrentRecord and Sender below are
        /// kept per thread and overwritten by each GeneratePDF call on that thread.
        /// </summary>
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// Shade for the highlighted columns of the contract advance table; the heading row in
        /// AddDataRows and the data rows in AddProduct both parse it through WebColors.GetRgbColor.
        /// </summary>
        private string _advanceHighlightColor = "#E2E2E2";

        /// <summary>
        /// UniqueTableHeader and UniqueTableValue have the same settings, 8-point normal black, and
        /// are used for most header, row and footer text; UniqueSmallTableHeader is 7-point bold
        /// and is used for the column headings of the non-credit product tables.
        /// </summary>
        private Font UniqueTableHeader = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
        private Font UniqueSmallTableHeader = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        private Font UniqueTableValue = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// GeneratePDF sets Sender, and GenerateReportData, GenerateSkipTickets and AddFooter read
        /// it afterwards, so the whole generation has to stay on the calling thread; code on
        /// another thread sees its own, separate value.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Holds the caller's settings object itself, not a copy; GenerateReportData changes
        /// AddressPosition and ContractServicesHeaderMessage on it per record and puts the original
        /// values back after the loop.
        /// </summary>
        private ExtraSettings extraSettings;
        /// <summary>
        /// Set by AddHeader from the current record's CreditNote flag and read later by AddFooter
        /// for the total label, so AddHeader has to run for a record before that record's footer.
        /// </summary>
        private string _invoiceTypeTitle = "Invoice";
        /// <summary>
        /// Index into _reportItems that every section method reads; GenerateReportData resets it to
        /// 0, advances it by one per record, and it ends equal to the item count.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;

        /// <summary>
        /// AddFooter takes its DirectContent, where the footer tables are written at absolute
        /// coordinates outside the flowing page layout.
        /// </summary>
        public PdfWriter pdfWrite;
        private iTextSharp.text.Image imgLogo;
        /// <summary>
        /// Printed in a centred cell on each ticket page; both "&lt;br/&gt;" and "&lt;br /&gt;" are
        /// turned into line breaks there, any other markup is printed as plain text.
        /// </summary>
        public string DeclarationText = "";

        // Images
        private iTextSharp.text.Image hi;
        /// <summary>
        /// GenerateReportData loads hi from Sender.ImgHeaderUrl and fi from Sender.ImgFooterUrl
        /// once per GeneratePDF call; a null hi drops the image table in AddHeader, and a null fi
        /// changes where AddFooter places its block.
        /// </summary>
        private iTextSharp.text.Image fi;

        /// <summary>
        /// Document takes margins as left, right, top, bottom while this constructor receives left,
        /// top, right, bottom, hence the swapped order in the call. The writer keeps iTextSharp's
        /// default CloseStream setting.
        /// </summary>
        public PDFInvoiceHelper3(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();

            // GetInstance attaches the writer to PDFDocument and the stream; this has to happen
            // before PDFDocument.Open in GeneratePDF, or nothing reaches the stream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // itsEvents draws nothing at page start or end, so all header and footer content comes
            // from AddHeader and AddFooter.
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same setup as the first constructor plus CloseStream: when closeWriterOpen is false,
        /// closing the document leaves DocumentMemoryStream open for the caller to read; when true,
        /// the writer closes the stream together with the document.
        /// </summary>
        public PDFInvoiceHelper3(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Stores the title, items, sender, format and settings in the fields the section methods
        /// read, renders every record into DocumentMemoryStream and returns that same stream
        /// object, not a copy. Sender has to be non-null, since its ticket image URL is read
        /// straight away.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceBase.PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format)
        {
            PDFBase.ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            PageFormatType = format;
            extraSettings = _extraSettings;

            // imgLogo is loaded from the ticket image URL before the document opens; the header
            // and footer images are loaded separately at the start of GenerateReportData.
            imgLogo = TransalateImageUrlToImage(Sender.ImgTicketUrl);

            // open the document
            PDFDocument.Open();
            // Has to run between Open and Close; Close writes the end of the PDF and flushes the
            // finished file into DocumentMemoryStream.
            GenerateReportData();
            PDFDocument.Close();
            try
            {
                // When the writer's CloseStream is true, Close has already closed the stream and
                // setting Position throws; the empty catch swallows that, and the stream is
                // returned as it is.
                DocumentMemoryStream.Position = 0; // rewind the stream for the caller
            }
            catch { }

            return DocumentMemoryStream;
        }


        /// <summary>
        /// Loops over every record in _reportItems by CurrentRecord. For each one it sets the
        /// contract address settings, writes the header and message boxes, works out how many
        /// product rows fit above the absolutely placed footer, and writes the rows on one page or
        /// across several, each page ending with AddFooter; it then starts a new page and, if
        /// asked, appends the record's tickets.
        /// </summary>
        private void GenerateReportData()
        {
            //Images
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            // Both images are loaded once per GeneratePDF call and reused on every page of every
            // record.
            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);

            // The originals are saved because the loop overwrites these two settings for
            // consolidated arrears records; they are put back at the start of each record, so an
            // override never leaks into the next one, and again after the loop.
            var originalAddressPosition = extraSettings.AddressPosition;
            string originalHeaderMessage = extraSettings.ContractServicesHeaderMessage;

            CurrentRecord = 0;
            // An empty list skips the loop entirely. Inside it, each section method reads
            // _reportItems[CurrentRecord] itself, so CurrentRecord must not change until the
            // record is finished.
            while (CurrentRecord != _reportItems.Count)
            {
                extraSettings.AddressPosition = originalAddressPosition;
                extraSettings.ContractServicesHeaderMessage = originalHeaderMessage;
                // if arrear invoice and costs exist, override formatting of contract address
                if ((PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C' )
                    && PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                {
                    // Only an arrears record whose ItemGroupType is 'C' gets the left address
                    // position and a header message naming the site; AddMessageBoxes then shows
                    // that message in its plain bordered box, because arrears records never take
                    // the contract advance branch.
                    extraSettings.AddressPosition = AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + PDFInvoiceBase._reportItems[CurrentRecord].AddressName;
                }

                // AddHeader has to come before AddFooter for each record because it sets
                // _invoiceTypeTitle, which the footer's total label reads; it also rebuilds
                // dtMain.
                AddHeader();

                AddMessageBoxes();

                // print out all the records in this invoice
                int maxRecordsPerPage = 5; // maximum items per page

                // logic for determining available rows on page
                // based on contract message box, footer subimage and invoice run message
                if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.ContractAdvance
                    && !PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
                {
                    // The budget starts at 5 rows, and each extra block on the page takes rows
                    // away: the contract period box costs 2, the footer sub image 4 and the
                    // invoice run message 2.
                    maxRecordsPerPage -= 2;
                }

                if (extraSettings.FooterSubImg != null)
                {
                    maxRecordsPerPage -= 4;
                }

                if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    maxRecordsPerPage -= 2;
                }

                if (maxRecordsPerPage < 1)
                {
                    // A floor of 1 keeps the paging loop moving forward. Example: a non-credit
                    // contract advance record with a footer sub image and a run message gives 5 -
                    // 2 - 4 - 2 = -3, raised to 1, so one product row per page.
                    maxRecordsPerPage = 1;
                }

                // if records fit in page, consolidate footer
                if (PDFInvoiceBase._reportItems[CurrentRecord].Products.Count <= maxRecordsPerPage)
                {
                    // All products go on this page and the footer carries the totals. A record
                    // with zero products also lands here and gets a table holding only its heading
                    // row.
                    AddDataRows(0, _reportItems[CurrentRecord].Products.Count);
                    AddFooter(true);
                }
                // if records exceed one page, go multiple pages
                else
                {
                    // Pages advance in steps of maxRecordsPerPage. Example with 7 products and a
                    // budget of 3: slices 0-3 and 3-6 each end with a footer without totals; then
                    // from = 6, and 6 + 3 >= 7, so to is clamped to 7, finished becomes true and
                    // the last footer shows the totals.
                    int modulusSplit = maxRecordsPerPage;
                    int from = 0;
                    bool finished = false;

                    while (from < _reportItems[CurrentRecord].Products.Count)
                    {
                        int to = from + modulusSplit;

                        if (from + modulusSplit >= _reportItems[CurrentRecord].Products.Count)
                        {
                            to = _reportItems[CurrentRecord].Products.Count;
                            finished = true;
                        }

                        // The first slice uses the header and boxes already written before this
                        // branch; every later slice starts a new page and repeats them, so the
                        // page number and message boxes appear on every page of the record.
                        if (from > 0)
                        {
                            PDFDocument.NewPage();
                            AddHeader();
                            AddMessageBoxes();
                        }

                        AddDataRows(from, to);

                        // if all lines have been output, finish with footer totals
                        if (finished)
                        {
                            // Only the final slice prints Net, VAT and Total; earlier pages get a
                            // near-empty right-hand footer cell instead.
                            AddFooter(true);
                        }
                        else
                        {
                            AddFooter(false);
                        }

                        from += modulusSplit;
                    }
                } // end of records from / to
                
                // Each record ends with a page break, so the next record, or this record's
                // tickets, start on a fresh page.
                PDFDocument.NewPage();

                // Attach tickets on the next page to the invoice.
                if (PDFBase.AttachTickets)
                {
                    // AttachTickets is read from PDFBase rather than from the record, so it
                    // applies to every record in the batch alike.
                    AddTickets();
                }

                CurrentRecord += 1;
            }

            // Puts the caller's settings back after the last record, undoing any consolidated
            // arrears override.
            extraSettings.AddressPosition = originalAddressPosition;
            extraSettings.ContractServicesHeaderMessage = originalHeaderMessage;
        }

        #region Sections
        /// <summary>
        /// Writes the top of a page for the current record: top spacing or the header image, the
        /// number, date and page block with the invoice address, and the centred title, then
        /// rebuilds dtMain. It runs once per page, continuation pages included.
        /// </summary>
        private void AddHeader()
        {
            if (PageFormatType == FormatType.Print)
            {
                // In Print format no header image is drawn; four blank lines of 9-point bold text
                // take its place, and the image branch is skipped even when hi is set.
                PDFDocument.Add(new Phrase("\n\n\n\n", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
            }
            else if (hi != null)
            {

                // The image sits in the 90-weight column of a right-aligned table 30% of the page
                // wide; the empty phrase fills the 10-weight column to complete the row.
                PdfPTable dtTop = new PdfPTable(new float[] { 90, 10 });
                dtTop.WidthPercentage = 30;
                dtTop.HorizontalAlignment = Element.ALIGN_RIGHT;
                dtTop.DefaultCell.BorderWidth = 0;
                dtTop.AddCell(hi);
                dtTop.AddCell(new Phrase("", UniqueTableHeader));
                PDFDocument.Add(dtTop);
            }

            // The word chosen here feeds the labels below, the centred heading and the footer
            // total label, so a credit note reads "Credit", "Credit Date" and "Credit Total"
            // throughout.
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                _invoiceTypeTitle = "Credit";
            }
            else
            {
                _invoiceTypeTitle = "Invoice";
            }

            // Two-column table at 40% width: each label/value row is followed by a row of two
            // blank cells that acts as spacing, and the address lines after them span both
            // columns.
            PdfPTable tableTop = new PdfPTable(new float[] { 50, 50 });
            tableTop.WidthPercentage = 40;
            tableTop.HorizontalAlignment = Element.ALIGN_LEFT;
            tableTop.DefaultCell.BorderWidth = 0;
            tableTop.AddCell(new Phrase(_invoiceTypeTitle, UniqueTableHeader));
            tableTop.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceId.ToString(), UniqueTableHeader));
            tableTop.AddCell(new Phrase(" ", UniqueTableHeader));
            tableTop.AddCell(new Phrase(" ", UniqueTableHeader));
            tableTop.AddCell(new Phrase(_invoiceTypeTitle + " Date", UniqueTableHeader));
            tableTop.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceDate.ToShortDateString(), UniqueTableHeader));
            tableTop.AddCell(new Phrase(" ", UniqueTableHeader));
            tableTop.AddCell(new Phrase(" ", UniqueTableHeader));
            tableTop.AddCell(new Phrase("Page No", UniqueTableHeader));
            // Document.PageNumber counts pages across the whole output, so in a batch of several
            // records the number keeps rising from record to record and does not restart at 1.
            tableTop.AddCell(new Phrase((PDFDocument.PageNumber + 1).ToString(), UniqueTableHeader));
            tableTop.AddCell(new Phrase(" ", UniqueTableHeader));
            tableTop.AddCell(new Phrase(" ", UniqueTableHeader));

            // optional address
            PdfPCell cell = new PdfPCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Name, UniqueTableHeader));
            // Name, Address1 and Address2 are added unconditionally; a colspan of 2 fills a whole
            // row, so the table stays aligned.
            cell.Colspan = 2;
            cell.Border = Rectangle.NO_BORDER;
            tableTop.AddCell(cell);
            cell = new PdfPCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address1, UniqueTableHeader));
            cell.Colspan = 2;
            cell.Border = Rectangle.NO_BORDER;
            tableTop.AddCell(cell);
            cell = new PdfPCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address2, UniqueTableHeader));
            cell.Colspan = 2;
            cell.Border = Rectangle.NO_BORDER;
            tableTop.AddCell(cell);

            // Address3, Address4, Address5 and Postcode are left out only when they equal the
            // empty string.
            if (PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address3 != "")
            {
                cell = new PdfPCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address3, UniqueTableHeader));
                cell.Colspan = 2;
                cell.Border = Rectangle.NO_BORDER;
                tableTop.AddCell(cell);
            }

            if (PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address4 != "")
            {
                cell = new PdfPCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address4, UniqueTableHeader));
                cell.Colspan = 2;
                cell.Border = Rectangle.NO_BORDER;
                tableTop.AddCell(cell);
            }

            if (PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address5 != "")
            {
                cell = new PdfPCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address5, UniqueTableHeader));
                cell.Colspan = 2;
                cell.Border = Rectangle.NO_BORDER;
                tableTop.AddCell(cell);
            }

            if (PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Postcode != "")
            {
                cell = new PdfPCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Postcode, UniqueTableHeader));
                cell.Colspan = 2;
                cell.Border = Rectangle.NO_BORDER;
                tableTop.AddCell(cell);
            }

            PDFDocument.Add(tableTop);

            PdfPTable outerTable = new PdfPTable(new float[] { 100 });
            // The carriage returns add space above and below the title; ReportTitleFontSize comes
            // from the base class.
            cell = new PdfPCell(new Phrase("\r"+_invoiceTypeTitle+"\r\r", FontFactory.GetFont("Helvetica-Bold", ReportTitleFontSize, Font.NORMAL, BaseColor.BLACK)));
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            outerTable.AddCell(cell);
            PDFDocument.Add(outerTable);
            
            // Called last, so dtMain and its two cells are reset on every header.
            GenerateMainTable();
        }

        /// <summary>
        /// Reused by each box in AddMessageBoxes; after the method returns it holds only the last
        /// box built.
        /// </summary>
        PdfPTable wrapperTable;
        /// <summary>
        /// Adds up to three boxed messages under the header, each a three-column table with empty
        /// 5-weight side cells around a 500-weight cell with a light grey border: a credit reason,
        /// then either the contract period box or a plain header message, then the invoice run
        /// message. It ends with a blank phrase as spacing before the product table.
        /// </summary>
        private void AddMessageBoxes()
        {
            #region credit reason
            // Shown only for credit notes that have a non-empty reason.
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].CreditReason))
            {
                wrapperTable = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5, 0, "none");
                PdfPCell wrapperCell = new PdfPCell();
                wrapperCell.BorderWidth = 1;
                wrapperCell.Padding = 5;
                wrapperCell.BorderColor = WebColors.GetRgbColor("lightgrey");
                PdfPTable creditReasonBoxTable = PDFBase.CreateTable(new float[] { 20, 90 }, 5, 0, "lightgrey");
                creditReasonBoxTable.AddCell(new Phrase("Credit Reason", UniqueTableHeader));
                creditReasonBoxTable.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].CreditReason, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                wrapperCell.AddElement(creditReasonBoxTable);
                wrapperTable.AddCell("");
                wrapperTable.AddCell(wrapperCell);
                wrapperTable.AddCell("");

                PDFDocument.Add(wrapperTable);
            }
            #endregion credit reason

            #region contract invoice

            // contract message
            if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFInvoiceBase.InvoiceType.ContractAdvance 
                && !_reportItems[CurrentRecord].CreditNote)
            {
                // Non-credit contract advance records get the site name and the From to To period;
                // this is the same condition under which GenerateReportData takes 2 rows off the
                // page budget.
                wrapperTable = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5, 0, "none");
                PdfPCell wrapperCell = new PdfPCell();
                wrapperCell.BorderWidth = 1;
                wrapperCell.Padding = 5;
                wrapperCell.BorderColor = WebColors.GetRgbColor("lightgrey");
                PdfPTable chargesBoxTable = PDFBase.CreateTable(new float[] { 30, 70 }, 5, 0, "lightgrey");
                chargesBoxTable.AddCell(new Phrase("Charges for services to:", UniqueTableHeader));
                chargesBoxTable.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].AddressName, FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                chargesBoxTable.AddCell(new Phrase("For the period from:", UniqueTableHeader));
                chargesBoxTable.AddCell(new Phrase(string.Format("{0} to {1}", PDFInvoiceBase._reportItems[CurrentRecord].FromDate.ToShortDateString(), PDFInvoiceBase._reportItems[CurrentRecord].ToDate.ToShortDateString()), FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));

                // When a header message is set, it is added inside the same box as a green bold
                // row spanning both columns.
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPCell cellAdvancedPeriodMessage = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.GREEN)));
                    cellAdvancedPeriodMessage.Colspan = 2;
                    cellAdvancedPeriodMessage.BorderWidth = 0;
                    cellAdvancedPeriodMessage.PaddingLeft = 5;
                    cellAdvancedPeriodMessage.PaddingRight = 5;
                    chargesBoxTable.AddCell(cellAdvancedPeriodMessage);
                }

                wrapperCell.AddElement(chargesBoxTable);
                wrapperTable.AddCell("");
                wrapperTable.AddCell(wrapperCell);
                wrapperTable.AddCell("");

                PDFDocument.Add(wrapperTable);
            }
            else if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                // Reached when the record is not a non-credit contract advance but a header
                // message exists, including the "Consolidated Invoice. Site:" text set for
                // consolidated arrears. Padding is 15 here, wider than the other boxes, and the
                // first BorderWidth of 0 is replaced by 1 two lines later.
                wrapperTable = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5, 0, "none");
                PdfPCell wrapperCell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                wrapperCell.BorderWidth = 0;
                wrapperCell.Padding = 15;
                wrapperCell.BorderWidth = 1;
                wrapperCell.BorderColor = WebColors.GetRgbColor("lightgrey");
                wrapperTable.AddCell("");
                wrapperTable.AddCell(wrapperCell);
                wrapperTable.AddCell("");

                PDFDocument.Add(wrapperTable);
            }
            #endregion contract invoice

            #region invoice run message
            // invoice run message
            if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage))
            {
                // Appears whenever InvoiceRunMessage is non-empty, whatever the invoice type;
                // GenerateReportData takes 2 rows off the page budget for it.
                wrapperTable = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5, 0, "none");
                PdfPCell wrapperCell = new PdfPCell(
                    new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage, FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));
                    wrapperCell.BorderWidth = 0;
                    wrapperCell.Padding = 5;
                    wrapperCell.BorderWidth = 1;
                    wrapperCell.BorderColor = WebColors.GetRgbColor("lightgrey");
                    wrapperTable.AddCell("");
                    wrapperTable.AddCell(wrapperCell);
                    wrapperTable.AddCell("");

                PDFDocument.Add(wrapperTable);
            }
            #endregion invoice run message
            // Spacing between the message boxes and the product table.
            PDFDocument.Add(new Phrase(" ", UniqueTableHeader));
        }


        /// <summary>
        /// Writes one product table holding the heading row plus products from index from up to,
        /// but not including, to. The layout depends on the record: credit notes use 4 columns,
        /// contract advance 8, consolidated arrears 5 and other arrears 6, and each row helper adds
        /// exactly that many cells so that every row is complete.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            PdfPTable dt = null;

            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                dt = PDFBase.CreateTable(new float[] { 10, 10, 10, 10 }, 2, 0, "none");
                // SplitRows lets a tall row break across pages, and KeepTogether false lets the
                // table start on the current page even when it does not fit there.
                dt.SplitRows = true;
                dt.KeepTogether = false;
                dt.WidthPercentage = 100;
                dt.DefaultCell.BorderWidth = 1;

                dt.SetWidths(new float[] { 10, 10, 10, 10 });

                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dt.AddCell(new Phrase("Date", UniqueTableHeader));
                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                dt.AddCell(new Phrase("Product", UniqueTableHeader));
                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dt.AddCell(new Phrase("Price Per Lift", UniqueTableHeader));
                dt.AddCell(new Phrase("Net", UniqueTableHeader));

                // The loop tests for equality, so callers must pass from <= to;
                // GenerateReportData's slices always do.
                while (from != to)
                {
                    PDFInvoiceBase.PDFInvoiceItem.Product pi = _reportItems[CurrentRecord].Products[from];
                    AddProductArrearsCredit(pi.Date, pi.ProductName, pi.Id, pi.UnitPrice, pi.Net, dt);
                    from++;
                }
            }
            else
            {
                // Credit notes were handled by the branch above, so these layouts apply only to
                // non-credit records.
                switch (PDFInvoiceBase._reportItems[CurrentRecord].InvType)
                {
                    case InvoiceType.ContractAdvance:
                        dt = PDFBase.CreateTable(new float[] { 10, 45, 10, 10, 15, 15, 10, 10 }, 2, 0, "none");
                        break;
                    case InvoiceType.Arrears:
                        if (PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C' // for consol arrears override formatting for ad hoc rows
                            && PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                        {
                            // Consolidated arrears layout: a wide product column followed by unit,
                            // quantity, price per unit and net, five cells per row to match the
                            // first branch of AddProductArrears.
                            dt = PDFBase.CreateTable(new float[] { 60, 15, 8, 10, 10 }, 4, 0, "none");
                        }
                        else
                        {
                            // Standard arrears layout of six columns: quantity, a multi-line
                            // details block, unit price, net, VAT rate and VAT.
                            dt = PDFBase.CreateTable(new float[] { 12, 40, 12, 12, 12, 12 }, 4, 0, "none");
                        }
                        break;
                }

                dt.SplitRows = true;
                dt.KeepTogether = false;
                // 98% width, where the credit table uses 100%.
                dt.WidthPercentage = 98;

                switch (_reportItems[CurrentRecord].InvType)
                {
                    case InvoiceType.ContractAdvance:
                        // DefaultCell settings persist between AddCell calls, so alignment and
                        // background are set before each heading and reset afterwards; the shaded
                        // headings are columns 3 and 6, matching the shaded data cells in
                        // AddProduct.
                        dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        dt.AddCell(new Phrase("Order No", UniqueSmallTableHeader));
                        dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dt.AddCell(new Phrase("Product", UniqueSmallTableHeader));
                        dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        dt.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
                        dt.AddCell(new Phrase("Weeks per Month", UniqueSmallTableHeader));
                        dt.DefaultCell.BackgroundColor = BaseColor.WHITE;
                        dt.AddCell(new Phrase("Bins on site", UniqueSmallTableHeader));
                        dt.AddCell(new Phrase("Visits Per Week/Freq*", UniqueSmallTableHeader));
                        dt.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
                        dt.AddCell(new Phrase("Total Collections Per Week/Freq*", UniqueSmallTableHeader));
                        dt.DefaultCell.BackgroundColor = BaseColor.WHITE;
                        dt.AddCell(new Phrase("Price Per Lift", UniqueSmallTableHeader));
                        dt.AddCell(new Phrase("Net", UniqueSmallTableHeader));

                        while (from != to)
                        {
                            PDFInvoiceBase.PDFInvoiceItem.Product _pi = _reportItems[CurrentRecord].Products[from];
                            // A QtyDivider without a value prints as an empty cell; Qty is passed
                            // in the collectionPerMonth slot and shown under the Total Collections
                            // heading.
                            AddProduct(_pi.CustomerOrderNo, _pi.ProductName, (_pi.QtyDivider.HasValue) ? _pi.QtyDivider.Value.ToString() : "", _pi.BinsOnSite, _pi.CollectionsPerFreq, _pi.Qty, _pi.UnitPrice, _pi.Net, dt);
                            from++;
                        }
                        break;
                    case InvoiceType.Arrears:
                        if (PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C' // for consol arrears override formatting for ad hoc rows
                            && PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                        {
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dt.AddCell(new Phrase("Product", UniqueSmallTableHeader));
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            dt.AddCell(new Phrase("Unit", UniqueSmallTableHeader));
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            dt.AddCell(new Phrase("Qty", UniqueSmallTableHeader));
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dt.AddCell(new Phrase("PPU", UniqueSmallTableHeader));
                            dt.AddCell(new Phrase("Net", UniqueSmallTableHeader));
                        }
                        else
                        {
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            dt.AddCell(new Phrase("Quantity", UniqueSmallTableHeader));
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dt.AddCell(new Phrase("Details", UniqueSmallTableHeader));
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dt.AddCell(new Phrase("Unit Price", UniqueSmallTableHeader));
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            dt.AddCell(new Phrase("Net Amount", UniqueSmallTableHeader));
                            dt.AddCell(new Phrase("VAT Rate", UniqueSmallTableHeader));
                            dt.AddCell(new Phrase("VAT", UniqueSmallTableHeader));
                        }
                        while (from != to)
                        {
                            PDFInvoiceBase.PDFInvoiceItem.Product pi = _reportItems[CurrentRecord].Products[from];
                            // The collection address parts are joined with single spaces; a null
                            // part becomes empty text, but its separating space stays.
                            string collectionAddress = pi.CollectionAddressName
                                                        + " " + pi.CollectionAddress1
                                                        + " " + pi.CollectionAddress2
                                                        + " " + pi.CollectionPostcode;
                            // TicketNo and WasteType are passed twice, once in the id and
                            // wasteType slots and again in the TicketNo and WasteType slots;
                            // AddProductArrears prints the second pair.
                            AddProductArrears(pi.Date, pi.Vehicle, pi.ProductName, pi.TicketNo, pi.Qty.ToString(), pi.Unit, pi.UnitPrice, pi.Net, pi.VatCode, pi.WasteType, pi.CustomerOrderNo, dt, pi.TicketNo, collectionAddress, pi.WasteType, pi.VatRate, pi.ZoneCode);
                            from++;
                        }
                        break;
                }
            }

            PDFDocument.Add(dt);

            // The footnote explains the asterisk on the Freq headings and is printed only under
            // the contract advance table.
            if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == InvoiceType.ContractAdvance && !_reportItems[CurrentRecord].CreditNote)
            {
                PDFDocument.Add(new Phrase("    Freq is determined by the contract cycle, i.e. weekly or fortnightly.", FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
            }
        }

        /// <summary>
        /// Appends the current record's transfer notes after its invoice pages; GenerateReportData
        /// has already started a new page before calling this.
        /// </summary>
        private void AddTickets()
        {
            GenerateSkipTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// Renders each ticket as its own page section: title and rule, a header row with image,
        /// job fields, an optional waiting or cancellation row, tip weights, addresses, vehicle and
        /// components, declaration, signatures, photos and fixed contact text, then a page break. A
        /// thrown exception ends the loop: its message is written on the current page, a new page
        /// is started, and later tickets in the list are not rendered.
        /// </summary>
        private void GenerateSkipTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
            int i = 0;
            try
            {
                while (i != data.Count)
                {
                    TransactionSkipReportHelper.TransactionOut ticket = data[i];
                    
                    #region header
                    PDFDocument.Add(new Phrase("Waste Transfer Note",
                                        FontFactory.GetFont("Helvetica", ReportTitleFontSize, Font.NORMAL, WebColors.GetRgbColor("#000000"))));

                    // A 1-point-high light grey band from x = 10 to the right edge minus 10, 70
                    // points below the page top; adding a Rectangle to the Document draws it at
                    // those absolute coordinates, not in the text flow.
                    Rectangle rect = new Rectangle(10, PDFDocument.PageSize.Top - 70, PDFDocument.PageSize.Right - 10, PDFDocument.PageSize.Top - 71);
                    rect.BackgroundColor = BaseColor.LIGHT_GRAY;
                    PDFDocument.Add(rect);

                    PDFDocument.Add(new Paragraph("\n"));

                    // The header image is loaded again for each ticket and goes in the fourth cell
                    // of the first row.
                    iTextSharp.text.Image localImage = TransalateImageUrlToImage(Sender.ImgHeaderUrl);

                    PdfPTable dtn = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    dtn.SetWidths(new float[] { 20, 20, 20, 20 });
                    // The four carriage returns push the three text cells down so they sit lower
                    // beside the image.
                    dtn.AddCell(new Phrase("\r\r\r\rType: " + ticket.Type, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    dtn.AddCell(new Phrase("\r\r\r\rOrder No: " + ticket.OrderNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    dtn.AddCell(new Phrase("\r\r\r\rTicket No: " + ticket.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    dtn.AddCell(localImage);
                    
                    PDFDocument.Add(dtn);
                    #endregion header

                    #region Skip data
                    PDFDocument.Add(new Paragraph(" "));
                    Font valueFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                    PdfPTable dtn2 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    dtn2.SetWidths(new float[] { 20, 20, 20, 20 });
                    // CashSale true prints "Cash or Card", false prints "No".
                    dtn2.AddCell(new Phrase("Cash Sale: " + ((ticket.CashSale) ? "Cash or Card" : "No"), valueFont));
                    dtn2.AddCell(new Phrase("Date: " + ticket.Date, valueFont));
                    // Only the first transaction item names the product: ProductDescription for
                    // product exchanges, Product otherwise, and "Unknown" when the ticket has no
                    // items.
                    if (ticket.TransactionItems.Count() > 0)
                    {
                        if (ticket.IsProductExchange)
                        {
                            dtn2.AddCell(new Phrase("Product: " + ticket.TransactionItems[0].ProductDescription, valueFont));
                        }
                        else
                        {
                            dtn2.AddCell(new Phrase("Product: " + ticket.TransactionItems[0].Product, valueFont));
                        }
                    }
                    else
                    {
                        dtn2.AddCell(new Phrase("Product: Unknown", valueFont));
                    }
                    dtn2.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, valueFont));
                    
                    PDFDocument.Add(dtn2);
                    #endregion Skip data

                    #region Skip varied data
                    PDFDocument.Add(new Paragraph(" "));
                    PdfPTable dtn3 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    dtn3.SetWidths(new float[] { 20, 20, 20, 20 });
                    dtn3.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, valueFont));
                    dtn3.AddCell(new Phrase("Time Complete: " + ticket.TimeOffSite, valueFont));
                    dtn3.AddCell(new Phrase("Waste Type Code\rWaste Type Confirmed:", valueFont));
                    // EWC code and description of the booked waste type, then those of the
                    // confirmed one, on two lines.
                    dtn3.AddCell(new Phrase(ticket.EwcCode + " - " + ticket.WasteTypeDescription + "\r" + ticket.WasteTypeConfEWCCode + " - " + ticket.WasteTypeConfDesc, valueFont));

                    PDFDocument.Add(dtn3);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable dtn4 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    dtn4.SetWidths(new float[] { 20, 20, 20, 20 });

                    // hit1 and hit2 record which pairs were written so the four-column row can be
                    // completed: waiting time alone gives its two cells plus two blanks;
                    // cancellation alone gives its two cells first, then two blanks; when neither
                    // applies, dtn4 and its spacer are skipped.
                    bool hit1 = false, hit2 = false;

                    if (ticket.WaitingTime)
                    {
                        dtn4.AddCell(new Phrase("Waiting Time: " + (ticket.WaitingTime ? "Yes" : "No"), valueFont));
                        // A null or empty charge prints 0.00; any other text is converted with
                        // Convert.ToDecimal under the current culture, and text that cannot be
                        // converted throws into the catch below.
                        dtn4.AddCell(new Phrase("Waiting Time Charge: " + (String.IsNullOrEmpty(ticket.WaitingTimeCharge) ? 0.00M : Convert.ToDecimal(ticket.WaitingTimeCharge)).ToString(), valueFont));

                        hit1 = true;
                    }
                    if (ticket.Cancelled)
                    {
                        dtn4.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), valueFont));
                        dtn4.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, valueFont));

                        hit2 = true;
                    }

                    if (hit1 || hit2)
                    {
                        if (!hit1)
                        {
                            dtn4.AddCell(new Phrase(" ", valueFont));
                            dtn4.AddCell(new Phrase(" ", valueFont));
                        }
                        if (!hit2)
                        {
                            dtn4.AddCell(new Phrase(" ", valueFont));
                            dtn4.AddCell(new Phrase(" ", valueFont));
                        }
                        PDFDocument.Add(dtn4);
                        PDFDocument.Add(new Paragraph(" "));
                    }

                    PdfPTable dtn5 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    dtn5.SetWidths(new float[] { 20, 20, 20, 20 });
                    dtn5.AddCell(new Phrase("Tip Location: " + ticket.TipOutletCode, valueFont));
                    // Tip quantity sums NetWeight over items with EventItemTypeId 0, treating null
                    // as 0, divides by 1000 and shows two decimals: items of 2500 and 1250 give
                    // 3.75.
                    dtn5.AddCell(new Phrase("Tip Qty: " + string.Format("{0:0.00}", ticket.TransactionItems.Where(x => x.EventItemTypeId == 0).Sum(a => (a.NetWeight ?? 0.00M) / 1000)), valueFont));
                    dtn5.AddCell(new Phrase("Tip TicketNo: " + ticket.TipTicketNo, valueFont));
                    dtn5.AddCell(new Phrase("", valueFont));

                    PDFDocument.Add(dtn5);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable dtn6 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    dtn6.SetWidths(new float[] { 20, 20, 20, 20 });
                    // Tare, net and gross are summed over all items, with no filter and no
                    // scaling, unlike Tip Qty above.
                    dtn6.AddCell(new Phrase("Tip Tare: " + ticket.TransactionItems.Sum(a => a.TareWeight).ToString(), valueFont));
                    dtn6.AddCell(new Phrase("Tip Net: " + ticket.TransactionItems.Sum(a => a.NetWeight).ToString(), valueFont));
                    dtn6.AddCell(new Phrase("Tip Gross: " + ticket.TransactionItems.Sum(a => a.GrossWeight).ToString(), valueFont));
                    dtn6.AddCell(new Phrase("", valueFont));

                    PDFDocument.Add(dtn6);
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                    #endregion Skip varied data

                    #region Client account details
                    PdfPTable dtn7 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    dtn7.SetWidths(new float[] { 50, 50 });
                    dtn7.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    dtn7.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // string.Format prints null fields as empty text, so the account block always
                    // has six lines and the delivery block seven.
                    dtn7.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    dtn7.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(dtn7);
                    PDFDocument.Add(new Paragraph(" "));
                    #endregion Client account details

                    #region Vehicle details
                    // dtn8 has two columns holding nested tables: vehicle, driver and SIC code on
                    // the left, the first transaction item's components on the right.
                    PdfPTable dtn8 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                    PdfPTable dtn8a = PDFBase.CreateTable(new float[] { 30, 70 }, 4, 0, "none");
                    dtn8a.AddCell(new Paragraph("Vehicle: ", valueFont));
                    dtn8a.AddCell(new Paragraph(ticket.Vehicle, valueFont));
                    dtn8a.AddCell(new Paragraph("Driver: ", valueFont));
                    dtn8a.AddCell(new Paragraph(ticket.Driver, valueFont));
                    dtn8a.AddCell(new Paragraph("Sic Code: ", valueFont));
                    dtn8a.AddCell(new Paragraph(ticket.SicCode, valueFont));
                    dtn8.AddCell(dtn8a);

                    // Additional items
                    if (ticket.TransactionItems.Count() > 0)
                    {
                        PdfPTable dtn8b = PDFBase.CreateTable(new float[] { 20, 40, 10 }, 4, 0, "none");
                        // Each component adds three cells (EWC code, product, value), which
                        // complete one row of dtn8b.
                        foreach (TransactionSkipReportHelper.TransactionItemComponentOut po in ticket.TransactionItems[0].AssociatedComponents)
                        {
                            dtn8b.AddCell(new Paragraph(po.EwcCode + ": ", valueFont));
                            dtn8b.AddCell(new Paragraph(po.Product + ": ", valueFont));
                            dtn8b.AddCell(new Paragraph(po.ValueOf.ToString(), valueFont));
                        }

                        dtn8.AddCell(dtn8b);
                    }
                    else
                    {
                        // An empty cell keeps dtn8's row complete when the ticket has no items.
                        dtn8.AddCell("");
                    }

                    PDFDocument.Add(dtn8);
                    PDFDocument.Add(new Paragraph(" "));
                    #endregion Vehicle details

                    #region Signatures
                    PdfPTable dtn9 = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                    PdfPCell iCell0 = new PdfPCell(new Phrase(DeclarationText.Replace("<br/>", "\n").Replace("<br />", "\n"), UniqueTableHeader));
                    iCell0.Border = 0;
                    iCell0.HorizontalAlignment = Element.ALIGN_CENTER;
                    dtn9.AddCell(iCell0);

                    PDFDocument.Add(dtn9);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable dtn10 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    dtn10.SetWidths(new float[] { 50, 50 });
                    // The first row holds the signer names and the second the signature images; an
                    // empty phrase stands in for a missing signature, so the row still completes.
                    dtn10.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    dtn10.AddCell(new Phrase("Driver: " + ticket.DriverSignatureSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    if (ticket.FromOtherSignature != null)
                    {
                        dtn10.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, BaseColor.RED));

                    }
                    else
                    {
                        dtn10.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (ticket.DriverSignature != null)
                    {
                        dtn10.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, BaseColor.RED));

                    }
                    else
                    {
                        dtn10.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(dtn10);
                    PDFDocument.Add(new Paragraph(" "));
                    #endregion Signatures

                    #region Photo evidence
                    PdfPTable dtn11 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    dtn11.SetWidths(new float[] { 50, 50 });
                    
                    // The photo heading and image row appear only when at least one photo exists,
                    // and a missing one is replaced by an empty phrase. ImageHelper.CreateImage
                    // turns each stored photo into an image before iTextSharp wraps it.
                    if (ticket.Photo1 != null || ticket.Photo2 != null)
                    {
                        dtn11.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                        dtn11.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                        if (ticket.Photo1 != null)
                        {
                            dtn11.AddCell(iTextSharp.text.Image.GetInstance(ImageHelper.CreateImage(ticket.Photo1), BaseColor.RED));
                        }
                        else
                        {
                            dtn11.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                        }
                        if (ticket.Photo2 != null)
                        {
                            dtn11.AddCell(iTextSharp.text.Image.GetInstance(ImageHelper.CreateImage(ticket.Photo2), BaseColor.RED));
                        }
                        else
                        {
                            dtn11.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                        }
                    }

                    // Fixed contact text with the sender's licence and VAT numbers, in one centred
                    // cell spanning both columns; AddFooter prints the same text for Email format.
                    string contactDetails = "\r\r\r";
                    contactDetails += string.Format("Example Recycling Ltd, Unit 1 Example Estate, Example Road, Exampletown, EX1 1AA Tel: 01000 000000 Fax: 01000 000001\r\r");
                    contactDetails += string.Format("Company Registration No: {0}  VAT Registration No: {1} SIC Code 38.11\r\r", Sender.LicenceNo, Sender.VatNo);
                    contactDetails += string.Format("Environmental Permit number: EPR/XX0000XX  Waste Carriers/Brokers Registration: CB/XX0000XX Issued by the Environmental Agency\r\r");
                    contactDetails += "www.recycling.example\r\r";
                    contactDetails += "Accounts: Example House, Example Lane, Exampleton, EX2 2BB  DDI 01000 000002\r\r";
                    PdfPCell cell1 = new PdfPCell(new Phrase(contactDetails, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    cell1.Colspan = 2;
                    cell1.Border = 0;
                    cell1.HorizontalAlignment = Element.ALIGN_CENTER;
                    dtn11.AddCell(cell1);

                    PdfPCell cell2 = new PdfPCell(new Phrase("Demolition  *  Crushed Hardcore  *   Skip Hire   *   Grab Hire  * Recycling", FontFactory.GetFont("Helvetica", 12, Font.NORMAL, WebColors.GetRgbColor("#1F497D"))));
                    cell2.Colspan = 2;
                    cell2.Border = 0;
                    cell2.HorizontalAlignment = Element.ALIGN_CENTER;
                    dtn11.AddCell(cell2);

                    PDFDocument.Add(dtn11);

                    #endregion Photo evidence

                    i++;
                   
                    // Every ticket ends with a page break, the last one included.
                    PDFDocument.NewPage();
                }


            }
            catch (Exception exe)
            {
                // The exception message is printed in 8-point text on the current page before the
                // page break.
                PDFDocument.Add(new Phrase(exe.Message, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                
                i++;
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Draws the footer of the current page at fixed coordinates on the writer's direct
        /// content, however far the flowing content reached. It places the optional footer sub
        /// image, rebuilds dtMainBottom, puts payment terms in the left cell and Net, VAT and Total
        /// in the right cell when includeFooterTotals is true, adds contact text in Email format,
        /// and writes the block above or together with the footer image.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            // DirectContent coordinates start at the bottom-left corner of the page, so the y
            // values given to WriteSelectedRows below are distances up from the bottom edge.
            PdfContentByte cb = pdfWrite.DirectContent;

            // A blank phrase in the flowing content, separate from the absolutely placed footer
            // block.
            PDFDocument.Add(new Phrase(" \r", UniqueTableHeader));

            if (extraSettings.FooterSubImg != null)
            {

                // Single-column table 20 points narrower than the page, written as row 0 with its
                // left edge at x = 10 and its top at y = 345; GenerateReportData takes 4 rows off
                // the page budget whenever this image is set.
                PdfPTable dtFooterSubImg = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width - 20 }, 0, 0, "none");
                dtFooterSubImg.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 20 });
                dtFooterSubImg.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dtFooterSubImg.AddCell(extraSettings.FooterSubImg);
                dtFooterSubImg.WriteSelectedRows(0, 1, 10, 345, cb);
            }


            // Fresh table and cells for this footer; without this the AddElement calls below would
            // add to the cells filled for the previous page.
            GenerateMainBottomTable();

            if (includeFooterTotals)
            {
                // Left footer cell: the payment terms text in the 60-weight column, bank details
                // in the 40-weight column spanning two rows, and the overdue warning in red under
                // the terms.
                PdfPTable outerTable = PDFBase.CreateTable(new float[] { 60, 40 }, 5, 0, "none");
                outerTable.WidthPercentage = 100;

                PdfPCell cell = new PdfPCell(new Phrase("Terms of Credit: 30 Days", UniqueTableHeader));
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                cell.Border = 0;
                outerTable.AddCell(cell);
                string bankDetails = " Bank Details\r Barclays Bank PLC\r Sort Code\r 00-00-00\r Account No: 00000000";
                cell = new PdfPCell(new Phrase(bankDetails, UniqueTableValue));
                // With Rowspan 2, the warning cell added next falls into the left column of the
                // second row.
                cell.Rowspan = 2;
                cell.Border = 0;
                outerTable.AddCell(cell);
                cell = new PdfPCell(new Phrase("\rFailure to make payment within the agreed terms may result in your account going ON STOP without further warning.", FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize, Font.NORMAL, BaseColor.RED)));
                cell.Border = 0;
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                outerTable.AddCell(cell);

                cellLeftBottom.AddElement(outerTable);

                PdfPTable outerTable2 = PDFBase.CreateTable(new float[] { 40, 60 }, 5, 0, "none");
                outerTable2.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                outerTable2.AddCell(new Phrase("Net", UniqueTableValue));
                outerTable2.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // {0:C} formats Net, VAT and Total in the current culture's currency format.
                outerTable2.AddCell(new Phrase(string.Format("{0:C}", PDFInvoiceBase._reportItems[CurrentRecord].Nett), UniqueTableHeader));
                outerTable2.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // Strips ".000" from the rate text: a rate that prints as 20.000 becomes "VAT @
                // 20%", while 17.500 keeps its decimals.
                string rate = PDFInvoiceBase._reportItems[CurrentRecord].VatRate.ToString();
                rate = rate.Replace(".000", "");
                outerTable2.AddCell(new Phrase(string.Format("VAT @ {0}%", rate), UniqueTableValue));
                outerTable2.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                outerTable2.AddCell(new Phrase(string.Format("{0:C}", PDFInvoiceBase._reportItems[CurrentRecord].Vat), UniqueTableHeader));
                outerTable2.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                outerTable2.AddCell(new Phrase(_invoiceTypeTitle + " Total", UniqueTableValue));
                outerTable2.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                outerTable2.AddCell(new Phrase(string.Format("{0:C}", PDFInvoiceBase._reportItems[CurrentRecord].Total), UniqueTableValue));
                cellRightBottom.AddElement(outerTable2);
            }
            else
            {
                // Without totals, a 2-point blank phrase is put in the right cell so it still has
                // content.
                cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
            }
            // Five cells fill dtMainBottom's single row: margin, left cell, gutter, right cell,
            // margin.
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellLeftBottom);
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellRightBottom);
            dtMainBottom.AddCell(" ");

            // In Email format two more rows spanning all five columns carry the contact text and a
            // strap line; Print format leaves them out.
            if (PageFormatType == FormatType.Email)
            {
                // Add contact details below footer gadgets
                string contactDetails = "\r\r\r";
                contactDetails += string.Format("Example Recycling Ltd, Unit 1 Example Estate, Example Road, Exampletown, EX1 1AA Tel: 01000 000000 Fax: 01000 000001\r\r");
                contactDetails += string.Format("Company Registration No: {0}  VAT Registration No: {1} SIC Code 38.11\r\r", Sender.LicenceNo, Sender.VatNo);
                contactDetails += string.Format("Environmental Permit number: EPR/XX0000XX  Waste Carriers/Brokers Registration: CB/XX0000XX Issued by the Environmental Agency\r\r");
                contactDetails += "www.recycling.example\r\r";
                contactDetails += "Accounts: Example House, Example Lane, Exampleton, EX2 2BB  DDI 01000 000002\r\r";
                
                PdfPCell cell1 = new PdfPCell(new Phrase(contactDetails, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                cell1.Colspan = 5;
                cell1.Border = 0;
                cell1.HorizontalAlignment = Element.ALIGN_CENTER;
                dtMainBottom.AddCell(cell1);

                PdfPCell cell3 = new PdfPCell(new Phrase("Demolition  *  Crushed Hardcore  *   Skip Hire   *   Grab Hire  * Recycling", FontFactory.GetFont("Helvetica", 12, Font.NORMAL, WebColors.GetRgbColor("#1F497D"))));
                cell3.Colspan = 5;
                cell3.Border = 0;
                cell3.HorizontalAlignment = Element.ALIGN_CENTER;
                dtMainBottom.AddCell(cell3);
            }

            // One-column wrapper 20 points narrower than the page; WriteSelectedRows needs a total
            // width, which is set here.
            PdfPTable dtOuter = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width }, 0, 0, "none");
            dtOuter.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 20 });
            // The wrapped dtMainBottom is added through DefaultCell, so it gets a minimum height
            // of 190 points.
            dtOuter.DefaultCell.MinimumHeight = Convert.ToInt32(190);
            dtOuter.AddCell(dtMainBottom);


            // Without a footer image the block's top sits at y = 145; with one it moves up to y =
            // 195, and the image table, at least 180 points high, is written with its top at y =
            // 85.
            if (fi == null)
            {
                dtOuter.WriteSelectedRows(0, 1, 10, 145, cb);
            }
            else
            {
                dtOuter.WriteSelectedRows(0, 1, 10, 195, cb);

                PdfPTable footerTable = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width }, 0, 0, "none");
                footerTable.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 20 });
                footerTable.DefaultCell.MinimumHeight = Convert.ToInt32(180);
                footerTable.AddCell(fi);
                footerTable.WriteSelectedRows(0, 1, 10, 85, cb);
            }
        }
        #endregion Sections


        #region Additional Formatting
        /// <summary>
        /// Adds one eight-cell row to the contract advance table, in the same column order and
        /// shading as the heading row built in AddDataRows.
        /// </summary>
        private void AddProduct(string orderNo, string product, string baseDivider, string binsonsite, string visits, decimal collectionPerMonth, decimal unitprice, decimal price, PdfPTable table)
        {
            Font font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            table.AddCell(new Phrase(orderNo, font));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(product, font));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // Background is a DefaultCell setting, so it is switched on before columns 3 and 6 and
            // back to white after each; without the reset every later cell in the table would be
            // shaded.
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(baseDivider, font));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.AddCell(new Phrase(binsonsite, font));
            table.AddCell(new Phrase(visits, font));
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            // Whole numbers drop their decimals: 4.00 shows as 4, while 4.50 keeps its usual
            // ToString form.
            table.AddCell(new Phrase(collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth).ToString() : collectionPerMonth.ToString(), font));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(string.Format("{0:C}", unitprice), font));
            table.AddCell(new Phrase(string.Format("{0:C}", price), font));
        }

        /// <summary>
        /// Adds one arrears row to table in one of two layouts, chosen by the same consolidated
        /// arrears test as the heading row in AddDataRows: five cells for consolidated arrears, six
        /// otherwise.
        /// </summary>
        private void AddProductArrears(DateTime date, string vehicle, string product, string id, string qty, string unit, decimal price, decimal nett, string vatCode, string wasteType, string orderNo, PdfPTable table, string TicketNo, string Site, string WasteType, decimal? VatRate, string zoneCode)
        {

            // Rates are percentages, so the VAT cell is nett times rate over 100.
            int vatFactor = 100;
            if (PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C' // for consol arrears override formatting for ad hoc rows
                && PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
            {
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(product, UniqueTableHeader));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(unit, UniqueTableHeader));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Quantity text loses its trailing zeros in two cases: "5.000" becomes "5" and
                // "5.00" becomes "5", while "2.50" and "5.500" are left as they are.
                if (qty.Contains(".000"))
                {
                    qty = qty.Replace(".000", "");
                }
                else if (qty.EndsWith(".00"))
                {
                    qty = qty.Replace(".00", "");
                }
                table.AddCell(new Phrase(qty, UniqueTableHeader));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:C}", price), UniqueTableHeader));
                table.AddCell(new Phrase(string.Format("{0:C}", nett), UniqueTableHeader));

            }
            else
            {

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                if (qty.Contains(".000"))
                {
                    qty = qty.Replace(".000", "");
                }
                else if (qty.EndsWith(".00"))
                {
                    qty = qty.Replace(".00", "");
                }
                table.AddCell(new Phrase(qty, UniqueTableHeader));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // The details cell stacks the product (with unit in brackets when set), date,
                // optional order number, ticket number, site, zone and waste type; an empty
                // orderNo drops only the "Order No" part before the ticket number.
                string productAndVehicle = product;
                if (!string.IsNullOrEmpty(unit))
                    productAndVehicle += " (" + unit + ")";
                productAndVehicle += "\r";
                productAndVehicle = productAndVehicle + "Date: " + date.ToShortDateString() + "\r";
                if (orderNo != "")
                    productAndVehicle = productAndVehicle + "Order No: " + orderNo + ", ";
                productAndVehicle = productAndVehicle + "Ticket No: " + TicketNo + "\r";
                productAndVehicle = productAndVehicle + "Site: " + Site + "\r";
                productAndVehicle = productAndVehicle + "Zone: " + zoneCode + "\r";
                productAndVehicle += WasteType;

                table.AddCell(new Phrase(productAndVehicle, UniqueTableHeader));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(string.Format("{0:C}", price), UniqueTableHeader));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:C}", nett), UniqueTableHeader));
                // VatRate must have a value here, since .Value is read. Example: nett 150 and
                // VatRate 20 give 150 * (20 / 100) = 30, shown in the current culture's currency
                // format.
                table.AddCell(new Phrase(VatRate.Value.ToString("0.00"), UniqueTableHeader));
                table.AddCell(new Phrase(string.Format("{0:C}", nett * (VatRate / vatFactor)), UniqueTableHeader));
            }
        }

        /// <summary>
        /// Adds the four credit note cells (date, product, price and net) in 7-point text, matching
        /// the four-column credit table in AddDataRows.
        /// </summary>
        private void AddProductArrearsCredit(DateTime date, string product, string id, decimal price, decimal nett, PdfPTable table)
        {
            Font font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(date.ToShortDateString(), font));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(product, font));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(string.Format("{0:C}", price), font));
            table.AddCell(new Phrase(string.Format("{0:C}", nett), font));
        }


        /// <summary>
        /// Creates a new full-width five-column dtMain weighted 10, 500, 20, 500, 10 (margins, two
        /// content columns and a gutter) with 1-point default borders, plus new borderless,
        /// unpadded cellLeft and cellRight.
        /// </summary>
        private void GenerateMainTable()
        {
            dtMain = new PdfPTable(new float[] { 10, 500, 20, 500, 10 });
            dtMain.DefaultCell.Padding = 0;
            dtMain.SetWidths(new float[] { 10, 500, 20, 500, 10 });
            dtMain.WidthPercentage = 100;
            dtMain.DefaultCell.BorderWidth = 1;
            cellLeft = new PdfPCell();
            cellLeft.BorderWidth = 0;
            cellLeft.Padding = 0;
            cellRight = new PdfPCell();
            cellRight.BorderWidth = 0;
            cellRight.Padding = 0;
        }

        /// <summary>
        /// Same shape as GenerateMainTable, but weighted 10, 800, 80, 350, 10, so the left footer
        /// cell is more than twice as wide as the right one, and with no default borders.
        /// </summary>
        private void GenerateMainBottomTable()
        {
            dtMainBottom = new PdfPTable(new float[] { 10, 800, 80, 350, 10 });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new float[] { 10, 800, 80, 350, 10 });
            dtMainBottom.WidthPercentage = 100;
            dtMainBottom.DefaultCell.BorderWidth = 0;
            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0;
            cellLeftBottom.Padding = 0;
            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0;
            cellRightBottom.Padding = 0;
        }
        #endregion Additional Formatting

        #region event handles
        /// <summary>
        /// Page event handler that both constructors attach to the writer. Its two overrides are
        /// empty, so starting or ending a page adds nothing.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {

            public override void OnStartPage(iTextSharp.text.pdf.PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(iTextSharp.text.pdf.PdfWriter writer, Document document)
            {
            }

            /// <summary>
            /// Writes one line of text at absolute coordinates on the writer's direct content, in
            /// Helvetica with CP1252 encoding at fontSize; BeginText and EndText have to bracket
            /// the text operators.
            /// </summary>
            private void AddTextBlock(iTextSharp.text.pdf.PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                cb.SetFontAndSize(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }
        #endregion event handles

    }
}
