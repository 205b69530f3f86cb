/*
 * Renders a list of job records into an A4 PDF held in memory, giving each job its own page, built
 * from iTextSharp tables. The constructor creates the document, binds a PdfWriter to a
 * MemoryStream and decides whether closing the document also closes that stream. GeneratePDF
 * stores the company details, opens the document, lets GenerateReportData lay out every job and
 * then closes it. GenerateReportData picks a layout by job type: weigh jobs and load/unload jobs
 * each get their own stack of tables, and any other type gets only a blank paragraph. The company
 * details field is shared state, so GeneratePDF must set it before any layout runs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using FenbeNia;
using static FenbeNia.OperationsHelper;
using Zalronia.Core;
using iTextSharp;
using System.Web.UI;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    /// <summary>
    /// The document, its memory stream, the CloseStream flag and the CreateTable and
    /// TransalateImageUrlToImage helpers come from PDFBase; this class creates the document, writer
    /// and stream once in its constructor and fills them in GeneratePDF.
    /// </summary>
    public class PDFVehicleScheduleTicketsReport1_1 : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        /// <summary>
        /// Kept as a field so its CloseStream flag can be set after GetInstance; the writer
        /// receives everything added to PDFDocument and emits the PDF bytes into
        /// DocumentMemoryStream.
        /// </summary>
        private PdfWriter pdfWrite = null;

        #region Properties
        /// <summary>
        /// Set by GeneratePDF on each call and read by GenerateReportData for the logo URL and the
        /// legal footer text of weigh tickets.
        /// </summary>
        CompanyInformation CompanyInfo = null;

        // Colors
        BaseColor textColor = BaseColor.BLACK;
        #endregion

        /// <summary>
        /// The margins arrive as left, top, right, bottom, but the iTextSharp Document constructor
        /// expects left, right, top, bottom, which is why the next line passes them in a different
        /// order.
        /// </summary>
        public PDFVehicleScheduleTicketsReport1_1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Margins are in PDF points (1/72 inch), so a paddingLeft of 36 gives a half-inch left
            // margin.
            PDFDocument = new Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();

            // The writer has to be bound to the document and stream before PDFDocument.Open, or
            // nothing is written into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            // When CloseStream is true, closing the document also closes DocumentMemoryStream;
            // when false, the stream stays open after Close so GeneratePDF can rewind it.
            CloseStream = closeWriterOpen;

            // Copied onto the writer because the writer, not the document, decides whether the
            // underlying stream is closed when the document is closed.
            pdfWrite.CloseStream = CloseStream;
        }


        /// <summary>
        /// Returns DocumentMemoryStream itself, holding the finished PDF. The steps must run in
        /// this order: company info, Open, content, Close. Any exception thrown while laying out
        /// the jobs leaves this method before Close, so the stream then holds no complete PDF. A
        /// null data list throws inside GenerateReportData before the Count check is reached.
        /// </summary>
        public MemoryStream GeneratePDF(List<JobItem> data, string user, CompanyInformation compInfo)
        {
            // Must come before GenerateReportData, which reads CompanyInfo on its first line; a
            // null compInfo therefore throws there, and the exception is rethrown to the caller.
            CompanyInfo = compInfo;

            // Opening only works after the writer has been bound in the constructor; content added
            // before Open is not accepted by iTextSharp.
            PDFDocument.Open();

            // Create report
            GenerateReportData(data, user);

            // A document with no pages cannot be closed, so an empty list gets one blank page.
            if (data.Count == 0)
            {
                PDFDocument.Add(new Phrase(" "));
            }
            // Close makes the writer flush the remaining pages and the PDF trailer into
            // DocumentMemoryStream.
            PDFDocument.Close();

            // Rewinding is skipped for a closed stream, because setting Position on a disposed
            // MemoryStream throws ObjectDisposedException.
            if (!CloseStream)
            {
                // Moves the read position back to the start after writing, so the caller reads the
                // PDF from its first byte instead of from the end.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Create the report content
        /// </summary>
        /// <param name="data"></param>
        /// <param name="user"></param>
        private void GenerateReportData( List<JobItem> data, string user)
        {
            // Writes each job in data straight into the already opened PDFDocument, in list order,
            // and starts a new page after each job. A job that is longer than one page continues
            // onto the next pages before that break.
            try
            {
                // Loaded once and reused as the fourth header cell of every weigh job, so the
                // image is not fetched again for each job.
                var companyLogoImage = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                // Both fonts are created once and shared by every job of either layout.
                var smallTextFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                var boldFont = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);

                foreach (var job in data)
                {
                    // Jobs of any type other than WEIGH or LOAD_UNLOAD still produce a page,
                    // holding only a blank paragraph.
                    switch(job.JobType)
                    {
                        case OperationJobType.WEIGH:
                            {
                                // The float array sets a four-column table, and SetWidths then
                                // gives four equal relative widths, 20 of 80, so each column gets
                                // a quarter of the table width. The width array must have as many
                                // entries as the table has columns, or iTextSharp throws.
                                var table_header0 = CreateTable(new float[] { 20.0F, 20.0F, 20.0F, 20.0F }, 4.0f, 0.0F, "none");
                                table_header0.SetWidths(new int[] { 20, 20, 20, 20 });

                                // Same face, size, style and colour as boldFont, but created again
                                // for each weigh job.
                                var infoFont = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);

                                table_header0.AddCell(new Phrase("Type: " + job.Type, infoFont));
                                table_header0.AddCell(new Phrase("Order No: " + job.OrderNo, infoFont));
                                table_header0.AddCell(new Phrase("Ticket No: " + job.TicketNo, infoFont));
                                // The logo image fills the fourth cell, which completes the first
                                // row next to the three text cells.
                                table_header0.AddCell(companyLogoImage);
                                PDFDocument.Add(table_header0);
                                // A paragraph holding a single space adds vertical gap between the
                                // stacked tables; the same spacer follows most tables below.
                                PDFDocument.Add(new Paragraph(" "));


                                var table_heeaderInfo = CreateTable(new float[] { 20.0F, 20.0F, 20.0F, 20.0F }, 4.0f, 0.0F, "none");
                                table_heeaderInfo.SetWidths(new int[] { 20, 20, 20, 20 });

                                // The cash flag is printed as Yes or No rather than as True or
                                // False.
                                table_heeaderInfo.AddCell(new Phrase("Cash Sale: " + (job.bIsCashJob ? "Yes" : "No"), smallTextFont));
                                table_heeaderInfo.AddCell(new Phrase("Date: " + job.Date, smallTextFont));
                                table_heeaderInfo.AddCell(new Phrase("Product: " + job.Product, smallTextFont));
                                table_heeaderInfo.AddCell(new Phrase("Customer Order No: " + job.CustomerOrderNo, smallTextFont));

                                PDFDocument.Add(table_heeaderInfo);
                                PDFDocument.Add(new Paragraph(" "));


                                var table_header1 = CreateTable(new float[] { 20.0F, 20.0F, 20.0F, 20.0F }, 4.0f, 0.0F, "none");
                                table_header1.SetWidths(new int[] { 20, 20, 20, 20 });


                                table_header1.AddCell(new Phrase("Time On Site: ", smallTextFont));
                                table_header1.AddCell(new Phrase("Time Start: ", smallTextFont));
                                table_header1.AddCell(new Phrase("Time Stop: ", smallTextFont));
                                // TimeComplete is formatted with the current culture's ToString.
                                table_header1.AddCell(new Phrase("Time Complete: " + job.TimeComplete.ToString(), smallTextFont));
                                PDFDocument.Add(table_header1);
                                PDFDocument.Add(new Paragraph(" "));


                                var table_headerAdditionalInfo = CreateTable(new float[] {20.0F, 20.0F, 20.0F, 20.0F}, 4.0f, 0.0F, "none");
                                table_headerAdditionalInfo.SetWidths(new int[] { 20, 20, 20, 20 });

                                table_headerAdditionalInfo.AddCell(new Phrase(" ", smallTextFont));
                                table_headerAdditionalInfo.AddCell(new Phrase(" ", smallTextFont));
                                table_headerAdditionalInfo.AddCell(new Phrase("Waste Type Code/Confirmed:", smallTextFont));
                                // Code and description are joined with a slash; a null part is
                                // concatenated as an empty string, so "A/" can appear.
                                table_headerAdditionalInfo.AddCell(new Phrase(job.WasteType + "/" + job.WasteTypeDescription, smallTextFont));
                                PDFDocument.Add(table_headerAdditionalInfo);
                                PDFDocument.Add(new Paragraph(" "));


                                var table_heeaderAdditionalInfo2 = CreateTable(new float[] { 20.0F, 20.0F, 20.0F, 20.0F }, 4.0f, 0.0F, "none");
                                table_heeaderAdditionalInfo2.SetWidths(new int[] { 20, 20, 20, 20 });

                                table_heeaderAdditionalInfo2.AddCell(new Phrase("Parking Ticket: No", smallTextFont));
                                table_heeaderAdditionalInfo2.AddCell(new Phrase("Parking Ticket Value: ", smallTextFont));
                                table_heeaderAdditionalInfo2.AddCell(new Phrase("Cancelled: No", smallTextFont));
                                table_heeaderAdditionalInfo2.AddCell(new Phrase("Cancelled Reason: ", smallTextFont));
                                PDFDocument.Add(table_heeaderAdditionalInfo2);
                                PDFDocument.Add(new Paragraph(" "));

                                var table_heeaderAdditionalInfo3 = CreateTable(new float[] { 20.0F, 20.0F, 20.0F, 20.0F }, 4.0f, 0.0F, "none");
                                table_heeaderAdditionalInfo3.SetWidths(new int[] { 20, 20, 20, 20 });

                                table_heeaderAdditionalInfo3.AddCell(new Phrase("SIC Code: " + job.SicCode, smallTextFont));
                                table_heeaderAdditionalInfo3.AddCell(new Phrase("EWC Code: " + job.EwcCode, smallTextFont));
                                // From here on the default cell spans two columns, so the blank
                                // cell fills columns three and four: 1 + 1 + 2 = 4 cells, which
                                // completes the row. iTextSharp does not draw a table row that is
                                // left incomplete.
                                table_heeaderAdditionalInfo3.DefaultCell.Colspan = 2;
                                table_heeaderAdditionalInfo3.AddCell(new Phrase(" ", smallTextFont));
                                PDFDocument.Add(table_heeaderAdditionalInfo3);
                                PDFDocument.Add(new Paragraph(" "));

                                // Small Footer
                                var tableFooterAdditionalInfo0 = CreateTable(new float[] { 100.0F }, 4.0f, 0.0F, "none");
                                // In a one-column table each added cell is a full-width row of its
                                // own.
                                tableFooterAdditionalInfo0.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", smallTextFont));
                                PDFDocument.Add(tableFooterAdditionalInfo0);
                                PDFDocument.Add(new Paragraph(" "));


                                // Small Header
                                var tableHeaderAdditionalInfo0 = CreateTable(new float[] { 50.0F, 50.0F }, 4.0f, 0.0F, "none");
                                tableHeaderAdditionalInfo0.SetWidths(new int[] { 50, 50 });

                                tableHeaderAdditionalInfo0.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                                tableHeaderAdditionalInfo0.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                                // The address fields are joined with newlines, one per line; a
                                // null or empty field still leaves its line break, so the block
                                // keeps six lines.
                                tableHeaderAdditionalInfo0.AddCell(new Phrase($"{job.AccountName}\n{job.AccountAddressLine1}\n{job.AccountAddressLine2}\n{job.AccountAddressLine3}\n{job.AccountAddressLine4}\n{job.AccountAddressPostcode}", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                                tableHeaderAdditionalInfo0.AddCell(new Phrase($"{job.DeliveryAddressNo}\n{job.DeliveryAddressName}\n{job.DeliveryAddressLine1}\n{job.DeliveryAddressLine2}\n{job.DeliveryAddressLine3}\n{job.DeliveryAddressLine4}\n{job.DeliveryAddressPostcode}", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                                PDFDocument.Add(tableHeaderAdditionalInfo0);
                                PDFDocument.Add(new Paragraph(" "));


                                // Small Footer
                                var tableFooterAdditionalInfo1 = CreateTable(new float[] { 100.0F }, 4.0f, 0.0F, "none");
                                // Each Paragraph becomes its own full-width row, so Vehicle and
                                // Driver are printed on separate lines.
                                tableFooterAdditionalInfo1.AddCell(new Paragraph("Vehicle: " + job.Vehicle, smallTextFont));
                                tableFooterAdditionalInfo1.AddCell(new Paragraph("Driver: " + job.Driver, smallTextFont));
                                PDFDocument.Add(tableFooterAdditionalInfo1);
                                PDFDocument.Add(new Paragraph(" "));


                                // Small Header
                                var tableHeaderAdditionalInfo1 = CreateTable(new float[] { 50.0F, 50.0F }, 4.0f, 0.0F, "none");
                                tableHeaderAdditionalInfo1.SetWidths(new int[] { 50, 50 });

                                tableHeaderAdditionalInfo1.AddCell(new Phrase("Customer: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                                tableHeaderAdditionalInfo1.AddCell(new Phrase("Driver: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                                tableHeaderAdditionalInfo1.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                                tableHeaderAdditionalInfo1.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                                PDFDocument.Add(tableHeaderAdditionalInfo1);
                                PDFDocument.Add(new Paragraph(" "));


                                // Small Header
                                var tableHeaderAdditionalInfo2 = CreateTable(new float[] { 50.0F, 50.0F }, 4.0f, 0.0F, "none");
                                tableHeaderAdditionalInfo2.SetWidths(new int[] { 50, 50 });
                                // Two label cells and two empty cells make two complete two-column
                                // rows before the footer cell is added.
                                tableHeaderAdditionalInfo2.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                                tableHeaderAdditionalInfo2.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                                tableHeaderAdditionalInfo2.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                                tableHeaderAdditionalInfo2.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));


                                // Small Footer
                                string companyInfo = "\r\r\r\r\r" + CompanyInfo.Name + ". Company Registration: " + CompanyInfo.LicenceNo + "  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11\r";
                                companyInfo += "Environmental Permit number: " + CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: " + CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency";

                                PdfPCell companyInfoCell = new PdfPCell(new Phrase(companyInfo, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                                // A colspan of 2 makes the footer one full-width row below the
                                // photo rows, without a border and centred.
                                companyInfoCell.Colspan = 2;
                                companyInfoCell.Border = 0;
                                companyInfoCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                tableHeaderAdditionalInfo2.AddCell(companyInfoCell);


                                // No spacer follows this last table, because the NewPage after the
                                // switch ends the page anyway.
                                PDFDocument.Add(tableHeaderAdditionalInfo2);
                                break;
                            }
                        // The load/unload layout: header, addresses, cash details only for cash
                        // jobs, info rows, a product grid and signature and photo areas.
                        case OperationJobType.LOAD_UNLOAD:
                            {
                                var table_Footer = CreateTable(new float[] { 20.0F, 20.0F, 20.0F, 20.0F}, 4.0f, 0.0F, "none");
                                table_Footer.SetWidths(new int[] { 20, 20, 20, 20 });

                                // The four bold cells fill exactly one row of the four-column
                                // table.
                                table_Footer.AddCell(new Phrase("Ticket No: " + job.TicketNo, boldFont));
                                table_Footer.AddCell(new Phrase("Order No: " + job.OrderNo, boldFont));
                                table_Footer.AddCell(new Phrase("Date: " + job.Date, boldFont));
                                table_Footer.AddCell(new Phrase("Cash Sale: " + (job.bIsCashJob ? "Yes" : "No"), boldFont));
                                PDFDocument.Add(table_Footer);
                                PDFDocument.Add(new Paragraph(" "));

                                var tableCustomerAccount = CreateTable(new float[] { 50.0F, 50.0F }, 4.0f, 0.0F, "none");

                                tableCustomerAccount.SetWidths(new int[] { 50, 50 });

                                tableCustomerAccount.AddCell(new Phrase("Account Address:", boldFont));
                                tableCustomerAccount.AddCell(new Phrase("Delivery Address:", boldFont));
                                tableCustomerAccount.AddCell(new Phrase($"{job.AccountName}\n{job.AccountAddressLine1}\n{job.AccountAddressLine2}\n{job.AccountAddressLine3}\n{job.AccountAddressLine4}\n{job.AccountAddressPostcode}", smallTextFont));
                                tableCustomerAccount.AddCell(new Phrase($"{job.DeliveryAddressNo}\n{job.DeliveryAddressName}\n{job.DeliveryAddressLine1}\n{job.DeliveryAddressLine2}\n{job.DeliveryAddressLine3}\n{job.DeliveryAddressLine4}\n{job.DeliveryAddressPostcode}", smallTextFont));
                                PDFDocument.Add(tableCustomerAccount);
                                PDFDocument.Add(new Paragraph(" "));

                                // The cash payment table and the spacer after it are left out
                                // completely for non-cash jobs.
                                if (job.bIsCashJob)
                                {
                                    // Six equal widths of 20 give each column one sixth of the
                                    // width; the six header cells and the six value cells make
                                    // exactly two rows.
                                    var tableCashSaleDetails = CreateTable(new float[] { 20.0f, 20.0f, 20.0f, 20.0f, 20.0f, 20.0f }, 4.0f, 0.0f, "none");

                                    tableCashSaleDetails.SetWidths(new int[] { 20, 20, 20, 20, 20, 20 });

                                    tableCashSaleDetails.AddCell(new Phrase("Payment Type", smallTextFont));
                                    tableCashSaleDetails.AddCell(new Phrase("Payment Nett", smallTextFont));
                                    tableCashSaleDetails.AddCell(new Phrase("Payment Vatt", smallTextFont));
                                    tableCashSaleDetails.AddCell(new Phrase("Payment Gross", smallTextFont));
                                    tableCashSaleDetails.AddCell(new Phrase("Handheld Type", smallTextFont));
                                    tableCashSaleDetails.AddCell(new Phrase("Handheld Total", smallTextFont));

                                    tableCashSaleDetails.AddCell(new Phrase(job.PaymentTypeString, smallTextFont));
                                    // {0:C} uses the current culture's currency format, so 12.5
                                    // prints as £12.50 under en-GB and as $12.50 under en-US.
                                    tableCashSaleDetails.AddCell(new Phrase(string.Format("{0:C}", job.PaymentNet), smallTextFont));
                                    tableCashSaleDetails.AddCell(new Phrase(string.Format("{0:C}", job.PaymentVat), smallTextFont));
                                    tableCashSaleDetails.AddCell(new Phrase(string.Format("{0:C}", job.PaymentGross), smallTextFont));
                                    tableCashSaleDetails.AddCell(new Phrase("", smallTextFont));
                                    tableCashSaleDetails.AddCell(new Phrase("", smallTextFont));


                                    PDFDocument.Add(tableCashSaleDetails);
                                    PDFDocument.Add(new Paragraph(" "));
                                }

                                var table_Info = CreateTable(new float[] { 20.0F, 20.0F, 20.0F, 20.0F }, 4.0f, 0.0F, "none");

                                table_Info.SetWidths(new int[] { 20, 20, 20, 20 });


                                // Four label cells complete one row; this pattern repeats in the
                                // next table.
                                table_Info.AddCell(new Phrase("Waiting Time: No", smallTextFont));
                                table_Info.AddCell(new Phrase("Waiting Time Charge: 0", smallTextFont));
                                table_Info.AddCell(new Phrase("Customer Order No: " + job.CustomerOrderNo, smallTextFont));
                                table_Info.AddCell(new Phrase("Haulier Ref: " + job.HaulierRef, smallTextFont));
                                PDFDocument.Add(table_Info);
                                PDFDocument.Add(new Paragraph(" "));


                                var table_Info1 = CreateTable(new float[] { 20.0F, 20.0F, 20.0F, 20.0F }, 4.0f, 0.0F, "none");

                                table_Info1.SetWidths(new int[] { 20, 20, 20, 20 });


                                table_Info1.AddCell(new Phrase("Parking Ticket: No", smallTextFont));
                                table_Info1.AddCell(new Phrase("Parking Ticket Charge:  0", smallTextFont));
                                table_Info1.AddCell(new Phrase("Cancelled: No", smallTextFont));
                                table_Info1.AddCell(new Phrase("Cancelled Reason: ", smallTextFont));
                                PDFDocument.Add(table_Info1);
                                PDFDocument.Add(new Paragraph(" "));


                                // A one-column table, so Vehicle, Driver and Notes each take a
                                // full-width row.
                                var table_Info2 = CreateTable(new float[] { 100.0F }, 4.0f, 0.0F, "none");

                                table_Info2.AddCell(new Paragraph("Vehicle: " + job.Vehicle, smallTextFont));
                                table_Info2.AddCell(new Paragraph("Driver: " + job.Driver, smallTextFont));
                                table_Info2.AddCell(new Paragraph("Notes: " + job.Notes, smallTextFont));
                                PDFDocument.Add(table_Info2);
                                PDFDocument.Add(new Paragraph(" "));


                                // Eleven columns with relative widths that sum to 105: the Unit
                                // column gets 5/105, about 4.8% of the width, and each of the
                                // others gets 10/105, about 9.5%. Unlike the tables above, this
                                // grid is created with a 0.4 value and "black", whose meaning is
                                // set by CreateTable.
                                var table_products = CreateTable(new float[] { 10.0F, 5.0f, 10.0f, 10.0f, 10.0f, 10.0f, 10.0f, 10.0f, 10.0f, 10.0f, 10.0f }, 4.0f, 0.4f, "black");
                                table_products.SetWidths(new int[] { 10, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10 });

                                // Exactly eleven header cells, one per column, so the first row is
                                // complete.
                                table_products.AddCell(new Paragraph("Product", boldFont));
                                table_products.AddCell(new Paragraph("Unit", boldFont));
                                table_products.AddCell(new Paragraph("Outlet", boldFont));
                                table_products.AddCell(new Paragraph("Qty", boldFont));
                                table_products.AddCell(new Paragraph("Tare W", boldFont));
                                table_products.AddCell(new Paragraph("Tare DT", boldFont));
                                table_products.AddCell(new Paragraph("T Tally", boldFont));
                                table_products.AddCell(new Paragraph("Gross W", boldFont));
                                table_products.AddCell(new Paragraph("Gross DT", boldFont));
                                table_products.AddCell(new Paragraph("G Tally", boldFont));
                                table_products.AddCell(new Paragraph("Net W", boldFont));


                                // Each product must add exactly eleven cells; adding or removing
                                // one would shift every later cell into the wrong column. An empty
                                // Products list leaves only the header row, and a null one throws.
                                foreach (var product in job.Products)
                                {
                                    // The product code and its EWC code are stacked in one cell,
                                    // separated by a newline.
                                    table_products.AddCell(new Paragraph(product.Code + "\n" + product.EWCCode, smallTextFont));
                                    table_products.AddCell(new Paragraph(product.Unit, smallTextFont));
                                    table_products.AddCell(new Paragraph("", smallTextFont));
                                    // Qty is formatted with its own ToString, using the current
                                    // culture.
                                    table_products.AddCell(new Paragraph(product.Qty.ToString(), smallTextFont));
                                    table_products.AddCell(new Paragraph("", smallTextFont));
                                    table_products.AddCell(new Paragraph("", smallTextFont));
                                    table_products.AddCell(new Paragraph("", smallTextFont));
                                    table_products.AddCell(new Paragraph("", smallTextFont));
                                    table_products.AddCell(new Paragraph("", smallTextFont));
                                    table_products.AddCell(new Paragraph("", smallTextFont));
                                    table_products.AddCell(new Paragraph("", smallTextFont));
                                }


                                PDFDocument.Add(table_products);
                                PDFDocument.Add(new Paragraph(" "));


                                // Small Footer
                                var tableFooter0 = CreateTable(new float[] { 50.0F, 50.0F }, 4.0f, 0.0F, "none");

                                tableFooter0.SetWidths(new int[] { 50, 50 });

                                // Eight cells fill four two-column rows: a label row, an empty row
                                // under it, then a second label row and its empty row.
                                tableFooter0.AddCell(new Phrase("From Customer: ", smallTextFont));
                                tableFooter0.AddCell(new Phrase("From Driver: ", smallTextFont));
                                tableFooter0.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                                tableFooter0.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                                tableFooter0.AddCell(new Phrase("To Customer: ", smallTextFont));
                                tableFooter0.AddCell(new Phrase("To Driver: ", smallTextFont));
                                tableFooter0.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                                tableFooter0.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                                PDFDocument.Add(tableFooter0);
                                PDFDocument.Add(new Paragraph(" "));


                                // Small Footer
                                var tableFooter1 = CreateTable(new float[] { 50.0F, 50.0F }, 4.0f, 0.0F, "none");

                                tableFooter1.SetWidths(new int[] { 50, 50 });
                                // Two labels and two empty cells make two complete rows.
                                tableFooter1.AddCell(new Phrase("Photo 1: ", smallTextFont));
                                tableFooter1.AddCell(new Phrase("Photo 2: ", smallTextFont));
                                tableFooter1.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                                tableFooter1.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                                PDFDocument.Add(tableFooter1);
                                break;
                            }
                        // Adds a blank paragraph so that the NewPage below has a page with content
                        // to end.
                        default:
                            {
                                PDFDocument.Add(new Paragraph(" "));
                                break;
                            }
                    }

                    // Ends the current job's page so the next job starts at the top of a fresh
                    // page; iTextSharp does not emit a new page while the current one is still
                    // empty.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop here and is passed on to the caller.
                var kk = ex.Message;
                // A bare throw rethrows the exception with its original stack trace, and the
                // document stays open with whatever content was already added.
                throw;
            }
        }
    }
}
