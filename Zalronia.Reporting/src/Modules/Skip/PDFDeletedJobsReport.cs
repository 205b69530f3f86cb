/*
 * Builds a landscape A4 PDF that lists cancelled skip jobs in an in-memory stream. The constructor
 * ties a PdfWriter and the nested page-event handler to a new document, and PDFBase draws each
 * page's header and footer through that handler. GeneratePDF opens the document and writes the
 * shared description, a line of parameters and an optional graph. It then passes the rows to
 * GenerateReportData, which builds the ten-column table, and closes the document. The document is
 * opened and closed within that one call, so each instance yields one PDF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using static FenbeNia.SkipJobHelper;

using iTextSharp;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Zalronia.Reporting.Modules.Skip
{
    public class PDFDeletedJobsReport : PDFBase
    {
        /// <summary>
        /// The writer of this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Document takes its margins as left, right, top, bottom, so the arguments are reordered
        /// here from this constructor's left, top, right, bottom order. Rotate swaps A4's width and
        /// height to give a landscape page.
        /// </summary>
        public PDFDeletedJobsReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page events are attached before the document is opened, so the first page
            // already gets the PDFBase header and footer.
            pdfWrite.PageEvent = new itsEvents();
            // The flag is stored on the instance and passed to the writer. When it is true,
            // closing the document also closes DocumentMemoryStream. When it is false, the stream
            // stays open and GeneratePDF rewinds it.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Returns DocumentMemoryStream holding the finished PDF. reportParamaters must not be
        /// null, because its Count is read; pass an empty dictionary when there are no parameters
        /// to show.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobItem> data, Dictionary<string, string> reportParamaters)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            PDFDocument.Open();

            // Description
            if(!String.IsNullOrEmpty(PDFBase.ReportDescription))
            {
                // ReportDescription is read through PDFBase, so it is a static value shared by
                // every report built in the process, not a per-instance setting.
                PDFDocument.Add(new Paragraph(PDFBase.ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // Report Paramaters
            if (ReportParamaters.Count > 0)
            {
                foreach (KeyValuePair<string, string> parameter in ReportParamaters)
                {
                    // Parameters are written as chunks in dictionary order on one running line,
                    // each followed by five spaces as a separator. For example, {"Depot":"North"}
                    // adds "Depot : North     ".
                    PDFDocument.Add(new Chunk(parameter.Key + " : " + parameter.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // The blank paragraph ends the parameter line and separates it from the content below.
            // It is skipped when neither a description nor parameters were written, so the table
            // starts at the top of the page.
            if (!String.IsNullOrEmpty(PDFBase.ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            // Report Graph
            if (ReportGraph != null)
            {
                // ScalePercent sets the graph's displayed size to 60% of its native size before
                // the graph is placed above the table.
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data);

            // Close fires the last end-page event and writes out the PDF. If CloseStream is true,
            // it also closes the memory stream.
            PDFDocument.Close();          

            if (!CloseStream)
            {
                // Rewinds the open stream so the caller reads the PDF from its first byte.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes one header row, then one row per item, into a ten-column table. An empty list
        /// yields a table with only the header row. The catch block rethrows the original exception
        /// unchanged.
        /// </summary>
        private void GenerateReportData(List<SkipJobItem> data)
        {
            try
            {
                // The relative widths sum to 145. For example, the Cancel Notes column gets
                // 30/145, about 21%, of a table that spans 98% of the page width.
                PdfPTable mainTable = CreateTable(new float[10] { 15, 10, 10, 10, 20, 10, 10, 10, 10, 30 }, 4, 0.4f, "black");
                mainTable.WidthPercentage = 98;
                
                mainTable.SetWidths(new float[] { 15, 10, 10, 10, 20, 10, 10, 10, 10, 30 });

                // AddCell with a phrase copies DefaultCell, so the alignment must be set before
                // each cell it should apply to. Columns 1, 3 and 4 are centred and the rest are
                // left-aligned, in both the header and the data rows.
                mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                mainTable.AddCell(new Phrase("Cancelled", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                mainTable.AddCell(new Phrase("Cancelled By", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                mainTable.AddCell(new Phrase("Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                mainTable.AddCell(new Phrase("Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                mainTable.AddCell(new Phrase("Address Name", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));                
                mainTable.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                mainTable.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                mainTable.AddCell(new Phrase("Price", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                mainTable.AddCell(new Phrase("Cancel Type", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                mainTable.AddCell(new Phrase("Cancel Notes", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));


                // Each item must add exactly ten cells in header order; otherwise values shift
                // into the wrong columns.
                foreach (var item in data)
                {
                    var cellFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                    mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // A missing LastModified gives an empty cell. Otherwise the value uses its
                    // default ToString format.
                    mainTable.AddCell(new Phrase((item.LastModified != null) ? item.LastModified.Value.ToString() : "", cellFont));
                    mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    mainTable.AddCell(new Phrase(item.LastModifiedBy, cellFont));
                    mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // The cast assumes every SkipJobItem is a SkipJobItemFewerFields. If it is
                    // not, it throws, and the error is passed on to the caller.
                    mainTable.AddCell(new Phrase(((SkipJobItemFewerFields)item).OrderNo, cellFont));
                    mainTable.AddCell(new Phrase(((SkipJobItemFewerFields)item).TicketNo, cellFont));
                    mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    mainTable.AddCell(new Phrase(Convert.ToString(((SkipJobItemFewerFields)item).DeliveryAddressName), cellFont));                    
                    mainTable.AddCell(new Phrase(((SkipJobItemFewerFields)item).Product, cellFont));
                    mainTable.AddCell(new Phrase(item.UnitOfSale, cellFont));
                    mainTable.AddCell(new Phrase(item.Price, cellFont));
                    mainTable.AddCell(new Phrase(item.CancellationType, cellFont));
                    mainTable.AddCell(new Phrase(item.CancellationNotes, cellFont));
                }

                PDFDocument.Add(mainTable);
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// A stateless handler that draws PDFBase's header at the start of every page of the writer
        /// it is attached to, and its footer at the end.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
