/*
 * Renders a batch of self-billed invoices into one A4 PDF held in a memory stream, using
 * iTextSharp. GeneratePDF stores the title, items, sender and settings, opens the document and
 * hands control to GenerateReportData, which walks the items using the shared CurrentRecord index.
 * For each invoice it adds a header and an optional message box, then splits the product lines
 * into page-sized chunks. Each chunk gets its own data table and a footer drawn at a fixed spot on
 * the page, and totals appear only on the last chunk. Header and footer rebuild their container
 * tables and cells before filling them, so those fields hold one page's content at a time.
 */
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using FenbeNia;

namespace Zalronia.Reporting.Finance.Invoice
{
    public class PDFSelfBilledInvoice6 : PDFInvoiceBase
    {
        /// <summary>
        /// Outer five-column row of the header, holding the address box (cellLeft) and the invoice
        /// details (cellRight). GenerateMainTable recreates it for every header; AddHeader then
        /// reuses the field for the banner row.
        /// </summary>
        private PdfPTable dtMain;
        private PdfPCell cellLeft;
        private PdfPCell cellRight;
		
        /// <summary>
        /// Outer five-column row of the footer, holding the VAT note box (cellLeftBottom) and the
        /// totals (cellRightBottom). GenerateMainBottomTable recreates it for every footer, so
        /// elements never carry over from the previous page.
        /// </summary>
        private PdfPTable dtMainBottom;
        private PdfPCell cellLeftBottom;
        private PdfPCell cellRightBottom;

        /// <summary>
        /// These fields are static. Sender and CurrentRecord are kept per thread, so runs on
        /// separate threads do not share them. GeneratePDF sets
        /// Sender, and GenerateReportData resets CurrentRecord.
        /// </summary>
        public static bool ShowHeader = true;
        /// <summary>
        /// Neither flag is read by the methods shown here; the header and footer are always added.
        /// </summary>
        public static bool ShowFooter = true;
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Per-run layout settings stored by GeneratePDF. GenerateReportData reads FooterSubImg
        /// from them to reduce the row budget, so they must be set before the document is
        /// generated.
        /// </summary>
        ExtraSettings extraSettings;
        [ThreadStatic]
        public static int CurrentRecord;

        /// <summary>
        /// Kept so AddFooter can reach DirectContent and draw the footer at absolute coordinates
        /// outside the normal document flow.
        /// </summary>
        public PdfWriter pdfWrite;

        /// <summary>
        /// Shading used by AddProduct for its highlighted columns, converted through WebColors on
        /// each use.
        /// </summary>
        private string _advanceHighlightColor = "#E2E2E2";

        /// <summary>
        /// Header (hi) and footer (fi) images, loaded once per run from the sender's URLs and
        /// reused on every page of every invoice.
        /// </summary>
        private Image hi;
        private Image fi;

        /// <summary>
        /// Fixed Helvetica fonts in 4, 6, 7 and 12 point sizes. The 4pt font is used only for
        /// spacer text that must take up almost no height.
        /// </summary>
        private Font GUI_FORCE_TINY = FontFactory.GetFont(FontFactory.HELVETICA, 4, Font.NORMAL, BaseColor.BLACK);
        private Font GUI_FORCE_FOOTNOTE = FontFactory.GetFont(FontFactory.HELVETICA, 6, Font.NORMAL, BaseColor.BLACK);
        private Font GUI_FORCE_SMALL = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
        private Font GUI_FORCE_BOLD = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK);
        private Font GUI_FORCE_LARGE_BOLD = FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// Primary constructor; creates the document and initializes certain settings.
        /// </summary>
        /// <param name="paddingLeft">Whitespace on the left of the document in page points. 1mm = 2.834 page points</param>
        /// <param name="paddingTop">Whitespace on the top of the document in page points. 1mm = 2.834 page points</param>
        /// <param name="paddingRight">Whitespace on the right of the document in page points. 1mm = 2.834 page points</param>
        /// <param name="paddingBottom">Whitespace on the bottom of the document in page points. 1mm = 2.834 page points</param>
        public PDFSelfBilledInvoice6(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // iText's Document takes margins in the order left, right, top, bottom, so the
            // constructor's left/top/right/bottom arguments are reordered here.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same as the first constructor, but it also lets the caller choose whether closing the
        /// document closes the memory stream. Passing false keeps the stream open, so GeneratePDF
        /// can rewind it after Close.
        /// </summary>
        public PDFSelfBilledInvoice6(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Starts the process of generating the PDF
        /// </summary>
        /// <param name="reportTitle">The title displayed on the report</param>
        /// <param name="reportItems">The invoices to render</param>
        /// <param name="sender">company who the statements are sent from</param>
        /// <param name="_extraSettings">extra settings for the invoice layout</param>
        /// <returns>An IO.MemoryStream</returns>
        public System.IO.MemoryStream GeneratePDF(String reportTitle, List<PDFInvoiceBase.PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings)
        {
            // Every value must be stored before Open and GenerateReportData, which read Sender,
            // _reportItems and extraSettings directly. ReportTitle is static on PDFBase, so it is
            // shared by every report.
            PDFBase.ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            this.extraSettings = _extraSettings;

            PDFDocument.Open();

            GenerateReportData();
            PDFDocument.Close();

            // If the writer closed the stream during Close (CloseStream left at its default),
            // setting Position throws on the closed MemoryStream. The empty catch lets the stream
            // be returned anyway.
            try { DocumentMemoryStream.Position = 0; }
            catch { }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Generates the invoice for the PDF
        /// </summary>
        private void GenerateReportData()
        {
            BaseColor bc = BaseColor.BLACK;

            // Both images are resolved once here rather than per page. AddHeader and AddFooter
            // test them for null, so a sender without an image URL still renders.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);

            // CurrentRecord is the cursor that AddHeader, AddMessageBoxes, AddDataRows and
            // AddFooter all use to find the current invoice, so it must stay fixed while one
            // invoice is being drawn.
            CurrentRecord = 0;

            while (CurrentRecord != _reportItems.Count)
            {
                AddHeader();
                AddMessageBoxes();

                //Calculate the maximum rows and footer size
                int maxRows = 20;
                // Each feature that takes vertical space lowers the per-page row budget from 20.
                // The budget is 18 for a duplicate that is not a credit note (it prints the
                // footnote), 14 with a footer sub-image as well, and 12 when a run message box
                // also appears.
                if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Duplicate && !_reportItems[CurrentRecord].CreditNote)
                {
                    maxRows -= 2;
                }
                if (extraSettings.FooterSubImg != null)
                {
                    maxRows -= 4;
                }
                if (!String.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    maxRows -= 2;
                }

                // Example: 15 products with a budget of 20 fit on one page, so the header, all
                // rows and a footer with totals are added once. With zero products, only the
                // column headings are drawn.
                if (_reportItems[CurrentRecord].Products.Count <= maxRows)
                {
                    //Normal behaviour, can fit all products.
                    AddDataRows(0, _reportItems[CurrentRecord].Products.Count);
                    AddFooter(true);
                }
                else
                {
                    //Must shrink data rows as they can't all fit on 1 page
                    int maxRow = maxRows;
                    int rowsProcessed = 0;
                    bool last = false;
                    // Example with 45 products and a budget of 20: the chunks cover rows 0–20,
                    // 20–40 and 40–45. The first two pages get footers without totals, and the
                    // third sets last, so its footer shows the totals. rowsProcessed then reaches
                    // 60 and the loop stops.
                    while (rowsProcessed < _reportItems[CurrentRecord].Products.Count)
                    {
                        int number = 0;
                        if (rowsProcessed + maxRow < _reportItems[CurrentRecord].Products.Count)
                        {
                            //Still loops to process
                            number = rowsProcessed + maxRow;
                        }
                        else
                        {
                            number = _reportItems[CurrentRecord].Products.Count;
                            last = true;
                        }

                        // The first chunk reuses the header already added before the loop, and
                        // later chunks start a new page and repeat the header and message box.
                        if (rowsProcessed > 0)
                        {
                            //Not at start, create a new page
                            PDFDocument.NewPage();
                            AddHeader();
                            AddMessageBoxes();
                        }

                        AddDataRows(rowsProcessed, number);
                        if (last)
                        {
                            AddFooter(true);
                        }
                        else
                        {
                            AddFooter(false);
                        }

                        // Steps by the full budget even on the last chunk. That overshoots the
                        // product count and ends the loop.
                        rowsProcessed += maxRow;
                    }
                }

                //Add a new page for the next batch
                PDFDocument.NewPage();

                // The page break above puts the next invoice on a fresh page, with its header and
                // row budget worked out from its own properties.
                CurrentRecord++;
            }
        }

        /// <summary>
        /// Creates the header at the start of the report and adds it to the document
        /// </summary>
        private void AddHeader()
        {
            // Five columns: a narrow spacer, the sender block spanning the 200 and 60 columns, the
            // header image, and a closing spacer. With that span, the five cells added below fill
            // exactly one row.
            PdfPTable dtHeader = new PdfPTable(new float[] { 5f, 200f, 60f, 200f, 5f });
            dtHeader.DefaultCell.Padding = 0;
            dtHeader.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_TOP;
            dtHeader.SetWidths(new float[] { 5f, 200f, 60f, 200f, 5f });
            dtHeader.WidthPercentage = 100;
            dtHeader.DefaultCell.BorderWidth = 0;

            Phrase phrase = new Phrase(" ");

            dtHeader.AddCell(phrase);

            #region Filters for header
            //--- Sender
            //Header
            string[] senderGUIDetails = new string[4];
            int currentGUIIndex = 0;
            // Non-empty sender address parts are packed into consecutive slots. For example, if
            // Address2 is empty, Address3 moves into slot 1. There are only four candidates, so
            // the index never passes the array's end, and unused slots stay null.
            if (!String.IsNullOrEmpty(Sender.Address1)) { senderGUIDetails[currentGUIIndex] = Sender.Address1; currentGUIIndex++; }
            if (!String.IsNullOrEmpty(Sender.Address2)) { senderGUIDetails[currentGUIIndex] = Sender.Address2; currentGUIIndex++; }
            if (!String.IsNullOrEmpty(Sender.Address3)) { senderGUIDetails[currentGUIIndex] = Sender.Address3; currentGUIIndex++; }
            if (!String.IsNullOrEmpty(Sender.Postcode) || !String.IsNullOrEmpty(Sender.Town)) { senderGUIDetails[currentGUIIndex] = String.Concat(Sender.Town, " ", Sender.Postcode); currentGUIIndex++; }
            // Three-column block: the first row is blank, then each row pairs a name or address
            // line on the left with a contact line on the right, across a narrow gap column.
            PdfPTable tempReceiverName = CreateTable(new float[] { 38f, 4f, 50f }, 0, 0, "none");
            tempReceiverName.AddCell(" ");
            tempReceiverName.AddCell(" ");
            tempReceiverName.AddCell(" ");

            tempReceiverName.AddCell(new Phrase(Sender.Name, GUI_FORCE_LARGE_BOLD));
            tempReceiverName.AddCell(" ");
            tempReceiverName.AddCell(new Phrase("Telephone: " + Sender.Phone, TableContentFontLarger));
            tempReceiverName.AddCell(new Phrase(senderGUIDetails[0], TableContentFontLarger));
            tempReceiverName.AddCell(" ");
            tempReceiverName.AddCell(new Phrase("Fascimilie: " + Sender.Fax, TableContentFontLarger));
            tempReceiverName.AddCell(new Phrase(senderGUIDetails[1], TableContentFontLarger));
            tempReceiverName.AddCell(" ");
            tempReceiverName.AddCell(new Phrase("Surfacing: " + "01632 960123", TableContentFontLarger));
            tempReceiverName.AddCell(new Phrase(senderGUIDetails[2], TableContentFontLarger));
            tempReceiverName.AddCell(" ");
            tempReceiverName.AddCell(new Phrase("Email: " + Sender.Email, TableContentFontLarger));
            tempReceiverName.AddCell(new Phrase(senderGUIDetails[3], TableContentFontLarger));
            tempReceiverName.AddCell(" ");
            tempReceiverName.AddCell(new Phrase("Website: " + Sender.Website, TableContentFontLarger));

            // The nested table is wrapped in a borderless cell so it can span two header columns.
            PdfPCell cellThree = new PdfPCell(tempReceiverName, new PdfPCell() { BorderWidth = 0 });
            cellThree.Colspan = 2;
            dtHeader.AddCell(cellThree);
            
            PdfPTable tempHimg = null;
            if (hi != null)
            {
                tempHimg = CreateTable(new float[] { 100 }, 0, 0, "none");
                tempHimg.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                tempHimg.DefaultCell.MinimumHeight = 30;
                PdfPCell hic = new PdfPCell(hi);
                hic.BorderWidth = 0;
                hic.Padding = 0;
                hic.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                hic.VerticalAlignment = PdfPCell.ALIGN_MIDDLE;
                hic.PaddingBottom = 0;
                tempHimg.AddCell(hic);
            }
            // A cell is added whether or not a header image exists, so the header row always has
            // the same number of cells.
            dtHeader.AddCell(tempHimg);

            dtHeader.AddCell(new Phrase(" ", GUI_FORCE_TINY));


            PDFDocument.Add(dtHeader);

            #endregion

            // Must run before cellLeft and cellRight are used below, because it replaces dtMain
            // and both cells with fresh, empty instances.
            GenerateMainTable();

            cellLeft.AddElement(new Phrase(" ", GUI_FORCE_SMALL));
            PdfPTable infoTableLeft = CreateTable(new float[] { 100f }, 10f, 0.4f, "black");
            // The minimum height keeps the bordered address box the same size however many address
            // lines are present.
            infoTableLeft.DefaultCell.MinimumHeight = 116;
            infoTableLeft.DefaultCell.SetLeading(0, 1.5f);
            //--- Receiver
            //Header
            string[] invoiceAddrDetails = new string[8];
            int currInvoiceAddrIndex = 0;
            Address invAddress = _reportItems[CurrentRecord].InvoiceAddress;
            // Packs up to eight non-empty lines (name, five address lines, postcode, VAT number)
            // into slots. There are eight candidates, so the index stays in range.
            if (!String.IsNullOrEmpty(invAddress.Name)) { invoiceAddrDetails[currInvoiceAddrIndex] = invAddress.Name; currInvoiceAddrIndex++; }
            if (!String.IsNullOrEmpty(invAddress.Address1)) { invoiceAddrDetails[currInvoiceAddrIndex] = invAddress.Address1; currInvoiceAddrIndex++; }
            if (!String.IsNullOrEmpty(invAddress.Address2)) { invoiceAddrDetails[currInvoiceAddrIndex] = invAddress.Address2; currInvoiceAddrIndex++; }
            if (!String.IsNullOrEmpty(invAddress.Address3)) { invoiceAddrDetails[currInvoiceAddrIndex] = invAddress.Address3; currInvoiceAddrIndex++; }
            if (!String.IsNullOrEmpty(invAddress.Address4)) { invoiceAddrDetails[currInvoiceAddrIndex] = invAddress.Address4; currInvoiceAddrIndex++; }
            if (!String.IsNullOrEmpty(invAddress.Address5)) { invoiceAddrDetails[currInvoiceAddrIndex] = invAddress.Address5; currInvoiceAddrIndex++; }
            if (!String.IsNullOrEmpty(invAddress.Postcode)) { invoiceAddrDetails[currInvoiceAddrIndex] = invAddress.Postcode; currInvoiceAddrIndex++; }
            if (!String.IsNullOrEmpty(_reportItems[CurrentRecord].HaulierVatRegNo)) { invoiceAddrDetails[currInvoiceAddrIndex] = "VAT Reg. No: " + _reportItems[CurrentRecord].HaulierVatRegNo; currInvoiceAddrIndex++; }

            // String.Format prints null slots as empty text, so a short address ends in blank
            // lines. These line breaks go inside the fixed-height box.
            infoTableLeft.AddCell(new Phrase(String.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}\r{6}\r{7}",
                invoiceAddrDetails[0], invoiceAddrDetails[1], invoiceAddrDetails[2], invoiceAddrDetails[3], invoiceAddrDetails[4], invoiceAddrDetails[5], invoiceAddrDetails[6], invoiceAddrDetails[7]), TableContentFontLarger));
            cellLeft.AddElement(infoTableLeft);

            cellRight.AddElement(new Phrase(" ", GUI_FORCE_SMALL));

            //--- Generated Info
            PdfPTable infoTable = CreateTable(new float[] { 100f }, 0, 0f, "none");
            if (fi != null)
            {
                // ScalePercent sets the size relative to the image's own size, so calling it again
                // for every header leaves the image at 24% rather than shrinking it further.
                fi.ScalePercent(24f);
                PdfPCell fic = new PdfPCell(fi);
                fic.BorderWidth = 0;
                infoTable.AddCell(fic);
            }
            else
                infoTable.AddCell("");

            infoTable.AddCell(new Phrase("\r\nRegistered in England No: 12345678\r\n\r\n\r\n",GUI_FORCE_FOOTNOTE));

            // Two-column grid of label and value. Each label is left-aligned and each value
            // centred, by switching the default cell alignment before every AddCell. The ORDER No.
            // value is always blank.
            PdfPTable infoContentTable = CreateTable(new float[] { 50f, 50f }, 5f, 0.4f, "black");
            infoContentTable.AddCell(new Phrase("INVOICE No.", GUI_FORCE_SMALL));
            infoContentTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            infoContentTable.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), GUI_FORCE_SMALL));

            infoContentTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            infoContentTable.AddCell(new Phrase("INVOICE / TAX DATE", GUI_FORCE_SMALL));
            infoContentTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            infoContentTable.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd MMM yyyy"), GUI_FORCE_SMALL));

            infoContentTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            infoContentTable.AddCell(new Phrase("ORDER No.", GUI_FORCE_SMALL));
            infoContentTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            infoContentTable.AddCell(new Phrase(" ", GUI_FORCE_SMALL));

            infoContentTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            infoContentTable.AddCell(new Phrase("ACCOUNT No.", GUI_FORCE_SMALL));
            infoContentTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            infoContentTable.AddCell(new Phrase(_reportItems[CurrentRecord].AccountNo, GUI_FORCE_SMALL));
            infoContentTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            infoTable.AddCell(infoContentTable);

            cellRight.AddElement(infoTable);

            // These five cells (spacer, address, gap, details, spacer) must match dtMain's five
            // columns to complete its single row.
            dtMain.AddCell(" ");
            dtMain.AddCell(cellLeft);
            dtMain.AddCell(" ");
            dtMain.AddCell(cellRight);
            dtMain.AddCell(" ");

            // After this Add, dtMain is reused for the banner below. The next GenerateMainTable
            // call replaces it again before any further use.
            PDFDocument.Add(dtMain);

            // Banner row: the middle of five cells carries the centred self-bill title, and the
            // other four cells are blank.
            dtMain = CreateTable(new float[] {  5f, 340f, 340f,340f,5f}, 4f, 0, "black");
            dtMain.DefaultCell.Padding = 0;
            dtMain.SetWidths(new float[] { 5f, 340f, 340f, 340f, 5f });
            dtMain.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_BOTTOM;

            dtMain.AddCell(" ");
            dtMain.AddCell(" ");

            dtMain.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            dtMain.AddCell(new Phrase("*** SELF BILL INVOICE ***", GUI_FORCE_SMALL));
            dtMain.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            dtMain.AddCell(" ");
            dtMain.AddCell(" ");

            PDFDocument.Add(dtMain);

            // Small spacer before the message box or data table that follows.
            PDFDocument.Add(new Phrase(" ", GUI_FORCE_SMALL));
        }

        /// <summary>
        /// Creates the message boxes (if any)  at the start of the report and adds it to the document
        /// </summary>
        private void AddMessageBoxes()
        {
            // The box appears only when the invoice has a run message. GenerateReportData takes
            // two rows off the row budget in the same case, so the two checks must stay in step.
            if (!String.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                PdfPTable messageBoxTable = CreateTable(new float[] { 5f, 500f, 5f }, 5f, 0, "none");
                PdfPCell cL = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, GUI_FORCE_SMALL));
                cL.BorderWidth = 0;
                cL.Padding = 5;
                cL.BorderWidth = 1f;
                cL.BorderColor = WebColors.GetRgbColor("lightgrey");

                messageBoxTable.AddCell("");
                messageBoxTable.AddCell(cL);
                messageBoxTable.AddCell("");

                PDFDocument.Add(messageBoxTable);
            }
            // This spacer is added even when no message box is shown, so the data table always
            // starts the same distance below the header.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

        }

        /// <summary>
        /// Appends a range of data rows, preceded by the data header, to the document
        /// </summary>
        /// <param name="from">The lower boundary, inclusive</param>
        /// <param name="to">The upper boundary, exclusive</param>
        private void AddDataRows(int from, int to)
        {
            // Nine columns. The DELIVERED TO heading sits over the collection name column, with a
            // blank heading over the next column (collection address line), so the pair reads as
            // one field.
            PdfPTable table =  CreateTable(new float[] { 12f, 12f, 30f, 30f, 12f, 14f,12f,12f,12f }, 4, 0, "none");
            table.WidthPercentage =98;

            Phrase dateItem = new Phrase("DATE", GUI_FORCE_BOLD);
            Phrase ticketItem = new Phrase("TICKET", GUI_FORCE_BOLD);
            Phrase vehicleItem = new Phrase("REG NO", GUI_FORCE_BOLD);
            Phrase productItem = new Phrase("MATERIAL", GUI_FORCE_BOLD);
            Phrase deliveredItem = new Phrase("DELIVERED TO", GUI_FORCE_BOLD);
            Phrase deliveredItem1 = new Phrase(" ", GUI_FORCE_BOLD);
            Phrase descriptionItem = new Phrase("WEIGHT", GUI_FORCE_BOLD);
            Phrase qtyItem = new Phrase("RATE", GUI_FORCE_BOLD);
            Phrase unitItem = new Phrase("TOTAL", GUI_FORCE_BOLD);

            table.AddCell(dateItem);
            table.AddCell(ticketItem);
            table.AddCell(deliveredItem);
            table.AddCell(deliveredItem1);
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(vehicleItem);
            table.AddCell(productItem);
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            table.AddCell(descriptionItem);
            table.AddCell(qtyItem);
            table.AddCell(unitItem);

            // from is the starting index, counting up to the exclusive end. Callers pass to >=
            // from, and to never exceeds the product count.
            while (from != to)
            {
                PDFInvoiceBase.PDFInvoiceItem.Product currentProd = _reportItems[CurrentRecord].Products[from];

                #region Date and id row
                // The default cell alignment persists between rows, and the previous row ends
                // right-aligned, so each row resets it to left.
                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(new Phrase(currentProd.Date.ToShortDateString(), GUI_FORCE_SMALL));
                table.AddCell(new Phrase(currentProd.TicketNo, GUI_FORCE_SMALL));
                table.AddCell(new Phrase(currentProd.CollectionAddressName, GUI_FORCE_SMALL));
                table.AddCell(new Phrase(currentProd.CollectionAddress1, GUI_FORCE_SMALL));
                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(new Phrase(currentProd.Vehicle, GUI_FORCE_SMALL));
                table.AddCell(new Phrase(currentProd.ProductCode, GUI_FORCE_SMALL));
                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                // Weight always shows three decimals, e.g. 12.5 prints as "12.500". Rate and total
                // use the current culture's currency format.
                table.AddCell(new Phrase(String.Format("{0:F3}", currentProd.Qty), GUI_FORCE_SMALL));
                table.AddCell(new Phrase(String.Format("{0:C}", currentProd.UnitPrice), GUI_FORCE_SMALL));
                table.AddCell(new Phrase(String.Format("{0:C}", currentProd.Net), GUI_FORCE_SMALL));
                #endregion

                from++;
            }
            PdfPTable t = CreateTable(new float[] { 100f }, 0f, 0.4f, "black");
            // Wrapping the rows in one bordered cell with a 410pt minimum height keeps the data
            // box the same size on every page, however few rows it holds.
            t.DefaultCell.MinimumHeight = 410;
            t.AddCell(table);
            PDFDocument.Add(t);
            // This footnote appears in the same case that took two rows off the budget in
            // GenerateReportData.
            if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Duplicate && !_reportItems[CurrentRecord].CreditNote)
            {
                PDFDocument.Add(new Phrase("    footer note" + ".", FontFactory.GetFont("Helvetica", 7f, Font.NORMAL, BaseColor.BLACK)));
            }
        }

        /// <summary>
        /// Adds a footer to each page
        /// </summary>
        /// <param name="includeFooterTotals">True if the footer totals should be included, false if not</param>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            // Rebuilds the bottom table and both cells. Without this, elements added on earlier
            // pages would pile up in cellLeftBottom and cellRightBottom.
            GenerateMainBottomTable();

            string vatCode = _reportItems[CurrentRecord].VatCode;

            #region footer (LEFT SIDE)        
            string[] institutionDetails = new string[7];
            // Only the last slot is set. The six null slots format as empty, giving six blank
            // lines followed by the VAT sentence in the box.
            institutionDetails[6] = "The V.A.T. shown is your output tax due to Customs & Excise";

            PdfPTable tableLeftBottomFooterBottom = CreateTable(new float[] { 100f }, 10f, 0.4f, "black");
            tableLeftBottomFooterBottom.DefaultCell.MinimumHeight = 90;
            tableLeftBottomFooterBottom.DefaultCell.SetLeading(0f, 1.5f);
            tableLeftBottomFooterBottom.AddCell(new Phrase(String.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}\r{6}",
              institutionDetails[0], institutionDetails[1], institutionDetails[2], institutionDetails[3], institutionDetails[4], institutionDetails[5], institutionDetails[6]), TableContentFontLarger));
            cellLeftBottom.AddElement(tableLeftBottomFooterBottom);
            #endregion
            if (includeFooterTotals)
            {
                #region footer (RIGHT SIDE)
                //Result Totals
                PdfPTable tableRightTotals = CreateTable(new float[] { 60f, 40f }, 5f, 0.4f, "black");
                tableRightTotals.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                tableRightTotals.AddCell(new Phrase("TOTAL GOODS", GUI_FORCE_SMALL));
                tableRightTotals.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                tableRightTotals.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Nett), GUI_FORCE_SMALL));
                tableRightTotals.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                string vatrate = _reportItems[CurrentRecord].VatRate.ToString();
                // Drops a ".000" part from the rate text, e.g. "20.000" becomes "20", while
                // "17.500" is unchanged.
                vatrate = vatrate.Replace(".000", "");
                tableRightTotals.AddCell(new Phrase(String.Format("VAT @ {0}%", vatrate), GUI_FORCE_SMALL));
                tableRightTotals.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                tableRightTotals.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Vat), GUI_FORCE_SMALL));
                tableRightTotals.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                tableRightTotals.AddCell(new Phrase("TOTAL INVOICE", GUI_FORCE_SMALL));
                tableRightTotals.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                tableRightTotals.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Total), GUI_FORCE_SMALL));
                // On pages that are not the invoice's last, the else branch adds a 2pt spacer
                // instead of the totals, so the right cell is never empty.
                cellRightBottom.AddElement(tableRightTotals);
                #endregion
            }
            else
            cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
            // Five cells, matching dtMainBottom's five columns, complete its single row.
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellLeftBottom);
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellRightBottom);
            dtMainBottom.AddCell(" ");

            Font titleFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize, Font.NORMAL, new BaseColor(0, 0, 0));

            // The width is the page width less 40pt. At x = 20 this leaves 20pt on each side of
            // the page.
            PdfPTable footerTable = CreateTable(new float[] { PDFDocument.PageSize.Width - (40) }, 0, 0, "lightgrey");
            // WriteSelectedRows needs an absolute total width, which WidthPercentage alone does
            // not provide.
            footerTable.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - (40) });
            footerTable.DefaultCell.MinimumHeight = Convert.ToInt32(190);
            footerTable.AddCell(dtMainBottom);
            // Writes the first row with its top at y = 165pt from the page bottom, directly on the
            // page content. It is not part of the document flow, so it lands in the same spot on
            // every page whatever was added above it.
            footerTable.WriteSelectedRows(0, 1, 20f, 165f, cb);
        }

        /// <summary>
        /// Writes eight cells into the caller's table, so the table needs eight columns (or a
        /// multiple of eight) for rows to line up. The third and sixth cells are shaded, and the
        /// background is reset to white after each so later cells stay unshaded.
        /// </summary>
        private void AddProduct(string orderNo, string product, string baseDivider, string binsonsite, string visits, decimal collectionPerMonth, decimal unitprice, decimal price, PdfPTable table)
        {
            Font f = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            //Order No
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(new Phrase(orderNo, f));
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(new Phrase(product, f));

            //Based On Divider
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(baseDivider, f));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;

            //Basic
            table.AddCell(new Phrase(binsonsite, f));

            //Based On Amount
            table.AddCell(new Phrase(visits, f));

            //Minimum
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            // Whole quantities are printed without decimals. For example, 12.00 becomes "12".
            table.AddCell(new Phrase((collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth) : collectionPerMonth).ToString(), f));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;

            //Amount
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(new Phrase(String.Format("{0:C}", unitprice), f));

            //Amount
            table.AddCell(new Phrase(String.Format("{0:C}", price), f));
        }
        

        /// <summary>
        /// Has two layouts, so the caller's table must match the branch taken. Group 'C' arrears
        /// items get five cells. All other items get eight, or nine when includeHaulierRef adds the
        /// haulier reference column.
        /// </summary>
        private void AddProductArrears(DateTime date, string vehicle, string product, string haulierRef,string custOrderNo, string id, string qty, string unit, decimal price, decimal nett, string address, PdfPTable table, bool includeHaulierRef)
        {
            Font f = GUI_FORCE_SMALL;

            if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
            {
                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(new Phrase(product, f));
                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(new Phrase(unit, f));
                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                // Only a zero fraction at the end is dropped. For example, "3.000" becomes "3"
                // and "3.00" becomes "3", while "1.005" is left as it is.
                if (qty.EndsWith(".000"))
                {
                    qty = qty.Replace(".000", "");
                }
                else if (qty.EndsWith(".00"))
                {
                    qty = qty.Replace(".00", "");
                }
                table.AddCell(new Phrase(qty, f));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                table.AddCell(new Phrase(String.Format("{0:C}", price), f));
                table.AddCell(new Phrase(String.Format("{0:C}", nett), f));
            }
            else
            {
                //Date
                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                // Setting Border to 0 on the default cell stays in effect for later cells added to
                // the same table, not just this row.
                table.DefaultCell.Border = 0;
                table.AddCell(new Phrase(date.ToShortDateString(), f));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                table.AddCell(new Phrase(id, f));
                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(new Phrase(product, f));                
                if (includeHaulierRef)
                {
                    table.AddCell(new Phrase(haulierRef, f));
                }
                table.AddCell(new Phrase(custOrderNo, f));
                table.AddCell(new Phrase(vehicle, f));

                if (qty.EndsWith(".000"))
                {
                    qty = qty.Replace(".000", "");

                }
                else if (qty.EndsWith(".00"))
                {
                    qty = qty.Replace(".00", "");
                }


                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                table.AddCell(new Phrase(qty, f));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                // Only the unit label changes, from KG to TONNES; the quantity is printed as
                // passed in.
                if (unit == "KG")
                {
                    table.AddCell(new Phrase("TONNES", f));
                }
                else
                {
                    table.AddCell(new Phrase(unit, f));
                }

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                table.AddCell(new Phrase(String.Format("{0:C}", price), f));

                //Amount
                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                table.AddCell(new Phrase(String.Format("{0:C}", nett), f));
            }
        }

        /// <summary>
        /// Writes five cells (date, id, product, price, nett) into the caller's table with borders
        /// turned off on its default cell.
        /// </summary>
        private void AddProductArrearsCredit(DateTime date, string product, string id, decimal price, decimal nett, PdfPTable table)
        {
            Font f = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            //Date
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.DefaultCell.Border = 0;
            table.AddCell(new Phrase(date.ToShortDateString(), f));

            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(new Phrase(id, f));
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(new Phrase(product, f));

            //Amount
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(new Phrase(String.Format("{0:C}", price), f));

            //Amount
            table.AddCell(new Phrase(String.Format("{0:C}", nett), f));
        }

        //This method generates the main big table which the content tables are held in
        private void GenerateMainTable()
        {
            // Five columns (spacer, left box, gap, right box, spacer). AddHeader fills the two box
            // cells created here before adding the row.
            dtMain = new PdfPTable(new float[] { 5f, 500f,100f,  420f, 5f });
            dtMain.DefaultCell.Padding = 0;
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

        //This method generates the bottom main big table which the content tables are held in when the report is finished
        private void GenerateMainBottomTable()
        {
            // Same five-column layout as the header container, but with a narrower middle gap.
            dtMainBottom = new PdfPTable(new float[] { 5f, 500f, 20f, 500f, 5f });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new float[] { 5f, 500f, 20f, 500f, 5f });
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
        /// Page event handler attached by both constructors. Its start and end page hooks do
        /// nothing, so pages get no extra drawing from it.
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
            /// Draws one line of Helvetica text at absolute page coordinates on the writer's direct
            /// content. The BeginText/EndText pair must wrap the matrix, font and text calls.
            /// </summary>
            void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }
    }
}
