/*
 * Builds a portrait A4 product turnover PDF in memory. The constructor ties a Document to a
 * PdfWriter over a MemoryStream and attaches page events that draw a header and footer on each
 * page. GeneratePDF then opens the document and writes the optional description, the parameter
 * line and the inherited ReportGraph. GenerateReportData adds a four-column product table and a
 * one-column chart table holding the graph argument. GeneratePDF finally closes the document and
 * returns the stream, so the expected call order is the constructor followed by a single
 * GeneratePDF.
 */
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia.Transactions;

namespace Zalronia.Reporting.Finance
{
    public class PDFProductTurnoverReport : PDFBase
    {
        /// <summary>
        /// Each instance keeps its own writer.
        /// </summary>
        PdfWriter pdfWrite;
        /// <summary>
        /// Image passed to GeneratePDF, kept apart from the inherited ReportGraph;
        /// GenerateReportData places it at 50 percent inside the chart table.
        /// </summary>
        iTextSharp.text.Image Graph;
        public Dictionary<string, string> ReportParamaters { get; set; }

        public Dictionary<int, string> ReportDataHeaders { get; set; }

        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }

        BaseColor textColor = BaseColor.BLACK;

        public PDFProductTurnoverReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes its margins as left, right, top, bottom, so the constructor's left,
            // top, right, bottom arguments are reordered here.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When closeWriterOpen is true the writer closes the MemoryStream along with the
            // document; when false the stream stays open so GeneratePDF can rewind it for the
            // caller.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, TransactionReportHelper.ReportDataOut data, iTextSharp.text.Image graph, Dictionary<string, string> reportParamaters)
        {
            // Title and parameters are stored before Open, so they are in place before any page is
            // started.
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            Graph = graph;
            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // ReportParamaters must not be null, since Count is read here and again below; an
            // empty dictionary just skips the parameter line.
            if (ReportParamaters.Count > 0)
            {
                foreach (var item in ReportParamaters)
                {
                    // Each pair is added as a Chunk rather than a Paragraph, so the pairs run on
                    // along one line, spaced by the trailing blanks, e.g. "Site : North     Type :
                    // All     ".
                    PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }

            }

            // This blank paragraph ends the inline parameter line and leaves a gap, but only when
            // something was written above it.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60);
                PDFDocument.Add(ReportGraph);
            }
            GenerateReportData(data);

            PDFDocument.Close();
            // Position cannot be set on a stream the writer has already closed, so the rewind to 0
            // happens only when the stream was left open.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        void GenerateReportData(TransactionReportHelper.ReportDataOut report)
        {
            // Relative widths summing to 90: Code gets 20/90, about 22 percent of the table,
            // Product about 56 percent, and Quantity and Nett about 11 percent each.
            float[] widths = new float[] { 20f, 50f, 10f, 10f };
            PdfPTable table = CreateTable(widths, 4f, 0.4f, "black");
            table.WidthPercentage = 98;
            table.SetWidths(widths);
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            // Cells fill rows left to right, four per row, so these four headings form the first
            // row and every data row below must also add exactly four cells.
            table.AddCell(new Phrase("Code", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            table.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            table.AddCell(new Phrase("Quantity", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            table.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            foreach (var item in report.Data)
            {
                Font f = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase(item.GroupedName, f));
                table.AddCell(new Phrase(item.GroupedName1, f));
                table.AddCell(new Phrase(item.Quantity.ToString(), f));
                // {0:C} formats NettValue as currency using the current thread's culture, so the
                // symbol and separators follow that culture.
                table.AddCell(new Phrase(string.Format("{0:C}", item.NettValue), f));
            }

            PDFDocument.Add(table);
            PDFDocument.Add(new Paragraph(" "));

            // The caption and the chart sit in one centred column as two rows of a single table.
            PdfPTable ChartTable = CreateTable(new float[]{ 100f}, 4f, 0f, "none");
            ChartTable.WidthPercentage = 98;
            ChartTable.SetWidths(new float[] { 100f });

            ChartTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            Font header = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
            ChartTable.AddCell(new Phrase("Total Product Turnover Over Month",header));

            // When Graph is null a blank cell fills the second row in place of the image.
            if (Graph != null)
            {
                Graph.ScalePercent(50);
                ChartTable.AddCell(Graph);
            }

            else
                ChartTable.AddCell(new Phrase(" "));

            PDFDocument.Add(ChartTable);
            PDFDocument.Add(new Paragraph(" "));
        }



        /// <summary>
        /// Page event handler attached by the constructor: iText calls OnStartPage as each page
        /// begins and OnEndPage as it ends, and both pass the writer and document they receive on
        /// to RenderHeader and RenderFooter.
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
