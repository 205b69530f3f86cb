/*
 * Lays out material job tickets as a PDF on landscape A5 pages, one ticket block for each
 * MaterialJobDetails. The constructor ties a Document to an in-memory stream through a PdfWriter.
 * GeneratePDF then opens the document, has GenerateReportData add each job's nested tables, closes
 * the document and returns the stream. The cells carry values only, with no labels, so where each
 * value lands on the page depends entirely on the padding and minimum heights set below.
 */
namespace Zalronia.Reporting.Modules.Material.Tickets
{
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using FenbeNia;
    using static FenbeNia.MaterialJobHelper;

    public class PDFMaterialTicket4 : PDFBase
    {
        PdfWriter pdfWrite;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// One 9-point black Helvetica font is shared by every cell the tickets add.
        /// </summary>
        Font cellNormal = FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, BaseColor.BLACK);
        CompanyInformation CompanyInfo = null;
        /// <summary>
        /// Must run before GeneratePDF, because it creates the document, stream and writer that
        /// GeneratePDF uses. closeWriterOpen is copied to both the base CloseStream and the
        /// writer's CloseStream, so it decides whether closing the document also closes the memory
        /// stream.
        /// </summary>
        public PDFMaterialTicket4(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, CompanyInformation compInfo)
        {
            CompanyInfo = compInfo;
            // Landscape A5 page; the top margin is fixed at 48 points, while the left, right and
            // bottom margins come from the arguments.
            PDFDocument = new Document(PageSize.A5.Rotate(), paddingLeft, paddingRight, 48, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = CloseStream;
        }
        /// <summary>
        /// Open, content, Close must stay in this order: content can only be added to an open
        /// document, and Close writes the finished PDF into the stream.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<MaterialJobDetails> data)
        {
            ReportTitle = reportTitle;
            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();
            // An open stream sits at its end after writing, so it is rewound to let the caller
            // read from the first byte. A closed MemoryStream can still give its bytes through
            // ToArray.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;
        }

        /// <summary>
        /// Builds one outer single-column table for each job and adds it to the document, so
        /// tickets follow one another with no forced page break. Each outer table holds, in order:
        /// the account, ticket and outlet row; the address and vehicle row; the item rows; and the
        /// notes and payment rows.
        /// </summary>
        void GenerateReportData(List<MaterialJobDetails> data)
        {
            try
            {
                foreach (MaterialJobDetails item in data)
                {
                    PdfPCell cell = null;
                    PdfPTable table = CreateTable(new float[] { 100 }, 4, 0, "none");
                    // Five width entries and five cells follow, so they form one row: account
                    // name, ticket number and tip outlet, with single-space spacer cells between
                    // them.
                    PdfPTable table1 = CreateTable(new float[] { 30, 5, 20, 5, 30 }, 4, 0, "none");
                    cell = new PdfPCell(new Phrase(item.AccountName, cellNormal));
                    cell.Border = 0;
                    cell.MinimumHeight = 24;
                    cell.PaddingTop = 12;
                    cell.PaddingLeft = 20;
                    table1.AddCell(cell);
                    cell = new PdfPCell(new Phrase(" ", cellNormal));
                    cell.Border = 0;
                    table1.AddCell(cell);
                    cell = new PdfPCell(new Phrase(item.TicketNo, cellNormal));
                    cell.Border = 0;
                    cell.PaddingTop = 12;
                    cell.PaddingLeft = 20;
                    table1.AddCell(cell);
                    cell = new PdfPCell(new Phrase(" ", cellNormal));
                    cell.Border = 0;
                    table1.AddCell(cell);
                    cell = new PdfPCell(new Phrase(item.TipOutletName, cellNormal));
                    cell.Border = 0;
                    cell.PaddingTop = 12;
                    cell.PaddingLeft = 20;
                    table1.AddCell(cell);
                    table.AddCell(table1);

                    string DeliveryAddress = "";
                    if (!string.IsNullOrEmpty(item.DeliveryAddressName)) DeliveryAddress = item.DeliveryAddressName + "\r";
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine1)) DeliveryAddress = DeliveryAddress + item.DeliveryAddressLine1 + "\r";
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine2)) DeliveryAddress = DeliveryAddress + item.DeliveryAddressLine2 + "\r";
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine3)) DeliveryAddress = DeliveryAddress + item.DeliveryAddressLine3 + "\r";
                    if (!string.IsNullOrEmpty(item.DeliveryAddressLine4)) DeliveryAddress = DeliveryAddress + item.DeliveryAddressLine4 + "\r";
                    if (!string.IsNullOrEmpty(item.DeliveryAddressPostcode)) DeliveryAddress = DeliveryAddress + item.DeliveryAddressPostcode + "\r";

                    PdfPTable table2 = CreateTable(new float[] { 48, 4, 48 }, 0, 0, "none");
                    cell = new PdfPCell(new Phrase(DeliveryAddress, cellNormal));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    // A minimum height of 95 keeps the address block the same height however many
                    // lines it has, so the sections below stay in place.
                    cell.MinimumHeight = 95;
                    table2.AddCell(cell);
                    cell = new PdfPCell(new Phrase(" ", cellNormal));
                    cell.Border = 0;
                    table2.AddCell(cell);
                    // Unlike the address, these four values are joined without empty checks, and a
                    // null concatenates as "". Blank lines therefore remain and each value keeps
                    // its own vertical slot: Vehicle "V1" with the rest null gives
                    // "V1\r\r\r\r\r\r".
                    string vehicleInfo = item.Vehicle;
                    vehicleInfo = vehicleInfo + "\r\r" + item.SupplierName;
                    vehicleInfo = vehicleInfo + "\r\r" + item.SupplierLicense;
                    vehicleInfo = vehicleInfo + "\r\r" + item.TipOutletWasteCode;
                    cell = new PdfPCell(new Phrase(vehicleInfo, cellNormal));
                    cell.Border = 0;
                    cell.PaddingTop = 5;
                    cell.PaddingLeft = 80;
                    table2.AddCell(cell);
                    table.AddCell(table2);


                    PdfPTable table3 = CreateTable(new float[] { 100 }, 0, 0, "none");
                    PdfPTable table4 = CreateTable(new float[] { 20, 10, 24, 9, 8, 10, 10, 10 }, 0, 0, "none");
                    // Each job item adds eight cells, matching table4's eight widths, so every
                    // item fills one row. Date and customer order number belong to the job and
                    // repeat on every item row. A null JobItems throws here.
                    foreach (MaterialJobItemOut item1 in item.JobItems)
                    {
                        cell = new PdfPCell(new Phrase(item.Date, cellNormal));
                        cell.Border = 0;
                        cell.PaddingTop = 14;
                        cell.PaddingLeft = 20;
                        table4.AddCell(cell);
                        cell = new PdfPCell(new Phrase(item.CustomerOrderNo, cellNormal));
                        cell.Border = 0;
                        cell.PaddingTop = 14;
                        cell.PaddingLeft = 20;
                        table4.AddCell(cell);
                        cell = new PdfPCell(new Phrase(item1.Product, cellNormal));
                        cell.Border = 0;
                        cell.PaddingTop = 14;
                        cell.PaddingLeft = 20;
                        table4.AddCell(cell);
                        // The recorded quantity is used when it has a value, otherwise Qty.
                        // Example: QtyRecorded 2.5 selects 2.5 whatever Qty holds, while a null
                        // QtyRecorded selects Qty.
                        decimal? qtyRecorded = item1.QtyRecorded;
                        cell = new PdfPCell(new Phrase(StringHelper.RemoveAppendingZerosAndDot(Convert.ToString(qtyRecorded.HasValue ? qtyRecorded : item1.Qty, System.Globalization.CultureInfo.CurrentCulture)), cellNormal));
                        cell.Border = 0;
                        cell.PaddingTop = 14;
                        cell.PaddingLeft = 20;
                        table4.AddCell(cell);
                        cell = new PdfPCell(new Phrase(item1.UnitOfSale, cellNormal));
                        cell.Border = 0;
                        cell.PaddingTop = 14;
                        cell.PaddingLeft = 20;
                        table4.AddCell(cell);
                        // Weights are converted with the current culture, so the decimal separator
                        // follows the machine's regional settings.
                        cell = new PdfPCell(new Phrase(Convert.ToString(item1.GrossWeight, System.Globalization.CultureInfo.CurrentCulture), cellNormal));
                        cell.Border = 0;
                        cell.PaddingTop = 14;
                        cell.PaddingLeft = 20;
                        table4.AddCell(cell);
                        cell = new PdfPCell(new Phrase(Convert.ToString(item1.TareWeight, System.Globalization.CultureInfo.CurrentCulture), cellNormal));
                        cell.Border = 0;
                        cell.PaddingTop = 14;
                        cell.PaddingLeft = 20;
                        table4.AddCell(cell);
                        cell = new PdfPCell(new Phrase(Convert.ToString(item1.NetWeight, System.Globalization.CultureInfo.CurrentCulture), cellNormal));
                        cell.Border = 0;
                        cell.PaddingTop = 14;
                        cell.PaddingLeft = 20;
                        table4.AddCell(cell);
                    }
                    // Wrapping the item table in a cell with minimum height 65 reserves the item
                    // area even for few or no items, which keeps the notes section at a steady
                    // height.
                    cell = new PdfPCell(table4);
                    cell.Border = 0;
                    cell.MinimumHeight = 65;
                    table3.AddCell(cell);

                    table.AddCell(table3);


                    // Three widths and six cells make two rows. The first row holds notes, a
                    // spacer and the payment summary; the second holds a blank cell at least 35
                    // points high, a spacer and the price.
                    PdfPTable table5 = CreateTable(new float[] { 60, 10, 30 }, 0, 0, "none");
                    cell = new PdfPCell(new Phrase(item.Notes, cellNormal));
                    cell.Border = 0;
                    cell.MinimumHeight = 48;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    table5.AddCell(cell);
                    cell = new PdfPCell(new Phrase(" ", cellNormal));
                    cell.Border = 0;
                    table5.AddCell(cell);
                    // {0:C} uses the current culture's currency symbol and decimals; for example,
                    // 12.5 under en-GB prints £12.50.
                    cell = new PdfPCell(new Phrase(item.PaymentTypeString + "\rNett: " + string.Format("{0:C}", item.PaymentNett) + "\rVAT: " + string.Format("{0:C}", item.PaymentVatt), cellNormal));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    table5.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", cellNormal));
                    cell.Border = 0;
                    cell.MinimumHeight = 35;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    table5.AddCell(cell);
                    cell = new PdfPCell(new Phrase(" ", cellNormal));
                    cell.Border = 0;
                    table5.AddCell(cell);
                    // A price prints with exactly two decimals, so 7.5 becomes "7.50" and 3.456
                    // becomes "3.46". No price leaves the cell empty.
                    cell = new PdfPCell(new Phrase(item.Price.HasValue ? item.Price.Value.ToString("0.00") : "", cellNormal));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    table5.AddCell(cell);

                    table.AddCell(table5);

                    PDFDocument.Add(table);


                }

            }
            catch (Exception ex)
            {
                String msg = ex.Message;
                // throw; rethrows the original exception with its stack trace, so GeneratePDF is
                // left before it reaches Close.
                throw;
            }
        }
        /// <summary>
        /// Page event handler attached in the constructor; both overrides are empty, so nothing
        /// extra is drawn when a page starts or ends.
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
