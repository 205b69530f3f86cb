/*
 * Builds an A4 PDF work sheet in memory, with each vehicle schedule starting on a new page. The
 * constructor binds a document, a memory stream and a writer together and attaches a page-event
 * handler that stamps a footer whenever a page ends. GeneratePDF opens the document, writes every
 * schedule through GenerateReportData, closes the document and returns the stream, rewound if it
 * was left open. Each schedule gets a borderless header table of date, vehicle, driver and yes/no
 * check prompts, then a bordered jobs table with one detail row and one full-width SIC/notes row
 * per job.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Web.Mvc;
using FenbeNia;
using System.Data.Linq;
using static FenbeNia.OperationsHelper;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    public class PDFVehicleScheduleTicketsReport27 : PDFBase
    {
        #region Variables

        /// <summary>
        /// The writer bound to this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;

        #endregion

        #region Constructors

        /// <summary>
        /// Document takes margins as left, right, top, bottom, so the top and right arguments are
        /// passed in swapped order here.
        /// </summary>
        public PDFVehicleScheduleTicketsReport27(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, Boolean closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When true, closing the document also closes DocumentMemoryStream, so GeneratePDF can
            // no longer rewind it.
            pdfWrite.CloseStream = CloseStream;
        }

        #endregion


        public MemoryStream GeneratePDF(string reportTitle, List<VehicleScheduleHelper.ScheduleDetails> data)
        {
            PDFDocument.Open();
            // Marks the page as non-empty so an empty schedule list still closes into a one-page
            // document rather than one with no pages.
            pdfWrite.PageEmpty = false;
            GenerateReportData(data);
            PDFDocument.Close();


            // A closed MemoryStream rejects setting Position, so the rewind is only done on an
            // open stream; a closed one can still be read with ToArray.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        #region Private Methods

        private void GenerateReportData(List<VehicleScheduleHelper.ScheduleDetails> schedules)
        {
            try
            {
                // NewPage at the end of each pass puts every schedule on a fresh page, while a
                // long job list simply flows onto further pages.
                foreach (VehicleScheduleHelper.ScheduleDetails schedule in schedules)
                {
                    Font orderItemInfo = FontFactory.GetFont("Helvetica", 8f, Font.BOLD, BaseColor.BLACK);

                    PDFDocument.Add(new Phrase("Daily Work Sheet", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                    // Six columns hold three label/value pairs per row, so the twelve cells below
                    // fill two rows: date, vehicle and driver, then the three checks with "YES /
                    // NO" left for the driver to circle.
                    PdfPTable table = CreateTable(new float[] { 10f, 10f, 10f, 10f, 10f, 10f }, 4, 0, "none");

                    table.WidthPercentage = 98;
                    table.SetWidths(new float[] { 10f, 10f, 10f, 10f, 10f, 10f });
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase("Date", orderItemInfo));
                    table.AddCell(new Phrase(schedule.Date, orderItemInfo));
                    table.AddCell(new Phrase("Vehicle", orderItemInfo));
                    table.AddCell(new Phrase(schedule.Vehicle, orderItemInfo));
                    table.AddCell(new Phrase("Driver", orderItemInfo));
                    table.AddCell(new Phrase(schedule.Driver, orderItemInfo));
                    table.AddCell(new Phrase("Defects Sheet Completed", orderItemInfo));
                    table.AddCell(new Phrase("YES / NO", orderItemInfo));
                    table.AddCell(new Phrase("Grease & Oil Checks", orderItemInfo));
                    table.AddCell(new Phrase("YES / NO", orderItemInfo));
                    table.AddCell(new Phrase("Checked Tyres and Wheel Nuts", orderItemInfo));
                    table.AddCell(new Phrase("YES / NO", orderItemInfo));
                    PDFDocument.Add(table);

                    // A 2pt blank phrase acts only as a thin spacer between the header table and
                    // the jobs table.
                    PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2f, Font.NORMAL, BaseColor.BLACK)));

                    PdfPTable table1 = CreateTable(new float[] { 10f, 30f, 30f, 15f, 15f, 15f }, 4, 0.4f, "black");

                    table1.WidthPercentage = 98;
                    // These relative widths replace the ones passed to CreateTable; they total
                    // 120, so Address gets 35/120 of the 98% table width.
                    table1.SetWidths(new float[] { 15f, 35f, 25f, 15f, 17f, 13f });
                    table1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table1.AddCell(new Phrase("Ticket No", orderItemInfo));
                    table1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table1.AddCell(new Phrase("Address", orderItemInfo));
                    table1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table1.AddCell(new Phrase("Container", orderItemInfo));
                    table1.AddCell(new Phrase("Tip No", orderItemInfo));
                    table1.AddCell(new Phrase("Disposal Site", orderItemInfo));
                    table1.AddCell(new Phrase("Tonnage Tipped", orderItemInfo));

                    foreach (JobItem jobItem in schedule.Jobs)
                    {
                        Font font = FontFactory.GetFont("Helvetica", 7f, Font.NORMAL, BaseColor.BLACK);


                        table1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // Cash jobs stack three lines: ticket number, the IsCashJob text and the
                        // gross payment, with "£0" shown when the payment string is null or empty.
                        table1.AddCell(new Phrase(
                                jobItem.bIsCashJob? $"{jobItem.TicketNo}\n{jobItem.IsCashJob}\n{(!String.IsNullOrEmpty(jobItem.PaymentGrossString) ? jobItem.PaymentGrossString : "£0")}":
                                jobItem.TicketNo
                            , font));
                        table1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // Only non-empty address parts are kept, so a job with just a short
                        // address and a postcode prints "short, postcode" with no stray commas.
                        List<string> deliveryaddress = new List<string>();
                        if (!String.IsNullOrEmpty(jobItem.DeliveryAddressShort))
                        {
                            deliveryaddress.Add(jobItem.DeliveryAddressShort);
                        }
                        if (!String.IsNullOrEmpty(jobItem.DeliveryAddressLine1))
                        {
                            deliveryaddress.Add(jobItem.DeliveryAddressLine1);
                        }
                        if (!String.IsNullOrEmpty(jobItem.DeliveryAddressLine2))
                        {
                            deliveryaddress.Add(jobItem.DeliveryAddressLine2);
                        }
                        if (!String.IsNullOrEmpty(jobItem.DeliveryAddressLine3))
                        {
                            deliveryaddress.Add(jobItem.DeliveryAddressLine3);
                        }
                        if (!String.IsNullOrEmpty(jobItem.DeliveryAddressLine4))
                        {
                            deliveryaddress.Add(jobItem.DeliveryAddressLine4);
                        }
                        if (!String.IsNullOrEmpty(jobItem.DeliveryAddressPostcode))
                        {
                            deliveryaddress.Add(jobItem.DeliveryAddressPostcode);
                        }
                        table1.AddCell(new Phrase(String.Join(", ", deliveryaddress.ToArray()), font));
                        table1.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // The exchange product is appended only when it is set and differs from
                        // the collected product, giving e.g. "8yd To\n12yd\n" followed by the
                        // type, while a same-product exchange shows just "8yd\n" and the type.
                        table1.AddCell(new Phrase(jobItem.ProductDescription + (!string.IsNullOrEmpty(jobItem.ExchangeDeliveredProdDesc) && jobItem.ExchangeDeliveredProdDesc != jobItem.ProductDescription ? " To\n" + jobItem.ExchangeDeliveredProdDesc : "") + '\n' + jobItem.TypeShort, font));
                        // Tip No and Tonnage Tipped (the next blank cell) stay empty for
                        // handwriting, while Disposal Site is prefilled from TippOutlet.
                        table1.AddCell(new Phrase("" , font));
                        table1.AddCell(new Phrase(jobItem.TippOutlet, font));
                        table1.AddCell(new Phrase("", font));
                        table1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // Colspan 6 makes the SIC/notes cell take the whole row under its job.
                        table1.DefaultCell.Colspan = 6;
                        table1.AddCell(new Phrase("SIC: " + jobItem.SicCode + " - " + jobItem.SicCodeDescription + "\nNotes:" + jobItem.Notes + "\n", orderItemInfo));
                        // Resetting to 1 is required, otherwise every cell of the next job would
                        // also span a full row.
                        table1.DefaultCell.Colspan = 1;
                    }
                    // The table is added only after all its rows are built, so iText can split it
                    // across pages as needed.
                    PDFDocument.Add(table1);
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                // A bare throw rethrows the original exception with its stack trace, so
                // GeneratePDF stops before closing and returns no stream.
                throw;
            }
        }
        #endregion

        //How to create header and footer
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.Document document)
            {

            }

            /// <summary>
            /// Called by the writer as each page finishes, so every page, including overflow pages
            /// of one schedule, gets the same footer along the bottom edge.
            /// </summary>
            public override void OnEndPage(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.Document document)
            {


                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                // Text coordinates are in points from the bottom-left corner, so y=10 sits just
                // above the page's bottom edge.
                cb.SetTextMatrix(20, 10);
                // Built-in Helvetica with CP1252 encoding, not embedded in the file.
                BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                cb.SetFontAndSize(bf, 7);

                // ToShortDateString uses the current culture's date format, so the stamp varies
                // with server culture.
                cb.ShowText("Created : " + DateTime.Now.ToShortDateString());

                cb.EndText();

                // DirectContent returns the same content layer each time; each label is just drawn
                // in its own BeginText/EndText block.
                PdfContentByte cb1 = writer.DirectContent;
                cb1.BeginText();
                // On A4, which is 595 points wide, the page number starts at x=535, near the right
                // edge.
                cb1.SetTextMatrix(document.PageSize.Width - 60, 10);
                cb1.SetFontAndSize(bf, 7);

                cb1.ShowText("Page : " + writer.PageNumber.ToString());
                cb1.EndText();


                PdfContentByte cb2 = writer.DirectContent;
                cb2.BeginText();
                cb2.SetTextMatrix((document.PageSize.Width / 2) - 120, 10);
                cb2.SetFontAndSize(bf, 7);
                cb2.ShowText(CopyRightText);
                cb2.EndText();

                PdfAction action = new PdfAction(new System.Uri(CopyRightUrl));
                cb2.SetAction(action, (document.PageSize.Width / 2) - 120, 5, ((document.PageSize.Width / 2) + 150), 15);

                // A rectangle from y=24 to 25 inset 10 points each side draws a 1-point grey rule
                // above the footer text.
                iTextSharp.text.Rectangle border = new iTextSharp.text.Rectangle(10, 25, document.PageSize.Right - 10, 24);
                border.BackgroundColor = iTextSharp.text.BaseColor.LIGHT_GRAY;
                document.Add(border);
            }
        }
    }
}
