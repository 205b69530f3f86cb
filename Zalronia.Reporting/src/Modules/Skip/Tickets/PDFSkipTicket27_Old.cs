/*
 * Builds an A4 skip ticket PDF in memory from a list of skip job details, with one block of
 * stacked tables per job. The constructor creates the document, its MemoryStream and a PdfWriter,
 * and registers itsEvents so that a header and a footer are rendered on each page. GeneratePDF
 * stores the title and company details and opens the document. It then lets GenerateReportData add
 * every job's tables in list order, closes the document and returns the stream. Rendering reads
 * the stored company details, so that assignment must come before the document is filled.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using FenbeNia;
using static FenbeNia.SkipJobHelper;
using System.IO;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class PDFSkipTicket27_Old : PDFBase
    {
        /// <summary>
        /// The writer bound to this instance's document; the page events draw with the writer
        /// they are given.
        /// </summary>
        PdfWriter pdfWrite;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Null until GeneratePDF assigns it. GenerateReportData dereferences it for the ticket
        /// image and the footer text.
        /// </summary>
        CompanyInformation CompanyInfo = null;

        /// <summary>
        /// Page event handler that the constructor attaches to the writer. iText calls it as each
        /// page opens and closes, so the header and footer repeat on every page the job tables flow
        /// onto.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            #region Page Event Handler
            /// <summary>
            /// Renders the page header.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // This uses the writer passed in, so it draws on the document being built.
                RenderHeader(document, writer);
            }

            /// <summary>
            /// Fires as each page finishes, including the last one when the document is closed, so
            /// the final page also gets a footer.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
            {
                RenderFooter(document, writer);
            }
            #endregion
        }

        /// <summary>
        /// The parameters arrive in left, top, right, bottom order, but Document takes left, right,
        /// top, bottom, hence the reordering. The writer and its page event are set up here, so
        /// both are in place before GeneratePDF opens the document.
        /// </summary>
        public PDFSkipTicket27_Old(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, Boolean closeWriterOpen)
        {
            base.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            base.DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // Decides whether closing the document also closes the MemoryStream. With false, the
            // stream stays open for the caller to read.
            base.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = base.CloseStream;
        }

        /// <summary>
        /// Builds the whole PDF in one pass: open, fill, close. The constructor creates one
        /// document and one stream, so each instance yields one PDF.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(string reportTitle, List<FenbeNia.SkipJobHelper.SkipJobDetails> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            this.CompanyInfo = compInfo;

            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();

            // Seeking a closed MemoryStream throws, so the stream is rewound only when it was left
            // open, which lets the caller read from the first byte. A closed stream is returned as
            // it is, and its bytes remain readable through ToArray.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }


        /// <summary>
        /// Any exception is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<SkipJobDetails> data)
        {
            try
            {
                // Loaded once and reused in the first row of every job. A null CompanyInfo fails
                // here with NullReferenceException before any job is written.
                iTextSharp.text.Image headerImg = this.TransalateImageUrlToImage(this.CompanyInfo.ImgTicketUrl);

                // No new page is started between jobs, so a job can begin partway down a page and
                // break across pages.
                foreach (SkipJobDetails arrItems in data)
                {
                    // Four equal relative widths: 20 out of a total of 80 gives each column a
                    // quarter of the table. Each row needs all four cells, because iText leaves
                    // out an incomplete last row when the table is added.
                    PdfPTable headerOne = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    headerOne.SetWidths(new float[] { 20, 20, 20, 20 });

                    headerOne.AddCell(new Phrase("Type: " + arrItems.Type, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    headerOne.AddCell(new Phrase("Order No: " + arrItems.OrderNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    headerOne.AddCell(new Phrase("Ticket No: " + arrItems.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    // The image is added directly as the fourth cell.
                    headerOne.AddCell(headerImg);
                   
                    PDFDocument.Add(headerOne);
                    // A single-space paragraph puts a blank line between tables; the same pattern
                    // follows the tables below.
                    PDFDocument.Add(new Paragraph(" "));
                                        
                    Font font_12 = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                    PdfPTable headerTwo = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    headerTwo.SetWidths(new float[] { 20, 20, 20, 20 });

                    headerTwo.AddCell(new Phrase("Cash Sale: " + (arrItems.CashSale ? "Yes" : "No"), font_12));
                    headerTwo.AddCell(new Phrase("Date: " + arrItems.Date, font_12));
                    // IsProductExchange is nullable, and null counts as not an exchange. For an
                    // exchange, the marker value in TempPEProduct selects the product description.
                    // Otherwise the original and new codes are shown, so original A1 and code B2
                    // print as "Product: A1 for B2".
                    if (arrItems.IsProductExchange.HasValue && arrItems.IsProductExchange.Value)
                    {
                        if (arrItems.TempPEProduct == "getfromproddesc")
                        {
                            headerTwo.AddCell(new Phrase("Product: " + arrItems.Product, font_12));
                        }
                        else
                        {
                            headerTwo.AddCell(new Phrase("Product: " + arrItems.TempPEOriginalProductCode + " for " + arrItems.ProductCode, font_12));
                        }
                    }
                    else
                    {
                        headerTwo.AddCell(new Phrase("Product: " + arrItems.ProductCode, font_12));
                    }
                    headerTwo.AddCell(new Phrase("Customer Order No: " + arrItems.CustomerOrderNo, font_12));
                    PDFDocument.Add(headerTwo);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable headerThree = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    headerThree.SetWidths(new float[] { 20, 20, 20, 20 });

                    headerThree.AddCell(new Phrase("Time On Site: " + arrItems.TimeOnSite, font_12));
                    headerThree.AddCell(new Phrase("Time Start: " + arrItems.TimeStart, font_12));
                    headerThree.AddCell(new Phrase("Time Stop: " + arrItems.TimeStop, font_12));
                    headerThree.AddCell(new Phrase("Time Complete: " + arrItems.TimeComplete, font_12));
                    PDFDocument.Add(headerThree);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable headerFour = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    headerFour.SetWidths(new float[] { 20, 20, 20, 20 });
                    // ToLower makes the test case-insensitive, so "False" also takes the blank
                    // branch. Any other non-empty text goes to Convert.ToBoolean, which accepts
                    // only true or false text (any case, spaces trimmed). Anything else throws
                    // FormatException and ends the report.
                    if (!string.IsNullOrEmpty(arrItems.WaitingTime) && arrItems.WaitingTime.ToLower() != "false")
                    {
                        headerFour.AddCell(new Phrase("Waiting Time: " + (Convert.ToBoolean(arrItems.WaitingTime) ? "Yes" : "No"), font_12));
                        // An empty charge prints as zero. A non-empty one is parsed by
                        // Convert.ToDecimal using the current culture and throws on non-numeric
                        // text.
                        headerFour.AddCell(new Phrase("Waiting Time Charge: " + (string.IsNullOrEmpty(arrItems.WaitingTimeCharge) ? (decimal)0.00 : Convert.ToDecimal(arrItems.WaitingTimeCharge)).ToString(), font_12));
                    }
                    else
                    {
                        // Two blank cells stand in for the waiting-time pair, so the waste type
                        // label and value still land in columns three and four.
                        headerFour.AddCell(new Phrase(" ", font_12));
                        headerFour.AddCell(new Phrase(" ", font_12));

                    }

                    headerFour.AddCell(new Phrase("Waste Type Code/Confirmed:", font_12));
                    headerFour.AddCell(new Phrase((arrItems.WasteTypeConfCode + "/" + arrItems.WasteTypeConfDesc), font_12));
                    PDFDocument.Add(headerFour);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable headerFive = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    headerFive.SetWidths(new float[] { 20, 20, 20, 20 });
                    // An empty value prints No. Any other value goes through Convert.ToBoolean and
                    // throws unless it is true or false text.
                    headerFive.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(arrItems.ParkingTicket) ? (Convert.ToBoolean(arrItems.ParkingTicket) ? "Yes" : "No") : "No"), font_12));
                    // Parsed the same way as the waiting-time charge: empty becomes zero, and
                    // non-numeric text throws.
                    headerFive.AddCell(new Phrase("Parking Ticket Value: " + (string.IsNullOrEmpty(arrItems.ParkingTicketValue) ? (decimal)0.00 : Convert.ToDecimal(arrItems.ParkingTicketValue)).ToString(), font_12));
                    headerFive.AddCell(new Phrase("Cancelled: " + (arrItems.Cancelled ? "Yes" : "No"), font_12));
                    headerFive.AddCell(new Phrase("Cancelled Reason: " + arrItems.CancelledReason, font_12));
                    PDFDocument.Add(headerFive);
                    PDFDocument.Add(new Paragraph(" "));

                    string skipCollectedNumber = arrItems.SkipCollectedNo;
                    string skipDeliveredNumber = arrItems.SkipDeliveredNo;

                    // The row appears when at least one number is present, and a missing number
                    // prints only its label. The two empty cells complete the four-column row.
                    if (!string.IsNullOrEmpty(skipCollectedNumber) || !string.IsNullOrEmpty(skipDeliveredNumber))
                    {
                        PdfPTable headerSix = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                        headerSix.SetWidths(new float[] { 20, 20, 20, 20 });

                        headerSix.AddCell(new Phrase("Skip Col No: " + skipCollectedNumber, font_12));
                        headerSix.AddCell(new Phrase("Skip Del No: " + skipDeliveredNumber, font_12));
                        headerSix.AddCell(new Phrase("", font_12));
                        headerSix.AddCell(new Phrase("", font_12));
                        PDFDocument.Add(headerSix);
                        PDFDocument.Add(new Paragraph(" "));
                    }

                    PdfPTable headerSeven = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    headerSeven.SetWidths(new float[] { 20, 20, 20, 20 });

                    headerSeven.AddCell(new Phrase("SIC Code: " + arrItems.SICCode, font_12));
                    headerSeven.AddCell(new Phrase("EWC Code: " + arrItems.WasteTypeEWCCode, font_12));
                    // From here on the default cell spans two columns, so one blank cell fills
                    // columns three and four and completes the row.
                    headerSeven.DefaultCell.Colspan = 2;
                    headerSeven.AddCell(new Phrase(" ", font_12));
                    PDFDocument.Add(headerSeven);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable headerEight = CreateTable(new float[] { 100 }, 4, 0, "none");

                    headerEight.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’",
                        font_12));
                    PDFDocument.Add(headerEight);
                    PDFDocument.Add(new Paragraph(" "));

                    // Two equal columns: the first row holds the labels and the second holds the
                    // address blocks.
                    PdfPTable headerNine = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    headerNine.SetWidths(new float[] { 50, 50 });

                    headerNine.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    headerNine.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    // Every line slot is printed even when it is blank, so a missing address line
                    // leaves an empty line in the block; null fields format as empty text.
                    headerNine.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", arrItems.AccountName, arrItems.AccountAddressLine1, arrItems.AccountAddressLine2,
                        arrItems.AccountAddressLine3, arrItems.AccountAddressLine4, arrItems.AccountAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    headerNine.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", arrItems.DelliveryAddressNo, arrItems.DeliveryAddressName, arrItems.DeliveryAddressLine1, arrItems.DeliveryAddressLine2,
                        arrItems.DeliveryAddressLine3, arrItems.DeliveryAddressLine4, arrItems.DeliveryAddressPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(headerNine);
                    PDFDocument.Add(new Paragraph(" "));

                    // One column, so Vehicle and Driver each take a full-width row.
                    PdfPTable headerTen = CreateTable(new float[] { 100 }, 4, 0, "none");
                    headerTen.AddCell(new Paragraph("Vehicle: " + arrItems.Vehicle, font_12));
                    headerTen.AddCell(new Paragraph("Driver: " + arrItems.Driver, font_12));
                    PDFDocument.Add(headerTen);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable headerEleven = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    headerEleven.SetWidths(new float[] { 50, 50 });

                    headerEleven.AddCell(new Phrase("Customer: " + arrItems.CustomerSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    headerEleven.AddCell(new Phrase("Driver: " + arrItems.DriverSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    // An absent signature is replaced by an empty cell, which keeps the two-column
                    // row complete. A present signature is converted to a PNG-format PDF image.
                    if (arrItems.PdfCustomerSignature != null)
                    {
                        headerEleven.AddCell(iTextSharp.text.Image.GetInstance(arrItems.PdfCustomerSignature, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        headerEleven.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (arrItems.PdfDriverSignature != null)
                    {
                        headerEleven.AddCell(iTextSharp.text.Image.GetInstance(arrItems.PdfDriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        headerEleven.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }


                    PDFDocument.Add(headerEleven);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable headerTwelve = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    headerTwelve.SetWidths(new float[] { 50, 50 });

                    headerTwelve.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    headerTwelve.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    // Photos follow the same placeholder rule as the signatures, so the photo row
                    // always has two cells.
                    if (arrItems.PdfPhoto1 != null)
                    {
                        headerTwelve.AddCell(iTextSharp.text.Image.GetInstance(arrItems.PdfPhoto1, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        headerTwelve.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (arrItems.PdfPhoto2 != null)
                    {
                        headerTwelve.AddCell(iTextSharp.text.Image.GetInstance(arrItems.PdfPhoto2, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        headerTwelve.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    // Company registration, VAT, permit and carrier numbers are joined into one
                    // text block; a null property adds nothing to the text.
                    string headerTextOne = "\r" + "\r" + "\r" + "\r" + "\r" + CompanyInfo.Name + ". Company Registration: " + CompanyInfo.LicenceNo + "  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11" + "\r";
                    headerTextOne = headerTextOne + "Environmental Permit number: " + CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: " + CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency";
                    PdfPCell cellText = new PdfPCell(new Phrase(headerTextOne, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    // Spanning both columns makes this cell a full row of its own under the
                    // photos, with no border and centred text.
                    cellText.Colspan = 2;
                    cellText.Border = 0;
                    cellText.HorizontalAlignment = Element.ALIGN_CENTER;
                    headerTwelve.AddCell(cellText);

                    // No blank paragraph follows this last table, so the next job's first row
                    // comes straight after it.
                    PDFDocument.Add(headerTwelve);
                }
            }
            catch(Exception Ex)
            {
                // A bare throw rethrows the same exception with its original stack trace.
                string check = Ex.Message;
                throw;
            }
        }
    }
}
