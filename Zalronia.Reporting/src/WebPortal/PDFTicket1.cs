using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zalronia.Reporting.WebPortal
{
    /// <summary>
    /// Each instance owns one Document, writer and MemoryStream created in its constructor, while
    /// the layout table fields are overwritten for every ticket.
    /// </summary>
    public class PDFTicket1 : WebPortalBase
    {
        /// <summary>
        /// Outer header table for the current ticket. GenerateMainTable replaces it before each
        /// ticket so that rows don't pile up across tickets.
        /// </summary>
        private PdfPTable dtMain;
        private PdfPCell cellLeft;
        private PdfPCell cellRight;
        /// <summary>
        /// Full-width details wrapper and its middle cell, rebuilt per ticket by
        /// GenerateTicketDetailsTable. The six-column ticket grid goes into cellCenter.
        /// </summary>
        private PdfPTable dtDetails;
        private PdfPCell cellCenter;
        private PdfPTable dtMainBottom;
        private PdfPCell cellLeftBottom;
        private PdfPCell cellRightBottom;
        [ThreadStatic]
        public static CompanyInformation Sender;
        /// <summary>
        /// Writer bound to PDFDocument and DocumentMemoryStream. Its CloseStream flag decides
        /// whether closing the document also closes the stream.
        /// </summary>
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// closeWriterOpen is copied to CloseStream and to the writer. When it is true, the
        /// MemoryStream is closed together with the document in GeneratePDF.
        /// </summary>
        public PDFTicket1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Margins arrive as left, top, right, bottom, but iText's Document takes left, right,
            // top, bottom, hence the reordered arguments.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // The event handler is attached before the document is opened, so OnEndPage runs for
            // every page, the first included.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<PDFTicket> data, CompanyInformation comp)
        {
            ReportTitle = reportTitle;
            // Sender is static per thread, so every PDFTicket1 instance on a thread shares the
            // company passed in by the latest call on that thread.
            Sender = comp;
            // Open comes after the writer is attached in the constructor and before any Add. The
            // whole ticket list is written between Open and Close.
            PDFDocument.Open();
            GenerateReportData(data);
            // Marking the page as not empty lets Close emit a page even when data is empty.
            // Otherwise iText throws a "document has no pages" error on Close.
            pdfWrite.PageEmpty = false;
            PDFDocument.Close();

            // The stream is rewound for the caller only when the writer left it open. When
            // CloseStream is true the MemoryStream is already closed, and setting Position would
            // throw ObjectDisposedException.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Writes the tickets in list order, one after another in the same page flow with no forced
        /// page breaks; an empty list adds nothing. Each pass rebuilds the shared header and
        /// details tables, then adds a fixed sequence of tables whose cell counts exactly fill
        /// their column counts, since PdfPTable does not draw an incomplete last row.
        /// </summary>
        private void GenerateReportData(List<PDFTicket> data)
        {
            try
            {
                BaseColor imageBackground = BaseColor.BLACK;

                foreach (var item in data)
                {
                    // An 8pt line break separates this ticket from whatever came before it.
                    PDFDocument.Add(new Phrase("\r\n", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    // A fresh dtMain per ticket keeps earlier tickets' header rows from being
                    // drawn again.
                    GenerateMainTable();

                    cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont("Helvetica", 2, Font.NORMAL, BaseColor.BLACK)));
                    var tableLeft = new PdfPCell();
                    tableLeft.BorderWidth = 0;
                    // Sender must be non-null here; GeneratePDF sets it from comp just before this
                    // runs. The name and address lines share one borderless cell, joined by
                    // carriage returns, with a CRLF before the postcode.
                    tableLeft.AddElement(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r\n{5}", 
                        Sender.Name, Sender.Address1, Sender.Address2, Sender.Address3, Sender.Town, Sender.Postcode),
                        FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.DARK_GRAY)));


                    // Without a logo the right cell is left empty, so the header row still has
                    // five cells.
                    if (Sender.Img != null)
                    {
                        // The logo is drawn at half its natural size.
                        Sender.Img.ScalePercent(50f);
                        cellRight = new PdfPCell(Sender.Img);
                    }
                    else
                        cellRight = new PdfPCell();

                    cellRight.BorderWidth = 0;
                    cellRight.Padding = 10f;
                    cellRight.HorizontalAlignment = Element.ALIGN_RIGHT;

                    // Five cells fill the 10/500/20/500/10 columns in a single row: spacers around
                    // the address block and the right-aligned logo cell.
                    dtMain.AddCell(" ");
                    dtMain.AddCell(tableLeft);
                    dtMain.AddCell(" ");
                    dtMain.AddCell(cellRight);
                    cellRight.HorizontalAlignment = Element.ALIGN_RIGHT;
                    dtMain.AddCell(" ");
                    PDFDocument.Add(dtMain);

                    cellRight.HorizontalAlignment = Element.ALIGN_RIGHT;

                    PDFDocument.Add(new Phrase("\r\n\r\nTicket Details\r\n", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    GenerateTicketDetailsTable();

                    // Six equal weights give each column a sixth of the width. Every row below
                    // adds exactly six cells, blanks included, so labels and values line up in
                    // pairs.
                    var m = CreateTable(new float[] {16, 16, 16, 16, 16, 16 }, 3, 1, "none");

                    m.AddCell(new Phrase("Ticket No:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    m.AddCell(new Phrase(item.TicketNo, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    m.AddCell(new Phrase("Date:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // A missing date prints as an empty cell. A present date uses the current
                    // culture's short date format.
                    m.AddCell(new Phrase(item.Date.HasValue ? item.Date.Value.ToShortDateString() : "", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    m.AddCell(new Phrase("Outlet:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    m.AddCell(new Phrase(item.OutletCode, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    // Four blanks, then OutletName, then one more blank make up the second row,
                    // which puts the outlet name under the "Outlet:" label.
                    m.AddCell(new Phrase(""));
                    m.AddCell(new Phrase(""));
                    m.AddCell(new Phrase(""));
                    m.AddCell(new Phrase(""));

                    m.AddCell(new Phrase(item.OutletName, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    m.AddCell(new Phrase(""));
                    // Row three holds the product code label and value and the description, then
                    // the three blanks that follow.
                    m.AddCell(new Phrase("Product Code:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    m.AddCell(new Phrase(item.ProductCode, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    m.AddCell(new Phrase(item.ProductDescription, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    m.AddCell(new Phrase(""));
                    m.AddCell(new Phrase(""));
                    m.AddCell(new Phrase(""));
                    m.AddCell(new Phrase("Quantity", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    m.AddCell(new Phrase(item.Qty, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    m.AddCell(new Phrase("Unit of Sale", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    m.AddCell(new Phrase(item.UnitOfSaleCode, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    m.AddCell(new Phrase(""));
                    m.AddCell(new Phrase(""));
                    m.AddCell(new Phrase("Vehicle", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    m.AddCell(new Phrase(item.Vehicle, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    m.AddCell(new Phrase("Haulier", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    m.AddCell(new Phrase(item.Haulier, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    m.AddCell(new Phrase(item.HaulierDescription, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    m.AddCell(new Phrase(""));
                    m.AddCell(new Phrase("Waste Carrier ID", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    m.AddCell(new Phrase(item.WasteCarrierId, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    m.AddCell(new Phrase("Sic Code", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // The SIC value is dark grey and spans the last three columns, completing a
                    // six-cell row after the Waste Carrier ID pair.
                    var sic = new PdfPCell(new Phrase(item.SicCode, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.DARK_GRAY)));
                    sic.Colspan = 3;
                    sic.BorderWidth = 0;
                    m.AddCell(sic);

                    // The grid becomes the content of the full-width middle cell of dtDetails.
                    cellCenter.AddElement(m);

                    m.AddCell(new Phrase("Driver", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    m.AddCell(new Phrase(item.Driver, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    m.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    m.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    m.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    m.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    

                    // Spacer, grid and spacer fill the 10/1020/10 wrapper, so the grid spans about
                    // 98% of the width (1020 of 1040).
                    dtDetails.AddCell(" ");
                    dtDetails.AddCell(cellCenter);
                    dtDetails.AddCell(" ");
                    PDFDocument.Add(dtDetails);

                    PDFDocument.Add(new Phrase("\r\n", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    // Heading row for the two address blocks. It shares the 10/500/10/500/10
                    // layout with the table beneath, so each heading sits above its address.
                    var address = CreateTable(new float[] { 10, 500, 10, 500, 10 }, 3, 1, "none");
                    address.AddCell(new Phrase(""));
                    address.AddCell(new Phrase("Service Address:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    address.AddCell(new Phrase(""));
                    address.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    address.AddCell(new Phrase(""));
                    PDFDocument.Add(address);

                    var address2 = CreateTable(new float[] { 10, 500, 10, 500, 10}, 3, 1, "none");
                    {
                        address2.AddCell(new Phrase(""));

                        var serviceaddress = new PdfPCell();
                        serviceaddress.BorderWidth = 0;
                        // Both SiteAddress and AccountAddress must be non-null. Each address's
                        // lines are joined with carriage returns into one borderless cell.
                        serviceaddress.AddElement(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}",
                           item.SiteAddress.Address1, item.SiteAddress.Address2, item.SiteAddress.Address3, item.SiteAddress.Address4, item.SiteAddress.Address5, item.SiteAddress.Postcode),
                            FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                        address2.AddCell(serviceaddress);
                        
                        address2.AddCell(new Phrase(""));

                        var accountaddress = new PdfPCell();
                        accountaddress.BorderWidth = 0;
                        accountaddress.AddElement(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r{5}",
                            item.AccountAddress.Address1, item.AccountAddress.Address2, item.AccountAddress.Address3, item.AccountAddress.Address4, item.AccountAddress.Address5, item.AccountAddress.Postcode),
                            FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                        address2.AddCell(accountaddress);

                        address2.AddCell(new Phrase(""));
                    };
                    PDFDocument.Add(address2);

                    PDFDocument.Add(new Phrase("\r", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    // Seven columns: spacer, label, value, spacer, label, value, spacer. The order
                    // number pair sits on the left and the site reference pair on the right.
                    var order = CreateTable(new float[] { 10, 250, 250, 10, 250, 250, 10 }, 3, 1, "none");
                    {
                        order.AddCell(new Phrase(""));
                        order.AddCell(new Phrase("Customer Order No", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                        order.AddCell(new Phrase(item.CustomerOrderNo, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                        order.AddCell(new Phrase(""));
                        order.AddCell(new Phrase("Site Ref Code", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                        order.AddCell(new Phrase(item.SiteRefCode, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                        order.AddCell(new Phrase(""));
                    };
                    PDFDocument.Add(order);
                    
                    PDFDocument.Add(new Phrase("\r", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    // Six cells for six columns: spacer, label (100), notes text (400), spacer, a
                    // nested two-column weights table in the 500 column, and a closing spacer.
                    var notes = CreateTable(new float[] { 10, 100, 400, 10, 500, 10 }, 3, 1, "none");
                    notes.AddCell(new Phrase(""));
                    notes.AddCell(new Phrase("Notes", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    notes.AddCell(new Phrase(item.Notes, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    notes.AddCell(new Phrase(""));

                    // Label and value pairs, two cells per row, eight rows in all. Nullable
                    // weights and times print empty when missing and use the value's own ToString
                    // otherwise.
                    var packaging = CreateTable(new float[] { 50, 50 }, 3, 1, "none");
                    packaging.AddCell(new Phrase("Contents", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    packaging.AddCell(new Phrase(item.Contents, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    packaging.AddCell(new Phrase("Gross Weight", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    packaging.AddCell(new Phrase(item.WeightGross.HasValue ? item.WeightGross.ToString() : "", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    packaging.AddCell(new Phrase("Nett Weight", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    packaging.AddCell(new Phrase(item.WeightNett.HasValue ? item.WeightNett.ToString() : "", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    packaging.AddCell(new Phrase("Tare Weight", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    packaging.AddCell(new Phrase(item.WeightTare.HasValue ? item.WeightTare.ToString() : "", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    packaging.AddCell(new Phrase("Gross DateTime", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // Gross and tare times print in the full current-culture date-and-time form,
                    // not the short date used for the ticket date.
                    packaging.AddCell(new Phrase(item.GrossDateTime.HasValue ? item.GrossDateTime.ToString() : "", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    packaging.AddCell(new Phrase("Tare DateTime", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    packaging.AddCell(new Phrase(item.TareDateTime.HasValue ? item.TareDateTime.ToString() : "", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    packaging.AddCell(new Phrase("Tipped At", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    packaging.AddCell(new Phrase(item.TippedAt, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    packaging.AddCell(new Phrase("EWC", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    packaging.AddCell(new Phrase(item.Ewc, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    notes.AddCell(packaging);
                    notes.AddCell(new Phrase(""));
                    PDFDocument.Add(notes);

                    PDFDocument.Add(new Phrase("\r\n", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));

                    // Eight cells fill eight columns in one row: the caption, a narrow blank, then
                    // Nett, Vatt and Total, each as a label and a value.
                    var dtSignature = CreateTable(new float[] { 15, 3, 10, 10, 10, 10, 10, 10 }, 3, 1, "none");
                    dtSignature.AddCell(new Phrase("Cash Sale Invoice", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    dtSignature.AddCell(new Phrase(""));
                    dtSignature.AddCell(new Phrase("Nett", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // {0:C} formats with the current culture's currency symbol and decimals; for
                    // example, 12.5 shows as £12.50 under en-GB.
                    dtSignature.AddCell(new Phrase(String.Format("{0:C}", item.Nett), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    dtSignature.AddCell(new Phrase("Vatt", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    dtSignature.AddCell(new Phrase(String.Format("{0:C}", item.Vatt), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    dtSignature.AddCell(new Phrase("Total", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    dtSignature.AddCell(new Phrase(String.Format("{0:C}", item.Total), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(dtSignature);

                    // Two rows of five cells: names on the first row and signature images below,
                    // each image in the same column as its label. A missing signature leaves both
                    // its label cell and its image cell blank, so both rows stay complete.
                    var sign = CreateTable(new float[] { 10, 500, 10, 500, 10 }, 3, 1, "none");
                    sign.AddCell(new Phrase(""));

                    if (item.Signature1 != null)
                        sign.AddCell(new Phrase("Signature 1: " + item.SignedBy1, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    else
                        sign.AddCell(new Phrase(""));

                    sign.AddCell(new Phrase(""));

                    if (item.Signature2 != null)
                        sign.AddCell(new Phrase("Signature 2: " + item.SignedBy2, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    else
                        sign.AddCell(new Phrase(""));                    

                    sign.AddCell(new Phrase(""));
                    sign.AddCell(new Phrase(""));

                    if (item.Signature1 != null)
                        sign.AddCell(item.Signature1);
                    else
                        sign.AddCell(new Phrase(""));

                    sign.AddCell(new Phrase(""));

                    if (item.Signature2 != null)
                        sign.AddCell(item.Signature2);
                    else
                        sign.AddCell(new Phrase(""));
                    
                    sign.AddCell(new Phrase(""));

                    PDFDocument.Add(sign);

                    // The recycling block appears only when the ticket has at least one component.
                    if (item.TransactionComponents.Count > 0)
                    {
                        var completeWeightsTon = item.TransactionComponents.Sum(a => a.Weight);
                        // Only components flagged CanRecyle count towards the recycled weight.
                        var completeWeightsTonRecycle = item.TransactionComponents.Where(a => a.CanRecyle).Select(a => a.Weight).Sum();
                        // The recycled share is the recycled weight over the total weight, times
                        // 100. For example, 300 kg recyclable out of 1200 kg gives 25. Components
                        // whose weights add up to zero give 0.
                        var recyclePercentage = completeWeightsTon != 0 ? completeWeightsTonRecycle / completeWeightsTon * 100 : 0;
                        // Each figure is rounded to two decimals, so 33.3333 becomes 33.33.
                        // Math.Round's default rounds exact midpoints to the even digit.
                        var textPercentage = "Total Recycled: " + Math.Round(recyclePercentage, 2).ToString() + "% - "
                                                + Math.Round(completeWeightsTonRecycle, 2).ToString() + "kg recycled of "
                                                + Math.Round(completeWeightsTon, 2).ToString() + "kg";

                        // Outer five-column row: spacer, component table, spacer, component image,
                        // spacer.
                        var recycle = CreateTable(new float[] { 10, 500, 10, 500, 10 }, 3, 1, "none");
                        recycle.AddCell(new Phrase(""));

                        // Four columns weighted 30/20/20/20: a heading that spans all four, one
                        // blank row, the column titles, then one row per component. The % column
                        // shows each component's own Percentage value, not a figure computed here.
                        var table = CreateTable(new float[] { 30, 20, 20, 20 }, 3, 1, "none");
                        var tableCell = new PdfPCell(new Phrase("\r" + textPercentage, FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                        tableCell.BorderWidth = 0;
                        tableCell.Colspan = 4;
                        table.AddCell(tableCell);
                        table.AddCell(new Phrase(""));
                        table.AddCell(new Phrase(""));
                        table.AddCell(new Phrase(""));
                        table.AddCell(new Phrase(""));
                        table.AddCell(new Phrase("Product", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                        table.AddCell(new Phrase("Weight", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                        table.AddCell(new Phrase("%", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                        table.AddCell(new Phrase("Recycle?", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                        foreach (var ele in item.TransactionComponents)
                        {
                            table.AddCell(new Phrase(ele.Product, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                            table.AddCell(new Phrase(ele.Weight.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                            table.AddCell(new Phrase(ele.Percentage.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                            if (ele.CanRecyle)
                                table.AddCell(new Phrase("Yes", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                            else
                                table.AddCell(new Phrase("No", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                        }
                        recycle.AddCell(table);
                        recycle.AddCell(new Phrase(""));

                        // TransactionComponentsImg is needed whenever there are components. It is
                        // drawn at half size and centred in its cell.
                        item.TransactionComponentsImg.ScalePercent(50f);
                        var cell = new PdfPCell(item.TransactionComponentsImg);

                        cell.BorderWidth = 0;
                        cell.Padding = 0;                        
                        cell.HorizontalAlignment = Element.ALIGN_CENTER;
                        recycle.AddCell(cell);

                        recycle.AddCell(new Phrase(""));
                        PDFDocument.Add(recycle);
                    }

                    PDFDocument.Add(new Phrase("\r\n", FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // A 7pt declaration closes each ticket, after the recycling block when there
                    // is one.
                    PDFDocument.Add(new Phrase("I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulation 12 of the waste (England and Wales) Regulation 2011.", FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK)));
                }

            }
            catch (Exception ex)
            {
                // Any failure is rethrown with its original stack trace, so the caller sees the
                // exception from whichever ticket raised it.
                string s = ex.Message;
                throw;
            }
        }

        #region Define Page Structure

        /// <summary>
        /// Builds a fresh five-column, borderless, full-width header table. The weights give each
        /// of the two 500 columns about 48% of the width (500 of 1040).
        /// </summary>
        private void GenerateMainTable()
        {
            //Main table for every ticket.
            dtMain = new PdfPTable(new float[] { 10, 500, 20, 500, 10 });
            dtMain.DefaultCell.Padding = 0f;
            dtMain.SetWidths(new float[] { 10, 500, 20, 500, 10 });
            dtMain.WidthPercentage = 100f;
            dtMain.DefaultCell.BorderWidth = 0;
            cellLeft = new PdfPCell();
            cellLeft.BorderWidth = 0;
            cellLeft.Padding = 0f;
        }

        /// <summary>
        /// Builds a fresh three-column, full-width wrapper and the borderless middle cell that
        /// carries the ticket grid.
        /// </summary>
        private void GenerateTicketDetailsTable()
        {
            //Details table for every ticket.
            dtDetails = new PdfPTable(new float[] { 10, 1020, 10 });
            dtDetails.DefaultCell.Padding = 0f;
            dtDetails.SetWidths(new float[] { 10, 1020, 10 });
            dtDetails.WidthPercentage = 100f;
            dtDetails.DefaultCell.BorderWidth = 0;
            cellCenter = new PdfPCell();
            cellCenter.BorderWidth = 0;
            cellCenter.Padding = 0f;
        }

        private void GenerateMainBottomTable()
        {
            //Bottom table for every ticket, use if needed
            dtMainBottom = new PdfPTable(new float[] { 10, 500, 20, 500, 10 });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new float[] { 10, 500, 20, 500, 10 });
            dtMainBottom.WidthPercentage = 100f;
            dtMainBottom.DefaultCell.BorderWidth = 0;
            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0;
            cellLeftBottom.Padding = 0;
            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0;
            cellRightBottom.Padding = 0;
        }

        #endregion

        /// <summary>
        /// Draws the footer straight onto each finished page through the writer's direct content,
        /// outside the flowing layout.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                //Footer: created date, page number and copyright text
                PdfContentByte createdDate = writer.DirectContent;
                // Text is placed at fixed page coordinates measured from the bottom-left corner,
                // so all footer text sits ten points above the bottom edge.
                createdDate.BeginText();
                createdDate.SetTextMatrix(20, 10);
                // Uses the built-in Helvetica with Windows-1252 encoding and no embedding, created
                // anew on each page.
                BaseFont pdfFont = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                createdDate.SetFontAndSize(pdfFont, 7);
                // The date is taken when the page is rendered and shown in the current culture's
                // short format.
                createdDate.ShowText("Created : " + DateTime.Now.ToShortDateString());
                createdDate.EndText();

                // DirectContent returns the same canvas each time, so each text block needs its
                // own BeginText/EndText pair.
                PdfContentByte pageNumbers = writer.DirectContent;
                pageNumbers.BeginText();
                // The page number sits 60 points from the right edge; on A4, which is 595 points
                // wide, that is x = 535.
                pageNumbers.SetTextMatrix((document.PageSize.Width - 60), 10);
                pageNumbers.SetFontAndSize(pdfFont, 7);
                int pageNumber = writer.PageNumber;

                pageNumbers.ShowText("Page : " + writer.PageNumber);
                pageNumbers.EndText();

                PdfContentByte copyRight = writer.DirectContent;
                copyRight.BeginText();
                copyRight.SetTextMatrix((document.PageSize.Width / 2 - 120), 10);
                copyRight.SetFontAndSize(pdfFont, 7);
                copyRight.ShowText(CopyRightText);
                copyRight.EndText();
                PdfAction action = new PdfAction(new Uri(CopyRightUrl));
                copyRight.SetAction(action, document.PageSize.Width / 2 - 120, 5, document.PageSize.Width / 2 + 150, 15);

                //Grey Line on top of footer
                var ln = new Rectangle(10, 25, document.PageSize.Right - 10, 24);
                // The grey band runs from x 10 to 10 points short of the right edge and is one
                // point tall, from y 24 to y 25, just above the footer text.
                ln.BackgroundColor = BaseColor.LIGHT_GRAY;

                document.Add(ln);
            }
        }
    }
}
