/*
 * Builds a landscape A4 landfill tax report as an in-memory PDF. The constructor ties a Document
 * to a MemoryStream through a PdfWriter and attaches page events that call RenderHeader at each
 * page start and RenderFooter at each page end. GeneratePDF stores the title and parameters, opens
 * the document, writes the description and the parameter line, then adds one eight-column table.
 * That table lists every outlet with its tax lines, a site total per outlet and a grand total.
 * GeneratePDF then closes the document and returns the stream, rewound when it is left open.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using OfficeOpenXml;
using FenbeNia;
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia.Finance;
using Zalronia.Core;

namespace Zalronia.Reporting.Finance
{
    public class PDFLandfillTaxReport : PDFBase
    {
        /// <summary>
        /// Printed above the table as a run of "key : value" chunks. GeneratePDF overwrites it with
        /// its argument, which must not be null because its Count is read.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        private BaseColor textColor = BaseColor.BLACK;
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// Static writer shared by all instances; the header event uses the writer it is given.
        /// </summary>
        private static PdfWriter pdfWrite;


        /// <summary>
        /// iText's Document takes margins in left, right, top, bottom order, so the constructor's
        /// left, top, right, bottom arguments are passed reordered. Rotate turns A4 into landscape.
        /// </summary>
        public PDFLandfillTaxReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {

            // Initialization the finais flies
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);

            // Initialization the memory stream
            DocumentMemoryStream = new MemoryStream();
            // PdfWriter 
            PdfWriter writer = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite = writer;

            // The handler's callbacks receive the writer and the document from iText at each page
            // boundary.
            writer.PageEvent = new itsEvents();

            // True lets iText close the MemoryStream when the document closes. False leaves the
            // stream open for the caller to read.
            CloseStream = closeWriterOpen;
            writer.CloseStream = CloseStream;
        }

        /// <summary>
        /// Forwards each page start to RenderHeader and each page end to RenderFooter, passing the
        /// writer and document that iText supplies for the page being built.
        /// </summary>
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
        /// Renders in one pass: store the title and parameters, open the document, write the intro,
        /// add the table, close. When CloseStream is false, the stream is rewound to position 0 so
        /// callers read the PDF from the start. When it is true, iText has closed the stream,
        /// though MemoryStream.ToArray still works on a closed stream.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, LandfillTaxHelper.TaxfillReportData data, Dictionary<string, string> reportParamaters)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;

            // Open document to writable 
            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }
            // Each pair is added as a Chunk with trailing spaces, so the pairs flow side by side
            // on one line. For example, {Site: A, Period: 3} gives "Site : A     Period : 3     ".
            if (ReportParamaters.Count > 0)
            {
                foreach (var param in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(param.Key + " : " + param.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }
            // The blank paragraph ends the run of chunks and separates the intro from the table.
            // It is added only when something was written above.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                PDFDocument.Add(new Paragraph(" "));


            GenerateReportData(data);

            PDFDocument.Close();
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;

        }

        #region "Generate report metodes"
        /// <summary>
        /// Fills one table of eight columns with relative widths 9, 17, 17, 17, 10, 10, 10, 10.
        /// Each new cell copies DefaultCell's current colspan, alignment and top border, so these
        /// are set before each AddCell. Every row's colspans must add up to 8, or the following
        /// cells shift onto the wrong columns.
        /// </summary>
        private void GenerateReportData(LandfillTaxHelper.TaxfillReportData data)
        {
            try
            {


                Font f = FontFactory.GetFont("Helvetica", (float)8, Font.BOLD, BaseColor.BLACK);
                Font f2 = FontFactory.GetFont("Helvetica", (float)7, Font.NORMAL, BaseColor.BLACK);

                PdfPTable childInfoTable = CreateTable(new float[] { 9, 17, 17, 17, 10, 10, 10, 10 }, 4, 0f, "black");
                childInfoTable.WidthPercentage = 98;



                // Header row: SITE CODE 1 + NAME 2 + LANDFILL TAX 2 + RATE, TONNES and TAX PAYABLE
                // at 1 each = 8. The three numeric headings are right-aligned.
                childInfoTable.AddCell(new Phrase("SITE CODE", f));

                childInfoTable.DefaultCell.Colspan = 2;
                childInfoTable.AddCell(new Phrase("NAME", f));

                childInfoTable.AddCell(new Phrase("LANDFILL TAX", f));

                childInfoTable.DefaultCell.Colspan = 1;
                childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                childInfoTable.AddCell(new Phrase("RATE", f));

                childInfoTable.AddCell(new Phrase("TONNES", f));

                childInfoTable.AddCell(new Phrase("TAX PAYABLE", f));

                // A full-width blank row (colspan 8) separates the headings from the first outlet.
                childInfoTable.DefaultCell.Colspan = 8;
                childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                childInfoTable.AddCell(new Phrase(" ", f2));




                // Each outlet adds a code and name row (1 + 7). It then adds a registration row
                // and an issue date row, each made of blank 1 + label 1 + value 6. Its tax lines,
                // a site total row and a spacer row follow.
                foreach (LandfillTaxHelper.TaxFillReportOutlet outlet in data.Outlets)
                {
                    childInfoTable.DefaultCell.Colspan = 1;
                    childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    childInfoTable.AddCell(new Phrase(outlet.Code, f2));

                    childInfoTable.DefaultCell.Colspan = 7;
                    childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    childInfoTable.AddCell(new Phrase(outlet.Name, f2));
                    childInfoTable.DefaultCell.Colspan = 1;

                    childInfoTable.AddCell(new Phrase(" ", f2));

                    childInfoTable.AddCell(new Phrase("LANDFILL TAX REG NO. :", f2));
                    childInfoTable.DefaultCell.Colspan = 6;

                    childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    childInfoTable.AddCell(new Phrase(outlet.TaxRegNo, f2));

                    childInfoTable.DefaultCell.Colspan = 1;
                    childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    childInfoTable.AddCell(new Phrase(" ", f2));

                    childInfoTable.DefaultCell.Colspan = 1;
                    childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    childInfoTable.AddCell(new Phrase("ISSUE DATE :", f2));
                    childInfoTable.DefaultCell.Colspan = 6;

                    childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    childInfoTable.AddCell(new Phrase(outlet.IssueDate, f2));





                    // Each tax line leaves three columns blank and puts the tax code and
                    // description across two. Rate, tonnes and tax payable follow right-aligned: 3
                    // + 2 + 1 + 1 + 1 = 8.
                    foreach (LandfillTaxHelper.TaxFillReportOutletTax outletTax in outlet.OutletTax)
                    {
                        childInfoTable.DefaultCell.Colspan = 3;
                        childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        childInfoTable.AddCell(new Phrase(" ", f2));

                        childInfoTable.DefaultCell.Colspan = 2;
                        childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        childInfoTable.AddCell(new Phrase(string.Format("{0} {1}", outletTax.LandfillTax, outletTax.LandfillTaxDescription), f2));

                        childInfoTable.DefaultCell.Colspan = 1;
                        childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        childInfoTable.AddCell(new Phrase(Convert.ToString(outletTax.RateStr), f2));

                        childInfoTable.AddCell(new Phrase(Convert.ToString(outletTax.TonnesStr), f2));

                        childInfoTable.AddCell(new Phrase(Convert.ToString(outletTax.TaxPayableStr), f2));
                    }

                    // Site total row: a blank of 4, then label, blank, tonnes and tax payable at 1
                    // each. Alignment carries over from the last tax line, which is right-aligned.
                    // If the outlet has no tax lines, it stays left from the issue date row.
                    childInfoTable.DefaultCell.Colspan = 4;
                    childInfoTable.AddCell(new Phrase(" ", f2));

                    childInfoTable.DefaultCell.Colspan = 1;
                    // The 1pt top border applies only to the four cells added while it is set,
                    // drawing a rule above the totals. It is reset to 0 afterwards so later rows
                    // have none.
                    childInfoTable.DefaultCell.BorderWidthTop = 1.0f;
                    childInfoTable.DefaultCell.BorderColorTop = BaseColor.BLACK;
                    childInfoTable.AddCell(new Phrase("SITE TOTAL", f));

                    childInfoTable.AddCell(new Phrase(" ", f));

                    childInfoTable.AddCell(new Phrase(Convert.ToString(outlet.TonnesTotalStr), f));

                    childInfoTable.AddCell(new Phrase(Convert.ToString(outlet.TaxPayableTotalStr), f));

                    childInfoTable.DefaultCell.BorderWidthTop = 0;

                    childInfoTable.DefaultCell.Colspan = 8;
                    childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    childInfoTable.AddCell(new Phrase(" ", f2));

                }



                // The grand total row uses the same 4 + 1 + 1 + 1 + 1 layout, right-aligned with
                // the same top rule. Its totals come from data rather than from an outlet.
                childInfoTable.DefaultCell.Colspan = 4;
                childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                childInfoTable.AddCell(new Phrase(" ", f2));

                childInfoTable.DefaultCell.Colspan = 1;
                childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                childInfoTable.DefaultCell.BorderWidthTop = 1.0f;
                childInfoTable.DefaultCell.BorderColorTop = BaseColor.BLACK;
                childInfoTable.AddCell(new Phrase("TOTAL", f));

                childInfoTable.AddCell(new Phrase(" ", f));

                childInfoTable.AddCell(new Phrase(Convert.ToString(data.TonnesTotalStr), f));

                childInfoTable.AddCell(new Phrase(Convert.ToString(data.TaxPayableTotalStr), f));

                childInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                childInfoTable.DefaultCell.BorderWidthTop = 0;





                // The table is added only once, after all rows are built. iText splits a PdfPTable
                // across pages when it does not fit.
                PDFDocument.Add(childInfoTable);



            }
            catch (Exception ex)
            {

                string temp = ex.Message;
                // Rethrows the same exception with its original stack trace. PDFDocument.Close in
                // GeneratePDF is then not reached.
                throw;
            }
        }
        #endregion
    }
}
