/*
 * Builds an A4 PDF of material job tickets in memory with iTextSharp, with one block of tables for
 * each job record and the sender company's registration details at the end of each block. The
 * constructor creates the document and a writer bound to a memory stream, and attaches a page
 * event handler that draws a header and footer on each page through PDFBase. GeneratePDF sets the
 * title, opens the document, renders all records through GenerateReportData, closes the document
 * and returns the stream. Within a record the order is fixed: ticket row, addresses, an optional
 * cash payment table, waiting and parking charges, vehicle details, the item grid, signatures, and
 * then photos with the company text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;


namespace Zalronia.Reporting.Modules.Material.Tickets
{
    public class PDFMaterialTicket7 : PDFBase
    {
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Writer that streams the document into DocumentMemoryStream; its CloseStream flag decides
        /// whether closing the document also closes that stream.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Company details read for the text at the end of every record; its members are read with
        /// no null check, so it must be set whenever the list has records.
        /// </summary>
        private FenbeNia.CompanyInformation Sender;

        /// <summary>
        /// iTextSharp's Document takes its margins in the order left, right, top, bottom, so the
        /// parameters are reordered here. The page event is attached before GeneratePDF opens the
        /// document, so the handler is in place for the first page.
        /// </summary>
        public PDFMaterialTicket7(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, FenbeNia.CompanyInformation sender)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // Kept on the base class as well as on the writer, because GeneratePDF reads it back
            // after Close to decide whether the stream can be rewound.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
            Sender = sender;
        }

        /// <summary>
        /// Returns the same stream the writer filled. If rendering throws, the exception leaves
        /// before Close runs, so the caller gets no stream.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<FenbeNia.MaterialJobHelper.MaterialJobDetails> data)
        {
            // Set before Open, so the value is in place before any page starts and the header
            // handler runs.
            ReportTitle = reportTitle;
            PDFDocument.Open();

            GenerateReportData(data);

            PDFDocument.Close();

            // When CloseStream is false the stream stays open after Close with its position at the
            // end of the written bytes; moving it to 0 lets the caller read the PDF from the
            // start. When it is true the writer has closed the stream, so it is returned
            // untouched.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Renders every record one after another with no forced page break, so a long record
        /// simply flows onto the next page. The catch at the end uses a bare throw, which rethrows
        /// the same exception with its original stack trace.
        /// </summary>
        private void GenerateReportData(List<FenbeNia.MaterialJobHelper.MaterialJobDetails> data)
        {
            try
            {
                Font fontNormal = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                Font fontBold = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);


                // An empty list adds no content at all; a null list throws at this point and goes
                // through the catch below.
                foreach (var material in data)
                { 
                
                    FenbeNia.MaterialJobHelper.MaterialJobDetails tmpMaterialJobRecord = material;

                    // SetWidths takes relative widths, so only the ratios count: four values of 20
                    // give four equal columns, each a quarter of the table width.
                    PdfPTable table = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0, "none");
                    table.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    table.AddCell(new Phrase("Ticket No: " + tmpMaterialJobRecord.TicketNo, fontBold));
                    table.AddCell(new Phrase("Order No: " + tmpMaterialJobRecord.OrderNo, fontBold));
                    table.AddCell(new Phrase("Date: " + tmpMaterialJobRecord.Date, fontBold));
                    table.AddCell(new Phrase("Cash Sale: " + (tmpMaterialJobRecord.CashSale == true ? "Yes" : "No"), fontBold));

                    PDFDocument.Add(table);

                    // A paragraph holding a single space adds a blank line between tables, and the
                    // same spacer is used after each section below.
                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable accountTable = CreateTable(new float[] { 50f, 50f }, 4f, 0, "none"); ;
                    accountTable.SetWidths(new float[] { 50f, 50f });

                    accountTable.AddCell(new Phrase("Account Address:", fontBold));
                    accountTable.AddCell(new Phrase("Delivery Address:", fontBold));

                    // Six address parts joined by newlines into one cell; String.Format renders a
                    // null argument as empty text, so a missing line shows as a blank line rather
                    // than failing.
                    accountTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", tmpMaterialJobRecord.AccountName, tmpMaterialJobRecord.AccountAddressLine1,
                        tmpMaterialJobRecord.AccountAddressLine2, tmpMaterialJobRecord.AccountAddressLine3, tmpMaterialJobRecord.AccountAddressLine4,
                        tmpMaterialJobRecord.AccountAddressPostcode), fontNormal));

                    // Seven lines for the delivery side, starting with the delivery number, so
                    // this cell is one line taller than the account cell beside it.
                    accountTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", tmpMaterialJobRecord.DelliveryAddressNo, tmpMaterialJobRecord.DeliveryAddressName,
                     tmpMaterialJobRecord.DeliveryAddressLine1, tmpMaterialJobRecord.DeliveryAddressLine2, tmpMaterialJobRecord.DeliveryAddressLine3,
                     tmpMaterialJobRecord.DeliveryAddressLine4, tmpMaterialJobRecord.DeliveryAddressPostcode), fontNormal));

                    PDFDocument.Add(accountTable);

                    PDFDocument.Add(new Paragraph(" "));

                    // Only cash sales get a payment table; its six header cells followed by six
                    // value cells fill exactly two rows of six columns.
                    if (tmpMaterialJobRecord.CashSale)
                    {
                        PdfPTable paymentSummaryTable = CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f }, 4f, 0, "none"); ;
                        paymentSummaryTable.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f });
                        paymentSummaryTable.AddCell(new Phrase("Payment Type", fontNormal));
                        paymentSummaryTable.AddCell(new Phrase("Payment Nett", fontNormal));
                        paymentSummaryTable.AddCell(new Phrase("Payment Vatt", fontNormal));
                        paymentSummaryTable.AddCell(new Phrase("Payment Gross", fontNormal));
                        paymentSummaryTable.AddCell(new Phrase("Handheld Type", fontNormal));
                        paymentSummaryTable.AddCell(new Phrase("Handheld Total", fontNormal));

                        paymentSummaryTable.AddCell(new Phrase(tmpMaterialJobRecord.PaymentTypeString, fontNormal));
                        // The C format uses the current thread culture's currency; under en-GB,
                        // 12.5 prints as £12.50.
                        paymentSummaryTable.AddCell(new Phrase(String.Format("{0:C}", tmpMaterialJobRecord.PaymentNett), fontNormal));
                        paymentSummaryTable.AddCell(new Phrase(String.Format("{0:C}", tmpMaterialJobRecord.PaymentVatt), fontNormal));
                        paymentSummaryTable.AddCell(new Phrase(String.Format("{0:C}", tmpMaterialJobRecord.PaymentGross), fontNormal));
                        paymentSummaryTable.AddCell(new Phrase(tmpMaterialJobRecord.PaymentHandheldType, fontNormal));
                        paymentSummaryTable.AddCell(new Phrase(String.Format("{0:C}", tmpMaterialJobRecord.PaymentHandheldTotal), fontNormal));

                        PDFDocument.Add(paymentSummaryTable);

                        PDFDocument.Add(new Paragraph(" "));
                    }

                    PdfPTable table2 = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0, "none"); ;
                    table2.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    // An empty value reads as "No"; otherwise Convert.ToBoolean accepts "True" or
                    // "False" in any letter case. Any other text throws FormatException.
                    table2.AddCell(new Phrase("Waiting Time: " + (!String.IsNullOrEmpty(tmpMaterialJobRecord.WaitingTime) ? (Convert.ToBoolean(tmpMaterialJobRecord.WaitingTime) ? "Yes" : "No") : "No"), fontNormal));
                    // An empty charge becomes 0 and prints as zero currency, for example £0.00;
                    // otherwise Convert.ToDecimal parses the text with the current culture and
                    // throws FormatException on non-numeric text. The ternary mixes int 0 with
                    // decimal, so the result is a decimal.
                    table2.AddCell(new Phrase("Waiting Time Charge: " + String.Format("{0:C}", (String.IsNullOrEmpty(tmpMaterialJobRecord.WaitingTimeCharge) ? 0 : Convert.ToDecimal(tmpMaterialJobRecord.WaitingTimeCharge))), fontNormal));
                    table2.AddCell(new Phrase("Customer Order No: " + tmpMaterialJobRecord.CustomerOrderNo, fontNormal));
                    table2.AddCell(new Phrase("Haulier Ref: " + tmpMaterialJobRecord.HaulierCode, fontNormal));

                    PDFDocument.Add(table2);

                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table3 = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0, "none"); ;
                    table3.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    // Uses the same yes/no and charge parsing as the waiting time row above, so
                    // the same input rules and exceptions apply.
                    table3.AddCell(new Phrase("Parking Ticket: " + (!String.IsNullOrEmpty(tmpMaterialJobRecord.ParkingTicket) ? (Convert.ToBoolean(tmpMaterialJobRecord.ParkingTicket) ? "Yes" : "No") : "No"), fontNormal));
                    table3.AddCell(new Phrase("Parking Ticket Charge: " + String.Format("{0:C}", (String.IsNullOrEmpty(tmpMaterialJobRecord.ParkingTicketValue) ? 0 : Convert.ToDecimal(tmpMaterialJobRecord.ParkingTicketValue))), fontNormal));
                    table3.AddCell(new Phrase("Cancelled: " + (tmpMaterialJobRecord.Cancelled == true ? "Yes" : "No"), fontNormal));
                    table3.AddCell(new Phrase("Cancelled Reason: " + tmpMaterialJobRecord.CancelledReason, fontNormal));

                    PDFDocument.Add(table3);

                    PDFDocument.Add(new Paragraph(" "));

                    // With a single column, each AddCell fills a whole row, so vehicle, driver and
                    // notes stack as three rows.
                    PdfPTable table4 = CreateTable(new float[] { 100f }, 4f, 0, "none");

                    table4.AddCell(new Paragraph("Vehicle: " + tmpMaterialJobRecord.Vehicle, fontNormal));
                    table4.AddCell(new Paragraph("Driver: " + tmpMaterialJobRecord.Driver, fontNormal));
                    table4.AddCell(new Paragraph("Notes: " + tmpMaterialJobRecord.Notes, fontNormal));

                    PDFDocument.Add(table4);

                    PDFDocument.Add(new Paragraph(" "));
                    // The header adds eleven cells and each job item adds exactly eleven more, so
                    // every item lands on its own row. Widths are relative: they total 105, so
                    // Unit gets 5/105 of the width, half of Product's 10/105.
                    PdfPTable table5 = CreateTable(new float[] { 10f, 5f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f }, 4f, 0.4f, "black");
                    table5.SetWidths(new float[] { 10f, 5f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f });


                    table5.AddCell(new Paragraph("Product", fontBold));
                    table5.AddCell(new Paragraph("Unit", fontBold));
                    table5.AddCell(new Paragraph("Outlet", fontBold));
                    table5.AddCell(new Paragraph("Qty", fontBold));
                    table5.AddCell(new Paragraph("Tare W", fontBold));
                    table5.AddCell(new Paragraph("Tare DT", fontBold));
                    table5.AddCell(new Paragraph("T Tally", fontBold));
                    table5.AddCell(new Paragraph("Gross W", fontBold));
                    table5.AddCell(new Paragraph("Gross DT", fontBold));
                    table5.AddCell(new Paragraph("G Tally", fontBold));
                    table5.AddCell(new Paragraph("Net W", fontBold));

                    // An empty item list leaves only the header row; a null list throws and goes
                    // through the catch.
                    foreach (FenbeNia.MaterialJobHelper.MaterialJobItemOut jobItem in tmpMaterialJobRecord.JobItems)
                    {
                        table5.AddCell(new Paragraph(jobItem.ProductCode + "\n" + jobItem.EwcCode, fontNormal));
                        table5.AddCell(new Paragraph(jobItem.UnitOfSale, fontNormal));
                        table5.AddCell(new Paragraph(jobItem.Outlet, fontNormal));
                        table5.AddCell(new Paragraph(jobItem.QtyRecorded.ToString(), fontNormal));
                        table5.AddCell(new Paragraph(jobItem.TareWeight.ToString(), fontNormal));
                        // A missing date prints as an empty cell; a present one prints as a short
                        // date in the current culture, such as 03/07/2024 under en-GB.
                        table5.AddCell(new Paragraph(jobItem.TareDateTime.HasValue == true ? jobItem.TareDateTime.Value.ToShortDateString() : "", fontNormal));
                        table5.AddCell(new Paragraph(jobItem.TareTally.ToString(), fontNormal));
                        table5.AddCell(new Paragraph(jobItem.GrossWeight.ToString(), fontNormal));
                        table5.AddCell(new Paragraph(jobItem.GrossDateTime.HasValue == true ? jobItem.GrossDateTime.Value.ToShortDateString() : "", fontNormal));
                        table5.AddCell(new Paragraph(jobItem.GrossTally.ToString(), fontNormal));
                        table5.AddCell(new Paragraph(jobItem.NetWeight.ToString(), fontNormal));
                    }

                    PDFDocument.Add(table5);

                    PDFDocument.Add(new Paragraph(" "));

                    // Two columns hold the names row, then the matching signatures row, once for
                    // collection and once for delivery. The empty placeholder cells keep each
                    // signature under its own name when one is missing.
                    PdfPTable table6 = CreateTable(new float[] { 50f, 50f }, 4f, 0, "none"); ;
                    table6.SetWidths(new float[] { 50f, 50f });

                    table6.AddCell(new Phrase("From Customer: " + tmpMaterialJobRecord.FromCustomerSignedBy, fontNormal));
                    table6.AddCell(new Phrase("From Driver: " + tmpMaterialJobRecord.FromDriverSignedBy, fontNormal));

                    if (tmpMaterialJobRecord.PdfFromCustomerSignature != null)
                    {
                        // Signatures are added at their own size, while the photos further down
                        // are scaled to 60 percent.
                        table6.AddCell(Image.GetInstance(tmpMaterialJobRecord.PdfFromCustomerSignature, BaseColor.RED));
                    }
                    else
                    {
                        table6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (tmpMaterialJobRecord.PdfFromDriverSignature != null)
                    {
                        table6.AddCell(Image.GetInstance(tmpMaterialJobRecord.PdfFromDriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        table6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    table6.AddCell(new Phrase("To Customer: " + tmpMaterialJobRecord.ToCustomerSignedBy, fontNormal));
                    table6.AddCell(new Phrase("To Driver: " + tmpMaterialJobRecord.ToDriverSignedBy, fontNormal));

                    if (tmpMaterialJobRecord.PdfToCustomerSignature != null)
                    {
                        table6.AddCell(Image.GetInstance(tmpMaterialJobRecord.PdfToCustomerSignature, BaseColor.RED));
                    }
                    else
                    {
                        table6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (tmpMaterialJobRecord.PdfToDriverSignature != null)
                    {
                        table6.AddCell(Image.GetInstance(tmpMaterialJobRecord.PdfToDriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        table6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(table6);

                    PDFDocument.Add(new Paragraph(" "));

                    PdfPTable table7 = CreateTable(new float[] { 50f, 50f }, 4f, 0, "none"); ;
                    table7.SetWidths(new float[] { 50f, 50f });

                    table7.AddCell(new Phrase("Photo 1: ", fontNormal));
                    table7.AddCell(new Phrase("Photo 2: ", fontNormal));

                    if (tmpMaterialJobRecord.PdfPhoto1 != null)
                    {
                        Image img1 = Image.GetInstance(tmpMaterialJobRecord.PdfPhoto1, BaseColor.RED);
                        // ScalePercent(60f) draws the image at 60 percent of its size; a photo 500
                        // units wide becomes 300.
                        img1.ScalePercent(60f);
                        table7.AddCell(img1);
                    }
                    else
                    {
                        table7.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (tmpMaterialJobRecord.PdfPhoto2 != null)
                    {
                        Image img1 = Image.GetInstance(tmpMaterialJobRecord.PdfPhoto2, BaseColor.RED);
                        img1.ScalePercent(60f);
                        table7.AddCell(img1);
                    }
                    else
                    {
                        table7.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    // The leading carriage returns act as line breaks that push the company text
                    // down below the photos; the SIC code is fixed text while the other values
                    // come from Sender.
                    String footerContent = "\r\r\r\r\r" + Sender.Name + ". Company Registration: " + Sender.LicenceNo + "  VAT Registration No: " + Sender.VatNo + " SIC Code 38.11\r";
                    footerContent += "Environmental Permit number: " + Sender.PermitNo + "   Waste Carriers/Brokers Registration: " + Sender.WasteCarrierNo + " Issued by the Environmental Agency";

                    PdfPCell tmpCell = new PdfPCell(new Phrase(footerContent, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    // Spanning both columns makes this cell a full row of its own after the two
                    // photo cells.
                    tmpCell.Colspan = 2;
                    tmpCell.Border = 0;
                    tmpCell.HorizontalAlignment = Element.ALIGN_CENTER; //0=Left, 1=Centre, 2=Right


                    table7.AddCell(tmpCell);

                    PDFDocument.Add(table7);
                }

            }
            catch (Exception ex)
            {
                // The message is copied into a local and the same exception is rethrown unchanged,
                // so callers still see the original type and stack.
                String test;
                test = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Page event handler attached by the constructor; iTextSharp calls it as each page begins
        /// and ends.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Called as each new page begins, before any content of that page is placed.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // The header is drawn with the writer argument, so each instance's header goes
                // through its own writer.
                PDFBase.RenderHeader(document, writer);
            }

            /// <summary>
            /// Called as each page is finished, including the last page when the document is
            /// closed, so every page gets the footer.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
