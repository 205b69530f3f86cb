/*
 * Builds a PDF of skip job tickets with iTextSharp into an in-memory stream, one ticket block for
 * each SkipJobDetails item. The constructor binds an A4 document to a PdfWriter over a
 * MemoryStream and attaches page events that draw the PDFBase header and footer. GeneratePDF
 * stores the title and company information, opens the document, lets GenerateReportData add every
 * ticket's tables, and then closes it. The company information is state shared between the two
 * methods, so it must be set before any ticket is built.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using FenbeNia;

using static FenbeNia.SkipJobHelper;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    /// <summary>
    /// Each instance owns one Document and one MemoryStream, both created in its constructor.
    /// GeneratePDF opens and then closes that document, so an instance serves a single GeneratePDF
    /// call.
    /// </summary>
    public class PDFSkipTicket18 : PDFBase
    {
        /// <summary>
        /// The writer of this instance's document.
        /// </summary>
        PdfWriter pdfWrite;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Null until GeneratePDF sets it. GenerateReportData reads the logo URL and the
        /// registration details from it.
        /// </summary>
        CompanyInformation CompanyInfo = null;
        /// <summary>
        /// iText's Document constructor takes margins in the order left, right, top, bottom, so the
        /// padding arguments are reordered to match. closeWriterOpen goes to CloseStream and then
        /// to the writer: true lets the writer close the MemoryStream when the document closes, and
        /// false leaves the stream open for reading.
        /// </summary>
        public PDFSkipTicket18(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            // GetInstance ties the writer to the document, so every element added to PDFDocument
            // is written into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The events are registered before the document opens, so the header and footer are
            // drawn on every page, including the first.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }
        /// <summary>
        /// The steps run in a fixed order: the state is stored, the document is opened, all tickets
        /// are added, and the document is closed, which writes the finished PDF into
        /// DocumentMemoryStream.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobDetails> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            CompanyInfo = compInfo;
            PDFDocument.Open();

            GenerateReportData(data);

            PDFDocument.Close();

            // A stream that is still open is rewound so the caller reads the PDF from its first
            // byte. A closed MemoryStream cannot be repositioned, but its bytes can still be read
            // with ToArray.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }
        //Build data for each SO
        private void GenerateReportData(List<SkipJobDetails> data)
        {
            // Any exception thrown while building a ticket is passed on to the caller.
            try
            {
                // The logo is fetched once, and the same Image is reused in every ticket's header.
                Image logoImage = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                // Each item produces a full ticket: a run of tables separated by blank paragraphs.
                // No page break is forced between tickets here, and an empty list adds no ticket
                // content.
                foreach (var so in data)
                {
                    // Four equal relative widths of 20 give each column a quarter of the width.
                    // Each four-column table here gets exactly four cells per row, because
                    // PdfPTable leaves out a row whose cells are not all supplied. This is why
                    // placeholder cells appear below.
                    PdfPTable tableHeader = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    tableHeader.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    tableHeader.AddCell(new Phrase("Type: " + so.Type, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tableHeader.AddCell(new Phrase("Order No: " + so.OrderNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tableHeader.AddCell(new Phrase("Ticket No: " + so.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tableHeader.AddCell(logoImage);
                    PDFDocument.Add(tableHeader);
                    PDFDocument.Add(new Paragraph(" "));

                    // This 7-point regular font is shared by most body cells. The headings,
                    // addresses and signature names use 9 point.
                    Font cellFonts = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                    PdfPTable table_1 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    table_1.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    table_1.AddCell(new Phrase("Cash Sale: " + (so.CashSale ? "Yes" : "No"), cellFonts));
                    table_1.AddCell(new Phrase("Date: " + so.Date, cellFonts));
                    // A null IsProductExchange is treated like false. For an exchange, the value
                    // "getfromproddesc" selects the Product text. Otherwise the cell shows the old
                    // and new codes: for example, "A1" and "B2" give "Product: A1 for B2".
                    if (so.IsProductExchange.HasValue && so.IsProductExchange.Value)
                    {
                        if (so.TempPEProduct == "getfromproddesc")
                        {
                            table_1.AddCell(new Phrase("Product: " + so.Product, cellFonts));
                        }
                        else
                        {
                            table_1.AddCell(new Phrase("Product: " + so.TempPEOriginalProductCode + " for " + so.ProductCode, cellFonts));
                        }
                    }
                    else
                    {
                        table_1.AddCell(new Phrase("Product: " + so.ProductCode, cellFonts));
                    }
                    table_1.AddCell(new Phrase("Customer Order No: " + so.CustomerOrderNo, cellFonts));
                    PDFDocument.Add(table_1);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table_2 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    table_2.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    table_2.AddCell(new Phrase("Time On Site: " + so.TimeOnSite, cellFonts));
                    table_2.AddCell(new Phrase("Time Start: " + so.TimeStart, cellFonts));
                    table_2.AddCell(new Phrase("Time Stop: " + so.TimeStop, cellFonts));
                    table_2.AddCell(new Phrase("Time Complete: " + so.TimeComplete, cellFonts));
                    PDFDocument.Add(table_2);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table_3 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    table_3.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    // Waiting time is shown only when the text is present and is not "false" in
                    // any letter case. Convert.ToBoolean accepts "true" in any case, so "True"
                    // prints Yes, and other text throws FormatException. An empty charge prints 0;
                    // otherwise the charge is parsed with the current culture, so "12.50" prints
                    // 12.50 under an English culture.
                    if (!string.IsNullOrEmpty(so.WaitingTime) && so.WaitingTime.ToLower() != "false")
                    {
                        table_3.AddCell(new Phrase("Waiting Time: " + (Convert.ToBoolean(so.WaitingTime) ? "Yes" : "No"), cellFonts));
                        table_3.AddCell(new Phrase("Waiting Time Charge: " + (string.IsNullOrEmpty(so.WaitingTimeCharge) ? 0m : Convert.ToDecimal(so.WaitingTimeCharge)).ToString(), cellFonts));
                    }
                    else
                    {
                        // Two blank cells keep the row at four cells, so the waste type cells
                        // still print.
                        table_3.AddCell(new Phrase(" ", cellFonts));
                        table_3.AddCell(new Phrase(" ", cellFonts));
                    }
                    table_3.AddCell(new Phrase("Waste Type Code/Confirmed:", cellFonts));
                    table_3.AddCell(new Phrase(so.WasteTypeConfCode + "/" + so.WasteTypeConfDesc, cellFonts));
                    PDFDocument.Add(table_3);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table_4 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    table_4.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    // An empty ParkingTicket prints No without being parsed. An empty
                    // ParkingTicketValue prints 0, in the same way as the waiting time charge.
                    table_4.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(so.ParkingTicket) ? (Convert.ToBoolean(so.ParkingTicket) ? "Yes" : "No") : "No"), cellFonts));
                    table_4.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(so.ParkingTicketValue) ? 0m : Convert.ToDecimal(so.ParkingTicketValue)).ToString(), cellFonts));
                    table_4.AddCell(new Phrase("Cancelled: " + (so.Cancelled ? "Yes" : "No"), cellFonts));
                    table_4.AddCell(new Phrase("Cancelled Reason: " + so.CancelledReason, cellFonts));
                    PDFDocument.Add(table_4);
                    PDFDocument.Add(new Paragraph(" "));

                    string skipColNo = so.SkipCollectedNo;
                    string skipDelNo = so.SkipDeliveredNo;

                    // The skip numbers table is added only when at least one of the two numbers is
                    // present. The two empty cells complete its four-column row.
                    if (!string.IsNullOrEmpty(skipColNo) || !string.IsNullOrEmpty(skipDelNo))
                    {
                        PdfPTable skipsTable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                        skipsTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                        skipsTable.AddCell(new Phrase("Skip Col No: " + skipColNo, cellFonts));
                        skipsTable.AddCell(new Phrase("Skip Del No: " + skipDelNo, cellFonts));
                        skipsTable.AddCell(new Phrase("", cellFonts));
                        skipsTable.AddCell(new Phrase("", cellFonts));
                        PDFDocument.Add(skipsTable);
                        PDFDocument.Add(new Paragraph(" "));
                    }

                    PdfPTable table_5 = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    table_5.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    table_5.AddCell(new Phrase("SIC Code: " + so.SICCode, cellFonts));
                    table_5.AddCell(new Phrase("EWC Code: " + so.WasteTypeEWCCode, cellFonts));
                    // A DefaultCell.Colspan of 2 makes the disposal site cell span the last two
                    // columns, so the row adds up to four columns.
                    table_5.DefaultCell.Colspan = 2;
                    table_5.AddCell(new Phrase("Disposal Site: " + so.TipOutletName, cellFonts));
                    PDFDocument.Add(table_5);
                    PDFDocument.Add(new Paragraph(" "));

                    // A single column of width 100 lets the declaration run across the full table
                    // width.
                    PdfPTable table_6 = PDFBase.CreateTable(new float[] { 100f }, 4f, 0f, "none");
                    table_6.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", cellFonts));
                    PDFDocument.Add(table_6);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table_7 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    table_7.SetWidths(new float[] { 50f, 50f });
                    table_7.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table_7.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // The address parts are joined with newlines inside one cell. A null part
                    // becomes an empty line, so the account block keeps six lines and the delivery
                    // block keeps seven.
                    table_7.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", so.AccountName, so.AccountAddressLine1, so.AccountAddressLine2, so.AccountAddressLine3, so.AccountAddressLine4, so.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    table_7.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", so.DelliveryAddressNo, so.DeliveryAddressName, so.DeliveryAddressLine1, so.DeliveryAddressLine2, so.DeliveryAddressLine3, so.DeliveryAddressLine4, so.DeliveryAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(table_7);
                    PDFDocument.Add(new Paragraph(" "));

                    // Each cell in this one-column table becomes its own row. The vehicle, the
                    // driver, a blank spacer and, for cash sales, the three payment lines stack
                    // vertically.
                    PdfPTable table_8 = PDFBase.CreateTable(new float[] { 100f }, 4f, 0f, "none");
                    table_8.AddCell(new Paragraph("Vehicle: " + so.Vehicle, cellFonts));
                    table_8.AddCell(new Paragraph("Driver: " + so.Driver, cellFonts));
                    table_8.AddCell(new Paragraph(" "));
                    if (so.CashSale)
                    {
                        // {0:C} uses the current culture's currency format, while a missing amount
                        // prints the fixed text £0.00.
                        table_8.AddCell(new Phrase("Net: " + (so.PaymentAmount.HasValue ? string.Format("{0:C}", so.PaymentAmount) : "£0.00"), cellFonts));
                        table_8.AddCell(new Phrase("VAT: " + (so.PaymentVAT.HasValue ? string.Format("{0:C}", so.PaymentVAT) : "£0.00"), cellFonts));
                        table_8.AddCell(new Phrase("Total: " + (so.PaymentTotal.HasValue ? string.Format("{0:C}", so.PaymentTotal) : "£0.00"), cellFonts));
                    }
                    PDFDocument.Add(table_8);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table_9 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    table_9.SetWidths(new float[] { 50f, 50f });
                    table_9.AddCell(new Phrase("Customer: " + so.CustomerSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    table_9.AddCell(new Phrase("Driver: " + so.DriverSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    // Signatures are converted as PNG images for the PDF. A missing signature gets
                    // an empty cell, so the two-column row stays complete and the other signature
                    // still prints.
                    if (so.PdfCustomerSignature != null)
                    {
                        table_9.AddCell(Image.GetInstance(so.PdfCustomerSignature, ImageFormat.Png));
                    }
                    else
                    {
                        table_9.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (so.PdfDriverSignature != null)
                    {
                        table_9.AddCell(Image.GetInstance(so.PdfDriverSignature, ImageFormat.Png));
                    }
                    else
                    {
                        table_9.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    PDFDocument.Add(table_9);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable footerTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    footerTable.SetWidths(new float[] { 50f, 50f });
                    footerTable.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    footerTable.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    // The photos follow the same rule as the signatures: an image when present,
                    // and an empty cell otherwise, to keep the row whole.
                    if (so.PdfPhoto1 != null)
                    {
                        footerTable.AddCell(Image.GetInstance(so.PdfPhoto1, ImageFormat.Png));
                    }
                    else
                    {
                        footerTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (so.PdfPhoto2 != null)
                    {
                        footerTable.AddCell(Image.GetInstance(so.PdfPhoto2, ImageFormat.Png));
                    }
                    else
                    {
                        footerTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    // Company details form a closing block. The leading carriage returns add blank
                    // lines above it, and the \r at the end of this line starts the permit details
                    // on a new line.
                    string staticData = "\r\r\r\r\r" + CompanyInfo.Name + ". Company Registration: " + CompanyInfo.LicenceNo + "  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11\r";
                    staticData += "Environmental Permit number: " + CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: " + CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency";

                    // An explicit cell is used so that the colspan of 2, the missing border and
                    // the centring apply to this cell alone, not to the table's DefaultCell.
                    // Spanning both columns completes the table's last row.
                    PdfPCell cell = new PdfPCell(new Phrase(staticData, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    cell.Colspan = 2;
                    cell.Border = 0;
                    cell.HorizontalAlignment = Element.ALIGN_CENTER;
                    footerTable.AddCell(cell);

                    PDFDocument.Add(footerTable);
                }
            }
            catch (Exception err)
            {
                string message = err.Message;
                throw;
            }
        }
        /// <summary>
        /// This handler is attached in the constructor, and iText calls it as each page begins and
        /// ends.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// The header, like the footer below, uses the writer passed to the event.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderHeader(document, writer);
            }

            /// <summary>
            /// Runs as each page is finished, so the shared footer is drawn on every page after
            /// that page's content.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
