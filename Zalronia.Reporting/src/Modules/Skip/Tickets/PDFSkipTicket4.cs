/*
 * Renders skip job tickets into an A4 PDF held in memory, with one block of nested iTextSharp
 * tables for each job. The constructor creates the document, its memory stream and the writer that
 * binds them. GeneratePDF then opens the document, lets GenerateReportData append every job,
 * closes the document and returns the stream. Each job becomes an outer three-column table whose
 * middle column holds four inner tables stacked top to bottom: address and ticket header, product
 * and permit details, tip outlet with driver and times, and payment figures. All text uses one
 * shared 7-point font except a red 10-point note cell.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using FenbeNia;
using static FenbeNia.SkipJobHelper;

namespace Zalronia.Reporting.Modules.Skip.Tickets
{
    public class PDFSkipTicket4 : PDFBase
    {
        /// <summary>
        /// Per instance, so each ticket keeps the writer of its own document.
        /// </summary>
        private PdfWriter pdfWrite;
        private CompanyInformation CompanyInfo;

        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Shared by every cell except the ticket note cell, so changing it changes nearly all
        /// ticket text at once.
        /// </summary>
        Font textFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

        public PDFSkipTicket4(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Margins are given as left, right, top, bottom. The top margin is a fixed 200 points
            // rather than paddingTop, so table content always starts well below the top edge of
            // each page.
            PDFDocument = new Document(PageSize.A4, paddingLeft, paddingRight, 200f, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance ties the writer to both the document and the stream, so everything later
            // added to PDFDocument is written into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.AddViewerPreference(PdfName.Encoding, PdfName.Text);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When false, the writer leaves the memory stream open after the document closes, and
            // GeneratePDF relies on that to rewind it. When true, the stream is closed together
            // with the document.
            pdfWrite.CloseStream = CloseStream;
        }


        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobDetails> data, CompanyInformation companyInfo)
        {
            ReportTitle = reportTitle;
            CompanyInfo = companyInfo;
            // Open must come before any Add in GenerateReportData, and Close writes the final PDF
            // structure into the stream, so these three calls must stay in this order.
            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();

            // Setting Position on a closed MemoryStream throws, so the rewind runs only when the
            // stream was left open. A closed one can still be read with ToArray.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Any exception is passed on to the caller.
        /// </summary>
        private void GenerateReportData(List<SkipJobDetails> data)
        {
            try
            {
                // A null list throws here and the exception passes out through the catch below. No
                // page break is inserted between jobs, so consecutive tickets follow each other in
                // the page flow.
                foreach (SkipJobDetails j in data)
                {
                    // Relative widths 2/96/2 give two narrow spacer columns around a wide middle
                    // column. Each band below is added as spacer, inner table, spacer, so each
                    // band fills exactly one row.
                    PdfPTable table = CreateTable(new float[] { 2f, 96f, 2f }, 4f, 0f, "none");
                    PdfPCell cell = null;

                    // The address spans two rows of the first column. Date and ticket number fill
                    // the first row of the other two columns, and the notes cell spans both of
                    // them in the second row.
                    PdfPTable whiteInnertable = CreateTable(new float[] { 34f, 33f, 33f }, 4f, 0f, "none");

                    // Each non-empty part is followed by a carriage return and empty parts are
                    // skipped, so no blank lines appear. With only a name "Yard" and a postcode
                    // "AB1", the text becomes "Yard\rAB1\r".
                    string strDeliveryAddress = "";
                    if (!string.IsNullOrEmpty(j.DeliveryAddressName)) strDeliveryAddress = j.DeliveryAddressName + "\r";
                    if (!string.IsNullOrEmpty(j.DeliveryAddressLine1)) strDeliveryAddress = strDeliveryAddress + j.DeliveryAddressLine1 + "\r";
                    if (!string.IsNullOrEmpty(j.DeliveryAddressLine2)) strDeliveryAddress = strDeliveryAddress + j.DeliveryAddressLine2 + "\r";
                    if (!string.IsNullOrEmpty(j.DeliveryAddressLine3)) strDeliveryAddress = strDeliveryAddress + j.DeliveryAddressLine3 + "\r";
                    if (!string.IsNullOrEmpty(j.DeliveryAddressLine4)) strDeliveryAddress = strDeliveryAddress + j.DeliveryAddressLine4 + "\r";
                    if (!string.IsNullOrEmpty(j.DeliveryAddressPostcode)) strDeliveryAddress = strDeliveryAddress + j.DeliveryAddressPostcode + "\r";

                    //Row 1:
                    cell = new PdfPCell(new Phrase(strDeliveryAddress, textFont));
                    cell.Border = 0;
                    // Rowspan 2 keeps the first column occupied in the second row, so the notes
                    // cell added later falls under the date and ticket columns instead of starting
                    // a new row.
                    cell.Rowspan = 2;
                    cell.MinimumHeight = 120f;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    whiteInnertable.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.Date.ToString(), textFont));
                    cell.Border = 0;
                    cell.MinimumHeight = 35f;
                    cell.PaddingLeft = 20;
                    cell.PaddingTop = 14;
                    whiteInnertable.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.TicketNo, textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 20;
                    cell.PaddingTop = 14;
                    whiteInnertable.AddCell(cell);

                    string strNotes = j.Notes;
                    // Concatenation turns a null Notes, Product or description into empty text, so
                    // missing values do not throw here. The three breaks push product and waste
                    // type below the notes.
                    cell = new PdfPCell(new Phrase((strNotes + "\r\r\r" + j.Product + "                            " + j.WasteTypeDescription), textFont));
                    cell.Border = 0;
                    cell.Colspan = 2;
                    cell.PaddingLeft = 20;
                    cell.MinimumHeight = 85f;
                    cell.PaddingTop = 14;
                    whiteInnertable.AddCell(cell);

                    table.AddCell(new Phrase(" ", textFont));
                    table.AddCell(whiteInnertable);
                    table.AddCell(new Phrase(" ", textFont));


                    // Five columns are filled in three complete rows. The first cell of each of
                    // the first two rows spans two columns, and the third row fills all five
                    // columns singly.
                    PdfPTable grayInnertable1 = CreateTable(new float[] { 12f, 13f, 25f, 12f, 38f }, 0f, 0f, "none");


                    // A row is as tall as its tallest cell, so the minimum height set on one cell
                    // sets the floor for its whole row.
                    cell = new PdfPCell(new Phrase(j.ProductCode, textFont));
                    cell.Border = 0;
                    cell.MinimumHeight = 38f;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    cell.Colspan = 2;
                    grayInnertable1.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.Type, textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    grayInnertable1.AddCell(cell);

                    // A literal "1" fills the fourth column of the first row, whatever the job
                    // holds.
                    cell = new PdfPCell(new Phrase("1", textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    grayInnertable1.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.CustomerOrderNo, textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    grayInnertable1.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.WasteTypeCode, textFont));
                    cell.Border = 0;
                    cell.MinimumHeight = 38f;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    cell.Colspan = 2;
                    grayInnertable1.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.WasteTypeEWCCode, textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    grayInnertable1.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.SICCode, textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    grayInnertable1.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.Contact, textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    grayInnertable1.AddCell(cell);

                    // Exactly one of the next two cells carries text. HasPermit true puts "On
                    // Road" in the first column and a blank in the second, and false does the
                    // reverse with "Off Road".
                    if (j.HasPermit)
                        cell = new PdfPCell(new Phrase("On Road", textFont));
                    else
                        cell = new PdfPCell(new Phrase(" ", textFont));
                    cell.Border = 0;
                    cell.MinimumHeight = 38f;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    grayInnertable1.AddCell(cell);

                    if (!j.HasPermit)
                        cell = new PdfPCell(new Phrase("Off Road", textFont));
                    else
                        cell = new PdfPCell(new Phrase(" ", textFont));
                    cell.Border = 0;
                    cell.MinimumHeight = 38f;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    grayInnertable1.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.PermitRef, textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    grayInnertable1.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.PermitExpiry, textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    grayInnertable1.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.ContactTel, textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    grayInnertable1.AddCell(cell);

                    table.AddCell(new Phrase(" ", textFont));
                    table.AddCell(grayInnertable1);
                    table.AddCell(new Phrase(" ", textFont));


                    // Spans are arranged so that three rows come out complete, since a PdfPTable
                    // only lays out full rows. The outlet code covers rows one and two of column
                    // one, and the outlet details cover all three rows of column two. Driver and
                    // vehicle each span columns three and four.
                    PdfPTable grayInnertable2 = CreateTable(new float[] { 25f, 37f, 18f, 20f }, 0f, 0f, "none");


                    cell = new PdfPCell(new Phrase(j.TipOutletCode, textFont));
                    cell.Border = 0;
                    cell.Rowspan = 2;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 20;
                    grayInnertable2.AddCell(cell);

                    // The name comes first with no leading break, and every later part is prefixed
                    // with one. An empty name therefore makes the text start with a blank line:
                    // address1 "X" and town "Y" alone give "\rX\rY".
                    string TipOutletDetails = "";
                    if (!string.IsNullOrEmpty(j.TipOutletName)) TipOutletDetails = j.TipOutletName;
                    if (!string.IsNullOrEmpty(j.TipOutletAddress1)) TipOutletDetails = TipOutletDetails + "\r" + j.TipOutletAddress1;
                    if (!string.IsNullOrEmpty(j.TipOutletAddress2)) TipOutletDetails = TipOutletDetails + "\r" + j.TipOutletAddress2;
                    if (!string.IsNullOrEmpty(j.TipOutletAddress3)) TipOutletDetails = TipOutletDetails + "\r" + j.TipOutletAddress3;
                    if (!string.IsNullOrEmpty(j.TipOutletTown)) TipOutletDetails = TipOutletDetails + "\r" + j.TipOutletTown;
                    if (!string.IsNullOrEmpty(j.TipOutletPostcode)) TipOutletDetails = TipOutletDetails + "\r" + j.TipOutletPostcode;

                    // The licence lines sit three breaks below the address, and each one is added
                    // only when its value is present.
                    if (!string.IsNullOrEmpty(j.TipOutletWasteCode)) TipOutletDetails = TipOutletDetails + "\r\r\r" + "LICENSE NO: " + j.TipOutletWasteCode;
                    if (!string.IsNullOrEmpty(j.TipOutletLicenceIssuedBy)) TipOutletDetails = TipOutletDetails + "\r" + "ISSUED BY: " + j.TipOutletLicenceIssuedBy;

                    cell = new PdfPCell(new Phrase(TipOutletDetails, textFont));
                    cell.Border = 0;
                    cell.MinimumHeight = 112f;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    cell.Rowspan = 3;
                    grayInnertable2.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.Driver, textFont));
                    cell.Border = 0;
                    cell.MinimumHeight = 30f;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    cell.Colspan = 2;
                    grayInnertable2.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.Vehicle, textFont));
                    cell.Border = 0;
                    cell.Colspan = 2;
                    cell.MinimumHeight = 30f;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 20;
                    grayInnertable2.AddCell(cell);

                    // Column one of row three is free because the outlet code spans only two rows,
                    // so the tip ticket number lands there. The two times then fill columns three
                    // and four.
                    cell = new PdfPCell(new Phrase(j.TipTicketNo, textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 20;
                    grayInnertable2.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.TimeOnSite, textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 28;
                    grayInnertable2.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.TimeComplete, textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 28;
                    grayInnertable2.AddCell(cell);

                    table.AddCell(new Phrase(" ", textFont));
                    table.AddCell(grayInnertable2);
                    table.AddCell(new Phrase(" ", textFont));


                    // Six columns in three complete rows: an empty spacer row; then card, cash,
                    // amount, VAT, total and a blank; then the note cell across four columns and a
                    // blank across two.
                    PdfPTable whiteInnertable2 = CreateTable(new float[] { 12f, 13f, 13f, 11f, 13f, 38f }, 0f, 0f, "black");


                    cell = new PdfPCell(new Phrase(" ", textFont));
                    cell.Border = 0;
                    cell.Colspan = 5;
                    cell.MinimumHeight = 33f;
                    whiteInnertable2.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", textFont));
                    cell.Border = 0;
                    whiteInnertable2.AddCell(cell);

                    string strCard = "";
                    // Card reads "Yes" only for PaymentType 2, and cash only for 3. A null type or
                    // any other value, such as 1, shows "No" in both cells.
                    if (!j.PaymentType.HasValue || j.PaymentType.Value != 2)
                        strCard = "No";
                    else
                        strCard = "Yes";
                    cell = new PdfPCell(new Phrase(strCard, textFont));
                    cell.Border = 0;
                    cell.MinimumHeight = 40f;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    whiteInnertable2.AddCell(cell);

                    string strCash = "";
                    if (!j.PaymentType.HasValue || j.PaymentType.Value != 3)
                        strCash = "No";
                    else
                        strCash = "Yes";
                    cell = new PdfPCell(new Phrase(strCash, textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    whiteInnertable2.AddCell(cell);

                    // Present amounts print with two decimals in the current culture, so 12.5
                    // shows as 12.50. A null amount leaves the cell empty.
                    cell = new PdfPCell(new Phrase(j.PaymentAmount.HasValue ? j.PaymentAmount.Value.ToString("0.00") : "", textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    whiteInnertable2.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.PaymentVAT.HasValue ? j.PaymentVAT.Value.ToString("0.00") : "", textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    whiteInnertable2.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.PaymentTotal.HasValue ? j.PaymentTotal.Value.ToString("0.00") : "", textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    whiteInnertable2.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", textFont));
                    cell.Border = 0;
                    cell.PaddingLeft = 10;
                    cell.PaddingTop = 14;
                    whiteInnertable2.AddCell(cell);

                    // The note text is a single space, so the red 10-point cell mostly reserves at
                    // least 150 points of height.
                    string strTicketNote = " ";

                    cell = new PdfPCell(new Phrase(strTicketNote, FontFactory.GetFont("Helvetica", 10, Font.NORMAL, BaseColor.RED)));
                    cell.Border = 0;
                    cell.MinimumHeight = 150f;
                    cell.Colspan = 4;
                    cell.PaddingLeft = 4;
                    cell.PaddingTop = 2;
                    whiteInnertable2.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", textFont));
                    cell.Border = 0;
                    cell.Colspan = 2;
                    cell.PaddingLeft = 2;
                    cell.PaddingTop = 2;
                    whiteInnertable2.AddCell(cell);

                    table.AddCell(new Phrase(" ", textFont));
                    table.AddCell(whiteInnertable2);
                    table.AddCell(new Phrase(" ", textFont));

                    // The table is added only after all four bands are built, so an exception
                    // partway through a job adds nothing of that job, while earlier jobs are
                    // already in the document.
                    PDFDocument.Add(table);

                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                // A bare throw keeps the original stack trace, so the caller sees where the
                // failure began.
                throw;
            }
        }

        /// <summary>
        /// Attached to the writer in the constructor. Both overrides do nothing, so page starts and
        /// ends add no header or footer content.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {

            public override void OnStartPage(PdfWriter writer, Document document)
            {
            }

            public override void OnEndPage(PdfWriter writer, Document document)
            {
            }
        }
    }
}
