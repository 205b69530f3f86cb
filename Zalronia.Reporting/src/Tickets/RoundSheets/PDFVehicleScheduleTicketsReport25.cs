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
    public class PDFVehicleScheduleTicketsReport25 : PDFBase
    {
        private PdfWriter pdfWrite;

        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        /// <summary>
        /// OpsType is set only by GeneratePDF. Skip gives "Vehicle Type" and "Product" columns. Any
        /// other value gives a "Container" heading filled from job.Product and a "Waste Type"
        /// column.
        /// </summary>
        private OperationJobType OpsType;

        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Margins reach Document in left, right, top, bottom order. closeWriterOpen decides
        /// whether closing the document also closes the MemoryStream: when it is true the stream is
        /// closed, and when it is false the stream stays open.
        /// </summary>
        public PDFVehicleScheduleTicketsReport25(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// OpsType is assigned first, since the layout reads it throughout. The stream from the
        /// constructor is returned. It is rewound to 0 only when it was left open, because a closed
        /// MemoryStream has no readable position.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<ScheduleDetails> data, OperationJobType opsType)
        {
            OpsType = opsType;
            PDFDocument.Open();
            // A document with no content cannot be closed by iText, so an empty list gets one page
            // with a blank phrase.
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
                // Every schedule ends with NewPage, and iText skips NewPage on an empty page, so
                // the last schedule leaves no blank page behind.
                foreach (var schedule in schedules)
                {
                    Font labelFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);

                    PDFDocument.Add(new Phrase("Vehicle Schedule", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    // Six equal columns take three label/value pairs per row, so the eighteen
                    // cells form three rows. The first row holds date, vehicle and driver. The
                    // second holds start time, start mileage and defects completed. The third
                    // holds end time, end mileage and fuel used.
                    PdfPTable scheduleTb = CreateTable(new float[] { 10, 10, 10, 10, 10, 10 }, 4, 0, "none");
                    scheduleTb.WidthPercentage = 98;
                    scheduleTb.SetWidths(new float[] { 10, 10, 10, 10, 10, 10 });
                    scheduleTb.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    scheduleTb.AddCell(new Phrase("Date", labelFont));
                    scheduleTb.AddCell(new Phrase(schedule.Date, labelFont));
                    scheduleTb.AddCell(new Phrase("Vehicle", labelFont));
                    scheduleTb.AddCell(new Phrase(schedule.Vehicle, labelFont));
                    scheduleTb.AddCell(new Phrase("Driver", labelFont));
                    scheduleTb.AddCell(new Phrase(schedule.Driver, labelFont));

                    scheduleTb.AddCell(new Phrase("Start Time", labelFont));
                    // Each blank value box gets a 0.04-point grey border to mark where to write,
                    // and the width goes back to 0 right after. Because AddCell(Phrase) copies
                    // DefaultCell at each call, the order of these settings decides which cells
                    // get a border.
                    scheduleTb.DefaultCell.BorderWidth = 0.04F;
                    scheduleTb.DefaultCell.BorderColor = BaseColor.GRAY;
                    scheduleTb.AddCell(new Phrase(" ", labelFont));
                    scheduleTb.DefaultCell.BorderWidth = 0;
                    scheduleTb.AddCell(new Phrase("Start Mileage", labelFont));
                    scheduleTb.DefaultCell.BorderWidth = 0.04F;
                    scheduleTb.DefaultCell.BorderColor = BaseColor.GRAY;
                    scheduleTb.AddCell(new Phrase(" ", labelFont));
                    scheduleTb.DefaultCell.BorderWidth = 0;
                    scheduleTb.AddCell(new Phrase("Defects Completed", labelFont));
                    scheduleTb.DefaultCell.BorderWidth = 0.04F;
                    scheduleTb.DefaultCell.BorderColor = BaseColor.GRAY;
                    scheduleTb.AddCell(new Phrase(" ", labelFont));
                    scheduleTb.DefaultCell.BorderWidth = 0;

                    scheduleTb.AddCell(new Phrase("End Time", labelFont));
                    scheduleTb.DefaultCell.BorderWidth = 0.04F;
                    scheduleTb.DefaultCell.BorderColor = BaseColor.GRAY;
                    scheduleTb.AddCell(new Phrase(" ", labelFont));
                    scheduleTb.DefaultCell.BorderWidth = 0;
                    scheduleTb.AddCell(new Phrase("End Mileage", labelFont));
                    scheduleTb.DefaultCell.BorderWidth = 0.04F;
                    scheduleTb.DefaultCell.BorderColor = BaseColor.GRAY;
                    scheduleTb.AddCell(new Phrase(" ", labelFont));
                    scheduleTb.DefaultCell.BorderWidth = 0;
                    scheduleTb.AddCell(new Phrase("Fuel Used", labelFont));
                    scheduleTb.DefaultCell.BorderWidth = 0.04F;
                    scheduleTb.DefaultCell.BorderColor = BaseColor.GRAY;
                    scheduleTb.AddCell(new Phrase(" ", labelFont));
                    scheduleTb.DefaultCell.BorderWidth = 0;

                    PDFDocument.Add(scheduleTb);
                    PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));


                    // The relative widths 15:35:20:10:15:20:15:15 total 145, so the address column
                    // takes about a quarter of the 98% table width. The grid is thin and black,
                    // and the first row holds the headings.
                    PdfPTable jobsTb = CreateTable(new float[] { 15, 35, 20, 10, 15, 20, 15, 15 }, 4, 0.4F, "black");
                    jobsTb.WidthPercentage = 98;
                    jobsTb.SetWidths(new float[] { 15, 35, 20, 10, 15, 20, 15, 15 });
                    jobsTb.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    jobsTb.AddCell(new Phrase("Ticket No", labelFont));
                    jobsTb.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    jobsTb.AddCell(new Phrase("Address", labelFont));
                    jobsTb.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // The heading text must match the cell chosen for each job further down:
                    // vehicle type for Skip, product otherwise.
                    if (OpsType == OperationJobType.Skip)
                        jobsTb.AddCell(new Phrase("Vehicle Type", labelFont));
                    else
                        jobsTb.AddCell(new Phrase("Container", labelFont));
                    jobsTb.AddCell(new Phrase("Unit", labelFont));
                    jobsTb.AddCell(new Phrase("Tip No", labelFont));
                    jobsTb.AddCell(new Phrase("Disposal Site", labelFont));
                    jobsTb.AddCell(new Phrase("Tonnage Tipped", labelFont));
                    if (OpsType == OperationJobType.Skip)
                        jobsTb.AddCell(new Phrase("Product", labelFont));
                    else
                        jobsTb.AddCell(new Phrase("Waste Type", labelFont));


                    // Each job fills one eight-cell row, then adds up to two full-width rows below
                    // it.
                    foreach (var job in schedule.Jobs)
                    {

                        Font bigTableText = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                        jobsTb.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        jobsTb.AddCell(new Phrase(job.TicketNo.ToString(), bigTableText));
                        jobsTb.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // The address cell holds the delivery name, a line break and the first
                        // address line. A comma and the postcode are added only when a postcode is
                        // present.
                        jobsTb.AddCell(new Phrase(job.DeliveryAddressName + "\n" + job.DeliveryAddressLine1 + (string.IsNullOrEmpty(job.DeliveryAddressPostcode) ? "" : ", " + job.DeliveryAddressPostcode), bigTableText));
                        jobsTb.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        if (OpsType == OperationJobType.Skip)
                            jobsTb.AddCell(new Phrase(job.VehicleType, bigTableText));
                        else
                            jobsTb.AddCell(new Phrase(job.Product, bigTableText));
                        jobsTb.AddCell(new Phrase(job.UnitOfSale, bigTableText));
                        jobsTb.AddCell(new Phrase(job.TippTicketNo.ToString(), bigTableText));
                        jobsTb.AddCell(new Phrase(job.TippOutlet, bigTableText));
                        // The Tonnage Tipped cell is left empty so it can be filled in by hand.
                        jobsTb.AddCell(new Phrase("", bigTableText));
                        if (OpsType == OperationJobType.Skip)
                            jobsTb.AddCell(new Phrase(job.Product, bigTableText));
                        else
                            jobsTb.AddCell(new Phrase(job.WasteType, bigTableText));

                        //Skip Location, Time, Instructions
                        var ls = new List<string>();
                        // The skip location is listed only when OnOffRoad has text.
                        if (!string.IsNullOrEmpty(job.OnOffRoad)) ls.Add("Skip Location: " + job.OnOffRoad);
                        // TimeType 0 and 1 print AM and PM. TimeType 2 prints the raw time field
                        // and 3 prints the time slot. Any other value adds no time entry.
                        switch (job.TimeType)
                        {
                            case 0: ls.Add("Time: AM"); break;
                            case 1: ls.Add("Time: PM"); break;
                            case 2: ls.Add("Time: " + job.TimeRawField); break;
                            case 3: ls.Add("Time: " + job.TimeSlot); break;
                        }
                        // Entries are joined with four spaces: OnOffRoad "Road" with TimeType 1
                        // gives "Skip Location: Road    Time: PM". An empty list joins to an empty
                        // string, so no row is added.
                        var t1 = string.Join("    ", ls.ToArray());
                        if (!string.IsNullOrEmpty(t1))
                        {
                            // Colspan 8 makes the cell span the whole row, which keeps the
                            // eight-column grid in step for the next job. The cell is added as
                            // built, so the DefaultCell alignment does not apply to it.
                            var rt1 = new PdfPCell(new Phrase(t1, bigTableText));
                            rt1.Colspan = 8;
                            jobsTb.AddCell(rt1);
                        }
                        // Notes get their own full-width row, added only when they have text.
                        if (!string.IsNullOrEmpty(job.Notes))
                        {
                            var rt2 = new PdfPCell(new Phrase(job.Notes, bigTableText));
                            rt2.Colspan = 8;
                            jobsTb.AddCell(rt2);
                        }
                    }


                    PDFDocument.Add(jobsTb);
                    PDFDocument.NewPage();
                }

            }
            catch (Exception ex)
            {
                // A failure is logged with its stack trace and passed on to the caller.
                FenbeNia.LogHelper.LogErrorTo4Net("Error: " + ex.Message + "\r\n" + ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// The constructor attaches this handler to the writer, and iText calls OnEndPage as each
        /// page finishes, so every page gets the footer.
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
                // The font is Helvetica in CP1252, not embedded, and it is rebuilt at every page
                // end.
                BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                cb.SetFontAndSize(bf, 7);

                // The date comes from DateTime.Now at each page end, in the current culture's
                // short date form.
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
