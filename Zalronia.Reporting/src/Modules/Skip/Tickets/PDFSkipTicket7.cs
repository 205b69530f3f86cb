/*
 * Builds a PDF of skip job tickets with iTextSharp into an in-memory stream, one block of tables
 * per SkipJobDetails record, with company details from a CompanyInformation object. The
 * constructor sets up the A4 document, writer and page event handler. GeneratePDF stores the title
 * and company data in fields, opens the document, lets GenerateReportData add the tables and then
 * closes it, so the calls must come in that order. The itsEvents handler draws the shared header
 * and footer through PDFBase whenever iText starts or ends a page.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia;
using static FenbeNia.SkipJobHelper;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class PDFSkipTicket7 : PDFBase
    {
        /// <summary>
        /// The writer for this instance's document. OnStartPage uses its writer argument.
        /// </summary>
        PdfWriter pdfWrite;
        /// <summary>
        /// Loaded once per GenerateReportData call from CompanyInfo.ImgTicketUrl and reused in the
        /// header table of every ticket.
        /// </summary>
        private iTextSharp.text.Image logo;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Font for the company address cell, at the size PDFBase uses for table content.
        /// </summary>
        iTextSharp.text.Font uf = iTextSharp.text.FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize, iTextSharp.text.BaseColor.BLACK);
        /// <summary>
        /// Set only by GeneratePDF, and GenerateReportData reads its members without a null check,
        /// so it must hold a value before any ticket is built.
        /// </summary>
        FenbeNia.CompanyInformation CompanyInfo = null;
        /// <summary>
        /// Keeps its empty default when GeneratePDF gets a null or empty declaration.
        /// </summary>
        string Declaration = "";
        /// <summary>
        /// Registered as the writer's PageEvent in the constructor, so iText calls these overrides
        /// on every page, including the breaks forced by NewPage.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // The header is drawn with the writer passed in, the one of this document.
                PDFBase.RenderHeader(document, writer);
            }

            /// <summary>
            /// Called by iText as each page is finished, including the last one when the document
            /// is closed.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }

        }
        /// <summary>
        /// The margins are passed to Document in iText's order: left, right, top, bottom. That is
        /// why paddingRight comes third there although it is the third parameter here only by
        /// chance of order. The writer is bound to the MemoryStream before GeneratePDF opens the
        /// document.
        /// </summary>
        public PDFSkipTicket7(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            base.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // The value of closeWriterOpen is copied to both the base flag and the writer. With
            // true, iText closes DocumentMemoryStream when the document is closed. With false the
            // stream stays open for the caller.
            base.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = base.CloseStream;
        }

        /// <summary>
        /// Returns the same stream each time; a second call on one instance fails because the
        /// document has already been closed. A non-empty declaration replaces the stored one, while
        /// null or empty leaves it as it was.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobDetails> data, CompanyInformation compInfo, string declaration)
        {
            ReportTitle = reportTitle;
            CompanyInfo = compInfo;
            if (!string.IsNullOrEmpty(declaration))
                Declaration = declaration;
            // Content can only be added after Open, and Close writes the trailer and ends the last
            // page, so GenerateReportData must run between them.
            PDFDocument.Open();
            this.GenerateReportData(data);
            PDFDocument.Close();

            // Only an open stream is rewound, so the caller reads from the first byte. A stream
            // closed by the writer would throw on setting Position.
            if (!base.CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes every record in list order as a run of tables. Each table is followed by a
        /// one-space paragraph as a gap. Page breaks are forced only before the photos and before
        /// the terms, and other breaks come from iText when a page fills. A null list throws at the
        /// foreach. An empty list adds no content.
        /// </summary>
        private void GenerateReportData(List<SkipJobDetails> data)
        {
            logo = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

            foreach (var d in data)
            {
                #region Ticket No
                // SetWidths with four equal values gives four columns of a quarter each (20 of
                // 80). iText only lays out complete rows, so every table here is filled to a
                // multiple of its column count.
                PdfPTable ticketNoTable = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                ticketNoTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                ticketNoTable.AddCell(new Phrase("Type: " + d.Type, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                ticketNoTable.AddCell(new Phrase("Order No: " + d.OrderNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                ticketNoTable.AddCell(new Phrase("Ticket No: " + d.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                // Nested table that becomes the fourth cell of the ticket row: the logo above the
                // address text.
                PdfPTable TableCompanyDetails = CreateTable(new float[] { 100 }, 4, 0, "none");

                TableCompanyDetails.AddCell(logo);
                
                // Parts are joined with commas, with the telephone on a new line. For example,
                // Address1 "1 High St", empty Address2 and Address3, Town "Leeds", Postcode "LS1"
                // and Telephone "0113" give "1 High St,Leeds,LS1" and then "0113" on the next
                // line. Empty or null parts add nothing.
                string address = CompanyInfo.Address1 ?? "";
                if (!string.IsNullOrEmpty(CompanyInfo.Address2))
                    address += "," + CompanyInfo.Address2;
                if (!string.IsNullOrEmpty(CompanyInfo.Address3))
                    address += "," + CompanyInfo.Address3;
                if (!string.IsNullOrEmpty(CompanyInfo.Town))
                    address += "," + CompanyInfo.Town;
                if (!string.IsNullOrEmpty(CompanyInfo.Postcode))
                    address += "," + CompanyInfo.Postcode;
                if (!string.IsNullOrEmpty(CompanyInfo.Telephone))
                    address += "\n" + CompanyInfo.Telephone;

                TableCompanyDetails.AddCell(new Phrase(address, this.uf));
                // Completes the first row of four: type, order number, ticket number and the
                // company block.
                ticketNoTable.AddCell(TableCompanyDetails);

                PDFDocument.Add(ticketNoTable);
                PDFDocument.Add(new Paragraph(" ")); 
                #endregion

                // Smaller 7 point font shared by the data rows below. The headings and addresses
                // use 9 point fonts made inline.
                Font DataFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                #region Cahs, Date, Prod Code
                PdfPTable PdfPTable2 = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                PdfPTable2.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // CashSale is a bool printed as Yes or No, and the other three values are added as
                // they stand.
                PdfPTable2.AddCell(new Phrase("Cash Sale: " + (d.CashSale ? "Yes" : "No"), DataFont));
                PdfPTable2.AddCell(new Phrase("Date: " + d.Date, DataFont));
                PdfPTable2.AddCell(new Phrase("Product: " + d.ProductCode, DataFont));
                PdfPTable2.AddCell(new Phrase("Customer Order No: " + d.CustomerOrderNo, DataFont));
                PDFDocument.Add(PdfPTable2);
                PDFDocument.Add(new Paragraph(" ")); 
                #endregion

                #region Time On Site, Time Start, Time Stop, Time Complete
                // Each time value is added with string concatenation, so a null value prints only
                // its label.
                PdfPTable PdfPTable3 = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                PdfPTable3.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                PdfPTable3.AddCell(new Phrase("Time On Site: " + d.TimeOnSite, DataFont));
                PdfPTable3.AddCell(new Phrase("Time Start: " + d.TimeStart, DataFont));
                PdfPTable3.AddCell(new Phrase("Time Stop: " + d.TimeStop, DataFont));
                PdfPTable3.AddCell(new Phrase("Time Complete: " + d.TimeComplete, DataFont));
                PDFDocument.Add(PdfPTable3);
                PDFDocument.Add(new Paragraph(" ")); 
                #endregion

                #region Waiting Tiem, Waiting Tiem Charge, Waste Type Code/Confirmed
                PdfPTable PdfPTable4 = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                PdfPTable4.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // WaitingTime is a string. Convert.ToBoolean accepts only "True" or "False" in any
                // case and throws FormatException for other text, so a value such as "1" stops the
                // whole PDF.
                if (!string.IsNullOrEmpty(d.WaitingTime))
                {
                    PdfPTable4.AddCell(new Phrase("Waiting Time: " + (Convert.ToBoolean(d.WaitingTime) ? "Yes" : "No"), DataFont));
                }
                else
                {
                    // The blank placeholder keeps the charge in the second column and the row at
                    // four cells.
                    PdfPTable4.AddCell(new Phrase(" ", DataFont));
                }
                // Empty or null prints "0". Otherwise the text is parsed as a decimal in the
                // current culture, and the scale is kept, so "12.50" prints "12.50". Text that is
                // not a number throws FormatException.
                PdfPTable4.AddCell(new Phrase("Waiting Time Charge: " + (string.IsNullOrEmpty(d.WaitingTimeCharge) ? Decimal.Zero.ToString() : Convert.ToDecimal(d.WaitingTimeCharge).ToString()), DataFont));
                PdfPTable4.AddCell(new Phrase("Waste Type Code/Confirmed:", DataFont));
                // Code and description share one cell, joined by "/". A null on either side prints
                // as empty, as in "ABC/".
                PdfPTable4.AddCell(new Phrase(d.WasteTypeConfCode + "/" + d.WasteTypeConfDesc, DataFont));
                
                PDFDocument.Add(PdfPTable4);
                PDFDocument.Add(new Paragraph(" ")); 
                #endregion

                #region Parking Ticket, Parking Ticket Value, Cancelled, Cancelled Reason
                PdfPTable PdfPTable5 = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                PdfPTable5.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                // Empty or null counts as "No". Otherwise the same Convert.ToBoolean rule as the
                // waiting time applies, so "true" gives "Yes".
                PdfPTable5.AddCell(new Phrase("Parking Ticket: " + (string.IsNullOrEmpty(d.ParkingTicket) ? "No" : Convert.ToBoolean(d.ParkingTicket) ? "Yes" : "No"), DataFont));
                // Same parsing as the waiting charge: empty prints "0", and a number is printed
                // from its parsed decimal.
                PdfPTable5.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(d.ParkingTicketValue) ? Decimal.Zero.ToString() : Convert.ToDecimal(d.ParkingTicketValue).ToString()), DataFont));
                PdfPTable5.AddCell(new Phrase("Cancelled: " + (d.Cancelled ? "Yes" : "No"), DataFont));
                PdfPTable5.AddCell(new Phrase("Cancelled Reason: " + d.CancelledReason, DataFont));
                PDFDocument.Add(PdfPTable5);
                PDFDocument.Add(new Paragraph(" ")); 
                #endregion

                #region Skip Delivered, Skip Collected
                // "Skip Col No" is read from SkipCollectedNo and "Skip Del No" from
                // SkipDeliveredNo. The row appears when either value is non-empty. A missing one
                // still prints its label with nothing after it.
                string skipNo = d.SkipCollectedNo;
                string recoveryNo = d.SkipDeliveredNo;
                if (!string.IsNullOrEmpty(skipNo) || !string.IsNullOrEmpty(recoveryNo))
                {
                    PdfPTable TableSkipRecoveryNo = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    TableSkipRecoveryNo.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    TableSkipRecoveryNo.AddCell(new Phrase("Skip Col No: " + skipNo, DataFont));
                    TableSkipRecoveryNo.AddCell(new Phrase("Skip Del No: " + recoveryNo, DataFont));
                    // Two empty cells fill the row to four so iText renders it.
                    TableSkipRecoveryNo.AddCell(new Phrase("", DataFont));
                    TableSkipRecoveryNo.AddCell(new Phrase("", DataFont));
                    PDFDocument.Add(TableSkipRecoveryNo);
                    PDFDocument.Add(new Paragraph(" "));
                } 
                #endregion

                #region SIC Code, EWC Code, Disposal Site
                PdfPTable TableProperties = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                TableProperties.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                TableProperties.AddCell(new Phrase("SIC Code: " + d.SICCode, DataFont));
                TableProperties.AddCell(new Phrase("EWC Code: " + d.WasteTypeEWCCode, DataFont));
                // The disposal site cell lists the outlet name and each non-empty address part on
                // its own line. For example, name "North Tip", Address1 "Mill Lane" and Postcode
                // "AB1" give three lines.
                string outletName = d.TipOutletName;
                if (!string.IsNullOrEmpty(d.TipOutletAddress1))
                    outletName += "\n" + d.TipOutletAddress1;
                if (!string.IsNullOrEmpty(d.TipOutletAddress2))
                    outletName += "\n" + d.TipOutletAddress2;
                if (!string.IsNullOrEmpty(d.TipOutletAddress3))
                    outletName += "\n" + d.TipOutletAddress3;
                if (!string.IsNullOrEmpty(d.TipOutletTown))
                    outletName += "\n" + d.TipOutletTown;
                if (!string.IsNullOrEmpty(d.TipOutletPostcode))
                    outletName += "\n" + d.TipOutletPostcode;

                TableProperties.AddCell(new Phrase("Disposal Site: " + outletName, DataFont));
                // The fourth cell holds the outlet's waste code with no label.
                TableProperties.AddCell(new Phrase(d.TipOutletWasteCode, DataFont));
                PDFDocument.Add(TableProperties);
                PDFDocument.Add(new Paragraph(" ")); 
                #endregion

                #region Company Details
                // Cells go in this order: the optional notes, then the company registration line,
                // the permit line and the fixed waste hierarchy declaration. Notes that are only
                // whitespace are skipped.
                PdfPTable TableCompanyInfo = CreateTable(new float[] { 100 }, 4, 0, "none");
                if (!string.IsNullOrWhiteSpace(d.Notes))
                {
                    TableCompanyInfo.AddCell(new Phrase("Notes:", DataFont));
                    TableCompanyInfo.AddCell(new Phrase(d.Notes, DataFont));
                    // An empty cell follows the notes text, before the registration line.
                    TableCompanyInfo.AddCell(new Phrase("", DataFont));
                }
                // The trailing "SIC Code 38.11" is fixed text, separate from the per-ticket
                // d.SICCode shown earlier.
                TableCompanyInfo.AddCell(new Phrase((CompanyInfo.Name) + ". Company Registration: " + CompanyInfo.LicenceNo + " VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11", DataFont));
                TableCompanyInfo.AddCell(new Phrase("Environmental Permit number: " + CompanyInfo.PermitNo + " Waste Carriers/ Brokers Registration: " + CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency", DataFont));
                TableCompanyInfo.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", DataFont));
                PDFDocument.Add(TableCompanyInfo);
                PDFDocument.Add(new Paragraph(" ")); 
                #endregion

                #region Address Details
                // The relative widths 50, 50, 20 and 20 (140 in total) give each address column
                // about 36% and each payment column about 14%.
                PdfPTable TableAddressInfo = CreateTable(new float[] { 50, 50, 20, 20 }, 4, 0, "none");
                TableAddressInfo.SetWidths(new float[] { 50, 50, 20, 20 });
                TableAddressInfo.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                TableAddressInfo.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                // Two blank cells complete the heading row so the address blocks start a new row.
                TableAddressInfo.AddCell(" ");
                TableAddressInfo.AddCell(" ");

                // The line count is fixed by the format string, and a null value formats as an
                // empty string. So missing address lines leave blank lines instead of moving the
                // postcode up.
                TableAddressInfo.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    d.AccountName,
                    d.AccountAddressLine1,
                    d.AccountAddressLine2,
                    d.AccountAddressLine3,
                    d.AccountAddressLine4,
                    d.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                TableAddressInfo.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    d.DelliveryAddressNo,
                    d.DeliveryAddressName,
                    d.DeliveryAddressLine1,
                    d.DeliveryAddressLine2,
                    d.DeliveryAddressLine3,
                    d.DeliveryAddressLine4,
                    d.DeliveryAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                // Payment amounts are printed only for PaymentType 2 or 3. Any other value adds
                // two blank cells so the row still has four cells.
                if (d.PaymentType == 2 || d.PaymentType == 3)
                {
                    // Changing DefaultCell affects only cells added after this point, so the two
                    // payment cells sit at the bottom and the address cells do not.
                    TableAddressInfo.DefaultCell.VerticalAlignment = Element.ALIGN_BOTTOM;
                    // Labels and amounts sit in separate cells and line up because both use the
                    // same blank-line spacing.
                    TableAddressInfo.AddCell(new Phrase("Nett:\n\nVAT:\n\nTotal:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // "C" and "c" are the same currency specifier and use the current culture. For
                    // example, 10, 2 and 12 print as the culture's currency forms of those values.
                    TableAddressInfo.AddCell(new Phrase(string.Format("{0:C}\n\n{1:C}\n\n{2:c}", d.PaymentAmount, d.PaymentVAT, d.PaymentTotal),
                        FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                }
                else
                {
                    TableAddressInfo.AddCell(" ");
                    TableAddressInfo.AddCell(" ");
                }

                PDFDocument.Add(TableAddressInfo);
                PDFDocument.Add(new Paragraph(" ")); 
                #endregion

                #region Vehicle, Driver
                PdfPTable TableCompanyDriverInfo = CreateTable(new float[] { 100 }, 4, 0, "none");
                TableCompanyDriverInfo.AddCell(new Paragraph("Vehicle: " + d.Vehicle , DataFont));
                TableCompanyDriverInfo.AddCell(new Paragraph("Driver: " + d.Driver , DataFont));
                PDFDocument.Add(TableCompanyDriverInfo);
                PDFDocument.Add(new Paragraph(" "));
                #endregion

                #region Signatures
                PdfPTable TableSignatures = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                TableSignatures.SetWidths(new float[] { 50, 50 });
                TableSignatures.AddCell(new Phrase("Customer: " + d.CustomerSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                TableSignatures.AddCell(new Phrase("Driver: " + d.DriverSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                // Set after the name row, so only the signature row that follows is fixed at 100
                // points high.
                TableSignatures.DefaultCell.FixedHeight = 100.0f;

                // The signature is converted from a System.Drawing image and stored as PNG data in
                // the PDF. A null signature leaves an empty cell of the same fixed height so the
                // other signature keeps its column.
                if (d.PdfCustomerSignature != null)
                {
                    TableSignatures.AddCell(iTextSharp.text.Image.GetInstance(d.PdfCustomerSignature, System.Drawing.Imaging.ImageFormat.Png));
                }
                else
                {
                    TableSignatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                if (d.PdfDriverSignature != null)
                {
                    TableSignatures.AddCell(iTextSharp.text.Image.GetInstance(d.PdfDriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                }
                else
                {
                    TableSignatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(TableSignatures);
                PDFDocument.Add(new Paragraph(" ")); 
                #endregion

                #region Photos
                // The photo page is added only when at least one photo exists. A missing one of
                // the two is replaced by an empty cell so the other keeps its column.
                if (d.PdfPhoto1 != null || d.PdfPhoto2 != null)
                {
                    // NewPage puts the photos at the top of a fresh page, and the header and
                    // footer events run for that page.
                    PDFDocument.NewPage();
                    PdfPTable TablePhotos = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    TablePhotos.SetWidths(new float[] { 50f, 50f });
                    TablePhotos.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    TablePhotos.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    if (d.PdfPhoto1 != null)
                    {
                        // Built from a System.Drawing image with BaseColor.RED as the colour
                        // argument, unlike the signatures, which pass a PNG format.
                        TablePhotos.AddCell(iTextSharp.text.Image.GetInstance(d.PdfPhoto1, BaseColor.RED));
                    }
                    else
                    {
                        TablePhotos.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (d.PdfPhoto2 != null)
                    {
                        TablePhotos.AddCell(iTextSharp.text.Image.GetInstance(d.PdfPhoto2, BaseColor.RED));
                    }
                    else
                    {
                        TablePhotos.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(TablePhotos);
                }
                #endregion

                #region Terms & Conditions
                // The terms always start a new page, so every ticket ends with its terms. The next
                // record's tables follow on after them.
                PDFDocument.NewPage();
                PdfPTable TableTermCondition = CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                PdfPCell cell = new PdfPCell(new Phrase("Terms & Conditions",
                    FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                // A colspan of 2 with border 0 lets the heading run unboxed across both widths of
                // the table.
                cell.Colspan = 2;
                cell.Border = 0;
                cell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                TableTermCondition.AddCell(cell);

                PdfPCell cellRight = new PdfPCell(new Phrase("1. (a) The waste material is of such nature that the regulations issued by the Secretary of State under the Deposit of Poisonous Waste Act 1972 (hereinafter called the “Act”) in force on the date of the removal of each loaded container exempt the waste material being removed from the provisions of the Act" + "\n" +
                    "(b) That the required notice has been served under the provisions of Section 3 (1) of the Act on the required Authorities in the from required by Section 3 (2) of the Act covering the removal of each loaded container." + "\n" + "\n" +
                    "2. Customers warrant that with respect to each container ordered to be placed other than on private property the permission of the Highways Authority has been duly obtained under Section 31 of the Highways Act 1971 and Customers undertake that they will ensure that all conditions subject to which the aforesaid permission is granted shall be observed at all times and in particular will cover the container and ensure it is properly lighted during the hours of darkness." +
                    "The skip shall not be deposited so that it impedes any surface water drainage or obstructs access to any inspection chamber or apparatus of any statutory undertaker or the Council." +
                    " There will be a 100mm gap left between the skip and the pavement when dropped on the road which cannot be moved by the customer after it has been dropped." +
                    "The company will not be liable for any penalties or other liabilities arising as a result of the failure of the customer to comply with Section 31 of the Highways Act 1971." +
                    "The company reserves the right to request supporting documentation from the customer relating to compliance with the Council road permits and suspended bay authorisations." +
                    "Responsibility for maintaining validity of said permits and authorisations and of keeping the company updated remains with the customer at all times." + "\n" + "\n" +
                    "3. Customers requesting or ordering vehicles delivering or collecting containers to leave the public highway shall reimburse us in respect of any loss, costs, claims, damages or expenses we may thereby sustain whether as a result of damage to the vehicles themselves or the property of customers or third parties but so that we remain liable in respect of any negligence on the part of ourselves or our employees." + "\n" + "\n" +
                    "4. Customers shall reimburse us in respect of any loss or damage to the containers whilst on hire to them from whatsoever cause the same may arise (fair wear and tear excepted). They shall also fully indemnify us in respect of any claims for injury to persons or property arising out of the use of the containers whilst on hire to them howsoever the same may be caused or arise." + "\n" +
                    "\n" +
                    "5. In addition to customers undertaking to observe at all times the conditions subject to which the permission of the Highways Authority is granted as aforesaid (including in particular the provision of lamps and traffic cones) if containers are sited anywhere else where they are likely to be a contributory cause of damage or injury to third parties during the hours of darkness, customers provide adequate warning lights on the containers and they shall also ensure the safe loading of material into the containers." + "\n" +
                    "\n" +
                    "6. Skips can be hired for a maximum period of 14 days. Extensions available on application." + "\n" +
                    "\n" +
                    "7. All parking fines are the customer’s responsibility." + "\n" +
                    "\n" +
                    "8. Overloaded skips will not be removed from site." + "\n" +
                    "\n" +
                    "9. Overweight skips will be subject to an additional charge." + "\n" +
                    "\n" +
                    "10. Payment charged to credit card upon ordering." + "\n" +
                    "\n" +
                    "11. Containers not to be moved once deposit." + "\n" +
                    "\n" +
                    "12. Any wasted journey with no fault of our own will be charged to customer." + "\n" + "\n" +
                    "13. As per the GDPR regulations that came into force on 25/05/2018 we will keep your personal data secure and only store it for as long as necessary and only for the purposes of carrying out the services and goods we provide to you. Once personal data is no longer needed, we will destroy it securely.\n\n" +
                    " 14. We would like to retain your data on file for any future provision of services / goods we may provide to you. The main way we do this is to record your details and previously provided services / goods on our database and financial software. This will allow us to contact you using the details you have previously provided to us. In these circumstances we would only keep the minimum amount of data needed, with only a limited number of individuals having access to such data. Please note that you can withdraw your consent to either or both of the above uses of your data at any time. If you wish to do so, please inform us in writing by either e-mail or post." + "\n" + "\n" +
                    "Please notify us immediately of any errors or omissions on your order, " +
                    "as a wasted journey may be charged. Please contact us on 01632 960000 if " +
                    "you have any questions." + "\n" + "\n" +
                    "Thank you for your business." + "\n" +
                    "\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                // The whole terms text is one cell with the same span and no border, so iText
                // breaks it across pages only at line breaks inside the cell.
                cellRight.Colspan = 2;
                cellRight.Border = 0;
                cellRight.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                TableTermCondition.AddCell(cellRight);
                // Ends the ticket. No page break follows, so the next record in the loop starts
                // right after this table.
                PDFDocument.Add(TableTermCondition);
                #endregion
            }
        }
    }

}
