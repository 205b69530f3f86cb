using FenbeNia;
using static FenbeNia.RollPrinterHelper;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class EmailPDFTicket6 : PDFBase
    {
        private PdfWriter pdfWrite;

        private CompanyInformation Sender;

        private BaseColor textColor = BaseColor.BLACK;

        private Font _font1 = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

        private Font _font1Bold = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);

        private Font _font1BoldRed = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.RED);

        private Font _font1BoldGrey = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.GRAY);

        private Font _font2 = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// headerFont and valueFont are the 3-point fonts used by AddKeyValue for the key and value
        /// cells.
        /// </summary>
        private Font headerFont = FontFactory.GetFont("Helvetica", 3, Font.BOLD, BaseColor.BLACK);

        private Font valueFont = FontFactory.GetFont("Helvetica", 3, Font.NORMAL, BaseColor.BLACK);

        private Font textFont = FontFactory.GetFont("Helvetica", 3, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// The padding values become page margins. Document takes them in the order left, right,
        /// top, bottom, so paddingRight is passed before paddingTop.
        /// </summary>
        public EmailPDFTicket6(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            this.PDFDocument = new Document(PageSize.A4, (float)paddingLeft, (float)paddingRight, (float)paddingTop, (float)paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            // Each instance holds its own writer, and the page events draw through the writer
            // they receive.
            this.pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            this.pdfWrite.PageEvent = new EmailPDFTicket6.itsEvents();
            // With CloseStream false the writer leaves the MemoryStream open when the document
            // closes, which lets GeneratePDF rewind it for the caller.
            this.CloseStream = closeWriterOpen;
            this.pdfWrite.CloseStream = this.CloseStream;
        }

        /// <summary>
        /// Open, fill and Close must run in this order on one instance. Opening the document
        /// triggers page events, and adding content after Close is not possible.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, CompanyInformation sender)
        {
            // These static values are set before Open because OnStartPage reads them to draw the
            // first page's header.
            PDFBase.ReportTitle = "Weighbridge Ticket";
            PDFBase.ReportClientImage.Url = sender.ImgTicketUrl;
            this.Sender = sender;
            this.PDFDocument.Open();
            this.GenerateReportData(data);
            this.PDFDocument.Close();
            // When CloseStream is true the writer has already closed the stream, so it is not
            // rewound. The caller can still read the bytes with ToArray, since a closed
            // MemoryStream keeps its buffer.
            if (!this.CloseStream)
            {
                this.DocumentMemoryStream.Position = (long)0;
            }
            return this.DocumentMemoryStream;
        }

        private void GenerateReportData(List<PdfTicket> data)
        {
            try
            {
                // Header, address and cash-job details all come from the first ticket; only the
                // product rows use every entry in the list. An empty list makes this null, and the
                // resulting exception is passed on to the caller.
                PdfTicket pdfTicket = data.FirstOrDefault<PdfTicket>();
                // A blank paragraph adds space under the header that the page event wrote at the
                // top of the page.
                this.PDFDocument.Add(new Paragraph(" "));
                PdfPTable pdfPTable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                float[] numArray = new float[] { 20f, 20f, 20f, 20f };
                // Four equal relative widths give each header cell a quarter of the table width.
                pdfPTable.SetWidths(numArray);
                // This reads the same first ticket as pdfTicket.
                pdfPTable.AddCell(new Phrase(string.Concat("Vehicle: ", data.FirstOrDefault<PdfTicket>().Vehicle), FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                pdfPTable.AddCell(new Phrase(string.Concat("Driver: ", pdfTicket.Driver), FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                pdfPTable.AddCell(new Phrase(string.Concat("Ticket No: ", pdfTicket.TicketNo), FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                pdfPTable.AddCell(new Phrase(string.Concat("Date:", pdfTicket.GrossWeightDateTime.ToString()), FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                this.PDFDocument.Add(pdfPTable);
                this.PDFDocument.Add(new Paragraph(" "));
                PdfPTable pdfPTable1 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                float[] numArray1 = new float[] { 50f, 50f };
                pdfPTable1.SetWidths(numArray1);
                pdfPTable1.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                pdfPTable1.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK)));
                // string.Format writes a null address line as an empty string, so a missing line
                // shows as a blank line and the block always keeps six lines.
                pdfPTable1.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", new object[] { pdfTicket.AccountName, pdfTicket.AccountAddressLine1, pdfTicket.AccountAddressLine2, pdfTicket.AccountAddressLine3, pdfTicket.AccountAddressLine4, pdfTicket.AccountAddressPostcode }), FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK)));
                pdfPTable1.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", new object[] { pdfTicket.DeliveryAddressName, pdfTicket.DeliveryAddressLine1, pdfTicket.DeliveryAddressLine2, pdfTicket.DeliveryAddressLine3, pdfTicket.DeliveryAddressLine4, pdfTicket.DeliveryAddressPostcode }), FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK)));
                this.PDFDocument.Add(pdfPTable1);
                this.PDFDocument.Add(new Paragraph(" "));
                // Only the first ticket's IsCashJob flag sets the column count, with null treated
                // as false. Cash jobs get nine columns, adding PPU and Net Total, and other jobs
                // get seven.
                PdfPTable pdfPTable2 = (!pdfTicket.IsCashJob.GetValueOrDefault() ? PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f }, 4f, 0f, "none") : PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f }, 4f, 0f, "none"));
                if (!pdfTicket.IsCashJob.GetValueOrDefault())
                {
                    float[] numArray2 = new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f };
                    pdfPTable2.SetWidths(numArray2);
                }
                else
                {
                    float[] numArray3 = new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f };
                    pdfPTable2.SetWidths(numArray3);
                }
                Font font = FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK);
                pdfPTable2.AddCell(new Paragraph("Product", font));
                pdfPTable2.AddCell(new Paragraph("Unit", font));
                pdfPTable2.AddCell(new Paragraph("Container", font));
                pdfPTable2.AddCell(new Paragraph("Qty", font));
                pdfPTable2.AddCell(new Paragraph("Tare", font));
                pdfPTable2.AddCell(new Paragraph("Gross", font));
                pdfPTable2.AddCell(new Paragraph("Net", font));
                // The extra header cells are added under the same flag that chose nine columns, so
                // the header row fills exactly one row.
                if (pdfTicket.IsCashJob.GetValueOrDefault())
                {
                    pdfPTable2.AddCell(new Paragraph("PPU", font));
                    pdfPTable2.AddCell(new Paragraph("Net Total", font));
                }
                Font font1 = FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK);
                // PdfPTable fills cells row by row, so each ticket contributes exactly one full
                // row. For example, three tickets on a cash job give 9 header cells plus 27 data
                // cells, which makes four rows.
                foreach (PdfTicket pdfTicket1 in data)
                {
                    pdfPTable2.AddCell(new Paragraph(pdfTicket1.ProductDescription, font1));
                    pdfPTable2.AddCell(new Paragraph(pdfTicket1.UnitOfSaleDesc, font1));
                    pdfPTable2.AddCell(new Paragraph(pdfTicket1.Container, font1));
                    pdfPTable2.AddCell(new Paragraph(pdfTicket1.Quantity, font1));
                    pdfPTable2.AddCell(new Paragraph(pdfTicket1.TareWeight, font1));
                    pdfPTable2.AddCell(new Paragraph(pdfTicket1.GrossWeight, font1));
                    pdfPTable2.AddCell(new Paragraph(pdfTicket1.NetWeight, font1));
                    // This tests the first ticket's flag, not the current one's, so every row
                    // matches the column count chosen at the top. A ticket with a different flag
                    // still gets the same number of cells.
                    if (pdfTicket.IsCashJob.GetValueOrDefault())
                    {
                        pdfPTable2.AddCell(new Paragraph(pdfTicket1.PPU, font1));
                        pdfPTable2.AddCell(new Paragraph(pdfTicket1.TotalPrice, font1));
                    }
                }
                this.PDFDocument.Add(pdfPTable2);
                this.PDFDocument.Add(new Paragraph(" "));
                this.PDFDocument.Add(new Paragraph(" "));
                PdfPTable pdfPTable3 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                float[] numArray4 = new float[] { 50f, 50f };
                pdfPTable3.SetWidths(numArray4);
                // An empty phrase fills the cell when a signature is missing, so the label row
                // always has two cells and stays aligned with the image row below.
                if (pdfTicket.OperatorSignature != null)
                {
                    pdfPTable3.AddCell(new Phrase("Operator Signature: ", FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK)));
                }
                else
                {
                    pdfPTable3.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK)));
                }
                if (pdfTicket.DriverSignature != null)
                {
                    pdfPTable3.AddCell(new Phrase("Driver Signature: ", FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK)));
                }
                else
                {
                    pdfPTable3.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK)));
                }
                // DefaultCell settings apply only to cells added after this point. So the labels
                // keep their natural height and only the signature row is 100 points tall.
                pdfPTable3.DefaultCell.FixedHeight = 100f;
                if (pdfTicket.OperatorSignature != null)
                {
                    // White, the colour of the page, is put where the signature image is
                    // transparent.
                    Image instance = Image.GetInstance(pdfTicket.OperatorSignature, BaseColor.WHITE);
                    pdfPTable3.AddCell(instance);
                }
                else
                {
                    // An empty cell keeps the operator column present when there is no signature
                    // image.
                    pdfPTable3.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }
                if (pdfTicket.DriverSignature != null)
                {
                    Image image = Image.GetInstance(pdfTicket.DriverSignature, BaseColor.WHITE);
                    pdfPTable3.AddCell(image);
                }
                else
                {
                    pdfPTable3.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK)));
                }
                this.PDFDocument.Add(pdfPTable3);
                // A single full-width column with 10-point spacing, so each attached image gets
                // its own row.
                PdfPTable pdfPTable4 = PDFBase.CreateTable(new float[] { 100f }, 10f, 0f, "none");
                // A null or empty image list skips this table and the extra page break entirely.
                if (pdfTicket.AssociatedImagesRaw != null && pdfTicket.AssociatedImagesRaw.Count > 0)
                {
                    foreach (byte[] associatedImagesRaw in pdfTicket.AssociatedImagesRaw)
                    {
                        // Unlike the signatures, these images are read from their raw bytes
                        // without a replacement colour for transparent areas.
                        Image instance1 = Image.GetInstance(associatedImagesRaw);
                        pdfPTable4.AddCell(instance1);
                    }
                    this.PDFDocument.Add(pdfPTable4);
                    this.PDFDocument.NewPage();
                }
            }
            catch (Exception)
            {
                // throw without an argument re-raises the original exception with its stack trace
                // intact.
                throw;
            }
        }

        /// <summary>
        /// Returns a two-column key and value table at 98% of the page width, both cells
        /// left-aligned. The caller must add it to the document.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable pdfPTable = PDFBase.CreateTable(new float[] { keyWidth, valueWidth }, 2f, 0f, "none");
            pdfPTable.WidthPercentage = 98f;
            float[] numArray = new float[] { keyWidth, valueWidth };
            pdfPTable.SetWidths(numArray);
            pdfPTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            pdfPTable.AddCell(new Phrase(key, this.headerFont));
            pdfPTable.AddCell(new Phrase(value, this.valueFont));
            return pdfPTable;
        }

        /// <summary>
        /// Page events that draw outside the normal flow. They read only static PDFBase values and
        /// the writer and document passed in, so one handler needs no state of its own.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Each logo is loaded from its URL inside its own try block. A missing, malformed or
            /// unreachable URL, including a null one that makes new Uri throw, only leaves that
            /// logo out, and the title band is still drawn.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                Image instance;
                try
                {
                    instance = Image.GetInstance(new Uri(PDFBase.ReportClientImage.Url));
                    // The client image is drawn at half its natural size. Its top edge is placed
                    // ReportClientImage.Top points below the document's top margin, offset from
                    // the left margin by ReportClientImage.Left.
                    instance.ScaleAbsolute(instance.Width / 2f, instance.Height / 2f);
                    instance.SetAbsolutePosition(document.Left + PDFBase.ReportClientImage.Left, document.Top - instance.Height / 2f - PDFBase.ReportClientImage.Top);
                    document.Add(instance);
                }
                catch
                {
                }
                try
                {
                    Image instance1 = Image.GetInstance(new Uri(PDFBase.ReportInternalLogo.Url));
                    // Logo size depends on whether the URL contains that path segment. The 85x27
                    // logo at Right-95 and Top-37 ends 10 points inside the right margin, with its
                    // top 10 points below the top margin. The 200x40 logo at Right-200 and Top-45
                    // sits flush with the right margin, 5 points below the top.
                    if (PDFBase.ReportInternalLogo.Url.ToLower().Contains("/fleeteye"))
                    {
                        instance1.ScaleAbsolute(85f, 27f);
                        instance1.SetAbsolutePosition(document.Right - 95f, document.Top - 37f);
                    }
                    else
                    {
                        instance1.ScaleAbsolute(200f, 40f);
                        instance1.SetAbsolutePosition(document.Right - 200f, document.Top - 45f);
                    }
                    document.Add(instance1);
                }
                catch
                {
                }
                // The title band is one borderless cell with the fixed fill colour and white title
                // text.
                PdfPTable pdfPTable = new PdfPTable(1)
                {
                    DefaultCell = { Padding = 5f, PaddingTop = 2f },
                    WidthPercentage = 100f
                };
                float[] numArray = new float[] { 100f };
                pdfPTable.SetWidths(numArray);
                // WriteSelectedRows needs an absolute width. With the page width minus 20, and x
                // set to 10 below, the band leaves 10 points of margin on each side.
                pdfPTable.TotalWidth = document.PageSize.Width - 20f;
                pdfPTable.DefaultCell.BorderWidth = 0f;
                pdfPTable.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#49a8d6");
                Phrase phrase = new Phrase(PDFBase.ReportTitle, FontFactory.GetFont("Helvetica", (float)PDFBase.ReportTitleFontSize, Font.NORMAL, WebColors.GetRgbColor("#ffffff")));
                pdfPTable.AddCell(phrase);
                float single = 10f;
                // On A4, where the top is 842, the band's top edge lands at 765.
                float height = document.PageSize.Top - 77f;
                // The band is drawn straight onto the page's content layer, so it takes no room in
                // the document flow.
                pdfPTable.WriteSelectedRows(0, 1, single, height, writer.DirectContent);
                // Five blank lines push the first flowing content below the logos and the title
                // band, which the flow does not account for.
                document.Add(new Paragraph("\n\n\n\n\n"));
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfContentByte directContent = writer.DirectContent;
                directContent.BeginText();
                directContent.SetTextMatrix(20f, 10f);
                // Helvetica with Windows-1252 encoding and no embedding, created again for every
                // page.
                BaseFont baseFont = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                directContent.SetFontAndSize(baseFont, 7f);
                // The date is the time the page is rendered, in the current culture's short date
                // format.
                directContent.ShowText(string.Concat("Created : ", DateTime.Now.ToShortDateString()));
                directContent.EndText();
                PdfContentByte pdfContentByte = writer.DirectContent;
                pdfContentByte.BeginText();
                pdfContentByte.SetTextMatrix(document.PageSize.Width - 60f, 10f);
                pdfContentByte.SetFontAndSize(baseFont, 7f);
                // writer.PageNumber is the number of the page now ending.
                pdfContentByte.ShowText(string.Concat("Page : ", writer.PageNumber.ToString()));
                pdfContentByte.EndText();
                PdfContentByte directContent1 = writer.DirectContent;
                directContent1.BeginText();
                directContent1.SetTextMatrix(document.PageSize.Width / 2f - 120f, 10f);
                directContent1.SetFontAndSize(baseFont, 7f);
                directContent1.ShowText(PDFBase.CopyRightText);
                directContent1.EndText();
                PdfAction pdfAction = new PdfAction(new Uri(PDFBase.CopyRightUrl));
                directContent1.SetAction(pdfAction, document.PageSize.Width / 2f - 120f, 5f, document.PageSize.Width / 2f + 150f, 15f);
                // The rectangle spans only y 24 to 25, so it shows as a 1-point grey rule from x
                // 10 to 10 points short of the right page edge, above the footer text.
                Rectangle rectangle = new Rectangle(10f, 25f, document.PageSize.Right - 10f, 24f)
                {
                    BackgroundColor = BaseColor.LIGHT_GRAY
                };
                document.Add(rectangle);
            }

            public itsEvents()
            {
            }
        }
    }
}
