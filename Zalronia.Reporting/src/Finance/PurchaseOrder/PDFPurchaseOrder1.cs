/*
 * Builds one PDF that holds a section for each purchase order in a list, laid out through the
 * document flow with PDFDocument.Add, so iText wraps the content and breaks the pages itself.
 * GeneratePDF stores the title and user, opens the document and hands the list and company details
 * to GenerateReportData. For each order, that method adds an address and image table, a date and
 * reference table, a product table, the site address, a creator line and fixed delivery terms. The
 * orders follow one another with no forced page break between them. At each page end the nested
 * page event calls the inherited RenderFooter.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia;
using static FenbeNia.Finance.PurchaseOrderHelper;
using Zalronia.Reporting;

namespace Zalronia.Reporting.Finance.PurchaseOrder
{
    /// <summary>
    /// Unlike the haulier layout, which draws one order at fixed coordinates, this class takes many
    /// orders and lets the document flow place them.
    /// </summary>
    public class PDFPurchaseOrder1 : PDFBase
    {
        /// <summary>
        /// Each instance has its own writer.
        /// </summary>
        private PdfWriter pdfWrite;

        BaseColor textColor = BaseColor.BLACK;

        string UserRaised = "";

        /// <summary>
        ///  Default constructor        
        /// </summary>
        public PDFPurchaseOrder1(int paddingLeft, int paddingTop,
            int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // The arguments are reordered into Document's left, right, top, bottom margin order.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);            
            // Because the page event is registered here, RenderFooter runs for every page this
            // writer finishes, including the last one at Close.
            pdfWrite.PageEvent = new itsEvents();
            // With closeWriterOpen true the stream is closed together with the document; with
            // false it stays open and GeneratePDF rewinds it to the start.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;

        }

        /// <summary>
        /// Generates the purchase order pdf
        /// </summary>
        /// <param name="reportTitle">Title of the report</param>
        /// <param name="data">List of purchase orders</param>
        public MemoryStream GeneratePDF(string reportTitle, List<PurchaseOrderDetails> data, CompanyInformation companyInfo, string username)
        {
            // Only the title and user go into fields; the orders and company details are passed to
            // GenerateReportData as arguments.
            ReportTitle = reportTitle;
            UserRaised = username;
            ReportClientImage.Url = companyInfo.ImgTicketUrl;

            PDFDocument.Open();
            GenerateReportData(data, companyInfo);
            PDFDocument.Close();

            if (!this.CloseStream)
                this.DocumentMemoryStream.Position = 0;

            return this.DocumentMemoryStream;
        }


        /// <summary>
        /// Generates the report data, one section
        /// per purchase order
        /// </summary>
        private void GenerateReportData(List<PurchaseOrderDetails> data, CompanyInformation companyInfo)
        {
            // Any exception ends generation for the remaining orders and is passed on to the
            // caller.
            try
            {
                // An empty list adds nothing to the document between Open and Close.
                foreach (PurchaseOrderDetails rowData in data)
                {

                    Font font = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

                    //Image and title
                    Image imageHeader = TransalateImageUrlToImage(companyInfo.ImgHeaderUrl);

                    // Two equal columns; the four cells fill two rows, with the sender address
                    // beside the image, then the recipient beside an empty cell.
                    PdfPTable table = CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                    table.SetWidths(new float[] { 50f, 50f });
                    // Six fixed address lines are always printed, so a null or empty part leaves a
                    // blank line, unlike the haulier layout, which drops empty parts.
                    table.AddCell(new Phrase("From Company:\n" + string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", rowData.CompanyFrom.Name, rowData.CompanyFrom.Address1, rowData.CompanyFrom.Address2, rowData.CompanyFrom.Address3, rowData.CompanyFrom.Town, rowData.CompanyFrom.Postcode), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    table.AddCell(imageHeader);
                    table.AddCell(new Phrase("To Company:\n" + string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", rowData.CompanyTo.Name, rowData.CompanyTo.Address1, rowData.CompanyTo.Address2, rowData.CompanyTo.Address3, rowData.CompanyTo.Town, rowData.CompanyTo.Postcode), FontFactory.GetFont(FontFactory.HELVETICA, 9.0f, Font.BOLD, BaseColor.BLACK)));
                    // This empty cell completes the second row; iText leaves out a table's
                    // unfinished last row, so without it the recipient address would not appear.
                    table.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 9.0f, Font.BOLD, BaseColor.BLACK)));
                    PDFDocument.Add(table);

                    PDFDocument.Add(new Paragraph(" "));

                    // Single column, so each cell added below becomes its own row.
                    PdfPTable dateTable = CreateTable(new float[] { 100f }, 4, 0, "none");
                    // The first item's UnitLong labels the date and time lines. An order with no
                    // items leaves the label empty.
                    dateTable.AddCell(new Paragraph(rowData.Items.Select(i => i.UnitLong).FirstOrDefault() + " Date: " + rowData.Date,font));
                    dateTable.AddCell(new Paragraph(rowData.Items.Select(i => i.UnitLong).FirstOrDefault() + " Time: " + rowData.Time, font));
                    dateTable.AddCell(new Paragraph("PO Number: " + rowData.PONumber, font));
                    dateTable.AddCell(new Paragraph("Notes: " + rowData.Notes, font));
                    PDFDocument.Add(dateTable);


                    PDFDocument.Add(new Paragraph(" "));

                    // Five bordered columns in the ratio 10:20:10:5:10 across 98% of the text
                    // width, so Waste Type, for example, gets 20/55 of it. The five header cells
                    // make the first row and each item adds exactly five more, so every row is
                    // complete.
                    PdfPTable productTable = CreateTable(new float[] { 10f, 20f, 10f, 5f, 10f }, 4, .4f, "black");
                    productTable.WidthPercentage = 98;
                    productTable.SetWidths(new float[] { 10f, 20f, 10f, 5f, 10f });
                    productTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    productTable.AddCell(new Phrase("Product", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    productTable.AddCell(new Phrase("Waste Type", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    productTable.AddCell(new Phrase("Unit", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    productTable.AddCell(new Phrase("Qty", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    productTable.AddCell(new Phrase("Price", FontFactory.GetFont(FontFactory.HELVETICA, 8f, Font.BOLD, BaseColor.BLACK)));
                    // An order with no items still prints the header row.
                    foreach (PurchaseOrderItemDetails itemRow in rowData.Items)
                    {
                        Font fontTable = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                        // All product cells are centred; the alignment is set once per item before
                        // its five cells.
                        productTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        productTable.AddCell(new Phrase(itemRow.Product, fontTable));
                        productTable.AddCell(new Phrase(itemRow.WasteType, fontTable));
                        productTable.AddCell(new Phrase(itemRow.Unit, fontTable));
                        productTable.AddCell(new Phrase(itemRow.Qty.ToString(), fontTable));
                        productTable.AddCell(new Phrase(itemRow.Price, fontTable));

                    }
                    PDFDocument.Add(productTable);

                    PDFDocument.Add(new Paragraph(" "));


                    //Address
                    PdfPTable locationTable = CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                    locationTable.SetWidths(new float[] { 50f, 50f });
                    locationTable.AddCell(new Phrase("Site Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9.0f, Font.BOLD, BaseColor.BLACK)));
                    // The empty cells in the right column complete both rows of this two-column
                    // table.
                    locationTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 9.0f, Font.BOLD, BaseColor.BLACK)));
                    // The format has one placeholder for each of the nine arguments, so
                    // ContactName is printed last.
                    locationTable.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}\n{7}\n{8}", rowData.EndCompany.Name, rowData.EndCompany.Address1, rowData.EndCompany.Address2, rowData.EndCompany.Address3, rowData.EndCompany.Town, rowData.EndCompany.Postcode, rowData.EndCompany.Phone, rowData.EndCompany.Email, rowData.EndCompany.ContactName), FontFactory.GetFont(FontFactory.HELVETICA, 9.0f, Font.NORMAL, BaseColor.BLACK)));
                    locationTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 9.0f, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(locationTable);

                    // Added as a bare Phrase, with blank lines before and after to space it from
                    // the address table and the terms.
                    PDFDocument.Add(new Phrase("\n\nCreated By " + UserRaised + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 10.0f, Font.BOLD, BaseColor.BLACK)));

                    // A smaller 6-point font for the fixed terms that close each order's section.
                    Font fontFooter = FontFactory.GetFont(FontFactory.HELVETICA, 6.0f, Font.NORMAL, BaseColor.BLACK);
                    PDFDocument.Add(new Paragraph("In the event that you are unable to deliver to site please call 01632 960 123, we will not accept non delivery charges without prior notification.", fontFooter));

                    PDFDocument.Add(new Paragraph("Please check the above rates and notify us immediately if incorrect to avoid invoice queries.", fontFooter));

                    PDFDocument.Add(new Paragraph("All on and off hires are to be dealt with by this office. ", fontFooter));

                    PDFDocument.Add(new Paragraph("Under no circumstances are any orders placed by Harbourline Civils Limited to be passed to a third party provider without prior consent. ", fontFooter));

                    PDFDocument.Add(new Paragraph("Do not action any requests from site before confirming prior authorisation from this office.", fontFooter));

                    PDFDocument.Add(new Paragraph("We will not accept invoices for additional works under any circumstances without a valid matching purchase order number issued from this office. ", fontFooter));

                    PDFDocument.Add(new Paragraph("Proof of delivery and excess weight tickets will be required for all equipment where applicable.", fontFooter));

                    PDFDocument.Add(new Paragraph("All skips need to be weighed in order to provide us with individual skip weights on request. ", fontFooter));

                }

            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                // The bare throw rethrows the original exception with its stack trace, so the
                // caller sees where generation failed.
                throw;
            }
        }

        /// <summary>
        /// PDF events to be called
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// OnStart
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }
            /// <summary>
            /// OnEnd
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // Runs as each page ends, so the inherited footer is drawn on every page,
                // whichever order's content falls there.
                RenderFooter(document, writer);
            }
        }

    }
}
