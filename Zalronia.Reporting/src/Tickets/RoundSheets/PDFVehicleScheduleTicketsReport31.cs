using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using static FenbeNia.OperationsHelper;
using static FenbeNia.VehicleScheduleHelper;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    public class PDFVehicleScheduleTicketsReport31 : PDFBase
    {
        #region Variables

        /// <summary>
        /// The writer bound to this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;

        public Dictionary<string, string> ReportParamaters { get; set; }

        public Dictionary<int, string> ReportDataHeaders { get; set; }

        public Dictionary<int, string> ReportDataFooters { get; set; }

        public string ReportDataHeader { get; set; }

        private BaseColor textColor = BaseColor.BLACK;

        #endregion

        #region Events

        /// <summary>
        /// Attached to the writer in the constructor, so iText runs OnEndPage as every page is
        /// finished, including the last page when the document closes.
        /// </summary>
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

                // Helvetica is a standard font, so it does not need embedding.
                BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                cb.SetFontAndSize(bf, 7);

                // DateTime.Now is read at each page end, so the date uses the local clock and the
                // current culture's short date format.
                cb.ShowText("Created : " + DateTime.Now.ToShortDateString());
                cb.EndText();

                PdfContentByte cb1 = writer.DirectContent;

                cb1.BeginText();
                cb1.SetTextMatrix(document.PageSize.Width - 60, 10);
                cb1.SetFontAndSize(bf, 7);

                // PageNumber counts pages from 1 across the whole document, not per schedule.
                cb1.ShowText("Page : " + writer.PageNumber.ToString());
                cb1.EndText();

                PdfContentByte cbCopyright = writer.DirectContent;

                cbCopyright.BeginText();
                cbCopyright.SetTextMatrix((document.PageSize.Width / 2) - 120, 10);
                cbCopyright.SetFontAndSize(bf, 7);

                cbCopyright.ShowText(CopyRightText);

                cbCopyright.EndText();

                // The Uri constructor throws on a null or relative string, which would stop the
                // page from being finished.
                PdfAction action = new PdfAction(new Uri(CopyRightUrl));

                cbCopyright.SetAction(action, (document.PageSize.Width / 2) - 120, 5, (document.PageSize.Width / 2) + 150, 15);

                // A strip one point high between y 24 and 25, inset 10 points from each side, is
                // filled grey to make a rule above the footer text.
                Rectangle border = new Rectangle(10f, 25f, document.PageSize.Right - 10, 24);

                border.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(border);
            }
        }

        #endregion Events

        #region Constructor

        /// <summary>
        /// Parameters arrive as left, top, right, bottom and are passed to Document as left, right,
        /// top, bottom. When closeWriterOpen is true, the writer closes the memory stream along
        /// with the document.
        /// </summary>
        public PDFVehicleScheduleTicketsReport31(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // The rotated A4 gives the landscape page that the nine-column job table needs.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            pdfWrite.PageEvent = new itsEvents();

            CloseStream = closeWriterOpen;

            pdfWrite.CloseStream = CloseStream;
        }

        #endregion Constructor

        #region Public Functions (PDF)

        /// <summary>
        /// Opens the document, fills it, and closes it in a single call. An empty list gets a blank
        /// phrase so that the close has a page to write. The stream is rewound only while it is
        /// still open, so callers can read it from the start.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<ScheduleDetails> data)
        {
            PDFDocument.Open();

            GenerateReportData(data);
            if (data.Count == 0)
            {
                PDFDocument.Add(new Phrase(" "));
            }

            PDFDocument.Close();

            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }


        #endregion Public Functions (PDF)

        #region Private Functions

        /// <summary>
        /// One round per page set: each schedule gets its title, a summary row and a job table,
        /// then a new page. Exceptions are passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<ScheduleDetails> schedules)
        {

            try
            {
                foreach (ScheduleDetails schedule in schedules)
                {

                    // This 8 point bold font is created anew for each schedule and used for the
                    // headings and for several job cells.
                    Font _font1 = FontFactory.GetFont("Helvetica", 8f, Font.BOLD, BaseColor.BLACK);

                    // Alignment is set on DefaultCell before each AddCell, so it applies only to
                    // the cells added after it. The title is centred and the name below it is left
                    // aligned.
                    PdfPTable LabelTable = CreateTable(new float[] { 100f }, 4f, 0f, "none");
                    LabelTable.WidthPercentage = 98f;
                    LabelTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    LabelTable.AddCell(new Phrase("DAILY DRIVER ALLOCATION", _font1));

                    LabelTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    LabelTable.AddCell(new Phrase("Greenvale Recycling", _font1));

                    PDFDocument.Add(LabelTable);

                    // A 2 point phrase adds a small vertical gap between the tables.
                    PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2f, Font.NORMAL, BaseColor.BLACK)));

                    // The summary row always shows page 1; it is not incremented when a long job
                    // list runs over onto further pages.
                    int RoundPageNo = 1;

                    // Five equal columns, so the five cells below make exactly one row.
                    PdfPTable schedTable = CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f }, 4f, 0f, "none");

                    schedTable.WidthPercentage = 98f;

                    schedTable.AddCell(new Phrase("Round", _font1));
                    schedTable.AddCell(new Phrase("Vehicle " + schedule.Vehicle, _font1));
                    schedTable.AddCell(new Phrase("Driver" + schedule.Driver, _font1));
                    schedTable.AddCell(new Phrase("Date " + schedule.Date, _font1));
                    schedTable.AddCell(new Phrase("Page " + RoundPageNo.ToString(), _font1));

                    PDFDocument.Add(schedTable);

                    PDFDocument.Add(new Phrase(" ", FontFactory.GetFont("Helvetica", 2f, Font.NORMAL, BaseColor.BLACK)));

                    // The nine widths add up to 100, and a 0.4 black border surrounds each cell.
                    // The nine header cells form the first row, so every job must add exactly nine
                    // cells to keep the columns aligned.
                    PdfPTable scheduleDetailTable = CreateTable(new float[] { 5f, 10f, 20f, 15f, 5f, 10f, 15f, 10f, 10f }, 4f, 0.4f, "black");

                    scheduleDetailTable.WidthPercentage = 98f;

                    scheduleDetailTable.AddCell(new Phrase("Seq No", _font1));
                    scheduleDetailTable.AddCell(new Phrase("Ticket Number", _font1));
                    scheduleDetailTable.AddCell(new Phrase("Customer Name and Site Address", _font1));
                    scheduleDetailTable.AddCell(new Phrase("Container Type/ Movement", _font1));
                    scheduleDetailTable.AddCell(new Phrase("Qty", _font1));
                    scheduleDetailTable.AddCell(new Phrase("Waste Type", _font1));
                    scheduleDetailTable.AddCell(new Phrase("Comments", _font1));
                    scheduleDetailTable.AddCell(new Phrase("Disposal Site", _font1));
                    scheduleDetailTable.AddCell(new Phrase("Account Type", _font1));

                    int rowCount = 1;

                    foreach (var item in schedule.Jobs)
                    {
                        Font _font2 = FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK);

                        // The sequence is zero-padded to three digits, for example 7 becomes 007;
                        // it restarts at 1 for every schedule.
                        scheduleDetailTable.AddCell(new Phrase(rowCount.ToString("D3"), _font1));
                        rowCount++;

                        scheduleDetailTable.AddCell(new Phrase(item.TicketNo.ToString(), _font2));
                        // In C#, concatenating a null string adds nothing, so missing address
                        // parts still leave their separators, for example ", , ".
                        scheduleDetailTable.AddCell(new Phrase(item.AccountName + "\n"
                                                                + item.DeliveryAddressName + ", "
                                                                + item.DeliveryAddressLine1 + ", "
                                                                + item.DeliveryAddressLine2 + ", "
                                                                + item.DeliveryAddressLine3 + "\n"
                                                                + item.DeliveryAddressLine4 + ", "
                                                                + item.DeliveryAddressPostcode, _font2));

                        // The unit of sale is upper-cased only when present; otherwise the second
                        // line is empty.
                        scheduleDetailTable.AddCell(new Phrase(item.ProductDescription + "\n"
                                                  + (!string.IsNullOrEmpty(item.UnitOfSaleDesc) ? item.UnitOfSaleDesc.ToUpper() : ""), _font2));

                        // A job with no quantity is shown as 1.
                        scheduleDetailTable.AddCell(new Phrase(item.Qty.HasValue ? item.Qty.ToString() : "1", _font1));
                        // The EWC label is printed even when the code is null.
                        scheduleDetailTable.AddCell(new Phrase("EWC: " + item.EwcCode + "\n"
                                                                + item.WasteTypeDescription, _font2));
                        // The contact's own number is preferred; the site telephone is the
                        // fallback, and the label is printed even when both are missing.
                        scheduleDetailTable.AddCell(new Phrase((!string.IsNullOrEmpty(item.ShortNotes) ? item.ShortNotes + "\n\n" : "")
                                                        + (item.SiteContact != null ? "Site Contact: " + item.SiteContact.Trim() + "\n" : "")
                                                        + (item.SiteContactTel != null ? "Site Contact No: " + item.SiteContactTel.Trim() : ("Site Contact No: " + (item.SiteTel != null ? item.SiteTel.Trim() : "")))
                                                        , _font1));
                        // The outlet name fills the Disposal Site column.
                        scheduleDetailTable.AddCell(new Phrase(item.OutletName, _font1));

                        // Only payment type 6 is labelled as an account; every other type leaves
                        // the cell blank but still fills it, keeping the nine-column rows aligned.
                        switch (Convert.ToString(item.PaymentType))
                        {
                            case "6":
                                scheduleDetailTable.AddCell(new Phrase("Account", _font1));
                                break;
                            default:
                                scheduleDetailTable.AddCell(new Phrase("", _font1));
                                break;
                        }
                    }

                    // The table is added only after all its rows are in; a long table flows onto
                    // later pages, and each of those pages still gets the footer from the page
                    // event.
                    PDFDocument.Add(scheduleDetailTable);

                    // Forces each schedule to start on a fresh page; after the last schedule this
                    // asks for another page, which iText does not emit if nothing is added to it.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception e)
            {
                // The bare throw rethrows the same exception with its original stack trace.
                var msg = e.Message;
                throw;
            }
        }

        #endregion Private Functions
    }
}
