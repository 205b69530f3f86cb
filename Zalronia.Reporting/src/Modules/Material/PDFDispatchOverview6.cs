/*
 * Builds a landscape A4 dispatch overview PDF in memory from a list of material jobs, keeping them
 * in the order given. The constructor ties one iTextSharp document and writer to a MemoryStream
 * and registers page events that draw the shared header and footer. GeneratePDF opens the
 * document, writes the description, the parameter text and an optional graph, then calls
 * GenerateReportData and closes the document. The table has 14 columns: a job row with the vehicle
 * in its own column, one row per item with product, pen, unit and quantity, and a blank spacer row
 * after each job.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia;
using static FenbeNia.MaterialJobHelper;

namespace Zalronia.Reporting.Modules.Material
{
    public class PDFDispatchOverview6 : PDFBase
    {
        //Paramets passed through from the reporting form

        private PdfWriter pdfWrite;

        /// <summary>
        /// Shown above the table as "key : value" text; it starts empty and is replaced by the
        /// dictionary passed to GeneratePDF.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }

        public Dictionary<int, string> ReportDataHeaders { get; set; }

        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }

        BaseColor textColor = BaseColor.BLACK;


        //Report parameters will be last
        public PDFDispatchOverview6(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // A4 rotated gives a landscape page for the 14-column table; Document expects margins
            // as left, right, top, bottom, hence the reordered arguments.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            ReportParamaters = new Dictionary<string, string>();

            //Get the writer and add events for slovenly headers and footers
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Registered before the document is opened in GeneratePDF, so the first page's events
            // are covered as well.
            pdfWrite.PageEvent = new itsEvents();
            //Set the close stream variable
            CloseStream = closeWriterOpen;
            // True makes the writer close DocumentMemoryStream when the document closes; false
            // keeps it open so GeneratePDF can rewind it and return it readable.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// paramsValues must be non-null, since its Count is read after it replaces
        /// ReportParamaters. Content must be added between Open and Close in the order it should
        /// appear; Close completes the last page and flushes the PDF into the stream, and an
        /// exception from table building leaves before Close runs.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, Dictionary<string, string> paramsValues, List<MaterialJobDetails> data)
        {
            ReportTitle = reportTitle;
            ReportParamaters = paramsValues;

            //Open Document for writing
            PDFDocument.Open();

            //add report description if not empty
            if (!string.IsNullOrEmpty(ReportDescription))
            {
                // The trailing blank lines separate the description from the parameter text that
                // follows.
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8F, Font.NORMAL)));
            }

            if (ReportParamaters.Count > 0)
            {               
                foreach (KeyValuePair<string, string> item in ReportParamaters)
                {
                    // Each pair is a Chunk, so the pairs run along one line five spaces apart and
                    // wrap at the margin, e.g. {Outlet: A, Zone: B} gives "Outlet : A     Zone : B
                    // ".
                    PDFDocument.Add(new Chunk(item.Key + " : " + item.Value + "     ", FontFactory.GetFont("Helvetica", 8F, Font.NORMAL)));
                }
            }
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                // Ends the parameter line and leaves a gap, but only when a description or
                // parameters were written, so the graph or table otherwise starts at the top of
                // the page.
                PDFDocument.Add(new Paragraph(" "));
            }

            //check if the graph image is null
            if (ReportGraph != null)
            {
                //scale the graph down to 60%
                ReportGraph.ScalePercent(60f);
                // The graph is scaled to 60 percent of its size and placed between the parameters
                // and the table.
                PDFDocument.Add(ReportGraph);
            }
            //Add the grid / table
            GenerateReportData(data);


            //Cose PDF Document
            PDFDocument.Close();

            //Writer will close stream flag can be set to true if we require the stream disposed automatiaclly
            if (!CloseStream)
            { 
                //Set position back to 0
                DocumentMemoryStream.Position = 0;
            }

            // When CloseStream is false the stream is rewound to position 0 first, so reading
            // starts at the beginning of the PDF.
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Assembles the full table, then adds it to the already opened document; GeneratePDF
        /// closes the document afterwards.
        /// </summary>
        private void GenerateReportData(List<MaterialJobDetails> data)
        {
            try
            {
                //Create Empty Paragraph
                PDFDocument.Add(new Paragraph(" "));
                
                // headerFont is for the column headers and the Items label, headerItemFont for the
                // Product, Pen, Unit and Qty labels, and itemFont, 7 points normal, for every
                // value.
                Font headerFont = FontFactory.GetFont("Helvetica", 8F, Font.BOLD, BaseColor.BLACK);
                Font headerItemFont = FontFactory.GetFont("Helvetica", 7F, Font.BOLD, BaseColor.BLACK);
                Font itemFont = FontFactory.GetFont("Helvetica", 7F, Font.NORMAL, BaseColor.BLACK);

                // Fourteen widths; the header fills them as 1+1+1+3+1+2+5 = 14 (Outlet, Reg., Acc
                // No, Address over three, Order No, Zone over two, five single columns), and job,
                // item and spacer rows also total 14.
                PdfPTable pdfPTable = CreateTable(new float[] { 8f, 8f, 10f, 8f, 22f, 8f, 10f, 10f, 10f, 8f, 8f, 7f, 5f, 5f}, 4f, 0.4F, "black");
                pdfPTable.WidthPercentage = 98;
                pdfPTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                pdfPTable.AddCell(new Phrase("Outlet", headerFont));              
                pdfPTable.AddCell(new Phrase("Reg.", headerFont));
                pdfPTable.AddCell(new Phrase("Acc No", headerFont));
                var address = new PdfPCell(new Phrase("Address", headerFont));
                // An explicit cell gives the address header its three-column span, padding and
                // border without changing DefaultCell.
                address.Colspan = 3;
                address.Padding = 4;
                address.BorderWidth = 0.2f;
                pdfPTable.AddCell(address);
                pdfPTable.AddCell(new Phrase("Order No", headerFont));
                // Cells added from a Phrase copy DefaultCell, so Colspan is 2 only while Zone is
                // added; if it were not reset, later default cells would each span two columns and
                // the rows would no longer line up.
                pdfPTable.DefaultCell.Colspan = 2;
                pdfPTable.AddCell(new Phrase("Zone", headerFont));
                pdfPTable.DefaultCell.Colspan = 1;
                // Centre alignment covers the time and Yes/No columns and stays on through the
                // item rows until the next job row switches back to left.
                pdfPTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                pdfPTable.AddCell(new Phrase("Time Est", headerFont));
                pdfPTable.AddCell(new Phrase("Job Time", headerFont));
                pdfPTable.AddCell(new Phrase("Cash", headerFont));
                pdfPTable.AddCell(new Phrase("Sch", headerFont));
                pdfPTable.AddCell(new Phrase("Haul Req'd", headerFont));

                //Misc vars for the loops
                string itemHeader;
                string itemValueFirstRow;

                PdfPCell footerCell;

                //place all the code from the materials
                foreach (MaterialJobDetails obj in data)
                {
                    pdfPTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    pdfPTable.AddCell(new Phrase(obj.Outlet, itemFont));
                    // The vehicle goes in the Reg. column of the job row, so item rows leave that
                    // position for the Items label.
                    pdfPTable.AddCell(new Phrase(obj.Vehicle, itemFont));
                    pdfPTable.AddCell(new Phrase(obj.AccountNo, itemFont));
                    // Null or empty address parts are skipped before joining, so "A", "", "B", "C"
                    // becomes "A, B, C".
                    string address3 = String.Join(", ", new string[] { obj.DeliveryAddressName, obj.DeliveryAddressLine1, obj.DeliveryAddressLine2, obj.DeliveryAddressPostcode }.Where(s => !string.IsNullOrEmpty(s)).ToArray());
                    pdfPTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    var address3cell = new PdfPCell(new Phrase(address3, itemFont));
                    address3cell.Colspan = 3;
                    address3cell.Padding = 4;
                    address3cell.BorderWidth = 0.2f;
                    pdfPTable.AddCell(address3cell);

                    // Order No holds the customer's order number; the ticket and internal order
                    // numbers appear in the first item row instead.
                    pdfPTable.AddCell(new Phrase(obj.CustomerOrderNo, itemFont));

                    pdfPTable.DefaultCell.Colspan = 2;
                    pdfPTable.AddCell(new Phrase(string.Format("{0} - {1}", obj.ZoneCode, obj.ZoneDesc), itemFont));
                    pdfPTable.DefaultCell.Colspan = 1;
                    pdfPTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;                   

                    // The estimated and actual times are printed as given, with no parsing or
                    // reformatting.
                    pdfPTable.AddCell(new Phrase(obj.TimeEstimate, itemFont));
                    pdfPTable.AddCell(new Phrase(obj.Time, itemFont));
                    pdfPTable.AddCell(new Phrase(obj.CashSale ? "Yes" : "No", itemFont));
                    pdfPTable.AddCell(new Phrase(obj.Scheduled ? "Yes" : "No", itemFont));
                    pdfPTable.AddCell(new Phrase(obj.HaulageRequired ? "Yes" : "No", itemFont));

                    // Printed only in the first item row of the job; cleared straight after so
                    // later item rows show an empty cell there.
                    itemHeader = "Items:";
                    // This holds ticket and order numbers for the trailing four columns of the
                    // job's first item row only.
                    itemValueFirstRow = string.Format("T: {0}    O: {1}", obj.TicketNo, obj.OrderNo);

                    //for each job item           
                    foreach (var item in obj.JobItems)
                    {                        
                        // Leaves the Outlet column blank on item rows, so each item row lines up
                        // under its job.
                        pdfPTable.AddCell("");
                        pdfPTable.AddCell(new Phrase(itemHeader, headerFont));

                        itemHeader = "";
                        //item description 

                        var cellItemDescriptionLabel = new PdfPCell(new Phrase(new Phrase("Product:", headerItemFont)));
                        cellItemDescriptionLabel.Padding = 4;
                        cellItemDescriptionLabel.BorderWidth = 0.2f;
                        cellItemDescriptionLabel.BorderWidthRight = 0;
                        cellItemDescriptionLabel.HorizontalAlignment = Element.ALIGN_RIGHT;
                        pdfPTable.AddCell(cellItemDescriptionLabel);

                        // The description takes a single column here, giving item rows
                        // 1+1+1+1+1+1+1+1+1+1+4 = 14 columns.
                        var cellItemDescription = new PdfPCell(new Phrase(string.Format("{0} - {1}", item.ProductCode, item.Product), itemFont));
                        cellItemDescription.Padding = 4;
                        cellItemDescription.BorderWidth = 0.2f;
                        cellItemDescription.BorderWidthLeft = 0;
                        pdfPTable.AddCell(cellItemDescription);

                        //item pen 
                        var cellItemPenLabel = new PdfPCell(new Phrase(new Phrase("Pen:", headerItemFont)));
                        cellItemPenLabel.Padding = 4;
                        cellItemPenLabel.BorderWidth = 0.2f;
                        cellItemPenLabel.BorderWidthRight = 0;
                        cellItemPenLabel.HorizontalAlignment = Element.ALIGN_RIGHT;
                        pdfPTable.AddCell(cellItemPenLabel);

                        // The item's pen value is printed as text next to its label.
                        var cellItemPen = new PdfPCell(new Phrase(item.Pen, itemFont));
                        cellItemPen.Padding = 4;
                        cellItemPen.BorderWidth = 0.2f;
                        cellItemPen.BorderWidthLeft = 0;
                        pdfPTable.AddCell(cellItemPen);

                        //item unit 
                        var cellItemUnitLabel = new PdfPCell(new Phrase(new Phrase("Unit:", headerItemFont)));
                        cellItemUnitLabel.Padding = 4;
                        cellItemUnitLabel.BorderWidth = 0.2f;
                        cellItemUnitLabel.BorderWidthRight = 0;
                        cellItemUnitLabel.HorizontalAlignment = Element.ALIGN_RIGHT;
                        pdfPTable.AddCell(cellItemUnitLabel);

                        var cellItemUnit = new PdfPCell(new Phrase(item.UnitOfSale, itemFont));
                        cellItemUnit.Padding = 4;
                        cellItemUnit.BorderWidth = 0.2f;
                        cellItemUnit.BorderWidthLeft = 0;
                        pdfPTable.AddCell(cellItemUnit);

                        //item quantity 
                        var cellItemQtyLabel = new PdfPCell(new Phrase(new Phrase("Qty:", headerItemFont)));
                        cellItemQtyLabel.Padding = 4;
                        cellItemQtyLabel.BorderWidth = 0.2f;
                        cellItemQtyLabel.BorderWidthRight = 0;
                        cellItemQtyLabel.HorizontalAlignment = Element.ALIGN_RIGHT;
                        pdfPTable.AddCell(cellItemQtyLabel);

                        // GetValueOrDefault turns a missing quantity into 0; the double is
                        // formatted with the current culture, so 2.5 can print as "2,5".
                        var cellItemQty = new PdfPCell(new Phrase(((double)item.Qty.GetValueOrDefault()).ToString(), itemFont));
                        cellItemQty.Padding = 4;
                        cellItemQty.BorderWidth = 0.2f;
                        cellItemQty.BorderWidthLeft = 0;
                        pdfPTable.AddCell(cellItemQty);

                        // Raised to 4 only for the ticket/order cell and set back to 1 right
                        // after, so the next job row's default cells span one column each.
                        pdfPTable.DefaultCell.Colspan = 4;
                        pdfPTable.AddCell(new Phrase(itemValueFirstRow, itemFont));
                        // After it is cleared, later item rows of the same job still add an empty
                        // four-column cell, so their layout matches the first row.
                        itemValueFirstRow = "";
                        pdfPTable.DefaultCell.Colspan = 1;
                    }

                    //Add a spacing row at end of job
                    footerCell = new PdfPCell(new Phrase(" ", itemFont));
                    // Spans all 14 columns, giving one blank bordered row between jobs.
                    footerCell.Colspan = 14;
                    footerCell.BorderWidth = 0.2f;
                    pdfPTable.AddCell(footerCell);
                }

                // Added once all rows exist; iTextSharp splits the table across pages, and the
                // page events draw header and footer on each page.
                PDFDocument.Add(pdfPTable);
            }
            catch (Exception ex)
            {
                string x = ex.Message;
                // The bare throw rethrows with the original stack trace, and GeneratePDF then
                // exits without closing the document.
                throw;
            }
        }

        //Page events that render the header and footer
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {                
                // Called as every page begins, drawing the common header via PDFBase.RenderHeader.
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {                
                // Called as every page finishes, including the final page on Close, drawing the
                // common footer.
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
