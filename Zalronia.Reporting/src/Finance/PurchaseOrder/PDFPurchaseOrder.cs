/*
 * Builds an A4 purchase-order PDF in memory with iTextSharp, giving each purchase order in the
 * list passed to GeneratePDF its own section. The constructor binds a PdfWriter to the document
 * and a MemoryStream. It also hooks a page-event handler that draws the footer as each page ends.
 * GeneratePDF stores the title, user name and client image URL in shared state, opens the
 * document, lays out every order through GenerateReportData, then closes it. Content can only be
 * added between Open and Close, and the stream holds a complete file only after Close.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.IO;

using FenbeNia;
using Zalronia.Core;

using iTextSharp.text;
using iTextSharp.text.pdf;
using static FenbeNia.Finance.PurchaseOrderHelper;

namespace Zalronia.Reporting.Finance.PurchaseOrder
{
    //Use document class to generate PDF
    public class PDFPurchaseOrder : PDFBase
    {
        /// <summary>
        /// Writes the document's content into DocumentMemoryStream and carries the page-event
        /// handler and the stream-closing setting.
        /// </summary>
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Set by GeneratePDF and printed in the Created By line under each order, so it stays
        /// empty until GeneratePDF runs.
        /// </summary>
        string UserRaised = "";

        public PDFPurchaseOrder(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes its margins as left, right, top, bottom, so the constructor's left,
            // top, right, bottom arguments are passed in that changed order.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();

            // The writer must exist before PDFDocument.Open so that everything added afterwards is
            // written to the memory stream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When false, closing the document leaves the stream open so it can be rewound and
            // returned. When true, the stream is closed along with the document.
            pdfWrite.CloseStream = CloseStream;
        }

        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {

            }
            /// <summary>
            /// Runs once for every finished page, including the last one when the document closes,
            /// so every page gets the footer.
            /// </summary>
            public override void OnEndPage(PdfWriter writer,
                                           Document document)
            {
                RenderFooter(document, writer);
            }
        }

        public MemoryStream GeneratePDF(  string reportTitle, List<PurchaseOrderDetails> data, CompanyInformation companyInfo, string username)
        {
            ReportTitle = reportTitle;
            UserRaised = username;
            ReportClientImage.Url = companyInfo.ImgTicketUrl;

            // Content can be added only between Open and Close, so GenerateReportData must run
            // inside this pair.
            PDFDocument.Open();

            GenerateReportData(data, companyInfo);
            PDFDocument.Close();

            // Rewinding lets the caller read the PDF from its first byte. This is done only when
            // the stream is still open, because setting Position on a closed MemoryStream throws.
            if (!CloseStream)//If we dont want to close the stream then do not close it 
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }
        /// <summary>
        /// Generate and create the purchase order report data
        /// </summary>
        /// <param name="data"></param>
        /// <param name="companyInfo"></param>
        private void GenerateReportData(List<PurchaseOrderDetails> data, CompanyInformation companyInfo)
        {
            try
            {
                // Each order is appended after the previous one in the same flow, with no forced
                // page break between orders.
                foreach (var row in data)
                {

                    Font _StandardFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                    // The logo comes from the header image URL, loaded again for each order, not
                    // from the ticket URL set in GeneratePDF.
                    Image img = TransalateImageUrlToImage(companyInfo.ImgHeaderUrl);
                    // Two equal columns, so the four cells below form two rows: from-company
                    // beside the logo, then to-company beside a blank cell.
                    PdfPTable table = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    table.SetWidths(new float[] { 50f, 50f });
                    table.AddCell(new Phrase("From Company:\n" +
                        String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", row.CompanyFrom.Name, row.CompanyFrom.Address1,
                        row.CompanyFrom.Address2, row.CompanyFrom.Address3, row.CompanyFrom.Town, row.CompanyFrom.Postcode),
                            FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table.AddCell(img);
                    table.AddCell(new Phrase("To Company:\n" + String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                        row.CompanyTo.Name, row.CompanyTo.Address1, row.CompanyTo.Address2, row.CompanyTo.Address3, row.CompanyTo.Town,
                        row.CompanyTo.Postcode), FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // This blank cell completes the second row, because PdfPTable leaves out a row
                    // that is not complete.
                    table.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    PDFDocument.Add(table);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable subtable = CreateTable(new float[] { 100f }, 4f, 0f, "none");
                    
                    subtable.AddCell(new Paragraph("Delivery Date: " + row.Date, _StandardFont));
                    subtable.AddCell(new Paragraph("Delivery Time: " + row.Time, _StandardFont));
                    subtable.AddCell(new Paragraph("PO Number: " + row.PONumber, _StandardFont));
                    subtable.AddCell(new Paragraph("Notes: " + row.Notes, _StandardFont));

                    PDFDocument.Add(subtable);
                    PDFDocument.Add(new Paragraph(" "));
                    
                    // The relative widths sum to 55, so Waste Type gets 20/55, about 36%, of a
                    // table that spans 98% of the page width.
                    PdfPTable subtablerates = CreateTable(new float[] { 10f, 20f, 10f, 5f, 10f }, 4f, 0.4f, "black");
                    subtablerates.WidthPercentage = 98f;
                    subtablerates.SetWidths(new float[] { 10f, 20f, 10f, 5f, 10f });
                    subtablerates.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER; // 1 = Center
                    // These five header cells fill the first row. Each item below adds exactly
                    // five cells, so columns stay aligned row by row.
                    subtablerates.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    subtablerates.AddCell(new Phrase("Waste Type", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    subtablerates.AddCell(new Phrase("Unit", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    subtablerates.AddCell(new Phrase("Qty", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    subtablerates.AddCell(new Phrase("Price", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    foreach(var item in row.Items)
                    {
                        Font _PurchaseTableFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                        subtablerates.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER; // 1 = Center
                        subtablerates.AddCell(new Phrase(item.Product, _PurchaseTableFont));
                        subtablerates.AddCell(new Phrase(item.WasteType, _PurchaseTableFont));
                        subtablerates.AddCell(new Phrase(item.Unit, _PurchaseTableFont));
                        subtablerates.AddCell(new Phrase(item.Qty.ToString(), _PurchaseTableFont));
                        subtablerates.AddCell(new Phrase(item.Price, _PurchaseTableFont));
                    }

                    PDFDocument.Add(subtablerates);

                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table2 = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    table2.SetWidths(new float[] { 50f, 50f });

                    table2.AddCell(new Phrase("End Client Details:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table2.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // Nine fields are printed one per line, and String.Format renders a null field
                    // as an empty line.
                    table2.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}\n{7}\n{8}",
                        row.EndCompany.Name, row.EndCompany.Address1, row.EndCompany.Address2, row.EndCompany.Address3, row.EndCompany.Town,
                        row.EndCompany.Postcode, row.EndCompany.Phone, row.EndCompany.Email, row.EndCompany.ContactName), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    // The blank right cell completes the row so the end-client details are
                    // rendered.
                    table2.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(table2);

                    PDFDocument.Add(new Phrase("\n\nCreated By " + UserRaised, FontFactory.GetFont("Helvetica", 10, Font.BOLD, BaseColor.BLACK)));
                    PDFDocument.Add(new Paragraph(" "));

                }

            }
            catch (Exception ex)
            {
                string error = ex.Message;
                // A bare throw rethrows the same exception and keeps its original stack trace.
                throw;
            }
        }
    }
}
