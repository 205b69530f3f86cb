/*
 * Builds A4 invoice and credit-note PDFs with iTextSharp into an in-memory stream, giving each
 * record in a list of invoice items one or more pages, optionally followed by printed tickets.
 * GeneratePDF stores the inputs, opens the document and calls GenerateReportData. That method
 * walks the records using the thread-static CurrentRecord index, which every drawing method reads
 * to find its record. For each page it draws the background labels, the address and reference
 * values, the message boxes, a slice of product rows and the footer, adding the totals and
 * remittance section only on the page holding a record's last row. Invoice pages are placed at
 * fixed coordinates on the writer's direct content, while ticket pages are added to the document
 * flow. The document must be opened before drawing and closed before the stream is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.IO;
using System.Linq;
using FenbeNia;
using iTextSharp.text;
using iTextSharp.text.factories;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using FenbeNia.Transactions;
using Common = FenbeNia;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Lays out one invoice design, using PDFDocument, DocumentMemoryStream and _reportItems, which
    /// are not declared in this class, as the document, its output stream and the records being
    /// printed.
    /// </summary>
    public class PDFInvoiceHelper17 : PDFInvoiceBase
    {
        /// <summary>
        /// Sender and CurrentRecord are kept per thread, so two documents generated at once on
        /// different threads keep their own record index and sender details.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Settings for the current GeneratePDF call. GenerateReportData changes AddressPosition
        /// and ContractServicesHeaderMessage on this same object for each record, so the caller's
        /// object sees those changes.
        /// </summary>
        ExtraSettings extraSettings;
        /// <summary>
        /// Index into _reportItems of the record being drawn; every drawing method reads it instead
        /// of taking a parameter. GenerateReportData sets it to 0 before its loop, which matters
        /// because a thread-static field initializer runs only on the first thread that touches the
        /// class.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord = 0;
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream. Its DirectContent is the canvas
        /// for all absolutely positioned text, rules, images and tables on invoice pages.
        /// </summary>
        public PdfWriter pdfWrite;
        /// <summary>
        /// Page number within the current record, set back to 1 for each record. AddHeader prints
        /// it and then increments it, and AddBackground prints the first-page marker only while it
        /// is still 1.
        /// </summary>
        public int pageNo = 1;


        /// <summary>
        /// Header image, loaded once per GenerateReportData call from Sender.ImgHeaderUrl and
        /// placed again on every page by AddBackground; when null it is skipped.
        /// </summary>
        Image hi;

        /// <summary>
        /// Footer image, loaded and placed the same way from Sender.ImgFooterUrl, and skipped when
        /// null.
        /// </summary>
        Image fi;

        BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        /// <summary>
        /// The data fonts are one point smaller than PDFBase.TableContentFontSize and the larger
        /// font one point bigger; with a base size of 9 they would be 8 and 10.
        /// </summary>
        Font TableDataFont = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize - 1, BaseColor.BLACK);
        Font TableDataFontBold = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize - 1, Font.BOLD, BaseColor.BLACK);
        Font TableDataFontLarger = FontFactory.GetFont(FontFactory.HELVETICA, PDFBase.TableContentFontSize + 1, BaseColor.BLACK);
        /// <summary>
        /// Hex colour parsed by WebColors.GetRgbColor for the two shaded header cells in
        /// AddContractAdvanceRows.
        /// </summary>
        string _advanceHighlightColor = "#E2E2E2";

        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// Page event handler attached by both constructors. Its start-page and end-page hooks are
        /// empty, so nothing is added when pages begin or end.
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
            /// Writes one line of Helvetica text with CP1252 encoding at absolute point
            /// coordinates. The left and top arguments become the text matrix translation, so top
            /// is measured from the bottom of the page.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte ContentByte = writer.DirectContent;
                ContentByte.BeginText();
                ContentByte.SetTextMatrix(left, top);
                ContentByte.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                ContentByte.ShowText(text);
                ContentByte.EndText();
            }

            public itsEvents()
            {
            }
        }

        /// <summary>
        /// iText's Document constructor takes margins as left, right, top, bottom, so the arguments
        /// are passed in that order rather than in this constructor's order. CloseStream keeps its
        /// default, so closing the document also closes DocumentMemoryStream.
        /// </summary>
        public PDFInvoiceHelper17(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom) {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same setup as the four-argument constructor, except that the last argument goes straight
        /// to PdfWriter.CloseStream. Pass false to leave DocumentMemoryStream open after
        /// PDFDocument.Close, so it can still be rewound and read.
        /// </summary>
        public PDFInvoiceHelper17(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen) {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Runs one whole generation: it stores the inputs in the shared fields, then opens the
        /// document, draws everything and closes it. Because PDFDocument is closed at the end, each
        /// instance is used for one call. Setting PageFormatType to Email makes GenerateReportData
        /// draw the background on every page.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format)
        {
            ReportTitle = reportTitle;
            _reportItems = reportItems;
            // Sender is thread-static, so it must be set on the same thread that then draws;
            // AddBackground, AddFooter and the ticket heading all read it from here.
            Sender = sender;
            PageFormatType = FormatType.Email;
            extraSettings = _extraSettings;

            //Open document
            PDFDocument.Open();

            //Generate pdf data to document
            GenerateReportData();

            //Close document
            PDFDocument.Close();

            // If the writer closed the stream during PDFDocument.Close, setting Position throws on
            // the disposed MemoryStream. The exception is swallowed and the stream is returned as
            // it is.
            try
            { DocumentMemoryStream.Position = 0; }
            catch { }
            return DocumentMemoryStream;
        }
        
        /// <summary>
        /// Draws every record in _reportItems in order, moving CurrentRecord from 0 up to Count.
        /// Each record restarts its page number, may have its product list grouped, and is split
        /// into pages of at most ipp rows. It then ends with a page break and, optionally, its
        /// tickets. An empty list draws nothing.
        /// </summary>
        private void GenerateReportData()
        {
            BaseColor linesBorderColor = BaseColor.BLACK;
            // Both images are loaded once here and reused on every page of every record.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);

            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);
            CurrentRecord = 0;
            var originalAddressPosition = extraSettings.AddressPosition;
            var originalContractServicesHeaderMessage = extraSettings.ContractServicesHeaderMessage;

            while (CurrentRecord != _reportItems.Count)
            {
                pageNo = 1;
                // For consolidated arrears records, the shared extraSettings object is changed
                // here. The left address position and the site message are put back to their
                // original values at the start of every record, so they apply to this one only.
                extraSettings.AddressPosition = originalAddressPosition;
                extraSettings.ContractServicesHeaderMessage = originalContractServicesHeaderMessage;
                // The override applies only to records whose ItemGroupType is 'C' and whose
                // InvType is Arrears; AddDataRows sends the same records to
                // AddConsolidatedArrearsRows. The site message makes AddMessageBoxes print a
                // Contract Services Message box, and it also takes a row from ipp below.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }

                // When reached through GeneratePDF, PageFormatType is Email here, so the first
                // page of every record gets the background.
                if (PageFormatType == FormatType.Email)
                {
                    AddBackground();
                }

                // AddHeader must follow AddBackground: AddHeader increments pageNo, and
                // AddBackground tests pageNo to recognise the first page.
                AddHeader();
                AddMessageBoxes();

                // ipp is the most product rows one page may hold. It starts at 14 for each record
                // and shrinks below for each message box that takes space above the table.
                int ipp = 14;
                // Grouping runs only when there are products and OutputGrouping is nonzero; other
                // values than 1 and 2 leave the list as it is. The grouped list replaces Products
                // on the record object itself, so the caller's item holds the grouped rows
                // afterwards.
                if (_reportItems[CurrentRecord].Products.Any() && _reportItems[CurrentRecord].OutputGrouping != 0)
                {
                    if (_reportItems[CurrentRecord].OutputGrouping == 1)
                    {
                        // Mode 1 merges rows that share product, waste type (null treated as
                        // empty), unit, unit description, unit price and first associated ticket
                        // number, across all dates. Date and LastGroupedTicketDate become the
                        // earliest and latest dates, and Qty and Net are summed. TicketNo becomes
                        // a count such as "3 Tickets" when more than one row merged. Three
                        // matching rows with Qty 2, 3 and 5 and Net 20, 30 and 50 become one row
                        // with Qty 10 and Net 100. Other fields come from the group's first row.
                        _reportItems[CurrentRecord].Products = _reportItems[CurrentRecord].Products
                            .GroupBy(p => new { p.ProductName, WasteTypeDesc = !string.IsNullOrEmpty(p.WasteTypeDesc) ? p.WasteTypeDesc : "", p.Unit, p.UnitDesc, p.UnitPrice, AssociatedTicketNo = (p.AssociatedTicketNos != null && p.AssociatedTicketNos.Count > 0 ? p.AssociatedTicketNos.FirstOrDefault().Value : "") })
                            .Select(p => new PDFInvoiceItem.Product()
                            {
                                EventTypeId = p.FirstOrDefault().EventTypeId,
                                Date = p.Min(q => q.Date),
                                LastGroupedTicketDate = p.Max(q => q.Date),
                                TicketNo = p.Count() > 1 ? string.Format("{0} {1}", p.Count(), "Tickets") : p.FirstOrDefault().TicketNo,
                                FirstAssociatedTicketNo = p.Key.AssociatedTicketNo,
                                ProductName = p.Key.ProductName,
                                Qty = p.Sum(c => c.Qty),
                                WasteTypeDesc = p.Key.WasteTypeDesc,
                                Unit = p.Key.Unit,
                                UnitDesc = p.Key.UnitDesc,
                                UnitPrice = p.Key.UnitPrice,
                                Net = p.Sum(c => c.Net),
                                ItemNotes = p.FirstOrDefault().ItemNotes,
                                BatchNotes = p.FirstOrDefault().BatchNotes
                            })
                            .ToList();
                    }
                    else if (_reportItems[CurrentRecord].OutputGrouping == 2)
                    {
                        // Mode 2 uses the same key plus Date, so rows merge only within one day
                        // and Date comes from the key; LastGroupedTicketDate is not set in this
                        // mode.
                        _reportItems[CurrentRecord].Products = _reportItems[CurrentRecord].Products
                            .GroupBy(p => new { p.ProductName, WasteTypeDesc = !string.IsNullOrEmpty(p.WasteTypeDesc) ? p.WasteTypeDesc : "", p.Date, p.Unit, p.UnitDesc, p.UnitPrice, AssociatedTicketNo = (p.AssociatedTicketNos != null && p.AssociatedTicketNos.Count > 0 ? p.AssociatedTicketNos.FirstOrDefault().Value : "") })
                            .Select(p => new PDFInvoiceItem.Product()
                            {
                                EventTypeId = p.FirstOrDefault().EventTypeId,
                                Date = p.Key.Date,
                                TicketNo = p.Count() > 1 ? string.Format("{0} {1}", p.Count(), "Tickets") : p.FirstOrDefault().TicketNo,
                                FirstAssociatedTicketNo = p.Key.AssociatedTicketNo,
                                ProductName = p.Key.ProductName,
                                WasteTypeDesc = p.Key.WasteTypeDesc,
                                Qty = p.Sum(c => c.Qty),
                                Unit = p.Key.Unit,
                                UnitDesc = p.Key.UnitDesc,
                                UnitPrice = p.Key.UnitPrice,
                                Net = p.Sum(c => c.Net),
                                ItemNotes = p.FirstOrDefault().ItemNotes,
                                BatchNotes = p.FirstOrDefault().BatchNotes
                            })
                            .ToList();
                    }
                }

                // The row-drawing methods read the record's Products list by index, with to and
                // from marking the slice for each page.
                var rows = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ToArray();
                // Once the inner loop has advanced from, to is the first index of the page's slice
                // and from is the index just past it.
                int from = 0, to = 0;
                var lastProductCode = rows.Any() ? rows.First().ProductCode : null;

                // One pass draws one page. When a record has no products this loop does not run,
                // so neither rows nor the footer are drawn for that record.
                while (from < rows.Count())
                {
                    int counted = 0;

                    // The three checks below mirror the boxes AddMessageBoxes draws: credit
                    // reason, contract or site message, and invoice run message. Each takes one
                    // row from ipp and never takes it below 1. For a credit note with a reason and
                    // an invoice run message, the first page's limit drops from 14 to 12.
                    if (_reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason) && ipp > 1)
                    {                        
                        ipp--;
                    }

                    if ((_reportItems[CurrentRecord].InvType == InvoiceType.Contract && !_reportItems[CurrentRecord].CreditNote || !string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage)) && ipp > 1)
                    {
                        ipp--;
                    }

                    if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage) && ipp > 1)
                    {
                        ipp--;
                    }

                    // Advances from by up to ipp rows and stops at the end of the list. With no
                    // message boxes, 30 rows split into pages of 14, 14 and 2.
                    while (ipp > counted)
                    {
                        counted++;
                        from++;
                        if (from == rows.Count())
                        {
                            break;
                        }
                    }
                    // The arguments are passed as start and end, so the row methods draw indices
                    // from the old to up to the new from minus one.
                    AddDataRows(to, from);
                    to = from;

                    

                    // The totals and remittance section is drawn only on the page holding the
                    // record's last row.
                    AddFooter(from == rows.Count());

                    // A further page for the same record repeats the background, header and
                    // message boxes before the next slice, and AddHeader prints the incremented
                    // page number.
                    if (from < rows.Count())
                    {
                        PDFDocument.NewPage();
                        if (PageFormatType == FormatType.Email) AddBackground();
                        AddHeader();
                        AddMessageBoxes();
                    }
                }
                // Ends the record's last page, so the next record or this record's tickets start
                // on a fresh page.
                PDFDocument.NewPage();

                // PDFBase.AttachTickets is a shared switch read for each record; the tickets
                // themselves come from the record's TicketDetails.
                if (PDFBase.AttachTickets)
                {
                    AddTickets();
                }

                CurrentRecord++;
            }
        }

        /// <summary>
        /// Draws the fixed parts of a page at absolute positions in points from the bottom-left
        /// corner of the A4 page. These are the sender images and address, the document title, the
        /// labels for the values AddHeader writes beside them, and the queries line. The labels are
        /// right-aligned in the band from x 420 to 490, each 15 points below the last, starting at
        /// y 655.
        /// </summary>
        private void AddBackground()
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);

            if (hi != null)
            {
                // The header image's bottom-left corner goes to (470, 745), and the image is
                // scaled to fit 160 by 75 points with its aspect ratio kept.
                hi.SetAbsolutePosition(470, 745);
                hi.ScaleToFit(160f, 75f);
                cb.AddImage(hi);
            }

            if (fi != null)
            {
                // The footer image goes to (420, 10) and is scaled to fit 150 by 42 points.
                fi.SetAbsolutePosition(420, 10);
                fi.ScaleToFit(150f, 42);
                cb.AddImage(fi);
            }

            ct = new ColumnText(cb);
            // The sender block has seven lines: two address lines, two comma-joined pairs, then
            // phone, fax and website, each taken from Sender.
            var sender = new Phrase(
                string.Format("{0}\r\n" +
                "{1}\r\n" +
                "{2}, {3}\r\n" +
                "{4}, {5}\r\n" +
                "{6}\r\n" +
                "{7}\r\n" +
                "{8}",
                Sender.Address1,
                Sender.Address2,
                Sender.Address3,
                Sender.Town,
                "Cornwall",
                Sender.Postcode,
                "Tel: " + Sender.Phone,
                "Fax: " + Sender.Fax,
                Sender.Website
                ), FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
            // SetSimpleColumn takes the phrase, the lower-left x and y, the upper-right x and y,
            // the leading and the alignment; text that does not fit the box is not drawn by Go.
            ct.SetSimpleColumn(sender, 470, 670, 580, 740, 9, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            // The title and the number label switch between credit note and invoice wording from
            // the record's CreditNote flag.
            string invoiceType = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : "INVOICE";
            var invoice = new Phrase(invoiceType, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK));
            ct.SetSimpleColumn(invoice, 270, 780, 350, 790, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            var dt = new Phrase("DATE:", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
            ct.SetSimpleColumn(dt, 420, 655, 490, 665, 10, Element.ALIGN_RIGHT);
            ct.Go();
            
            ct = new ColumnText(cb);
            string invoiceTypeNumber = _reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE NO:" : "INVOICE NO:";
            var dtn = new Phrase(invoiceTypeNumber, FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
            ct.SetSimpleColumn(dtn, 420, 640, 490, 650, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            var p = new Phrase("PAGE:", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
            ct.SetSimpleColumn(p, 420, 625, 490, 635, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            var c = new Phrase("ACCOUNT NO:", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
            ct.SetSimpleColumn(c, 420, 610, 490, 620, 10, Element.ALIGN_RIGHT);
            ct.Go();

            // The ORDER NO label appears only when the record has an order number, matching the
            // value AddHeader writes at the same height.
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].OrderNo))
            {
                ct = new ColumnText(cb);
                var o = new Phrase("ORDER NO:", FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
                ct.SetSimpleColumn(o, 420, 595, 490, 605, 10, Element.ALIGN_RIGHT);
                ct.Go();
            }

            ct = new ColumnText(cb);
            var em = new Phrase("Please email any queries to " + Sender.Email + " within 10 Days", FontFactory.GetFont(FontFactory.HELVETICA, 8, BaseColor.BLACK));
            ct.SetSimpleColumn(em, 20, 580, 540, 590, 10, Element.ALIGN_LEFT);
            ct.Go();

            // AddBackground runs before AddHeader increments pageNo, so this marker appears only
            // on the first page of each record.
            if (pageNo == 1)
            {
                ct = new ColumnText(cb);
                var pno = new Phrase("P1", FontFactory.GetFont("Helvetica", 6, BaseColor.BLACK));
                ct.SetSimpleColumn(pno, 550, 580, 560, 590, 10, Element.ALIGN_LEFT);
                ct.Go();
            }
        }

        /// <summary>
        /// Writes up to three two-column boxes above the product table at fixed positions on the
        /// direct content. The credit reason box is written first with its top at 190.
        /// WriteSelectedRows returns the y of that box's bottom edge, so the invoice run message is
        /// placed under it whenever it reaches below 187. The contract box and the site-message box
        /// use their own fixed tops of 220 and 200.
        /// </summary>
        private void AddMessageBoxes()
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            float invoiceMessageTop = 187;

            if (_reportItems[CurrentRecord].CreditNote && !string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
            {
                // The credit reason box is 400 points wide: 100 for the label and 300 for the
                // reason.
                PdfPTable message = PDFBase.CreateTable(new float[2], 2, 0, "none");

                message.SetTotalWidth(new float[] { 100, 300 });
                message.AddCell(new Phrase("Credit Reason", TableContentFontBold));
                message.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, TableContentFont));                

                // WriteSelectedRows(0, 1, ...) writes only the first row, the label and reason
                // pair.
                invoiceMessageTop = Math.Min(invoiceMessageTop, message.WriteSelectedRows(0, 1, 40, 190, cb));
            }

            // Contract invoices that are not credit notes get the service period box. Its rows
            // hold the site, the from and to dates in short date form, and the optional contract
            // services message.
            if (_reportItems[CurrentRecord].InvType == InvoiceType.Contract && !_reportItems[CurrentRecord].CreditNote)
            {
                PdfPTable message = PDFBase.CreateTable(new float[2], 2, 0, "none");

                message.SetTotalWidth(new float[] { 150, 450 });
                message.AddCell(new Phrase("Charges for services to:", TableContentFontBold));
                message.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, TableContentFont));
                message.AddCell(new Phrase("For the period from:", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));
                message.AddCell(new Phrase(string.Format("{0} to {1}",
                    _reportItems[CurrentRecord].FromDate.ToShortDateString(),
                    _reportItems[CurrentRecord].ToDate.ToShortDateString()), FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));

                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    message.AddCell(new Phrase("Contract Services Message", TableContentFontBold));
                    message.AddCell(new Phrase(extraSettings.ContractServicesHeaderMessage, TableContentFont));
                }

                // Rows 0 to 2 are written with the box's top edge at y 220.
                message.WriteSelectedRows(0, 3, 40, 220, cb);
            }
            else if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                // Any other record with a contract services message gets a single-row box with its
                // top at 200. This includes consolidated arrears records given a site message by
                // GenerateReportData.
                PdfPTable message = PDFBase.CreateTable(new float[2], 2, 0, "none");

                message.SetTotalWidth(new float[] { 110, 300 });
                message.AddCell(new Phrase("Contract Services Message", TableContentFontBold));
                message.AddCell(new Phrase(extraSettings.ContractServicesHeaderMessage, TableContentFont));

                message.WriteSelectedRows(0, 1, 40, 200, cb);
            }

            // The invoice run message sits at invoiceMessageTop, which is 187, or lower when a
            // credit reason box ends below that.
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                PdfPTable message = PDFBase.CreateTable(new float[2], 2, 0, "none");

                message.SetTotalWidth(new float[] { 110, 300 });
                message.AddCell(new Phrase("Invoice Message", TableContentFontBold));
                message.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, TableContentFont));

                message.WriteSelectedRows(0, 1, 40, invoiceMessageTop, cb);
            }

            //Blank line to add between message boxes and column headers
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Writes the per-record values on each page: the recipient address block, then date,
        /// invoice number, page number, account number and the optional order number. Each value
        /// goes in the column to the right of its AddBackground label, at the same height.
        /// </summary>
        private void AddHeader()
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            var inv = new ColumnText(cb);

            #region Make addess
            // blanks counts the empty invoice address fields so the block can be padded back to
            // six lines, which keeps the premises section starting at the same height. With
            // Address3 and Address4 empty, four lines are kept and two single-space lines follow
            // them.
            int blanks = 0;
            List<string> addressLines = new List<string>();

            var addy = _reportItems[CurrentRecord].InvoiceAddress;
            if (!string.IsNullOrEmpty(addy.Name)) { addressLines.Add(addy.Name); } else { blanks++; }
            if (!string.IsNullOrEmpty(addy.Address1)) { addressLines.Add(addy.Address1); } else { blanks++; }
            if (!string.IsNullOrEmpty(addy.Address2)) { addressLines.Add(addy.Address2); } else { blanks++; }
            if (!string.IsNullOrEmpty(addy.Address3)) { addressLines.Add(addy.Address3); } else { blanks++; }
            if (!string.IsNullOrEmpty(addy.Address4)) { addressLines.Add(addy.Address4); } else { blanks++; }
            if (!string.IsNullOrEmpty(addy.Postcode)) { addressLines.Add(addy.Postcode); } else { blanks++; }

            for (int i = 0; i < blanks; i++)
            {
                addressLines.Add(" ");
            }

            addressLines.Add("");
            addressLines.Add("");

            // The premises address below is not padded, so empty delivery fields just shorten the
            // block.
            addressLines.Add("IN RESPECT OF PREMISES AT:");
            addressLines.Add("");

            var delivery = _reportItems[CurrentRecord].DeliveryAddress;
            if (!string.IsNullOrEmpty(delivery.Name)) addressLines.Add(delivery.Name);
            if (!string.IsNullOrEmpty(delivery.Address1)) addressLines.Add(delivery.Address1);
            if (!string.IsNullOrEmpty(delivery.Address2)) addressLines.Add(delivery.Address2);
            if (!string.IsNullOrEmpty(delivery.Address3)) addressLines.Add(delivery.Address3);
            if (!string.IsNullOrEmpty(delivery.Address4)) addressLines.Add(delivery.Address4);
            if (!string.IsNullOrEmpty(delivery.Postcode)) addressLines.Add(delivery.Postcode);

            // The lines are joined with carriage returns and the whole block is upper-cased. It is
            // drawn in the box from (50, 600) to (300, 735), so lines that pass the bottom of that
            // box are not shown.
            string address = string.Join("\r", addressLines.ToArray());
            #endregion

            inv = new ColumnText(cb);
            var sendTo = new Phrase(address.ToUpper(), TableContentFontLarger);
            inv.SetSimpleColumn(sendTo, 50, 600, 300, 735, 10, Element.ALIGN_LEFT);
            inv.Go();

            inv = new ColumnText(cb);
            // The invoice date is always printed as day-month-year with dashes, whatever the
            // current culture.
            var dt = new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFontLarger);
            inv.SetSimpleColumn(dt, 495, 655, 540, 665, 10, Element.ALIGN_LEFT);
            inv.Go();

            inv = new ColumnText(cb);
            var dtn = new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger);
            inv.SetSimpleColumn(dtn, 495, 640, 540, 650, 10, Element.ALIGN_LEFT);
            inv.Go();

            // pageNo++ prints the current value and then moves it on for the next page of the same
            // record.
            var p = new Phrase(string.Format("{0}", pageNo++), FontFactory.GetFont("Helvetica", 8, BaseColor.BLACK));
            inv.SetSimpleColumn(p, 495, 625, 540, 635, 10, Element.ALIGN_LEFT);
            inv.Go();

            inv = new ColumnText(cb);
            var ac = new Phrase(_reportItems[CurrentRecord].AccountNo.ToUpper(), TableDataFontLarger);
            inv.SetSimpleColumn(ac, 495, 610, 560, 620, 10, Element.ALIGN_LEFT);
            inv.Go();

            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].OrderNo))
            {
                inv = new ColumnText(cb);
                var ord = new Phrase(_reportItems[CurrentRecord].OrderNo, TableDataFontLarger);
                inv.SetSimpleColumn(ord, 495, 595, 560, 605, 10, Element.ALIGN_LEFT);
                inv.Go();
            }            
        }

        /// <summary>
        /// Chooses the row layout for the page slice from index from up to, but not including, to.
        /// Credit notes always use the credit layout. Otherwise, Contract and Arrears records use
        /// the consolidated layout when ItemGroupType is 'C' and the arrears layout when it is not.
        /// Any other invoice type draws no rows.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);

            if (_reportItems[CurrentRecord].CreditNote)
            {
                AddCreditNoteRows(from, to);
            }
            else
            {switch (_reportItems[CurrentRecord].InvType)
                {
                    case InvoiceType.Contract:
                    case InvoiceType.Arrears:
                        if (_reportItems[CurrentRecord].ItemGroupType == 'C')
                        {
                            AddConsolidatedArrearsRows(from, to);
                        }
                        else
                        {
                            AddArrearsRows(from, to);
                        }
                      
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Prints the current record's tickets after its invoice pages.
        /// </summary>
        private void AddTickets()
        {
            GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// Prints each ticket according to its EventTypeId: 3, 4 and 6 each have their own layout,
        /// and type 6 is printed only when ExternalSupplier is set, using its weighbridge ticket.
        /// After any ticket, its associated images, when the list is not null, go into a one-column
        /// table followed by a new page. Other event types print only those images.
        /// </summary>
        private void GenerateTickets(List<TransactionSkipReportHelper.TransactionOut> data)
        {
            int i = 0;
            while (i != data.Count)
            {
                switch (data[i].EventTypeId)
                {
                    case 3: //skip                        
                        GenerateSkipTicket(data[i]);
                        break;
                    case 4: //material
                        GenerateMaterialTicket(data[i]);
                        break;
                    case 6://transport
                        if (data[i].ExternalSupplier)
                        {
                            GenerateTonnageTicket(data[i].WeighbridgeTicket);
                            PDFDocument.NewPage();
                        }
                        break;
                }
                PdfPTable pt = PDFBase.CreateTable(new float[] { 100f }, 10, 0, "none");
                if (data[i].AssociatedImages != null)
                {
                    foreach (System.Drawing.Image img in data[i].AssociatedImages)
                    {
                        // The second argument to Image.GetInstance is the colour iText puts in
                        // place of the System.Drawing image's transparent pixels.
                        pt.AddCell(iTextSharp.text.Image.GetInstance(img, BaseColor.RED));
                    }
                    PDFDocument.Add(pt);
                    PDFDocument.NewPage();
                }
               i++;
            }
        }

        /// <summary>
        /// Adds a weighbridge ticket to the document flow. It has the sender heading, a line of
        /// vehicle, driver, ticket number and date, the account and delivery addresses side by
        /// side, a nine-column item table and signature boxes. Any exception ends the ticket where
        /// it failed: what was already added stays, and the exception is not passed on.
        /// </summary>
        private void GenerateTonnageTicket(Common.WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {
            try
            {
                AddTicketGenericHeader();

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tableheader = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                tableheader.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tableheader.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                tableheader.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                tableheader.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                tableheader.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));
                PDFDocument.Add(tableheader);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tableaccountaddress = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                tableaccountaddress.SetWidths(new float[] { 50f, 50f });
                tableaccountaddress.AddCell(new Phrase("Account Address:", TableDataFontBold));
                tableaccountaddress.AddCell(new Phrase("Delivery Address:", TableDataFontBold));
                tableaccountaddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressPostcode), TableDataFont));
                tableaccountaddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}", ticket.DeliveryAddressName, ticket.DeliveryAddressLine1, ticket.DeliveryAddressLine2, ticket.DeliveryAddressLine3, ticket.DeliveryAddressPostcode), TableDataFont));                
                PDFDocument.Add(tableaccountaddress);

                PDFDocument.Add(new Paragraph(" "));

                // The header and each item share nine equal columns, and every item adds exactly
                // nine cells so rows stay aligned. PPU and Net are printed as given.
                PdfPTable tableitemdescription = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f }, 4, 0, "none");
                tableitemdescription.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f });
                Font cellfont = TableDataFontBold;
                tableitemdescription.AddCell(new Paragraph("Product", cellfont));
                tableitemdescription.AddCell(new Paragraph("Unit", cellfont));
                tableitemdescription.AddCell(new Paragraph("Container", cellfont));
                tableitemdescription.AddCell(new Paragraph("Qty", cellfont));
                tableitemdescription.AddCell(new Paragraph("Tare", cellfont));
                tableitemdescription.AddCell(new Paragraph("Gross", cellfont));
                tableitemdescription.AddCell(new Paragraph("Nett", cellfont));
                tableitemdescription.AddCell(new Paragraph("PPU", cellfont));
                tableitemdescription.AddCell(new Paragraph("Nett Total", cellfont));

                Font CellFontItems = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);

                foreach (var item in ticket.Items)
                {
                    
                    tableitemdescription.AddCell(new Paragraph(item.Product, CellFontItems));
                    tableitemdescription.AddCell(new Paragraph(item.Unit, CellFontItems));
                    tableitemdescription.AddCell(new Paragraph(item.Container, CellFontItems));
                    tableitemdescription.AddCell(new Paragraph(item.Qty.ToString(), CellFontItems));
                    tableitemdescription.AddCell(new Paragraph(item.WeightTare.ToString(), CellFontItems));
                    tableitemdescription.AddCell(new Paragraph(item.WeightGross.ToString(), CellFontItems));
                    tableitemdescription.AddCell(new Paragraph(item.WeightNett.ToString(), CellFontItems));
                    tableitemdescription.AddCell(new Paragraph(item.PPU, CellFontItems));
                    tableitemdescription.AddCell(new Paragraph(item.Net, CellFontItems));
                }
                PDFDocument.Add(tableitemdescription);

                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tableticketinfo = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                tableticketinfo.SetWidths(new float[] { 50f, 50f });
                tableticketinfo.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                tableticketinfo.AddCell(new Phrase("Driver Signature: ", TableDataFont));
                // The fixed height of 100 applies only to cells added after this line, so only the
                // signature row is tall and the captions above keep their natural height.
                tableticketinfo.DefaultCell.FixedHeight = 100;
                // A missing signature gets an empty cell so the driver's signature stays in the
                // second column.
                if (ticket.OperatorSignature != null)
                {
                    tableticketinfo.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    tableticketinfo.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    tableticketinfo.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    tableticketinfo.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, BaseColor.BLACK)));
                }
                PDFDocument.Add(tableticketinfo);
            }
            catch (Exception ex)
            {
                var error = ex.Message;
            }
        }

        /// <summary>
        /// Adds a material ticket: the heading, a four-column summary, the addresses, a six-column
        /// item table, and a two-by-four grid of customer and driver names and signatures, then a
        /// new page. The skip and tonnage methods catch their exceptions and carry on, but this one
        /// passes any exception up, which ends the whole GeneratePDF call.
        /// </summary>
        private void GenerateMaterialTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {            
            try
            {
                AddTicketGenericHeader();

                #region ticket header
                Font CellFont = TableDataFont;
                Font HeaderFont = TableDataFontBold;

                PDFDocument.Add(new Paragraph(" "));
                              
                PdfPTable tablecolumns = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tablecolumns.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                tablecolumns.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, HeaderFont));
                tablecolumns.AddCell(new Phrase("Order No: " + ticket.OrderNo, HeaderFont));
                tablecolumns.AddCell(new Phrase("Date: " + ticket.Date, HeaderFont));
                tablecolumns.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), HeaderFont));
                tablecolumns.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // Convert.ToBoolean accepts only the texts True and False, in any case, and throws
                // on anything else; an empty value prints as No.
                tablecolumns.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? ((Convert.ToBoolean(ticket.ParkingTicket)) ? "Yes" : "No") : "No"), CellFont));
                // An empty parking charge prints as zero, and the {0:C} format uses the current
                // culture's currency.
                tablecolumns.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0M : Convert.ToDecimal(ticket.ParkingTicketValue)), CellFont));
                tablecolumns.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), CellFont));
                tablecolumns.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, CellFont));
                tablecolumns.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, CellFont));
                tablecolumns.AddCell(new Paragraph("Driver: " + ticket.Driver, CellFont));
                // The tip ticket and outlet are shown only when the tip ticket number differs from
                // the ticket's own. Otherwise two blank cells keep the count at twelve, which is
                // three full rows of four.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    tablecolumns.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, CellFont));
                    tablecolumns.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, CellFont));
                }
                else
                {
                    tablecolumns.AddCell(new Paragraph(" ", CellFont));
                    tablecolumns.AddCell(new Paragraph(" ", CellFont));
                }

                // Notes start a fourth row. CompleteRow fills the rest of it, since PdfPTable does
                // not render an incomplete last row.
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    tablecolumns.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, CellFont));
                    tablecolumns.CompleteRow();
                }

                PDFDocument.Add(tablecolumns);

                PDFDocument.Add(new Paragraph(" "));

                //Delivery addess                
                PdfPTable tableaddressdetails = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");

                tableaddressdetails.SetWidths(new float[] { 50f, 50f });

                tableaddressdetails.AddCell(new Phrase("Account Address:", HeaderFont));
                tableaddressdetails.AddCell(new Phrase("Delivery Address:", HeaderFont));

                // The account block is six lines starting with the account number, and the
                // delivery block is seven lines starting with the address number. Empty fields
                // still produce blank lines.
                tableaddressdetails.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountNo, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode), CellFont));
                
                tableaddressdetails.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", ticket.AddressNo, ticket.AddressName, ticket.AddressLine1, ticket.AddressLine2, ticket.AddressLine3, ticket.AddressLine4, ticket.AddressPostcode), CellFont));

                PDFDocument.Add(tableaddressdetails);

                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));
                #endregion

                #region ticket item description info
                // Six header cells set up the columns; each item below fills exactly six cells,
                // one per column.
                PdfPTable tablecontent = PDFBase.CreateTable(new float[] { 15f, 5f, 10f, 10f, 10f, 10f }, 4, 0, "none");

                tablecontent.AddCell(new Paragraph("Product", HeaderFont));
                tablecontent.AddCell(new Paragraph("SIC", HeaderFont));
                tablecontent.AddCell(new Paragraph("EWC", HeaderFont));
                tablecontent.AddCell(new Paragraph("Unit", HeaderFont));
                tablecontent.AddCell(new Paragraph("Outlet", HeaderFont));
                tablecontent.AddCell(new Paragraph("Qty", HeaderFont));

                foreach (var item in ticket.TransactionItems.Select(x => x))
                {
                    tablecontent.AddCell(new Paragraph(item.Product, CellFont));
                    tablecontent.AddCell(new Paragraph(item.SicCode, CellFont));
                    tablecontent.AddCell(new Paragraph(item.EwcCode, CellFont));
                    tablecontent.AddCell(new Paragraph(item.UnitofSaleDescription, CellFont));
                    tablecontent.AddCell(new Paragraph(item.Outlet, CellFont));
                    tablecontent.AddCell(new Paragraph(item.Quantity.ToString(), CellFont));
                }
                PDFDocument.Add(tablecontent);

                PDFDocument.Add(new Paragraph(" "));

                #endregion

                #region ticket signatures info
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tablesignaturenames = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");

                tablesignaturenames.SetWidths(new float[] { 50f, 50f });

                tablesignaturenames.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, CellFont));
                tablesignaturenames.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, CellFont));

                // Every missing signature is replaced by an empty cell so names and signatures
                // stay paired in the grid.
                if (ticket.FromOtherSignature != null)
                {
                    tablesignaturenames.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, BaseColor.RED));
                }
                else
                {
                    tablesignaturenames.AddCell(new Phrase(""));
                }

                if (ticket.DriverSignature != null)
                {
                    tablesignaturenames.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                }
                else
                {
                    tablesignaturenames.AddCell(new Phrase(""));
                }

                tablesignaturenames.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, CellFont));
                tablesignaturenames.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, CellFont));

                if (ticket.ToOtherSignature != null)
                {
                    tablesignaturenames.AddCell(iTextSharp.text.Image.GetInstance(ticket.ToOtherSignature, BaseColor.RED));
                }
                else
                {
                    tablesignaturenames.AddCell(new Phrase(""));
                }

                if (ticket.ToEmployeeSigniture != null)
                {
                    tablesignaturenames.AddCell(iTextSharp.text.Image.GetInstance(ticket.ToEmployeeSigniture, BaseColor.RED));
                }
                else
                {
                    tablesignaturenames.AddCell(new Phrase(""));
                }

                PDFDocument.Add(tablesignaturenames);
                #endregion

                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                var error = ex.Message;
                throw ex;
            }
        }

        /// <summary>
        /// Adds a skip ticket. It is a stack of four-column summary tables, the disposal
        /// declaration, addresses, vehicle and licence details, signatures and photos, then a new
        /// page. A weighbridge ticket follows when there is one with a positive total net value. An
        /// exception anywhere starts a new page, keeps the part already added, and lets the next
        /// ticket print.
        /// </summary>
        private void GenerateSkipTicket(TransactionSkipReportHelper.TransactionOut ticket)
        {            
            try
            {
                AddTicketGenericHeader();

                #region ticket header
                string productDescription = "";
                string productCode = "";
                string unitDescription = "";

                // The first item whose ActivityType is K, after trimming, supplies the product
                // code, description and unit type shown; without one those fields print empty.
                var tipOutItem = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");

                if (tipOutItem != null)
                {
                    productCode = tipOutItem.Product;
                    productDescription = tipOutItem.ProductDescription;
                    unitDescription = tipOutItem.UnitofSaleDescription;
                }

                PdfPTable tablecolumns = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tablecolumns.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                tablecolumns.AddCell(new Phrase("Type: " + unitDescription, TableDataFontBold));
                tablecolumns.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                tablecolumns.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                tablecolumns.AddCell(new Phrase("", TableDataFontBold));

                PDFDocument.Add(tablecolumns);

                PDFDocument.Add(new Paragraph(" "));

                Font CellFont = TableDataFont;

                PdfPTable tablecolumns1 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tablecolumns1.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tablecolumns1.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), CellFont));
                tablecolumns1.AddCell(new Phrase("Date: " + ticket.Date, CellFont));
                tablecolumns1.AddCell(new Phrase("Product: (" + productCode + ") " + productDescription, CellFont));
                tablecolumns1.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, CellFont));

                PDFDocument.Add(tablecolumns1);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tablecolumns2 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tablecolumns2.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tablecolumns2.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, CellFont));
                tablecolumns2.AddCell(new Phrase("Time Start: " + ticket.TimeStart, CellFont));
                tablecolumns2.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, CellFont));
                tablecolumns2.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, CellFont));

                PDFDocument.Add(tablecolumns2);

                PDFDocument.Add(new Paragraph(" "));

                // Waiting time shows Yes when any item's product is WAITING TIME. Its charge is
                // that item's PaymentTotal converted to decimal and printed with two decimals;
                // without such an item it is 0.00.
                var waitingTimeTran = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");

                PdfPTable tablecolumns3 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tablecolumns3.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tablecolumns3.AddCell(new Phrase("Waiting Time: " + (waitingTimeTran != null ? "Yes" : "No"), CellFont));
                tablecolumns3.AddCell(new Phrase("Waiting Time Charge: " + (waitingTimeTran != null ? Convert.ToDecimal(waitingTimeTran.PaymentTotal) : 0M).ToString("0.00"), CellFont));
                tablecolumns3.AddCell(new Phrase("Waste Type Code/Confirmed:", CellFont));
                tablecolumns3.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, CellFont));

                PDFDocument.Add(tablecolumns3);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tablecolumns4 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tablecolumns4.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tablecolumns4.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? ((Convert.ToBoolean(ticket.ParkingTicket)) ? "Yes" : "No") : "No"), CellFont));
                // Unlike the material ticket, the parking value here prints as a plain decimal
                // without a currency symbol.
                tablecolumns4.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0M : Convert.ToDecimal(ticket.ParkingTicketValue)).ToString(), CellFont));
                tablecolumns4.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), CellFont));
                tablecolumns4.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, CellFont));

                PDFDocument.Add(tablecolumns4);

                PDFDocument.Add(new Paragraph(" "));

                string skipCollected = "";
                string skipDelivered = "";
                // Skip numbers come from the first item only, and their row is added only when
                // either number is present.
                if (ticket.TransactionItems.Count > 0)
                {
                    skipCollected = ticket.TransactionItems[0].SkipCollectedNo;
                    skipDelivered = ticket.TransactionItems[0].SkipDeliveredNo;
                }

                if (!string.IsNullOrEmpty(skipCollected) || !string.IsNullOrEmpty(skipDelivered))
                {
                    PdfPTable tablecolumnsskip = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                    tablecolumnsskip.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    tablecolumnsskip.AddCell(new Phrase("Skip Col No: " + skipCollected, CellFont));
                    tablecolumnsskip.AddCell(new Phrase("Skip Del No: " + skipDelivered, CellFont));
                    tablecolumnsskip.AddCell(new Phrase("", CellFont));
                    tablecolumnsskip.AddCell(new Phrase("", CellFont));

                    PDFDocument.Add(tablecolumnsskip);

                    PDFDocument.Add(new Paragraph(" "));
                }

                //weight
                PdfPTable tablecolumnsweight = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                // Eight cells make two full rows: the tallies with two blanks, then the gross,
                // tare and net weights with one blank.
                tablecolumnsweight.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tablecolumnsweight.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, CellFont));
                tablecolumnsweight.AddCell(new Phrase("Tally 2: " + ticket.TareTally, CellFont));
                tablecolumnsweight.AddCell(new Phrase("", CellFont));
                tablecolumnsweight.AddCell(new Phrase("", CellFont));
                tablecolumnsweight.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight.ToString(), CellFont));
                tablecolumnsweight.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight.ToString(), CellFont));
                tablecolumnsweight.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight.ToString(), CellFont));
                tablecolumnsweight.AddCell(new Phrase("", CellFont));

                PDFDocument.Add(tablecolumnsweight);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tablecodes = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");

                tablecodes.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                tablecodes.AddCell(new Phrase("SIC Code: " + ticket.SicCode, CellFont));

                var ewcCode = "";

                // The EWC code comes from the first item when there are items, and from the ticket
                // itself when there are none.
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewcCode = ticket.TransactionItems.FirstOrDefault().EwcCode;
                }
                else
                {
                    ewcCode = ticket.EwcCode;
                }

                tablecodes.AddCell(new Phrase("EWC Code: " + ewcCode, CellFont));
                // From here on, cells span two columns, so the disposal site fills the last two
                // columns of the single row.
                tablecodes.DefaultCell.Colspan = 2;
                tablecodes.AddCell(new Phrase(
                    "Disposal Site: " +  
                    "(" +
                    ticket.TipOutletCode +
                    ") " +
                    ticket.TipOutletName, 
                    CellFont));

                PDFDocument.Add(tablecodes);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tablecolumns5 = PDFBase.CreateTable(new float[] { 100f }, 4, 0, "none");

                tablecolumns5.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", CellFont));

                PDFDocument.Add(tablecolumns5);

                PDFDocument.Add(new Paragraph(" "));
                //addresses

                PdfPTable tableaddresses = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");

                tableaddresses.SetWidths(new float[] { 50f, 50f });

                tableaddresses.AddCell(new Phrase("Account Address:", TableDataFontBold));
                tableaddresses.AddCell(new Phrase("Delivery Address:", TableDataFontBold));

                tableaddresses.AddCell(
                    new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                        ticket.AccountNo,
                        ticket.AccountAddressLine1,
                        ticket.AccountAddressLine2, 
                        ticket.AccountAddressLine3, 
                        ticket.AccountAddressLine4, 
                        ticket.AccountAddressPostcode), 
                        TableDataFont));

                tableaddresses.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    ticket.AddressNo, 
                    ticket.AddressName,
                    ticket.AddressLine1,
                    ticket.AddressLine2, 
                    ticket.AddressLine3,
                    ticket.AddressLine4, 
                    ticket.AddressPostcode), 
                    TableDataFont));  

                PDFDocument.Add(tableaddresses);

                PDFDocument.Add(new Paragraph(" "));

                //vehicle details

                PdfPTable tablevehicledetails = PDFBase.CreateTable(new float[] { 100f }, 4, 0, "none");
                tablevehicledetails.AddCell( new Paragraph("Vehicle: " + ticket.Vehicle, CellFont));
                tablevehicledetails.AddCell( new Paragraph("Driver: " + ticket.Driver, CellFont));
                tablevehicledetails.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + ticket.TipOutletWasteCode, CellFont));

                PDFDocument.Add(tablevehicledetails);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tableCustomerDriverSignatureNames = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");

                tableCustomerDriverSignatureNames.SetWidths(new float[] { 50f, 50f });

                tableCustomerDriverSignatureNames.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                tableCustomerDriverSignatureNames.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                // Missing signatures, like missing photos below, get empty cells so each image
                // stays under its caption.
                if (ticket.FromOtherSignature != null)
                {
                    tableCustomerDriverSignatureNames.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    tableCustomerDriverSignatureNames.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    tableCustomerDriverSignatureNames.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Gif));
                }
                else
                {
                    tableCustomerDriverSignatureNames.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, BaseColor.BLACK)));
                }

                PDFDocument.Add(tableCustomerDriverSignatureNames);
                #endregion

                #region ticket photos
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tableticketimages = PDFBase.CreateTable(new float[] { 50f, 50f }, 4, 0, "none");

                tableticketimages.SetWidths(new float[] { 50f, 50f });

                tableticketimages.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                tableticketimages.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                if (ticket.Photo1 != null)
                {
                    tableticketimages.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    tableticketimages.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    tableticketimages.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    tableticketimages.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, BaseColor.BLACK)));
                }

                PDFDocument.Add(tableticketimages);

                PDFDocument.NewPage();
                #endregion

                // The weighbridge ticket is printed only when it exists and its items' NetValue
                // sum is above zero; it then gets its own page break.
                if (ticket.WeighbridgeTicket != null && ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                {
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);

                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                var error = ex.Message;
                // A failure starts a new page so the next ticket does not continue on the page
                // where this one stopped.
                PDFDocument.NewPage();
            }            
        }

        /// <summary>
        /// Adds the sender's address block to the flow at the top of a ticket, in the same
        /// seven-line form as AddBackground. It does so only when PDFBase.PageFormatType is not the
        /// enum's zero value.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            if (PDFBase.PageFormatType != default(FormatType))
            {
                PDFDocument.Add(new Phrase(string.Format("{0}\r\n" +
                "{1}\r\n" +
                "{2}, {3}\r\n" +
                "{4}, {5}\r\n" +
                "{6}\r\n" +
                "{7}\r\n" +
                "{8}",
                Sender.Address1,
                Sender.Address2,
                Sender.Address3,
                Sender.Town,
                "Cornwall",
                Sender.Postcode,
                "Tel: " + Sender.Phone,
                "Fax: " + Sender.Fax,
                Sender.Website
                ), TableDataFontBold));
            }
        }

        /// <summary>
        /// Draws the bottom of a page: a thin coloured rule at y 55 from x 20 to 570, with the
        /// footer message under it. When includeFooterTotals is true it also draws the totals block
        /// and the remittance section between black rules at y 170 and 120. GenerateReportData
        /// passes true only for the page holding a record's last row.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            // SaveState and RestoreState keep the line width and colour set here from carrying
            // into later drawing on the same canvas.
            cb.SaveState();
            cb.SetLineWidth(.3f);
            cb.SetColorStroke(new BaseColor(1, 156, 125));
            cb.MoveTo(20, 55);
            cb.LineTo(570, 55);
            cb.Stroke();
            cb.RestoreState();

            ColumnText ct = new ColumnText(cb);
            var foot1 = new Phrase(extraSettings.FooterMessage, FontFactory.GetFont("Helvetica", 7, BaseColor.BLACK));
            // The footer message is drawn in the box from (50, 20) to (590, 45) with 7-point
            // leading, and text beyond that box is cut off.
            ct.SetSimpleColumn(foot1, 50, 20, 590, 45, 7, Element.ALIGN_LEFT);
            ct.Go();

            if (includeFooterTotals)
            {
                cb.SaveState();
                cb.SetLineWidth(.3f);
                cb.SetColorStroke(BaseColor.BLACK);
                cb.MoveTo(20, 170);
                cb.LineTo(570, 170);
                cb.MoveTo(20, 120);
                cb.LineTo(570, 120);
                cb.Stroke();
                cb.RestoreState();

                // The totals table has four columns of 200, 200, 90 and 90 points and ten cells.
                // Row one holds a fixed line, the payment terms, GOODS TOTAL and Nett. Row two
                // holds another fixed line, the VAT registration, the VAT rate and Vat. Row three
                // holds the remittance date spanning two columns, then INVOICE TOTAL and Total.
                PdfPTable remittanceTop = PDFBase.CreateTable(new float[4], 3, 0, "black");
                remittanceTop.SetTotalWidth(new float[] { 200, 200, 90, 90 });
                remittanceTop.DefaultCell.FixedHeight = 0;
                remittanceTop.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                remittanceTop.AddCell(new Phrase("SORT CODE:    00-00-00", TableDataFontLarger));
                remittanceTop.AddCell(new Phrase("PAYMENT TERMS:    " + (!string.IsNullOrEmpty(_reportItems[CurrentRecord].AccountInvoiceTerms) ? _reportItems[CurrentRecord].AccountInvoiceTerms.ToUpper() : ""), TableDataFontLarger));
                
                remittanceTop.AddCell(new Phrase("GOODS TOTAL", TableDataFontLarger));

                remittanceTop.AddCell(new Phrase(string.Format("{0:C2}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));                

                remittanceTop.AddCell(new Phrase("ACCOUNT:    00000000", TableDataFontLarger));
                remittanceTop.AddCell(new Phrase(string.Format("VAT REG. NO.:    {0}", Sender.VatNo), TableDataFontLarger));

                // VatRate prints with two decimals, so a rate of 20 gives VAT @ 20.00%.
                remittanceTop.AddCell(new Phrase("VAT @ " + string.Format("{0:f2}", _reportItems[CurrentRecord].VatRate) + "%", TableDataFontLarger));
                remittanceTop.AddCell(new Phrase(string.Format("{0:C2}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));

                remittanceTop.DefaultCell.Colspan = 2;
                // The remittance date is InvoiceDate plus AccountInvoiceTermsDays, in short date
                // form. An invoice on the 1st of a 31-day month with 30 terms days gives the 31st.
                remittanceTop.AddCell(new Phrase("PLEASE RETURN REMITTANCE BY " + _reportItems[CurrentRecord].InvoiceDate.AddDays(_reportItems[CurrentRecord].AccountInvoiceTermsDays).ToShortDateString(), TableDataFontLarger));
                remittanceTop.DefaultCell.Colspan = 1;

                remittanceTop.AddCell(new Phrase("INVOICE TOTAL", TableDataFontLarger));
                        
                remittanceTop.AddCell(new Phrase(string.Format("{0:C2}", _reportItems[CurrentRecord].Total), TableDataFontLarger));
                // The table's top-left corner is placed at (40, 165), just under the upper rule at
                // 170.
                remittanceTop.WriteSelectedRows(0, 5, 40, 165, cb);

                ct = new ColumnText(cb);
                // The REMITTANCE ADVICE title is centred in the band from y 105 to 115, just below
                // the lower rule at 120.
                var remBand = new Phrase("REMITTANCE ADVICE", TableContentFontBoldLarger);
                ct.SetSimpleColumn(remBand, 20, 105, 580, 115, 10, Element.ALIGN_CENTER);
                ct.Go();

                // DirectDebit forces the value 30, which is one of the listed cases, so direct
                // debit records always get the information-only box. A null InvoiceFrequency
                // matches no case and gets the remittance slip.
                Int32? invoiceFeq = _reportItems[CurrentRecord].InvoiceFrequency;
                if (_reportItems[CurrentRecord].DirectDebit)
                {
                    invoiceFeq = 30;
                }

                switch (invoiceFeq)
                {
                    case 0:
                    case 4:
                    case 24:
                    case 25:
                    case 26:
                    case 27:
                    case 28:
                    case 29:
                    case 30:
                        // Frequencies in this list get a single 600-point box saying that no other
                        // payment is required, with its top at y 100.
                        PdfPTable remittanceDD = PDFBase.CreateTable(new float[1], 5, 0, "black");
                        remittanceDD.SetTotalWidth(new float[] { 600 });
                        remittanceDD.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                        remittanceDD.AddCell(new Phrase("THANK YOU FOR USING THE DIRECT DEBIT FACILITY\r\n" +
                            "THIS INVOICE IS FOR INFORMATION PURPOSES ONLY\r\n" +
                            "AND NO OTHER PAYMENT WILL BE REQUIRED", TableDataFontLarger));
                        remittanceDD.WriteSelectedRows(0, 3, 40, 100, cb);
                        break;
                    default:
                        // All other values, including null, get a three-column slip of 200, 180
                        // and 220 points. It has the account number with the account name over two
                        // columns, then the invoice number across all three, then the amount due
                        // and a space for the amount paid.
                        PdfPTable remittanceBottom = PDFBase.CreateTable(new float[3], 3, 0, "black");
                        remittanceBottom.SetTotalWidth(new float[] { 200, 180, 220 });
                        remittanceBottom.DefaultCell.FixedHeight = 0;
                        remittanceBottom.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                        remittanceBottom.AddCell(new Phrase("ACCOUNT: " + _reportItems[CurrentRecord].AccountNo.ToUpper(), TableDataFontLarger));
                        remittanceBottom.DefaultCell.Colspan = 2;
                        remittanceBottom.AddCell(new Phrase(_reportItems[CurrentRecord].AccountName.ToUpper(), TableDataFontLarger));
                        remittanceBottom.DefaultCell.Colspan = 3;
                        remittanceBottom.AddCell(new Phrase("INVOICE   : " + _reportItems[CurrentRecord].InvoiceId.ToString(), TableDataFontLarger));

                        remittanceBottom.DefaultCell.Colspan = 2;
                        remittanceBottom.AddCell(new Phrase("AMOUNT  : " + string.Format("{0:C2}", _reportItems[CurrentRecord].Total), TableDataFontLarger));
                        remittanceBottom.AddCell(new Phrase("AMOUNT PAID:............................", TableDataFontLarger));

                        remittanceBottom.WriteSelectedRows(0, 3, 40, 100, cb);
                        break;
                }
            }
        }

        /// <summary>
        /// Draws one page's slice of a credit note as a three-column table of date, description and
        /// amount, 100, 350 and 100 points wide. The header row gets thin black top and bottom
        /// borders; data rows have none and a fixed height of 30.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table = PDFBase.CreateTable(new float[3], 2, 0, "none");
            table.SetTotalWidth(new float[] { 100, 350, 100 });
            table.DefaultCell.FixedHeight = 0;
            Font cellfont = TableContentFont;
            Font headerfont = TableContentFontBold;

            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.DefaultCell.BorderWidthTop = .3f;
            table.DefaultCell.BorderWidthBottom = .3f;
            table.DefaultCell.BorderColor = BaseColor.BLACK;

            table.AddCell(new Phrase("DATE", TableContentFontLarger));
            table.AddCell(new Phrase("DESCRIPTION", TableContentFontLarger));
            table.AddCell(new Phrase("AMOUNT", TableContentFontLarger));

            table.DefaultCell.BorderWidthTop = 0;
            table.DefaultCell.BorderWidthBottom = 0;
            table.DefaultCell.FixedHeight = 30;

            for (int iRow = from; iRow < to; iRow++)
            {
                var product = _reportItems[CurrentRecord].Products[iRow];
                string productName = product.ProductName.ToUpper();

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                // The date is shown when the unit contains DOCKET, or when EventTypeId is set and
                // is not 9, 10 or 11; otherwise the cell stays blank.
                string eventDate = product.Unit.Contains("DOCKET") || (product.EventTypeId.HasValue && product.EventTypeId != 9 && product.EventTypeId != 11 && product.EventTypeId != 10) ? string.Format("{0:dd-MM-yyyy}", product.Date) : "";
                table.AddCell(new Phrase(eventDate, cellfont));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                // The description gives the quantity with two decimals and the waste type, then
                // the product name, unit description and unit price as currency. A DOCKET NO line
                // is added only when the first associated ticket number is present. string.Format
                // ignores the sixth argument when the format has no {5}. For Qty 2.5 and UnitPrice
                // 40 the text reads QUANTITY: 2.50 and UNIT PRICE: 40.00 in the culture's currency
                // format.
                table.AddCell(new Phrase(string.Format("QUANTITY:  {0}  {1}\r\n" +
                    "{2}  {3}  UNIT PRICE:  {4}\r\n" +
                    (!string.IsNullOrEmpty(product.FirstAssociatedTicketNo) ? "DOCKET NO: {5}" : ""),
                    string.Format("{0:f2}", product.Qty),
                    product.WasteTypeDesc,
                    productName,
                    !string.IsNullOrEmpty(product.UnitDesc) ? product.UnitDesc.ToUpper() : "",
                    string.Format("{0:C2}", product.UnitPrice),
                    product.FirstAssociatedTicketNo), cellfont));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:C2}", product.Net), cellfont));
            }
            // The table is placed by its top-left corner at (20, 570), below the queries line that
            // AddBackground draws between y 580 and 590.
            table.WriteSelectedRows(0, to + 1, 20, 570, cb);
        }

        /// <summary>
        /// Draws an eight-column contract table with 0.4-point black borders: order number,
        /// product, weeks per month, bins on site, visits, total collections, price per lift and
        /// net. The weeks per month and total collections headers are shaded from
        /// _advanceHighlightColor. The background is reset to white after each of them, so later
        /// cells stay unshaded.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table = PDFBase.CreateTable(new float[8], 2, 0.4f, "black");
            table.SetTotalWidth(new float[] { 70, 150, 55, 45, 55, 65, 55, 55 });
            table.DefaultCell.FixedHeight = 0;
            table.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;
            Font cellfont = TableContentFont;
            Font headerfont = TableContentFontBold;

            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER; 
            table.AddCell(new Phrase("Order No", FontFactory.GetFont( FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(new Phrase("Product", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase("Weeks per Month", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;

            table.AddCell(new Phrase("Bins on site", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            table.AddCell(new Phrase("Visits Per Week/Freq*", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

            table.DefaultCell.BackgroundColor = WebColors.GetRgbColor(_advanceHighlightColor);
            table.AddCell(new Phrase("Total Collections Per Week/Freq*", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            table.DefaultCell.BackgroundColor = BaseColor.WHITE;

            table.AddCell(new Phrase("Price Per Lift", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

            table.AddCell(new Phrase("Net", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

            // Data rows are 30 points high; the header cells keep their natural height because
            // FixedHeight was 0 when they were added.
            table.DefaultCell.FixedHeight = 30;

            for (int iRow = from; iRow < to; iRow++)
            {
                var product = _reportItems[CurrentRecord].Products[iRow];

                // Alignment is still centred from the header row here, so order numbers are
                // centred; only the product column switches to left.
                table.AddCell(new Phrase(product.OrderNo, cellfont));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(new Phrase(product.ProductName, cellfont));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                // A missing QtyDivider prints as an empty cell. The numeric columns print with two
                // decimals and no currency symbol.
                table.AddCell(new Phrase( product.QtyDivider.HasValue ? product.QtyDivider.Value.ToString() : "" , cellfont));

                table.AddCell(new Phrase(product.BinsOnSite, cellfont));
                table.AddCell(new Phrase(product.CollectionsPerFreq, cellfont));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.Qty), cellfont));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.UnitPrice), cellfont));
                table.AddCell(new Phrase(string.Format("{0:f2}", product.Net), cellfont));
            }
            table.WriteSelectedRows(0, to + 1, 20, 570, cb);            
        }

        /// <summary>
        /// Uses the same layout and descriptions as AddCreditNoteRows, with the first header
        /// reading SERVICE DATE. It serves Contract and Arrears records whose ItemGroupType is 'C'.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table = PDFBase.CreateTable(new float[3], 2, 0, "none");
            table.SetTotalWidth(new float[] { 100, 350, 100 });
            table.DefaultCell.FixedHeight = 0;
            Font cellfont = TableContentFont;
            Font headerfont = TableContentFontBold;

            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.DefaultCell.BorderWidthTop = .3f;
            table.DefaultCell.BorderWidthBottom = .3f;
            table.DefaultCell.BorderColor = BaseColor.BLACK;
            table.AddCell(new Phrase("SERVICE DATE", TableContentFontLarger)); 
            table.AddCell(new Phrase("DESCRIPTION", TableContentFontLarger));
            table.AddCell(new Phrase("AMOUNT", TableContentFontLarger));
            table.DefaultCell.BorderWidthTop = 0;
            table.DefaultCell.BorderWidthBottom = 0;
            table.DefaultCell.FixedHeight = 30;

            for (int iRow = from; iRow < to; iRow++)
            {

                var product = _reportItems[CurrentRecord].Products[iRow];
                string productName = product.ProductName.ToUpper();

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                string eventDate = product.Unit.Contains("DOCKET") || (product.EventTypeId.HasValue && product.EventTypeId != 9 && product.EventTypeId != 11 && product.EventTypeId != 10) ? string.Format("{0:dd-MM-yyyy}", product.Date) : "";
                table.AddCell(new Phrase(eventDate, cellfont));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(new Phrase(string.Format("QUANTITY:  {0}  {1}\r\n" +
                    "{2}  {3}  UNIT PRICE:  {4}\r\n" +
                    (!string.IsNullOrEmpty(product.FirstAssociatedTicketNo) ? "DOCKET NO: {5}" : ""),
                    string.Format("{0:f2}", product.Qty),
                    product.WasteTypeDesc,
                    productName,
                    !string.IsNullOrEmpty(product.UnitDesc) ? product.UnitDesc.ToUpper() : "",
                    string.Format("{0:C2}", product.UnitPrice),
                    product.FirstAssociatedTicketNo), cellfont));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                table.AddCell(new Phrase(string.Format("{0:C2}", product.Net), cellfont));
            }
            table.WriteSelectedRows(0, to + 1, 20, 570, cb);
        }

        /// <summary>
        /// Arrears layout: like the consolidated one, but each header is aligned to match its
        /// column, and each data row's height depends on whether a docket line is shown.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable table = PDFBase.CreateTable(new float[3], 2, 0, "none");
            table.SetTotalWidth(new float[] { 100, 350, 100 });
            table.DefaultCell.FixedHeight = 0;
            Font cellfont = TableContentFont;
            Font headerfont = TableContentFontBold;

            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.DefaultCell.BorderWidthTop = .3f;
            table.DefaultCell.BorderWidthBottom = .3f;
            table.DefaultCell.BorderColor = BaseColor.BLACK;
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(new Phrase("SERVICE DATE", TableContentFontLarger));
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(new Phrase("DESCRIPTION", TableContentFontLarger));
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            table.AddCell(new Phrase("AMOUNT", TableContentFontLarger));
            table.DefaultCell.BorderWidthTop = 0;
            table.DefaultCell.BorderWidthBottom = 0;
            table.DefaultCell.FixedHeight = 30;

            for (int iRow = from; iRow < to; iRow++)
            {
                var product = _reportItems[CurrentRecord].Products[iRow];
                // Rows without a first associated ticket number are 20 points high and rows with
                // one are 25, because the DOCKET NO line makes the description three lines instead
                // of two. This replaces the 30 set after the header.
                table.DefaultCell.FixedHeight = string.IsNullOrEmpty(product.FirstAssociatedTicketNo) ? 20 : 25;
                string productName = product.ProductName.ToUpper();

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                string eventDate = product.Unit.Contains("DOCKET") || (product.EventTypeId.HasValue && product.EventTypeId != 9 && product.EventTypeId != 11 && product.EventTypeId != 10) ? string.Format("{0:dd-MM-yyyy}", product.Date) : "";
                table.AddCell(new Phrase(eventDate, cellfont));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                table.AddCell(new Phrase(string.Format("QUANTITY:  {0}  {1}\r\n" +
                    "{2}  {3}  UNIT PRICE:  {4}\r\n" +
                    (!string.IsNullOrEmpty(product.FirstAssociatedTicketNo) ? "DOCKET NO: {5}" : ""),
                    string.Format("{0:f2}", product.Qty),
                    product.WasteTypeDesc,
                    productName,
                    !string.IsNullOrEmpty(product.UnitDesc) ? product.UnitDesc.ToUpper() : "",
                    string.Format("{0:C2}", product.UnitPrice),
                    product.FirstAssociatedTicketNo),
                    cellfont));

                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;

                table.AddCell(new Phrase(string.Format("{0:C2}", product.Net), cellfont));

            }
            table.WriteSelectedRows(0, to + 1, 20, 570, cb);
        }
    }
}
