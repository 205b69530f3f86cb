/*
 * Produces a portrait A4 PDF in memory with one ticket for each skip job. Each ticket starts on
 * its own page. GeneratePDF stores the company information and opens the document.
 * GenerateReportData then writes, for each job, a series of borderless tables: ticket header with
 * logo, sale and product details, times, waiting time and waste type, parking and cancellation,
 * optional skip numbers, codes and disposal site, a fixed declaration, addresses, vehicle and
 * driver, signatures, and photos with a company footer. The company information has to be supplied
 * before GenerateReportData runs, because both the logo and the footer read from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Linq.Expressions;
using Zalronia.Core;
using FenbeNia;

using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html.simpleparser;
using System.Web.UI;
using System.Web.UI.DataVisualization.Charting;
using System.Drawing.Imaging;
using Common = FenbeNia;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class PDFSkipTicket1 : PDFBase
    {
        PdfWriter pdfWrite;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Set by GeneratePDF and read by GenerateReportData for the ticket image and the footer
        /// text.
        /// </summary>
        Common.CompanyInformation CompanyInfo = null;

        /// <summary>
        /// The padding arguments are reordered into the Document constructor's left, right, top,
        /// bottom order.
        /// </summary>
        public PDFSkipTicket1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom,
            bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            // The writer is kept per instance; the page events use the writer they are given.
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// compInfo must not be null: GenerateReportData dereferences it before writing the first
        /// ticket.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<FenbeNia.SkipJobHelper.SkipJobDetails> data, Common.CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            CompanyInfo = compInfo;
            PDFDocument.Open();

            GenerateReportData(data);

            PDFDocument.Close();

            if (!CloseStream)
            {
                this.DocumentMemoryStream.Position = 0;
            }

            return this.DocumentMemoryStream;
        }

        private void GenerateReportData(List<FenbeNia.SkipJobHelper.SkipJobDetails> data)
        {
            try
            {
                // The image is loaded once, before the loop, and the same image is added to every
                // ticket's first row. It is loaded even when data is empty.
                iTextSharp.text.Image tst = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                // Counts the tickets written so far, so the last ticket can be told apart from the
                // others.
                int records = 0;

                foreach (FenbeNia.SkipJobHelper.SkipJobDetails item in data)
                {
                    records = records + 1;

                    // Three bold labels and the image fill the four quarter-width cells of one
                    // row.
                    PdfPTable tb1 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    tb1.SetWidths(new float[] { 20, 20, 20, 20 });

                    tb1.AddCell(new Phrase("Type: " + item.Type, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tb1.AddCell(new Phrase("Order No: " + item.OrderNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tb1.AddCell(new Phrase("Ticket No: " + item.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tb1.AddCell(tst);



                    PDFDocument.Add(tb1);

                    PDFDocument.Add(new Paragraph(" "));



                    var contentFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                    PdfPTable tb2 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    tb2.SetWidths(new float[] { 20, 20, 20, 20 });

                    tb2.AddCell(new Phrase("Cash Sale: " + (item.CashSale ? "Yes" : "No"), contentFont));
                    tb2.AddCell(new Phrase("Date: " + item.Date, contentFont));

                    // A null IsProductExchange counts as false. For an exchange, the marker value
                    // "getfromproddesc" shows item.Product. Any other value shows the original
                    // code and the new one, for example "A1 for B2" when the original is A1 and
                    // the new product is B2.
                    if (item.IsProductExchange.HasValue && item.IsProductExchange.Value == true)
                    {
                        if (item.TempPEProduct == "getfromproddesc")//to know if product was selected when original product is null
                        {
                            tb2.AddCell(new Phrase("Product: " + item.Product, contentFont));
                        }
                        else
                        {
                            tb2.AddCell(new Phrase("Product: " + item.TempPEOriginalProductCode + " for " + item.ProductCode, contentFont));
                        }
                    }
                    else
                    {
                        tb2.AddCell(new Phrase("Product: " + item.ProductCode, contentFont));
                    }
                    tb2.AddCell(new Phrase("Customer Order No: " + item.CustomerOrderNo, contentFont));
                    PDFDocument.Add(tb2);
                    PDFDocument.Add(new Paragraph(" "));

                    // The four time fields print as they are; a null field shows only its label.
                    PdfPTable tb5 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    tb5.SetWidths(new float[] { 20, 20, 20, 20 });

                    tb5.AddCell(new Phrase("Time On Site: " + item.TimeOnSite, contentFont));

                    tb5.AddCell(new Phrase("Time Start: " + item.TimeStart, contentFont));

                    tb5.AddCell(new Phrase("Time Stop: " + item.TimeStop, contentFont));

                    tb5.AddCell(new Phrase("Time Complete: " + item.TimeComplete, contentFont));

                    PDFDocument.Add(tb5);
                    PDFDocument.Add(new Paragraph(" "));

                    // When the waiting time is hidden, two blank cells take its place, so the
                    // waste-type label and value stay in the third and fourth columns.
                    PdfPTable tb10 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    tb10.SetWidths(new float[] { 20, 20, 20, 20 });

                    // Only a non-empty value other than "false" shows the waiting time cells;
                    // Convert.ToBoolean throws on any other text than "true" or "false", and the
                    // error is passed on to the caller.
                    if (!string.IsNullOrEmpty(item.WaitingTime) && !(item.WaitingTime.ToLower() == "false"))
                    {
                        tb10.AddCell(new Phrase("Waiting Time: " + (Convert.ToBoolean(item.WaitingTime) ? "Yes" : "No"), contentFont));
                        // A missing charge prints as 0. Otherwise the text is parsed with
                        // Convert.ToDecimal under the current culture, and text that does not
                        // parse throws.
                        tb10.AddCell(new Phrase("Waiting Time Charge: " + ((string.IsNullOrEmpty(item.WaitingTimeCharge) ? 0 : Convert.ToDecimal(item.WaitingTimeCharge))), contentFont));
                    }
                    else
                    {
                        tb10.AddCell(new Phrase(" ", contentFont));
                        tb10.AddCell(new Phrase(" ", contentFont));
                    }

                    tb10.AddCell(new Phrase("Waste Type Code/Confirmed:", contentFont));
                    tb10.AddCell(new Phrase(item.WasteTypeConfCode + "/" + item.WasteTypeConfDesc, contentFont));

                    PDFDocument.Add(tb10);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable tb11 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    tb11.SetWidths(new float[] { 20, 20, 20, 20 });

                    // An empty ParkingTicket prints "No". Any other value must parse as a boolean,
                    // or Convert.ToBoolean throws; the same goes for the value field and
                    // Convert.ToDecimal.
                    tb11.AddCell(new Phrase("Parking Ticket: " + (string.IsNullOrEmpty(item.ParkingTicket) ? ("No") : (Convert.ToBoolean(item.ParkingTicket) ? "Yes" : "No")), contentFont));
                    tb11.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(item.ParkingTicketValue) ? 0 : Convert.ToDecimal(item.ParkingTicketValue)), contentFont));
                    tb11.AddCell(new Phrase("Cancelled: " + (item.Cancelled ? "Yes" : "No"), contentFont));
                    tb11.AddCell(new Phrase("Cancelled Reason: " + item.CancelledReason, contentFont));

                    PDFDocument.Add(tb11);
                    PDFDocument.Add(new Paragraph(" "));

                    #region The below are additional for skips

                    string skipCollected = item.SkipCollectedNo;
                    string skipDelivered = item.SkipDeliveredNo;

                    // The skip number row appears only if at least one of the two numbers is
                    // present. Two empty cells complete its four-column row.
                    if (!string.IsNullOrEmpty(skipCollected) || !string.IsNullOrEmpty(skipDelivered))
                    {
                        PdfPTable tb13 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                        tb13.SetWidths(new float[] { 20, 20, 20, 20 });

                        tb13.AddCell(new Phrase("Skip Col No: " + skipCollected, contentFont));
                        tb13.AddCell(new Phrase("Skip Del No: " + skipDelivered, contentFont));
                        tb13.AddCell(new Phrase("", contentFont));
                        tb13.AddCell(new Phrase("", contentFont));

                        PDFDocument.Add(tb13);
                        PDFDocument.Add(new Paragraph(" "));
                    }

                    #endregion

                    PdfPTable tb6 = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    tb6.SetWidths(new float[] { 20, 20, 20, 20 });

                    tb6.AddCell(new Phrase("SIC Code: " + item.SICCode, contentFont));
                    tb6.AddCell(new Phrase("EWC Code: " + item.WasteTypeEWCCode, contentFont));
                    // Setting Colspan after the first two cells makes only the disposal-site cell
                    // span columns three and four, which completes the row.
                    tb6.DefaultCell.Colspan = 2;
                    tb6.AddCell(new Phrase("Disposal Site: " + item.TipOutletName, contentFont));

                    PDFDocument.Add(tb6);
                    PDFDocument.Add(new Paragraph(" "));

                    // A single column holds the fixed declaration across the full table width.
                    PdfPTable tb7 = CreateTable(new float[] { 100 }, 4, 0, "none");
                    tb7.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", contentFont));
                    PDFDocument.Add(tb7);

                    PDFDocument.Add(new Paragraph(" "));



                    // Bold labels go in the first row and the addresses in the second row.
                    PdfPTable tb3 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    tb3.SetWidths(new float[] { 50, 50 });

                    tb3.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    tb3.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    tb3.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", item.AccountName, item.AccountAddressLine1, item.AccountAddressLine2, item.AccountAddressLine3, item.AccountAddressLine4, item.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    // The delivery address cell has seven lines, starting with the delivery
                    // address number.
                    tb3.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", item.DelliveryAddressNo, item.DeliveryAddressName, item.DeliveryAddressLine1, item.DeliveryAddressLine2, item.DeliveryAddressLine3, item.DeliveryAddressLine4, item.DeliveryAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(tb3);

                    PDFDocument.Add(new Paragraph(" "));

                    // A one-column table, so vehicle and driver appear on separate rows.
                    PdfPTable tb4 = CreateTable(new float[] { 100 }, 4, 0, "none");
                    tb4.AddCell(new Paragraph("Vehicle: " + item.Vehicle, contentFont));
                    tb4.AddCell(new Paragraph("Driver: " + item.Driver, contentFont));
                    PDFDocument.Add(tb4);

                    PDFDocument.Add(new Paragraph(" "));

                    // Signer names go in the first row and the signature images in the second row,
                    // under the matching name.
                    PdfPTable tb8 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    tb8.SetWidths(new float[] { 50, 50 });

                    tb8.AddCell(new Phrase("Customer: " + item.CustomerSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tb8.AddCell(new Phrase("Driver: " + item.DriverSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    // A missing signature is replaced by an empty phrase, so the row still gets
                    // two cells and the columns stay aligned. Signatures and photos are converted
                    // to PNG by Image.GetInstance.
                    if (item.PdfCustomerSignature != null)
                    {
                        tb8.AddCell(iTextSharp.text.Image.GetInstance(item.PdfCustomerSignature, ImageFormat.Png));
                    }
                    else
                    {
                        tb8.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (item.PdfDriverSignature != null)
                    {
                        tb8.AddCell(iTextSharp.text.Image.GetInstance(item.PdfDriverSignature, ImageFormat.Png));
                    }
                    else
                    {
                        tb8.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(tb8);

                    PDFDocument.Add(new Paragraph(" "));

                    // Photo labels, then the photos or empty placeholders, then a footer cell that
                    // spans both columns.
                    PdfPTable tb9 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    tb9.SetWidths(new float[] { 50, 50 });

                    tb9.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    tb9.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    if (item.PdfPhoto1 != null)
                    {
                        tb9.AddCell(iTextSharp.text.Image.GetInstance(item.PdfPhoto1, ImageFormat.Png));
                    }
                    else
                    {
                        tb9.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (item.PdfPhoto2 != null)
                    {
                        tb9.AddCell(iTextSharp.text.Image.GetInstance(item.PdfPhoto2, ImageFormat.Png));
                    }
                    else
                    {
                        tb9.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    // The footer text is built from the company name, registration, VAT, permit
                    // and waste carrier numbers. It begins with five \r characters, and a further
                    // \r separates the two parts.
                    string s = "\r\r\r\r\r" + CompanyInfo.Name + ". Company Registration: " + CompanyInfo.LicenceNo + "  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11\r";
                    s = s + "Environmental Permit number: " + CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: " + CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency";

                    // Border 0 and centre alignment are set on this cell itself, because a cell
                    // added as a PdfPCell does not take DefaultCell's settings.
                    PdfPCell footerCell = new PdfPCell(new Phrase(s, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    footerCell.Colspan = 2;
                    footerCell.Border = 0;
                    footerCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    tb9.AddCell(footerCell);

                    PDFDocument.Add(tb9);

                    // A new page is started after every ticket but the last one. With three
                    // tickets, pages break after the first and the second, and no blank page is
                    // left at the end.
                    if (records < data.Count)
                    {
                        PDFDocument.NewPage();
                    }
                }

            }
            catch (Exception ex)
            {
                string message = ex.Message;
                throw;

            }
        }

        /// <summary>
        /// Hooks the shared header and footer renderers into every page the writer produces.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Uses the writer passed in, so it draws on the document being built.
                PDFBase.RenderHeader(document, writer);
            }

            /// <summary>
            /// Runs as each page is finished, including the last page when the document is closed.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
