/*
 * Renders a list of job records as a PDF of waste transfer tickets held in memory. The constructor
 * ties an A4 Document to a MemoryStream through a PdfWriter. GeneratePDF is called after that: it
 * stores the company details, opens the document and lets GenerateReportData add one ticket per
 * job, each built from nested iText tables. It then closes the document and hands back the stream.
 * The company details are shared through a field, so they must be set before GenerateReportData
 * reads them, and a null value there fails the whole document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using static FenbeNia.OperationsHelper;
using Zalronia.Core;
namespace Zalronia.Reporting.Tickets.RoundSheets
{
    /// <summary>
    /// Produces the ticket PDF using the document, stream, close flag and table and image helpers
    /// inherited from PDFBase; only the writer, the company details and the fonts are held here.
    /// </summary>
    public class PDFVehicleScheduleTicketsReport21 : PDFBase
    {
        #region Variables

        /// <summary>
        /// The writer for this instance's document, which GenerateReportData draws on.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// Not read by any code in this class; the fonts below carry their own black colour.
        /// </summary>
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Stays null until GeneratePDF assigns it; GenerateReportData dereferences it for the logo
        /// URL and the footer, so a null compInfo throws there.
        /// </summary>
        private CompanyInformation CompanyInfo = null;

        /// <summary>
        /// Body text is 9 pt Helvetica, labels use the bold variant and the company name in the
        /// footer uses the 12 pt bold one; the two 8 pt fonts are not used by this class.
        /// </summary>
        Font _font1 = FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK);
        Font _font1Bold = FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK);
        Font _font1LargeBold = FontFactory.GetFont("Helvetica", 12f, Font.BOLD, BaseColor.BLACK);
        Font _font1Smaller = FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK);
        Font _font1SmallerBold = FontFactory.GetFont("Helvetica", 8f, Font.BOLD, BaseColor.BLACK);
        #endregion

        #region Events

        /// <summary>
        /// Page event handler attached to the writer in the constructor; both overrides leave each
        /// page as it is, so nothing is drawn per page beyond what GenerateReportData adds.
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

        #endregion Events

        #region Constructor

        /// <summary>
        /// The parameters arrive as left, top, right, bottom, but iText's Document takes left,
        /// right, top, bottom, so they are passed on in that order; swapping them would move the
        /// wrong margins.
        /// </summary>
        public PDFVehicleScheduleTicketsReport21(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            // The writer must be bound to its stream before the document is opened, so it is
            // created here and every later write goes into this buffer.
            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            pdfWrite.PageEvent = new itsEvents();

            // When true, iText closes the MemoryStream together with the document. GeneratePDF
            // then leaves Position alone, because setting it on a closed MemoryStream throws
            // ObjectDisposedException. ToArray still works on a closed MemoryStream.
            CloseStream = closeWriterOpen;

            pdfWrite.CloseStream = CloseStream;
        }

        #endregion Constructor

        #region Public Functions (PDF)

        /// <summary>
        /// The document must be open before anything is added and closed before the bytes are
        /// complete, so the calls run in this order. If GenerateReportData throws, Close is never
        /// reached and the exception leaves this method with the document still open. The user
        /// argument is passed on but is not used for any content.
        /// </summary>
        public MemoryStream GeneratePDF(List<JobItem> data, string user, FenbeNia.CompanyInformation compInfo)
        {
            // Set first because GenerateReportData reads the logo URL and the footer details from
            // this field.
            CompanyInfo = compInfo;

            PDFDocument.Open();

            GenerateReportData(data, user);

            // A document with no pages cannot be closed, so an empty list gets one blank page.
            if (data.Count == 0)
            {
                PDFDocument.Add(new Phrase(" "));
            }
            PDFDocument.Close();

            // Rewinding only when the stream is still open lets the caller read the PDF from its
            // first byte.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        #endregion Public Functions (PDF)

        #region Private Functions

        /// <summary>
        /// Writes one ticket per job in list order; an empty list produces a document with no
        /// content added. Any exception is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<JobItem> data, string user)
        {
            try
            {
                // Loaded once and reused for every ticket; when the helper returns null, tickets
                // are drawn without a logo.
                iTextSharp.text.Image CompanyImage = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                // Content drawn on DirectContent is placed at absolute coordinates outside the
                // normal flow, so the logo does not push the tables down.
                PdfContentByte cb = pdfWrite.DirectContent;

                // A null list throws here and the exception is passed on by the catch below.
                // Changing the list while it is being enumerated throws InvalidOperationException.
                using (var e = data.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        var item = e.Current;

                        // Each ticket starts on its own page; iText skips this on the still empty
                        // first page.
                        PDFDocument.NewPage();

                        if (CompanyImage != null)
                        {
                            // The PDF origin is the bottom-left corner and A4 is 595 by 842
                            // points, so the logo's lower-left corner sits at x 370, y 723. At the
                            // full 150 point width it spans x 370 to 520.
                            CompanyImage.SetAbsolutePosition(370, 723f);
                            // Scales the image to fit inside a 150 by 412 point box and keeps its
                            // aspect ratio.
                            CompanyImage.ScaleToFit(150f, 412f);
                            cb.AddImage(CompanyImage);
                        }

                        // Blank lines that move the flowing content down below the area the logo
                        // occupies.
                        PDFDocument.Add(new Paragraph("\r\r\r\r\r"));

                        // Six columns of equal relative width 20, each one sixth of the table. A
                        // row is drawn only once all six columns are filled. Row trace: the title
                        // spans 6. Ticket, Date and Outlet pairs fill 6. Product Code's pair plus
                        // two 2-span cells fill 6. Vehicle and Haulier pairs plus the 2-span
                        // licence cell fill 6.
                        PdfPTable JobInfoTable = CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f }, 4f, 0f, "none");

                        JobInfoTable.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f });

                        // DefaultCell settings apply to each later AddCell(Phrase) call, so
                        // Colspan has to be set back to 1 after every spanning cell.
                        JobInfoTable.DefaultCell.Colspan = 6;
                        JobInfoTable.AddCell(new Phrase("Transaction Details: ", _font1Bold));

                        JobInfoTable.DefaultCell.Colspan = 1;

                        JobInfoTable.AddCell(new Phrase("Ticket No: ", _font1Bold));
                        JobInfoTable.AddCell(new Phrase(item.TicketNo, _font1));

                        JobInfoTable.AddCell(new Phrase("Date: ", _font1Bold));
                        // Convert.ToDateTime throws on a value it cannot parse, which aborts the
                        // whole document; a null converts to
                        // DateTime.MinValue rather than failing.
                        JobInfoTable.AddCell(new Phrase(System.Convert.ToDateTime(item.Date).ToShortDateString(), _font1));

                        JobInfoTable.AddCell(new Phrase("Outlet: ", _font1Bold));
                        JobInfoTable.AddCell(new Phrase(item.OutletCode, _font1));

                        JobInfoTable.AddCell(new Phrase("Product Code: ", _font1Bold));
                        JobInfoTable.AddCell(new Phrase(item.Product, _font1));

                        JobInfoTable.DefaultCell.Colspan = 2;
                        JobInfoTable.AddCell(new Phrase(item.WasteTypeDescription, _font1));
                        JobInfoTable.AddCell(new Phrase(item.TippOutlet, _font1));
                        JobInfoTable.DefaultCell.Colspan = 1;

                        JobInfoTable.AddCell(new Phrase("Vehicle: ", _font1Bold));
                        JobInfoTable.AddCell(new Phrase(item.Vehicle, _font1));

                        JobInfoTable.AddCell(new Phrase("Haulier: ", _font1Bold));
                        JobInfoTable.AddCell(new Phrase(item.SupplierName, _font1));

                        JobInfoTable.DefaultCell.Colspan = 2;
                        JobInfoTable.AddCell(new Phrase(item.SupplierWasteCarrierLicence, _font1));
                        JobInfoTable.DefaultCell.Colspan = 1;

                        PDFDocument.Add(JobInfoTable);

                        PDFDocument.Add(new Paragraph(" "));

                        // Three columns of 50, 25 and 25. Row 1 is "Delivery Address:", "Account
                        // Address:" and the account code. Row 2 is the delivery block in column 1
                        // and the account block spanning columns 2 and 3.
                        PdfPTable JobSiteTables = CreateTable(new float[] { 50f, 25f, 25f }, 4f, 0f, "none");

                        JobSiteTables.SetWidths(new float[] { 50f, 25f, 25f });

                        JobSiteTables.AddCell(new Phrase("Delivery Address:", _font1Bold));
                        JobSiteTables.AddCell(new Phrase("Account Address:", _font1Bold));

                        JobSiteTables.AddCell(new Phrase(item.AccountCode, _font1));

                        // Seven newline-separated parts. A null part formats as an empty string,
                        // so its line stays blank and the lines below it keep their place.
                        JobSiteTables.AddCell(new Phrase(
                                                    string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}"
                                                        , item.DeliveryAddressNo
                                                        , item.DeliveryAddressName
                                                        , item.DeliveryAddressLine1
                                                        , item.DeliveryAddressLine2
                                                        , item.DeliveryAddressLine3
                                                        , item.DeliveryAddressLine4
                                                        , item.DeliveryAddressPostcode),
                                                        _font1));
                        JobSiteTables.DefaultCell.Colspan = 2;

                        JobSiteTables.AddCell(new Phrase(
                                            string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                                                item.AccountName,
                                                item.AccountAddressLine1,
                                                item.AccountAddressLine2,
                                                item.AccountAddressLine3,
                                                item.AccountAddressLine4,
                                                item.AccountAddressPostcode),
                                                _font1));

                        JobSiteTables.DefaultCell.Colspan = 1;

                        PDFDocument.Add(JobSiteTables);

                        // Four columns holding label and value pairs. The eight pairs fill four
                        // complete rows, and row 2's second pair has an empty label.
                        PdfPTable JobInform2 = CreateTable(new float[] { 20f, 30f, 20f, 30f }, 4f, 0f, "none");
                        JobInform2.SetWidths(new float[] { 20f, 30f, 20f, 30f });

                        JobInform2.AddCell(new Phrase("Contact:", _font1Bold));
                        JobInform2.AddCell(new Phrase(item.SiteContact, _font1));

                        JobInform2.AddCell(new Phrase("Unit of Sale:", _font1Bold));
                        JobInform2.AddCell(new Phrase(item.UnitOfSale, _font1));

                        JobInform2.AddCell(new Phrase("TEL:", _font1Bold));
                        JobInform2.AddCell(new Phrase(item.SiteTel, _font1));

                        JobInform2.AddCell(new Phrase("", _font1Bold));
                        JobInform2.AddCell(new Phrase(item.UnitOfSale, _font1));

                        JobInform2.AddCell(new Phrase("Customer Order No:", _font1Bold));
                        JobInform2.AddCell(new Phrase(item.CustomerOrderNo, _font1));

                        JobInform2.AddCell(new Phrase("Quantity:", _font1Bold));
                        // The quantity is written with ToString, so it takes the current culture's
                        // number format.
                        JobInform2.AddCell(new Phrase(item.Qty.ToString(), _font1));

                        JobInform2.AddCell(new Phrase("Notes:", _font1Bold));
                        JobInform2.AddCell(new Phrase(item.Notes, _font1));

                        JobInform2.AddCell(new Phrase("Product", _font1Bold));
                        JobInform2.AddCell(new Phrase(item.Product + ", " + item.ProductDescription, _font1));

                        PDFDocument.Add(JobInform2);

                        PDFDocument.Add(new Paragraph(" "));

                        // Two columns with four rows: the customer name, the signature label, the
                        // signature or a blank spacer, and the driver. Each row is filled by two
                        // cells.
                        PdfPTable SignatureInfoTable = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");

                        SignatureInfoTable.SetWidths(new float[] { 50f, 50f });

                        SignatureInfoTable.AddCell(new Phrase("Customer Name: ", _font1Bold));
                        SignatureInfoTable.AddCell(new Phrase(item.AccountName, _font1));

                        SignatureInfoTable.AddCell(new Phrase("Customer Signature", _font1Bold));
                        SignatureInfoTable.AddCell(new Phrase("", _font1Bold));

                        if (item.OperatorSignature != null)
                        {
                            // The signature image becomes a cell of its own, so the cell takes its
                            // size from the image.
                            SignatureInfoTable.AddCell(iTextSharp.text.Image.GetInstance(item.OperatorSignature, iTextSharp.text.BaseColor.RED));
                        }
                        else
                            SignatureInfoTable.AddCell(new Phrase("\r\r\r\r\r\r\r\r\r\r", _font1));

                        SignatureInfoTable.AddCell(new Phrase("", _font1));

                        SignatureInfoTable.AddCell(new Phrase("SignedBy", _font1Bold));
                        SignatureInfoTable.AddCell(new Phrase(item.Driver, _font1Bold));

                        // Three columns of 10, 40 and 50 with 5 point padding. Row trace: the
                        // 3-span title, then "", "Ticket No.:", number; then "", "EWC:", waste
                        // type. The description spans 3, and "Weights:" also spans 3 because
                        // Colspan is reset only after it. Then come the Gross, Tare and Nett rows,
                        // each with an empty first and third cell, so the weight values are left
                        // blank.
                        PdfPTable TicketInformationBreakDownTable = CreateTable(new float[] { 10f, 40f, 50f }, 4f, 0f, "none");

                        TicketInformationBreakDownTable.SetWidths(new float[] { 10f, 40f, 50f });
                        TicketInformationBreakDownTable.DefaultCell.Padding = 5;
                        TicketInformationBreakDownTable.DefaultCell.Colspan = 3;
                        TicketInformationBreakDownTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                        TicketInformationBreakDownTable.AddCell(new Phrase("WEIGHBRIDGE DETAILS", _font1Bold));

                        TicketInformationBreakDownTable.DefaultCell.Colspan = 1;
                        TicketInformationBreakDownTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        TicketInformationBreakDownTable.AddCell(new Phrase("", _font1Bold));
                        TicketInformationBreakDownTable.AddCell(new Phrase("Ticket No.:", _font1Bold));
                        TicketInformationBreakDownTable.AddCell(new Phrase(item.TicketNo, _font1));
                        TicketInformationBreakDownTable.AddCell(new Phrase("", _font1Bold));

                        TicketInformationBreakDownTable.DefaultCell.Colspan = 1;
                        TicketInformationBreakDownTable.AddCell(new Phrase("EWC:", _font1Bold));
                        TicketInformationBreakDownTable.AddCell(new Phrase(item.WasteType, _font1Bold));

                        TicketInformationBreakDownTable.DefaultCell.Colspan = 3;
                        TicketInformationBreakDownTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        TicketInformationBreakDownTable.AddCell(new Phrase(item.WasteTypeDescription, _font1));

                        TicketInformationBreakDownTable.AddCell(new Phrase("Weights:", _font1Bold));
                        TicketInformationBreakDownTable.DefaultCell.Colspan = 1;

                        TicketInformationBreakDownTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        TicketInformationBreakDownTable.AddCell(new Phrase("", _font1Bold));

                        TicketInformationBreakDownTable.AddCell(new Phrase("Gross:", _font1Bold));
                        TicketInformationBreakDownTable.AddCell(new Phrase("", _font1));
                        TicketInformationBreakDownTable.AddCell(new Phrase("", _font1Bold));

                        TicketInformationBreakDownTable.AddCell(new Phrase("Tare:", _font1Bold));
                        TicketInformationBreakDownTable.AddCell(new Phrase("", _font1));
                        TicketInformationBreakDownTable.AddCell(new Phrase("", _font1Bold));

                        TicketInformationBreakDownTable.AddCell(new Phrase("Nett:", _font1Bold));
                        TicketInformationBreakDownTable.AddCell(new Phrase("", _font1));

                        // The whole breakdown table becomes the single cell of this one-column
                        // table, so it sits inside TicketTable as one block.
                        PdfPTable TicketInformationBreakDownTable2 = CreateTable(new float[] { 100f }, 4f, 0.7f, "black");

                        TicketInformationBreakDownTable2.SetWidths(new float[] { 100f });

                        TicketInformationBreakDownTable2.AddCell(TicketInformationBreakDownTable);

                        // Both tables are created for every job. For jobs that are not reception
                        // sales they stay empty and are still added to TicketTable as its second
                        // row.
                        PdfPTable TicketPriceSummaryTable = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");

                        PdfPTable ProductInfoTable = CreateTable(new float[] { 25f, 50f, 25f }, 4f, 0f, "none");

                        if (item.JobType == OperationJobType.ReceptionSale)
                        {
                            // Takes 75 percent of the width of the cell it is placed in.
                            TicketPriceSummaryTable.WidthPercentage = 75f;

                            // The cash summary is added only for cash reception sales; otherwise
                            // this table stays empty.
                            if (item.bIsCashJob)
                            {
                                TicketPriceSummaryTable.SetWidths(new float[] { 50f, 50f });
                                TicketPriceSummaryTable.DefaultCell.Colspan = 2;
                                TicketPriceSummaryTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                TicketPriceSummaryTable.AddCell(new Phrase("CASH SALE INVOICE", _font1Bold));

                                TicketPriceSummaryTable.DefaultCell.Colspan = 1;
                                TicketPriceSummaryTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                TicketPriceSummaryTable.AddCell(new Phrase("NETT", _font1));

                                TicketPriceSummaryTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                                // The C format uses the current culture's currency symbol and
                                // decimals.
                                TicketPriceSummaryTable.AddCell(new Phrase(string.Format("{0:C}", item.PaymentNet), _font1));

                                TicketPriceSummaryTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                // The VAT rate in this label is fixed text; the amounts beside it
                                // come straight from the job, and the 20 percent is not applied
                                // here.
                                TicketPriceSummaryTable.AddCell(new Phrase("VAT @ 20%", _font1));

                                TicketPriceSummaryTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                                TicketPriceSummaryTable.AddCell(new Phrase(string.Format("{0:C}", item.PaymentVat), _font1));

                                TicketPriceSummaryTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                TicketPriceSummaryTable.AddCell(new Phrase("GROSS", _font1));

                                TicketPriceSummaryTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                                TicketPriceSummaryTable.AddCell(new Phrase(string.Format("{0:C}", item.PaymentGross), _font1));
                            }

                            // A 3-span title, then one row of EWC code, waste description and an
                            // empty right-aligned cell.
                            ProductInfoTable.DefaultCell.Colspan = 3;
                            ProductInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            ProductInfoTable.AddCell(new Phrase("Weight Breakdown", _font1Bold));

                            ProductInfoTable.DefaultCell.Colspan = 1;
                            ProductInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                            ProductInfoTable.AddCell(new Phrase(item.EwcCode, _font1));
                            ProductInfoTable.AddCell(new Phrase(item.WasteTypeDescription, _font1));
                            ProductInfoTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                            ProductInfoTable.AddCell(new Phrase("", _font1));
                        }
                        else
                        {
                            // For other job types, blank lines are added in place of the price and
                            // weight breakdown.
                            PDFDocument.Add(new Paragraph("\r\r\r\r\r"));
                        }

                        // Two columns with two rows: signature and weighbridge blocks first, then
                        // the price summary and product breakdown.
                        PdfPTable TicketTable = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");

                        TicketTable.SetWidths(new float[] { 50f, 50f });
                        TicketTable.AddCell(SignatureInfoTable);
                        TicketTable.AddCell(TicketInformationBreakDownTable2);

                        TicketTable.AddCell(TicketPriceSummaryTable);
                        TicketTable.AddCell(ProductInfoTable);

                        PDFDocument.Add(TicketTable);

                        PDFDocument.Add(new Paragraph("\r\r\r"));

                        // Three columns of 30, 30 and 40. Row 1 holds the VAT, carrier licence and
                        // SIC cells. Row 2 holds the 2-span company block and the declaration. Row
                        // 3 holds the 2-span enquiry line and an empty cell.
                        PdfPTable FooterTable = CreateTable(new float[] { 30f, 30f, 40f }, 4f, 0f, "none");

                        FooterTable.SetWidths(new float[] { 30f, 30f, 40f });

                        FooterTable.AddCell(new Phrase("VAT No: " + CompanyInfo.VatNo, _font1Bold));
                        FooterTable.AddCell(new Phrase("WCL No. " + CompanyInfo.WasteCarrierNo, _font1Bold));
                        FooterTable.AddCell(new Phrase("SIC CODES: 38.10/38.20/38.30/39.00", _font1Bold));

                        string Line1 = string.Format("{0}, {1}, {2}, {3}", CompanyInfo.Address1, CompanyInfo.Address2, CompanyInfo.Address3, CompanyInfo.Postcode);
                        string Line2 = string.Format("TEL: {0}  FAX: {1}", CompanyInfo.Phone, CompanyInfo.Fax);
                        // A null Email throws NullReferenceException on ToUpper and aborts the
                        // whole document.
                        string Line3 = string.Format("Email: {0}", CompanyInfo.Email.ToUpper());
                        string Line4 = string.Format("Web: {0}", CompanyInfo.Website);

                        PdfPTable FooterInformationTable = CreateTable(new float[] { 100f }, 4f, 0f, "none");

                        FooterInformationTable.SetWidths(new float[] { 100f });
                        FooterInformationTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        FooterInformationTable.AddCell(new Phrase(CompanyInfo.Name, _font1LargeBold));
                        FooterInformationTable.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}", Line1, Line2, Line3, Line4), _font1));

                        // One-column table that holds the fixed declaration text in a single cell
                        // padded by 10 points.
                        PdfPTable FooterDeclaration = CreateTable(new float[] { 100f }, 4f, 0.4f, "lightgrey");

                        FooterDeclaration.SetWidths(new float[] { 100f });
                        FooterDeclaration.DefaultCell.Padding = 10;
                        FooterDeclaration.AddCell(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}", "I confirm that I have fulfilled my duty to", "apply the waste hierarchy as required by", "regulation 35 of the Waste (England and", "Wales) Regulations 2011."), _font1Bold));

                        FooterTable.DefaultCell.Colspan = 2;
                        FooterTable.AddCell(FooterInformationTable);

                        FooterTable.DefaultCell.Colspan = 1;
                        FooterTable.AddCell(FooterDeclaration);

                        FooterTable.DefaultCell.Colspan = 2;
                        FooterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        FooterTable.AddCell(new Phrase("For all enquiries regarding this ticket please call: " + CompanyInfo.Phone, _font1Bold));

                        FooterTable.DefaultCell.Colspan = 1;
                        FooterTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // The empty third cell completes the last row so that the enquiry line is
                        // drawn.
                        FooterTable.AddCell(new Phrase("", _font1Bold));

                        PDFDocument.Add(FooterTable);
                    }
                }
            }
            catch (Exception e)
            {
                var msg = e.Message;
                // A bare throw passes the same exception on with its original stack trace.
                throw;
            }
        }

        #endregion Private Functions
    }
}
