/*
 * Builds an A4 contract PDF in memory with iTextSharp. It has one page section per contract item,
 * in either a customer-contract or a supplier site-setup variant. The constructor binds a writer
 * and a page-event handler to the document and stream. GeneratePDF then opens the document, has
 * GenerateReportData add every element, and closes it before returning the stream.
 * GenerateReportData shares the layout fields dtMain, cellLeft and cellRight with
 * GenerateMainTable, which recreates them for each contract. The nested itsEvents handler draws a
 * footer as each page ends.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Trade
{
    /// <summary>
    /// Produces one PDF per instance, because the document, writer and stream are created once in
    /// the constructor.
    /// </summary>
    public class PDFContractHelper1 : PDFBase
    {

        /// <summary>
        /// Five-column outer layout table holding the two content cells; rebuilt by
        /// GenerateMainTable for every contract.
        /// </summary>
        private PdfPTable dtMain;

        /// <summary>
        /// Left and right content cells of dtMain; elements accumulate in them until they are added
        /// to dtMain.
        /// </summary>
        private PdfPCell cellLeft;
        private PdfPCell cellRight;


        /// <summary>
        /// Same layout as dtMain, with its own cells, as built by GenerateMainBottomTable.
        /// </summary>
        private PdfPTable dtMainBottom;

        private PdfPCell cellLeftBottom;
        private PdfPCell cellRightBottom;
        /// <summary>
        /// Contracts being rendered, set by GeneratePDF before GenerateReportData reads it.
        /// </summary>
        private List<PDFContractItem> _contract;
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream; its page event and CloseStream
        /// setting must be in place before the document is opened.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// iText's Document constructor takes margins in the order left, right, top, bottom, so the
        /// arguments are passed in that order rather than the parameter order.
        /// </summary>
        public PDFContractHelper1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            this.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new System.IO.MemoryStream();

            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            // Attaching the handler here, before Open, makes OnEndPage run for every page,
            // including the last one, which ends on Close.
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            // When CloseStream is true, the writer closes the MemoryStream when the document
            // closes.
            pdfWrite.CloseStream = this.CloseStream;
        }


        public MemoryStream GeneratePDF(string reportTitle, List<PDFContractItem> contracts, CompanyInformation sender, bool isSupplierPdf)
        {
            // The title comes only from isSupplierPdf; GenerateReportData prints it at the top of
            // each contract's left column.
            if (isSupplierPdf)
                ReportTitle = "Site Setup Details";
            else
                ReportTitle = "Customer Contract";
            // Open must precede any Add and Close must follow the last one. Close finishes the
            // last page, fires its footer event and writes the PDF into the stream.
            _contract = contracts;
            // open the preparing document  
            this.PDFDocument.Open();
            // render the document content  

            this.GenerateReportData(sender, isSupplierPdf);

            // close the preparing document  
            this.PDFDocument.Close();


            // A closed MemoryStream cannot have its Position set. The stream is rewound only when
            // the writer left it open, so callers can read it from the start.
            if (!this.CloseStream)
                this.DocumentMemoryStream.Position = 0;

            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Renders each contract in turn. First comes a two-column header block: sender details and
        /// a reference table on the left, logo, account and addresses on the right. Then come one
        /// product table and one day table per contract item, a notes box, and for customers two
        /// signature blocks. Contracts after the first start on a new page.
        /// </summary>
        private void GenerateReportData(CompanyInformation sender, bool isSupplierPdf)
        {
            BaseColor fontColor = BaseColor.BLACK;
            for (int i = 0; i < _contract.Count; i++)
            {
                var contract = _contract[i];
                // Recreates dtMain and its cells. Without this, cellLeft and cellRight would still
                // hold the previous contract's elements and repeat them.
                GenerateMainTable();

                var imgHeader = TransalateImageUrlToImage(sender.ImgHeaderUrl);
                // Relative widths 20/80/20 give the image two-thirds of the width (80 of 120),
                // with the empty cells on either side centring it.
                PdfPTable dtLogo = CreateTable(new[] { 20f, 80f, 20f }, 0f, 0f, "none");
                dtLogo.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                dtLogo.AddCell(imgHeader);
                dtLogo.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                cellRight.AddElement(dtLogo);

                if (!isSupplierPdf)
                {
                    cellRight.AddElement(new Phrase("Account", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    cellRight.AddElement(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.BOLD, BaseColor.BLACK)));
                    var dt2 = CreateTable(new[] { 100f }, 11f, 1f, "lightgrey");
                    dt2.AddCell(new Phrase(contract.Account, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                    cellRight.AddElement(dt2);
                }
                else
                {
                    // The blank label in the same 9-point font keeps the grey account box at the
                    // same height as in the customer variant. The "C/O " prefix marks the account
                    // in supplier output.
                    cellRight.AddElement(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    cellRight.AddElement(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.BOLD, BaseColor.BLACK)));
                    var dt2 = CreateTable(new[] { 100f }, 11f, 1f, "lightgrey");
                    dt2.AddCell(new Phrase("C/O " + contract.Account, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                    cellRight.AddElement(dt2);
                }

                if (isSupplierPdf)
                {
                    cellRight.AddElement(new Phrase("Site Address", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    cellRight.AddElement(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.BOLD, BaseColor.BLACK)));
                    var dt2 = CreateTable(new[] { 100f }, 11f, 1f, "lightgrey");
                    // 72 points is one inch. The box keeps that height even when the address lines
                    // are short.
                    dt2.DefaultCell.MinimumHeight = 72; 
                    // The six address parts are joined with "\r" breaks, with "\r\n" before the
                    // postcode. A null part becomes an empty line, so the box keeps six lines.
                    dt2.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r\n{5}", contract.Address.Address1, contract.Address.Address2, contract.Address.Address3, contract.Address.Address4, contract.Address.Address5, contract.Address.Postcode)
                     , FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.DARK_GRAY)));

                    cellRight.AddElement(dt2);
                }
                else
                {
                    // Header row for the side-by-side boxes below. Two cells fill the row's two
                    // columns, so site and invoice headings sit above their own address.
                    var dt1 = CreateTable(new[] { 50f, 50f }, 3, 0f, "lightgrey");
                    dt1.DefaultCell.MinimumHeight = 10;
                    dt1.AddCell(new Phrase("Site Address", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    dt1.AddCell(new Phrase("Invoice Address", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    cellRight.AddElement(dt1);
                    var dt2 = CreateTable(new[] { 50f, 50f }, 11f, 1f, "lightgrey");
                    dt2.DefaultCell.MinimumHeight = 72;
                    dt2.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r\n{5}", contract.Address.Address1, contract.Address.Address2, contract.Address.Address3, contract.Address.Address4, contract.Address.Address5, contract.Address.Postcode)
                     , FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                    dt2.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r\n{5}", contract.AccountAddLn1, contract.AccountAddLn2, contract.AccountAddLn3, contract.AccountAddTown, contract.AccountAddCounty, contract.AccountAddPostcode)
                     , FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.DARK_GRAY)));

                    cellRight.AddElement(dt2);
                }

                cellLeft.AddElement(new Phrase(ReportTitle + "\r\r", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK)));
                cellLeft.AddElement(new Phrase(sender.Name, FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                cellLeft.AddElement(new Phrase(sender.Address1, FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                cellLeft.AddElement(new Phrase(sender.Address2, FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                cellLeft.AddElement(new Phrase(sender.Postcode, FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                cellLeft.AddElement(new Phrase(sender.Phone, FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                cellLeft.AddElement(new Phrase(sender.Email, FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                cellLeft.AddElement(new Phrase("\r ", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));

                // Label and value cells alternate in two columns. Every branch adds an even number
                // of cells, because iTextSharp does not render a partly filled last row.
                var dt = CreateTable(new[] { 50f, 50f }, 5f, 1f, "lightgrey");
                dt.AddCell(new Phrase("AWS Ref: ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                // The contract number is printed with a literal "C" appended, e.g. 1042 becomes
                // "1042C".
                dt.AddCell(new Phrase(contract.ContractNo + "C", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));
                if (!isSupplierPdf)
                {
                    dt.AddCell(new Phrase("From Date: ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    // ToShortDateString uses the current thread culture, so the date format
                    // follows the server's culture settings.
                    dt.AddCell(new Phrase(contract.FromDate.ToShortDateString(), FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));
                    dt.AddCell(new Phrase("To Date: ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    dt.AddCell(new Phrase(contract.ToDate.ToShortDateString(), FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));
                    dt.AddCell(new Phrase("Invoice Frequency: ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    dt.AddCell(new Phrase(contract.InvoiceFrequency, FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));
                    dt.AddCell(new Phrase("Duty Of Care Charge: ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    dt.AddCell(new Phrase(contract.DutyOfCarecharge, FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));
                }
                else
                {
                    dt.AddCell(new Phrase("Customer Order Ref: ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    dt.AddCell(new Phrase(contract.CustomerOrderRef, FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));
                    dt.AddCell(new Phrase("From Date: ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    dt.AddCell(new Phrase(contract.FromDate.ToShortDateString(), FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));
                    dt.AddCell(new Phrase("To Date: ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    dt.AddCell(new Phrase(contract.ToDate.ToShortDateString(), FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));
                }
                dt.AddCell(new Phrase("Contact: ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                dt.AddCell(new Phrase(contract.Contact, FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));
                dt.AddCell(new Phrase("Contact Telephone: ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                dt.AddCell(new Phrase(contract.ContactTelephone, FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));

                cellLeft.AddElement(dt);

                // Five cells fill the single row of dtMain: spacer, left content, gutter, right
                // content, spacer. The relative widths 10/500/20/500/10 give each content cell
                // about 48% of the page width.
                dtMain.AddCell(" ");
                dtMain.AddCell(cellLeft);        //COL 2
                dtMain.AddCell(" ");
                dtMain.AddCell(cellRight);       //col 4
                dtMain.AddCell(" ");

                this.PDFDocument.Add(dtMain);
                // A 2-point phrase adds a small vertical gap between the header block and the item
                // tables.
                this.PDFDocument.Add(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.NORMAL, BaseColor.BLACK)));

                var fontNormal = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                // Both fonts are the same 7-point regular Helvetica. Headers and values in the
                // item tables therefore look alike apart from their position.
                var fontBoldDescription = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                // Each item gets its own pair of tables. The first has a seven-cell header row
                // above a seven-cell value row; the second has the day names and collection
                // counts.
                foreach (var item in contract.ContractItems)
                {
                    PdfPTable dtlists = CreateTable(new[] { 10f, 10f, 10f, 10f, 10f, 10f, 10f }, 4f, 0.4f, "black");
                    // Rows may split and tables need not stay whole, so a long item list flows
                    // across pages instead of jumping to the next page.
                    dtlists.SplitRows = true;
                    dtlists.KeepTogether = false;
                    dtlists.WidthPercentage = 98;

                    dtlists.SetWidths(new[] { 10f, 10f, 10f, 10f, 10f, 10f, 10f });
                    dtlists.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    dtlists.AddCell(new Phrase("Product", fontNormal));
                    dtlists.AddCell(new Phrase("Unit", fontNormal));
                    dtlists.AddCell(new Phrase("Waste Type", fontNormal));
                    // DefaultCell alignment applies to cells added after it is set. Text columns
                    // are left-aligned and the numeric and frequency columns centred, and
                    // alignment is reset before the value row.
                    dtlists.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    dtlists.AddCell(new Phrase("Qty", fontNormal));
                    dtlists.AddCell(new Phrase("Frequency", fontNormal));
                    dtlists.AddCell(new Phrase("Lifts Per Freq", fontNormal));
                    dtlists.AddCell(new Phrase("Product Price", fontNormal));

                    dtlists.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    dtlists.AddCell(new Phrase(item.Product, fontBoldDescription));
                    dtlists.AddCell(new Phrase(item.Unit, fontBoldDescription));
                    dtlists.AddCell(new Phrase(item.WasteType, fontBoldDescription));
                    dtlists.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    dtlists.AddCell(new Phrase(item.QtyOfBins.ToString(), fontBoldDescription));
                    dtlists.AddCell(new Phrase(item.Frequency, fontBoldDescription));
                    dtlists.AddCell(new Phrase(item.LiftsPerWeek, fontBoldDescription));
                    dtlists.AddCell(new Phrase(item.ProductPrice, fontBoldDescription));
                    this.PDFDocument.Add(dtlists);

                    // Six columns: the first loop adds one name cell per day and the second one
                    // count cell per day. With six Days the names form one row and the counts the
                    // row beneath; any other count wraps every six cells and shifts cells between
                    // rows.
                    PdfPTable dtlists2 = CreateTable(new[] { 10f, 10f, 10f, 10f, 10f, 10f }, 4f, 0.4f, "black");
                    dtlists2.SplitRows = true;
                    dtlists2.KeepTogether = false;
                    dtlists2.WidthPercentage = 98;

                    dtlists2.SetWidths(new[] { 10f, 10f, 10f, 10f, 10f, 10f });
                    dtlists2.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    foreach (var item2 in item.Days)
                    {
                        dtlists2.AddCell(new Phrase(item2.Day, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    }
                    foreach (var item2 in item.Days)
                    {
                        dtlists2.AddCell(new Phrase(item2.Collections.ToString(), fontBoldDescription));
                    }
                    this.PDFDocument.Add(dtlists2);

                    this.PDFDocument.Add(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.NORMAL, BaseColor.BLACK)));

                }
                this.PDFDocument.Add(new Phrase("\rNotes: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                // A single-column box with a 50-point minimum height, so the notes area shows even
                // when Notes is empty.
                var dt8 = CreateTable(new[] { 20f }, 11f, 1f, "lightgrey");
                dt8.DefaultCell.MinimumHeight = 50;
                dt8.AddCell(new Phrase(contract.Notes, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                this.PDFDocument.Add(dt8);
                // Signature blocks appear only on customer contracts: one for the customer, then
                // one for the sender company named from sender.Name.
                if (!isSupplierPdf)
                {
                    PDFDocument.Add(new Phrase("\r\rAuthorised representative on behalf of the customer", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    PdfPTable dt11 = CreateTable(new[] { 50f, 50f, 50f }, 4f, 0f, "none");
                    dt11.SplitRows = true;
                    dt11.KeepTogether = false;
                    dt11.WidthPercentage = 98;
                    dt11.SetWidths(new[] { 50f, 50f, 50f });
                    dt11.AddCell(new Phrase("Sign:", fontNormal));
                    dt11.AddCell(new Phrase("Name: ", fontNormal));
                    dt11.AddCell(new Phrase("Date:", fontNormal));
                    this.PDFDocument.Add(dt11);

                    // The run of line breaks before this heading leaves vertical space for the
                    // customer to sign above.
                    PDFDocument.Add(new Phrase("\r\r\r\r\rAuthorised representative on behalf of " + sender.Name, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    PdfPTable dt12 = CreateTable(new[] { 50f, 50f, 50f }, 4f, 0f, "none");
                    dt12.SplitRows = true;
                    dt12.KeepTogether = false;
                    dt12.WidthPercentage = 98;
                    dt12.SetWidths(new[] { 50f, 50f, 50f });
                    dt12.AddCell(new Phrase("Sign:", fontNormal));
                    dt12.AddCell(new Phrase("Name: ", fontNormal));
                    dt12.AddCell(new Phrase("Date:", fontNormal));
                    this.PDFDocument.Add(dt12);
                }
                // A new page is requested only between contracts, so the last contract is not
                // followed by an empty page.
                if (i < _contract.Count - 1)
                    this.PDFDocument.NewPage();
            }


        }

        /// <summary>
        /// Gives dtMain full page width with no padding or borders, so the two content cells carry
        /// their own layout. Recreating the cells resets whatever the previous contract added to
        /// them.
        /// </summary>
        private void GenerateMainTable()
        {
            dtMain = new PdfPTable(new[] { 10f, 500f, 20f, 500f, 10f });

            dtMain.DefaultCell.Padding = 0f;
            dtMain.SetWidths(new[] { 10f, 500f, 20f, 500f, 10f });
            dtMain.WidthPercentage = 100;
            dtMain.DefaultCell.BorderWidth = 0f;

            cellLeft = new PdfPCell();
            cellLeft.BorderWidth = 0f;
            cellLeft.Padding = 0f;

            cellRight = new PdfPCell();
            cellRight.BorderWidth = 0f;
            cellRight.Padding = 0f;
        }

        /// <summary>
        /// Builds the same borderless five-column layout as GenerateMainTable, but into the
        /// dtMainBottom fields.
        /// </summary>
        private void GenerateMainBottomTable()
        {
            dtMainBottom = new PdfPTable(new[] { 10f, 500f, 20f, 500f, 10f });

            dtMainBottom.DefaultCell.Padding = 0f;
            dtMainBottom.SetWidths(new[] { 10f, 500f, 20f, 500f, 10f });
            dtMainBottom.WidthPercentage = 100;
            dtMainBottom.DefaultCell.BorderWidth = 0f;

            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0f;
            cellLeftBottom.Padding = 0f;

            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0f;
            cellRightBottom.Padding = 0f;
        }


        /// <summary>
        /// Page-event handler attached to the writer in the constructor.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {

            }
            /// <summary>
            /// Runs as each page finishes, including the final page during Close, and passes the
            /// document and writer to RenderFooter.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);


            }
        }
    }
}
