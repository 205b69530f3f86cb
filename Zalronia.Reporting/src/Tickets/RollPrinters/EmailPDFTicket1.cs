/*
 * Builds an A4 PDF weighbridge ticket in memory, writing one block per ticket: a header row, the
 * account and delivery addresses, a line-item table, signatures and any attached images. The
 * constructor ties a PdfWriter to the document and a MemoryStream and registers the nested
 * page-event handler. GeneratePDF must then be called once: it sets the shared ReportTitle, opens
 * the document, writes the ticket blocks, optionally calls SetupPrint, closes the document and
 * returns the stream. On every page the handler draws the logos and a coloured title bar, and on
 * page end it draws the footer text and a grey rule.
 */
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static FenbeNia.RollPrinterHelper;
using System.Drawing.Imaging;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// Renders a list of PdfTicket entries; the document and stream properties it fills are
    /// inherited from PDFBase.
    /// </summary>
    public class EmailPDFTicket1 : PDFBase
    {
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Kept after construction so GeneratePDF can pass the same writer to SetupPrint.
        /// </summary>
        PdfWriter pdfWrite;

        public EmailPDFTicket1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // The iTextSharp Document constructor takes margins as left, right, top, bottom, so
            // the arguments are passed in a different order from this constructor's parameters.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The page event is registered before the document is opened so that the header and
            // footer are drawn on the first page as well.
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            // When CloseStream is true, closing the document also closes DocumentMemoryStream.
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(List<PdfTicket> data, string printInteraction)
        {
            // The page-event handler reads ReportTitle without an instance, so it is shared state
            // and must be set before any page starts.
            ReportTitle = "Weighbridge Ticket";

            PDFDocument.Open();
            GenerateReportData(data);
            if (!string.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }
            PDFDocument.Close();
            // A closed MemoryStream throws if Position is set, so the stream is rewound only when
            // it was left open. This lets the caller read it from the start.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes one ticket block per entry in data. Any exception stops the loop and is passed
        /// on to the caller, and an empty list yields a document with only the page-event content.
        /// </summary>
        private void GenerateReportData(List<PdfTicket> data)
        {
            try
            {
                foreach (var row in data)
                {
                    PDFDocument.Add(new Paragraph(" "));

                    // The four equal relative widths give each column a quarter of the table
                    // width. The array length must match the column count.
                    PdfPTable tableHeader = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4, 0, "none");
                    tableHeader.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    tableHeader.AddCell(new Phrase("Vehicle: " + row.Vehicle, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    tableHeader.AddCell(new Phrase("Driver: " + row.Driver, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    tableHeader.AddCell(new Phrase("Ticket No: " + row.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    tableHeader.AddCell(new Phrase("Date:" + row.Date, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    PDFDocument.Add(tableHeader);

                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable tableAddress = CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                    tableAddress.SetWidths(new float[] { 50f, 50f });
                    tableAddress.AddCell(new Phrase("Account Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    tableAddress.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    // Missing address lines still produce their line breaks, so both address cells
                    // always span six lines.
                    tableAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", row.AccountName, row.AccountAddressLine1, row.AccountAddressLine2, row.AccountAddressLine3, row.AccountAddressLine4, row.AccountAddressPostcode), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    tableAddress.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", row.DeliveryAddressName, row.DeliveryAddressLine1, row.DeliveryAddressLine2, row.DeliveryAddressLine3, row.DeliveryAddressLine4, row.DeliveryAddressPostcode), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(tableAddress);

                    PDFDocument.Add(new Paragraph(" "));

                    // Nine equal widths give each column one ninth of the width. Cells fill left
                    // to right, so each group of nine AddCell calls below makes one complete row.
                    PdfPTable tableMain = CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f }, 4, 0, "none");
                    tableMain.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f });

                    Font tableFont = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);

                    tableMain.AddCell(new Paragraph("Product", tableFont));
                    tableMain.AddCell(new Paragraph("Unit", tableFont));
                    tableMain.AddCell(new Paragraph("Container", tableFont));
                    tableMain.AddCell(new Paragraph("Qty", tableFont));
                    tableMain.AddCell(new Paragraph("Tare", tableFont));
                    tableMain.AddCell(new Paragraph("Gross", tableFont));
                    tableMain.AddCell(new Paragraph("Net", tableFont));
                    tableMain.AddCell(new Paragraph("PPU", tableFont));
                    tableMain.AddCell(new Paragraph("Net Total", tableFont));
                    Font tableFont2 = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);

                    // Item rows are used when the ticket has at least one item. Otherwise the
                    // ticket's own fields fill a single row, so the table always has a header row
                    // and at least one data row.
                    if (row.TicketItems != null && row.TicketItems.Count() > 0)
                    {
                        foreach (var row22 in row.TicketItems)
                        {
                            tableMain.AddCell(new Paragraph(row22.Product, tableFont2));
                            tableMain.AddCell(new Paragraph(row22.Unit, tableFont2));
                            tableMain.AddCell(new Paragraph(row22.Container, tableFont2));
                            tableMain.AddCell(new Paragraph(row22.Quantity, tableFont2));
                            tableMain.AddCell(new Paragraph(row22.TareWeight, tableFont2));
                            tableMain.AddCell(new Paragraph(row22.GrossWeight, tableFont2));
                            tableMain.AddCell(new Paragraph(row22.NetWeight, tableFont2));
                            tableMain.AddCell(new Paragraph(row22.PPU, tableFont2));
                            tableMain.AddCell(new Paragraph(row22.TotalPrice, tableFont2));
                        }
                    }
                    else
                    {
                        tableMain.AddCell(new Paragraph(row.Product, tableFont2));
                        tableMain.AddCell(new Paragraph(row.Unit, tableFont2));
                        tableMain.AddCell(new Paragraph(row.Container, tableFont2));
                        tableMain.AddCell(new Paragraph(row.Quantity, tableFont2));
                        tableMain.AddCell(new Paragraph(row.TareWeight, tableFont2));
                        tableMain.AddCell(new Paragraph(row.GrossWeight, tableFont2));
                        tableMain.AddCell(new Paragraph(row.NetWeight, tableFont2));
                        tableMain.AddCell(new Paragraph(row.PPU, tableFont2));
                        tableMain.AddCell(new Paragraph(row.TotalPrice, tableFont2));
                    }

                    PDFDocument.Add(tableMain);

                    PDFDocument.Add(new Paragraph(" "));

                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable tableSignatures = CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                    tableSignatures.SetWidths(new float[] { 50f, 50f });
                    // Each label is written only when its signature exists; otherwise an empty
                    // cell keeps the two-column layout aligned.
                    if (row.OperatorSignature != null)
                    {
                        tableSignatures.AddCell(new Phrase("Operator Signature: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    }
                    else
                    {
                        tableSignatures.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (row.DriverSignature != null)
                    {
                        tableSignatures.AddCell(new Phrase("Driver Signature: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    }
                    else
                    {
                        tableSignatures.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    }

                    // DefaultCell settings apply only to cells added after this point, so the
                    // label row keeps its natural height and only the signature row is 100 points
                    // tall.
                    tableSignatures.DefaultCell.FixedHeight = 100;
                    if (row.OperatorSignature != null)
                    {
                        // The signature image is encoded as PNG before it is added to the table.
                        tableSignatures.AddCell(iTextSharp.text.Image.GetInstance(row.OperatorSignature, ImageFormat.Png));
                    }
                    else
                    {
                        tableSignatures.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (row.DriverSignature != null)
                    {
                        tableSignatures.AddCell(iTextSharp.text.Image.GetInstance(row.DriverSignature, ImageFormat.Png));
                    }
                    else
                    {
                        tableSignatures.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    PDFDocument.Add(tableSignatures);

                    // One column, so each attached image sits in its own row.
                    var tableImage = CreateTable(new float[] { 100f }, 10, 0, "none");

                    // The image table and the page break are added only when images exist. A
                    // ticket without images lets the next ticket continue on the same page.
                    if (row.AssociatedImagesRaw != null && row.AssociatedImagesRaw.Count > 0)
                    {
                        foreach (var img in row.AssociatedImagesRaw)
                        {
                            tableImage.AddCell(iTextSharp.text.Image.GetInstance(img));
                        }
                        PDFDocument.Add(tableImage);
                        PDFDocument.NewPage();
                    }
                }


            }
            catch (Exception ex)
            {
                var x = ex.Message;
                // Rethrows the original exception with its stack trace intact.
                throw;
            }
        }

        public class itsEvents : PdfPageEventHelper
        {
            /// Header of the page with client image and some text
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Each image load has its own empty catch, so a client image or logo that fails to
                // load is skipped without stopping the title bar or the rest of the page.
                try
                {
                    iTextSharp.text.Image ClientImage = iTextSharp.text.Image.GetInstance(new System.Uri(ReportClientImage.Url));
                    // Halves the image size; for example, 400 by 120 becomes 200 by 60. The
                    // position then places its top edge ReportClientImage.Top below the top
                    // margin.
                    ClientImage.ScaleAbsolute(ClientImage.Width / 2, ClientImage.Height / 2);
                    ClientImage.SetAbsolutePosition(document.Left + ReportClientImage.Left, document.Top - ClientImage.Height / 2 - ReportClientImage.Top);
                    document.Add(ClientImage);
                }
                catch
                {

                }

                try
                {
                    iTextSharp.text.Image Logo = iTextSharp.text.Image.GetInstance(new System.Uri(ReportInternalLogo.Url));
                    // The match is case-insensitive because of ToLower. Matching URLs get a
                    // smaller logo placed 10 points inside the right margin, with its top 10
                    // points below the top margin. Others are 200 by 40 and flush right, with
                    // their top 5 points down.
                    if (ReportInternalLogo.Url.ToLower().Contains("/fleeteye"))
                    {
                        Logo.ScaleAbsolute(85, 27);
                        Logo.SetAbsolutePosition(document.Right - 95, document.Top - 37);
                    }
                    else
                    {
                        Logo.ScaleAbsolute(200, 40);
                        Logo.SetAbsolutePosition(document.Right - 200, document.Top - 45);
                    }

                    document.Add(Logo);
                }
                catch
                {

                }

                /* title header bar */
                PdfPTable tableHeader = new PdfPTable(1);
                tableHeader.DefaultCell.Padding = 5;
                tableHeader.DefaultCell.PaddingTop = 2;
                tableHeader.SetWidths(new float[] { 100f });
                tableHeader.WidthPercentage = 100f;
                // On A4, which is 595 points wide, this gives 575 points, so writing at x = 10
                // leaves a 10-point gap on both sides.
                tableHeader.TotalWidth = document.PageSize.Width - 20.0f;
                tableHeader.DefaultCell.BorderWidth = 0;
                tableHeader.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#49a8d6");
                tableHeader.AddCell(new Phrase(ReportTitle, FontFactory.GetFont(FontFactory.HELVETICA, ReportTitleFontSize, Font.NORMAL, WebColors.GetRgbColor("#ffffff"))));
                // Writes only row 0, the title, at an absolute position 77 points below the page
                // top, independent of the document flow.
                tableHeader.WriteSelectedRows(0, 1, 10, document.PageSize.Top - 77, writer.DirectContent);

                Rectangle rect = new Rectangle(10, document.PageSize.Top - 102, document.PageSize.Right - 10, document.PageSize.Top - 101);
                // The blank lines push the body content below the logos and title bar.
                document.Add(new iTextSharp.text.Paragraph("\n\n\n\n\n"));
            }

            /// Footer of the page with creation date, copyright text and page count
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(20f, 10);
                // The base font is created on every page end and is not embedded; CP1252 limits
                // the footer to that character set.
                BaseFont baseFont = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                cb.SetFontAndSize(baseFont, 7);

                // Uses the time and current culture at render time, not any date from the tickets.
                cb.ShowText("Created : " + DateTime.Now.ToShortDateString());
                cb.EndText();

                PdfContentByte cb3 = writer.DirectContent;
                cb3.BeginText();
                cb3.SetTextMatrix(document.PageSize.Width - 60, 10);
                cb3.SetFontAndSize(baseFont, 7);
                int CurrentPageNumber = writer.PageNumber;
                cb3.ShowText("Page : " + writer.PageNumber);
                cb3.EndText();

                PdfContentByte cb2 = writer.DirectContent;
                cb2.BeginText();
                cb2.SetTextMatrix((document.PageSize.Width / 2) - 120, 10);
                cb2.SetFontAndSize(baseFont, 7);


                cb2.ShowText(CopyRightText);
                cb2.EndText();
                PdfAction action = new PdfAction(new Uri(CopyRightUrl));
                cb2.SetAction(action, document.PageSize.Width / 2 - 120, 5, document.PageSize.Width / 2 + 150, 15);

                // Top 25 and bottom 24 make a one-point-high light grey rule above the footer
                // text, 10 points in from each page edge.
                Rectangle rect = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
                rect.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(rect);
            }

        }
    }
}
