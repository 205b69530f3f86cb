using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using CrystalDecisions.CrystalReports.Engine;
using FenbeNia;
using static FenbeNia.VehicleScheduleHelper;
using static FenbeNia.OperationsHelper;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    public class PDFVehicleScheduleTicketsReport9 : PDFBase
    {
        /// <summary>
        /// The writer bound to this instance's document.
        /// </summary>
        private PdfWriter pdfWrite = null;

        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Document takes margins in left, right, top, bottom order, so the top and right arguments
        /// are placed accordingly below.
        /// </summary>
        public PDFVehicleScheduleTicketsReport9(int paddingLeft,
            int paddingTop,
            int paddingRight,
            int paddingBottom,
           bool closeWriterOpen)
        {
            this.PDFDocument = new Document(PageSize.A4,
                paddingLeft,
                paddingRight,
                paddingTop,
                paddingBottom);

            this.DocumentMemoryStream = new System.IO.MemoryStream();

            // The writer is bound to the document and stream here, before GeneratePDF calls Open.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            
            this.CloseStream = closeWriterOpen;
            // When true, Close on the document also closes the memory stream; when false, it stays
            // open and GeneratePDF rewinds it.
            pdfWrite.CloseStream = this.CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<ScheduleDetails> data)
        {
            this.PDFDocument.Open();
            this.GenerateReportData(data);
            if (data.Count == 0)
            {
                // Without any schedules, one blank phrase gives the document content, so Close
                // still writes a single page.
                this.PDFDocument.Add(new Phrase(" "));
            }
            this.PDFDocument.Close();

            // The stream is rewound only while it is open, so the caller reads from the first
            // byte.
            if (!this.CloseStream)
            {
                this.DocumentMemoryStream.Position = 0;
            }
          
            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception stops the loop and is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<ScheduleDetails> schedules)
        {
            try
            {
                foreach (ScheduleDetails sched in schedules)
                {
                    Font fontText = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
                   
                    this.PDFDocument.Add(new Phrase("Vehicle Schedule For", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // Six equal columns filled as label/value pairs: date, vehicle and driver make
                    // the first row, then six labels with blank answer boxes fill two more rows.
                    PdfPTable tblSched = CreateTable(new float[] { 10f, 10f, 10f, 10f, 10f, 10f }, 4.0f, 0.0f, "none");
                    tblSched.WidthPercentage = 98;
                    tblSched.SetWidths(new float[] { 10f, 10f, 10f, 10f, 10f, 10f });
                    tblSched.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    tblSched.AddCell(new Phrase("Date",fontText));
                    tblSched.AddCell(new Phrase(sched.Date, fontText));
                    tblSched.AddCell(new Phrase("Vehicle",fontText));
                    tblSched.AddCell(new Phrase(sched.Vehicle, fontText));
                    tblSched.AddCell(new Phrase("Driver",fontText));
                    tblSched.AddCell(new Phrase(sched.Driver,fontText));

                    tblSched.AddCell(new Phrase("Start Time",fontText));
                    // The border width is raised only for the blank answer cell and set back to 0
                    // straight after, so labels stay borderless. The gray colour shows only while
                    // the width is non-zero.
                    tblSched.DefaultCell.BorderWidth = 0.04f;
                    tblSched.DefaultCell.BorderColor = BaseColor.GRAY;
                    tblSched.AddCell(new Phrase(" ",fontText));
                    tblSched.DefaultCell.BorderWidth = 0.0f;

                    tblSched.AddCell(new Phrase("Start Mileage", fontText));
                    tblSched.DefaultCell.BorderWidth = 0.04f;
                    tblSched.DefaultCell.BorderColor = BaseColor.GRAY;
                    tblSched.AddCell(new Phrase(" ", fontText));
                    tblSched.DefaultCell.BorderWidth = 0.0f;

                    tblSched.AddCell(new Phrase("Defects Completed", fontText));
                    tblSched.DefaultCell.BorderWidth = 0.04f;
                    tblSched.DefaultCell.BorderColor = BaseColor.GRAY;
                    tblSched.AddCell(new Phrase(" ", fontText));
                    tblSched.DefaultCell.BorderWidth = 0.0f;

                    tblSched.AddCell(new Phrase("End Time",fontText));
                    tblSched.DefaultCell.BorderWidth = 0.04f;
                    tblSched.DefaultCell.BorderColor = BaseColor.GRAY;
                    tblSched.AddCell(new Phrase(" ",fontText));
                    tblSched.DefaultCell.BorderWidth = 0.0f;
                    
                    tblSched.AddCell(new Phrase("End Mileage",fontText));
                    tblSched.DefaultCell.BorderWidth = 0.04f;
                    tblSched.DefaultCell.BorderColor = BaseColor.GRAY;
                    tblSched.AddCell(new Phrase(" ",fontText));
                    tblSched.DefaultCell.BorderWidth = 0.0f;

                    tblSched.AddCell(new Phrase("Fuel Used",fontText));
                    tblSched.DefaultCell.BorderWidth = 0.04f;
                    tblSched.DefaultCell.BorderColor = BaseColor.GRAY;
                    tblSched.AddCell(new Phrase(" ",fontText));
                    tblSched.DefaultCell.BorderWidth = 0.0f;


                    this.PDFDocument.Add(tblSched);

                    // A 2-point blank phrase adds a small gap between the two tables.
                    this.PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));
                    // SetWidths repeats the same proportions; of 135 parts, Notes gets 50, about
                    // 37% of the 98% table width, and Address gets 35.
                    PdfPTable _Table =  CreateTable(new float[] { 15f, 35f, 20f, 50f, 15f }, 4.0f, 0.4f, "black");
                    _Table.WidthPercentage = 98;
                    _Table.SetWidths(new float[] {15f,35f,20f,50f,15f});
                    _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    _Table.AddCell(new Phrase("Ticket No", fontText));
                    _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    _Table.AddCell(new Phrase("Address", fontText));
                    _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    _Table.AddCell(new Phrase("Container", fontText));
                    _Table.AddCell(new Phrase("Notes", fontText));
                    _Table.AddCell(new Phrase("Waste Type", fontText));

                    foreach (JobItem job in sched.Jobs)
                    {
                        // Colspan is set to 1 at the start of each job, so every job adds exactly
                        // five single cells and fills one row.
                        Font fontTextData = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                        _Table.DefaultCell.Colspan = 1;
                        _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        _Table.AddCell(new Phrase(job.TicketNo.ToString(), fontTextData));
                        _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // ToUpper throws on a null full address, which ends the report.
                        _Table.AddCell(new Phrase(job.DeliveryAddressFull.ToUpper(),  fontTextData));
                        // Concatenation turns null parts into empty text before ToUpper, so this
                        // cell cannot throw on a null field; "\r\n" puts the type on its own line.
                        _Table.AddCell(new Phrase((job.Product+ " - " + job.ProductDescription + "\r\n" + job.Type).ToUpper(),  fontTextData));
                        // A blank cell keeps the row at five cells when a job has no notes;
                        // AddCell("") uses the table's default font, not fontTextData.
                        if (!string.IsNullOrEmpty(job.Notes))
                        {
                            _Table.AddCell(new Phrase(job.Notes.ToUpper(), fontTextData));
                        }else
	                    {
                            _Table.AddCell("");
	                    }
                        _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        _Table.AddCell(new Phrase(job.WasteType,  fontTextData));
                    }
                    // The finished table is added whole, and NewPage then starts the next schedule
                    // on its own page.
                    this.PDFDocument.Add(_Table);
                    this.PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                var error = ex.Message;
                // A bare throw passes the original exception on with its stack trace intact.
                throw;
            }
        }

        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                
            }
            /// <summary>
            /// Runs as each page ends and writes directly onto the page at fixed coordinates in
            /// points from the lower-left corner.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfContentByte printedDate = writer.DirectContent;
                printedDate.BeginText();
                printedDate.SetTextMatrix(20, 10);
                BaseFont address = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                printedDate.SetFontAndSize(address, 7);
                printedDate.ShowText("Created : " + DateTime.Now.ToShortDateString());
                printedDate.EndText();

                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(document.PageSize.Width - 60, 10);
                cb.SetFontAndSize(address, 7);
                Int32 PageNumber;
                PageNumber = writer.PageNumber;
                cb.ShowText("Page : " + writer.PageNumber.ToString());
                cb.EndText();

                PdfContentByte footerText = writer.DirectContent;
                footerText.BeginText();
                footerText.SetTextMatrix(document.PageSize.Width / 2 - 120, 10);
                footerText.SetFontAndSize(address, 7);
                footerText.ShowText(PDFBase.CopyRightText);
                footerText.EndText();

                PdfAction url = new PdfAction(new System.Uri(PDFBase.CopyRightUrl));
                footerText.SetAction(url, document.PageSize.Width / 2 - 120, 5, document.PageSize.Width / 2 + 150, 15);

                // A light gray rectangle from y 24 to 25 draws a one-point rule, inset 10 points
                // from each side, above the footer text.
                Rectangle footer = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
                footer.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(footer);
            }
        }

    }
}
