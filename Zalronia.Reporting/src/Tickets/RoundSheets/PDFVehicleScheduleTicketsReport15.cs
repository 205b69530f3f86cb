/*
 * Renders a list of vehicle schedules into an in-memory A4 PDF, one schedule per page. Each page
 * shows a three-part heading, a vehicle/driver/haulier strip and a bordered job table with one row
 * per job. The constructor builds the document, the writer and the stream, and attaches the nested
 * page-event class, which stamps a footer on each page as it ends. GeneratePDF opens the document,
 * lets GenerateReportData add the content, closes it and returns the stream. The document, stream,
 * close flag and table helper are inherited from PDFBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Drawing.Imaging;
using Zalronia.Core;
using ZalroniaStoreDatabase;
using Document = iTextSharp.text.Document;
using Zalronia.DataBase;
using static FenbeNia.VehicleScheduleHelper;


namespace Zalronia.Reporting.Tickets.RoundSheets
{
    public class PDFVehicleScheduleTicketsReport15 : PDFBase
    {
        private PdfWriter pdfWrite;

        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }


        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// The paddings reach Document as margins in left, right, top, bottom order, which differs
        /// from this constructor's parameter order. closeWriterOpen goes into CloseStream and onto
        /// the writer. When it is true, closing the document also closes the MemoryStream; when it
        /// is false, the stream stays open for reading.
        /// </summary>
        public PDFVehicleScheduleTicketsReport15(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// The result is the stream created in the constructor. With CloseStream false, the
        /// position is rewound to 0 so a reader starts at the PDF header. With CloseStream true,
        /// the stream comes back closed and only ToArray-style access still works.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<ScheduleDetails> data)
        {
            PDFDocument.Open();
            // iText refuses to close a document with no content, so an empty list still yields one
            // page holding a blank phrase.
            if (data.Count == 0)
                PDFDocument.Add(new Phrase(" "));
            GenerateReportData(data);
            PDFDocument.Close();

            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<ScheduleDetails> schedules)
        {
            try
            {
                // Each schedule ends with NewPage, so every schedule starts on its own page. iText
                // ignores NewPage on a page with nothing on it, so no blank page follows the last
                // schedule.
                foreach (var schedule in schedules)
                {
                    Font labelFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
                    Font bigTableData = FontFactory.GetFont("Helvetica", 12, Font.BOLD, BaseColor.BLACK);
                    // The heading row uses three equal columns (30:30:30) across 98% of the text
                    // width, holding the company name, the title and the schedule's date.
                    PdfPTable headerTb = CreateTable(new float[] { 30, 30, 30 }, 4, 0, "none");
                    headerTb.WidthPercentage = 98;
                    headerTb.SetWidths(new float[] { 30, 30, 30 });
                    headerTb.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    headerTb.AddCell(new Phrase("Example Haulage Ltd", labelFont));
                    headerTb.AddCell(new Phrase("** Scheduling : Driver Schedule **", labelFont));
                    headerTb.AddCell(new Phrase("Date   " + schedule.Date, labelFont));

                    PDFDocument.Add(headerTb);
                    // A blank 2-point phrase leaves a thin gap between tables.
                    PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));

                    // The label/value widths of 10:20 repeat three times. AddCell(Phrase) copies
                    // DefaultCell at the moment of the call, so alignment is flipped before each
                    // cell: labels align right and the 12-point values align left.
                    PdfPTable scheduleTb = CreateTable(new float[] { 10, 20, 10, 20, 10, 20 }, 4, 0, "none");
                    scheduleTb.WidthPercentage = 98;
                    scheduleTb.SetWidths(new float[] { 10, 20, 10, 20, 10, 20 });
                    scheduleTb.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    scheduleTb.AddCell(new Phrase("Vehicle: ", labelFont));
                    scheduleTb.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    scheduleTb.AddCell(new Phrase(schedule.Vehicle, bigTableData));
                    scheduleTb.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    scheduleTb.AddCell(new Phrase("Driver: ", labelFont));
                    scheduleTb.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    scheduleTb.AddCell(new Phrase(schedule.Driver, bigTableData));
                    scheduleTb.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    scheduleTb.AddCell(new Phrase("Haulier: ", labelFont));
                    scheduleTb.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    scheduleTb.AddCell(new Phrase(schedule.HaulierRef, bigTableData));


                    PDFDocument.Add(scheduleTb);
                    PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));


                    // The job table has a thin black grid. SetWidths runs after CreateTable, so
                    // the widths in force are 15:70:50, giving the Pick Up column the largest
                    // share. The first row holds the headings.
                    PdfPTable jobsTb = CreateTable(new float[] { 15, 50, 70 }, 4, 0.4F, "black");
                    jobsTb.WidthPercentage = 98;
                    jobsTb.SetWidths(new float[] { 15, 70, 50 });
                    jobsTb.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    jobsTb.AddCell(new Phrase("Ticket No", labelFont));
                    jobsTb.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    jobsTb.AddCell(new Phrase("Pick Up", labelFont));
                    jobsTb.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    jobsTb.AddCell(new Phrase("Product", labelFont));
                    

                    // Each job adds exactly three cells, one per column, so each job fills one
                    // table row.
                    foreach (var job in schedule.Jobs)
                    {

                        Font bigTableText = FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK);
                        jobsTb.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // The ticket cell stacks the ticket number, a blank line, an "Order No"
                        // caption and the indented order number.
                        jobsTb.AddCell(new Phrase(job.TicketNo.ToString() + "\n\nOrder No\n   " + job.OrderNo, bigTableText));
                        jobsTb.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // The pick-up cell holds the outlet name, then the customer code and name,
                        // then the address with its continuation lines indented by spaces. A null
                        // part concatenates as an empty string, so an empty address line still
                        // takes up a line.
                        jobsTb.AddCell(new Phrase(job.OutletName
                                                            + "\nCustomer: " + job.AccountCode + "  " + job.AccountName
                                                            + "\nAddress:   " + job.DeliveryAddressNo
                                                            + " " + job.DeliveryAddressShort
                                                            + "\n                 " + job.DeliveryAddressLine1
                                                            + "\n                 " + job.DeliveryAddressLine2
                                                            + "\n                 " + job.DeliveryAddressLine3
                                                            + "\n                 " + job.DeliveryAddressLine4
                                                            + " " + job.DeliveryAddressPostcode
                                                            , bigTableText));

                        jobsTb.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // Rate shows the HaulierRate of the first entry in job.Products to two
                        // decimals, so 12.5 prints as 12.50. With no products, the line reads
                        // "Rate: " with nothing after it.
                        jobsTb.AddCell(new Phrase(job.Product + " " + job.ProductDescription
                                    + "\nLoad: " + job.Qty.ToString()
                                    + "\nRate: " + (job.Products.Any() ? string.Format("{0:0.00}", job.Products.First().HaulierRate) : "")
                                    + "\nRadial: " + job.Zone
                                    + "\nNotes: " + job.ShortNotes, bigTableText));

                    }


                    PDFDocument.Add(jobsTb);
                    PDFDocument.NewPage();
                }

            }
            catch (Exception ex)
            {
                var error = ex.Message;
                // The bare throw passes the same exception on with its stack trace intact.
                throw;
            }
        }


        /// <summary>
        /// This handler is set on the writer in the constructor. iText calls OnEndPage as each page
        /// completes, so every page, including the last, gets the footer.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }



            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // Footer
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(20, 10);
                // The font is Helvetica in CP1252, not embedded, and it is created again at every
                // page end.
                BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                cb.SetFontAndSize(bf, 7);

                // DateTime.Now is read at each page end and formatted with the current culture's
                // short date pattern.
                cb.ShowText("Created : " + System.DateTime.Now.ToShortDateString());
                cb.EndText();

                PdfContentByte cb2 = writer.DirectContent;
                cb2.BeginText();
                cb2.SetTextMatrix(document.PageSize.Width - 60, 10);
                cb2.SetFontAndSize(bf, 7);
                int pageN = writer.PageNumber;
                cb2.ShowText("Page : " + writer.PageNumber.ToString());

                cb2.EndText();

                PdfContentByte cb3 = writer.DirectContent;
                cb3.BeginText();
                cb3.SetTextMatrix((document.PageSize.Width / 2) - 120, 10);
                cb3.SetFontAndSize(bf, 7);
                cb3.ShowText(CopyRightText);
                cb3.EndText();

                PdfAction action1 = new PdfAction(new Uri(CopyRightUrl));
                cb3.SetAction(action1, (document.PageSize.Width / 2) - 120, 5, (document.PageSize.Width / 2) + 150, 15);

                // Footer Rectangle
                Rectangle rect = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
                rect.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(rect);
            }
        }
    }
}
