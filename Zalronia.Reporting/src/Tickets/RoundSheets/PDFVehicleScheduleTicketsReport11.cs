/*
 * Renders a list of jobs into one PDF held in a memory stream, with a page 80 points wide for roll
 * tickets. The constructor sets up the page, the writer and whether the writer closes the stream.
 * GeneratePDF then opens the document and lets GenerateReportData append one ticket per job. It
 * applies print settings if any are given and closes the document. The static Sender company
 * details are set by GeneratePDF and read while each ticket is drawn, so the same company block
 * heads every ticket in a call. Most ticket rows are small standalone tables from AddKeyValue or
 * AddSingleText, added in order.
 */
namespace Zalronia.Reporting.Tickets.RoundSheets
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using FenbeNia;
    using static FenbeNia.OperationsHelper;
    using Zalronia.Core;
    using Zalronia.DataBase;
    
    public class PDFVehicleScheduleTicketsReport11 : PDFBase
    {
        #region Public Properties

        /// <summary>
        /// Shared by every instance rather than held per report. GeneratePDF overwrites it at the
        /// start of each call, and GenerateReportData reads it for every ticket, so it must be set
        /// before report data is generated.
        /// </summary>
        public static CompanyInformation Sender;

        #endregion

        /// <summary>
        /// Kept as a field so GeneratePDF can hand the writer to SetupPrint after the content has
        /// been added.
        /// </summary>
        private PdfWriter pdfWrite = null;
     
        #region Design Parameters

        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// All fonts are 3-point Helvetica so text fits the narrow ticket. The bold one is used for
        /// keys and signature labels.
        /// </summary>
        private Font headerFont = FontFactory.GetFont(FontFactory.HELVETICA, 3, Font.BOLD, BaseColor.BLACK);
        private Font valueFont = FontFactory.GetFont(FontFactory.HELVETICA, 3, Font.NORMAL, BaseColor.BLACK);
        private Font textFont = FontFactory.GetFont(FontFactory.HELVETICA, 3, Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// Bold comes from the HELVETICA_BOLD face itself, so the style flag stays NORMAL.
        /// </summary>
        private Font textFontBold = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 3, Font.NORMAL, BaseColor.BLACK);

       
        #endregion

        public PDFVehicleScheduleTicketsReport11(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {            
            // PageSize.GetRectangle parses a "width height" string, so a ticketHeight of "400"
            // gives an 80 by 400 point page. Document takes margins as left, right, top, bottom,
            // which is why the padding arguments are passed in a different order from this
            // constructor's own.
            this.PDFDocument = new Document(PageSize.GetRectangle("80 " + ticketHeight), paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            // The writer must be bound to the document and stream before the document is opened,
            // or nothing is written to the stream.
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            // When CloseStream is true the writer closes the memory stream as the document closes.
            // When false the stream stays usable, so GeneratePDF can rewind it for the caller.
            pdfWrite.CloseStream = this.CloseStream;
        }

        /// <summary>
        /// Generate PDF files from the list used pdf builder for the data needed.
        /// </summary>
        /// <param name="data">List of pdf item with he report data</param>        
        /// <returns>Memorty Stream of the PDF in which the file creation process will run.</returns>
        public MemoryStream GeneratePDF(List<JobItem> data, CompanyInformation sender, string printInteraction)
        {
            Sender = sender;

            // Content can only be added after Open; adding to an unopened document fails.
            this.PDFDocument.Open();

            GenerateReportData(data);

            if (string.IsNullOrEmpty(printInteraction) == false)
            {
                // Print settings go to the writer while the document is still open. A null or
                // empty printInteraction skips them.
                SetupPrint(printInteraction, pdfWrite);
            }

            // A document with no pages cannot be closed, so an empty list gets one blank page.
            if (data.Count == 0)
            {
                this.PDFDocument.Add(new Phrase(" "));
            }
            this.PDFDocument.Close();
            // Rewinding is only done when the stream was left open. It lets the caller read the
            // PDF from byte 0.
            if (this.CloseStream == false)
            {
                this.DocumentMemoryStream.Position = 0;
            }

            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Appends one ticket per job with no forced page break, so tickets run on and a page only
        /// breaks when its height is filled. Each ticket has the logo and company block, the
        /// registration rows and the job and delivery rows. It then shows the first product's
        /// weights, payment rows for cash jobs, outbound notes, fixed notices and a signature
        /// table. Any exception is rethrown with its original stack trace.
        /// </summary>
        private void GenerateReportData(List<JobItem> data)
        {
            try
            {
                foreach (JobItem job in data)
                {
                    // The logo is loaded again from Sender's URL for every job.
                    Image logo = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);

                    //HEADER AND LOGO
                    PdfPTable headerTextTable = CreateTable(new float[] { 30f, 40f, 30f }, 0, 0f, "none");
                    // These three cells fill one row of 30:40:30 columns, so the logo sits in the
                    // middle between blank spacer cells.
                    headerTextTable.AddCell(new Phrase(" ", valueFont));
                    headerTextTable.AddCell(logo);
                    headerTextTable.AddCell(new Phrase(" ", valueFont));

                    //This is the main table that will be used for the detals, it is within a for loop that goes through the jobs passed into it

                    PdfPTable table = CreateTable(new float[] { 100f }, 0, 0f, "none");
                    // A single centred column at 98% of the page width holds the logo row and then
                    // the company address block.
                    table.WidthPercentage = 98;
                    table.SetWidths(new float[] { 100f });
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(headerTextTable);
                    // Null fields concatenate as empty text, so a missing line such as Address3
                    // still leaves a blank line between Address2 and Postcode.
                    table.AddCell(new Phrase(Sender.Name + "\n" + Sender.Address1 + "\n" + Sender.Address2 + "\n" + Sender.Address3 + "\n" + Sender.Postcode + "\n" + Sender.Phone + "\n", valueFont));
                    this.PDFDocument.Add(table);

                    // Every key-value row splits the table 40:60 between label and value.
                    PDFDocument.Add(AddKeyValue("VAT Reg", Sender.VatNo, 40f, 60f));
                    PDFDocument.Add(AddKeyValue("Waste Carrier License", Sender.LicenceNo, 40f, 60f));
                    PDFDocument.Add(AddKeyValue("Waste Management", Sender.WasteCarrierNo, 40f, 60f));

                    // A null Date prints the label with an empty value.
                    PDFDocument.Add(AddKeyValue("Date", job.Date != null ? job.Date.ToString() : "", 40f, 60f));
                    PDFDocument.Add(AddKeyValue("In / Out", job.Direction, 40f, 60f));
                    PDFDocument.Add(AddKeyValue("Ticket No", job.TicketNo, 40f, 60f));

                    PDFDocument.Add(AddKeyValue("Account No", job.AccountCode, 40f, 60f));
                    PDFDocument.Add(AddKeyValue("Account", job.AccountName, 40f, 60f));

                    // Builds the delivery address from non-empty parts only, each ending in a
                    // newline. For example, number "12", Line1 "High St" and postcode "AB1" give
                    // "12\nHigh St\nAB1\n". If every part is empty, the value is an empty string.
                    StringBuilder sb = new StringBuilder();

                    if(string.IsNullOrEmpty(job.DeliveryAddressNo)==false)
                    {
                        sb.Append(job.DeliveryAddressNo + "\n");
                    }
                    if (string.IsNullOrEmpty(job.DeliveryAddressName) == false)
                    {
                        sb.Append(job.DeliveryAddressName + "\n");
                    }
                    if (string.IsNullOrEmpty(job.DeliveryAddressLine1) == false)
                    {
                        sb.Append(job.DeliveryAddressLine1 + "\n");
                    }
                    if (string.IsNullOrEmpty(job.DeliveryAddressLine2) == false)
                    {
                        sb.Append(job.DeliveryAddressLine2 + "\n");
                    }
                    if (string.IsNullOrEmpty(job.DeliveryAddressLine3) == false)
                    {
                        sb.Append(job.DeliveryAddressLine3 + "\n");
                    }
                    if (string.IsNullOrEmpty(job.DeliveryAddressLine4) == false)
                    {
                        sb.Append(job.DeliveryAddressLine4 + "\n");
                    }
                    if (string.IsNullOrEmpty(job.DeliveryAddressPostcode) == false)
                    {
                        sb.Append(job.DeliveryAddressPostcode + "\n");
                    }
                    
                    PDFDocument.Add(AddKeyValue("Delivery", sb.ToString(), 40f, 60f));

                    PDFDocument.Add(AddKeyValue("SIC Code", job.SicCode, 40f, 60f));
                    PDFDocument.Add(AddKeyValue("Order Number", job.OrderNo, 40f, 60f));

                    PDFDocument.Add(AddKeyValue("Vehicle Reg", job.Vehicle, 40f, 60f));
                    PDFDocument.Add(AddKeyValue("Carrier Reg", job.CarrierReg, 40f, 60f));
                    PDFDocument.Add(AddKeyValue("Haulier Ref", job.HaulierRef, 40f, 60f));
                    PDFDocument.Add(AddKeyValue("Cust Order No", job.CustomerOrderNo, 40f, 60f));

                    PDFDocument.Add(AddKeyValue("Area", job.Area, 40f, 60f));     

                    // Only the first product is printed. A job with no products gets no product,
                    // container, weight or quantity rows at all.
                    var product = job.Products.FirstOrDefault();

                    if (product != null)
                    {
                        PDFDocument.Add(AddKeyValue("Product", product.Code, 40f, 60f));
                        PDFDocument.Add(AddKeyValue("Container", product.Container, 40f, 60f));

                        if (string.IsNullOrEmpty(product.GrossWeight) == false)
                        {
                            // Drops a trailing ".00" or ".000". For example, "12500.00" prints as
                            // "12500", and "12.005" is unchanged.
                            PDFDocument.Add(AddKeyValue("Gross", TrimZeroFraction(product.GrossWeight), 40f, 60f));
                        }
                        else
                        {
                            // An empty weight still prints the label with a blank value, so the
                            // row keeps its place on the ticket.
                            PDFDocument.Add(AddKeyValue("Gross", "", 40f, 60f));
                        }

                        if (string.IsNullOrEmpty(product.TareWeight) == false)
                        {
                            PDFDocument.Add(AddKeyValue("Tare", TrimZeroFraction(product.TareWeight), 40f, 60f));
                        }
                        else
                        {
                            PDFDocument.Add(AddKeyValue("Tare", "", 40f, 60f));
                        }

                        if (string.IsNullOrEmpty(product.NettWeight) == false)
                        {
                            PDFDocument.Add(AddKeyValue("Net", TrimZeroFraction(product.NettWeight), 40f, 60f));
                        }
                        else
                        {
                            PDFDocument.Add(AddKeyValue("Net", "", 40f, 60f));
                        }

                        PDFDocument.Add(AddKeyValue("Quantity", product.Quantity.ToString(), 40f, 60f));
                    }

                    // The match is exact and case-sensitive. These rows follow the product rows,
                    // so a cash ticket can show Net and Gross twice: once for weights and once for
                    // money.
                    if (job.IsCashJob == "CASH")
                    {
                        PDFDocument.Add(AddKeyValue("Net", job.PaymentNetString, 40f, 60f));
                        PDFDocument.Add(AddKeyValue("VAT", job.PaymentVatString, 40f, 60f));
                        PDFDocument.Add(AddKeyValue("Gross", job.PaymentGrossString, 40f, 60f));
                        PDFDocument.Add(AddKeyValue("Received", job.PaymentReceived, 40f, 60f));

                        // Method and Auth No rows are left out entirely when empty, unlike the
                        // payment totals above, which always print.
                        if (string.IsNullOrEmpty(job.PaymentMethod) == false)
                        {
                            PDFDocument.Add(AddKeyValue("Method", job.PaymentMethod, 40f, 60f));
                        }
                        if (string.IsNullOrEmpty(job.PaymentCreditAuthNo) == false)
                        {
                            PDFDocument.Add(AddKeyValue("Auth No", job.PaymentCreditAuthNo, 40f, 60f));
                        }
                    }
                    PDFDocument.Add(AddSingleText(" ", textFont));

                    // The null check keeps ToLower from being called on null. "OUT" or "Out" match
                    // as well, while any other direction prints no notes even when Notes is set.
                    if (job.Direction != null)
                    {
                        if (job.Direction.ToLower() == "out")
                        {
                            if (string.IsNullOrEmpty(job.Notes)==false)
                            {
                                PDFDocument.Add(AddSingleText("Notes:", textFontBold));
                                PDFDocument.Add(AddSingleText(job.Notes, textFont));
                                PDFDocument.Add(AddSingleText(" ", textFont));
                            }
                        }
                    }

                    PDFDocument.Add(AddSingleText(" ", textFont));
                    // These notice paragraphs are printed unchanged on every ticket.
                    PDFDocument.Add(AddSingleText("Note to customer, Authorised Agents, Representatives or Responsible Person Signing the Ticket: please read this ticket and inspect the material agreeing quality and that everything is to your satisfaction before signing this receipt. We regret that we cannot under any circumstances entertain any claims concerning quantity or quality, once the vehicle has left the site and a signiture has been given.", textFont));
                    PDFDocument.Add(AddSingleText("To the best of my knowledge all of the milled road plannings meet with acceptance criteria as a fully recovered material from the site shown above. 0/90 6F2 course granular fill from guidance from WRAP.", textFont));
                    PDFDocument.Add(AddSingleText("By signing the ticket you are confirming that you have fulfilled your duty to apply the waste hierachy as required by regulation 12 of the waste (England and Wales) Regulations 2011.", textFont));

                    PDFDocument.Add(AddSingleText(" ", textFont));
                    PDFDocument.Add(AddSingleText(" ", textFont));

                    // A single-column table that stacks a label row above a signature row for the
                    // customer and then for the operator.
                    PdfPTable signatureTable = CreateTable(new float[] { 100f }, 4, 1f, "black");
                    signatureTable.WidthPercentage= 98;
                    signatureTable.SetWidths(new float[] { 100f });
                    signatureTable.DefaultCell.HorizontalAlignment= Element.ALIGN_LEFT;

                    signatureTable.DefaultCell.HorizontalAlignment= Element.ALIGN_LEFT;
                    // The DefaultCell alignment in force when a cell is added applies to that
                    // cell. This is why alignment is switched before each label and signature
                    // cell.
                    signatureTable.AddCell(new Phrase("Customer's Signature", headerFont));
                    signatureTable.DefaultCell.HorizontalAlignment= Element.ALIGN_CENTER;
                    // The customer's signature cell is left blank for signing on paper.
                    signatureTable.AddCell(" ");

                    // With no operator signature, a blank cell is added instead, so the table
                    // keeps its four rows either way.
                    if (job.OperatorSignature != null)
                    {
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        signatureTable.AddCell(new Phrase("Operator's Signature", headerFont));
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                        signatureTable.AddCell(Image.GetInstance(job.OperatorSignature,BaseColor.RED));
                    }
                    else
                    {
                        signatureTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        signatureTable.AddCell(new Phrase("Operator's Signature", headerFont));
                        signatureTable.AddCell(" ");
                    }
                    this.PDFDocument.Add(signatureTable);
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Builds a standalone two-column row. keyWidth and valueWidth are relative, so 40 and 60
        /// give the key 40% of the table's 98% width. The key uses the bold header font and the
        /// value the normal font.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable table = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0f, "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { keyWidth, valueWidth });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(key, headerFont));
            table.AddCell(new Phrase(value, valueFont));
            return table;
        }

        /// <summary>
        /// Builds a standalone full-width row for notices and for the single-space spacer lines
        /// between sections.
        /// </summary>
        private PdfPTable AddSingleText(string value, Font font)
        {
            PdfPTable table = CreateTable(new float[] { 100f }, 2, 0f, "none");
            table.WidthPercentage = 98;
            table.SetWidths(new float[] { 100f });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(value, font));
            return table;
        }

        /// <summary>
        /// Page event handler whose overrides are empty, so tickets get nothing drawn at page start
        /// or end.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }
        }
    }
}
