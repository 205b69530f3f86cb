/*
 * Builds an A4 PDF in memory that holds one ticket per item of the list passed to GeneratePDF. The
 * constructor binds a PdfWriter to a MemoryStream and attaches an itsEvents instance, so
 * RenderHeader and RenderFooter run at each page start and end. GeneratePDF sets ReportTitle,
 * opens the document, lets GenerateReportData stack six tables per item with blank paragraphs
 * between them, then closes the document and returns the stream. The logo is loaded once from
 * CompanyInfo and reused for every ticket, and CompanyInfo also supplies the footer text written
 * at the end of each ticket.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using System.Linq;

namespace Zalronia.Reporting.Modules.Skip
{
    public class PDFSkipTicketTran2 : PDFBase
    {

        /// <summary>
        /// The writer of this instance's document. The nested page-event class uses the writer it
        /// is given.
        /// </summary>
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Read in GenerateReportData for the logo URL and the footer fields; if it is null, the
        /// first access there throws before any ticket is written, and the catch rethrows that
        /// exception.
        /// </summary>
        private CompanyInformation CompanyInfo = null;


        /// <summary>
        /// Document takes its margins as left, right, top, bottom, so paddingRight and paddingTop
        /// are passed in swapped positions to match. The closeWriterOpen flag becomes CloseStream
        /// on both this object and the writer. When it is true, closing the document also closes
        /// the MemoryStream. When it is false, the stream stays open for the caller.
        /// </summary>
        public PDFSkipTicketTran2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation companyInfo)
        {
            this.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            this.CompanyInfo = companyInfo;
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            // The handler is attached here, before GeneratePDF opens the document, so the page
            // events cover the first page as well.
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;

        }

        /// <summary>
        /// Returns the same MemoryStream that the constructor created. When CloseStream is true,
        /// the writer closes it during Close and the position is not rewound, so the caller gets a
        /// closed stream.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<FenbeNia.Transactions.TransactionSkipReportHelper.TransactionItemOut> data)
        {
            ReportTitle = reportTitle;
            PDFDocument.Open();            
            GenerateReportData(data);
            PDFDocument.Close();
            // After Close the position sits at the end of the written bytes, so it is reset to 0
            // to let the caller read the PDF from its start.
            if (!this.CloseStream)
            {
                //The stream was left open and it's up to the caller to properly close it
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception is passed on to the caller.
        /// </summary>
        public void GenerateReportData(List<FenbeNia.Transactions.TransactionSkipReportHelper.TransactionItemOut> data)
        {
            try
            {
                // Runs only against a document that is already open, as GeneratePDF arranges. The
                // same Image object is added to every ticket's header rather than being loaded
                // again for each item.
                iTextSharp.text.Image img = TransalateImageUrlToImage(this.CompanyInfo.ImgTicketUrl);

                // An index loop is used so the last item can be recognised at the bottom of the
                // loop. With an empty list, nothing is added to the document.
                for (int i = 0; i < data.Count; i++)
                {
                    FenbeNia.Transactions.TransactionSkipReportHelper.TransactionItemOut x = data[i];

                    // The four equal columns take eight cells, which make two full rows. The first
                    // row holds Type, Order No, Ticket No and the logo cell. The second row holds
                    // Date followed by three single-space cells that complete the row.
                    PdfPTable tableHeader = CreateTable(new float[] { 20F, 20F, 20F, 20F }, 4, 0, "none");
                    tableHeader.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    tableHeader.AddCell(new Phrase("\r\r\rType: " + x.TicketType, FontFactory.GetFont("Helvetica", 9, iTextSharp.text.Font.BOLD, BaseColor.BLACK)));
                    tableHeader.AddCell(new Phrase("\r\r\rOrder No: " + x.OrderNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tableHeader.AddCell(new Phrase("\r\r\rTicket No: " + x.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    PdfPCell cell = new PdfPCell();
                    cell.Border = PdfPCell.NO_BORDER;
                    cell.AddElement(new Phrase("\r", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // The logo goes through a one-column inner table so that it sits under the
                    // blank phrase inside a single outer cell, in the fourth column.
                    PdfPTable tableimg = CreateTable(new float[] { 80f }, 0, 0, "none");
                    tableimg.AddCell(img);
                    cell.AddElement(tableimg);
                    tableHeader.AddCell(cell);
                    tableHeader.AddCell(new Phrase("Date: " + x.Date, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tableHeader.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tableHeader.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tableHeader.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));


                    PDFDocument.Add(tableHeader);
                    PDFDocument.Add(new Paragraph(" "));
                    // The three columns take nine cells in three full rows: product, unit and
                    // outlet; customer order, cash sale and EWC code; then tare, gross and net
                    // weight.
                    PdfPTable tableHeader2 = CreateTable(new float[] { 20F, 20F, 20F }, 4, 0, "none");
                    tableHeader2.SetWidths(new float[] { 20F, 20F, 20F });
                    tableHeader2.AddCell(new Phrase("Product: " + x.Product + " " + x.ProductDescription, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    tableHeader2.AddCell(new Phrase("Unit: " + x.UnitofSale + " " + x.UnitofSaleDescription, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    tableHeader2.AddCell(new Phrase("Outlet: " + x.Outlet + " " + x.OutletDescription, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    tableHeader2.AddCell(new Phrase("Customer Order No: " + x.CustomerOrderNo, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    // The boolean is printed as Yes or No rather than as True or False.
                    tableHeader2.AddCell(new Phrase("Cash Sale: " + (x.CashSale ? "Yes" : "No"), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    tableHeader2.AddCell(new Phrase("EWC Code: " + x.EwcCode, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    tableHeader2.AddCell(new Phrase("Tare Weight: " + x.TareWeight.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    tableHeader2.AddCell(new Phrase("Gross Weight: " + x.GrossWeight.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    tableHeader2.AddCell(new Phrase("Net Weight: " + x.NetWeight.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(tableHeader2);
                    PDFDocument.Add(new Paragraph(" "));
                    // The first row holds the two headings. The second row holds each address as
                    // one cell of seven newline-separated fields. string.Format turns a null field
                    // into an empty line, so an address with missing parts still takes seven
                    // lines.
                    PdfPTable tableHeader3 = CreateTable(new float[] { 50F, 50F }, 4, 0, "none");
                    tableHeader3.SetWidths(new float[] { 50F, 50F });
                    tableHeader3.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tableHeader3.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tableHeader3.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", x.AccountNo, x.AccountName, x.AccountAddressLine1, x.AccountAddressLine2, x.AccountAddressLine3, x.AccountAddressLine4, x.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tableHeader3.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", x.AddressNo, x.AddressName, x.AddressLine1, x.AddressLine2, x.AddressLine3, x.AddressLine4, x.AddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(tableHeader3);
                    PDFDocument.Add(new Paragraph(" "));
                    // Because there is a single column, each of the five entries becomes its own
                    // full-width row, and SetWidths is not called.
                    PdfPTable tableHeader4 = CreateTable(new float[] { 100F }, 4, 0, "none");
                    tableHeader4.AddCell(new Paragraph("Vehicle: " + x.Vehicle, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tableHeader4.AddCell(new Paragraph("Driver: " + x.Driver, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tableHeader4.AddCell(new Paragraph("Notes: " + x.Notes, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tableHeader4.AddCell(new Paragraph("Short Notes: " + x.ShortNotes, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tableHeader4.AddCell(new Paragraph("Directions: " + x.Directions, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(tableHeader4);
                    PDFDocument.Add(new Paragraph(" "));
                    PdfPTable tableHeader5 = CreateTable(new float[] { 50F, 50F }, 4, 0, "none");
                    tableHeader5.SetWidths(new float[] { 50F, 50F });
                    tableHeader5.AddCell(new Phrase("Signature 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tableHeader5.AddCell(new Phrase("Signature 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    // An empty phrase takes the place of a missing signature, so the second row
                    // still gets exactly two cells. Without it, that row would be left incomplete.
                    if (x.OperatorSignature != null)
                    {
                        tableHeader5.AddCell(iTextSharp.text.Image.GetInstance(x.OperatorSignature, BaseColor.RED));
                    }
                    else
                    {
                        tableHeader5.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (x.DriverSignature != null)
                    {
                        tableHeader5.AddCell(iTextSharp.text.Image.GetInstance(x.DriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        tableHeader5.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    PDFDocument.Add(tableHeader5);
                    PDFDocument.Add(new Paragraph(" "));
                    // The first row holds the two photo labels. The second row holds either the
                    // two photos or empty placeholders. The footer then fills a third row.
                    PdfPTable tableHeader6 = CreateTable(new float[] { 50F, 50F }, 4, 0, "none");
                    tableHeader6.SetWidths(new float[] { 50F, 50F });
                    tableHeader6.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tableHeader6.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    if (x.Photo1 != null)
                    {
                        tableHeader6.AddCell(iTextSharp.text.Image.GetInstance(x.Photo1));
                    }
                    else
                    {
                        tableHeader6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (x.Photo2 != null)
                    {
                        tableHeader6.AddCell(iTextSharp.text.Image.GetInstance(x.Photo2));
                    }
                    else
                    {
                        tableHeader6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    // A null Name, LicenceNo or VatNo is concatenated as empty text. This footer
                    // is part of each ticket's content, which is separate from whatever the
                    // OnEndPage handler draws.
                    string footerText = "\r\r\r\r\r" + this.CompanyInfo.Name + ". Company Registration No: " + this.CompanyInfo.LicenceNo + "  VAT Registration No: " + this.CompanyInfo.VatNo + " SIC Code 38.11\r";
                    footerText = footerText + "Environmental Permit number: EPR/MP3995EH   Waste Carriers/Brokers Registration: CB/TE5405NF Issued by the Environmental Agency";
                    PdfPCell footer = new PdfPCell(new Phrase(footerText, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    // Colspan 2 makes the footer span both columns of the photo table, so it sits
                    // full width under the photos.
                    footer.Colspan = 2;
                    footer.Border = PdfPCell.NO_BORDER;
                    footer.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    tableHeader6.AddCell(footer);
                    PDFDocument.Add(tableHeader6);
                    // A page break is inserted only between tickets, so each ticket starts on a
                    // new page and no empty page follows the last one.
                    if(i + 1 != data.Count)
                        PDFDocument.NewPage();

                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                // A bare throw passes the exception on with its original stack trace.
                throw;
            }
        }


        /// <summary>
        /// Holds no state and no reference to the outer instance. RenderHeader and RenderFooter are
        /// called without an instance, using only the document and writer that iText passes in.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Uses the writer passed in for the document being built.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }


    }
}
