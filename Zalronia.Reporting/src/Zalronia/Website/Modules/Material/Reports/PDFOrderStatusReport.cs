/*
 * Renders an A4 order status PDF into an in-memory stream using iTextSharp and members inherited
 * from PDFBase. The constructor sets up the document and binds a PdfWriter to
 * DocumentMemoryStream. GeneratePDF then opens the document, writes the title and one block per
 * order, and closes it so the finished PDF is in the stream it returns. Each order block is an
 * eight-column account header framed by a one-cell border table, followed by a twelve-column
 * detail table in which every item takes four rows.
 */
using Zalronia.Reporting;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;

namespace Zalronia.Website.Modules.Material.Reports
{
    public class PDFOrderStatusReport : PDFBase
    {
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        public static int CurrentRecord = 0;
        public PdfWriter pdfWrite;
        /// <summary>
        /// Data cells use black Helvetica at the inherited TableContentFontSize; header cells use
        /// the inherited TableHeaderFont.
        /// </summary>
        Font TableDataFont       = FontFactory.GetFont("Helvetica", TableContentFontSize, BaseColor.BLACK);
        Font TableDataFontBold   = FontFactory.GetFont("Helvetica", TableContentFontSize, Font.BOLD, BaseColor.BLACK);
        Font TableDataFontLarger = FontFactory.GetFont("Helvetica", TableContentFontSize + 1, BaseColor.BLACK);

        /// <summary>
        /// Both overrides have empty bodies, so the handler attached in the constructor adds
        /// nothing at page start or end.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }
        }

        public PDFOrderStatusReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // iTextSharp's Document takes margins as left, right, top, bottom, while this
            // constructor receives them as left, top, right, bottom, hence the reordered
            // arguments.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new System.IO.MemoryStream();
            // The writer has to be bound before PDFDocument.Open so that everything added is
            // written into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When this is false, closing the document leaves DocumentMemoryStream open so a
            // caller can still read it; when true, the stream is closed along with the document.
            pdfWrite.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Open, content, then Close must run in that order, because Close completes the PDF in the
        /// stream. The title shows dateFor in the current culture's default format, time included.
        /// </summary>
        public MemoryStream GeneratePDF(IOrderedQueryable<FenbeNia.MaterialOrderHelper.OrderStatus> data, DateTime dateFor)
        {
            ReportTitle = "Order Status Report - " + dateFor.ToString();
            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();

            return DocumentMemoryStream;
        }

        #region internal functions

        /// <summary>
        /// Orders are enumerated once, in the order the query gives, producing a header, a border
        /// table, a detail table and a blank spacer for each.
        /// </summary>
        private void GenerateReportData(IOrderedQueryable<FenbeNia.MaterialOrderHelper.OrderStatus> data)
        {
            PDFDocument.Add(new Paragraph(ReportTitle));
            // A blank paragraph leaves a line between the title and the first order.
            PDFDocument.Add(new Paragraph(" "));

            foreach (var oneOrder in data)
            {
                // Eight header labels followed by eight values fill exactly two rows of this
                // eight-column table; the width array must keep eight entries to match.
                var reportDataTable = CreateTable(new float[8], 4f, .4f, "black");
                reportDataTable.SetTotalWidth(new float[] { 8f, 15f, 15f, 15f, 10f, 10f, 10f, 8f });
                reportDataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // Default cells have no border and an off-white background, so the only frame is
                // the grey border of the wrapping cell built below.
                reportDataTable.DefaultCell.Border = 0;
                reportDataTable.DefaultCell.BackgroundColor = new BaseColor(255, 255, 240);

                reportDataTable.AddCell(new Phrase("Account No", TableHeaderFont));
                reportDataTable.AddCell(new Phrase("Account Name", TableHeaderFont));
                reportDataTable.AddCell(new Phrase("Address Name", TableHeaderFont));
                reportDataTable.AddCell(new Phrase("Address", TableHeaderFont));
                reportDataTable.AddCell(new Phrase("Postcode", TableHeaderFont));
                reportDataTable.AddCell(new Phrase("Zone Code", TableHeaderFont));
                reportDataTable.AddCell(new Phrase("Zone", TableHeaderFont));
                reportDataTable.AddCell(new Phrase("Miles", TableHeaderFont));

                reportDataTable.AddCell(new Phrase(oneOrder.AccountNo, TableDataFont));
                reportDataTable.AddCell(new Phrase(oneOrder.AccountName, TableDataFont));
                reportDataTable.AddCell(new Phrase(oneOrder.AddressName, TableDataFont));
                // The four address lines are always joined with ", ", so blank lines still leave
                // separators, e.g. "1 High St, , , ".
                reportDataTable.AddCell(new Phrase(string.Format("{0}, {1}, {2}, {3}", oneOrder.AddressLine1, oneOrder.AddressLine2, oneOrder.AddressLine3, oneOrder.AddressLine4), TableDataFont));
                reportDataTable.AddCell(new Phrase(oneOrder.Postcode, TableDataFont));
                reportDataTable.AddCell(new Phrase(oneOrder.ZoneCode, TableDataFont));
                reportDataTable.AddCell(new Phrase(oneOrder.ZoneName, TableDataFont));
                // A missing mileage prints as an empty cell.
                reportDataTable.AddCell(new Phrase(oneOrder.Miles.HasValue ? oneOrder.Miles.Value.ToString() : "", TableDataFont));

                // do a full outlay around the table adding another table
                PdfPCell borderCell = new PdfPCell();
                borderCell.AddElement(reportDataTable);
                borderCell.BorderWidthBottom = 0.5f;
                borderCell.BorderWidthLeft = 0.5f;
                borderCell.BorderWidthTop = 0.5f;
                borderCell.BorderWidthRight = 0.5f;
                borderCell.BorderColor = new BaseColor(226,226,226);
                // A one-column table at 100% width holding that single cell makes the header table
                // span the page inside a 0.5-point grey border.
                PdfPTable borderTable = new PdfPTable(1);
                borderTable.WidthPercentage = 100;
                borderTable.AddCell(borderCell);

                PDFDocument.Add(borderTable);

                // Every row of this table takes twelve cells; the headers fill the first row.
                var detailTable = CreateTable(new float[12], 4f, .4f, "black");
                detailTable.SetTotalWidth(new float[] { 10f, 12f, 10f, 10f, 20f, 13f, 10f, 10f, 10f, 12f, 10f, 10f });
                detailTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                detailTable.DefaultCell.Border = 0;

                detailTable.AddCell(new Phrase("Order No", TableHeaderFont));
                detailTable.AddCell(new Phrase("Cust Order No", TableHeaderFont));
                detailTable.AddCell(new Phrase("Outlet", TableHeaderFont));
                detailTable.AddCell(new Phrase("Prod Code", TableHeaderFont));
                detailTable.AddCell(new Phrase("Prod Desc", TableHeaderFont));
                detailTable.AddCell(new Phrase("Pen", TableHeaderFont));
                detailTable.AddCell(new Phrase("Time Loading", TableHeaderFont));
                detailTable.AddCell(new Phrase("Time Reqd", TableHeaderFont));
                detailTable.AddCell(new Phrase("Qty Reqd", TableHeaderFont));
                detailTable.AddCell(new Phrase("Totals", TableHeaderFont));
                detailTable.AddCell(new Phrase("(For Date)", TableHeaderFont));
                detailTable.AddCell(new Phrase("(Overall)", TableHeaderFont));

                foreach (var item in oneOrder.Items)
                {
                    detailTable.AddCell(new Phrase(item.OrderNo, TableDataFont));
                    detailTable.AddCell(new Phrase(item.CustomerOrderNo, TableDataFont));
                    detailTable.AddCell(new Phrase(item.OutletCode, TableDataFont));
                    detailTable.AddCell(new Phrase(item.ProductCode, TableDataFont));
                    detailTable.AddCell(new Phrase(item.ProductDescription, TableDataFont));
                    detailTable.AddCell(new Phrase(item.Pen, TableDataFont));
                    detailTable.AddCell(new Phrase(item.TimeLoading, TableDataFont));
                    detailTable.AddCell(new Phrase(item.TimeReqd, TableDataFont));
                    // A missing required quantity or ordered total prints as "0.00".
                    detailTable.AddCell(new Phrase(item.QtyReqd.HasValue ? item.QtyReqd.Value.ToString() : "0.00", TableDataFont));
                    detailTable.AddCell(new Phrase("Ordered", TableHeaderFont));
                    detailTable.AddCell(new Phrase(item.TotalOrderedForDate.HasValue ? item.TotalOrderedForDate.ToString() : "0.00", TableDataFont));
                    detailTable.AddCell(new Phrase(item.TotalOrdered.HasValue ? item.TotalOrdered.ToString() : "0.00", TableDataFont));

                    // Do next line
                    detailTable.DefaultCell.Colspan = 9;
                    // The nine-column blank span plus the label and two totals make twelve cells,
                    // so Scheduled, Completed and Outstanding each start a new row with the label
                    // under Totals and the values under (For Date) and (Overall). Colspan must go
                    // back to 1 straight after, or every later default cell would span nine
                    // columns.
                    detailTable.AddCell("");
                    detailTable.DefaultCell.Colspan = 1;
                    detailTable.AddCell(new Phrase("Scheduled", TableHeaderFont));
                    detailTable.AddCell(new Phrase(item.TotalScheduledForDate.ToString(), TableDataFont));
                    detailTable.AddCell(new Phrase(item.TotalScheduled.ToString(), TableDataFont));

                    // Do next line
                    detailTable.DefaultCell.Colspan = 9;
                    detailTable.AddCell("");
                    detailTable.DefaultCell.Colspan = 1;
                    detailTable.AddCell(new Phrase("Completed", TableHeaderFont));
                    detailTable.AddCell(new Phrase(item.TotalCompletedForDate.ToString(), TableDataFont));
                    detailTable.AddCell(new Phrase(item.TotalCompleted.ToString(), TableDataFont));

                    // Do next line
                    detailTable.DefaultCell.Colspan = 9;
                    detailTable.AddCell("");
                    detailTable.DefaultCell.Colspan = 1;
                    detailTable.AddCell(new Phrase("Outstanding", TableHeaderFont));
                    detailTable.AddCell(new Phrase(item.TotalOutstandingForDate.ToString(), TableDataFont));
                    detailTable.AddCell(new Phrase(item.TotalOutstanding.ToString(), TableDataFont));

                }

                PDFDocument.Add(detailTable);

                // A blank paragraph separates one order's block from the next.
                PDFDocument.Add(new Paragraph(" "));
            }
        }

        
        #endregion
    }
}
