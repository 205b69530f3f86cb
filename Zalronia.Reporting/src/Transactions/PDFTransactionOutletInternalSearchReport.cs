/*
 * Builds a landscape A4 PDF of outlet transactions in an in-memory stream. The constructor ties a
 * PdfWriter and a page-event handler to the document and stream. GeneratePDF should then run once:
 * it opens the document, writes the description, the parameter line and any graph, passes the rows
 * to GenerateReportData for the table, and closes the document. The per-call financial-columns
 * choice decides whether the table has eight or twelve columns.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia.Finance.Payment;
using static FenbeNia.Transactions.TransactionOutletHelper;

namespace Zalronia.Reporting.Transactions
{
    public class PDFTransactionOutletInternalSearchReport : PDFBase
    {

        /// <summary>
        /// The writer of this instance, as in PDFTransactionsReport.
        /// </summary>
        private PdfWriter pdfWrite;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }


        private BaseColor textColor = BaseColor.BLACK;
        private bool DisplayFinancialColumns = true;


        /// <summary>
        /// Document takes margins in the order left, right, top, bottom, so paddingRight is passed
        /// before paddingTop. The page event is attached before GeneratePDF opens the document, so
        /// it is in place for the first page.
        /// </summary>
        public PDFTransactionOutletInternalSearchReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents() as IPdfPageEvent;
            // When true, the writer closes DocumentMemoryStream along with the document. When
            // false, the stream stays open for the caller.
            CloseStream = closeWriterOpen;

            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// A null displayFinancialColumns shows the financial columns. reportParamaters must not
        /// be null.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<TransactionOutletOut> data, Dictionary<string, string> reportParamaters, bool? displayFinancialColumns, string companyName)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            CompanyName = companyName;
            // The choice is kept in a field because GenerateReportData reads it both when it
            // builds the table and for every row.
            DisplayFinancialColumns = displayFinancialColumns.HasValue ? displayFinancialColumns.Value : true;

            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
            }


            // Each parameter is an inline Chunk ending in five spaces, so the parameters run on as
            // one wrapping line. For example, {"Outlet":"A","Status":"Open"} gives "Outlet : A
            // Status : Open     ".
            if (ReportParamaters.Count > 0)
            {
                foreach (var item in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
                }
            }

            // A blank paragraph ends that run of chunks and leaves a gap before the graph or
            // table.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            //Add report Data
            GenerateReportData(data);


            PDFDocument.Close();

            // A closed MemoryStream cannot be repositioned, so the stream is rewound to 0 only
            // when the writer left it open.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0L;
            }

            return DocumentMemoryStream;
        }



        /// <summary>
        /// Exceptions are passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<TransactionOutletOut> data)
        {

            try
            {
                Font fontBolder = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
                Font font = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);


                PDFDocument.Add(new Paragraph(" "));


                // Widths are relative weights. The twelve sum to 114, so Product gets 14/114,
                // about 12%, of a table that spans 98% of the width between the margins.
                PdfPTable table = CreateTable(new float[] { 10f, 10f, 10f, 6f, 8f, 14f, 6f, 10f, 10f, 10f, 10f, 10f }, 4f, 0.4f, "black");

                //define a table
                table.SetWidths(new float[] { 10f, 10f, 10f, 6f, 8f, 14f, 6f, 10f, 10f, 10f, 10f, 10f });

                // Without the financial columns, the table is rebuilt with the first eight widths
                // (sum 74, Product about 19%). This matches the eight cells each row adds below,
                // so cells stay under their headings.
                if (!DisplayFinancialColumns)
                {
                    table = CreateTable(new float[] { 10f, 10f, 10f, 6f, 8f, 14f, 6f, 10f }, 4f, 0.4f, "black");
                    table.SetWidths(new float[] { 10f, 10f, 10f, 6f, 8f, 14f, 6f, 10f });
                }



                table.WidthPercentage = 98f;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                table.AddCell(new Phrase("Ticket No", fontBolder));
                table.AddCell(new Phrase("Date", fontBolder));
                table.AddCell(new Phrase("Account Code", fontBolder));
                table.AddCell(new Phrase("Outlet", fontBolder));
                table.AddCell(new Phrase("Container", fontBolder));
                table.AddCell(new Phrase("Product", fontBolder));
                table.AddCell(new Phrase("Unit", fontBolder));
                table.AddCell(new Phrase("Qty", fontBolder));

                if (DisplayFinancialColumns)
                {
                    table.AddCell(new Phrase("Unit Price", fontBolder));
                    table.AddCell(new Phrase("Gross Price", fontBolder));
                    table.AddCell(new Phrase("Payment Taken", fontBolder));
                    table.AddCell(new Phrase("Payment Type", fontBolder));
                }

                // An empty list gives only the heading row.
                foreach (var d in data)
                {
                    table.AddCell(new Phrase(d.TicketNo, font));
                    // A missing date gives an empty cell.
                    table.AddCell(new Phrase(d.Date.HasValue ? d.Date.Value.ToShortDateString() : "", font));
                    table.AddCell(new Phrase(d.AccountCode, font));
                    table.AddCell(new Phrase(d.Outlet, font));
                    table.AddCell(new Phrase(d.Container, font));
                    table.AddCell(new Phrase(d.Product, font));
                    table.AddCell(new Phrase(d.Unit, font));
                    table.AddCell(new Phrase(d.Qty.ToString(), font));

                    if (DisplayFinancialColumns)
                    {
                        // {0:C} uses the current culture's currency symbol and decimals.
                        table.AddCell(new Phrase(String.Format("{0:C}", d.UnitPrice), font));
                        table.AddCell(new Phrase(String.Format("{0:C}", d.GrossPrice), font));
                        table.AddCell(new Phrase(String.Format("{0:C}", d.PaymentTaken), font));
                        table.AddCell(new Phrase(d.PaymentType.HasValue ? PaymentHelper.GetPaymentType(d.PaymentType.Value) : "", font));
                    }
                }

                PDFDocument.Add(table);


            }
            catch (Exception ex)
            {
                var asd = ex.Message;
                throw;
            }


        }



        /// <summary>
        /// Handles the start and end of each page. RenderHeader and RenderFooter are reached
        /// without a report instance, so they work only from the document and writer handed to
        /// them.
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


    }
}
