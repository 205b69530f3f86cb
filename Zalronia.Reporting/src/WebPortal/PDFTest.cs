/*
 * Builds a landscape A4 test PDF in memory and returns its stream, using members inherited from
 * PDFBase for the document, the stream and the title. The constructor creates the document, stream
 * and writer and attaches itsEvents, which calls RenderHeader and RenderFooter as each page starts
 * and ends. GeneratePDF then opens, fills and closes the document, so an instance produces one
 * PDF.
 */
using FenbeNia.Modules.Materials;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Collections.Generic;
using System.IO;

namespace Zalronia.Reporting
{
    namespace WebPortal
    {
        public class PDFTest : PDFBase
        {
            public Dictionary<string, string> ReportParamaters { get; set; }
            public Dictionary<int, string> ReportDataHeaders { get; set; }
            public Dictionary<int, string> ReportDataFooters { get; set; }
            public string ReportDataHeader { get; set; }

            /// <summary>
            /// The writer created for this instance's document.
            /// </summary>
            private PdfWriter pdfWrite;

            private BaseColor textColor = BaseColor.BLACK;

            public PDFTest(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom,
                                   bool closeWriterOpen)
            {
                // Rotate gives landscape; Document takes its margins as left, right, top, bottom,
                // hence the reordered arguments.
                PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight,
                                           paddingTop, paddingBottom);
                DocumentMemoryStream = new MemoryStream();
                ReportParamaters = new Dictionary<string, string>();
                pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
                pdfWrite.PageEvent = new itsEvents();
                // When false, closing the document leaves DocumentMemoryStream open so it can be
                // rewound and returned.
                pdfWrite.CloseStream = closeWriterOpen;
            }

            public MemoryStream GeneratePDF(string reportTitle,
                                            Dictionary<string, string> paramsValues,
                                            DispatchOverviewHelper.DispatchOverviewDataOut data)
            {
                ReportTitle = reportTitle;
                // Replaces the empty dictionary made in the constructor with the caller's
                // dictionary.
                ReportParamaters = paramsValues;

                PDFDocument.Open();
                

                PDFDocument.Add(new Paragraph("HELLO WORLD", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                PDFDocument.Add(new Paragraph("HELLO WORLD", FontFactory.GetFont("Helvetica", 15, Font.NORMAL)));
                PDFDocument.Add(new Paragraph("HELLO WORLD", FontFactory.GetFont("Helvetica", 25, Font.NORMAL)));
                PDFDocument.Close();

                try
                {
                    // Rewinds so the caller reads from the start. If the writer closed the stream,
                    // setting Position on the disposed MemoryStream throws, and the empty catch
                    // swallows it, so a closed stream is returned.
                    DocumentMemoryStream.Position = 0;
                }
                catch
                {
                }

                return DocumentMemoryStream;
            }

            /// <summary>
            /// Page event handler attached in the constructor; it runs once at the start and once
            /// at the end of every page.
            /// </summary>
            public class itsEvents : PdfPageEventHelper
            {
                public override void OnStartPage(iTextSharp.text.pdf.PdfWriter writer, Document document)
                {
                    RenderHeader(document, writer);
                }

                public override void OnEndPage(iTextSharp.text.pdf.PdfWriter writer, Document document)
                {
                    RenderFooter(document, writer);
                }
            }


        }
    }
}
