/*
 * Builds an A4 PDF of skip job tickets in memory with iTextSharp, one ticket block per
 * SkipJobDetails item. The constructor creates the document, a writer bound to a MemoryStream, and
 * the page event handler. GeneratePDF then stores the company details, opens the document, has
 * GenerateReportData add each ticket's tables in a fixed order, and closes the document. The
 * finished stream is returned, rewound only when the writer has left it open. Tickets run on one
 * after another with no forced page break, so a new page starts only when content overflows.
 */
using FenbeNia;
using System;
using System.Collections.Generic;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html;
using FenbeNia.Transactions;
using System.IO;
using static FenbeNia.SkipJobHelper;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class PDFSkipTicket2 : PDFBase
    {
        /// <summary>
        /// Pdf Writer
        /// </summary>
        PdfWriter pdfWrite;

        /// <summary>
        /// Company Information
        /// </summary>
        private CompanyInformation CompanyInfo;

        private BaseColor textColor = BaseColor.BLACK;


        /// <summary>
        /// Set this before GeneratePDF: only "&lt;br/&gt;" and "&lt;br /&gt;" become line breaks,
        /// any other markup is printed as written, and the empty default gives an empty centred
        /// cell on every ticket.
        /// </summary>
        public string DeclarationText = "";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="paddingLeft">Padding Left</param>
        /// <param name="paddingTop">Padding Top</param>
        /// <param name="paddingRight">Padding Right</param>
        /// <param name="paddingBottom">Padding Bottom</param>
        public PDFSkipTicket2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // The constructor takes left, top, right, bottom, but Document expects left, right,
            // top, bottom, so the arguments are reordered here to put each margin on the right
            // side.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new System.IO.MemoryStream();
            // The writer is held per instance; the page events use the writer they are given.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The handler is called for every page the writer starts and ends, so the header and
            // footer repeat on each page, including pages created when a ticket overflows.
            pdfWrite.PageEvent = new itsEvents();

            // When the flag is true, the writer closes the MemoryStream as Document.Close runs.
            // The caller then gets a closed stream whose ToArray still works but whose Position
            // can't be set.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Generate PDF Document
        /// </summary>
        /// <param name="reportTitle">Report Title</param>
        /// <param name="data">Data</param>
        /// <param name="companyInfo">Company Information</param>
        /// <returns></returns>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobDetails> data, CompanyInformation companyInfo)
        {
            // Set Title
            PDFBase.ReportTitle = reportTitle;
            // GenerateReportData reads CompanyInfo for the ticket image and the footer, so it must
            // be set before any ticket is built. A null companyInfo fails on the first ticket, but
            // only if data has items.
            this.CompanyInfo = companyInfo;

            // Open Document
            PDFDocument.Open();

            // Content can only be added between Open and Close. An empty list adds nothing, and
            // iTextSharp throws on Close when a document has no pages.
            GenerateReportData(data);

            // Close The Document
            PDFDocument.Close();

            // Position can only be reset on a stream that is still open. Rewinding lets the caller
            // read from the start without seeking.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            // Return the generated memory stream
            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<SkipJobDetails> data)
        {
            // Any exception thrown while building a ticket is passed on to the caller.
            try
            {

                foreach (SkipJobDetails skipDetail in data)
                {
                    // The same URL is translated again for every ticket, giving each header row
                    // its own image instance.
                    iTextSharp.text.Image img = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                    PdfPTable table = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");

                    // SetWidths needs one entry per column, so this table has four equal columns,
                    // each taking a quarter of the width.
                    table.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    table.AddCell(new Phrase("\r\r\r\rType: " + skipDetail.Type, FontFactory.GetFont("Helvetica", 9, (int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));
                    table.AddCell(new Phrase("\r\r\r\rOrder No: " + skipDetail.OrderNo, FontFactory.GetFont("Helvetica", 9, (int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));
                    table.AddCell(new Phrase("\r\r\r\rTicket No: " + skipDetail.TicketNo, FontFactory.GetFont("Helvetica", 9, (int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));
                    
                    // The image is the fourth cell, which completes the single header row after
                    // the type, order number and ticket number cells.
                    table.AddCell(img);
                    this.PDFDocument.Add(table);
                    this.PDFDocument.Add(new Paragraph(" "));


                    // create a new small font instance for table
                    Font smallFont = FontFactory.GetFont("Helvetica", 7, (int)System.Drawing.FontStyle.Regular, BaseColor.BLACK);
                    PdfPTable table2 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    table2.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    // True prints "Cash or Card" and false prints "No".
                    table2.AddCell(new Phrase("Cash Sale: " + (skipDetail.CashSale ? "Cash or Card" : "No"), smallFont));
                    table2.AddCell(new Phrase("Date: " + skipDetail.Date, smallFont));

                    // IsProductExchange is nullable, and null counts as not exchanged. For
                    // example, a product "A" exchanged for "B" prints "Product: A Exchanged For
                    // B".
                    if (skipDetail.IsProductExchange.HasValue && skipDetail.IsProductExchange.Value)
                        table2.AddCell(new Phrase("Product: " + skipDetail.ProductCode + " Exchanged For " + skipDetail.TempPEProduct, smallFont));
                    else
                        table2.AddCell(new Phrase("Product: " + skipDetail.ProductCode, smallFont));

                    table2.AddCell(new Phrase("Customer Order No: " + skipDetail.CustomerOrderNo, smallFont));

                    this.PDFDocument.Add(table2);
                    this.PDFDocument.Add(new Paragraph(" "));


                    PdfPTable table3 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    table3.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    table3.AddCell(new Phrase("Time On Site: " + skipDetail.TimeOnSite, smallFont));
                    table3.AddCell(new Phrase("Time Complete: " + skipDetail.TimeComplete, smallFont));
                    table3.AddCell(new Phrase("Waste Type Code\rWaste Type Confirmed:", smallFont));
                    // Two lines face the two labels in the previous cell: first the waste type EWC
                    // code and code, then the confirmed EWC code and description.
                    table3.AddCell(new Phrase(skipDetail.WasteTypeEWCCode + " - " + skipDetail.WasteTypeCode + "\r" + skipDetail.WasteTypeConfEWCCode + " - " + skipDetail.WasteTypeConfDesc, smallFont));

                    this.PDFDocument.Add(table3);
                    this.PDFDocument.Add(new Paragraph(" "));


                    PdfPTable table4 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    table4.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    bool hasData1 = false;
                    bool hasData2 = false;

                    // Convert.ToBoolean accepts only "True" or "False" (any case, surrounding
                    // whitespace ignored). Any other non-empty text throws FormatException, which
                    // is passed on to the caller.
                    if ((!string.IsNullOrEmpty(skipDetail.WaitingTime)) && Convert.ToBoolean(skipDetail.WaitingTime))
                    {
                        table4.AddCell(new Phrase("Waiting Time: " + (string.IsNullOrEmpty(skipDetail.WaitingTime) ? "No" : (Convert.ToBoolean(skipDetail.WaitingTime) ? "Yes" : "No")), smallFont));
                        // An empty charge prints 0. Otherwise Convert.ToDecimal parses with the
                        // current culture and keeps the given scale, so "12.50" prints as 12.50,
                        // and non-numeric text throws.
                        table4.AddCell(new Phrase("Waiting Time Charge: " + ((string.IsNullOrEmpty(skipDetail.WaitingTimeCharge) ? 0 : Convert.ToDecimal(skipDetail.WaitingTimeCharge)).ToString()), smallFont));
                        hasData1 = true;
                    }

                    // Each of the two optional sections adds exactly two cells, half of the
                    // four-column row.
                    if (skipDetail.Cancelled == true)
                    {
                        table4.AddCell(new Phrase("Cancelled: " + (skipDetail.Cancelled ? "Yes" : "No"), smallFont));
                        table4.AddCell(new Phrase("Cancelled Reason: " + skipDetail.CancelledReason, smallFont));
                        hasData2 = true;
                    }

                    // iTextSharp does not draw a row with fewer cells than columns, so a missing
                    // half is padded with two blank cells. For example, waiting time "True" and
                    // not cancelled gives two waiting cells plus two blanks. When neither section
                    // applies, the table and its spacer are left out.
                    if(hasData1 || hasData2)
                    {
                        if(!hasData1)
                        {
                            table4.AddCell(new Phrase(" ", smallFont));
                            table4.AddCell(new Phrase(" ", smallFont));
                        }

                        if (!hasData2)
                        {
                            table4.AddCell(new Phrase(" ", smallFont));
                            table4.AddCell(new Phrase(" ", smallFont));
                        }

                        this.PDFDocument.Add(table4);
                        this.PDFDocument.Add(new Paragraph(" "));
                    }



                    PdfPTable table5 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    table5.SetWidths(new float[] { 20f, 20f, 20f, 20f });                    
                    table5.AddCell(new Phrase("Tip Location: " + skipDetail.TipOutletCode, smallFont));
                    // ToString uses the current culture's number format.
                    table5.AddCell(new Phrase("Tip Weight: " + skipDetail.TipWeight.ToString(), smallFont));
                    table5.AddCell(new Phrase("Tip Qty: " + skipDetail.TipQty.ToString(), smallFont));
                    table5.AddCell(new Phrase("Tip TicketNo: " + skipDetail.TipTicketNo, smallFont));

                    this.PDFDocument.Add(table5);
                    this.PDFDocument.Add(new Paragraph(" "));
                    this.PDFDocument.Add(new Paragraph(" "));




                    // Two equal columns: the first row holds the two bold headings, the second
                    // holds the matching address blocks.
                    PdfPTable table6 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    table6.SetWidths(new float[] { 50f, 50f });
                    table6.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, (int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));
                    table6.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, (int)System.Drawing.FontStyle.Bold, BaseColor.BLACK)));
                    // string.Format turns null arguments into empty strings, so missing address
                    // lines show up as blank lines and the block always has six lines.
                    table6.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", skipDetail.AccountName, skipDetail.AccountAddressLine1, skipDetail.AccountAddressLine2, skipDetail.AccountAddressLine3, skipDetail.AccountAddressLine4, skipDetail.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, (int)System.Drawing.FontStyle.Regular, BaseColor.BLACK)));
                    // The delivery block has seven lines, starting with the delivery number before
                    // the name.
                    table6.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", skipDetail.DelliveryAddressNo, skipDetail.DeliveryAddressName, skipDetail.DeliveryAddressLine1, skipDetail.DeliveryAddressLine2, skipDetail.DeliveryAddressLine3, skipDetail.DeliveryAddressLine4, skipDetail.DeliveryAddressPostcode), FontFactory.GetFont("Helvetica", 9, (int)System.Drawing.FontStyle.Regular, BaseColor.BLACK)));

                    this.PDFDocument.Add(table6);

                    this.PDFDocument.Add(new Paragraph(" "));


                    PdfPTable table7 = PDFBase.CreateTable(new float[] { 50f, 50f}, 4f, 0f, "none");
                    // The inner table is placed as the left cell of table7, giving label and value
                    // pairs for vehicle, driver and SIC code.
                    PdfPTable subtable7 = PDFBase.CreateTable(new float[] { 30f, 70f }, 4f, 0f, "none");
                    
                    subtable7.AddCell(new Paragraph("Vehicle: ", smallFont));
                    subtable7.AddCell(new Paragraph(skipDetail.Vehicle, smallFont));
                    subtable7.AddCell(new Paragraph("Driver: ", smallFont));
                    subtable7.AddCell(new Paragraph(skipDetail.Driver, smallFont));
                    subtable7.AddCell(new Paragraph("Sic Code: ", smallFont));
                    subtable7.AddCell(new Paragraph(skipDetail.SICCode, smallFont));

                    table7.AddCell(subtable7);

                    PdfPTable subtable7_2 = PDFBase.CreateTable(new float[] { 50f, 50f}, 4f, 0f, "none");

                    // Each parsed entry becomes a label cell and a value cell, so each entry forms
                    // one row of the right-hand inner table. An empty result leaves that inner
                    // table without cells.
                    Dictionary<string, decimal> allocation = TransactionBase.ParseWasteAllocationStringWithDecimals(skipDetail.WasteAllocation);
                    foreach (KeyValuePair<string, decimal> allocated in allocation)
                    {
                        subtable7_2.AddCell(new Paragraph(allocated.Key + ": ", smallFont));
                        subtable7_2.AddCell(new Paragraph(allocated.Value.ToString(), smallFont));
                    }

                    table7.AddCell(subtable7_2);

                    this.PDFDocument.Add(table7);

                    this.PDFDocument.Add(new Paragraph(" "));

                    // Declaration Text
                    PdfPTable tableText = PDFBase.CreateTable(new float[] { 100f }, 4f, 0f, "none");
                    // The same DeclarationText is repeated on every ticket, with each recognised
                    // break tag turned into a newline.
                    PdfPCell txtCell = new PdfPCell(new Phrase(DeclarationText.Replace("<br/>", "\n").Replace("<br />", "\n"), ug));
                    txtCell.Border = 0;
                    txtCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                    tableText.AddCell(txtCell);

                    this.PDFDocument.Add(tableText);
                    this.PDFDocument.Add(new Paragraph(" "));



                    PdfPTable table8 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    table8.SetWidths(new float[] { 50f, 50f });
                    // Two label cells come first, then a signature or a placeholder under each, so
                    // every ticket's signature table has two full rows.
                    table8.AddCell(new Phrase("Customer: " + skipDetail.CustomerSignedBy, FontFactory.GetFont("Helvetica", 9, (int)System.Drawing.FontStyle.Regular, BaseColor.BLACK)));
                    table8.AddCell(new Phrase("Driver: " + skipDetail.DriverSignedBy, FontFactory.GetFont("Helvetica", 9, (int)System.Drawing.FontStyle.Regular, BaseColor.BLACK)));
                    if (skipDetail.PdfCustomerSignature != null)
                    {
                        // In this overload the colour is what iTextSharp puts in place of
                        // transparent pixels, so transparent areas of the signature image come out
                        // red.
                        table8.AddCell(iTextSharp.text.Image.GetInstance(skipDetail.PdfCustomerSignature, BaseColor.RED));
                    }
                    else
                    {
                        // The empty phrase keeps the cell count even, so the driver signature
                        // stays in the right-hand column under its label.
                        table8.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, (int)System.Drawing.FontStyle.Regular, BaseColor.BLACK)));
                    }
                    if (skipDetail.PdfDriverSignature != null)
                    {
                        table8.AddCell(iTextSharp.text.Image.GetInstance(skipDetail.PdfDriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        table8.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, (int)System.Drawing.FontStyle.Regular, BaseColor.BLACK)));
                    }
                    this.PDFDocument.Add(table8);

                    PdfPTable table9 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    table9.SetWidths(new float[] { 50f, 50f });

                    // The photo rows are added only when at least one photo exists. If there is
                    // exactly one, the other column gets an empty placeholder so both photos stay
                    // under their labels.
                    if (skipDetail.PdfPhoto1 != null || skipDetail.PdfPhoto2 != null)
                    {
                        this.PDFDocument.Add(new Paragraph(" "));

                        table9.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, (int)System.Drawing.FontStyle.Regular, BaseColor.BLACK)));
                        table9.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, (int)System.Drawing.FontStyle.Regular, BaseColor.BLACK)));

                        if (skipDetail.PdfPhoto1 != null)
                        {
                            table9.AddCell(iTextSharp.text.Image.GetInstance(skipDetail.PdfPhoto1, BaseColor.RED));
                        }
                        else
                        {
                            table9.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, (int)System.Drawing.FontStyle.Regular, BaseColor.BLACK)));
                        }

                        if (skipDetail.PdfPhoto2 != null)
                        {
                            table9.AddCell(iTextSharp.text.Image.GetInstance(skipDetail.PdfPhoto2, BaseColor.RED));
                        }
                        else
                        {
                            table9.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, (int)System.Drawing.FontStyle.Regular, BaseColor.BLACK)));
                        }
                    }

                    // This local block, unlike the DeclarationText field, is the fixed company
                    // footer filled from CompanyInfo. Its leading and trailing carriage returns
                    // are part of the text.
                    string declarationText = "\r\r\r\r\r";
                    declarationText = declarationText + CompanyInfo.Name + ", Unit 1 Sample Trading Estate, Example Road, Sampletown, Countyshire, AB1 2CD Tel: 01000 000000 Fax: 01000 000001\r\r";
                    declarationText = declarationText + "Company Registration No: " + CompanyInfo.LicenceNo + "  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11\r\r";
                    declarationText = declarationText + "Environmental Permit number: " + CompanyInfo.PermitNo + "  Waste Carriers/Brokers Registration: " + CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency\r\r";
                    declarationText = declarationText + "www.skipservices.example\r\r\r\r";
                    declarationText = declarationText + "Accounts: Sample House, Example Lane, Otherville, Countyshire, EF3 4GH  DDI 01000 000002\r\r";
                    PdfPCell cell = new PdfPCell(new Phrase(declarationText, FontFactory.GetFont("Helvetica", 8, (int)System.Drawing.FontStyle.Regular, BaseColor.BLACK)));
                    // Spanning both columns fills a full row of the two-column table by itself, so
                    // the footer renders whether or not the photo rows were added.
                    cell.Colspan = 2;
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                    table9.AddCell(cell);

                    // WebColors.GetRgbColor turns the hex string into a BaseColor for this line
                    // only; every other text on the ticket is black.
                    PdfPCell cell2 = new PdfPCell(new Phrase("Demolition  *  Crushed Hardcore  *   Skip Hire   *   Grab Hire  * Recycling", FontFactory.GetFont("Helvetica", 12, (int)System.Drawing.FontStyle.Regular, WebColors.GetRgbColor("#1F497D"))));

                    cell2.Colspan = 2;
                    cell2.Border = 0;
                    cell2.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;

                    table9.AddCell(cell2);
                    // Table9 is added for every ticket, so the company footer and the services
                    // line close each ticket block.
                    this.PDFDocument.Add(table9);

                }
            }
            catch(Exception ex)
            {
                string tex = ex.Message;
                // A bare throw passes the same exception on with its original stack trace.
                throw;
            }
        }




        /// <summary>
        /// Manual Paging
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {

            /// <summary>
            /// OnStartPage
            /// </summary>
            /// <param name="writer"></param>
            /// <param name="document"></param>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Uses the writer passed in, so the header is drawn on the document being built.
                RenderHeader(document, writer);
            }

            /// <summary>
            /// OnEndPage
            /// </summary>
            /// <param name="writer"></param>
            /// <param name="document"></param>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // OnStartPage draws the header and this draws the footer, each on the document and
                // writer iTextSharp passes in for the current page.
                RenderFooter(document, writer);
            }
        }
    }
}
