/*
 * Builds a landscape A4 PDF report in memory from tonnage summary rows and detail rows. The
 * constructor binds a PdfWriter and a page-event handler to the inherited document and stream.
 * GeneratePDF then opens the document, writes the description, the run parameters and an optional
 * graph, hands both row lists to GenerateReportData, and closes the document. GenerateReportData
 * turns each list into a DataTable, has TableOutputSubtotalHelper add subtotal rows, and prints
 * every row into an iTextSharp table whose cells are read by column position. A flag set on each
 * call drops the financial columns from both tables, and the column widths change with it so each
 * row stays aligned.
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
    public class PDFOutletTonnageReportFormatC : PDFBase
    {
        /// <summary>
        /// Set from the GeneratePDF argument, and each pair is printed as "key : value" above the
        /// tables.
        /// </summary>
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
        /// <summary>
        /// Read both when the column widths are chosen and when deciding which cells each row gets
        /// in GenerateReportData, so headers and rows in one call always agree on the column count.
        /// </summary>
        private bool DisplayFinancialColumns = true;

        /// <summary>
        /// The parameters arrive in left, top, right, bottom order, but iTextSharp's Document takes
        /// left, right, top, bottom, so the next line passes them reordered. Rotating A4 makes the
        /// page landscape.
        /// </summary>
        public PDFOutletTonnageReportFormatC(Int32 paddingLeft, Int32 paddingTop, Int32 paddingRight, Int32 paddingBottom, Boolean closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            // GetInstance ties the writer to PDFDocument, so whatever is added to the document
            // after Open is encoded into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();

            // When closeWriterOpen is true, the writer also closes DocumentMemoryStream when
            // GeneratePDF closes the document. When it is false, the stream stays open and
            // GeneratePDF rewinds it.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// reportParamaters must not be null, because Count is read without a check. A null
        /// displayFinancialColumns means the financial columns are shown.
        /// </summary>
        public MemoryStream GeneratePDF(String reportTitle, List<OutletTonnageHelper.DataSummaryRow> dataSummary, List<OutletTonnageHelper.DataDRow> dataDetailed, Dictionary<string, string> reportParamaters, Boolean? displayFinancialColumns)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            DisplayFinancialColumns = (displayFinancialColumns != null) ? (Boolean)displayFinancialColumns : true;

            // Open must come before any Add. The document is closed at the end of this method, so
            // one instance yields one PDF.
            PDFDocument.Open();

            // Add Description
            if (!string.IsNullOrEmpty(ReportDescription))
            {
                // The description is followed by two line breaks in 8pt Helvetica, which separates
                // it from the parameter line.
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // Add Paramaters Used To Run Report
            if (ReportParamaters.Count > 0)
            {
                // Chunks added straight to the document flow inline, so all pairs run together on
                // one line, wrapping as needed and separated by five spaces. The blank paragraph
                // below ends that line.
                foreach (KeyValuePair<string, string> item in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // Add space
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                // Added only when something was printed above, so a report with no description and
                // no parameters starts directly with the graph or the tables.
                PDFDocument.Add(new Paragraph(" "));
            }

            // Add Graph
            if (ReportGraph != null)
            {
                // Sets the scale on the shared ReportGraph image itself to 60 percent of its
                // natural size before it is placed.
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            // Add Data
            GenerateReportData(dataSummary, dataDetailed);

            // Closing writes the finished PDF into DocumentMemoryStream, and nothing added after
            // this point reaches the output.
            PDFDocument.Close();

            if (!CloseStream)
            {
                // The stream is rewound only when it is still open, because setting Position on a
                // closed MemoryStream throws. A closed MemoryStream still returns its bytes
                // through ToArray.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes the summary table and then the detailed table. For each one, the list becomes a
        /// DataTable, and AddSubTotals receives the grouping positions and the positions to total.
        /// Each returned row is then printed by reading fixed column positions.
        /// </summary>
        private void GenerateReportData(List<OutletTonnageHelper.DataSummaryRow> dataSummary, List<OutletTonnageHelper.DataDRow> dataDetailed)
        {
            // headerFont is used only for column titles. tableFont is reassigned on every row,
            // because grand-total rows switch it to a white 8pt font.
            Font headerFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
            Font tableFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            // Add space
            PDFDocument.Add(new Paragraph(" "));

            // Create Summary Table

            PdfPTable summaryTable = CreateTable(new float[] { 10, 15, 15, 10, 10, 10, 10, 10, 10, 10 }, 4.0f, 0.4f, "black");

            // The weights are relative. With all ten columns, Outlet gets 10 of 110 parts, about 9
            // percent of the table width; with five, it gets 10 of 60, about 17 percent. The
            // number of weights must equal the cells added per row, or later cells shift into the
            // wrong columns.
            if (!DisplayFinancialColumns)
            {
                summaryTable = CreateTable(new float[] { 10, 15, 15, 10, 10 }, 4.0f, 0.4f, "black");
            }

            summaryTable.WidthPercentage = 98;
            summaryTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            // Header 
            summaryTable.AddCell(new Phrase("Outlet", headerFont)); // 0
            summaryTable.AddCell(new Phrase("Product Code", headerFont));                   // 1
            summaryTable.AddCell(new Phrase("Product", headerFont));                        // 2
            summaryTable.AddCell(new Phrase("Transactions", headerFont));                   // 5
            summaryTable.AddCell(new Phrase("Tonnes", headerFont));                         // 6

            // The five financial titles sit under the same flag as the five financial value cells
            // in the row loop, so the header row and the data rows have the same cell count.
            if (DisplayFinancialColumns)
            {

                summaryTable.AddCell(new Phrase("Av Prod Price", headerFont));                  // 7
                summaryTable.AddCell(new Phrase("Prod Revenue", headerFont));                   // 8
                summaryTable.AddCell(new Phrase("Haulage Cost", headerFont));                   // 9                
                summaryTable.AddCell(new Phrase("Haulage Sell", headerFont));                   // 10
                summaryTable.AddCell(new Phrase("Net Total", headerFont));                      // 12
            }                        
            
            // Read against this list, the indexes used below are 0 Outlet, 1 ProductGroup, 2
            // ActivityCode, 3 ProductCode, 4 Product, 5 Transactions, 6 Qty, 7 Tonnes, 8
            // AvProdPrice, 9 ProdRevenue, 10 HaulageCost, 11 HaulageSell, 12 Tax, 13 NetTotal and
            // 14 OutletName.
            List<TableOutputSubtotalHelper.Column> cols = new List<TableOutputSubtotalHelper.Column>()
            {
                new TableOutputSubtotalHelper.Column
                {
                    ColumnName = "Outlet",
                    ColumnType = "System.String"
                },
		         new TableOutputSubtotalHelper.Column
		            {
		                ColumnName = "ProductGroup",
		                ColumnType = "System.String"
		            },
		            new TableOutputSubtotalHelper.Column
		            {
		                ColumnName = "ActivityCode",
		                ColumnType = "System.String"
		            },
		            new TableOutputSubtotalHelper.Column
		            {
		                ColumnName = "ProductCode",
		                ColumnType = "System.String"
		            },
		            new TableOutputSubtotalHelper.Column
		            {
		                ColumnName = "Product",
		                ColumnType = "System.String"
		            },
		            new TableOutputSubtotalHelper.Column
		            {
		                ColumnName = "Transactions",
		                ColumnType = "System.Int32"
		            },
		            new TableOutputSubtotalHelper.Column
		            {
		                ColumnName = "Qty",
		                ColumnType = "System.Decimal"
		            },
		            new TableOutputSubtotalHelper.Column
		            {
		                ColumnName = "Tonnes",
		                ColumnType = "System.Decimal"
		            },
		            new TableOutputSubtotalHelper.Column
		            {
		                ColumnName = "AvProdPrice",
		                ColumnType = "System.Decimal"
		            },
		            new TableOutputSubtotalHelper.Column
		            {
		                ColumnName = "ProdRevenue",
		                ColumnType = "System.Decimal"
		            },
		            new TableOutputSubtotalHelper.Column
		            {
		                ColumnName = "HaulageCost",
		                ColumnType = "System.Decimal"
		            },
		            new TableOutputSubtotalHelper.Column
		            {
		                ColumnName = "HaulageSell",
		                ColumnType = "System.Decimal"
		            },
		            new TableOutputSubtotalHelper.Column
		            {
		                ColumnName = "Tax",
		                ColumnType = "System.Decimal"
		            },
		            new TableOutputSubtotalHelper.Column
		            {
		                ColumnName = "NetTotal",
		                ColumnType = "System.Decimal"
		            },
		            new TableOutputSubtotalHelper.Column
		            {
		                ColumnName = "OutletName",
		                ColumnType = "System.String"
		            }

            };


            // ProductGroup and ActivityCode serve as keys for AddSubTotals even though neither is
            // printed in the table.
            int[] keyIndex = { 0, 1, 2 }; // Outlet, Product Group, Activity Code if also displayed
            // Positions 5 to 13 are summed into the subtotal rows, except position 8 (the
            // average price).
            int[] indexRange = { 5, 6, 7, 9, 10, 11, 12, 13 }; // This should always represent the columns to calc subtotals on, Transactions -> Net Total  

            // The returned table is printed row by row. Rows whose column 0 holds a T-, ST- or GT-
            // marker get total styling in the loop below.
            System.Data.DataTable dataWithSubtotals = TableOutputSubtotalHelper.AddSubTotals(cols, ParseHelper.ConvertToDataTable(dataSummary), keyIndex, indexRange);


            for (int i = 0; i < dataWithSubtotals.Rows.Count; i++)
            {
                // Reset cell alignment - if the cell is rendered with a different alignment the next cell might not be affeted
                summaryTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // The background and font are also reset on every row, because DefaultCell and
                // tableFont are shared. Without this, a total row's colour or white font would
                // carry into the next data row.
                summaryTable.DefaultCell.BackgroundColor = BaseColor.WHITE; // http://www.itextpdf.com/examples/iia.php?id=53
                tableFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                // Column 0 holds both the outlet text and any total marker. Convert.ToString turns
                // a DBNull into an empty string, which matches none of the markers.
                String outletName = Convert.ToString(dataWithSubtotals.Rows[i][0]);

                // These checks are not exclusive and run in order, so the last match wins. ST-A
                // also contains T- and ends with the second check's background. GT-A also contains
                // T- and ends with the third check's background and white 8pt font.
                if (outletName.Contains("T-"))
                {
                    summaryTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#D3D3D3");
                }

                if (outletName.Contains("ST-"))
                {
                    summaryTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#F5F5F5");
                }

                if (outletName.Contains("GT-"))
                {
                    tableFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.WHITE);
                    summaryTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#7C5D6B"); // Document Info header
                }

                // Each Replace works on the whole string. A value such as GT-Total becomes GTotal
                // after the first Replace and Total after the last one.
                outletName = outletName.Replace("T-", "").Replace("ST-", "").Replace("GTotal", "Total");

                summaryTable.AddCell(new Phrase(outletName, tableFont));// 0                
                // Positions 1 and 2 are skipped, and the next cells read ProductCode at 3, Product
                // at 4 and Transactions at 5.
                summaryTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotals.Rows[i][3]), tableFont)); // 1
                summaryTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotals.Rows[i][4]), tableFont));// 2
                summaryTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotals.Rows[i][5]), tableFont));// 5                
                // Tonnes at position 7 is rounded to a whole number, so 12.6 prints as 13. Qty at
                // position 6 is totalled but not printed.
                summaryTable.AddCell(new Phrase(String.Format("{0:0}", dataWithSubtotals.Rows[i][7]), tableFont));  // 6

                if (DisplayFinancialColumns)
                {
                    // The C format uses the current culture's currency symbol and decimal places,
                    // and a DBNull value prints as an empty cell.
                    summaryTable.AddCell(new Phrase(String.Format("{0:C}", dataWithSubtotals.Rows[i][8]), tableFont));  // 7
                    summaryTable.AddCell(new Phrase(String.Format("{0:C}", dataWithSubtotals.Rows[i][9]), tableFont));  // 8
                    summaryTable.AddCell(new Phrase(String.Format("{0:C}", dataWithSubtotals.Rows[i][10]), tableFont)); // 9
                    summaryTable.AddCell(new Phrase(String.Format("{0:C}", dataWithSubtotals.Rows[i][11]), tableFont)); // 10
                    // Position 12 is not printed; the last cell reads position 13.
                    summaryTable.AddCell(new Phrase(String.Format("{0:C}", dataWithSubtotals.Rows[i][13]), tableFont)); // 12                    
                }
            }

            // The table is added as one element once all rows exist, and iTextSharp splits it
            // across pages as needed.
            PDFDocument.Add(summaryTable);

            // Add Detailed table

            PDFDocument.Add(new Paragraph(" "));

            // Thirteen equal weights with financial columns and eleven without, matching the
            // eleven cells that are always printed plus PPU and Total Gross.
            PdfPTable detailedTable = CreateTable(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4.0f, 0.4f, "black");

            if (!DisplayFinancialColumns)
            {
                detailedTable = CreateTable(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4.0f, 0.4f, "black");
            }


            detailedTable.WidthPercentage = 98;
            detailedTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            // Header 
            detailedTable.AddCell(new Phrase("Outlet", headerFont)); // 3
            detailedTable.AddCell(new Phrase("Product Code", headerFont));             // 4
            detailedTable.AddCell(new Phrase("Product", headerFont));                  // 5
            detailedTable.AddCell(new Phrase("Registration", headerFont));             // 6
            detailedTable.AddCell(new Phrase("Date", headerFont));                     // 7
            detailedTable.AddCell(new Phrase("Ticket No", headerFont));                // 8
            detailedTable.AddCell(new Phrase("Account Code", headerFont));             // 9
            detailedTable.AddCell(new Phrase("Address", headerFont));                  // 10
            detailedTable.AddCell(new Phrase("Unit", headerFont));                     // 11
            detailedTable.AddCell(new Phrase("Qty", headerFont));                      // 12
            detailedTable.AddCell(new Phrase("Net Weight", headerFont));               // 14

            if (DisplayFinancialColumns)
            {
                detailedTable.AddCell(new Phrase("PPU", headerFont)); // 16
                detailedTable.AddCell(new Phrase("Total Gross", headerFont)); // 17
            }


            // These positions refer to the layout from GetOutletTonnageColumns, not to the summary
            // list above.
            int[] keyIndexD = { 0, 1, 2 }; // Outlet, Product Group, Activity Code if also displayed
            // Totals are taken at 14, 15 and 17, so the value at 16, printed under PPU, is shown
            // on total rows without being summed here.
            int[] indexRangeD = { 14, 15, 17 }; // This should always represent the columns to calc subtotals on, Transactions -> Net Total

            System.Data.DataTable dataWithSubtotalsD = TableOutputSubtotalHelper.AddSubTotals(OutletTonnageHelper.GetOutletTonnageColumns(), ParseHelper.ConvertToDataTable(dataDetailed), keyIndexD, indexRangeD);

            for (int f = 0; f < dataWithSubtotalsD.Rows.Count; f++)
            {
                // Reset cell alignment - if the cell is rendered with a different alignment the next cell might not be affeted
                detailedTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                detailedTable.DefaultCell.BackgroundColor = BaseColor.WHITE; // http://www.itextpdf.com/examples/iia.php?id=53
                tableFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                // The same marker checks as in the summary loop decide the background and font,
                // with the last match winning.
                String outletName = Convert.ToString(dataWithSubtotalsD.Rows[f][0]);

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

                outletName = outletName.Replace("T-", "").Replace("ST-", "").Replace("GTotal", "Total");

                detailedTable.AddCell(new Phrase(outletName, tableFont));// 3   
                // The cells read positions 3 to 8, then 11, 12, 14 and 15. Positions 1, 2, 9, 10
                // and 13 are not printed.
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][3]), tableFont));// 4
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][4]), tableFont));// 5
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][5]), tableFont)); // 6
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][6]), tableFont)); // 7
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][7]), tableFont)); // 8
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][8]), tableFont)); // 9
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][11]), tableFont)); // 10
                detailedTable.AddCell(new Phrase(Convert.ToString(dataWithSubtotalsD.Rows[f][12]), tableFont)); // 11
                // Position 14 keeps two decimals, so 3.456 prints as 3.46. Position 15, under Net
                // Weight, is rounded to a whole number.
                detailedTable.AddCell(new Phrase(String.Format("{0:0.00}", dataWithSubtotalsD.Rows[f][14]), tableFont)); // 12
                detailedTable.AddCell(new Phrase(String.Format("{0:0}", dataWithSubtotalsD.Rows[f][15]), tableFont));  // 14

                if (DisplayFinancialColumns)
                {
                    detailedTable.AddCell(new Phrase(String.Format("{0:C}", dataWithSubtotalsD.Rows[f][16]), tableFont)); // 16
                    detailedTable.AddCell(new Phrase(String.Format("{0:C}", dataWithSubtotalsD.Rows[f][17]), tableFont)); // 17
                }


            }

            PDFDocument.Add(detailedTable);



        }

        /// <summary>
        /// Set as the writer's page event in the constructor. iTextSharp calls OnStartPage as each
        /// page begins and OnEndPage once its content is done.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Uses the writer passed in. The header is drawn at the start of every page,
                // including pages where a table breaks.
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // The footer is drawn after the page's content, once per page.
                PDFBase.RenderFooter(document, writer);
            }
        }

    }
}
