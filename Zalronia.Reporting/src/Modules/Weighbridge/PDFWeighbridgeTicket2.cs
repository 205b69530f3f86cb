/*
 * Builds an A4 PDF of weighbridge tickets in a memory stream, with the site company's details and
 * logo heading each page. The constructor turns the company information into header text and
 * points the shared client-image setting at the company's ticket image. It also wires a page-event
 * handler that keeps a reference back to this instance. GeneratePDF sets the static report title,
 * opens the document and writes each ticket, then applies optional print settings and closes it.
 * Each ticket has header fields, addresses, an item table with prices hidden for internal
 * suppliers, signatures and the declaration text. The handler adds the company header and title
 * bar as each page starts and the footer as it ends.
 */
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using Common = FenbeNia;

namespace Zalronia.Reporting.Modules.Weighbridge
{
    public class PDFWeighbridgeTicket2 : PDFBase
    {


        /// <summary>
        /// The writer for this instance's document; the page events use the writer they are given.
        /// </summary>
        private PdfWriter pdfWrite;

        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Read by the nested page event class through its reference to this instance while
        /// drawing the header.
        /// </summary>
        public string CompanyDetails = "";
        Common.CompanyInformation CompanyInfo = null;

        /// <summary>
        /// Set by the caller before GeneratePDF; printed under every ticket, with "&lt;br/&gt;" and
        /// "&lt;br /&gt;" turned into newlines and any other markup left as plain text.
        /// </summary>
        public string DeclarationText = "";
        /// <summary>
        /// companyInfo must not be null, as it is read at once. Margins are reordered into
        /// Document's left, right, top, bottom order.
        /// </summary>
        public PDFWeighbridgeTicket2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom,
            bool closeWriterOpen, Common.CompanyInformation companyInfo)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            CompanyInfo = companyInfo;

            // ReportClientImage is a static PDFBase setting, so this ticket image URL stays in
            // place for any report built later in the process.
            ReportClientImage.Url = companyInfo.ImgTicketUrl;


            // Name, three address lines, postcode and phone, then an empty line and the VAT and
            // licence lines, all separated by carriage returns; null parts concatenate as empty
            // text.
            CompanyDetails = companyInfo.Name + "\r" + companyInfo.Address1 + "\r" + companyInfo.Address2 + "\r" + companyInfo.Address3 + "\r" + companyInfo.Postcode + "\r" + companyInfo.Phone;
            CompanyDetails += "\r\rVAT Reg: " + companyInfo.VatNo + "\rSite License: " + companyInfo.LicenceNo;

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            // Owner lets the handler read CompanyDetails; without it the company header is
            // skipped.
            pdfWrite.PageEvent = new itsEvents() { Owner = this };

            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<Common.WeighbridgeHelper.WeighbridgePdfTicket> data
            , string printInteraction)
        {
            // Static and read by the handler as each page starts, so it must be set before Open;
            // every report in the process shares it.
            ReportTitle = reportTitle;

            PDFDocument.Open();

            GenerateReportData(data);


            if (!String.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }

            PDFDocument.Close();

            // A closed stream cannot be repositioned; when the writer closed it, the caller can
            // still read its bytes with ToArray.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;
            return DocumentMemoryStream;
        }



        /// <summary>
        /// Writes tickets one after another with no page breaks, so a new page begins only when
        /// content overflows. Each ticket ends with the declaration row.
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
                    locations.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", datum.AccountName, datum.AccountAddressLine1, datum.AccountAddressLine2, datum.AccountAddressLine3, datum.AccountAddressLine4, datum.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    locations.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", datum.DeliveryAddressName, datum.DeliveryAddressLine1, datum.DeliveryAddressLine2, datum.DeliveryAddressLine3, datum.DeliveryAddressLine4, datum.DeliveryAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(locations);

                    PDFDocument.Add(new Paragraph(" "));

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
                    // InternalSupplier counts only when it is true; null or false shows the price
                    // headers. Blank cells stand in for PPU and Net Total so the header row keeps
                    // nine cells.
                    if (datum.InternalSupplier != null && datum.InternalSupplier == true)
                    {
                        table.AddCell(new Paragraph(" ", boldFont));
                        table.AddCell(new Paragraph(" ", boldFont));
                    }
                    else
                    {
                        table.AddCell(new Paragraph("PPU", boldFont));
                        table.AddCell(new Paragraph("Net Total", boldFont));
                    }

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
                        // The same test per item keeps the price cells matching the header choice
                        // and every row at nine cells.
                        if (datum.InternalSupplier != null && datum.InternalSupplier == true)
                        {
                            table.AddCell(new Paragraph(" ", normalFont));
                            table.AddCell(new Paragraph(" ", normalFont));
                        }
                        else
                        {
                            table.AddCell(new Paragraph(item.PPU, normalFont));
                            table.AddCell(new Paragraph(item.Net, normalFont));
                        }

                    }


                    PDFDocument.Add(table);

                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));


                    PdfPTable signatures = CreateTable(new[] { 50f, 50f }, 4f, 0f, "none");
                    signatures.SetWidths(new[] { 50f, 50f });
                    signatures.AddCell(new Phrase("Operator Signature: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    signatures.AddCell(new Phrase("Driver Signature: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    // Applies only to cells added from here, so the label row keeps its natural
                    // height and the signature row is 100 points tall.
                    signatures.DefaultCell.FixedHeight = 100f;
                    if (datum.OperatorSignature != null)
                    {
                        // Signature images are converted through System.Drawing with white, the
                        // colour of the page, where they are transparent.
                        signatures.AddCell(iTextSharp.text.Image.GetInstance(datum.OperatorSignature, BaseColor.WHITE));
                    }
                    else
                    {
                        signatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (datum.DriverSignature != null)
                    {
                        signatures.AddCell(iTextSharp.text.Image.GetInstance(datum.DriverSignature, BaseColor.WHITE));
                    }
                    else
                    {
                        signatures.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }


                    PDFDocument.Add(signatures);

                   
                    // One full-width row per ticket; an empty DeclarationText still adds an empty
                    // row.
                    var disclaimer = CreateTable(new[] {100f}, 4f, 0f, "none");
                    disclaimer.AddCell(new Phrase((DeclarationText.Replace("<br/>", "\n").Replace("<br />", "\n")), normalFont));  
                    PDFDocument.Add(disclaimer);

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
        /// Reads the members of its outer instance and the static members of PDFBase.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Must be set, as the constructor does; if null, reading CompanyDetails throws inside
            /// the try below and the company header is silently left out.
            /// </summary>
            internal PDFWeighbridgeTicket2 Owner { get; set; }

            public override void OnStartPage(PdfWriter writer, Document document)
            {


                // Logo and company details share one try, so a logo that fails to load drops the
                // company details as well.
                try
                {

                    Image img1 = iTextSharp.text.Image.GetInstance(new Uri(PDFBase.ReportClientImage.Url));


                    // The left half holds the company details. The right half nests a 25:75 table
                    // whose blank first cell pushes the logo towards the right edge.
                    PdfPTable tblTop1 = new PdfPTable(new float[] { 50f, 50f });
                    tblTop1.DefaultCell.Border = 0;
                    tblTop1.AddCell(new Phrase(Owner.CompanyDetails, FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize, Font.NORMAL, WebColors.GetRgbColor("#000000"))));

                    var tbl3 = new PdfPTable(new float[] { 25f, 75f });
                    tbl3.DefaultCell.Border = 0;
                    tbl3.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", PDFBase.TableContentFontSize, Font.NORMAL, WebColors.GetRgbColor("#000000"))));
                    tbl3.AddCell(img1);
                    tblTop1.AddCell(tbl3);
                    // Added through the flow, unlike the title bar, so it takes space at the top
                    // of every page before ticket content.
                    document.Add(tblTop1);

                }
                catch { }

                PdfPTable tblTop = new PdfPTable(1);

                tblTop.DefaultCell.Padding = 5;
                tblTop.DefaultCell.PaddingTop = 2;
                tblTop.SetWidths(new Single[] { 100f });
                tblTop.WidthPercentage = 100;
                // Absolute writing needs TotalWidth; with width minus 20 written from x 10, A4
                // gives a 575-point bar with 10 points each side.
                tblTop.TotalWidth = document.PageSize.Width - 20f;
                tblTop.DefaultCell.BorderWidth = 0;
                tblTop.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#49a8d6");
                tblTop.AddCell(new Phrase(PDFBase.ReportTitle, FontFactory.GetFont("Helvetica", PDFBase.ReportTitleFontSize, Font.NORMAL, WebColors.GetRgbColor("#ffffff"))));

                // Written at an absolute position, so the title bar takes no space in the flow.
                tblTop.WriteSelectedRows(0, 1, 10, document.PageSize.Top - 77, writer.DirectContent);

                Rectangle borderRect = new Rectangle(document.PageSize.Left + 10, document.PageSize.Top - 102, document.PageSize.Right - 10, document.PageSize.Top - 101);

                // Adds space before ticket content; the title bar, drawn outside the flow, does
                // not move content out of its way.
                document.Add(new Paragraph("\n\n\n\n\n"));
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(20, 10);
                // Standard Helvetica in Windows-1252, not embedded, so characters outside that
                // code page cannot be shown.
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

                // A one-point light grey band from y 24 to 25, inset 10 points each side.
                Rectangle borderRect = new Rectangle(document.PageSize.Left + 10, 25, document.PageSize.Right - 10, 24);
                borderRect.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(borderRect);
            }
        }
    }

}
