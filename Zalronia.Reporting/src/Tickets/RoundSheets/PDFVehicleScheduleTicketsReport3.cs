/*
 * Renders vehicle schedules into a landscape A4 PDF held in memory as daily worksheets, one page
 * per schedule. Each page has a three-row header with the date and weekday, the vehicle, the
 * driver, and bordered blanks for times, mileage and fuel. Below it is an eleven-column job table
 * in which each job is followed by a full-width remarks row. The constructor wires together the
 * document, the stream, the writer and the nested footer page event. GeneratePDF opens the
 * document, writes every schedule, pads an empty result with one blank phrase, closes the document
 * and returns the stream, rewinding it only while it is still open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using static FenbeNia.OperationsHelper;
using static FenbeNia.VehicleScheduleHelper;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    public class PDFVehicleScheduleTicketsReport3 : PDFBase
    {
        /// <summary>
        /// The writer bound to this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Creates the document, its memory stream and the writer in that order, and attaches the
        /// footer event before anything is opened. The margins reach Document as left, right, top,
        /// bottom. closeWriterOpen goes to both CloseStream and the writer, so when it is true the
        /// stream is closed along with the document.
        /// </summary>
        public PDFVehicleScheduleTicketsReport3(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Rotated A4 is 842 points wide and 595 high; the footer coordinates below depend on
            // that width.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;

            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<ScheduleDetails> data)
        {
            PDFDocument.Open();

            GenerateReportData(data);
            // This check runs after GenerateReportData, which adds nothing for an empty list.
            // Without the blank phrase the document would have no pages, and closing it would
            // throw.
            if (data != null && data.Count == 0)
            {
                PDFDocument.Add(new Phrase(" "));
            }

            //Close reportDocument and writer object before returning the memorystream
            PDFDocument.Close();
            if (!CloseStream)
            {
                // Rewinds for reading only while the stream is open, since setting Position on a
                // closed MemoryStream throws. A caller can still read a closed one with ToArray.
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception stops output at that point and is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<ScheduleDetails> schedules)
        {
            try
            {
                // cell is declared once and given a new PdfPCell for each job's remarks row.
                PdfPCell cell = null;
                foreach (ScheduleDetails schedule in schedules)
                {
                    Font normalFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
                    PDFDocument.Add(new Phrase("Daily Worksheet Report", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    DateTime outdate;
                    string day = "";
                    // The day name is filled in only if the Date string parses under the current
                    // culture. Otherwise day stays empty and the cell shows the date followed by "
                    // - ". A date that parses to a Monday shows as the date, " - ", then "Monday".
                    if (DateTime.TryParse(schedule.Date, out outdate))
                        day = outdate.DayOfWeek.ToString();

                    // Six equal widths give each column one sixth of the 98% width.
                    var Headertable = CreateTable(new float[] { 10, 10, 10, 10, 10, 10 }, 4, 0, "none");
                    Headertable.WidthPercentage = 98;
                    Headertable.SetWidths(new float[] { 10, 10, 10, 10, 10, 10 });
                    Headertable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // The first row is three label/value pairs: date with weekday, vehicle and
                    // driver.
                    Headertable.AddCell(new Phrase("Date", normalFont));
                    Headertable.AddCell(new Phrase(schedule.Date + " - " + day, normalFont));
                    Headertable.AddCell(new Phrase("Vehicle", normalFont));
                    Headertable.AddCell(new Phrase(schedule.Vehicle, normalFont));
                    Headertable.AddCell(new Phrase("Driver", normalFont));
                    Headertable.AddCell(new Phrase(schedule.Driver, normalFont));

                    // Rows two and three pair each label with a blank cell drawn with a thin gray
                    // border as a box to write in. BorderWidth is set to 0 before each label and
                    // to 0.04 before each blank, because AddCell copies DefaultCell's settings at
                    // the time of the call.
                    Headertable.AddCell(new Phrase("Start Time", normalFont));
                    Headertable.DefaultCell.BorderWidth = 0.04f;
                    Headertable.DefaultCell.BorderColor = BaseColor.GRAY;
                    Headertable.AddCell(new Phrase(" ", normalFont));

                    Headertable.DefaultCell.BorderWidth = 0.0f;
                    Headertable.AddCell(new Phrase("Begin Mileage", normalFont));
                    Headertable.DefaultCell.BorderWidth = 0.04f;
                    Headertable.DefaultCell.BorderColor = BaseColor.GRAY;
                    Headertable.AddCell(new Phrase(" ", normalFont));

                    Headertable.DefaultCell.BorderWidth = 0.0f;
                    Headertable.AddCell(new Phrase("Fuel Drawn / Where", normalFont));
                    Headertable.DefaultCell.BorderWidth = 0.04f;
                    Headertable.DefaultCell.BorderColor = BaseColor.GRAY;
                    Headertable.AddCell(new Phrase(" ", normalFont));

                    Headertable.DefaultCell.BorderWidth = 0.0f;
                    Headertable.DefaultCell.BorderWidth = 0.0f;
                    Headertable.AddCell(new Phrase("End Time", normalFont));
                    Headertable.DefaultCell.BorderWidth = 0.04f;
                    Headertable.DefaultCell.BorderColor = BaseColor.GRAY;
                    Headertable.AddCell(new Phrase(" ", normalFont));

                    Headertable.DefaultCell.BorderWidth = 0.0f;
                    Headertable.AddCell(new Phrase("End Mileage", normalFont));
                    Headertable.DefaultCell.BorderWidth = 0.04f;
                    Headertable.DefaultCell.BorderColor = BaseColor.GRAY;
                    Headertable.AddCell(new Phrase(" ", normalFont));

                    Headertable.DefaultCell.BorderWidth = 0.0f;
                    // These two borderless blanks bring the header to 18 cells, three full rows of
                    // six. PdfPTable does not draw a final row left incomplete, so the End Time
                    // and End Mileage cells rely on these two.
                    Headertable.AddCell(new Phrase(" ", normalFont));
                    Headertable.DefaultCell.BorderWidth = 0.0f;
                    Headertable.AddCell(new Phrase(" ", normalFont));

                    PDFDocument.Add(Headertable);

                    // A 2-point blank phrase leaves a small gap between the header and the job
                    // table.
                    PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));

                    // The table has eleven columns, and the eleven headings below fill exactly one
                    // row.
                    var jobtable = CreateTable(new float[] { 15, 7, 20, 20, 7, 10, 7, 10, 10, 10, 10 }, 4, 0.4f, "black");
                    jobtable.WidthPercentage = 98;
                    jobtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    jobtable.AddCell(new Phrase("Customer", normalFont));
                    jobtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    jobtable.AddCell(new Phrase("Ticket", normalFont));
                    jobtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    jobtable.AddCell(new Phrase("Site Address", normalFont));
                    jobtable.AddCell(new Phrase("Instructions", normalFont));
                    jobtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    jobtable.AddCell(new Phrase("Permit", normalFont));
                    jobtable.AddCell(new Phrase("Type", normalFont));
                    jobtable.AddCell(new Phrase("MVMT Type", normalFont));
                    jobtable.AddCell(new Phrase("Payment Type", normalFont));
                    jobtable.AddCell(new Phrase("Payment Amount", normalFont));
                    jobtable.AddCell(new Phrase("Tipp Outlet", normalFont));
                    jobtable.AddCell(new Phrase("Load Size", normalFont));

                    // Each job adds eleven cells, one full row, followed by a remarks row.
                    foreach (JobItem jobs in schedule.Jobs)
                    {
                        Font normalFont1 = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                        jobtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        jobtable.AddCell(new Phrase(jobs.AccountName, normalFont1));
                        jobtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        jobtable.AddCell(new Phrase(jobs.TicketNo.ToString(), normalFont1));
                        jobtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // The site address shows the address name and first line only.
                        jobtable.AddCell(new Phrase(jobs.DeliveryAddressName + "\n" + jobs.DeliveryAddressLine1, normalFont1));

                        // Combines the notes into one cell: both present gives "ShortNotes,
                        // Notes", only ShortNotes gives it alone, and otherwise Notes is used as
                        // it is, even when empty.
                        if (!string.IsNullOrEmpty(jobs.ShortNotes))
                        {
                            if (!string.IsNullOrEmpty(jobs.Notes))
                            {
                                jobtable.AddCell(new Phrase(jobs.ShortNotes + ", " + jobs.Notes, normalFont1));
                            }
                            else
                            {
                                jobtable.AddCell(new Phrase(jobs.ShortNotes, normalFont1));
                            }
                        }
                        else
                        {
                            jobtable.AddCell(new Phrase(jobs.Notes, normalFont1));
                        }

                        jobtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        jobtable.AddCell(new Phrase(jobs.Permit, normalFont1));
                        jobtable.AddCell(new Phrase(jobs.Product, normalFont1));
                        jobtable.AddCell(new Phrase(jobs.UnitOfSale, normalFont1));
                        jobtable.AddCell(new Phrase(jobs.IsCashJob, normalFont1));
                        jobtable.AddCell(new Phrase(jobs.Nett, normalFont1));
                        jobtable.AddCell(new Phrase(jobs.TippOutlet, normalFont1));
                        // The Load Size cell is left blank.
                        jobtable.AddCell(new Phrase(" ", normalFont1));
                        cell = new PdfPCell(new Phrase(" REMARKS: \r\r\r\r", normalFont1));
                        cell.PaddingTop = 3f;
                        cell.PaddingLeft = 3f;
                        // Spanning all 11 columns puts the remarks cell on a row of its own under
                        // each job.
                        cell.Colspan = 11;
                        jobtable.AddCell(cell);
                    }

                    PDFDocument.Add(jobtable);
                    // NewPage starts the next schedule on a fresh page. After the last schedule
                    // nothing more is added, and iTextSharp skips NewPage on an empty page, so no
                    // trailing blank page appears.
                    PDFDocument.NewPage();

                }
            }
            catch (Exception er)
            {
                string err = er.Message;
                // throw; rethrows the original exception with its stack trace unchanged.
                throw;
            }


        }

        /// <summary>
        /// OnEndPage runs as each page is finished, including the last one on Close, and draws the
        /// footer directly onto the page.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            // This method will be called when a new page is added
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }
            // This method will be called when the page gets closed
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // cb, cb3 and cb4 are the same DirectContent object, and each text block is
                // wrapped in BeginText and EndText. The time is read per page and formatted by the
                // current culture.
                PdfContentByte cb = writer.DirectContent;
                // Prepare text
                cb.BeginText();
                cb.SetTextMatrix(20, 10);
                BaseFont baseFont = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                cb.SetFontAndSize(baseFont, 7);
                cb.ShowText("Created : " + DateTime.Now.ToString());
                cb.EndText();


                PdfContentByte cb3 = writer.DirectContent;
                // Prepare text
                cb3.BeginText();
                // On the 842-point page the page number is drawn from x = 782, at the right edge.
                cb3.SetTextMatrix(document.PageSize.Width - 60, 10);
                cb3.SetFontAndSize(baseFont, 7);
                int pageN = writer.PageNumber;
                cb3.ShowText("Page : " + writer.PageNumber.ToString());
                cb3.EndText();



                PdfContentByte cb4 = writer.DirectContent;
                // Prepare text
                cb4.BeginText();
                cb4.SetTextMatrix(document.PageSize.Width / 2 - 120, 10);
                cb4.SetFontAndSize(baseFont, 7);
                string text = PDFBase.CopyRightText;
                cb4.ShowText(text);
                cb4.EndText();

                //Add Hyperlinks to sub
                PdfAction action = new PdfAction(new Uri(CopyRightUrl));
                cb4.SetAction(action, document.PageSize.Width / 2 - 120, 5, document.PageSize.Width / 2 + 150, 15);


                // Draw a separator line above the footer
                Rectangle rectangle = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
                // The band runs from y 24 to 25, one point tall, inset 10 points from both sides,
                // above the footer text.
                rectangle.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(rectangle);
            }
        }
    }
}
