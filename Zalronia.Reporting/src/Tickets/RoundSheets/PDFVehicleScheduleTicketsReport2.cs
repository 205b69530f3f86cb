/*
 * Renders a list of vehicle schedules into a landscape A4 PDF held in memory, one page per
 * schedule, with a header table for driver, vehicle and date and a ten-column job table. The
 * constructor binds the document, the memory stream and the writer together, and hooks up the
 * nested page-event class, which stamps a footer on every page as it is finished. GeneratePDF
 * opens the document, lets GenerateReportData add the content, closes the document and hands back
 * the stream. The stream is rewound only when the writer has been told to leave it open.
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
    public class PDFVehicleScheduleTicketsReport2 : PDFBase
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
        /// Builds the document first, then the stream, then the writer bound to both, so the page
        /// event is attached before GeneratePDF opens the document. The margins reach Document in
        /// the order left, right, top, bottom, not in this parameter order. closeWriterOpen is
        /// copied to both CloseStream and the writer, so when it is true, closing the document also
        /// closes the memory stream.
        /// </summary>
        public PDFVehicleScheduleTicketsReport2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // A4 is 595 by 842 points and Rotate swaps them, so pages are 842 points wide; the
            // footer positions are worked from that width.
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

            // An empty list would leave the document with no pages, and iTextSharp throws on Close
            // in that case, so one blank phrase is added to give it a page.
            if (data.Count == 0)
            {
                PDFDocument.Add(new Phrase(" "));
            }

            GenerateReportData(data);

            //Close reportDocument and writer object before returning the memorystream
            PDFDocument.Close();
            if (!CloseStream)
            {
                // Rewinds so the caller reads from the start. This is done only while the stream
                // is still open, because setting Position on a closed MemoryStream throws; a
                // closed one can still be read with ToArray.
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Exceptions are passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<ScheduleDetails> schedules)
        {
            try
            {
                foreach (ScheduleDetails schedule in schedules)
                {
                    Font normalFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);

                    PDFDocument.Add(new Phrase("Daily Container Operations Sheet", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    var Headertable = CreateTable(new float[] { 20, 20, 20, 30, 60, 60 }, 4, 0, "none");
                    Headertable.WidthPercentage = 98;
                    // SetWidths replaces the relative widths and needs one value per column. These
                    // six sum to 210, so Driver gets 20/210 of the 98% width, about 9.3% of the
                    // text width.
                    Headertable.SetWidths(new float[] { 20, 20, 20, 30, 60, 60 });
                    // AddCell with a Phrase copies DefaultCell's settings at the moment of the
                    // call, so changing HorizontalAlignment between calls affects only the cells
                    // added after it.
                    Headertable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    Headertable.AddCell(new Phrase("Driver" + "\n\n" + schedule.Driver, normalFont));
                    Headertable.AddCell(new Phrase("Vehicle" + "\n\n" + schedule.Vehicle, normalFont));
                    Headertable.AddCell(new Phrase("Date" + "\n\n" + schedule.Date, normalFont));

                    Headertable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // The Start, Finish and Total labels are printed without values.
                    Headertable.AddCell(new Phrase("Start" + "\nFinish" + "\nTotal", normalFont));
                    Headertable.AddCell(new Phrase("Are there any defects with vehicle?\n\nYES   /   NO", normalFont));
                    Headertable.AddCell(new Phrase("Have you been stopped by the police?\n\nYES   /   NO    SIGNED..........", normalFont));

                    PDFDocument.Add(Headertable);

                    // A 2-point blank phrase adds a small vertical gap between the two tables.
                    PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));

                    var jobtable = CreateTable(new float[] { 35, 7, 35, 35, 7, 10, 7, 10, 10, 10 }, 4, 0.4f, "black");
                    jobtable.WidthPercentage = 98;
                    // These ten values replace the relative widths the table lays out with. They
                    // sum to 139, so Customer takes 25/139 of the width, about 18%.
                    jobtable.SetWidths(new float[] { 25, 10, 25, 25, 7, 10, 7, 10, 10, 10 });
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
                    jobtable.AddCell(new Phrase("Tipped Weight", normalFont));

                    // Each job adds exactly ten cells, matching the columns, so each job makes one
                    // row. The tenth cell, under Tipped Weight, is left blank.
                    foreach (JobItem jobs in schedule.Jobs)
                    {
                        Font normalFont1 = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                        jobtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        jobtable.AddCell(new Phrase(jobs.AccountName, normalFont1));
                        jobtable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        jobtable.AddCell(new Phrase(jobs.TicketNo.ToString(), normalFont1));
                        jobtable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        jobtable.AddCell(new Phrase(jobs.DeliveryAddressName + "\n" + jobs.DeliveryAddressLine1 + ", " + jobs.DeliveryAddressPostcode, normalFont1));

                        // Builds the Instructions cell from two note fields. If both are present
                        // it shows "ShortNotes, Notes", if only ShortNotes is present it shows
                        // that alone, and otherwise Notes is used as it is, even when empty.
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
                        jobtable.AddCell(new Phrase(" ", normalFont1));
                    }

                    PDFDocument.Add(jobtable);
                    PDFDocument.NewPage();

                }
            }
            catch (Exception er)
            {
                string err = er.Message;
                // throw; rethrows the same exception with its original stack trace.
                throw;
            }


        }

        /// <summary>
        /// OnEndPage runs as each page is finished, including the last page when the document is
        /// closed, and draws the footer straight onto the page content.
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
                // cb, cb3 and cb4 all refer to the same DirectContent of the writer. Each text
                // block is wrapped in BeginText and EndText. The timestamp is taken per page in
                // the current culture's format, so pages of one document can show different times.
                PdfContentByte cb = writer.DirectContent;
                // Prepare text
                cb.BeginText();
                cb.SetTextMatrix(20, 10);
                // Standard Helvetica with CP1252 encoding, not embedded.
                BaseFont baseFont = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                cb.SetFontAndSize(baseFont, 7);
                cb.ShowText("Created : " + DateTime.Now.ToString());
                cb.EndText();


                PdfContentByte cb3 = writer.DirectContent;
                // Prepare text
                cb3.BeginText();
                // On the 842-point-wide page the page number starts at x = 782.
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
                // The rectangle is a band one point tall, from y 24 to 25, inset 10 points from
                // each side and sitting above the footer text.
                rectangle.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(rectangle);
            }
        }
    }
}
