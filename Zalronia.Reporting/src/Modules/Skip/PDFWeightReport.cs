/*
 * Builds a landscape A4 weight report PDF in memory, either as one detail table per product group
 * or as a single summary table. The constructor ties a document, a writer and a page-event handler
 * to a new MemoryStream. GeneratePDF opens the document and writes the optional description, the
 * parameters and the graph. It then calls GenerateReportData, whose showTransactionItems flag
 * picks the layout, and closes the document. The handler draws a header as each page starts and a
 * footer as it ends. The stream is returned to the caller and is rewound first when CloseStream is
 * false.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.HtmlControls;
using FenbeNia.Transactions;

namespace Zalronia.Reporting.Modules.Skip
{
    public class PDFWeightReport : PDFBase
    {
        /// <summary>
        /// Each instance holds its own writer; the page events use the writer argument they are
        /// given.
        /// </summary>
        PdfWriter pdfWrite;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// The Document constructor takes its margins as left, right, top, bottom, hence the
        /// reordered arguments. When closeWriterOpen is true, closing the document also closes the
        /// memory stream.
        /// </summary>
        public PDFWeightReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// reportParamaters must not be null, as its Count is read unconditionally. Open has to
        /// come before any Add and Close after the last one. Close finishes writing the PDF into
        /// DocumentMemoryStream.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(string reportTitle, List<TransactionReportHelper.GroupedHeaderOut> data, Dictionary<string, string> reportParamaters, bool showTransactionItems)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;

            PDFDocument.Open();

            if (!String.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
            }

            if (ReportParamaters.Count > 0)
            {
                // Chunks run together on one line as "Key : Value" separated by five spaces.
                foreach (KeyValuePair<string, string> reportParameter in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(reportParameter.Key + " : " + reportParameter.Value + "     ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
                }
            }
            // A single blank paragraph follows the description and parameter block, and only when
            // something was written.
            if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data, showTransactionItems);

            PDFDocument.Close();
            // The open stream is left at its end after writing, so it is rewound to 0 before it is
            // returned.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception from building the tables is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<TransactionReportHelper.GroupedHeaderOut> data, bool showTransactionItems)
        {
            try
            {
                // In detail mode each group gets its own table listing every transaction, followed
                // by a totals cell. Otherwise one table holds one totals row per group.
                if (showTransactionItems)
                {
                    foreach (TransactionReportHelper.GroupedHeaderOut item in data)
                    {
                        // Twelve relative widths give twelve columns, with the address columns
                        // widest. The same array goes to CreateTable and SetWidths.
                        PdfPTable pdfTableItems = CreateTable(new float[] { 10f, 10f, 25f, 30f, 8f, 10f, 10f, 15f, 6f, 10f, 10f, 10f }, 4, 0.4f, "black");
                        pdfTableItems.WidthPercentage = 98;
                        pdfTableItems.SetWidths(new float[] { 10f, 10f, 25f, 30f, 8f, 10f, 10f, 15f, 6f, 10f, 10f, 10f });
                        pdfTableItems.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                        // DefaultCell alignment is read each time a cell is added from a Phrase,
                        // so it is switched between cells. Date is centred, AccountNo and the two
                        // address columns are left-aligned, and the rest are centred.
                        pdfTableItems.AddCell(new Phrase("Date", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        pdfTableItems.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        pdfTableItems.AddCell(new Phrase("AccountNo", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        pdfTableItems.AddCell(new Phrase("Address Name", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        pdfTableItems.AddCell(new Phrase("Address Line1", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        pdfTableItems.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        pdfTableItems.AddCell(new Phrase("Ticket No", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        pdfTableItems.AddCell(new Phrase("Quantity", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        pdfTableItems.AddCell(new Phrase("Product", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        pdfTableItems.AddCell(new Phrase("TicketType", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        pdfTableItems.AddCell(new Phrase("Unit", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        pdfTableItems.AddCell(new Phrase("Tare", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        pdfTableItems.AddCell(new Phrase("Gross", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        pdfTableItems.AddCell(new Phrase("Nett", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                        // Each transaction fills one twelve-cell row in header order, with the
                        // same alignment switching as the header. A null Quantity, Tare, Gross or
                        // Net weight leaves an empty cell.
                        foreach (TransactionReportHelper.TransactionItemOut transaction in item.Transactions)
                        {
                            Font fontRow = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

                            pdfTableItems.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            pdfTableItems.AddCell(new Phrase(transaction.Date, fontRow));
                            pdfTableItems.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            pdfTableItems.AddCell(new Phrase(transaction.AccountNo, fontRow));
                            pdfTableItems.AddCell(new Phrase(transaction.AccountName, fontRow));
                            pdfTableItems.AddCell(new Phrase(transaction.AddressLine1, fontRow));
                            pdfTableItems.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            pdfTableItems.AddCell(new Phrase(transaction.TicketNo.ToString(), fontRow));
                            pdfTableItems.AddCell(new Phrase((transaction.Quantity.HasValue ? transaction.Quantity.ToString() : ""), fontRow));
                            pdfTableItems.AddCell(new Phrase(transaction.Product, fontRow));
                            pdfTableItems.AddCell(new Phrase(transaction.TicketType, fontRow));
                            pdfTableItems.AddCell(new Phrase(transaction.UnitofSale, fontRow));
                            pdfTableItems.AddCell(new Phrase((transaction.TareWeight.HasValue ? transaction.TareWeight.ToString() : ""), fontRow));
                            pdfTableItems.AddCell(new Phrase((transaction.GrossWeight.HasValue ? transaction.GrossWeight.Value.ToString() : ""), fontRow));
                            pdfTableItems.AddCell(new Phrase((transaction.NetWeight.HasValue ? transaction.NetWeight.ToString() : ""), fontRow));
                        }


                        pdfTableItems.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // The group's totals go into one cell as a single line, such as "Product:
                        // X, No of Transactions: 4, Tare Weight: …". Padding is set on the cell
                        // itself because a PdfPCell added directly keeps its own settings rather
                        // than those of DefaultCell.
                        PdfPCell cell = new PdfPCell(new Phrase("Product: " + item.GroupedName + ", No of Transactions: " + item.Quantity + ", Tare Weight: " + item.TareWeight +
                            ", Gross Weight: " + item.GrossWeight + ", Net Weight: " + item.NetWeight, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                        cell.Colspan = 13;
                        cell.Padding = 10;
                        pdfTableItems.AddCell(cell);
                        pdfTableItems.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                        // Each group's table is added as soon as it is built, so the groups follow
                        // one another down the pages.
                        PDFDocument.Add(pdfTableItems);
                    }
                }
                else
                {
                    // The summary layout has six columns, with the product name widest.
                    PdfPTable pdfTableItems = CreateTable(new float[] { 30f, 10f, 10f, 10f, 10f, 10f }, 4, 0.4f, "black");
                    pdfTableItems.WidthPercentage = 98;
                    pdfTableItems.SetWidths(new float[] { 30f, 10f, 10f, 10f, 10f, 10f });
                    pdfTableItems.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    pdfTableItems.AddCell(new Phrase("Product", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    pdfTableItems.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    pdfTableItems.AddCell(new Phrase("No of Transactions", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    pdfTableItems.AddCell(new Phrase("Tare Weight", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    pdfTableItems.AddCell(new Phrase("Gross Weight", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    pdfTableItems.AddCell(new Phrase("Net Weight", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                    pdfTableItems.AddCell(new Phrase("Avg Net Weight", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));


                    // One row per group. Null tare, gross, net and average weights show "0" here,
                    // whereas the detail layout leaves nulls blank.
                    foreach (TransactionReportHelper.GroupedHeaderOut item in data)
                    {
                        Font fontRow = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

                        pdfTableItems.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        pdfTableItems.AddCell(new Phrase(item.GroupedName, fontRow));
                        pdfTableItems.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        pdfTableItems.AddCell(new Phrase(item.Quantity.ToString(), fontRow));
                        pdfTableItems.AddCell(new Phrase((item.TareWeight.HasValue ? item.TareWeight.ToString() : "0"), fontRow));
                        pdfTableItems.AddCell(new Phrase((item.GrossWeight.HasValue ? item.GrossWeight.ToString() : "0"), fontRow));
                        pdfTableItems.AddCell(new Phrase((item.NetWeight.HasValue ? item.NetWeight.ToString() : "0"), fontRow));
                        pdfTableItems.AddCell(new Phrase((item.NetAvgWeight.HasValue ? item.NetAvgWeight.ToString() : "0"), fontRow));
                    }

                    PDFDocument.Add(pdfTableItems);
                }

                // Both layouts end with a blank paragraph after their tables.
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception exc)
            {
                string message = exc.Message;
                // A bare throw re-raises the caught exception with its original stack trace.
                throw;
            }
        }


        /// <summary>
        /// The handler is attached in the constructor. iText calls OnStartPage as each page begins
        /// and OnEndPage as it finishes, so pages added when a table breaks also get a header and a
        /// footer.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Uses the writer argument, as the footer call below does.
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
    }
}
