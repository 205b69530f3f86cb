/*
 * Builds an A4 PDF of job tickets in memory, with one page per job and two copies of the same
 * ticket on each page, one above and one below a line drawn across the middle. The constructor
 * creates the document, a MemoryStream and a PdfWriter tied to both. GeneratePDF stores the
 * company information, opens the document, has GenerateReportData lay out every job, then closes
 * the document and returns the stream. For each job, GenerateReportData first strokes fixed boxes
 * at absolute positions, then adds the tables and paragraphs for the upper copy, then adds those
 * same objects again for the lower copy.
 */
namespace Zalronia.Reporting.Tickets.RoundSheets
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using doc = iTextSharp.text;
    using pdf = iTextSharp.text.pdf;
    using static iTextSharp.text.BaseColorNames;
    using static FenbeNia.OperationsHelper;

    public class PDFVehicleScheduleTicketsReport26_2 : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        /// <summary>
        /// Created in the constructor and bound to PDFDocument and DocumentMemoryStream. Its
        /// DirectContent is where the ticket boxes are stroked, and its CloseStream flag decides
        /// whether closing the document also closes the stream.
        /// </summary>
        pdf.PdfWriter pdfWrite;
        /// <summary>
        /// Stays null until GeneratePDF assigns it. GenerateReportData reads ImgTicketUrl from it,
        /// so GeneratePDF must set it before that call.
        /// </summary>
        private FenbeNia.CompanyInformation CompanyInfo = null;
        private doc.BaseColor textColor = doc.BaseColor.BLACK;

        /// <summary>
        /// PDFVehicleScheduleTicketsReport26_2 Constructor
        /// </summary>
        /// <param name="paddingLeft">Left Padding in Document</param>
        /// <param name="paddingTop">Top Padding in Document</param>
        /// <param name="paddingRight">Right Padding in Document</param>
        /// <param name="paddingBottom">Bottom Padding in Document</param>
        public PDFVehicleScheduleTicketsReport26_2(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // iText's Document constructor takes its margins in the order left, right, top,
            // bottom, so the top and right arguments are passed in swapped positions here.
            PDFDocument = new doc.Document(doc.PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance registers the writer with the document, so content added after Open is
            // written into DocumentMemoryStream. It has to run before PDFDocument.Open in
            // GeneratePDF.
            pdfWrite = pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            CloseStream = closeWriterOpen;
            // When closeWriterOpen is true, closing the document also closes the MemoryStream.
            // When it is false, the stream stays open for the caller to read.
            pdfWrite.CloseStream = CloseStream;

        }

        /// <summary>
        ///     Generates GeneratePDF Report
        /// </summary>
        public MemoryStream GeneratePDF(List<JobItem> data, string user,FenbeNia.CompanyInformation compInfo)
        {
            // Must be assigned before GenerateReportData, which reads the ticket image URL from
            // it. A null compInfo fails there, inside that method's try block.
            CompanyInfo = compInfo;
            // Open Document
            PDFDocument.Open();
            // Any exception from layout reaches the caller of GeneratePDF before Close runs, so
            // the stream is returned only after a full successful pass.
            GenerateReportData(data, user);

            // Close Document, Save to Memory
            // A document with no pages cannot be closed, so an empty list gets one blank page.
            if (data.Count == 0)
            {
                PDFDocument.Add(new doc.Phrase(" "));
            }
            PDFDocument.Close();
            // Rewinding is done only when the stream is still open, because setting Position on a
            // closed MemoryStream throws. For example, with closeWriterOpen false the caller
            // receives the stream at position 0 and can read the whole PDF straight away.
            if (!CloseStream) { DocumentMemoryStream.Position = 0; }
            // Every call returns the same MemoryStream instance that was created in the
            // constructor.
            return DocumentMemoryStream;
        }

        /// <summary>
        ///     Generates GeneratePDF Report
        /// </summary>
        private void GenerateReportData(List<JobItem> data, string user)
        {
            // Any exception ends the loop early and is passed on to the caller.
            try
            {
                // The image is loaded once and the same object goes into the header table for
                // every job and for both copies on each page.
                var imgPhoto = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                var nFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 7, doc.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);

                foreach (var t in data)
                {
                    // Each job starts on its own page, so its boxes and text land together; iText
                    // skips this on the still empty first page.
                    PDFDocument.NewPage();

                    #region Main Table Square Stuff

                    // Create some drawing on the DirectContent instance of the PDFWriter PdfContentByte contb
                    pdf.PdfContentByte contb = pdfWrite.DirectContent;

                    // SaveState and RestoreState keep the 0.3-point line width and black stroke
                    // confined to this drawing, so later content is not affected.
                    contb.SaveState();
                    contb.SetLineWidth(0.3f);
                    contb.SetColorStroke(doc.BaseColor.BLACK);

                    // Coordinates are PDF points measured from the bottom-left corner, and an A4
                    // page is 595 by 842 points. This box spans x 10 to 585 and y 645 to 745, has
                    // a 20-point band at y 725 and is split into two columns at x 290. Its twin
                    // below sits exactly 425 points lower (745 − 425 = 320).
                    contb.MoveTo(10, 745);
                    contb.LineTo(585, 745);
                    contb.LineTo(585, 645);
                    contb.LineTo(10, 645);
                    contb.LineTo(10, 745);
                    contb.MoveTo(290, 745);
                    contb.LineTo(290, 645);
                    contb.MoveTo(10, 725);
                    contb.LineTo(585, 725);

                    contb.MoveTo(10, 320);
                    contb.LineTo(585, 320);
                    contb.LineTo(585, 220);
                    contb.LineTo(10, 220);
                    contb.LineTo(10, 320);
                    contb.MoveTo(290, 320);
                    contb.LineTo(290, 220);
                    contb.MoveTo(10, 300);
                    contb.LineTo(585, 300);

                    // This draws two stacked rows, 615 to 635 and 598 to 615, divided into three
                    // columns at x 125 and x 290. The lower-copy version, starting at y 210, is
                    // the same shape moved down 425 points.
                    contb.MoveTo(10, 635);
                    contb.LineTo(585, 635);
                    contb.LineTo(585, 615);
                    contb.LineTo(10, 615);
                    contb.LineTo(10, 635);
                    contb.MoveTo(10, 615);
                    contb.LineTo(10, 598);
                    contb.LineTo(585, 598);
                    contb.LineTo(585, 615);
                    contb.MoveTo(125, 635);
                    contb.LineTo(125, 598);
                    contb.MoveTo(290, 635);
                    contb.LineTo(290, 598);

                    contb.MoveTo(10, 210);
                    contb.LineTo(585, 210);
                    contb.LineTo(585, 190);
                    contb.LineTo(10, 190);
                    contb.LineTo(10, 210);
                    contb.MoveTo(10, 190);
                    contb.LineTo(10, 173);
                    contb.LineTo(585, 173);
                    contb.LineTo(585, 190);
                    contb.MoveTo(125, 210);
                    contb.LineTo(125, 173);
                    contb.MoveTo(290, 210);
                    contb.LineTo(290, 173);

                    // This box has no top edge of its own; it reuses the bottom edge (y 598) of
                    // the rows above and drops to y 543.
                    contb.MoveTo(10, 598);
                    contb.LineTo(10, 543);
                    contb.LineTo(585, 543);
                    contb.LineTo(585, 598);

                    // Only cash jobs get a divider at x 430, which separates a right-hand column
                    // for the Price, VAT and Total cells added later.
                    if (t.bIsCashJob)
                    {
                        contb.MoveTo(430, 598);
                        contb.LineTo(430, 543);
                    }

                    contb.MoveTo(10, 173);
                    contb.LineTo(10, 118);
                    contb.LineTo(585, 118);
                    contb.LineTo(585, 173);

                    if (t.bIsCashJob)
                    {
                        contb.MoveTo(430, 173);
                        contb.LineTo(430, 118);
                    }

                    // These strips are drawn wider than the other boxes, from x 5 to 590 instead
                    // of 10 to 585. Each is 15 points tall, at 485–500 for the top copy and 60–75
                    // for the bottom copy.
                    contb.MoveTo(5, 500);
                    contb.LineTo(590, 500);
                    contb.LineTo(590, 485);
                    contb.LineTo(5, 485);
                    contb.LineTo(5, 500);
                    contb.MoveTo(5, 75);
                    contb.LineTo(590, 75);
                    contb.LineTo(590, 60);
                    contb.LineTo(5, 60);
                    contb.LineTo(5, 75);

                    // This full-width line at y 421, about half of the 842-point page height,
                    // separates the upper and lower copies.
                    contb.MoveTo(0, 421);
                    contb.LineTo(595, 421);

                    // A single Stroke call paints every subpath built since SaveState, so all the
                    // segments above appear together.
                    contb.Stroke();
                    contb.RestoreState();
                    #endregion Main Table Square Stuff

                    #region Ticket Details

                    // SetWidths values are relative, so 20/40/20 gives the columns 25%, 50% and
                    // 25% of the table width. The three cells (date, image, ticket number) make up
                    // exactly one row.
                    pdf.PdfPTable tableHeading = CreateTable(new float[] { 20, 40, 20 }, 3, 0, "none");

                    tableHeading.SetWidths(new float[] { 20, 40, 20 });
                    tableHeading.DefaultCell.VerticalAlignment = doc.Rectangle.BOTTOM_BORDER;

                    var cellHeaderNo = new doc.Phrase("Date: " + t.Date, iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.BOLD, doc.BaseColor.BLACK));
                    tableHeading.AddCell(cellHeaderNo);

                    tableHeading.AddCell(imgPhoto);

                    var cellHeaderDate = new iTextSharp.text.Phrase("Ticket No: " + t.TicketNo, iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.BOLD, doc.BaseColor.BLACK));
                    tableHeading.AddCell(cellHeaderDate);

                    PDFDocument.Add(tableHeading);

                    // This 5-point blank paragraph spaces the header from the address table, and
                    // it is added again in the bottom copy.
                    doc.Paragraph _lineSpace = new doc.Paragraph(" ", iTextSharp.text.FontFactory.GetFont("Helvetica", 5, iTextSharp.text.Font.BOLD, doc.BaseColor.BLACK));
                    PDFDocument.Add(_lineSpace);

                    // The table has two columns, so its six cells form three rows: the two
                    // headings, the two address blocks, then an empty cell next to the SIC code.
                    pdf.PdfPTable accountTable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                    accountTable.SetWidths(new float[] { 50, 50 });

                    var cellHeaderAccAdd = new iTextSharp.text.Phrase("Account Address:", iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.BOLD, doc.BaseColor.BLACK));
                    accountTable.AddCell(cellHeaderAccAdd);

                    var cellHeaderSiteAdd = new iTextSharp.text.Phrase("Site Address:", iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.BOLD, doc.BaseColor.BLACK));
                    accountTable.AddCell(cellHeaderSiteAdd);

                    // Each of the first five parts is cut to at most 50 characters, and a null or
                    // empty part becomes an empty line. The postcode is never cut, and an empty
                    // postcode becomes a single space. Because the block always has six lines, a
                    // 60-character name shows only its first 50 and the line count does not
                    // change.
                    var cellHeaderAccAddVal = new iTextSharp.text.Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", !string.IsNullOrEmpty(t.AccountAddressName) ? (t.AccountAddressName.Length > 50 ? t.AccountAddressName.Substring(0, 50) : t.AccountAddressName) : "",
                        !string.IsNullOrEmpty(t.AccountAddressLine1) ? (t.AccountAddressLine1.Length > 50 ? t.AccountAddressLine1.Substring(0, 50) : t.AccountAddressLine1) : "",
                        !string.IsNullOrEmpty(t.AccountAddressLine2) ? (t.AccountAddressLine2.Length > 50 ? t.AccountAddressLine2.Substring(0, 50) : t.AccountAddressLine2) : "",
                        !string.IsNullOrEmpty(t.AccountAddressLine3) ? (t.AccountAddressLine3.Length > 50 ? t.AccountAddressLine3.Substring(0, 50) : t.AccountAddressLine3) : "",
                        !string.IsNullOrEmpty(t.AccountAddressLine4) ? (t.AccountAddressLine4.Length > 50 ? t.AccountAddressLine4.Substring(0, 50) : t.AccountAddressLine4) : "",
                        !string.IsNullOrEmpty(t.AccountAddressPostcode) ? t.AccountAddressPostcode : " "
                        ), iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.NORMAL, doc.BaseColor.BLACK));
                    accountTable.AddCell(cellHeaderAccAddVal);

                    // The site address is built the same way: five parts cut at 50 characters plus
                    // an uncut postcode, so it also has six lines and lines up beside the account
                    // address.
                    var cellHeaderSiteAddVal = new iTextSharp.text.Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", !string.IsNullOrEmpty(t.DeliveryAddressShort) ? (t.DeliveryAddressShort.Length > 50 ? t.DeliveryAddressShort.Substring(0, 50) : t.DeliveryAddressShort) : "",
                         !string.IsNullOrEmpty(t.DeliveryAddressLine1) ? (t.DeliveryAddressLine1.Length > 50 ? t.DeliveryAddressLine1.Substring(0, 50) : t.DeliveryAddressLine1) : "",
                         !string.IsNullOrEmpty(t.DeliveryAddressLine2) ? (t.DeliveryAddressLine2.Length > 50 ? t.DeliveryAddressLine2.Substring(0, 50) : t.DeliveryAddressLine2) : "",
                         !string.IsNullOrEmpty(t.DeliveryAddressLine3) ? (t.DeliveryAddressLine3.Length > 50 ? t.DeliveryAddressLine3.Substring(0, 50) : t.DeliveryAddressLine3) : "",
                         !string.IsNullOrEmpty(t.DeliveryAddressLine4) ? (t.DeliveryAddressLine4.Length > 50 ? t.DeliveryAddressLine4.Substring(0, 50) : t.DeliveryAddressLine4) : "",
                         !string.IsNullOrEmpty(t.DeliveryAddressPostcode) ? t.DeliveryAddressPostcode : " "), iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.NORMAL, doc.BaseColor.BLACK));
                    accountTable.AddCell(cellHeaderSiteAddVal);

                    // This empty cell fills the left column, which pushes the SIC code into the
                    // right column under the site address.
                    accountTable.AddCell(new iTextSharp.text.Phrase("", iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.NORMAL, doc.BaseColor.BLACK)));

                    var cellHeaderSICCode = new iTextSharp.text.Phrase("SIC Code: " + t.SicCode, iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.NORMAL, doc.BaseColor.BLACK));
                    accountTable.AddCell(cellHeaderSICCode);

                    PDFDocument.Add(accountTable);

                    doc.Paragraph _lineSpace2 = new doc.Paragraph(" ", iTextSharp.text.FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.NORMAL, doc.BaseColor.BLACK));
                    PDFDocument.Add(_lineSpace2);

                    #region Ticket Details Table

                    // Six cells in three columns make two rows: job, container and waste type on
                    // the first, then EWC, vehicle registration and nett weight on the second.
                    pdf.PdfPTable iHeaderTable1 = CreateTable(new float[] { 20, 30, 50 }, 5, 0, "none");

                    iHeaderTable1.SetWidths(new float[] { 20, 30, 50 });

                    var iJobHeaderVal = new iTextSharp.text.Phrase("Job: " + t.Type, iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.BOLD, doc.BaseColor.BLACK));
                    iHeaderTable1.AddCell(iJobHeaderVal);

                    var iContainerHeaderVal = new iTextSharp.text.Phrase("Container: " + t.Product, iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.BOLD, doc.BaseColor.BLACK));
                    iHeaderTable1.AddCell(iContainerHeaderVal);

                    // The test is on WasteTypeDescription, but the text printed is EwcDesc, cut to
                    // its first 45 characters. When WasteTypeDescription is null or empty, the
                    // label prints with no value.
                    var iWasteTypeHeaderVal = new iTextSharp.text.Phrase("Waste Type: " + (!string.IsNullOrEmpty(t.WasteTypeDescription) ? (t.EwcDesc.Length > 45 ? t.EwcDesc.Substring(0, 45) : t.EwcDesc.Substring(0, t.EwcDesc.Length)) : ""), iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.BOLD, doc.BaseColor.BLACK));
                    iHeaderTable1.AddCell(iWasteTypeHeaderVal);

                    // All spaces are removed from the EWC code, so "17 09 04" prints as "170904".
                    // A null code prints as an empty value.
                    var iEwcHeaderVal = new iTextSharp.text.Phrase("E.W.C: " + (t.EwcCode != null ? t.EwcCode.Replace(" ", "") : ""), iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.BOLD, doc.BaseColor.BLACK));
                    iHeaderTable1.AddCell(iEwcHeaderVal);


                    var iVehicleRegHeaderVal = new iTextSharp.text.Phrase("Vehicle Reg: " + t.Vehicle, iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.BOLD, doc.BaseColor.BLACK));
                    iHeaderTable1.AddCell(iVehicleRegHeaderVal);

                    // Only the label is printed here; no weight value is added to this cell.
                    var iNetWeightHeaderVal = new iTextSharp.text.Phrase("Nett Weight: ", iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.BOLD, doc.BaseColor.BLACK));
                    iHeaderTable1.AddCell(iNetWeightHeaderVal);


                    PDFDocument.Add(iHeaderTable1);

                    #endregion Ticket Details Table



                    #endregion Ticket Details

                    #region Comments and Prices

                    // Eight cells in a 75/25 table make four rows. The left column holds comments,
                    // notes and two disposal-site lines; the right column holds the money figures
                    // or blanks.
                    pdf.PdfPTable iCommentsPriceTable = CreateTable(new float[] { 75, 25 }, 2, 0, "none");

                    iCommentsPriceTable.SetWidths(new float[] { 75, 25 });

                    // Both branches add eight cells in the same order, so the table has the same
                    // shape either way. Non-cash jobs fill the right-hand column with single
                    // spaces instead of amounts.
                    if (t.bIsCashJob)
                    {
                        var iCommentsHeaderVal = new iTextSharp.text.Phrase(" Comments: " + t.ShortNotes, iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.NORMAL, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iCommentsHeaderVal);

                        // If PaymentGrossString is null or empty, "£0.00" is printed. Otherwise
                        // the string is inserted as given, because the C format specifier has no
                        // effect on a string argument.
                        var iPriceHeaderVal = new iTextSharp.text.Phrase("Price: " + (!string.IsNullOrEmpty(t.PaymentGrossString) ? string.Format("{0:C}", t.PaymentGrossString) : "£0.00"), iTextSharp.text.FontFactory.GetFont("Helvetica", 8, doc.Font.BOLD, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iPriceHeaderVal);

                        // Notes are cut to at most 85 characters, so a 100-character note shows
                        // only its first 85.
                        var iCommentsHeaderValFull = new iTextSharp.text.Phrase(t.Notes.Substring(0, t.Notes.Length <= 85 ? t.Notes.Length : 85), iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.NORMAL, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iCommentsHeaderValFull);

                        var iVatHeaderVal = new iTextSharp.text.Phrase("VAT: " + (!string.IsNullOrEmpty(t.PaymentVatString) ? string.Format("{0:C}", t.PaymentVatString) : "£0.00"), iTextSharp.text.FontFactory.GetFont("Helvetica", 8, doc.Font.BOLD, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iVatHeaderVal);

                        // A comma is added after OutletName only when the name is non-empty. So
                        // "Yard" and "Mill Road" give "Yard, Mill Road", while an empty name gives
                        // just "Mill Road".
                        var iDisposalSiteHeaderVal = new iTextSharp.text.Phrase(" Disposal Site: " + t.OutletName + (!string.IsNullOrEmpty(t.OutletName) ? ", " : "") + t.OutletAddressLine1, iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.NORMAL, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iDisposalSiteHeaderVal);

                        var iTotalHeaderVal = new iTextSharp.text.Phrase("Total: " + (!string.IsNullOrEmpty(t.PaymentNetString) ? string.Format("{0:C}", t.PaymentNetString) : "£0.00"), iTextSharp.text.FontFactory.GetFont("Helvetica", 8, doc.Font.BOLD, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iTotalHeaderVal);

                        var iDisposalSiteHeaderValFull = new iTextSharp.text.Phrase("    " + t.OutletAddressLine2 + (!string.IsNullOrEmpty(t.OutletAddressLine2) ? ", " : "") + t.OutletAddressLine3 + (!string.IsNullOrEmpty(t.OutletAddressLine3) ? ", " : "") + t.OutletAddressTown + (!string.IsNullOrEmpty(t.OutletAddressTown) ? ", " : "") + t.OutletAddressPostcode + (!string.IsNullOrEmpty(t.OutletAddressPostcode) ? ", " : "") + t.OutletWasteCode, iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.NORMAL, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iDisposalSiteHeaderValFull);

                        // This empty cell completes the fourth row, so the table has no unfilled
                        // cell position.
                        var iTotalHeaderValNull = new iTextSharp.text.Phrase("", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, doc.Font.BOLD, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iTotalHeaderValNull);
                    }
                    else
                    {
                        var iCommentsHeaderVal = new iTextSharp.text.Phrase(" Comments: " + t.ShortNotes, iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.NORMAL, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iCommentsHeaderVal);

                        var iPriceHeaderVal = new iTextSharp.text.Phrase(" ", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, doc.Font.BOLD, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iPriceHeaderVal);

                        var iCommentsHeaderValFull = new iTextSharp.text.Phrase(t.Notes.Substring(0, t.Notes.Length <= 85 ? t.Notes.Length : 85), iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.NORMAL, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iCommentsHeaderValFull);

                        var iVatHeaderVal = new iTextSharp.text.Phrase(" ", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, doc.Font.BOLD, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iVatHeaderVal);

                        var iDisposalSiteHeaderVal = new iTextSharp.text.Phrase(" Disposal Site: " + t.OutletName + (!string.IsNullOrEmpty(t.OutletName) ? ", " : "") + t.OutletAddressLine1, iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.NORMAL, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iDisposalSiteHeaderVal);

                        var iTotalHeaderVal = new iTextSharp.text.Phrase(" ", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, doc.Font.BOLD, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iTotalHeaderVal);

                        // The same address joining as in the cash branch, so the disposal-site
                        // text is identical for both kinds of job.
                        var iDisposalSiteHeaderValFull = new iTextSharp.text.Phrase("    " + t.OutletAddressLine2 + (!string.IsNullOrEmpty(t.OutletAddressLine2) ? ", " : "") + t.OutletAddressLine3 + (!string.IsNullOrEmpty(t.OutletAddressLine3) ? ", " : "") + t.OutletAddressTown + (!string.IsNullOrEmpty(t.OutletAddressTown) ? ", " : "") + t.OutletAddressPostcode + (!string.IsNullOrEmpty(t.OutletAddressPostcode) ? ", " : "") + t.OutletWasteCode, iTextSharp.text.FontFactory.GetFont("Helvetica", 9, doc.Font.NORMAL, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iDisposalSiteHeaderValFull);

                        var iTotalHeaderValNull = new iTextSharp.text.Phrase(" ", iTextSharp.text.FontFactory.GetFont("Helvetica", 8, doc.Font.BOLD, doc.BaseColor.BLACK));
                        iCommentsPriceTable.AddCell(iTotalHeaderValNull);
                    }

                    PDFDocument.Add(iCommentsPriceTable);

                    #endregion Comments and Prices

                    #region Footer

                    doc.Paragraph _pFooter = new doc.Paragraph("We confirm that we have fulfilled our duty to apply the waste hierarchy as required by Regulation 12 of the Waste (England and Wales) Regulations 2011", doc.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, doc.BaseColor.BLACK));
                    PDFDocument.Add(_pFooter);

                    // Its two cells form one row; the signature and name phrases have no font set,
                    // so they use the phrase default.
                    pdf.PdfPTable inTable1 = CreateTable(new float[] { 50, 50 }, 5, 0, "none");

                    inTable1.SetWidths(new float[] { 50, 50 });


                    var iCustomerSigHeaderVal = new iTextSharp.text.Phrase("Customer Signature: ............................................");
                    inTable1.AddCell(iCustomerSigHeaderVal);

                    var iPrintHeaderVal = new iTextSharp.text.Phrase("Print Name: ....................................................");
                    inTable1.AddCell(iPrintHeaderVal);

                    PDFDocument.Add(inTable1);

                    doc.Paragraph _pFooter2 = new doc.Paragraph("Kestrel is unable to accept - Asbestos, Fridges, Freezers, Tyres, Liquids, Chemicals, Materials Deemed as Hazardous to Health", doc.FontFactory.GetFont("Helvetica", 9, iTextSharp.text.Font.BOLD, doc.BaseColor.BLACK));
                    PDFDocument.Add(_pFooter2);

                    doc.Paragraph _pFooter2space = new doc.Paragraph(" ", doc.FontFactory.GetFont("Helvetica", 4, iTextSharp.text.Font.BOLD, doc.BaseColor.BLACK));
                    PDFDocument.Add(_pFooter2space);

                    doc.Paragraph _pFooter3 = new doc.Paragraph("Kestrel Holdings Limited, 1 Sample Lane, Sampleton, Sampleshire, SA1 1AA  T: 00000 000000  F: 00000 000001  E: bookings@kestrel.example  W: www.kestrel.example", doc.FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.BOLD, doc.BaseColor.BLACK));
                    PDFDocument.Add(_pFooter3);

                    // The Waste Carriers Licence printed depends on the job's vehicle: when
                    // VehicleInternal is false the supplier's licence is shown, and otherwise the
                    // fixed value in this string.
                    doc.Paragraph _pFooter4 = new doc.Paragraph("Operators Licence No: OB0000000  Waste Carriers Licence: " + (!t.VehicleInternal ? t.SupplierWasteCarrierLicence : "CB/XX0000XX") + "  VAT Registration No.000000000", doc.FontFactory.GetFont("Helvetica", 7, iTextSharp.text.Font.BOLD, doc.BaseColor.BLACK));
                    PDFDocument.Add(_pFooter4);

                    #endregion Footer

                    #region Bottom Part

                    // Five of these 9-point blank lines, added in a row, move the flowing text
                    // down into the lower half of the page for the second copy.
                    doc.Paragraph _spacer = new doc.Paragraph(" ", doc.FontFactory.GetFont("Helvetica", 9, iTextSharp.text.Font.BOLD, doc.BaseColor.BLACK));
                    _spacer.Font = doc.FontFactory.GetFont("Helvetica", 9, iTextSharp.text.Font.BOLD, doc.BaseColor.BLACK);

                    PDFDocument.Add(_spacer);
                    PDFDocument.Add(_spacer);
                    PDFDocument.Add(_spacer);
                    PDFDocument.Add(_spacer);
                    PDFDocument.Add(_spacer);

                    // The same table and paragraph objects are added a second time, and iText lays
                    // each one out again at the current position. Any change to an element in the
                    // top copy therefore also changes the bottom copy.
                    PDFDocument.Add(tableHeading);

                    PDFDocument.Add(_lineSpace);

                    PDFDocument.Add(accountTable);

                    PDFDocument.Add(_lineSpace2);

                    PDFDocument.Add(iHeaderTable1);

                    PDFDocument.Add(iCommentsPriceTable);

                    PDFDocument.Add(_pFooter);

                    PDFDocument.Add(inTable1);

                    PDFDocument.Add(_pFooter2);
                    PDFDocument.Add(_pFooter2space);
                    PDFDocument.Add(_pFooter3);

                    PDFDocument.Add(_pFooter4);

                    #endregion Bottom Part

                }
            }
            catch (Exception ex)
            {
                var m = ex.Message;
                // A bare throw rethrows the same exception with its original stack trace, so
                // GeneratePDF's caller receives the original error.
                throw;
            }
        }
    }
}
