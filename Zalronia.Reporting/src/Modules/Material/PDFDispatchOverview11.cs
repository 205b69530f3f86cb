#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia.Modules.Materials;
using iTextSharp.text;
using iTextSharp.text.pdf;

#endregion

namespace Zalronia.Reporting.Modules.Material
{
    /// <summary>
    ///     Create PDF doc for the dispatch overview report
    /// </summary>
    public class PDFDispatchOverview11 : PDFBase
    {
        /// <summary>
        /// The writer of this instance's document. The nested event class draws with the writer
        /// it is handed.
        /// </summary>
        private PdfWriter pdfWrite;

        private BaseColor textColor = BaseColor.BLACK;

        public PDFDispatchOverview11(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom,
            bool closeWriterOpen)
        {
            // Rotate swaps the A4 dimensions, which gives the landscape layout. Margins are passed
            // in Document's left, right, top, bottom order.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);

            //initialize the memory stream object
            DocumentMemoryStream = new MemoryStream();

            ReportParamaters = new Dictionary<string, string>();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            //define the page event handler
            //for this report the page event
            //will force repeating header blocks for each report page
            pdfWrite.PageEvent = new itsEvents();

            //control open ended writing of the memory stream
            //this is required if the result will play part in a download
            CloseStream = closeWriterOpen;
            // When CloseStream is false, closing the document leaves the memory stream open so the
            // caller can still read it.
            pdfWrite.CloseStream = CloseStream;
        } //constructor

        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        public MemoryStream GeneratePDF(string reportTitle, Dictionary<string, string> paramsValues,
            DispatchOverviewHelper.DispatchOverviewDataOut data)
        {

            //define the report 
            ReportTitle = reportTitle;
            ReportParamaters = paramsValues;

            //open the document for writing
            PDFDocument.Open();

            //write the report description as a paragraph
            if (!String.IsNullOrEmpty(ReportDescription))
            {
                // ReportDescription and ReportGraph are not set in this class; they come from the
                // base class, and each section is skipped when it is empty or null.
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(BaseFont.HELVETICA, 8, Font.NORMAL)));
            }

            //check if there are params to print
            if (ReportParamaters.Count > 0)
            {
                //add the parameters at the top of the report
                foreach (var parameter in ReportParamaters)
                {
                    // Chunks added straight to the document flow onto one line, separated by
                    // spaces, until the line wraps.
                    PDFDocument.Add(new Chunk(parameter.Key + " : " + parameter.Value + "     ", FontFactory.GetFont(BaseFont.HELVETICA, 8, Font.NORMAL)));
                }
            }

            //if there is report description and or params print a blank line
            if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" ")); //print blank line
            }

            //check if there is graph data
            if (ReportGraph != null)
            {
                //render the graph
                //write to the document
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            //generate data rows from the list of data
            GenerateReportData(data);

            //close the doc
            PDFDocument.Close();

            //rewind the memory stream
            if (!CloseStream)
            {
                // Rewound only when the stream is still open; setting Position on a closed
                // MemoryStream throws.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        } //GeneratePDF

        private void GenerateReportData(DispatchOverviewHelper.DispatchOverviewDataOut data)
        {
            try
            {
                PDFDocument.Add(new Paragraph(" "));

                // The weights are also passed to CreateTable, and SetWidths applies the same
                // ratios again here.
                var table = CreateTable(new float[] { 10, 20, 10, 10, 7, 7, 5, 5 }, 4, 0.4f, "black");
                float[] widths = { 10, 20, 10, 10, 7, 7, 5, 5 };

                table.WidthPercentage = 98;
                table.SetWidths(widths);

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                table.AddCell(new Phrase("Outlet", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Address", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("Qty", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Loads", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Cash", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Sch", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                // Groups jobs that share every key field and sums Qty and Loads, giving one
                // printed row per distinct outlet, address, product, order and flag combination.
                // For example, two jobs of 5 and 3 with 1 load each become one row showing 8 and
                // 2.
                var x = from j in data.Jobs
                        group j by new
                        {
                            j.Address,
                            j.AddressLine1,
                            j.AddressLine2,
                            j.Postcode,
                            j.Outlet,
                            j.AccNo,
                            j.Product,
                            j.UnitOfSale,
                            j.UnitOfSaleDesc,
                            j.OrderNo,
                            j.CashSale,
                            j.Scheduled
                        }
                        into g
                        select new
                        {
                            AccNo = g.Key.AccNo,
                            Address = g.Key.Address,
                            AddressLine1 = g.Key.AddressLine1,
                            AddressLine2 = g.Key.AddressLine2,
                            CashSale = g.Key.CashSale,
                            OrderNo = g.Key.OrderNo,
                            Outlet = g.Key.Outlet,
                            Postcode = g.Key.Postcode,
                            Product = g.Key.Product,
                            Scheduled = g.Key.Scheduled,
                            UnitOfSale = g.Key.UnitOfSale,
                            UnitOfSaleDesc = g.Key.UnitOfSaleDesc,
                            Qty = g.Sum(j => j.Qty),
                            Loads = g.Sum(j => j.Loads)
                        };



                foreach (var job in x)
                {
                    // Empty address parts are dropped, so the joined address has no stray commas.
                    var addressparts = new[] { job.Address, job.AddressLine1, job.AddressLine2, job.Postcode }.Where(s => !String.IsNullOrEmpty(s)).ToArray();

                    var font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    table.AddCell(new Phrase(job.Outlet, font));
                    table.AddCell(new Phrase(String.Join(", ", addressparts), font));
                    table.AddCell(new Phrase(job.Product, font));
                    table.AddCell(new Phrase(job.UnitOfSaleDesc, font));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Qty.Value throws if a group's summed quantity is null. The catch below then
                    // passes the error on to the caller.
                    table.AddCell(new Phrase(((double)job.Qty.Value).ToString(), font));
                    table.AddCell(new Phrase(job.Loads.ToString(), font));
                    table.AddCell(new Phrase(job.CashSale ? "Yes" : "No", font));
                    table.AddCell(new Phrase(job.Scheduled ? "Yes" : "No", font));
                }

                PDFDocument.Add(table);
            }
            catch (Exception e)
            {
                // Errors are passed on, so the caller learns that the data table could not be built.
                var exceptionmessage = e.Message;
                throw;
            }

        } //GenerateReportData

        //data class to hold events for page events
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // This uses the writer argument, so it draws with the writer of the document being rendered.
                RenderHeader(document, writer);
            } //events

            public override void OnEndPage(PdfWriter writer, Document document) { RenderFooter(document, writer); }

        } //itsEvents
    } //PDFDispatchOverview
}
