/*
 * Renders a list of invoice and credit-note records into one A4 PDF held in a memory stream, using
 * iTextSharp. GeneratePDF stores the title, items, sender and format in static members, opens the
 * document and hands over to GenerateReportData, which walks the records through the thread-static
 * CurrentRecord index. For each record it works out how many product rows fit on a page, then for
 * every page calls AddHeader, AddMessageBoxes, AddDataRows and AddFooter in that order. AddHeader
 * and AddFooter rebuild the shared layout tables and cells through GenerateMainTable and
 * GenerateMainBottomTable. Header, boxes and rows flow through the Document, while the footer is
 * drawn at fixed coordinates on the writer's direct content, so it does not move with the content
 * above it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using System.IO;
using FenbeNia;
using System.Data.Linq;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Invoice Helper
    /// </summary>
    public class PDFInvoiceHelper6 : PDFInvoiceBase
    {
        /// <summary>
        /// Light grey used as the background of the highlighted contract-advance columns, both in
        /// the heading row built by AddDataRows and in each row written by AddProduct.
        /// </summary>
        private string _advanceHighlightColor = "#E2E2E2";
        /// <summary>
        /// Word used in the number label, the date label and the footer total label. AddHeader sets
        /// it from the record's CreditNote flag, and AddFooter reads it later, so AddHeader must
        /// run before AddFooter for each record.
        /// </summary>
        private string _invoiceTypeTitle = "INVOICE";
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// Fonts are built once per helper, sized from the base TableContentFontSize: lrg and
        /// lrgBold are one point larger, regFont one point smaller, strongBlackFont four points
        /// larger for the sender name, and weightLabelFont at the base size.
        /// </summary>
        private Font lrg = FontFactory.GetFont("Helvetica", TableContentFontSize + 1, Font.NORMAL, BaseColor.BLACK);
        private Font lrgBold = FontFactory.GetFont("Helvetica", TableContentFontSize + 1, Font.BOLD, BaseColor.BLACK);
        private Font regFont = FontFactory.GetFont("Helvetica", TableContentFontSize - 1, Font.NORMAL, BaseColor.BLACK);
        private Font strongBlackFont = FontFactory.GetFont("Helvetica", TableContentFontSize + 4, Font.BOLD, BaseColor.BLACK);
        private Font weightLabelFont = FontFactory.GetFont("Helvetica", TableContentFontSize, Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// Page event handler attached to the writer by both constructors. Its start-page and
        /// end-page handlers are empty, so the events add no content, and everything on a page
        /// comes from the calls made in GenerateReportData.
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
            /// Adds a text block at a specified position in a report
            /// </summary>
            /// <param name="writer"></param>
            /// <param name="text"></param>
            /// <param name="left"></param>
            /// <param name="top"></param>
            /// <param name="fontSize"></param>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                // Draws one line of text straight onto the page content at absolute coordinates,
                // outside the document flow. It uses non-embedded Helvetica in the CP1252
                // encoding, created anew on each call.
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);   // set x and y position (0, 0 is at the bottom left)
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }


        /// <summary>
        /// Layout table and its two content cells for the upper band of each page: spacers on
        /// either side of the bill-to column and the invoice details column. GenerateMainTable
        /// replaces all three at the start of each header, so nothing from a previous page carries
        /// over.
        /// </summary>
        PdfPTable dtMain; PdfPCell cellLeft, cellRight;
        /// <summary>
        /// Same arrangement for the bottom box drawn by AddFooter. GenerateMainBottomTable replaces
        /// them on every call, and the totals go into the right cell.
        /// </summary>
        PdfPTable dtMainBottom; PdfPCell cellLeftBottom, cellRightBottom;

        /// <summary>
        /// Sender company details, read by AddHeader on every page. Because the field is
        /// thread-static, each thread has its own value. The initializer runs only for the first
        /// thread, which makes no difference here because null is also the default.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender = null;
        /// <summary>
        /// Index into the item list for the record being rendered. Every Add method reads the
        /// current record through it, so it must stay fixed while one record's pages are written
        /// and only moves at the end of each record loop.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord = 0;

        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream. AddFooter draws on its
        /// DirectContent.
        /// </summary>
        public PdfWriter pdfWrite;

        /// <summary>
        /// Settings taken from GeneratePDF's argument. GenerateReportData changes AddressPosition
        /// and ContractServicesHeaderMessage on it per record, and AddMessageBoxes and AddFooter
        /// read it.
        /// </summary>
        PDFInvoiceBase.ExtraSettings extraSettings;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="paddingLeft"></param>
        /// <param name="paddingTop"></param>
        /// <param name="paddingRight"></param>
        /// <param name="paddingBottom"></param>
        public PDFInvoiceHelper6(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // Document takes margins in left, right, top, bottom order, while this constructor's
            // parameters come as left, top, right, bottom, so they are passed in a different
            // order.
            this.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            this.DocumentMemoryStream = new MemoryStream();

            // The writer must be attached before PDFDocument.Open is called in GeneratePDF,
            // because the document only sends output to writers registered with it.
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="paddingLeft"></param>
        /// <param name="paddingTop"></param>
        /// <param name="paddingRight"></param>
        /// <param name="paddingBottom"></param>
        public PDFInvoiceHelper6(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Same setup as the first constructor, plus control over whether closing the document
            // also closes the memory stream.
            this.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            this.DocumentMemoryStream = new MemoryStream();

            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // With CloseStream false the stream stays open after PDFDocument.Close, so GeneratePDF
            // can rewind it and the caller can read it. With true, iTextSharp closes the stream
            // along with the document.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Header and footer images, loaded from the sender's URLs at the start of
        /// GenerateReportData. Either may be null, and AddHeader checks each before building an
        /// image cell.
        /// </summary>
        Image hi = null;
        Image fi = null;

        /// <summary>
        /// The method directs the program to the design the PDF
        /// </summary>
        /// <param name="reportTitle"></param>
        /// <param name="reportItems"></param>
        /// <param name="sender"></param>
        /// <param name="_extraSettings"></param>
        /// <param name="format"></param>
        /// <returns>MemoryStream of the PDF Invoice</returns>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, PDFInvoiceBase.ExtraSettings _extraSettings, PDFBase.FormatType format)
        {
            // Report state goes into static members of the base classes. The title and format are
            // shared by every helper in the process; the items are kept per thread.
            PDFBase.ReportTitle = reportTitle;  
            PDFInvoiceBase._reportItems = reportItems;

            // Sender is static per thread as well and is read by AddHeader on every page, so it must be set
            // before GenerateReportData runs.
            PDFInvoiceHelper6.Sender = sender;
 
            PDFBase.PageFormatType = format;

            this.extraSettings = _extraSettings;

            // The document is opened, filled with every record and closed in that order. Nothing
            // can be added after Close, and Close is what writes the PDF's closing structures into
            // the stream.
            PDFDocument.Open();

            GenerateReportData();

            PDFDocument.Close();

            try
            {
                // The first constructor keeps iTextSharp's default of closing the stream with the
                // document, and setting Position on a closed MemoryStream throws. The empty catch
                // lets the method return the stream in that case as well.
                this.DocumentMemoryStream.Position = 0;
            }
            catch { }

            return DocumentMemoryStream;
        }

        private void GenerateReportData()
        {
            // Both images are fetched once per GeneratePDF call and reused on every page of every
            // record.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            
            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);

            // Reset here so a second GeneratePDF call on the same thread starts again at the first
            // record.
            CurrentRecord = 0;
            // Captured before the loop, before any record has changed them.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;

            // Loops until CurrentRecord reaches the item count. Each pass renders one record on as
            // many pages as its products need, and an empty list ends the loop at once.
            while (true)
            {
                if (CurrentRecord == PDFInvoiceBase._reportItems.Count)
                    break;

                // A consignment ('C') arrears record moves the address to the left and sets the
                // contract header text. Both values go back to the caller's settings at the start
                // of every record.
                extraSettings.AddressPosition = defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                if (PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C' && PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = PDFBase.AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + PDFInvoiceBase._reportItems[CurrentRecord].AddressName;
                }

                // The header and message boxes for the record's first page are added here. For
                // later pages, the split loop below adds them again after each NewPage.
                AddHeader();
                AddMessageBoxes();

                // Row budget per page, reduced below for each box that takes room on the page.
                // Example: a non-credit arrears record with short order numbers, a run message and
                // no footer image gets 10 - 2 - 2 = 6 rows. Long order numbers, the contract box,
                // a footer image and a message give 9 - 2 - 4 - 2 = 1, the smallest possible
                // value, so the split loop always moves forward.
                int maxRowsPerPage = 10;
                if (PDFInvoiceBase._reportItems[CurrentRecord].Products != null &&
                    PDFInvoiceBase._reportItems[CurrentRecord].Products.Count > 0 &&
                    PDFInvoiceBase._reportItems[CurrentRecord].Products.Any(x => x.CustomerOrderNo != null && x.CustomerOrderNo.Length >= 16)) //has to fit a purchase order number that is long
                {
                    // Nine instead of ten when any product's customer order number has 16 or more
                    // characters.
                    maxRowsPerPage = 9;
                }

                // AddMessageBoxes draws the contract box under exactly this condition, so the two
                // checks must stay in step.
                if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears 
                    && PDFInvoiceBase._reportItems[CurrentRecord].CreditNote == false)
                {
                    maxRowsPerPage -= 2; //free up space for the contract details box
                }

                // Same check AddFooter uses to draw the extra image above the bottom box.
                if (extraSettings.FooterSubImg != null) //1 extra image in footer
                {
                    maxRowsPerPage -= 4; //free up space for image
                }

                // Matches the run message box that AddMessageBoxes draws whenever this text is
                // present.
                if(!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    maxRowsPerPage -= 2; //free up space for message
                }

                // If not enough space, we need to divide the work.
                if (PDFInvoiceBase._reportItems[CurrentRecord].Products.Count <= maxRowsPerPage)
                {
                    // A record that fits gets a single page with totals. Zero products also land
                    // here, which gives a page with only the column headings and the totals.
                    AddDataRows(0, PDFInvoiceBase._reportItems[CurrentRecord].Products.Count);
                    AddFooter(true);
                }
                else
                {
                    // Pages are cut into fixed blocks of size rows. Example with 20 products and 6
                    // rows per page: the blocks 0–6, 6–12 and 12–18 each get a footer without
                    // totals. The last block runs from 18 to 20, reaching the end, so only that
                    // page gets the totals.
                    int size = maxRowsPerPage;
                    int position = 0;
                    // Becomes true on the block that reaches the last product, and then selects
                    // the footer with totals.
                    var isAdded = false;
                    while (position < PDFInvoiceBase._reportItems[CurrentRecord].Products.Count)
                    {
                        // Exclusive end index of the block, as AddDataRows expects.
                        int length = position + size;

                        // The last one must be added by itself!
                        if (position + size >= PDFInvoiceBase._reportItems[CurrentRecord].Products.Count)
                        {
                            length = PDFInvoiceBase._reportItems[CurrentRecord].Products.Count;
                            isAdded = true;
                        }

                        // For each page, add a new page followed by a Header!
                        if (position > 0)
                        {
                            PDFDocument.NewPage();
                            AddHeader();
                            AddMessageBoxes();
                        }

                        AddDataRows(position, length);

                        if (isAdded)
                        {
                            AddFooter(true);
                        }
                        else
                        {
                            AddFooter(false);
                        }

                        // Moves forward by the full block size. After the final block, position is
                        // at or past the product count and the loop ends.
                        position += size;
                    }
                }

                // Each record ends with a page break, however many pages it took, so the next
                // record starts on a fresh page.
                PDFDocument.NewPage();

                CurrentRecord++;
            }
        }

        /// <summary>
        /// Add header to the document
        /// </summary>
        private void AddHeader()
        {
            // Chooses the title word for this record before it is used in the labels below and
            // later in AddFooter's total label.
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
                _invoiceTypeTitle = "CREDIT";
            else
                _invoiceTypeTitle = "INVOICE";

            #region Add Header Info
            // Five-column top band: left spacer, sender details spanning the next two columns,
            // header image column, right spacer.
            PdfPTable rowTable = new PdfPTable(new float[] { 5f, 200f, 60f, 200f, 5f });

            rowTable.DefaultCell.Padding = 0;
            rowTable.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
            rowTable.SetWidths(new float[] { 5f, 200f, 60f, 200f, 5f });
            rowTable.WidthPercentage = 100;

            rowTable.DefaultCell.BorderWidth = 0;
            rowTable.AddCell(new Phrase(" "));

            // Collects up to four non-empty sender address lines in order, closing up any gaps.
            // Slots not reached stay null. Town and postcode share one line, added when either is
            // present; a town with no postcode gives the town followed by a space.
            string[] str = new string[4]; ;
            int count = 0;
            if (!string.IsNullOrEmpty(Sender.Address1))
            {
                str[count] = Sender.Address1; count++;
            }
            if (!string.IsNullOrEmpty(Sender.Address2))
            {
                str[count] = Sender.Address2; count++;
            }
            if (!string.IsNullOrEmpty(Sender.Address3))
            {
                str[count] = Sender.Address3; count++;
            }

            if (!string.IsNullOrEmpty(Sender.Postcode) || !string.IsNullOrEmpty(Sender.Town))
            {
                str[count] = Sender.Town + " " + Sender.Postcode; count++;
            }

            // Three-column sender block: text on the left, a narrow gap, contact lines on the
            // right. Each group of three AddCell calls below fills one row, starting with a blank
            // row.
            PdfPTable headertable = PDFBase.CreateTable(new float[] { 38f, 4f, 50f }, 0, 0, "none");

            headertable.AddCell(" ");
            headertable.AddCell(" ");
            headertable.AddCell(" ");

            headertable.AddCell(new Phrase(Sender.Name, strongBlackFont));
            headertable.AddCell(" ");
            headertable.AddCell(new Phrase("Telephone: " + Sender.Phone, TableContentFontLarger));

            // Address lines pair with contact lines row by row, so a shorter address leaves the
            // lower left cells without text.
            headertable.AddCell(new Phrase(str[0], TableContentFontLarger));
            headertable.AddCell(" ");
            headertable.AddCell(new Phrase("Fascimilie: " + Sender.Fax, TableContentFontLarger));

            headertable.AddCell(new Phrase(str[1], TableContentFontLarger));
            headertable.AddCell(" ");
            headertable.AddCell(new Phrase("Surfacing: 01632 960123", TableContentFontLarger));

            headertable.AddCell(new Phrase(str[2], TableContentFontLarger));
            headertable.AddCell(" ");
            headertable.AddCell(new Phrase("Email: " + Sender.Email, TableContentFontLarger));

            headertable.AddCell(new Phrase(str[3], TableContentFontLarger));
            headertable.AddCell(" ");
            headertable.AddCell(new Phrase("Website: " + Sender.Website, TableContentFontLarger));

            // The last row has only the bank details, in the right column.
            headertable.AddCell(" ");
            headertable.AddCell(" ");

            headertable.AddCell(new Phrase("Bank Details: 00-00-00  00000000", TableContentFontLarger));

            // Wraps the sender block in a borderless cell spanning two of the band's five columns.
            PdfPCell cell  = new PdfPCell(headertable, new PdfPCell() { BorderWidth = 0 });
            cell.Colspan = 2;
            rowTable.AddCell(cell);

            #region rT - Logo Table
           

            // The logo table is built only when the header image exists. It holds the image
            // right-aligned and bottom-aligned, with a minimum row height of 30.
            PdfPTable rT = null;
            if (hi != null)
            {
                rT = PDFBase.CreateTable(new float[] { 100 }, 0, 0, "none");
                rT.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                rT.DefaultCell.MinimumHeight = 30;
                PdfPCell c = new PdfPCell(hi); c.BorderWidth = 0; c.Padding = 0; c.HorizontalAlignment = Element.ALIGN_RIGHT; c.VerticalAlignment = Element.ALIGN_BOTTOM; c.PaddingBottom = 0;
                rT.AddCell(c);
            }
            #endregion

            // This cell and the next fill the last two columns, so the row has all five cells when
            // the table is added.
            rowTable.AddCell(rT);
            
            rowTable.AddCell(new Phrase(" ", weightLabelFont));
            #endregion

            #region Add - Address/Invoice Info

            PDFDocument.Add(rowTable);

            #endregion

           
            #region Add - Main Content
            
            // Must come before the cellLeft and cellRight lines below, because it creates the
            // table and the two cells they fill.
            GenerateMainTable();
           
            cellLeft.AddElement(new Phrase(" ", lrg));
            cellLeft.AddElement(new Phrase(" ", lrg));

            // Bordered bill-to box with a fixed height of 120, so it keeps its size whatever the
            // number of address lines, and line leading of 1.5 times the font size.
            PdfPTable billToTable = PDFBase.CreateTable(new float[] { 100f }, 25, 0.4f, "black");
            billToTable.DefaultCell.FixedHeight = 120f;
            billToTable.DefaultCell.SetLeading(0, 1.5f);

            // The invoice address lines that are present, in order, joined with carriage returns
            // into one cell so they stack inside the box.
            List<string> al = new List<string>();
            var a = PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress;

            if (!string.IsNullOrEmpty(a.Name))
                al.Add(a.Name);
            if (!string.IsNullOrEmpty(a.Address1))
                al.Add(a.Address1);
            if (!string.IsNullOrEmpty(a.Address2))
                al.Add(a.Address2);
            if (!string.IsNullOrEmpty(a.Address3))
                al.Add(a.Address3);
            if (!string.IsNullOrEmpty(a.Address4))
                al.Add(a.Address4);
            if (!string.IsNullOrEmpty(a.Address5))
                al.Add(a.Address5);
            if (!string.IsNullOrEmpty(a.Postcode))
                al.Add(a.Postcode);

            billToTable.AddCell(new Phrase(string.Join("\r", al.ToArray()), FontFactory.GetFont("Helvetica", TableContentFontSize, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
           
            cellLeft.AddElement(billToTable);
            cellRight.AddElement(new Phrase(" ", lrg));

            // Right column, as one single-column table: the footer image or an empty cell, the
            // registration line, then the invoice details table.
            PdfPTable nested = PDFBase.CreateTable(new float[] { 100f }, 0, 0f, "none");

            if (fi != null)
            {
                // Shrinks the image to 24 percent of its size before it is placed.
                fi.ScalePercent(24f);
                PdfPCell c = new PdfPCell(fi); c.BorderWidth = 0;
                nested.AddCell(c);

            }
            else
                nested.AddCell("");

            // Registration line, followed by blank lines that space the invoice table below it.
            nested.AddCell(new Phrase("\r\nRegistered in England No: 00000000\r\n\r\n\r\n", regFont));

            

            // Two-column label and value grid. The default alignment is switched before each
            // AddCell so labels are left-aligned and values centred, and it is set back to left
            // before the table is nested.
            PdfPTable invoiceTable = PDFBase.CreateTable(new float[] { 50, 50 }, 5f, 0.4f, "black");

            // Credit notes show the number label in red bold, one point smaller than the base
            // size; invoices use lrg.
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
                invoiceTable.AddCell(new Phrase(_invoiceTypeTitle + " No.", FontFactory.GetFont("Helvetica", TableContentFontSize - 1, Font.BOLD, iTextSharp.text.BaseColor.RED)));
            else
                invoiceTable.AddCell(new Phrase(_invoiceTypeTitle + " No.", lrg));

            invoiceTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            invoiceTable.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceId.ToString(), lrg));

            invoiceTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            invoiceTable.AddCell(new Phrase(_invoiceTypeTitle + " / TAX DATE", lrg));

            invoiceTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // Printed as a two-digit day, the abbreviated month name and a four-digit year, with
            // month names from the current culture.
            invoiceTable.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceDate.ToString("dd MMM yyyy"), lrg));

            invoiceTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            invoiceTable.AddCell(new Phrase("ORDER No.", lrg));

            invoiceTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // The order number value is left blank.
            invoiceTable.AddCell(new Phrase(" ", lrg));

            invoiceTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            invoiceTable.AddCell(new Phrase("ACCOUNT No.", lrg));

            invoiceTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            invoiceTable.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].AccountNo, lrg));

            invoiceTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            nested.AddCell(invoiceTable);

            cellRight.AddElement(nested);

            // One five-cell row: spacer, bill-to column, gap, invoice details column, spacer.
            dtMain.AddCell(" ");
            dtMain.AddCell(cellLeft);
            dtMain.AddCell(" ");
            dtMain.AddCell(cellRight);
            dtMain.AddCell(" ");

            // Colspan is raised for two blank spacing cells, then set back to 1 for the VAT row,
            // which uses five single cells.
            dtMain.DefaultCell.Colspan = 10;
            dtMain.AddCell(" ");
            dtMain.AddCell(" ");
            dtMain.DefaultCell.Colspan = 1;

            dtMain.AddCell(" ");
            // The VAT number sits under the bill-to column.
            dtMain.AddCell(new Phrase("VAT No: " + Sender.VatNo, TableContentFontLarger));
            dtMain.AddCell(" ");
            dtMain.AddCell(" ");
            dtMain.AddCell(" ");

            PDFDocument.Add(dtMain);
            // Blank line between the header band and whatever AddMessageBoxes adds next.
            PDFDocument.Add(new Phrase(" ", lrg));
            #endregion
        }

        private void AddMessageBoxes()
        {

            // Add box for credit reason
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].CreditReason))
            {
                // Adds up to three boxed messages between the header and the product rows. Each is
                // a three-column table with the box in the wide middle column and blank spacers on
                // either side. This first box appears only for credit notes with a reason: a light
                // grey bordered cell holding a label and text table.
                PdfPTable contractTable = PDFBase.CreateTable(new float[] { 5f, 500f, 5f }, 5f, 0, "none");
                PdfPCell contractmessageCell = new PdfPCell() { BorderWidth = 1, Padding = 5, BorderColor = WebColors.GetRgbColor("lightgrey") };
                PdfPTable contractMessageTable = PDFBase.CreateTable(new float[] { 20f, 90f }, 5f, 0, "lightgrey");

                contractMessageTable.AddCell(new Phrase("Credit Reason", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                contractMessageTable.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].CreditReason, FontFactory.GetFont("Helvetica", 7f, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                contractmessageCell.AddElement(contractMessageTable);
                contractTable.AddCell("");
                contractTable.AddCell(contractmessageCell);
                contractTable.AddCell("");
                PDFDocument.Add(contractTable);
            }
           
            // Add box for contract items
            if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears && !PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                // Contract box for non-credit arrears records: site name and period dates, plus
                // the contract header message in green bold when one is set. For a consignment
                // arrears record, that message is the one GenerateReportData built for it.
                PdfPTable contractTable = PDFBase.CreateTable(new float[] { 5f, 500f, 5f }, 5f, 0, "none");
                PdfPCell contractmessageCell = new PdfPCell() { BorderWidth = 1, Padding = 5, BorderColor = WebColors.GetRgbColor("lightgrey") };
                PdfPTable contractMessageTable = PDFBase.CreateTable(new float[] { 30f, 70f }, 5f, 0, "lightgrey");

                contractMessageTable.AddCell(new Phrase("Charges for services to:", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                contractMessageTable.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].AddressName, FontFactory.GetFont("Helvetica", 7f, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                contractMessageTable.AddCell(new Phrase("For the period from:", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                // Both dates use the current culture's short date format.
                contractMessageTable.AddCell(new Phrase(string.Format("{0} to {1}", PDFInvoiceBase._reportItems[CurrentRecord].FromDate.ToShortDateString(), PDFInvoiceBase._reportItems[CurrentRecord].ToDate.ToShortDateString()), FontFactory.GetFont("Helvetica", 7f, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPCell messageCell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10, Font.BOLD, iTextSharp.text.BaseColor.GREEN))) { Colspan = 2, BorderWidth = 0, PaddingLeft = 5, PaddingRight = 5 };
                    contractMessageTable.AddCell(messageCell);
                }

                contractmessageCell.AddElement(contractMessageTable);
                contractTable.AddCell("");
                contractTable.AddCell(contractmessageCell);
                contractTable.AddCell("");
                PDFDocument.Add(contractTable);
            }
            else
            if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                // Reached only when the contract box is not drawn, that is for credit notes and
                // other invoice types. The header message then gets its own box with padding of
                // 15.
                PdfPTable messageTable = PDFBase.CreateTable(new float[] { 5f, 500f, 5f }, 5f, 0, "none");
                PdfPCell messageCell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, lrg)) { Padding = 15, BorderWidth = 1, BorderColor = WebColors.GetRgbColor("lightgrey") };
                messageTable.AddCell("");
                messageTable.AddCell(messageCell);
                messageTable.AddCell("");
                PDFDocument.Add(messageTable);
            }

            //Add Invoice Run Message
            if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage))
            {
                // Run message box, shown whenever the record has one. GenerateReportData reserves
                // two rows of space for it.
                PdfPTable messageTable = PDFBase.CreateTable(new float[] { 5f, 500f, 5f }, 5f, 0, "none");
                PdfPCell messageCell = new PdfPCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage, lrg)) { Padding = 5, BorderWidth = 1, BorderColor = WebColors.GetRgbColor("lightgrey") };
                messageTable.AddCell("");
                messageTable.AddCell(messageCell);
                messageTable.AddCell("");
                PDFDocument.Add(messageTable);
            }

            //add some additional spacing before the next table
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
        }

        /// <summary>
        /// Add rows
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            // Writes the current record's products with indexes from up to, but not including, to,
            // under a heading row, inside a fixed-height box. Callers keep from <= to <=
            // Products.Count. The layout depends first on CreditNote, then on InvType, and each
            // branch must add as many cells per row as its table has columns.
            PdfPTable rowtable = null;

            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                // Credit notes: nine borderless columns, whatever the invoice type.
                rowtable = PDFBase.CreateTable(new float[] { 10, 10, 20, 15f, 15f, 10f, 10, 10, 10 }, 4, 0, "none");
            }
            else
            {
                switch (PDFInvoiceBase._reportItems[CurrentRecord].InvType)
                {
                    case PDFBase.InvoiceType.ContractAdvance:
                        // Contract advance: eight bordered columns.
                        rowtable = PDFBase.CreateTable(new float[] { 10f, 45f, 10f, 10f, 15f, 15f, 10f, 10f }, 2f, 0.4f, "black");
                        break;
                    case PDFBase.InvoiceType.Arrears:
                        if (PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C' && PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                        {
                            // Consignment arrears: five bordered columns.
                            rowtable = PDFBase.CreateTable(new float[] { 60f, 15f, 8f, 10f, 10f }, 4, 0.4f, "black");
                        }
                        else
                        {
                            // Ordinary arrears get a tenth column for the haulier reference only
                            // when at least one product on the whole record has one, so every page
                            // of the record shares one layout.
                            if (PDFInvoiceBase._reportItems[CurrentRecord].Products.Any(x => !string.IsNullOrEmpty(x.HaulierRef)))
                                rowtable = PDFBase.CreateTable(new float[] { 8, 10f, 25f, 13f, 12f, 8f, 8f, 8f, 8f, 8f }, 4, 0, "none");
                            else
                                rowtable = PDFBase.CreateTable(new float[] { 8, 10f, 25f, 12f, 8f, 8f, 8f, 8f, 8f }, 4, 0, "none");
                        }
                        
                        break;
                }
            }
            // Lets a tall row break across pages instead of moving whole to the next page.
            rowtable.SplitRows = true;

            rowtable.KeepTogether = false;
            rowtable.WidthPercentage = 98;

            // Heading row first, then one row per product through AddProductArrearsCredit, whose
            // nine cells follow the heading order.
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                rowtable.SetWidths(new float[] { 10, 10, 20, 15f, 15f, 10f, 10, 10, 10 });

                rowtable.AddCell(new Phrase("DATE", lrg));
                rowtable.AddCell(new Phrase("TICKET", lrg));
                rowtable.AddCell(new Phrase("PRODUCT", lrg));
                rowtable.AddCell(new Phrase("YOUR ORDER NO", lrg));
                rowtable.AddCell(new Phrase("REG NO", lrg));
                rowtable.AddCell(new Phrase("QTY", lrg));
                rowtable.AddCell(new Phrase("UNITS", lrg));
                rowtable.AddCell(new Phrase("PRICE", lrg));
                rowtable.AddCell(new Phrase("TOTAL", lrg));

                while (from != to)
                {
                    PDFInvoiceItem.Product row = PDFInvoiceBase._reportItems[CurrentRecord].Products[from];

                    AddProductArrearsCredit(row.Date, row.TicketNo, row.ProductName, row.OrderNo, row.Vehicle, row.Qty, row.Unit, row.Id, row.UnitPrice, row.Net, rowtable);

                    from++;
                }

            }
            else
            {
                switch (PDFInvoiceBase._reportItems[CurrentRecord].InvType)
                {
                    case PDFBase.InvoiceType.ContractAdvance:
                        rowtable.SetWidths(new float[] { 10f, 45f, 10f, 10f, 15f, 15f, 10f, 10f });

                        rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        rowtable.AddCell(new Phrase("Order No", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                        rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        rowtable.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                        rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // The highlight colour applies to the weeks and total collections heading
                        // cells and is reset to white after each, matching the cells AddProduct
                        // highlights.
                        rowtable.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
                        rowtable.AddCell(new Phrase("Weeks per Month", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        rowtable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                        rowtable.AddCell(new Phrase("Bins on site", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        rowtable.AddCell(new Phrase("Visits Per Week/Freq*", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        rowtable.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
                        rowtable.AddCell(new Phrase("Total Collections Per Week/Freq*", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        rowtable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                        rowtable.AddCell(new Phrase("Price Per Lift", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        rowtable.AddCell(new Phrase("NETT", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                      

                        // Takes the slice from from to to; Skip and Take select the same rows as
                        // the index loops in the other branches. The weeks value is QtyDivider
                        // when present, otherwise an empty string.
                        foreach (var row in PDFInvoiceBase._reportItems[CurrentRecord].Products.Skip(from).Take(to - from))
                        {

                                AddProduct(row.OrderNo, row.ProductName, row.QtyDivider.HasValue ? row.QtyDivider.Value.ToString() : "",  row.BinsOnSite, row.CollectionsPerFreq, row.Qty, row.UnitPrice, row.Net, rowtable);
                                
                        }

                            break;
                    case PDFBase.InvoiceType.Arrears:
                        if (PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C' && PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                        {
                            #region Consignment ONLY INVOICES 
                            // Five heading cells, matching the five cells AddProductArrears writes
                            // for this case.
                            rowtable.SetWidths(new float[] { 60f, 15f, 8f, 10f, 10f });

                            rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            rowtable.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                            rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            rowtable.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            rowtable.AddCell(new Phrase("Qty", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                            rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            rowtable.AddCell(new Phrase("PPU", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            rowtable.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8f, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            #endregion
                        }
                        else
                        {
                            #region Normal configuration
                            // Heading cells are date, ticket, product, the CONV. column when any
                            // product has a haulier reference, order number, registration,
                            // quantity, units, price and total. That makes nine or ten, matching
                            // AddProductArrears.
                            rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            rowtable.AddCell(new Phrase("DATE", lrgBold));

                            rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            rowtable.AddCell(new Phrase("TICKET", lrgBold));

                            rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            rowtable.AddCell(new Phrase("PRODUCT", lrgBold));

                            if (PDFInvoiceBase._reportItems[CurrentRecord].Products.Any(x => !string.IsNullOrEmpty(x.HaulierRef)))
                            {
                                rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                rowtable.AddCell(new Phrase("CONV.", lrgBold));
                            }

                            rowtable.AddCell(new Phrase("YOUR ORDER NO", lrgBold));
                            rowtable.AddCell(new Phrase("REG NO", lrgBold));

                            rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            rowtable.AddCell(new Phrase("QNTY", lrgBold));
                            rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            rowtable.AddCell(new Phrase("UNITS", lrgBold));

                            rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            rowtable.AddCell(new Phrase("PRICE", lrgBold));
                            rowtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            rowtable.AddCell(new Phrase("TOTAL", lrgBold));
                            #endregion
                        }

                        // Each product gives one data row followed by a full-width row saying
                        // where it went.
                        while (from != to)
                        {
                            var row = PDFInvoiceBase._reportItems[CurrentRecord].Products[from];


                            // Collection address parts that are present, later joined with a comma
                            // and a space for the delivery line.
                            List<string> collectionaddressDetails = new List<string>();
                            if (!string.IsNullOrEmpty(row.CollectionAddressName)) collectionaddressDetails.Add(row.CollectionAddressName);
                            if (!string.IsNullOrEmpty(row.CollectionAddress1)) collectionaddressDetails.Add(row.CollectionAddress1);
                            if (!string.IsNullOrEmpty(row.CollectionAddress2)) collectionaddressDetails.Add(row.CollectionAddress2);
                            if (!string.IsNullOrEmpty(row.CollectionPostcode)) collectionaddressDetails.Add(row.CollectionPostcode);

                            // The item's own customer order number, when set, replaces the
                            // record-level one in the order column.
                            var productOrderNo = row.CustomerOrderNo;
                            if (!string.IsNullOrEmpty(row.ItemCustomerOrderNo))
                            {
                                productOrderNo = row.ItemCustomerOrderNo;
                            }

                            AddProductArrears(row.Date, row.Vehicle, row.ProductName, row.HaulierRef, productOrderNo, row.TicketNo, row.Qty, row.Unit, row.UnitPrice, row.Net, String.Join(", ", collectionaddressDetails.ToArray()), rowtable, PDFInvoiceBase._reportItems[CurrentRecord].Products.Any(x => !string.IsNullOrEmpty(x.HaulierRef)));

                            // Spans the full width of the ordinary layout: ten columns with the
                            // haulier column, nine without.
                            int colSpan = PDFInvoiceBase._reportItems[CurrentRecord].Products.Any(x => !string.IsNullOrEmpty(x.HaulierRef)) ? 10 : 9;

                            //ZONE ZERO FOR CONSIGNMENTS
                            var sitePhrase = row.ZoneCode !=  "0" ? "        Delivered: " + String.Join(", ", collectionaddressDetails.ToArray()) : "**COLLECTED – EX QUARRY**";
                            // A zone code of "0" prints the fixed collected note instead of the
                            // address. Any other value, including null, prints the indented
                            // delivered address.
                            PdfPCell cell = new PdfPCell(new Phrase(sitePhrase, lrg)) { Colspan = colSpan, BorderWidth = 0 };
                            rowtable.AddCell(cell);

                            from++;
                        }
                        break;
                }
            }

            // Single-column bordered box around the rows. Its fixed cell height of 350 for credit
            // notes and 400 otherwise keeps the box the same height however many rows it holds.
            var table = PDFBase.CreateTable(new float[] { 100 }, 0f, 0.4f, "black");
            table.DefaultCell.FixedHeight = PDFInvoiceBase._reportItems[CurrentRecord].CreditNote ? 350:400;
           
            table.AddCell(rowtable);

            //Page content
            PDFDocument.Add(table);
        }

        /// <summary>
        /// Add footer to the document
        /// </summary>
        /// <param name="includeFooterTotals">Include footer totals?</param>
        private void AddFooter(bool includeFooterTotals)
        {

            // Footer parts are drawn on the writer's direct content with WriteSelectedRows at
            // absolute positions. They take no part in the document flow and land in the same
            // place on every page, whatever the content above took up. The row limits in
            // GenerateReportData free up space for them.
            PdfContentByte pCb = pdfWrite.DirectContent;

            
           

            if (extraSettings.FooterSubImg != null) //1 extra image in footer
            {
                // Optional extra image in one cell, the page width less 40 points, with its top
                // edge 345 points above the page bottom and its left edge at 20. SetTotalWidth is
                // needed because WriteSelectedRows uses an absolute width, not WidthPercentage.
                PdfPTable imageTable = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width - 40 }, 0, 0, "lightgrey");
                imageTable.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 40 });

                imageTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                imageTable.AddCell(extraSettings.FooterSubImg);

                imageTable.WriteSelectedRows(0, 1, 20f, 345f, pCb);
            }

            // Creates a fresh bottom table and cells on each call. It must run before the
            // cellLeftBottom and cellRightBottom lines below.
            GenerateMainBottomTable();

            // VAT rate as text. A rate that prints as 20.000 becomes 20 after the replacement
            // below, while 17.500 contains no ".000" and stays as it is.
            string vatPercentage = PDFInvoiceBase._reportItems[CurrentRecord].VatRate.ToString();
           

            //the left hand side will be empty - we only include the total boxes on the end of the every invoice page
            cellLeftBottom.AddElement(new Phrase(" ", lrg));

            // Totals appear only on a record's last page. Earlier pages get a 2-point blank phrase
            // in the right cell instead.
            if (includeFooterTotals)
            {
                var totalTypeTable = PDFBase.CreateTable(new float[] { 60, 40 }, 5, 0.4f, "black");
                //Write totals - the total weight and the totals for the invoice
                totalTypeTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                totalTypeTable.AddCell(new Phrase("TOTAL WEIGHT (TONNES)", lrg));
                totalTypeTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The weight is the sum of Qty over products whose Unit is exactly "KG", across
                // the whole record rather than just this page; AddProductArrears shows those units
                // as TONNES. Other units are left out of the sum.
                totalTypeTable.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].Products.Where(a => a.Unit == "KG").Sum(a => a.Qty).ToString(), lrg));

                totalTypeTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                totalTypeTable.AddCell(new Phrase("TOTAL GOODS", lrg));
                totalTypeTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Amounts use the current culture's currency format.
                totalTypeTable.AddCell(new Phrase(string.Format("{0:C}", PDFInvoiceBase._reportItems[CurrentRecord].Nett), lrg));

                totalTypeTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                vatPercentage = vatPercentage.Replace(".000", "");
                totalTypeTable.AddCell(new Phrase(string.Format("VAT @ {0}%", vatPercentage), lrg));
                totalTypeTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                totalTypeTable.AddCell(new Phrase(string.Format("{0:C}", PDFInvoiceBase._reportItems[CurrentRecord].Vat), lrg));

                totalTypeTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // Reads TOTAL INVOICE or TOTAL CREDIT, from the word AddHeader chose for this
                // record.
                totalTypeTable.AddCell(new Phrase("TOTAL " + _invoiceTypeTitle, lrg));
                totalTypeTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                totalTypeTable.AddCell(new Phrase(string.Format("{0:C}", PDFInvoiceBase._reportItems[CurrentRecord].Total), lrg));
                cellRightBottom.AddElement(totalTypeTable);
            }
            else
                cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

            // Five cells: spacer, left cell, gap, right totals cell, spacer.
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellLeftBottom);
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellRightBottom);
            dtMainBottom.AddCell(" ");

            //space before red note
            PdfPCell cell = new PdfPCell(new Phrase(" "));
            cell.Border = 0; cell.Colspan = 5;
            dtMainBottom.AddCell(cell);

            // The footer message in red, centred across all five columns.
            Font fr = FontFactory.GetFont("Helvetica-Bold", TableContentFontSize + 2, Font.NORMAL, BaseColor.RED);
            cell = new PdfPCell(new Phrase(extraSettings.FooterMessage, fr));
            cell.Border = 0; cell.HorizontalAlignment = Element.ALIGN_CENTER; cell.Colspan = 5;
            dtMainBottom.AddCell(cell);

            cell = new PdfPCell();
            cell.AddElement(new Phrase(" ", lrg));
            cell.Border = 0;
            dtMainBottom.AddCell(cell);

            // Outer light grey box, the page width less 40 points, with a minimum height of 190,
            // holding the bottom table. It is drawn with its top edge 145 points above the page
            // bottom and its left edge at 20.
            PdfPTable rowTable = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width - 40 }, 0, 0, "lightgrey");
            rowTable.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 40 });

            var i = Convert.ToInt32(190);
            rowTable.DefaultCell.MinimumHeight = i;

            rowTable.AddCell(dtMainBottom);

            rowTable.WriteSelectedRows(0, 1, 20, 145, pCb);
        }

        /// <summary>
        /// Add products
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="product"></param>
        /// <param name="baseDivider"></param>
        /// <param name="binsonsite"></param>
        /// <param name="visits"></param>
        /// <param name="collectionPerMonth"></param>
        /// <param name="unitprice"></param>
        /// <param name="price"></param>
        /// <param name="table"></param>
        private void AddProduct(string orderNo, string product, string baseDivider, string binsonsite, string visits, decimal collectionPerMonth, decimal unitprice, decimal price, PdfPTable table)
        {
            // Writes one contract-advance row of eight cells in heading order, in 7-point
            // Helvetica. The weeks and collections cells get the same grey as their headings, and
            // the background is set back to white after each.
            Font f = FontFactory.GetFont("Helvetica", 7f, Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(orderNo, f));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(product, f));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(baseDivider, f));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;

            table.AddCell(new Phrase(binsonsite, f));
            table.AddCell(new Phrase(visits, f));
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            // Whole quantities print without decimals, so 4.00 prints as 4, while 4.5 prints as
            // 4.5.
            table.AddCell(new Phrase(collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth).ToString() : collectionPerMonth.ToString(), f));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(string.Format("{0:C}", unitprice), f));
            table.AddCell(new Phrase(string.Format("{0:C}", price), f));
        }       

        private void AddProductArrears(DateTime date, string vehicle, string product, string haulierRef, string custOrderNo, string id, decimal qty, string unit, decimal price, decimal nett, string address, PdfPTable table, bool includeHaulierRef)
        {
            // Writes one arrears data row. Consignment records get five cells; others get nine, or
            // ten when includeHaulierRef is true. The caller passes the same record-wide test it
            // used for the heading, so the cell count matches the columns.
            var f = lrg;
            if (PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C' && PDFInvoiceBase._reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
            {
                #region Consignment ONLY INVOICES 
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(product, f));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(unit, f));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:F2}", qty), f));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:C}", price), f));

                table.AddCell(new Phrase(string.Format("{0:C}", nett), f));
                #endregion
            }
            else
            {
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Turns borders off for this cell and every later default cell of the table.
                table.DefaultCell.Border = 0;
                table.AddCell(new Phrase(date.ToShortDateString(), f));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(id, f));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(product, f));
                if (includeHaulierRef)
                {
                    table.AddCell(new Phrase(haulierRef, f));
                }
                table.AddCell(new Phrase(custOrderNo, f));
                table.AddCell(new Phrase(vehicle, f));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Quantity with two decimals, so 1.5 shows as 1.50.
                table.AddCell(new Phrase(string.Format("{0:F2}", qty), f));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // KG is printed as TONNES in the units column; the quantity itself is printed as
                // given.
                if (unit == "KG")
                {
                    table.AddCell(new Phrase("TONNES", f));
                }
                else
                {
                    table.AddCell(new Phrase(unit, f));
                }

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                
                table.AddCell(new Phrase(string.Format("{0:C}", price), f));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:C}", nett), f));
            }
        }

        private void AddProductArrearsCredit(DateTime date, string ticketNo, string product, string orderNo, string vehicleReg, decimal qty, string units, string id, decimal price, decimal nett, PdfPTable table)
        {
            // Writes one credit-note row of nine cells in 7-point Helvetica, in the order of the
            // credit heading row built in AddDataRows.
            var f = FontFactory.GetFont("Helvetica", 7f, Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

            table.AddCell(new Phrase(date.ToShortDateString(), f));
            table.AddCell(new Phrase(ticketNo, f));
            table.AddCell(new Phrase(product, f));
            table.AddCell(new Phrase(orderNo, f));
            table.AddCell(new Phrase(vehicleReg, f));
            table.AddCell(new Phrase(string.Format("{0:F2}", qty), f));
            table.AddCell(new Phrase(units, f));
            table.AddCell(new Phrase(string.Format("{0:C}", price), f));
            table.AddCell(new Phrase(string.Format("{0:C}", nett), f));
        }

        private void GenerateMainTable()
        {
            // Relative widths 5:500:100:420:5 for spacer, bill-to column, gap, invoice column and
            // spacer, across the full page width, with no padding or borders on default cells.
            dtMain = new PdfPTable(new float[] { 5f, 500f, 100f, 420f, 5f });
            dtMain.DefaultCell.Padding = 0f;
            dtMain.SetWidths(new float[] { 5f, 500f, 100f, 420f, 5f });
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
            // Relative widths 10:500:20:500:10 give the two bottom cells equal halves, with no
            // padding or borders on default cells.
            dtMainBottom = new PdfPTable(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMainBottom.DefaultCell.Padding = 0f;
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
    }
}
