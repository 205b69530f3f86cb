/*
 * Builds an A4 PDF in memory with one ticket page for each TransactionOut. Each page is a stack of
 * tables: a header row, product and weight details, a fixed waste-hierarchy declaration, account
 * and delivery addresses, vehicle and notes, signatures, then photos followed by a company footer.
 * The constructor creates the document, writer and memory stream, and attaches itsEvents so that
 * header and footer rendering runs on every page. GeneratePDF stores the title and company
 * details, opens the document, lets GenerateReportData add all tickets, closes it and hands back
 * the stream, rewinding it only when the writer left it open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using iTextSharp.text.pdf;
using iTextSharp.text;
using static FenbeNia.Transactions.TransactionPrintHelper;
using FenbeNia;

namespace Zalronia.Reporting.Modules
{
    /// <summary>
    /// One Document, PdfWriter and MemoryStream are created in the constructor and reused by
    /// GeneratePDF, so the stream returned is the same object that was set up when the instance was
    /// built.
    /// </summary>
    public class PDFTicketTranSingleCharge18 : PDFBase
    {
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Set by GeneratePDF before any content is built. GenerateReportData reads it for every
        /// ticket's footer, so a null compInfo fails with NullReferenceException on the first
        /// ticket, and that exception is rethrown.
        /// </summary>
        private CompanyInformation CompanyInfo = null;
        public PDFTicketTranSingleCharge18(int paddingLeft,
                                           int paddingTop,
                                           int paddingRight,
                                           int paddingBottom,
                                           bool closeWriterOpen)
        {
            // Document takes its margins as left, right, top, bottom, so the arguments are
            // reordered from the parameter list. For example, (10, 20, 30, 40, ...) gives left 10,
            // right 30, top 20 and bottom 40.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance binds the writer to both the document and the stream. The page event is
            // attached here, before GeneratePDF opens the document, so the header and footer
            // callbacks apply to every page, the first one included.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            //Set page events for header and footer
            pdfWrite.PageEvent = new itsEvents();

            // When this flag is false, the writer leaves DocumentMemoryStream open after
            // Document.Close so the caller can rewind and read it. When it is true, the writer
            // closes the stream along with the document.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Call order matters here. CompanyInfo must be stored before GenerateReportData runs,
        /// because every ticket's footer is built from it.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<TransactionOut> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            CompanyInfo = compInfo;

            PDFDocument.Open();

            GenerateReportData(data);

            // Closing flushes the last page and finishes the PDF in the memory stream. If
            // CloseStream is true, the stream is closed at this point and its Position can no
            // longer be set, which is why the rewind is skipped in that case; ToArray still works
            // on a closed MemoryStream.
            PDFDocument.Close();
            if (!CloseStream)
            {
                // Rewinding lets the caller read the PDF from the first byte without seeking.
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        //Adds the content to the report

        private void GenerateReportData(List<TransactionOut> data)
        {
            try
            {
                // x indexes the current ticket, and the loop stops when x reaches data.Count. An
                // empty list adds no content, and a null list throws when Count is read.
                int x = 0;
                while (x != data.Count)
                {
                    var currentITem = data[x];

                    // Four equal columns of 20, so each takes a quarter of the width. Date and
                    // ticket number fill the first two cells and the two empty phrases complete
                    // the row, because PdfPTable does not render an incomplete last row.
                    PdfPTable tabContent = CreateTable(new float[] { 20.0f, 20.0f, 20.0f, 20.0f },4f, 0f, "none");
                    tabContent.SetWidths(new float[] { 20.0f, 20.0f, 20.0f, 20.0f });

                    tabContent.AddCell(new Phrase("Date: " + currentITem.Date.ToString(), 
                        FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    tabContent.AddCell(new Phrase("Ticket No: " + currentITem.TicketNo, 
                        FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    tabContent.AddCell(new Phrase("", 
                        FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    tabContent.AddCell(new Phrase("", 
                        FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    PDFDocument.Add(tabContent);

                    // A single-space paragraph between tables acts as vertical spacing. The same
                    // separator follows every table except the last one on the page.
                    PDFDocument.Add(new Paragraph(" "));

                    // Three equal columns filled with exactly twelve cells, giving four full rows:
                    // product/unit/outlet, order no/cash sale/EWC, tare/gross/net weight, then
                    // SIC/tip ticket/tip outlet. Adding or removing one cell leaves a partial row
                    // that will not print.
                    PdfPTable tabContent1 = CreateTable(new float[] { 20.0f, 20.0f, 20.0f }, 4f, 0f, "none");
                    tabContent1.SetWidths(new float[] { 20.0f,  20.0f, 20.0f});

                    // Each of the first three cells joins a TicketItem code and its name with a
                    // space.
                    tabContent1.AddCell(new Phrase("Product: " + currentITem.TicketItem.ProductCode + " " +
                        currentITem.TicketItem.ProductDesc,FontFactory.GetFont("Helvetica", 8, Font.NORMAL,
                                                    BaseColor.BLACK)));

                    tabContent1.AddCell(new Phrase("Unit: "+ currentITem.TicketItem.UnitCode + " " +
                        currentITem.TicketItem.UnitDesc, FontFactory.GetFont("Helvetica", 8, Font.NORMAL,
                                                    BaseColor.BLACK)));

                    tabContent1.AddCell(new Phrase("Outlet: "+ currentITem.TicketItem.OutletCode +
                        " " + currentITem.TicketItem.OutletName, FontFactory.GetFont("Helvetica", 8, Font.NORMAL,
                                                BaseColor.BLACK)));

                    tabContent1.AddCell(new Phrase("Customer Order No: " + currentITem.CustOrderNo,
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    tabContent1.AddCell(new Phrase("Cash Sale: " + (currentITem.CashSale ? "Yes" : "No"), 
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    tabContent1.AddCell(new Phrase("EWC Code: " + currentITem.TicketItem.EwcCode, 
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    tabContent1.AddCell(new Phrase("Tare Weight: " + currentITem.TicketItem.TareWeight.ToString(),
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    tabContent1.AddCell(new Phrase("Gross Weight: " +
                        currentITem.TicketItem.GrossWeight.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL,
                                                    BaseColor.BLACK)));

                    tabContent1.AddCell(new Phrase("Net Weight: " + currentITem.TicketItem.NetWeight.ToString(),
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    tabContent1.AddCell(new Phrase("Sic Code: " + currentITem.SicCode, FontFactory.GetFont("Helvetica", 8,
                        Font.NORMAL, BaseColor.BLACK)));

                    tabContent1.AddCell(new Phrase("Tip Ticket No: " + currentITem.TipTicketNo, 
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL,
                                                    BaseColor.BLACK)));

                    tabContent1.AddCell(new Phrase("Tip Outlet: " + currentITem.TipOutletCode, 
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL,
                                                    BaseColor.BLACK)));

                    PDFDocument.Add(tabContent1);

                    PDFDocument.Add(new Paragraph(" "));

                    // One full-width column holding the fixed waste-hierarchy declaration, which
                    // is printed on every ticket.
                    PdfPTable tabContent2 = CreateTable(new float[] {100f }, 4f, 0f, "none");
                    tabContent2.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required "
                        +"by regulations 12 of the waste (England and Wales ) Regulations 2011’", 
                        FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(tabContent2);

                    PDFDocument.Add(new Paragraph(" "));

                    // Two equal columns: the headings form the first row, and the account and
                    // delivery address blocks sit side by side in the second.
                    PdfPTable tabContent3 = CreateTable(new float[] {50.00f, 50.00f}, 4f, 0f, "none");
                    tabContent3.SetWidths(new float[] { 50.0f,  50.0f});
                    tabContent3.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD,
                                                BaseColor.BLACK)));

                    tabContent3.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD,
                                                BaseColor.BLACK)));

                    // Seven values joined by line breaks, so each address block always takes seven
                    // lines. string.Format renders a null field as an empty string, which leaves a
                    // blank line rather than failing.
                    tabContent3.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", currentITem.AccountNo, 
                        currentITem.AccountName,  currentITem.AccountAddressLine1,currentITem.AccountAddressLine2 
                        ,currentITem.AccountAddressLine3, currentITem.AccountAddressLine4,currentITem.AccountPostcode), 
                        FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    tabContent3.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                        currentITem.CustomerAddressNo,
                        currentITem.CustomerAddressName, currentITem.CustomerAddressLine1,
                        currentITem.CustomerAddressLine2, currentITem.CustomerAddressLine3,
                        currentITem.CustomerAddressLine4, currentITem.CustomerPostcode), FontFactory.GetFont("Helvetica", 9,
                                                    Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(tabContent3);

                    PDFDocument.Add(new Paragraph(" "));


                    // A single column gives each of the five labelled values its own row. Notes is
                    // read from TicketItem, while the other four values come from the transaction
                    // itself.
                    PdfPTable tabContent4 = CreateTable(new float[] { 100f }, 4f, 0f, "none");
                    tabContent4.AddCell(new Paragraph("Vehicle: " + currentITem.VehicleReg, FontFactory.GetFont("Helvetica", 9,
                                                    Font.NORMAL, BaseColor.BLACK)));

                     tabContent4.AddCell(new Paragraph("Driver: " + currentITem.Driver, FontFactory.GetFont("Helvetica", 9, 
                                                    Font.NORMAL, BaseColor.BLACK)));

                     tabContent4.AddCell(new Paragraph("Notes: " + currentITem.TicketItem.Notes, FontFactory.GetFont("Helvetica",
                         9, Font.NORMAL, BaseColor.BLACK)));

                     tabContent4.AddCell(new Paragraph("Short Notes: " + currentITem.ShortNotes, FontFactory.GetFont("Helvetica", 
                         9, Font.NORMAL, BaseColor.BLACK)));

                     tabContent4.AddCell(new Paragraph("Directions: " + currentITem.Directions, FontFactory.GetFont("Helvetica", 
                         9, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(tabContent4);

                    PDFDocument.Add(new Paragraph(" "));


                    PdfPTable tabContent5 = CreateTable(new float[] { 50.00f, 50.00f }, 4f, 0f, "none");
                    tabContent5.SetWidths(new float[] { 50.0f, 50.0f });
                    // The labels form the first row and the two signature images form the second.
                    tabContent5.AddCell(new Phrase("Signature 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tabContent5.AddCell(new Phrase("Signature 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    // A null signature is replaced by an empty phrase so the second row still gets
                    // two cells and the grid stays aligned.
                    if (currentITem.FromEmployeeSignature != null)
                    {
                        tabContent5.AddCell(iTextSharp.text.Image.GetInstance(currentITem.FromEmployeeSignature, BaseColor.RED));
                    }
                    else
                    {
                        tabContent5.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (currentITem.FromOtherSignature != null)
                    {
                        tabContent5.AddCell(iTextSharp.text.Image.GetInstance(currentITem.FromOtherSignature, BaseColor.RED));
                    }
                    else
                    {
                        tabContent5.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(tabContent5);

                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable tabContent6 = CreateTable(new float[] { 50.00f, 50.00f }, 4f, 0f, "none");
                    tabContent6.SetWidths(new float[] { 50.0f, 50.0f });
                    tabContent6.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tabContent6.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    // Photos are added without the colour argument used for the signatures. A null
                    // photo becomes an empty cell to keep both columns filled.
                    if (currentITem.Photo1 != null)
                    {
                        tabContent6.AddCell(iTextSharp.text.Image.GetInstance(currentITem.Photo1));
                    }
                    else
                    {
                        tabContent6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (currentITem.Photo2 != null)
                    {
                        tabContent6.AddCell(iTextSharp.text.Image.GetInstance(currentITem.Photo2));
                    }
                    else
                    {
                        tabContent6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    //Footer Fields

                    string footerText = "\r\r\r\r\r" + CompanyInfo.Name + ". Company Registration: " + CompanyInfo.LicenceNo +
                "  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11\r";
                    // The footer string begins with five carriage returns that add blank lines
                    // above the text, and one carriage return separates the registration line from
                    // the permit line. It is rebuilt from CompanyInfo for every ticket.
                    footerText += "Environmental Permit number: " + CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: "
                        + CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency";

                    PdfPCell pdfCell = new PdfPCell(new Phrase(footerText, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    // Colspan 2 makes the footer a single cell across both photo columns, which
                    // completes the table's third row so that it is rendered.
                    pdfCell.Colspan = 2;
                    pdfCell.Border = 0;
                    pdfCell.HorizontalAlignment = Element.ALIGN_CENTER; //0=Left, 1=Centre, 2=Right

                    tabContent6.AddCell(pdfCell);
                    // The footer is part of the photo table, so it prints directly after the
                    // photos on each ticket page and is separate from the page-event footer.
                    PDFDocument.Add(tabContent6);

                    // NewPage is called only between tickets, so no blank page follows the last
                    // one. For three tickets, it runs after the first and after the second.
                    x = x + 1;
                    if (x != data.Count)
                    {
                        PDFDocument.NewPage();
                    }   
                }

            }
            catch (Exception ex)
            {
                // The bare throw keeps the original exception and stack trace for the caller;
                // nothing in this catch closes the document.
                string error = ex.Message;
                throw;
            }
        }

 

        #region ITextEvents
        // Page events that render the header and footer
        public class itsEvents : PdfPageEventHelper
        {
            //Page Evet to append header
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Runs at the start of every page, including the pages begun by NewPage between
                // tickets.
                RenderHeader(document, writer);
            }

            /// <summary>
            /// Runs whenever a page is finished, including the final page during Document.Close, so
            /// every page also gets the footer from RenderFooter.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
        #endregion
    }
}
