/*
 * Builds an A4 account turnover report as a PDF in a memory stream with iTextSharp. The
 * constructor binds the document to the stream through a writer and attaches page events, so a
 * header and footer are drawn on every page. GeneratePDF stores the title, parameters and graph,
 * opens the document and writes the description, the parameter line and the optional ReportGraph.
 * It then calls GenerateReportData for the account table and the bottom graph, closes the document
 * and returns the stream.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using FenbeNia.Transactions;

namespace Zalronia.Reporting.Finance
{
    /// <summary>
    /// The event class has no reference to a report instance, so it uses the writer passed to each
    /// page event; each report keeps its own writer.
    /// </summary>
    public class PDFAccountTurnoverReport : PDFBase
    {
        /// <summary>
        /// Writer tied to PDFDocument and DocumentMemoryStream; it is set once in the constructor.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Assigned by GeneratePDF and drawn at 50% in the bottom table by GenerateReportData.
        /// </summary>
        private iTextSharp.text.Image Graph;

        public Dictionary<string, string> ReportParamaters { get; set; }

        /// <summary>
        /// Page hooks that call RenderHeader when each page starts and RenderFooter when it ends.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // The header is drawn with the writer passed in, which belongs to this document.
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }

        }

        public PDFAccountTurnoverReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // The iTextSharp Document constructor takes margins as left, right, top, bottom, so
            // the right padding is passed before the top padding.
            this.PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When false, the writer leaves the memory stream open on Close, so GeneratePDF can
            // rewind it and return it.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }

        private BaseColor textColor = BaseColor.BLACK;

        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        public MemoryStream GeneratePDF(string reportTitle, TransactionReportHelper.ReportDataOut data, Image graph, Dictionary<string, string> reportParamaters)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            Graph = graph;
            

            this.PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
                this.PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));

            // The dictionary must not be null, because Count is read here. Each pair becomes "Key
            // : Value" plus five spaces, so the pairs run on as one line: {"Branch":"North"} gives
            // "Branch : North     ".
            if (ReportParamaters.Count > 0)
            {
                foreach (KeyValuePair<string, string> n in ReportParamaters)
                {
                    this.PDFDocument.Add(new Chunk(n.Key + " : " + n.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // Adds a blank spacer only when a description or parameter line was written above.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                this.PDFDocument.Add(new Paragraph(" "));

            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60);
                this.PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data);

            this.PDFDocument.Close();

            // Rewinds the stream so the caller reads the PDF from its first byte.
            if (!CloseStream)
                this.DocumentMemoryStream.Position = 0;

            return this.DocumentMemoryStream;
        }

        void GenerateReportData(TransactionReportHelper.ReportDataOut report)
        {
            // Four columns with relative widths 20:50:10:10 that span 98% of the page width; the
            // header row uses bold 8pt text.
            PdfPTable table = CreateTable(new float[] { 20, 50, 10, 10 }, 4f, 0.4f, "black");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { 20, 50, 10, 10 });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            table.AddCell(new Phrase("Account Code", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            table.AddCell(new Phrase("Account Name", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            table.AddCell(new Phrase("Quantity", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
            table.AddCell(new Phrase("Gross", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

            // Rows are ordered by NettValue, highest first. The value is formatted as currency in
            // the current culture, so 1234.5 shows with that culture's symbol and separators.
            foreach (var d in report.Data.OrderByDescending(x => x.NettValue))
            {
                Font normalFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                 table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                 table.AddCell(new Phrase(d.GroupedName, normalFont));
                 table.AddCell(new Phrase(d.GroupedName1, normalFont));
                 table.AddCell(new Phrase(d.Quantity.ToString(), normalFont));
                 table.AddCell(new Phrase(string.Format("{0:C}", d.NettValue), normalFont));
            }

            this.PDFDocument.Add(table);
            this.PDFDocument.Add(new Paragraph(" "));

            // A single-column table that centres a bold caption above the graph. When the graph is
            // null, a blank cell takes its place, so the table always has two rows.
            PdfPTable bottom = CreateTable(new float[] { 100 }, 4f, 0f, "none");
            bottom.WidthPercentage = 98;
            bottom.SetWidths(new float[] { 100 });
            bottom.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
           
            Font titleFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);

            bottom.AddCell(new Phrase("Total Account Turnover Over Month", titleFont));

            if (Graph != null)
            {
                Graph.ScalePercent(50);
                bottom.AddCell(Graph);
            }
            else
                bottom.AddCell(new Phrase(" "));

            this.PDFDocument.Add(bottom);
            this.PDFDocument.Add(new Paragraph(" "));
        }


    }
}
