/*
 * Builds an A4 PDF of trade tickets in memory, one block of tables per job in the list given to
 * GeneratePDF. The constructor ties a Document to a MemoryStream through a PdfWriter and hooks
 * itsEvents, so a footer is rendered as each page ends. GeneratePDF opens the document and has
 * GenerateReportData add, per job, a header table, the sections A to D table, a signature table
 * and a photo table with the company footer, plus an extra photo table when raw photos exist. It
 * then closes the document and returns the stream. The document, stream, title and CloseStream
 * flag are inherited members.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using FenbeNia;
using static FenbeNia.Modules.Trade.TradeHelper;

namespace Zalronia.Reporting.Modules.Trade.Tickets
{
    /// <summary>
    /// Each instance owns one Document and one MemoryStream, so one instance yields one PDF.
    /// </summary>
    public class PDFTradeTicket25 : PDFBase
    {
        /// <summary>
        /// The writer for this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Supplies the logo URL and the registration fields of the footer; GenerateReportData
        /// dereferences it for every job, so it must be set.
        /// </summary>
        private CompanyInformation CompanyInfo = null;

        /// <summary>
        /// The padding arguments arrive as left, top, right, bottom but are passed to Document in
        /// its own left, right, top, bottom order.
        /// </summary>
        public PDFTradeTicket25(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation companyInfo)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            CompanyInfo = companyInfo;
            // GetInstance registers the writer with the document, so everything added to
            // PDFDocument from here on is written into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The handler is attached before Open, so the end of the first page gets a footer too.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When true, closing the document also closes the MemoryStream; when false the stream
            // stays usable for the caller.
            pdfWrite.CloseStream = CloseStream;
        }

        
        /// <summary>
        /// The steps must run as Open, content, Close: nothing can be added before Open or after
        /// Close.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<TradeJobDetails> data)
        {
            ReportTitle = reportTitle;

            PDFDocument.Open();
            // A bad job throws out of this call rather than giving back a partly written PDF.
            GenerateReportData(data);
            // A document with no content on its first page cannot be closed, so that page is kept.
            if (pdfWrite.CurrentPageNumber == 1)
                pdfWrite.PageEmpty = false;
            // Close ends the last page, which fires OnEndPage for its footer, and finishes writing
            // the PDF into the stream.
            PDFDocument.Close();

            // A closed stream would reject a Position change, so the rewind only happens when the
            // stream was left open, letting the caller read from byte 0.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Adds each job's tables straight to the open document; nothing is returned, and the
        /// tables land in list order.
        /// </summary>
        private void GenerateReportData(List<TradeJobDetails> data)
        {
            try
            {
                

                // Loaded once and placed in the header table of every job.
                Image imgLogo = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);


                // An empty list adds no content; GeneratePDF then keeps the blank first page.
                foreach (var item in data)
                {
                   

                    // Four columns of relative width 20 each, so every column takes a quarter of
                    // the table width.
                    PdfPTable table1 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                    table1.SetWidths(new float[] { 20, 20, 20, 20 });
                    table1.AddCell(new Phrase("Type: Collection", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    table1.AddCell(new Phrase("Date: " + item.Date, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    table1.AddCell(new Phrase(" "));
                    // The logo fills the fourth cell, completing the header row.
                    table1.AddCell(imgLogo);

                    PDFDocument.Add(table1);
                    PDFDocument.Add(new Paragraph(" "));

                    //****************** second table 

                    Font myFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                    // Used only for the exception line, so it stands out from the regular 7-point
                    // text.
                    Font boldFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK);
                    
                    PdfPTable table2 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0);
                    // A heading cell with Colspan 4 fills a whole row; the value is set back to 1
                    // right after so the detail cells take one column each.
                    table2.DefaultCell.Colspan = 4;
                    table2.AddCell(new Phrase("Section A - Waste Producer Details ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    table2.DefaultCell.Colspan = 1;
                    table2.AddCell(new Phrase(string.Format("Company Name: {0}", item.AccountName), myFont));
                    table2.AddCell(new Phrase("Delivery Address:", myFont));
                    table2.AddCell(new Phrase(AddressHelper.JoinAddressFields(new string[]{item.DeliveryAddressName, item.DeliveryAddressLine1, item.DeliveryAddressLine2, item.DeliveryAddressLine3, item.DeliveryAddressLine4, item.DeliveryAddressPostcode}, "\n"), myFont));
                    // The yes/no answer and the permit cell below are both driven by
                    // DeliveryAddressExtRef2: empty or null gives "No" and "N/A", any other value
                    // gives "Yes" and the value itself.
                    table2.AddCell(new Phrase(string.Format("Does Site Hold an Env Permit ? {0}", string.IsNullOrEmpty(item.DeliveryAddressExtRef2) ? "No" : "Yes"), myFont));  
                    table2.AddCell(new Phrase(string.Format("Permit Number: {0}", string.IsNullOrEmpty(item.DeliveryAddressExtRef2) ? "N/A" : item.DeliveryAddressExtRef2), myFont));
                    table2.AddCell(new Phrase(string.Format("Customer Order No: {0}", item.CustomerOrderNo), myFont));              
                    
                    // The label is written even with no time, so the cell count of the row stays
                    // fixed.
                    if (!String.IsNullOrEmpty(item.TimeOnSite))
                    {
                        table2.AddCell(new Phrase(string.Format("Time On Site: {0}", item.TimeOnSite), myFont));
                    }
                    else
                    {
                        table2.AddCell(new Phrase("Time On Site: ", myFont));
                    }
                    if (!String.IsNullOrEmpty(item.MobileTimeComplete))
                    {
                        table2.AddCell(new Phrase(string.Format("Time Complete: {0}", item.MobileTimeComplete), myFont));
                    }
                    else
                    {
                        table2.AddCell(new Phrase("Time Complete: ", myFont));
                    }
                    table2.AddCell(new Phrase(string.Format("SIC Code: {0}", item.SicCode), myFont));

                    
                    // display exception reason if available
                    if (!String.IsNullOrEmpty(item.ExceptionType))
                    {                        
                        string s = "Exception Recorded: " + item.ExceptionType;
                        table2.AddCell(new Phrase(s, boldFont));
                    }
                    else
                    {
                        table2.AddCell(new Phrase(" ", myFont));
                    }
                    
                    // These two blanks finish the third row of Section A: Company Name, Delivery
                    // Address label, address and permit question fill row one; permit number,
                    // order number and the two times fill row two; SIC code, exception slot and
                    // these two blanks fill row three. PdfPTable only renders complete rows, and
                    // the full-width spacer that follows needs a fresh row.
                    table2.AddCell(new Phrase(" ", myFont));
                    table2.AddCell(new Phrase(" ", myFont));
                    
                    // A full-width blank row separates the sections.
                    table2.DefaultCell.Colspan = 4;
                    table2.AddCell(new Phrase(" ", myFont));
                    table2.DefaultCell.Colspan = 1;
                    
                    table2.DefaultCell.Colspan = 4;
                    table2.AddCell(new Phrase("Section B - Description of Waste ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    table2.DefaultCell.Colspan = 1;
                    table2.AddCell(new Phrase(string.Format("EWC Code: {0}", item.EWC), myFont));
                    table2.AddCell(new Phrase(string.Format("Description of Waste: {0}", item.WasteType), myFont));
                    table2.AddCell(new Phrase(string.Format("Type of Container: {0}", item.ProductCode), myFont));

                    // With job lines, totals come from them; a line with no Qty counts as 1 and
                    // one with no LiftWeight as 0. Example: Qty 2, null, 3 and weights 100, null,
                    // 50 show "Quantity: 6" and "Net Weight: 150 KG". A null TradeJobList throws
                    // here.
                    if (item.TradeJobList.Any())
                    {                                               
                        table2.AddCell(new Phrase(string.Format("Quantity: {0}\r\rNet Weight: {1} KG", item.TradeJobList.Sum(a => a.Qty ?? 1), item.TradeJobList.Sum(a => a.LiftWeight.GetValueOrDefault())), myFont));
                    }
                    else
                    {                      
                        // Without job lines, the stored bin count and net weight on the job itself
                        // are shown.
                        table2.AddCell(new Phrase(string.Format("Quantity: {0}\r\rNet Weight: {1} KG", item.QtyOfBins, item.NetWeight), myFont));
                    }

                    table2.DefaultCell.Colspan = 4;
                    table2.AddCell(new Phrase(" ", myFont));
                    table2.DefaultCell.Colspan = 1;

                    table2.DefaultCell.Colspan = 4;
                    table2.AddCell(new Phrase("Section C - Waste Carrier Details", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    table2.DefaultCell.Colspan = 1;
                    table2.AddCell(new Phrase(string.Format("Waste Carrier: {0}", item.VehicleSupplierName), myFont));
                    table2.AddCell(new Phrase(string.Format("Waste Carrier Number: {0}", item.VehicleSupplierWasteCarrierLicense), myFont));
                    table2.AddCell(new Phrase(string.Format("Vehicle Registration: {0}", item.Vehicle), myFont));

                    // The blank fourth cell after carrier, carrier number and vehicle completes
                    // the Section C row.
                    table2.AddCell(new Phrase(" ", myFont));
                    table2.DefaultCell.Colspan = 4;
                    table2.AddCell(new Phrase(" ", myFont));
                    table2.DefaultCell.Colspan = 1;

                    table2.DefaultCell.Colspan = 4;
                    table2.AddCell(new Phrase("Section D - Transfer/Disposal Point Details", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));                    
                    table2.DefaultCell.Colspan = 1;
                    // Label, outlet address, label and permit value make exactly one four-column
                    // row.
                    table2.AddCell(new Phrase("Site Address", myFont));
                    table2.AddCell(new Phrase(AddressHelper.JoinAddressFields(new string[]{item.OutletName, item.OutletAddressLine1, item.OutletAddressLine2, item.OutletAddressLine3, item.OutletCode}, "\n"), myFont));
                    table2.AddCell(new Phrase("Permit Number", myFont));
                    table2.AddCell(new Phrase(item.OutletWasteCode, myFont));

                    PDFDocument.Add(table2);

                    //************* third table

                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));

                    // Two equal columns: the first row holds the signer names, the second their
                    // signatures.
                    PdfPTable table3 = CreateTable(new float[] { 50, 50 }, 4, 0);
                    table3.SetWidths(new float[] { 50, 50 });
                    table3.AddCell(new Phrase("Customer: " + item.MobileCustomerSignedName, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    table3.AddCell(new Phrase("Driver: " + item.Driver, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    // The empty phrase holds the cell position, so the second signature still sits
                    // under the driver name when the first is missing.
                    if (item.PdfSignature1 != null)
                        table3.AddCell(Image.GetInstance(item.PdfSignature1, ImageFormat.Png));
                    else
                        table3.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    if (item.PdfSignature2 != null)
                        table3.AddCell(Image.GetInstance(item.PdfSignature2, ImageFormat.Png));
                    else
                        table3.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    // DefaultCell changes affect only cells added afterwards, so the names and
                    // signatures above keep one column each while the declaration spans both.
                    table3.DefaultCell.Colspan = 2;
                    table3.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    table3.AddCell(new Phrase("\n‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", myFont));

                    PDFDocument.Add(table3);
                    PDFDocument.Add(new Paragraph(" "));

                    //***********  fourth table

                    PdfPTable table4 = CreateTable(new float[] { 50, 50 }, 4, 0);
                    table4.SetWidths(new float[] { 50, 50 });
                    table4.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    table4.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                    // As with the signatures, an empty phrase keeps each photo under its own
                    // label.
                    if (item.PdfPhoto1 != null)
                        table4.AddCell(Image.GetInstance(item.PdfPhoto1, ImageFormat.Png));
                    else
                        table4.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    if (item.PdfPhoto2 != null)
                        table4.AddCell(Image.GetInstance(item.PdfPhoto2, ImageFormat.Png));
                    else
                        table4.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    // The leading line breaks put space between the photos and the registration
                    // text.
                    string footer = "\r\r\r\r\r";
                    footer += CompanyInfo.Name + ". Company Registration: " + CompanyInfo.LicenceNo + "  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11\r";
                    footer += "Environmental Permit number: " + CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: " + CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency";

                    // An explicit PdfPCell takes none of the DefaultCell settings, so its span,
                    // border and alignment are set on the cell itself.
                    PdfPCell cell = new PdfPCell(new Phrase(footer, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    cell.Colspan = 2;
                    cell.Border = 0;
                    cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    table4.AddCell(cell);

                    PDFDocument.Add(table4);

                    //***** IMAGES 
                    PdfPTable table5 = CreateTable(new float[] { 100 }, 10, 0);

                    // The extra photo table and the page break are both skipped when there are no
                    // raw photos, so that job's content and the next job's header share a page.
                    if (item.PhotosListRaw != null && item.PhotosListRaw.Count > 0)
                    {
                        foreach (var image in item.PhotosListRaw)
                        {
                            if (image != null)
                            {
                                // Each non-null entry is turned into an Image and stacked in the
                                // single-column table, one photo per row.
                                Image photo = Image.GetInstance(image);
                                if (photo != null)
                                    table5.AddCell(photo);
                            }
                        }

                        PDFDocument.Add(table5);
                        // Starts the next job on a fresh page after its photos.
                        PDFDocument.NewPage();
                    }
                                      
                }
            }
            catch (Exception ex)
            {
                string e = ex.Message;
                // The bare throw passes the exception on with its stack trace unchanged, so
                // GeneratePDF never reaches Close.
                throw;
            }
        }
    
        /// <summary>
        /// Attached to the writer in the constructor; the writer calls these hooks at every page
        /// boundary.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Left empty, so no header is drawn when a page starts.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            /// <summary>
            /// Runs as each page ends, including the last one at Close, so every page gets the
            /// footer.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
    }
}
