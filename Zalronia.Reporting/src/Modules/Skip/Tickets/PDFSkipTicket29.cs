/*
 * Renders a list of skip-hire job records into one A4 PDF held in memory, with one ticket layout
 * per job. The constructor creates the iText document, binds a writer to a MemoryStream and
 * attaches a page-event handler. GeneratePDF stores the title and company details, opens the
 * document and lets GenerateReportData add each job's tables in list order. It then closes the
 * document and returns the stream. GenerateReportData reads the company details and the writer
 * from fields, so it relies on GeneratePDF having set them first. No explicit page break is added
 * between jobs, so tickets follow one another and iText starts a new page only when the current
 * one is full.
 */
namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using FenbeNia;

    /// <summary>
    /// Each instance owns one Document, writer and MemoryStream, all made by the constructor and
    /// filled by a single GeneratePDF call. Layout comes from a fixed sequence of tables built with
    /// the base class's CreateTable helper.
    /// </summary>
    public class PDFSkipTicket29 : PDFBase
    {
        /// <summary>
        /// Per instance, so GenerateReportData draws through the writer of this ticket's document.
        /// </summary>
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Company details for the logo, the header address block and the footer. The field stays
        /// null until GeneratePDF assigns it, and GenerateReportData dereferences it without a
        /// check.
        /// </summary>
        private CompanyInformation CompanyInfo = null;
        /// <summary>
        /// The two 9-point fonts are used for headings, address blocks, signer names and payment
        /// lines. The 7-point font below is used for most detail rows.
        /// </summary>
        private Font fontLarge = FontFactory.GetFont("Helvetica", 9f, Font.NORMAL, BaseColor.BLACK);
        private Font fontLargeBold = FontFactory.GetFont("Helvetica", 9f, Font.BOLD, BaseColor.BLACK);
        private Font font = FontFactory.GetFont("Helvetica", 7f, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// Document takes its margins in left, right, top, bottom order, which is why paddingRight
        /// is passed before paddingTop. closeWriterOpen becomes the CloseStream flag of both the
        /// base and the writer. When it is true, closing the document also closes the MemoryStream.
        /// </summary>
        public PDFSkipTicket29(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            base.PDFDocument = new Document(PageSize.A4, (float) paddingLeft, (float) paddingRight, (float) paddingTop, (float) paddingBottom);
            base.DocumentMemoryStream = new MemoryStream();
            // GetInstance binds the writer to the document, so every element later added to
            // PDFDocument is written as PDF bytes into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(base.PDFDocument, base.DocumentMemoryStream);
            // The handler is attached before the document is opened, so the writer can call it for
            // every page, including the first.
            pdfWrite.PageEvent = new itsEvents();
            base.CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = base.CloseStream;
        }

        /// <summary>
        /// The steps must run in this order. Title and company details are stored before Open
        /// because GenerateReportData reads CompanyInfo. Close must follow the last Add so iText
        /// finishes writing the file into the stream. compInfo must be non-null, because its image
        /// URL and name are read for every job.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobHelper.SkipJobDetails> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            this.CompanyInfo = compInfo;
            base.PDFDocument.Open();
            this.GenerateReportData(data);
            base.PDFDocument.Close();
            // A closed stream cannot have its position set, so only an open stream is rewound; the
            // caller can then read it from the first byte. A closed MemoryStream still returns its
            // bytes through ToArray.
            if (!base.CloseStream)
            {
                base.DocumentMemoryStream.Position = 0L;
            }
            return base.DocumentMemoryStream;
        }

        /// <summary>
        /// For each job, adds tables to the document in a fixed order. The order is: header,
        /// references, job details, times, weights, then optional waiting time, cancellation and
        /// waste type, optional skip numbers, codes, addresses, vehicle and driver, optional notes,
        /// optional payment, declaration, signatures, optional photos and the footer.
        /// </summary>
        private void GenerateReportData(List<SkipJobHelper.SkipJobDetails> data)
        {
            string footerText;
            // The logo is loaded once before the loop. The same Image object is positioned and
            // drawn again for every job. A null result skips the logo for all jobs.
            iTextSharp.text.Image image = this.TransalateImageUrlToImage(this.CompanyInfo.ImgTicketUrl);
            // DirectContent draws at absolute page coordinates outside the flowing table layout.
            // The logo therefore lands on whichever page is current when a job starts.
            PdfContentByte directContent = pdfWrite.DirectContent;
            using (List<SkipJobHelper.SkipJobDetails>.Enumerator enumerator = data.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    SkipJobHelper.SkipJobDetails current = enumerator.Current;
                    if (image != null)
                    {
                        // Coordinates are in points from the bottom-left corner of the page.
                        // ScaleToFit keeps the aspect ratio: a 174 x 76 image is scaled by
                        // min(87/174, 76/76) = 0.5, to 87 x 38.
                        image.SetAbsolutePosition(280f, 740f);
                        image.ScaleToFit(87f, 76f);
                        directContent.AddImage(image);
                    }
                    // Banner text for the first column of the header. No font is given, so iText's
                    // default font is used.
                    Phrase phrase = new Phrase("EXAMPLE SKIP HIRE COMPANY\r\n");
                    // Each address line is added, with a trailing line break, only when it is
                    // non-null and not blank after trimming, so missing lines leave no gap. The
                    // postcode is appended as it is, with null becoming empty. For Address1 "1
                    // High St", Address2 "  " and the rest null, the block ends "Name\r\n1 High
                    // St\r\n".
                    Phrase phrase2 = new Phrase(string.Format("\r\nAdvice/Transfer Note/Waste Description\r\n\r\n{0}\r\n{1}{2}{3}{4}{5}", new object[] { this.CompanyInfo.Name, ((this.CompanyInfo.Address1 != null) && (this.CompanyInfo.Address1.Trim().Length > 0)) ? (this.CompanyInfo.Address1 + "\r\n") : "", ((this.CompanyInfo.Address2 != null) && (this.CompanyInfo.Address2.Trim().Length > 0)) ? (this.CompanyInfo.Address2 + "\r\n") : "", ((this.CompanyInfo.Address3 != null) && (this.CompanyInfo.Address3.Trim().Length > 0)) ? (this.CompanyInfo.Address3 + "\r\n") : "", ((this.CompanyInfo.Town != null) && (this.CompanyInfo.Town.Trim().Length > 0)) ? (this.CompanyInfo.Town + "\r\n") : "", (this.CompanyInfo.Postcode != null) ? this.CompanyInfo.Postcode : "" }), base.TableContentFontLarger);
                    // Three relative columns in the ratio 45:20:30. Each row below gets exactly
                    // three cells so that every row is complete.
                    PdfPTable table = CreateTable(new float[] { 45f, 20f, 30f }, 4f, 0f, "none");
                    table.SetWidths(new float[] { 45f, 20f, 30f });
                    // With Colspan 3, each of the next two empty cells fills a whole row, giving
                    // two blank full-width rows above the banner. Colspan is then reset so later
                    // cells take one column each.
                    table.DefaultCell.Colspan = 3;
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    table.DefaultCell.Colspan = 1;
                    table.AddCell(phrase);
                    // Right alignment of the default cell applies to the next two cells only,
                    // which puts "Skip Ticket" at the right end of the banner row. Left alignment
                    // is restored before the address row, which is padded with two empty cells.
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase("Skip Ticket", this.fontLargeBold));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(phrase2);
                    table.AddCell(new Phrase(""));
                    table.AddCell(new Phrase(""));
                    base.PDFDocument.Add(table);
                    base.PDFDocument.Add(new Paragraph(" "));
                    // Four equal columns. The empty fourth cell completes the row of three
                    // reference numbers.
                    PdfPTable otable = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    otable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    otable.AddCell(new Phrase("Type: " + current.Type, this.fontLargeBold));
                    otable.AddCell(new Phrase("Order No: " + current.OrderNo, this.fontLargeBold));
                    otable.AddCell(new Phrase("Ticket No: " + current.TicketNo, this.fontLargeBold));
                    otable.AddCell(new Phrase(""));
                    base.PDFDocument.Add(otable);
                    base.PDFDocument.Add(new Paragraph(" "));
                    PdfPTable itable = CreateTable(new float[] { 20f, 20f, 20f, 20f }, 4f, 0f, "none");
                    itable.SetWidths(new float[] { 20f, 20f, 20f, 20f });
                    itable.AddCell(new Phrase("Cash Sale: " + (current.CashSale ? "Yes" : "No"), this.font));
                    itable.AddCell(new Phrase("Date: " + current.Date, this.font));
                    // Product text has three cases. For a product exchange, a TempPEProduct equal
                    // to the literal "getfromproddesc" shows Product. Any other TempPEProduct
                    // shows, for example, "8yd for 6yd" (TempPEProduct, then ProductCode). When
                    // IsProductExchange is null or false, only ProductCode is shown.
                    if (current.IsProductExchange.HasValue && current.IsProductExchange.Value)
                    {
                        if (current.TempPEProduct == "getfromproddesc")
                        {
                            itable.AddCell(new Phrase("Product: " + current.Product, this.font));
                        }
                        else
                        {
                            itable.AddCell(new Phrase("Product: " + current.TempPEProduct + " for " + current.ProductCode, this.font));
                        }
                    }
                    else
                    {
                        itable.AddCell(new Phrase("Product: " + current.ProductCode, this.font));
                    }
                    itable.AddCell(new Phrase("Customer Order No: " + current.CustomerOrderNo, this.font));
                    base.PDFDocument.Add(itable);
                    base.PDFDocument.Add(new Paragraph(""));
                    iTextSharp.text.pdf.PdfPTable table4 = PDFBase.CreateTable(new float[]
                    {
                        20f,
                        20f,
                        20f,
                        20f,
                    }, 4f, 0f, "none");
                    table4.SetWidths(new float[]
                    {
                        20f,
                        20f,
                        20f,
                        20f,
                    });
                    // Start and completion times fill the first two columns; the two-space cells
                    // pad the row to four.
                    table4.AddCell(new Phrase("Time On Site: " + current.TimeOnSite, this.font));
                    table4.AddCell(new Phrase("Time Complete: " + current.TimeComplete, this.font));
                    table4.AddCell(new Phrase("  ", this.font));
                    table4.AddCell(new Phrase("  ", this.font));
                    PDFDocument.Add(table4);
                    PDFDocument.Add(new Paragraph(""));
                    PdfPTable table5 = PDFBase.CreateTable(new float[]
                    {
                        20f,
                        20f,
                        20f,
                        20f,
                    }, 4f, 0f, "none");
                    table5.SetWidths(new float[]
                    {
                        20f,
                        20f,
                        20f,
                        20f,
                    });
                    // table6, table7 and table8 are extra names for table5, not new tables. The
                    // gross, tare and net cells therefore all fill table5's single row, followed
                    // by an empty fourth cell.
                    iTextSharp.text.pdf.PdfPTable table6 = table5;
                    string grossLabel = "Gross (kg): ";
                    decimal? weighbridgeGrossWeight = current.WeighbridgeGrossWeight;
                    // Weighbridge readings take priority and tip readings are the fallback; the
                    // same nullable local is reused for tare and net. When both are null, Nullable
                    // ToString gives an empty string and only the label shows. With weighbridge
                    // gross null, TipGross 1520 and a gross date set, the cell reads "Gross (kg):
                    // 1520", a space, then the date in the current culture's short format.
                    decimal? weight = weighbridgeGrossWeight.HasValue ? weighbridgeGrossWeight : current.TipGross;
                    object[] grossParts = new object[]
                    {
                        grossLabel,
                        weight.ToString(),
                        current.TipGrossDateTime.HasValue ? (" " + current.TipGrossDateTime.Value.ToShortDateString()) : ""
                    };
                    table6.AddCell(new Phrase(string.Concat(grossParts), this.font));
                    iTextSharp.text.pdf.PdfPTable table7 = table5;
                    string tareLabel = "Tare (kg): ";
                    weighbridgeGrossWeight = current.WeighbridgeTareWeight;
                    weight = weighbridgeGrossWeight.HasValue ? weighbridgeGrossWeight : current.TipTare;
                    object[] tareParts = new object[]
                    {
                        tareLabel,
                        weight.ToString(),
                        current.TipTareDateTime.HasValue ? (" " + current.TipTareDateTime.Value.ToShortDateString()) : ""
                    };
                    table7.AddCell(new Phrase(string.Concat(tareParts), this.font));
                    iTextSharp.text.pdf.PdfPTable table8 = table5;
                    string netLabel = "Net (kg): ";
                    weighbridgeGrossWeight = current.WeighbridgeNetWeight;
                    weight = weighbridgeGrossWeight.HasValue ? weighbridgeGrossWeight : current.TipNett;
                    // Net has no date suffix, unlike gross and tare.
                    table8.AddCell(new Phrase(netLabel + weight.ToString(), this.font));
                    table5.AddCell(new Phrase(""));
                    PDFDocument.Add(table5);
                    PDFDocument.Add(new Paragraph(""));
                    // The waiting-time row is added only when WaitingTime is non-empty and not
                    // "false" in any letter case. The text is then parsed by Convert.ToBoolean:
                    // "True" prints Yes, and text that is not a boolean throws FormatException,
                    // which stops the whole document build.
                    if (!string.IsNullOrEmpty(current.WaitingTime) && (current.WaitingTime.ToLower() != "false"))
                    {
                        iTextSharp.text.pdf.PdfPTable table9 = PDFBase.CreateTable(new float[]
                        {
                            20f,
                            20f,
                            20f,
                            20f,
                        }, 4f, 0f, "none");
                        table9.SetWidths(new float[]
                        {
                            20f,
                            20f,
                            20f,
                            20f,
                        });
                        table9.AddCell(new Phrase("Waiting Time: " + (Convert.ToBoolean(current.WaitingTime) ? "Yes" : "No"), this.font));
                        // An empty charge prints 0. Otherwise the string is parsed by
                        // Convert.ToDecimal under the current culture, and non-numeric text
                        // throws.
                        table9.AddCell(new Phrase("Waiting Time Charge: " + (string.IsNullOrEmpty(current.WaitingTimeCharge) ? 0M : Convert.ToDecimal(current.WaitingTimeCharge)), this.font));
                        table9.AddCell(new Phrase(""));
                        table9.AddCell(new Phrase(""));
                        PDFDocument.Add(table9);
                        PDFDocument.Add(new Paragraph(""));
                    }
                    iTextSharp.text.pdf.PdfPTable table10 = PDFBase.CreateTable(new float[]
                    {
                        20f,
                        20f,
                        20f,
                        20f,
                    }, 4f, 0f, "none");
                    table10.SetWidths(new float[]
                    {
                        20f,
                        20f,
                        20f,
                        20f,
                    });
                    table10.AddCell(new Phrase("Cancelled: " + (current.Cancelled ? "Yes" : "No"), this.font));
                    table10.AddCell(new Phrase("Cancelled Reason: " + current.CancelledReason, this.font));
                    // The waste-type cell spans the last two of the four columns, completing the
                    // row after the two single cells.
                    table10.DefaultCell.Colspan = 2;
                    table10.AddCell(new Phrase("Waste Type Code/Confirmed: " + current.WasteTypeConfCode + "/" + current.WasteTypeConfDesc, this.font));
                    PDFDocument.Add(table10);
                    PDFDocument.Add(new Paragraph(""));
                    // This row is added when at least one of the two skip numbers is present. A
                    // missing number prints just its label.
                    string skipCollectedNo = current.SkipCollectedNo;
                    string skipDeliveredNo = current.SkipDeliveredNo;
                    if (!string.IsNullOrEmpty(skipCollectedNo) || !string.IsNullOrEmpty(skipDeliveredNo))
                    {
                        iTextSharp.text.pdf.PdfPTable table11 = PDFBase.CreateTable(new float[]
                        {
                            20f,
                            20f,
                            20f,
                            20f,
                        }, 4f, 0f, "none");
                        table11.SetWidths(new float[]
                        {
                            20f,
                            20f,
                            20f,
                            20f,
                        });
                        table11.AddCell(new Phrase("Skip Col No: " + skipCollectedNo, this.font));
                        table11.AddCell(new Phrase("Skip Del No: " + skipDeliveredNo, this.font));
                        table11.AddCell(new Phrase("", this.font));
                        table11.AddCell(new Phrase("", this.font));
                        PDFDocument.Add(table11);
                        PDFDocument.Add(new Paragraph(""));
                    }
                    iTextSharp.text.pdf.PdfPTable table12 = PDFBase.CreateTable(new float[]
                    {
                        20f,
                        20f,
                        20f,
                        20f,
                    }, 4f, 0f, "none");
                    table12.SetWidths(new float[]
                    {
                        20f,
                        20f,
                        20f,
                        20f,
                    });
                    // The SIC and EWC codes take one column each. The disposal site spans the
                    // remaining two, because Colspan is set to 2 before it.
                    table12.AddCell(new Phrase("SIC Code: " + current.SICCode, this.font));
                    table12.AddCell(new Phrase("EWC Code: " + current.WasteTypeEWCCode, this.font));
                    table12.DefaultCell.Colspan = 2;
                    table12.AddCell(new Phrase("Disposal Site: " + current.TipOutletName, this.font));
                    PDFDocument.Add(table12);
                    PDFDocument.Add(new Paragraph(" "));
                    // Two equal columns: a heading row, then one multi-line cell per address.
                    iTextSharp.text.pdf.PdfPTable table14 = PDFBase.CreateTable(new float[]
                    {
                        50f,
                        50f,
                    }, 4f, 0f, "none");
                    table14.SetWidths(new float[]
                    {
                        50f,
                        50f,
                    });
                    table14.AddCell(new Phrase("Account Address:", this.fontLargeBold));
                    table14.AddCell(new Phrase("Delivery Address:", this.fontLargeBold));
                    // Non-empty address parts are gathered in a fixed order and joined with
                    // carriage returns, so absent parts leave no blank line. For AccountNo "A1",
                    // AccountName "B", postcode "C" and nothing else, the cell reads "A1\rB\rC".
                    List<string> list = new List<string>();
                    if (!string.IsNullOrEmpty(current.AccountNo))
                    {
                        list.Add(current.AccountNo);
                    }
                    if (!string.IsNullOrEmpty(current.AccountName))
                    {
                        list.Add(current.AccountName);
                    }
                    if (!string.IsNullOrEmpty(current.AccountAddressLine1))
                    {
                        list.Add(current.AccountAddressLine1);
                    }
                    if (!string.IsNullOrEmpty(current.AccountAddressLine2))
                    {
                        list.Add(current.AccountAddressLine2);
                    }
                    if (!string.IsNullOrEmpty(current.AccountAddressLine3))
                    {
                        list.Add(current.AccountAddressLine3);
                    }
                    if (!string.IsNullOrEmpty(current.AccountAddressLine4))
                    {
                        list.Add(current.AccountAddressLine4);
                    }
                    if (!string.IsNullOrEmpty(current.AccountAddressTown))
                    {
                        list.Add(current.AccountAddressTown);
                    }
                    if (!string.IsNullOrEmpty(current.AccountAddressCounty))
                    {
                        list.Add(current.AccountAddressCounty);
                    }
                    if (!string.IsNullOrEmpty(current.AccountAddressPostcode))
                    {
                        list.Add(current.AccountAddressPostcode);
                    }
                    table14.AddCell(new Phrase(string.Join("\r", list.ToArray()), this.fontLarge));
                    // The delivery column uses the same rule but starts with the delivery name and
                    // has no account number.
                    List<string> list2 = new List<string>();
                    if (!string.IsNullOrEmpty(current.DeliveryAddressName))
                    {
                        list2.Add(current.DeliveryAddressName);
                    }
                    if (!string.IsNullOrEmpty(current.DeliveryAddressLine1))
                    {
                        list2.Add(current.DeliveryAddressLine1);
                    }
                    if (!string.IsNullOrEmpty(current.DeliveryAddressLine2))
                    {
                        list2.Add(current.DeliveryAddressLine2);
                    }
                    if (!string.IsNullOrEmpty(current.DeliveryAddressLine3))
                    {
                        list2.Add(current.DeliveryAddressLine3);
                    }
                    if (!string.IsNullOrEmpty(current.DeliveryAddressLine4))
                    {
                        list2.Add(current.DeliveryAddressLine4);
                    }
                    if (!string.IsNullOrEmpty(current.DeliveryAddressTown))
                    {
                        list2.Add(current.DeliveryAddressTown);
                    }
                    if (!string.IsNullOrEmpty(current.DeliveryAddressCounty))
                    {
                        list2.Add(current.DeliveryAddressCounty);
                    }
                    if (!string.IsNullOrEmpty(current.DeliveryAddressPostcode))
                    {
                        list2.Add(current.DeliveryAddressPostcode);
                    }
                    table14.AddCell(new Phrase(string.Join("\r", list2.ToArray()), this.fontLarge));
                    PDFDocument.Add(table14);
                    PDFDocument.Add(new Paragraph(" "));
                    iTextSharp.text.pdf.PdfPTable table15 = PDFBase.CreateTable(new float[]
                    {
                        50f,
                        50f,
                    }, 4f, 0f, "none");
                    // Vehicle and driver share one two-column row.
                    table15.AddCell(new Paragraph("Vehicle: " + current.Vehicle, this.font));
                    table15.AddCell(new Paragraph("Driver: " + current.Driver, this.font));
                    PDFDocument.Add(table15);
                    PDFDocument.Add(new Paragraph(" "));
                    // Notes appear only when non-empty, in a single full-width cell with the
                    // heading on its own line.
                    if (!string.IsNullOrEmpty(current.Notes))
                    {
                        iTextSharp.text.pdf.PdfPTable table16 = PDFBase.CreateTable(new float[]
                        {
                            100f,
                        }, 4f, 0f, "none");
                        table16.AddCell(new Paragraph("Notes\r\n" + current.Notes, this.font));
                        PDFDocument.Add(table16);
                        PDFDocument.Add(new Paragraph(" "));
                    }
                    // The payment block is shown only when AccountNo exactly matches one of the
                    // two literal codes; the comparison is case-sensitive. Every other account
                    // gets one blank paragraph instead.
                    if ((current.AccountNo == "CASHBRIS") || (current.AccountNo == "CASHBRIT"))
                    {
                        // A wide empty first column pushes the labels and amounts toward the right
                        // side of the page. Each line is a blank cell, a label and an amount.
                        iTextSharp.text.pdf.PdfPTable table17 = PDFBase.CreateTable(new float[]
                        {
                            190f,
                            40f,
                            40f,
                        }, 3f, 0f, "none");
                        table17.SetWidths(new float[]
                        {
                            190f,
                            40f,
                            40f,
                        });
                        // With a permit, the permit line is followed by a row of three blank cells
                        // that separates it from the NET line.
                        if (current.HasPermit)
                        {
                            table17.AddCell(new Phrase(" "));
                            table17.AddCell(new Phrase("PERMIT:", this.font));
                            table17.AddCell(new Phrase(string.Format("{0:C}", current.PermitPrice), this.font));
                            table17.AddCell(new Phrase(" "));
                            table17.AddCell(new Phrase(" "));
                            table17.AddCell(new Phrase(" "));
                        }
                        table17.AddCell(new Phrase(" "));
                        table17.AddCell(new Phrase("NET:", this.fontLarge));
                        decimal? paymentAmount = current.PaymentNetIncExtraChrgs;
                        // Present amounts use the currency format of the current culture. A
                        // missing amount prints the fixed text "£0.00".
                        table17.AddCell(new Phrase(paymentAmount.HasValue ? string.Format("{0:C}", current.PaymentNetIncExtraChrgs) : "£0.00", this.fontLarge));
                        table17.AddCell(new Phrase(" "));
                        table17.AddCell(new Phrase("VAT:", this.fontLarge));
                        paymentAmount = current.PaymentVATIncExtraChrgs;
                        table17.AddCell(new Phrase(paymentAmount.HasValue ? string.Format("{0:C}", current.PaymentVATIncExtraChrgs) : "£0.00", this.fontLarge));
                        table17.AddCell(new Phrase(" "));
                        table17.AddCell(new Phrase("TOTAL:", this.fontLarge));
                        paymentAmount = current.PaymentTotalIncExtraChrgs;
                        table17.AddCell(new Phrase(paymentAmount.HasValue ? string.Format("{0:C}", current.PaymentTotalIncExtraChrgs) : "£0.00", this.fontLarge));
                        PDFDocument.Add((IElement)table17);
                    }
                    else
                    {
                        PDFDocument.Add((IElement)new Paragraph(" "));
                    }
                    // This blank paragraph is added for every job, so accounts outside the payment
                    // block get two blank paragraphs in a row here.
                    PDFDocument.Add((IElement)new Paragraph(" "));
                    iTextSharp.text.pdf.PdfPTable table21 = PDFBase.CreateTable(new float[]
                    {
                        100f,
                    }, 4f, 0f, "none");
                    table21.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", this.font));
                    PDFDocument.Add((IElement)table21);
                    PDFDocument.Add((IElement)new Paragraph(" "));
                    // First row: the names of the customer and driver signers. Second row: their
                    // signature images, or a blank cell when an image is null, so the row stays
                    // complete.
                    iTextSharp.text.pdf.PdfPTable table22 = PDFBase.CreateTable(new float[]
                    {
                        30f,
                        30f,
                    }, 1f, 0f, "none");
                    table22.SetWidths(new float[]
                    {
                        30f,
                        30f,
                    });
                    table22.AddCell(new Phrase("Customer: " + current.CustomerSignedBy, this.fontLarge));
                    table22.AddCell(new Phrase("Driver: " + current.DriverSignedBy, this.fontLarge));
                    if (current.PdfCustomerSignature != null)
                    {
                        table22.AddCell(iTextSharp.text.Image.GetInstance(current.PdfCustomerSignature, BaseColor.RED));
                    }
                    else
                    {
                        table22.AddCell(new Phrase(" "));
                    }
                    if (current.PdfDriverSignature != null)
                    {
                        table22.AddCell(iTextSharp.text.Image.GetInstance(current.PdfDriverSignature, BaseColor.RED));
                    }
                    else
                    {
                        table22.AddCell(new Phrase(" "));
                    }
                    PDFDocument.Add((IElement)table22);
                    PDFDocument.Add((IElement)new Paragraph(""));
                    // The photo table appears when at least one photo exists. Both heading labels
                    // always show, and a missing photo is replaced by a blank cell.
                    if ((current.PdfPhoto1 != null) || (current.PdfPhoto2 != null))
                    {
                        iTextSharp.text.pdf.PdfPTable table23 = PDFBase.CreateTable(new float[]
                        {
                            50f,
                            50f,
                        }, 4f, 0f, "none");
                        table23.SetWidths(new float[]
                        {
                            50f,
                            50f,
                        });
                        table23.AddCell(new Phrase("Photo 1: ", this.fontLarge));
                        table23.AddCell(new Phrase("Photo 2: ", this.fontLarge));
                        if (current.PdfPhoto1 != null)
                        {
                            table23.AddCell(iTextSharp.text.Image.GetInstance(current.PdfPhoto1, BaseColor.RED));
                        }
                        else
                        {
                            table23.AddCell(new Phrase(" "));
                        }
                        if (current.PdfPhoto2 != null)
                        {
                            table23.AddCell(iTextSharp.text.Image.GetInstance(current.PdfPhoto2, BaseColor.RED));
                        }
                        else
                        {
                            table23.AddCell(new Phrase(" "));
                        }
                        PDFDocument.Add((IElement)table23);
                    }
                    // The five leading carriage returns push the footer text down inside its cell.
                    // The text combines literal registration wording with VatNo, PermitNo and
                    // WasteCarrierNo from the company details.
                    footerText = "\r\r\r\r\r" + this.CompanyInfo.Name + ". Company Registration: 01234567  VAT Registration No: " + this.CompanyInfo.VatNo + " SIC Code 38.11\r";
                    footerText = footerText + "Environmental Permit number: " + this.CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: " + this.CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency";
                    PdfPTable table24 = CreateTable(new float[]{50f, 50f}, 4f, 0f, "none");
                    // A single cell spans both columns with Border 0, so the footer is centred
                    // with no border whatever the table's default cell settings. It uses its own
                    // 8-point font.
                    PdfPCell cell = new PdfPCell(new Phrase(footerText, FontFactory.GetFont("Helvetica", 8f, Font.NORMAL, BaseColor.BLACK))) {
                        Colspan = 2,
                        Border = 0,
                        HorizontalAlignment = Element.ALIGN_CENTER
                    };
                    table24.AddCell(cell);
                    PDFDocument.Add((IElement)table24);
                }
            }
        }

        /// <summary>
        /// The writer calls OnStartPage and OnEndPage for every page. Both bodies are empty, so
        /// pages get no extra header or footer and all content comes from GenerateReportData.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }

            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }
        }
    }
}
