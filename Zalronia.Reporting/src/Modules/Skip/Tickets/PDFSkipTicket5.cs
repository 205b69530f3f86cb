/*
 * Builds one A4 PDF of skip job tickets in a memory stream with iTextSharp, one ticket block per
 * job in the list. GeneratePDF stores the title, company details and parameters, opens the
 * document, runs GenerateReportData over the jobs and closes the document. Each job gets the
 * company header and a run of borderless tables for its fields, addresses, signatures and photos.
 * It may also get a terms page, and a tonnage page when its weighbridge items carry a positive net
 * total. The logo, CompanyInfo and Param fields are filled before any table is built and are read
 * by every ticket, and the nested itsEvents class calls the base RenderHeader and RenderFooter as
 * each page starts and ends.
 */
namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using FenbeNia;
    using p = FenbeNia;
    using static FenbeNia.WeighbridgeHelper;

    /// <summary>
    /// Creates its document, stream and writer in the constructor and is then driven through
    /// GeneratePDF, which must run before any of the private builders because they read CompanyInfo
    /// and Param.
    /// </summary>
    public class PDFSkipTicket5 : PDFBase
    {
        /// <summary>
        /// Options for the run, set by GeneratePDF; only ShowTermsAndConditions is read, once per
        /// job, so it is null before GeneratePDF and reading it then would throw.
        /// </summary>
        private TicketReportHelper.TicketReportParams Param;

        /// <summary>
        /// The writer of this instance's document; the page events use the writer they are given.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// Logo loaded once per GenerateReportData call from CompanyInfo.ImgTicketUrl and reused in
        /// every header, including tonnage pages; when it is null the header's first column holds a
        /// blank cell instead.
        /// </summary>
        private iTextSharp.text.Image imgLogo;

        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Bold 9 pt face used for headings, labels and the company block.
        /// </summary>
        private Font TitleFont = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);

        /// <summary>
        /// Normal 8 pt face used for most field values; GenerateReportData also refers to this same
        /// Font object as headerFont.
        /// </summary>
        private Font ReportFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Null until GeneratePDF sets it; the header and the waste carrier line dereference it, so
        /// both depend on GeneratePDF having run first.
        /// </summary>
        private CompanyInformation CompanyInfo = null;

        /// <summary>
        /// The parameters arrive as left, top, right, bottom, but the iTextSharp Document
        /// constructor takes left, right, top, bottom, so the margins are passed in that reordered
        /// sequence.
        /// </summary>
        public PDFSkipTicket5(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            this.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            // The event helper is set before the document is opened, so it also runs for the first
            // page.
            pdfWrite.PageEvent = new itsEvents();
            this.CloseStream = closeWriterOpen;
            // Copying the flag to the writer decides whether closing the document also closes the
            // memory stream: true closes it, false leaves it open for the caller.
            pdfWrite.CloseStream = this.CloseStream;
        }

        /// <summary>
        /// Order matters: the fields are set before Open, and GenerateReportData needs an open
        /// document and the stored company details. A null data list throws in the foreach, and any
        /// exception from the builders reaches the caller with Close never called.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<p.SkipJobHelper.SkipJobDetails> data, CompanyInformation compInfo, TicketReportHelper.TicketReportParams param)
        {
            PDFBase.ReportTitle = reportTitle;
            this.CompanyInfo = compInfo;
            this.Param = param;
            this.PDFDocument.Open();
            GenerateReportData(data);
            this.PDFDocument.Close();
            // With an open stream the position is rewound to zero so the caller reads from the
            // first byte; a closed MemoryStream is returned as is, and its ToArray still works.
            if (!this.CloseStream)
            {
                this.DocumentMemoryStream.Position = 0;
            }
            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// Writes a three-column table: logo or blank cell, a narrow spacer, then the company
        /// block. Called at the top of every job ticket and of every tonnage page, so each carries
        /// the same company details.
        /// </summary>
        private void AddTicketGenericHeader()
        {
            // The widths are relative, and since they add up to 100 the columns take 70%, 5% and
            // 25% of the table width.
            PdfPTable headerTable = PDFBase.CreateTable(new float[]
                {
                    70,
                    5,
                    25
                }, 4, 0, "none");
            //widths of the columns
            headerTable.SetWidths(new float[]
            {
                    70,
                    5,
                    25,
            });
            PdfPTable logo = null;

            if (this.imgLogo != null)
            {
                // The image goes inside a one-column nested table with zero border and padding so
                // it sits flush left in the wide first column.
                logo = PDFBase.CreateTable(new float[]
                {
                    100
                }, 0, 0, "none");
                logo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                PdfPCell logoCell = new PdfPCell(this.imgLogo)
                {
                    BorderWidth = 0,
                    Padding = 0,
                    HorizontalAlignment = Element.ALIGN_LEFT,
                    PaddingBottom = 0
                };
                logo.AddCell(logoCell);
                headerTable.AddCell(logo);
            }
            else
            {
                headerTable.AddCell(" ");
            }
            headerTable.AddCell(" ");
            // Each AddCell copies the default cell as it stands at that moment, so centring set
            // here affects only the company block and not the logo or spacer cells.
            headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            headerTable.AddCell(new Phrase("\r\r" + this.CompanyInfo.Name + "\rWASTE TRANSFER NOTE\r" + this.CompanyInfo.Address1 + ", " + this.CompanyInfo.Address2 + "\r" + this.CompanyInfo.Address3 + ", " + this.CompanyInfo.Address4 + "," + this.CompanyInfo.Postcode + "\rTel:" + this.CompanyInfo.Telephone + "\rFax:" + this.CompanyInfo.Fax + ""
                , TitleFont));
            this.PDFDocument.Add(headerTable);
        }

        /// <summary>
        /// For each job, in list order, adds the header and a fixed run of tables, each followed by
        /// a blank paragraph as spacing. It then adds the optional terms and tonnage pages and
        /// starts a new page before the next job.
        /// </summary>
        private void GenerateReportData(List<p.SkipJobHelper.SkipJobDetails> data)
        {
            // One-based position of the current job, compared with data.Count at the end of the
            // loop so no empty page follows the last ticket.
            int iRowCounter = 1;

            // Import Company Logo
            this.imgLogo = TransalateImageUrlToImage(this.CompanyInfo.ImgTicketUrl);

            foreach (p.SkipJobHelper.SkipJobDetails d in data)
            {
                AddTicketGenericHeader();

                string prodDesc = "", prodCode = "", uosDesc = "";

                prodCode = d.ProductCode;
                prodDesc = d.Product;
                uosDesc = d.UnitOfSale;

                // Every four-column table here is filled in multiples of four cells, because a
                // PdfPTable row is only written once all its cells are added; the empty fourth
                // cell completes this row of three labels.
                PdfPTable trow1 = PDFBase.CreateTable(new float[]
                {
                    (float) (20.0),
                    20,
                    20,
                    (float) (20.0),
                }, 4, 0, "none");

                trow1.SetWidths(new float[]
                {
                    20,
                    20,
                    20,
                    20,
                });

                trow1.AddCell(new Phrase("Type: " + uosDesc, TitleFont));
                trow1.AddCell(new Phrase("Order No: " + d.OrderNo, TitleFont));
                trow1.AddCell(new Phrase("Ticket No: " + d.TicketNo, TitleFont));
                trow1.AddCell(new Phrase("", TitleFont));
                this.PDFDocument.Add(trow1);
                this.PDFDocument.Add(new Paragraph(" "));

                // Only an alias for ReportFont, not a new font.
                Font headerFont = ReportFont;
                PdfPTable trow2 = PDFBase.CreateTable(new float[]
                {
                    20.0f,
                    20.0f,
                    20.0f,
                    20.0f
                }, 4, 0, "none");
                trow2.SetWidths(new float[]
                {
                    20,
                    20,
                    20,
                    20,
                });
                trow2.AddCell(new Phrase("Cash Sale: " + (d.CashSale ? "Yes" : "No"), headerFont));
                trow2.AddCell(new Phrase("Date: " + d.Date, headerFont));
                trow2.AddCell(new Phrase("Product: (" + prodCode + ") " + prodDesc, headerFont));
                trow2.AddCell(new Phrase("Customer Order No: " + d.CustomerOrderNo, headerFont));
                this.PDFDocument.Add(trow2);
                this.PDFDocument.Add(new Paragraph(" "));


                PdfPTable trow3 = PDFBase.CreateTable(new float[]
                {
                    20,
                    20,
                    20,
                    20
                }, 4, 0, "none");
                trow3.SetWidths(new float[]
                {
                    20,
                    20,
                    20,
                    20,
                });
                trow3.AddCell(new Phrase("Time On Site: " + d.TimeOnSite, headerFont));
                trow3.AddCell(new Phrase("Time Start: " + d.TimeStart, headerFont));
                trow3.AddCell(new Phrase("Time Stop: " + d.TimeStop, headerFont));
                trow3.AddCell(new Phrase("Time Complete: " + d.TimeComplete, headerFont));
                this.PDFDocument.Add(trow3);
                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable trow4 = PDFBase.CreateTable(new float[]
                {
                    20,
                    20,
                    20,
                    20
                }, 4, 0, "none");
                trow4.SetWidths(new float[]
                {
                    20,
                    20,
                    20,
                    20,
                });

                // The unit-of-sale text is lower-cased before comparing, so "Delivery", "DEL" or
                // "Rep" all leave the waste cells blank. "Collection", an empty value or
                // whitespace fails the test and shows the waste code and description.
                if (!string.IsNullOrWhiteSpace(uosDesc) && (uosDesc.ToLower() == "del" || uosDesc.ToLower() == "delivery" || uosDesc.ToLower() == "rep" || uosDesc.ToLower() == "reposition"))
                {
                    trow4.AddCell(new Phrase("", headerFont));
                    trow4.AddCell(new Phrase("", headerFont));
                }
                else
                {
                    trow4.AddCell(new Phrase("Waste Type Code/Confirmed:", headerFont));
                    trow4.AddCell(new Phrase(d.WasteTypeConfCode + "/" + d.WasteTypeConfDesc, headerFont));
                }
                // Two blank cells bring this row to four whichever branch ran.
                trow4.AddCell("");
                trow4.AddCell("");
                this.PDFDocument.Add(trow4);
                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable trow5 = PDFBase.CreateTable(new float[]
                {
                    20,
                    20,
                    20,
                    20
                }, 4, 0, "none");
                trow5.SetWidths(new float[]
                {
                    20,
                    20,
                    20,
                    20,
                });
                // ParkingTicket is text. Null or empty prints "No", "true" or "false" in any case
                // is parsed by Convert.ToBoolean, and any other text throws a FormatException that
                // stops the whole PDF.
                trow5.AddCell(new Phrase(@"Parking Ticket: " + (!string.IsNullOrEmpty(d.ParkingTicket) ? (Convert.ToBoolean(d.ParkingTicket) ? "Yes" : "No") : "No"), headerFont));
                // The conditional mixes int 0 and decimal, so the result is decimal: empty prints
                // "0", and "12.50" keeps its two decimals. Convert.ToDecimal uses the current
                // culture, and text it cannot parse throws.
                trow5.AddCell(new Phrase(@"Parking Ticket Value: " + (string.IsNullOrEmpty(d.ParkingTicketValue) ? 0 : Convert.ToDecimal(d.ParkingTicketValue)), headerFont));
                trow5.AddCell(new Phrase(@"Cancelled: " + (d.Cancelled ? "Yes" : "No"), headerFont));
                trow5.AddCell(new Phrase(@"Cancelled Reason: " + d.CancelledReason, headerFont));
                this.PDFDocument.Add(trow5);
                this.PDFDocument.Add(new Paragraph(" "));

                // The skip number row is added only when at least one of the two numbers is
                // non-empty; otherwise neither the table nor its spacer appears.
                if (!string.IsNullOrEmpty(d.SkipCollectedNo) || !string.IsNullOrEmpty(d.SkipDeliveredNo))
                {
                    PdfPTable trow5_1 = PDFBase.CreateTable(new float[]
                    {
                        20,
                        20,
                        20,
                        20
                    }, 4, 0, "none");
                    trow5_1.SetWidths(new float[]
                {
                    20,
                    20,
                    20,
                    20,
                });
                    trow5_1.AddCell(new Phrase(@"Skip Col No: " + d.SkipCollectedNo, headerFont));
                    trow5_1.AddCell(new Phrase(@"Skip Del No: " + d.SkipDeliveredNo, headerFont));
                    trow5_1.AddCell(new Phrase(@"", headerFont));
                    trow5_1.AddCell(new Phrase(@"", headerFont));
                    this.PDFDocument.Add(trow5_1);
                    this.PDFDocument.Add(new Paragraph(" "));
                }

                // Eight cells fill two rows of four: the tally numbers first, then gross, tare and
                // net weight, each padded with blank cells.
                PdfPTable trow5_2 = PDFBase.CreateTable(new float[]
                {
                    20,
                    20,
                    20,
                    20
                }, 4, 0, "none");
                trow5_2.SetWidths(new float[]
                {
                    20,
                    20,
                    20,
                    20,
                });
                trow5_2.AddCell(new Phrase(@"Tally 1: " + d.GrossTallyNo, headerFont));
                trow5_2.AddCell(new Phrase(@"Tally 2: " + d.TareTallyNo, headerFont));
                trow5_2.AddCell(new Phrase(@"", headerFont));
                trow5_2.AddCell(new Phrase(@"", headerFont));
                trow5_2.AddCell(new Phrase(@"Gross Weight: " + d.TipGross, headerFont));
                trow5_2.AddCell(new Phrase(@"Tare Weight: " + d.TipTare, headerFont));
                trow5_2.AddCell(new Phrase(@"Net Weight: " + d.TipWeight, headerFont));
                trow5_2.AddCell(new Phrase(@"", headerFont));
                this.PDFDocument.Add(trow5_2);
                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable trow6 = PDFBase.CreateTable(new float[]
                {
                    20,
                    20,
                    20,
                    20
                }, 4, 0, "none");
                trow6.SetWidths(new float[]
                {
                    20,
                    20,
                    20,
                    20,
                });
                trow6.AddCell(new Phrase(@"SIC Code: " + d.SICCode, headerFont));
                trow6.AddCell(new Phrase(@"EWC Code: " + d.WasteTypeConfEWCCode, headerFont));
                // Set after the SIC and EWC cells, so only the following cell spans two columns,
                // which makes the row's four columns complete.
                trow6.DefaultCell.Colspan = 2;
                // The disposal site is printed only when the tip outlet has a code; otherwise a
                // blank spanning cell keeps the row complete.
                if (!string.IsNullOrEmpty(d.TipOutletCode))
                {
                    // Each address part is appended with a leading ", " only when non-empty; with
                    // only Address1 and Postcode set the text is "(code) name, Address1,
                    // Postcode", with no doubled commas.
                    trow6.AddCell(new Phrase(@"Disposal Site: " 
                        + "(" + d.TipOutletCode + ") " + d.TipOutletName
                        + (!string.IsNullOrEmpty(d.TipOutletAddress1) ? @", " + d.TipOutletAddress1 : "")
                        + (!string.IsNullOrEmpty(d.TipOutletAddress2) ? @", " + d.TipOutletAddress2 : "")
                        + (!string.IsNullOrEmpty(d.TipOutletAddress3) ? @", " + d.TipOutletAddress3 : "")
                        + (!string.IsNullOrEmpty(d.TipOutletTown) ? @", " + d.TipOutletTown : "")
                        + (!string.IsNullOrEmpty(d.TipOutletPostcode) ? @", " + d.TipOutletPostcode : "")
                        , headerFont));
                }
                else
                {
                    trow6.AddCell(
                        ""
                        );
                }
                this.PDFDocument.Add(trow6);
                this.PDFDocument.Add(new Paragraph(" "));


                // One full-width cell holding the fixed declaration sentence.
                PdfPTable trow7 = PDFBase.CreateTable(new float[]
                {
                    100
                }, 4, 0, "none");
                trow7.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", headerFont));
                this.PDFDocument.Add(trow7);
                this.PDFDocument.Add(new Paragraph(" "));

                PdfPTable trow8 = PDFBase.CreateTable(new float[]
                {
                    50,
                    50,
                }, 4, 0, "none");
                trow8.SetWidths(new float[]
                {
                    50,
                    50,
                }
                 );
                // The first row holds the two headings and the second the two address blocks.
                trow8.AddCell(new Phrase("Account Address:", TitleFont));
                trow8.AddCell(new Phrase("Delivery Address:", TitleFont));
                // string.Format turns null arguments into empty strings, so missing address lines
                // become empty lines and the block always spans six lines.
                trow8.AddCell(new Phrase(
                    string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                    d.AccountNo,
                    d.AccountAddressLine1,
                    d.AccountAddressLine2,
                    d.AccountAddressLine3,
                    d.AccountAddressLine4,
                    d.AccountAddressPostcode)
                    , ReportFont));
                // Seven lines, because the delivery block carries both a number and a name where
                // the account block carries only the number.
                trow8.AddCell(new Phrase(
                    string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                    d.DelliveryAddressNo,
                    d.DeliveryAddressName,
                    d.DeliveryAddressLine1,
                    d.DeliveryAddressLine2,
                    d.DeliveryAddressLine3,
                    d.DeliveryAddressTown,
                    d.DeliveryAddressPostcode)
                    , ReportFont));
                this.PDFDocument.Add(trow8);
                this.PDFDocument.Add(new Paragraph(" "));
                // trow9 creation
                PdfPTable trow9 = PDFBase.CreateTable(new float[]
                {
                    100
                }, 4, 0, "none");
                // In this one-column table each AddCell is its own row, so vehicle, driver and
                // licence number stack vertically; the licence number comes from the company
                // details, not the job.
                trow9.AddCell(new Paragraph("Vehicle: " + d.Vehicle, headerFont));
                trow9.AddCell(new Paragraph("Driver: " + d.Driver, headerFont));
                trow9.AddCell(new Paragraph("Waste Carriers Licence No.: " + CompanyInfo.WasteCarrierNo, headerFont));
                this.PDFDocument.Add(trow9);
                this.PDFDocument.Add(new Paragraph(" "));


                PdfPTable trow10 = PDFBase.CreateTable(new float[]
                {
                    50,
                    50,
                }, 4, 0, "none");
                trow10.SetWidths(new float[]
                {
                    50,
                    50,
                }
                 );
                // The labels fill the first row; the second row holds the customer and driver
                // signatures.
                trow10.AddCell(new Phrase("Customer: " + d.CustomerSignedBy, TitleFont));
                trow10.AddCell(new Phrase("Driver: " + d.Driver, TitleFont));
                if (d.PdfCustomerSignature != null)
                {
                    // The signature is handed to iTextSharp's Image.GetInstance with
                    // ImageFormat.Png, which encodes it as PNG for the PDF.
                    trow10.AddCell(iTextSharp.text.Image.GetInstance(d.PdfCustomerSignature, ImageFormat.Png));
                }
                else
                {
                    // A blank cell stands in for a missing signature so the row still has two
                    // cells and is written.
                    trow10.AddCell(new Phrase(@"", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (d.PdfDriverSignature != null)
                {
                    trow10.AddCell(iTextSharp.text.Image.GetInstance(d.PdfDriverSignature, ImageFormat.Png));
                }
                else
                {
                    trow10.AddCell(new Phrase(@"", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                this.PDFDocument.Add(trow10);
                this.PDFDocument.Add(new Paragraph(" "));


                PdfPTable trow11 = PDFBase.CreateTable(new float[]
                {
                    50,
                    50,
                }, 4, 0, "none");
                trow11.SetWidths(new float[]
                {
                    50,
                    50,
                }
                 );
                trow11.AddCell(new Phrase(@"Photo 1: ", TitleFont));
                trow11.AddCell(new Phrase(@"Photo 2: ", TitleFont));
                if (d.Photo1 != null)
                {
                    // Photos use the single-argument Image.GetInstance overload, unlike the
                    // signatures, which pass a format.
                    trow11.AddCell(iTextSharp.text.Image.GetInstance(d.Photo1));
                }
                else
                {
                    trow11.AddCell(new Phrase(@"", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (d.Photo2 != null)
                {
                    trow11.AddCell(iTextSharp.text.Image.GetInstance(d.Photo2));
                }
                else
                {
                    trow11.AddCell(new Phrase(@"", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                this.PDFDocument.Add(trow11);
                // Terms go on a page of their own after the photos. Both cells span the two
                // columns, so each fills a full row: the heading first, then the text.
                if (Param.ShowTermsAndConditions)
                {
                    PDFDocument.NewPage();
                    PdfPTable table = CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                    PdfPCell cell = new PdfPCell(new Phrase("Terms & Conditions", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)))
                    {
                        Colspan = 2,
                        Border = 0,
                        HorizontalAlignment = Element.ALIGN_LEFT
                    };
                    table.AddCell(cell);
                    // Verbatim string, so its embedded line breaks become line breaks in the
                    // printed terms.
                    PdfPCell tncell = new PdfPCell(new Phrase(@"1. (a) The waste material is of such nature that the regulations issued by the Secretary of State under the Deposit of Poisonous Waste Act 1972 (hereinafter called the “Act”) in force on the date of the removal of each loaded container exempt the waste material being removed from the provisions of the Act
(b) That the required notice has been served under the provisions of Section 3 (1) of the Act on the required Authorities in the from required by Section 3 (2) of the Act covering the removal of each loaded container.

2. Customers warrant that with respect to each container ordered to be placed other than on private property the permission of the Highways Authority has been duly obtained under Section 31 of the Highways Act 1971 and Customers undertake that they will ensure that all conditions subject to which the aforesaid permission is granted shall be observed at all times and in particular will cover the container and ensure it is properly lighted during the hours of darkness.

3. Customers requesting or ordering vehicles delivering or collecting containers to leave the public highway shall reimburse us in respect of any loss, costs, claims, damages or expenses we may thereby sustain whether as a result of damage to the vehicles themselves or the property of customers or third parties but so that we remain liable in respect of any negligence on the part of ourselves or our employees.

4. Customers shall reimburse us in respect of any loss or damage to the containers whilst on hire to them from whatsoever cause the same may arise (fair wear and tear excepted). They shall also fully indemnify us in respect of any claims for injury to persons or property arising out of the use of the containers whilst on hire to them howsoever the same may be caused or arise.

5. In addition to customers undertaking to observe at all times the conditions subject to which the permission of the Highways Authority is granted as aforesaid (including in particular the provision of lamps and traffic cones) if containers are sited anywhere else where they are likely to be a contributory cause of damage or injury to third parties during the hours of darkness, customers provide adequate warning lights on the containers and they shall also ensure the safe loading of material into the containers.

6. All parking fines are the customer’s responsibility.

7. Overloaded skips will not be removed from site.

8. Overweight skips will not be removed from site.

9. Containers not to be moved once deposit.

10. Any wasted journey with no fault of our own will be charged to customer."
                        , FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)))
                    {
                        Colspan = 2,
                        Border = 0,
                        HorizontalAlignment = Element.ALIGN_LEFT
                    };
                    table.AddCell(tncell);
                    PDFDocument.Add(table);
                }
                // Needs a ticket, a non-null item list and a positive sum of NetValue. An empty
                // list sums to zero, and items whose NetValue values add up to zero or less add no
                // tonnage page.
                if (d.WeighbridgeTicket != null && d.WeighbridgeTicket.Items != null && d.WeighbridgeTicket.Items.Sum(x => x.NetValue) > 0)
                {
                    //new page for tonnage ticket
                    PDFDocument.NewPage();
                    this.GenerateTonnageTicket(d.WeighbridgeTicket);
                }
                // With three jobs, new pages are started after jobs 1 and 2 (1 < 3, 2 < 3) but not
                // after job 3.
                if (iRowCounter < data.Count)
                {
                    PDFDocument.NewPage();
                }
                iRowCounter++;
            }
        }

        /// <summary>
        /// Writes one tonnage page: the company header, a vehicle row, two address blocks, a
        /// nine-column item table with one row per item, and a signature row. Called only by
        /// GenerateReportData after its own NewPage, which has already checked that Items is not
        /// null.
        /// </summary>
        private void GenerateTonnageTicket(WeighbridgePdfTicket ticket)
        {
            try
            {
                AddTicketGenericHeader();
                PDFDocument.Add(new Paragraph(" "));
                // Four equal columns for vehicle, driver, ticket number and date, each label bold
                // 9 pt.
                PdfPTable trow1 = CreateTable(new float[] { 20.0f, 20, 20, 20f }, 4, 0, "none");
                trow1.SetWidths(new float[]
                {
                    20,
                    20,
                    20,
                    20,
                });
                trow1.AddCell(new Phrase("Vehicle: " + ticket.Vehicle, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                trow1.AddCell(new Phrase("Driver: " + ticket.Driver, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                trow1.AddCell(new Phrase("Ticket No: " + ticket.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                trow1.AddCell(new Phrase("Date:" + ticket.Date, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(trow1);
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable trow2 = CreateTable(new float[] { 50f, 50.0f }, 4, 0, "none");
                trow2.SetWidths(new float[]
                {
                    50,
                    50,
                });

                trow2.AddCell(new Phrase("Account Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                trow2.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                // Five lines each, starting with the account or delivery name; null parts become
                // empty lines via string.Format.
                trow2.AddCell(new Phrase(
                     ""
                     + string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                     ticket.AccountName,
                     ticket.AccountAddressLine1,
                     ticket.AccountAddressLine2,
                     ticket.AccountAddressLine3,
                     ticket.AccountAddressPostcode)
                     , FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                trow2.AddCell(new Phrase(
                   ""
                   + string.Format("{0}\n{1}\n{2}\n{3}\n{4}",
                   ticket.DeliveryAddressName,
                   ticket.DeliveryAddressLine1,
                   ticket.DeliveryAddressLine2,
                   ticket.DeliveryAddressLine3,
                   ticket.DeliveryAddressPostcode)
                   , FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                PDFDocument.Add(trow2);
                PDFDocument.Add(new Paragraph(" "));

                // Nine equal relative widths, so each column takes 20/180, about 11.1% of the
                // table width.
                PdfPTable table = CreateTable(new float[] { 20f, 20.0f, 20.0f, 20f, 20f, 20f, 20f, 20f, 20f }, 4, 0, "none");
                table.SetWidths(new float[]
                {
                    20,
                    20,
                    20,
                    20,
                    20,
                    20,
                    20,
                    20,
                    20,
                });

                Font tableHeader = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK);
                // These nine header cells fill the first row exactly, so each item below adds one
                // complete row.
                table.AddCell(new Paragraph("Product", tableHeader));
                table.AddCell(new Paragraph("Unit", tableHeader));
                table.AddCell(new Paragraph("Container", tableHeader));
                table.AddCell(new Paragraph("Qty", tableHeader));
                table.AddCell(new Paragraph("Tare", tableHeader));
                table.AddCell(new Paragraph("Gross", tableHeader));
                table.AddCell(new Paragraph("Net", tableHeader));
                table.AddCell(new Paragraph("PPU", tableHeader));
                table.AddCell(new Paragraph("Net Total", tableHeader));

                Font columnFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK);

                // Each item adds exactly nine cells, one full row; an empty list leaves only the
                // header row.
                foreach (var iRow in ticket.Items)
                {
                    table.AddCell(new Paragraph(iRow.Product, columnFont));
                    table.AddCell(new Paragraph(iRow.Unit, columnFont));
                    table.AddCell(new Paragraph(iRow.Container, columnFont));
                    // Numeric values are printed with ToString, so decimal separators follow the
                    // current culture.
                    table.AddCell(new Paragraph(iRow.Qty.ToString(), columnFont));
                    table.AddCell(new Paragraph(iRow.WeightTare.ToString(), columnFont));
                    table.AddCell(new Paragraph(iRow.WeightGross.ToString(), columnFont));
                    table.AddCell(new Paragraph(iRow.WeightNett.ToString(), columnFont));
                    table.AddCell(new Paragraph(iRow.PPU, columnFont));
                    table.AddCell(new Paragraph(iRow.Net, columnFont));
                }

                this.PDFDocument.Add(table);
                this.PDFDocument.Add(new Paragraph(" "));
                this.PDFDocument.Add(new Paragraph(" "));
                PdfPTable trow3 = CreateTable(new float[] { 50f, 50f }, 4, 0, "none");
                trow3.SetWidths(new float[] {
                50,
                50,
                });
                trow3.AddCell(new Phrase("Operator Signature: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                trow3.AddCell(new Phrase("Driver Signature: ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                // Set after the two label cells, so only the signature row gets the 100 pt fixed
                // height; image and blank cells alike copy it from the default cell.
                trow3.DefaultCell.FixedHeight = 100f;
                if (ticket.OperatorSignature != null)
                {
                    trow3.AddCell(iTextSharp.text.Image.GetInstance(ticket.OperatorSignature, ImageFormat.Png));
                }
                else
                {
                    // A blank cell keeps the row at two cells when a signature is missing.
                    trow3.AddCell(new Phrase(@"", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                if (ticket.DriverSignature != null)
                {
                    trow3.AddCell(iTextSharp.text.Image.GetInstance(ticket.DriverSignature, ImageFormat.Png));
                }
                else
                {
                    trow3.AddCell(new Phrase(@"", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                this.PDFDocument.Add(trow3);
            }
            catch (Exception ex)
            {
                String err = ex.Message;
                throw;
            }
        }



        /// <summary>
        /// Page event handler attached to the writer in the constructor; it keeps no state and
        /// calls the base class's static render helpers.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Runs for each page, including every page started by the NewPage calls in
            /// GenerateReportData, so ticket, terms and tonnage pages all get it.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // The header is drawn with the writer passed to the event.
                RenderHeader(document, writer);
            }

            /// <summary>
            /// Runs as each page finishes, including the last one when GeneratePDF closes the
            /// document.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }


    }
}
