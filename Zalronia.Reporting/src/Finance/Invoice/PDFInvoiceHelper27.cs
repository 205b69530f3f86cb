/*
 * Renders a batch of invoices or credit notes, with optional attached tickets, into one A4 PDF
 * held in a memory stream. GeneratePDF stores the batch, sender and settings in fields and
 * statics, opens the document, runs GenerateReportData and then closes it. The helpers read the
 * invoice being drawn through _reportItems[CurrentRecord]. For each invoice, AddHeader flows the
 * title, address box and document details, AddDataRows flows a slice of product rows, and
 * AddFooter draws the delivery address, totals, terms and company lines at fixed page positions.
 * Product lines are split, grouped and counted against a per-invoice row budget; each page of a
 * long invoice repeats the header and footer, with totals only on the last page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static FenbeNia.Transactions.TransactionSkipReportHelper;
using System.IO;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.draw;
using FenbeNia;
using Zalronia.Core;

namespace Zalronia.Reporting.Finance.Invoice
{
    /// <summary>
    /// One instance holds one Document, writer and memory stream, all created in the constructor.
    /// Its header and footer tables are rebuilt each time a page is drawn, and the batch state
    /// lives in statics and fields that GeneratePDF sets before any drawing starts.
    /// </summary>
    public class PDFInvoiceHelper27 : PDFInvoiceBase
    {
        #region Global Properties

        /// <summary>
        /// One point smaller than PDFBase.TableContentFontSize. The footer uses it for the company
        /// registration line at the very bottom of each invoice page.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1, BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize - 1, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// One point larger than the table content size. The footer uses it for the centred contact
        /// line that sits above the registration line.
        /// </summary>
        private Font TableDataFontLarger = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.BLACK);
        /// <summary>
        /// Red text, used only for the payment terms line that AddFooter writes on invoices. Credit
        /// notes skip that line.
        /// </summary>
        private Font cr = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 1, BaseColor.RED);
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        #endregion

        #region Main Tables Section

        /// <summary>
        /// Rebuilt by GenerateMainTable and GenerateMainBottomTable each time a header or footer is
        /// drawn. Their middle cells are filled with content and then added as the second and
        /// fourth of five columns.
        /// </summary>
        PdfPTable dtMain, dtMainBottom;
        PdfPCell cellLeft, cellRight, cellLeftBottom, cellRightBottom;

        #endregion

        /// <summary>
        /// Set by GeneratePDF. Read for the header and footer image URLs, the skip-ticket logo URL,
        /// the company line on skip tickets and the waste carrier number in the footer. Being
        /// thread-static, a second generator running on the same thread replaces it.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Holds the caller's settings for the batch. Its AddressPosition and
        /// ContractServicesHeaderMessage are overwritten per record in GenerateReportData, and its
        /// FooterSubImg and FooterMessage shape every footer.
        /// </summary>
        ExtraSettings extraSettings;

        /// <summary>
        /// Index of the invoice being drawn. GenerateReportData resets it to 0 and advances it once
        /// per record, and every per-invoice helper indexes _reportItems with it.
        /// </summary>
        [ThreadStatic]
        public static int CurrentRecord;
        /// <summary>
        /// Source of DirectContent, the raw page layer. The header image, footer sub-image, footer
        /// block and terms text are drawn on it at absolute coordinates, outside the document flow.
        /// </summary>
        public PdfWriter pdfWrite;
        /// <summary>
        /// Loaded once per GenerateReportData call from Sender.ImgHeaderUrl and redrawn by
        /// AddHeader on every header page. fi is loaded the same way from Sender.ImgFooterUrl.
        /// </summary>
        private Image hi;
        private Image fi;

        /// <summary>
        /// Page event handler attached to the writer by both constructors.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Both overrides have empty bodies, so registering this handler draws nothing per
            /// page. Headers and footers come from AddHeader and AddFooter, which
            /// GenerateReportData calls for each invoice page.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            //execute when page ends
            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }

            /// <summary>
            /// Writes one line of text with its baseline starting at (left, top), in PDF points
            /// measured from the bottom-left corner of the page.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                // BeginText and EndText must bracket the matrix, font and show operations, or the
                // content stream is not valid PDF text.
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                // Creates a non-embedded Helvetica with CP1252 encoding on each call. The viewer
                // supplies the glyphs, and only characters that code page can encode are shown.
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }

        //select the font properties


        iTextSharp.text.Font headerFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
        iTextSharp.text.Font valueFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        iTextSharp.text.Font textFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// The padding arguments become the document margins in points. Document's constructor
        /// takes left, right, top and bottom, so paddingRight is passed before paddingTop. For
        /// example, (36, 20, 36, 40) gives top 20 and bottom 40.
        /// </summary>
        public PDFInvoiceHelper27(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            //create a new document
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            //set the memory stream
            DocumentMemoryStream = new System.IO.MemoryStream();

            // Binds the writer to the document and the stream. This must happen before
            // PDFDocument.Open in GeneratePDF, or nothing is written to DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            pdfWrite.PageEvent = new itsEvents();
        }

        /// <summary>
        /// Same setup as the first constructor, plus control over whether closing the document also
        /// closes DocumentMemoryStream.
        /// </summary>
        public PDFInvoiceHelper27(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            //create a new document
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            //set the memory stream
            DocumentMemoryStream = new System.IO.MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            pdfWrite.PageEvent = new itsEvents();

            // With true, iText closes DocumentMemoryStream when the document closes; with false,
            // the stream stays open for the caller. The first constructor keeps iText's default,
            // under which the stream is closed.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Call once per instance: it opens the document, draws every record and closes it. The
        /// returned stream holds the finished PDF.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoiceItem> reportItems, CompanyInformation sender, ExtraSettings _extraSettings, PDFBase.FormatType format)
        {
            // ReportTitle and PageFormatType are assigned through the PDFBase type rather than
            // this instance, so they are visible to any other code that reads them from PDFBase.
            PDFBase.ReportTitle = reportTitle;

            _reportItems = reportItems;
            Sender = sender;
            PDFBase.PageFormatType = format;
            extraSettings = _extraSettings;

            //open the pdfdocument
            PDFDocument.Open();
            // All content must be added between Open and Close. GenerateReportData depends on the
            // fields set above, especially Sender and extraSettings.
            GenerateReportData();
            // Closing flushes the PDF into DocumentMemoryStream. If the writer's CloseStream is
            // true, the stream is closed as well.
            PDFDocument.Close();

            try
            {
                // Rewinds the stream so the caller reads from the first byte. On a closed
                // MemoryStream, setting Position throws ObjectDisposedException; the empty catch
                // still lets the stream be returned, and MemoryStream.ToArray still works on it.
                DocumentMemoryStream.Position = 0;
            }
            catch
            {
                // ignored
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Drives the whole document. For each record it sets per-record settings, draws the
        /// header, works out the row budget, builds the same product list that AddDataRows builds,
        /// and either draws one page or pages through the rows. It then breaks the page and
        /// optionally appends tickets.
        /// </summary>
        private void GenerateReportData()
        {
            var globalBackground = BaseColor.BLACK;

            #region Images

            // Images are loaded once for the whole batch and reused on every header page.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);

            fi = TransalateImageUrlToImage(Sender.ImgFooterUrl);
            #endregion
            // Must start at 0 because the helpers index _reportItems with it and the loop below
            // stops when it equals Count.
            CurrentRecord = 0;

            // Captured from the settings as passed in, before any record changes them, so each
            // record can start from the caller's values.
            var _defaultAddressPosition = extraSettings.AddressPosition;
            var _defaultContractServicesHeaderMessage = extraSettings.ContractServicesHeaderMessage;

            // Processes every invoice in _reportItems in order; each one starts on a fresh page
            // and ends with a page break, followed by its tickets when PDFBase.AttachTickets is
            // set. CurrentRecord is static, so every helper below reads the current invoice
            // through it. It is kept per thread, so two generators running at the same time on
            // separate threads each keep their own index.
            while (CurrentRecord != _reportItems.Count)
            {
                #region Styles

                // A consolidated arrears invoice ('C') changes the shared extraSettings. The left
                // address position and the header message are set back at the start of each
                // record, so they apply only to that record.
                extraSettings.AddressPosition = _defaultAddressPosition;
                extraSettings.ContractServicesHeaderMessage = _defaultContractServicesHeaderMessage;

                // Both conditions are needed: a 'C' item group type and an arrears invoice type.
                // The message includes the record's AddressName.
                if (_reportItems[CurrentRecord].ItemGroupType == 'C' && _reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Arrears)
                {
                    extraSettings.AddressPosition = PDFBase.AddressPosition.Left;
                    extraSettings.ContractServicesHeaderMessage = "Consolidated Invoice. Site: " + _reportItems[CurrentRecord].AddressName;

                }

                // The header is drawn before the rows are counted. It reads the current record for
                // the title, address box, document details and order numbers.
                AddHeader();

                // Row budget for one page of products. It counts list entries, not printed height,
                // so an entry with long text or batch notes still counts as one row.
                int maximumRows = 26;
                // A record VAT code of "4" replaces the base 26 with 12, and the subtractions
                // below apply to that 12. Worked example: VAT "4", a monthly non-credit invoice, a
                // footer sub-image and a run message give 12-2-4-2 = 4 rows per page; the same
                // record without VAT "4" gives 26-2-4-2 = 18.
                if (_reportItems[CurrentRecord].VatCode == "4")
                {
                    //add additional text
                    maximumRows = 12;

                }

                // Only monthly invoices that are not credit notes lose two rows. Because the
                // smallest budget is 4, the paging step below is always positive.
                if (_reportItems[CurrentRecord].InvType == PDFBase.InvoiceType.Monthly && !_reportItems[CurrentRecord].CreditNote)
                    maximumRows -= 2;

                // Four rows are taken off whenever a footer sub-image exists, matching the table
                // AddFooter writes at a fixed height on every invoice page.
                if (extraSettings.FooterSubImg != null)
                    maximumRows -= 4;

                // Any non-empty InvoiceRunMessage costs two rows of the budget.
                if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].InvoiceRunMessage))
                {
                    //add additional text
                    maximumRows -= 2;

                }

                #endregion

                // Individual product lines: not RENT, no "LIFT" in Unit and event type other than
                // 10. Unit must not be null for non-RENT products, since Contains is called on it.
                // A line with event type 10 and a unit containing neither "LIFT" nor "KG" falls
                // into none of the four lists, so it is neither counted nor printed.
                List<PDFInvoiceItem.Product> productsToAdd = _reportItems[CurrentRecord].Products.Where(p => p.ProductCode != "RENT" && !p.Unit.Contains("LIFT") && p.EventTypeId != 10).ToList();

                // Lift lines of any event type, including 10. They are grouped below instead of
                // being printed one by one.
                List<PDFInvoiceItem.Product> liftchargesToAdd = _reportItems[CurrentRecord].Products.Where(p => p.ProductCode != "RENT" && p.Unit.Contains("LIFT")).ToList();

                // RENT lines stay as a lazy query; it is enumerated when groupedRentCharges is
                // added to productsToAdd.
                var rentAdd = _reportItems[CurrentRecord].Products.Where(p => p.ProductCode == "RENT");

                // Weight lines: not RENT, a unit containing "KG" and event type 10. They are
                // grouped below and printed under a fixed product name.
                List<PDFInvoiceItem.Product> kgchargesToAdd = _reportItems[CurrentRecord].Products.Where(p => p.ProductCode != "RENT" && p.Unit.Contains("KG") && p.EventTypeId == 10).ToList();

                // Lift lines are grouped per calendar day (Date.Date drops the time), product
                // code, name, waste type and unit price, and their Qty and Net are summed. Worked
                // example: three lifts of one product on one day at 5.00, each qty 1 and net 5.00,
                // become one row with qty 3 and net 15.00. ProductCode is part of the key but is
                // not copied, so the grouped row has no product code, ticket, batch notes or
                // collection address.
                var groupedliftchargesToAdd = (from l in liftchargesToAdd
                                               group l by new
                                               {
                                                   l.Date.Date,
                                                   l.ProductCode,
                                                   l.ProductName,
                                                   l.WasteTypeDesc,
                                                   l.UnitPrice
                                               }
                    into r
                                               select new PDFInvoiceItem.Product()
                                               {
                                                   Date = r.Key.Date,
                                                   ProductName = r.Key.ProductName,
                                                   WasteTypeDesc = r.Key.WasteTypeDesc,
                                                   Qty = r.Sum(i => i.Qty),
                                                   Unit = "LIFT",
                                                   UnitDesc = "Lift Charge",
                                                   UnitPrice = r.FirstOrDefault().UnitPrice,
                                                   Net = r.Sum(i => i.Net)
                                               }).ToList();

                // Same grouping key as the lift lines, but every group is renamed "Excess Weight
                // Charge" with unit "KG". EventTypeId and ProductCode are not copied, so
                // AddDataRows prints these rows through its general branch using UnitDesc "KG".
                var groupedkgchargesToAdd = (from l in kgchargesToAdd
                                             group l by new
                                             {
                                                 l.Date.Date,
                                                 l.ProductCode,
                                                 l.ProductName,
                                                 l.WasteTypeDesc,
                                                 l.UnitPrice
                                             }
                    into r
                                             select new PDFInvoiceItem.Product()
                                             {
                                                 Date = r.Key.Date,
                                                 ProductName = "Excess Weight Charge",
                                                 WasteTypeDesc = r.Key.WasteTypeDesc,
                                                 Qty = r.Sum(i => i.Qty),
                                                 Unit = "KG",
                                                 UnitDesc = "KG",
                                                 UnitPrice = r.FirstOrDefault().UnitPrice,
                                                 Net = r.Sum(i => i.Net)
                                             }).ToList();

                // Rent lines are grouped without any date, by code, name, unit description and
                // price. Worked example: four RENT lines at 10.00 with net 10.00 each become one
                // row with qty 4 and net 40.00. The grouped row keeps its code RENT, which sends
                // it down AddDataRows' rent branch.
                var groupedRentCharges =
                    (from l in rentAdd
                     group l by new
                     {
                         l.ProductCode,
                         l.ProductName,
                         l.UnitDesc,
                         l.UnitPrice
                     }
                        into r
                     select new PDFInvoiceItem.Product()
                     {
                         ProductCode = r.Key.ProductCode,
                         ProductName = r.Key.ProductName,
                         Qty = r.Sum(i => i.Qty),
                         UnitDesc = r.Key.UnitDesc,
                         UnitPrice = r.FirstOrDefault().UnitPrice,
                         Net = r.Sum(i => i.Net)
                     });

                // The count of this combined list drives paging. AddDataRows rebuilds the same
                // list and sorts it by date before indexing it, so any change to the filters or
                // grouping here must be made identically there; otherwise the indices passed to it
                // can skip rows or run past the end.
                productsToAdd.AddRange(groupedliftchargesToAdd);
                productsToAdd.AddRange(groupedkgchargesToAdd);
                productsToAdd.AddRange(groupedRentCharges);

                // When everything fits, one call draws all rows and the footer carries the totals.
                // With no products at all, AddDataRows(0, 0) draws only the headings.
                if (productsToAdd.Count <= maximumRows)
                {
                    // The range is half-open: rows from the first index up to, but not including,
                    // the second.
                    AddDataRows(0, productsToAdd.Count);
                    AddFooter(true);
                }
                else
                {
                    //only add rows that will fit
                    int howManyRowsToAddInLoop = maximumRows;
                    // Index of the first row of the current page.
                    int rowsToAdd = 0;
                    bool IncludeFooterTotals = false;

                    // Worked example with 30 rows and a budget of 26. The first pass draws rows
                    // 0–25 with no totals. The second pass finds 26+26 = 52 is not below 30, so it
                    // clamps the end to 30, draws rows 26–29 on a new page with a fresh header,
                    // and adds totals.
                    while (rowsToAdd < productsToAdd.Count)
                    {
                        // Exclusive end index for this page before clamping.
                        int _howManyRowsToAddInLoop = rowsToAdd + howManyRowsToAddInLoop;

                        // Clamp on the last page. With exactly 52 rows and a budget of 26, the
                        // second pass gives 26+26 = 52, which is not below 52, so it becomes the
                        // last page with end 52. Counts up to the budget never reach this loop.
                        if (!(rowsToAdd + howManyRowsToAddInLoop < productsToAdd.Count))
                        {
                            _howManyRowsToAddInLoop = productsToAdd.Count;
                            IncludeFooterTotals = true;
                        }

                        // The first page already has its header from before the row count. Each
                        // later page needs a page break and a new header before its rows.
                        if (rowsToAdd > 0)
                        {
                            PDFDocument.NewPage();
                            AddHeader();
                        }

                        // Draws rows [rowsToAdd, _howManyRowsToAddInLoop) of the date-sorted list
                        // that AddDataRows builds.
                        AddDataRows(rowsToAdd, _howManyRowsToAddInLoop);

                        // Every page gets the delivery address, terms and company lines; only the
                        // last gets the Nett, VAT and total block.
                        if (IncludeFooterTotals)
                        {
                            AddFooter(true);
                        }
                        else
                        {

                            AddFooter(false);
                        }

                        // Advances by the full budget, which overshoots Count after the last page
                        // and ends the loop.
                        rowsToAdd += howManyRowsToAddInLoop;
                    }
                }

                // Each invoice ends on a page break, so the next invoice, or this invoice's
                // tickets, starts on a new page.
                PDFDocument.NewPage();


                // Static switch read through PDFBase, applied to every record in the batch.
                if (PDFBase.AttachTickets)
                {
                    AddTickets();
                }

                // Moves to the next record; the loop stops when the index reaches the number of
                // records.
                CurrentRecord += 1;

            }



        }





        /// <summary>
        /// Draws one page header for the current record. Each call creates new tables, so it can
        /// run once per page of the same invoice.
        /// </summary>
        private void AddHeader()
        {
            var cb = pdfWrite.DirectContent;

            #region Top Right Images

            // With no header image the area stays empty; the flowing content below is placed the
            // same way.
            if (hi != null)
            {
                hi.SetAbsolutePosition(235f, 730f);
                // SetAbsolutePosition fixes the lower-left corner at (235, 730) in points from the
                // page's bottom-left. ScaleToFit keeps the aspect ratio inside 225×96; for
                // example, a 450×96 image becomes 225×48.
                hi.ScaleToFit(225f, 96f);
                cb.AddImage(hi);
            }

            #endregion

            #region Main Table class
            //this table will hold all main objects


            var dt = new PdfPTable(new float[] { 5, 200, 100, 200, 5 });
            // Five columns in the ratio 5:200:100:200:5. The title goes in the middle column, and
            // the empty outer cells keep it centred.
            dt.DefaultCell.Padding = 0;
            dt.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
            dt.SetWidths(new float[] { 5, 200, 100, 200, 5 });
            dt.WidthPercentage = 100f;
            dt.DefaultCell.BorderWidth = 0f;


            var cell = new PdfPCell();
            cell.BorderWidth = 0f;
            cell.Padding = 0;

            var cell2 = new PdfPCell();
            cell2.BorderWidth = 0f;
            cell2.Padding = 0;

            #endregion

            // The word becomes "INVOICE" or "CREDIT" after ToUpper below. The footer applies the
            // same test to label its total.
            string invoiceText = "Invoice";

            if (_reportItems[CurrentRecord].CreditNote)
            {
                invoiceText = "Credit";
            }

            // Seven line breaks in a 10-point font move the flowing content down before the title
            // row is added.
            PDFDocument.Add(new Phrase("\r\n\r\n\r\n\r\n\r\n\r\n\r\n", FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.BLACK)));

            // Five cells fill the single row: spacer, empty cell, title, empty cell, spacer. A
            // different count would leave the row incomplete.
            dt.AddCell(" ");
            dt.AddCell(cell2);

            // The title is 25-point bold Helvetica in the middle column.
            dt.AddCell(new Phrase(invoiceText.ToUpper(), FontFactory.GetFont(FontFactory.HELVETICA, 25, Font.BOLD, BaseColor.BLACK)));

            dt.AddCell(cell);
            dt.AddCell(" ");

            // The title row is flowed into the document before the address and details table.
            PDFDocument.Add(dt);

            #region Address Section Background

            // Replaces dtMain, cellLeft and cellRight with new empty ones. AddElement appends, so
            // without this a later page would repeat the previous page's address box and details.
            GenerateMainTable();

            // Single-column box that holds the invoice address. It goes into the left cell of
            // dtMain.
            var dtBorder = PDFBase.CreateTable(new[] { 100f }, 11f, 0, "lightgrey");
            // 72 points is one inch, so the box keeps that height even when the address is short.
            dtBorder.DefaultCell.MinimumHeight = 72f;


            // With a VAT registration number, a blank line and "VAT Reg No: …" follow the
            // postcode. The whole text, including the VAT number, is upper-cased.
            if (!string.IsNullOrEmpty(_reportItems[CurrentRecord].VatRegNo))
            {
                dtBorder.AddCell(new Phrase(String.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}\r\rVAT Reg No: {6}",
                    _reportItems[CurrentRecord].InvoiceAddress.Name,
                    _reportItems[CurrentRecord].InvoiceAddress.Address1,
                    _reportItems[CurrentRecord].InvoiceAddress.Address2,
                    _reportItems[CurrentRecord].InvoiceAddress.Address3,
                    _reportItems[CurrentRecord].InvoiceAddress.Address4,
                    _reportItems[CurrentRecord].InvoiceAddress.Postcode,
                    _reportItems[CurrentRecord].VatRegNo).ToUpper(),
                    FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.DARK_GRAY)));

                cellLeft.AddElement(dtBorder);
            }
            else
            {
                // Six lines joined with "\r": name, four address lines and postcode. Empty parts
                // still leave their line break, so missing Address3 and Address4 show as two blank
                // lines before the postcode.
                dtBorder.AddCell(new Phrase(String.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}",
                    _reportItems[CurrentRecord].InvoiceAddress.Name,
                    _reportItems[CurrentRecord].InvoiceAddress.Address1,
                    _reportItems[CurrentRecord].InvoiceAddress.Address2,
                    _reportItems[CurrentRecord].InvoiceAddress.Address3,
                    _reportItems[CurrentRecord].InvoiceAddress.Address4,
                    _reportItems[CurrentRecord].InvoiceAddress.Postcode).ToUpper(),
                    FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.DARK_GRAY)));

                cellLeft.AddElement(dtBorder);
            }

            #endregion

            #region Invoice Header

            // Two-column details table in the ratio 55:60, placed in the right cell of dtMain.
            var invTable = PDFBase.CreateTable(new[] { 55f, 60f }, 1f, 0, "lightgrey");

            // A row of 2-point spaces makes a small gap above the first label.
            invTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.NORMAL, BaseColor.BLACK)));
            invTable.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.NORMAL, BaseColor.BLACK)));

            // Set after the spacer row, so every label and value from here on is right-aligned.
            invTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;

            invTable.AddCell(new Phrase("Document No. ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            invTable.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceId.ToString(), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

            invTable.AddCell(new Phrase("Tax Point Date ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            invTable.AddCell(new Phrase((_reportItems[CurrentRecord].InvoiceDate.ToShortDateString()), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

            invTable.AddCell(new Phrase("Customer Order No.", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

            // For each product, the product's own ItemCustomerOrderNo is preferred; if it is
            // empty, the invoice-level CustomerOrderNo on that product is used; if both are empty,
            // the product adds nothing.
            string orderNumbers = "";
            var orderNumbersList = new List<string>();
            foreach (var p in _reportItems[CurrentRecord].Products)
            {
                if (!string.IsNullOrEmpty(p.ItemCustomerOrderNo))
                {
                    orderNumbersList.Add(p.ItemCustomerOrderNo);
                }
                else if (!string.IsNullOrEmpty(p.CustomerOrderNo))
                {
                    orderNumbersList.Add(p.CustomerOrderNo);
                }
            }
            // Distinct compares case-sensitively and keeps first-seen order, so "PO1" and "po1"
            // both appear.
            orderNumbersList = orderNumbersList.Distinct().ToList();
            // Each number is prefixed with ", ". For A and B this builds ", A, B".
            foreach (var orderNumber in orderNumbersList)
            {
                orderNumbers = orderNumbers + ", " + orderNumber;
            }
            // Removing the first character drops the leading comma but keeps the space, so ", A,
            // B" becomes " A, B". With no numbers the string stays empty and is not cut.
            if (orderNumbers.Length > 1)
            {
                orderNumbers = orderNumbers.Substring(1);
            }

            // The value cell sits beside the "Customer Order No." label, which keeps the two
            // columns paired.
            invTable.AddCell(new Phrase(orderNumbers, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));


            invTable.AddCell(new Phrase("Account No. ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            invTable.AddCell(new Phrase(_reportItems[CurrentRecord].AccountNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

            // The details table fills the right half of the header. The address box went into the
            // left half above.
            cellRight.AddElement(invTable);

            #endregion

            #region Finalize Header

            // Five cells fill dtMain's columns 10:500:50:300:10: spacer, address box, gap,
            // details, spacer.
            dtMain.AddCell(" ");
            dtMain.AddCell(cellLeft);
            dtMain.AddCell(" ");
            dtMain.AddCell(cellRight);
            dtMain.AddCell(" ");

            // The address and details row is flowed into the document, so the product rows that
            // follow sit below it.
            PDFDocument.Add(dtMain);

            #endregion
        }

        /// <summary>
        /// Draws product rows [from, to) of the current record. It rebuilds the same list as
        /// GenerateReportData and sorts it by date. tblMain holds only the optional period block
        /// and the column headings; the product rows go into the borderless tblOtherText, which is
        /// added after it. Callers must keep from ≤ to ≤ the list's count.
        /// </summary>
        private void AddDataRows(int from, int to)
        {
            PdfPTable tblMain = null;
            tblMain = PDFBase.CreateTable(new[] {
                    12f,
                    10f,
                    60f,
                    8f,
                    15f,
                    10f,
                    10f
                }, 4, 0.4f, "lightgrey");

            // Default cells get a bottom border; the period block below then adjusts the top and
            // bottom widths per row.
            tblMain.DefaultCell.Border = Rectangle.BOTTOM_BORDER;
            tblMain.SplitRows = true;
            tblMain.KeepTogether = false;
            tblMain.WidthPercentage = 98f;
            tblMain.SetWidths(new[] { 12f, 10f, 60f, 8f, 15f, 10f, 10f });

            #region Charges

            // For InvoiceFrequency 0, 2 or 31, a two-row block shows the invoice address name and
            // the FromDate–ToDate period. For the same frequencies, product and lift rows are
            // printed with a blank date.
            if (_reportItems[CurrentRecord].InvoiceFrequency == 0 || _reportItems[CurrentRecord].InvoiceFrequency == 2 || _reportItems[CurrentRecord].InvoiceFrequency == 31)
            {
                tblMain.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tblMain.DefaultCell.Colspan = 2;
                // Each row spans 2 + 5 = 7 columns, one full width of the seven-column table. The
                // top width is set on the first row and the bottom width on the second.
                tblMain.DefaultCell.BorderWidthTop = 1f;
                tblMain.DefaultCell.BorderWidthBottom = 0f;
                tblMain.AddCell(new Phrase("Charges for Services to", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));
                // The name uses the 5-column span to fill the rest of the row.
                tblMain.DefaultCell.Colspan = 5;
                tblMain.AddCell(new Phrase(_reportItems[CurrentRecord].InvoiceAddress.Name, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                tblMain.DefaultCell.Colspan = 2;
                tblMain.DefaultCell.BorderWidthTop = 0f;
                tblMain.DefaultCell.BorderWidthBottom = 1f;
                tblMain.AddCell(new Phrase("For the period from", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));
                tblMain.DefaultCell.Colspan = 5;
                tblMain.AddCell(new Phrase(_reportItems[CurrentRecord].FromDate.ToShortDateString() + "  to  " + _reportItems[CurrentRecord].ToDate.ToShortDateString(), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                // Back to single-column cells before the headings. Without this, every heading
                // would span 5 columns and break the layout.
                tblMain.DefaultCell.Colspan = 1;
            }

            // Seven headings, one per column of 12:10:60:8:15:10:10. Alignment is set per heading
            // to match the data cells AddProductArrears writes under them.
            tblMain.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tblMain.AddCell(new Phrase("Date", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            tblMain.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tblMain.AddCell(new Phrase("Ticket", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            tblMain.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tblMain.AddCell(new Phrase("Product", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            tblMain.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tblMain.AddCell(new Phrase("Qty", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            tblMain.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tblMain.AddCell(new Phrase("Unit", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            tblMain.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            tblMain.AddCell(new Phrase("PPU", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
            tblMain.AddCell(new Phrase("Nett", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

            #endregion

            #region Additional Text & VAT

            // Same seven column widths and the same 98% width as tblMain, so product rows line up
            // under the headings even though they are a separate, borderless table.
            PdfPTable tblOtherText = null;
            tblOtherText = PDFBase.CreateTable(new[] {
                    12f,
                    10f,
                    60f,
                    8f,
                    15f,
                    10f,
                    10f
                }, 4, 0f, "none");

            tblOtherText.SplitRows = true;
            tblOtherText.KeepTogether = false;
            tblOtherText.WidthPercentage = 98f;
            tblOtherText.SetWidths(new[] { 12f, 10f, 60f, 8f, 15f, 10f, 10f });

            #endregion

            #region Products
            // Must match GenerateReportData's list exactly, since the caller's indices were
            // counted against that list.
            List<PDFInvoiceItem.Product> productsToAdd = _reportItems[CurrentRecord].Products.Where(p => p.ProductCode != "RENT" && !p.Unit.Contains("LIFT") && p.EventTypeId != 10).ToList();

            List<PDFInvoiceItem.Product> liftchargesToAdd = _reportItems[CurrentRecord].Products.Where(p => p.ProductCode != "RENT" && p.Unit.Contains("LIFT")).ToList();

            var rentAdd = _reportItems[CurrentRecord].Products.Where(p => p.ProductCode == "RENT");

            List<PDFInvoiceItem.Product> kgchargesToAdd = _reportItems[CurrentRecord].Products.Where(p => p.ProductCode != "RENT" && p.Unit.Contains("KG") && p.EventTypeId == 10).ToList();

            var groupedliftchargesToAdd = (from l in liftchargesToAdd
                                           group l by new
                                           {
                                               l.Date.Date,
                                               l.ProductCode,
                                               l.ProductName,
                                               l.WasteTypeDesc,
                                               l.UnitPrice
                                           }
                                into r
                                           select new PDFInvoiceItem.Product()
                                           {
                                               Date = r.Key.Date,
                                               ProductName = r.Key.ProductName,
                                               WasteTypeDesc = r.Key.WasteTypeDesc,
                                               Qty = r.Sum(i => i.Qty),
                                               Unit = "LIFT",
                                               UnitDesc = "Lift Charge",
                                               UnitPrice = r.FirstOrDefault().UnitPrice,
                                               Net = r.Sum(i => i.Net)
                                           }).ToList();

            var groupedkgchargesToAdd = (from l in kgchargesToAdd
                                         group l by new
                                         {
                                             l.Date.Date,
                                             l.ProductCode,
                                             l.ProductName,
                                             l.WasteTypeDesc,
                                             l.UnitPrice
                                         }
                                into r
                                         select new PDFInvoiceItem.Product()
                                         {
                                             Date = r.Key.Date,
                                             ProductName = "Excess Weight Charge",
                                             WasteTypeDesc = r.Key.WasteTypeDesc,
                                             Qty = r.Sum(i => i.Qty),
                                             Unit = "KG",
                                             UnitDesc = "KG",
                                             UnitPrice = r.FirstOrDefault().UnitPrice,
                                             Net = r.Sum(i => i.Net)
                                         }).ToList();

            var groupedRentCharges =
                (from l in rentAdd
                 group l by new
                 {
                     l.ProductCode,
                     l.ProductName,
                     l.UnitDesc,
                     l.UnitPrice
                 }
                    into r
                 select new PDFInvoiceItem.Product()
                 {
                     ProductCode = r.Key.ProductCode,
                     ProductName = r.Key.ProductName,
                     Qty = r.Sum(i => i.Qty),
                     UnitDesc = r.Key.UnitDesc,
                     UnitPrice = r.FirstOrDefault().UnitPrice,
                     Net = r.Sum(i => i.Net)
                 });

            productsToAdd.AddRange(groupedliftchargesToAdd);
            productsToAdd.AddRange(groupedkgchargesToAdd);
            productsToAdd.AddRange(groupedRentCharges);

            #endregion

            // OrderBy is a stable sort. Grouped RENT rows never get a Date, so they keep
            // DateTime's default value and sort first, although they were appended last. Grouped
            // lift and KG rows carry midnight dates, so they sort ahead of timed individual lines
            // on the same day. For example, an 09:30 lift and a 10:00 skip on one day come out as
            // the lift group (00:00) and then the skip.
            productsToAdd = productsToAdd.OrderBy(x => x.Date).ToList();

            // Walks the half-open range one index at a time; to is never read as a row.
            while (from != to)
            {
                PDFInvoiceItem.Product item = productsToAdd[from];

                // Collection address text: the name followed by each non-empty Address1, Address2
                // and postcode, each prefixed with ", ". A null name appends nothing.
                var sb = new System.Text.StringBuilder();
                sb.Append(item.CollectionAddressName);

                if (!string.IsNullOrEmpty(item.CollectionAddress1))
                {
                    sb.Append(", " + item.CollectionAddress1);
                }
                if (!string.IsNullOrEmpty(item.CollectionAddress2))
                {
                    sb.Append(", " + item.CollectionAddress2);
                }

                if (!string.IsNullOrEmpty(item.CollectionPostcode))
                {
                    sb.Append(", " + item.CollectionPostcode);
                }

                // For event type 10, the printed unit is "KG" in every branch below, whatever
                // UnitDesc holds.
                string unitofsale = "";

                // Grouped rows do not carry EventTypeId, so only individual lines reach this.
                if (item.EventTypeId == 10)
                {
                    unitofsale = "KG";
                }

                // Only grouped lift rows have Unit exactly "LIFT", because individual lines whose
                // unit contains LIFT were excluded earlier. They print with no ticket. RENT rows
                // take the next branch and print with no date or ticket for any frequency;
                // everything else, including grouped KG rows, takes the last branch.
                if (item.Unit == "LIFT")
                {
                    #region Product has only lift charges

                    // The date is blank for frequencies 0, 2 and 31 and the short date otherwise.
                    // Because grouped rows have no EventTypeId, a waste type is always appended
                    // when present. Since BatchNotes is not copied into groups, no notes line
                    // appears here.
                    AddProductArrears(
                    _reportItems[CurrentRecord].InvoiceFrequency == 0 || _reportItems[CurrentRecord].InvoiceFrequency == 2 || _reportItems[CurrentRecord].InvoiceFrequency == 31 ? "" : item.Date.ToShortDateString(),
                    "",
                    "",
                    item.ProductName + (item.EventTypeId != 4 && !string.IsNullOrEmpty(item.WasteTypeDesc) ? " - " + item.WasteTypeDesc : "") + (!string.IsNullOrEmpty(item.BatchNotes) ? "\n - " + item.BatchNotes : ""),
                    "",
                    item.Qty.ToString(),
                    unitofsale != "" ? unitofsale : item.UnitDesc,
                    string.Format("{0:C}", item.UnitPrice),
                    string.Format("{0:C}", item.Net),
                    sb.ToString(),
                    tblOtherText);

                    #endregion
                }
                else if (item.ProductCode == "RENT")
                {
                    #region Product has only rent charges

                    //Add rent charges too
                    AddProductArrears(
                     "",
                     "",
                     "",
                     item.ProductName,
                     "",
                     item.Qty.ToString(),
                     unitofsale != "" ? unitofsale : item.UnitDesc,
                     string.Format("{0:C}", item.UnitPrice),
                    string.Format("{0:C}", item.Net),
                     sb.ToString(),
                     tblOtherText);

                    #endregion
                }
                else
                {

                    #region Product has both lift and tonnage charges

                    // Individual lines and grouped KG rows. The waste type is appended unless the
                    // event type is 4, and batch notes go on a new line after " - ".
                    AddProductArrears(
                    _reportItems[CurrentRecord].InvoiceFrequency == 0 || _reportItems[CurrentRecord].InvoiceFrequency == 2 || _reportItems[CurrentRecord].InvoiceFrequency == 31 ? "" : item.Date.ToShortDateString(),
                    item.TicketNo,
                    item.Vehicle,
                    item.ProductName + (item.EventTypeId != 4 && !string.IsNullOrEmpty(item.WasteTypeDesc) ? " - " + item.WasteTypeDesc : "") + (!string.IsNullOrEmpty(item.BatchNotes) ? "\n - " + item.BatchNotes : ""),
                    item.TicketNo,
                    item.Qty.ToString(),
                    unitofsale != "" ? unitofsale : item.UnitDesc,
                    string.Format("{0:C}", (item.Qty < 1 && item.OriginalUnitPrice > 0 && item.OriginalUnitPrice != null) ? item.OriginalUnitPrice : item.UnitPrice),
                    string.Format("{0:C}", item.Net),
                    sb.ToString(),
                    tblOtherText);

                    #endregion
                }

                // Each individual line with VAT code "4" adds a full-width EC VAT row directly
                // under it. Grouped rows do not copy VatCode, so they never add it. This row is
                // not counted in the page budget; the record-level VAT "4" check shrinks the
                // budget instead.
                if (item.VatCode == "4")
                {
                    #region Additional Europe VAT Text

                    // The label spans 2 columns right-aligned and the text spans the other 5, so
                    // the row fills all seven columns.
                    tblOtherText.DefaultCell.Colspan = 2;
                    tblOtherText.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    tblOtherText.AddCell(new Phrase("EC VAT Description: ", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));
                    tblOtherText.DefaultCell.Colspan = 5;
                    tblOtherText.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    tblOtherText.AddCell(new Phrase("EC Sale of Goods to customer registered for VAT inside the EC", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));
                    // Reset so the next product row again uses one cell per column.
                    tblOtherText.DefaultCell.Colspan = 1;

                    #endregion
                }

                from++;

            }

            // Headings first, then the rows, which flow in that order below the header.
            PDFDocument.Add(tblMain);
            PDFDocument.Add(tblOtherText);

        }

        /// <summary>
        /// Hands the current record's ticket list to GenerateTickets.
        /// </summary>
        private void AddTickets()
        {
            GenerateTickets(_reportItems[CurrentRecord].TicketDetails);
        }

        #region Main Table Methods

        /// <summary>
        /// Returns a new two-column table at 98% width with the key in headerFont (7-point bold)
        /// and the value in valueFont (7-point normal), both left-aligned.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable tbl = PDFBase.CreateTable(new[] { keyWidth, valueWidth }, 2, 0, "none");
            tbl.WidthPercentage = 98f;
            tbl.SetWidths(new[] { keyWidth, valueWidth });
            tbl.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            tbl.AddCell(new Phrase(key, headerFont));
            tbl.AddCell(new Phrase(value, valueFont));

            return tbl;
        }

        /// <summary>
        /// Draws the footer for one page of the current invoice. Apart from one spacer phrase in
        /// the flow, everything is drawn at absolute positions on DirectContent, so flowing content
        /// is not pushed aside by it. The product row budget in GenerateReportData is what limits
        /// how far rows reach.
        /// </summary>
        private void AddFooter(bool includeFooterTotals)
        {
            PdfContentByte content = pdfWrite.DirectContent;

            //add an empty row with line at the top

            PDFDocument.Add(new Phrase(" \r", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK)));

            // The optional sub-image goes in a one-cell table 20 points narrower than the page.
            if (extraSettings.FooterSubImg != null)
            {
                PdfPTable dtSub = PDFBase.CreateTable(new[] { PDFDocument.PageSize.Width - 20f }, 0, 0, "lightgrey");
                dtSub.SetTotalWidth(new[] { PDFDocument.PageSize.Width - 20f });
                dtSub.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                // The image is added as the table's only cell, centred.
                dtSub.AddCell(extraSettings.FooterSubImg);

                // WriteSelectedRows(0, 1, …) writes the first row only, with the table's left edge
                // at x 10 and its top edge at y 345, measured from the page bottom.
                dtSub.WriteSelectedRows(0, 1, 10, 345f, content);
            }

            // Replaces the bottom table and both bottom cells with new ones. AddElement appends,
            // so reusing them would stack every earlier page's footer into this one.
            GenerateMainBottomTable();

            #region Addresses

            // Heading, a 2-point spacer, then the delivery address box in the left half.
            cellLeftBottom.AddElement(new Phrase("Delivery Address", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            cellLeftBottom.AddElement(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.BOLD, BaseColor.BLACK)));
            // Same six-line "\r" layout as the header's invoice address box, but not upper-cased
            // and in 10-point type.
            var invTable = CreateTable();
            invTable.AddCell(new Phrase(String.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}",
                _reportItems[CurrentRecord].DeliveryAddress.Name,
                _reportItems[CurrentRecord].DeliveryAddress.Address1,
                _reportItems[CurrentRecord].DeliveryAddress.Address2,
                _reportItems[CurrentRecord].DeliveryAddress.Address3,
                _reportItems[CurrentRecord].DeliveryAddress.Address4,
                _reportItems[CurrentRecord].DeliveryAddress.Postcode),
                 FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.NORMAL, BaseColor.DARK_GRAY)

                ));

            cellLeftBottom.AddElement(invTable);
            #endregion

            #region Total

            // The right cell starts with the same heading-height space and 2-point spacer as the
            // left, so totals begin level with the address box.
            cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.BOLD, BaseColor.BLACK)));

            // True only on an invoice's last page, where the record's Nett, Vat and Total are
            // shown. Earlier pages get a 2-point spacer instead.
            if (includeFooterTotals)
            {
                #region Payments Table

                // VatRate is printed without ".000": text "20.000" becomes "20", while "17.500"
                // keeps its decimals. The replacement only matches a point separator.
                var vatString = _reportItems[CurrentRecord].VatRate.ToString();
                vatString = vatString.Replace(".000", "");

                // Labels go in the left 60% and bordered values in the right 40%, one label per
                // value in the same order: Nett, VAT and total.
                PdfPTable tblTotal = PDFBase.CreateTable(new[] { 60f, 40f }, 5, 0, "none");

                PdfPTable tblTot1 = PDFBase.CreateTable(new[] { 100f }, 5, 0, "none");
                tblTot1.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                tblTot1.AddCell(new Phrase("Nett", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
                tblTot1.AddCell(new Phrase(String.Format("VAT @ {0}%", vatString), FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));

                string invoiceText = "Invoice";

                if (_reportItems[CurrentRecord].CreditNote)
                {
                    invoiceText = "Credit";
                }

                tblTot1.AddCell(new Phrase(invoiceText + " Total", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));

                // Amounts use "{0:C}", the current culture's currency format; the total is bold.
                PdfPTable tblTot2 = PDFBase.CreateTable(new[] { 100f }, 5, 1, "lightgrey");
                tblTot2.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                tblTot2.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Nett), FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.NORMAL, BaseColor.BLACK)));
                tblTot2.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Vat), FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.NORMAL, BaseColor.BLACK)));
                tblTot2.AddCell(new Phrase(string.Format("{0:C}", _reportItems[CurrentRecord].Total), FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));

                // Each inner table becomes one cell, giving the two columns of tblTotal.
                tblTotal.AddCell(tblTot1);
                tblTotal.AddCell(tblTot2);

                cellRightBottom.AddElement(tblTotal);

                #endregion
            }
            else
            {
                #region Payments Table

                cellRightBottom.AddElement(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 2, Font.BOLD, BaseColor.BLACK)));

                #endregion

            }

            #endregion

            #region Finalize Footer Background

            // Five cells fill dtMainBottom's 10:500:20:500:10 columns: spacer, delivery address,
            // gap, totals, spacer.
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellLeftBottom);
            dtMainBottom.AddCell(" ");
            dtMainBottom.AddCell(cellRightBottom);
            dtMainBottom.AddCell(" ");

            // Write the main table
            PdfPTable dt = PDFBase.CreateTable(new[] { PDFDocument.PageSize.Width }, 0, 0, "lightgrey");
            // The wrapper is 20 points narrower than the page; written at x 10, that leaves 10
            // points on each side.
            dt.SetTotalWidth(new[] { PDFDocument.PageSize.Width - 20f });
            // Keeps the footer block at least 190 points tall whatever the content.
            dt.DefaultCell.MinimumHeight = Convert.ToInt32(190);

            dt.AddCell(dtMainBottom);

            // Writes every row up to 100 (there is one) with the top edge at y 215. With the
            // 190-point minimum, the block reaches down to about y 25.
            dt.WriteSelectedRows(0, 100, 10, 215f, content);

            #endregion

            string productInvoicingTermLine1, productInvoicingTermLine2;

            productInvoicingTermLine1 = _reportItems[CurrentRecord].AccountInvoiceTerms != null ? _reportItems[CurrentRecord].AccountInvoiceTerms.ToUpper() : "";
            // The phrase below concatenates extraSettings.FooterMessage directly, and a null there
            // concatenates as empty text.
            productInvoicingTermLine2 = extraSettings.FooterMessage != null ? extraSettings.FooterMessage : "";

            var invoiceTerms = new ColumnText(content);

            // Credit notes get no terms line. For terms "30 days", an invoice reads "TERMS :
            // STRICTLY 30 DAYS FROM INVOICE", then a line break and the footer message.
            if (!_reportItems[CurrentRecord].CreditNote)
            {
                invoiceTerms = new ColumnText(content);

                //strictly cash from invoice
                invoiceTerms.SetSimpleColumn(new Phrase("TERMS : STRICTLY " + productInvoicingTermLine1 + " FROM INVOICE\r\n" + extraSettings.FooterMessage, cr), 40, 100, 570f, 60, 10, Element.ALIGN_LEFT);
                // The box spans x 40–570 with corners passed as (40, 100) and (570, 60); iText
                // uses the lower and higher y, so text sits between y 60 and 100 with 10-point
                // leading. Text that does not fit is not written.
                invoiceTerms.Go();
            }

            invoiceTerms = new ColumnText(content);
            // Centred contact text in the box between y 30 and 50, below the terms and above the
            // registration line.
            invoiceTerms.SetSimpleColumn(new Phrase("Unit 1 Sample Business Park, Example Road, Exampleton, EX1 1EX\nTelephone: 01000 000000 Email: enquiries@wasteservices.example Website: www.wasteservices.example", TableDataFontLarger), 40, 50, 570f, 30, 10, Element.ALIGN_CENTER);
            invoiceTerms.Go();


            invoiceTerms = new ColumnText(content);
            // Centred registration text in the box between y 10 and 30, with Sender.WasteCarrierNo
            // inserted. It is drawn on every invoice page, credit notes included.
            invoiceTerms.SetSimpleColumn(new Phrase("Example Waste Services Ltd Registered Office as above. Registered in England and Wales No. 0000000\nWaste Carriers Registration No. " + Sender.WasteCarrierNo + " VAT No. 000 000 000", TableDataFont), 40, 30, 570f, 10, 10, Element.ALIGN_CENTER);
            invoiceTerms.Go();
        }

        /// <summary>
        /// Adds one seven-cell row to table: date, ticket, product, qty, unit, price and nett, in
        /// the same order and alignments as the headings in AddDataRows.
        /// </summary>
        private void AddProductArrears(string date, string ticket, string vehicle, string product, string id, string qty, string unit, string price, string nett, string address, PdfPTable table)
        {
            // This local 7-point font hides the valueFont field inside this method.
            Font valueFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

            // Alignment is set on DefaultCell before each cell, because AddCell with a Phrase
            // copies the default cell's settings at the time of the call.
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            table.AddCell(new Phrase(date, valueFont));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(ticket, valueFont));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(product, valueFont));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase(qty, valueFont));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(unit, valueFont));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table.AddCell(new Phrase(price, valueFont));
            table.AddCell(new Phrase(nett, valueFont));
            // Leaves the default alignment centred. Callers that add more cells afterwards, such
            // as the EC VAT row, set their own alignment first.
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
        }

        /// <summary>
        /// Creates the header's five-column table and its two content cells with zero borders and
        /// padding. AddHeader calls it once per header so each page starts empty.
        /// </summary>
        private void GenerateMainTable()
        {
            // Relative widths 10:500:50:300:10 make the address box wider than the details on the
            // right.
            dtMain = new PdfPTable(new[] { 10f, 500f, 50f, 300f, 10f });
            dtMain.DefaultCell.Padding = 0;
            dtMain.SetWidths(new[] { 10f, 500f, 50f, 300f, 10f });
            dtMain.WidthPercentage = 100;
            dtMain.DefaultCell.BorderWidth = 0f;

            // cellLeft receives the address box and cellRight the details table before both go
            // into dtMain.
            cellLeft = new PdfPCell();
            cellLeft.BorderWidth = 0f;
            cellLeft.Padding = 0;

            cellRight = new PdfPCell();
            cellRight.BorderWidth = 0f;
            cellRight.Padding = 0;
        }

        /// <summary>
        /// Footer counterpart of GenerateMainTable, called once per AddFooter so each page's footer
        /// starts with empty cells.
        /// </summary>
        private void GenerateMainBottomTable()
        {
            // Equal 500 widths for delivery address and totals, with a 20 gap and 10 spacers at
            // each edge.
            dtMainBottom = new PdfPTable(new[] { 10f, 500f, 20f, 500f, 10f });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new[] { 10f, 500f, 20f, 500f, 10f });
            dtMainBottom.WidthPercentage = 100;
            dtMainBottom.DefaultCell.BorderWidth = 0f;

            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0f;
            cellLeftBottom.Padding = 0;

            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0f;
            cellRightBottom.Padding = 0;
        }


        #endregion

        #region Tickets and Weighing

        /// <summary>
        /// Draws a ticket's details by EventTypeId: 3 as a skip ticket, 4 as a material ticket, and
        /// 5, 8, 9, 10, 11 or 13 as a trade ticket followed by a rule. Other event types draw
        /// nothing but their images. data must not be null.
        /// </summary>
        private void GenerateTickets(List<TransactionOut> data)
        {
            int i = 0;
            // At most three trade tickets share a page before a break. z counts trade tickets only
            // and is not reset by image page breaks.
            var howMany = 3;
            int z = 0;

            // Set once any trade ticket is drawn, so the list ends with a page break.
            bool someTicketsAddedOnPage = false;

            while (i != data.Count)
            {
                // Skip and material tickets each start with a spacer paragraph and never force
                // page breaks here.
                if (data[i].EventTypeId == 3)
                {
                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

                    GenerateSkipTicket(data[i]);
                }
                else if (data[i].EventTypeId == 4)
                {
                    PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    GenerateMaterialTicket(data[i]);
                }
                else if (data[i].EventTypeId == 5 || data[i].EventTypeId == 8 || data[i].EventTypeId == 9 || data[i].EventTypeId == 11 || data[i].EventTypeId == 10 || data[i].EventTypeId == 13)
                {
                    // Any exception inside GenerateTradeTicket is caught there, so the rule and
                    // the count below still run for a ticket that failed part way.
                    GenerateTradeTicket(data[i]);

                    // Zero line width draws the thinnest line the viewer can show, across 100% of
                    // the width, 1 point above the baseline.
                    var separator = new Paragraph(new Chunk(new LineSeparator(0f, 100f, BaseColor.BLACK, Element.ALIGN_LEFT, 1f)));
                    PDFDocument.Add(separator);

                    someTicketsAddedOnPage = true;
                    // Worked example: trade tickets one and two share a page; the third sets z to
                    // 3, forces a page break and resets z to 0.
                    z++;
                    // The third trade ticket on a page forces the break, so a fourth starts on a
                    // new page.
                    if (z >= howMany)
                    {
                        PDFDocument.NewPage();
                        z = 0;
                    }
                }

                PdfPTable imagesTable;

                // A new one-column table for each ticket; each image becomes one row.
                imagesTable = PDFBase.CreateTable(new[] { 100f }, 10, 0, "none");

                // A non-null list always adds the table and a page break, even when it is empty.
                if (data[i].AssociatedImages != null)
                {
                    foreach (var img in data[i].AssociatedImages)
                    {
                        // Each image fills one full-width row of the single-column table.
                        imagesTable.AddCell(Image.GetInstance(img, BaseColor.RED));
                    }

                    PDFDocument.Add(imagesTable);
                    // Images end their page, so the next ticket starts on a new one.
                    PDFDocument.NewPage();
                }
                i++;
            }

            // Not triggered by skip or material tickets alone; their last page is left for the
            // caller's content.
            if (someTicketsAddedOnPage)
                PDFDocument.NewPage();
        }

        /// <summary>
        /// Draws a material ticket as a series of flowed tables: header, addresses, optional cash
        /// sale, waiting time, parking and cancellation, vehicle, products and signatures. An
        /// exception anywhere stops the rest of the ticket; tables already added stay in the
        /// document.
        /// </summary>
        private void GenerateMaterialTicket(TransactionOut ticket)
        {
            // The catch keeps only the message in a local, so the batch continues with the next
            // ticket.
            try
            {
                var normaltext = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                var bigtext = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);

                #region Ticket / Date

                PdfPTable tbl = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                tbl.SetWidths(new[] { 20f, 20f, 20f, 20f });

                // Four bold cells fill one row of the four-column table; empty values print as the
                // bare label.
                tbl.AddCell(new Phrase("Ticket No: " + ((!string.IsNullOrEmpty(ticket.TicketNo)) ? ticket.TicketNo : ""), bigtext));

                tbl.AddCell(new Phrase("Order No: " + ((!string.IsNullOrEmpty(ticket.OrderNo)) ? ticket.OrderNo : ""), bigtext));
                tbl.AddCell(new Phrase("Date: " + ((!string.IsNullOrEmpty(ticket.Date)) ? ticket.Date : ""), bigtext));
                // Cash sale is shown as Yes or No from the boolean; the same flag gates the
                // payment table below.
                tbl.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale == true ? "Yes" : "No"), bigtext));
                PDFDocument.Add(tbl);

                #endregion

                PDFDocument.Add(new Paragraph(" "));

                #region Account / Delivery Address

                // The left column is the account address in six lines; the right is the delivery
                // address in seven, beginning with AddressNo.
                PdfPTable tblAccountAddress = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                tblAccountAddress.SetWidths(new[] { 50f, 50f });
                tblAccountAddress.AddCell(new Phrase("Account Address:", bigtext));
                tblAccountAddress.AddCell(new Phrase("Delivery Address:", bigtext));
                tblAccountAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                                   ticket.AccountName,
                                   ticket.AccountAddressLine1,
                                   ticket.AccountAddressLine2,
                                   ticket.AccountAddressLine3,
                                   ticket.AccountAddressLine4,
                                   ticket.AccountAddressPostcode), normaltext));

                tblAccountAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                     ticket.AddressNo,
                     ticket.AddressName,
                     ticket.AddressLine1,
                     ticket.AddressLine2,
                     ticket.AddressLine3,
                     ticket.AddressLine4,
                     ticket.AddressPostcode), normaltext));
                PDFDocument.Add(tblAccountAddress);

                #endregion

                PDFDocument.Add(new Paragraph(" "));

                #region Cash Sale

                // Six headings and six values make exactly one heading row and one value row.
                if (ticket.CashSale)
                {
                    PdfPTable tblCashSale = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f, 20f, 20f }, 4, 0, "none");
                    tblCashSale.SetWidths(new[] { 20f, 20f, 20f, 20f, 20f, 20f });

                    tblCashSale.AddCell(new Phrase("Payment Type", normaltext));
                    tblCashSale.AddCell(new Phrase("Payment Nett", normaltext));
                    tblCashSale.AddCell(new Phrase("Payment Vatt", normaltext));
                    tblCashSale.AddCell(new Phrase("Payment Gross", normaltext));
                    tblCashSale.AddCell(new Phrase("Handheld Type", normaltext));
                    tblCashSale.AddCell(new Phrase("Handheld Total", normaltext));

                    // Enum.GetName gives the PaymentMethodType member name for the stored payment
                    // type.
                    tblCashSale.AddCell(new Phrase(Enum.GetName(typeof(PaymentMethodType), ticket.PaymentType), normaltext));
                    tblCashSale.AddCell(new Phrase(string.Format("{0:C}",
                           ticket.PaymentNett), normaltext));

                    tblCashSale.AddCell(new Phrase(string.Format("{0:C}",
                           ticket.PaymentVatt), normaltext));

                    tblCashSale.AddCell(new Phrase(string.Format("{0:C}",
                           ticket.PaymentGross), normaltext));

                    tblCashSale.AddCell(new Phrase(ticket.PaymentHandheldType, normaltext));

                    tblCashSale.AddCell(new Phrase(string.Format("{0:C}",
                           ticket.PaymentHandheldTotal), normaltext));

                    PDFDocument.Add(tblCashSale);

                    PDFDocument.Add(new Paragraph(" "));
                }

                #endregion

                #region Waiting Time

                PdfPTable tbl5 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                tbl5.SetWidths(new[] { 20f, 20f, 20f, 20f });
                // Any exception from these conversions, such as text that Convert cannot turn into
                // a bool or decimal, ends the ticket through the outer catch.
                tbl5.AddCell(new Phrase("Waiting Time: " + (Convert.ToBoolean(ticket.WaitingTime) ? "Yes" : "No"), normaltext));
                // An empty charge shows as zero; otherwise the text is parsed with the current
                // culture and printed as currency. For example, "12.5" prints as 12.50 with the
                // culture's currency symbol.
                tbl5.AddCell(new Phrase("Waiting Time Charge: " + string.Format("{0:C}", (string.IsNullOrEmpty(ticket.WaitingTimeCharge)) ? 0 : Convert.ToDecimal(ticket.WaitingTimeCharge)), normaltext));
                tbl5.AddCell(new Phrase("Customer Order No: " + (!string.IsNullOrEmpty(ticket.CustomerOrderNo) ? ticket.CustomerOrderNo : ""), normaltext));
                tbl5.AddCell(new Phrase("Haulier Ref: " + (!string.IsNullOrEmpty(ticket.HaulierCode) ? ticket.HaulierCode : ""), normaltext));
                PDFDocument.Add(tbl5);

                PDFDocument.Add(new Paragraph(" "));

                #endregion

                #region Parking Ticket / Cancelled

                PdfPTable tblCancel = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                tblCancel.SetWidths(new[] { 20f, 20f, 20f, 20f });
                // An empty value prints No. Otherwise Convert.ToBoolean accepts only "True" or
                // "False" in any case, so "Yes" or "1" throws and the ticket stops there.
                tblCancel.AddCell(new Phrase("Parking Ticket: " + ((!string.IsNullOrEmpty(ticket.ParkingTicket)) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No"), normaltext));
                // Parsed and printed like the waiting time charge: zero when empty, currency
                // otherwise.
                tblCancel.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", ((string.IsNullOrEmpty(ticket.ParkingTicketValue)) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue))), normaltext));
                tblCancel.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled == true ? "Yes" : "No"), normaltext));
                tblCancel.AddCell(new Phrase("Cancelled Reason: " + ((!string.IsNullOrEmpty(ticket.CancelledReason)) ? ticket.CancelledReason : ""), normaltext));


                PDFDocument.Add(tblCancel);

                PDFDocument.Add(new Paragraph(" "));

                #endregion

                #region Vehicle & Driver

                // Single-column table, so vehicle, driver and notes each take their own row.
                PdfPTable ticketVehicleName = PDFBase.CreateTable(new[] { 100f }, 4, 0, "none");
                ticketVehicleName.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, normaltext));
                ticketVehicleName.AddCell(new Paragraph("Driver: " + ticket.Driver, normaltext));
                ticketVehicleName.AddCell(new Paragraph("Notes: " + ticket.Notes, normaltext));
                PDFDocument.Add(ticketVehicleName);

                PDFDocument.Add(new Paragraph(" "));

                #endregion

                #region Products

                // Eleven columns with a 0.4-point border and black colour; the headings fill the
                // first row in bold.
                PdfPTable tblProducts = PDFBase.CreateTable(new[] { 10f, 5f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f }, 4, 0.4f, "black");
                tblProducts.SetWidths(new[] { 10f, 5f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f });
                tblProducts.AddCell(new Paragraph("Product", bigtext));
                tblProducts.AddCell(new Paragraph("Unit", bigtext));
                tblProducts.AddCell(new Paragraph("Outlet", bigtext));
                tblProducts.AddCell(new Paragraph("Qty", bigtext));
                tblProducts.AddCell(new Paragraph("Tare W", bigtext));
                tblProducts.AddCell(new Paragraph("Tare DT", bigtext));
                tblProducts.AddCell(new Paragraph("T Tally", bigtext));
                tblProducts.AddCell(new Paragraph("Gross W", bigtext));
                tblProducts.AddCell(new Paragraph("Gross DT", bigtext));
                tblProducts.AddCell(new Paragraph("G Tally", bigtext));
                tblProducts.AddCell(new Paragraph("Net W", bigtext));
                // Each item adds eleven cells, one for each column, so every item starts a new
                // row.
                foreach (TransactionItemOut item in ticket.TransactionItems)
                {
                    tblProducts.AddCell(new Paragraph((!string.IsNullOrEmpty(item.Product) ? item.Product : "") + "\n" + (!string.IsNullOrEmpty(item.EwcCode) ? item.EwcCode : ""), normaltext));
                    tblProducts.AddCell(new Paragraph(!string.IsNullOrEmpty(item.UnitofSale) ? item.UnitofSale : "", normaltext));
                    tblProducts.AddCell(new Paragraph((!string.IsNullOrEmpty(item.Outlet) ? item.Outlet : ""), normaltext));
                    tblProducts.AddCell(new Paragraph(item.Quantity.HasValue ? item.Quantity.ToString() : "", normaltext));
                    tblProducts.AddCell(new Paragraph(item.TareWeight.HasValue ? item.TareWeight.ToString() : "", normaltext));
                    // Only the date part is printed; times are dropped. Gross dates are printed
                    // the same way.
                    tblProducts.AddCell(new Paragraph(item.TareDateTime.HasValue ? item.TareDateTime.Value.ToShortDateString() : "", normaltext));
                    tblProducts.AddCell(new Paragraph(item.TareTally != null ? item.TareTally.ToString() : "", normaltext));
                    tblProducts.AddCell(new Paragraph(item.GrossWeight.HasValue ? item.GrossWeight.ToString() : "", normaltext));
                    tblProducts.AddCell(new Paragraph(item.GrossDateTime.HasValue ? item.GrossDateTime.Value.ToShortDateString() : "", normaltext));
                    tblProducts.AddCell(new Paragraph(item.GrossTally != null ? item.GrossTally.ToString() : "", normaltext));
                    tblProducts.AddCell(new Paragraph(item.NetWeight.HasValue ? item.NetWeight.ToString() : "", normaltext));
                }
                PDFDocument.Add(tblProducts);


                #endregion

                PDFDocument.Add(new Paragraph(" "));

                #region Signitures

                // Two columns: each label row is followed by a row holding the matching signature
                // images.
                PdfPTable tbl7 = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                tbl7.SetWidths(new[] { 50f, 50f });
                tbl7.AddCell(new Phrase("From Customer: " + ticket.FromOtherSignatureSignedBy, normaltext));
                tbl7.AddCell(new Phrase("From Driver: " + ticket.FromEmployeeSignitureSignedBy, normaltext));

                // A missing signature gets an empty cell, so the cell count stays even and each
                // image stays under its label.
                if (ticket.FromOtherSignature != null)
                {
                    tbl7.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.RED));
                }
                else
                {
                    tbl7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.FromEmployeeSigniture != null)
                {
                    tbl7.AddCell(Image.GetInstance(ticket.FromEmployeeSigniture, BaseColor.RED));
                }
                else
                {
                    tbl7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                // Same label row and image row pattern for the receiving signatures.
                tbl7.AddCell(new Phrase("To Customer: " + ticket.ToOtherSignatureSignedBy, normaltext));
                tbl7.AddCell(new Phrase("To Driver: " + ticket.ToEmployeeSignitureSignedBy, normaltext));

                if (ticket.ToOtherSignature != null)
                {
                    tbl7.AddCell(Image.GetInstance(ticket.ToOtherSignature, BaseColor.RED));
                }
                else
                {
                    tbl7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.ToEmployeeSigniture != null)
                {
                    tbl7.AddCell(Image.GetInstance(ticket.ToEmployeeSigniture, BaseColor.RED));
                }
                else
                {
                    tbl7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(tbl7);
                PDFDocument.Add(new Paragraph(" "));

                #endregion
            }
            catch (Exception e)
            {
                // The message is stored and not used further, so a failing ticket leaves no trace
                // in the PDF beyond what was already added.
                var msg = e.Message;
            }

        }

        /// <summary>
        /// Draws a skip ticket: header with logo, sale details, times, waste type, parking and
        /// cancellation, optional skip numbers, codes, declaration, addresses, vehicle, signatures
        /// and a company line. An exception stops the rest of the ticket and is discarded.
        /// </summary>
        private void GenerateSkipTicket(TransactionOut ticket)
        {
            try
            {

                // The logo is loaded from Sender.ImgTicketUrl for every skip ticket, not once per
                // batch.
                var ticketLogo = TransalateImageUrlToImage(Sender.ImgTicketUrl);

                var tbl = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                tbl.SetWidths(new[] { 20f, 20f, 20f, 20f });
                tbl.AddCell(new Phrase("Type: " + ticket.Type, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                tbl.AddCell(new Phrase("Order No: " + ticket.OrderNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                tbl.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                // The logo fills the fourth cell of the header row.
                tbl.AddCell(ticketLogo);

                PDFDocument.Add(tbl);

                PDFDocument.Add(new Paragraph(" "));

                var normaltext = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

                PdfPTable saleDetailsTable = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                saleDetailsTable.SetWidths(new[] { 20f, 20f, 20f, 20f });
                saleDetailsTable.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale == true ? "Yes" : "No"), normaltext));
                saleDetailsTable.AddCell(new Phrase("Date: " + ((!string.IsNullOrEmpty(ticket.Date)) ? ticket.Date : ""), normaltext));
                // Takes the product from the first transaction item. With no items, FirstOrDefault
                // returns null, the property access throws, and the outer catch ends the ticket
                // after the tables already added.
                saleDetailsTable.AddCell(new Phrase("Product: " + ((!string.IsNullOrEmpty(ticket.TransactionItems.FirstOrDefault().Product)) ? ticket.TransactionItems.FirstOrDefault().Product : ""), normaltext));
                saleDetailsTable.AddCell(new Phrase("Customer Order No: " + ((!string.IsNullOrEmpty(ticket.CustomerOrderNo)) ? ticket.CustomerOrderNo : ""), normaltext));
                PDFDocument.Add(saleDetailsTable);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable ticketTime = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                ticketTime.SetWidths(new[] { 20f, 20f, 20f, 20f });
                ticketTime.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, normaltext));
                ticketTime.AddCell(new Phrase("Time Start: " + ticket.TimeStart, normaltext));
                ticketTime.AddCell(new Phrase("Time Stop: " + ticket.TimeStop, normaltext));
                ticketTime.AddCell(new Phrase("Time Complete: " + ticket.TimeComplete, normaltext));
                PDFDocument.Add(ticketTime);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable ticketWasteType = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                ticketWasteType.SetWidths(new[] { 20f, 20f, 20f, 20f });
                ticketWasteType.AddCell(new Phrase(" ", normaltext));
                ticketWasteType.AddCell(new Phrase(" ", normaltext));
                ticketWasteType.AddCell(new Phrase("Waste Type Code/Confirmed:", normaltext));
                ticketWasteType.AddCell(new Phrase(ticket.WasteTypeConfCode + "/" + ticket.WasteTypeConfDesc, normaltext));
                PDFDocument.Add(ticketWasteType);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tbl4 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                tbl4.SetWidths(new[] { 20f, 20f, 20f, 20f });
                tbl4.AddCell(new Phrase("Parking Ticket: " + ((!string.IsNullOrEmpty(ticket.ParkingTicket)) ? (Convert.ToBoolean(ticket.ParkingTicket) ? "Yes" : "No") : "No"), normaltext));
                // Parsed like the other parking fields, but printed with the decimal's default
                // text rather than currency format.
                tbl4.AddCell(new Phrase("Parking Ticket Value: " + ((string.IsNullOrEmpty(ticket.ParkingTicketValue)) ? 0 : Convert.ToDecimal(ticket.ParkingTicketValue)), normaltext));
                tbl4.AddCell(new Phrase("Cancelled: " + (ticket.Cancelled == true ? "Yes" : "No"), normaltext));
                tbl4.AddCell(new Phrase("Cancelled Reason: " + ticket.CancelledReason, normaltext));
                PDFDocument.Add(tbl4);

                PDFDocument.Add(new Paragraph(" "));

                string skipCol = ticket.SkipCollectedNo;
                string skipDel = ticket.SkipDeliveredNo;
                // Shown when either number is present; the empty side prints the bare label.
                if (!string.IsNullOrEmpty(skipCol) || !string.IsNullOrEmpty(skipDel))
                {
                    PdfPTable tbl4ss = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    tbl4ss.SetWidths(new[] { 20f, 20f, 20f, 20f });
                    tbl4ss.AddCell(new Phrase("Skip Col No: " + skipCol, normaltext));
                    tbl4ss.AddCell(new Phrase("Skip Del No: " + skipDel, normaltext));
                    tbl4ss.AddCell(new Phrase("", normaltext));
                    tbl4ss.AddCell(new Phrase("", normaltext));
                    PDFDocument.Add(tbl4ss);
                    PDFDocument.Add(new Paragraph(" "));
                }

                // SIC and EWC codes take two cells; a filler spanning two columns completes the
                // row.
                PdfPTable codesTable = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                codesTable.SetWidths(new[] { 20f, 20f, 20f, 20f });
                codesTable.AddCell(new Phrase("SIC Code: " + ticket.SicCode, normaltext));
                codesTable.AddCell(new Phrase("EWC Code: " + ticket.EwcCode, normaltext));
                // Without the 2-column span, the single filler would leave the four-column row one
                // cell short.
                codesTable.DefaultCell.Colspan = 2;
                codesTable.AddCell(new Phrase(" ", normaltext));
                PDFDocument.Add(codesTable);

                PDFDocument.Add(new Paragraph(" "));

                // Fixed waste hierarchy declaration text in a full-width row.
                PdfPTable wasteHierarchyDeclaration = PDFBase.CreateTable(new[] { 100f }, 4, 0, "none");
                wasteHierarchyDeclaration.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", normaltext));
                PDFDocument.Add(wasteHierarchyDeclaration);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tblAccountAddress = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                tblAccountAddress.SetWidths(new[] { 50f, 50f });
                tblAccountAddress.AddCell(new Phrase("Account Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                tblAccountAddress.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                tblAccountAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                                   ticket.AccountName,
                                   ticket.AccountAddressLine1,
                                   ticket.AccountAddressLine2,
                                   ticket.AccountAddressLine3,
                                   ticket.AccountAddressLine4,
                                   ticket.AccountAddressPostcode), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                tblAccountAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                     ticket.AddressNo,
                     ticket.AddressName,
                     ticket.AddressLine1,
                     ticket.AddressLine2,
                     ticket.AddressLine3,
                     ticket.AddressLine4,
                     ticket.AddressPostcode), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                PDFDocument.Add(tblAccountAddress);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable ticketVehicleName = PDFBase.CreateTable(new[] { 100f }, 4, 0, "none");
                ticketVehicleName.AddCell(new Paragraph("Vehicle: " + ticket.Vehicle, normaltext));
                ticketVehicleName.AddCell(new Paragraph("Driver: " + ticket.Driver, normaltext));

                PDFDocument.Add(ticketVehicleName);

                PDFDocument.Add(new Paragraph(" "));

                // Customer and driver labels, then their signature images; the driver image comes
                // from DriverSignature, not from the driver signature field named in the label's
                // source.
                PdfPTable tbl7 = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                tbl7.SetWidths(new[] { 50f, 50f });
                tbl7.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                tbl7.AddCell(new Phrase("Driver: " + ticket.FromEmployeeSignitureSignedBy, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                if (ticket.FromOtherSignature != null)
                {
                    tbl7.AddCell(Image.GetInstance(ticket.FromOtherSignature, BaseColor.RED));
                }
                else
                {
                    tbl7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                // An empty cell in place of a missing image keeps the second row complete.
                if (ticket.DriverSignature != null)
                {
                    tbl7.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                }
                else
                {
                    tbl7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(tbl7);
                PDFDocument.Add(new Paragraph(" "));

                // A two-column table whose single cell spans both columns.
                var companyLineTable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                companyLineTable.SetWidths(new[] { 50f, 50f });
                // Five leading carriage returns push the text down inside its cell. It is built
                // from Sender's name, licence, VAT, permit and waste carrier numbers.
                var abnText =
                        "\r\r\r\r\r"
                        + Sender.Name + ". Company Registration: " + Sender.LicenceNo + "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r" +
                        "Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " +
                        Sender.WasteCarrierNo + " Issued by the Environmental Agency";

                // Spans both columns, with no border and centred text.
                var cell118 = new PdfPCell(new Phrase(abnText, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                cell118.Colspan = 2;
                cell118.Border = Rectangle.NO_BORDER;
                cell118.HorizontalAlignment = Element.ALIGN_CENTER;

                companyLineTable.AddCell(cell118);

                PDFDocument.Add(companyLineTable);

            }
            catch (Exception e)
            {
                // Discards the message, matching the other ticket methods.
                var msg = e.Message;
            }

        }

        /// <summary>
        /// Draws a trade ticket: header, addresses, waste details, vehicle, optional net weight,
        /// notes, signatures and photos. Like the other ticket methods, an exception stops the rest
        /// of the ticket and is discarded.
        /// </summary>
        private void GenerateTradeTicket(TransactionOut ticket)
        {
            try
            {

                var normaltext = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                var bigtext = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);
                PdfPTable tbl = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                tbl.SetWidths(new[] { 20f, 20f, 20f, 20f });
                tbl.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, bigtext));
                tbl.AddCell(new Phrase("Date: " + ticket.Date, bigtext));
                // Reads the first transaction item; with none, this throws and the ticket stops
                // here.
                tbl.AddCell(new Phrase("Product: " + ticket.TransactionItems.FirstOrDefault().ProductDescription, bigtext));
                tbl.AddCell(new Phrase("", bigtext));
                PDFDocument.Add(tbl);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tblAccountAddress = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                tblAccountAddress.SetWidths(new[] { 50f, 50f });
                tblAccountAddress.AddCell(new Phrase("Account Address:", bigtext));
                tblAccountAddress.AddCell(new Phrase("Delivery Address:", bigtext));
                tblAccountAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                                   ticket.AccountName,
                                   ticket.AccountAddressLine1,
                                   ticket.AccountAddressLine2,
                                   ticket.AccountAddressLine3,
                                   ticket.AccountAddressLine4,
                                   ticket.AccountAddressPostcode), normaltext));

                tblAccountAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                     ticket.AddressNo,
                     ticket.AddressName,
                     ticket.AddressLine1,
                     ticket.AddressLine2,
                     ticket.AddressLine3,
                     ticket.AddressLine4,
                     ticket.AddressPostcode), normaltext));

                PDFDocument.Add(tblAccountAddress);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tbls2 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                tbls2.SetWidths(new[] { 20f, 20f, 20f, 20f });
                tbls2.AddCell(new Phrase("Waste Type: " + ticket.WasteType, normaltext));
                // EWC, unit and customer order number also come from the first item only.
                tbls2.AddCell(new Phrase("EWC: " + ticket.TransactionItems.FirstOrDefault().EwcCode, normaltext));
                tbls2.AddCell(new Phrase("Unit: " + ticket.TransactionItems.FirstOrDefault().UnitofSale, normaltext));
                tbls2.AddCell(new Phrase("Customer Order No: " + ticket.TransactionItems.FirstOrDefault().CustomerOrderNo, normaltext));
                PDFDocument.Add(tbls2);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable vehicleDriver = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                vehicleDriver.SetWidths(new[] { 20f, 20f, 20f, 20f });
                vehicleDriver.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, normaltext));
                vehicleDriver.AddCell(new Phrase("Driver: " + ticket.Driver, normaltext));
                vehicleDriver.AddCell(new Phrase("Round: " + ticket.Round, normaltext));
                vehicleDriver.AddCell(new Phrase("Seal No: " + ticket.SealNo, normaltext));
                PDFDocument.Add(vehicleDriver);
                PDFDocument.Add(new Paragraph(" "));

                // Uses the first item whose TicketId matches the ticket's own TicketId, which may
                // not be the first item overall.
                var net = ticket.TransactionItems.Where(c => c.TicketId == ticket.TicketId);
                if (net.FirstOrDefault() != null)
                {
                    var n = net.FirstOrDefault();
                    // Shown only when the weight is non-null and non-zero. Decimal equality
                    // ignores scale, so 0.000 and 0 are both hidden, while 1.250 prints as "Net
                    // Weight: 1.250". The filler spans the other three columns.
                    if (n.NetWeight != null && n.NetWeight != 0.000M)
                    {
                        PdfPTable tblNet = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                        tblNet.SetWidths(new[] { 20f, 20f, 20f, 20f });
                        tblNet.AddCell(new Phrase("Net Weight: " + n.NetWeight, normaltext));
                        tblNet.DefaultCell.Colspan = 3;
                        tblNet.AddCell(new Phrase("", normaltext));
                        PDFDocument.Add(tblNet);
                        PDFDocument.Add(new Paragraph(" "));
                    }
                }
                // Notes get a full-width row only when non-empty.
                if (!string.IsNullOrEmpty(ticket.Notes))
                {
                    PdfPTable tblNot = PDFBase.CreateTable(new[] { 100f }, 4, 0, "none");
                    tblNot.AddCell(new Paragraph("Notes: " + ticket.Notes, normaltext));
                    PDFDocument.Add(tblNot);
                    PDFDocument.Add(new Paragraph(" "));
                }

                // The block appears when at least one signature exists; the missing side gets an
                // empty cell.
                if (ticket.OperatorSignature != null || ticket.DriverSignature != null)
                {
                    PdfPTable tbl7 = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                    tbl7.SetWidths(new[] { 50f, 50f });
                    tbl7.AddCell(new Phrase("Signature 1: ", normaltext));
                    tbl7.AddCell(new Phrase("Signature 2: ", normaltext));

                    if (ticket.OperatorSignature != null)
                    {
                        tbl7.AddCell(Image.GetInstance(ticket.OperatorSignature, BaseColor.RED));
                    }
                    else
                    {
                        tbl7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (ticket.DriverSignature != null)
                    {
                        tbl7.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        tbl7.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(tbl7);
                    PDFDocument.Add(new Paragraph(" "));
                }

                // Same layout for photos, with an empty cell standing in for a missing one.
                if (ticket.Photo1 != null || ticket.Photo2 != null)
                {
                    PdfPTable tbl13 = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                    tbl13.SetWidths(new[] { 50f, 50f });
                    tbl13.AddCell(new Phrase("Photo 1: ", normaltext));
                    tbl13.AddCell(new Phrase("Photo 2: ", normaltext));

                    if (ticket.Photo1 != null)
                    {
                        // Photos use Image.GetInstance without the colour argument that the
                        // signature images pass.
                        tbl13.AddCell(Image.GetInstance(ticket.Photo1));
                    }
                    else
                    {
                        tbl13.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (ticket.Photo2 != null)
                    {
                        tbl13.AddCell(Image.GetInstance(ticket.Photo2));
                    }
                    else
                    {
                        tbl13.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    PDFDocument.Add(tbl13);
                }

            }
            catch (Exception e)
            {
                // Discards the message. GenerateTickets still adds the rule and counts the ticket
                // afterwards.
                var msg = e.Message;
            }

        }

        #endregion
    }
}
