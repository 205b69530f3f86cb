/*
 * Renders one or more round sheets into a single A4 PDF held in memory. The constructor ties a
 * PdfWriter and the page-event handler to the document, so each page gets the header when it
 * starts and the footer when it ends. GeneratePDF opens the document, writes each sheet and closes
 * it, so one instance yields one PDF. Each sheet begins with an optional description and the
 * parameter line. GenerateReportData then adds the eight-column stop table, followed by an address
 * and collection count summary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using FenbeNia;
using FenbeNia.Modules.Trade;
using itextsharp = iTextSharp.text;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;

namespace Zalronia.Reporting.Modules.Trade.RoundSheets
{
    /// <summary>
    /// PDFDocument, DocumentMemoryStream, CloseStream, ReportTitle and ReportDescription are not
    /// declared here, so they come from PDFBase; this class fills them in and reads them.
    /// </summary>
    public class PDFRoundSheet27 : PDFBase
    {
        #region Variables
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }
        #endregion

        #region Declarations
        private itextsharp.BaseColor textColor = BaseColor.BLACK;

        #endregion

        #region Constructors

        /// <summary>
        /// Margins reach the Document constructor as left, right, top, bottom, which is a different
        /// order from this signature's. closeWriterOpen becomes CloseStream: true lets
        /// Document.Close close the MemoryStream as well, while false keeps it open for reading.
        /// </summary>
        public PDFRoundSheet27(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new itextsharp.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            // GetInstance binds the writer to the document, so everything later added to
            // PDFDocument is encoded into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            // The page events must be set before the document is opened.
            pdfWrite.PageEvent = new itsEvents();


            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        #endregion

        #region Events

        //where it's all happening!
        public class itsEvents : PdfPageEventHelper
        {

            //Start page
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Runs whenever iText starts a page, including pages begun by NewPage or by a
                // table running past the page bottom, so the header repeats on every page.
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // Also fires for the last page when Close is called, so the final page gets its
                // footer too.
                RenderFooter(document, writer);
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// The writer for this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;


        /// <summary>
        /// roundSheets must hold at least one sheet, because First() throws
        /// InvalidOperationException on an empty list before the document is opened.
        /// reportParamaters must not be null, as its Count is read for every sheet.
        /// </summary>
        public MemoryStream GeneratePDF(List<RoundSheet> roundSheets, Dictionary<string, string> reportParamaters, CompanyInformation company)
        {
            ReportTitle = roundSheets.First().Title;
            this.ReportParamaters = reportParamaters;
            PDFDocument.Open();

            int loopCount = 0;
            foreach (var roundSheet in roundSheets)
            {
                // ReportTitle follows the sheet being written; the earlier assignment only gives
                // it a value before Open.
                ReportTitle = roundSheet.Title;
                // Every sheet after the first starts on a fresh page, and skipping the first
                // avoids a blank leading page.
                if (loopCount > 0)
                {
                    PDFDocument.NewPage();
                }

                loopCount++;

                if (!String.IsNullOrEmpty(ReportDescription))
                {
                    PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, itextsharp.Font.NORMAL)));
                }

                #region Report Paramaters
                if (ReportParamaters.Count > 0)
                {
                    foreach (var parameter in ReportParamaters)
                    {
                        // Chunks added in a row flow onto one line, so {"Round": "A", "Day":
                        // "Mon"} prints "Round : A     Day : Mon     ".
                        PDFDocument.Add(new Chunk(parameter.Key + " : " + parameter.Value + "     ", FontFactory.GetFont("Helvetica", 8, itextsharp.Font.NORMAL)));
                    }
                }

                // A blank paragraph separates this block from the table only when something was
                // printed above it.
                if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                {
                    PDFDocument.Add(new Paragraph(" "));
                }
                #endregion
                GenerateReportData(roundSheet.Items, company);
            }

            // Close flushes the last page and writes the PDF trailer into the stream.
            PDFDocument.Close();
            // When the stream stays open, rewinding it lets the caller read the PDF from its first
            // byte.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }
        #endregion


        #region Methods for making the PDF
        /// <summary>
        /// Each stop spans several rows of the 8-column table: a data row, a driver notes row (1 +
        /// 6 = 7 cells, the table finishes the row), and optional office, suspension and risk rows
        /// of 1 + 1 + 6 = 8 cells. Any exception is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<RoundSheetItem> data, CompanyInformation company)
        {
            try
            {
                var headerText = FontFactory.GetFont("Helvetica", 8, itextsharp.Font.BOLD, BaseColor.BLACK);
                var dataText = FontFactory.GetFont("Helvetica", 7, itextsharp.Font.NORMAL, BaseColor.BLACK);
                var notesText = FontFactory.GetFont("Helvetica", 8, itextsharp.Font.BOLD, BaseColor.RED);
                // The relative widths add up to 135, so the Address column gets 50/135, about 37%
                // of the 98% table width. Both arrays need eight entries to match the column
                // count.
                PdfPTable rsTable = CreateTable(new float[] { (float)8, (float)15, (float)20, (float)50, (float)12, (float)10, (float)10, (float)10 }, 4, 0.4F, "black");
                rsTable.WidthPercentage = 98;
                rsTable.SetWidths(new float[] { (float)8, (float)15, (float)20, (float)50, (float)12, (float)10, (float)10, (float)10 });

                #region headers
                #region main headers

                // Each cell added as a Phrase copies DefaultCell's settings, so the alignment set
                // here stays in force until the next change.
                rsTable.DefaultCell.HorizontalAlignment = itextsharp.Element.ALIGN_CENTER;
                rsTable.AddCell(new Phrase("Order", headerText));

                rsTable.DefaultCell.HorizontalAlignment = itextsharp.Element.ALIGN_LEFT;
                rsTable.AddCell(new Phrase("Acc Code", headerText));

                rsTable.AddCell(new Phrase("Account", headerText));

                rsTable.AddCell(new Phrase("Address", headerText));

                rsTable.DefaultCell.HorizontalAlignment = itextsharp.Element.ALIGN_CENTER;
                rsTable.AddCell(new Phrase("Product", headerText));

                rsTable.AddCell(new Phrase("Bin Qty", headerText));

                rsTable.AddCell(new Phrase("Serviced", headerText));
                rsTable.AddCell(new Phrase("Weight", headerText));
                #endregion
                #endregion

                #region data
                // Each item adds nine Phrase cells. The first eight fill the data row, and the
                // ninth, empty, opens the next row. That row then becomes the empty cell, the grey
                // label and the six-column span, eight cells in all. With no items, only the
                // header row is written and the summary shows 0 and 0.
                foreach (var dataObject in data)
                {
                    rsTable.DefaultCell.HorizontalAlignment = itextsharp.Element.ALIGN_CENTER;
                    // A missing Order prints an empty cell rather than throwing.
                    rsTable.AddCell(new Phrase((dataObject.Order != null) ? dataObject.Order.Value.ToString() : "", dataText));
                    rsTable.DefaultCell.HorizontalAlignment = itextsharp.Element.ALIGN_LEFT;
                    rsTable.AddCell(new Phrase(dataObject.AccountCode, dataText));
                    rsTable.AddCell(new Phrase(dataObject.AccountName, dataText));
                    rsTable.AddCell(new Phrase(dataObject.AddressFull, dataText));
                    rsTable.DefaultCell.HorizontalAlignment = itextsharp.Element.ALIGN_CENTER;
                    rsTable.AddCell(new Phrase(dataObject.Product + "\r\n\r\n" + dataObject.WasteTypeDesc, dataText));
                    rsTable.AddCell(new Phrase(dataObject.BinQty.ToString(), dataText));
                    // The match is exact and case-sensitive, so only "Yes" prints ON STOP; "yes"
                    // prints nothing.
                    rsTable.AddCell(new Phrase((dataObject.OnStop == "Yes" ? "ON STOP" : ""), dataText));
                    rsTable.AddCell(new Phrase("", dataText));
                    rsTable.AddCell(new Phrase("", dataText));
                    #region driver notes

                    // The grey is applied only to the label cell and reset straight after, since
                    // DefaultCell would otherwise tint every later Phrase cell.
                    rsTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF");
                    rsTable.AddCell(new Phrase("Driver Notes", dataText));
                    rsTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                    // A cell passed as PdfPCell keeps its own settings instead of DefaultCell's.
                    // The padded empty span leaves blank room on the printed sheet.
                    var driverCell = new PdfPCell(new Phrase("", headerText));
                    driverCell.Colspan = 6;
                    driverCell.Padding = 10;
                    rsTable.AddCell(driverCell);
                    #endregion

                    #region OfficeNotes
                    // Each optional row is an empty cell, a grey label and a six-column span,
                    // which keeps eight columns. The empty cell is added before the background
                    // turns grey, so it stays white.
                    if (!String.IsNullOrEmpty(dataObject.OfficeNotes))
                    {
                        rsTable.AddCell(new Phrase("", dataText));
                        rsTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF");
                        rsTable.AddCell(new Phrase("Office Notes", dataText));
                        var officeCell = new PdfPCell(new Phrase(dataObject.OfficeNotes, notesText));
                        rsTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                        officeCell.Colspan = 6;
                        rsTable.AddCell(officeCell);
                    }
                    #endregion

                    #region SuspensionNotes
                    if (!String.IsNullOrEmpty(dataObject.SuspensionNotes))
                    {
                        rsTable.AddCell(new Phrase("", dataText));
                        rsTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF");
                        rsTable.AddCell(new Phrase("Susp Notes", dataText));
                        var suspCell = new PdfPCell(new Phrase(dataObject.SuspensionNotes, notesText));
                        rsTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                        suspCell.Colspan = 6;
                        rsTable.AddCell(suspCell);
                    }
                    #endregion

                    #region Risks
                    // One image per risk id is added to the single six-column cell. An id of 3,
                    // for example, requests BaseUrl + "/Icons/Icon.ashx?id=3".
                    if (dataObject.RiskIds.Count > 0)
                    {
                        rsTable.AddCell(new Phrase("", dataText));
                        rsTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF");
                        rsTable.AddCell(new Phrase("Risks", dataText));
                        var suspCell = new PdfPCell(new Phrase(dataObject.SuspensionNotes, notesText));
                        suspCell.Colspan = 6;
                        foreach (var riskid in dataObject.RiskIds)
                        {
                            var teImage = TransalateImageUrlToImage(company.BaseUrl + "/Icons/Icon.ashx?id=" + riskid.ToString());
                            suspCell.AddElement(teImage);
                        }
                        rsTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                        rsTable.AddCell(suspCell);
                    }
                    #endregion
                }
                #endregion
                // The table is added only after all its rows exist. Rows that pass the page bottom
                // continue on new pages, each of which gets the header and footer from the page
                // events.
                PDFDocument.Add(rsTable);

                #region summary
                // Four columns and eight cells make two rows. The first row holds only a line
                // break as spacing, and the second puts the counts in the two middle columns.
                var summaryTable = CreateTable(new float[] { (float)20, (float)20, (float)20, (float)20 }, 4, 0, "black");
                summaryTable.WidthPercentage = 98;
                summaryTable.SetWidths(new float[] { (float)20, (float)20, (float)20, (float)20 });
                summaryTable.DefaultCell.HorizontalAlignment = itextsharp.Element.ALIGN_CENTER;
                summaryTable.AddCell(new Phrase(""));
                summaryTable.AddCell(new Phrase("\n"));
                summaryTable.AddCell(new Phrase(""));
                summaryTable.AddCell(new Phrase(""));
                summaryTable.AddCell(new Phrase(""));
                // Distinct AddressId values are counted, so ids 5, 5 and 7 give "2 Addresses".
                // BinQty is summed rather than items counted, so quantities 1, 2 and 1 give "4
                // Collections".
                summaryTable.AddCell(new Phrase((from a in data select a.AddressId.Value).Distinct().Count() + " Addresses", headerText));
                summaryTable.AddCell(new Phrase(data.Sum(a => a.BinQty) + " Collections", headerText));
                summaryTable.AddCell(new Phrase(""));
                PDFDocument.Add(summaryTable);
                #endregion
            }
            catch (Exception e)
            {
                var el = e.Message;
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
        }
        #endregion
    }
}
