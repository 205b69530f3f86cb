namespace Zalronia.Reporting.Modules.Weighbridge
{
    using FenbeNia;

    using iTextSharp.text;
    using iTextSharp.text.html;
    using iTextSharp.text.pdf;
    using Newtonsoft.Json.Linq;

    using System;
    using System.IO;
    using System.Collections.Generic;

    /// <summary>
    /// Relies on PDFBase for PDFDocument, DocumentMemoryStream, CloseStream, CreateTable and
    /// SetupPrint.
    /// </summary>
    public class PDFWeighbridgeTicket15Email : PDFBase
    {
        /// <summary>
        /// The writer for this instance's document; the page event draws the title on the
        /// DirectContent of the writer it is given.
        /// </summary>
        private PdfWriter pdfWrite;
        BaseColor textColor = BaseColor.BLACK;
        private CompanyInformation CompanyInfo = null;
        /// <summary>
        /// Read by the nested page event through its reference to this instance.
        /// </summary>
        public string CompanyDetails = "";
        /// <summary>
        /// Printed under each ticket's signatures, with HTML breaks written as &lt;br/&gt; or
        /// &lt;br /&gt; turned into newlines; it is empty by default, so callers set it before
        /// GeneratePDF.
        /// </summary>
        public string DeclarationText = "";
        private Font declarationFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// The margins arrive as left, top, right, bottom, but Document takes left, right, top,
        /// bottom, hence the reordered arguments. The page event is attached before the document is
        /// opened so the first page also gets its header and footer. When closeWriterOpen is true
        /// the writer closes the MemoryStream together with the document; when false the stream
        /// stays open for the caller.
        /// </summary>
        public PDFWeighbridgeTicket15Email(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation companyInfo)
        {
            //Portrait PDF
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            CompanyInfo = companyInfo;

            ReportClientImage.Url = companyInfo.ImgTicketUrl;

            // Company lines are joined with carriage returns, and a doubled one below separates
            // the address from the VAT and licence lines; null parts become empty lines in the
            // concatenation.
            CompanyDetails = (companyInfo.Name) + "\r" + (companyInfo.Address1) + "\r" + companyInfo.Address2 +
                    "\r" + companyInfo.Address3 + "\r" + companyInfo.Postcode
                    + "\r" + companyInfo.Phone;

            CompanyDetails = CompanyDetails + "\r\rVAT Reg: " + companyInfo.VatNo +
                    "\rSite License: " + companyInfo.LicenceNo;

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents() { Owner = this };

            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Returns the MemoryStream created in the constructor; a null or empty printInteraction
        /// skips print setup, and when CloseStream is true the caller receives a stream the writer
        /// has already closed.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(string reportTitle, List<WeighbridgeHelper.WeighbridgePdfTicket> data, string printInteraction)
        {
            // Set before Open because the start-of-page event reads the title to draw each page's
            // band.
            ReportTitle = reportTitle;
            PDFDocument.Open();
            GenerateReportData(data);

            if (!string.IsNullOrEmpty(printInteraction))
            {
                // Applied before Close, while the writer can still change the document.
                SetupPrint(printInteraction, pdfWrite);
            }

            PDFDocument.Close();
            if (!CloseStream)
            {
                // Rewinding lets the caller read the PDF from the start; a closed MemoryStream
                // cannot be repositioned, hence the check.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<WeighbridgeHelper.WeighbridgePdfTicket> data)
        {
            try
            {
                foreach (var ticket in data)
                {
                    PDFDocument.Add(new Paragraph(" "));
                    // Widths are relative, so four columns of 20 each get a quarter of the table
                    // width.
                    PdfPTable table = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0.0f, "none");
                    table.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    table.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table.AddCell(new Phrase("Driver: " + ticket.Driver, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    table.AddCell(new Phrase("Date:" + ticket.Date, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    PDFDocument.Add(table);
                    PDFDocument.Add(new Paragraph(" "));
                    PdfPTable addressTable = CreateTable(new float[] { 50f, 50f }, 4f, 0.0f, "none");
                    addressTable.SetWidths(new float[] { 50f, 50f });
                    addressTable.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    addressTable.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // Each address has six lines, one per field, joined with \n; empty fields
                    // still leave a blank line, so both columns have the same line count.
                    string supplierAddress = string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.AccountName, ticket.AccountAddressLine1, ticket.AccountAddressLine2, ticket.AccountAddressLine3, ticket.AccountAddressLine4, ticket.AccountAddressPostcode);
                    string deliveryAddress = string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", ticket.DeliveryAddressName, ticket.DeliveryAddressLine1, ticket.DeliveryAddressLine2, ticket.DeliveryAddressLine3, ticket.DeliveryAddressLine4, ticket.DeliveryAddressPostcode);
                    addressTable.AddCell(new Phrase(supplierAddress, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    addressTable.AddCell(new Phrase(deliveryAddress, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(addressTable);
                    PDFDocument.Add(new Paragraph(" "));
                    // Nine equal columns, each one ninth of the width. PdfPTable fills rows left
                    // to right, so the header and every product must add exactly nine cells or
                    // later cells shift into the wrong columns.
                    PdfPTable productTable = CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f }, 4f, 0.0f, "none");
                    productTable.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f });
                    Font headerProductFont = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
                    productTable.AddCell(new Paragraph("Product", headerProductFont));
                    productTable.AddCell(new Paragraph("Unit", headerProductFont));
                    productTable.AddCell(new Paragraph("Container", headerProductFont));
                    productTable.AddCell(new Paragraph("Qty", headerProductFont));
                    productTable.AddCell(new Paragraph("Tare", headerProductFont));
                    productTable.AddCell(new Paragraph("Gross", headerProductFont));
                    productTable.AddCell(new Paragraph("Net", headerProductFont));
                    // A null InternalSupplier counts as false, so prices are hidden only on an
                    // explicit true; the blank cells keep the row at nine cells.
                    if (ticket.InternalSupplier.HasValue && ticket.InternalSupplier.Value)
                    {
                        productTable.AddCell(new Paragraph(" ", headerProductFont));
                        productTable.AddCell(new Paragraph(" ", headerProductFont));
                    }
                    else
                    {
                        productTable.AddCell(new Paragraph("PPU", headerProductFont));
                        productTable.AddCell(new Paragraph("Net Total", headerProductFont));
                    }
                    Font productFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
                    foreach (var product in ticket.Items)
                    {
                        productTable.AddCell(new Paragraph(product.Product, productFont));
                        productTable.AddCell(new Paragraph(product.Unit, productFont));
                        productTable.AddCell(new Paragraph(product.Container, productFont));
                        // Qty and the weights use their default ToString, which for numeric types
                        // follows the current culture.
                        productTable.AddCell(new Paragraph(product.Qty.ToString(), productFont));
                        productTable.AddCell(new Paragraph(product.WeightTare.ToString(), productFont));
                        productTable.AddCell(new Paragraph(product.WeightGross.ToString(), productFont));
                        productTable.AddCell(new Paragraph(product.WeightNett.ToString(), productFont));
                        if (ticket.InternalSupplier.HasValue && ticket.InternalSupplier.Value)
                        {
                            productTable.AddCell(new Paragraph(" ", productFont));
                            productTable.AddCell(new Paragraph(" ", productFont));
                        }
                        else
                        {
                            productTable.AddCell(new Paragraph(product.PPU, productFont));
                            productTable.AddCell(new Paragraph(product.Net, productFont));
                        }
                    }
                    PDFDocument.Add(productTable);
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                    PdfPTable signatureTable = CreateTable(new float[] { 50f, 50f }, 4f, 0.0f, "none");
                    signatureTable.SetWidths(new float[] { 50f, 50f });
                    signatureTable.AddCell(new Phrase("Operator Signature: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    signatureTable.AddCell(new Phrase("Driver Signature: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    // Set after the two label cells, so only the next row, holding the signature
                    // images or blanks, is 100 points high; default cell settings apply to cells
                    // added afterwards.
                    signatureTable.DefaultCell.FixedHeight = 100;
                    // A missing signature becomes an empty cell so the row still completes with
                    // two cells.
                    if (ticket.OperatorSignature != null)
                    {
                        signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, BaseColor.WHITE));
                    }
                    else
                    {
                        signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (ticket.DriverSignature != null)
                    {
                        signatureTable.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                    }
                    else
                    {
                        signatureTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    PDFDocument.Add(signatureTable);
                    PdfPTable authoTable = CreateTable(new float[] { 100f }, 4f, 0.0f, "none");
                    authoTable.AddCell(new Phrase(DeclarationText.Replace("<br/>", "\n").Replace("<br />", "\n"), declarationFont));
                    PDFDocument.Add(authoTable);
                }
            }
            catch (Exception ex)
            {
                var json = ex.Message;
                // A bare throw rethrows the original exception with its stack trace, so the caller
                // sees the error unchanged.
                throw;
            }
        }

        public class itsEvents : PdfPageEventHelper
        {
            internal PDFWeighbridgeTicket15Email Owner { get; set; }

            public override void OnStartPage(PdfWriter writer, Document document)
            {
                try
                {
                    // The logo is loaded from its URL at every page start. If this or any later
                    // step in the block throws, the exception is swallowed and the page carries no
                    // company block, but the title band below is still drawn.
                    iTextSharp.text.Image defaultLogoImage = iTextSharp.text.Image.GetInstance(new Uri(ReportClientImage.Url));
                    // The left half holds the company text; the right half holds a nested table
                    // whose 25/75 split puts a blank spacer before the logo.
                    PdfPTable companyDetailsTable = new PdfPTable(new float[] { 50, 50 });
                    companyDetailsTable.DefaultCell.Border = Rectangle.NO_BORDER;
                    companyDetailsTable.AddCell(new Phrase(Owner.CompanyDetails, FontFactory.GetFont("Helvetica", TableContentFontSize, Font.NORMAL, WebColors.GetRgbColor("#000000"))));

                    PdfPTable logoTable = new PdfPTable(new float[] { 25, 75 });
                    logoTable.DefaultCell.Border = Rectangle.NO_BORDER;
                    logoTable.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", TableContentFontSize, Font.NORMAL, WebColors.GetRgbColor("#000000"))));
                     logoTable.AddCell(defaultLogoImage);
                    companyDetailsTable.AddCell(logoTable);
                    document.Add(companyDetailsTable);
                }
                catch (Exception)
                {
                }

                PdfPTable table = new PdfPTable(1);
                table.DefaultCell.Padding = 5;
                table.DefaultCell.PaddingTop = 2;
                table.SetWidths(new float[] { 100f });
                table.WidthPercentage = 100;
                // The band is written at absolute coordinates, so TotalWidth sets its size: on A4,
                // 595 wide, that is 575 points from x=10, leaving 10 on each side.
                table.TotalWidth = document.PageSize.Width - 20;
                table.DefaultCell.BorderWidth = 0;
                table.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#49a8d6");
                table.AddCell(new Phrase(ReportTitle, FontFactory.GetFont("Helvetica", ReportTitleFontSize, Font.NORMAL, WebColors.GetRgbColor("#ffffff"))));
                // Writes row 0 with its top edge 77 points below the page top, which on A4 (top
                // 842) is y=765, independent of the document margins.
                table.WriteSelectedRows(0, 1, 10, document.PageSize.Top - 77, writer.DirectContent);

                iTextSharp.text.Rectangle border = new iTextSharp.text.Rectangle(10, document.PageSize.Top - 102, document.PageSize.Right - 10, document.PageSize.Top - 101);

                // Five empty lines push the body below the title band, since the band is drawn
                // outside the normal flow and takes no space in it.
                document.Add(new iTextSharp.text.Paragraph("\n\n\n\n\n"));
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // Each footer item is a separate text block on the same DirectContent, with its
                // baseline 10 points above the page bottom.
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(20, 10);
                BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                cb.SetFontAndSize(bf, 7);
                // The date is taken when the page is rendered and formatted with the current
                // culture's short date pattern.
                cb.ShowText("Created : " + DateTime.Now.ToShortDateString());
                cb.EndText();

                PdfContentByte cbpage = writer.DirectContent;
                cbpage.BeginText();
                // Starts 60 points left of the right edge, so longer page numbers extend toward
                // the edge.
                cbpage.SetTextMatrix(document.PageSize.Width - 60, 10);
                cbpage.SetFontAndSize(bf, 7);
                int tp = writer.PageNumber;
                cbpage.ShowText("Page : " + writer.PageNumber.ToString());
                cbpage.EndText();

                PdfContentByte cbhide = writer.DirectContent;
                cbhide.BeginText();
                // Starts 120 points left of centre, which on A4 (595 wide) is x=177.5.
                cbhide.SetTextMatrix(document.PageSize.Width / 2 - 120, 10);
                cbhide.SetFontAndSize(bf, 7);
                cbhide.ShowText(CopyRightText);
                cbhide.EndText();

                PdfAction action = new PdfAction(new Uri(CopyRightUrl));
                cbhide.SetAction(action, document.PageSize.Width / 2 - 120, 5, document.PageSize.Width / 2 + 150, 15);

                // A one-point strip from y 24 to 25, inset 10 points on each side, drawn in light
                // grey as a rule above the footer text.
                iTextSharp.text.Rectangle footer = new iTextSharp.text.Rectangle(10, 25, document.PageSize.Right - 10, 24);
                footer.BackgroundColor = iTextSharp.text.BaseColor.LIGHT_GRAY;
                document.Add(footer);
            }
        }
    }
}
