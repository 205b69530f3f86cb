/*
 * Builds a PDF of annual waste transfer notes in a MemoryStream using iTextSharp, with one page
 * block per report item. A constructor creates the A4 document, its writer and an itsEvents
 * page-event handler. GeneratePDF then stores the sender and its header images in thread-static
 * fields, opens the document, lets GenerateReportData add text and tables for every item, closes
 * it and rewinds the stream. As pages start and end, itsEvents draws a fixed header with the logo
 * and a footer carrying the sender's carrier number, reading those static fields and the shared
 * fonts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia;
using System.Web;
using FenbeNia.Modules.DutyOfCare;

namespace Zalronia.Reporting.Modules.Trade
{
    /// <summary>
    /// Sender, _logo and _signature are static per thread, so every instance on a thread shares
    /// them. The page events read them, so GeneratePDF must set them before the document opens.
    /// </summary>
    public class PDFDutyofcareHelper20 : PDFBase
    {
        /// <summary>
        /// Thread-static fields cannot take initializers that run per thread, so on any thread that
        /// has not yet called GeneratePDF all three are null.
        /// </summary>
        [ThreadStatic]
        public static CompanyInformation Sender;
        [ThreadStatic]
        public static Image _logo;
        [ThreadStatic]
        public static Image _signature;

        // Create Body Fonts
        static BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// These fonts are ordinary statics, built once for the type and shared by every thread,
        /// unlike the thread-static fields above.
        /// </summary>
        static Font _normFont = FontFactory.GetFont("Helvetica", 9, Font.NORMAL, textColor);
        static Font _boldFont = FontFactory.GetFont("Helvetica", 9, Font.BOLD, textColor);
        static Font _headFont = FontFactory.GetFont("Helvetica", 13, Font.BOLD, textColor);
        static Font _headFont2 = FontFactory.GetFont("Helvetica", 11, Font.BOLD, textColor);
        static Font _smallFont = FontFactory.GetFont("Helvetica", 8, Font.NORMAL, textColor);
        static Font _smallBoldFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, textColor);
        static Font _smallUnderlinedFont = FontFactory.GetFont("Helvetica", 7, Font.UNDERLINE, textColor);
        /// <summary>
        /// TableContentFontSize comes from PDFBase; the colour is an RGB green used only for the
        /// strapline in the page footer.
        /// </summary>
        static Font _greenBoldFont = FontFactory.GetFont("Helvetica", TableContentFontSize + 3, Font.BOLD, new BaseColor(0, 204, 51));

        /// <summary>
        /// Arguments arrive as left, top, right, bottom but Document takes left, right, top,
        /// bottom, so they are reordered: (36, 100, 36, 80) gives left 36, right 36, top 100,
        /// bottom 80 points.
        /// </summary>
        public PDFDutyofcareHelper20(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance ties the writer to the document, so everything later added to
            // PDFDocument is written into DocumentMemoryStream.
            PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            
            itsEvents pdfEvents = new itsEvents();
            // The handler must be attached before the document opens so the header and footer
            // reach the first page.
            writer.PageEvent = pdfEvents;
            // Keeps the MemoryStream usable after PDFDocument.Close so GeneratePDF can rewind and
            // return it.
            writer.CloseStream = false;
        }

        public PDFDutyofcareHelper20(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            itsEvents pdfEvents = new itsEvents();
            writer.PageEvent = pdfEvents;

            // A false value keeps the MemoryStream open after PDFDocument.Close, so GeneratePDF
            // can rewind and return it. With true the stream is closed when the document closes.
            writer.CloseStream = closeWriterOpen;
        }

        public MemoryStream GeneratePDF(string reportTitle, List<DutyofCareHelper.PDFDutyofcareItem> reportItems, CompanyInformation sender)
        {
            // ReportTitle is stored on the base class; nothing in this class reads it back.
            ReportTitle = reportTitle;
            // Must be set before Open because every page end reads Sender.WasteCarrierNo, and a
            // null Sender would make the footer throw.
            Sender = sender;

            // The images are loaded once per call and reused on every page;
            // TransalateImageUrlToImage is inherited from PDFBase.
            _logo = TransalateImageUrlToImage(Sender.ImgHeaderUrl);
            _signature = TransalateImageUrlToImage(Sender.ImgDoCHeader);

            PDFDocument.Open();

            GenerateReportData(reportItems);
            
            // Close finishes the last page, which fires OnEndPage so the final page also gets its
            // footer.
            PDFDocument.Close();

            try
            {
                // If the writer was built with CloseStream true, the stream is already closed and
                // setting Position throws; the empty catch lets the method still return it.
                DocumentMemoryStream.Position = 0;
            }
            catch
            { }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Adds each item's content in list order; the document must already be open, and page
        /// breaks arise from NewPage or from content overflowing a page.
        /// </summary>
        private void GenerateReportData(List<DutyofCareHelper.PDFDutyofcareItem> _reportItems)
        {
            for (int i = 0; i < _reportItems.Count; i++)
            {
                DutyofCareHelper.PDFDutyofcareItem _reportItem = _reportItems[i];
                // Taking the first product returns null when Products is empty; the tables below
                // work on the whole Products list instead.
                DutyofCareHelper.PDFDutyofcareItem.Product product = _reportItem.Products.FirstOrDefault();

                // One blank paragraph is reused throughout as a vertical spacer between blocks.
                Paragraph paragraph = new Paragraph(" ");
                // Seven line breaks leave room at the top of the page so the body starts below the
                // header and logo that OnStartPage draws near the top edge.
                PDFDocument.Add(new Phrase("\n\n\n\n\n\n\n"));

                PDFDocument.Add(new Phrase("Annual Waste Transfer Notes / No: " + _reportItem.DocRef, _headFont));
                PDFDocument.Add(paragraph);

                PDFDocument.Add(new Phrase("ENVIRONMENTAL PROTECTION ACT (1990): Duty Of Care (Section 34)", _headFont2));
                PDFDocument.Add(paragraph);

                PDFDocument.Add(new Phrase("Dear Customer, \nThe above legislation requires you as the Waste Producer to have on record at all times a current Controlled Waste Transfer Note for the waste that you consign to us.", _normFont));
                PDFDocument.Add(new Phrase("\n"));

                Chunk part1 = new Chunk("Please sign this document, retaining the 2nd copy and", _normFont);
                Chunk part2 = new Chunk(" return top copy ", _boldFont);
                Chunk part3 = new Chunk("to the above address.\nFailure to comply will oblige us by law to protect both party's and suspend the transfer of your waste.", _normFont);

                Phrase group = new Phrase();
                // Grouping chunks in one Phrase keeps the bold middle part on the same line flow
                // as the normal text around it.
                group.AddAll(new Chunk[] { part1, part2, part3 });

                PDFDocument.Add(group);


                PdfPTable waste = new PdfPTable(2);
                // Relative widths: 660 and 140 of 800 give the columns 82.5% and 17.5% of the page
                // width.
                waste.SetWidths(new float[] { 660, 140 });
                waste.WidthPercentage = 100;
                waste.DefaultCell.Padding = 4;
                waste.DefaultCell.BorderColor = textColor;

                waste.AddCell(new Phrase("Description of Waste", _boldFont));
                waste.AddCell(new Phrase("EWC Code", _boldFont));

                // Descriptions and codes are deduplicated separately, so their order need not pair
                // up: products coded A, A, B with descriptions X, X, Y show "X, Y" and "A, B". A
                // null Products list makes Select throw.
                waste.AddCell(new Phrase(string.Join(", ", _reportItem.Products.Select(p => p.EWCDescription).Distinct().ToArray()), _normFont));
                waste.AddCell(new Phrase(string.Join(", ", _reportItem.Products.Select(p => p.EWCCode).Distinct().ToArray()), _normFont));

                PDFDocument.Add(waste);
                PDFDocument.Add(paragraph);


                PdfPTable container = new PdfPTable(1);
                container.WidthPercentage = 100;
                container.DefaultCell.Padding = 4;
                container.DefaultCell.BorderColor = textColor;

                container.AddCell(new Phrase("Product", _boldFont));
                // Only products flagged IsContainer are named here; with none, the cell stays
                // empty.
                container.AddCell(new Phrase(string.Join(", ", _reportItem.Products.Where(p => p.IsContainer).Select(p => p.Name).Distinct().ToArray()), _normFont));


                PDFDocument.Add(container);
                PDFDocument.Add(paragraph);


                PdfPTable body = new PdfPTable(2);
                // Relative widths of 600 and 200 give 75% and 25% of the page width.
                body.SetWidths(new float[] { 600, 200 });
                body.WidthPercentage = 100;
                body.DefaultCell.Padding = 4;
                body.DefaultCell.BorderColor = textColor;

                Chunk part66 = new Chunk("Nature of Business / Industry Category     ", _boldFont);
                // With no service address the category text is empty but the bold label still
                // appears.
                Chunk part67 = new Chunk(_reportItem.ServiceAddress != null ? _reportItem.ServiceAddress.AddressType : "", _normFont);

                Phrase group2 = new Phrase();
                group2.AddAll(new Chunk[] { part66, part67 });

                body.AddCell(group2);
                body.AddCell(new Phrase("SIC Code", _boldFont));

                // Each non-empty part is appended after a line break, so an empty Name with a set
                // Address1 leaves a leading break and a blank line under the account name.
                string serviceAddress = "";
                if (_reportItem.ServiceAddress != null)
                {
                    if (!string.IsNullOrEmpty(_reportItem.ServiceAddress.Name))
                        serviceAddress = _reportItem.ServiceAddress.Name;
                    
                    if (!string.IsNullOrEmpty(_reportItem.ServiceAddress.Address1))
                        serviceAddress += "\n" + _reportItem.ServiceAddress.Address1;

                    if (!string.IsNullOrEmpty(_reportItem.ServiceAddress.Address2))
                        serviceAddress += "\n" + _reportItem.ServiceAddress.Address2;

                    if (!string.IsNullOrEmpty(_reportItem.ServiceAddress.Address3))
                        serviceAddress +="\n" + _reportItem.ServiceAddress.Address3;

                    if (!string.IsNullOrEmpty(_reportItem.ServiceAddress.Address4))
                        serviceAddress += "\n" + _reportItem.ServiceAddress.Address4;

                    if (!string.IsNullOrEmpty(_reportItem.ServiceAddress.Postcode))
                        serviceAddress += "\n" + _reportItem.ServiceAddress.Postcode;
                }

                // The account name always comes first; with a null service address the cell holds
                // the name followed by one line break.
                body.AddCell(new Phrase(string.Format("{0}\n{1}", _reportItem.AccountName, serviceAddress), _normFont));
                // A null SicCode still produces the separator, giving " - " followed by the
                // description.
                body.AddCell(new Phrase(_reportItem.ServiceAddress != null ? _reportItem.ServiceAddress.SicCode + " - " + _reportItem.ServiceAddress.SicCodeDescription : "", _normFont));

                PDFDocument.Add(body);
                PDFDocument.Add(paragraph);


                PdfPTable annual = new PdfPTable(1);
                annual.WidthPercentage = 100;
                annual.DefaultCell.Padding = 4;
                annual.DefaultCell.BorderColor = textColor;

                annual.AddCell(new Phrase("Commencement Date and Expiry (Annual Cover)", _boldFont));
                // ToShortDateString follows the current thread culture, so the date format depends
                // on where the report runs.
                annual.AddCell(new Phrase(string.Format("{0} and {1}", _reportItem.FromDate.ToShortDateString(), _reportItem.ToDate.ToShortDateString()), _normFont));

                PDFDocument.Add(annual);

                // false makes the list unnumbered, and 8 is the indent given to the bullet symbol.
                List bullet = new List(false, 8f);
                bullet.SetListSymbol("•");
                bullet.IndentationLeft = 10;
                bullet.Add(new ListItem("Any change to the waste type or description must be notified to Example Waste Services Ltd in advance.", _normFont));
                bullet.Add(new ListItem("This Annual Waste Transfer Note is designed to satisfy the statutory requirements imposed by the above EPA Act and does not relate in any way to any other commercial trading terms & conditions of contract.", _normFont));

                PDFDocument.Add(bullet);
                PDFDocument.Add(paragraph);



                PdfPTable fcond = new PdfPTable(3);
                // Relative widths 270, 270 and 210 of 750 give 36%, 36% and 28% of the width.
                fcond.SetWidths(new float[] { 270, 270, 210 });
                fcond.WidthPercentage = 100;
                fcond.DefaultCell.Padding = 4;
                fcond.DefaultCell.BorderColor = textColor;

                fcond.AddCell(new Phrase("Signed for & on behalf of the Customer", _boldFont));
                fcond.AddCell(new Phrase("Print Name / Position", _boldFont));
                fcond.AddCell(new Phrase("Date", _boldFont));
                // Three line breaks in default-font cells leave blank space under each heading for
                // a handwritten signature, name and date.
                fcond.AddCell("\n\n\n");
                fcond.AddCell("\n\n\n");
                fcond.AddCell("\n\n\n");

                PDFDocument.Add(fcond);

                PDFDocument.Add(new Paragraph("I confirm fulfilment of my duty to the waste hierarchy as required by Regulation 12 of the Waste (England & Wales) Regs 2011\n\n", _normFont));

                PdfPTable fshorts = new PdfPTable(3);
                fshorts.SetWidths(new float[] { 270, 270, 210 });
                fshorts.WidthPercentage = 100;
                fshorts.DefaultCell.Padding = 4;
                fshorts.DefaultCell.BorderColor = textColor;

                fshorts.AddCell(new Phrase("Signed for & on behalf of Example Waste Services Ltd", _boldFont));
                fshorts.AddCell(new Phrase("Print Name / Position", _boldFont));
                fshorts.AddCell(new Phrase("Date", _boldFont));
                fshorts.AddCell("\n\n\n");
                fshorts.AddCell("\n\n\n");
                fshorts.AddCell("\n\n\n");

                PDFDocument.Add(fshorts);

                // A page break is added between items but not after the last, so three items give
                // two NewPage calls and no blank trailing page.
                if (i + 1 != _reportItems.Count)
                {
                    PDFDocument.NewPage();
                }
            }
        }

        /// <summary>
        /// iText calls these overrides as each page begins and ends; coordinates are points from
        /// the bottom-left corner of the A4 page, about 595 by 842.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                ColumnText ct = new ColumnText(writer.DirectContent);
                Phrase phrase1 = new Phrase("Example Waste Services Limited", _boldFont);
                // Each line is laid out right-aligned in a box from x 350 to 570 that is 10 points
                // high with 9-point leading; text that does not fit a box is not drawn.
                ct.SetSimpleColumn(phrase1, 350, 810, 570, 820, 9, Element.ALIGN_RIGHT);
                ct.Go();
                Phrase phrase2 = new Phrase("1 Sample Court, Sample Road", _normFont);
                ct.SetSimpleColumn(phrase2, 350, 798, 570, 808, 9, Element.ALIGN_RIGHT);
                ct.Go();
                Phrase phrase3 = new Phrase("Sampletown, Countyshire AB1 2CD", _normFont);
                ct.SetSimpleColumn(phrase3, 350, 785, 570, 795, 9, Element.ALIGN_RIGHT);
                ct.Go();
                Phrase phrase4 = new Phrase("Tel: 01000 000000 Fax: 01000 000001", _normFont);
                ct.SetSimpleColumn(phrase4, 350, 764, 570, 774, 9, Element.ALIGN_RIGHT);
                ct.Go();
                Phrase phrase5 = new Phrase("wasteteam@example-waste.example", _normFont);
                ct.SetSimpleColumn(phrase5, 350, 752, 570, 762, 9, Element.ALIGN_RIGHT);
                ct.Go();
                Phrase phrase6 = new Phrase("www.example-waste.example", _normFont);
                ct.SetSimpleColumn(phrase6, 350, 740, 570, 750, 9, Element.ALIGN_RIGHT);
                ct.Go();

                // No logo means the header is text only; the body spacing does not change.
                if (_logo != null)
                {
                    // The absolute position is the image's lower-left corner, so the logo sits at
                    // x 20 and extends upward from y 750.
                    _logo.SetAbsolutePosition(20f, 750);
                    // ScaleToFit keeps the aspect ratio and starts from the image's original size,
                    // so scaling the shared image again on every page gives the same result.
                    _logo.ScaleToFit(250f, 300f);
                    AddImageBlock(writer, _logo);
                }
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfPTable footer = new PdfPTable(1);
                // A fixed total width is needed because WriteSelectedRows draws outside the
                // document flow and takes no width from the page.
                footer.SetTotalWidth(new float[] { 540 });
                footer.DefaultCell.Padding = 4;
                footer.DefaultCell.BorderColor = textColor;
                footer.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                footer.AddCell(new Phrase("Registered Waste Carrier No: " + Sender.WasteCarrierNo + "             Issuing Authority: The Environment Agency", _normFont));
                // Writes row 0 only, with its top-left corner at x 30, y 70, straight onto the
                // page content.
                footer.WriteSelectedRows(0, 1, 30, 70, writer.DirectContent);

                ColumnText ct = new ColumnText(writer.DirectContent);

                ct = new ColumnText(writer.DirectContent);
                Phrase phrase_one = new Phrase("PLANT HIRE      •      SKIP HIRE      •      DEMOLITION      •      RECYCLING", _greenBoldFont);
                // Centred across x 30 to 575 in a band from y 35 to 45, below the bordered carrier
                // row.
                ct.SetSimpleColumn(phrase_one, 30, 35, 575, 45, 10, Element.ALIGN_CENTER);
                ct.Go();

                ct = new ColumnText(writer.DirectContent);
                Phrase phrase_two = new Phrase("VAT Registration No. 000 0000 00                                            Directors: A. Example, B. Example, C. Example                                     Company Registration No. 000000",
                    FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.DARK_GRAY));
                // Its font is built here on every page end instead of coming from a static field.
                ct.SetSimpleColumn(phrase_two, 20, 20, 575, 30, 10, Element.ALIGN_CENTER);
                ct.Go();
            }

            /// <summary>
            /// Draws one line of regular Helvetica at a point; ShowTextAligned positions the text
            /// itself, so the earlier SetTextMatrix has no effect on where it appears.
            /// </summary>
            void AddTextBlock(PdfWriter writer, string text, float left, float top, float fontSize, int alignment)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();

                cb.SetTextMatrix(left, top);
                // A new base font is created on each call, and CP1252 limits the text to that code
                // page's characters.
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false), fontSize);
                cb.ShowTextAligned(alignment, text, left, top, 0);

                cb.EndText();
            }

            /// <summary>
            /// Same as AddTextBlock but in bold Helvetica and without setting a text matrix first.
            /// </summary>
            void AddBoldTextBlock(PdfWriter writer, string text, float left, float top, float fontSize, int alignment)
            {
                PdfContentByte cb = writer.DirectContent;
                cb.BeginText();

                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, BaseFont.CP1252, false), fontSize);
                cb.ShowTextAligned(alignment, text, left, top, 0);

                cb.EndText();
            }

            /// <summary>
            /// PdfContentByte.AddImage(Image) needs an absolute position on the image, which
            /// OnStartPage sets before calling this.
            /// </summary>
            void AddImageBlock(PdfWriter writer, Image img)
            {
                PdfContentByte cb = writer.DirectContent;

                // draw the image to our content
                cb.AddImage(img);
            }
        }
    }
}
