/*
 * Builds a portrait A4 turnover report as an in-memory PDF, with one table per top-level turnover
 * entry. The constructor ties the document to a MemoryStream through the instance's PdfWriter and
 * attaches page events for the header and footer. GeneratePDF stores the title and parameters,
 * writes the description, the parameter line and any ReportGraph, then renders the turnover data
 * and closes the document. The data is drawn three levels deep: an entry, its TurnoverDetails, and
 * their TurnoverDetails, told apart by row shading.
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
    public class PDFProductTurnoverByAccountAddressReport : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        private BaseColor textColor = BaseColor.BLACK;
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// Each report keeps its own writer, so several reports can be built at a time.
        /// </summary>
        private PdfWriter pdfWrite;


        /// <summary>
        /// Margins are passed to Document in its left, right, top, bottom order. closeWriterOpen
        /// decides whether closing the document also closes the MemoryStream.
        /// </summary>
        public PDFProductTurnoverByAccountAddressReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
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

        /// <summary>
        /// Each callback forwards the page that iText is building to RenderHeader at its start and
        /// to RenderFooter at its end.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // The header uses the writer iText passes in.
                RenderHeader(document, writer);

            }
            public override void OnEndPage(PdfWriter writer, Document document)
            {

                RenderFooter(document, writer);
            }
        }

        /// <summary>
        /// data and reportParamaters must not be null: one is iterated and the other has its Count
        /// read. When CloseStream is false, the stream is rewound to 0 before it is returned.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<TransactionReportHelper.Turnover> data, Dictionary<string, string> reportParamaters)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;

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

            // ReportGraph is scaled to 60% and placed after the intro and before the first
            // turnover table.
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
        /// Each top-level entry gets its own four-column table with relative widths 20, 50, 10, 10.
        /// Each table starts with its own Code, Product, Quantity and Nett heading row. An empty
        /// list adds no tables.
        /// </summary>
        private void GenerateReportData(List<TransactionReportHelper.Turnover> report)
        {
            foreach (TransactionReportHelper.Turnover header in report)
            {

                float[] header_dimensions = new float[] { 20, 50, 10, 10 };
                PdfPTable infoTable = CreateTable(header_dimensions, 4, 0.4f, "black");
                infoTable.WidthPercentage = 98;
                infoTable.SetWidths(new float[] { 20, 50, 10, 10 });

                infoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                infoTable.AddCell(new Phrase("Code", FontFactory.GetFont("Helvetica", (float)8, Font.BOLD, BaseColor.BLACK)));
                infoTable.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", (float)8, Font.BOLD, BaseColor.BLACK)));
                infoTable.AddCell(new Phrase("Quantity", FontFactory.GetFont("Helvetica", (float)8, Font.BOLD, BaseColor.BLACK)));
                infoTable.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", (float)8, Font.BOLD, BaseColor.BLACK)));

                // The entry's own row keeps the table's default background. Quantity is written
                // with ToString. Total uses the current culture's currency format; for example,
                // 99.9 becomes £99.90 under en-GB.
                Font f = FontFactory.GetFont("Helvetica", (float)7, Font.NORMAL, BaseColor.BLACK);
                infoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                infoTable.AddCell(new Phrase(header.Code, f));
                infoTable.AddCell(new Phrase(header.Description, f));
                infoTable.AddCell(new Phrase((header.Quantity).ToString(), f));
                infoTable.AddCell(new Phrase(String.Format("{0:C}", header.Total), f));

                // Second-level rows are shaded WhiteSmoke. The shade is set again on every pass
                // because the inner loop leaves Gainsboro in DefaultCell.
                foreach (TransactionReportHelper.Turnover descriptionHeader in header.TurnoverDetails)
                {

                    infoTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.WhiteSmoke);
                    infoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    infoTable.AddCell(new Phrase(descriptionHeader.Code, f));
                    infoTable.AddCell(new Phrase(descriptionHeader.Description, f));
                    infoTable.AddCell(new Phrase((descriptionHeader.Quantity).ToString(), f));
                    infoTable.AddCell(new Phrase(String.Format("{0:C}", descriptionHeader.Total), f));

                    // Third-level rows take Gainsboro. Only these three levels are drawn;
                    // TurnoverDetails below the third level do not appear.
                    infoTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.Gainsboro);

                    foreach (TransactionReportHelper.Turnover rows in descriptionHeader.TurnoverDetails)
                    {

                        infoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        infoTable.AddCell(new Phrase(rows.Code, f));
                        infoTable.AddCell(new Phrase(rows.Description, f));
                        infoTable.AddCell(new Phrase((rows.Quantity).ToString(), f));
                        infoTable.AddCell(new Phrase(String.Format("{0:C}", rows.Total), f));
                    }

                }

                // The background returns to white before the table is added. The next entry builds
                // a new table through CreateTable.
                infoTable.DefaultCell.BackgroundColor = new BaseColor(System.Drawing.Color.White);
                PDFDocument.Add(infoTable);
                // The blank paragraph after each table spaces one entry's table from the next.
                PDFDocument.Add(new Paragraph(" "));
            }

        }
        #endregion
    }
}
