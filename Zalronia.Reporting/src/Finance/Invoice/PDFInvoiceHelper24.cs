/*
 * Builds a PDF of invoices in memory with iTextSharp and returns the stream, one or more A4 pages
 * per invoice item. GeneratePDF stores the title, items, sender and settings, opens the document,
 * lets GenerateReportData walk the items, then closes it. Every drawing method reads the current
 * item through the thread-static CurrentRecord index instead of taking it as a parameter. For each
 * item the product lines may first be merged into grouped rows, then are split into pages whose
 * row budget depends on credit, contract and message flags. Each page gets background labels, an
 * address header, a rows table and a footer, with totals only on the item's last page. Invoice
 * pages are drawn at absolute coordinates on the writer's direct content, while the ticket methods
 * add flowing tables through PDFDocument.Add.
 */
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using OfficeOpenXml;
using Rectangle = iTextSharp.text.Rectangle;
using FenbeNia;
using FenbeNia.Transactions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.UI.DataVisualization.Charting;

using static FenbeNia.Transactions.TransactionSkipReportHelper;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// The document, writer and stream belong to each instance and are created in the constructor.
    /// Which item is being drawn lives in thread-static fields shared by all instances on the
    /// thread, and GeneratePDF and GenerateReportData set them.
    /// </summary>
    public class PDFInvoiceHelper24 : PDFInvoiceBase
    {
        /// <summary>
        /// This field is static per thread, so every instance on the thread shares it.
        /// GeneratePDF sets it before any drawing starts.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        /// <summary>
        /// Settings for the whole run. GenerateReportData overwrites AddressPosition and
        /// ContractServicesHeaderMessage on this object per item, so the caller's object is
        /// changed, not a private copy.
        /// </summary>
        private ExtraSettings extraSettings;


        /// <summary>
        /// Index of the report item being drawn. It is static per thread, so it is shared across
        /// instances on the thread, and every drawing method reads it instead of taking the item as
        /// a parameter.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;

        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream in the constructor. Its
        /// DirectContent is the layer that all the absolute-position drawing below writes on,
        /// regardless of the document's margins.
        /// </summary>
        public iTextSharp.text.pdf.PdfWriter pdfWrite;

        /// <summary>
        /// Loaded once per run from the sender's header image URL in GenerateReportData.
        /// AddBackground draws it only when it is not null.
        /// </summary>
        private iTextSharp.text.Image hi;
        /// <summary>
        /// Loaded once per run from the sender's footer image URL in GenerateReportData.
        /// </summary>
        private iTextSharp.text.Image fi;
        /// <summary>
        /// Reset to 1 at the start of each invoice item in GenerateReportData.
        /// </summary>
        public int pageNo = 1;

        //Styling
        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);       
        /// <summary>
        /// The data fonts are one point either side of TableContentFontSize from the base class, so
        /// changing that base size moves all four together.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize - 1, BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize - 1, Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontLarger = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize + 1, BaseColor.BLACK);
        private Font TableDataFontLargerBold = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize + 1, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// Hex colour string that AddContractAdvanceRows parses with WebColors.GetRgbColor to shade
        /// two of its header cells.
        /// </summary>
        private string _advanceHighlightColor = "#E2E2E2";

        /// <summary>
        /// Leaves the writer's CloseStream at its default of true, so closing the document also
        /// closes DocumentMemoryStream. GeneratePDF still returns that stream.
        /// </summary>
        public PDFInvoiceHelper24(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // The parameters arrive as left, top, right, bottom, but Document takes left, right,
            // top, bottom, so the arguments are reordered here.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance registers the writer as a listener on PDFDocument, so each Add and
            // NewPage on the document is written into the memory stream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Attaches itsEvents so that iTextSharp calls its page start and page end hooks for
            // each page.
            pdfWrite.PageEvent = new itsEvents();

        }

        /// <summary>
        /// Same set-up as the four-argument constructor, but the caller chooses CloseStream.
        /// Passing false keeps DocumentMemoryStream open after PDFDocument.Close, so GeneratePDF
        /// can rewind it for reading.
        /// </summary>
        public PDFInvoiceHelper24(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            pdfWrite.CloseStream = closeWriterOpen;

        }


        /// <summary>
        /// Returns the instance's own DocumentMemoryStream rather than a new stream. The stream is
        /// positioned at the start when it is still open after the document closes.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, PDFBase.FormatType format)
        {
            
            PDFBase.ReportTitle = reportTitle;
            _reportItems = reportItems;
            // Sender and extraSettings must be set before GenerateReportData runs, because it
            // reads the image URLs, the address position and the footer message from them.
            Sender = sender;
            // The format is set to Email here. This is the value GenerateReportData tests before
            // drawing the background labels and logo on each page.
            PDFBase.PageFormatType = PDFBase.FormatType.Email;
            extraSettings = _extraSettings;

            // Open comes before GenerateReportData because adding content needs an open document.
            // Close then flushes the finished PDF into the stream.
            PDFDocument.Open();
            GenerateReportData();
            PDFDocument.Close();



            // If the writer kept CloseStream true, Close has already closed the MemoryStream, and
            // setting Position throws ObjectDisposedException. The empty catch lets the stream be
            // returned in either case.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch (Exception)
            {
            }
            return DocumentMemoryStream;

        }




        /// <summary>
        /// Draws every item in _reportItems in order and advances the thread-static CurrentRecord,
        /// so the helpers below read the right item. Each item starts on a fresh page because the
        /// item before it ended with NewPage. Its product rows are cut into pages of at most
        /// pageRows rows.
        /// </summary>
        private void GenerateReportData()
        {

            BaseColor lineColour = BaseColor.BLACK;
            // The header and footer images are resolved once for the whole run, since every item
            // shares the same Sender.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);



            //Output each account seperately.
            CurrentRecord = 0;
            // Captures the settings before any item changes them, so each item below can start
            // again from the caller's values.
            var defaultAddressPosition = extraSettings.AddressPosition;
            var defaultHeaderMessage = extraSettings.ContractServicesHeaderMessage;
            // The loop ends when CurrentRecord reaches the item count. An empty list draws
            // nothing.
            while (CurrentRecord != _reportItems.Count())
            {

                pageNo = 1;
                //Account Details Block
                extraSettings.AddressPosition = defaultAddressPosition;
                // The values are restored at the start of each item, not at its end. The last
                // item's values therefore stay on extraSettings after the loop.
                extraSettings.ContractServicesHeaderMessage = defaultHeaderMessage;

                // A consolidated ('C') arrears item moves the address to the left and puts its
                // site name in the header message; a site named North Yard gives 'Consolidated
                // Invoice. Site: North Yard'. That non-empty message also takes one row from each
                // page's budget below.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                    // For a consolidated arrears item, this changes the shared extraSettings
                    // object. Both values are put back before the next item.
                    extraSettings.AddressPosition = AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }

                // The background is drawn first so the header and rows written afterwards land
                // over it on the same page.
                if (PageFormatType == PDFBase.FormatType.Email)
                {
                    AddBackground();
                }

                AddHeader();


                // Base number of product rows per page, before the deductions made inside the page
                // loop.
                int headerRowsToDelete = 18;

                // Grouping runs only when there are products and a grouping mode other than None.
                // The grouped list replaces the item's Products. The footer totals come from the
                // item's own Nett, Vat and Total fields, so grouping does not change them.
                if (_reportItems[CurrentRecord].Products.Any() && _reportItems[CurrentRecord].OutputGrouping!=PDFInvoiceBase.OutputGroupingType.None)
                {
                    // Rows merge when product name, waste type (null or empty counts as empty),
                    // unit, unit description, unit price and first associated ticket number all
                    // match. Example: three tickets of one product at 10.00 with quantities 1, 2,
                    // 3 and nets 10, 20, 30 give one row: TicketNo '3 Tickets', Qty 6, Net 60.
                    // Date is the earliest ticket date and LastGroupedTicketDate the latest.
                    if (_reportItems[CurrentRecord].OutputGrouping == PDFInvoiceBase.OutputGroupingType.GroupByShowFirstTicketOnly)
                    {
                        // Qty, Vat, WeighbridgeNetWeight and Net are summed. Descriptive fields
                        // such as OutletName, the order numbers and the notes come from the first
                        // product of each group, so differing values in later products do not
                        // appear.
                        _reportItems[CurrentRecord].Products = _reportItems[CurrentRecord].Products
                           .GroupBy(p => new { p.ProductName, WasteTypeDesc = string.IsNullOrEmpty(p.WasteTypeDesc) ? "" : p.WasteTypeDesc, p.Unit, p.UnitDesc, p.UnitPrice, AssociatedTicketNo = (p.AssociatedTicketNos != null && p.AssociatedTicketNos.Count > 0) ? p.AssociatedTicketNos.FirstOrDefault().Value : "" })
                           .Select(p => new PDFInvoiceBase.PDFInvoiceItem.Product()
                           {
                               EventTypeId = p.FirstOrDefault().EventTypeId,
                               Date = p.Min(q => q.Date),
                               LastGroupedTicketDate = p.Max(q => q.Date),
                               TicketNo = p.Count() > 1 ? string.Format("{0} {1}", p.Count(), "Tickets") : p.FirstOrDefault().TicketNo,
                               FirstAssociatedTicketNo = p.Key.AssociatedTicketNo,
                               ProductName = p.Key.ProductName,
                               Qty = p.Sum(c => c.Qty),
                               WasteTypeDesc = p.Key.WasteTypeDesc,
                               Vat = p.Sum(c => c.Vat),
                               OutletName = p.FirstOrDefault().OutletName,
                               CustomerOrderNo = p.FirstOrDefault().CustomerOrderNo,
                               OrderNo = p.FirstOrDefault().OrderNo,
                               WeighbridgeNetWeight = p.Sum(c => c.WeighbridgeNetWeight),
                               Unit = p.Key.Unit,
                               UnitDesc = p.Key.UnitDesc,
                               UnitPrice = p.Key.UnitPrice,
                               Net = p.Sum(c => c.Net),
                               ItemNotes = p.FirstOrDefault().ItemNotes,
                               BatchNotes = p.FirstOrDefault().BatchNotes
                           }).ToList();

                    }
                    else if (_reportItems[CurrentRecord].OutputGrouping == PDFInvoiceBase.OutputGroupingType.GroupByDateAndShowFirstTicketOnly)
                    {

                        // Same merge as above, with Date added to the key, so rows combine only
                        // when their Date values are equal. Date comes from the key and
                        // LastGroupedTicketDate is not set. If the three tickets above fall on two
                        // dates, two rows result, one of them reading '2 Tickets'.
                        _reportItems[CurrentRecord].Products = _reportItems[CurrentRecord].Products
                        .GroupBy(p => new { p.ProductName, WasteTypeDesc = string.IsNullOrEmpty(p.WasteTypeDesc) ? "" : p.WasteTypeDesc, p.Date, p.Unit, p.UnitDesc, p.UnitPrice, AssociatedTicketNo = (p.AssociatedTicketNos != null && p.AssociatedTicketNos.Count > 0) ? p.AssociatedTicketNos.FirstOrDefault().Value : ""  })
                        .Select(p => new PDFInvoiceBase.PDFInvoiceItem.Product()
                        {
                            EventTypeId = p.FirstOrDefault().EventTypeId,
                            Date = p.Key.Date,
                            TicketNo = p.Count() > 1 ? string.Format("{0} {1}",p.Count(),"Tickets") : p.FirstOrDefault().TicketNo,
                            FirstAssociatedTicketNo = p.Key.AssociatedTicketNo,
                            ProductName = p.Key.ProductName,
                            WasteTypeDesc = p.Key.WasteTypeDesc,
                            Qty = p.Sum(c => c.Qty),
                            Vat = p.Sum(c => c.Vat),
                            OutletName = p.FirstOrDefault().OutletName,
                            CustomerOrderNo = p.FirstOrDefault().CustomerOrderNo,
                            OrderNo = p.FirstOrDefault().OrderNo,
                            WeighbridgeNetWeight = p.Sum(c => c.WeighbridgeNetWeight),
                            Unit = p.Key.Unit,
                            UnitDesc = p.Key.UnitDesc,
                            UnitPrice = p.Key.UnitPrice,
                            Net = p.Sum(c => c.Net),
                            ItemNotes = p.FirstOrDefault().ItemNotes,
                            BatchNotes = p.FirstOrDefault().BatchNotes
                        }).ToList();
                    }
                }




                // Sorted copy of the item's products. The paging loop below uses its length to
                // decide where each page ends.
                PDFInvoiceBase.PDFInvoiceItem.Product[] products = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ToArray();


                //From
                int from = 0;
                //To
                int to = 0;


                string prevProductCode = products.Any() ? products.First().ProductCode : null;


                // Each pass lays out one page. The local names are reversed from their use: to
                // holds the index of the page's first product, and from advances to one past its
                // last. AddDataRows(to, from) therefore receives start and end in that order. With
                // no products the loop never runs, and the item gets its background and header but
                // no rows table or footer.
                while ((from) < products.Count())
                {
                    //Work out how many rows to delete
                    int rowsToDelete = 0;
                    int pageRows = headerRowsToDelete;
                 

                    // Operator precedence makes this (credit note with a reason) OR (any run
                    // message). Either case takes one row from the budget.
                    if (_reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason) || !string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                    {
                        pageRows--;
                    }

                    // Likewise (contract item that is not a credit note) OR (non-empty header
                    // message). The header message includes the consolidated site message set
                    // above.
                    if (_reportItems[CurrentRecord].InvType == PDFInvoiceBase.InvoiceType.Contract && !_reportItems[CurrentRecord].CreditNote || !string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                    {
                        pageRows--;
                    }

                    // A run message is counted twice, once above and once here. Example: an
                    // arrears invoice with a run message and no header message gets 18 - 1 - 1 =
                    // 16 rows per page, so 40 products fall into pages of 16, 16 and 8.
                    if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                    {
                        pageRows--;
                    }

                    // Advances from by up to pageRows products and stops early at the end of the
                    // list, so the last page holds whatever remains.
                    while (pageRows > rowsToDelete)
                    {
                        rowsToDelete++;
                        from++;

                        if (from == products.Count()) break;
                    }

                    // Draws the rows from to up to but not including from. Then to moves up, so
                    // the next page starts where this one ended.
                    AddDataRows(to, from);
                    to = from;



                    // Totals are printed only when this page reached the end of the products,
                    // which makes it the item's last page.
                    AddFooter(from == products.Count());

                    // Products remain, so a new page is started with the same background and
                    // header before the next pass fills in its rows.
                    if (from < products.Count())
                    {
                        PDFDocument.NewPage();
                        if(PageFormatType == PDFBase.FormatType.Email)
                            AddBackground();

                        AddHeader();
                    }




                }

                // Ends the item's last page, so the next item or any tickets start on a fresh
                // page.
                PDFDocument.NewPage();

                // Tickets are added only when the static AttachTickets flag on PDFBase is set.
                if (PDFBase.AttachTickets)
                {

                    AddTickets();

                }

                // The index is advanced last, so it points at this item for all of its header,
                // rows, footer and ticket drawing.
                CurrentRecord++;
            }



        }



        /// <summary>
        /// Draws the fixed parts of a page on the direct content: the header logo at top left and,
        /// on the right, the document type and the labels whose values AddHeader writes beside
        /// them. Coordinates are in points measured from the bottom-left corner of the page.
        /// </summary>
        private void AddBackground()
        {
            //Background

            iTextSharp.text.pdf.PdfContentByte cb = pdfWrite.DirectContent;




            ColumnText column = new ColumnText(cb);
            if (hi != null)
            {
                // The logo's lower-left corner goes at (40, 760), and the image is scaled to fit
                // within 200 by 120 points while keeping its aspect ratio.
                hi.SetAbsolutePosition(40, 760);
                hi.ScaleToFit(200, 120);
                cb.AddImage(hi);
            }






            //Credit Note
            column = new ColumnText(cb);
            // The page reads CREDIT NOTE or INVOICE depending on the current item's CreditNote
            // flag.
            var invType = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : "INVOICE";
            Phrase creditNotePhrase = new Phrase(invType, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK));
            // SetSimpleColumn takes the phrase, then llx, lly, urx, ury, leading and alignment.
            // The text is fitted into the box from (450, 800) to (550, 810), and Go writes it.
            column.SetSimpleColumn(creditNotePhrase, 450, 800f, 550, 810, 10, Element.ALIGN_LEFT);
            column.Go();



            //INVOICE NO
            column = new ColumnText(cb);
            // This label changes with the same flag. AddHeader draws its value at x 495 in the
            // same 780 to 790 band.
            var invText = (_reportItems[CurrentRecord].CreditNote) ? "Credit Note No:" : "Invoice No:";
            Phrase InvoiceNoPhrase = new Phrase(invText, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK));
            column.SetSimpleColumn(InvoiceNoPhrase, 440, 780f, 490, 790, 10, Element.ALIGN_LEFT);
            column.Go();
            //INVOICE DATE
            column = new ColumnText(cb);
            // The date and account code labels sit in the 765 to 775 and 750 to 760 bands, and
            // each is matched by a value that AddHeader draws at x 495.
            Phrase InvoiceDatePhrase = new Phrase("Invoice Date:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK));
            column.SetSimpleColumn(InvoiceDatePhrase, 440, 765, 490, 775, 10, Element.ALIGN_LEFT);
            column.Go();
            //ACCOUNT CODE
            column = new ColumnText(cb);
            Phrase AccountNoPhrase = new Phrase("Account Code:", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK));
            column.SetSimpleColumn(AccountNoPhrase, 440f, 750, 490, 760f, 10, Element.ALIGN_LEFT);
            column.Go();




        }

        /// <summary>
        /// Writes the per-item text: the invoice and delivery addresses in two framed boxes, and
        /// the invoice number, date and account code beside the labels from AddBackground. It runs
        /// again for each continuation page, so these details repeat on every page of the item.
        /// </summary>
        private void AddHeader()
        {

            iTextSharp.text.pdf.PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText column = new ColumnText(cb);

            //Account address
            List<string> accountStringList = new List<string>();
            // Only non-empty address parts are kept, so blank lines collapse. An address with a
            // name, a first line and a postcode gives three lines.
            PDFBase.Address invoiceAddr = _reportItems[CurrentRecord].InvoiceAddress;
            if (!string.IsNullOrEmpty(invoiceAddr.Name)) accountStringList.Add(invoiceAddr.Name);
            if (!string.IsNullOrEmpty(invoiceAddr.Address1)) accountStringList.Add(invoiceAddr.Address1);
            if (!string.IsNullOrEmpty(invoiceAddr.Address2)) accountStringList.Add(invoiceAddr.Address2);
            if (!string.IsNullOrEmpty(invoiceAddr.Address3)) accountStringList.Add(invoiceAddr.Address3);
            if (!string.IsNullOrEmpty(invoiceAddr.Address4)) accountStringList.Add(invoiceAddr.Address4);
            if (!string.IsNullOrEmpty(invoiceAddr.Postcode)) accountStringList.Add(invoiceAddr.Postcode);

            //Delivery address
            List<string> deliveryStringList = new List<string>();
            PDFBase.Address deliveryAddr = _reportItems[CurrentRecord].DeliveryAddress;
            if (!string.IsNullOrEmpty(deliveryAddr.Name)) deliveryStringList.Add(deliveryAddr.Name);
            if (!string.IsNullOrEmpty(deliveryAddr.Address1)) deliveryStringList.Add(deliveryAddr.Address1);
            if (!string.IsNullOrEmpty(deliveryAddr.Address2)) deliveryStringList.Add(deliveryAddr.Address2);
            if (!string.IsNullOrEmpty(deliveryAddr.Address3)) deliveryStringList.Add(deliveryAddr.Address3);
            if (!string.IsNullOrEmpty(deliveryAddr.Address4)) deliveryStringList.Add(deliveryAddr.Address4);
            if (!string.IsNullOrEmpty(deliveryAddr.Postcode)) deliveryStringList.Add(deliveryAddr.Postcode);


            //Account address block 1

            string accountAddr = String.Join("\r", accountStringList.ToArray());
            column = new ColumnText(cb);
            // The lines are joined with carriage returns and uppercased. The column covers x 50 to
            // 250 and y 550 to 685, and text that does not fit that box is left unwritten by this
            // single Go.
            column.SetSimpleColumn(new Phrase(accountAddr.ToUpper(), TableContentFontLarger), 50, 550f, 250, 685, 10, Element.ALIGN_LEFT);
            column.Go();


            //Delivery address block 2
            string deliveryAddr2 = String.Join("\r", deliveryStringList.ToArray());

            column = new ColumnText(cb);
            // The delivery address uses the matching box on the right half of the page, from x 330
            // to 550.
            column.SetSimpleColumn(new Phrase(deliveryAddr2.ToUpper(), TableContentFontLarger), 330, 550f, 550, 685, 10, Element.ALIGN_LEFT);
            column.Go();



            //INVOICE NO 
            column = new ColumnText(cb);
            column.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger), 495, 780f, 540, 790, 10, Element.ALIGN_LEFT);
            column.Go();
            //INVOICE DATE
            column = new ColumnText(cb);
            // The date is printed as dd-MM-yyyy with dashes, unlike the slash format used in the
            // rows table.
            column.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFontLarger), 495, 765, 540, 775, 10, Element.ALIGN_LEFT);
            column.Go();
            //ACCOUNT CODE
            column = new ColumnText(cb);
            // AccountNo is uppercased here, so it must not be null for the header to draw.
            column.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].AccountNo.ToUpper(), TableDataFontLarger), 495f, 750, 560, 760f, 10, Element.ALIGN_LEFT);
            column.Go();


            //Border
            cb.SaveState();
            // Line width and colour are set between SaveState and RestoreState so they do not
            // carry over to later drawing on the same content.
            cb.SetLineWidth(0.3f);
            cb.SetColorStroke(BaseColor.BLACK);


            // Two rectangles are drawn as closed paths and stroked once: the left from x 20 to
            // 295, the right from x 300 to 570, both from y 600 to 700, framing the address
            // columns.
            cb.MoveTo(20, 700f);
            cb.LineTo(295f, 700f);
            cb.LineTo(295, 600f);
            cb.LineTo(20, 600);
            cb.LineTo(20, 700f);
            cb.MoveTo(300, 700f);
            cb.LineTo(570f, 700f);
            cb.LineTo(570, 600);
            cb.LineTo(300, 600);
            cb.LineTo(300, 700f);
            cb.Stroke();
            cb.RestoreState();
        }


        /// <summary>
        /// Draws products from index from up to but not including to for the current item. Every
        /// item type goes through the arrears layout.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            iTextSharp.text.pdf.PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText column = new ColumnText(cb);


            AddArrearsRows(from, to);

        }


        private void AddTickets()
        {

        }
        /// <summary>
        /// Adds a weighbridge ticket as flowing content through PDFDocument.Add, so it starts
        /// wherever the document's cursor is and continues onto new pages as needed. It holds an
        /// identity row, the two addresses, a nine-column item table and a signature row. Any
        /// exception stops the ticket at that point and is not passed on, and whatever was already
        /// added stays in the document.
        /// </summary>
        private void GenerateTonnageTicket(FenbeNia.WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {


            try
            {



              

                AddTicketGenericHeader();

                // Paragraphs holding a single space serve as vertical gaps between the tables.
                PDFDocument.Add(new Paragraph(" "));

                // CreateTable comes from PDFBase. SetWidths then sets relative column widths, here
                // four equal quarters.
                PdfPTable table3 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                table3.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                table3.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                table3.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                table3.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                table3.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));
                PDFDocument.Add(table3);

                PDFDocument.Add(new Paragraph(" "));


                PdfPTable table4 = PDFBase.CreateTable(new float[] { 50, 50}, 4, 0, "none");


                table4.SetWidths(new float[] { 50f, 50f});
                table4.AddCell(new Phrase("Account Address:", TableDataFontBold));
                table4.AddCell(new Phrase("Delivery Address:", TableDataFontBold));

                // Each address is five fields joined by newlines. A null field formats as an empty
                // line, so the number of lines is always five.
                table4.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressPostcode), TableDataFont));
                table4.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.DeliveryAddressName, ticket.DeliveryAddressLine1, ticket.DeliveryAddressLine2, ticket.DeliveryAddressLine3, ticket.DeliveryAddressPostcode), TableDataFont));

                PDFDocument.Add(table4);

                PDFDocument.Add(new Paragraph(" "));




                // Nine equal columns. Each item below adds exactly nine cells, so its row lines up
                // under the header.
                PdfPTable table5 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 }, 4, 0, "none");


                table5.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f });


                Font boldFont = TableDataFontBold;

                table5.AddCell(new Paragraph("Product", boldFont));
                table5.AddCell(new Paragraph("Unit", boldFont));
                table5.AddCell(new Paragraph("Container", boldFont));
                table5.AddCell(new Paragraph("Qty", boldFont));
                table5.AddCell(new Paragraph("Tare", boldFont));
                table5.AddCell(new Paragraph("Gross", boldFont));
                table5.AddCell(new Paragraph("Nett", boldFont));
                table5.AddCell(new Paragraph("PPU", boldFont));
                table5.AddCell(new Paragraph("Nett Total", boldFont));




                Font goodsFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);


                // Quantity and the weights are converted with ToString in the current culture. PPU
                // and Net are added as the ticket supplies them.
                foreach (FenbeNia.WeighbridgeHelper.WeighbridgePdfTicketItem item in ticket.Items)
                {
                  
                    table5.AddCell(new Paragraph(item.Product, goodsFont));
                    table5.AddCell(new Paragraph(item.Unit, goodsFont));
                    table5.AddCell(new Paragraph(item.Container, goodsFont));
                    table5.AddCell(new Paragraph(item.Qty.ToString(), goodsFont));
                    table5.AddCell(new Paragraph(item.WeightTare.ToString(), goodsFont));
                    table5.AddCell(new Paragraph(item.WeightGross.ToString(), goodsFont));
                    table5.AddCell(new Paragraph(item.WeightNett.ToString(), goodsFont));
                    table5.AddCell(new Paragraph(item.PPU, goodsFont));
                    table5.AddCell(new Paragraph(item.Net, goodsFont));
                }


                PDFDocument.Add(table5);







                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable table2 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                table2.SetWidths(new float[] { 50f, 50f });
                table2.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                table2.AddCell(new Phrase("Driver Signature: ", TableDataFont));
                // Set after the two label cells, so only the cells added from here on get the
                // 100-point fixed height.
                table2.DefaultCell.FixedHeight = 100;
                // An empty cell stands in for a missing signature, so the row still has both of
                // its cells.
                if (ticket.OperatorSignature != null)
                {
                    // The signature image is converted through GIF format as it is added to the
                    // table.
                    table2.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    table2.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }


                if (ticket.DriverSignature != null)
                {
                    table2.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    table2.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                }




                PDFDocument.Add(table2);


            }
            catch (Exception ex)
            {
                // The message is read into a local and the exception goes no further, so the
                // caller carries on with its next step.
                var x = ex.Message;

            }
        }




        /// <summary>
        /// Adds a material transaction ticket as flowing tables: header facts, addresses, product
        /// lines and four signatures, then starts a new page. Unlike the tonnage and skip tickets,
        /// an exception is thrown on to the caller.
        /// </summary>
        private void GenerateMaterialTicket(FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {


            try
            {

                AddTicketGenericHeader();

                var goodsFont = TableDataFont;
                var boldFont = TableDataFontBold;

                PDFDocument.Add(new Paragraph(" "));

 
                // Four-column table filled four cells at a time: the identity row, the parking and
                // cancellation row, then vehicle, driver and the tip ticket pair.
                PdfPTable table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");


                table.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                table.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, boldFont));
                table.AddCell(new Phrase("Order No: " + ticket.OrderNo, boldFont));
                table.AddCell(new Phrase("Date: " + ticket.Date, boldFont));
                table.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), boldFont));


                table.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // ParkingTicket is text parsed with Convert.ToBoolean, which accepts only 'True'
                // or 'False' (any case, surrounding spaces allowed). Empty text shows No, and any
                // other text throws.
                table.AddCell(new Phrase("Parking Ticket: " + ((!string.IsNullOrEmpty(ticket.ParkingTicket)) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No"), goodsFont));
                // An empty charge shows as zero. Otherwise the text is converted to decimal and
                // formatted as currency for the current culture.
                table.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", (string.IsNullOrEmpty(ticket.ParkingTicketValue)) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)), goodsFont));
                table.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), goodsFont));
                table.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, goodsFont));

                table.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, goodsFont));
                table.AddCell(new Paragraph("Driver: " + ticket.Driver, goodsFont));
                // The tip ticket is shown only when it is set and differs from this ticket's own
                // number. Otherwise two blank cells keep the third row at four cells.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {

                    table.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, goodsFont));
                    table.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, goodsFont));
                     
                }
                else
                {
                    table.AddCell(new Paragraph(" ", goodsFont));
                    table.AddCell(new Paragraph(" ", goodsFont));
                }

                if(!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    // This adds a single cell. iTextSharp writes only complete rows, so the row is
                    // completed.
                    table.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, goodsFont));
                    table.CompleteRow();
                }



                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));



                PdfPTable table4 = PDFBase.CreateTable(new float[] { 50, 50}, 4, 0, "none");


                table4.SetWidths(new float[] { 50f, 50f});
                table4.AddCell(new Phrase("Account Address:", boldFont));
                table4.AddCell(new Phrase("Delivery Address:", boldFont));

                // The account cell starts with the account number and the delivery cell with the
                // address number, each followed by its address lines and postcode. Null parts give
                // empty lines.
                table4.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), goodsFont));
                table4.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), goodsFont));

                PDFDocument.Add(table4);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                // Six columns with relative widths 15, 5, 10, 10, 10, 10, so Product takes a
                // quarter of the width. Each item adds six cells in header order.
                PdfPTable table2 = PDFBase.CreateTable(new float[] { 15, 5, 10, 10, 10, 10 }, 4, 0, "none");
                table2.AddCell(new Paragraph("Product", boldFont));
                table2.AddCell(new Paragraph("SIC", boldFont));
                table2.AddCell(new Paragraph("EWC", boldFont));
                table2.AddCell(new Paragraph("Unit", boldFont));

                table2.AddCell(new Paragraph("Outlet", boldFont));
                table2.AddCell(new Paragraph("Qty", boldFont));



                // Select(x => x) passes the items through unchanged. Quantity uses the current
                // culture's number format.
                foreach (TransactionItemOut item in ticket.TransactionItems.Select(x => x))
                {
                    
                    table2.AddCell(new Paragraph(item.Product, goodsFont));
                    table2.AddCell(new Paragraph(item.SicCode, goodsFont));
                    table2.AddCell(new Paragraph(item.EwcCode, goodsFont));
                    table2.AddCell(new Paragraph(item.UnitofSaleDescription, goodsFont));

                    table2.AddCell(new Paragraph(item.Outlet, goodsFont));
                    table2.AddCell(new Paragraph(item.Quantity.ToString(), goodsFont));
                    
                }


                PDFDocument.Add(table2);






                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                // Four signature slots, each a label cell followed below by its image cell: from
                // customer, from driver, to customer and to driver.
                PdfPTable table3 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                table3.SetWidths(new float[] { 50f, 50f });
                table3.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, goodsFont));
                table3.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, goodsFont));
                if (ticket.FromOtherSignature != null)
                {
                    table3.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    table3.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    table3.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    table3.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                }

                table3.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, goodsFont));
                table3.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, goodsFont));
                if (ticket.ToOtherSignature != null)
                {
                    table3.AddCell(iTextSharp.text.Image.GetInstance(ticket.ToOtherSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    table3.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.ToEmployeeSigniture != null)
                {
                    table3.AddCell(iTextSharp.text.Image.GetInstance(ticket.ToEmployeeSigniture, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    table3.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }


                PDFDocument.Add(table3);




                // The new page after the signatures keeps the next ticket from sharing this page.
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                // Unlike the other ticket methods, the exception is rethrown after its message is
                // read, so the caller sees it.
                var x = ex.Message;

                throw ex;
            }
        }

        /// <summary>
        /// Adds a skip service ticket as flowing tables: type and order, timings, waiting time,
        /// parking, skip numbers, weights, waste codes, a declaration, addresses, vehicle,
        /// signatures and photos. A new page follows, then the attached weighbridge ticket when its
        /// lines have a positive net value. Exceptions are absorbed and a page break is added, so
        /// the next content still starts on a new page.
        /// </summary>
        private void GenerateSkipTicket(FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut ticket)
        {
            try
            {

                AddTicketGenericHeader();

                string productCode = "";
                string productDescription = "";
                string unit = "";

                // The skip's type and product come from the first line whose trimmed ActivityType
                // is 'K'. With no such line the cells show empty values, for example 'Product: ()
                // '.
                var item  = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");
                if (item!=null)
                {

                    productCode = item.Product;
                    productDescription = item.ProductDescription;
                    unit = item.UnitofSaleDescription;
                }


                PdfPTable table = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");

                table.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                table.AddCell(new Phrase("Type: " + unit, TableDataFontBold));
                table.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                table.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                // An empty fourth cell completes the row.
                table.AddCell(new Phrase("", TableDataFontBold));
                PDFDocument.Add(table);



                PDFDocument.Add(new Paragraph(" "));



                var mainFont = TableDataFont;

                PdfPTable table3 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20}, 4, 0, "none");

                table3.SetWidths(new float[] { 20f, 20f, 20f, 20f});
                table3.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), mainFont));
                table3.AddCell(new Phrase("Date: " + ticket.Date, mainFont));
                table3.AddCell(new Phrase("Product: ("+ productCode + ") " + productDescription, mainFont));
                table3.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, mainFont));
                PDFDocument.Add(table3);


                PDFDocument.Add(new Paragraph(" "));


                PdfPTable table2 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");

                table2.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                table2.AddCell(new Phrase("Time On Site: " + (ticket.TimeOnSite), mainFont));
                table2.AddCell(new Phrase("Time Start: " + (ticket.TimeStart), mainFont));
                table2.AddCell(new Phrase("Time Stop: " + (ticket.TimeStop), mainFont));
                table2.AddCell(new Phrase("Time Complete: " + (ticket.TimeComplete), mainFont));
                PDFDocument.Add(table2);



                PDFDocument.Add(new Paragraph(" "));


                // Waiting time is found as a line whose trimmed Product is exactly 'WAITING TIME'.
                // Its PaymentTotal is converted to decimal and shown with two decimals, so 12.5
                // shows as 12.50, and 0.00 is shown when there is no such line.
                var waitingTime = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");
                PdfPTable table5 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20}, 4, 0, "none");

                table5.SetWidths(new float[] { 20f, 20f, 20f, 20f});
                table5.AddCell(new Phrase("Waiting Time: " + ((waitingTime == null) ? "No" : "Yes"), mainFont));
                table5.AddCell(new Phrase("Waiting Time Charge: " + ((waitingTime == null) ? 0 :  Convert.ToDecimal(waitingTime.PaymentTotal)).ToString("0.00"), mainFont));
                table5.AddCell(new Phrase("Waste Type Code/Confirmed:", mainFont));
                table5.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc , mainFont));
                PDFDocument.Add(table5);

                PDFDocument.Add(new Paragraph(" "));


                PdfPTable table6 = PDFBase.CreateTable(new float[] { 20, 20,20, 20}, 4, 0, "none");

                table6.SetWidths(new float[] { 20f, 20f, 20f, 20f});
                table6.AddCell(new Phrase("Parking Ticket: " + ((!string.IsNullOrEmpty(ticket.ParkingTicket)) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No"), mainFont));
                // Unlike the material ticket, the value here is printed with plain ToString, not
                // as currency.
                table6.AddCell(new Phrase("Parking Ticket Value: " + ((string.IsNullOrEmpty(ticket.ParkingTicketValue)) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), mainFont));
                table6.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), mainFont));
                table6.AddCell(new Phrase("Cancelled Reason: " + (ticket.CancelledReason), mainFont));
                PDFDocument.Add(table6);
                PDFDocument.Add(new Paragraph(" "));









                var skipCol = "";
                var skipDel = "";
                // The skip numbers come from the first line only. Their table is added when at
                // least one of the two is non-empty.
                if (ticket.TransactionItems.Count > 0)
                {
                    skipCol = ticket.TransactionItems[0].SkipCollectedNo;
                    skipDel = ticket.TransactionItems[0].SkipDeliveredNo;
                }
                if (!string.IsNullOrEmpty(skipCol) || !string.IsNullOrEmpty(skipDel))
                {
                    PdfPTable table8 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20}, 4, 0, "none");

                    table8.SetWidths(new float[] { 20f, 20f, 20f, 20f});
                    table8.AddCell(new Phrase("Skip Col No: " + skipCol, mainFont));
                    table8.AddCell(new Phrase("Skip Del No: " + skipDel, mainFont));
                    table8.AddCell(new Phrase("", mainFont));
                    table8.AddCell(new Phrase("", mainFont));
                    PDFDocument.Add(table8);
                    PDFDocument.Add(new Paragraph(" "));
                }






                // Two rows: the two tallies with blank fillers, then gross, tare and net weight
                // with one filler.
                PdfPTable table1 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                table1.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                table1.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, mainFont));
                table1.AddCell(new Phrase("Tally 2: " + ticket.TareTally, mainFont));
                table1.AddCell(new Phrase("", mainFont));
                table1.AddCell(new Phrase("", mainFont));


                table1.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight, mainFont));
                table1.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight, mainFont));
                table1.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight, mainFont));
                table1.AddCell(new Phrase("", mainFont));
                PDFDocument.Add(table1);
                PDFDocument.Add(new Paragraph(" "));












                PdfPTable table7 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");

                table7.SetWidths(new float[] { 20f, 20f, 20f, 20f});
                table7.AddCell(new Phrase("SIC Code: " + ticket.SicCode, mainFont));
                var ewc = "";
                // The EWC code is taken from the first transaction line, and the ticket's own code
                // is used only when there are no lines.
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewc = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewc = ticket.EwcCode;
                }
                table7.AddCell(new Phrase("EWC Code: " + ewc, mainFont));
                // The disposal site cell spans the last two columns, completing the four-column
                // row after SIC and EWC.
                table7.DefaultCell.Colspan = 2;
                table7.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, mainFont));
                PDFDocument.Add(table7);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable table11 = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                table11.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", mainFont));
                PDFDocument.Add(table11);
                PDFDocument.Add(new Paragraph(" "));



                // Same address layout as the material ticket: account number or address number
                // first, then the lines and postcode.
                PdfPTable table9 = PDFBase.CreateTable(new float[] { 50, 50}, 4, 0, "none");

                table9.SetWidths(new float[] { 50f, 50f });
                table9.AddCell(new Phrase("Account Address:", TableDataFontBold));
                table9.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                
                table9.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), TableDataFont));
                table9.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), TableDataFont));

                PDFDocument.Add(table9);
                PDFDocument.Add(new Paragraph(" "));





                // A single-column table, so each of the three lines becomes its own row.
                PdfPTable table10 = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");


                table10.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, TableDataFont));
                table10.AddCell(new Paragraph("Driver: " + ticket.Driver, TableDataFont));
                table10.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + ticket.TipOutletWasteCode, TableDataFont));

                PDFDocument.Add(table10);
                PDFDocument.Add(new Paragraph(" "));


                PdfPTable table3b = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                table3b.SetWidths(new float[] { 50f, 50f });
                table3b.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                table3b.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                if (ticket.FromOtherSignature != null)
                {
                    table3b.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    table3b.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    table3b.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    table3b.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                }
                PDFDocument.Add(table3b);




                PDFDocument.Add(new Paragraph(" "));

                PdfPTable table2b = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                table2b.SetWidths(new float[] { 50f, 50f});
                table2b.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                table2b.AddCell(new Phrase("Photo 2: ", TableDataFontBold));
                // Photos are passed to Image.GetInstance in the form the ticket holds them. A
                // missing photo leaves an empty cell.
                if (ticket.Photo1 != null)
                {
                    table2b.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    table2b.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    table2b.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    table2b.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                }

                // The photo table is added, then the page breaks after the signatures and photos.
                PDFDocument.Add(table2b);
                PDFDocument.NewPage();
                //Generate Weighbridge Ticket if required
                if (ticket.WeighbridgeTicket != null && ticket.WeighbridgeTicket.Items.Sum(x=>x.NetValue) > 0)
                {


                    // The weighbridge ticket is added only when it is present and the sum of its
                    // items' NetValue is positive, and it gets its own page break afterwards.
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }

            }
            catch (Exception ex)
            {
                // The message is read and dropped. The page break below means the next ticket
                // starts on a clean page, even after a partial one.
                var x = ex.Message;




                PDFDocument.NewPage();
            }
        }





        private void AddTicketGenericHeader()
        {
        }




        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        /// <summary>
        /// Draws the bottom band of an invoice page: the settings' footer message, two horizontal
        /// rules, the totals table when asked for, and the company details and terms table. All
        /// positions are absolute, so the rows table, written downward from y 570, runs into this
        /// band if it grows past y 200.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {


            iTextSharp.text.pdf.PdfContentByte cb = pdfWrite.DirectContent;
            cb.SaveState();
            //Border
            cb.SetLineWidth(0.3f);
            cb.SetColorStroke(new BaseColor(1,156,125));
            cb.Stroke();
            cb.RestoreState();

            ColumnText column = new ColumnText(cb);

            // FooterMessage is fitted into the box from x 40 to 300 and y 120 to 185 with 7-point
            // leading, between the two rules drawn next.
            Phrase footerMessagePhrase = new Phrase(extraSettings.FooterMessage, FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK));
            column.SetSimpleColumn(footerMessagePhrase, 40, 120f, 300, 185, 7, Element.ALIGN_LEFT);
            column.Go();


            //Border
            cb.SaveState();
            cb.SetLineWidth(0.3f);
            cb.SetColorStroke(BaseColor.BLACK);


            // Rules across the page at y 200 and y 110 separate the rows, the message and totals
            // band, and the company table.
            cb.MoveTo(20, 200f);
            cb.LineTo(570f, 200f);


            cb.MoveTo(20, 110f);
            cb.LineTo(570f, 110f);
            cb.Stroke();
            cb.RestoreState();


            if (includeFooterTotals)
            {
                //Totals table
                iTextSharp.text.pdf.PdfPTable tableTotal = PDFBase.CreateTable(new float[2], 3, 0, "black");
                // SetTotalWidth gives absolute column widths of 90 + 90 = 180 points, which
                // WriteSelectedRows needs to place the table outside the document's flow.
                tableTotal.SetTotalWidth(new float[] { 90, 90 });
                tableTotal.DefaultCell.FixedHeight = 0;
                tableTotal.DefaultCell.HorizontalAlignment = Element.ALIGN_JUSTIFIED;


                tableTotal.AddCell(new Phrase("GOODS TOTAL", TableDataFontLarger));
                // The amounts come from the item's own Nett, Vat and Total fields, not from
                // summing the products. They use the current culture's currency format with two
                // decimals.
                tableTotal.AddCell(new Phrase(string.Format("{0:C2}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));

                // The VAT rate is shown with two decimals, so a rate of 20 prints 'VAT @ 20.00%'.
                tableTotal.AddCell(new Phrase("VAT @ " + string.Format("{0:f2}", _reportItems[CurrentRecord].VatRate) + "%", TableDataFontLarger));
                tableTotal.AddCell(new Phrase(string.Format("{0:C2}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));

                tableTotal.AddCell(new Phrase("INVOICE TOTAL", TableDataFontLarger));
                tableTotal.AddCell(new Phrase(string.Format("{0:C2}", _reportItems[CurrentRecord].Total), TableDataFontLarger));
                
               

                var recurring = _reportItems[CurrentRecord].InvoiceFrequency;

               
                 // The three rows are written with the table's top-left at (400, 185), so the
                 // block ends at x 580 inside the footer band.
                 tableTotal.WriteSelectedRows(0, 5, 400, 185, cb);
            }




            //Company details and terms table
            iTextSharp.text.pdf.PdfPTable tableCopyright = PDFBase.CreateTable(new float[2], 3, 0, "black");
            // Widths of 200 and 300 make a 500-point table, written below with its top-left at
            // (40, 100), under the lower rule at y 110.
            tableCopyright.SetTotalWidth(new float[] { 200,300});
            tableCopyright.DefaultCell.FixedHeight = 0;
            tableCopyright.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            tableCopyright.AddCell(new Phrase($"Example Disposal Co", TableDataFontLargerBold));
            tableCopyright.AddCell(new Phrase($"Terms", TableDataFontLargerBold));

            tableCopyright.AddCell(new Phrase("Unit 1, Sample Road, Sample Trading Estate,\r\nSampletown, AB1 2CD\r\nTelephone: 01632 960000  Fax: 01632 960001", TableDataFontLarger));
            tableCopyright.AddCell(new Phrase("ALL PAYMENTS ARE DUE NETT, WITHIN 30 DAYS OF INVOICE DATE.\r\nPLEASE QUOTE INVOICE NUMBER WHEN MAKING PAYMENT", TableDataFontLarger));


            // The empty left cell pairs with the claims heading, so both columns stay in step row
            // by row.
            tableCopyright.AddCell(new Phrase("", TableDataFontLarger));
            tableCopyright.AddCell(new Phrase("CLAIMS FOR SHORTAGE OR NON-DELIVERY", TableDataFontLargerBold));

            tableCopyright.AddCell(new Phrase("Co Registration Number: 00000000\r\nVAT No: 000 0000 00 ", TableDataFontLarger));
            tableCopyright.AddCell(new Phrase("IN THE EVENT OF SHORTAGE OR NON-DELIVERY PLEASE ADVISE US DIRECT WITHIN 14 DAYS OF INVOICE DATE, OTHERWISE NO RESPONSIBILITY CAN BE ACCEPTED", TableDataFontLarger));



            tableCopyright.WriteSelectedRows(0, 6, 40, 100, cb);
        }

        /// <summary>
        /// Draws products from index from up to but not including to as a three-column table of
        /// date, description and amount, written at (20, 570). The header row has top and bottom
        /// rules and the data rows have none.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            iTextSharp.text.pdf.PdfContentByte cb = pdfWrite.DirectContent;


            iTextSharp.text.pdf.PdfPTable tableRowData = PDFBase.CreateTable(new float[3], 2, 0, "none");
            // 100 + 350 + 100 = 550 points wide, so the table spans x 20 to 570, matching the
            // outer edges of the header boxes.
            tableRowData.SetTotalWidth(new float[] { 100, 350, 100 });
            tableRowData.DefaultCell.FixedHeight = 0;
            var contentFont = ug;
            var tableHeadFont = uh;



            //Account Details Header
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tableRowData.DefaultCell.BorderWidthTop = 0.30f;
            tableRowData.DefaultCell.BorderWidthBottom = 0.30f;
            tableRowData.DefaultCell.BorderColor = BaseColor.BLACK;

            tableRowData.AddCell(new Phrase("DATE", TableContentFontLarger));
            tableRowData.AddCell(new Phrase("DESCRIPTION", TableContentFontLarger));
            tableRowData.AddCell(new Phrase("AMOUNT", TableContentFontLarger));



            //Goods Rows
            tableRowData.DefaultCell.BorderWidthTop = 0f;
            tableRowData.DefaultCell.BorderWidthBottom = 0f;
            // Data rows are fixed at 30 points to hold the description's lines. The header row was
            // added with height 0, so it sizes itself to its text.
            tableRowData.DefaultCell.FixedHeight = 30;



            for (int i = from; i < to; i++)
            {


                PDFInvoiceItem.Product product = _reportItems[CurrentRecord].Products[i];

                string productName = product.ProductName.ToUpper();

                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;


                string date ="";
                // The date is shown when the unit contains DOCKET, or when EventTypeId is set and
                // is none of 9, 10 and 11. A product with no EventTypeId and some other unit
                // leaves the date cell blank.
                if(product.Unit.Contains("DOCKET") || (product.EventTypeId.HasValue && product.EventTypeId != 9 && product.EventTypeId != 11 && product.EventTypeId != 10))
                {
                    date = string.Format("{0:dd-MM-yyyy}", product.Date);
                }



                tableRowData.AddCell(new Phrase(date, ug));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // The format string is built by concatenation, so the DOCKET NO line and its {5}
                // placeholder are present only when FirstAssociatedTicketNo is set; otherwise the
                // extra argument is ignored. Example: Qty 2, waste type GENERAL, product 'skip
                // hire', unit 'each' and price 10 give 'QUANTITY:  2.00  GENERAL', then 'SKIP HIRE
                // EACH  UNIT PRICE:  ' followed by 10.00 in the culture's currency.
                var description = string.Format("QUANTITY:  {0}  {1}\r\n{2}  {3}  UNIT PRICE:  {4}\r\n" + (!string.IsNullOrEmpty(product.FirstAssociatedTicketNo)? "DOCKET NO: {5}" : ""), string.Format("{0:f2}", product.Qty), product.WasteTypeDesc,  productName, (!string.IsNullOrEmpty(product.UnitDesc))  ? product.UnitDesc.ToUpper() : "",  string.Format("{0:C2}", product.UnitPrice), product.FirstAssociatedTicketNo);


                tableRowData.AddCell(new Phrase(description, ug));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tableRowData.AddCell(new Phrase(string.Format("{0:C2}", product.Net), ug));

            }






            // rowEnd is exclusive. On a first page starting at 0 with 10 products the table has 11
            // rows, and to + 1 = 11 covers the header and all of them.
            tableRowData.WriteSelectedRows(0, to + 1, 20, 570, cb);
        }
        /// <summary>
        /// Draws products from index from up to but not including to in an eight-column bordered
        /// contract layout: order number, product, weeks per month, bins, visits, total
        /// collections, price per lift and net.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            iTextSharp.text.pdf.PdfContentByte cb = pdfWrite.DirectContent;


            iTextSharp.text.pdf.PdfPTable tableRowData = PDFBase.CreateTable(new float[8], 2, .4f, "black");
            // The column widths sum to 550 points.
            tableRowData.SetTotalWidth(new float[] { 70, 150, 55, 45, 55, 65, 55, 55});
            tableRowData.DefaultCell.FixedHeight = 0;
            tableRowData.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;

           var contentFont = ug;
           var tableHeadFont = uh;


            //Account Details Header
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableRowData.AddCell(new Phrase("Order No", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tableRowData.AddCell(new Phrase("Product", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;


            // A background colour on DefaultCell applies to the cells added while it is set. Only
            // the Weeks per Month and Total Collections headers are shaded, because it is reset to
            // white straight after each of them, before the data rows.
            tableRowData.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(_advanceHighlightColor);
            tableRowData.AddCell(new Phrase("Weeks per Month", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            tableRowData.DefaultCell.BackgroundColor = BaseColor.WHITE;

            tableRowData.AddCell(new Phrase("Bins on site", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            tableRowData.AddCell(new Phrase("Visits Per Week/Freq*", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            tableRowData.DefaultCell.BackgroundColor = iTextSharp.text.html.WebColors.GetRgbColor(_advanceHighlightColor);
            tableRowData.AddCell(new Phrase("Total Collections Per Week/Freq*", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            tableRowData.DefaultCell.BackgroundColor = BaseColor.WHITE;
            
            tableRowData.AddCell(new Phrase("Price Per Lift", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            tableRowData.AddCell(new Phrase("Net", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

            //Goods Rows
            tableRowData.DefaultCell.FixedHeight = 30;



            for (int i = from; i < to; i++)
            {
                PDFInvoiceItem.Product product = _reportItems[CurrentRecord].Products[i];
              

                string productName = product.ProductName;
                
                // This cell takes the alignment left over from the previous cell: centre, from the
                // header's last setting and from the end of each data row.
                tableRowData.AddCell(new Phrase(product.OrderNo, ug));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tableRowData.AddCell(new Phrase(productName, ug));

                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // QtyDivider fills the Weeks per Month column and is blank when it has no value.
                // Qty fills Total Collections. These numbers use a two-decimal format without a
                // currency symbol.
                tableRowData.AddCell(new Phrase(product.QtyDivider.HasValue ? product.QtyDivider.Value.ToString() : "", ug));
                tableRowData.AddCell(new Phrase(product.BinsOnSite, ug));
                tableRowData.AddCell(new Phrase(product.CollectionsPerFreq, ug));


                tableRowData.AddCell(new Phrase(string.Format("{0:f2}", product.Qty), ug));
                tableRowData.AddCell(new Phrase(string.Format("{0:f2}", product.UnitPrice), ug));
                tableRowData.AddCell(new Phrase(string.Format("{0:f2}", product.Net), ug));
                

            }





            tableRowData.WriteSelectedRows(0, to + 1, 20, 570, cb);
        }

        /// <summary>
        /// Same three-column layout of date, description and amount, and the same date rule, as
        /// AddCreditNoteRows, with the first header reading SERVICE DATE.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            iTextSharp.text.pdf.PdfContentByte cb = pdfWrite.DirectContent;


            iTextSharp.text.pdf.PdfPTable tableRowData = PDFBase.CreateTable(new float[3], 2, 0, "none");
            tableRowData.SetTotalWidth(new float[] { 100, 350, 100 });
            tableRowData.DefaultCell.FixedHeight = 0;
            var contentFont = ug;
            var tableHeadFont = uh;



            //Account Details Header
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tableRowData.DefaultCell.BorderWidthTop = 0.30f;
            tableRowData.DefaultCell.BorderWidthBottom = 0.30f;
            tableRowData.DefaultCell.BorderColor = BaseColor.BLACK;

            tableRowData.AddCell(new Phrase("SERVICE DATE", TableContentFontLarger));
            tableRowData.AddCell(new Phrase("DESCRIPTION", TableContentFontLarger));
            tableRowData.AddCell(new Phrase("AMOUNT", TableContentFontLarger));



            //Goods Rows
            tableRowData.DefaultCell.BorderWidthTop = 0f;
            tableRowData.DefaultCell.BorderWidthBottom = 0f;
            tableRowData.DefaultCell.FixedHeight = 30;



            for (int i = from; i < to; i++)
            {


                PDFInvoiceItem.Product product = _reportItems[CurrentRecord].Products[i];

                string productName = product.ProductName.ToUpper();

                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;


                string date ="";
                if(product.Unit.Contains("DOCKET") || (product.EventTypeId.HasValue && product.EventTypeId != 9 && product.EventTypeId != 11 && product.EventTypeId != 10))
                {
                    date = string.Format("{0:dd-MM-yyyy}", product.Date);
                }



                tableRowData.AddCell(new Phrase(date, ug));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                var description = string.Format("QUANTITY:  {0}  {1}\r\n{2}  {3}  UNIT PRICE:  {4}\r\n" + (!string.IsNullOrEmpty(product.FirstAssociatedTicketNo)? "DOCKET NO: {5}" : ""), string.Format("{0:f2}", product.Qty), product.WasteTypeDesc,  productName, (!string.IsNullOrEmpty(product.UnitDesc))  ? product.UnitDesc.ToUpper() : "",  string.Format("{0:C2}", product.UnitPrice), product.FirstAssociatedTicketNo);


                tableRowData.AddCell(new Phrase(description, ug));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tableRowData.AddCell(new Phrase(string.Format("{0:C2}", product.Net), ug));

            }





            tableRowData.WriteSelectedRows(0, to + 1, 20, 570, cb);
        }

        /// <summary>
        /// Draws products from index from up to but not including to for the current item in a
        /// twelve-column layout. When the item has a credit reason or a run message, two extra rows
        /// follow for it. The table is written with its top-left at (20, 570), just below the
        /// header boxes.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            iTextSharp.text.pdf.PdfContentByte cb = pdfWrite.DirectContent;


            iTextSharp.text.pdf.PdfPTable tableRowData = PDFBase.CreateTable(new float[12], 2, 0, "none");
            // The widths sum to 560 points, so the table spans x 20 to 580.
            tableRowData.SetTotalWidth(new float[] { 40, 40, 65, 25, 45, 55, 65, 45, 80, 30, 30, 40 });
            var contentFont = ug;
            var tableHeadFont = uh;
            
            //Account Details Header
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tableRowData.DefaultCell.BorderWidthTop = 0.30f;
            tableRowData.DefaultCell.BorderWidthBottom = 0.30f;
            tableRowData.DefaultCell.BorderColor = BaseColor.BLACK;
            // AddCell copies DefaultCell's settings at the moment of the call. That is why
            // alignment, borders and colspan are set just before the cells they apply to.
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableRowData.AddCell(new Phrase("DATE", TableContentFontLarger));
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableRowData.AddCell(new Phrase("TICKET", TableContentFontLarger));
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableRowData.AddCell(new Phrase("P/O", TableContentFontLarger));
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableRowData.AddCell(new Phrase("QTY", TableContentFontLarger));
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableRowData.AddCell(new Phrase("UNIT", TableContentFontLarger));
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableRowData.AddCell(new Phrase("PRODUCT", TableContentFontLarger));
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableRowData.AddCell(new Phrase("WASTE TYPE", TableContentFontLarger));
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableRowData.AddCell(new Phrase("WEIGHT", TableContentFontLarger));
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableRowData.AddCell(new Phrase("SITE", TableContentFontLarger));
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableRowData.AddCell(new Phrase("NETT", TableContentFontLarger));
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableRowData.AddCell(new Phrase("VAT", TableContentFontLarger));
            tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableRowData.AddCell(new Phrase("GROSS", TableContentFontLarger));



            //Goods Rows
        
            tableRowData.DefaultCell.BorderWidthTop = 0f;
            tableRowData.DefaultCell.BorderWidthBottom = 0f;
            // Data rows are 20 points high with no top or bottom border. The header row keeps the
            // 0.3-point black rules set above.
            tableRowData.DefaultCell.FixedHeight = 20;




            for (int i = from; i < to; i++)
            {


                PDFInvoiceItem.Product product = _reportItems[CurrentRecord].Products[i];

                string productName = product.ProductName.ToUpper();


                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Row dates use dd/MM/yyyy, while the page header uses dashes.
                tableRowData.AddCell(new Phrase(product.Date.ToString("dd/MM/yyyy"), ug));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tableRowData.AddCell(new Phrase(product.TicketNo, ug));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Only an order number that is exactly the empty string is replaced with N/A.
                tableRowData.AddCell(new Phrase(product.CustomerOrderNo != "" ? product.CustomerOrderNo : "N/A", ug));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tableRowData.AddCell(new Phrase(string.Format("{0:f2}", product.Qty), ug));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tableRowData.AddCell(new Phrase(product.UnitDesc, ug));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                // Hyphens are removed from the product name, so 'GEN-WASTE' prints as 'GENWASTE'.
                tableRowData.AddCell(new Phrase(product.ProductName.Replace("-",""), ug));

                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // A null or empty waste type shows as N/A.
                tableRowData.AddCell(new Phrase(String.IsNullOrEmpty(product.WasteTypeDesc) ? "N/A" : (product.WasteTypeDesc != null ? product.WasteTypeDesc : "N/A"), ug));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The weight prints with two decimals. A value whose string form is empty prints
                // 0.00.
                tableRowData.AddCell(new Phrase(!string.IsNullOrEmpty(product.WeighbridgeNetWeight.ToString()) ? string.Format("{0:f2}", product.WeighbridgeNetWeight) : "0.00", ug));


                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                tableRowData.AddCell(new Phrase(product.OutletName, ug));



                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tableRowData.AddCell(new Phrase(string.Format("{0:C2}", product.Net), ug));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tableRowData.AddCell(new Phrase(string.Format("{0:C2}", product.Vat), ug));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // Gross is computed per row as Net plus Vat, so 50.00 net and 10.00 VAT show
                // 60.00.
                tableRowData.AddCell(new Phrase(string.Format("{0:C2}", product.Net + product.Vat), ug));

            }

            // A credit reason takes precedence over a run message, and only one of them is
            // printed. It appears on every page of the item, because this method runs once per
            // page.
            if (_reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
            {
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // A full-width empty row of 12 columns acts as a spacer. The next row holds a
                // 2-column label and a 10-column text.
                tableRowData.DefaultCell.Colspan = 12;
                tableRowData.AddCell(new Phrase("", tableHeadFont));
                tableRowData.DefaultCell.Colspan = 2;
                tableRowData.AddCell(new Phrase("Credit Reason", tableHeadFont));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tableRowData.DefaultCell.Colspan = 10;
                tableRowData.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, contentFont));

                // Two rows were added, so the rowEnd passed below grows by two. On a first page
                // with 16 products the table holds 1 + 16 + 2 = 19 rows, and to + 1 = 19.
                to = to + 2;
            }
            else if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                tableRowData.DefaultCell.Colspan = 12;
                tableRowData.AddCell(new Phrase("", tableHeadFont));
                tableRowData.DefaultCell.Colspan = 2;
                tableRowData.AddCell(new Phrase("Message", tableHeadFont));
                tableRowData.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tableRowData.DefaultCell.Colspan = 10;
                tableRowData.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, contentFont));

                to = to + 2;
            }


            // rowEnd is exclusive and counts the header row, hence to + 1.
            tableRowData.WriteSelectedRows(0, to + 1, 20, 570, cb);
        }










        /// <summary>
        /// Page event handler attached to the writer in both constructors. iTextSharp calls
        /// OnStartPage and OnEndPage at the start and end of each page.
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
            /// Writes one line of text at an absolute point in Helvetica with CP1252 encoding, not
            /// embedded. The text operators are wrapped in BeginText and EndText, as the PDF
            /// content stream requires.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                // SetTextMatrix with two arguments moves the text origin to (left, top). That
                // point is where the baseline of the text starts, not its top edge.
                cb.SetTextMatrix(left, top);
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }

        }



    }




}
