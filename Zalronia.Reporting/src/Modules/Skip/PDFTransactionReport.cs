/*
 * Builds landscape A4 PDF transaction reports with iTextSharp into an in-memory stream, from
 * either of two inputs: data already grouped into header and sub items, or a flat list of
 * transaction rows that is grouped as it is written. Both public entry points open the document
 * and write the description, the parameter line and an optional chart. They then hand the rows to
 * a table builder, close the document and return the stream. The flat-list path walks the rows in
 * order and keeps running totals for an outer and an inner group in a shared grouping field.
 * ShowHeader adds each row to those totals before the sub-group and group footer checks read them,
 * so the three checks must run in that order, once per row. Each page start and end raises events
 * on a nested handler that calls RenderHeader and RenderFooter.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI.DataVisualization.Charting;
using FenbeNia.Transactions;

namespace Zalronia.Reporting.Modules.Skip
{
    /// <summary>
    /// Holds one document and its in-memory output. The constructor binds them together, and one
    /// call to GeneratePDF or GeneratePDFFromSP opens, fills and closes the document, so each
    /// instance yields one report.
    /// </summary>
    public class PDFTransactionReport : PDFBase
    {
        /// <summary>
        /// The writer of this instance's document. The page header uses the writer given to
        /// itsEvents.
        /// </summary>
        PdfWriter pdfWrite;

        /// <summary>
        /// Replaced by the dictionary passed to either Generate method. Each entry is printed as
        /// "key : value" above the tables, and a null dictionary makes those methods throw when
        /// Count is read.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public string ReportDataHeader { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }

        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Chooses only the title of the column that shows each row's Profit value: "Cost" when
        /// true, "Profit" otherwise. The cell values stay the same. It is set from the
        /// showProfitTitleAsCost argument of each Generate method.
        /// </summary>
        private bool showProfitColumnTitleAsCost = false;

        /// <summary>
        /// Running totals for the outer group (Level1) and the inner group (Level2) while
        /// GeneratePDFFromSP walks its rows. ShowHeader resets them and UpdateGroupingValues adds
        /// to them, and the footer rows read them, so this state carries from one row to the next.
        /// The starting values match what ClearGroupingValues writes.
        /// </summary>
        private Grouping grouping = new Grouping
        {
            Level1 = new GroupingItem
            {
                GroupedName = "",
                Jobs = 0,
                WtJobs = 0,
                RevJobs = 0,
                PriceJobs = 0,
                AvgPrice = 0,
                TotalPrice = 0,
                AvgWeight = 0,
                TotalWeight = 0,
                Nett = 0,
                DispC = 0,
                DispR = 0
            },
            Level2 = new GroupingItem
            {
                GroupedName = "",
                Jobs = 0,
                WtJobs = 0,
                RevJobs = 0,
                PriceJobs = 0,
                AvgPrice = 0,
                TotalPrice = 0,
                AvgWeight = 0,
                TotalWeight = 0,
                Nett = 0,
                DispC = 0,
                DispR = 0
            }
        };

        /// <summary>
        /// Sets up a landscape A4 page, which is the portrait A4 rectangle rotated. The Document
        /// constructor takes margins as left, right, top, bottom, so the arguments are passed in
        /// that order and not in the order of this constructor's parameters.
        /// </summary>
        public PDFTransactionReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            // GetInstance registers the writer as a listener on the document, so content added to
            // PDFDocument is written into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page event handler is attached before the document is opened, so the first
            // page's start event reaches it as well.
            pdfWrite.PageEvent = new itsEvents();
            // When CloseStream is true, the writer closes the MemoryStream as the document closes.
            // The Generate methods then leave its Position alone, and the caller gets a closed
            // stream whose bytes can still be read with ToArray.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Builds the report from pre-grouped data: each GroupedHeaderOut holds SubItems, and each
        /// sub item holds its Transactions plus its own totals. The steps run in a fixed order
        /// because iText writes content in the order it is added: open, description, parameters,
        /// spacer, chart, tables, close.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<TransactionSkipReportHelper.GroupedHeaderOut> data, Dictionary<string, string> reportParamaters, bool showTransactionItems, bool showProfitTitleAsCost, bool showWasteType)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            showProfitColumnTitleAsCost = showProfitTitleAsCost;

            // Opening starts the first page, which fires OnStartPage on the itsEvents handler
            // before any content is added.
            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {
                // ReportDescription is not assigned in this method, so it must be set before the
                // call to appear. The two newlines leave space below it.
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL)));
            }

            // Parameters are added as chunks, not paragraphs, so they run together on one line,
            // each followed by five spaces, and wrap only when the line fills.
            if (ReportParamaters.Count > 0)
            {
                foreach (KeyValuePair<string, string> item in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL)));
                }
            }
            // One blank paragraph separates the description and parameters from what follows. It
            // is skipped when both are absent, so the chart or table starts at the top.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                // The chart image is drawn at 60% of its natural size. The scale is set on the
                // ReportGraph object itself each time it is added.
                ReportGraph.ScalePercent(60);
                PDFDocument.Add(ReportGraph);
            }

            // All tables and their spacing are written here, between the chart and the closing of
            // the document.
            GenerateReportData(data, showTransactionItems, showWasteType);

            // Closing the document finishes the last page, which fires OnEndPage, and completes
            // the PDF in the stream. Nothing can be added afterwards.
            PDFDocument.Close();

            // Rewinding lets the caller read the PDF from the start. It is skipped when the stream
            // was closed with the document, because a closed MemoryStream throws when Position is
            // set.
            if (CloseStream == false)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Same layout as GeneratePDF, but it takes a flat list of transaction rows and a type
        /// naming the grouping ("productunit" or "addressproduct"). Groups and totals are worked
        /// out while the rows are written. The rows must already be sorted so that each group's
        /// rows are adjacent, because group changes are found by comparing neighbouring rows.
        /// </summary>
        public MemoryStream GeneratePDFFromSP(string reportTitle, List<TransactionSkipReportHelper.SkipTransactions> data, Dictionary<string, string> reportParamaters, bool showTransactionItems, bool showProfitTitleAsCost, string type, bool showWasteType)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            showProfitColumnTitleAsCost = showProfitTitleAsCost;

            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL)));
            }

            if (ReportParamaters.Count > 0)
            {
                foreach (KeyValuePair<string, string> item in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL)));
                }
            }
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60);
                PDFDocument.Add(ReportGraph);
            }

            // Unlike GenerateReportData, this passes the type string, which selects the row fields
            // that form the outer and inner groups.
            GenerateReportDataFromSP(data, showTransactionItems, type, showWasteType);

            PDFDocument.Close();

            if (CloseStream == false)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes the pre-grouped data either as detailed tables or as one summary table. With
        /// transaction items, each top-level group becomes its own table: a column header row, the
        /// transaction rows and a grey sub-footer for each sub item, then a bold group footer.
        /// Without them, one nine-column table gets a row per top-level group. Every row must fill
        /// all columns, because iText does not draw an incomplete final row.
        /// </summary>
        private void GenerateReportData(List<TransactionSkipReportHelper.GroupedHeaderOut> data, bool showTransactionItems, bool showWasteType)
        {
            try
            {
                if (showTransactionItems)
                {
                    foreach (TransactionSkipReportHelper.GroupedHeaderOut headerItem in data)
                    {
                        #region Table
                        // Relative column widths, one per column: 15 with the Waste Type column,
                        // 14 without. The header, detail and footer rows below must add exactly
                        // this many cells, so a new column needs a width here and a cell in each
                        // row.
                        float[] widths;
                        if (showWasteType)
                            widths = new float[] { 10, 10, 10, 8, 16, 30, 10, 10, 10, 10, 10, 10, 12, 12, 12 };
                        else
                            widths = new float[] { 10, 10, 8, 16, 30, 10, 10, 10, 10, 10, 10, 12, 12, 12};

                        PdfPTable table = CreateTable(widths, 4, 0.4f, "black");
                        // The table spans 98% of the width between the margins. SetWidths treats
                        // the numbers as ratios, so the 30-wide address column gets three times
                        // the space of a 10-wide column.
                        table.WidthPercentage = 98;
                        table.SetWidths(widths);

                        // The column header row is repeated before each sub item's transactions,
                        // all inside the same table for this top-level group.
                        foreach (TransactionSkipReportHelper.GroupedSubOut subHeaderItem in headerItem.SubItems)
                        {
                            // The header row puts the border back to 0.4 because the previous sub
                            // item's footer set it to 0. DefaultCell settings apply to each cell
                            // as it is added, so alignment is switched between column groups along
                            // the row.
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            table.DefaultCell.BorderWidth = 0.4f;

                            table.AddCell(new Phrase("Date", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            table.AddCell(new Phrase("Product", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            if (showWasteType)
                                table.AddCell(new Phrase("Waste Type", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            table.AddCell(new Phrase("Unit", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            
                            // Account number and address name are left-aligned; the other columns
                            // are centred.
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                            table.AddCell(new Phrase("AccountNo", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            table.AddCell(new Phrase("Address Name", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                            table.AddCell(new Phrase("Ticket No", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            table.AddCell(new Phrase("Quantity", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            table.AddCell(new Phrase("PPU", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            table.AddCell(new Phrase("Disp R", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            table.AddCell(new Phrase("Disp C", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            // Only this title changes with showProfitColumnTitleAsCost; the
                            // matching cell below still shows item.Profit.
                            table.AddCell(new Phrase((showProfitColumnTitleAsCost ? "Cost" : "Profit"), iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            table.AddCell(new Phrase("Nett", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            table.AddCell(new Phrase("NetWeight", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                            table.AddCell(new Phrase("Pay Type", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                            foreach (var item in subHeaderItem.Transactions)
                            {
                                // 7-point black text for the transaction rows, one point smaller
                                // than the header titles.
                                iTextSharp.text.Font trxFont = iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 7, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

                                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                                table.AddCell(new Phrase(item.Date, trxFont));
                                table.AddCell(new Phrase(item.Product, trxFont));
                                if (showWasteType)
                                    table.AddCell(new Phrase(item.WasteType, trxFont));
                                table.AddCell(new Phrase(item.UnitofSale, trxFont));

                                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                                table.AddCell(new Phrase(item.AccountNo, trxFont));
                                table.AddCell(new Phrase(item.AddressName, trxFont));

                                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                                table.AddCell(new Phrase(item.TicketNo.ToString(), trxFont));
                                // A missing quantity or net weight prints as an empty cell.
                                table.AddCell(new Phrase(item.Quantity.HasValue ? item.Quantity.ToString() : "", trxFont));
                                table.AddCell(new Phrase(item.PPU, trxFont));
                                table.AddCell(new Phrase(item.DispR, trxFont));
                                table.AddCell(new Phrase(item.DispC, trxFont));
                                table.AddCell(new Phrase(item.Profit, trxFont));
                                table.AddCell(new Phrase(item.Nett, trxFont));
                                table.AddCell(new Phrase(item.NetWeight.HasValue ? item.NetWeight.ToString() : "", trxFont));
                                table.AddCell(new Phrase(item.PaymentTypeDescription, trxFont));
                            }

                            // Sub-footer: six label and value pairs fill 12 columns. One blank
                            // cell spanning 3 columns with Waste Type, or 2 without, then
                            // completes the 15- or 14-column row. The border width set to 0 here
                            // stays in force for the group footer that follows the last sub item.
                            iTextSharp.text.Font tempFont = iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 7, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.GRAY);

                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            table.DefaultCell.BorderWidth = 0;
                            table.AddCell(new Phrase("Grouped", tempFont));
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            table.AddCell(new Phrase(subHeaderItem.GroupedName, tempFont));
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            table.AddCell(new Phrase("Wt Jobs", tempFont));
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            table.AddCell(new Phrase(subHeaderItem.WtJobs.ToString(), tempFont));
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            table.AddCell(new Phrase("Rev Jobs", tempFont));
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            table.AddCell(new Phrase(subHeaderItem.RevJobs.ToString(), tempFont));
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            table.AddCell(new Phrase("Avg Price", tempFont));
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            table.AddCell(new Phrase(subHeaderItem.AvgPrice, tempFont));
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            table.AddCell(new Phrase("Avg Wt", tempFont));
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            table.AddCell(new Phrase(subHeaderItem.AvgWeight.ToString(), tempFont));
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            table.AddCell(new Phrase("Nett", tempFont));
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            table.AddCell(new Phrase(subHeaderItem.Nett, tempFont));
                            // This blank cell spans the remaining columns to finish the footer row.
                            table.DefaultCell.Colspan = showWasteType ? 3 : 2;
                            table.AddCell(new Phrase(" ", tempFont));
                            // Colspan on DefaultCell applies to every later AddCell, so it is set
                            // back to 1 before the next row starts.
                            table.DefaultCell.Colspan = 1;
                        }

                        // Bold dark grey footer for the whole top-level group. It uses the same 12
                        // cells plus a spanning blank as the sub-footer, filled from headerItem's
                        // totals.
                        iTextSharp.text.Font tempFont1 = iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.DARK_GRAY);

                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Grouped", tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(headerItem.GroupedName, tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Wt Jobs", tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(headerItem.WtJobs.ToString(), tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Rev Jobs", tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(headerItem.RevJobs.ToString(), tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Avg Price", tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(headerItem.AvgPrice.ToString(), tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Avg Wt", tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(headerItem.AvgWeight.ToString(), tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Nett", tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(headerItem.Nett, tempFont1));
                        table.DefaultCell.Colspan = showWasteType ? 3 : 2;
                        table.AddCell(new Phrase(" ", tempFont1));
                        table.DefaultCell.Colspan = 1;

                        // Each top-level group's table is added on its own, followed by a blank
                        // paragraph as spacing before the next group.
                        PDFDocument.Add(table);
                        PDFDocument.Add(new Paragraph(" "));
                        #endregion
                    }
                }
                else
                {
                    #region Table
                    // Nine equal columns, one per title below. Each group row adds nine cells, so
                    // every row is complete.
                    float[] widths = new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 10 };

                    PdfPTable table = CreateTable(widths, 4, 0.4f, "black");
                    table.WidthPercentage = 98;
                    table.SetWidths(widths);

                    // The titles follow the summary fields; the "Product" column holds each
                    // group's GroupedName.
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.DefaultCell.BorderWidth = 0.4f;

                    table.AddCell(new Phrase("Product", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                    table.AddCell(new Phrase("Wt Jobs", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                    table.AddCell(new Phrase("Rev Jobs", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                    table.AddCell(new Phrase("Avg Price", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                    table.AddCell(new Phrase("Avg Wt", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                    table.AddCell(new Phrase("PPU", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                    table.AddCell(new Phrase("DispR", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                    table.AddCell(new Phrase("DispC", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                    table.AddCell(new Phrase("Nett", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                    iTextSharp.text.Font tempFont1 = iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 7, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.DARK_GRAY);

                    // One row per top-level group, using its totals only. Sub items and
                    // transactions are not shown in this mode.
                    foreach (var item in data)
                    {
                        table.AddCell(new Phrase(item.GroupedName, tempFont1));
                        table.AddCell(new Phrase(item.WtJobs.ToString(), tempFont1));
                        table.AddCell(new Phrase(item.RevJobs.ToString(), tempFont1));
                        table.AddCell(new Phrase(item.AvgPrice.ToString(), tempFont1));
                        table.AddCell(new Phrase(item.AvgWeight.ToString(), tempFont1));
                        table.AddCell(new Phrase(item.PPU, tempFont1));
                        table.AddCell(new Phrase(item.DispR, tempFont1));
                        table.AddCell(new Phrase(item.DispC, tempFont1));
                        table.AddCell(new Phrase(item.Nett, tempFont1));
                    }

                    PDFDocument.Add(table);
                    PDFDocument.Add(new Paragraph(" "));
                    #endregion
                }

                // A last blank paragraph after all tables, in both modes.
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the same exception with its stack trace, so failures
                // still reach the caller.
                var test = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Walks the flat rows once and builds tables as it goes. For each row it runs four steps
        /// in a fixed order: ShowHeader, which also adds the row to the running totals, then the
        /// detail row, the sub-group footer check and the group footer check. A group footer ends
        /// the current table, and a fresh one is started for the next group. For a type other than
        /// "productunit" or "addressproduct", all three checks return false, so no header or footer
        /// is written and no table reaches the document.
        /// </summary>
        private void GenerateReportDataFromSP(List<TransactionSkipReportHelper.SkipTransactions> data, bool showTransactionItems, string Type, bool showWasteType)
        {
            try
            {
                // The same 15- or 14-column widths as the detailed layout in GenerateReportData.
                // They are kept in a local so that every table started after a group footer gets
                // the same columns.
                float[] widths;

                if(showWasteType)
                    widths = new float[] { 10, 10, 10, 8, 16, 30, 10, 10, 10, 10, 10, 10, 12, 12, 12 };
                else
                    widths = new float[] { 10, 10, 8, 16, 30, 10, 10, 10, 10, 10, 10, 12, 12, 12 };

                PdfPTable table = CreateTable(widths, 4, 0.4f, "black");
                table.WidthPercentage = 98;
                table.SetWidths(widths);

                // Example with type "productunit" and rows (A, kg), (A, kg), (A, each), (B, kg).
                // Row 0 prints a header. Row 1 prints a sub-footer for A/kg with 2 jobs. Row 2
                // prints a header because the unit changed, a sub-footer for A/each with 1 job and
                // a group footer for A with 3 jobs, which ends the first table. Row 3 prints a
                // header and both footers for B, ending the second table.
                for (int i = 0; i < data.Count; i++)
                {
                    // ShowHeader must run for every row, whether or not a header is due, because
                    // that is where the row is added to the running totals the footers read.
                    TransactionSkipReportHelper.SkipTransactions item = data[i];

                    // Print Group Header
                    if (ShowHeader(i, Type, data))
                    {
                        // The header row restores the 0.4 border that the previous footer set to
                        // 0.
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        table.DefaultCell.BorderWidth = 0.4f;

                        table.AddCell(new Phrase("Date", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                        table.AddCell(new Phrase("Product", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                        if (showWasteType)
                            table.AddCell(new Phrase("Waste Type", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                        table.AddCell(new Phrase("Unit", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                        table.AddCell(new Phrase("AccountNo", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        table.AddCell(new Phrase("Address Name", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));

                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                        table.AddCell(new Phrase("Ticket No", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        table.AddCell(new Phrase("Quantity", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        table.AddCell(new Phrase("PPU", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        table.AddCell(new Phrase("Disp R", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        table.AddCell(new Phrase("Disp C", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        table.AddCell(new Phrase((showProfitColumnTitleAsCost ? "Cost" : "Profit"), iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        table.AddCell(new Phrase("Nett", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        table.AddCell(new Phrase("NetWeight", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                        table.AddCell(new Phrase("Pay Type", iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                    }

                    // Detail rows are optional. When showTransactionItems is false, only header
                    // and footer rows appear, and headers are still repeated at each group change.
                    if (showTransactionItems)
                    {
                        // Print Report Details
                        iTextSharp.text.Font trxFont = iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 7, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                        table.AddCell(new Phrase(item.Date, trxFont));
                        table.AddCell(new Phrase(item.Product, trxFont));
                        if (showWasteType)
                            table.AddCell(new Phrase(item.WasteType, trxFont));
                        table.AddCell(new Phrase(item.UnitofSale, trxFont));

                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                        table.AddCell(new Phrase(item.AccountNo, trxFont));
                        table.AddCell(new Phrase(item.AddressName, trxFont));

                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                        table.AddCell(new Phrase(item.TicketNo.ToString(), trxFont));
                        table.AddCell(new Phrase(item.Quantity.HasValue ? item.Quantity.ToString() : "", trxFont));
                        // Here PPU is a nullable number and is formatted with a pound sign and two
                        // decimals, so 4.5 becomes "£4.50". A missing PPU prints as "£0.00".
                        table.AddCell(new Phrase(item.PPU.HasValue ? item.PPU.Value.ToString("£0.00") : "£0.00", trxFont));
                        table.AddCell(new Phrase(item.DispR, trxFont));
                        table.AddCell(new Phrase(item.DispC, trxFont));
                        table.AddCell(new Phrase(item.Profit, trxFont));
                        table.AddCell(new Phrase(item.Nett, trxFont));
                        table.AddCell(new Phrase(item.NetWeight.HasValue ? item.NetWeight.ToString() : "", trxFont));
                        table.AddCell(new Phrase(item.PaymentTypeDescription, trxFont));
                    }

                    // Print Sub Group Footer
                    if (ShowSubGroupingSummary(i, Type, data))
                    {
                        // The sub-footer shows the Level2 totals, which already include the
                        // current row because ShowHeader added it. Money uses "£0.00" and weight
                        // "0.00", so a Nett of 1234.5 prints as "£1234.50" and an average weight
                        // of 12.3456 as "12.35".
                        iTextSharp.text.Font tempFont = iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 7, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.GRAY);

                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.DefaultCell.BorderWidth = 0;
                        table.AddCell(new Phrase("Grouped", tempFont));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(grouping.Level2.GroupedName, tempFont));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Wt Jobs", tempFont));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(grouping.Level2.WtJobs.ToString(), tempFont));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Rev Jobs", tempFont));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(grouping.Level2.RevJobs.ToString(), tempFont));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Avg Price", tempFont));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(grouping.Level2.AvgPrice.ToString("£0.00"), tempFont));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Avg Wt", tempFont));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(grouping.Level2.AvgWeight.ToString("0.00"), tempFont));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Nett", tempFont));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(grouping.Level2.Nett.ToString("£0.00"), tempFont));
                        table.DefaultCell.Colspan = showWasteType ? 3 : 2;
                        table.AddCell(new Phrase(" ", tempFont));
                        table.DefaultCell.Colspan = 1;
                    }
                    
                    // The group footer shows the Level1 totals and comes after the sub-footer for
                    // the same row, because a change of outer group also ends the inner group.
                    if (ShowGroupingSummary(i, Type, data))
                    {
                        // Print Group Footer
                        iTextSharp.text.Font tempFont1 = iTextSharp.text.FontFactory.GetFont(iTextSharp.text.FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.DARK_GRAY);

                        // This footer is laid out differently from the sub-footer. The "Wt Jobs"
                        // and "Avg Price" labels each span two columns, so its 12 cells cover 14
                        // columns, and one extra blank cell brings it to 15 when Waste Type is
                        // shown. The 0 border set by the sub-footer, which always runs first on
                        // the same row, still applies.
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Grouped", tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(grouping.Level1.GroupedName, tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.DefaultCell.Colspan = 2;
                        table.AddCell(new Phrase("Wt Jobs", tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // Colspan goes back to 1 right after each spanned label, so each value
                        // cell takes one column.
                        table.DefaultCell.Colspan = 1;
                        table.AddCell(new Phrase(grouping.Level1.WtJobs.ToString(), tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Rev Jobs", tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(grouping.Level1.RevJobs.ToString(), tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.DefaultCell.Colspan = 2;
                        table.AddCell(new Phrase("Avg Price", tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.DefaultCell.Colspan = 1;
                        table.AddCell(new Phrase(grouping.Level1.AvgPrice.ToString("£0.00"), tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Avg Wt", tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(grouping.Level1.AvgWeight.ToString("0.00"), tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Nett", tempFont1));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(grouping.Level1.Nett.ToString("£0.00"), tempFont1));
                        if (showWasteType)
                            table.AddCell(new Phrase(" ", tempFont1));

                        // The finished group's table goes to the document, followed by a blank
                        // paragraph. The table variable is then replaced, so the next group starts
                        // a new table with the same widths.
                        PDFDocument.Add(table);
                        PDFDocument.Add(new Paragraph(" "));

                        // Recreate table
                        table = CreateTable(widths, 4, 0.4f, "black");
                        table.WidthPercentage = 98;
                        table.SetWidths(widths);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows the original exception unchanged, keeping its stack trace.
                var test = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Decides whether a column header row is due before row index and, as a side effect, adds
        /// that row to the running totals. It compares the row's outer and inner keys with the
        /// names stored in grouping. An outer change clears both levels, an inner change clears
        /// only Level2, and then UpdateGroupingValues adds the row. Any exception inside is caught,
        /// and the flags found so far are returned.
        /// </summary>
        private bool ShowHeader(int index, string type, List<TransactionSkipReportHelper.SkipTransactions> Results)
        {
            bool result = false;
            bool result2 = false;

            try
            {
                // The switch on type is case-sensitive, so a value such as "ProductUnit" matches
                // no case and falls to default.
                switch (type)
                {
                    case "productunit":
                        // For "productunit", Product is the outer key and UnitofSale the inner
                        // key.
                        result = grouping.Level1.GroupedName != Results[index].Product;
                        result2 = grouping.Level2.GroupedName != Results[index].UnitofSale;
                        break;
                    case "addressproduct":
                        // For "addressproduct", the outer key is AddressName, a comma and a space,
                        // then AddressLine1. Two rows with the same name but different first lines
                        // are therefore separate groups, and Product is the inner key.
                        result = grouping.Level1.GroupedName != Results[index].AddressName + ", " + Results[index].AddressLine1;
                        result2 = grouping.Level2.GroupedName != Results[index].Product;
                        break;
                    default:
                        break;
                }

                // Clearing both levels also empties Level2's name, so the inner totals restart
                // when the outer group changes, even if the inner key is unchanged.
                if (result)
                {
                    ClearGroupingValues(true, true);
                }

                if (result2)
                {
                    ClearGroupingValues(false, true);
                }

                // Runs for every row after any clearing, so a row that starts a group lands in
                // freshly zeroed totals.
                UpdateGroupingValues(index, type, Results);
            }
            catch { }

            // A header is shown when either key differs from the name stored from the previous
            // row.
            return result || result2;
        }

        /// <summary>
        /// Returns true when row index is the last of its inner group: the next row has a different
        /// outer or inner key, or there is no next row. The keys per type are the same as in
        /// ShowHeader, and any other type returns false.
        /// </summary>
        private bool ShowSubGroupingSummary(int index, string type, List<TransactionSkipReportHelper.SkipTransactions> Results)
        {
            bool result = false;

            try
            {
                switch (type)
                {
                    case "productunit":
                        // Count > index + 1 guards the look-ahead; on the last row the else branch
                        // ends the group. With 4 rows, index 3 has no next row and returns true.
                        if (Results.Count > (index + 1))
                        {
                            if (Results[index].Product != Results[index + 1].Product)
                                result = true;
                            else if (Results[index].UnitofSale != Results[index + 1].UnitofSale)
                                result = true;
                        }
                        else
                        {
                            result = true;
                        }
                        break;
                    case "addressproduct":
                        if (Results.Count > (index + 1))
                        {
                            // A change of outer key also ends the inner group, so it is tested
                            // first.
                            if ((Results[index].AddressName + ", " + Results[index].AddressLine1) != (Results[index + 1].AddressName + ", " + Results[index + 1].AddressLine1))
                                result = true;
                            else if (Results[index].Product != Results[index + 1].Product)
                                result = true;
                        }
                        else
                        {
                            result = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Returns true when row index is the last of its outer group: the next row's outer key
        /// differs, or there is no next row. Whenever this is true, ShowSubGroupingSummary is also
        /// true for the same row, so a group footer is always preceded by a sub-footer.
        /// </summary>
        private bool ShowGroupingSummary(int index, string type, List<TransactionSkipReportHelper.SkipTransactions> Results)
        {
            bool result = false;

            try
            {
                switch (type)
                {
                    case "productunit":
                        if (Results.Count > (index + 1))
                        {
                            if (Results[index].Product != Results[index + 1].Product)
                                result = true;
                        }
                        else
                        {
                            result = true;
                        }
                        break;
                    case "addressproduct":
                        if (Results.Count > (index + 1))
                        {
                            if ((Results[index].AddressName + ", " + Results[index].AddressLine1) != (Results[index + 1].AddressName + ", " + Results[index + 1].AddressLine1))
                                result = true;
                        }
                        else
                        {
                            result = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Replaces the chosen level with a new GroupingItem that has zero totals and an empty
        /// name, the same values the field starts with. Counting for that level then restarts with
        /// the next row added.
        /// </summary>
        private void ClearGroupingValues(bool ClearLevel1, bool ClearLevel2)
        {
            try
            {
                if (ClearLevel1)
                {
                    grouping.Level1 = new GroupingItem
                    {
                        GroupedName = "",
                        Jobs = 0,
                        WtJobs = 0,
                        RevJobs = 0,
                        PriceJobs = 0,
                        AvgPrice = 0,
                        TotalPrice = 0,
                        AvgWeight = 0,
                        TotalWeight = 0,
                        Nett = 0,
                        DispC = 0,
                        DispR = 0
                    };
                }

                if (ClearLevel2)
                {
                    grouping.Level2 = new GroupingItem
                    {
                        GroupedName = "",
                        Jobs = 0,
                        WtJobs = 0,
                        RevJobs = 0,
                        PriceJobs = 0,
                        AvgPrice = 0,
                        TotalPrice = 0,
                        AvgWeight = 0,
                        TotalWeight = 0,
                        Nett = 0,
                        DispC = 0,
                        DispR = 0
                    };
                }
            }
            catch { }
        }

        /// <summary>
        /// Adds row index to both levels: it stores the current keys as the group names, counts the
        /// row, and keeps the sums and averages up to date. Each average divides only by the rows
        /// that had that value, and stays 0 while no row has had it. For example, PPU values 10,
        /// none and 20 give PriceJobs 2, TotalPrice 30 and AvgPrice 15, while Jobs is 3.
        /// </summary>
        private void UpdateGroupingValues(int index, string type, List<TransactionSkipReportHelper.SkipTransactions> Results)
        {
            try
            {
                switch (type)
                {
                    case "productunit":
                        grouping.Level1.GroupedName = Results[index].Product;
                        grouping.Level2.GroupedName = Results[index].UnitofSale;
                        break;
                    case "addressproduct":
                        grouping.Level1.GroupedName = Results[index].AddressName + ", " + Results[index].AddressLine1;
                        grouping.Level2.GroupedName = Results[index].Product;
                        break;
                    default:
                        break;
                }

                // Jobs counts every row. WtJobs, RevJobs and PriceJobs count only rows whose
                // NetWeight, NetValue or PPU is present, and missing values add 0 to the sums.
                grouping.Level1.Jobs += 1;
                grouping.Level1.WtJobs += (Results[index].NetWeight.HasValue ? 1 : 0);
                grouping.Level1.RevJobs += (Results[index].NetValue.HasValue ? 1 : 0);
                grouping.Level1.PriceJobs += (Results[index].PPU.HasValue ? 1 : 0);
                grouping.Level1.TotalPrice += Results[index].PPU.GetValueOrDefault();
                // The average is recomputed after each row from the running total, so it is
                // current whenever a footer reads it. The PriceJobs check avoids dividing by zero.
                grouping.Level1.AvgPrice = grouping.Level1.PriceJobs != 0 ? grouping.Level1.TotalPrice / grouping.Level1.PriceJobs : 0;
                grouping.Level1.TotalWeight += Results[index].NetWeight.GetValueOrDefault();
                grouping.Level1.AvgWeight = grouping.Level1.WtJobs != 0 ? grouping.Level1.TotalWeight / grouping.Level1.WtJobs : 0;
                // Nett sums NetValue, not a per-row Nett field, so the footers' Nett is the total
                // of net values, with missing ones counted as 0.
                grouping.Level1.Nett += Results[index].NetValue.GetValueOrDefault();

                // Level2 gets the same updates, so both levels include every row. They differ only
                // in when ClearGroupingValues resets them.
                grouping.Level2.Jobs += 1;
                grouping.Level2.WtJobs += (Results[index].NetWeight.HasValue ? 1 : 0);
                grouping.Level2.RevJobs += (Results[index].NetValue.HasValue ? 1 : 0);
                grouping.Level2.PriceJobs += (Results[index].PPU.HasValue ? 1 : 0);
                grouping.Level2.TotalPrice += Results[index].PPU.GetValueOrDefault();
                grouping.Level2.AvgPrice = grouping.Level2.PriceJobs != 0 ? grouping.Level2.TotalPrice / grouping.Level2.PriceJobs : 0;
                grouping.Level2.TotalWeight += Results[index].NetWeight.GetValueOrDefault();
                grouping.Level2.AvgWeight = grouping.Level2.WtJobs != 0 ? grouping.Level2.TotalWeight / grouping.Level2.WtJobs : 0;
                grouping.Level2.Nett += Results[index].NetValue.GetValueOrDefault();
            }
            catch { }
        }

        /// <summary>
        /// Totals for one grouping level. Jobs counts rows; WtJobs, RevJobs and PriceJobs count
        /// rows that had a weight, a value or a price; the averages are the matching totals divided
        /// by those counts.
        /// </summary>
        public class GroupingItem
        {
            public string GroupedName { get; set; }
            public int Jobs { get; set; }
            public int WtJobs { get; set; }
            public int RevJobs { get; set; }
            public int PriceJobs { get; set; }
            public decimal AvgPrice { get; set; }
            public decimal TotalPrice { get; set; }
            public decimal AvgWeight { get; set; }
            public decimal TotalWeight { get; set; }
            public decimal Nett { get; set; }
            public decimal DispC { get; set; }
            public decimal DispR { get; set; }
        }

        /// <summary>
        /// The two levels tracked at once: Level1 is the outer group, whose footer ends a table,
        /// and Level2 is the inner group within it.
        /// </summary>
        public class Grouping
        {
            public GroupingItem Level1 { get; set; }
            public GroupingItem Level2 { get; set; }
        }

        /// <summary>
        /// Page event handler given to the writer in the constructor. iText calls it at each page
        /// start and end, so every page gets the same header and footer calls. RenderHeader and
        /// RenderFooter are called without an instance, so they resolve to static members reachable
        /// from this nested class.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // The header uses the writer parameter, so it goes to the report being built.
                RenderHeader(document, writer);
            }

            /// <summary>
            /// Runs as each page is finished, including the last page when the document is closed.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
    }
}
