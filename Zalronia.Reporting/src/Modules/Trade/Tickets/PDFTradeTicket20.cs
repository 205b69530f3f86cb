/*
 * Renders a list of trade job records into an A4 PDF held in a memory stream, one ticket block per
 * record. The constructor builds the document, the writer and the page-event hook. GeneratePDF
 * then opens the document, lets GenerateReportData append each record's tables in order, closes
 * the document and returns the stream. Per record, the tables are: date and logo, account and
 * delivery addresses, vehicle details, waste summary, a fixed declaration, optional signatures,
 * and optional photos on a fresh page. Records share one page flow, so only the photo section
 * forces a new page, and a footer is drawn as each page ends.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using FenbeNia;
using static FenbeNia.Modules.Trade.TradeHelper;

namespace Zalronia.Reporting.Modules.Trade.Tickets
{
    public class PDFTradeTicket20 : PDFBase
    {
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream; GeneratePDF reads its current page
        /// number, and its CloseStream flag decides whether closing the document also closes the
        /// memory stream.
        /// </summary>
        private PdfWriter pdfWrite;

        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Source of the ticket logo URL; it is dereferenced without a null check in
        /// GenerateReportData, so a non-null value is a precondition for GeneratePDF.
        /// </summary>
        CompanyInformation CompanyInfo = null;
        /// <summary>
        /// The caller passes margins as left, top, right, bottom; the Document constructor takes
        /// left, right, top, bottom, so the arguments are reordered below.
        /// </summary>
        public PDFTradeTicket20(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation companyInfo)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            CompanyInfo = companyInfo;
             
            //Get an instance of the pdf writer which to save the file to a specific stream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Hooks the nested event class so that every finished page gets the footer drawn by
            // RenderFooter.
            pdfWrite.PageEvent = new itsEvents();
            // The flag is kept on the instance as well as on the writer, because GeneratePDF later
            // checks it to decide whether the stream can still be rewound.
            CloseStream = closeWriterOpen;

            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// The document must have been built by the constructor and is opened and closed here, so
        /// the same instance produces one PDF; the returned stream is the one the writer wrote
        /// into.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<TradeJobDetails> data)
        {
            ReportTitle = reportTitle;

            PDFDocument.Open();

            GenerateReportData(data);
            // A document with no content on its first page cannot be closed, so that page is kept.
            if (pdfWrite.CurrentPageNumber == 1)
                pdfWrite.PageEmpty = false;

            PDFDocument.Close();

            // With CloseStream true the writer has already closed the stream on Close, and setting
            // Position would fail; otherwise rewinding lets the caller read from the first byte.
            if (CloseStream == false)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<TradeJobDetails> data)
        {
            try
            {
            
                Font smallFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                Font smallFontBold = FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK);

                // The logo is loaded once and the same image is placed in every ticket, rather
                // than being fetched per record.
                Image _globalLogoImage = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                foreach (var ld in data)
                {
                    // Widths 20:40 give the first column one third of the table width; the four
                    // cells added below fill two rows, date plus blank, then logo plus blank.
                    PdfPTable DotTicket = CreateTable(new float[] { 20, 40 }, 4f, 1f, "black");
                    DotTicket.SetWidths(new float[] { 20, 40 });

                    DotTicket.AddCell(new Phrase("Date: " + ld.Date, smallFontBold));
                    DotTicket.AddCell(new Phrase("", smallFontBold));
                    DotTicket.AddCell(_globalLogoImage);
                    DotTicket.AddCell(new Phrase("", smallFontBold));

                    // Rows[0] exists only because both cells of the first row have been added; the
                    // date cell loses its bottom border so it merges visually with the logo below.
                    var cells = DotTicket.Rows[0].GetCells();
                    cells[0].BorderWidthBottom = 0f;
                    cells[0].BorderWidthRight = 1f;

                    cells[1].BorderWidth = 0f;

                    PDFDocument.Add(DotTicket);


                    // Account and Delivery Section
                    List<string> accountAddressLines = new List<string>();
                    // The name is trimmed before the emptiness test, but address lines are tested
                    // untrimmed, so a whitespace-only line still adds an empty entry and shifts
                    // later lines down.
                    if ((ld.AccountName ?? "").Trim().Length > 0) accountAddressLines.Add((ld.AccountName).Trim());
                    if ((ld.AccountAddressLine1 ?? "").Length > 0) accountAddressLines.Add((ld.AccountAddressLine1).Trim());
                    if ((ld.AccountAddressLine2 ?? "").Length > 0) accountAddressLines.Add((ld.AccountAddressLine2).Trim());
                    if ((ld.AccountAddressLine3 ?? "").Length > 0) accountAddressLines.Add((ld.AccountAddressLine3).Trim());
                    if ((ld.AccountAddressLine4 ?? "").Length > 0) accountAddressLines.Add((ld.AccountAddressLine4).Trim());
                    if ((ld.AccountAddressPostcode ?? "").Length > 0) accountAddressLines.Add((ld.AccountAddressPostcode).Trim());

                    // At most six entries can be collected (name, four lines, postcode), and the
                    // format below reads indexes 0 to 5, so padding with blanks guarantees those
                    // indexes exist; e.g. name plus postcode gives two entries and four blanks.
                    while (accountAddressLines.Count < 6)
                    {
                        accountAddressLines.Add("");
                    }

                    PdfPTable DotTicket2 = CreateTable(new float[] { 88, 88 }, 4f, 1f, "black"); ;
                    DotTicket2.SetWidths(new float[] { 88, 88 });

                    DotTicket2.AddCell(new Phrase("Account Address:", smallFontBold));
                    DotTicket2.AddCell(new Phrase("Delivery Address:", smallFontBold));

                    // Two columns of 88 each; row 0 holds the two headings and row 1 the account
                    // and delivery blocks, each written as one newline-separated phrase.
                    DotTicket2.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}", accountAddressLines[0], accountAddressLines[1], accountAddressLines[2], accountAddressLines[3], accountAddressLines[4], accountAddressLines[5]), smallFont));

                    var cells2 = DotTicket2.Rows[0].GetCells();
                    cells2[0].BorderWidthBottom = 0f;
                    cells2[0].BorderWidthRight = 0f;

                    cells2[1].BorderWidthLeft = 1f;
                    cells2[1].BorderWidthBottom = 0f;


                    // Up to seven entries are possible here (number, name, four lines, postcode),
                    // one more than the account block, which is why the padding target and format
                    // below use seven slots.
                    List<string> deliveryAddressLines = new List<string>();
                    if ((ld.DelliveryAddressNo ?? "").Trim().Length > 0) deliveryAddressLines.Add((ld.DelliveryAddressNo).Trim());
                    if ((ld.DeliveryAddressName ?? "").Trim().Length > 0) deliveryAddressLines.Add((ld.DeliveryAddressName).Trim());
                    if ((ld.DeliveryAddressLine1 ?? "").Length > 0) deliveryAddressLines.Add((ld.DeliveryAddressLine1).Trim());
                    if ((ld.DeliveryAddressLine2 ?? "").Length > 0) deliveryAddressLines.Add((ld.DeliveryAddressLine2).Trim());
                    if ((ld.DeliveryAddressLine3 ?? "").Length > 0) deliveryAddressLines.Add((ld.DeliveryAddressLine3).Trim());
                    if ((ld.DeliveryAddressLine4 ?? "").Length > 0) deliveryAddressLines.Add((ld.DeliveryAddressLine4).Trim());
                    if ((ld.DeliveryAddressPostcode ?? "").Length > 0) deliveryAddressLines.Add((ld.DeliveryAddressPostcode).Trim());

                    while (deliveryAddressLines.Count < 7)
                    {
                        deliveryAddressLines.Add("");
                    }

                    DotTicket2.AddCell(new Phrase(String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", deliveryAddressLines[0], deliveryAddressLines[1], deliveryAddressLines[2], deliveryAddressLines[3], deliveryAddressLines[4], deliveryAddressLines[5], deliveryAddressLines[6]), smallFont));

                    // Rows[1] is only available after the delivery cell completes the second row,
                    // so these border tweaks must stay after that AddCell; moving them earlier
                    // would index a row that does not exist yet.
                    var cells3 = DotTicket2.Rows[1].GetCells();

                    cells3[0].BorderWidthTop = 0f;
                    cells3[0].BorderWidthRight = 0f;

                    cells3[1].BorderWidthLeft = 1f;
                    cells3[1].BorderWidthTop = 0f;

                    PDFDocument.Add(DotTicket2);


                    // Vehicle Section
                    PdfPTable DotTicket3 = CreateTable(new float[] { 44, 44, 44, 44 }, 4f, 0f, "black");
                    DotTicket3.SetWidths(new float[] { 44, 44, 44, 44 });

                    // Each of the four labels is concatenated with the raw value, so a null value
                    // prints just the label.
                    DotTicket3.AddCell(new Phrase("Vehicle: " + ld.Vehicle, smallFont));
                    DotTicket3.AddCell(new Phrase("Driver: " + ld.Driver, smallFont));
                    DotTicket3.AddCell(new Phrase("Round: " + ld.Round, smallFont));
                    DotTicket3.AddCell(new Phrase("Customer Order No: " + ld.CustomerOrderNo, smallFont));

                    var cells4 = DotTicket3.Rows[0].GetCells();

                    // All four cells get a fixed 24-point height and a left border, giving
                    // vertical dividers; the right edge of the row is closed by the last cell
                    // below.
                    for (int x = 0; x < 4; x++)
                    {
                        cells4[x].FixedHeight = 24f;
                        cells4[x].VerticalAlignment = Element.ALIGN_MIDDLE;
                        cells4[x].BorderWidthLeft = 1f;
                    }

                    // Cell 3 gets both side borders so the row's right edge is closed; cell 2's
                    // right border is cleared because cell 3's left border already draws that
                    // divider.
                    cells4[2].BorderWidthRight = 0f;
                    cells4[3].BorderWidthLeft = 1f;
                    cells4[3].BorderWidthRight = 1f;

                    PDFDocument.Add(DotTicket3);


                    // Waste Summary
                    PdfPTable DotTicket4 = CreateTable(new float[] { 11, 11, 11, 11, 11, 11, 11, 11 }, 1f, 1f, "black");
                    // Eight equal columns for the waste summary; the header row is built with
                    // AddCell, while job rows are appended directly to Rows further down.
                    DotTicket4.SetWidths(new float[] { 11, 11, 11, 11, 11, 11, 11, 11 });

                    DotTicket4.AddCell(new Phrase("Waste Type", smallFont));
                    DotTicket4.AddCell(new Phrase("EWC", smallFont));
                    DotTicket4.AddCell(new Phrase("Product", smallFont));
                    DotTicket4.AddCell(new Phrase("Lift Weight", smallFont));
                    DotTicket4.AddCell(new Phrase("Permitted Weight", smallFont));
                    DotTicket4.AddCell(new Phrase("Excess Weight", smallFont));
                    DotTicket4.AddCell(new Phrase("Exception", smallFont));
                    DotTicket4.AddCell(new Phrase("Complete Time", smallFont));

                    // Header cells keep only left borders and no bottom; the top border of each
                    // job row draws the line beneath them, and cell 7 gets a right border to close
                    // the box.
                    var cells5 = DotTicket4.Rows[0].GetCells();
                    for (int x = 0; x < 8; x++)
                    {
                        cells5[x].HorizontalAlignment = Element.ALIGN_CENTER;
                        cells5[x].VerticalAlignment = Element.ALIGN_MIDDLE;
                        cells5[x].BorderWidthLeft = 1f;
                        cells5[x].BorderWidthRight = 0f;
                        cells5[x].BorderWidthBottom = 0f;                        
                        cells5[x].FixedHeight = 22f;
                    }

                    cells5[7].BorderWidthRight = 1f;

                    // With a null job list the whole waste table, header included, is skipped; an
                    // empty list still adds the table with only its header row.
                    if (ld.TradeJobList != null)
                    {
                        int jobCount = 1;
                        foreach (var job in ld.TradeJobList)
                        {

                            // jobCount runs from 1, so this branch covers every job except the
                            // last; these rows leave Permitted Weight and Excess Weight blank, and
                            // only the final row prints those two figures.
                            if (jobCount < ld.TradeJobList.Count)
                            {
                                PdfPCell[] TradeJobCell = new[] { 
                            new PdfPCell(new Phrase(job.WastType, smallFont)),
                            new PdfPCell(new Phrase(job.EWC, smallFont)), 
                            new PdfPCell(new Phrase(job.Product, smallFont)), 
                            new PdfPCell(new Phrase(job.LiftWeight.HasValue ? job.LiftWeight.Value.ToString("0.0") : "0.0", smallFont)), 
                            new PdfPCell(new Phrase(" ", smallFont)),
                            new PdfPCell(new Phrase(" ", smallFont)),                 
                            new PdfPCell(new Phrase(job.ExceptionType, smallFont)), 
                            new PdfPCell(new Phrase(job.Lifted ? job.MobileCompleteTime.ToString() : "", smallFont))
                        };

                                for (int x = 0; x < 8; x++)
                                {
                                    TradeJobCell[x].HorizontalAlignment = Element.ALIGN_CENTER;
                                    TradeJobCell[x].VerticalAlignment = Element.ALIGN_MIDDLE;
                                    TradeJobCell[x].BorderWidthLeft = 1f;
                                    TradeJobCell[x].BorderWidthRight = 0f;
                                    TradeJobCell[x].BorderWidthTop = 1f;
                                    TradeJobCell[x].BorderWidthBottom = 0f;
                                    TradeJobCell[x].FixedHeight = 22f;

                                    if (jobCount == ld.TradeJobList.Count)
                                    {
                                        TradeJobCell[x].BorderWidthBottom = 1f;
                                    }
                                }

                                TradeJobCell[7].BorderWidthRight = 1f;

                                // Rows built from a cell array and appended straight to Rows
                                // bypass AddCell, so each array must hold exactly eight cells to
                                // match the column count.
                                PdfPRow row = new PdfPRow(TradeJobCell);

                                DotTicket4.Rows.Add(row);
                             }
                             else
                             {
                                 // Final job row: weights use format "0.0", so 12.34 prints "12.3"
                                 // and a missing value prints "0.0"; its bottom border closes the
                                 // table.
                                 PdfPCell[] TradeJobCell = new[] { 
                            new PdfPCell(new Phrase(job.WastType, smallFont)),
                            new PdfPCell(new Phrase(job.EWC, smallFont)), 
                            new PdfPCell(new Phrase(job.Product, smallFont)), 
                            new PdfPCell(new Phrase(job.LiftWeight.HasValue ? job.LiftWeight.Value.ToString("0.0") : "0.0", smallFont)), 
                            new PdfPCell(new Phrase(job.PermittedWeight.HasValue ? job.PermittedWeight.Value.ToString("0.0") : "0.0", smallFont)), 
                            new PdfPCell(new Phrase(job.ExcessWeight.HasValue ? job.ExcessWeight.Value.ToString("0.0") : "0.0", smallFont)), 
                            new PdfPCell(new Phrase(job.ExceptionType, smallFont)), 
                            new PdfPCell(new Phrase(job.Lifted ? job.MobileCompleteTime.ToString() : "", smallFont))
                        };

                                for (int x = 0; x < 8; x++)
                                {
                                    TradeJobCell[x].HorizontalAlignment = Element.ALIGN_CENTER;
                                    TradeJobCell[x].VerticalAlignment = Element.ALIGN_MIDDLE;
                                    TradeJobCell[x].BorderWidthLeft = 1f;
                                    TradeJobCell[x].BorderWidthRight = 0f;                                    
                                    TradeJobCell[x].BorderWidthBottom = 1f;                                    
                                    TradeJobCell[x].FixedHeight = 22f;

                                    if (jobCount == ld.TradeJobList.Count)
                                    {
                                        TradeJobCell[x].BorderWidthBottom = 1f;
                                    }
                                }

                                TradeJobCell[7].BorderWidthRight = 1f;

                                PdfPRow row = new PdfPRow(TradeJobCell);

                                DotTicket4.Rows.Add(row);
                             }
                            // The counter is incremented after the row is added, so it equals the
                            // list Count only while the last job is being processed.
                            jobCount++;
                        }
                        // The table is added only after all rows are appended, so the header and
                        // every job row are laid out together.
                        PDFDocument.Add(DotTicket4);
                    }

                    // A single full-width, borderless cell holding the fixed declaration text,
                    // added for every record whether or not jobs exist.
                    PdfPTable DotTicket5 = CreateTable(new float[] { 100 }, 4f, 0f, "none");

                    DotTicket5.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", smallFont));
                    PDFDocument.Add(DotTicket5);

                    //Signatures
                    if (ld.PdfSignature1 != null || ld.PdfSignature2 != null)
                    {
                        // The signature table appears only if at least one signature exists; two
                        // heading cells form the first row and the images form the second.
                        PdfPTable DotTicket6 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                        DotTicket6.SetWidths(new float[] { 50, 50 });

                        DotTicket6.AddCell(new Phrase("Signature 1: ", smallFont));
                        DotTicket6.AddCell(new Phrase("Signature 2: ", smallFont));

                        // A missing signature is replaced by an empty phrase so the second row
                        // still has two cells and is rendered.
                        if (ld.PdfSignature1 != null)
                            DotTicket6.AddCell(Image.GetInstance(ld.PdfSignature1, ImageFormat.Png));
                        else
                            DotTicket6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                        if (ld.PdfSignature2 != null)
                            DotTicket6.AddCell(Image.GetInstance(ld.PdfSignature2, ImageFormat.Png));
                        else
                            DotTicket6.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                        PDFDocument.Add(DotTicket6);
                        PDFDocument.Add(new Paragraph(" "));
                    }

                    if (ld.PhotosListRaw != null && ld.PhotosListRaw.Count > 0)
                    {
                        // Photos always start on a new page, after the signature section of the
                        // same record.
                        PDFDocument.NewPage();
                        PdfPTable DotTicket7 = CreateTable(new float[] { 50, 50 }, 4f, 0f, "none");
                        DotTicket7.SetWidths(new float[] { 50, 50 });

                        DotTicket7.AddCell(new Phrase("Photos: ", smallFont));
                        DotTicket7.AddCell(new Phrase(" ", smallFont));


                        foreach (var photo in ld.PhotosListRaw)
                        {
                            Image img = Image.GetInstance(photo);
                            // Each photo is drawn at half its natural size before being placed in
                            // a two-column grid.
                            img.ScalePercent(50);
                            DotTicket7.AddCell(img);
                        }

                        // Incomplete table rows are not rendered, so an odd photo count gets an
                        // empty filler cell; e.g. three photos fill one row and leave one cell,
                        // which the filler completes.
                        if (ld.PhotosListRaw.Count % 2 != 0) DotTicket7.AddCell("");
                        
                        PDFDocument.Add(DotTicket7);
                        // The blank paragraph adds vertical space before the next record's ticket
                        // begins on the same page flow.
                        PDFDocument.Add(new Paragraph(" "));

                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #region Helpers
        /// <summary>
        /// Page-event hook registered in the constructor; only the end-of-page event does work.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {

            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // Called once per page as it finishes, including the last page when the document
                // is closed.
                RenderFooter(document, writer);
            }
        }
        #endregion
    }
}
