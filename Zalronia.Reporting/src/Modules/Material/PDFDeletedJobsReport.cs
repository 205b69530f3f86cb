/*
 * Builds a landscape A4 PDF listing cancelled material jobs into an in-memory stream. The
 * constructor binds a PdfWriter to the document and stream and attaches itsEvents, so every page
 * gets the PDFBase header and footer. GeneratePDF then opens the document, writes the description,
 * the parameter line and the optional graph, passes the rows to GenerateReportData for the table,
 * and closes the document. The document and stream are created in the constructor and finished
 * inside GeneratePDF, so the returned stream holds the complete file.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using Zalronia.Core;
using static FenbeNia.MaterialJobHelper;

namespace Zalronia.Reporting.Modules.Material
{
    public class PDFDeletedJobsReport : PDFBase
    {
        private PdfWriter pdfWrite;

        /// <summary>
        /// Set from GeneratePDF's argument; each pair is printed as "key : value" at the top of the
        /// report.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }

        public Dictionary<int, string> ReportDataHeaders { get; set; }

        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }

        private BaseColor textColor = BaseColor.BLACK;

        public PDFDeletedJobsReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes its margins as left, right, top, bottom, so the constructor's
            // arguments are reordered here; Rotate swaps A4's width and height to give a landscape
            // page.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page event is attached before the document is opened, so the header is drawn on
            // the first page as well.
            pdfWrite.PageEvent = new itsEvents();

            // When true, the writer closes DocumentMemoryStream as the document closes; when
            // false, the stream stays open for the caller after GeneratePDF.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<DeletedJobItem> data, Dictionary<string, string> reportParamaters)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;

            PDFDocument.Open();

            if (!String.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // reportParamaters must not be null because Count is read here; an empty dictionary
            // skips the parameter line.
            if (ReportParamaters.Count > 0)
            {
                foreach (var pair in ReportParamaters)
                {
                    // Chunks are added inline, so all pairs run together on one line separated by
                    // five spaces, e.g. "Depot : North     Type : All     ".
                    PDFDocument.Add(new Chunk(pair.Key + " : " + pair.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // The blank paragraph ends the inline parameter line and leaves a gap, but only when a
            // description or parameters were printed.
            if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data);

            PDFDocument.Close();

            // An open stream is rewound so the caller reads the PDF from its first byte; a closed
            // stream can't have its position set.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// The writer calls these for every page: the header as a page starts and the footer as it
        /// ends, both drawn by static PDFBase helpers.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }

        /// <summary>
        /// Builds a ten-column table: one bold header row, then one row per item. Cells fill left
        /// to right, so every ten AddCell calls make a row. The table is added only after all rows
        /// exist, and an empty list yields just the header row.
        /// </summary>
        private void GenerateReportData(List<DeletedJobItem> data)
        {
            try
            {
                // The widths are relative and sum to 135, so the notes column gets 30/135, about
                // 22% of a table that spans 98% of the page width.
                PdfPTable table = CreateTable(new float[] { 15, 10, 10, 10, 20, 10, 10, 10, 10, 30 }, 4, 0.4f, "black");
                table.WidthPercentage = 98;
                table.SetWidths(new float[] { 15, 10, 10, 10, 20, 10, 10, 10, 10, 30 });
                
                // DefaultCell alignment applies to each Phrase cell added after it is set, so it
                // is switched before each run of columns that needs a different alignment.
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("Cancelled", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("Cancelled By", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("Address Name", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Price", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Cancel Type", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Cancel Notes", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                foreach (var item in data)
                {
                    Font dataFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(new Phrase(item.LastModified.ToString(), dataFont));

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase(item.LastModifiedBy, dataFont));

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(new Phrase(item.OrderNo, dataFont));
                    table.AddCell(new Phrase(item.TicketNo, dataFont));

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase(Convert.ToString(item.DeliveryAddressName), dataFont));
                    table.AddCell(new Phrase(item.Product, dataFont));
                    table.AddCell(new Phrase(item.UnitOfSale, dataFont));
                    // A missing price prints as "0.00"; a value of 12.5 prints as "12.50".
                    table.AddCell(new Phrase(item.PriceValue == null ? "0.00" : item.PriceValue.Value.ToString("0.00"), dataFont));
                    table.AddCell(new Phrase(item.CancellationType, dataFont));
                    table.AddCell(new Phrase(item.CancellationNotes, dataFont));
                }

                PDFDocument.Add(table);
                PDFDocument.Add(new Paragraph(" "));
            }
            catch(Exception e)
            {
                var msg = e.Message;
                throw;
            }
            
        }
    }
}
