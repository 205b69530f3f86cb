/*
 * Renders a list of invoice or credit-note records into one A4 PDF held in a MemoryStream, using
 * iTextSharp. GeneratePDF stores its inputs in fields, opens the document, runs GenerateReportData
 * and closes it again. That loop walks the records through the static CurrentRecord index. For
 * each record it writes a header, message boxes, pages of product rows and a footer, then optional
 * transaction ticket pages. Every helper reads the current record through
 * PDFInvoiceBase._reportItems[CurrentRecord], so they only make sense while that loop runs.
 * Footers and the credit reference are drawn at fixed page coordinates; everything else flows down
 * the page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using static FenbeNia.WeighbridgeHelper;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;
using System.Drawing;
using FenbeNia;
using FenbeNia.Transactions;
using System.Drawing.Imaging;
using Font = iTextSharp.text.Font;
using Image = System.Drawing.Image;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Each instance owns one Document, writer and stream, so it builds one PDF; reusing an
    /// instance would write into a document that GeneratePDF has already closed.
    /// </summary>
    public class PDFInvoiceHelper2_2 : PDFInvoiceBase
    {
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// Five-column address block for the page header, recreated by GenerateMainTable on every
        /// AddHeader call and filled with a gutter, cellLeft, a spacer, cellRight and a gutter.
        /// </summary>
        PdfPTable dtMain;
        /// <summary>
        /// Holds the invoice address table; AddHeader fills it after GenerateMainTable has replaced
        /// it with a fresh cell.
        /// </summary>
        PdfPCell cellLeft;
        /// <summary>
        /// Holds the invoice date and account number table, filled in AddHeader.
        /// </summary>
        PdfPCell cellRight;

        /// <summary>
        /// Footer counterpart of dtMain, rebuilt by GenerateMainBottomTable on each AddFooter call
        /// so cells from an earlier page are not carried over.
        /// </summary>
        PdfPTable dtMainBottom;
        /// <summary>
        /// Left footer cell; it gets a spacer, an empty table and, in Email format, the terms text.
        /// </summary>
        PdfPCell cellLeftBottom;
        /// <summary>
        /// Right footer cell; it gets the totals table on a record's last page, or only a tiny
        /// spacer on other pages.
        /// </summary>
        PdfPCell cellRightBottom;

        /// <summary>
        /// One value per thread, so concurrent generations on different threads do not overwrite
        /// each other's sender. GeneratePDF sets it, and GenerateReportData reads its ImgHeaderUrl
        /// for the logo.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender = null;
        /// <summary>
        /// Settings for the current generation. GenerateReportData changes AddressPosition and
        /// ContractServicesHeaderMessage per record, and AddMessageBoxes and AddFooter read the
        /// current values.
        /// </summary>
        ExtraSettings extraSettings;

        /// <summary>
        /// Index of the record being rendered, kept per thread. GenerateReportData resets it to 0
        /// and advances it after each record, and every Add and Generate method uses it to find its
        /// data.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord = 0;
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream; its DirectContent is used for text
        /// and tables placed at absolute positions, outside the normal flow.
        /// </summary>
        public PdfWriter pdfWrite;

        /// <summary>
        /// Logo image returned by TransalateImageUrlToImage for the sender; loaded once per
        /// GenerateReportData call and shared by every invoice and ticket header, and a null value
        /// leaves the logo cell blank.
        /// </summary>
        iTextSharp.text.Image hi = null;

        /// <summary>
        /// Background colour for the two highlighted columns of the contract-advance table, used in
        /// both the header row and each data row.
        /// </summary>
        string _advanceHighlightColor = "#E2E2E2";

        /// <summary>
        /// Creates an A4 document whose margins come from the four paddings. iTextSharp's Document
        /// takes left, right, top, bottom, so the arguments are reordered from this constructor's
        /// left, top, right, bottom order. The writer must be bound before PDFDocument.Open is
        /// called in GeneratePDF.
        /// </summary>
        public PDFInvoiceHelper2_2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // Example: paddings (20, 30, 20, 40) give a left margin of 20, a right margin of 20, a
            // top margin of 30 and a bottom margin of 40.
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance attaches the writer to the document, so content added to PDFDocument is
            // encoded into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page event object is attached here, but both of its page hooks have empty
            // bodies, so it adds nothing to the pages.
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same as the first constructor, but it also sets whether closing the document closes the
        /// stream underneath.
        /// </summary>
        public PDFInvoiceHelper2_2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // With CloseStream false, PDFDocument.Close in GeneratePDF leaves the MemoryStream
            // open, so its Position can be reset and the caller can read it. With the other
            // constructor the writer's default applies and Close also closes the stream.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Runs one complete generation: store the inputs, then Open, GenerateReportData and Close,
        /// in that order. Content can only be added between Open and Close, and Close writes the
        /// PDF trailer. It returns this instance's own stream rather than a copy.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format)
        {
            // Title, items, sender and format are stored in static fields. Items and sender are
            // kept per thread; title and format are shared by every generation.
            PDFBase.ReportTitle = reportTitle;
            PDFInvoiceBase._reportItems = reportItems;
            Sender = sender;
            PDFBase.PageFormatType = format;
            // The settings object is stored so GenerateReportData can change and restore its
            // address position and header message for each record.
            this.extraSettings = _extraSettings;
            PDFDocument.Open();
            // Renders every record in order. An exception raised here propagates out before Close
            // is reached.
            this.GenerateReportData();
            PDFDocument.Close();
            try
            {
                // Rewinds so a caller that reads the stream starts at the first byte. If the
                // writer has already closed the stream, setting Position throws, and the empty
                // catch swallows it; MemoryStream.ToArray still works on a closed stream.
                this.DocumentMemoryStream.Position = 0;
            }
            catch
            {
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Main rendering loop. For each record it chooses a per-page row limit, writes one or more
        /// pages of header, message boxes, product rows and footer, then forces a new page and
        /// optionally appends ticket pages. Records appear in list order, and a record never shares
        /// a page with the next one.
        /// </summary>
        private void GenerateReportData()
        {
            // Loaded once before the loop; AddHeader and AddTicketGenericHeader reuse this same
            // image on every page.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl, 90, 90);

            CurrentRecord = 0;
            // The original address position and header message are saved before the loop so that
            // records after a consolidated arrears record get them back.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            while (CurrentRecord < PDFInvoiceBase._reportItems.Count)
            {

                // Consolidated arrears invoices move the address block to the left and put the
                // site name in the banner. The change is made on the shared settings object, and
                // other records get the original values back.
                if (PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C' && PDFInvoiceBase._reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = AddressPosition.Left;
                    // AddMessageBoxes prints this text as a bold box, since consolidated arrears
                    // are not Contract invoices. Example: AddressName "Depot A" gives
                    // "Consolidated Invoice. Site: Depot A".
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + PDFInvoiceBase._reportItems[CurrentRecord].AddressName;
                }
                else
                {
                    extraSettings.AddressPosition = defaultAddressPosition;
                    extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
                }

                // The header comes before the message boxes because both add to the flowing page
                // content and must sit above the product table.
                AddHeader();

                AddMessageBoxes();

                // Budget of product rows on one page. The footer is drawn at a fixed position near
                // the bottom, so each extra block above or below the rows takes space from this
                // budget.
                int maxItems = 13;

                // Contract, non-credit invoices get the contract services box and the "Freq"
                // footnote, which cost 2 rows.
                if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == InvoiceType.Contract && !PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
                {
                    maxItems -= 2;
                }

                // The footer image is drawn at a fixed height of 345 points, which takes the space
                // of 4 rows.
                if (extraSettings.FooterSubImg != null)
                {
                    maxItems -= 4;
                }

                // The invoice run message box costs 2 rows. Worked example: a contract invoice
                // with a footer image and a run message gets 13 - 2 - 4 - 2 = 5 rows. The budget
                // can never drop below 5, so the paging loop below always moves forward.
                if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    maxItems -= 2;
                }

                // Products that fit the budget are rendered on one page, and that footer carries
                // the totals.
                if (PDFInvoiceBase._reportItems[CurrentRecord].Products.Count <= maxItems)
                {
                    AddDataRows(0, PDFInvoiceBase._reportItems[CurrentRecord].Products.Count);
                    AddFooter(true);
                }
                else
                {
                    // Splits the products into runs of maxPerPage, each run an inclusive start and
                    // an exclusive end. Example with 12 products and a budget of 5: [0,5), [5,10),
                    // [10,12), and only the third run is last. With exactly 10 products the second
                    // run is already last, so no empty page is produced.
                    int maxPerPage = maxItems;
                    int fromPage = 0;
                    bool isLast = false;
                    while (fromPage < PDFInvoiceBase._reportItems[CurrentRecord].Products.Count)
                    {
                        int toPage = fromPage + maxPerPage;

                        // The last run is clipped to Products.Count so AddDataRows never reads
                        // past the end of the list.
                        if (!(fromPage + maxPerPage < PDFInvoiceBase._reportItems[CurrentRecord].Products.Count))
                        {
                            toPage = PDFInvoiceBase._reportItems[CurrentRecord].Products.Count;
                            isLast = true;
                        }

                        // Every page after the first starts a new page and repeats the header and
                        // message boxes, so each page is complete on its own.
                        if (fromPage > 0)
                        {
                            PDFDocument.NewPage();
                            AddHeader();
                            AddMessageBoxes();
                        }

                        AddDataRows(fromPage, toPage);

                        // Only the last page shows Net, VAT and Total; earlier pages get the
                        // footer block without totals.
                        if (isLast)
                        {
                            AddFooter(true);
                        }
                        else
                        {
                            AddFooter(false);
                        }
     
                        fromPage += maxPerPage;
                    }
                }

                // Ends the record's invoice pages so that tickets or the next record start on a
                // fresh page.
                PDFDocument.NewPage();
                // AttachTickets is inherited from the base class; credit notes never get ticket
                // pages here.
                if (AttachTickets && !PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
                {
                    AddTickets();
                }

                // Moving the index forward is what lets every helper see the next record on the
                // next loop pass.
                CurrentRecord++;
            }
        }

        /// <summary>
        /// Writes the top of an invoice page: the logo and title row, the credit reference for
        /// credit notes, the two-column address, date and account block, and a one-line site
        /// address. Print format leaves out the logo and the labels but keeps the same layout, so
        /// the values stay in the same places.
        /// </summary>
        private void AddHeader()
        {
            if (PDFBase.PageFormatType == FormatType.Print)
            {
                // Print format starts with two blank lines in place of the logo.
                this.PDFDocument.Add(new Phrase("\n\n", ug));
            }

            // Five relative widths: two thin gutters, a logo column, a spacer and a title column,
            // at full page width. The five AddCell calls below fill exactly one row.
            PdfPTable dt = new PdfPTable(new float[] { 5, 200, 60, 200, 5 });

            dt.DefaultCell.Padding = 0;
            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            dt.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
            dt.SetWidths(new float[] { 5, 200, 60, 200, 5 });
            dt.WidthPercentage = 100;
            dt.DefaultCell.BorderWidth = 0;

            // Title text: "Invoice Number 123" for an invoice or "Credit Number 123" for a credit
            // note. It is upper-cased when added.
            string gg = !PDFInvoiceBase._reportItems[CurrentRecord].CreditNote ? string.Format("Invoice Number {0}", PDFInvoiceBase._reportItems[CurrentRecord].InvoiceId) : string.Format("Credit Number {0}", PDFInvoiceBase._reportItems[CurrentRecord].InvoiceId);
            dt.AddCell(" ");

            if (PDFBase.PageFormatType == FormatType.Print)
            {
                dt.AddCell(" ");
            }
            else
            {
                PdfPTable dtLogo = null;
                                
                // The logo cell stacks the image over a fixed company text block; without an image
                // the cell holds a single space.
                if (hi != null)
                {
                    dtLogo = PDFBase.CreateTable(new float[] { 100 }, 0, 0, "none");
                    dtLogo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    PdfPCell c = new PdfPCell(hi);
                    c.BorderWidth = 0;
                    c.Padding = 0;
                    c.HorizontalAlignment = Element.ALIGN_LEFT;
                    c.PaddingBottom = 0;
                    dtLogo.AddCell(c);

                    // CashAccount is nullable, and null counts as a non-cash account. The two text
                    // blocks differ only in their contact lines.
                    if (PDFInvoiceBase._reportItems[CurrentRecord].CashAccount.HasValue && PDFInvoiceBase._reportItems[CurrentRecord].CashAccount.Value)
                    {
                        dtLogo.AddCell(new Phrase("EXAMPLE WASTE SERVICES LTD\rHead Office, Example Business Park\rSample Road, London AB1 2CD\rTel: 000 0000 0001 Fax: 000 0000 0002\rwww.example-waste.example\rVAT No. 000000000", uh));
                    }
                    else
                    {
                        dtLogo.AddCell(new Phrase("EXAMPLE WASTE SERVICES LTD\rHead Office, Example Business Park\rSample Road, London AB1 2CD\rTel: 000 0000 0003 Fax: 000 0000 0002\rEmail Accounts: accounts@example-waste.example\rwww.example-waste.example\rVAT No. 000000000", uh));
                    }

                    dt.AddCell(dtLogo);
                }
                else
                {
                    dt.AddCell(" ");
                }
            }

            dt.AddCell(" ");

            // In Email format four carriage returns push the title down beside the logo block;
            // Print format adds no offset.
            dt.AddCell(new Phrase((PDFBase.PageFormatType == FormatType.Print ? "" : "\r\r\r\r") + gg.ToUpper(), FontFactory.GetFont("Helvetica", 13, Font.BOLD, BaseColor.BLACK)));
            dt.AddCell(" ");


            this.PDFDocument.Add(dt);

            // Credit notes get a reference line drawn straight onto the page at (400, 720), 122
            // points below the top of an A4 page (842 points high). It is not part of the flow, so
            // it does not move the content that follows.
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {

                PdfContentByte cb = pdfWrite.DirectContent;

                cb.BeginText();
                cb.SetTextMatrix(400, 720);

                // A Helvetica base font with CP1252 encoding, not embedded, is created for each
                // credit note header.
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED), 11);
                cb.ShowText(string.Format("\nReference Invoice {0}", PDFInvoiceBase._reportItems[CurrentRecord].CreditingDocumentId));

                cb.EndText();
            }

            if (PDFBase.PageFormatType == FormatType.Print)
            {
                // Print format adds three blank lines here, below the title row, before the
                // address block.
                this.PDFDocument.Add(new Phrase((PDFBase.PageFormatType == FormatType.Print ? "\n\n\n" : "\n"), FontFactory.GetFont("Helvetica", 11, Font.NORMAL, BaseColor.BLACK)));
            }

            //Main table start
            GenerateMainTable();

            // Address, Delivery Address
                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
            // Invoice address as seven lines, each opened by a carriage return. Empty parts still
            // produce a line, so the postcode keeps its position. MinimumHeight 72 keeps the block
            // the same height for short addresses. GenerateMainTable must already have run,
            // because cellLeft is created there.
            PdfPTable dtLeft = PDFBase.CreateTable(new float[] { 100 }, 0, 0, "none");
            dtLeft.DefaultCell.MinimumHeight = 72;
            dtLeft.AddCell(new Phrase(string.Format("\r{0}\r{1}\r{2}\r{3}\r{4}\r{5}\r{6}",
               PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Name,
               PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address1,
               PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address2,
               PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address3,
               PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address4,
               PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Address5,
               PDFInvoiceBase._reportItems[CurrentRecord].InvoiceAddress.Postcode), ug));
            cellLeft.AddElement(dtLeft);


            
            // Invoice date, Account No

            cellRight.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 3, Font.NORMAL, BaseColor.BLACK)));
            
            // Two columns, 70/30, for labels and values. The rows are two blank rows, the invoice
            // date, a blank row, a 3-point spacer row and the account number. Print format
            // replaces the labels with blanks but keeps the values.
            PdfPTable dtRight = PDFBase.CreateTable(new float[] { 70, 30 }, 0, 0, "none");
            dtRight.DefaultCell.PaddingBottom = 10;
            dtRight.AddCell(new Phrase(" ", ug));
            dtRight.AddCell(new Phrase(" ", ug));
            dtRight.AddCell(new Phrase(" ", ug));
            dtRight.AddCell(new Phrase(" ", ug));
            dtRight.AddCell(new Phrase((PDFBase.PageFormatType == FormatType.Print ? " " : "INVOICE DATE"), ug));
            // ToShortDateString uses the current thread culture, so the date format follows the
            // server's culture settings.
            dtRight.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceDate.ToShortDateString(), uh));
            dtRight.AddCell(new Phrase(" ", ug));
            dtRight.AddCell(new Phrase(" ", ug));

            dtRight.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 3, Font.NORMAL, BaseColor.BLACK)));
            dtRight.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 3, Font.NORMAL, BaseColor.BLACK)));

            dtRight.AddCell(new Phrase((PDFBase.PageFormatType == FormatType.Print ? " " : "ACCOUNT No"), ug));
            dtRight.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].AccountNo, uh));

            cellRight.AddElement(dtRight);

            // The five cells match dtMain's widths 10/500/20/500/10: gutter, address, spacer, date
            // and account, gutter.
            dtMain.AddCell(" ");
            dtMain.AddCell(cellLeft);
            dtMain.AddCell(" ");
            dtMain.AddCell(cellRight);
            dtMain.AddCell(" ");
            
            this.PDFDocument.Add(dtMain);
            // Main table end

            StringBuilder siteAddress = new StringBuilder();
            // The site address is built as one indented line after a "Site Address:" label.
            siteAddress.Append("        " + "Site Address:" + "\n        ");

            // When the first product's EventTypeId is 6, the site is a fixed transfer station
            // chosen by the first product's OutletCode. A code other than the two handled ones
            // leaves only the label.
            if (PDFInvoiceBase._reportItems[CurrentRecord].Products[0].EventTypeId == 6)
            {
                if (PDFInvoiceBase._reportItems[CurrentRecord].Products.Count > 0)
                {
                    if (PDFInvoiceBase._reportItems[CurrentRecord].Products[0].OutletCode == "CWI")
                        siteAddress.Append("North Transfer Station, Sample Road London AB1 2CD ");
                    else if (PDFInvoiceBase._reportItems[CurrentRecord].Products[0].OutletCode == "WWI")
                        siteAddress.Append("West Transfer Station, Example Way, Sampletown AB9 9ZZ ");
                }
            }
            else
            {
                // Otherwise the delivery address parts are joined, skipping empty ones. Example:
                // Code "D1", Name "Yard", Address1 "1 Road", Postcode "AB1" gives "D1, Yard, 1
                // Road, AB1". Address3 and later lines are not included.
                if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].DeliveryAddress.Code))
                {
                    siteAddress.Append(PDFInvoiceBase._reportItems[CurrentRecord].DeliveryAddress.Code + ", ");
                }

                if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].DeliveryAddress.Name))
                {
                    siteAddress.Append(PDFInvoiceBase._reportItems[CurrentRecord].DeliveryAddress.Name);
                }

                if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].DeliveryAddress.Address1))
                {
                    siteAddress.Append(", " + PDFInvoiceBase._reportItems[CurrentRecord].DeliveryAddress.Address1);
                }

                if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].DeliveryAddress.Address2))
                {
                    siteAddress.Append(", " + PDFInvoiceBase._reportItems[CurrentRecord].DeliveryAddress.Address2);
                }

                if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].DeliveryAddress.Postcode))
                {
                    siteAddress.Append(", " + PDFInvoiceBase._reportItems[CurrentRecord].DeliveryAddress.Postcode);
                }
            }

            this.PDFDocument.Add(new Phrase("\n" + siteAddress.ToString(), ug));
            // A 2-point spacer keeps a small gap between the site line and the message boxes.
            this.PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));
        }

        /// <summary>
        /// Writes the boxes between the header and the product table. Contract, non-credit invoices
        /// get a bordered services box with the customer, the period and the optional header
        /// message. Other invoices get only the header message, boxed, when one is set. Any record
        /// can also get an invoice run message box. These are the blocks that GenerateReportData
        /// subtracts from its row budget.
        /// </summary>
        private void AddMessageBoxes()
        {
            if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == InvoiceType.Contract && !PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                // The three columns 5/500/5 centre the bordered middle cell with thin empty
                // gutters.
                PdfPTable dtContractServices = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5, 0, "none");
                PdfPCell dtC = new PdfPCell();
                dtC.BorderWidth = 1;
                dtC.Padding = 5;
                dtC.BorderColor = WebColors.GetRgbColor("lightgrey");

                //table set for Contract Service 
                PdfPTable ContractService = PDFBase.CreateTable(new float[] { 30, 70 }, 5, 0, "lightgrey");
                ContractService.AddCell(new Phrase("Charges for services to:", ug));
                ContractService.AddCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].AddressName, uh));
                ContractService.AddCell(new Phrase("For the period from:", ug));
                // Example: FromDate 1st and ToDate 31st of a month give "<first date> to <last
                // date>" in the current culture's short date format.
                ContractService.AddCell(new Phrase(string.Format("{0} to {1}", PDFInvoiceBase._reportItems[CurrentRecord].FromDate.ToShortDateString(), PDFInvoiceBase._reportItems[CurrentRecord].ToDate.ToShortDateString()), uh));

                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    // The header message spans both columns, in bold green, under the period row.
                    PdfPCell c2 = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.GREEN)));
                    c2.Colspan = 2;
                    c2.BorderWidth = 0;
                    c2.PaddingLeft = 5;
                    c2.PaddingRight = 5;
                    ContractService.AddCell(c2);
                }
                dtC.AddElement(ContractService);

                dtContractServices.AddCell("");
                dtContractServices.AddCell(dtC);
                dtContractServices.AddCell("");
                this.PDFDocument.Add(dtContractServices);
            }
            else
            {
                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPTable dtContractServices = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5, 0, "none");

                    PdfPCell c = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                    c.BorderWidth = 0;
                    c.Padding = 15;
                    // BorderWidth is assigned twice; the later value, 1, is the one used, which
                    // gives a light grey frame.
                    c.BorderWidth = 1;
                    c.BorderColor = WebColors.GetRgbColor("lightgrey");

                    dtContractServices.AddCell("");
                    dtContractServices.AddCell(c);
                    dtContractServices.AddCell("");
                    this.PDFDocument.Add(dtContractServices);
                }
            }

            // Invoice run message
            if (!string.IsNullOrEmpty(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage))
            {
                PdfPTable dtInvMessage = PDFBase.CreateTable(new float[] { 5, 500, 5 }, 5, 0, "none");
                PdfPCell c = new PdfPCell(new Phrase(PDFInvoiceBase._reportItems[CurrentRecord].InvoiceRunMessage, FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));
                c.BorderWidth = 0;
                c.Padding = 5;
                c.BorderWidth = 1;
                c.BorderColor = WebColors.GetRgbColor("lightgrey");

                dtInvMessage.AddCell("");
                dtInvMessage.AddCell(c);
                dtInvMessage.AddCell("");

                this.PDFDocument.Add(dtInvMessage);
            }

            // A spacer line separates the boxes from the product table.
            this.PDFDocument.Add(new Phrase(" ", ug));
        }

        /// <summary>
        /// Renders the products from index from, inclusive, to index to, exclusive, of the current
        /// record as one table. The loops stop when from equals to, so callers must pass from &lt;=
        /// to; GenerateReportData always does. Credit notes use one fixed 5-column layout whatever
        /// their invoice type; other records use a layout chosen by InvType. Example: (5, 10)
        /// renders products 5 to 9.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            PdfPTable dt = null;

            // Credit note
            if (PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                // Credit layout: Date, Id, Product, Price Per Lift and Net, at 98% of the page
                // width.
                dt = PDFBase.CreateTable(new float[] { 10f, 10f, 60f, 10f, 10f }, 2, 0, "none");
                dt.SplitRows = true;
                dt.KeepTogether = false;
                dt.WidthPercentage = 98;

                // Headers
                dt.SetWidths(new float[] { 10, 10, 60, 10, 10 });
                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dt.AddCell(new Phrase("Date", ug));
                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dt.AddCell(new Phrase("Id", ug));
                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                dt.AddCell(new Phrase("Product", ug));
                dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dt.AddCell(new Phrase("Price Per Lift", ug));
                dt.AddCell(new Phrase("Net", ug));

                // One AddProductArrearsCredit call per product; each adds exactly five cells, so
                // the table stays aligned.
                while (from != to)
                {
                    PDFInvoiceBase.PDFInvoiceItem.Product item = PDFInvoiceBase._reportItems[CurrentRecord].Products[from];

                    this.AddProductArrearsCredit(item.Date, item.ProductName, item.Id, item.UnitPrice, item.Net, dt);

                    from++;
                }

            }
            // Contract
            else
            {
                // The column count must match the cells that each row method adds: 8 for contract
                // advance, 5 for consolidated arrears, 8 for other arrears.
                switch (PDFInvoiceBase._reportItems[CurrentRecord].InvType)
                {
                    case InvoiceType.ContractAdvance:
                        dt = PDFBase.CreateTable(new float[] { 10, 45, 10, 10, 15, 15, 10, 10 }, 2, 0, "none");
                        break;
                    case InvoiceType.Arrears:
                        if (PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C' && PDFInvoiceBase._reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                        {
                            dt = PDFBase.CreateTable(new float[] { 60f, 15, 8, 10, 10 }, 4, 0, "none");
                        }
                        else
                        {
                            dt = PDFBase.CreateTable(new float[] { 12f, 14f, 50f, 15, 10, 15, 15, 10 }, 4, 0, "none");
                        }

                        break;
                }

                // SplitRows lets a tall row break across pages, and KeepTogether false lets the
                // table itself split.
                dt.SplitRows = true;
                dt.KeepTogether = false;
                dt.WidthPercentage = 98;

                switch (PDFInvoiceBase._reportItems[CurrentRecord].InvType)
                {
                    case InvoiceType.ContractAdvance:
                        dt.SetWidths(new float[] { 10, 45, 10, 10, 15, 15, 10, 10 });
                        // DefaultCell alignment and background persist for later AddCell calls, so
                        // each header cell sets what it needs. The white reset after a highlighted
                        // cell stops the highlight spilling into the next columns.
                        dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        dt.AddCell(new Phrase("Order No", ug));
                        dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dt.AddCell(new Phrase("Product", ug));

                        dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        dt.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
                        dt.AddCell(new Phrase("Weeks per Month", ug));

                        
                        dt.DefaultCell.BackgroundColor = BaseColor.WHITE;
                        dt.AddCell(new Phrase("Bins on site", ug));
                        
                        dt.AddCell(new Phrase("Visits Per Week/Freq*", ug));

                        dt.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
                        dt.AddCell(new Phrase("Total Collections Per Week/Freq*", ug));


                        dt.DefaultCell.BackgroundColor = BaseColor.WHITE;
                        dt.AddCell(new Phrase("Price Per Lift", ug));
                        dt.AddCell(new Phrase("Net", ug));

                        while (from != to)
                        {
                            Zalronia.Reporting.Finance.Invoice.PDFInvoiceBase.PDFInvoiceItem.Product item = PDFInvoiceBase._reportItems[CurrentRecord].Products[from];
                            // Each call adds eight cells in the header's order. A null QtyDivider
                            // prints as an empty cell.
                            AddProduct(item.OrderNo, 
                                item.ProductName, 
                                item.QtyDivider.HasValue ? item.QtyDivider.Value.ToString() : "", 
                                item.BinsOnSite, 
                                item.CollectionsPerFreq, 
                                item.Qty, 
                                item.UnitPrice, 
                                item.Net, 
                                dt);

                            from++;
                        }
                        break;
                    case InvoiceType.Arrears:
                        if (PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C' && PDFInvoiceBase._reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                        {
                            // Consolidated arrears: Product, Unit, Qty, PPU, Net.
                            dt.SetWidths(new float[] { 60, 15, 8, 10, 10 });
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dt.AddCell(new Phrase("Product", uh));
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            dt.AddCell(new Phrase("Unit", uh));
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            dt.AddCell(new Phrase("Qty", uh));
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dt.AddCell(new Phrase("PPU", uh));
                            dt.AddCell(new Phrase("Net", uh));
                        }
                        else
                        {
                            // Regular arrears header: seven cells, the last spanning two columns,
                            // fill the eight columns. The third header cell is blank and sits
                            // above the product names.
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            dt.AddCell(new Phrase("Ticket", uh));
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            dt.AddCell(new Phrase("Date", uh));
                            
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dt.AddCell(new Phrase(" ", uh));
                            dt.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            dt.AddCell(new Phrase("Measure", uh));
                            
                            dt.AddCell(new Phrase("Unit", uh));
                            dt.AddCell(new Phrase("Rate", uh));
                            // Colspan is set back to 1 straight away; otherwise every later cell
                            // would span two columns and break the row layout.
                            dt.DefaultCell.Colspan = 2;
                            dt.AddCell(new Phrase("Charge", uh));
                            dt.DefaultCell.Colspan = 1;
                        }

                        while (from != to)
                        {
                            PDFInvoiceBase.PDFInvoiceItem.Product item = PDFInvoiceBase._reportItems[CurrentRecord].Products[from];
                            string product = item.ProductName;
                            // Items with EventItemTypeId 1 are labelled as surcharges. Example:
                            // "Skip Hire" becomes "Surcharge Skip Hire".
                            if (item.EventItemTypeId == 1)
                            {
                                product = "Surcharge " + product;
                            }
                            // Qty is passed as text so AddProductArrears can trim trailing zero
                            // decimals before printing it.
                            this.AddProductArrears(item.Date, item.Vehicle, product, item.TicketNo, item.Qty.ToString(), item.Unit, item.UnitPrice, item.Net, item.VatCode, item.WasteType, item.OrderNo, item.ItemNotes, item.PermitArea, dt);

                            from++;
                        }
                        break;
                }
            }

            this.PDFDocument.Add(dt);

            // The footnote explains the "Freq*" headers and is one of the blocks counted in the
            // contract row budget.
            if (PDFInvoiceBase._reportItems[CurrentRecord].InvType == InvoiceType.Contract && !PDFInvoiceBase._reportItems[CurrentRecord].CreditNote)
            {
                this.PDFDocument.Add(new Phrase("    Freq is determined by the contract cycle, i.e. weekly or fortnightly.", uh));
            }
            
        }

        
        
        /// <summary>
        /// Ticket pages are only produced when the record carries ticket details; a null list adds
        /// nothing.
        /// </summary>
        private void AddTickets()
        {
            if (PDFInvoiceBase._reportItems[CurrentRecord].TicketDetails != null)
                GenerateTickets(PDFInvoiceBase._reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// Renders one ticket per transaction, chosen by EventTypeId: 3 skip, 4 material, 1 single
        /// charge, 6 tonnage (only for external suppliers). Other ids get no ticket page, but their
        /// associated images are still added. The skip, material and single-charge generators end
        /// with their own page break; the tonnage ticket gets one here.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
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
                        GenerateTonnageTicket(data[i].TicketNo, data[i].WeighbridgeTicket);
                        this.PDFDocument.NewPage();
                    }
                }

                // Associated images go into a one-column table, one image per row, each scaled to
                // fit 500 by 600 points, followed by a page break.
                if (data[i].AssociatedImages != null && data[i].AssociatedImages.Count > 0)
                {
                    PdfPTable imageTable = PDFBase.CreateTable(new float[] { 90 }, 2, 0, "none");
                    imageTable.DefaultCell.BorderWidth = 0;
                    imageTable.DefaultCell.BorderColor = BaseColor.WHITE;

                    foreach (Image img in data[i].AssociatedImages)
                    {
                        Image image = img;

                        // The image is copied to a Bitmap and cloned to 32-bit ARGB before
                        // iTextSharp converts it using the GIF format. Both bitmaps are disposed
                        // once the iText image has been created from them.
                        Bitmap bmp = new Bitmap(image);
                        Bitmap bmp2 = bmp.Clone(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);
                        iTextSharp.text.Image im = iTextSharp.text.Image.GetInstance(bmp2, ImageFormat.Gif);
                        PdfPCell cell = new PdfPCell();
                        im.ScaleToFit(500, 600);

                        cell.AddElement(im);
                        cell.BorderWidth = 0;
                        cell.BorderColor = BaseColor.WHITE;
                        imageTable.AddCell(cell);
                        bmp.Dispose();
                        bmp2.Dispose();
                    }

                    this.PDFDocument.Add(imageTable);

                    this.PDFDocument.NewPage();
                }
            }
        }

        /// <summary>
        /// Writes a weighbridge ticket: header, vehicle, driver, number and date row, account and
        /// delivery addresses, a nine-column item table and two signature cells. Any exception is
        /// caught and discarded, so a failing ticket can leave partial content while generation
        /// continues.
        /// </summary>
        private void GenerateTonnageTicket(string originalTicketNo, WeighbridgePdfTicket ticket)
        {
            try
            {
                this.AddTicketGenericHeader();

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable dtSub111 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                dtSub111.SetWidths(new float[] { 20, 20, 20, 20});

                dtSub111.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                dtSub111.AddCell(new Phrase("Driver: " + ticket.Driver, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                // When an original ticket number is given, both numbers are shown. Example:
                // "Ticket No: 555 / 1234".
                dtSub111.AddCell(new Phrase("Ticket No: " + ticket.TicketNo + (!string.IsNullOrEmpty(originalTicketNo) ? " / " + originalTicketNo.ToString() : ""), FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                dtSub111.AddCell(new Phrase("Date:" + ticket.Date, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                this.PDFDocument.Add(dtSub111);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable dtSub1M = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                dtSub1M.SetWidths(new float[] { 50, 50 });

                // header
                dtSub1M.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                dtSub1M.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                // Six lines each for the account and delivery addresses; null or empty parts leave
                // blank lines.
                dtSub1M.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountName,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                dtSub1M.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.DeliveryAddressName,
                    ticket.DeliveryAddressLine1,
                    ticket.DeliveryAddressLine2,
                    ticket.DeliveryAddressLine3,
                    ticket.DeliveryAddressLine4,
                    ticket.DeliveryAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                this.PDFDocument.Add(dtSub1M);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                // Nine equal columns; each item adds exactly nine cells, matching the header row.
                PdfPTable dtSub11 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 }, 4, 0, "none");
                dtSub11.SetWidths(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 });
                Font ch1 = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
                dtSub11.AddCell(new Paragraph("Product", ch1));
                dtSub11.AddCell(new Paragraph("Unit", ch1));
                dtSub11.AddCell(new Paragraph("Container", ch1));
                dtSub11.AddCell(new Paragraph("Qty", ch1));
                dtSub11.AddCell(new Paragraph("Tare", ch1));
                dtSub11.AddCell(new Paragraph("Gross", ch1));
                dtSub11.AddCell(new Paragraph("Net", ch1));
                dtSub11.AddCell(new Paragraph("PPU", ch1));
                dtSub11.AddCell(new Paragraph("Net Total", ch1));

                Font itemFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);

                foreach (WeighbridgePdfTicketItem item in ticket.Items)
                {
                    dtSub11.AddCell(new Paragraph(item.Product, itemFont));
                    dtSub11.AddCell(new Paragraph(item.Unit, itemFont));
                    dtSub11.AddCell(new Paragraph(item.Container, itemFont));
                    dtSub11.AddCell(new Paragraph(item.Qty.ToString(), itemFont));
                    dtSub11.AddCell(new Paragraph(item.WeightTare.ToString(), itemFont));
                    dtSub11.AddCell(new Paragraph(item.WeightGross.ToString(), itemFont));
                    dtSub11.AddCell(new Paragraph(item.WeightNett.ToString(), itemFont));
                    dtSub11.AddCell(new Paragraph(item.PPU, itemFont));
                    dtSub11.AddCell(new Paragraph(item.Net, itemFont));
                }

                this.PDFDocument.Add(dtSub11);

                #region "SIGNATURES"
                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable signaturesTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                signaturesTable.SetWidths(new float[] { 50, 50 });
                signaturesTable.AddCell(new Phrase("Operator Signature: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                signaturesTable.AddCell(new Phrase("Driver Signature: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                // FixedHeight is set after the two label cells, so it only affects the signature
                // cells added next, which are each 100 points high.
                signaturesTable.DefaultCell.FixedHeight = 100;

                // A missing signature still adds an empty cell, so the two-column row stays
                // complete.
                if (ticket.OperatorSignature != null)
                {
                    Image image = ticket.OperatorSignature;

                    Bitmap bmp = new Bitmap(image);
                    Bitmap bmp2 = bmp.Clone(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);
                    iTextSharp.text.Image wz = iTextSharp.text.Image.GetInstance(bmp2, ImageFormat.Gif);
                    signaturesTable.AddCell(wz);

                    bmp.Dispose();
                    bmp2.Dispose();
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {

                    Image image = ticket.DriverSignature;

                    Bitmap bmp = new Bitmap(image);
                    Bitmap bmp2 = bmp.Clone(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);
                    iTextSharp.text.Image wz = iTextSharp.text.Image.GetInstance(bmp2, ImageFormat.Gif);
                    signaturesTable.AddCell(wz);

                    bmp.Dispose();
                    bmp2.Dispose();
                }
                else
                {
                    signaturesTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                this.PDFDocument.Add(signaturesTable);

                #endregion
            }
            catch(Exception ee)
            {
                string m = ee.Message;
            }
        }

        /// <summary>
        /// Writes a ticket for a single charge. The first item whose trimmed ActivityType is "K"
        /// supplies the product code, description and unit; with no such item these stay empty
        /// strings. An exception ends the ticket with a page break, and generation carries on.
        /// </summary>
        private void GenerateSingleChargeTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                this.AddTicketGenericHeader();

                string product = "";
                string productCode = "";
                string uom = "";
                TransactionSkipReportHelper.TransactionItemOut chargeItem = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (chargeItem != null)
                {
                    productCode = chargeItem.Product;
                    product = chargeItem.ProductDescription;
                    uom = chargeItem.UnitofSaleDescription;
                }

                PdfPTable firstRow = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                firstRow.SetWidths(new float[] { 20, 20, 20, 20 });

                // The unit of sale description is shown under the label "Type".
                firstRow.AddCell(new Phrase("Type: " + uom, uh));

                firstRow.AddCell(new Phrase("Order No: " + ticket.OrderNo, uh));

                firstRow.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, uh));

                firstRow.AddCell(new Phrase("", uh));

                this.PDFDocument.Add(firstRow);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                Font columnFont = ug;

                PdfPTable dtSub2 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                dtSub2.SetWidths(new float[] { 20, 20, 20, 20});

                dtSub2.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), columnFont));

                dtSub2.AddCell(new Phrase("Date: " + ticket.Date, columnFont));

                // Example: code "SK8" and description "8yd Skip" print as "Product: (SK8) 8yd
                // Skip".
                dtSub2.AddCell(new Phrase("Product: (" + productCode + ") " + product, columnFont));

                dtSub2.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, columnFont));

                this.PDFDocument.Add(dtSub2);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable dtSub1M = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                dtSub1M.SetWidths(new float[] { 50, 50 });

                // Address header
                dtSub1M.AddCell(new Phrase("Account Address:", uh));
                dtSub1M.AddCell(new Phrase("Delivery Address:", uh));

                // address details.
                dtSub1M.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode), ug));

                // The delivery address has seven lines, with the address number first, while the
                // account address above has six.
                dtSub1M.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", 
                    ticket.AddressNo,
                    ticket.AddressName,
                    ticket.AddressLine1,
                    ticket.AddressLine2,
                    ticket.AddressLine3,
                    ticket.AddressLine4,
                    ticket.AddressPostcode), ug));

                this.PDFDocument.Add(dtSub1M);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                // The notes row only appears for the permit product codes "PERMIT" and "PE", and
                // the comparison is case-sensitive.
                if (productCode == "PERMIT" || productCode == "PE")
                {
                    PdfPTable notes = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                    notes.AddCell(new Paragraph("Notes: " + ticket.Notes, columnFont));

                    this.PDFDocument.Add(notes);
                }

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable dtSub11 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                dtSub11.SetWidths(new float[] { 50, 50 });
                dtSub11.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, uh));
                dtSub11.AddCell(new Phrase("Driver: " + ticket.Driver, uh));

                // Signatures here go straight to GetInstance with the GIF format, without the
                // 32-bit clone used by the other tickets.
                if (ticket.FromOtherSignature != null)
                {
                    dtSub11.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Gif));
                }
                else
                {
                    dtSub11.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    dtSub11.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Gif));
                }
                else
                {
                    dtSub11.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                this.PDFDocument.Add(dtSub11);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable dtSub3 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                dtSub3.SetWidths(new float[] { 50, 50 });

                dtSub3.AddCell(new Phrase("Photo 1: ", uh));

                dtSub3.AddCell(new Phrase("Photo 2: ", uh));
                // A missing photo leaves an empty cell so the two-column photo row stays aligned.
                if (ticket.Photo1 != null)
                {
                    dtSub3.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    dtSub3.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    dtSub3.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    dtSub3.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                this.PDFDocument.Add(dtSub3);
                // Each single-charge ticket ends on its own page.
                this.PDFDocument.NewPage();

            }
            catch (Exception e) { string v = e.Message; this.PDFDocument.NewPage(); }
        }

        /// <summary>
        /// Writes a material ticket: header, a row with ticket number, order number, date and cash
        /// sale, addresses, optional parking and cancellation cells, vehicle and driver, a
        /// declaration, the item table, four signatures and optional photos. Unlike the other
        /// ticket methods, the catch rethrows, so a failure here stops the whole GeneratePDF call.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                this.AddTicketGenericHeader();

                Font columnFont = ug;

                PdfPTable firstRow = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                firstRow.SetWidths(new float[] { 20, 20, 20, 20 });

                firstRow.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, uh));

                firstRow.AddCell(new Phrase("Order No: " + ticket.OrderNo, uh));

                firstRow.AddCell(new Phrase("Date: " + ticket.Date, uh));

                firstRow.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), uh));

                this.PDFDocument.Add(firstRow);

                PdfPTable dtSub1M = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                dtSub1M.SetWidths(new float[] { 50, 50 });

                dtSub1M.AddCell(new Phrase("Account Address:", uh));

                dtSub1M.AddCell(new Phrase("Delivery Address:", uh));

                dtSub1M.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode), columnFont));

                dtSub1M.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", 
                    ticket.AddressNo,
                    ticket.AddressName,
                    ticket.AddressLine1,
                    ticket.AddressLine2,
                    ticket.AddressLine3,
                    ticket.AddressLine4,
                    ticket.AddressPostcode), columnFont));

                this.PDFDocument.Add(dtSub1M);

                PdfPTable firstRow2 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                firstRow2.SetWidths(new float[] { 20, 20, 20, 20 });

                // Convert.ToBoolean accepts "True" or "False" in any letter case and throws on
                // other text. The parking cells only appear when the value is true, so the inner
                // expression on the next line always prints "Yes".
                if (!string.IsNullOrEmpty(ticket.ParkingTicket) && Convert.ToBoolean(ticket.ParkingTicket))
                {
                    firstRow2.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), columnFont));

                    // The charge uses the current culture's currency format; an empty value prints
                    // as zero.
                    firstRow2.AddCell(new Phrase("Parking Ticket Charge: " + string.Format(
                        "{0:C}", string.IsNullOrEmpty(ticket.ParkingTicketValue) ? decimal.Zero : Convert.ToDecimal(ticket.ParkingTicketValue)), columnFont));
                }
                else
                {
                    firstRow2.AddCell(new Phrase(""));
                    firstRow2.AddCell(new Phrase(""));
                }

                // Cancelled tickets show the flag and reason; otherwise two empty cells fill the
                // four-column row.
                if (ticket.Cancelled)
                {
                    firstRow2.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), columnFont));

                    firstRow2.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, columnFont));
                }
                else
                {
                    firstRow2.AddCell(new Phrase(""));
                    firstRow2.AddCell(new Phrase(""));
                }

                this.PDFDocument.Add(firstRow2);

                PdfPTable dtSubV = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                dtSubV.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, columnFont));
                dtSubV.AddCell(new Paragraph("Driver: " + ticket.Driver, columnFont));
                // The tip ticket lines appear only when a tip ticket number exists and differs
                // from this ticket's own number.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    dtSubV.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, columnFont));
                    dtSubV.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, columnFont));
                }
                this.PDFDocument.Add(dtSubV);

                PdfPTable dtSubV2 = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");

                dtSubV2.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", columnFont));
                this.PDFDocument.Add(dtSubV2);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                // Six-column item table; unlike the other ticket tables it is created with a
                // visible border.
                PdfPTable dtSubH = PDFBase.CreateTable(new float[] { 15, 5, 10, 10, 10, 10 }, 4, 0.4f, "black");

                dtSubH.AddCell(new Paragraph("Product", uh));
                dtSubH.AddCell(new Paragraph("SIC", uh));
                dtSubH.AddCell(new Paragraph("EWC", uh));
                dtSubH.AddCell(new Paragraph("Unit", uh));
                dtSubH.AddCell(new Paragraph("Outlet", uh));
                dtSubH.AddCell(new Paragraph("Qty", uh));

                // Each item adds exactly six cells, in the header's column order.
                foreach (TransactionSkipReportHelper.TransactionItemOut i in ticket.TransactionItems.Select(x => x))
                {
                    dtSubH.AddCell(new Paragraph(i.Product, columnFont));
                    dtSubH.AddCell(new Paragraph(i.SicCode, columnFont));
                    dtSubH.AddCell(new Paragraph(i.EwcCode, columnFont));
                    dtSubH.AddCell(new Paragraph(i.UnitofSale, columnFont));
                    dtSubH.AddCell(new Paragraph(i.Outlet, columnFont));
                    dtSubH.AddCell(new Paragraph(Convert.ToString(i.Quantity), columnFont));
                }
                this.PDFDocument.Add(dtSubH);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable dtSub11 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                dtSub11.SetWidths(new float[] { 50, 50 });

                dtSub11.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, columnFont));

                dtSub11.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, columnFont));

                // Each "from" signature is wrapped in a one-column table with 100-point cells,
                // which sets its height in the signature grid.
                if (ticket.FromOtherSignature != null)
                {
                    System.Drawing.Image image = ticket.FromOtherSignature;

                    Bitmap bmp = new Bitmap(image);
                    Bitmap bmp2 = bmp.Clone(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);
                    iTextSharp.text.Image wz = iTextSharp.text.Image.GetInstance(bmp2, ImageFormat.Gif);

                    PdfPTable dtSubV3 = PDFBase.CreateTable(new float[] { 50 }, 4, 0, "none");
                    dtSubV3.DefaultCell.FixedHeight = 100;
                    dtSubV3.AddCell(wz);

                    dtSub11.AddCell(dtSubV3);

                    bmp.Dispose();
                    bmp2.Dispose();
                }
                else
                {
                    dtSub11.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    System.Drawing.Image image = ticket.DriverSignature;

                    Bitmap bmp = new Bitmap(image);
                    Bitmap bmp2 = bmp.Clone(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);
                    iTextSharp.text.Image wz = iTextSharp.text.Image.GetInstance(bmp2, ImageFormat.Gif);

                    PdfPTable dtSubV3 = PDFBase.CreateTable(new float[] { 50 }, 4, 0, "none");
                    dtSubV3.DefaultCell.FixedHeight = 100;
                    dtSubV3.AddCell(wz);
                    dtSub11.AddCell(dtSubV3);

                    bmp.Dispose();
                    bmp2.Dispose();

                }
                else
                {
                    dtSub11.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                dtSub11.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, columnFont));

                dtSub11.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, columnFont));

                // The "to" signatures are built with iTextSharp's colour overload and get taller
                // 130-point cells. Again, an empty cell takes the place of a missing signature.
                if (ticket.ToOtherSignature != null)
                {
                    iTextSharp.text.Image wz = iTextSharp.text.Image.GetInstance(ticket.ToOtherSignature, BaseColor.RED);
                    PdfPTable dtSubV3 = PDFBase.CreateTable(new float[] { 50 }, 4, 0, "none");
                    dtSubV3.DefaultCell.FixedHeight = 130;
                    dtSubV3.AddCell(wz);
                    dtSub11.AddCell(dtSubV3);
                }
                else
                {
                    dtSub11.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.ToEmployeeSigniture != null)
                {
                    iTextSharp.text.Image wz2 = iTextSharp.text.Image.GetInstance(ticket.ToEmployeeSigniture, BaseColor.RED);
                    PdfPTable dtSubV32 = PDFBase.CreateTable(new float[] { 50 }, 4, 0, "none");
                    dtSubV32.DefaultCell.FixedHeight = 130;
                    dtSubV32.AddCell(wz2);

                    dtSub11.AddCell(dtSubV32);
                }
                else
                {
                    dtSub11.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                this.PDFDocument.Add(dtSub11);

                // The photo section depends on AssociatedImages being non-empty, but it shows
                // Photo1 and Photo2. GenerateTickets later adds the associated images on a page of
                // their own.
                if (ticket.AssociatedImages != null && ticket.AssociatedImages.Count > 0)
                {
                    this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                    PdfPTable photosTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    photosTable.SetWidths(new float[] { 50, 50 });

                    photosTable.AddCell(new Phrase("Photo 1: ", columnFont));
                    photosTable.AddCell(new Phrase("Photo 2: ", columnFont));

                    if (ticket.Photo1 != null)
                    {
                        iTextSharp.text.Image wz2 = iTextSharp.text.Image.GetInstance(ticket.Photo1);
                        // Photo1 is scaled to exactly 30 by 30 points, while Photo2 below is
                        // scaled to 30 percent of its size, so the two can differ in size.
                        wz2.ScaleAbsolute(30, 30);


                        photosTable.AddCell(wz2);
                    }
                    else
                    {
                        photosTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (ticket.Photo2 != null)
                    {
                        iTextSharp.text.Image wz2 = iTextSharp.text.Image.GetInstance(ticket.Photo2);
                        wz2.ScalePercent(30);
                        photosTable.AddCell(wz2);
                    }
                    else
                    {
                        photosTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    this.PDFDocument.Add(photosTable);
                }

                this.PDFDocument.NewPage();
            }
            catch (Exception x) { string et = x.Message; throw x; }

        }

        /// <summary>
        /// Writes a skip ticket: type, order and ticket number, sale details, times, waste type and
        /// waiting time, parking and cancellation, codes and disposal site, a declaration,
        /// addresses, vehicle and driver, signatures, photos and a licence footer. When the
        /// attached weighbridge items have a positive net total, a tonnage ticket follows on its
        /// own page. An exception ends the ticket with a page break.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                this.AddTicketGenericHeader();

                string product = "";
                string uom = "";
                // The charge item is the first "K" activity whose product is not a permit
                // ("permit" or "pe", in any letter case), so a permit line does not supply the
                // skip's description.
                TransactionSkipReportHelper.TransactionItemOut chargeItem = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K" && x.Product.ToLower() != "permit" && x.Product.ToLower() != "pe");
                if (chargeItem != null)
                {
                    product = chargeItem.ProductDescription;
                    uom = chargeItem.UnitofSaleDescription;
                }

                PdfPTable firstRow = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                firstRow.SetWidths(new float[] { 20, 20, 20, 20 });

                firstRow.AddCell(new Phrase("Type: " + uom, uh));

                firstRow.AddCell(new Phrase("Order No: " + ticket.OrderNo, uh));

                firstRow.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, uh));

                firstRow.AddCell(new Phrase("", uh));

                this.PDFDocument.Add(firstRow);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                Font columnFont = ug;

                PdfPTable dtSub2 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                dtSub2.SetWidths(new float[] { 20, 20, 20, 20 });

                dtSub2.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), columnFont));

                dtSub2.AddCell(new Phrase("Date: " + ticket.Date, columnFont));

                dtSub2.AddCell(new Phrase("Product: " + product, columnFont));

                dtSub2.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, columnFont));

                this.PDFDocument.Add(dtSub2);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable dtSub1 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                dtSub1.SetWidths(new float[] { 20, 20, 20, 20 });

                // The four times are printed as they are, in a single row.
                dtSub1.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, columnFont));

                dtSub1.AddCell(new Phrase("Time Start: " + ticket.TimeStart, columnFont));

                dtSub1.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, columnFont));

                dtSub1.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, columnFont));

                this.PDFDocument.Add(dtSub1);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                // A waiting-time charge is found by exact product text after trimming. If present,
                // its PaymentTotal is printed with two decimals, so 12.5 prints as "12.50".
                TransactionSkipReportHelper.TransactionItemOut waitingTime = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");

                PdfPTable firstRow1 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                firstRow1.SetWidths(new float[] { 20, 20, 20, 20 });

                firstRow1.AddCell(new Phrase("Waste Type Code/Confirmed:", columnFont));

                firstRow1.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, columnFont));

                if (waitingTime != null)
                {
                    firstRow1.AddCell(new Phrase("Waiting Time: Yes", columnFont));
                    firstRow1.AddCell(new Phrase("Waiting Time Charge: " + (waitingTime == null ? decimal.Zero : Convert.ToDecimal(waitingTime.PaymentTotal)).ToString("0.00"), columnFont));
                }
                else
                {
                    firstRow1.AddCell(new Phrase("", columnFont));
                    firstRow1.AddCell(new Phrase("", columnFont));
                }

                this.PDFDocument.Add(firstRow1);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable firstRow2 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                firstRow2.SetWidths(new float[] { 20, 20, 20, 20 });

                // Unlike the material ticket, parking and cancellation are always shown here, with
                // "No" for an empty or false value.
                firstRow2.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), columnFont));

                firstRow2.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? decimal.Zero : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), columnFont));

                firstRow2.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), columnFont));

                firstRow2.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, columnFont));

                this.PDFDocument.Add(firstRow2);

                PdfPTable firstRow3 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                firstRow3.SetWidths(new float[] { 20, 20, 20, 20 });

                firstRow3.AddCell(new Phrase("SIC Code: " + ticket.SicCode, columnFont));

                // The EWC code comes from the first transaction item when there is one, and from
                // the ticket itself otherwise.
                var ewcCode = "";
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewcCode = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewcCode = ticket.EwcCode;
                }

                firstRow3.AddCell(new Phrase("EWC Code: " + ewcCode, columnFont));

                // The disposal site spans the last two of the four columns, completing the row.
                firstRow3.DefaultCell.Colspan = 2;
                firstRow3.AddCell(new Phrase("Disposal Site: " + ticket.TipOutletName, columnFont));

                this.PDFDocument.Add(firstRow3);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable dtSubV2 = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");

                dtSubV2.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", columnFont));
                this.PDFDocument.Add(dtSubV2);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable dtSub1M = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                dtSub1M.SetWidths(new float[] { 50, 50 });

                // Address header
                dtSub1M.AddCell(new Phrase("Account Address:", uh));
                dtSub1M.AddCell(new Phrase("Delivery Address:", uh));

                // address details.
                dtSub1M.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode), ug));

                dtSub1M.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo,
                    ticket.AddressName,
                    ticket.AddressLine1,
                    ticket.AddressLine2,
                    ticket.AddressLine3,
                    ticket.AddressLine4,
                    ticket.AddressPostcode), ug));

                this.PDFDocument.Add(dtSub1M);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable dtSubV3 = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                dtSubV3.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, columnFont));
                dtSubV3.AddCell(new Paragraph("Driver: " + ticket.Driver, columnFont));
                this.PDFDocument.Add(dtSubV3);

                this.PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                PdfPTable dtSub11 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                dtSub11.SetWidths(new float[] { 50, 50 });
                dtSub11.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, uh));
                dtSub11.AddCell(new Phrase("Driver: " + ticket.Driver, uh));

                if (ticket.FromOtherSignature != null)
                {
                    System.Drawing.Image image = ticket.FromOtherSignature;
                    Bitmap bmp = new Bitmap(image);
                    Bitmap bmp2 = bmp.Clone(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);
                    iTextSharp.text.Image wz = iTextSharp.text.Image.GetInstance(bmp2, ImageFormat.Gif);

                    dtSub11.AddCell(wz);

                    bmp.Dispose();
                    bmp2.Dispose();
                }
                else
                {
                    dtSub11.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }


                if (ticket.DriverSignature != null)
                {
                    System.Drawing.Image image = ticket.DriverSignature;
                    Bitmap bmp = new Bitmap(image);
                    Bitmap bmp2 = bmp.Clone(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), PixelFormat.Format32bppArgb);
                    iTextSharp.text.Image wz = iTextSharp.text.Image.GetInstance(bmp2, ImageFormat.Gif);

                    dtSub11.AddCell(wz);

                    bmp.Dispose();
                    bmp2.Dispose();
                }
                else
                {
                    dtSub11.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                this.PDFDocument.Add(dtSub11);

                PdfPTable dtSub3 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                dtSub3.SetWidths(new float[] { 50, 50 });
                // Photo labels and cells are only added when at least one photo exists. With no
                // photos the table holds just the licence footer row.
                if (ticket.Photo1 != null || ticket.Photo2 != null)
                {
                    dtSub3.AddCell(new Phrase("Photo 1: ", uh));
                    dtSub3.AddCell(new Phrase("Photo 2: ", uh));
                }

                if (ticket.Photo1 != null)
                {
                    dtSub3.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else if (ticket.Photo1 != null || ticket.Photo2 != null)
                {
                    dtSub3.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    dtSub3.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else if (ticket.Photo1 != null || ticket.Photo2 != null)
                {
                    dtSub3.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                // The licence number depends on whether the tip outlet name contains one
                // particular site name, in any letter case.
                string addr = "";
                if (ticket.TipOutletName.ToLower().Contains("watford"))
                    addr = "Site Licence number: WML 00001";
                else
                    addr = "Site Licence number: WML 00002";

                // Five carriage returns push the footer text down from the photos. The cell spans
                // both columns, has no border and is centred.
                string s = "\r\r\r\r\r" + "Example Waste Services Ltd. " + addr + 
                    " VAT Registration No: 000 0000 Waste Carriers Licence: CB/XX0000XX";

                PdfPCell cell = new PdfPCell(new Phrase(s, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                cell.Colspan = 2;
                cell.Border = 0;
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                dtSub3.AddCell(cell);

                this.PDFDocument.Add(dtSub3);

                this.PDFDocument.NewPage();

                // The tonnage ticket is only added when the weighbridge items' NetValue sum is
                // above zero. Example: items of 0 and 0 add nothing, and items of 0 and 15.20 add
                // the ticket.
                if (ticket.WeighbridgeTicket != null)
                {
                    if (ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > decimal.Zero)
                    {
                        GenerateTonnageTicket(ticket.TicketNo, ticket.WeighbridgeTicket);
                        this.PDFDocument.NewPage();
                    }
                }
            }
            catch (Exception u)
            {
                string v = u.Message;
                this.PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Writes the header for ticket pages: the logo and company text, then a right-aligned
        /// block with the "WASTE TRANSFER NOTE" title and licence numbers. Print format gets no
        /// header at all.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            if (PDFBase.PageFormatType != FormatType.Print)
            {
                // Three columns, 50/5/50: logo, spacer, company text. Without a logo the first
                // cell holds only a space.
                PdfPTable dt = PDFBase.CreateTable(new float[] { 50, 5, 50 }, 4, 0, "none");
                dt.SetWidths(new float[] { 50, 5, 50 });

                PdfPTable dtLogo = null;
                
                if (hi != null)
                {
                    dtLogo = PDFBase.CreateTable(new float[] { 100 }, 0, 0, "none");
                    dtLogo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    PdfPCell c = new PdfPCell(hi);
                    c.BorderWidth = 0;
                    c.Padding = 0;
                    c.HorizontalAlignment = Element.ALIGN_LEFT;
                    c.PaddingBottom = 0;
                    dtLogo.AddCell(c);
                    dt.AddCell(dtLogo);
                }
                else
                {
                    dt.AddCell(" ");
                }

                dt.AddCell(" ");
                dt.AddCell(new Phrase("\r\rEXAMPLE WASTE SERVICES LTD\rHead Office, Example Business Park\rSample Road, London AB1 2CD\rTel: 000 0000 0001 Fax: 000 0000 0002\rwww.example-waste.example", uh));
                this.PDFDocument.Add(dt);

                PdfPTable dt2 = PDFBase.CreateTable(new float[] { 90}, 4, 0, "none");
                dt2.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dt2.AddCell(new Phrase("WASTE TRANSFER NOTE", uh));

                dt2.AddCell(new Phrase("Site License No. WML 00002\r" + 
                    "LWR Carrier No. CB/XX0001XX\r" + 
                    "VAT No. 000000000\r",
                    ug));

                this.PDFDocument.Add(dt2);
            }
        }

        /// <summary>
        /// Writes the bottom of an invoice page. The footer image and the address and totals block
        /// are drawn at fixed coordinates with WriteSelectedRows, so they sit in the same place
        /// however many rows are above them. Only a spacer phrase goes into the flow. The totals
        /// appear only when includeFooterTotals is true.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            this.PDFDocument.Add(new Phrase(" " + "\r", uh));

            if (extraSettings.FooterSubImg != null)
            {
                // WriteSelectedRows needs an absolute total width: page width minus 20, placed at
                // x = 10, leaves 10-point side margins (595 - 20 = 575 on A4). The image row's top
                // edge is placed 345 points above the bottom of the page.
                PdfPTable dtImg = PDFBase.CreateTable(new float[] { PDFDocument.PageSize.Width - 20 }, 0, 0, "none");
                dtImg.SetTotalWidth(new float[] { this.PDFDocument.PageSize.Width - 20 });
                dtImg.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dtImg.AddCell(extraSettings.FooterSubImg);
                dtImg.WriteSelectedRows(0, 1, 10, 345, cb);
            }

            // A fresh bottom table and fresh cells are needed on every call, because AddElement
            // adds to a cell and would otherwise repeat the content of earlier pages.
            GenerateMainBottomTable();

            cellLeftBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
            PdfPTable dtLeft = PDFBase.CreateTable(new float[] { 100 }, 5, 0, "none");
            dtLeft.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            dtLeft.DefaultCell.PaddingLeft = 10; 
            dtLeft.AddCell(new Phrase(""));
            cellLeftBottom.AddElement(dtLeft);

            // Only the Email format prints the payment terms text; in Print format the left footer
            // cell holds only spacing.
            if (PDFBase.PageFormatType == FormatType.Email)
            {
                cellLeftBottom.AddElement(new Phrase("\rTERMS: 30 DAYS NETT\rGoods/Materials supplied are owned by Example Waste Services Ltd. until payment is received in full. We reserve the right to recover all goods. Registered No. 0000000",
                   FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
            }

            if (includeFooterTotals)
            {
                PdfPTable dtRight = PDFBase.CreateTable(new float[] { 60, 40 }, 5, 0, "none");
                dtRight.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                dtRight.AddCell(new Phrase("Net", FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                dtRight.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The currency format uses the current culture, for example £1,234.50 under an
                // en-GB culture.
                dtRight.AddCell(new Phrase(string.Format("{0:C}", 
                    PDFInvoiceBase._reportItems[CurrentRecord].Nett), FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));

                dtRight.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // Trailing ".000" is removed from the rate text. Example: a rate that prints as
                // 20.000 becomes "VAT @ 20%", while 17.500 stays "17.500".
                string vatRate = PDFInvoiceBase._reportItems[CurrentRecord].VatRate.ToString();
                vatRate = vatRate.Replace(".000", "");

                dtRight.AddCell(new Phrase(string.Format("VAT @ {0}%", vatRate), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                dtRight.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                dtRight.AddCell(new Phrase(string.Format("{0:C}", 
                    PDFInvoiceBase._reportItems[CurrentRecord].Vat), FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));
                dtRight.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

                dtRight.AddCell(new Phrase("Invoice Total", FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                dtRight.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                dtRight.AddCell(new Phrase(string.Format("{0:C}", 
                    PDFInvoiceBase._reportItems[CurrentRecord].Total), FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));

                cellRightBottom.AddElement(dtRight);
            }
            else
            {
                cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.BOLD, BaseColor.BLACK)));
            }

            // The five cells match dtMainBottom's widths 10/650/80/500/10.
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellLeftBottom);
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellRightBottom);
            dtMainBottom.AddCell(" ");


            // A one-cell wrapper at least 120 points high, drawn with its top edge 105 points
            // above the bottom of the page at x = 10. It is the same width as the footer image
            // table.
            PdfPTable dt = PDFBase.CreateTable(new float[] {PDFDocument.PageSize.Width}, 0, 0, "none");
            dt.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 20 });
            dt.DefaultCell.MinimumHeight = Convert.ToInt32(0 + 120);
            dt.AddCell(dtMainBottom);
            dt.WriteSelectedRows(0, 1, 10, 105, cb);
        }

        /// <summary>
        /// Adds one contract-advance row of eight cells in the header's order and repeats the
        /// header's highlight pattern on the third and sixth cells. The background is left white at
        /// the end, so the next row starts unhighlighted.
        /// </summary>
        private void AddProduct(string orderNo, 
            string product,
            string baseDivider,
            string binsonsite, 
            string visits, 
            decimal collectionPerMonth, 
            decimal unitprice, 
            decimal price, 
            PdfPTable table)
        {
            Font rowFont = uh;

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(orderNo, rowFont));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(product, rowFont));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase(baseDivider, rowFont));

            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.AddCell(new Phrase(binsonsite, rowFont));
            table.AddCell(new Phrase(visits, rowFont));

            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            // Whole numbers print without decimals: 4.00 prints as "4", while 4.50 keeps its
            // original "4.50".
            table.AddCell(new Phrase(collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth).ToString() : collectionPerMonth.ToString(), rowFont));

            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // Price and net use the current culture's currency format.
            table.AddCell(new Phrase(string.Format("{0:C}", unitprice), rowFont));
            table.AddCell(new Phrase(string.Format("{0:C}", price), rowFont));

        }

        /// <summary>
        /// Adds one arrears row to a table built by AddDataRows. Consolidated records get five
        /// cells. Other records get seven cells, the last spanning two, then a full-width notes
        /// row, so each product takes two table rows.
        /// </summary>
        private void AddProductArrears(DateTime date,
            string vehicle,
            string product,
            string id,
            string qty,
            string unit,
            decimal price,
            decimal nett,
            string vatCode,
            string wasteType,
            string orderNo,
            string itemNotes,
            string permitArea,
            PdfPTable table)
        {
            Font columnFont = ug;

            if (PDFInvoiceBase._reportItems[CurrentRecord].ItemGroupType == 'C' && PDFInvoiceBase._reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
            {
                #region "Consolidated ARREARS"
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(product, columnFont));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(unit, columnFont));

                // The quantity is centred under the "Qty" header.
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // ".000" is checked first so that "2.000" becomes "2" rather than "20".
                if (qty.Contains(".000"))
                {
                    qty = qty.Replace(".000", "");
                }
                else if (qty.EndsWith(".00"))
                {
                    qty = qty.Replace(".00", "");
                }
                table.AddCell(new Phrase(qty, columnFont));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:C}", price), columnFont));
                table.AddCell(new Phrase(string.Format("{0:C}", nett), columnFont));

                #endregion
            }
            else
            {
                #region "ARREARS"
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(id, columnFont));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(date.ToShortDateString(), columnFont));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(product, columnFont));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                // The same trimming as above. Example: "3.00" becomes "3", while "2.50" stays as
                // it is.
                if (qty.Contains(".000"))
                {
                    qty = qty.Replace(".000", "");
                }
                else if (qty.EndsWith(".00"))
                {
                    qty = qty.Replace(".00", "");
                }
                
                table.AddCell(new Phrase(qty, columnFont));
                table.AddCell(new Phrase(unit, columnFont));
                table.AddCell(new Phrase(string.Format("{0:C}", price), columnFont));

                // Net spans the last two of the eight columns and Colspan is set back to 1 at
                // once, so the notes cell below is not affected.
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Phrase(string.Format("{0:C}", nett), columnFont));
                table.DefaultCell.Colspan = 1;
                
                // Permit products ("permit extension", "pe" or "permit", in any letter case) show
                // their permit area in the notes; other products show no notes text.
                bool showNotes = false;
                if (product != null)
                    showNotes = product.ToLower() == "permit extension" || product.ToLower() == "pe" || product.ToLower() == "permit";

                if (showNotes)
                {
                    itemNotes = permitArea;
                }
                // Example: waste type "Mixed" and order "O1" for a non-permit product give "Waste
                // Type: Mixed, Order No: O1"; with an empty waste type only "Order No: O1" is
                // shown.
                PdfPCell productNotes = new PdfPCell(new Phrase(
                    (!string.IsNullOrEmpty(wasteType) ? "Waste Type: " + wasteType + ", " : "") + "Order No: " + orderNo + (showNotes ? ", " + itemNotes : ""), columnFont));
                // Spanning all eight columns puts the notes on their own indented, borderless line
                // under the product row.
                productNotes.Colspan = 8;
                productNotes.PaddingLeft = 20;
                productNotes.BorderWidth = 0;
                table.AddCell(productNotes);

                #endregion
            }
        }

        /// <summary>
        /// Adds one credit-note row of five cells: date, id, product, price and net, matching the
        /// credit header in AddDataRows.
        /// </summary>
        private void AddProductArrearsCredit(DateTime date,
            string product,
            string id,
            decimal price,
            decimal nett,
            PdfPTable table)
        {
            Font columnFont = uh;

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(date.ToShortDateString(), columnFont));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(id, columnFont));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(product, columnFont));


            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(string.Format("{0:C}", price), columnFont));
            table.AddCell(new Phrase(string.Format("{0:C}", nett), columnFont));

        }

        /// <summary>
        /// Creates a new address table and both cells for each header. AddHeader must call this
        /// before adding anything to cellLeft or cellRight. The 14-point padding on cellLeft insets
        /// the address; cellRight has no padding.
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
            cellLeft.Padding = 14;

            cellRight = new PdfPCell();
            cellRight.BorderWidth = 0;
            cellRight.Padding = 0;
        }

        /// <summary>
        /// Creates a new footer table and cells for each AddFooter call. The left column (650) is
        /// wider than the right (500), which gives the terms text more room than the totals.
        /// </summary>
        private void GenerateMainBottomTable()
        {
            dtMainBottom = new PdfPTable(new float[] { 10, 650, 80, 500, 10 });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new float[] { 10, 650, 80, 500, 10 });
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
        /// Page event handler attached by both constructors. Its start-page and end-page hooks are
        /// empty, so they draw nothing.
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
            /// Draws one line of text with its baseline starting at the given point, in Helvetica
            /// with CP1252 encoding and no font embedding, on the writer's direct content.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte dc = writer.DirectContent;
                dc.BeginText();
                dc.SetTextMatrix(left, top);
                dc.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                dc.ShowText(text);
                dc.EndText();
            }
        }
    }
}
