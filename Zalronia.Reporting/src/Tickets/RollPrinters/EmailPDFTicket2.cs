/*
 * Builds an A4 weighbridge-ticket PDF in memory from a list of tickets, with each ticket's
 * vehicle, addresses, item weights and prices, signatures and declaration laid out as borderless
 * tables. The constructor creates the document, the memory stream and the writer, and attaches the
 * nested page-event handler; `GeneratePDF` then opens the document, writes every ticket,
 * optionally applies print settings, closes it and returns the stream. The page events draw a
 * header and footer on every page. They read only static values (`CompanyDetails`, `ReportTitle`
 * and the base class's image URL and footer text), so those values are shared by all instances
 * rather than held per document.
 */
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia;
using Common = FenbeNia;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    public class EmailPDFTicket2 : PDFBase
    {
        iTextSharp.text.BaseColor textColor = iTextSharp.text.BaseColor.BLACK;
        /// <summary>
        /// Used only for the declaration text; all other text asks `FontFactory` for Helvetica
        /// directly.
        /// </summary>
        iTextSharp.text.Font normalFontNunito = FontFactory.GetFont("Nunito", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
        Common.CompanyInformation CompanyInfo = null;
        /// <summary>
        /// Static because the nested page-event class reads it without an instance, so each
        /// constructor call overwrites the header text for any other instance still generating.
        /// </summary>
        public static string CompanyDetails = "";
        /// <summary>
        /// Must be set before `GeneratePDF`; it is printed once after every ticket, and if left
        /// empty the declaration cell is blank.
        /// </summary>
        public string DeclarationText = "";
        /// <summary>
        /// The writer for this instance's document; the page events draw on the writer they receive.
        /// </summary>
        PdfWriter pdfWrite;

        /// <summary>
        /// The padding arguments are reordered into iText's left, right, top, bottom margin order.
        /// When `closeWriterOpen` is true the writer closes the memory stream as the document
        /// closes.
        /// </summary>
        public EmailPDFTicket2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, Common.CompanyInformation companyInfo)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            CompanyInfo = companyInfo;
            // The page-event header reads this URL statically, so the last constructed instance's
            // logo is used.
            ReportClientImage.Url = companyInfo.ImgTicketUrl;

            // Concatenation turns any null field into an empty string, so missing address lines
            // leave empty gaps instead of throwing.
            CompanyDetails = companyInfo.Name + "\r" +
                           companyInfo.Address1 + "\r" +
                           companyInfo.Address2 + "\r" +
                           companyInfo.Address3 + "\r" +
                           companyInfo.Postcode + "\r" +
                           companyInfo.Phone;

            CompanyDetails += "\r\rVAT Reg: " + companyInfo.VatNo + "\rSite License: " + companyInfo.LicenceNo;
            // The writer and its page event must be attached before `PDFDocument.Open`; otherwise
            // the first page would get no header or footer.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// `ReportTitle` is assigned before `Open` because the header reads it when each page
        /// starts.
        /// </summary>
        public MemoryStream GeneratePDF(List<Common.RollPrinterHelper.PdfTicket> data, string printInteraction)
        {
            ReportTitle = "Weighbridge Ticket";
            PDFDocument.Open();
            GenerateReportData(data);

            if (!String.IsNullOrEmpty(printInteraction))
            {
                // Print settings go on the writer before `Close`, since closing finalises the
                // file.
                SetupPrint(printInteraction, pdfWrite);
            }

            PDFDocument.Close();

            if (!CloseStream)
            {
                // Rewinds only when the stream was left open; a closed `MemoryStream` cannot be
                // repositioned, but the caller can still call `ToArray` on it.
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<Common.RollPrinterHelper.PdfTicket> data)
        {
            try
            {
                // Tickets follow one another with no forced page break, so a new page starts, and
                // gets a fresh header, only when the current one fills up.
                foreach (Common.RollPrinterHelper.PdfTicket ticket in data)
                {
                    //Add empty row
                    PDFDocument.Add(new Paragraph(" "));

                    #region Vechile
                    PdfPTable wrapTblVehicle = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    wrapTblVehicle.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    wrapTblVehicle.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    wrapTblVehicle.AddCell(new Phrase("Driver: " + ticket.Driver, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    wrapTblVehicle.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // `ToString()` uses the current culture's date format.
                    wrapTblVehicle.AddCell(new Phrase("Date:" + ticket.Date.ToString(), FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    PDFDocument.Add(wrapTblVehicle);
                    PDFDocument.Add(new Paragraph(" "));

                    #endregion

                    #region Customer Info

                    PdfPTable wrapTblCustomer = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    wrapTblCustomer.SetWidths(new float[] { 50f, 50f });
                    wrapTblCustomer.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    wrapTblCustomer.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // Always six lines per address; null parts format as empty strings, so the two
                    // address cells stay the same height.
                    wrapTblCustomer.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                        ticket.AccountName,
                        ticket.AccountAddressLine1,
                        ticket.AccountAddressLine2,
                        ticket.AccountAddressLine3,
                        ticket.AccountAddressLine4,
                        ticket.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    wrapTblCustomer.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                              ticket.DeliveryAddressName,
                              ticket.DeliveryAddressLine1,
                              ticket.DeliveryAddressLine2,
                              ticket.DeliveryAddressLine3,
                              ticket.DeliveryAddressLine4,
                              ticket.DeliveryAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(wrapTblCustomer);

                    PDFDocument.Add(new Paragraph(" "));
                    #endregion

                    #region Items Info

                    PdfPTable wrapTblItems = CreateTable(new float[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 }, 4, 0, "none");
                    wrapTblItems.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f, 20f });

                    Font headerFont = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
                    wrapTblItems.AddCell(new Paragraph("Product", headerFont));
                    wrapTblItems.AddCell(new Paragraph("Unit", headerFont));
                    wrapTblItems.AddCell(new Paragraph("Container", headerFont));
                    wrapTblItems.AddCell(new Paragraph("Qty", headerFont));
                    wrapTblItems.AddCell(new Paragraph("Tare", headerFont));
                    wrapTblItems.AddCell(new Paragraph("Gross", headerFont));
                    wrapTblItems.AddCell(new Paragraph("Net", headerFont));
                    // Only an exact `true` hides prices. Blank cells replace the price headers
                    // rather than being omitted, because the table fills cells row by row and each
                    // row needs all nine.
                    if (ticket.InternalSupplier==true)
                    {
                        wrapTblItems.AddCell(new Paragraph(" ", headerFont));
                        wrapTblItems.AddCell(new Paragraph(" ", headerFont));
                    }
                    else
                    {
                        wrapTblItems.AddCell(new Paragraph("PPU", headerFont));
                        wrapTblItems.AddCell(new Paragraph("Net Total", headerFont));
                    }
                    

                    Font contentFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
                    foreach (Common.RollPrinterHelper.PdfTicketItem ticketItem in ticket.TicketItems)
                    {
                        wrapTblItems.AddCell(new Paragraph(ticketItem.Product, contentFont));
                        wrapTblItems.AddCell(new Paragraph(ticketItem.Unit, contentFont));
                        wrapTblItems.AddCell(new Paragraph(ticketItem.Container, contentFont));
                        wrapTblItems.AddCell(new Paragraph(ticketItem.Quantity, contentFont));
                        wrapTblItems.AddCell(new Paragraph(ticketItem.TareWeight.ToString(), contentFont));
                        wrapTblItems.AddCell(new Paragraph(ticketItem.GrossWeight.ToString(), contentFont));
                        wrapTblItems.AddCell(new Paragraph(ticketItem.NetWeight.ToString(), contentFont));
                        // The same nine-cell rule applies to every item row: seven weight cells
                        // plus either two blanks or PPU and total. Adding only seven would shift
                        // the next item's product into the price columns.
                        if (ticket.InternalSupplier == true)
                        {
                            wrapTblItems.AddCell(new Paragraph(" ", contentFont));
                            wrapTblItems.AddCell(new Paragraph(" ", contentFont));
                        }
                        else
                        {
                            wrapTblItems.AddCell(new Paragraph(ticketItem.PPU, contentFont));
                            wrapTblItems.AddCell(new Paragraph(ticketItem.TotalPrice, contentFont));
                        }
                        
                    }
                    PDFDocument.Add(wrapTblItems);
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                    #endregion

                    #region Signature 
                    PdfPTable tblSignature = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    tblSignature.SetWidths(new float[] { 50f, 50f });
                    tblSignature.AddCell(new Phrase("Operator Signature: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tblSignature.AddCell(new Phrase("Driver Signature: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    // Set after the two caption cells are added, so only the following row of
                    // signature cells gets the 100pt height; the caption row keeps the default
                    // height.
                    tblSignature.DefaultCell.FixedHeight = 100;
                    if (ticket.OperatorSignature != null) 
                    {
                         tblSignature.AddCell(Image.GetInstance(ticket.OperatorSignature, BaseColor.WHITE));
                    }
                    else 
                    {
                        // An empty phrase keeps the two-cell row complete when a signature is
                        // missing, so the driver signature stays in the right-hand column.
                        tblSignature.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (ticket.DriverSignature != null)
                    {
                         tblSignature.AddCell(Image.GetInstance(ticket.DriverSignature, BaseColor.WHITE));
                    }
                    else 
                    {
                        tblSignature.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }


                    #endregion
                    PDFDocument.Add(tblSignature);


                    #region Declaration
                    PdfPTable wrapTableDeclaration = CreateTable(new float[] { 100 }, 4, 0, "none");
                    // `Phrase` does not interpret HTML, so the two exact break spellings are
                    // turned into newlines. Other forms such as `<br>` or `<BR/>` would print
                    // literally.
                    wrapTableDeclaration.AddCell(new Phrase(this.DeclarationText.Replace("<br/>", "\n").Replace("<br />", "\n"), normalFontNunito));

                    PDFDocument.Add(wrapTableDeclaration);
                    #endregion
                }
            }
            catch (Exception ex)
            {
                string ErrorMessage = ex.Message;
                // A bare `throw` rethrows to the caller with the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Fires on the writer's page lifecycle. `OnStartPage` adds the company block to the normal
        /// flow and paints a title band at a fixed position; `OnEndPage` stamps the footer.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                //Client Logo
                try
                {
                    // Any failure here, such as a null or invalid URL or an unreachable image, is
                    // swallowed by the empty catch. That skips the whole company block, including
                    // the address text, but the title and the rest of the page still render.
                    iTextSharp.text.Image reportClientImage = Image.GetInstance(new Uri(ReportClientImage.Url));

                    // Two equal halves: company details on the left, and on the right a nested
                    // 25/75 table whose blank first cell pushes the logo into the right three
                    // quarters.
                    PdfPTable wrapTableCompanyClient = new PdfPTable(new float[] { 50, 50 });
                    wrapTableCompanyClient.DefaultCell.Border = 0;

                    wrapTableCompanyClient.AddCell(new Phrase(CompanyDetails, FontFactory.GetFont("Helvetica", TableContentFontSize, Font.NORMAL, WebColors.GetRgbColor("#000000"))));
                    PdfPTable wrapTableCompanyClient1 = new PdfPTable(new float[] { 25, 75 });

                    wrapTableCompanyClient1.DefaultCell.Border = 0;
                    wrapTableCompanyClient1.AddCell(new Phrase(" ", FontFactory.GetFont("Helvetica", TableContentFontSize, Font.NORMAL, WebColors.GetRgbColor("#000000"))));
                    wrapTableCompanyClient1.AddCell(reportClientImage);
                    wrapTableCompanyClient.AddCell(wrapTableCompanyClient1);

                    // Added to the document flow, so it takes up space at the top of the page
                    // before any ticket content.
                    document.Add(wrapTableCompanyClient);
                }
                catch
                {
                }




                //Report Title
                PdfPTable wrapTableReportTitle = new PdfPTable(1);
                wrapTableReportTitle.DefaultCell.Padding = 5;
                wrapTableReportTitle.DefaultCell.PaddingTop = 2;
                wrapTableReportTitle.SetWidths(new float[] { 100f });
                wrapTableReportTitle.WidthPercentage = 100f;
                // `WriteSelectedRows` needs an absolute width. Page width minus 20 gives 10pt side
                // margins: on A4 (595pt wide) the band is 575pt, drawn from x=10.
                wrapTableReportTitle.TotalWidth = document.PageSize.Width - 20f;
                wrapTableReportTitle.DefaultCell.BorderWidth = 0;
                wrapTableReportTitle.DefaultCell.BackgroundColor = WebColors.GetRgbColor("#49a8d6");

                wrapTableReportTitle.AddCell(new Phrase(ReportTitle,
                    FontFactory.GetFont("Helvetica", ReportTitleFontSize, Font.NORMAL, WebColors.GetRgbColor("#ffffff"))));
                // Writes row 0 only, with its top edge 77pt below the page top, directly onto the
                // page content. Absolute content does not move the flow's cursor.
                wrapTableReportTitle.WriteSelectedRows(0, 1, 10, document.PageSize.Top - 77, writer.DirectContent);


                //Report Space
                iTextSharp.text.Rectangle reportSpace = new iTextSharp.text.Rectangle(10f, document.PageSize.Top - 102, document.PageSize.Right - 10f,
                                                                document.PageSize.Top - 101);
                // Blank lines push flow content down past the title band drawn above, which would
                // otherwise overlap.
                document.Add(new Paragraph("\n\n\n\n\n"));
            }


            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();
                cb.SetTextMatrix(20, 10);
                BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, "Cp1252", false);
                cb.SetFontAndSize(bf, 7);

                // Uses the time each page is closed, in the current culture's short date format,
                // not a date stored on the ticket.
                cb.ShowText("Created : " + System.DateTime.Now.ToShortDateString());
                cb.EndText();

                PdfContentByte cbPageNo = writer.DirectContent;
                cbPageNo.BeginText();
                cbPageNo.SetTextMatrix(document.PageSize.Width - 60, 10);
                cbPageNo.SetFontAndSize(bf, 7);
                int pageN = writer.PageNumber;
                cbPageNo.ShowText("Page : " + writer.PageNumber.ToString());
                cbPageNo.EndText();

                //Copyright Link
                PdfContentByte cbPageCopyRight = writer.DirectContent;
                cbPageCopyRight.BeginText();
                // On A4 this starts at 297.6 − 120 = 177.6pt. The link area below spans from there
                // to centre + 150 (447.6pt) and from y=5 to y=15, covering the text line.
                cbPageCopyRight.SetTextMatrix((document.PageSize.Width / 2) - 120, 10);
                cbPageCopyRight.SetFontAndSize(bf, 7);
                cbPageCopyRight.ShowText(CopyRightText);
                cbPageCopyRight.EndText();
                PdfAction actionLinkedIn = new PdfAction(new Uri(CopyRightUrl));
                cbPageCopyRight.SetAction(actionLinkedIn, document.PageSize.Width / 2 - 120, 5, document.PageSize.Width / 2 + 150, 15);



                //Bottom Space
                iTextSharp.text.Rectangle bottomSpace = new iTextSharp.text.Rectangle(10f, 25f, document.PageSize.Right - 10f, 24f);
                // A 1pt-tall light-grey rule between y=24 and y=25 across the page, inset 10pt
                // each side, sitting above the footer text.
                bottomSpace.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(bottomSpace);
            }

        }

    }
}
