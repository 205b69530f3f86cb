/*
 * Builds an A4 PDF in memory with one page per transaction ticket, using iTextSharp. The
 * constructor binds a document, a MemoryStream and a PdfWriter together and attaches page events
 * that draw a header and footer on every page. GeneratePDF stores the title and company details in
 * fields, opens the document, lays out all tickets through GenerateReportData, closes the document
 * and returns the stream. The layout code reads CompanyInfo, so GeneratePDF must set it before any
 * content is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using FenbeNia.Transactions;
using FenbeNia;

namespace Zalronia.Reporting.Modules
{
    /// <summary>
    /// Produces the ticket PDF. Each ticket is a fixed stack of tables: the header row with the
    /// company block, the product and price grid, a declaration, addresses, vehicle notes,
    /// signatures and photos.
    /// </summary>
    public class PDFTicketTranSingleCharge21 : PDFBase
    {
        /// <summary>
        /// The writer for this instance's document; the page events use the writer they are given.
        /// </summary>
        PdfWriter pdfWrite;
        BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Null until GeneratePDF assigns it. GenerateReportData reads it for the logo and the
        /// address block.
        /// </summary>
        CompanyInformation CompanyInfo = null;

        /// <summary>
        /// The Document constructor takes margins as left, right, top, bottom, so paddingRight goes
        /// third and paddingTop fourth. closeWriterOpen is copied to the writer's CloseStream. When
        /// it is true, closing the document also closes the MemoryStream.
        /// </summary>
        public PDFTicketTranSingleCharge21(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // The writer must be bound to the document before Open so that every element added
            // later is written into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The events are attached before the document opens, so the first page also gets its
            // header.
            pdfWrite.PageEvent = new itsEvents();

            // GeneratePDF keeps this value to decide whether the stream can still be rewound after
            // Close.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Returns the same MemoryStream the constructor made. If the writer closed it, the stream
        /// can no longer be read or positioned, though MemoryStream.ToArray still returns the
        /// bytes. An exception from the layout step passes straight through, and Close is never
        /// reached.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<TransactionPrintHelper.TransactionOut> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            CompanyInfo = compInfo;

            //2. Open the PDF Document
            PDFDocument.Open();

            //4. Add content to the document
            GenerateReportData(data);

            //5. Close the PDF document
            PDFDocument.Close();

            //6. Set the position of the buffer stream to the beginning
            if (CloseStream == false)
            {
                // Writing leaves Position at the end of the PDF bytes. Rewinding lets the caller
                // read from the start. The guard is needed because setting Position on a closed
                // MemoryStream throws ObjectDisposedException.
                DocumentMemoryStream.Position = 0;
            }

            //7. Return the buffer MemoryStream which holds the PDF file information
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Walks the list in order and writes one ticket per page. A new page is started only
        /// between tickets, so N tickets give N pages of content. A null list or a null CompanyInfo
        /// fails with a NullReferenceException, which is rethrown.
        /// </summary>
        void GenerateReportData(List<TransactionPrintHelper.TransactionOut> data)
        {
            try
            {
                // The logo is resolved once and the same Image object is drawn on every ticket
                // page.
                iTextSharp.text.Image logoImage = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                var cb = pdfWrite.DirectContent;
                ColumnText ct = new ColumnText(cb);

                //7. We will create an iTextSharp Table and add all the fields as done below.
                for (int c = 0; c != data.Count;)
                {
                    // The loop counter is advanced only at the bottom of the body, next to the
                    // page-break check.
                    TransactionPrintHelper.TransactionOut to = data[c];

                    if (logoImage != null)
                    {
                        // Absolute coordinates are in points from the bottom-left corner of the
                        // page. ScaleToFit keeps the aspect ratio inside a 150 by 412 box. The
                        // image goes on the direct content, so it does not push the flowing tables
                        // down.
                        logoImage.SetAbsolutePosition(440, 700);
                        logoImage.ScaleToFit(150, 412);
                        cb.AddImage(logoImage);
                    }
                    // A spacer paragraph is added ahead of the first table of each ticket.
                    PDFDocument.Add(new Paragraph("\r\r\r\r\r"));

                    // Four equal relative columns. Date and ticket number take one column each,
                    // and the company block spans the remaining two, completing the first row.
                    PdfPTable t = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    t.SetWidths(new float[] { 20, 20, 20, 20 });

                    //1-4
                    t.AddCell(new Phrase("Date: " + to.Date, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    t.AddCell(new Phrase("Ticket No: " + to.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    // Each optional part brings its own separator and is skipped when blank, so
                    // parts are paired per line. For example, Name "A", Address1 "1 St", Town "X"
                    // and Telephone "0" give "A\r\r\n1 St\r\nX\r\r\nTel: 0". A blank Address1 with
                    // a set Address2 puts ", Address2" on the name line.
                    string text = CompanyInfo.Name;
                    if (!string.IsNullOrWhiteSpace(CompanyInfo.Address1))
                    {
                        text += "\r\r\n" + CompanyInfo.Address1;
                    }
                    if (!string.IsNullOrWhiteSpace(CompanyInfo.Address2))
                    {
                        text += ", " + CompanyInfo.Address2;
                    }
                    if (!string.IsNullOrWhiteSpace(CompanyInfo.Address3))
                    {
                        text += "\r\n" + CompanyInfo.Address3;
                    }
                    if (!string.IsNullOrWhiteSpace(CompanyInfo.Address4))
                    {
                        text += ", " + CompanyInfo.Address4;
                    }
                    if (!string.IsNullOrWhiteSpace(CompanyInfo.Town))
                    {
                        text += "\r\n" + CompanyInfo.Town;
                    }
                    if (!string.IsNullOrWhiteSpace(CompanyInfo.Postcode))
                    {
                        text += ", " + CompanyInfo.Postcode;
                    }
                    if (!string.IsNullOrWhiteSpace(CompanyInfo.Telephone))
                    {
                        text += "\r\r\nTel: " + CompanyInfo.Telephone;
                    }
                    if (!string.IsNullOrWhiteSpace(CompanyInfo.Fax))
                    {
                        text += "  Fax: " + CompanyInfo.Fax;
                    }
                    if (!string.IsNullOrWhiteSpace(CompanyInfo.Website))
                    {
                        text += "\r\nWeb:" + CompanyInfo.Website;
                    }
                    // DefaultCell settings apply to every later AddCell on this table. They are
                    // reset straight after the company cell so that any further cell would not
                    // inherit the span and right alignment.
                    t.DefaultCell.Colspan = 2;
                    t.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    t.AddCell(new Phrase(text, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    t.DefaultCell.Colspan = 1;
                    t.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    PDFDocument.Add(t);
                    PDFDocument.Add(new Paragraph(" "));

                    //5-8
                    t = CreateTable(new float[] { 20, 20, 20 }, 4, 0, "none");
                    // Three equal columns. Twelve detail cells plus the three price cells make 15,
                    // which fills exactly five rows.
                    t.SetWidths(new float[] { 20, 20, 20 });

                    // Product, unit, outlet, EWC code, weights and notes come from the single
                    // TicketItem. The money totals below are summed over the TicketItems
                    // collection.
                    t.AddCell(new Phrase("Product: " + to.TicketItem.ProductCode + " " + to.TicketItem.ProductDesc, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    t.AddCell(new Phrase("Unit: " + to.TicketItem.UnitCode + " " + to.TicketItem.UnitDesc, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    t.AddCell(new Phrase("Outlet: " + to.TicketItem.OutletCode + " " + to.TicketItem.OutletName, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    t.AddCell(new Phrase("Customer Order No: " + to.CustOrderNo, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    t.AddCell(new Phrase("Cash Sale: " + (to.CashSale ? "Yes" : "No"), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    t.AddCell(new Phrase("EWC Code: " + to.TicketItem.EwcCode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    t.AddCell(new Phrase("Tare Weight: " + to.TicketItem.TareWeight.ToString(), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    t.AddCell(new Phrase("Gross Weight: " + to.TicketItem.GrossWeight.ToString(), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    t.AddCell(new Phrase("Net Weight: " + to.TicketItem.NetWeight.ToString(), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    t.AddCell(new Phrase("Sic Code: " + to.SicCode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    t.AddCell(new Phrase("Tip Ticket No: " + to.TipTicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    t.AddCell(new Phrase("Tip Outlet: " + to.TipOutletCode, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    //9-11
                    decimal? netValue = (from ti in to.TicketItems select ti.Net).Sum();
                    // LINQ Sum over decimal? skips null entries and returns 0, not null, for an
                    // empty sequence. For example, Net values 10 and null with Vat values 2 and
                    // 0.5 give net 10, VAT 2.5 and total 12.5. A null TicketItems collection
                    // throws.
                    decimal? vatValue = (from ti in to.TicketItems select ti.Vat).Sum();
                    decimal? sumValue = netValue + vatValue;

                    // The C format uses the current thread culture's currency symbol and decimals.
                    // The "Unit Price" cell shows the summed net of all items.
                    t.AddCell(new Phrase("Unit Price: " + string.Format("{0:C}", netValue), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    t.AddCell(new Phrase("VAT: " + string.Format("{0:C}", vatValue), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    t.AddCell(new Phrase("Total Price: " + string.Format("{0:C}", sumValue), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(t);
                    PDFDocument.Add(new Paragraph(" "));

                    //10
                    PdfPTable t10 = CreateTable(new float[] { 100 }, 4, 0, "none");
                    // A single full-width cell holding fixed declaration text.
                    t10.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(t10);
                    PDFDocument.Add(new Paragraph(" "));

                    //11-12
                    PdfPTable t11and12 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    t11and12.SetWidths(new float[] { 50, 50 });
                    t11and12.AddCell(new Phrase("Account Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    t11and12.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    // Seven fields are joined with line breaks. A null field formats as an empty
                    // string, so its line stays blank and both address columns keep the same line
                    // positions.
                    t11and12.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", to.AccountNo, to.AccountName, to.AccountAddressLine1, to.AccountAddressLine2, to.AccountAddressLine3, to.AccountAddressLine4, to.AccountPostcode), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    t11and12.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", to.CustomerAddressNo, to.CustomerAddressName, to.CustomerAddressLine1, to.CustomerAddressLine2, to.CustomerAddressLine3, to.CustomerAddressLine4, to.CustomerPostcode), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(t11and12);
                    PDFDocument.Add(new Paragraph(" "));

                    //13-16
                    PdfPTable t13to16 = CreateTable(new float[] { 100 }, 4, 0, "none");

                    // A one-column table, so each entry sits on its own full-width row.
                    t13to16.AddCell(new Paragraph("Vehicle: " + to.VehicleReg, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    t13to16.AddCell(new Paragraph("Driver: " + to.Driver, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    t13to16.AddCell(new Paragraph("Notes: " + to.TicketItem.Notes, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    t13to16.AddCell(new Paragraph("Short Notes: " + to.ShortNotes, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    t13to16.AddCell(new Paragraph("Directions: " + to.Directions, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(t13to16);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable t17and18 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    t17and18.SetWidths(new float[] { 50, 50 });

                    t17and18.AddCell(new Phrase("Signature 1: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    t17and18.AddCell(new Phrase("Signature 2: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                    // When a signature is missing, an empty phrase takes its place. This keeps the
                    // second row at two cells, so both columns line up.
                    if (to.FromEmployeeSignature != null)
                    {
                        t17and18.AddCell(iTextSharp.text.Image.GetInstance(to.FromEmployeeSignature, BaseColor.RED));
                    }
                    else
                    {
                        t17and18.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (to.FromOtherSignature != null)
                    {
                        t17and18.AddCell(iTextSharp.text.Image.GetInstance(to.FromOtherSignature, BaseColor.RED));
                    }
                    else
                    {
                        t17and18.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(t17and18);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable t19and20 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    t19and20.SetWidths(new float[] { 50, 50 });
                    t19and20.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    t19and20.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                    // Photos follow the same placeholder rule as the signatures, so both rows of
                    // this table are always complete.
                    if (to.Photo1 != null)
                    {
                        t19and20.AddCell(iTextSharp.text.Image.GetInstance(to.Photo1));
                    }
                    else
                    {
                        t19and20.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (to.Photo2 != null)
                    {
                        t19and20.AddCell(iTextSharp.text.Image.GetInstance(to.Photo2));
                    }
                    else
                    {
                        t19and20.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(t19and20);

                    // Breaking only when more tickets remain avoids a trailing blank page after
                    // the last ticket. Each NewPage also fires the end and start page events.
                    c++;

                    if (c != data.Count)
                    {
                        PDFDocument.NewPage();
                    }
                }
            }
            catch (Exception ex)
            {
                // The bare throw rethrows with the original stack trace, so GeneratePDF never
                // closes the document or returns a stream on failure.
                string x = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// iText calls OnStartPage as each page begins and OnEndPage as it finishes, so every
        /// ticket page gets a header and footer drawn with the writer passed in.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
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
