/*
 * Builds an A4 PDF of duty-of-care waste transfer notes, one page per report item, using
 * iTextSharp and writing into a memory stream. The constructor creates the Document, the stream
 * and a PdfWriter, and attaches the nested page-event class. GeneratePDF puts the sender, logo and
 * signature into thread-static fields, then opens the document, fills it through
 * GenerateReportData, closes it and rewinds the stream. The page-event class reads those same
 * thread-static fields to draw the sender header and logo at the top of each page. Each instance
 * produces one document, because GeneratePDF closes the Document it was built with.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using FenbeNia.Modules.DutyOfCare;
using static FenbeNia.Modules.DutyOfCare.DutyofCareHelper;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Trade
{
    public class PDFDutyofcareHelper17 : PDFBase
    {
        /// <summary>
        /// The fonts below read this colour once, when the type is initialized, so changing it
        /// later recolours only the cell borders that read it on each use.
        /// </summary>
        public static BaseColor textColor = BaseColor.BLACK;

        public static Font _normFont = FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.NORMAL, textColor);
        public static Font _boldFont = FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, textColor);
        public static Font _boldLargerFont = FontFactory.GetFont(FontFactory.HELVETICA, 11, Font.BOLD, textColor);

        public static Font _smallFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, textColor);
        public static Font _smallBoldFont = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, textColor);
        public static Font _smallUnderlinedFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.UNDERLINE, textColor);

        /// <summary>
        /// ThreadStatic gives each thread its own copy, so reports built at the same time on
        /// different threads keep their own sender. Two instances used one after the other on the
        /// same thread share these values.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        [ThreadStatic]
        public static Image _logo;
        [ThreadStatic]
        public static Image _signature;

        /// <summary>
        /// iTextSharp's Document takes its margins in the order left, right, top, bottom, so the
        /// arguments are reordered here. CloseStream false keeps the MemoryStream open after
        /// Document.Close, so GeneratePDF can rewind it and return it.
        /// </summary>
        public PDFDutyofcareHelper17(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            PdfWriter writer = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            writer.PageEvent = new itsEvents();
            writer.CloseStream = false;
        }

        /// <summary>
        /// Same as the constructor above, except the caller sets the writer's CloseStream flag.
        /// When that flag is true, Close also closes the MemoryStream.
        /// </summary>
        public PDFDutyofcareHelper17(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();

            PdfWriter writer = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            writer.PageEvent = new itsEvents();
            writer.CloseStream = closeWriterOpen;
        }

        /// <summary>
        /// Returns the instance's own DocumentMemoryStream. The caller gets that stream itself,
        /// positioned at 0 when it is still open.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PDFDutyofcareItem> reportItems, CompanyInformation sender)
        {
            ReportTitle = reportTitle;
            // Sender, _logo and _signature are static per thread. The page event reads them, so
            // they must be set before Open fires the first OnStartPage.
            Sender = sender;
            // When a URL is empty or fails to load, the helper returns null, and the logo or
            // signature is left out of the page.
            _logo = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            _signature = TransalateImageUrlToImage(Sender.ImgDoCHeader);

            PDFDocument.Open();
            GenerateReportData(reportItems);
            PDFDocument.Close();

            // Setting Position on a closed MemoryStream throws. The empty catch lets the stream be
            // returned unchanged when the writer closed it.
            try
            {
                DocumentMemoryStream.Position = 0;
            }
            catch { }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Each item becomes one three-column table. NewPage keeps each table on its own page.
        /// </summary>
        private void GenerateReportData(List<PDFDutyofcareItem> _reportItems)
        {
            for (int i = 0; i < _reportItems.Count; i++)
            {
                var item = _reportItems[i];
                // FirstOrDefault gives null when an item has no products. The frequency line
                // further down then shows empty values.
                var mainProduct = item.Products.FirstOrDefault();

                // The blank lines push the table down, below the header that the page event draws
                // at fixed positions about 35 to 75 points under the top edge.
                PDFDocument.Add(new Phrase("\n\n\n\n\n"));
                // Three equal columns across 90% of the usable width.
                PdfPTable table = new PdfPTable(new float[] { 250, 250, 250 });
                table.SetWidths(new float[] { 250, 250, 250 });
                table.WidthPercentage = 90;

                table.DefaultCell.PaddingLeft = 5;
                table.DefaultCell.PaddingRight = 5;
                table.DefaultCell.BorderWidth = 0;
                table.DefaultCell.BorderColor = textColor;

                // Colspan on DefaultCell applies to every cell added after it, so each row is
                // built by switching the span between 3, 2 and 1 so that every row adds up to
                // three columns.
                table.DefaultCell.Colspan = 3;
                table.AddCell(" ");
                table.DefaultCell.Colspan = 1;
                table.AddCell(new Phrase("Invoice Address: ", _boldFont));
                table.AddCell(new Phrase("Doc Number: " + item.DocRef, _boldFont));
                table.AddCell(new Phrase("Service Address: ", _boldFont));

                // Keeps only the non-empty address parts, joins them with "\r" so each sits on its
                // own line in the cell, and uppercases the result. For example, Name "Acme",
                // Address1 empty and Postcode "ab1 2cd" gives "ACME\rAB1 2CD".
                List<string> l1 = new List<string>();
                var addr1 = item.InvoiceAddress;
                if (!string.IsNullOrEmpty(addr1.Name)) l1.Add(addr1.Name);
                if (!string.IsNullOrEmpty(addr1.Address1)) l1.Add(addr1.Address1);
                if (!string.IsNullOrEmpty(addr1.Address2)) l1.Add(addr1.Address2);
                if (!string.IsNullOrEmpty(addr1.Address3)) l1.Add(addr1.Address3);
                if (!string.IsNullOrEmpty(addr1.Address4)) l1.Add(addr1.Address4);
                if (!string.IsNullOrEmpty(addr1.Address5)) l1.Add(addr1.Address5);
                if (!string.IsNullOrEmpty(addr1.Postcode)) l1.Add(addr1.Postcode);
                string s1 = string.Join("\r", l1.ToArray());
                var p1 = new Phrase(s1.ToUpper(), _normFont);
                table.AddCell(p1);

                // Empty middle cell, so the service address lands in the third column under its
                // heading.
                table.AddCell(" ");

                List<string> l2 = new List<string>();
                var addr2 = item.ServiceAddress;
                if (!string.IsNullOrEmpty(addr2.Name)) l2.Add(addr2.Name);
                if (!string.IsNullOrEmpty(addr2.Address1)) l2.Add(addr2.Address1);
                if (!string.IsNullOrEmpty(addr2.Address2)) l2.Add(addr2.Address2);
                if (!string.IsNullOrEmpty(addr2.Address3)) l2.Add(addr2.Address3);
                if (!string.IsNullOrEmpty(addr2.Address4)) l2.Add(addr2.Address4);
                if (!string.IsNullOrEmpty(addr2.Address5)) l2.Add(addr2.Address5);
                if (!string.IsNullOrEmpty(addr2.Postcode)) l2.Add(addr2.Postcode);
                // The leading "\r" plus the join separator leaves a blank line between the
                // postcode and the SIC line.
                if (!string.IsNullOrEmpty(addr2.SicCode)) l2.Add("\rSIC Code: " + addr2.SicCode);
                string s2 = string.Join("\r", l2.ToArray());
                var p2 = new Phrase(s2.ToUpper(), _normFont);
                table.AddCell(p2);

                table.DefaultCell.Colspan = 3;
                table.AddCell(" ");
                // The bottom border applies only to the next cell, which draws a rule under the
                // statement. It is reset to 0 straight after.
                table.DefaultCell.BorderWidthBottom = 1;
                table.AddCell(new Phrase("\nI/We understand that in accordance with section 34 of the Environmental Protection Act 1990, as a producer of waste, I/we are responsible for the accurate description and containment of all waste produced.\n\n", _smallFont));
                table.DefaultCell.BorderWidthBottom = 0;
                table.AddCell(new Phrase("The Waste collected is typically non-hazardous and pre-treated comprising a mixture of:", _boldFont));

                table.DefaultCell.PaddingBottom = 5;
                table.AddCell(new Phrase("\nWASTE DESCRIPTION", _boldFont));

                // j numbers the waste rows from 1. After the loop it is one past the last row, and
                // that number goes on the "Other" row. With two distinct codes the rows read 1, 2,
                // then "3." for Other.
                int j = 1;
                // Distinct on an anonymous type compares both properties by value, so the same
                // code with two different descriptions gives two rows.
                var EWCItems = item.GroupedProductsForPeriod.Select(p => new { EWCCode = p.EWCCode, EWCDescription = p.EWCDescription }).Distinct();
                foreach (var ewc in EWCItems)
                {
                    // Code in one column and description across the other two, which fills one
                    // row.
                    table.DefaultCell.Colspan = 1;
                    table.AddCell(new Phrase(string.Format("{0}.     {1}", j, ewc.EWCCode), _normFont));
                    table.DefaultCell.Colspan = 2;
                    table.AddCell(new Phrase(ewc.EWCDescription, _normFont));
                    j++;
                }

                table.DefaultCell.PaddingBottom = 10;
                table.DefaultCell.BorderWidthBottom = 1;
                table.DefaultCell.Colspan = 1;
                table.AddCell(new Phrase(j.ToString() + ".", _normFont));
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Phrase("Other please specify E.W.C code & E.W.C Description", _normFont));

                table.DefaultCell.PaddingBottom = 0;
                table.DefaultCell.BorderWidthBottom = 0;
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Phrase("All wastes will be contained in pre-paid commercial waste sacks purchased from Northfield Waste or its agents.", _normFont));
                table.AddCell(new Phrase(string.Format("\nFrequency of collection: {0}                   No. of lifts per frequency: {1}", mainProduct != null ? mainProduct.FrequencyString : "", mainProduct != null ? mainProduct.VisitsPerFrequency : ""), _boldFont));

                // A Phrase made of Chunks lets one cell mix normal and bold text. ToLongDateString
                // formats the end date using the current culture.
                var p28 = new Phrase();
                Chunk c30 = new Chunk("\nThis transfer note is valid for multiple collections from the date of completion until ", _normFont);
                Chunk c31 = new Chunk(item.ToDate.ToLongDateString(), _boldFont);
                Chunk c32 = new Chunk(".  It is appropriate only for the waste as described. Any changes will be subject to a new transfer note.", _normFont);

                p28.Add(c30);
                p28.Add(c31);
                p28.Add(c32);
                table.AddCell(p28);

                table.DefaultCell.BorderWidthBottom = 1;
                table.AddCell(new Phrase("\nBy signing this document we confirm that the waste as described has been pre-treated such that it is compliant with the environmental agency criteria pursuant to the landfill directive and relevant guidance.\n\n", _normFont));

                table.DefaultCell.BorderWidthBottom = 0;
                table.AddCell(new Phrase("DECLARATION", _boldFont));
                table.AddCell(new Phrase("I/We declare that the above is a full and accurate description of all waste produced and I/we will advise Northfield Waste of any changes to the above as and when they occur.", _normFont));
                table.AddCell(new Phrase("\nI confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulation 12 of the waste (England and Wales) Regulations 2011.", _normFont));

                // A two-column signature cell and a one-column date cell fill one row. The next
                // row does the same for name and position.
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Phrase("\nSigned for the Producer", _normFont));
                table.DefaultCell.Colspan = 1;
                table.AddCell(new Phrase("\nDate", _normFont));

                table.DefaultCell.BorderWidthBottom = 1;
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Phrase("\nPrint Name\n\n", _normFont));
                table.DefaultCell.Colspan = 1;
                table.AddCell(new Phrase("\nPosition\n\n", _normFont));

                table.DefaultCell.BorderWidthBottom = 0;
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Phrase("For Northfield Waste Services Limited", _normFont));
                table.DefaultCell.Colspan = 1;

                // The signature image goes in the first column. The extra right padding shrinks
                // the space the image is fitted into. Either branch adds one cell, and the two
                // blanks after it finish the row.
                if (_signature != null)
                {
                    table.DefaultCell.PaddingRight = 100;
                    table.AddCell(_signature);
                    table.DefaultCell.PaddingRight = 0;
                }
                else
                {
                    table.AddCell(" ");
                }
                table.AddCell(" ");
                table.AddCell(" ");

                table.DefaultCell.Colspan = 3;
                table.AddCell(new Phrase("Sam Porter", _boldFont));
                table.AddCell(new Phrase("Commercial Manager", _boldFont));
                // The carrier number comes from the thread-static Sender, and the effective date
                // range is shown in short date format.
                table.AddCell(new Phrase(string.Format("Registered Carrier No. {0}\tEffective Date {1} - {2}", Sender.WasteCarrierNo, item.FromDate.ToShortDateString(), item.ToDate.ToShortDateString()), _smallFont));

                table.AddCell(new Phrase("Issued by Environment Agency", _smallFont));
                var p38 = new Phrase();
                Chunk c39 = new Chunk("Landfill Site: ", _smallFont);
                Chunk c40 = new Chunk("Sita Connon Bridge, Liskeard Cornwall Licence No.  EPR/UP3939MM", _smallFont);

                p38.Add(c39);
                p38.Add(c40);
                table.AddCell(p38);

                table.AddCell(new Phrase("\n\nTHIS DOCUMENT MUST BE RETURNED TO NORTHFIELD WASTE AT THE ABOVE ADDRESS OR A SCANNED COPY EMAILED", _smallUnderlinedFont));
                table.AddCell(new Phrase("TO ACCOUNTS@NORTHFIELDWASTE.EXAMPLE.  PLEASE KEEP A COPY FOR YOUR RECORDS. THIS DOCUMENT MUST BE RETAINED FOR", _smallUnderlinedFont));
                table.AddCell(new Phrase("A MINIMUM OF 2 YEARS AFTER ITS ANNIVERSARY.", _smallUnderlinedFont));


                PDFDocument.Add(table);

                // A page break is added only between items, so no blank page follows the last one.
                if (i+1 != _reportItems.Count) PDFDocument.NewPage();
            }
        }

        /// <summary>
        /// Page event attached by both constructors. It reads the outer class's thread-static
        /// Sender and _logo, so pages must be produced on the thread that ran GeneratePDF. Sender
        /// is read without a null check.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Coordinates are in points from the bottom-left corner. The title lines start 45
            /// points from the left edge. The sender lines are right-aligned so that they end at
            /// Width - 110 (about 485 on A4), spaced 10 points apart, with empty fields drawn as
            /// empty text.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                //Header texts
                AddBoldTextBlock(writer, "DUTY OF CARE: CONTROLLED WASTE TRANSFER NOTE", 45, document.PageSize.Top - 50, 11, PdfContentByte.ALIGN_LEFT);
                AddBoldTextBlock(writer, "Environmental Protection Act 1990 Section 34", 45, document.PageSize.Top - 65, 10, PdfContentByte.ALIGN_LEFT);

                AddTextBlock(writer, !string.IsNullOrEmpty(Sender.Name) ? Sender.Name : "", document.PageSize.Width - 110, document.PageSize.Top - 35, 9, PdfContentByte.ALIGN_RIGHT);
                AddTextBlock(writer, !string.IsNullOrEmpty(Sender.Address1) ? Sender.Address1 : "", document.PageSize.Width - 110, document.PageSize.Top - 45, 9, PdfContentByte.ALIGN_RIGHT);
                AddTextBlock(writer, !string.IsNullOrEmpty(Sender.Address2) ? Sender.Address2 : "", document.PageSize.Width - 110, document.PageSize.Top - 55, 9, PdfContentByte.ALIGN_RIGHT);
                AddTextBlock(writer, !string.IsNullOrEmpty(Sender.Town) ? Sender.Town : "", document.PageSize.Width - 110, document.PageSize.Top - 65, 9, PdfContentByte.ALIGN_RIGHT);
                AddTextBlock(writer, !string.IsNullOrEmpty(Sender.Postcode) ? Sender.Postcode : "", document.PageSize.Width - 110, document.PageSize.Top - 75, 9, PdfContentByte.ALIGN_RIGHT);

                //Images
                if (_logo != null)
                {
                    // SetAbsolutePosition places the image's lower-left corner. ScaleToFit then
                    // resizes it to fit within 210 by 65 points and keeps its aspect ratio,
                    // replacing the 50% scale applied when it was loaded. The same Image object is
                    // placed again on every page.
                    _logo.SetAbsolutePosition(490, 755);
                    _logo.ScaleToFit(210, 65);
                    AddImageBlock(writer, _logo);
                }
            }

            /// <summary>
            /// Returns null for an empty URL or for any exception while loading, so a bad image
            /// never stops the report. An image that loads is scaled to 50% in both directions.
            /// </summary>
            public Image TransalateImageUrlToImage(string url)
            {
                try
                {
                    if (!string.IsNullOrEmpty(url))
                    {
                        Image _img = Image.GetInstance(new Uri(url));

                        if (_img != null)
                        {
                            _img.ScalePercent(50f, 50f);
                        }

                        return _img;
                    }

                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }

            /// <summary>
            /// Nothing is drawn at page end. All header content is drawn in OnStartPage.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }

            /// <summary>
            /// Writes straight to the page's DirectContent, above the flowing content.
            /// ShowTextAligned positions the text by itself: with ALIGN_RIGHT the text ends at
            /// left. Helvetica is used with CP1252 encoding and is not embedded.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize, int alignment)
            {
                PdfContentByte cb1 = writer.DirectContent;

                cb1.BeginText();
                cb1.SetTextMatrix(left, top);
                cb1.SetFontAndSize(BaseFont.CreateFont(FontFactory.HELVETICA, BaseFont.CP1252, false), fontSize);
                cb1.ShowTextAligned(alignment, text, left, top, 0);
                cb1.EndText();
            }

            /// <summary>
            /// Same as AddTextBlock but in Helvetica Bold. It positions the text through
            /// ShowTextAligned only.
            /// </summary>
            private void AddBoldTextBlock(PdfWriter writer, string text, float left, float top, float fontSize, int alignment)
            {
                PdfContentByte cb1 = writer.DirectContent;

                cb1.BeginText();
                cb1.SetFontAndSize(BaseFont.CreateFont(FontFactory.HELVETICA_BOLD, BaseFont.CP1252, false), fontSize);
                cb1.ShowTextAligned(alignment, text, left, top, 0);
                cb1.EndText();
            }

            /// <summary>
            /// AddImage draws the image at the absolute position already set on it, so callers must
            /// set that position first.
            /// </summary>
            private void AddImageBlock(PdfWriter writer, Image img)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.AddImage(img);
            }
        }
    }
}
