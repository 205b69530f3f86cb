/*
 * Builds a portrait A4 product margin report as an in-memory PDF. The constructor ties the
 * document to a MemoryStream through the instance's own PdfWriter and attaches page events that
 * render the header and footer on each page. GeneratePDF stores the title, parameters and a chart
 * image, then writes the description, the parameter line and any ReportGraph. It then adds an
 * account table and a captioned chart table, and closes the document before returning the stream.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using OfficeOpenXml;
using FenbeNia;
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia.Finance;
using Zalronia.Core;
using FenbeNia.Transactions;

namespace Zalronia.Reporting.Finance
{
    public class PDFProductMarginReport : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        private BaseColor textColor = BaseColor.BLACK;
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// Each instance holds its own writer; the page events below use the writer passed to them.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Chart image handed to GeneratePDF and shown in the chart table at 50% scale. It is
        /// separate from ReportGraph, which is placed above the account table at 60%.
        /// </summary>
        private iTextSharp.text.Image Graph;
        /// <summary>
        /// Margins are passed to Document in its left, right, top, bottom order. CloseStream
        /// decides whether closing the document also closes the MemoryStream.
        /// </summary>
        public PDFProductMarginReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {

            // Initialization the finais flies
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            // Initialization the memory stream
            DocumentMemoryStream = new MemoryStream();
            // PdfWriter 
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            pdfWrite.PageEvent = new itsEvents();

            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Uses the writer argument, which belongs to the document being rendered.
                RenderHeader(document, writer);

            }
            public override void OnEndPage(PdfWriter writer, Document document)
            {

                RenderFooter(document, writer);
            }
        }

        /// <summary>
        /// reportParamaters must not be null, because its Count is read. graph may be null. When
        /// CloseStream is false, the stream is rewound to 0 so it can be read from the start.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, MarginReportHelper.ReportDataOut data, iTextSharp.text.Image graph, Dictionary<string, string> reportParamaters)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            Graph = graph;

            // Open document to writable 
            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }
            if (ReportParamaters.Count > 0)
            {
                foreach (var param in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(param.Key + " : " + param.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                PDFDocument.Add(new Paragraph(" "));

            // ScalePercent changes the Image object held in ReportGraph itself, so a later use of
            // the same image keeps the 60% scale.
            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data);

            PDFDocument.Close();
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;

        }


        #region "Generate report metodes"
        /// <summary>
        /// Writes a bordered four-column table with relative widths 20, 50, 10, 10: one bold
        /// heading row, then one row per grouped entry. A one-column table with no border follows,
        /// holding a caption and the chart.
        /// </summary>
        private void GenerateReportData(MarginReportHelper.ReportDataOut report)
        {


            float[] header_dimensions = new float[] { 20, 50, 10, 10 };
            PdfPTable infoTable = CreateTable(header_dimensions, 4, 0.4f, "black");
            infoTable.WidthPercentage = 98;
            infoTable.SetWidths(new float[] { 20, 50, 10, 10 });

            infoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            infoTable.AddCell(new Phrase("Account Code", FontFactory.GetFont("Helvetica", (float)8, Font.BOLD, BaseColor.BLACK)));
            infoTable.AddCell(new Phrase("Account Name", FontFactory.GetFont("Helvetica", (float)8, Font.BOLD, BaseColor.BLACK)));
            infoTable.AddCell(new Phrase("Quantity", FontFactory.GetFont("Helvetica", (float)8, Font.BOLD, BaseColor.BLACK)));
            infoTable.AddCell(new Phrase("Gross", FontFactory.GetFont("Helvetica", (float)8, Font.BOLD, BaseColor.BLACK)));


            // GroupedName4 fills Account Code and GroupedName1 fills Account Name. SellTotal is
            // formatted with the current culture's currency format; for example, 1234.5 becomes
            // £1,234.50 under en-GB. An empty Data list leaves only the heading row.
            foreach (MarginReportHelper.GroupedHeaderOut header in report.Data)
            {

                Font f = FontFactory.GetFont("Helvetica", (float)7, Font.NORMAL, BaseColor.BLACK);
                infoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                infoTable.AddCell(new Phrase(header.GroupedName4, f));
                infoTable.AddCell(new Phrase(header.GroupedName1, f));
                infoTable.AddCell(new Phrase((header.Quantity).ToString(), f));
                infoTable.AddCell(new Phrase(String.Format("{0:C}", header.SellTotal), f));

            }


            PDFDocument.Add(infoTable);
            PDFDocument.Add(new Paragraph(" "));




            PdfPTable chartTable = CreateTable(new float[] { 100 }, 4, 0f, "none");
            chartTable.WidthPercentage = 98;
            chartTable.SetWidths(new float[] { 100 });


            chartTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            Font f2 = FontFactory.GetFont("Helvetica", (float)8, Font.BOLD, BaseColor.BLACK);

            chartTable.AddCell(new Phrase("Total Account Turnover Over Month", f2));
            // Without a graph, a blank cell is added instead, so the table still has a row under
            // the caption. ScalePercent changes the caller's Image object.
            if (Graph != null)
            {
                Graph.ScalePercent(50f);
                chartTable.AddCell(Graph);
            }
            else
            { chartTable.AddCell(new Phrase(" ")); }

            PDFDocument.Add(chartTable);
            PDFDocument.Add(new Paragraph(" "));

        }
        #endregion
    }
}
