/*
 * Builds a purchase order PDF for one haulier order on A4 pages in memory. It draws each element
 * at fixed page coordinates through the writer's direct content rather than through the document
 * flow. GeneratePDF stores the order, company and title in fields, opens the document and calls
 * GenerateReportData, which splits the items into page-sized groups. For each group it draws the
 * header, the item table and the footer, so every page repeats the addresses and the order totals.
 * The constructor must run first because it binds the writer to the document and stream, and the
 * fields must be set before Open because the drawing methods read them.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using FenbeNia;
using static FenbeNia.Finance.PurchaseOrderHelper;


namespace Zalronia.Reporting.Finance.PurchaseOrder
{
    /// <summary>
    /// Inherits the document, stream, title, close flag and shared table fonts from PDFBase and
    /// fills them per instance; GeneratePDF opens and closes the single document, so one instance
    /// produces one PDF.
    /// </summary>
    public class PDFHaulierPurchaseOrder : PDFBase
    {
        /// <summary>
        /// Each instance has its own writer. AddHeader, AddItems and AddFooter draw through
        /// the writer bound to this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;

        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Font sizes are offsets from the inherited TableContentFontSize, so changing that base
        /// size shifts all of these together; with a base of 8 they would be 9, 10 and 13 points.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize + 1, BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize + 1, Font.BOLD, BaseColor.BLACK);

        private Font TableDataFontLarger = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize + 2, BaseColor.BLACK);
        private Font TableDataFontLargerBold = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize + 2, Font.BOLD, BaseColor.BLACK);

        private Font HeaderFontLargerBold = FontFactory.GetFont(FontFactory.HELVETICA, TableContentFontSize + 5, Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// Set by GeneratePDF before any drawing; AddHeader, AddItems and AddFooter all read the
        /// order through this field, so none of them may run before it is assigned.
        /// </summary>
        private PurchaseOrderDetails POData;
        private CompanyInformation CompanyInfo;

        private string UserRaised = "";
        /// <summary>
        /// Starts at page 1 and goes up by one each time GenerateReportData opens a further page
        /// for items.
        /// </summary>
        private int pageNo = 1;

        /// <summary>
        ///  Default constructor        
        /// </summary>
        public PDFHaulierPurchaseOrder(int paddingLeft, int paddingTop,
            int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes its margins as left, right, top, bottom, so the constructor's left,
            // top, right, bottom arguments are reordered here.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance binds the writer to the document and the stream, which has to happen
            // before Open; all direct-content drawing later goes through this writer.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);            
            pdfWrite.PageEvent = new itsEvents();
            // When closeWriterOpen is true the writer closes the MemoryStream as the document
            // closes, and the returned stream is closed, though ToArray still works on it; when
            // false the stream stays open and GeneratePDF rewinds it.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;

        }

        /// <summary>
        /// Generates the purchase order pdf
        /// </summary>
        /// <param name="reportTitle">Title of the report</param>
        /// <param name="data">Purchase order to print</param>
        public MemoryStream GeneratePDF(string reportTitle, PurchaseOrderDetails data, CompanyInformation companyInfo, string username)
        {
            // These fields are assigned before Open because the header, items and footer read them
            // while drawing.
            ReportTitle = reportTitle;
            POData = data;
            CompanyInfo = companyInfo;
            UserRaised = username;
            ReportClientImage.Url = companyInfo.ImgTicketUrl;

            PDFDocument.Open();
            GenerateReportData();
            PDFDocument.Close();

            // Only an open stream is rewound, because setting Position on a closed MemoryStream
            // throws.
            if (!this.CloseStream)
                this.DocumentMemoryStream.Position = 0;

            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Generates the report data, spreading the
        /// order items over as many pages as needed
        /// </summary>
        private void GenerateReportData()
        {
            // The first page's header is drawn before any items are measured; later headers are
            // drawn only when another page follows.
            AddHeader();

            // Each item costs one row, plus one more per full 60 characters when its product text
            // is longer than 60, and a page takes items until the running total reaches 17.
            // Example: a 130-character product costs 1 + 130/60 = 3 rows, so after 15 short items
            // it brings the page to 18 and still lands on this page, because the limit is checked
            // before each item is added.
            int maxProductSize = 60;
            int maxItemsPerPage = 17;

            List<PurchaseOrderItemDetails> items = POData.Items;

            int rowIndex = 0;
            int start_index = 0;

            // With no items, only the header is drawn, with no item table or footer, before the
            // final NewPage.
            if (items.Count > 0)
            {
                string lastItem = items[0].Product;
                // Each pass of the outer loop makes one page; start_index and rowIndex mark the
                // slice from start_index up to, but not including, rowIndex that is handed to
                // AddItems.
                while (rowIndex < items.Count)
                {
                    int rows = 0;
                    // Every pass takes at least one item, since rows starts at 0, so the outer
                    // loop always advances even when a single product is very long.
                    while (maxItemsPerPage > rows)
                    {
                        rows += 1;

                        string product = items[rowIndex].Product;
                        if (product.Length > maxProductSize)
                            rows += product.Length / maxProductSize;

                        if (lastItem != items[rowIndex].Product)
                        {
                            lastItem = items[rowIndex].Product;
                        }

                        rowIndex++;
                        // Ends the page early when the list runs out, so the last page may hold
                        // fewer than 17 rows.
                        if (rowIndex == items.Count)
                        {
                            break;
                        }
                    }
                    AddItems(start_index, rowIndex);
                    start_index = rowIndex;

                    // The footer, with the delivery address and the full order totals, is drawn on
                    // every page, not only the last.
                    this.AddFooter();
                    // A new page and header are started only while items remain, so no extra
                    // header follows the last page of items.
                    if (rowIndex < items.Count)
                    {
                        this.PDFDocument.NewPage();
                        pageNo++;
                        AddHeader();
                    }
                }
            }
            this.PDFDocument.NewPage();
        }

        private void AddHeader()
        {
            // Draws straight onto the current page's direct content at absolute coordinates, with
            // the origin at the bottom-left of the A4 page.
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct;

            List<string> addressList = new List<string>();
            // Empty or null parts of the sender's address are left out, so the joined text has no
            // gaps for them; the name, when present, comes first.
            if (!string.IsNullOrEmpty(CompanyInfo.Name))
                addressList.Add(CompanyInfo.Name);

            if (!string.IsNullOrEmpty(CompanyInfo.Address1))
                addressList.Add(CompanyInfo.Address1);

            if (!string.IsNullOrEmpty(CompanyInfo.Address2))
                addressList.Add(CompanyInfo.Address2);

            if (!string.IsNullOrEmpty(CompanyInfo.Address3))
                addressList.Add(CompanyInfo.Address3);

            if (!string.IsNullOrEmpty(CompanyInfo.Address4))
                addressList.Add(CompanyInfo.Address4);

            if (!string.IsNullOrEmpty(CompanyInfo.Town))
                addressList.Add(CompanyInfo.Town);

            if (!string.IsNullOrEmpty(CompanyInfo.County))
                addressList.Add(CompanyInfo.County);

            if (!string.IsNullOrEmpty(CompanyInfo.Postcode))
                addressList.Add(CompanyInfo.Postcode);

            string fromAddress = string.Join("\r", addressList.ToArray());
            Phrase phraseCompanyAddress = new Phrase(fromAddress, TableDataFontLargerBold);
            ct = new ColumnText(cb);
            // The sender block sits in the box x 40–310, y 700–810 with 12-point leading; any text
            // that does not fit the box is not drawn.
            ct.SetSimpleColumn(phraseCompanyAddress, 40, 700, 310, 810, 12, Element.ALIGN_LEFT);
            ct.Go();

            //Report title
            ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase(ReportTitle, HeaderFontLargerBold), 380, 770, 550, 790, 12, Element.ALIGN_LEFT);
            ct.Go();

            // Here the recipient's contact name comes before the company name, unlike the sender
            // block, and the whole block is upper-cased before drawing.
            List<string> toAddressList = new List<string>();
            if (!string.IsNullOrEmpty(POData.CompanyTo.ContactName))
                toAddressList.Add(POData.CompanyTo.ContactName);

            if (!string.IsNullOrEmpty(POData.CompanyTo.Name))
                toAddressList.Add(POData.CompanyTo.Name);

            if (!string.IsNullOrEmpty(POData.CompanyTo.Address1))
                toAddressList.Add(POData.CompanyTo.Address1);

            if (!string.IsNullOrEmpty(POData.CompanyTo.Address2))
                toAddressList.Add(POData.CompanyTo.Address2);

            if (!string.IsNullOrEmpty(POData.CompanyTo.Address3))
                toAddressList.Add(POData.CompanyTo.Address3);

            if (!string.IsNullOrEmpty(POData.CompanyTo.Address4))
                toAddressList.Add(POData.CompanyTo.Address4);

            if (!string.IsNullOrEmpty(POData.CompanyTo.Town))
                toAddressList.Add(POData.CompanyTo.Town);

            if (!string.IsNullOrEmpty(POData.CompanyTo.County))
                toAddressList.Add(POData.CompanyTo.County);

            if (!string.IsNullOrEmpty(POData.CompanyTo.Postcode))
                toAddressList.Add(POData.CompanyTo.Postcode);

            string toiAddress = string.Join("\r", toAddressList.ToArray());
            Phrase toAddress = new Phrase(toiAddress.ToUpper(), TableDataFontLarger);
            ct = new ColumnText(cb);
            ct.SetSimpleColumn(toAddress, 40, 560, 310, 720, 12, Element.ALIGN_LEFT);
            ct.Go();


            // Two-column label/value table for the number, dates and reference; SetTotalWidth
            // gives it the absolute 170-point width that WriteSelectedRows needs.
            PdfPTable t = CreateTable(new float[2], 5, 0, "none");
            t.SetTotalWidth(new float[] { 70, 100 });
            t.AddCell(new Phrase("Number", TableHeaderFont));
            t.AddCell(new Phrase(POData.PONumber, TableHeaderFont));

            t.AddCell(new Phrase("Date", TableHeaderFont));
            // The printed Date is the moment of generation in the current culture's short date
            // format, whereas Due Date comes from the order's Date field.
            t.AddCell(new Phrase(DateTime.Now.ToShortDateString(), TableHeaderFont));

            t.AddCell(new Phrase("Internal Ref", TableHeaderFont));
            t.AddCell(new Phrase(POData.PORef, TableHeaderFont));

            t.AddCell(new Phrase("Due Date", TableHeaderFont));
            t.AddCell(new Phrase(POData.Date, TableHeaderFont));


            // Writes rows 0 to 3, the four label/value pairs (the end row is exclusive), with the
            // table's top-left corner at x 430, y 720.
            t.WriteSelectedRows(0, 4, 430, 720, cb);
        }

        /// <summary>
        /// Draws the item table for the items from the inclusive from index up to the exclusive to
        /// index, as sliced by GenerateReportData; each page's table starts with its own header
        /// row.
        /// </summary>
        private void AddItems(int from, int to)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable t = CreateTable(new float[7], 3, 0, "none");
            // The seven columns total 520 points, and the 240-point Description column holds the
            // Product text whose length GenerateReportData measures.
            t.SetTotalWidth(new float[] { 30, 50, 50, 240, 50, 50, 50 });
            // DefaultCell alignment applies to cells added after it is set, so it is switched
            // before each cell that needs a different alignment.
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            t.AddCell(new Phrase("No", TableHeaderFont));

            t.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            t.AddCell(new Phrase("Quantity", TableHeaderFont));
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            t.AddCell(new Phrase("Units", TableHeaderFont));
            t.AddCell(new Phrase("Description", TableHeaderFont));
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            t.AddCell(new Phrase("Price", TableHeaderFont));
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            t.AddCell(new Phrase("VAT Code", TableHeaderFont));
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            t.AddCell(new Phrase("Total", TableHeaderFont));


            // Numbering restarts at 1 on every page, because rowCount is local to this call.
            int rowCount = 1;
            for (int rowIndex = from; rowIndex < to; rowIndex++)
            {
                PurchaseOrderItemDetails rowData = POData.Items[rowIndex];
                t.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                t.AddCell(new Phrase(rowCount.ToString(), TableRowFont));
                t.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                t.AddCell(new Phrase(rowData.Qty, TableRowFont));
                t.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                t.AddCell(new Phrase(rowData.UnitLong, TableRowFont));
                t.AddCell(new Phrase(rowData.Product, TableRowFont));
                t.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                t.AddCell(new Phrase(rowData.Price, TableRowFont));
                t.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                t.AddCell(new Phrase(rowData.VATCode, TableRowFont));
                t.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // Nett is formatted with two decimals; the other values are printed as the strings
                // they already are.
                t.AddCell(new Phrase(rowData.Nett.ToString("F2"), TableRowFont));

                rowCount++;
            }

            // The table is written with its top-left at x 30, y 600 and grows downward, and the
            // footer's delivery address starts below y 160, so the page's rows have to fit between
            // them.
            t.WriteSelectedRows(0, (to - from) + rowCount, 30, 600, cb);

        }

        /// <summary>
        /// Draws the bottom section of the current page, all at fixed positions below y 160: the
        /// delivery address, the totals and the invoice terms.
        /// </summary>
        private void AddFooter()
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);
            ct.SetSimpleColumn(new Phrase("Delivery Address", TableHeaderFont), 40, 150, 310, 160, 10, Element.ALIGN_LEFT);
            ct.Go();

            List<string> toAddressList = new List<string>();

            // The delivery address comes from EndCompany, skips empty parts as the header does,
            // and is upper-cased.
            if (!string.IsNullOrEmpty(POData.EndCompany.Name))
                toAddressList.Add(POData.EndCompany.Name);

            if (!string.IsNullOrEmpty(POData.EndCompany.Address1))
                toAddressList.Add(POData.EndCompany.Address1);

            if (!string.IsNullOrEmpty(POData.EndCompany.Address2))
                toAddressList.Add(POData.EndCompany.Address2);

            if (!string.IsNullOrEmpty(POData.EndCompany.Address3))
                toAddressList.Add(POData.EndCompany.Address3);

            if (!string.IsNullOrEmpty(POData.EndCompany.Address4))
                toAddressList.Add(POData.EndCompany.Address4);

            if (!string.IsNullOrEmpty(POData.EndCompany.Town))
                toAddressList.Add(POData.EndCompany.Town);

            if (!string.IsNullOrEmpty(POData.EndCompany.County))
                toAddressList.Add(POData.EndCompany.County);

            if (!string.IsNullOrEmpty(POData.EndCompany.Postcode))
                toAddressList.Add(POData.EndCompany.Postcode);

            string toiAddress = string.Join("\r", toAddressList.ToArray());
            Phrase toAddress = new Phrase(toiAddress.ToUpper(), TableDataFontLarger);
            ct = new ColumnText(cb);
            ct.SetSimpleColumn(toAddress, 40, 50, 310, 150, 12, Element.ALIGN_LEFT);
            ct.Go();

            PdfPTable t = CreateTable(new float[2], 5, 0, "none");
            t.SetTotalWidth(new float[] { 40, 80 });
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            t.AddCell(new Phrase("Nett", TableContentFont));
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            // Each total is shown as currency in the current culture with two decimals; a missing
            // value leaves its cell blank rather than showing zero.
            t.AddCell(new Phrase(POData.TotalNett.HasValue ? string.Format("{0:C2}", POData.TotalNett.Value) : "", TableContentFont));
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            t.AddCell(new Phrase("VAT", TableContentFont));
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            t.AddCell(new Phrase(POData.TotalVAT.HasValue ? string.Format("{0:C2}", POData.TotalVAT.Value) : "", TableContentFont));
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            t.AddCell(new Phrase("Total", TableContentFont));
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            t.AddCell(new Phrase(POData.TotalGross.HasValue ? string.Format("{0:C2}", POData.TotalGross.Value) : "", TableContentFont));
            // Writes the three total rows with the table's top-left at x 450, y 110, to the right
            // of the delivery address.
            t.WriteSelectedRows(0, 3, 450, 110, cb);

            ct = new ColumnText(cb);
            // Fixed invoice terms go in the box x 40–400, y 30–60 at the foot of each page.
            ct.SetSimpleColumn(new Phrase("The above purchase order number must be quoted on all invoices submitted.\r\n" +
                                          "Failure to comply will result in the invoice being returned to the vendor.\r\n" +
                                          "Invoices that exceed the purchase order value will not be processed unless otherwise agreed in writing.", TableHeaderFont), 40, 30, 400, 60, 10, Element.ALIGN_LEFT);
            ct.Go();
        }

        /// <summary>
        /// PDF events to be called
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// OnStart
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }
            /// <summary>
            /// OnEnd
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }
        }
    }
}
