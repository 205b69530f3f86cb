/*
 * Builds a landscape A4 PDF listing account balances, one table row per account, into an in-memory
 * stream. The constructor ties together the document, the stream, the writer and the page-event
 * handler. GeneratePDF then opens the document, writes the description, the parameter line and any
 * graph, calls GenerateReportData for the table and closes the document. The title and description
 * are read through the PDFBase type, so they are static and shared by every report instance in the
 * process.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;

namespace Zalronia.Reporting.Finance.CreditControl
{
    public class PDFAccountBalanceReportReport : PDFBase
    {

        /// <summary>
        /// The writer of this instance's document; the page events use the writer they are given.
        /// </summary>
        PdfWriter pdfWrite;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }


        BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// The arguments arrive as left, top, right, bottom, but the Document constructor takes
        /// left, right, top, bottom, so they are passed in that reordered form. The page event is
        /// attached here, before GeneratePDF calls Open, so the first page gets its header too.
        /// </summary>
        public PDFAccountBalanceReportReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), (float)paddingLeft, (float)paddingRight, (float)paddingTop, (float)paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When true, iTextSharp closes DocumentMemoryStream as the document closes, so the
            // returned stream can no longer be read or sought and callers must use ToArray.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Opens and closes PDFDocument, so it can run once per instance; reportParamaters must not
        /// be null because its Count is read.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<FenbeNia.Finance.CreditControl.CreditControlHelper.AccountOut> data, Dictionary<string, string> reportParamaters)
        {
            // This is a static member, so another report generated at the same time on a different
            // instance can overwrite it.
            PDFBase.ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            PDFDocument.Open();
            if (!string.IsNullOrEmpty(PDFBase.ReportDescription))
            {
                PDFDocument.Add(new Paragraph(PDFBase.ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));

            }
            if (ReportParamaters.Count > 0)
            {
                foreach (var item in ReportParamaters)
                {
                    // Each parameter becomes an inline chunk, so they run along one line; {
                    // Branch: North, Status: Open } gives "Branch : North     Status : Open     ".
                    PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
                }
            }
            // The blank paragraph ends that inline run and is added only when a description or a
            // parameter was written.
            if (!string.IsNullOrEmpty(PDFBase.ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }
            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data);
            PDFDocument.Close();
            // Setting Position on a closed MemoryStream throws, so the rewind happens only when
            // the writer left the stream open.
            if (!CloseStream)
            {
                // Set the MemoryStream's starting pointer to the start of the stream
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }





        /// <summary>
        /// Any exception while building the table is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<FenbeNia.Finance.CreditControl.CreditControlHelper.AccountOut> data)
        {
            //generate report rows ect
            try
            {
                // Eleven relative widths, one per header cell below, summing to 135: Account Name
                // gets 25/135, about 18.5%, of a table spanning 98% of the text width.
                PdfPTable datatable = CreateTable(new float[] { 20f, 25f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f }, 4f, 0.4f, "black");
                datatable.WidthPercentage = 98f;
                datatable.SetWidths(new float[] { 20f, 25f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f });
                datatable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                Font textFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
                // PdfPTable fills cells left to right and wraps after eleven, so these eleven
                // header cells form the first row.
                datatable.AddCell(new Phrase("AccountNo", textFont));
                datatable.AddCell(new Phrase("Account Name", textFont));
                datatable.AddCell(new Phrase("On Stop", textFont));
                datatable.AddCell(new Phrase("Not Allocated", textFont));
                datatable.AddCell(new Phrase("Committed", textFont));
                datatable.AddCell(new Phrase("Work In Progress", textFont));
                datatable.AddCell(new Phrase("NotInvoiced", textFont));
                datatable.AddCell(new Phrase("Not Posted", textFont));
                datatable.AddCell(new Phrase("Operational Balance", textFont));
                datatable.AddCell(new Phrase("Credit Limit", textFont));
                datatable.AddCell(new Phrase("Outstanding Balance", textFont));

                // Each account adds exactly eleven cells, one full row in header order; an empty
                // list leaves a table with just the header row.
                foreach (var dataRow in data)
                {
                    Font textFontData = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                    datatable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    datatable.AddCell(new Phrase(dataRow.AccountNo, textFontData));
                    datatable.AddCell(new Phrase(dataRow.Name, textFontData));
                    // The boolean is shown as Yes or No; the money columns are already strings and
                    // are printed unchanged.
                    datatable.AddCell(new Phrase((dataRow.OnStop) ? "Yes" : "No", textFontData));
                    datatable.AddCell(new Phrase(dataRow.NotAllocated, textFontData));
                    datatable.AddCell(new Phrase(dataRow.Committed, textFontData));
                    datatable.AddCell(new Phrase(dataRow.WorkInProgress, textFontData));
                    datatable.AddCell(new Phrase(dataRow.NotInvoiced, textFontData));
                    datatable.AddCell(new Phrase(dataRow.NotPosted, textFontData));
                    datatable.AddCell(new Phrase(dataRow.OperationalBalance, textFontData));
                    datatable.AddCell(new Phrase(dataRow.CreditLimit, textFontData));
                    datatable.AddCell(new Phrase(dataRow.OutstandingBalance, textFontData));
                }
                PDFDocument.Add(datatable);

                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                throw;
            }


        }


        /// <summary>
        /// Page events draw the shared header and footer on every page, using the writer argument.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// OnStartPage runs as each page begins and OnEndPage as it is finished, so the header
            /// goes down before the page content and the footer after it.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }

    }
}
