/*
 * Produces a landscape A4 enquiry report as a PDF in a MemoryStream. The constructor wires the
 * Document to the stream through a PdfWriter carrying itsEvents, which draws a header and footer
 * on each page. A caller may set ReportDescription and ReportParamaters, then calls GeneratePDF
 * once. GeneratePDF writes the description and one line of parameters, then adds a ten-column
 * table whose first row holds Enquiry No and Date headings. It closes the document and returns the
 * stream, rewound when it is left open.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using Zalronia.Core;
using Zalronia.DataBase;

namespace Zalronia.Reporting.Modules.Haz.Enquiries
{
    public class PDFEnquiry : PDFBase
    {

        public Dictionary<string, string> ReportParamaters { get; set; }
        /// <summary>
        /// The writer bound to this instance's document.
        /// </summary>
        PdfWriter pdfWrite;

        /// <summary>
        /// Document takes margins as left, right, top, bottom, so the parameters are passed in that
        /// order rather than as declared.
        /// </summary>
        public PDFEnquiry(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            ReportParamaters = new Dictionary<string, string>();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Each instance yields one PDF: Close at the end leaves the document refusing further
        /// content.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle)
        {
            ReportTitle = reportTitle;
            PDFDocument.Open();

            if (!String.IsNullOrEmpty(ReportDescription))
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(standardFont, 8, Font.NORMAL)));

            if (ReportParamaters.Count > 0)
            {
                // Each entry is a Chunk added straight to the document, so entries run along one
                // line. For example, {From: A, To: B} prints "From : A     To : B     ".
                foreach (KeyValuePair<string, string> kvp in ReportParamaters)
                    PDFDocument.Add(new Chunk(kvp.Key + " : " + kvp.Value + "     ", FontFactory.GetFont(standardFont, 8, Font.NORMAL)));
            }

            if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                PDFDocument.Add(new Paragraph(" "));

            GenerateReportData();

            PDFDocument.Close();

            // A closed MemoryStream rejects a Position change, so the stream is rewound only when
            // it stays open.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }


        private void GenerateReportData()
        {

            try
            {
                PDFDocument.Add(new Paragraph(" "));

                // The ten relative widths sum to 100, so each is a percentage of the table width.
                // The sixth column gets 32 percent of a table that spans 98 percent of the space
                // between the margins.
                PdfPTable Table = CreateTable(new float[] { 7f, 7f, 7f, 8f, 6f, 32f, 10f, 10f, 7f, 6f }, 4, 0.4f, "black");

                Table.WidthPercentage = 98;
                Table.SetWidths(new float[] { 7f, 7f, 7f, 8f, 6f, 32f, 10f, 10f, 7f, 6f });
                Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The two headings are added while DefaultCell is centred, so both are centred.
                // Alignment is reset to left before CompleteRow pads the other eight cells with
                // copies of DefaultCell, which keeps the row from being dropped as incomplete.
                Table.AddCell(new Phrase("Enquiry No", FontFactory.GetFont(standardFont, 8, Font.BOLD, BaseColor.BLACK)));
                Table.AddCell(new Phrase("Date", FontFactory.GetFont(standardFont, 8, Font.BOLD, BaseColor.BLACK)));                
                Table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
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

        /// <summary>
        /// Header and footer hooks for every page. The header and footer both take the writer
        /// iTextSharp passes in.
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
