/*
 * Renders skip order groups into a landscape A4 PDF held in memory, with one table per group. The
 * constructor ties a new document, a MemoryStream and a PdfWriter together and registers page
 * events that add a header as each page starts and a footer as it ends. GeneratePDF takes no
 * parameter dictionary and reads ReportParamaters as already set. It writes the description,
 * parameter line and graph, then has GenerateReportData add a table and total row for each group,
 * closes the document and returns the stream.
 */
using System;
using System.Collections.Generic;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;

using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;

namespace Zalronia.Reporting.Modules.Skip
{
    public class PDFSkipsOnSite : PDFBase
    {

        /// <summary>
        /// The writer of this instance's document; the page events use the writer they are
        /// given.
        /// </summary>
        private PdfWriter pdfWrite;


        /// <summary>
        /// Printed above the tables as "Key : Value" pairs. GeneratePDF has no argument for them,
        /// so they must be filled in before it is called.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }

        private BaseColor textColor = BaseColor.BLACK;

        //constructor
        public PDFSkipsOnSite(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes its margins as left, right, top, bottom, so the padding arguments are
            // reordered to match.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            ReportParamaters = new Dictionary<string, string>();

            //the doc must be assigned to the writer and writer to stream 
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Attached before the document is opened, so the first page also gets its header and
            // footer.
            pdfWrite.PageEvent = new itsEvents();

            CloseStream = closeWriterOpen;
            // With CloseStream true, the writer closes the MemoryStream at Document.Close, and
            // GeneratePDF then leaves its position alone.
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<SkipOrderHelper.SkipOrderProductsOut> data)
        {
            ReportTitle = reportTitle;
            PDFDocument.Open();

            if (!String.IsNullOrEmpty(ReportDescription))
            {
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            if (ReportParamaters.Count > 0)
            {
                foreach (var dic in ReportParamaters)
                {
                    // The pairs flow along one line, each followed by five spaces.
                    PDFDocument.Add(new Chunk(dic.Key + " : " + dic.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            if (!String.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                // Written only when a description or parameter line came before it.
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }

            GenerateReportData(data);

            // Closing the document finishes writing the PDF into the stream.
            PDFDocument.Close();

            //allows the stream to be re-read
            if (CloseStream != true)
            {
                // Rewinding lets the caller read the PDF from its first byte.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Adds one table per element of data, each followed by two blank paragraphs; an empty list
        /// adds only the leading blank paragraph.
        /// </summary>
        private void GenerateReportData(List<SkipOrderHelper.SkipOrderProductsOut> data)
        {
            // Any failure here is passed on to the caller.
            try
            {
                PDFDocument.Add(new Paragraph(" "));


                foreach (SkipOrderHelper.SkipOrderProductsOut orderProducts in data)
                {


                    // The ten relative widths sum to 120, so Delivery gets a quarter of the table
                    // and each other column a twelfth.
                    PdfPTable H3Table = CreateTable(new float[] { 10, 10, 10, 10, 30, 10, 10, 10, 10, 10 }, 4f, 0.4f, "black");
                    H3Table.WidthPercentage = 98f;
                    H3Table.SetWidths(new float[] { 10, 10, 10, 10, 30, 10, 10, 10, 10, 10 });


                    //build the header

                    H3Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Order No and Taken Date are centred, the three address columns are
                    // left-aligned and the remaining five are centred; each data row below repeats
                    // this pattern.
                    H3Table.AddCell(new Phrase("Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    H3Table.AddCell(new Phrase("Taken Date", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    H3Table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    H3Table.AddCell(new Phrase("Account Code", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    H3Table.AddCell(new Phrase("Address No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    H3Table.AddCell(new Phrase("Delivery", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    H3Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    H3Table.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    H3Table.AddCell(new Phrase("Waste Type", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    H3Table.AddCell(new Phrase("Last Job Status", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    H3Table.AddCell(new Phrase("Last Job Type", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    H3Table.AddCell(new Phrase("Last Job Ticket No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    // Each item adds exactly ten cells, matching the ten columns, so the cells
                    // wrap into one row per item.
                    foreach (SkipOrderHelper.SkipOrderProduct orderProduct in orderProducts.Items)
                    {

                        iTextSharp.text.Font txtFonttxtTypeDate = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                        H3Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        H3Table.AddCell(new Phrase(orderProduct.OrderNo, txtFonttxtTypeDate));
                        // Shows LastJobDateTaken as a short date in the current culture, or an
                        // empty cell when it has no value.
                        H3Table.AddCell(new Phrase(orderProduct.LastJobDateTaken.HasValue ? orderProduct.LastJobDateTaken.Value.ToShortDateString() : "", txtFonttxtTypeDate));

                        H3Table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        H3Table.AddCell(new Phrase(orderProduct.AccountCode, txtFonttxtTypeDate));
                        H3Table.AddCell(new Phrase(orderProduct.AddressNo, txtFonttxtTypeDate));
                        string deliveryName = orderProduct.DeliveryName;
                        // The first delivery line is appended only when present: name A with line
                        // B gives "A, B"; otherwise the name stands alone.
                        if (!String.IsNullOrEmpty(orderProduct.DeliveryLine1))
                        {
                            deliveryName = deliveryName + ", " + orderProduct.DeliveryLine1;
                        }
                        H3Table.AddCell(new Phrase(deliveryName, txtFonttxtTypeDate));

                        H3Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        H3Table.AddCell(new Phrase(orderProduct.Product, txtFonttxtTypeDate));

                        H3Table.AddCell(new Phrase(orderProduct.WasteTypeCode, txtFonttxtTypeDate));


                        H3Table.AddCell(new Phrase(orderProduct.LastJobStatus, txtFonttxtTypeDate));

                        H3Table.AddCell(new Phrase(orderProduct.LastJobType, txtFonttxtTypeDate));
                        H3Table.AddCell(new Phrase(orderProduct.LastJobTicketNo.ToString(), txtFonttxtTypeDate));

                    }

                    H3Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // The total shows the group's Products value rather than a count of the rows
                    // above, in a bold cell spanning all ten columns so it closes the table as one
                    // row.
                    PdfPCell valcell = new PdfPCell(new Phrase("Total Products: " + orderProducts.Products.ToString(), FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    valcell.Colspan = 10;
                    H3Table.AddCell(valcell);
                    H3Table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    PDFDocument.Add(H3Table);

                    // Two blank paragraphs separate one group's table from the next.
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));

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
        /// Renders the header and the footer through the event's own writer.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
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
