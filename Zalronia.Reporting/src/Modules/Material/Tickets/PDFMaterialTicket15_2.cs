/*
 * Renders material-job records as a narrow roll-printer PDF ticket, 190 points wide and 567 high,
 * into an in-memory stream. The constructor binds the document, writer and page-event handler to
 * that stream, and GeneratePDF must then be called once: it sets the shared report title, opens
 * the document, writes every record through GenerateReportData, applies print setup if asked,
 * closes the document and rewinds the stream when the writer left it open. GenerateReportData
 * stacks tables and label/value rows from the inherited AddKeyValue in a fixed order: logo and
 * sender header, job fields, per-item weights, cash-sale totals, questionnaire, declarations and
 * signatures. Records follow one another in the same flow with no forced page break.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenbeNia;
using static FenbeNia.MaterialJobHelper;
using static FenbeNia.QuestionnaireHelper;

namespace Zalronia.Reporting.Modules.Material.Tickets
{
    public class PDFMaterialTicket15_2 : PDFBase
    {
        private BaseColor _cellShadeColour = new BaseColor(220, 210, 255);
        public CompanyInformation Sender;
        public static int CurrentRecord;

        public PdfWriter pdfWrite;
        /// <summary>
        /// Font sizes are all relative to the inherited TableContentFontSize: body text at that
        /// size, the bold and larger variants two points up, and questionnaire text one point down.
        /// The field named value is the bold font used for most right-hand values.
        /// </summary>
        private Font TableDataFont = FontFactory.GetFont(BaseFont.HELVETICA, TableContentFontSize, BaseColor.BLACK);
        private Font TableDataFontBold = FontFactory.GetFont(BaseFont.HELVETICA, TableContentFontSize + 2, Font.BOLD, BaseColor.BLACK);
        private Font TableDataFontLarger = FontFactory.GetFont(BaseFont.HELVETICA, TableContentFontSize + 2, BaseColor.BLACK);
        private Font labelNormal = FontFactory.GetFont(BaseFont.HELVETICA, TableContentFontSize, Font.NORMAL, BaseColor.BLACK);
        private Font value = FontFactory.GetFont(BaseFont.HELVETICA, TableContentFontSize, Font.BOLD, BaseColor.BLACK);
        private Font TableQuestionnaireDataFont = FontFactory.GetFont(BaseFont.HELVETICA, TableContentFontSize - 1, Font.NORMAL, BaseColor.BLACK);
        private Font TableQuestionnaireDataFontBold = FontFactory.GetFont(BaseFont.HELVETICA, TableContentFontSize - 1, Font.BOLD, BaseColor.BLACK);
        private Font TableQuestionnaireInputDataFont = FontFactory.GetFont(BaseFont.HELVETICA, TableContentFontSize - 1, Font.ITALIC, BaseColor.BLACK);
        private Font TableQuestionnaireYesNoDataFont = FontFactory.GetFont(BaseFont.HELVETICA, TableContentFontSize - 1, Font.ITALIC, BaseColor.BLACK);



        /// <summary>
        /// Constructor
        /// </summary>
        public PDFMaterialTicket15_2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // set page and margins
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.GetRectangle("190 567"), paddingLeft, paddingRight, paddingTop, paddingBottom);
            // Every byte the writer produces lands in this stream, and GeneratePDF returns this
            // same object.
            DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Both page hooks of this handler are empty, so no header or footer is drawn on any
            // page.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // With CloseStream true the writer closes the memory stream when the document closes.
            // With false it stays open and GeneratePDF rewinds it for the caller.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Generate PDF File
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(
            string reportTitle,
            List<MaterialJobDetails> data,
            CompanyInformation sender,
            string printInteraction)
        {

            // ReportTitle is static. Every instance shares it, so two tickets generated at the
            // same time can overwrite each other's title.
            PDFBase.ReportTitle = reportTitle;
            Sender = sender;
            // The document must be open before GenerateReportData adds anything, and print setup
            // must also run before Close below.
            PDFDocument.Open();
            // generate the report data
            this.GenerateReportData(data);
            // Print setup is applied only for a non-empty instruction; null or empty leaves the
            // PDF without it.
            if(!string.IsNullOrEmpty(printInteraction))
            {
                this.SetupPrint(printInteraction, pdfWrite);
            }
            PDFDocument.Close();

            // The rewind happens only while the stream is still open, so the caller can read the
            // whole PDF from the start.
            if(!CloseStream) {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Transalate Data and display it
        /// </summary>
        private void GenerateReportData(
            List<MaterialJobDetails> data)
        {

            BaseColor colour = BaseColor.BLACK;

            PdfContentByte cb = this.pdfWrite.DirectContent;


            // Each record gets a complete ticket block: header, fields, declarations and
            // signatures.
            foreach (MaterialJobDetails d in data)
            {

                // Logo + Address
                iTextSharp.text.Image logo = this.TransalateImageUrlToImage(Sender.ImgRollPrinterHeaderUrl);


                // A single full-width column holds the logo, the address block and the note title,
                // each centred as its own row.
                PdfPTable tbl1 = PDFBase.CreateTable(new float[] { 100F }, 3f, 0f, "none");


                tbl1.WidthPercentage = 100;
                tbl1.SetWidths(new float[] { 100F });

                tbl1.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;

                // The logo is fetched again from the sender's header URL for every record.
                tbl1.AddCell(logo);


                // The company text is fixed; only the permit and waste-carrier numbers are
                // appended from the sender.
                string mad = "Example Aggregates Ltd, Quarry Lane, Sampletown, Exampleshire, AB1 2CD" +
                    "\n" +
                    "01234 567890" +
                    "\n" +
                    "enquiries@aggregates.example" +
                    "\n" +
                    "Company Registration No. 0000000" +
                    "\n";

                mad += $"Site Permits {Sender.PermitNo}" +
                    "\n" +
                    $"Registered Waste Carrier No. {Sender.WasteCarrierNo}";


                tbl1.AddCell(new iTextSharp.text.Phrase(mad, labelNormal));

                tbl1.AddCell(new iTextSharp.text.Phrase("CONTROL WASTE TRANSFER NOTE / ADVICE NOTE", labelNormal));


                this.PDFDocument.Add(tbl1);

                // A null date gives an empty value; otherwise the date's default ToString
                // formatting is shown.
                PDFDocument.Add(this.AddKeyValue("DATE & TIME", d.Date != null ? d.Date.ToString() : "", 40, 60, labelNormal, value));


                // An outlet counts as a disposal site only when its activity code, once trimmed,
                // is exactly "W" or "I". The check is case-sensitive, so " W " matches and "w"
                // does not. The empty check runs first, so Trim is never called on null.
                bool isOutletWC = string.IsNullOrEmpty(d.OutletActivityCode) == false && (d.OutletActivityCode.Trim() == "W" || d.OutletActivityCode.Trim() == "I");
                // disposal sites in outlet
                if (isOutletWC)
                {
                    // Empty parts are skipped. Name "Tip" with postcode "AB1" gives "Tip\nAB1",
                    // while an empty name with an address present starts the value with a newline.
                    string fullOutletVal = "";
                    if (string.IsNullOrEmpty(d.OutletInvoiceName) == false)
                        fullOutletVal += d.OutletInvoiceName;

                    if (string.IsNullOrEmpty(d.OutletAddress1) == false)
                        fullOutletVal += "\n" + d.OutletAddress1;

                    if (string.IsNullOrEmpty(d.OutletPostCode) == false)
                        fullOutletVal += "\n" + d.OutletPostCode;

                    PDFDocument.Add(this.AddKeyValue("DISPOSAL SITE", fullOutletVal, 40, 60
                        , labelNormal, value));
                }


                PDFDocument.Add(this.AddKeyValue("TICKET NUMBER", d.TicketNo, 40, 60, labelNormal, value));
                PDFDocument.Add(this.AddKeyValue("CUSTOMER NO", d.AccountNo, 40, 60, labelNormal, value));
                PDFDocument.Add(this.AddKeyValue("CUSTOMER NAME", d.AccountName, 40, 60, labelNormal, value));
                PDFDocument.Add(this.AddKeyValue("ORDER NO", d.CustomerOrderNo, 40, 60, labelNormal, value));


                // build out address
                StringBuilder addr = new StringBuilder();

                // Every non-empty part is followed by a newline, so the address always ends with
                // one. If every part is empty the value is blank.
                if (string.IsNullOrEmpty(d.DelliveryAddressNo) == false)
                {
                    addr.Append(d.DelliveryAddressNo + "\n");
                }

                if (string.IsNullOrEmpty(d.DeliveryAddressName) == false)
                {
                    addr.Append(d.DeliveryAddressName + "\n");
                }

                if (string.IsNullOrEmpty(d.DeliveryAddressLine1) == false)
                {
                    addr.Append(d.DeliveryAddressLine1 + "\n");
                }

                if (string.IsNullOrEmpty(d.DeliveryAddressLine2) == false)
                {
                    addr.Append(d.DeliveryAddressLine2 + "\n");
                }

                if (string.IsNullOrEmpty(d.DeliveryAddressLine3) == false)
                {
                    addr.Append(d.DeliveryAddressLine3 + "\n");
                }

                if (string.IsNullOrEmpty(d.DeliveryAddressLine4) == false)
                {
                    addr.Append(d.DeliveryAddressLine4 + "\n");
                }

                if (string.IsNullOrEmpty(d.DeliveryAddressPostcode) == false)
                {
                    addr.Append(d.DeliveryAddressPostcode + "\n");
                }



                PDFDocument.Add(this.AddKeyValue("ADDRESS", addr.ToString()
                    , 40, 60, labelNormal, value));


                // The lower-cased outlet is used only for the extra declaration check further
                // down.
                string gg = string.IsNullOrEmpty(d.Outlet) ? "" : d.Outlet.ToLower();


                // JobItems must not be null here. With items, the vehicle, driver and haulier rows
                // repeat once per item.
                if (d.JobItems.Count > 0)
                {
                    foreach (MaterialJobItemOut item in d.JobItems)
                    {

                        PDFDocument.Add(this.AddKeyValue("RADIAL", item.ZoneDistance, 40, 60, labelNormal, value));

                        PDFDocument.Add(this.AddKeyValue("CAPACITY",
                            item.ProductCapacity.HasValue ? item.ProductCapacity.ToString() : ""
                            , 40, 60, labelNormal, value));


                        PDFDocument.Add(this.AddKeyValue("VEHICLE", d.Vehicle, 40, 60, labelNormal, value));
                        PDFDocument.Add(this.AddKeyValue("DRIVER", d.Driver, 40, 60, labelNormal, value));
                        PDFDocument.Add(this.AddKeyValue("HAULIER", d.SupplierName, 40, 60, labelNormal, value));
                        // Two rows share the label HAULIER: the supplier name, then the haulier
                        // code.
                        PDFDocument.Add(this.AddKeyValue("HAULIER", d.HaulierCode, 40, 60, labelNormal, value));

                        PDFDocument.Add(this.AddKeyValue("SIC CODE", item.SICCode, 40, 60, labelNormal, value));

                        PDFDocument.Add(this.AddKeyValue("PRODUCT CODE", item.ProductCode, 40, 60, labelNormal, value));
                        PDFDocument.Add(this.AddKeyValue("PRODUCT", item.Product, 40, 60, labelNormal, value));

                        // The unit comparison ignores case, so "Bag" shows only a quantity; any
                        // other unit shows the weight block. A null UnitOfSale would throw here.
                        if (item.UnitOfSale.ToLower() == "bag")
                        {
                            PDFDocument.Add(this.AddKeyValue("QTY",
                                item.Qty.ToString(), 40, 60, labelNormal, value));
                        }
                        else
                        {
                            // The widths are swapped to 60/40 so the longer heading fits on one
                            // line above the weights.
                            PDFDocument.Add(this.AddKeyValue("TONNES / METRE / LOAD", "", 60, 40, labelNormal, value));
                            PDFDocument.Add(this.AddKeyValue("GROSS", item.GrossWeight.ToString(), 40, 60, value, value));
                            PDFDocument.Add(this.AddKeyValue("TARE", item.TareWeight.ToString(), 40, 60, value, value));
                            PDFDocument.Add(this.AddKeyValue("NET", item.NetWeight.ToString(), 40, 60, value, value));
                        }

                    }
                }
                else
                {
                    // Without items, the zone code stands in for the radial, the product fields
                    // stay blank and the weights come from the record's tip figures.
                    PDFDocument.Add(this.AddKeyValue("RADIAL", d.ZoneCode, 40, 60, labelNormal, value));
                    PDFDocument.Add(this.AddKeyValue("CAPACITY", "", 40, 60, labelNormal, value));
                    PDFDocument.Add(this.AddKeyValue("VEHICLE", d.Vehicle, 40, 60, labelNormal, value));
                    PDFDocument.Add(this.AddKeyValue("DRIVER", d.Driver, 40, 60, labelNormal, value));
                    PDFDocument.Add(this.AddKeyValue("HAULIER", d.Haulier, 40, 60, labelNormal, value));
                    PDFDocument.Add(this.AddKeyValue("HAULIER", d.HaulierCode, 40, 60, labelNormal, value));
                    PDFDocument.Add(this.AddKeyValue("PRODUCT CODE", "", 40, 60, labelNormal, value));
                    PDFDocument.Add(this.AddKeyValue("PRODUCT", "", 40, 60, labelNormal, value));
                    PDFDocument.Add(this.AddKeyValue("TONNES / METRE / LOAD", "", 60, 40, labelNormal, value));
                    PDFDocument.Add(this.AddKeyValue("GROSS", d.TipGrossWeight.ToString(), 40, 60, value, value));
                    // Tare is derived as gross minus net: gross 20 and net 12 show a tare of 8.
                    PDFDocument.Add(this.AddKeyValue("TARE", (d.TipGrossWeight - d.TipNetWeight).ToString(), 40, 60, value, value));
                    PDFDocument.Add(this.AddKeyValue("NET", d.TipNetWeight.ToString(), 40, 60, value, value));

                }

                if (d.CashSale)
                {
                    PDFDocument.Add(this.AddKeyValue("CASH SALE INVOICE/RECEIPT", "", 70, 30, labelNormal, value));
                    // The VAT number sits in the label cell with an empty value, both in the bold
                    // font.
                    PDFDocument.Add(this.AddKeyValue("VAT Number " + Sender.VatNo, "", 70, 30, value, value));



                    PDFDocument.Add(this.AddKeyValue("NET", d.PaymentNett.ToString(), 50, 50, labelNormal, value));
                    PDFDocument.Add(this.AddKeyValue("VAT", d.PaymentVatt.ToString(), 50, 50, labelNormal, value));
                    PDFDocument.Add(this.AddKeyValue("TOTAL", d.PaymentGross.ToString(), 50, 50, labelNormal, value));
                }


                // Questionnaires
                if (d.Questionnaire != null && d.Questionnaire.Questions.Count() > 0)
                {
                    // The leading newline puts a blank line above the questionnaire title.
                    PDFDocument.Add(this.AddKeyValue("\n" + d.Questionnaire.Title, "", 70, 30, TableQuestionnaireDataFontBold, value));

                    foreach (Question q in d.Questionnaire.Questions)
                    {

                        // QuestionPrint is used when present; otherwise QuestionRaw is used, which
                        // must then not be null.
                        var ppp = !string.IsNullOrEmpty(q.QuestionPrint) ? q.QuestionPrint : q.QuestionRaw.Replace("<br/>", ""); // Fix for phones showing line break
                        // Italic and bold tags are removed from either source, so the PDF shows
                        // plain text.
                        ppp = ppp.Replace("<i>", ""); ppp = ppp.Replace("</i>", "");
                        ppp = ppp.Replace("<b>", ""); ppp = ppp.Replace("</b>", "");

                        // Answer type 0 is free text. The question takes the full row, then the
                        // answer sits in a 10/90 split below it, with "no text" when the answer is
                        // empty.
                        if (q.AnswerType == 0)
                        {
                            PDFDocument.Add(this.AddKeyValue(ppp, "", 100, 0
                                , TableQuestionnaireDataFont, TableQuestionnaireInputDataFont));

                            PDFDocument.Add(this.AddKeyValue("", !string.IsNullOrEmpty(q.Answer) ? q.Answer : "no text", 10, 90
                                , TableQuestionnaireDataFontBold, TableQuestionnaireInputDataFont));
                        }
                        else
                        {
                            string answer = q.Answer;

                            // Any other answer type maps "0" to No and "1" to Yes; every other
                            // answer, null included, is printed unchanged.
                            switch (q.Answer)
                            {
                                case "0":
                                    answer = "No";
                                    break;
                                case "1":
                                    answer = "Yes";
                                    break;
                                default:
                                    break;
                            }

                            PDFDocument.Add(this.AddKeyValue(ppp, answer, 80, 20
                                , TableQuestionnaireDataFont, TableQuestionnaireYesNoDataFont));
                        }
                    }

                    // An empty row with a newline leaves a gap after the last question.
                    PDFDocument.Add(this.AddKeyValue("\n ", "", 70, 30, TableQuestionnaireDataFontBold, value));
                }



                // Ending

                PdfPTable tbl = PDFBase.CreateTable(new float[] { 100F }, 3f, 0f, "none");
                tbl.WidthPercentage = 98;
                tbl.SetWidths(new float[] { 100F });

                tbl.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                


                tbl.AddCell(new iTextSharp.text.Phrase("NOTE : CUSTOMERS ORDERING VEHICLES OFF THE ROAD DO SO AT THEIR OWN RISK AND RESPONSIBILITY", labelNormal));
                tbl.AddCell(new iTextSharp.text.Phrase("TITLE FOR THESE GOODS WILL NOT PASS UNTIL PAYMENT HAS BEEN RECEIVED IN FULL", labelNormal));
                tbl.AddCell(new iTextSharp.text.Phrase("CE MARKS AND DOP'S WHERE APPLICABLE ARE AVAILABLE AT www.aggregates.example", labelNormal));
                tbl.AddCell(new iTextSharp.text.Phrase("RECYCLED AGGREGATES SUPPLIED ARE PRODUCED UNDER A QUALITY MANAGEMENT SCHEME CONFORMING TO THE WRAP AGGREGATES QUALITY PROTOCOL", labelNormal));
                tbl.AddCell(new iTextSharp.text.Phrase("I CONFIRM THAT I HAVE FULFILLED MY DUTY TO APPLY THE WASTE HIERARCHY AS REQUIRED BY REGULATION 12 OF THE WASTE (ENGLAND AND WALES) REGULATIONS 2011", labelNormal));


                // The extra waste declaration appears only when the outlet is "lan" in any letter
                // case.
                if (gg == "lan")
                {
                    tbl.AddCell(new iTextSharp.text.Phrase("I/WE CONFIRM THAT TO THE BEST OF OUR KNOWLEDGE THE WASTE BEING DELIVERED TO SITE IS AS DESCRIBED ABOVE AND DOES NOT CONTAIN, AND OR HAS BEEN CONTAMINATED WITH, ANY POLLUTING SUBSTANCES", labelNormal));
                }

                PDFDocument.Add(tbl);


                PdfPTable tblFooter = PDFBase.CreateTable(new float[] { 100F }, 4f, 0f, "none");
                tblFooter.WidthPercentage = 98;
                tblFooter.SetWidths(new float[] { 100F });
                tblFooter.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;


                // Each signature block appears only when its image data is present, so the footer
                // can hold zero, one or two blocks.
                if (d.PdfToDriverSignature != null)
                {
                    tblFooter.AddCell(new iTextSharp.text.Phrase("Driver's Signature", TableDataFontLarger));
                    // DefaultCell alignment is applied as each cell is added, so switching it here
                    // centres the image while the label above stays left.
                    tblFooter.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                    tblFooter.AddCell(iTextSharp.text.Image.GetInstance(d.PdfToDriverSignature, BaseColor.RED));
                }


                if (d.PdfToCustomerSignature != null)
                {

                    // Alignment is reset to left because the driver block may have left the
                    // default centred.
                    tblFooter.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;

                    tblFooter.AddCell(new iTextSharp.text.Phrase("Operator's Signature", TableDataFontLarger));
                    tblFooter.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                    tblFooter.AddCell(iTextSharp.text.Image.GetInstance(d.PdfToCustomerSignature, BaseColor.RED));
                }


                this.PDFDocument.Add(tblFooter);
            }
        }

        public static bool ShowHeader = true;
        public static bool ShowFooter = true;

        // a callback that handles the page event
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Left empty, so nothing is drawn when a page starts.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            /// <summary>
            /// Left empty, so nothing is drawn when a page ends.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }

            /// <summary>
            /// Draws one line of text at absolute coordinates, measured in points from the
            /// bottom-left corner of the page, straight onto the writer's direct content. The calls
            /// must stay in order: BeginText, set position, set font, show text, EndText. A new
            /// non-embedded Helvetica base font with the CP1252 encoding is created on each call.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;
                //create a new block of text
                cb.BeginText();

                //position the text unsing absolute places 
                cb.SetTextMatrix(left, top);

                //set font details for the block of text 
                cb.SetFontAndSize(
                    BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);

                //write the text
                cb.ShowText(text);

                //tell the PDF this is the end of a block of text 
                cb.EndText();
            }

        }
    }
}
