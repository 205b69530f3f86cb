/*
 * Builds a landscape A4 dispatch overview PDF in memory, with one block per material job: a
 * summary row, then one sub-row per job item. The constructor binds a PdfWriter and the itsEvents
 * page handler to the document and stream. GeneratePDF opens the document, prints the description,
 * the parameter line and the optional graph, has GenerateReportData add the table, and then closes
 * the document. Every row is built on a 13-column grid, and each sub-row's colspans must add up to
 * 13 to keep the cells aligned under the header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Data.SqlClient;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Zalronia.Core;
using FenbeNia;
using ZalroniaStoreDatabase;
using Document = iTextSharp.text.Document;
using static FenbeNia.MaterialJobHelper;


namespace Zalronia.Reporting.Modules.Material
{
    public class PDFDispatchOverview : PDFBase
    {
        private PdfWriter pdfWrite;

        /// <summary>
        /// Starts as an empty dictionary but is replaced by GeneratePDF's argument; each pair is
        /// printed inline as "key : value".
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }

        public Dictionary<int, string> ReportDataHeaders { get; set; }

        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }

        private BaseColor textColor = BaseColor.BLACK;

        public PDFDispatchOverview(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Margins are passed to Document in left, right, top, bottom order, which differs from
            // the constructor's parameter order.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            ReportParamaters = new Dictionary<string, string>();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page event is set before Open, so the first page also gets its header.
            pdfWrite.PageEvent = new itsEvents();
            // When true, the writer closes the memory stream as the document closes; when false,
            // the stream is left open and rewound in GeneratePDF.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, Dictionary<string, string> paramsValues, List<MaterialJobDetails> data)
        {
            ReportTitle = reportTitle;
            ReportParamaters = paramsValues;

            PDFDocument.Open();

            if (!String.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // paramsValues must not be null, since Count is read here; an empty dictionary just
            // omits the parameter line.
            if (ReportParamaters.Count > 0)
            {
                foreach (var pair in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(pair.Key + " : " + pair.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // The blank paragraph ends the inline parameter chunks, but only when a description or
            // parameters were printed.
            if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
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

            // Only an open stream can be rewound; this lets the caller read the PDF from the
            // start.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// The writer calls these on every page, drawing the shared PDFBase header at the start of
        /// each page and the footer at its end.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }

        /// <summary>
        /// Writes one table for all jobs. Each job gives a 13-column summary row, then one sub-row
        /// per job item, then a blank bordered separator cell. The table is added to the document
        /// only after every job has been processed.
        /// </summary>
        private void GenerateReportData(List<MaterialJobDetails> data)
        {
            try
            {
                // Adds a gap between the header area and the table.
                PDFDocument.Add(new Paragraph(" "));

                // 8pt bold is used for column headings and the "Items:" marker, 7pt bold for the
                // item labels, and 7pt normal for values.
                Font boldFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
                Font boldStandard = FontFactory.GetFont("Helvetica", 7f, Font.BOLD, BaseColor.BLACK);
                Font itemFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                // Thirteen relative widths summing to 119; Address spans columns three to five
                // (8+22+8 = 38/119, about 32% of the table's width).
                PdfPTable table = CreateTable(new float[] { 8, 10, 8, 22, 8, 10, 10, 10, 8, 8, 7, 5, 5 }, 4f, 0.4f, "black");
                table.WidthPercentage = 98;

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("Outlet", boldFont));
                table.AddCell(new Phrase("Acc No", boldFont));

                // Explicit PdfPCell objects carry their own colspan, padding and border and ignore
                // DefaultCell settings, so the three-column Address cell is styled here.
                PdfPCell addressCell = new PdfPCell(new Phrase("Address", boldFont));
                addressCell.Colspan = 3;
                addressCell.Padding = 4;
                addressCell.BorderWidth = 0.2f;
                table.AddCell(addressCell);

                table.AddCell(new Phrase("Order No", boldFont));

                // DefaultCell.Colspan affects each Phrase cell added while it is set, so it is
                // reset to 1 straight after Zone; otherwise every later cell would also span two
                // columns.
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Phrase("Zone", boldFont));
                table.DefaultCell.Colspan = 1;

                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(new Phrase("Time Est", boldFont));
                table.AddCell(new Phrase("Time On Site", boldFont));
                table.AddCell(new Phrase("Cash", boldFont));
                table.AddCell(new Phrase("Sch", boldFont));
                table.AddCell(new Phrase("Haul Req'd", boldFont));

                // For each job the summary row uses the same 13-column layout as the heading row.
                foreach (var item in data)
                {
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase(item.Outlet, itemFont));
                    table.AddCell(new Phrase(item.AccountNo, itemFont));

                    string address = string.Join(", ", (new string[] { item.DeliveryAddressName, item.DeliveryAddressLine1, item.DeliveryAddressLine2, item.DeliveryAddressPostcode }).Where(s => !String.IsNullOrEmpty(s)).ToArray());
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    PdfPCell addCell = new PdfPCell(new Phrase(address, itemFont));
                    addCell.Colspan = 3;
                    addCell.Padding = 4;
                    addCell.BorderWidth = 0.2f;
                    table.AddCell(addCell);

                    table.AddCell(new Phrase(item.CustomerOrderNo, itemFont));

                    table.DefaultCell.Colspan = 2;
                    // The zone prints as code and description, e.g. "Z1 - North", across two
                    // columns.
                    table.AddCell(new Phrase(String.Format("{0} - {1}", item.ZoneCode, item.ZoneDesc), itemFont));
                    table.DefaultCell.Colspan = 1;

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(new Phrase(item.TimeEstimate, itemFont));
                    table.AddCell(new Phrase(item.Time, itemFont));
                    table.AddCell(new Phrase(item.CashSale ? "Yes" : "No", itemFont));
                    table.AddCell(new Phrase(item.Scheduled ? "Yes" : "No", itemFont));
                    table.AddCell(new Phrase(item.HaulageRequired ? "Yes" : "No", itemFont));

                    // These two strings are cleared after the first item, so "Items:" and the
                    // ticket and order numbers appear only on a job's first item row. A job with
                    // no items gets no sub-rows, and JobItems must not be null.
                    string style = "Items:";
                    string orderAndTicket = String.Format("T: {0}    O: {1}", item.TicketNo, item.OrderNo);
                    foreach (MaterialJobItemOut jobItem in item.JobItems)
                    {
                        // Each sub-row totals 13 columns: a blank cell, the marker, four label and
                        // value pairs (8 cells) and a three-column order/ticket cell.
                        table.AddCell("");
                        table.AddCell(new Phrase(style, boldFont));
                        style = "";

                        PdfPCell productCell = new PdfPCell(new Phrase(new Phrase("Product:", boldStandard)));
                        productCell.Padding = 4;
                        productCell.BorderWidth = 0.2f;
                        // A label cell drops its right border and its value cell drops its left
                        // border, so each label and value pair reads as one boxed field.
                        productCell.BorderWidthRight = 0;
                        productCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(productCell);

                        PdfPCell productValueCell = new PdfPCell(new Phrase(String.Format("{0} - {1}", jobItem.ProductCode, jobItem.Product), itemFont));
                        productValueCell.Padding = 4;
                        productValueCell.BorderWidth = 0.2f;
                        productValueCell.BorderWidthLeft = 0;
                        table.AddCell(productValueCell);

                        PdfPCell penCell = new PdfPCell(new Phrase(new Phrase("Pen:", boldStandard)));
                        penCell.Padding = 4;
                        penCell.BorderWidth = 0.2f;
                        penCell.BorderWidthRight = 0;
                        penCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(penCell);

                        PdfPCell penValueCell = new PdfPCell(new Phrase(jobItem.Pen, itemFont));
                        penValueCell.Padding = 4;
                        penValueCell.BorderWidth = 0.2f;
                        penValueCell.BorderWidthLeft = 0;
                        table.AddCell(penValueCell);

                        PdfPCell unitCell = new PdfPCell(new Phrase(new Phrase("Unit:", boldStandard)));
                        unitCell.Padding = 4;
                        unitCell.BorderWidth = 0.2f;
                        unitCell.BorderWidthRight = 0;
                        unitCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(unitCell);

                        PdfPCell unitValueCell = new PdfPCell(new Phrase(jobItem.UnitOfSale, itemFont));
                        unitValueCell.Padding = 4;
                        unitValueCell.BorderWidth = 0.2f;
                        unitValueCell.BorderWidthLeft = 0;
                        table.AddCell(unitValueCell);

                        PdfPCell qtyCell = new PdfPCell(new Phrase(new Phrase("Qty:", boldStandard)));
                        qtyCell.Padding = 4;
                        qtyCell.BorderWidth = 0.2f;
                        qtyCell.BorderWidthRight = 0;
                        qtyCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(qtyCell);

                        // A null quantity prints as "0". Converting to double drops trailing
                        // zeros, so 2.50 prints as "2.5".
                        PdfPCell qtyValueCell = new PdfPCell(new Phrase(((double)(jobItem.Qty ?? 0)).ToString(), itemFont));
                        qtyValueCell.Padding = 4;
                        qtyValueCell.BorderWidth = 0.2f;
                        qtyValueCell.BorderWidthLeft = 0;
                        table.AddCell(qtyValueCell);

                        // The order/ticket cell spans the last three columns; Colspan is set back
                        // to 1 afterwards so the next sub-row's cells are single width.
                        table.DefaultCell.Colspan = 3;
                        table.AddCell(new Phrase(orderAndTicket, itemFont));
                        orderAndTicket = "";

                        table.DefaultCell.Colspan = 1;
                    }

                    // A blank bordered cell after each job's rows separates it from the next job.
                    PdfPCell spaceCell = new PdfPCell(new Phrase(" ", itemFont));
                    spaceCell.Colspan = 14;
                    spaceCell.BorderWidth = 0.2f;
                    table.AddCell(spaceCell);
                }

                PDFDocument.Add(table);
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                throw;
            }
        }
    }
}
