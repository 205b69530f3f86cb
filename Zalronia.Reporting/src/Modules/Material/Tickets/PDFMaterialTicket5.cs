/*
 * Builds an A4 PDF of waste transfer tickets in memory, one page per material job. The constructor
 * binds a Document to a PdfWriter over a MemoryStream. GeneratePDF opens the document, lets
 * GenerateReportData write every page, then closes it and returns the stream. Each page stacks the
 * company header from AddTicketGenericHeader, a four-column details grid, account and delivery
 * addresses, a twelve-column item table, a signature grid and a declaration. The header image is
 * loaded once into a field before the job loop, and every page's header reuses it.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia;
using static FenbeNia.MaterialJobHelper;
using Paragraph = iTextSharp.text.Paragraph;
using Rectangle = iTextSharp.text.Rectangle;
using System.IO;
using System.Drawing.Imaging;


namespace Zalronia.Reporting.Modules.Material.Tickets
{
    /// <summary>
    /// Layout tables come from CreateTable, and the document and stream properties are inherited
    /// from PDFBase.
    /// </summary>
    public class PDFMaterialTicket5 : PDFBase
    {
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Company details printed in every page header and in the VAT and licence cells.
        /// </summary>
        private FenbeNia.CompanyInformation Sender;
        /// <summary>
        /// Header logo, set by GenerateReportData before the first AddTicketGenericHeader call; a
        /// null value leaves a blank cell in its place.
        /// </summary>
        private iTextSharp.text.Image hi;
        private PdfWriter pdfWrite;


 
        public PDFMaterialTicket5(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation sender)
        {

            // Document takes its margins as left, right, top, bottom, so the constructor's left,
            // top, right, bottom arguments are reordered here.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // The writer has to be attached before the document is opened, because content added
            // to the document goes through it into the memory stream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);


            
            // Both page event handlers are empty, so attaching them changes nothing on the page.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When this is true, closing the document also closes the MemoryStream, so the caller
            // must not read it afterwards.
            pdfWrite.CloseStream = CloseStream;
            this.Sender = sender;
        }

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
        /// Produces one page per job in data and returns the stream holding the PDF. With an empty
        /// list the document holds a single blank page.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<MaterialJobDetails> data)
        {
            ReportTitle = reportTitle;
            PDFDocument.Open();
            GenerateReportData(data);
            // Marks the page as having content, so a run with no jobs still closes with one blank
            // page instead of failing because the document has no pages.
            pdfWrite.PageEmpty = false;
            PDFDocument.Close();
            if (!CloseStream)
            {
                // Rewinds the stream so the caller reads the PDF from its first byte; this is
                // skipped when the writer has already closed the stream.
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;

        }

        /// <summary>
        /// Every failure inside the loop is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<MaterialJobDetails> data)
        {

            try
            {
                // One-based count of the jobs written so far, used to decide whether another page
                // follows.
                var i = 1;

                Font font = this.ug;
                Font font2 = this.uh;
                // Loaded once here, so every page header below reuses the same image.
                hi = this.TransalateImageUrlToImage(Sender.ImgHeaderUrl);
                foreach (var item in data)
                {
           
                    AddTicketGenericHeader();
                    PDFDocument.Add(new Paragraph(" "));
                    // Cells fill the four columns left to right and then wrap, so the order of the
                    // AddCell calls below sets the grid layout.
                    PdfPTable tblHeaderTable = CreateTable(new float[] { 20, 20, 20,20 }, 4, 0, "none");
                    tblHeaderTable.AddCell(new Paragraph("VAT Reg: " + Sender.VatNo, font2));
                    tblHeaderTable.AddCell(new Paragraph("Site License: " + Sender.LicenceNo, font2));

                 
                    tblHeaderTable.AddCell(new Phrase("Date: " + item.Date, font2));
                    tblHeaderTable.AddCell(new Phrase("Cash Sale: " + (item.CashSale ? "Yes" : "No"), font2));
                    tblHeaderTable.AddCell(new Phrase("Material Ticket: " + item.TicketNo, font2));
                    // The tip ticket and outlet show only when a tip number exists and its text
                    // differs from TicketNo; with TicketNo "1042" and TipTicketNo 1042 the two
                    // cells stay blank.
                    if (item.TipTicketNo.HasValue && item.TipTicketNo.ToString() != item.TicketNo)
                    {
                        tblHeaderTable.AddCell(new Paragraph("Ticket No: " + item.TipTicketNo.ToString(), font2));
                        tblHeaderTable.AddCell(new Paragraph("Tipp Outlet: " + item.TipOutletName, font2));
                    }
                    else
                    {
                        // Blank cells keep the later fields in the same grid positions as when the
                        // tip details print.
                        tblHeaderTable.AddCell(new Paragraph(" ", font2));
                        tblHeaderTable.AddCell(new Paragraph(" ", font2));
                    }
                    tblHeaderTable.AddCell(new Phrase("Order No: " + item.OrderNo, font2));
                    tblHeaderTable.AddCell(new Paragraph("Driver: " + item.Driver, font2));
                    tblHeaderTable.AddCell(new Paragraph("Vehicle: " + item.Vehicle, font2));
                    // With no carrier registration the label still prints, followed by empty
                    // space.
                    if (item.CarrierReg != null)
                    {
                        tblHeaderTable.AddCell(new Paragraph("Carrier Reg: " + item.CarrierReg, font2));
                    }
                    else
                    {
                        tblHeaderTable.AddCell(new Paragraph("Carrier Reg:  ", font2));
                    }
                    tblHeaderTable.AddCell(new Paragraph("Haulier Ref: " + item.HaulierRef, font2));
                    tblHeaderTable.AddCell(new Paragraph("Cust Order No: " + item.CustomerOrderNo, font2));

           

                    if (!string.IsNullOrEmpty(item.ShortNotes))
                    {
                        // The wider span is set on DefaultCell, so it also applies to every cell
                        // added to this table afterwards.
                        tblHeaderTable.DefaultCell.Colspan = 3;
                        tblHeaderTable.AddCell(new Paragraph("Notes: " + item.ShortNotes, font));
                        tblHeaderTable.AddCell(new Paragraph(" ", font));
                        tblHeaderTable.AddCell(new Paragraph(" ", font));
                    }
                    else
                    {
                        tblHeaderTable.AddCell(new Paragraph(" ", font));
                        tblHeaderTable.AddCell(new Paragraph(" ", font));
                        tblHeaderTable.AddCell(new Paragraph(" ", font));
                    }

                    PDFDocument.Add(tblHeaderTable);
                    PDFDocument.Add(new Paragraph(" "));

                    // Account and delivery addresses sit side by side in two equal halves, each as
                    // one multi-line cell.
                    PdfPTable AddressTable = CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                    AddressTable.SetWidths(new float[] { 50f, 50f });
                    AddressTable.AddCell(new Phrase("Account Address:", font2));
                    AddressTable.AddCell(new Phrase("Delivery Address:", font2));
                    // One placeholder per argument, so every address line and the postcode print.
                    AddressTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                        item.AccountNo,
                        item.AccountName,
                        item.AccountAddressLine1,
                        item.AccountAddressLine2,
                        item.AccountAddressLine3,
                        item.AccountAddressLine4,
                        item.AccountAddressPostcode), font));

                    // One placeholder per argument, so the delivery postcode prints too.
                    AddressTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                       item.DelliveryAddressNo,
                        item.DeliveryAddressName,
                        item.DeliveryAddressLine1,
                        item.DeliveryAddressLine2,
                        item.DeliveryAddressLine3,
                        item.DeliveryAddressLine4,
                        item.DeliveryAddressPostcode), font));
                    PDFDocument.Add(AddressTable);

                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));



                    // Twelve widths match the twelve headings and the twelve cells added per job
                    // item, so adding or removing a column means changing all three together, or
                    // later rows shift.
                    PdfPTable tblRowHead3 = CreateTable(new float[] { 15, 7, 8, 15, 10, 10, 10, 10, 10,10,10,10 }, 4f, 0f, "none");

                    tblRowHead3.AddCell(new Paragraph("Product", font2));
                    tblRowHead3.AddCell(new Paragraph("SIC", font2));
                    tblRowHead3.AddCell(new Paragraph("EWC", font2));
                    tblRowHead3.AddCell(new Paragraph("EWC Desc", font2));
                    tblRowHead3.AddCell(new Paragraph("Unit", font2));
                    tblRowHead3.AddCell(new Paragraph("Area", font2));
                    tblRowHead3.AddCell(new Paragraph("Outlet", font2));
                    tblRowHead3.AddCell(new Paragraph("Qty", font2));
                    tblRowHead3.AddCell(new Paragraph("Container", font2));
                    tblRowHead3.AddCell(new Paragraph("Gross", font2));
                    tblRowHead3.AddCell(new Paragraph("Tare", font2));
                    tblRowHead3.AddCell(new Paragraph("Net", font2));

                    // Each job item adds one full row of twelve cells in the same order as the
                    // headings.
                    foreach (MaterialJobItemOut jobItem in item.JobItems.Select(x => x))
                    {
                        tblRowHead3.AddCell(new Paragraph(jobItem.ProductCode, font));
                        tblRowHead3.AddCell(new Paragraph(jobItem.SICCode, font));
                        tblRowHead3.AddCell(new Paragraph(jobItem.EwcCode, font));
                        tblRowHead3.AddCell(new Paragraph(jobItem.EwcDescription, font));
                        tblRowHead3.AddCell(new Paragraph(jobItem.UnitOfSale, font));
                        tblRowHead3.AddCell(new Paragraph(jobItem.AreaCode, font));
                        tblRowHead3.AddCell(new Paragraph(jobItem.Outlet, font));
                        // The recorded quantity is used when present, otherwise the ordered
                        // quantity, to two decimals; 3.5 prints as "3.50".
                        tblRowHead3.AddCell(new Paragraph(string.Format("{0:0.00}", jobItem.QtyRecorded != null ? jobItem.QtyRecorded : jobItem.Qty), font));
                        tblRowHead3.AddCell(new Paragraph(jobItem.Container, font));
                        // Weights print as whole numbers; 1234.6 prints as "1235".
                        tblRowHead3.AddCell(new Paragraph(string.Format("{0:0}", jobItem.GrossWeight), font));
                        tblRowHead3.AddCell(new Paragraph(string.Format("{0:0}", jobItem.TareWeight), font));
                        tblRowHead3.AddCell(new Paragraph(string.Format("{0:0}", jobItem.NetWeight), font));
                    }


                    

                    PDFDocument.Add(tblRowHead3);
                    PDFDocument.Add(new Paragraph(" "));


                    PDFDocument.Add(new Paragraph(" "));
                    // Two columns: a row of signer names, then a row of their signatures, first
                    // for the "from" pair and then for the "to" pair.
                    PdfPTable AddressTable2 = CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                    AddressTable2.SetWidths(new float[] { 50f, 50f });
                    AddressTable2.AddCell(new Phrase("From Customer: " + item.FromCustomerSignedBy, font));
                    AddressTable2.AddCell(new Phrase("From Driver: " + item.FromDriverSignedBy, font));

                    if (item.PdfFromCustomerSignature != null)
                    {
                        // The signature image is converted through PNG format into a PDF image
                        // cell.
                        AddressTable2.AddCell(iTextSharp.text.Image.GetInstance(item.PdfFromCustomerSignature,ImageFormat.Png));

                    }
                    else
                    {
                        // An empty cell stands in for a missing signature, so the images below
                        // stay under their names.
                        AddressTable2.AddCell(new Phrase("", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                    }




                    if (item.PdfFromDriverSignature != null)
                    {
                        AddressTable2.AddCell(iTextSharp.text.Image.GetInstance(item.PdfFromDriverSignature, ImageFormat.Png));

                    }
                    else
                    {
                        AddressTable2.AddCell(new Phrase("", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                    }

                    AddressTable2.AddCell(new Phrase("To Customer: " + item.ToCustomerSignedBy, font));
                    AddressTable2.AddCell(new Phrase("To Driver: " + item.ToDriverSignedBy, font));

                    if (item.PdfToCustomerSignature != null)
                    {
                        AddressTable2.AddCell(iTextSharp.text.Image.GetInstance(item.PdfToCustomerSignature, ImageFormat.Png));
                       
                    }
                    else
                    {
                        AddressTable2.AddCell(new Phrase("", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                    }




                    if (item.PdfToDriverSignature != null)
                    {
                        AddressTable2.AddCell(iTextSharp.text.Image.GetInstance(item.PdfToDriverSignature, ImageFormat.Png));

                    }
                    else
                    {
                        AddressTable2.AddCell(new Phrase("", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(AddressTable2);

                    // The declaration is written after the signature grid in a small 7-point font.
                    PDFDocument.Add(new Phrase("\r\rI confirm that i have fullfilled my duty to apply the waste hierarchy as required by regulation 12 of the Waste (England and Wales) Regulations 2011.", FontFactory.GetFont(BaseFont.HELVETICA, 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK)));
                    // A new page starts only between jobs; with three jobs NewPage runs after the
                    // first and second, but not after the third, so no blank page trails.
                    if (i < data.Count)
                    {
                        PDFDocument.NewPage();
                    }
                    i++;
                        
                   
                }

            }
            catch (Exception ex)
            {
                var x = ex.Message;
                // A bare throw passes the original exception and its stack trace on to the caller.
                throw;
            }


        }

        /// <summary>
        /// Writes the top block of a ticket page: the logo on the left, a narrow spacer, and the
        /// sender's name and contact details on the right.
        /// </summary>
        private void AddTicketGenericHeader()
        {


            PdfPTable table = CreateTable(new float[] { 70, 5,25}, 4, 0, "none");
            table.SetWidths(new float[] { 70, 5,25});

            PdfPTable imagetable = null;
            if (hi != null)
            {
                // The logo is wrapped in a one-column table with a borderless, unpadded cell, so
                // it sits flush left within the header's wide first column.
                imagetable = CreateTable(new float[] {100 }, 0, 0, "none");
                imagetable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                PdfPCell cell = new PdfPCell(hi);
                cell.BorderWidth = 0;
                cell.Padding = 0; 
                cell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                cell.PaddingBottom = 0;
                imagetable.AddCell(cell);
                table.AddCell(imagetable);
            }
            else
            {
                table.AddCell(" ");
            }

            table.AddCell(" ");
            // Alignment changes only after the logo and spacer cells are added, so only the sender
            // block is centred.
            table.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            // Carriage returns inside the phrase break the sender's name, the title, the address
            // lines and the phone and fax numbers onto separate lines.
            table.AddCell(new Phrase("\r\r" + Sender.Name + "\rWASTE TRANSFER NOTE\r"
                 + Sender.Address1 + ", " + Sender.Address2 + "\r" + Sender.Address3 + ", " + Sender.Address4 + "," + Sender.Postcode + "\r"
                 + "Tel:" + Sender.Telephone + "\rFax:" + Sender.Fax, this.uh));

            PDFDocument.Add(table);
        }
    }
}
