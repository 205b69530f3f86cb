/*
 * Renders skip job tickets as an A4 PDF into an in-memory stream using iTextSharp. The constructor
 * binds a PdfWriter to a new MemoryStream. GeneratePDF stores the company information, opens the
 * document and runs GenerateReportData twice with blank spacing between, so each job's content
 * appears twice. Each call to GenerateReportData strokes a fixed frame of boxes through the
 * writer's direct content for its first job, then adds flowing tables and paragraphs for every
 * job. The company information must be stored before GenerateReportData runs, because the ticket
 * image is read from it before any job is processed.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using FenbeNia;
using static FenbeNia.SkipJobHelper;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class PDFSkipTicket26 : PDFBase
    {
        /// <summary>
        /// Kept so GenerateReportData can draw the box frame at absolute page coordinates through
        /// the writer's DirectContent.
        /// </summary>
        private PdfWriter pdfWrite;
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Set only by GeneratePDF; GenerateReportData dereferences it at once, so if it is still
        /// null generation fails with a NullReferenceException.
        /// </summary>
        private CompanyInformation CompanyInfo = null;

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="paddingLeft"></param>
        /// <param name="paddingTop"></param>
        /// <param name="paddingRight"></param>
        /// <param name="paddingBottom"></param>
        public PDFSkipTicket26(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // iTextSharp's Document takes margins in left, right, top, bottom order, which is why
            // paddingRight is passed second. A4 is 595 by 842 points, the coordinate space the
            // frame drawing below relies on.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new System.IO.MemoryStream();
            // GetInstance attaches the writer to the document, so everything later added to
            // PDFDocument is written as PDF bytes into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // When CloseStream is true, closing the document also closes the memory stream; when
            // false the stream stays open for the caller after GeneratePDF returns.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }
        /// <summary>
        /// Generate the PDF to the memory stream
        /// </summary>
        /// <param name="reportTitle"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public System.IO.MemoryStream GeneratePDF(string reportTitle, List<SkipJobDetails> data, CompanyInformation compInfo)
        {
            // CompanyInfo has to be assigned before the first GenerateReportData call, since that
            // method reads the ticket image URL from it first.
            ReportTitle = reportTitle;
            CompanyInfo = compInfo;
            // Opening starts the first page, so the direct-content drawing in GenerateReportData
            // has a current page to draw on.
            PDFDocument.Open();            
            GenerateReportData(data);
            // These three blank paragraphs (9, 9 and 10 point) add vertical space in the flow
            // between the first and second pass.
            PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
            PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, BaseColor.BLACK)));
            // The second pass renders every job again, so each job appears twice in the document;
            // its local bLine starts false again, so the frame is drawn again on whichever page is
            // current at that point.
            GenerateReportData(data);
            // Closing writes the end of the PDF into the stream and, when the writer's CloseStream
            // is true, closes DocumentMemoryStream as well.
            PDFDocument.Close();

            // Setting Position on a closed MemoryStream throws, so the rewind happens only when
            // the stream was left open; it lets the caller read the PDF from its first byte.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            // With CloseStream true the returned stream is already closed; its bytes are still
            // available through ToArray.
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Generate Report Data
        /// </summary>
        /// <param name="data"></param>
        private void GenerateReportData(List<SkipJobDetails> data)
        {
            //Ticket image on PDF document
            Image img = TransalateImageUrlToImage(CompanyInfo.ImgTicketUrl);
            Font smallFont = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);

            
            // bLine is local to each call, so the frame is drawn once per GenerateReportData call,
            // for the first job only; with an empty list nothing, frame included, is drawn.
            bool bLine = false;
            foreach (SkipJobDetails theJob in data)
            {
                if (!bLine)
                {
                    // DirectContent draws on the current page at absolute coordinates, in points
                    // from the bottom-left corner, independent of where tables and paragraphs
                    // flow.
                    PdfContentByte cb = pdfWrite.DirectContent;
                    //write the lines box
                    cb.SaveState();
                    // Paired with SaveState and RestoreState, this thin 0.3-point black stroke
                    // setting does not leak into any later direct-content drawing.
                    cb.SetLineWidth(.3f);
                    cb.SetColorStroke(BaseColor.BLACK);

                    //Top address box
                    cb.MoveTo(10, 745);
                    // Upper address box spans x 10 to 585 and y 745 down to 645 (745 - 100),
                    // traced as one closed rectangle corner to corner.
                    cb.LineTo(585, 745);
                    cb.LineTo(585, (745 - 100));  //Bottom
                    cb.LineTo(10, (745 - 100));  //Bottom
                    cb.LineTo(10, 745);   //Left side

                    // Vertical divider at x 290 splits the box into the account and site address
                    // columns.
                    cb.MoveTo(290, 745);
                    cb.LineTo(290, (745-100));

                    // Rule 20 points below the top (745 - 20 = 725) separates the heading row from
                    // the address text.
                    cb.MoveTo(10, 725);
                    cb.LineTo(585, 725);
                    
                    //Lower address box
                    cb.MoveTo(10, 320);
                    // Lower address box is the upper one shifted down 425 points: 745 - 425 = 320,
                    // 645 - 425 = 220, and its heading rule 725 - 425 = 300.
                    cb.LineTo(585, 320);
                    cb.LineTo(585, 220);  //Bottom
                    cb.LineTo(10, 220);  //Bottom 
                    cb.LineTo(10, 320);   //Left side

                    cb.MoveTo(290, 320);
                    cb.LineTo(290, 220);

                    cb.MoveTo(10, 300);
                    cb.LineTo(585, 300);

                    //Top job box
                    cb.MoveTo(10, 635);
                    // Job box: a 20-point band from 635 to 615 and a 17-point band below it down
                    // to 598, one band per row of job header data.
                    cb.LineTo(585, 635);
                    cb.LineTo(585, 615);  //Bottom
                    cb.LineTo(10, 615);  //Bottom
                    cb.LineTo(10, 635);   //Left side

                    cb.MoveTo(10, 615);
                    cb.LineTo(10, 598);   //Left side
                    cb.LineTo(585, 598);
                    cb.LineTo(585, 615);

                    // Column dividers at x 125 and 290 run through both job bands.
                    cb.MoveTo(125, 635);
                    cb.LineTo(125, 598);

                    cb.MoveTo(290, 635);
                    cb.LineTo(290, 598);

                    //Lower job box
                    cb.MoveTo(10, 210);
                    // Lower job box repeats the upper one 425 points lower (635 - 425 = 210, 598 -
                    // 425 = 173).
                    cb.LineTo(585, 210);
                    cb.LineTo(585, 190);  //Bottom
                    cb.LineTo(10, 190);  //Bottom
                    cb.LineTo(10, 210);   //Left side

                    cb.MoveTo(10, 190);
                    cb.LineTo(10, 173);   //Left side
                    cb.LineTo(585, 173);
                    cb.LineTo(585, 190);

                    cb.MoveTo(125, 210);
                    cb.LineTo(125, 173);

                    cb.MoveTo(290, 210);
                    cb.LineTo(290, 173);

                    //Top comments box
                    cb.MoveTo(10, 598);
                    // Comments box hangs from the bottom of the job box, sharing its edge at 598,
                    // down to 540.
                    cb.LineTo(10, 540);   //Left side
                    cb.LineTo(585, 540);
                    cb.LineTo(585, 598);

                    // Cash sales get an extra divider at x 430 beside the price, VAT and total
                    // cells that only cash-sale tickets fill.
                    if (theJob.CashSale)
                    {
                        cb.MoveTo(430, 598);
                        cb.LineTo(430, 540);
                    }

                    //Lower comments box
                    cb.MoveTo(10, 173);
                    // Lower comments box: 598 - 425 = 173 down to 540 - 425 = 115.
                    cb.LineTo(10, 115);   //Left side
                    cb.LineTo(585, 115);
                    cb.LineTo(585, 173);

                    if (theJob.CashSale)
                    {
                        cb.MoveTo(430, 173);
                        cb.LineTo(430, 115);
                    }

                    //Park line
                    cb.MoveTo(5, (490));
                    // Park line band spans x 5 to 590, slightly wider than the boxes, between y
                    // 490 and 475.
                    cb.LineTo((590), (490));
                    cb.LineTo((590), 475);
                    cb.LineTo((5), 475);
                    cb.LineTo((5), 490);

                    //Stub line
                    cb.MoveTo(5, 65);
                    // Stub band has the same width, between y 65 and 50 near the page bottom.
                    cb.LineTo((590), 65);
                    cb.LineTo((590), 50);
                    cb.LineTo((5), 50);
                    cb.LineTo((5), 65);

                    //Collection and return stub
                    cb.MoveTo(0, 421);
                    // Full-width rule at y 421, half of A4's 842-point height, divides the page
                    // into its two halves.
                    cb.LineTo(595, 421);


                    // A single Stroke paints every MoveTo and LineTo segment built above; none of
                    // them is visible until this call.
                    cb.Stroke();                    
                    cb.RestoreState();

                    bLine = true;
                }

                //Create 3 column table for the head data.
                PdfPTable t1 = CreateTable(new float[3] { 20f, 40f, 20f }, 3, 0, "none");
                // Relative widths 20:40:20 give the middle image cell half the row (40 of 80),
                // between the date and the ticket number.
                t1.SetWidths(new float[] { 20f, 40f, 20f });
                t1.DefaultCell.VerticalAlignment = Element.ALIGN_RIGHT;

                t1.AddCell(new Phrase("Date: " + theJob.Date, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                // The same Image, loaded once before the loop, is reused in every job's header.
                t1.AddCell(img);
                t1.AddCell(new Phrase("Ticket No: " + theJob.TicketNo, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(t1);

                PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.NORMAL, BaseColor.BLACK)));  //Empty Line

                //Account Address
                PdfPTable t2 = CreateTable(new float[2] { 50f, 50f }, 4, 0, "none");
                // Two equal columns and six cells make three rows: headings, the two address
                // blocks, then an empty cell beside the SIC code.
                t2.SetWidths(new float[] { 50f, 50f });
                t2.AddCell(new Phrase("Account Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                t2.AddCell(new Phrase("Site Address:", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

                // Each address line is cut to its first 50 characters and null or empty lines
                // become empty strings, so the block keeps six lines; a 60-character Line1 prints
                // as its first 50. The postcode is not truncated and falls back to a single space.
                t2.AddCell(new Phrase(String.Format("{0}\n" +
                                                    "{1}\n" +
                                                    "{2}\n" +
                                                    "{3}\n" +
                                                    "{4}\n" +
                                                    "{5}",
                                                    (!string.IsNullOrEmpty(theJob.AccountAddressName) ? (theJob.AccountAddressName.Length > 50 ? theJob.AccountAddressName.Substring(0, 50) : theJob.AccountAddressName) : ""),
                                                    (!string.IsNullOrEmpty(theJob.AccountAddressLine1) ? (theJob.AccountAddressLine1.Length > 50 ? theJob.AccountAddressLine1.Substring(0, 50) : theJob.AccountAddressLine1) : ""),
                                                    (!string.IsNullOrEmpty(theJob.AccountAddressLine2) ? (theJob.AccountAddressLine2.Length > 50 ? theJob.AccountAddressLine2.Substring(0, 50) : theJob.AccountAddressLine2) : ""),
                                                    (!string.IsNullOrEmpty(theJob.AccountAddressLine3) ? (theJob.AccountAddressLine3.Length > 50 ? theJob.AccountAddressLine3.Substring(0, 50) : theJob.AccountAddressLine3) : ""),
                                                    (!string.IsNullOrEmpty(theJob.AccountAddressLine4) ? (theJob.AccountAddressLine4.Length > 50 ? theJob.AccountAddressLine4.Substring(0, 50) : theJob.AccountAddressLine4): ""),
                                                    (!string.IsNullOrEmpty(theJob.AccountAddressPostcode) ? theJob.AccountAddressPostcode : " "))
                    , FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                // Site address block follows the same 50-character cut and six-line layout as the
                // account block.
                t2.AddCell(new Phrase(String.Format("{0}\n" +
                                                    "{1}\n" +
                                                    "{2}\n" +
                                                    "{3}\n" +
                                                    "{4}\n" +
                                                    "{5}",
                                                    (!string.IsNullOrEmpty(theJob.DeliveryAddressName) ? (theJob.DeliveryAddressName.Length > 50 ? theJob.DeliveryAddressName.Substring(0, 50) : theJob.DeliveryAddressName) : ""),
                                                    (!string.IsNullOrEmpty(theJob.DeliveryAddressLine1) ? (theJob.DeliveryAddressLine1.Length > 50 ? theJob.DeliveryAddressLine1.Substring(0, 50) : theJob.DeliveryAddressLine1) : ""),
                                                    (!string.IsNullOrEmpty(theJob.DeliveryAddressLine2) ? (theJob.DeliveryAddressLine2.Length > 50 ? theJob.DeliveryAddressLine2.Substring(0, 50) : theJob.DeliveryAddressLine2) : ""),
                                                    (!string.IsNullOrEmpty(theJob.DeliveryAddressLine3) ? (theJob.DeliveryAddressLine3.Length > 50 ? theJob.DeliveryAddressLine3.Substring(0, 50) : theJob.DeliveryAddressLine3) : ""),
                                                    (!string.IsNullOrEmpty(theJob.DeliveryAddressLine4) ? (theJob.DeliveryAddressLine4.Length > 50 ? theJob.DeliveryAddressLine4.Substring(0, 50) : theJob.DeliveryAddressLine4) : ""),
                                                    (!string.IsNullOrEmpty(theJob.DeliveryAddressPostcode) ? theJob.DeliveryAddressPostcode : " "))
                    , FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                t2.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                t2.AddCell(new Phrase("SIC Code: " + theJob.SICCode, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));

                PDFDocument.Add(t2);

                PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));  //Empty Line

                //Job Header data
                PdfPTable t3 = CreateTable(new float[3] {20f, 30f, 50f }, 5, 0, "none");
                // Six cells in relative columns 20:30:50 form two rows: job, container and waste
                // type, then EWC code, vehicle and nett weight.
                t3.SetWidths(new float[] { 20f, 30f, 50f });
                t3.AddCell(new Phrase("Job: " + theJob.Type, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                t3.AddCell(new Phrase("Container: " + theJob.Product, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                // WasteTypeDescription is read without a null check, so it must be non-null;
                // beyond 35 characters it is cut to the first 35.
                t3.AddCell(new Phrase("Waste Type: " + (theJob.WasteTypeDescription.Length > 35 ? theJob.WasteTypeDescription.Substring(0, 35) : theJob.WasteTypeDescription), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

                // A null EWC code prints as empty; otherwise every space is removed, so "AB 12 CD"
                // prints as "AB12CD".
                t3.AddCell(new Phrase("E.W.C: " + (theJob.WasteTypeEWCCode != null ? theJob.WasteTypeEWCCode.Replace(" ","") : ""), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                t3.AddCell(new Phrase("Vehicle Reg: " + theJob.Vehicle, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                t3.AddCell(new Phrase("Nett Weight: " + theJob.TipWeight.ToString(), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));

                PDFDocument.Add(t3);

                PdfPTable t4;

                // Both branches build a 75:25 table of eight cells in four rows; the left column
                // always holds comments, notes and two disposal site lines, and only cash sales
                // put amounts in the right column.
                if (theJob.CashSale)
                {
                    t4 = CreateTable(new float[2] { 75f, 25f }, 2, 0, "none");
                    t4.SetWidths(new float[] { 75f, 25f });
                    t4.AddCell(new Phrase(" Comments: " + theJob.ShortNotes, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    // {0:C} uses the current culture's currency format, while a missing amount
                    // prints the literal £0.00, so the symbols differ when the culture is not a
                    // pound-sterling one.
                    t4.AddCell(new Phrase("Price: " + (theJob.PaymentAmount.HasValue ? string.Format("{0:C}", theJob.PaymentAmount) : "£0.00"), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    // Notes must be non-null; Substring takes min(length, 85) characters, so a
                    // 100-character note shows its first 85 and a 40-character note is shown
                    // whole.
                    t4.AddCell(new Phrase((theJob.Notes.Substring(0, theJob.Notes.Length <= 85 ? theJob.Notes.Length : 85) ), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    t4.AddCell(new Phrase("VAT: " + (theJob.PaymentVAT.HasValue ? string.Format("{0:C}", theJob.PaymentVAT) : "£0.00"), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    // The comma after the site name is added only when the name is non-empty, so
                    // an empty name leaves just the first address line.
                    t4.AddCell(new Phrase(" Disposal Site: " + (theJob.TipOutletSiteName + (!string.IsNullOrEmpty(theJob.TipOutletSiteName) ? ", " : "") + theJob.TipOutletAddress1), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    t4.AddCell(new Phrase("Total: " + (theJob.PaymentTotal.HasValue ? string.Format("{0:C}", theJob.PaymentTotal) : "£0.00"), FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    // Each part is followed by ", " only when non-empty, and the waste code comes
                    // last; with empty Address2 and Town, Address3 "Unit 4", postcode "X1" and
                    // code "W", the line reads "Unit 4, X1, W".
                    t4.AddCell(new Phrase("    " + (theJob.TipOutletAddress2 + (!string.IsNullOrEmpty(theJob.TipOutletAddress2) ? ", " : "") + theJob.TipOutletAddress3 + (!string.IsNullOrEmpty(theJob.TipOutletAddress3) ? ", " : "")
                        + theJob.TipOutletTown + (!string.IsNullOrEmpty(theJob.TipOutletTown)  ? ", " : "") + theJob.TipOutletPostcode + (!string.IsNullOrEmpty(theJob.TipOutletPostcode) ? ", " : "") + theJob.TipOutletWasteCode), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    // Empty cell completes the fourth row so the two-column table ends on a full
                    // row.
                    t4.AddCell(new Phrase("", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }
                else
                {
                    t4 = CreateTable(new float[2] { 75f, 25f }, 2, 0, "none");
                    t4.SetWidths(new float[] { 75f, 25f });
                    // Non-cash tickets keep the same left column but fill the right column with
                    // single spaces instead of amounts.
                    t4.AddCell(new Phrase(" Comments: " + theJob.ShortNotes, FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    t4.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    // Same 85-character cut and non-null requirement on Notes as in the cash-sale
                    // branch.
                    t4.AddCell(new Phrase((theJob.Notes.Substring(0, (theJob.Notes.Length <= 85 ? theJob.Notes.Length : 85))), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    t4.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    t4.AddCell(new Phrase(" Disposal Site: " + (theJob.TipOutletSiteName + (!string.IsNullOrEmpty(theJob.TipOutletSiteName) ? ", " : "") + theJob.TipOutletAddress1), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    t4.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));

                    t4.AddCell(new Phrase("    " + (theJob.TipOutletAddress2 + (!string.IsNullOrEmpty(theJob.TipOutletAddress2) ? ", " : "") + theJob.TipOutletAddress3 + (!string.IsNullOrEmpty(theJob.TipOutletAddress3) ? ", " : "")
       + theJob.TipOutletTown + (!string.IsNullOrEmpty(theJob.TipOutletTown) ? ", " : "") + theJob.TipOutletPostcode + (!string.IsNullOrEmpty(theJob.TipOutletPostcode) ? ", " : "") + theJob.TipOutletWasteCode), FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK)));
                    t4.AddCell(new Phrase(" ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, BaseColor.BLACK)));
                }

                PDFDocument.Add(t4);

                PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 5, Font.NORMAL, BaseColor.BLACK)));  //Empty Line
                PDFDocument.Add(new Paragraph("We confirm that we have fulfilled our duty to apply the waste hierarchy as required by Regulation 12 of the Waste (England and Wales) Regulations 2011", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                PdfPTable t5 = CreateTable(new float[2] { 50f, 50f }, 5, 0, "none");
                // Signature and print-name cells use Phrase's default font, unlike the rest of the
                // ticket, which sets Helvetica explicitly.
                t5.SetWidths(new float[] { 50f, 50f });
                t5.AddCell(new Phrase("Customer Signature: ............................................" ));
                t5.AddCell(new Phrase("Print Name: ...................................................."));

                PDFDocument.Add(t5);

                // This fixed wording and the contact lines after it repeat for every job in each
                // pass.
                PDFDocument.Add(new Paragraph("Greenbin Services is unable to accept - Asbestos, Fridges, Freezers, Tyres, Liquids, Chemicals, Materials Deemed as Hazardous to Health", FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, BaseColor.BLACK)));
                PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 4, Font.BOLD, BaseColor.BLACK)));  //Empty Line

                PDFDocument.Add(new Paragraph("Greenbin Services Limited, 1 Example Road, Sampleton, Shire, AB1 2CD  T: 01000 000000  F: 01000 000001  E: bookings@greenbin.example  W: www.greenbin.example",
                                                FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));

                // A null or true SupplierInternal prints the fixed licence number; only an
                // explicit false prints the job's WasteCarrierLicense.
                PDFDocument.Add(new Paragraph(String.Format("Operators Licence No: OB0000000  Waste Carriers Licence: {0}  VAT Registration No.000000000", (theJob.SupplierInternal.HasValue ? (theJob.SupplierInternal.Value ? "CB/XX0000XX" : theJob.WasteCarrierLicense) : "CB/XX0000XX")),
                                              FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.BOLD, BaseColor.BLACK)));

                // Trailing 5-point blank line separates this job's footer from the next job's
                // header in the flow.
                PDFDocument.Add(new Paragraph(" ", FontFactory.GetFont(FontFactory.HELVETICA, 5, Font.BOLD, BaseColor.BLACK)));  //Empty Line
            }           
        }
    }
}
