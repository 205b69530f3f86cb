/*
 * Produces a landscape A4 PDF in memory holding an optional description, the parameter pairs and a
 * ten-column table headed by the enquiry or ticket number and the date. The steps run in a fixed
 * order: the title is stored and the document opened. The preamble and table are added, then the
 * document is closed. The stream is rewound if it is still open and returned. Every page runs the
 * shared header renderer as it starts and the footer renderer as it ends.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing.Imaging;

using iTextSharp.text;
using iTextSharp.text.pdf;


namespace Zalronia.Reporting.Modules.Haz.Tickets
{
    public class PDFTicket : PDFBase
    {
        /// <summary>
        /// The writer of this instance.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Each entry is written as "key : value" on the line under the description; an empty
        /// dictionary writes nothing there.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }

        public PDFTicket(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Landscape A4; the constructor's top and right arguments swap places to fit
            // Document's left, right, top, bottom order.
            this.PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new System.IO.MemoryStream();
            ReportParamaters = new Dictionary<string, string>();
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // Passed to the writer: true closes the memory stream on Close, false leaves it
            // readable.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle)
        {
            // Set before Open because page events, which can only start once the document is open,
            // draw the header.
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

            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                PDFDocument.Add(new Paragraph(" "));

            // Report data
            GenerateReportData();

            PDFDocument.Close();

            // The stream is rewound only while it is still open, so the caller reads from the
            // first byte.
            if (this.CloseStream == false)
                this.DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        private void GenerateReportData()
        {

            try
            {

                PDFDocument.Add(new Paragraph(" "));

                // Relative widths summing to 100 across ten columns, with the sixth column widest
                // at 32.
                PdfPTable table = CreateTable(new float[] { 7, 7, 7, 8, 6, 32, 10, 10, 7, 6 }, 4, 0.4f, "black");
                table.WidthPercentage = 98;
                table.SetWidths(new float[] { 7, 7, 7, 8, 6, 32, 10, 10, 7, 6 });

                // HEADERS
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("Enquiry/Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // The header row has two real cells; CompleteRow fills the other eight so the row
                // is closed.
                table.CompleteRow();

                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                // The exception is rethrown unchanged, keeping its stack trace.
                throw;
            }
        }

        // PAGE EVENTS
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Runs at the start of every page, the first one included.
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
    }
}
