using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Common = FenbeNia;

namespace Zalronia.Reporting.Modules.Weighbridge
{
    public class PDFWeighbridgeTicket1 : PDFBase
    {


        /// <summary>
        /// The writer for this instance's document; the page events draw onto the writer they are
        /// given.
        /// </summary>
        private PdfWriter pdfWrite;

        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Document takes margins as left, right, top, bottom, so the arguments are reordered from
        /// this constructor's left, top, right, bottom order. When closeWriterOpen is true the
        /// writer closes the memory stream along with the document; when false the stream stays
        /// open and GeneratePDF rewinds it.
        /// </summary>
        public PDFWeighbridgeTicket1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            // The handler has no link back to this instance, so the title and images it draws come
            // from PDFBase's static members.
            pdfWrite.PageEvent = new itsEvents();

            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<Common.WeighbridgeHelper.WeighbridgePdfTicket> data
            , string printInteraction)
        {
            // ReportTitle is static and the page handler reads it as each page starts, so it must
            // be set before Open and the first content; every report built in the process shares
            // it.
            ReportTitle = reportTitle;

            PDFDocument.Open();

            GenerateReportData(data);


            if (!String.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }

            PDFDocument.Close();

            // A closed stream cannot be repositioned, so the rewind happens only when the writer
            // left it open; a closed MemoryStream still gives its bytes through ToArray.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;
            return DocumentMemoryStream;
        }



        /// <summary>
        /// Appends each ticket to the open document in list order. A PdfPTable row is only written
        /// once all its cells exist, so every branch below adds a cell, even an empty one, to keep
        /// rows full.
        /// </summary>
        private void GenerateReportData(List<Common.WeighbridgeHelper.WeighbridgePdfTicket> data)
        {
            try
            {

                foreach (var datum in data)
                {
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable headerTable = CreateTable(new[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    headerTable.SetWidths(new[] { 20f, 20f, 20f, 20f });
                    headerTable.AddCell(new Phrase("Vehicle: " + datum.Vehicle, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    headerTable.AddCell(new Phrase("Driver: " + datum.Driver, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    headerTable.AddCell(new Phrase("Ticket No: " + datum.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    headerTable.AddCell(new Phrase("Date:" + datum.Date, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    PDFDocument.Add(headerTable);

                    PDFDocument.Add(new Paragraph(" "));



                    PdfPTable locations = CreateTable(new[] { 50f, 50f }, 4f, 0f, "none");
                    locations.SetWidths(new[] { 50f, 50f });
                    locations.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    locations.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    locations.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", datum.AccountName, datum.AccountAddressLine1, datum.AccountAddressLine2, datum.AccountAddressLine3, datum.AccountAddressLine4,datum.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    locations.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", datum.DeliveryAddressName, datum.DeliveryAddressLine1, datum.DeliveryAddressLine2, datum.DeliveryAddressLine3, datum.DeliveryAddressLine4,datum.DeliveryAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(locations);

                    PDFDocument.Add(new Paragraph(" "));

                    // Nine equal columns; the nine header cells and the nine cells written per
                    // item must stay in the same order.
                    PdfPTable table = CreateTable(new[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    table.SetWidths(new[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f });
                    Font boldFont = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
                    table.AddCell(new Paragraph("Product", boldFont));
                    table.AddCell(new Paragraph("Unit", boldFont));
                    table.AddCell(new Paragraph("Container", boldFont));
                    table.AddCell(new Paragraph("Qty", boldFont));
                    table.AddCell(new Paragraph("Tare", boldFont));
                    table.AddCell(new Paragraph("Gross", boldFont));
                    table.AddCell(new Paragraph("Net", boldFont));
                    table.AddCell(new Paragraph("PPU", boldFont));
                    table.AddCell(new Paragraph("Net Total", boldFont));

                    Font normalFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
                    foreach (var item in datum.Items)
                    {
                        table.AddCell(new Paragraph(item.Product, normalFont));
                        table.AddCell(new Paragraph(item.Unit, normalFont));
                        table.AddCell(new Paragraph(item.Container, normalFont));
                        table.AddCell(new Paragraph(item.Qty.ToString(), normalFont));
                        table.AddCell(new Paragraph(item.WeightTare.ToString(), normalFont));
                        table.AddCell(new Paragraph(item.WeightGross.ToString(), normalFont));
                        table.AddCell(new Paragraph(item.WeightNett.ToString(), normalFont));
                        table.AddCell(new Paragraph(item.PPU, normalFont));
                        table.AddCell(new Paragraph(item.Net, normalFont));

                    }


                    PDFDocument.Add(table);

                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));


                    PdfPTable signatures = CreateTable(new[] { 50f, 50f }, 4f, 0f, "none");
                    signatures.SetWidths(new[] { 50f, 50f });
                    // A label appears only above a signature that exists; otherwise an empty
                    // phrase fills the cell so the two-cell row still completes.
                    if (datum.OperatorSignature != null)
                    {
                        signatures.AddCell(new Phrase("Operator Signature: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    }
                    else
                    {
                        signatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (datum.DriverSignature != null)
                    {
                        signatures.AddCell(new Phrase("Driver Signature: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    }
                    else
                    {
                        signatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    }

                    // FixedHeight on the default cell affects only cells added after this line, so
                    // the label row keeps its natural height and the image row is 100 points tall.
                    signatures.DefaultCell.FixedHeight = 100f;
                    if (datum.OperatorSignature != null)
                    {
                        signatures.AddCell(iTextSharp.text.Image.GetInstance(datum.OperatorSignature, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        signatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (datum.DriverSignature != null)
                    {
                        signatures.AddCell(iTextSharp.text.Image.GetInstance(datum.DriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        signatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    PDFDocument.Add(signatures);



                    var tbl = CreateTable(new[] { 100f }, 10f, 0f, "none");

                    if (datum.AssociatedImages != null && datum.AssociatedImages.Count > 0)
                    {
                        foreach (System.Drawing.Image img in datum.AssociatedImages)
                        {

                            tbl.AddCell(iTextSharp.text.Image.GetInstance(img, System.Drawing.Imaging.ImageFormat.Png));

                        }


                        PDFDocument.Add(tbl);

                        // Only tickets with associated images end with a page break, so the next
                        // ticket starts on a fresh page with its own header; tickets without
                        // images run on one after another.
                        PDFDocument.NewPage();
                    }

                }

            }
            catch (Exception ex)
            {
                // An error is passed on to the caller.
                var s = ex.Message;
                throw;
            }
        }




        /// <summary>
        /// iTextSharp calls OnStartPage when each page begins, including pages opened by NewPage or
        /// by overflowing content, and OnEndPage as each page finishes.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {


                try
                {

                    // The logo is fetched from its URL on every page. Any failure, such as a bad
                    // URL or an unreachable image, is swallowed so the page still gets its title
                    // and footer.
                    Image img = iTextSharp.text.Image.GetInstance(new Uri(PDFBase.ReportClientImage.Url));

                    img.ScaleAbsolute(img.Width / 2, img.Height / 2);



                    // Width and Height keep the natural size, so halving them matches the scaled
                    // image. The position is the lower-left corner: with document.Top 800, a Top
                    // offset of 10 and height 80, the bottom edge sits at 750 and the top at 790.
                    img.SetAbsolutePosition(document.Left + PDFBase.ReportClientImage.Left, (document.Top - (img.Height / 2) - PDFBase.ReportClientImage.Top));

                    document.Add(img);

                }
                catch { }
                try
                {

                    Image img = iTextSharp.text.Image.GetInstance(new Uri(PDFBase.ReportInternalLogo.Url));
                    // URLs containing this path segment get a smaller fixed size. Both positions
                    // are lower-left corners: 85 by 27 at Right - 95 ends 10 points short of the
                    // right margin, top at Top - 10; 200 by 40 ends on the margin, top at Top - 5.
                    if (PDFBase.ReportInternalLogo.Url.ToLower().Contains("/fleeteye"))
                    {
                        img.ScaleAbsolute(85, 27);
                        img.SetAbsolutePosition(document.Right - 95, document.Top - 37);
                    }
                    else
                    {
                        img.ScaleAbsolute(200, 40);

                        img.SetAbsolutePosition(document.Right - 200, document.Top - 45);
                    }
                    document.Add(img);

                }
                catch { }


                PdfPTable tblTop = new PdfPTable(1);

                tblTop.DefaultCell.Padding = 5;
                tblTop.DefaultCell.PaddingTop = 2;
                tblTop.SetWidths(new Single[] { 100f });
                tblTop.WidthPercentage = 100;
                // Absolute writing needs TotalWidth; page width minus 20, written from x 10,
                // leaves 10 points on each side, 575 points wide on a 595-point A4 page.
                tblTop.TotalWidth = document.PageSize.Width - 20f;
                tblTop.DefaultCell.BorderWidth = 0;
                tblTop.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#49a8d6");
                tblTop.AddCell(new Phrase(PDFBase.ReportTitle, FontFactory.GetFont("Helvetica", PDFBase.ReportTitleFontSize, Font.NORMAL, WebColors.GetRgbColor("#ffffff"))));

                tblTop.WriteSelectedRows(0, 1, 10, document.PageSize.Top - 77, writer.DirectContent);

                Rectangle borderRect = new Rectangle(document.PageSize.Left + 10, document.PageSize.Top - 102, document.PageSize.Right - 10, document.PageSize.Top - 101);

                // Neither logo nor title bar takes space in the flow, so these blank lines push
                // the page's content below them; a taller header needs more lines here.
                document.Add(new Paragraph("\n\n\n\n\n"));
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(20, 10);
                BaseFont normalFont = BaseFont.CreateFont(FontFactory.HELVETICA, BaseFont.CP1252, false);
                cb.SetFontAndSize(normalFont, 7);
                cb.ShowText("Created : " + DateTime.Now.ToShortDateString());
                cb.EndText();

                PdfContentByte cb1 = writer.DirectContent;
                cb1.BeginText();
                cb1.SetTextMatrix(document.PageSize.Width - 60, 10);
                cb1.SetFontAndSize(normalFont, 7);
                var page = writer.PageNumber;
                cb1.ShowText("Page : " + writer.PageNumber.ToString());
                cb1.EndText();

                PdfContentByte cb2 = writer.DirectContent;
                cb2.BeginText();
                cb2.SetTextMatrix((document.PageSize.Width / 2) - 120, 10);
                cb2.SetFontAndSize(normalFont, 7);
                cb2.ShowText(PDFBase.CopyRightText);
                cb2.EndText();
                var pAction = new PdfAction(new Uri(PDFBase.CopyRightUrl));
                cb2.SetAction(pAction, (document.PageSize.Width / 2) - 120, 5f, (document.PageSize.Width / 2) + 150, 15f);

                // A one-point band from y 24 to 25, inset 10 points each side, drawn light grey
                // above the footer text on y = 10.
                Rectangle borderRect = new Rectangle(document.PageSize.Left + 10, 25, document.PageSize.Right - 10, 24);
                borderRect.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(borderRect);
            }
        }
    }
}
