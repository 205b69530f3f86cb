/*
 * Renders a list of quotes into one A4 PDF written to the caller's stream, using iTextSharp.
 * GeneratePDF creates the document and writer held in shared fields, and all the Add methods write
 * into them. OutputQuote lays out each quote as a company header, then a details block, then item
 * tables of two rows per page, each followed by an absolute-positioned footer, and finally a
 * totals block. CompanyInformation must be set before GeneratePDF, because every header reads its
 * image URL and address.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using Zalronia.DataBase;
using System.Collections.Generic;
using System.IO;

namespace Zalronia.Reporting.Quotes
{
    public class QuotePDFGenerator : PdfPageEventHelper
    {
        /// <summary>
        /// Created on each GeneratePDF call; every Add method writes into it, so none of them can
        /// run before GeneratePDF has opened it.
        /// </summary>
        private Document doc;
        /// <summary>
        /// AddFooter uses its DirectContent to draw outside the normal flow of added elements.
        /// </summary>
        private PdfWriter writer;
        public CompanyInformation CompanyInformation { get; set; }
        /// <summary>
        /// Only the details and item fonts read this; the two default fonts below are fixed to
        /// Helvetica.
        /// </summary>
        public string FontFamily = "Helvetica";
        private Font defaultFont = FontFactory.GetFont("Helvetica", 12, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
        private Font defaultFontBold = FontFactory.GetFont("Helvetica", 12, iTextSharp.text.Font.BOLD, BaseColor.BLACK);



        public void GeneratePDF(List<QuoteData> quotes, Stream outputStream)
        {
            // A4 with 10pt margins on every side.
            doc = new Document(PageSize.A4, 10f, 10f, 10f, 10f);
            writer = PdfWriter.GetInstance(doc, outputStream);
            // Registers this instance for page events; the two overrides below have empty bodies,
            // so headers and footers come only from the explicit calls in OutputQuote.
            writer.PageEvent = this;
            doc.Open();

            foreach (QuoteData quote in quotes)
            {
                OutputQuote(quote);
                // Each quote starts on a fresh page; closing the document after the last quote
                // finishes writing the PDF to outputStream.
                doc.NewPage();
            }

            doc.Close();
        }



        private void OutputQuote(QuoteData quote)
        {
            AddHeader();
            AddQuoteDetails(quote);

            // With 5 items the loop runs for i = 0, 2 and 4, giving item pages of 2, 2 and 1 rows,
            // each with a footer. Each is followed by a new page with a header, and the totals
            // land on that last page, which gets no footer. With no items the loop is skipped and
            // the totals follow the details on the first page.
            int rowsPerPage = 2;
            for (int i = 0; i < quote.QuoteItems.Count; i += rowsPerPage)
            {
                AddQuoteItems(quote.QuoteItems, i, rowsPerPage);
                AddFooter();
                doc.NewPage();
                AddHeader();
            }

            AddTotals(quote);
        }

        private void AddHeader()
        {
            // Three equal borderless columns: logo, title and company address.
            PdfPTable headerTable = new PdfPTable(3)
            {
                WidthPercentage = 100,
                DefaultCell = { Border = Rectangle.NO_BORDER },
                SpacingBefore = 10f,
                SpacingAfter = 10f
            };

            // PDFHelper scales the image to 100 by 50; this runs on every header, so once per
            // page.
            var img = PDFHelper.GetImageFromUrl(CompanyInformation.ImgHeaderUrl, 100f, 50f);
            headerTable.AddCell(img);

            PdfPCell labelHeader = new PdfPCell
            {
                Border = Rectangle.NO_BORDER,
                HorizontalAlignment = Element.ALIGN_CENTER,
                VerticalAlignment = Element.ALIGN_MIDDLE,
                Phrase = new Phrase("QUOTATION",defaultFontBold)
            };
            headerTable.AddCell(labelHeader);

            PdfPCell companyAddressCell = new PdfPCell
            {
                Border = Rectangle.NO_BORDER,
                HorizontalAlignment = Element.ALIGN_RIGHT,
                VerticalAlignment = Element.ALIGN_MIDDLE,
                Phrase = new Phrase(CompanyInformation.GetAddressString(),defaultFont)
            };
            headerTable.AddCell(companyAddressCell);
         
            doc.Add(headerTable);
        }

        private void AddQuoteDetails(QuoteData qd)
        {
            Font ItemsDefaultFont = FontFactory.GetFont(FontFamily, 12);

            PdfPTable detailsTable = new PdfPTable(3)
            {
                WidthPercentage = 100,
                DefaultCell = { Border = Rectangle.NO_BORDER },
                SpacingBefore = 10f,
                SpacingAfter = 10f
            };
            
            // Relative widths: the address takes half the width, and each label and value a
            // quarter.
            detailsTable.SetWidths(new int[] {50,25,25});

            // Spanning three rows, this cell fills the left column, so the six cells added after
            // it fill the right two columns as three label/value pairs.
            PdfPCell addressCell = new PdfPCell
            {
                Border = Rectangle.NO_BORDER,
                Rowspan = 3,
                
            };
            addressCell.AddElement(new Phrase("Invoice Address", defaultFontBold));
            addressCell.AddElement(new Phrase(qd.GetAccountAddressString(),defaultFont));
            detailsTable.AddCell(addressCell);
            detailsTable.AddCell(new Phrase("Quote No:", defaultFontBold));
            // A null quote number prints as 0.
            detailsTable.AddCell(new Phrase(qd.QuoteNumber.GetValueOrDefault().ToString(),defaultFont));
            detailsTable.AddCell(new Phrase("Date:", defaultFontBold));
            // The date is when the PDF is generated, in the current culture's short date format,
            // not a value from the quote.
            detailsTable.AddCell(new Phrase(System.DateTime.Now.ToShortDateString(),defaultFont));
            detailsTable.AddCell(new Phrase("Account No:", defaultFontBold));
            detailsTable.AddCell(new Phrase("0000",defaultFont));

            doc.Add(detailsTable);
        }

        private void AddQuoteItems(List<QuoteItemData> items, int startIndex, int maxRows)
        {
            Font ItemsDefaultFont = FontFactory.GetFont(FontFamily, 10);
            // Copied before setting bold so the regular item font stays unchanged.
            Font ItemsDefaultFontBold = new Font(ItemsDefaultFont);
            ItemsDefaultFontBold.SetStyle("bold");

            PdfPTable table = new PdfPTable(5)
            {
                WidthPercentage = 100,
                SpacingBefore = 10f,
                SpacingAfter = 10f
            };

            // Relative widths out of 100; the description gets 40 parts.
            table.SetWidths(new int[] { 15, 40, 15, 15, 15 });

            // The headings are added to every chunk's table, so each page's items carry their own
            // header row.
            table.AddCell(new Phrase("Code", ItemsDefaultFontBold));
            table.AddCell(new Phrase("Description", ItemsDefaultFontBold));
            table.AddCell(new Phrase("Unit", ItemsDefaultFontBold));
            table.AddCell(new Phrase("Qty", ItemsDefaultFontBold));
            table.AddCell(new Phrase("PPU", ItemsDefaultFontBold));

            // Stops at whichever comes first, the end of the list or the chunk size; for 5 items
            // and startIndex 4, only index 4 is written.
            for (int i = startIndex; i < items.Count && i < startIndex + maxRows; i++)
            {
                var item = items[i];
                table.AddCell(new Phrase(item.ProductCode, ItemsDefaultFont));
                table.AddCell(new Phrase(item.ProductDescription, ItemsDefaultFont));
                table.AddCell(new Phrase(item.UnitOfSaleDescription, ItemsDefaultFont));
                PdfPCell qty = new PdfPCell
                {
                    HorizontalAlignment = Element.ALIGN_RIGHT,
                    Phrase = new Phrase(item.Quantity.ToString("N2"), ItemsDefaultFont)
                };
                table.AddCell(qty);
                
                PdfPCell ppu = new PdfPCell
                {
                    HorizontalAlignment = Element.ALIGN_RIGHT,
                    Phrase = new Phrase(item.PricePerUnit.ToString("N2"), ItemsDefaultFont)
                };
                table.AddCell(ppu);
            }
            doc.Add(table);
        }

        private void AddTotals(QuoteData qd)
        {
            PdfPTable totalsTable = new PdfPTable(3)
            {
                WidthPercentage = 100,
                DefaultCell = { Border = Rectangle.NO_BORDER },
                SpacingBefore = 10f,
                SpacingAfter = 10f
            };
            totalsTable.SetWidths(new int[] { 50, 25, 25 });

            // The delivery address spans the three total rows on the left, matching the layout of
            // the details block.
            PdfPCell addressCell = new PdfPCell
            {
                Rowspan = 3,
                Border = Rectangle.NO_BORDER
            };
            addressCell.AddElement(new Phrase("Delivery Address", defaultFontBold));
            // This phrase is built without a font, so it uses iText's default rather than
            // defaultFont.
            addressCell.AddElement(new Phrase(qd.GetDeliveryAddressString()));
            totalsTable.AddCell(addressCell);

            totalsTable.AddCell(new Phrase("Nett:", defaultFontBold)); 
            // C formats with the current culture's currency symbol and decimal places.
            totalsTable.AddCell(new Phrase(qd.NettTotal.ToString("C"),defaultFont));

            totalsTable.AddCell(new Phrase("VAT:", defaultFontBold)); 
            totalsTable.AddCell(new Phrase(qd.VATTotal.ToString("C"),defaultFont));

            totalsTable.AddCell(new Phrase("Total:", defaultFontBold)); 
            totalsTable.AddCell(new Phrase(qd.Total.ToString("C"),defaultFont));

            doc.Add(totalsTable);

        }

        private void AddFooter()
        {

            // TotalWidth is needed by CalculateHeights and WriteSelectedRows, which place the
            // table at an absolute position instead of adding it to the flow.
            PdfPTable footerTable = new PdfPTable(1)
            {
                WidthPercentage = 100,
                TotalWidth = doc.PageSize.Width,
                SpacingBefore = 10f,
                SpacingAfter = 10f
            };

            PdfPCell footerCell = new PdfPCell
            {
                HorizontalAlignment = Element.ALIGN_CENTER,
                VerticalAlignment = Element.ALIGN_MIDDLE,
                Phrase = new Phrase("Footer text goes here...", defaultFont)
            };
            footerTable.AddCell(footerCell);

            float height = footerTable.CalculateHeights(true);
            // Draws all rows from x = 0 with the table's top edge at height + 5 above the page
            // bottom. The footer's bottom therefore sits 5pt above the page edge on the current
            // page, whatever the document margins are.
            footerTable.WriteSelectedRows(0, footerTable.Rows.Count, 0, height + 5, writer.DirectContent);
        }

        public override void OnStartPage(PdfWriter writer, Document document)
        {

            
        }
        public override void OnEndPage(PdfWriter writer, Document document)
        {
            
        }

        
    }
}
