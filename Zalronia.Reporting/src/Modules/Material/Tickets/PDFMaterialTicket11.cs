/*
 * Builds an A4 PDF of material job tickets in memory with iTextSharp and returns it as a
 * MemoryStream. The constructor creates the document, binds a PdfWriter to the stream and attaches
 * a page-event handler that calls RenderHeader as each page starts and RenderFooter as it ends.
 * GeneratePDF stores the report title in the static PDFBase.ReportTitle, opens the document, lets
 * GenerateReportData append one block of tables per ticket, then closes it. The constructor must
 * run before GeneratePDF, and content can only be added between Open and Close.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Material.Tickets
{
    public class PDFMaterialTicket11 : PDFBase
    {


        #region Event Class    

        /// <summary>
        /// iTextSharp calls these overrides from inside the writer whenever a page begins or ends.
        /// Header and footer therefore appear on every page, including pages that a long item table
        /// spills onto, without GenerateReportData placing them.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {

            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);

            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
        #endregion

        private PdfWriter pdfWrite;
        /// <summary>
        /// Colour of the empty placeholder phrases added to the signature and photo tables when an
        /// image is missing.
        /// </summary>
        private BaseColor textColor = BaseColor.BLACK;

        #region Constructor

        public PDFMaterialTicket11(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // iTextSharp's Document takes margins in the order left, right, top, bottom, so the
            // constructor's left, top, right, bottom arguments are reordered here.
            this.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            // The writer is kept in an instance field; the nested event class draws the header with
            // the writer it is handed. The page event is attached before the document is opened,
            // so the first page fires OnStartPage too.
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When CloseStream is false on the writer, closing the document leaves the
            // MemoryStream open, so GeneratePDF can rewind it and return it readable.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }

        #endregion

        #region Public Method

        public MemoryStream GeneratePDF(string reportTitle, List<MaterialJobHelper.MaterialJobDetails> data)
        {
            // ReportTitle is static, so it is shared by every PDFBase instance. It is assigned
            // before Open, and Open is when the first page starts and the page event first runs.
            PDFBase.ReportTitle = reportTitle;
            // Order matters: Open makes the document accept content, and Close writes the finished
            // PDF into the stream. Tables added outside this window are not part of the output.
            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();
            if (!this.CloseStream)
            {
                // Rewinding to position 0 lets the caller read the PDF from its start. A closed
                // stream cannot be repositioned, hence the check.
                this.DocumentMemoryStream.Position = 0;
            }
            return this.DocumentMemoryStream;
        }

        #endregion

        #region Helper Methods

        private void GenerateReportData(List<MaterialJobHelper.MaterialJobDetails> data)
        {
            try
            {
                #region Variables

                // Both fonts are built once per call and shared by every ticket's tables.
                Font fontDetail = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                Font fontHeader = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);

                #endregion

                // Each ticket is appended straight after the previous one with no forced page
                // break, so tickets flow across pages as space allows. An empty list adds no
                // content.
                foreach (MaterialJobHelper.MaterialJobDetails d in data)
                {
                    // The value is two line breaks followed by SiteContactNo. Because {7} follows
                    // the postcode {6} with no separator, the contact number sits one blank line
                    // below the postcode in the delivery cell.
                    var ContactNo = string.IsNullOrEmpty(d.OrderedByContactNo) ? "\n\n" + d.SiteContactNo : "\n\n" + d.SiteContactNo;

                    // Four equal columns and exactly four cells, so the ticket heading fills one
                    // row.
                    PdfPTable table = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                    table.SetWidths(new float[] { 20f, 20, 20, 20 });

                    table.AddCell(new Phrase("Ticket No: " + d.TicketNo, fontHeader));
                    table.AddCell(new Phrase("Order No: " + d.OrderNo, fontHeader));
                    table.AddCell(new Phrase("Date: " + d.Date, fontHeader));
                    table.AddCell(new Phrase("Cash Sale: " + (d.CashSale ? "Yes" : "No"), fontHeader));

                    PDFDocument.Add(table);

                    // A single-space paragraph acts as vertical spacing between sections; the same
                    // pattern follows each table below.
                    PDFDocument.Add(new Paragraph(" "));

                    #region Addresses

                    PdfPTable table1 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");

                    table1.SetWidths(new float[] { 50, 50 });

                    table1.AddCell(new Phrase("Account Address:", fontHeader));
                    table1.AddCell(new Phrase("Delivery Address:", fontHeader));

                    // string.Format renders null fields as empty text, so missing address lines
                    // still produce line breaks and the account block always spans six lines.
                    table1.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", d.AccountName, d.AccountAddressLine1, d.AccountAddressLine2, d.AccountAddressLine3, d.AccountAddressLine4, d.AccountAddressPostcode), fontDetail));
                    table1.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}{7}", d.DelliveryAddressNo, d.DeliveryAddressName, d.DeliveryAddressLine1, d.DeliveryAddressLine2, d.DeliveryAddressLine3, d.DeliveryAddressLine4, d.DeliveryAddressPostcode, ContactNo), fontDetail));

                    PDFDocument.Add(table1);

                    PDFDocument.Add(new Paragraph(" "));

                    #endregion

                    #region Payments

                    // The payment table is added only for cash sales. Its six columns take twelve
                    // cells, giving one label row and one value row.
                    if (d.CashSale)
                    {
                        /*Payment details*/
                        PdfPTable table4 = CreateTable(new float[] { 20, 20, 20, 20, 20, 20 }, 4f, 0f, "none");
                        table4.SetWidths(new float[] { 20, 20, 20, 20, 20, 20 });

                        table4.AddCell(new Phrase("Payment Type", fontDetail));
                        table4.AddCell(new Phrase("Payment Nett", fontDetail));
                        table4.AddCell(new Phrase("Payment Vatt", fontDetail));
                        table4.AddCell(new Phrase("Payment Gross", fontDetail));
                        table4.AddCell(new Phrase("Handheld Type", fontDetail));
                        table4.AddCell(new Phrase("Handheld Total", fontDetail));
                        table4.AddCell(new Phrase(d.PaymentTypeString, fontDetail));
                        // The C format uses the current culture's currency symbol and decimal
                        // rules, so the output depends on the thread culture.
                        table4.AddCell(new Phrase(string.Format("{0:C}", d.PaymentNett), fontDetail));
                        table4.AddCell(new Phrase(string.Format("{0:C}", d.PaymentVatt), fontDetail));
                        table4.AddCell(new Phrase(string.Format("{0:C}", d.PaymentGross), fontDetail));
                        table4.AddCell(new Phrase(d.PaymentHandheldType, fontDetail));
                        table4.AddCell(new Phrase(string.Format("{0:C}", d.PaymentHandheldTotal), fontDetail));

                        PDFDocument.Add(table4);

                        PDFDocument.Add(new Paragraph(" "));
                    }

                    #endregion

                    #region Waiting Time

                    PdfPTable table5 = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                    table5.SetWidths(new float[] { 20, 20, 20, 20 });

                    // Null or empty text shows "No". Otherwise Convert.ToBoolean accepts only
                    // "True" or "False" (case-insensitive, surrounding whitespace ignored) and
                    // throws FormatException on any other value, which ends the whole report.
                    table5.AddCell(new Phrase("Waiting Time: " + (!string.IsNullOrEmpty(d.WaitingTime) ? (Convert.ToBoolean(d.WaitingTime) ? "Yes" : "No") : "No"), fontDetail));
                    // Null or empty text is shown as a zero amount. Other text is parsed with the
                    // current culture, and non-numeric text throws FormatException.
                    table5.AddCell(new Phrase("Waiting Time Charge: " + string.Format("{0:C}", String.IsNullOrEmpty(d.WaitingTimeCharge) ? 0M : Convert.ToDecimal(d.WaitingTimeCharge)), fontDetail));
                    table5.AddCell(new Phrase("Customer Order No: " + d.CustomerOrderNo, fontDetail));
                    table5.AddCell(new Phrase("Haulier Ref: " + d.HaulierCode, fontDetail));

                    PDFDocument.Add(table5);

                    PDFDocument.Add(new Paragraph(" "));

                    #endregion

                    #region Parking / Cancelled

                    PdfPTable table2 = CreateTable(new float[] { 20, 20, 20, 20 }, 4f, 0f, "none");
                    table2.SetWidths(new float[] { 20, 20, 20, 20 });

                    // Same Yes/No rule as the waiting-time flag: only parseable boolean text can
                    // show "Yes".
                    table2.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(d.ParkingTicket) ? (Convert.ToBoolean(d.ParkingTicket) ? "Yes" : "No") : "No"), fontDetail));
                    table2.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", String.IsNullOrEmpty(d.ParkingTicketValue) ? 0M : Convert.ToDecimal(d.ParkingTicketValue)), fontDetail));
                    table2.AddCell(new Phrase("Cancelled: " + (d.Cancelled ? "Yes" : "No"), fontDetail));
                    table2.AddCell(new Phrase("Cancelled Reason: " + d.CancelledReason, fontDetail));

                    PDFDocument.Add(table2);

                    PDFDocument.Add(new Paragraph(" "));

                    #endregion

                    #region Vehicle / Driver / Notes

                    // A single full-width column, so vehicle, driver and notes each take their own
                    // row.
                    PdfPTable table7 = CreateTable(new float[] { 100 }, 4f, 0f, "none");
                    table7.AddCell(new Paragraph("Vehicle: " + d.Vehicle, fontDetail));
                    table7.AddCell(new Paragraph("Driver: " + d.Driver, fontDetail));
                    table7.AddCell(new Paragraph("Notes: " + d.Notes, fontDetail));

                    PDFDocument.Add(table7);

                    PDFDocument.Add(new Paragraph(" "));

                    #endregion

                    #region Detail

                    // Widths are relative. They sum to 105, so Unit gets 5/105, about 4.8% of the
                    // table width, and each other column about 9.5%. A 0.4 value and "black" are
                    // passed here, while the other tables use 0 and "none".
                    PdfPTable table3 = CreateTable(new float[] { 10, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4f, 0.4f, "black");

                    table3.SetWidths(new float[] { 10, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10 });

                    table3.AddCell(new Paragraph("Product", fontHeader));
                    table3.AddCell(new Paragraph("Unit", fontHeader));
                    table3.AddCell(new Paragraph("Outlet", fontHeader));
                    table3.AddCell(new Paragraph("Qty", fontHeader));
                    table3.AddCell(new Paragraph("Tare W", fontHeader));
                    table3.AddCell(new Paragraph("Tare DT", fontHeader));
                    table3.AddCell(new Paragraph("T Tally", fontHeader));
                    table3.AddCell(new Paragraph("Gross W", fontHeader));
                    table3.AddCell(new Paragraph("Gross DT", fontHeader));
                    table3.AddCell(new Paragraph("G Tally", fontHeader));
                    table3.AddCell(new Paragraph("Net W", fontHeader));

                    // Each job item adds exactly eleven cells, one per header column, so every
                    // item completes a row. With no items the table holds only the header row.
                    foreach (var jobItem in d.JobItems)
                    {
                        table3.AddCell(new Paragraph(jobItem.ProductCode + "\n" + jobItem.EwcCode, fontDetail));
                        table3.AddCell(new Paragraph(jobItem.UnitOfSale, fontDetail));
                        table3.AddCell(new Paragraph(jobItem.Outlet, fontDetail));
                        table3.AddCell(new Paragraph(jobItem.QtyRecorded.ToString(), fontDetail));
                        table3.AddCell(new Paragraph(jobItem.TareWeight.ToString(), fontDetail));
                        // A missing tare date gives an empty cell. Otherwise only the date part is
                        // shown, in the current culture's short format.
                        table3.AddCell(new Paragraph(jobItem.TareDateTime == null ? "" : jobItem.TareDateTime.Value.ToShortDateString(), fontDetail));
                        table3.AddCell(new Paragraph(jobItem.TareTally.ToString(), fontDetail));
                        table3.AddCell(new Paragraph(jobItem.GrossWeight.ToString(), fontDetail));
                        table3.AddCell(new Paragraph(jobItem.GrossDateTime == null ? "" : jobItem.GrossDateTime.Value.ToShortDateString(), fontDetail));
                        table3.AddCell(new Paragraph(jobItem.GrossTally.ToString(), fontDetail));
                        table3.AddCell(new Paragraph(jobItem.NetWeight.ToString(), fontDetail));
                    }

                    PDFDocument.Add(table3);

                    PDFDocument.Add(new Paragraph(" "));

                    #endregion

                    #region Signatures

                    // Eight cells across two columns make four rows: sign-off names, their
                    // signatures, then the delivery names and their signatures.
                    PdfPTable table10 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                    table10.SetWidths(new float[] { 50, 50 });
                    table10.AddCell(new Phrase("From Customer: " + d.FromCustomerSignedBy, fontDetail));
                    table10.AddCell(new Phrase("From Driver: " + d.FromDriverSignedBy, fontDetail));

                    if (d.PdfFromCustomerSignature != null)
                    {
                        table10.AddCell(iTextSharp.text.Image.GetInstance(d.PdfFromCustomerSignature, BaseColor.RED));
                    }
                    else
                    {
                        // An empty phrase still fills the cell, so a missing signature does not
                        // shift later cells into the wrong column.
                        table10.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                    }
                    if (d.PdfFromDriverSignature != null)
                    {
                        table10.AddCell(iTextSharp.text.Image.GetInstance(d.PdfFromDriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        table10.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                    }

                    table10.AddCell(new Phrase("To Customer: " + d.ToCustomerSignedBy, fontDetail));
                    table10.AddCell(new Phrase("To Driver: " + d.ToDriverSignedBy, fontDetail));

                    if (d.PdfToCustomerSignature != null)
                    {
                        table10.AddCell(iTextSharp.text.Image.GetInstance(d.PdfToCustomerSignature, BaseColor.RED));
                    }
                    else
                    {
                        table10.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                    }
                    if (d.PdfToDriverSignature != null)
                    {
                        table10.AddCell(iTextSharp.text.Image.GetInstance(d.PdfToDriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        table10.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                    }

                    PDFDocument.Add(table10);

                    PDFDocument.Add(new Paragraph(" "));

                    #endregion

                    #region Photos

                    PdfPTable table11 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                    table11.SetWidths(new float[] { 50, 50 });
                    table11.AddCell(new Phrase("Photo 1: ", fontDetail));
                    table11.AddCell(new Phrase("Photo 2: ", fontDetail));

                    if (d.PdfPhoto1 != null)
                    {
                        iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(d.PdfPhoto1, BaseColor.RED);
                        // Photos are scaled to 60% of their natural size before being placed in
                        // the half-width cells.
                        img.ScalePercent(60f);
                        table11.AddCell(img);
                    }
                    else
                    {
                        table11.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                    }

                    if (d.PdfPhoto2 != null)
                    {
                        iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(d.PdfPhoto2, BaseColor.RED);
                        img.ScalePercent(60f);
                        table11.AddCell(img);
                    }
                    else
                    {
                        // Placeholder for a missing second photo, so the row still has two cells.
                        table11.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                    }

                    PDFDocument.Add(table11);
                    #endregion

                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                // The bare throw rethrows the original exception with its stack trace. Any failure
                // in any ticket propagates to the caller of GeneratePDF.
                throw;
            }
        }

        #endregion



    }
}
