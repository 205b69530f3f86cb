/*
 * Builds an A4 PDF price list in memory with iTextSharp, one page per company in the input list.
 * The constructor ties a Document to a PdfWriter over a MemoryStream and attaches the nested
 * page-event class, so the shared header and footer renderers run on every page. GeneratePDF opens
 * the document, lets GenerateReportData lay out each company's header block and its two
 * side-by-side price columns, then closes the document and returns the stream.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia.Prices;

namespace Zalronia.Reporting.Finance
{
    public class PDFPriceReport_BraviNor : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;

        /// <summary>
        /// Margins arrive as left, top, right, bottom and are passed on in iText's left, right,
        /// top, bottom order. The page event is attached before the document is opened, so the
        /// first page also gets its header. The flag becomes the writer's CloseStream, which
        /// decides whether closing the document also closes the MemoryStream.
        /// </summary>
        public PDFPriceReport_BraviNor(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new PDFPriceReport_BraviNor.itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Returns the MemoryStream the constructor created. When the stream stays open it is
        /// rewound to position 0, so a caller can read the PDF from its start.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PriceHelper.PriceExportReport> data)
        {
            ReportTitle = reportTitle;
            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();

            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Per company it writes a two-cell header row with the timestamp and the address, then a
        /// spacer, then a body table. The body table holds the Location 0 prices on the left and
        /// the Location 1 prices on the right. Prices with any other Location are not printed.
        /// </summary>
        private void GenerateReportData(List<PriceHelper.PriceExportReport> data)
        {
            try
            {
                Font HeaderFontBold = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
                Font NormalFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

                // cc is incremented before the check, so a break follows every company but the
                // last. With three companies, cc is 1 and 2 before the two breaks, and 3 with
                // none.
                int cc = 0;
                foreach (PriceHelper.PriceExportReport company in data)
                {
                    PdfPTable head_table = CreateTable(new float[] { 50, 50 }, 4, 0, "black");
                    head_table.WidthPercentage = 98;
                    head_table.SetWidths(new float[] { 50, 50 });
                    // DateTime.Now is formatted with the current culture, so this shows when the
                    // PDF was generated, not a date from the data.
                    head_table.AddCell(new Phrase("Date " + DateTime.Now.ToString(), HeaderFontBold));

                    // Only non-empty parts are kept, in fixed order, and joined with carriage
                    // returns into one cell. If all parts are empty, the account name fills the
                    // second cell instead.
                    List<string> address = new List<string>();
                    if (!string.IsNullOrEmpty(company.AddressName))
                        address.Add(company.AddressName);
                    if (!string.IsNullOrEmpty(company.AddressLine1))
                        address.Add(company.AddressLine1);
                    if (!string.IsNullOrEmpty(company.AddressLine2))
                        address.Add(company.AddressLine2);
                    if (!string.IsNullOrEmpty(company.AddressLine3))
                        address.Add(company.AddressLine3);
                    if (!string.IsNullOrEmpty(company.AddressLine4))
                        address.Add(company.AddressLine4);
                    if (!string.IsNullOrEmpty(company.AddressPostcode))
                        address.Add(company.AddressPostcode);

                    string output = String.Join("\r", address.ToArray());

                    if (!String.IsNullOrEmpty(output))
                        head_table.AddCell(new Phrase(output, NormalFont));
                    else
                        head_table.AddCell(new Phrase("Account: " + company.AccountName, NormalFont));

                    PDFDocument.Add(head_table);
                    PDFDocument.Add(new Phrase("\n\n", HeaderFontBold));

                    PdfPTable bodyTable = CreateTable(new float[] { 50, 50 }, 4, 0, "black");
                    bodyTable.WidthPercentage = 98;
                    bodyTable.SetWidths(new float[] { 50, 50 });

                    PdfPTable table = CreateTable(new float[] { 80, 20 }, 4, 0, "black");
                    table.WidthPercentage = 98;
                    table.SetWidths(new float[] { 80, 20 });

                    // Each price becomes one row: the bold description takes 80% and the value
                    // 20%, formatted as currency for the current culture and sorted by Order.
                    foreach (var item in company.Prices.Where(a => a.Location == 0).OrderBy(a => a.Order))
                    {
                        table.AddCell(new Phrase(item.ProductDescription, HeaderFontBold));
                        table.AddCell(new Phrase(string.Format("{0:C}", item.AccountValue), NormalFont));
                    }

                    PdfPTable table2 = CreateTable(new float[] { 80, 20 }, 4, 0, "black");
                    table2.WidthPercentage = 98;
                    table2.SetWidths(new float[] { 80, 20 });

                    foreach (var item in company.Prices.Where(a => a.Location == 1).OrderBy(a => a.Order))
                    {
                        table2.AddCell(new Phrase(item.ProductDescription, HeaderFontBold));
                        table2.AddCell(new Phrase(string.Format("{0:C}", item.AccountValue), NormalFont));
                    }

                    // The two nested tables become the outer table's two cells, left then right.
                    bodyTable.AddCell(table);
                    bodyTable.AddCell(table2);

                    PDFDocument.Add(bodyTable);

                    cc++;

                    if (cc < data.Count())
                        PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the same exception with its original stack trace.
                string message = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// iText calls OnStartPage and OnEndPage on every page, and each forwards to a static
        /// PDFBase renderer.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderHeader(document, writer);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
