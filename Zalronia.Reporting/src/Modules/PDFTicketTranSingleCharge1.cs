/*
 * Renders transaction tickets into an A4 PDF held in a memory stream, each ticket starting on a
 * new page. The constructor builds the iTextSharp document and a writer over a new MemoryStream,
 * and attaches a page-event handler that draws the header and footer. GeneratePDF then opens the
 * document, lets GenerateReportData add each ticket's stack of tables, closes it and hands back
 * the stream. The two methods share their work through the PDFDocument, DocumentMemoryStream,
 * ReportTitle and CloseStream members, so each instance builds a single document over a single
 * stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using FenbeNia.Transactions;
using static FenbeNia.Transactions.TransactionPrintHelper;

namespace Zalronia.Reporting.Modules
{
    public class PDFTicketTranSingleCharge1 : PDFBase
    {
        /// <summary>
        /// The writer of this instance's document; the page events below use the writer they are
        /// given.
        /// </summary>
        private PdfWriter pdfWrite;
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Builds the document with the given margins and binds a writer to a fresh MemoryStream.
        /// The page-event handler is attached here, so it is in place before GeneratePDF opens the
        /// document.
        /// </summary>
        public PDFTicketTranSingleCharge1(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {

            // iTextSharp's Document constructor takes margins as left, right, top, bottom, so the
            // arguments are reordered from this constructor's left, top, right, bottom order. For
            // example, (36, 20, 36, 10) gives left 36, right 36, top 20 and bottom 10.
            PDFDocument = new iTextSharp.text.Document(PageSize.A4, paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();

            // When this flag is true the writer closes the MemoryStream together with the
            // document; when it is false the stream stays open for the caller to read.
            CloseStream = closeWriterOpen;
            pdfWrite.CloseStream = this.CloseStream;
        }

        /// <summary>
        /// Sets the title, writes all tickets between Open and Close, and returns the same
        /// MemoryStream the writer filled. Close must run before the stream is read, because that
        /// call finishes the PDF output.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<TransactionOut> data)
        {
            ReportTitle = reportTitle;

            PDFDocument.Open();
            GenerateReportData(data);
            PDFDocument.Close();

            // The position is rewound only while the stream is still open. Setting Position on a
            // closed MemoryStream throws, though the caller can still take its bytes with ToArray.
            if (!CloseStream)
            {
                DocumentMemoryStream.Position = 0;
            }

            return DocumentMemoryStream;
        }

        /// <summary>
        /// Adds the tables for each transaction in list order. A null list throws on data.Count,
        /// and an empty list adds nothing. Every transaction's TicketItem is dereferenced, so it
        /// must be set.
        /// </summary>
        private void GenerateReportData(List<TransactionOut> data)
        {
            try
            {
                // The index is advanced at the end of the body rather than in the loop header, so
                // the page-break check below sees how many tickets have already been drawn.
                for (int Num = 0; Num < data.Count;)
                {
                    TransactionOut o = data[Num];

                    // Header row: four equal-width columns filled by four cells (date, ticket
                    // number and two empty cells), giving exactly one row.
                    var CTable = CreateTable(new[] { 20f, 20f, 20f, 20f }, 4);
                    CTable.SetWidths(new[] { 20f, 20f, 20f, 20f });

                    CTable.AddCell(new Phrase("Date: " + o.Date, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    CTable.AddCell(new Phrase("Ticket No: " + o.TicketNo, FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    CTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    CTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    PDFDocument.Add(CTable);


                    // A paragraph holding a single space acts as a blank line between tables; the
                    // same spacer follows each table below.
                    PDFDocument.Add(new Paragraph(" "));

                    // Three equal columns holding twelve cells, so the details fill four rows in
                    // reading order: product, unit, outlet; then order number, cash sale, EWC
                    // code; and so on.
                    var CTable2 = CreateTable(new[] { 20f, 20f, 20f }, 4);
                    CTable2.SetWidths(new[] { 20f, 20f, 20f });
                    CTable2.AddCell(new Phrase("Product: " + o.TicketItem.ProductCode + " " + o.TicketItem.ProductDesc, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    CTable2.AddCell(new Phrase("Unit: " + o.TicketItem.UnitCode + " " + o.TicketItem.UnitDesc, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    CTable2.AddCell(new Phrase("Outlet: " + o.TicketItem.OutletCode + " " + o.TicketItem.OutletName, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    CTable2.AddCell(new Phrase("Customer Order No: " + o.CustOrderNo, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    CTable2.AddCell(new Phrase("Cash Sale: " + (o.CashSale ? "Yes" : "No"), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    CTable2.AddCell(new Phrase("EWC Code: " + o.TicketItem.EwcCode, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    CTable2.AddCell(new Phrase("Tare Weight: " + o.TicketItem.TareWeight.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    CTable2.AddCell(new Phrase("Gross Weight: " + o.TicketItem.GrossWeight.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    CTable2.AddCell(new Phrase("Net Weight: " + o.TicketItem.NetWeight.ToString(), FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    CTable2.AddCell(new Phrase("Sic Code: " + o.SicCode, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    CTable2.AddCell(new Phrase("Tip Ticket No: " + o.TipTicketNo, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    CTable2.AddCell(new Phrase("Tip Outlet: " + o.TipOutletCode, FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(CTable2);


                    PDFDocument.Add(new Paragraph(" "));

                    // A single full-width cell carrying the fixed declaration text.
                    var CTable3 = CreateTable(new[] { 100f }, 4);
                    CTable3.AddCell(new Phrase("‘I confirm that I have fulfilled my duty to apply the waste hierarchy as required by regulations 12 of the waste (England and Wales ) Regulations 2011’", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(CTable3);

                    PDFDocument.Add(new Paragraph(" "));

                    // Two equal columns: the first row holds the two headings, the second the two
                    // address blocks.
                    var CTable4 = CreateTable(new[] { 50f, 50f }, 4);
                    CTable4.SetWidths(new[] { 50f, 50f });

                    CTable4.AddCell(new Phrase("Account Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));
                    CTable4.AddCell(new Phrase("Delivery Address:", FontFactory.GetFont("Helvetica", 9, Font.BOLD, BaseColor.BLACK)));

                    // Each address block puts its seven parts on separate lines. A null part
                    // formats as an empty string, so its blank line stays in place.
                    CTable4.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", o.AccountNo,o.AccountName, o.AccountAddressLine1, o.AccountAddressLine2, o.AccountAddressLine3, o.AccountAddressLine4, o.AccountPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    CTable4.AddCell(new Phrase(string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}", o.CustomerAddressNo, o.CustomerAddressName, o.CustomerAddressLine1, o.CustomerAddressLine2, o.CustomerAddressLine3, o.CustomerAddressLine4, o.CustomerPostcode), FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    PDFDocument.Add(CTable4);

                    PDFDocument.Add(new Paragraph(" "));

                    // One column, so vehicle, driver, notes, short notes and directions each take
                    // their own row.
                    var CTable5 = CreateTable(new[] { 100f }, 4);
                    CTable5.AddCell(new Paragraph("Vehicle: " + o.VehicleReg, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    CTable5.AddCell(new Paragraph("Driver: " + o.Driver, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    CTable5.AddCell(new Paragraph("Notes: " + o.TicketItem.Notes, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    CTable5.AddCell(new Paragraph("Short Notes: " + o.ShortNotes, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    CTable5.AddCell(new Paragraph("Directions: " + o.Directions, FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    PDFDocument.Add(CTable5);

                    PDFDocument.Add(new Paragraph(" "));


                    // Signature table: labels in the first row, and images or empty cells in the
                    // second, so the two columns stay paired.
                    var projTable = CreateTable(new[] { 50f, 50f }, 4);
                    projTable.SetWidths(new[] { 50f, 50f });

                    projTable.AddCell(new Phrase("Signature 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    projTable.AddCell(new Phrase("Signature 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));

                    // A missing signature is replaced by an empty cell so the second row still has
                    // two cells; iTextSharp does not render an incomplete table row.
                    if (o.FromEmployeeSignature != null)
                    {
                        projTable.AddCell(Image.GetInstance(o.FromEmployeeSignature, BaseColor.RED));
                    }
                    else
                    {
                        projTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }
                    if (o.FromOtherSignature != null)
                    {
                        projTable.AddCell(Image.GetInstance(o.FromOtherSignature, BaseColor.RED));

                    }
                    else
                    {
                        projTable.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(projTable);

                    PDFDocument.Add(new Paragraph(" "));

                    // Photo table laid out like the signature table, with the same empty-cell
                    // fallback; photos are added without a colour argument.
                    var projTable2 = CreateTable(new[] { 50f, 50f }, 4);
                    projTable2.SetWidths(new[] { 50f, 50f });

                    projTable2.AddCell(new Phrase("Photo 1: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    projTable2.AddCell(new Phrase("Photo 2: ", FontFactory.GetFont("Helvetica", 9, Font.NORMAL, BaseColor.BLACK)));
                    if (o.Photo1 != null)
                    {
                        projTable2.AddCell(Image.GetInstance(o.Photo1));
                    }
                    else
                    {
                        projTable2.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    if (o.Photo2 != null)
                    {
                        projTable2.AddCell(Image.GetInstance(o.Photo2));

                    }
                    else
                    {
                        projTable2.AddCell(new Phrase("", FontFactory.GetFont("Helvetica", 8, Font.NORMAL, BaseColor.BLACK)));
                    }

                    PDFDocument.Add(projTable2);

                    Num = Num + 1;

                    // Starts a new page after every ticket except the last, so the document does
                    // not end on an empty page. With three tickets, NewPage runs after the first
                    // and after the second.
                    if (Num != data.Count)
                    {
                        PDFDocument.NewPage();
                    }
                }
            }
            catch (System.Exception e)
            {
                // The bare throw rethrows the same exception with its original stack trace, so the
                // caller sees the failure unchanged.
                string Message = e.Message;
                throw;
            }
        }

        /// <summary>
        /// Draws the shared header and the footer on every page through the writer iTextSharp
        /// passes in.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            /// <summary>
            /// iTextSharp calls this as each page begins, so the header is drawn before any of that
            /// page's ticket content.
            /// </summary>
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }
            /// <summary>
            /// iTextSharp calls this as each page is finished, so the footer also lands on extra
            /// pages that a long ticket spills onto.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }
    }
}
