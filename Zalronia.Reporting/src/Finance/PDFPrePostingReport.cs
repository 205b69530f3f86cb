/*
 * Produces a landscape A4 PDF in memory that lists invoices before posting. It contains a
 * parameter block, a one-line summary of count and totals, and a nine-column invoice table.
 * GeneratePDF sets the shared title and the static RunType, chooses how total VAT is computed,
 * writes the summary and calls GenerateReportData. itsEvents draws the base header and footer on
 * every page. The fonts are static and built once for all instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;
using FenbeNia.Finance.Posting;
using Zalronia.Core;
using System.Linq;


namespace Zalronia.Reporting.Finance
{
    public class PDFPrePostingReport : PDFBase
    {
        PdfWriter pdfWrite;
        /// <summary>
        /// Static, so it holds the run type from the most recent GeneratePDF call on any instance.
        /// </summary>
        private static string RunType;
        private  static BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Static fields initialise in text order, so textColor must stay declared above these
        /// fonts or they would get a null colour.
        /// </summary>
        private static iTextSharp.text.Font font = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, textColor);
        private static iTextSharp.text.Font headerFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, textColor);

        public Dictionary<string, string> ReportParamaters { get; set; }

        public PDFPrePostingReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            pdfWrite.PageEvent = new itsEvents();

            this.CloseStream = closeWriterOpen;

            pdfWrite.CloseStream = CloseStream;
        }

        public class itsEvents : PdfPageEventHelper
        {

            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }

        /// <summary>
        /// data and reportParamaters must not be null. The two flags only choose how the VAT total
        /// is computed, and clientCode is passed on to GenerateReportData.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PostingHelper.InvoiceItemsReturn> data, Dictionary<string, string> reportParamaters, string runType, ClientCode clientCode, bool postSIOnlySage, bool adjustSage50GroupVat)
        {
            ReportTitle = reportTitle;
            this.ReportParamaters = reportParamaters;
            RunType = runType;

            PDFDocument.Open();

            // See if we need to add report description
            // This would add extra infomation such as Date From, Date To and Tenancy
            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", headerFont));
            }

            // Add report parameters
            if (this.ReportParamaters.Count > 0)
            {
                // Parameters print in the bold font on one line, five spaces apart, followed by a
                // blank paragraph.
                foreach (KeyValuePair<string, string> param in this.ReportParamaters)
                {
                    PDFDocument.Add(new iTextSharp.text.Chunk(param.Key + ": " + param.Value + "     ", headerFont));
                }
                PDFDocument.Add(new Paragraph(" "));
            }

            decimal totalVat = 0;
            // With both flags set, total VAT comes from
            // PostingHelper.GetVatTotalByVatCodeAndNominal over the same data. Otherwise it is the
            // plain sum of each invoice's TotalVat, where Sum skips nulls and gives 0 for an empty
            // list. The VAT column still shows each invoice's own TotalVat, so in the first case
            // the summary need not equal the column's sum.
            if (postSIOnlySage && adjustSage50GroupVat)
            {
                totalVat = PostingHelper.GetVatTotalByVatCodeAndNominal(data);
            }
            else
            {
                totalVat = data.Sum(a => a.TotalVat).GetValueOrDefault(0);
            }

            // {0:C} uses the current culture's currency format. For example, on the summed path,
            // invoices with net 100 and 50 and VAT 20 and 10 print "No. of Invoices 2", a net
            // total of 150, a VAT total of 30 and a total of 180.
            this.PDFDocument.Add(new Paragraph(
                String.Format("Summary: {0},     {1},     {2},     {3}",
                    "No. of Invoices " + data.Count.ToString(),
                    "Net Total " + String.Format("{0:C}", data.Sum(a => a.TotalNett)),
                    "VAT Total " + String.Format("{0:C}", totalVat),
                    "Total " + String.Format("{0:C}", data.Sum(a => a.TotalNett) + totalVat)
                    ), headerFont));

            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data, clientCode);

            PDFDocument.Close();

            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<PostingHelper.InvoiceItemsReturn> data, ClientCode clientCode)
        {
            try
            {
                // Nine zero widths only fix the column count; SetWidths then sets the real
                // proportions, which sum to 118.
                iTextSharp.text.pdf.PdfPTable table = CreateTable(new float[9], 4, 0.4f, "black");
                table.WidthPercentage = 98;
                table.SetWidths(new float[] { 8, 10, 10, 25, 25, 10, 10, 10, 10 });
                // Each cell takes DefaultCell's alignment at the moment it is added. Switching
                // alignment mid-row makes the text columns left-aligned and the money and Nominal
                // columns right-aligned.
                table.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;

                // Add headers here
                table.AddCell(new iTextSharp.text.Phrase("Invoice Id", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("Invoice Date", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("Account No", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("Account Name", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("Address", headerFont));
                table.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
                table.AddCell(new iTextSharp.text.Phrase("Net", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("VAT", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("Gross", headerFont));
                table.AddCell(new iTextSharp.text.Phrase("Nominal", headerFont));

                foreach (PostingHelper.InvoiceItemsReturn item in data)
                {
                    // Each row starts left-aligned again, because the previous row ended with
                    // right alignment.
                    table.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    table.AddCell(new iTextSharp.text.Phrase(Convert.ToString(item.InvoiceId), font));
                    table.AddCell(new iTextSharp.text.Phrase(item.InvoiceDate.HasValue ? item.InvoiceDate.Value.ToShortDateString() : "", font));
                    table.AddCell(new iTextSharp.text.Phrase(item.AccountCode, font));
                    table.AddCell(new iTextSharp.text.Phrase(item.AccountName, font));
                    table.AddCell(new iTextSharp.text.Phrase(item.Address, font));
                    table.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
                    table.AddCell(new iTextSharp.text.Phrase(string.Format("{0:F2}", item.TotalNett), font));
                    // F2 gives two decimal places, and a null total prints as an empty cell.
                    table.AddCell(new iTextSharp.text.Phrase(string.Format("{0:F2}", item.TotalVat), font));
                    table.AddCell(new iTextSharp.text.Phrase(string.Format("{0:F2}", item.TotalGross), font));
                    // Invoices without ProductSales get an empty Nominal cell.
                    table.AddCell(new iTextSharp.text.Phrase(item.ProductSales != null ? item.ProductSales.NominalCode : "", font));
                }

                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));
            }
            catch (System.Exception ex)
            {
                // A failure while building the table is written into the PDF as text instead of
                // being thrown, so GeneratePDF still closes and returns the document.
                PDFDocument.Add(new iTextSharp.text.Phrase("Error occured while generating the PDF: " + ex.Message, font));
            }
        }
    }
}
