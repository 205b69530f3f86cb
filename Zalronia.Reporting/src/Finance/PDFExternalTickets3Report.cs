/*
 * Renders external ticket lines into a landscape A4 PDF held in memory, as a fourteen-column table
 * with no description or graph in the body. GeneratePDF first folds the parameters into the shared
 * ReportDescription and then opens the document. As each page starts, itsEvents calls
 * RenderExternalTicket3Header, which writes the title and that description at fixed positions,
 * adds the column headings and draws a rule, so every page repeats them. GenerateReportData then
 * adds only data rows, using the same widths as the heading table so the columns line up.
 * RenderFooter finishes each page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;
using FenbeNia;

namespace Zalronia.Reporting.Finance
{
    public class PDFExternalTickets3Report : PDFBase
    {
        PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;

        public Dictionary<string, string> ReportParamaters { get; set; }

        public Dictionary<int, string> ReportDataHeaders { get; set; }

        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }

        public string ReportParams { get; set; }

        public PDFExternalTickets3Report(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes its margins as left, right, top, bottom, so the constructor's
            // arguments are reordered here.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            pdfWrite.PageEvent = new itsEvents();
            
            // When true, closing the document also closes the memory stream; when false,
            // GeneratePDF rewinds it for the caller.
            this.CloseStream = closeWriterOpen;

            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Unlike the other reports, the start-of-page hook draws this report's own header,
        /// including the column headings.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {

            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderExternalTicket3Header(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }

        public MemoryStream GeneratePDF(string reportTitle, List<ExternalTicketHelper.ExtTicket3> data, Dictionary<string, string> reportParamaters)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;

            // Add report parameters
            ReportDescription = "\n\rParameters: ";

            short x = 0;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Values equal to the text "null" are left out. Each kept pair appends "Key: Value, ".
            foreach (KeyValuePair<string, string> param in reportParamaters)
            {
                if (param.Value != "null")
                    sb.Append(param.Key.ToString() + ": " + param.Value.ToString() + ", ");
                else x++;
            }
            // The trimmed length minus one points at the last comma, which becomes a space. For
            // example, "A: 1, " trims to "A: 1," (length 5), so index 4 is replaced, giving "A: 1
            // ".
            if (sb.Length > 0)
            {
                sb[Convert.ToString(sb.ToString().Trim()).Length - 1] = ' ';
            }
            // ReportDescription is read by the static header method, so it must be static. This
            // string therefore appears in the header of every page rather than once in the body.
            ReportDescription = "\n\rParameters: " + sb.ToString();

            // The document is opened only after ReportTitle and ReportDescription are set, because
            // opening starts the first page and its header reads both.
            PDFDocument.Open();

            GenerateReportData(data);

            PDFDocument.Close();

            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<ExternalTicketHelper.ExtTicket3> data)
        {

            try
            {
                Font headerFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
                Font regularFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);


                // These fourteen widths match the heading table built in
                // RenderExternalTicket3Header and the fourteen cells added per item. They are
                // proportions of a total of 160, so Product gets 9 parts.
                iTextSharp.text.pdf.PdfPTable table = CreateTable(new float[] { 9, 17, 17, 17, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4, 0.0f, "black");
                table.WidthPercentage = 98;

                foreach (ExternalTicketHelper.ExtTicket3 item in data)
                {
                    table.AddCell(new iTextSharp.text.Phrase(item.ProductCode, regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.ProductDescription, regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.DateStr.ToString(), regularFont));
                    // Nullable text fields print as empty cells, and present values are trimmed of
                    // surrounding padding.
                    table.AddCell(new iTextSharp.text.Phrase(item.TicketNo != null ? item.TicketNo.ToString().Trim() : "", regularFont));                                       
                    table.AddCell(new iTextSharp.text.Phrase(item.TheirTicketNo != null ? item.TheirTicketNo.ToString().Trim() : "", regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.TheirInvoiceNo != null ? item.TheirInvoiceNo.ToString().Trim() : "", regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.Vehicle != null ? item.Vehicle.ToString().Trim() : "", regularFont));
                    // Net weight shows one decimal place (12.345 becomes "12.3"), quantity is
                    // rounded to a whole number, and both prices show two decimals.
                    table.AddCell(new iTextSharp.text.Phrase(item.NetWeight.ToString("0.0"), regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.Quantity.ToString("0"), regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.CHUnitPrice.ToString("0.00"), regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.CHBuyPrice.ToString("0.00"), regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.OutletCode != null ? item.OutletCode.ToString() : "", regularFont));
                    table.AddCell(new iTextSharp.text.Phrase(item.ZoneCode != null ? item.ZoneCode.ToString() : "", regularFont));
                    // A null Paid prints "No", the same as false.
                    table.AddCell(new iTextSharp.text.Phrase( (item.Paid.HasValue ? (item.Paid.Value ? "Yes": "No") : "No"), regularFont));
                }
                PDFDocument.Add(table);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs from OnStartPage for every page. Title and description are drawn with
        /// WriteSelectedRows at absolute coordinates on the direct content, outside the page flow.
        /// The headings table is added through the document, so it takes the top of the flow and
        /// the body rows follow it.
        /// </summary>
        public static void RenderExternalTicket3Header(Document document, PdfWriter pdfWrite)
        {
            PdfPTable headerTable = new PdfPTable(1);
            headerTable.DefaultCell.Padding = 5;
            headerTable.DefaultCell.PaddingTop = 2;
            headerTable.SetWidths(new float[] { 100 });
            headerTable.WidthPercentage = 100;
            // WriteSelectedRows needs an absolute TotalWidth. The page width less 20, drawn from x
            // = 10, leaves 10 points on each side.
            headerTable.TotalWidth = document.PageSize.Width - 20;
            headerTable.DefaultCell.BorderWidth = 0;

            headerTable.AddCell(new Phrase(ReportTitle, FontFactory.GetFont("Helvetica", ReportTitleFontSize, Font.NORMAL, WebColors.GetRgbColor("#000000"))));
            // Only row 0, the title, is written here, 5 points below the top of the page.
            headerTable.WriteSelectedRows(0, 1, 10, document.PageSize.Top - 5, pdfWrite.DirectContent);

            headerTable.AddCell(new Phrase(ReportDescription, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
            // The description is added as a second row, and only that row is written, 10 points
            // lower than the title.
            headerTable.WriteSelectedRows(1, 2, 10, document.PageSize.Top - 15, pdfWrite.DirectContent);

            PdfPCell headersCell = new PdfPCell(new Phrase(ReportDescription));

            Font headerFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
                      
            PdfPTable table = CreateTable(new float[] { 9, 17, 17, 17, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4, 0, "black");
            // The 35-point top padding pushes the heading text below the absolutely drawn title
            // and description, which take up no space in the flow.
            table.DefaultCell.PaddingTop = 35;
            table.WidthPercentage = 98;
            table.AddCell(new iTextSharp.text.Phrase("Product", headerFont));
            table.AddCell(new iTextSharp.text.Phrase("Description", headerFont));
            table.AddCell(new iTextSharp.text.Phrase("Date", headerFont));
            table.AddCell(new iTextSharp.text.Phrase("Ticket No", headerFont));
            table.AddCell(new iTextSharp.text.Phrase("Their \r\nTicket No", headerFont));
            table.AddCell(new iTextSharp.text.Phrase("Their \r\nInvoice No", headerFont));
            table.AddCell(new iTextSharp.text.Phrase("Vehicle", headerFont));
            table.AddCell(new iTextSharp.text.Phrase("Net Weight", headerFont));
            table.AddCell(new iTextSharp.text.Phrase("Quantity",headerFont));
            table.AddCell(new iTextSharp.text.Phrase("Unit Price", headerFont));
            table.AddCell(new iTextSharp.text.Phrase("Buy Price", headerFont));
            table.AddCell(new iTextSharp.text.Phrase("Outlet", headerFont));
            table.AddCell(new iTextSharp.text.Phrase("Zone", headerFont));
            table.AddCell(new iTextSharp.text.Phrase("Paid", headerFont));

            document.Add(table);
                       
            // This rectangle is one point tall, runs from 69 to 70 points below the top and sits
            // 10 points in from each side; filled light grey, it draws a rule.
            Rectangle line = new Rectangle(10, document.PageSize.Top - 69, document.PageSize.Right - 10, document.PageSize.Top - 70);
            line.BackgroundColor = BaseColor.LIGHT_GRAY;
            document.Add(line);
        }
    }
}
