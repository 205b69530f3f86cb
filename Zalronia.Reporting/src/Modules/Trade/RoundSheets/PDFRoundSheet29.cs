/*
 * Builds one in-memory A4 PDF from a list of round sheets, giving each sheet its own page run with
 * an optional description, a parameter line and an eight-column stop table. The constructor wires
 * the writer and the page events before anything else, and GeneratePDF then drives the whole open,
 * write and close cycle once. The address cell carries the key-customer and on-stop flags, and the
 * Serviced and Weight columns are left blank for handwriting. No summary table follows the stops.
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
    /// Takes PDFDocument, DocumentMemoryStream, CloseStream, ReportTitle and ReportDescription from
    /// PDFBase, as none are declared here.
    /// </summary>
    public class PDFRoundSheet29 : PDFBase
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
        /// The Document constructor takes margins as left, right, top, bottom, so paddingRight and
        /// paddingTop swap places relative to this signature.
        /// </summary>
        public PDFRoundSheet29(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new itextsharp.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            // From here on, content added to PDFDocument is encoded into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            pdfWrite.PageEvent = new itsEvents();


            CloseStream = closeWriterOpen;
            // With false, Document.Close leaves the MemoryStream open so it can be returned and
            // read; with true, the stream closes along with the document.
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
                // Fires on every new page, including overflow pages of a long table, so the header
                // appears on each of them.
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // Close triggers this for the final page as well.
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
        /// An empty roundSheets makes First() throw InvalidOperationException before Open. A null
        /// reportParamaters fails at its first Count check.
        /// </summary>
        public MemoryStream GeneratePDF(List<RoundSheet> roundSheets, Dictionary<string, string> reportParamaters, CompanyInformation company)
        {
            ReportTitle = roundSheets.First().Title;
            this.ReportParamaters = reportParamaters;
            PDFDocument.Open();

            int loopCount = 0;
            foreach (var roundSheet in roundSheets)
            {
                ReportTitle = roundSheet.Title;
                // A page break goes in before every sheet except the first, so no blank first page
                // is produced.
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
                        // Parameters share one line, each shown as "key : value" and followed by
                        // five spaces.
                        PDFDocument.Add(new Chunk(parameter.Key + " : " + parameter.Value + "     ", FontFactory.GetFont("Helvetica", 8, itextsharp.Font.NORMAL)));
                    }
                }

                // Adds spacing before the table only if a description or at least one parameter
                // was printed.
                if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                {
                    PDFDocument.Add(new Paragraph(" "));
                }
                #endregion
                GenerateReportData(roundSheet.Items, company);
            }

            PDFDocument.Close();
            if (!CloseStream)
            {
                // Resetting Position to 0 lets the caller read from the start without seeking.
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }
        #endregion


        #region Methods for making the PDF
        /// <summary>
        /// Builds one table per sheet; exceptions are passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<RoundSheetItem> data, CompanyInformation company)
        {
            try
            {
                var headerText = FontFactory.GetFont("Helvetica", 8, itextsharp.Font.BOLD, BaseColor.BLACK);

                var dataText = FontFactory.GetFont("Helvetica", 7, itextsharp.Font.NORMAL, BaseColor.BLACK);
                var notesText = FontFactory.GetFont("Helvetica", 8, itextsharp.Font.BOLD, BaseColor.RED);
                // Address takes 50 of 135 width units, about 37% of the 98% table width. Each
                // width array needs exactly eight values for the eight columns.
                PdfPTable rsTable = CreateTable(new float[] { (float)8, (float)15, (float)20, (float)50, (float)12, (float)10, (float)10, (float)10 }, 4, 0.4F, "black");
                rsTable.WidthPercentage = 98;
                rsTable.SetWidths(new float[] { (float)8, (float)15, (float)20, (float)50, (float)12, (float)10, (float)10, (float)10 });

                #region headers
                #region main headers

                // Phrase cells inherit DefaultCell's alignment and background at the moment they
                // are added, so these settings must change just before the cells they affect.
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
                // Each item contributes nine Phrase cells to an eight-column table. The ninth,
                // empty cell therefore starts the following row, and that row is completed by the
                // grey label and the six-column driver span.
                foreach (var dataObject in data)
                {
                    rsTable.DefaultCell.HorizontalAlignment = itextsharp.Element.ALIGN_CENTER;
                    // A null Order leaves the cell empty.
                    rsTable.AddCell(new Phrase((dataObject.Order != null) ? dataObject.Order.Value.ToString() : "", dataText));
                    rsTable.DefaultCell.HorizontalAlignment = itextsharp.Element.ALIGN_LEFT;
                    rsTable.AddCell(new Phrase(dataObject.AccountCode, dataText));
                    rsTable.AddCell(new Phrase(dataObject.AccountName, dataText));
                    // The comparisons are case-insensitive but call ToLower on both fields, so a
                    // null KeyCustomer or OnStop throws, and the exception reaches the caller. The
                    // two flags are separated by two spaces even when either is empty.
                    rsTable.AddCell(new Phrase(dataObject.AddressFull + "\r\n\r\n"  + ((dataObject.KeyCustomer.ToLower() == "keycustomer" ? "Key Customer: Yes" : "")) + "  " + ((dataObject.OnStop.ToLower() == "yes" ? "On Stop: Yes" : "")), dataText));                    
                    rsTable.DefaultCell.HorizontalAlignment = itextsharp.Element.ALIGN_CENTER;
                    // Product and waste type are separated by a blank line inside one cell.
                    rsTable.AddCell(new Phrase(dataObject.Product + "\r\n\r\n" + dataObject.WasteTypeDesc, dataText));
                    rsTable.AddCell(new Phrase(dataObject.BinQty.ToString(), dataText));
                    // Serviced and Weight, plus the cell that leads the driver notes row, are
                    // always empty here.
                    rsTable.AddCell(new Phrase("", dataText));
                    rsTable.AddCell(new Phrase("", dataText));
                    rsTable.AddCell(new Phrase("", dataText));
                    #region driver notes

                    // The background is reset to white right after the label, so later Phrase
                    // cells are not tinted.
                    rsTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#EFEFEF");
                    rsTable.AddCell(new Phrase("Driver Notes", dataText));
                    rsTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#FFFFFF");
                    // A PdfPCell keeps its own padding and font instead of DefaultCell's. Padding
                    // of 10 makes the empty span a taller writing space.
                    var driverCell = new PdfPCell(new Phrase("", headerText));
                    driverCell.Colspan = 6;
                    driverCell.Padding = 10;
                    rsTable.AddCell(driverCell);
                    #endregion

                    #region OfficeNotes
                    // Optional rows follow the pattern of empty cell, grey label and six-column
                    // span, eight cells each, so column alignment holds. An empty or null note
                    // skips its row entirely.
                    if(!String.IsNullOrEmpty(dataObject.OfficeNotes))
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
                    if(!String.IsNullOrEmpty(dataObject.SuspensionNotes))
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
                    // Every risk id becomes an image stacked in one six-column cell. An id of 12
                    // requests BaseUrl + "/Icons/Icon.ashx?id=12".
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
                // The table is added once, after all items; rows that do not fit continue on new
                // pages with the header and footer.
                PDFDocument.Add(rsTable);
            }
            catch (Exception e)
            {
                var el = e.Message;
                // Rethrowing with a bare throw keeps the original stack trace.
                throw;
            }
        }
        #endregion
    }
}
