/*
 * Builds an A4 weighbridge-ticket PDF in memory, with one page per ticket, from a list of ticket
 * records and the site's company details. The constructor creates the document, a memory stream
 * and a writer bound to both. GeneratePDF stores the company details in a field, opens the
 * document and has GenerateReportData lay out each ticket as a stack of tables. It then optionally
 * calls SetupPrint, closes the document and hands back the stream. GenerateReportData reads the
 * CompanyInfo field, so that field must be set before the layout runs, which GeneratePDF does.
 */
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using Zalronia.DataBase;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using FenbeNia;
using static FenbeNia.RollPrinterHelper;
using System.Drawing.Imaging;
using System.Web;


namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// PDFDocument, DocumentMemoryStream, CloseStream and ReportTitle are reached through this but
    /// not declared in the class, so they come from the PDFBase side of the type.
    /// </summary>
    public class EmailPDFTicket29  : PDFBase
    {
        #region Variables
        /// <summary>
        /// The writer created for this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        BaseColor textColor = BaseColor.BLACK;
        Font fontLarge = FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// Bold 9pt Helvetica, used for the "Weighbridge Ticket" title cell and the permit, VAT and
        /// licence row.
        /// </summary>
        Font fontLargeBold = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// Regular 8pt Helvetica, used for the ticket detail cells in the third table.
        /// </summary>
        Font font = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// Assigned by GeneratePDF before layout starts; GenerateReportData reads its logo URL,
        /// name, address and registration numbers for every ticket, so it must be non-null by then.
        /// </summary>
        CompanyInformation CompanyInfo = null;
        #endregion

        #region Events
        /// <summary>
        /// Attached to the writer in the constructor; both overrides are empty, so starting or
        /// ending a page adds nothing.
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
        #endregion

        #region Constructors
        /// <summary>
        /// The Document constructor takes margins as left, right, top, bottom, so the top and right
        /// arguments are passed in a different order from this constructor's parameters.
        /// </summary>
        public EmailPDFTicket29(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            this.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            // Binding the writer to the document and stream here, before Open, is what makes
            // content added to PDFDocument go into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // When closeWriterOpen is false the writer leaves the memory stream open on Close, so
            // the caller can still read it afterwards.
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }
        #endregion

        #region Create and Publish the PDF Form.

        /// <summary>
        /// Create the PDF File
        /// </summary>
        /// <param name="data">Base Ticket Helper Model</param>
        /// <param name="printInteraction">If using async processes, contains the print interatons value</param>
        /// <returns>A stream returned containing the memory stream.</returns>
        public MemoryStream GeneratePDF(List<PdfTicket> data, String printInteraction, CompanyInformation compInfo)
        {
            ReportTitle = "Weighbridge Ticket";
            // Stored in the field because GenerateReportData reads it instead of taking it as a
            // parameter.
            CompanyInfo = compInfo;
            // Open the PDF before configuring the sequence of objects (content tableStruct, images, etc)
            this.PDFDocument.Open();
            this.GenerateReportData(data);
            // SetupPrint runs only when a print interaction value is supplied, and it runs while
            // the document is still open.
            if (!String.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }
            this.PDFDocument.Close();
            // If the writer closed the stream, setting Position on a closed MemoryStream would
            // throw, so the stream is only rewound to 0 when it stays open, letting the caller
            // read from the start.
            if (!this.CloseStream)
            {
                this.DocumentMemoryStream.Position  = 0;
            }
            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Generate the Report content, page by page.
        /// </summary>
        /// <param name="data">Base Ticket Helper Model</param>
        private void GenerateReportData(List<PdfTicket> data)
        {
            try
            {

                // The logo is loaded once and reused for every ticket; when it comes back null, no
                // logo is drawn.
                iTextSharp.text.Image img = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                PdfContentByte cb = pdfWrite.DirectContent;

                foreach (PdfTicket itm in data)
                {
                    if (img != null)
                    {
                        // Placed through DirectContent at a fixed point, 280 by 740 points from
                        // the bottom-left of the A4 page, and scaled to fit an 87 by 76 box
                        // keeping its aspect ratio, so the logo is drawn on the current page
                        // regardless of where the table flow is.
                        img.SetAbsolutePosition(280, 740);
                        img.ScaleToFit(87, 76);
                        cb.AddImage(img);
                    }

                    Phrase phrase2 = new Phrase("NORTHVALE RECYCLING CO.\r\n");
                    // Each address line is included, followed by a line break, only when it is not
                    // blank; for example, an Address2 of "   " is skipped. The postcode is
                    // appended whenever it is not null.
                    Phrase phrase3 = new Phrase($"\r\n{CompanyInfo.Name}\r\n{(!string.IsNullOrEmpty(CompanyInfo.Address1) && CompanyInfo.Address1.Trim().Length > 0 ? CompanyInfo.Address1 + "\r\n" : "")}{(!string.IsNullOrEmpty(CompanyInfo.Address2) && CompanyInfo.Address2.Trim().Length > 0 ? CompanyInfo.Address2 + "\r\n" : "")}{(!string.IsNullOrEmpty(CompanyInfo.Address3) && CompanyInfo.Address3.Trim().Length > 0 ? CompanyInfo.Address3 + "\r\n" : "")}{(!string.IsNullOrEmpty(CompanyInfo.Town) && CompanyInfo.Town.Trim().Length > 0 ? CompanyInfo.Town + "\r\n" : "")}{(CompanyInfo.Postcode != null ? CompanyInfo.Postcode : "")}", this.TableContentFontLarger);
                    
                    // Cells fill row by row across the three columns, weighted 45:20:30. The two
                    // colspan-3 cells make two blank rows, then comes the heading row (name |
                    // blank | right-aligned title) and then the address row (address | blank |
                    // blank).
                    PdfPTable table = CreateTable(new float[] { 45f, 20f, 30f }, 4, 0, "none");
                    table.SetWidths(new float[] { 45f, 20f, 30f });
                    table.DefaultCell.Colspan = 3;
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.DefaultCell.Colspan = 1;
                    table.AddCell(phrase2);
	                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("Weighbridge Ticket", this.fontLargeBold));
	                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    table.AddCell(phrase3);
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    PDFDocument.Add(table);
                    PDFDocument.Add(new Paragraph(" "));

                    // Four equal columns; the blank fourth cell completes the only row.
                    PdfPTable tbl2 = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    tbl2.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    tbl2.AddCell(new Phrase($"Permit No: {CompanyInfo.PermitNo}", this.fontLargeBold));
                    tbl2.AddCell(new Phrase($"VAT Reg: {CompanyInfo.VatNo}", this.fontLargeBold));
                    tbl2.AddCell(new Phrase($"Site Licence: {CompanyInfo.LicenceNo}", this.fontLargeBold));
                    tbl2.AddCell(new Phrase(""));
                    PDFDocument.Add(tbl2);
                    PDFDocument.Add(new Paragraph(" "));

                    // Add the various sections.
                    PdfPTable tbl3 = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    // Cells fill four to a row, so the source grouping differs from the printed
                    // rows: row 2 is SIC code, vehicle, carrier and haulier; row 3 is customer
                    // order number, area, order number or blank, and a blank.
                    tbl3.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    tbl3.AddCell(new Phrase($"Date: {itm.Date.ToString()}", this.font));
                    tbl3.AddCell(new Phrase($"In / Out: {itm.Direction}", this.font));
                    tbl3.AddCell(new Phrase($"Ticket No: {itm.TicketNo}", this.font));
                    tbl3.AddCell(new Phrase(""));

                    tbl3.AddCell(new Phrase($"SIC Code: {itm.SICCode}", this.font));
                    tbl3.AddCell(new Phrase($"Vehicle Reg: {itm.Vehicle}", this.font));
                    tbl3.AddCell(new Phrase($"Carrier Reg: {itm.CarrierReg}", this.font));

                    tbl3.AddCell(new Phrase($"Haulier Ref: {itm.HaulierRef}", this.font));
                    tbl3.AddCell(new Phrase($"Cust Order No: {itm.CustomerOrderNo}", this.font));
                    tbl3.AddCell(new Phrase($"Area: {itm.Area}", this.font));

                    // Append following row based on criteria
                    if (itm.Type != OperationJobType.WasteDrop)
                    {
                        tbl3.AddCell(new Phrase($"Order Number: {itm.OrderNo}", this.font));
                    }
                    else
                    {
                        tbl3.AddCell(new Phrase(""));
                    }
                    tbl3.AddCell(new Phrase(""));


                    PDFDocument.Add(tbl3);
                    PDFDocument.Add(new Paragraph(" "));

                    // Two equal columns with headings over six-line address blocks; the lines are
                    // joined by \n unconditionally, so empty fields leave blank lines.
                    PdfPTable tbl4 = CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                    tbl4.SetWidths(new float[] { 50f, 50f });
                    tbl4.AddCell(new Phrase(@"Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tbl4.AddCell(new Phrase(@"Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tbl4.AddCell(new Phrase($"{itm.AccountName}\n{itm.AccountAddressLine1}\n{itm.AccountAddressLine2}\n{itm.AccountAddressLine3}\n{itm.AccountAddressLine4}\n{itm.AccountAddressPostcode}", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tbl4.AddCell(new Phrase($"{itm.DeliveryAddressName}\n{itm.DeliveryAddressLine1}\n{itm.DeliveryAddressLine2}\n{itm.DeliveryAddressLine3}\n{itm.DeliveryAddressLine4}\n{itm.DeliveryAddressPostcode}", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(tbl4);
                    PDFDocument.Add(new Paragraph(" "));

                    // Add table with items
                    PdfPTable tbl5 = CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f }, 4, 0, "none");
                    // Seven equal columns: a bold header row, then one row of seven cells for each
                    // ticket item; a ticket with no items prints only the header.
                    tbl5.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f });
                    Font f5 = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);

                    tbl5.AddCell(new Paragraph("EWC Code", f5));
                    tbl5.AddCell(new Paragraph("EWC Desc", f5));
                    tbl5.AddCell(new Paragraph("Container", f5));
                    tbl5.AddCell(new Paragraph("Gross", f5));
                    tbl5.AddCell(new Paragraph("Tare", f5));
                    tbl5.AddCell(new Paragraph("Net", f5));
                    tbl5.AddCell(new Paragraph("Quantity", f5));
                    Font f51 = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
                    foreach (PdfTicketItem x in itm.TicketItems)
                    {
                        tbl5.AddCell(new Paragraph(x.EWCCode, f51));
                        tbl5.AddCell(new Paragraph(x.EWCDescription, f51));
                        tbl5.AddCell(new Paragraph(x.Container, f51));
                        tbl5.AddCell(new Paragraph(x.GrossWeight, f51));
                        tbl5.AddCell(new Paragraph(x.TareWeight, f51));
                        tbl5.AddCell(new Paragraph(x.NetWeight, f51));
                        tbl5.AddCell(new Paragraph(x.Quantity, f51));
                    }

                    PDFDocument.Add(tbl5);
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));

                    // Add Operator Signature and driver signature from
                    PdfPTable tbl6 = CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                    // Row 1 holds the labels, row 2 the signature images and row 3 the footer
                    // spanning both columns; a label appears only when its signature exists, and a
                    // blank cell otherwise keeps the two columns paired.
                    tbl6.SetWidths(new float[] { 50f, 50f });
                    if (itm.OperatorSignature != null)
                    {
                        tbl6.AddCell(new Phrase("Operator Signature: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    }
                    else
                    {
                        tbl6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (itm.DriverSignature != null)
                    {
                        tbl6.AddCell(new Phrase("Driver Signature: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    }
                    else
                    {
                        tbl6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    }

                    tbl5.DefaultCell.FixedHeight = 100f;
                    if (itm.OperatorSignature != null)
                    {
                        // The signature image is converted to a PDF image using PNG encoding and
                        // placed in the left column under its label.
                        tbl6.AddCell(Image.GetInstance(itm.OperatorSignature, ImageFormat.Png));
                    }
                    else
                    {
                        tbl6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (itm.DriverSignature != null)
                    {
                        tbl6.AddCell(Image.GetInstance(itm.DriverSignature, ImageFormat.Png));
                    }
                    else
                    {
                        tbl6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    // Add the footer information
                    String footerString = "\r\r\r\r\r" + $"{CompanyInfo.Name}. Company Registration: {CompanyInfo.LicenceNo}  VAT Registration No: {CompanyInfo.VatNo} SIC Code 38.11" + "\r" + $"Environmental Permit number: {CompanyInfo.PermitNo}   Waste Carriers/Brokers Registration: {CompanyInfo.WasteCarrierNo} Issued by the Environmental Agency";
                    PdfPCell cell = new PdfPCell(new Phrase(footerString, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    // Spanning both columns makes this the whole third row, borderless and
                    // centred.
                    cell.Colspan = 2;
                    cell.Border = 0;
                    cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    tbl6.AddCell(cell);

                    PDFDocument.Add(tbl6);

                    // Add the images in 
                    PdfPTable tbl7 = CreateTable(new float[] { 100f }, 10, 0, "none");
                    // The image table is added only when there is at least one photo. Each photo
                    // fills a full-width single-column row.
                    if (itm.AssociatedImagesRaw != null && itm.AssociatedImagesRaw.Count > 0)
                    {
                        foreach (byte[] x in itm.AssociatedImagesRaw)
                        {
                            // Each raw byte array is decoded by iText, which detects the image
                            // format from the bytes.
                            tbl7.AddCell(Image.GetInstance(x));
                        }
                        PDFDocument.Add(tbl7);
                    }
                    // A new page is started after each ticket, so the next ticket begins on a
                    // fresh page.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception e)
            {
                string test = e.Message;
                // throw; rethrows the same exception with its original stack trace, so GeneratePDF
                // exits before PDFDocument.Close and no stream is returned.
                throw;
            }
        }
        #endregion
    }
}
