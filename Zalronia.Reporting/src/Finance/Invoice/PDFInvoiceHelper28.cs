/*
 * Renders a list of invoice and credit note records into one A4 PDF held in memory, using
 * iTextSharp. GeneratePDF stores its inputs in static and instance fields and opens the document
 * built by a constructor. GenerateReportData then walks the records with the per-thread
 * CurrentRecord index, which every drawing helper reads instead of taking a parameter. For each
 * record it draws the frame, addresses and message box at absolute positions, splits the product
 * rows into pages by an estimated row count, and puts the totals on the record's last page. Static
 * flags on PDFBase then choose between full tickets and a landscape billing schedule.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using FenbeNia;
using FenbeNia.Transactions;
using static FenbeNia.WeighbridgeHelper;
using static FenbeNia.Transactions.TransactionSkipReportHelper;

using iTextSharp.text;
using iTextSharp.text.pdf;
using Font = iTextSharp.text.Font;

#endregion

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// Each instance owns one Document, one MemoryStream and one PdfWriter, all created in the
    /// constructor. The drawing methods write both to that writer's direct content and to the
    /// document flow, and they run between the Open and Close calls in GeneratePDF.
    /// </summary>
    public class PDFInvoiceHelper28 : PDFInvoiceBase
    {
        /// <summary>
        /// Sender is static and kept per thread. It is set on each GeneratePDF call on that
        /// thread, and the ticket helpers read it as well.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Set from the argument of each GeneratePDF call and read by AddMessageBoxes and
        /// AddFooter. GenerateReportData changes AddressPosition and ContractServicesHeaderMessage
        /// on this object for each record. Because it is the caller's object, after the run those
        /// two members hold the values set for the last record.
        /// </summary>
        private ExtraSettings extraSettings;
        /// <summary>
        /// Index into _reportItems of the record being drawn. GenerateReportData sets it to 0 and
        /// raises it after each record and its attachments. Every helper below reads the record
        /// through _reportItems[CurrentRecord], so the paging loop, the row builders, the footer
        /// and the ticket code all depend on it staying fixed while one record is drawn.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;

        /// <summary>
        /// PdfWriter's CloseStream setting defaults to true. With this constructor, closing the
        /// document in GeneratePDF therefore also closes DocumentMemoryStream, and the stream
        /// handed back to the caller is closed.
        /// </summary>
        public PDFInvoiceHelper28(Int32 paddingLeft, Int32 paddingTop, Int32 paddingRight, Int32 paddingBottom)
        {
            // iText's Document constructor takes the margins in the order left, right, top,
            // bottom. The paddings are passed in that order, although this constructor's
            // parameters list top before right.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page event handler has empty overrides, so it adds nothing to any page.
            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same setup as the four-argument constructor, except that the last argument decides
        /// whether closing the document also closes the MemoryStream.
        /// </summary>
        public PDFInvoiceHelper28(Int32 paddingLeft, Int32 paddingTop, Int32 paddingRight, Int32 paddingBottom, Boolean closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // True makes PdfWriter close DocumentMemoryStream when the document closes. False
            // leaves it open to be read back.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);

        public PdfWriter pdfWrite;
        /// <summary>
        /// The table fonts are sized from PDFBase.TableContentFontSize when the instance is
        /// created. The plain and bold data fonts are one point above it, the Larger fonts two and
        /// the green font three. For example, a base size of 7 gives 8-point data fonts and 9-point
        /// Larger fonts.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 2, BaseColor.BLACK);
        private Font TableDataFontBoldLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 2, Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontBoldLargerGreen = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 3, Font.BOLD, new BaseColor(0, 204, 51));
        /// <summary>
        /// TableHighlightFont has the same size, weight and colour as TableDataFontBoldLarger. It
        /// is used for the credit reason, the attached-sheet note, the arrears run message and the
        /// footer total.
        /// </summary>
        private Font TableHighlightFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 2, Font.BOLD, BaseColor.BLACK);

        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        /// <summary>
        /// Builds one PDF holding every item in reportItems, one invoice or credit note after
        /// another. The returned stream is positioned at 0 when it is still open.
        /// </summary>
        public MemoryStream GeneratePDF(String reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, FormatType format)
        {
            // Both members are reached through their type names, so they are static. They are
            // shared with any other code that reads PDFBase.ReportTitle or
            // PDFInvoiceBase._reportItems, and are not held per instance.
            PDFBase.ReportTitle = reportTitle;
            PDFInvoiceBase._reportItems = reportItems;

            Sender = sender;

            // The format argument is ignored and Email is always set. Because of this,
            // AddTicketGenericHeader never draws anything in this class.
            PDFBase.PageFormatType = PDFBase.FormatType.Email;

            // Stored before Open so that the first record's message box and footer can read it.
            extraSettings = _extraSettings;

            // Open has to come before anything is added to the document or drawn through the
            // writer's direct content, and every helper called from GenerateReportData does one or
            // the other.
            PDFDocument.Open();

            GenerateReportData();

            // Close finishes the last page and writes the remaining PDF data into
            // DocumentMemoryStream. The stream is only complete after this call.
            PDFDocument.Close();

            try
            {
                // When the writer was built with CloseStream true, Close() also closes the
                // MemoryStream. Setting Position then throws, and the exception is swallowed, so
                // the caller may receive a closed stream.
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            // The same MemoryStream object created in the constructor is returned, so the caller
            // receives the writer's output buffer itself.
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Header logo, loaded once per GeneratePDF call. AddBackground and AddTicketGenericHeader
        /// set its position and scale each time they draw it, and both skip it when it is null.
        /// </summary>
        private iTextSharp.text.Image hi;

        /// <summary>
        /// Renders every record: background, header, message boxes, paged data rows, totals, then
        /// optional tickets or schedule. The header image is loaded once and reused for every page.
        /// </summary>
        private void GenerateReportData()
        {
            BaseColor blackColour = BaseColor.BLACK;

            // The logo is fetched before the record loop, so every record and page reuses one
            // image object. A null result leaves the logo off every page.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);

            // Resetting to 0 restarts the walk on each call. The loop ends when CurrentRecord
            // equals the list count, so an empty list runs no record code at all.
            CurrentRecord = 0;

            // The caller's values are captured once, before any record changes them, so that each
            // record can start again from them.
            var _defaultAddressPosition = extraSettings.AddressPosition;
            var _defaultContractServicesHeaderMessage = extraSettings.ContractServicesHeaderMessage;

            // CurrentRecord is static, kept per thread, and is used as the loop index by every
            // helper below.
            while (CurrentRecord != _reportItems.Count)
            {
                // Consolidated arrears invoices change the shared extraSettings. The left address
                // position and the site message are set back at the start of each record, so they
                // apply only to that record.
                extraSettings.AddressPosition = _defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = _defaultContractServicesHeaderMessage;

                // A record is treated as consolidated only when ItemGroupType is 'C' and InvType
                // is Arrears. In that case the message box shows the site name in green, and
                // AddDataRows picks AddConsolidatedArrearsRows by the same 'C' test.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = PDFBase.AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;
                }


                // _maxLineOne is the estimated row budget for the product area of one page.
                // _maxRecordsPerPage is the line width, in characters, used to turn text length
                // into rows. Both are explained with examples in the paging loop below.
                var _maxRecordsPerPage = 70;
                var _maxLineOne = 29;
                // This array is taken again when the grouping below replaces Products, so the page
                // counting and the row ranges passed to AddDataRows work on the items the rows
                // show, sorted by product name.
                var _orderedItems = _reportItems[CurrentRecord].Products.OrderBy(a=>a.ProductName).ToArray();
                // startPosition is the next item to be measured, and endPosition is the first item
                // of the page being filled. Both index _orderedItems and start at 0 for each
                // record.
                int startPosition = 0;
                int endPosition = 0;
                string _currProductCode = _orderedItems.Any() ? _orderedItems.First().ProductCode : null;

                //limit no of rows per page, so spillages will be avoided, especially when notes are included
                if (PDFBase.PageFormatType == PDFBase.FormatType.Email)
                {
                    // At this point startPosition is still 0. The flag is therefore true only when
                    // the record has no products, and only then is the rule above the footer at
                    // y=120 drawn.
                    AddBackground(startPosition == _orderedItems.Count());
                }

                // The frame, addresses and message box for the first page are drawn before any
                // grouping. They read only record-level fields, which grouping does not change.
                AddHeader();
                AddMessageBoxes();

                // Grouping runs only when the record has products and a non-zero OutputGrouping. A
                // value other than 1 or 2 enters this block but changes nothing. The array is then
                // rebuilt from the same products in the same order.
                if (_reportItems[CurrentRecord].Products.Any() && _reportItems[CurrentRecord].OutputGrouping != 0)
                {
                    #region PDF Output Grouping Fix - Process group items

                    //export grouping part logic
                    if (_reportItems[CurrentRecord].OutputGrouping == 1)
                    {
                        // OutputGrouping 1 merges lines with the same product name, unit and unit
                        // price across all dates. For example, three lines with Qty 2, 1 and 4 and
                        // Net 10, 5 and 20 become one line with Qty 7, Net 35 and TicketNo "3
                        // Tickets". Date becomes the earliest date and LastGroupedTicketDate the
                        // latest.
                        _reportItems[CurrentRecord].Products = _reportItems[CurrentRecord].Products.GroupBy(p => new { p.ProductName, p.Unit, p.UnitPrice })
                        .Select(p =>
                        {
                            // Each group becomes one new Product. Only the fields set here are
                            // filled in. ItemNotes, BatchNotes, WasteTypeDesc, CustomerOrderNo and
                            // UnitDesc come from the first line of the group. Notes, EventTypeId
                            // and EventItemTypeId are not copied from the source lines. Lines with
                            // the same name but a different unit price stay apart, so a product
                            // billed at 5 and at 6 gives two merged lines.
                            return new PDFInvoiceBase.PDFInvoiceItem.Product()
                            {
                                Date = p.Min(q => q.Date),
                                LastGroupedTicketDate = p.Max(q => q.Date),
                                TicketNo = (p.First().EventItemTypeId == 7) ? "" : p.Count() > 1 ? string.Format("{0} {1}", p.Count(), "Tickets") : p.First().TicketNo,
                                ProductName = p.Key.ProductName,
                                Qty = p.Sum(c => c.Qty),
                                Unit = p.Key.Unit,
                                UnitDesc = p.First().UnitDesc,
                                UnitPrice = p.Key.UnitPrice,
                                Net = p.Sum(c => c.Net),
                                ItemNotes = p.First().ItemNotes,
                                BatchNotes= p.First().BatchNotes,
                                WasteTypeDesc = p.First().WasteTypeDesc,
                                CustomerOrderNo = p.First().CustomerOrderNo,
                            };
                        }).ToList();
                    }
                    else if (_reportItems[CurrentRecord].OutputGrouping == 2)
                    {
                        // OutputGrouping 2 adds Date to the key, giving one merged line per
                        // product, unit, price and day. For example, the same product on two days
                        // gives two lines.
                        _reportItems[CurrentRecord].Products = _reportItems[CurrentRecord].Products.GroupBy(p => new { p.ProductName, p.Date, p.Unit, p.UnitPrice })
                        .Select(p =>
                        {
                            // Here Date comes from the grouping key, so every line of the group
                            // shares it, and LastGroupedTicketDate is not set on these merged
                            // lines. As in mode 1, a group whose first line has EventItemTypeId 7
                            // gets an empty TicketNo.
                            return new PDFInvoiceBase.PDFInvoiceItem.Product()
                            {
                                Date = p.Key.Date,
                                TicketNo = p.First().EventItemTypeId == 7 ? "" : p.Count() > 1 ? string.Format("{0} {1}", p.Count(), "Tickets") : p.First().TicketNo,

                                ProductName = p.Key.ProductName,
                                Qty = p.Sum(c => c.Qty),
                                Unit = p.Key.Unit,
                                UnitDesc = p.First().UnitDesc,
                                UnitPrice = p.Key.UnitPrice,
                                Net = p.Sum(c => c.Net),
                                ItemNotes= p.First().ItemNotes,
                                BatchNotes= p.First().BatchNotes,
                                WasteTypeDesc = p.First().WasteTypeDesc,
                                CustomerOrderNo = p.First().CustomerOrderNo
                            };
                        }).ToList();
                    }

                    #endregion

                    // The grouped list has replaced Products on the record itself. The caller's
                    // object keeps the merged lines after GeneratePDF returns, and AddProductRows
                    // reads this same list.
                    _orderedItems = _reportItems[CurrentRecord].Products.OrderBy(a=>a.ProductName).ToArray();
                }


                #region Process export grouping tickets

                //export grouping ticket handling, tickets will be excluded from attachments and replaced with summary
                if (_reportItems[CurrentRecord].OutputGrouping == 0)
                {
                    // These flags are static on PDFBase. Once a record with OutputGrouping 0 is
                    // met, tickets are replaced by the billing schedule for it and for every later
                    // record, including later GeneratePDF calls, until something else resets them.
                    PDFBase.AttachTickets = false;
                    // When OutputGrouping is not 0, neither flag is touched here. They keep
                    // whatever value they had on entry or were given by an earlier record.
                    PDFBase.AttachTicketsGlobal = true;
                }

                #endregion


                // Each pass of this loop fills one page. The inner loop takes items until the
                // estimated row count reaches _maxLineOne (29), then the range [endPosition,
                // startPosition) goes to AddDataRows. If there are no products, neither loop runs,
                // so no data rows and no footer totals are written for that record.
                while (startPosition < _orderedItems.Count())
                {
                    // noRows is the running row estimate for the page being built. It starts again
                    // at 0 for each page.
                    int noRows = 0;
                    // The estimate adds rows after the item is chosen. An item that starts below
                    // 29 is always taken, even if its text takes the count past 29, so a page can
                    // hold more than 29 estimated rows.
                    while (_maxLineOne > noRows)
                    {
                        
                        bool isRental = false;
                        
                        // These texts are built only to be measured for the estimate.
                        // AddProductRows rebuilds the printed text from the product by the same
                        // rules, so changes to one should be matched in the other.
                        string _theSite = "";
                        string _theItemOrderNo = ""; 
                        string _itemDescription = "";

                        // A line counts as a rental charge only when its Notes contain the exact
                        // text "Rental charge", matched case-sensitively.
                        if(_orderedItems[startPosition].Notes != null && _orderedItems[startPosition].Notes.Contains("Rental charge"))
                        {
                            isRental = true;
                        }

                        // EventItemTypeId 7 lines, rental charges and EventTypeId 12 lines get a
                        // description row under the site line. Type 7 and rental lines use Notes,
                        // and EventTypeId 12 lines use ItemNotes.
                        if (_orderedItems[startPosition].EventItemTypeId == 7 || _orderedItems[startPosition].EventTypeId == 12 || isRental)
                        {
                            string _itemTextToAdd = "";

                            // The description comes from Notes for EventItemTypeId 7 and rental
                            // lines, even when the line is also EventTypeId 12. ItemNotes is used
                            // only for EventTypeId 12 lines that are neither type 7 nor rental.
                            if(_orderedItems[startPosition].EventItemTypeId == 7 || isRental)
                            {
                                _itemTextToAdd = _orderedItems[startPosition].Notes;
                            } 
                            else 
                            {
                                _itemTextToAdd = _orderedItems[startPosition].ItemNotes;
                            }

                            // With no ticket number, the site line is only unit and product name,
                            // and the description stays empty even for rental or type 7 lines.
                            // This matches AddProductRows, which uses an empty description when
                            // TicketNo is empty.
                            if(String.IsNullOrEmpty(_orderedItems[startPosition].TicketNo))
                            {
                                _theSite = $"{_orderedItems[startPosition].UnitDesc} - {_orderedItems[startPosition].ProductName}";
                                _theItemOrderNo = String.IsNullOrEmpty(_orderedItems[startPosition].CustomerOrderNo) ? "" : $"Order No - {_orderedItems[startPosition].CustomerOrderNo}";
                            }
                            else if (!_orderedItems[startPosition].TicketNo.Contains("Tickets"))
                            {
                                // EventItemTypeId 7 lines never show a ticket part, matching the
                                // blank TicketNo that grouping gives them.
                                _theSite = $"{((_orderedItems[startPosition].EventItemTypeId != 7) ? $"Ticket: {_orderedItems[startPosition].TicketNo}, " : "")}{_orderedItems[startPosition].UnitDesc} - {_orderedItems[startPosition].ProductName} - {_orderedItems[startPosition].WasteTypeDesc}";
                                _theItemOrderNo = String.IsNullOrEmpty(_orderedItems[startPosition].CustomerOrderNo) ? "" : $"Order No - {_orderedItems[startPosition].CustomerOrderNo}";
                                _itemDescription = _itemTextToAdd;
                            }
                            else
                            {
                                // Any TicketNo that contains the exact text "Tickets" takes this
                                // branch. That covers the merged counts from grouping, such as "3
                                // Tickets, ...", which are printed without the "Ticket: " prefix.
                                _theSite = $"{((_orderedItems[startPosition].EventItemTypeId != 7) ? $"{_orderedItems[startPosition].TicketNo}, " : "")}{_orderedItems[startPosition].UnitDesc} - {_orderedItems[startPosition].ProductName} - {_orderedItems[startPosition].WasteTypeDesc}";
                                _theItemOrderNo = String.IsNullOrEmpty(_orderedItems[startPosition].CustomerOrderNo) ? "" : $"Order No - {_orderedItems[startPosition].CustomerOrderNo}";
                                _itemDescription = _itemTextToAdd;
                            }

                        }
                        else
                        {
                            // Lines that are not type 7, rental or EventTypeId 12 never get a
                            // description. Only the site line and any order number line are
                            // counted for them.
                            if(String.IsNullOrEmpty(_orderedItems[startPosition].TicketNo))
                            {
                                _theSite = $"{_orderedItems[startPosition].UnitDesc} - {_orderedItems[startPosition].ProductName}";
                                _theItemOrderNo = String.IsNullOrEmpty(_orderedItems[startPosition].CustomerOrderNo) ? "" : $"Order No - {_orderedItems[startPosition].CustomerOrderNo}";

                            }
                            else if (!_orderedItems[startPosition].TicketNo.Contains("Tickets"))
                            {
                                _theSite = $"{((_orderedItems[startPosition].EventItemTypeId != 7) ? $"Ticket: {_orderedItems[startPosition].TicketNo}, " : "")}{_orderedItems[startPosition].UnitDesc} - {_orderedItems[startPosition].ProductName} - {_orderedItems[startPosition].WasteTypeDesc}";
                                _theItemOrderNo = String.IsNullOrEmpty(_orderedItems[startPosition].CustomerOrderNo) ? "" : $"Order No - {_orderedItems[startPosition].CustomerOrderNo}";
                            }
                            else
                            {
                                _theSite = $"{((_orderedItems[startPosition].EventItemTypeId != 7) ? $"{_orderedItems[startPosition].TicketNo}, " : "")}{_orderedItems[startPosition].UnitDesc} - {_orderedItems[startPosition].ProductName} - {_orderedItems[startPosition].WasteTypeDesc}";
                                _theItemOrderNo = String.IsNullOrEmpty(_orderedItems[startPosition].CustomerOrderNo) ? "" : $"Order No - {_orderedItems[startPosition].CustomerOrderNo}";

                            }
                        }

                        // _maxRecordsPerPage (70) is used here as characters per printed line. A
                        // text longer than 70 characters counts as Ceiling(length / 70) rows, so
                        // 150 characters count as 3. A non-empty text of up to 70 characters
                        // counts as 1 row.
                        if (!String.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason) && _reportItems[CurrentRecord].CreditReason.Length > _maxRecordsPerPage)
                        {
                            // The credit reason and the run message belong to the record but are
                            // added for every item measured, and AddDataRows prints them at the
                            // top of every page. With a 100-character run message (2 rows) and a
                            // 60-character site line (1 row), each item costs 3 rows. After 9
                            // items the count is 27, still below 29, so a tenth item is taken and
                            // the page holds 10 items.
                            noRows += (int)Math.Ceiling((double)_reportItems[CurrentRecord].CreditReason.Length / (double)_maxRecordsPerPage);
                        }
                        else if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].CreditReason))
                        {
                            noRows++;
                        }

                        if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage) && _reportItems[CurrentRecord].InvoiceRunMessage.Length > _maxRecordsPerPage)
                        {
                            noRows += (int)Math.Ceiling((double)_reportItems[CurrentRecord].InvoiceRunMessage.Length / (double)_maxRecordsPerPage);
                        }
                        else if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                        {
                            noRows++;
                        }

                        // Example: a 150-character site line counts 3 rows and a 20-character
                        // order number line counts 1. With no messages or description, each item
                        // then costs 4 rows. After 7 items the count is 28, below 29, so an eighth
                        // is taken and the page holds 8 items.
                        if (!string.IsNullOrEmpty(_theSite) && _theSite.Length > _maxRecordsPerPage)
                        {
                            noRows += (int)Math.Ceiling((double)_theSite.Length / (double)_maxRecordsPerPage);
                        }
                        else if (!string.IsNullOrEmpty(_theSite))
                        {
                            noRows++;
                        }

                        if (!string.IsNullOrEmpty(_theItemOrderNo) && _theItemOrderNo.Length > _maxRecordsPerPage)
                        {
                            noRows += (int)Math.Ceiling((double)_theItemOrderNo.Length / (double)_maxRecordsPerPage);
                        }
                        else if (!string.IsNullOrEmpty(_theItemOrderNo))
                        {
                            noRows++;
                        }

                        if (!string.IsNullOrEmpty(_itemDescription) && _itemDescription.Length > _maxRecordsPerPage)
                        {
                            noRows += (int)Math.Ceiling((double)_itemDescription.Length / (double)_maxRecordsPerPage);
                        }
                        else if(!string.IsNullOrEmpty(_itemDescription))
                        {
                            noRows++;
                        }

                        // force empty rows seem to add empty after/before
                        if (String.IsNullOrEmpty(_theItemOrderNo) && !String.IsNullOrEmpty(_itemDescription))
                        {
                            // AddProductRows joins site, order number and description with line
                            // breaks. An empty order number therefore leaves a blank line between
                            // the site and the description, and this extra row counts that blank
                            // line.
                            noRows++;
                        }

                        startPosition++;
                        // Stop at the last item so the index never runs past the array. The outer
                        // loop then ends because startPosition equals the count.
                        if (startPosition == _orderedItems.Count())
                        {
                            break;
                        }
                    }

                    // AddDataRows receives the half-open range [endPosition, startPosition).
                    // Example: 45 items of one row each put 29 on the first page, because 28 is
                    // still below the budget. The first page gets [0, 29) and the second gets [29,
                    // 45).
                    AddDataRows(endPosition, startPosition);
                    // The next page starts where this one stopped, so each item is passed to
                    // AddDataRows exactly once.
                    endPosition = startPosition;

                    // The totals footer goes only on the page that holds the last item. Earlier
                    // pages of the same invoice get no totals.
                    AddFooter(startPosition == _orderedItems.Count());

                    // Items remain, so the next page is prepared before the loop measures the next
                    // range. It gets the frame without the footer rule, then the addresses and the
                    // message box again.
                    if (startPosition < _orderedItems.Count())
                    {
                        PDFDocument.NewPage();
                        AddBackground(false);
                        AddHeader();
                        AddMessageBoxes();
                    }
                }

                // Each record ends with a page break, so the tickets or the next invoice always
                // start on a fresh page.
                PDFDocument.NewPage();



                // Print Invoice Tickets
                if (PDFBase.AttachTickets || PDFBase.AttachTicketsGlobal)
                {
                    // Either flag attaches tickets. GenerateTickets then picks full tickets when
                    // AttachTickets is set, and otherwise builds the landscape billing schedule.
                    AddTickets();
                }

                // The index moves on only after this record's tickets or schedule. AddTickets and
                // GenerateTicketSummary read CurrentRecord and must still see this record.
                CurrentRecord++;
            }
        }


        /// <summary>
        /// Draws the fixed page frame straight onto the direct content, outside the document flow.
        /// Coordinates are PDF points from the bottom-left corner of the A4 page (595 x 842). The
        /// box runs from y=200 to y=695.
        /// </summary>
        private void AddBackground(bool includeFooterTotals)
        {
            // Drawing on DirectContent puts everything at fixed positions on the current page,
            // whatever point the document flow has reached.
            PdfContentByte cb = pdfWrite.DirectContent;

            if (hi != null)
            {
                // The logo's lower-left corner goes to (20, 750). ScaleToFit shrinks or enlarges
                // it to fit within 250 by 300 points while keeping its proportions.
                hi.SetAbsolutePosition(20, 750);
                hi.ScaleToFit(250, 300);
                cb.AddImage(hi);
            }

            // One ColumnText is reused for the six sender lines. Each SetSimpleColumn gives it a
            // new rectangle from x=350 to x=570, and Go writes the phrase right-aligned inside it.
            // The bold name line is written last but sits highest, between y=810 and y=820.
            ColumnText headerText = new ColumnText(cb);
            Phrase headerTextPhrase = new Phrase("1 Sample Lane, Westside", FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK));
            headerText.SetSimpleColumn(headerTextPhrase, 350, 798, 570, 808, 9, Element.ALIGN_RIGHT);
            headerText.Go();

            headerTextPhrase = new Phrase("Sampletown, AB1 2CD", FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK));
            headerText.SetSimpleColumn(headerTextPhrase, 350, 785, 570, 795, 9, Element.ALIGN_RIGHT);
            headerText.Go();

            headerTextPhrase = new Phrase("Tel: 0100 000 0000", FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK));
            headerText.SetSimpleColumn(headerTextPhrase, 350, 764, 570, 774, 9, Element.ALIGN_RIGHT);
            headerText.Go();

            headerTextPhrase = new Phrase("accounts@sampletrading.example", FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK));
            headerText.SetSimpleColumn(headerTextPhrase, 350, 752, 570, 762, 9, Element.ALIGN_RIGHT);
            headerText.Go();

            headerTextPhrase = new Phrase("VAT Reg No: 000 0000 00", FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK));
            headerText.SetSimpleColumn(headerTextPhrase, 350, 740, 570, 750, 9, Element.ALIGN_RIGHT);
            headerText.Go();

            headerTextPhrase = new Phrase("Sample Trading Limited", FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK));
            headerText.SetSimpleColumn(headerTextPhrase, 350, 810, 570, 820, 9, Element.ALIGN_RIGHT);
            headerText.Go();

            //<== header content

            headerText = new ColumnText(cb);
            // The title and number label switch between credit note and invoice using the
            // CreditNote flag of the current record.
            headerTextPhrase = new Phrase(_reportItems[CurrentRecord].CreditNote ? "CREDIT NOTE" : "SALES INVOICE", FontFactory.GetFont("Helvetica", 14, Font.BOLD, BaseColor.BLACK));
            // SetSimpleColumn takes the phrase, the lower-left x and y, the upper-right x and y,
            // the leading and the alignment. The title therefore sits in the box from (20, 700) to
            // (200, 720), just above the frame top at y=695.
            headerText.SetSimpleColumn(headerTextPhrase, 20, 700, 200, 720, 12, Element.ALIGN_LEFT);
            headerText.Go();

            headerText = new ColumnText(cb);
            headerTextPhrase = new Phrase((_reportItems[CurrentRecord].CreditNote ? "Credit Note No: " : "Invoice No: ") + _reportItems[CurrentRecord].InvoiceId.ToString(), FontFactory.GetFont("Helvetica", 14, Font.BOLD, BaseColor.BLACK));
            headerText.SetSimpleColumn(headerTextPhrase, 400, 700, 575, 720, 12, Element.ALIGN_RIGHT);
            headerText.Go();

            headerText = new ColumnText(cb);
            // The labels from here down sit at x=300. AddHeader writes each value at x=380 in the
            // same vertical band: the date in 610 to 620, the order number in 600 to 610 and the
            // agreement number in 590 to 600. Moving a label means moving its value there too.
            headerTextPhrase = new Phrase("Site:", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            headerText.SetSimpleColumn(headerTextPhrase, 300, 680, 400, 690, 10, Element.ALIGN_LEFT);
            headerText.Go();

            headerText = new ColumnText(cb);
            headerTextPhrase = new Phrase("Invoice Date:", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            headerText.SetSimpleColumn(headerTextPhrase, 300, 610, 400, 620, 10, Element.ALIGN_LEFT);
            headerText.Go();

            headerText = new ColumnText(cb);
            headerTextPhrase = new Phrase("Order No:", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            headerText.SetSimpleColumn(headerTextPhrase, 300, 600, 400, 610, 10, Element.ALIGN_LEFT);
            headerText.Go();

            headerText = new ColumnText(cb);
            headerTextPhrase = new Phrase("Agreeement No:", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            headerText.SetSimpleColumn(headerTextPhrase, 300, 590, 400, 600, 10, Element.ALIGN_LEFT);
            headerText.Go();

            headerText = new ColumnText(cb);
            headerTextPhrase = new Phrase("Customer Number:", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
            // The customer number label starts at x=30, left of the centre line at x=295.
            // AddHeader writes the account number at x=100 in the same band from 590 to 600.
            headerText.SetSimpleColumn(headerTextPhrase, 30, 590, 400, 600, 10, Element.ALIGN_LEFT);
            headerText.Go();

            //top left to right
            cb.SaveState();
            // Line width and stroke colour are set between SaveState and RestoreState, so they do
            // not carry over to later drawing on the same direct content.
            cb.SetLineWidth(0.3f);
            cb.SetColorStroke(BaseColor.BLACK);

            //left rec
            cb.MoveTo(19, 200);
            // The outer box is one path: bottom edge, right edge, top edge, then left edge,
            // running from y=200 to about y=695 and from x=20 to x=575.
            cb.LineTo(575, 200);

            //bottom right rec
            cb.LineTo(575, 695);

            //bottom left to right
            cb.LineTo(20, 696);

            //top left to bottom
            cb.LineTo(20, 200);

            //vertical line
            cb.MoveTo(295, 585);
            // The short line at x=295, from y=585 to y=695, divides the address area into the
            // billing side on the left and the site side on the right.
            cb.LineTo(295, 695);

            //vertical line
            cb.MoveTo(80, 585);
            // The lines at x=80, 435 and 505 fall on column boundaries of the 60/295/60/70/70 item
            // table written from x=20 (20+60=80, then 375, 435, 505, 575). They run from the
            // heading band down to the frame bottom at y=200.
            cb.LineTo(80, 200);

            //vertical line
            cb.MoveTo(380, 585);
            cb.LineTo(380, 200);

            //vertical line
            cb.MoveTo(435, 585);
            cb.LineTo(435, 200);

            //vertical line
            cb.MoveTo(505, 585);
            cb.LineTo(505, 200);

            //horizontal line
            cb.MoveTo(20, 585);
            // The rules at y=585 and y=570 enclose the column heading row, because each row
            // builder writes its table with its top at y=585.
            cb.LineTo(575, 585);

            //horizontal line
            cb.MoveTo(20, 570);
            cb.LineTo(575, 570);

            if (includeFooterTotals)
            {
                cb.MoveTo(20, 120);
                cb.LineTo(575, 120);
            }

            // One Stroke call draws every subpath built above, including the optional rule at
            // y=120. Until this call nothing is painted.
            cb.Stroke();

            cb.RestoreState();
        }

        /// <summary>
        /// Writes the arrears period box, or else the contract message, with its top at y=175,
        /// below the frame. This is between the frame bottom (y=200) and the footer (y=120).
        /// </summary>
        private void AddMessageBoxes()
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            // The period box is for arrears invoices only. An arrears credit note falls through to
            // the plain contract message test instead.
            if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears && !_reportItems[CurrentRecord].CreditNote)
            {
                PdfPTable headerTable = PDFBase.CreateTable(new float[1], 5, 0, "none");
                // The outer one-column table is 290 points wide and holds a nested two-column
                // table of 100 and 190 points, so labels and values line up inside the box.
                headerTable.SetTotalWidth(new float[] { 290 });
                PdfPCell addressCell = new PdfPCell();
                addressCell.BorderWidth = 0;

                PdfPTable headerinnerInformationTable = PDFBase.CreateTable(new float[2], 3, 0, "none");
                headerinnerInformationTable.SetTotalWidth(new float[] { 100, 190 });
                headerinnerInformationTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                headerinnerInformationTable.AddCell(new Phrase("Charges for services to:", TableContentFontBold));
                headerinnerInformationTable.AddCell(new Phrase(_reportItems[CurrentRecord].AddressName, TableContentFont));
                headerinnerInformationTable.AddCell(new Phrase("For the period from:", TableContentFontBold));
                // Both dates use ToShortDateString, so their format follows the current culture.
                // The invoice date in AddHeader uses the fixed dd-MM-yyyy pattern instead.
                headerinnerInformationTable.AddCell(new Phrase(String.Format("{0} to {1}", _reportItems[CurrentRecord].FromDate.ToShortDateString(), _reportItems[CurrentRecord].ToDate.ToShortDateString()), TableContentFont));

                if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
                {
                    // A consolidated arrears record sets this message in GenerateReportData. It is
                    // shown in green across both columns.
                    PdfPCell _invcell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.GREEN)));
                    _invcell.Colspan = 2;
                    headerinnerInformationTable.AddCell(_invcell);
                }
                

                addressCell.AddElement(headerinnerInformationTable);
                headerTable.AddCell(addressCell);

                // WriteSelectedRows(0, 3, ...) writes rows 0 to 2 at an absolute position, so this
                // box never affects document flow or paging.
                headerTable.WriteSelectedRows(0, 3, 25, 175, cb);
            }
            else if (!string.IsNullOrEmpty(extraSettings.ContractServicesHeaderMessage))
            {
                // Any other record shows the contract message, when it is set, as a single
                // borderless 400-point cell at the same position. With no message, nothing is
                // drawn here.
                PdfPTable contractTable = PDFBase.CreateTable(new float[1], 5, 0, "none");
                contractTable.SetTotalWidth(new float[] { 400 });
                PdfPCell contractCell = new PdfPCell(new Phrase(extraSettings.ContractServicesHeaderMessage, TableContentFont));
                contractCell.BorderWidth = 0;
                contractCell.Padding = 5;
                contractTable.AddCell(contractCell);
                contractTable.WriteSelectedRows(0, 3, 25, 175, cb);
            }

            // This blank phrase is the only element this method adds to the document flow for the
            // invoice page.
            PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
        }

        /// <summary>
        /// Writes both addresses, the date, order no, agreement no and account no into the fixed
        /// slots drawn by AddBackground. The y values must stay in line with the labels there.
        /// </summary>
        private void AddHeader()
        {
            //Right
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText headerText = new ColumnText(cb);

            var billingaddress = new List<string>(); ;
            // InvoiceAddress fills the left block and DeliveryAddress the right one. Both are read
            // for every page of the record, because AddHeader runs again on each new page.
            PDFBase.Address billing = _reportItems[CurrentRecord].InvoiceAddress;
            // Blank address parts are skipped, so no empty lines appear. The address is printed in
            // upper case.
            if (!string.IsNullOrEmpty(billing.Name)) { billingaddress.Add(billing.Name); };
            if (!string.IsNullOrEmpty(billing.Address1)) { billingaddress.Add(billing.Address1); };
            if (!string.IsNullOrEmpty(billing.Address2)) { billingaddress.Add(billing.Address2); };
            if (!string.IsNullOrEmpty(billing.Address3)) { billingaddress.Add(billing.Address3); };
            if (!string.IsNullOrEmpty(billing.Address4)) { billingaddress.Add(billing.Address4); };
            if (!string.IsNullOrEmpty(billing.Address5)) { billingaddress.Add(billing.Address5); };
            if (!string.IsNullOrEmpty(billing.Postcode)) { billingaddress.Add(billing.Postcode); };

            // "\r" separates the lines inside the single ColumnText phrase. The area from y=575 to
            // y=690 limits how many lines fit.
            String billingTo = string.Join("\r", billingaddress.ToArray());

            headerText = new ColumnText(cb);
            var phrase = new Phrase(billingTo.ToUpper(), TableContentFontLarger);
            // The billing block is written into the rectangle from (40, 575) to (400, 690) with
            // 10-point leading, so about 11 lines fit. Any text past the rectangle is left out by
            // this single Go call.
            headerText.SetSimpleColumn(phrase, 40, 575, 400, 690, 10, Element.ALIGN_LEFT);
            headerText.Go();

            var deliveryaddress = new List<string>();
            PDFBase.Address delivery = _reportItems[CurrentRecord].DeliveryAddress;
            if (!string.IsNullOrEmpty(delivery.Name)) { deliveryaddress.Add(delivery.Name); };
            if (!string.IsNullOrEmpty(delivery.Address1)) { deliveryaddress.Add(delivery.Address1); };
            if (!string.IsNullOrEmpty(delivery.Address2)) { deliveryaddress.Add(delivery.Address2); };
            if (!string.IsNullOrEmpty(delivery.Address3)) { deliveryaddress.Add(delivery.Address3); };
            if (!string.IsNullOrEmpty(delivery.Address4)) { deliveryaddress.Add(delivery.Address4); };
            if (!string.IsNullOrEmpty(delivery.Address5)) { deliveryaddress.Add(delivery.Address5); };
            if (!string.IsNullOrEmpty(delivery.Postcode)) { deliveryaddress.Add(delivery.Postcode); };

            String deliveryTo = string.Join("\r", deliveryaddress.ToArray());

            headerText = new ColumnText(cb);
            phrase = new Phrase(deliveryTo.ToUpper(), TableContentFontLarger);
            // The delivery block starts at x=380, right of the centre line at x=295, in the same
            // vertical band as the billing block.
            headerText.SetSimpleColumn(phrase, 380, 575, 550, 690, 10, Element.ALIGN_LEFT);
            headerText.Go();

            headerText = new ColumnText(cb);
            // The invoice date uses the fixed dd-MM-yyyy pattern whatever the culture. Day 5 of
            // month 3 prints as 05-03 followed by the four-digit year.
            headerText.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].InvoiceDate.ToString("dd-MM-yyyy"), TableDataFontLarger), 380, 610, 590, 620, 10, Element.ALIGN_LEFT);
            headerText.Go();

            headerText = new ColumnText(cb);
            // OrderNo and ContractNo are written as supplied, at y 600 to 610 and 590 to 600,
            // under the date and next to their labels from AddBackground.
            headerText.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].OrderNo, TableDataFontLarger), 380, 600, 590, 610, 10, Element.ALIGN_LEFT);
            headerText.Go();

            headerText = new ColumnText(cb);
            headerText.SetSimpleColumn(new Phrase(_reportItems[CurrentRecord].ContractNo, TableDataFontLarger), 380, 590, 590, 600, 10, Element.ALIGN_LEFT);
            headerText.Go();

            headerText = new ColumnText(cb);
            // AccountNo.ToUpper() throws if AccountNo is null.
            headerText.SetSimpleColumn(new Phrase("" + _reportItems[CurrentRecord].AccountNo.ToUpper(), TableDataFontLarger), 100, 590, 280, 600, 10, Element.ALIGN_LEFT);
            headerText.Go();
        }

        /// <summary>
        /// Credit notes take precedence over InvType. Invoice types other than ContractAdvance and
        /// Arrears write no data rows.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            // Each builder writes one table for the range [from, to) at a fixed position on the
            // current page. The paging loop chooses the range, and the builders do not check how
            // much space is left.
            if (_reportItems[CurrentRecord].CreditNote)
                AddCreditNoteRows(from, to);
            else
            {
                PdfContentByte cb = pdfWrite.DirectContent;
                switch (_reportItems[CurrentRecord].InvType)
                {
                    case PDFBase.InvoiceType.ContractAdvance:
                        AddContractAdvanceRows(from, to);
                        break;

                    case PDFBase.InvoiceType.Arrears:
                        // This 'C' test matches the one in GenerateReportData that switched the
                        // message box to the consolidated site text.
                        if (_reportItems[CurrentRecord].ItemGroupType == 'C')
                        {
                            //consolidated arrears invoice export
                            AddConsolidatedArrearsRows(from, to);
                        }
                        else
                        {
                            AddArrearsRows(from, to);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The totals are written only when includeFooterTotals is true, which happens on the last
        /// page of each invoice.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            // When the flag is false nothing is drawn, so earlier pages of a record have only the
            // message box below the frame.
            if (includeFooterTotals)
            {
                // The footer texts sit in fixed boxes between y=35 and y=135. That is below the
                // frame bottom at y=200 and below the top of the message box at y=175.
                ColumnText footerMessage = new ColumnText(cb);
                Phrase footerMessageTextPhrase = new Phrase("Payment Terms - Strictly 30 days net", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
                footerMessage.SetSimpleColumn(footerMessageTextPhrase, 20, 125, 200, 135, 10, Element.ALIGN_LEFT);
                footerMessage.Go();

                footerMessage = new ColumnText(cb);
                footerMessageTextPhrase = new Phrase("Please make cheques payable to Sample Trading Ltd", FontFactory.GetFont("Helvetica-Bold", 9, Font.BOLDITALIC, BaseColor.BLACK));
                footerMessage.SetSimpleColumn(footerMessageTextPhrase, 20, 105, 300, 115, 10, Element.ALIGN_LEFT);
                footerMessage.Go();

                footerMessage = new ColumnText(cb);
                // FooterMessage gets a box 40 points high, from y=55 to y=95. With 10-point
                // leading, up to four lines show.
                footerMessageTextPhrase = new Phrase(extraSettings.FooterMessage, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
                footerMessage.SetSimpleColumn(footerMessageTextPhrase, 20, 55, 450, 95, 10, Element.ALIGN_LEFT);
                footerMessage.Go();

                footerMessage = new ColumnText(cb);
                footerMessageTextPhrase = new Phrase("Remittance to: accounts@sampletrading.example", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK));
                footerMessage.SetSimpleColumn(footerMessageTextPhrase, 20, 35, 300, 45, 10, Element.ALIGN_LEFT);
                footerMessage.Go();

                //write templates
                PdfPTable table3 = PDFBase.CreateTable(new float[2], 4, 0, "black");
                // The two columns of 70 and 60 points make 130 in all. Written at x=445, the table
                // ends at x=575, the right edge of the frame.
                table3.SetTotalWidth(new float[] { 70, 60 });
                table3.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                table3.DefaultCell.BorderColor = BaseColor.BLACK;
                table3.DefaultCell.BorderWidth = 0.5f;

                table3.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_CENTER;
                table3.AddCell(new Phrase("Sub-Total", TableDataFontLarger));
                // {0:C} uses the current culture's currency symbol and decimal places, so the
                // amounts follow the culture of the thread running GeneratePDF.
                table3.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
                // The rate is rounded to one decimal place and then printed, so 20 shows as "VAT
                // at 20.0%" and 17.5 as "VAT at 17.5%".
                table3.AddCell(new Phrase("VAT at " + Convert.ToDecimal(string.Format("{0:0.0}", _reportItems[CurrentRecord].VatRate)).ToString() + "%", TableDataFontLarger));
                table3.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), TableDataFontLarger));
                table3.AddCell(new Phrase("Total", TableDataFontLarger));
                // Nett, Vat and Total are printed as supplied. Nothing here checks that Nett + Vat
                // equals Total.
                table3.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total), TableHighlightFont));

                // Three rows at x=445 with the top at y=120, just under the rule AddBackground may
                // draw at that height.
                table3.WriteSelectedRows(0, 3, 445, 120, cb);

            }
        }

        /// <summary>
        /// The four row builders share the same 5-column layout (60, 295, 60, 70, 70 = 555), which
        /// fills the frame from x=20 to x=575.
        /// </summary>
        private void AddCreditNoteRows(int from, int to)
        {
            // rowCount starts at `to` and rises by one for each message row, and WriteSelectedRows
            // writes rows 0 up to rowCount + 1. Example: for the range [0, 5) with a credit reason
            // and a run message, rowCount is 7 and rows 0 to 7 are written: the heading, two
            // message rows and five products.
            PdfContentByte cb = pdfWrite.DirectContent;

            //account for the rows displayed
            Int32 rowCount = to;

            //Items
            PdfPTable itemTable = PDFBase.CreateTable(new float[5], 2, 0, "none");
            itemTable.SetTotalWidth(new float[] { 60, 295, 60, 70, 70 });
            itemTable.DefaultCell.FixedHeight = 0; // no fixed height
            Font rowFont = TableDataFontLarger;

            //headers
            itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            // The heading row is row 0 of the table. WriteSelectedRows starts from it, so the
            // headings appear on every page of the record.
            itemTable.AddCell(new Phrase("Date", TableContentFontLarger));
            itemTable.AddCell(new Phrase("Description", TableContentFontLarger));

            itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            itemTable.AddCell(new Phrase("Qty", TableContentFontLarger));
            itemTable.AddCell(new Phrase("Price", TableContentFontLarger));
            itemTable.AddCell(new Phrase("Value", TableContentFontLarger));

            //rows
            itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

            // The pointer to the attached sheet, the credit reason and the run message are built
            // into every page's table, not only the first, because this method runs once per page.
            if (_reportItems[CurrentRecord].OriginalInvoiceDocumentId.HasValue)
            {
                rowCount++;
                itemTable.AddCell(" ");
                itemTable.AddCell(new Phrase("See attached sheet for Transaction details.", TableHighlightFont));

                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
            }

            // Whitespace-only credit reasons are skipped here, but the row estimate in
            // GenerateReportData still counts them.
            if (!String.IsNullOrWhiteSpace(_reportItems[CurrentRecord].CreditReason))
            {
                rowCount++;
                itemTable.AddCell(" ");
                itemTable.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, TableHighlightFont));

                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
            }

            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                rowCount++;
                itemTable.AddCell(" ");
                itemTable.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, TableContentFontLarger));

                itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                itemTable.AddCell(" ");
                itemTable.AddCell(" ");

                // On this row the invoice Nett is shown in the Value column, next to the run
                // message.
                itemTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
            }

            // Product rows follow the message rows. The table holds the heading, up to three
            // message rows, then to minus from product rows.
            AddProductRows(itemTable, from, to);

            //force paging break
            itemTable.WriteSelectedRows(0, rowCount + 1, 20, 585, cb);
        }

        /// <summary>
        /// Builds the same five-column table as AddCreditNoteRows, with the same message rows and
        /// the same rowCount rule, for contract advance invoices.
        /// </summary>
        private void AddContractAdvanceRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            //account for the rows displayed
            Int32 rowCount = to;

            //Items
            PdfPTable itemTable = PDFBase.CreateTable(new float[5], 2, 0, "none");
            itemTable.SetTotalWidth(new float[] { 60, 295, 60, 70, 70 });
            itemTable.DefaultCell.FixedHeight = 0; // no fixed height
            Font rowFont = TableDataFontLarger;

            //headers
            itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            itemTable.AddCell(new Phrase("Date", TableContentFontLarger));
            itemTable.AddCell(new Phrase("Description", TableContentFontLarger));

            itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            itemTable.AddCell(new Phrase("Qty", TableContentFontLarger));
            itemTable.AddCell(new Phrase("Price", TableContentFontLarger));
            itemTable.AddCell(new Phrase("Value", TableContentFontLarger));

            //rows
            itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

            if (_reportItems[CurrentRecord].OriginalInvoiceDocumentId.HasValue)
            {
                rowCount++;
                itemTable.AddCell(" ");
                itemTable.AddCell(new Phrase("See attached sheet for Transaction details.", TableHighlightFont));

                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
            }

            if (!String.IsNullOrWhiteSpace(_reportItems[CurrentRecord].CreditReason))
            {
                rowCount++;
                itemTable.AddCell(" ");
                itemTable.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, TableHighlightFont));

                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
            }

            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                rowCount++;
                itemTable.AddCell(" ");
                itemTable.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, TableContentFontLarger));

                itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                itemTable.AddCell(" ");
                itemTable.AddCell(" ");

                itemTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
            }

            AddProductRows(itemTable, from, to);

            //force paging break
            itemTable.WriteSelectedRows(0, rowCount + 1, 20, 585, cb);
        }

        /// <summary>
        /// Same table again, for arrears records with ItemGroupType 'C'. The consolidated site text
        /// is shown by AddMessageBoxes, not in this table.
        /// </summary>
        private void AddConsolidatedArrearsRows(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;

            //account for the rows displayed
            Int32 rowCount = to;

            //Items
            PdfPTable itemTable = PDFBase.CreateTable(new float[5], 2, 0, "none");
            itemTable.SetTotalWidth(new float[] { 60, 295, 60, 70, 70 });
            itemTable.DefaultCell.FixedHeight = 0; // no fixed height
            Font rowFont = TableDataFontLarger;

            //headers
            itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            itemTable.AddCell(new Phrase("Date", TableContentFontLarger));
            itemTable.AddCell(new Phrase("Description", TableContentFontLarger));

            itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            itemTable.AddCell(new Phrase("Qty", TableContentFontLarger));
            itemTable.AddCell(new Phrase("Price", TableContentFontLarger));
            itemTable.AddCell(new Phrase("Value", TableContentFontLarger));

            //rows
            itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

            if (_reportItems[CurrentRecord].OriginalInvoiceDocumentId.HasValue)
            {
                rowCount++;
                itemTable.AddCell(" ");
                itemTable.AddCell(new Phrase("See attached sheet for Transaction details.", TableHighlightFont));

                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
            }

            if (!String.IsNullOrWhiteSpace(_reportItems[CurrentRecord].CreditReason))
            {
                rowCount++;
                itemTable.AddCell(" ");
                itemTable.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, TableHighlightFont));

                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
            }

            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                rowCount++;
                itemTable.AddCell(" ");
                itemTable.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, TableContentFontLarger));

                itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                itemTable.AddCell(" ");
                itemTable.AddCell(" ");

                itemTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
            }

            AddProductRows(itemTable, from, to);

            //force paging break
            itemTable.WriteSelectedRows(0, rowCount + 1, 20, 585, cb);
        }

        /// <summary>
        /// Same table as the other builders, except that the run message is set in
        /// TableHighlightFont rather than TableContentFontLarger.
        /// </summary>
        private void AddArrearsRows(int from, int to)
        {
            //account for the rows displayed
            Int32 rowCount = to;

            PdfContentByte cb = pdfWrite.DirectContent;
            Font rowFont = TableDataFontLarger;

            //Items
            PdfPTable itemTable = PDFBase.CreateTable(new float[5], 2, 0, "none");
            itemTable.SetTotalWidth(new float[] { 60, 295, 60, 70, 70 });
            itemTable.DefaultCell.FixedHeight = 0; // no fixed height


            //headers
            itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            itemTable.AddCell(new Phrase("Date", TableContentFontLarger));
            itemTable.AddCell(new Phrase("Description", TableContentFontLarger));

            itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            itemTable.AddCell(new Phrase("Qty", TableContentFontLarger));
            itemTable.AddCell(new Phrase("Price", TableContentFontLarger));
            itemTable.AddCell(new Phrase("Value", TableContentFontLarger));

            //rows
            itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

            if (_reportItems[CurrentRecord].OriginalInvoiceDocumentId.HasValue)
            {
                rowCount++;
                itemTable.AddCell(" ");
                itemTable.AddCell(new Phrase("See attached sheet for Transaction details.", TableHighlightFont));

                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
            }

            if (!String.IsNullOrWhiteSpace(_reportItems[CurrentRecord].CreditReason))
            {
                rowCount++;
                itemTable.AddCell(" ");
                itemTable.AddCell(new Phrase(_reportItems[CurrentRecord].CreditReason, TableHighlightFont));

                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
            }

            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
            {
                rowCount++;
                itemTable.AddCell(" ");
                itemTable.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceRunMessage, TableHighlightFont));

                itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                itemTable.AddCell(" ");
                itemTable.AddCell(" ");
                itemTable.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), TableDataFontLarger));
            }

            AddProductRows(itemTable, from, to);

            //force paging break
            itemTable.WriteSelectedRows(0, rowCount + 1, 20, 585, cb);
        }

        /// <summary>
        /// Adds a row for each product in [from, to) of the products sorted by name, with the
        /// texts that the row estimate in GenerateReportData counts.
        /// </summary>
        private void AddProductRows(PdfPTable itemTable, int from, int to)
        {
            // Sorting Products by ProductName again gives the same order as _orderedItems in
            // GenerateReportData. Both sort the same list, and OrderBy is stable, so from and to
            // point at the lines that were measured.
            PDFInvoiceItem.Product[] products = _reportItems[CurrentRecord].Products.OrderBy(a => a.ProductName).ToArray();

            for (int i = from; i < to; i++)
            {
                PDFInvoiceItem.Product product = products[i];
                bool isRental = product.Notes != null && product.Notes.Contains("Rental charge");
                // The description follows the same rules as the estimate. It is empty without a
                // ticket number, Notes for type 7 or rental lines, ItemNotes for EventTypeId 12,
                // and empty otherwise.
                string itemText = String.IsNullOrEmpty(product.TicketNo) ? "" : (product.EventItemTypeId == 7 || isRental) ? product.Notes : (product.EventTypeId == 12 ? product.ItemNotes : "");
                // The site text drops the "Ticket: " prefix for merged counts such as "3 Tickets",
                // and drops the ticket part entirely for EventItemTypeId 7, as in the estimate.
                string site = String.IsNullOrEmpty(product.TicketNo)
                    ? $"{product.UnitDesc} - {product.ProductName}"
                    : $"{((product.EventItemTypeId != 7) ? $"{(product.TicketNo.Contains("Tickets") ? "" : "Ticket: ")}{product.TicketNo}, " : "")}{product.UnitDesc} - {product.ProductName} - {product.WasteTypeDesc}";
                string orderNo = String.IsNullOrEmpty(product.CustomerOrderNo) ? "" : $"Order No - {product.CustomerOrderNo}";

                itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                // Item dates use ToShortDateString, so their format follows the current culture.
                itemTable.AddCell(new Phrase(product.Date.ToShortDateString(), TableDataFontLarger));
                // TrimEnd removes the trailing line breaks when the order number and description
                // are both empty, so a plain line prints as one text line.
                itemTable.AddCell(new Phrase($"{site}\r\n{orderNo}\r\n{itemText}".TrimEnd(), TableDataFontLarger));

                itemTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                // Qty uses its default ToString. Price and value use the culture's currency
                // format.
                itemTable.AddCell(new Phrase(product.Qty.ToString(), TableDataFontLarger));
                itemTable.AddCell(new Phrase(string.Format("{0:C}", product.UnitPrice), TableDataFontLarger));
                itemTable.AddCell(new Phrase(string.Format("{0:C}", product.Net), TableDataFontLarger));
            }
        }


        #region Ticket Helpers

        private void AddTickets()
        {
            // TicketDetails is both the list of tickets to print and the third argument.
            // TicketsItems supplies the billing schedule when full tickets are off.
            GenerateTickets(_reportItems[CurrentRecord].TicketDetails, _reportItems[CurrentRecord].TicketsItems, _reportItems[CurrentRecord].TicketDetails);
        }

        /// <summary>
        /// With AttachTickets set, each ticket is printed by event type: 3 skip, 4 material, 1
        /// single charge, and 6 weighbridge, but only for an external supplier. Any other type
        /// prints only its images.
        /// </summary>
        private void GenerateTickets(List<TransactionOut> data, List<TransactionItemOut> ticketItems, List<TransactionOut> ticketDetails)
        {
            Int32 i = 0;
            if (PDFBase.AttachTickets)
            {
                // Tickets are handled in list order. Each is followed by its image table when it
                // has an image list.
                while (i != data.Count)
                {
                    //Each ticket type here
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
                        // A weighbridge ticket from a supplier that is not external prints nothing
                        // of its own, but its images are still added below.
                        if (data[i].ExternalSupplier)
                        {
                            // GenerateTonnageTicket does not end its page, so the page break is
                            // added here.
                            GenerateTonnageTicket(data[i].WeighbridgeTicket);
                            PDFDocument.NewPage();
                        }
                    }

                    // An image table and a page break are added only when AssociatedImages is not
                    // null. An empty list still produces an empty table and a new page.
                    PdfPTable imgTable = PDFBase.CreateTable(new float[] { 100 }, 10, 0, "none");

                    if (data[i].AssociatedImages != null)
                    {
                        foreach (var image in data[i].AssociatedImages)
                        {
                            // The colour passed with a System.Drawing image is used by iTextSharp
                            // as the transparent colour.
                            imgTable.AddCell(iTextSharp.text.Image.GetInstance(image, BaseColor.RED));
                        }

                        PDFDocument.Add(imgTable);
                        PDFDocument.NewPage();
                    }

                    i++;
                }
            }
            else
            {
                // Sites are sorted by name, date and ticket before Distinct. Distinct keeps
                // first-occurrence order, so the schedule lists sites alphabetically by address
                // name.
                var addressIds = ticketItems.Where(a => (a.AddressId != null)).OrderBy(a => a.AddressName).ThenBy(a => a.DateIn).ThenBy(a => a.TicketNo).Select(a => a.AddressId.Value).Distinct().ToList();


                // When no item has an AddressId, no schedule page is made and the page size is
                // left unchanged.
                if (addressIds.Count > 0)
                {
                    // SetPageSize only affects the next page, so each size change is followed by
                    // NewPage. The schedule is landscape, and the document is set back to portrait
                    // after it.
                    PDFDocument.SetPageSize(PageSize.A4.Rotate());
                    PDFDocument.NewPage();
                    // GenerateTicketSummary catches its own exceptions, so the page size is set
                    // back to portrait even when the schedule fails partway.
                    GenerateTicketSummary(ticketItems, addressIds);
                    PDFDocument.SetPageSize(PageSize.A4);
                    PDFDocument.NewPage();
                }
            }
        }

        /// <summary>
        /// Renders one skip ticket page, plus a weighbridge page when the ticket has a positive net
        /// value. Any exception is swallowed and a new page started, so a bad ticket does not stop
        /// the invoice.
        /// </summary>
        private void GenerateSkipTicket(TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                string _productDesc = "";
                string _product = "";
                string _unitofSaleDesc = "";
                string _collectedNo = "";
                string _deliveredNo = "";

                Font pdfFont = TableDataFont;

                // Product details come from the first item whose trimmed ActivityType is "K". If
                // there is none, the three fields stay empty.
                var _itemToPickTheProductCodeFrom = ticket.TransactionItems.FirstOrDefault(x => !String.IsNullOrEmpty(x.ActivityType) && x.ActivityType.Trim() == "K");

                if (_itemToPickTheProductCodeFrom != null)
                {
                    _product = _itemToPickTheProductCodeFrom.Product;
                    _productDesc = _itemToPickTheProductCodeFrom.ProductDescription;
                    _unitofSaleDesc = _itemToPickTheProductCodeFrom.UnitofSaleDescription;
                }

                // The tables follow in this order: identifiers, addresses, job details, times,
                // waiting and cancellation, skip numbers, tallies, weights, codes, feedback,
                // vehicle and driver, signatures, declaration and photos. Most are followed by a
                // blank paragraph as spacing.
                PdfPTable generalTable = PDFBase.CreateTable(new float[] { 20, 20, 20 }, 4, 0, "none");
                generalTable.SetWidths(new int[] { 20, 20, 20 });
                generalTable.DefaultCell.BorderWidth = 0.5f;
                generalTable.DefaultCell.BorderColor = BaseColor.BLACK;

                generalTable.AddCell(new Phrase("Type: " + _unitofSaleDesc, TableDataFontBold));
                generalTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                generalTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));

                // Each table joins the document flow, so a long ticket can run onto another page.
                // Pages started that way get no frame or header, since nothing draws one for them.
                PDFDocument.Add(generalTable);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable _jobAddress = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                _jobAddress.SetWidths(new int[] { 50, 50 });
                _jobAddress.DefaultCell.BorderWidth = 0.5f;
                _jobAddress.DefaultCell.BorderColor = BaseColor.BLACK;

                _jobAddress.AddCell(new Phrase("Account Address:", TableDataFontBold));
                _jobAddress.AddCell(new Phrase("Delivery Address:", TableDataFontBold));

                _jobAddress.AddCell(new Phrase(String.Format(
                    (!String.IsNullOrEmpty(ticket.AccountName) ? ticket.AccountName + "\n" : "") + 
                    (!String.IsNullOrEmpty(ticket.AccountAddressLine1) ? ticket.AccountAddressLine1 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AccountAddressLine2) ? ticket.AccountAddressLine2 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AccountAddressLine3) ? ticket.AccountAddressLine3 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AccountAddressPostcode) ? ticket.AccountAddressPostcode + "\n" : ""))
                    , TableDataFont));

                _jobAddress.AddCell(new Phrase(String.Format(
                    (!String.IsNullOrEmpty(ticket.AddressNo) ? ticket.AddressNo + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AddressName) ? ticket.AddressName + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AddressLine1) ? ticket.AddressLine1 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AddressLine2) ? ticket.AddressLine2 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AddressLine3) ? ticket.AddressLine3 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AddressLine4) ? ticket.AddressLine4 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AddressPostcode) ? ticket.AddressPostcode + "\n" : ""))
                    , TableDataFont));


                PDFDocument.Add(_jobAddress);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable jobTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                jobTable.SetWidths(new int[] { 20, 20, 20, 20 });
                jobTable.DefaultCell.BorderWidth = 0.5f;
                jobTable.DefaultCell.BorderColor = BaseColor.BLACK;


                jobTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), pdfFont));
                jobTable.AddCell(new Phrase("Date: " + ticket.Date, pdfFont));
                jobTable.AddCell(new Phrase("Product: (" + _product + ") " + _productDesc, pdfFont));
                jobTable.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, pdfFont));

                PDFDocument.Add(jobTable);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable jobTable3 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                jobTable3.SetWidths(new int[] { 20, 20, 20, 20 });
                jobTable3.DefaultCell.BorderWidth = 0.5f;
                jobTable3.DefaultCell.BorderColor = BaseColor.BLACK;


                jobTable3.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, pdfFont));
                jobTable3.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, pdfFont));
                // Setting Colspan on the default cell makes the next cell span two columns, which
                // completes the four-column row.
                jobTable3.DefaultCell.Colspan = 2;
                jobTable3.AddCell(new Phrase("Waste Type Code/Confirmed: " + ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, pdfFont));

                PDFDocument.Add(jobTable3);
                PDFDocument.Add(new Paragraph(" "));

                // Product.Trim() throws on a null Product. The exception is then caught by the
                // method-level catch.
                var _itemWaitingTime = ticket.TransactionItems.FirstOrDefault(x => x.Product.Trim() == "WAITING TIME");

                PdfPTable jobTable4 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                jobTable4.SetWidths(new int[] { 20, 20, 20, 20 });
                jobTable4.DefaultCell.BorderWidth = 0.5f;
                jobTable4.DefaultCell.BorderColor = BaseColor.BLACK;
                jobTable4.AddCell(new Phrase("Waiting Time: " + (_itemWaitingTime != null ? "Yes" : "No"), pdfFont));
                // A missing waiting time item gives 0. Otherwise PaymentTotal is converted to
                // decimal and printed with two decimals, so 12.5 prints as 12.50.
                jobTable4.AddCell(new Phrase("Waiting Time Charge: " + (_itemWaitingTime == null ? 0 : Convert.ToDecimal(_itemWaitingTime.PaymentTotal)).ToString("0.00"), pdfFont));
                jobTable4.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), pdfFont));
                jobTable4.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, pdfFont));

                PDFDocument.Add(jobTable4);
                PDFDocument.Add(new Paragraph(" "));

                // Skip numbers are read only from the first transaction item.
                if (ticket.TransactionItems.Count > 0)
                {
                    _collectedNo = ticket.TransactionItems[0].SkipCollectedNo;
                    _deliveredNo = ticket.TransactionItems[0].SkipDeliveredNo;
                }

                if (!String.IsNullOrEmpty(_collectedNo) || !String.IsNullOrEmpty(_deliveredNo))
                {
                    PdfPTable jobSkip = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    jobSkip.SetWidths(new int[] { 20, 20, 20, 20 });
                    jobSkip.AddCell(new Phrase("Skip Col No: " + _collectedNo, pdfFont));
                    jobSkip.AddCell(new Phrase("Skip Del No: " + _deliveredNo, pdfFont));
                    jobSkip.AddCell(new Phrase("", pdfFont));
                    jobSkip.AddCell(new Phrase("", pdfFont));

                    PDFDocument.Add(jobSkip);
                    PDFDocument.Add(new Paragraph(" "));
                }

                PdfPTable jobTable2 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                jobTable2.SetWidths(new int[] { 20, 20, 20, 20 });
                jobTable2.DefaultCell.BorderWidth = 0.5f;
                jobTable2.DefaultCell.BorderColor = BaseColor.BLACK;

                // Blank cells after each tally fill the four-column row so that it is printed.
                jobTable2.AddCell(new Phrase("Tally 1: " + ticket.GrossTally, pdfFont));
                jobTable2.AddCell(new Phrase("", pdfFont));
                jobTable2.AddCell(new Phrase("Tally 2: " + ticket.TareTally, pdfFont));
                jobTable2.AddCell(new Phrase("", pdfFont));

                PDFDocument.Add(jobTable2);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable jobTable5 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                jobTable5.SetWidths(new int[] { 20, 20, 20, 20 });
                jobTable5.DefaultCell.BorderWidth = 0.5f;
                jobTable5.DefaultCell.BorderColor = BaseColor.BLACK;
                jobTable5.AddCell(new Phrase("Gross Weight: " + ticket.GrossWeight, pdfFont));
                jobTable5.AddCell(new Phrase("Tare Weight: " + ticket.TareWeight, pdfFont));
                jobTable5.AddCell(new Phrase("Nett Weight: " + ticket.NetWeight, pdfFont));
                jobTable5.AddCell(new Phrase("", pdfFont));

                PDFDocument.Add(jobTable5);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable jobTable6 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                jobTable6.SetWidths(new int[] { 20, 20, 20, 20 });
                jobTable6.DefaultCell.BorderWidth = 0.5f;
                jobTable6.DefaultCell.BorderColor = BaseColor.BLACK;
                jobTable6.AddCell(new Phrase("SIC Code: " + ticket.SicCode, pdfFont));

                string ewcCode = "";
                // The EWC code comes from the first item when there are items, and from the ticket
                // otherwise.
                if (ticket.TransactionItems.Count() > 0)
                {
                    ewcCode = (ticket.TransactionItems.FirstOrDefault() != null) ? ticket.TransactionItems.FirstOrDefault().EwcCode : "";
                }
                else
                {
                    ewcCode = ticket.EwcCode;
                }

                jobTable6.AddCell(new Phrase("EWC Code: " + ewcCode, pdfFont));
                // The disposal site spans the last two columns, so SIC, EWC and disposal site make
                // one complete row.
                jobTable6.DefaultCell.Colspan = 2;
                jobTable6.AddCell(new Phrase("Disposal Site: (" + ticket.TipOutletCode + ") " + ticket.TipOutletName, pdfFont));

                PDFDocument.Add(jobTable6);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable notesTable = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                notesTable.DefaultCell.BorderWidth = 0.5f;
                notesTable.DefaultCell.BorderColor = BaseColor.BLACK;

                notesTable.AddCell(new Phrase("Feedback", pdfFont));
                // Three trailing line breaks leave writing space under the driver notes.
                notesTable.AddCell(new Phrase(ticket.DriverNotes + "\r\n\r\n\r\n", pdfFont));

                PDFDocument.Add(notesTable);
                PDFDocument.Add(new Paragraph(" "));

                // The widths 10 and 95 are relative, so the labels take about a tenth of the table
                // width.
                PdfPTable employeeTable = PDFBase.CreateTable(new float[] { 10, 95 }, 2, 0, "none");

                employeeTable.AddCell(new Paragraph("Vehicle:", pdfFont));
                employeeTable.AddCell(new Paragraph(ticket.Vehicle, pdfFont));

                employeeTable.AddCell(new Paragraph("Driver:", pdfFont));
                employeeTable.AddCell(new Paragraph(ticket.Driver, pdfFont));

                PDFDocument.Add(employeeTable);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable footerTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                footerTable.SetWidths(new int[] { 50, 50 });
                // The footer table has two rows of two cells: the labels, then the customer and
                // driver signatures. An empty phrase takes the place of a missing signature, which
                // keeps the second row complete.
                footerTable.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                footerTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                if (ticket.FromOtherSignature != null)
                {
                    var img1 = ticket.FromOtherSignature;
                    Bitmap original1 = new Bitmap(img1);
                    // The signature is cloned into 32bpp ARGB before conversion. It is encoded
                    // into the iText image at GetInstance, so both bitmaps can be disposed
                    // immediately after.
                    Bitmap cloned1 = original1.Clone(new System.Drawing.Rectangle(0, 0, original1.Width, original1.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    footerTable.AddCell(iTextSharp.text.Image.GetInstance(cloned1, ImageFormat.Gif));
                    original1.Dispose();
                    cloned1.Dispose();
                }
                else
                {
                    footerTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    var img1 = ticket.DriverSignature;
                    Bitmap original1 = new Bitmap(img1);
                    Bitmap cloned1 = original1.Clone(new System.Drawing.Rectangle(0, 0, original1.Width, original1.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    footerTable.AddCell(iTextSharp.text.Image.GetInstance(cloned1, ImageFormat.Gif));
                    original1.Dispose();
                    cloned1.Dispose();
                }
                else
                {
                    footerTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }


                PDFDocument.Add(footerTable);

                PdfPTable signoffTable = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                signoffTable.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales) Regulations 2011’", pdfFont));

                PDFDocument.Add(signoffTable);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable footerTable2 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                footerTable2.SetWidths(new int[] { 50, 50 });
                // Both photo labels are always added here, with an empty cell where a photo is
                // missing. GenerateSingleChargeTicket instead adds a label only for a photo that
                // exists.
                footerTable2.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                footerTable2.AddCell(new Phrase("Photo 2: ", TableDataFontBold));

                if (ticket.Photo1 != null)
                {
                    footerTable2.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    footerTable2.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.Photo2 != null)
                {
                    footerTable2.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    footerTable2.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                // The leading "\r" characters push the registration notice down inside its
                // spanning cell.
                String notice2 = "\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo + "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r";
                // The registration notice is built from Sender, which GeneratePDF set for this
                // thread.
                notice2 += "Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " + Sender.WasteCarrierNo + " Issued by the Environmental Agency";
                var cell = new PdfPCell(new Phrase(notice2, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                cell.Colspan = 2;
                cell.Border = 0;
                cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                // The notice cell spans both columns and has no border, forming the last row of
                // the photo table.
                footerTable2.AddCell(cell);

                PDFDocument.Add(footerTable2);

                // The skip ticket ends its own page before the optional weighbridge page, so the
                // two never share a page.
                PDFDocument.NewPage();

                // The weighbridge ticket is added only when it exists and its item NetValue sum is
                // above 0. A zero or negative total adds no page.
                if (ticket.WeighbridgeTicket != null && ticket.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                {
                    GenerateTonnageTicket(ticket.WeighbridgeTicket);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Renders one weighbridge ticket. Exceptions are swallowed without a page break, so the
        /// caller's NewPage decides what comes next.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgePdfTicket ticket)
        {
            try
            {
                AddTicketGenericHeader();

                PDFDocument.Add(new Paragraph(" "));

                // Layout: an identifier row, the two address blocks, a nine-column line table,
                // then the signatures. Each table except the last is followed by a blank
                // paragraph.
                PdfPTable generalTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                generalTable.SetWidths(new int[] { 20, 20, 20, 20 });
                generalTable.DefaultCell.BorderWidth = 0.5f;
                generalTable.DefaultCell.BorderColor = BaseColor.BLACK;

                generalTable.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, TableDataFontBold));
                generalTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));
                generalTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));
                generalTable.AddCell(new Phrase("Date:" + ticket.Date, TableDataFontBold));

                PDFDocument.Add(generalTable);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable _jobAddress = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                _jobAddress.SetWidths(new int[] { 50, 50 });
                _jobAddress.DefaultCell.BorderWidth = 0.5f;
                _jobAddress.DefaultCell.BorderColor = BaseColor.BLACK;

                _jobAddress.AddCell(new Phrase("Account Address:", TableDataFontBold));
                _jobAddress.AddCell(new Phrase("Delivery Address:", TableDataFontBold));

                _jobAddress.AddCell(new Phrase(String.Format(
                    (!String.IsNullOrEmpty(ticket.AccountName) ? ticket.AccountName + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AccountAddressLine1) ? ticket.AccountAddressLine1 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AccountAddressLine2) ? ticket.AccountAddressLine2 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AccountAddressLine3) ? ticket.AccountAddressLine3 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AccountAddressPostcode) ? ticket.AccountAddressPostcode + "\n" : ""))
                    , TableDataFont));
                _jobAddress.AddCell(new Phrase(String.Format(
                    (!String.IsNullOrEmpty(ticket.DeliveryAddressName) ? ticket.DeliveryAddressName + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.DeliveryAddressLine1) ? ticket.DeliveryAddressLine1 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.DeliveryAddressLine2) ? ticket.DeliveryAddressLine2 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.DeliveryAddressLine3) ? ticket.DeliveryAddressLine3 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.DeliveryAddressPostcode) ? ticket.DeliveryAddressPostcode + "\n" : ""))
                    , TableDataFont));

                PDFDocument.Add(_jobAddress);
                PDFDocument.Add(new Paragraph(" "));

                // Nine equal columns, one per heading. Each item adds exactly nine cells, so every
                // item fills one complete row.
                PdfPTable jobTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 }, 4, 0, "none");
                jobTable.SetWidths(new int[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 });

                Font pdfFont2 = TableDataFontBold;

                jobTable.DefaultCell.BorderWidth = 0.5f;
                jobTable.DefaultCell.BorderColor = BaseColor.BLACK;
                jobTable.AddCell(new Paragraph("Product", pdfFont2));
                jobTable.AddCell(new Paragraph("Unit", pdfFont2));
                jobTable.AddCell(new Paragraph("Container", pdfFont2));
                jobTable.AddCell(new Paragraph("Qty", pdfFont2));
                jobTable.AddCell(new Paragraph("Tare", pdfFont2));
                jobTable.AddCell(new Paragraph("Gross", pdfFont2));
                jobTable.AddCell(new Paragraph("Nett", pdfFont2));
                jobTable.AddCell(new Paragraph("PPU", pdfFont2));
                jobTable.AddCell(new Paragraph("Nett Total", pdfFont2));

                Font pdfFont3 = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);

                foreach (var item in ticket.Items)
                {
                    jobTable.AddCell(new Paragraph(item.Product, pdfFont3));
                    jobTable.AddCell(new Paragraph(item.Unit, pdfFont3));
                    jobTable.AddCell(new Paragraph(item.Container, pdfFont3));
                    jobTable.AddCell(new Paragraph(item.Qty.ToString(), pdfFont3));
                    jobTable.AddCell(new Paragraph(item.WeightTare.ToString(), pdfFont3));
                    jobTable.AddCell(new Paragraph(item.WeightGross.ToString(), pdfFont3));
                    jobTable.AddCell(new Paragraph(item.WeightNett.ToString(), pdfFont3));
                    // PPU and Net are placed as supplied, while the quantity and the three weights
                    // are turned into text with ToString.
                    jobTable.AddCell(new Paragraph(item.PPU, pdfFont3));
                    jobTable.AddCell(new Paragraph(item.Net, pdfFont3));
                }

                PDFDocument.Add(jobTable);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable footerTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                footerTable.SetWidths(new int[] { 50, 50 });

                footerTable.AddCell(new Phrase("Operator Signature: ", TableDataFont));
                footerTable.AddCell(new Phrase("Driver Signature: ", TableDataFont));

                // FixedHeight applies only to cells added after this line, so the two labels above
                // keep their natural height and the signature cells are 100 points high.
                footerTable.DefaultCell.FixedHeight = 100;

                // The two signatures fill the 100-point second row. An empty phrase goes in place
                // of a missing one.
                if (ticket.OperatorSignature != null)
                {
                    var img1 = ticket.OperatorSignature;
                    Bitmap original1 = new Bitmap(img1);
                    Bitmap cloned1 = original1.Clone(new System.Drawing.Rectangle(0, 0, original1.Width, original1.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    footerTable.AddCell(iTextSharp.text.Image.GetInstance(cloned1, ImageFormat.Gif));
                    original1.Dispose();
                    cloned1.Dispose();
                }
                else
                {
                    footerTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    var img1 = ticket.DriverSignature;
                    Bitmap original1 = new Bitmap(img1);
                    Bitmap cloned1 = original1.Clone(new System.Drawing.Rectangle(0, 0, original1.Width, original1.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    footerTable.AddCell(iTextSharp.text.Image.GetInstance(cloned1, ImageFormat.Gif));
                    original1.Dispose();
                    cloned1.Dispose();
                }
                else
                {
                    footerTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(footerTable);
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }
        }

        /// <summary>
        /// Unlike the other ticket builders, this one rethrows, so a failure here ends the whole
        /// GeneratePDF call.
        /// </summary>
        private void GenerateMaterialTicket(TransactionOut ticket)
        {
            try
            {
                AddTicketGenericHeader();

                Font pdfFont = TableDataFont;
                Font pdfFont2 = TableDataFontBold;

                PDFDocument.Add(new Paragraph(" "));

                // Generic Information
                PdfPTable generalTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                generalTable.SetWidths(new int[] { 20, 20, 20, 20 });
                generalTable.DefaultCell.BorderWidth = 0.5f;
                generalTable.DefaultCell.BorderColor = BaseColor.BLACK;


                // The first four cells form the identifier row. The next four form the parking and
                // cancellation row, and vehicle and driver start the third row.
                generalTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, pdfFont2));
                generalTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, pdfFont2));
                generalTable.AddCell(new Phrase("Date: " + ticket.Date, pdfFont2));
                generalTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), pdfFont2));

                // job stuff
                generalTable.SetWidths(new int[] { 20, 20, 20, 20 });

                // An empty ParkingTicket counts as "No". Any other value must parse as a boolean
                // ("True" or "False"), or Convert throws.
                generalTable.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(ticket.ParkingTicket) ? Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No" : "No"), pdfFont));
                // An empty ParkingTicketValue counts as 0. Any other value must parse as a decimal
                // in the current culture.
                generalTable.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", string.IsNullOrEmpty(ticket.ParkingTicketValue) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)), pdfFont));
                generalTable.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled ? "Yes" : "No"), pdfFont));
                generalTable.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, pdfFont));

                // employee stuff
                generalTable.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, pdfFont));
                generalTable.AddCell(new Paragraph("Driver: " + ticket.Driver, pdfFont));

                // The tip ticket is shown only when it differs from the ticket's own number.
                // Otherwise two blank cells keep the 4-column row complete.
                if (!string.IsNullOrEmpty(ticket.TipTicketNo) && ticket.TipTicketNo != ticket.TicketNo)
                {
                    generalTable.AddCell(new Paragraph("Tipp Ticket No: " + ticket.TipTicketNo, pdfFont));
                    generalTable.AddCell(new Paragraph("Tipp Outlet: " + ticket.OutletDescription, pdfFont));
                }
                else
                {
                    generalTable.AddCell(new Paragraph(" ", pdfFont));
                    generalTable.AddCell(new Paragraph(" ", pdfFont));
                }

                // The notes cell is added only when ShortNotes is set. It spans all four columns,
                // so it forms a complete row of its own.
                if (!string.IsNullOrEmpty(ticket.ShortNotes))
                {
                    generalTable.DefaultCell.Colspan = 4;
                    generalTable.AddCell(new Paragraph("Notes: " + ticket.ShortNotes, pdfFont));
                }

                PDFDocument.Add(generalTable);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable _jobAddress = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                _jobAddress.SetWidths(new int[] { 50, 50 });
                _jobAddress.DefaultCell.BorderWidth = 0.5f;
                _jobAddress.DefaultCell.BorderColor = BaseColor.BLACK;

                _jobAddress.AddCell(new Phrase("Account Address:", pdfFont2));
                _jobAddress.AddCell(new Phrase("Delivery Address:", pdfFont2));

                _jobAddress.AddCell(new Phrase(String.Format(
                    (!String.IsNullOrEmpty(ticket.AccountName) ? ticket.AccountName + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AccountAddressLine1) ? ticket.AccountAddressLine1 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AccountAddressLine2) ? ticket.AccountAddressLine2 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AccountAddressLine3) ? ticket.AccountAddressLine3 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AccountAddressPostcode) ? ticket.AccountAddressPostcode + "\n" : ""))
                    , TableDataFont));

                _jobAddress.AddCell(new Phrase(String.Format(
                    (!String.IsNullOrEmpty(ticket.AddressNo) ? ticket.AddressNo + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AddressName) ? ticket.AddressName + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AddressLine1) ? ticket.AddressLine1 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AddressLine2) ? ticket.AddressLine2 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AddressLine3) ? ticket.AddressLine3 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AddressLine4) ? ticket.AddressLine4 + "\n" : "") +
                    (!String.IsNullOrEmpty(ticket.AddressPostcode) ? ticket.AddressPostcode + "\n" : ""))
                    , TableDataFont));

                PDFDocument.Add(_jobAddress);
                PDFDocument.Add(new Paragraph(" "));

                // Six relative widths, with Product the widest. Each transaction item adds six
                // cells, so each item fills one complete row.
                PdfPTable jobTable = PDFBase.CreateTable(new float[] { 15, 5, 10, 10, 10, 10 }, 4, 0, "none");

                jobTable.DefaultCell.BorderWidth = 0.5f;
                jobTable.DefaultCell.BorderColor = BaseColor.BLACK;
                jobTable.AddCell(new Paragraph("Product", pdfFont2));
                jobTable.AddCell(new Paragraph("SIC", pdfFont2));
                jobTable.AddCell(new Paragraph("EWC", pdfFont2));
                jobTable.AddCell(new Paragraph("Unit", pdfFont2));
                jobTable.AddCell(new Paragraph("Outlet", pdfFont2));
                jobTable.AddCell(new Paragraph("Qty", pdfFont2));

                foreach (var item in ticket.TransactionItems.Select(x => x))
                {
                    jobTable.AddCell(new Paragraph(item.Product, pdfFont));
                    jobTable.AddCell(new Paragraph(item.SicCode, pdfFont));
                    jobTable.AddCell(new Paragraph(item.EwcCode, pdfFont));
                    jobTable.AddCell(new Paragraph(item.UnitofSale, pdfFont));
                    jobTable.AddCell(new Paragraph(item.Outlet, pdfFont));
                    jobTable.AddCell(new Paragraph(item.Quantity.ToString(), pdfFont));
                }
                PDFDocument.Add(jobTable);
                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable footerTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                footerTable.SetWidths(new[] { 50, 50 });

                // The footer is four rows of two: the "From" labels, their signatures, the "To"
                // labels, then their signatures. Each missing signature is replaced by an empty
                // phrase.
                footerTable.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, pdfFont));
                footerTable.AddCell(new Phrase("From Driver: " + ticket.DriverSignatureSignedBy, pdfFont));

                if (ticket.FromOtherSignature != null)
                {
                    var img1 = ticket.FromOtherSignature;
                    Bitmap original1 = new Bitmap(img1);
                    Bitmap cloned1 = original1.Clone(new System.Drawing.Rectangle(0, 0, original1.Width, original1.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    footerTable.AddCell(iTextSharp.text.Image.GetInstance(cloned1, ImageFormat.Gif));
                    original1.Dispose();
                    cloned1.Dispose();
                }
                else
                {
                    footerTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.DriverSignature != null)
                {
                    var img1 = ticket.DriverSignature;
                    Bitmap original1 = new Bitmap(img1);
                    Bitmap cloned1 = original1.Clone(new System.Drawing.Rectangle(0, 0, original1.Width, original1.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    footerTable.AddCell(iTextSharp.text.Image.GetInstance(cloned1, ImageFormat.Gif));
                    original1.Dispose();
                    cloned1.Dispose();
                }
                else
                {
                    footerTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                footerTable.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, pdfFont));
                footerTable.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, pdfFont));

                if (ticket.ToOtherSignature != null)
                {
                    var img2 = ticket.ToOtherSignature;
                    Bitmap original2 = new Bitmap(img2);
                    Bitmap cloned2 = original2.Clone(new System.Drawing.Rectangle(0, 0, original2.Width, original2.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    footerTable.AddCell(iTextSharp.text.Image.GetInstance(cloned2, ImageFormat.Gif));
                    original2.Dispose();
                    cloned2.Dispose();
                }
                else
                {
                    footerTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (ticket.ToEmployeeSigniture != null)
                {
                    var img2 = ticket.ToEmployeeSigniture;
                    Bitmap original2 = new Bitmap(img2);
                    Bitmap cloned2 = original2.Clone(new System.Drawing.Rectangle(0, 0, original2.Width, original2.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    footerTable.AddCell(iTextSharp.text.Image.GetInstance(cloned2, ImageFormat.Gif));
                    original2.Dispose();
                    cloned2.Dispose();
                }
                else
                {
                    footerTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }
                PDFDocument.Add(footerTable);
                // The page is ended here only on success. On failure the rethrown exception passes
                // up through GenerateTickets and GenerateReportData to the caller of GeneratePDF,
                // before the document is closed.
                PDFDocument.NewPage();
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                throw ex;
            }
        }

        /// <summary>
        /// Does nothing when there are no items or the first item has EventItemTypeId 7, so those
        /// tickets add no page. Exceptions are swallowed and a new page started.
        /// </summary>
        private void GenerateSingleChargeTicket(TransactionOut ticket)
        {
            try
            {
                // The first item decides whether the ticket prints. A page is produced only when
                // there is at least one item and the first one is not EventItemTypeId 7.
                var _firstTransactionItem = ticket.TransactionItems.FirstOrDefault();

                if(_firstTransactionItem != null && _firstTransactionItem.EventItemTypeId != 7)
                {
                    AddTicketGenericHeader();

                    string _productDesc = "";
                    string _product = "";
                    string _unitofSaleDesc = "";

                    // This lookup has no null check on ActivityType. An item with a null
                    // ActivityType throws here, and the catch below starts a new page without
                    // printing the ticket.
                    var _itemToPickTheProductCodeFrom = ticket.TransactionItems.FirstOrDefault(x => x.ActivityType.Trim() == "K");

                    if (_itemToPickTheProductCodeFrom != null)
                    {
                        _product = _itemToPickTheProductCodeFrom.Product;
                        _productDesc = _itemToPickTheProductCodeFrom.ProductDescription;
                        _unitofSaleDesc = _itemToPickTheProductCodeFrom.UnitofSaleDescription;
                    }

                    PdfPTable generalTable = PDFBase.CreateTable(new float[] { 20, 20, 20 }, 4, 0, "none");
                    generalTable.SetWidths(new int[] { 20, 20, 20 });
                    generalTable.DefaultCell.BorderWidth = 0.5f;
                    generalTable.DefaultCell.BorderColor = BaseColor.BLACK;

                    generalTable.AddCell(new Phrase("Type: " + _unitofSaleDesc, TableDataFontBold));
                    generalTable.AddCell(new Phrase("Order No: " + ticket.OrderNo, TableDataFontBold));
                    generalTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, TableDataFontBold));

                    PDFDocument.Add(generalTable);
                    PDFDocument.Add(new Paragraph(" "));

                    Font pdfFont = TableDataFont;

                    PdfPTable jobTable = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    jobTable.SetWidths(new int[] { 20, 20, 20, 20 });
                    jobTable.DefaultCell.BorderWidth = 0.5f;
                    jobTable.DefaultCell.BorderColor = BaseColor.BLACK;

                    jobTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), pdfFont));
                    jobTable.AddCell(new Phrase("Date: " + ticket.Date, pdfFont));
                    jobTable.AddCell(new Phrase("Product: (" + _product + ") " + _productDesc, pdfFont));
                    jobTable.AddCell(new Phrase("Customer Order No: " + ticket.CustomerOrderNo, pdfFont));

                    PDFDocument.Add(jobTable);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable _jobAddress = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    _jobAddress.SetWidths(new int[] { 50, 50 });
                    _jobAddress.DefaultCell.BorderWidth = 0.5f;
                    _jobAddress.DefaultCell.BorderColor = BaseColor.BLACK;

                    _jobAddress.AddCell(new Phrase("Account Address:", TableDataFontBold));
                    _jobAddress.AddCell(new Phrase("Delivery Address:", TableDataFontBold));

                    // Fixed-format addresses print every part, so empty parts show as blank lines.
                    // This differs from the other tickets, which skip them.
                    _jobAddress.AddCell(new Phrase(String.Format(
                        "{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                        ticket.AccountNo,
                        ticket.AccountAddressLine1,
                        ticket.AccountAddressLine2,
                        ticket.AccountAddressLine3,
                        ticket.AccountAddressLine4,
                        ticket.AccountAddressPostcode
                        ), TableDataFont));

                    // The delivery block prints seven parts: number, name, four lines and
                    // postcode. The account block above starts with AccountNo rather than a name.
                    _jobAddress.AddCell(new Phrase(String.Format(
                        "{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                        ticket.AddressNo,
                        ticket.AddressName,
                        ticket.AddressLine1,
                        ticket.AddressLine2,
                        ticket.AddressLine3,
                        ticket.AddressLine4,
                        ticket.AddressPostcode
                        ), TableDataFont));

                    PDFDocument.Add(_jobAddress);
                    PDFDocument.Add(new Paragraph(" "));

                    // Notes are printed only for the products "PERMIT" and "PE", matched exactly.
                    if (_product == "PERMIT" || _product == "PE")
                    {
                        PdfPTable notesTable = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                        notesTable.DefaultCell.BorderWidth = 0.5f;
                        notesTable.DefaultCell.BorderColor = BaseColor.BLACK;

                        notesTable.AddCell(new Paragraph("Notes: " + ticket.Notes, pdfFont));

                        PDFDocument.Add(notesTable);
                    }

                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable footerTable = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    footerTable.SetWidths(new int[] { 50, 50 });
                    footerTable.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, TableDataFontBold));
                    footerTable.AddCell(new Phrase("Driver: " + ticket.Driver, TableDataFontBold));

                    if (ticket.FromOtherSignature != null)
                    {
                        var img1 = ticket.FromOtherSignature;
                        Bitmap original1 = new Bitmap(img1);
                        Bitmap cloned1 = original1.Clone(new System.Drawing.Rectangle(0, 0, original1.Width, original1.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        footerTable.AddCell(iTextSharp.text.Image.GetInstance(cloned1, ImageFormat.Gif));
                        original1.Dispose();
                        cloned1.Dispose();
                    }
                    else
                    {
                        footerTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (ticket.DriverSignature != null)
                    {
                        var img1 = ticket.DriverSignature;
                        Bitmap original1 = new Bitmap(img1);
                        Bitmap cloned1 = original1.Clone(new System.Drawing.Rectangle(0, 0, original1.Width, original1.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        footerTable.AddCell(iTextSharp.text.Image.GetInstance(cloned1, ImageFormat.Gif));
                        original1.Dispose();
                        cloned1.Dispose();
                    }
                    else
                    {
                        footerTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(footerTable);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable footerTable2 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    footerTable2.SetWidths(new int[] { 50, 50 });

                    // A photo row is added only for a photo that exists, with its label beside it.
                    // With neither photo, the table has no cells and shows nothing.
                    if (ticket.Photo1 != null)
                    {
                        footerTable2.AddCell(new Phrase("Photo 1: ", TableDataFontBold));
                        footerTable2.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                    }

                    if (ticket.Photo2 != null)
                    {
                        footerTable2.AddCell(new Phrase("Photo 2: ", TableDataFontBold));
                        footerTable2.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                    }

                    PDFDocument.Add(footerTable2);
                    // The page is ended only when the ticket printed. A type 7 or empty ticket
                    // adds no page break.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Draws the company header for ticket pages only when PageFormatType is not Email.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            //only used for ticket generation
            if (PDFBase.PageFormatType != PDFBase.FormatType.Email)
            {
                //Common Header Pieces
                PdfContentByte cb = pdfWrite.DirectContent;
                // When it does draw, the logo and the six sender lines land at nearly the same
                // positions as in AddBackground, giving a ticket page the invoice header without
                // the frame.
                if (hi != null)
                {
                    hi.SetAbsolutePosition(20, 750);
                    hi.ScaleToFit(250, 300);
                    cb.AddImage(hi);
                }

                ColumnText genericText = new ColumnText(cb);
                Phrase genericHeaderTextPhrase = new Phrase("1 Sample Lane, Westside", FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK));
                genericText.SetSimpleColumn(genericHeaderTextPhrase, 350, 795, 570, 808, 9, Element.ALIGN_RIGHT);
                genericText.Go();

                genericHeaderTextPhrase = new Phrase("Sampletown, AB1 2CD", FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK));
                genericText.SetSimpleColumn(genericHeaderTextPhrase, 350, 785, 570, 795, 9, Element.ALIGN_RIGHT);
                genericText.Go();

                genericHeaderTextPhrase = new Phrase("Tel: 0100 000 0000", FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK));
                genericText.SetSimpleColumn(genericHeaderTextPhrase, 350, 764, 570, 774, 9, Element.ALIGN_RIGHT);
                genericText.Go();

                genericHeaderTextPhrase = new Phrase("accounts@sampletrading.example", FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK));
                genericText.SetSimpleColumn(genericHeaderTextPhrase, 350, 752, 570, 762, 9, Element.ALIGN_RIGHT);
                genericText.Go();

                genericHeaderTextPhrase = new Phrase("VAT Reg No: 000 0000 00", FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK));
                genericText.SetSimpleColumn(genericHeaderTextPhrase, 350, 740, 570, 750, 9, Element.ALIGN_RIGHT);
                genericText.Go();

                genericHeaderTextPhrase = new Phrase("Sample Trading Limited", FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK));
                genericText.SetSimpleColumn(genericHeaderTextPhrase, 350, 810, 570, 820, 9, Element.ALIGN_RIGHT);
                genericText.Go();
            }
        }

        /// <summary>
        /// Builds the landscape schedule for each site in addressIds: one row per item, a site
        /// total, then customer totals. Pages are counted in rows, with 26 rows per page.
        /// </summary>
        private void GenerateTicketSummary(List<TransactionItemOut> data, List<int> addressIds)
        {
            try
            {
                //only get tonnage 
                String[] ExcludeWeightsforUnits = new[] { "EXC", "COL", "SER" };
                // maxRecords is the row budget per schedule page, and headerRecordsSize is the
                // number of rows counted for the repeated header. A site's name row counts as one
                // more row.
                int maxRecords = 26;
                int headerRecordsSize = 3;

                int totalRows = 0;
                int currentRow = 0;

                foreach (TransactionItemOut _x in data)
                {
                    // totalRows counts one row for each item, and the next loop adds two for each
                    // site.
                    totalRows++;
                }

                //Customer header is printed twice, so it has to be multipled
                foreach (var _x in addressIds)
                {
                    totalRows = totalRows + 2;
                }

                //get total pages
                int totalPages = (totalRows != 0) ? totalRows / maxRecords : 0;

                // Example: 40 items at 3 sites give totalRows 46, and the integer division gives
                // totalPages 46 / 26 = 1. AddTicketSummaryHeader shows that as "OF 2".
                int currentPage = 1;

                Boolean isFirst = true;

                foreach (var id in addressIds)
                {
                    // The first site gets its header without a page break, because GenerateTickets
                    // has just started a landscape page.
                    if (isFirst)
                    {
                        AddTicketSummaryHeader(data, id, totalPages, currentPage);
                        isFirst = false;
                    }

                    // A site starts on a new page when its name row plus the 3 header rows would
                    // pass 26 rows.
                    if (currentRow + headerRecordsSize + 1 > maxRecords)
                    {
                        //Add headers
                        currentPage++;

                        // The new page stays landscape, because the page size is set back only
                        // after the whole schedule.
                        PDFDocument.NewPage();
                        AddTicketSummaryHeader(data, id, totalPages, currentPage);

                        currentRow = 0;
                    }

                    PdfPTable _customerNameTable = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                    _customerNameTable.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_LEFT;
                    _customerNameTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                    // First() is safe here because each id in addressIds comes from an item in
                    // data.
                    _customerNameTable.AddCell(new Phrase(data.Where(a => a.AddressId == id).First().AddressName + ", " + data.Where(a => a.AddressId == id).First().AddressLine1, TableContentFont));
                    PDFDocument.Add(_customerNameTable);

                    // The site name row counts as one of the 26 rows.
                    currentRow++;

                    // The second OrderBy makes TicketNo the main sort key. LINQ's OrderBy is
                    // stable, so items with the same ticket number keep their DateIn order.
                    foreach (var item in data.Where(a => a.AddressId == id).OrderBy(a => a.DateIn).OrderBy(a => a.TicketNo))
                    {
                        // A separate one-row table for each item lets a page break fall between
                        // items. The twelve relative widths match the heading table, and the first
                        // column stays blank under SITE because the site is shown on its own name
                        // row.
                        PdfPTable jobTable = PDFBase.CreateTable(new float[] { 7, 22, 11, 5, 6, 7, 7, 6, 6, 6, 6, 6 }, 4, 0, "none");
                        jobTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                        jobTable.AddCell(new Phrase("", TableContentFont));
                        jobTable.AddCell(new Phrase(item.UnitofSale + "  " + item.ProductDescription + "  " + item.WasteTypeDescription, TableContentFont));

                        // Customer order numbers longer than 18 characters are cut to their first
                        // 17. For example, a 20-character value shows 17 characters, while an
                        // 18-character value is kept whole.
                        var _customerOrderNo = item.CustomerOrderNo != null ? item.CustomerOrderNo.Length > 18 ? item.CustomerOrderNo.Substring(0, 17) : item.CustomerOrderNo : "";
                        jobTable.AddCell(new Phrase(_customerOrderNo, TableContentFont));

                        jobTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        jobTable.AddCell(new Phrase(item.TicketNo, TableContentFont));
                        // Date and Vehicle are placed as supplied. Only weight, quantity, price,
                        // value and VAT are formatted here.
                        jobTable.AddCell(new Phrase(item.Date, TableContentFont));
                        jobTable.AddCell(new Phrase(item.Vehicle, TableContentFont));
                        jobTable.AddCell(new Phrase(item.UnitofSaleDescription, TableContentFont));

                        jobTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                        // Units EXC, COL and SER show no weight and are left out of the weight
                        // totals.
                        jobTable.AddCell(new Phrase(!ExcludeWeightsforUnits.Contains(item.UnitofSale) ? item.NetWeight.ToString() : "", TableContentFont));
                        jobTable.AddCell(new Phrase(item.Quantity.ToString(), TableContentFont));
                        jobTable.AddCell(new Phrase(string.Format("{0:C}", item.UnitValue), TableContentFont));
                        jobTable.AddCell(new Phrase(string.Format("{0:C}", item.NetValue), TableContentFont));
                        // Every row shows the invoice VAT rate to two decimal places, not a rate
                        // per item.
                        jobTable.AddCell(new Phrase(Convert.ToDecimal(string.Format("{0:0.00}", _reportItems[CurrentRecord].VatRate)).ToString(), TableContentFont));

                        PDFDocument.Add(jobTable);
                        // currentRow counts item rows together with the name and total rows.
                        // Reaching 26 starts a new page with fresh headers before the next item.
                        currentRow++;

                        // After 26 rows, a new page starts and repeats the headers for the same
                        // site.
                        if (currentRow >= maxRecords)
                        {
                            //Add headers
                            currentPage++;

                            PDFDocument.NewPage();
                            AddTicketSummaryHeader(data, id, totalPages, currentPage);

                            currentRow = 0;
                        }
                    }

                    //total cost per site
                    PdfPTable siteTable = PDFBase.CreateTable(new float[] { 65, 6, 12, 6, 6 }, 4, 0, "none");
                    // The widths 65, 6, 12, 6, 6 merge the item columns. 65 covers the first seven
                    // columns (7+22+11+5+6+7+7), 6 is WEIGHT, 12 is QTY and PRICE together, then
                    // VALUE and VAT, so the totals sit under the weight and value headings.
                    siteTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;

                    // The site weight total sums NetWeight over the weighted units only. The site
                    // value total sums NetValue over all the site's items.
                    String siteWeightTotal = data.Where(a => a.AddressId == id).Where(a => !ExcludeWeightsforUnits.Contains(a.UnitofSale)).Sum(a => a.NetWeight).ToString();
                    String siteValueTotal = string.Format("{0:C}", data.Where(a => a.AddressId == id).Sum(a => a.NetValue));

                    siteTable.AddCell(new Phrase("TOTAL :", TableContentFontBold));
                    siteTable.AddCell(new Phrase(siteWeightTotal, TableContentFontBold));
                    siteTable.AddCell(new Phrase("", TableContentFontBold));
                    siteTable.AddCell(new Phrase(siteValueTotal, TableContentFontBold));
                    siteTable.AddCell(new Phrase("", TableContentFontBold));

                    PDFDocument.Add(siteTable);

                    // The total row is counted, but a page break is checked for only at the start
                    // of the next site or after an item row.
                    currentRow++;
                }

                PDFDocument.Add(new Paragraph(" "));

                //Add total block at the end of the build
                PdfPTable _totalsTable = PDFBase.CreateTable(new float[] { 55, 10, 6, 13, 6, 5 }, 4, 0, "none");

                // The customer weight total sums NetWeight over the weighted units, across all
                // sites.
                String customerTonnageTotal = data.Where(x => !ExcludeWeightsforUnits.Contains(x.UnitofSale)).Sum(a => a.NetWeight).ToString();
                String customerValueTotal = string.Format("{0:C}", data.Sum(a => a.NetValue));

                _totalsTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                // The totals table has six columns and four rows. The first row is the customer
                // totals, the second is a blank row spanning all six columns, and the third and
                // fourth each hold a three-column blank, a label and a two-column value.
                // BorderWidth is switched between cells so that only label and value cells get
                // borders.
                _totalsTable.AddCell(new Phrase("", TableContentFontBold));
                _totalsTable.DefaultCell.BorderWidth = 0.5f;
                _totalsTable.DefaultCell.BorderColor = BaseColor.BLACK;

                _totalsTable.AddCell(new Phrase("CUSTOMER TOTAL :", TableContentFontBold));
                _totalsTable.AddCell(new Phrase(customerTonnageTotal, TableContentFontBold));
                _totalsTable.DefaultCell.BorderWidth = 0.0f;
                _totalsTable.AddCell(new Phrase("", TableContentFontBold));
                _totalsTable.DefaultCell.BorderWidth = 0.5f;
                _totalsTable.AddCell(new Phrase(customerValueTotal, TableContentFontBold));
                _totalsTable.DefaultCell.BorderWidth = 0.0f;
                _totalsTable.AddCell(new Phrase("", TableContentFontBold));

                _totalsTable.DefaultCell.Colspan = 6;
                _totalsTable.AddCell(new Phrase("", TableContentFontBold));
                _totalsTable.DefaultCell.Colspan = 3;
                _totalsTable.AddCell(new Phrase("", TableContentFontBold));
                _totalsTable.DefaultCell.Colspan = 1;
                _totalsTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                _totalsTable.DefaultCell.BorderWidth = 0.5f;
                _totalsTable.AddCell(new Phrase("VAT TOTAL : ", TableContentFontBold));
                _totalsTable.DefaultCell.Colspan = 2;
                _totalsTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                // VAT and invoice totals are read from the first item. Every item is therefore
                // expected to carry the invoice-level VatValue and GrossValue, and an empty data
                // list throws. The exception is caught below.
                _totalsTable.AddCell(new Phrase(string.Format("{0:C}", data.First().VatValue), TableContentFontBold));
                _totalsTable.DefaultCell.Colspan = 3;
                _totalsTable.DefaultCell.BorderWidth = 0.0f;
                _totalsTable.AddCell(new Phrase("", TableContentFontBold));

                _totalsTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                _totalsTable.DefaultCell.BorderWidth = 0.5f;
                _totalsTable.DefaultCell.Colspan = 1;
                _totalsTable.AddCell(new Phrase("INVOICE TOTAL : ", TableContentFontBold));
                _totalsTable.DefaultCell.Colspan = 2;
                _totalsTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                _totalsTable.AddCell(new Phrase(string.Format("{0:C}", data.First().GrossValue), TableContentFontBold));

                PDFDocument.Add(_totalsTable);
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Prints the schedule title, the caption for this site's account and invoice, and the
        /// column headings. The column widths must match the item rows in GenerateTicketSummary.
        /// </summary>
        private void AddTicketSummaryHeader(List<TransactionItemOut> data, int addressId, int totalPages, int currentPage)
        {
            //Add headers
            PDFDocument.Add(new Paragraph(" "));

            // The title row puts Sender.Name on the left and the schedule title on the right, with
            // an empty column between them.
            PdfPTable _mainHeaderTable = PDFBase.CreateTable(new float[] { 57, 12, 36 }, 4, 0, "none");
            _mainHeaderTable.AddCell(new Phrase(Sender.Name, FontFactory.GetFont("Helvetica-Bold", 12, Font.NORMAL, BaseColor.BLACK)));
            _mainHeaderTable.AddCell(new Phrase("", TableDataFontLarger));
            _mainHeaderTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            _mainHeaderTable.AddCell(new Phrase("Billing Schedule", FontFactory.GetFont("Helvetica-Bold", 12, Font.NORMAL, BaseColor.BLACK)));
            PDFDocument.Add(_mainHeaderTable);

            PdfPTable _captionTable = PDFBase.CreateTable(new float[] { 45, 12, 12, 18, 18 }, 4, 0, "none");

            _captionTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            _captionTable.DefaultCell.BorderWidth = 0.5f;
            _captionTable.DefaultCell.BorderColor = BaseColor.BLACK;
            // Caption values come from the site's first item in data, in the list's own order, not
            // the sort used for the item rows.
            _captionTable.AddCell(new Phrase("CUSTOMER DEPOT: " + data.Where(a => a.AddressId == addressId).First().AccountNo + " - " + data.Where(a => a.AddressId == addressId).First().AccountName, TableDataFontBold));

            _captionTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            _captionTable.AddCell(new Phrase("INVOICE: " + data.Where(a => a.AddressId == addressId).First().InvoiceNo.ToString(), TableDataFontBold));
            _captionTable.AddCell(new Phrase("DATE: " + data.Where(a => a.AddressId == addressId).First().Date, TableDataFontBold));
            _captionTable.AddCell(new Phrase("ORDER NO.: " + data.Where(a => a.AddressId == addressId).First().OrderNo, TableDataFontBold));
            // totalPages is the integer row estimate, so 1 is added to give the page count shown.
            _captionTable.AddCell(new Phrase("ATTACHMENT PAGE " + currentPage.ToString() + " OF " + (totalPages + 1).ToString(), TableDataFontBold));

            PDFDocument.Add(_captionTable);

            PdfPTable _headerTable = PDFBase.CreateTable(new float[] { 7, 22, 11, 5, 6, 7, 7, 6, 6, 6, 6, 6 }, 4, 0, "none");
            _headerTable.DefaultCell.BorderWidth = 0.0f;
            _headerTable.DefaultCell.BorderColor = BaseColor.BLACK;
            _headerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            _headerTable.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_LEFT;
            _headerTable.AddCell(new Phrase("SITE", TableDataFontBold));
            _headerTable.AddCell(new Phrase("DESCRIPTION", TableDataFontBold));
            _headerTable.AddCell(new Phrase("CUST. ORDER NO.", TableDataFontBold));
            _headerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            _headerTable.AddCell(new Phrase("TICKET", TableDataFontBold));
            _headerTable.AddCell(new Phrase("DATE", TableDataFontBold));
            _headerTable.AddCell(new Phrase("VEHICLE REG NO.", TableDataFontBold));
            _headerTable.AddCell(new Phrase("UNIT OF MEASURE", TableDataFontBold));
            _headerTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            _headerTable.AddCell(new Phrase("WEIGHT", TableDataFontBold));
            _headerTable.AddCell(new Phrase("QTY", TableDataFontBold));
            _headerTable.AddCell(new Phrase("PRICE", TableDataFontBold));
            _headerTable.AddCell(new Phrase("VALUE", TableDataFontBold));
            _headerTable.AddCell(new Phrase("VAT", TableDataFontBold));
            PDFDocument.Add(_headerTable);
        }
        #endregion

        /// <summary>
        /// Page event hook attached in both constructors. Its overrides are empty.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }
        }
    }
}
