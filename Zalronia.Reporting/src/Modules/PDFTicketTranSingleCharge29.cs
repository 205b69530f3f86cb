/*
 * Renders a list of transaction tickets into an A4 PDF held in memory, one page per ticket. The
 * constructor creates the document, the memory stream and the PdfWriter that binds them, and
 * passes the close-stream flag on to the writer. GeneratePDF stores the title and company
 * information in fields, opens the document, has GenerateReportData lay out every ticket, closes
 * the document and returns the stream. Each page stacks a fixed sequence of tables: company header
 * with logo, ticket details, account and delivery addresses, vehicle and driver, totals for two
 * specific cash accounts, a declaration, signatures, photos and a company footer.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia;
using FenbeNia.Transactions;
using iTextSharp.text;
using iTextSharp.text.pdf;

#endregion

namespace Zalronia.Reporting.Modules
{
    /// <summary>
    /// PDFDocument, DocumentMemoryStream, CloseStream and ReportTitle are not declared here and
    /// come from PDFBase; one instance builds exactly one document, because the writer is bound to
    /// that document and stream for good.
    /// </summary>
    public class PDFTicketTranSingleCharge29 : PDFBase
    {
        #region Private Variables

        /// <summary>
        /// Per instance, so each ticket generator draws its logo through the writer of its own
        /// document.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// Text Color
        /// </summary>
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Set by GeneratePDF before GenerateReportData reads it, so it must be non-null by then;
        /// the logo URL, name, address, VAT, permit and carrier numbers all come from it.
        /// </summary>
        private CompanyInformation CompanyInfo = null;

        /// <summary>
        /// Nine-point fonts serve headings, addresses and totals, and the seven-point font serves
        /// the detail rows and the declaration.
        /// </summary>
        private iTextSharp.text.Font fontLarge = FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK);
        private iTextSharp.text.Font fontLargeBold = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
        private iTextSharp.text.Font font = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        #endregion


        #region Public Constructors

        /// <summary>
        /// The margins are reordered on purpose: iText's Document takes left, right, top, bottom,
        /// while this constructor takes left, top, right, bottom.
        /// </summary>
        public PDFTicketTranSingleCharge29(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            // The writer must be attached before the document is opened, or nothing written to the
            // document reaches the stream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            CloseStream = closeWriterOpen;

            // When true, closing the document also closes the memory stream, so the caller gets a
            // closed stream whose bytes are only reachable through calls such as ToArray.
            pdfWrite.CloseStream = CloseStream;
        }
        #endregion

        #region PDF DATAGEN
        /// <summary>
        /// This method will generate the PDF with the information about the Transaction
        /// </summary>
        /// <returns>Memory stream of the generated report.</returns>
        public System.IO.MemoryStream GeneratePDF(string reportTitle, List<TransactionPrintHelper.TransactionOut> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            this.CompanyInfo = compInfo;

            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();
            // Rewinding is only done when the stream is still open, since setting Position on a
            // closed MemoryStream throws; an open stream is left ready for the caller to read from
            // the start.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// This method will create a PDFDocument with a Table inside.
        /// </summary>
        private void GenerateReportData(List<TransactionPrintHelper.TransactionOut> data)
        {

            #region Logo
            // One image is loaded for the whole run and reused on every page; the null check below
            // treats a null result as "no logo".
            iTextSharp.text.Image gif = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);
            // DirectContent draws at absolute page coordinates, independent of the tables flowing
            // through the margins.
            PdfContentByte canvas = pdfWrite.DirectContent;
            #endregion

            foreach (var ticket in data)
            {
                // iText ignores NewPage on a page that is still empty, so the first ticket does
                // not leave a blank leading page; each later ticket starts a fresh page.
                PDFDocument.NewPage();

                #region Logo
                if (!(gif == null))
                {
                    // Coordinates are in points from the bottom-left corner; on an A4 page of
                    // about 595 by 842 points this places the logo's lower-left corner near the
                    // centre and high up. ScaleToFit keeps the aspect ratio within an 87 by 76
                    // box.
                    gif.SetAbsolutePosition(280, 740);
                    gif.ScaleToFit(87, 76);
                    canvas.AddImage(gif);
                }
                #endregion

                #region header table

                iTextSharp.text.Phrase companyTitle = new Phrase("NORTHFIELD RECYCLING CO.\r\n");
                // Each address part that is null or only whitespace is dropped together with its
                // line break, so no empty lines appear; with Address2 blank the block reads name,
                // Address1, Address3, town, postcode. The postcode is last and has no trailing
                // break.
                iTextSharp.text.Phrase companyDetailsPhrase = new Phrase(string.Format(
                "\r\n{0}\r\n{1}{2}{3}{4}{5}",
                CompanyInfo.Name,
                (CompanyInfo.Address1 == null || CompanyInfo.Address1.Trim().Length <= 0) ? "" : CompanyInfo.Address1 + "\r\n",
                (CompanyInfo.Address2 == null || CompanyInfo.Address2.Trim().Length <= 0) ? "" : CompanyInfo.Address2 + "\r\n",
                (CompanyInfo.Address3 == null || CompanyInfo.Address3.Trim().Length <= 0) ? "" : CompanyInfo.Address3 + "\r\n",
                (CompanyInfo.Town == null || CompanyInfo.Town.Trim().Length <= 0) ? "" : CompanyInfo.Town + "\r\n",
                (CompanyInfo.Postcode == null || CompanyInfo.Postcode.Trim().Length <= 0) ? "" : CompanyInfo.Postcode)
                , TableContentFontLarger);

                // The header grid has three columns sized in the ratio 45:20:30. The two cells
                // with Colspan 3 each fill a whole row, giving two blank rows above the content.
                PdfPTable headerTable = CreateTable(new float[] { 45, 20, 30 }, 4, 0, "none"); //Create the table.
                headerTable.SetWidths(new float[] { 45, 20, 30 });
                headerTable.DefaultCell.Colspan = 3;
                headerTable.AddCell(new Phrase(""));
                headerTable.AddCell(new Phrase(""));
                headerTable.DefaultCell.Colspan = 1;

                // Row one puts the title on the left and a right-aligned "Ticket" label in the
                // third column; row two returns to left alignment for the address block and pads
                // the row with two empty cells. Every row is filled, so iText renders all of them.
                headerTable.AddCell(companyTitle);
                headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                headerTable.AddCell(new Phrase(""));
                headerTable.AddCell(new Phrase("Ticket", fontLargeBold));

                headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                headerTable.AddCell(companyDetailsPhrase);
                headerTable.AddCell(new Phrase(""));
                headerTable.AddCell(new Phrase(""));
                PDFDocument.Add(headerTable);
                #endregion

                PDFDocument.Add(new Paragraph(" "));

                #region Ticket Header

                // Each detail table uses four equal columns and is filled to exactly four cells
                // per row; a row left short would not be drawn.
                PdfPTable ticketHeader = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none"); //Create the table.
                ticketHeader.SetWidths(new float[] { 20, 20, 20, 20 });

                // Every field taken from TicketItem is guarded, so a ticket without an item still
                // prints its labels with empty values.
                ticketHeader.AddCell(new Phrase("Type: " + (ticket.TicketItem == null ? "" : ticket.TicketItem.ItemType), fontLargeBold));
                ticketHeader.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, fontLargeBold));
                ticketHeader.AddCell(new Phrase(""));
                ticketHeader.AddCell(new Phrase(""));
                PDFDocument.Add(ticketHeader);
                #endregion

                PDFDocument.Add(new Paragraph(" "));

                PdfPTable ticketHeader1 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none"); //Create the table.
                ticketHeader1.SetWidths(new float[] { 20, 20, 20, 20 });

                ticketHeader1.AddCell(new Phrase("Cash Sale: " + (ticket.CashSale ? "Yes" : "No"), font));
                ticketHeader1.AddCell(new Phrase("Date: " + ticket.Date, font));
                

                ticketHeader1.AddCell(new Phrase("Product: " + (ticket.TicketItem == null ?"": string.Format("({0}) - {1}",ticket.TicketItem.ProductCode, ticket.TicketItem.ProductDesc)), font));
                ticketHeader1.AddCell(new Phrase("Customer Order No: " + ticket.CustOrderNo, font));
                
                PDFDocument.Add(ticketHeader1);
                PDFDocument.Add(new Paragraph(""));

                PdfPTable ticketHeader2 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none"); //Create the table.
                ticketHeader2.SetWidths(new float[] { 20, 20, 20, 20 });

                ticketHeader2.AddCell(new Phrase("Time On Site: " + ticket.TimeOnSite, font));
                ticketHeader2.AddCell(new Phrase("Time Complete: " + ticket.TimeOffSite, font));

                // After two single cells, the wide waste-type cell spans the remaining two columns
                // and completes the row.
                ticketHeader2.DefaultCell.Colspan = 2;
                ticketHeader2.AddCell(new Phrase("Waste Type: " + (ticket.TicketItem == null ? "" :ticket.TicketItem.WasteTypeCode + "/" + ticket.TicketItem.WasteTypeDesc), font));

                PDFDocument.Add(ticketHeader2);
                PDFDocument.Add(new Paragraph(""));

                PdfPTable ticketHeader3 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none"); //Create the table.
                ticketHeader3.SetWidths(new float[] { 20, 20, 20, 20 });

                ticketHeader3.AddCell(new Phrase("Gross Weight: " + (ticket.TicketItem == null ? "" : Convert.ToString(ticket.TicketItem.GrossWeight)), font));
                ticketHeader3.AddCell(new Phrase("Tare Weight: " + (ticket.TicketItem == null ? "" : Convert.ToString(ticket.TicketItem.TareWeight)), font));
                
                ticketHeader3.AddCell(new Phrase("Net Weight: " + (ticket.TicketItem == null ? "" : Convert.ToString(ticket.TicketItem.NetWeight)), font));
                ticketHeader3.AddCell(new Phrase(""));
                
                PDFDocument.Add(ticketHeader3);
                PDFDocument.Add(new Paragraph(""));

                PdfPTable ticketHeader4 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none"); //Create the table.
                ticketHeader4.SetWidths(new float[] { 20, 20, 20, 20 });

                ticketHeader4.AddCell(new Phrase("SIC Code: " + ticket.SicCode, font));
                ticketHeader4.AddCell(new Phrase("EWC Code: " + (ticket.TicketItem == null? "": ticket.TicketItem.EwcCode), font));
                // The disposal-site cell takes the last two columns, as in the waste-type row
                // above.
                ticketHeader4.DefaultCell.Colspan = 2;
                ticketHeader4.AddCell(new Phrase("Disposal Site: " + ticket.TipOutletName, font));

                PDFDocument.Add(ticketHeader4);
                PDFDocument.Add(new Paragraph(" "));


                // Two equal columns place the account and delivery addresses side by side,
                // headings first and blocks below.
                PdfPTable ticketHeader5 = CreateTable(new float[] { 50, 50 }, 4, 0, "none"); //Create the table.
                ticketHeader5.SetWidths(new float[] { 50, 50 });

                ticketHeader5.AddCell(new Phrase("Account Address:", fontLargeBold));
                ticketHeader5.AddCell(new Phrase("Delivery Address:", fontLargeBold));

                

                // Only null or empty parts are skipped here; unlike the company block, a
                // whitespace-only value is kept and prints as a blank-looking line. An empty list
                // yields an empty cell.
                var accountInfo = new List<string>();
                if (!string.IsNullOrEmpty(ticket.AccountNo))
                {
                    accountInfo.Add(ticket.AccountNo);
                }
                if (!string.IsNullOrEmpty(ticket.AccountName))
                {
                    accountInfo.Add(ticket.AccountName);
                }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine1))
                {
                    accountInfo.Add(ticket.AccountAddressLine1);
                }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine2))
                {
                    accountInfo.Add(ticket.AccountAddressLine2);
                }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine3))
                {
                    accountInfo.Add(ticket.AccountAddressLine3);
                }
                if (!string.IsNullOrEmpty(ticket.AccountAddressLine4))
                {
                    accountInfo.Add(ticket.AccountAddressLine4);
                }
                if (!string.IsNullOrEmpty(ticket.AccountCounty))
                {
                    accountInfo.Add(ticket.AccountCounty);
                }
                if (!string.IsNullOrEmpty(ticket.AccountPostcode))
                {
                    accountInfo.Add(ticket.AccountPostcode);
                }

                
                // Parts are joined with a carriage return so each one starts its own line within
                // the cell.
                ticketHeader5.AddCell(new Phrase(string.Join("\r", accountInfo.ToArray()), fontLarge));

                var customerInfo = new List<string>();
                if (!string.IsNullOrEmpty(ticket.CustomerAddressName))
                {
                    customerInfo.Add(ticket.CustomerAddressName);
                }
                if (!string.IsNullOrEmpty(ticket.CustomerAddressLine1))
                {
                    customerInfo.Add(ticket.CustomerAddressLine1);
                }
                if (!string.IsNullOrEmpty(ticket.CustomerAddressLine2))
                {
                    customerInfo.Add(ticket.CustomerAddressLine2);
                }
                if (!string.IsNullOrEmpty(ticket.CustomerAddressLine3))
                {
                    customerInfo.Add(ticket.CustomerAddressLine3);
                }
                if (!string.IsNullOrEmpty(ticket.CustomerAddressLine4))
                {
                    customerInfo.Add(ticket.CustomerAddressLine4);
                }

                if (!string.IsNullOrEmpty(ticket.CustomerCounty))
                {
                    customerInfo.Add(ticket.CustomerCounty);
                }

                if (!string.IsNullOrEmpty(ticket.CustomerPostcode))
                {
                    customerInfo.Add(ticket.CustomerPostcode);
                }
                ticketHeader5.AddCell(new Phrase(string.Join("\r", customerInfo.ToArray()), fontLarge));
                PDFDocument.Add(ticketHeader5);
                PDFDocument.Add(new Paragraph(" "));

                // A single column puts vehicle, driver and a spacer each on their own row.
                PdfPTable ticketHeader6 = CreateTable(new float[] { 100 }, 4, 0, "none"); //Create the table.
                ticketHeader6.AddCell(new Paragraph("Vehicle: " + ticket.VehicleReg, font));
                ticketHeader6.AddCell(new Paragraph("Driver: " + ticket.Driver, font));


                ticketHeader6.AddCell(new Paragraph(" "));
                PDFDocument.Add(ticketHeader6);

                // The exact, case-sensitive comparison means only these two account numbers get a
                // totals block; every other ticket gets a blank line in its place.
                if (ticket.AccountNo == "CASHBRIS" || ticket.AccountNo == "CASHBRIT")
                {

                    // The label and amount columns each take 40/270 of the width, about 15
                    // percent, so the figures sit at the right behind a wide empty first column.
                    PdfPTable ticketHeader7 = CreateTable(new float[] { 190, 40, 40 }, 3, 0, "none"); //Create the table.
                    ticketHeader7.SetWidths(new float[] { 190, 40, 40 });
                    // Summing nullable decimals skips nulls and gives 0 for an empty list. Items
                    // with Net 10.00 and 5.50 and Vat 2.00 and 1.10 give a subtotal of 15.50, VAT
                    // of 3.10 and a total of 18.60, each printed in the current culture's currency
                    // format.
                    decimal? subTotal = ticket.TicketItems.Sum(ti => ti.Net);
                    decimal? vat = ticket.TicketItems.Sum(ti => ti.Vat);
                    decimal? total = subTotal + vat;

                    ticketHeader7.AddCell(new Phrase(" "));
                    ticketHeader7.AddCell(new Phrase("NET:", fontLarge));
                    ticketHeader7.AddCell(new Phrase(string.Format("{0:C}", subTotal), fontLarge));

                    ticketHeader7.AddCell(new Phrase(" "));
                    ticketHeader7.AddCell(new Phrase("VAT:", fontLarge));
                    ticketHeader7.AddCell(new Phrase(string.Format("{0:C}", vat), fontLarge));

                    ticketHeader7.AddCell(new Phrase(" "));
                    ticketHeader7.AddCell(new Phrase("TOTAL:", fontLarge));
                    ticketHeader7.AddCell(new Phrase(string.Format("{0:C}", total), fontLarge));
                    PDFDocument.Add(ticketHeader7);
                }
                else
                {
                    PDFDocument.Add(new Paragraph(" "));
                }

                PDFDocument.Add(new Paragraph(" "));


                #region Client

                PdfPTable pTableTxtRef = CreateTable(new float[] { 100 }, 4, 0, "none"); //Create the table.

                pTableTxtRef.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", font));
                PDFDocument.Add(pTableTxtRef);

                #endregion

                PDFDocument.Add(new Paragraph(" "));


                #region signatures

                // Two columns hold the signer names on one row and the matching signature images
                // or blanks on the next, so customer and driver stay aligned.
                PdfPTable pTable = CreateTable(new float[] { 30, 30 }, 1, 0, "none"); //Create the table.
                pTable.SetWidths(new float[] { 30, 30 });
                pTable.AddCell(new Phrase("Customer: " + ticket.FromOtherSignatureSignedBy, fontLarge));
                pTable.AddCell(new Phrase("Driver: " + ticket.FromEmployeeSignatureSignedBy, fontLarge));

                // A missing signature is replaced by a blank cell so the row still has two cells
                // and is rendered.
                if (ticket.FromOtherSignature != null)
                {
                    pTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromOtherSignature, BaseColor.RED));
                }
                else
                {
                    pTable.AddCell(new Phrase(" "));
                }

                if (ticket.FromEmployeeSignature != null)
                {
                    pTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.FromEmployeeSignature, BaseColor.RED));
                }
                else
                {
                    pTable.AddCell(new Phrase(" "));
                }
                PDFDocument.Add(pTable);

                PDFDocument.Add(new Paragraph(""));

                #endregion

                #region Photos

                var photoTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                photoTable.SetWidths(new float[] { 50, 50 });

                photoTable.AddCell(new Phrase("Photo 1: ", fontLarge));
                photoTable.AddCell(new Phrase("Photo 2: ", fontLarge));

                // Each photo slot falls back to a blank cell in the same way, keeping the
                // two-column grid full before the footer row.
                if (ticket.Photo1 != null)
                {
                    photoTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo1));
                }
                else
                {
                    photoTable.AddCell(new Phrase(" "));
                }

                if (ticket.Photo2 != null)
                {
                    photoTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.Photo2));
                }
                else
                {
                    photoTable.AddCell(new Phrase(" "));
                }

                // The five leading carriage returns push the footer text several lines down inside
                // its cell, below the photos.
                var companyDetails = "\r\r\r\r\r" + CompanyInfo.Name + ". Company Registration: 00000000  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11" + "\r";
                companyDetails += "Environmental Permit number: " + CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: " + CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency";
                // The footer uses its own eight-point font, created for each ticket rather than
                // stored in a field.
                var cell = new PdfPCell(new Phrase(companyDetails, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                // Spanning both columns centres the footer across the full table width and
                // completes the final row.
                cell.Colspan = 2;
                cell.Border = 0;
                cell.HorizontalAlignment = Element.ALIGN_CENTER; //0=Left, 1=Centre, 2=Right
                photoTable.AddCell(cell);

                PDFDocument.Add(photoTable);


                #endregion
            }
        }

        #endregion
    }
}
