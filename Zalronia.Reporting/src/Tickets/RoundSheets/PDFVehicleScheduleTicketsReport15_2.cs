/*
 * Renders a list of job tickets into an A4 PDF held in memory with iTextSharp, one ticket per
 * item. GeneratePDF opens the document, passes the list to GenerateReportData and then closes the
 * document. GenerateReportData loads the logo into the shared hi field and uses the first item's
 * outlet code to choose one of two layouts. Both layouts draw fixed-position text, the logo and
 * boxes straight onto the writer's direct content, while the detail tables flow through
 * PDFDocument and are pushed below that header by blank paragraphs. The constructor binds the
 * writer to PDFDocument and DocumentMemoryStream, which GeneratePDF later returns.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using FenbeNia;
using static FenbeNia.OperationsHelper;

namespace Zalronia.Reporting.Tickets.RoundSheets
{
    /// <summary>
    /// Produces ticket pages for a list of JobItem records, relying on PDFDocument,
    /// DocumentMemoryStream and CloseStream held by PDFBase.
    /// </summary>
    public class PDFVehicleScheduleTicketsReport15_2 : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream in the constructor; its
        /// DirectContent is the canvas that every absolutely positioned element is drawn on.
        /// </summary>
        private PdfWriter pdfWrite;

        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// Logo image loaded once per GeneratePDF call and then placed at the top of every ticket;
        /// when it is null, no logo is drawn.
        /// </summary>
        private iTextSharp.text.Image hi = null;
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Body text is 7 pt Helvetica in normal, bold, red and grey variants, and the 9 pt bold
        /// font is kept for the document title line.
        /// </summary>
        private iTextSharp.text.Font _font1 = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
        private iTextSharp.text.Font _font1Bold = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
        private iTextSharp.text.Font _font1BoldRed = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.RED);
        private iTextSharp.text.Font _font1BoldGrey = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.GRAY);
        private iTextSharp.text.Font _font2 = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// The parameters arrive as left, top, right, bottom, but iTextSharp's Document constructor
        /// takes left, right, top, bottom, so they are reordered on the next line. closeWriterOpen
        /// decides whether closing the document also closes the memory stream.
        /// </summary>
        public PDFVehicleScheduleTicketsReport15_2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // Binding the writer here means the PDF bytes go into DocumentMemoryStream as the
            // document is built.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Both overrides in itsEvents have empty bodies, so this handler draws nothing on page
            // start or end.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When this is true, closing the document also closes DocumentMemoryStream, and
            // GeneratePDF then cannot rewind it.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Opens the document, writes all tickets and closes the document, so the stream it returns
        /// holds a finished PDF.
        /// </summary>
        public MemoryStream GeneratePDF(List<JobItem> data, string user, CompanyInformation compInfo)
        {
            // The document has to be open before GenerateReportData adds paragraphs or tables or
            // draws on the direct content.
            PDFDocument.Open();
            GenerateReportData(data, compInfo);
            // A document with no pages cannot be closed, so an empty list gets one blank page.
            if (data.Count == 0)
            {
                PDFDocument.Add(new Phrase(" "));
            }
            PDFDocument.Close();
            // The stream can only be rewound while it is still open, that is, when the writer was
            // told to leave it open. Setting it to 0 lets the caller read from the first byte.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Loads the logo and sends the whole list to one layout, chosen by the first item only.
        /// </summary>
        private void GenerateReportData(List<JobItem> data, CompanyInformation Sender)
        {
            PdfContentByte canvas = pdfWrite.DirectContent;
            hi = TransalateImageUrlToImage(Sender.ImgTicketUrl);

            // An empty list gives an empty outlet code and falls through to Material, whose loop
            // then draws nothing. For example, a list whose first item has "REC" uses the
            // landfill/recycling layout for every item, even if later items have other codes.
            string outlet = data.Any() ? data.FirstOrDefault().OutletCode : "";
            if (outlet == "LAN" || outlet == "REC")
            {
                LandfillRecycling(canvas, data, Sender);
            }
            else
            {
                Material(canvas, data, Sender);
            }
        }

        /// <summary>
        /// Draws one transfer-note page per item. The fixed header and footer go onto the canvas at
        /// absolute coordinates, measured in points from the bottom-left of the 595 × 842 A4 page,
        /// and the details table flows between them.
        /// </summary>
        private void LandfillRecycling(PdfContentByte canvas, List<JobItem> data, CompanyInformation Sender)
        {
            // The counter tracks how many items have been drawn so that a new page is started
            // after every ticket except the last.
            int count = 0;
            foreach (var item in data)
            {
                count++;
                if (hi != null)
                {
                    // Places the logo's lower-left corner at (20, 743), then scales it to fit
                    // within 550 × 200 points while keeping its aspect ratio.
                    hi.SetAbsolutePosition(20, 743);
                    hi.ScaleToFit(550, 200);
                    canvas.AddImage(hi);
                }

                ColumnText ct = new ColumnText(canvas);
                ct = new ColumnText(canvas);
                Phrase header1Phrase = new Phrase("Example Aggregates Ltd    Northfield Sand Pit    Station Road    Eastbury    Countyshire    AB1 2CD    Tel:(01234) 567890    Email: enquiries@aggregates-group.example", _font1Bold);
                // Each SetSimpleColumn call gives a box as lower-left x, lower-left y, upper-right
                // x, upper-right y, then the line leading and the alignment. Text that does not
                // fit in its box is not drawn by Go.
                ct.SetSimpleColumn(header1Phrase, 20, 730, 570, 740, 8, Element.ALIGN_CENTER);
                ct.Go();

                ct = new ColumnText(canvas);
                Phrase header2Phrase = new Phrase($"Registered Waste Carrier No. {Sender.WasteCarrierNo}\r\nSite Permits: {Sender.PermitNo}", _font1Bold);
                ct.SetSimpleColumn(header2Phrase, 20, 705, 400, 725, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(canvas);
                Phrase header3Phrase = new Phrase($"Company Registration No. 12345678", _font1Bold);
                ct.SetSimpleColumn(header3Phrase, 400, 705, 570, 725, 10, Element.ALIGN_RIGHT);
                ct.Go();

                ct = new ColumnText(canvas);
                Phrase header4Phrase = new Phrase("WIF FORM/CONTROLLED WASTE TRANSFER NOTE/ADVICE NOTE", _font2);
                ct.SetSimpleColumn(header4Phrase, 20, 685, 570, 695, 10, Element.ALIGN_CENTER);
                ct.Go();

                // Text drawn on the direct content does not move the document's writing position,
                // so these eight blank lines push the flowing table down below the header block.
                PDFDocument.Add(new Paragraph("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n"));
                // The array length sets four columns. SetTotalWidth then gives their widths in the
                // ratio 190:200:110:150.
                PdfPTable table = PDFBase.CreateTable(new float[4], 5, 0, "none");
                table.SetTotalWidth(new float[] {
                        190f,
                        200f,
                        110f,
                        150f
                    });

                table.DefaultCell.Colspan = 1;
                table.DefaultCell.Rowspan = 1;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                table.AddCell(new Phrase("TICKET NO", _font1Bold));
                table.AddCell(new Phrase(item.TicketNo, _font1));
                table.AddCell(new Phrase("DATE", _font1Bold));
                table.AddCell(new Phrase($"{item.Date}", _font1));

                table.AddCell(new Phrase("A/C NO", _font1Bold));
                table.AddCell(new Phrase(item.AccountCode, _font1));
                table.AddCell(new Phrase("ORDER NO", _font1Bold));
                table.AddCell(new Phrase(item.CustomerOrderNo, _font1));

                table.AddCell(new Phrase("SITE ADDRESS", _font1Bold));
                table.AddCell(new Phrase("INVOICE ADDRESS", _font1Bold));
                table.AddCell(new Phrase("VEHICLE REG", _font1Bold));
                table.AddCell(new Phrase(item.Vehicle, _font1));

                // The two address cells each span three rows in columns 0 and 1. The next three
                // label/value pairs (driver, vehicle type, origin) therefore fill columns 2 and 3
                // of those three rows, and "WASTE CARRIERS NO" starts a fresh row at column 0.
                table.DefaultCell.Rowspan = 3;

                table.AddCell(new Phrase($"{item.DeliveryAddressNo}\r\n{item.DeliveryAddressName}\r\n{item.DeliveryAddressLine1}\r\n{item.DeliveryAddressLine2}\r\n{item.DeliveryAddressLine3}\r\n{item.DeliveryAddressLine4}\r\n{item.DeliveryAddressPostcode}", _font1));
                table.AddCell(new Phrase($"{item.AccountAddressLine1}\r\n{item.AccountAddressLine2}\r\n{item.AccountAddressLine3}\r\n{item.AccountAddressLine4}\r\n{item.AccountAddressPostcode}", _font1));
                table.DefaultCell.Rowspan = 1;

                table.AddCell(new Phrase("DRIVERS NAME", _font1Bold));
                table.AddCell(new Phrase(item.Driver, _font1));
                table.AddCell(new Phrase("VEHICLE TYPE", _font1Bold));
                table.AddCell(new Phrase(item.VehicleType, _font1));

                table.AddCell(new Phrase("ORIGIN/DISTRICT", _font1Bold));
                table.AddCell(new Phrase(item.Zone, _font1));
                table.AddCell(new Phrase("WASTE CARRIERS NO", _font1Bold));
                table.AddCell(new Phrase("", _font1));
                table.AddCell(new Phrase("WEIGHT", _font1Bold));
                table.AddCell(" ");

                table.AddCell(new Phrase("EWC CODE", _font1Bold));
                table.AddCell(new Phrase(item.EwcCode, _font1));
                table.AddCell(new Phrase("EWC DESCRIPTION", _font1Bold));
                table.AddCell(new Phrase(item.EwcDesc, _font1));
                table.AddCell(new Phrase("GROSS", _font1Bold));
                table.AddCell(new Phrase("", _font1));

                table.AddCell(new Phrase("DESCRIPTION OF WASTE", _font1Bold));
                table.AddCell(new Phrase(item.WasteTypeDescription, _font1));
                table.AddCell(new Phrase("TARE", _font1Bold));
                table.AddCell(new Phrase("", _font1));

                table.AddCell(new Phrase("PRODUCT CODE", _font1Bold));
                table.AddCell(new Phrase(item.Product + " " + item.ProductDescription, _font1));
                table.AddCell(new Phrase("NET", _font1Bold));
                table.AddCell(new Phrase("", _font1));

                // From here each cell fills a full row: a blank spacer row, the red notice and
                // another blank spacer row.
                table.DefaultCell.Colspan = 4;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                table.AddCell(" ");
                table.AddCell(new Phrase("MATERIALS CONTAINING TARMAC, TOPSOIL, WOOD MUST GO TO THE INERT WASTE\r\nRECYCLING AREA, ALL OTHER MATERIAL TO LANDFILL", _font1BoldRed));
                table.AddCell(" ");

                PDFDocument.Add(table);

                // The colour band at y 423–435 is filled before the process label is drawn at y
                // 425–435, so the text sits on top of the band. "LAN" gets red and every other
                // code gets green.
                if (item.OutletCode == "LAN")
                {
                    canvas.SetColorFill(new BaseColor(255, 0, 0));//red
                    canvas.Rectangle(14, 423, 565, 12);
                    canvas.Fill();
                }
                else
                {
                    canvas.SetColorFill(new BaseColor(120, 171, 127)); //green
                    canvas.Rectangle(14, 423, 565, 12);
                    canvas.Fill();
                }

                ct = new ColumnText(canvas);
                // "LAN" maps to Landfill, "REC" maps to Recycling, and any other code also reads
                // Landfill.
                Phrase footerProcess = new Phrase($"Process from which waste arises ({(item.OutletCode == "LAN" ? "Landfill" : item.OutletCode == "REC" ? "Recycling" : "Landfill")})", _font1Bold);
                ct.SetSimpleColumn(footerProcess, 20, 425, 570, 435, 8, Element.ALIGN_CENTER);
                ct.Go();

                ct = new ColumnText(canvas);
                Phrase footerDesc = new Phrase($"I CONFIRM THAT I HAVE FULFILLED MY DUTY TO APPLY THE WASTE HIERARCHY AS REQUIRED BY REGULATION 12 OF THE WASTE\r\n(ENGLAND AND WALES) REGULATION 2011", _font1);
                ct.SetSimpleColumn(footerDesc, 20, 400, 570, 420, 8, Element.ALIGN_CENTER);
                ct.Go();

                ct = new ColumnText(canvas);
                Phrase footerSIC = new Phrase($"SIC {item.SicCode}", _font1);
                ct.SetSimpleColumn(footerSIC, 20, 385, 570, 395, 8, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(canvas);
                Phrase footerSICHeading = new Phrase("Description of Waste\r\n(Tick Box)", _font1Bold);
                ct.SetSimpleColumn(footerSICHeading, 20, 360, 100, 380, 8, Element.ALIGN_LEFT);
                ct.Go();

                // An eight-column tick-box grid of 50-point columns, 400 points wide in total: one
                // row of material names above one row of empty boxes.
                PdfPTable table2 = PDFBase.CreateTable(new float[8], 3, 0, "none");
                table2.SetTotalWidth(new float[] {
                        50f, 50f, 50f, 50f, 50f, 50f, 50f, 50f
                    });
                table2.DefaultCell.BorderWidth = 0.5f;
                table2.DefaultCell.BorderColor = BaseColor.BLACK;
                table2.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                table2.AddCell(new Phrase("SOIL", _font1));
                table2.AddCell(new Phrase("STONE", _font1));
                table2.AddCell(new Phrase("SAND", _font1));
                table2.AddCell(new Phrase("CLAY", _font1));
                table2.AddCell(new Phrase("BRICK", _font1));
                table2.AddCell(new Phrase("TILE", _font1));
                table2.AddCell(new Phrase("CONCRETE", _font1));
                table2.AddCell(new Phrase("CHALK", _font1));

                table2.AddCell(" ");
                table2.AddCell(" ");
                table2.AddCell(" ");
                table2.AddCell(" ");
                table2.AddCell(" ");
                table2.AddCell(" ");
                table2.AddCell(" ");
                table2.AddCell(" ");

                // Writes all rows (0 to -1) with the top-left corner at (110, 385), to the right
                // of the heading drawn at x 20–100. Because it goes to the canvas, it does not
                // affect the flowing content.
                table2.WriteSelectedRows(0, -1, 110, 385, canvas);

                ct = new ColumnText(canvas);
                Phrase footerSICFooter = new Phrase("I/we confim that to the best of our knowledge the waste being delivered to site is as\r\ndescribed above and does not contain, and/or has been contaminated with, any polluting\r\nsubstances", _font1);
                ct.SetSimpleColumn(footerSICFooter, 50, 310, 350, 340, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(canvas);
                Phrase footerSICFooter2 = new Phrase("The section to be signed by Waste\r\nProducer or Carrier", _font1);
                ct.SetSimpleColumn(footerSICFooter2, 400, 310, 540, 340, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(canvas);
                Phrase footerSICFooter3 = new Phrase("Signed                                                                                               for", _font1);
                ct.SetSimpleColumn(footerSICFooter3, 50, 280, 540, 290, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(canvas);
                Phrase footerSICFooter4 = new Phrase("N.B. Any liability arising from the provision of false or misleading information will be passed on to the Producer of the waste.", _font1);
                ct.SetSimpleColumn(footerSICFooter4, 50, 250, 540, 260, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(canvas);
                Phrase footerSICFooter5 = new Phrase($"Conditions of Acceptance: THE COMPANY ACCEPT NO RESPONSIBILITY WHATSOEVER FOR DAMAGE OR INJURY OF ANY NATURE AND HOWEVER CAUSED TO THE VEHICLE OR PERSONS USING THE SITE. ONLY WASTE PERMITTED UNDER THE PPC LICENCE MAY BE DEPOSITED ON THE SITE. THE COMPANY RESERVE THE RIGHT TO REJECT ANY METERIAL WHICH IS CONSIDERED TO BE OBJECTIONABLE OR UNSUITABLE FOR DEPOSIT ON THE COMPANY'S SITE.\r\nVEHICLES MAY ONLY USE SUCH PORTIONS OF THE SITE AS ARE ALLOCATED TO THEM.", _font1);
                ct.SetSimpleColumn(footerSICFooter5, 50, 180, 540, 235, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(canvas);
                Phrase footerSICFooter6 = new Phrase("THESE TICKETS ARE THE PROPERTY OF EXAMPLE AGGREGATES LTD.", _font1);
                ct.SetSimpleColumn(footerSICFooter6, 20, 160, 575, 170, 10, Element.ALIGN_CENTER);
                ct.Go();

                // Breaking only when count is below data.Count means no page follows the last
                // ticket. For example, with 3 items, page breaks happen after tickets 1 and 2.
                if (count < data.Count)
                    PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Draws the material layout for each item: the same canvas header with a different title,
        /// then a flowing table with one block of rows per product. No explicit page break is
        /// issued, so each ticket follows the previous one in the document flow.
        /// </summary>
        private void Material(PdfContentByte canvas, List<JobItem> data, CompanyInformation Sender)
        {
            foreach (var item in data)
            {
                if (hi != null)
                {
                    hi.SetAbsolutePosition(20, 743);
                    hi.ScaleToFit(550, 200);
                    canvas.AddImage(hi);
                }

                ColumnText ct = new ColumnText(canvas);
                ct = new ColumnText(canvas);
                Phrase header1Phrase = new Phrase("Example Aggregates Ltd    Northfield Sand Pit    Station Road    Eastbury    Countyshire    AB1 2CD    Tel:(01234) 567890    Email: enquiries@aggregates-group.example", _font1Bold);
                ct.SetSimpleColumn(header1Phrase, 20, 730, 570, 740, 8, Element.ALIGN_CENTER);
                ct.Go();

                ct = new ColumnText(canvas);
                Phrase header2Phrase = new Phrase($"Registered Waste Carrier No. {Sender.WasteCarrierNo}\r\nSite Permits: {Sender.PermitNo}", _font1Bold);
                ct.SetSimpleColumn(header2Phrase, 20, 705, 400, 725, 10, Element.ALIGN_LEFT);
                ct.Go();

                ct = new ColumnText(canvas);
                Phrase header3Phrase = new Phrase($"Company Registration No. 12345678", _font1Bold);
                ct.SetSimpleColumn(header3Phrase, 400, 705, 570, 725, 10, Element.ALIGN_RIGHT);
                ct.Go();

                ct = new ColumnText(canvas);
                Phrase header4Phrase = new Phrase("CONTROL WASTE TRANSFER NOTE/ADVICE NOTE", _font2);
                ct.SetSimpleColumn(header4Phrase, 20, 685, 570, 695, 10, Element.ALIGN_CENTER);
                ct.Go();

                PDFDocument.Add(new Paragraph("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n"));
                // Four columns in the ratio 85:220:110:150, with a wider value column for names
                // and addresses than the landfill layout.
                PdfPTable table = PDFBase.CreateTable(new float[4], 5, 0, "none");
                table.SetTotalWidth(new float[] {
                    85f,
                    220f,
                    110f,
                    150f
                });

                table.DefaultCell.Colspan = 1;
                table.DefaultCell.Rowspan = 1;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                table.AddCell(new Phrase("CUSTOMER NO", _font1Bold));
                table.AddCell(new Phrase(item.AccountCode, _font1));
                table.AddCell(new Phrase("CONVEYANCE NOTE", _font1Bold));
                table.AddCell(new Phrase(item.TicketNo, _font1));

                table.AddCell(new Phrase("CUSTOMER NAME", _font1Bold));
                table.AddCell(new Phrase(item.AccountName, _font1));
                table.AddCell(new Phrase("DATE & TIME OF LOADING", _font1Bold));
                table.AddCell(new Phrase($"{item.Date}", _font1));

                // The address spans three rows in columns 0 and 1, so order number, vehicle and
                // driver fill columns 2 and 3 of those rows.
                table.DefaultCell.Rowspan = 3;

                table.AddCell(new Phrase("ADDRESS", _font1Bold));
                table.AddCell(new Phrase($"{item.DeliveryAddressNo}\r\n{item.DeliveryAddressName}\r\n{item.DeliveryAddressLine1}\r\n{item.DeliveryAddressLine2}\r\n{item.DeliveryAddressLine3}\r\n{item.DeliveryAddressLine4}\r\n{item.DeliveryAddressPostcode}", _font1));
                table.DefaultCell.Rowspan = 1;

                table.AddCell(new Phrase("ORDER NO", _font1Bold));
                table.AddCell(new Phrase(item.CustomerOrderNo, _font1));
                table.AddCell(new Phrase("VEHICLE", _font1Bold));
                table.AddCell(new Phrase(item.Vehicle, _font1));

                table.AddCell(new Phrase("DRIVERS NAME", _font1Bold));
                table.AddCell(new Phrase(item.Driver, _font1));

                // Each product adds its own set of rows. The empty pairs keep the label/value
                // cells aligned so that the weight and quantity labels always land in columns 2
                // and 3.
                foreach (var prod in item.Products)
                {
                    table.AddCell(new Phrase("MATERIAL CODE", _font1Bold));
                    table.AddCell(new Phrase(prod.Code, _font1));
                    table.AddCell(new Phrase("RADIAL", _font1Bold));
                    table.AddCell(new Phrase(item.Zone, _font1));

                    table.AddCell(new Phrase("MATERIAL", _font1Bold));
                    table.AddCell(new Phrase(prod.Description, _font1));
                    table.AddCell(new Phrase("SIC CODE", _font1Bold));
                    table.AddCell(new Phrase(prod.ItemSICCode, _font1));

                    table.AddCell(new Phrase("EWC CODE", _font1Bold));
                    table.AddCell(new Phrase(prod.EWCCode, _font1));

                    table.AddCell(new Phrase("", _font1));
                    table.AddCell(new Phrase("", _font1));

                    table.AddCell(new Phrase("EWC DESCRIPTION", _font1Bold));
                    table.AddCell(new Phrase(prod.EWCDescription, _font1));

                    table.AddCell(new Phrase("WEIGHT/METRE/LOADS", _font1Bold));
                    table.AddCell(new Phrase("", _font1));

                    table.AddCell(new Phrase("HAULIER NO", _font1Bold));
                    table.AddCell(new Phrase(prod.HaulierRef, _font1));
                    table.AddCell(new Phrase("GROSS", _font1BoldGrey));
                    table.AddCell(new Phrase(prod.GrossWeight, _font1));

                    table.AddCell(new Phrase("HAULIER", _font1Bold));
                    table.AddCell(new Phrase(prod.Haulier, _font1));
                    table.AddCell(new Phrase("TARE", _font1BoldGrey));
                    // Gross weight is always shown, but tare and net weight appear only when the
                    // unit is exactly "tonne"; any other unit leaves them blank.
                    table.AddCell(new Phrase(prod.Unit == "tonne" ? prod.TareWeight : "", _font1));

                    table.AddCell(new Phrase("", _font1));
                    table.AddCell(new Phrase("", _font1));

                    table.AddCell(new Phrase("NET WEIGHT", _font1BoldGrey));
                    table.AddCell(new Phrase(prod.Unit == "tonne" ? prod.NettWeight : "", _font1));

                    table.AddCell(new Phrase("", _font1));
                    table.AddCell(new Phrase("", _font1));

                    table.AddCell(new Phrase("QUANTITY", _font1BoldGrey));
                    table.AddCell(new Phrase(prod.Qty.ToString(), _font1));

                    // Two half-width headers: the cash-sale block on the left and the signature
                    // area on the right.
                    table.DefaultCell.Colspan = 2;
                    table.AddCell(new Phrase("CASH SALE INVOICE/RECEIPT", _font1Bold));
                    table.AddCell(new Phrase("CUSTOMERS SIGNATURE (must be obtained)", _font1Bold));

                    table.AddCell(new Phrase("VAT Number ", _font1));
                    // The signature space spans columns 2 and 3 for five rows. That matches the
                    // "VAT Number" row plus the four rate/net/VAT/total rows that fill columns 0
                    // and 1 beside it.
                    table.DefaultCell.Rowspan = 5;
                    table.AddCell(" ");
                    table.DefaultCell.Rowspan = 1;
                    table.DefaultCell.Colspan = 1;
                    table.AddCell(new Phrase("RATE PER " + prod.Unit, _font1Bold));
                    // Amounts are printed, formatted as currency for the current culture, only
                    // when IsCashJob is exactly "yes"; otherwise the cells stay empty.
                    table.AddCell(new Phrase(prod.IsCashJob == "yes" ? string.Format("{0:C}", prod.ItemUnitPrice) : "", _font1));
                    table.AddCell(new Phrase("NET VALUE", _font1Bold));
                    table.AddCell(new Phrase(prod.IsCashJob == "yes" ? string.Format("{0:C}", prod.ItemPaymentNett) : "", _font1));
                    table.AddCell(new Phrase("VAT", _font1Bold));
                    table.AddCell(new Phrase(prod.IsCashJob == "yes" ? string.Format("{0:C}", prod.ItemPaymentVatt) : "", _font1));
                    table.AddCell(new Phrase("TOTAL", _font1Bold));
                    table.AddCell(new Phrase(prod.IsCashJob == "yes" ? string.Format("{0:C}", prod.ItemPaymentGross) : "", _font1));
                }

                PDFDocument.Add(new Paragraph(""));
                // The four closing notes each fill a whole row, centred, after the last product
                // block.
                table.DefaultCell.Colspan = 4;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

                table.AddCell(new Phrase($"NOTE: CUSTOMERS ORDERING VEHICLES OFF THE ROAD DO SO AT THEIR OWN RISK AND RESPONSIBILITY", _font1Bold));
                table.AddCell(new Phrase("TITLE FOR THESE GOODS WILL NOT PASS UNTIL PAYMENT HAS BEEN RECEIVED IN FULL", _font1Bold));
                table.AddCell(new Phrase("CE MARKS AND DOP'S WHERE APPLICABLE ARE AVAILABLE AT www.aggregates-group.example\r\nRECYCLED AGGREGATES SUPPLIER ARE PRODUCED UNDER A QUALITY MANAGEMENT SCHEME CONFORMING TO THE WRAP\r\nAGGREGATES QUALITY PROTOCOL", _font1Bold));
                table.AddCell(new Phrase("I CONFIRM THAT I HAVE FULLFILLED MY DUTY TO APPLY THE WASTE HIERARCHY AS REQUIRED BY REGULATION 12 OF THE WASTE\r\n(ENGLAND AND WALES) REGULATIONS 2011", _font1Bold));

                PDFDocument.Add(table);
                // Twelve blank lines after the table separate this ticket from the next one in the
                // flow.
                PDFDocument.Add(new Paragraph("\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n"));
            }
        }

        /// <summary>
        /// Page event handler attached to the writer in the constructor. Both overrides have empty
        /// bodies, so no per-page content is added through it.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
            {
            }
        }
    }
}
