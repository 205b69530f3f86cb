/*
 * Produces a landscape A4 report in memory that groups skip jobs by user. Each user gets one
 * bordered table with a heading row, one row per job and a spanning total row. GeneratePDF sets
 * the title and parameters and opens the document. It then writes an optional description, a line
 * of parameter pairs and an optional scaled graph, and calls GenerateReportData for the tables
 * before closing. The constructor wires an itsEvents handler into the writer, so header and footer
 * rendering runs at each page start and end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Skip
{
    public class PDFSkipsGeneratedByUserReport : PDFBase
    {

        /// <summary>
        /// The writer of this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// The constructor starts this as an empty dictionary, but GeneratePDF replaces it with its
        /// argument. A null argument therefore fails at the Count check there.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        private BaseColor textColor = BaseColor.BLACK;


        /// <summary>
        /// Rotate swaps the A4 width and height to give landscape pages. The margins are reordered
        /// into the left, right, top, bottom order that Document expects. closeWriterOpen sets
        /// CloseStream on both this object and the writer.
        /// </summary>
        public PDFSkipsGeneratedByUserReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            this.PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            this.ReportParamaters = new Dictionary<string, string>();

            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<FenbeNia.SkipJobHelper.UserHeader> data, Dictionary<string, string> parameters)
        {
            ReportTitle = reportTitle;
            ReportParamaters = parameters;
            PDFDocument.Open();
            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL)));
            }

            if (this.ReportParamaters.Count > 0)
            {
                // Chunks are added without any paragraph break, so every pair runs on one flowing
                // line, separated by five spaces, in the dictionary's enumeration order.
                foreach (var kvp in this.ReportParamaters)
                {
                    PDFDocument.Add(new iTextSharp.text.Chunk(kvp.Key + " : " + kvp.Value + "     ", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL)));
                }
            }
            // One blank paragraph ends that preamble, but only when a description or parameters
            // were actually written.
            if (!string.IsNullOrEmpty(ReportDescription) || this.ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }
            if (this.ReportGraph != null)
            {
                this.ReportGraph.ScalePercent(60f);
                PDFDocument.Add(this.ReportGraph);
            }

            GenerateReportData(data);

            PDFDocument.Close();
            // When the stream was left open, it is rewound so the caller reads the PDF from its
            // first byte.
            if (!this.CloseStream)
            {
                //The stream was left open and it's up to the caller to properly close it
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// A user with no Items still gets a table containing the heading row and the total row.
        /// </summary>
        private void GenerateReportData(List<FenbeNia.SkipJobHelper.UserHeader> data)
        {
            try
            {
                // An exception from a bad user group is passed on to the caller.
                foreach (var item in data)
                {
                    Font headerStyle = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);

                    // The nine widths are relative shares that sum to 110. For example, Account
                    // Name and Delivery Address each get 20/110 of a table that spans 98 percent
                    // of the page width.
                    PdfPTable table = CreateTable(new float[] { 10f, 10f, 10f, 10f, 20f, 20f, 10f, 10f, 10f }, 4, 0.4f, "black");
                    table.WidthPercentage = 98;
                    table.SetWidths(new float[] { 10f, 10f, 10f, 10f, 20f, 20f, 10f, 10f, 10f });
                    // AddCell(Phrase) takes its settings from DefaultCell at the moment of the
                    // call. That is why the alignment is switched before each group of cells
                    // rather than set once.
                    table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    table.AddCell(new Phrase("Created By", headerStyle));
                    table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    table.AddCell(new Phrase("Ticket No", headerStyle));
                    table.AddCell(new Phrase("Order No", headerStyle));
                    table.AddCell(new Phrase("Created Date", headerStyle));
                    table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    table.AddCell(new Phrase("Account Name", headerStyle));
                    table.AddCell(new Phrase("Delivery Address", headerStyle));
                    table.AddCell(new Phrase("Product", headerStyle));
                    table.AddCell(new Phrase("Type", headerStyle));
                    table.AddCell(new Phrase("Status", headerStyle));
                    foreach (var x in item.Items)
                    {
                        Font itemStyle = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                        table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                        // The user name is repeated in the first column of every job row.
                        table.AddCell(new Phrase(item.Username, itemStyle));
                        table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        table.AddCell(new Phrase(x.TicketNo, itemStyle));
                        table.AddCell(new Phrase(x.OrderNo, itemStyle));
                        table.AddCell(new Phrase(x.Date, itemStyle));
                        table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                        table.AddCell(new Phrase(x.AccountName, itemStyle));
                        table.AddCell(new Phrase(x.DeliveryAddressName, itemStyle));
                        table.AddCell(new Phrase(x.Product, itemStyle));
                        table.AddCell(new Phrase(x.Type, itemStyle));
                        table.AddCell(new Phrase(x.Status, itemStyle));
                    }

                    //Centre Part
                    table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;

                    //Merge the cells to create the footer
                    PdfPCell footer = new PdfPCell(new Phrase("User " + item.Username + ", total New Jobs: " + item.Jobs.ToString(), FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // Colspan 9 makes the total row span all nine columns. The total shows
                    // item.Jobs as given, not a count of item.Items.
                    footer.Colspan = 9;
                    table.AddCell(footer);
                    table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    PDFDocument.Add(table);
                    // Two blank paragraphs separate one user's table from the next.
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Has no link to the outer instance and calls RenderHeader and RenderFooter with only the
        /// writer and document that iText passes in.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }


    }
}
