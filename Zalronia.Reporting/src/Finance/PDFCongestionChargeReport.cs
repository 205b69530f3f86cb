/*
 * Builds an A4 PDF in memory that lists grouped transactions as one two-column table (date,
 * vehicle) per group, each ending with a row giving the group name and quantity. The constructor
 * creates the document, memory stream and writer, and attaches a page event handler that renders a
 * header as each page starts and a footer as it ends. GeneratePDF then opens the document and
 * writes the optional description, parameter pairs and graph. It adds the group tables and closes
 * the document, so each instance produces one report.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using FenbeNia.Transactions;
using FenbeNia;
using System.IO;
using FenbeNia.Prices;

namespace Zalronia.Reporting.Finance
{
    public class PDFCongestionChargeReport : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// Attached to the writer in the constructor, so iTextSharp calls it for every page the
        /// document starts and ends.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            #region On MEthods

            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
            #endregion
        }

        /// <summary>
        /// Static and shared by every instance; the page event handler uses the writer it is given.
        /// </summary>
        private static PdfWriter pdfWrite;
        private iTextSharp.text.BaseColor textColor = BaseColor.BLACK;
        public PDFCongestionChargeReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes margins as left, right, top, bottom, so the constructor's top and
            // right arguments are passed in that order here.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            var writer = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite = writer;

            writer.PageEvent = new itsEvents();

            // When false, closing the document leaves the memory stream open so GeneratePDF can
            // rewind and return it; when true the writer closes the stream with the document.
            CloseStream = closeWriterOpen;
            writer.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<TransactionReportHelper.GroupedHeaderOut> data, Dictionary<string, string> reportParamaters)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            // Opening starts the first page, which fires OnStartPage and draws the header before
            // any content.
            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // reportParamaters must not be null; an empty dictionary skips this block. Each pair
            // is written as a "key : value" chunk followed by spaces, so pairs run along one line
            // and wrap like text.
            if (ReportParamaters.Count > 0)
            {
                foreach (var param in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(param.Key + " : " + param.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // The blank paragraph separating the description and parameters from the tables is
            // added only when at least one of them was written.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                // The graph image is scaled to 60% of its size before placing.
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data);

            // Closing ends the last page, which fires OnEndPage for its footer, and finishes the
            // PDF in the stream.
            PDFDocument.Close();

            if (!CloseStream)
            {
                //Rewind back to the stream 
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<TransactionReportHelper.GroupedHeaderOut> data)
        {
            try
            {

                foreach (var item in data)
                {
                    // Each group gets its own table with two equal columns (10:10 gives each half
                    // the width).
                    PdfPTable datatable = CreateTable(new[] { 10f, 10f }, 4, 0.4f, "black");

                    #region Table Header
                    datatable.WidthPercentage = 98;
                    datatable.SetWidths(new[] { 10f, 10f });
                    datatable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    datatable.AddCell(new iTextSharp.text.Phrase("Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    datatable.AddCell(new iTextSharp.text.Phrase("Vehicle", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    #endregion

                    foreach (var transaction in item.Transactions)
                    {
                        iTextSharp.text.Font font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                        datatable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        datatable.AddCell(new iTextSharp.text.Phrase(transaction.Date, font));
                        datatable.AddCell(new iTextSharp.text.Phrase(transaction.Registration, font));
                    }

                    datatable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // The closing row spans both columns, for example "Grouped: North, Qty: 3".
                    // The quantity is taken from the group, not counted from its transactions.
                    var groupedNameCell = new PdfPCell(new Phrase("Grouped: " + item.GroupedName + ", Qty: " + item.Quantity.ToString(), FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    groupedNameCell.Colspan = 2;
                    groupedNameCell.Padding = 10f;
                    datatable.AddCell(groupedNameCell);
                    datatable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    PDFDocument.Add(datatable);
                    // The blank paragraph spaces consecutive group tables apart.
                    PDFDocument.Add(new Paragraph(" "));
                }

            }

            catch (Exception ex)
            {
                string mes = ex.Message;
                // A bare throw keeps the original stack trace, so a failure in any group aborts
                // the whole report.
                throw;
            }
        }
    }
}
