/*
 * Produces a landscape A4 report of material jobs grouped by the user who created them, written to
 * a memory stream. GeneratePDF writes the optional description, then the parameters as one line of
 * key/value pairs, then a graph scaled to 60% if one is set, and then a table for each user. Each
 * user's table has a header row, one row per item and a total row spanning all eight columns.
 * Pages get their header and footer from PDFBase through the nested event handler, which runs as
 * each page begins and ends.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static FenbeNia.MaterialJobHelper;
using static FenbeNia.OperationsHelper;

namespace Zalronia.Reporting.Modules.Material
{
    public class PDFMaterialsGeneratedByUserReport : PDFBase
    {

        /// <summary>
        /// The writer of this instance's document.
        /// </summary>
        private PdfWriter pdfWrite;
        iTextSharp.text.BaseColor textColor = BaseColor.BLACK;
        /// <summary>
        /// Filled with an empty dictionary by the constructor and replaced by the caller's
        /// dictionary in GeneratePDF.
        /// </summary>
        public Dictionary<string, string> ReportParamaters { get; set; }
        public Dictionary<int, string> ReportDataHeaders { get; set; }
        public Dictionary<int, string> ReportDataFooters { get; set; }
        public string ReportDataHeader { get; set; }

        public PDFMaterialsGeneratedByUserReport(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom, bool closeWriterOpen)
        {
            // Set up report PDF, and memorystream
            PDFDocument = new Document(PageSize.A4.Rotate(), paddingLeft, paddingRight, paddingTop, paddingBottom);
            DocumentMemoryStream = new MemoryStream();
            ReportParamaters = new Dictionary<string, string>();
            pdfWrite = PdfWriter.GetInstance(PDFDocument, DocumentMemoryStream);
            // Each page start and end now calls PDFBase's header and footer rendering.
            pdfWrite.PageEvent = new itsEvents();

            // specify if PDFWriter should close stream after finished
            CloseStream = closeWriterOpen;
            // When true, PDFDocument.Close closes the stream, and the rewind in GeneratePDF is
            // skipped.
            pdfWrite.CloseStream = CloseStream;
        }


        /// <summary>
        /// The parameters argument replaces the constructor's dictionary, and a null value fails at
        /// the Count check.
        /// </summary>
        public MemoryStream GeneratePDF(string reportTitle, List<UserHeader> data, Dictionary<string,string> parameters )
        {
            // Store report title for later
            ReportTitle = reportTitle;
            ReportParamaters = parameters;

            //Open Document Object
            PDFDocument.Open();

            if (!string.IsNullOrEmpty(ReportDescription))
            {
                // The two trailing newlines leave space before the parameter line.
                PDFDocument.Add(new Paragraph(ReportDescription + "\n\n", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
            }

            // remove Report Title and Report Parameters from the top as this will be on every page in the header
            if (ReportParamaters.Count > 0)
            {
                foreach (KeyValuePair<string, string> param in ReportParamaters)
                {
                    // Chunks flow on one line, separated by five spaces. For example,
                    // {"A":"1","B":"2"} gives "A : 1     B : 2     ".
                    PDFDocument.Add(new Chunk(param.Key + " : " + param.Value + "     ", FontFactory.GetFont("Helvetica", 8, Font.NORMAL)));
                }
            }

            // The blank paragraph ends the chunk line so the graph or first table starts on a new
            // line.
            if (!string.IsNullOrEmpty(ReportDescription) || ReportParamaters.Count > 0)
            {
                PDFDocument.Add(new Paragraph(" "));
            }

            if (ReportGraph != null)
            {
                // Scales the shared ReportGraph image in place before adding it.
                ReportGraph.ScalePercent(60);
                PDFDocument.Add(ReportGraph);
            }


            // pring report data
            GenerateReportData(data);

            //Close Document Object
            PDFDocument.Close();


            // if not told to close stream, set position to begining
            if (CloseStream == false)
            {
                // Lets the caller read the PDF from the start of the still-open stream.
                DocumentMemoryStream.Position = 0;
            }

            // return memory stream for displaying to web user
            return DocumentMemoryStream;
        }

        private void GenerateReportData(List<UserHeader> data)
        {
            try
            {
                

                // One table per user, so a user with no items still gets a header row and a total
                // row.
                foreach (UserHeader header in data)
                {
                    Font headerFont = FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK);
                    // The relative widths total 100: account name and delivery address take 20
                    // each, and the other six columns take 10 each.
                    PdfPTable table = CreateTable(new float[8] { 10f, 10f, 10f, 10f, 20f, 20f, 10f, 10f }, 4f, 0.4f, "black");
                    table.WidthPercentage = 98;
                    table.SetWidths(new float[8] { 10f, 10f, 10f, 10f, 20f, 20f, 10f, 10f });


                    // add column headers         
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase("Created By", headerFont));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(new Phrase("Ticket No", headerFont));
                    table.AddCell(new Phrase("Order No", headerFont));
                    table.AddCell(new Phrase("Created Date", headerFont));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Phrase("Account Name", headerFont));
                    table.AddCell(new Phrase("Delivery Address", headerFont));
                    table.AddCell(new Phrase("Product", headerFont));                    
                    table.AddCell(new Phrase("Status", headerFont));

                    foreach (MaterialJobByUserItem item in header.Items)
                    {
                        Font rowFont = FontFactory.GetFont("Helvetica", 7, Font.NORMAL, BaseColor.BLACK);
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // The user's name is repeated on every row because each table holds one
                        // user's items.
                        table.AddCell(new Phrase(header.Username, rowFont));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        table.AddCell(new Phrase(item.TicketNo, rowFont));
                        table.AddCell(new Phrase(item.OrderNo.ToString(), rowFont));
                        // A missing date gives an empty cell; ToShortDateString follows the
                        // current culture.
                        table.AddCell(new Phrase(item.DateIn.HasValue ? item.DateIn.Value.ToShortDateString() : "", rowFont));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Phrase(item.AccountName, rowFont));
                        table.AddCell(new Phrase(item.DeliveryAddressName, rowFont));                        
                        table.AddCell(new Phrase(item.ProductCode, rowFont));
                        table.AddCell(new Phrase(item.Status, rowFont));
                    }

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    // The total comes from header.Jobs, not from counting Items.
                    PdfPCell cell = new PdfPCell(new Phrase("User " + header.Username + ", total New Jobs: " + header.Jobs.ToString(), FontFactory.GetFont("Helvetica", 8, Font.BOLD, BaseColor.BLACK)));
                    // Spans all eight columns so the total fills a full row under the items.
                    cell.Colspan = 8;
                    table.AddCell(cell);

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

                    // add table to page
                    PDFDocument.Add(table);
                    PDFDocument.Add(new Paragraph(" "));
                    PDFDocument.Add(new Paragraph(" "));
                }
            }
            catch (System.Exception e)
            {
                // Exceptions are passed on to the caller rather than returning a partial report.
                string u = e.Message;
                // The rethrow leaves GeneratePDF before PDFDocument.Close runs.
                throw;
            }
        }

        //---------------------------------------------------------------
        //Inner class to add the Header and Footer
        //---------------------------------------------------------------
        public class itsEvents : PdfPageEventHelper
        {

            public override void OnStartPage(PdfWriter writer, Document document)
            {
               
                // Uses the writer that raised the event.
                PDFBase.RenderHeader(document, writer);
            }
           
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PDFBase.RenderFooter(document, writer);
            }
        }
    }
}
