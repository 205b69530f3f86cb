/*
 * Builds a PDF loading list for one material job into an in-memory stream with iTextSharp. The
 * constructor creates the A4 document, the stream and the writer, and attaches a nested page-event
 * handler that keeps a reference back to this instance. GeneratePDF stores the company details,
 * opens the document, lays out three body sections and then closes the document. The body sections
 * are job info, delivery and customer addresses, and order lines with total weight and notes. The
 * page events draw each page's header and signature footer straight onto the page at fixed
 * coordinates, outside the normal flow. The header reads the image and company fields from the
 * owning instance.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia;
using static FenbeNia.MaterialJobHelper;

namespace Zalronia.Reporting.Modules.Material
{
    public class PDFLoadingList : PDFBase
    {
        /// <summary>
        /// Set by GeneratePDF. The page header prints the user given to the constructor instead,
        /// through the page-event object.
        /// </summary>
        private string User = "";

        /// <summary>
        /// The writer ties PDFDocument to DocumentMemoryStream and carries the page-event handler
        /// that draws headers and footers.
        /// </summary>
        private PdfWriter pdfWrite;
        /// <summary>
        /// Read by the nested page-event class through its reference to this instance.
        /// Each GeneratePDF call overwrites it, and that call must come before the header is drawn.
        /// </summary>
        private CompanyInformation CompInfo;
        /// <summary>
        /// Read the same way as CompInfo. It is set by the constructor, and the page header reads
        /// the value stored for this instance.
        /// </summary>
        private iTextSharp.text.Image headerImage;


        #region Font Statics

        /// <summary>
        /// These fonts are static, so every instance shares them. The nested page-event class also
        /// uses fontBold and fontSize.
        /// </summary>
        private static BaseColor fontColour = BaseColor.BLACK;
        private static float fontSize = 11;
        private static float fontSizeLarge = 13;
        private static Font font = FontFactory.GetFont("Helvetica", fontSize, Font.NORMAL, fontColour);
        private static Font fontBold = FontFactory.GetFont("Helvetica", fontSize, Font.BOLD, fontColour);
        private static Font fontLarger = FontFactory.GetFont("Helvetica", fontSizeLarge, Font.NORMAL, fontColour);
        private static Font fontLargerBold = FontFactory.GetFont("Helvetica", fontSizeLarge, Font.BOLD, fontColour);

        /// <summary>
        /// Used for the red 8-point error message that the catch in GenerateReportData writes into
        /// the document.
        /// </summary>
        private static Font ErrorFont = FontFactory.GetFont("Helvetica", 08, Font.NORMAL, BaseColor.RED);
        #endregion

        /// <summary>
        /// The document, stream and writer are made once here, and GeneratePDF opens and closes
        /// that same document.
        /// </summary>
        public PDFLoadingList(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, string user, string headerImageUrl)
        {
            // iText's Document takes margins in the order left, right, top, bottom. That is why
            // paddingRight is passed before paddingTop. The header is drawn at absolute positions,
            // so the top margin is what keeps body content clear of it.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();


            headerImage = TransalateImageUrlToImage(headerImageUrl);

            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Without this, PDFDocument.Close in GeneratePDF would also close the MemoryStream
            // that GeneratePDF returns.
            pdfWrite.CloseStream = false;
            // Owner is set so the handler can read headerImage and CompInfo from this instance
            // when each page starts.
            pdfWrite.PageEvent = new itsEvents(user) { Owner = this };

        }

        public MemoryStream GeneratePDF(MaterialJobHelper.MaterialJobDetails data, CompanyInformation sender, string user)
        {
            // Both fields are set before Open, so the first page's header already sees this call's
            // company details.
            CompInfo = sender;
            User = user;
            PDFDocument.Open();

            GenerateReportData(data);

            PDFDocument.Close();

            // The writer leaves the stream open on Close, so callers can read it with Read or Seek
            // as well as ToArray.
            return DocumentMemoryStream;
        }
        
        
        
        /// <summary>
        /// Adds the three body tables in order. Any exception stops the layout at that point; the
        /// tables already added stay, and the exception message is appended after them.
        /// </summary>
        private void GenerateReportData(MaterialJobHelper.MaterialJobDetails data)
        {
            try
            {
                //Tinfo
                PdfPTable tblInfo = CreateTable(new float[] {   50f,
                                                                60f,
                                                                40f,
                                                                70f,
                                                                45f,
                                                                60f,
                                                                35f,
                                                                60f }, 5, 0f, "black");

                // The eight relative widths (50, 60, 40, 70, 45, 60, 35, 60) are spread across the
                // full page width between the margins.
                tblInfo.WidthPercentage = 100;
                tblInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                //add cells
                tblInfo.AddCell(new Phrase("Ticket No:", fontBold));
                tblInfo.AddCell(new Phrase(data.TicketNo, font));

                tblInfo.AddCell(new Phrase("Outlet:", fontBold));
                tblInfo.AddCell(new Phrase(data.OutletCode, font));

                tblInfo.AddCell(new Phrase("Vehicle:", fontBold));
                tblInfo.AddCell(new Phrase(data.Vehicle, font));

                tblInfo.AddCell(new Phrase("Order:", fontBold));
                tblInfo.AddCell(new Phrase(data.CustomerOrderNo, font));

                // The second row fills the eight columns as Date label and value (2), OutletName
                // spanning 2 (4), Haulier label and value (6), and Driver spanning 2 (8).
                tblInfo.AddCell(new Phrase("Date:", fontBold));
                tblInfo.AddCell(new Phrase(data.Date, font));
                tblInfo.DefaultCell.Colspan = 2;
                tblInfo.AddCell(new Phrase(data.OutletName, font));
                // Colspan is a default for every later cell, so it must be reset to 1 before the
                // Haulier label.
                tblInfo.DefaultCell.Colspan = 1;
                tblInfo.AddCell(new Phrase("Haulier:", fontBold));
                tblInfo.AddCell(new Phrase(data.HaulierCode, font));
                tblInfo.DefaultCell.Colspan = 2;
                tblInfo.AddCell(new Phrase(data.Driver, font));


                // Nesting tblInfo as the only cell of a one-column table wraps the whole block in
                // a single outer cell.
                PdfPTable tblInfoBase = CreateTable(new float[] { 100f }, 3f, 0.5f, "black");
                tblInfoBase.WidthPercentage = 100f;
                tblInfoBase.AddCell(tblInfo);
                
                PDFDocument.Add(tblInfoBase);


                // A paragraph holding one space adds a blank line as vertical spacing between the
                // sections.
                PDFDocument.Add(new Paragraph(" "));

                //Deliver to\Customer info
                PdfPTable tblAddressInfo = CreateTable(new float[] { 100f, 100f }, 4f, 0f, "black");
                tblAddressInfo.WidthPercentage = 100f;
                tblAddressInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                //add cells
                tblAddressInfo.AddCell(new Phrase("Deliver To:", fontBold));
                tblAddressInfo.AddCell(new Phrase("Customer:", fontBold));

                //delivery address
                List<string> deliveryAddress = new List<string>();
                if (!string.IsNullOrEmpty(data.DeliveryAddressName))
                    deliveryAddress.Add(data.DeliveryAddressName);

                if (!string.IsNullOrEmpty(data.DeliveryAddressLine1))
                    deliveryAddress.Add(data.DeliveryAddressLine1);

                if (!string.IsNullOrEmpty(data.DeliveryAddressLine2))
                    deliveryAddress.Add(data.DeliveryAddressLine2);

                if (!string.IsNullOrEmpty(data.DeliveryAddressLine3))
                    deliveryAddress.Add(data.DeliveryAddressLine3);

                if (!string.IsNullOrEmpty(data.DeliveryAddressLine4))
                    deliveryAddress.Add(data.DeliveryAddressLine4);

                if (!string.IsNullOrEmpty(data.DeliveryAddressPostcode))
                    deliveryAddress.Add(data.DeliveryAddressPostcode);

                // The address, site contact and telephone are separate chunks in one phrase, so
                // labels can be bold while values stay normal, all in one cell.
                Chunk chkDA = new Chunk(string.Join("\n", deliveryAddress.ToArray()), font);
                Chunk chkDaSiteContact = new Chunk("\n\nSite Contact: ", fontBold);
                // A null SiteContact still adds the newline, so "Site Tel:" always starts on its
                // own line.
                Chunk chkDaSiteContactResult = new Chunk(data.SiteContact + "\n", font);
                Chunk chkDaSiteTel = new Chunk("Site Tel: ", fontBold);
                Chunk chkDaSiteTelResult = new Chunk(data.SiteContactNo, font);

                Phrase DAPhrase = new Phrase();
                DAPhrase.Add(chkDA);
                DAPhrase.Add(chkDaSiteContact);
                DAPhrase.Add(chkDaSiteContactResult);
                DAPhrase.Add(chkDaSiteTel);
                DAPhrase.Add(chkDaSiteTelResult);

                tblAddressInfo.AddCell(DAPhrase);

                //customer address
                List<string> customerAddress = new List<string>();

                if (!string.IsNullOrEmpty(data.AccountName))
                    customerAddress.Add(data.AccountName);

                if (!string.IsNullOrEmpty(data.AccountAddressLine1))
                    customerAddress.Add(data.AccountAddressLine1);

                if (!string.IsNullOrEmpty(data.AccountAddressLine2))
                    customerAddress.Add(data.AccountAddressLine2);

                if (!string.IsNullOrEmpty(data.AccountAddressLine3))
                    customerAddress.Add(data.AccountAddressLine3);

                if (!string.IsNullOrEmpty(data.AccountAddressLine4))
                    customerAddress.Add(data.AccountAddressLine4);

                if (!string.IsNullOrEmpty(data.AccountAddressPostcode))
                    customerAddress.Add(data.AccountAddressPostcode);

                // This is the second cell of the two-column row, so it sits beside the delivery
                // block under the "Customer:" heading.
                tblAddressInfo.AddCell(new Phrase(string.Join("\n", customerAddress.ToArray()), font));

                PdfPTable tblAddressInfoBase = CreateTable(new float[] { 100f }, 3f, 0.5f, "black");
                tblAddressInfoBase.WidthPercentage = 100f;
                tblAddressInfoBase.AddCell(tblAddressInfo);

                PDFDocument.Add(tblAddressInfoBase);
                PDFDocument.Add(new Paragraph(" "));

                //Order information
                PdfPTable tblOrderInfo = CreateTable(new float[] { 50f, 95f, 30f, 40f, 43f, 40f }, 6, 0f, "black");
                tblOrderInfo.WidthPercentage = 100;
                tblOrderInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // The bottom border is set only for the heading row and cleared at the next step,
                // so item rows have no rule between them.
                tblOrderInfo.DefaultCell.BorderWidthBottom = 0.5f;
                
                //add cells
                tblOrderInfo.DefaultCell.Colspan = 2;
                tblOrderInfo.AddCell(new Phrase("Product", fontBold));
                tblOrderInfo.DefaultCell.Colspan = 1;
                tblOrderInfo.AddCell(new Phrase("Unit", fontBold));
                tblOrderInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                tblOrderInfo.AddCell(new Phrase("Est Weight", fontBold));
                tblOrderInfo.AddCell(new Phrase("Ordered Qty", fontBold));
                tblOrderInfo.AddCell(new Phrase("Loaded Qty", fontBold));

                tblOrderInfo.DefaultCell.BorderWidthBottom = 0f;

                // Each item adds exactly six cells, which matches the heading width. An empty
                // JobItems list adds no rows, and a null list throws here, which sends control to
                // the catch.
                foreach(MaterialJobItemOut orderItem in data.JobItems) {
                    tblOrderInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    tblOrderInfo.AddCell(new Phrase(orderItem.ProductCode, font));
                    tblOrderInfo.AddCell(new Phrase(orderItem.Product, font));
                    tblOrderInfo.AddCell(new Phrase(orderItem.UnitOfSale, font));
                    tblOrderInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    // A null estimated weight gives an empty string here, so the cell is left
                    // blank.
                    tblOrderInfo.AddCell(new Phrase(Convert.ToString(orderItem.ProductEstWeight), font));
                    tblOrderInfo.AddCell(new Phrase(Convert.ToString(orderItem.Qty), font));
                    // The Loaded Qty cell is always empty, because no item value is written into
                    // it.
                    tblOrderInfo.AddCell(new Phrase(""));
                }

                tblOrderInfo.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // The top border is on only for the total row, which gets a rule above it. It is
                // cleared again after that row.
                tblOrderInfo.DefaultCell.BorderWidthTop = 0.5f;
                tblOrderInfo.AddCell(new Phrase("Total Weight:", fontBold));
                tblOrderInfo.DefaultCell.Colspan = 5;
                // Null weights count as zero. For example, 12.5, null and 7.5 sum to 20.0, and a
                // total of exactly zero is shown as an empty cell.
                decimal EstWeight = data.JobItems.Sum(a => a.ProductEstWeight.GetValueOrDefault());
                tblOrderInfo.AddCell(new Phrase( EstWeight != decimal.Zero ? EstWeight.ToString() : "", font));
                tblOrderInfo.DefaultCell.BorderWidthTop = 0f;

                tblOrderInfo.DefaultCell.Colspan = 1;
                tblOrderInfo.AddCell(new Phrase("Notes:", fontBold));
                // The label (1) plus the value spanning 5 fills all six columns, the same as the
                // total row above.
                tblOrderInfo.DefaultCell.Colspan = 5;
                tblOrderInfo.AddCell(new Phrase(data.Notes, font));

                PDFDocument.Add(tblOrderInfo);


            }
            catch (Exception e)
            {
                // The message is added as a bare phrase after whatever tables were already
                // written, so a partly built document is still returned.
                string err = e.Message;
                PDFDocument.Add(new Phrase(err, ErrorFont));
            }
        }


        


        /// <summary>
        /// Handles iText page events. OnStartPage draws the header and OnEndPage draws the
        /// signature footer, both on the writer's direct content and not through the document flow.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// Holds the user passed to the constructor, which is the name printed in every page
            /// header.
            /// </summary>
            private string _user { get; set; }

            /// <summary>
            /// Set right after construction. It must not be null when a page starts, because the
            /// header reads headerImage and CompInfo through it.
            /// </summary>
            internal PDFLoadingList Owner { get; set; }

            public itsEvents (string user)
            {
                _user = user;
            }


            public override void OnStartPage(PdfWriter writer, Document document)
            {
                // Header positions are offsets down from the page's top edge, in points.
                float top = document.PageSize.Top;
                iTextSharp.text.Image headerImage = Owner.headerImage;
                CompanyInformation CompInfo = Owner.CompInfo;

                PdfPTable tableHead = new PdfPTable(2);
                tableHead.DefaultCell.Border = 0;
                tableHead.DefaultCell.Padding = 5f;
                tableHead.DefaultCell.PaddingBottom = 20f;
                tableHead.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                tableHead.DefaultCell.FixedHeight = 100f;

                if (headerImage != null)
                {
                    // ScaleToFit keeps the aspect ratio inside a 200 × 100 box. For example, a 400
                    // × 100 image becomes 200 × 50, which makes the first column 200 wide.
                    headerImage.ScaleToFit(200f, tableHead.DefaultCell.FixedHeight);
                    tableHead.SetTotalWidth(new float[] { headerImage.ScaledWidth, 200 });
                    tableHead.AddCell(headerImage);
                }
                else
                {
                    // With no image, a zero-width first column and an empty cell keep the company
                    // address in the second column.
                    tableHead.SetTotalWidth(new float[] { 0, 200 });
                    tableHead.AddCell(new Phrase(""));
                }

                List<string> compAddr = new List<string>();
                if (!string.IsNullOrEmpty(CompInfo.Name))
                    compAddr.Add(CompInfo.Name);
                if (!string.IsNullOrEmpty(CompInfo.Address1))
                    compAddr.Add(CompInfo.Address1);
                if (!string.IsNullOrEmpty(CompInfo.Address2))
                    compAddr.Add(CompInfo.Address2);
                if (!string.IsNullOrEmpty(CompInfo.Address3))
                    compAddr.Add(CompInfo.Address3);
                if (!string.IsNullOrEmpty(CompInfo.Town))
                    compAddr.Add(CompInfo.Town);
                if (!string.IsNullOrEmpty(CompInfo.Postcode))
                    compAddr.Add(CompInfo.Postcode);
                // The address parts are joined with newlines after the empty ones are dropped, the
                // same way as the body addresses.
                tableHead.AddCell(string.Join("\n", compAddr.ToArray()));

                // Writes only row 0, with its top-left corner at x = 20 and y = top − 15. Because
                // the row is drawn directly onto the page, the document does not reserve space for
                // it.
                tableHead.WriteSelectedRows(0, 1, 20, top - 15, writer.DirectContent);

                // The four text lines are right-aligned to x = 570 on the 595-point-wide A4 page,
                // and each lower line sits further down from the top.
                AddBoldTextBlock(writer, "Loading List", 570, top - 30, Element.ALIGN_RIGHT);
                AddTextBlock(writer, $"Printed By: {_user}", 570, top - 50, Element.ALIGN_RIGHT);
                AddTextBlock(writer, DateTime.Now.ToLongDateString(), 570, top - 60, Element.ALIGN_RIGHT);
                // "hh:mm tt" gives 12-hour time with an AM/PM designator, for example 02:05 PM.
                AddTextBlock(writer, DateTime.Now.ToString("hh:mm tt"), 570, top - 70, Element.ALIGN_RIGHT);
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
                // A four-column grid of label and blank cells. Each blank cell has a 0.5 bottom
                // border, which draws a line for handwriting.
                PdfPTable tableFoot = new PdfPTable(4);
                tableFoot.WidthPercentage = 100;
                tableFoot.SetTotalWidth(new float[] { 100f, 160f, 100f, 160f });

                tableFoot.DefaultCell.Border = 0;
                tableFoot.DefaultCell.Padding = 5f;
                tableFoot.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                tableFoot.AddCell(new Phrase("Loaded By:", fontBold));
                tableFoot.DefaultCell.BorderWidthBottom = 0.5f;
                tableFoot.AddCell(new Phrase("", fontBold));

                tableFoot.DefaultCell.BorderWidthBottom = 0f;
                // Right-hand labels get 15 points of left padding to separate them from the line
                // before them. The padding goes back to 5 for the blank cell that follows.
                tableFoot.DefaultCell.PaddingLeft = 15f;
                tableFoot.AddCell(new Phrase("Received By:", fontBold));
                tableFoot.DefaultCell.BorderWidthBottom = 0.5f;
                tableFoot.DefaultCell.PaddingLeft = 5f;
                tableFoot.AddCell(new Phrase("", fontBold));

                tableFoot.DefaultCell.BorderWidthBottom = 0f;
                tableFoot.AddCell(new Phrase("Print:", fontBold));
                tableFoot.DefaultCell.BorderWidthBottom = 0.5f;
                tableFoot.AddCell(new Phrase("", fontBold));

                tableFoot.DefaultCell.BorderWidthBottom = 0f;
                tableFoot.DefaultCell.PaddingLeft = 15f;
                tableFoot.AddCell(new Phrase("Print:", fontBold));
                tableFoot.DefaultCell.BorderWidthBottom = 0.5f;
                tableFoot.DefaultCell.PaddingLeft = 5f;
                tableFoot.AddCell(new Phrase("", fontBold));

                tableFoot.DefaultCell.BorderWidthBottom = 0f;
                tableFoot.AddCell(new Phrase("Date:", fontBold));
                tableFoot.DefaultCell.BorderWidthBottom = 0.5f;
                tableFoot.AddCell(new Phrase("", fontBold));

                tableFoot.DefaultCell.BorderWidthBottom = 0f;
                tableFoot.DefaultCell.PaddingLeft = 15f;
                tableFoot.AddCell(new Phrase("Date:", fontBold));
                tableFoot.DefaultCell.BorderWidthBottom = 0.5f;
                tableFoot.DefaultCell.PaddingLeft = 5f;
                tableFoot.AddCell(new Phrase("", fontBold));

                tableFoot.DefaultCell.BorderWidthBottom = 0f;
                tableFoot.AddCell(new Phrase("Time:", fontBold));
                tableFoot.DefaultCell.BorderWidthBottom = 0.5f;
                tableFoot.AddCell(new Phrase("", fontBold));

                tableFoot.DefaultCell.BorderWidthBottom = 0f;
                tableFoot.DefaultCell.PaddingLeft = 15f;
                tableFoot.AddCell(new Phrase("Time:", fontBold));
                tableFoot.DefaultCell.BorderWidthBottom = 0.5f;
                tableFoot.DefaultCell.PaddingLeft = 5f;
                tableFoot.AddCell(new Phrase("", fontBold));

                // Writes all four rows (Loaded/Received By, Print, Date, Time) with the top-left
                // corner at x = 30, y = 120 from the bottom. The body's bottom margin has to leave
                // room for the grid.
                tableFoot.WriteSelectedRows(0, 4, 30, 120, writer.DirectContent);
            }

            /// <summary>
            /// Draws a single line of text at (left, top), with align deciding whether left is the
            /// start, centre or end of the text. It uses non-embedded Helvetica in Cp1252 at
            /// fontSize.
            /// </summary>
            private void AddTextBlock(PdfWriter writer, string text, float left, float top, int align)
            {
                PdfContentByte cb = writer.DirectContent;

                cb.BeginText();
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, "Cp1252", false), fontSize);
                cb.ShowTextAligned(align, text, left, top, 0);
                cb.EndText();
            }

            /// <summary>
            /// Same as AddTextBlock, but in Helvetica Bold.
            /// </summary>
            private void AddBoldTextBlock(PdfWriter writer, string text, float left, float top, int align)
            {
                PdfContentByte cb = writer.DirectContent;

                cb.BeginText();
                cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, "Cp1252", false), fontSize);
                cb.ShowTextAligned(align, text, left, top, 0);
                cb.EndText();
            }
            /// <summary>
            /// Adds the image to the direct content at the position already set on the image.
            /// </summary>
            private void AddImageBlock(PdfWriter writer, Image img)
            {
                PdfContentByte cb = writer.DirectContent;

                cb.AddImage(img);
            }
        }
    }
}
