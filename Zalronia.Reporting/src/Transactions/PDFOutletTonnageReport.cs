/*
 * Builds a landscape A4 outlet tonnage report as a PDF in memory using iTextSharp. The constructor
 * ties a PdfWriter and a page-event handler to the document, so the base class header and footer
 * are drawn on every page. GeneratePDF stores the title, parameters, output format and financial
 * flag, then writes the description, the parameter line and an optional graph. It then calls
 * GenerateReportData and closes the document. GenerateReportData adds subtotal rows through
 * TableOutputSubtotalHelper and renders a summary table and a detailed table whose columns depend
 * on the output format ("A", "E" or "B") and on whether financial columns are shown. Marker text
 * in the first three columns of each row selects that row's shading.
 */
using iTextSharp.text.pdf;
using iTextSharp.text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using FenbeNia;
using iTextSharp.text.html;

namespace Zalronia.Reporting.Transactions
{

    /// <summary>
    /// Fills the document, stream and title members inherited from PDFBase; one GeneratePDF call
    /// opens, fills and closes PDFDocument.
    /// </summary>
    public class PDFOutletTonnageReport : PDFBase
    {
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Starts as true and is overwritten on every GeneratePDF call, where a null argument also
        /// resolves to true.
        /// </summary>
        private bool DisplayFinancialColumns = true;

        /// <summary>
        /// The writer bound to PDFDocument and DocumentMemoryStream. It must exist before
        /// PDFDocument.Open is called, which is why the constructor creates it.
        /// </summary>
        PdfWriter pdfWrite = null;

        /// <summary>
        /// Gets or sets the report paramaters.
        /// </summary>
        /// <value>
        /// The report paramaters.
        /// </value>
        public Dictionary<string, string> ReportParamaters { get; set; }

        /// <summary>
        /// Gets or sets the report data header.
        /// </summary>
        /// <value>
        /// The report data header.
        /// </value>
        public Dictionary<int, string> ReportDataHeaders { get; set; }

        /// <summary>
        /// Gets or sets the report data footer.
        /// </summary>
        /// <value>
        /// The report data footer.
        /// </value>
        public Dictionary<int, string> ReportDataFooters { get; set; }

        /// <summary>
        /// Gets or sets the report data header.
        /// </summary>
        /// <value>
        /// The report data header.
        /// </value>
        public string ReportDataHeader { get; set; }

        /// <summary>
        /// The output format of the the PDF document.
        /// </summary>
        public string OutputFormat { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PDFOutletTonnageReport" /> class.
        /// </summary>
        /// <param name="paddingLeft">The padding left.</param>
        /// <param name="paddingTop">The padding top.</param>
        /// <param name="paddingRight">The padding right.</param>
        /// <param name="paddingBottom">The padding bottom.</param>
        /// <param name="closeWriterOpen">if set to <c>true</c> [close writer open].</param>
        public PDFOutletTonnageReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // iTextSharp's Document takes margins as left, right, top, bottom, so the parameters
            // are passed in that order rather than in the constructor's left, top, right, bottom
            // order. Rotate makes the A4 page landscape.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            // Each report has its own writer; the page events use the writer they are given.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);            
            // Set before the document is opened, so OnStartPage also runs for the first page.
            pdfWrite.PageEvent = new itsEvents();
            // When true, the writer closes DocumentMemoryStream as the document closes.
            // GeneratePDF then skips rewinding it.
            CloseStream = closeWriterOpen;

            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Generates the PDF.
        /// </summary>
        /// <param name="reportTitle">Title of the report.</param>
        /// <param name="dataSummary">The data summary.</param>
        /// <param name="dataDetailed">The data detailed.</param>
        /// <param name="reportParamaters">The report paramaters.</param>
        /// <returns></returns>
        public MemoryStream GeneratePDF(string reportTitle, List<OutletTonnageHelper.DataSummaryRow> dataSummary, List<OutletTonnageHelper.DataDRow> dataDetailed, Dictionary<string, string> reportParamaters, bool? displayFinancialColumns, string outputFormat)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;

            if (!string.IsNullOrEmpty(outputFormat))
            {
                // Upper-casing lets "a", "e" and "b" match the exact comparisons in
                // GenerateReportData. Null or empty values are stored unchanged, and then neither
                // table gets data rows.
                OutputFormat = outputFormat.ToUpper();
            }
            else
            {
                OutputFormat = outputFormat;
            }

            // A null flag means the financial columns are shown.
            DisplayFinancialColumns = displayFinancialColumns.HasValue ? displayFinancialColumns.Value : true;

            // Opening triggers the first OnStartPage, so the page header is drawn before any
            // content is added.
            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // Count is read directly, so reportParamaters must not be null. Each pair becomes an
            // inline "key : value" chunk, and the chunks run together on one line separated by
            // spaces.
            if (ReportParamaters.Count > 0)
            {
                foreach (var data in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(data.Key + " : " + data.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // A blank paragraph closes the description and parameter block so the next element
            // starts on a new line.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            // if graph doc.add graph leave rest
            if (ReportGraph != null)
            {
                // Scales the graph to 60% of its size before it is added above the data tables.
                ReportGraph.ScalePercent(60);
                PDFDocument.Add(ReportGraph);
            }

            // Must run between Open and Close, because elements cannot be added to a closed
            // document.
            GenerateReportData(dataSummary, dataDetailed);

            // Closing flushes the final page, fires the last OnEndPage footer and completes the
            // PDF bytes in DocumentMemoryStream.
            PDFDocument.Close();

            // A closed MemoryStream throws on Position, so the stream is rewound only when the
            // writer left it open. A closed MemoryStream can still be read with ToArray.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Page-event handler that draws the shared footer when each page ends and the shared
        /// header when each page starts.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }

            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // This uses the writer passed in, so the header is drawn on the report being built.
                PDFBase.RenderHeader(document, writer);
            }
        }

        /// <summary>
        /// Renders two tables in order: a summary grouped by outlet, product group and activity
        /// code, then a detailed table. In both, PdfPTable fills cells row by row, so each data row
        /// must add exactly as many cells, in the same order, as the header row added.
        /// </summary>
        private void GenerateReportData(List<OutletTonnageHelper.DataSummaryRow> dataSummary, List<OutletTonnageHelper.DataDRow> dataDetailed)
        {
            // Headers use 8pt bold. Data uses 7pt normal, but data rows replace this font for
            // grand-total rows.
            Font bodyHeader = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
            Font bodyData = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

            #region Data Summary

            PDFDocument.Add(new Paragraph(" "));

            // TABLE

            PdfPTable tableSummaryHeader = PDFBase.CreateTable(new float[] { 10, 15, 15, 10, 10, 10, 10, 10, 10, 10, 10, 10 , 10}, 4, 0.4f, "black");
            // Thirteen relative widths give thirteen columns: eight descriptive columns plus five
            // financial ones. The Outlet and two group columns get the wider 15 units.
            tableSummaryHeader.SetWidths(new float[] { 10, 15, 15, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10});

            if (!DisplayFinancialColumns)
            {
                // With financial columns hidden, the thirteen-column table is discarded and
                // replaced by an eight-column one. This matches the eight headers added before the
                // financial block.
                tableSummaryHeader = PDFBase.CreateTable(new float[] { 10, 15, 15, 10, 10, 10, 10, 10 }, 4, 0.4f, "black");
                tableSummaryHeader.SetWidths(new float[] { 10, 15, 15, 10, 10, 10, 10, 10});
            }

            tableSummaryHeader.WidthPercentage = 98;
            tableSummaryHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            // Only formats "A" and "E" produce the summary table. For any other format the
            // subtotalled data below is still built, but nothing is rendered.
            if (OutputFormat == "A" || OutputFormat =="E")
            {
                tableSummaryHeader.AddCell(new Phrase("Outlet", bodyHeader));
                tableSummaryHeader.AddCell(new Phrase("Product Group", bodyHeader));
                tableSummaryHeader.AddCell(new Phrase("Activity Code", bodyHeader));
                tableSummaryHeader.AddCell(new Phrase("Product Code", bodyHeader));
                tableSummaryHeader.AddCell(new Phrase("Product", bodyHeader));
                tableSummaryHeader.AddCell(new Phrase("Transactions", bodyHeader));
                tableSummaryHeader.AddCell(new Phrase("Qty", bodyHeader));
                tableSummaryHeader.AddCell(new Phrase("Tonnes", bodyHeader));
                if (DisplayFinancialColumns)
                {
                    tableSummaryHeader.AddCell(new Phrase("Av Prod Price", bodyHeader));
                    tableSummaryHeader.AddCell(new Phrase("Prod Revenue", bodyHeader));
                    tableSummaryHeader.AddCell(new Phrase("Haulage Cost", bodyHeader));
                    tableSummaryHeader.AddCell(new Phrase("Haulage Sell", bodyHeader));
                    tableSummaryHeader.AddCell(new Phrase("Net Total", bodyHeader));
                }
            }

             // Positions in this list are the indexes used below. For example, 5 is Transactions,
             // 8 is AvProdPrice, 12 is Tax and 13 is NetTotal.
             var summaryColumnTypes = new List<TableOutputSubtotalHelper.Column>();
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "Outlet", ColumnType = "System.String" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "ProductGroup", ColumnType = "System.String" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "ActivityCode", ColumnType = "System.String" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "ProductCode", ColumnType = "System.String" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "Product", ColumnType = "System.String" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "Transactions", ColumnType = "System.Int32" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "Qty", ColumnType = "System.Decimal" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "Tonnes", ColumnType = "System.Decimal" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "AvProdPrice", ColumnType = "System.Decimal" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "ProdRevenue", ColumnType = "System.Decimal" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "HaulageCost", ColumnType = "System.Decimal" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "HaulageSell", ColumnType = "System.Decimal" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "Tax", ColumnType = "System.Decimal" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "NetTotal", ColumnType = "System.Decimal" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "OutletName", ColumnType = "System.String" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "WasteTypeCode", ColumnType = "System.String" });
                    summaryColumnTypes.Add(new TableOutputSubtotalHelper.Column() { ColumnName = "WasteTypeDescription", ColumnType = "System.String" });


                    // Columns 0 to 2 (Outlet, ProductGroup, ActivityCode) are the subtotal
                    // grouping columns. The summed columns skip index 8 (AvProdPrice), so the
                    // average price is not passed for summing.
                    int[] subTotalColumns = new int[] { 0, 1, 2 };
                    int[] summaryColumns = new int[] { 5, 6, 7, 9, 10, 11, 12, 13 };
                    DataTable dataSummaryWithSubTotals = TableOutputSubtotalHelper.AddSubTotals(summaryColumnTypes, ParseHelper.ConvertToDataTable(dataSummary), subTotalColumns, summaryColumns);


            // Summary rows are rendered only for the same formats that received summary headers,
            // which keeps the cell count aligned.
            if (OutputFormat == "A" || OutputFormat =="E")
            {
                for (int i = 0; i < dataSummaryWithSubTotals.Rows.Count; i++)
                {
                    // Alignment, background and font are reset at the start of each row. Otherwise
                    // a shaded or white-text total row would carry its style into the next
                    // ordinary row.
                    tableSummaryHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    tableSummaryHeader.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    bodyData = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

                    var col1 = dataSummaryWithSubTotals.Rows[i][0].ToString();
                    // Row shading is picked by marker text. "ST-" and "GT-" both contain "T-", so
                    // the checks run in sequence and the later match overrides. A cell starting
                    // "ST-" first sets #D3D3D3 and ends with #F5F5F5. A "GT-" cell ends with
                    // #7C5D6B and a white 8pt font.
                    if (col1.Contains("T-"))
                    {
                        tableSummaryHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#D3D3D3");
                    }

                    if (col1.Contains("ST-"))
                    {
                        tableSummaryHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#F5F5F5");
                    }

                    if (col1.Contains("GT-"))
                    {
                        bodyData = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.WHITE);
                        tableSummaryHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#7C5D6B");
                    }

                    // Only the display text is changed, and only after the shading has been chosen
                    // from the original value.
                    col1 = col1.Replace("T-", "").Replace("ST-", "").Replace("GTotal", "Total");

                    var col2 = dataSummaryWithSubTotals.Rows[i][1].ToString();
                    // The same checks repeat on the second grouping column. If both columns match,
                    // the later one decides the colour of the whole row.
                    if (col2.Contains("T-"))
                    {
                        tableSummaryHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#D3D3D3");
                    }

                    if (col2.Contains("ST-"))
                    {
                        tableSummaryHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#F5F5F5");
                    }

                    if (col2.Contains("GT-"))
                    {
                        bodyData = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.WHITE);
                        tableSummaryHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#7C5D6B");
                    }

                    col2 = col2.Replace("T-", "").Replace("ST-", "").Replace("GTotal", "Total");

                    // The third grouping column is checked last, so its marker has the final say
                    // over the row's background and font.
                    var col3 = dataSummaryWithSubTotals.Rows[i][2].ToString();
                    if (col3.Contains("T-"))
                    {
                        tableSummaryHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#D3D3D3");
                    }

                    if (col3.Contains("ST-"))
                    {
                        tableSummaryHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#F5F5F5");
                    }

                    if (col3.Contains("GT-"))
                    {
                        bodyData = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.WHITE);
                        tableSummaryHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#7C5D6B");
                    }

                    col3 = col3.Replace("T-", "").Replace("ST-", "").Replace("GTotal", "Total");

                    // AddCell with a Phrase copies DefaultCell's settings, so every cell in the
                    // row gets the background chosen above.
                    tableSummaryHeader.AddCell(new Phrase(col1, bodyData));
                    tableSummaryHeader.AddCell(new Phrase(col2, bodyData));
                    tableSummaryHeader.AddCell(new Phrase(col3, bodyData));
                    tableSummaryHeader.AddCell(new Phrase(dataSummaryWithSubTotals.Rows[i][3].ToString(), bodyData));
                    tableSummaryHeader.AddCell(new Phrase(dataSummaryWithSubTotals.Rows[i][4].ToString(), bodyData));
                    tableSummaryHeader.AddCell(new Phrase(dataSummaryWithSubTotals.Rows[i][5].ToString(), bodyData));
                    tableSummaryHeader.AddCell(new Phrase(dataSummaryWithSubTotals.Rows[i][6].ToString(), bodyData));
                    tableSummaryHeader.AddCell(new Phrase(dataSummaryWithSubTotals.Rows[i][7].ToString(), bodyData));
                    if (DisplayFinancialColumns)
                    {
                        // "{0:C}" formats the value as currency in the current culture. Index 12
                        // (Tax) is skipped, so the five financial cells line up with the five
                        // financial headers.
                        tableSummaryHeader.AddCell(new Phrase(string.Format("{0:C}", dataSummaryWithSubTotals.Rows[i][8]), bodyData));
                        tableSummaryHeader.AddCell(new Phrase(string.Format("{0:C}", dataSummaryWithSubTotals.Rows[i][9]), bodyData));
                        tableSummaryHeader.AddCell(new Phrase(string.Format("{0:C}", dataSummaryWithSubTotals.Rows[i][10]), bodyData));
                        tableSummaryHeader.AddCell(new Phrase(string.Format("{0:C}", dataSummaryWithSubTotals.Rows[i][11]), bodyData));
                        tableSummaryHeader.AddCell(new Phrase(string.Format("{0:C}", dataSummaryWithSubTotals.Rows[i][13]), bodyData));
                    }
                }

                // The summary table is added only inside the "A"/"E" branch.
                PDFDocument.Add(tableSummaryHeader);
            }

            #endregion

            #region Data Detailed

            // Blank paragraph between the summary and detailed tables. It is added for every
            // format.
            PDFDocument.Add(new Paragraph(" "));

            // TABLE

            PdfPTable tableDetailedHeader = PDFBase.CreateTable(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10}, 4, 0.4f, "black");
            tableDetailedHeader.SetWidths(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 });

            if (!DisplayFinancialColumns)
            {
                // Without financial columns, the table drops to the twelve descriptive columns.
                tableDetailedHeader = PDFBase.CreateTable(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4, 0.4f, "black");
                tableDetailedHeader.SetWidths(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
            }

            tableDetailedHeader.WidthPercentage = 98;
            tableDetailedHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            // Format "B" replaces the table built above with a six-column layout that has no
            // financial columns, so DisplayFinancialColumns has no effect on it.
            if (OutputFormat == "B")
            {
                tableDetailedHeader = PDFBase.CreateTable(new float[] { 10, 10, 10, 10, 10, 10 }, 4, 0.4f, "black");
                tableDetailedHeader.WidthPercentage = 98;
                tableDetailedHeader.SetWidths(new float[] { 10, 10, 10, 10, 10, 10 });
                tableDetailedHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tableDetailedHeader.AddCell(new Phrase("Date", bodyHeader));
                tableDetailedHeader.AddCell(new Phrase("TicketNo", bodyHeader));
                tableDetailedHeader.AddCell(new Phrase("Vehicle", bodyHeader));
                tableDetailedHeader.AddCell(new Phrase("Address", bodyHeader));
                tableDetailedHeader.AddCell(new Phrase("Product", bodyHeader));
                tableDetailedHeader.AddCell(new Phrase("Qty", bodyHeader));
            }
            else
            {
                // These headers are written for "A", "E" and any other format. Only "A" and "E"
                // then receive data rows.
                tableDetailedHeader.AddCell(new Phrase("Outlet", bodyHeader));
                if (OutputFormat == "A")
                {
                    tableDetailedHeader.AddCell(new Phrase("Product Group", bodyHeader));
                    tableDetailedHeader.AddCell(new Phrase("Activity Code", bodyHeader));
                }
                tableDetailedHeader.AddCell(new Phrase("Product Code", bodyHeader));
                tableDetailedHeader.AddCell(new Phrase("Product", bodyHeader));
                tableDetailedHeader.AddCell(new Phrase("Date", bodyHeader));
                tableDetailedHeader.AddCell(new Phrase("Ticket No", bodyHeader));
                if (OutputFormat == "E")
                {
                    tableDetailedHeader.AddCell(new Phrase("Vehicle", bodyHeader));
                    tableDetailedHeader.AddCell(new Phrase("Haulier", bodyHeader));
                }
                tableDetailedHeader.AddCell(new Phrase("Account Code", bodyHeader));
                tableDetailedHeader.AddCell(new Phrase("Address", bodyHeader));
                tableDetailedHeader.AddCell(new Phrase("Unit", bodyHeader));
                tableDetailedHeader.AddCell(new Phrase("Qty", bodyHeader));
                tableDetailedHeader.AddCell(new Phrase("Net Weight", bodyHeader));
                if (DisplayFinancialColumns)
                {
                    tableDetailedHeader.AddCell(new Phrase("PPU", bodyHeader));
                    tableDetailedHeader.AddCell(new Phrase("Total Gross", bodyHeader));
                }
            }

            if (OutputFormat == "A" || OutputFormat == "E")
            {

                // The detailed rows group on the same first three columns. Indexes 14, 15 and 17
                // are the values written below under Qty, Net Weight and Total Gross. Index 16,
                // written under PPU, is not passed for summing.
                int[] detailedSubTotalColumns = new int[] { 0, 1, 2 };
                int[] detailedSummaryColumns = new int[] { 14, 15, 17};
                DataTable dataDetailedWithSubTotals = TableOutputSubtotalHelper.AddSubTotals(OutletTonnageHelper.GetOutletTonnageColumns(), ParseHelper.ConvertToDataTable(dataDetailed), detailedSubTotalColumns, detailedSummaryColumns);

                // Same per-row shading and marker handling as the summary loop, applied to the
                // detailed table.
                for (int i = 0; i < dataDetailedWithSubTotals.Rows.Count; i++)
                {
                    tableDetailedHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    tableDetailedHeader.DefaultCell.BackgroundColor = BaseColor.WHITE;
                    bodyData = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

                    var col1 = dataDetailedWithSubTotals.Rows[i][0].ToString();
                    if (col1.Contains("T-"))
                    {
                        tableDetailedHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#D3D3D3");
                    }

                    if (col1.Contains("ST-"))
                    {
                        tableDetailedHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#F5F5F5");
                    }

                    if (col1.Contains("GT-"))
                    {
                        bodyData = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.WHITE);
                        tableDetailedHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#7C5D6B");
                    }

                    col1 = col1.Replace("T-", "").Replace("ST-", "").Replace("GTotal", "Total");

                    var col2 = dataDetailedWithSubTotals.Rows[i][1].ToString();
                    if (col2.Contains("T-"))
                    {
                        tableDetailedHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#D3D3D3");
                    }

                    if (col2.Contains("ST-"))
                    {
                        tableDetailedHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#F5F5F5");
                    }

                    if (col2.Contains("GT-"))
                    {
                        bodyData = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.WHITE);
                        tableDetailedHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#7C5D6B");
                    }

                    col2 = col2.Replace("T-", "").Replace("ST-", "").Replace("GTotal", "Total");

                    var col3 = dataDetailedWithSubTotals.Rows[i][2].ToString();
                    if (col3.Contains("T-"))
                    {
                        tableDetailedHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#D3D3D3");
                    }

                    if (col3.Contains("ST-"))
                    {
                        tableDetailedHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#F5F5F5");
                    }

                    if (col3.Contains("GT-"))
                    {
                        bodyData = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.WHITE);
                        tableDetailedHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#7C5D6B");
                    }

                    col3 = col3.Replace("T-", "").Replace("ST-", "").Replace("GTotal", "Total");

                    tableDetailedHeader.AddCell(new Phrase(col1, bodyData));

                    // Columns 1 and 2 are written only for "A", matching the Product Group and
                    // Activity Code headers that only "A" adds.
                    if (OutputFormat == "A")
                    {
                        tableDetailedHeader.AddCell(new Phrase(col2, bodyData));
                        tableDetailedHeader.AddCell(new Phrase(col3, bodyData));
                    }
                    tableDetailedHeader.AddCell(new Phrase(dataDetailedWithSubTotals.Rows[i][3].ToString(), bodyData));
                    tableDetailedHeader.AddCell(new Phrase(dataDetailedWithSubTotals.Rows[i][4].ToString(), bodyData));
                    // Index 5 is skipped. The four cells here go under Product Code, Product, Date
                    // and Ticket No.
                    tableDetailedHeader.AddCell(new Phrase(dataDetailedWithSubTotals.Rows[i][6].ToString(), bodyData));
                    tableDetailedHeader.AddCell(new Phrase(dataDetailedWithSubTotals.Rows[i][7].ToString(), bodyData));

                    if (OutputFormat == "E")
                    {
                        // Indexes 18 and 19 are read only for "E", where they fill the Vehicle and
                        // Haulier columns.
                        var vehicle = dataDetailedWithSubTotals.Rows[i][18].ToString();
                        var haulier = dataDetailedWithSubTotals.Rows[i][19].ToString();

                        tableDetailedHeader.AddCell(new Phrase(vehicle, bodyData));
                        tableDetailedHeader.AddCell(new Phrase(haulier, bodyData));
                    }


                    // Indexes 8, 11, 12, 14 and 15 fill Account Code, Address, Unit, Qty and Net
                    // Weight in header order.
                    tableDetailedHeader.AddCell(new Phrase(dataDetailedWithSubTotals.Rows[i][8].ToString(), bodyData));
                    tableDetailedHeader.AddCell(new Phrase(dataDetailedWithSubTotals.Rows[i][11].ToString(), bodyData));
                    tableDetailedHeader.AddCell(new Phrase(dataDetailedWithSubTotals.Rows[i][12].ToString(), bodyData));
                    tableDetailedHeader.AddCell(new Phrase(dataDetailedWithSubTotals.Rows[i][14].ToString(), bodyData));
                    tableDetailedHeader.AddCell(new Phrase(dataDetailedWithSubTotals.Rows[i][15].ToString(), bodyData));
                    if (DisplayFinancialColumns)
                    {
                        tableDetailedHeader.AddCell(new Phrase(dataDetailedWithSubTotals.Rows[i][16].ToString(), bodyData));
                        // Only Total Gross gets currency formatting. PPU at index 16 is written
                        // with its plain ToString.
                        tableDetailedHeader.AddCell(new Phrase(string.Format("{0:C}", dataDetailedWithSubTotals.Rows[i][17]), bodyData));
                    }


                }
            }
            else if (OutputFormat == "B")
            {
                // Format "B" reads the raw detail rows without subtotals or shading. Date uses the
                // default ToString format, and Registration and ProductCode fill the Vehicle and
                // Product columns.
                foreach (OutletTonnageHelper.DataDRow data in dataDetailed)
                {
                    tableDetailedHeader.AddCell(new Phrase(data.Date.ToString(), bodyData));
                    tableDetailedHeader.AddCell(new Phrase(data.TicketNo, bodyData));
                    tableDetailedHeader.AddCell(new Phrase(data.Registration, bodyData));
                    tableDetailedHeader.AddCell(new Phrase(data.Address, bodyData));
                    tableDetailedHeader.AddCell(new Phrase(data.ProductCode, bodyData));
                    tableDetailedHeader.AddCell(new Phrase(data.Qty.ToString(), bodyData));
                }
            }
            // The detailed table is added for every format. For formats other than "A", "E" and
            // "B" it holds only its header cells.
            PDFDocument.Add(tableDetailedHeader);

            #endregion
        }
    }
}
