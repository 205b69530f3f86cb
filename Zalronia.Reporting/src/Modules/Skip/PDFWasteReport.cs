/*
 * Builds a landscape A4 waste report PDF in memory. The constructor ties a document, a writer and
 * a page-event handler to a new MemoryStream. GeneratePDF opens the document and writes the
 * optional description, the report parameters and the graph. It then hands the data to
 * GenerateReportData, which adds a table of component quantities per waste type and a row of two
 * pie images. The document is then closed. The document and stream are created once in the
 * constructor and opened and closed inside GeneratePDF, so each instance produces one report.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.HtmlControls;
using FenbeNia.Transactions;

namespace Zalronia.Reporting.Modules.Skip
{
    public class PDFWasteReport : PDFBase
    {
        /// <summary>
        /// Per instance; the header event uses the writer it is given.
        /// </summary>
        PdfWriter pdfWrite;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        BaseColor textColor = BaseColor.BLACK;

        private Image RecycledPie;
        private Image DivertedPie;

        /// <summary>
        /// Document takes its margins in the order left, right, top, bottom, so the right and top
        /// arguments are swapped into place here. closeWriterOpen becomes CloseStream. When it is
        /// true, closing the document also closes the memory stream. When it is false, the stream
        /// stays open and GeneratePDF rewinds it.
        /// </summary>
        public PDFWasteReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// The pie images are stored on fields before Open because GenerateReportData reads them
        /// from there. reportParamaters must not be null, as its Count is read unconditionally.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(string reportTitle, TransactionReportHelper.ReportDataOut data, Image recycledPie, Image divertedPie, Dictionary<string, string> reportParamaters)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            RecycledPie = recycledPie;
            DivertedPie = divertedPie;
            PDFDocument.Open();

            if (!String.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
            }

            if (ReportParamaters.Count > 0)
            {
                // The parameters are added as Chunks, so they run on one line as "Key : Value"
                // separated by five spaces, in the dictionary's enumeration order.
                foreach (KeyValuePair<string, string> reportParameter in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(reportParameter.Key + " : " + reportParameter.Value + "     ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
                }
            }
            // A blank paragraph separates the description and parameter block from the graph and
            // tables. It is skipped when neither was written.
            if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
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
            // After writing, the open stream's position sits at its end, so it is rewound to 0 for
            // the caller to read from the start.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        private void GenerateReportData(TransactionReportHelper.ReportDataOut report)
        {
            // Collects each distinct component name across all groups, in first-seen order, to use
            // as the variable middle columns. For example, groups with [Wood, Metal] and [Metal,
            // Glass] give Wood, Metal, Glass.
            List<string> itemsNames = new List<string>();

            foreach (TransactionReportHelper.GroupedHeaderOut item in report.Data)
            {
                foreach (TransactionReportHelper.TransactionItemComponentOut component in item.Components)
                {
                    if (!itemsNames.Contains(component.Name))
                    {
                        itemsNames.Add(component.Name);
                    }
                }
            }


            // Every column gets the same relative width: two leading columns, one per component
            // name and two trailing percentage columns. Three names therefore give seven columns
            // of 10.
            List<float> tableWidths = new List<float>();
            tableWidths.Add(10f);
            tableWidths.Add(10f);
            foreach (string name in itemsNames)
            {
                tableWidths.Add(10f);
            }
            tableWidths.Add(10f);
            tableWidths.Add(10f);


            PdfPTable pdfTableItems = CreateTable(tableWidths.ToArray(), 4, 0.4f, "black");
            pdfTableItems.WidthPercentage = 98;
            pdfTableItems.SetWidths(tableWidths.ToArray());
            pdfTableItems.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            Font fontHeader = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
            pdfTableItems.AddCell(new Phrase("Waste Type", fontHeader));
            pdfTableItems.AddCell(new Phrase("EWC Code", fontHeader));

            // The header cells follow itemsNames in the same order as the row loop, so each
            // quantity lands under its name.
            foreach (string name in itemsNames)
            {
                pdfTableItems.AddCell(new Phrase(name, fontHeader));
            }

            pdfTableItems.AddCell(new Phrase("% Recycled", fontHeader));
            pdfTableItems.AddCell(new Phrase("% Landfill", fontHeader));

            Font fontRow = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
            pdfTableItems.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            decimal totalRecycled = 0, totalDiverted = 0;

            foreach (TransactionReportHelper.GroupedHeaderOut item in report.Data)
            {
                decimal totalRecycledLocal = 0, divertedRecycledLocal = 0;

                pdfTableItems.AddCell(new Phrase(item.GroupedName, fontRow));
                pdfTableItems.AddCell(new Phrase(item.EwcCode, fontRow));

                foreach (string name in itemsNames)
                {
                    // For each component column, the Quantity of every matching component is
                    // summed for the cell value and the row denominator. The RecycledAmount of the
                    // matches flagged Recycled is summed for the numerator. Sum over nullable
                    // decimals skips nulls and gives 0 when nothing matches.
                    decimal? recycled1 = item.Components.Where(p => p.Name == name).Select(p => p.Quantity).Sum();
                    decimal? recycled = item.Components.Where(p => p.Name == name && p.Recycled == true).Select(p => p.RecycledAmount).Sum();

                    totalRecycledLocal += recycled1.HasValue ? recycled1.Value : 0;
                    divertedRecycledLocal += recycled.HasValue ? recycled.Value : 0;

                    pdfTableItems.AddCell(new Phrase(((recycled1.HasValue ? recycled1.Value : 0) + "").ToString(), fontRow));

                }

                // A row with no quantity keeps 0, so it shows 0.00 recycled and 100.00 landfill.
                // For example, quantities 30 and 10 with recycled amounts 10 and 0 give 10/40*100
                // = 25.00 recycled and 75.00 landfill.
                decimal recycledPercentage = 0;
                if (totalRecycledLocal > 0)
                    recycledPercentage = (divertedRecycledLocal / totalRecycledLocal) * 100;

                pdfTableItems.AddCell(new Phrase(recycledPercentage.ToString("0.00"), fontRow));
                pdfTableItems.AddCell(new Phrase((100 - recycledPercentage).ToString("0.00"), fontRow));


                totalRecycled += totalRecycledLocal;
                totalDiverted += divertedRecycledLocal;
            }

            PDFDocument.Add(pdfTableItems);
            PDFDocument.Add(new Paragraph(" "));

            // A two-column table places the two pies side by side under their captions.
            PdfPTable pdfTable = CreateTable(new float[] { 50f, 50f }, 4, 0f, "none");
            pdfTable.WidthPercentage = 98;
            pdfTable.SetWidths(new float[] { 50f, 50f });
            pdfTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            pdfTable.AddCell(new Phrase("Recycled Summary", fontHeader));
            pdfTable.AddCell(new Phrase("Diverted from Landfill", fontHeader));

            // This is set after the caption row, so only the image row gets the fixed 200-point
            // height.
            pdfTable.DefaultCell.FixedHeight = 200f;

            // A missing pie is replaced by an empty phrase, so the row still holds two cells.
            if (RecycledPie != null)
                pdfTable.AddCell(RecycledPie);
            else
                pdfTable.AddCell(new Phrase("", fontRow));

            if (DivertedPie != null)
                pdfTable.AddCell(DivertedPie);
            else
                pdfTable.AddCell(new Phrase("", fontRow));

            PDFDocument.Add(pdfTable);

            PDFDocument.Add(new Paragraph(" "));
            PDFDocument.Add(new Paragraph("Note: This report is provided for information purposes only. The figures are included on your invoices and waste transfer notes.", FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL)));
        }

        /// <summary>
        /// iText calls OnStartPage as each page begins and OnEndPage as it finishes. Every page,
        /// including those added when the table runs over, therefore gets a header and a footer.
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
