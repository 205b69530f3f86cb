/*
 * Builds a landscape A4 PDF report of skip transactions in memory with iTextSharp and returns the
 * stream that holds it. The constructor ties a document, a writer and a memory stream together and
 * registers page events that draw the base class header and footer on every page. GeneratePDF lays
 * out data that arrives already grouped with its own totals, while GeneratePDFFromSP walks a flat,
 * ordered list and finds the group breaks itself. In that flat path ShowHeader runs first for each
 * row and resets and updates the running totals kept in the grouping field; the two summary checks
 * then look at the next row to decide whether a group ends, and the summary rows print those
 * totals. The report title goes into a static member of PDFBase, so it is shared by every
 * instance.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI.DataVisualization.Charting;
using Zalronia.Core;
using FenbeNia;
using FenbeNia.Transactions;
using Common = FenbeNia;

namespace Zalronia.Reporting.Modules.Skip
{
    /// <summary>
    /// The document, writer and stream are created once in the constructor, and both generate
    /// methods open, fill and close that same document, so the output of a call lands in the stream
    /// made at construction.
    /// </summary>
    public class PDFTransactionReport2 : PDFBase
    {

        /// <summary>
        /// The writer of this instance's document. The page event handler draws the header with
        /// the writer passed to it.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Printed as "key : value" pairs above the chart and table. Both generate methods
        /// overwrite it with their argument and read its Count, so the argument must not be null.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }

        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        BaseColor textColor = BaseColor.BLACK;
        bool showProfitColumnTitleAsCost = false;

        /// <summary>
        /// Running totals for the flat path. Level1 is the outer group and Level2 the inner group:
        /// product then unit of sale for "productunit", address then product for "addressproduct".
        /// It starts with empty names and zero totals; ShowHeader replaces a level with a fresh
        /// item when its key changes and UpdateGroupingValues adds each row, so a summary row
        /// printed after a row already includes that row.
        /// </summary>
        Grouping grouping = new Grouping()
        {
            Level1 = new GroupingItem()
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
            Level2 = new GroupingItem()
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
        /// Because a nested class can call members of its outer types without an instance only when
        /// they are static, RenderHeader and RenderFooter here are static members reached through
        /// the class hierarchy.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// iTextSharp raises this as each new page begins, so the header is drawn on the first
            /// page and again on every page a long table spills onto.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }

            /// <summary>
            /// Raised as each page is finished, including the last page when the document is
            /// closed.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }

        /// <summary>
        /// The caller passes margins as left, top, right, bottom, while the Document constructor
        /// takes left, right, top, bottom, so the call below puts the middle two in that order.
        /// </summary>
        public PDFTransactionReport2
            (
            int paddingLeft,
            int paddingTop,
            int paddingRight,
            int paddingBottom,
            bool closeWriterOpen
            )
        {
            // Rotating A4 gives a landscape page of 842 by 595 points.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance binds the writer to this document and this stream; the PDF bytes go into
            // DocumentMemoryStream as the document is written and closed.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Attached here, before either generate method opens the document, so the first page
            // already gets its header.
            pdfWrite.PageEvent = new itsEvents();
            // When CloseStream is true, closing the document also closes DocumentMemoryStream; a
            // closed MemoryStream can still give back its bytes through ToArray but cannot be read
            // or repositioned.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// The data comes in already grouped: each GroupedHeaderOut carries its own totals and, in
        /// SubItems, the inner groups with their transactions, so this path only lays out values
        /// and sums nothing itself.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<Common.Transactions.TransactionSkipReportHelper.GroupedHeaderOut> data, Dictionary<string, string> reportParamaters, bool showTransactionItems, bool showProfitTitleAsCost)
            {
            #region Properties
            // ReportTitle is reached through the type name, so it is static and a value set here
            // is seen by every instance.
            PDFBase.ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            #endregion

            #region Show Profit as Cost
            showProfitColumnTitleAsCost = showProfitTitleAsCost;
            #endregion

            #region Open PDF apperance
            // Opening the document starts the first page, so the header from the page event sits
            // above everything added below.
            PDFDocument.Open();

            if(!string.IsNullOrEmpty(PDFBase.ReportDescription))
            {
                // The two newline characters appended to the description leave a blank line under
                // it.
                PDFDocument.Add(new Paragraph(PDFBase.ReportDescription + '\n' + '\n',
                                FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            if (ReportParamaters.Count > 0)
            {
                // Each pair is added as a chunk rather than a paragraph, so pairs run one after
                // another along the line, kept apart by the five trailing spaces, and wrap when
                // the line is full.
                foreach (KeyValuePair<string, string> parameter in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(parameter.Key + " : " + parameter.Value + "     ",
                                    FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }
            // One blank paragraph ends the run of parameter chunks and spaces them from what
            // follows; it is skipped when neither a description nor parameters were written, so
            // the chart or table then starts directly under the header.
            if (!string.IsNullOrEmpty(PDFBase.ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }
            #endregion

            #region Add Chart
            if (ReportGraph != null)
            {
                // Draws the chart at 60 percent of its own size, so an image 1000 points wide
                // takes 600.
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }
            #endregion

            #region Build rows data
            // If this throws, the exception leaves the method before Close, so the document stays
            // open and no stream is returned.
            GenerateReportData(data, showTransactionItems);
            #endregion

            #region Close the doc so it wont be available for editing.
            // Close finishes the last page, which raises its footer, and writes the rest of the
            // PDF into the stream; with CloseStream true it also closes the stream.
            PDFDocument.Close();
            #endregion

            // Rewinding lets the caller read the PDF from the start; the check is needed because
            // setting Position on a closed MemoryStream throws.
            if (!CloseStream) { DocumentMemoryStream.Position = 0; }

            return DocumentMemoryStream;
            }

        /// <summary>
        /// Same layout steps as GeneratePDF, but the rows are a flat list and Type picks the
        /// grouping; only "productunit" and "addressproduct" are handled, matched exactly, case
        /// included. The list has to be ordered by the outer key and then the inner key, because a
        /// group ends wherever the next row's key differs, so rows of one group that are not
        /// adjacent come out as two separate groups with separate totals.
        /// </summary>
        public MemoryStream GeneratePDFFromSP(string reportTitle, List<Common.Transactions.TransactionSkipReportHelper.SkipTransactions> data, Dictionary<string, string> reportParamaters, bool showTransactionItems, bool showProfitTitleAsCost, string Type)
        {
            #region Properties
            PDFBase.ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            #endregion

            #region Show Profit as Cost
            showProfitColumnTitleAsCost = showProfitTitleAsCost;
            #endregion

            #region Open PDF apperance
            PDFDocument.Open();

            if(!string.IsNullOrEmpty(PDFBase.ReportDescription))
            {
                PDFDocument.Add(new Paragraph(PDFBase.ReportDescription + '\n' + '\n',
                                FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            if (ReportParamaters.Count > 0)
            {
                foreach (KeyValuePair<string, string> parameter in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(parameter.Key + " : " + parameter.Value + "     ",
                                    FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }
            if (!string.IsNullOrEmpty(PDFBase.ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }
            #endregion

            #region Add Chart
            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }
            #endregion

            #region Build rows data
            // Group breaks, header rows and all totals are worked out from data and Type inside
            // this call.
            GenerateReportDataFromSP(data, showTransactionItems, Type);
            #endregion

            #region Close the doc so it wont be available for editing.
            PDFDocument.Close();
            #endregion

            if (!CloseStream) { DocumentMemoryStream.Position = 0; }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// With transaction items, each outer group gets its own 17-column table: for every inner
        /// group a header row, one row per transaction and a gray summary row, then a bold totals
        /// row for the outer group. Without items, a single nine-column table holds one row per
        /// outer group. All totals are read from the data objects.
        /// </summary>
        private void GenerateReportData(List<Common.Transactions.TransactionSkipReportHelper.GroupedHeaderOut> data, bool showTransactionItems)
        {
            try
            {
                if (showTransactionItems)
                {
                    foreach (Common.Transactions.TransactionSkipReportHelper.GroupedHeaderOut Grouped in data)
                    {
                        // The 17 relative widths add up to 181, so Address Name, at 30, gets about
                        // 16.6 percent of the table, and the table spans 98 percent of the space
                        // between the margins.
                        PdfPTable dataRowTable = CreateTable(new float[] { 10f, 10f, 8f, 10f, 30f, 10f, 11f, 6f, 10f, 10f, 8f, 10f, 10f, 11f, 7f, 10f, 10f},
                                                            4f,
                                                            0.4f,
                                                            "black");
                        dataRowTable.WidthPercentage = 98;
                        dataRowTable.SetWidths(new float[] { 10f, 10f, 8f, 10f, 30f, 10f, 11f, 6f, 10f, 10f, 8f, 10f, 10f, 11f, 7f, 10f, 10f });

                        // The header row is written again before each inner group, so every inner
                        // group starts with its own column titles.
                        foreach (Common.Transactions.TransactionSkipReportHelper.GroupedSubOut GroupedSub in Grouped.SubItems)
                        {
                            // DefaultCell is the template for every AddCell(Phrase) that follows,
                            // so alignment, border and colspan stay as last set until changed; the
                            // border goes back to 0.4 here because the previous inner group's
                            // summary set it to 0.
                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            dataRowTable.DefaultCell.BorderWidth = 0.4f;
                            dataRowTable.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica",
                                                                        8,
                                                                        Font.BOLD,
                                                                        BaseColor.BLACK)));
                            dataRowTable.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica",
                                                                                                        8,
                                                                                                        Font.BOLD,
                                                                                                        BaseColor.BLACK)));
                            dataRowTable.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica",
                                                                            8,
                                                                            Font.BOLD,
                                                                            BaseColor.BLACK)));

                            dataRowTable.AddCell(new Phrase("Account No", FontFactory.GetFont("Helvetica",
                                                                             8,
                                                                             Font.BOLD,
                                                                             BaseColor.BLACK)));
                            // Only the Address Name title is left aligned; alignment returns to
                            // center for the titles after it.
                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dataRowTable.AddCell(new Phrase("Address Name", FontFactory.GetFont("Helvetica",
                                                                             8,
                                                                             Font.BOLD,
                                                                             BaseColor.BLACK)));

                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            dataRowTable.AddCell(new Phrase("Ticket No", FontFactory.GetFont("Helvetica",
                                                                            8,
                                                                            Font.BOLD,
                                                                            BaseColor.BLACK)));
                            dataRowTable.AddCell(new Phrase("Transport", FontFactory.GetFont("Helvetica",
                                                                            8,
                                                                            Font.BOLD,
                                                                            BaseColor.BLACK)));
                            dataRowTable.AddCell(new Phrase("PPT", FontFactory.GetFont("Helvetica",
                                                                            8,
                                                                            Font.BOLD,
                                                                            BaseColor.BLACK)));
                            dataRowTable.AddCell(new Phrase("Cust TNG CHG", FontFactory.GetFont("Helvetica",
                                                                            8,
                                                                            Font.BOLD,
                                                                            BaseColor.BLACK)));
                            dataRowTable.AddCell(new Phrase("Tng Over", FontFactory.GetFont("Helvetica",
                                                                            8,
                                                                            Font.BOLD,
                                                                            BaseColor.BLACK)));
                            dataRowTable.AddCell(new Phrase("Tng Min", FontFactory.GetFont("Helvetica",
                                                                            8,
                                                                            Font.BOLD,
                                                                            BaseColor.BLACK)));
                            dataRowTable.AddCell(new Phrase("Our Disp Cost", FontFactory.GetFont("Helvetica",
                                                                            8,
                                                                            Font.BOLD,
                                                                            BaseColor.BLACK)));
                            dataRowTable.AddCell(new Phrase("Our Disp Cost PT", FontFactory.GetFont("Helvetica",
                                                                            8,
                                                                            Font.BOLD,
                                                                            BaseColor.BLACK)));
                            dataRowTable.AddCell(new Phrase("Waste Type", FontFactory.GetFont("Helvetica",
                                                                            8,
                                                                            Font.BOLD,
                                                                            BaseColor.BLACK)));
                            dataRowTable.AddCell(new Phrase("Outlet", FontFactory.GetFont("Helvetica",
                                                                            8,
                                                                            Font.BOLD,
                                                                            BaseColor.BLACK)));
                            dataRowTable.AddCell(new Phrase("Net Weight", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                            dataRowTable.AddCell(new Phrase("Profit", FontFactory.GetFont("Helvetica",
                                                                            8,
                                                                            Font.BOLD,
                                                                            BaseColor.BLACK)));
                            // Each transaction fills exactly 17 cells, one per column; adding or
                            // dropping a cell would shift every later cell into the wrong column.
                            foreach (var trn in GroupedSub.Transactions)
                            {
                                Font font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                                dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                dataRowTable.AddCell(new Phrase(trn.Date, font));
                                dataRowTable.AddCell(new Phrase(trn.Product, font));
                                dataRowTable.AddCell(new Phrase(trn.UnitofSale, font));
                                // Account No and Address Name are left aligned, every other data
                                // cell is centered.
                                dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                dataRowTable.AddCell(new Phrase(trn.AccountNo, font));
                                dataRowTable.AddCell(new Phrase(trn.AddressName, font));
                                dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                dataRowTable.AddCell(new Phrase(trn.TicketNo.ToString(), font));
                                dataRowTable.AddCell(new Phrase(trn.PPU, font));
                                // The "0.##" format keeps at most two decimals and drops trailing
                                // zeros: 2.5 prints as 2.5, 3 as 3 and 1.256 as 1.26.
                                dataRowTable.AddCell(new Phrase(trn.TonnageCharge.ToString("0.##"), font));
                                dataRowTable.AddCell(new Phrase(trn.DispR, font));
                                dataRowTable.AddCell(new Phrase(trn.TonnageOver.ToString(), font));
                                dataRowTable.AddCell(new Phrase(trn.TonnageMin.ToString(), font));
                                dataRowTable.AddCell(new Phrase(trn.DispC, font));
                                dataRowTable.AddCell(new Phrase(trn.DispC_PT, font));
                                dataRowTable.AddCell(new Phrase(trn.WasteType, font));
                                dataRowTable.AddCell(new Phrase(trn.TipOutletCode, font));
                                // A missing net weight leaves the cell blank rather than showing a
                                // zero.
                                dataRowTable.AddCell(new Phrase(trn.NetWeight.HasValue ? trn.NetWeight.ToString() : "", font));
                                dataRowTable.AddCell(new Phrase(trn.Profit, font));
                            }
                            // Group data
                            Font tFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.GRAY);
                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            // Summary cells have no border, which sets them apart from the
                            // bordered transaction rows; the next inner group's header restores
                            // the 0.4 border.
                            dataRowTable.DefaultCell.BorderWidth = 0;
                            dataRowTable.AddCell(new Phrase("Grouped", tFont));
                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dataRowTable.AddCell(new Phrase(GroupedSub.GroupedName, tFont));
                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            dataRowTable.AddCell(new Phrase("Wt Jobs", tFont));
                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dataRowTable.AddCell(new Phrase(GroupedSub.WtJobs.ToString(), tFont));
                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            dataRowTable.AddCell(new Phrase("Rev Jobs", tFont));
                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dataRowTable.AddCell(new Phrase(GroupedSub.RevJobs.ToString(), tFont));
                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            // The spans add up to 17: eleven single cells, Avg Price across two
                            // columns and the blank filler across four close the row exactly.
                            // Colspan must go back to 1 right after, or every following cell would
                            // also span two columns.
                            dataRowTable.DefaultCell.Colspan = 2;
                            dataRowTable.AddCell(new Phrase("Avg Price", tFont));
                            dataRowTable.DefaultCell.Colspan = 1;
                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dataRowTable.AddCell(new Phrase(GroupedSub.AvgPrice, tFont));
                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            dataRowTable.AddCell(new Phrase("Avg Wt", tFont));
                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dataRowTable.AddCell(new Phrase(GroupedSub.AvgWeight.ToString(), tFont));
                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            dataRowTable.AddCell(new Phrase("Nett", tFont));
                            dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            dataRowTable.AddCell(new Phrase(GroupedSub.Nett, tFont));
                            // The four-column blank finishes the row, and Colspan is reset so the
                            // next header row starts with single cells again.
                            dataRowTable.DefaultCell.Colspan = 4;
                            dataRowTable.AddCell(new Phrase(" ", tFont));
                            dataRowTable.DefaultCell.Colspan = 1;
                        }

                        // Add the grouping totals
                        Font tF = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.DARK_GRAY);
                        // The outer totals row splits differently, with Wt Jobs and Avg Price
                        // spanning two columns each and three single blanks at the end, again 17
                        // in all. When the group had at least one inner group, it inherits border
                        // width 0 from the last inner summary.
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.AddCell(new Phrase("Grouped", tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase(Grouped.GroupedName, tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.DefaultCell.Colspan = 2;
                        dataRowTable.AddCell(new Phrase("Wt Jobs", tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.DefaultCell.Colspan = 1;
                        dataRowTable.AddCell(new Phrase(Grouped.WtJobs.ToString(), tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.AddCell(new Phrase("Rev Jobs", tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase(Grouped.RevJobs.ToString(), tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.DefaultCell.Colspan = 2;
                        dataRowTable.AddCell(new Phrase("Avg Price", tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.DefaultCell.Colspan = 1;
                        dataRowTable.AddCell(new Phrase(Grouped.AvgPrice.ToString(), tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.AddCell(new Phrase("Avg Wt", tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase(Grouped.AvgWeight.ToString(), tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.AddCell(new Phrase("Nett", tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase(Grouped.Nett, tF));
                        dataRowTable.AddCell(new Phrase(" ", tF));
                        dataRowTable.AddCell(new Phrase(" ", tF));
                        dataRowTable.AddCell(new Phrase(" ", tF));
                        // Each outer group's table is added as a whole, then a blank paragraph
                        // spaces it from the next group's table.
                        PDFDocument.Add(dataRowTable);
                        PDFDocument.Add(new Paragraph(" "));
                    }
                }
                else
                {
                    // Build simple table without all transactions
                    PdfPTable dataRowTable = CreateTable(new float[] { 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f },
                                                        4f,
                                                        0.4f,
                                                        "black");
                    // Nine equal widths, so each column takes one ninth of the table's 98 percent
                    // of the content width.
                    dataRowTable.WidthPercentage = 98;
                    dataRowTable.SetWidths(new float[] { 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f });
                    dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    dataRowTable.DefaultCell.BorderWidth = 0.4f;
                    dataRowTable.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica",
                                                                8,
                                                                Font.BOLD,
                                                                BaseColor.BLACK)));
                    dataRowTable.AddCell(new Phrase("Wt Jobs", FontFactory.GetFont("Helvetica",
                                                                8,
                                                                Font.BOLD,
                                                                BaseColor.BLACK)));
                    dataRowTable.AddCell(new Phrase("Rev Jobs", FontFactory.GetFont("Helvetica",
                                                                8,
                                                                Font.BOLD,
                                                                BaseColor.BLACK)));
                    dataRowTable.AddCell(new Phrase("Avg Price", FontFactory.GetFont("Helvetica",
                                                                8,
                                                                Font.BOLD,
                                                                BaseColor.BLACK)));
                    dataRowTable.AddCell(new Phrase("Avg Wt", FontFactory.GetFont("Helvetica",
                                                                8,
                                                                Font.BOLD,
                                                                BaseColor.BLACK)));
                    dataRowTable.AddCell(new Phrase("Transport", FontFactory.GetFont("Helvetica",
                                                                8,
                                                                Font.BOLD,
                                                                BaseColor.BLACK)));
                    dataRowTable.AddCell(new Phrase("C TNG CHG", FontFactory.GetFont("Helvetica",
                                                                8,
                                                                Font.BOLD,
                                                                BaseColor.BLACK)));
                    dataRowTable.AddCell(new Phrase("O DispC", FontFactory.GetFont("Helvetica",
                                                                8,
                                                                Font.BOLD,
                                                                BaseColor.BLACK)));
                    dataRowTable.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica",
                                                                8,
                                                                Font.BOLD,
                                                                BaseColor.BLACK)));
                    Font font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.DARK_GRAY);
                    // Each outer group fills exactly the nine cells of one row, in the same order
                    // as the titles above.
                    foreach (var Grouped in data)
                    {
                        dataRowTable.AddCell(new Phrase(Grouped.GroupedName, font));
                        dataRowTable.AddCell(new Phrase(Grouped.WtJobs.ToString(), font));
                        dataRowTable.AddCell(new Phrase(Grouped.RevJobs.ToString(), font));
                        dataRowTable.AddCell(new Phrase(Grouped.AvgPrice.ToString(), font));
                        dataRowTable.AddCell(new Phrase(Grouped.AvgWeight.ToString(), font));
                        dataRowTable.AddCell(new Phrase(Grouped.PPU, font));
                        dataRowTable.AddCell(new Phrase(Grouped.DispR, font));
                        dataRowTable.AddCell(new Phrase(Grouped.DispC, font));
                        dataRowTable.AddCell(new Phrase(Grouped.Nett, font));
                    }
                    PDFDocument.Add(dataRowTable);
                    PDFDocument.Add(new Paragraph(" "));
                }

                // One more blank paragraph after the whole report body, whichever branch ran.
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                // The exception is passed on to the caller.
                string cat = ex.Message;
                // A bare throw rethrows with the original stack trace.
                throw;
            }
        }
        /// <summary>
        /// Walks the ordered flat list once, writing into one 17-column table per outer group. For
        /// each row the order of calls matters: ShowHeader first folds the row into the running
        /// totals and may print a header, then the row itself is written, then
        /// ShowSubGroupingSummary and ShowGroupingSummary compare with the next row to decide
        /// whether the inner or outer group ends here. A table reaches the document only when an
        /// outer group ends; for a handled type the last row always ends one, while with an empty
        /// list or any other type no table is added.
        /// </summary>
        private void GenerateReportDataFromSP(List<Common.Transactions.TransactionSkipReportHelper.SkipTransactions> data, bool showTransactionItems, string Type)
        {
            try
            {
                // The first table; each outer group's end adds it to the document and replaces it
                // with a new one of the same shape.
                PdfPTable dataRowTable = CreateTable(new float[] { 10f, 10f, 8f, 10f, 30f, 10f, 11f, 6f, 10f, 10f, 8f, 10f, 10f, 11f, 7f, 10f, 10f },
                                                            4f,
                                                            0.4f,
                                                            "black");
                dataRowTable.WidthPercentage = 98;
                dataRowTable.SetWidths(new float[] { 10f, 10f, 8f, 10f, 30f, 10f, 11f, 6f, 10f, 10f, 8f, 10f, 10f, 11f, 7f, 10f, 10f });
                for (int i = 0; i < data.Count; i++)
                {
                    Common.Transactions.TransactionSkipReportHelper.SkipTransactions trn = data[i];

                    // Must run for every row even when no header is printed, because it is also
                    // what adds the row to grouping. For "productunit" rows (A, kg), (A, kg), (A,
                    // t), (B, t), headers print before rows 0, 2 and 3, and row 1 only adds to the
                    // totals.
                    if (ShowHeader(i, Type, data))
                    {               
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // Restores the border after an earlier summary row set it to 0.
                        dataRowTable.DefaultCell.BorderWidth = 0.4f;
                        dataRowTable.AddCell(new Phrase("Date", FontFactory.GetFont("Helvetica",
                                                                    8,
                                                                    Font.BOLD,
                                                                    BaseColor.BLACK)));
                        dataRowTable.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica",
                                                                                                    8,
                                                                                                    Font.BOLD,
                                                                                                    BaseColor.BLACK)));
                        dataRowTable.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica",
                                                                        8,
                                                                        Font.BOLD,
                                                                        BaseColor.BLACK)));

                        dataRowTable.AddCell(new Phrase("Account No", FontFactory.GetFont("Helvetica",
                                                                         8,
                                                                         Font.BOLD,
                                                                         BaseColor.BLACK)));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase("Address Name", FontFactory.GetFont("Helvetica",
                                                                         8,
                                                                         Font.BOLD,
                                                                         BaseColor.BLACK)));                        
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        dataRowTable.AddCell(new Phrase("Ticket No", FontFactory.GetFont("Helvetica",
                                                                        8,
                                                                        Font.BOLD,
                                                                        BaseColor.BLACK)));
                        dataRowTable.AddCell(new Phrase("Transport", FontFactory.GetFont("Helvetica",
                                                                        8,
                                                                        Font.BOLD,
                                                                        BaseColor.BLACK)));
                        dataRowTable.AddCell(new Phrase("PPT", FontFactory.GetFont("Helvetica",
                                                                        8,
                                                                        Font.BOLD,
                                                                        BaseColor.BLACK)));
                        dataRowTable.AddCell(new Phrase("Cust TNG CHG", FontFactory.GetFont("Helvetica",
                                                                        8,
                                                                        Font.BOLD,
                                                                        BaseColor.BLACK)));
                        dataRowTable.AddCell(new Phrase("Tng Over", FontFactory.GetFont("Helvetica",
                                                                        8,
                                                                        Font.BOLD,
                                                                        BaseColor.BLACK)));
                        dataRowTable.AddCell(new Phrase("Tng Min", FontFactory.GetFont("Helvetica",
                                                                        8,
                                                                        Font.BOLD,
                                                                        BaseColor.BLACK)));
                        dataRowTable.AddCell(new Phrase("Our Disp Cost", FontFactory.GetFont("Helvetica",
                                                                        8,
                                                                        Font.BOLD,
                                                                        BaseColor.BLACK)));
                        dataRowTable.AddCell(new Phrase("Our Disp Cost PT", FontFactory.GetFont("Helvetica",
                                                                        8,
                                                                        Font.BOLD,
                                                                        BaseColor.BLACK)));
                        dataRowTable.AddCell(new Phrase("Waste Type", FontFactory.GetFont("Helvetica",
                                                                        8,
                                                                        Font.BOLD,
                                                                        BaseColor.BLACK)));
                        dataRowTable.AddCell(new Phrase("Outlet", FontFactory.GetFont("Helvetica",
                                                                        8,
                                                                        Font.BOLD,
                                                                        BaseColor.BLACK)));
                        dataRowTable.AddCell(new Phrase("Net Weight", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                        dataRowTable.AddCell(new Phrase("Profit", FontFactory.GetFont("Helvetica",
                                                                        8,
                                                                        Font.BOLD,
                                                                        BaseColor.BLACK)));
                    }

                    // With showTransactionItems false the table holds only header and summary
                    // rows, yet the totals still count every row because they are built in
                    // ShowHeader.
                    if (showTransactionItems)
                    {
                        Font font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        dataRowTable.AddCell(new Phrase(trn.Date, font));
                        dataRowTable.AddCell(new Phrase(trn.Product, font));
                        dataRowTable.AddCell(new Phrase(trn.UnitofSale, font));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase(trn.AccountNo, font));
                        dataRowTable.AddCell(new Phrase(trn.AddressName, font));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        dataRowTable.AddCell(new Phrase(trn.TicketNo.ToString(), font));
                        // A missing price prints as £0.00; the custom format puts the pound sign
                        // in front of the number, so 12.5 becomes £12.50.
                        dataRowTable.AddCell(new Phrase(trn.PPU.HasValue ? trn.PPU.Value.ToString("£0.00") : "£0.00", font)); 
                        // The "0" format rounds to a whole number, so 2.6 prints as 3 and a
                        // missing charge as 0.
                        dataRowTable.AddCell(new Phrase(trn.TonnageCharge.HasValue ? trn.TonnageCharge.Value.ToString("0") : "0", font));
                        // DispR is already text; the pound sign goes in front, and an empty or
                        // null value shows as £0.00.
                        dataRowTable.AddCell(new Phrase("£" + (!string.IsNullOrEmpty(trn.DispR) ? trn.DispR : "0.00"), font));
                        dataRowTable.AddCell(new Phrase(trn.TonnageOver.ToString(), font));
                        dataRowTable.AddCell(new Phrase(trn.TonnageMin.ToString(), font));
                        dataRowTable.AddCell(new Phrase(trn.DispC, font));
                        dataRowTable.AddCell(new Phrase(trn.DispC_PT.HasValue ? trn.DispC_PT.Value.ToString("£0.00") : "£0.00", font));
                        dataRowTable.AddCell(new Phrase(trn.WasteType, font));
                        dataRowTable.AddCell(new Phrase(trn.TipOutletCode, font));
                        dataRowTable.AddCell(new Phrase(trn.NetWeight.HasValue ? trn.NetWeight.ToString() : "", font));
                        dataRowTable.AddCell(new Phrase(trn.Profit, font));                        
                    }

                    // Checked after the row is written, so the inner summary closes its group, and
                    // grouping.Level2 already includes this row.
                    if (ShowSubGroupingSummary(i, Type, data))
                    {
                        Font tFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.GRAY);
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.DefaultCell.BorderWidth = 0;
                        dataRowTable.AddCell(new Phrase("Grouped", tFont));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase(grouping.Level2.GroupedName, tFont));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.AddCell(new Phrase("Wt Jobs", tFont));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase(grouping.Level2.WtJobs.ToString(), tFont));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.AddCell(new Phrase("Rev Jobs", tFont));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase(grouping.Level2.RevJobs.ToString(), tFont));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        // Same 17-column split as the inner summary in GeneratePDF: eleven single
                        // cells, a two-column Avg Price and a four-column filler.
                        dataRowTable.DefaultCell.Colspan = 2;
                        dataRowTable.AddCell(new Phrase("Avg Price", tFont));
                        dataRowTable.DefaultCell.Colspan = 1;
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // Two decimals with a pound sign, so an average price of 12.5 prints as
                        // £12.50; Avg Wt below gets two decimals without the sign.
                        dataRowTable.AddCell(new Phrase(grouping.Level2.AvgPrice.ToString("£0.00"), tFont));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.AddCell(new Phrase("Avg Wt", tFont));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase(grouping.Level2.AvgWeight.ToString("0.00"), tFont));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.AddCell(new Phrase("Nett", tFont));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase(grouping.Level2.Nett.ToString("£0.00"), tFont));
                        dataRowTable.DefaultCell.Colspan = 4;
                        dataRowTable.AddCell(new Phrase(" ", tFont));
                        dataRowTable.DefaultCell.Colspan = 1;
                    }

                    // Checked after the inner summary, so at the end of an outer group the summary
                    // of its last inner group prints first, then the outer totals.
                    if (ShowGroupingSummary(i, Type, data))
                    {
                        // Add the grouping totals
                        Font tF = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.DARK_GRAY);
                        // Right alignment and border width 0 carry over from the inner summary
                        // just printed.
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.AddCell(new Phrase("Grouped", tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase(grouping.Level1.GroupedName, tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.DefaultCell.Colspan = 2;
                        dataRowTable.AddCell(new Phrase("Wt Jobs", tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.DefaultCell.Colspan = 1;
                        dataRowTable.AddCell(new Phrase(grouping.Level1.WtJobs.ToString(), tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.AddCell(new Phrase("Rev Jobs", tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase(grouping.Level1.RevJobs.ToString(), tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.DefaultCell.Colspan = 2;
                        dataRowTable.AddCell(new Phrase("Avg Price", tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.DefaultCell.Colspan = 1;
                        dataRowTable.AddCell(new Phrase(grouping.Level1.AvgPrice.ToString("£0.00"), tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.AddCell(new Phrase("Avg Wt", tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase(grouping.Level1.AvgWeight.ToString("0.00"), tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        dataRowTable.AddCell(new Phrase("Nett", tF));
                        dataRowTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataRowTable.AddCell(new Phrase(grouping.Level1.Nett.ToString("£0.00"), tF));
                        dataRowTable.AddCell(new Phrase(" ", tF));
                        dataRowTable.AddCell(new Phrase(" ", tF));
                        dataRowTable.AddCell(new Phrase(" ", tF));
                        dataRowTable.AddCell(new Phrase(" ", tF));
                        dataRowTable.AddCell(new Phrase(" ", tF));
                        // The table for this outer group goes to the document here, and a fresh
                        // table is started so the next outer group gets its own.
                        PDFDocument.Add(dataRowTable);
                        PDFDocument.Add(new Paragraph(" "));
                        // Same widths as the first table; after the last row this new table stays
                        // empty and is not added.
                        dataRowTable = CreateTable(new float[] { 10f, 10f, 8f, 10f, 30f, 10f, 11f, 6f, 10f, 10f, 8f, 10f, 10f, 11f, 7f, 10f, 10f },
                                                            4f,
                                                            0.4f,
                                                            "black");
                        dataRowTable.WidthPercentage = 98;
                        dataRowTable.SetWidths(new float[] { 10f, 10f, 8f, 10f, 30f, 10f, 11f, 6f, 10f, 10f, 8f, 10f, 10f, 11f, 7f, 10f, 10f });
                    }

                }
            }
            catch (Exception ex)
            {
                string cat = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Decides whether a new group starts at this row and, on every call, updates the running
        /// totals. It compares the row's keys with the names stored in grouping: a new outer key
        /// clears both levels, a new inner key clears only Level2, and UpdateGroupingValues then
        /// adds the row. The result is true when either key changed, which is when the column
        /// header row is printed.
        /// </summary>
        private bool ShowHeader(int index, string type, List<Common.Transactions.TransactionSkipReportHelper.SkipTransactions> Results)
        {
            bool Level1 = false;
            bool Level2 = false;

            try
            {
                // For any other type neither flag is set, so no header prints, and the names stay
                // empty while the totals keep growing across all rows.
                switch (type)
                {
                    // Groups by Product, then by UnitofSale within each product.
                    case "productunit":
                        if (grouping.Level1.GroupedName != Results[index].Product) { Level1 = true; }
                        if (grouping.Level2.GroupedName != Results[index].UnitofSale) { Level2 = true; }
                        break;
                    case "addressproduct":
                        if (grouping.Level1.GroupedName != Results[index].AddressName + ", " + Results[index].AddressLine1) { Level1 = true; }
                        if (grouping.Level2.GroupedName != Results[index].Product) { Level2 = true; }
                        break;
                }

                // Clearing both levels on an outer change matters: in (A, t) followed by (B, t)
                // the unit is unchanged, yet Level2 must restart for the new product.
                if (Level1) ClearGroupingValues(true, true);
                if (Level2) ClearGroupingValues(false, true);

                // Called whether or not a key changed, so each row is counted once in both levels.
                UpdateGroupingValues(index, type, Results);
            }
            catch { }

            // The || is evaluated before the ?: operator, so this is true when either level
            // changed.
            return Level1 || Level2 ? true : false;
        }
        /// <summary>
        /// Returns true when this row is the last of its inner group: it is the last row of the
        /// list, or the next row has a different outer key or a different inner key. An outer
        /// change counts too, so an outer group never ends without closing its inner group first.
        /// Any other type gives false.
        /// </summary>
        private bool ShowSubGroupingSummary(int index, string type, List<Common.Transactions.TransactionSkipReportHelper.SkipTransactions> Results)
        {
            bool Level2 = false;
            try
            {
                switch (type)
                {
                    case "productunit":
                        // The last row always closes its group, and this check keeps Results[index
                        // + 1] in range for the comparisons below.
                        if (Results.Count <= (index + 1))
                        {
                            Level2 = true;
                        }
                        else
                        {
                            // For "productunit" rows (A, kg), (A, t), row 0 ends the kg group
                            // because the units differ even though the product is the same.
                            if (Results[index].Product != Results[index + 1].Product) { Level2 = true; }
                            else if (Results[index].UnitofSale != Results[index + 1].UnitofSale) { Level2 = true; }
                        }
                        break;
                    case "addressproduct":
                        if (Results.Count <= (index + 1))
                        {
                            Level2 = true;
                        }
                        else
                        {
                            // The address key is built here exactly as in ShowHeader and
                            // ShowGroupingSummary, so all three must stay in step or groups would
                            // break at different rows.
                            if (Results[index].AddressName + ", " + Results[index].AddressLine1 != Results[index + 1].AddressName + ", " + Results[index + 1].AddressLine1) { Level2 = true; }
                            else if (Results[index].Product != Results[index + 1].Product) { Level2 = true; }
                        }
                        break;
                }
            }
            catch { }

            return Level2;
        }
        /// <summary>
        /// Returns true when this row is the last of its outer group, comparing only the outer key
        /// with the next row's; the last row of the list always qualifies. GeneratePDFFromSP uses
        /// it to print the outer totals, add the table and start a new one.
        /// </summary>
        private bool ShowGroupingSummary(int index, string type, List<Common.Transactions.TransactionSkipReportHelper.SkipTransactions> Results)
        {
            bool Level1 = false;
            try
            {
                switch (type)
                {
                    case "productunit":
                        if (Results.Count <= (index + 1))
                        {
                            Level1 = true;
                        }
                        else
                        {
                            // For rows (A, t), (B, t), row 0 ends group A even though the unit
                            // carries on.
                            if (Results[index].Product != Results[index + 1].Product) { Level1 = true; }
                        }
                        break;
                    case "addressproduct":
                        if (Results.Count <= (index + 1))
                        {
                            Level1 = true;
                        }
                        else
                        {
                            if (Results[index].AddressName + ", " + Results[index].AddressLine1 != Results[index + 1].AddressName + ", " + Results[index + 1].AddressLine1) { Level1 = true; }
                        }
                        break;
                }
            }
            catch { }

            return Level1;
        }
        /// <summary>
        /// Replaces each chosen level with a new item whose name is empty and whose counts and
        /// totals are zero, so the next UpdateGroupingValues starts that group from its first row.
        /// </summary>
        private void ClearGroupingValues(bool ClearLevel1, bool ClearLevel2)
        {
            try
            {
                if (ClearLevel1)
                {
                    grouping.Level1 = new GroupingItem()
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
                    grouping.Level2 = new GroupingItem()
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
        /// Adds one row to both levels and sets their names from the row's keys. Counts and sums
        /// take only rows that have a value: WtJobs and TotalWeight use NetWeight, RevJobs and Nett
        /// use NetValue, PriceJobs and TotalPrice use PPU, while Jobs counts every row. Averages
        /// are recomputed from the running sums on each call, so they are current after every row.
        /// </summary>
        private void UpdateGroupingValues(int index, string type, List<Common.Transactions.TransactionSkipReportHelper.SkipTransactions> Results)
        {
            try
            {
                switch (type)
                {
                    case "productunit":
                        // Names are written on every row, which is how ShowHeader sees the
                        // previous row's keys on the next call.
                        grouping.Level1.GroupedName = Results[index].Product;
                        grouping.Level2.GroupedName = Results[index].UnitofSale;
                        break;
                    case "addressproduct":
                        grouping.Level1.GroupedName = Results[index].AddressName + ", " + Results[index].AddressLine1;
                        grouping.Level2.GroupedName = Results[index].Product;
                        break;
                }

                grouping.Level1.Jobs += 1;
                grouping.Level1.WtJobs += Results[index].NetWeight.HasValue ? 1 : 0;
                grouping.Level1.RevJobs += Results[index].NetValue.HasValue ? 1 : 0;
                grouping.Level1.PriceJobs += Results[index].PPU.HasValue ? 1 : 0;

                grouping.Level1.TotalPrice += Results[index].PPU.HasValue ? Results[index].PPU.Value : 0;
                // Missing prices are left out of the average rather than counted as zero: PPU of
                // 10, null and 20 gives PriceJobs 2, TotalPrice 30 and AvgPrice 15, while Jobs is
                // 3. The zero check covers a group with no priced rows.
                grouping.Level1.AvgPrice = grouping.Level1.PriceJobs != 0 ? grouping.Level1.TotalPrice / grouping.Level1.PriceJobs : 0;
                grouping.Level1.TotalWeight += Results[index].NetWeight.HasValue ? Results[index].NetWeight.Value : 0;
                // Same rule for weight: net weights of 2 and 3 give TotalWeight 5, WtJobs 2 and
                // AvgWeight 2.5.
                grouping.Level1.AvgWeight = grouping.Level1.WtJobs != 0 ? grouping.Level1.TotalWeight / grouping.Level1.WtJobs : 0;
                // A plain sum of NetValue; rows without a value add nothing.
                grouping.Level1.Nett += Results[index].NetValue.HasValue ? Results[index].NetValue.Value : 0;

                // Level2 receives the same additions as Level1, so within one outer group the
                // inner groups' counts and sums add up to the outer ones, though their averages do
                // not.
                grouping.Level2.Jobs += 1;
                grouping.Level2.WtJobs += Results[index].NetWeight.HasValue ? 1 : 0;
                grouping.Level2.RevJobs += Results[index].NetValue.HasValue ? 1 : 0;
                grouping.Level2.PriceJobs += Results[index].PPU.HasValue ? 1 : 0;

                grouping.Level2.TotalPrice += Results[index].PPU.HasValue ? Results[index].PPU.Value : 0;
                grouping.Level2.AvgPrice = grouping.Level2.PriceJobs != 0 ? grouping.Level2.TotalPrice / grouping.Level2.PriceJobs : 0;
                grouping.Level2.TotalWeight += Results[index].NetWeight.HasValue ? Results[index].NetWeight.Value : 0;
                // The Level2 average weight divides by WtJobs, the same as Level1.
                // For example, weights of 4 and null give 4 at both levels.
                grouping.Level2.AvgWeight = grouping.Level2.WtJobs != 0 ? grouping.Level2.TotalWeight / grouping.Level2.WtJobs : 0;
                grouping.Level2.Nett += Results[index].NetValue.HasValue ? Results[index].NetValue.Value : 0;
            }
            catch { }

        } 

        /// <summary>
        /// Pairs the outer (Level1) and inner (Level2) running totals used by the flat path.
        /// </summary>
        public class Grouping
        {
            public GroupingItem Level1 { get; set; }
            public GroupingItem Level2 { get; set; }
        }

        /// <summary>
        /// Running totals for one group. AvgPrice is TotalPrice divided by PriceJobs and AvgWeight
        /// is TotalWeight divided by WtJobs, both kept current by UpdateGroupingValues.
        /// </summary>
        public class GroupingItem
        {
            /// <summary>
            /// The current key of this level; ShowHeader compares each row against it to detect a
            /// group change.
            /// </summary>
            public string GroupedName { get; set; }
            /// <summary>
            /// Counts every row of the group, with or without values.
            /// </summary>
            public int Jobs { get; set; }
            /// <summary>
            /// Rows that have a net weight; the divisor for AvgWeight and the count shown as Wt
            /// Jobs.
            /// </summary>
            public int WtJobs { get; set; }
            /// <summary>
            /// Rows that have a net value, shown as Rev Jobs.
            /// </summary>
            public int RevJobs { get; set; }
            /// <summary>
            /// Rows that have a price; the divisor for AvgPrice.
            /// </summary>
            public int PriceJobs { get; set; }
            public decimal AvgPrice { get; set; }
            public decimal TotalPrice { get; set; }
            public decimal AvgWeight { get; set; }
            public decimal TotalWeight { get; set; }
            /// <summary>
            /// Sum of NetValue over the group, printed with a pound sign and two decimals.
            /// </summary>
            public decimal Nett { get; set; }
            public decimal DispC { get; set; }
            public decimal DispR { get; set; }
        }
    }
}
