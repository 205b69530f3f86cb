/*
 * Builds A4 material tickets as a PDF in memory, one ticket section per job in the list passed to
 * GeneratePDF. The constructor wires a document to a MemoryStream through a PdfWriter and attaches
 * a page-event helper for header and footer. GeneratePDF sets the title, opens the document, lets
 * GenerateReportData write every section and closes the document again. GenerateReportData loads
 * the sender's logo once into a shared field that AddTicketGenericHeader reads for each job.
 * Whether any line of a job has an RMC aggregate type or size adds time rows, driver notes,
 * requested quantities and a third signature column.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using Zalronia.Core;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia;
using static FenbeNia.MaterialJobHelper;
using System;

namespace Zalronia.Reporting.Modules.Material.Tickets
{
    /// <summary>
    /// Each instance owns one document and one stream, and the Sender details passed in fill the
    /// logo, header, licence and registration text of every ticket.
    /// </summary>
    public class PDFMaterialTicket31Email : PDFBase
    {
        /// <summary>
        /// Writer that turns the document content into PDF bytes in DocumentMemoryStream and raises
        /// the page events.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Company details used for the logo URL, the header address block, the waste carriers
        /// licence and the registration row.
        /// </summary>
        private CompanyInformation Sender;
        /// <summary>
        /// Set once per GenerateReportData call before the job loop, so every ticket header in one
        /// document shows the same logo; null leaves the logo cell blank.
        /// </summary>
        private Image imgLogo;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Font for the sender's address block in the ticket header.
        /// </summary>
        Font webHeaderFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);
        /// <summary>
        /// Document takes its margins as left, right, top, bottom, so the arguments are passed in a
        /// different order than this constructor lists them. closeWriterOpen is stored as
        /// CloseStream and given to the writer, which decides whether closing the document also
        /// closes the MemoryStream.
        /// </summary>
        public PDFMaterialTicket31Email(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation sender)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            Sender = sender;
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Registered on the writer in the constructor, so its overrides run on every page the
        /// document produces.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Page events render against the writer passed in for the document being built.
                RenderHeader(document, writer);
            }

            /// <summary>
            /// Runs as each page is finished, so the footer lands on every page, including ones
            /// added when a long line table overflows.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {                
                RenderFooter(document, writer);
            }
        }


        /// <summary>
        /// Returns the same MemoryStream the writer filled. When CloseStream is true the stream
        /// comes back closed and its Position can't be set, though MemoryStream.ToArray still
        /// returns its bytes.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<MaterialJobDetails> data)
        {

            

            // The title is stored before Open so it is already set when the first page is started.
            ReportTitle = reportTitle;

            // Content can only be added between Open and Close, so every section is written
            // between these two calls.
            PDFDocument.Open();

            GenerateReportData(data);

            // Close finishes the last page and writes the PDF trailer, so the stream holds a
            // complete file only after this line.
            PDFDocument.Close();
            // Rewinding is only done when the stream was left open, since setting Position on a
            // closed MemoryStream throws; a caller then reads from the first byte.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Renders one ticket section per job, one after another in the same document. Any
        /// exception stops the remaining jobs and is passed on to the caller.
        /// </summary>
        void GenerateReportData(List<MaterialJobDetails> data)
        {
            try
            {
                // Loaded once before the loop, so a failure here stops the document before any
                // ticket is written.
                imgLogo = TransalateImageUrlToImage(Sender.ImgTicketUrl);

                var smallFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                var smallFontBold = FontFactory.GetFont("Helvetica", 7, Font.BOLD, BaseColor.BLACK);
                var regularFontBold = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);
                var regularFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK);


                // An empty list adds no content between Open and Close.
                foreach (var d in data)
                {

                    // One line with a non-blank RMC aggregate type code or size marks the whole
                    // job, so all of its lines show the RMC-style quantity cell.
                    bool isRmcJob = d.JobItems.Any(a => !string.IsNullOrWhiteSpace(a.RMCAggregateTypeCode) || !string.IsNullOrWhiteSpace(a.RMCAggregateSize));
                    

                   

                    // The header is added as ordinary content at the top of each ticket, so a
                    // second ticket starts its header right under the previous one's last block.
                    AddTicketGenericHeader();
                    PDFDocument.Add(new Paragraph(" "));

                    // Four equal relative widths, so each cell takes a quarter of the row and the
                    // four cells make one row.
                    PdfPTable ticketInformation = CreateTable(new float[] { 20, 20, 20, 20 }, 4, 0f,"none");
                    ticketInformation.SetWidths(new float[] { 20, 20, 20, 20 });
                    
                    ticketInformation.AddCell(new Phrase("Ticket No: " + d.TicketNo, regularFontBold));
                    ticketInformation.AddCell(new Phrase("Order No: " + d.OrderNo, regularFontBold));
                    ticketInformation.AddCell(new Phrase("Date: " + d.Date, regularFontBold));
                    // Prints Yes or No from the flag; the same flag decides below whether the
                    // payment table is added.
                    ticketInformation.AddCell(new Phrase("Cash Sale: " + (d.CashSale ?"Yes":"No"), regularFontBold));

                    PDFDocument.Add(ticketInformation);
                    PDFDocument.Add(new Paragraph(" "));

                    // Two equal columns, so the six cells lay out as three rows: account number
                    // and an empty cell, the two address titles, then the two address blocks.
                    PdfPTable accountInformation = CreateTable(new float[] { 50, 50 }, 4, 0f, "none");
                    accountInformation.SetWidths(new float[] { 50, 50 });
                    accountInformation.AddCell(new Phrase("Account No: " + d.AccountNo, regularFontBold));
                    // Fills the second column of the first row; without it the address headings
                    // would shift one column.
                    accountInformation.AddCell(new Phrase("", regularFontBold));
                    accountInformation.AddCell(new Phrase("Account Address:", regularFontBold));
                    accountInformation.AddCell(new Phrase("Delivery Address:", regularFontBold));

                    // Each value is put on its own line, so a null or empty address line still
                    // leaves a blank line in the block.
                    accountInformation.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                        d.AccountName, d.AccountAddressLine1, d.AccountAddressLine2, d.AccountAddressLine3,
                        d.AccountAddressLine4, d.AccountAddressPostcode), smallFont));
                    accountInformation.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                        d.DelliveryAddressNo, d.DeliveryAddressName,
                        d.DeliveryAddressLine1, d.DeliveryAddressLine2, d.DeliveryAddressLine3,
                        d.DeliveryAddressLine4, d.DeliveryAddressPostcode), smallFont));
                    PDFDocument.Add(accountInformation);
                    PDFDocument.Add(new Paragraph(" "));

                    // Only cash sales get payment details, giving six equal columns filled by six
                    // titles and six values in two rows.
                    if (d.CashSale)
                    {
                        PdfPTable paymentInformationHeader = CreateTable(new float[] { 20, 20, 20, 20, 20, 20 }, 4, 0f, "none");
                        paymentInformationHeader.SetWidths(new float[] { 20, 20, 20, 20, 20, 20});

                        paymentInformationHeader.AddCell(new Phrase("Payment Type", smallFont));
                        paymentInformationHeader.AddCell(new Phrase("Payment Nett", smallFont));
                        paymentInformationHeader.AddCell(new Phrase("Payment VAT", smallFont));
                        paymentInformationHeader.AddCell(new Phrase("Payment Gross", smallFont));
                        paymentInformationHeader.AddCell(new Phrase("Handheld Type", smallFont));
                        paymentInformationHeader.AddCell(new Phrase("Handheld Total", smallFont));



                        paymentInformationHeader.AddCell(new Phrase(d.PaymentTypeString, smallFont));
                        // The C format uses the current culture's currency symbol and two
                        // decimals, so 12.5 becomes 12.50 with that symbol in front.
                        paymentInformationHeader.AddCell(new Phrase(String.Format("{0:C}", d.PaymentNett), smallFont));
                        paymentInformationHeader.AddCell(new Phrase(String.Format("{0:C}", d.PaymentVatt), smallFont));
                        paymentInformationHeader.AddCell(new Phrase(String.Format("{0:C}", d.PaymentGross), smallFont));
                        paymentInformationHeader.AddCell(new Phrase(d.PaymentHandheldType, smallFont));
                        paymentInformationHeader.AddCell(new Phrase(String.Format("{0:C}", d.PaymentHandheldTotal), smallFont));

                        PDFDocument.Add(paymentInformationHeader);
                        PDFDocument.Add(new Paragraph(" "));
                    }

                    // Four cells give one row for every ticket; RMC jobs add four more cells,
                    // which make a complete second row.
                    PdfPTable reference = CreateTable(new float[] { 20,20,20,20 }, 4, 0f, "none");
                    reference.SetWidths(new float[] { 20,20,20,20 });

                    reference.AddCell(new Phrase("Customer Order No: " + d.CustomerOrderNo, smallFont));
                    reference.AddCell(new Phrase("Haulier Ref: " + d.HaulierCode, smallFont));
                    reference.AddCell(new Phrase("Cancelled: " + (d.Cancelled ? "Yes" : "No"), smallFont));
                    reference.AddCell(new Phrase("Cancelled Reason: " + d.CancelledReason, smallFont));
                    if (isRmcJob)
                    {
                        reference.AddCell(new Phrase("Time On Site: " + d.TimeOnSite, smallFont));
                        reference.AddCell(new Phrase("Time Off Site: " + d.TimeOffSite, smallFont));
                        reference.AddCell(new Phrase("Concrete Pour Start: " + d.ConcreteTimeStartPour, smallFont));
                        reference.AddCell(new Phrase("Concrete Pour End: " + d.ConcreteTimeStopPour, smallFont));
                    }
                    PDFDocument.Add(reference);


                    // Two columns with six cells, three rows of two; RMC jobs add the driver notes
                    // cell and a blank filler, so the fourth row is complete too.
                    PdfPTable vehicleInformation = CreateTable(new float[] { 50, 50 }, 4, 0f, "none");
                    vehicleInformation.AddCell(new Paragraph("Vehicle: " + d.Vehicle, smallFont));
                    vehicleInformation.AddCell(new Paragraph("WASTE MANAGEMENT LICENCE No: " + d.TipOutletWasteCode, smallFont));
                    vehicleInformation.AddCell(new Paragraph("Driver: " + d.Driver, smallFont));
                    vehicleInformation.AddCell(new Paragraph("Waste Carriers Licence No: " + Sender.WasteCarrierNo, smallFont));
                    vehicleInformation.AddCell(new Paragraph("Notes: " + d.Notes, smallFont));
                    vehicleInformation.AddCell(new Paragraph("Sic Code: " + d.SicCode, smallFont));
                    if (isRmcJob)
                    {
                        // Distinct drops the second note when both trimmed values match, so a note
                        // typed on both the collection and the delivery mobile prints once;
                        // different notes join as first, a full stop and space, then second.
                        var notes = new[] { d.NotesCollMobile.NullTrim(), d.NotesDellMobile.NullTrim() }.Distinct();
                        var notesString = string.Join(". ", notes);
                        vehicleInformation.AddCell(new Paragraph("Driver Notes: " +notesString  , smallFont));
                        // Filler that completes the row started by the driver notes cell, as a
                        // PdfPTable only draws complete rows.
                        vehicleInformation.AddCell(new Paragraph(" ", smallFont));
                    }
                    PDFDocument.Add(vehicleInformation);
                    PDFDocument.Add(new Paragraph(" "));


                    // Twelve relative widths that add up to 100, so each value is a percentage of
                    // the table width; the twelve titles make the first row and each job line adds
                    // exactly twelve more cells.
                    PdfPTable lineListHeader = CreateTable(new float[] { 10,10,5,8,7,10,10,5,10,10,5,10 }, 4, 0.4f,"black");
                    lineListHeader.SetWidths(new float[] { 10, 10, 5, 8, 7, 10, 10, 5, 10, 10, 5, 10 });

                    lineListHeader.AddCell(new Paragraph("Vehicle", smallFontBold));
                    lineListHeader.AddCell(new Paragraph("Product", smallFontBold));
                    lineListHeader.AddCell(new Paragraph("Unit", smallFontBold));
                    lineListHeader.AddCell(new Paragraph("Outlet", smallFontBold));
                    lineListHeader.AddCell(new Paragraph("Qty", smallFontBold));
                    lineListHeader.AddCell(new Paragraph("Tare W", smallFontBold));
                    lineListHeader.AddCell(new Paragraph("Tare DT", smallFontBold));
                    lineListHeader.AddCell(new Paragraph("T Tally", smallFontBold));
                    lineListHeader.AddCell(new Paragraph("Gross W", smallFontBold));
                    lineListHeader.AddCell(new Paragraph("Gross DT", smallFontBold));
                    lineListHeader.AddCell(new Paragraph("G Tally", smallFontBold));
                    lineListHeader.AddCell(new Paragraph("Net W", smallFontBold));


                    // The header row is added to the same table as the data rows.
                    foreach (var line in d.JobItems)
                    {
                        // Uses IsNullOrEmpty, so a line vehicle type that is only spaces still
                        // wins over the job's vehicle type.
                        lineListHeader.AddCell(new Paragraph(!string.IsNullOrEmpty(line.VehicleType) ? line.VehicleType : d.VehicleType, smallFont));

                        // Lines with an RMC aggregate type code list product code, EWC code, mix
                        // description, aggregate size and slump one per line, skipping blank ones;
                        // P1 with a blank EWC code, mix M, size 20 and a blank slump prints P1, M
                        // and 20.
                        if (!string.IsNullOrWhiteSpace(line.RMCAggregateTypeCode))
                        {
                            var list = new List<string>
                            { line.ProductCode, line.EwcCode, line.RMCMixDescription, line.RMCAggregateSize, line.RMCSlump };
                            lineListHeader.AddCell(new Paragraph(string.Join(Environment.NewLine, list.Where(a=>!string.IsNullOrWhiteSpace(a))), smallFont));

                        }
                        else
                        {
                            lineListHeader.AddCell(new Paragraph(line.ProductCode + "\n" + line.EwcCode, smallFont));
                        }
                        lineListHeader.AddCell(new Paragraph(line.UnitOfSale, smallFont));
                        lineListHeader.AddCell(new Paragraph(line.Outlet, smallFont));

                        // RMC jobs show requested and delivered quantities with an empty line
                        // between them, so requested 6 and recorded 5.5 print R 6 and D 5.5; other
                        // jobs show only the recorded quantity.
                        if (isRmcJob)
                        {
                            lineListHeader.AddCell(new Paragraph(string.Format("R {0}\n\nD {1}", line.QtyRequested, line.QtyRecorded), smallFont));

                        }
                        else
                        {
                            lineListHeader.AddCell(new Paragraph(line.QtyRecorded.ToString(), smallFont));

                        }

                        // The comparison is exact and case-sensitive, so only a unit of exactly
                        // LOAD hides the weighbridge columns.
                        if (line.UnitOfSale != "LOAD")
                        {

                            // Dates print with ToShortDateString, so the tare and gross cells show
                            // the date in the current culture without the time, and an unset date
                            // prints empty.
                            lineListHeader.AddCell(new Paragraph(line.TareWeight.ToString(), smallFont));
                            lineListHeader.AddCell(new Paragraph(line.TareDateTime.HasValue ? line.TareDateTime.Value.ToShortDateString() : "", smallFont));
                            lineListHeader.AddCell(new Paragraph(line.TareTally.ToString(), smallFont));
                            lineListHeader.AddCell(new Paragraph(line.GrossWeight.ToString(), smallFont));
                            lineListHeader.AddCell(new Paragraph(line.GrossDateTime.HasValue ? line.GrossDateTime.Value.ToShortDateString() : "", smallFont));
                            lineListHeader.AddCell(new Paragraph(line.GrossTally.ToString(), smallFont));
                            lineListHeader.AddCell(new Paragraph(line.NetWeight.ToString(), smallFont));

                        }
                        else
                        {
                            // Seven empty cells stand in for the seven weighbridge columns, so the
                            // line keeps its twelve cells and the next line starts in the first
                            // column.
                            lineListHeader.AddCell(new Paragraph(""));
                            lineListHeader.AddCell(new Paragraph(""));
                            lineListHeader.AddCell(new Paragraph(""));
                            lineListHeader.AddCell(new Paragraph(""));
                            lineListHeader.AddCell(new Paragraph(""));
                            lineListHeader.AddCell(new Paragraph(""));
                            lineListHeader.AddCell(new Paragraph(""));

                        }
                    }
                    PDFDocument.Add(lineListHeader);

                    // Set by whichever signature branch runs and placed in the first cell of the
                    // registrations table below.
                    var ewcText = "";
                    // A paragraph in the small font with the aggregate protocol statement, padded
                    // with carriage returns before and after it.
                    PDFDocument.Add(new Paragraph("" + "\r" +
                        "Recycled Aggregate was produced under a QA Management scheme conforming to the EA/WRAP Aggregate Protocol." + "\r\r", smallFont));

                    // The three-column layout is used only for RMC jobs that have a
                    // water-authorised signature image; every other job gets the two-column
                    // layout.
                    if (isRmcJob && d.PdfWaterAuthorisedSignature != null)
                    {
                        PdfPTable signatures = CreateTable(new float[] { 40, 40, 40 }, 4, 0f, "none");
                        signatures.SetWidths(new float[] { 40, 40, 40 });
                        // Cells added from a Phrase or Image take a copy of DefaultCell, so
                        // setting FixedHeight before each group makes the name rows 30 points tall
                        // and the image rows 100 points tall.
                        signatures.DefaultCell.FixedHeight = 30f;
                        signatures.AddCell(new Phrase("From Customer: " + d.FromCustomerSignedBy, smallFont));
                        signatures.AddCell(new Phrase("From Driver: " + d.FromDriverSignedBy, smallFont));
                        signatures.AddCell(new Phrase("Water Authorised: " + d.WaterAuthorisedBy, smallFont));

                        // Out means the To signatures and in means the From signatures plus the
                        // water-authorised one, which is why in is always true inside this branch.
                        bool hasOutSignatures = d.PdfToCustomerSignature != null || d.PdfToDriverSignature != null;
                        bool hasInSignatures = d.PdfFromCustomerSignature != null || d.PdfFromDriverSignature != null || d.PdfWaterAuthorisedSignature != null;

                        // Each image row adds exactly three cells, with an empty Phrase where an
                        // image is missing, so the grid stays three columns wide.
                        signatures.DefaultCell.FixedHeight = 100f;
                        if (d.PdfFromCustomerSignature != null)
                        {
                            signatures.AddCell(TryAddImage(d.PdfFromCustomerSignature, System.Drawing.Imaging.ImageFormat.Png));
                        }
                        else
                        {
                            signatures.AddCell(new Phrase("", regularFont));
                        }
                        if (d.PdfFromDriverSignature != null)
                        {
                            signatures.AddCell(TryAddImage(d.PdfFromDriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                        }
                        else
                        {
                            signatures.AddCell(new Phrase("", regularFont));
                        }
                        if (d.PdfWaterAuthorisedSignature != null)
                        {
                            signatures.AddCell(TryAddImage(d.PdfWaterAuthorisedSignature, System.Drawing.Imaging.ImageFormat.Png));
                        }
                        else
                        {
                            signatures.AddCell(new Phrase("", regularFont));
                        }
                        // Back to the label height for the To row; the blank third cell fills the
                        // column that the water-authorised signature uses in the rows above.
                        signatures.DefaultCell.FixedHeight = 30f;
                        signatures.AddCell(new Phrase("To Customer: " + d.ToCustomerSignedBy, smallFont));
                        signatures.AddCell(new Phrase("To Driver: " + d.ToDriverSignedBy, smallFont));
                        signatures.AddCell(new Phrase(" ", smallFont));

                        signatures.DefaultCell.FixedHeight = 100f;
                        if (d.PdfToCustomerSignature != null)
                        {
                            signatures.AddCell(TryAddImage(d.PdfToCustomerSignature, System.Drawing.Imaging.ImageFormat.Png));
                        }
                        else
                        {
                            signatures.AddCell(new Phrase("", regularFont));
                        }
                        if (d.PdfToDriverSignature != null)
                        {
                            signatures.AddCell(TryAddImage(d.PdfToDriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                        }
                        else
                        {
                            signatures.AddCell(new Phrase("", regularFont));
                        }
                        // Blank third cell that completes the last image row; without it that row
                        // would have only two cells and not be drawn.
                        signatures.AddCell(new Phrase("", regularFont));
                        PDFDocument.Add(signatures);
                        // Both groups present gives no padding, one group gives three carriage
                        // returns and neither gives twenty-six; since in is always true here, the
                        // result is either empty or three.
                        ewcText = hasInSignatures && hasOutSignatures ? "" : (!hasInSignatures && hasOutSignatures || hasInSignatures && !hasOutSignatures) ? "\r\r\r" : "\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r";
                    }
                    else
                    {
                        // Two columns with eight cells: From names, From images, To names, To
                        // images, each row complete without filler cells.
                        PdfPTable signatures = CreateTable(new float[] { 40, 40 }, 4, 0f, "none");
                        signatures.SetWidths(new float[] { 40, 40 });
                        signatures.DefaultCell.FixedHeight = 30f;
                        signatures.AddCell(new Phrase("From Customer: " + d.FromCustomerSignedBy, smallFont));
                        signatures.AddCell(new Phrase("From Driver: " + d.FromDriverSignedBy, smallFont));

                        bool hasOutSignatures = d.PdfToCustomerSignature != null || d.PdfToDriverSignature != null;
                        bool hasInSignatures = d.PdfFromCustomerSignature != null || d.PdfFromDriverSignature != null;

                        signatures.DefaultCell.FixedHeight = 100f;
                        if (d.PdfFromCustomerSignature != null)
                            signatures.AddCell(TryAddImage(d.PdfFromCustomerSignature, System.Drawing.Imaging.ImageFormat.Png));
                        else
                            signatures.AddCell(new Phrase("", regularFont));
                        if (d.PdfFromDriverSignature != null)
                            signatures.AddCell(TryAddImage(d.PdfFromDriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                        else
                            signatures.AddCell(new Phrase("", regularFont));
                        signatures.DefaultCell.FixedHeight = 30f;
                        signatures.AddCell(new Phrase("To Customer: " + d.ToCustomerSignedBy, smallFont));
                        signatures.AddCell(new Phrase("To Driver: " + d.ToDriverSignedBy, smallFont));

                        signatures.DefaultCell.FixedHeight = 100f;
                        if (d.PdfToCustomerSignature != null)
                            signatures.AddCell(TryAddImage(d.PdfToCustomerSignature, System.Drawing.Imaging.ImageFormat.Png));
                        else
                            signatures.AddCell(new Phrase("", regularFont));
                        if (d.PdfToDriverSignature != null)
                            signatures.AddCell(TryAddImage(d.PdfToDriverSignature, System.Drawing.Imaging.ImageFormat.Png));
                        else
                            signatures.AddCell(new Phrase("", regularFont));
                        PDFDocument.Add(signatures);

                        // A job with no signature images at all takes the longest padding,
                        // twenty-six carriage returns; one with only From or only To images takes
                        // three.
                        ewcText = hasInSignatures && hasOutSignatures ? "" : (!hasInSignatures && hasOutSignatures || hasInSignatures && !hasOutSignatures)? "\r\r\r" : "\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r\r";
                    }
                    PDFDocument.Add(new Paragraph(" "));
                    // The grid is added when either Photo value is set, while each image cell is
                    // chosen from PdfPhoto1 or PdfPhoto2, and an empty Phrase keeps both columns
                    // filled.
                    if (d.Photo1 != null || d.Photo2 != null)
                    {

                        PdfPTable photoGrid = CreateTable(new float[] { 50, 50 }, 4, 0f,"none");
                        photoGrid.SetWidths(new float[] { 50, 50 });
                        photoGrid.AddCell(new Phrase("Photo 1: ", smallFont));
                        photoGrid.AddCell(new Phrase("Photo 2: ", smallFont));


                        if (d.PdfPhoto1 != null)
                        {
                            iTextSharp.text.Image photo1 = iTextSharp.text.Image.GetInstance(d.PdfPhoto1, iTextSharp.text.BaseColor.BLACK);
                            // Scales the photo to 60 percent of its natural size, so an image 400
                            // units wide is drawn 240 wide.
                            photo1.ScalePercent(60f);
                            photoGrid.AddCell(photo1);
                        }
                        else
                            photoGrid.AddCell(new Phrase("", regularFont));

                        if (d.PdfPhoto2 != null)
                        {
                            iTextSharp.text.Image photo2 = iTextSharp.text.Image.GetInstance(d.PdfPhoto2, iTextSharp.text.BaseColor.BLACK);
                            photo2.ScalePercent(60f);
                            photoGrid.AddCell(photo2);
                        }
                        else
                            photoGrid.AddCell(new Phrase("", regularFont));

                        PDFDocument.Add(photoGrid);
                    }

                    // Relative widths that sum to 100: a blank column before each of the two
                    // registration values.
                    PdfPTable registrations = CreateTable(new float[] { 10,40,15,35 }, 4, 0f, "none");
                    registrations.SetWidths(new float[] { 10, 40, 15, 35 });
                    
                        
                    // Spanning all four columns puts the padding text from the signature branch on
                    // a row of its own, so its line breaks only push the registration row down.
                    PdfPCell ewcCell = new PdfPCell(new Phrase(ewcText, regularFont))
                    {
                        Colspan = 4,
                        Border = 0,
                        HorizontalAlignment = Element.ALIGN_CENTER
                    };

                    registrations.AddCell(ewcCell);
                    // Four cells after the spanning cell form one row: blank, company
                    // registration, blank, VAT registration.
                    registrations.AddCell(new Phrase("", regularFont));
                    registrations.AddCell(new Phrase("Company Registration: " + Sender.RegistrationNo, regularFont));
                    registrations.AddCell(new Phrase("", regularFont));
                    registrations.AddCell(new Phrase("VAT Registration No: " + Sender.VatNo, regularFont));
                    PDFDocument.Add(registrations);

                }
            }
            catch (System.Exception ex)
            {
                string error = ex.Message;
                // A bare throw passes the same exception on with its stack trace, and the document
                // is left open with part of the content written.
                throw;
            }
        }

        /// <summary>
        /// Turns a System.Drawing image into an iTextSharp image. The first attempt uses the given
        /// format; if that throws, the second call gives black as the colour for transparent
        /// pixels, and an exception from that call goes to GenerateReportData.
        /// </summary>
        private Image TryAddImage(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat imageFormat)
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
        /// Builds the top block of one ticket: the logo, a narrow spacer and the sender's name and
        /// contact details. It reads imgLogo, so it has to run after GenerateReportData has loaded
        /// it.
        /// </summary>
        void AddTicketGenericHeader()
        {
            // Relative widths 70, 5 and 25 give the logo most of the row, a small gap and the
            // address block in the right quarter.
            PdfPTable header = CreateTable(new float[] { 70, 5, 25 }, 4, 0f, "none");
            header.SetWidths(new float[] { 70, 5, 25 });

            PdfPTable logoCell = null;
            
            if (imgLogo != null)
            {
                // The logo sits in a one-column nested table with no border and no padding, so it
                // lines up with the left edge of the header cell.
                logoCell = CreateTable(new float[] { 100 },0,0,"none");
                logoCell.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                PdfPCell imageCell = new PdfPCell(imgLogo);
                imageCell.BorderWidth = 0;
                imageCell.Padding = 0;
                imageCell.HorizontalAlignment = Element.ALIGN_LEFT;
                imageCell.PaddingBottom = 0;
                logoCell.AddCell(imageCell);
                header.AddCell(logoCell);
            }
            else
                header.AddCell(" ");

            // Spacer for the narrow middle column.
            header.AddCell(" ");

            // Set only now, so centring applies to the address cell added next and not to the logo
            // or spacer cells added before it.
            header.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
            header.AddCell(new Phrase("\r\r" + Sender.Name + "\r"
                + Sender.Address1 + ", " + Sender.Address2 + "\r"
                + Sender.Address3 + ", " + Sender.Address4 + ","
                + Sender.Postcode + "\r"
                + "Tel:" + Sender.Telephone
                + "\r" + "Fax:" + Sender.Fax, webHeaderFont));

            // Added to the body of the document like any table, so each ticket begins with its own
            // copy of this header.
            PDFDocument.Add(header);
        }
    }
}
