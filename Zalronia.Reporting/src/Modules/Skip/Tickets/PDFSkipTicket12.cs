/*
 * Builds an A4 PDF of skip job tickets in memory with iTextSharp. The constructor ties a Document
 * to a MemoryStream through a PdfWriter and registers page events that draw a header as each page
 * starts and a footer as it ends. GeneratePDF stores the title and company details, opens the
 * document, writes the content for each job, closes the document and returns the stream. When the
 * instance is built for email, each job gets a full ticket of tables followed by its attached
 * images on a new page. Otherwise only the attached images are written.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class PDFSkipTicket12 : PDFBase
    {
        /// <summary>
        /// Page event handler attached to the writer in the constructor, so every page, including
        /// the pages holding images, gets the same header and footer.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// iText raises this as each new page begins, before any content is placed on that
            /// page.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }

            /// <summary>
            /// iText raises this as each page is finished, whether the page filled up, NewPage was
            /// called, or the document was closed.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }

        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Set by GeneratePDF and read by GenerateReportData for the logo and the company footer
        /// text, so it must be assigned before any content is generated.
        /// </summary>
        private CompanyInformation CompanyInfo = null;
        /// <summary>
        /// Chooses between the full ticket layout (true) and the attached images only (false) for
        /// every job.
        /// </summary>
        private bool emailTicket = false;

        /// <summary>
        /// Document takes its margins in the order left, right, top, bottom, so paddingRight is
        /// passed third even though it is the fourth parameter here. Each instance writes one PDF
        /// into its own MemoryStream.
        /// </summary>
        public PDFSkipTicket12(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, bool email)
        {
            emailTicket = email;
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // The writer is held per instance; the page events use the writer they are given.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();

            // If we don't close the writer, then SkipTransactions can call this report 
            // to be merged into another pdf
            CloseStream = closeWriterOpen;
            // When this is false, closing the document flushes the PDF but leaves the MemoryStream
            // open for the caller to read or merge.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Open must come before any Add call, and Close writes the final page and the PDF trailer
        /// to the stream. The stream returned is the one created in the constructor.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobHelper.SkipJobDetails> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            CompanyInfo = compInfo;
            PDFDocument.Open();

            GenerateReportData(data);

            PDFDocument.Close();

            // With CloseStream true the writer has already closed the MemoryStream, so its
            // position can no longer be set. ToArray still returns the bytes. With CloseStream
            // false, rewinding to 0 lets the caller read the whole PDF from the start.
            if (!CloseStream)
            {
                // Reset so nothing is lost
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<SkipJobHelper.SkipJobDetails> data)
        {
            // The logo is loaded once and reused in the top table of every job.
            Image imgLogo = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

            foreach (SkipJobHelper.SkipJobDetails job in data)
            {
                if (emailTicket)
                {
                    // Each four-column table has equal widths of 20, so every column takes a
                    // quarter of the table width. A PdfPTable renders only complete rows, so every
                    // row below is filled to four cells.
                    PdfPTable topTable = CreateTable(new float[]{ 20, 20, 20, 20 }, 4, 0f, "none");
                    topTable.SetWidths(new float[] { 20, 20, 20, 20 });
                    topTable.AddCell(new Phrase("Type: " + job.Type, FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    topTable.AddCell(new Phrase("Order No: " + job.OrderNo, FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    topTable.AddCell(new Phrase("Ticket No: " + job.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    topTable.AddCell(imgLogo);
                    PDFDocument.Add(topTable);

                    PDFDocument.Add(new Paragraph(" "));
                    
                    Font f = FontFactory.GetFont(FontFactory.HELVETICA, 7f, Font.NORMAL, BaseColor.BLACK);

                    PdfPTable table2 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                    table2.SetWidths(new float[] { 20, 20, 20, 20 });
                    table2.AddCell(new Phrase("Cash Sale: " + (job.CashSale ? "Yes" : "No"), f));
                    table2.AddCell(new Phrase("Date: " + job.Date, f));
                    // A null IsProductExchange counts the same as false, so the plain product code
                    // is printed.
                    if (job.IsProductExchange.HasValue && job.IsProductExchange.Value)
                    {
                        // The value "getfromproddesc" is a marker meaning job.Product already
                        // holds the text to show. Any other value is printed with the code, e.g.
                        // TempPEProduct "A" and ProductCode "B" give "Product: A for B".
                        if (job.TempPEProduct == "getfromproddesc")
                        {
                            table2.AddCell(new Phrase("Product: " + job.Product, f)); // this will be a valid from prod desc
                        }
                        else
                        {
                            table2.AddCell(new Phrase("Product: " + job.TempPEProduct + " for " + job.ProductCode, f)); // Product details
                        }

                    }
                    else
                    {
                        table2.AddCell(new Phrase("Product: " + job.ProductCode, f));
                    }
                    table2.AddCell(new Phrase("Customer Order No: " + job.CustomerOrderNo, f));
                    PDFDocument.Add(table2);

                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table3 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                    table3.SetWidths(new float[] { 20, 20, 20, 20 });
                    table3.AddCell(new Phrase("Time On Site: " + job.TimeOnSite, f));
                    table3.AddCell(new Phrase("Time Start: " + job.TimeStart, f));
                    table3.AddCell(new Phrase("Time Stop: " + job.TimeStop, f));
                    table3.AddCell(new Phrase("Time Complete: " + job.TimeComplete, f));
                    PDFDocument.Add(table3);

                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table4 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                    table4.SetWidths(new float[] { 20, 20, 20, 20 });

                    // The comparison ignores case, so "False" or "FALSE" also leads to the blank
                    // branch. Only a non-empty value other than false reaches Convert.ToBoolean,
                    // which accepts "true" in any case and throws FormatException for other text.
                    // The charge defaults to 0 when empty, e.g. "True" with "" prints "Waiting
                    // Time: Yes" and "Waiting Time Charge: 0".
                    if (!string.IsNullOrEmpty(job.WaitingTime) && job.WaitingTime.ToLower() != "false")
                    {
                        table4.AddCell(new Phrase("Waiting Time: " + (Convert.ToBoolean(job.WaitingTime) ? "Yes" : "No"), f));
                        table4.AddCell(new Phrase("Waiting Time Charge: " + (string.IsNullOrEmpty(job.WaitingTimeCharge) ? 0m : Convert.ToDecimal(job.WaitingTimeCharge)).ToString(), f));
                    }
                    else
                    {
                        // Two blank cells keep the waste type label and value in the third and
                        // fourth columns when no waiting time is shown.
                        table4.AddCell(new Phrase(" ", f));
                        table4.AddCell(new Phrase(" ", f));
                    }

                    table4.AddCell(new Phrase("Waste Type Code/Confirmed:", f));
                    table4.AddCell(new Phrase(job.WasteTypeConfCode + "/" + job.WasteTypeConfDesc, f));
                    PDFDocument.Add(table4);

                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table5 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                    table5.SetWidths(new float[] { 20, 20, 20, 20 });
                    // An empty ParkingTicket prints "No" without parsing. Otherwise
                    // Convert.ToBoolean decides, and an empty value gives 0 for the ticket value.
                    table5.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(job.ParkingTicket) ? (Convert.ToBoolean(job.ParkingTicket) ? "Yes" : "No") : "No"), f));
                    table5.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(job.ParkingTicketValue) ? 0m : Convert.ToDecimal(job.ParkingTicketValue)).ToString(), f));
                    table5.AddCell(new Phrase("Cancelled: " + (job.Cancelled ? "Yes" : "No"), f));
                    table5.AddCell(new Phrase("Cancelled Reason: " + job.CancelledReason, f));
                    PDFDocument.Add(table5);

                    PDFDocument.Add(new Paragraph(" "));

                    string skipColNo = job.SkipCollectedNo;
                    string skipDelNo = job.SkipDeliveredNo;

                    // This row is added only when at least one of the two skip numbers is present.
                    // The two empty cells complete the four-column row.
                    if (!string.IsNullOrEmpty(skipColNo) || !string.IsNullOrEmpty(skipDelNo))
                    {
                        PdfPTable table5a = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                        table5a.SetWidths(new float[] { 20, 20, 20, 20 });
                        table5a.AddCell(new Phrase("Skip Col No: " + skipColNo, f));
                        table5a.AddCell(new Phrase("Skip Del No: " + skipDelNo, f));
                        table5a.AddCell(new Phrase("", f));
                        table5a.AddCell(new Phrase("", f));
                        PDFDocument.Add(table5a);

                        PDFDocument.Add(new Paragraph(" "));
                    }

                    PdfPTable table5b = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f, "none");
                    table5b.SetWidths(new float[] { 20, 20, 20, 20 });
                    table5b.AddCell(new Phrase("SIC Code: " + job.SICCode, f));
                    table5b.AddCell(new Phrase("EWC Code: " + job.WasteTypeEWCCode, f));
                    // After the first two cells, a colspan of 2 lets the disposal site cell fill
                    // the last two columns, which completes the row.
                    table5b.DefaultCell.Colspan = 2;
                    table5b.AddCell(new Phrase("Disposal Site: " + job.TipOutletName, f));
                    PDFDocument.Add(table5b);

                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table6 = CreateTable(new float[] { 100 }, 4, 0f, "none");
                    table6.AddCell(new Phrase(@"‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", f));
                    PDFDocument.Add(table6);

                    PDFDocument.Add(new Paragraph(" "));

                    // Row one holds the two headings and row two holds the addresses, with each
                    // address part on its own line. Empty parts still leave blank lines.
                    PdfPTable table7 = CreateTable(new float[] { 50, 50 }, 4, 0f, "none");
                    table7.SetWidths(new float[] { 50, 50 });
                    table7.AddCell(new Phrase("Account Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    table7.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.BOLD, BaseColor.BLACK)));
                    table7.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", job.AccountName, job.AccountAddressLine1, job.AccountAddressLine2, job.AccountAddressLine3, job.AccountAddressLine4, job.AccountAddressPostcode), FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.NORMAL, BaseColor.BLACK)));
                    table7.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", job.DelliveryAddressNo, job.DeliveryAddressName, job.DeliveryAddressLine1, job.DeliveryAddressLine2, job.DeliveryAddressLine3, job.DeliveryAddressLine4, job.DeliveryAddressPostcode), FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(table7);

                    PDFDocument.Add(new Paragraph(" "));

                    // A single column stacks the vehicle and driver lines one above the other.
                    PdfPTable table8 = CreateTable(new float[] { 100 }, 4, 0f, "none");
                    table8.AddCell(new Paragraph("Vehicle: " + job.Vehicle, f));
                    table8.AddCell(new Paragraph("Driver: " + job.Driver, f));
                    PDFDocument.Add(table8);

                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table9 = CreateTable(new float[] { 50, 50 }, 4, 0f, "none");
                    table9.SetWidths(new float[] { 50, 50 });
                    table9.AddCell(new Phrase("Customer: " + job.CustomerSignedBy, FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.NORMAL, BaseColor.BLACK)));
                    table9.AddCell(new Phrase("Driver: " + job.DriverSignedBy, FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.NORMAL, BaseColor.BLACK)));
                    // When a signature is missing, an empty cell takes its place so the second row
                    // of the two-column table stays complete and the other signature keeps its
                    // column.
                    if (job.PdfCustomerSignature != null)
                    {
                        table9.AddCell(Image.GetInstance(job.PdfCustomerSignature, BaseColor.RED));
                    }
                    else
                    {
                        table9.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (job.PdfDriverSignature != null)
                    {
                        table9.AddCell(Image.GetInstance(job.PdfDriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        table9.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.NORMAL, BaseColor.BLACK)));
                    }
                    PDFDocument.Add(table9);

                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table10 = CreateTable(new float[] { 50, 50 }, 4, 0f, "none");
                    table10.SetWidths(new float[] { 50, 50 });
                    table10.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.NORMAL, BaseColor.BLACK)));
                    table10.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont(FontFactory.HELVETICA, 9f, Font.NORMAL, BaseColor.BLACK)));
                    // The same placeholder rule as for the signatures applies, so each photo stays
                    // under its own label.
                    if (job.PdfPhoto1 != null)
                    {
                        table10.AddCell(Image.GetInstance(job.PdfPhoto1, BaseColor.RED));
                    }
                    else
                    {
                        table10.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (job.PdfPhoto2 != null)
                    {
                        table10.AddCell(Image.GetInstance(job.PdfPhoto2, BaseColor.RED));
                    }
                    else
                    {
                        table10.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.NORMAL, BaseColor.BLACK)));
                    }

                    string fullCompanyInfo = "\r\r\r\r\r" + CompanyInfo.Name + ". Company Registration: " + CompanyInfo.LicenceNo 
                                                + "  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11" + "\r";
                    fullCompanyInfo = fullCompanyInfo +  "Environmental Permit number: " 
                                                + CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: " + CompanyInfo.WasteCarrierNo 
                                                + " Issued by the Environmental Agency";

                    // This cell spans both columns, so the company registration and permit text
                    // forms a centred, borderless last row under the photos.
                    PdfPCell taxNote_subtotal = new PdfPCell(new Phrase(fullCompanyInfo, FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.NORMAL, BaseColor.BLACK)));
                    taxNote_subtotal.Colspan = 2;
                    taxNote_subtotal.Border = 0;
                    taxNote_subtotal.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    table10.AddCell(taxNote_subtotal);

                    PDFDocument.Add(table10);
                }

                // i counts images for the current job only, so the page break below happens once
                // per job, before its first image.
                int i = 0;
                foreach (byte[] imageByte in job.AssociatedImagesRaw)
                {
                    // In the email layout this puts the images on a page after the ticket. In the
                    // images-only layout, images follow on directly after the previous job's
                    // images.
                    if (emailTicket && i == 0)
                    {
                        // New Page for images
                        PDFDocument.NewPage();
                    }
                    // Each image sits in its own one-column table at 80% of the page width. The
                    // last alignment set, centre, is the one applied to the image cell.
                    PdfPTable image = CreateTable(new float[] { 100 }, 4, 0f, "none");
                    image.WidthPercentage = 80;
                    image.SetWidths(new float[] { 100 });
                    image.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    image.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    image.AddCell(Image.GetInstance(imageByte));
                    PDFDocument.Add(image);
                    i++;
                }
            }
        }
    }
}
