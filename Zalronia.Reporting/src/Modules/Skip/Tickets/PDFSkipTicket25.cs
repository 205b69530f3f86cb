/*
 * Renders a list of skip job records into an A4 PDF held in a memory stream, one ticket per job.
 * The constructor binds a PdfWriter to the document and stream and registers itsEvents, so
 * iTextSharp calls PDFBase.RenderHeader and RenderFooter as each page starts and ends. GeneratePDF
 * stores the report title on PDFBase and the company details on the instance. It then opens the
 * document and lets GenerateReportData add each job's tables in order. Finally it closes the
 * document and, when the stream was left open, rewinds it for the caller.
 */
namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    using System;
    using System.Collections.Generic;
    using FenbeNia;

    // iTextSharp Libraries
    using iTextSharp.text;
    using iTextSharp.text.pdf;

    using static FenbeNia.SkipJobHelper;

    public class PDFSkipTicket25 : PDFBase
    {
        /// <summary>
        /// Each instance keeps its own writer. The page events below use the writer they are
        /// given.
        /// </summary>
        private PdfWriter pdfWrite;

        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Set by GeneratePDF and read by GenerateReportData for the ticket image and the footer
        /// text, so it must be non-null before GenerateReportData runs or a NullReferenceException
        /// is thrown there and rethrown.
        /// </summary>
        private CompanyInformation CompanyInfo = null;

        /// <summary>
        /// iTextSharp calls these handlers for every page, including pages started by NewPage or by
        /// a table overflowing onto a new page, so each page gets a header and a footer.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, iTextSharp.text.Document document)
            {
                // Passes the writer argument, as OnEndPage does.
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }

        /// <summary>
        /// iTextSharp's Document constructor takes margins as left, right, top, bottom, so the
        /// padding arguments are passed in that order rather than the order of this signature.
        /// </summary>
        public PDFSkipTicket25(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            //create PDF document

            PDFDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            //create memory stream to write PDF into
            DocumentMemoryStream = new System.IO.MemoryStream();
            // The writer must be bound, and its page event set, before the document is opened, so
            // that the first page's events are delivered.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            //------------------------------
            //add on page open  / close events
            pdfWrite.PageEvent = new itsEvents();
            // close the pdf writer and memoery Stream when the document closes
            this.CloseStream = closeWriterOpen;
            // When true, closing the document also closes the memory stream, so GeneratePDF must
            // not touch its Position afterwards.
            pdfWrite.CloseStream = this.CloseStream;
        }

        /// <summary>
        /// The title and company details are stored before Open, so page events and
        /// GenerateReportData see them from the first page on.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(string reportTitle, List<SkipJobDetails> data, CompanyInformation compInfo)
        {
            // ReportTitle is set statically on PDFBase rather than on this instance, so its value
            // is shared by every instance.
            PDFBase.ReportTitle = reportTitle;
            this.CompanyInfo = compInfo;
            //open the document
            PDFDocument.Open();

            //---------------------------------------------------------------
            // Write the content to the document for each skip
            //---------------------------------------------------------------
            this.GenerateReportData(data);
            // Closing ends the last page, which fires OnEndPage for its footer, and finishes
            // writing the PDF into the stream.
            PDFDocument.Close();

            // Position is only reset when the stream is still open, because setting Position on a
            // closed MemoryStream throws.
            if (!this.CloseStream)
            {
                //position the stream at the start
                DocumentMemoryStream.Position = 0;
            }

            // The caller receives either an open stream positioned at 0 or, with CloseStream set,
            // a closed one.
            return DocumentMemoryStream;
        }

        /// <summary>
        /// For each job, adds in order: a header table, a details table with sections A to D, a
        /// signature table with the declaration, a photo table ending in the company footer, and,
        /// when present, the job's associated images followed by a page break.
        /// </summary>
        private void GenerateReportData(List<SkipJobDetails> data)
        {
            int kilogramsPerTonne = 1000;
            // Any exception is passed on to the caller.
            try
            {
                // load the ticket image
                Image img = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);
                // The ticket image loaded above is the same instance placed in every job's header
                // row. An empty list adds no content between Open and Close.
                foreach (var SkipDetails in data)
                {
                    // ---- header line----
                    PdfPTable itBoxHead = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    // Four equal relative widths: Type, Order No and Ticket No text cells, then
                    // the ticket image as the fourth cell.
                    itBoxHead.SetWidths(new float[] { 20, 20, 20, 20 });
                    itBoxHead.AddCell(new Phrase("Type: " + SkipDetails.Type, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    itBoxHead.AddCell(new Phrase("Order No: " + SkipDetails.OrderNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    itBoxHead.AddCell(new Phrase("Ticket No: " + SkipDetails.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    itBoxHead.AddCell(img);
                    // add to doc
                    PDFDocument.Add(itBoxHead);
                    PDFDocument.Add(new Paragraph(" "));

                    // row font
                    Font fRow = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

                    //Table for company address and order/product details
                    ////============================================================
                    PdfPTable details = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0, "none");
                    // DefaultCell settings apply to every cell added by AddCell(Phrase)
                    // afterwards, so a colspan of 4 makes the next cell fill a whole row and must
                    // be set back to 1 before ordinary cells.
                    details.DefaultCell.Colspan = 4;// Start new row

                    // section A header
                    details.AddCell(new Phrase("Section A - Waste Producer Details ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    // begin standard cell setup
                    details.DefaultCell.Colspan = 1;

                    // Section A fills exactly three rows of four cells. The first row is name,
                    // label, address and permit flag. The second is permit number, customer order,
                    // time on site and time complete. The third is SIC code and three blanks.
                    // Adding or removing a cell here shifts every later cell.
                    details.AddCell(new Phrase(string.Format("Company Name: {0}", SkipDetails.AccountName), fRow));
                    details.AddCell(new Phrase("Delivery Address:", fRow));

                    // The address parts are joined with newline separators, so one cell shows the
                    // whole delivery address over several lines.
                    details.AddCell(new Phrase(AddressHelper.JoinAddressFields(new[]
                    {
                        SkipDetails.DeliveryAddressName,
                        SkipDetails.DeliveryAddressLine1,
                        SkipDetails.DeliveryAddressLine2,
                        SkipDetails.DeliveryAddressLine3,
                        SkipDetails.DeliveryAddressTown,
                        SkipDetails.DeliveryAddressPostcode
                    }, "\n"), fRow));

                    // A null or empty DeliveryAddressExtRef2 gives "No" here and "N/A" on the next
                    // line; any other value gives "Yes" and the value itself as the permit number.
                    details.AddCell(new Phrase(String.Format("Does Site Hold an Env Permit ? {0}", String.IsNullOrEmpty(SkipDetails.DeliveryAddressExtRef2) ? "No" : "Yes"), fRow));
                    details.AddCell(new Phrase(String.Format("Permit Number: {0}", String.IsNullOrEmpty(SkipDetails.DeliveryAddressExtRef2) ? "N/A" : SkipDetails.DeliveryAddressExtRef2), fRow));
                    details.AddCell(new Phrase(String.Format("Customer Order No: {0}", SkipDetails.CustomerOrderNo), fRow));
                    if (!String.IsNullOrEmpty(SkipDetails.TimeOnSite))
                    {
                        // Convert.ToDateTime parses with the current culture; a value it cannot
                        // parse throws FormatException, which is rethrown by the catch below.
                        details.AddCell(new Phrase(String.Format("Time On Site: {0:yyyy-MM-dd HH:mm:ss}", Convert.ToDateTime(SkipDetails.TimeOnSite)), fRow));
                    }
                    else
                    {
                        details.AddCell(new Phrase("Time On Site: ", fRow));
                    }
                    if (!String.IsNullOrEmpty(SkipDetails.TimeComplete))
                    {
                        details.AddCell(new Phrase(String.Format("Time Complete: {0:yyyy-MM-dd HH:mm:ss}", Convert.ToDateTime(SkipDetails.TimeComplete)), fRow));
                    }
                    else
                    {
                        details.AddCell(new Phrase("Time Complete: ", fRow));
                    }
                    // The three blank cells after this complete the row, so section B starts on a
                    // fresh row.
                    details.AddCell(new Phrase(String.Format("SIC Code: {0}", SkipDetails.SICCode), fRow));

                    // clear rest of row
                    details.AddCell(new Phrase(" ", fRow));
                    details.AddCell(new Phrase(" ", fRow));
                    details.AddCell(new Phrase(" ", fRow));

                    // spacer
                    details.DefaultCell.Colspan = 4;
                    // A blank cell spanning all four columns gives an empty spacer row between
                    // sections.
                    details.AddCell(new Phrase(" ", fRow));
                    details.DefaultCell.Colspan = 1;

                    // section B header
                    details.DefaultCell.Colspan = 4;
                    details.AddCell(new Phrase("Section B - Description of Waste ", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    // begin standard cell setup
                    details.DefaultCell.Colspan = 1;

                    // Add data to detail row
                    details.AddCell(new Phrase(String.Format("EWC Code: {0}", SkipDetails.WasteTypeEWCCode), fRow));
                    // Section B has exactly four cells: EWC code, description, container type and
                    // quantity. The description joins the code and text with a slash.
                    details.AddCell(new Phrase(String.Format("Description of Waste: {0}", SkipDetails.WasteTypeConfCode + "/" + SkipDetails.WasteTypeConfDesc), fRow));
                    // When IsProductExchange is true, a TempPEProduct of exactly "getfromproddesc"
                    // shows Product. Otherwise it shows the original and new codes, for example "A
                    // for B". A null or false flag shows ProductCode only.
                    details.AddCell(new Phrase(String.Format("Type of Container: {0}", SkipDetails.IsProductExchange.HasValue && SkipDetails.IsProductExchange.Value == true ? SkipDetails.TempPEProduct == "getfromproddesc" ? SkipDetails.Product : SkipDetails.TempPEOriginalProductCode + " for " + SkipDetails.ProductCode : SkipDetails.ProductCode), fRow));
                    // A trade collected quantity, when present, is shown as-is without a unit;
                    // otherwise the tip weight is shown in tonnes.
                    if (SkipDetails.TradeCollectedQty.HasValue)
                    {
                        details.AddCell(new Phrase(String.Format("Quantity: {0:0.00}", SkipDetails.TradeCollectedQty), fRow));
                    }
                    else
                    {
                        // TipWeight is divided by 1000 to give tonnes and shown to two decimals,
                        // so a result of 2.5 prints as "2.50 (tonnes)".
                        details.AddCell(new Phrase(String.Format("Quantity: {0:0.00} (tonnes)", (SkipDetails.TipWeight / kilogramsPerTonne)), fRow));
                    }

                    // spacer
                    details.DefaultCell.Colspan = 4;
                    details.AddCell(new Phrase(" ", fRow));
                    details.DefaultCell.Colspan = 1;

                    // section C header
                    details.DefaultCell.Colspan = 4;
                    details.AddCell(new Phrase("Section C - Waste Carrier Details", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    // begin standard cell setup
                    details.DefaultCell.Colspan = 1;

                    // Add data to detail row
                    details.AddCell(new Phrase(String.Format("Waste Carrier: {0}", SkipDetails.SupplierName), fRow));
                    details.AddCell(new Phrase(String.Format("Waste Carrier Number: {0}", SkipDetails.WasteCarrierLicense), fRow));
                    // Section C has three data cells, and the blank cell added next pads the row
                    // to four.
                    details.AddCell(new Phrase(String.Format("Vehicle Registration: {0}", SkipDetails.Vehicle), fRow));

                    // ---- Spacer ----
                    details.AddCell(new Phrase(" ", fRow));

                    // spacer
                    details.DefaultCell.Colspan = 4;
                    details.AddCell(new Phrase(" ", fRow));
                    details.DefaultCell.Colspan = 1;

                    // section D header
                    details.DefaultCell.Colspan = 4;
                    details.AddCell(new Phrase("Section D - Transfer/Disposal Point Details", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    // begin standard cell setup
                    details.DefaultCell.Colspan = 1;

                    // Add data to detail row
                    details.AddCell(new Phrase("Site Address", fRow));
                    // Section D is one row of four cells: a label, the tip outlet address joined
                    // over several lines, another label, and the outlet waste code.
                    details.AddCell(new Phrase(AddressHelper.JoinAddressFields(new[]
                    {
                        SkipDetails.TipOutletName,
                        SkipDetails.TipOutletAddress1,
                        SkipDetails.TipOutletAddress2,
                        SkipDetails.TipOutletAddress3,
                        SkipDetails.TipOutletCode
                    }, "\n"), fRow));
                    details.AddCell(new Phrase("Permit Number", fRow));
                    details.AddCell(new Phrase(SkipDetails.TipOutletWasteCode, fRow));

                    // add to doc
                    PDFDocument.Add(details);
                    // This and the next blank paragraph leave vertical space before the signature
                    // table.
                    PDFDocument.Add(new Paragraph(" "));

                    // seperator line
                    PDFDocument.Add(new Paragraph(" "));

                    // ---- signature line----
                    PdfPTable itBoxSig = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    // headers
                    itBoxSig.SetWidths(new float[] { 50, 50 });
                    // Two columns: the signer names row, then a row of signature images, then the
                    // declaration spanning both.
                    itBoxSig.AddCell(new Phrase("Customer: " + SkipDetails.CustomerSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    itBoxSig.AddCell(new Phrase("Driver: " + SkipDetails.DriverSignedBy, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    //----
                    if (SkipDetails.PdfCustomerSignature != null)
                    {
                        // The signature is converted to PNG for embedding. When it is null, an
                        // empty phrase takes its place so the row still has two cells and the
                        // declaration starts on its own row.
                        itBoxSig.AddCell(iTextSharp.text.Image.GetInstance(SkipDetails.PdfCustomerSignature, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        itBoxSig.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    //----
                    if (SkipDetails.PdfDriverSignature != null)
                    {
                        itBoxSig.AddCell(iTextSharp.text.Image.GetInstance(SkipDetails.PdfDriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        itBoxSig.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    // ---- declaration ----
                    itBoxSig.DefaultCell.Colspan = 2;
                    // The centring set on DefaultCell applies only to cells added to this table
                    // after this point, here just the declaration.
                    itBoxSig.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER; //0=Left, 1=Centre, 2=Right
                    itBoxSig.AddCell(new Phrase("\n‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", fRow));

                    // add to doc
                    PDFDocument.Add(itBoxSig);
                    PDFDocument.Add(new Paragraph(" "));

                    // ---- image line----

                    PdfPTable itBoxImages = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    // headers
                    itBoxImages.SetWidths(new float[] { 50, 50 });

                    // column header
                    itBoxImages.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    // The photo table follows the same two-column pattern: labels, then images or
                    // empty placeholders.
                    itBoxImages.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    //----
                    if (SkipDetails.PdfPhoto1 != null)
                    {
                        itBoxImages.AddCell(iTextSharp.text.Image.GetInstance(SkipDetails.PdfPhoto1, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        itBoxImages.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    //----
                    if (SkipDetails.PdfPhoto2 != null)
                    {
                        itBoxImages.AddCell(iTextSharp.text.Image.GetInstance(SkipDetails.PdfPhoto2, System.Drawing.Imaging.ImageFormat.Png));
                    }
                    else
                    {
                        itBoxImages.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                   

                    // ---- footer ----
                    var bodyText = "\r\r\r\r\r" + CompanyInfo.Name + ". Company Registration: " + CompanyInfo.LicenceNo + "  VAT Registration No: " + CompanyInfo.VatNo + " SIC Code 38.11\r";
                        bodyText = bodyText + "Environmental Permit number: " + CompanyInfo.PermitNo + "   Waste Carriers/Brokers Registration: " + CompanyInfo.WasteCarrierNo + " Issued by the Environmental Agency";
                    // The footer is built as its own PdfPCell, so DefaultCell settings do not
                    // apply; colspan, border and alignment are set on it directly.
                    PdfPCell bottomCell = new PdfPCell(new Phrase(bodyText, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    bottomCell.Colspan = 2;
                    bottomCell.Border = 0;
                    bottomCell.HorizontalAlignment = Element.ALIGN_CENTER; //0=Left, 1=Centre, 2=Right
                    // The footer is the last row of the photo table, so it is always printed
                    // directly below the photos.
                    itBoxImages.AddCell(bottomCell);

                    // add to doc
                    PDFDocument.Add(itBoxImages);

                    // ---- associated images ------------------------------------------
                    PdfPTable tImgHeader = CreateTable(new float[] { 100 }, 10, 0, "none");

                    // The single-column table holds one image per row, and it is only added, along
                    // with the page break, when the job has at least one associated image.
                    if (SkipDetails.AssociatedImagesRaw != null && SkipDetails.AssociatedImagesRaw.Count > 0)
                    {
                        foreach (var imgByte in SkipDetails.AssociatedImagesRaw)
                        {
                            // Null entries are skipped. Non-null bytes are passed to
                            // Image.GetInstance, which reads the image format from the bytes
                            // themselves.
                            if (imgByte != null)
                            {
                                var imgPhoto = iTextSharp.text.Image.GetInstance(imgByte);
                                if (imgPhoto != null)
                                    tImgHeader.AddCell(imgPhoto);
                            }
                        }

                        // add to doc
                        PDFDocument.Add(tImgHeader);
                        // Only jobs with associated images force a new page. For other jobs, the
                        // next ticket continues on the same page below this one.
                        PDFDocument.NewPage();
                    }
                }
            }
            catch (Exception td)
            {
                var t = td.Message;
                // The bare throw rethrows with the original stack trace. GeneratePDF's Close is
                // then never reached, and no stream is returned.
                throw;
            }
        }
    }
}
