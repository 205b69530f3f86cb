/*
 * Renders a landscape A4 PDF round sheet into an in-memory stream. For each schedule it writes a
 * title, an optional header block, a driver/vehicle/date strip and a ten-column job table with one
 * row per job. The constructor binds a PdfWriter to the inherited document and stream, and
 * attaches the nested page-event class, which stamps a footer on every page as it finishes.
 * GeneratePDF opens and closes the document around GenerateReportData, so it can run only once per
 * instance. Whether the returned stream is still open depends on the closeWriterOpen flag given to
 * the constructor.
 */
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using FenbeNia;
using static FenbeNia.VehicleScheduleHelper;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    public class PDFVehicleScheduleTicketsReport5 : PDFBase
    {
        /// <summary>
        /// The writer bound to this instance's document.
        /// </summary>
        PdfWriter pdfWrite = null;
        /// <summary>
        /// 7 pt black Helvetica, used for the blank spacer cells of the header block.
        /// </summary>
        private Font DefaultFont = FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// Same size, in the same blue as the header tagline. Only one blank cell uses it.
        /// </summary>
        private Font FontNormalBlue = FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.NORMAL, new BaseColor(18, 117, 141));
        public PDFVehicleScheduleTicketsReport5(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation companyInfo)
        {
            // iTextSharp's Document takes margins as left, right, top, bottom, so the arguments
            // are reordered from this constructor's left, top, right, bottom. A4 turned to
            // landscape is 842 by 595 points.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            CompanyInfo = companyInfo;
            // GetInstance ties the writer to this document, so everything later added to
            // PDFDocument is written into DocumentMemoryStream.
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Attaches the footer drawer. Its OnEndPage runs each time a page is finished,
            // including the last page when the document closes.
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            // When true, the writer closes the memory stream as the document closes. When false,
            // the stream stays open so GeneratePDF can rewind it.
            pdfWrite.CloseStream = CloseStream;
        }

        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// company info object
        /// </summary>
        CompanyInformation CompanyInfo = null;


        /// <summary>
        /// Opens the document, writes every schedule, then closes it, which flushes the finished
        /// PDF into DocumentMemoryStream. A null list throws once the document is already open.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<ScheduleDetails> data)
        {
            this.PDFDocument.Open();
            GenerateReportData(data);
            // iText refuses to close a document with no content, reporting that it has no pages.
            // An empty list therefore gets one blank phrase, giving a single page with only the
            // footer.
            if (data.Count == 0)
            {
                this.PDFDocument.Add(new Phrase(" "));
            }
            this.PDFDocument.Close();

            // A closed MemoryStream cannot be repositioned, so the rewind happens only when the
            // writer left the stream open. Either way the caller gets the same stream, and ToArray
            // still works on a closed one.
            if (!this.CloseStream)
            {
                this.DocumentMemoryStream.Position = 0;
            }

            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Generate round sheet reort content
        /// </summary>
        /// <param name="schedules">List of schedules in the round</param>
        private void GenerateReportData(List<ScheduleDetails> schedules)
        {
            try
            {
                // Each schedule writes its title line, optional header block, vehicle strip and
                // job table, then forces a new page so the next schedule starts on its own sheet.
                foreach (var schedule in schedules)
                {
                    Font FontSmall = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
                      PDFDocument.Add(new Phrase("Daily Container Operations Sheet", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    //intro
                    PdfPCell vdCell = new PdfPCell(new Phrase(" ", DefaultFont));

                    // CompanyInfo must be set, since it is read for every schedule. The header
                    // block is drawn only when the header image URL resolves to an image;
                    // otherwise the sheet goes straight to the vehicle strip.
                    Image HeaderImage = TransalateImageUrlToImage(CompanyInfo.ImgHeaderUrl);
                    if (HeaderImage != null)
                    {
                        // Five columns with the image in the middle. The first five cells form row
                        // one around the image, the next five put the tagline in the middle of row
                        // two, and vdCell spans all five as an empty third row.
                        PdfPTable IntroductionTable = CreateTable(new[] { 5f, 31f, 28f, 31f, 5f }, 2f);
                        IntroductionTable.AddCell(new Phrase(" ", DefaultFont));
                        IntroductionTable.AddCell(new Phrase(" ", DefaultFont));
                        IntroductionTable.AddCell(HeaderImage);
                        IntroductionTable.AddCell(new Phrase(" ", DefaultFont));
                        IntroductionTable.AddCell(new Phrase(" ", DefaultFont));
                        IntroductionTable.AddCell(new Phrase(" ", DefaultFont));
                        IntroductionTable.AddCell(new Phrase(" ", DefaultFont));

                        // AddCell copies the table's DefaultCell settings when each cell is added,
                        // so centring here affects only the tagline and the cells after it. The
                        // same rule explains every alignment switch in the tables below.
                        IntroductionTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        IntroductionTable.AddCell(new Phrase("Innovative - Recycling - Solutions", FontFactory.GetFont("Helvetica-Bold", 14, Font.NORMAL, new BaseColor(18, 117, 141))));
                        IntroductionTable.AddCell(new Phrase(" ", FontNormalBlue));
                        IntroductionTable.AddCell(new Phrase(" ", DefaultFont));


                        vdCell.Colspan = 5;
                        vdCell.Border = PdfPCell.NO_BORDER;
                        IntroductionTable.AddCell(vdCell);

                        PDFDocument.Add(IntroductionTable);
                    }
                    //vehicle detail
                    PdfPTable VehicleDetailTable = CreateTable(new[] { 20f, 20f, 20f, 30f, 60f, 60f }, 4f);

                    // Takes 98 percent of the width between the margins. The relative widths
                    // 20:20:20:30:60:60 sum to 210, so each question column gets 60/210 of it.
                    VehicleDetailTable.WidthPercentage = 98;

                    VehicleDetailTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Driver, vehicle and date are centred, each value two lines below its label.
                    // Alignment then switches to left for the start/finish cell and the two
                    // question cells.
                    VehicleDetailTable.AddCell(new Phrase("Driver" + "\n\n" + schedule.Driver, FontSmall));
                    VehicleDetailTable.AddCell(new Phrase("Vehicle" + "\n\n" + schedule.Vehicle, FontSmall));
                    VehicleDetailTable.AddCell(new Phrase("Date" + "\n\n" + schedule.Date, FontSmall));
                    VehicleDetailTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    VehicleDetailTable.AddCell(new Phrase("Start" + "\n" + "Finish" + "\n" + "Total", FontSmall));
                    VehicleDetailTable.AddCell(new Phrase("Are there any defects with vehicle?" + "\n\n" + "YES   /   NO", FontSmall));
                    VehicleDetailTable.AddCell(new Phrase("Have you been stopped by the police?" + "\n\n" + "YES   /   NO    SIGNED..........", FontSmall));

                    PDFDocument.Add(VehicleDetailTable);

                    //Customer Info table.
                    PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));

                    // The 2 pt blank phrase added just before this leaves a thin gap between the
                    // two tables.
                    PdfPTable CustomerInfoTable = CreateTable(new[] { 35f, 7f, 35f, 35f, 7f, 10f, 7f, 10f, 10f, 10f }, 4, 0.4f, "black");

                    CustomerInfoTable.WidthPercentage = 98;
                    // SetWidths replaces the relative widths passed to CreateTable. Both arrays
                    // must keep ten entries, matching the ten header cells and the ten cells each
                    // job adds, or rows fall out of step.
                    CustomerInfoTable.SetWidths(new[] { 25f, 10f, 25f, 25f, 7f, 10f, 7f, 10f, 10f, 10f });
                    CustomerInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    CustomerInfoTable.AddCell(new Phrase("Customer", FontSmall));

                    CustomerInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    CustomerInfoTable.AddCell(new Phrase("Ticket", FontSmall));

                    CustomerInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    CustomerInfoTable.AddCell(new Phrase("Site Address", FontSmall));
                    CustomerInfoTable.AddCell(new Phrase("Instructions", FontSmall));

                    CustomerInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    CustomerInfoTable.AddCell(new Phrase("Permit", FontSmall));
                    CustomerInfoTable.AddCell(new Phrase("Type", FontSmall));
                    CustomerInfoTable.AddCell(new Phrase("MVMT Type", FontSmall));
                    CustomerInfoTable.AddCell(new Phrase("Payment Type", FontSmall));
                    CustomerInfoTable.AddCell(new Phrase("Payment Amount", FontSmall));
                    CustomerInfoTable.AddCell(new Phrase("Tipped Weight", FontSmall));

                    // Each job fills exactly one row of ten cells in header order. The Type, MVMT
                    // Type, Payment Type and Payment Amount columns take Product, UnitOfSale,
                    // IsCashJob and Nett, and Tipped Weight is left blank.
                    foreach (var job in schedule.Jobs)
                    {
                        Font FontInfo = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                        CustomerInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        CustomerInfoTable.AddCell(new Phrase(job.AccountName, FontInfo));

                        CustomerInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        CustomerInfoTable.AddCell(new Phrase(job.TicketNo.ToString(), FontInfo));

                        CustomerInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        CustomerInfoTable.AddCell(new Phrase(job.DeliveryAddressName + "\n" +
                                                             job.DeliveryAddressLine1 + ", " +
                                                             job.DeliveryAddressPostcode, FontInfo));

                        // Both note fields are joined when both are present: ShortNotes "Gate 3"
                        // and Notes "Call first" give "Gate 3, Call first". With no short note,
                        // Notes is used as it stands.
                        if (!string.IsNullOrEmpty(job.ShortNotes))
                        {
                            if (!string.IsNullOrEmpty(job.Notes))
                            {
                                CustomerInfoTable.AddCell(new Phrase(job.ShortNotes + ", " + job.Notes, FontInfo));
                            }
                            else
                            {

                                CustomerInfoTable.AddCell(new Phrase(job.ShortNotes, FontInfo));
                            }
                        }
                        else
                        {
                            CustomerInfoTable.AddCell(new Phrase(job.Notes, FontInfo));
                        }

                        CustomerInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        CustomerInfoTable.AddCell(new Phrase(job.Permit, FontInfo));
                        CustomerInfoTable.AddCell(new Phrase(job.Product, FontInfo));
                        CustomerInfoTable.AddCell(new Phrase(job.UnitOfSale, FontInfo));
                        CustomerInfoTable.AddCell(new Phrase(job.IsCashJob, FontInfo));
                        CustomerInfoTable.AddCell(new Phrase(job.Nett, FontInfo));
                        CustomerInfoTable.AddCell(new Phrase(" ", FontInfo));
                    }
                    // The job table is added only after all its rows exist, and iText carries it
                    // onto following pages when a round has too many jobs for one page.
                    PDFDocument.Add(CustomerInfoTable);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Footer drawer attached by the constructor. It holds no state, so one instance serves
        /// every page.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.Document document)
            {
                iTextSharp.text.pdf.PdfContentByte cbcreated = writer.DirectContent;
                // Text operators must sit between BeginText and EndText, so each of the three text
                // blocks here opens and closes its own.
                cbcreated.BeginText();
                cbcreated.SetTextMatrix(20, 10);
                // Standard Helvetica with Windows-1252 encoding, not embedded. It is created again
                // at every page end and reused for all three text blocks.
                iTextSharp.text.pdf.BaseFont bfcreated = iTextSharp.text.pdf.BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                cbcreated.SetFontAndSize(bfcreated, 7);
                // DateTime.Now is read as each page ends, in local time and the current culture's
                // format, so a long document can show different times on different pages.
                cbcreated.ShowText("Created : " + DateTime.Now.ToString());
                cbcreated.EndText();

                // page No.
                iTextSharp.text.pdf.PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                // On landscape A4, 842 pt wide, the page number starts 60 pt from the right edge,
                // at x = 782.
                cb.SetTextMatrix(document.PageSize.Width - 60, 10);
                cb.SetFontAndSize(bfcreated, 7);
                cb.ShowText("Page : " + writer.PageNumber);
                cb.EndText();

                //copyright text
                iTextSharp.text.pdf.PdfContentByte cbCopyRight = writer.DirectContent;
                cbCopyRight.BeginText();
                cbCopyRight.SetTextMatrix(document.PageSize.Width / 2 - 120, 10);
                cbCopyRight.SetFontAndSize(bfcreated, 7);
                cbCopyRight.ShowText(CopyRightText);
                cbCopyRight.EndText();

                PdfAction action = new PdfAction(new System.Uri(CopyRightUrl));
                // The clickable area runs from x 301 to 571 and y 5 to 15 on landscape A4. It is
                // fixed and does not follow the real width of the text.
                cbCopyRight.SetAction(action, document.PageSize.Width / 2 - 120, 5, document.PageSize.Width / 2 + 150, 15);
                //end copy right text


                Rectangle rectBottom = new Rectangle(10, 25, document.PageSize.Right - 10, 24);

                // The rectangle spans y 24 to 25, inset 10 pt from each side, so it draws a
                // one-point light-grey rule above the footer text.
                rectBottom.BackgroundColor = BaseColor.LIGHT_GRAY;

                document.Add(rectBottom);
            }
        }
    }
}
