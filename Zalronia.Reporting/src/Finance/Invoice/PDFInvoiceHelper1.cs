/*
 * Lays out invoices and credit notes as an A4 PDF with iTextSharp, written into a MemoryStream,
 * and can append the transaction tickets behind each invoice. GeneratePDF stores its arguments in
 * fields, opens the document and hands over to GenerateReportData. That method walks the items
 * with the thread-static CurrentRecord as the cursor that every Add and Generate method uses to
 * index _reportItems. For each item it adds the header and message boxes, then splits the product
 * rows into page-sized chunks, each followed by a footer drawn at fixed page positions; it then
 * starts a new page and, when PDFBase.AttachTickets is set, renders the item's tickets. A
 * constructor must run first to create the document, writer and stream. Sender, the header and
 * footer images and the temporarily overridden extraSettings values are state shared between these
 * methods.
 */
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenbeNia;
using FenbeNia.Transactions;
using static FenbeNia.WeighbridgeHelper;
using System.Drawing.Imaging;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Each instance owns one Document, one PdfWriter and one MemoryStream. The constructor creates
    /// them and GeneratePDF opens, fills and closes that document.
    /// </summary>
    public class PDFInvoiceHelper1 : PDFInvoiceBase
    {
        /// <summary>
        /// Five-column layout table for the block under the logo header. GenerateMainTable replaces
        /// it, along with cellLeft and cellRight, on every AddHeader call, so nothing carries over
        /// from the previous page.
        /// </summary>
        PdfPTable dtMain;
        /// <summary>
        /// The left cell holds the invoice address box and the right cell the invoice number, date,
        /// order and account rows. AddHeader fills both and places them into dtMain as its second
        /// and fourth cells.
        /// </summary>
        PdfPCell cellLeft, cellRight;

        /// <summary>
        /// Bottom counterpart of dtMain. GenerateMainBottomTable rebuilds it inside each AddFooter
        /// call, and it is drawn at an absolute position rather than added to the page flow.
        /// </summary>
        PdfPTable dtMainBottom;
        /// <summary>
        /// The left bottom cell carries the delivery address. The right one carries the Nett, VAT
        /// and total box on the final chunk of an invoice, or a small spacer on earlier chunks.
        /// </summary>
        PdfPCell cellLeftBottom, cellRightBottom;

        /// <summary>
        /// Static so the nested page-event class can read it without a reference to this instance.
        /// It is kept per thread, so GeneratePDF overwrites it only for the thread that calls it.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Settings passed to GeneratePDF and read by AddHeader, AddMessageBoxes and AddFooter.
        /// GenerateReportData changes AddressPosition and ContractServicesHeaderMessage for
        /// consolidated arrears items and puts the captured values back at the end of each item.
        /// </summary>
        private ExtraSettings extraSettings;

        /// <summary>
        /// Index of the item in _reportItems being rendered. GenerateReportData resets it to 0 and
        /// advances it after each item. Every layout and ticket method reads
        /// _reportItems[CurrentRecord] instead of taking the item as a parameter, so the value must
        /// stay fixed while an item is being drawn.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord = 0;
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream. AddFooter draws on its
        /// DirectContent at absolute coordinates.
        /// </summary>
        public PdfWriter pdfWrite;
        /// <summary>
        /// Static but not thread-static, so one value is shared by every instance and every thread.
        /// </summary>
        public static bool ShowHeader = true;
        /// <summary>
        /// Read by the page event in OnEndPage. Like ShowHeader, it is one value for the whole
        /// process rather than per helper.
        /// </summary>
        public static bool ShowFooter = true;

        /// <summary>
        /// Header image, loaded from Sender.ImgHeaderUrl at the start of GenerateReportData. Null
        /// means no logo. AddHeader and AddTicketGenericHeader both place this same object.
        /// </summary>
        Image hi;
        /// <summary>
        /// Footer image from Sender.ImgFooterUrl. When it is null, AddFooter draws the totals block
        /// lower on the page and draws no footer image strip.
        /// </summary>
        Image fi;

        /// <summary>
        /// Hex colour that WebColors.GetRgbColor parses each time it is used. It shades the Weeks
        /// per Month and Total Collections columns of contract advance tables, in both the header
        /// row and the data rows.
        /// </summary>
        string _advanceHighlightColor = "#E2E2E2";


        /// <summary>
        /// Ticket fonts are sized relative to PDFBase.TableContentFontSize. With a value of 9, for
        /// example, the normal and bold fonts are 8 point and the larger one is 10 point.
        /// </summary>
        Font TableDataFont = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize - 1, BaseColor.BLACK);
        Font TableDataFontBold = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize - 1, Font.BOLD, BaseColor.BLACK);
        Font TableDataFontLarger = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 1, BaseColor.BLACK);

        /// <summary>
        /// Page event handler attached in both constructors, so iText calls it for the pages of the
        /// document. It has no reference to the helper instance and reads the static Sender and
        /// ShowFooter fields instead. That is why Sender must already be set on the generating
        /// thread before the first page ends.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }

            /// <summary>
            /// Runs as each page is completed. It reads Sender, which GeneratePDF assigns on this
            /// thread before the document is opened.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
            {
                if (Sender.ImgFooterUrl != null)
                {
                    if (ShowFooter)
                    {
                    }
                }
                else
                {
                }
            }

            /// <summary>
            /// Writes one line of text at absolute page coordinates (left, top), measured in points
            /// from the bottom-left corner, on the direct content layer above the page flow.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                // BeginText and EndText must pair around the text operators. SetTextMatrix places
                // the start of the baseline for ShowText.
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                // Helvetica in the Cp1252 encoding, not embedded, created anew on each call.
                cb.SetFontAndSize(BaseFont.CreateFont("Helvetica", "Cp1252", false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }


        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="paddingLeft">Page left padding</param>
        /// <param name="paddingTop">Page top padding</param>
        /// <param name="paddingRight">Page right padding</param>
        /// <param name="paddingBottom">Page bottom padding</param>
        public PDFInvoiceHelper1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // A4 page. The Document constructor takes margins in left, right, top, bottom order,
            // so the arguments are reordered from this constructor's left, top, right, bottom
            // order.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            //Memory stream to create PDF into
            DocumentMemoryStream = new System.IO.MemoryStream();

            // Binds the writer to the document and the memory stream. Content only reaches the
            // stream once the document is opened and written.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, this.DocumentMemoryStream);
            // Attached here, before GeneratePDF opens the document, so the handler is in place for
            // every page.
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="paddingLeft">Page left padding</param>
        /// <param name="paddingTop">Page top padding</param>
        /// <param name="paddingRight">Page right padding</param>
        /// <param name="paddingBottom">Page bottom padding</param>
        public PDFInvoiceHelper1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Works like the first constructor but also sets the writer's CloseStream from the
            // last argument. False leaves DocumentMemoryStream open after the document is closed,
            // so it can be rewound and read, or have other files appended. True lets closing the
            // document close the stream too.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            //Memory stream to create PDF into
            DocumentMemoryStream = new System.IO.MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();

            //Leave Document Open to append other files on
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Generate invoice report PDF
        /// </summary>
        /// <returns>MemoryStream containing PDF document</returns>
        public System.IO.MemoryStream GeneratePDF(
            string reportTitle,
            List<PDFInvoiceItem> reportItems,
            CompanyInformation sender,
            ExtraSettings _extraSettings,
            PDFBase.FormatType format)
        {
            // The fields are set before the document is opened because the page event and every
            // layout method read them rather than parameters. Sender in particular is
            // thread-static, so it must be assigned on the thread that does the rendering.
            ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            PageFormatType = format;
            // After this the document is opened, filled and closed. Closing also closes the
            // writer, and when CloseStream is true that closes the MemoryStream, so setting
            // Position would throw. The empty catch covers that case, and the stream is returned
            // either way.
            extraSettings = _extraSettings;

            //Open Document
            PDFDocument.Open();

            //Generate 
            GenerateReportData();

            //Close Document
            PDFDocument.Close();

            //Restart DocumentStream to beginning
            try { DocumentMemoryStream.Position = 0; }catch{ }

            //Return memory stream
            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Drives the whole document: one pass of the loop per item in _reportItems, with
        /// CurrentRecord as the shared index, stopping when it equals the item count. An empty list
        /// adds no invoice content.
        /// </summary>
        private void GenerateReportData()
        {
            //Initialise images
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            // Both images are loaded once per GeneratePDF call and reused on every page and every
            // invoice.
            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);

            //Loop through each report group item to create report
            var defaultAddressPosition = this.extraSettings.AddressPosition;
            // The original values are captured before the loop so the consolidated-invoice
            // override below can be undone after each item.
            var defaultHeaderMessage = this.extraSettings.ContractServicesHeaderMessage;
            CurrentRecord = 0;
            while (CurrentRecord != _reportItems.Count)
            {

                //if this invoice is grouped by customer override header
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                {
                    // This changes the shared ExtraSettings object for this invoice only; the
                    // original values are put back before the next item.
                    this.extraSettings.AddressPosition = PDFBase.AddressPosition.Left;

                    // For consolidated arrears items, the header address moves to the left and the
                    // message names the site. AddMessageBoxes shows that message in its plain
                    // bordered box, because such items are not contract advances. For example,
                    // AddressName "North Yard" gives "Consolidated Invoice. Site: North Yard".
                    this.extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: "
                        + _reportItems[CurrentRecord].AddressName;
                }

                // The header and message boxes come before any product rows. The paginated branch
                // below repeats the same pair at the top of every continuation page.
                AddHeader();
                AddMessageBoxes();

                //Calculate lines based on start and finish for pagination
                int indexShift = 16; //based on tested sample data shift total lines available after header
                // indexShift is the number of product rows allowed on one page. It starts at 16
                // and drops under the same conditions that add extra blocks elsewhere: 2 for a
                // non-credit contract advance (period box and note line), 4 when FooterSubImg is
                // drawn, and 2 for an invoice run message. With all three it is 8.
                if ((_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.ContractAdvance) && !_reportItems[CurrentRecord].CreditNote)
                {
                    indexShift -= 2;
                }
                if (extraSettings.FooterSubImg != null)
                {
                    indexShift -= 4;
                }
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    indexShift -= 2;
                }

                //if all report items would not fit on page then paginate
                if (_reportItems[CurrentRecord].Products.Count > indexShift)
                {
                    //Items per page
                    int numOfLines = indexShift;
                    //assign start
                    int from = 0;
                    // This branch runs only when the rows exceed indexShift, so there are always
                    // at least two chunks. Trace with 30 products and indexShift 14: rows 0-14,
                    // then 14-28 on a new page. From 28 the sum 42 reaches the count, so to
                    // becomes 30 and writeFooter turns true for that last chunk only.
                    bool writeFooter = false;
                    while (from < _reportItems[CurrentRecord].Products.Count)
                    {
                        int to = from + numOfLines;
                        // Clamps the last chunk to the end of the list. With 15 products and
                        // indexShift 14, the second chunk is rows 14 to 15, one row.
                        if ((from + numOfLines) >= (_reportItems[CurrentRecord].Products.Count))
                        {
                            to = _reportItems[CurrentRecord].Products.Count;
                            writeFooter = true;
                        }

                        // Only continuation chunks need a new page with a repeated header. The
                        // first chunk sits under the header already added above.
                        if (from > 0)
                        {
                            PDFDocument.NewPage();
                            AddHeader();
                            AddMessageBoxes();
                        }

                        //Add Data Rows
                        AddDataRows(from, to);

                        // Every chunk gets a footer block with the delivery address, but only the
                        // last shows the Nett, VAT and total figures, so totals appear once, on
                        // the last page of the invoice.
                        if (writeFooter)
                        {
                            AddFooter(true);
                        }
                        else
                        {
                            AddFooter(false);
                        }

                        //increment start
                        from = from + numOfLines;
                    }
                }
                else
                {
                    //Add Data Rows
                    AddDataRows(0, _reportItems[CurrentRecord].Products.Count);

                    //Add Footer
                    AddFooter(true);
                }

                //Close invoice and move to next
                PDFDocument.NewPage();

                // Tickets are rendered while CurrentRecord still points at this item, because
                // AddTickets reads the item's TicketDetails through it. Incrementing first would
                // attach the next item's tickets, or index past the end on the last item.
                if (PDFBase.AttachTickets)
                {
                    this.AddTickets();
                }

                // Advancing the cursor and restoring the captured settings ends the item, so the
                // next item starts from the caller's AddressPosition and header message.
                CurrentRecord++;
                this.extraSettings.AddressPosition = defaultAddressPosition;
                this.extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;
            }
        }

        /// <summary>
        /// Adds the page header for the current item. First comes a five-column row with the sender
        /// block, optional logo and invoice title. Then comes the two-column block with the invoice
        /// address and the invoice reference fields. Called once for each page of an invoice.
        /// </summary>
        private void AddHeader()
        {
            // Adds one blank bold line of text before the header table.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            // Column layout: 5-unit outer spacers and two 200-unit content columns with a 60-unit
            // gap column between them. Each branch below adds exactly five cells, so the row
            // closes.
            PdfPTable tHeader = new PdfPTable(new float[] { 5f, 200f, 60f, 200f, 5f });
            tHeader.DefaultCell.Padding = 0;
            tHeader.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
            tHeader.SetWidths(new float[] { 5f,200f,60,200f,5f });
            tHeader.WidthPercentage = 100;
            tHeader.DefaultCell.BorderWidth = 0;

            // tLogo stays null when there is no header image. The branches below then put the
            // title or a blank cell in the logo's column.
            PdfPTable tLogo = null;
            if (hi != null)
            {
                tLogo = CreateTable(new float[] { 100 }, 0, 0, "none");
                tLogo.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                PdfPCell cLogo = new PdfPCell(hi);
                cLogo.BorderWidth = 0;
                cLogo.Padding = 0;
                cLogo.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                cLogo.PaddingBottom = 0;
                tLogo.AddCell(cLogo);
            }

            //Sender
            PdfPCell cInfo = new PdfPCell();
            cInfo.BorderWidth = 0;
            cInfo.Padding = 0;

            // Sender block: name, three address lines, town and postcode separated by carriage
            // returns and centred, then a smaller line of contact details.
            PdfPTable tDetail = CreateTable(new float[] { 100 }, 0, 0, "none");
            tDetail.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tDetail.DefaultCell.PaddingTop = 0;
            tDetail.AddCell(new Phrase(String.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}",
            Sender.Name, Sender.Address1, Sender.Address2, Sender.Address3, Sender.Town, Sender.Postcode),
            FontFactory.GetFont(FontFactory.HELVETICA, 11.0f, Font.NORMAL, BaseColor.DARK_GRAY)
            ));

            // Phone, fax and VAT number are each added only when non-empty, and each ends with a
            // space. With only a phone number set, the line is "Tel: " plus the number and a
            // trailing space.
            StringBuilder line = new StringBuilder();
            if (!String.IsNullOrEmpty(Sender.Phone)) line.Append(String.Format("Tel: {0} ", Sender.Phone));
            if (!String.IsNullOrEmpty(Sender.Fax)) line.Append(String.Format("Fax: {0} ", Sender.Fax));
            if (!String.IsNullOrEmpty(Sender.VatNo)) line.Append(String.Format("VAT Reg No: {0} ", Sender.VatNo));

            tDetail.AddCell(new Phrase(String.Format("\r{0}\r", line.ToString()),
            FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.DARK_GRAY)));

            cInfo.AddElement(tDetail);

            // The same word serves the header title (upper-cased, for example CREDIT) and labels
            // such as "Credit Address", "Credit No: " and "Credit Tax/Date: ".
            string invoiceTitle = "Invoice";
            if (_reportItems[CurrentRecord].CreditNote) invoiceTitle = "Credit";

            // Left layout: spacer, then the sender block. The gap column carries the title only
            // for the Top position. The fourth column gets the logo, or else the Right title
            // pushed down by 35 points of padding, or a blank. A closing spacer follows.
            if (extraSettings.AddressPosition == PDFBase.AddressPosition.Left)
            {
                tHeader.AddCell(" ");
                tHeader.AddCell(cInfo);
                if (extraSettings.InvoiceTitlePosition == PDFBase.InvoiceTitlePosition.Top)
                {
                    tHeader.AddCell(new Phrase(invoiceTitle.ToUpper(), FontFactory.GetFont(FontFactory.HELVETICA, 13, Font.BOLD, BaseColor.BLACK)));
                }
                else
                {
                    tHeader.AddCell(" ");
                }
                if (tLogo != null)
                {
                    tHeader.AddCell(tLogo);
                }
                else
                {
                    if (extraSettings.InvoiceTitlePosition == PDFBase.InvoiceTitlePosition.Right)
                    {
                        PdfPTable tRightTitle = CreateTable(new float[] { 100 }, 0, 0, "none");
                        tRightTitle.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        tRightTitle.DefaultCell.PaddingTop = 35;
                        tRightTitle.AddCell(new Phrase(invoiceTitle.ToUpper(), FontFactory.GetFont(FontFactory.HELVETICA, 13, Font.BOLD, BaseColor.BLACK)));

                        tHeader.AddCell(tRightTitle);
                    }
                    else
                    {
                        tHeader.AddCell(" ");
                    }
                }

                tHeader.AddCell(" ");
            }
            else
            {
                // Otherwise the logo, or the Left title, takes the second column and the gap
                // column gets the Top title. The sender block moves to the fourth column, followed
                // by the closing spacer.
                tHeader.AddCell(" ");
                if (tLogo != null)
                {
                    tHeader.AddCell(tLogo);
                }
                else
                {
                    if (extraSettings.InvoiceTitlePosition == PDFBase.InvoiceTitlePosition.Left)
                    {
                        tHeader.AddCell(new Phrase(invoiceTitle.ToUpper(), FontFactory.GetFont(FontFactory.HELVETICA, 13, Font.BOLD, BaseColor.BLACK)));
                    }
                    else
                    {
                        tHeader.AddCell(" ");
                    }
                }
                if (extraSettings.InvoiceTitlePosition == PDFBase.InvoiceTitlePosition.Top)
                {
                    tHeader.AddCell(new Phrase(invoiceTitle.ToUpper(), FontFactory.GetFont(FontFactory.HELVETICA, 13, Font.BOLD, BaseColor.BLACK)));
                }
                else
                {
                    tHeader.AddCell(" ");
                }
                tHeader.AddCell(cInfo);
                tHeader.AddCell(" ");
            }
            // Added before GenerateMainTable runs, so the header row sits on the page above the
            // address block.
            PDFDocument.Add(tHeader);

            //Generate main table
            GenerateMainTable();

            // GenerateMainTable has just created fresh cellLeft and cellRight, so these elements
            // start empty cells for this page.
            cellLeft.AddElement(new Phrase(invoiceTitle + " Address", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.BOLD, BaseColor.BLACK)));

            // The invoice address box uses the lightgrey table style. MinimumHeight 72 keeps it at
            // least that tall when address lines are empty, so its size does not change with the
            // address.
            PdfPTable tInvoiceAddress = CreateTable(new float[] { 100 }, 11, 1, "lightgrey");
            tInvoiceAddress.DefaultCell.MinimumHeight = 72;
            tInvoiceAddress.AddCell(new Phrase(String.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}\r{6}",
                  _reportItems[CurrentRecord].InvoiceAddress.Name, _reportItems[CurrentRecord].InvoiceAddress.Address1,
                  _reportItems[CurrentRecord].InvoiceAddress.Address2, _reportItems[CurrentRecord].InvoiceAddress.Address3,
                  _reportItems[CurrentRecord].InvoiceAddress.Address4, _reportItems[CurrentRecord].InvoiceAddress.Address5,
                  _reportItems[CurrentRecord].InvoiceAddress.Postcode),
            FontFactory.GetFont(FontFactory.HELVETICA, 11.0f, Font.NORMAL, BaseColor.DARK_GRAY)
            ));
            cellLeft.AddElement(tInvoiceAddress);

            // Label and value pairs in a 40:60 split. Each label and each value is one cell, so
            // the four pairs fill four rows.
            PdfPTable tInvoice = CreateTable(new float[] { 40, 60}, 5, 0, "none");
            tInvoice.AddCell(new Phrase(invoiceTitle + " No: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            tInvoice.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
            tInvoice.AddCell(new Phrase(invoiceTitle + " Tax/Date: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            tInvoice.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToShortDateString(), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
            tInvoice.AddCell(new Phrase("Order No:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            tInvoice.AddCell(new Phrase(_reportItems[CurrentRecord].OrderNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
            tInvoice.AddCell(new Phrase("Account No: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            tInvoice.AddCell(new Phrase(_reportItems[CurrentRecord].AccountNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
            cellRight.AddElement(tInvoice);

            // Cell order matches the five columns of dtMain: spacer, left cell, gap, right cell,
            // spacer.
            dtMain.AddCell(" ");
            dtMain.AddCell(cellLeft);
            dtMain.AddCell(" ");
            dtMain.AddCell(cellRight);
            dtMain.AddCell(" ");

            PDFDocument.Add(dtMain);
            // A 2-point blank phrase leaves a thin gap before the message boxes.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.NORMAL, BaseColor.BLACK)));
        }

        /// <summary>
        /// Adds the bordered message blocks under the header. Each is wrapped in a 5/500/5 table
        /// whose empty outer cells inset the box from the page edges. GenerateReportData counts the
        /// contract advance box and the invoice run message when it sets how many rows fit on a
        /// page.
        /// </summary>
        private void AddMessageBoxes()
        {
            // Credit reason box, shown only for credit notes that carry a non-empty reason.
            if (_reportItems[CurrentRecord].CreditNote && !String.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
            {
                PdfPTable tBoxes = CreateTable(new float[] { 5f, 500F, 5f }, 5, 0, "none");

                PdfPCell cAB = new PdfPCell();
                cAB.BorderWidth = 1;
                cAB.Padding = 5f;
                cAB.BorderColor = WebColors.GetRgbColor("lightgrey");

                PdfPTable tAB = CreateTable(new float[] { 20, 90 }, 5, 0, "lightgrey");
                tAB.AddCell(new Phrase("Credit Reason", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                tAB.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));
                cAB.AddElement(tAB);

                tBoxes.AddCell("");
                tBoxes.AddCell(cAB);
                tBoxes.AddCell("");
                PDFDocument.Add(tBoxes);
            }

            // Contract advance invoices get the box with the services address and period. Credit
            // notes never get it, even with this type, and fall through to the plain message box
            // below.
            if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.ContractAdvance && !_reportItems[CurrentRecord].CreditNote)
            {
                PdfPTable tAdvanceBoxes = CreateTable(new float[] { 5f, 500F, 5f }, 5, 0, "none");

                PdfPCell cAB = new PdfPCell();
                cAB.BorderWidth = 1;
                cAB.Padding = 5f;
                cAB.BorderColor = WebColors.GetRgbColor("lightgrey");

                PdfPTable tAB = CreateTable(new float[] { 30, 70, }, 5, 0, "lightgrey");
                tAB.AddCell(new Phrase("Charges for services to:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                tAB.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));
                tAB.AddCell(new Phrase("For the period from:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                tAB.AddCell(new Phrase(_reportItems[CurrentRecord].FromDate.ToShortDateString() + " to " + _reportItems[CurrentRecord].ToDate.ToShortDateString(), FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));

                // The header message becomes a green bold row inside the advance box, spanning
                // both of its columns.
                if (!String.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    PdfPCell cColMessage = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage,
                            FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.GREEN)));
                    cColMessage.Colspan = 2;
                    cColMessage.BorderWidth = 0;
                    cColMessage.PaddingLeft = 5f;
                    cColMessage.PaddingRight = 5f;
                    tAB.AddCell(cColMessage);
                }

                cAB.AddElement(tAB);

                tAdvanceBoxes.AddCell("");
                tAdvanceBoxes.AddCell(cAB);
                tAdvanceBoxes.AddCell("");
                PDFDocument.Add(tAdvanceBoxes);
            }
            else if (!String.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                // Any other item with a header message shows it as a bold bordered box. This
                // includes consolidated arrears items, whose message GenerateReportData has just
                // set.
                PdfPTable tArrearsBoxes = CreateTable(new float[] { 5f, 500F, 5f }, 5, 0, "none");

                PdfPCell cColMessage = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage,
                        FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                cColMessage.BorderWidth = 0;
                cColMessage.Padding = 15f;
                cColMessage.BorderWidth = 1;
                cColMessage.BorderColor = WebColors.GetRgbColor("lightgrey");

                tArrearsBoxes.AddCell("");
                tArrearsBoxes.AddCell(cColMessage);
                tArrearsBoxes.AddCell("");

                PDFDocument.Add(tArrearsBoxes);
            }

            //add callout message if exists
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                // The invoice run message box comes last, below whichever box above was added.
                PdfPTable tInvoiceRunMessage = CreateTable(new float[] { 5f, 500F, 5f }, 5, 0, "none");

                PdfPCell cInvoiceRunMessage = new PdfPCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage,
                        FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.NORMAL, BaseColor.BLACK)));
                cInvoiceRunMessage.BorderWidth = 0;
                cInvoiceRunMessage.Padding = 5f;
                cInvoiceRunMessage.BorderWidth = 1;
                cInvoiceRunMessage.BorderColor = WebColors.GetRgbColor("lightgrey");

                tInvoiceRunMessage.AddCell("");
                tInvoiceRunMessage.AddCell(cInvoiceRunMessage);
                tInvoiceRunMessage.AddCell("");

                PDFDocument.Add(tInvoiceRunMessage);
            }

            // Spacer line before the product table.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Adds the product rows from index from up to, but not including, to as one table, so each
        /// call draws one page's chunk. The column layout depends on credit note, invoice type and
        /// grouping. The row helper called for each product must add exactly as many cells as the
        /// table has columns, or later cells shift into the wrong row.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            PdfPTable tData = null;

            // Credit notes use one five-column layout whatever their InvType: date, id, product,
            // price per lift and nett.
            if (_reportItems[CurrentRecord].CreditNote == true)
            {
                // SplitRows lets a row break across a page, and KeepTogether false lets the table
                // start on the current page even when it does not fit there whole.
                tData = CreateTable(new float[] { 10f, 10f, 60, 10f, 10f }, 4f, 0.4f, "black");
                tData.SplitRows = true;
                tData.KeepTogether = false;
                tData.WidthPercentage = 98;
                tData.SetWidths(new float[] { 10f, 10f, 60, 10f, 10f});

                //Credit headers
                tData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // AddCell with a phrase takes its settings from DefaultCell at the moment of the
                // call, so changing HorizontalAlignment before each header cell affects that cell
                // and the ones after it, not earlier cells.
                tData.AddCell(new Phrase("Date", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                tData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tData.AddCell(new Phrase("Id", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                tData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tData.AddCell(new Phrase("Product", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                tData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tData.AddCell(new Phrase("Price Per Lift", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                tData.AddCell(new Phrase("Nett", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                //Credit Data
                while (from != to)
                {
                    // Callers pass from no greater than to, and from is used directly as the
                    // running index until it reaches to.
                    PDFInvoiceItem.Product prod = _reportItems[CurrentRecord].Products[from]; //Simplify code below
                    AddProductArrearsCredit(prod.Date, prod.ProductName, prod.Id, prod.UnitPrice, prod.Net, tData);
                    from++;
                }
            }
            else
            {
                // Only the ContractAdvance and Arrears cases assign tData, so non-credit items are
                // expected to have one of these two types.
                switch (_reportItems[CurrentRecord].InvType)
                {
                    case PDFBase.InvoiceType.ContractAdvance:
                        // Eight columns: order no, product, weeks per month, bins on site, visits,
                        // total collections, price per lift and net.
                        tData = CreateTable(new float[] { 10f, 45f, 10, 10, 15f, 15f, 10f, 10f }, 2f, 0.4f, "black");
                        break;
                    case PDFBase.InvoiceType.Arrears:
                        //Group detected
                        if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                        {
                            // Consolidated arrears use five columns (product, unit, qty, PPU and
                            // nett), leaving out date, id and vehicle.
                            tData = CreateTable(new float[] { 60f, 15f, 8f , 10f, 10f }, 4f, 0.4f, "black");
                        }
                        else
                        {
                            // Standard arrears use eight columns: date, id, vehicle, product,
                            // unit, qty, PPU and nett.
                            tData = CreateTable(new float[] { 12f, 10f, 10f, 60f, 15f, 8f, 10f, 10f }, 4f, 0.4f, "black");
                        }
                        break;
                }
                tData.SplitRows = true;
                tData.KeepTogether = false;
                tData.WidthPercentage = 98;

                switch (_reportItems[CurrentRecord].InvType)
                {
                    case PDFBase.InvoiceType.ContractAdvance:
                        tData.SetWidths(new float[] { 10f, 45f, 10, 10, 15f, 15f, 10f, 10f });
                        //Service headers
                        tData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        tData.AddCell(new Phrase("Order No", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                        tData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        tData.AddCell(new Phrase("Product", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                        // advance group
                        tData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // The background switches to the highlight colour for this header cell and
                        // back to white afterwards, so only the two shaded columns pick it up.
                        // AddProduct repeats the same pattern for the data rows.
                        tData.DefaultCell.BackgroundColor = WebColors.GetRgbColor(this._advanceHighlightColor);
                        tData.AddCell(new Phrase("Weeks per Month", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        tData.DefaultCell.BackgroundColor = BaseColor.WHITE;
                        tData.AddCell(new Phrase("Bins on site", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        tData.AddCell(new Phrase("Visits Per Week/Freq*", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        tData.DefaultCell.BackgroundColor = WebColors.GetRgbColor(this._advanceHighlightColor);
                        tData.AddCell(new Phrase("Total Collections Per Week/Freq*", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        tData.DefaultCell.BackgroundColor = BaseColor.WHITE;

                        tData.AddCell(new Phrase("Price Per Lift", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        tData.AddCell(new Phrase("Net", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                        //Service Data
                        while (from != to)
                        {
                            PDFInvoiceItem.Product p = _reportItems[CurrentRecord].Products[from];
                            // Nullable and null text fields become empty strings, so every row
                            // still adds eight cells. QtyDivider prints its value or nothing, and
                            // Qty fills the total collections column.
                            AddProduct(p.OrderNo, p.ProductName, (p.QtyDivider.HasValue ? p.QtyDivider.Value.ToString(): ""),
                                p.BinsOnSite == null ? "" : p.BinsOnSite, p.CollectionsPerFreq == null ? "" : p.CollectionsPerFreq,  p.Qty, p.UnitPrice, p.Net, tData);
                            from++;
                        }
                        break;

                    case PDFBase.InvoiceType.Arrears:
                        //Group detected
                        if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                        {
                            tData.SetWidths(new float[] { 60, 15, 8, 10, 10 });
                            //Arrears headers
                            tData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            tData.AddCell(new Phrase("Product", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                            tData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            tData.AddCell(new Phrase("Unit", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                            tData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            tData.AddCell(new Phrase("Qty", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                            tData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            tData.AddCell(new Phrase("PPU", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                            tData.AddCell(new Phrase("Nett", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        }
                        else
                        {
                            tData.SetWidths(new float[] { 12f, 10, 10, 60f, 15, 8, 10, 10 });
                            //Arrears headers
                            tData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            tData.AddCell(new Phrase("Date", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                            tData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            tData.AddCell(new Phrase("Id", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                            tData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            tData.AddCell(new Phrase("Vehicle", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                            tData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            tData.AddCell(new Phrase("Product", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                            tData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            tData.AddCell(new Phrase("Unit", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                            tData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            tData.AddCell(new Phrase("Qty", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                            tData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            tData.AddCell(new Phrase("PPU", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                            tData.AddCell(new Phrase("Nett", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                        }

                        while (from != to)
                        {
                            PDFInvoiceItem.Product prod = _reportItems[CurrentRecord].Products[from]; //Simplify code below
                            //Collection address if exists
                            StringBuilder sbCollectionAddress = new StringBuilder();
                            // Builds the collection address as the name followed by each non-empty
                            // part, each prefixed with ", ". With only Address1 and the postcode
                            // set, the result is name, Address1 and postcode joined by commas.
                            // AddProductArrears shows it only in the standard layout.
                            sbCollectionAddress.Append(prod.CollectionAddressName);
                            if (!String.IsNullOrEmpty(prod.CollectionAddress1))
                            {
                                sbCollectionAddress.Append(", " + prod.CollectionAddress1);
                            }
                            if (!String.IsNullOrEmpty(prod.CollectionAddress2))
                            {
                                sbCollectionAddress.Append(", " + prod.CollectionAddress2);
                            }
                            if (!String.IsNullOrEmpty(prod.CollectionPostcode))
                            {
                                sbCollectionAddress.Append(", " + prod.CollectionPostcode);
                            }
                            // TicketNo fills the id parameter. Qty is converted to text here so
                            // AddProductArrears can trim its trailing zeros.
                            AddProductArrears(prod.Date, prod.Vehicle, prod.ProductName,
                                prod.TicketNo, prod.Qty.ToString(), prod.Unit, prod.UnitPrice, prod.Net, sbCollectionAddress.ToString(), tData);
                            from++;
                        }
                        break;


                }
            }


            // The whole chunk is added to the document in one step, after all its rows are built.
            PDFDocument.Add(tData);

            //Small note under table
            if ((_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.ContractAdvance) && !_reportItems[CurrentRecord].CreditNote)
            {
                // This line explains the Freq columns and is added only below non-credit contract
                // advance tables, the same case in which indexShift drops by 2.
                PDFDocument.Add(new Phrase("    Freq is determined by the contract cycle, i.e. weekly or fortnightly.", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));
            }
        }

        /// <summary>
        /// Adds the bottom block for the current chunk. Apart from a spacer phrase, everything here
        /// is drawn with WriteSelectedRows on the writer's direct content at fixed coordinates,
        /// measured in points up from the bottom edge. It therefore lands in the same place on each
        /// page regardless of how much flowing content precedes it.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte content = pdfWrite.DirectContent;

            // Spacer phrase in the normal flow, after the product table.
            PDFDocument.Add(new Phrase(" \r", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));

            //Add extra feet images above main table
            if (extraSettings.FooterSubImg != null)
            {
                // The optional FooterSubImg strip sits above the totals block. GenerateReportData
                // lowers indexShift by 4 whenever this image is set.
                PdfPTable tFooterSubView = CreateTable(new float[] { PDFDocument.PageSize.Width - 20 }, 0, 0, "lightgrey");
                // WriteSelectedRows needs an absolute total width. With x = 10 and width
                // PageSize.Width - 20, the table leaves 10 points on each side, about 575 points
                // wide on A4.
                tFooterSubView.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 20 });
                tFooterSubView.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tFooterSubView.AddCell(extraSettings.FooterSubImg);
                // Rows 0 to 1, meaning only the first row, written with its top-left corner at
                // (10, 345).
                tFooterSubView.WriteSelectedRows(0, 1, 10, 345, content);
            }

            //Generate main table
            GenerateMainBottomTable();

            // GenerateMainBottomTable has just created empty cells, so the delivery address block
            // starts fresh for this chunk.
            cellLeftBottom.AddElement(new Phrase("Delivery Address", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            cellLeftBottom.AddElement(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.BOLD, BaseColor.BLACK)));

            // Delivery address as name, four address lines and postcode, one per line.
            PdfPTable tDeliveryAddress = CreateTable();
            tDeliveryAddress.AddCell(new Phrase(String.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}",
                        _reportItems[CurrentRecord].DeliveryAddress.Name, _reportItems[CurrentRecord].DeliveryAddress.Address1,
                        _reportItems[CurrentRecord].DeliveryAddress.Address2, _reportItems[CurrentRecord].DeliveryAddress.Address3,
                        _reportItems[CurrentRecord].DeliveryAddress.Address4, _reportItems[CurrentRecord].DeliveryAddress.Postcode),
                        FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.NORMAL, BaseColor.DARK_GRAY)
                    ));
            cellLeftBottom.AddElement(tDeliveryAddress);

            cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.BOLD, BaseColor.BLACK)));

            // Totals appear only on the final chunk. Otherwise a 2-point spacer is added to the
            // right cell instead.
            if (includeFooterTotals)
            {
                PdfPTable tInvoiceTotal = CreateTable(new float[] { 60, 40 }, 5, 1, "lightgrey");
                tInvoiceTotal.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                tInvoiceTotal.AddCell(new Phrase("Nett", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                tInvoiceTotal.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                // Money values use the "C" currency format of the current culture.
                tInvoiceTotal.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Nett), FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.NORMAL, BaseColor.BLACK)));
                tInvoiceTotal.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                // The VAT rate is shown without ".000": a rate printing as 20.000 becomes "VAT @
                // 20%", while 17.500 is left as it is.
                string vatrate = _reportItems[CurrentRecord].VatRate.ToString();
                vatrate = vatrate.Replace(".000", "");
                tInvoiceTotal.AddCell(new Phrase(String.Format("VAT @ {0}%", 
                    vatrate), 
                    FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                tInvoiceTotal.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                tInvoiceTotal.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Vat), FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.NORMAL, BaseColor.BLACK)));
                tInvoiceTotal.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                tInvoiceTotal.AddCell(new Phrase("Invoice Total", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                tInvoiceTotal.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                tInvoiceTotal.AddCell(new Phrase(String.Format("{0:C}", _reportItems[CurrentRecord].Total), FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                cellRightBottom.AddElement(tInvoiceTotal);
            }
            else
            {
                cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.BOLD, BaseColor.BLACK)));
            }

            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellLeftBottom);
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellRightBottom);
            dtMainBottom.AddCell(" ");

            // Wrapper table that fixes the bottom block's size: total width PageSize.Width - 20
            // and a minimum height of 190 points.
            PdfPTable t = CreateTable(new float[] { PDFDocument.PageSize.Width }, 0, 0, "lightgrey");
            t.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 20 });
            t.DefaultCell.MinimumHeight = Convert.ToInt32(190);
            t.AddCell(dtMainBottom);
            // Without a footer image, the block's top is placed at 145 points from the bottom.
            // With one, it moves up to 195 and the image strip, at least 180 high, is drawn with
            // its top at 85.
            if (fi == null)
            {
                t.WriteSelectedRows(0, 1, 10, 145, content);
            }
            else
            {
                t.WriteSelectedRows(0, 1, 10, 195, content);

                PdfPTable tFooterView = CreateTable(new float[] { PDFDocument.PageSize.Width }, 0, 0, "lightgrey");
                tFooterView.SetTotalWidth(new float[] { PDFDocument.PageSize.Width - 20 });
                tFooterView.DefaultCell.MinimumHeight = Convert.ToInt32(180);
                tFooterView.AddCell(fi);
                tFooterView.WriteSelectedRows(0, 1, 10, 85, content);
            }
        }

        /// <summary>
        /// Adds one contract advance row of eight cells, matching the header built in AddDataRows,
        /// with the same shading on the third and sixth columns.
        /// </summary>
        private void AddProduct(string orderNo, string product, string baseDivider, string binsonsite, string visits, decimal collectionPerMonth, decimal unitprice, decimal price, PdfPTable table)
        {
            Font normalDataRow = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(orderNo, normalDataRow));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(product, normalDataRow));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(this._advanceHighlightColor);
            table.AddCell(new Phrase(baseDivider, normalDataRow));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.AddCell(new Phrase(binsonsite, normalDataRow));
            table.AddCell(new Phrase(visits, normalDataRow));
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(this._advanceHighlightColor);
            // Whole numbers drop their decimals, so 4.00 prints as 4, while 4.50 keeps its text
            // 4.50.
            table.AddCell(new Phrase(collectionPerMonth == decimal.Truncate(collectionPerMonth) ? decimal.Truncate(collectionPerMonth).ToString() : collectionPerMonth.ToString(), normalDataRow));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(String.Format("{0:C}", unitprice), normalDataRow));
            table.AddCell(new Phrase(String.Format("{0:C}", price), normalDataRow));
        }

        /// <summary>
        /// Adds one arrears row. Consolidated items get five cells. Others get eight cells plus,
        /// when address is non-empty, a full-width address row. The branch test matches the one in
        /// AddDataRows that chose the table layout.
        /// </summary>
        private void AddProductArrears(DateTime date, string vehicle, string product, string id, string qty, string unit, decimal price, decimal nett, string address, PdfPTable table)
        {
            Font normalDataRow = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
            //Detect and do smaller table (for when grouping by customer)
            if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
            {
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(product, normalDataRow));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(unit, normalDataRow));


                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Trims trailing zeros from the quantity text: "12.000" becomes "12" and "3.00"
                // becomes "3", while "2.50" is left alone. This relies on "." being the decimal
                // separator in the text.
                if (qty.Contains(".000"))
                {
                    qty = qty.Replace(".000", "");
                }
                else if (qty.EndsWith(".00"))
                {
                    qty = qty.Replace(".00", "");
                }
                table.AddCell(new Phrase(qty, normalDataRow));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(String.Format("{0:C}", price), normalDataRow));
                table.AddCell(new Phrase(String.Format("{0:C}", nett), normalDataRow));
            }
            else
            {
                //Default table
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(date.ToShortDateString(), normalDataRow));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(id, normalDataRow));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(vehicle, normalDataRow));

                table.AddCell(new Phrase(product, normalDataRow));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(unit, normalDataRow));


                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                if (qty.Contains(".000"))
                {
                    qty = qty.Replace(".000", "");
                }
                else if (qty.EndsWith(".00"))
                {
                    qty = qty.Replace(".00", "");
                }

                table.AddCell(new Phrase(qty, normalDataRow));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase(String.Format("{0:C}", price), normalDataRow));
                table.AddCell(new Phrase(String.Format("{0:C}", nett), normalDataRow));

                if (!String.IsNullOrEmpty(address))
                {
                    PdfPCell cAddress = new PdfPCell(new Phrase(address, normalDataRow));
                    // Colspan 8 makes the address cell fill a whole row under the product line in
                    // the eight-column table.
                    cAddress.Colspan = 8;
                    cAddress.Padding = 5f;
                    table.AddCell(cAddress);
                }
            }
        }

        /// <summary>
        /// Adds one credit note row of five cells (date, id, product, price and nett) to match the
        /// credit header in AddDataRows.
        /// </summary>
        private void AddProductArrearsCredit(DateTime date, string product, string id, decimal price, decimal nett, PdfPTable table)
        {
            Font normalDataRow = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
            //Credit table
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(date.ToShortDateString(), normalDataRow));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(id, normalDataRow));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(product, normalDataRow));

            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(String.Format("{0:C}", price), normalDataRow));
            table.AddCell(new Phrase(String.Format("{0:C}", nett), normalDataRow));
        }

        /// <summary>
        /// Add tickets to end of document
        /// </summary>
        private void AddTickets()
        {
            // Tickets are rendered only when the current item has a TicketDetails list.
            if (_reportItems[CurrentRecord].TicketDetails != null)
                GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// Renders each ticket in list order, choosing the layout from EventTypeId: 3 skip, 4
        /// material, 1 single charge, 5 trade, and 6 tonnage only when ExternalSupplier is set.
        /// Other values render no ticket but still get their photos.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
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
                else if (data[i].EventTypeId == 6)
                {
                    // Event 6 prints the attached WeighbridgeTicket only for external suppliers,
                    // then starts a new page.
                    if (data[i].ExternalSupplier)
                    {
                        this.GenerateTonnageTicket(data[i].WeighbridgeTicket);
                        PDFDocument.NewPage();
                    }
                }
                else if (data[i].EventTypeId == 5)
                {
                    this.GenerateTradeTicket(data[i]);
                    PDFDocument.NewPage();
                }

                // A photo table is built for every ticket. It is added, followed by a new page,
                // whenever AssociatedImages is not null, so even an empty list leads to the add
                // and the new page.
                PdfPTable PhotoTable = CreateTable(new float[] { 100 }, 10, 0, "none");
                //Add Photos
                if (data[i].AssociatedImages != null)
                {
                    foreach (System.Drawing.Image img in data[i].AssociatedImages)
                    {
                        // Each System.Drawing image is converted with the GetInstance overload
                        // that takes a colour, here red, and placed in its own row of the
                        // single-column table.
                        iTextSharp.text.Image im = iTextSharp.text.Image.GetInstance(img, iTextSharp.text.BaseColor.RED);
                        PhotoTable.AddCell(im);
                    }

                    PDFDocument.Add(PhotoTable);
                    PDFDocument.NewPage();
                }
            }
        }

        #region Generate Weigh Bridge Tickets

        /// <summary>
        /// Renders a weighbridge ticket. It adds the generic header, a row of vehicle, driver,
        /// ticket number and date, the account and delivery addresses, a nine-column item grid and
        /// two signature boxes. Called for event type 6 and at the end of a skip ticket.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgePdfTicket ticket)
        {
            // Any exception is caught and the method returns. Whatever tables were added before
            // the failure stay in the document, and the caller carries on.
            try
            {
                //Add Generic Ticket Header
                this.AddTicketGenericHeader();

                //Add Title
                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable table1 = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                table1.SetWidths(new float[] { 20, 20, 20, 20 });
                table1.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                table1.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                table1.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                table1.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));
                this.PDFDocument.Add(table1);

                this.PDFDocument.Add(new Paragraph(" "));
                PdfPTable table2 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                table2.SetWidths(new float[] { 50, 50 });
                table2.AddCell(new Phrase("Account Address:", TableDataFontBold));
                table2.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                table2.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                    ticket.AccountName,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressPostcode
                    ), TableDataFont));
                table2.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                   ticket.DeliveryAddressName,
                   ticket.DeliveryAddressLine1,
                   ticket.DeliveryAddressLine2,
                   ticket.DeliveryAddressLine3,
                   ticket.DeliveryAddressPostcode
                   ), TableDataFont));
                this.PDFDocument.Add(table2);

                this.PDFDocument.Add(new Paragraph(" "));
                // Nine equal columns. The header adds nine cells and each item adds nine, so each
                // item fills one row. PPU and Net are added as given, while the quantity and
                // weights are converted with ToString.
                PdfPTable table3 = CreateTable(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 }, 4f, 0f, "none");
                table3.SetWidths(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 });
                Font boldFont = this.TableDataFontBold;
                table3.AddCell(new Paragraph("Product", boldFont));
                table3.AddCell(new Paragraph("Unit", boldFont));
                table3.AddCell(new Paragraph("Container", boldFont));
                table3.AddCell(new Paragraph("Qty", boldFont));
                table3.AddCell(new Paragraph("Tare", boldFont));
                table3.AddCell(new Paragraph("Gross", boldFont));
                table3.AddCell(new Paragraph("Nett", boldFont));
                table3.AddCell(new Paragraph("PPU", boldFont));
                table3.AddCell(new Paragraph("Nett Total", boldFont));

                Font gridFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);
                foreach (var item in ticket.Items)
                {
                    table3.AddCell(new Paragraph(item.Product, gridFont));
                    table3.AddCell(new Paragraph(item.Unit, gridFont));
                    table3.AddCell(new Paragraph(item.Container, gridFont));
                    table3.AddCell(new Paragraph(item.Qty.ToString(), gridFont));
                    table3.AddCell(new Paragraph(item.WeightTare.ToString(), gridFont));
                    table3.AddCell(new Paragraph(item.WeightGross.ToString(), gridFont));
                    table3.AddCell(new Paragraph(item.WeightNett.ToString(), gridFont));
                    table3.AddCell(new Paragraph(item.PPU, gridFont));
                    table3.AddCell(new Paragraph(item.Net, gridFont));
                }
                this.PDFDocument.Add(table3);

                //Signatures
                this.PDFDocument.Add(new Paragraph(" "));
                this.PDFDocument.Add(new Paragraph(" "));
                PdfPTable table7 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                table7.SetWidths(new float[] { 50, 50 });
                table7.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                table7.AddCell(new Phrase("Driver Signature: ", TableDataFont));
                // Set after the two label cells, so only the signature cells that follow are fixed
                // at 100 points high.
                table7.DefaultCell.FixedHeight = 100;
                // Signatures are converted through the PNG format with the System.Drawing overload
                // of GetInstance. A missing one leaves an empty cell, so the row still has two
                // cells.
                if (ticket.OperatorSignature != null)
                {
                    table7.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, ImageFormat.Png));
                }
                else
                {
                    table7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    table7.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Png));
                }
                else
                {
                    table7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                this.PDFDocument.Add(table7);
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                return;
            }
        }

        /// <summary>
        /// Renders a material ticket: a reference grid, account and delivery addresses, a
        /// six-column product grid from TransactionItems and a two-by-two signature grid, then
        /// starts a new page.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                this.AddTicketGenericHeader();


                Font fontTicketData = this.TableDataFont;
                Font fontTicketDataBold = this.TableDataFontBold;

                this.PDFDocument.Add(new Paragraph(" "));
                PdfPTable table1 = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                table1.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                table1.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, fontTicketDataBold));
                table1.AddCell(new Phrase("Order No: " + ticket.OrderNo, fontTicketDataBold));
                table1.AddCell(new Phrase("Date: " + ticket.Date, fontTicketDataBold));
                table1.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), fontTicketDataBold));
                table1.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // ParkingTicket is text parsed with Convert.ToBoolean, which accepts True or False
                // in any case, and an empty value means No. ParkingTicketValue is parsed with
                // Convert.ToDecimal and shown in currency format, or 0 when empty. Text that does
                // not parse raises an exception, which this method rethrows.
                table1.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No"), fontTicketData));
                table1.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}",
                    (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? decimal.Zero : Convert.ToDecimal(ticket.ParkingTicketValue))),
                    fontTicketData));
                table1.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), fontTicketData));
                table1.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, fontTicketData));
                table1.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, fontTicketData));
                table1.AddCell(new Paragraph("Driver: " + ticket.Driver, fontTicketData));
                // The tip ticket cells appear only when TipTicketNo is set and differs from
                // TicketNo. Otherwise two blank cells keep the third row at four cells.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    table1.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, fontTicketData));
                    table1.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, fontTicketData));
                }
                else
                {
                    table1.AddCell(new Paragraph(" ", fontTicketData));
                    table1.AddCell(new Paragraph(" ", fontTicketData));
                }
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    // Colspan 4 on DefaultCell makes the notes cell span the whole row. It is set
                    // last, so earlier cells are unaffected.
                    table1.DefaultCell.Colspan = 4;
                    table1.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, fontTicketData));
                }
                this.PDFDocument.Add(table1);

                this.PDFDocument.Add(new Paragraph(" "));
                PdfPTable table2 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                table2.SetWidths(new float[] { 50, 50 });
                table2.AddCell(new Phrase("Account Address:", fontTicketDataBold));
                table2.AddCell(new Phrase("Delivery Address:", fontTicketDataBold));

                // The account cell starts with AccountNo, and the delivery cell starts with
                // AddressNo followed by the name and address lines.
                table2.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                     ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode
                    ), fontTicketData));
                table2.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                       ticket.AddressNo,
                       ticket.AddressName,
                       ticket.AddressLine1,
                       ticket.AddressLine2,
                       ticket.AddressLine3,
                       ticket.AddressLine4,
                       ticket.AddressPostcode
                   ), fontTicketData));
                this.PDFDocument.Add(table2);

                this.PDFDocument.Add(new Paragraph(" "));
                this.PDFDocument.Add(new Paragraph(" "));
                // Six columns. The header and each transaction item add six cells each, so every
                // item fills one row.
                PdfPTable table3 = CreateTable(new float[] { 15, 5, 10, 10, 10, 10 }, 4f, 0f, "none");
                table3.AddCell(new Paragraph("Product", fontTicketDataBold));
                table3.AddCell(new Paragraph("SIC", fontTicketDataBold));
                table3.AddCell(new Paragraph("EWC", fontTicketDataBold));
                table3.AddCell(new Paragraph("Unit", fontTicketDataBold));
                table3.AddCell(new Paragraph("Outlet", fontTicketDataBold));
                table3.AddCell(new Paragraph("Qty", fontTicketDataBold));
                foreach (var item in ticket.TransactionItems.Select(x => x))
                {
                    table3.AddCell(new Paragraph(item.Product, fontTicketData));
                    table3.AddCell(new Paragraph(item.SicCode, fontTicketData));
                    table3.AddCell(new Paragraph(item.EwcCode, fontTicketData));
                    table3.AddCell(new Paragraph(item.UnitofSale, fontTicketData));
                    table3.AddCell(new Paragraph(item.Outlet, fontTicketData));
                    table3.AddCell(new Paragraph(item.Quantity.ToString(), fontTicketData));
                }
                this.PDFDocument.Add(table3);

                this.PDFDocument.Add(new Paragraph(" "));
                this.PDFDocument.Add(new Paragraph(" "));
                // Two-by-two grid: labels then signatures for the from side, then labels then
                // signatures for the to side. A blank cell stands in for each missing signature to
                // keep rows at two cells.
                PdfPTable table7 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                table7.SetWidths(new float[] { 50, 50 });
                table7.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, fontTicketData));
                table7.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, fontTicketData));
                if (ticket.FromOtherSignature != null)
                {
                    table7.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Png));
                }
                else
                {
                    table7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    table7.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Png));
                }
                else
                {
                    table7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                // Second pair of labels, for the to-side customer and employee, starting the third
                // row of the grid.
                table7.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, fontTicketData));
                table7.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, fontTicketData));
                if (ticket.ToOtherSignature != null)
                {
                    table7.AddCell(iTextSharp.text.Image.GetInstance(ticket.ToOtherSignature, ImageFormat.Png));
                }
                else
                {
                    table7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.ToEmployeeSigniture != null)
                {
                    table7.AddCell(iTextSharp.text.Image.GetInstance(ticket.ToEmployeeSigniture, ImageFormat.Png));
                }
                else
                {
                    table7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                this.PDFDocument.Add(table7);

                this.PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                // Unlike the other ticket methods, this one rethrows failures. They therefore
                // leave GenerateTickets and GenerateReportData, and GeneratePDF does not reach its
                // Close call.
                throw ex;
            }
        }

        /// <summary>
        /// Renders a single charge ticket. The product code, description and unit type come from
        /// the first transaction item whose trimmed ActivityType is "K"; with no such item they
        /// stay empty.
        /// </summary>
        private void GenerateSingleChargeTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                //Add Generic Ticket Header
                this.AddTicketGenericHeader();

                string product = "";
                string prodCode = "";
                string type = "";

                var primary = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (primary != null)
                {
                    prodCode = primary.Product; product = primary.ProductDescription; type = primary.UnitofSaleDescription;
                }

                // Four bold cells fill one row. The last is an empty phrase, so the row closes.
                PdfPTable table1 = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                table1.SetWidths(new float[] { 20, 20, 20, 20 });
                table1.AddCell(new Phrase("Type: " + type, TableDataFontBold));
                table1.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                table1.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                table1.AddCell(new Phrase("", TableDataFontBold));
                this.PDFDocument.Add(table1);

                this.PDFDocument.Add(new Paragraph(" "));

                Font normalTableDataFont = TableDataFont;
                PdfPTable table3 = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                table3.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                table3.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), normalTableDataFont));
                table3.AddCell(new Phrase("Date: " + ticket.Date, normalTableDataFont));
                table3.AddCell(new Phrase("Product: (" + prodCode + ") " + product, normalTableDataFont));
                table3.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, normalTableDataFont));
                this.PDFDocument.Add(table3);

                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable table2 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                table2.SetWidths(new float[] { 50, 50 });
                table2.AddCell(new Phrase("Account Address:", TableDataFontBold));
                table2.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                table2.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode
                    ), TableDataFont));
                table2.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                   ticket.AddressNo,
                   ticket.AddressName,
                   ticket.AddressLine1,
                   ticket.AddressLine2,
                   ticket.AddressLine3,
                   ticket.AddressLine4,
                   ticket.AddressPostcode
                   ), TableDataFont));
                this.PDFDocument.Add(table2);

                this.PDFDocument.Add(new Paragraph(" "));

                //product specific areas
                if (prodCode == "PERMIT" || prodCode == "PE")
                {
                    // Notes are shown only for the product codes PERMIT and PE.
                    PdfPTable tableNotes = CreateTable(new float[] { 100 }, 4f, 0f, "none");
                    tableNotes.AddCell(new Paragraph("Notes: " + ticket.Notes, normalTableDataFont));
                    this.PDFDocument.Add(tableNotes);
                }

                this.PDFDocument.Add(new Paragraph(" "));
                //Signatures
                PdfPTable table7 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                table7.SetWidths(new float[] { 50, 50 });
                table7.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                table7.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                if (ticket.FromOtherSignature != null)
                {
                    table7.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Png));
                }
                else
                {
                    table7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    table7.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Png));
                }
                else
                {
                    table7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                this.PDFDocument.Add(table7);

                this.PDFDocument.Add(new Paragraph(" "));
                //Photographs
                PdfPTable table9 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                table9.SetWidths(new float[] { 50, 50 });
                table9.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                table9.AddCell(new Phrase("Photo 2: ", TableDataFontBold));
                // Photos use the GetInstance overload without a format argument. A missing photo
                // leaves an empty cell.
                if (ticket.Photo1 != null)
                {
                    table9.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    table9.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.Photo2 != null)
                {
                    table9.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    table9.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }


                this.PDFDocument.Add(table9);
                this.PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                // On any exception, the partial ticket stays in place and a new page is started,
                // so the next ticket begins on its own page.
                string msg = ex.Message;
                PDFDocument.NewPage();
            }
        }//Single Charge 

        /// <summary>
        /// Renders a skip ticket as a sequence of small four-column tables, each followed by a
        /// blank paragraph, then signatures and photos. A weighbridge ticket follows on the next
        /// page when its items have a positive total.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                //Add Generic Ticket Header
                this.AddTicketGenericHeader();

                string product = "";
                string prodCode = "";
                string type = "";

                // The same primary item rule as the single charge ticket: the first item whose
                // trimmed ActivityType is "K" supplies the code, description and type.
                var primary = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (primary != null)
                {
                    prodCode = primary.Product; product = primary.ProductDescription; type = primary.UnitofSaleDescription;
                }

                PdfPTable table1 = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                table1.SetWidths(new float[] { 20, 20, 20, 20 });
                table1.AddCell(new Phrase("Type: " + type, TableDataFontBold));
                table1.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                table1.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                table1.AddCell(new Phrase("", TableDataFontBold));
                this.PDFDocument.Add(table1);

                this.PDFDocument.Add(new Paragraph(" "));


                Font normalTableDataFont = TableDataFont;
                PdfPTable table3 = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                table3.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                table3.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), normalTableDataFont));
                table3.AddCell(new Phrase("Date: " + ticket.Date, normalTableDataFont));
                table3.AddCell(new Phrase("Product: (" + prodCode + ") " + product, normalTableDataFont));
                table3.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, normalTableDataFont));
                this.PDFDocument.Add(table3);

                this.PDFDocument.Add(new Paragraph(" "));

                //skip specific table
                PdfPTable table4 = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                table4.SetWidths(new float[] { 20, 20, 20, 20 });
                table4.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, normalTableDataFont));
                table4.AddCell(new Phrase("Time Start: " + ticket.TimeStart, normalTableDataFont));
                table4.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, normalTableDataFont));
                table4.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, normalTableDataFont));
                this.PDFDocument.Add(table4);

                this.PDFDocument.Add(new Paragraph(" "));
                //End specific child skip table


                var waitTime = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");

                //skip specific table
                PdfPTable table41 = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                table41.SetWidths(new float[] { 20, 20, 20, 20 });
                // Waiting time is detected by a transaction item whose trimmed Product is "WAITING
                // TIME". Its PaymentTotal is converted to decimal and printed with two decimals
                // (12.5 as 12.50), or 0.00 when there is no such item.
                table41.AddCell(new Phrase("Waiting Time: " + (waitTime != null ? "Yes" : "No"), normalTableDataFont));
                table41.AddCell(new Phrase("Waiting Time Charge: " + (waitTime == null ? decimal.Zero : Convert.ToDecimal(waitTime.PaymentTotal)).ToString("0.00"), normalTableDataFont));
                table41.AddCell(new Phrase("Waste Type Code/Confirmed:", normalTableDataFont));
                table41.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, normalTableDataFont));
                this.PDFDocument.Add(table41);

                this.PDFDocument.Add(new Paragraph(" "));
                //End specific child skip table

                PdfPTable table71 = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                table71.SetWidths(new float[] { 20, 20, 20, 20 });
                // Parsed the same way as on the material ticket, but the value is printed with
                // plain ToString rather than currency format. Parse failures are caught at the end
                // of this method.
                table71.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No"), normalTableDataFont));
                table71.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? decimal.Zero : Convert.ToDecimal(ticket.ParkingTicketValue))
                    .ToString(), normalTableDataFont));
                table71.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), normalTableDataFont));
                table71.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, normalTableDataFont));

                this.PDFDocument.Add(table71);

                this.PDFDocument.Add(new Paragraph(" "));

                // Skip collected and delivered numbers come only from the first transaction item.
                // Their row is printed only when at least one of them is non-empty.
                string skipColNo = "";
                string skipDelNo = "";
                if (ticket.TransactionItems.Count > 0)
                {
                    skipColNo = ticket.TransactionItems[0].SkipCollectedNo;
                    skipDelNo = ticket.TransactionItems[0].SkipDeliveredNo;
                }

                if (!string.IsNullOrEmpty(skipColNo) || !string.IsNullOrEmpty(skipDelNo))
                {
                    PdfPTable tableSkipNos = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                    tableSkipNos.SetWidths(new float[] { 20, 20, 20, 20 });
                    tableSkipNos.AddCell(new Phrase("Skip Col No: " + skipColNo, normalTableDataFont));
                    tableSkipNos.AddCell(new Phrase("Skip Del No: " + skipDelNo, normalTableDataFont));
                    tableSkipNos.AddCell(new Phrase("", normalTableDataFont));
                    tableSkipNos.AddCell(new Phrase("", normalTableDataFont));
                    this.PDFDocument.Add(tableSkipNos);

                    this.PDFDocument.Add(new Paragraph(" "));
                }

                PdfPTable table61 = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                table61.SetWidths(new float[] { 20, 20, 20, 20 });
                // Eight cells fill two rows: the two tallies with two blanks, then the gross, tare
                // and nett weights with one blank.
                table61.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, normalTableDataFont));
                table61.AddCell(new Phrase("Tally 2: " + ticket.TareTally, normalTableDataFont));
                table61.AddCell(new Phrase("", normalTableDataFont));
                table61.AddCell(new Phrase("", normalTableDataFont));
                table61.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight.ToString(), normalTableDataFont));
                table61.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight.ToString(), normalTableDataFont));
                table61.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight.ToString(), normalTableDataFont));
                table61.AddCell(new Phrase("", normalTableDataFont));
                this.PDFDocument.Add(table61);

                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable table11 = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                table11.SetWidths(new float[] { 20, 20, 20, 20 });
                table11.AddCell(new Phrase("SIC Code: " + ticket.SicCode, normalTableDataFont));

                string ewc = "";
                // The EWC code comes from the first transaction item when there is one, otherwise
                // from the ticket itself.
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewc = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewc = ticket.EwcCode;
                }
                table11.AddCell(new Phrase("EWC Code: " + ewc, normalTableDataFont));
                // With SIC and EWC taking one column each, Colspan 2 lets the disposal site fill
                // the remaining two columns of the row.
                table11.DefaultCell.Colspan = 2;
                table11.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, normalTableDataFont));
                this.PDFDocument.Add(table11);

                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable table15 = CreateTable(new float[] { 100 }, 4f, 0f, "none");
                table15.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", normalTableDataFont));
                this.PDFDocument.Add(table15);

                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable table2 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                table2.SetWidths(new float[] { 50, 50 });
                table2.AddCell(new Phrase("Account Address:", TableDataFontBold));
                table2.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                table2.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountNo,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode
                    ), TableDataFont));
                table2.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                 ticket.AddressNo,
                 ticket.AddressName,
                 ticket.AddressLine1,
                 ticket.AddressLine2,
                 ticket.AddressLine3,
                 ticket.AddressLine4,
                 ticket.AddressPostcode
                 ), TableDataFont));
                this.PDFDocument.Add(table2);

                this.PDFDocument.Add(new Paragraph(" "));

                // Single-column table, so vehicle, driver and licence number each take a full row.
                PdfPTable table151 = CreateTable(new float[] { 100 }, 4f, 0f, "none");
                table151.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, normalTableDataFont));
                table151.AddCell(new Paragraph("Driver: " + ticket.Driver, normalTableDataFont));
                table151.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + ticket.TipOutletWasteCode, normalTableDataFont));
                this.PDFDocument.Add(table151);

                this.PDFDocument.Add(new Paragraph(" "));
                //Signatures
                PdfPTable table7 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                table7.SetWidths(new float[] { 50, 50 });
                table7.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                table7.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                if (ticket.FromOtherSignature != null)
                {
                    table7.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, ImageFormat.Png));
                }
                else
                {
                    table7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    table7.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Png));
                }
                else
                {
                    table7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                this.PDFDocument.Add(table7);

                this.PDFDocument.Add(new Paragraph(" "));
                //Photographs
                PdfPTable table9 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                table9.SetWidths(new float[] { 50, 50 });
                table9.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                table9.AddCell(new Phrase("Photo 2: ", TableDataFontBold));
                if (ticket.Photo1 != null)
                {
                    table9.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    table9.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.Photo2 != null)
                {
                    table9.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    table9.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                this.PDFDocument.Add(table9);
                PDFDocument.NewPage();

                // The weighbridge ticket is appended only when it exists and the NetValue of its
                // items sums to more than zero.
                if (ticket.WeighbridgeTicket != null && ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > decimal.Zero)
                {
                    this.GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                // As in GenerateSingleChargeTicket, a failure leaves the partial ticket and starts
                // a new page.
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Renders a trade ticket without the generic header. Weights, notes, signatures and photos
        /// are optional sections, printed only when they have data. GenerateTickets starts a new
        /// page after it.
        /// </summary>
        private void GenerateTradeTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {
                // Local fonts are used here, 7 point for data and 9 point bold for labels, rather
                // than the shared TableDataFont fields.
                Font fontTicketData = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                Font fontTicketDataBold = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);

                PdfPTable table1 = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                table1.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // The ticket number shown here is TicketId, not the TicketNo used on the other
                // ticket layouts.
                table1.AddCell(new Phrase("Ticket No: " + ticket.TicketId.ToString(), fontTicketDataBold));
                table1.AddCell(new Phrase("Date: " + ticket.Date, fontTicketDataBold));
                table1.AddCell(new Phrase("Product: " + ticket.Product, fontTicketDataBold));
                table1.AddCell(new Phrase("", fontTicketDataBold));
                this.PDFDocument.Add(table1);
                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable table2 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                table2.SetWidths(new float[] { 50, 50 });
                table2.AddCell(new Phrase("Account Address:", fontTicketDataBold));
                table2.AddCell(new Phrase("Delivery Address:", fontTicketDataBold));
                table2.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    ticket.AccountName,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                     ticket.AccountAddressLine4,
                    ticket.AccountAddressPostcode
                    ), fontTicketData));
                table2.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo,
                    ticket.AddressName,
                    ticket.AddressLine1,
                    ticket.AddressLine2,
                    ticket.AddressLine3,
                    ticket.AddressLine4,
                    ticket.AddressPostcode
                    ), fontTicketData));
                this.PDFDocument.Add(table2);

                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable table3 = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                table3.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                table3.AddCell(new Phrase("Waste Type: " + ticket.WasteType, fontTicketData));
                table3.AddCell(new Phrase("EWC: " + ticket.EwcCode, fontTicketData));
                table3.AddCell(new Phrase("Unit: " + ticket.UnitofSale, fontTicketData));
                table3.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, fontTicketData));
                this.PDFDocument.Add(table3);

                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable table1a = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                table1a.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                table1a.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, fontTicketData));
                table1a.AddCell(new Phrase("Driver: " + ticket.Driver, fontTicketData));
                table1a.AddCell(new Phrase("Round: " + ticket.Round, fontTicketData));
                table1a.AddCell(new Phrase("Seal No: " + ticket.SealNo, fontTicketData));
                this.PDFDocument.Add(table1a);

                this.PDFDocument.Add(new Paragraph(" "));

                // The weight row appears when any of the three nullable weights has a value. A
                // missing weight prints as an empty string after its label.
                if (ticket.NetWeight.HasValue || ticket.TareWeight.HasValue || ticket.GrossWeight.HasValue)
                {
                    PdfPTable table5 = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                    table5.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    table5.AddCell(new Phrase("Tare: " + ticket.TareWeight.ToString(), fontTicketData));
                    table5.AddCell(new Phrase("Net: " + ticket.NetWeight.ToString(), fontTicketData));
                    table5.AddCell(new Phrase("Gross: " + ticket.GrossWeight.ToString(), fontTicketData));
                    table5.AddCell(new Phrase("", fontTicketData));
                    this.PDFDocument.Add(table5);

                    this.PDFDocument.Add(new Paragraph(" "));
                }

                //OPTIONAL AREAS
                if (!string.IsNullOrEmpty(ticket.Notes))
                {
                    PdfPTable tableNotes = CreateTable(new float[] { 100 }, 4f, 0f, "none");
                    tableNotes.AddCell(new Paragraph("Notes: " + ticket.Notes, fontTicketData));
                    this.PDFDocument.Add(tableNotes);

                    this.PDFDocument.Add(new Paragraph(" "));
                }

                // The signature and photo sections each appear when at least one of the pair
                // exists, with a blank cell in place of the missing one.
                if (ticket.OperatorSignature != null || ticket.DriverSignature != null)
                {
                    PdfPTable tableSigs = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                    tableSigs.SetWidths(new float[] { 50, 50 });
                    tableSigs.AddCell(new Phrase("Signature 1: ", fontTicketData));
                    tableSigs.AddCell(new Phrase("Signature 2: ", fontTicketData));
                    if (ticket.OperatorSignature != null)
                    {
                        tableSigs.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, ImageFormat.Png));
                    }
                    else
                    {
                        tableSigs.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (ticket.DriverSignature != null)
                    {
                        tableSigs.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Png));
                    }
                    else
                    {
                        tableSigs.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    this.PDFDocument.Add(tableSigs);
                    this.PDFDocument.Add(new Paragraph(" "));
                }

                if (ticket.Photo1 != null || ticket.Photo2 != null)
                {
                    PdfPTable tablePhotos = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                    tablePhotos.SetWidths(new float[] { 50, 50 });
                    tablePhotos.AddCell(new Phrase("Photo 1: ", fontTicketData));
                    tablePhotos.AddCell(new Phrase("Photo 2: ", fontTicketData));
                    if (ticket.Photo1 != null)
                    {
                        tablePhotos.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                    }
                    else
                    {
                        tablePhotos.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (ticket.Photo2 != null)
                    {
                        tablePhotos.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                    }
                    else
                    {
                        tablePhotos.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    this.PDFDocument.Add(tablePhotos);
                }
            }
            catch (Exception ex)
            {
                // Errors are swallowed without a new page; the NewPage call in GenerateTickets
                // still follows.
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Adds the logo heading above a ticket, but only for the DualPage format; any other format
        /// adds nothing here.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            //Table width of parent is 100%
            //Title table
            if (PageFormatType == FormatType.DualPage)
            {
                // Three columns at 70:5:25: the logo or a blank, a spacer, and a centred bold cell
                // of two carriage returns.
                PdfPTable tTicketMasterTitle = CreateTable(new float[] { 70, 5, 25 }, 4f, 0f, "none");
                tTicketMasterTitle.SetWidths(new float[] { 70, 5, 25 });

                //Logo
                PdfPTable tLogo = null;
                if (this.hi != null)
                {
                    tLogo = CreateTable(new float[] { 100 }, 0, 0, "none");
                    tLogo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // ScaleToFit changes the shared hi image in place, so invoice headers drawn
                    // later in the same run place it at this scaled size as well.
                    hi.ScaleToFit(160f, 65f);

                    PdfPCell cLogo = new PdfPCell(hi);
                    cLogo.BorderWidth = 0;
                    cLogo.Padding = 0;
                    cLogo.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    cLogo.PaddingBottom = 0;
                    tLogo.AddCell(cLogo);

                    tTicketMasterTitle.AddCell(tLogo);
                }
                else
                {
                    tTicketMasterTitle.AddCell(" ");
                }
                tTicketMasterTitle.AddCell(" ");
                tTicketMasterTitle.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tTicketMasterTitle.AddCell(new Phrase("\r\r", TableDataFontBold));
                this.PDFDocument.Add(tTicketMasterTitle);
            }
        }
        #endregion

        /// <summary>
        /// Creates a fresh dtMain with columns 10/500/20/500/10 and new empty cellLeft and
        /// cellRight. AddHeader calls it once per header, so each page's block is independent of
        /// the last.
        /// </summary>
        private void GenerateMainTable()
        {
            //Initialise and Configure Table
            dtMain = new PdfPTable(new[] { 10f, 500f, 20f, 500f, 10f });
            dtMain.DefaultCell.Padding = 0;
            dtMain.SetWidths(new int[] { 10, 500, 20, 500, 10 });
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
        /// Same five-column layout for the footer block, recreated on each AddFooter call so the
        /// delivery address and totals are never added twice to one cell.
        /// </summary>
        private void GenerateMainBottomTable()
        {
            //Initialise and Configure Table
            dtMainBottom = new PdfPTable(new[] { 10f, 500f, 20f, 500f, 10f });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new int[] { 10, 500, 20, 500, 10 });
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
