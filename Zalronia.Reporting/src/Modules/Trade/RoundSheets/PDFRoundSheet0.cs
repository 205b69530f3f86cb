/*
 * Builds one in-memory PDF that shows each round sheet as a table of stops, with each round after
 * the first on a new page. The constructor ties an A4 document to a memory stream through a writer
 * and attaches page events that draw a header and footer on every page. GeneratePDF opens the
 * document and, for each round, sets the shared ReportTitle, writes the optional description and
 * parameters, then calls GenerateReportData. GenerateReportData builds a single eight-column table
 * of stops with their note rows and adds it to the document. The stream is returned after the
 * document is closed.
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
    /// <summary>
    /// Renders round sheets as one A4 table per round with 8 columns, and adds a driver-notes row
    /// plus optional office, suspension and risk rows under each stop.
    /// </summary>
    public class PDFRoundSheet0 : PDFBase
    {
        #region "Variables Declaration"

        /// <summary>
        /// Assigned from the argument of GeneratePDF, then written out once per round as inline
        /// "Key : Value" chunks above that round's table.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        #endregion

        #region "Font Declaration"
        iTextSharp.text.BaseColor textColor = BaseColor.BLACK;
        #endregion


        #region Events
        /// <summary>
        /// The page header is drawn through the writer the event receives.
        /// </summary>
        public class itsEvents : iTextSharp.text.pdf.PdfPageEventHelper
        {
            /// <summary>
            /// Runs for every page the document starts, including pages created when a long table
            /// overflows, so each page gets a header.
            /// </summary>
            public override void OnStartPage(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.Document document)
            {
                RenderHeader(document, writer);
            }

            public override void OnEndPage(iTextSharp.text.pdf.PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The writer for this instance's document.
        /// </summary>
        PdfWriter pdfWrite;
        /// <summary>
        /// iTextSharp's Document constructor takes margins in the order left, right, top, bottom,
        /// so paddingRight and paddingTop are passed in swapped positions relative to this
        /// signature.
        /// </summary>
        public PDFRoundSheet0(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // The writer must be bound to the document and stream before PDFDocument.Open is
            // called in GeneratePDF.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            // Attached before the document is opened, so the events also fire for the first page.
            pdfWrite.PageEvent = new itsEvents();

            // Passing true makes the writer close DocumentMemoryStream when the document closes,
            // which leaves the returned stream unreadable.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }
        #endregion

        #region Implementation of Abstract Method & Function

        /// <summary>
        /// Needs at least one round sheet, since First() throws on an empty list, and a non-null
        /// parameter dictionary.
        /// </summary>
        public MemoryStream GeneratePDF(List<RoundSheet> roundSheets, Dictionary<string, string> reportParamaters, CompanyInformation company)
        {
            // The loop reassigns this for every round, including the first.
            ReportTitle = roundSheets.First().Title;
            ReportParamaters = reportParamaters;
            PDFDocument.Open();
            // The first round uses the page that already exists, and later rounds force a page
            // break; three rounds, for example, give two NewPage calls.
            bool FirstPage = true;
            foreach (RoundSheet item in roundSheets)
            {
                // Updated before NewPage so the header drawn on page start shows this round's
                // title.
                ReportTitle = item.Title;
                if (!FirstPage)
                {
                    PDFDocument.NewPage();
                }
                FirstPage = false;
                // ReportDescription is not set by this class; when it is non-empty it is repeated
                // at the top of every round.
                if (!String.IsNullOrEmpty(ReportDescription))
                {
                    PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL)));
                }
                // Each pair becomes an inline chunk followed by five spaces, so {"Date":"Mon"}
                // prints "Date : Mon     " and all pairs run together on one line.
                if (ReportParamaters.Count > 0)
                {
                    foreach (var parameter in ReportParamaters)
                        PDFDocument.Add(new Chunk(parameter.Key + " : " + parameter.Value + "     ", FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL)));
                }
                // Ends the inline chunk line with a spacer, but only when the description or
                // parameters actually wrote something.
                if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                    PDFDocument.Add(new Paragraph(" "));
                // Each round gets its own separate table.
                GenerateReportData(item.Items, company);

            }
            // Closing finishes the PDF into the stream; any write after this point fails.
            PDFDocument.Close();
            // Rewinding works only if the writer left the stream open.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;
            return DocumentMemoryStream;
        }

        /// <summary>
        /// The column header row is added inside the table, so it appears once per round; an
        /// exception is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<RoundSheetItem> data, CompanyInformation company)
        {
            try
            {
                iTextSharp.text.Font detailFontHeader = FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
                iTextSharp.text.Font detailFontInformation = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
                iTextSharp.text.Font detailFontNotesRed = FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, BaseColor.RED);



                // Eight columns; each stop's first row fills all eight, and each follow-up row is
                // 1 blank + 1 label + 6 spanned, also eight.
                PdfPTable table = CreateTable(new float[] { 8f, 15f, 20f, 50f, 12f, 10f, 10f, 10f }, 4, (float)0.4, "black");
                // The table spans 98% of the usable width between the margins.
                table.WidthPercentage = 98;
                // These widths are relative: they total 135, so Address gets 50/135, about 37% of
                // the table, and Order gets 8/135, about 6%.
                table.SetWidths(new float[] { 8f, 15f, 20f, 50f, 12f, 10f, 10f, 10f });
                // DefaultCell settings apply only to cells added as a Phrase, so alignment is
                // switched before each cell to set it column by column.
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("Order", detailFontHeader));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("Acc Code", detailFontHeader));
                table.AddCell(new Phrase("Account", detailFontHeader));
                table.AddCell(new Phrase("Address", detailFontHeader));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("Product", detailFontHeader));
                table.AddCell(new Phrase("Bin Qty", detailFontHeader));
                table.AddCell(new Phrase("Serviced", detailFontHeader));
                table.AddCell(new Phrase("Status", detailFontHeader));
                foreach (RoundSheetItem item in data)
                {
                    
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // A stop without an order number gets an empty cell, which keeps the
                    // eight-cell row intact.
                    table.AddCell(new Phrase(item.Order.HasValue ? item.Order.Value.ToString() : "", detailFontInformation));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase(item.AccountCode, detailFontInformation));
                    table.AddCell(new Phrase(item.AccountName, detailFontInformation));
                    table.AddCell(new Phrase(item.AddressFull, detailFontInformation));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Product and waste type share one cell, separated by a blank line.
                    table.AddCell(new Phrase(item.Product + "\r\n\r\n" + item.WasteTypeDesc, detailFontInformation));
                    table.AddCell(new Phrase(item.BinQty.ToString(), detailFontInformation));
                    // The Serviced column is left empty for filling in by hand.
                    table.AddCell(new Phrase("", detailFontInformation));
                    table.AddCell(new Phrase(item.Status, detailFontNotesRed));
                    // This blank cell starts the driver-notes row, under the order column.
                    table.AddCell(new Phrase("", detailFontInformation));

                    // The grey background applies only to the label cell, because it is reset to
                    // white straight after.
                    table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF");
                    table.AddCell(new Phrase("Driver Notes", detailFontInformation));
                    table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                    // A PdfPCell added directly uses its own properties rather than DefaultCell,
                    // so its padding and span are set here on the cell itself.
                    PdfPCell notePhraseCell = new PdfPCell(new Phrase("", detailFontHeader));
                    // 1 blank cell + 1 label cell + 6 spanned cells completes the eight-column
                    // row.
                    notePhraseCell.Colspan = 6;
                    // Extra padding leaves writing room for the driver.
                    notePhraseCell.Padding = 10;
                    table.AddCell(notePhraseCell);

                    // Printed only when the stop has office notes, using the same 1 + 1 + 6 layout
                    // as the driver-notes row.
                    if (!String.IsNullOrEmpty(item.OfficeNotes))
                    {
                        table.AddCell(new Phrase("", detailFontInformation));
                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF"); ;
                        table.AddCell(new Phrase("Office Notes", detailFontInformation));
                        PdfPCell OnotePhraseCell = new PdfPCell(new Phrase(item.OfficeNotes, detailFontNotesRed));
                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                        OnotePhraseCell.Colspan = 6;
                        table.AddCell(OnotePhraseCell);
                    }

                    // Printed only when the stop has suspension notes; this text can appear again
                    // in the Risks row below.
                    if (!String.IsNullOrEmpty(item.SuspensionNotes))
                    {
                        table.AddCell(new Phrase("", detailFontInformation));
                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF"); ;
                        table.AddCell(new Phrase("Susp Notes", detailFontInformation));
                        PdfPCell notePhraseCell2 = new PdfPCell(new Phrase(item.SuspensionNotes, detailFontNotesRed));
                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                        notePhraseCell2.Colspan = 6;
                        table.AddCell(notePhraseCell2);
                    }
                    // RiskIds must not be null, because Count is read for every stop.
                    if (item.RiskIds.Count > 0)
                    {
                        table.AddCell(new Phrase("", detailFontInformation));
                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF");
                        table.AddCell(new Phrase("Risks", detailFontInformation));
                        // The risk cell starts with the suspension notes text, followed by one
                        // icon per risk id fetched from the company base URL.
                        PdfPCell phraseCell = new PdfPCell(new Phrase(item.SuspensionNotes, detailFontNotesRed));
                        phraseCell.Colspan = 6;
                        foreach (int riskID in item.RiskIds)
                        {
                            // Each id adds its own image; for id 7 the address is BaseUrl +
                            // "/Icons/Icon.ashx?id=7". company must not be null whenever a stop
                            // has risks.
                            Image icon = TransalateImageUrlToImage(company.BaseUrl + "/Icons/Icon.ashx?id=" + riskID.ToString());
                            phraseCell.AddElement(icon);
                        }
                        table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                        table.AddCell(phraseCell);
                    }
                }

                // The whole round is added as one table after all rows are built, and iText splits
                // it across pages as needed.
                PDFDocument.Add(table);
            }
            catch (Exception ex)
            {
                string stop = ex.Message;
                throw;
            }
        }
        #endregion
    }
}
