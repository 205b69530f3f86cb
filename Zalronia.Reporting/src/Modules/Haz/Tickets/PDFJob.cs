/*
 * Produces a landscape A4 PDF in memory whose body is a ten-column table headed by the job or
 * ticket number and the date. GeneratePDF stores the title and opens the document. It writes the
 * optional description and parameter pairs, then GenerateReportData adds the table. Finally the
 * document is closed and the stream returned. Page events call the shared header and footer
 * renderers on every page.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing.Imaging;

using iTextSharp.text;
using iTextSharp.text.pdf;


namespace Zalronia.Reporting.Modules.Haz.Tickets
{
    public class PDFJob : PDFBase
    {
        /// <summary>
        /// Each instance has its own writer; the header event draws through the writer it is
        /// handed.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Printed as inline "key : value" chunks above the table; when empty, nothing is printed
        /// and no spacer is added.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }

        public PDFJob(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Margins are passed to Document in the order left, right, top, bottom.
            this.PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new System.IO.MemoryStream();
            ReportParamaters = new Dictionary<string, string>();
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // True makes the writer close the stream as the document closes; false keeps it open
            // for the rewind at the end of GeneratePDF.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle)
        {
            // Stored before Open so it is in place before any page event can draw the header.
            ReportTitle = reportTitle;

            PDFDocument.Open();

            // Report Description Below Header
            if (!string.IsNullOrEmpty(ReportDescription))
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));

            // Report Paramaters Below Header
            if (ReportParamaters.Count > 0)
            {
                foreach (KeyValuePair<string, string> pair in ReportParamaters)
                    PDFDocument.Add(new Chunk(pair.Key + " : " + pair.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // The spacer paragraph ends the inline parameter chunks; it is added only when a
            // description or parameters were written.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                PDFDocument.Add(new Paragraph(" "));

            // Report data
            GenerateReportData();

            PDFDocument.Close();

            // Rewinding a stream the writer has already closed would throw, hence the guard.
            if (this.CloseStream == false)
                this.DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        private void GenerateReportData()
        {

            try
            {

                PDFDocument.Add(new Paragraph(" "));

                // Ten relative widths that sum to 100; the 32 gives the sixth column about a third
                // of the table.
                PdfPTable table = CreateTable(new float[] { 7, 7, 7, 8, 6, 32, 10, 10, 7, 6 }, 4, 0.4f, "black");
                table.WidthPercentage = 98;
                table.SetWidths(new float[] { 7, 7, 7, 8, 6, 32, 10, 10, 7, 6 });

                // HEADERS
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("Job/Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // Only two header cells were added, so CompleteRow pads the remaining eight with
                // default cells to finish the row.
                table.CompleteRow();

                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
        }

        // PAGE EVENTS
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Fires as each page begins, including the first page started by Open.
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
    }
}
