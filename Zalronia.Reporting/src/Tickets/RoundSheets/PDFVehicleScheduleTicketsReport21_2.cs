using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using FenbeNia;
using FenbeNia;
using Zalronia.DataBase;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    /// <summary>
    /// PDFDocument, DocumentMemoryStream, CloseStream and CreateTable are not declared here and
    /// come from PDFBase, which this class fills in.
    /// </summary>
    public class PDFVehicleScheduleTicketsReport21_2 : PDFBase
    {
        /// <summary>
        /// The writer belongs to this instance, so each report keeps its own.
        /// </summary>
        private iTextSharp.text.pdf.PdfWriter pdfWrite;

        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        private BaseColor textColor = BaseColor.BLACK;


        /// <summary>
        /// iText's Document takes margins as left, right, top, bottom, so the arguments are
        /// reordered from this parameter order. When closeWriterOpen is true, closing the document
        /// also closes the memory stream.
        /// </summary>
        public PDFVehicleScheduleTicketsReport21_2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The handler is attached before the document is opened, so OnEndPage runs for every
            // page, the first included.
            pdfWrite.PageEvent = new itsEvents();

            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;


        }

        public MemoryStream GeneratePDF(string reportTitle, List<VehicleScheduleHelper.ScheduleDetails> data)
        {
            PDFDocument.Open();
            // A document with no content cannot be closed by iText, so a single space gives an
            // empty schedule list one page.
            if (data.Count == 0)
            {
                PDFDocument.Add(new Phrase(" "));
            }

            GenerateReportData(data);


            PDFDocument.Close();

            // Setting Position on a closed MemoryStream throws, so the stream is rewound only when
            // it was left open; a closed MemoryStream still returns its bytes through ToArray.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<VehicleScheduleHelper.ScheduleDetails> schedules)
        {
            try
            {
                foreach (VehicleScheduleHelper.ScheduleDetails schedule in schedules)
                {
                    //Vehicles
                    Font fontCell = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);

                    PDFDocument.Add(new Phrase("Vehicle Schedule", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    // The six equal columns hold three label/value pairs per row: Date, Vehicle
                    // and Driver in the first row, Start Time, Start Mileage and Defects Completed
                    // in the second, and End Time, End Mileage and Fuel Used in the third, 18
                    // cells in all.
                    PdfPTable table = CreateTable(new float[] { 10, 10, 10, 10, 10, 10 }, 4f, 0f, "none");
                    table.WidthPercentage = 98;
                    table.SetWidths(new float[] { 10, 10, 10, 10, 10, 10 });
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase("Date", fontCell));
                    table.AddCell(new Phrase(schedule.Date, fontCell));
                    table.AddCell(new Phrase("Vehicle", fontCell));
                    table.AddCell(new Phrase(schedule.Vehicle, fontCell));
                    table.AddCell(new Phrase("Driver", fontCell));
                    table.AddCell(new Phrase(schedule.Driver, fontCell));
                    table.AddCell(new Phrase("Start Time", fontCell));
                    // AddCell copies the default cell's settings at the moment it is called, so
                    // the border is switched on only for the blank value box and reset to zero so
                    // the next label stays borderless.
                    table.DefaultCell.BorderWidth = 0.04f;
                    table.DefaultCell.BorderColor = BaseColor.GRAY;
                    table.AddCell(new Phrase(" ", fontCell));
                    table.DefaultCell.BorderWidth = 0f;

                    table.AddCell(new Phrase("Start Mileage", fontCell));
                    table.DefaultCell.BorderWidth = 0.04f;
                    table.DefaultCell.BorderColor = BaseColor.GRAY;
                    table.AddCell(new Phrase(" ", fontCell));
                    table.DefaultCell.BorderWidth = 0f;

                    table.AddCell(new Phrase("Defects Completed", fontCell));
                    table.DefaultCell.BorderWidth = 0.04f;
                    table.DefaultCell.BorderColor = BaseColor.GRAY;
                    table.AddCell(new Phrase(" ", fontCell));
                    table.DefaultCell.BorderWidth = 0f;


                    table.AddCell(new Phrase("End Time", fontCell));
                    table.DefaultCell.BorderWidth = 0.04f;
                    table.DefaultCell.BorderColor = BaseColor.GRAY;
                    table.AddCell(new Phrase(" ", fontCell));
                    table.DefaultCell.BorderWidth = 0f;


                    table.AddCell(new Phrase("End Mileage", fontCell));
                    table.DefaultCell.BorderWidth = 0.04f;
                    table.DefaultCell.BorderColor = BaseColor.GRAY;
                    table.AddCell(new Phrase(" ", fontCell));
                    table.DefaultCell.BorderWidth = 0f;


                    table.AddCell(new Phrase("Fuel Used", fontCell));
                    table.DefaultCell.BorderWidth = 0.04f;
                    table.DefaultCell.BorderColor = BaseColor.GRAY;
                    table.AddCell(new Phrase(" ", fontCell));
                    table.DefaultCell.BorderWidth = 0f;


                    PDFDocument.Add(table);



                    // A 2-point space acts as a small vertical gap between the two tables.
                    PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));

                    // The relative widths 15:35:20:10 give the address column 35/80, about 44% of
                    // the 98% table width.
                    PdfPTable table1 = CreateTable(new float[] { 15, 35, 20, 10 }, 4f, 0.4f, "black");
                    table1.WidthPercentage = 98;
                    table1.SetWidths(new float[] { 15, 35, 20, 10 });
                    table1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table1.AddCell(new Phrase("Ticket No.", fontCell));
                    table1.AddCell(new Phrase("Address", fontCell));
                    table1.AddCell(new Phrase("Container", fontCell));
                    table1.AddCell(new Phrase("Cash/Account", fontCell));


                    Font fontCell1 = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                    foreach (OperationsHelper.JobItem jobItem in schedule.Jobs)
                    {
                        // Each job starts from cleared borders. The bottom rule goes under the
                        // job's own row only when there are no notes; otherwise the notes row
                        // below carries it.
                        table1.DefaultCell.BorderWidth = 0f;
                        if (string.IsNullOrEmpty(jobItem.Notes)) table1.DefaultCell.BorderWidthBottom = 0.4f;
                        else table1.DefaultCell.BorderWidthBottom = 0f;

                        // The previous job's notes row may have left Colspan at 4, so it is reset
                        // before the four regular cells.
                        table1.DefaultCell.Colspan = 1;

                        // Only non-empty values are joined with newlines. TicketNo "T1", an empty
                        // SiteContact and SiteTel "0123" give "T1\n0123", and no values give an
                        // empty cell.
                        List<string> ticketItems = new List<string>();

                        if (!string.IsNullOrEmpty(jobItem.TicketNo)) ticketItems.Add(jobItem.TicketNo);
                        if (!string.IsNullOrEmpty(jobItem.SiteContact)) ticketItems.Add(jobItem.SiteContact);
                        if (!string.IsNullOrEmpty(jobItem.SiteTel)) ticketItems.Add(jobItem.SiteTel);


                        table1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table1.AddCell(new Phrase(string.Join("\n", ticketItems.ToArray()), fontCell1));

                        List<string> ticketAddress = new List<string>();

                        if (!string.IsNullOrEmpty(jobItem.AccountName)) ticketAddress.Add(jobItem.AccountName);
                        if (!string.IsNullOrEmpty(jobItem.DeliveryAddressName)) ticketAddress.Add(jobItem.DeliveryAddressName);
                        if (!string.IsNullOrEmpty(jobItem.DeliveryAddressPostcode)) ticketAddress.Add(jobItem.DeliveryAddressPostcode);
                        
                        table1.AddCell(new Phrase(string.Join("\n", ticketAddress.ToArray()), fontCell1));

                        // ProductDescription "A", OnOffRoad "B", TypeShort "C" and no waste type
                        // give "A (B)\nC". Waste type "W" gives "A (B)\nW\nC".
                        table1.AddCell(new Phrase(string.Format("{0} ({1}){2}\n{3}", jobItem.ProductDescription, jobItem.OnOffRoad,
                            !string.IsNullOrEmpty(jobItem.WasteTypeDescription) ? "\n" + jobItem.WasteTypeDescription : "",
                            jobItem.TypeShort), fontCell1));

                        // Cash jobs show the gross payment in the current culture's currency with
                        // two decimals, for example "Cash\n£12.50" under en-GB. Account jobs show
                        // only "Account".
                        table1.AddCell(new Phrase(string.Format("{0}{1}",
                            jobItem.bIsCashJob ? "Cash" : "Account",
                            jobItem.bIsCashJob ? string.Format("\n{0:C2}", jobItem.PaymentGross) : ""
                            ), fontCell1));

                        // The notes span all four columns, so they sit in a full-width row under
                        // the job.
                        if (!string.IsNullOrEmpty(jobItem.Notes))
                        {
                            table1.DefaultCell.BorderWidthBottom = 0.4f;
                            table1.DefaultCell.Colspan = 4;
                            table1.AddCell(new Phrase(jobItem.Notes, fontCell1));

                        }
                    }

                    PDFDocument.Add(table1);

                    PDFDocument.NewPage();
                }




            }
            catch (System.Exception e)
            {
                // Any exception stops the remaining schedules and is passed on to the caller.
                string error = e.Message;
                // A bare throw rethrows with the original stack trace, and the document is not
                // closed on this path.
                throw;
            }
        }


        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {

            }


            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(20, 10);
                BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                cb.SetFontAndSize(bf, 7);
                // DateTime.Now is read as each page ends, in the current culture's short date
                // format, so pages finished on different days would show different dates.
                cb.ShowText("Created : " + DateTime.Now.ToShortDateString());
                cb.EndText();

                PdfContentByte cb1 = writer.DirectContent;
                cb1.BeginText();
                cb1.SetTextMatrix(document.PageSize.Width - 60, 10);

                cb1.SetFontAndSize(bf, 7);
                int intPageNum = writer.PageNumber;
                cb1.ShowText("Page : " + writer.PageNumber.ToString());
                cb1.EndText();

                PdfContentByte cb2 = writer.DirectContent;
                cb2.BeginText();
                cb2.SetTextMatrix((document.PageSize.Width / 2) - 120, 10);
                cb2.SetFontAndSize(bf, 7);
                cb2.ShowText(CopyRightText);
                cb2.EndText();

                var link = new PdfAction(new Uri(CopyRightUrl));
                cb2.SetAction(link, (document.PageSize.Width / 2) - 120, 5, (document.PageSize.Width / 2) + 150, 15);

                // The rectangle spans y=24 to y=25, so it draws a 1-point light-grey band across
                // the page, 10 points in from each side, just above the footer text.
                var rect = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
                rect.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(rect);
            }


        }



    }
}
