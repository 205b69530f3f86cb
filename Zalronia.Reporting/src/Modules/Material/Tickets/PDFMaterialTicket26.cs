/*
 * Produces an A4 PDF of material tickets in a memory stream, printing each job record's ticket
 * twice on a page, followed by any images attached to that record. The constructor binds a writer
 * to a new MemoryStream held in inherited state. GeneratePDF then stores the title and company
 * details, opens the document, has GenerateReportData add every record, appends three blank lines
 * and closes the document. GenerateReportData reads CompanyInfo, so GeneratePDF must set it before
 * the first record is drawn. ShowBorders draws fixed rule lines directly onto the writer's page
 * content, outside the table flow.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Zalronia.Core;
using FenbeNia;

namespace Zalronia.Reporting.Modules.Material.Tickets
{
    public class PDFMaterialTicket26 : PDFBase
    {
        /// <summary>
        /// The writer for this instance's document, which ShowBorders draws on.
        /// </summary>
        iTextSharp.text.pdf.PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Stays null until GeneratePDF assigns it, and GenerateReportData dereferences it at once
        /// to load the logo.
        /// </summary>
        CompanyInformation CompanyInfo = null;
        public PDFMaterialTicket26(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document takes its margins as left, right, top, bottom, while the parameters arrive
            // as left, top, right, bottom, so the middle two are swapped here.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);

            DocumentMemoryStream = new MemoryStream();
            // The writer must be bound to the document before Open is called, or the document
            // content has nowhere to go.
            pdfWrite = iTextSharp.text.pdf.PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
          
            // When true, closing the document also closes the memory stream, so the caller then
            // gets a stream that can no longer be read.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream =  CloseStream;
        }

        /// <summary>
        /// Returns the same stream the constructor created. The document is closed before
        /// returning, so each instance produces a single PDF.
        /// </summary>
        public System.IO.MemoryStream GeneratePDF(string reportTitle,List<MaterialJobHelper.MaterialJobDetails> data, CompanyInformation compInfo)
        {
            ReportTitle = reportTitle;
            CompanyInfo = compInfo;
            PDFDocument.Open();
            GenerateReportData(data);
            // Three blank 9 pt bold lines are added once, after all records, not after each
            // record.
            PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD,BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Close();          

            // A closed MemoryStream throws if its Position is set, so the stream is rewound only
            // when it was left open, letting the caller read from the start.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }


            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<MaterialJobHelper.MaterialJobDetails> data)
        {

            // The logo is loaded once and reused in the header of every copy of every record.
            var CompanyLogo = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);
            Font TitleFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

            // Starts false so the first record goes on the first page without a blank page in
            // front of it.
            bool NewPageNeeded = false;

            foreach (MaterialJobHelper.MaterialJobDetails List in data)
            {
                if (NewPageNeeded)
                {
                    PDFDocument.NewPage();
                }

                // Draws the same ticket twice per record. Only the first pass (i == 0) adds the
                // spacer at the end, which pushes the second copy further down the page.
                for (int i = 0; i < 2; i++)
                {

                    // Relative widths 20:40:20 give the date and ticket number a quarter of the
                    // width each and the logo the middle half.
                    PdfPTable table = CreateTable(new float[] { 20, 40, 20 }, 3, 0, "none");
                    table.SetWidths(new float[] { 20, 40, 20 });
                    table.DefaultCell.VerticalAlignment = Element.ALIGN_RIGHT;


                    table.AddCell(new Phrase("Date: " + List.Date, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

                    table.AddCell(CompanyLogo);

                    

                    table.AddCell(new Phrase("Ticket No: " + List.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

                    PDFDocument.Add(table);
                    PDFDocument.Add(new Paragraph(" "));

                    // Two equal columns: the first row holds the two headings, the second holds
                    // the account and delivery address blocks.
                    PdfPTable table1 = CreateTable(new float[] { 50, 50 }, 4, 0, "none");
                    table1.SetWidths(new float[] { 50, 50 });

                    table1.AddCell(new Phrase("Account Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                    table1.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

                    // Each name and address line is cut to its first 50 characters, so a
                    // 60-character line keeps only characters 0 to 49. Null or empty lines become
                    // "" and an empty postcode becomes a single space, so each block is always six
                    // lines. The postcode is never shortened.
                    table1.AddCell(new Phrase(
                        string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                        !string.IsNullOrEmpty(List.AccountName) ? List.AccountName.Length> 50 ? List.AccountName.Substring(0,50): List.AccountName : "",
                        !string.IsNullOrEmpty(List.AccountAddressLine1) ? List.AccountAddressLine1.Length > 50 ? List.AccountAddressLine1.Substring(0, 50) : List.AccountAddressLine1 : "",
                        !string.IsNullOrEmpty(List.AccountAddressLine2) ? List.AccountAddressLine2.Length > 50 ? List.AccountAddressLine2.Substring(0, 50) : List.AccountAddressLine2 : "",
                        !string.IsNullOrEmpty(List.AccountAddressLine3) ? List.AccountAddressLine3.Length > 50 ? List.AccountAddressLine3.Substring(0, 50) : List.AccountAddressLine3 : "",
                         !string.IsNullOrEmpty(List.AccountAddressLine4) ? List.AccountAddressLine4.Length > 50 ? List.AccountAddressLine4.Substring(0, 50) : List.AccountAddressLine4 : "",
                         !string.IsNullOrEmpty(List.AccountAddressPostcode) ? List.AccountAddressPostcode:" "), 
                         FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    table1.AddCell(new Phrase(
                        string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                        !string.IsNullOrEmpty(List.DeliveryAddressName) ? List.DeliveryAddressName.Length > 50 ? List.DeliveryAddressName.Substring(0, 50) : List.DeliveryAddressName : "",
                        !string.IsNullOrEmpty(List.DeliveryAddressLine1) ? List.DeliveryAddressLine1.Length > 50 ? List.DeliveryAddressLine1.Substring(0, 50) : List.DeliveryAddressLine1 : "",
                        !string.IsNullOrEmpty(List.DeliveryAddressLine2) ? List.DeliveryAddressLine2.Length > 50 ? List.DeliveryAddressLine2.Substring(0, 50) : List.DeliveryAddressLine2 : "",
                        !string.IsNullOrEmpty(List.DeliveryAddressLine3) ? List.DeliveryAddressLine3.Length > 50 ? List.DeliveryAddressLine3.Substring(0, 50) : List.DeliveryAddressLine3 : "",
                        !string.IsNullOrEmpty(List.DeliveryAddressLine4) ? List.DeliveryAddressLine4.Length > 50 ? List.DeliveryAddressLine4.Substring(0, 50) : List.DeliveryAddressLine4 : "",
                         !string.IsNullOrEmpty(List.DeliveryAddressPostcode) ?List.DeliveryAddressPostcode:" "),
                    FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(table1);
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(
                        new Paragraph("We confirm that we have fulfilled our duty to apply the waste hierarchy\r\nas required by Regulation 12 of the Waste (England and Wales) Regulations 2011",
                        FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK))
                        );
                    // Two equal columns hold the dotted lines for a signature and a printed name.
                    PdfPTable table4 = CreateTable(new float[] { 50, 50 }, 5, 0, "none");
                    table4.SetWidths(new float[] { 50, 50 });
                    table4.AddCell(new Phrase("Customer Signature: ............................................"));
                    table4.AddCell(new Phrase("Print Name: ...................................................."));
                    PDFDocument.Add(table4);
                    // Fixed notice text, the same on every copy.
                    PDFDocument.Add(
                       new Paragraph("Belteza is unable to accept - Asbestos, Fridges, Freezers, Tyres, Liquids, Chemicals, Materials Deemed as Hazardous to Health",
                       FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK))
                       );


                    // A blank 5 pt line separates the notice from the contact and licence lines
                    // below it.
                    PDFDocument.Add(
                       new Paragraph(" ",
                       FontFactory.GetFont(FontFactory.HELVETICA, 5, Font.BOLD, BaseColor.BLACK))
                       );

                    PDFDocument.Add(
                     new Paragraph("Melvenex Limited, 1 Example Road, Exampletown, Exampleshire, EX1 1AA  T: 01632 960000  F: 01632 960001  E: bookings@belteza.example  W: www.belteza.example",
                     FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK))
                     );

                    PDFDocument.Add(
                     new Paragraph("Operators Licence No: OB0000000  Waste Carriers Licence: CB/XX0000XX  VAT Registration No.000000000",
                     FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK))
                     );

                    // The spacer is made of carriage returns in 5 pt type. Its height sets where
                    // the second copy starts on the page.
                    if (i == 0)
                        PDFDocument.Add(
                     new Paragraph("\r\r\r\r \r\r\r\r\r\r\r\r\r\r\r\r",
                     FontFactory.GetFont(FontFactory.HELVETICA, 5, Font.BOLD, BaseColor.BLACK))
                     );



                }

                // Images follow the two ticket copies on the same page. A null or empty list adds
                // no image table.
                if (List.AssociatedImagesRaw != null && List.AssociatedImagesRaw.Any())
                {
                    // columnCounter counts the images added, so the code can tell whether the last
                    // row is full.
                    int NumberOfColumns = 2;
                    int columnCounter = 0;
                    PdfPTable Imagetable = CreateTable(new float[] { 50, 50 }, 4, 0, "none");

                    foreach (var imgByte in List.AssociatedImagesRaw)
                    {
                        // Each entry is parsed as image bytes. Data in a format the library does
                        // not recognise throws, and that stops the whole report.
                        Imagetable.AddCell(Image.GetInstance(imgByte));
                        columnCounter++;
                    }

                    // A PdfPTable does not render an incomplete last row, so an odd image count
                    // gets one blank filler cell. Example: 3 images give 3 % 2 = 1, so a blank is
                    // added and the table has two full rows.
                    if (columnCounter % NumberOfColumns != 0)
                    {
                        Imagetable.AddCell(new Phrase(" ", TitleFont));
                    }
                    PDFDocument.Add(Imagetable);
                }

                // Every record after the first starts on a new page.
                NewPageNeeded = true;
            }
        }
        /// <summary>
        /// Draws with absolute coordinates in points, measured from the bottom-left corner of the
        /// 595 x 842 A4 page, so any change to the margins or layout means the coordinates must be
        /// changed by hand. The lower boxes repeat the upper ones 425 points lower, for example 745
        /// and 320, or 598 and 173.
        /// </summary>
        protected void ShowBorders()
        {
            PdfContentByte content = pdfWrite.DirectContent;

            // SaveState and RestoreState keep the line width and stroke colour from leaking into
            // later drawing on the same content.
            content.SaveState();
            content.SetLineWidth(0.3f);
            content.SetColorStroke(BaseColor.BLACK);

            // The first box spans y 745 to 645 and has a vertical divider at x 290 and a rule at y
            // 725. The lower copy follows at y 320 to 220.
            content.MoveTo(10, 745);//Layout 1
            content.LineTo(585, 745);
            content.LineTo(585, 645);
            content.LineTo(10, 645);
            content.LineTo(10, 745);


            content.MoveTo(290, 745);
            content.LineTo(290, 645);     //Layout 1
            content.MoveTo(10, 725);
            content.LineTo(585, 725);


            content.MoveTo(10, 320);//Layout 2
            content.LineTo(585, 320);
            content.LineTo(585, 220);
            content.LineTo(10, 220);
            content.LineTo(10, 320);


            content.MoveTo(290, 320);
            content.LineTo(290, 220);//Layout 2
            content.MoveTo(10, 300);
            content.LineTo(585, 300);




            // These boxes span y 635 to 598, split by a rule at 615 and by dividers at x 125 and x
            // 290.
            content.MoveTo(10, 635);//Layout 1 2nd
            content.LineTo(585, 635);
            content.LineTo(585, 615);
            content.LineTo(10, 615);
            content.LineTo(10, 635);
            content.MoveTo(10, 615);
            content.LineTo(10, 598);
            content.LineTo(585, 598);
            content.LineTo(585, 615);

            content.MoveTo(125, 635);
            content.LineTo(125, 598);//Layout 1 2nd
            content.MoveTo(290, 635);
            content.LineTo(290, 598);

            content.MoveTo(10, 210);//Layout 2 2nd
            content.LineTo(585, 210);
            content.LineTo(585, 190);
            content.LineTo(10, 190);
            content.LineTo(10, 210);
            content.MoveTo(10, 190);
            content.LineTo(10, 173);
            content.LineTo(585, 173);
            content.LineTo(585, 190);

            content.MoveTo(125, 210);
            content.LineTo(125, 190);//Layout 2 2nd
            content.MoveTo(290, 210);
            content.LineTo(290, 190);




            // These boxes extend from y 598 down to 550, split at x 430. Their lower copy starts
            // at 173.
            content.MoveTo(10, 598);
            content.LineTo(10, 550);
            content.LineTo(585, 550);
            content.LineTo(585, 598);
            content.MoveTo(430, 598);
            content.LineTo(430, 550);     //Footer border

            content.MoveTo(10, 173);
            content.LineTo(10, 125);
            content.LineTo(585, 125);
            content.LineTo(585, 173);
            content.MoveTo(430, 173);
            content.LineTo(430, 125);     //Footer border

            // These strips are slightly wider than the others (x 5 to 590) and 15 points high, at
            // y 490 and y 65.
            content.MoveTo(5, 490);
            content.LineTo(590, 490);
            content.LineTo(590, 475);
            content.LineTo(5, 475);
            content.LineTo(5, 490);

            content.MoveTo(5, 65);
            content.LineTo(590, 65);
            content.LineTo(590, 50);
            content.LineTo(5, 50);
            content.LineTo(5, 65);
            // A full-width line at y 421 divides the page near its vertical middle, between the
            // two ticket copies.
            content.MoveTo(0, 421);
            content.LineTo(595, 421);


            // Every MoveTo/LineTo segment above is only a path until this single Stroke paints
            // them all.
            content.Stroke();
            content.RestoreState();
        }
    }
}
