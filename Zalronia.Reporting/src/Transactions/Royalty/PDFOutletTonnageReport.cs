/*
 * Builds a landscape A4 royalty report as a PDF in memory: an optional description, the report
 * parameters, an optional chart, then a per-outlet summary table and a per-transaction detail
 * table. The constructor binds a PdfWriter to the instance's MemoryStream and attaches page events
 * that draw the shared header and footer on each page. GeneratePDF opens the document, writes the
 * lead-in content, hands both row lists to GenerateReportData, then closes the document and
 * returns the stream. Both tables pass their rows through TableOutputSubtotalHelper grouped by
 * outlet, and the marker text in a row's first cell decides how that row is styled.
 * DisplayFinancialColumns decides whether the price and revenue columns appear in both tables.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;
using System.Collections.Generic;
using System;
using System.Linq;
using FenbeNia;
using static FenbeNia.OutletTonnageHelper;
using System.IO;

namespace Zalronia.Reporting.Transactions.Royalty
{
    public class PDFOutletTonnageReport : PDFBase
    {
        /// <summary>
        /// Each instance has its own writer.
        /// </summary>
        private PdfWriter pdfWrite = null;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        public string OutputFormat { get; set; }

        BaseColor textColor = BaseColor.BLACK;
        bool DisplayFinancialColumns = true;
    
        /// <summary>
        /// Page event handler registered on the writer in the constructor; iText calls OnStartPage
        /// as each page begins and OnEndPage as it ends, so the static header and footer routines
        /// in PDFBase draw onto every page of this report.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            // Override OnStartPage to print the header
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Passes the writer argument, so the header goes to the report being built.
                Zalronia.Reporting.PDFBase.RenderHeader(document, writer);
            }
                  
            // Override OnEndPage to print the footer
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                Zalronia.Reporting.PDFBase.RenderFooter(document, writer);
            }
        }

        /// <summary>
        /// Sets up a landscape document that writes into a fresh MemoryStream; closeWriterOpen
        /// becomes CloseStream, which decides whether closing the document also closes that stream.
        /// </summary>
        public PDFOutletTonnageReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document's constructor takes margins as left, right, top, bottom, so the arguments
            // are reordered from this constructor's left, top, right, bottom order; for example
            // (10, 20, 30, 40) gives left 10, right 30, top 20, bottom 40.
            this.PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            // Binds the writer to the document before it is opened, so everything added later is
            // encoded into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Attached here, before GeneratePDF opens the document, so every page of the report
            // gets the header and footer.
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            // When true, PDFDocument.Close in GeneratePDF also closes DocumentMemoryStream; when
            // false the stream stays open and GeneratePDF rewinds it for the caller.
            pdfWrite.CloseStream = CloseStream;
        }      
      
        /// <summary>
        /// Writes the description, the parameters, the optional graph and both tables, then closes
        /// the document. reportParamaters must not be null, because Count is read without a check.
        /// A null displayFinancialColumns counts as true.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle,
           List<DataSummaryRoyaltyRow> dataSummary, List<DataDRowRoyaltyRow> dataDetailed, Dictionary<string, string> reportParamaters,
           bool? displayFinancialColumns, string outputFormat
            )
        {
            ReportTitle = reportTitle;
            this.ReportParamaters = reportParamaters;
            if (!string.IsNullOrEmpty(outputFormat))
            {
                // Stored upper-cased, so "pdf" becomes "PDF"; null or empty values take the other
                // branch because ToUpper on null would throw.
                this.OutputFormat = outputFormat.ToUpper();
            }
            else
            {
                this.OutputFormat = outputFormat;
            }
            
            // GenerateReportData reads this field to choose both tables' column counts, so it must
            // be set before that call.
            this.DisplayFinancialColumns = displayFinancialColumns.HasValue ? displayFinancialColumns.Value : true;   

            // Open must precede every Add below; iText rejects content added to a document that is
            // not open.
            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {

                PDFDocument.Add(
                    new Paragraph(
                      ReportDescription + "\n\n",
                      FontFactory.GetFont("Helvetica", 8, Font.NORMAL)
                    )
               );
            }

            if (this.ReportParamaters.Count > 0)
            {

                // Each parameter is added as a Chunk, not a Paragraph, so all parameters run on
                // one line and wrap as needed; {"Site":"North","Mode":"All"} renders as "Site :
                // North     Mode : All     ".
                foreach (KeyValuePair<string, string> entry in this.ReportParamaters)
                {
                    PDFDocument.Add(
                    new Chunk(
                          entry.Key + " : " + entry.Value + "     ",
                          FontFactory.GetFont("Helvetica", 8, Font.NORMAL)
                        )
                    );
                }
            }

            // The blank paragraph ends the inline parameter line and leaves a gap before the chart
            // or tables; it is skipped when neither a description nor parameters were written, so
            // no empty space leads the page.
            if (!string.IsNullOrEmpty(ReportDescription) || this.ReportParamaters.Count > 0)
            {
                PDFDocument.Add(
                    new Paragraph(
                      " "
                    )
                );
            }

            if (ReportGraph != null)
            {
                // Scales the image to 60 percent of its natural size; the scale is set on the
                // ReportGraph object itself.
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(this.ReportGraph);
            }                      

            this.GenerateReportData(dataSummary, dataDetailed);

            // Close writes the remaining PDF structure into the stream; before this the stream
            // does not hold a complete PDF.
            PDFDocument.Close();
            if (!CloseStream)
            {
                // Rewinds so the caller reads from the first byte; skipped when CloseStream is
                // true, because setting Position on a closed MemoryStream throws.
                DocumentMemoryStream.Position = 0;
            }
            
            return DocumentMemoryStream;
        }   

        /// <summary>
        /// Writes the outlet summary table and then the detail table. In each table the header
        /// count and the cells added per row must equal the column count, because PdfPTable fills
        /// cells left to right and wraps at that count; one missing or extra cell shifts every
        /// later cell.
        /// </summary>
        private void GenerateReportData(List<DataSummaryRoyaltyRow> dataSummary, List<DataDRowRoyaltyRow> dataDetailed)
        {           
            Font dataheadFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
            Font  dataFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

            // Spacer between the lead-in content and the summary table.
            PDFDocument.Add(
                    new Paragraph(
                      " "
                    )
                );
           
            // With financial columns there are 12 relative widths for the 12 headers below;
            // otherwise the table is rebuilt with 9, matching the 9 headers left once the three
            // money columns are dropped.
            PdfPTable dataTable = CreateTable(new float[] { 7, 15, 15, 5, 10, 10, 10, 10, 10, 10, 10, 10 }, 4.0f, 0.4f, "black");
            dataTable.SetWidths(new float[] { 7, 15, 15, 5, 10, 10, 10, 10, 10, 10, 10, 10 });
            
            if (!this.DisplayFinancialColumns)
            {
                dataTable = CreateTable(new float[] { 5, 15, 15, 5, 10, 10, 10, 10, 10 }, 4.0f, 0.4f, "black");
                dataTable.SetWidths(new float[] { 5, 15, 15, 5, 10, 10, 10, 10, 10 });
            }
            
            dataTable.WidthPercentage = 98;

            dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            dataTable.AddCell(new Phrase("Outlet", dataheadFont));
            dataTable.AddCell(new Phrase("Product Code", dataheadFont));
            dataTable.AddCell(new Phrase("Product", dataheadFont));
            dataTable.AddCell(new Phrase("T.", dataheadFont));
            dataTable.AddCell(new Phrase("Qty", dataheadFont));
            dataTable.AddCell(new Phrase("Tonnes", dataheadFont));
             if (this.DisplayFinancialColumns)
            {
                dataTable.AddCell(new Phrase("Av Prod Price", dataheadFont));
                dataTable.AddCell(new Phrase("Prod Revenue", dataheadFont));
                dataTable.AddCell(new Phrase("Net Total", dataheadFont));
            }
            dataTable.AddCell(new Phrase("Royalty Unit Price", dataheadFont));
            dataTable.AddCell(new Phrase("Royalty %", dataheadFont));
            dataTable.AddCell(new Phrase("Royalty Amount", dataheadFont));
            
            //Add sub Totals
            List<TableOutputSubtotalHelper.Column> columns = new List<TableOutputSubtotalHelper.Column>();
            {
                // Positions 0 to 12 in this list are the indexes that colSummaryArr and the row
                // loop use, so inserting or reordering an entry shifts every index after it.
                columns.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Outlet", ColumnType = "System.String" });
                columns.Add(new TableOutputSubtotalHelper.Column { ColumnName = "ProductCode", ColumnType = "System.String" });
                columns.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Product", ColumnType = "System.String" });
                columns.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Transactions", ColumnType = "System.Int32" });
                columns.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Qty", ColumnType = "System.Decimal" });
                columns.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Tonnes", ColumnType = "System.Decimal" });
                columns.Add(new TableOutputSubtotalHelper.Column { ColumnName = "AvProdPrice", ColumnType = "System.Decimal" });
                columns.Add(new TableOutputSubtotalHelper.Column { ColumnName = "ProdRevenue", ColumnType = "System.Decimal" });
                columns.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Tax", ColumnType = "System.Decimal" });
                columns.Add(new TableOutputSubtotalHelper.Column { ColumnName = "NetTotal", ColumnType = "System.Decimal" });
                columns.Add(new TableOutputSubtotalHelper.Column { ColumnName = "RoyaltyPercent", ColumnType = "System.Decimal" });
                columns.Add(new TableOutputSubtotalHelper.Column { ColumnName = "RoyaltyUnitPrice", ColumnType = "System.Decimal" });
                columns.Add(new TableOutputSubtotalHelper.Column { ColumnName = "RoyaltyAmount", ColumnType = "System.Decimal" });
            }
            
            // Rows are grouped on position 0, Outlet.
            int[] groupByColArr = { 0 };
            // Summed positions are 3 Transactions, 4 Qty, 5 Tonnes, 7 ProdRevenue, 8 Tax, 9
            // NetTotal and 12 RoyaltyAmount; prices and percentages are not summed.
            int[] colSummaryArr = { 3,4,5,7,8,9,12 };
            var result = TableOutputSubtotalHelper.AddSubTotals(columns, ParseHelper.ConvertToDataTable<DataSummaryRoyaltyRow>(dataSummary), groupByColArr, colSummaryArr);
            for (int i = 0; i < result.Rows.Count; i++)
            {
                // DefaultCell is shared by every cell the table adds, so alignment, background and
                // font are reset on each row; without this, a total row's colour and white font
                // would carry into the next plain row.
                dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                dataTable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                dataFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                
                string heading = result.Rows[i][0].ToString();


                // The checks run in order and a later match overrides an earlier one: "ST-" and
                // "GT-" both contain "T-", so an "ST-" row ends light grey (F5F5F5), a "GT-" row
                // ends with the dark background, and a row matching only "T-" keeps D3D3D3.
                if (heading.Contains("T-"))
                {
                    dataTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#D3D3D3");
                }

                if (heading.Contains("ST-"))
                {
                    dataTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#F5F5F5");
                }

                if (heading.Contains("GT-"))
                {
                    // Larger white text is chosen so the grand total row stays readable on the
                    // dark background.
                    dataFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.WHITE);
                    dataTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#7C5D6B");
                }
                heading = heading.Replace("T-", "").Replace("ST-", "").Replace("GTotal", "Total"); ;
                dataTable.AddCell(new Phrase(heading, dataFont));
                dataTable.AddCell(new Phrase(result.Rows[i][1].ToString(), dataFont));
                dataTable.AddCell(new Phrase(result.Rows[i][2].ToString(), dataFont));
                // Position 3 is Transactions, shown under the "T." header.
                dataTable.AddCell(new Phrase(result.Rows[i][3].ToString(), dataFont));
                dataTable.AddCell(new Phrase(result.Rows[i][4].ToString(), dataFont));
                dataTable.AddCell(new Phrase(result.Rows[i][5].ToString(), dataFont));
                // Column 6 (AvProdPrice) prints as currency but is not summed, so subtotal rows
                // show only whatever the helper leaves there. Column 9 (NetTotal) is printed under
                // the "Net Total" header, while column 8 (Tax) is not printed.
                if (this.DisplayFinancialColumns)
                {
                    // "{0:C}" formats with the current culture's currency symbol and decimals; for
                    // example 1234.5 under en-GB gives "£1,234.50".
                    dataTable.AddCell(new Phrase(string.Format("{0:C}", result.Rows[i][6]), dataFont));
                    dataTable.AddCell(new Phrase(string.Format("{0:C}", result.Rows[i][7]), dataFont));
                    dataTable.AddCell(new Phrase(string.Format("{0:C}", result.Rows[i][9]), dataFont));
                }
                // Column 10 is RoyaltyPercent and 11 is RoyaltyUnitPrice. Index 8 is skipped.
                dataTable.AddCell(new Phrase(result.Rows[i][11].ToString(), dataFont));
                dataTable.AddCell(new Phrase(result.Rows[i][10].ToString(), dataFont));
                dataTable.AddCell(new Phrase(string.Format("{0:C}",result.Rows[i][12]), dataFont));
            }
            
            PDFDocument.Add(dataTable);
            // Spacer between the summary and detail tables.
            PDFDocument.Add(
                   new Paragraph(
                     " "
                   )
               );

            // 14 widths cover the 9 fixed headers, PPU, Product Revenue and the 3 royalty headers;
            // without financial columns the table is rebuilt with 12.
            PdfPTable detailedTable = CreateTable(new float[] { 5, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4.0f, 0.4f, "black");
            detailedTable.SetWidths(new float[] { 5, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
            
            if (!this.DisplayFinancialColumns)
            {
                detailedTable = CreateTable(new float[] { 5, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4.0f, 0.4f, "black");
                detailedTable.SetWidths(new float[] { 5, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
            }
            
            detailedTable.WidthPercentage = 98;

            detailedTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            detailedTable.AddCell(new Phrase("Outlet", dataheadFont));
            detailedTable.AddCell(new Phrase("Product Code", dataheadFont));
            detailedTable.AddCell(new Phrase("Product", dataheadFont));
            detailedTable.AddCell(new Phrase("Date", dataheadFont));
            detailedTable.AddCell(new Phrase("Ticket No", dataheadFont));
            detailedTable.AddCell(new Phrase("Account Code", dataheadFont));
            detailedTable.AddCell(new Phrase("Unit", dataheadFont));
            detailedTable.AddCell(new Phrase("Qty", dataheadFont));
            detailedTable.AddCell(new Phrase("Net Weight", dataheadFont));
             if (this.DisplayFinancialColumns)
            {
                detailedTable.AddCell(new Phrase("PPU", dataheadFont));
                detailedTable.AddCell(new Phrase("Product Revenue", dataheadFont));
            }
            detailedTable.AddCell(new Phrase("Royalty Unit Price", dataheadFont));
            detailedTable.AddCell(new Phrase("Royalty %", dataheadFont));
            detailedTable.AddCell(new Phrase("Royalty Amount", dataheadFont));
            
            //Add sub Totals
            List<TableOutputSubtotalHelper.Column> columnsDetailed = new List<TableOutputSubtotalHelper.Column>();
            {
                // Same positional rule as the summary list: 26 entries at positions 0 to 25, which
                // the cell indexes in the loop below and colSummaryArrDetailed refer to.
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Outlet", ColumnType = "System.String" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "ProductCode", ColumnType = "System.String" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Product", ColumnType = "System.String" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Registration", ColumnType = "System.String" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Date", ColumnType = "System.DateTime" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "TicketNo", ColumnType = "System.String" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "AccountCode", ColumnType = "System.String" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "AccountName", ColumnType = "System.String" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "CashAccount", ColumnType = "System.String" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Address", ColumnType = "System.String" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Unit", ColumnType = "System.String" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Area", ColumnType = "System.String" });

                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Qty", ColumnType = "System.Decimal" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Netweight", ColumnType = "System.Decimal" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "PPU", ColumnType = "System.Decimal" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "TotalGross", ColumnType = "System.Decimal" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Vehicle", ColumnType = "System.String" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "HaulierCode", ColumnType = "System.String" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "ProductPrice", ColumnType = "System.Decimal" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "Nett", ColumnType = "System.Decimal" });

                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "CustomerOrderNo", ColumnType = "System.String" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "EWCCode", ColumnType = "System.String" });
                
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "RoyaltyPercent", ColumnType = "System.Decimal" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "RoyaltyUnitPrice", ColumnType = "System.Decimal" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "RoyaltyAmount", ColumnType = "System.Decimal" });
                columnsDetailed.Add(new TableOutputSubtotalHelper.Column { ColumnName = "TotalProductPrice", ColumnType = "System.Decimal" });
            }
            
            int[] groupByColArrDetailed = { 0 };
            // Summed positions are 12 Qty, 13 Netweight, 15 TotalGross, 18 ProductPrice, 19 Nett,
            // 24 RoyaltyAmount and 25 TotalProductPrice.
            int[] colSummaryArrDetailed = { 12,13,15,18,19,24,25 };
            var resultDetailed = TableOutputSubtotalHelper.AddSubTotals(columnsDetailed, ParseHelper.ConvertToDataTable<DataDRowRoyaltyRow>(dataDetailed), groupByColArrDetailed, colSummaryArrDetailed);
            for (int i = 0; i < resultDetailed.Rows.Count; i++)
            {
                // Same per-row reset and marker styling as the summary loop, for the same reason.
                detailedTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                detailedTable.DefaultCell.BackgroundColor = BaseColor.WHITE;
                dataFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                string heading = resultDetailed.Rows[i][0].ToString();


                if (heading.Contains("T-"))
                {
                    detailedTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#D3D3D3");
                }

                if (heading.Contains("ST-"))
                {
                    detailedTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#F5F5F5");
                }

                

                if (heading.Contains("GT-"))
                {
                    dataFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.WHITE);
                    detailedTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#7C5D6B");
                }
                heading = heading.Replace("T-", "").Replace("ST-", "").Replace("GTotal", "Total"); ;

                detailedTable.AddCell(new Phrase(heading, dataFont));
                detailedTable.AddCell(new Phrase(resultDetailed.Rows[i][1].ToString(), dataFont));
                detailedTable.AddCell(new Phrase(resultDetailed.Rows[i][2].ToString(), dataFont));
                // Position 3 (Registration) is not printed, so the Date header takes position 4,
                // followed by 5 TicketNo and 6 AccountCode; the date is printed with the current
                // culture's default DateTime format.
                detailedTable.AddCell(new Phrase(resultDetailed.Rows[i][4].ToString(), dataFont));
                detailedTable.AddCell(new Phrase(resultDetailed.Rows[i][5].ToString(), dataFont));
                detailedTable.AddCell(new Phrase(resultDetailed.Rows[i][6].ToString(), dataFont));
                // Positions 7 to 9 are not printed; Unit comes from 10, then 12 Qty and 13
                // Netweight, with 11 Area skipped.
                detailedTable.AddCell(new Phrase(resultDetailed.Rows[i][10].ToString(), dataFont));
                detailedTable.AddCell(new Phrase(resultDetailed.Rows[i][12].ToString(), dataFont));
                detailedTable.AddCell(new Phrase(resultDetailed.Rows[i][13].ToString(), dataFont));
                if (this.DisplayFinancialColumns)
                {
                    // PPU at 14 is not in the summed set, while 25 TotalProductPrice is summed and
                    // printed under the "Product Revenue" header.
                    detailedTable.AddCell(new Phrase(string.Format("{0:C}", resultDetailed.Rows[i][14]), dataFont));
                    detailedTable.AddCell(new Phrase(string.Format("{0:C}", resultDetailed.Rows[i][25]), dataFont));
                }
                // The headers put unit price before percent, so 23 RoyaltyUnitPrice is added
                // before 22 RoyaltyPercent; 24 RoyaltyAmount is summed and printed as currency.
                detailedTable.AddCell(new Phrase(resultDetailed.Rows[i][23].ToString(), dataFont));
                detailedTable.AddCell(new Phrase(resultDetailed.Rows[i][22].ToString(), dataFont));
                detailedTable.AddCell(new Phrase(string.Format("{0:C}", resultDetailed.Rows[i][24]), dataFont));
            }

            PDFDocument.Add(detailedTable);
        }
          
    }
}
