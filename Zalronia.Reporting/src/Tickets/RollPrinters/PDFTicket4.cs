/*
 * Renders a list of tickets into an in-memory PDF on landscape A5 pages, one ticket per page,
 * laying each ticket out as nested iTextSharp tables. The constructor creates the document, memory
 * stream and writer; GeneratePDF then opens the document, writes every ticket, optionally sets up
 * printing, closes the document and hands back the stream. The document, stream and CloseStream
 * flag come from the base class and are shared by both steps. Because GeneratePDF closes the
 * document, each instance can produce only one PDF.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using static FenbeNia.RollPrinterHelper;
using FenbeNia;
using Zalronia.Core;

namespace Zalronia.Reporting.Tickets.RollPrinters
{
    /// <summary>
    /// Ticket layout with four stacked blocks: a reference row, an address and vehicle block, a
    /// summary row of date, order, product and weights, and a payment block.
    /// </summary>
    public class PDFTicket4 : PDFBase
    {
        private BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Bold 8pt Helvetica used for the key text in AddKeyValue, while values use the base
        /// class's normal font.
        /// </summary>
        private Font SubHeaderStyle = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK);
        /// <summary>
        /// The writer created for this PDFTicket4's document, which it passes to SetupPrint.
        /// </summary>
        private PdfWriter pdfWrite;

        /// <summary>
        /// Static, so every instance shares it; each GeneratePDF call overwrites it with its own
        /// sender.
        /// </summary>
        public static FenbeNia.CompanyInformation Sender;

        public PDFTicket4(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen, string ticketHeight)
        {
            // Landscape A5 page. The left, right and bottom margins come from the arguments, but
            // the top margin is fixed at 48 points.
            PDFDocument = new Document(PageSize.A5.Rotate(), paddingLeft, paddingRight, 48, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            // The writer must be bound to the document before Open, so that added content is
            // written into DocumentMemoryStream.
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);

            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // When false, closing the document leaves the memory stream open so the caller can
            // still read it; when true, the stream closes along with the document.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// Returns the same MemoryStream the constructor created; the caller owns it. A null or
        /// empty printInteraction skips print setup.
        /// </summary>
        public MemoryStream GeneratePDF(List<PdfTicket> data, FenbeNia.CompanyInformation sender, string printInteraction)
        {
            Sender = sender;

            // The document must be open before GenerateReportData adds any tables.
            PDFDocument.Open();

            GenerateReportData(data);
            if (!string.IsNullOrEmpty(printInteraction))
            {
                SetupPrint(printInteraction, pdfWrite);
            }
            // Closing finishes the PDF and flushes its final bytes into the memory stream.
            PDFDocument.Close();
            if (!CloseStream)
            {
                // Rewinds the stream so the caller reads from the first byte. This only happens
                // when the stream is still open, because setting Position on a closed MemoryStream
                // throws.
                DocumentMemoryStream.Position = 0;
            }
            return DocumentMemoryStream;

        }

        /// <summary>
        /// Generates body of the pdf file
        /// </summary>
        /// <param name="data">List of ticket information</param>
        private void GenerateReportData(List<PdfTicket> data)
        {
            try
            {
                // A null list throws inside the try block and is rethrown. An empty list adds no
                // content.
                foreach (PdfTicket ticket in data)
                {

                    PdfPCell cell = null;

                    // Single-column outer table that stacks the four section tables vertically, so
                    // each ticket is added to the page as one element.
                    PdfPTable ticketHeader = CreateTable(new float[] { 100f }, 4f, 0f, "none");

                    // The relative widths 30:5:20:5:30 add up to 90. The account name, ticket
                    // number and outlet code get a third, two ninths and a third of the width,
                    // with narrow blank spacer cells between them.
                    PdfPTable table8 = CreateTable(new float[] { 30, 5, 20, 5, 30 }, 4f, 0f, "none");

                    cell = new PdfPCell(new Phrase(ticket.AccountName, normal));
                    cell.Border = 0;
                    // The minimum height keeps this row at least 24 points tall even when the
                    // account name is empty.
                    cell.MinimumHeight = 24;
                    cell.PaddingTop = 12f;
                    cell.PaddingLeft = 20f;
                    table8.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", normal));
                    cell.Border = 0;
                    table8.AddCell(cell);

                    cell = new PdfPCell(new Phrase(ticket.TicketNo, normal));
                    cell.Border = 0;
                    cell.PaddingTop = 12f;
                    cell.PaddingLeft = 20f;
                    table8.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", normal));
                    cell.Border = 0;
                    table8.AddCell(cell);

                    cell = new PdfPCell(new Phrase(ticket.OutletCode, normal));
                    cell.Border = 0;
                    cell.PaddingTop = 12f;
                    cell.PaddingLeft = 20f;
                    table8.AddCell(cell);

                    ticketHeader.AddCell(table8);

                    // The address goes on the left and the vehicle and supplier block on the
                    // right, split 48:4:48 with a narrow gap column.
                    PdfPTable deliveryAddressSection = CreateTable(new float[] { 48f, 4f, 48f }, 0, 0, "none");

                    // Each non-empty address part is appended with a trailing "\r", so blank lines
                    // are skipped. For example, a name "A" and a postcode "B" alone give "A\rB\r".
                    string address = "";

                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressName))
                        address = ticket.DeliveryAddressName + "\r";

                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine1))
                        address = address + ticket.DeliveryAddressLine1 + "\r";

                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine2))
                        address = address + ticket.DeliveryAddressLine2 + "\r";

                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine3))
                        address = address + ticket.DeliveryAddressLine3 + "\r";

                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressLine4))
                        address = address + ticket.DeliveryAddressLine4 + "\r";

                    if (!string.IsNullOrEmpty(ticket.DeliveryAddressPostcode))
                        address = address + ticket.DeliveryAddressPostcode + "\r";

                    cell = new PdfPCell(new Phrase(address, normal));
                    cell.Border = 0;
                    cell.PaddingTop = 36;
                    cell.PaddingLeft = 40;
                    // Reserves at least 150 points of height, so the summary row starts at the
                    // same place however many address lines there are.
                    cell.MinimumHeight = 150;
                    deliveryAddressSection.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", normal));
                    cell.Border = 0;
                    deliveryAddressSection.AddCell(cell);

                    // Unlike the address, these values are not filtered. A null value adds
                    // nothing, but its "\r\r" separator stays, so each value keeps its line
                    // position.
                    string vehicle = ticket.Vehicle;

                    vehicle += "\r\r" + ticket.SupplierName;
                    vehicle += "\r\r" + ticket.Supplierlicense;
                    vehicle += "\r\r" + ticket.OutletWasteCode;

                    cell = new PdfPCell(new Phrase(vehicle, normal));
                    cell.Border = 0;
                    cell.PaddingTop = 36;
                    cell.PaddingLeft = 100;
                    deliveryAddressSection.AddCell(cell);

                    ticketHeader.AddCell(deliveryAddressSection);

                    // Wraps the detail table in a cell so that a 62-point minimum height can be
                    // applied to the whole summary row.
                    PdfPTable ticketSummary = CreateTable(new float[] { 100f }, 0f, 0f, "none");
                    // Seven columns totalling 100: date, customer order, product, unit, gross,
                    // tare and net weight.
                    PdfPTable ticketSummaryDetail = CreateTable(new float[] { 15, 15, 30, 10, 10, 10, 10 }, 0, 0, "none");
                    // A present date becomes day-month-year with the 24-hour time on the next
                    // line; a null date leaves the cell empty.
                    string date = ticket.Date.HasValue ? ((DateTime)ticket.Date).ToString("dd-MM-yyyy") + "\r" + ((DateTime)ticket.Date).ToString("HH:mm:ss") : "";

                    cell = new PdfPCell(new Phrase(date, normal));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    ticketSummaryDetail.AddCell(cell);

                    cell = new PdfPCell(new Phrase(ticket.CustomerOrderNo, normal));
                    cell.Border = 0;
                    cell.PaddingTop = 14f;
                    cell.PaddingLeft = 20f;
                    ticketSummaryDetail.AddCell(cell);

                    cell = new PdfPCell(new Phrase(ticket.Product, normal));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    ticketSummaryDetail.AddCell(cell);

                    cell = new PdfPCell(new Phrase(ticket.Unit, normal));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    ticketSummaryDetail.AddCell(cell);

                    // The weights are formatted by ToString with the current culture.
                    cell = new PdfPCell(new Phrase(ticket.GrossWeight.ToString(), normal));
                    cell.Border = 0;
                    cell.PaddingTop = 14f;
                    cell.PaddingLeft = 20f;
                    ticketSummaryDetail.AddCell(cell);

                    cell = new PdfPCell(new Phrase(ticket.TareWeight.ToString(), normal));
                    cell.Border = 0;
                    cell.PaddingTop = 14f;
                    cell.PaddingLeft = 20f;
                    ticketSummaryDetail.AddCell(cell);

                    cell = new PdfPCell(new Phrase(ticket.NetWeight.ToString(), normal));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    ticketSummaryDetail.AddCell(cell);

                    cell = new PdfPCell(ticketSummaryDetail);
                    cell.Border = 0;
                    cell.MinimumHeight = 62f;
                    ticketSummary.AddCell(cell);
                    ticketHeader.AddCell(ticketSummary);

                    // Two rows of three cells at 60:10:30. Only the third cell of the first row
                    // holds text; the blank cells with minimum heights of 48 and 35 hold the
                    // block's vertical space.
                    PdfPTable ticketPaymentDetails = CreateTable(new float[] { 60f, 10f, 30f }, 0, 0, "none");
                    cell = new PdfPCell(new Phrase(" ", normal));
                    cell.Border = 0;
                    cell.MinimumHeight = 48f;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    ticketPaymentDetails.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", normal));
                    cell.Border = 0;
                    ticketPaymentDetails.AddCell(cell);
                    // {0:C} formats the nett and VAT amounts as currency using the current
                    // culture's symbol and decimal rules.
                    cell = new PdfPCell(new Phrase("Payment Type: " + ticket.PaymentMethod +
                        "\rNett: " + string.Format("{0:C}", ticket.PaymentNett) +
                        "\rVAT: " + string.Format("{0:C}", ticket.PaymentVatt), normal));


                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    ticketPaymentDetails.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", normal));
                    cell.Border = 0;
                    cell.MinimumHeight = 35f;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    ticketPaymentDetails.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", normal));
                    cell.Border = 0;
                    ticketPaymentDetails.AddCell(cell);

                    cell = new PdfPCell(new Phrase(" ", normal));
                    cell.Border = 0;
                    cell.PaddingTop = 14;
                    cell.PaddingLeft = 20;
                    ticketPaymentDetails.AddCell(cell);

                    ticketHeader.AddCell(ticketPaymentDetails);



                    // Any exception from here on is passed on to the caller.
                    PDFDocument.Add(ticketHeader);
                    // Starts a fresh page after each ticket, so every ticket begins at the top of
                    // its own page.
                    PDFDocument.NewPage();
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
        }

        /// <summary>
        /// Builds a two-column row at 98% width, with the key in bold SubHeaderStyle and the value
        /// in the normal font, sized by the given relative widths.
        /// </summary>
        private PdfPTable AddKeyValue(string key, string value, float keyWidth, float valueWidth)
        {
            PdfPTable table = CreateTable(new float[] { keyWidth, valueWidth }, 2, 0f, "none");
            table.WidthPercentage = 98f;
            table.SetWidths(new float[] { keyWidth, valueWidth });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(key, SubHeaderStyle));
            table.AddCell(new Phrase(value, normal));
            return table;
        }

        /// <summary>
        /// Builds a one-cell table at 98% width holding the value in the given font, left-aligned.
        /// </summary>
        private PdfPTable AddSingleText(string value, Font font)
        {
            PdfPTable table = CreateTable(new float[] { 100f }, 2, 0f, "none");
            table.WidthPercentage = 98f;
            table.SetWidths(new float[] { 100f });
            table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            table.AddCell(new Phrase(value, font));
            return table;
        }


        /// <summary>
        /// Page event handler attached to the writer in the constructor. OnStartPage and OnEndPage
        /// are overridden with empty bodies, so no header or footer is drawn.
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
