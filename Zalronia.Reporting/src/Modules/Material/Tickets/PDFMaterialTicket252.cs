/*
 * Renders one PDF of waste transfer tickets, one per job in the list, into an in-memory stream on
 * a narrow, tall page. The constructor builds the iTextSharp document and writer over a fresh
 * MemoryStream. GeneratePDF then stores the carrier details, opens the document, draws every
 * ticket through GenerateReportData and closes it. Each ticket is a stack of tables made with the
 * base class's CreateTable: a header with the carrier's contact block, then Sections A to D, two
 * signature blocks and a footer. The carrier details come from the Sender field, so it must be set
 * before any ticket is drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using System.Xml;

namespace Zalronia.Reporting.Modules.Material.Tickets
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;

    public class PDFMaterialTicket252 : PDFBase
    {
        private PdfWriter pdfWrite;
        private CompanyInformation Sender;

        /// <summary>
        /// Returns the inner text of the first "version" element in /Deploy/settings.xml under the
        /// web root, for the footer. Any failure gives a single space instead of an exception: no
        /// current HttpContext, a missing or malformed file, or no such element, where
        /// versionNode[0] is null. It runs once per ticket, so the file is loaded again for each
        /// job.
        /// </summary>
        public static string GetVersion()
        {
            XmlDocument doc = new XmlDocument();
            HttpContext context = HttpContext.Current;
            string xmlFile;
            try
            {
                doc.Load(context.Server.MapPath("/Deploy/settings.xml"));
                XmlNodeList versionNode = doc.GetElementsByTagName("version");

                xmlFile = versionNode[0].InnerText;
            }
            catch
            {
                xmlFile = " ";
            }
            return xmlFile;
        }

        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// The ticket body uses local fonts of the same style declared in GenerateReportData, and
        /// the local headerFont there hides this field. The generic header uses textFont.
        /// </summary>
        private Font headerFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK);
        private Font valueFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
        private Font textFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// The page is 160 points wide and 1300 high, given to PageSize.GetRectangle as the string
        /// "160 1300". The padding arguments arrive as left, top, right, bottom, but Document takes
        /// left, right, top, bottom, hence the reordered call. When closeWriterOpen is true the
        /// writer closes the memory stream when the document closes. The caller then gets a closed
        /// stream, which still allows ToArray.
        /// </summary>
        public PDFMaterialTicket252(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation sender)
        {
            int heightOfTicket = 1300; 
            PDFDocument = new iTextSharp.text.Document(PageSize.GetRectangle("160"+ " " + heightOfTicket), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            // The writer is held in an instance field, so each ticket keeps its own writer.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Attaches the page event helper declared below; its handlers do nothing, so page
            // output is unchanged.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Call once per instance: the document is opened and closed here, and the single stream
        /// from the constructor is returned. Sender must be assigned before GenerateReportData,
        /// because the header and Section C read it on every ticket.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<MaterialJobHelper.MaterialJobDetails> data, CompanyInformation sender)
        {
            Sender = sender;
            ReportTitle = reportTitle;

            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();

            // If the writer left the stream open, rewinding lets the caller read the PDF from the
            // start without seeking first.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Empty hook for start and end of page events; per-page headers or footers would go here.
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

        /// <summary>
        /// Adds the tickets one after another with no forced page break, so a new page starts only
        /// when the 1300-point height runs out. An empty list adds no content at all.
        /// </summary>
        private void GenerateReportData(List<MaterialJobHelper.MaterialJobDetails> data)
        {
            // Any exception ends rendering and is passed on to the caller. A null Sender or
            // TicketNo field ends the output here.
            try
            {

                var ticketContentFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                var headerFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK);
                var sectionTitleFont = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);

                foreach (var j in data)
                {
                    // The header comes first on each ticket, followed by a blank paragraph as
                    // spacing.
                    AddTicketGenericHeader();
                    PDFDocument.Add(new Paragraph(" ")); 

                    //Ticket No
                    var ticketTable = CreateTable(new float[] { 40f, 60f }, 4, 0, "none");
                    // The 40 and 60 widths are relative, so labels take 40% of the table and
                    // values 60%. Cells fill left to right, so each label must be followed by
                    // exactly one value cell.
                    ticketTable.SetWidths(new float[] { 40f, 60f });
                    ticketTable.AddCell(new Phrase("Ticket No: ", headerFont));
                    ticketTable.AddCell(new Phrase(j.TicketNo, ticketContentFont));
                    PDFDocument.Add(ticketTable);

                    
                    PDFDocument.Add(new Paragraph(" ", ticketContentFont));
                    PDFDocument.Add(new Paragraph("Section A", sectionTitleFont));                    
                    PDFDocument.Add(new Paragraph(" ", ticketContentFont));

                    //section A
                    var sectionA = CreateTable(new float[] { 100f }, 4, 0, "none");
                    sectionA.SetWidths(new float[] { 100f });
                    sectionA.AddCell(new Phrase("Company Name: ", headerFont));
                    sectionA.AddCell(new Phrase(j.AccountName, ticketContentFont));
                    sectionA.AddCell(new Phrase("Site Address:", headerFont));
                    // Seven address fields, each on its own line. String.Format renders a null
                    // field as an empty string, so a missing field leaves a blank line rather than
                    // being dropped.
                    sectionA.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", j.DelliveryAddressNo, 
                        j.DeliveryAddressName, j.DeliveryAddressLine1, j.DeliveryAddressLine2, j.DeliveryAddressLine3, 
                        j.DeliveryAddressLine4, j.DeliveryAddressPostcode), ticketContentFont));
                    sectionA.AddCell(new Phrase("Order No: " + j.OrderNo, ticketContentFont));
                    // The answer depends only on whether DeliveryAddressExternalRef2 has text. The
                    // Permit No row below is printed either way and is empty when the answer is
                    // No.
                    if (!String.IsNullOrEmpty(j.DeliveryAddressExternalRef2))
                        sectionA.AddCell(new Phrase("Does the site hold an Environmental Permit: Yes", headerFont));
                    else
                        sectionA.AddCell(new Phrase("Does the site hold an Environmental Permit: No", headerFont));
                    PDFDocument.Add(sectionA);

                    var subSectionA = CreateTable(new float[] { 40f, 60f }, 4, 0, "none");
                    subSectionA.SetWidths(new float[] { 40f, 60f });
                    subSectionA.AddCell(new Phrase("Permit No: ", headerFont));
                    subSectionA.AddCell(new Phrase(j.DeliveryAddressExternalRef2, ticketContentFont));
                    subSectionA.AddCell(new Phrase("SIC Code: ", headerFont));
                    subSectionA.AddCell(new Phrase(j.SicCode, ticketContentFont));
                    subSectionA.AddCell(new Phrase("Date off site: ", headerFont));
                    subSectionA.AddCell(new Phrase(j.Date, ticketContentFont));
                    subSectionA.AddCell(new Phrase("Time off site: ", headerFont));
                    subSectionA.AddCell(new Phrase(j.TimeCompleted, ticketContentFont));
                    PDFDocument.Add(subSectionA);

                    PDFDocument.Add(new Paragraph(" ", ticketContentFont));
                    PDFDocument.Add(new Paragraph("Section B", sectionTitleFont));                    
                    PDFDocument.Add(new Paragraph(" ", ticketContentFont));

                    //section B
                    var sectionB = CreateTable(new float[] { 40f, 60f }, 4, 0, "none");
                    sectionB.SetWidths(new float[] { 40f, 60f });
                    sectionB.AddCell(new Phrase("EWC Code: ", headerFont));
                    // In a two-column table each label takes one cell and the values for all
                    // items share the next cell, one per line, so rows stay aligned for any
                    // number of items.
                    var ewcCodes = new List<string>();
                    var ewcDescriptions = new List<string>();
                    var quantities = new List<string>();
                    var containers = new List<string>();
                    // Example: items with Qty 3 and Product "Skip", then Qty 1 and Product "Bin",
                    // give the quantity cell "3 x Skip\n1 x Bin". With no job items every joined
                    // cell is empty, but the labels still print.
                    foreach (var i in j.JobItems)
                    {
                        ewcCodes.Add(i.EwcCode);
                        ewcDescriptions.Add(i.EwcDescription);
                        quantities.Add(i.Qty + " x " + i.Product);
                        containers.Add(i.Container);
                    }
                    sectionB.AddCell(new Phrase(String.Join("\n", ewcCodes.ToArray()), ticketContentFont));
                    sectionB.AddCell(new Phrase("Waste Description: ", headerFont));
                    sectionB.AddCell(new Phrase(String.Join("\n", ewcDescriptions.ToArray()), ticketContentFont));
                    sectionB.AddCell(new Phrase("Waste Quantity: ", headerFont));
                    sectionB.AddCell(new Phrase(String.Join("\n", quantities.ToArray()), ticketContentFont));
                    sectionB.AddCell(new Phrase("Container Type: ", headerFont));
                    sectionB.AddCell(new Phrase(String.Join("\n", containers.ToArray()), ticketContentFont));
                    sectionB.AddCell(new Phrase("Notes: ", headerFont));
                    sectionB.AddCell(new Phrase(j.Notes, ticketContentFont));
                    PDFDocument.Add(sectionB);

                    PDFDocument.Add(new Paragraph(" ", ticketContentFont));
                    PDFDocument.Add(new Paragraph("By signing below I confirm that the above details are correct and that I have" +
                        " fulfilled my duty to apply the waste hierarchy as required by Regulation 12 of the Waste (England and Wales)" +
                        " Regulations 2011.", ticketContentFont));
                    PDFDocument.Add(new Paragraph(" ", ticketContentFont));
                    PDFDocument.Add(new Paragraph("Customer Signature: ", headerFont));

                    // The blank first cell fills the label column, so the signature image lands in
                    // the wider 60% value column.
                    var customerSignature = CreateTable(new float[] { 40f, 60f }, 4, 0, "none");
                    customerSignature.SetWidths(new float[] { 40f, 60f });
                    customerSignature.AddCell(new Phrase(" "));
                    // With no signature an empty phrase still fills the cell. Without it the table
                    // would be one cell short, and "Signed By:" would shift into the value column.
                    if (j.PdfFromCustomerSignature != null)
                        customerSignature.AddCell(TryAddImage(j.PdfFromCustomerSignature, System.Drawing.Imaging.ImageFormat.Png));
                    else
                        customerSignature.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    customerSignature.AddCell(new Phrase("Signed By: ", headerFont));
                    customerSignature.AddCell(new Phrase(j.FromCustomerSignedBy, ticketContentFont));
                    PDFDocument.Add(customerSignature);
                    PDFDocument.Add(new Paragraph(" ", ticketContentFont));
                    PDFDocument.Add(new Paragraph("Driver Signature: ", headerFont));

                    var driverSignature = CreateTable(new float[] { 40f, 60f }, 4, 0, "none");
                    driverSignature.SetWidths(new float[] { 40f, 60f });
                    driverSignature.AddCell(new Phrase(" "));
                    // Same layout as the customer signature: a blank left cell, then the image or
                    // an empty placeholder, then the signer's name row.
                    if (j.PdfFromDriverSignature != null)
                        driverSignature.AddCell(TryAddImage(j.PdfFromDriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                    else
                        driverSignature.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    
                    driverSignature.AddCell(new Phrase("Signed By: ", headerFont));
                    driverSignature.AddCell(new Phrase(j.FromDriverSignedBy, ticketContentFont));
                    PDFDocument.Add(driverSignature);

                    PDFDocument.Add(new Paragraph(" ", ticketContentFont));
                    PDFDocument.Add(new Paragraph("Section C", sectionTitleFont));                    
                    PDFDocument.Add(new Paragraph(" ", ticketContentFont));

                    //section C
                    var sectionC = CreateTable(new float[] { 100f }, 4, 0, "none");
                    sectionC.SetWidths(new float[] { 100f });
                    sectionC.AddCell(new Phrase("Waste Carrier: ", headerFont));
                    // Address parts are joined with fixed separators, so empty parts still leave
                    // their commas in the line.
                    sectionC.AddCell(new Phrase(Sender.Name + "\r" + Sender.Address1 + ", " + Sender.Address2 + ", " + Sender.Address3 + ", " + Sender.Address4 + "," + Sender.Postcode, ticketContentFont));
                    sectionC.AddCell(new Phrase("Waste Carrier No: ", headerFont));
                    sectionC.AddCell(new Phrase(Sender.WasteCarrierNo, ticketContentFont));
                    sectionC.AddCell(new Phrase("Issued By: ", headerFont));
                    sectionC.AddCell(new Phrase("Environment Agency", ticketContentFont));
                    sectionC.AddCell(new Phrase("Vehicle Registration: ", headerFont));
                    sectionC.AddCell(new Phrase(j.Vehicle, ticketContentFont));
                    sectionC.AddCell(new Phrase("Driver Name: ", headerFont));
                    sectionC.AddCell(new Phrase(j.Driver, ticketContentFont));
                    PDFDocument.Add(sectionC);

                    PDFDocument.Add(new Paragraph(" ", ticketContentFont));
                    PDFDocument.Add(new Paragraph("Section D", sectionTitleFont));                    
                    PDFDocument.Add(new Paragraph(" ", ticketContentFont));

                    //section D
                    var sectionD = CreateTable(new float[] { 100f }, 4, 0, "none");
                    sectionD.AddCell(new Phrase("Deposit Point Address: ", headerFont));
                    // Outlet name and address fields are joined with newlines by AddressHelper
                    // into one cell.
                    sectionD.AddCell(new Phrase(AddressHelper.JoinAddressFields(new[] { j.OutletName, j.OutletAddress1, j.OutletAddress2, j.OutletAddress3, j.OutletTown, j.OutletPostCode }, "\n"), ticketContentFont));
                    sectionD.AddCell(new Phrase("Permit Number: ", headerFont));
                    sectionD.AddCell(new Phrase(j.OutletWasteCode, ticketContentFont));
                    PDFDocument.Add(sectionD);

                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph("PLEASE REFER TO WWW.NORTHFIELD-HAULAGE.EXAMPLE FOR OUR TERMS AND CONDITIONS", ticketContentFont));
                    PDFDocument.Add(new Paragraph(" "));

                    //footer
                    var footer = CreateTable(new float[] { 1 }, 4, 0, "none");
                    footer.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // DateTime.Now is read twice, as the server's local time, and formatted with
                    // the current culture. Date and time therefore come from separate reads.
                    footer.AddCell(new Phrase(String.Format("Printed on: {0} at {1}", DateTime.Now.ToShortDateString(),
                        DateTime.Now.ToShortTimeString()), ticketContentFont));
                    // A null Vehicle prints as empty brackets.
                    footer.AddCell(new Phrase(String.Format("by: {0} ({1})", j.CreatedBy, j.Vehicle), ticketContentFont));
                    // GetVersion reads the settings file again for every ticket and prints a
                    // single space after the label if that read fails.
                    footer.AddCell(new Phrase(String.Format("Zalronia Live {0}", GetVersion()), ticketContentFont));
                    footer.AddCell(new Phrase(CopyRightText, ticketContentFont));
                    PDFDocument.Add(footer);

                    // The trailing blank paragraph separates this ticket from the next header.
                    PDFDocument.Add(new Paragraph(" "));
 
                }
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Converts a System.Drawing image into an iTextSharp image. It first tries the requested
        /// format; if that throws, it falls back to the overload that takes a colour. An exception
        /// from the fallback propagates and ends the whole PDF.
        /// </summary>
        private Image TryAddImage(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat imageFormat)
        {
            try
            {
                return Image.GetInstance(image, imageFormat);
            }
            catch
            {
                return Image.GetInstance(image, BaseColor.BLACK);
            }
        }

        /// <summary>
        /// Adds the centred header table at the top of each ticket. It reads Sender, so it only
        /// works once GeneratePDF has assigned it.
        /// </summary>
        void AddTicketGenericHeader()
        {
            var tableHeader = CreateTable(new float[] { 100f }, 4, 0, "none");
            tableHeader.SetWidths(new float[] { 100f });
            // DefaultCell settings apply to cells added after them. Setting the alignment once is
            // enough for all three cells, and the repeats below change nothing.
            tableHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;                        
            // Plain-string AddCell uses the table's default cell font, unlike the contact block
            // below, which uses textFont.
            tableHeader.AddCell("NORTHFIELD HAULAGE");
            tableHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            tableHeader.AddCell("Waste Transfer Note");
            tableHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            // The contact block starts with two "\r" breaks before the carrier's name, address,
            // telephone and fax. Null fields give empty text after their labels.
            tableHeader.AddCell(new Phrase("\r\r" + Sender.Name + "\r" + Sender.Address1 + ", " + Sender.Address2 + "\r" + Sender.Address3 + ", " + Sender.Address4
                + ","+Sender.Postcode+"\rTel:"+Sender.Telephone+"\rFax:"+Sender.Fax, textFont));
            PDFDocument.Add(tableHeader);
        }
    }
}
