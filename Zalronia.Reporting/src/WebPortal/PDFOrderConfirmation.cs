/*
 * Builds an A4 order-confirmation PDF in memory with iTextSharp, one section per order in a list.
 * The constructor binds a Document to a MemoryStream through a PdfWriter and registers the nested
 * page-event class, which draws a footer on every page from the static Sender. GeneratePDF has to
 * run its steps in a fixed order: store the title, orders and sender, open the document, let
 * GenerateReportData add each order's sender block and detail table, then close the document and
 * rewind the stream. GenerateMainTable rebuilds the main-table fields on each loop pass, so their
 * state lasts for one order only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zalronia.Core.Enums;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Zalronia.Reporting.WebPortal
{
    /// <summary>
    /// PDFDocument and DocumentMemoryStream are inherited from PDFBase, and the static
    /// PDFBase.ReportTitle and PDFBase.CreateTable are also used here.
    /// </summary>
    public class PDFOrderConfirmation : PDFBase
    {
        //Table for general info

        PdfPTable dtMain;
        /// <summary>
        /// GenerateMainTable replaces dtMain and cellLeft for each order, and GenerateReportData
        /// replaces cellRight with the logo cell, so none of these hold anything between orders.
        /// </summary>
        PdfPCell cellLeft;
        PdfPCell cellRight;
        /// <summary>
        /// GenerateMainBottomTable sets these three and nothing else, so they are null until it
        /// runs.
        /// </summary>
        PdfPTable dtMainBottom;
        PdfPCell cellLeftBottom;
        PdfPCell cellRightBottom;

        /// <summary>
        /// GeneratePDF sets this and GenerateReportData reads it. Orders appear in the PDF in list
        /// order.
        /// </summary>
        private List<PDFOrder> _reportItems;
        /// <summary>
        /// Static so the nested page event can read it. GeneratePDF sets it before the document
        /// opens, so the footer on the first page already has a value. It is kept per thread, so
        /// the footer shows the sender set last on the thread building the document.
        /// </summary>
        [ThreadStatic]
        public static WebPortalBase.CompanyInformation Sender;

        /// <summary>
        /// iText calls OnEndPage once for each finished page, and that includes the last page when
        /// the document is closed.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// This override is empty, so nothing is drawn when a page starts.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }
            /// <summary>
            /// Draws three 8pt Helvetica strings along the bottom edge and adds a light grey rule
            /// above them. Every value is read when the page finishes, not when the document is
            /// opened.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfContentByte cb = writer.DirectContent;

                cb.BeginText();
                // Text coordinates are in points from the bottom-left corner of the page, so y =
                // 10 sits just above the bottom edge.
                cb.SetTextMatrix(20, 10);
                BaseFont baseFont = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                cb.SetFontAndSize(baseFont, 8);
                // DateTime.Now is read on every page, and the date is formatted with the current
                // culture's short date pattern.
                cb.ShowText("Created : " + DateTime.Now.ToShortDateString());
                cb.EndText();

                PdfContentByte cb2 = writer.DirectContent;

                cb2.BeginText();
                // On A4, which is 595 points wide, this puts the phone text at x = 257.5, starting
                // slightly left of centre.
                cb2.SetTextMatrix(document.PageSize.Width / 2 - 40, 10);
                cb2.SetFontAndSize(baseFont, 8);
                // Sender has to be non-null on the thread that closes the document. GeneratePDF
                // sets it and closes on the same thread, so the ThreadStatic value is visible
                // here.
                cb2.ShowText("Tel : " + Sender.Phone);
                cb2.EndText();

                PdfContentByte cb3 = writer.DirectContent;

                cb3.BeginText();
                // On A4 this starts the VAT text at x = 495, which leaves 100 points before the
                // right edge.
                cb3.SetTextMatrix(document.PageSize.Width - 100, 10);
                cb3.SetFontAndSize(baseFont, 8);
                var pageN = writer.PageNumber;
                cb3.ShowText("VatNo : " + Sender.VatNo);
                cb3.EndText();

                //Footer
                Rectangle footerRec = new Rectangle(10f, 25f, document.PageSize.Right - 10f, 24f);
                footerRec.BackgroundColor = BaseColor.LIGHT_GRAY;
                document.Add(footerRec);
            }

            /// <summary>
            /// Writes one string with the same begin/position/font/show/end sequence as the footer
            /// blocks, and creates a new Helvetica BaseFont on every call.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize)
            {
                PdfContentByte cb = writer.DirectContent;

                cb.BeginText();
                cb.SetTextMatrix(left, top);
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED), fontSize);
                cb.ShowText(text);
                cb.EndText();
            }
        }

        /// <summary>
        /// The parameters arrive as left, top, right, bottom but iText's Document takes left,
        /// right, top, bottom, so the arguments are reordered in this call.
        /// </summary>
        public PDFOrderConfirmation(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            this.PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            this.DocumentMemoryStream = new MemoryStream();
            // The writer has to be bound before the document is opened. After that, content added
            // to PDFDocument is written into DocumentMemoryStream.
            var PdfWriter = iTextSharp.text.pdf.PdfWriter.GetInstance(this.PDFDocument, this.DocumentMemoryStream);
            PdfWriter.PageEvent = new itsEvents();
            // CloseStream decides whether closing the document also closes the MemoryStream.
            // GeneratePDF sets Position on that stream after Close, so the stream must still be
            // open at that point.
            PdfWriter.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Runs the whole build on the calling thread and returns the constructor's MemoryStream,
        /// rewound to position 0.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFOrder> reportItems, WebPortalBase.CompanyInformation sender)
        {
            PDFBase.ReportTitle = reportTitle;
            this._reportItems = reportItems;
            // This is set before Open so that the footer of the first page already reads this
            // sender.
            Sender = sender;
            this.PDFDocument.Open();

            this.GenerateReportData();

            // Close finishes the last page, which fires its OnEndPage footer, and writes the PDF
            // trailer into the stream.
            this.PDFDocument.Close();
            this.DocumentMemoryStream.Position = 0;

            return this.DocumentMemoryStream;
        }

        /// <summary>
        /// For each order, adds a blank line, then a one-row table holding the sender address and
        /// logo, then a three-column detail table. Each order flows on directly after the previous
        /// one, with no forced page break.
        /// </summary>
        private void GenerateReportData()
        {
            var fontColor = BaseColor.BLACK;
            foreach (var item in _reportItems)
            {
                this.PDFDocument.Add(new Phrase("\r\n", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                // A new table is built on every pass so that the rows of one order's header never
                // carry into the next.
                GenerateMainTable();
                cellLeft.AddElement(new Phrase(" ", FontFactory.GetFont(BaseFont.HELVETICA, 2, iTextSharp.text.Font.NORMAL, fontColor)));

                PdfPCell cellCompany = new PdfPCell();
                cellCompany.BorderWidth = 0;
                // Sender lines are joined with \r inside one phrase, so the company block sits in
                // a single cell.
                cellCompany.AddElement(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r\n{5}", Sender.Name, Sender.Address1, Sender.Address2, Sender.Address3, Sender.Town, Sender.Postcode), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.DARK_GRAY)));

                // This scales the shared Sender.Img object itself, not a copy, and the same image
                // object is then placed in the cell.
                Sender.Img.ScalePercent(50f);
                cellRight = new PdfPCell(Sender.Img);
                cellRight.BorderWidth = 0;
                cellRight.Padding = 10f;
                cellRight.HorizontalAlignment = Element.ALIGN_RIGHT;
                // The five cells fill exactly one row of the five-column table: spacer, company
                // block, gutter, logo, spacer. Text cells take the zero padding and border of
                // DefaultCell.
                dtMain.AddCell(" ");
                dtMain.AddCell(cellCompany);
                dtMain.AddCell(" ");
                dtMain.AddCell(cellRight);
                cellRight.HorizontalAlignment = Element.ALIGN_RIGHT;
                dtMain.AddCell(" ");

                PDFDocument.Add(dtMain);

                cellRight.HorizontalAlignment = Element.ALIGN_RIGHT;
                PDFDocument.Add(new Phrase("\r\n\r\n\r\nOrder Confirmation:\r", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                // The relative widths 10/100/300 give about 2.4%, 24.4% and 73.2% of the table
                // width. Every group below adds exactly three cells (spacer, bold label, value),
                // so labels and values stay in their columns.
                var dtHdr = PDFBase.CreateTable(new float[] { 10, 100, 300 }, 3, 1, "none");
                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase("Site:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                dtHdr.AddCell(new Phrase(item.SiteName, FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));

                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase("Product:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                // Trim is called on ProductCode directly, so a null ProductCode throws a
                // NullReferenceException.
                dtHdr.AddCell(new Phrase(item.Product + " (" + item.ProductCode.Trim() + ")", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));

                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase("Date For:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                // Date For shows only the short date, while Date Ordered below uses the full
                // ToString, which includes the time.
                dtHdr.AddCell(new Phrase(item.Date.HasValue ? item.Date.Value.ToShortDateString() : "", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));

                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase("Date Ordered:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                dtHdr.AddCell(new Phrase(item.OrderedDate.HasValue ? item.OrderedDate.Value.ToString() : "", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));

                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase("Contact:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                dtHdr.AddCell(new Phrase(item.Contact, FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));

                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase("Email:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                dtHdr.AddCell(new Phrase(item.Email, FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));

                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase("Tel:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                dtHdr.AddCell(new Phrase(item.Tel, FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));

                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase("Order Ref:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                dtHdr.AddCell(new Phrase(item.CustomerOrderRef, FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));


                // The expiry and transaction-count rows appear only when an order reference is
                // present. An empty or null reference hides both rows.
                if (!string.IsNullOrEmpty(item.CustomerOrderRef))
                {
                    dtHdr.AddCell(new Phrase(""));
                    dtHdr.AddCell(new Phrase("Order Ref Expiry:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                    dtHdr.AddCell(new Phrase(item.CustomerOrderExpiry.HasValue ? item.CustomerOrderExpiry.Value.ToShortDateString() : "", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));

                    dtHdr.AddCell(new Phrase(""));
                    dtHdr.AddCell(new Phrase("Order Transaction Count:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                    dtHdr.AddCell(new Phrase(item.CustomerOrderTransCount, FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));
                }

                // An all-empty row that separates the contact block from the prices.
                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase(""));

                // Each price row is skipped only when its value is null. A value of 0 still
                // prints, formatted as currency in the current culture, for example 12.5 gives
                // £12.50 under en-GB.
                if (item.ExchangeCharge != null)
                {
                    dtHdr.AddCell(new Phrase(""));
                    dtHdr.AddCell(new Phrase("Exchange Price:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                    dtHdr.AddCell(new Phrase(string.Format("{0:C}", item.ExchangeCharge), FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));

                }
                if (item.CollectionCharge != null)
                {
                    dtHdr.AddCell(new Phrase(""));
                    dtHdr.AddCell(new Phrase("Collection Price:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                    dtHdr.AddCell(new Phrase(string.Format("{0:C}", item.CollectionCharge), FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));
                }

                if (item.DeliveryPrice != null)
                {
                    dtHdr.AddCell(new Phrase(""));
                    dtHdr.AddCell(new Phrase("Delivery Price:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                    dtHdr.AddCell(new Phrase(string.Format("{0:C}", item.DeliveryPrice), FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));
                }

                if (item.RepositionCharge != null)
                {
                    dtHdr.AddCell(new Phrase(""));
                    dtHdr.AddCell(new Phrase("Reposition Price:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                    dtHdr.AddCell(new Phrase(string.Format("{0:C}", item.RepositionCharge), FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));
                }

                if (item.WaitNLoadCharge != null)
                {
                    dtHdr.AddCell(new Phrase(""));
                    dtHdr.AddCell(new Phrase("Wait & Load Price:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                    dtHdr.AddCell(new Phrase(string.Format("{0:C}", item.WaitNLoadCharge), FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));
                }

                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase(""));

                // The Permit flag alone controls these rows. A null PermitPrice formats to an
                // empty string rather than throwing.
                if (item.Permit)
                {
                    dtHdr.AddCell(new Phrase(""));
                    dtHdr.AddCell(new Phrase("Permit:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                    dtHdr.AddCell(new Phrase(item.PermitArea, FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));

                    dtHdr.AddCell(new Phrase(""));
                    dtHdr.AddCell(new Phrase("Permit Price:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                    dtHdr.AddCell(new Phrase(string.Format("{0:C}", item.PermitPrice), FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));
                }

                // Three empty cells make a blank row. The fourth opens the next row in the spacer
                // column, so the label and address land in columns two and three.
                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase(""));
                dtHdr.AddCell(new Phrase(""));

                dtHdr.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.BOLD, fontColor)));
                PdfPCell cellSite = new PdfPCell();
                cellSite.BorderWidth = 0;
                // The PDFOrder constructor creates SiteAddress, but a caller that assigns null
                // here causes a NullReferenceException.
                cellSite.AddElement(new Phrase(string.Format("{0}\r{1}\r{2}\r{3}\r{4}\r\n{5}", item.SiteAddress.Address1, item.SiteAddress.Address2, item.SiteAddress.Address3, item.SiteAddress.Address4, item.SiteAddress.Address5, item.SiteAddress.Postcode), FontFactory.GetFont(BaseFont.HELVETICA, 8, iTextSharp.text.Font.NORMAL, fontColor)));
                dtHdr.AddCell(cellSite);

                PDFDocument.Add(dtHdr);

            }

        }

        /// <summary>
        /// The relative widths 10/500/20/500/10 total 1040, giving roughly 1%, 48%, 2%, 48% and 1%
        /// of the full page width set by WidthPercentage.
        /// </summary>
        private void GenerateMainTable()
        {
            dtMain = new PdfPTable(new float[] { 10f, 500f, 20f, 500f, 10f });
            // DefaultCell settings apply only to cells added from strings or phrases. PdfPCell
            // objects keep their own border and padding, which is why each PdfPCell here sets its
            // own.
            dtMain.DefaultCell.Padding = 0;
            dtMain.SetWidths(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMain.WidthPercentage = 100;
            dtMain.DefaultCell.BorderWidth = 0;

            cellLeft = new PdfPCell();
            cellLeft.BorderWidth = 0;
            cellLeft.Padding = 0;
        }

        /// <summary>
        /// Uses the same five-column layout as GenerateMainTable, with separate left and right
        /// content cells, each with zero border and padding.
        /// </summary>
        private void GenerateMainBottomTable()
        {
            // Create a table for the bottom That has separate left and right boxes as well as the main container that keeps them separate

            dtMainBottom = new PdfPTable(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMainBottom.DefaultCell.Padding = 0;
            dtMainBottom.SetWidths(new float[] { 10f, 500f, 20f, 500f, 10f });
            dtMainBottom.WidthPercentage = 100;
            dtMainBottom.DefaultCell.BorderWidth = 0;

            cellLeftBottom = new PdfPCell();
            cellLeftBottom.BorderWidth = 0;
            cellLeftBottom.Padding = 0;

            cellRightBottom = new PdfPCell();
            cellRightBottom.BorderWidth = 0;
            cellRightBottom.Padding = 0;
        }

        /// <summary>
        /// A plain data holder for one order. Only some of its properties are read by
        /// GenerateReportData, and the rest are carried as given.
        /// </summary>
        public class PDFOrder
        {
            public long Id { get; set; }
            public DateTime? Date { get; set; }
            public Address SiteAddress { get; set; }
            public Address AccountAddress { get; set; }
            public string OrderNo { get; set; }
            public string SiteName { get; set; }
            public string Product { get; set; }
            public string ProductCode { get; set; }
            public decimal? ExchangeCharge { get; set; }
            public decimal? CollectionCharge { get; set; }
            public decimal? WaitNLoadCharge { get; set; }
            public decimal? RepositionCharge { get; set; }
            public decimal? DeliveryPrice { get; set; }
            public string Contact { get; set; }
            public string Tel { get; set; }
            public string Email { get; set; }
            public string OrderedBy { get; set; }
            public DateTime? OrderedDate { get; set; }
            public string CustomerOrderRef { get; set; }
            public DateTime? CustomerOrderExpiry { get; set; }
            public string CustomerOrderTransCount { get; set; }
            public string Notes { get; set; }
            public bool Permit { get; set; }
            public string PermitArea { get; set; }
            public string PermitNumber { get; set; }
            public decimal? PermitPrice { get; set; }

            /// <summary>
            /// Both addresses start as empty Address objects, so reading their fields does not need
            /// a null check unless a caller replaces them.
            /// </summary>
            public PDFOrder()
            {
                SiteAddress = new Address();
                AccountAddress = new Address();
            }
        }
    }

}
