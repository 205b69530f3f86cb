/*
 * Renders a list of ticket records into one in-memory PDF by drawing text, a table, an optional
 * image and ruled lines at absolute positions on the writer's direct content, so page margins play
 * no part in the layout. GeneratePDF stores the sender in the thread-static Sender field, opens
 * the document and hands the list to GenerateReportData. GenerateReportData draws the header and
 * background once before its loop. For each further ticket it writes the footer, starts a page and
 * redraws the header and background, and after the loop it adds the last footer. AddHeader needs
 * Sender set on the same thread, every drawing step needs the document open, and closing it after
 * optional print setup completes the PDF in the returned memory stream.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// Lays out an A4 conveyance note at fixed coordinates in PDF points, with the origin at the
    /// bottom left. Each ticket is drawn on its own page with its own header, background and
    /// footer.
    /// </summary>
    public class PDFTicket10 : PDFBase
    {
        /// <summary>
        /// Built once per instance from TableContentFontSize. The plain and bold variants are one
        /// point below it, and the larger variant is three points above it; the larger one is used
        /// by the field values, the table cells and most background labels.
        /// </summary>
        Font TableDataFont = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize - 1, BaseColor.BLACK);
        Font TableDataFontBold = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize - 1, Font.BOLD, BaseColor.BLACK);
        Font TableDataFontLarger = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize + 3, BaseColor.BLACK);

        BaseColor _cellShadeColour = new BaseColor(220, 210, 255);

        /// <summary>
        /// These statics are shared by every instance. Sender is held per thread, so a
        /// generation on another thread does not replace it.
        /// </summary>
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// Each thread starts with Sender as null, so GeneratePDF must set it on the same thread
        /// that then draws the header; on a thread where it was never set, AddHeader fails when it
        /// reads Sender.ImgTicketUrl.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        public static int CurrentRecord = 0;

        /// <summary>
        /// Bound to PDFDocument and DocumentMemoryStream in the constructor; every drawing method
        /// takes its DirectContent, which places content at the given coordinates regardless of the
        /// document margins.
        /// </summary>
        public PdfWriter pdfWrite;


        public PDFTicket10(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // Document takes margins in left, right, top, bottom order, so the arguments are
            // reordered from this constructor's left, top, right, bottom; since all drawing here
            // is absolute, the margins do not move any of the ticket layout.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            // The writer must be attached to the document before Open is called in GeneratePDF, or
            // nothing is written to the stream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // CloseStream is passed to the writer so the caller decides whether closing the
            // document also closes the memory stream.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Sender must be set before GenerateReportData because AddHeader reads
        /// Sender.ImgTicketUrl.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender, string printInteraction)
        {
            Sender = sender;
            PageFormatType = FormatType.Email;

            // Opening starts the first page, and GenerateReportData draws on it straight away, so
            // the call must follow Open and precede Close.
            PDFDocument.Open();
            // A null list fails at the foreach after the first header and background are drawn. An
            // empty list still yields one page with header, background and footer but no ticket
            // fields.
            GenerateReportData(data);

            if (!string.IsNullOrEmpty(printInteraction))
            {
                // Print setup runs after all pages are drawn and while the document is still open.
                SetupPrint(printInteraction, pdfWrite);
            }


            // The document must be closed before the stream is returned, because closing is what
            // finishes writing the PDF.
            PDFDocument.Close();

            try
            {
                // Setting Position fails if the writer has already closed the stream, and that
                // error is ignored.
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            // The caller receives the instance's own stream object, the one the writer filled.
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Draws directly onto the current page in a fixed sequence: header and background for page
        /// one, then for each ticket its fields, item table and optional cash values. A page's
        /// footer is added only when the next page is about to start, or after the loop for the
        /// last page, so there is one footer per page.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            AddHeader();
            AddBackground();

            var fontColour = BaseColor.BLACK;
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);

            // Every ticket after the first starts a new page, so tickets do not print over each
            // other.
            var firstTicket = true;
            foreach (var item in data)
            {
                if (!firstTicket)
                {
                    AddFooter();
                    PDFDocument.NewPage();
                    AddHeader();
                    AddBackground();
                }
                firstTicket = false;

                ct = new ColumnText(cb);
                // The ticket number sits under the "TICKET NUMBER" caption that AddBackground
                // draws over the same x range. Each ColumnText.Go call draws only what fits its
                // rectangle; text that overflows a column is not drawn anywhere else.
                ct.SetSimpleColumn(new iTextSharp.text.Phrase(item.TicketNo, TableDataFontLarger), 475, 730, 550, 780, 10, Element.ALIGN_LEFT);
                ct.Go();

                // Empty address parts are skipped, so lines move up. The null slots left at the
                // end join as trailing "\r" characters.
                var aLines = new string[7];
                // Seven slots exceed the six entries the delivery address can add (five parts plus
                // the telephone), so the index cannot run past the array. For example, only a name
                // and postcode on a non-order gives "Name\rPC" followed by five more "\r".
                var aLine = 0;
                if (!string.IsNullOrEmpty(item.DeliveryAddressName))
                {
                    aLines[aLine] = item.DeliveryAddressName;
                    aLine++;
                }
                if (!string.IsNullOrEmpty(item.DeliveryAddressLine1))
                {
                    aLines[aLine] = item.DeliveryAddressLine1;
                    aLine++;
                }
                if (!string.IsNullOrEmpty(item.DeliveryAddressLine2))
                {
                    aLines[aLine] = item.DeliveryAddressLine2;
                    aLine++;
                }
                if (!string.IsNullOrEmpty(item.DeliveryAddressLine3))
                {
                    aLines[aLine] = item.DeliveryAddressLine3;
                    aLine++;
                }
                if (!string.IsNullOrEmpty(item.DeliveryAddressPostcode))
                {
                    aLines[aLine] = item.DeliveryAddressPostcode;
                    aLine++;
                }
                // For orders the contact telephone is always added. Format turns null into an
                // empty line.
                if (item.IsOrder)
                {
                    aLines[aLine] = string.Format("{0}", item.DeliveryAddressContactTel);
                    aLine++;
                }

                // Address parts are joined with "\r" to put each one on its own line in the
                // column.
                var dAddress = string.Join("\r", aLines.ToArray());

                ct = new ColumnText(cb);
                Phrase delAddressPhrase = new Phrase(dAddress, TableDataFontLarger);
                // The delivery box starts at x=310, right of the x=290 divider drawn in
                // AddBackground, and its top at 700 is just under the "Delivery Address:" label;
                // at leading 12 its 100-point height holds about eight lines, enough for six
                // entries.
                ct.SetSimpleColumn(delAddressPhrase, 310, 600, 520, 700, 12, Element.ALIGN_LEFT);
                ct.Go();



                // Same scheme as the delivery address, but with a fourth address line and no
                // telephone, so at most six of the seven slots fill.
                var aaLines = new string[7];
                var aaLine = 0;
                if (!string.IsNullOrEmpty(item.AccountAddressName))
                {
                    aaLines[aaLine] = item.AccountAddressName;
                    aaLine++;
                }
                if (!string.IsNullOrEmpty(item.AccountAddressLine1))
                {
                    aaLines[aaLine] = item.AccountAddressLine1;
                    aaLine++;
                }
                if (!string.IsNullOrEmpty(item.AccountAddressLine2))
                {
                    aaLines[aaLine] = item.AccountAddressLine2;
                    aaLine++;
                }
                if (!string.IsNullOrEmpty(item.AccountAddressLine3))
                {
                    aaLines[aaLine] = item.AccountAddressLine3;
                    aaLine++;
                }
                if (!string.IsNullOrEmpty(item.AccountAddressLine4))
                {
                    aaLines[aaLine] = item.AccountAddressLine4;
                    aaLine++;
                }
                if (!string.IsNullOrEmpty(item.AccountAddressPostcode))
                {
                    aaLines[aaLine] = item.AccountAddressPostcode;
                    aaLine++;
                }

                var aaddress = string.Join("\r", aaLines.ToArray());

                ct = new ColumnText(cb);
                Phrase accountAddress = new Phrase(aaddress, TableDataFontLarger);
                // The account address column begins at y=700, where the "Customer:" label from
                // AddBackground ends.
                ct.SetSimpleColumn(accountAddress, 60, 600, 320, 700, 12, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(cb);
                // Customer number, external order number and delivery date share the 610 to 620
                // band with their labels from AddBackground, each value drawn to the right of its
                // label: at x=100, 300 and 480 against labels at 30, 200 and 410.
                ct.SetSimpleColumn(new iTextSharp.text.Phrase(item.AccountNo, TableDataFontLarger), 100, 610, 190, 620, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(cb);
                ct.SetSimpleColumn(new iTextSharp.text.Phrase(item.OrderNo, TableDataFontLarger), 300, 610, 490, 620, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(cb);
                // The date prints as two-digit day, two-digit month and four-digit year joined by
                // hyphens; a null Date formats as an empty string and leaves the slot blank.
                ct.SetSimpleColumn(new iTextSharp.text.Phrase(string.Format("{0:dd-MM-yyyy}", item.Date), TableDataFontLarger), 480, 610, 550, 620, 10, Element.ALIGN_LEFT);
                ct.Go();



                ct = new ColumnText(cb);
                // Driver and vehicle go in the 580 to 600 band between the rules at 580 and 602,
                // to the right of their labels at x=30 and x=200.
                ct.SetSimpleColumn(new iTextSharp.text.Phrase(item.Driver, TableDataFontLarger), 100, 580, 190, 600, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(cb);
                ct.SetSimpleColumn(new iTextSharp.text.Phrase(item.Vehicle, TableDataFontLarger), 290, 580, 490, 600, 10, Element.ALIGN_LEFT);
                ct.Go();

                // i counts the item rows written. The outer while runs the foreach only once,
                // because the foreach brings i up to rowCount.
                int i = 0;
                // A null TicketItems list throws here; an empty one skips the item rows and leaves
                // only the customer order row.
                var rowCount = item.TicketItems.Count;
                // The column widths 50, 330, 50, 55 and 45 add up to 530. Placed at x=30 the table
                // ends at 560, inside the ruled box from 20 to 570.
                var tableData = PDFBase.CreateTable(new float[5], 3.0f, 0, "none");
                // Absolute column widths are needed because WriteSelectedRows places the table by
                // coordinates rather than through the document flow.
                tableData.SetTotalWidth(new float[] { 50, 330, 50, 55, 45 });
                // A fixed height of zero lets each row grow to fit wrapped text, such as a long
                // description in the 330-point column.
                tableData.DefaultCell.FixedHeight = 0;
                if (rowCount > 0)
                {
                    while (i < rowCount)
                    {
                        foreach (var detail in item.TicketItems)
                        {
                            // Each pass adds five cells, one per column, so each detail fills
                            // exactly one row. The first column repeats the ticket-level number on
                            // every row rather than a value taken from the detail.
                            tableData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            // A batch ticket number takes precedence, with "CA" removed wherever
                            // it appears; otherwise the ticket number is shown.
                            tableData.AddCell(new iTextSharp.text.Phrase(string.IsNullOrEmpty(item.BatchTicketNo) ? item.TicketNo : item.BatchTicketNo.Replace("CA", ""), TableDataFontLarger));

                            tableData.AddCell(new iTextSharp.text.Phrase(detail.ProductDescription, TableDataFontLarger));

                            // Quantity is text, so no numeric formatting is applied; a null
                            // Quantity throws at Contains.
                            var quantity = detail.Quantity;
                            // Trims a trailing third decimal zero, so "5.000" becomes "5.00".
                            // Values such as "5.250" are left as they are.
                            if (quantity.Contains(".000"))
                            {
                                quantity = quantity.Replace(".000", ".00");
                            }
                            tableData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            tableData.AddCell(new iTextSharp.text.Phrase(quantity, TableDataFontLarger));
                            // The five cells follow the column headings drawn in AddBackground:
                            // number, description, quantity, VAT rate and unit. With the table at
                            // x=30, the column edges fall at 80, 410, 460, 515 and 560.
                            tableData.AddCell(new iTextSharp.text.Phrase(detail.VatRate.ToString(), TableDataFontLarger));
                            tableData.AddCell(new iTextSharp.text.Phrase(detail.Unit, TableDataFontLarger));

                            i++;
                        }
                    }

                }

                // The customer order row is always added after the item rows, so the table has i +
                // 1 rows.
                tableData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // The empty first cell places the customer order text in the description column; a
                // null CustomerOrderNo leaves only the prefix and its trailing space.
                tableData.AddCell(new iTextSharp.text.Phrase(""));
                tableData.AddCell(new iTextSharp.text.Phrase("Customer Order No. " + item.CustomerOrderNo, TableDataFontLarger));
                tableData.AddCell(new iTextSharp.text.Phrase(""));
                tableData.AddCell(new iTextSharp.text.Phrase(""));
                // With this fifth cell the last row is complete. WriteSelectedRows then draws rows
                // 0 up to but not including i + 1, so three items give rows 0 to 3: the items plus
                // this row. The rows hang downward from y=570, just under the column headings, and
                // all of them are written on the current page.
                tableData.AddCell(new iTextSharp.text.Phrase(""));

                //Write the table 
                tableData.WriteSelectedRows(0, i + 1, 30, 570, cb);


                // Labels start at x=470 and values at x=530, so a label wider than about 60 points
                // overlaps its value.
                if (item.PrintCashValues)
                {
                    // The three totals sit inside the item table frame, between the x=460 divider
                    // and the right edge: Nett at y=170, Vat at y=155 and Gross at y=125. Gross is
                    // therefore 30 points below Vat, while Vat is 15 below Nett.
                    ct = new ColumnText(cb);
                    ct.SetSimpleColumn(new iTextSharp.text.Phrase("Nett", TableDataFontLarger), 470, 170, 600, 180, 10, Element.ALIGN_LEFT);
                    ct.Go();

                    ct = new ColumnText(cb);
                    ct.SetSimpleColumn(new iTextSharp.text.Phrase(item.PaymentNett, TableDataFontLarger), 530, 170, 600, 180, 10, Element.ALIGN_LEFT);
                    ct.Go();

                    ct = new ColumnText(cb);
                    ct.SetSimpleColumn(new iTextSharp.text.Phrase("Vat", TableDataFontLarger), 470, 155, 600, 165, 10, Element.ALIGN_LEFT);
                    ct.Go();

                    ct = new ColumnText(cb);
                    ct.SetSimpleColumn(new iTextSharp.text.Phrase(item.PaymentVatt, TableDataFontLarger), 530, 155, 600, 165, 10, Element.ALIGN_LEFT);
                    ct.Go();

                    ct = new ColumnText(cb);
                    ct.SetSimpleColumn(new iTextSharp.text.Phrase("Gross", TableDataFontLarger), 470, 125, 600, 135, 10, Element.ALIGN_LEFT);
                    ct.Go();

                    ct = new ColumnText(cb);
                    ct.SetSimpleColumn(new iTextSharp.text.Phrase(item.PaymentGross, TableDataFontLarger), 530, 125, 600, 135, 10, Element.ALIGN_LEFT);
                    ct.Go();
                }

            }

            // Closes out the last page, or the only page when the list is empty.
            AddFooter();
        }

        /// <summary>
        /// Draws on whichever page is current, so GenerateReportData calls it once per page right
        /// after that page starts; it reads Sender, which must be non-null on this thread.
        /// </summary>
        protected void AddHeader()
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            // This colour is used for every header line except the small bold reference text under
            // the logo, which is black.
            var sgColor = new BaseColor(32, 184, 2);

            // The logo is optional. When no image comes back, the rest of the header is still
            // drawn.
            var imgLogo = TransalateImageUrlToImage(Sender.ImgTicketUrl);
            if (imgLogo != null)
            {
                // SetAbsolutePosition fixes the image's bottom-left corner at (490, 730).
                // ScaleToFit keeps the aspect ratio, so the logo spans at most 30 by 30 points up
                // and to the right of that corner.
                imgLogo.SetAbsolutePosition(490, 730);
                imgLogo.ScaleToFit(30, 30);
                cb.AddImage(imgLogo);
            }


            ColumnText ctConv = new ColumnText(cb);
            iTextSharp.text.Phrase conv = new iTextSharp.text.Phrase("CONVEYANCE NOTE", FontFactory.GetFont(FontFactory.HELVETICA, 14, Font.BOLD, sgColor));
            ctConv.SetSimpleColumn(conv, 240, 800, 390, 812, 12, Element.ALIGN_LEFT);
            ctConv.Go();
            ctConv = new ColumnText(cb);
            iTextSharp.text.Phrase conv1 = new iTextSharp.text.Phrase("FM 20748", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK));
            // Centred across x=470 to 538, the same span as the ticket-number box in
            // AddBackground, so it lines up with that box.
            ctConv.SetSimpleColumn(conv1, 470, 717, 538, 727, 6, Element.ALIGN_CENTER);
            ctConv.Go();

            ctConv = new ColumnText(cb);
            // The 30-point name with leading 28 in a column 40 points tall leaves room for one
            // line only; any part that would wrap past the 300-point width is not drawn.
            iTextSharp.text.Phrase sphrase = new iTextSharp.text.Phrase("HILLCREST MATERIALS PLC", FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 30, Font.BOLD, sgColor));
            ctConv.SetSimpleColumn(sphrase, 200, 760, 500, 800, 28, Element.ALIGN_LEFT);
            ctConv.Go();

            ctConv = new ColumnText(cb);
            iTextSharp.text.Phrase stPhrase = new iTextSharp.text.Phrase("Example Pit, Sample Lane, Exampletown, Sampleshire AB1 2CD\r\n" +
                                                                    "Telephone 01000 000001    Facsimile 01000 000002\r\n" +
                                                                    "VAT Registration No. G.B. 000 000000", FontFactory.GetFont(FontFactory.HELVETICA, 11, Font.NORMAL, sgColor));
            // Newlines inside a Phrase start new lines in ColumnText. The leading of 9 is smaller
            // than the 11-point type, so these three centred lines sit close together.
            ctConv.SetSimpleColumn(stPhrase, 100, 740, 500, 770, 9, Element.ALIGN_CENTER);
            ctConv.Go();
            ctConv = new ColumnText(cb);
            iTextSharp.text.Phrase orderPhrase = new iTextSharp.text.Phrase("Ready Mixed Concrete Orders\r\n" +
                                                                    "Northtown 01000 000003    Southtown 01000 000004", FontFactory.GetFont(FontFactory.HELVETICA, 11, Font.NORMAL, sgColor));
            // Placed directly below the address block, whose column ends at y=740, where this one
            // begins.
            ctConv.SetSimpleColumn(orderPhrase, 100, 720, 500, 740, 9, Element.ALIGN_CENTER);
            ctConv.Go();

            ctConv = new ColumnText(cb);
            iTextSharp.text.Phrase servicesPhrase = new iTextSharp.text.Phrase("Ready Mixed Concrete\r\n\r\nConcrete Products\r\n\r\nReconstructed Stone\r\n\r\nStone and Sand Merchants", FontFactory.GetFont(FontFactory.HELVETICA, 11, Font.NORMAL, sgColor));
            // The doubled newlines put a blank line between the four services, seven lines in all,
            // which at leading 9 take about 63 of the column's 80 points.
            ctConv.SetSimpleColumn(servicesPhrase, 40, 720, 150, 800, 9, Element.ALIGN_LEFT);
            ctConv.Go();
        }

        /// <summary>
        /// Everything here lies between y=10 and y=110, below the item table's bottom rule at
        /// y=115. The signature prompts take the right side from x=400, and the terms text takes
        /// the left side from x=40 to 380.
        /// </summary>
        protected void AddFooter()
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ctConv = new ColumnText(cb);
            iTextSharp.text.Phrase sign = new iTextSharp.text.Phrase("Signed", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK));
            ctConv.SetSimpleColumn(sign, 400, 100, 550, 110, 9, Element.ALIGN_LEFT);
            ctConv.Go();

            ctConv = new ColumnText(cb);
            iTextSharp.text.Phrase stSign = new iTextSharp.text.Phrase(".....................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK));
            ctConv.SetSimpleColumn(stSign, 400, 70, 570, 80, 9, Element.ALIGN_LEFT);
            ctConv.Go();

            ctConv = new ColumnText(cb);
            iTextSharp.text.Phrase pName = new iTextSharp.text.Phrase("Print Name", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK));
            ctConv.SetSimpleColumn(pName, 400, 50, 550, 60, 9, Element.ALIGN_LEFT);
            ctConv.Go();

            ctConv = new ColumnText(cb);
            iTextSharp.text.Phrase pName1 = new iTextSharp.text.Phrase("....................................................................................", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK));
            ctConv.SetSimpleColumn(pName1, 400, 20, 570, 30, 9, Element.ALIGN_LEFT);
            ctConv.Go();

            ctConv = new ColumnText(cb);
            iTextSharp.text.Phrase st1 = new iTextSharp.text.Phrase("All goods are sold subject to our terms and conditions of sale\r\n" + "copies of which are available on request.", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK));
            // At leading 10, the two terms lines fill this 20-point box; the notices below follow
            // in boxes stacked downward to y=40.
            ctConv.SetSimpleColumn(st1, 40, 90, 380, 110, 10, Element.ALIGN_LEFT);
            ctConv.Go();

            ctConv = new ColumnText(cb);
            iTextSharp.text.Phrase ph = new iTextSharp.text.Phrase("DELIVERIES OFF THE HIGHWAY ARE AT THE PURCHASERS RISK ONLY.", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK));
            ctConv.SetSimpleColumn(ph, 40, 75, 380, 85, 10, Element.ALIGN_LEFT);
            ctConv.Go();

            ctConv = new ColumnText(cb);
            iTextSharp.text.Phrase phh = new iTextSharp.text.Phrase("Hillcrest Materials or its agents will not accept responsibility for any damage cause by" + "\r\n" + "a vehicle when directed off the highway by the customer.", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK));
            ctConv.SetSimpleColumn(phh, 40, 55, 380, 75, 10, Element.ALIGN_LEFT);
            ctConv.Go();

            ctConv = new ColumnText(cb);
            iTextSharp.text.Phrase gd = new iTextSharp.text.Phrase("Goods recieved in good condition.", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK));
            ctConv.SetSimpleColumn(gd, 40, 40, 450, 50, 10, Element.ALIGN_LEFT);
            ctConv.Go();

            ctConv = new ColumnText(cb);
            iTextSharp.text.Phrase st = new iTextSharp.text.Phrase("THE PRODUCTS MARKED CE COMPLY TO CE REQUIREMENTS. FULL DETAILS AND DECLARATION OR PERFORMANCE OF CE MARKED PRODUCTS CAN BE FOUND AT WWW.HILLCREST.EXAMPLE. PRODUCTS NOT MARKED CE DO NOT REQUIRE A CE MARK", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK));
            // At leading 8, the 30-point box holds about three lines of this 8-point text across
            // 340 points; words that do not fit are left undrawn.
            ctConv.SetSimpleColumn(st, 40, 10, 380, 40, 8, Element.ALIGN_LEFT);
            ctConv.Go();
        }

        /// <summary>
        /// Draws the static labels and the ruled frame for the current page; GenerateReportData
        /// calls it after AddHeader on each page, so the field values land inside these boxes.
        /// </summary>
        private void AddBackground()
        {
            var fontColour = BaseColor.BLACK;
            var headerColor = new BaseColor(0, 153, 128);
            PdfContentByte cb = pdfWrite.DirectContent;


            cb.SetColorFill(new BaseColor(0, 153, 128));
            // Filled box behind the white "TICKET NUMBER" caption. Its outline is stroked later at
            // the same x positions, 470 to 538.
            cb.Rectangle(470, 780, 68, 12);
            cb.Fill();

            ColumnText ct = new ColumnText(cb);
            Phrase address = new Phrase("TICKET NUMBER", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.WHITE));
            // The white caption is drawn after Fill, so it appears on top of the filled box rather
            // than being covered by it.
            ct.SetSimpleColumn(address, 475, 780, 600, 790, 7, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase cust = new Phrase("Customer:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, fontColour));
            // The labels sit in the 700 to 709 band, just inside the top rule at 710 and above the
            // address columns that GenerateReportData fills from 700 downward.
            ct.SetSimpleColumn(cust, 40, 700, 100, 709, 9, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase delAddress = new Phrase("Delivery Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, fontColour));
            ct.SetSimpleColumn(delAddress, 300, 700, 520, 709, 9, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // Only the labels are drawn here; GenerateReportData writes each value further right
            // in the same band.
            ct.SetSimpleColumn(new Phrase("Customer No.", TableDataFontLarger), 30, 610, 190, 620, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase("External Order No.", TableDataFontLarger), 200, 610, 490, 620, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase("Delivery Date", TableDataFontLarger), 410, 610, 530, 620, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase("Driver's Name", TableDataFontLarger), 30, 580, 190, 600, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase("Vehicle Reg. No.", TableDataFontLarger), 200, 580, 490, 600, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // Column headings occupy 570 to 580, directly above the table that GenerateReportData
            // writes downward from y=570.
            ct.SetSimpleColumn(new Phrase("No.", TableDataFontLarger), 25, 570, 60, 580, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase("Description", TableDataFontLarger), 85, 570, 150, 580, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase("Quantity", TableDataFontLarger), 410, 570, 450, 580, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase("Vat Rate", TableDataFontLarger), 465, 570, 500, 580, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase("Unit", TableDataFontLarger), 520, 570, 550, 580, 10, Element.ALIGN_LEFT);
            ct.Go();

            // SaveState and RestoreState keep the line width and stroke colour from affecting
            // anything drawn afterwards.
            cb.SaveState();
            cb.SetLineWidth(0.3f);
            cb.SetColorStroke(fontColour);
            // Outlines the ticket-number box on three sides from 765 to 780; its top edge is left
            // open where the filled caption strip begins at 780.
            cb.MoveTo(470, 780);
            cb.LineTo(470, 765);
            cb.LineTo(538, 765);
            cb.LineTo(538, 780);

            // The rules below frame the address boxes, the order and driver rows, and the item
            // table. The x positions 80, 405, 460 and 515 divide the table's columns.
            cb.MoveTo(20, 710);
            cb.LineTo(570, 710);
            cb.LineTo(570, 625);
            cb.LineTo(20, 625);
            cb.LineTo(20, 710);
            // The divider at x=290 separates the customer and delivery address boxes.
            cb.MoveTo(290, 710);
            cb.LineTo(290, 625);
            // A second box from 625 down to 580 holds the order row and the driver row, split by
            // the horizontal rule at 602 and by verticals at 195 and 405.
            cb.MoveTo(20, 625);
            cb.LineTo(20, 580);
            cb.LineTo(570, 580);
            cb.LineTo(570, 625);
            cb.MoveTo(20, 602);
            cb.LineTo(570, 602);
            cb.MoveTo(195, 625);
            cb.LineTo(195, 580);
            cb.MoveTo(405, 625);
            cb.LineTo(405, 580);
            // The item table frame runs from 580 down to 115, leaving the space below it for the
            // footer.
            cb.MoveTo(20, 580);
            cb.LineTo(20, 115);
            cb.LineTo(570, 115);
            cb.LineTo(570, 580);
            cb.MoveTo(515, 580);
            cb.LineTo(515, 115);
            cb.MoveTo(405, 580);
            cb.LineTo(405, 115);
            cb.MoveTo(460, 580);
            cb.LineTo(460, 115);
            cb.MoveTo(80, 580);
            cb.LineTo(80, 115);
            // Stroke paints every subpath built since SaveState in one operation, including the
            // ticket-box outline, using the 0.3-point black line.
            cb.Stroke();
            cb.RestoreState();


        }
    }   
}
