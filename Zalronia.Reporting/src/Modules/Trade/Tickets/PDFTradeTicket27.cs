/*
 * Renders trade job records into an in-memory A4 PDF laid out as trade waste tickets. The
 * constructor binds document, stream, writer and footer event, and GeneratePDF opens, fills and
 * closes the document. For each job, GenerateReportData stacks tables: logo and title, date,
 * account and delivery addresses, vehicle details, a grid of the job's individual lifts,
 * registration lines, a declaration and signatures. Photos follow on a fresh page when there are
 * any. Borders are adjusted cell by cell after each row is complete, so adjacent tables join up
 * into one outlined form.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using static FenbeNia.Modules.Trade.TradeHelper;
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Trade.Tickets
{
    public class PDFTradeTicket27 : PDFBase
    {
        /// <summary>
        /// Writer bound to the document and the stream; GeneratePDF checks its page state before
        /// closing.
        /// </summary>
        PdfWriter pdfWrite;
        iTextSharp.text.BaseColor textColor = iTextSharp.text.BaseColor.BLACK;
        /// <summary>
        /// Source of the header image URL; it must be non-null when GeneratePDF runs.
        /// </summary>
        FenbeNia.CompanyInformation CompanyInfo = null;
        public PDFTradeTicket27(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation companyInfo)
        {

            // Document takes margins as left, right, top, bottom, hence the reordered arguments.
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            CompanyInfo = companyInfo;
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // True makes the writer close DocumentMemoryStream on Close; false keeps the stream
            // open so GeneratePDF can rewind it for reading.
            pdfWrite.CloseStream = CloseStream;
        }
        /// <summary>
        /// Call it once after construction; an empty list still produces a single page because of
        /// the page-empty override.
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

            if (!CloseStream)
            {
                // Rewinds only while the stream is open, since setting Position on a closed
                // MemoryStream throws.
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Jobs are rendered in list order. An exception stops the remaining jobs and is passed on
        /// to the caller.
        /// </summary>
        private void GenerateReportData(List<TradeJobDetails> data)
        {
            try
            {
                // Sets the fonts used below: 7-point regular for body text, 9-point bold for
                // headings and 10-point bold for the ticket title.
                Font acctdetailsfont = FontFactory.GetFont(FontFactory.HELVETICA, 7f, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
                Font ticketdetailsfont = FontFactory.GetFont(FontFactory.HELVETICA, 9f, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
                Font tradeWasteTicketFont = FontFactory.GetFont(FontFactory.HELVETICA, 10f, iTextSharp.text.Font.BOLD, BaseColor.BLACK);//TRADE WASTE TICKET


                var ticketHeaderimage = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);

                Image jpg1 = ticketHeaderimage;

                // jpg1 and jpg11 refer to the same image object, so scaling it to 50% happens once
                // and applies to the header of every ticket.
                Image jpg11 = jpg1;
                jpg11.ScalePercent(50f);

                // No page break is forced between tickets, so the next job's logo follows on the
                // current page unless the photo block has already started a new one.
                foreach (var item in data)
                {

                    //render image
                    PdfPTable headerTable = CreateTable(new float[] { 2F }, 0, 0, "black");
                    // Set on every pass, but always on the same shared image and with the same
                    // value.
                    jpg11.WidthPercentage = 40;
                    PdfPCell imgTable = new PdfPCell();
                    imgTable.AddElement(jpg11);
                    // The large left padding shifts the logo to the right within the full-width
                    // cell.
                    imgTable.PaddingLeft = 200f;
                    imgTable.HorizontalAlignment = Element.ALIGN_CENTER;
                    headerTable.AddCell(imgTable);
                    // GetCells works here because one AddCell completes the first row of a
                    // one-column table. The final assignment zeroes every side, which leaves the
                    // logo unframed.
                    var tcell = headerTable.Rows[0].GetCells();
                    tcell[0].BorderWidthBottom = 0;
                    tcell[0].BorderWidthRight = 0;
                    tcell[0].BorderWidth = 0;
                    tcell[0].HorizontalAlignment = Element.ALIGN_CENTER;
                    //end

                    PDFDocument.Add(headerTable);
                    PdfPTable headerTable2 = CreateTable(new float[] { 24F, 40F }, 4, 0, "none");
                    headerTable2.AddCell(new Phrase(" ", ticketdetailsfont));
                    headerTable2.AddCell(new Phrase(" ", ticketdetailsfont));
                    headerTable2.AddCell(new Phrase(" ", ticketdetailsfont));
                    // In this two-column table the fourth cell places the title in the right-hand
                    // column of the second row, below a blank spacer row.
                    headerTable2.AddCell(new Phrase("TRADE WASTE TICKET", tradeWasteTicketFont));
                    var headercell = headerTable2.Rows[1].GetCells();
                    PDFDocument.Add(headerTable2);
                    // One-column table of two blank lines, used only as vertical space before the
                    // bordered form.
                    PdfPTable headerTable3 = CreateTable(new float[] { 100F }, 4, 0, "none");
                    headerTable3.AddCell(new Phrase(" ", acctdetailsfont));
                    headerTable3.AddCell(new Phrase(" ", acctdetailsfont));
                    PDFDocument.Add(headerTable3);

                    PdfPTable innerheaderTable = CreateTable(new float[] { 20F, 40F }, 4, 1, "black");
                    innerheaderTable.SetWidths(new float[] { 20, 40 });
                    innerheaderTable.AddCell(new Phrase("Date: " + item.Date, ticketdetailsfont));
                    innerheaderTable.AddCell(new Phrase("", ticketdetailsfont));
                    // The date cell keeps a right border and drops its bottom border, while the
                    // blank cell gets no border at all, so the date box opens onto the address
                    // table below.
                    var headerRow = innerheaderTable.Rows[0].GetCells();
                    headerRow[0].BorderWidthBottom = 0;
                    headerRow[0].BorderWidthRight = 1;
                    headerRow[1].BorderWidth = 0;
                    PDFDocument.Add(innerheaderTable);

                    // Collects only non-empty account lines so the printed address has no gaps.
                    // The name is tested after trimming, but the other lines are tested untrimmed,
                    // so a line of spaces passes and becomes an empty entry.
                    List<string> AccountAddress = new List<string>();
                    if ((item.AccountName ?? "").Trim().Length > 0)
                        AccountAddress.Add(item.AccountName.Trim());
                    if ((item.AccountAddressLine1 ?? "").Length > 0)
                        AccountAddress.Add(item.AccountAddressLine1.Trim());
                    if ((item.AccountAddressLine2 ?? "").Length > 0)
                        AccountAddress.Add(item.AccountAddressLine2.Trim());
                    if ((item.AccountAddressLine3 ?? "").Length > 0)
                        AccountAddress.Add(item.AccountAddressLine3.Trim());
                    if ((item.AccountAddressLine4 ?? "").Length > 0)
                        AccountAddress.Add(item.AccountAddressLine4.Trim());
                    if ((item.AccountAddressPostcode ?? "").Length > 0)
                        AccountAddress.Add(item.AccountAddressPostcode.Trim());

                    // Six fields give at most six entries, and padding keeps indexes 0 to 5 valid
                    // with the cell fixed at six lines. For example, a name and postcode alone
                    // give [name, postcode, "", "", "", ""].
                    while (AccountAddress.Count < 6)
                        AccountAddress.Add("");
                    // Row 0 holds the two headings and row 1 the two addresses. Removing the
                    // borders between those rows makes each column read as one box, with a 1-point
                    // divider between the columns.
                    PdfPTable headerTable1 = CreateTable(new float[] { 88F, 88F }, 4, 1, "black");
                    headerTable1.SetWidths(new float[] { 88, 88 });
                    headerTable1.AddCell(new Phrase("Account Address:", ticketdetailsfont));
                    headerTable1.AddCell(new Phrase("Delivery Address:", ticketdetailsfont));
                    headerTable1.AddCell(new Phrase($"{AccountAddress[0]}\n{AccountAddress[1]}\n{AccountAddress[2]}\n{AccountAddress[3]}\n{AccountAddress[4]}\n{AccountAddress[5]}", acctdetailsfont));
                    // Read after the third cell is added, when row 0 is complete and row 1 is not;
                    // row 1 can be adjusted only after the delivery address cell is added.
                    var headerCells = headerTable1.Rows[0].GetCells();
                    headerCells[0].BorderWidthBottom = 0;
                    headerCells[0].BorderWidthRight = 0;
                    headerCells[1].BorderWidthLeft = 1;
                    headerCells[1].BorderWidthBottom = 0;

                    // Collects the delivery lines the same way as the account address, from seven
                    // fields, with the number and name tested after trimming.
                    List<string> DeliveryAddress = new List<string>();
                    if ((item.DelliveryAddressNo ?? "").Trim().Length > 0)
                        DeliveryAddress.Add(item.DelliveryAddressNo.Trim());
                    if ((item.DeliveryAddressName ?? "").Trim().Length > 0)
                        DeliveryAddress.Add(item.DeliveryAddressName.Trim());
                    if ((item.DeliveryAddressLine1 ?? "").Length > 0)
                        DeliveryAddress.Add(item.DeliveryAddressLine1.Trim());
                    if ((item.DeliveryAddressLine2 ?? "").Length > 0)
                        DeliveryAddress.Add(item.DeliveryAddressLine2.Trim());
                    if ((item.DeliveryAddressLine3 ?? "").Length > 0)
                        DeliveryAddress.Add(item.DeliveryAddressLine3.Trim());
                    if ((item.DeliveryAddressLine4 ?? "").Length > 0)
                        DeliveryAddress.Add(item.DeliveryAddressLine4.Trim());
                    if ((item.DeliveryAddressPostcode ?? "").Length > 0)
                        DeliveryAddress.Add(item.DeliveryAddressPostcode.Trim());

                    // Pads to seven entries so indexes 0 to 6 exist and the delivery cell always
                    // has seven lines.
                    while (DeliveryAddress.Count < 7)
                        DeliveryAddress.Add("");


                    headerTable1.AddCell(new Phrase($"{DeliveryAddress[0]}\n{DeliveryAddress[1]}\n{DeliveryAddress[2]}\n{DeliveryAddress[3]}\n{DeliveryAddress[4]}\n{DeliveryAddress[5]}\n{DeliveryAddress[6]}", acctdetailsfont));
                    // Row 1 exists only now that its second cell has been added; reading it any
                    // earlier would index a row that is not there.
                    var headerCells2 = headerTable1.Rows[1].GetCells();
                    headerCells2[0].BorderWidthTop = 0;
                    headerCells2[0].BorderWidthRight = 0;
                    headerCells2[1].BorderWidthLeft = 1;
                    headerCells2[1].BorderWidthTop = 0;
                    PDFDocument.Add(headerTable1);

                    PdfPTable descheaderTable = CreateTable(new float[] { 44, 44, 44, 44 }, 4, 0, "black");
                    descheaderTable.SetWidths(new float[] { 44, 44, 44, 44 });
                    descheaderTable.AddCell(new Phrase("Vehicle: " + item.Vehicle, acctdetailsfont));
                    descheaderTable.AddCell(new Phrase("Driver: " + item.Driver, acctdetailsfont));

                    descheaderTable.AddCell(new Phrase("Round: " + item.Round, acctdetailsfont));
                    descheaderTable.AddCell(new Phrase("Customer Order No: " + item.CustomerOrderNo, acctdetailsfont));

                    // Each of the four cells gets a fixed 24-point height, middle alignment and a
                    // left border; the last cell also gets a right border, which closes the row on
                    // both sides.
                    var descriptionRow = descheaderTable.Rows[0].GetCells();
                    for (int i = 0; i < 4; i++)
                    {
                        descriptionRow[i].FixedHeight = 24f;
                        descriptionRow[i].VerticalAlignment = Element.ALIGN_MIDDLE;
                        descriptionRow[i].BorderWidthLeft = 1;
                    }
                    descriptionRow[2].BorderWidthRight = 0;
                    descriptionRow[3].BorderWidthLeft = 1;
                    descriptionRow[3].BorderWidthRight = 1;


                    PDFDocument.Add(descheaderTable);

                    // Header row of the lift grid. Its cells have no bottom border because each
                    // lift row below draws its own top border.
                    PdfPTable headerTable9 = CreateTable(new float[] { 11F, 11F, 11F, 11F, 11F, 11F }, 1, 1, "black");
                    headerTable9.SetWidths(new float[] { 11, 11, 11, 11, 11, 11 });
                    headerTable9.AddCell(new Phrase("Waste Type", acctdetailsfont));
                    headerTable9.AddCell(new Phrase("EWC", acctdetailsfont));
                    headerTable9.AddCell(new Phrase("Product", acctdetailsfont));
                    headerTable9.AddCell(new Phrase("Lift Weight", acctdetailsfont));
                    headerTable9.AddCell(new Phrase("Exception", acctdetailsfont));
                    headerTable9.AddCell(new Phrase("Complete Time", acctdetailsfont));
                    var bodyRow = headerTable9.Rows[0].GetCells();

                    for (int i = 0; i < 6; i++)
                    {
                        bodyRow[i].HorizontalAlignment = Element.ALIGN_CENTER;
                        bodyRow[i].VerticalAlignment = Element.ALIGN_MIDDLE;
                        bodyRow[i].BorderWidthLeft = 1;
                        bodyRow[i].BorderWidthRight = 0;
                        bodyRow[i].BorderWidthBottom = 0;
                        bodyRow[i].FixedHeight = 22f;
                    }
                    bodyRow[5].BorderWidthRight = 1;

                    // Lift rows are built as whole PdfPRow objects and appended straight to Rows,
                    // bypassing AddCell, so each row must carry exactly six cells to match the
                    // header. The grid is left out when the list is null, but an empty list still
                    // adds the header row.
                    if (item.TradeJobList != null)
                    {
                        // One-based position used to find the last lift row, which alone gets a
                        // bottom border to close the grid; with three lifts, only the row at count
                        // 3 gets it.
                        int count = 1;
                        foreach (var tradeJob in item.TradeJobList)
                        {
                            // Weight is shown to one decimal, so 12.34 becomes "12.3 KG's", and an
                            // absent weight shows as "0.0 KG's". The completion time appears only
                            // for lifted jobs.
                            PdfPCell[] cells = new PdfPCell[] {
                        new PdfPCell(new Phrase(tradeJob.WastType, acctdetailsfont)) ,
                        new PdfPCell(new Phrase(tradeJob.EWC, acctdetailsfont)) ,
                        new PdfPCell(new Phrase(tradeJob.Product, acctdetailsfont)) ,
                        new PdfPCell(new Phrase(tradeJob.LiftWeight.HasValue? tradeJob.LiftWeight.Value.ToString("0.0") +" KG's" : "0.0 KG's", acctdetailsfont)),
                        new PdfPCell(new Phrase(tradeJob.ExceptionType, acctdetailsfont)) ,
                        new PdfPCell(new Phrase(tradeJob.Lifted ? tradeJob.MobileCompleteTime.ToString() : "", acctdetailsfont)) };
                            for (int i = 0; i < 6; i++)
                            {
                                cells[i].HorizontalAlignment = Element.ALIGN_CENTER;
                                cells[i].VerticalAlignment = Element.ALIGN_MIDDLE;
                                cells[i].BorderWidthLeft = 1;
                                cells[i].BorderWidthRight = 0;
                                cells[i].BorderWidthTop = 1;
                                cells[i].BorderWidthBottom = 0;
                                cells[i].FixedHeight = 22f;

                                if (count == item.TradeJobList.Count)
                                {
                                    cells[i].BorderWidthBottom = 1;
                                }
                            }
                            cells[5].BorderWidthRight = 1;
                            var newRow = new PdfPRow(cells);
                            headerTable9.Rows.Add(newRow);
                            count++;
                        }
                        PDFDocument.Add(headerTable9);
                    }
                    // Footer Table
                    PdfPTable footertable = CreateTable(new float[] { 88F, 88F }, 4, 1, "black");
                    // Two fixed registration lines drawn with no top border, so they sit directly
                    // beneath the table added just before them.
                    footertable.AddCell(new Phrase("Carrier Reg: REG/000000/XX", acctdetailsfont));
                    footertable.AddCell(new Phrase("Site License: LIC/XX0000XX", acctdetailsfont));
                    var footerRow = footertable.Rows[0].GetCells();

                    for (int i = 0; i < 2; i++)
                    {
                        footerRow[i].PaddingLeft = 4;
                        footerRow[i].HorizontalAlignment = Element.ALIGN_LEFT;
                        footerRow[i].VerticalAlignment = Element.ALIGN_MIDDLE;
                        footerRow[i].BorderWidthLeft = 1;
                        footerRow[i].BorderWidthRight = 0;
                        footerRow[i].BorderWidthBottom = 1;
                        footerRow[i].BorderWidthTop = 0;
                        footerRow[i].FixedHeight = 22f;
                    }
                    footerRow[1].BorderWidthRight = 1;


                    PDFDocument.Add(footertable);



                    // Write carrier details and signatures block

                    PdfPTable carrierBlock = CreateTable(new float[] { 100F }, 4, 0, "none");

                    // Blank lines around the declaration space it apart from the tables above and
                    // below.
                    carrierBlock.AddCell(new Phrase(" ", acctdetailsfont));
                    carrierBlock.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", acctdetailsfont));
                    carrierBlock.AddCell(new Phrase(" ", acctdetailsfont));
                    carrierBlock.AddCell(new Phrase(" ", acctdetailsfont));

                    PDFDocument.Add(carrierBlock);

                    // Always rendered; a missing signature leaves an empty cell so the image row
                    // still has two cells.
                    PdfPTable signatureTable = CreateTable(new float[] { 50F, 50F }, 4, 0, "none");
                    signatureTable.SetWidths(new float[] { 50, 50 });
                    signatureTable.AddCell(new Phrase("Customers Signature: ", acctdetailsfont));
                    signatureTable.AddCell(new Phrase("Drivers Signature: ", acctdetailsfont));

                    // Each signature that is present is scaled to 50% of its native size before
                    // being placed in its cell.
                    if (item.PdfSignature1 != null)
                    {
                        var signature1 = item.PdfSignature1;
                        Image signature1Image = iTextSharp.text.Image.GetInstance(signature1, iTextSharp.text.BaseColor.RED);
                        signature1Image.ScalePercent(50f);
                        signatureTable.AddCell(signature1Image);
                    }
                    else
                        signatureTable.AddCell(new Phrase("", acctdetailsfont));

                    if (item.PdfSignature2 != null)
                    {
                        var signature2 = item.PdfSignature2;
                        Image signature2Image = iTextSharp.text.Image.GetInstance(signature2, iTextSharp.text.BaseColor.RED);
                        signature2Image.ScalePercent(50f);
                        signatureTable.AddCell(signature2Image);
                    }
                    else
                        signatureTable.AddCell(new Phrase("", acctdetailsfont));


                    PDFDocument.Add(signatureTable);
                    PDFDocument.Add(new Paragraph(" "));



                    // Photos start on a new page and are laid out two per row, under a label row.
                    if (item.PhotosListRaw != null && item.PhotosListRaw.Count > 0)
                    {
                        PDFDocument.NewPage();
                        PdfPTable photoTable = CreateTable(new float[] { 50F, 50F }, 4, 0, "none");
                        photoTable.SetWidths(new float[] { 50, 50 });
                        photoTable.AddCell(new Phrase("Photos: ", acctdetailsfont));
                        photoTable.AddCell(new Phrase(" ", acctdetailsfont));

                        foreach (var photo in item.PhotosListRaw)
                        {
                            Image pImage = iTextSharp.text.Image.GetInstance(photo);
                            pImage.ScalePercent(50f);
                            photoTable.AddCell(pImage);
                        }

                        // An odd count would leave the last row one cell short, and iText does not
                        // draw an incomplete row, so a blank cell completes it; three photos plus
                        // this padding make four cells in two rows.
                        if (item.PhotosListRaw.Count % 2 != 0)
                            photoTable.AddCell("");

                        PDFDocument.Add(photoTable);
                        PDFDocument.Add(new Paragraph(" "));
                    }

                }
            }
            catch (Exception e)
            {
                var message = e.Message;
                throw;
            }
        }


        /// <summary>
        /// Page-event handler set in the constructor; its start-of-page hook does nothing.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {

            public override void OnStartPage(PdfWriter writer, Document document)
            {

            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // Draws the base class footer as each page ends.
                PDFBase.RenderFooter(document, writer);
            }
        }


    }
}
