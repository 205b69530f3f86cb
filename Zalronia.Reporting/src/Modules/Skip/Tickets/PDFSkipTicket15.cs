/*
 * Renders a list of skip jobs into an A4 PDF held in memory. The constructor connects a Document
 * to a MemoryStream through a PdfWriter. GeneratePDF then opens the document, hands drawing to
 * GenerateReportData and closes it, so one instance yields one PDF. GenerateReportData draws a
 * header once, at absolute coordinates on the writer's direct content. For each job it then adds a
 * flowing details table and overlays declaration text at fixed positions. The returned stream is
 * rewound only when the writer was told to leave it open.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using Image = iTextSharp.text.Image;
using static FenbeNia.SkipJobHelper;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class PDFSkipTicket15 : PDFBase
    {
        /// <summary>
        /// Per instance, so GenerateReportData draws through the writer of this ticket's document.
        /// </summary>
        PdfWriter pdfWrite;

        /// <summary>
        /// Holds the ticket logo, resolved from Sender.ImgTicketUrl on each GenerateReportData
        /// call. When it resolves to null, no image is drawn but the header text still is.
        /// </summary>
        iTextSharp.text.Image hi;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// The padding arguments arrive as left, top, right, bottom, while the Document constructor
        /// takes left, right, top, bottom, which is why the call below reorders them.
        /// closeWriterOpen is copied to the writer's CloseStream; when true, closing the document
        /// also closes the MemoryStream.
        /// </summary>
        public PDFSkipTicket15(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Both overrides are empty, so although they run for every page they draw nothing.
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

        /// <summary>
        /// Order matters: the document must be open before content is added, and Close writes the
        /// finished PDF into DocumentMemoryStream.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobDetails> data, CompanyInformation Sender)
        {
            ReportTitle = reportTitle;
            PDFDocument.Open();
            GenerateReportData(data, Sender);
            PDFDocument.Close();
            if (!CloseStream)
            {
                // The stream is still usable only when CloseStream is false, so it is rewound to
                // the start for the caller to read; otherwise the writer has already closed it.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<SkipJobDetails> data, CompanyInformation Sender)
        {
            // Direct content ignores the document's flowing position. Everything drawn through cb
            // lands at absolute points measured from the bottom-left of the current page (A4 is
            // 595 by 842).
            PdfContentByte cb = pdfWrite.DirectContent;
            ColumnText ct = new ColumnText(cb);

            hi = TransalateImageUrlToImage(Sender.ImgTicketUrl);

            Font fontData = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
            Font fontDataBold = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
            Font fontLabel = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.GRAY);
            Font fontLarge = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);


            if (hi != null)
            {
                // The logo's lower-left corner is 20 points from the left edge and 743 up.
                // ScaleToFit resizes it, keeping its aspect ratio, to at most 550 wide and 200
                // high.
                hi.SetAbsolutePosition(20, 743);
                hi.ScaleToFit(550, 200);
                cb.AddImage(hi);
            }

            ct = new ColumnText(cb);
            Phrase phrase = new Phrase("Example Waste Ltd    Sample Quarry    Station Road    Exampleton    Countyshire    AB1 2CD    Tel:(01000) 000000    Email: enquiries@examplewaste.example", fontDataBold);
            // SetSimpleColumn takes the lower-left x and y, the upper-right x and y, then the
            // leading and alignment; here that is a 10-point-high strip spanning x 20 to 570.
            ct.SetSimpleColumn(phrase, 20, 730, 570, 740, 8, Element.ALIGN_CENTER);
            ct.Go();
            ct = new ColumnText(cb);
            // The two-line carrier and permit text goes in the left box (x 20 to 400), while the
            // registration number is right-aligned in the box from 400 to 570 at the same height.
            Phrase phrase2 = new Phrase(string.Format("Registered Waste Carrier No. {0}\r\nSite Permits: {1}", Sender.WasteCarrierNo, Sender.PermitNo), fontDataBold);
            ct.SetSimpleColumn(phrase2, 20, 705, 400, 725, 10, Element.ALIGN_LEFT);
            ct.Go();
            ct = new ColumnText(cb);
            Phrase phrase4 = new Phrase("Company Registration No. 0000000", fontDataBold);
            ct.SetSimpleColumn(phrase4, 400, 705, 570, 725, 10, Element.ALIGN_RIGHT);
            ct.Go();
            ct = new ColumnText(cb);
            Phrase phrase5 = new Phrase("WIF FORM/CONTROLLED WASTE TRANSFER NOTE/ADVICE NOTE", fontLarge);
            ct.SetSimpleColumn(phrase5, 20, 685, 570, 695, 10, Element.ALIGN_CENTER);
            ct.Go();
            // Direct-content drawing does not move the document's write position, so these eight
            // blank lines push the first table below the header. The header and this spacer are
            // added once, before the loop, so only the first page carries them.
            PDFDocument.Add(new Paragraph("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n"));

            // The declaration and conditions blocks below use fixed coordinates, so each job after
            // the first starts on a new page.
            bool firstJob = true;
            // With an empty list the document holds only the header.
            foreach (SkipJobDetails d in data)
            {
                if (!firstJob)
                {
                    PDFDocument.NewPage();
                }
                firstJob = false;
                // Each row is four cells: label, value, label, value. The four widths add up to
                // 650.
                PdfPTable table = CreateTable(new float[4], 5, 0, "none");
                table.SetTotalWidth(new float[] { 190f, 200f, 110f, 150f });
                table.DefaultCell.Colspan = 1;
                table.DefaultCell.Rowspan = 1;
                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;

                table.AddCell(new Phrase("TICKET NO", fontDataBold));
                table.AddCell(new Phrase(d.TicketNo, fontData));
                table.AddCell(new Phrase("DATE", fontDataBold));
                table.AddCell(new Phrase(d.Date, fontData));

                table.AddCell(new Phrase("A/C NO", fontDataBold));
                table.AddCell(new Phrase(d.AccountNo, fontData));
                table.AddCell(new Phrase("ORDER NO", fontDataBold));
                table.AddCell(new Phrase(d.CustomerOrderNo, fontData));

                table.AddCell(new Phrase("SITE ADDRESS", fontDataBold));
                table.AddCell(new Phrase("INVOICE ADDRESS", fontDataBold));
                table.AddCell(new Phrase("VEHICLE REG", fontDataBold));
                table.AddCell(new Phrase(d.Vehicle, fontData));

                // The two address cells span three rows, so columns one and two are taken for the
                // address row and the two rows after it. Those rows get only two more cells each,
                // in columns three and four: driver, vehicle type and origin/district. Rowspan is
                // reset straight after so later cells span one row.
                table.DefaultCell.Rowspan = 3;
                table.AddCell(new Phrase(string.Format("{0}\r\n{1}\r\n{2}\r\n{3}\r\n{4}\r\n{5}\r\n{6}", d.DelliveryAddressNo, d.DeliveryAddressName, d.DeliveryAddressLine1, d.DeliveryAddressLine2, d.DeliveryAddressLine3, d.DeliveryAddressLine4, d.DeliveryAddressPostcode), fontData));
                table.AddCell(new Phrase(string.Format("{0}\r\n{1}\r\n{2}\r\n{3}\r\n{4}", d.AccountAddressLine1, d.AccountAddressLine2, d.AccountAddressLine3, d.AccountAddressLine4, d.AccountAddressPostcode), fontData));
                table.DefaultCell.Rowspan = 1;
                table.AddCell(new Phrase("DRIVERS NAME", fontDataBold));
                table.AddCell(new Phrase(d.Driver, fontData));
                table.AddCell(new Phrase("VEHICLE TYPE", fontDataBold));
                table.AddCell(new Phrase(d.VehicleType, fontData));
                table.AddCell(new Phrase("ORIGIN/DISTRICT", fontDataBold));
                table.AddCell(new Phrase(d.Zone, fontData));
                table.AddCell(new Phrase("WASTE CARRIERS NO", fontDataBold));
                table.AddCell(new Phrase(d.WasteCarrierLicense, fontData));
                table.AddCell(new Phrase("WEIGHT", fontDataBold));
                // The weight cell stays blank; the figures come in the gross, tare and net rows,
                // each empty when the nullable value has none.
                table.AddCell(" ");
                table.AddCell(new Phrase("EWC CODE", fontDataBold));
                table.AddCell(new Phrase(d.WasteTypeEWCCode, fontData));
                table.AddCell(new Phrase("GROSS", fontDataBold));
                table.AddCell(new Phrase(d.TipGross.HasValue ? d.TipGross.ToString() : "", fontData));
                table.AddCell(new Phrase("DESCRIPTION OF WASTE", fontDataBold));
                // Falls back to WasteTypeConfDesc when WasteTypeDescription is null or empty.
                table.AddCell(new Phrase(string.IsNullOrEmpty(d.WasteTypeDescription) ? d.WasteTypeConfDesc : d.WasteTypeDescription, fontData));
                table.AddCell(new Phrase("TARE", fontDataBold));
                table.AddCell(new Phrase(d.TipTare.HasValue ? d.TipTare.ToString() : "", fontData));
                table.AddCell(new Phrase("PRODUCT CODE", fontDataBold));
                table.AddCell(new Phrase(d.ProductCode + " " + d.Product, fontData));
                table.AddCell(new Phrase("NET", fontDataBold));
                table.AddCell(new Phrase(d.TipNett.HasValue ? d.TipNett.ToString() : "", fontData));
                // With a colspan of 4, each following cell fills a whole row: a blank spacer, the
                // centred notice, then another spacer.
                table.DefaultCell.Colspan = 4;
                table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                table.AddCell(" ");
                table.AddCell(new Phrase("MATERIALS CONTAINING TARMAC, TOPSOIL, WOOD MUST GO TO THE INERT WASTE\r\nRECYCLING AREA, ALL OTHER MATERIAL TO LANDFILL", fontDataBold));
                table.AddCell(" ");

                PDFDocument.Add(table);

                // The declarations and conditions from here down are drawn at fixed heights
                // between 420 and 160, whatever height the table reached, on the page the current
                // job occupies.
                ct = new ColumnText(cb);
                Phrase phrase3 = new Phrase("I CONFIRM THAT I HAVE FULFILLED MY DUTY TO APPLY THE WASTE HIERARCHY AS REQUIRED BY REGULATION 12 OF THE WASTE\r\n(ENGLAND AND WALES) REGULATION 2011", fontData);
                ct.SetSimpleColumn(phrase3, 20, 400, 570, 420, 8, Element.ALIGN_CENTER);
                ct.Go();
                ct = new ColumnText(cb);
                Phrase phrase6 = new Phrase("I/we confim that to the best of our knowledge the waste being delivered to site is as\r\ndescribed above and does not contain, and/or has been contaminated with, any polluting\r\nsubstances", fontData);
                ct.SetSimpleColumn(phrase6, 50, 310, 350, 340, 10, Element.ALIGN_LEFT);
                ct.Go();
                ct = new ColumnText(cb);
                Phrase phrase7 = new Phrase("The section to be signed by Waste\r\nProducer or Carrier", fontData);
                ct.SetSimpleColumn(phrase7, 400, 310, 540, 340, 10, Element.ALIGN_LEFT);
                ct.Go();
                ct = new ColumnText(cb);
                Phrase phrase8 = new Phrase("N.B. Any liability arising from the provision of false or misleading information will be passed on to the Producer of the waste.", fontData);
                ct.SetSimpleColumn(phrase8, 50, 250, 540, 260, 10, Element.ALIGN_LEFT);
                ct.Go();
                ct = new ColumnText(cb);
                Phrase phrase9 = new Phrase("Conditions of Acceptance: THE COMPANY ACCEPT NO RESPONSIBILITY WHATSOEVER FOR DAMAGE OR INJURY OF ANY NATURE AND HOWEVER CAUSED TO THE VEHICLE OR PERSONS USING THE SITE. ONLY WASTE PERMITTED UNDER THE PPC LICENCE MAY BE DEPOSITED ON THE SITE. THE COMPANY RESERVE THE RIGHT TO REJECT ANY METERIAL WHICH IS CONSIDERED TO BE OBJECTIONABLE OR UNSUITABLE FOR DEPOSIT ON THE COMPANY'S SITE.\r\nVEHICLES MAY ONLY USE SUCH PORTIONS OF THE SITE AS ARE ALLOCATED TO THEM.", fontData);
                ct.SetSimpleColumn(phrase9, 50, 180, 540, 235, 10, Element.ALIGN_LEFT);
                ct.Go();
                ct = new ColumnText(cb);
                Phrase phrase10 = new Phrase("THESE TICKETS ARE THE PROPERTY OF EXAMPLE WASTE LTD.", fontData);
                ct.SetSimpleColumn(phrase10, 20, 160, 575, 170, 10, Element.ALIGN_CENTER);
                ct.Go();
            }
        }
    }
}
