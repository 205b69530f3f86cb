/*
 * Builds a landscape A4 PDF report in memory that holds one table of tonnage detail rows, with
 * subtotals grouped by outlet. The constructor ties a PdfWriter and a page-event handler to the
 * inherited document and stream. GeneratePDF opens the document, prints the description, the
 * parameters and an optional graph, calls GenerateReportData, and closes the document.
 * GenerateReportData turns dataDetailed into a DataTable, lets TableOutputSubtotalHelper add total
 * rows, and prints each row by column position. A per-call flag drops the price and gross columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

using iTextSharp;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;

using FenbeNia;

namespace Zalronia.Reporting.Transactions
{
    public class PDFOutletTonnageReportFormatF : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        public string OutputFormat { get; set; }

        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Each instance has its own writer. The page header uses the writer given to the page
        /// event.
        /// </summary>
        private PdfWriter pdfWrite;
        private bool DisplayFinancialColumns = true;

        /// <summary>
        /// The padding arrives as left, top, right, bottom and is passed to Document in its left,
        /// right, top, bottom order. The rotated A4 page is landscape.
        /// </summary>
        public PDFOutletTonnageReportFormatF(Int32 paddingLeft, Int32 paddingTop, Int32 paddingRight, Int32 paddingBottom, Boolean closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();

            CloseStream = closeWriterOpen;
            // When this is true, closing the document in GeneratePDF also closes
            // DocumentMemoryStream. When it is false, the stream stays open and is rewound before
            // it is returned.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// reportParamaters is read through Count without a null check, so it must not be null. A
        /// null displayFinancialColumns is treated as true.
        /// </summary>
        public MemoryStream GeneratePDF(String reportTitle, List<OutletTonnageHelper.DataSummaryRow> dataSummary, List<OutletTonnageHelper.DataDRow> dataDetailed, Dictionary<string, string> reportParamaters, Boolean? displayFinancialColumns)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            DisplayFinancialColumns = (displayFinancialColumns != null) ? (Boolean)displayFinancialColumns : true;

            // Open must precede every Add, and the document is closed before this method returns,
            // so each instance writes one PDF.
            PDFDocument.Open();

            // Add Description
            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // Add Paramaters Used To Run Report
            if (ReportParamaters.Count > 0)
            {
                foreach (KeyValuePair<string, string> item in ReportParamaters)
                {
                    // Chunks added to the document flow inline, so the pairs share one line
                    // separated by five spaces until the blank paragraph ends it.
                    PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // Add space
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            // Add Graph
            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            // Add Data
            GenerateReportData(dataSummary, dataDetailed);

            PDFDocument.Close();

            if (!CloseStream)
            {
                // Position can be set only on a MemoryStream that is still open; a closed one
                // still gives its bytes through ToArray.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Prints one table from dataDetailed, with its total rows styled by markers in column 0.
        /// </summary>
        private void GenerateReportData(List<OutletTonnageHelper.DataSummaryRow> dataSummary, List<OutletTonnageHelper.DataDRow> dataDetailed)
        {
            Font headerFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
            Font tableFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            // Add space
            PDFDocument.Add(new Paragraph(" "));

            // Add Detailed table

            PdfPTable detailedTable = CreateTable(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4.0f, 0.4f, "black");

            if (!DisplayFinancialColumns)
            {
                detailedTable = CreateTable(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4.0f, 0.4f, "black");
            }


            detailedTable.WidthPercentage = 98;
            detailedTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            // Header 
            detailedTable.AddCell(new Phrase("Outlet", headerFont)); // 3
            detailedTable.AddCell(new Phrase("Product", headerFont));                  // 5           
            detailedTable.AddCell(new Phrase("Date", headerFont));                     // 7
            detailedTable.AddCell(new Phrase("Ticket No", headerFont));                // 8
            detailedTable.AddCell(new Phrase("Account Code", headerFont));             // 9
            detailedTable.AddCell(new Phrase("Address", headerFont));                  // 10
            detailedTable.AddCell(new Phrase("Unit", headerFont));                     // 11
            detailedTable.AddCell(new Phrase("Vehicle", headerFont));                  // 12       
            detailedTable.AddCell(new Phrase("Net Weight", headerFont));               // 14

            if (DisplayFinancialColumns)
            {
                detailedTable.AddCell(new Phrase("Product Price", headerFont)); // 16
                detailedTable.AddCell(new Phrase("Total Gross", headerFont)); // 17
            }

            // PO is outside the flag, so it is the last header and the last cell of every row,
            // with or without financial columns.
            detailedTable.AddCell(new Phrase("PO", headerFont));  // 24

            // Only position 0 is a key, so totals are grouped by outlet alone.
            int[] keyIndexD = { 0 }; // Outlet
            // Positions 15, 16 and 17 are totalled, which here includes the value at 16 printed
            // under Product Price.
            int[] indexRangeD = { 15, 16, 17 }; // This should always represent the columns to calc subtotals on, Transactions -> Net Total

            System.Data.DataTable dataWithSubtotalsD = TableOutputSubtotalHelper.AddSubTotals(OutletTonnageHelper.GetOutletTonnageColumns(), ParseHelper.ConvertToDataTable(dataDetailed), keyIndexD, indexRangeD);
        
            for (int f = 0; f < dataWithSubtotalsD.Rows.Count; f++)
            {
                // Reset cell alignment - if the cell is rendered with a different alignment the next cell might not be affeted
                detailedTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // The background and font are reset on every row because DefaultCell and tableFont
                // are shared, so total styling does not carry into the next row.
                detailedTable.DefaultCell.BackgroundColor = BaseColor.WHITE; // http://www.itextpdf.com/examples/iia.php?id=53
                tableFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                String outletName = Convert.ToString(dataWithSubtotalsD.Rows[f][0]);

                // The checks overlap and run in order, so the last match wins: ST- and GT- values
                // also contain T-, and the later check overrides the earlier one.
                if (outletName.Contains("T-"))
                {
                    detailedTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#D3D3D3");
                }

                if (outletName.Contains("ST-"))
                {
                    detailedTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#F5F5F5");
                }

                if (outletName.Contains("GT-"))
                {
                    tableFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.WHITE);
                    detailedTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#7C5D6B"); // Document Info header
                }

                // The Replaces apply to the whole string, so a value such as GT-Total becomes
                // GTotal and then Total.
                outletName = outletName.Replace("T-", "").Replace("ST-", "").Replace("GTotal", "Total");

                detailedTable.AddCell(new Phrase(outletName, tableFont));// 3                     
                // Reads positions 4, 6, 7, 8, 11 and 12, then 18 under Vehicle and 15 under Net
                // Weight. Positions 1 to 3, 5, 9, 10, 13 and 14 are not printed.
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][4]), tableFont));// 5                   
                // The space before dd is part of the custom format, so every date prints with a
                // leading space. The slashes are replaced by the current culture's date separator.
                detailedTable.AddCell(new Phrase(String.Format("{0: dd/MM/yyyy}", dataWithSubtotalsD.Rows[f][6]), tableFont)); // 7
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][7]), tableFont)); // 8
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][8]), tableFont)); // 9
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][11]), tableFont)); // 10
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][12]), tableFont)); // 11
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][18]), tableFont)); // 12
                // Net Weight is rounded to a whole number, so 12.6 prints as 13.
                detailedTable.AddCell(new Phrase(String.Format("{0:0}", dataWithSubtotalsD.Rows[f][15]), tableFont));  // 14

                if (DisplayFinancialColumns)
                {
                    detailedTable.AddCell(new Phrase(String.Format("{0:C}", dataWithSubtotalsD.Rows[f][16]), tableFont)); // 16
                    detailedTable.AddCell(new Phrase(String.Format("{0:C}", dataWithSubtotalsD.Rows[f][17]), tableFont)); // 17

                }

                // Position 24 fills the PO column on every row, matching the header that is always
                // added.
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][24]), tableFont));
            }

            PDFDocument.Add(detailedTable);

        }

        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Called as each page begins, with the writer iTextSharp passes in, so the header
                // is drawn on continuation pages of the table too.
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }

    }
}
