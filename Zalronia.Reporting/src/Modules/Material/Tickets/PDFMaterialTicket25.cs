/*
 * Builds an A4 PDF of material job tickets in memory with iTextSharp. The constructor binds a
 * Document to a MemoryStream through a PdfWriter and attaches page events that draw a shared
 * header and footer on every page. GeneratePDF opens the document, has GenerateReportData write
 * one ticket per job in list order, then closes it and returns the stream. Each ticket is a stack
 * of tables: sender header, job and account details, cash-sale payment when it applies, delivery
 * and vehicle data, line items, signatures, optional photos and sender registration details. The
 * logo field is loaded once per run and read by every ticket's header, so it must be set before
 * the first header is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using static FenbeNia.MaterialJobHelper;
using LanbeZo;
using System.Drawing.Imaging;

namespace Zalronia.Reporting.Modules.Material.Tickets
{
    /// <summary>
    /// The document, stream, close flag, report title and CreateTable helper are used here without
    /// being declared, and come from PDFBase. Each instance owns one document and one stream, both
    /// created in the constructor and filled by GeneratePDF.
    /// </summary>
    public class PDFMaterialTicket25 : PDFBase
    {
        /// <summary>
        /// Each instance has its own writer; itsEvents passes the writer it is handed to
        /// RenderHeader.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Company details printed on every ticket. Its ticket image URL gives the logo, and its
        /// name, address, phone, fax, waste carrier, registration and VAT numbers fill the header,
        /// vehicle table and footer. A null value throws at its first use in GenerateReportData.
        /// </summary>
        CompanyInformation Sender;
        /// <summary>
        /// Loaded from Sender at the start of GenerateReportData and reused by each ticket's
        /// header. When it is null, the header leaves the logo column blank.
        /// </summary>
        private Image imgLogo;
        BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// iTextSharp's Document takes margins in left, right, top, bottom order, so the right and
        /// top arguments swap places here compared with the parameter list. When closeWriterOpen is
        /// true, closing the document also closes the MemoryStream; when false, the stream stays
        /// open for the caller to read.
        /// </summary>
        public PDFMaterialTicket25(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation sender)
        {
            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            Sender = sender;
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // A fresh itsEvents is attached before the document is opened, so its callbacks also
            // run for the first page.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// The steps run in the order open, write, close: iTextSharp only accepts content between
        /// Open and Close, and only finishes writing the PDF into the stream on Close.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<MaterialJobDetails> data)
        {


            // Stored before Open, so it is already set when any page event fires.
            ReportTitle = reportTitle;
            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();
            // After writing, an open stream's position sits at the end, so it is rewound to 0 for
            // reading. A closed stream is returned as it is, and its bytes can still be taken with
            // MemoryStream.ToArray.
            if (CloseStream == false)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes every job in list order into the open document; an empty list adds nothing. Any
        /// exception leaves through the rethrow below, so GeneratePDF never reaches Close in that
        /// case.
        /// </summary>
        private void GenerateReportData(List<MaterialJobDetails> data)
        {
            try
            {

                // Loaded once before the loop rather than once per ticket. A null Sender throws
                // here.
                imgLogo = TransalateImageUrlToImage(Sender.ImgTicketUrl);
                Font fontRegular = iTextSharp.text.FontFactory.GetFont(BaseFont.HELVETICA, 7, Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
                Font fontBold = iTextSharp.text.FontFactory.GetFont(BaseFont.HELVETICA, 9, Font.BOLD, iTextSharp.text.BaseColor.BLACK);

                // No page break is forced between jobs, so a ticket starts wherever the previous
                // one ended, and pages break only when content overflows.
                foreach (var job in data)
                {

                    #region Generic Header
                    AddTicketGenericHeader();
                    PDFDocument.Add(new Paragraph(" "));
                    #endregion

                    #region Job Header
                    // SetWidths treats the array as relative weights, so four 20s give four equal
                    // columns, each a quarter of the table width. PdfPTable fills cells left to
                    // right, row by row, so each table here adds a multiple of its column count to
                    // keep every row full.
                    PdfPTable jobHeaderInfoTable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    jobHeaderInfoTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    jobHeaderInfoTable.AddCell(new Phrase("Ticket No: " + job.TicketNo, fontBold));
                    jobHeaderInfoTable.AddCell(new Phrase("Order No: " + job.OrderNo, fontBold));
                    jobHeaderInfoTable.AddCell(new Phrase("Date: " + job.Date, fontBold));
                    jobHeaderInfoTable.AddCell(new Phrase("Cash Sale: " + (job.CashSale ? "Yes" : "No"), fontBold));
                    PDFDocument.Add(jobHeaderInfoTable);
                    PDFDocument.Add(new Paragraph(" "));
                    #endregion

                    #region Header Info
                    PdfPTable headerInfoTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    headerInfoTable.SetWidths(new float[] { 50f, 50f });
                    headerInfoTable.AddCell(new Phrase("Account No: " + job.AccountNo, fontBold));
                    // This empty cell pads the first row, so the two address headings and the
                    // address blocks below line up in the account and delivery columns.
                    headerInfoTable.AddCell(new Phrase("", fontBold));
                    headerInfoTable.AddCell(new Phrase("Account Address:", fontBold));
                    headerInfoTable.AddCell(new Phrase("Delivery Address:", fontBold));
                    // Each address part goes on its own line. String.Format turns a null part into
                    // an empty string, so a missing part shows as a blank line instead of shifting
                    // the later lines up.
                    headerInfoTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", job.AccountName, job.AccountAddressLine1, job.AccountAddressLine2, job.AccountAddressLine3, job.AccountAddressLine4, job.AccountAddressPostcode), fontRegular));
                    headerInfoTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", job.DelliveryAddressNo, job.DeliveryAddressName, job.DeliveryAddressLine1, job.DeliveryAddressLine2, job.DeliveryAddressLine3, job.DeliveryAddressLine4, job.DeliveryAddressPostcode), fontRegular));
                    PDFDocument.Add(headerInfoTable);



                    PDFDocument.Add(new Paragraph(" "));

                    #endregion

                    #region Payment Information
                    // This block only appears for cash sales. Six headings and then six values
                    // make exactly two rows of the six equal columns.
                    if (job.CashSale)
                    {
                        PdfPTable paymentInfoTable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                        paymentInfoTable.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f });
                        paymentInfoTable.AddCell(new Phrase("Payment Type", fontRegular));
                        paymentInfoTable.AddCell(new Phrase("Payment Nett", fontRegular));
                        paymentInfoTable.AddCell(new Phrase("Payment VAT", fontRegular));
                        paymentInfoTable.AddCell(new Phrase("Payment Gross", fontRegular));
                        paymentInfoTable.AddCell(new Phrase("Handheld Type", fontRegular));
                        paymentInfoTable.AddCell(new Phrase("Handheld Total", fontRegular));
                        paymentInfoTable.AddCell(new Phrase(job.PaymentTypeString, fontRegular));
                        // The C format uses the current culture's currency, so 12.5 prints as
                        // £12.50 under an en-GB culture.
                        paymentInfoTable.AddCell(new Phrase(String.Format("{0:C}", job.PaymentNett), fontRegular));
                        paymentInfoTable.AddCell(new Phrase(String.Format("{0:C}", job.PaymentVatt), fontRegular));
                        paymentInfoTable.AddCell(new Phrase(String.Format("{0:C}", job.PaymentGross), fontRegular));
                        paymentInfoTable.AddCell(new Phrase(job.PaymentHandheldType, fontRegular));
                        paymentInfoTable.AddCell(new Phrase(String.Format("{0:C}", job.PaymentHandheldTotal), fontRegular));
                        PDFDocument.Add(paymentInfoTable);
                        PDFDocument.Add(new Paragraph(" "));
                    }
                    #endregion

                    #region Delivery Info
                    PdfPTable deliveryInfoTable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    deliveryInfoTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    deliveryInfoTable.AddCell(new Phrase("Customer Order No: " + job.CustomerOrderNo, fontRegular));
                    deliveryInfoTable.AddCell(new Phrase("Haulier Ref: " + job.HaulierCode, fontRegular));
                    deliveryInfoTable.AddCell(new Phrase("Cancelled: " + (job.Cancelled ? "Yes" : "No"), fontRegular));
                    deliveryInfoTable.AddCell(new Phrase("Cancelled Reason: " + job.CancelledReason, fontRegular));
                    PDFDocument.Add(deliveryInfoTable);

                    // There is no SetWidths call here, so the column widths come from
                    // CreateTable's arguments alone. The six cells give three rows of paired
                    // labels.
                    PdfPTable vehicleInfoTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    vehicleInfoTable.AddCell(new Paragraph("Vehicle: " + job.Vehicle, fontRegular));
                    vehicleInfoTable.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + job.TipOutletWasteCode, fontRegular));
                    vehicleInfoTable.AddCell(new Paragraph("Driver: " + job.Driver, fontRegular));
                    vehicleInfoTable.AddCell(new Paragraph("Waste Carriers Licence No: " + Sender.WasteCarrierNo, fontRegular));
                    vehicleInfoTable.AddCell(new Paragraph("Notes: " + job.Notes, fontRegular));
                    vehicleInfoTable.AddCell(new Paragraph("Sic Code: " + job.SicCode, fontRegular));

                    PDFDocument.Add(vehicleInfoTable);
                    PDFDocument.Add(new Paragraph(" "));





                    #endregion

                    #region Table Info
                    // The twelve weights add up to 100, so each one reads as a percent of the
                    // table width. The 5s are the narrow Unit, Qty and two tally columns, and the
                    // twelve headings fill the first row.
                    PdfPTable itemsInfoTable = PDFBase.CreateTable(new float[] { 10f, 10f, 5f, 10f, 5f, 10f, 10f, 5f, 10f, 10f, 5f, 10f }, 4f, 0.4f, "black");
                    itemsInfoTable.SetWidths(new float[] { 10f, 10f, 5f, 10f, 5f, 10f, 10f, 5f, 10f, 10f, 5f, 10f });
                    itemsInfoTable.AddCell(new Paragraph("Vehicle", fontBold));
                    itemsInfoTable.AddCell(new Paragraph("Product", fontBold));
                    itemsInfoTable.AddCell(new Paragraph("Unit", fontBold));
                    itemsInfoTable.AddCell(new Paragraph("Outlet", fontBold));
                    itemsInfoTable.AddCell(new Paragraph("Qty", fontBold));
                    itemsInfoTable.AddCell(new Paragraph("Tare W", fontBold));
                    itemsInfoTable.AddCell(new Paragraph("Tare DT", fontBold));
                    itemsInfoTable.AddCell(new Paragraph("T Tally", fontBold));
                    itemsInfoTable.AddCell(new Paragraph("Gross W", fontBold));
                    itemsInfoTable.AddCell(new Paragraph("Gross DT", fontBold));
                    itemsInfoTable.AddCell(new Paragraph("G Tally", fontBold));
                    itemsInfoTable.AddCell(new Paragraph("Net W", fontBold));

                    // Each item adds exactly twelve cells, whichever branch runs, matching the
                    // header row.
                    foreach (var item in job.JobItems)
                    {
                        // An item with a null or empty vehicle type falls back to the job's. For
                        // example, an item type of "" with a job type of "Tipper" prints Tipper.
                        itemsInfoTable.AddCell(new Paragraph((!String.IsNullOrEmpty(item.VehicleType) ? item.VehicleType : job.VehicleType), fontRegular));
                        itemsInfoTable.AddCell(new Paragraph(item.ProductCode + "\n" + item.EwcCode, fontRegular));
                        itemsInfoTable.AddCell(new Paragraph(item.UnitOfSale, fontRegular));
                        itemsInfoTable.AddCell(new Paragraph(item.Outlet, fontRegular));
                        itemsInfoTable.AddCell(new Paragraph(item.QtyRecorded.ToString(), fontRegular));
                        // This is an exact, case-sensitive match: only "LOAD" skips the weights,
                        // so "Load" still prints the weigh columns. Load items instead get seven
                        // empty cells, which keeps the row at twelve cells.
                        if (item.UnitOfSale != "LOAD")
                        {
                            itemsInfoTable.AddCell(new Paragraph(item.TareWeight.ToString(), fontRegular));
                            // ToShortDateString drops the time and uses the current culture's date
                            // pattern. A missing timestamp prints an empty cell.
                            itemsInfoTable.AddCell(new Paragraph(item.TareDateTime.HasValue ? item.TareDateTime.Value.ToShortDateString() : "", fontRegular));
                            itemsInfoTable.AddCell(new Paragraph(item.TareTally.ToString(), fontRegular));
                            itemsInfoTable.AddCell(new Paragraph(item.GrossWeight.ToString(), fontRegular));
                            itemsInfoTable.AddCell(new Paragraph(item.GrossDateTime.HasValue ? item.GrossDateTime.Value.ToShortDateString() : "", fontRegular));
                            itemsInfoTable.AddCell(new Paragraph(item.GrossTally.ToString(), fontRegular));
                            itemsInfoTable.AddCell(new Paragraph(item.NetWeight.ToString(), fontRegular));
                        }
                        else
                        {
                            itemsInfoTable.AddCell(new Paragraph(""));
                            itemsInfoTable.AddCell(new Paragraph(""));
                            itemsInfoTable.AddCell(new Paragraph(""));
                            itemsInfoTable.AddCell(new Paragraph(""));
                            itemsInfoTable.AddCell(new Paragraph(""));
                            itemsInfoTable.AddCell(new Paragraph(""));
                            itemsInfoTable.AddCell(new Paragraph(""));
                        }




                    }

                    PDFDocument.Add(itemsInfoTable);
                    PDFDocument.Add(new Paragraph(" "));

                    #endregion



                    #region Signatures

                    // Eight cells in two columns: a name row and an image row for the From pair,
                    // then the same two rows for the To pair.
                    PdfPTable imagesInfoTable = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    imagesInfoTable.SetWidths(new float[] { 50f, 50f });
                    imagesInfoTable.AddCell(new Phrase("From Customer: " + job.FromCustomerSignedBy, fontRegular));
                    imagesInfoTable.AddCell(new Phrase("From Driver: " + job.FromDriverSignedBy, fontRegular));

                    // These two flags only decide how much blank space goes into linesToBreak
                    // above the footer details.
                    var hasToSignatures = job.PdfToCustomerSignature != null || job.PdfToDriverSignature != null;
                    var hasFromSignatures = job.PdfFromCustomerSignature != null || job.PdfFromDriverSignature != null;

                    // A missing signature gets an empty phrase, so the image row still has two
                    // cells.
                    if (job.PdfFromCustomerSignature != null)
                        imagesInfoTable.AddCell(TryAddImage(job.PdfFromCustomerSignature, ImageFormat.Png));
                    else
                        imagesInfoTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    if (job.PdfFromDriverSignature != null)
                        imagesInfoTable.AddCell(TryAddImage(job.PdfFromDriverSignature, ImageFormat.Png));
                    else
                        imagesInfoTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));





                    imagesInfoTable.AddCell(new Phrase("To Customer: " + job.ToCustomerSignedBy, fontRegular));
                    imagesInfoTable.AddCell(new Phrase("To Driver: " + job.ToDriverSignedBy, fontRegular));

                    if (job.PdfToCustomerSignature != null)
                        imagesInfoTable.AddCell(TryAddImage(job.PdfToCustomerSignature, ImageFormat.Png));
                    else
                        imagesInfoTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    if (job.PdfToDriverSignature != null)
                        imagesInfoTable.AddCell(TryAddImage(job.PdfToDriverSignature, ImageFormat.Png));
                    else
                        imagesInfoTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(imagesInfoTable);
                    PDFDocument.Add(new Paragraph(" "));


                    #endregion

                    #region Photos



                    if (job.Photo1 != null || job.Photo2 != null)
                    {

                        PdfPTable imagesInfoTable2 = PDFBase.CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                        imagesInfoTable2.SetWidths(new float[] { 50f, 50f });
                        imagesInfoTable2.AddCell(new Phrase("Photo 1: ", fontRegular));
                        imagesInfoTable2.AddCell(new Phrase("Photo 2: ", fontRegular));
                        // The two caption cells and the two picture cells make two full rows. A
                        // missing picture is replaced by an empty phrase.
                        if (job.PdfPhoto1 != null)
                        {

                            Image image = Image.GetInstance(job.PdfPhoto1, BaseColor.BLACK);
                            // Scales the photo to 60% of its natural size, so a picture 500 points
                            // wide is drawn 300 points wide.
                            image.ScalePercent(60f);
                            imagesInfoTable2.AddCell(image);
                        }
                        else
                        {
                            imagesInfoTable2.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                        }
                        if (job.PdfPhoto2 != null)
                        {

                            Image image = Image.GetInstance(job.PdfPhoto2, BaseColor.BLACK);
                            image.ScalePercent(60f);
                            imagesInfoTable2.AddCell(image);
                        }
                        else
                        {
                            imagesInfoTable2.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                        }


                        PDFDocument.Add(imagesInfoTable2);
                    }

                    #endregion

                    #region Bottom Sender Details
                    // The weights sum to 100, giving columns of 10%, 40%, 15% and 35%: a narrow
                    // blank column comes before each of the registration and VAT texts.
                    PdfPTable footerTable = PDFBase.CreateTable(new float[] { 10f, 40f, 15f, 35f }, 4f, 0, "none");


                    footerTable.SetWidths(new float[] { 10f, 40f, 15f, 35f });

                    // The spacer depends on the signature flags. With both sets present it is an
                    // empty string, with exactly one set it is three carriage returns, and with
                    // neither it is a long run of them, so fewer signature images mean more blank
                    // lines above the registration row.
                    String linesToBreak = (hasFromSignatures && hasToSignatures) ? "" : (hasFromSignatures || hasToSignatures) ? "\r\r\r" : "\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r";
                    PdfPCell pdfCell = new PdfPCell(new Phrase(linesToBreak, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)))
                    {
                        // Spanning all four columns puts the spacer on a row of its own, ahead of
                        // the four registration cells.
                        Colspan = 4,
                        Border = 0,
                        HorizontalAlignment = Element.ALIGN_CENTER, //0=Left, 1=Centre, 2=Right
                    };
                    footerTable.AddCell(pdfCell);
                    footerTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    footerTable.AddCell(new Phrase("Company Registration: " + Sender.RegistrationNo, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    footerTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    footerTable.AddCell(new Phrase("VAT Registration No: " + Sender.VatNo, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(footerTable);

                    #endregion
                }

            }
            catch (Exception ex)
            {
                // Any exception while building a job is passed on to the caller.
                var errorMsg = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// First tries the conversion with the given format; if that throws, it retries with the
        /// overload that takes a colour. A failure in the second call is not caught here, so it
        /// reaches GenerateReportData, which rethrows it.
        /// </summary>
        private iTextSharp.text.Image TryAddImage(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat imageFormat)
        {
            try
            {
                return iTextSharp.text.Image.GetInstance(image, imageFormat);
            }
            catch
            {
                return iTextSharp.text.Image.GetInstance(image, iTextSharp.text.BaseColor.BLACK);
            }
        }

        /// <summary>
        /// Adds a three-column band: the logo, a narrow gap and the centred sender details. It
        /// reads imgLogo, so if it ran before GenerateReportData loaded the logo, the logo column
        /// would be blank.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            PdfPTable headerInfoTable = PDFBase.CreateTable(new float[] { 70f, 5f, 25f }, 4f, 0f, "none");
            headerInfoTable.SetWidths(new float[] { 70f, 5f, 25f });

            PdfPTable tblLogo = null;
            if (imgLogo != null)
            {
                // The logo sits in a nested one-column table, and its cell has zero border and
                // padding, so the picture is flush left.
                tblLogo = PDFBase.CreateTable(new float[] { 100f }, 0f, 0f, "none");
                tblLogo.DefaultCell.HorizontalAlignment = Rectangle.ALIGN_LEFT;
                PdfPCell cellLogo = new PdfPCell(imgLogo)
                {
                    BorderWidth = 0f,
                    Padding = 0f,
                    HorizontalAlignment = Rectangle.ALIGN_LEFT,
                    PaddingBottom = 0f

                };
                tblLogo.AddCell(cellLogo);
                headerInfoTable.AddCell(tblLogo);
            }
            else
            {
                // A blank cell keeps the column count when there is no logo, so the sender block
                // still lands in the third column.
                headerInfoTable.AddCell(" ");
            }
            headerInfoTable.AddCell(" ");
            // This is set after the first two cells are added, so only the sender block is
            // centred. Setting it earlier would also centre the cells added before it.
            headerInfoTable.DefaultCell.HorizontalAlignment = Rectangle.ALIGN_CENTER;
            // Carriage returns split the block into lines. The two leading ones drop the company
            // name below the top of the cell, then the address lines, phone and fax follow one per
            // line.
            headerInfoTable.AddCell(new iTextSharp.text.Phrase("\r\r" + Sender.Name + "\r" + Sender.Address1 + ", " + Sender.Address2 + "\r" + Sender.Address3 + ", " + Sender.Address4 + "," + Sender.Postcode
                 + "\rTel:" + Sender.Telephone + "\rFax:" + Sender.Fax, uh));

            PDFDocument.Add(headerInfoTable);
        }

        /// <summary>
        /// The constructor gives an instance of this class to the writer. iTextSharp calls
        /// OnStartPage as each page begins and OnEndPage as it finishes, so every page, including
        /// overflow pages inside one ticket, gets the PDFBase header and footer.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Uses the writer argument, so the header is rendered against this page's document.
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {

                // Runs once per page as that page is completed, with the same writer and document
                // as the header call.
                PDFBase.RenderFooter(document, writer);
            }
        }

    }
}
