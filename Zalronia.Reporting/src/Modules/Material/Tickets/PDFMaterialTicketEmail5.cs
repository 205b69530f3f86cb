/*
 * Renders material job tickets as a PDF on portrait A4 pages with caller-set margins, one labelled
 * ticket for each MaterialJobDetails. The constructor ties the document to an in-memory stream
 * through a PdfWriter and attaches a page event handler that calls RenderHeader as each page
 * starts and RenderFooter as it ends. GeneratePDF opens the document, lets GenerateReportData add
 * every ticket's tables, closes the document and returns the stream. Each ticket is a run of
 * tables separated by blank paragraphs and ends with photos and a company line built from the
 * CompanyInformation given to the constructor.
 */
namespace Zalronia.Reporting.Modules.Material.Tickets
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using FenbeNia;
    using static FenbeNia.MaterialJobHelper;

    public class PDFMaterialTicketEmail5 : PDFBase
    {
        /// <summary>
        /// Each instance holds its own writer. The page event handler uses the writer it is
        /// handed.
        /// </summary>
        PdfWriter pdfWrite;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// GenerateReportData reads the ticket image URL, name, licence and VAT number from this
        /// object, so it must be non-null before GeneratePDF runs.
        /// </summary>
        CompanyInformation CompanyInfo = null;
        /// <summary>
        /// Must run before GeneratePDF. closeWriterOpen is copied to the base CloseStream and to
        /// the writer's CloseStream; when it is true, closing the document also closes the memory
        /// stream.
        /// </summary>
        public PDFMaterialTicketEmail5(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation compInfo)
        {
            CompanyInfo = compInfo;
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }
        /// <summary>
        /// Open, content, Close must stay in this order, because content needs an open document and
        /// Close writes the finished PDF into the stream. A stream left open is rewound to 0 for
        /// the caller; a closed one still yields its bytes through MemoryStream.ToArray.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<MaterialJobDetails> data)
        {
            ReportTitle = reportTitle;
            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception stops output at that point and is passed on to the caller.
        /// </summary>
        void GenerateReportData(List<MaterialJobDetails> data)
        {
            try
            {
                // Converted once before the loop and reused in every ticket's header, however many
                // jobs there are. CompanyInfo must be non-null here, or the first line of the try
                // fails.
                Image TickerImage = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                iTextSharp.text.Font smallNormal = FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
                iTextSharp.text.Font cellHeader = FontFactory.GetFont("Helvetica", 9, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
                foreach (MaterialJobDetails item in data)
                {
                    // Four equal columns. The first row holds the ticket number with the cash-sale
                    // flag, the order number, the date and the ticket image; the leading "\r\r"
                    // pushes the text down beside the image. The second row is four single-space
                    // cells that act as a spacer.
                    PdfPTable tableHead = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    tableHead.SetWidths(new float[] { 20, 20, 20, 20 });
                    tableHead.AddCell(new Phrase("\r\rTicket No: " + item.TicketNo + "\r\rCash Sale: " + (item.CashSale ? "Yes" : "No"), cellHeader));
                    tableHead.AddCell(new Phrase("\r\rOrder No: " + item.OrderNo, cellHeader));
                    tableHead.AddCell(new Phrase("\r\rDate: " + item.Date, cellHeader));
                    tableHead.AddCell(TickerImage);
                    tableHead.AddCell(new Phrase(" ", cellHeader));
                    tableHead.AddCell(new Phrase(" ", cellHeader));
                    tableHead.AddCell(new Phrase(" ", cellHeader));
                    tableHead.AddCell(new Phrase(" ", cellHeader));
                    PDFDocument.Add(tableHead);
                    // A one-space paragraph adds a blank line of vertical space between sections;
                    // the same pattern follows each table below.
                    PDFDocument.Add(new Paragraph(" "));
                    PdfPTable tblAddress = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    // Equal relative widths split the page into two halves, account on the left
                    // and delivery on the right.
                    tblAddress.SetWidths(new float[] { 50, 50 });
                    tblAddress.AddCell(new Phrase("Account Address:", cellHeader));
                    tblAddress.AddCell(new Phrase("Delivery Address:", cellHeader));
                    // Empty or null parts still produce their newline, so the account block is
                    // always six lines. The delivery block is seven, with DelliveryAddressNo on
                    // the first line.
                    tblAddress.AddCell(new Phrase($"{item.AccountName}\n{item.AccountAddressLine1}\n{item.AccountAddressLine2}\n{item.AccountAddressLine3}\n{item.AccountAddressLine4}\n{item.AccountAddressPostcode}", smallNormal));
                    tblAddress.AddCell(new Phrase($"{item.DelliveryAddressNo}\n{item.DeliveryAddressName}\n{item.DeliveryAddressLine1}\n{item.DeliveryAddressLine2}\n{item.DeliveryAddressLine3}\n{item.DeliveryAddressLine4}\n{item.DeliveryAddressPostcode}", smallNormal));
                    PDFDocument.Add(tblAddress);
                    PDFDocument.Add(new Paragraph(" "));

                    // Payment details appear only for cash sales; otherwise this table and its
                    // spacer paragraph are left out. The six columns give one label row and one
                    // value row, with amounts in the current culture's currency format.
                    if (item.CashSale)
                    {
                        PdfPTable tblPayment = CreateTable(new float[] { 20, 20, 20, 20, 20, 20 }, 4, 0, "none");
                        tblPayment.SetWidths(new float[] { 20, 20, 20, 20, 20, 20 });
                        tblPayment.AddCell(new Phrase("Payment Type", smallNormal));
                        tblPayment.AddCell(new Phrase("Payment Nett", smallNormal));
                        tblPayment.AddCell(new Phrase("Payment Vatt", smallNormal));
                        tblPayment.AddCell(new Phrase("Payment Gross", smallNormal));
                        tblPayment.AddCell(new Phrase("Handheld Type", smallNormal));
                        tblPayment.AddCell(new Phrase("Handheld Total", smallNormal));

                        tblPayment.AddCell(new Phrase(item.PaymentTypeString, smallNormal));
                        tblPayment.AddCell(new Phrase($"{item.PaymentNett:C}", smallNormal));
                        tblPayment.AddCell(new Phrase($"{item.PaymentVatt:C}", smallNormal));
                        tblPayment.AddCell(new Phrase($"{item.PaymentGross:C}", smallNormal));
                        tblPayment.AddCell(new Phrase(item.PaymentHandheldType, smallNormal));
                        tblPayment.AddCell(new Phrase($"{item.PaymentHandheldTotal:C}", smallNormal));

                        PDFDocument.Add(tblPayment);
                        PDFDocument.Add(new Paragraph(" "));

                    }

                    PdfPTable tblWaitingCharge = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    tblWaitingCharge.SetWidths(new float[] { 20, 20, 20, 20 });
                    // WaitingTime is text. Empty or null reads as No; otherwise Convert.ToBoolean
                    // parses it and accepts "True" or "False" in any letter case. "true" shows
                    // Yes, but "1" or "Y" throws FormatException, which the catch below passes to
                    // the caller, ending the PDF.
                    tblWaitingCharge.AddCell(new Phrase($"Waiting Time: " + ((!string.IsNullOrEmpty(item.WaitingTime) && Convert.ToBoolean(item.WaitingTime)) ? "Yes" : "No"), smallNormal));
                    // An empty or null charge prints as zero in currency form. Other text goes
                    // through Convert.ToDecimal with the current culture, so "12.5" under en-GB
                    // prints £12.50, and non-numeric text throws FormatException.
                    tblWaitingCharge.AddCell(new Phrase("Waiting Time Charge: " + $"{(string.IsNullOrEmpty(item.WaitingTimeCharge) ? (decimal)0 : Convert.ToDecimal(item.WaitingTimeCharge)):C}", smallNormal));
                    tblWaitingCharge.AddCell(new Phrase($"Customer Order No: " + item.CustomerOrderNo, smallNormal));
                    tblWaitingCharge.AddCell(new Phrase($"Haulier Ref: " + item.HaulierCode, smallNormal));
                    PDFDocument.Add(tblWaitingCharge);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable tblCancelCollected = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    tblCancelCollected.SetWidths(new float[] { 20, 20, 20, 20 });
                    tblCancelCollected.AddCell(new Phrase($"Cancelled: " + (item.Cancelled ? "Yes" : "No"), smallNormal));
                    tblCancelCollected.AddCell(new Phrase($"Cancelled Reason: " + item.CancelledReason, smallNormal));
                    // The null checks print the label with an empty value when a collection or
                    // delivery time is missing.
                    tblCancelCollected.AddCell(new Phrase("Collected: " + (item.TimeCollected != null ? item.TimeCollected.ToString() : ""), smallNormal));
                    tblCancelCollected.AddCell(new Phrase($"Delivered " + (item.TimeDelivered != null ? item.TimeDelivered.ToString() : ""), smallNormal));
                    PDFDocument.Add(tblCancelCollected);
                    PDFDocument.Add(new Paragraph(" "));

                    // With a single column, each of the seven labelled fields takes its own row; a
                    // null field leaves only its label.
                    PdfPTable tbVehicleInfo = CreateTable(new float[] { 100 }, 4, 0, "none");
                    tbVehicleInfo.AddCell(new Paragraph($"Vehicle: " + item.Vehicle, smallNormal));
                    tbVehicleInfo.AddCell(new Paragraph("Driver: " + item.Driver, smallNormal));
                    tbVehicleInfo.AddCell(new Paragraph("Notes: " + item.Notes, smallNormal));
                    tbVehicleInfo.AddCell(new Paragraph("Short Notes: " + item.ShortNotes, smallNormal));
                    tbVehicleInfo.AddCell(new Paragraph("Directions: " + item.Directions, smallNormal));
                    tbVehicleInfo.AddCell(new Paragraph($"Mobile Coll Notes: " + item.NotesCollMobile, smallNormal));
                    tbVehicleInfo.AddCell(new Paragraph($"Mobile Del Notes: " + item.NotesDellMobile, smallNormal));
                    PDFDocument.Add(tbVehicleInfo);
                    PDFDocument.Add(new Paragraph(" "));

                    // Eleven widths match the eleven header cells and the eleven cells each job
                    // item adds, so every item is one row. The Unit column gets half the width of
                    // each of the others.
                    PdfPTable tbProductInfo = CreateTable(new float[] { 10, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4, 0.4f, "black");
                    tbProductInfo.SetWidths(new float[] { 10, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
                    tbProductInfo.AddCell(new Paragraph($"Product", cellHeader));
                    tbProductInfo.AddCell(new Paragraph($"Unit", cellHeader));
                    tbProductInfo.AddCell(new Paragraph($"Outlet", cellHeader));
                    tbProductInfo.AddCell(new Paragraph($"Qty", cellHeader));
                    tbProductInfo.AddCell(new Paragraph($"Tare W", cellHeader));
                    tbProductInfo.AddCell(new Paragraph($"Tare DT", cellHeader));
                    tbProductInfo.AddCell(new Paragraph($"T Tally", cellHeader));
                    tbProductInfo.AddCell(new Paragraph($"Gross W", cellHeader));
                    tbProductInfo.AddCell(new Paragraph($"Gross DT", cellHeader));
                    tbProductInfo.AddCell(new Paragraph($"G Tally", cellHeader));
                    tbProductInfo.AddCell(new Paragraph($"Net W", cellHeader));

                    foreach (var j in item.JobItems)
                    {
                        // ProductCode and EwcCode share one cell, on two lines.
                        tbProductInfo.AddCell(new Paragraph($"{j.ProductCode}\n{j.EwcCode}", smallNormal));
                        tbProductInfo.AddCell(new Paragraph($"{j.UnitOfSale}", smallNormal));
                        tbProductInfo.AddCell(new Paragraph($"{j.Outlet}", smallNormal));
                        // Only QtyRecorded is printed here, and a null value interpolates as an
                        // empty string.
                        tbProductInfo.AddCell(new Paragraph($"{j.QtyRecorded}", smallNormal));
                        tbProductInfo.AddCell(new Paragraph($"{j.TareWeight}", smallNormal));
                        // Dates print in the current culture's short date form with the time
                        // dropped; a missing date leaves the cell empty.
                        tbProductInfo.AddCell(new Paragraph($"{(j.TareDateTime.HasValue ? j.TareDateTime.Value.ToShortDateString() : "")}", smallNormal));
                        tbProductInfo.AddCell(new Paragraph($"{j.TareTally}", smallNormal));
                        tbProductInfo.AddCell(new Paragraph($"{j.GrossWeight}", smallNormal));
                        tbProductInfo.AddCell(new Paragraph($"{(j.GrossDateTime.HasValue ? j.GrossDateTime.Value.ToShortDateString() : "")}", smallNormal));
                        tbProductInfo.AddCell(new Paragraph($"{j.GrossTally}", smallNormal));
                        tbProductInfo.AddCell(new Paragraph($"{j.NetWeight}", smallNormal));
                    }


                    PDFDocument.Add(tbProductInfo);
                    PDFDocument.Add(new Paragraph(" "));

                    // Two columns and four rows: from-labels, from-signatures, to-labels,
                    // to-signatures.
                    PdfPTable tbSigns = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    tbSigns.SetWidths(new float[] { 50, 50 });
                    tbSigns.AddCell(new Phrase("From Customer: " + item.FromCustomerSignedBy, smallNormal));
                    tbSigns.AddCell(new Phrase("From Driver: " + item.FromDriverSignedBy, smallNormal));

                    if (item.PdfFromCustomerSignature != null)
                    {
                        tbSigns.AddCell(Image.GetInstance(item.PdfFromCustomerSignature, BaseColor.RED));
                    }
                    else
                    {
                        // The empty phrase fills the slot of a missing signature so each row still
                        // has two cells. Without it, every later cell would shift one column and
                        // the labels would no longer sit above their signatures.
                        tbSigns.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (item.PdfFromDriverSignature != null)
                    {
                        tbSigns.AddCell(Image.GetInstance(item.PdfFromDriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        tbSigns.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    tbSigns.AddCell(new Phrase("To Customer: " + item.ToCustomerSignedBy, smallNormal));
                    tbSigns.AddCell(new Phrase("To Driver: " + item.ToDriverSignedBy, smallNormal));

                    if (item.PdfToCustomerSignature != null)
                    {
                        tbSigns.AddCell(Image.GetInstance(item.PdfToCustomerSignature, BaseColor.RED));
                    }
                    else
                    {
                        tbSigns.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (item.PdfToDriverSignature != null)
                    {
                        tbSigns.AddCell(Image.GetInstance(item.PdfToDriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        tbSigns.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    PDFDocument.Add(tbSigns);
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable tbPics = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    tbPics.SetWidths(new float[] { 50, 50 });
                    tbPics.AddCell(new Phrase("Photo 1: ", smallNormal));
                    tbPics.AddCell(new Phrase("Photo 2: ", smallNormal));

                    if (item.PdfPhoto1 != null)
                    {
                        Image img = Image.GetInstance(item.PdfPhoto1, BaseColor.RED);
                        // Each photo is drawn at 60 percent of its natural size; a 500 by 400
                        // image becomes 300 by 240.
                        img.ScalePercent(60f);
                        tbPics.AddCell(img);
                    }
                    else
                    {
                        tbPics.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (item.PdfPhoto2 != null)
                    {
                        Image img = Image.GetInstance(item.PdfPhoto2, BaseColor.RED);
                        img.ScalePercent(60f);
                        tbPics.AddCell(img);
                    }
                    else
                    {
                        tbPics.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    // Five leading carriage returns push the company line below the photos. The
                    // name, licence and VAT number come from CompanyInfo.
                    String text = "\r\r\r\r\r" + CompanyInfo.Name + ". Waste Carrier / Site License: " + CompanyInfo.LicenceNo + "  VAT Registration No: " + CompanyInfo.VatNo;
                    PdfPCell cell = new PdfPCell(new Phrase(text, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    // Spanning both columns makes the line the last full-width row of the photo
                    // table, centred beneath both photos.
                    cell.Colspan = 2;
                    cell.Border = 0;
                    cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    tbPics.AddCell(cell);
                    PDFDocument.Add(tbPics);
                }

            }
            catch (Exception ex)
            {
                String msg = ex.Message;
                // throw; rethrows the original exception with its stack trace, so GeneratePDF is
                // left before its Close call.
                throw;
            }
        }
        /// <summary>
        /// Page event handler attached in the constructor. iText calls it as each page starts and
        /// ends and passes in the writer and document it is working with.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Uses the writer passed in, so the header goes through this document's writer.
                RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // Runs as each page ends, with the same document and writer that OnStartPage
                // received for that page.
                RenderFooter(document, writer);
            }
        }
    }
}
