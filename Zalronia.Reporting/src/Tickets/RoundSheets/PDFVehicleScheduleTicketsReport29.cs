using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using static FenbeNia.OperationsHelper;
using static FenbeNia.VehicleScheduleHelper;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    public class PDFVehicleScheduleTicketsReport29 : PDFBase
    {
        /// <summary>
        /// The writer bound to this instance's document.
        /// </summary>
        private PdfWriter pdfWrite = null;

        /// <summary>
        /// Document takes margins in left, right, top, bottom order, so the top and right arguments
        /// are placed accordingly below.
        /// </summary>
        public PDFVehicleScheduleTicketsReport29(int paddingLeft,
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

            // GetInstance binds the writer to the document and the stream; this has to happen
            // before PDFDocument.Open in GeneratePDF, or nothing is written into the stream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, this.DocumentMemoryStream);
            // Registering the handler here means OnEndPage runs for every finished page, including
            // the last one when the document closes.
            pdfWrite.PageEvent = new itsEvents();
 
            this.CloseStream = closeWriterOpen;
            // With CloseStream true, closing the document also closes the memory stream; with
            // false, the stream stays open for the caller to read.
            pdfWrite.CloseStream = this.CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<ScheduleDetails> data)
        {
            this.PDFDocument.Open();
            this.GenerateReportData(data);
            // With no schedules nothing has been added, so marking the page non-empty makes Close
            // still write one page with its footer instead of failing on a document with no pages.
            if (data.Count == 0)
            {
                pdfWrite.PageEmpty = false;
            }
            this.PDFDocument.Close();

            // The stream is rewound only when it is still open, so the caller reads from the first
            // byte; a closed stream cannot be positioned.
            if (!this.CloseStream)
            {
                this.DocumentMemoryStream.Position = 0;
            }
          
            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception ends the remaining schedules and is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<ScheduleDetails> schedules)
        {
            try
            {
                foreach (ScheduleDetails sched in schedules)
                {
                    Font fontText = FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK);
                   
                    this.PDFDocument.Add(new Phrase("Daily Work Sheet", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // Six equal columns: the twelve cells below fill two rows, first date, vehicle
                    // and driver, then three check items, each paired with a YES / NO cell.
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

                    tblSched.AddCell(new Phrase("Defects Sheet Completed", fontText));
                    tblSched.AddCell(new Phrase("YES / NO", fontText));

                    tblSched.AddCell(new Phrase("Grease & Oil Checks", fontText));
                    tblSched.AddCell(new Phrase("YES / NO", fontText));

                    tblSched.AddCell(new Phrase("Checked Tyres and Wheel Nuts", fontText));
                    tblSched.AddCell(new Phrase("YES / NO", fontText));


                    this.PDFDocument.Add(tblSched);

                    // A 2-point blank phrase puts a small gap between the two tables.
                    this.PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));
                    // SetWidths on the next lines replaces these widths with 15, 35, 25, 15, 17,
                    // 13, so Address gets 35 of 120 parts, about 29% of the 98% table width.
                    PdfPTable _Table =  CreateTable(new float[] { 10f, 30f, 30f, 15f, 15f, 15f }, 4.0f, 0.4f, "black");
                    _Table.WidthPercentage = 98;
                    _Table.SetWidths(new float[] {15f,35f,25f,15f,17f,13f});
                    // Each cell takes the default cell's alignment at the moment it is added, so
                    // alignment is switched before each AddCell that needs it.
                    _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    _Table.AddCell(new Phrase("Ticket No", fontText));
                    _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    _Table.AddCell(new Phrase("Address", fontText));
                    _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    _Table.AddCell(new Phrase("Container", fontText));
                    _Table.AddCell(new Phrase("Tip No", fontText));
                    _Table.AddCell(new Phrase("Disposal Site", fontText));
                    _Table.AddCell(new Phrase("Tonnage Tipped", fontText));

                   // Each job yields two rows: six single cells, then one notes cell spanning all
                   // six columns.
                   foreach (JobItem job in sched.Jobs)
                    {
                       Font fontTextData = FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK);
                    _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    _Table.AddCell(new Phrase(job.TicketNo.ToString(), fontTextData));
                    _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    _Table.AddCell(new Phrase(job.DeliveryAddressName+"\n"+job.DeliveryAddressPostcode, fontTextData));
                    _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    _Table.AddCell( new Phrase((job.ProductDescription+"\n"+job.TypeShort), fontTextData));
                    // The Tip No, Disposal Site and Tonnage Tipped cells are left empty on every
                    // job row.
                    _Table.AddCell(new Phrase("", fontTextData));
                    _Table.AddCell(new Phrase("", fontTextData));
                    _Table.AddCell(new Phrase("", fontTextData));
                    _Table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    // Colspan 6 makes the notes cell fill a whole row; it is set back to 1 after
                    // that cell, so the next job's cells are single again.
                    _Table.DefaultCell.Colspan = 6;
                     decimal _price = 0.0M;
                     // This is the string length minus one, or 0 for null; a string of one
                     // character or fewer gives 0 and so a received value of 0.
                     var _paymentReceived = job.PaymentReceived != null ? job.PaymentReceived.Count() - 1 : 0;
                     // Convert.ToDecimal uses the current culture and throws on text that is not a
                     // number, which ends the whole report.
                     var _paymentReceivedPrice = _paymentReceived > 0 ? System.Convert.ToDecimal(job.PaymentReceived.Substring(1, _paymentReceived)) : 0.00M;

                     // Net and VAT are read the same way: the first character is dropped and the
                     // rest is parsed, so "x12.50" gives 12.50.
                     var _paymentNet = job.PaymentNetString != null ? job.PaymentNetString.Count() - 1 : 0;
                     var _paymentNetPrice = _paymentNet > 0 ? System.Convert.ToDecimal(job.PaymentNetString.Substring(1, _paymentNet)) : 0.00M;

                     var _paymentVat = job.PaymentVatString != null ? job.PaymentVatString.Count() - 1 : 0;
                     var _paymentVatPrice = _paymentVat > 0 ? System.Convert.ToDecimal(job.PaymentVatString.Substring(1, _paymentVat)) : 0.00M;

                     var _paymentTotal = _paymentNetPrice + _paymentVatPrice;

                     // A received value of 0 is treated the same as none. For example, net 100.00
                     // and VAT 20.00 with 50.00 received give 70.00 outstanding; with nothing
                     // received, the amount is 120.00.
                     if (_paymentReceivedPrice != 0.0M) // if we have a recieved value
                     {
                         _price = _paymentTotal - _paymentReceivedPrice;
                     } else
                     {
                         _price = _paymentTotal;
                     }
                     // The outstanding amount appears only for cash jobs whose result is non-zero,
                     // which includes a negative result when more was received than the total.
                     // Every other job shows only the SIC code and notes.
                     if (_price != 0.0M && job.bIsCashJob) 
                     {
                        _Table.AddCell(new Phrase("SIC: " + job.SicCode + " - " + job.SicCodeDescription + "   Payment Type: " + job.PaymentTypeString + "  Outstanding: £" + _price.ToString() + "\nNotes:" + job.Notes + "\n", fontText));
                     }
                     else
                     {
                        _Table.AddCell(new Phrase("SIC: " + job.SicCode + " - " + job.SicCodeDescription + "\nNotes:" + job.Notes, fontText));
                    }
                       
  
                    _Table.DefaultCell.Colspan = 1;
                    }
                    // The table is added only after all its rows are built, and NewPage then
                    // starts the next schedule on a fresh page.
                    this.PDFDocument.Add(_Table);
                    this.PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                var error = ex.Message;
                // A bare throw rethrows the same exception and keeps its original stack trace.
                throw;
            }
        }

        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {

            }
            /// <summary>
            /// Runs as each page ends and draws directly onto the page content, outside the flow of
            /// added elements.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfContentByte printedDate = writer.DirectContent;
                printedDate.BeginText();
                // Positions are in points from the lower-left corner; y 10 places the footer text
                // near the bottom edge.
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

                // A rectangle from y 24 to 25 with a light gray fill draws a one-point rule, inset
                // 10 points from each side, just above the footer text.
                Rectangle footer = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
                footer.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(footer);

              }
        }

    }
}
