/*
 * Builds a one-off A4 PDF for a single material order into an in-memory stream. The constructor
 * ties a writer and a page event to the document, and GeneratePDF is then called once: it stores
 * the sending company's details, opens the document, which fires the first page event, adds the
 * order body and closes it. The nested event class draws the company logo, address and title at
 * fixed coordinates at the start of every page, reading the details from the per-thread static
 * field rather than from the instance. Errors while building the body are printed into the PDF in
 * red instead of being thrown.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.draw;

#endregion

namespace Zalronia.Reporting.Modules.Material
{
    /// <summary>
    ///     Create PDF for Material Order
    /// </summary>
    public class PDFMaterialOrder : PDFBase
    {
        /// <summary>
        /// Created once in the constructor over this instance's document and memory stream; iText
        /// hands this writer to the page event on each page.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// Static initializers run in text order, so these colour and size fields must stay above
        /// the font fields that read them; moved below, the fonts would be built with a null colour
        /// and a size of 0.
        /// </summary>
        private static BaseColor fontColour = BaseColor.BLACK;
        private static float fontSize = 10;
        private static float fontSizeLarge = 12;

        //define fonts for use in the report
        private static Font font = FontFactory.GetFont("Helvetica", fontSize, Font.NORMAL, fontColour);
        /// <summary>
        /// The fonts are static and so shared by every instance and thread; fontSize is also read
        /// by the nested event class for the header title.
        /// </summary>
        private static Font fontBold = FontFactory.GetFont("Helvetica", fontSize, Font.BOLD, fontColour);
        private static Font fontLarger = FontFactory.GetFont("Helvetica", fontSizeLarge, Font.NORMAL, fontColour);
        private static Font fontLargerBold = FontFactory.GetFont("Helvetica", fontSizeLarge, Font.BOLD, fontColour);
        private static Font ErrorFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.RED);
        //end font defintions  

        [ThreadStatic]
        private static CompanyInformation CompInfo;

        /// <summary>
        /// Padding is passed to Document in left, right, top, bottom order, not in parameter order.
        /// The header is drawn at absolute positions from the page top down to about 115 points (15
        /// offset plus a 100-point row), so paddingTop must leave that room or body content
        /// overlaps it.
        /// </summary>
        public PDFMaterialOrder(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            //initialize the memory stream object
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Keeps the memory stream open when the document is closed, so GeneratePDF can still
            // return it.
            pdfWrite.CloseStream = false;

            //define the page event handler
            //for this report the page event
            //will force repeating header blocks for each report page
            pdfWrite.PageEvent = new itsEvents();

        } //constructor

        /// <summary>
        /// sender must not be null, because the first page event reads its fields during Open. The
        /// returned stream's Position is left where writing ended, so a reader has to seek to 0
        /// first.
        /// </summary>
        public MemoryStream GeneratePDF(MaterialOrderHelper.OrderDetailsOut data, CompanyInformation sender )
        {
            // The page event reads the company details through this static field, so it has to be
            // set before Open, which starts the first page. The field is per thread, so orders
            // generated at the same time on different threads each keep their own.
            CompInfo = sender;
            
            //open the document for writing
            PDFDocument.Open();

            //generate data rows from the list of data
            GenerateReportData(data);

            //close the doc
            PDFDocument.Close();

            return DocumentMemoryStream;

        } //GeneratePDF

        /// <summary>
        /// Lays out two summary blocks side by side, then the item grid, adding each straight to
        /// the open document, so it has to run between Open and Close.
        /// </summary>
        private void GenerateReportData(MaterialOrderHelper.OrderDetailsOut data)
        {            
            try
            {
                // Left summary block: each label and value pair fills one row of the two-column
                // table.
                var atable = CreateTable(new float[] { 35, 65 }, 2, 0, "white");

                atable.WidthPercentage = 100;
                atable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                atable.AddCell(new Phrase("Order No:", fontBold));
                atable.AddCell(new Phrase(data.OrderNo, font));
                atable.AddCell(new Phrase("Cust Order No:", fontBold));
                atable.AddCell(new Phrase(data.CustomerOrderNo, font));
                atable.AddCell(new Phrase("Date:", fontBold));
                atable.AddCell(new Phrase(data.Date, font));
                atable.AddCell(new Phrase("Status:", fontBold));
                atable.AddCell(new Phrase(data.Status, font));
                // A pair of empty cells makes one blank row, used as vertical spacing between
                // groups of fields.
                atable.AddCell("");
                atable.AddCell("");

                atable.AddCell("");
                atable.AddCell("");

                
                atable.AddCell(new Phrase("Ordered By:", fontBold));
                atable.AddCell(new Phrase(data.OrderedByName, font));

                atable.AddCell(new Phrase("Ordered By Tel:", fontBold));
                atable.AddCell(new Phrase(data.OrderedByTel, font));

                atable.AddCell(new Phrase("Ordered By Email:", fontBold));
                atable.AddCell(new Phrase(data.OrderedByEmail, font));

                atable.AddCell(new Phrase("Site Contact:", fontBold));
                atable.AddCell(new Phrase(data.SiteContactName, font));

                atable.AddCell(new Phrase("Site Contact Tel:", fontBold));
                atable.AddCell(new Phrase(data.SiteContactTel, font));

                atable.AddCell(new Phrase("Site Contact Email:", fontBold));
                atable.AddCell(new Phrase(data.SiteContactEmail, font));

                atable.AddCell("");
                atable.AddCell("");

                
                atable.AddCell("");
                atable.AddCell("");

                atable.AddCell(new Phrase("Address Type:", fontBold));
                atable.AddCell(new Phrase(data.AddressType, font));
                atable.AddCell(new Phrase("Area:", fontBold));
                atable.AddCell(new Phrase(data.Area, font));
                atable.AddCell(new Phrase("Zone:", fontBold));
                atable.AddCell(new Phrase(data.Zone, font));
                atable.AddCell(new Phrase("SIC Code:", fontBold));
                atable.AddCell(new Phrase(data.SICCode, font));
                atable.AddCell(new Phrase("Reference:", fontBold));
                atable.AddCell(new Phrase(data.Ref, font));

                var atable2 = CreateTable(new float[] { 30, 70 }, 2, 0, "white");

                atable2.WidthPercentage = 100;
                atable2.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                // With Colspan 2 every cell takes a whole row, so in this block each label sits on
                // its own row above its value.
                atable2.DefaultCell.Colspan = 2;
                atable2.AddCell(new Phrase("Account:", fontBold));
                atable2.AddCell(new Phrase(data.AccountNo + " - " + data.AccountName, font));

                atable2.AddCell("");
                atable2.AddCell("");

                atable2.AddCell(new Phrase("Address:", fontBold));
                atable2.AddCell(new Phrase(data.AddressFull, font));

                atable2.AddCell("");
                atable2.AddCell("");

                atable2.AddCell("");
                atable2.AddCell("");

                atable2.AddCell(new Phrase("Last Job Details:", fontBold));
                // From here cells span one column again, so the ticket and date labels sit beside
                // their values.
                atable2.DefaultCell.Colspan = 1;
                atable2.AddCell(new Phrase("Ticket No:", fontBold));
                atable2.AddCell(new Phrase(data.LastJobTicketNo, font));
                atable2.AddCell(new Phrase("Date:", fontBold));
                // A missing last-job date prints as an empty cell instead of failing.
                atable2.AddCell(new Phrase(data.LastJobDateTaken.HasValue ? data.LastJobDateTaken.Value.ToShortDateString() : "", font));

                // Outer table placing the left block (60) beside the right block (40) as two
                // nested cells of a single row.
                var atableTop = CreateTable(new float[] { 60, 40 }, 5, 0, "white");

                atableTop.WidthPercentage = 100;
                atableTop.AddCell(atable);
                atableTop.AddCell(atable2);

                PDFDocument.Add(atableTop);

                PDFDocument.Add(new Paragraph(" "));

                var headerChunk = new Chunk("Order Items", fontBold);

                // Underline 1 point thick, drawn 3 points below the baseline.
                headerChunk.SetUnderline(1f, -3f);

                PDFDocument.Add(new Paragraph(headerChunk));

                PDFDocument.Add(new Phrase(""));

                // With no items, a one-line message replaces the grid.
                if (data.OrderItems.Any())
                {
                    // Ten columns, matching the ten header cells and the ten cells added per item,
                    // so each item fills exactly one row.
                    var table = CreateTable(new float[] { 15, 15, 15, 15, 15, 15, 15, 15, 15, 15 }, 2, 0, "white");

                    table.WidthPercentage = 100;
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    //make sure the grid headers are repeated when a new page ia added
                    table.HeaderRows = 1;

                    table.AddCell(new Phrase("Material", fontBold));
                    table.AddCell(new Phrase("Unit", fontBold));
                    table.AddCell(new Phrase("Outlet", fontBold));
                    table.AddCell(new Phrase("Cust Order No", fontBold));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    table.AddCell(new Phrase("Qty Ordered", fontBold));
                    table.AddCell(new Phrase("Qty In Progress", fontBold));
                    table.AddCell(new Phrase("Qty Complete", fontBold));
                    table.AddCell(new Phrase("PPU", fontBold));
                    table.AddCell(new Phrase("Vat", fontBold));
                    table.AddCell(new Phrase("Total", fontBold));

                    foreach (var assetItemData in data.OrderItems)
                    {
                        // Alignment is reset for each row because the previous row ended
                        // right-aligned for its numeric cells.
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                        table.AddCell(new Phrase(assetItemData.Product, font));
                        table.AddCell(new Phrase(assetItemData.Unit, font));
                        table.AddCell(new Phrase(assetItemData.Outlet, font));
                        table.AddCell(new Phrase(assetItemData.CustomerOrderNo, font));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        // F2 gives two decimals, e.g. 2.5 becomes 2.50; the C2 cells below use the
                        // current culture's currency symbol, so under en-GB 12.5 prints as £12.50.
                        table.AddCell(new Phrase(String.Format("{0:F2}", assetItemData.QuantityOrdered), font));
                        table.AddCell(new Phrase(String.Format("{0:F2}", assetItemData.QuantityDispatched), font));
                        table.AddCell(new Phrase(String.Format("{0:F2}", assetItemData.QuantityCompleted), font));
                        table.AddCell(new Phrase(String.Format("{0:C2}", assetItemData.PPU), font));
                        table.AddCell(new Phrase(String.Format("{0:C2}", assetItemData.Vat), font));
                        table.AddCell(new Phrase(String.Format("{0:C2}", assetItemData.Total), font));
                    }

                    PDFDocument.Add(table);
                }
                else
                {
                    PDFDocument.Add(new Paragraph("No order items", font));
                }
            }
            catch (Exception e)
            {
                // The error text is written into the document in red and not rethrown, so
                // GeneratePDF still closes and returns a PDF holding whatever was added before the
                // failure, followed by the message.
                var x = e.Message;
                PDFDocument.Add(new Phrase(x, ErrorFont));
            }

        } //GenerateReportData

        //data class to hold events for page events
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Returns null for an empty URL or for any failure to load the image, so a bad logo
            /// URL leaves the header without a logo instead of breaking page rendering.
            /// </summary>
            public iTextSharp.text.Image TransalateImageUrlToImage(string url)
            {
                try
                {
                    if (!String.IsNullOrEmpty(url))
                    {
                        var logo = iTextSharp.text.Image.GetInstance(new Uri(url));

                        if (logo != null)
                        {
                            logo.ScalePercent(50);
                        }

                        return logo;
                    }
                    else
                    {
                        return null;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }

            /// <summary>
            /// Runs on every new page, including the first during Open, and draws straight onto the
            /// page's direct content, outside the document flow.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                var y = document.PageSize.Top;

                var headerTable = new PdfPTable(2);

                headerTable.DefaultCell.Border = 0;
                headerTable.DefaultCell.Padding = 5f;
                headerTable.DefaultCell.PaddingBottom = 20f;
                headerTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // The fixed 100-point row height also bounds the logo height below.
                headerTable.DefaultCell.FixedHeight = 100f;

                var logo = TransalateImageUrlToImage(CompInfo.ImgHeaderUrl);

                if (logo != null)
                {
                    // The logo is scaled to fit inside 200 by 100 points with its aspect kept, and
                    // the first column then takes exactly its scaled width; e.g. a 400x100 image
                    // becomes 200x50 and gets a 200-point column.
                    logo.ScaleToFit(200, headerTable.DefaultCell.FixedHeight);

                    // An absolute total width is required before WriteSelectedRows can place the
                    // table.
                    headerTable.SetTotalWidth(new float[] { logo.ScaledWidth, 200 });

                    headerTable.AddCell(logo);
                }
                else
                {
                    // Without a logo the first column has zero width, so the address starts at the
                    // table's left edge.
                    headerTable.SetTotalWidth(new float[] { 0, 200 });
                    headerTable.AddCell(new Phrase("")); 
                }

                // Only non-empty company fields are kept, so absent lines leave no blank gaps;
                // they are joined one per line in the second cell.
                var address = new List<string>();

                if (!String.IsNullOrEmpty(CompInfo.Name))
                {
                    address.Add(CompInfo.Name);
                }

                if (!String.IsNullOrEmpty(CompInfo.Address1))
                {
                    address.Add(CompInfo.Address1);
                }

                if (!String.IsNullOrEmpty(CompInfo.Address2))
                {
                    address.Add(CompInfo.Address2);
                }

                if (!String.IsNullOrEmpty(CompInfo.Address3))
                {
                    address.Add(CompInfo.Address3);
                }

                if (!String.IsNullOrEmpty(CompInfo.Town))
                {
                    address.Add(CompInfo.Town);
                }

                if (!String.IsNullOrEmpty(CompInfo.Postcode))
                {
                    address.Add(CompInfo.Postcode);
                }

                headerTable.AddCell(String.Join("\n", address.ToArray()));

                // Writes row 0, the single row, with its top-left corner at x=20 and 15 points
                // below the page top.
                headerTable.WriteSelectedRows(0, 1, 20, y - 15, writer.DirectContent);

                // Alignment 2 is right alignment, so the title ends at x=570, about 25 points in
                // from the right edge of a 595-point-wide A4 page, with its baseline 30 points
                // below the top.
                AddBoldTextBlock(writer, "Material Order", (570f), (y - 30f), 2);
            }

            /// <summary>
            /// No footer is drawn.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {

            }

            //add a text block to the pdf
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, int align)
            {
                // Uses the outer class's 10-point size; the base font is created on each call with
                // CP1252 encoding and is not embedded.
                var content = writer.DirectContent;

                content.BeginText();

                content.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);

                content.ShowTextAligned(align, text, left, top, 0);

                content.EndText();
            }

            private void AddBoldTextBlock(PdfWriter writer, string text, float left, float top, int align)
            {
                var content = writer.DirectContent;

                content.BeginText();

                content.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, BaseFont.CP1252, false), fontSize);

                content.ShowTextAligned(align, text, left, top, 0);

                content.EndText();
            }
            //add an image

            private void AddImageBlock(PdfWriter writer, iTextSharp.text.Image img)
            {
                // AddImage on direct content needs the image to carry an absolute position set by
                // the caller.
                var content = writer.DirectContent;

                content.AddImage(img);
            }
        }
    }
}
