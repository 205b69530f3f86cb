/*
 * Builds a landscape A4 hazardous waste conformance document as a PDF in a MemoryStream. The
 * constructor binds the Document, the stream and a PdfWriter, and attaches itsEvents, whose hooks
 * draw a header and footer on every page. Callers may then fill ReportDescription and
 * ReportParamaters and call GeneratePDF once. GeneratePDF opens the document, writes the optional
 * preamble, adds the ten-column heading table through GenerateReportData, closes the document and
 * returns the stream.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using Zalronia.Core;
using Zalronia.DataBase;

namespace Zalronia.Reporting.Modules.Haz.Conformance
{
    public class PDFConformance : PDFBase
    {

        public Dictionary<string, string> ReportParamaters { get; set; }
        /// <summary>
        /// Each instance has its own writer. itsEvents draws the header with the writer it is
        /// handed.
        /// </summary>
        PdfWriter pdfWrite;

        /// <summary>
        /// Document takes margins as left, right, top, bottom, so the parameters are passed in that
        /// order rather than as declared.
        /// </summary>
        public PDFConformance(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            ReportParamaters = new Dictionary<string, string>();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When true, the writer closes DocumentMemoryStream as the document closes.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle)
        {
            ReportTitle = reportTitle;
            PDFDocument.Open();

            if (!String.IsNullOrEmpty(ReportDescription))
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(standardFont, 8, Font.NORMAL)));

            // Each entry is a Chunk added straight to the document, so all entries share one line.
            // For example, {Site: A, Bin: 3} prints "Site : A     Bin : 3     ". ReportParamaters
            // must not be null, because Count is read here.
            if (ReportParamaters.Count > 0)
            {
                foreach (KeyValuePair<string, string> kvp in ReportParamaters)
                    PDFDocument.Add(new Chunk(kvp.Key + " : " + kvp.Value + "     ", FontFactory.GetFont(standardFont, 8, Font.NORMAL)));
            }

            if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                PDFDocument.Add(new Paragraph(" "));

            GenerateReportData();

            PDFDocument.Close();

            // A closed MemoryStream rejects a Position change, so the stream is rewound only when
            // it stays open, and the caller then reads from the start.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }


        private void GenerateReportData()
        {

            try
            {
                PDFDocument.Add(new Paragraph(" "));

                // The ten relative widths sum to 100, so each is a percentage of the table: the
                // sixth column gets 32 percent of a table 98 percent as wide as the space between
                // the margins.
                PdfPTable Table = CreateTable(new float[] { 7f, 7f, 7f, 8f, 6f, 32f, 10f, 10f, 7f, 6f }, 4, 0.4f, "black");

                Table.WidthPercentage = 98;
                Table.SetWidths(new float[] { 7f, 7f, 7f, 8f, 6f, 32f, 10f, 10f, 7f, 6f });
                Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                Table.AddCell(new Phrase("Hazardous Waste Conformance Document", FontFactory.GetFont(standardFont, 10, Font.BOLD)));
                Table.AddCell(new Phrase("Date", FontFactory.GetFont(standardFont, 8, Font.BOLD, BaseColor.BLACK)));
                Table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // CompleteRow pads the eight unfilled cells with copies of DefaultCell, which is
                // now left-aligned, so the row is rendered.
                Table.CompleteRow();

                PDFDocument.Add(Table);
                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));

            }
            catch (Exception ex)
            {
                throw;
            }
        }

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
