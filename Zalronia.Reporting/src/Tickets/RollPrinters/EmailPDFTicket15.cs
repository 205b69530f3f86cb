/*
 * Renders a list of tickets into one PDF held in memory, on a tall narrow page. GeneratePDF stores
 * the sender, opens the document, has GenerateReportData append each ticket's blocks in turn, then
 * closes the document and hands back the stream. Each ticket gets a logo and heading block,
 * key/value rows chosen by outlet code and unit, optional cash and questionnaire sections, fixed
 * notices, and any signatures present. Rows and tables come from helpers inherited from PDFBase.
 * All content goes through the shared PDFDocument, which the constructor binds to the writer and
 * the memory stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;

namespace Zalronia.Reporting.Tickets.RollPrinters
{

    /// <summary>
    /// Each instance builds one document. The constructor ties PDFDocument, DocumentMemoryStream
    /// and the writer together, and GeneratePDF then opens and closes that document once.
    /// </summary>
    public class EmailPDFTicket15 : PDFBase
    {

        #region Overides

        #region Declarations

        /// <summary>
        /// Writer that streams the document into DocumentMemoryStream. Its CloseStream flag decides
        /// whether closing the document also closes that stream.
        /// </summary>
        public PdfWriter pdfWrite;
        #endregion

        #region Properties
        public static bool ShowHeader = true;
        public static bool ShowFooter = true;
        /// <summary>
        /// Per-thread copy of the sender, set by GeneratePDF. Inside GenerateReportData a parameter
        /// of the same name hides this field, so rendering reads the argument rather than the
        /// static.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        public static int CurrentRecord;
        #endregion

        #region Styling


        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        /// <summary>
        /// Sizes derive from the base TableContentFontSize. With a size of 8, this font is 8 and
        /// the bold and larger fonts are 10.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont("Helvetica", TableContentFontSize, iTextSharp.text.BaseColor.BLACK);
        /// <summary>
        /// The System.Drawing style values cast here (Regular 0, Bold 1, Italic 2) match
        /// iTextSharp's normal, bold and italic style flags, so the cast picks the intended style.
        /// </summary>
        private Font TableDataFontBold = FontFactory.GetFont("Helvetica", TableContentFontSize+2, (int)System.Drawing.FontStyle.Bold, iTextSharp.text.BaseColor.BLACK);
        private Font TableDataFontLarger = FontFactory.GetFont("Helvetica", TableContentFontSize + 2, iTextSharp.text.BaseColor.BLACK);

        /// <summary>
        /// The questionnaire fonts are one point below the content size: with 8 they are 7, in
        /// regular, bold or italic.
        /// </summary>
        private Font TableQuestionnaireDataFont = FontFactory.GetFont("Helvetica", TableContentFontSize-1, (int)System.Drawing.FontStyle.Regular, iTextSharp.text.BaseColor.BLACK);
        private Font TableQuestionnaireDataFontBold = FontFactory.GetFont("Helvetica", TableContentFontSize-1, (int)System.Drawing.FontStyle.Bold, iTextSharp.text.BaseColor.BLACK);
        private Font TableQuestionnaireInputDataFont  = FontFactory.GetFont("Helvetica", TableContentFontSize - 1, (int)System.Drawing.FontStyle.Italic, iTextSharp.text.BaseColor.BLACK);
        private Font TableQuestionnaireYesNoDataFont = FontFactory.GetFont("Helvetica", TableContentFontSize - 1, (int)System.Drawing.FontStyle.Italic, iTextSharp.text.BaseColor.BLACK);
        #endregion

        #endregion
        #region Standard

        public EmailPDFTicket15(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // GetRectangle parses the string as width then height in points. iTextSharp's Document
            // takes margins as left, right, top, bottom, so paddingRight is passed before
            // paddingTop on purpose.
            PDFDocument = new Document(PageSize.GetRectangle("190 567"), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The flag is kept on the base so GeneratePDF knows later whether the stream is still
            // open and can be rewound.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }
        /// <summary>
        /// The caller gets DocumentMemoryStream itself, not a copy. Open must run before any Add,
        /// and Close flushes the writer into the stream, so the order of the three calls below
        /// matters.
        /// </summary>
        public MemoryStream GeneratePDF(List<RollPrinterHelper.PdfTicket> data, CompanyInformation sender)
        {
           
            // The per-thread static is set before rendering so that other code on the same thread
            // can read the sender while this document is built.
            Sender = sender;

            PDFDocument.Open();
            GenerateReportData(data, sender);
            PDFDocument.Close();

            // Rewinding is only done when the writer left the stream open; a closed MemoryStream
            // cannot have its Position set.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Appends every ticket in list order straight into PDFDocument, with no explicit page
        /// break between tickets. An empty list adds nothing here.
        /// </summary>
        private void GenerateReportData(List<RollPrinterHelper.PdfTicket> data, CompanyInformation Sender)
        {
            foreach (RollPrinterHelper.PdfTicket ticket in data)
            {
                #region LOGO 


                // The header image is fetched again for every ticket, through the base helper,
                // from the sender's roll printer header URL.
                Image logo = TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);
                PdfPTable logoTable = CreateTable(new float[] { 100 }, 3,0,"none");
                logoTable.WidthPercentage = 100f;
                logoTable.SetWidths(new float[] { 100f });
                logoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                logoTable.AddCell(logo);
                // Fixed company text, followed by the sender's permit and waste carrier numbers,
                // each on its own line.
                string companyDetails = "Example Aggregates Ltd, Sample Quarry, Example Road, Sampleton, Exampleshire, AB1 2CD\n01632 960000\nenquiries@quarry-company.example\nCompany Registration No. 0000000\n";
                companyDetails += string.Format("Site Permits {0}\nRegistered Waste Carrier No. {1}", Sender.PermitNo, Sender.WasteCarrierNo);

                logoTable.AddCell(new Phrase(companyDetails, TableHeaderFont));
                // The heading is matched case-insensitively: "REC", "Lan" and similar codes get
                // the longer WIF heading. A null outlet code gets the shorter one.
                if (ticket.OutletCode != null && (ticket.OutletCode.ToLower() == "rec" || ticket.OutletCode.ToLower() == "lan"))
                    logoTable.AddCell(new Phrase("WIF FORM / CONTROL WASTE TRANSFER NOTE / ADVICE NOTE", TableHeaderFont));
                else
                    logoTable.AddCell(new Phrase("CONTROL WASTE TRANSFER NOTE / ADVICE NOTE", TableHeaderFont));

                PDFDocument.Add(logoTable);

                #endregion



                // Each key/value row is its own table. The two numbers set the label and value
                // column shares, here 40 and 60.
                PDFDocument.Add(AddKeyValue("DATE & TIME", (ticket.Date.HasValue) ? ticket.Date.ToString(): "", 40, 60, TableHeaderFont, TableContentFont));
                PDFDocument.Add(AddKeyValue("TICKET NUMBER", ticket.TicketNo, 40, 60, TableHeaderFont, TableContentFont));
                PDFDocument.Add(AddKeyValue("CUSTOMER NO", ticket.AccountNo, 40, 60, TableHeaderFont, TableContentFont));
                PDFDocument.Add(AddKeyValue("CUSTOMER NAME", ticket.AccountName, 40, 60, TableHeaderFont, TableContentFont));
                PDFDocument.Add(AddKeyValue("ORDER NO", ticket.CustomerOrderNo, 40, 60, TableHeaderFont, TableContentFont));
                StringBuilder address = new StringBuilder();
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressNo))
                {
                    address.Append(ticket.DeliveryAddressNo + "\n");
                }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressName))
                {
                    address.Append(ticket.DeliveryAddressName + "\n");
                }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine1))
                {
                    address.Append(ticket.DeliveryAddressLine1 + "\n");
                }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine2))
                {
                    address.Append(ticket.DeliveryAddressLine2 + "\n");
                }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine3))
                {
                    address.Append(ticket.DeliveryAddressLine3 + "\n");
                }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressLine4))
                {
                    address.Append(ticket.DeliveryAddressLine4 + "\n");
                }
                if (!String.IsNullOrEmpty(ticket.DeliveryAddressPostcode))
                {
                    address.Append(ticket.DeliveryAddressPostcode + "\n");
                }
                PDFDocument.Add(AddKeyValue("ADDRESS", address.ToString(), 40, 60, TableHeaderFont, TableContentFont));


                // The outlet and unit are normalised to lower case, with null or empty becoming
                // "", so the checks below never dereference null. The same outlet value also
                // drives the footer declaration later.
                var outlet = (String.IsNullOrEmpty(ticket.OutletCode)) ? "" : ticket.OutletCode.ToLower();
                var tunitstring = (String.IsNullOrEmpty(ticket.Unit)) ? "" : ticket.Unit.ToLower();
                // Bagged goods on the col or del outlets get a layout with no EWC or weight rows.
                // For example, outlet "COL" with unit "Tonne" is not bagged and falls through to
                // the default case of the switch.
                if ((outlet == "col" || outlet == "del") && tunitstring == "bag")
                {

                    PDFDocument.Add(AddKeyValue("RADIAL", ticket.ZoneDistance, 40, 60, TableHeaderFont, TableContentFont));
                    PDFDocument.Add(AddKeyValue("CAPACITY", (ticket.ProductCapacity.HasValue) ? ticket.ProductCapacity.ToString() : "", 40, 60, TableHeaderFont, TableContentFont));
                    PDFDocument.Add(AddKeyValue("VEHICLE", ticket.Vehicle, 40, 60, TableHeaderFont, TableContentFont));
                    PDFDocument.Add(AddKeyValue("DRIVER", ticket.Driver, 40, 60, TableHeaderFont, TableContentFont));
                    PDFDocument.Add(AddKeyValue("HAULIER", ticket.SupplierName, 40, 60, TableHeaderFont, TableContentFont));
                    PDFDocument.Add(AddKeyValue("HAULIER", ticket.SupplierCode, 40, 60, TableHeaderFont, TableContentFont));
                    PDFDocument.Add(AddKeyValue("SIC CODE", ticket.SICCode, 40, 60, TableHeaderFont, TableContentFont));
                    // When the ticket has item lines, each item prints its own product rows.
                    // Otherwise the single product held on the ticket itself is printed.
                    if (ticket.TicketItems.Count > 0)
                    {
                        foreach (RollPrinterHelper.PdfTicketItem ticketItem in ticket.TicketItems)
                        {
                            PDFDocument.Add(AddKeyValue("PRODUCT CODE", ticketItem.Product, 40, 60, TableHeaderFont, TableContentFont));
                            PDFDocument.Add(AddKeyValue("PRODUCT", ticketItem.ProductDescription, 40, 60, TableHeaderFont, TableContentFont));
                            PDFDocument.Add(AddKeyValue("QTY", ticketItem.Quantity, 40, 60, TableHeaderFont, TableContentFont));
                        }
                    }
                    else
                    {
                        PDFDocument.Add(AddKeyValue("PRODUCT CODE", ticket.Product, 40, 60, TableHeaderFont, TableContentFont));
                        PDFDocument.Add(AddKeyValue("PRODUCT", ticket.ProductDescription, 40, 60, TableHeaderFont, TableContentFont));
                        PDFDocument.Add(AddKeyValue("QTY", ticket.Quantity, 40, 60, TableHeaderFont, TableContentFont));
                    }
                }
                else
                {

                    switch (outlet)
                    {
                        // The lan and rec outlets share the waste layout: origin and haulier
                        // number rows, EWC codes with weights, and the landfill notice.
                        case "lan":
                        case "rec":

                            PDFDocument.Add(AddKeyValue("ORIGIN", ticket.AreaDescription, 40, 60, TableHeaderFont, TableContentFont));
                            PDFDocument.Add(AddKeyValue("VEHICLE", ticket.Vehicle, 40, 60, TableHeaderFont, TableContentFont));
                            PDFDocument.Add(AddKeyValue("DRIVER", ticket.Driver, 40, 60, TableHeaderFont, TableContentFont));
                            PDFDocument.Add(AddKeyValue("SIC CODE", ticket.SICCode, 40, 60, TableHeaderFont, TableContentFont));
                            PDFDocument.Add(AddKeyValue("HAULIER", ticket.SupplierName, 40, 60, TableHeaderFont, TableContentFont));
                            PDFDocument.Add(AddKeyValue("HAULIER NO", ticket.SupplierCode, 40, 60, TableHeaderFont, TableContentFont));
                            if (ticket.TicketItems.Count > 0)
                            {
                                foreach (RollPrinterHelper.PdfTicketItem ticketItem in ticket.TicketItems)
                                {
                                    PDFDocument.Add(AddKeyValue("PRODUCT CODE", ticketItem.Product, 40, 60, TableHeaderFont, TableContentFont));
                                    PDFDocument.Add(AddKeyValue("PRODUCT", ticketItem.ProductDescription, 40, 60, TableHeaderFont, TableContentFont));
                                    PDFDocument.Add(AddKeyValue("EWC CODE", ticketItem.EWCCode, 40, 60, TableHeaderFont, TableContentFont));

                                    // The EWC description is printed only for lan item lines. The
                                    // ticket-level fallback below never prints it, even for lan.
                                    if (outlet == "lan")
                                    {
                                        PDFDocument.Add(AddKeyValue("EWC DESCRIPTION", ticketItem.EWCDescription, 40, 60, TableHeaderFont, TableContentFont));
                                    }

                                    // This row acts as a sub-heading with an empty value. Its
                                    // 60/40 split gives the wider label more room than the usual
                                    // 40/60 rows.
                                    PDFDocument.Add(AddKeyValue("TONNES / METRE / LOAD", "", 60, 40, TableHeaderFont, TableContentFont));


                                    // The weight rows use the content font for the label as well,
                                    // so they read as entries under the sub-heading.
                                    PDFDocument.Add(AddKeyValue("GROSS", ticketItem.GrossWeight, 40, 60, TableContentFont, TableContentFont));
                                    PDFDocument.Add(AddKeyValue("TARE", ticketItem.TareWeight, 40, 60, TableContentFont, TableContentFont));
                                    PDFDocument.Add(AddKeyValue("NET", ticketItem.NetWeight, 40, 60, TableContentFont, TableContentFont));
                                }
                            }
                            else
                            {
                                PDFDocument.Add(AddKeyValue("PRODUCT CODE", ticket.Product, 40, 60, TableHeaderFont, TableContentFont));
                                PDFDocument.Add(AddKeyValue("PRODUCT", ticket.ProductDescription, 40, 60, TableHeaderFont, TableContentFont));
                                PDFDocument.Add(AddKeyValue("EWC CODE", ticket.EWCCode, 40, 60, TableHeaderFont, TableContentFont));
                                PDFDocument.Add(AddKeyValue("TONNES / METRE / LOAD", "", 60, 40, TableHeaderFont, TableContentFont));

                                PDFDocument.Add(AddKeyValue("GROSS", ticket.GrossWeight, 40, 60, TableContentFont, TableContentFont));
                                PDFDocument.Add(AddKeyValue("TARE", ticket.TareWeight, 40, 60, TableContentFont, TableContentFont));
                                PDFDocument.Add(AddKeyValue("NET", ticket.NetWeight, 40, 60, TableContentFont, TableContentFont));
                            }


                            #region Specified materials must only go to an inert landfill
                            // The notice is built inside the lan/rec case, so it appears for both
                            // outlets after the product rows and is never shown by the other
                            // layouts.
                            PdfPTable additionalLandfillInformationTable = CreateTable(new float[] { 100 }, 3, 0, "none");
                            additionalLandfillInformationTable.WidthPercentage = 98f;
                            additionalLandfillInformationTable.SetWidths(new float[] { 100f });
                            additionalLandfillInformationTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            additionalLandfillInformationTable.AddCell(new Phrase("MATERIALS CONTAINING TARMAC, TOPSOIL, WOOD MUST GO TO INERT RECYCLING AREA, ALL OTHER MATERIAL TO LANDFILL", TableHeaderFont));
                            PDFDocument.Add(additionalLandfillInformationTable);
                            #endregion

                            break;
                        // Any other outlet, including an empty one, or col/del not in bags, gets
                        // the delivery rows plus EWC and weight rows.
                        default:
                            PDFDocument.Add(AddKeyValue("RADIAL", ticket.ZoneDistance, 40, 60, TableHeaderFont, TableContentFont));
                            PDFDocument.Add(AddKeyValue("CAPACITY", (ticket.ProductCapacity.HasValue) ? ticket.ProductCapacity.ToString() : "", 40, 60, TableHeaderFont, TableContentFont));
                            PDFDocument.Add(AddKeyValue("VEHICLE", ticket.Vehicle, 40, 60, TableHeaderFont, TableContentFont));
                            PDFDocument.Add(AddKeyValue("DRIVER", ticket.Driver, 40, 60, TableHeaderFont, TableContentFont));
                            PDFDocument.Add(AddKeyValue("HAULIER", ticket.SupplierName, 40, 60, TableHeaderFont, TableContentFont));
                            PDFDocument.Add(AddKeyValue("HAULIER", ticket.SupplierCode, 40, 60, TableHeaderFont, TableContentFont));
                            PDFDocument.Add(AddKeyValue("SIC CODE", ticket.SICCode, 40, 60, TableHeaderFont, TableContentFont));
                            if (ticket.TicketItems.Count > 0)
                            {
                                foreach (RollPrinterHelper.PdfTicketItem ticketItem in ticket.TicketItems)
                                {
                                    PDFDocument.Add(AddKeyValue("PRODUCT CODE", ticketItem.Product, 40, 60, TableHeaderFont, TableContentFont));
                                    PDFDocument.Add(AddKeyValue("PRODUCT", ticketItem.ProductDescription, 40, 60, TableHeaderFont, TableContentFont));
                                    PDFDocument.Add(AddKeyValue("EWC CODE", ticketItem.EWCCode, 40, 60, TableHeaderFont, TableContentFont));
                                    PDFDocument.Add(AddKeyValue("TONNES / METRE / LOAD", "", 40, 60, TableHeaderFont, TableContentFont));

                                    PDFDocument.Add(AddKeyValue("GROSS", ticketItem.GrossWeight, 40, 60, TableContentFont, TableContentFont));
                                    PDFDocument.Add(AddKeyValue("TARE", ticketItem.TareWeight, 40, 60, TableContentFont, TableContentFont));
                                    PDFDocument.Add(AddKeyValue("NET", ticketItem.NetWeight, 40, 60, TableContentFont, TableContentFont));
                                }
                            }
                            else
                            {
                                PDFDocument.Add(AddKeyValue("PRODUCT CODE", ticket.Product, 40, 60, TableHeaderFont, TableContentFont));
                                PDFDocument.Add(AddKeyValue("PRODUCT", ticket.ProductDescription, 40, 60, TableHeaderFont, TableContentFont));
                                PDFDocument.Add(AddKeyValue("EWC CODE", ticket.EWCCode, 40, 60, TableHeaderFont, TableContentFont));
                                PDFDocument.Add(AddKeyValue("TONNES / METRE / LOAD", "", 40, 60, TableHeaderFont, TableContentFont));

                                PDFDocument.Add(AddKeyValue("GROSS", ticket.GrossWeight, 40, 60, TableContentFont, TableContentFont));
                                PDFDocument.Add(AddKeyValue("TARE", ticket.TareWeight, 40, 60, TableContentFont, TableContentFont));
                                PDFDocument.Add(AddKeyValue("NET", ticket.NetWeight, 40, 60, TableContentFont, TableContentFont));
                            }
                            break;
                    }


                }

                // When the flag is set, a cash receipt block follows the product rows. Only the
                // unit price is formatted here; the net, VAT and total values are printed as the
                // ticket supplies them.
                if (ticket.PrintCashValues)
                {
                    PDFDocument.Add(AddKeyValue("CASH SALE INVOICE/RECEIPT", "", 70, 30, TableHeaderFont, TableContentFont));
                    PDFDocument.Add(AddKeyValue("VAT Number " + Sender.VatNo, "", 70, 30, TableContentFont, TableContentFont));
                    // {0:C2} formats using the current culture's currency with two decimals, so
                    // the symbol depends on the thread culture. A null unit of sale leaves the
                    // label as "RATE PER ".
                    PDFDocument.Add(AddKeyValue("RATE PER " + ((String.IsNullOrEmpty(ticket.UnitOfSaleDesc)) ? "" : ticket.UnitOfSaleDesc.ToUpper()), String.Format("{0:C2}", ticket.UnitPrice), 50, 50, TableHeaderFont, TableContentFont));
                    PDFDocument.Add(AddKeyValue("NET", ticket.PaymentNett, 50, 50, TableHeaderFont, TableContentFont));
                    PDFDocument.Add(AddKeyValue("VAT", ticket.PaymentVatt, 50, 50, TableHeaderFont, TableContentFont));
                    PDFDocument.Add(AddKeyValue("TOTAL", ticket.PaymentGross, 50, 50, TableHeaderFont, TableContentFont));
                }

                // Count() is the LINQ extension, so Questions only needs to be enumerable. The
                // null check comes first, so a ticket with no questionnaire skips the whole block.
                if (ticket.Questionnaire != null && ticket.Questionnaire.Questions.Count() > 0)
                {
                    // The leading newline adds space between the title and the rows above it.
                    PDFDocument.Add(AddKeyValue("\n" + ticket.Questionnaire.Title, "", 70, 30, TableQuestionnaireDataFontBold, TableContentFont));
                    foreach (var qHelper in ticket.Questionnaire.Questions)
                    {
                        // Printable text is preferred. Only raw text has its <br/> tags stripped;
                        // the italic and bold tags are then stripped from either source.
                        String question = !String.IsNullOrEmpty(qHelper.QuestionPrint) ? qHelper.QuestionPrint : qHelper.QuestionRaw.Replace("<br/>", "");
                        question = question.Replace("<i>", "");
                        question = question.Replace("</i>", "");
                        question = question.Replace("<b>", "");
                        question = question.Replace("</b>", "");
                        
                        // Answer type 0 is free text and takes two rows: the question across the
                        // full width, then the answer indented into a 10/90 split, with "no text"
                        // shown when the answer is empty.
                        if (qHelper.AnswerType == 0)
                        {
                            PDFDocument.Add(AddKeyValue(question, "", 100, 0, TableQuestionnaireDataFont, TableQuestionnaireInputDataFont));
                            //Second Line for Answer
                            PDFDocument.Add(AddKeyValue("", (!String.IsNullOrEmpty(qHelper.Answer)) ? qHelper.Answer : "no text", 10, 90, TableQuestionnaireDataFontBold, TableQuestionnaireInputDataFont));
                        }
                        else
                        {
                            // Other answer types map "0" to No and "1" to Yes. Any other value,
                            // null included, is printed unchanged.
                            var tempAnswer = qHelper.Answer;
                            switch(qHelper.Answer){
                                case "0":
                                    tempAnswer = "No"; 
                                    break;
                                case "1":
                                    tempAnswer = "Yes"; 
                                    break;
                            }

                            // The 80/20 split leaves a narrow column for the short italic answer
                            // beside the question.
                            PDFDocument.Add(AddKeyValue(question, tempAnswer, 80, 20, TableQuestionnaireDataFont, TableQuestionnaireYesNoDataFont));
                        }
                    }
                    //Extra Line for space
                    PDFDocument.Add(AddKeyValue("\n ", "", 70, 30, TableQuestionnaireDataFontBold, TableContentFont));
                }





                // These notices print on every ticket. The extra declaration is added only when
                // the normalised outlet is "lan".
                PdfPTable companyInfo = CreateTable(new float[] { 100 }, 3,0,"none");
                companyInfo.WidthPercentage = 98f;
                companyInfo.SetWidths(new float[] { 100f });
                companyInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                companyInfo.AddCell(new Phrase("NOTE : CUSTOMERS ORDERING VEHICLES OFF THE ROAD DO SO AT THEIR OWN RISK AND RESPONSIBILITY", TableHeaderFont));
                companyInfo.AddCell(new Phrase("TITLE FOR THESE GOODS WILL NOT PASS UNTIL PAYMENT HAS BEEN RECEIVED IN FULL", TableHeaderFont));
                companyInfo.AddCell(new Phrase("CE MARKS AND DOP'S WHERE APPLICABLE ARE AVAILABLE AT www.quarry-company.example", TableHeaderFont));
                companyInfo.AddCell(new Phrase("RECYCLED AGGREGATES SUPPLIED ARE PRODUCED UNDER A QUALITY MANAGEMENT SCHEME CONFORMING TO THE WRAP AGGREGATES QUALITY PROTOCOL", TableHeaderFont));
                companyInfo.AddCell(new Phrase("I CONFIRM THAT I HAVE FULFILLED MY DUTY TO APPLY THE WASTE HIERARCHY AS REQUIRED BY REGULATION 12 OF THE WASTE (ENGLAND AND WALES) REGULATIONS 2011", TableHeaderFont));
                if (outlet == "lan")
                {
                    companyInfo.AddCell(new Phrase("I/WE CONFIRM THAT TO THE BEST OF OUR KNOWLEDGE THE WASTE BEING DELIVERED TO SITE IS AS DESCRIBED ABOVE AND DOES NOT CONTAIN, AND OR HAS BEEN CONTAMINATED WITH, ANY POLLUTING SUBSTANCES", TableHeaderFont));
                }
                PDFDocument.Add(companyInfo);



                // The default cell alignment applies to cells added after it is set. Each block
                // below therefore sets left alignment for its label and name and centre alignment
                // for its image.
                PdfPTable sigTable = CreateTable(new float[] { 100 }, 4,0,"none");
                sigTable.WidthPercentage = 98f;
                sigTable.SetWidths(new float[] { 100f });
                sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // A signature block is added only when its image data is present. With neither
                // present, the table is still added to the document but has no cells.
                if (ticket.DriverSignature != null)
                {
                    sigTable.AddCell(new Phrase("Waste Producer/Carrier Signature", TableDataFontLarger));
                    sigTable.AddCell(new Phrase(ticket.Driver, TableDataFont));
                    sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    sigTable.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                }

                if (ticket.OperatorSignature != null)
                {
                    // Alignment is reset to left here because the driver block above left it
                    // centred.
                    sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    sigTable.AddCell(new Phrase("Operator's Signature", TableDataFontLarger));
                    sigTable.AddCell(new Phrase(ticket.WeighbridgeOperator, TableDataFont));

                    sigTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    sigTable.AddCell(Image.GetInstance(ticket.OperatorSignature, BaseColor.WHITE));
                }
                // The signature table closes the ticket; the loop then starts the next ticket with
                // its own logo table.
                PDFDocument.Add(sigTable);
            }
        }
        #endregion Standard
    }
}
