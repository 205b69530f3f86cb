/*
 * Builds an A4 PDF of material job tickets in memory with iTextSharp and returns it as a stream.
 * The constructor ties a Document to a PdfWriter over a MemoryStream. GeneratePDF opens that
 * document, lets GenerateReportData write every ticket, then closes it. GenerateReportData loads
 * the sender's header image once into a field, then for each ticket calls AddHeader, which reads
 * that field, and adds a fixed run of tables before starting a new page. All tables come from
 * CreateTable and go to the shared PDFDocument in the order they are added, so that order is the
 * order on the page.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using static FenbeNia.MaterialJobHelper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zalronia.Reporting.Modules.Material.Tickets
{
    public class PDFMaterialTicketEmail3 : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream in the constructor; it turns
        /// content added to the document into PDF bytes in the stream.
        /// </summary>
        PdfWriter pdfWrite;
        
        /// <summary>
        /// Header image, set once per report in GenerateReportData and read by AddHeader for every
        /// ticket; null means the header shows a blank cell instead.
        /// </summary>
        iTextSharp.text.Image hi = null;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Bold 9pt and normal 7pt Helvetica, shared by all tables; the method bodies below copy
        /// them into locals such as fonth2, FontH2 and Font.
        /// </summary>
        Font smallFontBold = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
        Font tinyFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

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
        /// Document takes its margins as left, right, top, bottom, so the parameters, given as
        /// left, top, right, bottom, are reordered when passed on.
        /// </summary>
        public PDFMaterialTicketEmail3(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // With CloseStream true the writer also closes the MemoryStream when the document
            // closes; with false the stream stays open for the caller.
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<MaterialJobDetails> data, CompanyInformation Sender)
        {
            // ReportTitle is set through PDFBase rather than the instance, so the value is shared
            // by every PDFBase-derived report.
            PDFBase.ReportTitle = reportTitle;
            // The document must be open before any content is added, and it is closed at the end
            // of this method, so one instance serves a single call. With an empty list nothing is
            // added between Open and Close.
            PDFDocument.Open();

            GenerateReportData(data, Sender);
            PDFDocument.Close();

            // Only an open stream can be rewound, so the position is reset to 0 only when the
            // writer left it open; the caller can then read the PDF from the start.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<MaterialJobDetails> data, CompanyInformation Sender)
        {
            // Loaded before the loop so each ticket's AddHeader reuses the same image; a null
            // Sender throws here before any ticket is written.
            hi = TransalateImageUrlToImage(Sender.ImgHeaderUrl);

            try
            {
                foreach (var item in data)
                {
                    AddHeader();

                    var fonth2 = smallFontBold;
                    // SetWidths takes relative widths and needs one value per column, so four
                    // values of 20 give four equal columns of 25% each.
                    PdfPTable table1 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none"); // tickect description
                    table1.SetWidths(new float[] { 20, 20, 20, 20 });

                    table1.AddCell(new Phrase(string.Concat("Ticket No: ", item.TicketNo), fonth2));
                    table1.AddCell(new Phrase(string.Concat("Order No: ", item.OrderNo), fonth2));
                    table1.AddCell(new Phrase(string.Concat("Date: ", item.Date), fonth2));
                    table1.AddCell(new Phrase(string.Concat("Cash Sale: ", item.CashSale ? "Yes" : "No"), fonth2));

                    PDFDocument.Add(table1);

                    var Font = tinyFont;
                    var FontH2 = smallFontBold;

                    PdfPTable table3 = CreateTable(new float[] { 50, 50 }, 4, 0, "none"); //--> customer delivery
                    table3.SetWidths(new float[] { 50, 50 });

                    table3.AddCell(new Phrase(string.Concat("Account Address:"), FontH2));
                    table3.AddCell(new Phrase(string.Concat("Delivery Address:"), FontH2));

                    // Six lines, one per field, joined by newlines; a null field is written as
                    // empty text, so its blank line still takes up space in the block.
                    table3.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", item.AccountNo,  item.AccountAddressLine1, item.AccountAddressLine2, item.AccountAddressLine3, item.AccountAddressLine4, item.AccountAddressPostcode), Font));
                    // Seven lines, as the delivery block adds a name after the delivery number.
                    table3.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", item.DelliveryAddressNo, item.DeliveryAddressName, item.DeliveryAddressLine1, item.DeliveryAddressLine2, item.DeliveryAddressLine3, item.DeliveryAddressLine4, item.DeliveryAddressPostcode), Font));
                    
                    PDFDocument.Add(table3);

                    // && binds tighter than ||, so this reads (parking flag set and true) or
                    // cancelled. Convert.ToBoolean accepts only "true" or "false" in any case and
                    // throws FormatException on other non-empty text.
                    if (!string.IsNullOrEmpty(item.ParkingTicket) && Convert.ToBoolean(item.ParkingTicket) || item.Cancelled)
                    {
                        PdfPTable table_ParkingChargingCancellation = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                        table_ParkingChargingCancellation.SetWidths(new float[] { 20, 20, 20, 20 });

                        if (!string.IsNullOrEmpty(item.ParkingTicket) && Convert.ToBoolean(item.ParkingTicket))
                        {
                            table_ParkingChargingCancellation.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(item.ParkingTicket) ? Convert.ToBoolean(item.ParkingTicket) ? "Yes" : "No" : "No"), Font));
                            // An empty charge shows as 0.00 in the current culture's currency
                            // format; non-numeric text makes Convert.ToDecimal throw.
                            table_ParkingChargingCancellation.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", (string.IsNullOrEmpty(item.ParkingTicketValue) ? 0.00m : Convert.ToDecimal(item.ParkingTicketValue))), Font));
                        }
                        else
                        {
                            // Each half of the row gets two cells either way, so the row always
                            // holds four. A partly filled last row of a PdfPTable is not drawn,
                            // and the cancellation pair would shift left without these blanks.
                            table_ParkingChargingCancellation.AddCell(new Phrase(""));
                            table_ParkingChargingCancellation.AddCell(new Phrase(""));
                        }

                        if (item.Cancelled)
                        {
                            table_ParkingChargingCancellation.AddCell(new Phrase("Cancelled: " + (item.Cancelled ? "Yes" : "No"), Font));
                            table_ParkingChargingCancellation.AddCell(new Phrase("Cancelled Reason: " + item.CancelledReason, Font));
                        }
                        else
                        {
                            table_ParkingChargingCancellation.AddCell(new Phrase(""));
                            table_ParkingChargingCancellation.AddCell(new Phrase(""));
                        }
                        PDFDocument.Add(table_ParkingChargingCancellation);
                    }

                    // --> driver and vehicle
                    MaterialJobItemOut JOBITEMOUT = item.JobItems.FirstOrDefault(a => a.TimeOffSite != null && a.TimeOnSite != null);
                   
                    PdfPTable table2 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    // Label cells alternate with blank cells, so each group of four cells holds
                    // one label, a blank, a time and a blank.
                    table2.AddCell(new Paragraph(string.Concat(@"Vehicle: ", item.Vehicle), Font));
                    table2.AddCell(new Paragraph(""));
                    table2.AddCell(new Phrase(string.Concat("Time On Site: ", JOBITEMOUT != null ? JOBITEMOUT.TimeOnSite : ""), Font));
                    table2.AddCell(new Paragraph(""));
                    table2.AddCell(new Paragraph(string.Concat(@"Driver: ", item.Driver), Font));
                    table2.AddCell(new Paragraph(""));
                    table2.AddCell(new Phrase(string.Concat("Time Off Site: ", JOBITEMOUT != null ? JOBITEMOUT.TimeOffSite : ""), Font));
                    table2.AddCell(new Paragraph(""));

                    // The tip ticket block appears only when its text differs from TicketNo. For
                    // example, TipTicketNo 1234 with TicketNo "1234" hides it, and 1234 with
                    // "1240" shows it.
                    if (!string.IsNullOrEmpty(item.TipTicketNo.ToString()) && item.TipTicketNo.ToString() != item.TicketNo)
                    {
                        // Each label is padded with three blanks to fill a four-cell row, which
                        // keeps the two extra lines on rows of their own.
                        table2.AddCell(new Paragraph(string.Concat(@"Tipp Ticket No: ", item.TipTicketNo), Font));
                        table2.AddCell(new Paragraph(""));
                        table2.AddCell(new Paragraph(""));
                        table2.AddCell(new Paragraph(""));
                        table2.AddCell(new Paragraph(string.Concat(@"Tipp Outlet: ", item.Outlet), Font));
                        table2.AddCell(new Paragraph(""));
                        table2.AddCell(new Paragraph(""));
                        table2.AddCell(new Paragraph(""));
                    }

                    PDFDocument.Add(table2);

                    // A paragraph holding one space adds vertical gap between tables; an empty
                    // string would add no line.
                    PDFDocument.Add(new Paragraph(" "));

                    // --> champs legislativ               
                    PdfPTable table4 = CreateTable(new float[] { 100 }, 4, 0, "none");
                    // Fixed declaration sentence printed on every ticket.
                    table4.AddCell(new Phrase(string.Concat("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’"), Font));

                    PDFDocument.Add(table4);
                    PDFDocument.Add(new Paragraph(" "));

                    // --> products code
                    PdfPTable table5 = CreateTable(new float[] { 15, 5, 10, 10, 10, 10 }, 4, 0.4f, "black");
                    table5.AddCell(new Paragraph("Product", FontH2));
                    table5.AddCell(new Paragraph("SIC", FontH2));
                    table5.AddCell(new Paragraph("EWC", FontH2));
                    table5.AddCell(new Paragraph("Unit", FontH2));
                    table5.AddCell(new Paragraph("Outlet", FontH2));
                    table5.AddCell(new Paragraph("Qty", FontH2));

                    // Adds one row per job item, in list order; an item with no job items leaves
                    // only the header row.
                    foreach (var item6 in item.JobItems)
                    {
                        table5.AddCell(new Paragraph(item6.Product, Font));
                        table5.AddCell(new Paragraph(item6.SICCode, Font));
                        table5.AddCell(new Paragraph(item6.EwcCode, Font));
                        table5.AddCell(new Paragraph(item6.UnitOfSale, Font));
                        table5.AddCell(new Paragraph(item6.Outlet, Font));
                        table5.AddCell(new Paragraph(Convert.ToString(item6.Qty), Font));
                    }
                    
                    PDFDocument.Add(table5);           
                    PDFDocument.Add(new Paragraph(" "));

                    // --> semnaturi
                    PdfPTable table6 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    table6.SetWidths(new float[] { 50, 50 });
                    table6.AddCell(new Phrase("From Customer: " + item.FromCustomerSignedBy, Font));
                    table6.AddCell(new Phrase("From Driver: " + item.FromDriverSignedBy, Font));

                    if (item.FromCustomerSignature != null)
                    {                        
                        var customerSign = Image.GetInstance(item.FromCustomerSignature);

                        // Nesting the image in a one-column table with a fixed default cell height
                        // gives each "From" signature a 100pt tall cell; "To" signatures below use
                        // 130pt.
                        PdfPTable iTable2 = CreateTable(new float[] { 50 }, 4, 0, "none");
                        iTable2.DefaultCell.FixedHeight = 100f;

                        iTable2.AddCell(customerSign);
                        table6.AddCell(iTable2);
                    }
                    else
                    {
                        // A blank cell stands in for a missing signature so the driver's signature
                        // stays in the second column.
                        table6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", (float)8.0, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (item.FromDriverSignature != null)
                    {
                        var driverSign = Image.GetInstance(item.FromDriverSignature);

                        PdfPTable iTable2 = CreateTable(new float[] { 50 }, 4, 0, "none");
                        iTable2.DefaultCell.FixedHeight = 100f;

                        iTable2.AddCell(driverSign);
                        table6.AddCell(iTable2);
                    }
                    else
                    {
                        table6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", (float)8.0, Font.NORMAL, BaseColor.BLACK)));
                    }

                    table6.AddCell(new Phrase("To Customer: " + item.ToCustomerSignedBy, Font));
                    table6.AddCell(new Phrase("To Driver: " + item.ToDriverSignedBy, Font));

                    if (item.ToCustomerSignature != null)
                    {
                        var toCustomerSign = Image.GetInstance(item.ToCustomerSignature);

                        PdfPTable iTable2 = CreateTable(new float[] { 50 }, 4, 0, "none");
                        iTable2.DefaultCell.FixedHeight = 130f;

                        iTable2.AddCell(toCustomerSign);
                        table6.AddCell(iTable2);
                    }
                    else
                    {
                        table6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", (float)8.0, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (item.ToDriverSignature != null)
                    {
                        var toDriverSign = Image.GetInstance(item.ToDriverSignature);

                        PdfPTable iTable2 = CreateTable(new float[] { 50 }, 4, 0, "none");
                        iTable2.DefaultCell.FixedHeight = 130f;

                        iTable2.AddCell(toDriverSign);
                        table6.AddCell(iTable2);
                    }
                    else
                    {
                        table6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", (float)8.0, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(table6);

                    // --> fotografii
                    if (item.Photo1 != null || item.Photo2 != null)
                    {
                        PDFDocument.Add(new Paragraph(" "));
                        PdfPTable table7 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                        table7.SetWidths(new float[] { 50, 50 });
                        table7.AddCell(new Phrase("Photo 1: ", Font));
                        table7.AddCell(new Phrase("Photo 2: ", Font));

                        if (item.Photo1 != null)
                        {
                            var img1 = Image.GetInstance(item.Photo1);
                            // Photo 1 is set to exactly 30 by 30 points whatever its shape, while
                            // Photo 2 below is scaled to 30% of its own size, keeping its
                            // proportions.
                            img1.ScaleAbsolute(30f, 30f);

                            table7.AddCell(img1);
                        }
                        else
                        {
                            table7.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", (float)8.0, Font.NORMAL, BaseColor.BLACK)));
                        }

                        if (item.Photo2 != null)
                        {
                            var img2 = Image.GetInstance(item.Photo2);
                            img2.ScalePercent(30f);

                            table7.AddCell(img2);
                        }
                        else
                        {
                            table7.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", (float)8.0, Font.NORMAL, BaseColor.BLACK)));
                        }

                        PDFDocument.Add(table7);
                    }

                    // Each ticket's content ends here, so the next ticket's header starts on a
                    // fresh page.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                throw;
            }

        }
       
        private void AddHeader()
        {
            // Three columns for logo, spacer and sender block; widths 50, 5 and 50 of 105 give
            // about 47.6%, 4.8% and 47.6%.
            PdfPTable table1 = CreateTable(new float[] { 50, 5, 50 }, 4, 0, "none");

            table1.SetWidths(new float[] { 50, 5, 50 });

            PdfPTable table2 = null;
            if (hi != null)
            {
                // The logo sits in a nested single-column table with zero padding and no border so
                // it stays flush left in the first column.
                table2 = CreateTable(new float[] { 100 }, 0, 0, "none");
                table2.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                var imageCell = new PdfPCell(hi);
                imageCell.BorderWidth = 0;
                imageCell.Padding = 0;
                imageCell.HorizontalAlignment = Element.ALIGN_LEFT;
                imageCell.PaddingBottom = 0f;

                table2.AddCell(imageCell);

                table1.AddCell(table2);
            }
            else
            {
                // A single-space cell takes the logo's place so the spacer and sender text keep
                // their columns.
                table1.AddCell(" ");
            }

            table1.AddCell(" ");
            // Fixed sender block; each \r starts a new line, and the leading pair leaves space
            // above the company name.
            table1.AddCell(new Phrase("\r" +
                "\rEXAMPLE HAULAGE LTD" +
                "\rHead Office, Example Business Park" +
                "\rExample Road, Exampletown EX1 1AA" +
                "\rTel: 000 0000 0000 Fax: 000 0000 0001" +
                "\rwww.haulage.example", smallFontBold));

            PDFDocument.Add(table1);

            // transfer note 
            PdfPTable table3 = CreateTable(new float[] { 90 }, 4, 0, "none");
            table3.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            table3.AddCell(new Phrase("WASTE TRANSFER NOTE", smallFontBold));
            table3.AddCell(new Phrase("LWR Carrier No. CARRIER_NUMBER\r" +
                "VAT No. VAT_NUMBER\r", tinyFont));

            PDFDocument.Add(table3);
        }
    }
}
