/*
 * Builds a landscape A4 PDF report of component usage into an in-memory stream. The constructor
 * binds a Document to a MemoryStream through a PdfWriter and attaches page events that call the
 * shared header and footer renderers. GeneratePDF then opens the document and writes, in order,
 * the optional description, the report parameters, the optional graph and a seven-column table
 * built from the query results. It then closes the document and returns the stream. Create a fresh
 * instance for each report: the document and stream are opened and closed only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Linq.Expressions;
using Zalronia.Core;
using FenbeNia;

using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html.simpleparser;
using System.Web.UI;
using System.Web.UI.DataVisualization.Charting;
using System.Drawing.Imaging;
using static FenbeNia.Transactions.TransactionItemComponentHelper;

namespace Zalronia.Reporting.Modules.RMC
{
    public class PDFComponentUsageReport : PDFBase
    {

        /// <summary>
        /// Writer that ties PDFDocument to DocumentMemoryStream; it is kept for the life of the
        /// instance.
        /// </summary>
        PdfWriter pdfWrite;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// The padding arguments come in left, top, right, bottom order, but the Document
        /// constructor takes left, right, top, bottom, so they are passed on in a different order.
        /// PageSize.A4.Rotate() gives the landscape page.
        /// </summary>
        public PDFComponentUsageReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom,
            bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            // GetInstance must run before PDFDocument.Open, or nothing written to the document
            // reaches the stream.
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When true, closing the document also closes the MemoryStream; MemoryStream.ToArray
            // still works on a closed stream, but reading or seeking it throws.
            pdfWrite.CloseStream = CloseStream;
        }


        /// <summary>
        /// ReportTitle is assigned before the document is opened.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, IQueryable<TransactionItemComponentUsage> data, Dictionary<string, string> reportParamaters)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // ReportParamaters must not be null, or Count throws. Each pair is added inline as
            // "key : value" followed by five spaces, so all pairs flow along the same lines.
            if (ReportParamaters.Count > 0)
            {
                foreach (var keyValuePair in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(keyValuePair.Key + " : " + keyValuePair.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // A single blank paragraph separates the heading block from what follows, but only if
            // some heading text was written.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            // The graph is scaled to 60% of its size each time this runs.
            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data);

            PDFDocument.Close();

            // An open stream is rewound to 0, so the caller reads the PDF from its start.
            if (!CloseStream)
            {
                this.DocumentMemoryStream.Position = 0;
            }

            return this.DocumentMemoryStream;
        }

        private void GenerateReportData(IQueryable<TransactionItemComponentUsage> data)
        {
            try
            {
                // Seven equal relative widths give each column one seventh of the table, and the
                // table spans 98% of the page width.
                PdfPTable table = CreateTable(new float[] { 15, 15, 15, 15, 15, 15, 15 }, 4, 0.4f, "black");
                table.WidthPercentage = 98;

                table.SetWidths(new float[] { 15, 15, 15, 15, 15, 15, 15 });
                // Each AddCell copies DefaultCell as it is at that moment. The alignment therefore
                // has to be switched before each group: the four text columns are left-aligned,
                // the three quantity columns centred.
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Product Description", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Type", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("Total Requested", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Actual Used", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Difference", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                // The query runs when this loop starts enumerating it. An empty result leaves only
                // the header row.
                foreach (TransactionItemComponentUsage item in data)
                {
                    var contentFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase(item.Product, contentFont));
                    table.AddCell(new Phrase(item.ProductDescription, contentFont));
                    table.AddCell(new Phrase(item.Type.ToString(), contentFont));
                    table.AddCell(new Phrase(item.Unit, contentFont));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // A null quantity prints as an empty cell, not as 0.
                    table.AddCell(new Phrase(item.TotalRequested.HasValue ? item.TotalRequested.Value.ToString() : "", contentFont));
                    table.AddCell(new Phrase(item.ActualUsed.HasValue ? item.ActualUsed.Value.ToString() : "", contentFont));
                    table.AddCell(new Phrase(item.Difference.HasValue ? item.Difference.Value.ToString() : "", contentFont));
                }

                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// OnStartPage and OnEndPage fire for every page, so each page gets the shared header and
        /// footer.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
