/*
 * Builds a landscape A4 PDF that lists the tickets of one batch and returns it in a MemoryStream.
 * The constructor wires a document to an in-memory writer and attaches itsEvents, whose
 * start-of-page and end-of-page handlers draw the logos, title bar and footer on each page.
 * GeneratePDF sets the title and opens the document. It adds the optional description, then lets
 * GenerateReportData add a batch summary line, a 15-column ticket table and a totals table, and
 * finally closes the document. itsEvents reads the title and the header and footer values without
 * an instance, so they are static members rather than per-report state.
 */
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using FenbeNia;
using static FenbeNia.BatchHelper;
using Zalronia.Core;
using Zalronia.DataBase;
using System;
using System.IO;
using System.Linq;
using Zalronia.Core.Reports;

namespace Zalronia.Reporting.Batch
{
    /// <summary>
    /// The constructor creates the document, stream and writer once, and a single GeneratePDF call
    /// then opens and closes that document.
    /// </summary>
    public class PDFBatchReport1 : PDFBase
    {
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// The writer for this instance's document. itsEvents.OnStartPage draws through the
        /// writer it is given, so each report keeps its own writer.
        /// </summary>
        private iTextSharp.text.pdf.PdfWriter pdfWrite;
        /// <summary>
        /// iText's Document constructor takes margins in left, right, top, bottom order, so the
        /// right and top paddings are swapped into place here. Rotating A4 gives a landscape page
        /// of 842 by 595 points. closeWriterOpen becomes the writer's CloseStream: when true,
        /// closing the document also closes DocumentMemoryStream.
        /// </summary>
        public PDFBatchReport1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // itsEvents holds no fields, so everything it draws comes from the static title, image
            // and footer values.
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }
        public MemoryStream GeneratePDF(BatchHeader data, string reportTitle, CompanyInformation compInfo)
        {
            // ReportTitle must be set before any content is added, because the start-of-page
            // handler draws it into the title bar of every page.
            ReportTitle = reportTitle;
            PDFDocument.Open();
            if (!String.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL)));
            }

            // Any failure while building the content is passed on to the caller.
            GenerateReportData(data);

            PDFDocument.Close();
            // When CloseStream is true, the writer has already closed the stream, so its position
            // is left alone. Otherwise the stream is rewound to 0 so the caller can read the PDF
            // from the start.
            if (!this.CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Adds three blocks in order: a bold summary line, the ticket table and the totals table.
        /// data.CreatedDate must have a value, because .Value throws otherwise. data.Tickets is
        /// enumerated several times (count, rows, sums), so every pass must yield the same items
        /// for the totals to match the rows.
        /// </summary>
        private void GenerateReportData(BatchHeader data)
        {
            try
            {
                //Header
                PDFDocument.Add(new Phrase(String.Format("Batch No: {0}, Order No: {1}, Date: {2}, Number of Items: {3}\n", data.BatchNo, data.OrderNo, data.CreatedDate.Value.ToShortDateString(), data.Tickets.Count()),
                    FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, BaseColor.DARK_GRAY)));
                //Create the Table - 15 columns
                PdfPTable table = new PdfPTable(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
                // Fifteen equal weights at WidthPercentage 100 give each column one fifteenth of
                // the width between the margins. Cells fill left to right, and a new row starts
                // after every fifteenth AddCell.
                table.DefaultCell.Padding = 3;
                table.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
                table.SetWidths(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
                table.WidthPercentage = 100;
                table.DefaultCell.BorderWidth = 1;

                //Header Row
                Font f = FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, BaseColor.DARK_GRAY);
                // These fifteen labels line up with the fifteen cells added per ticket below.
                // Adding or removing a column means changing both width arrays, these labels and
                // the row cells together.
                table.AddCell(new Phrase("Ticket No", f));
                table.AddCell(new Phrase("Outlet", f));
                table.AddCell(new Phrase("Date", f));
                table.AddCell(new Phrase("Customer", f));
                table.AddCell(new Phrase("Cust Order Ref", f));
                table.AddCell(new Phrase("Haulier", f));
                table.AddCell(new Phrase("Area", f));
                table.AddCell(new Phrase("Product", f));
                table.AddCell(new Phrase("Unit", f));
                table.AddCell(new Phrase("Qty", f));
                table.AddCell(new Phrase("Price", f));
                table.AddCell(new Phrase("Haulage", f));
                table.AddCell(new Phrase("Net", f));
                table.AddCell(new Phrase("Tax", f));
                table.AddCell(new Phrase("Sub-Total", f));

                //Tickets
                Font f1 = FontFactory.GetFont(FontFactory.HELVETICA, 7, iTextSharp.text.Font.NORMAL, BaseColor.DARK_GRAY);
                // Each ticket adds exactly fifteen cells and so becomes one row. An empty Tickets
                // list leaves only the header row.
                foreach (var item in data.Tickets)
                {
                    table.AddCell(new Phrase(item.TicketNo, f1));
                    table.AddCell(new Phrase(item.OutletCode, f1));
                    // A ticket without a date still gets an empty cell, which keeps its row at
                    // fifteen cells.
                    table.AddCell(new Phrase(item.TicketDate.HasValue ? item.TicketDate.Value.ToShortDateString() : "", f1));
                    table.AddCell(new Phrase(item.AccountNo, f1));
                    table.AddCell(new Phrase(item.CustomerOrderNo, f1));
                    table.AddCell(new Phrase(item.SupplierCode, f1));
                    table.AddCell(new Phrase(item.AreaCode, f1));
                    table.AddCell(new Phrase(item.ProductCode, f1));
                    table.AddCell(new Phrase(item.UnitOfSaleCode, f1));
                    // Quantities use a fixed two-decimal format, so 2.5 prints as 2.50. The money
                    // columns use the current culture's currency format.
                    table.AddCell(new Phrase(String.Format("{0:0.00}", item.Qty), f1));
                    table.AddCell(new Phrase(String.Format("{0:C}", item.ProductPrice), f1));
                    table.AddCell(new Phrase(String.Format("{0:C}", item.HaulSell), f1));
                    table.AddCell(new Phrase(String.Format("{0:C}", item.Nett), f1));
                    table.AddCell(new Phrase(String.Format("{0:C}", item.Tax), f1));
                    table.AddCell(new Phrase(String.Format("{0:C}", item.SubTotal), f1));
                }
                PDFDocument.Add(table);

                // Adds two line breaks of space between the ticket table and the totals table.
                PDFDocument.Add(new Phrase(String.Format("\n\n", data.BatchId, data.CreatedDate.Value.ToShortDateString(), data.Tickets.Count()),
                    FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, BaseColor.DARK_GRAY)));
                //Total Counts table
                PdfPTable tableCounts = new PdfPTable(new float[] { 70, 10, 10, 10, 10, 10, 10, 10 });
                // The weights 70 plus seven 10s total 140, so the first column takes half the
                // width and pushes the totals into the right half of the page. Borders are off for
                // this table.
                tableCounts.DefaultCell.Padding = 3;
                tableCounts.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
                tableCounts.SetWidths(new float[] { 70, 10, 10, 10, 10, 10, 10, 10 });
                tableCounts.WidthPercentage = 100;
                tableCounts.DefaultCell.BorderWidth = 0;

                //Header row
                tableCounts.AddCell(new Phrase(" ", f));
                // Eight header cells match the eight columns. The first two are blank so that the
                // labels sit over the numeric columns.
                tableCounts.AddCell(new Phrase(" ", f));
                tableCounts.AddCell(new Phrase("No. Of Trans", f));
                tableCounts.AddCell(new Phrase("Qty", f));
                tableCounts.AddCell(new Phrase("Haul", f));
                tableCounts.AddCell(new Phrase("Net", f));
                tableCounts.AddCell(new Phrase("TAX", f));
                tableCounts.AddCell(new Phrase("Sub-Total", f));

                Font f2 = FontFactory.GetFont(FontFactory.HELVETICA, 7, iTextSharp.text.Font.ITALIC, BaseColor.DARK_GRAY);
                tableCounts.AddCell(new Phrase(" ", f));
                tableCounts.AddCell(new Phrase("Totals", f2));
                // Each total sits under its label: the ticket count, then the sums of Qty,
                // HaulSell, Nett, Tax and SubTotal. The price column has no total. With no
                // tickets, every value prints as zero.
                tableCounts.AddCell(new Phrase(data.Tickets.Count().ToString(), f2));
                tableCounts.AddCell(new Phrase(String.Format("{0:0.00}", data.Tickets.Sum(a => a.Qty)), f2));
                tableCounts.AddCell(new Phrase(String.Format("{0:C}", data.Tickets.Sum(a => a.HaulSell)), f2));
                tableCounts.AddCell(new Phrase(String.Format("{0:C}", data.Tickets.Sum(a => a.Nett)), f2));
                tableCounts.AddCell(new Phrase(String.Format("{0:C}", data.Tickets.Sum(a => a.Tax)), f2));
                tableCounts.AddCell(new Phrase(String.Format("{0:C}", data.Tickets.Sum(a => a.SubTotal)), f2));

                PDFDocument.Add(tableCounts);
            }
            catch (Exception)
            {
                throw;
            }
          
        }

        /// <summary>
        /// iTextSharp Events
        /// </summary>
        public class itsEvents : iTextSharp.text.pdf.PdfPageEventHelper
        {
            /// <summary>
            /// Runs as each page starts. It draws both logos at absolute positions, then the title
            /// bar, then a blank paragraph.
            /// </summary>
            public override void OnStartPage(iTextSharp.text.pdf.PdfWriter writer, Document document)
            {
                // Each logo is loaded in its own try block and any failure is ignored. A missing
                // or unreachable image therefore drops only that logo, and the page still gets the
                // other logo and the title.
                try
                {
                    //Logo image
                    iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(new Uri(ReportClientImage.Url));
                    // The image is drawn at half its natural size, ReportClientImage.Left to the
                    // right of the left margin. It is lowered by half its height plus
                    // ReportClientImage.Top below the top margin.
                    image.ScaleAbsolute(image.Width / 2, image.Height / 2);
                    image.SetAbsolutePosition(document.Left + ReportClientImage.Left, document.Top - (image.Height / 2) - ReportClientImage.Top);
                    document.Add(image);
                }
                catch { }

                try
                {
                    //Internal Logo image
                    iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(new Uri(ReportInternalLogo.Url));
                    // The URL is lowered first, so the match ignores case. Both branches leave a
                    // 10-point gap from the right and top margins: 95 - 85 = 10 and 37 - 27 = 10
                    // in the first, 160 - 150 = 10 and 27 - 17 = 10 in the second.
                    if (ReportInternalLogo.Url.ToLower().Contains("/fleeteye"))
                    {
                        image.ScaleAbsolute(85, 27);
                        image.SetAbsolutePosition(document.Right - 95, document.Top - 37);
                    }
                    else
                    {
                        image.ScaleAbsolute(150, 17);
                        image.SetAbsolutePosition(document.Right - 160, document.Top - 27);
                    }
                    document.Add(image);
                }
                catch { }

                //Header - Title Table
                PdfPTable tableTitle = new PdfPTable(1);
                tableTitle.DefaultCell.Padding = 5;
                tableTitle.DefaultCell.PaddingTop = 2;
                tableTitle.SetWidths(new float[] { 100 });
                tableTitle.WidthPercentage = 100;
                // WriteSelectedRows uses TotalWidth, and writing at x = 10 leaves 10 points on
                // each side. On the landscape page the bar is 822 points wide.
                tableTitle.TotalWidth = document.PageSize.Width - 20;
                tableTitle.DefaultCell.BorderWidth = 0;
                tableTitle.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#49a8d6");
                tableTitle.AddCell(new Phrase(ReportTitle, FontFactory.GetFont(FontFactory.HELVETICA, ReportTitleFontSize, iTextSharp.text.Font.NORMAL, WebColors.GetRgbColor("#ffffff"))));
                // Writes row 0 only, with its top 10 points below the page top, straight onto the
                // direct content. The bar therefore takes no space in the document's flow.
                tableTitle.WriteSelectedRows(0, 1, 10, (document.PageSize.Top - 10), writer.DirectContent);

                // Because the title bar takes no flow space, this blank paragraph pushes the
                // page's first flowing content down past it.
                document.Add(new Paragraph("\n\n"));
            }

            /// <summary>
            /// Runs as each page ends. It draws the footer at baseline y = 10 on the shared direct
            /// content, each text in its own BeginText/EndText pair, then adds a thin gray band
            /// above it.
            /// </summary>
            public override void OnEndPage(iTextSharp.text.pdf.PdfWriter writer, Document document)
            {
                // CreateDate
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(20, 10);
                BaseFont bfArial = iTextSharp.text.pdf.BaseFont.CreateFont(FontFactory.HELVETICA, BaseFont.CP1252, false);
                cb.SetFontAndSize(bfArial, 7);
                // The date is the time the page ends, in the current culture's short date format.
                cb.ShowText("Created : " + DateTime.Now.ToShortDateString());
                cb.EndText();

                // PageNo
                PdfContentByte cbPgNo = writer.DirectContent;
                cbPgNo.BeginText();
                cbPgNo.SetTextMatrix(document.PageSize.Width - 60, 10);
                cbPgNo.SetFontAndSize(bfArial, 7);
                cbPgNo.ShowText("Page : " + writer.PageNumber);
                cbPgNo.EndText();

                //Copyright
                PdfContentByte cBCopyright = writer.DirectContent;
                cBCopyright.BeginText();
                cBCopyright.SetTextMatrix(document.PageSize.Width / 2 - 120, 10);
                cBCopyright.SetFontAndSize(bfArial, 7);
                cBCopyright.ShowText(CopyRightText);
                cBCopyright.EndText();
                PdfAction action = new PdfAction(new Uri(CopyRightUrl));
                cBCopyright.SetAction(action, document.PageSize.Width / 2 - 120, 5, document.PageSize.Width / 2 + 150, 15);

                // A gray band one point high, between y = 24 and 25, runs from x = 10 to 10 points
                // short of the right page edge and separates the footer from the content.
                Rectangle rect = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
                rect.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(rect);
            }
        }
    }
}
