/*
 * Builds an A4 PDF of trade tickets in memory, one ticket per job in the list given to
 * GeneratePDF, each starting on its own page. The constructor ties a Document to a MemoryStream
 * through a PdfWriter and attaches itsEvents, which renders a header as each page starts and a
 * footer as each page ends. GenerateReportData loads the logo into a field and then writes, per
 * job, a company header through AddTicketGenericHeader followed by tables for times, product,
 * quantity, disposal, declaration, addresses, driver and signatures. Photos go on a following
 * page. The header method reads the logo field, so it depends on GenerateReportData setting it
 * first.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using static FenbeNia.Modules.Trade.TradeHelper;

namespace Zalronia.Reporting.Modules.Trade.Tickets
{
    public class PDFTradeTicket5 : PDFBase
    {
        /// <summary>
        /// The writer for this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Set by GenerateReportData and read by AddTicketGenericHeader for every ticket; when
        /// null, the header shows a blank cell instead.
        /// </summary>
        private Image imgLogo;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// A shared 7-point font, used both directly and through the local myFont alias.
        /// </summary>
        private Font small = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
        private CompanyInformation CompanyInfo = null;

        /// <summary>
        /// The padding arguments arrive as left, top, right, bottom and are reordered into
        /// Document's left, right, top, bottom.
        /// </summary>
        public PDFTradeTicket5(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation companyInfo)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            CompanyInfo = companyInfo;
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When true, closing the document also closes the MemoryStream, and GeneratePDF then
            // skips the rewind.
            pdfWrite.CloseStream = CloseStream;
        }

        
        /// <summary>
        /// Must run once, in the order Open, content, Close; the returned stream is rewound only
        /// when it was left open.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<TradeJobDetails> data)
        {
            ReportTitle = reportTitle;

            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();

            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<TradeJobDetails> data)
        {
            imgLogo = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

            // Used with currentCount so page breaks go only between tickets.
            int dataCount = data.Count;
            int currentCount = 0;

            foreach (var itemMain in data)
            {
                //*********** GENERIC HEADER
                AddTicketGenericHeader(); 
                //************

                var prod = "";
                var wasteType = "";
                var ewc = "";
                var ticket = "";
                var qty = 0;
               

                // Product, waste type and EWC come from the first job line only. The ticket number
                // is the smallest TicketNo over all lines, and the quantity is the line count, not
                // a sum of quantities. Example: lines with tickets 105 and 102 give "Ticket No:
                // 102" and "Qty: 2". With no lines, the text fields stay empty and the quantity
                // shows 0.
                if (itemMain.TradeJobList.Count > 0)
                {
                    prod = itemMain.TradeJobList[0].Product;
                    wasteType = itemMain.TradeJobList[0].WastType;
                    ewc = itemMain.TradeJobList[0].EWC; 
                    ticket = Convert.ToString(itemMain.TradeJobList.Min(a => a.TicketNo));
                    qty = itemMain.TradeJobList.Count;
                }
                
                PDFDocument.Add(new Paragraph(" "));
                PdfPTable table1 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                table1.SetWidths(new float[] { 20, 20, 20, 20 });
                table1.AddCell(new Phrase(string.Format("Date: {0}", itemMain.Date), normal));
                table1.AddCell(new Phrase(string.Format("Ticket No: {0}", ticket), normal));
                table1.AddCell(new Phrase(string.Format("Time on site: {0}", itemMain.TimeOnSite??""), normal));
                table1.AddCell(new Phrase(string.Format("Time off site: {0}", itemMain.TimeOffSite??""), normal));

                PDFDocument.Add(table1);
                PDFDocument.Add(new Paragraph(" "));

                //****************** second table 
                Font myFont = small;

                PdfPTable product = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                product.SetWidths(new float[] { 20, 20, 20, 20 });
                product.AddCell(new Phrase("Product: " + prod, myFont));
                product.AddCell(new Phrase("Waste Type: " + wasteType, myFont));
                product.AddCell(new Phrase("EWC: " + ewc, myFont));
                product.AddCell(new Phrase("Customer Order No: " + itemMain.CustomerOrderNo, myFont));
                
                PDFDocument.Add(product);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable productQty = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                productQty.SetWidths(new float[] { 20, 20, 20, 20 });
                productQty.AddCell(new Phrase(string.Format("Qty: {0}", qty), myFont));
                productQty.AddCell(new Phrase(" ", myFont));
                productQty.AddCell(new Phrase(" ", myFont));
                productQty.AddCell(new Phrase(" ", myFont));

                PDFDocument.Add(productQty);
                PDFDocument.Add(new Paragraph(" "));

                // Relative widths 40 and 20 give the first column two thirds of the table; four
                // cells make two rows.
                PdfPTable disposal = CreateTable(new float[] { 40, 20}, 4, 0);
                disposal.SetWidths(new float[] {40,20});
                // The site and permit values are fixed literals here, not taken from itemMain.
                disposal.AddCell(new Phrase(string.Format("Disposal Site: {0}", "Unit 1, Sample Yard, Example Town, EX1 1AA"), myFont));               
                disposal.AddCell(new Phrase(string.Format("Sic code: {0}", itemMain.SicCode), myFont));
                disposal.AddCell(new Phrase(string.Format("Permit Number: {0}", "EPR/PP3093EE"), myFont));
                disposal.AddCell(new Phrase(" "));

                PDFDocument.Add(disposal);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tableNote = CreateTable(new float[] { 100 }, 4, 0);
                tableNote.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", myFont));
                PDFDocument.Add(tableNote);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tableAddresses = CreateTable(new float[] { 50, 50 }, 4, 0);
                tableAddresses.SetWidths(new float[] { 50, 50 });
                tableAddresses.AddCell(new Phrase("Account Address:", normal));
                tableAddresses.AddCell(new Phrase("Delivery Address:", normal));
                // string.Format prints null parts as empty text, so the account block always has
                // six lines and the delivery block seven, whatever fields are missing.
                tableAddresses.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", itemMain.AccountNo, itemMain.AccountAddressLine1, itemMain.AccountAddressLine2, itemMain.AccountAddressLine3, itemMain.AccountAddressLine4, itemMain.AccountAddressPostcode), small));
                tableAddresses.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", itemMain.DelliveryAddressNo, itemMain.DeliveryAddressName, itemMain.DeliveryAddressLine1, itemMain.DeliveryAddressLine2, itemMain.DeliveryAddressLine3, itemMain.DeliveryAddressLine4, itemMain.DeliveryAddressPostcode), small));
                
                PDFDocument.Add(tableAddresses);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tableDriver = CreateTable(new float[] { 100 }, 4, 0);                

                tableDriver.AddCell(new Paragraph("Vehicle: " + itemMain.Vehicle, myFont));
                tableDriver.AddCell(new Paragraph("Driver: " + itemMain.Driver, myFont));             
                tableDriver.AddCell(new Paragraph("Waste Carriers Licence No.: " + CompanyInfo.WasteCarrierNo, myFont));
                
                PDFDocument.Add(tableDriver);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable tableSignatures = CreateTable(new float[] { 50, 50 }, 4, 0);
                tableSignatures.SetWidths(new float[] { 50, 50 });
                tableSignatures.AddCell(new Phrase("Customer: " + itemMain.MobileCustomerSignedName, normal));
                tableSignatures.AddCell(new Phrase("Driver: " + itemMain.Driver, normal));
                // The empty phrase keeps the cell slot, so a missing first signature does not
                // shift the second one under the customer name.
                if (itemMain.Signature1 != null)
                    tableSignatures.AddCell(Image.GetInstance(itemMain.Signature1));
                else
                    tableSignatures.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                if (itemMain.Signature2 != null)
                    tableSignatures.AddCell(Image.GetInstance(itemMain.Signature2));
                else
                    tableSignatures.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                
                PDFDocument.Add(tableSignatures);
                PDFDocument.Add(new Paragraph(" "));
                               
                // Photos always start a new page, one per row of a single-column table; a null
                // PhotosListRaw throws here.
                if (itemMain.PhotosListRaw.Any())
                {
                    PDFDocument.NewPage();

                    PdfPTable imagesTable = CreateTable(new float[] { 100 }, 4, 0);
                    imagesTable.SetWidths(new float[] { 100 });
                    foreach (var image in itemMain.PhotosListRaw)
                    {
                        imagesTable.AddCell(Image.GetInstance(image));
                    }
                    PDFDocument.Add(imagesTable);
                }
                                              
                // Breaks the page only when tickets remain: with three tickets, breaks follow the
                // first and second, and no blank page follows the last.
                currentCount++;
                if (currentCount < dataCount)
                    PDFDocument.NewPage();
            }
        }
    
        /// <summary>
        /// Writes a three-column row: logo, a narrow spacer, and the company name, address and
        /// phone centred on the right.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            PdfPTable tableHeader = CreateTable(new float[] { 70, 5, 25 }, 4, 0);
            tableHeader.SetWidths(new float[] { 70, 5, 25 });

            PdfPCell cellHeader;
            PdfPTable tableImage = null;
            // The logo sits in a one-column inner table with zero padding and border, so it stays
            // flush left inside the wide first column.
            if (imgLogo != null)
            {
                tableImage = CreateTable(new float[] { 100 }, 0, 0);
                tableImage.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                cellHeader = new PdfPCell(imgLogo);
                cellHeader.BorderWidth = 0;
                cellHeader.Padding = 0;
                cellHeader.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                cellHeader.PaddingBottom = 0f;
                tableImage.AddCell(cellHeader);
                tableHeader.AddCell(tableImage);
            }
            else
                tableHeader.AddCell(" ");

            tableHeader.AddCell(" ");
            // Centring is set on DefaultCell after the first two cells are added, so only the
            // company block is centred.
            tableHeader.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            tableHeader.AddCell(new Phrase("\r\r" + CompanyInfo.Name + "\r\r" + CompanyInfo.Address1 + ", " + CompanyInfo.Address2 + "\r" + CompanyInfo.Address3 + ", " + CompanyInfo.Address4 + "," + CompanyInfo.Postcode+"\rTel:"+CompanyInfo.Telephone, normal));            

            PDFDocument.Add(tableHeader);            
        }

      
        /// <summary>
        /// Attached to the writer in the constructor; the writer calls these hooks at every page
        /// boundary.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Called as each page starts, including the photo pages and each ticket's first
                // page.
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // Called as each page ends, including the last one when the document is closed.
                RenderFooter(document, writer);
            }
        }
    }
}
