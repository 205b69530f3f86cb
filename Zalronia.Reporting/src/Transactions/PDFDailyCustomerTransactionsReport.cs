/*
 * Builds an A4 PDF of customer transactions in memory and returns the stream. The constructor
 * wires the document, writer and memory stream together, and GeneratePDF uses them to write the
 * page in order: description, parameter pairs, optional graph, then the table from
 * GenerateReportData. The table groups entries by account and then by waste type, listing the
 * matching transactions with a subtotal for each waste type, each account and the whole set. The
 * nested page-event class draws a header and footer on every page. Each instance suits one
 * GeneratePDF call, since that call opens and then closes the document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;
using FenbeNia.Transactions;
using static FenbeNia.Transactions.TransactionReportHelper;

namespace Zalronia.Reporting.Transactions
{
    public class PDFDailyCustomerTransactionsReport : PDFBase
    {
        /// <summary>
        /// The writer of this report.
        /// </summary>
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Report fonts, all Helvetica in black: ph is 8pt bold for labels and totals, phb is 10pt
        /// bold for the section heading, and pf is 8pt normal for data values.
        /// </summary>
        private iTextSharp.text.Font ph = FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
        private iTextSharp.text.Font phb = FontFactory.GetFont(FontFactory.HELVETICA, 10, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
        private iTextSharp.text.Font pf = FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// Replaced on every GeneratePDF call and printed as "key : value" pairs in the
        /// dictionary's enumeration order.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }
        public PDFDailyCustomerTransactionsReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, Boolean closeWriterOpen)
        {
            // The arguments come in as left, top, right, bottom, but Document expects left, right,
            // top, bottom, so they are reordered here.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
         
          
            // The handler is attached before the document is opened, so the first page also gets
            // its header.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When true, the writer closes the memory stream as the document closes, so the stream
            // returned by GeneratePDF is already closed; when false it stays open for reading.
            pdfWrite.CloseStream = CloseStream;
           
        }
        public MemoryStream GeneratePDF(string reportTitle, List<DailyCustomerTransactions> data, Dictionary<string, string> reportParamaters)
        {
            PDFBase.ReportTitle = reportTitle;
            this.ReportParamaters = reportParamaters;
            PDFDocument.Open();
            // The description is followed by two line breaks so the parameter line starts below
            // it.
            if (!string.IsNullOrEmpty(PDFBase.ReportDescription))
            {
                PDFDocument.Add(new Paragraph(PDFBase.ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, iTextSharp.text.Font.NORMAL)));
            }
            if (ReportParamaters.Count > 0)
            {
                foreach (var parameter in ReportParamaters)
                {
                    // Chunks are not paragraphs, so all pairs flow together on one line, wrapping
                    // only when the page width runs out.
                    PDFDocument.Add(new Chunk("       " + parameter.Key + " : " + parameter.Value + "     ", ph));
                }

            }

            if (this.ReportGraph!=null)
            {
                // The graph is drawn at 60% of its natural size above the table.
                this.ReportGraph.ScalePercent(60F);
                PDFDocument.Add(this.ReportGraph);
            }
            GenerateReportData(reportTitle,data);
           
            PDFDocument.Close();
            // With an open stream, the position is rewound to zero so a caller can read the PDF
            // from its first byte.
            if (!CloseStream)
            {
                this.DocumentMemoryStream.Position = 0;
            }
            
          
            return DocumentMemoryStream;
        }

        public class itsEvents : PdfPageEventHelper
        {
          

            /// <summary>
            /// Uses the writer argument.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
               // RenderHeader and RenderFooter run once per page, at the start and end of each
               // page respectively.
               RenderHeader(document, writer);

            }
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);

            }

        }

        private void GenerateReportData(string title, List<DailyCustomerTransactions> data)
        {
            try
            {
                // Seven equal relative widths, so each column gets a seventh of the table width,
                // which is 98% of the usable page width.
                float[] widths = new float[] { 14, 14,14,14,14,14,14};

                PdfPTable table = PDFBase.CreateTable(widths, 2f, 0f, "none");
                table.WidthPercentage = 98;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // Every row must total seven columns. A label of span 1 plus a value of span 6
                // fills one row, and each total row is 4 + 1 + 1 + 1 = 7.
                table.DefaultCell.Colspan = 7;
                table.AddCell(new Phrase("Waste In \n\n", phb));
                // Accounts are listed once each, in ascending name order. Empty data still yields
                // the heading, a blank row and a grand total of 0.00.
                var distinctAccs = data.Select(x => x.AccountName).Distinct().OrderBy(x => x).ToList();
                foreach (string accName in distinctAccs)
                {
                    table.DefaultCell.Colspan = 1;
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase("Customer:", ph));
                    table.DefaultCell.Colspan = 6;
                    table.AddCell(new Phrase(accName, ph));
                    // One account may have several entries, one for each waste type, sorted by
                    // type name.
                    var wasteTypeBreakdown = data.Where(x => x.AccountName == accName).OrderBy(x => x.WasteType).ToList();
                    foreach (var accTranHead in wasteTypeBreakdown)
                    {
                        table.DefaultCell.Colspan = 1;
                        table.AddCell(new Phrase("Waste Type:", ph));
                        table.DefaultCell.Colspan = 6;
                        table.AddCell(new Phrase(accTranHead.WasteType, pf));
                        table.DefaultCell.Colspan = 1;
                        table.AddCell(new Phrase("EWC Code:", ph));
                        table.DefaultCell.Colspan = 6;
                        table.AddCell(new Phrase(accTranHead.EwcCode, pf));

                        table.DefaultCell.Colspan = 1;
                        table.AddCell(new Phrase("Date", ph));
                        table.AddCell(new Phrase("Ticket", ph));
                        table.AddCell(new Phrase("Reg No", ph));
                        table.AddCell(new Phrase("Container", ph));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase("Tonnes", ph));
                        table.AddCell(new Phrase("Price", ph));
                        table.AddCell(new Phrase("Total", ph));
                        // Only transactions whose Product equals the entry's WasteType are printed
                        // and used for the waste subtotal.
                        var transactions = accTranHead.Transactions.Where(x => x.Product == accTranHead.WasteType).ToList();
                        foreach (var tran in transactions)
                        {
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            table.AddCell(new Phrase(string.Format("{0:dd/MM/yyyy HH:mm}", tran.Date), pf));
                            table.AddCell(new Phrase(tran.Ticket, pf));
                            table.AddCell(new Phrase(tran.RegNo, pf));
                            table.AddCell(new Phrase(tran.Container, pf));
                            table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            // The "#,##0.00" format groups thousands and keeps two decimals, so
                            // 1234.5 is printed as "1,234.50".
                            table.AddCell(new Phrase(string.Format("{0:#,##0.00}", tran.Tonnes), pf));
                            table.AddCell(new Phrase(string.Format("{0:#,##0.00}", tran.UnitPrice), pf));
                            table.AddCell(new Phrase(string.Format("{0:#,##0.00}", tran.TotalPrice), pf));

                        }
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.DefaultCell.Colspan = 4;
                        table.AddCell(new Phrase("Waste Total", ph));
                        table.DefaultCell.Colspan = 1;
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Phrase(string.Format("{0:#,##0.00}", transactions.Sum(x => x.Tonnes)), ph));
                        // The Price column has no total, so a blank cell keeps the row at seven
                        // columns.
                        table.AddCell(new Phrase(" ", pf));
                        table.AddCell(new Phrase(string.Format("{0:#,##0.00}", transactions.Sum(x => x.TotalPrice)), ph));
                        table.DefaultCell.Colspan = 7;
                        table.AddCell(new Phrase(" ", ph));


                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    }
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.DefaultCell.Colspan = 4;
                    table.AddCell(new Phrase("Account Total", ph));
                    table.DefaultCell.Colspan = 1;
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    // Account tonnes come from each entry's TotalTonnes, while the price total
                    // below adds up every transaction of the account's entries, with no Product
                    // filter.
                    table.AddCell(new Phrase(string.Format("{0:#,##0.00}", wasteTypeBreakdown.Sum( x => x.TotalTonnes)), ph));
                    table.AddCell(new Phrase(" ", pf));
                    table.AddCell(new Phrase(string.Format("{0:#,##0.00}", wasteTypeBreakdown.Sum(x => x.Transactions.Sum( y => y.TotalPrice))), ph));
                    table.DefaultCell.Colspan = 7;
                    table.AddCell(new Phrase(" ", ph));
                    // Two full-width blank rows separate one account from the next.
                    table.AddCell(new Phrase(" ", ph));
                }
                table.AddCell(new Phrase(" ", ph));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.DefaultCell.Colspan = 4;
                table.AddCell(new Phrase("Grand Total", ph));
                table.DefaultCell.Colspan = 1;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                // The grand totals add up every transaction in the data, across all accounts and
                // products, with no Product filter.
                table.AddCell(new Phrase(string.Format("{0:#,##0.00}", data.Sum(x => x.Transactions.Sum( y => y.Tonnes))), ph));
                table.AddCell(new Phrase(" ", pf));
                table.AddCell(new Phrase(string.Format("{0:#,##0.00}", data.Sum(x => x.Transactions.Sum(y => y.TotalPrice))), ph));
                // The table is added to the document only after it is fully built, so a failure
                // partway through leaves it out of the document entirely.
                PDFDocument.Add(table);
            }
            catch (System.Exception ex)
            {
                // The exception is passed on to the caller.
                var error = ex.Message;
                throw;
            }


        }
    }
}
