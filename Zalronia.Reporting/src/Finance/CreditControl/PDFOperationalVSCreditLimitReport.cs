/*
 * Builds a landscape A4 PDF comparing what each account owes with its credit limit, one table row
 * per account, in an in-memory stream. A flag passed to GeneratePDF chooses between two layouts.
 * When false, an Operational Balance column is included; when true, it is left out. The column
 * widths, header cells and data cells all branch on that same flag. The flow is otherwise the same
 * as the other credit-control reports: description, parameters, optional graph, table, then close.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using FenbeNia.Finance.CreditControl;

namespace Zalronia.Reporting.Finance.CreditControl
{
    public class PDFOperationalVSCreditLimitReport : PDFBase
    {

        /// <summary>
        /// The writer of this instance's document; the page event renders headers through
        /// the writer it is given.
        /// </summary>
        PdfWriter pdfWrite;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }


        BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Margins are reordered to the Document constructor's left, right, top, bottom; Rotate
        /// makes the page landscape.
        /// </summary>
        public PDFOperationalVSCreditLimitReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), (float)paddingLeft, (float)paddingRight, (float)paddingTop, (float)paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// The flag is only passed through to GenerateReportData. Since PDFDocument is opened and
        /// closed here, the method runs once per instance, and reportParamaters must be non-null.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<FenbeNia.Finance.CreditControl.CreditControlHelper.AccountOut> data, Dictionary<string, string> reportParamaters, bool OwingIsSalesUnpostedInoicesAndUninvoicedTickets)
        {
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
                    // Each parameter is an inline chunk, so they share one line, separated by five
                    // spaces.
                    PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
                }
            }
            if (!string.IsNullOrEmpty(PDFBase.ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }
            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data, OwingIsSalesUnpostedInoicesAndUninvoicedTickets);
            PDFDocument.Close();
            // The rewind is skipped when the writer has already closed the stream, because
            // repositioning a closed MemoryStream throws.
            if (!CloseStream)
            {
                // Set the MemoryStream's starting pointer to the start of the stream
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }





        /// <summary>
        /// Exceptions are passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<FenbeNia.Finance.CreditControl.CreditControlHelper.AccountOut> data, bool OwingIsSalesUnpostedInoicesAndUninvoicedTickets)
        {
            //generate report rows ect
            try
            {
                // Twelve widths, one per header cell when Operational Balance is shown. With the
                // flag set, the array has eleven, dropping one of the equal 20 entries to match
                // the eleven headers. If the count here and the cells added per row ever differ,
                // the rows shift across columns.
                float[] config = new float[] { 20f, 50f, 10f, 10f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 15f };

                if (OwingIsSalesUnpostedInoicesAndUninvoicedTickets)
                {
                    config = new float[] { 20f, 50f, 10f, 10f, 20f, 20f, 20f, 20f, 20f, 20f, 15f };
                }
                PdfPTable datatable = CreateTable(config, 4f, 0.4f, "black");
                datatable.WidthPercentage = 98f;
                datatable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                Font textFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK);
                datatable.AddCell(new Phrase("AccountNo", textFont));
                datatable.AddCell(new Phrase("Account Name", textFont));
                datatable.AddCell(new Phrase("On Stop", textFont));
                datatable.AddCell(new Phrase("Active", textFont));
                datatable.AddCell(new Phrase("Sales Ledger Balance", textFont));
                datatable.AddCell(new Phrase("Not Invoiced", textFont));
                datatable.AddCell(new Phrase("Not Posted", textFont));
                // This header is skipped on the same condition that removed its width, so the
                // remaining headers stay over their columns.
                if (!OwingIsSalesUnpostedInoicesAndUninvoicedTickets)
                {
                    datatable.AddCell(new Phrase("Operational Balance", textFont));
                }
                datatable.AddCell(new Phrase("Total Owing", textFont));
                datatable.AddCell(new Phrase("Credit Limit", textFont));
                datatable.AddCell(new Phrase("Difference", textFont));
                datatable.AddCell(new Phrase("Percent", textFont));

                // Each account adds twelve cells, or eleven with the flag set, one full row in
                // header order; an empty list leaves just the header row.
                foreach (var dataRow in data)
                {
                    Font textFontData = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                    datatable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    datatable.AddCell(new Phrase(dataRow.AccountNo, textFontData));
                    datatable.AddCell(new Phrase(dataRow.Name, textFontData));
                    datatable.AddCell(new Phrase((dataRow.OnStop) ? "Yes" : "No", textFontData));
                    datatable.AddCell(new Phrase((dataRow.Active) ? "Yes" : "No", textFontData));
                    datatable.AddCell(new Phrase(dataRow.SalesLedgerBalance, textFontData));
                    datatable.AddCell(new Phrase(dataRow.NotInvoiced, textFontData));
                    datatable.AddCell(new Phrase(dataRow.NotPosted, textFontData));
                    // Must test the same flag as the header; otherwise every later cell in the row
                    // moves one column.
                    if (!OwingIsSalesUnpostedInoicesAndUninvoicedTickets)
                    {
                        datatable.AddCell(new Phrase(dataRow.OperationalBalance, textFontData));
                    }
                    datatable.AddCell(new Phrase(dataRow.TotalOwing, textFontData));
                    datatable.AddCell(new Phrase(dataRow.CreditLimit, textFontData));
                    // "{0:C}" formats with the current culture's currency, so 1234.5 under en-GB
                    // becomes "£1,234.50".
                    datatable.AddCell(new Phrase(String.Format("{0:C}", dataRow.DifferenceValue), textFontData));
                    // Percent is printed with its default ToString, with no rounding or percent
                    // sign added here.
                    datatable.AddCell(new Phrase(dataRow.Percent.ToString(), textFontData));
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
        /// Adds the shared header and footer to every page; the header uses the page's own writer.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// The header is drawn as each page starts and the footer as it ends.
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
