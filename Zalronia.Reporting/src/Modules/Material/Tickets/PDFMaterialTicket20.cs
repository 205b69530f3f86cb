/*
 * Builds A4 PDF material tickets with iTextSharp into an in-memory stream, one ticket per
 * job-details row. The constructor creates the document, binds a writer to it and to the stream,
 * and hooks page events that draw the shared header and footer through PDFBase, so it must run
 * before GeneratePDF. GeneratePDF opens the document, lets GenerateReportData add each ticket's
 * tables in a fixed order, then closes it and rewinds the stream when the writer has left it open.
 * Tickets follow one another with no forced page break, so one ticket may run across a page
 * boundary.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Material.Tickets
{
    public class PDFMaterialTicket20 : PDFBase
    {
        /// <summary>
        /// Writer bound in the constructor to PDFDocument and DocumentMemoryStream; it receives
        /// everything added to the document.
        /// </summary>
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Company details passed to the constructor; GenerateReportData reads ImgTicketUrl from it
        /// for the logo on every ticket.
        /// </summary>
        private CompanyInformation CompanyInfo = null;

        public PDFMaterialTicket20(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation companyInfo)
        {
            PDFDocument = new Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            CompanyInfo = companyInfo;
            // Each instance holds its own writer. The page event handler draws with the writer it
            // is handed.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The event handler is attached before the document is opened, so page events fire for
            // the first page as well as every later one.
            pdfWrite.PageEvent = new itsEvents();
            // When true, the writer also closes DocumentMemoryStream as the document closes.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Call once per instance, since the document can be opened and closed only once. The
        /// returned stream holds the whole PDF; a closed MemoryStream still gives its bytes through
        /// ToArray.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<MaterialJobHelper.MaterialJobDetails> data, CompanyInformation compInfo)
        {
            // Stored on the base before Open so it is in place before any page is started.
            ReportTitle = reportTitle;
            PDFDocument.Open();

            GenerateReportData(data);

            PDFDocument.Close();
            // Position can only be reset on a stream that is still open, so the rewind is done
            // only when the writer has not closed it; the caller can then read from the start.
            if (CloseStream == false)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Adds, for each row, the header, address, movement, vehicle and driver, notes, waiting
        /// time, cancellation, product, signature and photo tables, plus a payment table for cash
        /// sales. Tables are added straight to the open document, so it must be called between Open
        /// and Close.
        /// </summary>
        private void GenerateReportData(List<MaterialJobHelper.MaterialJobDetails> data)
        {
            try
            {
                // f is the 7-point font for labels and values, and b is the 9-point bold font for
                // headings.
                Font f = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                Font b = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);

                // The logo is loaded once, before the loop, and the same image goes into every
                // ticket's header.
                var img = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                foreach (var row in data)
                {
                    // Create header group
                    PdfPTable tableHeader = CreateTable(new float[] { 20, 20, 20, 20, 20 }, 4, 0.4f, "BLACK");
                    tableHeader.SetWidths(new int[] { 20, 20, 20, 20, 20 });
                    tableHeader.AddCell(new Phrase("Ticket No: " + row.TicketNo, b));
                    tableHeader.AddCell(new Phrase("Order No: " + row.OrderNo, b));
                    tableHeader.AddCell(new Phrase("Date: " + row.Date, b));
                    tableHeader.AddCell(new Phrase("Cash Sale: " + (row.CashSale ? "Yes" : "No"), b));
                    tableHeader.AddCell(img);

                    // Index 4 is the logo cell; its borders are removed so the image stands
                    // without a box.
                    PdfPCell[] cells = tableHeader.Rows[0].GetCells();

                    cells[4].BorderWidthBottom = 0f;
                    cells[4].BorderWidthRight = 0f;
                    cells[4].BorderWidth = 0f;

                    PDFDocument.Add(tableHeader);
                    // A paragraph holding a single space serves as a gap of one line between
                    // tables.
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable tableAddress = CreateTable(new float[] { 50, 50 }, 4, 0.4f, "BLACK");
                    tableAddress.SetWidths(new int[] { 50, 50 });
                    tableAddress.AddCell(new Phrase("Account Address:", b));
                    tableAddress.AddCell(new Phrase("Address:", b));

                    List<string> account = new List<string>();
                    if ((row.AccountName ?? "").Trim().Length > 0) { account.Add(row.AccountName.Trim()); }
                    if ((row.AccountAddressLine1 ?? "").Length > 0) { account.Add(row.AccountAddressLine1.Trim()); }
                    if ((row.AccountAddressLine2 ?? "").Length > 0) { account.Add(row.AccountAddressLine2.Trim()); }
                    if ((row.AccountAddressLine3 ?? "").Length > 0) { account.Add(row.AccountAddressLine3.Trim()); }
                    if ((row.AccountAddressLine4 ?? "").Length > 0) { account.Add(row.AccountAddressLine4.Trim()); }
                    if ((row.AccountAddressPostcode ?? "").Length > 0) { account.Add(row.AccountAddressPostcode.Trim()); }
                    while (account.Count < 6) { account.Add(""); }
                    tableAddress.AddCell(new Phrase($"{account[0]}\n{account[1]}\n{account[2]}\n{account[3]}\n{account[4]}\n{account[5]}", f));

                    // Works as the account block does, but with up to seven lines, padded to
                    // seven.
                    List<string> delivery = new List<string>();
                    if ((row.DelliveryAddressNo ?? "").Trim().Length > 0) { delivery.Add(row.DelliveryAddressNo.Trim()); }
                    if ((row.DeliveryAddressName ?? "").Length > 0) { delivery.Add(row.DeliveryAddressName.Trim()); }
                    if ((row.DeliveryAddressLine1 ?? "").Length > 0) { delivery.Add(row.DeliveryAddressLine1.Trim()); }
                    if ((row.DeliveryAddressLine2 ?? "").Length > 0) { delivery.Add(row.DeliveryAddressLine2.Trim()); }
                    if ((row.DeliveryAddressLine3 ?? "").Length > 0) { delivery.Add(row.DeliveryAddressLine3.Trim()); }
                    if ((row.DeliveryAddressLine4 ?? "").Length > 0) { delivery.Add(row.DeliveryAddressLine4.Trim()); }
                    if ((row.DeliveryAddressPostcode ?? "").Length > 0) { delivery.Add(row.DeliveryAddressPostcode.Trim()); }
                    while (delivery.Count < 7) { delivery.Add(""); }
                    tableAddress.AddCell(new Phrase($"{delivery[0]}\n{delivery[1]}\n{delivery[2]}\n{delivery[3]}\n{delivery[4]}\n{delivery[5]}\n{delivery[6]}", f));
                    PDFDocument.Add(tableAddress);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable tableMovement = CreateTable(new float[] { 16, 80 }, 4, 0.4f, "BLACK");
                    tableMovement.SetWidths(new int[] { 16, 80 });
                    tableMovement.AddCell(new Phrase("Movement Type", f));
                    // Printed with the value's own ToString text.
                    tableMovement.AddCell(new Phrase(row.TrafficDirection.ToString(), f));
                    PDFDocument.Add(tableMovement);
                    PDFDocument.Add(new Paragraph(" "));

                    // Two columns, so the two labels fill the first row and the vehicle and driver
                    // fill the second.
                    PdfPTable table1 = CreateTable(new float[] { 40, 40 }, 4, 0.4f, "BLACK");
                    table1.AddCell(new Phrase("Vehicle ", f));
                    table1.AddCell(new Phrase("Driver ", f));
                    table1.AddCell(new Phrase(row.Vehicle, f));
                    table1.AddCell(new Phrase(row.Driver, f));
                    PDFDocument.Add(table1);

                    PdfPTable tableNote = CreateTable(new float[] { 100 }, 4, 0.4f, "BLACK");
                    Paragraph p = new Paragraph("Notes: " + row.Notes, f);
                    // Fixed leading 0 with a multiplier of 2 spaces lines at twice the font size,
                    // so 7-point notes get 14-point lines.
                    p.SetLeading(0, 2);
                    tableNote.AddCell(p);
                    PDFDocument.Add(tableNote);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable tableWaitingTime = CreateTable(new float[] { 20, 20, 20 }, 4, 0.4f, "BLACK");
                    tableWaitingTime.SetWidths(new int[] { 20, 20, 20 });
                    tableWaitingTime.AddCell(new Phrase("Waiting Time", f));
                    tableWaitingTime.AddCell(new Phrase("Waiting Time Charge", f));
                    tableWaitingTime.AddCell(new Phrase("Customer Order No", f));
                    // Prints No only for null, empty or exactly "False"; every other text, "false"
                    // included, prints Yes.
                    tableWaitingTime.AddCell(new Phrase(!string.IsNullOrEmpty(row.WaitingTime) && row.WaitingTime != "False" ? "Yes" : "No", f));
                    // An empty or null charge prints as zero. Any other value must parse as a
                    // decimal. A value that fails to parse throws, and the outer catch passes
                    // the exception on to the caller. The C format uses the current
                    // culture's currency symbol.
                    tableWaitingTime.AddCell(new Phrase(String.Format("{0:C}", string.IsNullOrEmpty(row.WaitingTimeCharge) ? 0M : Convert.ToDecimal(row.WaitingTimeCharge)), f));
                    // Three headings then three values make two full rows of the three-column
                    // table.
                    tableWaitingTime.AddCell(new Phrase(row.CustomerOrderNo, f));
                    PDFDocument.Add(tableWaitingTime);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable tableCancelled = CreateTable(new float[] { 20, 20 }, 4, 0.4f, "BLACK");
                    tableCancelled.SetWidths(new int[] { 20, 20 });
                    tableCancelled.AddCell(new Phrase("Cancelled", f));
                    tableCancelled.AddCell(new Phrase("Cancelled Reason", f));
                    tableCancelled.AddCell(new Phrase(row.Cancelled ? "Yes" : "No", f));
                    tableCancelled.AddCell(new Phrase(row.CancelledReason, f));
                    PDFDocument.Add(tableCancelled);
                    PDFDocument.Add(new Paragraph(" "));

                    // Eleven columns match the eleven heading cells, and each job item adds
                    // exactly eleven cells, so every item fills one row. With no items only the
                    // heading row shows. JobItems must not be null, as the foreach reads it
                    // directly.
                    PdfPTable table = CreateTable(new float[] { 10, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4, 0.4f, "black");
                    table.SetWidths(new int[] { 10, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
                    table.AddCell(new Paragraph("Product", b));
                    table.AddCell(new Paragraph("Unit", b));
                    table.AddCell(new Paragraph("Outlet", b));
                    table.AddCell(new Paragraph("Qty", b));
                    table.AddCell(new Paragraph("Tare W", b));
                    table.AddCell(new Paragraph("Tare DT", b));
                    table.AddCell(new Paragraph("T Tally", b));
                    table.AddCell(new Paragraph("Gross W", b));
                    table.AddCell(new Paragraph("Gross DT", b));
                    table.AddCell(new Paragraph("G Tally", b));
                    table.AddCell(new Paragraph("Net W", b));

                    foreach (var jobItem in row.JobItems)
                    {
                        // Product code and EWC code share one cell, one per line.
                        table.AddCell(new Paragraph(jobItem.ProductCode + "\n" + jobItem.EwcCode, f));
                        table.AddCell(new Paragraph(jobItem.UnitOfSale, f));
                        table.AddCell(new Paragraph(jobItem.Outlet, f));
                        table.AddCell(new Paragraph(jobItem.QtyRecorded.ToString(), f));
                        table.AddCell(new Paragraph(jobItem.TareWeight.ToString(), f));
                        // A missing tare time leaves the cell blank; a present one shows only the
                        // date, in the current culture's short format.
                        table.AddCell(new Paragraph(jobItem.TareDateTime.HasValue ? jobItem.TareDateTime.Value.ToShortDateString() : "", f));
                        table.AddCell(new Paragraph(jobItem.TareTally.ToString(), f));
                        table.AddCell(new Paragraph(jobItem.GrossWeight.ToString(), f));
                        // Same rule as the tare date: a null gross time gives a blank cell.
                        table.AddCell(new Paragraph(jobItem.GrossDateTime.HasValue ? jobItem.GrossDateTime.Value.ToShortDateString() : "", f));
                        table.AddCell(new Paragraph(jobItem.GrossTally.ToString(), f));
                        table.AddCell(new Paragraph(jobItem.NetWeight.ToString(), f));
                    }

                    PDFDocument.Add(table);
                    PDFDocument.Add(new Paragraph(" "));

                    // Cells fill left then right, so the order of the adds matters: a row of From
                    // labels, a row of From signatures, a row of To labels, then a row of To
                    // signatures.
                    PdfPTable table1B = CreateTable(new float[] { 50, 50 }, 4, 0.4f, "BLACK");
                    table1B.SetWidths(new int[] { 50, 50 });

                    table1B.AddCell(new Phrase("From Customer: " + row.FromCustomerSignedBy, f));

                    // Stands in for a missing signature so the grid keeps its shape; the minimum
                    // height of 40 leaves room to sign.
                    PdfPCell emptyCell = new PdfPCell() { MinimumHeight = 40 };

                    table1B.AddCell(new Phrase("From Driver: " + row.FromDriverSignedBy, f));

                    // A signature is encoded as PNG on its way into the PDF.
                    if (row.PdfFromCustomerSignature != null)
                    {
                        table1B.AddCell(iTextSharp.text.Image.GetInstance(row.PdfFromCustomerSignature, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else {table1B.AddCell(emptyCell); }
                    if (row.PdfFromDriverSignature != null)
                    {
                        table1B.AddCell(iTextSharp.text.Image.GetInstance(row.PdfFromDriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else { table1B.AddCell(emptyCell); }

                    table1B.AddCell(new Phrase("To Customer: " + row.ToCustomerSignedBy, f));
                    table1B.AddCell(new Phrase("To Driver: " + row.ToDriverSignedBy, f));
                    if (row.PdfToCustomerSignature != null)
                    {
                        table1B.AddCell(iTextSharp.text.Image.GetInstance(row.PdfToCustomerSignature, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else { table1B.AddCell(emptyCell); }

                    if (row.PdfToDriverSignature != null)
                    {
                        table1B.AddCell(iTextSharp.text.Image.GetInstance(row.PdfToDriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else { table1B.AddCell(emptyCell); }
                    
                    PDFDocument.Add(table1B);
                    PDFDocument.Add(new Paragraph(" "));

                    // Blank cell for a missing photo, held open at a minimum height of 60.
                    PdfPCell emptyPic = new PdfPCell() { MinimumHeight = 60 };
                    PdfPTable tblPhoto = CreateTable(new float[] { 50, 50 }, 4, 0.4f, "BLACK");
                    tblPhoto.SetWidths(new int[] { 50, 50 });
                    tblPhoto.AddCell(new Phrase("Photo 1: ", f));
                    tblPhoto.AddCell(new Phrase("Photo 2: ", f));
                    if (row.PdfPhoto1 != null)
                    {
                        Image img1 = iTextSharp.text.Image.GetInstance(row.PdfPhoto1, System.Drawing.Imaging.ImageFormat.Png);
                        // Photos are drawn at 60 percent of their size.
                        img1.ScalePercent(60f);
                        tblPhoto.AddCell(img1);
                    }
                    else { tblPhoto.AddCell(emptyPic); }
                    if (row.PdfPhoto2 != null)
                    {
                        Image img2 = iTextSharp.text.Image.GetInstance(row.PdfPhoto2, System.Drawing.Imaging.ImageFormat.Png);
                        img2.ScalePercent(60f);
                        tblPhoto.AddCell(img2);
                    }
                    else { tblPhoto.AddCell(emptyPic); }

                    PDFDocument.Add(tblPhoto);

                    // Only cash sales get the payment table; its leading gap is added here so
                    // other tickets end straight after the photos.
                    if (row.CashSale)
                    {
                        PDFDocument.Add(new Paragraph(" "));

                        PdfPTable tblPayment = CreateTable(new float[] { 20, 20, 20, 20, 20, 20 }, 4, 0.4f, "BLACK");
                        tblPayment.SetWidths(new int[] { 20, 20, 20, 20, 20, 20 });
                        tblPayment.AddCell(new Phrase("Payment Type", f));
                        tblPayment.AddCell(new Phrase("Payment Nett", f));
                        tblPayment.AddCell(new Phrase("Payment Vat", f));
                        tblPayment.AddCell(new Phrase("Payment Gross", f));
                        tblPayment.AddCell(new Phrase("Handheld Type", f));
                        tblPayment.AddCell(new Phrase("Handheld Total", f));
                        tblPayment.AddCell(new Phrase(row.PaymentTypeString, f));
                        // Money values use the current culture's currency format.
                        tblPayment.AddCell(new Phrase(String.Format("{0:C}", row.PaymentNett), f));
                        tblPayment.AddCell(new Phrase(String.Format("{0:C}", row.PaymentVatt), f));
                        tblPayment.AddCell(new Phrase(String.Format("{0:C}", row.PaymentGross), f));
                        tblPayment.AddCell(new Phrase(row.PaymentHandheldType, f));
                        tblPayment.AddCell(new Phrase(String.Format("{0:C}", row.PaymentHandheldTotal), f));
                        PDFDocument.Add(tblPayment);
                        PDFDocument.Add(new Paragraph(" "));

                    }
                }
            }
            catch (Exception ex)
            {
                var test = ex.Message;
                // The rethrow keeps the original stack trace. GeneratePDF does not catch it, so it
                // returns without closing the document or rewinding the stream.
                throw;
            }
        }

        /// <summary>
        /// Page events attached in the constructor; each one passes the current document and writer
        /// to the static PDFBase routines.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // The header is drawn with the writer passed in by the event, as is the footer
                // below.
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // Called as each page is finished, so every page, the last one too, gets the
                // footer.
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
