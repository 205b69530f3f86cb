/*
 * Renders skip job tickets as an A4 PDF held in memory, one ticket section per job row, using
 * iTextSharp. The constructor binds a PdfWriter to the document and memory stream and attaches
 * page events that draw the shared header and footer. GeneratePDF must be the entry point: it
 * stores the title and company details, opens the document, lets GenerateReportData add the tables
 * for every row, and closes the document. Each row's section is a fixed series of borderless
 * tables separated by blank paragraphs, so the rows flow one after another without forced page
 * breaks.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using FenbeNia;
using static FenbeNia.JobHelper;
using static FenbeNia.SkipJobHelper;
using Zalronia.DataBase;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class PDFSkipTicket4_2 : PDFBase
    {
        /// <summary>
        /// The writer of this instance's document. The header event below uses the writer
        /// passed to the event.
        /// </summary>
        private PdfWriter pdfWrite;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Set only by GeneratePDF. GenerateReportData reads the logo URL and footer details from
        /// it, so calling that method first would fail with a null reference.
        /// </summary>
        CompanyInformation CompanyInfo = null;
        /// <summary>
        /// Document takes its margins in left, right, top, bottom order, so the padding arguments
        /// are reordered on the way in. The writer must be created before Open is called in
        /// GeneratePDF.
        /// </summary>
        public PDFSkipTicket4_2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);


            DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Registering the events here means every page, including those that long rows spill
            // onto, gets the header when it starts and the footer when it ends.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When true, closing the document also closes the memory stream. The caller then gets
            // back a closed stream.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Returns the same MemoryStream instance created in the constructor, so an instance is
        /// meant to produce one PDF. Close flushes the finished PDF into the stream before it is
        /// returned.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobDetails> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            CompanyInfo = compInfo;
            PDFDocument.Open();

            GenerateReportData(data);
            PDFDocument.Close();
            // Rewinding is only possible while the stream is still open. A closed MemoryStream
            // throws when its position is set, so this step runs only when the writer left the
            // stream open.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }
    
        /// <summary>
        /// Adds the tables for every row to the already opened document. An empty list adds no
        /// content, although the logo URL is still resolved first.
        /// </summary>
        private void GenerateReportData(List<SkipJobDetails> data)
        {
            try
            {
                // The logo is resolved once and the same Image is placed in every row's first
                // table, instead of being loaded per job.
                Image CompanyLogo2 = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                foreach (SkipJobDetails row in data)
                {
                    //row1
                    PdfPTable table2 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    // Equal relative widths of 20 across four columns give each column a quarter
                    // of the table width.
                    table2.SetWidths(new float[] { 20, 20, 20, 20 });
                    table2.AddCell(new Phrase("Type: " + row.Type,
                        FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table2.AddCell(new Phrase("Order No: " + row.OrderNo,
                       FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table2.AddCell(new Phrase("Ticket No: " + row.TicketNo,
                       FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table2.AddCell(CompanyLogo2);
                    PDFDocument.Add(table2);
                    PDFDocument.Add(new Paragraph(" "));

                    Font spaceFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                    // second row
                    PdfPTable table3 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    table3.SetWidths(new float[] { 20, 20, 20, 20 });
                    table3.AddCell(new Phrase("Cash Sale: " + (row.CashSale ? "Yes" : "No"), 
                        spaceFont));
                    table3.AddCell(new Phrase("Date: " + row.Date,
                        spaceFont));
                    // A null IsProductExchange counts as no exchange. For an exchange, a
                    // TempPEProduct equal to the marker text prints the Product description. Any
                    // other value prints the original and replacement codes, for example "Product:
                    // A1 for B2".
                    if (row.IsProductExchange.HasValue && row.IsProductExchange.Value)
                    {
                        if (row.TempPEProduct == "getfromproddesc")
                        {
                            table3.AddCell(new Phrase("Product: " + row.Product,
                              spaceFont));
                        }
                        else
                        {
                            table3.AddCell(new Phrase("Product: " + row.TempPEOriginalProductCode +" for " +  row.ProductCode,
                              spaceFont));
                        }
                    }
                    else
                    { table3.AddCell(new Phrase("Product: " + row.ProductCode, 
                            spaceFont));
                    }
                    
                   
                    table3.AddCell(new Phrase("Customer Order No: " + row.CustomerOrderNo, spaceFont));
                    PDFDocument.Add(table3);
                    PDFDocument.Add(new Paragraph(" "));
                    PdfPTable table4 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    table4.SetWidths(new float[] { 20, 20, 20, 20 });
                    table4.AddCell(new Phrase("Time On Site: " + row.TimeOnSite, 
                        spaceFont));
                    table4.AddCell(new Phrase("Time Complete: " + row.TimeComplete, 
                        spaceFont));
                    // The empty cells fill the row to four. iTextSharp does not render a PdfPTable
                    // row that is left incomplete.
                    table4.AddCell(new Phrase("", spaceFont));
                    table4.AddCell(new Phrase("", spaceFont));
                    PDFDocument.Add(table4);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table5 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    table5.SetWidths(new float[] { 20, 20, 20, 20 });
                    // The check is case-insensitive, so "False" and "FALSE" also hide the pair.
                    // The two blank cells keep the row complete. Any other text that is not a
                    // boolean makes Convert.ToBoolean throw, and the exception leaves through the
                    // catch below.
                    if (!string.IsNullOrEmpty(row.WaitingTime) && row.WaitingTime.ToLower() != "false")
                    {
                        table5.AddCell(new Phrase("Waiting Time: " + (Convert.ToBoolean(row.WaitingTime) ? "Yes" : "No"), 
                            spaceFont));
                        // An empty charge prints 0. Otherwise the text is parsed with the current
                        // culture's decimal format, and text that cannot be parsed throws.
                        table5.AddCell(new Phrase("Waiting Time Charge: " +
                           (string.IsNullOrEmpty(row.WaitingTimeCharge) ? 0 : Convert.ToDecimal(row.WaitingTimeCharge)), 
                           spaceFont));
                    }
                    else
                    {
                        table5.AddCell(new Phrase(" ", spaceFont));
                        table5.AddCell(new Phrase(" ", spaceFont));
                    }
                    table5.AddCell(new Phrase("Waste Type Code/Confirmed:", 
                        spaceFont));
                    table5.AddCell(new Phrase(row.WasteTypeConfCode + "/" + row.WasteTypeConfDesc, 
                        spaceFont));
                    PDFDocument.Add(table5);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table6 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    table6.SetWidths(new float[] { 20, 20, 20, 20 });
                    // Null or empty prints "No". Otherwise the text must parse as a boolean.
                    table6.AddCell(new Phrase("Parking Ticket: " +
                        (!string.IsNullOrEmpty(row.ParkingTicket) ? (Convert.ToBoolean(row.ParkingTicket) ? "Yes" : "No") : "No"), spaceFont));
                    table6.AddCell(new Phrase("Parking Ticket Value: " +
                        (string.IsNullOrEmpty(row.ParkingTicketValue) ? 0 : Convert.ToDecimal(row.ParkingTicketValue)), 
                        spaceFont));
                    table6.AddCell(new Phrase("Cancelled: " + (row.Cancelled ? "Yes" : "No"), 
                        spaceFont));
                    table6.AddCell(new Phrase("Cancelled Reason: " +
                   row.CancelledReason, spaceFont));
                    PDFDocument.Add(table6);
                    PDFDocument.Add(new Paragraph(" "));

                   

                    string skipCollectedNo = row.SkipCollectedNo;
                    string skipDeliveredNo = row.SkipDeliveredNo;

                    // The skip number row appears only when at least one of the two numbers is
                    // present. A missing number prints as just its label.
                    if (!string.IsNullOrEmpty(skipCollectedNo) || !string.IsNullOrEmpty(skipDeliveredNo))
                    {
                        PdfPTable table7 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                        table7.SetWidths(new float[] { 20, 20, 20, 20 });
                        table7.AddCell(new Phrase("Skip Col No: " + skipCollectedNo,
                            spaceFont));
                        table7.AddCell(new Phrase("Skip Del No: " + skipDeliveredNo,
                            spaceFont));
                        table7.AddCell(new Phrase("",
                            spaceFont));
                        table7.AddCell(new Phrase("",
                            spaceFont));
                        PDFDocument.Add(table7);
                        PDFDocument.Add(new Paragraph(" "));
                    }
                    

                    PdfPTable table9 = PDFBase.CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    table9.SetWidths(new float[] { 20, 20, 20, 20 });
                    table9.AddCell(new Phrase("SIC Code: " + row.SICCode,
                        spaceFont));
                    table9.AddCell(new Phrase("EWC Code: " + row.WasteTypeEWCCode, 
                        spaceFont));
                    // Setting the default colspan after the first two cells makes only the
                    // disposal site cell span columns three and four, which completes the
                    // four-column row.
                    table9.DefaultCell.Colspan = 2;
                    table9.AddCell(new Phrase("Disposal Site: " + row.TipOutletName,
                        spaceFont));
                    PDFDocument.Add(table9);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table10 = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                    table10.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", 
                        spaceFont));
                    PDFDocument.Add(table10);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table12 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    table12.SetWidths(new float[] { 50, 50 });
                    table12.AddCell(new Phrase("Account Address:",
                       FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table12.AddCell(new Phrase("Delivery Address:",
                       FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    // string.Format prints null fields as empty text, so missing address lines
                    // become blank lines and the block keeps six lines.
                    table12.AddCell(new Phrase(string.Format("{0}\n" +
                                          "{1}\n" +
                                          "{2}\n" +
                                          "{3}\n" +
                                          "{4}\n" +
                                          "{5}",
                                          row.AccountName,
                                          row.AccountAddressLine1,
                                          row.AccountAddressLine2,
                                          row.AccountAddressLine3,
                                          row.AccountAddressLine4,
                                          row.AccountAddressPostcode),
                                          FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    // The delivery block has seven lines: the delivery number and name come before
                    // the address lines.
                    table12.AddCell(new Phrase(string.Format("{0}\n" +
                                          "{1}\n" +
                                          "{2}\n" +
                                          "{3}\n" +
                                          "{4}\n" +
                                          "{5}\n" +
                                          "{6}",
                                           row.DelliveryAddressNo,
                                           row.DeliveryAddressName,
                                           row.DeliveryAddressLine1,
                                           row.DeliveryAddressLine2,
                                           row.DeliveryAddressLine3,
                                           row.DeliveryAddressLine4,
                                           row.DeliveryAddressPostcode),
                                          FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(table12);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table13 = PDFBase.CreateTable(new float[] { 100 }, 4, 0, "none");
                    table13.AddCell(new Paragraph("Vehicle: " + row.Vehicle, 
                        spaceFont));
                    table13.AddCell(new Paragraph("Driver: " + row.Driver, 
                        spaceFont));
                   
                    PDFDocument.Add(table13);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table14 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    table14.SetWidths(new float[] { 50, 50 });
                    table14.AddCell(new Phrase("Customer: " + row.CustomerSignedBy,
                       FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    table14.AddCell(new Phrase("Driver: " + row.DriverSignedBy,
                       FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    // Each signature slot gets either the image or an empty phrase, so the second
                    // row of this two-column table always has both cells.
                    if (row.PdfCustomerSignature != null)
                    {
                        table14.AddCell(Image.GetInstance(row.PdfCustomerSignature, BaseColor.RED));
                    }
                    else
                    {
                        table14.AddCell(new Phrase("",
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (row.PdfDriverSignature != null)
                    {
                        table14.AddCell(Image.GetInstance(row.PdfDriverSignature, BaseColor.RED));

                    }
                    else
                    {
                        table14.AddCell(new Phrase("",
                       FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    PDFDocument.Add(table14);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table15 = PDFBase.CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    table15.SetWidths(new float[] { 50, 50 });
                    table15.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    table15.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    if (row.PdfPhoto1 != null)
                    {
                        table15.AddCell(Image.GetInstance(row.PdfPhoto1, BaseColor.RED));
                    }
                    else
                    {
                        table15.AddCell(new Phrase("",
                       FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (row.PdfPhoto2 != null)
                    {
                        table15.AddCell(Image.GetInstance(row.PdfPhoto2, BaseColor.RED));

                    }
                    else
                    {
                        table15.AddCell(new Phrase("",
                       FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    // The leading carriage returns push the company text down inside its cell,
                    // below the photos. The VAT, permit and carrier numbers are read from
                    // CompanyInfo for every row.
                    string footerText = "\r\r\r\r\r"
                        + CompanyInfo.Name
                        + ".  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11\r";

                    footerText += "Environmental Permit number: " 
                        + CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: " 
                        + CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency";
                    PdfPCell tableCell = new PdfPCell(new Phrase(footerText,
                       FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    // Spanning both columns puts the company text on its own borderless, centred
                    // row at the bottom of the photo table.
                    tableCell.Colspan = 2;
                    tableCell.Border = 0;
                    tableCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table15.AddCell(tableCell);
                    // Unlike the earlier tables, no blank paragraph follows. The next row's first
                    // table starts directly after this one.
                    PDFDocument.Add(table15);
                }
             }
            catch (Exception ex)
            {
                string exx = ex.Message;
                // The bare throw rethrows the original exception with its stack trace intact, so
                // the caller sees where rendering failed.
                throw;
            }
        }
        /// <summary>
        /// Forwards page start and page end to the shared header and footer renderers, using the
        /// writer and document that iTextSharp passes to each call.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderHeader(document, writer);
            }
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
      }
}
