/*
 * Turns a list of material job tickets into one A4 PDF held in memory, using iTextSharp. The
 * constructor creates the document, its memory stream and the writer, and attaches a page-event
 * handler that draws the footer at the end of each page. GeneratePDF stores the title and company
 * details, opens the document, lets GenerateReportData add each ticket's tables one after another,
 * then closes it. For each ticket GenerateReportData first picks a logo into a shared field, and
 * AddTicketGenericHeader reads that field together with the company details. Whether the returned
 * stream is rewound or closed depends on the flag passed to the constructor.
 */
using FenbeNia;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;

namespace Zalronia.Reporting.Modules.Material.Tickets
{

    public class PDFMaterialTicket22 : PDFBase
    {

        /// <summary>
        /// The writer of this instance's document.
        /// </summary>
        iTextSharp.text.pdf.PdfWriter pdfWrite;

        /// <summary>
        /// Set by GeneratePDF before any ticket is drawn. GenerateReportData and
        /// AddTicketGenericHeader read its members directly, so it must not be null by then.
        /// </summary>
        private CompanyInformation CompanyInfo;

        /// <summary>
        /// Holds the logo for the ticket being drawn. It is reassigned at the start of every ticket
        /// and read by AddTicketGenericHeader, so it never carries over from one ticket to the
        /// next.
        /// </summary>
        private iTextSharp.text.Image imgLogo;

        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// 8pt regular font, used only for the company name and address block in the header.
        /// </summary>
        private iTextSharp.text.Font _headerFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

        /// <summary>
        /// 7pt regular font for body text: addresses, payment values, flags, item rows and
        /// signature names.
        /// </summary>
        private iTextSharp.text.Font _font1 = iTextSharp.text.FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

        private iTextSharp.text.Font _font1Bold = iTextSharp.text.FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);

        /// <summary>
        /// 9pt bold font for section headings, the ticket identity row and the item table's column
        /// titles.
        /// </summary>
        private iTextSharp.text.Font _font2 = iTextSharp.text.FontFactory.GetFont("Helvetica", 9, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.BLACK);


        /// <summary>
        /// Sets up the document, stream and writer once per instance. GeneratePDF opens and closes
        /// the document, so each instance produces a single PDF.
        /// </summary>
        public PDFMaterialTicket22(
            int paddingLeft,
            int paddingTop,
            int paddingRight,
            int paddingBottom,
            bool closeWriterOpen
        )
        {
            // iTextSharp's Document takes its margins as left, right, top, bottom, so paddingRight
            // is passed before paddingTop here even though the parameters are declared in a
            // different order.
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            // The writer has to be bound to the document before Open is called, or nothing is
            // written to the memory stream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Registering the handler before the document opens means OnEndPage runs for every
            // page, including pages started by NewPage for the associated images.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When CloseStream is true, iTextSharp closes the memory stream as the document
            // closes. When it is false, the stream stays open for the caller to read.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// The returned stream is the inherited DocumentMemoryStream, not a copy. With an empty
        /// data list the document is closed with nothing added, and iTextSharp raises an error for
        /// a document that has no pages.
        /// </summary>
        public MemoryStream GeneratePDF(
            string reportTitle, List<MaterialJobHelper.MaterialJobDetails> data, CompanyInformation compInfo
        )
        {
            ReportTitle = reportTitle;

            CompanyInfo = compInfo;

            // Open must come before any Add, and Close must come after the last one. Close is the
            // step that writes the finished PDF into the stream.
            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();

            // With an open stream the position sits at the end after writing. Resetting it to 0
            // lets the caller read the PDF from the first byte. A closed stream is left alone
            // because its position can no longer be set.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception ends processing of the remaining tickets and is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<MaterialJobHelper.MaterialJobDetails> data)
        {
            try
            {
                // Tickets follow one another in the same flow. Nothing here starts a new page
                // between tickets, so a ticket may begin part-way down a page unless the previous
                // ticket ended with associated images.
                foreach (MaterialJobHelper.MaterialJobDetails TicketData in data)
                {

                    // The check ignores case, so "RP" and "rp" both match, and a null TipLocation
                    // counts as "". Example: TipLocation "Rp" with a non-blank ImgSubFooterUrl
                    // uses that image as the logo. Otherwise ImgTicketUrl is used, even if it is
                    // blank.
                    if ((TicketData.TipLocation ?? "").ToLower() == "rp" && !string.IsNullOrWhiteSpace(CompanyInfo.ImgSubFooterUrl))
                    {
                        imgLogo = TransalateImageUrlToImage(CompanyInfo.ImgSubFooterUrl);
                    }
                    else
                    {
                        imgLogo = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);
                    }

                    AddTicketGenericHeader();
                    this.PDFDocument.Add(new Paragraph(" "));

                    // Four equal relative widths (20 each) give each of the four cells a quarter
                    // of the table width, so the four cells below fill exactly one row.
                    var TicketDetails = CreateTable(new[] { 20f, 20, 20, 20 }, 4, 0f, "none");
                    TicketDetails.SetWidths(new[] { 20f, 20, 20, 20 });
                    TicketDetails.AddCell(new Phrase("Ticket No: " + TicketData.TicketNo, _font2));
                    TicketDetails.AddCell(new Phrase("Order No: " + TicketData.OrderNo, _font2));
                    TicketDetails.AddCell(new Phrase("Date: " + TicketData.Date, _font2));
                    TicketDetails.AddCell(new Phrase("Cash Sale: " + (TicketData.CashSale ? "Yes" : "No"), _font2));
                    this.PDFDocument.Add(TicketDetails);
                    this.PDFDocument.Add(new Paragraph(" "));

                    // Case-insensitive match on outlet code "RPS" or "RPT". The IsNullOrEmpty
                    // check comes first so ToLower is never called on null.
                    if (
                        !string.IsNullOrEmpty(TicketData.OutletCode)
                        && (TicketData.OutletCode.ToLower() == "rps" || TicketData.OutletCode.ToLower() == "rpt")
                    )
                    {
                        var rpsStat = CreateTable(new[] { 100f }, 4, 0f, "none");
                        rpsStat.SetWidths(new[] { 100f });
                        rpsStat.AddCell(new Phrase("Material produced to WRAP Protocol", _font1));
                        this.PDFDocument.Add(rpsStat);
                        this.PDFDocument.Add(new Paragraph(" "));
                    }


                    var customers = CreateTable(new[] { 50f, 50f }, 4, 0f, "none");
                    customers.SetWidths(new[] { 50f, 50f });
                    customers.AddCell(new Phrase("Account Address:", _font2));
                    customers.AddCell(new Phrase("Delivery Address:", _font2));
                    // Null address parts become empty strings in String.Format, so missing lines
                    // still leave blank lines in the cell. For example, an empty
                    // AccountAddressLine2 gives Name, Line1, a blank line, then Line3. The header
                    // block, by contrast, skips blank parts.
                    customers.AddCell(
                        new Phrase(
                            String.Format(
                                "{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                                TicketData.AccountName,
                                TicketData.AccountAddressLine1,
                                TicketData.AccountAddressLine2,
                                TicketData.AccountAddressLine3,
                                TicketData.AccountAddressLine4,
                                TicketData.AccountAddressPostcode
                            ),
                            _font1
                        )
                    );
                    customers.AddCell(
                        new Phrase(
                            String.Format(
                                "{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                                TicketData.DelliveryAddressNo,
                                TicketData.DeliveryAddressName,
                                TicketData.DeliveryAddressLine1,
                                TicketData.DeliveryAddressLine2,
                                TicketData.DeliveryAddressLine3,
                                TicketData.DeliveryAddressLine4,
                                TicketData.DeliveryAddressPostcode

                            ),
                            _font1
                        )
                    );
                    this.PDFDocument.Add(customers);
                    this.PDFDocument.Add(new Paragraph(" "));


                    if (TicketData.CashSale)
                    {
                        // Six columns hold five captions plus an empty sixth cell, and the same
                        // pattern is used for the values. The 12 cells make exactly two full rows,
                        // so the table is complete when it is added.
                        var payments = CreateTable(new[] { 20f, 20, 20, 20, 20, 20 }, 4, 0f, "none");
                        payments.SetWidths(new[] { 20f, 20, 20, 20, 20, 20 });
                        payments.AddCell(new Phrase("Method", _font1));
                        payments.AddCell(new Phrase("Auth Code", _font1));
                        payments.AddCell(new Phrase("Net", _font1));
                        payments.AddCell(new Phrase("Vat", _font1));
                        payments.AddCell(new Phrase("Gross", _font1));
                        payments.AddCell(new Phrase("", _font1));

                        payments.AddCell(new Phrase(TicketData.PaymentTypeString, _font1));
                        payments.AddCell(new Phrase(TicketData.PaymentCreditAuthNo, _font1));
                        // The "C" format uses the current culture's currency symbol and decimal
                        // places, so the output depends on the thread culture the report runs
                        // under.
                        payments.AddCell(new Phrase(string.Format("{0:C}", TicketData.PaymentNett), _font1));
                        payments.AddCell(new Phrase(string.Format("{0:C}", TicketData.PaymentVatt), _font1));
                        payments.AddCell(new Phrase(string.Format("{0:C}", TicketData.PaymentGross), _font1));
                        payments.AddCell(new Phrase("", _font1));

                        this.PDFDocument.Add(payments);
                        this.PDFDocument.Add(new Paragraph(" "));
                    }

                    var otherTicketInfo = CreateTable(new[] { 20f, 20, 20, 20 }, 4, 0f, "none");
                    otherTicketInfo.SetWidths(new[] { 20f, 20, 20, 20 });

                    // Convert.ToBoolean on a string accepts only "True" or "False" (ignoring case
                    // and surrounding whitespace) and throws FormatException for anything else,
                    // which ends the whole run. An empty or null value prints "No".
                    otherTicketInfo.AddCell(new Phrase("Waiting Time: " + (!string.IsNullOrEmpty(TicketData.WaitingTime) ? (Convert.ToBoolean(TicketData.WaitingTime) ? "Yes" : "No") : "No"), _font1));
                    // An empty or null charge prints as zero. Otherwise the string is parsed with
                    // Convert.ToDecimal under the current culture, and a value it cannot parse
                    // throws and stops all remaining tickets.
                    otherTicketInfo.AddCell(new Phrase("Waiting Time Charge: " + string.Format("{0:C}", (string.IsNullOrEmpty(TicketData.WaitingTimeCharge) ? Convert.ToDecimal(0) : Convert.ToDecimal(TicketData.WaitingTimeCharge))), _font1));
                    otherTicketInfo.AddCell(new Phrase("Customer Order No: " + TicketData.CustomerOrderNo, _font1));
                    otherTicketInfo.AddCell(new Phrase("Haulier Ref: " + TicketData.HaulierCode, _font1));

                    this.PDFDocument.Add(otherTicketInfo);
                    this.PDFDocument.Add(new Paragraph(" "));

                    var otherTicketInfo2 = CreateTable(new[] { 20f, 20, 20, 20 }, 4, 0f, "none");
                    otherTicketInfo2.SetWidths(new[] { 20f, 20, 20, 20 });

                    // Parsed the same way as the waiting-time flag: only "True" or "False" text is
                    // accepted, and an empty value prints "No".
                    otherTicketInfo2.AddCell(new Phrase("Parking Ticket: " + (!string.IsNullOrEmpty(TicketData.ParkingTicket) ? (Convert.ToBoolean(TicketData.ParkingTicket) ? "Yes" : "No") : "No"), _font1));
                    otherTicketInfo2.AddCell(new Phrase("Parking Ticket Charge: " + string.Format("{0:C}", (string.IsNullOrEmpty(TicketData.ParkingTicketValue) ? Convert.ToDecimal(0) : Convert.ToDecimal(TicketData.ParkingTicketValue))), _font1));

                    otherTicketInfo2.AddCell(new Phrase("Cancelled: " + (TicketData.Cancelled ? "Yes" : "No"), _font1));
                    otherTicketInfo2.AddCell(new Phrase("Cancelled Reason: " + (TicketData.CancelledReason), _font1));

                    this.PDFDocument.Add(otherTicketInfo2);
                    this.PDFDocument.Add(new Paragraph(" "));

                    // A single full-width column puts vehicle, driver and notes on separate rows.
                    var otherTicketInfo3 = CreateTable(new[] { 100f }, 4, 0f, "none");
                    otherTicketInfo3.AddCell(new Paragraph("Vehicle: " + TicketData.Vehicle, _font1));
                    otherTicketInfo3.AddCell(new Paragraph("Driver: " + TicketData.Driver, _font1));
                    otherTicketInfo3.AddCell(new Paragraph("Notes: " + TicketData.Notes, _font1));

                    this.PDFDocument.Add(otherTicketInfo3);
                    this.PDFDocument.Add(new Paragraph(" "));


                    // Eleven relative widths that sum to 105, so the narrow Unit column gets
                    // 5/105, about 4.8%, and each other column about 9.5%. The 0.4 border and
                    // "black" give this table visible cell borders, unlike the borderless tables
                    // above.
                    var details = CreateTable(new[] { 10f, 5, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4, 0.4f, "black");
                    details.SetWidths(new[] { 10f, 5f, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
                    details.AddCell(new Paragraph("Product", _font2));
                    details.AddCell(new Paragraph("Unit", _font2));
                    details.AddCell(new Paragraph("Outlet", _font2));
                    details.AddCell(new Paragraph("Qty", _font2));
                    details.AddCell(new Paragraph("Tare W", _font2));
                    details.AddCell(new Paragraph("Tare DT", _font2));
                    details.AddCell(new Paragraph("T Tally", _font2));
                    details.AddCell(new Paragraph("Gross W", _font2));
                    details.AddCell(new Paragraph("Gross DT", _font2));
                    details.AddCell(new Paragraph("G Tally", _font2));
                    details.AddCell(new Paragraph("Net W", _font2));

                    // Each item adds exactly eleven cells, one full row, so the column order here
                    // must stay in step with the eleven headings above. An empty JobItems list
                    // leaves only the heading row.
                    foreach (MaterialJobHelper.MaterialJobItemOut item in TicketData.JobItems)
                    {
                        // Product code and EWC code share one cell on two lines.
                        details.AddCell(new Paragraph(item.ProductCode + "\n" + item.EwcCode, _font1));
                        details.AddCell(new Paragraph(item.UnitOfSale, _font1));
                        details.AddCell(new Paragraph(item.Outlet, _font1));
                        details.AddCell(new Paragraph(item.QtyRecorded.ToString(), _font1));
                        details.AddCell(new Paragraph(item.TareWeight.ToString(), _font1));
                        // Missing tare or gross timestamps print as an empty cell. Present ones
                        // show only the short date in the current culture, not the time.
                        details.AddCell(new Paragraph(item.TareDateTime.HasValue ? item.TareDateTime.Value.ToShortDateString() : "", _font1));
                        details.AddCell(new Paragraph(item.TareTally.ToString(), _font1));
                        details.AddCell(new Paragraph(item.GrossWeight.ToString(), _font1));
                        details.AddCell(new Paragraph(item.GrossDateTime.HasValue ? item.GrossDateTime.Value.ToShortDateString() : "", _font1));
                        details.AddCell(new Paragraph(item.GrossTally.ToString(), _font1));
                        details.AddCell(new Paragraph(item.NetWeight.ToString(), _font1));
                    }

                    this.PDFDocument.Add(details);
                    this.PDFDocument.Add(new Paragraph(" "));

                    // Two columns filled in the order name, name, image, image, then again for the
                    // "To" pair. The result is four rows: From names, From signatures, To names,
                    // To signatures.
                    var signatures = CreateTable(new[] { 50f, 50f }, 4, 0f, "none");
                    signatures.SetWidths(new[] { 50f, 50f });
                    signatures.AddCell(new Phrase("From Customer: " + TicketData.FromCustomerSignedBy, _font1));
                    signatures.AddCell(new Phrase("From Driver: " + TicketData.FromDriverSignedBy, _font1));

                    if (TicketData.PdfFromCustomerSignature != null)
                    {
                        signatures.AddCell(iTextSharp.text.Image.GetInstance(TicketData.PdfFromCustomerSignature, iTextSharp.text.BaseColor.BLACK));
                    }
                    else
                    {
                        // An empty phrase stands in for a missing signature so the cell count
                        // stays even and the next cells do not shift into the wrong column.
                        signatures.AddCell(new Phrase("", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                    }
                    if (TicketData.PdfFromDriverSignature != null)
                    {
                        signatures.AddCell(iTextSharp.text.Image.GetInstance(TicketData.PdfFromDriverSignature, iTextSharp.text.BaseColor.BLACK));
                    }
                    else
                    {
                        signatures.AddCell(new Phrase("", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                    }

                    signatures.AddCell(new Phrase("To Customer: " + TicketData.ToCustomerSignedBy, _font1));
                    signatures.AddCell(new Phrase("To Driver: " + TicketData.ToDriverSignedBy, _font1));
                    if (TicketData.PdfToCustomerSignature != null)
                    {
                        signatures.AddCell(iTextSharp.text.Image.GetInstance(TicketData.PdfToCustomerSignature, iTextSharp.text.BaseColor.BLACK));
                    }
                    else
                    {
                        signatures.AddCell(new Phrase("", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                    }
                    if (TicketData.PdfToDriverSignature != null)
                    {
                        signatures.AddCell(iTextSharp.text.Image.GetInstance(TicketData.PdfToDriverSignature, iTextSharp.text.BaseColor.BLACK));
                    }
                    else
                    {
                        signatures.AddCell(new Phrase("", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                    }

                    this.PDFDocument.Add(signatures);
                    this.PDFDocument.Add(new Paragraph(" "));


                    var photos = CreateTable(new[] { 50f, 50f }, 4, 0f, "none");
                    photos.SetWidths(new[] { 50f, 50f });
                    photos.AddCell(new Phrase("Photo 1: ", _font1));
                    photos.AddCell(new Phrase("Photo 2: ", _font1));

                    if (TicketData.PdfPhoto1 != null)
                    {
                        // The photo is converted to PNG for embedding and then scaled to 60% of
                        // its natural size before it is placed in its half-width cell.
                        iTextSharp.text.Image tempImg = iTextSharp.text.Image.GetInstance(TicketData.PdfPhoto1, System.Drawing.Imaging.ImageFormat.Png);
                        tempImg.ScalePercent(60f);    // scaling percentage
                        photos.AddCell(tempImg);
                    }
                    else
                    {
                        // The placeholder keeps the photo row at two cells when a photo is
                        // missing.
                        photos.AddCell(new Phrase("", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                    }
                    if (TicketData.PdfPhoto2 != null)
                    {
                        iTextSharp.text.Image tempImg = iTextSharp.text.Image.GetInstance(TicketData.PdfPhoto2, System.Drawing.Imaging.ImageFormat.Png);
                        tempImg.ScalePercent(60f);    // scaling percentage
                        photos.AddCell(tempImg);
                    }
                    else
                    {
                        photos.AddCell(new Phrase("", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK)));
                    }
                    this.PDFDocument.Add(photos);

                    // A null collection skips this section. An empty but non-null collection
                    // builds photos2 with no cells, adds no page break, and still adds the table.
                    bool haveImagesToProcess = TicketData.AssociatedImagesRaw != null;
                    if (haveImagesToProcess)
                    {
                        var photos2 = CreateTable(new[] { 50f, 50f }, 4, 0f, "none");
                        photos2.SetWidths(new[] { 50f, 50f });

                        int tableRowCount = 0;

                        // Images are laid out two per row, each in its own half-width cell.
                        foreach (byte[] imgArray in TicketData.AssociatedImagesRaw)
                        {

                            // Only true before the first image, because the counter never resets.
                            // It forces exactly one page break, so the associated images start on
                            // a fresh page and then flow across as many pages as they need.
                            if (tableRowCount == 0)
                            {
                                PDFDocument.NewPage();
                            }

                            // Wrap the image in a centred cell
                            PdfPTable imgTable = CreateTable(new[] { 100f }, 4, 0f, "none");
                            // The inner table fills 80% of its half-width cell, and centred
                            // alignment puts the image in the middle of that cell.
                            imgTable.WidthPercentage = 80;
                            imgTable.SetWidths(new[] { 100f });
                            imgTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            // This overload reads encoded image bytes such as JPEG or PNG. Bytes
                            // it cannot recognise throw and stop all remaining tickets.
                            imgTable.AddCell(iTextSharp.text.Image.GetInstance(imgArray));

                            // Add wrapped image to table
                            photos2.AddCell(imgTable);

                            // Counts images, not rows. The odd/even test below relies on this.
                            tableRowCount++;
                        }
                        // Complete another row if there is not an even amount of cells
                        if (tableRowCount % 2 == 1)
                        {
                            // Example: three images give a count of 3, and 3 % 2 == 1, so one
                            // empty cell is added. That makes four cells, two complete rows, so
                            // the last image is not dropped as part of an incomplete row.
                            photos2.AddCell("");
                        }

                        this.PDFDocument.Add(photos2);
                    }
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                // A bare throw rethrows the same exception and keeps its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Builds one borderless three-column row: logo, spacer, company details. It depends on
        /// imgLogo and CompanyInfo being set beforehand, and it is called once at the top of each
        /// ticket.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            //Create Page Header

            //Cell 1 Row 1 - Company Logo
            //Cell 2 Row 1 - Empty
            //Cell 3 Row 1 - Company Name/Address/Contact Information

            var header1 = CreateTable(
                new[] { 30f, 5, 65 },
                4,
                0f,
                "none"
            );
            // Relative widths 30, 5 and 65 add up to 100, so the columns take 30%, 5% and 65% of
            // the table width.
            header1.SetWidths(new[] { 30f, 5F, 65f });

            //Cell 1 - Display the site logo...
            if (imgLogo != null)
            {
                header1.AddCell(imgLogo);
            }
            else
            {
                // A blank cell in place of the logo keeps the company details in the third column.
                header1.AddCell(" ");
            }

            header1.AddCell(" ");//Empty second column...

            // DefaultCell settings only affect cells added after this point, so the logo and
            // spacer stay with the default alignment while the company block is right-aligned and
            // vertically centred.
            header1.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
            header1.DefaultCell.VerticalAlignment = Element.ALIGN_MIDDLE;

            var companyInformation = new List<string>();

            // Each part is added only if it is non-blank, so missing fields leave no empty lines.
            // Example: with no Address2 and no Fax the block is Name, Address1, Address3,
            // Address4, Postcode, "Tel: …".
            if (!string.IsNullOrWhiteSpace(CompanyInfo.Name))
            {
                companyInformation.Add(CompanyInfo.Name);
            }

            if (!string.IsNullOrWhiteSpace(CompanyInfo.Address1))
            {
                companyInformation.Add(CompanyInfo.Address1);
            }

            if (!string.IsNullOrWhiteSpace(CompanyInfo.Address2))
            {
                companyInformation.Add(CompanyInfo.Address2);
            }

            if (!string.IsNullOrWhiteSpace(CompanyInfo.Address3))
            {
                companyInformation.Add(CompanyInfo.Address3);
            }

            if (!string.IsNullOrWhiteSpace(CompanyInfo.Address4))
            {
                companyInformation.Add(CompanyInfo.Address4);
            }

            if (!string.IsNullOrWhiteSpace(CompanyInfo.Postcode))
            {
                companyInformation.Add(CompanyInfo.Postcode);
            }

            if (!string.IsNullOrWhiteSpace(CompanyInfo.Telephone))
            {
                companyInformation.Add("Tel: " + CompanyInfo.Telephone);
            }

            if (!string.IsNullOrWhiteSpace(CompanyInfo.Fax))
            {
                companyInformation.Add("Fax: " + CompanyInfo.Fax);
            }

            // The kept parts are joined with "\r" into one string, so the whole block is a single
            // cell. The three cells complete the one header row.
            header1.AddCell(new Phrase(string.Join("\r", companyInformation), _headerFont));

            this.PDFDocument.Add(header1);
        }

        /// <summary>
        /// Page-event handler attached to the writer in the constructor.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// iTextSharp calls this as each page is finished, so every page of the PDF gets the
            /// footer drawn by RenderFooter.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
            {
                RenderFooter(document, writer);
            }
        }
    }

}
