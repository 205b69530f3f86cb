/*
 * Builds an A4 PDF of skip-hire waste transfer notes in an in-memory stream, one note per job
 * passed in. The constructor binds an iTextSharp writer to the document and stream and attaches
 * page events. GeneratePDF then stores the title and company details, opens the document, lets
 * GenerateReportData write every job, and closes it. Each job gets the company header and
 * fixed-layout tables of job, weighing, address, payment and signature details. When weighing data
 * exists, it also gets a second page built by one of the two tonnage methods. The company details
 * and logo live in fields that all these methods read, so they must be set before any page content
 * is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using static FenbeNia.WeighbridgeHelper;
using Zalronia.Core;
using Common = FenbeNia;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class PDFSkipTicket31Email : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and the memory stream in the constructor; it is kept so its
        /// CloseStream flag can be set.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Header logo, loaded once per GeneratePDF call from the company's ticket image URL and
        /// reused by every header on every page. Null means the header shows a blank cell instead.
        /// </summary>
        private iTextSharp.text.Image imgLogo;

        /// <summary>
        /// Colour for the fonts built inline further down; the two font fields below set black
        /// directly.
        /// </summary>
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Bold 9-point Helvetica for labels, captions and the company block in the header.
        /// </summary>
        private Font headerFont = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// Regular 9-point Helvetica used for most field values.
        /// </summary>
        private Font bigButNotBoldFont = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Company details for the current GeneratePDF call. It stays null until then, and the
        /// header, the carrier licence line and the registration footer all read it, so those
        /// methods throw if they run earlier.
        /// </summary>
        Common.CompanyInformation CompanyInfo = null;
        public PDFSkipTicket31Email(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes its margins as left, right, top, bottom, so the constructor's left,
            // top, right, bottom arguments are reordered here.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // Binding the writer to the document makes everything added to PDFDocument stream into
            // DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Attaching the events before Open means every page, the first included, gets the
            // header and footer.
            pdfWrite.PageEvent = new itsEvents();



            this.CloseStream = closeWriterOpen;
            // When true, closing the document also closes the memory stream; when false, the
            // stream stays open after Close so GeneratePDF can rewind it.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Writes one transfer note per element of data and returns the stream holding the finished
        /// PDF. The company details are stored before Open because the header code reads them, and
        /// the document is closed before returning so the stream holds a complete file.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<Common.SkipJobHelper.SkipJobDetails> data, Common.CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;

            CompanyInfo = compInfo;

            PDFDocument.Open();

            GenerateReportData(data);

            PDFDocument.Close();

            // Rewinds only when the stream was left open. A closed MemoryStream rejects a change
            // of Position, though its bytes can still be read with ToArray.
            if (CloseStream == false)
                DocumentMemoryStream.Position = 0;
            return DocumentMemoryStream;
        }

        #region Private methods
        /// <summary>
        /// Writes the three-column block that starts each page of a note: logo or blank, a narrow
        /// spacer, then the centred company block. It reads imgLogo and CompanyInfo, so
        /// GenerateReportData must have set both first.
        /// </summary>
        private void AddTicketGenericHeader()
        {

            // Widths 70/5/25 give the logo most of the row and leave the company text the right
            // quarter.
            PdfPTable innerHeader = CreateTable(new float[] { 70, 5, 25 }, 4, 0, "none");
            innerHeader.SetWidths(new float[] {70,5, 25 });
            PdfPTable mainTable = null;
            if (imgLogo != null)
            {

                // The logo sits in a one-column nested table so its cell can have zero border,
                // zero padding and left alignment, whatever the outer table's defaults are.
                mainTable = CreateTable(new float[] { 100 }, 0, 0, "none");
                mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                PdfPCell image = new PdfPCell(imgLogo);
                image.BorderWidth = 0;
                image.Padding = 0;
                image.HorizontalAlignment = Element.ALIGN_LEFT;
                image.PaddingBottom = 0;
                mainTable.AddCell(image);
                
                innerHeader.AddCell(mainTable);
            }
            else
            {
                // A blank keeps the three-cell row complete when no logo was loaded.
                innerHeader.AddCell(" ");
            }
            innerHeader.AddCell(" ");
            // Centring is set after the first two cells are added, so only the company block is
            // centred.
            innerHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // Lines are split with carriage returns, and the two leading ones push the name down.
            // Address parts are joined with commas even when empty, so an empty Address2 still
            // leaves a trailing comma after Address1.
            innerHeader.AddCell(new Phrase("\r\r"+CompanyInfo.Name + "\r" + "WASTE TRANSFER NOTE" + "\r" + CompanyInfo.Address1 + ", "
                + CompanyInfo.Address2 + "\r" + CompanyInfo.Address3 + ", " + CompanyInfo.Address4 + "," + CompanyInfo.Postcode + "\r" + "Tel:" + CompanyInfo.Telephone +
                "\r" + "Fax:" + CompanyInfo.Fax, headerFont));
            PDFDocument.Add(innerHeader);
        }

        /// <summary>
        /// Walks the jobs in order and writes each note straight after the previous one. A page
        /// break is forced only before a tonnage page, never between jobs. An empty list adds
        /// nothing between Open and Close.
        /// </summary>
        private void GenerateReportData(List<Common.SkipJobHelper.SkipJobDetails> data)
        {
            // The logo is fetched once for the whole run, not once per header.
            imgLogo = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

            foreach (Common.SkipJobHelper.SkipJobDetails o in data)
            {
                AddTicketGenericHeader();


                string productCode = o.ProductCode;
                string product = o.Product;
                string unitOfSale = o.UnitOfSale;
                // The confirmed waste type wins when its description is present. For example,
                // confirmed code W2 with description Mixed prints W2/Mixed; otherwise the booked
                // code and description are used. A confirmed description with an empty code still
                // takes this branch and prints /Mixed.
                string wasteType = !string.IsNullOrEmpty(o.WasteTypeConfDesc) ? (o.WasteTypeConfCode + "/" + o.WasteTypeConfDesc) : (o.WasteTypeCode + "/" + o.WasteTypeDescription);

                PDFDocument.Add(new Paragraph(" "));

                //type, order no, ticket no
                PdfPTable headerTable = CreateTable(new float[4], 4, 0, "none");
                // Four equal columns. Every row below must fill all four columns, using Colspan
                // where needed, or later cells shift into the wrong row.
                headerTable.SetWidths(new float[] {20f, 20f, 20f, 20f });
                headerTable.AddCell(new Phrase("Type: " + unitOfSale, headerFont));
                headerTable.AddCell(new Phrase("Order No: " + o.OrderNo, headerFont));
                headerTable.AddCell(new Phrase("Ticket No: " + o.TicketNo, headerFont));
                // Blank fourth cell completes the first row.
                headerTable.AddCell(new Phrase("", headerFont));




                //cash sale, date, customer order no
                headerTable.DefaultCell.Colspan = 4;
                // One empty cell spanning all four columns acts as a spacer row between field
                // groups; the same pattern repeats below.
                headerTable.AddCell(new Phrase("", bigButNotBoldFont));

                // Colspan must go back to 1 before the next group, because DefaultCell settings
                // apply to every later AddCell.
                headerTable.DefaultCell.Colspan = 1;
                headerTable.AddCell(new Phrase("Cash Sale: " + (o.CashSale ? "Yes" : "No"), bigButNotBoldFont));
                headerTable.AddCell(new Phrase("Date: " + o.Date, bigButNotBoldFont));
                headerTable.AddCell(new Phrase("Customer Order No: " + o.CustomerOrderNo, bigButNotBoldFont));
                headerTable.AddCell(new Phrase("", bigButNotBoldFont));

                //product, waste type

                headerTable.DefaultCell.Colspan = 4;
                headerTable.AddCell(new Phrase("", bigButNotBoldFont));

                // Two cells with a span of 2 fill the four-column row, giving product and waste
                // type half the width each.
                headerTable.DefaultCell.Colspan = 2;
                headerTable.AddCell(new Phrase("Product: (" + productCode + ") " + product, bigButNotBoldFont));
                headerTable.AddCell(new Phrase("Waste Type Code/Confirmed: " + wasteType, bigButNotBoldFont));

                headerTable.DefaultCell.Colspan = 4;
                headerTable.AddCell(new Phrase("", bigButNotBoldFont));

                headerTable.DefaultCell.Colspan = 1;
                headerTable.AddCell(new Phrase("Time On Site: " + o.TimeOnSite, bigButNotBoldFont));
                headerTable.AddCell(new Phrase("Time Start: " + o.TimeStart, bigButNotBoldFont));
                headerTable.AddCell(new Phrase("Time Stop: " + o.TimeStop, bigButNotBoldFont));
                headerTable.AddCell(new Phrase("Time Complete: " + o.TimeComplete, bigButNotBoldFont));

                headerTable.DefaultCell.Colspan = 4;
                headerTable.AddCell(new Phrase("", bigButNotBoldFont));

                //parking ticket, parking ticket value, cancelled, cancel reason
                headerTable.DefaultCell.Colspan = 1;
                // ParkingTicket is text. Empty or null prints No; otherwise Convert.ToBoolean
                // parses it, so True in any case prints Yes and False prints No. Any other text
                // throws FormatException and stops the whole PDF.
                headerTable.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(o.ParkingTicket)
                    ? Convert.ToBoolean(o.ParkingTicket) ? "Yes" : "No" :
                    "No"), bigButNotBoldFont));
                // An empty value prints 0.0, because the decimal literal keeps its one decimal
                // place. Otherwise Convert.ToDecimal parses the text under the current culture, so
                // 12.50 prints as 12.50 where '.' is the decimal separator, and unparsable text
                // throws.
                headerTable.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(o.ParkingTicketValue) ? 0.0m :
                    Convert.ToDecimal(o.ParkingTicketValue)), bigButNotBoldFont));
                headerTable.AddCell(new Phrase("Cancelled: " + (o.Cancelled ? "Yes" : "No"), bigButNotBoldFont));
                headerTable.AddCell(new Phrase("Cancelled Reason: " + o.CancelledReason, bigButNotBoldFont));

                //SIC code, EWC code, skip numbers
                headerTable.DefaultCell.Colspan = 4;
                headerTable.AddCell(new Phrase("", bigButNotBoldFont));


                headerTable.DefaultCell.Colspan = 1;
                headerTable.AddCell(new Phrase("SIC Code: " + o.SICCode, bigButNotBoldFont));

                // The confirmed EWC code is preferred when present, falling back to the booked
                // waste type's code.
                if (!string.IsNullOrEmpty(o.WasteTypeConfEWCCode))
                {
                    headerTable.AddCell(new Phrase("EWC Code: " + o.WasteTypeConfEWCCode, bigButNotBoldFont));
                }
                else
                {
                    headerTable.AddCell(new Phrase("EWC Code: " + o.WasteTypeEWCCode, bigButNotBoldFont));
                }

                // Both skip-number cells appear when either number exists, so one of them may
                // print an empty value. With neither number, two blanks keep the row at four
                // cells.
                if (!string.IsNullOrEmpty(o.SkipCollectedNo) || !string.IsNullOrEmpty(o.SkipDeliveredNo))
                {
                    headerTable.AddCell(new Phrase("Skip Col No: " + o.SkipCollectedNo, bigButNotBoldFont));
                    headerTable.AddCell(new Phrase("Skip Del No: " + o.SkipDeliveredNo, bigButNotBoldFont));

                }
                else
                {
                    headerTable.AddCell(new Phrase("", bigButNotBoldFont));
                    headerTable.AddCell(new Phrase("", bigButNotBoldFont));
                }

                PDFDocument.Add(headerTable);

                PDFDocument.Add(new Paragraph(" "));




                // Weighing block: a tally-number row, then a weights row, each padded to four
                // cells with blanks.
                PdfPTable weighbridgeTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                weighbridgeTable.SetWidths(new float[] { 20, 20, 20, 20 });
                weighbridgeTable.AddCell(new Phrase("Tally 1: " + o.GrossTallyNo, bigButNotBoldFont));
                weighbridgeTable.AddCell(new Phrase("Tally 2: " + o.TareTallyNo, bigButNotBoldFont));
                weighbridgeTable.AddCell(new Phrase("", bigButNotBoldFont));
                weighbridgeTable.AddCell(new Phrase("", bigButNotBoldFont));

                // TipWeight is nullable, as its HasValue check further down shows; a null nullable
                // prints as empty text after its label.
                weighbridgeTable.AddCell(new Phrase("Gross Weight: " + o.TipGross.ToString(), bigButNotBoldFont));
                weighbridgeTable.AddCell(new Phrase("Tare Weight: " + o.TipTare.ToString(), bigButNotBoldFont));
                weighbridgeTable.AddCell(new Phrase("Net Weight: " + o.TipWeight.ToString(), bigButNotBoldFont));
                weighbridgeTable.AddCell(new Phrase("", bigButNotBoldFont));

                // The disposal site appears only when an outlet code exists. Each optional part
                // gets a leading comma only when non-empty, so code OUT1, name Quarry and only a
                // town of Leeds give "Disposal Site: (OUT1) Quarry, Leeds".
                if (!string.IsNullOrEmpty(o.TipOutletCode))
                {
                    // This span of 4 stays in place, so the spacer, the site line and the licence
                    // line below each take a full row. Without an outlet code, the licence line
                    // takes a single column.
                    weighbridgeTable.DefaultCell.Colspan = 4;
                    weighbridgeTable.AddCell(new Phrase("", bigButNotBoldFont));
                    weighbridgeTable.AddCell(new Phrase(string.Format("Disposal Site: {0}{1}{2}{3}{4}{5}",
                        "(" + o.TipOutletCode + ") " + o.TipOutletName,
                        !string.IsNullOrEmpty(o.TipOutletAddress1) ? ", " + o.TipOutletAddress1 : "",
                        !string.IsNullOrEmpty(o.TipOutletAddress2) ? ", " + o.TipOutletAddress2 : "",
                        !string.IsNullOrEmpty(o.TipOutletAddress3) ? ", " + o.TipOutletAddress3 : "",
                        !string.IsNullOrEmpty(o.TipOutletTown) ? ", " + o.TipOutletTown : "",
                        !string.IsNullOrEmpty(o.TipOutletPostcode) ? ", " + o.TipOutletPostcode : ""), bigButNotBoldFont));
                }


                weighbridgeTable.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + o.TipOutletWasteCode, bigButNotBoldFont));
                 

                PDFDocument.Add(weighbridgeTable);


                // Single-column table holding the fixed disposal terms and the waste hierarchy
                // declaration, with blank cells around them.
                PdfPTable termsConditionstable = CreateTable(new float[] { 100 }, 4, 0, "none");
                termsConditionstable.AddCell(new Phrase("", bigButNotBoldFont));

                // Fixed text. Each newline followed by leading spaces indents the continuation
                // line under its bullet.
                var disclaimer1 =  "- General waste skips must not contain, Asbestos, Tree Roots, Tyres, Special Wastes, Plasterboard, TV’s and computer monitors, Fridges or Freezers, Fluorescent tubes, \n   items will be returned to the hirer and a £15 charge will apply \n- Loads are to be level.\n" +
                                    "- For all other terms and conditions please visit www.skiphire.example / information - and - downloads / terms - and - conditions";

                termsConditionstable.AddCell(new Phrase(disclaimer1, bigButNotBoldFont));
                termsConditionstable.AddCell(new Phrase("", bigButNotBoldFont));

                termsConditionstable.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales) Regulations 2011’", bigButNotBoldFont));
                
                termsConditionstable.AddCell(new Phrase("", bigButNotBoldFont));
                PDFDocument.Add(termsConditionstable);

                // Collects the account address parts. The IsNullOrWhiteSpace checks drop blank
                // parts so no empty lines appear, and AppendLine ends every kept part, the last
                // included, with Environment.NewLine.
                StringBuilder AccountAddress = new StringBuilder();
                if (!string.IsNullOrWhiteSpace(o.AccountNo))
                {
                    AccountAddress.AppendLine(o.AccountNo);
                }
                if (!string.IsNullOrWhiteSpace(o.AccountAddressLine1))
                {
                    AccountAddress.AppendLine(o.AccountAddressLine1);
                }
                if (!string.IsNullOrWhiteSpace(o.AccountAddressLine2))
                {
                    AccountAddress.AppendLine(o.AccountAddressLine2);
                }
                if (!string.IsNullOrWhiteSpace(o.AccountAddressLine3))
                {
                    AccountAddress.AppendLine(o.AccountAddressLine3);
                }
                if (!string.IsNullOrWhiteSpace(o.AccountAddressLine4))
                {
                    AccountAddress.AppendLine(o.AccountAddressLine4);
                }
                if (!string.IsNullOrWhiteSpace(o.AccountAddressPostcode))
                {
                    AccountAddress.AppendLine(o.AccountAddressPostcode);
                }

                // Same pattern for the delivery address, starting from its number and name. The
                // tonnage pages instead format fixed slots and keep blank lines.
                StringBuilder DeliveryAddress = new StringBuilder();
                if (!string.IsNullOrWhiteSpace(o.DelliveryAddressNo))
                {
                    DeliveryAddress.AppendLine(o.DelliveryAddressNo);
                }
                if (!string.IsNullOrWhiteSpace(o.DeliveryAddressName))
                {
                    DeliveryAddress.AppendLine(o.DeliveryAddressName);
                }
                if (!string.IsNullOrWhiteSpace(o.DeliveryAddressLine1))
                {
                    DeliveryAddress.AppendLine(o.DeliveryAddressLine1);
                }
                if (!string.IsNullOrWhiteSpace(o.DeliveryAddressLine2))
                {
                    DeliveryAddress.AppendLine(o.DeliveryAddressLine2);
                }
                if (!string.IsNullOrWhiteSpace(o.DeliveryAddressLine3))
                {
                    DeliveryAddress.AppendLine(o.DeliveryAddressLine3);
                }
                if (!string.IsNullOrWhiteSpace(o.DeliveryAddressTown))
                {
                    DeliveryAddress.AppendLine(o.DeliveryAddressTown);
                }
                if (!string.IsNullOrWhiteSpace(o.DeliveryAddressPostcode))
                {
                    DeliveryAddress.AppendLine(o.DeliveryAddressPostcode);
                }


                // Three columns: account address, delivery address and, for cash sales, a payment
                // summary. The heading row leaves the third heading blank.
                PdfPTable addressTable = CreateTable(new float[] { 33, 33, 34 }, 4, 0, "none");
                addressTable.SetWidths(new float[] { 33, 33, 34 });
                addressTable.AddCell(new Phrase("Account Address:", headerFont));
                addressTable.AddCell(new Phrase("Delivery Address:", headerFont));
                addressTable.AddCell("");

                addressTable.AddCell(new Phrase(AccountAddress.ToString()
                    , bigButNotBoldFont));


                addressTable.AddCell(new Phrase(DeliveryAddress.ToString()
                    , bigButNotBoldFont));
                // Only cash sales show amounts; otherwise the third cell is blank so the row still
                // has three cells.
                if (o.CashSale == true)
                {
                    // Nested four-column table with one label and one amount per row, plus two
                    // blanks to fill each row.
                    PdfPTable paymentTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    paymentTable.AddCell(new Phrase("Nett:", bigButNotBoldFont));
                    // {0:C} uses the current culture's currency symbol and decimals, so 12.5
                    // prints as £12.50 under en-GB.
                    paymentTable.AddCell(new Phrase(string.Format("{0:C}", o.PaymentNetIncExtraChrgs), bigButNotBoldFont));
                    paymentTable.AddCell(new Phrase("", bigButNotBoldFont));
                    paymentTable.AddCell(new Phrase("", bigButNotBoldFont));

                    paymentTable.AddCell(new Phrase("VAT:", bigButNotBoldFont));
                    paymentTable.AddCell(new Phrase(string.Format("{0:C}", o.PaymentVATIncExtraChrgs), bigButNotBoldFont));
                    paymentTable.AddCell(new Phrase("", bigButNotBoldFont));
                    paymentTable.AddCell(new Phrase("", bigButNotBoldFont));

                    paymentTable.AddCell(new Phrase("Total:", bigButNotBoldFont));
                    paymentTable.AddCell(new Phrase(string.Format("{0:C}", o.PaymentTotalIncExtraChrgs), bigButNotBoldFont));
                    paymentTable.AddCell(new Phrase("", bigButNotBoldFont));
                    paymentTable.AddCell(new Phrase("", bigButNotBoldFont));
                    // The whole payment table becomes the third cell of the address row.
                    addressTable.AddCell(paymentTable);
                }
                else
                {
                    addressTable.AddCell("");
                }

                PDFDocument.Add(addressTable);

                PdfPTable driverSignatureTable = CreateTable(new float[] { 100 }, 4, 0, "none");

                driverSignatureTable.AddCell(new Paragraph("Vehicle: " + o.Vehicle, bigButNotBoldFont));
                driverSignatureTable.AddCell(new Paragraph("Driver: " + o.Driver, bigButNotBoldFont));
                // The carrier licence comes from the company details rather than the job; a null
                // value prints as nothing after the label.
                driverSignatureTable.AddCell(new Paragraph("Waste Carriers Licence No: " + Convert.ToString(CompanyInfo.WasteCarrierNo), bigButNotBoldFont));
                PDFDocument.Add(driverSignatureTable);

                PDFDocument.Add(new Paragraph(" "));


                // Captions go in the first row and images or blanks in the second, each taking
                // half the width.
                PdfPTable SignaturesTable = CreateTable(new float[] { 50,50 }, 4, 0, "none");
                SignaturesTable.SetWidths(new float[] { 50, 50 });

                SignaturesTable.AddCell(new Phrase("Customer: " + o.CustomerSignatureString, headerFont));
                SignaturesTable.AddCell(new Phrase("Driver: " + o.DriverSignatureString, headerFont));

                if (o.PdfCustomerSignature != null)
                {
                    // The signature image is embedded with PNG as its stated format.
                    SignaturesTable.AddCell(iTextSharp.text.Image.GetInstance(o.PdfCustomerSignature, System.Drawing.Imaging.ImageFormat.Png));
                }
                else
                {
                    // An empty phrase stands in for a missing signature so the two-column row
                    // stays complete.
                    SignaturesTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                }
                if (o.PdfDriverSignature != null)
                {
                    SignaturesTable.AddCell(iTextSharp.text.Image.GetInstance(o.PdfDriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                }
                else
                {
                    SignaturesTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                }
                PDFDocument.Add(SignaturesTable);

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable photosTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                photosTable.SetWidths(new float[] { 50, 50 });

                photosTable.AddCell(new Phrase("Photo 1: ", headerFont));
                photosTable.AddCell(new Phrase("Photo 2: ", headerFont));


                if (o.Photo1 != null)
                {
                    photosTable.AddCell(iTextSharp.text.Image.GetInstance(o.Photo1));
                }
                else
                {
                    photosTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                }
                if (o.Photo2 != null)
                {
                    photosTable.AddCell(iTextSharp.text.Image.GetInstance(o.Photo2));
                }
                else
                {
                    photosTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                }


                // Registration block after a full-width spacer cell. Widths 10/40/15/35 hold a
                // blank, the company registration, a blank and the VAT number.
                PdfPTable companyReg = CreateTable(new float[] { 10, 40, 15, 35 }, 4, 0,"none");
                companyReg.SetWidths(new float[] { 10, 40, 15, 35 });

                // When neither signature image is present, a run of carriage returns makes the
                // spacer cell tall, pushing the registration line further down the page.
                string spaces = (o.PdfCustomerSignature == null && o.PdfDriverSignature == null) ? "\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r" : "";

                PdfPCell cellSpaces = new PdfPCell(new Phrase(spaces, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                cellSpaces.Colspan = 4;
                cellSpaces.Border = 0;
                cellSpaces.HorizontalAlignment = Element.ALIGN_CENTER;
                companyReg.AddCell(cellSpaces);

                companyReg.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                companyReg.AddCell(new Phrase("Company Registration: " + CompanyInfo.RegistrationNo, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                companyReg.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                companyReg.AddCell(new Phrase("VAT Registration No: " + CompanyInfo.VatNo, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));

                PDFDocument.Add(companyReg);


                // Chooses the second page. A weighbridge ticket whose items' NetValue sum is above
                // zero gets the full tonnage page; items with NetValue 0 and 0 sum to 0 and fall
                // through. Otherwise a job with a TipWeight value gets the simpler page, and with
                // neither no second page is written.
                if (o.WeighbridgeTicket != null
                    && o.WeighbridgeTicket.Items != null
                    && o.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0
                    )
                {
                    // The tonnage page always starts on a fresh page, so its own header lands at
                    // the top.
                    PDFDocument.NewPage();

                    GenerateTonnageTicket(o.WeighbridgeTicket);
                }
                else if (o.TipWeight.HasValue)
                {
                    PDFDocument.NewPage();

                    GenerateTonnageTicketWithoutWBTicket(o);
                }
            }
        }

        /// <summary>
        /// Builds the tonnage page from the job's own tip fields when no usable weighbridge ticket
        /// exists. It writes the header, a vehicle and ticket row, the addresses and a single
        /// seven-column product row, with no signature section.
        /// </summary>
        private void GenerateTonnageTicketWithoutWBTicket(Common.SkipJobHelper.SkipJobDetails ticket)
        {
            try
            {
                AddTicketGenericHeader();

                // add main header
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable headerTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                headerTable.SetWidths(new float[] { 20, 20, 20, 20 });
                // Fonts are built per cell with the same bold 9-point settings as the headerFont
                // field.
                headerTable.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor)));
                headerTable.AddCell(new Phrase("Driver: " + ticket.Driver, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor)));
                headerTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor)));
                headerTable.AddCell(new Phrase("Date:" + ticket.Date, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor)));


                PDFDocument.Add(headerTable);

                PDFDocument.Add(new Paragraph(" "));

                // second main row with addess information             
                PdfPTable addressTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                addressTable.SetWidths(new float[] { 50, 50 });
                addressTable.AddCell(new Phrase("Account Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor)));
                addressTable.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor)));
                // Fixed five-slot layout: every field gets its own line even when empty, so a
                // missing Line3 leaves a blank line, and null values print as empty text.
                addressTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                    ticket.AccountName,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressPostcode
                    ), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, textColor)));

                addressTable.AddCell(new Phrase(
                    string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                    ticket.DeliveryAddressName,
                    ticket.DeliveryAddressLine1,
                    ticket.DeliveryAddressLine2,
                    ticket.DeliveryAddressLine3,
                    ticket.DeliveryAddressPostcode
                    ), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, textColor)));

                PDFDocument.Add(addressTable);

                // add type table                      
                PDFDocument.Add(new Paragraph(" "));

                // Seven equal columns; the heading row and the data row must each supply seven
                // cells.
                PdfPTable typeTable = CreateTable(new float[] { 20, 20, 20, 20, 20, 20, 20 }, 4, 0, "none");
                typeTable.SetWidths(new float[] { 20, 20, 20, 20, 20, 20, 20 });

                // This local hides the headerFont field inside this method, using the same font
                // settings.
                iTextSharp.text.Font headerFont = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor);
                typeTable.AddCell(new iTextSharp.text.Paragraph("Product", headerFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph("Unit", headerFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph("Container", headerFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph("Qty", headerFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph("Net", headerFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph("PPU", headerFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph("Net Total", headerFont));

                iTextSharp.text.Font dataFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor);
                // Columns fill in order, so the Product heading shows WasteTypeCode, Unit shows
                // TipUnitOfSaleCode and Container shows ProductCode.
                typeTable.AddCell(new iTextSharp.text.Paragraph(ticket.WasteTypeCode, dataFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph(ticket.TipUnitOfSaleCode, dataFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph(ticket.ProductCode, dataFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph(ticket.TipQty.ToString(), dataFont));
                // Net is TipWeight, which has a value here because this page is reached only
                // through the HasValue check.
                typeTable.AddCell(new iTextSharp.text.Paragraph(ticket.TipWeight.ToString(), dataFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph(ticket.TipChargeValue.ToString(), dataFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph(ticket.TipNett.ToString(), dataFont));

                PDFDocument.Add(typeTable);

                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                var r = ex.Message;
                // A bare throw keeps the original stack trace and lets the failure abort
                // GeneratePDF.
                throw;
            }
        }

        /// <summary>
        /// Builds the tonnage page from a weighbridge ticket. It writes the same header, vehicle
        /// and address rows as the fallback page, then one nine-column row per item with tare and
        /// gross included, then operator and driver signatures.
        /// </summary>
        private void GenerateTonnageTicket(Common.WeighbridgeHelper.WeighbridgePdfTicket ticket)
        {
            try
            {
                AddTicketGenericHeader();

                #region Tonnage Ticket
                // add main header
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable headerTable = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                headerTable.SetWidths(new float[] { 20, 20, 20, 20 });
                headerTable.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor)));
                headerTable.AddCell(new Phrase("Driver: " + ticket.Driver, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor)));
                headerTable.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor)));
                headerTable.AddCell(new Phrase("Date:" + ticket.Date, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor)));


                PDFDocument.Add(headerTable);

                PDFDocument.Add(new Paragraph(" "));

                // second main row with addess information             
                PdfPTable addressTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                addressTable.SetWidths(new float[] { 50, 50 });
                addressTable.AddCell(new Phrase("Account Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor)));
                addressTable.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor)));
                addressTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                    ticket.AccountName,
                    ticket.AccountAddressLine1,
                    ticket.AccountAddressLine2,
                    ticket.AccountAddressLine3,
                    ticket.AccountAddressPostcode
                    ), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, textColor)));

                addressTable.AddCell(new Phrase(
                    string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                    ticket.DeliveryAddressName,
                    ticket.DeliveryAddressLine1,
                    ticket.DeliveryAddressLine2,
                    ticket.DeliveryAddressLine3,
                    ticket.DeliveryAddressPostcode
                    ), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, textColor)));

                PDFDocument.Add(addressTable);

                // add type table                      
                PDFDocument.Add(new Paragraph(" "));

                // Nine equal columns; each item below supplies exactly nine cells so the rows stay
                // aligned.
                PdfPTable typeTable = CreateTable(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 }, 4, 0, "none");
                typeTable.SetWidths(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 });

                iTextSharp.text.Font headerFont = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor);
                typeTable.AddCell(new iTextSharp.text.Paragraph("Product", headerFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph("Unit", headerFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph("Container", headerFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph("Qty", headerFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph("Tare", headerFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph("Gross", headerFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph("Net", headerFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph("PPU", headerFont));
                typeTable.AddCell(new iTextSharp.text.Paragraph("Net Total", headerFont));


                iTextSharp.text.Font dataFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor);
                // Items is non-null here because the caller checked it before summing NetValue.
                // PPU and Net are already text and are added as they stand.
                foreach (WeighbridgePdfTicketItem item in ticket.Items)
                {
                    typeTable.AddCell(new iTextSharp.text.Paragraph(item.Product, dataFont));
                    typeTable.AddCell(new iTextSharp.text.Paragraph(item.Unit, dataFont));
                    typeTable.AddCell(new iTextSharp.text.Paragraph(item.Container, dataFont));
                    typeTable.AddCell(new iTextSharp.text.Paragraph(item.Qty.ToString(), dataFont));
                    typeTable.AddCell(new iTextSharp.text.Paragraph(item.WeightTare.ToString(), dataFont));
                    typeTable.AddCell(new iTextSharp.text.Paragraph(item.WeightGross.ToString(), dataFont));
                    typeTable.AddCell(new iTextSharp.text.Paragraph(item.WeightNett.ToString(), dataFont));
                    typeTable.AddCell(new iTextSharp.text.Paragraph(item.PPU, dataFont));
                    typeTable.AddCell(new iTextSharp.text.Paragraph(item.Net, dataFont));
                }
                

                PDFDocument.Add(typeTable);

                PDFDocument.Add(new Paragraph(" "));

                PDFDocument.Add(new Paragraph(" "));
                #endregion

                #region Drivers sign part
                // A caption row and then a signature row, with the operator on the left and the
                // driver on the right.
                PdfPTable driverSignatureTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                driverSignatureTable.SetWidths(new float[] { 50, 50 });

                driverSignatureTable.AddCell(new Phrase("Operator Signature: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, textColor)));
                driverSignatureTable.AddCell(new Phrase("Driver Signature: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, textColor)));

                // Set after the captions are added, so only the signature row below is fixed at
                // 100 points high.
                driverSignatureTable.DefaultCell.FixedHeight = 100f;

                if (ticket.OperatorSignature != null)
                {
                    driverSignatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, System.Drawing.Imaging.ImageFormat.Png));
                }
                else
                {
                    driverSignatureTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                }

                if (ticket.DriverSignature != null)
                {
                    driverSignatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                }
                else
                {
                    driverSignatureTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor)));
                }

                PDFDocument.Add(driverSignatureTable);
                #endregion
            }
            catch (Exception ex)
            {
                var r = ex.Message;
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Renders the shared header on every new page and the footer on every finished page, both
        /// through the writer passed to the event.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// A long table that overflows onto a new page also triggers this, so continuation
            /// pages get the header too.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }

            /// <summary>
            /// Also fires for the last page when the document is closed.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
    }
}
