/*
 * Builds an A4 PDF of material job tickets in memory with iTextSharp, one ticket block per
 * MaterialJobDetails entry. The constructor creates the Document, its MemoryStream and the
 * PdfWriter, and attaches itsEvents so every page gets a header and footer. GeneratePDF sets the
 * shared PDFBase.ReportTitle, opens the document, lets GenerateReportData add a fixed sequence of
 * tables for each job and then closes the document. All content has to be added between that Open
 * and Close. Whether the returned stream is still open depends on the closeWriterOpen flag given
 * to the constructor.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using FenbeNia;
using System.IO;

namespace Zalronia.Reporting.Modules.Material.Tickets
{
    public class PDFMaterialTicket2 : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream; it is kept in a field so its
        /// CloseStream setting can be set after the page event is attached.
        /// </summary>
        private PdfWriter pdfWrite;

        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Supplies the logo URL and the registration text printed on every ticket;
        /// GenerateReportData reads it without a null check, so compInfo must not be null.
        /// </summary>
        CompanyInformation CompanyInfo = null;

        public PDFMaterialTicket2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation compInfo)
        {
            CompanyInfo = compInfo;

            // Document takes margins as left, right, top, bottom, while this constructor receives
            // left, top, right, bottom, so the arguments are reordered here.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            // The whole PDF is written into this stream; nothing goes to disk.
            DocumentMemoryStream = new MemoryStream();

            // itsEvents draws the page header with the writer argument it is given. So the page
            // event must be set before PDFDocument.Open fires the first OnStartPage.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();

            // With true, closing the document also closes the MemoryStream; with false it stays
            // open. The value is also kept in CloseStream so GeneratePDF knows whether it may
            // rewind the stream.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<MaterialJobHelper.MaterialJobDetails> data)
        {
            // ReportTitle is set through the type, so it is static state shared by every PDFBase
            // instance; it is set before Open, so it is already in place when Open raises the
            // first page event.
            PDFBase.ReportTitle = reportTitle;
            PDFDocument.Open();

            GenerateReportData(data);

            PDFDocument.Close();

            // A closed MemoryStream cannot be repositioned, so the stream is only rewound when the
            // writer left it open; rewinding lets the caller read the PDF from its first byte.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// For each job it adds tables in a fixed order: header, addresses, the payment row for
        /// cash sales only, waiting and order details, status, notes, items, signatures, then
        /// photos with the registration footer. Blank paragraphs separate the tables. No page break
        /// is forced between jobs, so one ticket follows straight on from the last.
        /// </summary>
        private void GenerateReportData(List<MaterialJobHelper.MaterialJobDetails> data)
        {
            try
            {
                // The logo is loaded once, before the loop, and the same Image is added to the top
                // row of every ticket.
                Image companyLogo = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                ///fonts
                Font smallTextFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                Font boldFont = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);

                // An empty list adds no ticket content; a null list makes the foreach throw, and
                // the exception is rethrown below.
                foreach (MaterialJobHelper.MaterialJobDetails dat in data)
                {
                    // Row 1: 4 Columns. TicketNo, OrderNo, Date, Logo
                    PdfPTable topRowTable = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4F, 0F, "none");
                    // Widths are relative, so four equal values give each column a quarter of the
                    // table width (20 of 80 = 25%).
                    topRowTable.SetWidths(new float[] { 20F, 20f, 20f, 20f });

                    // This first cell holds both the ticket number and the Yes/No cash-sale flag.
                    topRowTable.AddCell(new Phrase("\r\rTicket No: " + dat.TicketNo + "\r\rCash Sale: " + (dat.CashSale ? "Yes" : "No"), boldFont));
                    topRowTable.AddCell(new Phrase("\r\rOrder No: " + dat.OrderNo, boldFont));
                    topRowTable.AddCell(new Phrase("\r\rDate: " + dat.Date, boldFont));
                    topRowTable.AddCell(companyLogo);

                    // emptty cells
                    topRowTable.AddCell(new Phrase(" ", boldFont));
                    topRowTable.AddCell(new Phrase(" ", boldFont));
                    topRowTable.AddCell(new Phrase(" ", boldFont));
                    topRowTable.AddCell(new Phrase(" ", boldFont));

                    this.PDFDocument.Add(topRowTable);
                    // A single-space paragraph is the spacer used between every pair of tables on
                    // the ticket.
                    this.PDFDocument.Add(new Paragraph(" "));


                    //Row2: Account address, delivery address
                    PdfPTable row2Table = PDFBase.CreateTable(new float[] { 50f, 50f }, 4F, 0F, "none");
                    row2Table.SetWidths(new float[] { 50F, 50f });

                    row2Table.AddCell(new Phrase("Account Address:", boldFont));
                    row2Table.AddCell(new Phrase("Delivery Address:", boldFont));

                    // Each address part goes on its own line; string.Format renders null fields as
                    // empty text, so missing parts leave blank lines instead of failing.
                    row2Table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                                                  dat.AccountName, dat.AccountAddressLine1, dat.AccountAddressLine2, dat.AccountAddressLine3, dat.AccountAddressLine4, dat.AccountAddressPostcode), smallTextFont));
                    // The delivery block has seven parts, starting with the delivery address
                    // number before the name.
                    row2Table.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                                                  dat.DelliveryAddressNo, dat.DeliveryAddressName, dat.DeliveryAddressLine1, dat.DeliveryAddressLine2, dat.DeliveryAddressLine3, dat.DeliveryAddressLine4, dat.DeliveryAddressPostcode), smallTextFont));

                    PDFDocument.Add(row2Table);
                    this.PDFDocument.Add(new Paragraph(" "));


                    //Row3: Cash Sale Payment Type
                    if (dat.CashSale)
                    {
                        // Six equal columns, each one sixth of the width: a label row, then a
                        // value row in the same order. {0:C} uses the current culture's currency
                        // format, e.g. 12.5 becomes £12.50 under en-GB.
                        PdfPTable row3Table = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f }, 4F, 0F, "none");
                        row3Table.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f });

                        row3Table.AddCell(new Phrase("Payment Type", smallTextFont));
                        row3Table.AddCell(new Phrase("Payment Nett", smallTextFont));
                        row3Table.AddCell(new Phrase("Payment Vatt", smallTextFont));
                        row3Table.AddCell(new Phrase("Payment Gross", smallTextFont));
                        row3Table.AddCell(new Phrase("Handheld Type", smallTextFont));
                        row3Table.AddCell(new Phrase("Handheld Total", smallTextFont));
                        row3Table.AddCell(new Phrase(string.Format("{0}", dat.PaymentTypeString), smallTextFont));
                        row3Table.AddCell(new Phrase(string.Format("{0:C}", dat.PaymentNett), smallTextFont));
                        row3Table.AddCell(new Phrase(string.Format("{0:C}", dat.PaymentVatt), smallTextFont));
                        row3Table.AddCell(new Phrase(string.Format("{0:C}", dat.PaymentGross), smallTextFont));
                        row3Table.AddCell(new Phrase(string.Format("{0}", dat.PaymentHandheldType), smallTextFont));
                        row3Table.AddCell(new Phrase(string.Format("{0:C}", dat.PaymentHandheldTotal), smallTextFont));

                        PDFDocument.Add(row3Table);
                        this.PDFDocument.Add(new Paragraph(" "));
                    }


                    //Row4: Waiting, waiting charge, cnustomer order, Haulier Ref 
                    PdfPTable row4Table = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4F, 0F, "none");
                    row4Table.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    // WaitingTime is text: null or empty prints No; otherwise Convert.ToBoolean
                    // accepts True or False in any letter case, and any other text throws a
                    // FormatException.
                    row4Table.AddCell(new Phrase("Waiting Time: " + ((string.IsNullOrEmpty(dat.WaitingTime) ? false : Convert.ToBoolean(dat.WaitingTime)) ? "Yes" : "No"), smallTextFont));
                    // A null or empty charge prints as zero currency; otherwise the text is parsed
                    // as a decimal with the current culture, e.g. "12.5" prints as £12.50 under
                    // en-GB, and text that cannot be parsed throws.
                    row4Table.AddCell(new Phrase("Waiting Time Charge: " + String.Format("{0:C}", (string.IsNullOrEmpty(dat.WaitingTimeCharge) ? 0 : Convert.ToDecimal(dat.WaitingTimeCharge))), smallTextFont));
                    row4Table.AddCell(new Phrase("Customer Order No: " + dat.CustomerOrderNo, smallTextFont));
                    row4Table.AddCell(new Phrase("Haulier Ref: " + dat.HaulierCode, smallTextFont));

                    PDFDocument.Add(row4Table);
                    this.PDFDocument.Add(new Paragraph(" "));


                    //Row5: Cancelled, cancelled reason, collected, delivered
                    PdfPTable row5Table = PDFBase.CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4F, 0F, "none");
                    row5Table.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    row5Table.AddCell(new Phrase("Cancelled: " + (dat.Cancelled ? "Yes" : "No"), smallTextFont));
                    row5Table.AddCell(new Phrase("Cancelled Reason: " + dat.CancelledReason, smallTextFont));
                    // Collected and Delivered print blank when the time is null and otherwise use
                    // the value's default ToString.
                    row5Table.AddCell(new Phrase("Collected: " + (dat.TimeCollected != null ? dat.TimeCollected.ToString() : ""), smallTextFont));
                    row5Table.AddCell(new Phrase("Delivered " + (dat.TimeDelivered != null ? dat.TimeDelivered.ToString() : ""), smallTextFont));

                    PDFDocument.Add(row5Table);
                    this.PDFDocument.Add(new Paragraph(" "));


                    //Row6: Vehicle. Driver. Notes. Dirs. CollMobile Notes. DellMobile Notes
                    PdfPTable row6Table = PDFBase.CreateTable(new float[] { 100 }, 4F, 0F, "none");

                    // row6Table has a single column with no SetWidths call, so each detail line
                    // below becomes its own full-width row.
                    row6Table.AddCell(new Paragraph(String.Format("Vehicle: {0}", dat.Vehicle), smallTextFont));
                    row6Table.AddCell(new Paragraph(String.Format("Driver: {0}", dat.Driver), smallTextFont));
                    row6Table.AddCell(new Paragraph(String.Format("Notes: {0}", dat.Notes), smallTextFont));
                    row6Table.AddCell(new Paragraph(String.Format("Short Notes: {0}", dat.ShortNotes), smallTextFont));
                    row6Table.AddCell(new Paragraph(String.Format("Directions: {0}", dat.Directions), smallTextFont));
                    row6Table.AddCell(new Paragraph(String.Format("Mobile Coll Notes: {0}", dat.NotesCollMobile), smallTextFont));
                    row6Table.AddCell(new Paragraph(String.Format("Mobile Del Notes: {0}", dat.NotesDellMobile), smallTextFont));

                    PDFDocument.Add(row6Table);
                    this.PDFDocument.Add(new Paragraph(" "));


                    //Row7: single row with table of job item info
                    PdfPTable row7Table = PDFBase.CreateTable(new float[] { 10, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4F, 0.4f, "black");
                    row7Table.SetWidths(new float[] { 10, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10 });

                    row7Table.AddCell(new Paragraph("Product", boldFont));
                    row7Table.AddCell(new Paragraph("Unit", boldFont));
                    row7Table.AddCell(new Paragraph("Outlet", boldFont));
                    row7Table.AddCell(new Paragraph("Qty", boldFont));
                    row7Table.AddCell(new Paragraph("Tare W", boldFont));
                    row7Table.AddCell(new Paragraph("Tare DT", boldFont));
                    row7Table.AddCell(new Paragraph("T Tally", boldFont));
                    row7Table.AddCell(new Paragraph("Gross W", boldFont));
                    row7Table.AddCell(new Paragraph("Gross DT", boldFont));
                    row7Table.AddCell(new Paragraph("G Tally", boldFont));
                    row7Table.AddCell(new Paragraph("Net W", boldFont));

                    // A header row, then eleven cells per item in the same order as the headers;
                    // with no items only the header row prints.
                    foreach (MaterialJobHelper.MaterialJobItemOut j in dat.JobItems)
                    {
                        // Product code and EWC code share one cell, one on each line.
                        row7Table.AddCell(new Paragraph(j.ProductCode + "\n" + j.EwcCode, smallTextFont));
                        row7Table.AddCell(new Paragraph(string.Format("{0}", j.UnitOfSale), smallTextFont));
                        row7Table.AddCell(new Paragraph(string.Format("{0}", j.Outlet), smallTextFont));
                        row7Table.AddCell(new Paragraph(string.Format("{0}", j.QtyRecorded), smallTextFont));
                        row7Table.AddCell(new Paragraph(string.Format("{0}", j.TareWeight), smallTextFont));
                        // Only the date part is printed, in the current culture's short date
                        // format; a null tare or gross time leaves the cell blank.
                        row7Table.AddCell(new Paragraph(string.Format("{0}", (j.TareDateTime.HasValue) ? j.TareDateTime.Value.ToShortDateString() : ""), smallTextFont));
                        row7Table.AddCell(new Paragraph(string.Format("{0}", j.TareTally), smallTextFont));
                        row7Table.AddCell(new Paragraph(string.Format("{0}", j.GrossWeight), smallTextFont));
                        row7Table.AddCell(new Paragraph(string.Format("{0}", (j.GrossDateTime.HasValue) ? j.GrossDateTime.Value.ToShortDateString() : ""), smallTextFont));
                        row7Table.AddCell(new Paragraph(string.Format("{0}", j.GrossTally), smallTextFont));
                        row7Table.AddCell(new Paragraph(string.Format("{0}", j.NetWeight), smallTextFont));
                    }

                    PDFDocument.Add(row7Table);
                    PDFDocument.Add(new Paragraph(" "));

                    //Row8: 2 columns. From Cust Signed, from driver signed, to cust signed, to driver signed
                    PdfPTable row8Table = PDFBase.CreateTable(new float[] { 50f, 50f }, 4F, 0F, "none");
                    row8Table.SetWidths(new float[] { 50F, 50f });

                    row8Table.AddCell(new Phrase("From Customer: " + dat.FromCustomerSignedBy, smallTextFont));
                    row8Table.AddCell(new Phrase("From Driver: " + dat.FromDriverSignedBy, smallTextFont));

                    if (dat.PdfFromCustomerSignature != null)
                        row8Table.AddCell(Image.GetInstance(dat.PdfFromCustomerSignature, BaseColor.RED));
                    else
                        row8Table.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    if (dat.PdfFromDriverSignature != null)
                        row8Table.AddCell(Image.GetInstance(dat.PdfFromDriverSignature, BaseColor.RED));
                    else
                        row8Table.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    row8Table.AddCell(new Phrase("To Customer: " + dat.ToCustomerSignedBy, smallTextFont));
                    row8Table.AddCell(new Phrase("To Driver: " + dat.ToDriverSignedBy, smallTextFont));

                    if (dat.PdfToCustomerSignature != null)
                        row8Table.AddCell(Image.GetInstance(dat.PdfToCustomerSignature, BaseColor.RED));
                    else
                        row8Table.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    if (dat.PdfToDriverSignature != null)
                        row8Table.AddCell(Image.GetInstance(dat.PdfToDriverSignature, BaseColor.RED));
                    else
                        row8Table.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    this.PDFDocument.Add(row8Table);
                    this.PDFDocument.Add(new Paragraph(" "));


                    //Row 9: Photo 1 + 2
                    PdfPTable nextRowTable = PDFBase.CreateTable(new float[] { 50f, 50 }, 4f, 0f, "none");
                    nextRowTable.SetWidths(new float[] { 50f, 50f });

                    nextRowTable.AddCell(new Phrase("Photo 1: ", smallTextFont));
                    nextRowTable.AddCell(new Phrase("Photo 2: ", smallTextFont));

                    if (dat.PdfPhoto1 != null)
                    {
                        Image image1 = Image.GetInstance(dat.PdfPhoto1, BaseColor.RED);
                        // ScalePercent(60) draws the photo at 60% of its natural size.
                        image1.ScalePercent(60);
                        nextRowTable.AddCell(image1);
                    }
                    else
                        nextRowTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    if (dat.PdfPhoto2 != null)
                    {
                        Image image2 = Image.GetInstance(dat.PdfPhoto2, BaseColor.RED);
                        image2.ScalePercent(60);
                        nextRowTable.AddCell(image2);
                    }
                    else
                        nextRowTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));


                    //compnay reg
                    string companyReg = "\r\r\r\r\r" + CompanyInfo.Name + ". Company Registration No: " + CompanyInfo.LicenceNo + "  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11\r";
                    // The second registration line is appended to the first, so both go into one
                    // centred cell.
                    companyReg += "Environmental Permit number: " + CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: " + CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency";

                    PdfPCell companyRegCell = new PdfPCell(new Phrase(companyReg, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    // Colspan 2 lets this one cell fill a whole row, which completes the table's
                    // last row so it is laid out.
                    companyRegCell.Colspan = 2;
                    companyRegCell.Border = 0;
                    companyRegCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    nextRowTable.AddCell(companyRegCell);

                    // No spacer follows this table, so the next job's header row starts directly
                    // below it.
                    PDFDocument.Add(nextRowTable);
                }
            }
            catch (System.Exception ex)
            {
                string A = ex.Message;
                // The bare throw rethrows the original exception with its stack trace, so a
                // failure on any ticket ends GenerateReportData and reaches GeneratePDF's caller.
                throw;
            }
        }

        /// <summary>
        /// Page-event handler that draws the header whenever a page starts and the footer whenever
        /// a page ends, passing the document and the writer that raised the event to RenderHeader
        /// and RenderFooter.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <param name="writer">The PDF Writer</param>
            /// <param name="document">The PDF Document</param>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                //Render the Header
                RenderHeader(document, writer);
            }

            /// <param name="writer">The PDF Writer</param>
            /// <param name="document">The PDF Document</param>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                //Render The Footer
                RenderFooter(document, writer);
            }
        }

    }
}
