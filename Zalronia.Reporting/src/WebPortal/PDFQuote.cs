/*
 * Builds an A4 PDF of one or more quotes into a MemoryStream with iTextSharp. The constructor
 * binds a Document and a PdfWriter to that stream. GeneratePDF stores the quote list and sets the
 * per-thread Sender and PageFooter, then opens the document and fills it through
 * GenerateReportData. For each quote, GenerateReportData adds a sender and logo header, a delivery
 * address beside the quote details, and a table of item lines. On every page end, the nested
 * itsEvents handler draws a footer with an address and totals from PageFooter; it reads the static
 * fields because it holds no reference to the PDFQuote instance. The document is closed inside
 * GeneratePDF, so each instance can produce only one PDF.
 */
using FenbeNia.Quotes;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Collections.Generic;
using System.IO;
using System.Web;


namespace Zalronia.Reporting.WebPortal
{
    public class PDFQuote : PDFBase
    {
        /// <summary>
        /// Rebuilt for every quote by GenerateMainTable, so each quote gets its own header table
        /// rather than appending rows to the previous one.
        /// </summary>
        PdfPTable dtMain;
        PdfPCell cellLeft;
        PdfPCell cellRight;

        PdfPTable dtDetails;
        PdfPCell cellCenter;
        
        PdfPTable dtMainBottom;
        PdfPCell cellLeftBottom;
        PdfPCell cellRightBottom;

        List<QuoteHelper.QuoteObject> _reportItems;

        /// <summary>
        /// Static so the nested itsEvents class can use the same font family without a reference to
        /// an instance.
        /// </summary>
        static string _fonttype = FontFactory.HELVETICA;

        /// <summary>
        /// Static per thread, so PDFQuote instances on the same thread share these. The page event
        /// reads them without a reference to the instance; generations on other threads keep
        /// their own sender and footer.
        /// </summary>
        [System.ThreadStatic]
        public static WebPortalBase.CompanyInformation Sender;
        /// <summary>
        /// Must be assigned before PDFDocument.Open, because the page event fires during Add and
        /// Close; GeneratePDF assigns it first.
        /// </summary>
        [System.ThreadStatic]
        public static QuotePageFooter PageFooter;

        /// <summary>
        /// The bottom margin is fixed at 150 points, so body content stops above the footer that
        /// OnEndPage draws from y = 130 downward.
        /// </summary>
        public PDFQuote(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen = false)
        {
            PDFDocument = new Document(
            PageSize.A4,
                paddingLeft,
                paddingRight,
                paddingTop,
            150);

            DocumentMemoryStream = new MemoryStream();
            PdfWriter writer = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Registers the footer drawing; without this handler no footer appears on any page.
            writer.PageEvent = new itsEvents();
            // When closeWriterOpen is false, closing the document also closes
            // DocumentMemoryStream.
            writer.CloseStream = !closeWriterOpen;
        }

        /// <summary>
        /// Call this once per instance: after PDFDocument.Close the document cannot be reopened.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<QuoteHelper.QuoteObject> reportItems, WebPortalBase.CompanyInformation sender, QuotePageFooter pagefooter)
        {
            ReportTitle = reportTitle;
            _reportItems = reportItems;
            Sender = sender;
            PageFooter = pagefooter;

            PDFDocument.Open();

            GenerateReportData();

            // Close finishes the last page, so OnEndPage runs its final time here, and the PDF
            // bytes are flushed into the stream.
            PDFDocument.Close();

            // If the stream was closed along with the document, setting Position throws
            // ObjectDisposedException, and the empty catch swallows it. Only when closeWriterOpen
            // was true is the returned stream rewound to 0, ready to read.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch { }
            return DocumentMemoryStream;
        }

        void GenerateReportData()
        {            
            var _fontColor = BaseColor.BLACK;

            // Quotes are added one after another with no explicit page break, so a new quote
            // starts wherever the previous one ended. Every page still shows the single
            // PageFooter.
            foreach (QuoteHelper.QuoteObject o in _reportItems)
            {
                PDFDocument.Add(new Phrase("\r\n", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));

                GenerateMainTable();
                
                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont(_fonttype, 2, Font.NORMAL, BaseColor.BLACK)));

                //Sender name and address
                PdfPCell cellLhs = new PdfPCell();
                cellLhs.BorderWidth = 0.0f;
                // The parts are joined with carriage returns, so an empty address part still takes
                // its place in the sequence.
                cellLhs.AddElement(new Phrase(
                    string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r\n{5}",
                        Sender.Name,
                        Sender.Address1,
                        Sender.Address2,
                        Sender.Address3,
                        Sender.Town,
                        Sender.Postcode),
                        FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.DARK_GRAY)));

                //Company Logo and quote heading                                            
                PdfPTable dtPageHeader = CreateTable(new[] { 100f }, 3, 1);
                dtPageHeader.DefaultCell.BorderWidth = 0f;

                //Company Logo
                if (Sender.Img != null)
                {
                    // ScalePercent is relative to the image's original size, so calling it again
                    // for each quote keeps the logo at 50% instead of shrinking it further.
                    Sender.Img.ScalePercent(50f);

                    // The logo cell is also stored in the cellRight field.
                    PdfPCell cellLogo = cellRight = new PdfPCell(Sender.Img);
                    cellLogo.BorderWidth = 0.0f;
                    cellLogo.Padding = 10f;
                    cellLogo.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                    cellLogo.PaddingBottom = 0;
                    // dtPageHeader has one column, so the logo and the "Quote" heading stack as
                    // two rows. When Img is null the table gets no cells.
                    dtPageHeader.AddCell(cellLogo);

                    PdfPCell cellQuote = new PdfPCell(new Phrase("\nQuote\r\n", FontFactory.GetFont(_fonttype, 12, Font.BOLD, BaseColor.BLACK)));
                    cellQuote.BorderWidth = 0.0f;
                    cellQuote.Padding = 10f;
                    cellQuote.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                    dtPageHeader.AddCell(cellQuote);
                }

                //add to main cell
                dtMain.AddCell(" ");
                dtMain.AddCell(cellLhs);
                dtMain.AddCell(" ");
                dtMain.AddCell(dtPageHeader);
                dtMain.AddCell(" ");

                PDFDocument.Add(dtMain);

                PDFDocument.Add(new Phrase("\r\n", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));

                // The relative widths 10:500:10:500:10 give the two content columns about 48% of
                // the width each (500 of 1030).
                PdfPTable table2 = CreateTable(new[] { 10f, 500f, 10f, 500f, 10f }, 3, 1);

                table2.AddCell(new Phrase(""));

                //Delivery Address
                PdfPCell deliveryName = new PdfPCell();
                deliveryName.BorderWidth = 0.0f;
                deliveryName.AddElement(new Phrase(
                    "Delivery Address:",
                        FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));

                deliveryName.AddElement(new Phrase(
                    string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}",
                        o.DeliveryAddressName,
                        o.DeliveryAddressLine1,
                        o.DeliveryAddressLine2,
                        o.DeliveryAddressLine3,
                        o.DeliveryAddressTown,
                        o.DeliveryAddressPostcode),
                        FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));

                table2.AddCell(deliveryName);

                table2.AddCell(new Phrase(""));


                // A two-column table of label and value pairs. The 30:70 split gives labels 30% of
                // the nested table's width.
                PdfPTable _ticketHeader = CreateTable(new[] { 30f, 70f }, 3, 1);
                _ticketHeader.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                _ticketHeader.AddCell(new Phrase("Quote No", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                // This zero right padding stays on the default cell for every later cell in this
                // table, labels included. Only the first label and its value use the earlier
                // padding.
                _ticketHeader.DefaultCell.PaddingRight = 0;
                _ticketHeader.AddCell(new Phrase(o.Id.ToString(), FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));

                _ticketHeader.AddCell(new Phrase("Date", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                _ticketHeader.DefaultCell.PaddingRight = 0;
                // QuoteRequested, QuoteExpires and DeliveryDate must all have values; calling
                // .Value on a null Nullable throws InvalidOperationException. With the "dd MMM
                // yyyy" pattern, 5 March 2024 prints as "05 Mar 2024" in an English culture.
                _ticketHeader.AddCell(new Phrase(o.QuoteRequested.Value.ToString("dd MMM yyyy"), FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));

                _ticketHeader.AddCell(new Phrase("Expires", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                _ticketHeader.DefaultCell.PaddingRight = 0;
                _ticketHeader.AddCell(new Phrase(o.QuoteExpires.Value.ToString("dd MMM yyyy"), FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));

                _ticketHeader.AddCell(new Phrase("Delivery", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                _ticketHeader.DefaultCell.PaddingRight = 0;
                _ticketHeader.AddCell(new Phrase(o.DeliveryDate.Value.ToString("dd MMM yyyy"), FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));

                // The empty label and value pair leaves a blank row between the dates and the
                // contact details.
                _ticketHeader.AddCell(new Phrase("", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                _ticketHeader.DefaultCell.PaddingRight = 0;
                _ticketHeader.AddCell(new Phrase("", FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));

                _ticketHeader.AddCell(new Phrase("Mobile", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                _ticketHeader.DefaultCell.PaddingRight = 0;
                _ticketHeader.AddCell(new Phrase(o.Mobile, FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));

                _ticketHeader.AddCell(new Phrase("Email", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                _ticketHeader.DefaultCell.PaddingRight = 0;
                _ticketHeader.AddCell(new Phrase(o.Email, FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));

                table2.AddCell(_ticketHeader);

                table2.AddCell(new Phrase(""));

                PDFDocument.Add(table2);


                PDFDocument.Add(new Phrase("\r\n\r\n", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));

                // There are eight columns: a 5-unit spacer at each edge, a 100-unit description
                // column, and five 40-unit number columns. Of 310 units, the description gets
                // about 32%. The header row and every item row must each add exactly eight cells
                // to stay aligned.
                var items = PDFBase.CreateTable(new[] { 5f, 100f, 40f, 40f, 40f, 40f, 40f, 5f }, 3, 0);

                items.AddCell(new Phrase("", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                items.AddCell(new Phrase("Description", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                items.AddCell(new Phrase("Quantity", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                items.AddCell(new Phrase("Price", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                items.AddCell(new Phrase("Tax", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                items.AddCell(new Phrase("VAT", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                items.AddCell(new Phrase("Total", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                items.AddCell(new Phrase("", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));

                // Every item adds eight cells, so each item fills exactly one row. A quote with no
                // items leaves the table with only its header row.
                foreach (QuoteHelper.QuoteItemObject q in o.items)
                {
                    //Add a single product line
                    items.AddCell(new Phrase("", FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));
                    items.DefaultCell.BorderColorBottom = BaseColor.LIGHT_GRAY;
                    // Changes the default cell's bottom border before the next cells are added;
                    // cells added earlier keep the settings they were created with.
                    items.DefaultCell.BorderWidthBottom = 0f;
                    items.AddCell(new Phrase(q.description.ToString(), FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));
                    items.AddCell(new Phrase(q.quantity.ToString(), FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));
                    // "#,##0.00" always shows two decimals and groups thousands using the current
                    // culture. For example, 1234.5 prints as "1,234.50" in en-GB.
                    items.AddCell(new Phrase(q.productPrice.ToString("#,##0.00"), FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));
                    items.AddCell(new Phrase(q.taxAmount.ToString("#,##0.00"), FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));
                    items.AddCell(new Phrase(q.vatAmount.ToString("#,##0.00"), FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));
                    items.AddCell(new Phrase(q.total.ToString("#,##0.00"), FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));
                    // an empty cell with colspan 6
                    PdfPCell empty = new PdfPCell(new Phrase("", FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));
                    empty.BorderColorBottom = BaseColor.LIGHT_GRAY;
                    empty.BorderWidth = 0;
                    empty.PaddingLeft = 3;
                    empty.BorderWidthBottom = 0.4f;
                    empty.Colspan = 6;
                    items.DefaultCell.BorderColorBottom = BaseColor.LIGHT_GRAY;
                    items.DefaultCell.BorderWidthBottom = 0f;
                    items.AddCell(new Phrase("", FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(items);

                PDFDocument.Add(new Phrase("\r\n\r\n", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));

                PDFDocument.Add(new Phrase("\r\n", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
            }

        }

        /// <summary>
        /// Only dtMain and cellLeft are rebuilt here. The 10:500:20:500:10 widths give two columns
        /// of about 48% each (500 of 1040), separated by a 20-unit gutter.
        /// </summary>
        void GenerateMainTable()
        {
            dtMain = new PdfPTable(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMain.DefaultCell.Padding = 0;
            dtMain.SetWidths(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMain.WidthPercentage = 100;
            dtMain.DefaultCell.BorderWidth = 0.0f;

            cellLeft = new PdfPCell();
            cellLeft.BorderWidth = 0.0f;
            cellLeft.Padding = 0;
        }

        /// <summary>
        /// A three-column layout whose centre column takes 1020 of 1040 units, about 98% of the
        /// width.
        /// </summary>
        void GenerateTicketDetailsTable()
        {
            dtDetails = new PdfPTable(new float[] { 10f, 1020f, 10f });
            dtDetails.DefaultCell.Padding = 0;
            dtDetails.SetWidths(new float[] { 10f, 1020f, 10f });
            dtDetails.WidthPercentage = 100;
            dtDetails.DefaultCell.BorderWidth = 0.0f;

            cellCenter = new PdfPCell();
            cellCenter.BorderWidth = 0.0f;
            cellCenter.Padding = 0;
        }

        /// <summary>
        /// Same five-column layout as GenerateMainTable, plus fresh borderless, unpadded left and
        /// right cells.
        /// </summary>
        void GenerateMainBottomTable()
        {
            dtMainBottom = new PdfPTable(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMainBottom.WidthPercentage = 100;
            dtMainBottom.DefaultCell.BorderWidth = 0.0f;

            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0.0f;
            cellLeftBottom.Padding = 0;

            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0.0f;
            cellRightBottom.Padding = 0;
        }

// ReSharper disable once InconsistentNaming
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Nothing is drawn at the start of a page; all page decoration happens in OnEndPage.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // PageFooter.Used defaults to false, so the footer is drawn only when the caller
                // sets it. The same address and totals then repeat on every page; they are taken
                // from PageFooter and not computed from the quote items.
                if (PageFooter.Used)
                {
                    PdfPTable footerTable = new PdfPTable(new float[] { 15f, 500f, 80f, 440f, 15f });
                    // The footer table's total width is the page width. The relative widths
                    // 15:500:80:440:15 divide it, so the address column gets about 48% (500 of
                    // 1050).
                    footerTable.TotalWidth = document.PageSize.Width;
                    footerTable.DefaultCell.BorderWidth = 0.0f;

                    footerTable.AddCell(new Phrase(""));

                    //footer address
                    PdfPCell deliveryName = new PdfPCell();
                    deliveryName.BorderWidth = 0.0f;
                    deliveryName.AddElement(new Phrase("", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));

                    deliveryName.AddElement(new Phrase(
                        string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}",
                            PageFooter.Address.Address1,
                            PageFooter.Address.Address2,
                            PageFooter.Address.Address3,
                            PageFooter.Address.Address4,
                            PageFooter.Address.Address5,
                            PageFooter.Address.Postcode),
                            FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));
                    
                    footerTable.AddCell(deliveryName);

                    footerTable.AddCell(new Phrase(""));

                    //nett, vat, total
                    PdfPTable footerTotals = new PdfPTable(new float[] { 50f, 50f });
                    footerTotals.WidthPercentage = 100;
                    footerTotals.DefaultCell.BorderWidth = 0.0f;
                    footerTotals.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                    footerTotals.AddCell(new Phrase("Nett", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                    // Value cells get 48 points of right padding, which sets the numbers in from
                    // the right edge, while each label resets the padding to 0 first.
                    footerTotals.DefaultCell.PaddingRight = 48;
                    footerTotals.AddCell(new Phrase(PageFooter.Nett, FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));

                    footerTotals.DefaultCell.PaddingRight = 0;
                    footerTotals.AddCell(new Phrase("VAT", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                    footerTotals.DefaultCell.PaddingRight = 48;
                    footerTotals.AddCell(new Phrase(PageFooter.Vat, FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));

                    footerTotals.DefaultCell.PaddingRight = 0;
                    footerTotals.AddCell(new Phrase("Total", FontFactory.GetFont(_fonttype, 8, Font.BOLD, BaseColor.BLACK)));
                    footerTotals.DefaultCell.PaddingRight = 48;
                    footerTotals.AddCell(new Phrase(PageFooter.Total, FontFactory.GetFont(_fonttype, 8, Font.NORMAL, BaseColor.BLACK)));

                    footerTable.AddCell(footerTotals);

                    footerTable.AddCell(new Phrase(""));

                    // Rows 0 to -1 means all rows. They are written directly onto the page, with
                    // the top-left corner at the left margin and y = 130 measured from the bottom
                    // of the page. This sits below the 150-point bottom margin set in the
                    // constructor.
                    footerTable.WriteSelectedRows(0, -1, document.LeftMargin, 130f, writer.DirectContent);
                }
            }

            /// <summary>
            /// Writes one line of text straight onto the page content at the given coordinates. It
            /// uses non-embedded Helvetica with CP1252 encoding, so only Windows-1252 characters
            /// can be shown.
            /// </summary>
            void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte content = writer.DirectContent;
                content.BeginText();
                content.SetTextMatrix(left, top);
                content.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                content.ShowText(text);
                content.EndText();
            }
        }

        /// <summary>
        /// Holds the data that OnEndPage prints. Nett, Vat and Total are preformatted strings
        /// printed as given.
        /// </summary>
        public class QuotePageFooter
        {
            bool _used = false;
            public bool Used
            {
                get
                {
                    return _used;
                }
                set
                {
                    _used = value;
                }
            }
            public Address Address { get; set; }
            public string Nett { get; set; }
            public string Vat { get; set; }
            public string Total { get; set; }

            public QuotePageFooter()
            {
                // Address starts as an empty instance, so a footer whose address was never filled
                // prints blank lines instead of failing on a null Address.
                Address = new Address();
            }
        }
    }
}
