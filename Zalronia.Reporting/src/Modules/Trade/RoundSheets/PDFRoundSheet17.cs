/*
 * Renders a list of round sheets into one A4 PDF held in a memory stream, using iTextSharp.
 * GeneratePDF opens the document. For each sheet it starts a new page (except for the first
 * sheet), draws the sheet's label box and column headings with AddHeader, prints the description
 * and parameters, and fills a data table through GenerateReportData. A nested page-event class
 * draws the title through the static AddTitle at each page start and calls RenderFooter at each
 * page end, so both read static state rather than this instance's fields. GeneratePDF updates the
 * title in that state for each sheet before that sheet's page begins.
 */
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using FenbeNia;
using FenbeNia.Modules.Trade;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;

namespace Zalronia.Reporting.Modules.Trade.RoundSheets
{
    public class PDFRoundSheet17 : PDFBase
    {
        #region "Variables Declaration"

        /// <summary>
        /// Replaced on every GeneratePDF call. Each pair is printed inline as "key : value" under
        /// every sheet's headings, and a null dictionary would throw at the Count check.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        #endregion

        #region "Font Declaration"

        /// <summary>
        /// Shared fonts are 8pt bold for headings, 7pt for body text, 6pt for the
        /// contract-reference column, and red variants for unit descriptions, status and notes. The
        /// order cell builds its own font per row because its colour depends on frequency.
        /// </summary>
        iTextSharp.text.Font headerFont = FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
        iTextSharp.text.Font contentFont = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        iTextSharp.text.Font contentFontSmaller = FontFactory.GetFont("Helvetica", 6, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        iTextSharp.text.Font contentFontRED = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.RED);
        iTextSharp.text.Font redFont = FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, BaseColor.RED);
        iTextSharp.text.BaseColor textColor = BaseColor.BLACK;
        #endregion


        #region Events
        /// <summary>
        /// These hooks fire whenever iTextSharp opens or closes a page, including when the data
        /// table spills onto a new page, so every page gets the title and footer. Having no
        /// reference to the outer instance, the class can only call static members.
        /// </summary>
        public class itsEvents : iTextSharp.text.pdf.PdfPageEventHelper
        {
            public override void OnStartPage(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.Document document)
            {
                AddTitle(document, writer);
            }

            public override void OnEndPage(iTextSharp.text.pdf.PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Static, so it is shared by every instance. GeneratePDF resets it to zero and then
        /// increments it once after each sheet's table is added.
        /// </summary>
        public static int CurrentRecord;
        /// <summary>
        /// The writer for this instance's document.
        /// </summary>
        PdfWriter pdfWrite;
        /// <summary>
        /// iTextSharp's Document takes margins as left, right, top, bottom, so the
        /// left/top/right/bottom parameters are passed in reordered. When closeWriterOpen is true,
        /// PdfWriter closes the memory stream together with the document; when false, the stream
        /// stays open and GeneratePDF rewinds it.
        /// </summary>
        public PDFRoundSheet17(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            // Attached before the document is opened, so the first page already triggers AddTitle.
            pdfWrite.PageEvent = new itsEvents();

            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }
        #endregion

        #region Implementation of Abstract Method & Function

        public MemoryStream GeneratePDF(List<RoundSheet> roundSheets, Dictionary<string, string> reportParamaters, CompanyInformation company)
        {
            // Set before Open because opening starts the first page, whose start-page event reads
            // the title. An empty list throws here, before anything is written.
            ReportTitle = roundSheets.First().Title;
            ReportParamaters = reportParamaters;
            PDFDocument.Open();
            bool FirstPage = true;
            CurrentRecord = 0;
            foreach (RoundSheet item in roundSheets)
            {
                ReportTitle = item.Title;
                // NewPage ends the previous sheet's page and starts a fresh one. ReportTitle has
                // already been switched, so the new page shows this sheet's title.
                if (!FirstPage)
                {
                    PDFDocument.NewPage();
                }
                FirstPage = false;

                AddHeader(item);
                if (!String.IsNullOrEmpty(ReportDescription))
                {
                    PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL)));
                }
                // Parameters are added as chunks with trailing spaces, so they run along one line
                // and wrap as needed.
                if (ReportParamaters.Count > 0)
                {
                    foreach (var parameter in ReportParamaters)
                        PDFDocument.Add(new Chunk(parameter.Key + " : " + parameter.Value + "     ", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL)));
                }
                // The blank paragraph separates the description or parameter line from the data
                // table. With neither present, the table follows the headings directly.
                if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                    PDFDocument.Add(new Paragraph(" "));
                GenerateReportData(item.Items, company);
                CurrentRecord++;

            }
            PDFDocument.Close();
            // When CloseStream is true, the stream was closed with the document. A closed
            // MemoryStream can still be read with ToArray, but setting its Position throws.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Runs once per sheet, so pages that the data table overflows onto get neither the label
        /// box nor the column headings, while the title appears on every page.
        /// </summary>
        public void AddHeader(RoundSheet sheet)
        {
            // Widths of 80 and 95 make a 175pt box. Written from x=405, it ends at x=580 on the
            // 595pt-wide A4 page. WriteSelectedRows on DirectContent places it 5pt below the top
            // edge without taking space in the flow.
            PdfPTable headerTable2 = new PdfPTable(2);
            headerTable2.SetTotalWidth(new float[] { 80f, 95 });
            headerTable2.AddCell(new Phrase("Tip Site", contentFont));
            headerTable2.AddCell("");
            headerTable2.AddCell(new Phrase("Weight", contentFont));
            headerTable2.AddCell("");
            headerTable2.AddCell(new Phrase("Weighbridge Ticket No", contentFont));
            headerTable2.AddCell("");
            headerTable2.WriteSelectedRows(0, 3, 405, PDFDocument.PageSize.Top - 5, pdfWrite.DirectContent);

            // SetWidths below replaces these widths, and its values must match those in
            // GenerateReportData for headings and data to line up. They sum to 153, so Driver
            // Notes gets 30/153 of the 98% width, about 19.2% of the content width.
            PdfPTable table = CreateTable(new float[] { 6f, 8f, 10f, 20f, 25f, 12f, 8f, 10f, 10f, 1f, 30f }, 4, (float)0.4, "black");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { 6f, 8f, 12f, 20f, 25f, 12f, 8f, 10f, 10f, 12f, 30f });
            // DefaultCell alignment applies to every later Phrase cell until it is changed.
            // Headings are therefore centred for the first three columns, left-aligned for Account
            // and Address, and centred again for the rest.
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.DefaultCell.Colspan = 1;
            table.AddCell(new Phrase("No.", headerFont));
            table.AddCell(new Phrase("Risks", headerFont));
            table.AddCell(new Phrase("Manual Contract Ref", headerFont));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase("Account", headerFont));
            table.AddCell(new Phrase("Address", headerFont));
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(new Phrase("Product", headerFont));
            table.AddCell(new Phrase("Bin Qty", headerFont));
            table.AddCell(new Phrase("Unit", headerFont));
            table.AddCell(new Phrase("Waste Type", headerFont));
            table.AddCell(new Phrase("No. Serviced", headerFont));
            table.AddCell(new Phrase("Driver Notes", headerFont));
            PDFDocument.Add(table);
        }

        /// <summary>
        /// Any exception, such as one failing item or icon fetch, is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<RoundSheetItem> data, CompanyInformation company)
        {
            try
            {
                // One table holds every item of the sheet and is added once at the end. iTextSharp
                // splits it across pages and fires the page events at each break.
                PdfPTable table = CreateTable(new float[] { 6f, 8f, 10f, 20f, 25f, 12f, 8f, 10f, 10f, 12f, 30f }, 4, (float)0.4, "black");
                table.WidthPercentage = 98;
                table.SetWidths(new float[] { 6f, 8f, 12f, 20f, 25f, 12f, 8f, 10f, 10f, 12f, 30f });

                foreach (RoundSheetItem item in data)
                {
                    // Reset for each item because the notes rows below leave the default span at
                    // 2.
                    table.DefaultCell.Colspan = 1;
                    var BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                    var FontColor = WebColors.GetRgbColor("#000000");
                    // Frequency is lower-cased before matching, so "Weekly" and "WEEKLY" both give
                    // a purple background with white text. A null, empty or unmatched value keeps
                    // white with black, and only the order-number cell takes these colours.
                    if (!String.IsNullOrEmpty(item.Frequency))
                    {
                        switch (item.Frequency.ToLower())
                        {
                            case "daily": BackgroundColor = WebColors.GetRgbColor("#0AADFF"); FontColor = WebColors.GetRgbColor("#FFFFFF"); break;
                            case "weekly": BackgroundColor = WebColors.GetRgbColor("#800080"); FontColor = WebColors.GetRgbColor("#ffffff"); break;
                            case "fortnightly": BackgroundColor = WebColors.GetRgbColor("#008000"); FontColor = WebColors.GetRgbColor("#FFFFFF"); break;
                            case "4": BackgroundColor = WebColors.GetRgbColor("#D3D3D3"); FontColor = WebColors.GetRgbColor("#000000"); break;
                            case "on request": BackgroundColor = WebColors.GetRgbColor("#FF0037"); FontColor = WebColors.GetRgbColor("#FFFFFF"); break;
                        }
                    }

                    table.DefaultCell.BackgroundColor = BackgroundColor;
                    // An Order without a value prints as an empty cell. The background is set back
                    // to white right after, so later cells are not tinted.
                    table.AddCell(new Phrase((item.Order.HasValue ? item.Order.ToString() : ""), FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, FontColor)));
                    table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // With at least one risk id, the cell is an explicit PdfPCell holding the red
                    // suspension-notes phrase plus one icon per id. Each icon is fetched from the
                    // company's base URL with the id as a query value.
                    if (item.RiskIds.Count > 0)
                    {
                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF");
                        PdfPCell phraseCell = new PdfPCell(new Phrase(item.SuspensionNotes, redFont));
                        foreach (int riskID in item.RiskIds)
                        {
                            Image icon = TransalateImageUrlToImage(company.BaseUrl + "/Icons/Icon.ashx?id=" + riskID.ToString());
                            phraseCell.AddElement(icon);
                        }
                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                        table.AddCell(phraseCell);
                    }
                    else
                    {
                        table.AddCell("");
                    }

                    // The contract reference and the upper-cased account code share a cell,
                    // separated by a blank line. A missing code leaves only the reference.
                    table.AddCell(new Phrase(item.ManualContractRef + "\r\n\r\n" + (String.IsNullOrEmpty(item.AccountCode) ? "" : item.AccountCode.ToUpper()), contentFontSmaller));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // An empty account name empties the whole cell, so the town is dropped as
                    // well.
                    table.AddCell(new Phrase((String.IsNullOrEmpty(item.AccountName) ? "" : item.AccountName.ToUpper() + "\r\n\r\n" + item.AddressTown), contentFont));
                    table.AddCell(new Phrase(String.IsNullOrEmpty(item.AddressFull) ? "" : item.AddressFull.ToUpper(), contentFont));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(new Phrase(item.Product, contentFont));
                    // The quantity is blank when the unit contains "SACK" (a case-sensitive
                    // match). For example, "SACK 10" shows nothing, while "BIN" shows the
                    // quantity.
                    table.AddCell(new Phrase((!item.UnitOfSale.Contains("SACK") ? item.BinQty.ToString() : ""), contentFont));
                    // Only an exact "DOCKET LIFT" unit shows its description, in red. Any other
                    // unit leaves the Unit column empty.
                    if (item.UnitOfSale == "DOCKET LIFT")
                    {
                        table.AddCell(new Phrase(item.UnitOfSaleDesc, contentFontRED));
                    }
                    else
                    {
                        table.AddCell("");
                    }
                    table.AddCell(new Phrase(item.WasteType, contentFont));
                    table.AddCell(" ");

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // Status goes into the Driver Notes column in red bold, followed by two line
                    // breaks that make the row taller.
                    table.AddCell(new Phrase(item.Status + "\r\n\r\n", redFont));

                    // The "Office Notes" label takes its grey background and span of 2 from
                    // DefaultCell. The explicit notes cell carries its own span of 10 and ignores
                    // DefaultCell settings.
                    if (!String.IsNullOrEmpty(item.OfficeNotes))
                    {
                        table.DefaultCell.Colspan = 2;
                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF"); ;
                        table.AddCell(new Phrase("Office Notes", contentFont));
                        PdfPCell notePhraseCell = new PdfPCell(new Phrase(item.OfficeNotes, redFont));
                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                        notePhraseCell.Colspan = 10;
                        table.AddCell(notePhraseCell);
                    }

                    // Suspension notes get their own row whenever present, and they also appear in
                    // the risk cell when the item has risk ids.
                    if (!String.IsNullOrEmpty(item.SuspensionNotes))
                    {
                        table.DefaultCell.Colspan = 2;
                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF"); ;
                        table.AddCell(new Phrase("Susp Notes", contentFont));
                        PdfPCell notePhraseCell = new PdfPCell(new Phrase(item.SuspensionNotes, redFont));
                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                        notePhraseCell.Colspan = 10;
                        table.AddCell(notePhraseCell);
                    }


                }

                PDFDocument.Add(table);
            }
            catch (Exception ex)
            {
                string stop = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Static so that the page-event class can call it. It reads ReportTitle as it stands when
        /// each page starts, and draws a borderless one-column table spanning the page width less
        /// 20pt, placed from x=10 and 5pt below the top.
        /// </summary>
        public static void AddTitle(Document document, PdfWriter pdfWrite)
        {
            PdfContentByte cb = pdfWrite.DirectContent;
            PdfPTable head = new PdfPTable(1);
            head.DefaultCell.Padding = 5;
            head.DefaultCell.PaddingTop = 2;
            head.SetWidths(new float[] { 100f });
            head.WidthPercentage = 100;
            head.TotalWidth = document.PageSize.Width - 20;
            head.DefaultCell.BorderWidth = 0;
            head.AddCell(new Phrase(ReportTitle, FontFactory.GetFont("Helvetica", ReportTitleFontSize, iTextSharp.text.Font.NORMAL, WebColors.GetRgbColor("#000000"))));
            head.WriteSelectedRows(0, 1, 10, document.PageSize.Top - 5, pdfWrite.DirectContent);

            // A grey bar 1pt high and 40pt below the top, inset 10pt on each side. On the
            // 842pt-tall A4 page, it runs between y=802 and y=801.
            Rectangle rulerTop = new Rectangle(10f, document.PageSize.Top - 40f, document.PageSize.Right - 10f, document.PageSize.Top - 41f);
            rulerTop.BackgroundColor = BaseColor.LIGHT_GRAY;
            document.Add(rulerTop);
            // Two blank lines added to the flow at each page start push that page's body content
            // below the title band.
            document.Add(new Paragraph("\n\n"));
        }

        #endregion
    }
}
