/*
 * Turns every table in a DataSet into a generic table in a landscape A4 PDF held in memory,
 * followed by an optional graph image. GeneratePDF sets the shared title, then writes the
 * description, parameters and the base ReportGraph at the top. GenerateReportData renders each
 * DataTable with its column names as headings. GenerateColumns turns the caller's comma-separated
 * widths into relative column widths, for the first table only. itsEvents draws the header and
 * footer from the base render methods on every page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;


namespace Zalronia.Reporting.Generator
{
    public class PDFGeneratorReport : PDFBase
    {
        /// <summary>
        /// Per instance, so each report keeps its own writer; the page events use the writer
        /// they are given.
        /// </summary>
        PdfWriter pdfWrite;

        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        /// <summary>
        /// Holds the image passed to GeneratePDF. It is drawn after all tables, whereas the base
        /// ReportGraph is drawn before them.
        /// </summary>
        Image Graph;

        private BaseColor textColor = BaseColor.BLACK;

        public PDFGeneratorReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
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
        /// Page hooks run inside iTextSharp; they are nested so they can reach the base render
        /// methods.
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

        /// <summary>
        /// reader and reportParamaters must not be null; graph may be null, in which case no
        /// closing image is drawn.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle,
            string reportColumnWidths,
            DataSet reader,
            Image graph,
            Dictionary<string, string> reportParamaters)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            Graph = graph;

            PDFDocument.Open();

            // See if we need to add report description
            // This would add extra infomation such as Date From, Date To and Tenancy
            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // Add report parameters
            if (ReportParamaters.Count > 0)
            {
                foreach (KeyValuePair<string, string> param in ReportParamaters)
                {
                    PDFDocument.Add(new iTextSharp.text.Chunk(param.Key + " : " + param.Value + "     ", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(reader, reportColumnWidths);

            PDFDocument.Close();

            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        private void GenerateReportData(DataSet data, string reportColumnWidths)
        {

            // Font sizes come from the base class, so every table in the DataSet shares them.
            Font headerFont = FontFactory.GetFont("Helvetica", TableHeaderFontSize, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);
            Font regularFont = FontFactory.GetFont("Helvetica", TableContentFontSize, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

            for (int tableIndex = 0; tableIndex < data.Tables.Count; tableIndex++)
            {
                // The caller's widths apply to the first table only. Later tables may have other
                // columns, so they fall back to equal widths.
                if (tableIndex > 0)
                {
                    reportColumnWidths = "";
                }

                // With a widths string, the column count comes from the number of entries in it,
                // not from the DataTable, so the string must list one width per column of the
                // first table.
                iTextSharp.text.pdf.PdfPTable table = CreateTable(GenerateColumns(reportColumnWidths, data.Tables[tableIndex].Columns.Count), 4, 0.4f, "black");
                table.WidthPercentage = 98;

                string[] columnWidths = new string[data.Tables[tableIndex].Columns.Count];

                // Add the headers
                for (int w = 0; w < data.Tables[tableIndex].Columns.Count; w++)
                {
                    string header = data.Tables[tableIndex].Columns[w].ColumnName;

                    // A column name containing the marker [b] prints as an empty heading, but its
                    // column is kept.
                    if (header.Contains("[b]"))
                    {
                        header = "";
                    }

                    table.AddCell(new iTextSharp.text.Phrase(header, headerFont));
                }

                // Get and display contents of the table here
                for (int r = 0; r < data.Tables[tableIndex].Rows.Count; r++)
                {
                    DataRow row = data.Tables[tableIndex].Rows[r];

                    for (int c = 0; c < data.Tables[tableIndex].Columns.Count; c++)
                    {
                        // ToString turns database nulls into empty text. Each row adds one cell
                        // per column, so rows stay aligned with the headings.
                        string cellValue = row[c].ToString();
                        if (cellValue.Contains("[b]"))
                        {
                            cellValue = "";
                        }
                        table.AddCell(new iTextSharp.text.Phrase(cellValue, regularFont));
                    }
                }

                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));
            }

            // The image is wrapped in a one-cell table at 98% width so it can be centred like the
            // data tables.
            if (Graph != null)
            { // A graph was supplied
                iTextSharp.text.pdf.PdfPTable graphTable = CreateTable(new float[] { 100 }, 4, 0, "none");
                graphTable.WidthPercentage = 98;
                graphTable.SetWidths(new float[] { 100 });
                graphTable.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;

                iTextSharp.text.Font graphFont = FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);

                // The scale is relative to the image's original size, so it is drawn at 50%.
                Graph.ScalePercent(50);

                graphTable.AddCell(Graph);

                PDFDocument.Add(graphTable);
            }

            PDFDocument.Add(new Paragraph(" "));
        }

        /// <summary>
        /// For example, "10,20,30" gives {10, 20, 30}. An empty or null string with a columnCount
        /// of 4 gives {10, 10, 10, 10}, so every column gets an equal share.
        /// </summary>
        private float[] GenerateColumns(string reportColumnWidths, int columnCount)
        {
            List<float> columns = new List<float>();

            if (!string.IsNullOrEmpty(reportColumnWidths))
            {
                string[] columnWidths = reportColumnWidths.Split(',');

                foreach (string column in columnWidths)
                {
                    // Convert.ToInt32 allows spaces around each number, so "10, 20" works. A
                    // non-integer entry throws a FormatException, which GeneratePDF does not
                    // catch.
                    columns.Add(Convert.ToInt32(column));
                }
            }
            else
            {
                for (int w = 0; w < columnCount; w++)
                {
                    columns.Add(10);
                }
            }
            return columns.ToArray();
        }

    }
}
