/*
 * Builds a multi-ticket PDF in memory, one ticket per entry of a list of material job details, and
 * returns the stream that holds it. The constructor binds an A4 document, a memory stream and a
 * writer together and attaches page events that draw a shared header and footer on every page.
 * GeneratePDF must then be called once: it stores the title and company details, opens the
 * document, writes each ticket as a run of tables separated by blank paragraphs, and closes the
 * document. Tickets follow each other without forced page breaks.
 */
namespace Zalronia.Reporting.Modules.Material.Tickets
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using FenbeNia;
    using static FenbeNia.MaterialJobHelper;

    /// <summary>
    /// Derives from PDFBase, whose PDFDocument, DocumentMemoryStream, CloseStream and ReportTitle
    /// members carry the document state between the constructor and GeneratePDF.
    /// </summary>
    public class PDFMaterialTicket18 : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream; it turns what is added to the
        /// document into PDF bytes in the stream.
        /// </summary>
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Set by GeneratePDF and read for the footer text of every ticket, so it must be non-null
        /// before any rows are rendered.
        /// </summary>
        private FenbeNia.CompanyInformation CompanyInfo = null;

        /// <summary>
        /// The padding values become the page margins; note the Document constructor takes them in
        /// left, right, top, bottom order, which differs from this parameter order.
        /// </summary>
        public PDFMaterialTicket18(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // Each instance keeps its own writer. The page event handlers use the writer passed
            // to them.
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page event must be attached here, before GeneratePDF opens the document, or the
            // first page would start without a header.
            pdfWrite.PageEvent = new itsEvents();
            // When true, the writer closes DocumentMemoryStream as the document closes; when
            // false, the stream stays open for the caller to read.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Writes every row and returns the same stream instance created in the constructor, so
        /// each instance is meant for one call.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<MaterialJobDetails> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            CompanyInfo = compInfo;
            // Opening the document starts the first page and fires the header event.
            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();
            // Rewinds only when the stream was left open, so a caller can read it from the start;
            // a closed stream is returned as is because its position can no longer be set.
            if (!(CloseStream == true)) DocumentMemoryStream.Position = 0;
            return DocumentMemoryStream;
        }
        /// <summary>
        /// Emits, per row, a fixed sequence of tables: heading, addresses, optional payment grid,
        /// waiting time, parking and cancellation, vehicle details, job items, optional totals,
        /// signatures, and photos with the company footer.
        /// </summary>
        private void GenerateReportData(List<MaterialJobDetails> data)
        {

            try
            {
                // Field values use 7pt Helvetica and headings 9pt bold; the signature and photo
                // placeholders build their own 8pt font.
                Font BodyFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                Font fontTitleStyle2 = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);


                // A null list throws here; each row is rendered in list order.
                foreach (var row in data)
                {



                    // Cells fill a table left to right, so four cells with four equal relative
                    // widths (each 20 of 80, a quarter of the width) make exactly one row.
                    PdfPTable table7 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");

                    table7.SetWidths(new float[] { 20, 20, 20, 20 });

                    table7.AddCell(new iTextSharp.text.Phrase("Ticket No: " + (row.TicketNo), fontTitleStyle2));

                    table7.AddCell(new iTextSharp.text.Phrase("Order No: " + (row.OrderNo), fontTitleStyle2));

                    table7.AddCell(new iTextSharp.text.Phrase("Date: " + (row.Date), fontTitleStyle2));

                    // Only a CashSale value equal to true prints Yes; anything else prints No.
                    table7.AddCell(new iTextSharp.text.Phrase("Cash Sale: " + (row.CashSale == true ? "Yes" : "No"), fontTitleStyle2));

                    PDFDocument.Add(table7);
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                    // Two equal columns: the first row holds the headings, the second the two
                    // multi-line addresses.
                    PdfPTable table3 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    table3.SetWidths(new float[] { 50, 50 });
                    table3.AddCell(new iTextSharp.text.Phrase("Account Address:", fontTitleStyle2));
                    table3.AddCell(new iTextSharp.text.Phrase("Delivery Address:", fontTitleStyle2));
                    table3.AddCell(new iTextSharp.text.Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", (row.AccountName), (row.AccountAddressLine1), (row.AccountAddressLine2), (row.AccountAddressLine3), (row.AccountAddressLine4), (row.AccountAddressPostcode)), BodyFont));
                    // The delivery block has seven lines, starting with DelliveryAddressNo,
                    // against six for the account block.
                    table3.AddCell(new iTextSharp.text.Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", (row.DelliveryAddressNo), (row.DeliveryAddressName), (row.DeliveryAddressLine1), (row.DeliveryAddressLine2), (row.DeliveryAddressLine3), (row.DeliveryAddressLine4), (row.DeliveryAddressPostcode)), BodyFont));

                    PDFDocument.Add(table3);
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));


                    // Cash sales get an extra six-column grid: six labels form the header row and
                    // the six matching values form a single data row.
                    if (row.CashSale == true)
                    {

                        PdfPTable table21 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20, 20, 20 }, 4, 0, "none");

                        table21.SetWidths(new float[] { 20, 20, 20, 20, 20, 20 });

                        table21.AddCell(new iTextSharp.text.Phrase("Payment Type", BodyFont));

                        table21.AddCell(new iTextSharp.text.Phrase("Payment Nett", BodyFont));

                        table21.AddCell(new iTextSharp.text.Phrase("Payment Vatt", BodyFont));

                        table21.AddCell(new iTextSharp.text.Phrase("Payment Gross", BodyFont));

                        table21.AddCell(new iTextSharp.text.Phrase("Handheld Type", BodyFont));

                        table21.AddCell(new iTextSharp.text.Phrase("Handheld Total", BodyFont));

                        // Amounts use the {0:C} currency format of the current culture, so the
                        // symbol and separators follow the thread culture.
                        table21.AddCell(new iTextSharp.text.Phrase((row.PaymentTypeString), BodyFont));

                        table21.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", row.PaymentNett), BodyFont));

                        table21.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", (row.PaymentVatt)), BodyFont));

                        table21.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", row.PaymentGross), BodyFont));

                        table21.AddCell(new iTextSharp.text.Phrase((row.PaymentHandheldType), BodyFont));

                        table21.AddCell(new iTextSharp.text.Phrase(string.Format("{0:C}", (row.PaymentHandheldTotal)), BodyFont));

                        PDFDocument.Add(table21);
                        PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                    }

                    // Empty or null flag and charge strings print as No and a zero amount instead
                    // of being converted.
                    PdfPTable table4 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");

                    table4.SetWidths(new float[] { 20, 20, 20, 20 });

                    // Convert.ToBoolean accepts only "True" or "False" in any case, with
                    // surrounding spaces; text such as "1" or "yes" throws FormatException, which
                    // stops the whole report.
                    table4.AddCell(new iTextSharp.text.Phrase("Waiting Time: " + (!string.IsNullOrEmpty(row.WaitingTime) ? (Convert.ToBoolean(row.WaitingTime) == true ? "Yes" : "No") : "No"), BodyFont));

                    // A non-empty charge is parsed with Convert.ToDecimal under the current
                    // culture, for example "12.5" becomes 12.50 and then prints as £12.50 under a
                    // UK culture; text that is not a number throws.
                    table4.AddCell(new iTextSharp.text.Phrase("Waiting Time Charge: " + (
                        string.Format("{0:C}", string.IsNullOrEmpty(row.WaitingTimeCharge) ? 0 :
                        Convert.ToDecimal(row.WaitingTimeCharge))
                        ), BodyFont));

                    table4.AddCell(new iTextSharp.text.Phrase("Customer Order No: " + (row.CustomerOrderNo), BodyFont));

                    table4.AddCell(new iTextSharp.text.Phrase("Haulier Ref: " + (row.HaulierCode), BodyFont));

                    PDFDocument.Add(table4);
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                    PdfPTable table5 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");

                    table5.SetWidths(new float[] { 20, 20, 20, 20 });

                    // Same rule as Waiting Time: empty or null gives No, otherwise the string must
                    // parse as a boolean.
                    table5.AddCell(new iTextSharp.text.Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(row.ParkingTicket) ? (
                        Convert.ToBoolean(row.ParkingTicket) == true ? "Yes" : "No") : "No"), BodyFont));

                    table5.AddCell(new iTextSharp.text.Phrase("Parking Ticket Charge: " + (string.Format("{0:C}", (
                        string.IsNullOrEmpty(row.ParkingTicketValue) ? 0 : Convert.ToDecimal(row.ParkingTicketValue)))), BodyFont));

                    // Only a Cancelled value equal to true prints Yes; the reason is printed
                    // whatever the flag.
                    table5.AddCell(new iTextSharp.text.Phrase("Cancelled: " + (row.Cancelled == true ? "Yes" : "No"), BodyFont));

                    table5.AddCell(new iTextSharp.text.Phrase("Cancelled Reason: " + (row.CancelledReason), BodyFont));

                    PDFDocument.Add(table5);
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));

                    // A single full-width column, so each of the three cells becomes its own row.
                    PdfPTable table6 = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                    table6.AddCell(new Paragraph("Vehicle: " + (row.Vehicle), BodyFont));
                    table6.AddCell(new Paragraph("Driver: " + (row.Driver), BodyFont));
                    table6.AddCell(new Paragraph("Notes: " + (row.Notes), BodyFont));
                    PDFDocument.Add(table6);
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));




                    // The job-items grid is the only table here given a visible border; the others
                    // pass 0 and "none".
                    var borderSize = 0.4f;
                    var borderColour = "black";
                    // Eleven columns whose relative widths total 105: the Unit column gets 5/105,
                    // about 4.8% of the width, and each of the other ten about 9.5%.
                    PdfPTable table8 = PDFBase.CreateTable(new float[] { 10, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10}, 4, borderSize, borderColour);
                    table8.SetWidths(new float[] { 10, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
                    table8.AddCell(new Paragraph("Product", fontTitleStyle2));
                    table8.AddCell(new Paragraph("Unit", fontTitleStyle2));
                    table8.AddCell(new Paragraph("Outlet", fontTitleStyle2));
                    table8.AddCell(new Paragraph("Qty", fontTitleStyle2));
                    table8.AddCell(new Paragraph("Tare W", fontTitleStyle2));
                    table8.AddCell(new Paragraph("Tare DT", fontTitleStyle2));
                    table8.AddCell(new Paragraph("T Tally", fontTitleStyle2));
                    table8.AddCell(new Paragraph("Gross W", fontTitleStyle2));
                    table8.AddCell(new Paragraph("Gross DT", fontTitleStyle2));
                    table8.AddCell(new Paragraph("G Tally", fontTitleStyle2));
                    table8.AddCell(new Paragraph("Net W", fontTitleStyle2));

        // Each job item adds exactly eleven cells, one full row in header order; an empty JobItems
        // list leaves only the header row.
        foreach (var subrow in row.JobItems)
                    {
                        // Product cell shows the product code with the EWC code on a second line.
                        table8.AddCell(new Paragraph(subrow.ProductCode + "\n" + subrow.EwcCode, BodyFont));
                        table8.AddCell(new Paragraph(subrow.UnitOfSale, BodyFont));
                        table8.AddCell(new Paragraph(subrow.Outlet, BodyFont));
                        table8.AddCell(new Paragraph(subrow.QtyRecorded.ToString(), BodyFont));
                        table8.AddCell(new Paragraph(subrow.TareWeight.ToString(), BodyFont));
                        // A missing tare date gives an empty cell; a present one shows only the
                        // date part in the current culture's short format, dropping the time.
                        table8.AddCell(new Paragraph(subrow.TareDateTime == null ? "" : subrow.TareDateTime.Value.ToShortDateString(), BodyFont));
                        table8.AddCell(new Paragraph(subrow.TareTally.ToString(), BodyFont));
                        table8.AddCell(new Paragraph(subrow.GrossWeight.ToString(), BodyFont));
                        table8.AddCell(new Paragraph(subrow.GrossDateTime == null ? "" : subrow.GrossDateTime.Value.ToShortDateString(), BodyFont));
                        table8.AddCell(new Paragraph(subrow.GrossTally.ToString(), BodyFont));
                        table8.AddCell(new Paragraph(subrow.NetWeight.ToString(), BodyFont));
                    }
                    PDFDocument.Add(table8);
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));



                    // For cash sales, a summary of net, VAT and gross follows the items, one
                    // amount per row in a single-column table.
                    if (row.CashSale == true)
                    {

                        PdfPTable table22 = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                        // A null amount prints the fixed text "£0.00", while a present amount goes
                        // through the culture-dependent currency format.
                        table22.AddCell(new iTextSharp.text.Phrase("Net: " + (row.PaymentNett != null ? (
                            string.Format("{0:C}", row.PaymentNett)) : "£0.00"), BodyFont));

                        table22.AddCell(new iTextSharp.text.Phrase("VAT: " + (row.PaymentVatt != null ? (
                            string.Format("{0:C}", row.PaymentVatt)) : "£0.00"), BodyFont));

                        table22.AddCell(new iTextSharp.text.Phrase("Total: " + (row.PaymentGross != null ? (
                            string.Format("{0:C}", row.PaymentGross)) : "£0.00"), BodyFont));

                        PDFDocument.Add(table22);
                        PDFDocument.Add(new iTextSharp.text.Paragraph(" "));
                    }

                    // Two columns filled in four rows: "From" names, "From" signatures, "To"
                    // names, "To" signatures; the customer entry is always on the left and the
                    // driver entry on the right.
                    PdfPTable table9 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    table9.SetWidths(new float[] { 50, 50 });

                    table9.AddCell(new iTextSharp.text.Phrase("From Customer: " + (row.FromCustomerSignedBy), BodyFont));
                    table9.AddCell(new iTextSharp.text.Phrase("From Driver: " + (row.FromDriverSignedBy), BodyFont));

                    // Signatures are images converted to PNG for embedding; when one is missing,
                    // an empty phrase takes its place so later cells keep their column.
                    if (row.PdfFromCustomerSignature != null)
                    {
                        table9.AddCell(iTextSharp.text.Image.GetInstance(row.PdfFromCustomerSignature,
                            System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        // Without this placeholder the driver signature would shift into the
                        // customer column and every later cell would move one place.
                        table9.AddCell(new iTextSharp.text.Phrase("", FontFactory.GetFont("Helvetica", 8,
                            iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                    }


                    if (row.PdfFromDriverSignature != null)
                    {
                        table9.AddCell(iTextSharp.text.Image.GetInstance(row.PdfFromDriverSignature,
                            System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        table9.AddCell(new iTextSharp.text.Phrase("", FontFactory.GetFont("Helvetica", 8,
                            iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                    }

                    table9.AddCell(new iTextSharp.text.Phrase("To Customer: " + (row.ToCustomerSignedBy), BodyFont));
                    table9.AddCell(new iTextSharp.text.Phrase("To Driver: " + (row.ToDriverSignedBy), BodyFont));

                    if (row.PdfToCustomerSignature != null)
                    {
                        table9.AddCell(iTextSharp.text.Image.GetInstance(row.PdfToCustomerSignature,
                            System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        table9.AddCell(new iTextSharp.text.Phrase("", FontFactory.GetFont("Helvetica", 8,
                            iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                    }


                    if (row.PdfToDriverSignature != null)
                    {
                        table9.AddCell(iTextSharp.text.Image.GetInstance(row.PdfToDriverSignature,
                            System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        table9.AddCell(new iTextSharp.text.Phrase("", FontFactory.GetFont("Helvetica", 8,
                            iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                    }

                    PDFDocument.Add(table9);
                    PDFDocument.Add(new iTextSharp.text.Paragraph(" "));



                    PdfPTable table10 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    table10.SetWidths(new float[] { 50, 50 });

                    table10.AddCell(new iTextSharp.text.Phrase("Photo 1: ", BodyFont));

                    table10.AddCell(new iTextSharp.text.Phrase("Photo 2: ", BodyFont));

                    // Photo labels form the first row and the photos the second; a missing photo
                    // becomes an empty cell for the same alignment reason as the signatures.
                    if (row.PdfPhoto1 != null)
                    {
                        iTextSharp.text.Image image1 = iTextSharp.text.Image.GetInstance(row.PdfPhoto1,
                            System.Drawing.Imaging.ImageFormat.Png);
                        // Scales the photo to 60% of its natural size before it is placed in its
                        // half-width cell.
                        image1.ScalePercent(60f);

                        table10.AddCell(image1);

                    }
                    else
                    {
                        table10.AddCell(new iTextSharp.text.Phrase("", FontFactory.GetFont("Helvetica", 8,
                            iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                    }

                    if (row.PdfPhoto2 != null)
                    {
                        iTextSharp.text.Image image2 = iTextSharp.text.Image.GetInstance(row.PdfPhoto2,
                            System.Drawing.Imaging.ImageFormat.Png);
                        image2.ScalePercent(60f);

                        table10.AddCell(image2);

                    }
                    else
                    {
                        table10.AddCell(new iTextSharp.text.Phrase("", FontFactory.GetFont("Helvetica", 8,
                            iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                    }


                    // Footer text is built from CompanyInfo on every row, so a null CompanyInfo
                    // throws here after earlier tables of the ticket have already been added.
                    var footerText = "\r\r\r\r\r" + CompanyInfo.Name + ". Company Registration: " +
                        CompanyInfo.LicenceNo + "  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11" + "\r";

                    footerText += "Environmental Permit number: " +
                        CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: " +
                        CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency";

                    // A borderless cell spanning both columns, centred, placed as the last row of
                    // the photo table so it follows each ticket's photos.
                    PdfPCell cell3 = new PdfPCell(new Phrase(footerText,
                        FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                    // Spanning both columns makes this one cell a complete row of the two-column
                    // table.
                    cell3.Colspan = 2;
                    cell3.Border = 0;
                    cell3.HorizontalAlignment = Element.ALIGN_CENTER;
                    table10.AddCell(cell3);

                    // No spacer paragraph follows, so the next ticket's heading table comes
                    // straight after this footer.
                    PDFDocument.Add(table10);
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                // Rethrows the original exception with its stack trace, so GeneratePDF ends before
                // closing the document and the caller receives the failure.
                throw;
            }
        }
        /// <summary>
        /// Page event handler attached to the writer; it delegates drawing to PDFBase so every page
        /// gets the same header and footer.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Called by iTextSharp each time a new page begins, including the first page started
            /// by Document.Open.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // This uses the writer argument, as the footer below does.
                PDFBase.RenderHeader(document, writer);
            }

            /// <summary>
            /// Called as each page is finished, including the last page when the document is
            /// closed.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
