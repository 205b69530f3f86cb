using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using System.Web.WebSockets;
using FenbeNia;
using static FenbeNia.OperationsHelper;
using static FenbeNia.VehicleScheduleHelper;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Reporting;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    public class PDFVehicleScheduleTicketsReport1 : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// Each instance holds its own writer.
        /// </summary>
        PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;
        public PDFVehicleScheduleTicketsReport1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {

            // iText's Document takes its margins as left, right, top, bottom, so the constructor's
            // arguments are passed in that order rather than the order they arrive in.
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page-event object is called by the writer as each page ends, which is how every
            // page gets its footer.
            pdfWrite.PageEvent = new itsEvents();

            CloseStream = closeWriterOpen;
            // When true, closing the document also closes DocumentMemoryStream, so the caller
            // receives a closed stream.
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<ScheduleDetails> data)
        {
            PDFDocument.Open();
            // iText refuses to close a document that has no content, so an empty list gets a
            // single space, which yields one blank page with its footer.
            if (data.Count == 0)
            {
                PDFDocument.Add(new Phrase(" "));
            }
            

            GenerateReportData(data);

            PDFDocument.Close();

            // A closed MemoryStream can no longer be positioned, so the stream is rewound only
            // when it was left open, letting the caller read it from the start.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception ends the loop and is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<ScheduleDetails> schedules)
        {
            try
            {
                foreach(ScheduleDetails schedule in schedules)
                {
                    // This one bold 8pt font is used both for the labels and for their values in
                    // both tables.
                    var font2 = FontFactory.GetFont("Helvetica", 8, Font.BOLD, iTextSharp.text.BaseColor.BLACK);

                    PDFDocument.Add(new Phrase("Vehicle Schedule", FontFactory.GetFont("Helvetica", 9, Font.BOLD, iTextSharp.text.BaseColor.BLACK)));
                    // Six equal columns, so the 18 cells added below fill three rows: Date,
                    // Vehicle and Driver with their values, then two rows of three labels, each
                    // label followed by a blank box.
                    PdfPTable scheduleDetails = CreateTable(new float[] { 10, 10, 10, 10, 10, 10 }, 4f, 0f, "none");
                    scheduleDetails.WidthPercentage = 98f;
                    scheduleDetails.SetWidths(new float[] { 10, 10, 10, 10, 10, 10 });
                    scheduleDetails.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    // AddCell with a Phrase copies the DefaultCell settings at the moment of the
                    // call, which is why border width and colour are changed just before each
                    // blank box and set back to 0 straight after.
                    scheduleDetails.AddCell( new Phrase("Date", font2));
                    scheduleDetails.AddCell(new Phrase(schedule.Date, font2));
                    scheduleDetails.AddCell(new Phrase("Vehicle", font2));
                    scheduleDetails.AddCell(new Phrase(schedule.Vehicle, font2));
                    scheduleDetails.AddCell(new Phrase("Driver", font2));
                    scheduleDetails.AddCell(new Phrase(schedule.Driver, font2));
                    scheduleDetails.AddCell(new Phrase("Start Time", font2));
                    // The blank boxes get a 0.04pt grey outline. Resetting the width to 0 after
                    // each one keeps the next label borderless.
                    scheduleDetails.DefaultCell.BorderWidth = 0.040f;
                    scheduleDetails.DefaultCell.BorderColor = iTextSharp.text.BaseColor.GRAY;
                    scheduleDetails.AddCell(new Phrase(" ",font2));
                    scheduleDetails.DefaultCell.BorderWidth = 0;
                    scheduleDetails.AddCell(new Phrase("Start Mileage", font2));
                    scheduleDetails.DefaultCell.BorderWidth = 0.040f;
                    scheduleDetails.DefaultCell.BorderColor = iTextSharp.text.BaseColor.GRAY;
                    scheduleDetails.AddCell(new Phrase(" ",font2));
                    scheduleDetails.DefaultCell.BorderWidth = 0;
                    scheduleDetails.AddCell(new Phrase("Defects Completed",font2));
                    scheduleDetails.DefaultCell.BorderWidth = 0.040f;
                    scheduleDetails.DefaultCell.BorderColor = iTextSharp.text.BaseColor.GRAY;
                    scheduleDetails.AddCell(new Phrase(" ", font2));
                    scheduleDetails.DefaultCell.BorderWidth = 0;
                    scheduleDetails.AddCell(new Phrase("End Time", font2));
                    scheduleDetails.DefaultCell.BorderWidth = 0.040f;
                    scheduleDetails.DefaultCell.BorderColor = iTextSharp.text.BaseColor.GRAY;
                    scheduleDetails.AddCell(new Phrase(" ", font2));
                    scheduleDetails.DefaultCell.BorderWidth = 0;
                    scheduleDetails.AddCell(new Phrase("End Mileage", font2));
                    scheduleDetails.DefaultCell.BorderWidth = 0.040f;
                    scheduleDetails.DefaultCell.BorderColor = iTextSharp.text.BaseColor.GRAY;
                    scheduleDetails.AddCell(new Phrase(" ", font2));
                    scheduleDetails.DefaultCell.BorderWidth = 0;
                    scheduleDetails.AddCell(new Phrase("Fuel Used", font2));
                    scheduleDetails.DefaultCell.BorderWidth = 0.040f;
                    scheduleDetails.DefaultCell.BorderColor = iTextSharp.text.BaseColor.GRAY;
                    scheduleDetails.AddCell(new Phrase(" ",font2));
                    scheduleDetails.DefaultCell.BorderWidth = 0;

                    PDFDocument.Add(scheduleDetails);
                    // A 2pt-high space puts a small gap between the summary table and the job
                    // table.
                    PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));

                    // Relative widths total 145, so Address gets 35/145, about 24% of the table's
                    // 98% page width, and Type gets 7/145.
                    PdfPTable jobDetails = CreateTable(new float[] { 15, 35, 20, 15, 17, 13, 13, 7 }, 4f, 0.4f, "black");
                    jobDetails.WidthPercentage = 98f;
                    jobDetails.SetWidths(new float[] { 15, 35, 20, 15, 17, 13, 13, 7 });
                    jobDetails.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    // The header row uses the same alignment switches as the job rows: Ticket No
                    // centred, Address left, the rest centred.
                    jobDetails.AddCell(new Phrase("Ticket No", font2));
                    jobDetails.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                    jobDetails.AddCell(new Phrase("Address", font2));
                    jobDetails.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;

                    jobDetails.AddCell(new Phrase("Container", font2));
                    jobDetails.AddCell(new Phrase("Tip No", font2));
                    jobDetails.AddCell(new Phrase("Disposal Site", font2));
                    jobDetails.AddCell(new Phrase("Tonnage Tipped", font2));
                    jobDetails.AddCell(new Phrase("Waste Type", font2));
                    jobDetails.AddCell(new Phrase("Type", font2));

                    // A schedule with no jobs still prints the header row.
                    foreach(JobItem job in schedule.Jobs)
                    {
                        var jobFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
                        // Alignment is set again for each row because DefaultCell still holds the
                        // last value set by the previous row.
                        jobDetails.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        jobDetails.AddCell(new Phrase(job.TicketNo.ToString(), jobFont ));
                        jobDetails.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                        // The address name and its first line share one cell, split over two lines
                        // by the newline.
                        jobDetails.AddCell(new Phrase(job.DeliveryAddressName + "\n" + job.DeliveryAddressLine1, jobFont));
                        jobDetails.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;

                        jobDetails.AddCell(new Phrase(job.Product, jobFont));
                        jobDetails.AddCell(new Phrase(job.TippTicketNo.ToString(), jobFont));
                        jobDetails.AddCell(new Phrase(job.TippDisposalSite, jobFont));
                        // The Tonnage Tipped column is always left empty.
                        jobDetails.AddCell(new Phrase("", jobFont));
                        jobDetails.AddCell(new Phrase(job.WasteType, jobFont));
                        jobDetails.AddCell(new Phrase(job.TypeShort, jobFont));
                    }

                    PDFDocument.Add(jobDetails);

                    // Each schedule therefore starts on a page of its own.
                    PDFDocument.NewPage();
                }
               
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                // A bare throw passes the exception on with its original stack trace; the message
                // read above is not used further.
                throw;
            }
        }

        /// <summary>
        /// Page-event handler that draws the footer directly on the page content, outside the
        /// document's margins and flow.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }

            /// <summary>
            /// Coordinates are in points from the page's bottom-left corner, so y = 10 puts the
            /// footer text 10pt above the bottom edge.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
            {
                var contentByte = writer.DirectContent;

                //print the date & time
                contentByte.BeginText();
                contentByte.SetTextMatrix(20, 10);
                // The base font is created on every OnEndPage call and shared by all three footer
                // texts.
                var baseFont1 = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false); 
                contentByte.SetFontAndSize(baseFont1, 7);
                // The date is the local current date in the current culture's short date format.
                contentByte.ShowText("Created : " + DateTime.Now.ToShortDateString());
                contentByte.EndText();

                //print the page no.
                contentByte = writer.DirectContent;
                contentByte.BeginText();
                // The page number starts 60pt from the right edge; on A4 (595pt wide) that is x =
                // 535.
                contentByte.SetTextMatrix(document.PageSize.Width - 60, 10);
                contentByte.SetFontAndSize(baseFont1, 7);
                int pageN = writer.PageNumber;
                contentByte.ShowText("Page : " + writer.PageNumber.ToString());
                contentByte.EndText();

                contentByte = writer.DirectContent;
                contentByte.BeginText();
                contentByte.SetTextMatrix(document.PageSize.Width / 2 - 120, 10);
                contentByte.SetFontAndSize(baseFont1, 7);
                contentByte.ShowText(PDFBase.CopyRightText);
                contentByte.EndText();

                var action = new PdfAction(new Uri(PDFBase.CopyRightUrl));
                contentByte.SetAction(action, document.PageSize.Width / 2 - 120, 05, document.PageSize.Width / 2 + 150, 15);

                //add a line below the footer
                var rectangle = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
                // The rectangle spans y = 24 to 25, so it draws a 1pt grey line across the page,
                // inset 10pt at each side, just above the footer text.
                rectangle.BackgroundColor = iTextSharp.text.BaseColor.LIGHT_GRAY;
                document.Add(rectangle);

            }
        }

    }
}
