/*
 * Renders a multi-page A4 waste analysis PDF into a memory stream with iTextSharp. GeneratePDF
 * copies its display options into instance fields, opens the document, and for each data store
 * calls GenerateReportData, which lays out three pages: overview, waste types and landfill
 * diversion; containers and summary; and a movement listing that breaks onto further pages about
 * every 40 rows. Each section method fills a PdfPCell with tables and pie or column charts built
 * from the store's lists, and the caller wraps that cell in a bordered box. PrintFilters is called
 * at the start of each of these pages to draw the logo, the filter line and a page number from the
 * shared PageNo counter, which every page break increments. The document is closed at the end, so
 * the returned stream holds the finished file.
 */
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.Eventing;
using Color = System.Drawing.Color;
using System.IO;
using System.Linq;
using FenbeNia.Transactions.Reports;
using Zalronia.Core;
using Zalronia.Core.Charts;
using Zalronia.Reporting;

namespace Zalronia.Reporting.Modules.Skip
{
    /// <summary>
    /// One instance owns one document and its writer; GeneratePDF closes the document when it
    /// finishes, so each instance produces a single PDF, and all section builders read the option
    /// fields that GeneratePDF sets before it opens the document.
    /// </summary>
    public class PDFWasteAnalysis1 : PDFBase
    {
        /// <summary>
        /// Bound to PDFDocument and DocumentMemoryStream in the constructor; its DirectContent is
        /// used to draw the logo and page number at absolute positions, outside the flowing table
        /// layout.
        /// </summary>
        private iTextSharp.text.pdf.PdfWriter pdfWrite;
        /// <summary>
        /// When false, the Qty Multiplier column in the movement table gets zero width and receives
        /// only empty cells, so each row still has the same cell count.
        /// </summary>
        private bool ShowQtyMultiplier;

        /// <summary>
        /// Printed as the filter line at the top of pages; PrintFilters reads Count without a null
        /// check, so this must be set before any page is generated.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        private iTextSharp.text.Font _fontHeader =
            FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);

        private iTextSharp.text.Font _fontBold =
            FontFactory.GetFont("Helvetica-Bold", 6, Font.NORMAL, BaseColor.BLACK);

        private iTextSharp.text.Font _font =
            FontFactory.GetFont("Helvetica", 6, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// When false, the customer order column in the movement table is zero width but still
        /// filled with empty cells.
        /// </summary>
        private bool IncludeCustOrderNo = false;
        BaseColor textColor = iTextSharp.text.BaseColor.BLACK;

        /// <summary>
        /// PrintFilters draws the logo only when this path is non-empty and the image in hi was
        /// loaded.
        /// </summary>
        private string WasteReportImage = "";
        /// <summary>
        /// Together with the HideM3 argument, decides whether the Total m³ Tipped row appears in
        /// the waste summary; both must be false for it to show.
        /// </summary>
        private bool HideWasteSummaryM3TippedRow = false;
        /// <summary>
        /// Turns on the Count column in the movement table, which shows each row's TicketCount.
        /// </summary>
        private bool GroupWasteMovement = false;
        /// <summary>
        /// One-based page counter printed by PrintFilters; every NewPage call in this class is
        /// followed by an increment so the number drawn on the new page matches it.
        /// </summary>
        private int PageNo = 1;

        /// <summary>
        /// Switches the overview, diversion and waste type sections between their plain layout and
        /// a wider layout with separate recycled and energy recovery (RDF) figures.
        /// </summary>
        private bool ShowEnergyRecovery = false;
        /// <summary>
        /// When false, the landfilled slice and legend row are left out of the overview and no
        /// landfill label is printed there.
        /// </summary>
        private bool ShowLandfilled = true;
        /// <summary>
        /// Hex colours passed both to chart slices and to legend cell backgrounds through
        /// WebColors, so the chart and its table key use the same colour.
        /// </summary>
        private string recycledColour = "#4BB2C5";
        private string landfilledColour = "#C5B47F";
        private string energyRecoveryColour = "#EAA228";
        /// <summary>
        /// When empty, the text "Landfilled" is used wherever a landfill label is printed;
        /// otherwise this text replaces it in labels and column headers.
        /// </summary>
        private string AlternativeLandfilledName = "";
        /// <summary>
        /// Loaded once in GeneratePDF and drawn again by PrintFilters on each page it starts; when
        /// it is null the first page shows the company name instead.
        /// </summary>
        public Image hi = null;
        iTextSharp.text.Font BlueContent = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 2,
            Font.NORMAL, new iTextSharp.text.BaseColor(70, 106, 155));

        iTextSharp.text.Font WhiteContent = FontFactory.GetFont("Helvetica-Bold", PDFBase.TableContentFontSize,
            Font.NORMAL, BaseColor.WHITE);
        iTextSharp.text.Font WhiteBoldContent = FontFactory.GetFont("Helvetica-Bold", PDFBase.TableContentFontSize,
                        Font.NORMAL, BaseColor.WHITE);

        iTextSharp.text.Font BlueContentHead = FontFactory.GetFont("Helvetica-Bold", PDFBase.TableContentFontSize + 8,
            Font.NORMAL, new iTextSharp.text.BaseColor(70, 106, 155));

        iTextSharp.text.Font BlueContentSubHead = FontFactory.GetFont("Helvetica-Bold", PDFBase.TableContentFontSize + 4,
            Font.NORMAL, new iTextSharp.text.BaseColor(70, 106, 155));

        iTextSharp.text.Font Filter = FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize + 2,
            Font.NORMAL, BaseColor.BLACK);

        iTextSharp.text.Font FilterBold = FontFactory.GetFont("Helvetica-Bold", PDFBase.TableContentFontSize + 2,
            Font.NORMAL, BaseColor.BLACK);

        public static object WS { get; private set; }

        /// <summary>
        /// Attached as the writer's page event handler but overrides nothing, and
        /// PdfPageEventHelper's methods are empty, so page events draw nothing; headers and page
        /// numbers come from PrintFilters.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
        }

        /// <summary>
        /// Builds the document and writer only; nothing is written until GeneratePDF opens the
        /// document.
        /// </summary>
        public PDFWasteAnalysis1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // iText's Document takes margins in the order left, right, top, bottom, so the
            // arguments are reordered from the constructor's left, top, right, bottom parameter
            // order.
            this.PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight,
                paddingTop, paddingBottom);
            this.DocumentMemoryStream = new System.IO.MemoryStream();
            // The writer must be attached to the document before Open is called, otherwise the
            // added content has no output stream.
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);

            this.pdfWrite.PageEvent = new itsEvents();
            // When true, closing the document also closes the memory stream; GeneratePDF then
            // skips resetting the stream position, because setting Position on a closed
            // MemoryStream throws.
            this.CloseStream = closeWriterOpen;
            this.pdfWrite.CloseStream = this.CloseStream;
        }

        /// <summary>
        /// Used for continuation pages, so the "Grouped By" text appears only on the first page of
        /// each data store while the filters and page number repeat on every page.
        /// </summary>
        private void PrintFilters()
        {
            PrintFilters(null);
        }

        /// <summary>
        /// Draws the page header for the current page: the logo at a fixed position near the top
        /// right, a two-column table whose left cell holds the filter text, and the page number
        /// near the bottom edge.
        /// </summary>
        private void PrintFilters(WasteAnalysisHelper.SplitByItem splitByItem)
        {
            PdfPCell cell = null;
            PdfPTable t = null;

            // The logo is drawn on the current page's direct content, so it repeats on each page
            // this method starts and does not push the flowing content down.
            if (!string.IsNullOrEmpty(WasteReportImage))
            {
                PdfContentByte cb = this.pdfWrite.DirectContent;
                if (hi != null)
                {
                    // Shifts the logo left by 37 percent of its width, rounded; for a width of 100
                    // the offset is 37 and the image is placed at x 485, y 806 on the A4 page.
                    float HeightWidthDifference = (float)Math.Round((hi.Width * 0.37), 0, MidpointRounding.AwayFromZero);
                    hi.SetAbsolutePosition(522 - HeightWidthDifference, 806);
                    cb.AddImage(hi);
                }
            }


            #region printFilters
            cell = null;
            // Column widths 90 and 10: the filter text goes in the wide left cell and a blank
            // right-aligned cell fills the narrow right one.
            t = CreateTable(new float[] { 90f, 10f }, 0, 1f, "black");
            t.DefaultCell.Border = 0;
            t.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;

            string FilterPhrase = "";

            #region For Each Filter
            cell = new PdfPCell();
            cell.Border = 0;
            // With no parameters at all, the whole filter and group text is skipped, including the
            // split grouping passed in.
            if (ReportParamaters.Count > 0)
            {
                var tfilter = CreateTable(new float[] { 20f, 80f }, 2f, 0, "none");
                tfilter.DefaultCell.Border = 0;

                foreach (KeyValuePair<string, string> parameter in ReportParamaters)
                {
                    // The comparison is lower-cased, so this parameter is left out of the printed
                    // line however its key is capitalised.
                    if (parameter.Key.ToLower() != "exclude non-recyclables")
                    {
                        // Joins pairs with commas in dictionary order; for keys Account = A1 and
                        // Site = North the line reads "Account: A1, Site: North".
                        if (FilterPhrase == "")
                            FilterPhrase = FilterPhrase + parameter.Key + ": " + parameter.Value;
                        else
                            FilterPhrase = FilterPhrase + ", " + parameter.Key + ": " +
                                           parameter.Value;
                    }
                }

                // Grouping text is added only when the split item exists and at least one of its
                // four grouping flags is set.
                if (splitByItem != null && (splitByItem.ByCustOrderNo || splitByItem.ByAddressNo ||
                                            splitByItem.ByAddressCustOrderNo || splitByItem.ByAccountAddressCustOrderNo))
                {
                    // The "Grouped By" prefix needs earlier filter text; if every parameter was
                    // excluded, the group values are appended without the prefix.
                    if (!string.IsNullOrEmpty(FilterPhrase))
                    {
                        FilterPhrase += "\n" + "Grouped By ";
                    }

                    // Only the first true flag in this order is used, so a split item with several
                    // flags set prints only one grouping.
                    if (splitByItem.ByCustOrderNo)
                    {
                        FilterPhrase = FilterPhrase + "Order No: " + splitByItem.Value1 + " ";
                    }
                    else if (splitByItem.ByAddressNo)
                    {
                        FilterPhrase = FilterPhrase + "Address No: " + splitByItem.Value1 + " ";
                    }
                    else if (splitByItem.ByAddressCustOrderNo)
                    {
                        FilterPhrase = FilterPhrase + "Address: " + splitByItem.Value1 + " ";
                        FilterPhrase = FilterPhrase + "Order No: " + splitByItem.Value2 + " ";
                    }
                    else if (splitByItem.ByAccountAddressCustOrderNo)
                    {
                        FilterPhrase = FilterPhrase + "Account: " + splitByItem.Value1 + " ";
                        FilterPhrase = FilterPhrase + "Address: " + splitByItem.Value2 + " ";
                        FilterPhrase = FilterPhrase + "Cust Order No: " + splitByItem.Value3 + " ";
                    }
                }

                // The two trailing line breaks leave a gap between the filter text and the section
                // boxes below.
                cell.AddElement(new Phrase(FilterPhrase + "\n\n", _font));
                t.AddCell(cell);
            }
            else
            {
                t.DefaultCell.Border = 0;
                // Fills the left column with an empty cell so the row still has two cells when
                // there are no parameters.
                t.AddCell(new Phrase("", ug));
            }
            #endregion For Each Filter

            // Second cell of the row, so the two-column row is complete before the table is added
            // to the document.
            cell = new PdfPCell(new Phrase(" ", _font));
            cell.HorizontalAlignment = Element.ALIGN_RIGHT;
            cell.Border = 0;

            t.AddCell(cell);

            PDFDocument.Add(t);
            // The page number is written through ColumnText on the direct content, so it sits at a
            // fixed spot regardless of how much table content the page holds.
            PdfContentByte cb1 = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb1);
            var phrase = new Phrase("Page " + PageNo.ToString(), _font);
            // Lays the text into a thin strip near the bottom of the page, right-aligned, with the
            // corner values 580, 10, 15 and 15.
            ct.SetSimpleColumn(phrase, 580, 10, 15, 15, 0, Element.ALIGN_RIGHT);
            ct.Go();
            #endregion printFilters
        }

        /// <summary>
        /// Entry point: returns the stream holding the whole PDF, with one set of pages per entry
        /// in dataStores, in list order.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<WasteAnalysisHelper.WasteDataWrapper> dataStores, Dictionary<string, string> reportParamaters, string wasteReportImage, bool showQtyMultiplier, bool showEnergyRecovery, bool showLandfilled, string alternativeLandfilledName, bool hideWasteSummaryM3TippedRow, bool includeCustomerOrderNo, int maxPdfgraphItems, bool HideM3, bool groupWasteMovement)
        {
            // Options are copied into fields first because the section builders read the fields
            // and take no options as parameters, apart from the chart item limit and HideM3.
            ReportTitle = reportTitle;
            this.ReportParamaters = reportParamaters;
            this.WasteReportImage = wasteReportImage;
            this.ShowQtyMultiplier = showQtyMultiplier;
            this.ShowEnergyRecovery = showEnergyRecovery;
            this.ShowLandfilled = showLandfilled;
            this.AlternativeLandfilledName = alternativeLandfilledName;
            this.IncludeCustOrderNo = includeCustomerOrderNo;
            this.HideWasteSummaryM3TippedRow = hideWasteSummaryM3TippedRow;
            this.GroupWasteMovement = groupWasteMovement;

            // Must be opened before any table is added and before PrintFilters draws on the direct
            // content.
            this.PDFDocument.Open();

            // Loaded before the first data store so PrintFilters can place it on every page; the
            // two numbers are passed straight to the base class loader.
            hi = TransalateImageUrlToImage(WasteReportImage, 37, 28);

            // The company name is printed only when there is a name and no logo image, and only
            // once, above the first data store.
            if (!string.IsNullOrEmpty(CompanyName) && hi == null)
            {
                var mytable = CreateTable(new float[] { 100f }, 0f, 0f, "none");
                mytable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                mytable.AddCell(new Paragraph(CompanyName + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                PDFDocument.Add(mytable);
            }

            // Each store starts on a fresh page after the previous one, and the page counter is
            // increased to match the new page.
            foreach (var DataStore in dataStores)
            {
                GenerateReportData(DataStore, wasteReportImage, maxPdfgraphItems, HideM3);
                PDFDocument.NewPage();
                PageNo++;
            }

            // Closing writes the finished PDF into DocumentMemoryStream; the stream holds no
            // complete file before this call.
            this.PDFDocument.Close();

            // Rewinds the stream so the caller can read it from the start; when the writer has
            // closed the stream this is skipped.
            if (!CloseStream)
                this.DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Builds the three fixed pages for one data store; a null store adds nothing, though
        /// GeneratePDF still starts a new page and counts it afterwards.
        /// </summary>
        private void GenerateReportData(WasteAnalysisHelper.WasteDataWrapper DataStore,
            string wasteReportImage, int maxPdfgraphItems, bool HideM3)
        {
            if (DataStore != null)
            {
                PdfPCell cell = null;
                PdfPTable t = null;

                // Only the first page of the store shows the split grouping; later pages call the
                // overload without it.
                PrintFilters(DataStore.SplitBy);

                // The outer table's default cell spans both columns, so each nested section table
                // added to it takes the full width and the sections stack one below another.
                t = CreateTable(new float[] { 55, 45 }, 2, 0f, "none");
                t.DefaultCell.Colspan = 2;
                // One-column table with a black border of width 1 and padding 10, used as the box
                // around the section cell.
                PdfPTable t0 = CreateTable(new float[] { 100 }, 10, 1f, "black");
                cell = new PdfPCell();
                GenerateOverview(DataStore, cell);

                t0.AddCell(cell);
                t.AddCell(t0);


                PdfPTable t1 = CreateTable(new float[] { 100 }, 10, 1f, "black");
                cell = new PdfPCell();
                GenerateWasteTypeRemoved(DataStore, cell, maxPdfgraphItems, HideM3);

                t1.AddCell(cell);
                t.AddCell(t1);


                PdfPTable t2 = CreateTable(new float[] { 100 }, 10, 1f, "black");
                cell = new PdfPCell();
                GenerateDivertedFromLandfill(DataStore, cell);

                t2.AddCell(cell);
                t.AddCell(t2);
                PDFDocument.Add(t);

                // The second page holds the containers and summary sections.
                PDFDocument.NewPage();
                PageNo++;
                // Repeats the header on the new page without the grouping text.
                PrintFilters();

                t = CreateTable(new float[] { 55, 45 }, 2, 0f, "none");
                t.DefaultCell.Colspan = 2;
                PdfPTable t11 = CreateTable(new float[] { 100 }, 10f, 1f, "black");
                cell = new PdfPCell();
                GenerateContainerUsed(DataStore, cell);

                t11.AddCell(cell);
                t.AddCell(t11);


                PdfPTable t12 = CreateTable(new float[] { 100 }, 10f, 1f, "black");
                cell = new PdfPCell();
                GenerateWasteSummary(DataStore, cell,HideM3);

                t12.AddCell(cell);
                t.AddCell(t12);
                PDFDocument.Add(t);

                // The third page holds the movement listing, which may run onto further pages of
                // its own.
                PDFDocument.NewPage();
                PageNo++;
                PrintFilters();

                t = CreateTable(new float[] { 55, 45 }, 2, 0f, "none");
                t.DefaultCell.Colspan = 2;
                // The movement box has no border, unlike the sections on the first two pages.
                PdfPTable t14 = CreateTable(new float[] { 100 }, 5f, 0f, "none");
                cell = new PdfPCell();
                cell.Border = 0;
                // This call may add full chunks of the table straight to the document and start
                // new pages before it returns, so those rows appear before the last chunk placed
                // in this cell.
                GenerateWasteMovement(DataStore, cell);

                t14.AddCell(cell);
                t.AddCell(t14);


                PDFDocument.Add(t);

                PDFDocument.Add(new Paragraph(" "));

                // Closing note printed after the last movement rows of each data store.
                PDFDocument.Add(
                    new Paragraph(
                        "Note: This report is provided for information purposes only. The figures are included on your invoices and waste transfer notes.",
                        FontFactory.GetFont("Helvetica", 7, Font.NORMAL)));
            }
        }

        /// <summary>
        /// Builds the movement listing as a 14-column table; once the row counter reaches 40 the
        /// current table is added straight to the document and a new page with a fresh header row
        /// is started, and only the last table goes into the container cell.
        /// </summary>
        private void GenerateWasteMovement(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            PdfPCell cell = null;
            PdfPTable t = null;
            // Fourteen fixed widths in column order; positions 5, 12 and 13 start at zero and are
            // set by the options below.
            float[] headings = new float[]
            {
                8f, 7f, 9f, 13f, 8f, 0f, 9f, 9f, 10f, 9f, 9f, 8f, 0f, 0f
            };

            // A zero width hides a column while keeping its slot, so every row can still add
            // exactly 14 cells whatever the options are.
            headings[5] = IncludeCustOrderNo ? 9f : 0f; //CustomerOrderNo
            headings[12] = ShowQtyMultiplier ? 8f : 0f; //QtyMultiplier
            headings[13] = GroupWasteMovement ? 8f : 0f; //Count

            t = CreateTable(headings, 4f, 0f, "none");
            // The title cell spans all 14 columns, so it takes a row of its own.
            cell = new PdfPCell(new Phrase("Movement\r\r", BlueContentSubHead));
            cell.Colspan = headings.Length;
            cell.Border = 0;
            t.AddCell(cell);

            t.AddCell(new Phrase("Date", _fontBold));
            t.AddCell(new Phrase("Ticket", _fontBold));
            t.AddCell(new Phrase("Account", _fontBold));

            t.AddCell(new Phrase("Address", _fontBold));
            t.AddCell(new Phrase("Postcode", _fontBold));
            // An empty cell is added even when the column is hidden; dropping it would shift every
            // later cell one column left.
            if (IncludeCustOrderNo)
            {
                t.AddCell(new Phrase("Cust Order No", _fontBold));
            }
            else
            {
                t.AddCell(new Phrase("", _fontBold));
            }
            t.AddCell(new Phrase("Container Type", _fontBold));

            t.AddCell(new Phrase("Movement Type", _fontBold));
            t.AddCell(new Phrase("Material", _fontBold));
            t.AddCell(new Phrase("EWC", _fontBold));
            t.AddCell(new Phrase("Weighbridge Ticket", _fontBold));
            t.AddCell(new Phrase("Nett Weight", _fontBold));
            if (ShowQtyMultiplier)
            {
                t.AddCell(new Phrase("Qty Multiplier", _fontBold));
            }
            else
            {
                t.AddCell(new Phrase("", _fontBold));
            }
            if (GroupWasteMovement)
            {
                t.AddCell(new Phrase("Count", _fontBold));
            }
            else
            {
                t.AddCell(new Phrase("", _fontBold));
            }
            // Row counter for paging: it starts at 1 and is reset to 0 after a break, so the first
            // page holds 39 rows and each later page holds 40.
            int i = 1;
            foreach (WasteAnalysisHelper.WasteMovement list in DataStore.WasteMovement)
            {
                // Missing dates print as an empty cell; others are printed as day, month and year
                // separated by spaces.
                t.AddCell(new Phrase(list.Date == null ? "" : list.Date.Value.ToString("dd MM yyyy"), _font));
                t.AddCell(new Phrase(list.TicketNo.ToString(), _font));
                t.AddCell(new Phrase(list.Account, _font));
                t.AddCell(new Phrase(list.Address, _font));
                t.AddCell(new Phrase(list.PostCode, _font));
                if (IncludeCustOrderNo)
                {
                    t.AddCell(new Phrase(list.CustomerOrderNo, _font));
                }
                else
                {
                    t.AddCell(new Phrase("", _fontBold));
                }
                t.AddCell(new Phrase(list.ContainerType, _font));
                t.AddCell(new Phrase(list.MovementType, _font));
                t.AddCell(new Phrase(list.Material, _font));
                t.AddCell(new Phrase(list.EWC, _font));
                // A single space keeps the cell present when there is no weighbridge ticket.
                if (!string.IsNullOrEmpty(list.TippTicketNo))
                {
                    t.AddCell(new Phrase(list.TippTicketNo, _font));
                }
                else
                {
                    t.AddCell(new Phrase(" ", _font));
                }
                // Nett weight is shown with three decimals, for example 1.25 prints as "1.250"; a
                // null weight prints as an empty cell.
                t.AddCell(new Phrase(list.NettWeight == null ? "" : list.NettWeight.Value.ToString("0.000"), _font));

                if (ShowQtyMultiplier)
                {
                    t.AddCell(new Phrase(Convert.ToString(list.QtyMultiplier), _font));
                }
                else
                {
                    t.AddCell(new Phrase("", _fontBold));
                }
                if (GroupWasteMovement)
                {
                    t.AddCell(new Phrase(Convert.ToString(list.TicketCount), _font));
                }
                else
                {
                    t.AddCell(new Phrase("", _fontBold));
                }

                i++;

                // After 40 counted rows the current table is closed off; with 85 movements the
                // chunks are 39, 40 and 6 rows, and the last chunk ends up in the container cell.
                if (i >= 40)
                {



                    // Added directly to the document, so this chunk is laid out before the boxed
                    // sections that GenerateReportData adds after this method returns.
                    PDFDocument.Add(t);
                    i = 0;
                    PDFDocument.NewPage();
                    PageNo++;
                    // Each continuation page gets its own header and page number, without grouping
                    // text.
                    PrintFilters();
                    // The new table repeats the title and the column headers so every page of the
                    // listing starts with headings.
                    t = CreateTable(headings, 4f, 0f, "none");
                    cell = new PdfPCell(new Phrase("Movement\r\r", BlueContentSubHead));
                    cell.Colspan = headings.Length;
                    cell.Border = 0;
                    t.AddCell(cell);

                    t.AddCell(new Phrase("Date", _fontBold));
                    t.AddCell(new Phrase("Ticket", _fontBold));
                    t.AddCell(new Phrase("Account", _fontBold));

                    t.AddCell(new Phrase("Address", _fontBold));
                    t.AddCell(new Phrase("Postcode", _fontBold));

                    if (IncludeCustOrderNo)
                    {
                        t.AddCell(new Phrase("CustOrderNo", _fontBold));
                    }
                    else
                    {
                        t.AddCell(new Phrase("", _fontBold));
                    }
                    t.AddCell(new Phrase("Container Type", _fontBold));
                    t.AddCell(new Phrase("Movement Type", _fontBold));
                    t.AddCell(new Phrase("Material", _fontBold));
                    t.AddCell(new Phrase("EWC", _fontBold));
                    t.AddCell(new Phrase("Weighbridge Ticket", _fontBold));
                    t.AddCell(new Phrase("Nett Weight", _fontBold));
                    if (ShowQtyMultiplier)
                    {
                        t.AddCell(new Phrase("Qty Multiplier", _fontBold));
                    }
                    else
                    {
                        t.AddCell(new Phrase("", _fontBold));
                    }
                    if (GroupWasteMovement)
                    {
                        t.AddCell(new Phrase("Count", _fontBold));
                    }
                    else
                    {
                        t.AddCell(new Phrase("", _fontBold));
                    }
                }
            }

            // Only the table still being built, which holds the rows after the last page break,
            // goes into the container.
            container.AddElement(t);
        }

        /// <summary>
        /// Writes one block per detailed movement straight to the document: a dark blue header row
        /// with the movement's totals, then a grey-headed table with one row per component.
        /// </summary>
        private void GenerateDetailedWasteBreakdown(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            PdfPTable t = null;
            int separateDiv = 0;

            // Blocks are printed in date order; movements without a date sort ahead of dated ones.
            foreach (WasteAnalysisHelper.WasteMovementDetailed item in DataStore.DetailedWasteMovement.OrderBy(x => x.Date))
            {
                separateDiv++;

                t = CreateTable(new float[] { 15, 20, 15, 12, 10, 8, 10, 10 }, 4f, 0f, "none");

                // From the second block on, two full-width empty rows separate it from the block
                // above.
                if (separateDiv > 1)
                {
                    t.DefaultCell.Colspan = 8;
                    t.AddCell(new Phrase("", ug));
                    t.AddCell(new Phrase("", ug));
                    t.DefaultCell.Colspan = 1;
                }

                // Header cells are centred and dark blue with white text; the default background
                // is then switched to light blue for the data row that follows.
                t.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                t.DefaultCell.BackgroundColor = new BaseColor(Color.DarkBlue);
                t.AddCell(new Phrase("Date", this.WhiteContent));
                t.AddCell(new Phrase("Service", this.WhiteContent));
                t.AddCell(new Phrase("EWC", this.WhiteContent));
                t.AddCell(new Phrase("Transaction", WhiteContent));
                t.AddCell(new Phrase("Ticket No", WhiteContent));
                t.AddCell(new Phrase("Volume\r(M³)", WhiteContent));
                t.AddCell(new Phrase("Weight\r(tonnes)", WhiteContent));
                t.AddCell(new Phrase("Quantity", WhiteContent));
                t.DefaultCell.BackgroundColor = new BaseColor(Color.LightBlue);
                t.AddCell(new Phrase(item.Date == null ? "" : item.Date.Value.ToString("dd/MM/yyyy"), ug));
                t.AddCell(new Phrase(item.Container, ug));
                t.AddCell(new Phrase(item.ContainerEWC, ug));
                t.AddCell(new Phrase(item.Movement, ug));
                t.AddCell(new Phrase(item.TicketNo, ug));
                // The volume shown is the sum of the components' CM3Total, not a stored movement
                // value; components of 1.5 and 2.25 give "3.75".
                t.AddCell(new Phrase(item.Components.Sum(x => x.CM3Total).ToString("0.00"), ug));
                t.AddCell(new Phrase(item.Weight.ToString("0.00"), ug));
                t.AddCell(new Phrase(item.Quantity.ToString("0.00"), ug));

                // Ten columns: material, EWC, recycled percentage, recycled volume and weight,
                // quantity, total volume and weight, landfill diversion percentage and diverted
                // tonnage.
                PdfPTable t1 = CreateTable(new float[] { 26, 7, 6, 7, 8, 5, 8, 10, 8, 8 }, 4f, 0.3f, "lightgrey");
                t1.DefaultCell.BackgroundColor = new BaseColor(Color.LightGray);
                t1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                t1.AddCell(new Phrase("Material", ug));
                t1.AddCell(new Phrase("EWC", ug));
                t1.AddCell(new Phrase("%", ug));
                t1.AddCell(new Phrase("Vol\r(M³)", ug));
                t1.AddCell(new Phrase("Weight\r(tonnes)", ug));
                t1.AddCell(new Phrase("Qty", ug));
                t1.AddCell(new Phrase("Total\rVol(M³)", ug));
                t1.AddCell(new Phrase("Total Weight\r(tonnes)", ug));

                // The diversion header uses the alternative landfill name when one is set.
                if (string.IsNullOrEmpty(AlternativeLandfilledName))
                {
                    t1.AddCell(new Phrase("% Landfill\rdiv.", ug));
                }
                else
                {
                    t1.AddCell(new Phrase("% " + AlternativeLandfilledName + "\rdiv.", ug));
                }

                t1.AddCell(new Phrase("Tonnage\rdiv.", ug));

                t1.DefaultCell.BackgroundColor = new BaseColor(Color.White);
                foreach (WasteAnalysisHelper.WasteMovementComponent weight in item.Components)
                {
                    // The material name is left-aligned and the alignment is put back to centred
                    // for the numeric cells that follow.
                    t1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    t1.AddCell(new Phrase(weight.ProductName, ug));
                    t1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    t1.AddCell(new Phrase(weight.EWCCode, ug));
                    t1.AddCell(new Phrase(weight.RecyclePercentage.ToString("0.00"), ug));
                    t1.AddCell(new Phrase(weight.CM3Recycled.ToString("0.00"), ug));
                    t1.AddCell(new Phrase(weight.WeightRecycled.ToString("0.00"), ug));
                    t1.AddCell(new Phrase(weight.Qty.ToString("0.00"), ug));
                    t1.AddCell(new Phrase(weight.CM3Total.ToString("0.00"), ug));
                    t1.AddCell(new Phrase(weight.NettWeight.ToString("0.00"), ug));
                    // Diversion percentage is recycled weight over nett weight times 100, for
                    // example 0.6 over 0.8 gives "75.00"; a zero nett weight prints "0" to avoid
                    // dividing by zero.
                    if (weight.NettWeight != 0)
                    {
                        t1.AddCell(new Phrase(((weight.WeightRecycled / weight.NettWeight) * 100).ToString("0.00"), ug));
                    }
                    else
                    {
                        t1.AddCell(new Phrase("0", ug));
                    }
                    t1.AddCell(new Phrase(weight.WeightRecycled.ToString("0.00"), ug));
                }


                t1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // The header table and the component table are added one after the other as
                // separate tables.
                PDFDocument.Add(t);

                PDFDocument.Add((t1));
            }
        }

        /// <summary>
        /// Builds the total waste summary: a pie of tipped weight per waste code on the left and a
        /// table of totals, averages and rates on the right.
        /// </summary>
        private void GenerateWasteSummary(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container, bool HideM3)
        {
            int hundredPercent = 100;
            PdfPCell cell = null;
            Chart.ItemData item = null;
            List<Chart.ItemData> items = new List<Chart.ItemData>();
            Chart ch = new Chart();

            // Rows are grouped by code, description and colour and their weights summed, so each
            // code gives one pie slice even if it spans many tickets.
            var Recycling = DataStore.RecyclingSummary.GroupBy(c => new { c.Code, c.Description, c.MapColour }).Select(grp => new { grp.Key.Description, grp.Key.MapColour, Weight = grp.Sum(x => x.Weight) });

            foreach (var recycle in Recycling)
            {
                item = new Chart.ItemData();
                // A group whose weights are all null contributes a zero-valued slice; the label
                // carries the weight to two decimals, such as "Mixed - 3.40".
                item.Value = recycle.Weight ?? 0;
                item.Name = recycle.Description + " - " + string.Format("{0:0.00}", item.Value);
                items.Add(item);
            }
            ch.Data = items;

            // The pie is scaled to 150 by 150 points and placed in the narrower left column.
            var img = ChartHelper.GenerateITextPie(ch, "");
            PdfPTable t = CreateTable(new float[] { 40, 60 }, 4f, 0f, "none");
            cell = new PdfPCell(new Phrase("Total Waste Summary\r\r", BlueContentSubHead));
            cell.Border = 0;
            cell.Colspan = 2;
            t.AddCell(cell);
            img.ScaleAbsolute(150, 150);
            cell = new PdfPCell(img);
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.Border = 0;
            t.AddCell(cell);

            // Totals over every summary row; LINQ's Sum skips nulls and returns 0 for an empty
            // list, so Value is safe to read below.
            var TWeight = DataStore.RecyclingSummary.Sum(x => x.Weight);
            var TCM3 = DataStore.RecyclingSummary.Sum(x => x.M3);
            var NTCM3rec = DataStore.RecyclingSummary.Sum(x => x.RecycleAmount);
            var NTCM3rec2 = DataStore.RecyclingSummary.Sum(x => x.RecycleAmountM3);
            var NTCM3rdf = DataStore.RecyclingSummary.Sum(x => x.RDFAmountM3);
            // Transactions are distinct ticket numbers; the two counts after it count distinct
            // codes, the first only among rows with a recycle amount above zero.
            var numberOfTransactions = DataStore.RecyclingSummary.Select(x => x.TicketNo).Distinct().Count();
            var numberOfTransactionsRecyclable = DataStore.RecyclingSummary.Where(x => (x.RecycleAmount ?? 0) > 0).Select(x => x.Code).Distinct().Count();
            var numberOfComponents = DataStore.RecyclingSummary.Select(x => x.Code).Distinct().Count();

            // Each average divides by its count only when the count is non-zero; for 6 tonnes over
            // 3 distinct tickets the weight average is 2.00.
            decimal AveWeightPTrans = numberOfTransactions == 0 ? 0 : TWeight.Value / numberOfTransactions;
            decimal AveRecycledPTrans = numberOfTransactions == 0 ? 0 : NTCM3rec2.Value / numberOfTransactions;
            decimal AverecyclableComponents = numberOfTransactionsRecyclable == 0 ? 0 : NTCM3rec2.Value / numberOfTransactionsRecyclable;
            decimal Average = numberOfComponents == 0 ? 0 : NTCM3rec2.Value / numberOfComponents;

            // Three columns per row: label, value and unit.
            PdfPTable tDesc = CreateTable(new[] { 54f, 23f, 23f }, 4f, 0f, "none");

            tDesc.AddCell(new Phrase("Total Weight Tipped", _fontBold));
            tDesc.AddCell(new Phrase(TWeight.Value.ToString("0.00"), _font));
            tDesc.AddCell(new Phrase("Tonnes", _font));

            // The tipped m³ row is shown only when both hiding options are off.
            if (!HideWasteSummaryM3TippedRow & !HideM3)
            {
                tDesc.AddCell(new Phrase("Total m³ Tipped", _fontBold));
                tDesc.AddCell(new Phrase(TCM3.Value.ToString("0.00"), _font));
                tDesc.AddCell(new Phrase("m³", _font));
            }

            tDesc.AddCell(new Phrase("Ave Weight / Transaction", _fontBold));
            tDesc.AddCell(new Phrase(AveWeightPTrans.ToString("0.00"), _font));
            tDesc.AddCell(new Phrase("Tonnes", _font));

            // When HideM3 is set, every m³-based row below is left out and only weight figures
            // remain.
            if (HideM3 == false)
            {

                tDesc.AddCell(new Phrase("Avg Recycled / Recyclable", _fontBold));
                tDesc.AddCell(new Phrase(AverecyclableComponents.ToString("0.00"), _font));
                tDesc.AddCell(new Phrase("m³", _font));

                tDesc.AddCell(new Phrase("Avg Recycled / Component", _fontBold));
                tDesc.AddCell(new Phrase(Average.ToString("0.00"), _font));
                tDesc.AddCell(new Phrase("m³", _font));

                tDesc.AddCell(new Phrase("Avg Recycled / Transaction", _fontBold));
                tDesc.AddCell(new Phrase(AveRecycledPTrans.ToString("0.00"), _font));
                tDesc.AddCell(new Phrase("m³", _font));

                // The landfilled row label takes the alternative landfill name when one is set.
                if (string.IsNullOrEmpty(AlternativeLandfilledName))
                {
                    tDesc.AddCell(new Phrase("Total Avg Landfilled", _fontBold));
                }
                else
                {
                    tDesc.AddCell(new Phrase("Total Avg " + AlternativeLandfilledName, _fontBold));
                }

                // Landfilled m³ is the total less the recycled and RDF volumes; 20 total, 12
                // recycled and 3 RDF give "5.00".
                tDesc.AddCell(new Phrase((TCM3.Value - (NTCM3rec2.Value + NTCM3rdf.Value)).ToString("0.00"), _font));
                tDesc.AddCell(new Phrase("m³", _font));

                if (ShowEnergyRecovery)
                {
                    tDesc.AddCell(new Phrase("Total Avg Energy Recovered", _fontBold));
                    tDesc.AddCell(new Phrase(NTCM3rdf.Value.ToString("0.00"), _font));
                    tDesc.AddCell(new Phrase("m³", _font));
                }

                tDesc.AddCell(new Phrase("Recycling Rate", _fontBold));
                // Recycling rate is recycled m³ over total m³ times 100, for example 12 of 20
                // gives "60.00"; a zero total prints "0.00".
                if (TCM3.Value != 0)
                {
                    tDesc.AddCell(new Phrase(((NTCM3rec2.Value / TCM3.Value) * 100).ToString("0.00"), _font));
                }
                else
                    tDesc.AddCell(new Phrase("0.00", _font));
                tDesc.AddCell(new Phrase("% (m³)", _font));

                if (ShowEnergyRecovery)
                {
                    tDesc.AddCell(new Phrase("Refuse Derived Fuel", _fontBold));
                    // RDF share is the RDF m³ over total m³ times 100, and 0 when the total is not
                    // positive; 3 of 20 gives "15.00".
                    tDesc.AddCell(new Phrase(string.Format("{0:0.00}",(TCM3 > 0 ? DataStore.RecyclingSummary.Sum(x => x.RDFAmountM3) / TCM3 : 0)*hundredPercent), _font));                    
                    tDesc.AddCell(new Phrase("% m³", _font));
                }
            }
            // The description table goes into the right column beside the pie.
            t.AddCell(tDesc);
            container.AddElement(t);
        }

        /// <summary>
        /// Builds the recycling overview: a percentage pie and a legend table listing each overview
        /// row with its diverted figure, followed by totals.
        /// </summary>
        private void GenerateOverview(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            int hundredPercent = 100;
            PdfPCell cell = null;

            PdfPTable t = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
            cell = new PdfPCell(new Phrase("Waste Recycling Overview\r\r", BlueContentSubHead));
            cell.Border = 0;
            cell.Colspan = 2;
            t.AddCell(cell);

            decimal? totQty = null;
            decimal? totRcy = null;

            Chart ch = new Chart();
            ch.Data = new List<Chart.ItemData>();

            // Without energy recovery, recycled and energy recovered amounts are combined into one
            // diverted share.
            if (ShowEnergyRecovery == false)
            {
                totQty = DataStore.RecycleOverview.Sum(x => x.TotalQuantity ?? 0);
                totRcy = 0;

                // With a zero total quantity the diverted share stays 0, so nothing is divided by
                // zero.
                if (totQty != 0)
                {
                    var totRcyAmount =
                        DataStore.RecycleOverview.Sum(x => (x.TotalRecycleAmount ?? 0) + x.TotalEnergyRecoveryAmount);
                    if (totRcyAmount != 0)
                    {
                        // Share in percent; a total of 200 with 120 recycled and 30 recovered
                        // gives 75.
                        totRcy = (totRcyAmount / totQty) * hundredPercent;
                    }
                }


                Chart.ItemData item1 = new Chart.ItemData();
                item1.Value = totRcy ?? 0;
                item1.Name = "Diverted - " + Convert.ToDecimal(item1.Value).ToString("0.00");
                item1.BackgroundColour = recycledColour;

                ch.Data.Add(item1);
                if (ShowLandfilled)
                {
                    Chart.ItemData item = new Chart.ItemData();
                    // The landfilled slice is the remainder to 100, so with 75 diverted it is 25.
                    item.Value = (hundredPercent) - (totRcy ?? 0);


                    string LandfilledName = string.IsNullOrEmpty(AlternativeLandfilledName) ? "Landfilled" : AlternativeLandfilledName;

                    item.Name = LandfilledName + " - " + Convert.ToDecimal(item.Value).ToString("0.00");
                    item.BackgroundColour = landfilledColour;
                    ch.Data.Add(item);

                }
            }
            else
            {
                // With energy recovery, recycled, energy recovered and landfilled shares are
                // worked out separately against the same total quantity.
                var totalAmount = DataStore.RecycleOverview.Sum(x => x.TotalQuantity ?? 0);

                decimal totPower = 0;
                totRcy = 0;
                decimal totLand = 0;
                Chart.ItemData item2;

                // All three shares stay 0 when the total quantity is zero.
                if (totalAmount != 0)
                {
                    var totPowerAmount = DataStore.RecycleOverview.Sum(x => x.TotalEnergyRecoveryAmount);
                    // Each share is its summed amount over the total times 100; 40 recovered out
                    // of 200 gives 20.
                    totPower = (totPowerAmount != 0) ? (totPowerAmount / totalAmount) * hundredPercent : 0;

                    var totRcyAmount = DataStore.RecycleOverview.Sum(x => x.TotalRecycleAmount ?? 0);
                    totRcy = (totRcyAmount != 0) ? (totRcyAmount / totalAmount) * hundredPercent : 0;

                    var totLandAmount = DataStore.RecycleOverview.Sum(x => x.LandfilledAmount ?? 0);
                    // The landfilled share comes from its own summed amount, so the three slices
                    // need not add up to 100.
                    totLand = (totLandAmount != 0) ? (totLandAmount / totalAmount) * hundredPercent : 0;
                }

                item2 = new Chart.ItemData();
                item2.Value = totRcy;
                item2.Name = "Recycled - " + Convert.ToDecimal(item2.Value).ToString("0.00");
                item2.BackgroundColour = recycledColour;
                ch.Data.Add(item2);

                item2 = new Chart.ItemData();
                item2.Value = totPower;
                item2.Name = "Energy Recovered - " + Convert.ToDecimal(item2.Value).ToString("0.00");
                item2.BackgroundColour = energyRecoveryColour;
                ch.Data.Add(item2);

                if (ShowLandfilled)
                {
                    item2 = new Chart.ItemData();
                    item2.Value = totLand;
                    item2.BackgroundColour = landfilledColour;
                    if (string.IsNullOrEmpty(AlternativeLandfilledName))
                    {
                        item2.Name = "Landfilled - " + Convert.ToDecimal(item2.Value).ToString("0.00");
                    }
                    else
                    {
                        item2.Name = AlternativeLandfilledName + " - " +
                                     Convert.ToDecimal(item2.Value).ToString("0.00");
                    }

                    ch.Data.Add(item2);
                }
            }
            // The pie is scaled to 140 by 140 points and fills the left half of the section.
            Image img = ChartHelper.GenerateITextPie(ch, "");
            img.ScaleAbsolute(140f, 140f);


            cell = new PdfPCell(img);
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            t.AddCell(cell);

            PdfPTable tDesc = null;
            // Five columns with energy recovery (description, spacer, recycled, RDF, total) and
            // three without (description, spacer, diverted).
            if (ShowEnergyRecovery)
            {
                tDesc = CreateTable(new float[] { 45, 10, 15, 15, 15 }, 4f, 0.4f, "lightgrey");
            }
            else
            {
                tDesc = CreateTable(new float[] { 45, 10, 45 }, 4f, 0.4f, "lightgrey");
            }
            tDesc.WidthPercentage = 98f;
            tDesc.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tDesc.DefaultCell.Border = 0;

            cell = new PdfPCell(new Phrase("Description", _fontBold));
            cell.HorizontalAlignment = Element.ALIGN_LEFT;
            cell.Border = 0;
            tDesc.AddCell(cell);

            // The narrow second column is a spacer and always holds a blank cell.
            tDesc.AddCell(new Phrase(" ", _fontBold));
            if (ShowEnergyRecovery)
            {
                cell = new PdfPCell(new Phrase("Recycled", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                tDesc.AddCell(cell);

                cell = new PdfPCell(new Phrase("RDF", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                tDesc.AddCell(cell);

                cell = new PdfPCell(new Phrase("Total", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                tDesc.AddCell(cell);
            }
            else
            {
                cell = new PdfPCell(new Phrase("Diverted", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                tDesc.AddCell(cell);
            }

            // One row per overview line; the description cell takes the line's map colour when one
            // is given, and its figures are printed to two decimals.
            foreach (var recycle in DataStore.RecycleOverview)
            {
                cell = new PdfPCell(new Phrase(recycle.Description, _font));
                cell.Border = 0;
                if (!string.IsNullOrEmpty(recycle.MapColour))
                    cell.BackgroundColor = WebColors.GetRgbColor(recycle.MapColour);
                tDesc.AddCell(cell);

                tDesc.AddCell(new Phrase(" ", _fontBold));

                if (ShowEnergyRecovery)
                {
                    cell = new PdfPCell(new Phrase(string.Format("{0:0.00}", recycle.RecyclePercentage), _font));
                    cell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cell.Border = 0;
                    tDesc.AddCell(cell);
                    cell = new PdfPCell(new Phrase(string.Format("{0:0.00}", recycle.EnergyRecoveryPercentage), _font));
                    cell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cell.Border = 0;
                    tDesc.AddCell(cell);
                }

                // The last column always shows the Diverted value, headed Total or Diverted
                // depending on the layout.
                cell = new PdfPCell(new Phrase(string.Format("{0:0.00}", recycle.Diverted), _font));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                tDesc.AddCell(cell);
            }
            // In the plain layout, totals rows for the recycled share and, when shown, the
            // landfilled share follow the overview lines.
            if (!ShowEnergyRecovery)
            {
                cell = new PdfPCell(new Phrase("Recycled", _font));
                cell.BackgroundColor = WebColors.GetRgbColor(recycledColour);
                cell.Border = 0;
                tDesc.AddCell(cell);
                tDesc.AddCell(new Phrase(" ", _fontBold));

                // The diverted share was set to a number in both branches above, so this prints it
                // as a percentage such as "75.00%".
                cell = new PdfPCell(new Phrase(totRcy == null ? "" : totRcy.Value.ToString("0.00") + "%", _font));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                tDesc.AddCell(cell);

                if (ShowLandfilled)
                {
                    string LandfilledName = string.IsNullOrEmpty(AlternativeLandfilledName) ? "Landfilled" : AlternativeLandfilledName;
                    cell = new PdfPCell(new Phrase(LandfilledName, _font));
                    cell.BackgroundColor = WebColors.GetRgbColor(landfilledColour);
                    cell.Border = 0;
                    tDesc.AddCell(cell);
                    tDesc.AddCell(new Phrase(" ", _fontBold));

                    // The landfilled row shows the remainder to 100, matching the pie's landfilled
                    // slice.
                    cell = new PdfPCell(new Phrase((totRcy == null ? "" : (100 - totRcy.Value).ToString("0.00") + "%"), _font));
                    cell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cell.Border = 0;
                    tDesc.AddCell(cell);
                }
                // Three blank cells make one empty row in the three-column table.
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));
            }
            else
            {
                // Five blank cells make one empty row in the five-column table.
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));
            }

            // The legend goes into the right column next to the pie.
            t.AddCell(tDesc);

            container.AddElement(t);
        }

        /// <summary>
        /// Builds the diverted-from-landfill section: a pie of diverted tonnage per waste code and
        /// a table of each row's amounts with totals.
        /// </summary>
        private void GenerateDivertedFromLandfill(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            PdfPCell cell = null;

            Chart.ItemData item = null;
            List<Chart.ItemData> items = new List<Chart.ItemData>();
            Chart ch = new Chart();

            // Rows are grouped by code, description and colour so each code gives one slice, sized
            // by its summed diverted amount with nulls taken as 0.
            var Recycling = DataStore.DivertedFromLandfill.GroupBy(c => new { c.Code, c.Description, c.MapColour }).Select(grp => new { grp.Key.Description, grp.Key.MapColour, Weight = grp.Sum(x => x.DivertedAmount) });
            foreach (var recycle in Recycling)
            {
                item = new Chart.ItemData();
                item.Value = recycle.Weight ?? 0;
                item.Name = recycle.Description + " - " + string.Format("{0:0.00}", item.Value);
                items.Add(item);

            }

            ch.Data = items;

            Image img = ChartHelper.GenerateITextPie(ch, "");
            // Scaled to 180 by 180 points, larger than the overview pie.
            img.ScaleAbsolute(180f, 180f);

            PdfPTable tDesc = null;
            // Same column layouts as the overview legend: five columns with energy recovery, three
            // without.
            if (ShowEnergyRecovery)
            {
                tDesc = CreateTable(new float[] { 45, 10, 15, 15, 15 }, 4f, 0f, "none");
            }
            else
            {
                tDesc = CreateTable(new float[] { 45, 10, 45 }, 4f, 0f, "none");
            }
            tDesc.WidthPercentage = 98f;
            tDesc.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tDesc.DefaultCell.Border = 0;

            cell = new PdfPCell(new Phrase("Description", _fontBold));
            cell.HorizontalAlignment = Element.ALIGN_LEFT;
            cell.Border = 0;
            tDesc.AddCell(cell);

            tDesc.AddCell(new Phrase(" ", _fontBold));
            if (ShowEnergyRecovery)
            {
                cell = new PdfPCell(new Phrase("Recycled (tonne)", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                tDesc.AddCell(cell);
                cell = new PdfPCell(new Phrase("RDF (tonne)", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                tDesc.AddCell(cell);
                cell = new PdfPCell(new Phrase("Total (tonne)", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                tDesc.AddCell(cell);
            }
            else
            {
                cell = new PdfPCell(new Phrase("Diverted (tonne)", _fontBold));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                tDesc.AddCell(cell);
            }
            // One table row per entry, not per grouped code, so a code listed several times
            // appears several times here; null amounts print as empty cells.
            foreach (var substate in DataStore.DivertedFromLandfill)
            {
                cell = new PdfPCell(new Phrase(substate.Description, _font));
                cell.Border = 0;
                if (!string.IsNullOrEmpty(substate.MapColour))
                    cell.BackgroundColor = WebColors.GetRgbColor(substate.MapColour);
                tDesc.AddCell(cell);
                tDesc.AddCell(new Phrase(" ", _font));
                if (ShowEnergyRecovery)
                {
                    cell = new PdfPCell(new Phrase(substate.RecycledAmount.HasValue ? substate.RecycledAmount.Value.ToString("0.00") : "", _font));
                    cell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cell.Border = 0;
                    tDesc.AddCell(cell);

                    cell = new PdfPCell(new Phrase(substate.RDFAmount.HasValue ? substate.RDFAmount.Value.ToString("0.00") : "", _font));
                    cell.HorizontalAlignment = Element.ALIGN_LEFT;
                    cell.Border = 0;
                    tDesc.AddCell(cell);
                }
                cell = new PdfPCell(new Phrase(substate.DivertedAmount.HasValue ? substate.DivertedAmount.Value.ToString("0.00") : "", _font));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                tDesc.AddCell(cell);
            }

            // With energy recovery, three rows follow: a recycled total, an RDF total and a blank
            // row.
            if (ShowEnergyRecovery)
            {
                cell = new PdfPCell(new Phrase("Recycled", _font));
                cell.BackgroundColor = WebColors.GetRgbColor(recycledColour);
                cell.Border = 0;
                tDesc.AddCell(cell);
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));

                // The label, three blank cells and this value make five cells, so the recycled
                // total lands in the last column.
                cell = new PdfPCell(new Phrase(DataStore.DivertedFromLandfill.Sum(x => x.RecycledAmount ?? 0).ToString("0.00"), _font));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                tDesc.AddCell(cell);

                cell = new PdfPCell(new Phrase("Refuse Derived Fuel", _font));
                cell.BackgroundColor = WebColors.GetRgbColor(energyRecoveryColour);
                cell.Border = 0;
                tDesc.AddCell(cell);
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));

                // The RDF total likewise fills the fifth cell of its row.
                cell = new PdfPCell(new Phrase(DataStore.DivertedFromLandfill.Sum(x => x.RDFAmount ?? 0).ToString("0.00"), _font));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                tDesc.AddCell(cell);
                // Five blank cells close the footer with an empty row.
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));
            }
            else
            {
                // In the plain layout the footer is the label, a blank cell and the total diverted
                // tonnage, then a blank row.
                cell = new PdfPCell(new Phrase("Recycled", _font));
                cell.BackgroundColor = WebColors.GetRgbColor(recycledColour);
                cell.Border = 0;
                tDesc.AddCell(cell);
                tDesc.AddCell(new Phrase(" ", _font));
                cell = new PdfPCell(new Phrase(DataStore.DivertedFromLandfill.Sum(x => x.DivertedAmount ?? 0).ToString("0.00"), _font));
                cell.HorizontalAlignment = Element.ALIGN_LEFT;
                cell.Border = 0;
                tDesc.AddCell(cell);
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));
                tDesc.AddCell(new Phrase(" ", _font));
            }
            // Pie in the wider left column, legend in the right.
            PdfPTable t = CreateTable(new float[] { 60, 40 }, 4f, 0f, "none");
            t.WidthPercentage = 98f;
            t.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell = new PdfPCell(new Phrase("Waste Diverted From Landfill\r\r", BlueContentSubHead));
            cell.Border = 0;
            cell.Colspan = 2;
            t.AddCell(cell);

            // If no image is returned, an empty cell takes the left column so the legend stays on
            // the right.
            if (img != null)
            {
                cell = new PdfPCell(img);
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                cell.Border = 0;
                t.AddCell(cell);
            }
            else
                t.AddCell(new Phrase("",_font));
            t.AddCell(tDesc);


            container.AddElement(t);
        }

        /// <summary>
        /// Builds the waste types removed section: a table with one row per waste type followed by
        /// one or more column charts of weight per type.
        /// </summary>
        private void GenerateWasteTypeRemoved(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container,
            int maxPdfgraphItems,bool HideM3)
        {
            PdfPCell cell = null;
            PdfPTable t = null;
            // Column counts: 8 with energy recovery and m³ shown, 7 without energy recovery, and 4
            // when m³ is hidden (type, EWC, weight, percentage).
            if (ShowEnergyRecovery)
            {
                if (HideM3 == false)
                {
                    t = CreateTable(new float[] { 28f, 12f, 12f, 12f, 12f, 12f, 12f, 12f }, 4f, 0f, "none");
                }
                else
                {
                    t = CreateTable(new float[] { 28f, 12f, 12f, 12f}, 4f, 0f, "none");
                }
            }
            else
            {
                if (HideM3 == false)
                {
                    t = CreateTable(new float[] { 28f, 12f, 12f, 12f, 12f, 12f, 12f }, 4f, 0f, "none");
                }
                else
                {
                    t = CreateTable(new float[] { 28f, 12f, 12f, 12f }, 4f, 0f, "none");
                }
            }

            cell = new PdfPCell(new Phrase("Waste Types Removed\r\r", BlueContentSubHead));
            cell.Border = 0;
            // The title and chart cells span 8 or 7 columns depending on energy recovery.
            if (ShowEnergyRecovery)
                cell.Colspan = 8;
            else
                cell.Colspan = 7;
            t.AddCell(cell);

            Chart.ItemData item = null;
            List<Chart.ItemData> items = new List<Chart.ItemData>();
            // Header cells are added in the same conditional order as the data cells below, so the
            // headings stay over the right values.
            t.AddCell(new Phrase("Waste Type", _fontBold));
            t.AddCell(new Phrase("EWC Code", _fontBold));
            if (HideM3 == false)
                t.AddCell(new Phrase("m³", _fontBold));
            t.AddCell(new Phrase("Weight (tonne)", _fontBold));
            if (HideM3 == false)
                t.AddCell(new Phrase("m³ Recycled", _fontBold));
            if (ShowEnergyRecovery)
            {
                if (HideM3 == false)
                {
                    t.AddCell(new Phrase("m³ RDF", _fontBold));
                }
            }
            
            if (string.IsNullOrEmpty(AlternativeLandfilledName))
            {
                if (HideM3 == false)
                    t.AddCell(new Phrase("m³ Landfilled ", _fontBold));
            }
            else
            {
                if (HideM3 == false)
                    t.AddCell(new Phrase("m³ " + AlternativeLandfilledName, _fontBold));
            }

            t.AddCell(new Phrase("Waste Percentage ", _fontBold));
            // Each waste type adds one row; its description cell takes the map colour when one is
            // given.
            foreach (var wasteType in DataStore.WasteTypesRemoved)
            {
                cell = new PdfPCell(new Phrase(wasteType.Description, _font));
                cell.Border = 0;
                if (!string.IsNullOrEmpty(wasteType.MapColour))
                    cell.BackgroundColor = WebColors.GetRgbColor(wasteType.MapColour);
                t.AddCell(cell);
                t.AddCell(new Phrase(wasteType.EWCcode, _font));
                if (HideM3 == false)
                    t.AddCell(new Phrase(!wasteType.CM3.HasValue ? "0.00" : wasteType.CM3.Value.ToString("0.00"), _font));
                // Weight is printed with three decimals, or "0.00" when missing.
                t.AddCell(new Phrase(!wasteType.Weight.HasValue ? "0.00" : wasteType.Weight.Value.ToString("0.000"), _font));
                if (HideM3 == false)
                    t.AddCell(new Phrase(!wasteType.CM3Recycled.HasValue ? "0.00" : wasteType.CM3Recycled.Value.ToString("0.00"), _font));
                if (ShowEnergyRecovery)
                {
                    if (HideM3 == false)
                    {
                        t.AddCell(new Phrase(string.Format("{0:0.00}", wasteType.CM3RDF), _font));
                    }
                }
                // Landfilled m³ is total less recycled and RDF; 10, 6 and 1 give "3.00", and if
                // any of the three is null it prints "0.00".
                if (HideM3 == false)
                    t.AddCell(new Phrase(
                    (wasteType.CM3 == null || wasteType.CM3Recycled == null || wasteType.CM3RDF == null)
                        ? "0.00"
                        : (wasteType.CM3.Value - (wasteType.CM3Recycled.Value + wasteType.CM3RDF.Value)).ToString(
                            "0.00"), _font));

                t.AddCell(new Phrase(!wasteType.WastePercentage.HasValue ? "0.00" : wasteType.WastePercentage.Value.ToString("0.00"), _font));

                // Each type also becomes a chart item valued by its weight.
                item = new Chart.ItemData();
                item.Name = wasteType.Description;
                item.Value = wasteType.Weight;
                items.Add(item);
            }
            // Blank cells forming one empty row after the data: 3 plus 4 plus 1 gives 8 cells, 3
            // plus 4 gives 7, and 4 when m³ is hidden, matching each column count.
            if (HideM3 == false)
                t.AddCell(new Phrase(" ", _font));
            if (HideM3 == false)
                t.AddCell(new Phrase(" ", _font));
            if (HideM3 == false)
                t.AddCell(new Phrase(" ", _font));

            t.AddCell(new Phrase(" ", _font));
            t.AddCell(new Phrase(" ", _font));
            t.AddCell(new Phrase(" ", _font));
            t.AddCell(new Phrase(" ", _font));
            if (ShowEnergyRecovery)
            {
                if (HideM3 == false)
                {
                    t.AddCell(new Phrase(" ", _font));
                }
            }

            // The helper returns a list of charts built from the items and the maxPdfgraphItems
            // limit; each chart is added as its own full-width cell.
            List<Chart> charts = WasteDataSplittingHelper.GetSplitChartData(items, maxPdfgraphItems);

            foreach (var ch in charts)
            {
                // Each chart is a column chart of weight per type, scaled to 480 by 180 points.
                Image img = ChartHelper.GenerateColumnChart(ch, "", "Waste Type", "Weight (tonne)", "", true, 1);
                img.ScaleAbsolute(480f, 180f);

                cell = new PdfPCell(img);
                cell.Border = 0;
                cell.HorizontalAlignment = Element.ALIGN_CENTER;

                if (ShowEnergyRecovery)
                    cell.Colspan = 8;
                else
                    cell.Colspan = 7;

                t.AddCell(cell);
            }

            container.AddElement(t);
        }

        /// <summary>
        /// Builds the containers used section: a grid of product codes against units of sale with a
        /// total per product, then a column chart of those totals.
        /// </summary>
        private void GenerateContainerUsed(WasteAnalysisHelper.WasteDataWrapper DataStore, PdfPCell container)
        {
            PdfPCell cell = null;
            Chart.ItemData item = null;
            List<Chart.ItemData> items = new List<Chart.ItemData>();

            // Each distinct unit-of-sale code becomes a column, in the order first seen.
            var UnitOfSaleList = DataStore.ContainersUsed.Select(a => a.UnitOfSaleCode).Distinct().ToList();

            // Columns width
            float[] headings = new float[UnitOfSaleList.Count() + 2];
            // The first column gets 25 and the rest share 75 equally; with 3 unit codes there are
            // 5 columns and each other column is 18.75.
            headings[0] = 25;
            float colWidth = (100 - headings[0]) / (headings.Length - 1);
            for (int i = 1; i < headings.Length; i++)
            {
                headings[i] = colWidth;
            }

            var t = CreateTable(headings, 4f, 0f, "none");


            cell = new PdfPCell(new Phrase("Containers Used\r\r", BlueContentSubHead));
            cell.Border = 0;
            cell.Colspan = headings.Length;
            t.AddCell(cell);

            t.AddCell(new Phrase("Description", _fontBold));
            foreach (string code in UnitOfSaleList)
            {
                t.AddCell(new Phrase(code, _fontBold));
            }
            t.AddCell(new Phrase("Total", _fontBold));

            var containerUsed = DataStore.ContainersUsed.ToList();
            // One row per distinct product code in code order; each row adds the description, one
            // cell per unit code and a total, so it matches the width array.
            foreach (var Container in DataStore.ContainersUsed.OrderBy(c => c.ProductCode).Select(c => c.ProductCode).Distinct())
            {
                t.AddCell(new Phrase(Container, _font));

                decimal? Quantity = 0;
                decimal? TotalQuantity = 0;

                foreach (var UnitOfSale in UnitOfSaleList)
                {
                    // Sums every entry for this product and unit code; two entries of 2 and 3 show
                    // "5", and no entries show "0".
                    Quantity = containerUsed.Where(c => (c.ProductCode == Container && c.UnitOfSaleCode == UnitOfSale)).Select(c => c.Quantity).Sum();
                    if (!Quantity.HasValue) Quantity = 0;
                    // The row total adds up the unit code cells, so it equals their sum.
                    TotalQuantity = ((TotalQuantity ?? 0) + Quantity.Value);
                    // The format drops decimals with rounding, so 1.6 prints as "2".
                    t.AddCell(new Phrase(string.Format("{0:0}", Quantity), _font));
                }

                t.AddCell(new Phrase(string.Format("{0:0}", TotalQuantity), _font));

                // Each product gives a chart bar valued by its row total.
                item = new Chart.ItemData();
                item.Name = Container;
                item.Value = TotalQuantity;
                items.Add(item);
            }
            // A full-width blank row separates the grid from the chart.
            cell = new PdfPCell(new Phrase(" ", _font));
            cell.Colspan = headings.Count();
            cell.Border = 0;
            t.AddCell(cell);

            var ch = new Chart();
            ch.Data = items;

            // The chart is scaled to 480 by 180 points and spans every column beneath the grid.
            Image img = ChartHelper.GenerateColumnChart(ch, "", "Containers", "Total", "", true, 1);
            img.ScaleAbsolute(480f, 180f);

            cell = new PdfPCell(img);
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.Colspan = headings.Count();
            cell.Border = 0;

            t.AddCell(cell);

            container.AddElement(t);
        }


    }
}
