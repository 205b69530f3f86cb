namespace Zalronia.Reporting.Tickets.RoundSheets
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using FenbeNia;
    using static FenbeNia.OperationsHelper;
    using static FenbeNia.VehicleScheduleHelper;
    using Zalronia.Core;
    using Zalronia.DataBase;
    
    public class PDFVehicleScheduleTicketsReport7 : PDFBase
    {

        #region Public Properties

        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }        
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        #endregion

        #region Design Parameters

        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;
        
        #endregion
 
        public PDFVehicleScheduleTicketsReport7(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Rotate swaps A4's dimensions for landscape, giving a page 842 points wide by 595
            // high.
            this.PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            // When CloseStream is false the stream stays open, so GeneratePDF can rewind it for
            // the caller.
            pdfWrite.CloseStream = this.CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<ScheduleDetails> data)
        {
            this.PDFDocument.Open();
            
            GenerateReportData(data);
            // With no schedules, a single space is added so the document has content when it is
            // closed.
            if (data.Count == 0)
            {
                this.PDFDocument.Add(new Phrase(" "));
            }

            this.PDFDocument.Close();
            if (this.CloseStream == false)
            {
                this.DocumentMemoryStream.Position = 0;
            }

            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// For each schedule it writes a title, a driver row, a small gap and a job table. It then
        /// starts a new page, so each schedule begins on a fresh page; a long job table can still
        /// run over several pages. Exceptions are rethrown unchanged.
        /// </summary>
        private void GenerateReportData(List<ScheduleDetails> schedules)
        {
            try
            {                
                foreach (ScheduleDetails schedule in schedules)
                {
                    Font tableFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);

                    this.PDFDocument.Add(new Phrase("Daily Container Operations Sheet", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    // The six cells fill one row. The relative widths total 210, so Driver gets
                    // about 9.5% and each police or defect question about 28.6%.
                    PdfPTable driverTable = CreateTable(new float[] { 20f, 20f, 20f, 30f, 60f, 60f }, 4, 0f, "none");
                    driverTable.WidthPercentage = 98;
                    driverTable.SetWidths(new float[] { 20f, 20f, 20f, 30f, 60f, 60f });
                    driverTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    driverTable.AddCell(new Phrase("Driver" + "\n\n" + schedule.Driver, tableFont));
                    driverTable.AddCell(new Phrase("Vehicle" + "\n\n" + schedule.Vehicle, tableFont));
                    driverTable.AddCell(new Phrase("Date" + "\n\n" + schedule.Date, tableFont));

                    // The last three cells are left-aligned prompts for the driver to fill in by
                    // hand.
                    driverTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    driverTable.AddCell(new Phrase("Start" + "\n" +  "Finish" + "\n" + "Total", tableFont));
                    driverTable.AddCell(new Phrase("Are there any defects with vehicle?" + "\n\n" + "YES   /   NO", tableFont));
                    driverTable.AddCell(new Phrase("Have you been stopped by the police?" + "\n\n" + "YES   /   NO    SIGNED..........", tableFont));
                    
                    this.PDFDocument.Add(driverTable);

                    // A 2-point space acts as a small gap between the driver row and the job
                    // table.
                    this.PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));

                    PdfPTable dataTable = CreateTable(new float[] { 35f, 7f, 35f, 35f, 7f, 10f, 7f, 10f, 10f, 10f, 15f }, 4, 0.4f, "black");
                    dataTable.WidthPercentage = 98;
                    // These 11 relative widths, totalling 154, are the ones applied. For example,
                    // Customer gets 25/154, about 16%, of the 98% width. The array length must
                    // stay equal to the 11 columns.
                    dataTable.SetWidths(new float[] { 25f, 10f, 25f, 25f, 7f, 10f, 7f, 10f, 10f, 10f, 15f });
                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    // The header row adds 11 cells. Each job below must also add exactly 11, or
                    // later cells shift into the wrong columns.
                    dataTable.AddCell(new Phrase("Customer", tableFont));
                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    dataTable.AddCell(new Phrase("Ticket", tableFont));
                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    dataTable.AddCell(new Phrase("Site Address", tableFont));                    
                    dataTable.AddCell(new Phrase("Instructions", tableFont));
                    dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    dataTable.AddCell(new Phrase("Permit", tableFont));
                    dataTable.AddCell(new Phrase("Type", tableFont));
                    dataTable.AddCell(new Phrase("MVMT Type", tableFont));
                    dataTable.AddCell(new Phrase("Payment Type", tableFont));
                    dataTable.AddCell(new Phrase("Payment Amount", tableFont));
                    dataTable.AddCell(new Phrase("Tipped Weight", tableFont));
                    dataTable.AddCell(new Phrase("Status", tableFont));


                    foreach (JobItem job in schedule.Jobs)
                    {
                        Font dataFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                        dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        dataTable.AddCell(new Phrase(job.AccountName, dataFont));
                        dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        dataTable.AddCell(new Phrase(job.TicketNo.ToString(), dataFont));
                        dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // The address parts are not filtered, so missing pieces leave stray line
                        // breaks or a bare ", ".
                        dataTable.AddCell(new Phrase(job.DeliveryAddressName + "\n" + job.DeliveryAddressLine1 + ", " + job.DeliveryAddressPostcode, dataFont));
                        // When both are set, ShortNotes and Notes are joined, so "Side gate" and
                        // "Ring first" become "Side gate, Ring first". Otherwise whichever one is
                        // set is used, and Notes is used, even if empty, when ShortNotes is empty.
                        if (string.IsNullOrEmpty(job.ShortNotes) == false)
                        {
                            if (string.IsNullOrEmpty(job.Notes) == false)
                            {
                                dataTable.AddCell(new Phrase(job.ShortNotes + ", " + job.Notes, dataFont));
                            }
                            else
                            {
                                dataTable.AddCell(new Phrase(job.ShortNotes, dataFont));
                            }
                        }
                        else
                        {
                            dataTable.AddCell(new Phrase(job.Notes, dataFont));
                        }
                        dataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        dataTable.AddCell(new Phrase(job.Permit, dataFont));                        
                        dataTable.AddCell(new Phrase(job.Product, dataFont));
                        dataTable.AddCell(new Phrase(job.UnitOfSale, dataFont));  
                        dataTable.AddCell(new Phrase(job.IsCashJob, dataFont));
                        dataTable.AddCell(new Phrase(job.Nett, dataFont));                        
                        // Tipped Weight is left blank for writing in by hand.
                        dataTable.AddCell(new Phrase(" ", dataFont));                        
                        // Status is converted to an int before its text is looked up. A value that
                        // cannot convert throws, and the exception leaves through the rethrow
                        // below.
                        dataTable.AddCell(new Phrase(JobHelper.GetStatusTypeText(Convert.ToInt32(job.Status)), dataFont));
                    }

                    this.PDFDocument.Add(dataTable);
                    // Forces the next schedule onto a new page.
                    this.PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                throw;
            }
        }

        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {                
            }

            /// <summary>
            /// All three footer variables refer to the same writer.DirectContent canvas. Each block
            /// draws text 10 points above the page bottom with one 7-point Helvetica font. The left
            /// timestamp is taken when each page ends, so it can differ from page to page.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {                              
                PdfContentByte dataCopyRightLeft = writer.DirectContent;
                dataCopyRightLeft.BeginText();
                dataCopyRightLeft.SetTextMatrix(20f, 10f);
                BaseFont baseFontCopyRightLeft = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                dataCopyRightLeft.SetFontAndSize(baseFontCopyRightLeft, 7);
                dataCopyRightLeft.ShowText("Created : " + DateTime.Now.ToString());
                dataCopyRightLeft.EndText();

                PdfContentByte dataCopyRightRight = writer.DirectContent;
                dataCopyRightRight.BeginText();
                // Placed 60 points in from the right edge, which is x 782 on the 842-point
                // landscape page.
                dataCopyRightRight.SetTextMatrix(document.PageSize.Width - 60, 10f);                
                dataCopyRightRight.SetFontAndSize(baseFontCopyRightLeft, 7);
                int p = writer.PageNumber;
                dataCopyRightRight.ShowText("Page : " + writer.PageNumber);
                dataCopyRightRight.EndText();

                PdfContentByte dataCopyRightCenter = writer.DirectContent;
                dataCopyRightCenter.BeginText();
                dataCopyRightCenter.SetTextMatrix(document.PageSize.Width / 2 - 120, 10f);                
                dataCopyRightCenter.SetFontAndSize(baseFontCopyRightLeft, 7);
                dataCopyRightCenter.ShowText(CopyRightText);
                dataCopyRightCenter.EndText();
                PdfAction copyRight = new PdfAction(new Uri(CopyRightUrl));
                dataCopyRightCenter.SetAction(copyRight, document.PageSize.Width / 2 - 120, 5, document.PageSize.Width / 2 + 150, 15);

                // Spans y 24 to 25, giving a 1-point light grey rule from 10 points in on each
                // side, just above the footer text.
                Rectangle rect2 = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
                rect2.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(rect2);
            }
        }
    }
}
