/*
 * Builds a PDF of material tickets in memory with iTextSharp. The constructor creates an A4
 * document and a writer bound to a memory stream, attaches page events and sets whether closing
 * the document closes that stream. GeneratePDF stores the company details, opens the document,
 * renders the ticket list through GenerateReportData, closes the document and returns the stream.
 * Each ticket is drawn as a fixed stack of tables: logo and company header, ticket numbers,
 * addresses, cash payment, extras, vehicle, material rows, notes, totals, signatures, photos and
 * footer. The shared CompanyInfo field must be set before rendering, and GeneratePDF does this
 * first.
 */
using System;
using System.Collections.Generic;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Material.Tickets
{
    public class PDFMaterialTicket29 : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and the memory stream; GenerateReportData also draws the
        /// logo through its DirectContent, which places content at absolute page coordinates
        /// outside the flowing layout.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Colour used by the two default fonts built in GenerateReportData.
        /// </summary>
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Set by GeneratePDF before rendering and read on every ticket for the logo, address and
        /// footer; rendering throws NullReferenceException if it is still null.
        /// </summary>
        private CompanyInformation CompanyInfo = null;

        public PDFMaterialTicket29(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Initialise our pdf stuff
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            // Holds the finished PDF bytes and is the object GeneratePDF returns.
            DocumentMemoryStream = new MemoryStream();
            // GetInstance ties the writer to the document, so everything later added to
            // PDFDocument is encoded into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            // The writer's CloseStream decides whether closing the document also closes the memory stream
            this.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }

        /// <summary>
        /// The call order matters: the document must be opened before content is added, and it must
        /// be closed afterwards so the finished PDF is flushed into the stream.
        /// </summary>
        public MemoryStream GeneratePDF(String reportTitle, List<FenbeNia.MaterialJobHelper.MaterialJobDetails> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            CompanyInfo = compInfo;

            PDFDocument.Open();

            // An exception from rendering propagates out of this method before Close runs, so no
            // stream is returned in that case.
            GenerateReportData(data);

            // With an empty data list no page receives content, and iText refuses to close a
            // document that has no pages.
            PDFDocument.Close();

            // When closing the document did not close the stream, the stream is rewound so the
            // caller reads the PDF from its first byte; otherwise the stream is already closed,
            // though MemoryStream.ToArray still returns its bytes.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Renders each ticket as a vertical stack of tables in a fixed order. A PdfPTable only
        /// prints complete rows, so each table below adds exactly enough cells to fill its rows and
        /// pads with empty cells where there is no data.
        /// </summary>
        private void GenerateReportData(List<FenbeNia.MaterialJobHelper.MaterialJobDetails> data)
        {
            try
            {
                /**
                 *  Define standard fonts
                 */
                var defaultFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, textColor);
                // Normal 7-point text is used for values, and bold 9-point text for labels and
                // headers.
                var defaultBoldFont = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, textColor);

                // Get our logo, if we've got one.
                Image companyLogo = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                // used to add image to pdf
                PdfContentByte cb = pdfWrite.DirectContent;

                // Loop through the tickets
                foreach (var t in data)
                {
                    // Starts each ticket on a fresh page; for the first ticket the page is still
                    // empty, and iText does not emit a blank page in that case. Long tickets still
                    // flow onto further pages on their own.
                    PDFDocument.NewPage();

                    if (companyLogo != null)
                    {
                        // Absolute position in points from the bottom-left corner; on A4 (595 by
                        // 842 points) this is just right of centre near the top. ScaleToFit keeps
                        // the aspect ratio inside an 87 by 76 box, so repeating it on each page
                        // gives the same size.
                        companyLogo.SetAbsolutePosition(280, 740);
                        companyLogo.ScaleToFit(87, 76);
                        cb.AddImage(companyLogo); // add image to pdf
                    }

                    // comapnay info
                    Phrase recordAddress = new Phrase("SAMPLE WASTE SERVICES LTD.\r\n");
                    // Each address part gets its own line only when it has non-whitespace text, so
                    // a blank Address2, for example, leaves no empty line; the postcode is
                    // appended whenever it is not null, without a trailing break.
                    Phrase siteAddress = new Phrase(String.Format("\r\n{0}\r\n{1}{2}{3}{4}{5}",
                        CompanyInfo.Name,
                        (CompanyInfo.Address1 == null || CompanyInfo.Address1.Trim().Length <= 0) ? "" : CompanyInfo.Address1 + "\r\n",
                        (CompanyInfo.Address2 == null || CompanyInfo.Address2.Trim().Length <= 0) ? "" : CompanyInfo.Address2 + "\r\n",
                        (CompanyInfo.Address3 == null || CompanyInfo.Address3.Trim().Length <= 0) ? "" : CompanyInfo.Address3 + "\r\n",
                        (CompanyInfo.Town == null || CompanyInfo.Town.Trim().Length <= 0) ? "" : CompanyInfo.Town + "\r\n",
                        (CompanyInfo.Postcode == null) ? "" : CompanyInfo.Postcode), TableContentFontLarger);

                    //top layout table
                    PdfPTable topLayoutTable = CreateTable(new float[] { 45f, 20f, 30f }, 4f, 0f, "none");
                    topLayoutTable.SetWidths(new float[] { 45f, 20f, 30f });
                    // With a colspan of 3, each of the next two empty cells fills a whole row,
                    // giving two blank spacer rows above the header content.
                    topLayoutTable.DefaultCell.Colspan = 3;
                    topLayoutTable.AddCell(new Phrase(""));
                    topLayoutTable.AddCell(new Phrase(""));

                    // column
                    topLayoutTable.DefaultCell.Colspan = 1;
                    // Default-cell settings are copied when each cell is added, so the next six
                    // cells form two three-column rows: the fixed name, a blank and the
                    // right-aligned title, then the left-aligned site address and two blanks.
                    topLayoutTable.AddCell(recordAddress);
                    topLayoutTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                    topLayoutTable.AddCell(new Phrase(""));
                    topLayoutTable.AddCell(new Phrase("Material Ticket", defaultBoldFont));
                    topLayoutTable.DefaultCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                    topLayoutTable.AddCell(siteAddress);
                    topLayoutTable.AddCell(new Phrase(""));
                    topLayoutTable.AddCell(new Phrase(""));

                    // A single-space paragraph after a table adds one blank line of separation.
                    PDFDocument.Add(topLayoutTable);
                    PDFDocument.Add(new Paragraph(" "));


                    //ticket no, order no and date
                    PdfPTable ticketNoTable = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    ticketNoTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    // The ticket values are joined through their own ToString, so their format
                    // follows their types and the current culture.
                    ticketNoTable.AddCell(new Phrase("Ticket No: " + t.TicketNo, defaultBoldFont));
                    ticketNoTable.AddCell(new Phrase("Order No: " + t.OrderNo, defaultBoldFont));
                    ticketNoTable.AddCell(new Phrase("Date: " + t.Date, defaultBoldFont));
                    // CashSale also decides further down whether the payment table and the totals
                    // block appear.
                    ticketNoTable.AddCell(new Phrase("Cash Sale: " + (t.CashSale ? "Yes" : "No"), defaultBoldFont));

                    PDFDocument.Add(ticketNoTable);
                    PDFDocument.Add(new Paragraph(" "));


                    //account and delivery addresses
                    PdfPTable addressesTable = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    addressesTable.SetWidths(new float[] { 50f, 50f });

                    addressesTable.AddCell(new Phrase("Account Address:", defaultBoldFont));
                    addressesTable.AddCell(new Phrase("Delivery Address:", defaultBoldFont));
                    // Null parts format as empty strings, so unlike the site address every part
                    // keeps its line: the account cell always has six lines and the delivery cell
                    // seven.
                    addressesTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", t.AccountName, t.AccountAddressLine1, t.AccountAddressLine2, t.AccountAddressLine3, t.AccountAddressLine4, t.AccountAddressPostcode), defaultFont));
                    addressesTable.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", t.DelliveryAddressNo, t.DeliveryAddressName, t.DeliveryAddressLine1,
                                                                                                   t.DeliveryAddressLine2, t.DeliveryAddressLine3, t.DeliveryAddressLine4, t.DeliveryAddressPostcode), defaultFont));

                    PDFDocument.Add(addressesTable);
                    PDFDocument.Add(new Paragraph(" "));


                    //net, vatt, gross
                    if (t.CashSale)
                    {
                        PdfPTable nettVattGrossTable = CreateTable(new float[] { 20f, 20f, 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                        nettVattGrossTable.SetWidths(new float[] { 20f, 20f, 20f, 20f, 20f, 20f });

                        nettVattGrossTable.AddCell(new Phrase("Payment Type", defaultFont));
                        nettVattGrossTable.AddCell(new Phrase("Payment Nett", defaultFont));
                        nettVattGrossTable.AddCell(new Phrase("Payment Vatt", defaultFont));
                        nettVattGrossTable.AddCell(new Phrase("Payment Gross", defaultFont));
                        nettVattGrossTable.AddCell(new Phrase("Handheld Type", defaultFont));
                        nettVattGrossTable.AddCell(new Phrase("Handheld Total", defaultFont));

                        nettVattGrossTable.AddCell(new Phrase(t.PaymentTypeString, defaultFont));
                        nettVattGrossTable.AddCell(new Phrase(String.Format("{0:C}", (t.PaymentNett)), defaultFont));
                        nettVattGrossTable.AddCell(new Phrase(String.Format("{0:C}", (t.PaymentVatt)), defaultFont));
                        nettVattGrossTable.AddCell(new Phrase(String.Format("{0:C}", (t.PaymentGross)), defaultFont));
                        nettVattGrossTable.AddCell(new Phrase(t.PaymentHandheldType, defaultFont));
                        nettVattGrossTable.AddCell(new Phrase(String.Format("{0:C}", (t.PaymentHandheldTotal)), defaultFont));

                        PDFDocument.Add(nettVattGrossTable);
                        PDFDocument.Add(new Paragraph(" "));
                    }


                    // Additional Ticket Info
                    PdfPTable additionalTable = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    additionalTable.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    // Null or empty text shows No; otherwise Convert.ToBoolean accepts only True
                    // or False, in any letter case and with surrounding spaces. Any other text,
                    // such as 1 or yes, throws FormatException, which aborts the whole document.
                    additionalTable.AddCell(new Phrase("Waiting Time: " + ((!String.IsNullOrEmpty(t.WaitingTime)) ? (Convert.ToBoolean(t.WaitingTime) ? "Yes" : "No") : "No"), defaultFont));
                    // The conditional's type is decimal, so the literal 0 becomes 0m; non-empty
                    // text is parsed with the current culture, so its decimal separator must match
                    // that culture or it misparses or throws.
                    additionalTable.AddCell(new Phrase("Waiting Time Charge: " + String.Format("{0:C}", (String.IsNullOrEmpty(t.WaitingTimeCharge)) ? 0 : Convert.ToDecimal(t.WaitingTimeCharge)), defaultFont));
                    additionalTable.AddCell(new Phrase("Customer Order No: " + t.CustomerOrderNo, defaultFont));
                    additionalTable.AddCell(new Phrase("Haulier Ref: " + t.HaulierCode, defaultFont));

                    PDFDocument.Add(additionalTable);
                    PDFDocument.Add(new Paragraph(" "));


                    PdfPTable parkingCancelled = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    parkingCancelled.SetWidths(new float[] { 20f, 20f, 20f, 20f });

                    // The parking ticket follows the same Yes or No rule, and fails on the same
                    // inputs, as the waiting time cell.
                    parkingCancelled.AddCell(new Phrase("Parking Ticket: " + ((!String.IsNullOrEmpty(t.ParkingTicket)) ? (Convert.ToBoolean(t.ParkingTicket) ? "Yes" : "No") : "No"), defaultFont));
                    parkingCancelled.AddCell(new Phrase("Parking Ticket Charge: " + String.Format("{0:C}", (String.IsNullOrEmpty(t.ParkingTicketValue)) ? 0 : Convert.ToDecimal(t.ParkingTicketValue)), defaultFont));
                    parkingCancelled.AddCell(new Phrase("Cancelled: " + (t.Cancelled ? "Yes" : "No"), defaultFont));
                    parkingCancelled.AddCell(new Phrase("Cancelled Reason: " + t.CancelledReason, defaultFont));

                    PDFDocument.Add(parkingCancelled);
                    PDFDocument.Add(new Paragraph(" "));


                    // Vehicle and Driver
                    PdfPTable vehicleDriverTable = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");

                    // The two blank cells that follow complete the four-column row; without them
                    // the row would not be printed.
                    vehicleDriverTable.AddCell(new Paragraph("Vehicle: " + t.Vehicle, defaultFont));
                    vehicleDriverTable.AddCell(new Paragraph("Driver: " + t.Driver, defaultFont));
                    vehicleDriverTable.AddCell(new Paragraph(" ", defaultFont));
                    vehicleDriverTable.AddCell(new Paragraph(" ", defaultFont));

                    PDFDocument.Add(vehicleDriverTable);
                    PDFDocument.Add(new Paragraph(" "));


                    //material table
                    PdfPTable materialTable = CreateTable(new float[] { 10f, 5f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f }, 4f, 0.4f, "black");
                    materialTable.SetWidths(new float[] { 10f, 5f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f });

                    materialTable.AddCell(new Paragraph("Product", defaultBoldFont));
                    materialTable.AddCell(new Paragraph("Unit", defaultBoldFont));
                    materialTable.AddCell(new Paragraph("Outlet", defaultBoldFont));
                    materialTable.AddCell(new Paragraph("Qty", defaultBoldFont));
                    materialTable.AddCell(new Paragraph("Tare W kg", defaultBoldFont));
                    materialTable.AddCell(new Paragraph("Tare DT", defaultBoldFont));
                    materialTable.AddCell(new Paragraph("T Tally", defaultBoldFont));
                    materialTable.AddCell(new Paragraph("Gross W kg", defaultBoldFont));
                    materialTable.AddCell(new Paragraph("Gross DT", defaultBoldFont));
                    materialTable.AddCell(new Paragraph("G Tally", defaultBoldFont));
                    materialTable.AddCell(new Paragraph("Net W kg", defaultBoldFont));

                    // Each job item adds exactly eleven cells to match the header, so rows stay
                    // aligned; with no items only the header row prints.
                    foreach (var i in t.JobItems)
                    {
                        materialTable.AddCell(new Paragraph(i.ProductCode + "\n" + i.EwcCode, defaultFont));
                        materialTable.AddCell(new Paragraph(i.UnitOfSale, defaultFont));
                        materialTable.AddCell(new Paragraph(i.Outlet, defaultFont));
                        materialTable.AddCell(new Paragraph(i.QtyRecorded.ToString(), defaultFont));
                        materialTable.AddCell(new Paragraph(i.TareWeight.ToString(), defaultFont));
                        // A missing timestamp prints as empty text, and a present one uses the
                        // value's default ToString in the current culture.
                        materialTable.AddCell(new Paragraph(i.TareDateTime.HasValue ? i.TareDateTime.ToString() : "", defaultFont));
                        materialTable.AddCell(new Paragraph(i.TareTally.ToString(), defaultFont));
                        materialTable.AddCell(new Paragraph(i.GrossWeight.ToString(), defaultFont));
                        materialTable.AddCell(new Paragraph(i.GrossDateTime.HasValue ? i.GrossDateTime.ToString() : "", defaultFont));
                        materialTable.AddCell(new Paragraph(i.GrossTally.ToString(), defaultFont));
                        materialTable.AddCell(new Paragraph(i.NetWeight.ToString(), defaultFont));
                    }

                    // No spacer paragraph follows here, so the notes sit directly under the
                    // material rows.
                    PDFDocument.Add(materialTable);


                    //notes
                    PdfPTable notesTable = CreateTable(new float[] { 100f }, 4f, 0f, "none");

                    // The Notes heading and the note text share one full-width cell.
                    notesTable.AddCell(new Paragraph("Notes" + "\r\n" + t.Notes, defaultFont));

                    PDFDocument.Add(notesTable);
                    PDFDocument.Add(new Paragraph(" "));

                    //vatt calcs
                    if (t.CashSale)
                    {
                        // Relative widths of 220 to 50 give the amounts the right 50/270, about 19
                        // percent, of the table; each empty left cell pushes its total into that
                        // column, across three rows.
                        PdfPTable vattCalculations = CreateTable(new float[] { 220f, 50f }, 8f, 0f, "none");
                        vattCalculations.SetWidths(new float[] { 220f, 50f });

                        vattCalculations.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                        // A null amount prints a fixed zero text here, instead of the empty text
                        // the payment table shows for it.
                        vattCalculations.AddCell(new Phrase("NET: " + (t.PaymentNett != null ? String.Format("{0:C}", (t.PaymentNett)) : "£0.00"), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                        vattCalculations.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                        vattCalculations.AddCell(new Phrase("VAT: " + (t.PaymentVatt != null ? String.Format("{0:C}", (t.PaymentVatt)) : "£0.00"), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                        vattCalculations.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                        vattCalculations.AddCell(new Phrase("Total: " + (t.PaymentGross != null ? String.Format("{0:C}", (t.PaymentGross)) : "£0.00"), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                        PDFDocument.Add(vattCalculations);
                    }
                    else
                    {
                        // Three blank paragraphs leave vertical space where the totals block would
                        // otherwise be.
                        PDFDocument.Add(new Paragraph(" "));
                        PDFDocument.Add(new Paragraph(" "));
                        PDFDocument.Add(new Paragraph(" "));
                    }


                    // Sign table
                    PdfPTable signedTable = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                    signedTable.SetWidths(new float[] { 50f, 50f });

                    // The two columns alternate label and signature rows: from-labels,
                    // from-signatures, to-labels, to-signatures. A missing signature is replaced
                    // by an empty cell so that later cells do not shift into the wrong column.
                    signedTable.AddCell(new Phrase("From Customer: " + t.FromCustomerSignedBy, defaultFont));
                    signedTable.AddCell(new Phrase("From Driver: " + t.FromDriverSignedBy, defaultFont));

                    if (t.PdfFromCustomerSignature != null)
                    {
                        signedTable.AddCell(iTextSharp.text.Image.GetInstance(t.PdfFromCustomerSignature, BaseColor.RED));
                    }
                    else
                    {
                        signedTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (t.PdfFromDriverSignature != null)
                    {
                        signedTable.AddCell(iTextSharp.text.Image.GetInstance(t.PdfFromDriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        signedTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    signedTable.AddCell(new Phrase("To Customer: " + t.ToCustomerSignedBy, defaultFont));
                    signedTable.AddCell(new Phrase("To Driver: " + t.ToDriverSignedBy, defaultFont));

                    if (t.PdfToCustomerSignature != null)
                    {
                        signedTable.AddCell(iTextSharp.text.Image.GetInstance(t.PdfToCustomerSignature, BaseColor.RED));
                    }
                    else
                    {
                        signedTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (t.PdfToDriverSignature != null)
                    {
                        signedTable.AddCell(iTextSharp.text.Image.GetInstance(t.PdfToDriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        signedTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(signedTable);
                    PDFDocument.Add(new Paragraph(" "));



                    // Photos
                    if (t.PdfPhoto1 != null || t.PdfPhoto2 != null)
                    {
                        PdfPTable photoTable = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");
                        photoTable.SetWidths(new float[] { 50f, 50f });

                        photoTable.AddCell(new Phrase("Photo 1: ", defaultFont));
                        photoTable.AddCell(new Phrase("Photo 2: ", defaultFont));

                        if (t.PdfPhoto1 != null)
                        {
                            var img = iTextSharp.text.Image.GetInstance(t.PdfPhoto1, BaseColor.RED);
                            // Scales the image to 60 percent of its plain size, so an image 1000
                            // units wide is drawn 600 units wide.
                            img.ScalePercent(60F);
                            photoTable.AddCell(img);
                        }
                        else
                        {
                            photoTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                        }

                        if (t.PdfPhoto2 != null)
                        {
                            var img = iTextSharp.text.Image.GetInstance(t.PdfPhoto2, BaseColor.RED);
                            img.ScalePercent(60F);
                            photoTable.AddCell(img);
                        }
                        else
                        {
                            photoTable.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                        }

                        PDFDocument.Add(photoTable);
                    }


                    // footer
                    string footerTxt = "\r\r\r\r\r";

                    // The footer is built from company fields and added as ordinary flowing
                    // content, so it sits below the last block rather than at a fixed page bottom.
                    footerTxt += CompanyInfo.Name + ". Company Registration: 00000000  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11\r";
                    footerTxt += "Environmental Permit number: " + CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: " + CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency";

                    PdfPTable footerTable = CreateTable(new float[] { 50f, 50f }, 4f, 0f, "none");

                    PdfPCell cell = new PdfPCell(new Phrase(footerTxt, FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                    // Spanning both columns fills the only row of the two-column table with one
                    // cell, and Border 0 removes its outline.
                    cell.Colspan = 2;
                    cell.Border = 0;
                    cell.HorizontalAlignment = Element.ALIGN_CENTER; //0=Left, 1=Centre, 2=Right
                    footerTable.AddCell(cell);

                    PDFDocument.Add(footerTable);
                }
            }
            catch (Exception e)
            {
                string msg = e.Message;
                // A bare throw keeps the original stack trace, and one failing ticket stops the
                // whole document.
                throw;
            }
        }

        /// <summary>
        /// Attached as the writer's page event handler in the constructor; the writer calls these
        /// overrides at each page start and end, and their bodies add nothing to the page.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {

            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {

            }
        }
    }
}
