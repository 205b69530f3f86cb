/*
 * Renders a list of skip jobs into an in-memory PDF, laid out on landscape A5 pages, with a new
 * page started after each job. The constructor builds the document, its memory stream and its
 * writer, and stores the closeWriterOpen flag that both GeneratePDF and the writer read.
 * GeneratePDF opens the document, lets GenerateReportData add each job's layout, then closes it
 * and hands back the stream. Each job becomes a single-column outer table that stacks four
 * borderless inner tables: the account, ticket and tip outlet row; delivery address beside vehicle
 * and carrier details; the date-to-weights row; and notes with the payment total.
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
    /// <summary>
    /// Lays out one landscape A5 ticket per job, including tip weights. As in the A4 layout, the
    /// fixed sizes position text on the form.
    /// </summary>
    public class PDFSkipTicket3 : PDFBase
    {
        /// <summary>
        /// The writer of this instance's document, as in the A4 class.
        /// </summary>
        private PdfWriter pdfWrite;
        private CompanyInformation CompanyInfo;

        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Every cell on the ticket, spacers included, uses this one 7pt black Helvetica font.
        /// </summary>
        Font textFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);

        /// <summary>
        /// When closeWriterOpen is true, closing the document also closes the memory stream, so
        /// GeneratePDF then leaves it unrewound.
        /// </summary>
        public PDFSkipTicket3(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // The top margin is fixed at 56pt; paddingTop is not used.
            PDFDocument = new Document(PageSize.A5.Rotate(), paddingLeft, paddingRight, 56, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // GetInstance binds the writer to both the document and the stream, so everything
            // later added to PDFDocument is written into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.AddViewerPreference(PdfName.Encoding, PdfName.Text);
            // The handler's page hooks have empty bodies, so no header or footer is drawn on any
            // page.
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }


        /// <summary>
        /// Opens the document, writes the jobs and closes it. The stream is rewound only if the
        /// writer left it open.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<SkipJobDetails> data, CompanyInformation companyInfo)
        {
            ReportTitle = reportTitle;
            CompanyInfo = companyInfo;
            // The document must be open before GenerateReportData runs, because iText rejects Add
            // on a document that is not open.
            PDFDocument.Open();
            GenerateReportData(data);
            // Closing finishes the PDF structure and flushes it into the memory stream, so the
            // stream is complete only after this call.
            PDFDocument.Close();

            // Setting Position on a closed MemoryStream throws, so the stream is rewound only when
            // the writer left it open.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;

            // A stream closed by the writer can still be read through ToArray.
            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<SkipJobDetails> data)
        {
            try
            {
                // A null list throws here, and the catch below passes that exception on to the
                // caller.
                foreach (SkipJobDetails j in data)
                {
                    // The same variable is reassigned for every cell below, so each new PdfPCell
                    // must be created before its properties are set.
                    PdfPCell cell = null;
                    // A single full-width column. Each inner table added below becomes its own
                    // row.
                    PdfPTable table = CreateTable(new float[] { 100 }, 4f, 0f, "none");

                    // The 5% columns are blank spacers between the account, ticket and tip outlet
                    // values.
                    PdfPTable innertable1 = CreateTable(new float[] { 30f, 5f, 20f, 5f, 30 }, 4f, 0f, "none");
                    cell = new PdfPCell(new Phrase(j.AccountNo, textFont));
                    cell.Border = 0;
                    // A row is as tall as its tallest cell, so this 24pt minimum fixes the height
                    // of the whole first row.
                    cell.MinimumHeight = 24f;
                    cell.PaddingTop = 12;
                    cell.PaddingLeft = 20;
                    innertable1.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", textFont));
                    cell.Border = 0;
                    innertable1.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.TicketNo, textFont));
                    cell.Border = 0;
                    cell.PaddingTop = 12;
                    cell.PaddingLeft = 20;
                    innertable1.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", textFont));
                    cell.Border = 0;
                    innertable1.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.TipOutletName, textFont));
                    cell.Border = 0;
                    cell.PaddingTop = 12;
                    cell.PaddingLeft = 20;
                    innertable1.AddCell(cell);

                    // A PdfPTable added as a cell fills the one outer column, which gives one
                    // outer row per inner table.
                    table.AddCell(innertable1);

                    string strDeliveryAddress = "";
                    if (!string.IsNullOrEmpty(j.DeliveryAddressName)) strDeliveryAddress = j.DeliveryAddressName + "\r";
                    if (!string.IsNullOrEmpty(j.DeliveryAddressLine1)) strDeliveryAddress = strDeliveryAddress + j.DeliveryAddressLine1 + "\r";
                    if (!string.IsNullOrEmpty(j.DeliveryAddressLine2)) strDeliveryAddress = strDeliveryAddress + j.DeliveryAddressLine2 + "\r";
                    if (!string.IsNullOrEmpty(j.DeliveryAddressLine3)) strDeliveryAddress = strDeliveryAddress + j.DeliveryAddressLine3 + "\r";
                    if (!string.IsNullOrEmpty(j.DeliveryAddressLine4)) strDeliveryAddress = strDeliveryAddress + j.DeliveryAddressLine4 + "\r";
                    if (!string.IsNullOrEmpty(j.DeliveryAddressPostcode)) strDeliveryAddress = strDeliveryAddress + j.DeliveryAddressPostcode + "\r";

                    // The left column holds the address, the 4% column is a blank spacer and the
                    // right column holds the vehicle block.
                    PdfPTable innertable2 = CreateTable(new float[] { 48f, 4f, 48f }, 0f, 0f, "none");
                    cell = new PdfPCell(new Phrase(strDeliveryAddress, textFont));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    // The 95pt minimum keeps the address box the same height however few lines it
                    // has.
                    cell.MinimumHeight = 95f;
                    innertable2.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", textFont));
                    cell.Border = 0;
                    innertable2.AddCell(cell);

                    // Each part is separated by two breaks. A null part adds nothing, but its
                    // breaks still stay in, so the following lines keep their positions.
                    string strVehicleReg = j.Vehicle;
                    // For example, Vehicle "V1", a null SupplierName, licence "L" and waste code
                    // "W" give "V1\r\r\r\rL\r\rW".
                    strVehicleReg = strVehicleReg + "\r\r" + j.SupplierName;
                    strVehicleReg = strVehicleReg + "\r\r" + j.WasteCarrierLicense;
                    strVehicleReg = strVehicleReg + "\r\r" + j.TipOutletWasteCode;
                    cell = new PdfPCell(new Phrase(strVehicleReg, textFont));
                    cell.Border = 0;
                    cell.PaddingTop = 5;
                    // The 80pt left padding moves this column's text further right than the 20pt
                    // used by the other cells.
                    cell.PaddingLeft = 80;
                    innertable2.AddCell(cell);

                    table.AddCell(innertable2);

                    // The seven widths sum to 100 and take exactly the seven cells that follow, in
                    // order: date, order number, product, unit of sale, gross, tare and nett, so
                    // the block is a single row.
                    PdfPTable innertable3 = CreateTable(new float[] { 20f, 10f, 30f, 10f, 10f, 10f, 10f }, 0f, 0f, "none");
                    cell = new PdfPCell(new Phrase(j.Date, textFont));
                    cell.Border = 0;
                    // The 58pt minimum sets the height of this whole row.
                    cell.MinimumHeight = 58f;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    innertable3.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.CustomerOrderNo, textFont));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    innertable3.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.Product, textFont));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    innertable3.AddCell(cell);

                    cell = new PdfPCell(new Phrase(j.UnitOfSale, textFont));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    innertable3.AddCell(cell);

                    // A null TipWeight prints as an empty string, because Nullable.ToString
                    // returns "" when there is no value.
                    cell = new PdfPCell(new Phrase(j.TipWeight.ToString(), textFont));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    innertable3.AddCell(cell);

                    // Tare is gross minus nett, for example 8.40 − 5.10 = 3.30. If either value is
                    // null, tare is null and prints blank.
                    decimal? tare = j.TipWeight - j.TipNett;
                    // The weights are not formatted with "0.00", so they print with the decimal's
                    // own scale and the current culture's separator.
                    cell = new PdfPCell(new Phrase(tare.ToString(), textFont));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    innertable3.AddCell(cell);

                    decimal? nett = j.TipNett;
                    cell = new PdfPCell(new Phrase(nett.ToString(), textFont));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    innertable3.AddCell(cell);

                    table.AddCell(innertable3);

                    // The six cells that follow fill two rows of these three columns: notes,
                    // spacer and blank in the first row, then spacer, spacer and total in the
                    // second.
                    PdfPTable innertable4 = CreateTable(new float[] { 60f, 10f, 30f }, 0f, 0f, "none");
                    cell = new PdfPCell(new Phrase(j.Notes, textFont));
                    cell.Border = 0;
                    // This 48pt minimum sets the notes row; the 35pt cell below sets the total
                    // row.
                    cell.MinimumHeight = 48f;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    innertable4.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", textFont));
                    cell.Border = 0;
                    innertable4.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", textFont));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    innertable4.AddCell(cell);

                    // This starts a second row of innertable4, with a blank spacer, then the total
                    // in the right-hand column.
                    cell = new PdfPCell(new Phrase(" ", textFont));
                    cell.Border = 0;
                    cell.MinimumHeight = 35f;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    innertable4.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", textFont));
                    cell.Border = 0;
                    innertable4.AddCell(cell);

                    // The total is formatted with "0.00", so 12.5 prints as "12.50", and a null
                    // total leaves the box empty.
                    string strAmount = j.PaymentTotal.HasValue ? j.PaymentTotal.Value.ToString("0.00") : "";
                    cell = new PdfPCell(new Phrase(strAmount, textFont));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    innertable4.AddCell(cell);

                    table.AddCell(innertable4);

                    PDFDocument.Add(table);
                    // Each job therefore starts on its own page.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                // Errors are passed on in the same way as in the A4 layout.
                string msg = ex.Message;
                // A bare throw passes the exception on with its original stack trace.
                throw;
            }
        }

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
