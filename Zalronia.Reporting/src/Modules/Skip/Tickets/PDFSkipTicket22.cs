/*
 * Renders a list of skip job records as one A4 PDF ticket document, built in memory with
 * iTextSharp. The constructor binds a Document to a MemoryStream through a PdfWriter and attaches
 * a page event that draws a footer at the end of every page. GeneratePDF stores the title and
 * company details, opens the document and passes the job list to GenerateReportData. For each job,
 * GenerateReportData adds the company header and a fixed sequence of tables: job details, optional
 * cash-sale costs, conditions, addresses, signatures, photos and any extra images. The document is
 * then closed, and the stream is rewound or left as is depending on the flag given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    /// <summary>
    /// Each instance owns one Document, writer and stream, so GeneratePDF is the single entry point
    /// that fills and finishes them.
    /// </summary>
    public class PDFSkipTicket22 : PDFBase
    {
        /// <summary>
        /// Per instance, so each ticket keeps the writer of its own document.
        /// </summary>
        private PdfWriter pdfWrite;
        
        /// <summary>
        /// Set once per GenerateReportData call and read by AddTicketGenericHeader; when null, the
        /// header shows a blank cell in the logo column instead.
        /// </summary>
        private Image imgLogo;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Must be set by GeneratePDF before any content is built, because the logo, the header
        /// lines and the registration row all read it.
        /// </summary>
        private CompanyInformation CompanyInfo = null;

        /// <summary>
        /// Header text is 8pt and body text is 7pt, plain or bold; the 8pt and 9pt fonts used
        /// elsewhere are created inline at each use.
        /// </summary>
        private Font _headerFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
        private Font _font1 = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        private Font _font1Bold = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// Padding values become the page margins of the A4 document, and closeWriterOpen decides
        /// whether closing the document also closes the returned stream.
        /// </summary>
        public PDFSkipTicket22(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes its margins in the order left, right, top, bottom, so the parameters
            // are passed in a different order from the one they arrive in.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // Binding the writer to the document and stream must happen before the document is
            // opened, or nothing would be written to DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The handler runs at the end of every page, including breaks caused by overflow and
            // the explicit NewPage before extra images.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // With iTextSharp's CloseStream set to true, closing the document also closes
            // DocumentMemoryStream; with false, the stream stays open for the caller to read.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Returns the same MemoryStream the writer filled, so the caller receives the finished PDF
        /// bytes rather than a copy made here.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobHelper.SkipJobDetails> data, CompanyInformation compInfo)
        {
            // ReportTitle is reached through the PDFBase type name, so it is a static value shared
            // by every PDFBase instance rather than stored per ticket.
            PDFBase.ReportTitle = reportTitle;
            this.CompanyInfo = compInfo;
            // Open must come before any Add call, and CompanyInfo is already set at this point
            // because the content built next reads it.
            PDFDocument.Open();
            GenerateReportData(data);
            // Closing writes the remaining PDF structure into the stream. With an empty data list
            // nothing has been added, and iText refuses to close a document that has no pages.
            PDFDocument.Close();
            // An open stream sits at its end after writing, so it is rewound to position 0 so the
            // caller can read it from the start; a closed stream is returned untouched.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception thrown here is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<SkipJobHelper.SkipJobDetails> data)
        {
            try
            {
                // The logo is loaded once and reused in the header of every job. A null
                // CompanyInfo throws here.
                imgLogo = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                // Jobs follow one another in the same flow with no explicit page break between
                // them, so a new page starts only on overflow or before extra images.
                foreach (SkipJobHelper.SkipJobDetails reportData in data)
                {
                    // Each job starts with its own copy of the company header, reusing the logo
                    // loaded above.
                    AddTicketGenericHeader();

                    // A paragraph holding a single space acts as a vertical gap between the header
                    // and the first table.
                    PDFDocument.Add(new Paragraph(" "));

                    // TABLE 1 - ticket / order number
                    PdfPTable table1 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    table1.SetWidths(new float[] { 20, 20, 20, 20 });

                    // Each of these bold 9pt fonts is created fresh by its own FontFactory call
                    // rather than taken from a shared field.
                    table1.AddCell(new Phrase("Type: " + reportData.Type, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table1.AddCell(new Phrase("Order No: " + reportData.OrderNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table1.AddCell(new Phrase("Ticket No: " + reportData.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // iText does not render an incomplete final row, so the fourth blank cell
                    // completes the four-column row.
                    table1.AddCell(new Phrase(" "));

                    PDFDocument.Add(table1);

                    // gap
                    PDFDocument.Add(new Paragraph(" "));

                    // table 2 - date / cust. order #
                    PdfPTable table2 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    table2.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    // The boolean is printed as Yes or No; for example, CashSale true gives "Cash
                    // Sale: Yes".
                    table2.AddCell(new Phrase("Cash Sale: " + (reportData.CashSale ? "Yes" : "No"), _font1));
                    table2.AddCell(new Phrase("Date: " + reportData.Date, _font1));

                    // A null IsProductExchange counts as not an exchange. For an exchange, the
                    // marker value "getfromproddesc" shows only Product; otherwise it shows the
                    // original code, for example "A12 for B34". A non-exchange job shows "code -
                    // description".
                    if (reportData.IsProductExchange.HasValue && reportData.IsProductExchange.Value)
                    {
                        if (reportData.TempPEProduct == "getfromproddesc")
                        {
                            table2.AddCell(new Phrase("Product: " + reportData.Product, _font1));
                        }
                        else
                        {
                            table2.AddCell(new Phrase("Product: " + reportData.TempPEOriginalProductCode + " for " + reportData.ProductCode, _font1));
                        }
                    }
                    else
                    {
                        table2.AddCell(new Phrase("Product: " + reportData.ProductCode + " - " + reportData.Product, _font1));
                    }

                    // The fourth cell fills the row, so every branch above must add exactly one
                    // cell to keep the columns aligned.
                    table2.AddCell(new Phrase("Customer Order No: " + reportData.CustomerOrderNo, _font1));

                    PDFDocument.Add(table2);

                    // table 3 - timing
                    PdfPTable table3 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    table3.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    // Times are printed exactly as they appear on the job record, with no
                    // formatting applied.
                    table3.AddCell(new Phrase("Time On Site: " + reportData.TimeOnSite, _font1));
                    table3.AddCell(new Phrase("Time Start: " + reportData.TimeStart, _font1));
                    table3.AddCell(new Phrase("Time Stop: " + reportData.TimeStop, _font1));
                    table3.AddCell(new Phrase("Time Complete: " + reportData.TimeComplete, _font1));

                    PDFDocument.Add(table3);

                    // Table 4a - waiting times
                    PdfPTable table4a = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    table4a.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    // Empty or "false" (in any case) leaves two blank cells. Any other value goes
                    // to Convert.ToBoolean, which accepts only true or false text and throws
                    // FormatException on anything else; that exception is then rethrown to the
                    // caller.
                    if (!string.IsNullOrEmpty(reportData.WaitingTime) && reportData.WaitingTime.ToLower() != "false")
                    {
                        table4a.AddCell(new Phrase("Waiting Time: " + (Convert.ToBoolean(reportData.WaitingTime) ? "Yes" : "No"), _font1));
                        // An empty charge becomes 0. The ternary mixes int 0 with a decimal, so
                        // its type is decimal: "12.50" prints as 12.50 and an empty string as 0.
                        // Parsing uses the current culture.
                        table4a.AddCell(new Phrase("Waiting Time Charge: " + (string.IsNullOrEmpty(reportData.WaitingTimeCharge) ? 0 : Convert.ToDecimal(reportData.WaitingTimeCharge)).ToString(), _font1));
                    }
                    else
                    {
                        table4a.AddCell(new Phrase(" ", _font1));
                        table4a.AddCell(new Phrase(" ", _font1));
                    }

                    // waste type
                    table4a.AddCell(new Phrase("Waste Type:", _font1));
                    // A confirmed waste type code, when present, takes priority over the booked
                    // WasteTypeCode and its description.
                    if (!string.IsNullOrEmpty(reportData.WasteTypeConfCode))
                        table4a.AddCell(new Phrase(reportData.WasteTypeConfCode + " - " + reportData.WasteTypeConfDesc, _font1));
                    else
                        table4a.AddCell(new Phrase(reportData.WasteTypeCode + " - " + reportData.WasteTypeDescription, _font1));

                    PDFDocument.Add(table4a);

                    // Table 4b - parking tickets
                    PdfPTable table4b = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    table4b.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    // Empty text shows No without parsing; otherwise the value must be true or
                    // false text. The value below follows the same empty-means-0 decimal rule as
                    // the waiting charge.
                    table4b.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(reportData.ParkingTicket) ? (Convert.ToBoolean(reportData.ParkingTicket) ? "Yes" : "No") : "No"), _font1));
                    table4b.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(reportData.ParkingTicketValue) ? 0 : Convert.ToDecimal(reportData.ParkingTicketValue)).ToString(), _font1));
                    table4b.AddCell(new Phrase("Cancelled: " + (reportData.Cancelled ? "Yes" : "No"), _font1));
                    table4b.AddCell(new Phrase("Cancelled Reason: " + reportData.CancelledReason, _font1));
                    PDFDocument.Add(table4b);

                    // table 4c - SKIP NO's - optional
                    var _skipCollectedNo = reportData.SkipCollectedNo;
                    var _skipDeliveredNo = reportData.SkipDeliveredNo;
                    // The row appears only when at least one skip number exists. Both labels are
                    // still printed, so a missing number shows as a bare label.
                    if (!string.IsNullOrEmpty(_skipCollectedNo) || !string.IsNullOrEmpty(_skipDeliveredNo))
                    {
                        PdfPTable table4c = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                        table4c.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                        table4c.AddCell(new Phrase("Skip Col No: " + _skipCollectedNo, _font1));
                        table4c.AddCell(new Phrase("Skip Del No: " + _skipDeliveredNo, _font1));
                        // Two empty cells pad the row to four columns so iText renders it.
                        table4c.AddCell(new Phrase("", _font1));
                        table4c.AddCell(new Phrase("", _font1));
                        PDFDocument.Add(table4c);

                        // gap
                        PDFDocument.Add(new Paragraph(" "));
                    }

                    // TABLE 5 - Tipping info
                    PdfPTable table5 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    table5.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    table5.AddCell(new Phrase("SIC Code: " + reportData.SICCode, _font1));
                    table5.AddCell(new Phrase("EWC Code: " + reportData.EWCCode, _font1));
                    // DefaultCell's Colspan applies only to cells added after it is set. The
                    // disposal site therefore spans columns 3 and 4, and 1+1+2 fills the
                    // four-column row.
                    table5.DefaultCell.Colspan = 2;
                    table5.AddCell(new Phrase("Disposal Site: " + reportData.TipOutletName, _font1));

                    PDFDocument.Add(table5);

                    // TABLE 6 - Weights
                    PdfPTable table6 = PDFBase.CreateTable(new[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    table6.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    table6.AddCell(new Phrase("Gross Weight / Tare Weight / Nett Weight", _font1));
                    // The {0:0} format rounds numeric weights to whole units; for example, gross
                    // 1520.6 prints as 1521.
                    table6.AddCell(new Phrase(string.Format("{0:0} / {1:0} / {2:0}", reportData.TipGross, reportData.TipTare, reportData.TipWeight), _font1));
                    // As in table5, the trailing blank cell spans the last two columns so the row
                    // totals four.
                    table6.DefaultCell.Colspan = 2;
                    table6.AddCell(new Phrase(" ", _font1));

                    PDFDocument.Add(table6);

                    // TABLE 7 - Cost Breakdown
                    if (reportData.CashSale)
                    {
                        // Widths are relative: of the total 85, the leading blank column takes 63
                        // (about 74 percent) and pushes the labels and values to the right edge.
                        // The 1-wide last column is left blank.
                        PdfPTable tableCost1 = PDFBase.CreateTable(new[] { 63f, 7f, 14f, 1f }, 4, 0, "none");
                        tableCost1.SetWidths(new float[] { 63, 7, 14, 1 });

                        string _paymentType = reportData.PaymentTypeString;
                        string _paymentAuthCode = reportData.PaymentAuthenticationCode;

                        tableCost1.AddCell(new Phrase(""));
                        tableCost1.AddCell(new Phrase("Method", _font1));
                        // DefaultCell alignment stays in effect for later cells, so each row below
                        // switches back to left for its label and to right for its value.
                        tableCost1.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        tableCost1.AddCell(new Phrase(string.Format("{0:C}", _paymentType), _font1));
                        tableCost1.AddCell(new Phrase(""));

                        // auth code
                        if (!string.IsNullOrWhiteSpace(_paymentAuthCode))
                        {
                            // The Auth Code row is added only for non-blank codes, giving four
                            // rows (Method, Net, VAT, Total) or five.
                            tableCost1.AddCell(new Phrase(""));
                            tableCost1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            tableCost1.AddCell(new Phrase("Auth Code", _font1));
                            tableCost1.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            tableCost1.AddCell(new Phrase(string.Format("{0:C}", _paymentAuthCode), _font1));
                            tableCost1.AddCell(new Phrase(""));
                        }

                        // Each row adds four cells (blank, label, value, blank), matching the four
                        // columns so every row is complete.
                        tableCost1.AddCell(new Phrase(""));
                        tableCost1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        tableCost1.AddCell(new Phrase("Net", _font1));
                        tableCost1.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        tableCost1.AddCell(new Phrase(string.Format("{0:C}", reportData.PaymentNetIncExtraChrgs), _font1));
                        tableCost1.AddCell(new Phrase(""));

                        tableCost1.AddCell(new Phrase(""));
                        tableCost1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        tableCost1.AddCell(new Phrase("VAT", _font1));
                        tableCost1.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        tableCost1.AddCell(new Phrase(string.Format("{0:C}", reportData.PaymentVATIncExtraChrgs), _font1));
                        tableCost1.AddCell(new Phrase(""));

                        tableCost1.AddCell(new Phrase(""));
                        tableCost1.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        tableCost1.AddCell(new Phrase("Total", _font1));
                        tableCost1.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        tableCost1.AddCell(new Phrase(string.Format("{0:C}", reportData.PaymentTotalIncExtraChrgs), _font1));
                        tableCost1.AddCell(new Phrase(""));

                        PDFDocument.Add(tableCost1);
                    }

                    // TABLE 8
                    PdfPTable table9 = PDFBase.CreateTable(new[] { 100f }, 4, 0, "none");
                    // With one column, each AddCell forms its own full-width row, so the
                    // conditions print as stacked paragraphs.
                    table9.AddCell(new Phrase("**Level Loads ONLY**", _font1Bold));
                    table9.AddCell(new Phrase("The following items are not allowed to be placed in the skip: ", _font1));
                    table9.AddCell(new Phrase("Asbestos, gas bottles, fire extinguishers, aerosols, cylinders of any type, tyres, oil, oil drums, paint tins, fridges, freezers, televisions, monitors, any electrical goods, batteries, any poisonous or polluting substances or containers that have contained those substances.", _font1));
                    table9.AddCell(new Phrase("If any of the above items are found in the skip the hirer will be contacted and asked to collect the items or the hirer will be charged an extra disposal fee. No fires are permitted in the skip. Any damage caused to the skip, excluding normal wear and tear, will be charged to the hirer.", _font1));
                    table9.AddCell(new Phrase("Full terms and conditions are available on our website", _font1Bold));
                    table9.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", _font1));
                    PDFDocument.Add(table9);

                    // TABLE 10 - Addresses
                    PdfPTable table10 = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                    table10.SetWidths(new float[] { 50, 50 });

                    // Two 50/50 columns place the account address beside the delivery address,
                    // with their bold labels in the row above.
                    table10.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table10.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // A null part formats as an empty string, so a missing line leaves a blank
                    // line and the postcode stays last. The account block always has six lines.
                    table10.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                        reportData.AccountName, reportData.AccountAddressLine1, reportData.AccountAddressLine2, reportData.AccountAddressLine3, reportData.AccountAddressLine4, reportData.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    // The delivery block has seven lines, starting with the address number before
                    // the name.
                    table10.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                        reportData.DelliveryAddressNo, reportData.DeliveryAddressName, reportData.DeliveryAddressLine1, reportData.DeliveryAddressLine2, reportData.DeliveryAddressLine3, reportData.DeliveryAddressLine4, reportData.DeliveryAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(table10);

                    // TABLE 11
                    PdfPTable table11 = PDFBase.CreateTable(new[] { 100f }, 4, 0, "none");
                    // A Paragraph can be passed where a Phrase is expected, since it derives from
                    // Phrase.
                    table11.AddCell(new Paragraph("Vehicle: " + reportData.Vehicle, _font1));
                    table11.AddCell(new Paragraph("Driver: " + reportData.Driver, _font1));

                    PDFDocument.Add(table11);

                    // TABLE 12 - Signatures
                    PdfPTable table12 = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                    table12.SetWidths(new float[] { 50f, 50f });
                    // These two name cells form the first row; the signature images or blanks
                    // below form the second.
                    table12.AddCell(new Phrase("Customer: " + reportData.CustomerSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    table12.AddCell(new Phrase("Driver: " + reportData.DriverSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    // PDF Signatures
                    if (reportData.PdfCustomerSignature != null)
                    {
                        // The signature goes in as an image cell, with the BaseColor argument
                        // passed along with the image data.
                        table12.AddCell(Image.GetInstance(reportData.PdfCustomerSignature, BaseColor.BLACK));
                    }
                    else
                    {
                        // The empty phrase holds the customer column, so the driver signature
                        // still lands in the right-hand column.
                        table12.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (reportData.PdfDriverSignature != null)
                    {
                        table12.AddCell(Image.GetInstance(reportData.PdfDriverSignature, BaseColor.BLACK));
                    }
                    else
                    {
                        table12.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(table12);

                    // TABLE 13 - Photos
                    PdfPTable table13 = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                    table13.SetWidths(new float[] { 50, 50 });
                    // The labels form the first row and the photos or blanks the second, in the
                    // same layout as table12.
                    table13.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    table13.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    if (reportData.PdfPhoto1 != null)
                    {
                        table13.AddCell(Image.GetInstance(reportData.PdfPhoto1, BaseColor.BLACK));
                    }
                    else
                    {
                        table13.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (reportData.PdfPhoto2 != null)
                    {
                        table13.AddCell(Image.GetInstance(reportData.PdfPhoto2, BaseColor.BLACK));
                    }
                    else
                    {
                        table13.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    // Company details are read again for every job, so this registration text ends
                    // each job's ticket after the photos.
                    var regNos = string.Format("\r\r\r\r\r{0}. Company Registration: {1}  VAT Registration No: {2} SIC Code 38.11\rEnvironmental Permit number: {3}   Waste Carriers/Brokers Registration: {4} Issued by the Environmental Agency",
                        CompanyInfo.Name,
                        CompanyInfo.LicenceNo,
                        CompanyInfo.VatNo,
                        CompanyInfo.PermitNo,
                        CompanyInfo.WasteCarrierNo);
                    // The cell spans both columns and has no border, making a full-width centred
                    // last row.
                    var regCell = new PdfPCell(new Phrase(regNos, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    regCell.Colspan = 2;
                    regCell.Border = 0;
                    regCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table13.AddCell(regCell);

                    PDFDocument.Add(table13);

                    // Add additional images
                    if (reportData.AssociatedImagesRaw != null)
                    {
                        // Extra images flow two per row in this 50/50 table, each cell holding a
                        // nested one-column table.
                        PdfPTable imagetable = PDFBase.CreateTable(new[] { 50f, 50f }, 4, 0, "none");
                        imagetable.SetWidths(new float[] { 50, 50 });

                        var i = 0;

                        foreach (var imageBytes in reportData.AssociatedImagesRaw)
                        {
                            // A page break is inserted only before the first image, so the images
                            // start on a fresh page. An empty collection causes neither a break
                            // nor any cells.
                            if (i == 0)
                            {
                                PDFDocument.NewPage();
                            }

                            // Each image is wrapped in its own one-column table at 80 percent
                            // width inside its cell. The later ALIGN_CENTER setting replaces the
                            // ALIGN_LEFT set before it.
                            PdfPTable table26 = PDFBase.CreateTable(new[] { 100f }, 4, 0, "none");
                            table26.WidthPercentage = 80;
                            table26.SetWidths(new float[] { 100 });
                            table26.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            table26.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            table26.AddCell(Image.GetInstance(imageBytes));

                            imagetable.AddCell(table26);

                            i++;
                        }
                        // An odd count leaves the last row half full and iText would drop it. For
                        // example, with 3 images the third is paired with a blank cell.
                        if(i % 2 == 1)
                        {
                            imagetable.AddCell("");
                        }

                        PDFDocument.Add(imagetable);
                    }
                }
            }
            catch (Exception ex)
            {
                var test = ex.Message;
                // The bare throw keeps the original stack trace when the exception reaches the
                // caller.
                throw;
            }
        }

        /// <summary>
        /// The handler is created in the constructor and has no reference to a ticket instance, so
        /// the footer depends only on the writer and document passed in.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // The footer is drawn at each page end, including pages filled by earlier jobs.
                RenderFooter(document, writer);
            }
        }

        /// <summary>
        /// Reads CompanyInfo and imgLogo, so it may only run after GenerateReportData has loaded
        /// the logo.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            // Relative widths of 30, 5 and 65 give a logo column, a narrow spacer and a wide
            // column for company text.
            PdfPTable table1 = PDFBase.CreateTable(new[] { 30f, 5f, 65f }, 4, 0, "none");
            table1.SetWidths(new float[] { 30f, 5f, 65f });

            if (imgLogo != null)
            {
                table1.AddCell(imgLogo);
            }
            else
            {
                table1.AddCell(" ");
            }

            table1.AddCell(" ");

            // Alignment is changed only after the logo and spacer cells are added, so only the
            // company text cell is right-aligned and vertically centred.
            table1.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table1.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;

            List<string> headerStrings = new List<string>();

            // Blank or whitespace fields are skipped, so no empty lines appear. For example, a
            // name and postcode with no address lines give two lines.
            if (!string.IsNullOrWhiteSpace(CompanyInfo.Name)) { headerStrings.Add(CompanyInfo.Name); }
            if (!string.IsNullOrWhiteSpace(CompanyInfo.Address1)) { headerStrings.Add(CompanyInfo.Address1); }
            if (!string.IsNullOrWhiteSpace(CompanyInfo.Address2)) { headerStrings.Add(CompanyInfo.Address2); }
            if (!string.IsNullOrWhiteSpace(CompanyInfo.Address3)) { headerStrings.Add(CompanyInfo.Address3); }
            if (!string.IsNullOrWhiteSpace(CompanyInfo.Address4)) { headerStrings.Add(CompanyInfo.Address4); }
            if (!string.IsNullOrWhiteSpace(CompanyInfo.Postcode)) { headerStrings.Add(CompanyInfo.Postcode); }
            if (!string.IsNullOrWhiteSpace(CompanyInfo.Telephone)) { headerStrings.Add("Tel: " + CompanyInfo.Telephone); }
            if (!string.IsNullOrWhiteSpace(CompanyInfo.Fax)) { headerStrings.Add("Fax: " + CompanyInfo.Fax); }

            // The collected lines are joined with return characters into one cell; with no fields
            // at all, the cell is empty.
            table1.AddCell(new Phrase(string.Join("\r", headerStrings), _headerFont));
            PDFDocument.Add(table1);
        }
    }
}
