/*
 * Builds A4 invoice PDFs in memory with iTextSharp, one block per invoice: a sender header with
 * logo and document type, the account address beside the reference numbers, a line-item table,
 * then the delivery address and totals. GeneratePDF stores its inputs in an instance field and two
 * thread-static fields, opens the Document, lets GenerateReportData add the tables, then closes
 * the Document and returns the stream. The delivery address and totals appear in one of two
 * places, chosen by PageFooter.Used. When it is false, they are printed inline after each
 * invoice's items. When it is true, the itsEvents page handler draws them from PageFooter values
 * at the foot of every page, inside the 150-point bottom margin.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Zalronia.Reporting.WebPortal
{
    /// <summary>
    /// The Document, its writer and the MemoryStream are all created in the constructor, and
    /// GeneratePDF opens and closes that same Document.
    /// </summary>
    public class PDFInvoice0 : PDFBase
    {

        public PDFInvoice0(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            // The bottom margin is fixed at 150 points, so body content stops 150 points above the
            // page edge and leaves room for the footer that OnEndPage draws with its top at y 130.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, 150);
   
            DocumentMemoryStream = new MemoryStream();
            // Binding the writer to the Document before Open sends every page the Document
            // produces into DocumentMemoryStream.
            var PDFWriter = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
           
            // Attaching itsEvents here means its OnEndPage runs for each finished page, including
            // the last page, which is finished by Close.
            PDFWriter.PageEvent = new itsEvents();
        }

        /// <summary>
        /// GenerateMainTable replaces dtMain and cellLeft for each invoice, and GenerateReportData
        /// reassigns cellRight for each invoice to hold the logo.
        /// </summary>
        private PdfPTable dtMain;
        private PdfPCell cellLeft;
        private PdfPCell cellRight;

        /// <summary>
        /// Assigned only by GenerateTicketDetailsTable.
        /// </summary>
        private PdfPTable dtDetails;
        private PdfPCell cellCenter;

        /// <summary>
        /// Assigned by GenerateMainBottomTable; GenerateReportData builds its own local table with
        /// the same name instead of this field.
        /// </summary>
        private PdfPTable dtMainBottom;
        private PdfPCell cellLeftBottom;
        private PdfPCell cellRightBottom;

        /// <summary>
        /// Data for one invoice. The amount fields are strings and are printed exactly as given,
        /// with no formatting or arithmetic.
        /// </summary>
        public class PDFInvoice
        {

            /// <summary>
            /// One line item. It is rendered as two table rows: the values row, then a row for
            /// AddressLine1.
            /// </summary>
            public class InvoiceItem
            {                
                public DateTime? Date { get; set; }
                public string TicketNo { get; set; }
                public string AddressLine1 { get; set; }
                public string CustOrderNo { get; set; }
                public string Qty { get; set; }
                public string Unit { get; set; }
                public string Price { get; set; }
                public string Nett { get; set; }
                 public string Product { get; set; }
            }
                     
            public long Id { get; set; }
            public DateTime? Date { get; set; }
            public Address DeliveryAddress { get; set; }
            public Address AccountAddress { get; set; }

            public string InvoiceNo { get; set; }
            public DateTime? TaxPointDate { get; set; }
            public string CustomerOrderNo { get; set; }
            public string AccountNo { get; set; }
            
   
            public string Nett { get; set; }
            public string Vat { get; set; }
            public string Total { get; set; }
            public string Type { get; set; }


            public List<InvoiceItem> InvoiceItems { get; set; }



            /// <summary>
            /// Creating both addresses and the item list up front lets GenerateReportData read
            /// their members without null checks, as long as the caller does not replace them with
            /// null.
            /// </summary>
            public PDFInvoice()
            {
                DeliveryAddress = new Address();
                AccountAddress = new Address();
                InvoiceItems = new List<InvoiceItem>();
            }

        }
        /// <summary>
        /// Set by GeneratePDF; each entry becomes one invoice block, in list order.
        /// </summary>
        List<PDFInvoice> _reportItems;


        /// <summary>
        /// Sender is static per thread and is reassigned by every GeneratePDF call, so all instances
        /// on a thread share the latest value.
        /// </summary>
        [ThreadStatic]
        public static WebPortalBase.CompanyInformation Sender;
        
        /// <summary>
        /// Footer values that OnEndPage draws on every page when Used is true. When Used is false,
        /// these values are ignored and each invoice prints its own delivery address and totals
        /// inline.
        /// </summary>
        public class InvoicePageFooter
        {
            public bool Used
            {
                get { return _used; }
                set { _used = value; }
            }
            /// <summary>
            /// Defaults to false, so totals are printed inline unless the caller opts in.
            /// </summary>
            private bool _used = false;

            public Address Address { get; set; }
            public string Nett { get; set; }
            public string Vat { get; set; }
            public string Total { get; set; }

            public InvoicePageFooter()
            {
                Address = new Address();
            }
        }

        /// <summary>
        /// PageFooter is static so the nested itsEvents class can read it in OnEndPage. It is
        /// kept per thread and overwritten on each GeneratePDF call. It must not be null,
        /// because both GenerateReportData and OnEndPage read Used.
        /// </summary>
        [ThreadStatic]
        public static InvoicePageFooter PageFooter;

        /// <summary>
        /// The order inside matters. The statics must be set before Open, because OnEndPage reads
        /// PageFooter whenever a page ends during Add or Close, and all content must be added
        /// between Open and Close.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFInvoice> reportItems, WebPortalBase.CompanyInformation sender, InvoicePageFooter pagefooter)
        {
            PDFBase.ReportTitle = reportTitle;
            
            _reportItems = reportItems;
            // Both values are thread-static, and the page events fire on this thread during Add
            // and Close, so itsEvents sees the values assigned here.
            Sender = sender;
            PageFooter = pagefooter;
            
            PDFDocument.Open();
            GenerateReportData();
            // Closing ends the last page, which triggers a final OnEndPage, and completes the PDF
            // in the stream.
            PDFDocument.Close();

            return DocumentMemoryStream;
        }
        private void GenerateReportData()
        {


            BaseColor color = BaseColor.BLACK;


            // Nothing starts a new page between invoices, so each invoice continues on the page
            // where the previous one ended.
            foreach (PDFInvoice item in _reportItems)
            {
                
                PDFDocument.Add(new Phrase("\r\n", FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));


                // Gives this invoice a fresh dtMain; reusing the previous table would append rows
                // to it and add the earlier invoice's header again.
                GenerateMainTable();
                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2,Font.NORMAL,BaseColor.BLACK)));

                PdfPCell cellAccountAdd1 = new PdfPCell();
                cellAccountAdd1.BorderWidth = 0;
                // The sender lines are joined with carriage returns. Sender must have been set by
                // GeneratePDF, otherwise this line throws.
                cellAccountAdd1.AddElement(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r\n{5}", Sender.Name, Sender.Address1, Sender.Address2
                    , Sender.Address3 ,Sender.Town ,Sender.Postcode)
                    
                    , FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.DARK_GRAY)));
                
                // A one-column table that stacks the logo above the document type title.
                PdfPTable dtImage = PDFBase.CreateTable(new float[] { 100 }, 3f, 1, "none");


                // ScalePercent scales relative to the image's original size, so calling it again
                // for each invoice keeps the logo at half size rather than shrinking it further.
                Sender.Img.ScalePercent(50f);

                
                cellRight = new PdfPCell(Sender.Img);
                cellRight.BorderWidth = 0;
                cellRight.Padding = 10;
                cellRight.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                cellRight.PaddingBottom = 0;
                dtImage.AddCell(cellRight);

                // item.Type is shown as the document heading in 12-point bold, right-aligned under
                // the logo.
                PdfPCell cellType = new PdfPCell(new Phrase("\n" + item.Type + "\r\n", FontFactory.GetFont("Helvetica", 12f, Font.BOLD, BaseColor.BLACK)));
                cellType.BorderWidth = 0;
                cellType.Padding = 10;
                cellType.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                dtImage.AddCell(cellType);


                // These five cells fill dtMain's single row: a spacer, the sender address, a
                // gutter, the logo table and a closing spacer.
                dtMain.AddCell(" ");
                dtMain.AddCell(cellAccountAdd1);
                dtMain.AddCell(" ");
                dtMain.AddCell(dtImage);
                dtMain.AddCell(" ");

                PDFDocument.Add(dtMain);

                PDFDocument.Add(new Phrase("\r\n", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                // The same five-column pattern: the account address goes in column 2 and the
                // reference table in column 4.
                PdfPTable dtMainTop = PDFBase.CreateTable(new float[] { 10, 500, 10, 500, 10 }, 3f, 1, "none");
                dtMainTop.AddCell(new Phrase(""));
                PdfPCell cellAccountAdd = new PdfPCell();
                cellAccountAdd.BorderWidth = 0;
                cellAccountAdd.AddElement(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                cellAccountAdd.AddElement(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}", item.AccountAddress.Address1, item.AccountAddress.Address2
                    , item.AccountAddress.Address3, item.AccountAddress.Address4, item.AccountAddress.Address5, item.AccountAddress.Postcode), FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                dtMainTop.AddCell(cellAccountAdd);
                dtMainTop.AddCell(new Phrase(""));

                PdfPTable dtAccountNo = PDFBase.CreateTable(new float[] { 50, 50 }, 3f, 1, "none");
                // DefaultCell settings are applied to each cell added through AddCell(Phrase) at
                // the moment it is added, so later changes affect only later cells.
                dtAccountNo.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                dtAccountNo.AddCell(new Phrase("Document No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                // Padding is toggled before each cell: labels get 0 and values get 30. For
                // example, "Document No" is right-aligned at the column edge, while the InvoiceNo
                // value sits 30 points in from the right edge.
                dtAccountNo.DefaultCell.PaddingRight = 30;
                dtAccountNo.AddCell(new Phrase(item.InvoiceNo, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                dtAccountNo.DefaultCell.PaddingRight = 0;
                dtAccountNo.AddCell(new Phrase("Tax Point Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                dtAccountNo.DefaultCell.PaddingRight = 30;
                // A missing TaxPointDate prints blank; a present one is formatted with the current
                // culture's short date pattern.
                dtAccountNo.AddCell(new Phrase(item.TaxPointDate.HasValue ? item.TaxPointDate.Value.ToShortDateString() : "", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                dtAccountNo.DefaultCell.PaddingRight = 0;
                dtAccountNo.AddCell(new Phrase("Customer Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                dtAccountNo.DefaultCell.PaddingRight = 30;
                dtAccountNo.AddCell(new Phrase(item.CustomerOrderNo, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                dtAccountNo.DefaultCell.PaddingRight = 0;
                dtAccountNo.AddCell(new Phrase("Account No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                dtAccountNo.DefaultCell.PaddingRight = 30;
                dtAccountNo.AddCell(new Phrase(item.AccountNo, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                // The nested two-column table becomes column 4 of dtMainTop.
                dtMainTop.AddCell(dtAccountNo);
                dtMainTop.AddCell(new Phrase(""));
                PDFDocument.Add(dtMainTop);
                PDFDocument.Add(new Phrase("\r\n\r\n", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));


                // Ten columns: two 5-unit spacers at the edges and eight data columns. The widths
                // are relative, so with a total of 450 the Product column gets 100/450, about 22%.
                PdfPTable dtMainMiddle = PDFBase.CreateTable(new float[] { 5, 60, 40, 100,80, 20,60,40,40,5  }, 3f, 0, "none");

                // The header row needs exactly ten cells, one for each column, including both edge
                // spacers.
                dtMainMiddle.AddCell(new Phrase("",       FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                dtMainMiddle.AddCell(new Phrase("Date",   FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                dtMainMiddle.AddCell(new Phrase("Ticket No",    FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                dtMainMiddle.AddCell(new Phrase("Product",FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                dtMainMiddle.AddCell(new Phrase("Order No",FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                dtMainMiddle.AddCell(new Phrase("Qty",    FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                dtMainMiddle.AddCell(new Phrase("Unit",   FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                dtMainMiddle.AddCell(new Phrase("Price",  FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                dtMainMiddle.AddCell(new Phrase("Nett",   FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                dtMainMiddle.AddCell(new Phrase("",       FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                
                

                // Each item adds two full rows of ten cells. An empty item list leaves only the
                // header row.
                foreach (PDFInvoice.InvoiceItem orderItem in item.InvoiceItems)
                {

                    dtMainMiddle.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    // The bottom border is set to 0 before the data cells, so the values row has
                    // no rule under it.
                    dtMainMiddle.DefaultCell.BorderColorBottom = BaseColor.LIGHT_GRAY;
                    dtMainMiddle.DefaultCell.BorderWidthBottom = 0f;
                    
                    dtMainMiddle.AddCell(new Phrase(orderItem.Date.HasValue?orderItem.Date.Value.ToShortDateString():"", FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    dtMainMiddle.AddCell(new Phrase(orderItem.TicketNo, FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    dtMainMiddle.AddCell(new Phrase(orderItem.Product, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    dtMainMiddle.AddCell(new Phrase(orderItem.CustOrderNo, FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    dtMainMiddle.AddCell(new Phrase(orderItem.Qty, FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    dtMainMiddle.AddCell(new Phrase(orderItem.Unit, FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    dtMainMiddle.AddCell(new Phrase(orderItem.Price, FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    dtMainMiddle.AddCell(new Phrase(orderItem.Nett, FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));

                    
                    dtMainMiddle.DefaultCell.BorderColorBottom= BaseColor.LIGHT_GRAY;
                    dtMainMiddle.DefaultCell.BorderWidthBottom = 0f;
                    
                    // This spacer is the tenth cell of the values row; the next spacer opens the
                    // address row.
                    dtMainMiddle.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    dtMainMiddle.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    
                    dtMainMiddle.DefaultCell.BorderColorBottom = BaseColor.LIGHT_GRAY;
                    dtMainMiddle.DefaultCell.BorderWidthBottom = 1f;
                    // The address cell spans 8 columns. With the two spacers around it, the row
                    // holds exactly 10 cells. Any change to the column count must keep this sum,
                    // or later rows will shift.
                    PdfPCell cell = new PdfPCell(new Phrase(orderItem.AddressLine1, FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    cell.BorderColorBottom = BaseColor.LIGHT_GRAY;
                    cell.BorderWidth = 0f;
                    cell.PaddingLeft = 3;
                    // A 0.4-point light grey line (1 × 0.4) under the address row separates
                    // consecutive items.
                    cell.BorderWidthBottom = 1f * 0.4f;
                    cell.Colspan = 8;
                    dtMainMiddle.AddCell(cell);

                    dtMainMiddle.DefaultCell.BorderColorBottom= BaseColor.LIGHT_GRAY;
                    dtMainMiddle.DefaultCell.BorderWidthBottom = 0f;

                    dtMainMiddle.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                }
                PDFDocument.Add(dtMainMiddle);
                PDFDocument.Add(new Phrase("\r\n\r\n", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));


                // Inline path: the delivery address and totals follow this invoice's items. When
                // Used is true, this block is skipped and OnEndPage draws them instead.
                if (!PageFooter.Used)
                {
                    // This local has the same name as the dtMainBottom field, so the field is not
                    // touched here.
                    PdfPTable dtMainBottom = PDFBase.CreateTable(new float[] { 10, 500, 10, 500, 10 }, 3f, 1, "none");
                    dtMainBottom.AddCell(new Phrase(""));
                    PdfPCell cellAccountAdd2 = new PdfPCell();
                    cellAccountAdd2.BorderWidth = 0;
                    cellAccountAdd2.AddElement(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                    cellAccountAdd2.AddElement(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}", item.DeliveryAddress.Address1, item.DeliveryAddress.Address2, item.DeliveryAddress.Address3,item.DeliveryAddress.Address4, item.DeliveryAddress.Address5, item.DeliveryAddress.Postcode), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    dtMainBottom.AddCell(cellAccountAdd2);
                    dtMainBottom.AddCell(new Phrase(""));

                    PdfPTable dtTotal = PDFBase.CreateTable(new float[] { 50, 50 }, 3f, 1, "none");
                    dtTotal.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                    dtTotal.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                    dtTotal.DefaultCell.PaddingRight = 30;
                    dtTotal.AddCell(new Phrase(item.Nett, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    dtTotal.DefaultCell.PaddingRight = 0;
                    // The rate in the label is fixed text; item.Vat is printed as supplied and is
                    // not calculated from Nett.
                    dtTotal.AddCell(new Phrase("VAT @ 20%", FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                    dtTotal.DefaultCell.PaddingRight = 30;
                    dtTotal.AddCell(new Phrase(item.Vat, FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    dtTotal.DefaultCell.PaddingRight = 0;
                    dtTotal.AddCell(new Phrase("Document Total", FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                    dtTotal.DefaultCell.PaddingRight = 30;
                    dtTotal.AddCell(new Phrase(item.Total, FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    dtMainBottom.AddCell(dtTotal);
                    dtMainBottom.AddCell(new Phrase(""));
                    PDFDocument.Add(dtMainBottom);

                }

                // Adds spacing before the next invoice, which continues on the same page.
                PDFDocument.Add(new Phrase("\r\n", FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                
            }

        }


        /// <summary>
        /// Page event handler. It has no reference to the PDFInvoice0 instance and reads only the
        /// static PageFooter.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Left empty, so nothing is drawn at the start of a page.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {

            }
            
            /// <summary>
            /// Runs for every finished page. When Used is true, each page gets the same PageFooter
            /// address and totals, whichever invoice the page holds.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {

                if (PageFooter.Used)
                {

                    // A table written at an absolute position gets no layout from the Document, so
                    // its width and borders are set by hand here.
                    PdfPTable dtMainBottom = new PdfPTable(new float[] { 15, 500, 20, 500, 15 });
                    // WriteSelectedRows needs an absolute total width; here that is the full A4
                    // page width of 595 points.
                    dtMainBottom.TotalWidth = document.PageSize.Width;
                    
                    dtMainBottom.DefaultCell.BorderWidth = 0f;
                    

                    dtMainBottom.AddCell(new Phrase(""));
                    PdfPCell cellAccountAdd2 = new PdfPCell();
                    cellAccountAdd2.BorderWidth = 0;
                    cellAccountAdd2.AddElement(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica",8,Font.BOLD,BaseColor.BLACK)));
                    cellAccountAdd2.AddElement(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}", PageFooter.Address.Address1, PageFooter.Address.Address2, PageFooter.Address.Address3, PageFooter.Address.Address4, PageFooter.Address.Address5, PageFooter.Address.Postcode), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    dtMainBottom.AddCell(cellAccountAdd2);
                    dtMainBottom.AddCell(new Phrase(""));

                    PdfPTable dtTotal = new PdfPTable(new float[] { 50, 50 });
                    dtTotal.WidthPercentage = 100;
                    // Built directly rather than through CreateTable, so the default borders are
                    // turned off explicitly.
                    dtTotal.DefaultCell.BorderWidth = 0f;
                    dtTotal.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                    dtTotal.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));                    
                    // The values get 48 points of right padding here, against 30 in the inline
                    // block.
                    dtTotal.DefaultCell.PaddingRight = 48;
                    dtTotal.AddCell(new Phrase(PageFooter.Nett, FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    dtTotal.DefaultCell.PaddingRight = 0;
                    dtTotal.AddCell(new Phrase("VAT @ 20%", FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                    dtTotal.DefaultCell.PaddingRight = 48;
                    dtTotal.AddCell(new Phrase(PageFooter.Vat, FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    dtTotal.DefaultCell.PaddingRight = 0;
                    dtTotal.AddCell(new Phrase("Document Total", FontFactory.GetFont("Helvetica", 8,Font.BOLD,BaseColor.BLACK)));
                    dtTotal.DefaultCell.PaddingRight = 48;
                    dtTotal.AddCell(new Phrase(PageFooter.Total, FontFactory.GetFont("Helvetica", 8,Font.NORMAL,BaseColor.BLACK)));
                    dtMainBottom.AddCell(dtTotal);
                    dtMainBottom.AddCell(new Phrase(""));
                    
                    // Writes all rows (0 to -1) directly onto the page. The table starts at the
                    // left margin with its top edge 130 points above the bottom, which is within
                    // the 150-point margin and clear of body content.
                    dtMainBottom.WriteSelectedRows(0, -1, document.LeftMargin, 130,  writer.DirectContent);

                }
            }
            
            /// <summary>
            /// Writes one line of text with its baseline starting at (left, top), in points from
            /// the page's bottom-left corner. BeginText and EndText must stay paired around the
            /// text operators.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(left, top);
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }

        }


        /// <summary>
        /// Rebuilds dtMain and cellLeft; GenerateReportData calls this once for each invoice.
        /// </summary>
        private void GenerateMainTable()
        {
            

            dtMain = new PdfPTable(new float[] { 10, 500, 20, 500, 10 });
            
            dtMain.DefaultCell.Padding = 0;
            dtMain.SetWidths(new float[] { 10, 500, 20, 500, 10 });
            // Widths are relative: with a total of 1040, each 500-unit column gets about 48% of
            // the page's content width.
            dtMain.WidthPercentage = 100;
            dtMain.DefaultCell.BorderWidth = 0;
    
            cellLeft = new PdfPCell();
            cellLeft.BorderWidth = 0f;
            cellLeft.Padding = 0;

        }

        private void GenerateTicketDetailsTable()
        {
            

            // The centre column takes 1020/1040, about 98% of the width, with two thin edge
            // spacers.
            dtDetails = new PdfPTable(new float[] { 10, 1020, 10 });
            dtDetails.DefaultCell.Padding = 0;
            dtDetails.SetWidths(new float[] { 10, 1020, 10 });
            dtDetails.WidthPercentage = 100;
            dtDetails.DefaultCell.BorderWidth = 0;
   
            cellCenter = new PdfPCell();
            cellCenter.BorderWidth = 0f;
            cellCenter.Padding = 0;

        }


        private void GenerateMainBottomTable()
        {
            

            // The same five-column layout as dtMain, with zero default padding and no borders.
            dtMainBottom = new PdfPTable(new float[] { 10, 500, 20, 500, 10 });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new float[] { 10, 500, 20, 500, 10 });
            dtMainBottom.WidthPercentage = 100;
            dtMainBottom.DefaultCell.BorderWidth = 0;
            

            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0f;
            cellLeftBottom.Padding = 0;
            
            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0f;
            cellRightBottom.Padding = 0;
            
        }


    }

}
