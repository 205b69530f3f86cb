/*
 * Builds a PDF transfer/advice ticket in memory, with one table per material job in the supplied
 * list. The constructor ties an A4 Document to a PdfWriter over a MemoryStream, so it must run
 * before GeneratePDF. GeneratePDF opens the document, lets GenerateReportData write the content,
 * closes it, and hands back the same stream. GenerateReportData first draws a fixed letterhead at
 * absolute positions on the first page, then adds blank lines so the flowing tables start below
 * it. For each job it then adds a four-column table with job details, a block per item and footer
 * notes, plus a questionnaire table on a new page when one exists.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Web;
using FenbeNia;
using Common = FenbeNia;

namespace Zalronia.Reporting.Modules.Material.Tickets
{
    public class PDFMaterialTicket15 : PDFBase
    {
        /// <summary>
        /// Created in the constructor and read again in GenerateReportData for its DirectContent;
        /// its CloseStream flag decides whether closing the document also closes
        /// DocumentMemoryStream.
        /// </summary>
        PdfWriter pdfWrite;
        Image hi;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Field initializers run at construction and take their size from the inherited
        /// TableContentFontSize; these four fonts are used only by the questionnaire table, where
        /// the italic ones mark answers.
        /// </summary>
        Font TableQuestionnaireDataFont = FontFactory.GetFont(FontFactory.HELVETICA, (float)TableContentFontSize, Font.NORMAL, BaseColor.BLACK);
        Font TableQuestionnaireDataFontBold = FontFactory.GetFont(FontFactory.HELVETICA, (float)TableContentFontSize, Font.BOLD, BaseColor.BLACK);
        Font TableQuestionnaireInputDataFont = FontFactory.GetFont(FontFactory.HELVETICA, (float)TableContentFontSize, Font.ITALIC, BaseColor.BLACK);
        Font TableQuestionnaireYesNoDataFont = FontFactory.GetFont(FontFactory.HELVETICA, (float)TableContentFontSize, Font.ITALIC, BaseColor.BLACK);
        /// <summary>
        /// Document takes margins as left, right, top, bottom, so the paddingRight and paddingTop
        /// arguments are passed in a different order than the parameter list. closeWriterOpen is
        /// stored as CloseStream and copied to the writer, which then closes the stream on
        /// Document.Close when it is true.
        /// </summary>
        public PDFMaterialTicket15(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Setting the paper size.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance binds the writer to the document as a listener; it has to be in place
            // before PDFDocument.Open, or the opened document would have nothing to write through.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Sets the report title through the base type name, so the value is shared by every
        /// instance, then runs open, generate, close in that order. data and Sender must be
        /// non-null, since both are dereferenced in GenerateReportData.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<Common.MaterialJobHelper.MaterialJobDetails> data, FenbeNia.CompanyInformation Sender)
        {
            // reportTitle
            PDFBase.ReportTitle = reportTitle;

            // Creating the document.
            PDFDocument.Open();

            // Generation of the document.
            GenerateReportData(data, Sender);

            // Closing the document.
            PDFDocument.Close();

            // When the writer leaves the stream open, it is rewound so the caller reads from the
            // first byte. When the writer closed it, setting Position on a closed MemoryStream
            // would throw, so it is left alone.
            if (!CloseStream) { DocumentMemoryStream.Position = 0; }

            // Returning the memory stream.
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes every page of the report. The letterhead goes straight onto the current page's
        /// content layer, and each job's table goes into the document flow. Content added through
        /// PDFDocument.Add wraps onto new pages, while the absolute letterhead is drawn once only.
        /// </summary>
        private void GenerateReportData(List<Common.MaterialJobHelper.MaterialJobDetails> data, FenbeNia.CompanyInformation Sender)
        {
            // DirectContent draws at absolute page coordinates in points from the bottom-left
            // corner (A4 is 595 by 842) and does not move the flowing text cursor. Because this
            // runs right after Open, everything drawn through cb lands on the first page.
            PdfContentByte cb = pdfWrite.DirectContent;

            // Create a ColumnText object not linked to a document!
            ColumnText ct = new ColumnText(cb);

            // A null result from the inherited helper simply skips the logo below.
            hi = TransalateImageUrlToImage(Sender.ImgTicketUrl);
            // Value text uses the 7pt normal font, labels the 7pt bold, the weight and quantity
            // labels bold grey, and the ticket heading 9pt bold.
            Font BTableHeaderBoldLeftFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
            Font RTableHeaderBoldLeftFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK);
            Font RTableHeaderBoldLeftFontGray = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.GRAY);
            Font FLTableHeaderBoldLeftFont = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);
            if (hi != null)
            {
                // The lower-left corner sits at (20, 730). ScaleToFit keeps the aspect ratio
                // inside a 555 by 94 box, so the logo stays between y 730 and 824, above the
                // address line drawn at 717 to 725.
                hi.SetAbsolutePosition(20, 730);
                hi.ScaleToFit(555, 94);
                cb.AddImage(hi);
            }

            ct = new ColumnText(cb);
            Phrase myText = new Phrase("Northfield Quarries Plc    Northfield Sand Pit    Example Road    Exampleton    Exampleshire    AB1 2CD    Tel:(01000) 000000    Email: enquiries@northfield-quarries.example", RTableHeaderBoldLeftFont);
            // The column is 550 wide and 8 high with 8pt leading, so only one centred line fits.
            // Text that does not fit is not drawn by Go.
            ct.SetSimpleColumn(myText, 20, 717, 570, 725, 8, Element.ALIGN_CENTER);
            ct.Go();

            ct = new ColumnText(cb);
            // The verbatim interpolated string holds a real line break, giving two lines, and the
            // 22-point-high column with 10pt leading below has room for both.
            Phrase phFtext = new Phrase($@"Registered Waste Carrier No. {Sender.WasteCarrierNo}
Site Permits: {Sender.PermitNo}", RTableHeaderBoldLeftFont);
            ct.SetSimpleColumn(phFtext, 20, 690, 400, 712, 10, Element.ALIGN_LEFT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase phrase = new Phrase("Company Registration No. 0000000", RTableHeaderBoldLeftFont);
            // Shares the vertical band 690–712 with the left-hand column, which ends at x 400
            // where this right-aligned one begins.
            ct.SetSimpleColumn(phrase, 400, 690, 570, 712, 10, Element.ALIGN_RIGHT);
            ct.Go();

            ct = new ColumnText(cb);
            Phrase phrase1 = new Phrase("CONTROL WASTE TRANSFER NOTE/ADVICE NOTE", FLTableHeaderBoldLeftFont);
            ct.SetSimpleColumn(phrase1, 20, 665, 570, 675, 10, Element.ALIGN_CENTER);
            ct.Go();

            // Direct-content drawing does not advance the flow, so nine blank lines push the first
            // table down below the heading. This padding is added once and affects only the first
            // page.
            PDFDocument.Add(new Paragraph("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n"));

            foreach (var job in data)
            {
                // The float[4] gives four columns, and SetTotalWidth sets them to 85, 220, 110 and
                // 150 points, 565 in total. Every row below must be filled with cells whose
                // colspans add up to four.
                var jobDataTable = CreateTable(new float[4], 5f, 0f, "none");
                jobDataTable.SetTotalWidth(new[] { 85f, 220f, 110f, 150f });
                // Each AddCell(Phrase) copies the current DefaultCell settings, so the layout
                // depends on changing Colspan, Rowspan and alignment between calls, as is done
                // throughout.
                jobDataTable.DefaultCell.Colspan = 1;
                jobDataTable.DefaultCell.Rowspan = 1;
                jobDataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                jobDataTable.AddCell(new Phrase("CUSTOMER NO", RTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase(job.AccountNo, BTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase("CONVEYANCE NOTE", RTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase(job.TicketNo, BTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase("CUSTOMER NAME", RTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase(job.AccountName, BTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase("DATE & TIME OF LOADING", RTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase($@"{job.Date} {job.Time}", BTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase("CUST ORDER NO", RTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase(job.CustomerOrderNo, BTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase("ORDER NO", RTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase(job.OrderNo, BTableHeaderBoldLeftFont));
                // ADDRESS and its value each span three rows in columns 1 and 2. Tracing it,
                // VEHICLE and its value fill row 4's columns 3–4, DRIVERS NAME row 5's, and the
                // two empty cells row 6's, which closes the block.
                jobDataTable.DefaultCell.Rowspan = 3;
                jobDataTable.AddCell(new Phrase("ADDRESS", RTableHeaderBoldLeftFont));

                // Only non-blank address parts are collected, so missing lines leave no gaps. If
                // every part is blank, the joined cell is empty.
                var addresses = new List<string>();
                if (!string.IsNullOrWhiteSpace(job.DelliveryAddressNo))
                {
                    addresses.Add(job.DelliveryAddressNo);
                }
                if (!string.IsNullOrWhiteSpace(job.DeliveryAddressName))
                {
                    addresses.Add(job.DeliveryAddressName);
                }
                if (!string.IsNullOrWhiteSpace(job.DeliveryAddressLine1))
                {
                    addresses.Add(job.DeliveryAddressLine1);
                }
                if (!string.IsNullOrWhiteSpace(job.DeliveryAddressLine2))
                {
                    addresses.Add(job.DeliveryAddressLine2);
                }
                if (!string.IsNullOrWhiteSpace(job.DeliveryAddressLine3))
                {
                    addresses.Add(job.DeliveryAddressLine3);
                }
                if (!string.IsNullOrWhiteSpace(job.DeliveryAddressLine4))
                {
                    addresses.Add(job.DeliveryAddressLine4);
                }
                if (!string.IsNullOrWhiteSpace(job.DeliveryAddressPostcode))
                {
                    addresses.Add(job.DeliveryAddressPostcode);
                }
                // Each part goes on its own line within the single spanning cell.
                jobDataTable.AddCell(new Phrase(string.Join("\r\n", addresses), BTableHeaderBoldLeftFont));
                jobDataTable.DefaultCell.Rowspan = 1;
                jobDataTable.AddCell(new Phrase("VEHICLE", RTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase(job.Vehicle, BTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase("DRIVERS NAME", RTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase(job.Driver, BTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase(""));
                jobDataTable.AddCell(new Phrase(""));

                // Every item appends its own block of rows to the same job table, repeating the
                // job-level haulier and signer fields. With no items, the table holds only the job
                // header and footer notes. JobItems must be non-null.
                foreach (var item in job.JobItems)
                {
                    jobDataTable.AddCell(new Phrase("MATERIAL CODE", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(item.ProductCode, BTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase("AREA CODE", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(item.AreaCode, BTableHeaderBoldLeftFont));

                    jobDataTable.AddCell(new Phrase("MATERIAL", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(item.Product, BTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase("AREA DESCRIPTION", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(item.AreaDescription, BTableHeaderBoldLeftFont));

                    jobDataTable.AddCell(new Phrase("EWC CODE", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(item.EwcCode, BTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase("RADIAL", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(item.ZoneDistance, BTableHeaderBoldLeftFont));

                    jobDataTable.AddCell(new Phrase("EWC DESCRIPTION", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(item.EwcDescription, BTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase("SIC CODE", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(item.SICCode, BTableHeaderBoldLeftFont));

                    jobDataTable.AddCell(new Phrase("UNIT", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(item.UnitOfSale, BTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase("SIC DESCRIPTION", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(item.SICCodeDescription, BTableHeaderBoldLeftFont));

                    jobDataTable.AddCell(new Phrase("HAULIER NO", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(job.HaulierCode, BTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase("", BTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase("", BTableHeaderBoldLeftFont));

                    jobDataTable.AddCell(new Phrase("HAULIER", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(job.Haulier, BTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase("WEIGHT/METRE/LOADS", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase("", BTableHeaderBoldLeftFont));

                    // This row's last two columns are filled by the GROSS pair or by blanks below.
                    jobDataTable.AddCell(new Phrase("WASTE CARRIER NO", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(job.SupplierLicense, BTableHeaderBoldLeftFont));

                    // The unit test is case-insensitive through ToUpper: "kg" shows the gross
                    // label and value, while "TONNE" or an empty unit gives two empty cells so the
                    // row still has four. The same check drives the TARE and NET WEIGHT rows.
                    if (!string.IsNullOrEmpty(item.UnitOfSale) && item.UnitOfSale.ToUpper() == "KG")
                    {
                        jobDataTable.AddCell(new Phrase("GROSS", RTableHeaderBoldLeftFontGray));
                        // A null weight shows as empty; otherwise the number is written with the
                        // current culture's ToString.
                        jobDataTable.AddCell(new Phrase((item.GrossWeight.HasValue ? item.GrossWeight.ToString() : ""), BTableHeaderBoldLeftFont));
                    }
                    else
                    {
                        jobDataTable.AddCell(new Phrase("", RTableHeaderBoldLeftFontGray));
                        jobDataTable.AddCell(new Phrase("", BTableHeaderBoldLeftFont));
                    }

                    jobDataTable.AddCell(new Phrase("TIME ON SITE", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(item.TimeOnSite, BTableHeaderBoldLeftFont));

                    if (!string.IsNullOrEmpty(item.UnitOfSale) && item.UnitOfSale.ToUpper() == "KG")
                    {
                        jobDataTable.AddCell(new Phrase("TARE", RTableHeaderBoldLeftFontGray));
                        jobDataTable.AddCell(new Phrase((item.TareWeight.HasValue ? item.TareWeight.ToString() : ""), BTableHeaderBoldLeftFont));
                    }
                    else
                    {
                        jobDataTable.AddCell(new Phrase("", RTableHeaderBoldLeftFontGray));
                        jobDataTable.AddCell(new Phrase("", BTableHeaderBoldLeftFont));
                    }

                    jobDataTable.AddCell(new Phrase("TIME OFF SITE", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(item.TimeOffSite, BTableHeaderBoldLeftFont));

                    if (!string.IsNullOrEmpty(item.UnitOfSale) && item.UnitOfSale.ToUpper() == "KG")
                    {
                        jobDataTable.AddCell(new Phrase("NET WEIGHT", RTableHeaderBoldLeftFontGray));
                        jobDataTable.AddCell(new Phrase((item.NetWeight.HasValue ? item.NetWeight.ToString() : ""), BTableHeaderBoldLeftFont));
                    }
                    else
                    {
                        jobDataTable.AddCell(new Phrase("", RTableHeaderBoldLeftFontGray));
                        jobDataTable.AddCell(new Phrase("", BTableHeaderBoldLeftFont));
                    }

                    // Two empty cells put QUANTITY in columns 3–4 of this row.
                    jobDataTable.AddCell(new Phrase("", BTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase("", BTableHeaderBoldLeftFont));

                    jobDataTable.AddCell(new Phrase("QUANTITY", RTableHeaderBoldLeftFontGray));
                    jobDataTable.AddCell(new Phrase((item.Qty.HasValue ? item.Qty.ToString() : ""), BTableHeaderBoldLeftFont));

                    // At colspan 2 the two signature headings share one row, two columns each.
                    jobDataTable.DefaultCell.Colspan = 2;
                    jobDataTable.AddCell(new Phrase("DRIVERS SIGNATURE", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase("CUSTOMERS SIGNATURE (must be obtained)", RTableHeaderBoldLeftFont));
                    jobDataTable.DefaultCell.Colspan = 1;
                    // Builds one row: driver "Signed By:" label and name, then the customer
                    // "Signed By:" label and the name chosen below.
                    jobDataTable.AddCell(new Phrase("Signed By:", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(job.Driver, BTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase("Signed By:", RTableHeaderBoldLeftFont));

                    // The trimmed activity code picks the "From" fields when it is exactly "W" or
                    // "I" (" W " counts, "w" does not). Any other code, or none, uses the "To"
                    // fields.
                    if (!string.IsNullOrEmpty(job.OutletActivityCode) && (job.OutletActivityCode.Trim() == "W" || job.OutletActivityCode.Trim() == "I"))
                    {
                        jobDataTable.AddCell(new Phrase(job.FromCustomerSignedBy, BTableHeaderBoldLeftFont));
                    }
                    else
                    {
                        jobDataTable.AddCell(new Phrase(job.ToCustomerSignedBy, BTableHeaderBoldLeftFont));
                    }

                    jobDataTable.DefaultCell.Colspan = 2;
                    // Each signature cell spans two columns and five rows, so the driver's and
                    // customer's signatures sit side by side across the full width.
                    jobDataTable.DefaultCell.Rowspan = 5;

                    // For a "W" or "I" job with no From driver signature, the else-if still falls
                    // through to the To signature when one exists; only when neither applies is a
                    // placeholder used.
                    if (!string.IsNullOrEmpty(job.OutletActivityCode) && (job.OutletActivityCode.Trim() == "W" || job.OutletActivityCode.Trim() == "I") && job.PdfFromDriverSignature != null)
                    {
                        jobDataTable.AddCell(Image.GetInstance(job.PdfFromDriverSignature, BaseColor.RED));
                    }
                    else if (job.PdfToDriverSignature != null)
                    {
                        jobDataTable.AddCell(Image.GetInstance(job.PdfToDriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        // A single space keeps the two-column slot filled when no signature image
                        // exists, so the grid stays aligned.
                        jobDataTable.AddCell($" ");
                    }

                    if (!string.IsNullOrEmpty(job.OutletActivityCode) && (job.OutletActivityCode.Trim() == "W" || job.OutletActivityCode.Trim() == "I") && job.PdfFromCustomerSignature != null)
                    {
                        jobDataTable.AddCell(Image.GetInstance(job.PdfFromCustomerSignature, BaseColor.RED));
                    }
                    else if (job.PdfToCustomerSignature != null)
                    {
                        jobDataTable.AddCell(Image.GetInstance(job.PdfToCustomerSignature, BaseColor.RED));
                    }
                    else
                    {
                        jobDataTable.AddCell($" ");
                    }

                    // Same test as the signer choice above. Although it depends only on the job,
                    // it is evaluated once per item and controls the disposal-site cells below.
                    bool inWOItem = (!string.IsNullOrEmpty(job.OutletActivityCode) && (job.OutletActivityCode.Trim() == "W" || job.OutletActivityCode.Trim() == "I"));

                    jobDataTable.DefaultCell.Rowspan = 1;
                    // Colspan is still 2 here, so the label and DISPOSAL SITE (or a blank) make
                    // one row, and the VAT number with a blank make the next.
                    jobDataTable.AddCell(new Phrase("CASH SALE INVOICE/RECEIPT", RTableHeaderBoldLeftFont));
                    if (inWOItem)
                    {
                        jobDataTable.AddCell(new Phrase("DISPOSAL SITE", RTableHeaderBoldLeftFont));
                    }
                    else
                    {
                        jobDataTable.AddCell(new Phrase(""));
                    }
                    jobDataTable.AddCell(new Phrase($"VAT Number {Sender.VatNo}", BTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(""));

                    // From here each row is label, value, then either one outlet cell spanning the
                    // last two columns or two blanks. Both fill the four columns.
                    jobDataTable.DefaultCell.Colspan = 1;
                    // A null UnitOfSale concatenates as empty, leaving just "RATE PER ".
                    jobDataTable.AddCell(new Phrase("RATE PER " + item.UnitOfSale, RTableHeaderBoldLeftFont));
                    // Prices appear only for cash sales and use the "C" format, so the symbol and
                    // decimals come from the current thread culture. Otherwise the cell is blank.
                    jobDataTable.AddCell(new Phrase((job.CashSale ? String.Format("{0:C}", item.UnitPrice) : ""), BTableHeaderBoldLeftFont));

                    if (inWOItem)
                    {
                        jobDataTable.DefaultCell.Colspan = 2;
                        jobDataTable.AddCell(new Phrase(job.OutletInvoiceName, BTableHeaderBoldLeftFont));
                        jobDataTable.DefaultCell.Colspan = 1;
                    }
                    else
                    {
                        jobDataTable.AddCell(new Phrase(""));
                        jobDataTable.AddCell(new Phrase(""));
                    }

                    jobDataTable.AddCell(new Phrase("NET VALUE", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase((job.CashSale ? String.Format("{0:C}", item.PaymentAmount) : ""), BTableHeaderBoldLeftFont));

                    if (inWOItem)
                    {
                        jobDataTable.DefaultCell.Colspan = 2;
                        jobDataTable.AddCell(new Phrase(job.OutletAddress1, BTableHeaderBoldLeftFont));
                        jobDataTable.DefaultCell.Colspan = 1;
                    }
                    else
                    {
                        jobDataTable.AddCell(new Phrase(""));
                        jobDataTable.AddCell(new Phrase(""));
                    }

                    jobDataTable.AddCell(new Phrase("VAT", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase((job.CashSale ? String.Format("{0:C}", item.PaymentVAT) : ""), BTableHeaderBoldLeftFont));

                    if (inWOItem)
                    {
                        jobDataTable.DefaultCell.Colspan = 2;
                        jobDataTable.AddCell(new Phrase(job.OutletPostCode, BTableHeaderBoldLeftFont));
                        jobDataTable.DefaultCell.Colspan = 1;
                    }
                    else
                    {
                        jobDataTable.AddCell(new Phrase(""));
                        jobDataTable.AddCell(new Phrase(""));
                    }

                    jobDataTable.AddCell(new Phrase("TOTAL", RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase((job.CashSale ? String.Format("{0:C}", item.PaymentTotal) : ""), BTableHeaderBoldLeftFont));

                    jobDataTable.AddCell(new Phrase(""));
                    jobDataTable.AddCell(new Phrase(""));

                    // The table is only added to the document after the item loop, so these empty
                    // paragraphs land in the flow ahead of it, one per item.
                    PDFDocument.Add(new Paragraph(""));
                }

                // The footer notes each span all four columns, centred, and these settings are not
                // reset because the table is finished after them.
                jobDataTable.DefaultCell.Colspan = 4;
                jobDataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                jobDataTable.AddCell(new Phrase("NOTE: CUSTOMERS ORDERING VEHICLES OFF THE ROAD DO SO AT THEIR OWN RISK AND RESPONSIBILITY", RTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase("TITLE FOR THESE GOODS WILL NOT PASS UNTIL PAYMENT HAS BEEN RECEIVED IN FULL", RTableHeaderBoldLeftFont));
                jobDataTable.AddCell(new Phrase("CE MARKS AND DOP'S WHERE APPLICABLE ARE AVAILABLE AT www.northfield-quarries.example\r\nRECYCLED AGGREGATES SUPPLIED ARE PRODUCED UNDER A QUALITY MANAGEMENT SCHEME CONFORMING TO THE WRAP\r\nAGGREGATES QUALITY PROTOCOL", RTableHeaderBoldLeftFont));
                // The verbatim string keeps its line break, so this note prints on two lines.
                jobDataTable.AddCell(new Phrase(@"I CONFIRM THAT I HAVE FULLFILLED MY DUTY TO APPLY THE WASTE HIERARCHY AS REQUIRED BY REGULATION 12 OF THE WASTE
(ENGLAND AND WALES) REGULATIONS 2011", RTableHeaderBoldLeftFont));

                // For the first job the table follows the padding. Later jobs follow the previous
                // content directly, with no page break unless a questionnaire came before.
                PDFDocument.Add(jobDataTable);

                // A missing questionnaire, or one with no questions, adds nothing. When
                // Questionnaire is set, Questions must be non-null.
                if (job.Questionnaire != null && job.Questionnaire.Questions.Count > 0)
                {
                    // The questionnaire always starts on a fresh page. The next job's table then
                    // continues on the same page after it.
                    PDFDocument.NewPage();
                    jobDataTable = CreateTable(new float[4], 5f, 0f, "none");
                    jobDataTable.SetTotalWidth(new[] { 85f, 220f, 110f, 150f });

                    jobDataTable.DefaultCell.Colspan = 4;
                    jobDataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                    // A centred heading across all four columns, then the title and a blank at two
                    // columns each, make the first two rows.
                    jobDataTable.AddCell(new Phrase($"Questionnaire", RTableHeaderBoldLeftFont));
                    jobDataTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    jobDataTable.DefaultCell.Colspan = 2;
                    jobDataTable.AddCell(new Phrase(job.Questionnaire.Title, RTableHeaderBoldLeftFont));
                    jobDataTable.AddCell(new Phrase(""));

                    foreach (var quest in job.Questionnaire.Questions)
                    {
                        // QuestionPrint is preferred. Otherwise QuestionRaw is used with <br/>
                        // removed, and italic and bold tags are then stripped either way. For
                        // example, "Is <b>load</b> sheeted?<br/>" becomes "Is load sheeted?".
                        // QuestionRaw must be non-null when QuestionPrint is empty.
                        string question = !string.IsNullOrEmpty(quest.QuestionPrint) ? quest.QuestionPrint : quest.QuestionRaw.Replace(@"<br/>", "");
                        question = question.Replace("<i>", "");
                        question = question.Replace("</i>", "");
                        question = question.Replace("<b>", "");
                        question = question.Replace("</b>", "");
                        // Colspan is 2 here, so an input question fills one row with a blank
                        // partner, and its answer (or "no text" when empty) sits on the row below.
                        if (quest.AnswerType == QuestionnaireHelper.Question.AnswerTypes.Input)
                        {
                            jobDataTable.AddCell(new Phrase(question, TableQuestionnaireDataFont));
                            jobDataTable.AddCell(new Phrase(""));
                            jobDataTable.AddCell(new Phrase((!string.IsNullOrEmpty(quest.Answer) ? quest.Answer : @"no text"), TableQuestionnaireInputDataFont));
                            jobDataTable.AddCell(new Phrase(""));
                        }
                        else
                        {
                            // Other answer types put question and answer side by side on one row.
                            // "0" prints as No and "1" as Yes, and any other value passes through
                            // unchanged.
                            var answer = quest.Answer;
                            switch (quest.Answer)
                            {
                                case "0":
                                    answer = "No";
                                    break;
                                case "1":
                                    answer = "Yes";
                                    break;
                            }
                            jobDataTable.AddCell(new Phrase(question, TableQuestionnaireDataFont));
                            jobDataTable.AddCell(new Phrase(answer, TableQuestionnaireYesNoDataFont));
                        }
                    }

                    // Added after the job table, so each job's questionnaire directly follows its
                    // own ticket.
                    PDFDocument.Add(jobDataTable);
                }
            }
        }
    }
}
