/*
 * Renders a list of round sheets into one A4 PDF built in memory, one section per sheet, with each
 * sheet after the first starting on a new page. The constructor ties a document, a MemoryStream
 * and a PdfWriter together and attaches page events that draw the PDFBase header and footer.
 * GeneratePDF opens the document and, for each sheet, writes the optional description and
 * parameter line, then calls GenerateReportData for that sheet's stop table. The title is held in
 * static PDFBase.ReportTitle and is reassigned before each sheet's content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using FenbeNia;
using FenbeNia.Modules.Trade;

namespace Zalronia.Reporting.Modules.Trade.RoundSheets
{
    public class PDFRoundSheet20 : PDFBase
    {
        /// <summary>
        /// The writer for this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        public Dictionary<string, string> ReportParamaters { get; set; }

        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }

        BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// iText calls OnStartPage as each page begins and OnEndPage as it ends, so every page of
        /// every sheet gets the base header and footer.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }

        /// <summary>
        /// The padding arguments arrive as left, top, right, bottom, but iText's Document
        /// constructor takes left, right, top, bottom, so they are reordered when passed on. When
        /// closeWriterOpen is true, the writer also closes DocumentMemoryStream when the document
        /// is closed.
        /// </summary>
        public PDFRoundSheet20(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// First() throws InvalidOperationException if roundSheets is empty. reportParamaters must
        /// not be null because its Count is read for every sheet.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(List<RoundSheet> roundSheets, Dictionary<string, string> reportParamaters, CompanyInformation company)
        {
            ReportTitle = roundSheets.First().Title;
            ReportParamaters = reportParamaters;

            PDFDocument.Open();

            // first suppresses NewPage for the opening sheet so the PDF does not start with a
            // blank page; three sheets give two page breaks, before the second and the third.
            bool first = true;
            foreach (var roundSheet in roundSheets)
            {
                // Assigned before the page break, so the static title already holds this sheet's
                // title when the new page starts and OnStartPage runs.
                PDFBase.ReportTitle = roundSheet.Title;
                if (!first)
                    PDFDocument.NewPage();
                first = false;

                if (!string.IsNullOrEmpty(PDFBase.ReportDescription))
                {
                    PDFDocument.Add(new Paragraph(PDFBase.ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
                if (ReportParamaters.Count > 0)
                {
                    foreach (var item in ReportParamaters)
                    {
                        PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                    }
                }
                // The blank paragraph separates the description and the inline parameter chunks
                // from the table. It is skipped when neither was written, so the table then starts
                // straight away.
                if (!string.IsNullOrEmpty(PDFBase.ReportDescription) || ReportParamaters.Count > 0)
                {
                    PDFDocument.Add(new Paragraph(" "));

                }
                GenerateReportData(roundSheet.Items, company);
            }

            PDFDocument.Close();
            // Once the writer has closed the stream, setting Position would throw
            // ObjectDisposedException, so the stream is rewound only while it is still open; the
            // caller can then read it from the first byte.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Builds one eight-column table for all stops and adds it once at the end. Any exception
        /// is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<RoundSheetItem> data, CompanyInformation company)
        {
            try
            {


                //Summary Headers
                var singleHeaderFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
                var singleTextFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                var singleTextFontRed = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.RED);

                // The relative widths sum to 135, so Address gets 50/135, about 37% of the table,
                // and Order gets 8/135, about 6%.
                var container = CreateTable(new float[] { 8, 15, 20, 50, 12, 10, 10, 10 }, 4, 0.4f, "black");
                container.WidthPercentage = 98;
                container.SetWidths(new float[] { 8, 15, 20, 50, 12, 10, 10, 10 });
                // AddCell with a Phrase copies DefaultCell as it stands at that moment. Alignment
                // and background are therefore changed just before the cells they should affect,
                // and they stay in force until changed again.
                container.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                container.AddCell(new Phrase("Order", singleHeaderFont));
                container.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                container.AddCell(new Phrase("Acc Code", singleHeaderFont));
                container.AddCell(new Phrase("Account", singleHeaderFont));
                container.AddCell(new Phrase("Address", singleHeaderFont));
                container.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                container.AddCell(new Phrase("Product", singleHeaderFont));
                container.AddCell(new Phrase("Bin Qty", singleHeaderFont));
                container.AddCell(new Phrase("Serviced", singleHeaderFont));
                container.AddCell(new Phrase("Status", singleHeaderFont));
                
                // Each stop gives one eight-cell data row and then up to four note rows: Driver
                // Notes always, then Office Notes, Susp Notes and Risks when present. Each note
                // row is an empty first cell, a grey label and a cell spanning six columns, so 1 +
                // 1 + 6 keeps every row complete. The empty cell after Status is the first cell of
                // the Driver Notes row.
                foreach (var item in data)
                {
                    container.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    container.AddCell(new Phrase(item.Order.HasValue ? item.Order.Value.ToString() : "", singleTextFont));
                    container.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    container.AddCell(new Phrase(item.AccountCode, singleTextFont));
                    container.AddCell(new Phrase(item.AccountName, singleTextFont));
                    container.AddCell(new Phrase(item.AddressFull, singleTextFont));
                    container.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    container.AddCell(new Phrase(item.Product + "\r\n\r\n" + item.WasteTypeDesc, singleTextFont));
                    container.AddCell(new Phrase(item.BinQty.ToString(), singleTextFont));
                    container.AddCell(new Phrase(item.ServiceCode, singleTextFont));
                    container.AddCell(new Phrase(item.Status, singleTextFontRed));
                    container.AddCell(new Phrase("", singleTextFont));
                    
                    // The grey is reset to white right after the label, so the following cells and
                    // the next stop's cells are not shaded.
                    container.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF");
                    container.AddCell(new Phrase("Driver Notes", singleTextFont));
                    container.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                    // This blank cell, with 10 points of padding, leaves writing space for the
                    // driver across the last six columns. As an explicit PdfPCell, it does not
                    // take DefaultCell settings.
                    var th = new PdfPCell(new Phrase("", singleHeaderFont));
                    th.Colspan = 6;
                    th.Padding = 10;
                    container.AddCell(th);
                    if (!string.IsNullOrEmpty(item.OfficeNotes))
                    {
                        container.AddCell(new Phrase("", singleTextFont));
                        container.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF");
                        container.AddCell(new Phrase("Office Notes", singleTextFont));
                        var th11 = new PdfPCell(new Phrase(item.OfficeNotes, singleTextFontRed));
                        container.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                        th11.Colspan = 6;
                        container.AddCell(th11);
                    }

                    if (!string.IsNullOrEmpty(item.SuspensionNotes))
                    {
                        container.AddCell(new Phrase("", singleTextFont));
                        container.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF");
                        container.AddCell(new Phrase("Susp Notes", singleTextFont));
                        var th2 = new PdfPCell(new Phrase(item.SuspensionNotes, singleTextFontRed));
                        container.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                        th2.Colspan = 6;
                        container.AddCell(th2);
                    }
                    // RiskIds must not be null; otherwise the exception is passed on to the caller.
                    if (item.RiskIds.Count > 0)
                    {
                        container.AddCell(new Phrase("", singleTextFont));
                        container.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF");
                        container.AddCell(new Phrase("Risks", singleTextFont));
                        // Each risk id becomes an icon image fetched from company.BaseUrl plus the
                        // icon handler path. The images are added one after another to this
                        // spanning cell, so company is used only when a stop has risks.
                        var th3 = new PdfPCell(new Phrase(item.SuspensionNotes, singleTextFontRed));
                        th3.Colspan = 6;
                        foreach (var riskId in item.RiskIds)
                        {
                            Image img = TransalateImageUrlToImage(company.BaseUrl + "/Icons/Icon.ashx?id=" + riskId.ToString());
                            th3.AddElement(img);
                        }
                        container.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                        container.AddCell(th3);
                    }
                }


                PDFDocument.Add(container);

            }
            catch (Exception ex)
            {

                var exMessage = ex.Message;
                throw;
            }
        }
    }
}
