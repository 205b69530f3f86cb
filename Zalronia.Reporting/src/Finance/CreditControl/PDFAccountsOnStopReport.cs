/*
 * Builds a portrait A4 PDF listing accounts that are on stop, showing when each was stopped and by
 * whom. The data goes into a single in-memory stream. The constructor ties together the document,
 * the stream, the writer and the page events. GeneratePDF writes the description, the parameter
 * line and any graph, then calls GenerateReportData for the four-column table and closes the
 * document. The title and description are static PDFBase members, shared across all report
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using FenbeNia.Finance.CreditControl;

namespace Zalronia.Reporting.Finance.CreditControl
{
    public class PDFAccountsOnStopReport : PDFBase
    {

        /// <summary>
        /// The writer of this instance's document; the page events use the writer of their own
        /// report.
        /// </summary>
        PdfWriter pdfWrite;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }


        BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Unlike the balance reports the page is portrait; the margin arguments are reordered from
        /// left, top, right, bottom to the Document constructor's left, right, top, bottom.
        /// </summary>
        public PDFAccountsOnStopReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, (float)paddingLeft, (float)paddingRight, (float)paddingTop, (float)paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When true, closing the document also closes DocumentMemoryStream, so the caller must
            // use ToArray on the returned stream.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Opens and closes PDFDocument, so it runs once per instance; reportParamaters must be
        /// non-null.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<FenbeNia.AccountHelper.AccountOut> data, Dictionary<string, string> reportParamaters)
        {
            PDFBase.ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            PDFDocument.Open();
            if (!string.IsNullOrEmpty(PDFBase.ReportDescription))
            {
                PDFDocument.Add(new Paragraph(PDFBase.ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));

            }
            if (ReportParamaters.Count > 0)
            {
                foreach (var item in ReportParamaters)
                {
                    // Parameters run inline as "Key : Value" chunks separated by five spaces.
                    PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
                }
            }
            if (!string.IsNullOrEmpty(PDFBase.ReportDescription) || ReportParamaters.Count > 0)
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
            // Rewinding a closed MemoryStream would throw, hence the check.
            if (!CloseStream)
            {
                // Set the MemoryStream's starting pointer to the start of the stream
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

       


        /// <summary>
        /// Any error is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<FenbeNia.AccountHelper.AccountOut> data)
        {
            //generate report rows ect
            try
            {
                // Four equal relative widths, so each column gets a quarter of the 98%-wide table.
                PdfPTable datatable = CreateTable(new float[] { 25f, 25f, 25f, 25f }, 4f, 0.4f, "black");
                datatable.WidthPercentage = 98f;
                datatable.SetWidths(new float[] { 25f, 25f, 25f, 25f, });
                datatable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                Font textFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
                // These four cells fill the first row; each account below adds four more.
                datatable.AddCell(new Phrase("AccountNo", textFont));
                datatable.AddCell(new Phrase("Account Name", textFont));
                datatable.AddCell(new Phrase("Set On Stop", textFont));
                datatable.AddCell(new Phrase("Set On Stop By", textFont));

                foreach (var dataRow in data)
                {
                    Font textFontData = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                    datatable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    datatable.AddCell(new Phrase(dataRow.AccountNo, textFontData));
                    datatable.AddCell(new Phrase(dataRow.Name, textFontData));
                    // A missing date becomes an empty cell, so the row still has four cells. A
                    // present one uses the current culture's default date and time format.
                    datatable.AddCell(new Phrase((dataRow.SetOnStop.HasValue)? dataRow.SetOnStop.Value.ToString() : "", textFontData));
                    datatable.AddCell(new Phrase(dataRow.SetOnStopBy, textFontData));
                }
                PDFDocument.Add(datatable);

                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                throw;
            }


        }


        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// The header is drawn as each page starts and the footer as it ends, both through
            /// static PDFBase methods, since itsEvents holds no report instance.
            /// </summary>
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
