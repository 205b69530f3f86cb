/*
 * Builds an A4 "Loading List" PDF in memory with iTextSharp from a material job's details. The
 * constructor ties a Document to a MemoryStream and registers the nested page-event handler.
 * GeneratePDF then stores the company details, opens the document, lays out the body tables and
 * closes it. On each page the handler draws the company header, the title and the printed-by and
 * time lines at fixed top positions, and a signature block near the bottom. It reads the company
 * details from the owning generator through Owner, so they must be stored before any page starts.
 * The body holds a job header grid, the delivery and customer addresses, one row per product with
 * a blank loaded-quantity column, and a notes row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia;
using static FenbeNia.MaterialJobHelper;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Zalronia.Reporting.Modules.Material
{
    /// <summary>
    /// Each instance owns its own Document, PdfWriter and MemoryStream, all created in the
    /// constructor and filled by GeneratePDF.
    /// </summary>
    public class PDFLoadingList33 : PDFBase
    {
        /// <summary>
        /// When this is null, OnStartPage gives the logo column zero width and leaves it empty.
        /// </summary>
        private static iTextSharp.text.Image headerImage = null;
        /// <summary>
        /// These fonts are static, so every instance shares them. The nested event class also draws
        /// with fontBold and fontSize.
        /// </summary>
        private static BaseColor fontColour = BaseColor.BLACK;
        private static float fontSize = 11;
        private static float fontSizeLarge = 13;
        private static Font font = FontFactory.GetFont("Helvetica", fontSize, Font.NORMAL, fontColour);
        private static Font fontBold = FontFactory.GetFont("Helvetica", fontSize, Font.BOLD, fontColour);
        private static Font fontLarger = FontFactory.GetFont("Helvetica", fontSizeLarge, Font.NORMAL, fontColour);
        private static Font fontLargerBold = FontFactory.GetFont("Helvetica", fontSizeLarge, Font.BOLD, fontColour);
        private static Font ErrorFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.RED);
        private PdfWriter pdfWrite;

        /// <summary>
        /// Set by GeneratePDF and read by the page-start handler through Owner to build each page
        /// header.
        /// </summary>
        private CompanyInformation CompInfo;
        private string User = "";

        /// <summary>
        /// The Document constructor takes margins in the order left, right, top, bottom, so the
        /// arguments are reordered from this constructor's left, top, right, bottom order.
        /// </summary>
        public PDFLoadingList33(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, string user)
        {
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.CloseStream = false;

            // Owner lets the handler reach CompInfo on this instance. The header's "Printed By"
            // text comes from the user passed here, not from the user passed to GeneratePDF.
            pdfWrite.PageEvent = new PDFLoadingList33.itsEvents(user) { Owner = this };
        }

        public MemoryStream GeneratePDF(MaterialJobDetails data, CompanyInformation sender, string user)
        {
            // CompInfo is stored before the document opens and before any content is added,
            // because the page-start handler reads it for every page header.
            CompInfo = sender;
            User = user;

            PDFDocument.Open();

            GenerateReportData(data);

            // Close writes the page end and finalises the PDF. The writer leaves the underlying
            // stream open, so callers can read the returned MemoryStream.
            PDFDocument.Close();

            return DocumentMemoryStream;
        }

        private void GenerateReportData(MaterialJobDetails data)
        {
            try
            {
                // The widths are relative: they sum to 420, so the "Ticket No:" column gets
                // 50/420, about 12% of the full page width.
                PdfPTable JobHeaderTable = CreateTable(new float[] { 50, 60, 40, 70, 45, 60, 35, 60 }, 5, 0, "black");
                JobHeaderTable.WidthPercentage = 100;
                JobHeaderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // First row
                JobHeaderTable.AddCell(new Phrase("Ticket No:", fontBold));
                JobHeaderTable.AddCell(new Phrase(data.TicketNo, font));
                JobHeaderTable.AddCell(new Phrase("Outlet:", fontBold));
                JobHeaderTable.AddCell(new Phrase(data.OutletCode, font));
                JobHeaderTable.AddCell(new Phrase("Vehicle:", fontBold));
                JobHeaderTable.AddCell(new Phrase(data.Vehicle, font));
                JobHeaderTable.AddCell(new Phrase("Order:", fontBold));
                JobHeaderTable.AddCell(new Phrase(data.CustomerOrderNo, font));
                // The first eight cells fill the eight columns, so "Date:" and its value spill
                // over to become columns 1 and 2 of the next row.
                JobHeaderTable.AddCell(new Phrase("Date:", fontBold));
                JobHeaderTable.AddCell(new Phrase(data.Date, font));

                // Second row
                JobHeaderTable.DefaultCell.Colspan = 2;
                // OutletName spans columns 3–4, Haulier takes 5–6, and Driver spans 7–8, which
                // completes the second row exactly.
                JobHeaderTable.AddCell(new Phrase(data.OutletName, font));
                JobHeaderTable.DefaultCell.Colspan = 1;
                JobHeaderTable.AddCell(new Phrase("Haulier:", fontBold));
                JobHeaderTable.AddCell(new Phrase(data.HaulierCode, font));
                JobHeaderTable.DefaultCell.Colspan = 2;
                JobHeaderTable.AddCell(new Phrase(data.Driver, font));

                // Add Table to single cell table to get borders
                PdfPTable outer = CreateTable(new float[] { 100 }, 3, 0.5f, "black");
                outer.WidthPercentage = 100;
                outer.AddCell(JobHeaderTable);

                PDFDocument.Add(outer);

                // Spacer
                PDFDocument.Add(new Paragraph(" "));

                PdfPTable TOCustomerTbl = CreateTable(new float[] { 100, 100 }, 4, 0, "black");
                TOCustomerTbl.WidthPercentage = 100;
                TOCustomerTbl.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                TOCustomerTbl.AddCell(new Phrase("Deliver To:", fontBold));
                TOCustomerTbl.AddCell(new Phrase("Customer:", fontBold));

                // Deliver To
                List<string> DeliverList = new List<string>();
                if (!String.IsNullOrEmpty(data.DeliveryAddressName))
                    DeliverList.Add(data.DeliveryAddressName);

                if (!String.IsNullOrEmpty(data.DeliveryAddressLine1))
                    DeliverList.Add(data.DeliveryAddressLine1);

                if (!String.IsNullOrEmpty(data.DeliveryAddressLine2))
                    DeliverList.Add(data.DeliveryAddressLine2);

                if (!String.IsNullOrEmpty(data.DeliveryAddressLine3))
                    DeliverList.Add(data.DeliveryAddressLine3);

                if (!String.IsNullOrEmpty(data.DeliveryAddressLine4))
                    DeliverList.Add(data.DeliveryAddressLine4);

                if (!String.IsNullOrEmpty(data.DeliveryAddressPostcode))
                    DeliverList.Add(data.DeliveryAddressPostcode);

                // If every delivery field is empty, this chunk is empty and the cell starts with
                // the two newlines before "Site Contact:".
                iTextSharp.text.Chunk DeliveryAddress = new Chunk(string.Join("\n", DeliverList.ToArray()), font);

                iTextSharp.text.Chunk DeliveryAddress_SiteContactLbl = new Chunk("\n\nSite Contact: ", fontBold);
                // A null SiteContact joins to an empty string here, so only the newline is
                // written.
                iTextSharp.text.Chunk DeliveryAddress_SiteContact = new Chunk(data.SiteContact + "\n", font);
                iTextSharp.text.Chunk DeliveryAddress_SiteContactNoLbl = new Chunk("Site Tel: ", fontBold);
                iTextSharp.text.Chunk DeliveryAddress_SiteContactNo = new Chunk(data.SiteContactNo, font);

                Phrase Deliver = new Phrase()
                {
                    DeliveryAddress,
                    DeliveryAddress_SiteContactLbl,
                    DeliveryAddress_SiteContact,
                    DeliveryAddress_SiteContactNoLbl,
                    DeliveryAddress_SiteContactNo
                };

                // Invoice To
                List<string> InvoiceList = new List<string>();
                if (!String.IsNullOrEmpty(data.AccountName))
                    InvoiceList.Add(data.AccountName);

                if (!String.IsNullOrEmpty(data.AccountAddressLine1))
                    InvoiceList.Add(data.AccountAddressLine1);

                if (!String.IsNullOrEmpty(data.AccountAddressLine2))
                    InvoiceList.Add(data.AccountAddressLine2);

                if (!String.IsNullOrEmpty(data.AccountAddressLine3))
                    InvoiceList.Add(data.AccountAddressLine3);

                if (!String.IsNullOrEmpty(data.AccountAddressLine4))
                    InvoiceList.Add(data.AccountAddressLine4);

                if (!String.IsNullOrEmpty(data.AccountAddressPostcode))
                    InvoiceList.Add(data.AccountAddressPostcode);

                // Add cells to table
                TOCustomerTbl.AddCell(Deliver);
                // The customer column is filtered and joined the same way as the delivery address,
                // but without site contact lines.
                TOCustomerTbl.AddCell(new Phrase(string.Join("\n", InvoiceList.ToArray()), font));

                PdfPTable outer2 = CreateTable(new float[] { 100 }, 3, 0.5f, "black");
                outer2.WidthPercentage = 100;
                outer2.AddCell(TOCustomerTbl);

                PDFDocument.Add(outer2);

                // Spacer
                PDFDocument.Add(new Paragraph(" "));

                // Create Contents table structure
                PdfPTable ContentTbl = CreateTable(new float[] { 50, 135, 30, 43, 40 }, 6, 0, "black");
                ContentTbl.WidthPercentage = 100;
                ContentTbl.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // Only the heading cells get a bottom rule. It is reset to 0 after the headings so
                // product rows have no underline.
                ContentTbl.DefaultCell.BorderWidthBottom = 0.5f;
                // "Product" spans the first two columns, which hold the product code and
                // description in each item row.
                ContentTbl.DefaultCell.Colspan = 2;
                ContentTbl.AddCell(new Phrase("Product", fontBold));
                ContentTbl.DefaultCell.Colspan = 1;
                ContentTbl.AddCell(new Phrase("Unit", fontBold));
                ContentTbl.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                ContentTbl.AddCell(new Phrase("Ordered Qty", fontBold));
                ContentTbl.AddCell(new Phrase("Loaded Qty", fontBold));

                ContentTbl.DefaultCell.BorderWidthBottom = 0.0f;

                // Process Contents
                foreach (MaterialJobItemOut mji in data.JobItems)
                {
                    // Alignment is reset at the start of every row because the previous row ended
                    // on right alignment for the quantity cells.
                    ContentTbl.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    ContentTbl.AddCell(new Phrase(mji.ProductCode, font));
                    ContentTbl.AddCell(new Phrase(mji.Product, font));
                    ContentTbl.AddCell(new Phrase(mji.UnitOfSale, font));
                    ContentTbl.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    ContentTbl.AddCell(new Phrase(Convert.ToString(mji.Qty), font));
                    // Each item adds exactly five cells, one full row. The "Loaded Qty" cell is
                    // left blank to be filled in by hand. With no items, the heading row is
                    // followed directly by the notes row.
                    ContentTbl.AddCell(new Phrase(""));
                }

                // Footer

                ContentTbl.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // This draws a rule above the notes row. "Notes:" plus the four-column notes cell
                // make 1 + 4 = 5 columns, one full row.
                ContentTbl.DefaultCell.BorderWidthTop = 0.5f;
                ContentTbl.DefaultCell.Colspan = 1;
                ContentTbl.AddCell(new Phrase("Notes:", fontBold));
                ContentTbl.DefaultCell.Colspan = 4;
                ContentTbl.AddCell(new Phrase(data.Notes, font));

                //Add the contents table to the document
                PDFDocument.Add(ContentTbl);
            }
            catch (Exception ex)
            {
                // Any failure while building the body is written as small red text after whatever
                // tables were already added, instead of being thrown to the caller.
                string Message = ex.Message;
                PDFDocument.Add(new Phrase(Message, ErrorFont));
            }
        }

        #region itsEvents

        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// The name printed after "Printed By:" in every page header.
            /// </summary>
            private string _user { get; set; }

            /// <summary>
            /// Set in the constructor's initializer. OnStartPage dereferences it, so it must be
            /// non-null before the first page starts.
            /// </summary>
            internal PDFLoadingList33 Owner { get; set; }

            public itsEvents(string user)
        {
            _user = user;
        }

        /// <summary>
        /// Runs as each page starts and draws straight onto the page's content layer at absolute
        /// positions, outside the normal flow of document content.
        /// </summary>
        public override void OnStartPage(PdfWriter writer, Document document)
        {
            // Maintain save page top
            float top_ofpage = document.PageSize.Top;
            // For A4, top_ofpage is 842 points, so the header table is written at y = 827 and x =
            // 20.
            CompanyInformation CompInfo = Owner.CompInfo;

            // Header Table
            PdfPTable HeaderTable = new PdfPTable(2);
            HeaderTable.DefaultCell.Border = 0;
            HeaderTable.DefaultCell.Padding = 5;
            HeaderTable.DefaultCell.PaddingBottom = 20;
            HeaderTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            HeaderTable.DefaultCell.FixedHeight = 100;

            if (headerImage != null)
            {
                // ScaleToFit keeps the aspect ratio within 200 × 100 points, so the logo column is
                // exactly as wide as the scaled image.
                headerImage.ScaleToFit(200, HeaderTable.DefaultCell.FixedHeight);
                HeaderTable.SetTotalWidth(new float[] { headerImage.ScaledWidth, 200 });
                HeaderTable.AddCell(headerImage);
            }
            else
            {
                // A zero-width first column puts the company details at the left edge of the
                // header table.
                HeaderTable.SetTotalWidth(new float[] { 0, 200 });
                HeaderTable.AddCell(new Phrase(""));
            }

            List<String> CompanyList = new List<string>();
            // Empty company fields are skipped, the same way as the body addresses, so the block
            // has no blank lines.
            if (!String.IsNullOrEmpty(CompInfo.Name))
                CompanyList.Add(CompInfo.Name);

            if (!String.IsNullOrEmpty(CompInfo.Address1))
                CompanyList.Add(CompInfo.Address1);

            if (!String.IsNullOrEmpty(CompInfo.Address2))
                CompanyList.Add(CompInfo.Address2);

            if (!String.IsNullOrEmpty(CompInfo.Address3))
                CompanyList.Add(CompInfo.Address3);

            if (!String.IsNullOrEmpty(CompInfo.Town))
                CompanyList.Add(CompInfo.Town);

            if (!String.IsNullOrEmpty(CompInfo.Postcode))
                CompanyList.Add(CompInfo.Postcode);
            // Added as a plain string, so this cell uses the table's default font rather than one
            // of the static fonts. WriteSelectedRows then writes only row 0, from x = 20 at y =
            // top − 15.
            HeaderTable.AddCell(string.Join("\n", CompanyList.ToArray()));

            // create canvas for content
            HeaderTable.WriteSelectedRows(0, 1, 20, top_ofpage - 15, writer.DirectContent);

            // Title, printed by & time printed
            AddBoldTextBlock(writer, "Loading List", 570, top_ofpage - 30, PdfContentByte.ALIGN_RIGHT);
            AddTextBlock(writer, "Printed By: " + _user, 570, top_ofpage - 50, PdfContentByte.ALIGN_RIGHT);
            AddTextBlock(writer, DateTime.Now.ToLongDateString(), 570, top_ofpage - 60, PdfContentByte.ALIGN_RIGHT);
            // The time is read as each page starts, in 12-hour form with an AM/PM designator. For
            // example, 14:05 prints as "02:05 PM". Pages rendered across a minute boundary can
            // show different times.
            AddTextBlock(writer, DateTime.Now.ToString("hh:mm tt"), 570, top_ofpage - 70, PdfContentByte.ALIGN_RIGHT);
        }

        /// <summary>
        /// Builds a four-row, four-column signature block and writes all four rows with its top
        /// edge 120 points above the bottom of the page at x = 30. A bottom margin smaller than
        /// about 120 lets body content run into this block.
        /// </summary>
        public override void OnEndPage(PdfWriter writer, Document document)
        {
            PdfPTable Footer = new PdfPTable(4);
            Footer.WidthPercentage = 100;
            // The total width of 100 + 160 + 100 + 160 = 520 points sets the block's absolute
            // layout for WriteSelectedRows.
            Footer.SetTotalWidth(new float[] { 100, 160, 100, 160 });
            Footer.DefaultCell.Border = 0;
            Footer.DefaultCell.Padding = 5;
            Footer.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            Footer.AddCell(new Phrase("Loaded By:", fontBold));
            // Each blank value cell gets a 0.5 bottom border, which forms the line to write on.
            // Label cells get none.
            Footer.DefaultCell.BorderWidthBottom = 0.5f;
            Footer.AddCell(new Phrase("", fontBold));
            Footer.DefaultCell.BorderWidthBottom = 0;
            // The extra left padding on the second label column separates it from the first
            // writing line.
            Footer.DefaultCell.PaddingLeft = 15;
            Footer.AddCell(new Phrase("Received By:", fontBold));
            Footer.DefaultCell.BorderWidthBottom = 0.5f;
            Footer.DefaultCell.PaddingLeft = 5;
            Footer.AddCell(new Phrase("", fontBold));

            Footer.DefaultCell.BorderWidthBottom = 0f;
            Footer.AddCell(new Phrase("Print:", fontBold));
            Footer.DefaultCell.BorderWidthBottom = 0.5f;
            Footer.AddCell(new Phrase("", fontBold));
            Footer.DefaultCell.BorderWidthBottom = 0f;
            Footer.DefaultCell.PaddingLeft = 15;
            Footer.AddCell(new Phrase("Print:", fontBold));
            Footer.DefaultCell.BorderWidthBottom = 0.5f;
            Footer.DefaultCell.PaddingLeft = 5;
            Footer.AddCell(new Phrase("", fontBold));

            Footer.DefaultCell.BorderWidthBottom = 0f;
            Footer.AddCell(new Phrase("Date:", fontBold));
            Footer.DefaultCell.BorderWidthBottom = 0.5f;
            Footer.AddCell(new Phrase("", fontBold));
            Footer.DefaultCell.BorderWidthBottom = 0f;
            Footer.DefaultCell.PaddingLeft = 15;
            Footer.AddCell(new Phrase("Date:", fontBold));
            Footer.DefaultCell.BorderWidthBottom = 0.5f;
            Footer.DefaultCell.PaddingLeft = 5;
            Footer.AddCell(new Phrase("", fontBold));

            Footer.DefaultCell.BorderWidthBottom = 0f;
            Footer.AddCell(new Phrase("Time:", fontBold));
            Footer.DefaultCell.BorderWidthBottom = 0.5f;
            Footer.AddCell(new Phrase("", fontBold));
            Footer.DefaultCell.BorderWidthBottom = 0f;
            Footer.DefaultCell.PaddingLeft = 15;
            Footer.AddCell(new Phrase("Time:", fontBold));
            Footer.DefaultCell.BorderWidthBottom = 0.5f;
            Footer.DefaultCell.PaddingLeft = 5;
            Footer.AddCell(new Phrase("", fontBold));

            // create canvas for content
            Footer.WriteSelectedRows(0, 4, 30, 120, writer.DirectContent);
        }

        /// <summary>
        /// Text operators on PdfContentByte must sit between BeginText and EndText.
        /// </summary>
        private void AddTextBlock(PdfWriter writer, string text, float left, float top, int align)
        {
            PdfContentByte cb = writer.DirectContent;

            cb.BeginText();

            // A Helvetica BaseFont with CP1252 encoding is created on every call and not embedded,
            // so characters outside that code page cannot be shown.
            cb.SetFontAndSize(BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false), fontSize);
            cb.ShowTextAligned(align, text, left, top, 0);

            cb.EndText();
        }

        /// <summary>
        /// Same as AddTextBlock but with Helvetica-Bold, used for the "Loading List" title.
        /// </summary>
        private void AddBoldTextBlock(PdfWriter writer, string text, float left, float top, int align)
        {
            PdfContentByte cb = writer.DirectContent;

            cb.BeginText();

            cb.SetFontAndSize(BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false), fontSize);
            cb.ShowTextAligned(align, text, left, top, 0);

            cb.EndText();
        }

        /// <summary>
        /// Places img directly on the page's content layer instead of in a table or the document
        /// flow.
        /// </summary>
        private void AddImageBlock(PdfWriter writer, iTextSharp.text.Image img)
        {
            PdfContentByte cb = writer.DirectContent;

            cb.AddImage(img);
        }

        #endregion
    }
}
}
