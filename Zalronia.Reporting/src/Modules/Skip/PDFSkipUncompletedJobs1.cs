/*
 * Renders a list of skip job records into a landscape A4 PDF held in memory, using one of two
 * table layouts. The constructor ties a new document, a MemoryStream and a PdfWriter together and
 * registers page events that draw a header as each page starts and a footer as it ends.
 * GeneratePDF then opens the document and writes the optional description, parameter line and
 * graph. It hands the rows to GenerateReportData for the table, closes the document and returns
 * the stream. Each instance yields one PDF, because the document built in the constructor is
 * closed at the end of GeneratePDF.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.IO.Compression;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using System.Data;

namespace Zalronia.Reporting.Modules.Skip
{
    public class PDFSkipUncompletedJobs1 : PDFBase
    {

        /// <summary>
        /// The writer of this instance's document; the page events use the writer they are
        /// given.
        /// </summary>
        private PdfWriter pdfWrite;


        /// <summary>
        /// Name/value pairs printed above the table as "Key : Value". The constructor starts it
        /// empty and GeneratePDF replaces it with its argument, so that argument must not be null.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }
        public ReportData ReportDataHeaderTable { get; set; }
        /// <summary>
        /// Read by CreateTableColumns, which makes one column per entry in its HeaderTitles.
        /// </summary>
        public ReportData Data { get; set; }
        public ReportData ReportDataFooterTable { get; set; }

        private BaseColor textColor = BaseColor.BLACK;

        //constructor
        public PDFSkipUncompletedJobs1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Rotating A4 gives the landscape page. Document takes its margins as left, right,
            // top, bottom, so the padding arguments are passed in that order rather than the order
            // they were received in.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            ReportParamaters = new Dictionary<string, string>();

            //the doc must be assigned to the writer and writer to stream 
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page event is attached before the document is opened, so the first page also
            // gets its header and footer.
            pdfWrite.PageEvent = new itsEvents();

            // When CloseStream is true, the writer closes the MemoryStream when the document is
            // closed; GeneratePDF checks the same flag before touching the stream.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobHelper.SkipJobDetails> data, Dictionary<string, string> reportParamaters)
        {

            // Format "A" selects the twelve-column job layout.
            return GeneratePDF(reportTitle, data, reportParamaters, "A");
        }

        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobHelper.SkipJobDetails> data, Dictionary<string, string> reportParamaters, string outputFormat)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            PDFDocument.Open();

            if (!String.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            if (ReportParamaters.Count > 0)
            {
                foreach (var dic in ReportParamaters)
                {
                    // Chunks are added without line breaks, so all pairs flow along one line, each
                    // followed by five spaces, e.g. "Site : North     Status : Open     ".
                    PDFDocument.Add(new Chunk(dic.Key + " : " + dic.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // The spacer paragraph ends the description and parameter block, and it is left out
            // when neither was written.
            if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                // The graph is drawn at 60% of its size before being added above the table.
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data, outputFormat);

            // Closing the document finishes writing the PDF into the stream. If the writer owns
            // the stream, it is closed too, which is why the position is only reset when
            // CloseStream is false.
            PDFDocument.Close();

            //allows the stream to be re-read
            if (CloseStream != true)
            {
                DocumentMemoryStream.Position = 0;
            }

            // A closed MemoryStream can still give its bytes through ToArray, but it cannot be
            // positioned or read as a stream.
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Adds the single data table to the open document. outputFormat picks the layout, and
        /// every element of data becomes one table row.
        /// </summary>
        private void GenerateReportData(List<SkipJobHelper.SkipJobDetails> data, string outputFormat)
        {
            // Exceptions are passed on to the caller.
            try
            {

                iTextSharp.text.Font txtHeaderFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
                iTextSharp.text.Font txtFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);


                // Only "B" gives the payment layout. "A", any other string and null all fall to
                // the job layout, since a null switch value matches default.
                switch (outputFormat)
                {
                    case "A":
                    default:


                        // The twelve relative widths sum to 170. Each 10 column gets about 5.9% of
                        // the table's 98% page width, and the two 30 name columns about 17.6%
                        // each.
                        PdfPTable ReportTable = CreateTable(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 15, 30, 15, 30 }, 4f, 0.4f, "black");
                        ReportTable.WidthPercentage = 98f;
                        ReportTable.SetWidths(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 15, 30, 15, 30 });

                        //build the header

                        ReportTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // DefaultCell alignment applies only to cells added after it is set, so
                        // the first eight header cells are centred and the last four are
                        // left-aligned.
                        ReportTable.AddCell(new Phrase("Date", txtHeaderFont));
                        ReportTable.AddCell(new Phrase("Ticket No", txtHeaderFont));
                        ReportTable.AddCell(new Phrase("Order No", txtHeaderFont));
                        ReportTable.AddCell(new Phrase("Product", txtHeaderFont));
                        ReportTable.AddCell(new Phrase("Unit", txtHeaderFont));
                        ReportTable.AddCell(new Phrase("Vehicle", txtHeaderFont));
                        ReportTable.AddCell(new Phrase("Nett", txtHeaderFont));
                        ReportTable.AddCell(new Phrase("Cash Sale", txtHeaderFont));

                        //we send this one left aligned
                        ReportTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        ReportTable.AddCell(new Phrase("Delivery No", txtHeaderFont));
                        ReportTable.AddCell(new Phrase("Delivery Name", txtHeaderFont));
                        ReportTable.AddCell(new Phrase("Account No", txtHeaderFont));
                        ReportTable.AddCell(new Phrase("Account Name", txtHeaderFont));

                        //data rows

                        foreach (SkipJobHelper.SkipJobDetails row in data)
                        {
                            // Alignment is reset at the start of each row; otherwise the row's
                            // first cells would inherit the left alignment set for the previous
                            // row's last four.
                            ReportTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            // PdfPTable fills cells left to right and starts a new row after
                            // twelve, so each row must add exactly twelve cells in header order to
                            // keep the columns lined up.
                            ReportTable.AddCell(new Phrase(row.Date, txtFont));
                            ReportTable.AddCell(new Phrase(row.TicketNo, txtFont));
                            ReportTable.AddCell(new Phrase(row.OrderNo, txtFont));
                            ReportTable.AddCell(new Phrase(row.ProductCode, txtFont));
                            ReportTable.AddCell(new Phrase(row.UnitOfSale, txtFont));
                            ReportTable.AddCell(new Phrase(row.Vehicle, txtFont));
                            ReportTable.AddCell(new Phrase(row.Net, txtFont));
                            // The CashSale flag is printed as "Yes" or "No".
                            ReportTable.AddCell(new Phrase((row.CashSale) ? "Yes" : "No", txtFont));

                            //we send this one left aligned
                            ReportTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            ReportTable.AddCell(new Phrase(row.DelliveryAddressNo, txtFont));
                            ReportTable.AddCell(new Phrase(row.DeliveryAddressName, txtFont));
                            ReportTable.AddCell(new Phrase(row.AccountNo, txtFont));
                            ReportTable.AddCell(new Phrase(row.AccountName, txtFont));

                        }

                        // An empty list still adds the table, holding only the header row.
                        PDFDocument.Add(ReportTable);

                        break;
                    case "B":

                        // The eleven widths sum to 120, so each 10 column is a twelfth of the
                        // table and Delivery Name is a sixth.
                        PdfPTable PaymentTable = CreateTable(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 20, 10, 10 }, 4f, 0.4f, "black");
                        PaymentTable.WidthPercentage = 98f;
                        PaymentTable.SetWidths(new float[] { 10, 10, 10, 10, 10, 10, 10, 10, 20, 10, 10 });

                        //build the header

                        PaymentTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // Nothing in this layout switches to left alignment, so every header and
                        // data cell is centred.
                        PaymentTable.AddCell(new Phrase("Date", txtHeaderFont));
                        PaymentTable.AddCell(new Phrase("Ticket No", txtHeaderFont));
                        PaymentTable.AddCell(new Phrase("Product", txtHeaderFont));
                        PaymentTable.AddCell(new Phrase("Unit", txtHeaderFont));
                        PaymentTable.AddCell(new Phrase("Vehicle", txtHeaderFont));
                        PaymentTable.AddCell(new Phrase("Zone", txtHeaderFont));
                        PaymentTable.AddCell(new Phrase("Nett", txtHeaderFont));
                        PaymentTable.AddCell(new Phrase("Gross", txtHeaderFont));
                        PaymentTable.AddCell(new Phrase("Delivery Name", txtHeaderFont));
                        PaymentTable.AddCell(new Phrase("Payment Method", txtHeaderFont));
                        PaymentTable.AddCell(new Phrase("Auth Code", txtHeaderFont));


                        //data rows

                        foreach (SkipJobHelper.SkipJobDetails row in data)
                        {
                            PaymentTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            PaymentTable.AddCell(new Phrase(row.Date, txtFont));
                            PaymentTable.AddCell(new Phrase(row.TicketNo, txtFont));
                            PaymentTable.AddCell(new Phrase(row.ProductCode, txtFont));
                            PaymentTable.AddCell(new Phrase(row.UnitOfSale, txtFont));
                            PaymentTable.AddCell(new Phrase(row.Vehicle, txtFont));
                            PaymentTable.AddCell(new Phrase(row.Zone, txtFont));
                            PaymentTable.AddCell(new Phrase(row.Net, txtFont));
                            // The Gross column shows PaymentTotal as currency in the current
                            // culture; e.g. 12.5 becomes "£12.50" under en-GB.
                            PaymentTable.AddCell(new Phrase(String.Format("{0:C}", row.PaymentTotal), txtFont));
                            PaymentTable.AddCell(new Phrase(row.DeliveryAddressName, txtFont));
                            PaymentTable.AddCell(new Phrase(row.PaymentTypeString, txtFont));
                            PaymentTable.AddCell(new Phrase(row.PaymentAuthenticationCode, txtFont));
                        }

                        PDFDocument.Add(PaymentTable);

                        break;
                }

            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                // The bare throw keeps the original stack trace.
                throw;
            }


        }

        /// <summary>
        /// Builds an empty DataTable with one column per entry in Data.HeaderTitles, named by
        /// index: three titles give columns "0", "1" and "2". Data and its HeaderTitles must be set
        /// first.
        /// </summary>
        public DataTable CreateTableColumns()
        {
            DataTable table = new DataTable();
            for (int i = 0; i != Data.HeaderTitles.Length; i++)
            {
                table.Columns.Add(i.ToString());
            }
            return table;
        }

        /// <summary>
        /// Works like CreateTableColumns, but takes its column count from the given ReportData's
        /// HeaderTitles.
        /// </summary>
        public DataTable CreateHeaderTableColumns(ReportData dataTable)
        {
            DataTable table = new DataTable();
            for (int i = 0; i != dataTable.HeaderTitles.Length; i++)
            {
                table.Columns.Add(i.ToString());
            }
            return table;
        }


        /// <summary>
        /// Describes a tabular block as a DataSet of rows plus column widths and titles. FontSize
        /// is 6 until it is set.
        /// </summary>
        public class ReportData
        {
            public DataSet Report { get; set; }

            private int _fontSize = 6;
            public float[] HeaderWidths { get; set; }
            public string[] HeaderTitles { get; set; }
            public int FontSize { get { return _fontSize; } set { _fontSize = value; } }
        }

        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Uses the writer parameter, so it draws on the document being built.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {

                RenderHeader(document, writer);


            }

            /// <summary>
            /// Called as each page is finished, so the footer is drawn after that page's content.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);

            }

        }

    }
}
