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
    public class PDFVehicleScheduleTicketsReport6 : PDFBase
    {
        private PdfWriter pdfWrite = null;
        /// <summary>
        /// Static per thread: GeneratePDF sets it for the image lookup, so each generation uses
        /// the sender assigned on its own thread.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;

        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Document takes margins in left, right, top, bottom order, so the top and right arguments
        /// are placed accordingly below.
        /// </summary>
        public PDFVehicleScheduleTicketsReport6(int paddingLeft,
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

            // The writer must be bound to the document and stream before Open is called in
            // GeneratePDF.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            
            this.CloseStream = closeWriterOpen;
            // When true, closing the document also closes the memory stream; when false, the
            // stream stays open and is rewound in GeneratePDF.
            pdfWrite.CloseStream = this.CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, CompanyInformation sender, List<ScheduleDetails> data)
        {
            // Sender must be set before GenerateReportData runs, because that method reads
            // Sender.ImgRollPrinterHeaderUrl for each schedule; a null sender throws there.
            Sender = sender;
            this.PDFDocument.Open();
            this.GenerateReportData(data);
            // With no schedules, one blank phrase gives the document content, so Close writes a
            // single page rather than failing on an empty document.
            if (data.Count == 0)
            {
                this.PDFDocument.Add(new Phrase(" "));
            }
            this.PDFDocument.Close();

            // The stream is rewound only while it is still open, so the caller reads from the
            // start.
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
                    Font fontText = FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK);
                    Font fontTextHeader = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);

                    iTextSharp.text.Image headerImage = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                    // Two columns in a 50:40 ratio; the empty first cell pushes the header image
                    // into the right-hand column.
                    PdfPTable tblHeader = CreateTable(new float[] { 50f, 40f }, 0.0f, 0.0f, "none");
                    tblHeader.AddCell("");
                    tblHeader.AddCell(headerImage);
                    this.PDFDocument.Add(tblHeader);

                    // One column, so the title and the date each take a full row, the first
                    // centred and the second left-aligned.
                    PdfPTable tblTitle = CreateTable(new float[] {100f}, 5f, 0.0f, "none");
                    tblTitle.WidthPercentage = 98;
                    tblTitle.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    tblTitle.AddCell(new Phrase("DAILY WORK SHEET", fontText));
                    tblTitle.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // DateTime.Parse uses the current culture; a date string it cannot read throws
                    // and ends the report.
                    tblTitle.AddCell(new Phrase("DATE: " + DateTime.Parse(sched.Date).ToLongDateString(),fontText));
                    this.PDFDocument.Add(tblTitle);

                    // The nine relative widths total 93. Each job below adds exactly nine cells,
                    // so every job fills one complete row.
                    PdfPTable _Table = CreateTable(new float[] { 10f, 15f, 25f, 8f, 7f, 6f, 7f, 5f, 10f }, 4.0f, 0.4f, "black");
                    _Table.WidthPercentage = 98;

                    _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    _Table.AddCell(new Phrase("VEHICLE REG", fontTextHeader));
                    _Table.AddCell(new Phrase("DESTINATION", fontTextHeader));
                    _Table.AddCell(new Phrase("MATERIAL", fontTextHeader));
                    _Table.AddCell(new Phrase("PEN", fontTextHeader));
                    _Table.AddCell(new Phrase("TONNES", fontTextHeader));
                    // This unlabelled sixth column receives each job's TimeRawField.
                    _Table.AddCell(new Phrase("", fontTextHeader));

                    _Table.AddCell(new Phrase("CODE", fontTextHeader));
                    _Table.AddCell(new Phrase("BIN NO", fontTextHeader));
                    _Table.AddCell(new Phrase("SITE CONTACT", fontTextHeader));

                    String code = String.Empty;
                    String pen = String.Empty;
                    String qty = String.Empty;
                    String bin = String.Empty;

                    foreach (JobItem job in sched.Jobs)
                    {
                        Font fontTextData = FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK);
                        // code, pen and qty are reset for each job so that a row lists only that
                        // job's products.
                        code = String.Empty;
                        pen = String.Empty;
                        qty = String.Empty;
                      
                        // Each product appends one line, with a trailing newline, to each of the
                        // three strings. For example, two products give a code of "A X\nB Y\n" and
                        // a qty of "1\n2\n", so the lines line up across the cells. A job with no
                        // products leaves them empty.
                        foreach (JobProduct product in job.Products)
                        {
                       
                                code += product.Code+" "+product.Container+"\n";
                                pen += product.Pen + "\n";
                                qty += product.Qty.ToString()+"\n";
                        }
                        _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        _Table.AddCell(new Phrase(job.Vehicle, fontTextData));
                        _Table.AddCell(new Phrase(job.DeliveryAddressShort + "\n" + job.DeliveryAddressLine1 + ", " + job.DeliveryAddressPostcode, fontTextData));
                        _Table.AddCell(new Phrase(code.ToUpper() , fontTextData));
                        _Table.AddCell(new Phrase(pen, fontTextData));
                        _Table.AddCell(new Phrase(qty.ToString(), fontTextData));
                        _Table.AddCell(new Phrase(job.TimeRawField, fontTextData));
                        _Table.AddCell(new Phrase(bin, fontTextData));
                        _Table.AddCell(new Phrase( job.SkipNo, fontTextData));
                        // Contact and phone are joined before ToUpper, so a null in either becomes
                        // empty text instead of throwing.
                        _Table.AddCell(new Phrase((job.SiteContact + "\n" + job.SiteTel).ToUpper(), fontTextData));

                    }
                  
                    this.PDFDocument.Add(_Table);
                    // NewPage after each job table starts the next schedule on a fresh page.
                    this.PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                var error = ex.Message;
                // A bare throw passes the same exception on with its original stack trace.
                throw;
            }
        }

        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {

            }
            /// <summary>
            /// Runs as each page ends and draws directly onto the page at fixed positions measured
            /// in points from the lower-left corner.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfContentByte printedDate = writer.DirectContent;
                printedDate.BeginText();
                printedDate.SetTextMatrix(20, 10);
                BaseFont address = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                printedDate.SetFontAndSize(address, 7);
                // DateTime.Now.ToString() prints both date and time in the current culture's
                // format.
                printedDate.ShowText("Created : " + DateTime.Now.ToString());
                printedDate.EndText();

                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                // On A4, which is 595 points wide, this places the page number at x 535.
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

                // The one-point-high gray rectangle at y 24 to 25 forms a rule above the footer
                // line, inset 10 points from each side.
                Rectangle footer = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
                footer.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(footer);
            }
        }

    }
}
