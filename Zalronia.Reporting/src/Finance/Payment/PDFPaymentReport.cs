/*
 * Builds a landscape A4 PDF of payments in an in-memory stream, followed by a table of totals per
 * payment type. The constructor binds a writer to a new MemoryStream and attaches page events that
 * draw a header at the start and a footer at the end of each page. GeneratePDF opens the document,
 * writes the optional description, the parameters and an optional graph, then has
 * GenerateReportData add its tables and closes the document. GenerateReportData writes one detail
 * row per payment, ordered by type, with an extra leading company column when multiCompany is
 * true. It then adds a summary that gives the count and currency total for each distinct type.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls;
using static FenbeNia.Finance.Payment.PaymentHelper;

namespace Zalronia.Reporting.Finance.Payment
{
    public class PDFPaymentReport : PDFBase
    {
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }
        BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// This writer belongs to this instance.
        /// </summary>
        private PdfWriter pdfWrite;
        public PDFPaymentReport
        (int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Document expects margins as left, right, top, bottom, so the constructor's left,
            // top, right, bottom order is rearranged here; the rotated A4 page is landscape.
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            pdfWrite.PageEvent = new itsEvents();
            CloseStream = closeWriterOpen;
            // With CloseStream true, closing the document also closes DocumentMemoryStream; with
            // false, the stream stays open for the caller.
            pdfWrite.CloseStream = CloseStream;
        }

        /// <summary>
        /// iTextSharp calls these handlers for every page, including those created when a table
        /// overflows onto a new page.
        /// </summary>
        public class itsEvents : PdfPageEventHelper
        {
            public override void OnStartPage(PdfWriter writer, Document document)
            {
                RenderHeader(document, writer);
            }
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                RenderFooter(document, writer);
            }
        }

        /// <summary>
        /// multiCompany selects a 13-column layout with a company code column in front; data and
        /// reportParamaters must not be null, since both are enumerated and Count is read.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<PaymentOut> data, Dictionary<string, string> reportParamaters,bool multiCompany)
        {
            ReportTitle = reportTitle;
            ReportParamaters = reportParamaters;
            PDFDocument.Open();
            if (!string.IsNullOrEmpty(ReportDescription))
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
            // Each pair is added as a Chunk, so all parameters run together on one line, e.g.
            // "Site : North     Status : Open     ".
            if (ReportParamaters.Count > 0)
            {
                foreach (KeyValuePair<string, string> parameter in ReportParamaters)
                {
                    PDFDocument.Add(new Chunk(parameter.Key + " : " + parameter.Value + "     ", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL)));
                }
            }
            // The blank paragraph ends that line and adds a gap, and is left out when nothing was
            // written above.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
                PDFDocument.Add(new Paragraph(" "));
            if (ReportGraph != null)
            {
                ReportGraph.ScalePercent(60f);
                PDFDocument.Add(ReportGraph);
            }
            GenerateReportData(data,multiCompany);
            PDFDocument.Close();
            // The stream is rewound only while it is still open, because a closed MemoryStream
            // rejects Position but still supports ToArray.
            if (!CloseStream)
                DocumentMemoryStream.Position = 0;
            return DocumentMemoryStream;
        }
        /// <summary>
        /// Exceptions are passed on to the caller, so a failure stops PDF generation instead of
        /// dropping the tables.
        /// </summary>
        private void GenerateReportData(List<PaymentOut> data,bool multiCompany)
        {
            try
            {
                PDFDocument.Add(new Paragraph(" "));
                // In the default twelve-column layout, Created and Received get twice the width of
                // the other columns.
                PdfPTable table = CreateTable(new float[] { 10, 20, 20, 10, 10, 10, 10, 10, 10, 10,10,10 },4f,.4f, "black");
                table.WidthPercentage = 98;
                table.SetWidths(new float[] { 10, 20, 20, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                // The twelve-column table is replaced by a 13-column one whose narrow first column
                // holds the company code; the header and each row then start with that cell, so
                // both stay 13 cells wide.
                if (multiCompany)
                {
                    table = CreateTable(new float[] { 5, 10, 20, 20, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, 4f, .4f, "black");
                    table.SetWidths(new float[] { 5, 10, 20, 20, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(new Phrase("C.", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                }
                // DefaultCell alignment applies only to cells added after it is set, so the
                // company, Succeeded, Created, Received and TicketNo cells are centred and
                // alignment switches to left from Account onward.
                table.AddCell(new Phrase("Succeeded", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Created", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Received", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("TicketNo", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                table.AddCell(new Phrase("Account", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Address", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Type", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Value", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("AuthNo", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Name", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Reference", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                table.AddCell(new Phrase("Bounced", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                Font font = FontFactory.GetFont(FontFactory.HELVETICA, 7, Font.NORMAL, BaseColor.BLACK);
                // Rows are ordered by Type; OrderBy is a stable sort, so payments of the same type
                // keep their input order.
                foreach (PaymentOut payment in data.OrderBy(a=>a.Type))
                {
                    // Alignment is reset to centred because the previous row ended left-aligned.
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    if (multiCompany)
                    {
                        table.AddCell(new Phrase(payment.CompanyCode, font));
                    }
                    // Boolean flags are printed as Yes or No.
                    table.AddCell(new Phrase(payment.Succedded ? "Yes" : "No" , font));
                    // A missing Created or Received value leaves the cell blank; otherwise the
                    // value's ToString text is shown.
                    table.AddCell(new Phrase(payment.Created.HasValue ? payment.Created.Value.ToString() : "", font));
                    table.AddCell(new Phrase(payment.Received.HasValue ? payment.Received.Value.ToString() : "", font));
                    table.AddCell(new Phrase(payment.TicketNo, font));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase(payment.Account, font));
                    table.AddCell(new Phrase(payment.Address, font));
                    table.AddCell(new Phrase(payment.Type, font));
                    table.AddCell(new Phrase(payment.Value, font));
                    table.AddCell(new Phrase(payment.AuthNo, font));
                    table.AddCell(new Phrase(payment.Name, font));
                    table.AddCell(new Phrase(payment.Reference, font));
                    table.AddCell(new Phrase(payment.Bounced?"Yes":"No", font));
                    
                    
                }

                PDFDocument.Add(table);

                PDFDocument.Add(new Paragraph(" "));

                // Each distinct Type value becomes one summary row; nothing filters on Succedded
                // or Bounced, so every payment counts toward its type.
                IEnumerable<string> types = (from a in data select a.Type).Distinct();

                // The summary has three columns in the ratio 30:50:50 and spans 40 percent of the
                // width between the margins.
                PdfPTable totalTable = CreateTable(new float[] { 30, 50, 50 }, 4f, .4f, "black");
                totalTable.WidthPercentage = 40;
                totalTable.SetWidths(new float[] { 30, 50, 50 });
                totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                totalTable.AddCell(new Phrase("Type", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                totalTable.AddCell(new Phrase("Payments", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));
                totalTable.AddCell(new Phrase("Total", FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.BOLD, BaseColor.BLACK)));

                foreach (string type in types)
                {
                    totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    totalTable.AddCell(new Phrase(type, font));
                    totalTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // Each type rescans the whole list for its count and sum; e.g. two payments of
                    // type "Card" with ValueRaw 10 and 5.5 show Payments 2 and Total 15.5 in the
                    // current culture's currency format, such as "£15.50" under en-GB.
                    totalTable.AddCell(new Phrase(data.Where(a => a.Type == type).Count().ToString(), font));
                    totalTable.AddCell(new Phrase(string.Format("{0:C}", data.Where(a => a.Type == type).Select(a => a.ValueRaw).Sum()), font));
                }

                // The summary follows the detail table and starts on a new page only if the
                // current page lacks room.
                PDFDocument.Add(totalTable);
                PDFDocument.Add(new Paragraph(" "));
            }
            catch (Exception ex)
            {
                string exMes = ex.Message;
                throw;
            }
        }
    }
}
